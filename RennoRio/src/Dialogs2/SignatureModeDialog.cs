/*
 * A modal dialog that asks five yes/no questions for the signature module passed to the
 * constructor. The constructor builds the controls and fills their texts from the current
 * language. The Load handler then forces "no" and locks rows that do not apply, based on the
 * module, the configured option string, the database type and the project fields. Clicking OK
 * copies each "yes" radio into checkedStates, which is the dialog's only output.
 */
namespace Dialogs2 {
    using System;
    using System.Drawing;
    using System.ComponentModel;
    using System.Windows.Forms;
    using DevComponents.DotNetBar;
    using DevComponents.DotNetBar.Controls;


    internal class SignatureModeDialog : RennoRio._BaseClasses.BaseForm2007 {
        /// <summary>
        /// Set once by the constructor. It picks the Load branch for the base row and supplies the
        /// key suffix in HasProjectFields.
        /// </summary>
        private RennoRio.Sig._SigEnum sigModule;

        private System.ComponentModel.IContainer components;

        private DevComponents.DotNetBar.PanelEx titlePanel;

        private System.Windows.Forms.PictureBox iconPictureBox;

        protected internal DevComponents.DotNetBar.ButtonX okButton;

        private RennoRio._BaseClasses.LabelX normalLabel;

        private RennoRio._BaseClasses.LabelX publisherLabel;

        private RennoRio._BaseClasses.LabelX baseLabel;

        private RennoRio._BaseClasses.LabelX secondaryFileLabel;

        private RennoRio._BaseClasses.LabelX defaultFileLabel;

        private System.Windows.Forms.Panel normalPanel;

        private System.Windows.Forms.Panel publisherPanel;

        private System.Windows.Forms.RadioButton publisherNoRadio;

        private System.Windows.Forms.RadioButton publisherYesRadio;

        private System.Windows.Forms.RadioButton normalNoRadio;

        private System.Windows.Forms.RadioButton normalYesRadio;

        private System.Windows.Forms.Panel basePanel;

        private System.Windows.Forms.RadioButton baseNoRadio;

        private System.Windows.Forms.RadioButton baseYesRadio;

        private System.Windows.Forms.Panel secondaryFilePanel;

        private System.Windows.Forms.RadioButton secondaryFileNoRadio;

        private System.Windows.Forms.RadioButton secondaryFileYesRadio;

        private System.Windows.Forms.Panel defaultFilePanel;

        private System.Windows.Forms.RadioButton defaultFileNoRadio;

        private System.Windows.Forms.RadioButton defaultFileYesRadio;

        /// <summary>
        /// Slots are 0 normal, 1 publisher, 2 base, 3 secondary file and 4 default file, each true
        /// when its "yes" radio is checked. The array is written only in okButton_Click, so closing
        /// the dialog any other way leaves all five at false.
        /// </summary>
        internal bool[] checkedStates = new bool[5];

