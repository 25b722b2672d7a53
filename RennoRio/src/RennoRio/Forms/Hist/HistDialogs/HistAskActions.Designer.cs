using System;
using System.Data;
using System.Windows.Forms;
using RennoRio._BaseClasses;
using RennoRio.ICustomizers;
using RennoRio.Sig;

namespace RennoRio.Forms.Hist.HistDialogs
{
    partial class HistAskActions
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelEx1 = new DevComponents.DotNetBar.PanelEx();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.ButtonCancel = new DevComponents.DotNetBar.ButtonX();
            this.ButtonOk = new DevComponents.DotNetBar.ButtonX();
            this.LabelXAttribut = new RennoRio._BaseClasses.LabelX();
            this.LabelXEtat = new RennoRio._BaseClasses.LabelX();
            this.LabelXCreateur = new RennoRio._BaseClasses.LabelX();
            this.LabelXUtilisateur = new RennoRio._BaseClasses.LabelX();
            this.comboBoxAction = new _BaseClasses.ComboBoxExReadOnly();
            this.comboBoxCreateur = new _BaseClasses.ComboBoxExReadOnly();
            this.comboBoxUtilisateur = new _BaseClasses.ComboBoxExReadOnly();
            this.comboBoxEtat = new _BaseClasses.ComboBoxExReadOnly();
            this.checkBoxFiltre = new _BaseClasses.CheckBoxXReadOnly();
            this.LabelXDate = new RennoRio._BaseClasses.LabelX();
            this.dateTimeInput2 = new _BaseClasses.MercatorDateTimeInput();
            this.dateTimeInput1 = new _BaseClasses.MercatorDateTimeInput();
            this.listDates1 = new _BaseClasses.ListDates();
            this.transferValue1 = new _BaseClasses.TransferValue();
            this.checkBoxTree = new _BaseClasses.CheckBoxXReadOnly();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dateTimeInput2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dateTimeInput1)).BeginInit();
            this.SuspendLayout();

            //Inialisation  
            this.panelEx1.AntiAlias = false;
            this.panelEx1.CanvasColor = System.Drawing.SystemColors.Control;
            this.panelEx1.Location = new System.Drawing.Point(55, 19);
            this.panelEx1.Name = "panelEx1";
            this.panelEx1.Size = new System.Drawing.Size(258, 36);
            this.panelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.None;
            this.panelEx1.Style.BorderWidth = 0;
            this.panelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.panelEx1.Style.GradientAngle = 90;
            this.panelEx1.Style.LineAlignment = System.Drawing.StringAlignment.Near;
            this.panelEx1.Style.WordWrap = true;
            this.panelEx1.TabIndex = 0;
            this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox1.Location = new System.Drawing.Point(12, 12);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(32, 32);
            this.pictureBox1.TabIndex = 5;
            this.pictureBox1.TabStop = false;
            // 
            // ButtonCancel
            // 
            this.ButtonCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.ButtonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.ButtonCancel.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            this.ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.ButtonCancel.Location = new System.Drawing.Point(211, 486);
            this.ButtonCancel.Name = "ButtonCancel";
            this.ButtonCancel.Size = new System.Drawing.Size(77, 24);
            this.ButtonCancel.TabIndex = 16;
            this.ButtonCancel.Text = "Annuler";
            // 
            // ButtonOk
            // 
            this.ButtonOk.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.ButtonOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.ButtonOk.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            this.ButtonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.ButtonOk.Location = new System.Drawing.Point(128, 486);
            this.ButtonOk.Name = "ButtonOk";
            this.ButtonOk.Size = new System.Drawing.Size(77, 24);
            this.ButtonOk.TabIndex = 15;
            this.ButtonOk.Text = "Afficher";
            this.ButtonOk.Click += new System.EventHandler(this.ButtonOk_Click);
            // 
            // LabelXAttribut
            // 
            // 
            // 
            // 
            this.LabelXAttribut.BackgroundStyle.Class = "";
            this.LabelXAttribut.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LabelXAttribut.Location = new System.Drawing.Point(10, 70);
            this.LabelXAttribut.Name = "LabelXAttribut";
            this.LabelXAttribut.Size = new System.Drawing.Size(106, 23);
            this.LabelXAttribut.TabIndex = 1;
            this.LabelXAttribut.Text = "&Action";
            this.LabelXAttribut.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // LabelXEtat
            // 
            // 
            // 
            // 
            this.LabelXEtat.BackgroundStyle.Class = "";
            this.LabelXEtat.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LabelXEtat.Location = new System.Drawing.Point(10, 99);
            this.LabelXEtat.Name = "LabelXEtat";
            this.LabelXEtat.Size = new System.Drawing.Size(106, 23);
            this.LabelXEtat.TabIndex = 3;
            this.LabelXEtat.Text = "&Etat";
            this.LabelXEtat.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // LabelXCreateur
            // 
            // 
            // 
            // 
            this.LabelXCreateur.BackgroundStyle.Class = "";
            this.LabelXCreateur.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LabelXCreateur.Location = new System.Drawing.Point(10, 128);
            this.LabelXCreateur.Name = "LabelXCreateur";
            this.LabelXCreateur.Size = new System.Drawing.Size(106, 23);
            this.LabelXCreateur.TabIndex = 5;
            this.LabelXCreateur.Text = "&Créateur";
            this.LabelXCreateur.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // LabelXUtilisateur
            // 
            // 
            // 
            // 
            this.LabelXUtilisateur.BackgroundStyle.Class = "";
            this.LabelXUtilisateur.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LabelXUtilisateur.Location = new System.Drawing.Point(10, 157);
            this.LabelXUtilisateur.Name = "LabelXUtilisateur";
            this.LabelXUtilisateur.Size = new System.Drawing.Size(106, 23);
            this.LabelXUtilisateur.TabIndex = 7;
            this.LabelXUtilisateur.Text = "&Utilisateur";
            this.LabelXUtilisateur.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // comboBoxAction
            // 
            this.comboBoxAction.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.comboBoxAction.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.comboBoxAction.DisplayMember = "text";
            this.comboBoxAction.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.comboBoxAction.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxAction.FormattingEnabled = true;
            this.comboBoxAction.ItemHeight = 14;
            this.comboBoxAction.Location = new System.Drawing.Point(135, 71);
            this.comboBoxAction.Name = "comboBoxAction";
            this.comboBoxAction.Size = new System.Drawing.Size(248, 20);
            this.comboBoxAction.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.comboBoxAction.TabIndex = 2;
            // 
            // comboBoxCreateur
            // 
            this.comboBoxCreateur.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.comboBoxCreateur.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.comboBoxCreateur.DisplayMember = "text";
            this.comboBoxCreateur.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.comboBoxCreateur.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxCreateur.FormattingEnabled = true;
            this.comboBoxCreateur.ItemHeight = 14;
            this.comboBoxCreateur.Location = new System.Drawing.Point(135, 102);
            this.comboBoxCreateur.Name = "comboBoxCreateur";
            this.comboBoxCreateur.Size = new System.Drawing.Size(144, 20);
            this.comboBoxCreateur.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.comboBoxCreateur.TabIndex = 4;
            // 
            // comboBoxUtilisateur
            // 
            this.comboBoxUtilisateur.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.comboBoxUtilisateur.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.comboBoxUtilisateur.DisplayMember = "text";
            this.comboBoxUtilisateur.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.comboBoxUtilisateur.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxUtilisateur.FormattingEnabled = true;
            this.comboBoxUtilisateur.ItemHeight = 14;
            this.comboBoxUtilisateur.Location = new System.Drawing.Point(135, 131);
            this.comboBoxUtilisateur.Name = "comboBoxUtilisateur";
            this.comboBoxUtilisateur.Size = new System.Drawing.Size(144, 20);
            this.comboBoxUtilisateur.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.comboBoxUtilisateur.TabIndex = 6;
            // 
            // comboBoxEtat
            // 
            this.comboBoxEtat.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.comboBoxEtat.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.comboBoxEtat.DisplayMember = "text";
            this.comboBoxEtat.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.comboBoxEtat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxEtat.FormattingEnabled = true;
            this.comboBoxEtat.ItemHeight = 14;
            this.comboBoxEtat.Location = new System.Drawing.Point(135, 160);
            this.comboBoxEtat.Name = "comboBoxEtat";
            this.comboBoxEtat.Size = new System.Drawing.Size(144, 20);
            this.comboBoxEtat.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.comboBoxEtat.TabIndex = 8;
            // 
            // checkBoxFiltre
            // 
            // 
            // 
            // 
            this.checkBoxFiltre.BackgroundStyle.Class = "";
            this.checkBoxFiltre.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.checkBoxFiltre.Location = new System.Drawing.Point(135, 187);
            this.checkBoxFiltre.Name = "checkBoxFiltre";
            this.checkBoxFiltre.Size = new System.Drawing.Size(100, 23);
            this.checkBoxFiltre.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.checkBoxFiltre.TabIndex = 9;
            this.checkBoxFiltre.Text = "Appliquer le filtre courant";
            // 
            // LabelXDate
            // 
            // 
            // 
            // 
            this.LabelXDate.BackgroundStyle.Class = "";
            this.LabelXDate.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LabelXDate.Location = new System.Drawing.Point(10, 219);
            this.LabelXDate.Name = "LabelXDate";
            this.LabelXDate.Size = new System.Drawing.Size(106, 23);
            this.LabelXDate.TabIndex = 11;
            this.LabelXDate.Text = "Date";
            this.LabelXDate.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // dateTimeInput2
            // 
            // 
            // 
            // 
            this.dateTimeInput2.AutoAdvance = true;
            // 
            // 
            // 
            this.dateTimeInput2.BackgroundStyle.Class = "DateTimeInputBackground";
            this.dateTimeInput2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.dateTimeInput2.ButtonDropDown.Visible = true;
            this.dateTimeInput2.CustomFormat = "yyyy-MM-dd";
            this.dateTimeInput2.Format = DevComponents.Editors.eDateTimePickerFormat.Short;
            // 
            // 
            // 
            this.dateTimeInput2.IsPopupCalendarOpen = false;
            this.dateTimeInput2.Location = new System.Drawing.Point(248, 222);
            // 
            // 
            // 
            this.dateTimeInput2.MonthCalendar.AnnuallyMarkedDates = new System.DateTime[0];
            // 
            // 
            // 
            this.dateTimeInput2.MonthCalendar.BackgroundStyle.BackColor = System.Drawing.SystemColors.Window;
            this.dateTimeInput2.MonthCalendar.BackgroundStyle.Class = "";
            this.dateTimeInput2.MonthCalendar.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // 
            // 
            this.dateTimeInput2.MonthCalendar.CommandsBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground2;
            this.dateTimeInput2.MonthCalendar.CommandsBackgroundStyle.BackColorGradientAngle = 90;
            this.dateTimeInput2.MonthCalendar.CommandsBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
            this.dateTimeInput2.MonthCalendar.CommandsBackgroundStyle.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.dateTimeInput2.MonthCalendar.CommandsBackgroundStyle.BorderTopColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
            this.dateTimeInput2.MonthCalendar.CommandsBackgroundStyle.BorderTopWidth = 1;
            this.dateTimeInput2.MonthCalendar.CommandsBackgroundStyle.Class = "";
            this.dateTimeInput2.MonthCalendar.CommandsBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.dateTimeInput2.MonthCalendar.DisplayMonth = new System.DateTime(2009, 2, 1, 0, 0, 0, 0);
            this.dateTimeInput2.MonthCalendar.FirstDayOfWeek = System.DayOfWeek.Monday;
            this.dateTimeInput2.MonthCalendar.MarkedDates = new System.DateTime[0];
            this.dateTimeInput2.MonthCalendar.MonthlyMarkedDates = new System.DateTime[0];
            // 
            // 
            // 
            this.dateTimeInput2.MonthCalendar.NavigationBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.dateTimeInput2.MonthCalendar.NavigationBackgroundStyle.BackColorGradientAngle = 90;
            this.dateTimeInput2.MonthCalendar.NavigationBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.dateTimeInput2.MonthCalendar.NavigationBackgroundStyle.Class = "";
            this.dateTimeInput2.MonthCalendar.NavigationBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.dateTimeInput2.MonthCalendar.WeeklyMarkedDays = new System.DayOfWeek[0];
            this.dateTimeInput2.Name = "dateTimeInput2";
            this.dateTimeInput2.Size = new System.Drawing.Size(90, 20);
            this.dateTimeInput2.TabIndex = 13;
            this.dateTimeInput2.Value = new System.DateTime(2099, 12, 31, 0, 0, 0, 0);
            // 
            // dateTimeInput1
            // 
            // 
            // 
            // 
            this.dateTimeInput1.AutoAdvance = true;
            // 
            // 
            // 
            this.dateTimeInput1.BackgroundStyle.Class = "DateTimeInputBackground";
            this.dateTimeInput1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.dateTimeInput1.ButtonDropDown.Visible = true;
            this.dateTimeInput1.CustomFormat = "yyyy-MM-dd";
            this.dateTimeInput1.Format = DevComponents.Editors.eDateTimePickerFormat.Short;
            // 
            // 
            // 
            this.dateTimeInput1.IsPopupCalendarOpen = false;
            this.dateTimeInput1.Location = new System.Drawing.Point(135, 222);
            // 
            // 
            // 
            this.dateTimeInput1.MonthCalendar.AnnuallyMarkedDates = new System.DateTime[0];
            // 
            // 
            // 
            this.dateTimeInput1.MonthCalendar.BackgroundStyle.BackColor = System.Drawing.SystemColors.Window;
            this.dateTimeInput1.MonthCalendar.BackgroundStyle.Class = "";
            this.dateTimeInput1.MonthCalendar.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // 
            // 
            this.dateTimeInput1.MonthCalendar.CommandsBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground2;
            this.dateTimeInput1.MonthCalendar.CommandsBackgroundStyle.BackColorGradientAngle = 90;
            this.dateTimeInput1.MonthCalendar.CommandsBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
            this.dateTimeInput1.MonthCalendar.CommandsBackgroundStyle.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.dateTimeInput1.MonthCalendar.CommandsBackgroundStyle.BorderTopColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
            this.dateTimeInput1.MonthCalendar.CommandsBackgroundStyle.BorderTopWidth = 1;
            this.dateTimeInput1.MonthCalendar.CommandsBackgroundStyle.Class = "";
            this.dateTimeInput1.MonthCalendar.CommandsBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.dateTimeInput1.MonthCalendar.DisplayMonth = new System.DateTime(2009, 2, 1, 0, 0, 0, 0);
            this.dateTimeInput1.MonthCalendar.FirstDayOfWeek = System.DayOfWeek.Monday;
            this.dateTimeInput1.MonthCalendar.MarkedDates = new System.DateTime[0];
            this.dateTimeInput1.MonthCalendar.MonthlyMarkedDates = new System.DateTime[0];
            // 
            // 
            // 
            this.dateTimeInput1.MonthCalendar.NavigationBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.dateTimeInput1.MonthCalendar.NavigationBackgroundStyle.BackColorGradientAngle = 90;
            this.dateTimeInput1.MonthCalendar.NavigationBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.dateTimeInput1.MonthCalendar.NavigationBackgroundStyle.Class = "";
            this.dateTimeInput1.MonthCalendar.NavigationBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.dateTimeInput1.MonthCalendar.WeeklyMarkedDays = new System.DayOfWeek[0];
            this.dateTimeInput1.Name = "dateTimeInput1";
            this.dateTimeInput1.Size = new System.Drawing.Size(90, 20);
            this.dateTimeInput1.TabIndex = 12;
            this.dateTimeInput1.Value = new System.DateTime(2099, 12, 31, 0, 0, 0, 0);
            // 
            // listDates1
            // 
            this.listDates1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)));
            this.listDates1.BackColor = System.Drawing.Color.Transparent;
            this.listDates1.Location = new System.Drawing.Point(135, 265);
            this.listDates1.MaxDateGeneral = new System.DateTime(1900, 1, 1, 0, 0, 0, 0);
            this.listDates1.MercatorDateTimeInput1 = this.dateTimeInput1;
            this.listDates1.MercatorDateTimeInput2 = this.dateTimeInput2;
            this.listDates1.Name = "listDates1";
            this.listDates1.Size = new System.Drawing.Size(193, 199);
            this.listDates1.TabIndex = 14;
            // 
            // transferValue1
            // 
            this.transferValue1.BackColor = System.Drawing.SystemColors.Control;
            this.transferValue1.Control1 = this.dateTimeInput1;
            this.transferValue1.Control2 = this.dateTimeInput2;
            this.transferValue1.Location = new System.Drawing.Point(229, 224);
            this.transferValue1.Name = "transferValue1";
            this.transferValue1.Size = new System.Drawing.Size(15, 16);
            this.transferValue1.TabIndex = 28;
            this.transferValue1.TabStop = false;
            // 
            // checkBoxTree
            // 
            // 
            // 
            // 
            this.checkBoxTree.BackgroundStyle.Class = "";
            this.checkBoxTree.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.checkBoxTree.Enabled = false;
            this.checkBoxTree.Location = new System.Drawing.Point(248, 186);
            this.checkBoxTree.Name = "checkBoxTree";
            this.checkBoxTree.Size = new System.Drawing.Size(145, 23);
            this.checkBoxTree.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.checkBoxTree.TabIndex = 10;
            this.checkBoxTree.Text = "Afficher avec l\'arbre";
            // 
            // HistAskActions
            // 
            this.AcceptButton = this.ButtonOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.ButtonCancel;
            this.ClientSize = new System.Drawing.Size(411, 524);
            this.Controls.Add(this.checkBoxTree);
            this.Controls.Add(this.transferValue1);
            this.Controls.Add(this.dateTimeInput2);
            this.Controls.Add(this.dateTimeInput1);
            this.Controls.Add(this.listDates1);
            this.Controls.Add(this.LabelXDate);
            this.Controls.Add(this.checkBoxFiltre);
            this.Controls.Add(this.comboBoxEtat);
            this.Controls.Add(this.comboBoxUtilisateur);
            this.Controls.Add(this.comboBoxCreateur);
            this.Controls.Add(this.comboBoxAction);
            this.Controls.Add(this.LabelXUtilisateur);
            this.Controls.Add(this.LabelXCreateur);
            this.Controls.Add(this.LabelXEtat);
            this.Controls.Add(this.LabelXAttribut);
            this.Controls.Add(this.ButtonCancel);
            this.Controls.Add(this.ButtonOk);
            this.Controls.Add(this.panelEx1);
            this.Controls.Add(this.pictureBox1);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "HistAskActions";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.HistAskActions_FormClosed);
            this.Load += new System.EventHandler(this.Form_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dateTimeInput2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dateTimeInput1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private RennoRio.Sig._SigEnum enumModule;

        /// <summary>
        /// Personnalisation externe de la fenêtre au chargement et à la fermeture
        /// </summary>
        private object loadCustomize;

        /// <summary>
        /// Fenêtre Sigrid appelante
        /// </summary>
        private RennoRio.Forms.Sig.SigForm sigwin;

        /// <summary>
        /// Table de la combo action
        /// </summary>
        private System.Data.DataTable tableAction;

        /// <summary>
        /// Valeur de la checkBoxTree
        /// </summary>
        private CheckState checkBoxTreeState;

        private DevComponents.DotNetBar.PanelEx panelEx1;
        private System.Windows.Forms.PictureBox pictureBox1;
        private LabelX LabelXAttribut;
        private LabelX LabelXEtat;
        private LabelX LabelXCreateur;
        private LabelX LabelXUtilisateur;
        private ListDates listDates1;
        private LabelX LabelXDate;
        public DevComponents.DotNetBar.ButtonX ButtonCancel;
        public DevComponents.DotNetBar.ButtonX ButtonOk;
        public ComboBoxExReadOnly comboBoxAction;
        public ComboBoxExReadOnly comboBoxCreateur;
        public ComboBoxExReadOnly comboBoxUtilisateur;
        public ComboBoxExReadOnly comboBoxEtat;
        public CheckBoxXReadOnly checkBoxFiltre;
        public MercatorDateTimeInput dateTimeInput2;
        public MercatorDateTimeInput dateTimeInput1;
        private TransferValue transferValue1;
        public CheckBoxXReadOnly checkBoxTree;

        /// <summary>
        /// la chaîne de Sql à envoyer au programme appelant
        /// </summary>
        internal string query = "";

        private bool oui_tree = Globals.VersionNumber >= 860;
    }
}
