using System.Windows.Forms;
namespace Dialogs2
{
    internal class SequenceSelectDialog : global::RennoRio._BaseClasses.BaseForm2007
    {
        private global::RennoRio.Forms.Param.SequencesEnum sequenceKind;
        private global::System.Data.DataTable existingSequences;
        private global::System.ComponentModel.IContainer components;
        private global::System.Windows.Forms.PictureBox IconPicture;
        protected internal global::DevComponents.DotNetBar.ButtonX OkBtn;
        protected internal global::DevComponents.DotNetBar.ButtonX CancelBtn;
        protected internal global::DevComponents.DotNetBar.PanelEx PromptPanel;
        internal global::DevComponents.DotNetBar.Controls.ComboBoxEx TypeCombo;
        internal global::DevComponents.DotNetBar.Controls.TextBoxX CodeBox;
        internal short SelectedType = -1;
        internal string SelectedCode = "";
        public SequenceSelectDialog(global::RennoRio.Forms.Param.SequencesEnum kind, global::System.Data.DataTable sequences, int presetType)
        {
            sequenceKind = kind;
            existingSequences = sequences;
            InitializeComponent();
            IconPicture.Image = global::RennoRio._Divers.GetSystemImageQuestion();
            PromptPanel.Text = global::RennoRio._Divers.Iif_langue(global::RennoRio.Globals.Langue, StringPool.GetString(1487724), StringPool.GetString(1487783), StringPool.GetString(1487854));
            global::RennoRio._Divers.ChangeForeColor(PromptPanel);
            global::System.Collections.Generic.List<global::RennoRio._BaseClasses.TorlevikComboItem> items = new global::System.Collections.Generic.List<global::RennoRio._BaseClasses.TorlevikComboItem>();
            if (kind == global::RennoRio.Forms.Param.SequencesEnum.C)
            {
                items.Add(new global::RennoRio._BaseClasses.TorlevikComboItem(global::MercatorController.xFunctions.xLibTypeDoc(kind.ToString(), 1, global::RennoRio.Globals.Langue), 1));
                items.Add(new global::RennoRio._BaseClasses.TorlevikComboItem(global::MercatorController.xFunctions.xLibTypeDoc(kind.ToString(), 2, global::RennoRio.Globals.Langue), 2));
                items.Add(new global::RennoRio._BaseClasses.TorlevikComboItem(global::MercatorController.xFunctions.xLibTypeDoc(kind.ToString(), 3, global::RennoRio.Globals.Langue), 3));
            }
            else
            {
                if (!global::RennoRio.Globals.OptionsValue.Contains(StringPool.GetString(23985)))
                {
                    items.Add(new global::RennoRio._BaseClasses.TorlevikComboItem(global::MercatorController.xFunctions.xLibTypeDoc(kind.ToString(), 1, global::RennoRio.Globals.Langue), 1));
                }
                if (global::RennoRio.Globals.MercatorNomSite != StringPool.GetString(23992))
                {
                    if (!global::RennoRio.Globals.OptionsValue.Contains(StringPool.GetString(23985)))
                    {
                        items.Add(new global::RennoRio._BaseClasses.TorlevikComboItem(global::MercatorController.xFunctions.xLibTypeDoc(kind.ToString(), 2, global::RennoRio.Globals.Langue), 2));
                    }
                    items.Add(new global::RennoRio._BaseClasses.TorlevikComboItem(global::MercatorController.xFunctions.xLibTypeDoc(kind.ToString(), 3, global::RennoRio.Globals.Langue), 3));
                }
            }
            items.Add(new global::RennoRio._BaseClasses.TorlevikComboItem(global::MercatorController.xFunctions.xLibTypeDoc(kind.ToString(), 4, global::RennoRio.Globals.Langue), 4));
            if (kind != global::RennoRio.Forms.Param.SequencesEnum.C && kind != global::RennoRio.Forms.Param.SequencesEnum.P)
            {
                items.Add(new global::RennoRio._BaseClasses.TorlevikComboItem(global::MercatorController.xFunctions.xLibTypeDoc(kind.ToString(), 5, global::RennoRio.Globals.Langue), 5));
                if (global::RennoRio.Globals.OptionsValue.Contains(StringPool.GetString(23975)))
                {
                    if (!global::RennoRio.Globals.OptionsValue.Contains(StringPool.GetString(23985)))
                    {
                        if (global::RennoRio.Globals.NomSiteValue != StringPool.GetString(23992) || global::RennoRio.Globals.OptionsValue.Contains(StringPool.GetString(171545)))
                        {
                            items.Add(new global::RennoRio._BaseClasses.TorlevikComboItem(global::MercatorController.xFunctions.xLibTypeDoc(kind.ToString(), 6, global::RennoRio.Globals.Langue), 6));
                        }
                    }
                }
                if (global::RennoRio.Globals.VersionNumber >= 850)
                {
                    if (!global::RennoRio.Globals.OptionsValue.Contains(StringPool.GetString(23985)))
                    {
                        if (global::RennoRio.Globals.NomSiteValue != StringPool.GetString(23992))
                        {
                            items.Add(new global::RennoRio._BaseClasses.TorlevikComboItem(global::MercatorController.xFunctions.xLibTypeDoc(kind.ToString(), 7, global::RennoRio.Globals.Langue), 7));
                        }
                    }
                }
            }
            TypeCombo.DropDownStyle = global::System.Windows.Forms.ComboBoxStyle.DropDownList;
            TypeCombo.DisplayMember = StringPool.GetString(9685);
            TypeCombo.ValueMember = StringPool.GetString(10197);
            TypeCombo.DataSource = items;
            if (presetType >= 1)
            {
                TypeCombo.SelectedValue = (short)presetType;
                TypeCombo.Enabled = false;
            }
        }
        private void OkBtn_Click(object sender, global::System.EventArgs args)
        {
            CodeBox.Text = StripNonAlphanumeric(CodeBox.Text.Trim());
            if (CodeBox.Text == "")
            {
                global::RennoRio._Divers.FocusError(CodeBox);
                return;
            }
            bool exists = false;
            global::System.Data.DataRow row;
            int suffix;
            global::System.Collections.IEnumerator enumerator = existingSequences.Rows.GetEnumerator();
            try
            {
                while (enumerator.MoveNext())
                {
                    row = (global::System.Data.DataRow)(enumerator.Current);
                    if (row[StringPool.GetString(23601)].ToString().ToUpper() == CodeBox.Text.ToUpper())
                    {
                        exists = true;
                        break;
                    }
                }
            }
            finally
            {
                global::System.IDisposable disposable = enumerator as global::System.IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
            if (!exists)
            {
                if (sequenceKind == global::RennoRio.Forms.Param.SequencesEnum.C)
                    suffix = 9;
                else if ((int)sequenceKind == 0)
                    suffix = 2;
                else
                    suffix = 1;
                exists = global::MercatorController.xFunctions.xLookUpString(StringPool.GetString(26678), StringPool.GetString(94174), CodeBox.Text, StringPool.GetString(94174), StringPool.GetString(1487475) + suffix.ToString()).TrimEnd() != "";
            }
            if (exists)
            {
                global::RennoRio.Dialogs.Stop(global::RennoRio._Divers.Iif_langue(global::RennoRio.Globals.Langue, StringPool.GetString(1487492), StringPool.GetString(1487545), StringPool.GetString(1487596)));
                return;
            }
            SelectedType = global::System.Convert.ToInt16(TypeCombo.SelectedValue);
            SelectedCode = CodeBox.Text.Trim();
            DialogResult = global::System.Windows.Forms.DialogResult.OK;
            this.Close();
        }
        internal static string StripNonAlphanumeric(string text)
        {
            global::System.Text.StringBuilder builder = new global::System.Text.StringBuilder();
            char ch;
            string source = text;
            int i = 0;
            while (i < source.Length)
            {
                ch = source[i];
                if ((ch >= 48 && ch <= 57) || (ch >= 65 && ch <= 90) || (ch >= 97 && ch <= 122) || ch == 95)
                {
                    builder.Append(ch);
                }
                i++;
            }
            return builder.ToString();
        }
        private void CodeBox_Leave(object sender, global::System.EventArgs args)
        {
            CodeBox.Text = StripNonAlphanumeric(CodeBox.Text.Trim());
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            this.PromptPanel = new global::DevComponents.DotNetBar.PanelEx();
            this.IconPicture = new global::System.Windows.Forms.PictureBox();
            this.CancelBtn = new global::DevComponents.DotNetBar.ButtonX();
            this.OkBtn = new global::DevComponents.DotNetBar.ButtonX();
            this.TypeCombo = new global::DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.CodeBox = new global::DevComponents.DotNetBar.Controls.TextBoxX();
            ((global::System.ComponentModel.ISupportInitialize)(this.IconPicture)).BeginInit();
            this.SuspendLayout();
            // 
            // PromptPanel
            // 
            this.PromptPanel.AntiAlias = false;
            this.PromptPanel.CanvasColor = global::System.Drawing.SystemColors.Control;
            this.PromptPanel.Location = new global::System.Drawing.Point(53, 17);
            this.PromptPanel.Name = StringPool.GetString(22087);
            this.PromptPanel.Size = new global::System.Drawing.Size(304, 53);
            this.PromptPanel.Style.Border = global::DevComponents.DotNetBar.eBorderType.SingleLine;
            this.PromptPanel.Style.BorderWidth = 0;
            this.PromptPanel.Style.ForeColor.ColorSchemePart = global::DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.PromptPanel.Style.GradientAngle = 90;
            this.PromptPanel.Style.LineAlignment = global::System.Drawing.StringAlignment.Near;
            this.PromptPanel.Style.WordWrap = true;
            this.PromptPanel.TabIndex = 4;
            // 
            // IconPicture
            // 
            this.IconPicture.BackColor = global::System.Drawing.Color.Transparent;
            this.IconPicture.Location = new global::System.Drawing.Point(10, 10);
            this.IconPicture.Name = StringPool.GetString(22106);
            this.IconPicture.Size = new global::System.Drawing.Size(32, 32);
            this.IconPicture.TabIndex = 7;
            this.IconPicture.TabStop = false;
            // 
            // CancelBtn
            // 
            this.CancelBtn.AccessibleRole = global::System.Windows.Forms.AccessibleRole.PushButton;
            this.CancelBtn.ColorTable = global::DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.CancelBtn.DialogResult = global::System.Windows.Forms.DialogResult.Cancel;
            this.CancelBtn.Location = new global::System.Drawing.Point(188, 118);
            this.CancelBtn.Name = StringPool.GetString(22157);
            this.CancelBtn.Size = new global::System.Drawing.Size(77, 24);
            this.CancelBtn.TabIndex = 3;
            this.CancelBtn.Text = StringPool.GetString(8831);
            // 
            // OkBtn
            // 
            this.OkBtn.AccessibleRole = global::System.Windows.Forms.AccessibleRole.PushButton;
            this.OkBtn.ColorTable = global::DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.OkBtn.Location = new global::System.Drawing.Point(105, 118);
            this.OkBtn.Name = StringPool.GetString(22179);
            this.OkBtn.Size = new global::System.Drawing.Size(77, 24);
            this.OkBtn.TabIndex = 2;
            this.OkBtn.Text = StringPool.GetString(8863);
            this.OkBtn.Click += new global::System.EventHandler(this.OkBtn_Click);
            // 
            // TypeCombo
            // 
            this.TypeCombo.DisplayMember = StringPool.GetString(9748);
            this.TypeCombo.DrawMode = global::System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.TypeCombo.FormattingEnabled = true;
            this.TypeCombo.ItemHeight = 14;
            this.TypeCombo.Location = new global::System.Drawing.Point(87, 66);
            this.TypeCombo.Name = StringPool.GetString(1487637);
            this.TypeCombo.Size = new global::System.Drawing.Size(124, 20);
            this.TypeCombo.Style = global::DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.TypeCombo.TabIndex = 0;
            // 
            // CodeBox
            // 
            this.CodeBox.Border.Class = StringPool.GetString(9106);
            this.CodeBox.Border.CornerType = global::DevComponents.DotNetBar.eCornerType.Square;
            this.CodeBox.Location = new global::System.Drawing.Point(217, 66);
            this.CodeBox.MaxLength = 5;
            this.CodeBox.Name = StringPool.GetString(1487656);
            this.CodeBox.Size = new global::System.Drawing.Size(84, 20);
            this.CodeBox.TabIndex = 1;
            this.CodeBox.Leave += new global::System.EventHandler(this.CodeBox_Leave);
            // 
            // SequenceSelectDialog
            // 
            this.AcceptButton = this.OkBtn;
            this.AutoScaleDimensions = new global::System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.CancelBtn;
            this.ClientSize = new global::System.Drawing.Size(369, 158);
            this.Controls.Add(this.TypeCombo);
            this.Controls.Add(this.CodeBox);
            this.Controls.Add(this.PromptPanel);
            this.Controls.Add(this.IconPicture);
            this.Controls.Add(this.CancelBtn);
            this.Controls.Add(this.OkBtn);
            this.FormBorderStyle = global::System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = StringPool.GetString(1487685);
            this.ShowIcon = false;
            this.StartPosition = global::System.Windows.Forms.FormStartPosition.CenterScreen;
            ((global::System.ComponentModel.ISupportInitialize)(this.IconPicture)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
