/*
 * Builds a dialog that gathers the settings for a financial report. The user picks either a
 * primary exercise with a period range or a start and end date, plus an optional second exercise
 * or date range and a result filter. The constructor translates the labels and may put the Dates
 * tab first. The Load handler binds both exercise combos to copies of the global exercise table
 * and fills the date pickers from it. Each combo change rebuilds its pair of period trees from the
 * global period table. OK records the active tab in SelectionMode, and the caller then reads the
 * public controls.
 */
#pragma warning disable

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using DevComponents.Editors;
using RennoRio;
using RennoRio._BaseClasses;

namespace Dialogs2
{
	internal class BalanceSelectionForm : BaseForm2007
	{
		/// <summary>
		/// Set only in OkButton_Click, from the tab that is active when OK is pressed. After a
		/// cancel it keeps its default value.
		/// </summary>
		internal RennoRio.Forms.Accounting.AccountingProcedures.Procedures.BilanSelection SelectionMode;
		private IContainer components;
		/// <summary>
		/// Hides Form.CancelButton with a button field. InitializeComponent assigns this button to
		/// base.CancelButton, so Escape still triggers it.
		/// </summary>
		public new ButtonX CancelButton;
		public ButtonX OkButton;
		private PanelEx _PanelHeadTitle;
		private PictureBox _Image;
		private TabControlClassic _TabControl;
		private TabPage _TabPagePeriods;
		private TabPage _TabPageDates;
		private GroupBox _GroupBySelection;
		private GroupBox _GroupByParameters;
		private GroupBox _GroupByDateParameters;
		private GroupBox _GroupByDateSelection;
		/// <summary>
		/// Each tree of a pair gets its own DataTable in the SelectedValueChanged handlers, so the
		/// two selections are independent of each other.
		/// </summary>
		internal ComboTree PeriodTreeCopy;
		internal ComboTree PeriodTree;
		internal ComboBoxEx ExerciseCombo;
		internal ComboTree SecondaryTreeCopy;
		internal ComboTree SecondaryTree;
		internal ComboBoxEx SecondaryCombo;
		private TorlevikLabelX _LabelSens;
		internal CheckBoxXReadOnly SecondarySelectCheck;
		internal CheckBoxXReadOnly DateRangeCheck;
		internal ComboBoxExReadOnly ResultCombo;
		internal MercatorDateTimeInput SecondaryEndPicker;
		internal MercatorDateTimeInput SecondaryStartPicker;
		internal MercatorDateTimeInput ExerciseEndPicker;
		internal MercatorDateTimeInput ExerciseStartPicker;

//___________________________________________________________________________
//
// Constructeur
//___________________________________________________________________________

        public BalanceSelectionForm()
		{
			InitializeComponent();

            _Image.Image = RennoRio._Divers.GetSystemImageQuestion();
            _Divers.ChangeForeColor(_PanelHeadTitle);

            CancelButton.Text = MercatorApi.Api.Iif_langue(Globals.Langue, 1);
            _PanelHeadTitle.Text = _Divers.Iif_langue(Globals.Langue, "Bilan financier", "Balance", "Financial report");

            _GroupBySelection.Text = _Divers.Iif_langue(Globals.Langue, "Sélection des affaires", "Business Selection", "Business Selection");
            // All three language variants are the same text here. Any colon is removed for use as
            // a group caption.
            _GroupByParameters.Text = _Divers.Iif_langue(Globals.Langue, "Paramètres de calcul", "Paramètres de calcul", "Paramètres de calcul").Replace(":","");
            _TabPagePeriods.Text = _Divers.Iif_langue(Globals.Langue, "Périodes", "Periods", "Period");
            _TabPageDates.Text = _Divers.Iif_langue(Globals.Langue, "Dates", "Date", "Date");


            // With Ratio equal to "0", the pages are cleared and added again with Dates first, so
            // the Dates tab becomes the first one. The Shown handler uses the same test to focus
            // the date picker.
            if (!Globals.DesignModeFlag)
            {
                if (Globals.ParamsMap.ContainsKey("Ratio"))
                {
                    if (Globals.ParamsMap["Ratio"] == "0")
                    {
                        _TabControl.TabPages.Clear();                        
                        _TabControl.Controls.Add(_TabPageDates);
                        _TabControl.Controls.Add(_TabPagePeriods);
                    }                 
                }
            }
		}

//___________________________________________________________________________
//
// Chargement
//___________________________________________________________________________

