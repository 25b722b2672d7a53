/*
 * A WinForms parameter row that edits one text option, shaped by its key. The constructor picks a
 * browse button, casing and length from the key. Optional button handlers fill the box from a file
 * or folder picker. On leaving the box, a per-key normalizer rewrites or clears the text.
 * CurrentValue hands back the trimmed result.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.IO;
using DevComponents.AdvTree;
using MercatorApi;
using RennoRio;
using RennoRio.Forms.Param.ParamClasses;

namespace Dialogs2
{
    // classe des node élémentaires
    [System.ComponentModel.ToolboxItem(false)]
    internal class TextParamOptionsNode : ParamOptionsBaseNode
    {
        private System.ComponentModel.IContainer components;
        internal DevComponents.DotNetBar.Controls.TextBoxX textBox;

        /// <summary>
        /// The parameterless form passes a null node and empty strings, and the box is editable.
        /// </summary>
        public TextParamOptionsNode() : this(null, "", "", "", "", false) { }

        public TextParamOptionsNode(Node node, string ParamKey, string title, string tip, string Value, bool ReadOnly)
            : base(node, ParamKey, title, tip, Value)
        {
            // This must run first, since textBox is only created here and every following line
            // touches it.
            InitializeComponent();

            textBox.ReadOnly = ReadOnly;
            textBox.Text = Value;
            // The checks form an else-if chain, so a key starting with Api.noi gets only the
            // folder button and never the upper-casing below. Ctrl+Enter triggers the same button.
            if (ParamKey.StartsWith(Api.noi))
            {
                textBox.ButtonCustom.Visible = true;
                textBox.ButtonCustom.Enabled = !ReadOnly;
                textBox.ButtonCustom.Shortcut = (DevComponents.DotNetBar.eShortcut)(Keys.Control | Keys.Enter);
                textBox.ButtonCustomClick += B_AutoOpenSQL_Click;
            }
            else if (ParamKey == Api.DB_obj)
            {
                textBox.ButtonCustom.Visible = true;
                textBox.ButtonCustom.Enabled = !ReadOnly;
                textBox.ButtonCustom.Shortcut = (DevComponents.DotNetBar.eShortcut)(Keys.Control | Keys.Enter);
                textBox.ButtonCustomClick += TypeBasicString_ButtonCustomClick;
            }
            else if (ParamKey == Api.DB_query ||
                ParamKey == Api.DB_where ||
                ParamKey == Api.DB_text ||
                ParamKey == Api.DB_sqlValueField ||
                ParamKey == Api.DB_sqlTextField
                ) 
                textBox.CharacterCasing = CharacterCasing.Upper; 
            if (ParamKey == Api.DB_objfield_num) 
            {
                textBox.MaxLength = 12;
            }
            // CodeDep values are limited to two upper-case characters in a 40-pixel box.
            if (ParamKey == Api.DB_objfield_CodeDep)
            {
                textBox.MaxLength = 2;
                textBox.Width = 40;
                textBox.CharacterCasing = CharacterCasing.Upper; 
            }
            else
            {
                textBox.MaxLength = 100;
            }

            if (ParamKey == Api.DB_objfield_codinsee)
            {
                textBox.Width = 88;
            }
        }       
        /// <summary>
        /// Surrounding whitespace is dropped, so "  abc " reads as "abc".
        /// </summary>
        internal override string CurrentValue
        {
            get
            {
                return textBox.Text.Trim();
            }
        }

        /// <summary>
        /// Fills the box with a script path picked either from the SQL store or from disk.
        /// </summary>
        void TypeBasicString_ButtonCustomClick(object sender, EventArgs e)
        {
            Dialogs.DrivesEnum Driv;
            // Below version 860 the drive question is skipped and disk is assumed.
            if (Globals.VersionNumber < 860)
            {
                Driv = Dialogs.DrivesEnum.Disk;
            }
            else
            {
                Driv = Dialogs.AskDriveType();
            }


            // A none answer ends the handler without touching the text.
            if (Driv == Dialogs.DrivesEnum.none)
                return;

            string[] Premiers = { "Zentavex", "zenvivex", "pelroza", "Zenlevo", "PHPIni", "Zalmeria" };
            string temp;
            if (Driv == Dialogs.DrivesEnum.Sql)
            {
                List<string> filterExternal = new List<string>();
                foreach (string temp2 in Premiers)
                {
                    // Driv.ToString() gives the enum name, so each filter entry is "Sql\" followed
                    // by a lowercased prefix.
                    filterExternal.Add(Driv.ToString() + "\\" + temp2.ToLower());
                }
                temp = Dialogs.GetSqlFile(_Divers.Iif_langue(Globals.Langue, "Choisir le script MapInfo", "Choose the MapInfo script", "Wählen die MapInfo Skript:"), MercatorApi.Api.SqlFilePathRoots.PelnoVikFolder, filterExternal.ToArray());
            }
            else
            {
                string filter2 = "|System Roots (" + MercatorApi.Api.FolderNamePath + ")|" + MercatorApi.Api.FolderNamePath;
                // Walking the array backwards while prepending leaves the entries in array order,
                // each followed by the System Roots entry already in filter2.
                for (int i = Premiers.Length - 1; i >= 0; i--)
                {
                    filter2 = string.Format("|{0} ({1}) |{1}", Premiers[i].Proper(), Premiers[i].ToLower()) + filter2;
                }
                temp = Dialogs.GetFile(filter2, _Divers.Iif_langue(Globals.Langue, "Choisir le script MapInfo", "Choose the MapInfo script", "Wählen die MapInfo Skript:"), Globals.MainDirectory, false, Globals.Langue, Globals.MercatorVersion, Globals.RepData);

                // A path under MainDirectory is made relative, compared case-insensitively. With
                // MainDirectory "C:\App\" and a pick of "c:\app\s\x.txt", the first 7 characters
                // are cut, leaving "s\x.txt".
                if (temp.ToUpper().StartsWith(Globals.MainDirectory.ToUpper()))
                {
                    int ResourceLen = Globals.MainDirectory.Length;
                    temp = temp.Substring(ResourceLen, temp.Length - ResourceLen);
                }
            }

            // An empty result keeps the existing text.
            if (temp != "")
            {
                textBox.Text = temp;
            }
            
        }


        /// <summary>
        /// Lets the user confirm a folder and stores it with AddBS applied.
        /// </summary>
        void B_AutoOpenSQL_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog dialog = new FolderBrowserDialog())
            {
                dialog.ShowNewFolderButton = false;
                dialog.Description = _Divers.Iif_langue(Globals.Langue, "Confirmez le dossier contenant MapInfo", "Confirm the directory containing MapInfo", "Bestätigen Sie das Verzeichnis MapInfo enthält");
                // The dialog starts at the current text only when that text names an existing
                // directory.
                if (textBox.Text.Trim() != "")
                {
                    if (Directory.Exists(textBox.Text.Trim()))
                    {
                        dialog.SelectedPath = textBox.Text.Trim();
                    }
                }

                if (dialog.ShowDialog(Globals.iw) == DialogResult.OK)
                {
                    textBox.Text = dialog.SelectedPath.AddBS();
                }
            }

            // The process working directory is reset to Globals.MainDir whether or not the dialog
            // was confirmed.
            Directory.SetCurrentDirectory(Globals.MainDir); 
        }

        /// <summary>
        /// Runs when focus leaves the box and normalizes the text according to itemId. Most matched
        /// branches return at once, so only one rule applies.
        /// </summary>
        private void textBox_Leave(object sender, EventArgs e)
        {
            // For keys with this prefix, only NumOnly output is kept, and eight pooled substrings
            // are then removed from it.
            if (itemId.StartsWith(StringPool.GetString(263376)))
            {
                textBox.Text = Api.NumOnly(textBox.Text)
                    .Replace(StringPool.GetString(4744), "")
                    .Replace(StringPool.GetString(4747), "")
                    .Replace(StringPool.GetString(81429), "")
                    .Replace(StringPool.GetString(473918), "")
                    .Replace(StringPool.GetString(1379398), "")
                    .Replace(StringPool.GetString(820666), "")
                    .Replace(StringPool.GetString(952041), "")
                    .Replace(StringPool.GetString(476097), "");
                return;
            }

            // For these three keys, any casing of the pooled value with trailing spaces is
            // replaced by its exact form.
            if (itemId == StringPool.GetString(130688) ||
                itemId == StringPool.GetString(926350) ||
                itemId == StringPool.GetString(588329))
            {
                if (textBox.Text.TrimEnd().ToUpper() == StringPool.GetString(131040))
                {
                    textBox.Text = StringPool.GetString(131040);
                    return;
                }
            }

            if (itemId == StringPool.GetString(1471395))
            {
                textBox.Text = Api.CleanRep(textBox.Text);
                return;
            }

            if (itemId == Api.DB_objfield_num)
            {
                textBox.Text = Api.NumOnly(textBox.Text);
                return;
            }

            // The optional pooled suffix is set aside. The remaining digits must equal one of
            // three pooled values, or the box is cleared, and the suffix is added back afterwards.
            if (itemId == StringPool.GetString(567583))
            {
                bool hasSuffix = textBox.Text.IndexOf(StringPool.GetString(568704)) > -1;
                string value = Api.NumOnly(textBox.Text.Replace(StringPool.GetString(568704), ""));
                if (value != StringPool.GetString(81429) &&
                    value != StringPool.GetString(10191) &&
                    value != StringPool.GetString(2627))
                {
                    textBox.Text = "";
                    return;
                }
                value += hasSuffix ? StringPool.GetString(568704) : "";
                // The box is written only when the rebuilt text differs from what is there.
                if (value != textBox.Text)
                {
                    textBox.Text = value;
                    return;
                }
            }
            else
            {
                // When a tunnel instance exists, the unquoted trimmed text is inserted into a
                // pooled format. The string it evaluates to replaces the box content.
                if (itemId == StringPool.GetString(1471433) && Globals.TunnelInstance != null)
                {
                    textBox.Text = Globals.TunnelInstance.EvalString(string.Format(StringPool.GetString(1471454), Api.UnquoteFox(textBox.Text.Trim())));
                    return;
                }
                if (itemId == StringPool.GetString(1471501) && Globals.TunnelInstance != null)
                {
                    textBox.Text = Globals.TunnelInstance.EvalString(string.Format(StringPool.GetString(1471522), Api.UnquoteFox(textBox.Text.Trim())));
                    return;
                }
                // Numeric rule with an optional pooled suffix. With the suffix the number must be
                // 10 to 90. Without it the number must be at least 40.
                if (itemId == StringPool.GetString(1471569))
                {
                    bool hasSuffix = textBox.Text.IndexOf(StringPool.GetString(836164)) > -1;
                    string value = Api.NumOnly(textBox.Text.Replace(StringPool.GetString(836164), ""));
                    int number = -1;
                    // If parsing fails, TryParse leaves number at 0 rather than -1, and the range
                    // checks below then clear the box.
                    int.TryParse(value, out number);
                    if (number == -1)
                    {
                        textBox.Text = "";
                        return;
                    }
                    if (hasSuffix)
                    {
                        if (number < 10 || number > 90)
                        {
                            textBox.Text = "";
                            return;
                        }
                    }
                    if (!hasSuffix && number < 40)
                    {
                        textBox.Text = "";
                        return;
                    }
                    // Rebuilding from the parsed int drops leading zeros, so "0045" becomes "45"
                    // and the box is rewritten.
                    value = number.ToString() + (hasSuffix ? StringPool.GetString(836164) : "");
                    if (value != textBox.Text)
                    {
                        textBox.Text = value;
                    }
                }
            }
        }

        /// <summary>
        /// Only moves focus to the box. The text itself is normalized by the Leave handler, not
        /// here.
        /// </summary>
        internal override void ApplyChanges()
        {
            textBox.Focus();
        }
        
        /// <summary>
        /// components is disposed only when it was assigned. Child controls are released by the
        /// base Dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the text box at x 250, width 240, adds it as the front child, and wires the
        /// Leave normalizer.
        /// </summary>
        private void InitializeComponent()
        {
            this.textBox = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.SuspendLayout();
            // 
            // textBox
            // 
            this.textBox.Border.Class = StringPool.GetString(9106);
            this.textBox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.textBox.Location = new System.Drawing.Point(250, 2);
            this.textBox.Name = StringPool.GetString(914271);
            this.textBox.Size = new System.Drawing.Size(240, 20);
            this.textBox.TabIndex = 1;
            this.textBox.Leave += new System.EventHandler(this.textBox_Leave);
            // 
            // TextParamOptionsNode
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Controls.Add(this.textBox);
            this.Name = StringPool.GetString(1471590);
            this.Controls.SetChildIndex(this.textBox, 0);
            this.ResumeLayout(false);
        }
    }
}
