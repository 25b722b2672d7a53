/*
 * Shows one parameter as a drop-down list inside a parameter tree and reports the chosen value
 * back. The constructor picks where the items come from. It checks the options marker first and
 * then the parameter code, and uses either an Api.Zselect query, a copy of
 * Globals.CptaExercicesTable, or the comma-separated options string. The database and table
 * sources get a blank first row. CurrentValue reads the selection back, and ApplyChanges only
 * moves focus.
 */
namespace Dialogs2
{
    using Dialogs2;
    using MercatorApi;
    using RennoRio;
    using RennoRio._BaseClasses;
    using RennoRio.Forms.Param.ParamClasses;
    using DevComponents.AdvTree;
    using DevComponents.DotNetBar;
    using DevComponents.Editors;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Windows.Forms;

    [ToolboxItem(false)]
    internal class LookupParamNode : ParamOptionsBaseNode
    {
        private IContainer components = null;
        /// <summary>
        /// This is the only editor. Every constructor branch binds its DataSource, DisplayMember
        /// and ValueMember, and CurrentValue reads its SelectedValue.
        /// </summary>
        private ComboBoxExReadOnly comboBox;

        /// <summary>
        /// Chains with a null node, empty strings and editable state. No special marker or code
        /// matches, so the constructor reaches the options-list branch at its end.
        /// </summary>
        public LookupParamNode() : this(null, "", "", "", "", "", false)
        {
        }