        private void BalanceSelectionForm_Load(object sender, EventArgs e)
        {
            // ValueMember is set before DataSource. Binding the data fires
            // ExerciseCombo_SelectedValueChanged, which needs SelectedValue to be the Mullticom_No
            // number.
            ExerciseCombo.ValueMember = "Mullticom_No";
            ExerciseCombo.DisplayMember = "Mullticom_Display";
            // Copy gives each combo its own table, so moving the selection in one combo does not
            // move the other.
            ExerciseCombo.DataSource = Globals.CptaExercicesTable.Copy();

            SecondaryCombo.ValueMember = "Mullticom_No";
            SecondaryCombo.DisplayMember = "Mullticom_Display";
            SecondaryCombo.DataSource = Globals.CptaExercicesTable.Copy();

            // With one exercise there is no second one to choose. Unchecking both boxes disables
            // the secondary controls on both tabs.
            if (Globals.CptaExercicesTable.Rows.Count == 1)
            {
                SecondarySelectCheck.Checked = false;
                DateRangeCheck.Checked = false;
            }
            else
            {
                // The secondary combo defaults to the second row of the exercise table.
                SecondaryCombo.SelectedValue = Globals.CptaExercicesTable.Rows[1]["Mullticom_No"];
                // The current primary value is saved so the code can see whether
                // SelectDefaultPeriod changed it.
                short hold = Convert.ToInt16(ExerciseCombo.SelectedValue);
                _Divers.SelectDefaultPeriod(ExerciseCombo);
                if (Convert.ToInt16(ExerciseCombo.SelectedValue) != hold)
                {
                    // If the primary moved, the secondary steps down by one, but only when that
                    // number exists. For example, with secondary 4 it becomes 3 if a row with
                    // Mullticom_No=3 is present, and otherwise it stays 4.
                    if (Globals.CptaExercicesTable.Select("Mullticom_No=" + Convert.ToString(Convert.ToInt16(SecondaryCombo.SelectedValue) - 1)).Length > 0)
                    {
                        SecondaryCombo.SelectedValue = Convert.ToInt16(SecondaryCombo.SelectedValue) - 1;
                    }
                }
            }

            // Each picker reads the first row whose Mullticom_No matches the combo value. Start
            // comes from Multicom_DateProchainExo and end from Societe_DD_Dossier. The code
            // expects such a row to exist.
            ExerciseStartPicker.Value = Convert.ToDateTime(Globals.CptaExercicesTable.Select(string.Format("Mullticom_No={0}", ExerciseCombo.SelectedValue))[0]["Multicom_DateProchainExo"]);
            ExerciseEndPicker.Value =Convert.ToDateTime( Globals.CptaExercicesTable.Select(string.Format("Mullticom_No={0}", ExerciseCombo.SelectedValue))[0]["Societe_DD_Dossier"]);
            SecondaryStartPicker.Value = Convert.ToDateTime(Globals.CptaExercicesTable.Select(string.Format("Mullticom_No={0}", SecondaryCombo.SelectedValue))[0]["Multicom_DateProchainExo"]);
            SecondaryEndPicker.Value = Convert.ToDateTime(Globals.CptaExercicesTable.Select(string.Format("Mullticom_No={0}", SecondaryCombo.SelectedValue))[0]["Societe_DD_Dossier"]);

            // The choices offered in ResultCombo depend on SousTypeCabinet. For "activants",
            // Produits is the only choice and is always selected.
            if (Globals.ParamsMap["SousTypeCabinet"] == "activants")
            {
                var cls = new List<TorlevikComboItem>();
                cls.Add(new TorlevikComboItem("Produits","Produits"));
                ResultCombo.DisplayMember = "Name";
                ResultCombo.ValueMember = "Value";
                ResultCombo.DataSource = cls;
                ResultCombo.SelectedValue = "Produits";
            }
            else if (Globals.ParamsMap["SousTypeCabinet"] == "oryx")
            {
                var cls = new List<TorlevikComboItem>();
                cls.Add(new TorlevikComboItem("Produits","Produits"));
                cls.Add(new TorlevikComboItem("0","0"));
                cls.Add(new TorlevikComboItem("Tous","Tous"));
                ResultCombo.DisplayMember = "Name";
                ResultCombo.ValueMember = "Value";
                ResultCombo.DataSource = cls;

                // ValidateAnApplet sets the initial choice only when it names an item in this
                // list. Any other value falls back to Produits.
                if (Globals.ParamsMap["ValidateAnApplet"] == "Tous" || Globals.ParamsMap["ValidateAnApplet"] == "0")
                {
                    ResultCombo.SelectedValue = Globals.ParamsMap["ValidateAnApplet"];                
                }
                else
                {
                    ResultCombo.SelectedValue = "Produits";
                }

            }
            else
            {
                // The default list has four entries. Three of them can be preselected from
                // ValidateAnApplet, and every other value selects Produits.
                var cls = new List<TorlevikComboItem>();
                cls.Add(new TorlevikComboItem("Produits", "Produits"));
                cls.Add(new TorlevikComboItem("Charges", "Charges"));
                cls.Add(new TorlevikComboItem("Tous", "Tous"));
                cls.Add(new TorlevikComboItem("0", "0"));

                ResultCombo.DisplayMember = "Name";
                ResultCombo.ValueMember = "Value";
                ResultCombo.DataSource = cls;

                if (Globals.ParamsMap["ValidateAnApplet"] == "Tous" || Globals.ParamsMap["ValidateAnApplet"] == "0" || Globals.ParamsMap["ValidateAnApplet"] == "Charges")
                {
                    ResultCombo.SelectedValue = Globals.ParamsMap["ValidateAnApplet"];
                }
                else
                {
                    ResultCombo.SelectedValue = "Produits";
                }
            }
        }

        /// <summary>
        /// Focuses the first input on whichever tab the constructor placed first.
        /// </summary>
        private void BalanceSelectionForm_Shown(object sender, EventArgs e)
        {
            if (!Globals.DesignModeFlag)
            {
                if (Globals.ParamsMap.ContainsKey("Ratio"))
                {
                    if (Globals.ParamsMap["Ratio"] == "0")
                    {
                        ExerciseStartPicker.Focus();
                        return;
                    }
                }
            }
            ExerciseCombo.Focus();
        }

//___________________________________________________________________________
//
// ExerciseCombo:SelectedValueChanged()
//___________________________________________________________________________

        private void ExerciseCombo_SelectedValueChanged(object sender, EventArgs e)
        {
            // While the combo is being bound, SelectedValue can be null. A value of 0 is skipped
            // too, so the trees keep their previous data.
            if (ExerciseCombo.SelectedValue != null)
            {
                if (Convert.ToInt32(ExerciseCombo.SelectedValue)!=0)
                {
                    // Keeps only the periods whose MulticomID matches the chosen exercise. The
                    // copy gives the second tree its own rows. Both tables go to InitComboPeriodes
                    // before they are bound.
                    DataTable dt_MulticomID_to_Cabextrat = MercatorApi.Api.DataTableFilter(Globals.CptaPeriodesTable, "MulticomID=" + ExerciseCombo.SelectedValue.ToString());
                    DataTable dt_MulticomID_to_Cabextrat_select = dt_MulticomID_to_Cabextrat.Copy();
                    _Divers.InitComboPeriodes(dt_MulticomID_to_Cabextrat, dt_MulticomID_to_Cabextrat_select);

                    PeriodTree.DataSource = dt_MulticomID_to_Cabextrat;
                    PeriodTree.ValueMember = "Mullticom_No";
                    PeriodTree.DisplayMembers = "Mullticom_Display";
                    PeriodTree.GroupingMembers = null;
                    this.PeriodTreeCopy.DataSource = dt_MulticomID_to_Cabextrat_select;
                    this.PeriodTreeCopy.ValueMember = "Mullticom_No";
                    this.PeriodTreeCopy.DisplayMembers = "Mullticom_Display";
                    this.PeriodTreeCopy.GroupingMembers = null;
                    // An empty SelectedValue leaves both trees with nothing selected after a
                    // rebind. The previous exercise's periods therefore never stay selected.
                    this.PeriodTree.SelectedValue = "";
                    this.PeriodTreeCopy.SelectedValue = "";

                }
            }
        }

//___________________________________________________________________________
//
// SecondaryCombo:SelectedValueChanged()
//___________________________________________________________________________

