namespace RennoRio.Forms.Inventory.InventoryDialogs
{
 partial class InventoryAskQuickReset : RennoRio._BaseClasses.BaseForm2007
 {

  private System.ComponentModel.IContainer components;

        protected internal DevComponents.DotNetBar.PanelEx TextPanel;
        private System.Windows.Forms.PictureBox pbxPictoInfo;
        private DevComponents.DotNetBar.ButtonX btnAnnuler;
        private DevComponents.DotNetBar.ButtonX btnValider;
        internal DevComponents.DotNetBar.Controls.ComboBoxEx DepotCombo;
        internal RennoRio._BaseClasses.MercatorDateTimeInput DateInput;
        private _BaseClasses.LabelX mylabel6;
        private _BaseClasses.LabelX mylabel4;
        private _BaseClasses.LabelX mylabel12;
        internal DevComponents.DotNetBar.Controls.TextBoxX NoteTextBox;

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

        private void InitializeComponent()
        {
            this.DepotCombo = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.DateInput = new RennoRio._BaseClasses.MercatorDateTimeInput();
            this.TextPanel = new DevComponents.DotNetBar.PanelEx();
            this.pbxPictoInfo = new System.Windows.Forms.PictureBox();
            this.btnAnnuler = new DevComponents.DotNetBar.ButtonX();
            this.btnValider = new DevComponents.DotNetBar.ButtonX();
            this.mylabel6 = new RennoRio._BaseClasses.LabelX();
            this.NoteTextBox = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.mylabel4 = new RennoRio._BaseClasses.LabelX();
            this.mylabel12 = new RennoRio._BaseClasses.LabelX();
            ((System.ComponentModel.ISupportInitialize)(this.DateInput)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbxPictoInfo)).BeginInit();
            this.SuspendLayout();
            // 
            // DepotCombo
            // 
            this.DepotCombo.DisplayMember = "Text";
            this.DepotCombo.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.DepotCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.DepotCombo.FormattingEnabled = true;
            this.DepotCombo.ItemHeight = 14;
            this.DepotCombo.Location = new System.Drawing.Point(140, 73);
            this.DepotCombo.Name = "cbxFiltreDepot";
            this.DepotCombo.Size = new System.Drawing.Size(160, 20);
            this.DepotCombo.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.DepotCombo.TabIndex = 2;
            // 
            // DateInput
            // 
            this.DateInput.AutoAdvance = true;
            this.DateInput.BackgroundStyle.Class = "DateTimeInputBackground";
            this.DateInput.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.DateInput.ButtonDropDown.Visible = true;
            this.DateInput.CustomFormat = "dd/MM/yyyy";
            this.DateInput.Format = DevComponents.Editors.eDateTimePickerFormat.ShortDate;
            this.DateInput.IsPopupCalendarOpen = false;
            this.DateInput.Location = new System.Drawing.Point(140, 104);
            this.DateInput.MonthCalendar.AnnuallyMarkedDates = new System.DateTime[0];
            this.DateInput.MonthCalendar.BackgroundStyle.BackColor = System.Drawing.SystemColors.Window;
            this.DateInput.MonthCalendar.BackgroundStyle.Class = "";
            this.DateInput.MonthCalendar.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.DateInput.MonthCalendar.CommandsBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.DateInput.MonthCalendar.CommandsBackgroundStyle.BackColorGradientAngle = 90;
            this.DateInput.MonthCalendar.CommandsBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
            this.DateInput.MonthCalendar.CommandsBackgroundStyle.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.DateInput.MonthCalendar.CommandsBackgroundStyle.BorderTopColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemSeparator;
            this.DateInput.MonthCalendar.CommandsBackgroundStyle.BorderTopWidth = 1;
            this.DateInput.MonthCalendar.CommandsBackgroundStyle.Class = "";
            this.DateInput.MonthCalendar.CommandsBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.DateInput.MonthCalendar.DisplayMonth = new System.DateTime(2009, 2, 1, 0, 0, 0, 0);
            this.DateInput.MonthCalendar.FirstDayOfWeek = System.DayOfWeek.Monday;
            this.DateInput.MonthCalendar.MarkedDates = new System.DateTime[0];
            this.DateInput.MonthCalendar.MonthlyMarkedDates = new System.DateTime[0];
            this.DateInput.MonthCalendar.NavigationBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
            this.DateInput.MonthCalendar.NavigationBackgroundStyle.BackColorGradientAngle = 90;
            this.DateInput.MonthCalendar.NavigationBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemPressedBackground;
            this.DateInput.MonthCalendar.NavigationBackgroundStyle.Class = "";
            this.DateInput.MonthCalendar.NavigationBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.DateInput.MonthCalendar.WeeklyMarkedDays = new System.DayOfWeek[0];
            this.DateInput.Name = "dtpFiltreDateReset";
            this.DateInput.Size = new System.Drawing.Size(90, 20);
            this.DateInput.TabIndex = 4;
            this.DateInput.Value = new System.DateTime(2099, 12, 31, 0, 0, 0, 0);
            // 
            // TextPanel
            // 
            this.TextPanel.AntiAlias = false;
            this.TextPanel.CanvasColor = System.Drawing.SystemColors.Control;
            this.TextPanel.Location = new System.Drawing.Point(53, 17);
            this.TextPanel.Name = "TextPanel";
            this.TextPanel.Size = new System.Drawing.Size(282, 36);
            this.TextPanel.Style.Border = DevComponents.DotNetBar.eBorderType.None;
            this.TextPanel.Style.BorderWidth = 0;
            this.TextPanel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.TextPanel.Style.GradientAngle = 90;
            this.TextPanel.Style.LineAlignment = System.Drawing.StringAlignment.Near;
            this.TextPanel.Style.WordWrap = true;
            this.TextPanel.TabIndex = 0;
            // 
            // pbxPictoInfo
            // 
            this.pbxPictoInfo.BackColor = System.Drawing.Color.Transparent;
            this.pbxPictoInfo.Location = new System.Drawing.Point(10, 10);
            this.pbxPictoInfo.Name = "pbxPictoInfo";
            this.pbxPictoInfo.Size = new System.Drawing.Size(32, 32);
            this.pbxPictoInfo.TabIndex = 16;
            this.pbxPictoInfo.TabStop = false;
            // 
            // btnAnnuler
            // 
            this.btnAnnuler.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnAnnuler.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.btnAnnuler.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnAnnuler.Location = new System.Drawing.Point(179, 186);
            this.btnAnnuler.Name = "btnAnnuler";
            this.btnAnnuler.Size = new System.Drawing.Size(77, 24);
            this.btnAnnuler.TabIndex = 8;
            this.btnAnnuler.Text = "&Annuler";
            // 
            // btnValider
            // 
            this.btnValider.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnValider.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.btnValider.Location = new System.Drawing.Point(96, 186);
            this.btnValider.Name = "btnValider";
            this.btnValider.Size = new System.Drawing.Size(77, 24);
            this.btnValider.TabIndex = 7;
            this.btnValider.Text = "&Supprimer";
            this.btnValider.Click += new System.EventHandler(this.btnValider_Click);
            // 
            // mylabel6
            // 
            this.mylabel6.BackgroundStyle.Class = "";
            this.mylabel6.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.mylabel6.Location = new System.Drawing.Point(28, 70);
            this.mylabel6.Name = "mylabel6";
            this.mylabel6.Size = new System.Drawing.Size(106, 23);
            this.mylabel6.TabIndex = 1;
            this.mylabel6.Text = "Filtre sur &lieu :";
            this.mylabel6.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // NoteTextBox
            // 
            this.NoteTextBox.Border.Class = "TextBoxBorder";
            this.NoteTextBox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.NoteTextBox.Location = new System.Drawing.Point(140, 135);
            this.NoteTextBox.Name = "txbFiltreRef";
            this.NoteTextBox.Size = new System.Drawing.Size(195, 20);
            this.NoteTextBox.TabIndex = 6;
            // 
            // mylabel4
            // 
            this.mylabel4.BackgroundStyle.Class = "";
            this.mylabel4.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.mylabel4.Location = new System.Drawing.Point(44, 132);
            this.mylabel4.Name = "mylabel4";
            this.mylabel4.Size = new System.Drawing.Size(90, 23);
            this.mylabel4.TabIndex = 5;
            this.mylabel4.Text = "&Référence :";
            this.mylabel4.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // mylabel12
            // 
            this.mylabel12.BackgroundStyle.Class = "";
            this.mylabel12.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.mylabel12.Location = new System.Drawing.Point(44, 101);
            this.mylabel12.Name = "mylabel12";
            this.mylabel12.Size = new System.Drawing.Size(90, 23);
            this.mylabel12.TabIndex = 3;
            this.mylabel12.Text = "Date &avant :";
            this.mylabel12.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // InventoryAskQuickReset
            // 
            this.AcceptButton = this.btnValider;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnAnnuler;
            this.ClientSize = new System.Drawing.Size(347, 223);
            this.Controls.Add(this.mylabel12);
            this.Controls.Add(this.NoteTextBox);
            this.Controls.Add(this.mylabel4);
            this.Controls.Add(this.mylabel6);
            this.Controls.Add(this.DepotCombo);
            this.Controls.Add(this.DateInput);
            this.Controls.Add(this.TextPanel);
            this.Controls.Add(this.pbxPictoInfo);
            this.Controls.Add(this.btnAnnuler);
            this.Controls.Add(this.btnValider);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "InventoryAskQuickReset";
            this.ShowIcon = false;
            this.Load += new System.EventHandler(this.InventoryAskQuickReset_Load);
            ((System.ComponentModel.ISupportInitialize)(this.DateInput)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbxPictoInfo)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
