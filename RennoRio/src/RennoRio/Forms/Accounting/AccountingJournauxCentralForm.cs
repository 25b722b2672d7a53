/*
 * Shows a centralized journal report as a four-level tree: territory, then journal type, then
 * journal description, then one node per entry with its debit and credit amounts. ShowStatic is
 * the entry point: it asks the user for documents and a period range, builds and runs a query, and
 * opens the form on the resulting table. The constructor keeps that table and the period values
 * and builds a three-shade color palette; the Load handler turns the palette into node styles and
 * fills the tree in one pass over the rows. Every entry node is also kept in _listeRows so the
 * currency menu items can rewrite amount cells without walking the tree, and the same table feeds
 * printing and a cached flat table for clipboard and file export.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using DevComponents.AdvTree;
using Dialogs2;
using MercatorApi;
using MercatorController;
using RennoRio._BaseClasses;
using RennoRio._Dialogs;
using RennoRio.Interfaces;
using RennoRio.Reporting;
using RennoRio.Wait;


namespace RennoRio.Forms.Accounting
{
	/// <summary>
	/// Implements the two printable interfaces so the shared reporting code can pull a data set,
	/// report parameters and a report type from the open form.
	/// </summary>
	public class AccountingJournauxCentralForm : BaseForm, IPrintableForm, IStandardPrintableForm
	{
		/// <summary>
		/// Which currency the amount cells of entry nodes show; chosen through the two currency
		/// menu items.
		/// </summary>
		private enum VisibleCurrency
		{
			Base,
			Secondary
		}

		/// <summary>
		/// Entry nodes in fill order, one per row of _dt; DevVisuBaseSec reaches the entry cells
		/// only through this list.
		/// </summary>
		private List<DataRowNode2> _listeRows = new List<DataRowNode2>();
		/// <summary>
		/// Rows must arrive grouped by territory, then journal type, then description, because Load
		/// opens a new group node only when a key differs from the previous row's.
		/// </summary>
		private DataTable _dt;
		private string _numPer1;
		private string _libPer1;
		private string _numPer2;
		private string _libPer2;
		/// <summary>
		/// Index 0 colors territory nodes, 1 journal type nodes, 2 description nodes; _colorsBrush
		/// holds the matching second background color of each style.
		/// </summary>
		private Color[] _colors;
		private Color[] _colorsBrush;
		/// <summary>
		/// Built on the first copy or export and reused afterwards, so later calls return the same
		/// table without rebuilding it.
		/// </summary>
		private DataTable _dataTableForClipboard;
		private MenuItem _menuItemDevBase;
		private MenuItem _menuItemDevSec;
		private DevComponents.DotNetBar.ElementStyle _elementStyleTerritoire;
		private DevComponents.DotNetBar.ElementStyle _elementStyleTypeJournal;
		private DevComponents.DotNetBar.ElementStyle _elementStyleJournalDescription;
		private DevComponents.DotNetBar.ElementStyle _elementStyleTextLeft;
		private DevComponents.DotNetBar.ElementStyle _elementStyleTextRight;
		private System.ComponentModel.IContainer components;
		private DevComponents.AdvTree.AdvTree advTreeJoucentral;
		private DevComponents.AdvTree.ColumnHeader columnHeaderNumJournal;
		private DevComponents.AdvTree.ColumnHeader columnHeaderLibOperation;
		private DevComponents.AdvTree.NodeConnector nodeConnector1;
		private DevComponents.DotNetBar.ElementStyle nodeStyle1;
		private DevComponents.AdvTree.ColumnHeader columnHeaderDiverses;
		private DevComponents.AdvTree.ColumnHeader columnHeaderColonneDebit;
		private DevComponents.AdvTree.ColumnHeader columnHeaderColonneCredit;

		/// <summary>
		/// The period numbers and labels are kept only to be handed to the report as parameters.
		/// </summary>
		public AccountingJournauxCentralForm(DataTable dt, string titre, string numPer1, string libPer1, string numPer2, string libPer2)
			: base(StringPool.GetString(1238631))
		{
			_dt = dt;
			_numPer1 = numPer1;
			_libPer1 = libPer1;
			_numPer2 = numPer2;
			_libPer2 = libPer2;

			InitializeComponent();

			advTreeJoucentral.LicenseKey = StringPool.GetString(22605);

			Text = titre;

			_colors = new Color[3];
			_colorsBrush = new Color[3];

			// Each shade is the previous one lightened by 0.09, so deeper levels are paler; with
			// the 3D theme the second color is lightened a further 0.33, otherwise it equals the
			// first and the fill is flat.
			for (int i = 0; i < 3; i++)
			{
				if (i == 0)
				{
					_colors[i] = Color.FromArgb(255, 226, 140);
				}
				else
				{
					_colors[i] = _Divers.LightenColor(_colors[i - 1], 0.09);
				}

				if (Globals.Theme3DEnabled)
				{
					_colorsBrush[i] = _Divers.LightenColor(_colors[i], 0.33);
				}
				else
				{
					_colorsBrush[i] = _colors[i];
				}
			}
		}

		#region Interface IPrintableForm Members

		/// <summary>
		/// uniquement appelé sur l'impression directe via CTRL+P
		/// </summary>
		public void PrintPrev(PrintPrevEnum PrintMode)
		{
			ReportingStatic.RunStandardReportFromForm(this, PrintMode);
		}

		#endregion

		#region Interface IStandardPrintableForm

		/// <summary>
		/// Adds a copy because _dt is still Tables[0] of the data set the query returned, and a
		/// DataTable can belong to only one DataSet; the copy can also be renamed without touching
		/// the displayed table.
		/// </summary>
		public DataSet DataSourceForReport
		{
			get
			{
				DataSet dataSet = new DataSet();
				dataSet.Tables.Add(_dt.Copy());
				dataSet.Tables[0].TableName = StringPool.GetString(1235778);
				return dataSet;
			}
		}

		/// <summary>
		/// Built anew on each read: the window title plus both period number and label pairs.
		/// </summary>
		public Dictionary<string, object> ParametersForReport
		{
			get
			{
				return new Dictionary<string, object>()
					{
						{ StringPool.GetString(1232098), Text },
						{ StringPool.GetString(1232129), _numPer1 },
						{ StringPool.GetString(1232166), _libPer1 },
						{ StringPool.GetString(1232203), _numPer2 },
						{ StringPool.GetString(1232240), _libPer2 }
					};
			}
		}

		public StandardPrintableFormEnum StandardPrintableFormType
		{
			get { return StandardPrintableFormEnum.JournauxCentral; }
		}

		#endregion

		/// <summary>
		/// Styles are created here, not in the constructor's designer code, because they need the
		/// palette computed after InitializeComponent.
		/// </summary>
		private void AccountingJournauxCentralForm_Load(object sender, EventArgs e)
		{
			#region Init Styles

			_elementStyleTerritoire = new DevComponents.DotNetBar.ElementStyle();
			_elementStyleTerritoire.Font = new System.Drawing.Font("Tahoma", 8.25F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			_elementStyleTerritoire.BackColor = _colors[0];
			_elementStyleTerritoire.BackColor2 = _colorsBrush[0];
			_elementStyleTerritoire.PaddingTop = 2;
			_elementStyleTerritoire.PaddingBottom = 2;
			_elementStyleTypeJournal = new DevComponents.DotNetBar.ElementStyle();
			_elementStyleTypeJournal.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			_elementStyleTypeJournal.BackColor = _colors[1];
			_elementStyleTypeJournal.BackColor2 = _colorsBrush[1];
			_elementStyleTypeJournal.PaddingTop = 2;
			_elementStyleTypeJournal.PaddingBottom = 2;
			_elementStyleJournalDescription = new DevComponents.DotNetBar.ElementStyle();
			_elementStyleJournalDescription.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			_elementStyleJournalDescription.BackColor = _colors[2];
			_elementStyleJournalDescription.BackColor2 = _colorsBrush[2];
			_elementStyleJournalDescription.PaddingTop = 1;
			_elementStyleJournalDescription.PaddingBottom = 1;
			_elementStyleTextLeft = new DevComponents.DotNetBar.ElementStyle();
			// Centers the text of the cell it is applied to; it is used for the currency label in
			// column 2.
			_elementStyleTextLeft.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
			_elementStyleTextRight = new DevComponents.DotNetBar.ElementStyle();
			_elementStyleTextRight.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Far;

			#endregion

			#region Remplissage : suppression de tri sur les colonnes

			// BeginUpdate holds redrawing until EndUpdate below; sorting is switched off so the
			// tree keeps the row order the grouping depends on.
			advTreeJoucentral.BeginUpdate();
			advTreeJoucentral.AllowDrop = false;
			foreach (DevComponents.AdvTree.ColumnHeader columnHeader in advTreeJoucentral.Columns)
			{
				columnHeader.SortingEnabled = false;
			}

			// Column captions are replaced by localized texts, overriding the designer defaults.
			columnHeaderNumJournal.Text = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(318576), StringPool.GetString(318591), StringPool.GetString(318608));
			columnHeaderLibOperation.Text = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(353372), StringPool.GetString(353387), StringPool.GetString(353387));
			columnHeaderColonneDebit.Text = Api.Iif_langue(Globals.Langue, 44);
			columnHeaderColonneCredit.Text = Api.Iif_langue(Globals.Langue, 45);

			#endregion

			// Remplissage 
			string pivotCentralTitreTerritoire = StringPool.GetString(1127773);
			// The pivots hold the previous row's group keys; the type pivot is reset to 0 on each
			// new territory so the first row of that territory opens a new type node for any
			// nonzero type, even one equal to the previous territory's last type.
			int pivotCentralTypeJournal = 0;
			string pivotCentralJournalDescription = StringPool.GetString(1235817);
			Node nodeTerritoire = null;
			Node nodeTypeJournal = null;
			Node nodeDescriptionJournal = null;
			foreach (DataRow dataRow in _dt.Rows)
			{
				string centralTitreTerritoire = dataRow[StringPool.GetString(70151)].ToString();
				int centralTypeJournal = Convert.ToInt32(dataRow[StringPool.GetString(9782)]);
				string centralJournalDescription = dataRow[StringPool.GetString(23601)].ToString();

				// A new territory adds a top-level node whose label comes from a different column
				// than the one compared.
				if (centralTitreTerritoire != pivotCentralTitreTerritoire)
				{
					pivotCentralTitreTerritoire = centralTitreTerritoire;
					pivotCentralTypeJournal = 0;

					nodeTerritoire = new Node(dataRow[StringPool.GetString(1232294)].ToString());
					nodeTerritoire.Style = _elementStyleTerritoire;

					// Cells[4] is read right after this call, so by then the node must have five
					// cells, index 0 to 4.
					_Divers.AddCellsToNode(nodeTerritoire, 4);
					nodeTerritoire.Cells[4].Text = "";

					int territoireIndex = advTreeJoucentral.Nodes.Add(nodeTerritoire);
				}

				// The description pivot is reset here so a description that repeats across two
				// journal types still gets its own node under the new type.
				if (centralTypeJournal != pivotCentralTypeJournal)
				{
					pivotCentralTypeJournal = centralTypeJournal;
					pivotCentralJournalDescription = StringPool.GetString(1235817);

					// The label comes from xFunctions.xLibTypeDoc for the numeric type and the
					// current language.
					nodeTypeJournal = new Node(xFunctions.xLibTypeDoc(StringPool.GetString(29574), centralTypeJournal, Globals.Langue));
					nodeTypeJournal.Style = _elementStyleTypeJournal;

					_Divers.AddCellsToNode(nodeTypeJournal, 4);
					nodeTypeJournal.Cells[4].Text = "";

					int typeJournalIndex = nodeTerritoire.Nodes.Add(nodeTypeJournal);
				}

				// A description node shows the description in column 0 and a second field of the
				// same row in column 1.
				if (pivotCentralJournalDescription != centralJournalDescription)
				{
					pivotCentralJournalDescription = centralJournalDescription;

					nodeDescriptionJournal = new Node();
					nodeDescriptionJournal.Style = _elementStyleJournalDescription;

					_Divers.AddCellsToNode(nodeDescriptionJournal, 4);
					nodeDescriptionJournal.Cells[0].Text = dataRow[StringPool.GetString(23601)].ToString();
					nodeDescriptionJournal.Cells[1].Text = dataRow[StringPool.GetString(1235828)].ToString();

					nodeDescriptionJournal.Cells[4].Text = "";

					int descriptionJournalIndex = nodeTypeJournal.Nodes.Add(nodeDescriptionJournal);
				}

				// The node keeps its source DataRow, read back as row in DevVisuBaseSec when
				// switching currency.
				DataRowNode2 data = new DataRowNode2(dataRow);

				_Divers.AddCellsToNode(data, 4);
				data.Cells[0].Text = dataRow[StringPool.GetString(27826)].ToString();
				data.Cells[1].Text = dataRow[StringPool.GetString(71970)].ToString();

				int dec = Globals.DEC_DEV_C;
				// Format is a fixed prefix, then a decimal separator only when dec is above 0,
				// then dec digit placeholders; dec = 2 gives prefix, separator and two
				// placeholders, dec = 0 gives the prefix alone.
				string format = StringPool.GetString(806656) + Api.Iif(dec > 0, StringPool.GetString(4744), "") + Api.Replicate(StringPool.GetString(4747), dec);

				// Both amount columns are read from the same row and shown side by side in columns
				// 3 and 4.
				double mtMonaieBase = Convert.ToDouble(dataRow[StringPool.GetString(356393)]);
				double mtMonaieSec = Convert.ToDouble(dataRow[StringPool.GetString(26513)]);

				data.Cells[2].Text = Globals.ParamsMap[StringPool.GetString(182119)];
				data.Cells[2].StyleNormal = _elementStyleTextLeft;
				// An amount that rounds to zero at dec places leaves its cell blank; with dec = 2,
				// 0.004 shows nothing while 0.01 is printed. Each column is tested on its own.
				if ((mtMonaieBase > 0 ? Math.Round(mtMonaieBase, dec) : Math.Round(mtMonaieBase, dec)) != 0)
				{
					data.Cells[3].Text = Api.Transform(mtMonaieBase, format);
					data.Cells[3].StyleNormal = _elementStyleTextRight;
				}
				if ((mtMonaieSec < 0 ? Math.Round(mtMonaieSec, dec) : Math.Round(mtMonaieSec, dec)) != 0)
				{
					data.Cells[4].Text = Api.Transform(mtMonaieSec, format);
					data.Cells[4].StyleNormal = _elementStyleTextRight;
				}

				// The entry goes under the latest description node, opened by this row or an
				// earlier one of the same group.
				int EnregistrementsIndex = nodeDescriptionJournal.Nodes.Add(data);

				_listeRows.Add(data);
			}

			// Expanding before EndUpdate lets the tree draw once, fully open.
			advTreeJoucentral.ExpandAll();
			advTreeJoucentral.SelectionFocusAware = false;
			advTreeJoucentral.SelectionBoxStyle = DevComponents.AdvTree.eSelectionStyle.NodeMarker;
			advTreeJoucentral.EndUpdate();

			#region Menus contextuels

			// Every menu text is chosen by Iif_langue among three language variants.
			MenuItem miCopy = new MenuItem(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(722107), StringPool.GetString(722126), StringPool.GetString(722159)), menuItemCopy_Click);

			MenuItem miExcel = new MenuItem(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(722186), StringPool.GetString(722209), StringPool.GetString(722246)), menuItemExcel_Click);

			MenuItem miExpand = new MenuItem(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(714014), StringPool.GetString(714035), StringPool.GetString(714070)), menuItemExpand_Click);

			MenuItem miCollapse = new MenuItem(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(714095), StringPool.GetString(714120), StringPool.GetString(714155)), menuItemCollapse_Click);

			// Base currency starts checked, matching what the fill loop wrote into the amount
			// cells.
			_menuItemDevBase = new MenuItem(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1232309), StringPool.GetString(1232336), StringPool.GetString(1232361)), menuItemDevBase_Click);
			_menuItemDevBase.Checked = true;
			_menuItemDevSec = new MenuItem(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1232390), StringPool.GetString(1232427), StringPool.GetString(1232454)), menuItemDevSec_Click);

			// The two separator items split the menu into export, tree and currency groups.
			advTreeJoucentral.ContextMenu = new ContextMenu(new MenuItem[] {
				miCopy,
				miExcel,
				new MenuItem(StringPool.GetString(100433)),
				miExpand,
				miCollapse,
				new MenuItem(StringPool.GetString(100433)),
				_menuItemDevBase,
				_menuItemDevSec});

			#endregion
		}

		/// <summary>
		/// Flattens _dt into one row per entry, repeating the group columns on every row, with
		/// localized captions and decimal amounts, and caches the result for later calls.
		/// </summary>
		private DataTable GetExportDataTable()
		{
			if (_dataTableForClipboard != null)
			{
				return _dataTableForClipboard;
			}
			DataTable dt = new DataTable(Text);

			#region Entêtes

			dt.Columns.Add(StringPool.GetString(1232294), typeof(string));
			dt.Columns[dt.Columns.Count - 1].Caption = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1150092), StringPool.GetString(1150105), StringPool.GetString(1150120));
			dt.Columns.Add(StringPool.GetString(9782), typeof(string));
			dt.Columns[dt.Columns.Count - 1].Caption = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(720935), StringPool.GetString(720935), StringPool.GetString(720935));
			dt.Columns.Add(StringPool.GetString(23601), typeof(string));
			dt.Columns[dt.Columns.Count - 1].Caption = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1232277), StringPool.GetString(1055893), StringPool.GetString(24450));
			dt.Columns.Add(StringPool.GetString(27826), typeof(string));
			dt.Columns[dt.Columns.Count - 1].Caption = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(318576), StringPool.GetString(318591), StringPool.GetString(318608));
			dt.Columns.Add(StringPool.GetString(71970), typeof(string));
			dt.Columns[dt.Columns.Count - 1].Caption = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(353372), StringPool.GetString(353387), StringPool.GetString(353387));
			dt.Columns.Add(StringPool.GetString(360879), typeof(string));
			dt.Columns[dt.Columns.Count - 1].Caption = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(880597), StringPool.GetString(880614), StringPool.GetString(880627));
			dt.Columns.Add(StringPool.GetString(356393), typeof(decimal));
			dt.Columns[dt.Columns.Count - 1].Caption = Api.Iif_langue(Globals.Langue, 44);
			dt.Columns.Add(StringPool.GetString(26513), typeof(decimal));
			dt.Columns[dt.Columns.Count - 1].Caption = Api.Iif_langue(Globals.Langue, 45);

			#endregion

			foreach (DataRow dataRow in _dt.Rows)
			{
				DataRow drClipBoard = dt.NewRow();

				drClipBoard[StringPool.GetString(1232294)] = dataRow[StringPool.GetString(1232294)];

				// The journal type is exported as its text label, not as the stored number.
				drClipBoard[StringPool.GetString(9782)] = xFunctions.xLibTypeDoc(StringPool.GetString(29574), Convert.ToInt32(dataRow[StringPool.GetString(9782)]), Globals.Langue);

				drClipBoard[StringPool.GetString(23601)] = dataRow[StringPool.GetString(23601)];

				drClipBoard[StringPool.GetString(27826)] = dataRow[StringPool.GetString(27826)];
				drClipBoard[StringPool.GetString(71970)] = dataRow[StringPool.GetString(71970)];

				// The currency label and the amounts always use the base currency, whatever
				// currency the tree is showing.
				drClipBoard[StringPool.GetString(360879)] = Globals.ParamsMap[StringPool.GetString(182119)];

				// Amounts are rounded as decimals to DEC_DEV_C places, with the default to-even
				// rounding; with 2 places, 12.345 becomes 12.34 and 12.355 becomes 12.36.
				drClipBoard[StringPool.GetString(356393)] = Math.Round(Convert.ToDecimal(dataRow[StringPool.GetString(356393)]), Globals.DEC_DEV_C);
				drClipBoard[StringPool.GetString(26513)] = Math.Round(Convert.ToDecimal(dataRow[StringPool.GetString(26513)]), Globals.DEC_DEV_C);

				dt.Rows.Add(drClipBoard);
			}

			// Cached, so copy and Excel export share one table.
			_dataTableForClipboard = dt;

			return dt;
		}

		private void menuItemCopy_Click(Object sender, EventArgs e)
		{
			// Copy and export both go through GetExportDataTable and share its cached table.
			_Divers.CopyDataTableToClipBoard(GetExportDataTable());
		}

		private void menuItemExcel_Click(Object sender, EventArgs e)
		{
			_Divers.ExportDataTableToFile(GetExportDataTable());
		}

		private void menuItemExpand_Click(Object sender, EventArgs e)
		{
			advTreeJoucentral.ExpandAll();
		}

		private void menuItemCollapse_Click(Object sender, EventArgs e)
		{
			advTreeJoucentral.CollapseAll();
		}

		/// <summary>
		/// The two currency items act as a pair: checking one unchecks the other before the cells
		/// are rewritten.
		/// </summary>
		private void menuItemDevBase_Click(Object sender, EventArgs e)
		{
			// sélection menu DEVBase
			_menuItemDevBase.Checked = true;
			_menuItemDevSec.Checked = false;
			DevVisuBaseSec(VisibleCurrency.Base);
		}

		private void menuItemDevSec_Click(Object sender, EventArgs e)
		{
			// sélection menu DEVSec
			_menuItemDevBase.Checked = false;
			_menuItemDevSec.Checked = true;
			DevVisuBaseSec(VisibleCurrency.Secondary);
		}

		#region Bascule entre devise de base et secondaire

		/// <summary>
		/// Rewrites columns 2 to 4 of every entry node from its stored DataRow, with a progress bar
		/// sized to the node count, advanced once per node and destroyed at the end. Both branches
		/// read the same two columns; only the currency label, the formatting and the rounding
		/// precision differ.
		/// </summary>
		private void DevVisuBaseSec(VisibleCurrency visibleCurrency)
		{
			Progress.ProgressCreate(_listeRows.Count);
			foreach (DataRowNode2 dataRowNode in _listeRows)
			{
				Progress.ProgressIncrement(1);
				DataRow dataRow = dataRowNode.row;

				switch (visibleCurrency)
				{
					// Affiche le registre en devise dossier
					case VisibleCurrency.Base:
						{
							int pintDec = Globals.DEC_DEV_C;
							// Builds the same format as the fill loop in Load, so base mode shows
							// what Load showed.
							string FormatMontant = StringPool.GetString(806656) + Api.Iif(pintDec > 0, StringPool.GetString(4744), "") + Api.Replicate(StringPool.GetString(4747), pintDec);

							double mtMonaieBase = Convert.ToDouble(dataRow[StringPool.GetString(356393)]);
							double mtMonaieSec = Convert.ToDouble(dataRow[StringPool.GetString(26513)]);

							dataRowNode.Cells[2].Text = Globals.ParamsMap[StringPool.GetString(182119)];
							
							// A cell is written only when its amount is nonzero at the given
							// precision, as in Load.
							if (Math.Round(mtMonaieBase, pintDec) != 0)
							{
								dataRowNode.Cells[3].Text = Api.Transform(mtMonaieBase, FormatMontant);
							}
							
							if (Math.Round(mtMonaieSec, pintDec) != 0)
							{
								dataRowNode.Cells[4].Text = Api.Transform(mtMonaieSec, FormatMontant);
							}

							break;
						}
					// Secondary mode takes its label from another ParamsMap key and formats
					// amounts with xFunctions.xEuro, testing for zero at DEC_EURO places.
					case VisibleCurrency.Secondary:
						{
							double ecMontantDebit = Convert.ToDouble(dataRow[StringPool.GetString(356393)]);
							double ecMontantCredit = Convert.ToDouble(dataRow[StringPool.GetString(26513)]);

							dataRowNode.Cells[2].Text = Globals.ParamsMap[StringPool.GetString(568036)];
							
							if (Math.Round(ecMontantDebit, Globals.DEC_EURO) != 0)
							{
								dataRowNode.Cells[3].Text = xFunctions.xEuro(ecMontantDebit);
							}
							
							if (Math.Round(ecMontantCredit, Globals.DEC_EURO) != 0)
							{
								dataRowNode.Cells[4].Text = xFunctions.xEuro(ecMontantCredit);
							}

							break;
						}
				}
			}
			Progress.ProgressDestroy();
		}

		#endregion

		#region Appel direct

		/// <summary>
		/// Runs the whole flow: row check, document choice, period choice, query, then opening the
		/// form.
		/// </summary>
		public static void ShowStatic()
		{
			if (!_Divers.ValidateHasRows())
			{
				return;
			}

            // The using block disposes the dialog once the form is shown; the form itself gets
            // only the query table and period values.
            using (LibraryDocumentDialog libraryDocumentDialog = new LibraryDocumentDialog(false))
            {
				libraryDocumentDialog.ShowDialog(Globals.ScreenWindow);

                // Cancelling the dialog or confirming with no document selected ends the flow
                // without a message.
                if (libraryDocumentDialog.DialogResult != DialogResult.OK
					|| libraryDocumentDialog.SelectedDocuments.Count == 0)
                {
                    return;
                }

                // Element 0 is the start period and element 1 the end period; both Id values are
                // passed as query parameters and both Lib values go into the title.
                DialogAskComboRet[] dialogAskComboRet = Dialogs.AskPeriods(_Divers.Iif_langue(Globals.Langue,
					StringPool.GetString(1232489),
					StringPool.GetString(1232528),
					StringPool.GetString(1232569)));

                if (null == dialogAskComboRet)
                {
					return;
                }

				// The SQL text is a header, one formatted fragment per selected document, a
				// trailer and a footer; document code and description pass through Api.UnquoteSql
				// before being put into the text, while the period ids go in as Char parameters.
				StringBuilder sbSql = new StringBuilder();
				
				sbSql.AppendLine(StringPool.GetString(1232616));

				#region Etape 1 : Création du DataTable contanant les résultats des journaux centralisés

				foreach (LibraryDocumentDialog.SelectedDocument selectedDocument
					in libraryDocumentDialog.SelectedDocuments)
				{
					sbSql.AppendFormat(StringPool.GetString(1232812),
						Api.UnquoteSql(selectedDocument.Code),
						Api.UnquoteSql(selectedDocument.Description),
						selectedDocument.GroupNumber
						);
				}

				// The trailing fragment is appended after two text substitutions, the second
				// collapsing a marker followed by six copies of the substituted text back into the
				// marker alone.
				sbSql.Append(StringPool.GetString(1235843).Replace(StringPool.GetString(113273), StringPool.GetString(113282))
					.Replace(StringPool.GetString(5503) + Api.Replicate(StringPool.GetString(113282), 6), StringPool.GetString(5503)));

				sbSql.AppendLine();

				sbSql.AppendLine(StringPool.GetString(1235244));

				#endregion

				// The wait window is cleared on each path below: null result, empty result and
				// success.
				Wait.WaitStatic.WaitWindow(Api.Iif_langue(Globals.Langue, 4));

				DataSet dataSetByAdo = Api.Zselect(Globals.RepDataValue,
					sbSql.ToString(),
					new MercatorSqlParam(StringPool.GetString(1235313), dialogAskComboRet[0].Id, SqlDbType.Char),
					new MercatorSqlParam(StringPool.GetString(414997), dialogAskComboRet[1].Id, SqlDbType.Char)
					);

                // A null result ends the flow with no message, while an empty result shows a stop
                // message first.
                if (dataSetByAdo == null)
                {
					Wait.WaitStatic.WaitClear();
					return;
				}

                if (dataSetByAdo.Tables[0].Rows.Count == 0)
                {
					Wait.WaitStatic.WaitClear();
					Dialogs.Stop(Api.Iif_langue(Globals.Langue, 7));
					return;
                }

				// Trailing spaces are trimmed across the table before it is displayed and
				// exported.
				Api.TrimEndDataTable(dataSetByAdo.Tables[0]);

				Wait.WaitStatic.WaitClear();

				// The title joins a localized prefix, the first period label and, only when the
				// two period ids differ, a separator and the second label; picking the same period
				// twice gives a single label.
				string tilleRapportJournalCentral = _Divers.Iif_langue(Globals.Langue,
					StringPool.GetString(1238407),
					StringPool.GetString(1238456),
					StringPool.GetString(1238519))
					+ StringPool.GetString(973938) + dialogAskComboRet[0].Lib + (dialogAskComboRet[0].Id != dialogAskComboRet[1].Id ? StringPool.GetString(9625) + dialogAskComboRet[1].Lib : "") + StringPool.GetString(16911);

				// The form receives Tables[0], which stays inside dataSetByAdo, which is why
				// DataSourceForReport adds a copy to its own data set.
				AccountingJournauxCentralForm accountingJournauxCentralForm = new AccountingJournauxCentralForm(
					dataSetByAdo.Tables[0],
					tilleRapportJournalCentral,
					dialogAskComboRet[0].Id, dialogAskComboRet[0].Lib,
					dialogAskComboRet[1].Id, dialogAskComboRet[1].Lib
					);

				// Shown modeless and owned by the main screen window, so ShowStatic returns right
				// away.
				accountingJournauxCentralForm.Show(Globals.ScreenWindow);
			}
		}

		#endregion

		#region Code généré par le Concepteur Windows Form

		/// <summary>
		/// Disposes the designer container and its components; the node styles built in Load are
		/// not in that container.
		/// </summary>
		protected override void Dispose ( bool disposing )
		{
			if ( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Designer layout: five columns, with captions later replaced in Load, and the Load
		/// handler is wired here.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AccountingJournauxCentralForm));
            this.advTreeJoucentral = new DevComponents.AdvTree.AdvTree();
            this.columnHeaderNumJournal = new DevComponents.AdvTree.ColumnHeader();
            this.columnHeaderLibOperation = new DevComponents.AdvTree.ColumnHeader();
            this.columnHeaderDiverses = new DevComponents.AdvTree.ColumnHeader();
            this.columnHeaderColonneDebit = new DevComponents.AdvTree.ColumnHeader();
            this.columnHeaderColonneCredit = new DevComponents.AdvTree.ColumnHeader();
            this.nodeConnector1 = new DevComponents.AdvTree.NodeConnector();
            this.nodeStyle1 = new DevComponents.DotNetBar.ElementStyle();
            ((System.ComponentModel.ISupportInitialize)(this.advTreeJoucentral)).BeginInit();
            this.SuspendLayout();
            // 
            // advTreeJoucentral
            // 
            this.advTreeJoucentral.AccessibleRole = System.Windows.Forms.AccessibleRole.Outline;
            this.advTreeJoucentral.AllowDrop = true;
            this.advTreeJoucentral.BackColor = System.Drawing.SystemColors.Window;
            this.advTreeJoucentral.BackgroundStyle.Class = "TreeBorderKey";
            this.advTreeJoucentral.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.advTreeJoucentral.Columns.Add(this.columnHeaderNumJournal);
            this.advTreeJoucentral.Columns.Add(this.columnHeaderLibOperation);
            this.advTreeJoucentral.Columns.Add(this.columnHeaderDiverses);
            this.advTreeJoucentral.Columns.Add(this.columnHeaderColonneDebit);
            this.advTreeJoucentral.Columns.Add(this.columnHeaderColonneCredit);
            this.advTreeJoucentral.Dock = System.Windows.Forms.DockStyle.Fill;
            this.advTreeJoucentral.Location = new System.Drawing.Point(0, 0);
            this.advTreeJoucentral.Name = "advTreeJoucentral";
            this.advTreeJoucentral.NodesConnector = this.nodeConnector1;
            this.advTreeJoucentral.NodeStyle = this.nodeStyle1;
            this.advTreeJoucentral.PathSeparator = ";";
            this.advTreeJoucentral.Size = new System.Drawing.Size(763, 534);
            this.advTreeJoucentral.Styles.Add(this.nodeStyle1);
            this.advTreeJoucentral.TabIndex = 3;
            this.advTreeJoucentral.Text = "advTree1";
            // 
            // columnHeaderNumJournal
            // 
            this.columnHeaderNumJournal.Name = "columnHeaderNumJournal";
            this.columnHeaderNumJournal.SortingEnabled = false;
            this.columnHeaderNumJournal.Text = "Num Journal";
            this.columnHeaderNumJournal.Width.Absolute = 150;
            // 
            // columnHeaderLibOperation
            // 
            this.columnHeaderLibOperation.Name = "columnHeaderLibOperation";
            this.columnHeaderLibOperation.SortingEnabled = false;
            this.columnHeaderLibOperation.Text = "Libellé opération";
            this.columnHeaderLibOperation.Width.Absolute = 220;
            // 
            // columnHeaderDiverses
            // 
            this.columnHeaderDiverses.Name = "columnHeaderDiverses";
            this.columnHeaderDiverses.Width.Absolute = 40;
            // 
            // columnHeaderColonneDebit
            // 
            this.columnHeaderColonneDebit.Name = "columnHeaderColonneDebit";
            this.columnHeaderColonneDebit.Text = "Debit";
            this.columnHeaderColonneDebit.Width.Absolute = 130;
            // 
            // columnHeaderColonneCredit
            // 
            this.columnHeaderColonneCredit.Name = "columnHeaderColonneCredit";
            this.columnHeaderColonneCredit.Text = "Crédit";
            this.columnHeaderColonneCredit.Width.Absolute = 130;
            // 
            // nodeConnector1
            // 
            this.nodeConnector1.LineColor = System.Drawing.SystemColors.ControlText;
            // 
            // nodeStyle1
            // 
            this.nodeStyle1.Class = "";
            this.nodeStyle1.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.nodeStyle1.Name = "nodeStyle1";
            this.nodeStyle1.TextColor = System.Drawing.SystemColors.ControlText;
            // 
            // AccountingJournauxCentralForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(763, 534);
            this.Controls.Add(this.advTreeJoucentral);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "AccountingJournauxCentralForm";
            this.Text = "JournauxCentralForm";
            this.Load += new System.EventHandler(this.AccountingJournauxCentralForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.advTreeJoucentral)).EndInit();
            this.ResumeLayout(false);
        }
		#endregion
	}
}
