namespace RennoRio.Forms.Sig.SigDialogs
{
    using RennoRio.Sig;
    using System;
    using System.ComponentModel;
    using System.Reflection;
    using System.Windows.Forms;
    using DevComponents.DotNetBar;
    using DevComponents.DotNetBar.Controls;
    using RennoRio._BaseClasses;
    using TextBoxX = RennoRio._BaseClasses.TextBoxX;
    using MercatorApi;
    using System.Drawing;
    using LabelX = RennoRio._BaseClasses.LabelX;
    using CheckBoxX = RennoRio._BaseClasses.CheckBoxX;

    public class SigFindForm : BaseForm2007
    {
        private SigBase _sig;
        private IContainer components;
        private ButtonX buttonCancel;
        private ButtonX buttonOk;
        private PanelEx panelEx1;
        private PictureBox pictureBox1;
        private LabelX label1;
        private LabelX label2;
        private LabelX label3;
        private LabelX label4;
        private LabelX label5;
        private LabelX label6;
        internal TextBoxX textBoxCode;
        internal TextBoxX textBoxKey;
        internal TextBoxX textBoxSecondKey;
        internal TextBoxX textBoxThirdKey;
        internal TextBoxX textBoxLimited;
        internal TextBoxX textBoxStock;
        internal TextBoxX textBoxExtra;
        private LabelX label7;
        internal CheckBoxX checkBoxInFilter;

        public SigFindForm(SigBase sig, SigForm sigForm)
        {
            this._sig = sig;
            InitializeComponent();

            if (Globals.VersionNumber < 850)
            {
                Height = 317;
            }
            else
            {
                checkBoxInFilter.Text = _Divers.Iif_langue(Globals.Langue, "Search is using application filter", "La recherche utilise le filtre applicatif", "Die Suche verwendet den Filter der Anwendung");
                checkBoxInFilter.Visible = !string.IsNullOrEmpty(sigForm.FilterCriteria);
                label7.Text = _Divers.Iif_langue(Globals.Langue, "Search window", "Fenêtre de recherce", "Such Fenster") + " :";
                label7.Visible = true;
                TextBox7.Visible = true;
            }

            buttonCancel.Text = Api.Iif_langue(Globals.Langue, 1);
            pictureBox1.Image = _Divers.GetSystemImage(MessageBoxIcon.Question);
            panelEx1.Text = _Divers.Iif_langue(Globals.Langue, "Search type", "Type de recherce", "Such Edit");

            if (sig.Module == _SigEnum.STOCK)
            {
                TextBox1.MaxLength = sig.FieldList["CL_CODE"].Length;
                Label1.Text = "    " + _Divers.Iif_langue(Globals.Langue, "Code", "Code", "Code");
                if (Globals.ApplicationKind == MercatorAppl.MFACT || Globals.ApplicationKind == MercatorAppl.MFD)
                {
                    textBoxStock.MaxLength = ((SigStock)sig).ArtfouFields["EAN"].Length;
                }
            }
            else
            {
                TextBox1.MaxLength = sig.FieldList[_sig.Letter1 + "_CODE"].Length;
                Label1.Text = "    " + _Divers.Iif_langue(Globals.Langue, "Code", "Code", "Code");
            }
            TextBox2.MaxLength = sig.FieldList[_sig.Letter1 + "_LIBELLE"].Length;
            TextBox3.MaxLength = sig.FieldList[_sig.Letter1 + "_MC1"].Length;
            TextBox4.MaxLength = sig.FieldList[_sig.Letter1 + "_MC2"].Length;
            TextBox5.MaxLength = 10;


            var key = StringTable.StringPool.GetString(1615357) + _sig.Letter1 + StringTable.StringPool.GetString(115331) + Globals.Langue;
            if (!Globals.ParamsMap.ContainsKey(key) || Globals.ParamsMap[key] == "")
            {
                TextBox2.Visible = false;
                Label2.Visible = false;
            }
            else
            {
                Label2.Text = Globals.ParamsMap[key] + " :";
            }

            key = StringTable.StringPool.GetString(1615406) + _sig.Letter1 + StringTable.StringPool.GetString(115331) + Globals.Langue;
            if (!Globals.ParamsMap.ContainsKey(key) || Globals.ParamsMap[key] == "")
            {
                textBoxSecondKey.Visible = false;
                label3.Visible = false;
            }
            else
            {
                label3.Text = Globals.ParamsMap[key] + " :";
            }

            key = StringTable.StringPool.GetString(1615428) + _sig.Letter1 + StringTable.StringPool.GetString(115331) + Globals.Langue;
            if (!Globals.ParamsMap.ContainsKey(key) || Globals.ParamsMap[key] == "")
            {
                textBoxThirdKey.Visible = false;
                Label4.Visible = false;
            }
            else
            {
                Label4.Text = Globals.ParamsMap[key] + " :";
            }

            label5.Text = StringTable.StringPool.GetString(1744693);
            if (!(sig.Module == _SigEnum.STOCK && (Globals.ApplicationKind == MercatorAppl.MFACT || Globals.ApplicationKind == MercatorAppl.MFD)))
            {
                Label6.Visible = false;
                textBoxStock.Visible = false;
                label7.Top -= 26;
                TextBox7.Top -= 26;
                checkBoxInFilter.Top -= 26;
                Height -= 26;
            }
            else
            {
                Label6.Text = _Divers.Iif_langue(Globals.Langue, "EAN Code", "Code EAN", "EAN Code");
            }

            TextBox2.CharacterCasing = CharacterCasing.Upper;
            textBoxSecondKey.CharacterCasing = CharacterCasing.Upper;
            textBoxThirdKey.CharacterCasing = CharacterCasing.Upper;
            textBoxLimited.CharacterCasing = CharacterCasing.Upper;
            textBoxStock.CharacterCasing = CharacterCasing.Upper;
        }