        private void SecondaryCombo_SelectedValueChanged(object sender, EventArgs e)
        {
            if (this.SecondaryCombo.SelectedValue != null)
            {
                // Follows the same rules as the primary exercise: null and 0 are ignored, and both
                // trees are rebuilt and cleared.
                if (Convert.ToInt32(this.SecondaryCombo.SelectedValue) != 0)
                {
                    DataTable dt_MulticomID_to_Cabextrat = MercatorApi.Api.DataTableFilter(Globals.CptaPeriodesTable, "MulticomID=" + this.SecondaryCombo.SelectedValue.ToString());
                    DataTable dt_MulticomID_to_Cabextrat_select = dt_MulticomID_to_Cabextrat.Copy();
                    _Divers.InitComboPeriodes(dt_MulticomID_to_Cabextrat, dt_MulticomID_to_Cabextrat_select);
                    this.SecondaryTree.DataSource = dt_MulticomID_to_Cabextrat;
                    this.SecondaryTree.ValueMember = "Mullticom_No";
                    this.SecondaryTree.DisplayMembers = "Mullticom_Display";
                    this.SecondaryTree.GroupingMembers = null;
                    this.SecondaryTreeCopy.DataSource = dt_MulticomID_to_Cabextrat_select;
                    this.SecondaryTreeCopy.ValueMember = "Mullticom_No";
                    this.SecondaryTreeCopy.DisplayMembers = "Mullticom_Display";
                    this.SecondaryTreeCopy.GroupingMembers = null;
                    this.SecondaryTree.SelectedValue = "";
                    this.SecondaryTreeCopy.SelectedValue = "";
                }
            }
        }

        /// <summary>
        /// The Periods checkbox enables the secondary combo and its trees. It also sets the Dates
        /// checkbox to the same state, so both tabs agree on whether a second range is used.
        /// </summary>
        private void SecondarySelectCheck_CheckValueChanged(object sender, CheckBoxXChangeEventArgs e)
        {
            SecondaryCombo.Enabled = e.NewChecked.Checked;
            SecondaryTreeCopy.Enabled = e.NewChecked.Checked;
            SecondaryTree.Enabled = e.NewChecked.Checked;
            DateRangeCheck.Checked = e.NewChecked.Checked;
        }

        /// <summary>
        /// Mirrors SecondarySelectCheck for the secondary date pickers. Each checkbox drives the
        /// other.
        /// </summary>
        private void DateRangeCheck_CheckValueChanged(object sender, CheckBoxXChangeEventArgs e)
        {
            SecondaryStartPicker.Enabled = e.NewChecked.Checked;
            SecondaryEndPicker.Enabled = e.NewChecked.Checked;
            SecondarySelectCheck.Checked = e.NewChecked.Checked;
        }

        /// <summary>
        /// All four period trees share this handler. Delete or Backspace clears the tree that
        /// raised the event, so the user can remove a bound.
        /// </summary>
        private void PeriodTree_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
            {
                ComboTree ct = (ComboTree)sender;
                ct.SelectedValue = "";
            }
        }

