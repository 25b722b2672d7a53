#region USING DIRECTIVES

using System;
using System.ComponentModel;
using DevComponents.DotNetBar;

#endregion

namespace RennoRio.Forms.Gescom {
    public partial class GescomAllowancesForm : RennoRio._BaseClasses.BaseForm, RennoRio.Interfaces.IPrintableForm, RennoRio.Interfaces.IStandardPrintableForm {

        #region Windows Form Designer generated code

        // Required method for Designer support - do not modify
        // the contents of this method with the code editor.
        private void InitializeComponent() {
			this.Components = new System.ComponentModel.Container();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GescomAllowancesForm));
			this.BluePanel = new BoutonsPro.BleuPro();
			this.valider = new BoutonsPro.ButtonXPro();
			this.ValidateMenuItem = new BoutonsPro.ButtonItemPro();
			this.CancelMenuItem = new BoutonsPro.ButtonItemPro();
			this.annuler = new BoutonsPro.ButtonXPro();
			this.DeleteMenuItem = new BoutonsPro.ButtonItemPro();
			this.SelectItem = new BoutonsPro.ButtonItemPro();
			this.gomme = new BoutonsPro.ButtonXPro();
			this.ToolbarButton = new BoutonsPro.ButtonXPro();
			this.ReportMenuItem = new BoutonsPro.ButtonItemPro();
			this.PrintMenuItem = new BoutonsPro.ButtonItemPro();
			this.FilterMenuItem = new BoutonsPro.ButtonItemPro();
			this.ImportMenuItem = new BoutonsPro.ButtonItemPro();
			this.grid = new GridPro.DataGridViewXPro(this.Components);
			this.MainTabs = new System.Windows.Forms.TabControl();
			this.FirstTabPage = new System.Windows.Forms.TabPage();
			this.SubCategoryComboBox = new _BaseClasses.BindableComboBox();
			this.ReferenceComboBox = new _BaseClasses.BindableComboBox();
			this.CategoryComboBox = new _BaseClasses.BindableComboBox();
			this.DepositLabel = new _BaseClasses.TorlevikLabelX();
			this.ReferenceLabel = new _BaseClasses.TorlevikLabelX();
			this.CategoryLabel = new _BaseClasses.TorlevikLabelX();
			this.TargetSigTextBox = new _BaseClasses.BindableTextBoxTargetSig();
			this.TypeVaLabel = new _BaseClasses.TorlevikLabelX();
			this.StartDateBox = new _BaseClasses.BindableDateTimeBox();
			this.StartDateLabel = new _BaseClasses.TorlevikLabelX();
			this.EndDateBox = new _BaseClasses.BindableDateTimeBox();
			this.EndDateLabel = new _BaseClasses.TorlevikLabelX();
			this.CodeTextBox = new _BaseClasses.BindableTextBox();
			this.HeaderLabel = new _BaseClasses.TorlevikLabelX();
			this.SecondTabPage = new System.Windows.Forms.TabPage();
			this.BluePanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
			this.MainTabs.SuspendLayout();
			this.FirstTabPage.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.StartDateBox)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.EndDateBox)).BeginInit();
			this.SuspendLayout();
			// BluePanel
			this.BluePanel.Controls.Add(this.valider);
			this.BluePanel.Controls.Add(this.annuler);
			this.BluePanel.Controls.Add(this.gomme);
			this.BluePanel.Controls.Add(this.ToolbarButton);
			this.BluePanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.BluePanel.Location = new System.Drawing.Point(0, 404);
			this.BluePanel.MaximumSize = new System.Drawing.Size(0, 0);
			this.BluePanel.MinimumSize = new System.Drawing.Size(0, 0);
			this.BluePanel.Name = "panelFooter";
			this.BluePanel.PrefUserName = null;
			this.BluePanel.Size = new System.Drawing.Size(584, 58);
			this.BluePanel.TabIndex = 1;
			// valider
			this.valider.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.valider.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.valider.Image = global::Dialogs2.Resources2.saveclose32;
			this.valider.Location = new System.Drawing.Point(435, 5);
			this.valider.Name = "valider";
			this.valider.Size = new System.Drawing.Size(120, 48);
			this.valider.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.ValidateMenuItem,
            this.CancelMenuItem});
			this.valider.SubItemsExpandWidth = 16;
			this.valider.TabIndex = 3;
			this.valider.Text = "OK";
			this.valider.TextE = "OK";
			this.valider.TextN = "Valider";
			// ValidateMenuItem
			this.ValidateMenuItem.GlobalItem = false;
			this.ValidateMenuItem.Image = global::Dialogs2.Resources2.saveclose16;
			this.ValidateMenuItem.Image32 = global::Dialogs2.Resources2.saveclose32;
			this.ValidateMenuItem.Name = "buttonItemPro5";
			this.ValidateMenuItem.Text = "OK";
			this.ValidateMenuItem.TextE = "OK";
			this.ValidateMenuItem.TextN = "Valider";
			this.ValidateMenuItem.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.SaveAndClose);
			// CancelMenuItem
			this.CancelMenuItem.GlobalItem = false;
			this.CancelMenuItem.Image = global::Dialogs2.Resources2.saveonly16;
			this.CancelMenuItem.Image32 = global::Dialogs2.Resources2.saveonly32;
			this.CancelMenuItem.Name = "buttonItemPro6";
			this.CancelMenuItem.Text = "Enregistrer";
			this.CancelMenuItem.TextE = "Enregister";
			this.CancelMenuItem.TextN = "Enregistrer";
			this.CancelMenuItem.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.SaveChanges);
			// annuler
			this.annuler.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.annuler.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.annuler.Image = global::Dialogs2.Resources2.cancelclose32;
			this.annuler.Location = new System.Drawing.Point(294, 5);
			this.annuler.Name = "annuler";
			this.annuler.Size = new System.Drawing.Size(120, 48);
			this.annuler.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.DeleteMenuItem,
            this.SelectItem});
			this.annuler.SubItemsExpandWidth = 16;
			this.annuler.TabIndex = 2;
			this.annuler.Text = "Annuler";
			this.annuler.TextE = "Cancel";
			this.annuler.TextN = "Fermer";
			// DeleteMenuItem
			this.DeleteMenuItem.GlobalItem = false;
			this.DeleteMenuItem.Image = global::Dialogs2.Resources2.cancelclose16;
			this.DeleteMenuItem.Image32 = global::Dialogs2.Resources2.cancelclose32;
			this.DeleteMenuItem.Name = "buttonItemPro3";
			this.DeleteMenuItem.Text = "Annuler";
			this.DeleteMenuItem.TextE = "Cancel";
			this.DeleteMenuItem.TextN = "Fermer";
			this.DeleteMenuItem.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.CloseForm);
			// SelectItem
			this.SelectItem.GlobalItem = false;
			this.SelectItem.Image = global::Dialogs2.Resources2.cancelnoclose16;
			this.SelectItem.Image32 = global::Dialogs2.Resources2.cancelnoclose32;
			this.SelectItem.Name = "buttonItemPro4";
			this.SelectItem.Text = "{cistraite} Modifications";
			this.SelectItem.TextE = "Quit Form without {savetraitee} the Modifications";
			this.SelectItem.TextN = "Fermer le {targetfrm} sans {savetraitee} les modifications";
			this.SelectItem.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.CancelChanges);
			// gomme
			this.gomme.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.gomme.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.gomme.Image = global::Dialogs2.Resources2.poubelle32;
			this.gomme.Location = new System.Drawing.Point(157, 5);
			this.gomme.Name = "gomme";
			this.gomme.Size = new System.Drawing.Size(120, 48);
			this.gomme.SubItemsExpandWidth = 16;
			this.gomme.TabIndex = 1;
			this.gomme.Text = "Erase";
			this.gomme.TextE = "Erase";
			this.gomme.TextN = "Effacer";
			this.gomme.Click += new System.EventHandler(this.RemoveRowsByDate);
			// ToolbarButton
			this.ToolbarButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.ToolbarButton.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.ToolbarButton.Image = global::Dialogs2.Resources2.wadd32;
			this.ToolbarButton.Location = new System.Drawing.Point(12, 5);
			this.ToolbarButton.Name = "btnSystem";
			this.ToolbarButton.Size = new System.Drawing.Size(120, 48);
			this.ToolbarButton.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.ReportMenuItem,
            this.PrintMenuItem,
            this.FilterMenuItem,
            this.ImportMenuItem});
			this.ToolbarButton.SubItemsExpandWidth = 16;
			this.ToolbarButton.TabIndex = 0;
			this.ToolbarButton.Text = "System";
			this.ToolbarButton.TextE = "BlueCinet";
			this.ToolbarButton.TextN = "Bleu Cinet";
			// ReportMenuItem
			this.ReportMenuItem.GlobalItem = false;
			this.ReportMenuItem.Image = global::Dialogs2.Resources2.wadd16;
			this.ReportMenuItem.Image32 = global::Dialogs2.Resources2.wadd32;
			this.ReportMenuItem.Name = "buttonItemPro7";
			this.ReportMenuItem.Text = "System";
			this.ReportMenuItem.TextE = "BlueCinet";
			this.ReportMenuItem.TextN = "Bleu Cinet";
			this.ReportMenuItem.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.AddNewRow);
			// PrintMenuItem
			this.PrintMenuItem.GlobalItem = false;
			this.PrintMenuItem.Image = global::Dialogs2.Resources2.wins16;
			this.PrintMenuItem.Image32 = global::Dialogs2.Resources2.wins32;
			this.PrintMenuItem.Name = "buttonItemPro8";
			this.PrintMenuItem.Text = "Nouveau";
			this.PrintMenuItem.TextE = "New";
			this.PrintMenuItem.TextN = "Nouveau";
			this.PrintMenuItem.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.InsertRowAbove);
			// FilterMenuItem
			this.FilterMenuItem.GlobalItem = false;
			this.FilterMenuItem.Image = global::Dialogs2.Resources2.wrem16;
			this.FilterMenuItem.Image32 = global::Dialogs2.Resources2.wrem32;
			this.FilterMenuItem.Name = "buttonItemPro9";
			this.FilterMenuItem.Text = "{cistraite} Changements";
			this.FilterMenuItem.TextE = "{savetraitee} Changes";
			this.FilterMenuItem.TextN = "{savetraitee} Changements";
			this.FilterMenuItem.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.RemoveSelectedRow);
			// ImportMenuItem
			this.ImportMenuItem.GlobalItem = false;
			this.ImportMenuItem.Image = global::Dialogs2.Resources2.wdel16;
			this.ImportMenuItem.Image32 = global::Dialogs2.Resources2.wdel32;
			this.ImportMenuItem.Name = "buttonItemPro10";
			this.ImportMenuItem.Text = "{cistraite} Le Document Courant";
			this.ImportMenuItem.TextE = "{savetraitee} Currently Doc";
			this.ImportMenuItem.TextN = "{savetraitee} Le Document Courant";
			this.ImportMenuItem.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.ConfirmAndDeleteRows);
			// grid
			this.grid.AutoEnterPressedIgnoredColumns = null;
			this.grid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.grid.ColumnWhereEnterSimulatesClick = null;
			dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
			dataGridViewCellStyle2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
			dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.ControlText;
			dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.grid.DefaultCellStyle = dataGridViewCellStyle2;
			this.grid.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(215)))), ((int)(((byte)(229)))));
			this.grid.Location = new System.Drawing.Point(0, 0);
			this.grid.Name = "Grid";
			this.grid.PrefUserName = null;
			this.grid.Size = new System.Drawing.Size(308, 214);
			this.grid.TabIndex = 0;
			this.grid.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.HandleDataError);
			// MainTabs
			this.MainTabs.Controls.Add(this.FirstTabPage);
			this.MainTabs.Controls.Add(this.SecondTabPage);
			this.MainTabs.Location = new System.Drawing.Point(44, 31);
			this.MainTabs.Name = "tabcontrolAlert";
			this.MainTabs.SelectedIndex = 0;
			this.MainTabs.Size = new System.Drawing.Size(528, 357);
			this.MainTabs.TabIndex = 0;
			// FirstTabPage
			this.FirstTabPage.Controls.Add(this.SubCategoryComboBox);
			this.FirstTabPage.Controls.Add(this.ReferenceComboBox);
			this.FirstTabPage.Controls.Add(this.CategoryComboBox);
			this.FirstTabPage.Controls.Add(this.DepositLabel);
			this.FirstTabPage.Controls.Add(this.ReferenceLabel);
			this.FirstTabPage.Controls.Add(this.CategoryLabel);
			this.FirstTabPage.Controls.Add(this.TargetSigTextBox);
			this.FirstTabPage.Controls.Add(this.TypeVaLabel);
			this.FirstTabPage.Controls.Add(this.StartDateBox);
			this.FirstTabPage.Controls.Add(this.StartDateLabel);
			this.FirstTabPage.Controls.Add(this.EndDateBox);
			this.FirstTabPage.Controls.Add(this.EndDateLabel);
			this.FirstTabPage.Controls.Add(this.CodeTextBox);
			this.FirstTabPage.Controls.Add(this.HeaderLabel);
			this.FirstTabPage.Location = new System.Drawing.Point(4, 22);
			this.FirstTabPage.Name = "tabpageHeader";
			this.FirstTabPage.Padding = new System.Windows.Forms.Padding(3);
			this.FirstTabPage.Size = new System.Drawing.Size(520, 331);
			this.FirstTabPage.TabIndex = 0;
			this.FirstTabPage.Text = "Header";
			this.FirstTabPage.UseVisualStyleBackColor = true;
			// SubCategoryComboBox
			this.SubCategoryComboBox.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
			this.SubCategoryComboBox.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
			this.SubCategoryComboBox.DisplayMember = "text";
			this.SubCategoryComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.SubCategoryComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.SubCategoryComboBox.FormattingEnabled = true;
			this.SubCategoryComboBox.ItemHeight = 14;
			this.SubCategoryComboBox.Location = new System.Drawing.Point(109, 184);
			this.SubCategoryComboBox.Name = "cmbVariable";
			this.SubCategoryComboBox.Size = new System.Drawing.Size(176, 20);
			this.SubCategoryComboBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.SubCategoryComboBox.TabIndex = 13;
			// ReferenceComboBox
			this.ReferenceComboBox.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
			this.ReferenceComboBox.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
			this.ReferenceComboBox.DisplayMember = "text";
			this.ReferenceComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.ReferenceComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ReferenceComboBox.FormattingEnabled = true;
			this.ReferenceComboBox.ItemHeight = 14;
			this.ReferenceComboBox.Location = new System.Drawing.Point(109, 158);
			this.ReferenceComboBox.Name = "cboEntlieuCode";
			this.ReferenceComboBox.Size = new System.Drawing.Size(176, 20);
			this.ReferenceComboBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.ReferenceComboBox.TabIndex = 11;
			// CategoryComboBox
			this.CategoryComboBox.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
			this.CategoryComboBox.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
			this.CategoryComboBox.DisplayMember = "text";
			this.CategoryComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.CategoryComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.CategoryComboBox.FormattingEnabled = true;
			this.CategoryComboBox.ItemHeight = 14;
			this.CategoryComboBox.Location = new System.Drawing.Point(109, 131);
			this.CategoryComboBox.Name = "cliend_idadresse";
			this.CategoryComboBox.Size = new System.Drawing.Size(176, 20);
			this.CategoryComboBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.CategoryComboBox.TabIndex = 9;
			// DepositLabel
			this.DepositLabel.BackgroundStyle.Class = "";
			this.DepositLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.DepositLabel.Location = new System.Drawing.Point(9, 182);
			this.DepositLabel.Name = "HeaderlabelXcli_ref";
			this.DepositLabel.Size = new System.Drawing.Size(80, 23);
			this.DepositLabel.TabIndex = 12;
			this.DepositLabel.Text = "Variable";
			this.DepositLabel.Text0 = "";
			this.DepositLabel.TextAlignment = System.Drawing.StringAlignment.Far;
			this.DepositLabel.TextE = "Answer";
			this.DepositLabel.TextN = "Réponse";
			// ReferenceLabel
			this.ReferenceLabel.BackgroundStyle.Class = "";
			this.ReferenceLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.ReferenceLabel.Location = new System.Drawing.Point(-25, 156);
			this.ReferenceLabel.Name = "HeaderlabelXidadresse";
			this.ReferenceLabel.Size = new System.Drawing.Size(114, 23);
			this.ReferenceLabel.TabIndex = 10;
			this.ReferenceLabel.Text = "Emplacement";
			this.ReferenceLabel.Text0 = "";
			this.ReferenceLabel.TextAlignment = System.Drawing.StringAlignment.Far;
			this.ReferenceLabel.TextE = "Location";
			this.ReferenceLabel.TextN = "Emplacement";
			// CategoryLabel
			this.CategoryLabel.BackgroundStyle.Class = "";
			this.CategoryLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.CategoryLabel.Location = new System.Drawing.Point(9, 130);
			this.CategoryLabel.Name = "HeaderlabelXentlieu_code";
			this.CategoryLabel.Size = new System.Drawing.Size(80, 23);
			this.CategoryLabel.TabIndex = 8;
			this.CategoryLabel.Text = "Site";
			this.CategoryLabel.Text0 = "";
			this.CategoryLabel.TextAlignment = System.Drawing.StringAlignment.Far;
			this.CategoryLabel.TextE = "Site";
			this.CategoryLabel.TextN = "Site";
			// TargetSigTextBox
			this.TargetSigTextBox.Border.Class = "TextBoxBorder";
			this.TargetSigTextBox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.TargetSigTextBox.ButtonCustom.Image = ((System.Drawing.Image)(resources.GetObject("HeaderTextBoxXidref.ButtonCustom.Image")));
			this.TargetSigTextBox.ButtonCustom.Shortcut = (DevComponents.DotNetBar.eShortcut)(System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Enter);
			this.TargetSigTextBox.ButtonCustom.Visible = true;
			this.TargetSigTextBox.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
			this.TargetSigTextBox.FormContext = null;
			this.TargetSigTextBox.Location = new System.Drawing.Point(109, 105);
			this.TargetSigTextBox.Name = "HeaderTextBoxXidref";
			this.TargetSigTextBox.Size = new System.Drawing.Size(100, 20);
			this.TargetSigTextBox.Source = "BtnPro";
			this.TargetSigTextBox.TabIndex = 7;
			this.TargetSigTextBox.TargetSig = RennoRio.Sig._SigEnum.CLI;
			// TypeVaLabel
			this.TypeVaLabel.BackgroundStyle.Class = "";
			this.TypeVaLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.TypeVaLabel.Location = new System.Drawing.Point(9, 104);
			this.TypeVaLabel.Name = "labelXidref";
			this.TypeVaLabel.Size = new System.Drawing.Size(80, 23);
			this.TypeVaLabel.TabIndex = 6;
			this.TypeVaLabel.Text = "{n°}";
			this.TypeVaLabel.Text0 = "";
			this.TypeVaLabel.TextAlignment = System.Drawing.StringAlignment.Far;
			this.TypeVaLabel.TextE = "Number";
			this.TypeVaLabel.TextN = "{n°}";
			// StartDateBox
			this.StartDateBox.AutoAdvance = true;
			this.StartDateBox.BackgroundStyle.Class = "DateTimeInputBackground";
			this.StartDateBox.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.StartDateBox.ButtonDropDown.Shortcut = DevComponents.DotNetBar.eShortcut.AltDown;
			this.StartDateBox.ButtonDropDown.Visible = true;
			this.StartDateBox.IsPopupCalendarOpen = false;
			this.StartDateBox.Location = new System.Drawing.Point(109, 78);
			this.StartDateBox.MonthCalendar.AnnuallyMarkedDates = new System.DateTime[0];
			this.StartDateBox.MonthCalendar.BackgroundStyle.Class = "";
			this.StartDateBox.MonthCalendar.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.StartDateBox.MonthCalendar.CommandsBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground2;
			this.StartDateBox.MonthCalendar.CommandsBackgroundStyle.BackColorGradientAngle = 90;
			this.StartDateBox.MonthCalendar.CommandsBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
			this.StartDateBox.MonthCalendar.CommandsBackgroundStyle.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.StartDateBox.MonthCalendar.CommandsBackgroundStyle.BorderTopColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
			this.StartDateBox.MonthCalendar.CommandsBackgroundStyle.BorderTopWidth = 1;
			this.StartDateBox.MonthCalendar.CommandsBackgroundStyle.Class = "";
			this.StartDateBox.MonthCalendar.CommandsBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.StartDateBox.MonthCalendar.DisplayMonth = new System.DateTime(2014, 7, 1, 0, 0, 0, 0);
			this.StartDateBox.MonthCalendar.FirstDayOfWeek = System.DayOfWeek.Monday;
			this.StartDateBox.MonthCalendar.MarkedDates = new System.DateTime[0];
			this.StartDateBox.MonthCalendar.MonthlyMarkedDates = new System.DateTime[0];
			this.StartDateBox.MonthCalendar.NavigationBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
			this.StartDateBox.MonthCalendar.NavigationBackgroundStyle.BackColorGradientAngle = 90;
			this.StartDateBox.MonthCalendar.NavigationBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
			this.StartDateBox.MonthCalendar.NavigationBackgroundStyle.Class = "";
			this.StartDateBox.MonthCalendar.NavigationBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.StartDateBox.MonthCalendar.TodayButtonVisible = true;
			this.StartDateBox.MonthCalendar.WeeklyMarkedDays = new System.DayOfWeek[0];
			this.StartDateBox.Name = "creationDate";
			this.StartDateBox.Size = new System.Drawing.Size(100, 20);
			this.StartDateBox.Source = "BtnPro";
			this.StartDateBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.StartDateBox.TabIndex = 5;
			// StartDateLabel
			this.StartDateLabel.BackgroundStyle.Class = "";
			this.StartDateLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.StartDateLabel.Location = new System.Drawing.Point(9, 78);
			this.StartDateLabel.Name = "labelXdocumentdat";
			this.StartDateLabel.Size = new System.Drawing.Size(80, 23);
			this.StartDateLabel.TabIndex = 4;
			this.StartDateLabel.Text = "{date}";
			this.StartDateLabel.Text0 = "";
			this.StartDateLabel.TextAlignment = System.Drawing.StringAlignment.Far;
			this.StartDateLabel.TextE = "Date";
			this.StartDateLabel.TextN = "{date}";
			// EndDateBox
			this.EndDateBox.AutoAdvance = true;
			this.EndDateBox.BackgroundStyle.Class = "DateTimeInputBackground";
			this.EndDateBox.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.EndDateBox.ButtonDropDown.Shortcut = DevComponents.DotNetBar.eShortcut.AltDown;
			this.EndDateBox.ButtonDropDown.Visible = true;
			this.EndDateBox.IsPopupCalendarOpen = false;
			this.EndDateBox.Location = new System.Drawing.Point(109, 51);
			this.EndDateBox.MonthCalendar.AnnuallyMarkedDates = new System.DateTime[0];
			this.EndDateBox.MonthCalendar.BackgroundStyle.Class = "";
			this.EndDateBox.MonthCalendar.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.EndDateBox.MonthCalendar.CommandsBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground2;
			this.EndDateBox.MonthCalendar.CommandsBackgroundStyle.BackColorGradientAngle = 90;
			this.EndDateBox.MonthCalendar.CommandsBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
			this.EndDateBox.MonthCalendar.CommandsBackgroundStyle.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.EndDateBox.MonthCalendar.CommandsBackgroundStyle.BorderTopColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
			this.EndDateBox.MonthCalendar.CommandsBackgroundStyle.BorderTopWidth = 1;
			this.EndDateBox.MonthCalendar.CommandsBackgroundStyle.Class = "";
			this.EndDateBox.MonthCalendar.CommandsBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.EndDateBox.MonthCalendar.DisplayMonth = new System.DateTime(2014, 7, 1, 0, 0, 0, 0);
			this.EndDateBox.MonthCalendar.FirstDayOfWeek = System.DayOfWeek.Monday;
			this.EndDateBox.MonthCalendar.MarkedDates = new System.DateTime[0];
			this.EndDateBox.MonthCalendar.MonthlyMarkedDates = new System.DateTime[0];
			this.EndDateBox.MonthCalendar.NavigationBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
			this.EndDateBox.MonthCalendar.NavigationBackgroundStyle.BackColorGradientAngle = 90;
			this.EndDateBox.MonthCalendar.NavigationBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
			this.EndDateBox.MonthCalendar.NavigationBackgroundStyle.Class = "";
			this.EndDateBox.MonthCalendar.NavigationBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.EndDateBox.MonthCalendar.TodayButtonVisible = true;
			this.EndDateBox.MonthCalendar.WeeklyMarkedDays = new System.DayOfWeek[0];
			this.EndDateBox.Name = "HeaderTextBoxXcre_libelle";
			this.EndDateBox.Size = new System.Drawing.Size(100, 20);
			this.EndDateBox.Source = "BtnPro";
			this.EndDateBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.EndDateBox.TabIndex = 3;
			// EndDateLabel
			this.EndDateLabel.BackgroundStyle.Class = "";
			this.EndDateLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.EndDateLabel.Location = new System.Drawing.Point(9, 51);
			this.EndDateLabel.Name = "HeaderlabelXcre_libelle";
			this.EndDateLabel.Size = new System.Drawing.Size(80, 23);
			this.EndDateLabel.TabIndex = 2;
			this.EndDateLabel.Text = "{votre} {dmd}";
			this.EndDateLabel.Text0 = "";
			this.EndDateLabel.TextAlignment = System.Drawing.StringAlignment.Far;
			this.EndDateLabel.TextE = "Request";
			this.EndDateLabel.TextN = "Votre {dmd}";
			// CodeTextBox
			this.CodeTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.CodeTextBox.Border.Class = "TextBoxBorder";
			this.CodeTextBox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.CodeTextBox.Location = new System.Drawing.Point(109, 22);
			this.CodeTextBox.Name = "cliend_libelle";
			this.CodeTextBox.Size = new System.Drawing.Size(398, 20);
			this.CodeTextBox.Source = "custname";
			this.CodeTextBox.TabIndex = 1;
			// HeaderLabel
			this.HeaderLabel.BackgroundStyle.Class = "";
			this.HeaderLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.HeaderLabel.Location = new System.Drawing.Point(9, 20);
			this.HeaderLabel.Name = "labelXcliend_libelle";
			this.HeaderLabel.Size = new System.Drawing.Size(80, 23);
			this.HeaderLabel.TabIndex = 0;
			this.HeaderLabel.Text = "{nom}";
			this.HeaderLabel.Text0 = "";
			this.HeaderLabel.TextAlignment = System.Drawing.StringAlignment.Far;
			this.HeaderLabel.TextE = "Name";
			this.HeaderLabel.TextN = "{nom}";
			// SecondTabPage
			this.SecondTabPage.Location = new System.Drawing.Point(4, 22);
			this.SecondTabPage.Name = "tpDetailAlert";
			this.SecondTabPage.Padding = new System.Windows.Forms.Padding(3);
			this.SecondTabPage.Size = new System.Drawing.Size(520, 331);
			this.SecondTabPage.TabIndex = 1;
			this.SecondTabPage.Text = "Details";
			this.SecondTabPage.UseVisualStyleBackColor = true;
			// GescomAllowancesForm
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(584, 462);
			this.Controls.Add(this.MainTabs);
			this.Controls.Add(this.grid);
			this.Controls.Add(this.BluePanel);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "GescomAllowancesForm";
			this.Text = "Form{bon} Reliquat ";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ConfirmClose);
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.CleanUpOnClosed);
			this.Load += new System.EventHandler(this.BuildGridColumns);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnEndKeyDown);
			this.BluePanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
			this.MainTabs.ResumeLayout(false);
			this.FirstTabPage.ResumeLayout(false);
			this.FirstTabPage.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.StartDateBox)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.EndDateBox)).EndInit();
			this.ResumeLayout(false);

        }

        #endregion
    }
}
