/*
 * Builds the form's three-tab editor, a top status panel and a bottom button bar, and wires their
 * events to the form's handlers.
 */
#region

using System;
using System.Windows.Forms;
using System.Drawing;

using DevComponents.DotNetBar;

using RennoRio.BoutonsPro;
using RennoRio.Interfaces;

using Dialogs2;

#endregion

namespace RennoRio.Forms.Param
{
    public partial class ParamActionsForm : _BaseClasses.BaseForm, IExternalForm, IDisposable, IEditMenuNew, IEditMenuDuplicate, IEditMenuDelete, IEditMenuNewDuplicateDelete
    {
        /// <summary>
        /// Layout stays suspended until every property is set. The fill-docked tab control is added
        /// before the top and bottom bars, so it takes only the space they leave.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ParamActionsForm));
            this.tabControl = new _BaseClasses.TabControlClassic();
            this.firstTab = new TabPage();
            this.colorPicker = new ColorPickerButton();
            this.notesTextBox = new _BaseClasses.BindableTextBox();
            this.seventhComboBox = new _BaseClasses.BindableComboBox();
            this.eighthComboLabel = new _BaseClasses.TorlevikLabelX();
            this.browseButton = new ButtonX();
            this.activeCheckBox = new _BaseClasses.BindableCheckBox();
            this.choiceComboBox = new _BaseClasses.BindableComboBox();
            this.sixthComboLabel = new _BaseClasses.TorlevikLabelX();
            this.kindCombo = new _BaseClasses.BindableComboBox();
            this.seventhComboLabel = new _BaseClasses.TorlevikLabelX();
            this.fourthComboBox = new _BaseClasses.BindableComboBox();
            this.fifthComboLabel = new _BaseClasses.TorlevikLabelX();
            this.layoutFileBox = new _BaseClasses.BindableTextBoxFile();
            this.fourthComboLabel = new _BaseClasses.TorlevikLabelX();
            this.groupTree = new _BaseClasses.BindableComboTree();
            this.listCombo = new _BaseClasses.BindableComboBox();
            this.thirdComboLabel = new _BaseClasses.TorlevikLabelX();
            this.firstCheckBox = new _BaseClasses.BindableCheckBox();
            this.secondIntegerInput = new _BaseClasses.BindableIntegerInput();
            this.firstComboBox = new _BaseClasses.BindableComboBox();
            this.firstComboLabel = new _BaseClasses.TorlevikLabelX();
            this.integerLabel = new _BaseClasses.TorlevikLabelX();
            this.firstIntegerInput = new _BaseClasses.BindableIntegerInput();
            this.firstIntegerLabel = new _BaseClasses.TorlevikLabelX();
            this.firstTextBox = new _BaseClasses.BindableTextBox();
            this.secondTextLabel = new _BaseClasses.TorlevikLabelX();
            this.secondTextBox = new _BaseClasses.BindableTextBox();
            this.thirdTextLabel = new _BaseClasses.TorlevikLabelX();
            this.thirdTextBox = new _BaseClasses.BindableTextBox();
            this.fourthTextLabel = new _BaseClasses.TorlevikLabelX();
            this.fourthTextBox = new _BaseClasses.BindableTextBox();
            this.firstTextLabel = new _BaseClasses.TorlevikLabelX();
            this.secondTab = new TabPage();
            this.rightsLabel = new _BaseClasses.TorlevikLabelX();
            this.firstRightsBox = new _BaseClasses.BindableDroitsBox();
            this.secondRightsLabel = new _BaseClasses.TorlevikLabelX();
            this.secondRightsBox = new _BaseClasses.BindableDroitsBox();
            this.thirdTab = new TabPage();
            this.dbNameBox = new _BaseClasses.BindableTextBox();
            this.filePathBox = new _BaseClasses.BindableTextBoxFile();
            this.secondCheckBox = new _BaseClasses.BindableCheckBox();
            this.colorPanel = new Panel();
            this.statusLabel = new _BaseClasses.LabelX();
            this.actionButton = new BleuPro();
            this.duplicateButton = new ButtonXPro();
            this.deleteButton = new ButtonXPro();
            this.naviguer = new ButtonXPro();
            this.newItem = new ButtonItemPro();
            this.duplicateItem = new ButtonItemPro();
            this.deleteItem = new ButtonItemPro();
            this.editItem = new ButtonItemPro();
            this.newDuplicateDeleteHost = new ButtonXPro();
            this.firstMenuItem = new ButtonItemPro();
            this.secondMenuItem = new ButtonItemPro();
            this.browseMenuItem = new ButtonItemPro();
            this.fifthMenuItem = new ButtonItemPro();
            this.thirdMenuItem = new ButtonItemPro();
            this.fourthMenuItem = new ButtonItemPro();
            this.newButton = new ButtonXPro();
            this.colorLabel = new _BaseClasses.TorlevikLabelX();
            this.tabControl.SuspendLayout();
            this.firstTab.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.secondIntegerInput)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.firstIntegerInput)).BeginInit();
            this.secondTab.SuspendLayout();
            this.thirdTab.SuspendLayout();
            this.colorPanel.SuspendLayout();
            this.actionButton.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.firstTab);
            this.tabControl.Controls.Add(this.secondTab);
            this.tabControl.Controls.Add(this.thirdTab);
            this.tabControl.Dock = DockStyle.Fill;
            this.tabControl.Location = new Point(0, 41);
            this.tabControl.Name = StringPool.GetString(713842);
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new Size(716, 390);
            this.tabControl.TabIndex = 4;
            // 
            // firstTab
            // 
            this.firstTab.BackColor = Color.White;
            this.firstTab.Controls.Add(this.colorLabel);
            this.firstTab.Controls.Add(this.colorPicker);
            this.firstTab.Controls.Add(this.notesTextBox);
            this.firstTab.Controls.Add(this.seventhComboBox);
            this.firstTab.Controls.Add(this.eighthComboLabel);
            this.firstTab.Controls.Add(this.browseButton);
            this.firstTab.Controls.Add(this.activeCheckBox);
            this.firstTab.Controls.Add(this.choiceComboBox);
            this.firstTab.Controls.Add(this.sixthComboLabel);
            this.firstTab.Controls.Add(this.kindCombo);
            this.firstTab.Controls.Add(this.seventhComboLabel);
            this.firstTab.Controls.Add(this.fourthComboBox);
            this.firstTab.Controls.Add(this.fifthComboLabel);
            this.firstTab.Controls.Add(this.layoutFileBox);
            this.firstTab.Controls.Add(this.fourthComboLabel);
            this.firstTab.Controls.Add(this.groupTree);
            this.firstTab.Controls.Add(this.listCombo);
            this.firstTab.Controls.Add(this.thirdComboLabel);
            this.firstTab.Controls.Add(this.firstCheckBox);
            this.firstTab.Controls.Add(this.secondIntegerInput);
            this.firstTab.Controls.Add(this.firstComboBox);
            this.firstTab.Controls.Add(this.firstComboLabel);
            this.firstTab.Controls.Add(this.integerLabel);
            this.firstTab.Controls.Add(this.firstIntegerInput);
            this.firstTab.Controls.Add(this.firstIntegerLabel);
            this.firstTab.Controls.Add(this.firstTextBox);
            this.firstTab.Controls.Add(this.secondTextLabel);
            this.firstTab.Controls.Add(this.secondTextBox);
            this.firstTab.Controls.Add(this.thirdTextLabel);
            this.firstTab.Controls.Add(this.thirdTextBox);
            this.firstTab.Controls.Add(this.fourthTextLabel);
            this.firstTab.Controls.Add(this.fourthTextBox);
            this.firstTab.Controls.Add(this.firstTextLabel);
            this.firstTab.Location = new Point(4, 22);
            this.firstTab.Name = StringPool.GetString(1434369);
            this.firstTab.Padding = new Padding(3);
            this.firstTab.Size = new Size(708, 364);
            this.firstTab.TabIndex = 0;
            this.firstTab.Text = StringPool.GetString(13235);
            // 
            // colorPicker
            // 
            this.colorPicker.AccessibleRole = AccessibleRole.PushButton;
            this.colorPicker.ColorTable = eButtonColor.OrangeWithBackground;
            this.colorPicker.Image = ((Image)(resources.GetObject(StringPool.GetString(1434394))));
            this.colorPicker.Location = new Point(553, 142);
            this.colorPicker.Name = StringPool.GetString(1434443);
            this.colorPicker.SelectedColorImageRectangle = new Rectangle(2, 2, 12, 12);
            this.colorPicker.Size = new Size(37, 23);
            this.colorPicker.Style = eDotNetBarStyle.StyleManagerControlled;
            this.colorPicker.TabIndex = 32;
            this.colorPicker.SelectedColorChanged += new EventHandler(this.OnColorChanged);
            // 
            // notesTextBox
            // 
            this.notesTextBox.Border.Class = StringPool.GetString(9106);
            this.notesTextBox.Border.CornerType = eCornerType.Square;
            this.notesTextBox.Location = new Point(482, 285);
            this.notesTextBox.Name = StringPool.GetString(1434480);
            this.notesTextBox.Size = new Size(181, 20);
            this.notesTextBox.Source = StringPool.GetString(1336782);
            this.notesTextBox.TabIndex = 25;
            // 
            // seventhComboBox
            // 
            this.seventhComboBox.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            this.seventhComboBox.AutoCompleteSource = AutoCompleteSource.ListItems;
            this.seventhComboBox.DisplayMember = StringPool.GetString(9748);
            this.seventhComboBox.DrawMode = DrawMode.OwnerDrawFixed;
            this.seventhComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.seventhComboBox.FormattingEnabled = true;
            this.seventhComboBox.ItemHeight = 14;
            this.seventhComboBox.Location = new Point(136, 285);
            this.seventhComboBox.Name = StringPool.GetString(1434513);
            this.seventhComboBox.Size = new Size(332, 20);
            this.seventhComboBox.Source = StringPool.GetString(1336752);
            this.seventhComboBox.Style = eDotNetBarStyle.StyleManagerControlled;
            this.seventhComboBox.TabIndex = 24;
            // 
            // eighthComboLabel
            // 
            this.eighthComboLabel.BackgroundStyle.Class = "";
            this.eighthComboLabel.BackgroundStyle.CornerType = eCornerType.Square;
            this.eighthComboLabel.Location = new Point(-4, 282);
            this.eighthComboLabel.Name = StringPool.GetString(963083);
            this.eighthComboLabel.Size = new Size(134, 23);
            this.eighthComboLabel.TabIndex = 23;
            this.eighthComboLabel.Text = StringPool.GetString(1434550);
            this.eighthComboLabel.Text0 = "";
            this.eighthComboLabel.TextAlignment = StringAlignment.Far;
            this.eighthComboLabel.TextE = StringPool.GetString(1434575);
            this.eighthComboLabel.TextN = StringPool.GetString(1434550);
            // 
            // browseButton
            // 
            this.browseButton.AccessibleRole = AccessibleRole.PushButton;
            this.browseButton.ColorTable = eButtonColor.OrangeWithBackground;
            this.browseButton.Image = Resources2.recurr;
            this.browseButton.Location = new Point(640, 327);
            this.browseButton.Name = StringPool.GetString(1434598);
            this.browseButton.Size = new Size(23, 23);
            this.browseButton.Style = eDotNetBarStyle.StyleManagerControlled;
            this.browseButton.TabIndex = 30;
            this.browseButton.Click += new EventHandler(this.OnEditTextClick);
            // 
            // activeCheckBox
            // 
            this.activeCheckBox.BackgroundStyle.Class = "";
            this.activeCheckBox.BackgroundStyle.CornerType = eCornerType.Square;
            this.activeCheckBox.Location = new Point(560, 326);
            this.activeCheckBox.Name = StringPool.GetString(1434621);
            this.activeCheckBox.Size = new Size(74, 23);
            this.activeCheckBox.Source = StringPool.GetString(119755);
            this.activeCheckBox.Style = eDotNetBarStyle.StyleManagerControlled;
            this.activeCheckBox.TabIndex = 29;
            this.activeCheckBox.Text = StringPool.GetString(1434660);
            this.activeCheckBox.TextE = StringPool.GetString(1434660);
            this.activeCheckBox.TextN = StringPool.GetString(1434679);
            // 
            // choiceComboBox
            // 
            this.choiceComboBox.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            this.choiceComboBox.AutoCompleteSource = AutoCompleteSource.ListItems;
            this.choiceComboBox.DisplayMember = StringPool.GetString(9748);
            this.choiceComboBox.DrawMode = DrawMode.OwnerDrawFixed;
            this.choiceComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.choiceComboBox.FormattingEnabled = true;
            this.choiceComboBox.ItemHeight = 14;
            this.choiceComboBox.Location = new Point(314, 328);
            this.choiceComboBox.Name = StringPool.GetString(1434702);
            this.choiceComboBox.Size = new Size(232, 20);
            this.choiceComboBox.Source = StringPool.GetString(118795);
            this.choiceComboBox.Style = eDotNetBarStyle.StyleManagerControlled;
            this.choiceComboBox.TabIndex = 28;
            // 
            // sixthComboLabel
            // 
            this.sixthComboLabel.BackgroundStyle.Class = "";
            this.sixthComboLabel.BackgroundStyle.CornerType = eCornerType.Square;
            this.sixthComboLabel.Location = new Point(231, 326);
            this.sixthComboLabel.Name = StringPool.GetString(963212);
            this.sixthComboLabel.Size = new Size(77, 23);
            this.sixthComboLabel.TabIndex = 27;
            this.sixthComboLabel.Text = StringPool.GetString(1434727);
            this.sixthComboLabel.Text0 = "";
            this.sixthComboLabel.TextAlignment = StringAlignment.Far;
            this.sixthComboLabel.TextE = StringPool.GetString(1434752);
            this.sixthComboLabel.TextN = StringPool.GetString(1434773);
            // 
            // kindCombo
            // 
            this.kindCombo.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            this.kindCombo.AutoCompleteSource = AutoCompleteSource.ListItems;
            this.kindCombo.DisplayMember = StringPool.GetString(9748);
            this.kindCombo.DrawMode = DrawMode.OwnerDrawFixed;
            this.kindCombo.DropDownStyle = ComboBoxStyle.DropDownList;
            this.kindCombo.FormattingEnabled = true;
            this.kindCombo.ItemHeight = 14;
            this.kindCombo.Location = new Point(136, 256);
            this.kindCombo.Name = StringPool.GetString(1434796);
            this.kindCombo.Size = new Size(114, 20);
            this.kindCombo.Source = StringPool.GetString(121783);
            this.kindCombo.Style = eDotNetBarStyle.StyleManagerControlled;
            this.kindCombo.TabIndex = 22;
            // 
            // seventhComboLabel
            // 
            this.seventhComboLabel.BackgroundStyle.Class = "";
            this.seventhComboLabel.BackgroundStyle.CornerType = eCornerType.Square;
            this.seventhComboLabel.Location = new Point(-4, 253);
            this.seventhComboLabel.Name = StringPool.GetString(1334038);
            this.seventhComboLabel.Size = new Size(134, 23);
            this.seventhComboLabel.TabIndex = 21;
            this.seventhComboLabel.Text = StringPool.GetString(1434825);
            this.seventhComboLabel.Text0 = "";
            this.seventhComboLabel.TextAlignment = StringAlignment.Far;
            this.seventhComboLabel.TextE = StringPool.GetString(1434856);
            this.seventhComboLabel.TextN = StringPool.GetString(1434887);
            // 
            // fourthComboBox
            // 
            this.fourthComboBox.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            this.fourthComboBox.AutoCompleteSource = AutoCompleteSource.ListItems;
            this.fourthComboBox.DisplayMember = StringPool.GetString(9748);
            this.fourthComboBox.DrawMode = DrawMode.OwnerDrawFixed;
            this.fourthComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.fourthComboBox.FormattingEnabled = true;
            this.fourthComboBox.ItemHeight = 14;
            this.fourthComboBox.Location = new Point(136, 230);
            this.fourthComboBox.Name = StringPool.GetString(963338);
            this.fourthComboBox.Size = new Size(114, 20);
            this.fourthComboBox.Source = StringPool.GetString(114931);
            this.fourthComboBox.Style = eDotNetBarStyle.StyleManagerControlled;
            this.fourthComboBox.TabIndex = 19;
            // 
            // fifthComboLabel
            // 
            this.fifthComboLabel.BackgroundStyle.Class = "";
            this.fifthComboLabel.BackgroundStyle.CornerType = eCornerType.Square;
            this.fifthComboLabel.Location = new Point(-4, 227);
            this.fifthComboLabel.Name = StringPool.GetString(8868);
            this.fifthComboLabel.Size = new Size(134, 23);
            this.fifthComboLabel.TabIndex = 18;
            this.fifthComboLabel.Text = StringPool.GetString(963408);
            this.fifthComboLabel.Text0 = "";
            this.fifthComboLabel.TextAlignment = StringAlignment.Far;
            this.fifthComboLabel.TextE = StringPool.GetString(963433);
            this.fifthComboLabel.TextN = StringPool.GetString(963456);
            // 
            // layoutFileBox
            // 
            this.layoutFileBox.Border.Class = StringPool.GetString(9106);
            this.layoutFileBox.Border.CornerType = eCornerType.Square;
            this.layoutFileBox.ButtonCustom.Shortcut = (eShortcut)(Keys.Control | Keys.Enter);
            this.layoutFileBox.ButtonCustom.Visible = true;
            this.layoutFileBox.DialogPrompt = "";
            this.layoutFileBox.Extensions = new string[] { StringPool.GetString(964081) };
            this.layoutFileBox.InitialDirectory = StringPool.GetString(9177);
            this.layoutFileBox.Location = new Point(136, 201);
            this.layoutFileBox.Name = StringPool.GetString(1434916);
            this.layoutFileBox.Size = new Size(332, 20);
            this.layoutFileBox.Source = StringPool.GetString(114910);
            this.layoutFileBox.TabIndex = 17;
            // 
            // fourthComboLabel
            // 
            this.fourthComboLabel.BackgroundStyle.Class = "";
            this.fourthComboLabel.BackgroundStyle.CornerType = eCornerType.Square;
            this.fourthComboLabel.Location = new Point(-4, 198);
            this.fourthComboLabel.Name = StringPool.GetString(704718);
            this.fourthComboLabel.Size = new Size(134, 23);
            this.fourthComboLabel.TabIndex = 16;
            this.fourthComboLabel.Text = StringPool.GetString(1434957);
            this.fourthComboLabel.Text0 = "";
            this.fourthComboLabel.TextAlignment = StringAlignment.Far;
            this.fourthComboLabel.TextE = StringPool.GetString(964202);
            this.fourthComboLabel.TextN = StringPool.GetString(964202);
            // 
            // groupTree
            // 
            this.groupTree.BackColor = SystemColors.Window;
            this.groupTree.BackgroundStyle.Class = StringPool.GetString(9106);
            this.groupTree.BackgroundStyle.CornerType = eCornerType.Square;
            this.groupTree.ButtonDropDown.Visible = true;
            this.groupTree.Location = new Point(136, 172);
            this.groupTree.Name = StringPool.GetString(1434996);
            this.groupTree.Size = new Size(332, 23);
            this.groupTree.Source = StringPool.GetString(131163);
            this.groupTree.Style = eDotNetBarStyle.StyleManagerControlled;
            this.groupTree.TabIndex = 15;
            // 
            // listCombo
            // 
            this.listCombo.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            this.listCombo.AutoCompleteSource = AutoCompleteSource.ListItems;
            this.listCombo.DisplayMember = StringPool.GetString(9748);
            this.listCombo.DrawMode = DrawMode.OwnerDrawFixed;
            this.listCombo.DropDownStyle = ComboBoxStyle.DropDownList;
            this.listCombo.FormattingEnabled = true;
            this.listCombo.ItemHeight = 14;
            this.listCombo.Location = new Point(354, 146);
            this.listCombo.Name = StringPool.GetString(1435029);
            this.listCombo.Size = new Size(114, 20);
            this.listCombo.Source = StringPool.GetString(119650);
            this.listCombo.Style = eDotNetBarStyle.StyleManagerControlled;
            this.listCombo.TabIndex = 13;
            // 
            // thirdComboLabel
            // 
            this.thirdComboLabel.BackgroundStyle.Class = "";
            this.thirdComboLabel.BackgroundStyle.CornerType = eCornerType.Square;
            this.thirdComboLabel.Location = new Point(277, 143);
            this.thirdComboLabel.Name = StringPool.GetString(885489);
            this.thirdComboLabel.Size = new Size(65, 23);
            this.thirdComboLabel.TabIndex = 12;
            this.thirdComboLabel.Text = StringPool.GetString(1435060);
            this.thirdComboLabel.Text0 = "";
            this.thirdComboLabel.TextAlignment = StringAlignment.Far;
            this.thirdComboLabel.TextE = StringPool.GetString(1435060);
            this.thirdComboLabel.TextN = StringPool.GetString(1435060);
            // 
            // firstCheckBox
            // 
            this.firstCheckBox.BackgroundStyle.Class = "";
            this.firstCheckBox.BackgroundStyle.CornerType = eCornerType.Square;
            this.firstCheckBox.Location = new Point(133, 324);
            this.firstCheckBox.Name = StringPool.GetString(962309);
            this.firstCheckBox.Size = new Size(108, 23);
            this.firstCheckBox.Source = StringPool.GetString(118780);
            this.firstCheckBox.Style = eDotNetBarStyle.StyleManagerControlled;
            this.firstCheckBox.TabIndex = 26;
            this.firstCheckBox.Text = StringPool.GetString(1435073);
            this.firstCheckBox.TextE = StringPool.GetString(1435108);
            this.firstCheckBox.TextN = StringPool.GetString(1435135);
            this.firstCheckBox.CheckedChangedEx += new DevComponents.DotNetBar.Controls.CheckBoxXChangeEventHandler(this.ToggleSelectionControls);
            // 
            // secondIntegerInput
            // 
            this.secondIntegerInput.BackgroundStyle.Class = StringPool.GetString(9244);
            this.secondIntegerInput.BackgroundStyle.CornerType = eCornerType.Square;
            this.secondIntegerInput.ButtonFreeText.Shortcut = eShortcut.F2;
            this.secondIntegerInput.Increment = 0;
            this.secondIntegerInput.Location = new Point(256, 230);
            this.secondIntegerInput.MaxValue = 9;
            this.secondIntegerInput.MinValue = 0;
            this.secondIntegerInput.Name = StringPool.GetString(1435168);
            this.secondIntegerInput.ShowUpDown = true;
            this.secondIntegerInput.Size = new Size(55, 20);
            this.secondIntegerInput.Source = StringPool.GetString(30371);
            this.secondIntegerInput.TabIndex = 20;
            this.secondIntegerInput.Value = 1;
            // 
            // firstComboBox
            // 
            this.firstComboBox.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            this.firstComboBox.AutoCompleteSource = AutoCompleteSource.ListItems;
            this.firstComboBox.DisplayMember = StringPool.GetString(9748);
            this.firstComboBox.DrawMode = DrawMode.OwnerDrawFixed;
            this.firstComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.firstComboBox.FormattingEnabled = true;
            this.firstComboBox.ItemHeight = 14;
            this.firstComboBox.Location = new Point(136, 146);
            this.firstComboBox.Name = StringPool.GetString(1381044);
            this.firstComboBox.Size = new Size(114, 20);
            this.firstComboBox.Source = StringPool.GetString(114985);
            this.firstComboBox.Style = eDotNetBarStyle.StyleManagerControlled;
            this.firstComboBox.TabIndex = 11;
            // 
            // firstComboLabel
            // 
            this.firstComboLabel.BackgroundStyle.Class = "";
            this.firstComboLabel.BackgroundStyle.CornerType = eCornerType.Square;
            this.firstComboLabel.Location = new Point(13, 172);
            this.firstComboLabel.Name = StringPool.GetString(1092149);
            this.firstComboLabel.Size = new Size(117, 23);
            this.firstComboLabel.TabIndex = 14;
            this.firstComboLabel.Text = StringPool.GetString(23818);
            this.firstComboLabel.Text0 = "";
            this.firstComboLabel.TextAlignment = StringAlignment.Far;
            this.firstComboLabel.TextE = StringPool.GetString(23818);
            this.firstComboLabel.TextN = StringPool.GetString(23818);
            // 
            // integerLabel
            // 
            this.integerLabel.BackgroundStyle.Class = "";
            this.integerLabel.BackgroundStyle.CornerType = eCornerType.Square;
            this.integerLabel.Location = new Point(13, 143);
            this.integerLabel.Name = StringPool.GetString(704538);
            this.integerLabel.Size = new Size(117, 23);
            this.integerLabel.TabIndex = 10;
            this.integerLabel.Text = StringPool.GetString(1381067);
            this.integerLabel.Text0 = "";
            this.integerLabel.TextAlignment = StringAlignment.Far;
            this.integerLabel.TextE = StringPool.GetString(1381096);
            this.integerLabel.TextN = StringPool.GetString(1381119);
            // 
            // firstIntegerInput
            // 
            this.firstIntegerInput.BackgroundStyle.Class = StringPool.GetString(9244);
            this.firstIntegerInput.BackgroundStyle.CornerType = eCornerType.Square;
            this.firstIntegerInput.ButtonFreeText.Shortcut = eShortcut.F2;
            this.firstIntegerInput.Increment = 0;
            this.firstIntegerInput.Location = new Point(608, 19);
            this.firstIntegerInput.MaxValue = 99;
            this.firstIntegerInput.MinValue = 0;
            this.firstIntegerInput.Name = StringPool.GetString(1209406);
            this.firstIntegerInput.ShowUpDown = true;
            this.firstIntegerInput.Size = new Size(55, 20);
            this.firstIntegerInput.Source = StringPool.GetString(457765);
            this.firstIntegerInput.TabIndex = 9;
            // 
            // firstIntegerLabel
            // 
            this.firstIntegerLabel.BackgroundStyle.Class = "";
            this.firstIntegerLabel.BackgroundStyle.CornerType = eCornerType.Square;
            this.firstIntegerLabel.Location = new Point(482, 18);
            this.firstIntegerLabel.Name = StringPool.GetString(12517);
            this.firstIntegerLabel.Size = new Size(117, 23);
            this.firstIntegerLabel.TabIndex = 8;
            this.firstIntegerLabel.Text = StringPool.GetString(1435211);
            this.firstIntegerLabel.Text0 = "";
            this.firstIntegerLabel.TextAlignment = StringAlignment.Far;
            this.firstIntegerLabel.TextE = StringPool.GetString(1435226);
            this.firstIntegerLabel.TextN = StringPool.GetString(1435245);
            // 
            // firstTextBox
            // 
            this.firstTextBox.Border.Class = StringPool.GetString(9106);
            this.firstTextBox.Border.CornerType = eCornerType.Square;
            this.firstTextBox.Location = new Point(136, 99);
            this.firstTextBox.Name = StringPool.GetString(1435268);
            this.firstTextBox.Size = new Size(290, 20);
            this.firstTextBox.Source = StringPool.GetString(1430176);
            this.firstTextBox.TabIndex = 7;
            // 
            // secondTextLabel
            // 
            this.secondTextLabel.BackgroundStyle.Class = "";
            this.secondTextLabel.BackgroundStyle.CornerType = eCornerType.Square;
            this.secondTextLabel.Location = new Point(13, 96);
            this.secondTextLabel.Name = StringPool.GetString(12353);
            this.secondTextLabel.Size = new Size(117, 23);
            this.secondTextLabel.TabIndex = 6;
            this.secondTextLabel.Text = StringPool.GetString(1435301);
            this.secondTextLabel.Text0 = "";
            this.secondTextLabel.TextAlignment = StringAlignment.Far;
            this.secondTextLabel.TextE = StringPool.GetString(1435326);
            this.secondTextLabel.TextN = StringPool.GetString(1435351);
            // 
            // secondTextBox
            // 
            this.secondTextBox.Border.Class = StringPool.GetString(9106);
            this.secondTextBox.Border.CornerType = eCornerType.Square;
            this.secondTextBox.Location = new Point(136, 73);
            this.secondTextBox.Name = StringPool.GetString(1055014);
            this.secondTextBox.Size = new Size(290, 20);
            this.secondTextBox.Source = StringPool.GetString(1430146);
            this.secondTextBox.TabIndex = 5;
            // 
            // thirdTextLabel
            // 
            this.thirdTextLabel.BackgroundStyle.Class = "";
            this.thirdTextLabel.BackgroundStyle.CornerType = eCornerType.Square;
            this.thirdTextLabel.Location = new Point(13, 70);
            this.thirdTextLabel.Name = StringPool.GetString(9387);
            this.thirdTextLabel.Size = new Size(117, 23);
            this.thirdTextLabel.TabIndex = 4;
            this.thirdTextLabel.Text = StringPool.GetString(1435386);
            this.thirdTextLabel.Text0 = "";
            this.thirdTextLabel.TextAlignment = StringAlignment.Far;
            this.thirdTextLabel.TextE = StringPool.GetString(1435411);
            this.thirdTextLabel.TextN = StringPool.GetString(1435436);
            // 
            // thirdTextBox
            // 
            this.thirdTextBox.Border.Class = StringPool.GetString(9106);
            this.thirdTextBox.Border.CornerType = eCornerType.Square;
            this.thirdTextBox.Location = new Point(136, 47);
            this.thirdTextBox.Name = StringPool.GetString(885246);
            this.thirdTextBox.Size = new Size(290, 20);
            this.thirdTextBox.Source = StringPool.GetString(1430116);
            this.thirdTextBox.TabIndex = 3;
            // 
            // fourthTextLabel
            // 
            this.fourthTextLabel.BackgroundStyle.Class = "";
            this.fourthTextLabel.BackgroundStyle.CornerType = eCornerType.Square;
            this.fourthTextLabel.Location = new Point(13, 44);
            this.fourthTextLabel.Name = StringPool.GetString(8926);
            this.fourthTextLabel.Size = new Size(117, 23);
            this.fourthTextLabel.TabIndex = 2;
            this.fourthTextLabel.Text = StringPool.GetString(1435471);
            this.fourthTextLabel.Text0 = "";
            this.fourthTextLabel.TextAlignment = StringAlignment.Far;
            this.fourthTextLabel.TextE = StringPool.GetString(1435496);
            this.fourthTextLabel.TextN = StringPool.GetString(1435521);
            // 
            // fourthTextBox
            // 
            this.fourthTextBox.Border.Class = StringPool.GetString(9106);
            this.fourthTextBox.Border.CornerType = eCornerType.Square;
            this.fourthTextBox.Location = new Point(136, 21);
            this.fourthTextBox.Name = StringPool.GetString(1055124);
            this.fourthTextBox.Size = new Size(290, 20);
            this.fourthTextBox.Source = StringPool.GetString(360823);
            this.fourthTextBox.TabIndex = 1;
            // 
            // firstTextLabel
            // 
            this.firstTextLabel.BackgroundStyle.Class = "";
            this.firstTextLabel.BackgroundStyle.CornerType = eCornerType.Square;
            this.firstTextLabel.Location = new Point(13, 18);
            this.firstTextLabel.Name = StringPool.GetString(9022);
            this.firstTextLabel.Size = new Size(117, 23);
            this.firstTextLabel.TabIndex = 0;
            this.firstTextLabel.Text = StringPool.GetString(1435556);
            this.firstTextLabel.Text0 = "";
            this.firstTextLabel.TextAlignment = StringAlignment.Far;
            this.firstTextLabel.TextE = StringPool.GetString(703958);
            this.firstTextLabel.TextN = StringPool.GetString(703983);
            // 
            // secondTab
            // 
            this.secondTab.Controls.Add(this.rightsLabel);
            this.secondTab.Controls.Add(this.firstRightsBox);
            this.secondTab.Controls.Add(this.secondRightsLabel);
            this.secondTab.Controls.Add(this.secondRightsBox);
            this.secondTab.Location = new Point(4, 22);
            this.secondTab.Name = StringPool.GetString(1435581);
            this.secondTab.Padding = new Padding(3);
            this.secondTab.Size = new Size(708, 364);
            this.secondTab.TabIndex = 1;
            this.secondTab.Text = StringPool.GetString(1435608);
            this.secondTab.UseVisualStyleBackColor = true;
            // 
            // rightsLabel
            // 
            this.rightsLabel.BackgroundStyle.Class = "";
            this.rightsLabel.BackgroundStyle.CornerType = eCornerType.Square;
            this.rightsLabel.Location = new Point(379, 19);
            this.rightsLabel.Name = StringPool.GetString(966369);
            this.rightsLabel.Size = new Size(262, 23);
            this.rightsLabel.TabIndex = 6;
            this.rightsLabel.Text = StringPool.GetString(958915);
            this.rightsLabel.Text0 = "";
            this.rightsLabel.TextAlignment = StringAlignment.Center;
            this.rightsLabel.TextE = StringPool.GetString(958885);
            this.rightsLabel.TextN = StringPool.GetString(958898);
            // 
            // firstRightsBox
            // 
            this.firstRightsBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            this.firstRightsBox.BackColor = SystemColors.Control;
            this.firstRightsBox.Location = new Point(379, 48);
            this.firstRightsBox.Name = StringPool.GetString(1384319);
            this.firstRightsBox.Size = new Size(262, 297);
            this.firstRightsBox.Source = StringPool.GetString(121762);
            this.firstRightsBox.TabIndex = 7;
            this.firstRightsBox.Value = "";
            // 
            // secondRightsLabel
            // 
            this.secondRightsLabel.BackgroundStyle.Class = "";
            this.secondRightsLabel.BackgroundStyle.CornerType = eCornerType.Square;
            this.secondRightsLabel.Location = new Point(67, 19);
            this.secondRightsLabel.Name = StringPool.GetString(966457);
            this.secondRightsLabel.Size = new Size(262, 23);
            this.secondRightsLabel.TabIndex = 4;
            this.secondRightsLabel.Text = StringPool.GetString(1384356);
            this.secondRightsLabel.Text0 = "";
            this.secondRightsLabel.TextAlignment = StringAlignment.Center;
            this.secondRightsLabel.TextE = StringPool.GetString(1384377);
            this.secondRightsLabel.TextN = StringPool.GetString(1265176);
            // 
            // secondRightsBox
            // 
            this.secondRightsBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            this.secondRightsBox.BackColor = SystemColors.Control;
            this.secondRightsBox.Location = new Point(67, 48);
            this.secondRightsBox.Name = StringPool.GetString(1384386);
            this.secondRightsBox.Size = new Size(262, 297);
            this.secondRightsBox.Source = StringPool.GetString(121804);
            this.secondRightsBox.TabIndex = 5;
            this.secondRightsBox.Value = "";
            // 
            // thirdTab
            // 
            this.thirdTab.Controls.Add(this.dbNameBox);
            this.thirdTab.Controls.Add(this.filePathBox);
            this.thirdTab.Controls.Add(this.secondCheckBox);
            this.thirdTab.Location = new Point(4, 22);
            this.thirdTab.Name = StringPool.GetString(965516);
            this.thirdTab.Size = new Size(708, 364);
            this.thirdTab.TabIndex = 3;
            this.thirdTab.Text = StringPool.GetString(965551);
            this.thirdTab.UseVisualStyleBackColor = true;
            // 
            // dbNameBox
            // 
            this.dbNameBox.Border.Class = StringPool.GetString(9106);
            this.dbNameBox.Border.CornerType = eCornerType.Square;
            this.dbNameBox.ButtonCustom.Visible = true;
            this.dbNameBox.ButtonCustom2.Text = StringPool.GetString(25178);
            this.dbNameBox.ButtonCustom2.Visible = true;
            this.dbNameBox.Location = new Point(76, 70);
            this.dbNameBox.Name = StringPool.GetString(965572);
            this.dbNameBox.Size = new Size(287, 20);
            this.dbNameBox.Source = StringPool.GetString(27697);
            this.dbNameBox.TabIndex = 1;
            this.dbNameBox.ButtonCustomClick += new EventHandler(this.PickFromList);
            this.dbNameBox.ButtonCustom2Click += new EventHandler(this.LoadDbContent);
            this.dbNameBox.TextChanged += new EventHandler(this.UpdateDbButtonText);
            // 
            // filePathBox
            // 
            this.filePathBox.Border.Class = StringPool.GetString(9106);
            this.filePathBox.Border.CornerType = eCornerType.Square;
            this.filePathBox.ButtonCustom.Shortcut = (eShortcut)(Keys.Control | Keys.Enter);
            this.filePathBox.ButtonCustom.Visible = true;
            this.filePathBox.ButtonCustom2.Text = StringPool.GetString(25178);
            this.filePathBox.ButtonCustom2.Visible = true;
            this.filePathBox.DialogPrompt = "";
            this.filePathBox.Extensions = new string[] { StringPool.GetString(958873) };
            this.filePathBox.InitialDirectory = StringPool.GetString(9177);
            this.filePathBox.Location = new Point(62, 55);
            this.filePathBox.Name = StringPool.GetString(965611);
            this.filePathBox.Size = new Size(287, 20);
            this.filePathBox.Source = StringPool.GetString(27697);
            this.filePathBox.TabIndex = 1;
            this.filePathBox.ButtonCustom2Click += new EventHandler(this.BrowseFile);
            this.filePathBox.TextChanged += new EventHandler(this.UpdateFileButtonState);
            // 
            // secondCheckBox
            // 
            this.secondCheckBox.BackgroundStyle.Class = "";
            this.secondCheckBox.BackgroundStyle.CornerType = eCornerType.Square;
            this.secondCheckBox.Location = new Point(62, 26);
            this.secondCheckBox.Name = StringPool.GetString(965654);
            this.secondCheckBox.Size = new Size(151, 23);
            this.secondCheckBox.Source = StringPool.GetString(958363);
            this.secondCheckBox.Style = eDotNetBarStyle.StyleManagerControlled;
            this.secondCheckBox.TabIndex = 0;
            this.secondCheckBox.Text = StringPool.GetString(965689);
            this.secondCheckBox.TextE = StringPool.GetString(965730);
            this.secondCheckBox.TextN = StringPool.GetString(965730);
            this.secondCheckBox.CheckedChangedEx += new DevComponents.DotNetBar.Controls.CheckBoxXChangeEventHandler(this.ToggleNameInputs);
            // 
            // colorPanel
            // 
            this.colorPanel.Controls.Add(this.statusLabel);
            this.colorPanel.Dock = DockStyle.Top;
            this.colorPanel.Location = new Point(0, 0);
            this.colorPanel.Name = StringPool.GetString(961568);
            this.colorPanel.Size = new Size(716, 41);
            this.colorPanel.TabIndex = 5;
            // 
            // statusLabel
            // 
            this.statusLabel.AutoSize = true;
            this.statusLabel.BackgroundStyle.Class = "";
            this.statusLabel.BackgroundStyle.CornerType = eCornerType.Square;
            this.statusLabel.Location = new Point(12, 12);
            this.statusLabel.Name = StringPool.GetString(587669);
            this.statusLabel.Size = new Size(41, 15);
            this.statusLabel.TabIndex = 0;
            this.statusLabel.Text = StringPool.GetString(587669);
            // 
            // actionButton
            // 
            this.actionButton.Controls.Add(this.duplicateButton);
            this.actionButton.Controls.Add(this.deleteButton);
            this.actionButton.Controls.Add(this.naviguer);
            this.actionButton.Controls.Add(this.newDuplicateDeleteHost);
            this.actionButton.Controls.Add(this.newButton);
            this.actionButton.Dock = DockStyle.Bottom;
            this.actionButton.Location = new Point(0, 431);
            this.actionButton.MaximumSize = new Size(0, 0);
            this.actionButton.MinimumSize = new Size(0, 0);
            this.actionButton.Name = StringPool.GetString(352758);
            this.actionButton.PrefUserName = null;
            this.actionButton.Size = new Size(716, 58);
            this.actionButton.TabIndex = 3;
            // 
            // duplicateButton
            // 
            this.duplicateButton.AccessibleRole = AccessibleRole.PushButton;
            this.duplicateButton.Font = new Font(StringPool.GetString(21598), 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.duplicateButton.Image = Resources2.saveclose32;
            this.duplicateButton.Location = new Point(563, 6);
            this.duplicateButton.Name = StringPool.GetString(352775);
            this.duplicateButton.Size = new Size(120, 48);
            this.duplicateButton.SubItemsExpandWidth = 16;
            this.duplicateButton.TabIndex = 4;
            this.duplicateButton.Text = StringPool.GetString(352808);
            this.duplicateButton.TextE = StringPool.GetString(352831);
            this.duplicateButton.TextN = StringPool.GetString(352840);
            this.duplicateButton.ClickInButton += new ButtonXPro.ClickInButtonHandler(this.OnSaveClick);
            // 
            // deleteButton
            // 
            this.deleteButton.AccessibleRole = AccessibleRole.PushButton;
            this.deleteButton.Font = new Font(StringPool.GetString(21598), 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.deleteButton.Image = Resources2.cancelclose32;
            this.deleteButton.Location = new Point(433, 6);
            this.deleteButton.Name = StringPool.GetString(352855);
            this.deleteButton.Size = new Size(120, 48);
            this.deleteButton.SubItemsExpandWidth = 16;
            this.deleteButton.TabIndex = 3;
            this.deleteButton.Text = StringPool.GetString(8831);
            this.deleteButton.TextE = StringPool.GetString(22144);
            this.deleteButton.TextN = StringPool.GetString(352888);
            this.deleteButton.ClickInButton += new ButtonXPro.ClickInButtonHandler(this.OnCloseClick);
            // 
            // naviguer
            // 
            this.naviguer.AccessibleRole = AccessibleRole.PushButton;
            this.naviguer.Font = new Font(StringPool.GetString(21598), 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.naviguer.Image = Resources2.go_top32;
            this.naviguer.Location = new Point(305, 6);
            this.naviguer.Name = StringPool.GetString(703768);
            this.naviguer.Naviguer = true;
            this.naviguer.Size = new Size(120, 48);
            this.naviguer.SubItems.AddRange(new BaseItem[] {
                this.newItem,
                this.duplicateItem,
                this.deleteItem,
                this.editItem});
            this.naviguer.SubItemsExpandWidth = 16;
            this.naviguer.TabIndex = 2;
            this.naviguer.Text = StringPool.GetString(21768);
            this.naviguer.TextE = StringPool.GetString(21893);
            this.naviguer.TextN = StringPool.GetString(21916);
            // 
            // newItem
            // 
            this.newItem.GlobalItem = false;
            this.newItem.Image = Resources2.go_top16;
            this.newItem.Image32 = Resources2.go_top32;
            this.newItem.Name = StringPool.GetString(703785);
            this.newItem.Text = StringPool.GetString(21768);
            this.newItem.TextE = StringPool.GetString(21797);
            this.newItem.TextN = StringPool.GetString(21822);
            this.newItem.Execute += new ButtonItemPro.ExecuteHandler(this.OnFirstClick);
            // 
            // duplicateItem
            // 
            this.duplicateItem.GlobalItem = false;
            this.duplicateItem.Image = Resources2.go_prev16;
            this.duplicateItem.Image32 = Resources2.go_prev32;
            this.duplicateItem.Name = StringPool.GetString(703798);
            this.duplicateItem.Text = StringPool.GetString(21656);
            this.duplicateItem.TextE = StringPool.GetString(21689);
            this.duplicateItem.TextN = StringPool.GetString(21720);
            this.duplicateItem.Execute += new ButtonItemPro.ExecuteHandler(this.OnPreviousClick);
            // 
            // deleteItem
            // 
            this.deleteItem.GlobalItem = false;
            this.deleteItem.Image = Resources2.go_next16;
            this.deleteItem.Image32 = Resources2.go_next32;
            this.deleteItem.Name = StringPool.GetString(703813);
            this.deleteItem.Text = StringPool.GetString(21864);
            this.deleteItem.TextE = StringPool.GetString(21893);
            this.deleteItem.TextN = StringPool.GetString(21916);
            this.deleteItem.Execute += new ButtonItemPro.ExecuteHandler(this.OnNextClick);
            // 
            // editItem
            // 
            this.editItem.GlobalItem = false;
            this.editItem.Image = Resources2.go_bottom16;
            this.editItem.Image32 = Resources2.go_bottom32;
            this.editItem.Name = StringPool.GetString(703828);
            this.editItem.Text = StringPool.GetString(21968);
            this.editItem.TextE = StringPool.GetString(21997);
            this.editItem.TextN = StringPool.GetString(22020);
            this.editItem.Execute += new ButtonItemPro.ExecuteHandler(this.OnLastClick);
            // 
            // newDuplicateDeleteHost
            // 
            this.newDuplicateDeleteHost.AccessibleRole = AccessibleRole.PushButton;
            this.newDuplicateDeleteHost.Font = new Font(StringPool.GetString(21598), 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.newDuplicateDeleteHost.Image = Resources2.chercher32;
            this.newDuplicateDeleteHost.Location = new Point(169, 6);
            this.newDuplicateDeleteHost.Name = StringPool.GetString(961581);
            this.newDuplicateDeleteHost.Size = new Size(120, 48);
            this.newDuplicateDeleteHost.SubItems.AddRange(new BaseItem[] {
                this.firstMenuItem,
                this.secondMenuItem,
                this.browseMenuItem,
                this.fifthMenuItem,
                this.thirdMenuItem,
                this.fourthMenuItem});
            this.newDuplicateDeleteHost.SubItemsExpandWidth = 16;
            this.newDuplicateDeleteHost.TabIndex = 1;
            this.newDuplicateDeleteHost.Text = StringPool.GetString(877639);
            this.newDuplicateDeleteHost.TextE = StringPool.GetString(961641);
            this.newDuplicateDeleteHost.TextN = StringPool.GetString(961664);
            // 
            // firstMenuItem
            // 
            this.firstMenuItem.GlobalItem = false;
            this.firstMenuItem.Image = Resources2.chercher16;
            this.firstMenuItem.Image32 = Resources2.chercher32;
            this.firstMenuItem.Name = StringPool.GetString(1435621);
            this.firstMenuItem.Text = StringPool.GetString(877639);
            this.firstMenuItem.TextE = StringPool.GetString(877660);
            this.firstMenuItem.TextN = StringPool.GetString(861553);
            this.firstMenuItem.Execute += new ButtonItemPro.ExecuteHandler(this.OnSearchClick);
            // 
            // secondMenuItem
            // 
            this.secondMenuItem.BeginGroup = true;
            this.secondMenuItem.GlobalItem = false;
            this.secondMenuItem.Image = Resources2.design16;
            this.secondMenuItem.Image32 = Resources2.design32;
            this.secondMenuItem.Name = StringPool.GetString(961705);
            this.secondMenuItem.Text = StringPool.GetString(961604);
            this.secondMenuItem.TextE = StringPool.GetString(961738);
            this.secondMenuItem.TextN = StringPool.GetString(961664);
            this.secondMenuItem.Execute += new ButtonItemPro.ExecuteHandler(this.OpenParamModeActionForm);
            // 
            // browseMenuItem
            // 
            this.browseMenuItem.GlobalItem = false;
            this.browseMenuItem.Image = Resources2.designannul16;
            this.browseMenuItem.Image32 = Resources2.designannul32;
            this.browseMenuItem.Name = StringPool.GetString(961767);
            this.browseMenuItem.Text = StringPool.GetString(961798);
            this.browseMenuItem.TextE = StringPool.GetString(961835);
            this.browseMenuItem.TextN = StringPool.GetString(961860);
            this.browseMenuItem.Execute += new ButtonItemPro.ExecuteHandler(this.DeleteParam);
            // 
            // fifthMenuItem
            // 
            this.fifthMenuItem.GlobalItem = false;
            this.fifthMenuItem.Image = Resources2.default16;
            this.fifthMenuItem.Image32 = Resources2.default32;
            this.fifthMenuItem.Name = StringPool.GetString(1435654);
            this.fifthMenuItem.Text = StringPool.GetString(1435689);
            this.fifthMenuItem.TextE = StringPool.GetString(1435726);
            this.fifthMenuItem.TextN = StringPool.GetString(1435751);
            this.fifthMenuItem.Execute += new ButtonItemPro.ExecuteHandler(this.OpenActionForm);
            // 
            // thirdMenuItem
            // 
            this.thirdMenuItem.BeginGroup = true;
            this.thirdMenuItem.GlobalItem = false;
            this.thirdMenuItem.Image = Resources2.open16;
            this.thirdMenuItem.Image32 = Resources2.open32;
            this.thirdMenuItem.Name = StringPool.GetString(1231805);
            this.thirdMenuItem.Text = StringPool.GetString(1231781);
            this.thirdMenuItem.TextE = StringPool.GetString(582523);
            this.thirdMenuItem.TextN = StringPool.GetString(1231834);
            this.thirdMenuItem.Execute += new ButtonItemPro.ExecuteHandler(this.ImportPackage);
            // 
            // fourthMenuItem
            // 
            this.fourthMenuItem.GlobalItem = false;
            this.fourthMenuItem.Image = Resources2.save16;
            this.fourthMenuItem.Image32 = Resources2.save32;
            this.fourthMenuItem.Name = StringPool.GetString(1231847);
            this.fourthMenuItem.Text = StringPool.GetString(1231876);
            this.fourthMenuItem.TextE = StringPool.GetString(352831);
            this.fourthMenuItem.TextN = StringPool.GetString(1231899);
            this.fourthMenuItem.Execute += new ButtonItemPro.ExecuteHandler(this.ExportSelectedRow);
            // 
            // newButton
            // 
            this.newButton.AccessibleRole = AccessibleRole.PushButton;
            this.newButton.Font = new Font(StringPool.GetString(21598), 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.newButton.Image = Resources2.browser;
            this.newButton.Location = new Point(34, 6);
            this.newButton.Name = StringPool.GetString(961960);
            this.newButton.Size = new Size(120, 48);
            this.newButton.SubItemsExpandWidth = 16;
            this.newButton.TabIndex = 0;
            this.newButton.Text = StringPool.GetString(703874);
            this.newButton.TextE = StringPool.GetString(703887);
            this.newButton.TextN = StringPool.GetString(703900);
            this.newButton.Click += new EventHandler(this.OnBrowseClick);
            // 
            // colorLabel
            // 
            this.colorLabel.BackgroundStyle.Class = "";
            this.colorLabel.BackgroundStyle.CornerType = eCornerType.Square;
            this.colorLabel.Location = new Point(474, 142);
            this.colorLabel.Name = StringPool.GetString(1333797);
            this.colorLabel.Size = new Size(75, 23);
            this.colorLabel.TabIndex = 33;
            this.colorLabel.Text = StringPool.GetString(1435780);
            this.colorLabel.Text0 = "";
            this.colorLabel.TextAlignment = StringAlignment.Far;
            this.colorLabel.TextE = StringPool.GetString(1435801);
            this.colorLabel.TextN = StringPool.GetString(1435818);
            // 
            // ParamActionsForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(716, 489);
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.colorPanel);
            this.Controls.Add(this.actionButton);
            this.Icon = ((Icon)(resources.GetObject(StringPool.GetString(9451))));
            this.Name = StringPool.GetString(1435835);
            this.Text = StringPool.GetString(1435868);
            this.FormClosing += new FormClosingEventHandler(this.HandleFormClosing);
            this.FormClosed += new FormClosedEventHandler(this.HandleFormClosed);
            this.Load += new EventHandler(this.ParamActionsForm_Load);
            this.tabControl.ResumeLayout(false);
            this.firstTab.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.secondIntegerInput)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.firstIntegerInput)).EndInit();
            this.secondTab.ResumeLayout(false);
            this.thirdTab.ResumeLayout(false);
            this.colorPanel.ResumeLayout(false);
            this.colorPanel.PerformLayout();
            this.actionButton.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
