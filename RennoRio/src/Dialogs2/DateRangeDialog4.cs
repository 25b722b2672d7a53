/*
 * A fixed-size dialog that collects a start date, a choice from a combo box and an optional second
 * date enabled by a check box. The constructor sets localized texts and turns on the second date
 * only when the engine's field list has the key "P_PFD_OBS". OK closes the dialog only after a
 * combo value is selected, and callers then read the exposed inputs.
 */
namespace Dialogs2
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using DevComponents.DotNetBar;
    using DevComponents.DotNetBar.Controls;
    using DevComponents.Editors;
    using RennoRio._BaseClasses;

    internal class DateRangeDialog4 : BaseForm2007
    {
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Hides Form.CancelButton, so InitializeComponent assigns base.CancelButton explicitly to
        /// keep the Escape key mapped to this button.
        /// </summary>
        public new DevComponents.DotNetBar.ButtonX CancelButton;
        public DevComponents.DotNetBar.ButtonX OkButton;
        private DevComponents.DotNetBar.PanelEx messagePanel;
        private System.Windows.Forms.PictureBox iconPictureBox;
        private RennoRio._BaseClasses.TorlevikLabelX depthLabel;
        private RennoRio._BaseClasses.TorlevikLabelX dateLabel;
        internal RennoRio._BaseClasses.MercatorDateTimeInput StartDateInput;
        internal ComboBoxEx ChoiceCombo;
        internal RennoRio._BaseClasses.MercatorDateTimeInput EndDateInput;
        internal RennoRio._BaseClasses.CheckBoxX EndDateCheckBox;

        public DateRangeDialog4() {this.InitializeComponent();
            this.iconPictureBox.Image = RennoRio._Divers.GetSystemImageQuestion();
            RennoRio._Divers.ChangeForeColor(this.messagePanel);
            this.messagePanel.Text = RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, "Calculez les évènements simultanés", "Show simultaneous observations", "Berechnen von Beobachtungen gleichzeitigen");
            this.EndDateCheckBox.Text = RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, "Filtrer les prises sur pied valides entre", "Filter the visibles of the standing fishes between", "Filtern der stehenden Fische, die zwischen sichtbaren");
            this.CancelButton.Text = MercatorApi.Api.Iif_langue(RennoRio.Globals.Langue, 1);
            // Without the key, the check box stays unchecked and both it and the end date are
            // disabled for this dialog.
            if (RennoRio.Globals.EngineCptaInstance.FieldListPieds.ContainsKey("P_PFD_OBS")) { this.EndDateCheckBox.Checked = true; }
            else { this.EndDateCheckBox.Enabled = false; this.EndDateInput.Enabled = false; }

            // Replaces the designer's 2099-12-31 default with today's date.
            this.StartDateInput.Value = DateTime.Today;
            this.EndDateInput.Value = DateTime.Today;
        }
        private void OkButton_Click(object sender, System.EventArgs e)
        {
            // With no selection, focus returns to the combo and DialogResult stays unset, so the
            // dialog remains open.
            if (this.ChoiceCombo.SelectedValue == null) { bool focused = this.ChoiceCombo.Focus(); return; }
            this.DialogResult = DialogResult.OK;
        }
        private void DateInput_ButtonCustomClick(object sender, System.EventArgs e)
        {
            // Both date inputs share this handler, which acts on whichever one raised the event.
            RennoRio._BaseClasses.MercatorDateTimeInput dateInput = ((RennoRio._BaseClasses.MercatorDateTimeInput)sender);
            dateInput.Value = new DateTime(2999, 12, 31);
        }
        private void EndDateCheckBox_CheckedChangedEx(object sender, CheckBoxXChangeEventArgs e)
        {
            // Keeps the end date editable only while the box is checked.
            this.EndDateInput.Enabled = e.NewChecked.Checked;
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing) { if (this.components != null) { this.components.Dispose(); } }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            this.CancelButton = new DevComponents.DotNetBar.ButtonX();
            this.OkButton = new DevComponents.DotNetBar.ButtonX();
            this.messagePanel = new DevComponents.DotNetBar.PanelEx();
            this.iconPictureBox = new System.Windows.Forms.PictureBox();
            this.depthLabel = new RennoRio._BaseClasses.TorlevikLabelX();
            this.dateLabel = new RennoRio._BaseClasses.TorlevikLabelX();
            this.StartDateInput = new RennoRio._BaseClasses.MercatorDateTimeInput();
            this.ChoiceCombo = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.EndDateCheckBox = new RennoRio._BaseClasses.CheckBoxX();
            this.EndDateInput = new RennoRio._BaseClasses.MercatorDateTimeInput();
            ((System.ComponentModel.ISupportInitialize)(this.iconPictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.StartDateInput)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.EndDateInput)).BeginInit();
            this.SuspendLayout();
            // CancelButton
            this.CancelButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.CancelButton.ColorTable = DevComponents.DotNetBar.eButtonColor.Flat;
            this.CancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelButton.Location = new System.Drawing.Point(165, 212);
            this.CancelButton.Name = "buttonX2";
            this.CancelButton.Size = new System.Drawing.Size(77, 24);
            this.CancelButton.TabIndex = 8;
            this.CancelButton.Text = "buttonX2";
            // OkButton
            this.OkButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.OkButton.ColorTable = DevComponents.DotNetBar.eButtonColor.Flat;
            this.OkButton.Location = new System.Drawing.Point(82, 212);
            this.OkButton.Name = "buttonX1";
            this.OkButton.Size = new System.Drawing.Size(77, 24);
            this.OkButton.TabIndex = 7;
            this.OkButton.Text = "buttonX1";
            this.OkButton.Click += new System.EventHandler(this.OkButton_Click);
            // messagePanel
            this.messagePanel.AntiAlias = false;
            this.messagePanel.CanvasColor = System.Drawing.SystemColors.Control;
            this.messagePanel.Location = new System.Drawing.Point(55, 19);
            this.messagePanel.Name = "panelEx1";
            this.messagePanel.Size = new System.Drawing.Size(260, 36);
            this.messagePanel.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.messagePanel.Style.BorderWidth = 0;
            this.messagePanel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.messagePanel.Style.GradientAngle = 90;
            this.messagePanel.Style.LineAlignment = System.Drawing.StringAlignment.Near;
            this.messagePanel.Style.WordWrap = true;
            this.messagePanel.TabIndex = 0;
            // iconPictureBox
            this.iconPictureBox.BackColor = System.Drawing.Color.Transparent;
            this.iconPictureBox.Location = new System.Drawing.Point(12, 12);
            this.iconPictureBox.Name = "pictureBox1";
            this.iconPictureBox.Size = new System.Drawing.Size(32, 32);
            this.iconPictureBox.TabIndex = 27;
            this.iconPictureBox.TabStop = false;
            this.depthLabel.BackgroundStyle.Class = "";
            this.depthLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.depthLabel.Location = new System.Drawing.Point(35, 96);
            this.depthLabel.Name = "labelX2";
            this.depthLabel.Size = new System.Drawing.Size(141, 23);
            this.depthLabel.TabIndex = 3;
            this.depthLabel.Text = "Profondeur minimale";
            this.depthLabel.Text0 = "";
            this.depthLabel.TextAlignment = System.Drawing.StringAlignment.Far;
            this.depthLabel.TextE = "";
            this.depthLabel.TextN = "PROFONDEUR INITIALE";
            this.dateLabel.BackgroundStyle.Class = "";
            this.dateLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.dateLabel.Location = new System.Drawing.Point(35, 67);
            this.dateLabel.Name = "labelX1";
            this.dateLabel.Size = new System.Drawing.Size(141, 23);
            this.dateLabel.TabIndex = 1;
            this.dateLabel.Text = "Date des pêches minimale";
            this.dateLabel.Text0 = "";
            this.dateLabel.TextAlignment = System.Drawing.StringAlignment.Far;
            this.dateLabel.TextE = "";
            this.dateLabel.TextN = "UNITE DE PÊCHE - DATE";
            this.StartDateInput.AutoAdvance = true;
            this.StartDateInput.BackgroundStyle.Class = "DateTimeInputBackground";
            this.StartDateInput.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.StartDateInput.ButtonCustom.Image = ((System.Drawing.Image)(Resources2.infini));
            this.StartDateInput.ButtonCustom.Visible = true;
            this.StartDateInput.ButtonDropDown.Visible = true;
            this.StartDateInput.CustomFormat = "yyyy/MM/dd";
            this.StartDateInput.Format = DevComponents.Editors.eDateTimePickerFormat.Custom;
            this.StartDateInput.IsPopupCalendarOpen = false;
            this.StartDateInput.Location = new System.Drawing.Point(187, 70);
            // StartDateInput.MonthCalendar
            this.StartDateInput.MonthCalendar.AnnuallyMarkedDates = new DateTime[0];
            this.StartDateInput.MonthCalendar.BackgroundStyle.BackColor = System.Drawing.SystemColors.Window;
            this.StartDateInput.MonthCalendar.BackgroundStyle.Class = "";
            this.StartDateInput.MonthCalendar.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.StartDateInput.MonthCalendar.CommandsBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground2;
            this.StartDateInput.MonthCalendar.CommandsBackgroundStyle.BackColorGradientAngle = 90;
            this.StartDateInput.MonthCalendar.CommandsBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
            this.StartDateInput.MonthCalendar.CommandsBackgroundStyle.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.StartDateInput.MonthCalendar.CommandsBackgroundStyle.BorderTopColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
            this.StartDateInput.MonthCalendar.CommandsBackgroundStyle.BorderTopWidth = 1;
            this.StartDateInput.MonthCalendar.CommandsBackgroundStyle.Class = "";
            this.StartDateInput.MonthCalendar.CommandsBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.StartDateInput.MonthCalendar.DisplayMonth = new DateTime(2009, 2, 1, 0, 0, 0, 0);
            this.StartDateInput.MonthCalendar.FirstDayOfWeek = DayOfWeek.Monday;
            this.StartDateInput.MonthCalendar.MarkedDates = new DateTime[0];
            this.StartDateInput.MonthCalendar.MonthlyMarkedDates = new DateTime[0];
            this.StartDateInput.MonthCalendar.NavigationBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.StartDateInput.MonthCalendar.NavigationBackgroundStyle.BackColorGradientAngle = 90;
            this.StartDateInput.MonthCalendar.NavigationBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.StartDateInput.MonthCalendar.NavigationBackgroundStyle.Class = "";
            this.StartDateInput.MonthCalendar.NavigationBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.StartDateInput.MonthCalendar.WeeklyMarkedDays = new DayOfWeek[0];
            this.StartDateInput.Name = "dateTimeInput1";
            this.StartDateInput.Size = new System.Drawing.Size(104, 20);
            this.StartDateInput.TabIndex = 2;
            this.StartDateInput.Value = new DateTime(2099, 12, 31, 0, 0, 0, 0);
            this.StartDateInput.ButtonCustomClick += new System.EventHandler(this.DateInput_ButtonCustomClick);
            this.ChoiceCombo.DisplayMember = "Text";
            this.ChoiceCombo.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.ChoiceCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ChoiceCombo.FormattingEnabled = true;
            this.ChoiceCombo.ItemHeight = 14;
            this.ChoiceCombo.Location = new System.Drawing.Point(187, 99);
            this.ChoiceCombo.Name = "comboBoxEx1";
            this.ChoiceCombo.Size = new System.Drawing.Size(104, 20);
            this.ChoiceCombo.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.ChoiceCombo.TabIndex = 4;
            this.EndDateCheckBox.BackgroundStyle.Class = "";
            this.EndDateCheckBox.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.EndDateCheckBox.Location = new System.Drawing.Point(68, 137);
            this.EndDateCheckBox.Name = "checkBoxX1";
            this.EndDateCheckBox.Size = new System.Drawing.Size(259, 23);
            this.EndDateCheckBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.EndDateCheckBox.TabIndex = 5;
            this.EndDateCheckBox.Text = "Filtrer la pêche sur pied valide entre";
            this.EndDateCheckBox.CheckedChangedEx += new DevComponents.DotNetBar.Controls.CheckBoxXChangeEventHandler(this.EndDateCheckBox_CheckedChangedEx);
            this.EndDateInput.AutoAdvance = true;
            this.EndDateInput.BackgroundStyle.Class = "DateTimeInputBackground";
            this.EndDateInput.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.EndDateInput.ButtonCustom.Image = ((System.Drawing.Image)(Resources2.infini));
            this.EndDateInput.ButtonCustom.Visible = true;
            this.EndDateInput.ButtonDropDown.Visible = true;
            this.EndDateInput.CustomFormat = "yyyy/MM/dd";
            this.EndDateInput.Format = DevComponents.Editors.eDateTimePickerFormat.Custom;
            this.EndDateInput.IsPopupCalendarOpen = false;
            this.EndDateInput.Location = new System.Drawing.Point(187, 166);
            // EndDateInput.MonthCalendar
            this.EndDateInput.MonthCalendar.AnnuallyMarkedDates = new DateTime[0];
            this.EndDateInput.MonthCalendar.BackgroundStyle.BackColor = System.Drawing.SystemColors.Window;
            this.EndDateInput.MonthCalendar.BackgroundStyle.Class = "";
            this.EndDateInput.MonthCalendar.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.EndDateInput.MonthCalendar.CommandsBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground2;
            this.EndDateInput.MonthCalendar.CommandsBackgroundStyle.BackColorGradientAngle = 90;
            this.EndDateInput.MonthCalendar.CommandsBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
            this.EndDateInput.MonthCalendar.CommandsBackgroundStyle.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.EndDateInput.MonthCalendar.CommandsBackgroundStyle.BorderTopColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
            this.EndDateInput.MonthCalendar.CommandsBackgroundStyle.BorderTopWidth = 1;
            this.EndDateInput.MonthCalendar.CommandsBackgroundStyle.Class = "";
            this.EndDateInput.MonthCalendar.CommandsBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.EndDateInput.MonthCalendar.DisplayMonth = new DateTime(2009, 2, 1, 0, 0, 0, 0);
            this.EndDateInput.MonthCalendar.FirstDayOfWeek = DayOfWeek.Monday;
            this.EndDateInput.MonthCalendar.MarkedDates = new DateTime[0];
            this.EndDateInput.MonthCalendar.MonthlyMarkedDates = new DateTime[0];
            this.EndDateInput.MonthCalendar.NavigationBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.EndDateInput.MonthCalendar.NavigationBackgroundStyle.BackColorGradientAngle = 90;
            this.EndDateInput.MonthCalendar.NavigationBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.EndDateInput.MonthCalendar.NavigationBackgroundStyle.Class = "";
            this.EndDateInput.MonthCalendar.NavigationBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.EndDateInput.MonthCalendar.WeeklyMarkedDays = new DayOfWeek[0];
            this.EndDateInput.Name = "dateTimeInput2";
            this.EndDateInput.Size = new System.Drawing.Size(104, 20);
            this.EndDateInput.TabIndex = 6;
            this.EndDateInput.Value = new DateTime(2099, 12, 31, 0, 0, 0, 0);
            this.EndDateInput.ButtonCustomClick += new System.EventHandler(this.DateInput_ButtonCustomClick);
            // DateRangeDialog4
            this.AcceptButton = this.OkButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            base.CancelButton = this.CancelButton;
            this.ClientSize = new System.Drawing.Size(327, 256);
            this.Controls.Add(this.EndDateInput);
            this.Controls.Add(this.EndDateCheckBox);
            this.Controls.Add(this.ChoiceCombo);
            this.Controls.Add(this.StartDateInput);
            this.Controls.Add(this.depthLabel);
            this.Controls.Add(this.dateLabel);
            this.Controls.Add(this.CancelButton);
            this.Controls.Add(this.OkButton);
            this.Controls.Add(this.messagePanel);
            this.Controls.Add(this.iconPictureBox);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "FormStatistiques";
            ((System.ComponentModel.ISupportInitialize)(this.iconPictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.StartDateInput)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.EndDateInput)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
