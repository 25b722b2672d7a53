/*
 * Collects the criteria for which accounting entries to keep and turns them into a filter string
 * for the caller. The constructor fills the type list, binds the fiscal years, and loads the
 * journals once into dataTableListViewJournaux. Selecting a type then refills the journal list
 * from that table through OnTypeSelectionChanged. Picking a fiscal year rebinds both period
 * combos, and Delete or Backspace clears the year or a period. On OK, ButtonOk_Click reads every
 * control and writes the text to selectionFilter. An optional customizer object is handed the form
 * on load and again after it closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using DevComponents.Editors;
using Dialogs2;
using MercatorApi;
using MercatorController;
using RennoRio;
using RennoRio.ICustomizers;
using RennoRio._BaseClasses;
using TextBoxX = RennoRio._BaseClasses.TextBoxX;

namespace RennoRio.Forms.Hist.HistDialogs
{
  /// <summary>
  /// Dialog that asks which accounting entries to keep when archiving history. It offers a document
  /// type, one journal and optional limits, and on OK it turns them into the text in
  /// selectionFilter.
  /// </summary>
  public class HistAskCpta : BaseForm2007
	{
		#region Variables
		/// <summary>
		/// Holds the filter built by ButtonOk_Click. It stays "" if the dialog is cancelled or
		/// closed without a valid OK.
		/// </summary>
		internal string selectionFilter = "";

		/// <summary>
		/// Optional hook object from the caller. It is used only if it implements
		/// IDialogLoadCustomizer or IDialogClosedCustomizer, which HistAskCpta_Load and
		/// HistAskCpta_FormClosed check. Null turns both hooks off.
		/// </summary>
		private object customizer = null;
		/// <summary>
		/// Journal rows loaded once by the constructor. OnTypeSelectionChanged filters this table
		/// for each type instead of querying again. It stays null when the query gives no table.
		/// </summary>
		private DataTable dataTableListViewJournaux = null;

		private System.ComponentModel.IContainer components = null;
		private PanelEx panelEx2;
		private PictureBox labelX9;
		private RennoRio._BaseClasses.LabelX labelX1;
		private RennoRio._BaseClasses.LabelX labelX7;
		private RennoRio._BaseClasses.LabelX labelX8;
		/// <summary>
		/// Linked to dateTimeInput1 and dateTimeInput2 in InitializeComponent, so it acts on those
		/// two inputs directly.
		/// </summary>
		private ListDates listDates1;
		public ButtonX ButtonCancel;
		public ButtonX ButtonOk;
		public MercatorDateTimeInput dateTimeInput2;
		public MercatorDateTimeInput dateTimeInput1;
		private ColumnHeader columnHeader1;
		private RennoRio._BaseClasses.LabelX labelX3;
		public TorlevikListViewEx listViewType;
		/// <summary>
		/// Document-number bounds that ButtonOk_Click turns into conditions on Mvt.NoSeq;
		/// transferValue2 is linked to this pair.
		/// </summary>
		public Integer64InputReadOnlyPro integerInputDocMin;
		public Integer64InputReadOnlyPro integerInputDocMax;
		private RennoRio._BaseClasses.LabelX labelX5;
		private RennoRio._BaseClasses.LabelX labelX2;
		/// <summary>
		/// Holds either a single value or a start..end range; ButtonOk_Click reads it only for
		/// types 1 and 2.
		/// </summary>
		public TextBoxX textBoxTiers;
		public TorlevikListViewEx listViewJournaux;
		/// <summary>
		/// Its four choices come from the comma-separated text in the constructor; ButtonOk_Click
		/// reads its SelectedIndex, not its Id.
		/// </summary>
		public ComboBoxExReadOnly comboBoxTousLettres;
		/// <summary>
		/// Period combos bound by comboBoxExercices_SelectedIndexChanged. Their SelectedValue text
		/// is placed directly in the PerCpt_YearMonth bounds, and an empty value means no bound.
		/// </summary>
		public ComboTree comboBoxPer2;
		public ComboTree comboBoxPer1;
		/// <summary>
		/// Fiscal-year combo valued by Idn; a value of 0 is treated by its handlers as no year
		/// chosen.
		/// </summary>
		public ComboBoxExReadOnly comboBoxExercices;
		/// <summary>
		/// transferValue1 pairs the two date inputs and transferValue2 pairs the two
		/// document-number inputs, as set in InitializeComponent.
		/// </summary>
		private TransferValue transferValue1;
		private TransferValue transferValue2;
		#endregion

		#region Constructeur
		/// <summary>
		/// Builds all lists here rather than in Load, so HistAskCpta_Load and any load customizer
		/// find the controls already filled.
		/// </summary>
		public HistAskCpta(object customizer)
		{
			this.customizer = customizer;
			InitializeComponent();

			labelX9.Image = _Divers.GetSystemImageQuestion();
			_Divers.ChangeForeColor(panelEx2); // Attention cela oblitère les attributs que l'on pourrait défnir dans le concepteur

			// Each Iif_langue call here passes the French, English and Spanish text for the same
			// label, together with Globals.Langue.
			panelEx2.Text = _Divers.Iif_langue(Globals.Langue, "Veuillez indiquer les journaux que vous souhaitez conserver.\r\nLes pièces correspondantes à ces journaux et à d'autres critères que vous indiquerez constitueront l'ensemble des pièces que vous souhaitez conserver.",
				"Indicate journals you wish to save.\r\nDocs associated with these journals and with criteria you define will be considered for active storage.",
				"Indique los diarios en los que desea guardar la información.\r\nLos archivos relacionados con estos diarios así como con los criterios de búsqueda constituyen el conjunto de datos a guardar.");

			listViewType.UseCompatibleStateImageBehavior = false;
			// Four document types, each greyed out when the current user's matching "TypeNVisible"
			// flag is false.
			for (int i = 1; i <= 4; i++)
			{
				// Type names are read for indexes 1 to 4, so list row i holds type i+1;
				// OnTypeSelectionChanged and ButtonOk_Click both rely on that mapping.
				GreyableListViewItem item = new GreyableListViewItem(MercatorController.xFunctions.xLibTypeDoc(@"Type", i, Globals.Langue));
				// A disabled item still takes its row, so row positions keep matching type
				// numbers.
				item.Enabled = Convert.ToBoolean(Globals.CurrentUser[@"Type" + i.ToString() + "Visible"]);
				listViewType.Items.Add(item);
			}

			ButtonCancel.Text = Api.Iif_langue(Globals.Langue, 1);
			labelX1.Text = _Divers.Iif_langue(Globals.Langue, "Restriction quant au type de pièce :", "Type of document", "Tipo de documento");
			labelX5.Text = _Divers.Iif_langue(Globals.Langue, "Restriction quant au journal comptable :", "Accounting journal", "Diario contable");
			labelX2.Text = _Divers.Iif_langue(Globals.Langue, "Restriction quant à l'imputation du tiers :", "Auxiliary account", "Cuenta auxiliar");
			labelX3.Text = _Divers.Iif_langue(Globals.Langue, "Encours", "Outstanding", "Extracto");
			labelX7.Text = _Divers.Iif_langue(Globals.Langue, "Restriction des N° de pièces", "Based on Docs IDs", "Banda de identificadores");
			labelX8.Text = _Divers.Iif_langue(Globals.Langue, "Restriction sur les dates :", "Based on dates", "Banda de fechas");

			_Divers.InitDateInputs(dateTimeInput1, dateTimeInput2);

			// The text is split on commas into exactly four choices in each language, so no option
			// label may contain a comma. The order must match the SelectedIndex checks in
			// ButtonOk_Click.
			string s = _Divers.Iif_langue(Globals.Langue, "Sans restriction sur les lettrages,Exclusivement les journaux dont au moins un lettrage non entièrement apuré,Exclusivement les journaux dont tous les lettrages sont entièrement apurés,Exclusivement les journaux dont tous les lettrages ne sont pas apurés", "No hurdle,Journals that have closed items,Journals that have entirely reconciled items,Journals that have not been reconciled", "Sin restricción sobre los letraajes,Exlusivamente los diarios que al menos tienen un letraje parcial,Exclusivamente los diarios cuyos letrajes estan completamente cobrados,Exclusivamente los diarios cuyos letrajes no estan cobrados");
			List<TorlevikComboItem> list = new List<TorlevikComboItem>();
			string[] ls = s.Split(new char[] { ',' });
			foreach (string ss in ls)
			{
				// Ids run 1..n in display order. The filter later reads SelectedIndex (0-based),
				// not this Id.
				list.Add(new TorlevikComboItem(ss, (short)(list.Count + 1)));
			}
			// DisplayMember and ValueMember are set before DataSource, so the binding uses Text
			// and Id from the start.
			comboBoxTousLettres.DisplayMember = "Text";
			comboBoxTousLettres.ValueMember = "Id";
			comboBoxTousLettres.DataSource = list;

			// Years are shown by Libellé and valued by Idn.
			comboBoxExercices.ValueMember = "Idn";
			comboBoxExercices.DisplayMember = "Libellé";
			// A copy is bound, so the combo's binding never changes the shared global table.
			comboBoxExercices.DataSource = Globals.CptaExercicesTable.Copy();
			// Setting the data source and choosing the default year can raise
			// comboBoxExercices_SelectedIndexChanged, which rebinds both period combos.
			_Divers.SelectDefaultPeriod(comboBoxExercices);
			ColumnHeader h;
			{
				// Initialisation de la combo des journaux
				string sSqlCpt = string.Format("SELECT DISTINCT Jou.Idt, Jou.Lib FROM (Eli INNER JOIN Jou ON Eli.Jou = Jou.Idt) INNER JOIN [Mvt] ON [Eli].[Mvt_NoSeq_Association] = [Mvt].NoSeq WHERE [Eli].[Scm_Nom_Association] = 'COMPTA'"
					+ Api.Iif(Globals.CurrentUser["AjoutFiltres"].ToString() != "", " AND " + Globals.CurrentUser["AjoutFiltres"].ToString() + "", "")
					+ " ORDER BY Jou.Idt", Globals.Langue, Globals.CurrentUser["ModelListeJournauxPref"],
					Globals.ParamsMap["EtbCpt"] == "" ? "" : "Etb=" + Globals.ParamsMap["EtbCpt"] + "");
				// Runs the journal query. It lists each journal once that has Eli rows with
				// Scm_Nom_Association 'COMPTA' joined to a Mvt row, adds the user's AjoutFiltres
				// text with AND when that text is not empty, and orders the rows by Idt.
				using (DataSet ds = Api.Zselect(Globals.RepData, sSqlCpt))
				{
					// If the journal query returns nothing usable, OK and both lists are disabled
					// and the constructor stops. The control state serializers are then never
					// attached, and the journal table stays null.
					if (ds == null || ds.Tables.Count < 1)
					{
						ButtonOk.Enabled = false;
						listViewType.Enabled = false;
						listViewJournaux.Enabled = false;
						return;
					}

					Api.TrimEndDataTable(ds.Tables[0]);
					dataTableListViewJournaux = ds.Tables[0];

					// Each Tag gets a ControlStateSerializer for its control. This happens only on
					// the path where the journal query succeeded.
					comboBoxExercices.Tag = new ControlStateSerializer(comboBoxExercices);
					comboBoxPer1.Tag = new ControlStateSerializer(comboBoxPer1);
					comboBoxPer2.Tag = new ControlStateSerializer(comboBoxPer2);
					listViewType.Tag = new ControlStateSerializer(listViewType);
					textBoxTiers.Tag = new ControlStateSerializer(textBoxTiers);
					comboBoxTousLettres.Tag = new ControlStateSerializer(comboBoxTousLettres);
					listViewType.Tag = new ControlStateSerializer(listViewType);
					listViewJournaux.Tag = new ControlStateSerializer(listViewJournaux);
					integerInputDocMin.Tag = new ControlStateSerializer(integerInputDocMin);
					integerInputDocMax.Tag = new ControlStateSerializer(integerInputDocMax);
					dateTimeInput1.Tag = new ControlStateSerializer(dateTimeInput1);
					dateTimeInput2.Tag = new ControlStateSerializer(dateTimeInput2);

					// BeginUpdate and EndUpdate wrap the column setup so the list redraws once.
					listViewJournaux.BeginUpdate();
					listViewJournaux.View = View.Details;
					listViewJournaux.UseCompatibleStateImageBehavior = false;
					listViewJournaux.MultiSelect = false;
					listViewJournaux.FullRowSelect = true;
					listViewJournaux.GridLines = true;
					listViewJournaux.HeaderStyle = ColumnHeaderStyle.None;
					// Idt is the first column, so an item's Text is the journal code that
					// ButtonOk_Click pads and places in the filter twice.
					h = listViewJournaux.Columns.Add("Idt", 50, HorizontalAlignment.Left);
					// The label column takes the list width minus the 50-pixel code column and
					// another 21 pixels.
					listViewJournaux.Columns.Add("Lib", listViewJournaux.Width - 21 - 50, HorizontalAlignment.Left);
					listViewJournaux.EndUpdate();

					// Selecting the first type raises SelectedIndexChanged, which fills
					// listViewJournaux from dataTableListViewJournaux. This must stay after that
					// table is loaded and the columns are added, or the journal list comes up
					// empty or without columns.
					listViewType.Items[0].Selected = true; // déclenche un SelectedIndexChanged

					listViewType.ButtonOkToDisable = ButtonOk;
				} // using
			}
		}
		#endregion

		#region Evenements
		private void HistAskCpta_Load(object sender, System.EventArgs e)
		{
			AdjustHeightForVfp();
			listViewType.ResetItemColors();
			// Attention : l'injection de code est ici de type Initialize et non pas Complete
			if (this.customizer != null)
			{
				if (this.customizer is IDialogLoadCustomizer)
				{
					IDialogLoadCustomizer customizer = (IDialogLoadCustomizer)this.customizer;
					// The customizer receives the whole form, including its public controls such
					// as ButtonOk, the list views and the inputs, after layout and item colors are
					// set.
					customizer.DialogLoadCustomize(this);
				}
			}
		}
		/// <summary>
		/// With a nonzero year, both period combos list only that year's periods, ungrouped, and
		/// the method returns early. Otherwise it falls through and lists every period grouped by
		/// Grp.
		/// </summary>
		private void comboBoxExercices_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (comboBoxExercices.SelectedValue != null)
			{
				if (Convert.ToInt32(comboBoxExercices.SelectedValue) != 0)
				{
					// Keeps the CptaPeriodesTable rows whose ExerciceAfterOne equals the year Idn;
					// for example, a year Idn of 7 filters with "ExerciceAfterOne=7".
					DataTable selectedTable = Api.DataTableFilter(Globals.CptaPeriodesTable, "ExerciceAfterOne=" + comboBoxExercices.SelectedValue.ToString());
					DataTable selectedTableCopy;
					{
						// Each period combo gets its own table so the two do not share one binding
						// position.
						DataTable selectedTableEnd = selectedTable.Copy();
						selectedTableCopy = selectedTableEnd;
					}
					_Divers.InitComboPeriodes(selectedTable, selectedTableCopy);

          #region comboBoxPer1.DataSource
					comboBoxPer1.DataSource = selectedTable;
					comboBoxPer1.ValueMember = "Idn";
					comboBoxPer1.DisplayMembers = "Libellé";
					// No grouping is needed here because only one year's periods are present.
					comboBoxPer1.GroupingMembers = null;
          #endregion

          #region comboBoxPer2.DataSource
					comboBoxPer2.DataSource = selectedTableCopy;
					comboBoxPer2.ValueMember = "Idn";
					comboBoxPer2.DisplayMembers = "Libellé";
					comboBoxPer2.GroupingMembers = null;
          #endregion

					// Default range is the first row up to the second-to-last row; for example,
					// with 14 rows that is rows 0 to 12. With one row or none, both combos are
					// cleared instead.
					if (selectedTable.Rows.Count > 1)
					{
            comboBoxPer1.SelectedValue = selectedTable.Rows[0]["Idn"].ToString();
						comboBoxPer2.SelectedValue = selectedTableCopy.Rows[selectedTableCopy.Rows.Count - 2]["Idn"].ToString();
					}
					else
					{
            comboBoxPer1.SelectedValue = "";
						comboBoxPer2.SelectedValue = "";
					}
					// Skips the all-periods binding below.
					return;
				}
			}

			#region comboBoxPer1.DataSource
			// With no fiscal year, all periods are listed and grouped by "Grp".
			DataTable selectedTable2 = Globals.CptaPeriodesTable.Copy();
      #endregion

      #region comboBoxPer2.DataSource
      // A separate copy here as well, so the two combos keep independent binding positions.
      DataTable selectedTableCopy2;
      {
        DataTable selectedTableEnd = Globals.CptaPeriodesTable.Copy();
        selectedTableCopy2 = selectedTableEnd;
      }
      #endregion
      _Divers.InitComboPeriodes(selectedTable2, selectedTableCopy2);

      #region comboBoxPer1.DataSource
      comboBoxPer1.DataSource = selectedTable2;
      comboBoxPer1.ValueMember = "Idn";
      comboBoxPer1.DisplayMembers = "Libellé";
      // With every year's periods listed, grouping on Grp splits them in the drop-down.
      comboBoxPer1.GroupingMembers = "Grp";
      #endregion
      #region comboBoxPer2.DataSource
      comboBoxPer2.DataSource = selectedTableCopy2;
      comboBoxPer2.ValueMember = "Idn";
      comboBoxPer2.DisplayMembers = "Libellé";
      comboBoxPer2.GroupingMembers = "Grp";
      #endregion
    }
    /// <summary>
    /// Unlike the no-year branch of comboBoxExercices_SelectedIndexChanged, this path sets only
    /// DataSource and keeps the ValueMember, DisplayMembers and GroupingMembers already set on the
    /// combos.
    /// </summary>
    private void comboBoxExercices_KeyDown(object sender, KeyEventArgs e)
    {
      if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
      {
        // Delete or Backspace clears the fiscal year and reloads every period with both combos
        // empty, which means no period limit.
        comboBoxExercices.SelectedValue = 0;
        
        DataTable selectedTable = Globals.CptaPeriodesTable.Copy();
        DataTable selectedTableCopy;
        {
          DataTable selectedTableEnd = selectedTable.Copy();
          selectedTableCopy = selectedTableEnd;
        }
        _Divers.InitComboPeriodes(selectedTable, selectedTableCopy);
        comboBoxPer1.DataSource = selectedTable;
        comboBoxPer2.DataSource = selectedTableCopy;
        // Both combos end empty, so ButtonOk_Click adds no period bound and, with the year at 0,
        // no fiscal-year bound either.
        comboBoxPer1.SelectedValue = "";
        comboBoxPer2.SelectedValue = "";
      }
    }
    /// <summary>
    /// This is wired to KeyUp on both period combos. Delete or Backspace clears the value, which
    /// the filter treats as no limit.
    /// </summary>
    private void comboBox1_KeyDown(object sender, KeyEventArgs e)
    {
      if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
      {
        // The cast holds because InitializeComponent attaches this handler only to comboBoxPer1
        // and comboBoxPer2, which are ComboTree controls.
        ComboTree combo = (ComboTree)sender;
        combo.SelectedValue = "";
      }
    }

    /// <summary>
    /// The designer already subscribes OnTypeSelectionChanged once. Calling this with true adds a
    /// second subscription, so the handler then runs twice per change. Calling it with false
    /// removes one subscription.
    /// </summary>
    internal void SetTypeSelectionEnabled(bool enabled)
    {
      if (enabled)
      {
        listViewType.SelectedIndexChanged += new EventHandler(OnTypeSelectionChanged);
        return;
      }
      listViewType.SelectedIndexChanged -= new EventHandler(OnTypeSelectionChanged);
    }

    /// <summary>
    /// Rebuilds the journal list for one type. It enables the third-party text box and the
    /// reconciliation combo only for the types whose filter uses them.
    /// </summary>
    internal void OnTypeSelectionChanged(object sender, System.EventArgs e)
    {
      int i = -1;
      // An int sender lets a caller force a type index (0-based) without touching the list
      // selection. Otherwise only a single selected row counts. With no selection i stays -1 and
      // nothing is refreshed.
      if (sender is int)
      {
        // For example, OnTypeSelectionChanged(2, EventArgs.Empty) loads the type-3 journals even
        // while row 0 is selected.
        i = Convert.ToInt32(sender);
      }
      else if (listViewType.SelectedIndices != null)
      {
        if (listViewType.SelectedIndices.Count == 1)
        {
          i = listViewType.SelectedIndices[0];
        }
      }
      if (i > -1)
      {
        // Clearing first means that a type with no journals leaves the list empty, and
        // ButtonOk_Click then returns without closing.
        listViewJournaux.Items.Clear();
        // Types are 1-based here, matching the "Type" column of the journal table and the 1..4
        // indexes used to build listViewType. For example, row index 1 gives Type=2.
        int iType = i + 1;
        DataTable selectedTable = Api.DataTableFilter(dataTableListViewJournaux, "Type=" + iType.ToString());
        foreach (DataRow dr in selectedTable.Rows)
        {
          GreyableListViewItem item = new GreyableListViewItem(new string[] { dr["Idt"].ToString(), dr["Lib"].ToString() });
          listViewJournaux.Items.Add(item);
        }
        if (listViewJournaux.Items.Count > 0)
        {
          // Selecting the first journal in advance gives OK the single selection it requires.
          listViewJournaux.Items[0].Selected = true;
          listViewJournaux.ResetItemColors();
        }
        // For types 1 and 2 the label is reworded for what textBoxTiers filters. Other types clear
        // and disable the box, so old text is dropped.
        if (iType == 1)
        {
          labelX2.Text = _Divers.Iif_langue(Globals.Langue, "Restriction quant à l'imputation du tiers :", "Auxiliary account", "Cuenta auxiliar");
          textBoxTiers.Enabled = true;
        }
        else if (iType == 2)
        {
          labelX2.Text = _Divers.Iif_langue(Globals.Langue, "Restriction quant à la référence (référence venteWeb ou lettrage entre achats et ventes) :", "Reference (webSalesRef or External id used on matching purchases and sales)", "Referencia de ventaWeb o referencia externa usada en compras y ventas");
          textBoxTiers.Enabled = true;
        }
        else
        {
          textBoxTiers.Text = "";
          textBoxTiers.Enabled = false;
        }
        // The reconciliation filter is only offered for types 1 and 2, the same ones that allow a
        // third-party or reference restriction.
        comboBoxTousLettres.Enabled = textBoxTiers.Enabled;
        if (!comboBoxTousLettres.Enabled)
        {
          if (Convert.ToInt32(comboBoxTousLettres.SelectedValue) != 0)
          {
            comboBoxTousLettres.SelectedValue = 0;
          }
        }
      }
    }

    /// <summary>
    /// Builds the filter in a fixed order: prefix, type, journal, optional third-party or
    /// reference, document numbers, fiscal year or periods, dates, reconciliation, then the
    /// journal-code conditions with ORDER BY last.
    /// </summary>
    private void ButtonOk_Click(object sender, System.EventArgs e)
    {
      // Without exactly one journal, OK does nothing and DialogResult is not set, so the dialog
      // stays open.
      if (listViewJournaux.SelectedItems == null || listViewJournaux.SelectedItems.Count != 1) return;

      // DialogResult is set before the text is built; the form closes only after this handler
      // returns, so selectionFilter is already filled by then.
      DialogResult = DialogResult.OK;
      // Every later fragment is joined with " AND ", so each appended condition must start with "
      // AND " and must not end with one.
      StringBuilder query = new StringBuilder("WHERE Mvt.Vte_NoSeqEcr_InfCom = NULL AND ");
      // iType stays 0 when no single type row is selected, and that case accepts rows with either
      // a Cpt or a Vte sequence.
      int iType = 0;
      if (listViewType.SelectedIndices != null)
      {
        if (listViewType.SelectedIndices.Count == 1)
        {
          iType = listViewType.SelectedIndices[0] + 1;
        }
      }
      if (iType == 1)
      {
        // For example, type 1 so far gives "WHERE Mvt.Vte_NoSeqEcr_InfCom = NULL AND Mvt.Cpt_NoSeq
        // <> NULL".
        query.Append("Mvt.Cpt_NoSeq <> NULL");
      }
      else if (iType == 2)
      {
        query.Append("Mvt.Vte_NoSeq <> NULL");
      }
      else
      {
        query.Append("((Mvt.Cpt_NoSeq <> NULL) OR (Mvt.Vte_NoSeq <> NULL))");
      }
      query.Append(" AND ");
      if (iType == 1)
      {
        query.Append("Mvt.Cpt_NoSeqEcr_Reftiers = NULL");
      }
      else if (iType == 2)
      {
        query.Append("Mvt.Vte_NoSeqEcr_Reftiers = NULL");
      }
      // The journal code is right-padded to 5 characters before comparison, so "VT" is compared as
      // "VT   ". The same padding is used for the final Jou_Code_Reference test.
      query.AppendFormat(@" AND (([Sai] Is Null) Or ([Sai] = '' ) Or (Upper([Sai]) Like '{0}'))", Api.UnquoteSql((listViewJournaux.SelectedItems[0].Text).PadRight(5)));
      if (iType == 1)
      {
        // For example, "400..499" gives startTxt "400" and endTxt "499". Only the first ".."
        // splits, so "A..B..C" gives "A" and "B..C". Range parts are not trimmed, unlike the
        // single value.
        if (textBoxTiers.Text.IndexOf("..") > -1)
        {
          // The text box accepts a range written as start..end. Without "..", the whole trimmed
          // text is used as a single value.
          string startTxt = textBoxTiers.Text.Substring(0, textBoxTiers.Text.IndexOf(".."));
          string endTxt = textBoxTiers.Text.Substring(textBoxTiers.Text.IndexOf("..") + 2, textBoxTiers.Text.Length - textBoxTiers.Text.IndexOf("..") - 2);
          // The lower and upper bounds are each tested against both reference columns separately,
          // so one column may satisfy the lower bound and the other the upper bound.
          query.AppendFormat(" AND (Mvt.Cpt_NoSeqEcr_Reftiers >= '{0}' Or Mvt.Vte_NoSeqEcr_Reftiers >= '{0}') AND (Mvt.Cpt_NoSeqEcr_Reftiers <= '{1}' Or Mvt.Vte_NoSeqEcr_Reftiers <= '{1}')",
            Api.UnquoteSql(startTxt),
            Api.UnquoteSql(endTxt));
        }
        else if (textBoxTiers.Text != "")
        {
          // The single value uses Like on the Cpt column and equality on the Vte column, so
          // pattern matching applies only on the Cpt side.
          query.AppendFormat(" AND (Mvt.Cpt_NoSeqEcr_Reftiers Like '{0}' Or Mvt.Vte_NoSeqEcr_Reftiers ='{0}')",
            Api.UnquoteSql(textBoxTiers.Text.Trim()));
        }
      }
      else if (iType == 2)
      {
        // Uses the same range parsing as type 1, applied to Vte_Ref and Cpt_Ref.
        if (textBoxTiers.Text.IndexOf("..") > -1)
        {
          string startTxt = textBoxTiers.Text.Substring(0, textBoxTiers.Text.IndexOf(".."));
          string endTxt = textBoxTiers.Text.Substring(textBoxTiers.Text.IndexOf("..") + 2, textBoxTiers.Text.Length - textBoxTiers.Text.IndexOf("..") - 2);
          query.AppendFormat(" AND (Mvt.Vte_Ref >= '{0}' Or Mvt.Cpt_Ref >= '{0}') AND (Mvt.Vte_Ref <= '{1}' Or Mvt.Cpt_Ref <= '{1}')",
            Api.UnquoteSql(startTxt),
            Api.UnquoteSql(endTxt));
        }
        else if (textBoxTiers.Text != "")
        {
          query.AppendFormat(" AND (Mvt.Vte_Ref Like '{0}' Or Mvt.Cpt_Ref ='{0}')",
            Api.UnquoteSql(textBoxTiers.Text.Trim()));
        }
      }
      // 0 and 9999999999 are the controls' MinValue and MaxValue. Only values strictly inside that
      // range add a bound on Mvt.NoSeq.
      if (integerInputDocMin.Value > 0)
      {
        // For example, a minimum of 100 and a maximum of 200 add " AND Mvt.NoSeq>=100 AND
        // Mvt.NoSeq<=200".
        query.Append(" AND Mvt.NoSeq>=" + integerInputDocMin.Value.ToString() + "");
      }
      if (integerInputDocMax.Value < 9999999999L)
      {
        query.Append(" AND Mvt.NoSeq<=" + integerInputDocMax.Value.ToString() + "");
      }
      if (comboBoxPer1.SelectedValue == null || comboBoxPer1.SelectedValue.ToString() == "")
      {
        if (comboBoxPer2.SelectedValue == null || comboBoxPer2.SelectedValue.ToString() == "")
        {
          if (comboBoxExercices.SelectedValue != null && Convert.ToInt32(comboBoxExercices.SelectedValue) > 0)
          {//-- Pas de périodes de spécifiées, mais un exercice => la période1 d'office
            // This applies when a fiscal year is chosen but neither period is set. The lower bound
            // is then the table's row count minus the selected index; for example, 5 years with
            // index 1 gives PerCpt_YearMonth>=4.
            query.AppendFormat(" AND Mvt.PerCpt_YearMonth>={0}", (Globals.CptaExercicesTable.Rows.Count - comboBoxExercices.SelectedIndex).ToString());
          }
        }
      }
      // An empty or null period means no limit. The first period gives the lower bound and the
      // second gives the upper bound, and they are applied independently.
      if (comboBoxPer1.SelectedValue != null)
      {
        // For example, a period value of 17 appends " AND Mvt.PerCpt_YearMonth>=17", with the text
        // unquoted.
        if (comboBoxPer1.SelectedValue.ToString() != "")
        {
          query.AppendFormat(" AND Mvt.PerCpt_YearMonth>={0}", comboBoxPer1.SelectedValue.ToString());
        }
      }
      if (comboBoxPer2.SelectedValue != null)
      {
        if (comboBoxPer2.SelectedValue.ToString() != "")
        {
          query.AppendFormat(" AND Mvt.PerCpt_YearMonth<={0}", comboBoxPer2.SelectedValue.ToString());
        }
      }
      // Dates at or before 1900-01-01, or at or after 2999-12-31, are treated as unset and add no
      // date condition.
      if (dateTimeInput1.Value > new DateTime(1900, 01, 01))
      {
        query.AppendFormat(" AND Mvt.DatCpt>='{0}'", Api.DateTimeSqlString(dateTimeInput1.Value));
      }
      if (dateTimeInput2.Value < new DateTime(2999, 12, 31))
      {
        query.AppendFormat(" AND Mvt.DatCpt<='{0}'", Api.DateTimeSqlString(dateTimeInput2.Value));
      }
      // The reconciliation choice is read only while the combo is enabled, so types other than 1
      // and 2 add nothing here, and index 0 adds nothing either.
      if (comboBoxTousLettres.Enabled)
      {
        // 0: Sans restriction sur les lettrages | 1: lettrage non entièrement apuré | 2:lettrage entièrement apurés | 3: lettrages non apurés
        if (comboBoxTousLettres.SelectedIndex == 1)
        {
          query.Append(" AND (Eli.Dt_A_NonNull>0 OR Eli.MntSolde_non_Null > 0)");//-- lettrages non entièrement apurés ou ayant un solde
        }
        else if (comboBoxTousLettres.SelectedIndex == 2)
        {
          query.Append(" AND (Eli.Dt_A_Null=0 AND Eli.MntSolde_Null > 0)");//-- lettrage entièrement apurés
        }
      }

      // On filtre les écritures du journal comptable (ex-trésorerie)
      query.Append(" AND Left(Mvt.Jou_Code_Reference,1) <> 'T'");        //-- <> Trésorerie

      //--  On ne récupère pas les écritures de lettrages
      query.AppendLine(" AND Mvt.Jou_Code_Reference <> 'L'");                        //-- lettrages non récupérés

      // This must stay the last fragment because it carries the ORDER BY clause. Globals.Langue is
      // passed as an extra argument but not placed in the text.
      query.AppendFormat(" AND Mvt.Jou_Code_Reference='{0}' ORDER BY Mvt.Jou_Code_Reference, Mvt.Pie ASC",
      Api.UnquoteSql((listViewJournaux.SelectedItems[0].Text).PadRight(5)),
      Globals.Langue);
      // The stored text includes the WHERE keyword; the caller reads it from this internal field
      // rather than from a return value.
      selectionFilter = query.ToString();
    }

    /// <summary>
    /// Runs on every close, including Cancel, when selectionFilter is still "".
    /// </summary>
    private void HistAskCpta_FormClosed(object sender, FormClosedEventArgs e)
    {
      // Attention : l'injection de code est ici de type Initialize et non pas Complete
      if (this.customizer != null)
      {
        // The customizer runs after the dialog closes, when selectionFilter already holds its
        // final value.
        if (this.customizer is IDialogClosedCustomizer)
        {
          IDialogClosedCustomizer customizer = (IDialogClosedCustomizer)this.customizer;
          customizer.DialogClosedCustomize(this);
        }
      }
    }
    #endregion

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Besides layout, this wires the handlers the dialog depends on: the OK click, type selection,
    /// the year change and key, KeyUp on both period combos, Load and FormClosed. It also makes
    /// ButtonCancel the CancelButton with DialogResult.Cancel.
    /// </summary>
    private void InitializeComponent()
    {
      this.panelEx2 = new PanelEx();
      this.labelX9 = new PictureBox();
      this.ButtonCancel = new ButtonX();
      this.ButtonOk = new ButtonX();
      this.labelX1 = new RennoRio._BaseClasses.LabelX();
      this.labelX7 = new RennoRio._BaseClasses.LabelX();
      this.labelX8 = new RennoRio._BaseClasses.LabelX();
      this.dateTimeInput2 = new MercatorDateTimeInput();
      this.dateTimeInput1 = new MercatorDateTimeInput();
      this.listDates1 = new ListDates();
      this.listViewType = new TorlevikListViewEx();
      this.columnHeader1 = new ColumnHeader();
      this.labelX3 = new RennoRio._BaseClasses.LabelX();
      this.integerInputDocMin = new Integer64InputReadOnlyPro();
      this.integerInputDocMax = new Integer64InputReadOnlyPro();
      this.comboBoxPer2 = new ComboTree();
      this.comboBoxPer1 = new ComboTree();
      this.comboBoxExercices = new ComboBoxExReadOnly();
      this.labelX5 = new RennoRio._BaseClasses.LabelX();
      this.labelX2 = new RennoRio._BaseClasses.LabelX();
      this.textBoxTiers = new TextBoxX();
      this.listViewJournaux = new TorlevikListViewEx();
      this.comboBoxTousLettres = new ComboBoxExReadOnly();
      this.transferValue1 = new TransferValue();
      this.transferValue2 = new TransferValue();
      ((ISupportInitialize)(this.labelX9)).BeginInit();
      ((ISupportInitialize)(this.dateTimeInput2)).BeginInit();
      ((ISupportInitialize)(this.dateTimeInput1)).BeginInit();
      ((ISupportInitialize)(this.integerInputDocMin)).BeginInit();
      ((ISupportInitialize)(this.integerInputDocMax)).BeginInit();
      this.SuspendLayout();
      // 
      // panelEx2
      // 
      this.panelEx2.AntiAlias = false;
      this.panelEx2.CanvasColor = SystemColors.Control;
      this.panelEx2.Location = new Point(55, 19);
      this.panelEx2.Name = "panelEx2";
      this.panelEx2.Size = new Size(258, 36);
      this.panelEx2.Style.Border = eBorderType.SingleLine;
      this.panelEx2.Style.BorderWidth = 0;
      this.panelEx2.Style.ForeColor.ColorSchemePart = eColorSchemePart.PanelText;
      this.panelEx2.Style.GradientAngle = 90;
      this.panelEx2.Style.LineAlignment = StringAlignment.Near;
      this.panelEx2.Style.WordWrap = true;
      this.panelEx2.TabIndex = 0;
      // 
      // labelX9
      // 
      this.labelX9.BackColor = Color.Transparent;
      this.labelX9.Location = new Point(12, 12);
      this.labelX9.Name = "labelX9";
      this.labelX9.Size = new Size(32, 32);
      this.labelX9.TabIndex = 5;
      this.labelX9.TabStop = false;
      // 
      // ButtonCancel
      // 
      this.ButtonCancel.AccessibleRole = AccessibleRole.PushButton;
      this.ButtonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
      this.ButtonCancel.ColorTable = eButtonColor.OrangeWithBackground;
      this.ButtonCancel.DialogResult = DialogResult.Cancel;
      this.ButtonCancel.Location = new Point(243, 545);
      this.ButtonCancel.Name = "ButtonCancel";
      this.ButtonCancel.Size = new Size(77, 24);
      this.ButtonCancel.TabIndex = 20;
      this.ButtonCancel.Text = "Annuler";
      // 
      // ButtonOk
      // 
      this.ButtonOk.AccessibleRole = AccessibleRole.PushButton;
      this.ButtonOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
      this.ButtonOk.ColorTable = eButtonColor.OrangeWithBackground;
      this.ButtonOk.Location = new Point(160, 545);
      this.ButtonOk.Name = "ButtonOk";
      this.ButtonOk.Size = new Size(77, 24);
      this.ButtonOk.TabIndex = 19;
      this.ButtonOk.Text = "OK";
      this.ButtonOk.Click += new EventHandler(this.ButtonOk_Click);
      // 
      // labelX1
      // 
      this.labelX1.BackgroundStyle.Class = "";
      this.labelX1.BackgroundStyle.CornerType = eCornerType.Square;
      this.labelX1.Location = new Point(10, 70);
      this.labelX1.Name = "labelX1";
      this.labelX1.Size = new Size(106, 23);
      this.labelX1.TabIndex = 1;
      this.labelX1.Text = "labelX1";
      this.labelX1.TextAlignment = StringAlignment.Far;
      // 
      // labelX7
      // 
      this.labelX7.BackgroundStyle.Class = "";
      this.labelX7.BackgroundStyle.CornerType = eCornerType.Square;
      this.labelX7.Location = new Point(26, 246);
      this.labelX7.Name = "labelX7";
      this.labelX7.Size = new Size(90, 23);
      this.labelX7.TabIndex = 12;
      this.labelX7.Text = "labelX7";
      this.labelX7.TextAlignment = StringAlignment.Far;
      // 
      // labelX8
      // 
      this.labelX8.BackgroundStyle.Class = "";
      this.labelX8.BackgroundStyle.CornerType = eCornerType.Square;
      this.labelX8.Location = new Point(10, 278);
      this.labelX8.Name = "labelX8";
      this.labelX8.Size = new Size(106, 23);
      this.labelX8.TabIndex = 15;
      this.labelX8.Text = "labelX8";
      this.labelX8.TextAlignment = StringAlignment.Far;
      // 
      // dateTimeInput2
      // 
      this.dateTimeInput2.AutoAdvance = true;
      this.dateTimeInput2.BackgroundStyle.Class = "DateTimeInputBackground";
      this.dateTimeInput2.BackgroundStyle.CornerType = eCornerType.Square;
      this.dateTimeInput2.ButtonDropDown.Visible = true;
      this.dateTimeInput2.CustomFormat = "dd/MM/yyyy";
      this.dateTimeInput2.Format = eDateTimePickerFormat.Custom;
      this.dateTimeInput2.IsPopupCalendarOpen = false;
      this.dateTimeInput2.Location = new Point(256, 281);
      this.dateTimeInput2.MonthCalendar.AnnuallyMarkedDates = new DateTime[0];
      this.dateTimeInput2.MonthCalendar.BackgroundStyle.BackColor = SystemColors.Window;
      this.dateTimeInput2.MonthCalendar.BackgroundStyle.Class = "";
      this.dateTimeInput2.MonthCalendar.BackgroundStyle.CornerType = eCornerType.Square;
      this.dateTimeInput2.MonthCalendar.CommandsBackgroundStyle.BackColor2SchemePart = eColorSchemePart.BarBackground2;
      this.dateTimeInput2.MonthCalendar.CommandsBackgroundStyle.BackColorGradientAngle = 90;
      this.dateTimeInput2.MonthCalendar.CommandsBackgroundStyle.BackColorSchemePart = eColorSchemePart.BarBackground;
      this.dateTimeInput2.MonthCalendar.CommandsBackgroundStyle.BorderTop = eStyleBorderType.Solid;
      this.dateTimeInput2.MonthCalendar.CommandsBackgroundStyle.BorderTopColorSchemePart = eColorSchemePart.BarDockedBorder;
      this.dateTimeInput2.MonthCalendar.CommandsBackgroundStyle.BorderTopWidth = 1;
      this.dateTimeInput2.MonthCalendar.CommandsBackgroundStyle.Class = "";
      this.dateTimeInput2.MonthCalendar.CommandsBackgroundStyle.CornerType = eCornerType.Square;
      this.dateTimeInput2.MonthCalendar.DisplayMonth = new DateTime(2009, 2, 1, 0, 0, 0, 0);
      this.dateTimeInput2.MonthCalendar.FirstDayOfWeek = DayOfWeek.Monday;
      this.dateTimeInput2.MonthCalendar.MarkedDates = new DateTime[0];
      this.dateTimeInput2.MonthCalendar.MonthlyMarkedDates = new DateTime[0];
      this.dateTimeInput2.MonthCalendar.NavigationBackgroundStyle.BackColor2SchemePart = eColorSchemePart.PanelBackground2;
      this.dateTimeInput2.MonthCalendar.NavigationBackgroundStyle.BackColorGradientAngle = 90;
      this.dateTimeInput2.MonthCalendar.NavigationBackgroundStyle.BackColorSchemePart = eColorSchemePart.PanelBackground;
      this.dateTimeInput2.MonthCalendar.NavigationBackgroundStyle.Class = "";
      this.dateTimeInput2.MonthCalendar.NavigationBackgroundStyle.CornerType = eCornerType.Square;
      this.dateTimeInput2.MonthCalendar.WeeklyMarkedDays = new DayOfWeek[0];
      this.dateTimeInput2.Name = "dateTimeInput2";
      this.dateTimeInput2.Size = new Size(90, 20);
      this.dateTimeInput2.TabIndex = 17;
      this.dateTimeInput2.Value = new DateTime(2099, 12, 31, 0, 0, 0, 0);
      // 
      // dateTimeInput1
      // 
      this.dateTimeInput1.AutoAdvance = true;
      this.dateTimeInput1.BackgroundStyle.Class = "DateTimeInputBackground";
      this.dateTimeInput1.BackgroundStyle.CornerType = eCornerType.Square;
      this.dateTimeInput1.ButtonDropDown.Visible = true;
      this.dateTimeInput1.CustomFormat = "dd/MM/yyyy";
      this.dateTimeInput1.Format = eDateTimePickerFormat.Custom;
      this.dateTimeInput1.IsPopupCalendarOpen = false;
      this.dateTimeInput1.Location = new Point(135, 281);
      this.dateTimeInput1.MonthCalendar.AnnuallyMarkedDates = new DateTime[0];
      this.dateTimeInput1.MonthCalendar.BackgroundStyle.BackColor = SystemColors.Window;
      this.dateTimeInput1.MonthCalendar.BackgroundStyle.Class = "";
      this.dateTimeInput1.MonthCalendar.BackgroundStyle.CornerType = eCornerType.Square;
      this.dateTimeInput1.MonthCalendar.CommandsBackgroundStyle.BackColor2SchemePart = eColorSchemePart.BarBackground2;
      this.dateTimeInput1.MonthCalendar.CommandsBackgroundStyle.BackColorGradientAngle = 90;
      this.dateTimeInput1.MonthCalendar.CommandsBackgroundStyle.BackColorSchemePart = eColorSchemePart.BarBackground;
      this.dateTimeInput1.MonthCalendar.CommandsBackgroundStyle.BorderTop = eStyleBorderType.Solid;
      this.dateTimeInput1.MonthCalendar.CommandsBackgroundStyle.BorderTopColorSchemePart = eColorSchemePart.BarDockedBorder;
      this.dateTimeInput1.MonthCalendar.CommandsBackgroundStyle.BorderTopWidth = 1;
      this.dateTimeInput1.MonthCalendar.CommandsBackgroundStyle.Class = "";
      this.dateTimeInput1.MonthCalendar.CommandsBackgroundStyle.CornerType = eCornerType.Square;
      this.dateTimeInput1.MonthCalendar.DisplayMonth = new DateTime(2009, 2, 1, 0, 0, 0, 0);
      this.dateTimeInput1.MonthCalendar.FirstDayOfWeek = DayOfWeek.Monday;
      this.dateTimeInput1.MonthCalendar.MarkedDates = new DateTime[0];
      this.dateTimeInput1.MonthCalendar.MonthlyMarkedDates = new DateTime[0];
      this.dateTimeInput1.MonthCalendar.NavigationBackgroundStyle.BackColor2SchemePart = eColorSchemePart.PanelBackground2;
      this.dateTimeInput1.MonthCalendar.NavigationBackgroundStyle.BackColorGradientAngle = 90;
      this.dateTimeInput1.MonthCalendar.NavigationBackgroundStyle.BackColorSchemePart = eColorSchemePart.PanelBackground;
      this.dateTimeInput1.MonthCalendar.NavigationBackgroundStyle.Class = "";
      this.dateTimeInput1.MonthCalendar.NavigationBackgroundStyle.CornerType = eCornerType.Square;
      this.dateTimeInput1.MonthCalendar.WeeklyMarkedDays = new DayOfWeek[0];
      this.dateTimeInput1.Name = "dateTimeInput1";
      this.dateTimeInput1.Size = new Size(90, 20);
      this.dateTimeInput1.TabIndex = 16;
      this.dateTimeInput1.Value = new DateTime(2099, 12, 31, 0, 0, 0, 0);
      // 
      // listDates1
      // 
      this.listDates1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
      this.listDates1.BackColor = Color.Transparent;
      this.listDates1.Location = new Point(135, 324);
      this.listDates1.MercatorDateTimeInput1 = this.dateTimeInput1;
      this.listDates1.MercatorDateTimeInput2 = this.dateTimeInput2;
      this.listDates1.Name = "listDates1";
      this.listDates1.Size = new Size(193, 199);
      this.listDates1.TabIndex = 18;
      // 
      // listViewType
      // 
      this.listViewType.Border.Class = "ListViewBorder";
      this.listViewType.Border.CornerType = eCornerType.Square;
      this.listViewType.ButtonOkToDisable = null;
      this.listViewType.Columns.AddRange(new ColumnHeader[] { this.columnHeader1 });
      this.listViewType.FullRowSelect = true;
      this.listViewType.HeaderStyle = ColumnHeaderStyle.None;
      this.listViewType.LabelWrap = false;
      this.listViewType.Location = new Point(135, 160);
      this.listViewType.MultiSelect = false;
      this.listViewType.Name = "listViewType";
      this.listViewType.ShowGroups = false;
      this.listViewType.Size = new Size(90, 75);
      this.listViewType.TabIndex = 10;
      this.listViewType.UseCompatibleStateImageBehavior = false;
      this.listViewType.View = View.Details;
      this.listViewType.SelectedIndexChanged += new EventHandler(this.OnTypeSelectionChanged);
      // 
      // columnHeader1
      // 
      this.columnHeader1.Width = 88;
      // 
      // labelX3
      // 
      this.labelX3.BackgroundStyle.Class = "";
      this.labelX3.BackgroundStyle.CornerType = eCornerType.Square;
      this.labelX3.Location = new Point(10, 160);
      this.labelX3.Name = "labelX3";
      this.labelX3.Size = new Size(106, 23);
      this.labelX3.TabIndex = 9;
      this.labelX3.Text = "labelX3";
      this.labelX3.TextAlignment = StringAlignment.Far;
      // 
      // integerInputDocMin
      // 
      this.integerInputDocMin.Border.Class = "TextBoxBorder";
      this.integerInputDocMin.Border.CornerType = eCornerType.Square;
      this.integerInputDocMin.Location = new Point(135, 248);
      this.integerInputDocMin.MaxValue = 9999999999L;
      this.integerInputDocMin.MinValue = 0L;
      this.integerInputDocMin.Name = "integerInputDocMin";
      this.integerInputDocMin.ShowUpDown = false;
      this.integerInputDocMin.Size = new Size(90, 20);
      this.integerInputDocMin.TabIndex = 13;
      this.integerInputDocMin.TextAlign = HorizontalAlignment.Right;
      this.integerInputDocMin.Value = 0L;
      // 
      // integerInputDocMax
      // 
      this.integerInputDocMax.Border.Class = "TextBoxBorder";
      this.integerInputDocMax.Border.CornerType = eCornerType.Square;
      this.integerInputDocMax.Location = new Point(256, 248);
      this.integerInputDocMax.MaxValue = 9999999999L;
      this.integerInputDocMax.MinValue = 0L;
      this.integerInputDocMax.Name = "integerInputDocMax";
      this.integerInputDocMax.ShowUpDown = false;
      this.integerInputDocMax.Size = new Size(90, 20);
      this.integerInputDocMax.TabIndex = 14;
      this.integerInputDocMax.Text = "9999999999";
      this.integerInputDocMax.TextAlign = HorizontalAlignment.Right;
      this.integerInputDocMax.Value = 9999999999L;
      // 
      // comboBoxPer2
      // 
      this.comboBoxPer2.BackColor = SystemColors.Window;
      this.comboBoxPer2.BackgroundStyle.Class = "TextBoxBorder";
      this.comboBoxPer2.BackgroundStyle.CornerType = eCornerType.Square;
      this.comboBoxPer2.ButtonDropDown.Visible = true;
      this.comboBoxPer2.ColumnsVisible = false;
      this.comboBoxPer2.FormattingEnabled = true;
      this.comboBoxPer2.LicenseKey = "YOUR_LICENSE_KEY";
      this.comboBoxPer2.Location = new Point(289, 99);
      this.comboBoxPer2.Name = "comboBoxPer2";
      this.comboBoxPer2.Size = new Size(130, 20);
      this.comboBoxPer2.TabIndex = 5;
      this.comboBoxPer2.KeyUp += new KeyEventHandler(this.comboBox1_KeyDown);
      // 
      // comboBoxPer1
      // 
      this.comboBoxPer1.BackColor = SystemColors.Window;
      this.comboBoxPer1.BackgroundStyle.Class = "TextBoxBorder";
      this.comboBoxPer1.BackgroundStyle.CornerType = eCornerType.Square;
      this.comboBoxPer1.ButtonDropDown.Visible = true;
      this.comboBoxPer1.ColumnsVisible = false;
      this.comboBoxPer1.FormattingEnabled = true;
      this.comboBoxPer1.LicenseKey = "YOUR_LICENSE_KEY";
      this.comboBoxPer1.Location = new Point(135, 99);
      this.comboBoxPer1.Name = "comboBoxPer1";
      this.comboBoxPer1.Size = new Size(130, 20);
      this.comboBoxPer1.TabIndex = 4;
      this.comboBoxPer1.KeyUp += new KeyEventHandler(this.comboBox1_KeyDown);
      // 
      // comboBoxExercices
      // 
      this.comboBoxExercices.AllowDelete = false;
      this.comboBoxExercices.DisplayMember = "Text";
      this.comboBoxExercices.DrawMode = DrawMode.OwnerDrawFixed;
      this.comboBoxExercices.DropDownStyle = ComboBoxStyle.DropDownList;
      this.comboBoxExercices.FormattingEnabled = true;
      this.comboBoxExercices.ItemHeight = 14;
      this.comboBoxExercices.Location = new Point(135, 73);
      this.comboBoxExercices.Name = "comboBoxExercices";
      this.comboBoxExercices.Size = new Size(130, 20);
      this.comboBoxExercices.TabIndex = 2;
      this.comboBoxExercices.SelectedIndexChanged += new EventHandler(this.comboBoxExercices_SelectedIndexChanged);
      this.comboBoxExercices.KeyDown += new KeyEventHandler(this.comboBoxExercices_KeyDown);
      // 
      // labelX5
      // 
      this.labelX5.BackgroundStyle.Class = "";
      this.labelX5.BackgroundStyle.CornerType = eCornerType.Square;
      this.labelX5.Location = new Point(12, 99);
      this.labelX5.Name = "labelX5";
      this.labelX5.Size = new Size(106, 23);
      this.labelX5.TabIndex = 3;
      this.labelX5.Text = "labelX5";
      this.labelX5.TextAlignment = StringAlignment.Far;
      // 
      // labelX2
      // 
      this.labelX2.BackgroundStyle.Class = "";
      this.labelX2.BackgroundStyle.CornerType = eCornerType.Square;
      this.labelX2.Location = new Point(12, 128);
      this.labelX2.Name = "labelX2";
      this.labelX2.Size = new Size(106, 23);
      this.labelX2.TabIndex = 6;
      this.labelX2.Text = "labelX2";
      this.labelX2.TextAlignment = StringAlignment.Far;
      // 
      // textBoxTiers
      // 
      this.textBoxTiers.Border.Class = "TextBoxBorder";
      this.textBoxTiers.Border.CornerType = eCornerType.Square;
      this.textBoxTiers.Location = new Point(135, 128);
      this.textBoxTiers.Name = "textBoxTiers";
      this.textBoxTiers.Size = new Size(153, 20);
      this.textBoxTiers.TabIndex = 7;
      // 
      // listViewJournaux
      // 
      this.listViewJournaux.Border.Class = "ListViewBorder";
      this.listViewJournaux.Border.CornerType = eCornerType.Square;
      this.listViewJournaux.ButtonOkToDisable = null;
      this.listViewJournaux.FullRowSelect = true;
      this.listViewJournaux.HeaderStyle = ColumnHeaderStyle.None;
      this.listViewJournaux.LabelWrap = false;
      this.listViewJournaux.Location = new Point(235, 160);
      this.listViewJournaux.MultiSelect = false;
      this.listViewJournaux.Name = "listViewJournaux";
      this.listViewJournaux.ShowGroups = false;
      this.listViewJournaux.Size = new Size(243, 75);
      this.listViewJournaux.TabIndex = 11;
      this.listViewJournaux.UseCompatibleStateImageBehavior = false;
      this.listViewJournaux.View = View.Details;
      // 
      // comboBoxTousLettres
      // 
      this.comboBoxTousLettres.DisplayMember = "Text";
      this.comboBoxTousLettres.DrawMode = DrawMode.OwnerDrawFixed;
      this.comboBoxTousLettres.DropDownStyle = ComboBoxStyle.DropDownList;
      this.comboBoxTousLettres.FormattingEnabled = true;
      this.comboBoxTousLettres.ItemHeight = 14;
      this.comboBoxTousLettres.Location = new Point(305, 128);
      this.comboBoxTousLettres.Name = "comboBoxTousLettres";
      this.comboBoxTousLettres.Size = new Size(114, 20);
      this.comboBoxTousLettres.Style = eDotNetBarStyle.StyleManagerControlled;
      this.comboBoxTousLettres.TabIndex = 8;
      // 
      // transferValue1
      // 
      this.transferValue1.BackColor = Color.FromArgb(194, 217, 247);
      this.transferValue1.Control1 = this.dateTimeInput1;
      this.transferValue1.Control2 = this.dateTimeInput2;
      this.transferValue1.Location = new Point(233, 283);
      this.transferValue1.Name = "transferValue1";
      this.transferValue1.Size = new Size(15, 16);
      this.transferValue1.TabIndex = 27;
      this.transferValue1.TabStop = false;
      // 
      // transferValue2
      // 
      this.transferValue2.BackColor = Color.FromArgb(194, 217, 247);
      this.transferValue2.Control1 = this.integerInputDocMin;
      this.transferValue2.Control2 = this.integerInputDocMax;
      this.transferValue2.Location = new Point(233, 250);
      this.transferValue2.Name = "transferValue2";
      this.transferValue2.Size = new Size(15, 16);
      this.transferValue2.TabIndex = 26;
      this.transferValue2.TabStop = false;
      // 
      // HistAskCpta
      // 
      this.AcceptButton = this.ButtonOk;
      this.AutoScaleDimensions = new SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.CancelButton = this.ButtonCancel;
      this.ClientSize = new Size(490, 581);
      this.Controls.Add(this.transferValue1);
      this.Controls.Add(this.transferValue2);
      this.Controls.Add(this.comboBoxTousLettres);
      this.Controls.Add(this.listViewJournaux);
      this.Controls.Add(this.textBoxTiers);
      this.Controls.Add(this.labelX2);
      this.Controls.Add(this.labelX5);
      this.Controls.Add(this.comboBoxPer2);
      this.Controls.Add(this.comboBoxPer1);
      this.Controls.Add(this.comboBoxExercices);
      this.Controls.Add(this.integerInputDocMax);
      this.Controls.Add(this.integerInputDocMin);
      this.Controls.Add(this.labelX3);
      this.Controls.Add(this.listViewType);
      this.Controls.Add(this.dateTimeInput2);
      this.Controls.Add(this.dateTimeInput1);
      this.Controls.Add(this.listDates1);
      this.Controls.Add(this.labelX8);
      this.Controls.Add(this.labelX7);
      this.Controls.Add(this.labelX1);
      this.Controls.Add(this.ButtonCancel);
      this.Controls.Add(this.ButtonOk);
      this.Controls.Add(this.panelEx2);
      this.Controls.Add(this.labelX9);
      this.FormBorderStyle = FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "HistAskCpta";
      this.FormClosed += new FormClosedEventHandler(this.HistAskCpta_FormClosed);
      this.Load += new EventHandler(this.HistAskCpta_Load);
      ((ISupportInitialize)(this.labelX9)).EndInit();
      ((ISupportInitialize)(this.dateTimeInput2)).EndInit();
      ((ISupportInitialize)(this.dateTimeInput1)).EndInit();
      ((ISupportInitialize)(this.integerInputDocMin)).EndInit();
      ((ISupportInitialize)(this.integerInputDocMax)).EndInit();
      this.ResumeLayout(false);
    }
  }
}