        public LookupParamNode(Node node, string paramCode, string caption, string description, string options, string value, bool isReadOnly) : base(node, paramCode, caption, description, value)
        {
            // Must come first, because it creates comboBox and every later line uses it.
            this.InitializeComponent();
            // The argument is replaced by base.valueKind, so every branch below selects using the
            // base class value.
            value = base.valueKind;
            this.comboBox.ReadOnly = isReadOnly;
            // Only the first matching test applies: the options marker, then paramCode 998, 999,
            // 9*9, 9.3, and finally the options list.
            if (options == "L9*a")
            {
                string format = "select Distinct top 35 Code, Valeur from RefNatureAppel where Lie=1 and Langue={0}";
                // With IsMajuroFlag the rows are ordered by Code. Otherwise they are ordered by
                // Valeur unless module CG is active, in which case there is no ORDER BY.
                if (Globals.IsMajuroFlag)
                {
                    format = format + " order by Code";
                }
                else if (!_Divers.IsModuleSelnora("CG"))
                {
                    format = format + " order by Valeur";
                }
                DataSet set = Api.Zselect(Globals.RepDataValue, string.Format(format, Globals.Langue));
                // A null result leaves the combo unbound and empty.
                if (set != null)
                {
                    Api.TrimEndDataTable(set.Tables[0]);
                    // The blank row is inserted before the loop, so it becomes the first
                    // TorlevikComboItem.
                    this.InsertEmptyRow(set.Tables[0]);
                    List<TorlevikComboItem> list = new List<TorlevikComboItem>();
                    foreach (DataRow row in set.Tables[0].Rows)
                    {
                        string str3 = row["Code"].ToString().TrimEnd(new char[0]);
                        TorlevikComboItem item = new TorlevikComboItem(row[StringPool.GetString(23616)].ToString().TrimEnd(new char[0]), str3) {
                            Italic = !Globals.IsMajuroFlag && ((str3 != "") && !str3.StartsWith("?"))
                        };
                        list.Add(item);
                    }
                    this.comboBox.DisplayMember = StringPool.GetString(9685);
                    this.comboBox.ValueMember = StringPool.GetString(9708);
                    this.comboBox.DataSource = list;
                    // SelectedValue is set last because it can only match once ValueMember and
                    // DataSource are in place.
                    this.comboBox.SelectedValue = value;
                }
            }
            else if (paramCode == "998")
            {
                // Reads the matrix rows for the current language and the region held in
                // ParamsMap["811"], and adds an empty Coefficient column.
                DataSet set2 = Api.Zselect(Globals.RepDataValue, string.Format("select CodeNatureAppel as Code,Description as Valeur ,'' as 'Coefficient' from RefNatureAppelMatrix where Langue={0} and Region = '{1}' and Statut is null", Globals.Langue, Globals.ParamsMap["811"]));
                if (set2 != null)
                {
                    Api.TrimEndDataTable(set2.Tables[0]);
                    this.InsertEmptyRow(set2.Tables[0]);
                    this.comboBox.DropDownWidth = 250;
                    // A minimum column width of 54 pixels.
                    this.comboBox.MinimumColumnWidth = 0x36;
                    this.comboBox.ValueMember = "Code";
                    this.comboBox.DisplayMember = StringPool.GetString(107768);
                    this.comboBox.DataSource = set2.Tables[0];
                    this.comboBox.SelectedValue = value;
                    // The timer instance is not stored. OnTimerShot later switches the display to
                    // the Code and Valeur columns.
                    new TimerOneShot(new EventHandler(this.OnTimerShot));
                }
            }
            else if (paramCode == "999")
            {
                // Region rows for the region in ParamsMap["811"]. Under the CASE condition, Valeur
                // gets "-" plus Copie appended; otherwise it is returned unchanged.
                DataSet set3 = Api.Zselect(Globals.RepDataValue, string.Format("select Code,  CASE WHEN '{0}'<>'F' AND Copie=1 AND Valeur+'-'+Copie <> Valeur THEN Valeur + '-' + Copie ELSE Valeur END as Valeur from TableRegion where Langue ={0} and IdRegion = '{1}' ", Globals.Langue, Globals.ParamsMap["811"]));
                if (set3 != null)
                {
                    Api.TrimEndDataTable(set3.Tables[0]);
                    this.InsertEmptyRow(set3.Tables[0]);
                    this.comboBox.DropDownWidth = 250;
                    this.comboBox.MinimumColumnWidth = 0x36;
                    this.comboBox.ValueMember = "Code";
                    this.comboBox.DisplayMember = StringPool.GetString(107768);
                    this.comboBox.DataSource = set3.Tables[0];
                    this.comboBox.SelectedValue = value;
                    new TimerOneShot(new EventHandler(this.OnTimerShot));
                }
            }
            else if (paramCode == "9*9")
            {
                DataSet set4 = Api.Zselect(Globals.RepDataValue, "select Code, Valeur from EtatCivil where Lie=1 order by Code");
                if (set4 != null)
                {
                    Api.TrimEndDataTable(set4.Tables[0]);
                    this.InsertEmptyRow(set4.Tables[0]);
                    this.comboBox.DisplayMember = "Valeur";
                    // Display and value are both Valeur, so the stored value is the label text
                    // rather than Code.
                    this.comboBox.ValueMember = "Valeur";
                    this.comboBox.DataSource = set4.Tables[0];
                    this.comboBox.SelectedValue = value;
                }
            }
            else
            {
                DataTable table2;
                DataRow row3;
                if (paramCode == "9.3")
                {
                    this.comboBox.ValueMember = "ComputerName";
                    this.comboBox.DisplayMember = StringPool.GetString(23616);
                    // Working on a copy keeps Globals.CptaExercicesTable untouched when columns
                    // are removed and retyped.
                    table2 = Globals.CptaExercicesTable.Copy();
                    table2.Columns.Remove("Tel");
                    table2.Columns.Remove("TimeOut");
                    // Retyping ComputerName to string lets the placeholder text below be stored in
                    // that column.
                    Api.DataColumnChangeType(table2.Columns["ComputerName"], typeof(string));
                    row3 = table2.NewRow();
                    row3["ComputerName"] = "??????-?????";
                    row3[StringPool.GetString(23616)] = "";
                    // Both paths put the placeholder row first.
                    if (table2.Rows.Count == 0)
                    {
                        table2.Rows.Add(row3);
                    }
                    else
                    {
                        table2.Rows.InsertAt(row3, 0);
                    }
                    this.comboBox.DataSource = table2;
                    this.comboBox.SelectedValue = value;
                    // Returns early and skips the width adjustment that applies to option lists.
                    return;
                }
                else if (paramCode == "811")
                {
                    // Rebuilds the options as the current value followed by every other ApiLangues
                    // name. For example, with current "B" and names A, B, C, the options become
                    // "B,A,C".
                    options = Globals.ParamsMap["811"];
                    foreach (ApiLangues langues in Enum.GetValues(typeof(ApiLangues)))
                    {
                        if (langues.ToString() != Globals.ParamsMap["811"])
                        {
                            options = options + "," + langues.ToString();
                        }
                    }
                }
                else if (itemId == "11.1.1")
                {
                    // 55 pixels for this item; 65 pixels below.
                    this.comboBox.Width = 0x37;
                }
                else if (itemId.StartsWith("A&E.Tabs.82"))
                {
                    this.comboBox.Width = 0x41;
                }
                // flag stays true only if every kept option has one character, and flag2 only if
                // every kept option has at most two. They size the combo at the end.
                bool flag = true;
                bool flag2 = true;
                List<TorlevikComboItem> list2 = new List<TorlevikComboItem>();
                string[] strArray = options.Split(new char[] { ',' });
                foreach (string str in strArray)
                {
                    if (str == StringPool.GetString(1470177))
                    {
                        continue;
                    }
                    // For parameter 311, options containing G34 are dropped unless
                    // Globals.OptionsValue contains G34.
                    if (paramCode == "311" && (Globals.OptionsValue.IndexOf("G34") == -1) && (str.IndexOf("G34") > -1))
                    {
                        continue;
                    }
                    flag &= str.Length == 1;
                    flag2 &= str.Length <= 2;
                    // codeLangue is only the display text. The language substitutions below change
                    // the label, while the item value keeps the original str.
                    string codeLangue = str;
                    if (paramCode == "1.9.5")
                    {
                        if (Globals.Langue == ApiLangues.Albanais)
                        {
                            codeLangue = codeLangue.Replace("Mobus", "ApelAlb");
                        }
                        else if (Globals.Langue == ApiLangues.Kosovar)
                        {
                            codeLangue = codeLangue.Replace("Mobus", "ApelKos");
                        }
                        else if (Globals.Langue == ApiLangues.Suisse)
                        {
                            codeLangue = codeLangue.Replace("Mobus", "ApelCH");
                        }
                    }
                    else if (paramCode == "4.1.1.93")
                    {
                        if (Globals.Langue == ApiLangues.Albanais)
                        {
                            codeLangue = codeLangue.Replace("Alcooldt", "AlcooldtAlb");
                        }
                        else if (Globals.Langue == ApiLangues.Kosovar)
                        {
                            codeLangue = codeLangue.Replace("Alcooldt", "AlcooldtKos");
                        }
                        else if (Globals.Langue == ApiLangues.Suisse)
                        {
                            codeLangue = codeLangue.Replace("Alcooldt", "AlcooldtCH");
                        }
                    }
                    else if (paramCode == "342")
                    {
                        if (Globals.Langue == ApiLangues.Albanais)
                        {
                            codeLangue = codeLangue.Replace("ServiceResult", "ServiceResultAlb");
                        }
                        else if (Globals.Langue == ApiLangues.Kosovar)
                        {
                            codeLangue = codeLangue.Replace("ServiceResult", "ServiceResultKos");
                        }
                        else if (Globals.Langue == ApiLangues.Suisse)
                        {
                            codeLangue = codeLangue.Replace("ServiceResult", "ServiceResultCH").Replace("FonctionResult", "FonctionResultCH");
                        }
                    }
                    // Option "N" is shown as "N" but stores the value "", so CurrentValue returns
                    // "" for it.
                    list2.Add(new TorlevikComboItem(codeLangue, (str == "N") ? "" : str));
                }
                this.comboBox.DisplayMember = StringPool.GetString(9685);
                this.comboBox.ValueMember = StringPool.GetString(9708);
                this.comboBox.DataSource = list2;
                this.comboBox.SelectedValue = value;
                // Retries in upper case, so a stored "o" can still select the option "O".
                if (this.comboBox.SelectedValue == null)
                {
                    this.comboBox.SelectedValue = value.ToUpper();
                }
                // flag implies flag2, so single-character lists get 40 pixels and two-character
                // lists get 55. If no option is kept, both flags stay true and the width is 40.
                if (flag)
                {
                    this.comboBox.Width = 0x28;
                }
                else if (flag2)
                {
                    this.comboBox.Width = 0x37;
                }
            }
        }

