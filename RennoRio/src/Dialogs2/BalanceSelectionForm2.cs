/*
 * Modal dialog for choosing how a balance is bounded: one tab picks primary and comparison periods
 * from tree combos filtered by a year combo, the other takes start and end dates directly. The
 * constructor sets localized captions and may put the dates tab first. Load fills the year combos
 * and date inputs from Globals.CptaExercicesTable and preselects the period containing the date
 * one month before today, plus the same period a year earlier. Changing a year combo rebinds its
 * four trees, Delete or Backspace clears a year or a tree, and OK records the active tab in
 * SelectedBilan for the caller to read once the dialog closes.
 */
namespace Dialogs2 {
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Data;
	using System.Drawing;
	using System.Text;
	using System.Windows.Forms;
	using System.Windows.Forms.Design;
	using DevComponents;
	using DevComponents.DotNetBar;
	using DevComponents.DotNetBar.Controls;
	using DevComponents.Editors;
	using DevComponents.Editors.DateTimeAdv;
	using System.ComponentModel.Design;
	using MercatorApi;
	using RennoRio;
	using RennoRio._BaseClasses;
	using static RennoRio.Forms.Accounting.AccountingProcedures.Procedures;

	/// <summary>
	/// OkButton and CancelButton carry DialogResult OK and Cancel, so a caller must check the
	/// dialog result before relying on SelectedBilan or any control value.
	/// </summary>
	internal class BalanceSelectionForm2 : BaseForm2007 {

		#region Members

		/// <summary>
		/// Assigned only in OkButton_Click; after Cancel it keeps the enum's default value.
		/// </summary>
		internal RennoRio.Forms.Accounting.AccountingProcedures.Procedures.BilanSelection SelectedBilan;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Hides Form.CancelButton with a ButtonX of the same name; InitializeComponent assigns it
		/// to base.CancelButton so Escape still closes the dialog with Cancel.
		/// </summary>
		public new ButtonX CancelButton;
		public ButtonX OkButton;
		private PanelEx HeaderPanel;
		private PictureBox IconPicture;
		private TabControlClassic SelectionTabs;
		private TabPage PeriodsTab;
		private TabPage DatesTab;
		/// <summary>
		/// Group names do not follow tabs: PeriodsTab holds the four tree groups (PrimaryPeriod,
		/// PrimaryDate and their comparisons), while DatesTab holds the four Range groups of start
		/// and end inputs.
		/// </summary>
		private GroupBox PrimaryPeriodGroup;
		private GroupBox PrimaryDateGroup;
		private GroupBox PrimaryDateRangeGroup;
		private GroupBox PrimaryPeriodRangeGroup;
		/// <summary>
		/// Each group pairs a Tree with a SubTree; after a year change the Tree selects the first
		/// row of its table and the SubTree the second-to-last.
		/// </summary>
		internal ComboTree PrimaryPeriodSubTree;
		internal ComboTree PrimaryPeriodTree;
		internal ComboBoxEx PeriodYearCombo;
		internal ComboBoxEx DateYearCombo;
		private TorlevikLabelX ModeLabel;
		internal ComboBoxExReadOnly ModeCombo;
		/// <summary>
		/// Load overwrites some designer values here; PrimaryPeriod and PrimaryDate inputs keep
		/// theirs when no period matches the lookup date.
		/// </summary>
		internal MercatorDateTimeInput PrimaryDateEnd;
		internal MercatorDateTimeInput PrimaryDateStart;
		internal MercatorDateTimeInput PrimaryPeriodEnd;
		internal MercatorDateTimeInput PrimaryPeriodStart;
		private GroupBox ComparisonDateGroup;
		private GroupBox ComparisonPeriodGroup;
		private GroupBox ComparisonDateRangeGroup;
		private GroupBox ComparisonPeriodRangeGroup;
		internal ComboTree ComparisonDateSubTree;
		internal ComboTree ComparisonDateTree;
		internal ComboTree ComparisonPeriodSubTree;
		internal ComboTree ComparisonPeriodTree;
		internal MercatorDateTimeInput ComparisonDateEnd;
		internal MercatorDateTimeInput ComparisonDateStart;
		internal MercatorDateTimeInput ComparisonPeriodEnd;
		internal MercatorDateTimeInput ComparisonPeriodStart;
		internal ComboTree PrimaryDateSubTree;
		internal ComboTree PrimaryDateTree;

		#endregion Members

		#region Construction initialization

