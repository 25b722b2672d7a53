using RennoRio._BaseClasses;
using RennoRio.Interfaces;
using Dialogs2;
namespace RennoRio.Forms.Action
{
    public partial class CrmCalendarForm : BaseForm, IExternalForm, IPrintableForm, IStandardPrintableForm
    {
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CrmCalendarForm));
            this.calendarPanel = new System.Windows.Forms.Panel();
            this.emptyStateLabel = new TransparentLabel();
            this.newAppointmentButton = new DevComponents.DotNetBar.ButtonX();
            this.viewComboBox = new ComboBoxExReadOnly();
            this.filterComboBox = new ComboBoxExReadOnly();
            this.calendarView = new DevComponents.DotNetBar.Schedule.CalendarView();
            this.dateNavigator = new DevComponents.DotNetBar.Schedule.DateNavigator();
            this.contextMenuBar = new DevComponents.DotNetBar.ContextMenuBar();
            this.ownerMenuItem = new DevComponents.DotNetBar.ButtonItem();
            this.workWeekMenuItem = new DevComponents.DotNetBar.ButtonItem();
            this.feedbackMenuItem = new DevComponents.DotNetBar.ButtonItem();
            this.weekMenuItem = new DevComponents.DotNetBar.ButtonItem();
            this.monthMenuItem = new DevComponents.DotNetBar.ButtonItem();
            this.dayMenuItem = new DevComponents.DotNetBar.ButtonItem();
            this.statusLabelItem = new DevComponents.DotNetBar.LabelItem();
            this.printMenuItem = new DevComponents.DotNetBar.ButtonItem();
            this.exportMenuItem = new DevComponents.DotNetBar.ButtonItem();
            this.refreshMenuItem = new DevComponents.DotNetBar.ButtonItem();
            this.newMenuItem = new DevComponents.DotNetBar.ButtonItem();
            this.deleteMenuItem = new DevComponents.DotNetBar.ButtonItem();
            this.editMenuItem = new DevComponents.DotNetBar.ButtonItem();
            this.copyMenuItem = new DevComponents.DotNetBar.ButtonItem();
            this.pasteMenuItem = new DevComponents.DotNetBar.ButtonItem();
            this.moveMenuItem = new DevComponents.DotNetBar.ButtonItem();
            this.filterMenuItem = new DevComponents.DotNetBar.ButtonItem();
            this.searchMenuItem = new DevComponents.DotNetBar.ButtonItem();
            this.settingsMenuItem = new DevComponents.DotNetBar.ButtonItem();
            this.helpMenuItem = new DevComponents.DotNetBar.ButtonItem();
            this.closeMenuItem = new DevComponents.DotNetBar.ButtonItem();
            this.printPreviewMenuItem = new DevComponents.DotNetBar.ButtonItem();
            this.appointmentMenuItem = new DevComponents.DotNetBar.ButtonItem();
            this.tagMenuItem = new DevComponents.DotNetBar.ButtonItem();
            this.zoomInMenuItem = new DevComponents.DotNetBar.ButtonItem();
            this.zoomOutMenuItem = new DevComponents.DotNetBar.ButtonItem();
            this.gotoMenuItem = new DevComponents.DotNetBar.ButtonItem();
            this.alarmMenuItem = new DevComponents.DotNetBar.ButtonItem();
            this.reminderMenuItem = new DevComponents.DotNetBar.ButtonItem();
            this.colorMenuItem = new DevComponents.DotNetBar.ButtonItem();
            this.contactMenuItem = new DevComponents.DotNetBar.ButtonItem();
            this.approveMenuItem = new DevComponents.DotNetBar.ButtonItem();
            this.attachMenuItem = new DevComponents.DotNetBar.ButtonItem();
            this.commentMenuItem = new DevComponents.DotNetBar.ButtonItem();
            this.legendLabelItem = new DevComponents.DotNetBar.LabelItem();
            this.linkMenuItem = new DevComponents.DotNetBar.ButtonItem();
            this.categoryMenuItem = new DevComponents.DotNetBar.ButtonItem();
            this.priorityMenuItem = new DevComponents.DotNetBar.ButtonItem();
            this.statusMenuItem = new DevComponents.DotNetBar.ButtonItem();
            this.attendeeMenuItem = new DevComponents.DotNetBar.ButtonItem();
            this.locationMenuItem = new DevComponents.DotNetBar.ButtonItem();
            this.recurrenceMenuItem = new DevComponents.DotNetBar.ButtonItem();
            this.exceptionMenuItem = new DevComponents.DotNetBar.ButtonItem();
            this.groupMenuItem = new DevComponents.DotNetBar.ButtonItem();
            this.sortMenuItem = new DevComponents.DotNetBar.ButtonItem();
            this.selectAllMenuItem = new DevComponents.DotNetBar.ButtonItem();
            this.undoMenuItem = new DevComponents.DotNetBar.ButtonItem();
            this.redoMenuItem = new DevComponents.DotNetBar.ButtonItem();
            this.timeLabelItem = new DevComponents.DotNetBar.LabelItem();
            this.timeZoneMenuItem = new DevComponents.DotNetBar.ButtonItem();
            this.dateLabelItem = new DevComponents.DotNetBar.LabelItem();
            this.holidayMenuItem = new DevComponents.DotNetBar.ButtonItem();
            this.resourceMenuItem = new DevComponents.DotNetBar.ButtonItem();
            this.calendarMenuItem = new DevComponents.DotNetBar.ButtonItem();
            this.agendaMenuItem = new DevComponents.DotNetBar.ButtonItem();
            this.timelineMenuItem = new DevComponents.DotNetBar.ButtonItem();
            this.resourceLabelItem = new DevComponents.DotNetBar.LabelItem();
            this.previousMenuItem = new DevComponents.DotNetBar.ButtonItem();
            this.rangeLabelItem = new DevComponents.DotNetBar.LabelItem();
            this.nextMenuItem = new DevComponents.DotNetBar.ButtonItem();
            this.footerLabelItem = new DevComponents.DotNetBar.LabelItem();
            this.backupMenuItem = new DevComponents.DotNetBar.ButtonItem();
            this.restoreMenuItem = new DevComponents.DotNetBar.ButtonItem();
            this.shareMenuItem = new DevComponents.DotNetBar.ButtonItem();
            this.subscribeMenuItem = new DevComponents.DotNetBar.ButtonItem();
            this.importMenuItem = new DevComponents.DotNetBar.ButtonItem();
            this.syncMenuItem = new DevComponents.DotNetBar.ButtonItem();
            this.archiveMenuItem = new DevComponents.DotNetBar.ButtonItem();
            this.refreshTimer = new System.Windows.Forms.Timer(this.components);
            this.exitMenuItem = new DevComponents.DotNetBar.ButtonItem();
            this.calendarPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.contextMenuBar)).BeginInit();
            this.SuspendLayout();
            // 
            // calendarPanel
            // 
            this.calendarPanel.Controls.Add(this.emptyStateLabel);
            this.calendarPanel.Controls.Add(this.newAppointmentButton);
            this.calendarPanel.Controls.Add(this.viewComboBox);
            this.calendarPanel.Controls.Add(this.filterComboBox);
            this.calendarPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.calendarPanel.Location = new System.Drawing.Point(0, 0);
            this.calendarPanel.Name = "panelTop";
            this.calendarPanel.Size = new System.Drawing.Size(865, 54);
            this.calendarPanel.TabIndex = 0;
            // 
            // emptyStateLabel
            // 
            this.emptyStateLabel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.emptyStateLabel.Location = new System.Drawing.Point(354, 16);
            this.emptyStateLabel.Name = "text header";
            this.emptyStateLabel.Size = new System.Drawing.Size(297, 17);
            this.emptyStateLabel.TabIndex = 3;
            this.emptyStateLabel.TabStop = false;
            this.emptyStateLabel.Text = "label1";
            // 
            // newAppointmentButton
            // 
            this.newAppointmentButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.newAppointmentButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.newAppointmentButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.newAppointmentButton.Image = Resources2.today;
            this.newAppointmentButton.Location = new System.Drawing.Point(735, 6);
            this.newAppointmentButton.Name = "btnToday";
            this.newAppointmentButton.Size = new System.Drawing.Size(112, 42);
            this.newAppointmentButton.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.newAppointmentButton.TabIndex = 2;
            this.newAppointmentButton.Text = "Сегодня";
            this.newAppointmentButton.Click += new System.EventHandler(this.OnTodayClicked);
            // 
            // viewComboBox
            // 
            this.viewComboBox.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.viewComboBox.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.viewComboBox.DisplayMember = "LoOrgName";
            this.viewComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.viewComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.viewComboBox.FormattingEnabled = true;
            this.viewComboBox.ItemHeight = 14;
            this.viewComboBox.Location = new System.Drawing.Point(28, 13);
            this.viewComboBox.Name = "cbxDays";
            this.viewComboBox.Size = new System.Drawing.Size(146, 20);
            this.viewComboBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.viewComboBox.TabIndex = 0;
            // 
            // filterComboBox
            // 
            this.filterComboBox.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.filterComboBox.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.filterComboBox.DisplayMember = "LoOrgName";
            this.filterComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.filterComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.filterComboBox.FormattingEnabled = true;
            this.filterComboBox.ItemHeight = 14;
            this.filterComboBox.Location = new System.Drawing.Point(202, 13);
            this.filterComboBox.Name = "cbxViewMode";
            this.filterComboBox.Size = new System.Drawing.Size(146, 20);
            this.filterComboBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.filterComboBox.TabIndex = 1;
            // 
            // calendarView
            // 
            this.calendarView.BackgroundStyle.Class = "";
            this.calendarView.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.calendarView.ContainerControlProcessDialogKey = true;
            this.calendarView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.calendarView.HighlightCurrentDay = true;
            this.calendarView.Is24HourFormat = true;
            this.calendarView.LabelTimeSlots = true;
            this.calendarView.LicenseKey = "YOUR-LICENSE-KEY";
            this.calendarView.Location = new System.Drawing.Point(0, 84);
            this.calendarView.Name = "calendarView";
            this.calendarView.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.calendarView.Size = new System.Drawing.Size(865, 414);
            this.calendarView.TabIndex = 1;
            this.calendarView.Text = "calendarView";
            this.calendarView.TimeIndicator.BorderColor = System.Drawing.Color.Empty;
            this.calendarView.TimeIndicator.Tag = null;
            this.calendarView.TimeSlotDuration = 30;
            this.calendarView.ItemDoubleClick += new System.Windows.Forms.MouseEventHandler(this.OnAppointmentClick);
            this.calendarView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnCalendarMouseDown);
            // 
            // dateNavigator
            // 
            this.dateNavigator.CalendarView = this.calendarView;
            this.dateNavigator.CanvasColor = System.Drawing.SystemColors.Control;
            this.dateNavigator.Dock = System.Windows.Forms.DockStyle.Top;
            this.dateNavigator.Location = new System.Drawing.Point(0, 54);
            this.dateNavigator.Name = "dateNavigator";
            this.dateNavigator.Size = new System.Drawing.Size(865, 30);
            this.dateNavigator.Style.BackColor1.Color = System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(239)))), ((int)(((byte)(255)))));
            this.dateNavigator.TabIndex = 2;
            this.dateNavigator.Text = "dateNavigator";
            this.dateNavigator.DateChanged += new System.EventHandler<DevComponents.DotNetBar.Schedule.DateNavigator.DateChangedEventArgs>(this.OnDateChanged);
            // 
            // contextMenuBar
            // 
            this.contextMenuBar.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.ownerMenuItem,
            this.weekMenuItem,
            this.closeMenuItem,
            this.appointmentMenuItem,
            this.zoomOutMenuItem,
            this.colorMenuItem,
            this.redoMenuItem,
            this.timelineMenuItem,
            this.nextMenuItem,
            this.subscribeMenuItem});
            this.contextMenuBar.Location = new System.Drawing.Point(182, 226);
            this.contextMenuBar.Name = "contextMenu";
            this.contextMenuBar.Size = new System.Drawing.Size(501, 47);
            this.contextMenuBar.Stretch = true;
            this.contextMenuBar.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.contextMenuBar.TabIndex = 6;
            this.contextMenuBar.TabStop = false;
            this.contextMenuBar.Text = "contextMenu";
            // 
            // ownerMenuItem
            // 
            this.ownerMenuItem.AutoExpandOnClick = true;
            this.ownerMenuItem.Name = StringPool.GetString(1392632);
            this.ownerMenuItem.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.workWeekMenuItem,
            this.feedbackMenuItem});
            this.ownerMenuItem.Text = StringPool.GetString(1392673);
            // 
            // workWeekMenuItem
            // 
            this.workWeekMenuItem.Name = StringPool.GetString(1392692);
            this.workWeekMenuItem.Text = StringPool.GetString(576997);
            this.workWeekMenuItem.Click += new System.EventHandler(this.AddAppointment);
            // 
            // feedbackMenuItem
            // 
            this.feedbackMenuItem.Name = StringPool.GetString(1392745);
            this.feedbackMenuItem.Text = StringPool.GetString(714309);
            this.feedbackMenuItem.Click += new System.EventHandler(this.OnViewChanged);
            // 
            // weekMenuItem
            // 
            this.weekMenuItem.AutoExpandOnClick = true;
            this.weekMenuItem.Name = StringPool.GetString(1392800);
            this.weekMenuItem.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.monthMenuItem,
            this.dayMenuItem,
            this.statusLabelItem,
            this.printMenuItem,
            this.exportMenuItem,
            this.refreshMenuItem,
            this.newMenuItem,
            this.deleteMenuItem,
            this.editMenuItem,
            this.copyMenuItem,
            this.pasteMenuItem,
            this.moveMenuItem,
            this.filterMenuItem,
            this.searchMenuItem,
            this.settingsMenuItem,
            this.helpMenuItem});
            this.weekMenuItem.Text = StringPool.GetString(1392839);
            // 
            // monthMenuItem
            // 
            this.monthMenuItem.Name = StringPool.GetString(1392856);
            this.monthMenuItem.Text = StringPool.GetString(1392917);
            // 
            // dayMenuItem
            // 
            this.dayMenuItem.Name = StringPool.GetString(1392942);
            this.dayMenuItem.Text = StringPool.GetString(1393003);
            // 
            // statusLabelItem
            // 
            this.statusLabelItem.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(231)))), ((int)(((byte)(238)))));
            this.statusLabelItem.BorderSide = DevComponents.DotNetBar.eBorderSide.Bottom;
            this.statusLabelItem.BorderType = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.statusLabelItem.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(21)))), ((int)(((byte)(110)))));
            this.statusLabelItem.Name = StringPool.GetString(1393028);
            this.statusLabelItem.PaddingBottom = 1;
            this.statusLabelItem.PaddingLeft = 10;
            this.statusLabelItem.PaddingTop = 1;
            this.statusLabelItem.SingleLineColor = System.Drawing.Color.FromArgb(((int)(((byte)(197)))), ((int)(((byte)(197)))), ((int)(((byte)(197)))));
            this.statusLabelItem.Text = StringPool.GetString(1393049);
            // 
            // printMenuItem
            // 
            this.printMenuItem.Name = StringPool.GetString(1393078);
            this.printMenuItem.Text = StringPool.GetString(21274);
            // 
            // exportMenuItem
            // 
            this.exportMenuItem.Name = StringPool.GetString(1393119);
            this.exportMenuItem.Text = StringPool.GetString(1393162);
            // 
            // refreshMenuItem
            // 
            this.refreshMenuItem.Name = StringPool.GetString(1393173);
            this.refreshMenuItem.Text = StringPool.GetString(1393218);
            // 
            // newMenuItem
            // 
            this.newMenuItem.Name = StringPool.GetString(1393231);
            this.newMenuItem.Text = StringPool.GetString(1393274);
            // 
            // deleteMenuItem
            // 
            this.deleteMenuItem.Name = StringPool.GetString(1393285);
            this.deleteMenuItem.Text = StringPool.GetString(1393326);
            // 
            // editMenuItem
            // 
            this.editMenuItem.Name = StringPool.GetString(1393335);
            this.editMenuItem.Text = StringPool.GetString(1393380);
            // 
            // copyMenuItem
            // 
            this.copyMenuItem.Name = StringPool.GetString(1393393);
            this.copyMenuItem.Text = StringPool.GetString(1393436);
            // 
            // pasteMenuItem
            // 
            this.pasteMenuItem.Name = StringPool.GetString(1393447);
            this.pasteMenuItem.Text = StringPool.GetString(1393486);
            // 
            // moveMenuItem
            // 
            this.moveMenuItem.Name = StringPool.GetString(1393493);
            this.moveMenuItem.Text = StringPool.GetString(1393544);
            // 
            // filterMenuItem
            // 
            this.filterMenuItem.Name = StringPool.GetString(1393563);
            this.filterMenuItem.Text = StringPool.GetString(1393614);
            // 
            // searchMenuItem
            // 
            this.searchMenuItem.Name = StringPool.GetString(1393633);
            this.searchMenuItem.Text = StringPool.GetString(1393684);
            // 
            // settingsMenuItem
            // 
            this.settingsMenuItem.Name = StringPool.GetString(1393703);
            this.settingsMenuItem.Text = StringPool.GetString(1393748);
            // 
            // helpMenuItem
            // 
            this.helpMenuItem.Name = StringPool.GetString(1393761);
            this.helpMenuItem.Text = StringPool.GetString(904970);
            // 
            // closeMenuItem
            // 
            this.closeMenuItem.AutoExpandOnClick = true;
            this.closeMenuItem.Name = StringPool.GetString(1393812);
            this.closeMenuItem.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.printPreviewMenuItem});
            this.closeMenuItem.Text = StringPool.GetString(1393853);
            // 
            // printPreviewMenuItem
            // 
            this.printPreviewMenuItem.Name = StringPool.GetString(1393872);
            this.printPreviewMenuItem.Text = StringPool.GetString(1393003);
            // 
            // appointmentMenuItem
            // 
            this.appointmentMenuItem.AutoExpandOnClick = true;
            this.appointmentMenuItem.Name = StringPool.GetString(1393921);
            this.appointmentMenuItem.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.tagMenuItem,
            this.zoomInMenuItem});
            this.appointmentMenuItem.Text = StringPool.GetString(1393966);
            // 
            // tagMenuItem
            // 
            this.tagMenuItem.Name = StringPool.GetString(1393989);
            this.tagMenuItem.Text = StringPool.GetString(1385832);
            this.tagMenuItem.Click += new System.EventHandler(this.OnEditItemClick);
            // 
            // zoomInMenuItem
            // 
            this.zoomInMenuItem.Name = StringPool.GetString(1394026);
            this.zoomInMenuItem.Text = StringPool.GetString(21499);
            this.zoomInMenuItem.Click += new System.EventHandler(this.DeleteAppointment);
            // 
            // zoomOutMenuItem
            // 
            this.zoomOutMenuItem.AutoExpandOnClick = true;
            this.zoomOutMenuItem.Name = StringPool.GetString(1394067);
            this.zoomOutMenuItem.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.gotoMenuItem,
            this.alarmMenuItem,
            this.reminderMenuItem});
            this.zoomOutMenuItem.Text = StringPool.GetString(1394112);
            // 
            // gotoMenuItem
            // 
            this.gotoMenuItem.Name = StringPool.GetString(1394135);
            this.gotoMenuItem.Text = StringPool.GetString(1394182);
            // 
            // alarmMenuItem
            // 
            this.alarmMenuItem.Name = StringPool.GetString(1394207);
            this.alarmMenuItem.Text = StringPool.GetString(1394250);
            // 
            // reminderMenuItem
            // 
            this.reminderMenuItem.BeginGroup = true;
            this.reminderMenuItem.Name = StringPool.GetString(1394271);
            this.reminderMenuItem.Text = StringPool.GetString(1394294);
            // 
            // colorMenuItem
            // 
            this.colorMenuItem.AutoExpandOnClick = true;
            this.colorMenuItem.Name = StringPool.GetString(1394305);
            this.colorMenuItem.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.contactMenuItem,
            this.exitMenuItem,
            this.approveMenuItem,
            this.attachMenuItem,
            this.commentMenuItem,
            this.legendLabelItem,
            this.linkMenuItem,
            this.categoryMenuItem,
            this.priorityMenuItem,
            this.statusMenuItem,
            this.attendeeMenuItem,
            this.locationMenuItem,
            this.recurrenceMenuItem,
            this.exceptionMenuItem,
            this.groupMenuItem,
            this.sortMenuItem,
            this.selectAllMenuItem,
            this.undoMenuItem});
            this.colorMenuItem.Text = StringPool.GetString(1394356);
            // 
            // contactMenuItem
            // 
            this.contactMenuItem.Name = StringPool.GetString(1394389);
            this.contactMenuItem.Text = StringPool.GetString(1394434);
            this.contactMenuItem.Click += new System.EventHandler(this.AskAllDayPanelHeight);
            // 
            // approveMenuItem
            // 
            this.approveMenuItem.Name = StringPool.GetString(1394475);
            this.approveMenuItem.Text = StringPool.GetString(1385960);
            this.approveMenuItem.Click += new System.EventHandler(this.SetCalendarHours);
            // 
            // attachMenuItem
            // 
            this.attachMenuItem.Name = StringPool.GetString(1394506);
            this.attachMenuItem.Text = StringPool.GetString(1386017);
            this.attachMenuItem.Click += new System.EventHandler(this.SetWorkDayHours);
            // 
            // commentMenuItem
            // 
            this.commentMenuItem.Name = StringPool.GetString(1394545);
            this.commentMenuItem.Text = StringPool.GetString(1386116);
            this.commentMenuItem.Click += new System.EventHandler(this.ToggleWorkDayHours);
            // 
            // legendLabelItem
            // 
            this.legendLabelItem.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(231)))), ((int)(((byte)(238)))));
            this.legendLabelItem.BorderSide = DevComponents.DotNetBar.eBorderSide.Bottom;
            this.legendLabelItem.BorderType = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.legendLabelItem.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(21)))), ((int)(((byte)(110)))));
            this.legendLabelItem.Name = StringPool.GetString(1394592);
            this.legendLabelItem.PaddingBottom = 1;
            this.legendLabelItem.PaddingLeft = 10;
            this.legendLabelItem.PaddingTop = 1;
            this.legendLabelItem.SingleLineColor = System.Drawing.Color.FromArgb(((int)(((byte)(197)))), ((int)(((byte)(197)))), ((int)(((byte)(197)))));
            this.legendLabelItem.Text = StringPool.GetString(1394627);
            // 
            // linkMenuItem
            // 
            this.linkMenuItem.Name = StringPool.GetString(21745);
            this.linkMenuItem.Text = StringPool.GetString(1394662);
            this.linkMenuItem.Click += new System.EventHandler(this.SetTimeSlotDuration);
            // 
            // categoryMenuItem
            // 
            this.categoryMenuItem.Name = StringPool.GetString(1394667);
            this.categoryMenuItem.Text = StringPool.GetString(1308003);
            this.categoryMenuItem.Click += new System.EventHandler(this.SetTimeSlotDuration);
            // 
            // priorityMenuItem
            // 
            this.priorityMenuItem.Name = StringPool.GetString(1394696);
            this.priorityMenuItem.Text = StringPool.GetString(998750);
            this.priorityMenuItem.Click += new System.EventHandler(this.SetTimeSlotDuration);
            // 
            // statusMenuItem
            // 
            this.statusMenuItem.Name = StringPool.GetString(1394719);
            this.statusMenuItem.Text = StringPool.GetString(1307993);
            this.statusMenuItem.Click += new System.EventHandler(this.SetTimeSlotDuration);
            // 
            // attendeeMenuItem
            // 
            this.attendeeMenuItem.Name = StringPool.GetString(1394742);
            this.attendeeMenuItem.Text = StringPool.GetString(476227);
            this.attendeeMenuItem.Click += new System.EventHandler(this.SetTimeSlotDuration);
            // 
            // locationMenuItem
            // 
            this.locationMenuItem.Name = StringPool.GetString(1394765);
            this.locationMenuItem.Text = StringPool.GetString(476092);
            this.locationMenuItem.Click += new System.EventHandler(this.SetTimeSlotDuration);
            // 
            // recurrenceMenuItem
            // 
            this.recurrenceMenuItem.Name = StringPool.GetString(1394788);
            this.recurrenceMenuItem.Text = StringPool.GetString(1379398);
            this.recurrenceMenuItem.Click += new System.EventHandler(this.SetTimeSlotDuration);
            // 
            // exceptionMenuItem
            // 
            this.exceptionMenuItem.Name = StringPool.GetString(1394813);
            this.exceptionMenuItem.Text = StringPool.GetString(473918);
            this.exceptionMenuItem.Click += new System.EventHandler(this.SetTimeSlotDuration);
            // 
            // groupMenuItem
            // 
            this.groupMenuItem.Name = StringPool.GetString(1394838);
            this.groupMenuItem.Text = StringPool.GetString(420442);
            this.groupMenuItem.Click += new System.EventHandler(this.SetTimeSlotDuration);
            // 
            // sortMenuItem
            // 
            this.sortMenuItem.Name = StringPool.GetString(1394863);
            this.sortMenuItem.Text = StringPool.GetString(2627);
            this.sortMenuItem.Click += new System.EventHandler(this.SetTimeSlotDuration);
            // 
            // selectAllMenuItem
            // 
            this.selectAllMenuItem.Name = StringPool.GetString(1394888);
            this.selectAllMenuItem.Text = StringPool.GetString(10191);
            this.selectAllMenuItem.Click += new System.EventHandler(this.SetTimeSlotDuration);
            // 
            // undoMenuItem
            // 
            this.undoMenuItem.Name = StringPool.GetString(1394913);
            this.undoMenuItem.Text = StringPool.GetString(81429);
            this.undoMenuItem.Click += new System.EventHandler(this.SetTimeSlotDuration);
            // 
            // redoMenuItem
            // 
            this.redoMenuItem.AutoExpandOnClick = true;
            this.redoMenuItem.Name = StringPool.GetString(1394938);
            this.redoMenuItem.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.timeLabelItem,
            this.timeZoneMenuItem,
            this.dateLabelItem,
            this.holidayMenuItem,
            this.resourceMenuItem,
            this.calendarMenuItem,
            this.agendaMenuItem});
            this.redoMenuItem.Text = StringPool.GetString(1394985);
            // 
            // timeLabelItem
            // 
            this.timeLabelItem.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(231)))), ((int)(((byte)(238)))));
            this.timeLabelItem.BorderSide = DevComponents.DotNetBar.eBorderSide.Bottom;
            this.timeLabelItem.BorderType = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.timeLabelItem.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(21)))), ((int)(((byte)(110)))));
            this.timeLabelItem.Name = StringPool.GetString(1395014);
            this.timeLabelItem.PaddingBottom = 1;
            this.timeLabelItem.PaddingLeft = 10;
            this.timeLabelItem.PaddingTop = 1;
            this.timeLabelItem.SingleLineColor = System.Drawing.Color.FromArgb(((int)(((byte)(197)))), ((int)(((byte)(197)))), ((int)(((byte)(197)))));
            this.timeLabelItem.Text = StringPool.GetString(1395045);
            // 
            // timeZoneMenuItem
            // 
            this.timeZoneMenuItem.Name = StringPool.GetString(1395072);
            this.timeZoneMenuItem.Text = StringPool.GetString(1395109);
            // 
            // dateLabelItem
            // 
            this.dateLabelItem.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(231)))), ((int)(((byte)(238)))));
            this.dateLabelItem.BorderSide = DevComponents.DotNetBar.eBorderSide.Bottom;
            this.dateLabelItem.BorderType = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.dateLabelItem.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(21)))), ((int)(((byte)(110)))));
            this.dateLabelItem.Name = StringPool.GetString(1395132);
            this.dateLabelItem.PaddingBottom = 1;
            this.dateLabelItem.PaddingLeft = 10;
            this.dateLabelItem.PaddingTop = 1;
            this.dateLabelItem.SingleLineColor = System.Drawing.Color.FromArgb(((int)(((byte)(197)))), ((int)(((byte)(197)))), ((int)(((byte)(197)))));
            this.dateLabelItem.Text = StringPool.GetString(1395153);
            // 
            // holidayMenuItem
            // 
            this.holidayMenuItem.Checked = true;
            this.holidayMenuItem.Name = StringPool.GetString(1395184);
            this.holidayMenuItem.OptionGroup = StringPool.GetString(1395217);
            this.holidayMenuItem.Text = StringPool.GetString(1395246);
            // 
            // resourceMenuItem
            // 
            this.resourceMenuItem.Name = StringPool.GetString(1395261);
            this.resourceMenuItem.OptionGroup = StringPool.GetString(1395217);
            this.resourceMenuItem.Text = StringPool.GetString(1385940);
            // 
            // calendarMenuItem
            // 
            this.calendarMenuItem.Name = StringPool.GetString(1395290);
            this.calendarMenuItem.OptionGroup = StringPool.GetString(1395217);
            this.calendarMenuItem.Text = StringPool.GetString(1395317);
            // 
            // agendaMenuItem
            // 
            this.agendaMenuItem.Name = StringPool.GetString(1395326);
            this.agendaMenuItem.OptionGroup = StringPool.GetString(1395217);
            this.agendaMenuItem.Text = StringPool.GetString(1395355);
            // 
            // timelineMenuItem
            // 
            this.timelineMenuItem.AutoExpandOnClick = true;
            this.timelineMenuItem.Name = StringPool.GetString(1395366);
            this.timelineMenuItem.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.resourceLabelItem,
            this.previousMenuItem,
            this.rangeLabelItem});
            this.timelineMenuItem.Text = StringPool.GetString(1395417);
            // 
            // resourceLabelItem
            // 
            this.resourceLabelItem.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(231)))), ((int)(((byte)(238)))));
            this.resourceLabelItem.BorderSide = DevComponents.DotNetBar.eBorderSide.Bottom;
            this.resourceLabelItem.BorderType = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.resourceLabelItem.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(21)))), ((int)(((byte)(110)))));
            this.resourceLabelItem.Name = StringPool.GetString(1395450);
            this.resourceLabelItem.PaddingBottom = 1;
            this.resourceLabelItem.PaddingLeft = 10;
            this.resourceLabelItem.PaddingTop = 1;
            this.resourceLabelItem.SingleLineColor = System.Drawing.Color.FromArgb(((int)(((byte)(197)))), ((int)(((byte)(197)))), ((int)(((byte)(197)))));
            this.resourceLabelItem.Text = StringPool.GetString(1395045);
            // 
            // previousMenuItem
            // 
            this.previousMenuItem.Name = StringPool.GetString(1395483);
            this.previousMenuItem.Text = StringPool.GetString(1395526);
            // 
            // rangeLabelItem
            // 
            this.rangeLabelItem.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(231)))), ((int)(((byte)(238)))));
            this.rangeLabelItem.BorderSide = DevComponents.DotNetBar.eBorderSide.Bottom;
            this.rangeLabelItem.BorderType = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.rangeLabelItem.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(21)))), ((int)(((byte)(110)))));
            this.rangeLabelItem.Name = StringPool.GetString(1395549);
            this.rangeLabelItem.PaddingBottom = 1;
            this.rangeLabelItem.PaddingLeft = 10;
            this.rangeLabelItem.PaddingTop = 1;
            this.rangeLabelItem.SingleLineColor = System.Drawing.Color.FromArgb(((int)(((byte)(197)))), ((int)(((byte)(197)))), ((int)(((byte)(197)))));
            this.rangeLabelItem.Text = StringPool.GetString(1395570);
            // 
            // nextMenuItem
            // 
            this.nextMenuItem.AutoExpandOnClick = true;
            this.nextMenuItem.Name = StringPool.GetString(1395597);
            this.nextMenuItem.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.footerLabelItem,
            this.backupMenuItem,
            this.restoreMenuItem,
            this.shareMenuItem});
            this.nextMenuItem.Text = StringPool.GetString(1395646);
            // 
            // footerLabelItem
            // 
            this.footerLabelItem.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(231)))), ((int)(((byte)(238)))));
            this.footerLabelItem.BorderSide = DevComponents.DotNetBar.eBorderSide.Bottom;
            this.footerLabelItem.BorderType = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.footerLabelItem.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(21)))), ((int)(((byte)(110)))));
            this.footerLabelItem.Name = StringPool.GetString(1395677);
            this.footerLabelItem.PaddingBottom = 1;
            this.footerLabelItem.PaddingLeft = 10;
            this.footerLabelItem.PaddingTop = 1;
            this.footerLabelItem.SingleLineColor = System.Drawing.Color.FromArgb(((int)(((byte)(197)))), ((int)(((byte)(197)))), ((int)(((byte)(197)))));
            this.footerLabelItem.Text = StringPool.GetString(1395698);
            // 
            // backupMenuItem
            // 
            this.backupMenuItem.Name = StringPool.GetString(1395719);
            this.backupMenuItem.Text = StringPool.GetString(575943);
            // 
            // restoreMenuItem
            // 
            this.restoreMenuItem.Name = StringPool.GetString(1395758);
            this.restoreMenuItem.Text = StringPool.GetString(1395807);
            // 
            // shareMenuItem
            // 
            this.shareMenuItem.Name = StringPool.GetString(1395824);
            this.shareMenuItem.Text = StringPool.GetString(1395869);
            // 
            // subscribeMenuItem
            // 
            this.subscribeMenuItem.AutoExpandOnClick = true;
            this.subscribeMenuItem.Name = StringPool.GetString(1395882);
            this.subscribeMenuItem.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.importMenuItem,
            this.syncMenuItem,
            this.archiveMenuItem});
            this.subscribeMenuItem.Text = StringPool.GetString(1395931);
            // 
            // importMenuItem
            // 
            this.importMenuItem.Name = StringPool.GetString(1395958);
            this.importMenuItem.Text = StringPool.GetString(1396033);
            // 
            // syncMenuItem
            // 
            this.syncMenuItem.Name = StringPool.GetString(1396062);
            this.syncMenuItem.Text = StringPool.GetString(1396137);
            // 
            // archiveMenuItem
            // 
            this.archiveMenuItem.BeginGroup = true;
            this.archiveMenuItem.Name = StringPool.GetString(1396166);
            this.archiveMenuItem.Text = StringPool.GetString(1396213);
            // 
            // refreshTimer
            // 
            this.refreshTimer.Tick += new System.EventHandler(this.OnRefreshClick);
            // 
            // exitMenuItem
            // 
            this.exitMenuItem.Name = StringPool.GetString(1396256);
            this.exitMenuItem.Text = StringPool.GetString(1396315);
            this.exitMenuItem.Click += new System.EventHandler(this.AskTimeLineColumnWidth);
            // 
            // CrmCalendarForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(865, 498);
            this.Controls.Add(this.contextMenuBar);
            this.Controls.Add(this.calendarView);
            this.Controls.Add(this.dateNavigator);
            this.Controls.Add(this.calendarPanel);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "EmployeeCalendarForm";
            this.Text = "CalendarForm";
            this.FullInitialized += new System.EventHandler(this.StartRefreshTimer);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SaveViewPreferences);
            this.Load += new System.EventHandler(this.LoadCalendarForm);
            this.calendarPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.contextMenuBar)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
