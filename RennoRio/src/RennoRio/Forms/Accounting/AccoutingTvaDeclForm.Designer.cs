namespace RennoRio.Forms.Accounting
{
    using Dialogs2;

    public partial class AccoutingTvaDeclForm : _BaseClasses.BaseForm, Dialogs2.IPreviousFiduString
    {
        #region Code généré par le Concepteur Windows Form

        /// <summary> 
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas 
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AccoutingTvaDeclForm));
            this.tabControl = new RennoRio._BaseClasses.TabControlClassic();
            this.tabPageMain = new System.Windows.Forms.TabPage();
            this.buttonRefresh = new DevComponents.DotNetBar.ButtonX();
            this.buttonReset = new DevComponents.DotNetBar.ButtonX();
            this.dateTimeStart = new RennoRio._BaseClasses.BindableDateTimeBox();
            this.emailTextBox = new RennoRio._BaseClasses.BindableTextBoxMail();
            this.comboBoxRegime = new RennoRio._BaseClasses.BindableComboBox();
            this.deductibleInputA = new Dialogs2.BlankZeroIntegerInput();
            this.deductibleInputB = new Dialogs2.BlankZeroIntegerInput();
            this.creditInputB = new Dialogs2.BlankZeroIntegerInput();
            this.creditInputA = new Dialogs2.BlankZeroIntegerInput();
            this.labelPeriod = new RennoRio._BaseClasses.TorlevikLabelX();
            this.labelLegislation = new RennoRio._BaseClasses.TorlevikLabelX();
            this.labelTvaNumber = new RennoRio._BaseClasses.TorlevikLabelX();
            this.checkBoxMoss = new RennoRio._BaseClasses.BindableCheckBox();
            this.checkBoxDraft = new RennoRio._BaseClasses.BindableCheckBox();
            this.checkBoxSigned = new RennoRio._BaseClasses.BindableCheckBox();
            this.labelStart = new RennoRio._BaseClasses.TorlevikLabelX();
            this.labelEnd = new RennoRio._BaseClasses.TorlevikLabelX();
            this.tabPageDetail = new System.Windows.Forms.TabPage();
            this.buttonCancel = new DevComponents.DotNetBar.ButtonX();
            this.buttonNext = new DevComponents.DotNetBar.ButtonX();
            this.codeTextBox = new RennoRio._BaseClasses.BindableTextBox();
            this.labelReference = new RennoRio._BaseClasses.TorlevikLabelX();
            this.checkBoxOptionB = new RennoRio._BaseClasses.BindableCheckBox();
            this.dateTimeEnd = new RennoRio._BaseClasses.BindableDateTimeBox();
            this.firstAmount = new Dialogs2.BlankZeroIntegerInput();
            this.netInputA = new Dialogs2.BlankZeroIntegerInput();
            this.spinPeriodD = new Dialogs2.BlankZeroIntegerInput();
            this.periodNumber = new Dialogs2.BlankZeroIntegerInput();
            this.labelOptions = new RennoRio._BaseClasses.TorlevikLabelX();
            this.checkBoxOptionA = new RennoRio._BaseClasses.BindableCheckBox();
            this.labelAmountA = new RennoRio._BaseClasses.TorlevikLabelX();
            this.labelAmountB = new RennoRio._BaseClasses.TorlevikLabelX();
            this.comboBoxPeriod = new RennoRio._BaseClasses.BindableComboBox();
            this.labelPeriodType = new RennoRio._BaseClasses.TorlevikLabelX();
            this.tabPageSummary = new System.Windows.Forms.TabPage();
            this.buttonPrevious = new DevComponents.DotNetBar.ButtonX();
            this.buttonHelp = new DevComponents.DotNetBar.ButtonX();
            this.employeeCountInput = new RennoRio._BaseClasses.BindableIntegerInput();
            this.textBoxStreet = new RennoRio._BaseClasses.BindableTextBox();
            this.labelStreet = new RennoRio._BaseClasses.TorlevikLabelX();
            this.comboBoxCountry = new RennoRio._BaseClasses.BindableComboBox();
            this.labelCountry = new RennoRio._BaseClasses.TorlevikLabelX();
            this.dateTimeDeclaration = new RennoRio._BaseClasses.BindableDateTimeBox();
            this.labelDeclaration = new RennoRio._BaseClasses.TorlevikLabelX();
            this.addressLineTextBox = new RennoRio._BaseClasses.BindableTextBox();
            this.labelDeclarant = new RennoRio._BaseClasses.TorlevikLabelX();
            this.lastNameTextBox = new RennoRio._BaseClasses.BindableTextBox();
            this.labelCodeText = new RennoRio._BaseClasses.TorlevikLabelX();
            this.comboBoxStatus = new RennoRio._BaseClasses.BindableComboBox();
            this.labelStatus = new RennoRio._BaseClasses.TorlevikLabelX();
            this.textBoxAddress = new RennoRio._BaseClasses.BindableTextBox();
            this.phoneTextBox = new RennoRio._BaseClasses.BindableTextBox();
            this.labelPhone = new RennoRio._BaseClasses.TorlevikLabelX();
            this.faxTextBox = new RennoRio._BaseClasses.BindableTextBox();
            this.cityTextBox = new RennoRio._BaseClasses.BindableTextBox();
            this.labelEmail = new RennoRio._BaseClasses.TorlevikLabelX();
            this.companyTextBox = new RennoRio._BaseClasses.BindableTextBox();
            this.labelCity = new RennoRio._BaseClasses.TorlevikLabelX();
            this.firstNameTextBox = new RennoRio._BaseClasses.BindableTextBox();
            this.otherInputB = new Dialogs2.BlankZeroIntegerInput();
            this.otherInputA = new Dialogs2.BlankZeroIntegerInput();
            this.lastInputB = new Dialogs2.BlankZeroIntegerInput();
            this.lastInputA = new Dialogs2.BlankZeroIntegerInput();
            this.labelNote = new RennoRio._BaseClasses.TorlevikLabelX();
            this.labelCode = new RennoRio._BaseClasses.TorlevikLabelX();
            this.labelMoss = new RennoRio._BaseClasses.TorlevikLabelX();
            this.tabPageOverview = new System.Windows.Forms.TabPage();
            this.declarationTree2 = new DevComponents.AdvTree.AdvTree();
            this.columnHeaderName = new DevComponents.AdvTree.ColumnHeader();
            this.columnHeaderCode = new DevComponents.AdvTree.ColumnHeader();
            this.baseAmountColumn = new DevComponents.AdvTree.ColumnHeader();
            this.columnHeaderTotal = new DevComponents.AdvTree.ColumnHeader();
            this.columnHeaderRate = new DevComponents.AdvTree.ColumnHeader();
            this.nodeConnectorMain = new DevComponents.AdvTree.NodeConnector();
            this.styleHeader = new DevComponents.DotNetBar.ElementStyle();
            this.tabPageAnnexes = new System.Windows.Forms.TabPage();
            this.declarationTree = new DevComponents.AdvTree.AdvTree();
            this.columnHeaderCount = new DevComponents.AdvTree.ColumnHeader();
            this.columnHeaderPercent = new DevComponents.AdvTree.ColumnHeader();
            this.amountColumn = new DevComponents.AdvTree.ColumnHeader();
            this.columnHeaderDate = new DevComponents.AdvTree.ColumnHeader();
            this.columnHeaderStatus = new DevComponents.AdvTree.ColumnHeader();
            this.nodeConnectorSub = new DevComponents.AdvTree.NodeConnector();
            this.styleCell = new DevComponents.DotNetBar.ElementStyle();
            this.tabPageOptions = new System.Windows.Forms.TabPage();
            this.buttonDelete = new DevComponents.DotNetBar.ButtonX();
            this.checkBoxShowAll = new System.Windows.Forms.CheckBox();
            this.buttonPrint = new DevComponents.DotNetBar.ButtonX();
            this.buttonExport = new DevComponents.DotNetBar.ButtonX();
            this.buttonValidate = new DevComponents.DotNetBar.ButtonX();
            this.buttonClose = new DevComponents.DotNetBar.ButtonX();
            this.buttonSave = new DevComponents.DotNetBar.ButtonX();
            this.buttonBlue = new RennoRio.BoutonsPro.BleuPro();
            this.buttonPro1 = new RennoRio.BoutonsPro.ButtonXPro();
            this.buttonPro2 = new RennoRio.BoutonsPro.ButtonXPro();
            this.tabControl.SuspendLayout();
            this.tabPageMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dateTimeStart)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.deductibleInputA)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.deductibleInputB)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.creditInputB)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.creditInputA)).BeginInit();
            this.tabPageDetail.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dateTimeEnd)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.firstAmount)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.netInputA)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinPeriodD)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.periodNumber)).BeginInit();
            this.tabPageSummary.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.employeeCountInput)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dateTimeDeclaration)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.otherInputB)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.otherInputA)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lastInputB)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lastInputA)).BeginInit();
            this.tabPageOverview.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.declarationTree2)).BeginInit();
            this.tabPageAnnexes.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.declarationTree)).BeginInit();
            this.tabPageOptions.SuspendLayout();
            this.buttonBlue.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.tabPageMain);
            this.tabControl.Controls.Add(this.tabPageDetail);
            this.tabControl.Controls.Add(this.tabPageSummary);
            this.tabControl.Controls.Add(this.tabPageOverview);
            this.tabControl.Controls.Add(this.tabPageAnnexes);
            this.tabControl.Controls.Add(this.tabPageOptions);
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl.Location = new System.Drawing.Point(0, 0);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(678, 470);
            this.tabControl.TabIndex = 0;
            this.tabControl.Validated += new System.EventHandler(this.RefreshSecondaryInputs);
            // 
            // tabPageMain
            // 
            this.tabPageMain.BackColor = System.Drawing.Color.White;
            this.tabPageMain.Controls.Add(this.buttonRefresh);
            this.tabPageMain.Controls.Add(this.buttonReset);
            this.tabPageMain.Controls.Add(this.dateTimeStart);
            this.tabPageMain.Controls.Add(this.emailTextBox);
            this.tabPageMain.Controls.Add(this.comboBoxRegime);
            this.tabPageMain.Controls.Add(this.deductibleInputA);
            this.tabPageMain.Controls.Add(this.deductibleInputB);
            this.tabPageMain.Controls.Add(this.creditInputB);
            this.tabPageMain.Controls.Add(this.creditInputA);
            this.tabPageMain.Controls.Add(this.labelPeriod);
            this.tabPageMain.Controls.Add(this.labelLegislation);
            this.tabPageMain.Controls.Add(this.labelTvaNumber);
            this.tabPageMain.Controls.Add(this.checkBoxMoss);
            this.tabPageMain.Controls.Add(this.checkBoxDraft);
            this.tabPageMain.Controls.Add(this.checkBoxSigned);
            this.tabPageMain.Controls.Add(this.labelStart);
            this.tabPageMain.Controls.Add(this.labelEnd);
            this.tabPageMain.Location = new System.Drawing.Point(4, 22);
            this.tabPageMain.Name = "tabPageMain";
            this.tabPageMain.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageMain.Size = new System.Drawing.Size(670, 444);
            this.tabPageMain.TabIndex = 0;
            this.tabPageMain.Text = "Déclaration";
            // 
            // buttonRefresh
            // 
            this.buttonRefresh.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonRefresh.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.buttonRefresh.Image = global::Dialogs2.Resources2.tinyclose;
            this.buttonRefresh.Location = new System.Drawing.Point(287, 52);
            this.buttonRefresh.Name = "buttonRefresh";
            this.buttonRefresh.Size = new System.Drawing.Size(20, 20);
            this.buttonRefresh.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.buttonRefresh.TabIndex = 16;
            this.buttonRefresh.TabStop = false;
            this.buttonRefresh.Click += new System.EventHandler(this.ResetDeductibleInputs);
            // 
            // buttonReset
            // 
            this.buttonReset.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonReset.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.buttonReset.Image = global::Dialogs2.Resources2.tinyclose;
            this.buttonReset.Location = new System.Drawing.Point(287, 23);
            this.buttonReset.Name = "buttonReset";
            this.buttonReset.Size = new System.Drawing.Size(20, 20);
            this.buttonReset.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.buttonReset.TabIndex = 15;
            this.buttonReset.TabStop = false;
            this.buttonReset.Click += new System.EventHandler(this.ResetCreditInputs);
            // 
            // dateTimeStart
            // 
            this.dateTimeStart.AutoAdvance = true;
            this.dateTimeStart.BackgroundStyle.Class = "DateTimeInputBackground";
            this.dateTimeStart.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.dateTimeStart.ButtonDropDown.Shortcut = DevComponents.DotNetBar.eShortcut.AltDown;
            this.dateTimeStart.ButtonDropDown.Visible = true;
            this.dateTimeStart.IsPopupCalendarOpen = false;
            this.dateTimeStart.Location = new System.Drawing.Point(168, 258);
            this.dateTimeStart.MonthCalendar.AnnuallyMarkedDates = new System.DateTime[0];
            this.dateTimeStart.MonthCalendar.BackgroundStyle.Class = "";
            this.dateTimeStart.MonthCalendar.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.dateTimeStart.MonthCalendar.ClearButtonVisible = true;
            this.dateTimeStart.MonthCalendar.CommandsBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground2;
            this.dateTimeStart.MonthCalendar.CommandsBackgroundStyle.BackColorGradientAngle = 90;
            this.dateTimeStart.MonthCalendar.CommandsBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
            this.dateTimeStart.MonthCalendar.CommandsBackgroundStyle.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.dateTimeStart.MonthCalendar.CommandsBackgroundStyle.BorderTopColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
            this.dateTimeStart.MonthCalendar.CommandsBackgroundStyle.BorderTopWidth = 1;
            this.dateTimeStart.MonthCalendar.CommandsBackgroundStyle.Class = "";
            this.dateTimeStart.MonthCalendar.CommandsBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.dateTimeStart.MonthCalendar.DisplayMonth = new System.DateTime(2012, 3, 1, 0, 0, 0, 0);
            this.dateTimeStart.MonthCalendar.FirstDayOfWeek = System.DayOfWeek.Monday;
            this.dateTimeStart.MonthCalendar.MarkedDates = new System.DateTime[0];
            this.dateTimeStart.MonthCalendar.MonthlyMarkedDates = new System.DateTime[0];
            this.dateTimeStart.MonthCalendar.NavigationBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.dateTimeStart.MonthCalendar.NavigationBackgroundStyle.BackColorGradientAngle = 90;
            this.dateTimeStart.MonthCalendar.NavigationBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.dateTimeStart.MonthCalendar.NavigationBackgroundStyle.Class = "";
            this.dateTimeStart.MonthCalendar.NavigationBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.dateTimeStart.MonthCalendar.TodayButtonVisible = true;
            this.dateTimeStart.MonthCalendar.WeeklyMarkedDays = new System.DayOfWeek[0];
            this.dateTimeStart.Name = "dateTimeStart";
            this.dateTimeStart.Size = new System.Drawing.Size(86, 20);
            this.dateTimeStart.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.dateTimeStart.TabIndex = 10;
            // 
            // emailTextBox
            // 
            this.emailTextBox.Border.Class = "TextBoxBorder";
            this.emailTextBox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.emailTextBox.ButtonCustom.Image = ((System.Drawing.Image)(resources.GetObject("resource.Image")));
            this.emailTextBox.ButtonCustom.Shortcut = DevComponents.DotNetBar.eShortcut.CtrlEnter;
            this.emailTextBox.ButtonCustom.Visible = true;
            this.emailTextBox.Location = new System.Drawing.Point(168, 314);
            this.emailTextBox.Name = "emailTextBox";
            this.emailTextBox.NameForMailControl = null;
            this.emailTextBox.Size = new System.Drawing.Size(243, 20);
            this.emailTextBox.TabIndex = 14;
            // 
            // comboBoxRegime
            // 
            this.comboBoxRegime.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.comboBoxRegime.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.comboBoxRegime.DisplayMember = "Trimestriel";
            this.comboBoxRegime.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.comboBoxRegime.FormattingEnabled = true;
            this.comboBoxRegime.ItemHeight = 14;
            this.comboBoxRegime.Location = new System.Drawing.Point(169, 286);
            this.comboBoxRegime.Name = "comboBoxRegime";
            this.comboBoxRegime.Size = new System.Drawing.Size(38, 20);
            this.comboBoxRegime.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.comboBoxRegime.TabIndex = 12;
            // 
            // deductibleInputA
            // 
            this.deductibleInputA.BackgroundStyle.Class = "DateTimeInputBackground";
            this.deductibleInputA.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.deductibleInputA.ButtonFreeText.Shortcut = DevComponents.DotNetBar.eShortcut.F2;
            this.deductibleInputA.Increment = 0;
            this.deductibleInputA.Location = new System.Drawing.Point(218, 52);
            this.deductibleInputA.MaxValue = 2999;
            this.deductibleInputA.MinValue = 0;
            this.deductibleInputA.Name = "deductibleInputA";
            this.deductibleInputA.ShowUpDown = true;
            this.deductibleInputA.Size = new System.Drawing.Size(58, 20);
            this.deductibleInputA.TabIndex = 5;
            this.deductibleInputA.Validated += new System.EventHandler(this.RefreshSecondaryInputs);
            // 
            // deductibleInputB
            // 
            this.deductibleInputB.BackgroundStyle.Class = "DateTimeInputBackground";
            this.deductibleInputB.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.deductibleInputB.ButtonFreeText.Shortcut = DevComponents.DotNetBar.eShortcut.F2;
            this.deductibleInputB.Increment = 0;
            this.deductibleInputB.Location = new System.Drawing.Point(168, 52);
            this.deductibleInputB.MaxValue = 4;
            this.deductibleInputB.MinValue = 0;
            this.deductibleInputB.Name = "deductibleInputB";
            this.deductibleInputB.ShowUpDown = true;
            this.deductibleInputB.Size = new System.Drawing.Size(41, 20);
            this.deductibleInputB.TabIndex = 4;
            this.deductibleInputB.Validated += new System.EventHandler(this.RefreshSecondaryInputs);
            // 
            // creditInputB
            // 
            this.creditInputB.BackgroundStyle.Class = "DateTimeInputBackground";
            this.creditInputB.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.creditInputB.ButtonFreeText.Shortcut = DevComponents.DotNetBar.eShortcut.F2;
            this.creditInputB.Increment = 0;
            this.creditInputB.Location = new System.Drawing.Point(218, 23);
            this.creditInputB.MaxValue = 2999;
            this.creditInputB.MinValue = 0;
            this.creditInputB.Name = "creditInputB";
            this.creditInputB.ShowUpDown = true;
            this.creditInputB.Size = new System.Drawing.Size(58, 20);
            this.creditInputB.TabIndex = 2;
            this.creditInputB.Validated += new System.EventHandler(this.RefreshPrimaryInputs);
            // 
            // creditInputA
            // 
            this.creditInputA.BackgroundStyle.Class = "DateTimeInputBackground";
            this.creditInputA.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.creditInputA.ButtonFreeText.Shortcut = DevComponents.DotNetBar.eShortcut.F2;
            this.creditInputA.Increment = 0;
            this.creditInputA.Location = new System.Drawing.Point(168, 23);
            this.creditInputA.MaxValue = 12;
            this.creditInputA.MinValue = 0;
            this.creditInputA.Name = "creditInputA";
            this.creditInputA.ShowUpDown = true;
            this.creditInputA.Size = new System.Drawing.Size(41, 20);
            this.creditInputA.TabIndex = 1;
            this.creditInputA.Validated += new System.EventHandler(this.RefreshPrimaryInputs);
            // 
            // labelPeriod
            // 
            this.labelPeriod.BackgroundStyle.Class = "";
            this.labelPeriod.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelPeriod.Location = new System.Drawing.Point(21, 314);
            this.labelPeriod.Name = "labelPeriod";
            this.labelPeriod.Size = new System.Drawing.Size(141, 23);
            this.labelPeriod.TabIndex = 13;
            this.labelPeriod.Text = "Téléphone / Email";
            this.labelPeriod.Text0 = "";
            this.labelPeriod.TextAlignment = System.Drawing.StringAlignment.Far;
            this.labelPeriod.TextE = "Téléphone / Email";
            this.labelPeriod.TextN = "Téléphone / Email";
            // 
            // labelLegislation
            // 
            this.labelLegislation.BackgroundStyle.Class = "";
            this.labelLegislation.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelLegislation.Location = new System.Drawing.Point(21, 285);
            this.labelLegislation.Name = "labelLegislation";
            this.labelLegislation.Size = new System.Drawing.Size(141, 23);
            this.labelLegislation.TabIndex = 11;
            this.labelLegislation.Text = "Période";
            this.labelLegislation.Text0 = "";
            this.labelLegislation.TextAlignment = System.Drawing.StringAlignment.Far;
            this.labelLegislation.TextE = "Période";
            this.labelLegislation.TextN = "Période";
            // 
            // labelTvaNumber
            // 
            this.labelTvaNumber.BackgroundStyle.Class = "";
            this.labelTvaNumber.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelTvaNumber.Location = new System.Drawing.Point(21, 256);
            this.labelTvaNumber.Name = "labelTvaNumber";
            this.labelTvaNumber.Size = new System.Drawing.Size(141, 23);
            this.labelTvaNumber.TabIndex = 9;
            this.labelTvaNumber.Text = "Date";
            this.labelTvaNumber.Text0 = "";
            this.labelTvaNumber.TextAlignment = System.Drawing.StringAlignment.Far;
            this.labelTvaNumber.TextE = "Date";
            this.labelTvaNumber.TextN = "Date";
            // 
            // checkBoxMoss
            // 
            this.checkBoxMoss.BackgroundStyle.Class = "";
            this.checkBoxMoss.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.checkBoxMoss.Location = new System.Drawing.Point(80, 173);
            this.checkBoxMoss.Name = "checkBoxMoss";
            this.checkBoxMoss.Size = new System.Drawing.Size(236, 23);
            this.checkBoxMoss.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.checkBoxMoss.TabIndex = 8;
            this.checkBoxMoss.Text = "Réception prorogation de délai";
            this.checkBoxMoss.TextE = "Réception prorogation de délai";
            this.checkBoxMoss.TextN = "Réception prorogation de délai";
            // 
            // checkBoxDraft
            // 
            this.checkBoxDraft.BackgroundStyle.Class = "";
            this.checkBoxDraft.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.checkBoxDraft.Location = new System.Drawing.Point(80, 144);
            this.checkBoxDraft.Name = "checkBoxDraft";
            this.checkBoxDraft.Size = new System.Drawing.Size(236, 23);
            this.checkBoxDraft.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.checkBoxDraft.TabIndex = 7;
            this.checkBoxDraft.Text = "Déclaration fractionnée";
            this.checkBoxDraft.TextE = "Déclaration fractionnée";
            this.checkBoxDraft.TextN = "Déclaration fractionnée";
            // 
            // checkBoxSigned
            // 
            this.checkBoxSigned.BackgroundStyle.Class = "";
            this.checkBoxSigned.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.checkBoxSigned.Location = new System.Drawing.Point(80, 115);
            this.checkBoxSigned.Name = "checkBoxSigned";
            this.checkBoxSigned.Size = new System.Drawing.Size(236, 23);
            this.checkBoxSigned.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.checkBoxSigned.TabIndex = 6;
            this.checkBoxSigned.Text = "Déclaration souscrite temps voulu";
            this.checkBoxSigned.TextE = "Déclaration souscrite temps voulu";
            this.checkBoxSigned.TextN = "Déclaration souscrite temps voulu";
            // 
            // labelStart
            // 
            this.labelStart.BackgroundStyle.Class = "";
            this.labelStart.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelStart.Location = new System.Drawing.Point(20, 51);
            this.labelStart.Name = "labelStart";
            this.labelStart.Size = new System.Drawing.Size(141, 23);
            this.labelStart.TabIndex = 3;
            this.labelStart.Text = "Année";
            this.labelStart.Text0 = "";
            this.labelStart.TextAlignment = System.Drawing.StringAlignment.Far;
            this.labelStart.TextE = "Année";
            this.labelStart.TextN = "Année";
            // 
            // labelEnd
            // 
            this.labelEnd.BackgroundStyle.Class = "";
            this.labelEnd.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelEnd.Location = new System.Drawing.Point(20, 22);
            this.labelEnd.Name = "labelEnd";
            this.labelEnd.Size = new System.Drawing.Size(141, 23);
            this.labelEnd.TabIndex = 0;
            this.labelEnd.Text = "Mois";
            this.labelEnd.Text0 = "";
            this.labelEnd.TextAlignment = System.Drawing.StringAlignment.Far;
            this.labelEnd.TextE = "Mois";
            this.labelEnd.TextN = "Mois";
            // 
            // tabPageDetail
            // 
            this.tabPageDetail.BackColor = System.Drawing.Color.White;
            this.tabPageDetail.Controls.Add(this.buttonCancel);
            this.tabPageDetail.Controls.Add(this.buttonNext);
            this.tabPageDetail.Controls.Add(this.codeTextBox);
            this.tabPageDetail.Controls.Add(this.labelReference);
            this.tabPageDetail.Controls.Add(this.checkBoxOptionB);
            this.tabPageDetail.Controls.Add(this.dateTimeEnd);
            this.tabPageDetail.Controls.Add(this.firstAmount);
            this.tabPageDetail.Controls.Add(this.netInputA);
            this.tabPageDetail.Controls.Add(this.spinPeriodD);
            this.tabPageDetail.Controls.Add(this.periodNumber);
            this.tabPageDetail.Controls.Add(this.labelOptions);
            this.tabPageDetail.Controls.Add(this.checkBoxOptionA);
            this.tabPageDetail.Controls.Add(this.labelAmountA);
            this.tabPageDetail.Controls.Add(this.labelAmountB);
            this.tabPageDetail.Controls.Add(this.comboBoxPeriod);
            this.tabPageDetail.Controls.Add(this.labelPeriodType);
            this.tabPageDetail.Location = new System.Drawing.Point(4, 22);
            this.tabPageDetail.Name = "tabPageDetail";
            this.tabPageDetail.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageDetail.Size = new System.Drawing.Size(670, 444);
            this.tabPageDetail.TabIndex = 1;
            this.tabPageDetail.Text = "Résultat";
            // 
            // buttonCancel
            // 
            this.buttonCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonCancel.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.buttonCancel.Image = global::Dialogs2.Resources2.tinyclose;
            this.buttonCancel.Location = new System.Drawing.Point(287, 52);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(20, 20);
            this.buttonCancel.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.buttonCancel.TabIndex = 17;
            this.buttonCancel.TabStop = false;
            this.buttonCancel.Click += new System.EventHandler(this.ResetNetInputs);
            // 
            // buttonNext
            // 
            this.buttonNext.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonNext.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.buttonNext.Image = global::Dialogs2.Resources2.tinyclose;
            this.buttonNext.Location = new System.Drawing.Point(287, 23);
            this.buttonNext.Name = "buttonNext";
            this.buttonNext.Size = new System.Drawing.Size(20, 20);
            this.buttonNext.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.buttonNext.TabIndex = 16;
            this.buttonNext.TabStop = false;
            this.buttonNext.Click += new System.EventHandler(this.ResetTaxInputs);
            // 
            // codeTextBox
            // 
            this.codeTextBox.Border.Class = "TextBoxBorder";
            this.codeTextBox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.codeTextBox.Location = new System.Drawing.Point(168, 314);
            this.codeTextBox.Name = "codeTextBox";
            this.codeTextBox.Size = new System.Drawing.Size(202, 20);
            this.codeTextBox.TabIndex = 13;
            // 
            // labelReference
            // 
            this.labelReference.BackgroundStyle.Class = "";
            this.labelReference.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelReference.Location = new System.Drawing.Point(21, 314);
            this.labelReference.Name = "labelReference";
            this.labelReference.Size = new System.Drawing.Size(141, 23);
            this.labelReference.TabIndex = 12;
            this.labelReference.Text = "Montant mensuel";
            this.labelReference.Text0 = "";
            this.labelReference.TextAlignment = System.Drawing.StringAlignment.Far;
            this.labelReference.TextE = "Montant mensuel";
            this.labelReference.TextN = "Montant mensuel";
            // 
            // checkBoxOptionB
            // 
            this.checkBoxOptionB.BackgroundStyle.Class = "";
            this.checkBoxOptionB.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.checkBoxOptionB.Location = new System.Drawing.Point(80, 144);
            this.checkBoxOptionB.Name = "checkBoxOptionB";
            this.checkBoxOptionB.Size = new System.Drawing.Size(236, 23);
            this.checkBoxOptionB.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.checkBoxOptionB.TabIndex = 7;
            this.checkBoxOptionB.Text = "Options";
            this.checkBoxOptionB.TextE = "Options";
            this.checkBoxOptionB.TextN = "Options";
            // 
            // dateTimeEnd
            // 
            this.dateTimeEnd.AutoAdvance = true;
            this.dateTimeEnd.BackgroundStyle.Class = "DateTimeInputBackground";
            this.dateTimeEnd.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.dateTimeEnd.ButtonDropDown.Shortcut = DevComponents.DotNetBar.eShortcut.AltDown;
            this.dateTimeEnd.ButtonDropDown.Visible = true;
            this.dateTimeEnd.IsPopupCalendarOpen = false;
            this.dateTimeEnd.Location = new System.Drawing.Point(168, 258);
            this.dateTimeEnd.MonthCalendar.AnnuallyMarkedDates = new System.DateTime[0];
            this.dateTimeEnd.MonthCalendar.BackgroundStyle.Class = "";
            this.dateTimeEnd.MonthCalendar.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.dateTimeEnd.MonthCalendar.ClearButtonVisible = true;
            this.dateTimeEnd.MonthCalendar.CommandsBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground2;
            this.dateTimeEnd.MonthCalendar.CommandsBackgroundStyle.BackColorGradientAngle = 90;
            this.dateTimeEnd.MonthCalendar.CommandsBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
            this.dateTimeEnd.MonthCalendar.CommandsBackgroundStyle.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.dateTimeEnd.MonthCalendar.CommandsBackgroundStyle.BorderTopColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
            this.dateTimeEnd.MonthCalendar.CommandsBackgroundStyle.BorderTopWidth = 1;
            this.dateTimeEnd.MonthCalendar.CommandsBackgroundStyle.Class = "";
            this.dateTimeEnd.MonthCalendar.CommandsBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.dateTimeEnd.MonthCalendar.DisplayMonth = new System.DateTime(2012, 3, 1, 0, 0, 0, 0);
            this.dateTimeEnd.MonthCalendar.FirstDayOfWeek = System.DayOfWeek.Monday;
            this.dateTimeEnd.MonthCalendar.MarkedDates = new System.DateTime[0];
            this.dateTimeEnd.MonthCalendar.MonthlyMarkedDates = new System.DateTime[0];
            this.dateTimeEnd.MonthCalendar.NavigationBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.dateTimeEnd.MonthCalendar.NavigationBackgroundStyle.BackColorGradientAngle = 90;
            this.dateTimeEnd.MonthCalendar.NavigationBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.dateTimeEnd.MonthCalendar.NavigationBackgroundStyle.Class = "";
            this.dateTimeEnd.MonthCalendar.NavigationBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.dateTimeEnd.MonthCalendar.TodayButtonVisible = true;
            this.dateTimeEnd.MonthCalendar.WeeklyMarkedDays = new System.DayOfWeek[0];
            this.dateTimeEnd.Name = "dateTimeEnd";
            this.dateTimeEnd.Size = new System.Drawing.Size(86, 20);
            this.dateTimeEnd.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.dateTimeEnd.TabIndex = 9;
            // 
            // firstAmount
            // 
            this.firstAmount.BackgroundStyle.Class = "DateTimeInputBackground";
            this.firstAmount.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.firstAmount.ButtonFreeText.Shortcut = DevComponents.DotNetBar.eShortcut.F2;
            this.firstAmount.Increment = 0;
            this.firstAmount.Location = new System.Drawing.Point(218, 52);
            this.firstAmount.MaxValue = 2999;
            this.firstAmount.MinValue = 0;
            this.firstAmount.Name = "firstAmount";
            this.firstAmount.ShowUpDown = true;
            this.firstAmount.Size = new System.Drawing.Size(58, 20);
            this.firstAmount.TabIndex = 5;
            this.firstAmount.Validated += new System.EventHandler(this.RefreshSecondaryInputs);
            // 
            // netInputA
            // 
            this.netInputA.BackgroundStyle.Class = "DateTimeInputBackground";
            this.netInputA.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.netInputA.ButtonFreeText.Shortcut = DevComponents.DotNetBar.eShortcut.F2;
            this.netInputA.Increment = 0;
            this.netInputA.Location = new System.Drawing.Point(168, 52);
            this.netInputA.MaxValue = 4;
            this.netInputA.MinValue = 0;
            this.netInputA.Name = "netInputA";
            this.netInputA.ShowUpDown = true;
            this.netInputA.Size = new System.Drawing.Size(41, 20);
            this.netInputA.TabIndex = 4;
            this.netInputA.Validated += new System.EventHandler(this.RefreshSecondaryInputs);
            // 
            // spinPeriodD
            // 
            this.spinPeriodD.BackgroundStyle.Class = "DateTimeInputBackground";
            this.spinPeriodD.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.spinPeriodD.ButtonFreeText.Shortcut = DevComponents.DotNetBar.eShortcut.F2;
            this.spinPeriodD.Increment = 0;
            this.spinPeriodD.Location = new System.Drawing.Point(218, 23);
            this.spinPeriodD.MaxValue = 2999;
            this.spinPeriodD.MinValue = 0;
            this.spinPeriodD.Name = "spinPeriodD";
            this.spinPeriodD.ShowUpDown = true;
            this.spinPeriodD.Size = new System.Drawing.Size(58, 20);
            this.spinPeriodD.TabIndex = 2;
            this.spinPeriodD.Validated += new System.EventHandler(this.RefreshPrimaryInputs);
            // 
            // periodNumber
            // 
            this.periodNumber.BackgroundStyle.Class = "DateTimeInputBackground";
            this.periodNumber.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.periodNumber.ButtonFreeText.Shortcut = DevComponents.DotNetBar.eShortcut.F2;
            this.periodNumber.Location = new System.Drawing.Point(168, 23);
            this.periodNumber.MaxValue = 12;
            this.periodNumber.MinValue = 0;
            this.periodNumber.Name = "periodNumber";
            this.periodNumber.ShowUpDown = true;
            this.periodNumber.Size = new System.Drawing.Size(41, 20);
            this.periodNumber.TabIndex = 1;
            this.periodNumber.Validated += new System.EventHandler(this.RefreshPrimaryInputs);
            // 
            // labelOptions
            // 
            this.labelOptions.BackgroundStyle.Class = "";
            this.labelOptions.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelOptions.Location = new System.Drawing.Point(21, 256);
            this.labelOptions.Name = "labelOptions";
            this.labelOptions.Size = new System.Drawing.Size(141, 23);
            this.labelOptions.TabIndex = 8;
            this.labelOptions.Text = "Date";
            this.labelOptions.Text0 = "";
            this.labelOptions.TextAlignment = System.Drawing.StringAlignment.Far;
            this.labelOptions.TextE = "Date";
            this.labelOptions.TextN = "Date";
            // 
            // checkBoxOptionA
            // 
            this.checkBoxOptionA.BackgroundStyle.Class = "";
            this.checkBoxOptionA.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.checkBoxOptionA.Location = new System.Drawing.Point(80, 115);
            this.checkBoxOptionA.Name = "checkBoxOptionA";
            this.checkBoxOptionA.Size = new System.Drawing.Size(236, 23);
            this.checkBoxOptionA.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.checkBoxOptionA.TabIndex = 6;
            this.checkBoxOptionA.Text = "Déclaration souscrite temps voulu";
            this.checkBoxOptionA.TextE = "Déclaration souscrite temps voulu";
            this.checkBoxOptionA.TextN = "Déclaration souscrite temps voulu";
            // 
            // labelAmountA
            // 
            this.labelAmountA.BackgroundStyle.Class = "";
            this.labelAmountA.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelAmountA.Location = new System.Drawing.Point(20, 51);
            this.labelAmountA.Name = "labelAmountA";
            this.labelAmountA.Size = new System.Drawing.Size(141, 23);
            this.labelAmountA.TabIndex = 3;
            this.labelAmountA.Text = "Année";
            this.labelAmountA.Text0 = "";
            this.labelAmountA.TextAlignment = System.Drawing.StringAlignment.Far;
            this.labelAmountA.TextE = "Année";
            this.labelAmountA.TextN = "Année";
            // 
            // labelAmountB
            // 
            this.labelAmountB.BackgroundStyle.Class = "";
            this.labelAmountB.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelAmountB.Location = new System.Drawing.Point(20, 22);
            this.labelAmountB.Name = "labelAmountB";
            this.labelAmountB.Size = new System.Drawing.Size(141, 23);
            this.labelAmountB.TabIndex = 0;
            this.labelAmountB.Text = "Mois";
            this.labelAmountB.Text0 = "";
            this.labelAmountB.TextAlignment = System.Drawing.StringAlignment.Far;
            this.labelAmountB.TextE = "Mois";
            this.labelAmountB.TextN = "Mois";
            // 
            // comboBoxPeriod
            // 
            this.comboBoxPeriod.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.comboBoxPeriod.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.comboBoxPeriod.DisplayMember = "Trimestriel";
            this.comboBoxPeriod.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.comboBoxPeriod.FormattingEnabled = true;
            this.comboBoxPeriod.ItemHeight = 14;
            this.comboBoxPeriod.Location = new System.Drawing.Point(169, 286);
            this.comboBoxPeriod.Name = "comboBoxPeriod";
            this.comboBoxPeriod.Size = new System.Drawing.Size(38, 20);
            this.comboBoxPeriod.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.comboBoxPeriod.TabIndex = 11;
            // 
            // labelPeriodType
            // 
            this.labelPeriodType.BackgroundStyle.Class = "";
            this.labelPeriodType.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelPeriodType.Location = new System.Drawing.Point(21, 285);
            this.labelPeriodType.Name = "labelPeriodType";
            this.labelPeriodType.Size = new System.Drawing.Size(141, 23);
            this.labelPeriodType.TabIndex = 10;
            this.labelPeriodType.Text = "Période";
            this.labelPeriodType.Text0 = "";
            this.labelPeriodType.TextAlignment = System.Drawing.StringAlignment.Far;
            this.labelPeriodType.TextE = "Période";
            this.labelPeriodType.TextN = "Période";
            // 
            // tabPageSummary
            // 
            this.tabPageSummary.BackColor = System.Drawing.Color.White;
            this.tabPageSummary.Controls.Add(this.buttonPrevious);
            this.tabPageSummary.Controls.Add(this.buttonHelp);
            this.tabPageSummary.Controls.Add(this.employeeCountInput);
            this.tabPageSummary.Controls.Add(this.textBoxStreet);
            this.tabPageSummary.Controls.Add(this.labelStreet);
            this.tabPageSummary.Controls.Add(this.comboBoxCountry);
            this.tabPageSummary.Controls.Add(this.labelCountry);
            this.tabPageSummary.Controls.Add(this.dateTimeDeclaration);
            this.tabPageSummary.Controls.Add(this.labelDeclaration);
            this.tabPageSummary.Controls.Add(this.addressLineTextBox);
            this.tabPageSummary.Controls.Add(this.labelDeclarant);
            this.tabPageSummary.Controls.Add(this.lastNameTextBox);
            this.tabPageSummary.Controls.Add(this.labelCodeText);
            this.tabPageSummary.Controls.Add(this.comboBoxStatus);
            this.tabPageSummary.Controls.Add(this.labelStatus);
            this.tabPageSummary.Controls.Add(this.textBoxAddress);
            this.tabPageSummary.Controls.Add(this.phoneTextBox);
            this.tabPageSummary.Controls.Add(this.labelPhone);
            this.tabPageSummary.Controls.Add(this.faxTextBox);
            this.tabPageSummary.Controls.Add(this.cityTextBox);
            this.tabPageSummary.Controls.Add(this.labelEmail);
            this.tabPageSummary.Controls.Add(this.companyTextBox);
            this.tabPageSummary.Controls.Add(this.labelCity);
            this.tabPageSummary.Controls.Add(this.firstNameTextBox);
            this.tabPageSummary.Controls.Add(this.otherInputB);
            this.tabPageSummary.Controls.Add(this.otherInputA);
            this.tabPageSummary.Controls.Add(this.lastInputB);
            this.tabPageSummary.Controls.Add(this.lastInputA);
            this.tabPageSummary.Controls.Add(this.labelNote);
            this.tabPageSummary.Controls.Add(this.labelCode);
            this.tabPageSummary.Controls.Add(this.labelMoss);
            this.tabPageSummary.Location = new System.Drawing.Point(4, 22);
            this.tabPageSummary.Name = "tabPageSummary";
            this.tabPageSummary.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageSummary.Size = new System.Drawing.Size(670, 444);
            this.tabPageSummary.TabIndex = 2;
            this.tabPageSummary.Text = "Paiement";
            // 
            // buttonPrevious
            // 
            this.buttonPrevious.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonPrevious.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.buttonPrevious.Image = global::Dialogs2.Resources2.tinyclose;
            this.buttonPrevious.Location = new System.Drawing.Point(287, 52);
            this.buttonPrevious.Name = "buttonPrevious";
            this.buttonPrevious.Size = new System.Drawing.Size(20, 20);
            this.buttonPrevious.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.buttonPrevious.TabIndex = 30;
            this.buttonPrevious.TabStop = false;
            this.buttonPrevious.Click += new System.EventHandler(this.ResetOtherInputs);
            // 
            // buttonHelp
            // 
            this.buttonHelp.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonHelp.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.buttonHelp.Image = global::Dialogs2.Resources2.tinyclose;
            this.buttonHelp.Location = new System.Drawing.Point(287, 23);
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.Size = new System.Drawing.Size(20, 20);
            this.buttonHelp.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.buttonHelp.TabIndex = 29;
            this.buttonHelp.TabStop = false;
            this.buttonHelp.Click += new System.EventHandler(this.ResetLastInputs);
            // 
            // employeeCountInput
            // 
            this.employeeCountInput.BackgroundStyle.Class = "DateTimeInputBackground";
            this.employeeCountInput.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.employeeCountInput.ButtonFreeText.Shortcut = DevComponents.DotNetBar.eShortcut.F2;
            this.employeeCountInput.Increment = 0;
            this.employeeCountInput.Location = new System.Drawing.Point(423, 359);
            this.employeeCountInput.MaxValue = 99999;
            this.employeeCountInput.MinValue = 0;
            this.employeeCountInput.Name = "employeeCountInput";
            this.employeeCountInput.Size = new System.Drawing.Size(58, 20);
            this.employeeCountInput.TabIndex = 26;
            // 
            // textBoxStreet
            // 
            this.textBoxStreet.Border.Class = "TextBoxBorder";
            this.textBoxStreet.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.textBoxStreet.Location = new System.Drawing.Point(168, 388);
            this.textBoxStreet.Multiline = true;
            this.textBoxStreet.Name = "textBoxStreet";
            this.textBoxStreet.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textBoxStreet.Size = new System.Drawing.Size(413, 49);
            this.textBoxStreet.TabIndex = 28;
            // 
            // labelStreet
            // 
            this.labelStreet.BackgroundStyle.Class = "";
            this.labelStreet.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelStreet.Location = new System.Drawing.Point(6, 385);
            this.labelStreet.Name = "labelStreet";
            this.labelStreet.Size = new System.Drawing.Size(155, 23);
            this.labelStreet.TabIndex = 27;
            this.labelStreet.Text = "Observations";
            this.labelStreet.Text0 = "";
            this.labelStreet.TextAlignment = System.Drawing.StringAlignment.Far;
            this.labelStreet.TextE = "Observations";
            this.labelStreet.TextN = "Observations";
            // 
            // comboBoxCountry
            // 
            this.comboBoxCountry.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.comboBoxCountry.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.comboBoxCountry.DisplayMember = "Trimestriel";
            this.comboBoxCountry.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.comboBoxCountry.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxCountry.FormattingEnabled = true;
            this.comboBoxCountry.ItemHeight = 14;
            this.comboBoxCountry.Location = new System.Drawing.Point(168, 359);
            this.comboBoxCountry.Name = "comboBoxCountry";
            this.comboBoxCountry.Size = new System.Drawing.Size(249, 20);
            this.comboBoxCountry.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.comboBoxCountry.TabIndex = 25;
            this.comboBoxCountry.SelectedIndexChanged += new System.EventHandler(this.HandleDeclarationTypeChanged);
            // 
            // labelCountry
            // 
            this.labelCountry.BackgroundStyle.Class = "";
            this.labelCountry.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelCountry.Location = new System.Drawing.Point(20, 357);
            this.labelCountry.Name = "labelCountry";
            this.labelCountry.Size = new System.Drawing.Size(141, 23);
            this.labelCountry.TabIndex = 24;
            this.labelCountry.Text = "Canal de paiement";
            this.labelCountry.Text0 = "";
            this.labelCountry.TextAlignment = System.Drawing.StringAlignment.Far;
            this.labelCountry.TextE = "Canal de paiement";
            this.labelCountry.TextN = "Canal de paiement";
            // 
            // dateTimeDeclaration
            // 
            this.dateTimeDeclaration.AutoAdvance = true;
            this.dateTimeDeclaration.BackgroundStyle.Class = "DateTimeInputBackground";
            this.dateTimeDeclaration.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.dateTimeDeclaration.ButtonDropDown.Shortcut = DevComponents.DotNetBar.eShortcut.AltDown;
            this.dateTimeDeclaration.ButtonDropDown.Visible = true;
            this.dateTimeDeclaration.IsPopupCalendarOpen = false;
            this.dateTimeDeclaration.Location = new System.Drawing.Point(168, 331);
            this.dateTimeDeclaration.MonthCalendar.AnnuallyMarkedDates = new System.DateTime[0];
            this.dateTimeDeclaration.MonthCalendar.BackgroundStyle.Class = "";
            this.dateTimeDeclaration.MonthCalendar.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.dateTimeDeclaration.MonthCalendar.ClearButtonVisible = true;
            this.dateTimeDeclaration.MonthCalendar.CommandsBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground2;
            this.dateTimeDeclaration.MonthCalendar.CommandsBackgroundStyle.BackColorGradientAngle = 90;
            this.dateTimeDeclaration.MonthCalendar.CommandsBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
            this.dateTimeDeclaration.MonthCalendar.CommandsBackgroundStyle.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.dateTimeDeclaration.MonthCalendar.CommandsBackgroundStyle.BorderTopColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
            this.dateTimeDeclaration.MonthCalendar.CommandsBackgroundStyle.BorderTopWidth = 1;
            this.dateTimeDeclaration.MonthCalendar.CommandsBackgroundStyle.Class = "";
            this.dateTimeDeclaration.MonthCalendar.CommandsBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.dateTimeDeclaration.MonthCalendar.DisplayMonth = new System.DateTime(2012, 3, 1, 0, 0, 0, 0);
            this.dateTimeDeclaration.MonthCalendar.FirstDayOfWeek = System.DayOfWeek.Monday;
            this.dateTimeDeclaration.MonthCalendar.MarkedDates = new System.DateTime[0];
            this.dateTimeDeclaration.MonthCalendar.MonthlyMarkedDates = new System.DateTime[0];
            this.dateTimeDeclaration.MonthCalendar.NavigationBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.dateTimeDeclaration.MonthCalendar.NavigationBackgroundStyle.BackColorGradientAngle = 90;
            this.dateTimeDeclaration.MonthCalendar.NavigationBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.dateTimeDeclaration.MonthCalendar.NavigationBackgroundStyle.Class = "";
            this.dateTimeDeclaration.MonthCalendar.NavigationBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.dateTimeDeclaration.MonthCalendar.TodayButtonVisible = true;
            this.dateTimeDeclaration.MonthCalendar.WeeklyMarkedDays = new System.DayOfWeek[0];
            this.dateTimeDeclaration.Name = "dateTimeDeclaration";
            this.dateTimeDeclaration.Size = new System.Drawing.Size(86, 20);
            this.dateTimeDeclaration.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.dateTimeDeclaration.TabIndex = 23;
            // 
            // labelDeclaration
            // 
            this.labelDeclaration.BackgroundStyle.Class = "";
            this.labelDeclaration.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelDeclaration.Location = new System.Drawing.Point(21, 329);
            this.labelDeclaration.Name = "labelDeclaration";
            this.labelDeclaration.Size = new System.Drawing.Size(141, 23);
            this.labelDeclaration.TabIndex = 22;
            this.labelDeclaration.Text = "Date";
            this.labelDeclaration.Text0 = "";
            this.labelDeclaration.TextAlignment = System.Drawing.StringAlignment.Far;
            this.labelDeclaration.TextE = "Date";
            this.labelDeclaration.TextN = "Date";
            // 
            // addressLineTextBox
            // 
            this.addressLineTextBox.Border.Class = "TextBoxBorder";
            this.addressLineTextBox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.addressLineTextBox.Location = new System.Drawing.Point(168, 305);
            this.addressLineTextBox.Name = "addressLineTextBox";
            this.addressLineTextBox.Size = new System.Drawing.Size(202, 20);
            this.addressLineTextBox.TabIndex = 21;
            // 
            // labelDeclarant
            // 
            this.labelDeclarant.BackgroundStyle.Class = "";
            this.labelDeclarant.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelDeclarant.Location = new System.Drawing.Point(6, 302);
            this.labelDeclarant.Name = "labelDeclarant";
            this.labelDeclarant.Size = new System.Drawing.Size(155, 23);
            this.labelDeclarant.TabIndex = 20;
            this.labelDeclarant.Text = "N˚chèque / Olymponet";
            this.labelDeclarant.Text0 = "";
            this.labelDeclarant.TextAlignment = System.Drawing.StringAlignment.Far;
            this.labelDeclarant.TextE = "N˚chèque / EZPay";
            this.labelDeclarant.TextN = "N˚chèque / EZPay";
            // 
            // lastNameTextBox
            // 
            this.lastNameTextBox.Border.Class = "TextBoxBorder";
            this.lastNameTextBox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.lastNameTextBox.Location = new System.Drawing.Point(168, 250);
            this.lastNameTextBox.Multiline = true;
            this.lastNameTextBox.Name = "lastNameTextBox";
            this.lastNameTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.lastNameTextBox.Size = new System.Drawing.Size(413, 49);
            this.lastNameTextBox.TabIndex = 19;
            // 
            // labelCodeText
            // 
            this.labelCodeText.BackgroundStyle.Class = "";
            this.labelCodeText.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelCodeText.Location = new System.Drawing.Point(6, 247);
            this.labelCodeText.Name = "labelCodeText";
            this.labelCodeText.Size = new System.Drawing.Size(155, 23);
            this.labelCodeText.TabIndex = 18;
            this.labelCodeText.Text = "Observations du contribuable";
            this.labelCodeText.Text0 = "";
            this.labelCodeText.TextAlignment = System.Drawing.StringAlignment.Far;
            this.labelCodeText.TextE = "Observations du contribuable";
            this.labelCodeText.TextN = "Observations du contribuable";
            // 
            // comboBoxStatus
            // 
            this.comboBoxStatus.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.comboBoxStatus.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.comboBoxStatus.DisplayMember = "Trimestriel";
            this.comboBoxStatus.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.comboBoxStatus.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxStatus.FormattingEnabled = true;
            this.comboBoxStatus.ItemHeight = 14;
            this.comboBoxStatus.Location = new System.Drawing.Point(168, 222);
            this.comboBoxStatus.Name = "comboBoxStatus";
            this.comboBoxStatus.Size = new System.Drawing.Size(98, 20);
            this.comboBoxStatus.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.comboBoxStatus.TabIndex = 17;
            // 
            // labelStatus
            // 
            this.labelStatus.BackgroundStyle.Class = "";
            this.labelStatus.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelStatus.Location = new System.Drawing.Point(20, 221);
            this.labelStatus.Name = "labelStatus";
            this.labelStatus.Size = new System.Drawing.Size(141, 23);
            this.labelStatus.TabIndex = 16;
            this.labelStatus.Text = "Pénalités / Majorations";
            this.labelStatus.Text0 = "";
            this.labelStatus.TextAlignment = System.Drawing.StringAlignment.Far;
            this.labelStatus.TextE = "Pénalités / Majorations";
            this.labelStatus.TextN = "Pénalités / Majorations";
            // 
            // textBoxAddress
            // 
            this.textBoxAddress.Border.Class = "TextBoxBorder";
            this.textBoxAddress.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.textBoxAddress.Location = new System.Drawing.Point(272, 195);
            this.textBoxAddress.Name = "textBoxAddress";
            this.textBoxAddress.Size = new System.Drawing.Size(98, 20);
            this.textBoxAddress.TabIndex = 15;
            // 
            // phoneTextBox
            // 
            this.phoneTextBox.Border.Class = "TextBoxBorder";
            this.phoneTextBox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.phoneTextBox.Location = new System.Drawing.Point(168, 195);
            this.phoneTextBox.Name = "phoneTextBox";
            this.phoneTextBox.Size = new System.Drawing.Size(98, 20);
            this.phoneTextBox.TabIndex = 14;
            // 
            // labelPhone
            // 
            this.labelPhone.BackgroundStyle.Class = "";
            this.labelPhone.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelPhone.Location = new System.Drawing.Point(6, 192);
            this.labelPhone.Name = "labelPhone";
            this.labelPhone.Size = new System.Drawing.Size(155, 23);
            this.labelPhone.TabIndex = 13;
            this.labelPhone.Text = "Prorogation de délai demandée le";
            this.labelPhone.Text0 = "";
            this.labelPhone.TextAlignment = System.Drawing.StringAlignment.Far;
            this.labelPhone.TextE = "Prorogation de délai demandée le";
            this.labelPhone.TextN = "Prorogation de délai demandée le";
            // 
            // faxTextBox
            // 
            this.faxTextBox.Border.Class = "TextBoxBorder";
            this.faxTextBox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.faxTextBox.Location = new System.Drawing.Point(376, 166);
            this.faxTextBox.Name = "faxTextBox";
            this.faxTextBox.Size = new System.Drawing.Size(41, 20);
            this.faxTextBox.TabIndex = 12;
            // 
            // cityTextBox
            // 
            this.cityTextBox.Border.Class = "TextBoxBorder";
            this.cityTextBox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.cityTextBox.Location = new System.Drawing.Point(168, 166);
            this.cityTextBox.Name = "cityTextBox";
            this.cityTextBox.Size = new System.Drawing.Size(202, 20);
            this.cityTextBox.TabIndex = 11;
            // 
            // labelEmail
            // 
            this.labelEmail.BackgroundStyle.Class = "";
            this.labelEmail.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelEmail.Location = new System.Drawing.Point(6, 163);
            this.labelEmail.Name = "labelEmail";
            this.labelEmail.Size = new System.Drawing.Size(155, 23);
            this.labelEmail.TabIndex = 10;
            this.labelEmail.Text = "Dépôt dûe maximum le";
            this.labelEmail.Text0 = "";
            this.labelEmail.TextAlignment = System.Drawing.StringAlignment.Far;
            this.labelEmail.TextE = "Dépôt dûe maximum le";
            this.labelEmail.TextN = "Dépôt dûe maximum le";
            // 
            // companyTextBox
            // 
            this.companyTextBox.Border.Class = "TextBoxBorder";
            this.companyTextBox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.companyTextBox.Location = new System.Drawing.Point(168, 140);
            this.companyTextBox.Name = "companyTextBox";
            this.companyTextBox.Size = new System.Drawing.Size(202, 20);
            this.companyTextBox.TabIndex = 9;
            // 
            // labelCity
            // 
            this.labelCity.BackgroundStyle.Class = "";
            this.labelCity.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelCity.Location = new System.Drawing.Point(6, 137);
            this.labelCity.Name = "labelCity";
            this.labelCity.Size = new System.Drawing.Size(155, 23);
            this.labelCity.TabIndex = 8;
            this.labelCity.Text = "Dépôt souscrit le";
            this.labelCity.Text0 = "";
            this.labelCity.TextAlignment = System.Drawing.StringAlignment.Far;
            this.labelCity.TextE = "Dépôt souscrit le";
            this.labelCity.TextN = "Dépôt souscrit le";
            // 
            // firstNameTextBox
            // 
            this.firstNameTextBox.Border.Class = "TextBoxBorder";
            this.firstNameTextBox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.firstNameTextBox.Location = new System.Drawing.Point(168, 83);
            this.firstNameTextBox.Multiline = true;
            this.firstNameTextBox.Name = "firstNameTextBox";
            this.firstNameTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.firstNameTextBox.Size = new System.Drawing.Size(413, 49);
            this.firstNameTextBox.TabIndex = 7;
            // 
            // otherInputB
            // 
            this.otherInputB.BackgroundStyle.Class = "DateTimeInputBackground";
            this.otherInputB.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.otherInputB.ButtonFreeText.Shortcut = DevComponents.DotNetBar.eShortcut.F2;
            this.otherInputB.Increment = 0;
            this.otherInputB.Location = new System.Drawing.Point(218, 52);
            this.otherInputB.MaxValue = 2999;
            this.otherInputB.MinValue = 0;
            this.otherInputB.Name = "otherInputB";
            this.otherInputB.ShowUpDown = true;
            this.otherInputB.Size = new System.Drawing.Size(58, 20);
            this.otherInputB.TabIndex = 5;
            this.otherInputB.Validated += new System.EventHandler(this.RefreshSecondaryInputs);
            // 
            // otherInputA
            // 
            this.otherInputA.BackgroundStyle.Class = "DateTimeInputBackground";
            this.otherInputA.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.otherInputA.ButtonFreeText.Shortcut = DevComponents.DotNetBar.eShortcut.F2;
            this.otherInputA.Increment = 0;
            this.otherInputA.Location = new System.Drawing.Point(168, 52);
            this.otherInputA.MaxValue = 4;
            this.otherInputA.MinValue = 0;
            this.otherInputA.Name = "otherInputA";
            this.otherInputA.ShowUpDown = true;
            this.otherInputA.Size = new System.Drawing.Size(41, 20);
            this.otherInputA.TabIndex = 4;
            this.otherInputA.Validated += new System.EventHandler(this.RefreshSecondaryInputs);
            // 
            // lastInputB
            // 
            this.lastInputB.BackgroundStyle.Class = "DateTimeInputBackground";
            this.lastInputB.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.lastInputB.ButtonFreeText.Shortcut = DevComponents.DotNetBar.eShortcut.F2;
            this.lastInputB.Increment = 0;
            this.lastInputB.Location = new System.Drawing.Point(218, 23);
            this.lastInputB.MaxValue = 2999;
            this.lastInputB.MinValue = 0;
            this.lastInputB.Name = "lastInputB";
            this.lastInputB.ShowUpDown = true;
            this.lastInputB.Size = new System.Drawing.Size(58, 20);
            this.lastInputB.TabIndex = 2;
            this.lastInputB.Validated += new System.EventHandler(this.RefreshPrimaryInputs);
            // 
            // lastInputA
            // 
            this.lastInputA.BackgroundStyle.Class = "DateTimeInputBackground";
            this.lastInputA.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.lastInputA.ButtonFreeText.Shortcut = DevComponents.DotNetBar.eShortcut.F2;
            this.lastInputA.Increment = 0;
            this.lastInputA.Location = new System.Drawing.Point(168, 23);
            this.lastInputA.MaxValue = 12;
            this.lastInputA.MinValue = 0;
            this.lastInputA.Name = "lastInputA";
            this.lastInputA.ShowUpDown = true;
            this.lastInputA.Size = new System.Drawing.Size(41, 20);
            this.lastInputA.TabIndex = 1;
            this.lastInputA.Validated += new System.EventHandler(this.RefreshPrimaryInputs);
            // 
            // labelNote
            // 
            this.labelNote.BackgroundStyle.Class = "";
            this.labelNote.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelNote.Location = new System.Drawing.Point(20, 51);
            this.labelNote.Name = "labelNote";
            this.labelNote.Size = new System.Drawing.Size(141, 23);
            this.labelNote.TabIndex = 3;
            this.labelNote.Text = "Année";
            this.labelNote.Text0 = "";
            this.labelNote.TextAlignment = System.Drawing.StringAlignment.Far;
            this.labelNote.TextE = "Année";
            this.labelNote.TextN = "Année";
            // 
            // labelCode
            // 
            this.labelCode.BackgroundStyle.Class = "";
            this.labelCode.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelCode.Location = new System.Drawing.Point(20, 22);
            this.labelCode.Name = "labelCode";
            this.labelCode.Size = new System.Drawing.Size(141, 23);
            this.labelCode.TabIndex = 0;
            this.labelCode.Text = "Mois";
            this.labelCode.Text0 = "";
            this.labelCode.TextAlignment = System.Drawing.StringAlignment.Far;
            this.labelCode.TextE = "Mois";
            this.labelCode.TextN = "Mois";
            // 
            // labelMoss
            // 
            this.labelMoss.BackgroundStyle.Class = "";
            this.labelMoss.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelMoss.Location = new System.Drawing.Point(6, 80);
            this.labelMoss.Name = "labelMoss";
            this.labelMoss.Size = new System.Drawing.Size(155, 23);
            this.labelMoss.TabIndex = 6;
            this.labelMoss.Text = "Motif du dépôt";
            this.labelMoss.Text0 = "";
            this.labelMoss.TextAlignment = System.Drawing.StringAlignment.Far;
            this.labelMoss.TextE = "Motif du dépôt";
            this.labelMoss.TextN = "Motif du dépôt";
            // 
            // tabPageOverview
            // 
            this.tabPageOverview.Controls.Add(this.declarationTree2);
            this.tabPageOverview.Location = new System.Drawing.Point(4, 22);
            this.tabPageOverview.Name = "tabPageOverview";
            this.tabPageOverview.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageOverview.Size = new System.Drawing.Size(670, 444);
            this.tabPageOverview.TabIndex = 3;
            this.tabPageOverview.Text = "7033-SD";
            this.tabPageOverview.UseVisualStyleBackColor = true;
            // 
            // declarationTree2
            // 
            this.declarationTree2.AccessibleRole = System.Windows.Forms.AccessibleRole.Outline;
            this.declarationTree2.AllowDrop = true;
            this.declarationTree2.BackColor = System.Drawing.SystemColors.Window;
            this.declarationTree2.BackgroundStyle.Class = "TreeBorderKey";
            this.declarationTree2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.declarationTree2.Columns.Add(this.columnHeaderName);
            this.declarationTree2.Columns.Add(this.columnHeaderCode);
            this.declarationTree2.Columns.Add(this.baseAmountColumn);
            this.declarationTree2.Columns.Add(this.columnHeaderTotal);
            this.declarationTree2.Columns.Add(this.columnHeaderRate);
            this.declarationTree2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.declarationTree2.Location = new System.Drawing.Point(3, 3);
            this.declarationTree2.Name = "declarationTree2";
            this.declarationTree2.NodesConnector = this.nodeConnectorMain;
            this.declarationTree2.NodeStyle = this.styleHeader;
            this.declarationTree2.PathSeparator = ";";
            this.declarationTree2.Size = new System.Drawing.Size(664, 438);
            this.declarationTree2.Styles.Add(this.styleHeader);
            this.declarationTree2.TabIndex = 4;
            this.declarationTree2.Text = "advTree1";
            // 
            // columnHeaderName
            // 
            this.columnHeaderName.Name = "columnHeader2";
            this.columnHeaderName.SortingEnabled = false;
            this.columnHeaderName.Text = "Code";
            this.columnHeaderName.Width.Absolute = 70;
            // 
            // columnHeaderCode
            // 
            this.columnHeaderCode.Name = "columnHeader3";
            this.columnHeaderCode.SortingEnabled = false;
            this.columnHeaderCode.Text = "Libellé";
            this.columnHeaderCode.Width.Absolute = 220;
            // 
            // baseAmountColumn
            // 
            this.baseAmountColumn.Name = "columnHeader4";
            this.baseAmountColumn.Text = "Montant est.";
            this.baseAmountColumn.Width.Absolute = 130;
            // 
            // columnHeaderTotal
            // 
            this.columnHeaderTotal.Name = "columnHeader5";
            this.columnHeaderTotal.Text = "Montant dû";
            this.columnHeaderTotal.Width.Absolute = 130;
            // 
            // columnHeaderRate
            // 
            this.columnHeaderRate.Name = "columnHeader7";
            this.columnHeaderRate.Width.Absolute = 34;
            // 
            // nodeConnectorMain
            // 
            this.nodeConnectorMain.LineColor = System.Drawing.SystemColors.ControlText;
            // 
            // styleHeader
            // 
            this.styleHeader.Class = "";
            this.styleHeader.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.styleHeader.Name = "styleHeader";
            this.styleHeader.TextColor = System.Drawing.SystemColors.ControlText;
            // 
            // tabPageAnnexes
            // 
            this.tabPageAnnexes.Controls.Add(this.declarationTree);
            this.tabPageAnnexes.Location = new System.Drawing.Point(4, 22);
            this.tabPageAnnexes.Name = "tabPageAnnexes";
            this.tabPageAnnexes.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageAnnexes.Size = new System.Drawing.Size(670, 444);
            this.tabPageAnnexes.TabIndex = 4;
            this.tabPageAnnexes.Text = "7034";
            this.tabPageAnnexes.UseVisualStyleBackColor = true;
            // 
            // declarationTree
            // 
            this.declarationTree.AccessibleRole = System.Windows.Forms.AccessibleRole.Outline;
            this.declarationTree.AllowDrop = true;
            this.declarationTree.BackColor = System.Drawing.SystemColors.Window;
            this.declarationTree.BackgroundStyle.Class = "TreeBorderKey";
            this.declarationTree.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.declarationTree.Columns.Add(this.columnHeaderCount);
            this.declarationTree.Columns.Add(this.columnHeaderPercent);
            this.declarationTree.Columns.Add(this.amountColumn);
            this.declarationTree.Columns.Add(this.columnHeaderDate);
            this.declarationTree.Columns.Add(this.columnHeaderStatus);
            this.declarationTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.declarationTree.Location = new System.Drawing.Point(3, 3);
            this.declarationTree.Name = "declarationTree";
            this.declarationTree.NodesConnector = this.nodeConnectorSub;
            this.declarationTree.NodeStyle = this.styleCell;
            this.declarationTree.PathSeparator = ";";
            this.declarationTree.Size = new System.Drawing.Size(664, 438);
            this.declarationTree.Styles.Add(this.styleCell);
            this.declarationTree.TabIndex = 5;
            this.declarationTree.Text = "advTree2";
            // 
            // columnHeaderCount
            // 
            this.columnHeaderCount.Name = "columnHeader1";
            this.columnHeaderCount.SortingEnabled = false;
            this.columnHeaderCount.Text = "NumLigne";
            this.columnHeaderCount.Width.Absolute = 90;
            // 
            // columnHeaderPercent
            // 
            this.columnHeaderPercent.Name = "columnHeader3";
            this.columnHeaderPercent.SortingEnabled = false;
            this.columnHeaderPercent.Text = "Libellé";
            this.columnHeaderPercent.Width.Absolute = 220;
            // 
            // amountColumn
            // 
            this.amountColumn.Name = "columnHeader4";
            this.amountColumn.Text = "Déclaré";
            this.amountColumn.Width.Absolute = 130;
            // 
            // columnHeaderDate
            // 
            this.columnHeaderDate.Name = "columnHeader5";
            this.columnHeaderDate.Text = "Vérifié";
            this.columnHeaderDate.Width.Absolute = 130;
            // 
            // columnHeaderStatus
            // 
            this.columnHeaderStatus.Name = "columnHeader6";
            this.columnHeaderStatus.Width.Absolute = 34;
            // 
            // nodeConnectorSub
            // 
            this.nodeConnectorSub.LineColor = System.Drawing.SystemColors.ControlText;
            // 
            // styleCell
            // 
            this.styleCell.Class = "";
            this.styleCell.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.styleCell.Name = "styleCell";
            this.styleCell.TextColor = System.Drawing.SystemColors.ControlText;
            // 
            // tabPageOptions
            // 
            this.tabPageOptions.BackColor = System.Drawing.Color.White;
            this.tabPageOptions.Controls.Add(this.buttonDelete);
            this.tabPageOptions.Controls.Add(this.checkBoxShowAll);
            this.tabPageOptions.Controls.Add(this.buttonPrint);
            this.tabPageOptions.Controls.Add(this.buttonExport);
            this.tabPageOptions.Controls.Add(this.buttonValidate);
            this.tabPageOptions.Controls.Add(this.buttonClose);
            this.tabPageOptions.Controls.Add(this.buttonSave);
            this.tabPageOptions.Location = new System.Drawing.Point(4, 22);
            this.tabPageOptions.Name = "tabPageOptions";
            this.tabPageOptions.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageOptions.Size = new System.Drawing.Size(670, 444);
            this.tabPageOptions.TabIndex = 5;
            this.tabPageOptions.Text = "Lettre rouge";
            // 
            // buttonDelete
            // 
            this.buttonDelete.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonDelete.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.buttonDelete.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.buttonDelete.Location = new System.Drawing.Point(431, 94);
            this.buttonDelete.Name = "buttonDelete";
            this.buttonDelete.Size = new System.Drawing.Size(80, 40);
            this.buttonDelete.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.buttonDelete.TabIndex = 3;
            this.buttonDelete.Text = "35 jours";
            this.buttonDelete.Visible = false;
            this.buttonDelete.Click += new System.EventHandler(this.OnSubmitClick);
            // 
            // checkBoxShowAll
            // 
            this.checkBoxShowAll.AutoSize = true;
            this.checkBoxShowAll.Location = new System.Drawing.Point(8, 6);
            this.checkBoxShowAll.Name = "checkBoxShowAll";
            this.checkBoxShowAll.Size = new System.Drawing.Size(94, 17);
            this.checkBoxShowAll.TabIndex = 5;
            this.checkBoxShowAll.Text = "checkBox1111";
            this.checkBoxShowAll.UseVisualStyleBackColor = true;
            this.checkBoxShowAll.Visible = false;
            // 
            // buttonPrint
            // 
            this.buttonPrint.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonPrint.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.buttonPrint.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.buttonPrint.Location = new System.Drawing.Point(149, 205);
            this.buttonPrint.Name = "buttonPrint";
            this.buttonPrint.Size = new System.Drawing.Size(362, 40);
            this.buttonPrint.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.buttonPrint.TabIndex = 5;
            this.buttonPrint.Text = "Fichier client ENTRANT avec montant déclaré par le client en fonction du mode de p" +
    "aiement et différent du FICHIER 7034 non paiement";
            this.buttonPrint.Click += new System.EventHandler(this.HandleGenerateBookingClick);
            // 
            // buttonExport
            // 
            this.buttonExport.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonExport.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.buttonExport.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.buttonExport.Location = new System.Drawing.Point(149, 150);
            this.buttonExport.Name = "buttonExport";
            this.buttonExport.Size = new System.Drawing.Size(362, 40);
            this.buttonExport.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.buttonExport.TabIndex = 4;
            this.buttonExport.Text = "Fichier client avec prélèvement et différent du FICHIER 7034 Paiement";
            this.buttonExport.Click += new System.EventHandler(this.HandleSubmitClick);
            // 
            // buttonValidate
            // 
            this.buttonValidate.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonValidate.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.buttonValidate.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.buttonValidate.Location = new System.Drawing.Point(340, 94);
            this.buttonValidate.Name = "buttonValidate";
            this.buttonValidate.Size = new System.Drawing.Size(171, 40);
            this.buttonValidate.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.buttonValidate.TabIndex = 2;
            this.buttonValidate.Text = "FICHIER 7034 Paiement";
            this.buttonValidate.Click += new System.EventHandler(this.OnFormActionClick);
            // 
            // buttonClose
            // 
            this.buttonClose.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonClose.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.buttonClose.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.buttonClose.Location = new System.Drawing.Point(149, 94);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(171, 40);
            this.buttonClose.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.buttonClose.TabIndex = 1;
            this.buttonClose.Text = "FICHIER 7034 Non paiement";
            this.buttonClose.Click += new System.EventHandler(this.PrintTvaReport);
            // 
            // buttonSave
            // 
            this.buttonSave.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonSave.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.buttonSave.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.buttonSave.Location = new System.Drawing.Point(149, 38);
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Size = new System.Drawing.Size(362, 40);
            this.buttonSave.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.buttonSave.TabIndex = 0;
            this.buttonSave.Text = "Créer le fichier pour la prochaine démarche AGDI avec le montant trouvé";
            this.buttonSave.Click += new System.EventHandler(this.PrintTvaDeclaration);
            // 
            // buttonBlue
            // 
            this.buttonBlue.Controls.Add(this.buttonPro1);
            this.buttonBlue.Controls.Add(this.buttonPro2);
            this.buttonBlue.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.buttonBlue.Location = new System.Drawing.Point(0, 470);
            this.buttonBlue.MaximumSize = new System.Drawing.Size(0, 0);
            this.buttonBlue.MinimumSize = new System.Drawing.Size(0, 0);
            this.buttonBlue.Name = "buttonBlue";
            this.buttonBlue.PrefUserName = null;
            this.buttonBlue.Size = new System.Drawing.Size(678, 58);
            this.buttonBlue.TabIndex = 3;
            // 
            // buttonPro1
            // 
            this.buttonPro1.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonPro1.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonPro1.Image = global::Dialogs2.Resources2.saveclose32;
            this.buttonPro1.Location = new System.Drawing.Point(542, 5);
            this.buttonPro1.Name = "buttonPro1";
            this.buttonPro1.Size = new System.Drawing.Size(120, 48);
            this.buttonPro1.SubItemsExpandWidth = 16;
            this.buttonPro1.TabIndex = 4;
            this.buttonPro1.Text = "Démarrer la génération";
            this.buttonPro1.TextE = "Démarrer la génération";
            this.buttonPro1.TextN = "Démarrer la génération";
            this.buttonPro1.Click += new System.EventHandler(this.OnSaveClick);
            // 
            // buttonPro2
            // 
            this.buttonPro2.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonPro2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonPro2.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonPro2.Image = global::Dialogs2.Resources2.cancelclose32;
            this.buttonPro2.Location = new System.Drawing.Point(409, 5);
            this.buttonPro2.Name = "buttonPro2";
            this.buttonPro2.Size = new System.Drawing.Size(120, 48);
            this.buttonPro2.SubItemsExpandWidth = 16;
            this.buttonPro2.TabIndex = 3;
            this.buttonPro2.Text = "Fermer sans enregistrer";
            this.buttonPro2.TextE = "[Esc]";
            this.buttonPro2.TextN = "Fermer sans enregistrer";
            this.buttonPro2.Click += new System.EventHandler(this.OnCancelClick);
            // 
            // AccoutingTvaDeclForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(678, 528);
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.buttonBlue);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$Icon")));
            this.Name = "AccoutingTvaDeclForm";
            this.Text = "Déclaration CA3";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnFormClosing);
            this.Load += new System.EventHandler(this.OnFormLoad);
            this.Resize += new System.EventHandler(this.RepositionButtons);
            this.tabControl.ResumeLayout(false);
            this.tabPageMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dateTimeStart)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.deductibleInputA)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.deductibleInputB)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.creditInputB)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.creditInputA)).EndInit();
            this.tabPageDetail.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dateTimeEnd)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.firstAmount)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.netInputA)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinPeriodD)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.periodNumber)).EndInit();
            this.tabPageSummary.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.employeeCountInput)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dateTimeDeclaration)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.otherInputB)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.otherInputA)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lastInputB)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lastInputA)).EndInit();
            this.tabPageOverview.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.declarationTree2)).EndInit();
            this.tabPageAnnexes.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.declarationTree)).EndInit();
            this.tabPageOptions.ResumeLayout(false);
            this.tabPageOptions.PerformLayout();
            this.buttonBlue.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private _BaseClasses.TabControlClassic tabControl;
        private System.Windows.Forms.TabPage tabPageMain;
        private System.Windows.Forms.TabPage tabPageDetail;
        private _BaseClasses.TorlevikLabelX labelStart;
        private _BaseClasses.TorlevikLabelX labelEnd;
        private _BaseClasses.TorlevikLabelX labelTvaNumber;
        private _BaseClasses.BindableCheckBox checkBoxMoss;
        private _BaseClasses.BindableCheckBox checkBoxDraft;
        private _BaseClasses.BindableCheckBox checkBoxSigned;
        private _BaseClasses.TorlevikLabelX labelPeriod;
        private _BaseClasses.TorlevikLabelX labelLegislation;
        private _BaseClasses.BindableComboBox comboBoxRegime;
        private Dialogs2.BlankZeroIntegerInput deductibleInputA;
        private Dialogs2.BlankZeroIntegerInput deductibleInputB;
        private Dialogs2.BlankZeroIntegerInput creditInputB;
        private Dialogs2.BlankZeroIntegerInput creditInputA;
        private _BaseClasses.BindableDateTimeBox dateTimeStart;
        private _BaseClasses.BindableTextBoxMail emailTextBox;
        private _BaseClasses.TorlevikLabelX labelOptions;
        private _BaseClasses.BindableCheckBox checkBoxOptionA;
        private _BaseClasses.TorlevikLabelX labelAmountA;
        private _BaseClasses.TorlevikLabelX labelAmountB;
        private _BaseClasses.BindableComboBox comboBoxPeriod;
        private _BaseClasses.TorlevikLabelX labelPeriodType;
        private DevComponents.DotNetBar.ButtonX buttonRefresh;
        private DevComponents.DotNetBar.ButtonX buttonReset;
        private DevComponents.DotNetBar.ButtonX buttonCancel;
        private DevComponents.DotNetBar.ButtonX buttonNext;
        private _BaseClasses.BindableTextBox codeTextBox;
        private _BaseClasses.TorlevikLabelX labelReference;
        private _BaseClasses.BindableCheckBox checkBoxOptionB;
        private _BaseClasses.BindableDateTimeBox dateTimeEnd;
        private Dialogs2.BlankZeroIntegerInput firstAmount;
        private Dialogs2.BlankZeroIntegerInput netInputA;
        private Dialogs2.BlankZeroIntegerInput spinPeriodD;
        private Dialogs2.BlankZeroIntegerInput periodNumber;
        private System.Windows.Forms.TabPage tabPageSummary;
        private DevComponents.DotNetBar.ButtonX buttonPrevious;
        private DevComponents.DotNetBar.ButtonX buttonHelp;
        private _BaseClasses.BindableIntegerInput employeeCountInput;
        private _BaseClasses.BindableTextBox textBoxStreet;
        private _BaseClasses.TorlevikLabelX labelStreet;
        private _BaseClasses.BindableComboBox comboBoxCountry;
        private _BaseClasses.TorlevikLabelX labelCountry;
        private _BaseClasses.BindableDateTimeBox dateTimeDeclaration;
        private _BaseClasses.TorlevikLabelX labelDeclaration;
        private _BaseClasses.BindableTextBox addressLineTextBox;
        private _BaseClasses.TorlevikLabelX labelDeclarant;
        private _BaseClasses.BindableTextBox lastNameTextBox;
        private _BaseClasses.TorlevikLabelX labelCodeText;
        private _BaseClasses.BindableComboBox comboBoxStatus;
        private _BaseClasses.TorlevikLabelX labelStatus;
        private _BaseClasses.BindableTextBox textBoxAddress;
        private _BaseClasses.BindableTextBox phoneTextBox;
        private _BaseClasses.TorlevikLabelX labelPhone;
        private _BaseClasses.BindableTextBox faxTextBox;
        private _BaseClasses.BindableTextBox cityTextBox;
        private _BaseClasses.TorlevikLabelX labelEmail;
        private _BaseClasses.BindableTextBox companyTextBox;
        private _BaseClasses.TorlevikLabelX labelCity;
        private _BaseClasses.BindableTextBox firstNameTextBox;
        private Dialogs2.BlankZeroIntegerInput otherInputB;
        private Dialogs2.BlankZeroIntegerInput otherInputA;
        private Dialogs2.BlankZeroIntegerInput lastInputB;
        private Dialogs2.BlankZeroIntegerInput lastInputA;
        private _BaseClasses.TorlevikLabelX labelNote;
        private _BaseClasses.TorlevikLabelX labelCode;
        private _BaseClasses.TorlevikLabelX labelMoss;
        private System.Windows.Forms.TabPage tabPageOverview;
        private System.Windows.Forms.TabPage tabPageAnnexes;
        private System.Windows.Forms.TabPage tabPageOptions;
        private BoutonsPro.BleuPro buttonBlue;
        private BoutonsPro.ButtonXPro buttonPro1;
        private BoutonsPro.ButtonXPro buttonPro2;
        private DevComponents.AdvTree.AdvTree declarationTree;
        private DevComponents.DotNetBar.ButtonX buttonSave;
        private DevComponents.DotNetBar.ButtonX buttonPrint;
        private DevComponents.DotNetBar.ButtonX buttonExport;
        private DevComponents.DotNetBar.ButtonX buttonValidate;
        private DevComponents.DotNetBar.ButtonX buttonClose;
        private DevComponents.AdvTree.ColumnHeader columnHeaderCode;
        private DevComponents.AdvTree.ColumnHeader baseAmountColumn;
        private DevComponents.AdvTree.ColumnHeader columnHeaderTotal;
        private DevComponents.AdvTree.ColumnHeader columnHeaderRate;
        private DevComponents.AdvTree.AdvTree declarationTree2;
        private DevComponents.AdvTree.ColumnHeader columnHeaderName;
        private DevComponents.AdvTree.NodeConnector nodeConnectorMain;
        private DevComponents.DotNetBar.ElementStyle styleHeader;
        private DevComponents.AdvTree.ColumnHeader columnHeaderCount;
        private DevComponents.AdvTree.ColumnHeader columnHeaderPercent;
        private DevComponents.AdvTree.ColumnHeader amountColumn;
        private DevComponents.AdvTree.ColumnHeader columnHeaderDate;
        private DevComponents.AdvTree.ColumnHeader columnHeaderStatus;
        private DevComponents.AdvTree.NodeConnector nodeConnectorSub;
        private DevComponents.DotNetBar.ElementStyle styleCell;
        private DevComponents.DotNetBar.ButtonX buttonDelete;
        private System.Windows.Forms.CheckBox checkBoxShowAll;
    }
}