		/// <summary>
		/// Each caption is picked by Iif_langue from three pooled strings according to
		/// Globals.Langue.
		/// </summary>
		public BalanceSelectionForm2() {
			InitializeComponent();
			IconPicture.Image = _Divers.GetSystemImageQuestion();
			_Divers.ChangeForeColor(HeaderPanel);
			CancelButton.Text = Api.Iif_langue(Globals.Langue, 1);
			HeaderPanel.Text = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1179931), StringPool.GetString(1180002), StringPool.GetString(1180069));
			// One pooled substring is stripped from every group caption, and the four Range groups
			// copy these captions so both tabs show matching headings.
			PrimaryPeriodGroup.Text = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1181040), StringPool.GetString(1181061), StringPool.GetString(1181080)).Replace(StringPool.GetString(518576), "");
			ComparisonPeriodGroup.Text = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1181103), StringPool.GetString(1181124), StringPool.GetString(1181143)).Replace(StringPool.GetString(518576), "");
			PrimaryDateGroup.Text = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1181166), StringPool.GetString(1181187), StringPool.GetString(1181206)).Replace(StringPool.GetString(518576), "");
			ComparisonDateGroup.Text = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1181229), StringPool.GetString(1181250), StringPool.GetString(1181269)).Replace(StringPool.GetString(518576), "");
			PrimaryPeriodRangeGroup.Text = PrimaryPeriodGroup.Text;
			ComparisonPeriodRangeGroup.Text = ComparisonPeriodGroup.Text;
			PrimaryDateRangeGroup.Text = PrimaryDateGroup.Text;
			ComparisonDateRangeGroup.Text = ComparisonDateGroup.Text;
			PeriodsTab.Text = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1181292), StringPool.GetString(1181311), StringPool.GetString(1180165));
			DatesTab.Text = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1181334), StringPool.GetString(1181349), StringPool.GetString(1180640));
			// Skipped at design time; at run time, when the parameter matches, the pages are
			// removed and re-added with DatesTab first, so it becomes the tab shown on open.
			if (Globals.DesignModeFlag == false) {
				if (Globals.ParamsMap.ContainsKey(StringPool.GetString(1180144))) {
					if (Globals.ParamsMap[StringPool.GetString(1180144)] == StringPool.GetString(30349)) {
						SelectionTabs.TabPages.Clear();
						SelectionTabs.Controls.Add(DatesTab);
						SelectionTabs.Controls.Add(PeriodsTab);
					}
				}
			}
		}

		#endregion Construction initialization

		#region Events management		

		/// <summary>
		/// Expects Globals.CptaExercicesTable to hold at least one row, since row 0 is read
		/// unconditionally.
		/// </summary>
		private void Bilan_Selection_Load(System.Object sender, System.EventArgs e)
		{
			// Each year combo binds its own Copy of the years table, so the two combos never share
			// a data source.
			PeriodYearCombo.ValueMember = StringPool.GetString(74378);
			PeriodYearCombo.DisplayMember = StringPool.GetString(23616);
			PeriodYearCombo.DataSource = Globals.CptaExercicesTable.Copy();
			DateYearCombo.ValueMember = StringPool.GetString(74378);
			DateYearCombo.DisplayMember = StringPool.GetString(23616);
			DateYearCombo.DataSource = Globals.CptaExercicesTable.Copy();
			// Comparison period inputs always take the bounds of row 0 of the years table.
			ComparisonPeriodStart.Value = Convert.ToDateTime(Globals.CptaExercicesTable.Rows[0][StringPool.GetString(70221)]);
			ComparisonPeriodEnd.Value = Convert.ToDateTime(Globals.CptaExercicesTable.Rows[0][StringPool.GetString(70247)]);
			// With a single year, DateYearCombo is set to 0, which sends its handler down the
			// fallback that lists every period grouped; otherwise it picks row 1 and the
			// comparison date inputs take that row's bounds.
			if (Globals.CptaExercicesTable.Rows.Count == 1) {
				DateYearCombo.SelectedValue = 0;
				ComparisonDateStart.Value = Convert.ToDateTime(Globals.CptaExercicesTable.Rows[0][StringPool.GetString(70221)]);
				ComparisonDateEnd.Value = Convert.ToDateTime(Globals.CptaExercicesTable.Rows[0][StringPool.GetString(70247)]);
			} else {
				DateYearCombo.SelectedValue = Globals.CptaExercicesTable.Rows[1][StringPool.GetString(74378)];
				ComparisonDateStart.Value = Convert.ToDateTime(Globals.CptaExercicesTable.Rows[1][StringPool.GetString(70221)]);
				ComparisonDateEnd.Value = Convert.ToDateTime(Globals.CptaExercicesTable.Rows[1][StringPool.GetString(70247)]);
			}
			// Looks up the period containing the same day one month back; AddMonths clamps month
			// ends, so from day 31 of a month following a 30-day month it lands on day 30.
			DataRow[] acc_actdateRow = Globals.CptaPeriodesTable.Select(string.Format(StringPool.GetString(74281), Api.DateTimeSelectString(DateTime.Today.AddMonths(-1))));
			if (acc_actdateRow.Length > 0) {
				// The year must be set before the trees: changing it raises SelectedValueChanged,
				// whose handler replaces the trees' data sources and resets their selections.
				PeriodYearCombo.SelectedValue = acc_actdateRow[0][StringPool.GetString(26547)];
				PrimaryPeriodTree.SelectedValue = acc_actdateRow[0][StringPool.GetString(74378)];
				PrimaryPeriodSubTree.SelectedValue = acc_actdateRow[0][StringPool.GetString(74378)];
				PrimaryPeriodStart.Value = Convert.ToDateTime(acc_actdateRow[0][StringPool.GetString(70221)]);
				PrimaryPeriodEnd.Value = Convert.ToDateTime(acc_actdateRow[0][StringPool.GetString(70247)]);
			}
			// The primary date trees repeat the lookup a year further back, but only when more
			// than one year exists.
			if (Globals.CptaExercicesTable.Rows.Count > 1) {
				acc_actdateRow = Globals.CptaPeriodesTable.Select(string.Format(StringPool.GetString(74281), Api.DateTimeSelectString(DateTime.Today.AddMonths(-1).AddYears(-1))));
				if (acc_actdateRow.Length > 0) {
					DateYearCombo.SelectedValue = acc_actdateRow[0][StringPool.GetString(26547)];
					PrimaryDateTree.SelectedValue = acc_actdateRow[0][StringPool.GetString(74378)];
					PrimaryDateSubTree.SelectedValue = acc_actdateRow[0][StringPool.GetString(74378)];
					PrimaryDateStart.Value = Convert.ToDateTime(acc_actdateRow[0][StringPool.GetString(70221)]);
					PrimaryDateEnd.Value = Convert.ToDateTime(acc_actdateRow[0][StringPool.GetString(70247)]);
				}
			} else {
				// With one year, all four date-group inputs are set to DateTime.MinValue,
				// replacing the comparison dates assigned just above.
				PrimaryDateStart.Value = DateTime.MinValue;
				PrimaryDateEnd.Value = DateTime.MinValue;
				ComparisonDateStart.Value = DateTime.MinValue;
				ComparisonDateEnd.Value = DateTime.MinValue;
			}
			// The mode combo gets a one-item, a three-item or a four-item list depending on a
			// parameter; each branch returns once ModeCombo is bound and selected.
			if (Globals.ParamsMap[StringPool.GetString(249840)] == StringPool.GetString(424947)) {
				var swissAccountingSortedList = new List<TorlevikComboItem>();
				swissAccountingSortedList.Add(new TorlevikComboItem(StringPool.GetString(10194), StringPool.GetString(10194)));
				this.ModeCombo.DisplayMember = StringPool.GetString(9685);
				this.ModeCombo.ValueMember = StringPool.GetString(9708);
				this.ModeCombo.DataSource = swissAccountingSortedList;
				this.ModeCombo.SelectedValue = StringPool.GetString(10194);
				return;
			}
			if (Globals.ParamsMap[StringPool.GetString(249840)] == StringPool.GetString(361300)) {
				var frenchAccountingSortedList = new List<TorlevikComboItem>();
				frenchAccountingSortedList.Add(new TorlevikComboItem(StringPool.GetString(10194), StringPool.GetString(10194)));
				frenchAccountingSortedList.Add(new TorlevikComboItem(StringPool.GetString(30349), StringPool.GetString(30349)));
				frenchAccountingSortedList.Add(new TorlevikComboItem(StringPool.GetString(10200), StringPool.GetString(10200)));
				this.ModeCombo.DisplayMember = StringPool.GetString(9685);
				this.ModeCombo.ValueMember = StringPool.GetString(9708);
				this.ModeCombo.DataSource = frenchAccountingSortedList;
				// A stored mode is reused only if it is one of the list's items; any other value
				// falls back to the first item.
				if (Globals.ParamsMap[StringPool.GetString(27538)] == StringPool.GetString(10200) || Globals.ParamsMap[StringPool.GetString(27538)] == StringPool.GetString(30349)) {
					this.ModeCombo.SelectedValue = Globals.ParamsMap[StringPool.GetString(27538)];
				} else {
					this.ModeCombo.SelectedValue = StringPool.GetString(10194);
				}
				return;
			}
			// Fallback list for any other parameter value, accepting three stored modes besides
			// the default.
			var genericSortedList = new List<TorlevikComboItem>();
			genericSortedList.Add(new TorlevikComboItem(StringPool.GetString(10194), StringPool.GetString(10194)));
			genericSortedList.Add(new TorlevikComboItem(StringPool.GetString(10197), StringPool.GetString(10197)));
			genericSortedList.Add(new TorlevikComboItem(StringPool.GetString(10200), StringPool.GetString(10200)));
			genericSortedList.Add(new TorlevikComboItem(StringPool.GetString(30349), StringPool.GetString(30349)));
			this.ModeCombo.DisplayMember = StringPool.GetString(9685);
			this.ModeCombo.ValueMember = StringPool.GetString(9708);
			this.ModeCombo.DataSource = genericSortedList;
			if (Globals.ParamsMap[StringPool.GetString(27538)] == StringPool.GetString(10200) || Globals.ParamsMap[StringPool.GetString(27538)] == StringPool.GetString(30349) || Globals.ParamsMap[StringPool.GetString(27538)] == StringPool.GetString(10197)) {
				this.ModeCombo.SelectedValue = Globals.ParamsMap[StringPool.GetString(27538)];
			} else {
				this.ModeCombo.SelectedValue = StringPool.GetString(10194);
			}
		}

		/// <summary>
		/// Mirrors the constructor's tab test: when DatesTab leads, focus goes to
		/// PrimaryPeriodStart on that tab, otherwise to PeriodYearCombo on PeriodsTab.
		/// </summary>
		private void Bilan_Selection_Shown(System.Object sender, System.EventArgs e)
		{
			if (Globals.DesignModeFlag == false) {
				if (Globals.ParamsMap.ContainsKey(StringPool.GetString(1180144))) {
					if (Globals.ParamsMap[StringPool.GetString(1180144)] == StringPool.GetString(30349)) {
						bool result = this.PrimaryPeriodStart.Focus();
						return;
					}
				}
			}
			bool focused = this.PeriodYearCombo.Focus();
		}

		/// <summary>
		/// Rebinds the four period trees whenever the year changes; a null or zero value means no
		/// year and falls through to the list of every period.
		/// </summary>
		private void PeriodYearCombo_SelectedValueChanged(System.Object sender, System.EventArgs e)
		{
			if (this.PeriodYearCombo.SelectedValue != null) {
				if (Convert.ToInt32(this.PeriodYearCombo.SelectedValue) != 0) {
					// Filters the periods table by a pooled prefix followed by the year value,
					// then makes three copies so each tree binds to its own table;
					// InitComboPeriodes takes them in pairs.
					DataTable siTable = Api.DataTableFilter(Globals.CptaPeriodesTable, StringPool.GetString(352065) + this.PeriodYearCombo.SelectedValue.ToString());
					DataTable OOsiTable = siTable.Copy();
					DataTable p4siTable = siTable.Copy();
					DataTable p5siTable = siTable.Copy();
					_Divers.InitComboPeriodes(siTable, OOsiTable);
					_Divers.InitComboPeriodes(p4siTable, p5siTable);
					this.PrimaryPeriodTree.DataSource = siTable;
					this.PrimaryPeriodTree.ValueMember = StringPool.GetString(74378);
					this.PrimaryPeriodTree.DisplayMembers = StringPool.GetString(23616);
					// Grouping is cleared because every row belongs to the chosen year.
					this.PrimaryPeriodTree.GroupingMembers = null;
					this.PrimaryPeriodSubTree.DataSource = OOsiTable;
					this.PrimaryPeriodSubTree.ValueMember = StringPool.GetString(74378);
					this.PrimaryPeriodSubTree.DisplayMembers = StringPool.GetString(23616);
					this.PrimaryPeriodSubTree.GroupingMembers = null;
					this.ComparisonPeriodTree.DataSource = p4siTable;
					this.ComparisonPeriodTree.ValueMember = StringPool.GetString(74378);
					this.ComparisonPeriodTree.DisplayMembers = StringPool.GetString(23616);
					this.ComparisonPeriodTree.GroupingMembers = null;
					this.ComparisonPeriodSubTree.DataSource = p5siTable;
					this.ComparisonPeriodSubTree.ValueMember = StringPool.GetString(74378);
					this.ComparisonPeriodSubTree.DisplayMembers = StringPool.GetString(23616);
					this.ComparisonPeriodSubTree.GroupingMembers = null;
					// Example: with 12 rows in OOsiTable, the Tree selects row 0 and the SubTree
					// row 10; comparison trees copy both selections.
					if (siTable.Rows.Count > 1) {
						this.PrimaryPeriodTree.SelectedValue = siTable.Rows[0][StringPool.GetString(74378)].ToString();
						this.PrimaryPeriodSubTree.SelectedValue = OOsiTable.Rows[OOsiTable.Rows.Count - 2][StringPool.GetString(74378)].ToString();
						this.ComparisonPeriodTree.SelectedValue = this.PrimaryPeriodTree.SelectedValue;
						this.ComparisonPeriodSubTree.SelectedValue = this.PrimaryPeriodSubTree.SelectedValue;
						return;
					} else {
						// With one period or none, all four selections are cleared to an empty
						// string.
						this.PrimaryPeriodTree.SelectedValue = "";
						this.PrimaryPeriodSubTree.SelectedValue = "";
						this.ComparisonPeriodTree.SelectedValue = "";
						this.ComparisonPeriodSubTree.SelectedValue = "";
						return;
					}
				}
			}
			// No year chosen: every period is listed in four separate copies, grouped by a pooled
			// column so periods appear under their year.
			DataTable COsiTable = Globals.CptaPeriodesTable.Copy();
			DataTable versusCOsiTable = Globals.CptaPeriodesTable.Copy();
			DataTable COp4siTable = Globals.CptaPeriodesTable.Copy();
			DataTable COp5siTable = Globals.CptaPeriodesTable.Copy();
			_Divers.InitComboPeriodes(COsiTable, versusCOsiTable);
			_Divers.InitComboPeriodes(COp4siTable, COp5siTable);
			this.PrimaryPeriodTree.DataSource = COsiTable;
			this.PrimaryPeriodTree.ValueMember = StringPool.GetString(74378);
			this.PrimaryPeriodTree.DisplayMembers = StringPool.GetString(23616);
			this.PrimaryPeriodTree.GroupingMembers = StringPool.GetString(352080);
			this.PrimaryPeriodSubTree.DataSource = versusCOsiTable;
			this.PrimaryPeriodSubTree.ValueMember = StringPool.GetString(74378);
			this.PrimaryPeriodSubTree.DisplayMembers = StringPool.GetString(23616);
			this.PrimaryPeriodSubTree.GroupingMembers = StringPool.GetString(352080);
			this.ComparisonPeriodTree.DataSource = COp4siTable;
			this.ComparisonPeriodTree.ValueMember = StringPool.GetString(74378);
			this.ComparisonPeriodTree.DisplayMembers = StringPool.GetString(23616);
			this.ComparisonPeriodTree.GroupingMembers = StringPool.GetString(352080);
			this.ComparisonPeriodSubTree.DataSource = COp5siTable;
			this.ComparisonPeriodSubTree.ValueMember = StringPool.GetString(74378);
			this.ComparisonPeriodSubTree.DisplayMembers = StringPool.GetString(23616);
			this.ComparisonPeriodSubTree.GroupingMembers = StringPool.GetString(352080);
		}

		/// <summary>
		/// Same logic as PeriodYearCombo_SelectedValueChanged, applied to DateYearCombo and the
		/// four date trees.
		/// </summary>
		private void DateYearCombo_SelectedValueChanged(System.Object sender, System.EventArgs e)
		{
			if (this.DateYearCombo.SelectedValue != null) {
				if (Convert.ToInt32(this.DateYearCombo.SelectedValue) != 0) {
					DataTable siTable = Api.DataTableFilter(Globals.CptaPeriodesTable, StringPool.GetString(352065) + this.DateYearCombo.SelectedValue.ToString());
					DataTable OOsiTable = siTable.Copy();
					DataTable p4siTable = siTable.Copy();
					DataTable p5siTable = siTable.Copy();
					_Divers.InitComboPeriodes(siTable, OOsiTable);
					_Divers.InitComboPeriodes(p4siTable, p5siTable);
					this.PrimaryDateTree.DataSource = siTable;
					this.PrimaryDateTree.ValueMember = StringPool.GetString(74378);
					this.PrimaryDateTree.DisplayMembers = StringPool.GetString(23616);
					this.PrimaryDateTree.GroupingMembers = null;
					this.PrimaryDateSubTree.DataSource = OOsiTable;
					this.PrimaryDateSubTree.ValueMember = StringPool.GetString(74378);
					this.PrimaryDateSubTree.DisplayMembers = StringPool.GetString(23616);
					this.PrimaryDateSubTree.GroupingMembers = null;
					this.ComparisonDateTree.DataSource = p4siTable;
					this.ComparisonDateTree.ValueMember = StringPool.GetString(74378);
					this.ComparisonDateTree.DisplayMembers = StringPool.GetString(23616);
					this.ComparisonDateTree.GroupingMembers = null;
					this.ComparisonDateSubTree.DataSource = p5siTable;
					this.ComparisonDateSubTree.ValueMember = StringPool.GetString(74378);
					this.ComparisonDateSubTree.DisplayMembers = StringPool.GetString(23616);
					this.ComparisonDateSubTree.GroupingMembers = null;
					if (siTable.Rows.Count > 1) {
						this.PrimaryDateTree.SelectedValue = siTable.Rows[0][StringPool.GetString(74378)].ToString();
						this.PrimaryDateSubTree.SelectedValue = OOsiTable.Rows[OOsiTable.Rows.Count - 2][StringPool.GetString(74378)].ToString();
						this.ComparisonDateTree.SelectedValue = this.PrimaryDateTree.SelectedValue;
						this.ComparisonDateSubTree.SelectedValue = this.PrimaryDateSubTree.SelectedValue;
						return;
					} else {
						this.PrimaryDateTree.SelectedValue = "";
						this.PrimaryDateSubTree.SelectedValue = "";
						this.ComparisonDateTree.SelectedValue = "";
						this.ComparisonDateSubTree.SelectedValue = "";
						return;
					}
				}
			}
			DataTable ADOsiTable = Globals.CptaPeriodesTable.Copy();
			DataTable versusADOsiTable = Globals.CptaPeriodesTable.Copy();
			DataTable ADOp4siTable = Globals.CptaPeriodesTable.Copy();
			DataTable ADOp5siTable = Globals.CptaPeriodesTable.Copy();
			_Divers.InitComboPeriodes(ADOsiTable, versusADOsiTable);
			_Divers.InitComboPeriodes(ADOp4siTable, ADOp5siTable);
			this.PrimaryDateTree.DataSource = ADOsiTable;
			this.PrimaryDateTree.ValueMember = StringPool.GetString(74378);
			this.PrimaryDateTree.DisplayMembers = StringPool.GetString(23616);
			this.PrimaryDateTree.GroupingMembers = StringPool.GetString(352080);
			this.PrimaryDateSubTree.DataSource = versusADOsiTable;
			this.PrimaryDateSubTree.ValueMember = StringPool.GetString(74378);
			this.PrimaryDateSubTree.DisplayMembers = StringPool.GetString(23616);
			this.PrimaryDateSubTree.GroupingMembers = StringPool.GetString(352080);
			this.ComparisonDateTree.DataSource = ADOp4siTable;
			this.ComparisonDateTree.ValueMember = StringPool.GetString(74378);
			this.ComparisonDateTree.DisplayMembers = StringPool.GetString(23616);
			this.ComparisonDateTree.GroupingMembers = StringPool.GetString(352080);
			this.ComparisonDateSubTree.DataSource = ADOp5siTable;
			this.ComparisonDateSubTree.ValueMember = StringPool.GetString(74378);
			this.ComparisonDateSubTree.DisplayMembers = StringPool.GetString(23616);
			this.ComparisonDateSubTree.GroupingMembers = StringPool.GetString(352080);
		}

		/// <summary>
		/// Delete or Backspace clears the year to 0, rebinds the trees to copies of every period
		/// and clears their selections; members and grouping stay as last set.
		/// </summary>
		private void PeriodYearCombo_KeyUp(System.Object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Delete | e.KeyCode == Keys.Back) {
				PeriodYearCombo.SelectedValue = 0;
				DataTable ADOsiTable = Globals.CptaPeriodesTable.Copy();
				DataTable versusADOsiTable = ADOsiTable.Copy();
				DataTable ADOp5siTable = ADOsiTable.Copy();
				DataTable ADOp5versusADOsiTable = ADOsiTable.Copy();
				_Divers.InitComboPeriodes(ADOsiTable, versusADOsiTable);
				this.PrimaryPeriodTree.DataSource = ADOsiTable;
				this.PrimaryPeriodSubTree.DataSource = versusADOsiTable;
				this.PrimaryPeriodTree.SelectedValue = "";
				this.PrimaryPeriodSubTree.SelectedValue = "";
				this.ComparisonPeriodTree.DataSource = ADOp5siTable;
				this.ComparisonPeriodSubTree.DataSource = ADOp5versusADOsiTable;
				this.ComparisonPeriodTree.SelectedValue = "";
				this.ComparisonPeriodSubTree.SelectedValue = "";
			}
		}

		/// <summary>
		/// Same clearing as PeriodYearCombo_KeyUp, applied to DateYearCombo and the four date
		/// trees.
		/// </summary>
		private void DateYearCombo_KeyUp(System.Object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Delete | e.KeyCode == Keys.Back) {
				DateYearCombo.SelectedValue = 0;
				DataTable COsiTable = Globals.CptaPeriodesTable.Copy();
				DataTable versusCOsiTable = COsiTable.Copy();
				DataTable p5siTable = COsiTable.Copy();
				DataTable p5versusCOsiTable = COsiTable.Copy();
				_Divers.InitComboPeriodes(COsiTable, versusCOsiTable);
				this.PrimaryDateTree.DataSource = COsiTable;
				this.PrimaryDateSubTree.DataSource = versusCOsiTable;
				this.PrimaryDateTree.SelectedValue = "";
				this.PrimaryDateSubTree.SelectedValue = "";
				this.ComparisonDateTree.DataSource = p5siTable;
				this.ComparisonDateSubTree.DataSource = p5versusCOsiTable;
				this.ComparisonDateTree.SelectedValue = "";
				this.ComparisonDateSubTree.SelectedValue = "";
			}
		}

		/// <summary>
		/// Shared by all eight trees: Delete or Backspace clears the selection to an empty string,
		/// the same value the year handlers use for no selection.
		/// </summary>
		private void ComboTree_KeyUp(System.Object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Delete | e.KeyCode == Keys.Back) {
				ComboTree c = (ComboTree)sender;
				c.SelectedValue = "";
			}
		}

		/// <summary>
		/// Runs before the dialog closes with DialogResult OK; any tab other than PeriodsTab counts
		/// as ByDates, whichever position it holds after the constructor's reordering.
		/// </summary>
		private void OkButton_Click(System.Object sender, System.EventArgs e)
		{
			if (SelectionTabs.SelectedTab == this.PeriodsTab) {
				this.SelectedBilan = RennoRio.Forms.Accounting.AccountingProcedures.Procedures.BilanSelection.ByPeriods;
			} else {
				this.SelectedBilan = RennoRio.Forms.Accounting.AccountingProcedures.Procedures.BilanSelection.ByDates;
			}
		}

		#endregion Events management		

		#region Clean up		

		/// <summary>
		/// Disposes the components container when present, then lets the base form dispose its
		/// controls.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion Clean up		

		#region Designer generated code		

		/// <summary>
		/// Builds the control tree and wires the events: each year combo gets SelectedValueChanged
		/// and KeyUp handlers, all eight trees share ComboTree_KeyUp, OkButton gets Click, and the
		/// form gets Load and Shown; the date inputs start at a designer value that Load replaces
		/// in most cases.
		/// </summary>
		private void InitializeComponent()
		{
			this.CancelButton = new ButtonX();
			this.OkButton = new ButtonX();
			this.HeaderPanel = new PanelEx();
			this.IconPicture = new PictureBox();
			this.SelectionTabs = new TabControlClassic();
			this.PeriodsTab = new TabPage();
			this.ComparisonDateGroup = new GroupBox();
			this.ComparisonDateSubTree = new ComboTree();
			this.ComparisonDateTree = new ComboTree();
			this.ComparisonPeriodGroup = new GroupBox();
			this.ComparisonPeriodSubTree = new ComboTree();
			this.ComparisonPeriodTree = new ComboTree();
			this.PrimaryDateGroup = new GroupBox();
			this.PrimaryDateSubTree = new ComboTree();
			this.PrimaryDateTree = new ComboTree();
			this.DateYearCombo = new ComboBoxEx();
			this.PrimaryPeriodGroup = new GroupBox();
			this.PrimaryPeriodSubTree = new ComboTree();
			this.PrimaryPeriodTree = new ComboTree();
			this.PeriodYearCombo = new ComboBoxEx();
			this.DatesTab = new TabPage();
			this.ComparisonDateRangeGroup = new GroupBox();
			this.ComparisonDateEnd = new MercatorDateTimeInput();
			this.ComparisonDateStart = new MercatorDateTimeInput();
			this.ComparisonPeriodRangeGroup = new GroupBox();
			this.ComparisonPeriodEnd = new MercatorDateTimeInput();
			this.ComparisonPeriodStart = new MercatorDateTimeInput();
			this.PrimaryDateRangeGroup = new GroupBox();
			this.PrimaryDateEnd = new MercatorDateTimeInput();
			this.PrimaryDateStart = new MercatorDateTimeInput();
			this.PrimaryPeriodRangeGroup = new GroupBox();
			this.PrimaryPeriodEnd = new MercatorDateTimeInput();
			this.PrimaryPeriodStart = new MercatorDateTimeInput();
			this.ModeCombo = new ComboBoxExReadOnly();
			this.ModeLabel = new TorlevikLabelX();
			((System.ComponentModel.ISupportInitialize)this.IconPicture).BeginInit();
			this.SelectionTabs.SuspendLayout();
			this.PeriodsTab.SuspendLayout();
			this.ComparisonDateGroup.SuspendLayout();
			this.ComparisonPeriodGroup.SuspendLayout();
			this.PrimaryDateGroup.SuspendLayout();
			this.PrimaryPeriodGroup.SuspendLayout();
			this.DatesTab.SuspendLayout();
			this.ComparisonDateRangeGroup.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)this.ComparisonDateEnd).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.ComparisonDateStart).BeginInit();
			this.ComparisonPeriodRangeGroup.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)this.ComparisonPeriodEnd).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.ComparisonPeriodStart).BeginInit();
			this.PrimaryDateRangeGroup.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)this.PrimaryDateEnd).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.PrimaryDateStart).BeginInit();
			this.PrimaryPeriodRangeGroup.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)this.PrimaryPeriodEnd).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.PrimaryPeriodStart).BeginInit();
			this.SuspendLayout();
			//CancelButton
			this.CancelButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.CancelButton.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
			this.CancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.CancelButton.Location = new System.Drawing.Point(302, 405);
			this.CancelButton.Name = StringPool.GetString(8806);
			this.CancelButton.Size = new System.Drawing.Size(77, 24);
			this.CancelButton.TabIndex = 4;
			this.CancelButton.Text = StringPool.GetString(8831);
			//OkButton
			this.OkButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.OkButton.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
			this.OkButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.OkButton.Location = new System.Drawing.Point(219, 405);
			this.OkButton.Name = StringPool.GetString(8846);
			this.OkButton.Size = new System.Drawing.Size(77, 24);
			this.OkButton.TabIndex = 3;
			this.OkButton.Text = StringPool.GetString(8863);
			this.OkButton.Click += new System.EventHandler(this.OkButton_Click);
			//HeaderPanel
			this.HeaderPanel.AntiAlias = false;
			this.HeaderPanel.CanvasColor = System.Drawing.SystemColors.Control;
			this.HeaderPanel.Location = new System.Drawing.Point(55, 19);
			this.HeaderPanel.Name = StringPool.GetString(22087);
			this.HeaderPanel.Size = new System.Drawing.Size(233, 36);
			this.HeaderPanel.Style.Border = eBorderType.SingleLine;
			this.HeaderPanel.Style.BorderWidth = 0;
			this.HeaderPanel.Style.ForeColor.ColorSchemePart = eColorSchemePart.PanelText;
			this.HeaderPanel.Style.GradientAngle = 90;
			this.HeaderPanel.Style.LineAlignment = System.Drawing.StringAlignment.Near;
			this.HeaderPanel.Style.WordWrap = true;
			this.HeaderPanel.TabIndex = 5;
			//IconPicture
			this.IconPicture.BackColor = System.Drawing.Color.Transparent;
			this.IconPicture.Location = new System.Drawing.Point(12, 12);
			this.IconPicture.Name = StringPool.GetString(22106);
			this.IconPicture.Size = new System.Drawing.Size(32, 32);
			this.IconPicture.TabIndex = 17;
			this.IconPicture.TabStop = false;
			//SelectionTabs
			this.SelectionTabs.Controls.Add(this.PeriodsTab);
			this.SelectionTabs.Controls.Add(this.DatesTab);
			this.SelectionTabs.Location = new System.Drawing.Point(55, 62);
			this.SelectionTabs.Name = StringPool.GetString(713842);
			this.SelectionTabs.SelectedIndex = 0;
			this.SelectionTabs.Size = new System.Drawing.Size(519, 277);
			this.SelectionTabs.TabIndex = 0;
			//PeriodsTab
			this.PeriodsTab.BackColor = System.Drawing.Color.White;
			this.PeriodsTab.Controls.Add(this.ComparisonDateGroup);
			this.PeriodsTab.Controls.Add(this.ComparisonPeriodGroup);
			this.PeriodsTab.Controls.Add(this.PrimaryDateGroup);
			this.PeriodsTab.Controls.Add(this.PrimaryPeriodGroup);
			this.PeriodsTab.Location = new System.Drawing.Point(4, 22);
			this.PeriodsTab.Name = StringPool.GetString(876744);
			this.PeriodsTab.Padding = new System.Windows.Forms.Padding(3);
			this.PeriodsTab.Size = new System.Drawing.Size(511, 251);
			this.PeriodsTab.TabIndex = 0;
			this.PeriodsTab.Text = StringPool.GetString(1180165);
			//ComparisonDateGroup
			this.ComparisonDateGroup.Controls.Add(this.ComparisonDateSubTree);
			this.ComparisonDateGroup.Controls.Add(this.ComparisonDateTree);
			this.ComparisonDateGroup.Location = new System.Drawing.Point(265, 123);
			this.ComparisonDateGroup.Name = StringPool.GetString(1180190);
			this.ComparisonDateGroup.Size = new System.Drawing.Size(228, 100);
			this.ComparisonDateGroup.TabIndex = 3;
			this.ComparisonDateGroup.TabStop = false;
			this.ComparisonDateGroup.Text = StringPool.GetString(1180211);
			//ComparisonDateSubTree
			this.ComparisonDateSubTree.BackColor = System.Drawing.SystemColors.Window;
			//ComparisonDateSubTree.BackgroundStyle
			this.ComparisonDateSubTree.BackgroundStyle.Class = StringPool.GetString(9106);
			this.ComparisonDateSubTree.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			//ComparisonDateSubTree.ButtonDropDown
			this.ComparisonDateSubTree.ButtonDropDown.Visible = true;
			this.ComparisonDateSubTree.ColumnsVisible = false;
			this.ComparisonDateSubTree.FormattingEnabled = true;
			this.ComparisonDateSubTree.LicenseKey = StringPool.GetString(22605);
			this.ComparisonDateSubTree.Location = new System.Drawing.Point(80, 71);
			this.ComparisonDateSubTree.Name = StringPool.GetString(1180230);
			this.ComparisonDateSubTree.Size = new System.Drawing.Size(130, 20);
			this.ComparisonDateSubTree.TabIndex = 1;
			this.ComparisonDateSubTree.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ComboTree_KeyUp);
			//ComparisonDateTree
			this.ComparisonDateTree.BackColor = System.Drawing.SystemColors.Window;
			//ComparisonDateTree.BackgroundStyle
			this.ComparisonDateTree.BackgroundStyle.Class = StringPool.GetString(9106);
			this.ComparisonDateTree.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			//ComparisonDateTree.ButtonDropDown
			this.ComparisonDateTree.ButtonDropDown.Visible = true;
			this.ComparisonDateTree.ColumnsVisible = false;
			this.ComparisonDateTree.FormattingEnabled = true;
			this.ComparisonDateTree.LicenseKey = StringPool.GetString(22605);
			this.ComparisonDateTree.Location = new System.Drawing.Point(80, 45);
			this.ComparisonDateTree.Name = StringPool.GetString(1180257);
			this.ComparisonDateTree.Size = new System.Drawing.Size(130, 20);
			this.ComparisonDateTree.TabIndex = 0;
			this.ComparisonDateTree.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ComboTree_KeyUp);
			//ComparisonPeriodGroup
			this.ComparisonPeriodGroup.Controls.Add(this.ComparisonPeriodSubTree);
			this.ComparisonPeriodGroup.Controls.Add(this.ComparisonPeriodTree);
			this.ComparisonPeriodGroup.Location = new System.Drawing.Point(265, 15);
			this.ComparisonPeriodGroup.Name = StringPool.GetString(1180284);
			this.ComparisonPeriodGroup.Size = new System.Drawing.Size(228, 100);
			this.ComparisonPeriodGroup.TabIndex = 1;
			this.ComparisonPeriodGroup.TabStop = false;
			this.ComparisonPeriodGroup.Text = StringPool.GetString(1180305);
			//ComparisonPeriodSubTree
			this.ComparisonPeriodSubTree.BackColor = System.Drawing.SystemColors.Window;
			//ComparisonPeriodSubTree.BackgroundStyle
			this.ComparisonPeriodSubTree.BackgroundStyle.Class = StringPool.GetString(9106);
			this.ComparisonPeriodSubTree.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			//ComparisonPeriodSubTree.ButtonDropDown
			this.ComparisonPeriodSubTree.ButtonDropDown.Visible = true;
			this.ComparisonPeriodSubTree.ColumnsVisible = false;
			this.ComparisonPeriodSubTree.FormattingEnabled = true;
			this.ComparisonPeriodSubTree.LicenseKey = StringPool.GetString(22605);
			this.ComparisonPeriodSubTree.Location = new System.Drawing.Point(80, 71);
			this.ComparisonPeriodSubTree.Name = StringPool.GetString(1180324);
			this.ComparisonPeriodSubTree.Size = new System.Drawing.Size(130, 20);
			this.ComparisonPeriodSubTree.TabIndex = 1;
			this.ComparisonPeriodSubTree.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ComboTree_KeyUp);
			//ComparisonPeriodTree
			this.ComparisonPeriodTree.BackColor = System.Drawing.SystemColors.Window;
			//ComparisonPeriodTree.BackgroundStyle
			this.ComparisonPeriodTree.BackgroundStyle.Class = StringPool.GetString(9106);
			this.ComparisonPeriodTree.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			//ComparisonPeriodTree.ButtonDropDown
			this.ComparisonPeriodTree.ButtonDropDown.Visible = true;
			this.ComparisonPeriodTree.ColumnsVisible = false;
			this.ComparisonPeriodTree.FormattingEnabled = true;
			this.ComparisonPeriodTree.LicenseKey = StringPool.GetString(22605);
			this.ComparisonPeriodTree.Location = new System.Drawing.Point(80, 45);
			this.ComparisonPeriodTree.Name = StringPool.GetString(1180351);
			this.ComparisonPeriodTree.Size = new System.Drawing.Size(130, 20);
			this.ComparisonPeriodTree.TabIndex = 0;
			this.ComparisonPeriodTree.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ComboTree_KeyUp);
			//PrimaryDateGroup
			this.PrimaryDateGroup.Controls.Add(this.PrimaryDateSubTree);
			this.PrimaryDateGroup.Controls.Add(this.PrimaryDateTree);
			this.PrimaryDateGroup.Controls.Add(this.DateYearCombo);
			this.PrimaryDateGroup.Location = new System.Drawing.Point(19, 123);
			this.PrimaryDateGroup.Name = StringPool.GetString(1180378);
			this.PrimaryDateGroup.Size = new System.Drawing.Size(228, 100);
			this.PrimaryDateGroup.TabIndex = 2;
			this.PrimaryDateGroup.TabStop = false;
			this.PrimaryDateGroup.Text = StringPool.GetString(1180399);
			//PrimaryDateSubTree
			this.PrimaryDateSubTree.BackColor = System.Drawing.SystemColors.Window;
			//PrimaryDateSubTree.BackgroundStyle
			this.PrimaryDateSubTree.BackgroundStyle.Class = StringPool.GetString(9106);
			this.PrimaryDateSubTree.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			//PrimaryDateSubTree.ButtonDropDown
			this.PrimaryDateSubTree.ButtonDropDown.Visible = true;
			this.PrimaryDateSubTree.ColumnsVisible = false;
			this.PrimaryDateSubTree.FormattingEnabled = true;
			this.PrimaryDateSubTree.LicenseKey = StringPool.GetString(22605);
			this.PrimaryDateSubTree.Location = new System.Drawing.Point(80, 71);
			this.PrimaryDateSubTree.Name = StringPool.GetString(1180418);
			this.PrimaryDateSubTree.Size = new System.Drawing.Size(130, 20);
			this.PrimaryDateSubTree.TabIndex = 4;
			this.PrimaryDateSubTree.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ComboTree_KeyUp);
			//PrimaryDateTree
			this.PrimaryDateTree.BackColor = System.Drawing.SystemColors.Window;
			//PrimaryDateTree.BackgroundStyle
			this.PrimaryDateTree.BackgroundStyle.Class = StringPool.GetString(9106);
			this.PrimaryDateTree.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			//PrimaryDateTree.ButtonDropDown
			this.PrimaryDateTree.ButtonDropDown.Visible = true;
			this.PrimaryDateTree.ColumnsVisible = false;
			this.PrimaryDateTree.FormattingEnabled = true;
			this.PrimaryDateTree.LicenseKey = StringPool.GetString(22605);
			this.PrimaryDateTree.Location = new System.Drawing.Point(80, 45);
			this.PrimaryDateTree.Name = StringPool.GetString(1180445);
			this.PrimaryDateTree.Size = new System.Drawing.Size(130, 20);
			this.PrimaryDateTree.TabIndex = 3;
			this.PrimaryDateTree.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ComboTree_KeyUp);
			//DateYearCombo
			this.DateYearCombo.DisplayMember = StringPool.GetString(9748);
			this.DateYearCombo.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.DateYearCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.DateYearCombo.FormattingEnabled = true;
			this.DateYearCombo.ItemHeight = 14;
			this.DateYearCombo.Location = new System.Drawing.Point(54, 19);
			this.DateYearCombo.Name = StringPool.GetString(1180472);
			this.DateYearCombo.Size = new System.Drawing.Size(100, 20);
			this.DateYearCombo.TabIndex = 0;
			this.DateYearCombo.SelectedValueChanged += new System.EventHandler(this.DateYearCombo_SelectedValueChanged);
			this.DateYearCombo.KeyUp += new System.Windows.Forms.KeyEventHandler(this.DateYearCombo_KeyUp);
			//PrimaryPeriodGroup
			this.PrimaryPeriodGroup.Controls.Add(this.PrimaryPeriodSubTree);
			this.PrimaryPeriodGroup.Controls.Add(this.PrimaryPeriodTree);
			this.PrimaryPeriodGroup.Controls.Add(this.PeriodYearCombo);
			this.PrimaryPeriodGroup.Location = new System.Drawing.Point(19, 15);
			this.PrimaryPeriodGroup.Name = StringPool.GetString(1180509);
			this.PrimaryPeriodGroup.Size = new System.Drawing.Size(228, 100);
			this.PrimaryPeriodGroup.TabIndex = 0;
			this.PrimaryPeriodGroup.TabStop = false;
			this.PrimaryPeriodGroup.Text = StringPool.GetString(1180530);
			//PrimaryPeriodSubTree
			this.PrimaryPeriodSubTree.BackColor = System.Drawing.SystemColors.Window;
			//PrimaryPeriodSubTree.BackgroundStyle
			this.PrimaryPeriodSubTree.BackgroundStyle.Class = StringPool.GetString(9106);
			this.PrimaryPeriodSubTree.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			//PrimaryPeriodSubTree.ButtonDropDown
			this.PrimaryPeriodSubTree.ButtonDropDown.Visible = true;
			this.PrimaryPeriodSubTree.ColumnsVisible = false;
			this.PrimaryPeriodSubTree.FormattingEnabled = true;
			this.PrimaryPeriodSubTree.LicenseKey = StringPool.GetString(22605);
			this.PrimaryPeriodSubTree.Location = new System.Drawing.Point(80, 71);
			this.PrimaryPeriodSubTree.Name = StringPool.GetString(1180549);
			this.PrimaryPeriodSubTree.Size = new System.Drawing.Size(130, 20);
			this.PrimaryPeriodSubTree.TabIndex = 2;
			this.PrimaryPeriodSubTree.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ComboTree_KeyUp);
			//PrimaryPeriodTree
			this.PrimaryPeriodTree.BackColor = System.Drawing.SystemColors.Window;
			//PrimaryPeriodTree.BackgroundStyle
			this.PrimaryPeriodTree.BackgroundStyle.Class = StringPool.GetString(9106);
			this.PrimaryPeriodTree.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			//PrimaryPeriodTree.ButtonDropDown
			this.PrimaryPeriodTree.ButtonDropDown.Visible = true;
			this.PrimaryPeriodTree.ColumnsVisible = false;
			this.PrimaryPeriodTree.FormattingEnabled = true;
			this.PrimaryPeriodTree.LicenseKey = StringPool.GetString(22605);
			this.PrimaryPeriodTree.Location = new System.Drawing.Point(80, 45);
			this.PrimaryPeriodTree.Name = StringPool.GetString(1180576);
			this.PrimaryPeriodTree.Size = new System.Drawing.Size(130, 20);
			this.PrimaryPeriodTree.TabIndex = 1;
			this.PrimaryPeriodTree.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ComboTree_KeyUp);
			//PeriodYearCombo
			this.PeriodYearCombo.DisplayMember = StringPool.GetString(9748);
			this.PeriodYearCombo.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.PeriodYearCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.PeriodYearCombo.FormattingEnabled = true;
			this.PeriodYearCombo.ItemHeight = 14;
			this.PeriodYearCombo.Location = new System.Drawing.Point(54, 19);
			this.PeriodYearCombo.Name = StringPool.GetString(1180603);
			this.PeriodYearCombo.Size = new System.Drawing.Size(100, 20);
			this.PeriodYearCombo.TabIndex = 0;
			this.PeriodYearCombo.SelectedValueChanged += new System.EventHandler(this.PeriodYearCombo_SelectedValueChanged);
			this.PeriodYearCombo.KeyUp += new System.Windows.Forms.KeyEventHandler(this.PeriodYearCombo_KeyUp);
			//DatesTab
			this.DatesTab.BackColor = System.Drawing.Color.White;
			this.DatesTab.Controls.Add(this.ComparisonDateRangeGroup);
			this.DatesTab.Controls.Add(this.ComparisonPeriodRangeGroup);
			this.DatesTab.Controls.Add(this.PrimaryDateRangeGroup);
			this.DatesTab.Controls.Add(this.PrimaryPeriodRangeGroup);
			this.DatesTab.Location = new System.Drawing.Point(4, 22);
			this.DatesTab.Name = StringPool.GetString(877462);
			this.DatesTab.Padding = new System.Windows.Forms.Padding(3);
			this.DatesTab.Size = new System.Drawing.Size(511, 251);
			this.DatesTab.TabIndex = 1;
			this.DatesTab.Text = StringPool.GetString(1180640);
			//ComparisonDateRangeGroup
			this.ComparisonDateRangeGroup.Controls.Add(this.ComparisonDateEnd);
			this.ComparisonDateRangeGroup.Controls.Add(this.ComparisonDateStart);
			this.ComparisonDateRangeGroup.Location = new System.Drawing.Point(265, 123);
			this.ComparisonDateRangeGroup.Name = StringPool.GetString(1180659);
			this.ComparisonDateRangeGroup.Size = new System.Drawing.Size(228, 100);
			this.ComparisonDateRangeGroup.TabIndex = 3;
			this.ComparisonDateRangeGroup.TabStop = false;
			this.ComparisonDateRangeGroup.Text = StringPool.GetString(1180211);
			//ComparisonDateEnd
			this.ComparisonDateEnd.AutoAdvance = true;
			this.ComparisonDateEnd.BackgroundStyle.Class = StringPool.GetString(9244);
			this.ComparisonDateEnd.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.ComparisonDateEnd.ButtonDropDown.Visible = true;
			this.ComparisonDateEnd.CustomFormat = StringPool.GetString(445983);
			this.ComparisonDateEnd.Format = DevComponents.Editors.eDateTimePickerFormat.Custom;
			this.ComparisonDateEnd.IsPopupCalendarOpen = false;
			this.ComparisonDateEnd.Location = new System.Drawing.Point(80, 64);
			this.ComparisonDateEnd.MonthCalendar.AnnuallyMarkedDates = new System.DateTime[0];
			this.ComparisonDateEnd.MonthCalendar.BackgroundStyle.BackColor = System.Drawing.SystemColors.Window;
			this.ComparisonDateEnd.MonthCalendar.BackgroundStyle.Class = "";
			this.ComparisonDateEnd.MonthCalendar.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.ComparisonDateEnd.MonthCalendar.CommandsBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground2;
			this.ComparisonDateEnd.MonthCalendar.CommandsBackgroundStyle.BackColorGradientAngle = 90;
			this.ComparisonDateEnd.MonthCalendar.CommandsBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
			this.ComparisonDateEnd.MonthCalendar.CommandsBackgroundStyle.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.ComparisonDateEnd.MonthCalendar.CommandsBackgroundStyle.BorderTopColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
			this.ComparisonDateEnd.MonthCalendar.CommandsBackgroundStyle.BorderTopWidth = 1;
			this.ComparisonDateEnd.MonthCalendar.CommandsBackgroundStyle.Class = "";
			this.ComparisonDateEnd.MonthCalendar.CommandsBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.ComparisonDateEnd.MonthCalendar.DisplayMonth = new System.DateTime(2009, 2, 1, 0, 0, 0, 0);
			this.ComparisonDateEnd.MonthCalendar.FirstDayOfWeek = DayOfWeek.Monday;
			this.ComparisonDateEnd.MonthCalendar.MarkedDates = new System.DateTime[] {
				
			};
			this.ComparisonDateEnd.MonthCalendar.MonthlyMarkedDates = new System.DateTime[] {
				
			};
			this.ComparisonDateEnd.MonthCalendar.NavigationBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
			this.ComparisonDateEnd.MonthCalendar.NavigationBackgroundStyle.BackColorGradientAngle = 90;
			this.ComparisonDateEnd.MonthCalendar.NavigationBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
			this.ComparisonDateEnd.MonthCalendar.NavigationBackgroundStyle.Class = "";
			this.ComparisonDateEnd.MonthCalendar.NavigationBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.ComparisonDateEnd.MonthCalendar.WeeklyMarkedDays = new System.DayOfWeek[] {
				
			};
			this.ComparisonDateEnd.Name = StringPool.GetString(1180680);
			this.ComparisonDateEnd.Size = new System.Drawing.Size(90, 20);
			this.ComparisonDateEnd.TabIndex = 1;
			this.ComparisonDateEnd.Value = new System.DateTime(2099, 12, 31, 0, 0, 0, 0);
			//ComparisonDateStart
			this.ComparisonDateStart.AutoAdvance = true;
			this.ComparisonDateStart.BackgroundStyle.Class = StringPool.GetString(9244);
			this.ComparisonDateStart.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.ComparisonDateStart.ButtonDropDown.Visible = true;
			this.ComparisonDateStart.CustomFormat = StringPool.GetString(445983);
			this.ComparisonDateStart.Format = DevComponents.Editors.eDateTimePickerFormat.Custom;
			this.ComparisonDateStart.IsPopupCalendarOpen = false;
			this.ComparisonDateStart.Location = new System.Drawing.Point(80, 38);
			this.ComparisonDateStart.MonthCalendar.AnnuallyMarkedDates = new System.DateTime[0];
			this.ComparisonDateStart.MonthCalendar.BackgroundStyle.BackColor = System.Drawing.SystemColors.Window;
			this.ComparisonDateStart.MonthCalendar.BackgroundStyle.Class = "";
			this.ComparisonDateStart.MonthCalendar.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.ComparisonDateStart.MonthCalendar.CommandsBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground2;
			this.ComparisonDateStart.MonthCalendar.CommandsBackgroundStyle.BackColorGradientAngle = 90;
			this.ComparisonDateStart.MonthCalendar.CommandsBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
			this.ComparisonDateStart.MonthCalendar.CommandsBackgroundStyle.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.ComparisonDateStart.MonthCalendar.CommandsBackgroundStyle.BorderTopColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
			this.ComparisonDateStart.MonthCalendar.CommandsBackgroundStyle.BorderTopWidth = 1;
			this.ComparisonDateStart.MonthCalendar.CommandsBackgroundStyle.Class = "";
			this.ComparisonDateStart.MonthCalendar.CommandsBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.ComparisonDateStart.MonthCalendar.DisplayMonth = new System.DateTime(2009, 2, 1, 0, 0, 0, 0);
			this.ComparisonDateStart.MonthCalendar.FirstDayOfWeek = DayOfWeek.Monday;
			this.ComparisonDateStart.MonthCalendar.MarkedDates = new System.DateTime[] {
				
			};
			this.ComparisonDateStart.MonthCalendar.MonthlyMarkedDates = new System.DateTime[] {
				
			};
			this.ComparisonDateStart.MonthCalendar.NavigationBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
			this.ComparisonDateStart.MonthCalendar.NavigationBackgroundStyle.BackColorGradientAngle = 90;
			this.ComparisonDateStart.MonthCalendar.NavigationBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
			this.ComparisonDateStart.MonthCalendar.NavigationBackgroundStyle.Class = "";
			this.ComparisonDateStart.MonthCalendar.NavigationBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.ComparisonDateStart.MonthCalendar.WeeklyMarkedDays = new System.DayOfWeek[] {
				
			};
			this.ComparisonDateStart.Name = StringPool.GetString(1180711);
			this.ComparisonDateStart.Size = new System.Drawing.Size(90, 20);
			this.ComparisonDateStart.TabIndex = 0;
			this.ComparisonDateStart.Value = new System.DateTime(2099, 12, 31, 0, 0, 0, 0);
			//ComparisonPeriodRangeGroup
			this.ComparisonPeriodRangeGroup.Controls.Add(this.ComparisonPeriodEnd);
			this.ComparisonPeriodRangeGroup.Controls.Add(this.ComparisonPeriodStart);
			this.ComparisonPeriodRangeGroup.Location = new System.Drawing.Point(265, 15);
			this.ComparisonPeriodRangeGroup.Name = StringPool.GetString(1180742);
			this.ComparisonPeriodRangeGroup.Size = new System.Drawing.Size(228, 100);
			this.ComparisonPeriodRangeGroup.TabIndex = 1;
			this.ComparisonPeriodRangeGroup.TabStop = false;
			this.ComparisonPeriodRangeGroup.Text = StringPool.GetString(1180305);
			//ComparisonPeriodEnd
			this.ComparisonPeriodEnd.AutoAdvance = true;
			this.ComparisonPeriodEnd.BackgroundStyle.Class = StringPool.GetString(9244);
			this.ComparisonPeriodEnd.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.ComparisonPeriodEnd.ButtonDropDown.Visible = true;
			this.ComparisonPeriodEnd.CustomFormat = StringPool.GetString(445983);
			this.ComparisonPeriodEnd.Format = DevComponents.Editors.eDateTimePickerFormat.Custom;
			this.ComparisonPeriodEnd.IsPopupCalendarOpen = false;
			this.ComparisonPeriodEnd.Location = new System.Drawing.Point(80, 61);
			this.ComparisonPeriodEnd.MonthCalendar.AnnuallyMarkedDates = new System.DateTime[0];
			this.ComparisonPeriodEnd.MonthCalendar.BackgroundStyle.BackColor = System.Drawing.SystemColors.Window;
			this.ComparisonPeriodEnd.MonthCalendar.BackgroundStyle.Class = "";
			this.ComparisonPeriodEnd.MonthCalendar.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.ComparisonPeriodEnd.MonthCalendar.CommandsBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground2;
			this.ComparisonPeriodEnd.MonthCalendar.CommandsBackgroundStyle.BackColorGradientAngle = 90;
			this.ComparisonPeriodEnd.MonthCalendar.CommandsBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
			this.ComparisonPeriodEnd.MonthCalendar.CommandsBackgroundStyle.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.ComparisonPeriodEnd.MonthCalendar.CommandsBackgroundStyle.BorderTopColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
			this.ComparisonPeriodEnd.MonthCalendar.CommandsBackgroundStyle.BorderTopWidth = 1;
			this.ComparisonPeriodEnd.MonthCalendar.CommandsBackgroundStyle.Class = "";
			this.ComparisonPeriodEnd.MonthCalendar.CommandsBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.ComparisonPeriodEnd.MonthCalendar.DisplayMonth = new System.DateTime(2009, 2, 1, 0, 0, 0, 0);
			this.ComparisonPeriodEnd.MonthCalendar.FirstDayOfWeek = DayOfWeek.Monday;
			this.ComparisonPeriodEnd.MonthCalendar.MarkedDates = new System.DateTime[] {
				
			};
			this.ComparisonPeriodEnd.MonthCalendar.MonthlyMarkedDates = new System.DateTime[] {
				
			};
			this.ComparisonPeriodEnd.MonthCalendar.NavigationBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
			this.ComparisonPeriodEnd.MonthCalendar.NavigationBackgroundStyle.BackColorGradientAngle = 90;
			this.ComparisonPeriodEnd.MonthCalendar.NavigationBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
			this.ComparisonPeriodEnd.MonthCalendar.NavigationBackgroundStyle.Class = "";
			this.ComparisonPeriodEnd.MonthCalendar.NavigationBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.ComparisonPeriodEnd.MonthCalendar.WeeklyMarkedDays = new System.DayOfWeek[] {
				
			};
			this.ComparisonPeriodEnd.Name = StringPool.GetString(1180763);
			this.ComparisonPeriodEnd.Size = new System.Drawing.Size(90, 20);
			this.ComparisonPeriodEnd.TabIndex = 1;
			this.ComparisonPeriodEnd.Value = new System.DateTime(2099, 12, 31, 0, 0, 0, 0);
			//ComparisonPeriodStart
			this.ComparisonPeriodStart.AutoAdvance = true;
			this.ComparisonPeriodStart.BackgroundStyle.Class = StringPool.GetString(9244);
			this.ComparisonPeriodStart.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.ComparisonPeriodStart.ButtonDropDown.Visible = true;
			this.ComparisonPeriodStart.CustomFormat = StringPool.GetString(445983);
			this.ComparisonPeriodStart.Format = DevComponents.Editors.eDateTimePickerFormat.Custom;
			this.ComparisonPeriodStart.IsPopupCalendarOpen = false;
			this.ComparisonPeriodStart.Location = new System.Drawing.Point(80, 35);
			this.ComparisonPeriodStart.MonthCalendar.AnnuallyMarkedDates = new System.DateTime[0];
			this.ComparisonPeriodStart.MonthCalendar.BackgroundStyle.BackColor = System.Drawing.SystemColors.Window;
			this.ComparisonPeriodStart.MonthCalendar.BackgroundStyle.Class = "";
			this.ComparisonPeriodStart.MonthCalendar.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.ComparisonPeriodStart.MonthCalendar.CommandsBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground2;
			this.ComparisonPeriodStart.MonthCalendar.CommandsBackgroundStyle.BackColorGradientAngle = 90;
			this.ComparisonPeriodStart.MonthCalendar.CommandsBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
			this.ComparisonPeriodStart.MonthCalendar.CommandsBackgroundStyle.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.ComparisonPeriodStart.MonthCalendar.CommandsBackgroundStyle.BorderTopColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
			this.ComparisonPeriodStart.MonthCalendar.CommandsBackgroundStyle.BorderTopWidth = 1;
			this.ComparisonPeriodStart.MonthCalendar.CommandsBackgroundStyle.Class = "";
			this.ComparisonPeriodStart.MonthCalendar.CommandsBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.ComparisonPeriodStart.MonthCalendar.DisplayMonth = new System.DateTime(2009, 2, 1, 0, 0, 0, 0);
			this.ComparisonPeriodStart.MonthCalendar.FirstDayOfWeek = DayOfWeek.Monday;
			this.ComparisonPeriodStart.MonthCalendar.MarkedDates = new System.DateTime[] {
				
			};
			this.ComparisonPeriodStart.MonthCalendar.MonthlyMarkedDates = new System.DateTime[] {
				
			};
			this.ComparisonPeriodStart.MonthCalendar.NavigationBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
			this.ComparisonPeriodStart.MonthCalendar.NavigationBackgroundStyle.BackColorGradientAngle = 90;
			this.ComparisonPeriodStart.MonthCalendar.NavigationBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
			this.ComparisonPeriodStart.MonthCalendar.NavigationBackgroundStyle.Class = "";
			this.ComparisonPeriodStart.MonthCalendar.NavigationBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.ComparisonPeriodStart.MonthCalendar.WeeklyMarkedDays = new System.DayOfWeek[] {
				
			};
			this.ComparisonPeriodStart.Name = StringPool.GetString(1180794);
			this.ComparisonPeriodStart.Size = new System.Drawing.Size(90, 20);
			this.ComparisonPeriodStart.TabIndex = 0;
			this.ComparisonPeriodStart.Value = new System.DateTime(2099, 12, 31, 0, 0, 0, 0);
			//PrimaryDateRangeGroup
			this.PrimaryDateRangeGroup.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
			this.PrimaryDateRangeGroup.Controls.Add(this.PrimaryDateEnd);
			this.PrimaryDateRangeGroup.Controls.Add(this.PrimaryDateStart);
			this.PrimaryDateRangeGroup.Location = new System.Drawing.Point(19, 123);
			this.PrimaryDateRangeGroup.Name = StringPool.GetString(1180825);
			this.PrimaryDateRangeGroup.Size = new System.Drawing.Size(222, 100);
			this.PrimaryDateRangeGroup.TabIndex = 2;
			this.PrimaryDateRangeGroup.TabStop = false;
			this.PrimaryDateRangeGroup.Text = StringPool.GetString(1180399);
			//PrimaryDateEnd
			this.PrimaryDateEnd.AutoAdvance = true;
			this.PrimaryDateEnd.BackgroundStyle.Class = StringPool.GetString(9244);
			this.PrimaryDateEnd.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.PrimaryDateEnd.ButtonDropDown.Visible = true;
			this.PrimaryDateEnd.CustomFormat = StringPool.GetString(445983);
			this.PrimaryDateEnd.Format = DevComponents.Editors.eDateTimePickerFormat.Custom;
			this.PrimaryDateEnd.IsPopupCalendarOpen = false;
			this.PrimaryDateEnd.Location = new System.Drawing.Point(80, 64);
			this.PrimaryDateEnd.MonthCalendar.AnnuallyMarkedDates = new DateTime[0];
			this.PrimaryDateEnd.MonthCalendar.BackgroundStyle.Class = "";
			this.PrimaryDateEnd.MonthCalendar.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.PrimaryDateEnd.MonthCalendar.CommandsBackgroundStyle.Class = "";
			this.PrimaryDateEnd.MonthCalendar.CommandsBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.PrimaryDateEnd.MonthCalendar.DisplayMonth = new DateTime(2012, 3, 1, 0, 0, 0, 0);
			this.PrimaryDateEnd.MonthCalendar.FirstDayOfWeek = DayOfWeek.Monday;
			this.PrimaryDateEnd.MonthCalendar.MarkedDates = new DateTime[0];
			this.PrimaryDateEnd.MonthCalendar.MonthlyMarkedDates = new DateTime[0];
			this.PrimaryDateEnd.MonthCalendar.NavigationBackgroundStyle.Class = "";
			this.PrimaryDateEnd.MonthCalendar.NavigationBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.PrimaryDateEnd.MonthCalendar.WeeklyMarkedDays = new DayOfWeek[0];
			this.PrimaryDateEnd.Name = StringPool.GetString(1180846);
			this.PrimaryDateEnd.Size = new System.Drawing.Size(90, 20);
			this.PrimaryDateEnd.TabIndex = 1;
			this.PrimaryDateEnd.Value = new System.DateTime(2099, 12, 31, 0, 0, 0, 0);
			//PrimaryDateStart
			this.PrimaryDateStart.AutoAdvance = true;
			this.PrimaryDateStart.BackgroundStyle.Class = StringPool.GetString(9244);
			this.PrimaryDateStart.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.PrimaryDateStart.ButtonDropDown.Visible = true;
			this.PrimaryDateStart.CustomFormat = StringPool.GetString(445983);
			this.PrimaryDateStart.Format = DevComponents.Editors.eDateTimePickerFormat.Custom;
			this.PrimaryDateStart.IsPopupCalendarOpen = false;
			this.PrimaryDateStart.Location = new System.Drawing.Point(80, 38);
			this.PrimaryDateStart.MonthCalendar.AnnuallyMarkedDates = new DateTime[0];
			this.PrimaryDateStart.MonthCalendar.BackgroundStyle.Class = "";
			this.PrimaryDateStart.MonthCalendar.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.PrimaryDateStart.MonthCalendar.CommandsBackgroundStyle.Class = "";
			this.PrimaryDateStart.MonthCalendar.CommandsBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.PrimaryDateStart.MonthCalendar.DisplayMonth = new DateTime(2012, 3, 1, 0, 0, 0, 0);
			this.PrimaryDateStart.MonthCalendar.FirstDayOfWeek = DayOfWeek.Monday;
			this.PrimaryDateStart.MonthCalendar.MarkedDates = new DateTime[0];
			this.PrimaryDateStart.MonthCalendar.MonthlyMarkedDates = new DateTime[0];
			this.PrimaryDateStart.MonthCalendar.NavigationBackgroundStyle.Class = "";
			this.PrimaryDateStart.MonthCalendar.NavigationBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.PrimaryDateStart.MonthCalendar.WeeklyMarkedDays = new DayOfWeek[0];
			this.PrimaryDateStart.Name = StringPool.GetString(1180877);
			this.PrimaryDateStart.Size = new System.Drawing.Size(90, 20);
			this.PrimaryDateStart.TabIndex = 0;
			this.PrimaryDateStart.Value = new System.DateTime(2099, 12, 31, 0, 0, 0, 0);
			//PrimaryPeriodRangeGroup
			this.PrimaryPeriodRangeGroup.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
			this.PrimaryPeriodRangeGroup.Controls.Add(this.PrimaryPeriodEnd);
			this.PrimaryPeriodRangeGroup.Controls.Add(this.PrimaryPeriodStart);
			this.PrimaryPeriodRangeGroup.Location = new System.Drawing.Point(19, 15);
			this.PrimaryPeriodRangeGroup.Name = StringPool.GetString(1180908);
			this.PrimaryPeriodRangeGroup.Size = new System.Drawing.Size(222, 100);
			this.PrimaryPeriodRangeGroup.TabIndex = 0;
			this.PrimaryPeriodRangeGroup.TabStop = false;
			this.PrimaryPeriodRangeGroup.Text = StringPool.GetString(1180530);
			//PrimaryPeriodEnd
			this.PrimaryPeriodEnd.AutoAdvance = true;
			this.PrimaryPeriodEnd.BackgroundStyle.Class = StringPool.GetString(9244);
			this.PrimaryPeriodEnd.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.PrimaryPeriodEnd.ButtonDropDown.Visible = true;
			this.PrimaryPeriodEnd.CustomFormat = StringPool.GetString(445983);
			this.PrimaryPeriodEnd.Format = DevComponents.Editors.eDateTimePickerFormat.Custom;
			this.PrimaryPeriodEnd.IsPopupCalendarOpen = false;
			this.PrimaryPeriodEnd.Location = new System.Drawing.Point(80, 61);
			this.PrimaryPeriodEnd.MonthCalendar.AnnuallyMarkedDates = new System.DateTime[0];
			this.PrimaryPeriodEnd.MonthCalendar.BackgroundStyle.BackColor = System.Drawing.SystemColors.Window;
			this.PrimaryPeriodEnd.MonthCalendar.BackgroundStyle.Class = "";
			this.PrimaryPeriodEnd.MonthCalendar.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.PrimaryPeriodEnd.MonthCalendar.CommandsBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground2;
			this.PrimaryPeriodEnd.MonthCalendar.CommandsBackgroundStyle.BackColorGradientAngle = 90;
			this.PrimaryPeriodEnd.MonthCalendar.CommandsBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
			this.PrimaryPeriodEnd.MonthCalendar.CommandsBackgroundStyle.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.PrimaryPeriodEnd.MonthCalendar.CommandsBackgroundStyle.BorderTopColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
			this.PrimaryPeriodEnd.MonthCalendar.CommandsBackgroundStyle.BorderTopWidth = 1;
			this.PrimaryPeriodEnd.MonthCalendar.CommandsBackgroundStyle.Class = "";
			this.PrimaryPeriodEnd.MonthCalendar.CommandsBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.PrimaryPeriodEnd.MonthCalendar.DisplayMonth = new System.DateTime(2009, 2, 1, 0, 0, 0, 0);
			this.PrimaryPeriodEnd.MonthCalendar.FirstDayOfWeek = DayOfWeek.Monday;
			this.PrimaryPeriodEnd.MonthCalendar.MarkedDates = new System.DateTime[] {
				
			};
			this.PrimaryPeriodEnd.MonthCalendar.MonthlyMarkedDates = new System.DateTime[] {
				
			};
			this.PrimaryPeriodEnd.MonthCalendar.NavigationBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
			this.PrimaryPeriodEnd.MonthCalendar.NavigationBackgroundStyle.BackColorGradientAngle = 90;
			this.PrimaryPeriodEnd.MonthCalendar.NavigationBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
			this.PrimaryPeriodEnd.MonthCalendar.NavigationBackgroundStyle.Class = "";
			this.PrimaryPeriodEnd.MonthCalendar.NavigationBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.PrimaryPeriodEnd.MonthCalendar.WeeklyMarkedDays = new System.DayOfWeek[] {
				
			};
			this.PrimaryPeriodEnd.Name = StringPool.GetString(1180929);
			this.PrimaryPeriodEnd.Size = new System.Drawing.Size(90, 20);
			this.PrimaryPeriodEnd.TabIndex = 1;
			this.PrimaryPeriodEnd.Value = new System.DateTime(2099, 12, 31, 0, 0, 0, 0);
			//PrimaryPeriodStart
			this.PrimaryPeriodStart.AutoAdvance = true;
			this.PrimaryPeriodStart.BackgroundStyle.Class = StringPool.GetString(9244);
			this.PrimaryPeriodStart.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.PrimaryPeriodStart.ButtonDropDown.Visible = true;
			this.PrimaryPeriodStart.CustomFormat = StringPool.GetString(445983);
			this.PrimaryPeriodStart.Format = DevComponents.Editors.eDateTimePickerFormat.Custom;
			this.PrimaryPeriodStart.IsPopupCalendarOpen = false;
			this.PrimaryPeriodStart.Location = new System.Drawing.Point(80, 35);
			this.PrimaryPeriodStart.MonthCalendar.AnnuallyMarkedDates = new System.DateTime[0];
			this.PrimaryPeriodStart.MonthCalendar.BackgroundStyle.BackColor = System.Drawing.SystemColors.Window;
			this.PrimaryPeriodStart.MonthCalendar.BackgroundStyle.Class = "";
			this.PrimaryPeriodStart.MonthCalendar.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.PrimaryPeriodStart.MonthCalendar.CommandsBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground2;
			this.PrimaryPeriodStart.MonthCalendar.CommandsBackgroundStyle.BackColorGradientAngle = 90;
			this.PrimaryPeriodStart.MonthCalendar.CommandsBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
			this.PrimaryPeriodStart.MonthCalendar.CommandsBackgroundStyle.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.PrimaryPeriodStart.MonthCalendar.CommandsBackgroundStyle.BorderTopColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
			this.PrimaryPeriodStart.MonthCalendar.CommandsBackgroundStyle.BorderTopWidth = 1;
			this.PrimaryPeriodStart.MonthCalendar.CommandsBackgroundStyle.Class = "";
			this.PrimaryPeriodStart.MonthCalendar.CommandsBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.PrimaryPeriodStart.MonthCalendar.DisplayMonth = new System.DateTime(2009, 2, 1, 0, 0, 0, 0);
			this.PrimaryPeriodStart.MonthCalendar.FirstDayOfWeek = DayOfWeek.Monday;
			this.PrimaryPeriodStart.MonthCalendar.MarkedDates = new System.DateTime[] {
				
			};
			this.PrimaryPeriodStart.MonthCalendar.MonthlyMarkedDates = new System.DateTime[] {
				
			};
			this.PrimaryPeriodStart.MonthCalendar.NavigationBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
			this.PrimaryPeriodStart.MonthCalendar.NavigationBackgroundStyle.BackColorGradientAngle = 90;
			this.PrimaryPeriodStart.MonthCalendar.NavigationBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
			this.PrimaryPeriodStart.MonthCalendar.NavigationBackgroundStyle.Class = "";
			this.PrimaryPeriodStart.MonthCalendar.NavigationBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.PrimaryPeriodStart.MonthCalendar.WeeklyMarkedDays = new System.DayOfWeek[] {
				
			};
			this.PrimaryPeriodStart.Name = StringPool.GetString(1180960);
			this.PrimaryPeriodStart.Size = new System.Drawing.Size(90, 20);
			this.PrimaryPeriodStart.TabIndex = 0;
			this.PrimaryPeriodStart.Value = new System.DateTime(2099, 12, 31, 0, 0, 0, 0);
			//ModeCombo
			this.ModeCombo.DisplayMember = StringPool.GetString(9748);
			this.ModeCombo.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.ModeCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ModeCombo.FormattingEnabled = true;
			this.ModeCombo.ItemHeight = 14;
			this.ModeCombo.Location = new System.Drawing.Point(124, 352);
			this.ModeCombo.Name = StringPool.GetString(12435);
			this.ModeCombo.Size = new System.Drawing.Size(39, 20);
			this.ModeCombo.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.ModeCombo.TabIndex = 2;
			//ModeLabel
			this.ModeLabel.BackgroundStyle.Class = "";
			this.ModeLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.ModeLabel.Location = new System.Drawing.Point(31, 349);
			this.ModeLabel.Name = StringPool.GetString(704538);
			this.ModeLabel.Size = new System.Drawing.Size(83, 23);
			this.ModeLabel.TabIndex = 1;
			this.ModeLabel.Text = StringPool.GetString(12384);
			this.ModeLabel.Text0 = "";
			this.ModeLabel.TextAlignment = System.Drawing.StringAlignment.Far;
			this.ModeLabel.TextE = StringPool.GetString(12401);
			this.ModeLabel.TextN = StringPool.GetString(12422);
			//BalanceSelectionForm2
			this.AcceptButton = this.OkButton;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6.0F, 13.0F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			base.CancelButton = this.CancelButton;
			this.ClientSize = new System.Drawing.Size(593, 444);
			this.Controls.Add(this.ModeCombo);
			this.Controls.Add(this.ModeLabel);
			this.Controls.Add(this.SelectionTabs);
			this.Controls.Add(this.CancelButton);
			this.Controls.Add(this.OkButton);
			this.Controls.Add(this.HeaderPanel);
			this.Controls.Add(this.IconPicture);
			this.DoubleBuffered = true;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = StringPool.GetString(1180991);
			this.Load += new System.EventHandler(Bilan_Selection_Load);
			this.Shown += new System.EventHandler(Bilan_Selection_Shown);
			((System.ComponentModel.ISupportInitialize)this.IconPicture).EndInit();
			this.SelectionTabs.ResumeLayout(false);
			this.PeriodsTab.ResumeLayout(false);
			this.ComparisonDateGroup.ResumeLayout(false);
			this.ComparisonPeriodGroup.ResumeLayout(false);
			this.PrimaryDateGroup.ResumeLayout(false);
			this.PrimaryPeriodGroup.ResumeLayout(false);
			this.DatesTab.ResumeLayout(false);
			this.ComparisonDateRangeGroup.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)this.ComparisonDateEnd).EndInit();
			((System.ComponentModel.ISupportInitialize)this.ComparisonDateStart).EndInit();
			this.ComparisonPeriodRangeGroup.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)this.ComparisonPeriodEnd).EndInit();
			((System.ComponentModel.ISupportInitialize)this.ComparisonPeriodStart).EndInit();
			this.PrimaryDateRangeGroup.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)this.PrimaryDateEnd).EndInit();
			((System.ComponentModel.ISupportInitialize)this.PrimaryDateStart).EndInit();
			this.PrimaryPeriodRangeGroup.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)this.PrimaryPeriodEnd).EndInit();
			((System.ComponentModel.ISupportInitialize)this.PrimaryPeriodStart).EndInit();
			this.ResumeLayout(false);

		}

		#endregion Designer generated code		

	}

}