        /// <summary>
        /// The dialog is closed by the button's DialogResult.OK. This handler only records whether
        /// periods or dates were chosen, based on the selected tab.
        /// </summary>
        private void OkButton_Click(object sender, EventArgs e)
        {
            if (_TabControl.SelectedTab == _TabPagePeriods)
            {
                SelectionMode = RennoRio.Forms.Accounting.AccountingProcedures.Procedures.BilanSelection.ByPeriods;

            }
            else
            {
                SelectionMode = RennoRio.Forms.Accounting.AccountingProcedures.Procedures.BilanSelection.ByDates;
            }
            
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls and wires every event handler. Control names and most texts come
        /// from StringPool. The constructor then overrides several of these texts with translated
        /// ones.
        /// </summary>
        private void InitializeComponent()
        {
            this.CancelButton = new ButtonX();
            this.OkButton = new ButtonX();
            this._PanelHeadTitle = new PanelEx();
            this._Image = new PictureBox();
            this._TabControl = new TabControlClassic();
            this._TabPagePeriods = new TabPage();
            this._GroupByParameters = new GroupBox();
            this.SecondaryTreeCopy = new ComboTree();
            this.SecondaryTree = new ComboTree();
            this.SecondaryCombo = new ComboBoxEx();
            this.SecondarySelectCheck = new CheckBoxXReadOnly();
            this._GroupBySelection = new GroupBox();
            this.PeriodTreeCopy = new ComboTree();
            this.PeriodTree = new ComboTree();
            this.ExerciseCombo = new ComboBoxEx();
            this._TabPageDates = new TabPage();
            this._GroupByDateParameters = new GroupBox();
            this.SecondaryEndPicker = new MercatorDateTimeInput();
            this.SecondaryStartPicker = new MercatorDateTimeInput();
            this.DateRangeCheck = new CheckBoxXReadOnly();
            this._GroupByDateSelection = new GroupBox();
            this.ExerciseEndPicker = new MercatorDateTimeInput();
            this.ExerciseStartPicker = new MercatorDateTimeInput();
            this.ResultCombo = new ComboBoxExReadOnly();
            this._LabelSens = new TorlevikLabelX();
            ((ISupportInitialize)this._Image).BeginInit();
            this._TabControl.SuspendLayout();
            this._TabPagePeriods.SuspendLayout();
            this._GroupByParameters.SuspendLayout();
            this._GroupBySelection.SuspendLayout();
            this._TabPageDates.SuspendLayout();
            this._GroupByDateParameters.SuspendLayout();
            ((ISupportInitialize)this.SecondaryEndPicker).BeginInit();
            ((ISupportInitialize)this.SecondaryStartPicker).BeginInit();
            this._GroupByDateSelection.SuspendLayout();
            ((ISupportInitialize)this.ExerciseEndPicker).BeginInit();
            ((ISupportInitialize)this.ExerciseStartPicker).BeginInit();
            this.SuspendLayout();
            // 
            // CancelButton
            // 
            this.CancelButton.AccessibleRole = AccessibleRole.PushButton;
            this.CancelButton.ColorTable = eButtonColor.BlueWithBackground;
            this.CancelButton.DialogResult = DialogResult.Cancel;
            this.CancelButton.Location = new Point(181, 405);
            this.CancelButton.Name = StringPool.GetString(8806);
            this.CancelButton.Size = new Size(77, 24);
            this.CancelButton.TabIndex = 4;
            this.CancelButton.Text = StringPool.GetString(8831);
            // 
            // OkButton
            // 
            this.OkButton.AccessibleRole = AccessibleRole.PushButton;
            this.OkButton.ColorTable = eButtonColor.BlueWithBackground;
            this.OkButton.DialogResult = DialogResult.OK;
            this.OkButton.Location = new Point(98, 405);
            this.OkButton.Name = StringPool.GetString(8846);
            this.OkButton.Size = new Size(77, 24);
            this.OkButton.TabIndex = 3;
            this.OkButton.Text = StringPool.GetString(8863);
            this.OkButton.Click += new EventHandler(this.OkButton_Click);
            // 
            // _PanelHeadTitle
            // 
            this._PanelHeadTitle.AntiAlias = false;
            this._PanelHeadTitle.CanvasColor = SystemColors.Control;
            this._PanelHeadTitle.Location = new Point(55, 19);
            this._PanelHeadTitle.Name = StringPool.GetString(22087);
            this._PanelHeadTitle.Size = new Size(233, 36);
            this._PanelHeadTitle.Style.Border = eBorderType.SingleLine;
            this._PanelHeadTitle.Style.BorderWidth = 0;
            this._PanelHeadTitle.Style.ForeColor.ColorSchemePart = eColorSchemePart.PanelText;
            this._PanelHeadTitle.Style.GradientAngle = 90;
            this._PanelHeadTitle.Style.LineAlignment = StringAlignment.Near;
            this._PanelHeadTitle.Style.WordWrap = true;
            this._PanelHeadTitle.TabIndex = 5;
            // 
            // _Image
            // 
            this._Image.BackColor = Color.Transparent;
            this._Image.Location = new Point(12, 12);
            this._Image.Name = StringPool.GetString(22106);
            this._Image.Size = new Size(32, 32);
            this._Image.TabIndex = 17;
            this._Image.TabStop = false;
            // 
            // _TabControl
            // 
            this._TabControl.Controls.Add(this._TabPagePeriods);
            this._TabControl.Controls.Add(this._TabPageDates);
            this._TabControl.Location = new Point(55, 62);
            this._TabControl.Name = StringPool.GetString(713842);
            this._TabControl.SelectedIndex = 0;
            this._TabControl.Size = new Size(276, 277);
            this._TabControl.TabIndex = 0;
            // 
            // _TabPagePeriods
            // 
            this._TabPagePeriods.Controls.Add(this._GroupByParameters);
            this._TabPagePeriods.Controls.Add(this._GroupBySelection);
            this._TabPagePeriods.Location = new Point(4, 22);
            this._TabPagePeriods.Name = StringPool.GetString(876744);
            this._TabPagePeriods.Padding = new Padding(3);
            this._TabPagePeriods.Size = new Size(268, 251);
            this._TabPagePeriods.TabIndex = 0;
            this._TabPagePeriods.Text = "Period";
            this._TabPagePeriods.UseVisualStyleBackColor = true;
            // 
            // _GroupByParameters
            // 
            this._GroupByParameters.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this._GroupByParameters.Controls.Add(this.SecondaryTreeCopy);
            this._GroupByParameters.Controls.Add(this.SecondaryTree);
            this._GroupByParameters.Controls.Add(this.SecondaryCombo);
            this._GroupByParameters.Controls.Add(this.SecondarySelectCheck);
            this._GroupByParameters.Location = new Point(19, 123);
            this._GroupByParameters.Name = StringPool.GetString(1180284);
            this._GroupByParameters.Size = new Size(235, 114);
            this._GroupByParameters.TabIndex = 1;
            this._GroupByParameters.TabStop = false;
            this._GroupByParameters.Text = StringPool.GetString(1209559);
            // 
            // SecondaryTreeCopy
            // 
            this.SecondaryTreeCopy.BackColor = SystemColors.Window;
            this.SecondaryTreeCopy.BackgroundStyle.Class = StringPool.GetString(9106);
            this.SecondaryTreeCopy.BackgroundStyle.CornerType = eCornerType.Square;
            this.SecondaryTreeCopy.ButtonDropDown.Visible = true;
            this.SecondaryTreeCopy.ColumnsVisible = false;
            this.SecondaryTreeCopy.FormattingEnabled = true;
            this.SecondaryTreeCopy.LicenseKey = "YOUR_LICENSE_KEY";
            this.SecondaryTreeCopy.Location = new Point(80, 74);
            this.SecondaryTreeCopy.Name = StringPool.GetString(1180324);
            this.SecondaryTreeCopy.Size = new Size(130, 20);
            this.SecondaryTreeCopy.TabIndex = 3;
            this.SecondaryTreeCopy.KeyUp += new KeyEventHandler(this.PeriodTree_KeyUp);
            // 
            // SecondaryTree
            // 
            this.SecondaryTree.BackColor = SystemColors.Window;
            this.SecondaryTree.BackgroundStyle.Class = StringPool.GetString(9106);
            this.SecondaryTree.BackgroundStyle.CornerType = eCornerType.Square;
            this.SecondaryTree.ButtonDropDown.Visible = true;
            this.SecondaryTree.ColumnsVisible = false;
            this.SecondaryTree.FormattingEnabled = true;
            this.SecondaryTree.LicenseKey = "YOUR_LICENSE_KEY";
            this.SecondaryTree.Location = new Point(80, 48);
            this.SecondaryTree.Name = StringPool.GetString(1180351);
            this.SecondaryTree.Size = new Size(130, 20);
            this.SecondaryTree.TabIndex = 2;
            this.SecondaryTree.KeyUp += new KeyEventHandler(this.PeriodTree_KeyUp);
            // 
            // SecondaryCombo
            // 
            this.SecondaryCombo.DisplayMember = StringPool.GetString(9748);
            this.SecondaryCombo.DrawMode = DrawMode.OwnerDrawFixed;
            this.SecondaryCombo.DropDownStyle = ComboBoxStyle.DropDownList;
            this.SecondaryCombo.FormattingEnabled = true;
            this.SecondaryCombo.ItemHeight = 14;
            this.SecondaryCombo.Location = new Point(54, 22);
            this.SecondaryCombo.Name = StringPool.GetString(1180472);
            this.SecondaryCombo.Size = new Size(100, 20);
            this.SecondaryCombo.TabIndex = 1;
            this.SecondaryCombo.SelectedValueChanged += new EventHandler(this.SecondaryCombo_SelectedValueChanged);
            // 
            // SecondarySelectCheck
            // 
            this.SecondarySelectCheck.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.SecondarySelectCheck.BackgroundStyle.Class = "";
            this.SecondarySelectCheck.BackgroundStyle.CornerType = eCornerType.Square;
            this.SecondarySelectCheck.Checked = true;
            this.SecondarySelectCheck.CheckState = CheckState.Checked;
            this.SecondarySelectCheck.CheckValue = StringPool.GetString(609096);
            this.SecondarySelectCheck.Location = new Point(20, 19);
            this.SecondarySelectCheck.Name = StringPool.GetString(1209596);
            this.SecondarySelectCheck.Size = new Size(21, 23);
            this.SecondarySelectCheck.Style = eDotNetBarStyle.StyleManagerControlled;
            this.SecondarySelectCheck.TabIndex = 0;
            this.SecondarySelectCheck.CheckedChangedEx += new CheckBoxXChangeEventHandler(this.SecondarySelectCheck_CheckValueChanged);
            // 
            // _GroupBySelection
            // 
            this._GroupBySelection.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this._GroupBySelection.Controls.Add(this.PeriodTreeCopy);
            this._GroupBySelection.Controls.Add(this.PeriodTree);
            this._GroupBySelection.Controls.Add(this.ExerciseCombo);
            this._GroupBySelection.Location = new Point(19, 15);
            this._GroupBySelection.Name = StringPool.GetString(1180509);
            this._GroupBySelection.Size = new Size(235, 100);
            this._GroupBySelection.TabIndex = 0;
            this._GroupBySelection.TabStop = false;
            this._GroupBySelection.Text = "Business Selection";
            // 
            // PeriodTreeCopy
            // 
            this.PeriodTreeCopy.BackColor = SystemColors.Window;
            this.PeriodTreeCopy.BackgroundStyle.Class = StringPool.GetString(9106);
            this.PeriodTreeCopy.BackgroundStyle.CornerType = eCornerType.Square;
            this.PeriodTreeCopy.ButtonDropDown.Visible = true;
            this.PeriodTreeCopy.ColumnsVisible = false;
            this.PeriodTreeCopy.FormattingEnabled = true;
            this.PeriodTreeCopy.LicenseKey = "YOUR_LICENSE_KEY";
            this.PeriodTreeCopy.Location = new Point(80, 71);
            this.PeriodTreeCopy.Name = StringPool.GetString(1180549);
            this.PeriodTreeCopy.Size = new Size(130, 20);
            this.PeriodTreeCopy.TabIndex = 2;
            this.PeriodTreeCopy.KeyUp += new KeyEventHandler(this.PeriodTree_KeyUp);
            // 
            // PeriodTree
            // 
            this.PeriodTree.BackColor = SystemColors.Window;
            this.PeriodTree.BackgroundStyle.Class = StringPool.GetString(9106);
            this.PeriodTree.BackgroundStyle.CornerType = eCornerType.Square;
            this.PeriodTree.ButtonDropDown.Visible = true;
            this.PeriodTree.ColumnsVisible = false;
            this.PeriodTree.FormattingEnabled = true;
            this.PeriodTree.LicenseKey = "YOUR_LICENSE_KEY";
            this.PeriodTree.Location = new Point(80, 45);
            this.PeriodTree.Name = StringPool.GetString(1180576);
            this.PeriodTree.Size = new Size(130, 20);
            this.PeriodTree.TabIndex = 1;
            this.PeriodTree.KeyUp += new KeyEventHandler(this.PeriodTree_KeyUp);
            // 
            // ExerciseCombo
            // 
            this.ExerciseCombo.DisplayMember = StringPool.GetString(9748);
            this.ExerciseCombo.DrawMode = DrawMode.OwnerDrawFixed;
            this.ExerciseCombo.DropDownStyle = ComboBoxStyle.DropDownList;
            this.ExerciseCombo.FormattingEnabled = true;
            this.ExerciseCombo.ItemHeight = 14;
            this.ExerciseCombo.Location = new Point(54, 19);
            this.ExerciseCombo.Name = StringPool.GetString(1180603);
            this.ExerciseCombo.Size = new Size(100, 20);
            this.ExerciseCombo.TabIndex = 0;
            this.ExerciseCombo.SelectedValueChanged += new EventHandler(this.ExerciseCombo_SelectedValueChanged);
            // 
            // _TabPageDates
            // 
            this._TabPageDates.Controls.Add(this._GroupByDateParameters);
            this._TabPageDates.Controls.Add(this._GroupByDateSelection);
            this._TabPageDates.Location = new Point(4, 22);
            this._TabPageDates.Name = StringPool.GetString(877462);
            this._TabPageDates.Padding = new Padding(3);
            this._TabPageDates.Size = new Size(268, 251);
            this._TabPageDates.TabIndex = 1;
            this._TabPageDates.Text = "Date";
            this._TabPageDates.UseVisualStyleBackColor = true;
            // 
            // _GroupByDateParameters
            // 
            this._GroupByDateParameters.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this._GroupByDateParameters.Controls.Add(this.SecondaryEndPicker);
            this._GroupByDateParameters.Controls.Add(this.SecondaryStartPicker);
            this._GroupByDateParameters.Controls.Add(this.DateRangeCheck);
            this._GroupByDateParameters.Location = new Point(19, 123);
            this._GroupByDateParameters.Name = StringPool.GetString(1180742);
            this._GroupByDateParameters.Size = new Size(235, 114);
            this._GroupByDateParameters.TabIndex = 3;
            this._GroupByDateParameters.TabStop = false;
            this._GroupByDateParameters.Text = StringPool.GetString(1209559);
            // 
            // SecondaryEndPicker
            // 
            this.SecondaryEndPicker.AutoAdvance = true;
            this.SecondaryEndPicker.BackgroundStyle.Class = StringPool.GetString(9244);
            this.SecondaryEndPicker.BackgroundStyle.CornerType = eCornerType.Square;
            this.SecondaryEndPicker.ButtonDropDown.Visible = true;
            this.SecondaryEndPicker.CustomFormat = StringPool.GetString(445983);
            this.SecondaryEndPicker.Format = eDateTimePickerFormat.Custom;
            this.SecondaryEndPicker.IsPopupCalendarOpen = false;
            this.SecondaryEndPicker.Location = new Point(80, 64);
            this.SecondaryEndPicker.MonthCalendar.AnnuallyMarkedDates = new DateTime[0];
            this.SecondaryEndPicker.MonthCalendar.BackgroundStyle.BackColor = SystemColors.Window;
            this.SecondaryEndPicker.MonthCalendar.BackgroundStyle.Class = "";
            this.SecondaryEndPicker.MonthCalendar.BackgroundStyle.CornerType = eCornerType.Square;
            this.SecondaryEndPicker.MonthCalendar.CommandsBackgroundStyle.BackColor2SchemePart = eColorSchemePart.BarBackground2;
            this.SecondaryEndPicker.MonthCalendar.CommandsBackgroundStyle.BackColorGradientAngle = 90;
            this.SecondaryEndPicker.MonthCalendar.CommandsBackgroundStyle.BackColorSchemePart = eColorSchemePart.BarBackground;
            this.SecondaryEndPicker.MonthCalendar.CommandsBackgroundStyle.BorderTop = eStyleBorderType.Solid;
            this.SecondaryEndPicker.MonthCalendar.CommandsBackgroundStyle.BorderTopColorSchemePart = eColorSchemePart.BarDockedBorder;
            this.SecondaryEndPicker.MonthCalendar.CommandsBackgroundStyle.BorderTopWidth = 1;
            this.SecondaryEndPicker.MonthCalendar.CommandsBackgroundStyle.Class = "";
            this.SecondaryEndPicker.MonthCalendar.CommandsBackgroundStyle.CornerType = eCornerType.Square;
            this.SecondaryEndPicker.MonthCalendar.DisplayMonth = new DateTime(2009, 2, 1, 0, 0, 0, 0);
            this.SecondaryEndPicker.MonthCalendar.FirstDayOfWeek = DayOfWeek.Monday;
            this.SecondaryEndPicker.MonthCalendar.MarkedDates = new DateTime[0];
            this.SecondaryEndPicker.MonthCalendar.MonthlyMarkedDates = new DateTime[0];
            this.SecondaryEndPicker.MonthCalendar.NavigationBackgroundStyle.BackColor2SchemePart = eColorSchemePart.PanelBackground2;
            this.SecondaryEndPicker.MonthCalendar.NavigationBackgroundStyle.BackColorGradientAngle = 90;
            this.SecondaryEndPicker.MonthCalendar.NavigationBackgroundStyle.BackColorSchemePart = eColorSchemePart.PanelBackground;
            this.SecondaryEndPicker.MonthCalendar.NavigationBackgroundStyle.Class = "";
            this.SecondaryEndPicker.MonthCalendar.NavigationBackgroundStyle.CornerType = eCornerType.Square;
            this.SecondaryEndPicker.MonthCalendar.WeeklyMarkedDays = new DayOfWeek[0];
            this.SecondaryEndPicker.Name = StringPool.GetString(1180763);
            this.SecondaryEndPicker.Size = new Size(90, 20);
            this.SecondaryEndPicker.TabIndex = 2;
            this.SecondaryEndPicker.Value = new DateTime(2099, 12, 31, 0, 0, 0, 0);
            // 
            // SecondaryStartPicker
            // 
            this.SecondaryStartPicker.AutoAdvance = true;
            this.SecondaryStartPicker.BackgroundStyle.Class = StringPool.GetString(9244);
            this.SecondaryStartPicker.BackgroundStyle.CornerType = eCornerType.Square;
            this.SecondaryStartPicker.ButtonDropDown.Visible = true;
            this.SecondaryStartPicker.CustomFormat = StringPool.GetString(445983);
            this.SecondaryStartPicker.Format = eDateTimePickerFormat.Custom;
            this.SecondaryStartPicker.IsPopupCalendarOpen = false;
            this.SecondaryStartPicker.Location = new Point(80, 38);
            this.SecondaryStartPicker.MonthCalendar.AnnuallyMarkedDates = new DateTime[0];
            this.SecondaryStartPicker.MonthCalendar.BackgroundStyle.BackColor = SystemColors.Window;
            this.SecondaryStartPicker.MonthCalendar.BackgroundStyle.Class = "";
            this.SecondaryStartPicker.MonthCalendar.BackgroundStyle.CornerType = eCornerType.Square;
            this.SecondaryStartPicker.MonthCalendar.CommandsBackgroundStyle.BackColor2SchemePart = eColorSchemePart.BarBackground2;
            this.SecondaryStartPicker.MonthCalendar.CommandsBackgroundStyle.BackColorGradientAngle = 90;
            this.SecondaryStartPicker.MonthCalendar.CommandsBackgroundStyle.BackColorSchemePart = eColorSchemePart.BarBackground;
            this.SecondaryStartPicker.MonthCalendar.CommandsBackgroundStyle.BorderTop = eStyleBorderType.Solid;
            this.SecondaryStartPicker.MonthCalendar.CommandsBackgroundStyle.BorderTopColorSchemePart = eColorSchemePart.BarDockedBorder;
            this.SecondaryStartPicker.MonthCalendar.CommandsBackgroundStyle.BorderTopWidth = 1;
            this.SecondaryStartPicker.MonthCalendar.CommandsBackgroundStyle.Class = "";
            this.SecondaryStartPicker.MonthCalendar.CommandsBackgroundStyle.CornerType = eCornerType.Square;
            this.SecondaryStartPicker.MonthCalendar.DisplayMonth = new DateTime(2009, 2, 1, 0, 0, 0, 0);
            this.SecondaryStartPicker.MonthCalendar.FirstDayOfWeek = DayOfWeek.Monday;
            this.SecondaryStartPicker.MonthCalendar.MarkedDates = new DateTime[0];
            this.SecondaryStartPicker.MonthCalendar.MonthlyMarkedDates = new DateTime[0];
            this.SecondaryStartPicker.MonthCalendar.NavigationBackgroundStyle.BackColor2SchemePart = eColorSchemePart.PanelBackground2;
            this.SecondaryStartPicker.MonthCalendar.NavigationBackgroundStyle.BackColorGradientAngle = 90;
            this.SecondaryStartPicker.MonthCalendar.NavigationBackgroundStyle.BackColorSchemePart = eColorSchemePart.PanelBackground;
            this.SecondaryStartPicker.MonthCalendar.NavigationBackgroundStyle.Class = "";
            this.SecondaryStartPicker.MonthCalendar.NavigationBackgroundStyle.CornerType = eCornerType.Square;
            this.SecondaryStartPicker.MonthCalendar.WeeklyMarkedDays = new DayOfWeek[0];
            this.SecondaryStartPicker.Name = StringPool.GetString(1180794);
            this.SecondaryStartPicker.Size = new Size(90, 20);
            this.SecondaryStartPicker.TabIndex = 1;
            this.SecondaryStartPicker.Value = new DateTime(2099, 12, 31, 0, 0, 0, 0);
            // 
            // DateRangeCheck
            // 
            this.DateRangeCheck.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.DateRangeCheck.BackgroundStyle.Class = "";
            this.DateRangeCheck.BackgroundStyle.CornerType = eCornerType.Square;
            this.DateRangeCheck.Checked = true;
            this.DateRangeCheck.CheckState = CheckState.Checked;
            this.DateRangeCheck.CheckValue = StringPool.GetString(609096);
            this.DateRangeCheck.Location = new Point(20, 19);
            this.DateRangeCheck.Name = StringPool.GetString(1209635);
            this.DateRangeCheck.Size = new Size(22, 23);
            this.DateRangeCheck.Style = eDotNetBarStyle.StyleManagerControlled;
            this.DateRangeCheck.TabIndex = 0;
            this.DateRangeCheck.CheckedChangedEx += new CheckBoxXChangeEventHandler(this.DateRangeCheck_CheckValueChanged);
            // 
            // _GroupByDateSelection
            // 
            this._GroupByDateSelection.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this._GroupByDateSelection.Controls.Add(this.ExerciseEndPicker);
            this._GroupByDateSelection.Controls.Add(this.ExerciseStartPicker);
            this._GroupByDateSelection.Location = new Point(19, 15);
            this._GroupByDateSelection.Name = StringPool.GetString(1180908);
            this._GroupByDateSelection.Size = new Size(235, 100);
            this._GroupByDateSelection.TabIndex = 2;
            this._GroupByDateSelection.TabStop = false;
            this._GroupByDateSelection.Text = "Business Selection";
            // 
            // ExerciseEndPicker
            // 
            this.ExerciseEndPicker.AutoAdvance = true;
            this.ExerciseEndPicker.BackgroundStyle.Class = StringPool.GetString(9244);
            this.ExerciseEndPicker.BackgroundStyle.CornerType = eCornerType.Square;
            this.ExerciseEndPicker.ButtonDropDown.Visible = true;
            this.ExerciseEndPicker.CustomFormat = StringPool.GetString(445983);
            this.ExerciseEndPicker.Format = eDateTimePickerFormat.Custom;
            this.ExerciseEndPicker.IsPopupCalendarOpen = false;
            this.ExerciseEndPicker.Location = new Point(80, 61);
            this.ExerciseEndPicker.MonthCalendar.AnnuallyMarkedDates = new DateTime[0];
            this.ExerciseEndPicker.MonthCalendar.BackgroundStyle.BackColor = SystemColors.Window;
            this.ExerciseEndPicker.MonthCalendar.BackgroundStyle.Class = "";
            this.ExerciseEndPicker.MonthCalendar.BackgroundStyle.CornerType = eCornerType.Square;
            this.ExerciseEndPicker.MonthCalendar.CommandsBackgroundStyle.BackColor2SchemePart = eColorSchemePart.BarBackground2;
            this.ExerciseEndPicker.MonthCalendar.CommandsBackgroundStyle.BackColorGradientAngle = 90;
            this.ExerciseEndPicker.MonthCalendar.CommandsBackgroundStyle.BackColorSchemePart = eColorSchemePart.BarBackground;
            this.ExerciseEndPicker.MonthCalendar.CommandsBackgroundStyle.BorderTop = eStyleBorderType.Solid;
            this.ExerciseEndPicker.MonthCalendar.CommandsBackgroundStyle.BorderTopColorSchemePart = eColorSchemePart.BarDockedBorder;
            this.ExerciseEndPicker.MonthCalendar.CommandsBackgroundStyle.BorderTopWidth = 1;
            this.ExerciseEndPicker.MonthCalendar.CommandsBackgroundStyle.Class = "";
            this.ExerciseEndPicker.MonthCalendar.CommandsBackgroundStyle.CornerType = eCornerType.Square;
            this.ExerciseEndPicker.MonthCalendar.DisplayMonth = new DateTime(2009, 2, 1, 0, 0, 0, 0);
            this.ExerciseEndPicker.MonthCalendar.FirstDayOfWeek = DayOfWeek.Monday;
            this.ExerciseEndPicker.MonthCalendar.MarkedDates = new DateTime[0];
            this.ExerciseEndPicker.MonthCalendar.MonthlyMarkedDates = new DateTime[0];
            this.ExerciseEndPicker.MonthCalendar.NavigationBackgroundStyle.BackColor2SchemePart = eColorSchemePart.PanelBackground2;
            this.ExerciseEndPicker.MonthCalendar.NavigationBackgroundStyle.BackColorGradientAngle = 90;
            this.ExerciseEndPicker.MonthCalendar.NavigationBackgroundStyle.BackColorSchemePart = eColorSchemePart.PanelBackground;
            this.ExerciseEndPicker.MonthCalendar.NavigationBackgroundStyle.Class = "";
            this.ExerciseEndPicker.MonthCalendar.NavigationBackgroundStyle.CornerType = eCornerType.Square;
            this.ExerciseEndPicker.MonthCalendar.WeeklyMarkedDays = new DayOfWeek[0];
            this.ExerciseEndPicker.Name = StringPool.GetString(1180929);
            this.ExerciseEndPicker.Size = new Size(90, 20);
            this.ExerciseEndPicker.TabIndex = 1;
            this.ExerciseEndPicker.Value = new DateTime(2099, 12, 31, 0, 0, 0, 0);
            // 
            // ExerciseStartPicker
            // 
            this.ExerciseStartPicker.AutoAdvance = true;
            this.ExerciseStartPicker.BackgroundStyle.Class = StringPool.GetString(9244);
            this.ExerciseStartPicker.BackgroundStyle.CornerType = eCornerType.Square;
            this.ExerciseStartPicker.ButtonDropDown.Visible = true;
            this.ExerciseStartPicker.CustomFormat = StringPool.GetString(445983);
            this.ExerciseStartPicker.Format = eDateTimePickerFormat.Custom;
            this.ExerciseStartPicker.IsPopupCalendarOpen = false;
            this.ExerciseStartPicker.Location = new Point(80, 35);
            this.ExerciseStartPicker.MonthCalendar.AnnuallyMarkedDates = new DateTime[0];
            this.ExerciseStartPicker.MonthCalendar.BackgroundStyle.BackColor = SystemColors.Window;
            this.ExerciseStartPicker.MonthCalendar.BackgroundStyle.Class = "";
            this.ExerciseStartPicker.MonthCalendar.BackgroundStyle.CornerType = eCornerType.Square;
            this.ExerciseStartPicker.MonthCalendar.CommandsBackgroundStyle.BackColor2SchemePart = eColorSchemePart.BarBackground2;
            this.ExerciseStartPicker.MonthCalendar.CommandsBackgroundStyle.BackColorGradientAngle = 90;
            this.ExerciseStartPicker.MonthCalendar.CommandsBackgroundStyle.BackColorSchemePart = eColorSchemePart.BarBackground;
            this.ExerciseStartPicker.MonthCalendar.CommandsBackgroundStyle.BorderTop = eStyleBorderType.Solid;
            this.ExerciseStartPicker.MonthCalendar.CommandsBackgroundStyle.BorderTopColorSchemePart = eColorSchemePart.BarDockedBorder;
            this.ExerciseStartPicker.MonthCalendar.CommandsBackgroundStyle.BorderTopWidth = 1;
            this.ExerciseStartPicker.MonthCalendar.CommandsBackgroundStyle.Class = "";
            this.ExerciseStartPicker.MonthCalendar.CommandsBackgroundStyle.CornerType = eCornerType.Square;
            this.ExerciseStartPicker.MonthCalendar.DisplayMonth = new DateTime(2009, 2, 1, 0, 0, 0, 0);
            this.ExerciseStartPicker.MonthCalendar.FirstDayOfWeek = DayOfWeek.Monday;
            this.ExerciseStartPicker.MonthCalendar.MarkedDates = new DateTime[0];
            this.ExerciseStartPicker.MonthCalendar.MonthlyMarkedDates = new DateTime[0];
            this.ExerciseStartPicker.MonthCalendar.NavigationBackgroundStyle.BackColor2SchemePart = eColorSchemePart.PanelBackground2;
            this.ExerciseStartPicker.MonthCalendar.NavigationBackgroundStyle.BackColorGradientAngle = 90;
            this.ExerciseStartPicker.MonthCalendar.NavigationBackgroundStyle.BackColorSchemePart = eColorSchemePart.PanelBackground;
            this.ExerciseStartPicker.MonthCalendar.NavigationBackgroundStyle.Class = "";
            this.ExerciseStartPicker.MonthCalendar.NavigationBackgroundStyle.CornerType = eCornerType.Square;
            this.ExerciseStartPicker.MonthCalendar.WeeklyMarkedDays = new DayOfWeek[0];
            this.ExerciseStartPicker.Name = StringPool.GetString(1180960);
            this.ExerciseStartPicker.Size = new Size(90, 20);
            this.ExerciseStartPicker.TabIndex = 0;
            this.ExerciseStartPicker.Value = new DateTime(2099, 12, 31, 0, 0, 0, 0);
            // 
            // ResultCombo
            // 
            this.ResultCombo.DisplayMember = StringPool.GetString(9748);
            this.ResultCombo.DrawMode = DrawMode.OwnerDrawFixed;
            this.ResultCombo.DropDownStyle = ComboBoxStyle.DropDownList;
            this.ResultCombo.FormattingEnabled = true;
            this.ResultCombo.ItemHeight = 14;
            this.ResultCombo.Location = new Point(124, 352);
            this.ResultCombo.Name = StringPool.GetString(12435);
            this.ResultCombo.Size = new Size(39, 20);
            this.ResultCombo.Style = eDotNetBarStyle.StyleManagerControlled;
            this.ResultCombo.TabIndex = 2;
            // 
            // _LabelSens
            // 
            this._LabelSens.BackgroundStyle.Class = "";
            this._LabelSens.BackgroundStyle.CornerType = eCornerType.Square;
            this._LabelSens.Location = new Point(31, 349);
            this._LabelSens.Name = StringPool.GetString(704538);
            this._LabelSens.Size = new Size(83, 23);
            this._LabelSens.TabIndex = 1;
            this._LabelSens.Text = StringPool.GetString(12384);
            this._LabelSens.Text0 = "";
            this._LabelSens.TextAlignment = StringAlignment.Far;
            this._LabelSens.TextE = StringPool.GetString(12401);
            this._LabelSens.TextN = StringPool.GetString(12422);
            // 
            // BalanceSelectionForm
            // 
            this.AcceptButton = this.OkButton;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            base.CancelButton = this.CancelButton;
            this.ClientSize = new Size(349, 444);
            this.Controls.Add(this.ResultCombo);
            this.Controls.Add(this._LabelSens);
            this.Controls.Add(this._TabControl);
            this.Controls.Add(this.CancelButton);
            this.Controls.Add(this.OkButton);
            this.Controls.Add(this._PanelHeadTitle);
            this.Controls.Add(this._Image);
            this.DoubleBuffered = true;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Name = StringPool.GetString(1209674);
            this.Load += new EventHandler(this.BalanceSelectionForm_Load);
            this.Shown += new EventHandler(this.BalanceSelectionForm_Shown);
            ((ISupportInitialize)this._Image).EndInit();
            this._TabControl.ResumeLayout(false);
            this._TabPagePeriods.ResumeLayout(false);
            this._GroupByParameters.ResumeLayout(false);
            this._GroupBySelection.ResumeLayout(false);
            this._TabPageDates.ResumeLayout(false);
            this._GroupByDateParameters.ResumeLayout(false);
            ((ISupportInitialize)this.SecondaryEndPicker).EndInit();
            ((ISupportInitialize)this.SecondaryStartPicker).EndInit();
            this._GroupByDateSelection.ResumeLayout(false);
            ((ISupportInitialize)this.ExerciseEndPicker).EndInit();
            ((ISupportInitialize)this.ExerciseStartPicker).EndInit();
            this.ResumeLayout(false);
        }

	}
}