        /// <summary>
        /// InitializeComponent must run before the text and color assignments below, because they
        /// dereference the controls it creates.
        /// </summary>
        public SignatureModeDialog(RennoRio.Sig._SigEnum module) {
            this.sigModule = module;
            this.InitializeComponent();
            this.iconPictureBox.Image = RennoRio._Divers.GetSystemImageQuestion();
            RennoRio._Divers.ChangeForeColor(this.titlePanel);
            this.titlePanel.Text = RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, StringPool.GetString(1676527), StringPool.GetString(1676576), StringPool.GetString(1676635));
            this.normalLabel.Text = RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, StringPool.GetString(1676684), StringPool.GetString(1676703), StringPool.GetString(1676684));
            this.publisherLabel.Text = RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, StringPool.GetString(1676720), StringPool.GetString(1676741), StringPool.GetString(1676720));
            this.baseLabel.Text = RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, StringPool.GetString(1676776), StringPool.GetString(1676837), StringPool.GetString(1676087));
            this.secondaryFileLabel.Text = RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, StringPool.GetString(1676900), StringPool.GetString(1676929), StringPool.GetString(1676150));
            this.defaultFileLabel.Text = RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, StringPool.GetString(995388), StringPool.GetString(995403), StringPool.GetString(995088));
            this.normalYesRadio.Text = MercatorApi.Api.Iif_langue(RennoRio.Globals.Langue, 2);
            this.publisherYesRadio.Text = MercatorApi.Api.Iif_langue(RennoRio.Globals.Langue, 2);
            this.baseYesRadio.Text = MercatorApi.Api.Iif_langue(RennoRio.Globals.Langue, 2);
            this.secondaryFileYesRadio.Text = MercatorApi.Api.Iif_langue(RennoRio.Globals.Langue, 2);
            this.defaultFileYesRadio.Text = MercatorApi.Api.Iif_langue(RennoRio.Globals.Langue, 2);
            this.normalNoRadio.Text = MercatorApi.Api.Iif_langue(RennoRio.Globals.Langue, 3);
            this.publisherNoRadio.Text = MercatorApi.Api.Iif_langue(RennoRio.Globals.Langue, 3);
            this.baseNoRadio.Text = MercatorApi.Api.Iif_langue(RennoRio.Globals.Langue, 3);
            this.secondaryFileNoRadio.Text = MercatorApi.Api.Iif_langue(RennoRio.Globals.Langue, 3);
            this.defaultFileNoRadio.Text = MercatorApi.Api.Iif_langue(RennoRio.Globals.Langue, 3);
            // Every radio takes the label's text color, so the choices match the row captions.
            this.normalYesRadio.ForeColor = this.normalLabel.ForeColor;
            this.normalNoRadio.ForeColor = this.normalLabel.ForeColor;
            this.publisherYesRadio.ForeColor = this.normalLabel.ForeColor;
            this.publisherNoRadio.ForeColor = this.normalLabel.ForeColor;
            this.baseYesRadio.ForeColor = this.normalLabel.ForeColor;
            this.baseNoRadio.ForeColor = this.normalLabel.ForeColor;
            this.secondaryFileYesRadio.ForeColor = this.normalLabel.ForeColor;
            this.secondaryFileNoRadio.ForeColor = this.normalLabel.ForeColor;
            this.defaultFileYesRadio.ForeColor = this.normalLabel.ForeColor;
            this.defaultFileNoRadio.ForeColor = this.normalLabel.ForeColor;
        }

        /// <summary>
        /// Runs after the constructor, so labels set here override the constructor's text. Forcing
        /// a row to "no" before disabling it means a locked row always reports false in
        /// checkedStates.
        /// </summary>
        private void SignatureModeDialog_Load(object sender, System.EventArgs e) {
            // Module FOU keeps the base row active with its own caption, and CLI keeps it
            // unchanged. Any other module has the row locked at "no".
            if (RennoRio.Sig._SigEnum.FOU == this.sigModule) {
                this.baseLabel.Text = RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, StringPool.GetString(1675800), StringPool.GetString(1675861), StringPool.GetString(1675936));
            } else {
                if (RennoRio.Sig._SigEnum.CLI != this.sigModule) {
                    this.baseYesRadio.Checked = false;
                    this.baseNoRadio.Checked = true;
                    this.baseYesRadio.Enabled = false;
                    this.baseNoRadio.Enabled = false;
                }
            }
            // IndexOf returning -1 means the option string is absent from MercatorOptions, so the
            // publisher row is locked at "no".
            if ((-1 == RennoRio.Globals.MercatorOptions.IndexOf(StringPool.GetString(753504)))) {
                this.publisherYesRadio.Checked = false;
                this.publisherNoRadio.Checked = true;
                this.publisherYesRadio.Enabled = false;
                this.publisherNoRadio.Enabled = false;
            }
            // The secondary-file row stays usable only when all three conditions hold. Because ||
            // short-circuits, HasProjectFields runs only when the option is present and the
            // database is SQL. Example: with the option present on a SQL database but no project
            // fields, the row is locked and slot 3 becomes false.
            if ((((-1 == RennoRio.Globals.MercatorOptions.IndexOf(StringPool.GetString(58306))) 
                        || (RennoRio.TypeDbEnum.SQL != RennoRio.Globals.TypeDbValue)) 
                        || (false == this.HasProjectFields()))) {
                this.secondaryFileYesRadio.Checked = false;
                this.secondaryFileNoRadio.Checked = true;
                this.secondaryFileYesRadio.Enabled = false;
                this.secondaryFileNoRadio.Enabled = false;
            }
        }

        /// <summary>
        /// Fetches the PROJ signature and casts it to SigProj; the cast throws if a different type
        /// comes back. It returns true only when FieldList holds a fixed key and also a key built
        /// from a prefix plus the enum member name of sigModule, such as the prefix followed by
        /// "CLI".
        /// </summary>
        private bool HasProjectFields() {
            RennoRio.Sig.SigProj sigProj = ((RennoRio.Sig.SigProj)(RennoRio.Sig._SigsStatic.SigByModule(RennoRio.Sig._SigEnum.PROJ)));
            if (sigProj.FieldList.ContainsKey(StringPool.GetString(1676011))) {
                return sigProj.FieldList.ContainsKey((StringPool.GetString(1676032) + this.sigModule.ToString()));
            }
            return false;
        }

        /// <summary>
        /// okButton has DialogResult OK, so this handler runs before ShowDialog returns and the
        /// array is filled by then.
        /// </summary>
        private void okButton_Click(object sender, System.EventArgs e) {
            this.checkedStates[0] = this.normalYesRadio.Checked;
            this.checkedStates[1] = this.publisherYesRadio.Checked;
            this.checkedStates[2] = this.baseYesRadio.Checked;
            this.checkedStates[3] = this.secondaryFileYesRadio.Checked;
            this.checkedStates[4] = this.defaultFileYesRadio.Checked;
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (this.components != null)) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Each yes/no pair sits in its own panel because WinForms groups radio buttons by
        /// container, which keeps the five choices independent. Every "yes" radio starts checked,
        /// and AcceptButton lets Enter trigger OK.
        /// </summary>
        private void InitializeComponent() {
            this.titlePanel = new DevComponents.DotNetBar.PanelEx();
            this.iconPictureBox = new System.Windows.Forms.PictureBox();
            this.okButton = new DevComponents.DotNetBar.ButtonX();
            this.normalLabel = new RennoRio._BaseClasses.LabelX();
            this.publisherLabel = new RennoRio._BaseClasses.LabelX();
            this.baseLabel = new RennoRio._BaseClasses.LabelX();
            this.secondaryFileLabel = new RennoRio._BaseClasses.LabelX();
            this.defaultFileLabel = new RennoRio._BaseClasses.LabelX();
            this.normalPanel = new System.Windows.Forms.Panel();
            this.normalNoRadio = new System.Windows.Forms.RadioButton();
            this.normalYesRadio = new System.Windows.Forms.RadioButton();
            this.publisherPanel = new System.Windows.Forms.Panel();
            this.publisherNoRadio = new System.Windows.Forms.RadioButton();
            this.publisherYesRadio = new System.Windows.Forms.RadioButton();
            this.basePanel = new System.Windows.Forms.Panel();
            this.baseNoRadio = new System.Windows.Forms.RadioButton();
            this.baseYesRadio = new System.Windows.Forms.RadioButton();
            this.secondaryFilePanel = new System.Windows.Forms.Panel();
            this.secondaryFileNoRadio = new System.Windows.Forms.RadioButton();
            this.secondaryFileYesRadio = new System.Windows.Forms.RadioButton();
            this.defaultFilePanel = new System.Windows.Forms.Panel();
            this.defaultFileNoRadio = new System.Windows.Forms.RadioButton();
            this.defaultFileYesRadio = new System.Windows.Forms.RadioButton();
            ((System.ComponentModel.ISupportInitialize)(this.iconPictureBox)).BeginInit();
            this.normalPanel.SuspendLayout();
            this.publisherPanel.SuspendLayout();
            this.basePanel.SuspendLayout();
            this.secondaryFilePanel.SuspendLayout();
            this.defaultFilePanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _CtrlTitle
            // 
            this.titlePanel.AntiAlias = false;
            this.titlePanel.CanvasColor = System.Drawing.SystemColors.Control;
            this.titlePanel.Location = new System.Drawing.Point(55, 19);
            this.titlePanel.Name = "_CtrlTitle";
            this.titlePanel.Size = new System.Drawing.Size(258, 36);
            this.titlePanel.Style.Border = DevComponents.DotNetBar.eBorderType.None;
            this.titlePanel.Style.BorderWidth = 0;
            this.titlePanel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.titlePanel.Style.GradientAngle = 90;
            this.titlePanel.Style.LineAlignment = System.Drawing.StringAlignment.Near;
            this.titlePanel.Style.WordWrap = true;
            this.titlePanel.TabIndex = 0;
            // 
            // _CtrlIcon
            // 
            this.iconPictureBox.BackColor = System.Drawing.Color.Transparent;
            this.iconPictureBox.Location = new System.Drawing.Point(12, 12);
            this.iconPictureBox.Name = "_CtrlIcon";
            this.iconPictureBox.Size = new System.Drawing.Size(32, 32);
            this.iconPictureBox.TabIndex = 5;
            this.iconPictureBox.TabStop = false;
            // 
            // _CtrlValider
            // 
            this.okButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.okButton.ColorTable = DevComponents.DotNetBar.eButtonColor.MagentaWithBackground;
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(164, 246);
            this.okButton.Name = "_CtrlValider";
            this.okButton.Size = new System.Drawing.Size(77, 24);
            this.okButton.TabIndex = 16;
            this.okButton.Text = "OK";
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // _CtrlTypeNormal
            // 
            this.normalLabel.BackgroundStyle.Class = "";
            this.normalLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.normalLabel.Location = new System.Drawing.Point(141, 82);
            this.normalLabel.Name = "_CtrlTypeNormal";
            this.normalLabel.Size = new System.Drawing.Size(75, 23);
            this.normalLabel.TabIndex = 1;
            this.normalLabel.Text = "_ti_normal";
            this.normalLabel.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // _CtrlOptionPublicateur
            // 
            this.publisherLabel.BackgroundStyle.Class = "";
            this.publisherLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.publisherLabel.Location = new System.Drawing.Point(77, 111);
            this.publisherLabel.Name = "_CtrlOptionPublicateur";
            this.publisherLabel.Size = new System.Drawing.Size(139, 23);
            this.publisherLabel.TabIndex = 4;
            this.publisherLabel.Text = "_ti_oPub";
            this.publisherLabel.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // lb_gimmeCopy
            // 
            this.baseLabel.BackgroundStyle.Class = "";
            this.baseLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.baseLabel.Location = new System.Drawing.Point(-15, 138);
            this.baseLabel.Name = "lb_gimmeCopy";
            this.baseLabel.Size = new System.Drawing.Size(231, 23);
            this.baseLabel.TabIndex = 7;
            this.baseLabel.Text = "_ti_gimmeACopy";
            this.baseLabel.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // _CtrlOptionTypeFichier
            // 
            this.secondaryFileLabel.BackgroundStyle.Class = "";
            this.secondaryFileLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.secondaryFileLabel.Location = new System.Drawing.Point(17, 167);
            this.secondaryFileLabel.Name = "_CtrlOptionTypeFichier";
            this.secondaryFileLabel.Size = new System.Drawing.Size(199, 23);
            this.secondaryFileLabel.TabIndex = 10;
            this.secondaryFileLabel.Text = "_ti_TypeFichier";
            this.secondaryFileLabel.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // lb_TypeFichierDest
            // 
            this.defaultFileLabel.BackgroundStyle.Class = "";
            this.defaultFileLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.defaultFileLabel.Location = new System.Drawing.Point(141, 196);
            this.defaultFileLabel.Name = "lb_TypeFichierDest";
            this.defaultFileLabel.Size = new System.Drawing.Size(75, 23);
            this.defaultFileLabel.TabIndex = 13;
            this.defaultFileLabel.Text = "_ti_ss";
            this.defaultFileLabel.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // panel1
            // 
            this.normalPanel.BackColor = System.Drawing.Color.Transparent;
            this.normalPanel.Controls.Add(this.normalNoRadio);
            this.normalPanel.Controls.Add(this.normalYesRadio);
            this.normalPanel.Location = new System.Drawing.Point(231, 77);
            this.normalPanel.Name = "panel1";
            this.normalPanel.Size = new System.Drawing.Size(141, 28);
            this.normalPanel.TabIndex = 17;
            // 
            // cb_CarSecondaireNormalY
            // 
            this.normalNoRadio.AutoSize = true;
            this.normalNoRadio.Location = new System.Drawing.Point(64, 6);
            this.normalNoRadio.Name = "cb_CarSecondaireNormalY";
            this.normalNoRadio.Size = new System.Drawing.Size(45, 17);
            this.normalNoRadio.TabIndex = 5;
            this.normalNoRadio.Text = "_=>~";
            this.normalNoRadio.UseVisualStyleBackColor = true;
            // 
            // cb_CarSecondaireNormalN
            // 
            this.normalYesRadio.AutoSize = true;
            this.normalYesRadio.Checked = true;
            this.normalYesRadio.Location = new System.Drawing.Point(3, 6);
            this.normalYesRadio.Name = "cb_CarSecondaireNormalN";
            this.normalYesRadio.Size = new System.Drawing.Size(41, 17);
            this.normalYesRadio.TabIndex = 4;
            this.normalYesRadio.TabStop = true;
            this.normalYesRadio.Text = "_=";
            this.normalYesRadio.UseVisualStyleBackColor = true;
            // 
            // panel2
            // 
            this.publisherPanel.BackColor = System.Drawing.Color.Transparent;
            this.publisherPanel.Controls.Add(this.publisherNoRadio);
            this.publisherPanel.Controls.Add(this.publisherYesRadio);
            this.publisherPanel.Location = new System.Drawing.Point(231, 106);
            this.publisherPanel.Name = "panel2";
            this.publisherPanel.Size = new System.Drawing.Size(141, 28);
            this.publisherPanel.TabIndex = 18;
            // 
            // cb_CarSecondaireFouN
            // 
            this.publisherNoRadio.AutoSize = true;
            this.publisherNoRadio.Location = new System.Drawing.Point(64, 6);
            this.publisherNoRadio.Name = "cb_CarSecondaireFouN";
            this.publisherNoRadio.Size = new System.Drawing.Size(45, 17);
            this.publisherNoRadio.TabIndex = 5;
            this.publisherNoRadio.Text = "_=>~";
            this.publisherNoRadio.UseVisualStyleBackColor = true;
            // 
            // cb_CarSecondaireFouY
            // 
            this.publisherYesRadio.AutoSize = true;
            this.publisherYesRadio.Checked = true;
            this.publisherYesRadio.Location = new System.Drawing.Point(3, 6);
            this.publisherYesRadio.Name = "cb_CarSecondaireFouY";
            this.publisherYesRadio.Size = new System.Drawing.Size(41, 17);
            this.publisherYesRadio.TabIndex = 4;
            this.publisherYesRadio.TabStop = true;
            this.publisherYesRadio.Text = "_=";
            this.publisherYesRadio.UseVisualStyleBackColor = true;
            // 
            // panel6
            // 
            this.basePanel.BackColor = System.Drawing.Color.Transparent;
            this.basePanel.Controls.Add(this.baseNoRadio);
            this.basePanel.Controls.Add(this.baseYesRadio);
            this.basePanel.Location = new System.Drawing.Point(231, 135);
            this.basePanel.Name = "panel6";
            this.basePanel.Size = new System.Drawing.Size(141, 28);
            this.basePanel.TabIndex = 19;
            // 
            // cb_CarSecondaireBaseN
            // 
            this.baseNoRadio.AutoSize = true;
            this.baseNoRadio.Location = new System.Drawing.Point(64, 6);
            this.baseNoRadio.Name = "cb_CarSecondaireBaseN";
            this.baseNoRadio.Size = new System.Drawing.Size(45, 17);
            this.baseNoRadio.TabIndex = 5;
            this.baseNoRadio.Text = "_=>~";
            this.baseNoRadio.UseVisualStyleBackColor = true;
            // 
            // cb_CarSecondaireBaseY
            // 
            this.baseYesRadio.AutoSize = true;
            this.baseYesRadio.Checked = true;
            this.baseYesRadio.Location = new System.Drawing.Point(3, 6);
            this.baseYesRadio.Name = "cb_CarSecondaireBaseY";
            this.baseYesRadio.Size = new System.Drawing.Size(41, 17);
            this.baseYesRadio.TabIndex = 4;
            this.baseYesRadio.TabStop = true;
            this.baseYesRadio.Text = "_=";
            this.baseYesRadio.UseVisualStyleBackColor = true;
            // 
            // panel7
            // 
            this.secondaryFilePanel.BackColor = System.Drawing.Color.Transparent;
            this.secondaryFilePanel.Controls.Add(this.secondaryFileNoRadio);
            this.secondaryFilePanel.Controls.Add(this.secondaryFileYesRadio);
            this.secondaryFilePanel.Location = new System.Drawing.Point(231, 164);
            this.secondaryFilePanel.Name = "panel7";
            this.secondaryFilePanel.Size = new System.Drawing.Size(141, 28);
            this.secondaryFilePanel.TabIndex = 20;
            // 
            // cb_TypeFichierSecondaire_Mif
            // 
            this.secondaryFileNoRadio.AutoSize = true;
            this.secondaryFileNoRadio.Location = new System.Drawing.Point(64, 6);
            this.secondaryFileNoRadio.Name = "cb_TypeFichierSecondaire_Mif";
            this.secondaryFileNoRadio.Size = new System.Drawing.Size(45, 17);
            this.secondaryFileNoRadio.TabIndex = 5;
            this.secondaryFileNoRadio.Text = "_=>~";
            this.secondaryFileNoRadio.UseVisualStyleBackColor = true;
            // 
            // cb_TypeFichierSecondaire_Shp
            // 
            this.secondaryFileYesRadio.AutoSize = true;
            this.secondaryFileYesRadio.Checked = true;
            this.secondaryFileYesRadio.Location = new System.Drawing.Point(3, 6);
            this.secondaryFileYesRadio.Name = "cb_TypeFichierSecondaire_Shp";
            this.secondaryFileYesRadio.Size = new System.Drawing.Size(41, 17);
            this.secondaryFileYesRadio.TabIndex = 4;
            this.secondaryFileYesRadio.TabStop = true;
            this.secondaryFileYesRadio.Text = "_=";
            this.secondaryFileYesRadio.UseVisualStyleBackColor = true;
            // 
            // panel8
            // 
            this.defaultFilePanel.BackColor = System.Drawing.Color.Transparent;
            this.defaultFilePanel.Controls.Add(this.defaultFileNoRadio);
            this.defaultFilePanel.Controls.Add(this.defaultFileYesRadio);
            this.defaultFilePanel.Location = new System.Drawing.Point(231, 193);
            this.defaultFilePanel.Name = "panel8";
            this.defaultFilePanel.Size = new System.Drawing.Size(141, 28);
            this.defaultFilePanel.TabIndex = 21;
            // 
            // cb_TypeFichierDefault_Mif
            // 
            this.defaultFileNoRadio.AutoSize = true;
            this.defaultFileNoRadio.Location = new System.Drawing.Point(64, 6);
            this.defaultFileNoRadio.Name = "cb_TypeFichierDefault_Mif";
            this.defaultFileNoRadio.Size = new System.Drawing.Size(45, 17);
            this.defaultFileNoRadio.TabIndex = 5;
            this.defaultFileNoRadio.Text = "_=>~";
            this.defaultFileNoRadio.UseVisualStyleBackColor = true;
            // 
            // cb_TypeFichierDefault_Shp
            // 
            this.defaultFileYesRadio.AutoSize = true;
            this.defaultFileYesRadio.Checked = true;
            this.defaultFileYesRadio.Location = new System.Drawing.Point(3, 6);
            this.defaultFileYesRadio.Name = "cb_TypeFichierDefault_Shp";
            this.defaultFileYesRadio.Size = new System.Drawing.Size(41, 17);
            this.defaultFileYesRadio.TabIndex = 4;
            this.defaultFileYesRadio.TabStop = true;
            this.defaultFileYesRadio.Text = "_=";
            this.defaultFileYesRadio.UseVisualStyleBackColor = true;
            // 
            // msg_OptionSelection
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(407, 283);
            this.Controls.Add(this.defaultFilePanel);
            this.Controls.Add(this.secondaryFilePanel);
            this.Controls.Add(this.basePanel);
            this.Controls.Add(this.publisherPanel);
            this.Controls.Add(this.normalPanel);
            this.Controls.Add(this.defaultFileLabel);
            this.Controls.Add(this.secondaryFileLabel);
            this.Controls.Add(this.baseLabel);
            this.Controls.Add(this.publisherLabel);
            this.Controls.Add(this.normalLabel);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.titlePanel);
            this.Controls.Add(this.iconPictureBox);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "msg_OptionSelection";
            this.Load += new System.EventHandler(this.SignatureModeDialog_Load);
            ((System.ComponentModel.ISupportInitialize)(this.iconPictureBox)).EndInit();
            this.normalPanel.ResumeLayout(false);
            this.normalPanel.PerformLayout();
            this.publisherPanel.ResumeLayout(false);
            this.publisherPanel.PerformLayout();
            this.basePanel.ResumeLayout(false);
            this.basePanel.PerformLayout();
            this.secondaryFilePanel.ResumeLayout(false);
            this.secondaryFilePanel.PerformLayout();
            this.defaultFilePanel.ResumeLayout(false);
            this.defaultFilePanel.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