        private void OnTimerShot(object sender, EventArgs e)
        {
            // The two column names are separated by a semicolon.
            this.comboBox.DisplayMembers = "Code;Valeur";
        }

        /// <summary>
        /// Adds a row cleared by Api.DataRowResetContent at index 0, so it is the first entry and
        /// gives the user a way to pick nothing.
        /// </summary>
        private void InsertEmptyRow(DataTable table)
        {
            DataRow row = table.NewRow();
            Api.DataRowResetContent(row);
            if (table.Rows.Count == 0)
            {
                table.Rows.Add(row);
            }
            else
            {
                table.Rows.InsertAt(row, 0);
            }
        }

        /// <summary>
        /// Does not write the value itself; the selection is read back through CurrentValue.
        /// </summary>
        internal override void ApplyChanges()
        {
            this.comboBox.Focus();
        }

        private void InitializeComponent()
        {
            this.comboBox = new ComboBoxExReadOnly();
            base.SuspendLayout();
            this.comboBox.DisplayMember = "Text";
            this.comboBox.DrawMode = DrawMode.OwnerDrawFixed;
            this.comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBox.FormattingEnabled = true;
            this.comboBox.ItemHeight = 14;
            this.comboBox.Location = new Point(250, 2);
            this.comboBox.Name = "ceComboBox";
            this.comboBox.Size = new Size(240, 20);
            this.comboBox.Style = eDotNetBarStyle.StyleManagerControlled;
            this.comboBox.TabIndex = 1;
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.Controls.Add(this.comboBox);
            this.Name = "LookupParamNode";
            base.Controls.SetChildIndex(this.comboBox, 0);
            base.ResumeLayout(false);
        }

        protected override void Dispose(bool disposing)
        {
            // components is disposed only when it is non-null; the base class then disposes the
            // controls.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        internal override string CurrentValue
        {
            get
            {
                // Returns "" when nothing matched, for example when the stored value is absent
                // from the list even after the upper-case retry.
                if (this.comboBox.SelectedValue == null)
                {
                    return "";
                }
                return this.comboBox.SelectedValue.ToString();
            }
        }
    }
}
