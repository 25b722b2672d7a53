using RennoRio._BaseClasses;
using RennoRio.BoutonsPro;
using DevComponents.DotNetBar.Controls;
using DevComponents.Editors.DateTimeAdv;


namespace RennoRio.Forms.Accounting
{
    public partial class AccountingBankDomicilForm : RennoRio._BaseClasses.BaseForm, RennoRio.Interfaces.IEditMenuNew, RennoRio.Interfaces.IEditMenuDelete, RennoRio.Interfaces.IEditMenuNewDuplicateDelete, RennoRio.Interfaces.IPrintableForm, RennoRio.Interfaces.IStandardPrintableForm
    {
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AccountingBankDomicilForm));
            this.configButton = new RennoRio.BoutonsPro.BleuPro();
            this.confirmButton = new RennoRio.BoutonsPro.ButtonXPro();
            this.browseItem = new RennoRio.BoutonsPro.ButtonItemPro();
            this.linkedPiecesItem = new RennoRio.BoutonsPro.ButtonItemPro();
            this.secondaryButton = new RennoRio.BoutonsPro.ButtonXPro();
            this.editButton = new RennoRio.BoutonsPro.ButtonXPro();
            this.printItem = new RennoRio.BoutonsPro.ButtonItemPro();
            this.exportItem = new RennoRio.BoutonsPro.ButtonItemPro();
            this.naviguer = new RennoRio.BoutonsPro.ButtonXPro();
            this.firstActionItem = new RennoRio.BoutonsPro.ButtonItemPro();
            this.secondActionItem = new RennoRio.BoutonsPro.ButtonItemPro();
            this.thirdActionItem = new RennoRio.BoutonsPro.ButtonItemPro();
            this.fourthActionItem = new RennoRio.BoutonsPro.ButtonItemPro();
            this.newDuplicateDeleteButton = new RennoRio.BoutonsPro.ButtonXPro();
            this.fifthActionItem = new RennoRio.BoutonsPro.ButtonItemPro();
            this.openPiecesItem = new RennoRio.BoutonsPro.ButtonItemPro();
            this.bankComboBox = new RennoRio._BaseClasses.BindableComboBox();
            this.captionLabel = new RennoRio._BaseClasses.TorlevikLabelX();
            this.startDateBox = new RennoRio._BaseClasses.BindableDateTimeBox();
            this.endDateBox = new RennoRio._BaseClasses.BindableDateTimeBox();
            this.startDateLabel = new RennoRio._BaseClasses.TorlevikLabelX();
            this.endDateLabel = new RennoRio._BaseClasses.TorlevikLabelX();
            this.codeTextBox = new RennoRio._BaseClasses.BindableTextBox();
            this.statusLabel = new RennoRio._BaseClasses.TorlevikLabelX();
            this.amountBox = new RennoRio._BaseClasses.BindableDoubleInput();
            this.addressBox = new RennoRio._BaseClasses.BindableTextBox();
            this.addressLabel = new RennoRio._BaseClasses.TorlevikLabelX();
            this.bankNameTextBox = new RennoRio._BaseClasses.BindableTextBox();
            this.ibanTextBox = new RennoRio._BaseClasses.BindableTextBox();
            this.bbanTextBox = new RennoRio._BaseClasses.BindableTextBox();
            this.postalCodeLabel = new RennoRio._BaseClasses.TorlevikLabelX();
            this.bankCodeBox = new RennoRio._BaseClasses.BindableTextBox();
            this.bankCodeLabel = new RennoRio._BaseClasses.TorlevikLabelX();
            this.accountMaskedTextBox = new RennoRio._BaseClasses.BindableMaskedTextBox();
            this.activeCheckBox = new RennoRio._BaseClasses.BindableCheckBox();
            this.domicileComboBox = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.maskedBoxLabel = new RennoRio._BaseClasses.TorlevikLabelX();
            this.dateLabel = new RennoRio._BaseClasses.TorlevikLabelX();
            this.dateBox = new RennoRio._BaseClasses.BindableDateTimeBox();
            this.bicMaskedBox = new RennoRio._BaseClasses.BindableMaskedTextBox();
            this.extraTextBox = new RennoRio._BaseClasses.BindableTextBox();
            this.languageComboBox = new RennoRio._BaseClasses.BindableComboBoxLangue();
            this.configButton.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.startDateBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.endDateBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.amountBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dateBox)).BeginInit();
            this.SuspendLayout();
            // configButton
            this.configButton.Controls.Add(this.confirmButton);
            this.configButton.Controls.Add(this.secondaryButton);
            this.configButton.Controls.Add(this.editButton);
            this.configButton.Controls.Add(this.naviguer);
            this.configButton.Controls.Add(this.newDuplicateDeleteButton);
            this.configButton.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.configButton.Location = new System.Drawing.Point(0, 356);
            this.configButton.MaximumSize = new System.Drawing.Size(0, 0);
            this.configButton.MinimumSize = new System.Drawing.Size(0, 0);
            this.configButton.Name = "SB";
            this.configButton.PrefUserName = null;
            this.configButton.Size = new System.Drawing.Size(754, 58);
            this.configButton.TabIndex = 4;
            // confirmButton
            this.confirmButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.confirmButton.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.confirmButton.Image = ((System.Drawing.Image)(global::Dialogs2.Resources2.saveclose32));
            this.confirmButton.Location = new System.Drawing.Point(600, 6);
            this.confirmButton.Name = "BValider";
            this.confirmButton.Size = new System.Drawing.Size(120, 48);
            this.confirmButton.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.browseItem,
            this.linkedPiecesItem});
            this.confirmButton.SubItemsExpandWidth = 16;
            this.confirmButton.TabIndex = 4;
            this.confirmButton.Text = "OK";
            this.confirmButton.TextE = "OK";
            this.confirmButton.TextN = "OK";
            // browseItem
            this.browseItem.GlobalItem = false;
            this.browseItem.Image = ((System.Drawing.Image)(global::Dialogs2.Resources2.saveclose16));
            this.browseItem.Image32 = global::Dialogs2.Resources2.saveclose32;
            this.browseItem.Name = "btnSave";
            this.browseItem.Text = "OK";
            this.browseItem.TextE = "OK";
            this.browseItem.TextN = "OK";
            this.browseItem.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.OnSaveAndCloseClick);
            // linkedPiecesItem
            this.linkedPiecesItem.GlobalItem = false;
            this.linkedPiecesItem.Image = ((System.Drawing.Image)(global::Dialogs2.Resources2.saveonly16));
            this.linkedPiecesItem.Image32 = global::Dialogs2.Resources2.saveonly32;
            this.linkedPiecesItem.Name = "btnSaveOnly";
            this.linkedPiecesItem.Text = "Enregistrer";
            this.linkedPiecesItem.TextE = "Enregistrer";
            this.linkedPiecesItem.TextN = "Enregistrer";
            this.linkedPiecesItem.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.OnSaveClick);
            // secondaryButton
            this.secondaryButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.secondaryButton.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.secondaryButton.Image = ((System.Drawing.Image)(global::Dialogs2.Resources2.cancelclose32));
            this.secondaryButton.Location = new System.Drawing.Point(465, 6);
            this.secondaryButton.Name = "btnCancel";
            this.secondaryButton.Size = new System.Drawing.Size(120, 48);
            this.secondaryButton.SubItemsExpandWidth = 16;
            this.secondaryButton.TabIndex = 3;
            this.secondaryButton.Text = "Annuler";
            this.secondaryButton.TextE = "Cancel";
            this.secondaryButton.TextN = "Abbrechen";
            this.secondaryButton.Click += new System.EventHandler(this.OnCloseClick);
            // editButton
            this.editButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.editButton.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.editButton.Image = ((System.Drawing.Image)(global::Dialogs2.Resources2.save32));
            this.editButton.Location = new System.Drawing.Point(318, 6);
            this.editButton.Name = "btnAccepter";
            this.editButton.Size = new System.Drawing.Size(120, 48);
            this.editButton.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.printItem,
            this.exportItem});
            this.editButton.SubItemsExpandWidth = 16;
            this.editButton.TabIndex = 2;
            this.editButton.Text = "Actions";
            this.editButton.TextE = "Actions";
            this.editButton.TextN = "Actions";
            // printItem
            this.printItem.GlobalItem = false;
            this.printItem.Image = ((System.Drawing.Image)(global::Dialogs2.Resources2.save16));
            this.printItem.Image32 = global::Dialogs2.Resources2.save32;
            this.printItem.Name = "btnSaveAs";
            this.printItem.Text = "Actions";
            this.printItem.TextE = "Actions";
            this.printItem.TextN = "Actions";
            this.printItem.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.OnExportClick);
            // exportItem
            this.exportItem.GlobalItem = false;
            this.exportItem.Image = ((System.Drawing.Image)(global::Dialogs2.Resources2.isabelGo16));
            this.exportItem.Image32 = global::Dialogs2.Resources2.isabelGo32;
            this.exportItem.Name = "btnSendEmail";
            this.exportItem.Text = "Envoyer par Email";
            this.exportItem.TextE = "Envoyer par Email";
            this.exportItem.TextN = "Envoyer par Email";
            this.exportItem.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.HandleUploadClick);
            // naviguer
            this.naviguer.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.naviguer.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.naviguer.Image = ((System.Drawing.Image)(global::Dialogs2.Resources2.go_top32));
            this.naviguer.Location = new System.Drawing.Point(178, 6);
            this.naviguer.Name = "naviguer";
            this.naviguer.Naviguer = true;
            this.naviguer.Size = new System.Drawing.Size(120, 48);
            this.naviguer.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.firstActionItem,
            this.secondActionItem,
            this.thirdActionItem,
            this.fourthActionItem});
            this.naviguer.SubItemsExpandWidth = 16;
            this.naviguer.TabIndex = 1;
            this.naviguer.Text = "Naviguer";
            this.naviguer.TextE = "Naviguer";
            this.naviguer.TextN = "Naviguer";
            // firstActionItem
            this.firstActionItem.GlobalItem = false;
            this.firstActionItem.Image = ((System.Drawing.Image)(global::Dialogs2.Resources2.go_top16));
            this.firstActionItem.Image32 = global::Dialogs2.Resources2.go_top32;
            this.firstActionItem.Name = "btnNaviguerFirst";
            this.firstActionItem.Text = "Naviguer";
            this.firstActionItem.TextE = "Naviguer";
            this.firstActionItem.TextN = "Naviguer";
            this.firstActionItem.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.MoveFirst);
            // secondActionItem
            this.secondActionItem.GlobalItem = false;
            this.secondActionItem.Image = ((System.Drawing.Image)(global::Dialogs2.Resources2.go_prev16));
            this.secondActionItem.Image32 = global::Dialogs2.Resources2.go_prev32;
            this.secondActionItem.Name = "btnNaviguerPrev";
            this.secondActionItem.Text = "Précédent";
            this.secondActionItem.TextE = "Précédent";
            this.secondActionItem.TextN = "Précédent";
            this.secondActionItem.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.MovePrevious);
            // thirdActionItem
            this.thirdActionItem.GlobalItem = false;
            this.thirdActionItem.Image = ((System.Drawing.Image)(global::Dialogs2.Resources2.go_next16));
            this.thirdActionItem.Image32 = global::Dialogs2.Resources2.go_next32;
            this.thirdActionItem.Name = "btnNaviguerNext";
            this.thirdActionItem.Text = "Suivant";
            this.thirdActionItem.TextE = "Suivant";
            this.thirdActionItem.TextN = "Suivant";
            this.thirdActionItem.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.MoveNext);
            // fourthActionItem
            this.fourthActionItem.GlobalItem = false;
            this.fourthActionItem.Image = ((System.Drawing.Image)(global::Dialogs2.Resources2.go_bottom16));
            this.fourthActionItem.Image32 = global::Dialogs2.Resources2.go_bottom32;
            this.fourthActionItem.Name = "btnNaviguerLast";
            this.fourthActionItem.Text = "Naviguer";
            this.fourthActionItem.TextE = "Naviguer";
            this.fourthActionItem.TextN = "Naviguer";
            this.fourthActionItem.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.MoveLast);
            // newDuplicateDeleteButton
            this.newDuplicateDeleteButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.newDuplicateDeleteButton.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.newDuplicateDeleteButton.Image = ((System.Drawing.Image)(global::Dialogs2.Resources2.browser));
            this.newDuplicateDeleteButton.Location = new System.Drawing.Point(34, 6);
            this.newDuplicateDeleteButton.Name = "btnNaviguer";
            this.newDuplicateDeleteButton.Size = new System.Drawing.Size(120, 48);
            this.newDuplicateDeleteButton.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.fifthActionItem,
            this.openPiecesItem});
            this.newDuplicateDeleteButton.SubItemsExpandWidth = 16;
            this.newDuplicateDeleteButton.TabIndex = 0;
            this.newDuplicateDeleteButton.Text = "Imprimer";
            this.newDuplicateDeleteButton.TextE = "Print";
            this.newDuplicateDeleteButton.TextN = "Drucken";
            // fifthActionItem
            this.fifthActionItem.GlobalItem = false;
            this.fifthActionItem.Image = ((System.Drawing.Image)(global::Dialogs2.Resources2.browser16));
            this.fifthActionItem.Image32 = global::Dialogs2.Resources2.browser;
            this.fifthActionItem.Name = "btnNavigueHtml";
            this.fifthActionItem.Text = "Imprimer";
            this.fifthActionItem.TextE = "Print";
            this.fifthActionItem.TextN = "Drucken";
            this.fifthActionItem.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.ShowBrowseDialog);
            // openPiecesItem
            this.openPiecesItem.GlobalItem = false;
            this.openPiecesItem.Image = ((System.Drawing.Image)(global::Dialogs2.Resources2.piecesliees16));
            this.openPiecesItem.Image32 = global::Dialogs2.Resources2.piecesliees32;
            this.openPiecesItem.Name = "btnPdf";
            this.openPiecesItem.Text = "Imprimer au format PDF";
            this.openPiecesItem.TextE = "Print as PDF";
            this.openPiecesItem.TextN = "Drucken in PDF-Format";
            this.openPiecesItem.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.OpenLinkedPieces);
            // bankComboBox
            this.bankComboBox.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.bankComboBox.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.bankComboBox.DisplayMember = "Text";
            this.bankComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.bankComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.bankComboBox.FormattingEnabled = true;
            this.bankComboBox.ItemHeight = 14;
            this.bankComboBox.Location = new System.Drawing.Point(115, 92);
            this.bankComboBox.Name = "BComboLangue";
            this.bankComboBox.Size = new System.Drawing.Size(253, 20);
            this.bankComboBox.Source = "cbCategorie";
            this.bankComboBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.bankComboBox.TabIndex = 7;
            // captionLabel
            this.captionLabel.BackgroundStyle.Class = "";
            this.captionLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.captionLabel.Location = new System.Drawing.Point(0, 22);
            this.captionLabel.Name = "mercatorLabelX6";
            this.captionLabel.Size = new System.Drawing.Size(105, 23);
            this.captionLabel.TabIndex = 0;
            this.captionLabel.Text = "Code :";
            this.captionLabel.Text0 = "";
            this.captionLabel.TextAlignment = System.Drawing.StringAlignment.Far;
            this.captionLabel.TextE = "Code :";
            this.captionLabel.TextN = "Code :";
            // startDateBox
            this.startDateBox.AutoAdvance = true;
            this.startDateBox.BackgroundStyle.Class = "DateTimeInputBackground";
            this.startDateBox.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.startDateBox.ButtonDropDown.Shortcut = DevComponents.DotNetBar.eShortcut.AltDown;
            this.startDateBox.ButtonDropDown.Visible = true;
            this.startDateBox.IsPopupCalendarOpen = false;
            this.startDateBox.Location = new System.Drawing.Point(115, 25);
            this.startDateBox.MonthCalendar.AnnuallyMarkedDates = new System.DateTime[0];
            this.startDateBox.MonthCalendar.BackgroundStyle.Class = "";
            this.startDateBox.MonthCalendar.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.startDateBox.MonthCalendar.CommandsBackgroundStyle.Class = "";
            this.startDateBox.MonthCalendar.CommandsBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.startDateBox.MonthCalendar.DisplayMonth = new System.DateTime(2012, 5, 1, 0, 0, 0, 0);
            this.startDateBox.MonthCalendar.FirstDayOfWeek = System.DayOfWeek.Monday;
            this.startDateBox.MonthCalendar.MarkedDates = new System.DateTime[0];
            this.startDateBox.MonthCalendar.MonthlyMarkedDates = new System.DateTime[0];
            this.startDateBox.MonthCalendar.NavigationBackgroundStyle.Class = "";
            this.startDateBox.MonthCalendar.NavigationBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.startDateBox.MonthCalendar.WeeklyMarkedDays = new System.DayOfWeek[0];
            this.startDateBox.Name = "bindableDateTimeBox1";
            this.startDateBox.Size = new System.Drawing.Size(88, 20);
            this.startDateBox.Source = "periode.electronicDate";
            this.startDateBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.startDateBox.TabIndex = 1;
            // endDateBox
            this.endDateBox.AutoAdvance = true;
            this.endDateBox.BackgroundStyle.Class = "DateTimeInputBackground";
            this.endDateBox.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.endDateBox.ButtonDropDown.Shortcut = DevComponents.DotNetBar.eShortcut.AltDown;
            this.endDateBox.ButtonDropDown.Visible = true;
            this.endDateBox.IsPopupCalendarOpen = false;
            this.endDateBox.Location = new System.Drawing.Point(115, 54);
            this.endDateBox.MonthCalendar.AnnuallyMarkedDates = new System.DateTime[0];
            this.endDateBox.MonthCalendar.BackgroundStyle.Class = "";
            this.endDateBox.MonthCalendar.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.endDateBox.MonthCalendar.ClearButtonVisible = true;
            this.endDateBox.MonthCalendar.CommandsBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground2;
            this.endDateBox.MonthCalendar.CommandsBackgroundStyle.BackColorGradientAngle = 90;
            this.endDateBox.MonthCalendar.CommandsBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
            this.endDateBox.MonthCalendar.CommandsBackgroundStyle.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.endDateBox.MonthCalendar.CommandsBackgroundStyle.BorderTopColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
            this.endDateBox.MonthCalendar.CommandsBackgroundStyle.BorderTopWidth = 1;
            this.endDateBox.MonthCalendar.CommandsBackgroundStyle.Class = "";
            this.endDateBox.MonthCalendar.CommandsBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.endDateBox.MonthCalendar.DisplayMonth = new System.DateTime(2012, 5, 1, 0, 0, 0, 0);
            this.endDateBox.MonthCalendar.FirstDayOfWeek = System.DayOfWeek.Monday;
            this.endDateBox.MonthCalendar.MarkedDates = new System.DateTime[0];
            this.endDateBox.MonthCalendar.MonthlyMarkedDates = new System.DateTime[0];
            this.endDateBox.MonthCalendar.NavigationBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.endDateBox.MonthCalendar.NavigationBackgroundStyle.BackColorGradientAngle = 90;
            this.endDateBox.MonthCalendar.NavigationBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.endDateBox.MonthCalendar.NavigationBackgroundStyle.Class = "";
            this.endDateBox.MonthCalendar.NavigationBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.endDateBox.MonthCalendar.TodayButtonVisible = true;
            this.endDateBox.MonthCalendar.WeeklyMarkedDays = new System.DayOfWeek[0];
            this.endDateBox.Name = "bindableDateTimeBox2";
            this.endDateBox.Size = new System.Drawing.Size(88, 20);
            this.endDateBox.Source = "periode.startDate";
            this.endDateBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.endDateBox.TabIndex = 3;
            // startDateLabel
            this.startDateLabel.BackgroundStyle.Class = "";
            this.startDateLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.startDateLabel.Location = new System.Drawing.Point(0, 51);
            this.startDateLabel.Name = "mercatorLabelX4";
            this.startDateLabel.Size = new System.Drawing.Size(105, 23);
            this.startDateLabel.TabIndex = 2;
            this.startDateLabel.Text = "Date de début :";
            this.startDateLabel.Text0 = "";
            this.startDateLabel.TextAlignment = System.Drawing.StringAlignment.Far;
            this.startDateLabel.TextE = "Start date :";
            this.startDateLabel.TextN = "Laufzeit beginn:";
            // endDateLabel
            this.endDateLabel.BackgroundStyle.Class = "";
            this.endDateLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.endDateLabel.Location = new System.Drawing.Point(0, 89);
            this.endDateLabel.Name = "mercatorLabelX3";
            this.endDateLabel.Size = new System.Drawing.Size(105, 23);
            this.endDateLabel.TabIndex = 6;
            this.endDateLabel.Text = "Langue :";
            this.endDateLabel.Text0 = "";
            this.endDateLabel.TextAlignment = System.Drawing.StringAlignment.Far;
            this.endDateLabel.TextE = "Language :";
            this.endDateLabel.TextN = "Language :";
            // codeTextBox
            this.codeTextBox.Border.Class = "TextBoxBorder";
            this.codeTextBox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.codeTextBox.Location = new System.Drawing.Point(472, 122);
            this.codeTextBox.Name = "bindableTextBox3";
            this.codeTextBox.Size = new System.Drawing.Size(253, 20);
            this.codeTextBox.Source = "periode.eink";
            this.codeTextBox.TabIndex = 11;
            // statusLabel
            this.statusLabel.BackgroundStyle.Class = "";
            this.statusLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.statusLabel.Location = new System.Drawing.Point(522, 25);
            this.statusLabel.Name = "mercatorLabelX2";
            this.statusLabel.Size = new System.Drawing.Size(87, 23);
            this.statusLabel.TabIndex = 4;
            this.statusLabel.Text = "Prix, valeur, etc\r\n Etc...";
            this.statusLabel.Text0 = "";
            this.statusLabel.TextAlignment = System.Drawing.StringAlignment.Far;
            this.statusLabel.TextE = "Prix, valeur, etc\r\n Etc...";
            this.statusLabel.TextN = "Prix, valeur, etc\r\n Etc...";
            // amountBox
            this.amountBox.Border.Class = "TextBoxBorder";
            this.amountBox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.amountBox.Location = new System.Drawing.Point(614, 28);
            this.amountBox.Name = "bindableDoubleInput1";
            this.amountBox.Size = new System.Drawing.Size(111, 20);
            this.amountBox.Source = "periode.amount";
            this.amountBox.TabIndex = 5;
            this.amountBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // addressBox
            this.addressBox.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.addressBox.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.CustomSource;
            this.addressBox.Border.Class = "TextBoxBorder";
            this.addressBox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.addressBox.Location = new System.Drawing.Point(522, 178);
            this.addressBox.Name = "bindableTextBox4";
            this.addressBox.Size = new System.Drawing.Size(203, 20);
            this.addressBox.Source = "periode.fax";
            this.addressBox.TabIndex = 15;
            // addressLabel
            this.addressLabel.BackgroundStyle.Class = "";
            this.addressLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.addressLabel.Location = new System.Drawing.Point(385, 89);
            this.addressLabel.Name = "mercatorLabelX5";
            this.addressLabel.Size = new System.Drawing.Size(77, 23);
            this.addressLabel.TabIndex = 9;
            this.addressLabel.Text = "SWIFT :";
            this.addressLabel.Text0 = "";
            this.addressLabel.TextAlignment = System.Drawing.StringAlignment.Far;
            this.addressLabel.TextE = "SWIFT :";
            this.addressLabel.TextN = "SWIFT :";
            // bankNameTextBox
            this.bankNameTextBox.Border.Class = "TextBoxBorder";
            this.bankNameTextBox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.bankNameTextBox.Location = new System.Drawing.Point(115, 122);
            this.bankNameTextBox.Name = "bindableTextBox5";
            this.bankNameTextBox.Size = new System.Drawing.Size(253, 20);
            this.bankNameTextBox.Source = "periode.ein";
            this.bankNameTextBox.TabIndex = 8;
            // ibanTextBox
            this.ibanTextBox.Border.Class = "TextBoxBorder";
            this.ibanTextBox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ibanTextBox.Location = new System.Drawing.Point(115, 160);
            this.ibanTextBox.Name = "bindableTextBox6";
            this.ibanTextBox.Size = new System.Drawing.Size(253, 20);
            this.ibanTextBox.Source = "periode.ein2";
            this.ibanTextBox.TabIndex = 20;
            // bbanTextBox
            this.bbanTextBox.Border.Class = "TextBoxBorder";
            this.bbanTextBox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.bbanTextBox.Location = new System.Drawing.Point(115, 186);
            this.bbanTextBox.Name = "bindableTextBox7";
            this.bbanTextBox.Size = new System.Drawing.Size(253, 20);
            this.bbanTextBox.Source = "periode.ein3";
            this.bbanTextBox.TabIndex = 21;
            // postalCodeLabel
            this.postalCodeLabel.BackgroundStyle.Class = "";
            this.postalCodeLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.postalCodeLabel.Location = new System.Drawing.Point(0, 156);
            this.postalCodeLabel.Name = "mercatorLabelX7";
            this.postalCodeLabel.Size = new System.Drawing.Size(105, 23);
            this.postalCodeLabel.TabIndex = 19;
            this.postalCodeLabel.Text = "Adresse :";
            this.postalCodeLabel.Text0 = "";
            this.postalCodeLabel.TextAlignment = System.Drawing.StringAlignment.Far;
            this.postalCodeLabel.TextE = "Adresse :";
            this.postalCodeLabel.TextN = "Adresse :";
            // bankCodeBox
            this.bankCodeBox.Border.Class = "TextBoxBorder";
            this.bankCodeBox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.bankCodeBox.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.bankCodeBox.Location = new System.Drawing.Point(115, 302);
            this.bankCodeBox.Name = "bindableTextBox8";
            this.bankCodeBox.Size = new System.Drawing.Size(134, 20);
            this.bankCodeBox.Source = "periode.country";
            this.bankCodeBox.TabIndex = 24;
            this.bankCodeBox.Leave += new System.EventHandler(this.OnNumberTextChanged);
            // bankCodeLabel
            this.bankCodeLabel.BackgroundStyle.Class = "";
            this.bankCodeLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.bankCodeLabel.Location = new System.Drawing.Point(-17, 299);
            this.bankCodeLabel.Name = "mercatorLabelX9";
            this.bankCodeLabel.Size = new System.Drawing.Size(126, 23);
            this.bankCodeLabel.TabIndex = 23;
            this.bankCodeLabel.Text = "Code pays ( ISO ) :";
            this.bankCodeLabel.Text0 = "";
            this.bankCodeLabel.TextAlignment = System.Drawing.StringAlignment.Far;
            this.bankCodeLabel.TextE = "Country code :";
            this.bankCodeLabel.TextN = "Code :  ";
            // accountMaskedTextBox
            this.accountMaskedTextBox.BackgroundStyle.Class = "TextBoxBorder";
            this.accountMaskedTextBox.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.accountMaskedTextBox.Location = new System.Drawing.Point(115, 212);
            this.accountMaskedTextBox.Mask = "DE12345678901234567890123";
            this.accountMaskedTextBox.Name = "bindableMaskedTextBox4";
            this.accountMaskedTextBox.Size = new System.Drawing.Size(253, 20);
            this.accountMaskedTextBox.Source = "periode.iban";
            this.accountMaskedTextBox.StandardMask = RennoRio._BaseClasses.BindableMaskedTextBox.StandardMaskEnum.VCS;
            this.accountMaskedTextBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.accountMaskedTextBox.TabIndex = 22;
            this.accountMaskedTextBox.Text = "";
            // activeCheckBox
            this.activeCheckBox.BackgroundStyle.Class = "";
            this.activeCheckBox.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.activeCheckBox.Location = new System.Drawing.Point(522, 238);
            this.activeCheckBox.Name = "bindableCheckBox2";
            this.activeCheckBox.Size = new System.Drawing.Size(88, 23);
            this.activeCheckBox.Source = "comptabilite.default";
            this.activeCheckBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.activeCheckBox.TabIndex = 17;
            this.activeCheckBox.Text = "Non";
            this.activeCheckBox.TextE = "No";
            this.activeCheckBox.TextN = "No";
            // domicileComboBox
            this.domicileComboBox.DisplayMember = "Text";
            this.domicileComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.domicileComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.domicileComboBox.FormattingEnabled = true;
            this.domicileComboBox.ItemHeight = 14;
            this.domicileComboBox.Location = new System.Drawing.Point(472, 302);
            this.domicileComboBox.Name = "cbEurIso";
            this.domicileComboBox.Size = new System.Drawing.Size(137, 20);
            this.domicileComboBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.domicileComboBox.TabIndex = 25;
            // maskedBoxLabel
            this.maskedBoxLabel.BackgroundStyle.Class = "";
            this.maskedBoxLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.maskedBoxLabel.Location = new System.Drawing.Point(385, 146);
            this.maskedBoxLabel.Name = "mercatorLabelX11";
            this.maskedBoxLabel.Size = new System.Drawing.Size(131, 23);
            this.maskedBoxLabel.TabIndex = 12;
            this.maskedBoxLabel.Text = "Valeur initiale :";
            this.maskedBoxLabel.Text0 = "";
            this.maskedBoxLabel.TextAlignment = System.Drawing.StringAlignment.Far;
            this.maskedBoxLabel.TextE = "Value :";
            this.maskedBoxLabel.TextN = "Initialer Wert :";
            // dateLabel
            this.dateLabel.BackgroundStyle.Class = "";
            this.dateLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.dateLabel.Location = new System.Drawing.Point(385, 175);
            this.dateLabel.Name = "mercatorLabelX1";
            this.dateLabel.Size = new System.Drawing.Size(131, 23);
            this.dateLabel.TabIndex = 14;
            this.dateLabel.Text = "FAX";
            this.dateLabel.Text0 = "";
            this.dateLabel.TextAlignment = System.Drawing.StringAlignment.Far;
            this.dateLabel.TextE = "FAX";
            this.dateLabel.TextN = "FAX";
            // dateBox
            this.dateBox.AutoAdvance = true;
            this.dateBox.BackgroundStyle.Class = "DateTimeInputBackground";
            this.dateBox.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.dateBox.ButtonDropDown.Shortcut = DevComponents.DotNetBar.eShortcut.AltDown;
            this.dateBox.ButtonDropDown.Visible = true;
            this.dateBox.IsPopupCalendarOpen = false;
            this.dateBox.Location = new System.Drawing.Point(522, 204);
            this.dateBox.MonthCalendar.AnnuallyMarkedDates = new System.DateTime[0];
            this.dateBox.MonthCalendar.BackgroundStyle.Class = "";
            this.dateBox.MonthCalendar.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.dateBox.MonthCalendar.ClearButtonVisible = true;
            this.dateBox.MonthCalendar.CommandsBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground2;
            this.dateBox.MonthCalendar.CommandsBackgroundStyle.BackColorGradientAngle = 90;
            this.dateBox.MonthCalendar.CommandsBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
            this.dateBox.MonthCalendar.CommandsBackgroundStyle.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.dateBox.MonthCalendar.CommandsBackgroundStyle.BorderTopColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
            this.dateBox.MonthCalendar.CommandsBackgroundStyle.BorderTopWidth = 1;
            this.dateBox.MonthCalendar.CommandsBackgroundStyle.Class = "";
            this.dateBox.MonthCalendar.CommandsBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.dateBox.MonthCalendar.DisplayMonth = new System.DateTime(2012, 5, 1, 0, 0, 0, 0);
            this.dateBox.MonthCalendar.FirstDayOfWeek = System.DayOfWeek.Monday;
            this.dateBox.MonthCalendar.MarkedDates = new System.DateTime[0];
            this.dateBox.MonthCalendar.MonthlyMarkedDates = new System.DateTime[0];
            this.dateBox.MonthCalendar.NavigationBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.dateBox.MonthCalendar.NavigationBackgroundStyle.BackColorGradientAngle = 90;
            this.dateBox.MonthCalendar.NavigationBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.dateBox.MonthCalendar.NavigationBackgroundStyle.Class = "";
            this.dateBox.MonthCalendar.NavigationBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.dateBox.MonthCalendar.TodayButtonVisible = true;
            this.dateBox.MonthCalendar.WeeklyMarkedDays = new System.DayOfWeek[0];
            this.dateBox.Name = "bindableDateTimeBox3";
            this.dateBox.Size = new System.Drawing.Size(88, 20);
            this.dateBox.Source = "periode.counterEntry";
            this.dateBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.dateBox.TabIndex = 16;
            // bicMaskedBox
            this.bicMaskedBox.BackgroundStyle.Class = "TextBoxBorder";
            this.bicMaskedBox.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.bicMaskedBox.Location = new System.Drawing.Point(522, 149);
            this.bicMaskedBox.Mask = "123-123-12345 12";
            this.bicMaskedBox.Name = "bindableMaskedTextBox5";
            this.bicMaskedBox.Size = new System.Drawing.Size(203, 20);
            this.bicMaskedBox.Source = "periode.phone";
            this.bicMaskedBox.StandardMask = RennoRio._BaseClasses.BindableMaskedTextBox.StandardMaskEnum.BeBank;
            this.bicMaskedBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.bicMaskedBox.TabIndex = 13;
            this.bicMaskedBox.Text = "";
            // extraTextBox
            this.extraTextBox.Border.Class = "TextBoxBorder";
            this.extraTextBox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.extraTextBox.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.extraTextBox.Location = new System.Drawing.Point(472, 92);
            this.extraTextBox.Name = "bindableTextBox9";
            this.extraTextBox.Size = new System.Drawing.Size(253, 20);
            this.extraTextBox.Source = "periode.swift";
            this.extraTextBox.StandardValidator = RennoRio._BaseClasses.BindableTextBox.StandardValidatorEnum.IbanBic;
            this.extraTextBox.TabIndex = 10;
            this.extraTextBox.TextChanged += new System.EventHandler(this.OnValidating);
            // languageComboBox
            this.languageComboBox.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.languageComboBox.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.languageComboBox.DisplayMember = "Text";
            this.languageComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.languageComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.languageComboBox.FormattingEnabled = true;
            this.languageComboBox.ItemHeight = 14;
            this.languageComboBox.Location = new System.Drawing.Point(522, 267);
            this.languageComboBox.Name = "bindableComboBoxLangue1";
            this.languageComboBox.Size = new System.Drawing.Size(67, 20);
            this.languageComboBox.Source = "periode.currency";
            this.languageComboBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.languageComboBox.TabIndex = 18;
            // AccountingBankDomicilForm
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(754, 414);
            this.Controls.Add(this.languageComboBox);
            this.Controls.Add(this.extraTextBox);
            this.Controls.Add(this.bicMaskedBox);
            this.Controls.Add(this.dateBox);
            this.Controls.Add(this.dateLabel);
            this.Controls.Add(this.maskedBoxLabel);
            this.Controls.Add(this.activeCheckBox);
            this.Controls.Add(this.bankCodeLabel);
            this.Controls.Add(this.domicileComboBox);
            this.Controls.Add(this.bankCodeBox);
            this.Controls.Add(this.accountMaskedTextBox);
            this.Controls.Add(this.postalCodeLabel);
            this.Controls.Add(this.bbanTextBox);
            this.Controls.Add(this.ibanTextBox);
            this.Controls.Add(this.bankNameTextBox);
            this.Controls.Add(this.addressLabel);
            this.Controls.Add(this.addressBox);
            this.Controls.Add(this.endDateLabel);
            this.Controls.Add(this.amountBox);
            this.Controls.Add(this.codeTextBox);
            this.Controls.Add(this.statusLabel);
            this.Controls.Add(this.endDateBox);
            this.Controls.Add(this.startDateLabel);
            this.Controls.Add(this.startDateBox);
            this.Controls.Add(this.bankComboBox);
            this.Controls.Add(this.captionLabel);
            this.Controls.Add(this.configButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "AccountingBankDomicilForm";
            this.Text = "Descriptif de domiciliation bancaire";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnFormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.OnFormClosed);
            this.Load += new System.EventHandler(this.SetupFormControls);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.HandleEndKeyDown);
            this.configButton.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.startDateBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.endDateBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.amountBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dateBox)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
