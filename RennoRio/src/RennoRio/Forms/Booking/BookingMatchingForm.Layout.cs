/*
 * Builds the form's layout: a top strip, a filling grid and a bottom panel of filters and buttons,
 * wired to load, shown, key and click handlers.
 */
using System;
using System.Windows.Forms;
using System.Data.SqlClient;
using RennoRio.GridPro;
using DevComponents.DotNetBar;
using RennoRio._BaseClasses;
using DevComponents.DotNetBar.Controls;
using System.Drawing;
using DevComponents.Editors;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

namespace RennoRio.Forms.Booking
{
    public partial class BookingMatchingForm : BaseForm
    {
        #region Designer

        /// <summary>
        /// The grid is added before both docked panels, so WinForms docks the panels first and the
        /// grid fills the space between them.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.topPanel = new System.Windows.Forms.Panel();
            this.balanceInput2 = new RennoRio._BaseClasses.DoubleInputReadOnly();
            this.compteLabel = new RennoRio._BaseClasses.TorlevikLabelX();
            this.infoLabel = new RennoRio._BaseClasses.LabelX();
            this.accountNameBox = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.moduleComboBox = new RennoRio._BaseClasses.ComboBoxExReadOnly();
            this.headerLabel = new RennoRio._BaseClasses.TorlevikLabelX();
            this.gridPanel = new System.Windows.Forms.Panel();
            this.confirmButton2 = new DevComponents.DotNetBar.ButtonX();
            this.confirmButton = new DevComponents.DotNetBar.ButtonX();
            this.balanceInput = new RennoRio._BaseClasses.DoubleInputReadOnly();
            this.hintLabel = new RennoRio._BaseClasses.LabelX();
            this.totalInput = new RennoRio._BaseClasses.DoubleInputReadOnly();
            this.captionLabel = new RennoRio._BaseClasses.LabelX();
            this.amountInput = new RennoRio._BaseClasses.DoubleInputReadOnly();
            this.creditInput = new RennoRio._BaseClasses.DoubleInputReadOnly();
            this.dateLimitInput = new RennoRio._BaseClasses.MercatorDateTimeInput();
            this.dateInput = new RennoRio._BaseClasses.MercatorDateTimeInput();
            this.categoryTree = new DevComponents.DotNetBar.Controls.ComboTree();
            this.subjectTree = new DevComponents.DotNetBar.Controls.ComboTree();
            this.flagCheckBox = new RennoRio._BaseClasses.BindableCheckBox();
            this.amountLabel = new RennoRio._BaseClasses.TorlevikLabelX();
            this.periodLabel = new RennoRio._BaseClasses.TorlevikLabelX();
            this.noteLabel = new RennoRio._BaseClasses.TorlevikLabelX();
            this.gridView = new RennoRio.GridPro.DataGridViewXPro(this.components);
            this.topPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.balanceInput2)).BeginInit();
            this.gridPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.balanceInput)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.totalInput)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.amountInput)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.creditInput)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dateLimitInput)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dateInput)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView)).BeginInit();
            this.SuspendLayout();
            // topPanel
            this.topPanel.Controls.Add(this.balanceInput2);
            this.topPanel.Controls.Add(this.compteLabel);
            this.topPanel.Controls.Add(this.infoLabel);
            this.topPanel.Controls.Add(this.accountNameBox);
            this.topPanel.Controls.Add(this.moduleComboBox);
            this.topPanel.Controls.Add(this.headerLabel);
            this.topPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.topPanel.Location = new System.Drawing.Point(0, 0);
            this.topPanel.Name = "_PanelTop";
            this.topPanel.Size = new System.Drawing.Size(841, 46);
            this.topPanel.TabIndex = 0;
            // balanceInput2
            this.balanceInput2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.balanceInput2.BackgroundStyle.Class = "TextBoxBorder";
            this.balanceInput2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.balanceInput2.ButtonFreeText.Shortcut = DevComponents.DotNetBar.eShortcut.F2;
            this.balanceInput2.Increment = 0D;
            this.balanceInput2.IsInputReadOnly = true;
            this.balanceInput2.Location = new System.Drawing.Point(646, 12);
            this.balanceInput2.Name = "_SelectedWeightBox";
            this.balanceInput2.ReadOnly = true;
            this.balanceInput2.Size = new System.Drawing.Size(133, 20);
            this.balanceInput2.TabIndex = 5;
            // compteLabel
            this.compteLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.compteLabel.BackgroundStyle.Class = "";
            this.compteLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.compteLabel.Location = new System.Drawing.Point(557, 10);
            this.compteLabel.Name = "_SelectedWeightLabel";
            this.compteLabel.Size = new System.Drawing.Size(83, 23);
            this.compteLabel.TabIndex = 4;
            this.compteLabel.Text = "labelX3";
            this.compteLabel.Text0 = "";
            this.compteLabel.TextAlignment = System.Drawing.StringAlignment.Far;
            this.compteLabel.TextE = "Selected Weight:";
            this.compteLabel.TextN = "Sel. Weight:";
            // infoLabel
            this.infoLabel.BackgroundStyle.Class = "";
            this.infoLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.infoLabel.Location = new System.Drawing.Point(254, 10);
            this.infoLabel.Name = "_BookingIdLabel";
            this.infoLabel.Size = new System.Drawing.Size(287, 23);
            this.infoLabel.TabIndex = 3;
            this.infoLabel.Text = "labelX1";
            // accountNameBox
            this.accountNameBox.Border.Class = "TextBoxBorder";
            this.accountNameBox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.accountNameBox.CharacterCasing = CharacterCasing.Upper;
            this.accountNameBox.Location = new System.Drawing.Point(139, 13);
            this.accountNameBox.Name = "textBoxX1";
            this.accountNameBox.Size = new System.Drawing.Size(100, 20);
            this.accountNameBox.TabIndex = 2;
            // moduleComboBox
            this.moduleComboBox.DisplayMember = "Text";
            this.moduleComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.moduleComboBox.FormattingEnabled = true;
            this.moduleComboBox.ItemHeight = 14;
            this.moduleComboBox.Location = new System.Drawing.Point(95, 13);
            this.moduleComboBox.Name = "_TransportTypeComboBox";
            this.moduleComboBox.Size = new System.Drawing.Size(35, 20);
            this.moduleComboBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.moduleComboBox.TabIndex = 1;
            // headerLabel
            this.headerLabel.BackgroundStyle.Class = "";
            this.headerLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.headerLabel.Location = new System.Drawing.Point(6, 10);
            this.headerLabel.Name = "_TransportTypeLabel";
            this.headerLabel.Size = new System.Drawing.Size(83, 23);
            this.headerLabel.TabIndex = 0;
            this.headerLabel.Text = "Transsport Type";
            this.headerLabel.Text0 = "";
            this.headerLabel.TextAlignment = System.Drawing.StringAlignment.Far;
            this.headerLabel.TextE = "Transsport Type:";
            this.headerLabel.TextN = "Transs. Type:";
            // gridPanel
            this.gridPanel.Controls.Add(this.confirmButton2);
            this.gridPanel.Controls.Add(this.confirmButton);
            this.gridPanel.Controls.Add(this.balanceInput);
            this.gridPanel.Controls.Add(this.hintLabel);
            this.gridPanel.Controls.Add(this.totalInput);
            this.gridPanel.Controls.Add(this.captionLabel);
            this.gridPanel.Controls.Add(this.amountInput);
            this.gridPanel.Controls.Add(this.creditInput);
            this.gridPanel.Controls.Add(this.dateLimitInput);
            this.gridPanel.Controls.Add(this.dateInput);
            this.gridPanel.Controls.Add(this.categoryTree);
            this.gridPanel.Controls.Add(this.subjectTree);
            this.gridPanel.Controls.Add(this.flagCheckBox);
            this.gridPanel.Controls.Add(this.amountLabel);
            this.gridPanel.Controls.Add(this.periodLabel);
            this.gridPanel.Controls.Add(this.noteLabel);
            this.gridPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.gridPanel.Location = new System.Drawing.Point(0, 315);
            this.gridPanel.Name = "_PanelBottom";
            this.gridPanel.Size = new System.Drawing.Size(841, 135);
            this.gridPanel.TabIndex = 2;
            // confirmButton2
            this.confirmButton2.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.confirmButton2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.confirmButton2.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.confirmButton2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.confirmButton2.Location = new System.Drawing.Point(738, 99);
            this.confirmButton2.Name = "_ExportToGridButton";
            this.confirmButton2.Size = new System.Drawing.Size(77, 24);
            this.confirmButton2.TabIndex = 15;
            this.confirmButton2.Text = "Cancel";
            // confirmButton
            this.confirmButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.confirmButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.confirmButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.confirmButton.Location = new System.Drawing.Point(655, 99);
            this.confirmButton.Name = "_CancelButton";
            this.confirmButton.Size = new System.Drawing.Size(77, 24);
            this.confirmButton.TabIndex = 14;
            this.confirmButton.Text = "Show";
            this.confirmButton.Click += new System.EventHandler(this.SaveBookingMatches);
            // balanceInput
            this.balanceInput.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.balanceInput.BackgroundStyle.Class = "TextBoxBorder";
            this.balanceInput.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.balanceInput.ButtonFreeText.Shortcut = DevComponents.DotNetBar.eShortcut.F2;
            this.balanceInput.Increment = 0D;
            this.balanceInput.IsInputReadOnly = true;
            this.balanceInput.Location = new System.Drawing.Point(646, 38);
            this.balanceInput.Name = "_SelectedItemBox";
            this.balanceInput.ReadOnly = true;
            this.balanceInput.Size = new System.Drawing.Size(133, 20);
            this.balanceInput.TabIndex = 13;
            this.balanceInput.Visible = false;
            // hintLabel
            this.hintLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.hintLabel.BackgroundStyle.Class = "";
            this.hintLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.hintLabel.Location = new System.Drawing.Point(506, 36);
            this.hintLabel.Name = "_SelectedVolumeLabel";
            this.hintLabel.Size = new System.Drawing.Size(134, 23);
            this.hintLabel.TabIndex = 12;
            this.hintLabel.Text = "SelectedItem";
            this.hintLabel.TextAlignment = System.Drawing.StringAlignment.Far;
            this.hintLabel.Visible = false;
            // totalInput
            this.totalInput.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.totalInput.BackgroundStyle.Class = "TextBoxBorder";
            this.totalInput.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.totalInput.ButtonFreeText.Shortcut = DevComponents.DotNetBar.eShortcut.F2;
            this.totalInput.Increment = 0D;
            this.totalInput.IsInputReadOnly = true;
            this.totalInput.Location = new System.Drawing.Point(646, 9);
            this.totalInput.Name = "_RemainingWeightBox";
            this.totalInput.ReadOnly = true;
            this.totalInput.Size = new System.Drawing.Size(133, 20);
            this.totalInput.TabIndex = 11;
            // captionLabel
            this.captionLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.captionLabel.BackgroundStyle.Class = "";
            this.captionLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.captionLabel.Location = new System.Drawing.Point(506, 7);
            this.captionLabel.Name = "_RemainingWeightLabel";
            this.captionLabel.Size = new System.Drawing.Size(134, 23);
            this.captionLabel.TabIndex = 10;
            this.captionLabel.Text = "RemainingWeight:";
            this.captionLabel.TextAlignment = System.Drawing.StringAlignment.Far;
            // amountInput
            this.amountInput.BackgroundStyle.Class = "TextBoxBorder";
            this.amountInput.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.amountInput.ButtonFreeText.Shortcut = DevComponents.DotNetBar.eShortcut.F2;
            this.amountInput.Increment = 0D;
            this.amountInput.Location = new System.Drawing.Point(248, 67);
            this.amountInput.Name = "_RemainingVolumeBox";
            this.amountInput.Size = new System.Drawing.Size(130, 20);
            this.amountInput.TabIndex = 8;
            // creditInput
            this.creditInput.BackgroundStyle.Class = "TextBoxBorder";
            this.creditInput.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.creditInput.ButtonFreeText.Shortcut = DevComponents.DotNetBar.eShortcut.F2;
            this.creditInput.Increment = 0D;
            this.creditInput.Location = new System.Drawing.Point(101, 67);
            this.creditInput.Name = "_SelectedVolumeBox";
            this.creditInput.Size = new System.Drawing.Size(130, 20);
            this.creditInput.TabIndex = 7;
            // dateLimitInput
            this.dateLimitInput.AutoAdvance = true;
            this.dateLimitInput.BackgroundStyle.Class = "TextBoxBorder";
            this.dateLimitInput.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.dateLimitInput.ButtonDropDown.Shortcut = DevComponents.DotNetBar.eShortcut.AltDown;
            this.dateLimitInput.ButtonDropDown.Visible = true;
            this.dateLimitInput.IsPopupCalendarOpen = false;
            this.dateLimitInput.Location = new System.Drawing.Point(248, 37);
            this.dateLimitInput.MonthCalendar.AnnuallyMarkedDates = new System.DateTime[0];
            this.dateLimitInput.MonthCalendar.BackgroundStyle.Class = "";
            this.dateLimitInput.MonthCalendar.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.dateLimitInput.MonthCalendar.ClearButtonVisible = true;
            this.dateLimitInput.MonthCalendar.CommandsBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground2;
            this.dateLimitInput.MonthCalendar.CommandsBackgroundStyle.BackColorGradientAngle = 90;
            this.dateLimitInput.MonthCalendar.CommandsBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
            this.dateLimitInput.MonthCalendar.CommandsBackgroundStyle.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.dateLimitInput.MonthCalendar.CommandsBackgroundStyle.BorderTopColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
            this.dateLimitInput.MonthCalendar.CommandsBackgroundStyle.BorderTopWidth = 1;
            this.dateLimitInput.MonthCalendar.CommandsBackgroundStyle.Class = "";
            this.dateLimitInput.MonthCalendar.CommandsBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.dateLimitInput.MonthCalendar.DisplayMonth = new System.DateTime(2011, 12, 1, 0, 0, 0, 0);
            this.dateLimitInput.MonthCalendar.FirstDayOfWeek = System.DayOfWeek.Monday;
            this.dateLimitInput.MonthCalendar.MarkedDates = new System.DateTime[0];
            this.dateLimitInput.MonthCalendar.MonthlyMarkedDates = new System.DateTime[0];
            this.dateLimitInput.MonthCalendar.NavigationBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.dateLimitInput.MonthCalendar.NavigationBackgroundStyle.BackColorGradientAngle = 90;
            this.dateLimitInput.MonthCalendar.NavigationBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.dateLimitInput.MonthCalendar.NavigationBackgroundStyle.Class = "";
            this.dateLimitInput.MonthCalendar.NavigationBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.dateLimitInput.MonthCalendar.TodayButtonVisible = true;
            this.dateLimitInput.MonthCalendar.WeeklyMarkedDays = new System.DayOfWeek[0];
            this.dateLimitInput.Name = "_CheckInDateTimeInputStart";
            this.dateLimitInput.Size = new System.Drawing.Size(90, 20);
            this.dateLimitInput.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.dateLimitInput.TabIndex = 5;
            // dateInput
            this.dateInput.AutoAdvance = true;
            this.dateInput.BackgroundStyle.Class = "TextBoxBorder";
            this.dateInput.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.dateInput.ButtonDropDown.Shortcut = DevComponents.DotNetBar.eShortcut.AltDown;
            this.dateInput.ButtonDropDown.Visible = true;
            this.dateInput.IsPopupCalendarOpen = false;
            this.dateInput.Location = new System.Drawing.Point(101, 37);
            this.dateInput.MonthCalendar.AnnuallyMarkedDates = new System.DateTime[0];
            this.dateInput.MonthCalendar.BackgroundStyle.Class = "";
            this.dateInput.MonthCalendar.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.dateInput.MonthCalendar.ClearButtonVisible = true;
            this.dateInput.MonthCalendar.CommandsBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground2;
            this.dateInput.MonthCalendar.CommandsBackgroundStyle.BackColorGradientAngle = 90;
            this.dateInput.MonthCalendar.CommandsBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
            this.dateInput.MonthCalendar.CommandsBackgroundStyle.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.dateInput.MonthCalendar.CommandsBackgroundStyle.BorderTopColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
            this.dateInput.MonthCalendar.CommandsBackgroundStyle.BorderTopWidth = 1;
            this.dateInput.MonthCalendar.CommandsBackgroundStyle.Class = "";
            this.dateInput.MonthCalendar.CommandsBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.dateInput.MonthCalendar.DisplayMonth = new System.DateTime(2011, 12, 1, 0, 0, 0, 0);
            this.dateInput.MonthCalendar.FirstDayOfWeek = System.DayOfWeek.Monday;
            this.dateInput.MonthCalendar.MarkedDates = new System.DateTime[0];
            this.dateInput.MonthCalendar.MonthlyMarkedDates = new System.DateTime[0];
            this.dateInput.MonthCalendar.NavigationBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.dateInput.MonthCalendar.NavigationBackgroundStyle.BackColorGradientAngle = 90;
            this.dateInput.MonthCalendar.NavigationBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.dateInput.MonthCalendar.NavigationBackgroundStyle.Class = "";
            this.dateInput.MonthCalendar.NavigationBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.dateInput.MonthCalendar.TodayButtonVisible = true;
            this.dateInput.MonthCalendar.WeeklyMarkedDays = new System.DayOfWeek[0];
            this.dateInput.Name = "_CheckInDateTimeInputEnd";
            this.dateInput.Size = new System.Drawing.Size(90, 20);
            this.dateInput.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.dateInput.TabIndex = 4;
            // categoryTree
            this.categoryTree.BackColor = System.Drawing.SystemColors.Window;
            this.categoryTree.BackgroundStyle.Class = "TextBoxBorder";
            this.categoryTree.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.categoryTree.ButtonDropDown.Visible = true;
            this.categoryTree.ColumnsVisible = false;
            this.categoryTree.FormattingEnabled = true;
            this.categoryTree.LicenseKey = "LICENSE-KEY-PLACEHOLDER";
            this.categoryTree.Location = new System.Drawing.Point(248, 9);
            this.categoryTree.Name = "_PortOfLoadingTreeStart";
            this.categoryTree.Size = new System.Drawing.Size(130, 20);
            this.categoryTree.TabIndex = 2;
            // subjectTree
            this.subjectTree.BackColor = System.Drawing.SystemColors.Window;
            this.subjectTree.BackgroundStyle.Class = "TextBoxBorder";
            this.subjectTree.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.subjectTree.ButtonDropDown.Visible = true;
            this.subjectTree.ColumnsVisible = false;
            this.subjectTree.FormattingEnabled = true;
            this.subjectTree.LicenseKey = "LICENSE-KEY-PLACEHOLDER";
            this.subjectTree.Location = new System.Drawing.Point(101, 9);
            this.subjectTree.Name = "_PortOfLoadingTreeEnd";
            this.subjectTree.Size = new System.Drawing.Size(130, 20);
            this.subjectTree.TabIndex = 1;
            // flagCheckBox
            this.flagCheckBox.BackgroundStyle.Class = "";
            this.flagCheckBox.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.flagCheckBox.Location = new System.Drawing.Point(115, 100);
            this.flagCheckBox.Name = "_IsReeferCheckBox";
            this.flagCheckBox.Size = new System.Drawing.Size(184, 23);
            this.flagCheckBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.flagCheckBox.TabIndex = 9;
            this.flagCheckBox.Text = "Is Reefer";
            this.flagCheckBox.TextE = "Is Reefer";
            this.flagCheckBox.TextN = "Is Reefer";
            this.flagCheckBox.CheckValueChanged += new System.EventHandler(this.OnAmountChanged);
            // amountLabel
            this.amountLabel.BackgroundStyle.Class = "";
            this.amountLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.amountLabel.Location = new System.Drawing.Point(6, 64);
            this.amountLabel.Name = "_PortOfLoadingEndLabel";
            this.amountLabel.Size = new System.Drawing.Size(83, 23);
            this.amountLabel.TabIndex = 6;
            this.amountLabel.Text = "To";
            this.amountLabel.Text0 = "";
            this.amountLabel.TextAlignment = System.Drawing.StringAlignment.Far;
            this.amountLabel.TextE = "To";
            this.amountLabel.TextN = "To";
            // periodLabel
            this.periodLabel.BackgroundStyle.Class = "";
            this.periodLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.periodLabel.Location = new System.Drawing.Point(6, 35);
            this.periodLabel.Name = "_PortOfLoadingStartLabel";
            this.periodLabel.Size = new System.Drawing.Size(83, 23);
            this.periodLabel.TabIndex = 3;
            this.periodLabel.Text = "From";
            this.periodLabel.Text0 = "";
            this.periodLabel.TextAlignment = System.Drawing.StringAlignment.Far;
            this.periodLabel.TextE = "From";
            this.periodLabel.TextN = "From";
            // noteLabel
            this.noteLabel.BackgroundStyle.Class = "";
            this.noteLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.noteLabel.Location = new System.Drawing.Point(6, 7);
            this.noteLabel.Name = "_CheckInLabel";
            this.noteLabel.Size = new System.Drawing.Size(83, 23);
            this.noteLabel.TabIndex = 0;
            this.noteLabel.Text = "CheckIn";
            this.noteLabel.Text0 = "";
            this.noteLabel.TextAlignment = System.Drawing.StringAlignment.Far;
            this.noteLabel.TextE = "Check In:";
            this.noteLabel.TextN = "Check In:";
            // gridView
            this.gridView.AllowFilter = false;
            this.gridView.AllowUserToAddRows = false;
            this.gridView.AllowUserToDeleteRows = false;
            this.gridView.AllowUserToOrderColumns = true;
            this.gridView.AutoEnterPressedIgnoredColumns = null;
            this.gridView.BackgroundColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.gridView.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.gridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridView.ColumnWhereEnterSimulatesClick = null;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.gridView.DefaultCellStyle = dataGridViewCellStyle2;
            this.gridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridView.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(215)))), ((int)(((byte)(229)))));
            this.gridView.Location = new System.Drawing.Point(0, 46);
            this.gridView.MultiSelect = false;
            this.gridView.Name = "_BookingsDataGridView";
            this.gridView.PrefUserName = null;
            this.gridView.Size = new System.Drawing.Size(841, 269);
            this.gridView.TabIndex = 1;
            this.gridView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnGridMouseDown);
            // BookingMatchingForm
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.confirmButton2;
            this.ClientSize = new System.Drawing.Size(841, 450);
            this.Controls.Add(this.gridView);
            this.Controls.Add(this.gridPanel);
            this.Controls.Add(this.topPanel);
            this.ForceLicenceTooltipIfModal = true;
            this.Name = "BookingMatchingForm";
            this.Text = "BookingMatchingForm";
            this.Load += new System.EventHandler(this.InitializeControls);
            this.Shown += new System.EventHandler(this.ScheduleInitialLoad);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnDropdownEndKey);
            this.topPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.balanceInput2)).EndInit();
            this.gridPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.balanceInput)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.totalInput)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.amountInput)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.creditInput)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dateLimitInput)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dateInput)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