        public SigBase Signature
        {
            get
            {
                return this._sig;
            }
        }

        public LabelX Label1
        {
            get { return this.label1; }
        }

        public LabelX Label2
        {
            get { return this.label2; }
        }

        public LabelX Label3
        {
            get { return this.label3; }
        }

        public LabelX Label4
        {
            get { return this.label4; }
        }

        public LabelX Label5
        {
            get { return this.label5; }
        }

        public LabelX Label6
        {
            get { return this.label6; }
        }

        public LabelX Label7
        {
            get { return this.label7; }
        }

        public TextBoxX TextBox1
        {
            get { return this.textBoxCode; }
        }

        public TextBoxX TextBox2
        {
            get { return this.textBoxKey; }
        }

        public TextBoxX TextBox3
        {
            get { return this.textBoxSecondKey; }
        }

        public TextBoxX TextBox4
        {
            get { return this.textBoxThirdKey; }
        }

        public TextBoxX TextBox5
        {
            get { return this.textBoxLimited; }
        }

        public TextBoxX TextBox6
        {
            get { return this.textBoxStock; }
        }

        public TextBoxX TextBox7
        {
            get { return this.textBoxExtra; }
        }

        public CheckBoxX CheckBoxInFilter
        {
            get { return this.checkBoxInFilter; }
        }

        public ButtonX ButtonCancel
        {
            get { return this.buttonCancel; }
        }

        public ButtonX ButtonOk
        {
            get { return this.buttonOk; }
        }

        private void SetFocusWin(object sender, EventArgs e)
        {
            new TimerOneShot(setFocusWin);
        }

        private void setFocusWin(object sender, EventArgs e)
        {
            if (Globals.ParamsMap.ContainsKey("XsigFind" + Api.Left(_sig.Module.ToString(), 5)))
            {
                int ctrl;
                var ok = int.TryParse(Globals.ParamsMap["XsigFind" + Api.Left(_sig.Module.ToString(), 5)], out ctrl);
                if (ok)
                {
                    if (Globals.VersionNumber >= 850 && ctrl == 0)
                    {
                        TextBox7.Focus();
                    }
                    else
                    {
                        if (ctrl == 1)
                            textBoxCode.Focus();
                        else if (ctrl == 2)
                            textBoxKey.Focus();
                        else if (ctrl == 3)
                            textBoxSecondKey.Focus();
                        else if (ctrl == 4)
                            textBoxThirdKey.Focus();
                        else if (ctrl == 5)
                            textBoxLimited.Focus();
                        else if (ctrl == 6)
                            textBoxStock.Focus();
                    }
                }
            }
        }

