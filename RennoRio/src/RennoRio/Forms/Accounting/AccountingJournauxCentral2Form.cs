/*
 * Shows a journal listing of entries for a range of periods and selected journal documents, as a
 * tree grouped by journal and then document type, with two amount columns. The static ShowStatic
 * asks for the documents and periods, runs a parameterised SQL query and opens the form on the
 * resulting table. The Load handler builds the tree from that table and keeps each leaf node in a
 * list so the currency menu can later rewrite the amount cells. The same table feeds the report
 * properties and a lazily built export table used by copy and export.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.AdvTree;
using DevComponents.DotNetBar;
using MercatorApi;
using MercatorController;
using RennoRio.Interfaces;
using RennoRio.Reporting;
using RennoRio._BaseClasses;
using RennoRio._Dialogs;
using System.Data;
using RennoRio.Wait;
using System.Text;
using Dialogs2;

namespace RennoRio.Forms.Accounting
{
	/// <summary>
	/// Printable form that takes ownership of the query result table and exposes it, with the
	/// period identifiers and labels, to the standard report runner.
	/// </summary>
	public class AccountingJournauxCentral2Form : BaseForm, IPrintableForm, IStandardPrintableForm
	{
		/// <summary>
		/// Selects which pair of currency columns ShowCurrency writes into the leaf rows.
		/// </summary>
		private enum VisibleCurrency
		{
			Base,
			Secondary
		}

		/// <summary>
		/// Query result that drives the tree, the export table and the report data; each row needs
		/// JOURNAL, JOURNAL_LIB, TYPE_DOC, PIECE_DOC, LIBELLE, MONTANT_DEV1 and MONTANT_DEV2.
		/// </summary>
		private DataTable journalTable;

		private string numPer1 = "";

		private string libPer1 = "";

		private string numPer2 = "";

		private string libPer2 = "";

		/// <summary>
		/// Index 0 colours journal nodes and index 1 colours document type nodes; gradientColors
		/// holds the matching second background colour for each.
		/// </summary>
		private Color[] baseColors;

		private Color[] gradientColors;

		/// <summary>
		/// Built on the first copy or export and reused afterwards, so it reflects journalTable as
		/// it was at that first call.
		/// </summary>
		private DataTable exportTable;

		private MenuItem menuBaseCurrency;

		private MenuItem menuSecondaryCurrency;

		private ElementStyle journalStyle;

		private ElementStyle typeDocStyle;

		private ElementStyle currencyStyle;

		private ElementStyle amountStyle;

		/// <summary>
		/// Every leaf node created in Load, kept so ShowCurrency can revisit them without walking
		/// the tree.
		/// </summary>
		private List<DataRowNode2> rowNodes = new List<DataRowNode2>();

		private System.ComponentModel.IContainer components;

		private AdvTree advTree;

		private DevComponents.AdvTree.ColumnHeader colJournal;

		private DevComponents.AdvTree.ColumnHeader colLibelle;

		private NodeConnector nodeConnector;

		private ElementStyle elementStyleNormal;

		private DevComponents.AdvTree.ColumnHeader colDevise;

		private DevComponents.AdvTree.ColumnHeader colMontantDev1;

		private DevComponents.AdvTree.ColumnHeader colMontantDev2;

		/// <summary>
		/// Builds a new DataSet on every read, holding a copy of the journal table named JOURNAL,
		/// so the report never shares the form's table.
		/// </summary>
		public DataSet DataSourceForReport
		{
			get
			{
				DataSet dataSet = new DataSet();
				dataSet.Tables.Add(journalTable.Copy());
				dataSet.Tables[0].TableName = "JOURNAL";
				return dataSet;
			}
		}

		/// <summary>
		/// Supplies the form title and both periods' identifiers and labels under the MERCATOR_
		/// keys read by the report.
		/// </summary>
		public Dictionary<string, object> ParametersForReport
		{
			get
			{
				return new Dictionary<string, object>
				{
					{
						"MERCATOR_FORMTITLE",
						Text
					},
					{
						"MERCATOR_PERIOD1ID",
						numPer1
					},
					{
						"MERCATOR_PERIOD1LIB",
						libPer1
					},
					{
						"MERCATOR_PERIOD2ID",
						numPer2
					},
					{
						"MERCATOR_PERIOD2LIB",
						libPer2
					}
				};
			}
		}

		/// <summary>
		/// Tells the standard report runner which report layout to use for this form.
		/// </summary>
		public StandardPrintableFormEnum StandardPrintableFormType => StandardPrintableFormEnum.JournauxCentral2;

		/// <summary>
		/// The table and period values are stored before InitializeComponent so they are ready when
		/// Load runs. The second base colour is the first lightened by 0.09; with the 3D theme each
		/// gradient end is its base lightened by a further 0.33, otherwise the gradient is flat.
		/// </summary>
		public AccountingJournauxCentral2Form(DataTable dt, string titre, string numPer1, string libPer1, string numPer2, string libPer2)
			: base(StringPool.GetString(1235725))
		{
			journalTable = dt;
			this.numPer1 = numPer1;
			this.libPer1 = libPer1;
			this.numPer2 = numPer2;
			this.libPer2 = libPer2;
			InitializeComponent();
			advTree.LicenseKey = StringPool.GetString(22605);
			Text = titre;
			baseColors = new Color[2];
			gradientColors = new Color[2];
			baseColors[0] = Color.FromArgb(255, 226, 140);
			baseColors[1] = _Divers.LightenColor(baseColors[0], 0.09);
			if (Globals.Theme3DEnabled)
			{
				gradientColors[0] = _Divers.LightenColor(baseColors[0], 0.33);
				gradientColors[1] = _Divers.LightenColor(baseColors[1], 0.33);
			}
			else
			{
				gradientColors[0] = baseColors[0];
				gradientColors[1] = baseColors[1];
			}
		}

		/// <summary>
		/// Builds the grouping and alignment styles, then fills the tree and attaches the context
		/// menu; the amounts start in base currency, matching the checked menu item.
		/// </summary>
		private void AccountingJournauxCentral2Form_Load(object sender, EventArgs e)
		{
			journalStyle = new ElementStyle();
			journalStyle.Font = new Font("Tahoma", 8.25f, FontStyle.Bold | FontStyle.Underline, GraphicsUnit.Point, 0);
			journalStyle.BackColor = baseColors[0];
			journalStyle.BackColor2 = gradientColors[0];
			journalStyle.PaddingTop = (journalStyle.PaddingBottom = 2);
			typeDocStyle = new ElementStyle();
			typeDocStyle.Font = new Font("Tahoma", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
			typeDocStyle.BackColor = baseColors[1];
			typeDocStyle.BackColor2 = gradientColors[1];
			typeDocStyle.PaddingTop = (typeDocStyle.PaddingBottom = 2);
			currencyStyle = new ElementStyle();
			currencyStyle.TextAlignment = eStyleTextAlignment.Center;
			amountStyle = new ElementStyle();
			amountStyle.TextAlignment = eStyleTextAlignment.Far;
			// BeginUpdate holds off repainting until EndUpdate below, so the many node insertions
			// paint once.
			advTree.BeginUpdate();
			advTree.AllowDrop = false;
			foreach (DevComponents.AdvTree.ColumnHeader column in advTree.Columns)
			{
				column.SortingEnabled = false;
			}
			colJournal.Text = _Divers.Iif_langue(Globals.Langue, "Journal", "Diary", "Diario");
			colLibelle.Text = _Divers.Iif_langue(Globals.Langue, "Libellé", "Label", "Label");
			colMontantDev1.Text = Api.Iif_langue(Globals.Langue, 44);
			colMontantDev2.Text = Api.Iif_langue(Globals.Langue, 45);
			string text = "";
			int num = 0;
			Node node = null;
			Node node2 = null;
			// A journal or type node opens only when the value differs from the previous row's, so
			// groups follow the row order of the table.
			foreach (DataRow row in journalTable.Rows)
			{
				string text2 = row["JOURNAL"].ToString();
				int num2 = Convert.ToInt32(row["TYPE_DOC"]);
				// Resetting num to 0 makes the first nonzero document type under a new journal
				// open its own type node, even when it equals the last type of the previous
				// journal.
				if (text2 != text)
				{
					text = text2;
					num = 0;
					node = new Node(row["JOURNAL_LIB"].ToString());
					node.Style = journalStyle;
					_Divers.AddCellsToNode(node, 4);
					node.Cells[4].Text = "";
					advTree.Nodes.Add(node);
				}
				if (num2 != num)
				{
					num = num2;
					node2 = new Node(xFunctions.xLibTypeDoc("ES", num2, Globals.Langue));
					node2.Style = typeDocStyle;
					_Divers.AddCellsToNode(node2, 4);
					node2.Cells[4].Text = "";
					node.Nodes.Add(node2);
				}
				// The leaf keeps its source row so ShowCurrency can reread the raw amounts later.
				DataRowNode2 node3 = new DataRowNode2(row);
				_Divers.AddCellsToNode(node3, 5);
				node3.Cells[0].Text = row["PIECE_DOC"].ToString();
				node3.Cells[1].Text = row["LIBELLE"].ToString();
				// Builds the display format from the decimal count: 2 gives "fmtDEC.00", 0 gives
				// "fmtDEC" with no separator.
				int decPrice = Globals.DEC_DEV_C;
				string format = "fmtDEC" + Api.Iif(decPrice > 0, ".", "") + Api.Replicate("0", decPrice);
				double num3 = Convert.ToDouble(row["MONTANT_DEV1"]);
				double num4 = Convert.ToDouble(row["MONTANT_DEV2"]);
				node3.Cells[2].Text = Globals.ParamsMap[StringPool.GetString(182119)];
				node3.Cells[2].StyleNormal = currencyStyle;
				// Amounts that round to zero leave their cell blank; with 2 decimals, 0.004 rounds
				// to 0.00 and shows nothing.
				if (Math.Round(num3, decPrice) != 0.0)
				{
					node3.Cells[3].Text = Api.Transform(num3, format);
					node3.Cells[3].StyleNormal = amountStyle;
				}
				if (Math.Round(num4, decPrice) != 0.0)
				{
					node3.Cells[4].Text = Api.Transform(num4, format);
					node3.Cells[4].StyleNormal = amountStyle;
				}
				node2.Nodes.Add(node3);
				rowNodes.Add(node3);
			}
			advTree.ExpandAll();
			advTree.SelectionFocusAware = false;
			advTree.SelectionBoxStyle = eSelectionStyle.NodeMarker;
			// Selection settings are applied inside the update block so they take effect in the
			// single repaint.
			advTree.EndUpdate();
			MenuItem item = new MenuItem(_Divers.Iif_langue(Globals.Langue, "Copier...", "Copie...", "Copiar..."), MenuCopy_Click);
			MenuItem item2 = new MenuItem(_Divers.Iif_langue(Globals.Langue, "Exporter...", "Esportare...", "Exportar..."), MenuExport_Click);
			MenuItem item3 = new MenuItem(_Divers.Iif_langue(Globals.Langue, "Développer", "Espande", "Amplificar"), MenuExpand_Click);
			MenuItem item4 = new MenuItem(_Divers.Iif_langue(Globals.Langue, "Réduire", "Recudere", "Reducir"), MenuCollapse_Click);
			menuBaseCurrency = new MenuItem(_Divers.Iif_langue(Globals.Langue, "Montants en devise", "Importi in franchise", "Importes en divisas"), MenuBaseCurrency_Click);
			// Base currency starts checked because the loop above filled the cells with
			// base-currency amounts.
			menuBaseCurrency.Checked = true;
			menuSecondaryCurrency = new MenuItem(_Divers.Iif_langue(Globals.Langue, "Montants en euros", "Importi in euros", "Importes en euros"), MenuSecondaryCurrency_Click);
			advTree.ContextMenu = new ContextMenu(new MenuItem[8] { item, item2, new MenuItem("-"), item3, item4, new MenuItem("-"), menuBaseCurrency, menuSecondaryCurrency });
		}

		/// <summary>
		/// Flattens the tree data into one row per journal line, with the type label resolved to
		/// text and amounts rounded to the currency decimals as decimal values.
		/// </summary>
		private DataTable GetExportTable()
		{
			// Cached result from an earlier call is returned unchanged.
			if (exportTable != null)
			{
				return exportTable;
			}
			DataTable dataTable = new DataTable(Text);
			dataTable.Columns.Add("JOURNAL_LIB", typeof(string));
			dataTable.Columns[dataTable.Columns.Count - 1].Caption = _Divers.Iif_langue(Globals.Langue, "Journal", "Diary", "Diario");
			dataTable.Columns.Add("TYPE_DOC", typeof(string));
			dataTable.Columns[dataTable.Columns.Count - 1].Caption = _Divers.Iif_langue(Globals.Langue, "Qualité", "Qualité", "Qualité");
			dataTable.Columns.Add("PIECE_DOC", typeof(string));
			dataTable.Columns[dataTable.Columns.Count - 1].Caption = _Divers.Iif_langue(Globals.Langue, "Journal", "Diary", "Diario");
			dataTable.Columns.Add("LIBELLE", typeof(string));
			dataTable.Columns[dataTable.Columns.Count - 1].Caption = _Divers.Iif_langue(Globals.Langue, "Libellé", "Label", "Label");
			dataTable.Columns.Add("COMPTE", typeof(string));
			dataTable.Columns[dataTable.Columns.Count - 1].Caption = _Divers.Iif_langue(Globals.Langue, "Comptes", "Conti", "Cuentas");
			dataTable.Columns.Add("MONTANT_DEV1", typeof(decimal));
			dataTable.Columns[dataTable.Columns.Count - 1].Caption = Api.Iif_langue(Globals.Langue, 44);
			dataTable.Columns.Add("MONTANT_DEV2", typeof(decimal));
			dataTable.Columns[dataTable.Columns.Count - 1].Caption = Api.Iif_langue(Globals.Langue, 45);
			foreach (DataRow row in journalTable.Rows)
			{
				DataRow dataRow = dataTable.NewRow();
				dataRow["JOURNAL_LIB"] = row["JOURNAL_LIB"];
				dataRow["TYPE_DOC"] = xFunctions.xLibTypeDoc("ES", Convert.ToInt32(row["TYPE_DOC"]), Globals.Langue);
				dataRow["PIECE_DOC"] = row["PIECE_DOC"];
				dataRow["LIBELLE"] = row["LIBELLE"];
				dataRow["COMPTE"] = Globals.ParamsMap[StringPool.GetString(182119)];
				// Rounding uses DEC_DEV_C for both amount columns, as the base-currency display
				// does; with 2 decimals, 12.345 becomes 12.34 under banker's rounding.
				dataRow["MONTANT_DEV1"] = Math.Round(Convert.ToDecimal(row["MONTANT_DEV1"]), Globals.DEC_DEV_C);
				dataRow["MONTANT_DEV2"] = Math.Round(Convert.ToDecimal(row["MONTANT_DEV2"]), Globals.DEC_DEV_C);
				dataTable.Rows.Add(dataRow);
			}
			exportTable = dataTable;
			return dataTable;
		}

		private void MenuCopy_Click(object sender, EventArgs e)
		{
			_Divers.CopyDataTableToClipBoard(GetExportTable());
		}

		private void MenuExport_Click(object sender, EventArgs e)
		{
			_Divers.ExportDataTableToFile(GetExportTable());
		}

		private void MenuExpand_Click(object sender, EventArgs e)
		{
			advTree.ExpandAll();
		}

		private void MenuCollapse_Click(object sender, EventArgs e)
		{
			advTree.CollapseAll();
		}

		/// <summary>
		/// Menu checks are switched before ShowCurrency so the radio state matches the cells being
		/// rewritten.
		/// </summary>
		private void MenuBaseCurrency_Click(object sender, EventArgs e)
		{
			menuBaseCurrency.Checked = true;
			menuSecondaryCurrency.Checked = false;
			ShowCurrency(VisibleCurrency.Base);
		}

		private void MenuSecondaryCurrency_Click(object sender, EventArgs e)
		{
			menuBaseCurrency.Checked = false;
			menuSecondaryCurrency.Checked = true;
			ShowCurrency(VisibleCurrency.Secondary);
		}

		/// <summary>
		/// Rewrites the currency label and amount cells of every leaf from its stored row, under a
		/// progress indicator advanced once per node. Only amounts that do not round to zero are
		/// rewritten; a zero amount leaves its cell's current text in place.
		/// </summary>
		private void ShowCurrency(VisibleCurrency currency)
		{
			Progress.ProgressCreate(rowNodes.Count);
			foreach (DataRowNode2 rowNode in rowNodes)
			{
				Progress.ProgressIncrement(1);
				DataRow row = rowNode.row;
				switch (currency)
				{
				case VisibleCurrency.Base:
				{
					// Base mode formats with DEC_DEV_C decimals through the same format string as
					// Load.
					int decPrice = Globals.DEC_DEV_C;
					string format = "fmtDEC" + Api.Iif(decPrice > 0, ".", "") + Api.Replicate("0", decPrice);
					double num = Convert.ToDouble(row["MONTANT_DEV1"]);
					double num2 = Convert.ToDouble(row["MONTANT_DEV2"]);
					rowNode.Cells[2].Text = Globals.ParamsMap[StringPool.GetString(182119)];
					if (Math.Round(num, decPrice) != 0.0)
					{
						rowNode.Cells[3].Text = Api.Transform(num, format);
					}
					if (Math.Round(num2, decPrice) != 0.0)
					{
						rowNode.Cells[4].Text = Api.Transform(num2, format);
					}
					break;
				}
				// Secondary mode tests against DEC_EURO decimals and formats through xEuro, using
				// a different currency label from ParamsMap.
				case VisibleCurrency.Secondary:
				{
					double num = Convert.ToDouble(row["MONTANT_DEV1"]);
					double num2 = Convert.ToDouble(row["MONTANT_DEV2"]);
					rowNode.Cells[2].Text = Globals.ParamsMap[StringPool.GetString(568036)];
					if (Math.Round(num, Globals.DEC_EURO) != 0.0)
					{
						rowNode.Cells[3].Text = xFunctions.xEuro(num);
					}
					if (Math.Round(num2, Globals.DEC_EURO) != 0.0)
					{
						rowNode.Cells[4].Text = xFunctions.xEuro(num2);
					}
					break;
				}
				}
			}
			// Destroys the progress indicator created at the start, once all nodes are done.
			Progress.ProgressDestroy();
		}

		/// <summary>
		/// Hands this form to the standard report runner in the requested print or preview mode.
		/// </summary>
		public void PrintPrev(PrintPrevEnum PrintMode)
		{
			ReportingStatic.RunStandardReportFromForm(this, PrintMode);
		}

		/// <summary>
		/// Entry point: stops quietly at any failed check, cancelled dialog, empty selection,
		/// cancelled period prompt or failed query, and opens the form only when the query returns
		/// rows.
		/// </summary>
		public static void ShowStatic()
		{
			if (!_Divers.ValidateHasRows())
			{
				return;
			}
			using (LibraryDocumentDialog libraryDocumentDialog = new LibraryDocumentDialog(false))
			{
				// Cancelling, or confirming with no document selected, ends without querying.
				if (libraryDocumentDialog.ShowDialog(Globals.ScreenWindow) != DialogResult.OK || libraryDocumentDialog.SelectedDocuments.Count == 0)
				{
					return;
				}
				// A null result means the period prompt was cancelled; otherwise element 0 is the
				// start period and element 1 the end.
				DialogAskComboRet[] array = Dialogs.AskPeriods(_Divers.Iif_langue(Globals.Langue, "Journaux Tri-Période", "Diari Tri-periodo", "Diarios Tri-Ciclo"));
				if (array != null)
				{
					StringBuilder stringBuilder = new StringBuilder();
					StringBuilder docFilter = new StringBuilder();
					// The two period parameters are added first, so document parameter names start
					// at index 2.
					List<MercatorSqlParam> prms = new List<MercatorSqlParam> { new MercatorSqlParam("NumPer1", array[0].Id, SqlDbType.Char), new MercatorSqlParam("NumPer2", array[1].Id, SqlDbType.Char) };
					stringBuilder.AppendLine("SELECT D_JOURNAL.PIECE_DOC AS JOURNAL, D_JOURNAL.LIBELLE AS JOURNAL_LIB, ");
					foreach (LibraryDocumentDialog.SelectedDocument item in libraryDocumentDialog.SelectedDocuments)
					{
						// Each placeholder takes the parameter count before its own parameter is
						// added; two documents give "@Doc2, @Doc3" bound to Doc2 and Doc3.
						docFilter.AppendFormat("{0}@Doc{1}", (docFilter.Length > 0) ? ", " : "", prms.Count);
						prms.Add(new MercatorSqlParam("Doc" + prms.Count, item.Code, SqlDbType.Char));
					}
					stringBuilder.Append("[TYPE_DOC], \r\n\t\t\t[PIECE_DOC], \r\n\t\t\t[LIBELLE], \r\n\t\t\t[DEVISE], \r\n\t\t\tCOMPTE = CASE WHEN ENC_DEB>0 THEN [COMPTE_SENS]+''+ENC_CPT ELSE [COMPTE]+'' END, \r\n\t\t\tMONTANT_DEV1 = CASE WHEN ENC_DEB>0 THEN ENC_DEB ELSE ENC_CRE END, \r\n\t\t\tMONTANT_DEV2 = CASE WHEN ENC_DEB>0 THEN ENC_DEB_EURO ELSE ENC_CRE_EURO END \r\n\r\n\t\tFROM D_JOURNAL \r\n\t\t".Replace("ANALYTIQUE.PERIODE", "JOURNAL.PERIODE").Replace("ANALYTIQUE." + Api.Replicate("JOURNAL.PERIODE", 6), "ANALYTIQUE."));
					stringBuilder.AppendLine();
					// Both period bounds are inclusive through BETWEEN.
					stringBuilder.AppendLine("WHERE D_JOURNAL.PERIODE BETWEEN @NumPer1 AND @NumPer2");
					stringBuilder.AppendLine("AND D_JOURNAL.JOURNAL IN (" + docFilter.ToString() + ")");
					WaitStatic.WaitWindow(Api.Iif_langue(Globals.Langue, 4));
					// The wait window stays up during the query and is cleared on every exit path
					// below.
					DataSet dataSet = Api.Zselect(Globals.RepDataValue, stringBuilder.ToString(), prms);
					// A null DataSet means the query failed; the form is not opened.
					if (dataSet == null)
					{
						WaitStatic.WaitClear();
						return;
					}
					if (dataSet.Tables[0].Rows.Count == 0)
					{
						WaitStatic.WaitClear();
						Dialogs.Stop(Api.Iif_langue(Globals.Langue, 7));
						return;
					}
					// Trailing spaces are trimmed from the text values before they reach the tree
					// and the report.
					Api.TrimEndDataTable(dataSet.Tables[0]);
					WaitStatic.WaitClear();
					// The title shows one period label when both identifiers are equal, else
					// "start / end" inside the brackets.
					string titre = _Divers.Iif_langue(Globals.Langue, "Journaux Central-Période: Période: [", "Diario Central-periodo: Periodo: [", "Diarios Central-Ciclo: Ciclo: [") + array[0].Lib + ((array[0].Id != array[1].Id) ? (" / " + array[1].Lib) : "") + "]";
					new AccountingJournauxCentral2Form(dataSet.Tables[0], titre, array[0].Id, array[0].Lib, array[1].Id, array[1].Lib).Show(Globals.ScreenWindow);
				}
			}
		}

		/// <summary>
		/// Releases designer components, then lets the base form dispose the rest.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout: a docked five-column tree for journal, label, currency and the two
		/// amounts; Load later turns off drag-and-drop and all column sorting.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager componentResourceManager = new System.ComponentModel.ComponentResourceManager(typeof(AccountingJournauxCentral2Form));
			this.advTree = new DevComponents.AdvTree.AdvTree();
			this.colJournal = new DevComponents.AdvTree.ColumnHeader();
			this.colLibelle = new DevComponents.AdvTree.ColumnHeader();
			this.colDevise = new DevComponents.AdvTree.ColumnHeader();
			this.colMontantDev1 = new DevComponents.AdvTree.ColumnHeader();
			this.colMontantDev2 = new DevComponents.AdvTree.ColumnHeader();
			this.nodeConnector = new DevComponents.AdvTree.NodeConnector();
			this.elementStyleNormal = new DevComponents.DotNetBar.ElementStyle();
			((System.ComponentModel.ISupportInitialize)(this.advTree)).BeginInit();
			this.SuspendLayout();
			// 
			// advTree
			// 
			this.advTree.AccessibleRole = System.Windows.Forms.AccessibleRole.Outline;
			this.advTree.AllowDrop = true;
			this.advTree.BackColor = System.Drawing.SystemColors.Window;
			this.advTree.BackgroundStyle.Class = "TreeBorderKey";
			this.advTree.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.advTree.Columns.Add(this.colJournal);
			this.advTree.Columns.Add(this.colLibelle);
			this.advTree.Columns.Add(this.colDevise);
			this.advTree.Columns.Add(this.colMontantDev1);
			this.advTree.Columns.Add(this.colMontantDev2);
			this.advTree.Dock = System.Windows.Forms.DockStyle.Fill;
			this.advTree.Location = new System.Drawing.Point(0, 0);
			this.advTree.Name = "advTree";
			this.advTree.NodesConnector = this.nodeConnector;
			this.advTree.NodeStyle = this.elementStyleNormal;
			this.advTree.PathSeparator = ";";
			this.advTree.Size = new System.Drawing.Size(763, 534);
			this.advTree.Styles.Add(this.elementStyleNormal);
			this.advTree.TabIndex = 3;
			this.advTree.Text = "advTree1";
			// 
			// colJournal
			// 
			this.colJournal.Name = "colJOURNAL";
			this.colJournal.SortingEnabled = false;
			this.colJournal.Text = "Journal";
			this.colJournal.Width.Absolute = 150;
			// 
			// colLibelle
			// 
			this.colLibelle.Name = "colLIBELLE";
			this.colLibelle.SortingEnabled = false;
			this.colLibelle.Text = "Label";
			this.colLibelle.Width.Absolute = 220;
			// 
			// colDevise
			// 
			this.colDevise.Name = "colDEVISE";
			this.colDevise.Width.Absolute = 40;
			// 
			// colMontantDev1
			// 
			this.colMontantDev1.Name = "colMONTANT_DEV1";
			this.colMontantDev1.Text = "Montant Devise";
			this.colMontantDev1.Width.Absolute = 130;
			// 
			// colMontantDev2
			// 
			this.colMontantDev2.Name = "colMONTANT_DEV2";
			this.colMontantDev2.Text = "Montant Euro";
			this.colMontantDev2.Width.Absolute = 130;
			// 
			// nodeConnector
			// 
			this.nodeConnector.LineColor = System.Drawing.SystemColors.ControlText;
			// 
			// elementStyleNormal
			// 
			this.elementStyleNormal.Class = "";
			this.elementStyleNormal.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.elementStyleNormal.Name = "NodeStyleNormal";
			this.elementStyleNormal.TextColor = System.Drawing.SystemColors.ControlText;
			// 
			// AccountingJournauxCentral2Form
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(763, 534);
			this.Controls.Add(this.advTree);
			this.Icon = ((System.Drawing.Icon)(componentResourceManager.GetObject("$this.Icon")));
			this.Name = "AccountingJournauxCentral2Form";
			this.Text = "Journaux Central";
			this.Load += new System.EventHandler(this.AccountingJournauxCentral2Form_Load);
			((System.ComponentModel.ISupportInitialize)(this.advTree)).EndInit();
			this.ResumeLayout(false);

		}
	}
}
