/*
 * Shows a read-only, groupable grid of history rows for either a reference or a series, and lets
 * the user open the document behind a row, re-filter the query, refresh it and print it. The
 * constructor binds the supplied table, builds the columns from the row data and form type, and
 * adds a filter entry to the grid's context menu. Filtering and refreshing both go through
 * LoadHistoryData, which wraps the stored SQL and hands the new table to the grid. Printing and
 * closing may send script commands through Globals.TunnelInstance, sharing the cursorName field
 * between them. An optional customizer object is probed at load, column creation, printing,
 * closing and query time, and each hook runs only if the object implements that interface.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using MercatorApi;
using RennoRio.GridPro;
using RennoRio.ICustomizers;
using RennoRio.Interfaces;
using RennoRio.Forms.Hist.HistDialogs;
using RennoRio.Reporting;
using Dialogs2;

namespace RennoRio.Forms.Hist
{
    public class HistSerRefForm : _BaseClasses.BaseForm, IPrintableForm, IUniqueGridContent, INextPrevProvider, IRefreshContent, ICreateColumns, IStandardPrintableForm
    {
        #region variables privées

        /// <summary>
        /// Name of the tunnel-side cursor holding a copy of the grid data. It stays empty until
        /// CopyTabVfpIfNecessary creates one, and is reset to empty if that fails. While it is
        /// non-empty, closing the form sends a command to close the dialog bound to it.
        /// </summary>
        internal string cursorName = "";
        internal HistSerRefFormTypes FormType;
        /// <summary>
        /// Saved text of the filter dialog's controls. It is applied to each new filter dialog, and
        /// replaced only when a new query result is accepted by the grid.
        /// </summary>
        string DialogConfig = "";
        /// <summary>
        /// Last committed query text, rerun unchanged by RefreshContent.
        /// </summary>
        private string _ReqSql = "";
        /// <summary>
        /// Optional hook object. Every use tests it against a specific interface, so it may
        /// implement any subset of them or none.
        /// </summary>
        private object _Customizer;
        /// <summary>
        /// Set once in the constructor to a fresh Api.GetGuid value, and passed along when a row's
        /// document is opened.
        /// </summary>
        private string UniqueId_ = "";
        private StandardPrintableFormEnum StandardPrintableFormType_;
        private IContainer components;
        public DataGridViewXPro dataGridView;
        #endregion

        public string UniqueId
        {
            get { return UniqueId_; }

        }

        /// <summary>
        /// Casts the grid's DataSource to a DataTable and returns the DataSet that owns it. This is
        /// null when the table is not part of a DataSet.
        /// </summary>
        public DataSet DataSourceForReport
        {
            get
            {
                if (dataGridView != null)
                {
                    DataTable DtTmp = ((DataTable)dataGridView.DataSource);
                    return DtTmp.DataSet;
                }
                return null;
            }
        }


        public Dictionary<string, object> ParametersForReport => null;

        public StandardPrintableFormEnum StandardPrintableFormType => StandardPrintableFormType_;

        #region constructeurs

        public HistSerRefForm(DataTable dt, HistSerRefFormTypes type, string dialogConfig, object customizer, string reqSql)
            : base("History" + type) //historique de serie/ref
        {
            _ReqSql = reqSql;
            FormType = type;
            UniqueId_ = Api.GetGuid();
            DialogConfig = dialogConfig;
            _Customizer = customizer;
            InitializeComponent();
            // AllowRupture is switched back on here after InitializeComponent turned it off, and
            // AutoGenerateColumns is disabled so that only the columns built by CreateColumns
            // appear.
            dataGridView.AutoGenerateColumns = false;
            dataGridView.AllowRupture = true;
            dataGridView.DataSource = dt;
            this.CreateColumns();

            // Grid preferences are stored under the same key as the title, so reference and series
            // histories keep separate column layouts, which are saved on close.
            dataGridView.PrefUserName = "History" + FormType.ToString();

            ToolStripMenuItem TmpMnu = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, "Request Filters", "Filtres de la recherche", "Dialog aktiv"));
            TmpMnu.Click += MnuDialogClick;

            // Inserting at the index of PrintToExcelMenuItem places the filter entry just before
            // it in the context menu.
            dataGridView.ContextMenuStripGrid.Items.Insert(_Divers.FindMenuItemIndex(dataGridView.ContextMenuStripGrid, "PrintToExcelMenuItem"), TmpMnu);

            // Picks the standard report type used by IStandardPrintableForm. An enum value other
            // than Ref or Ser leaves the field at its default.
            switch (type)
            {
                case HistSerRefFormTypes.Ref:
                    StandardPrintableFormType_ = StandardPrintableFormEnum.HistoryR;
                    break;
                case HistSerRefFormTypes.Ser:
                    StandardPrintableFormType_ = StandardPrintableFormEnum.HistoryS;
                    break;
            }

        }
        #endregion

        /// <summary>
        /// Runs the customizer's load hook only if it implements IFormLoadCustomizer.
        /// </summary>
        private void HistSerRefForm_Load(object sender, EventArgs e)
        {
            if (_Customizer != null)
            {
                if (_Customizer is IFormLoadCustomizer)
                {
                    IFormLoadCustomizer cust = (IFormLoadCustomizer)_Customizer;
                    cust.FormLoadCustomize(this);
                }
            }
        }

        #region implémentation de IRefreshContent
        /// <summary>
        /// Builds every grid column by hand. The rupturable text columns are the ones the grid can
        /// group on, and the hidden columns carry the values that BtnDblClick and printing read
        /// back. Reading Rows[0] requires the bound table to have at least one row and a Criteria
        /// column.
        /// </summary>
        public void CreateColumns()
        {
            DataTable dt2 = (DataTable)dataGridView.DataSource;

            // The header of the Lab column follows the Criteria value of the first row only: "GR"
            // and "LI" each get their own label, and any other value gets the date-range label.
            if (dt2.Rows[0]["Criteria"].ToString() == "GR")
            {
                dataGridView.Columns.Add(new RupturableDataGridViewTextBoxColumn("Lab", _Divers.Iif_langue(Globals.Langue, "Éch", "", "Otper")));
            }
            else if (dt2.Rows[0]["Criteria"].ToString() == "LI")
            {
                dataGridView.Columns.Add(new RupturableDataGridViewTextBoxColumn("Lab", _Divers.Iif_langue(Globals.Langue, "Art.No.", "", "Art.No")));
            }
            else
            {
                dataGridView.Columns.Add(new RupturableDataGridViewTextBoxColumn("Lab", _Divers.Iif_langue(Globals.Langue, "Depuis le/du", "", "Aus /der")));
            }
            {
                dataGridView.Columns["Lab"].Width = 132;
                dataGridView.Columns["Lab"].DataPropertyName = "Lab";
            }
            dataGridView.Columns.Add(new RupturableDataGridViewTextBoxColumn("Date", _Divers.Iif_langue(Globals.Langue, "Date", "Date", "Date")));
            {
                dataGridView.Columns["Date"].Width = 75;
                dataGridView.Columns["Date"].DataPropertyName = "Date";
            }

            dataGridView.Columns.Add(new RupturableDataGridViewTextBoxColumn("Level1", _Divers.Iif_langue(Globals.Langue, "Niveau 1", "", "Niveau 1")));
            {
                dataGridView.Columns["Level1"].Width = 75;
                dataGridView.Columns["Level1"].DataPropertyName = "Level1";
            }

            // Level2 is added as a plain text column, not a rupturable one, and is right-aligned
            // because BtnDblClick converts it to a number.
            dataGridView.Columns.Add("Level2", _Divers.Iif_langue(Globals.Langue, "Niveau 2", "Niveau 2", "Niveau 2"));
            {
                dataGridView.Columns["Level2"].Width = 75;
                dataGridView.Columns["Level2"].DataPropertyName = "Level2";
                dataGridView.Columns["Level2"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            }

            dataGridView.Columns.Add("ChargeRefQte", _Divers.Iif_langue(Globals.Langue, "Qté", "", "Qté"));
            {
                dataGridView.Columns["ChargeRefQte"].Width = 68;
                dataGridView.Columns["ChargeRefQte"].DataPropertyName = "ChargeRefQte";
                // With DateMdyFlag set, quantities show two decimals ("N2"); otherwise they are
                // rounded to whole numbers ("N0"). LoadHistoryData uses the same flag to choose
                // its quantity filter.
                dataGridView.Columns["ChargeRefQte"].DefaultCellStyle.Format = Api.Iif(Globals.DateMdyFlag, "N2", "N0");
            }

            // Reference histories show a customer column bound to NumSer, while series histories
            // show a Design text column instead.
            if (FormType == HistSerRefFormTypes.Ref)
            {
                dataGridView.Columns.Add(new RupturableDataGridViewTextBoxColumn("NumSer", _Divers.Iif_langue(Globals.Langue, "Client", "Client", "Deb")));
                {
                    dataGridView.Columns["NumSer"].Width = 150;
                    dataGridView.Columns["NumSer"].DataPropertyName = "NumSer";
                }
            }
            else
            {
                dataGridView.Columns.Add("Design", _Divers.Iif_langue(Globals.Langue, "Libellé", "", "Text"));
                {
                    dataGridView.Columns["Design"].Width = 150;
                    dataGridView.Columns["Design"].DataPropertyName = "Design";
                }
            }

            // "une colonne pour afficher le bouton ..." 
            DataGridViewHidableButtonXColumn btn = new DataGridViewHidableButtonXColumn();
            btn.Name = "Button1";
            btn.Image = Resources2._catch;

            int btncol = dataGridView.Columns.Add(btn);
            dataGridView.Columns["Button1"].Width = 34;
            dataGridView.Columns["Button1"].HeaderText = "";

            // Pressing Enter on this column acts like a click, which reaches BtnDblClick through
            // CellSuperClick.
            dataGridView.ColumnWhereEnterSimulatesClick = btn;

            //pour le dbl-clic
            dataGridView.Columns.Add("CodeLigne", "");
            dataGridView.Columns["CodeLigne"].DataPropertyName = "CodeLigne";
            dataGridView.Columns["CodeLigne"].Visible = false;

            // NumSerRef exists only for series histories. BtnDblClick reads it only in the Ser
            // branch, so the Ref branch never asks for the missing column.
            if (FormType == HistSerRefFormTypes.Ser) //le num_ser_ref
            {
                dataGridView.Columns.Add("NumSerRef", "");
                dataGridView.Columns["NumSerRef"].DataPropertyName = "NumSerRef";
                dataGridView.Columns["NumSerRef"].Visible = false;
            }

            dataGridView.Columns.Add("Criteria", "");
            dataGridView.Columns["Criteria"].DataPropertyName = "Criteria";
            dataGridView.Columns["Criteria"].Visible = false;

            dataGridView.Columns.Add("ChargeRefQuery", "");
            dataGridView.Columns["ChargeRefQuery"].DataPropertyName = "ChargeRefQuery";
            dataGridView.Columns["ChargeRefQuery"].Visible = false;

            // The standard column set is finished before the customizer runs, so FormGridCustomize
            // sees and can change every column.
            dataGridView.OnStandardColumnsCreated();
            if (_Customizer != null)
            {
                if (_Customizer is IFormGridCustomizer)
                {
                    IFormGridCustomizer cust = (IFormGridCustomizer)_Customizer;
                    cust.FormGridCustomize(this);
                }
            }

            if (FormType == HistSerRefFormTypes.Ref)
            {
                this.Text = _Divers.Iif_langue(Globals.Langue, "Historique de Référence", "Historie von Artikelnummer", "Historique de Référence");
            }
            else
            {
                this.Text = _Divers.Iif_langue(Globals.Langue, "Historique de Serie", "Historie von Text", "Historique de Serie");
            }
        }
        /// <summary>
        /// Index -1 stands for the header row or header column, so those clicks are ignored. Only
        /// the Button1 column opens a document.
        /// </summary>
        private void dataGridView_CellSuperClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0)
            {
                if (e.ColumnIndex >= 0)
                {
                    if (dataGridView.Columns[e.ColumnIndex].Name == "Button1")
                    {
                        BtnDblClick(e.RowIndex);
                    }

                }
            }
        }
        /// <summary>
        /// Opens the document behind row rw. Rows whose CodeLigne is DBNull do nothing. With the
        /// "Fidel" module the document opens through ShowBillingExisting; otherwise a ShowDossier
        /// command is sent through the tunnel, and nothing happens when no tunnel exists.
        /// </summary>
        private void BtnDblClick(int rw)
        {
            if (rw >= 0)
            {
                if (rw < dataGridView.Rows.Count)
                {
                    if (dataGridView.Rows[rw].Cells["CodeLigne"].Value != DBNull.Value)
                    {
                        if (_Divers.IsModuleSelnora("Fidel"))
                        {
                            if (FormType == HistSerRefFormTypes.Ser)
                            {
                                // Level1 loses the grid's rupture marker and is padded to five
                                // characters, e.g. "AB" becomes "AB   ". Level2 must convert to
                                // Int64 and ChargeRefQuery to Int32, or Convert throws.
                                Globals.MainInstance.ShowBillingExisting(dataGridView.Rows[rw].Cells["Criteria"].Value.ToString(),
                                    Convert.ToInt32(dataGridView.Rows[rw].Cells["ChargeRefQuery"].Value),
                                    dataGridView.Rows[rw].Cells["CodeLigne"].Value.ToString(),
                                    dataGridView.Rows[rw].Cells["Level1"].Value.ToString().Replace(DataGridViewXPro.RuptureChar, "").PadRight(5),
                                    Convert.ToInt64(dataGridView.Rows[rw].Cells["Level2"].Value),
                                    dataGridView.Rows[rw].Cells["NumSerRef"].Value.ToString(), this.UniqueId);
                            }
                            else
                            {
                                // Reference rows have no NumSerRef column, so an empty string is
                                // passed in its place.
                                Globals.MainInstance.ShowBillingExisting(dataGridView.Rows[rw].Cells["Criteria"].Value.ToString(),
                                    Convert.ToInt32(dataGridView.Rows[rw].Cells["ChargeRefQuery"].Value),
                                    dataGridView.Rows[rw].Cells["CodeLigne"].Value.ToString(),
                                    dataGridView.Rows[rw].Cells["Level1"].Value.ToString().Replace(DataGridViewXPro.RuptureChar, "").PadRight(5),
                                    Convert.ToInt64(dataGridView.Rows[rw].Cells["Level2"].Value), "",
                                     this.UniqueId);
                            }
                        }
                        else
                        {
                            if (Globals.TunnelInstance != null)
                            {
                                // The resulting command looks like ShowDossier("<CodeLigne padded
                                // to 10>", "<Level1 padded to 5>", <Level2>, "<UniqueId>"). Level2
                                // is inserted without quotes, so it is passed as a number.
                                string CmdString = string.Format("ShowDossier(\"{0}\", \"{1}\", {2}, \"{3}\")\n",
                                     dataGridView.Rows[rw].Cells["CodeLigne"].Value.ToString().PadRight(10),
                                     dataGridView.Rows[rw].Cells["Level1"].Value.ToString().Replace(DataGridViewXPro.RuptureChar, "").PadRight(5),
                                     dataGridView.Rows[rw].Cells["Level2"].Value,
                                     this.UniqueId);
                                _Divers.DoCmdWithOpenVfpForm(CmdString);
                            }
                        }
                    }
                }
            }
        }
        private void HistSerRefForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Saves the column layout under the PrefUserName set in the constructor.
            dataGridView.SaveColumnLayout();

            if (Globals.TunnelInstance != null)
            {
                // A cursor exists only if printing created one. The script closes the BDialG
                // dialog for that cursor, but only when libel_ref is a character or memo variable
                // and BDialG is in use.
                if (cursorName != "")
                {
                    string CmdStr = "";
                    CmdStr += "if inlist(varType(\"libel_ref\"),\"C\",\"M\") \n";
                    CmdStr += "  if used(\"BDialG\")\n";
                    CmdStr += "    CloseDialog(\"BDialG\",\"BDialG\",_screen.ActiveForm.Left,_screen.ActiveForm.Top, \"{0}\") \n";
                    CmdStr += "  endif \n";
                    CmdStr += "endif \n";
                    Globals.TunnelInstance.DoCmd(string.Format(CmdStr, cursorName));
                }
            }

            if (_Customizer != null)
            {
                if (_Customizer is IFormClosedCustomizer)
                {
                    IFormClosedCustomizer cust = (IFormClosedCustomizer)_Customizer;
                    cust.FormClosedCustomize(this);
                }
            }

        }

        /// <summary>
        /// Makes sure a tunnel cursor holds the current grid data, copying it only when no cursor
        /// has been named or the named cursor is no longer in use. It returns false only when the
        /// copy cannot be created. Callers must ensure Globals.TunnelInstance is not null, because
        /// it is used without a check.
        /// </summary>
        private bool CopyTabVfpIfNecessary()
        {
            if (cursorName == "" || !Globals.TunnelInstance.EvalBool("used([" + cursorName + "])"))
            {
                // The copy is edited, so the rows shown in the grid keep their rupture markers and
                // grouping rows.
                DataTable DtTmp = ((DataTable)dataGridView.DataSource).Copy();


                if (dataGridView.ActiveRupture != null)
                {
                    List<DataRow> drs = new List<DataRow>();
                    foreach (DataRow dr in DtTmp.Rows)
                    {
                        // While a grouping is active, rows whose Button bitmap has a Tag other
                        // than "dissolver" are collected for removal. Every other row has the
                        // rupture marker stripped from the grouped column.
                        if (dr["Button"] != null && dr["Button"] != DBNull.Value)
                        {
                            if (((Bitmap)dr["Button"]).Tag != null)
                            {
                                if (((Bitmap)dr["Button"]).Tag.ToString() != "dissolver")
                                {
                                    drs.Add(dr);
                                    continue;
                                }
                            }
                        }
                        dr[dataGridView.ActiveRupture.DataPropertyName] = dr[dataGridView.ActiveRupture.DataPropertyName].ToString().Replace(DataGridViewXPro.RuptureChar, "");
                    }
                    // Rows are removed after the loop, because removing them while enumerating
                    // DtTmp.Rows would invalidate the enumerator.
                    foreach (DataRow dr in drs)
                    {
                        DtTmp.Rows.Remove(dr);
                    }
                }

                // The Button column holds bitmaps and is dropped before the table is sent to the
                // tunnel. The copy must contain this column, or Remove throws.
                DtTmp.Columns.Remove("Button");

                // The name is "RefHisto_" or "SerHisto_" followed by the lowercased Api.Ident
                // value.
                cursorName = Api.Iif(FormType == HistSerRefFormTypes.Ref, "RefHisto", "SerHisto") + "_" + Api.Ident().ToLower();
                if (!Globals.TunnelInstance.DataTableToNewCursor(DtTmp, cursorName))
                {
                    DtTmp.Dispose();
                    cursorName = "";
                    return false;
                }
                DtTmp.Dispose();

                // Moves the new cursor to its first record before the report reads it.
                Globals.TunnelInstance.DoCmd(string.Format("go top in {0}", cursorName), true);
                return true;
            }

            return true;
        }

        #endregion

        /// <summary>
        /// A customizer returning true from PrintPrevCustomize takes over printing entirely.
        /// Otherwise printing goes through the tunnel report when the "Fidel" module is off and a
        /// tunnel exists, or through the standard report when it is on. When neither applies,
        /// nothing prints.
        /// </summary>
        public void PrintPrev(PrintPrevEnum PrintMode)
        {
            if (_Customizer != null)
            {
                if (_Customizer is IPrintPrevCustomizer)
                {
                    IPrintPrevCustomizer cust = (IPrintPrevCustomizer)_Customizer;
                    if (cust.PrintPrevCustomize(this, PrintMode))
                    {
                        return;
                    }
                }
            }

            if (!_Divers.IsModuleSelnora("Fidel") && Globals.TunnelInstance != null)
            {
                // If the cursor cannot be created, printing stops without sending any command.
                if (!CopyTabVfpIfNecessary())
                {
                    return;
                }

                string CmdStr = "";
                CmdStr += "if inlist(varType(_screen.activeform),\"C\",\"M\") \n";
                CmdStr += "  if used(\"{0}\")"; CmdStr += "\n";
                CmdStr += "     goRapVentilHisto(\"{1}\",{2},\"{0}\",{3})"; CmdStr += "\n";
                CmdStr += "  else"; CmdStr += "\n";
                //on retourne un résultat meme si table pas ouverte
                CmdStr += "     goRapVentilHisto(\"{1}\",{2},\"\",{3})"; CmdStr += "\n";
                CmdStr += "  endif"; CmdStr += "\n";
                CmdStr += "endif";
                // {0} is "RefHisto" or "SerHisto", {1} the cursor name, {2} the numeric print
                // mode, and {3} -1 for series or -2 for references. The else branch passes an
                // empty cursor name so the report call still runs.
                Globals.TunnelInstance.DoCmd(string.Format(CmdStr,
                    Api.Iif(FormType == HistSerRefFormTypes.Ref, "RefHisto", "SerHisto"),
                    cursorName,
                    (int)PrintMode,
                    Api.Iif(FormType == HistSerRefFormTypes.Ser, "-1", "-2")));
                return;
            }

            if (_Divers.IsModuleSelnora("Fidel"))
            {
                ReportingStatic.RunStandardReportFromForm(this, PrintMode);
            }
        }


        /// <summary>
        /// Delegates record navigation to the grid, which steps through the given columns.
        /// </summary>
        public string NextPrev(NextPrevDir dir, string[] columnNames)
        {
            return dataGridView.NextPrev(dir, columnNames);
        }

        /// <summary>
        /// Reruns the last committed query without the customizer's string hook. The grid decides
        /// whether to accept the new table.
        /// </summary>
        public void RefreshContent()
        {
            DataTable dt = LoadHistoryData(FormType, ref _ReqSql, null);

            var refresh = dataGridView.UpdateContent(dt);
        }

        /// <summary>
        /// The dialog starts from the saved DialogConfig. On OK its WHERE clause is run through
        /// LoadHistoryData, which may rewrite it by reference. The new SQL and dialog text are kept
        /// only if the grid accepts the resulting table, so a rejected query leaves the earlier
        /// state in place.
        /// </summary>
        private void MnuDialogClick(object sender, EventArgs e)
        {
            using (RennoRio.Forms.Hist.HistDialogs.HistAskSerRef hist = new RennoRio.Forms.Hist.HistDialogs.HistAskSerRef(FormType, _Customizer))
            {
                HistDialogHelper.ApplyTagValues(hist, DialogConfig);
                hist.ShowDialog(Globals.iw);
                if (hist.DialogResult == DialogResult.OK)
                {
                    string reqsql = hist.WhereClause;
                    DataTable dt = LoadHistoryData(FormType, ref reqsql, _Customizer);
                    //(requete modifiée dans fonction en ref mais aussi si prog customisable)
                    if (dataGridView.UpdateContent(dt))
                    {
                        DialogConfig = HistDialogHelper.CollectText(hist);
                        _ReqSql = reqsql;
                    }
                }
            }
        }

        /// <summary>
        ///     Executes a history existing request and returns the results
        /// </summary>
        /// <returns>A datatable with the query results</returns>
        internal static DataTable LoadHistoryData(HistSerRefFormTypes histRefSer, ref string reqString, object knowCustomizer)
        {
            // A customizer implementing IStringUpdater may rewrite the query. The rewritten text
            // is written back through ref, so callers store the version that was actually run.
            if (knowCustomizer != null)
            {
                if (knowCustomizer is IStringUpdater)
                {
                    IStringUpdater strUpd = (IStringUpdater)knowCustomizer;
                    reqString = strUpd.StringUpdate(reqString);
                }
            }

            // The query becomes a derived table with a quantity filter: when DateMdyFlag is set,
            // any quantity above 0 is kept; otherwise only quantities of at least 1. Results are
            // sorted by the first column, descending.
            DataSet DsHist = MercatorApi.Api.Zselect(Globals.RepDataValue, " SELECT * FROM (" + reqString + ") as DialogRequest" + MercatorApi.Api.Iif(Globals.DateMdyFlag, " where chargerefqte > 0", " where chargerefqte >= 1 ") + " ORDER BY 1 DESC");
            if (DsHist == null)
            {
                return null;
            }

            //si resultat vide
            if (DsHist.Tables[0].Rows.Count == 0)
            {
                // An empty result shows a stop message and returns null, the same value returned
                // when the query itself gives no DataSet.
                Dialogs.Stop(Api.Iif_langue(Globals.Langue, 7));
                return null;
            }

            Api.TrimEndDataTable(DsHist.Tables[0]);

            return DsHist.Tables[0];
        }

        /// <summary>
        /// Disposes the designer container, which also owns the grid, before the base form cleans
        /// up.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets up the designer layout: a read-only grid docked to fill the form, with single
        /// full-row selection. It also wires CellSuperClick, Load and FormClosed to the handlers
        /// above.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            this.dataGridView = new DataGridViewXPro(this.components);
            ((ISupportInitialize)(this.dataGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGridView
            // 
            this.dataGridView.ReadOnly = true;
            this.dataGridView.AllowRupture = false;
            this.dataGridView.AllowUserToAddRows = false;
            this.dataGridView.AllowUserToDeleteRows = false;
            this.dataGridView.AllowUserToOrderColumns = true;
            this.dataGridView.BackgroundColor = Color.White;
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = SystemColors.Control;
            dataGridViewCellStyle1.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
            this.dataGridView.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = SystemColors.Window;
            dataGridViewCellStyle2.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = SystemColors.ControlText;
            dataGridViewCellStyle2.WrapMode = DataGridViewTriState.False;
            this.dataGridView.DefaultCellStyle = dataGridViewCellStyle2;
            this.dataGridView.Dock = DockStyle.Fill;
            this.dataGridView.GridColor = Color.FromArgb(208, 215, 229);
            this.dataGridView.Location = new Point(0, 0);
            this.dataGridView.MultiSelect = false;
            this.dataGridView.Name = "dataGridView";
            this.dataGridView.PrefUserName = null;
            this.dataGridView.ReadOnly = true;
            this.dataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView.Size = new Size(659, 516);
            this.dataGridView.TabIndex = 0;
            this.dataGridView.CellSuperClick += new CellSuperClickHandler(this.dataGridView_CellSuperClick);
            // 
            // HistSerRefForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(659, 516);
            this.Controls.Add(this.dataGridView);
            this.DoubleBuffered = true;
            this.Name = "HistSerRefForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "HistSerRefForm";
            this.Load += new EventHandler(this.HistSerRefForm_Load);
            this.FormClosed += new FormClosedEventHandler(this.HistSerRefForm_FormClosed);
            ((ISupportInitialize)(this.dataGridView)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