        private void TextBox_TextChanged(object sender, EventArgs e)
        {
            var t = (TextBoxX)sender;
            if (t.Tag != null)
                return;

            bool allempty = true;
            if (t.Text.Trim() != "")
            {
                // tous les autres = vide
                foreach (var c in Controls)
                {
                    if (c is TextBoxX)
                    {
                        var test = (TextBoxX)c;
                        allempty = allempty && test.Text.Trim() == "";
                        if (test != t)
                        {
                            test.Tag = "teafukdtgyiug";
                            test.Text = "";
                            test.Tag = null;
                        }
                    }
                }
            }
            this.buttonOk.Enabled = !allempty;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.buttonCancel = new ButtonX();
            this.buttonOk = new ButtonX();
            this.panelEx1 = new PanelEx();
            this.pictureBox1 = new PictureBox();
            this.label1 = new LabelX();
            this.textBoxCode = new TextBoxX();
            this.textBoxKey = new TextBoxX();
            this.label2 = new LabelX();
            this.textBoxSecondKey = new TextBoxX();
            this.label3 = new LabelX();
            this.textBoxThirdKey = new TextBoxX();
            this.label4 = new LabelX();
            this.textBoxLimited = new TextBoxX();
            this.label5 = new LabelX();
            this.textBoxStock = new TextBoxX();
            this.label6 = new LabelX();
            this.textBoxExtra = new TextBoxX();
            this.label7 = new LabelX();
            this.checkBoxInFilter = new CheckBoxX();
            ((ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonCancel
            // 
            this.buttonCancel.AccessibleRole = AccessibleRole.PushButton;
            this.buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.buttonCancel.ColorTable = eButtonColor.OrangeWithBackground;
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Location = new Point(211, 295);
            this.buttonCancel.Name = StringTable.StringPool.GetString(843260);
            this.buttonCancel.Size = new Size(77, 24);
            this.buttonCancel.TabIndex = 16;
            this.buttonCancel.Text = StringTable.StringPool.GetString(8831);
            // 
            // buttonOk
            // 
            this.buttonOk.AccessibleRole = AccessibleRole.PushButton;
            this.buttonOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.buttonOk.ColorTable = eButtonColor.OrangeWithBackground;
            this.buttonOk.DialogResult = DialogResult.OK;
            this.buttonOk.Enabled = false;
            this.buttonOk.Location = new Point(128, 295);
            this.buttonOk.Name = StringTable.StringPool.GetString(843285);
            this.buttonOk.Size = new Size(77, 24);
            this.buttonOk.TabIndex = 15;
            this.buttonOk.Text = StringTable.StringPool.GetString(8863);
            // 
            // panelEx1
            // 
            this.panelEx1.AntiAlias = false;
            this.panelEx1.CanvasColor = SystemColors.Control;
            this.panelEx1.Location = new Point(55, 19);
            this.panelEx1.Name = StringTable.StringPool.GetString(22087);
            this.panelEx1.Size = new Size(342, 32);
            this.panelEx1.Style.Border = eBorderType.SingleLine;
            this.panelEx1.Style.BorderWidth = 0;
            this.panelEx1.Style.ForeColor.ColorSchemePart = eColorSchemePart.PanelText;
            this.panelEx1.Style.GradientAngle = 90;
            this.panelEx1.Style.LineAlignment = StringAlignment.Near;
            this.panelEx1.Style.WordWrap = true;
            this.panelEx1.TabIndex = 99;
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = Color.Transparent;
            this.pictureBox1.Location = new Point(12, 12);
            this.pictureBox1.Name = StringTable.StringPool.GetString(22106);
            this.pictureBox1.Size = new Size(32, 32);
            this.pictureBox1.TabIndex = 5;
            this.pictureBox1.TabStop = false;
            // 
            // label1
            // 
            this.label1.BackgroundStyle.Class = "";
            this.label1.BackgroundStyle.CornerType = eCornerType.Square;
            this.label1.Location = new Point(14, 65);
            this.label1.Name = StringTable.StringPool.GetString(725100);
            this.label1.Size = new Size(106, 23);
            this.label1.TabIndex = 0;
            this.label1.Text = StringTable.StringPool.GetString(725100);
            this.label1.TextAlignment = StringAlignment.Far;
            // 
            // textBoxCode
            // 
            this.textBoxCode.Border.Class = StringTable.StringPool.GetString(9106);
            this.textBoxCode.Border.CornerType = eCornerType.Square;
            this.textBoxCode.Location = new Point(137, 68);
            this.textBoxCode.Name = StringTable.StringPool.GetString(23377);
            this.textBoxCode.Size = new Size(251, 20);
            this.textBoxCode.TabIndex = 1;
            this.textBoxCode.TextChanged += new EventHandler(this.TextBox_TextChanged);
            // 
            // textBoxKey
            // 
            this.textBoxKey.Border.Class = StringTable.StringPool.GetString(9106);
            this.textBoxKey.Border.CornerType = eCornerType.Square;
            this.textBoxKey.Location = new Point(137, 94);
            this.textBoxKey.Name = StringTable.StringPool.GetString(1035850);
            this.textBoxKey.Size = new Size(180, 20);
            this.textBoxKey.TabIndex = 3;
            this.textBoxKey.TextChanged += new EventHandler(this.TextBox_TextChanged);
            // 
            // label2
            // 
            this.label2.BackgroundStyle.Class = "";
            this.label2.BackgroundStyle.CornerType = eCornerType.Square;
            this.label2.Location = new Point(14, 91);
            this.label2.Name = StringTable.StringPool.GetString(1436498);
            this.label2.Size = new Size(106, 23);
            this.label2.TabIndex = 2;
            this.label2.Text = StringTable.StringPool.GetString(1436498);
            this.label2.TextAlignment = StringAlignment.Far;
            // 
            // textBoxSecondKey
            // 
            this.textBoxSecondKey.Border.Class = StringTable.StringPool.GetString(9106);
            this.textBoxSecondKey.Border.CornerType = eCornerType.Square;
            this.textBoxSecondKey.Location = new Point(137, 120);
            this.textBoxSecondKey.Name = StringTable.StringPool.GetString(1744488);
            this.textBoxSecondKey.Size = new Size(180, 20);
            this.textBoxSecondKey.TabIndex = 5;
            this.textBoxSecondKey.TextChanged += new EventHandler(this.TextBox_TextChanged);
            // 
            // label3
            // 
            this.label3.BackgroundStyle.Class = "";
            this.label3.BackgroundStyle.CornerType = eCornerType.Square;
            this.label3.Location = new Point(14, 117);
            this.label3.Name = StringTable.StringPool.GetString(1436545);
            this.label3.Size = new Size(106, 23);
            this.label3.TabIndex = 4;
            this.label3.Text = StringTable.StringPool.GetString(1436545);
            this.label3.TextAlignment = StringAlignment.Far;
            // 
            // textBoxThirdKey
            // 
            this.textBoxThirdKey.Border.Class = StringTable.StringPool.GetString(9106);
            this.textBoxThirdKey.Border.CornerType = eCornerType.Square;
            this.textBoxThirdKey.Location = new Point(137, 146);
            this.textBoxThirdKey.Name = StringTable.StringPool.GetString(1744507);
            this.textBoxThirdKey.Size = new Size(180, 20);
            this.textBoxThirdKey.TabIndex = 7;
            this.textBoxThirdKey.TextChanged += new EventHandler(this.TextBox_TextChanged);
            // 
            // label4
            // 
            this.label4.BackgroundStyle.Class = "";
            this.label4.BackgroundStyle.CornerType = eCornerType.Square;
            this.label4.Location = new Point(14, 143);
            this.label4.Name = StringTable.StringPool.GetString(1436577);
            this.label4.Size = new Size(106, 23);
            this.label4.TabIndex = 6;
            this.label4.Text = StringTable.StringPool.GetString(1436577);
            this.label4.TextAlignment = StringAlignment.Far;
            // 
            // textBoxLimited
            // 
            this.textBoxLimited.Border.Class = StringTable.StringPool.GetString(9106);
            this.textBoxLimited.Border.CornerType = eCornerType.Square;
            this.textBoxLimited.Location = new Point(137, 172);
            this.textBoxLimited.Name = StringTable.StringPool.GetString(1744526);
            this.textBoxLimited.Size = new Size(180, 20);
            this.textBoxLimited.TabIndex = 9;
            this.textBoxLimited.TextChanged += new EventHandler(this.TextBox_TextChanged);
            // 
            // label5
            // 
            this.label5.BackgroundStyle.Class = "";
            this.label5.BackgroundStyle.CornerType = eCornerType.Square;
            this.label5.Location = new Point(14, 169);
            this.label5.Name = StringTable.StringPool.GetString(1436603);
            this.label5.Size = new Size(106, 23);
            this.label5.TabIndex = 8;
            this.label5.Text = StringTable.StringPool.GetString(1436603);
            this.label5.TextAlignment = StringAlignment.Far;
            // 
            // textBoxStock
            // 
            this.textBoxStock.Border.Class = StringTable.StringPool.GetString(9106);
            this.textBoxStock.Border.CornerType = eCornerType.Square;
            this.textBoxStock.Location = new Point(137, 198);
            this.textBoxStock.Name = StringTable.StringPool.GetString(1744545);
            this.textBoxStock.Size = new Size(180, 20);
            this.textBoxStock.TabIndex = 11;
            this.textBoxStock.TextChanged += new EventHandler(this.TextBox_TextChanged);
            // 
            // label6
            // 
            this.label6.BackgroundStyle.Class = "";
            this.label6.BackgroundStyle.CornerType = eCornerType.Square;
            this.label6.Location = new Point(14, 195);
            this.label6.Name = StringTable.StringPool.GetString(1436631);
            this.label6.Size = new Size(106, 23);
            this.label6.TabIndex = 10;
            this.label6.Text = StringTable.StringPool.GetString(1436631);
            this.label6.TextAlignment = StringAlignment.Far;
            // 
            // textBoxExtra
            // 
            this.textBoxExtra.Border.Class = StringTable.StringPool.GetString(9106);
            this.textBoxExtra.Border.CornerType = eCornerType.Square;
            this.textBoxExtra.Location = new Point(137, 224);
            this.textBoxExtra.Name = StringTable.StringPool.GetString(1744564);
            this.textBoxExtra.Size = new Size(180, 20);
            this.textBoxExtra.TabIndex = 13;
            this.textBoxExtra.Visible = false;
            this.textBoxExtra.TextChanged += new EventHandler(this.TextBox_TextChanged);
            // 
            // label7
            // 
            this.label7.BackgroundStyle.Class = "";
            this.label7.BackgroundStyle.CornerType = eCornerType.Square;
            this.label7.Location = new Point(14, 221);
            this.label7.Name = StringTable.StringPool.GetString(1744583);
            this.label7.Size = new Size(106, 23);
            this.label7.TabIndex = 12;
            this.label7.Text = StringTable.StringPool.GetString(1744583);
            this.label7.TextAlignment = StringAlignment.Far;
            this.label7.Visible = false;
            // 
            // checkBoxInFilter
            // 
            this.checkBoxInFilter.BackgroundStyle.Class = "";
            this.checkBoxInFilter.BackgroundStyle.CornerType = eCornerType.Square;
            this.checkBoxInFilter.Location = new Point(137, 252);
            this.checkBoxInFilter.Name = StringTable.StringPool.GetString(1744598);
            this.checkBoxInFilter.Size = new Size(169, 23);
            this.checkBoxInFilter.Style = eDotNetBarStyle.StyleManagerControlled;
            this.checkBoxInFilter.TabIndex = 14;
            this.checkBoxInFilter.Text = StringTable.StringPool.GetString(1744631);
            this.checkBoxInFilter.Visible = false;
            // 
            // SigFindForm
            // 
            this.AcceptButton = this.buttonOk;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new Size(409, 334);
            this.Controls.Add(this.checkBoxInFilter);
            this.Controls.Add(this.textBoxExtra);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.textBoxStock);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.textBoxLimited);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.textBoxThirdKey);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.textBoxSecondKey);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.textBoxKey);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.textBoxCode);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.panelEx1);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOk);
            this.DoubleBuffered = true;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = StringTable.StringPool.GetString(1744670);
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Load += new EventHandler(this.SetFocusWin);
            ((ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
