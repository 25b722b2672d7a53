namespace Dialogs2
{
    partial class RecipientEditDialog
    {
        /// <summary>
        ///  Variable nécessaire au concepteur.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Nettoyage des ressources utilisées.
        /// </summary>
        /// <param name="disposing">true si les ressources managées doivent être supprimées ; sinon, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur Windows Form

        /// <summary>
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RecipientEditDialog));
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.panelEx1 = new DevComponents.DotNetBar.PanelEx();
            this.OkButton = new DevComponents.DotNetBar.ButtonX();
            this.CancelActionButton = new DevComponents.DotNetBar.ButtonX();
            this.torlevikLabelX1 = new RennoRio._BaseClasses.TorlevikLabelX();
            this.torlevikLabelX2 = new RennoRio._BaseClasses.TorlevikLabelX();
            this.torlevikLabelX3 = new RennoRio._BaseClasses.TorlevikLabelX();
            this.NameTextBox = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.MailTextBox = new RennoRio._BaseClasses.BindableTextBoxMail();
            this.RoleComboBox = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.OptionCheckBox = new RennoRio._BaseClasses.BindableCheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox1.Location = new System.Drawing.Point(12, 12);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(32, 32);
            this.pictureBox1.TabIndex = 27;
            this.pictureBox1.TabStop = false;
            // 
            // panelEx1
            // 
            this.panelEx1.AntiAlias = false;
            this.panelEx1.CanvasColor = System.Drawing.SystemColors.Control;
            this.panelEx1.Location = new System.Drawing.Point(55, 19);
            this.panelEx1.Name = "panelEx1";
            this.panelEx1.Size = new System.Drawing.Size(219, 36);
            this.panelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.None;
            this.panelEx1.Style.BorderWidth = 0;
            this.panelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
            this.panelEx1.Style.GradientAngle = 90;
            this.panelEx1.Style.LineAlignment = System.Drawing.StringAlignment.Near;
            this.panelEx1.Style.WordWrap = true;
            this.panelEx1.TabIndex = 0;
            // 
            // OkButton
            // 
            this.OkButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.OkButton.ColorTable = DevComponents.DotNetBar.eButtonColor.Flat;
            this.OkButton.Location = new System.Drawing.Point(148, 241);
            this.OkButton.Name = "buttonX1";
            this.OkButton.Size = new System.Drawing.Size(77, 24);
            this.OkButton.TabIndex = 8;
            this.OkButton.Text = "OK";
            this.OkButton.Click += new System.EventHandler(this.OkButton_Click);
            // 
            // CancelActionButton
            // 
            this.CancelActionButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.CancelActionButton.ColorTable = DevComponents.DotNetBar.eButtonColor.Flat;
            this.CancelActionButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelActionButton.Location = new System.Drawing.Point(231, 241);
            this.CancelActionButton.Name = "buttonX2";
            this.CancelActionButton.Size = new System.Drawing.Size(77, 24);
            this.CancelActionButton.TabIndex = 9;
            this.CancelActionButton.Text = "Annuler";
            // 
            // torlevikLabelX1
            // 
            this.torlevikLabelX1.BackgroundStyle.Class = "";
            this.torlevikLabelX1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.torlevikLabelX1.Location = new System.Drawing.Point(67, 111);
            this.torlevikLabelX1.Name = "torlevikLabelX1";
            this.torlevikLabelX1.Size = new System.Drawing.Size(88, 23);
            this.torlevikLabelX1.TabIndex = 3;
            this.torlevikLabelX1.Text = "Messagerie";
            this.torlevikLabelX1.Text0 = "";
            this.torlevikLabelX1.TextAlignment = System.Drawing.StringAlignment.Far;
            this.torlevikLabelX1.TextE = "Messagerie";
            this.torlevikLabelX1.TextN = "Messagerie";
            // 
            // torlevikLabelX2
            // 
            this.torlevikLabelX2.BackgroundStyle.Class = "";
            this.torlevikLabelX2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.torlevikLabelX2.Location = new System.Drawing.Point(67, 82);
            this.torlevikLabelX2.Name = "torlevikLabelX2";
            this.torlevikLabelX2.Size = new System.Drawing.Size(88, 23);
            this.torlevikLabelX2.TabIndex = 1;
            this.torlevikLabelX2.Text = "Utilisateur";
            this.torlevikLabelX2.Text0 = "";
            this.torlevikLabelX2.TextAlignment = System.Drawing.StringAlignment.Far;
            this.torlevikLabelX2.TextE = "User";
            this.torlevikLabelX2.TextN = "Usuario";
            // 
            // torlevikLabelX3
            // 
            this.torlevikLabelX3.BackgroundStyle.Class = "";
            this.torlevikLabelX3.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.torlevikLabelX3.Location = new System.Drawing.Point(14, 140);
            this.torlevikLabelX3.Name = "torlevikLabelX3";
            this.torlevikLabelX3.Size = new System.Drawing.Size(141, 23);
            this.torlevikLabelX3.TabIndex = 5;
            this.torlevikLabelX3.Text = "Catalogue des filtres";
            this.torlevikLabelX3.Text0 = "";
            this.torlevikLabelX3.TextAlignment = System.Drawing.StringAlignment.Far;
            this.torlevikLabelX3.TextE = "Filter catalogue";
            this.torlevikLabelX3.TextN = "Catalogo filtros";
            // 
            // NameTextBox
            // 
            this.NameTextBox.Border.Class = "TextBoxBorder";
            this.NameTextBox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.NameTextBox.Location = new System.Drawing.Point(172, 84);
            this.NameTextBox.Name = "textBoxX1";
            this.NameTextBox.Size = new System.Drawing.Size(259, 20);
            this.NameTextBox.TabIndex = 2;
            // 
            // MailTextBox
            // 
            this.MailTextBox.Border.Class = "TextBoxBorder";
            this.MailTextBox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.MailTextBox.ButtonCustom.Image = ((System.Drawing.Image)(resources.GetObject("bindableTextBoxMail1.ButtonCustom.Image")));
            this.MailTextBox.ButtonCustom.Shortcut = DevComponents.DotNetBar.eShortcut.CtrlEnter;
            this.MailTextBox.ButtonCustom.Visible = true;
            this.MailTextBox.Location = new System.Drawing.Point(172, 113);
            this.MailTextBox.Name = "bindableTextBoxMail1";
            this.MailTextBox.NameForMailControl = null;
            this.MailTextBox.Size = new System.Drawing.Size(259, 20);
            this.MailTextBox.TabIndex = 4;
            // 
            // RoleComboBox
            // 
            this.RoleComboBox.DisplayMember = "Text";
            this.RoleComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.RoleComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.RoleComboBox.FormattingEnabled = true;
            this.RoleComboBox.ItemHeight = 14;
            this.RoleComboBox.Location = new System.Drawing.Point(172, 141);
            this.RoleComboBox.Name = "comboBoxEx1";
            this.RoleComboBox.Size = new System.Drawing.Size(259, 20);
            this.RoleComboBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.RoleComboBox.TabIndex = 6;
            // 
            // OptionCheckBox
            // 
            this.OptionCheckBox.BackgroundStyle.Class = "";
            this.OptionCheckBox.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.OptionCheckBox.Location = new System.Drawing.Point(172, 186);
            this.OptionCheckBox.Name = "bindableCheckBox1";
            this.OptionCheckBox.Size = new System.Drawing.Size(225, 23);
            this.OptionCheckBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.OptionCheckBox.TabIndex = 7;
            this.OptionCheckBox.Text = "Utiliser les filtres alternatifs";
            this.OptionCheckBox.TextE = "Use alternative filters";
            this.OptionCheckBox.TextN = "Usar filtros alternativos";
            this.OptionCheckBox.Visible = false;
            // 
            // RecipientEditDialog
            // 
            this.AcceptButton = this.OkButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.CancelActionButton;
            this.ClientSize = new System.Drawing.Size(455, 277);
            this.Controls.Add(this.OptionCheckBox);
            this.Controls.Add(this.RoleComboBox);
            this.Controls.Add(this.MailTextBox);
            this.Controls.Add(this.NameTextBox);
            this.Controls.Add(this.torlevikLabelX3);
            this.Controls.Add(this.torlevikLabelX2);
            this.Controls.Add(this.torlevikLabelX1);
            this.Controls.Add(this.CancelActionButton);
            this.Controls.Add(this.OkButton);
            this.Controls.Add(this.panelEx1);
            this.Controls.Add(this.pictureBox1);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "UsersPreference";
            this.ShowIcon = false;
            this.Load += new System.EventHandler(this.RecipientEditDialog_Load);
            this.Shown += new System.EventHandler(this.RecipientEditDialog_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.PictureBox pictureBox1;
        private DevComponents.DotNetBar.PanelEx panelEx1;
        public DevComponents.DotNetBar.ButtonX OkButton;
        public DevComponents.DotNetBar.ButtonX CancelActionButton;
        private RennoRio._BaseClasses.TorlevikLabelX torlevikLabelX1;
        private RennoRio._BaseClasses.TorlevikLabelX torlevikLabelX2;
        private RennoRio._BaseClasses.TorlevikLabelX torlevikLabelX3;
        internal DevComponents.DotNetBar.Controls.TextBoxX NameTextBox;
        internal RennoRio._BaseClasses.BindableTextBoxMail MailTextBox;
        internal DevComponents.DotNetBar.Controls.ComboBoxEx RoleComboBox;
        internal RennoRio._BaseClasses.BindableCheckBox OptionCheckBox;
    }
}
