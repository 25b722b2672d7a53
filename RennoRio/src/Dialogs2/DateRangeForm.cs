/*
 * Shows a modal dialog where the user picks a date range and a data category. The constructor sets
 * the date format from Globals.DateMdyFlag and localizes the texts by Globals.Langue. The Load
 * handler then binds the category combo, and OkButton_Click checks the dates before closing.
 * StartDate and EndDate are also handed to DatesList and DatesTransfer in InitializeComponent.
 * Callers can read StartDate, EndDate and PeriodCombo because they are internal.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using DevComponents.DotNetBar;

using MercatorApi;
using RennoRio;
using RennoRio._BaseClasses;

namespace Dialogs2
{
    /// <summary>
    /// Dialog that collects a start date, an end date and a data category; OK closes it only when
    /// the start date is on or before both the end date and today.
    /// </summary>
    class DateRangeForm : BaseForm2007
    {
        private System.ComponentModel.IContainer components;
        private PictureBox IconPictureBox;
        private ButtonX OkButton;
        internal PanelEx HeaderPanel;
        /// <summary>
        /// Hides Form.CancelButton with new; InitializeComponent assigns this button to
        /// base.CancelButton, so Escape closes the dialog with DialogResult.Cancel.
        /// </summary>
        internal new ButtonX CancelButton;
        /// <summary>
        /// Receives StartDate and EndDate as MercatorDateTimeInput1 and MercatorDateTimeInput2 in
        /// InitializeComponent.
        /// </summary>
        private ListDates DatesList;
        internal MercatorDateTimeInput StartDate;
        internal MercatorDateTimeInput EndDate;
        /// <summary>
        /// Receives StartDate and EndDate as Control1 and Control2 in InitializeComponent.
        /// </summary>
        private TransferValue DatesTransfer;
        private RennoRio._BaseClasses.LabelX DataTypeLabel;
        internal DevComponents.DotNetBar.Controls.ComboBoxEx PeriodCombo;

        public DateRangeForm()
        {
            InitializeComponent();
            IconPictureBox.Image = _Divers.GetSystemImageQuestion();
            _Divers.ChangeForeColor(HeaderPanel);
            // When Globals.DateMdyFlag is set, the control shows a month-day-year date;
            // the same choice is made for EndDate.
            StartDate.CustomFormat = Api.Iif(Globals.DateMdyFlag, "MM/dd/yyyy", "dd/MM/yyyy");
            // Overrides the 2099-12-31 value set in InitializeComponent, so the range opens as
            // wide as possible: 1900-01-01 up to today.
            StartDate.Value = new DateTime(1900, 1, 1);
            EndDate.CustomFormat = Api.Iif(Globals.DateMdyFlag, "MM/dd/yyyy", "dd/MM/yyyy");
            // With StartDate at 1900-01-01 and EndDate at today, the default range already passes
            // the OK check.
            EndDate.Value = DateTime.Today;
            HeaderPanel.Text = _Divers.Iif_langue(Globals.Langue, "Choisissez les dates de début et de fin pour la consolidation. La consolidation sera lancée en incluant les dates que vous indiquez.", "Choose the start and ending dates of the data to be consolidated. The action will include the dates you enter.", "");
            DataTypeLabel.Text = _Divers.Iif_langue(Globals.Langue, "Type de données", "Data type", "Type de données");
        }

        private void DateRangeForm_Load(object sender, EventArgs e)
        {
            // Each item pairs a localized Name with a fixed Value, so callers should test the
            // Value strings, not the shown text.
            List<TorlevikComboItem> items = new List<TorlevikComboItem>();
            items.Add(new TorlevikComboItem(_Divers.Iif_langue(Globals.Langue, "Routages et CLM", "Routings and LMC", ""), "System"));
            items.Add(new TorlevikComboItem(_Divers.Iif_langue(Globals.Langue, "H-DOS dossiers non exportés", "H-DOS files not exported", ""), "NotExportedHDOS"));
            items.Add(new TorlevikComboItem(_Divers.Iif_langue(Globals.Langue, "BL dossiers non exportés", "BL's files not exported", ""), "NotExportedBLs"));
            PeriodCombo.DisplayMember = "Name";
            PeriodCombo.ValueMember = "Value";
            // DisplayMember and ValueMember are set before DataSource so the bound items show
            // their Name from the start.
            PeriodCombo.DataSource = items;
            // Must run after DataSource is assigned, since the value is matched against the bound
            // items' Value.
            PeriodCombo.SelectedValue = "System";
        }

        /// <summary>
        /// A start after the end fails the first test, and a start of tomorrow fails the second. An
        /// end date after today is accepted, because only StartDate is compared with today.
        /// </summary>
        private void OkButton_Click(object sender, EventArgs e)
        {
            // There is a problem if dates are wrong
            if (StartDate.Value > EndDate.Value ||
                StartDate.Value > DateTime.Today)
            {
                // StartDate gets the error focus whichever of the two tests failed.
                _Divers.FocusError(StartDate);
                // Returning without setting DialogResult keeps the dialog open.
                return;
            }

            // On a modal form, setting DialogResult closes it and returns OK from ShowDialog.
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// The designer container is released only when disposing is true.
        /// </summary>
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
        /// <summary>
        /// The 2099-12-31 values and the dd/MM/yyyy formats set here are replaced by the
        /// constructor after this call returns.
        /// </summary>
        private void InitializeComponent()
        {
            HeaderPanel = new PanelEx();
            IconPictureBox = new PictureBox();
            CancelButton = new ButtonX();
            OkButton = new ButtonX();
            DatesList = new ListDates();
            StartDate = new MercatorDateTimeInput();
            EndDate = new MercatorDateTimeInput();
            DatesTransfer = new TransferValue();
            DataTypeLabel = new RennoRio._BaseClasses.LabelX();
            PeriodCombo = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            ((System.ComponentModel.ISupportInitialize)(IconPictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(StartDate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(EndDate)).BeginInit();
            SuspendLayout();
            // _1
            HeaderPanel.AntiAlias = false;
            HeaderPanel.CanvasColor = SystemColors.Control;
            HeaderPanel.Location = new System.Drawing.Point(53, 17);
            HeaderPanel.Name = "_1";
            HeaderPanel.Size = new System.Drawing.Size(266, 53);
            HeaderPanel.Style.Border =  eBorderType.SingleLine;
            HeaderPanel.Style.BorderWidth = 0;
            HeaderPanel.Style.ForeColor.ColorSchemePart =  eColorSchemePart.ItemText;
            HeaderPanel.Style.GradientAngle = 90;
            HeaderPanel.Style.LineAlignment = StringAlignment.Near;
            HeaderPanel.Style.WordWrap = true;
            HeaderPanel.TabIndex = 8;
            // _3
            IconPictureBox.BackColor = Color.Transparent;
            IconPictureBox.Location = new System.Drawing.Point(10, 10);
            IconPictureBox.Name = "_3";
            IconPictureBox.Size = new System.Drawing.Size(32, 32);
            IconPictureBox.TabIndex = 7;
            IconPictureBox.TabStop = false;
            // _4
            CancelButton.AccessibleRole = AccessibleRole.PushButton;
            CancelButton.ColorTable =  eButtonColor.Flat;
            CancelButton.DialogResult = DialogResult.Cancel;
            CancelButton.Location = new System.Drawing.Point(168, 372);
            CancelButton.Name = "_4";
            CancelButton.Size = new System.Drawing.Size(77, 24);
            CancelButton.TabIndex = 7;
            CancelButton.Text = "cancel";
            // _5
            OkButton.AccessibleRole = AccessibleRole.PushButton;
            OkButton.ColorTable =  eButtonColor.Flat;
            OkButton.Location = new System.Drawing.Point(85, 372);
            OkButton.Name = "_5";
            OkButton.Size = new System.Drawing.Size(77, 24);
            OkButton.TabIndex = 6;
            OkButton.Text = "OK";
            OkButton.Click += new EventHandler(this.OkButton_Click);
            // _6
            DatesList.BackColor = Color.Transparent;
            DatesList.Location = new System.Drawing.Point(96, 119);
            DatesList.MercatorDateTimeInput1 = StartDate;
            DatesList.MercatorDateTimeInput2 = EndDate;
            DatesList.Name = "_6";
            DatesList.Size = new System.Drawing.Size(193, 199);
            DatesList.TabIndex = 3;
            // _7
            StartDate.AutoAdvance = true;
            StartDate.BackgroundStyle.Class = "DateTimeInputBackground";
            StartDate.BackgroundStyle.CornerType =  eCornerType.Square;
            StartDate.ButtonDropDown.Visible = true;
            StartDate.CustomFormat = "dd/MM/yyyy";
            StartDate.Format =  DevComponents.Editors.eDateTimePickerFormat.Custom;
            StartDate.IsPopupCalendarOpen = false;
            StartDate.Location = new System.Drawing.Point(96, 76);
            StartDate.MonthCalendar.AnnuallyMarkedDates = new DateTime[0];
            StartDate.MonthCalendar.BackgroundStyle.BackColor = SystemColors.Window;
            StartDate.MonthCalendar.BackgroundStyle.Class = "";
            StartDate.MonthCalendar.BackgroundStyle.CornerType =  eCornerType.Square;
            StartDate.MonthCalendar.CommandsBackgroundStyle.BackColor2SchemePart =  eColorSchemePart.BarBackground2;
            StartDate.MonthCalendar.CommandsBackgroundStyle.BackColorGradientAngle = 90;
            StartDate.MonthCalendar.CommandsBackgroundStyle.BackColorSchemePart =  eColorSchemePart.BarBackground;
            StartDate.MonthCalendar.CommandsBackgroundStyle.BorderTop =  eStyleBorderType.Solid;
            StartDate.MonthCalendar.CommandsBackgroundStyle.BorderTopColorSchemePart =  eColorSchemePart.BarDockedBorder;
            StartDate.MonthCalendar.CommandsBackgroundStyle.BorderTopWidth = 1;
            StartDate.MonthCalendar.CommandsBackgroundStyle.Class = "";
            StartDate.MonthCalendar.CommandsBackgroundStyle.CornerType =  eCornerType.Square;
            StartDate.MonthCalendar.DisplayMonth = new DateTime(2009, 2, 1, 0, 0, 0, 0);
            StartDate.MonthCalendar.FirstDayOfWeek = System.DayOfWeek.Monday;
            StartDate.MonthCalendar.MarkedDates = new DateTime[0];
            StartDate.MonthCalendar.MonthlyMarkedDates = new DateTime[0];
            StartDate.MonthCalendar.NavigationBackgroundStyle.BackColor2SchemePart =  eColorSchemePart.PanelBackground2;
            StartDate.MonthCalendar.NavigationBackgroundStyle.BackColorGradientAngle = 90;
            StartDate.MonthCalendar.NavigationBackgroundStyle.BackColorSchemePart =  eColorSchemePart.PanelBackground;
            StartDate.MonthCalendar.NavigationBackgroundStyle.Class = "";
            StartDate.MonthCalendar.NavigationBackgroundStyle.CornerType =  eCornerType.Square;
            StartDate.MonthCalendar.WeeklyMarkedDays = new System.DayOfWeek[0];
            StartDate.Name = "_7";
            StartDate.Size = new System.Drawing.Size(90, 20);
            StartDate.TabIndex = 0;
            StartDate.Value = new DateTime(2099, 12, 31, 0, 0, 0, 0);
            // _8
            EndDate.AutoAdvance = true;
            EndDate.BackgroundStyle.Class = "DateTimeInputBackground";
            EndDate.BackgroundStyle.CornerType =  eCornerType.Square;
            EndDate.ButtonDropDown.Visible = true;
            EndDate.CustomFormat = "dd/MM/yyyy";
            EndDate.Format =  DevComponents.Editors.eDateTimePickerFormat.Custom;
            EndDate.IsPopupCalendarOpen = false;
            EndDate.Location = new System.Drawing.Point(212, 76);
            EndDate.MonthCalendar.AnnuallyMarkedDates = new DateTime[0];
            EndDate.MonthCalendar.BackgroundStyle.BackColor = SystemColors.Window;
            EndDate.MonthCalendar.BackgroundStyle.Class = "";
            EndDate.MonthCalendar.BackgroundStyle.CornerType =  eCornerType.Square;
            EndDate.MonthCalendar.CommandsBackgroundStyle.BackColor2SchemePart =  eColorSchemePart.BarBackground2;
            EndDate.MonthCalendar.CommandsBackgroundStyle.BackColorGradientAngle = 90;
            EndDate.MonthCalendar.CommandsBackgroundStyle.BackColorSchemePart =  eColorSchemePart.BarBackground;
            EndDate.MonthCalendar.CommandsBackgroundStyle.BorderTop =  eStyleBorderType.Solid;
            EndDate.MonthCalendar.CommandsBackgroundStyle.BorderTopColorSchemePart =  eColorSchemePart.BarDockedBorder;
            EndDate.MonthCalendar.CommandsBackgroundStyle.BorderTopWidth = 1;
            EndDate.MonthCalendar.CommandsBackgroundStyle.Class = "";
            EndDate.MonthCalendar.CommandsBackgroundStyle.CornerType =  eCornerType.Square;
            EndDate.MonthCalendar.DisplayMonth = new DateTime(2009, 2, 1, 0, 0, 0, 0);
            EndDate.MonthCalendar.FirstDayOfWeek = System.DayOfWeek.Monday;
            EndDate.MonthCalendar.MarkedDates = new DateTime[0];
            EndDate.MonthCalendar.MonthlyMarkedDates = new DateTime[0];
            EndDate.MonthCalendar.NavigationBackgroundStyle.BackColor2SchemePart =  eColorSchemePart.PanelBackground2;
            EndDate.MonthCalendar.NavigationBackgroundStyle.BackColorGradientAngle = 90;
            EndDate.MonthCalendar.NavigationBackgroundStyle.BackColorSchemePart =  eColorSchemePart.PanelBackground;
            EndDate.MonthCalendar.NavigationBackgroundStyle.Class = "";
            EndDate.MonthCalendar.NavigationBackgroundStyle.CornerType =  eCornerType.Square;
            EndDate.MonthCalendar.WeeklyMarkedDays = new System.DayOfWeek[0];
            EndDate.Name = "_8";
            EndDate.Size = new System.Drawing.Size(90, 20);
            EndDate.TabIndex = 2;
            EndDate.Value = new DateTime(2099, 12, 31, 0, 0, 0, 0);
            // _9
            DatesTransfer.BackColor = Color.FromArgb(((int)(((byte)(194)))), ((int)(((byte)(217)))), ((int)(((byte)(247)))));
            DatesTransfer.Control1 = StartDate;
            DatesTransfer.Control2 = EndDate;
            DatesTransfer.Location = new System.Drawing.Point(191, 78);
            DatesTransfer.Name = "_9";
            DatesTransfer.Size = new System.Drawing.Size(15, 16);
            DatesTransfer.TabIndex = 1;
            DatesTransfer.TabStop = false;
            // _10
            DataTypeLabel.BackgroundStyle.Class = "";
            DataTypeLabel.BackgroundStyle.CornerType =  eCornerType.Square;
            DataTypeLabel.Location = new System.Drawing.Point(64, 330);
            DataTypeLabel.Name = "_10";
            DataTypeLabel.Size = new System.Drawing.Size(78, 23);
            DataTypeLabel.TabIndex = 4;
            DataTypeLabel.Text = "Type de données";
            DataTypeLabel.TextAlignment = StringAlignment.Far;
            // _2
            PeriodCombo.DisplayMember = "Name";
            PeriodCombo.DrawMode = DrawMode.OwnerDrawFixed;
            PeriodCombo.DropDownStyle = ComboBoxStyle.DropDownList;
            PeriodCombo.FormattingEnabled = true;
            PeriodCombo.ItemHeight = 14;
            PeriodCombo.Location = new System.Drawing.Point(148, 332);
            PeriodCombo.Name = "_2";
            PeriodCombo.Size = new System.Drawing.Size(154, 20);
            PeriodCombo.Style =  eDotNetBarStyle.Office2007;
            PeriodCombo.TabIndex = 5;
            // _0
            AcceptButton = OkButton;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            base.CancelButton = CancelButton;
            ClientSize = new System.Drawing.Size(334, 413);
            Controls.Add(PeriodCombo);
            Controls.Add(DataTypeLabel);
            Controls.Add(DatesTransfer);
            Controls.Add(EndDate);
            Controls.Add(StartDate);
            Controls.Add(DatesList);
            Controls.Add(HeaderPanel);
            Controls.Add(IconPictureBox);
            Controls.Add(CancelButton);
            Controls.Add(OkButton);
            DoubleBuffered = true;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "_0";
            ShowIcon = false;
            StartPosition = FormStartPosition.CenterScreen;
            Load += new EventHandler(this.DateRangeForm_Load);
            ((System.ComponentModel.ISupportInitialize)(IconPictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(StartDate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(EndDate)).EndInit();
            ResumeLayout(false);
        }
    }
}
