using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Reflection;
using MercatorApi;
using RennoRio;
using RennoRio.GridPro;
using RennoRio._BaseClasses;
using MercatorController;
using RennoRio.Engine.Gescom;
using RennoRio.Forms.Accounting;
using RennoRio.Forms.Hist.HistDialogs;
using RennoRio.Interfaces;
using RennoRio.Reporting;
using RennoRio.ICustomizers;
using Dialogs2;

namespace RennoRio.Forms.Hist
{
    #region Class HistForm
    /// <summary>
    /// Represents the historic form
    /// </summary>
    public class HistForm : BaseForm, RennoRio.Interfaces.IPrintableForm, IUniqueGridContent, INextPrevProvider, RennoRio.GridPro.IRefreshContent, RennoRio.GridPro.ICreateColumns,
        RennoRio.Interfaces.IStandardPrintableForm, RennoRio.Interfaces.IExchangeEmit
    {
        #region Members and initialization
        /// <summary>
        /// Currency view selectors: res_miFormat_Click keeps exactly one of the three checked, and
        /// CreateColumns and dataGridView_CellFormatting read them to pick bound fields and
        /// formats. During the constructor's CreateColumns call they are still null, so the null
        /// checks make the first layout fall to the euro (_e) fields.
        /// </summary>
        private ToolStripMenuItem _miToEuro;
        private ToolStripMenuItem _miToFranc;
        private ToolStripMenuItem _miToEuroB;
        //this attribute is used to hold the SQL order which was used to retrieve the whole data table
        //used to be able to activate the refresh method later
        private string _reqSql;
        //cursor name corresponding to the last used filter
        internal string cursorName;
        /// <summary>
        /// Identifier from Api.GetGuid, exposed by UniqueId and passed along when a detail screen
        /// or detail command is opened for a row.
        /// </summary>
        private string _uniqueId;
        /// <summary>
        /// Serialized answers of the pre-questioning dialog; restored into the dialog before it
        /// opens and replaced only after a reload succeeds. A null value disables the menu item
        /// that opens the dialog.
        /// </summary>
        private string _dialogConfig;
        /// <summary>
        /// Optional customization object of any type; each hook tests it against one interface
        /// (IFormLoadCustomizer, IFormGridCustomizer, IPrintPrevCustomizer, IFormClosedCustomizer,
        /// IStringUpdater) and ignores it otherwise.
        /// </summary>
        private object _customizer;
        internal HistFormTypes formType;
        /// <summary>
        /// Format value of the first data row, set by CreateColumns; in the C branch, values 1 to 4
        /// select which account column, header texts and the CP detail button appear.
        /// </summary>
        internal int columnVariant;
        /// <summary>
        /// Passed to ReportingStatic.PrintBillingCore as its detailed flag when PrintVatRows prints
        /// rows one by one.
        /// </summary>
        internal bool isDetailed;
        /// <summary>
        /// True when the loaded table has a ViaNote column; set only in the non-C branch of
        /// CreateColumns and used to strike out numbers and to choose ShowBillingExistingWithOri
        /// over ShowBillingExisting.
        /// </summary>
        private bool _bHasEntryPiece;
        /// <summary>
        /// Format string given to amount cells while the base-euro view is selected.
        /// </summary>
        private string _moneyFormat;
        /// <summary>
        /// Report kind set by the constructor for V, A, P and C and returned by
        /// StandardPrintableFormType; any other type keeps the enum's default value.
        /// </summary>
        private StandardPrintableFormEnum TypeReport;
        private IContainer components;
        public DataGridViewXPro dataGridView;
        /// <summary>
        /// Creates an instance from the passed dataset
        /// </summary>
        /// <param name="dt">The source datatable</param>
        /// <param name="type">The form type</param>
        /// <param name="dialogConfig">The dialog configuration to use to retrieve the question settings</param>
        public HistForm(DataTable dt, HistFormTypes type, string dialogConfig, object customizer, String reqSql)
            : base("Historique " + type)
         {
            // Kept so RefreshContent and RefreshContentAndMaintainRecord can rerun the same query
            // and ExchangeEmit can reuse it for type C.
            _reqSql = reqSql;
            formType = type;
            _uniqueId = MercatorApi.Api.GetGuid();
            _dialogConfig = dialogConfig;
            _customizer = customizer;
            // Creates dataGridView and its event wiring; every line below uses the grid, so this
            // call has to come first.
            InitializeComponent();

            //create columns
            dataGridView.AutoGenerateColumns = false;
            dataGridView.AllowRupture = true;
            // The table must be bound before CreateColumns, which reads it back from DataSource
            // and takes Format from dt.Rows[0]; a table with no rows would fail there.
            dataGridView.DataSource = dt;
            CreateColumns();
            // Distinct per combination: type, for C the first row's Format, and a suffix when the
            // data carries RefTier. For example type V with a RefTier column gives "Historique V -
            // Tri Par Compte".
            dataGridView.PrefUserName = "Historique " + formType.ToString() + (formType == HistFormTypes.C ? dt.Rows[0]["Format"].ToString() : "") + (dt.Columns.Contains("RefTier") ? " - Tri Par Compte" : "");
            //add customized menus
            ToolStripMenuItem tm = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, "Pré-Questionnement", "Ask List", "Zweifelhaft"));
            tm.Click += tm_assist_Click;
            tm.Enabled = dialogConfig != null;
            // The new item is inserted at the index of an existing menu item located by its text,
            // which places it just before that item.
            int insertPos = _Divers.FindMenuItemIndex(dataGridView.ContextMenuStripGrid, StringPool.GetString(714273));
            dataGridView.ContextMenuStripGrid.Items.Insert(insertPos, tm);
            dataGridView.ContextMenuStripGrid.Items.Add(new ToolStripSeparator());
            _miToEuro = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1671334), "Euro", "Euro"));
            _miToEuro.Name = "_miToEuro";
            _miToEuro.Checked = true;
            _miToEuro.Click += res_miFormat_Click;
            int index = dataGridView.ContextMenuStripGrid.Items.Add(_miToEuro);
            _miToFranc = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1232309), "Franc", StringPool.GetString(1232361)));
            _miToFranc.Name = "_miToFranc";
            _miToFranc.Click += res_miFormat_Click;
            int index_1 = dataGridView.ContextMenuStripGrid.Items.Add(_miToFranc);
            _miToEuroB = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1232390), "Euro de base", "Euro base"));
            _miToEuroB.Name = "_miToEuroB";
            _miToEuroB.Click += res_miFormat_Click;
            int index_2 = dataGridView.ContextMenuStripGrid.Items.Add(_miToEuroB);
            // The exchange emit entry appears for C when one module check passes and for V or A
            // when another passes; P never gets it.
            if ((type == HistFormTypes.C && _Divers.IsModuleSelnora(StringPool.GetString(60805))) ||
                ((type == HistFormTypes.V || type == HistFormTypes.A) && _Divers.IsModuleSelnora(StringPool.GetString(811452))))
            {
                tm = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, "Ecritures comptables d´échange...", "Exchange emit", "Emit Exchange"));
                tm.Click += new EventHandler(bt_EMIT_Click);
                int index_3 = dataGridView.ContextMenuStripGrid.Items.Add(new ToolStripSeparator());
                int index_4 = dataGridView.ContextMenuStripGrid.Items.Add(tm);
            }
            //icon
            if (type == HistFormTypes.V)
            {
                TypeReport = StandardPrintableFormEnum.HistoryV;
                this.Icon = new Icon(Assembly.GetExecutingAssembly().GetManifestResourceStream(MethodInfo.GetCurrentMethod().DeclaringType, "History_V.ico"));
            }
            else if (type == HistFormTypes.A)
            {
                TypeReport = StandardPrintableFormEnum.HistoryA;
                this.Icon = new Icon(Assembly.GetExecutingAssembly().GetManifestResourceStream(MethodInfo.GetCurrentMethod().DeclaringType, "History_A.ico"));
            }
            else if (type == HistFormTypes.P)
            {
                TypeReport = StandardPrintableFormEnum.HistoryP;
                this.Icon = new Icon(Assembly.GetExecutingAssembly().GetManifestResourceStream(MethodInfo.GetCurrentMethod().DeclaringType, "History_P.ico"));
            }
            else if (type == HistFormTypes.C)
            {
                TypeReport = StandardPrintableFormEnum.HistoryC;
                this.Icon = new Icon(Assembly.GetExecutingAssembly().GetManifestResourceStream(MethodInfo.GetCurrentMethod().DeclaringType, "History_C.ico"));
            }
            // Overrides the ShowIcon = false set in InitializeComponent, so the icon shows for
            // every type, including one that received no icon above.
            ShowIcon = true;
        }
        #endregion
        #region Public Properties
        /// <summary>
        /// The unique identifier of this form
        /// </summary>
        public string UniqueId
        {
            get
            {
                return _uniqueId;
            }
        }
        /// <summary>
        /// The data set used by the standard report
        /// </summary>
        public DataSet DataSourceForReport
        {
            get
            {
                // Returns the whole DataSet owning the bound table, so a report also sees the
                // second table whose CurFiltreLib CreateColumns uses in the title.
                if (dataGridView == null)
                {
                    return null;
                }
                return ((DataTable)dataGridView.DataSource).DataSet;
            }
        }
        /// <summary>
        /// The parameters used by the standard report
        /// </summary>
        public Dictionary<string, object> ParametersForReport
        {
            get
            {
                // The standard report gets no extra parameters from this form.
                return null;
            }
        }
        /// <summary>
        /// The type of standard report
        /// </summary>
        public StandardPrintableFormEnum StandardPrintableFormType
        {
            get
            {
                return TypeReport;
            }
        }
        #endregion
        #region Private and Protected Events
        private void _FrmHist_Load(object sender, EventArgs e)
        {
            // Lets the customizer adjust the form once it loads, after the constructor has built
            // columns and menus.
            if (_customizer != null)
            {
                if (_customizer is IFormLoadCustomizer)
                {
                    IFormLoadCustomizer fc = (IFormLoadCustomizer)_customizer;
                    fc.FormLoadCustomize(this);
                }
            }
        }
        /// <summary>
        /// Used to customize or add columns to the <c>DataGridView</c>
        /// </summary>
        public void CreateColumns()
        {
            // Builds every grid column by name; the click, formatting, printing and emit code look
            // up cells by these names, so NumFac, NomTier, Format, Dec, Signe and, outside C,
            // LabFisc and the document type column must be created here. Called from the
            // constructor after the table is bound.
            DataTable dt = (DataTable)dataGridView.DataSource;
            // Names of the two decimal-count columns LoadData_DoWork adds, fetched with the same
            // pool keys so the bindings here match the fields it creates.
            string decDev1 = StringPool.GetString(1667257);
            string decDev2 = StringPool.GetString(1667276);
            if (formType != HistFormTypes.C)
            {
                // Format of the first row fixes the layout for all rows; Convert.ToInt32 throws if
                // that cell is DBNull.
                columnVariant = Convert.ToInt32(dt.Rows[0]["Format"]);
                //create a sign
                DataGridViewImageColumn dIm2 = new DataGridViewImageColumn();
                dIm2.Name = "Pict";
                dataGridView.Columns.Add(dIm2);
                dataGridView.Columns["Pict"].Width = 18;
                dataGridView.Columns["Pict"].HeaderText = "";
                dataGridView.Columns["Pict"].SortMode = DataGridViewColumnSortMode.NotSortable;

                // Sales lists show the third-party account as NumTiers, purchases and credit notes
                // show NumFour; only P relabels that header as a supplier reference.
                if (formType == HistFormTypes.V)
                {
                    DataGridViewTextBoxColumn dsNumB = new RupturableDataGridViewTextBoxColumn("NumTiers", _Divers.Iif_langue(Globals.Langue, "NumTiers", "AccountTier", "TierZahlNr"));
                    dataGridView.Columns.Add(dsNumB);
                    dataGridView.Columns["NumTiers"].Width = 132;
                    dataGridView.Columns["NumTiers"].DataPropertyName = "NumTiers";
                }
                else if (formType == HistFormTypes.P || formType == HistFormTypes.A)
                {

                    DataGridViewTextBoxColumn dsNum = new RupturableDataGridViewTextBoxColumn("NumFour", _Divers.Iif_langue(Globals.Langue, "NumFour", "AccountSupplier", "LieferNr"));
                    dataGridView.Columns.Add(dsNum);
                    dataGridView.Columns["NumFour"].Width = 132;
                    dataGridView.Columns["NumFour"].DataPropertyName = "NumFour";
                    if (formType == HistFormTypes.P)
                        dataGridView.Columns["NumFour"].HeaderText = _Divers.Iif_langue(Globals.Langue, "N° Fournisseur", "Supplier ref", "Lieferantenref");
                }
                // When the query sorted by account it returns RefTier, and a visible NomTier
                // column is added here, which later stops the hidden NomTier fallback from adding
                // a second one.
                if (dt.Columns.Contains("RefTier"))
                {
                    dataGridView.Columns.Add(new RupturableDataGridViewTextBoxColumn("RefTier", _Divers.Iif_langue(Globals.Langue, "Tier", "Tier", "Tier")));
                    dataGridView.Columns["RefTier"].Width = 75;
                    dataGridView.Columns["RefTier"].DataPropertyName = "RefTier";
                    dataGridView.Columns.Add(new RupturableDataGridViewTextBoxColumn("NomTier", _Divers.Iif_langue(Globals.Langue, "Nom", "Name", "Name")));
                    dataGridView.Columns["NomTier"].Width = 75;
                    dataGridView.Columns["NomTier"].DataPropertyName = "NomTier";
                }
                int index = dataGridView.Columns.Add("NumFac", _Divers.Iif_langue(Globals.Langue, "Pièce", "Pièce", "Blatt"));
                dataGridView.Columns["NumFac"].Width = 75;
                dataGridView.Columns["NumFac"].DataPropertyName = "NumFac";
                dataGridView.Columns["NumFac"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                index = dataGridView.Columns.Add("DatFac", _Divers.Iif_langue(Globals.Langue, "Date", "Date", "Date"));
                dataGridView.Columns["DatFac"].Width = 68;
                dataGridView.Columns["DatFac"].DataPropertyName = "DatFac";
                // Date display follows Globals.DateMdyFlag: true gives day/month/year with
                // slashes, false the same order with dots.
                dataGridView.Columns["DatFac"].DefaultCellStyle.Format = MercatorApi.Api.Iif(Globals.DateMdyFlag, "dd/MM/yyyy", "dd.MM.yyyy");
                dataGridView.Columns.Add(new RupturableDataGridViewTextBoxColumn("LabPiece", _Divers.Iif_langue(Globals.Langue, "Libellé pièce", "Libellé pièce", "Document label")));
                dataGridView.Columns["LabPiece"].Width = 149;
                dataGridView.Columns["LabPiece"].DataPropertyName = "LabPiece";
                // Amount columns bind to the field set of the selected view: franc gives MtFac0_f,
                // base euro gives MtFac0B, otherwise MtFac0_e. At construction both selectors are
                // null, so the euro branch applies.
                index = dataGridView.Columns.Add("MtFac0", _Divers.Iif_langue(Globals.Langue, "Montant H.T", "Amount", "Amount"));
                dataGridView.Columns["MtFac0"].Width = 73;
                if (_miToFranc != null && _miToFranc.Checked)
                {
                    dataGridView.Columns["MtFac0"].DataPropertyName = "MtFac0_f";
                }
                else if (_miToEuroB != null && _miToEuroB.Checked)
                {
                    dataGridView.Columns["MtFac0"].DataPropertyName = "MtFac0B";
                }
                else
                {
                    dataGridView.Columns["MtFac0"].DataPropertyName = "MtFac0_e";
                }
                dataGridView.Columns["MtFac0"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                index = dataGridView.Columns.Add("MtFac", _Divers.Iif_langue(Globals.Langue, "Montant T.T.C", "Amount", "Amount"));
                dataGridView.Columns["MtFac"].Width = 73;
                if (_miToFranc != null && _miToFranc.Checked)
                {
                    dataGridView.Columns["MtFac"].DataPropertyName = "MtFac_f";
                }
                else if (_miToEuroB != null && _miToEuroB.Checked)
                {
                    dataGridView.Columns["MtFac"].DataPropertyName = "MtFacB";
                }
                else
                {
                    dataGridView.Columns["MtFac"].DataPropertyName = "MtFac_e";
                }
                dataGridView.Columns["MtFac"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                // Narrow column showing the currency sign; like the amounts it binds to Signe,
                // SigneDev1 or SigneDev2 depending on the selected view.
                index = dataGridView.Columns.Add("Signe", "");
                dataGridView.Columns["Signe"].Width = 32;
                if (_miToFranc != null && _miToFranc.Checked)
                {
                    dataGridView.Columns["Signe"].DataPropertyName = "SigneDev1";
                }
                else if (_miToEuroB != null && _miToEuroB.Checked)
                {
                    dataGridView.Columns["Signe"].DataPropertyName = "SigneDev2";
                }
                else
                {
                    dataGridView.Columns["Signe"].DataPropertyName = "Signe";
                }
                // Detail button column; making it ColumnWhereEnterSimulatesClick lets Enter on a
                // row open the same detail as a click, handled by dataGridView_CellSuperClick and
                // bt_detail.
                DataGridViewHidableButtonXColumn btDetail = new DataGridViewHidableButtonXColumn();
                btDetail.Name = "BtDetail";
                btDetail.Image = (Image)Resources2._catch;
                int index_1 = dataGridView.Columns.Add(btDetail);
                dataGridView.Columns["BtDetail"].Width = 34;
                dataGridView.Columns["BtDetail"].HeaderText = "";
                dataGridView.ColumnWhereEnterSimulatesClick = btDetail;
                // do not display
                //
                int index_2 = dataGridView.Columns.Add("FormatEd", "");
                dataGridView.Columns["FormatEd"].DataPropertyName = "FormatEd";
                dataGridView.Columns["FormatEd"].Visible = false;
                int index_3 = dataGridView.Columns.Add("REV", "");
                dataGridView.Columns["REV"].DataPropertyName = "REV";
                dataGridView.Columns["REV"].Visible = false;
                // Hidden decimal count for the row's currency, bound to the decimal field matching
                // the selected view; dataGridView_CellFormatting and the rupture sums read it.
                int index_4 = dataGridView.Columns.Add("Dec", "");
                if (_miToFranc != null && _miToFranc.Checked)
                {
                    dataGridView.Columns["Dec"].DataPropertyName = decDev1;
                }
                else if (_miToEuroB != null && _miToEuroB.Checked)
                {
                    dataGridView.Columns["Dec"].DataPropertyName = decDev2;
                }
                else
                {
                    dataGridView.Columns["Dec"].DataPropertyName = "Dec";
                }
                dataGridView.Columns["Dec"].Visible = false;
                int index_5 = dataGridView.Columns.Add("LabFisc", "");
                dataGridView.Columns["LabFisc"].DataPropertyName = "LabFisc";
                dataGridView.Columns["LabFisc"].Visible = false;
                // bt_detail, PrintVatRows and ExchangeEmit read Cells["NomTier"], so a hidden
                // column is added when the RefTier branch did not already create a visible one.
                if (!dataGridView.Columns.Contains("NomTier"))
                {
                    int index_6 = dataGridView.Columns.Add("NomTier", "");
                    dataGridView.Columns["NomTier"].DataPropertyName = "NomTier";
                    dataGridView.Columns["NomTier"].Visible = false;
                }
                int index_7 = dataGridView.Columns.Add("Format", "");
                dataGridView.Columns["Format"].DataPropertyName = "Format";
                dataGridView.Columns["Format"].Visible = false;
                // Grouped totals: each rupture group sums MtFac0 and MtFac, with the Signe and Dec
                // columns passed along with each amount column.
                dataGridView.RuptureCalculationColumnsList = new List<DataGridViewColumnForRuptureCalculation>();
                dataGridView.RuptureCalculationColumnsList.Add(new DataGridViewColumnForRuptureCalculation(dataGridView.Columns["MtFac0"], RuptureCalculations.Sum, dataGridView.Columns["Signe"], dataGridView.Columns["Dec"]));
                dataGridView.RuptureCalculationColumnsList.Add(new DataGridViewColumnForRuptureCalculation(dataGridView.Columns["MtFac"], RuptureCalculations.Sum, dataGridView.Columns["Signe"], dataGridView.Columns["Dec"]));
                int index_8 = dataGridView.Columns.Add("BDocExists", "");
                dataGridView.Columns["BDocExists"].DataPropertyName = "BDocExists";
                dataGridView.Columns["BDocExists"].Visible = false;
                // Hidden document type column, filled by LoadData_DoWork with "F" for V and "R"
                // otherwise; PrintVatRows and ExchangeEmit map it to Sale or Purchase.
                string docTypeColumn = StringPool.GetString(1667295);
                int index_9 = dataGridView.Columns.Add(docTypeColumn, "");
                dataGridView.Columns[docTypeColumn].DataPropertyName = docTypeColumn;
                dataGridView.Columns[docTypeColumn].Visible = false;
                //
                //add a column only if exists (some upgrade has to be done on the form to see it)
                if (dt.Columns.Contains("ViaNote"))
                {
                    int index_10 = dataGridView.Columns.Add("ViaNote", "");
                    dataGridView.Columns["ViaNote"].DataPropertyName = "ViaNote";
                    dataGridView.Columns["ViaNote"].Visible = false;
                    _bHasEntryPiece = true;
                }
                else
                {
                    _bHasEntryPiece = false;
                }
            }
            else //in the case of history C......
            {
                // Accounting layout; columnVariant again comes from the first row's Format and
                // steers the optional columns and headers below.
                columnVariant = Convert.ToInt32(dt.Rows[0]["Format"]);
                string journalColumn = StringPool.GetString(70151);
                string fiscLabel = StringPool.GetString(17453);
                DataGridViewTextBoxColumn dsCodJnl = new RupturableDataGridViewTextBoxColumn(journalColumn, _Divers.Iif_langue(Globals.Langue, "Journal", "Book", "Journal"));
                int index = dataGridView.Columns.Add(dsCodJnl);
                dataGridView.Columns[journalColumn].Width = 90;
                dataGridView.Columns[journalColumn].DataPropertyName = journalColumn;
                // Variant 1 shows the account as NumTiers and variant 2 as NumFour, both bound to
                // the same field named by fiscLabel; variants 3 and 4 show no account column.
                if (columnVariant == 1)
                {
                    dataGridView.Columns.Add(new RupturableDataGridViewTextBoxColumn("NumTiers", _Divers.Iif_langue(Globals.Langue, "NumTiers", "AccountTier", "TierZahlNr")));
                    dataGridView.Columns["NumTiers"].Width = 132;
                    dataGridView.Columns["NumTiers"].DataPropertyName = fiscLabel;
                }
                else if (columnVariant == 2)
                {
                    DataGridViewTextBoxColumn dsCodeFisc = new RupturableDataGridViewTextBoxColumn("NumFour", _Divers.Iif_langue(Globals.Langue, "NumFour", "AccountSupplier", "LieferNr"));
                    int index_1 = dataGridView.Columns.Add(dsCodeFisc);
                    dataGridView.Columns["NumFour"].Width = 132;
                    dataGridView.Columns["NumFour"].DataPropertyName = fiscLabel;
                }
                // When the data has RefPiece, the NomTier field is shown under an external
                // reference header instead of staying hidden.
                if (dt.Columns.Contains("RefPiece"))
                {
                    DataGridViewTextBoxColumn dsRefExt = new RupturableDataGridViewTextBoxColumn("NomTier", _Divers.Iif_langue(Globals.Langue, "Ref. externe", "Ext. Ref.", "Ext. Ref."));
                    int index_2 = dataGridView.Columns.Add(dsRefExt);
                    dataGridView.Columns["NomTier"].Width = 64;
                    dataGridView.Columns["NomTier"].DataPropertyName = "NomTier";
                }
                int index_3 = dataGridView.Columns.Add("NumFac", _Divers.Iif_langue(Globals.Langue, "Pièce", "Pièce", "Blatt"));
                dataGridView.Columns["NumFac"].Width = 75;
                dataGridView.Columns["NumFac"].DataPropertyName = "NumFac";
                dataGridView.Columns["NumFac"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                int index_4 = dataGridView.Columns.Add("DatFac", _Divers.Iif_langue(Globals.Langue, "Date", "Date", "Date"));
                dataGridView.Columns["DatFac"].Width = 68;
                dataGridView.Columns["DatFac"].DataPropertyName = "DatFac";
                dataGridView.Columns["DatFac"].DefaultCellStyle.Format = MercatorApi.Api.Iif(Globals.DateMdyFlag, "dd/MM/yyyy", "dd.MM.yyyy");
                dataGridView.Columns.Add(new RupturableDataGridViewTextBoxColumn("LabPiece",
                    _Divers.Iif_langue(Globals.Langue, "Libellé pièce", "Libellé pièce", "Document label")));
                dataGridView.Columns["LabPiece"].Width = 149;
                dataGridView.Columns["LabPiece"].DataPropertyName = "LabPiece";
                int index_5 = dataGridView.Columns.Add("MtFac0", _Divers.Iif_langue(Globals.Langue, "Montant H.T", "Amount", "Amount"));
                dataGridView.Columns["MtFac0"].Width = 73;
                if (_miToFranc != null && _miToFranc.Checked)
                {
                    dataGridView.Columns["MtFac0"].DataPropertyName = "MtFac0_f";
                }
                else if (_miToEuroB != null && _miToEuroB.Checked)
                {
                    dataGridView.Columns["MtFac0"].DataPropertyName = "MtFac0B";
                }
                else
                {
                    dataGridView.Columns["MtFac0"].DataPropertyName = "MtFac0_e";
                }
                dataGridView.Columns["MtFac0"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                int index_6 = dataGridView.Columns.Add("MtFac", _Divers.Iif_langue(Globals.Langue, "Montant T.T.C", "Amount", "Amount"));
                dataGridView.Columns["MtFac"].Width = 73;
                if (_miToFranc != null && _miToFranc.Checked)
                {
                    dataGridView.Columns["MtFac"].DataPropertyName = "MtFac_f";
                }
                else if (_miToEuroB != null && _miToEuroB.Checked)
                {
                    dataGridView.Columns["MtFac"].DataPropertyName = "MtFacB";
                }
                else
                {
                    dataGridView.Columns["MtFac"].DataPropertyName = "MtFac_e";
                }
                dataGridView.Columns["MtFac"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                // Variants 3 and 4 relabel the two amount columns; other variants keep the
                // tax-excluded and tax-included headers.
                if (columnVariant == 3)
                {
                    dataGridView.Columns["MtFac0"].HeaderText = _Divers.Iif_langue(Globals.Langue, "Montant D", "Montant D", "Amount D");
                    dataGridView.Columns["MtFac"].HeaderText = _Divers.Iif_langue(Globals.Langue, "Montant C", "Amount C", "Amount C");
                }
                else if (columnVariant == 4)
                {
                    dataGridView.Columns["MtFac0"].HeaderText = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1397895), StringPool.GetString(1397906), StringPool.GetString(1235571));
                    dataGridView.Columns["MtFac"].HeaderText = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1175440), StringPool.GetString(1175440), StringPool.GetString(1175701));
                }
                int index_7 = dataGridView.Columns.Add("Signe", "");
                dataGridView.Columns["Signe"].Width = 32;
                if (_miToFranc != null && _miToFranc.Checked)
                {
                    dataGridView.Columns["Signe"].DataPropertyName = "SigneDev1";
                }
                else if (_miToEuroB != null && _miToEuroB.Checked)
                {
                    dataGridView.Columns["Signe"].DataPropertyName = "SigneDev2";
                }
                else
                {
                    dataGridView.Columns["Signe"].DataPropertyName = "Signe";
                }
                //add the detail button to get to the accounting entry
                string entryButtonColumn = StringPool.GetString(1667364);
                DataGridViewHidableButtonXColumn btEntry = new DataGridViewHidableButtonXColumn();
                btEntry.Name = entryButtonColumn;
                btEntry.Image = (Image)Resources2.ecriture;
                int index_8 = dataGridView.Columns.Add(btEntry);
                dataGridView.Columns[entryButtonColumn].Width = 34;
                dataGridView.Columns[entryButtonColumn].HeaderText = "";
                //count how many detail cp
                int nbCp = 0;
                if (Globals.TunnelInstance != null && columnVariant == 4)
                {
                    nbCp = Globals.TunnelInstance.EvalInt(string.Format("xlib_convert_count_of_cp_select_from_{0}", dt.Rows[0]["NomTier"]));
                }
                bool visbleCp = columnVariant == 4 && nbCp > 1;
                // visbleCp is passed to the button column's constructor;
                // dataGridView_CellSuperClick ignores clicks when the column's DefaultDisable is
                // set.
                DataGridViewHidableButtonXColumn btDetailCp = new DataGridViewHidableButtonXColumn(false, visbleCp);
                btDetailCp.Name = "BtDetailCp";
                btDetailCp.Text = _Divers.Iif_langue(Globals.Langue, "DET." + Environment.NewLine + "CP", "DET." + Environment.NewLine + "CP", "Art.." + Environment.NewLine + "Blatt");
                // Two-line caption needs a small font: size 5 for the E language, 6 for the
                // others.
                btDetailCp.DefaultCellStyle.Font = new Font("Arial", Globals.Langue == ApiLangues.E ? 5 : 6);
                btDetailCp.UseColumnTextForButtonValue = true;
                int index_9 = dataGridView.Columns.Add(btDetailCp);
                dataGridView.Columns["BtDetailCp"].Width = 34;
                dataGridView.Columns["BtDetailCp"].HeaderText = "";
                // Same detail button as the non-C layout, also the Enter target, opening the entry
                // through bt_detail.
                DataGridViewHidableButtonXColumn btDetail = new DataGridViewHidableButtonXColumn();
                btDetail.Name = "BtDetail";
                btDetail.Image = (Image)Resources2._catch;
                int index_10 = dataGridView.Columns.Add(btDetail);
                dataGridView.Columns["BtDetail"].Width = 34;
                dataGridView.Columns["BtDetail"].HeaderText = "";
                dataGridView.ColumnWhereEnterSimulatesClick = btDetail;
                //
                int index_11 = dataGridView.Columns.Add("Dec", "");
                if (_miToFranc != null && _miToFranc.Checked)
                {
                    dataGridView.Columns["Dec"].DataPropertyName = decDev1;
                }
                else if (_miToEuroB != null && _miToEuroB.Checked)
                {
                    dataGridView.Columns["Dec"].DataPropertyName = decDev2;
                }
                else
                {
                    dataGridView.Columns["Dec"].DataPropertyName = "Dec";
                }
                dataGridView.Columns["Dec"].DataPropertyName = "Dec";
                dataGridView.Columns["Dec"].Visible = false;
                // Hidden journal code read by bt_detail and the entry buttons to locate the
                // accounting piece.
                int index_12 = dataGridView.Columns.Add("CodJnl", "");
                dataGridView.Columns["CodJnl"].DataPropertyName = "CodJnl";
                dataGridView.Columns["CodJnl"].Visible = false;
                if (!dataGridView.Columns.Contains("NomTier"))
                {
                    dataGridView.Columns.Add("NomTier", "");
                    dataGridView.Columns["NomTier"].DataPropertyName = "NomTier";
                    dataGridView.Columns["NomTier"].Visible = false;
                }
                int index_13 = dataGridView.Columns.Add("Format", "");
                dataGridView.Columns["Format"].DataPropertyName = "Format";
                dataGridView.Columns["Format"].Visible = false;
                dataGridView.RuptureCalculationColumnsList = new List<DataGridViewColumnForRuptureCalculation>();
                dataGridView.RuptureCalculationColumnsList.Add(new DataGridViewColumnForRuptureCalculation(dataGridView.Columns["MtFac0"], RuptureCalculations.Sum, dataGridView.Columns["Signe"], dataGridView.Columns["Dec"]));
                dataGridView.RuptureCalculationColumnsList.Add(new DataGridViewColumnForRuptureCalculation(dataGridView.Columns["MtFac"], RuptureCalculations.Sum, dataGridView.Columns["Signe"], dataGridView.Columns["Dec"]));
            }
            // Signals the grid that the standard columns exist, before the customizer runs, so
            // IFormGridCustomizer sees the full column set.
            dataGridView.OnStandardColumnsCreated();
            //customize
            if (_customizer != null &&_customizer is IFormGridCustomizer)
            {
                IFormGridCustomizer fcc = (IFormGridCustomizer)_customizer;
                fcc.FormGridCustomize(this);
            }
            //titre
            if (formType == HistFormTypes.C)
            {
                Text = _Divers.Iif_langue(Globals.Langue, "Historique Comptable", "Accounting History", "Accounting History");
            }
            else if (formType == HistFormTypes.V)
            {
                Text = _Divers.Iif_langue(Globals.Langue, "Historique Vente", "Sales History", "Salesverlauf");
            }
            else if (formType == HistFormTypes.P)
            {
                Text = _Divers.Iif_langue(Globals.Langue, "Historique Achat", "Purchases History", "Purchaseverlauf");
            }
            else
            {
                Text = _Divers.Iif_langue(Globals.Langue, "Historique Sous-traitance Doc", "Subcontracters Doc History", "Subcontracters Document");
            }
            // A second table in the DataSet adds the document type label for the first row's
            // Format and the filter label from its first row; C data carrying RefPiece gets the
            // type label without the filter label.
            if (dt.DataSet.Tables.Count >= 2)
            {
                if (formType != HistFormTypes.C || !dt.Columns.Contains("RefPiece"))
                {
                    Text = Text + " " + MercatorController.xFunctions.xLibTypeDoc(formType.ToString(), Convert.ToInt32(dt.Rows[0]["Format"]), Globals.Langue) + " " + dt.DataSet.Tables[1].Rows[0]["CurFiltreLib"].ToString();
                }
                else
                {
                    Text = this.Text + " " + MercatorController.xFunctions.xLibTypeDoc(formType.ToString(), Convert.ToInt32(dt.Rows[0]["Format"]), Globals.Langue);
                }
            }
        }
        /// <summary>
        /// This event is used to customize the content for given cells
        /// </summary>
        private void dataGridView_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // Every exception inside this handler is caught and dropped, so a missing cell or bad
            // value leaves that cell with the grid's default formatting.
            try
            {
                // Amount cells take their decimal format per row: fixed Globals.PictBase in the
                // franc view, _moneyFormat in the base-euro view, and otherwise a pattern built
                // from the row's Dec value. Rows whose Dec is DBNull keep the default format.
                if (dataGridView.Columns[e.ColumnIndex].Name == "MtFac0" || dataGridView.Columns[e.ColumnIndex].Name == "MtFac")
                {
                    //adapt decimals of amount cells based on the currency
                    if (dataGridView.Rows[e.RowIndex].Cells["Dec"].Value != DBNull.Value)
                    {
                        if (_miToFranc != null && _miToFranc.Checked)
                        {
                            e.CellStyle.Format = Globals.PictBase;
                        }
                        else if (_miToEuroB != null && _miToEuroB.Checked)
                        {
                            e.CellStyle.Format = _moneyFormat;
                        }
                        else
                        {
                            int dec = Convert.ToInt32(dataGridView.Rows[e.RowIndex].Cells["Dec"].Value);
                            e.CellStyle.Format = "0." + MercatorApi.Api.Iif(dec > 0, "0", "") + MercatorApi.Api.Replicate("0", dec);
                        }
                    }
                }
                // Shows one of two print images depending on whether BDocExists is true; DBNull
                // counts as false.
                if (dataGridView.Columns[e.ColumnIndex].Name == "Pict")
                {
                    if (dataGridView.Rows[e.RowIndex].Cells["BDocExists"].Value != DBNull.Value && Convert.ToBoolean(dataGridView.Rows[e.RowIndex].Cells["BDocExists"].Value))
                        e.Value = Resources2.imprime;
                    else
                        e.Value = Resources2.imprimevide;
                }
                //If it is not a limite Hist form, colorize the invoice number according to the revised state
                if (!dataGridView.Columns.Contains("REV"))
                    return;
                if (formType == HistFormTypes.C || dataGridView.Rows[e.RowIndex].Cells["REV"].Value == DBNull.Value)
                    return;
                if (dataGridView.Columns[e.ColumnIndex].Name == "NumFac")
                {
                    int rev = Convert.ToInt32(dataGridView.Rows[e.RowIndex].Cells["REV"].Value);
                    Color color = Color.Black;
                    // REV 0 keeps black, 7 gives orange, 8 grey, 9 green, and any other non-zero
                    // value red.
                    if (rev == 7)
                        color = Color.FromArgb(255, 128, 0);
                    else if (rev == 8)
                        color = Color.FromArgb(128, 128, 128);
                    else if (rev == 9)
                        color = Color.FromArgb(0, 128, 0);
                    else if (rev != 0)
                        color = Color.FromArgb(255, 0, 0);
                    e.CellStyle.ForeColor = color;
                    // A piece marked ViaNote is struck out; otherwise a FormatEd greater than 0
                    // makes the number italic.
                    if (_bHasEntryPiece && MercatorApi.Api.ConvertToBoolean(dataGridView.Rows[e.RowIndex].Cells["ViaNote"].Value))
                    {
                        e.CellStyle.Font = new Font(e.CellStyle.Font, FontStyle.Strikeout);
                    }
                    else
                    {
                        int formatEd = Convert.ToInt32(dataGridView.Rows[e.RowIndex].Cells["FormatEd"].Value);
                        if (formatEd > 0)
                            e.CellStyle.Font = new Font(e.CellStyle.Font, FontStyle.Italic);
                    }
                }
            }catch{}
        }
        /// <summary>
        /// This event is used to customize the data error behavior ; it allows to ignore data error because
        /// of special characters
        /// </summary>
        private void dataGridView_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
        }

        /// <summary>
        /// Dispatches button clicks: BtDetail opens the row detail for every type; for C the entry
        /// button and the CP button open the accounting views. Negative row or column indexes, such
        /// as header clicks, match nothing.
        /// </summary>
        private void dataGridView_CellSuperClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0 && e.ColumnIndex >= 0)
            {
                if (dataGridView.Columns[e.ColumnIndex].Name == "BtDetail")
                {
                    bt_detail(e.RowIndex);
                    return;
                }
            }
            //If the user wants to go to the accounting entry of the piece
            if (formType == HistFormTypes.C && e.RowIndex >= 0 && e.ColumnIndex >= 0)
            {
                // When the module check passes the entry opens in process; otherwise a formatted
                // command opens it through _Divers.DoCmdWithOpenVfpForm. NomTier is stripped of
                // RuptureChar, which the grid can place into grouped values, and padded to 5
                // characters, so "AB" becomes "AB   ".
                if (dataGridView.Columns[e.ColumnIndex].Name == StringPool.GetString(1667364))
                {
                    if (_Divers.IsModuleSelnora(StringPool.GetString(60805)))
                    {
                        RennoRio.Forms.Booking.BookingDetailsForm.ShowStatic(Convert.ToInt32(dataGridView.Rows[e.RowIndex].Cells["CodJnl"].Value),
                        dataGridView.Rows[e.RowIndex].Cells["NomTier"].Value.ToString().Replace(DataGridViewXPro.RuptureChar, "").PadRight(5), Convert.ToInt64(dataGridView.Rows[e.RowIndex].Cells["NumFac"].Value));
                        return;
                    }
                    //open compta batch and search this piece
                    string cmd = string.Format(StringPool.GetString(1668008), dataGridView.Rows[e.RowIndex].Cells["CodJnl"].Value,
                    dataGridView.Rows[e.RowIndex].Cells["NomTier"].Value.ToString().Replace(DataGridViewXPro.RuptureChar, "").PadRight(5),
                    dataGridView.Rows[e.RowIndex].Cells["NumFac"].Value);
                    _Divers.DoCmdWithOpenVfpForm(cmd);
                    return;
                }
            }
            if (formType == HistFormTypes.C && e.RowIndex >= 0 && e.ColumnIndex >= 0)
            {
                // The CP detail button works only when its column is not DefaultDisable, and opens
                // the VAT detail with the same journal, padded NomTier and NumFac keys.
                if (dataGridView.Columns[e.ColumnIndex].Name == "BtDetailCp" && !((DataGridViewHidableButtonXColumn)dataGridView.Columns[e.ColumnIndex]).DefaultDisable)
                {
                    if (_Divers.IsModuleSelnora(StringPool.GetString(60805)))
                    {
                        RennoRio.Forms.Booking.BookingDetailsVatForm.ShowStatic(Convert.ToInt32(dataGridView.Rows[e.RowIndex].Cells["CodJnl"].Value),
                        dataGridView.Rows[e.RowIndex].Cells["NomTier"].Value.ToString().Replace(DataGridViewXPro.RuptureChar, "").PadRight(5), Convert.ToInt64(dataGridView.Rows[e.RowIndex].Cells["NumFac"].Value));
                        return;
                    }
                    //open compta batch and search this piece
                    string cmd = string.Format(StringPool.GetString(1668081), dataGridView.Rows[e.RowIndex].Cells["CodJnl"].Value,
                    dataGridView.Rows[e.RowIndex].Cells["NomTier"].Value.ToString().Replace(DataGridViewXPro.RuptureChar, "").PadRight(5),
                    dataGridView.Rows[e.RowIndex].Cells["NumFac"].Value);
                    _Divers.DoCmdWithOpenVfpForm(cmd);
                }
            }
        }
        /// <summary>
        /// This methods is used to do the show details action
        /// </summary>
        /// <param name="rowIndex"></param>
        private void bt_detail(int rowIndex)
        {
            // Rows outside the grid and rows whose NumFac is DBNull are ignored.
            if (rowIndex >= 0 && rowIndex < dataGridView.Rows.Count)
            {
                if (dataGridView.Rows[rowIndex].Cells["NumFac"].Value != DBNull.Value)
                {
                    string cmd = null;
                    if (formType != HistFormTypes.C)
                    {
                        // Outside C, one module check selects the in-process billing view, with
                        // the ViaNote-aware variant when _bHasEntryPiece is set; "F" is passed for
                        // V and "R" for the other types. Without the module a command string is
                        // built instead, with LabFisc padded to 10 and NomTier to 5.
                        if (_Divers.IsModuleSelnora(StringPool.GetString(811452)) && !_bHasEntryPiece)
                        {
                            Globals.MainInstance.ShowBillingExisting(formType == HistFormTypes.V ? "F" : "R",
                                Convert.ToInt32(dataGridView.Rows[rowIndex].Cells["Format"].Value), dataGridView.Rows[rowIndex].Cells["LabFisc"].Value.ToString(),
                                dataGridView.Rows[rowIndex].Cells["NomTier"].Value.ToString().Replace(DataGridViewXPro.RuptureChar, "").PadRight(5),
                                Convert.ToInt64(dataGridView.Rows[rowIndex].Cells["NumFac"].Value), "", _uniqueId);
                        }
                        else if (_Divers.IsModuleSelnora(StringPool.GetString(811452)) && _bHasEntryPiece)
                        {
                            Globals.MainInstance.ShowBillingExistingWithOri(formType == HistFormTypes.V ? "F" : "R",
                                Convert.ToInt32(dataGridView.Rows[rowIndex].Cells["Format"].Value), dataGridView.Rows[rowIndex].Cells["LabFisc"].Value.ToString(),
                                dataGridView.Rows[rowIndex].Cells["NomTier"].Value.ToString().Replace(DataGridViewXPro.RuptureChar, "").PadRight(5),
                                Convert.ToInt64(dataGridView.Rows[rowIndex].Cells["NumFac"].Value), "", _uniqueId, MercatorApi.Api.ConvertToBoolean(dataGridView.Rows[rowIndex].Cells["ViaNote"].Value));
                        }
                        else
                        {
                            cmd = string.Format("THISFORM.PageFrame1.page1.go_entete_facture_process({0}, '{1}', '{2}', '{3}', 'geGP.aFix')",
                            dataGridView.Rows[rowIndex].Cells["LabFisc"].Value.ToString().PadRight(10),
                            dataGridView.Rows[rowIndex].Cells["NomTier"].Value.ToString().Replace(DataGridViewXPro.RuptureChar, "").PadRight(5),
                            dataGridView.Rows[rowIndex].Cells["NumFac"].Value, _uniqueId);
                        }
                    }
                    else
                    {
                        // For C the module check chooses between the in-process booking view and a
                        // command string with the same journal, padded NomTier and NumFac keys.
                        if (_Divers.IsModuleSelnora(StringPool.GetString(60805)))
                        {
                            Globals.MainInstance.ShowBookingExisting(
                                Convert.ToInt32(dataGridView.Rows[rowIndex].Cells["Format"].Value), Convert.ToInt32(dataGridView.Rows[rowIndex].Cells["CodJnl"].Value),
                                dataGridView.Rows[rowIndex].Cells["NomTier"].Value.ToString().Replace(DataGridViewXPro.RuptureChar, "").PadRight(5), Convert.ToInt64(dataGridView.Rows[rowIndex].Cells["NumFac"].Value), "", _uniqueId);
                        }
                        else
                        {
                            cmd = string.Format("THISFORM.PageFrame1.page1.go_compta_process({0},'{1}','{2}', '{3}', 'geGP.NotAfix')",
                            dataGridView.Rows[rowIndex].Cells["CodJnl"].Value,
                            dataGridView.Rows[rowIndex].Cells["NomTier"].Value.ToString().Replace(DataGridViewXPro.RuptureChar, "").PadRight(5),
                            dataGridView.Rows[rowIndex].Cells["NumFac"].Value, _uniqueId);
                        }
                    }
                    // Only the command paths leave cmd set; it runs only when a tunnel exists, and
                    // the in-process paths return here with cmd still null.
                    if (Globals.TunnelInstance != null)
                    {
                        if (cmd != null)
                        {
                            _Divers.DoCmdWithOpenVfpForm(cmd);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// This event allows to ask to the user which criteria have to be used for the historic creation<br/>
        /// It shows the dialog which displays some controls in order to select the criteria, restored from
        /// the <b>dialogConfig</b> argument of the <c>HistForm</c> constructor
        /// </summary>
        private void tm_assist_Click(object sender, EventArgs e)
        {

            // Clearing the cursor name makes the next print or emit export the grid again; this
            // happens even when the dialog is cancelled.
            cursorName = "";
            if (formType != HistFormTypes.C)
            {
                // Document dialog for V, A and P: it is filled from _dialogConfig and, on OK, its
                // query is loaded. If UpdateContent returns false, the previous configuration and
                // query are kept.
                using (HistAskDoc askDoc = new HistAskDoc(formType, _customizer, true))
                {
                    HistDialogHelper.ApplyTagValues(askDoc, (UserControl)askDoc.Panel, _dialogConfig);
                    askDoc.ShowDialog(Globals.iw);
                    if (askDoc.DialogResult == DialogResult.OK)
                    {
                        string reqSql = askDoc.resultQuery;
                        // reqSql is passed by ref, so an IStringUpdater rewrite of the query is
                        // what gets stored in _reqSql.
                        DataTable dt = LoadData(formType, ref reqSql, _customizer);
                        if (!dataGridView.UpdateContent(dt)) return;
                        _dialogConfig = HistDialogHelper.CollectText(askDoc, (UserControl)askDoc.Panel);
                        _reqSql = reqSql;
                    }
                }
            }
            else
            {
                // Accounting dialog for C, following the same restore, load and store sequence
                // with its selection filter as the query.
                using (HistAskCpta frm = new HistAskCpta(_customizer))
                {
                    HistDialogHelper.ApplyTagValues(frm, _dialogConfig);
                    DialogResult dgr = frm.ShowDialog(Globals.iw);
                    if (frm.DialogResult == DialogResult.OK)
                    {
                        string reqSql = frm.selectionFilter;
                        DataTable dt = LoadData(formType, ref reqSql, _customizer);
                        if (!dataGridView.UpdateContent(dt)) return;
                        _dialogConfig = HistDialogHelper.CollectText(frm);
                        _reqSql = reqSql;
                    }
                }
            }
        }
        /// <summary>
        /// This event starts the exchange emitting
        /// </summary>
        private void bt_EMIT_Click(object sender, EventArgs e)
        {
            ExchangeEmit();
        }
        /// <summary>
        /// This event is thrown when the type of sign has been changed between francs or euros
        /// </summary>
        private void res_miFormat_Click(object sender, EventArgs e)
        {
            // Clicking the already checked view does nothing; otherwise rupture rows are removed
            // first, then the three check marks and the four bindings change together.
            ToolStripMenuItem tmClick = (ToolStripMenuItem)sender;
            if (tmClick.Checked)
                return;
            dataGridView.RemoveRuptureRows();
            if (tmClick == _miToEuro)
            {
                _miToEuro.Checked = true;
                _miToFranc.Checked = false;
                _miToEuroB.Checked = false;
            }
            else if (tmClick == _miToFranc)
            {
                _miToEuro.Checked = false;
                _miToFranc.Checked = true;
                _miToEuroB.Checked = false;
            }
            else if (tmClick == _miToEuroB)
            {
                _miToEuro.Checked = false;
                _miToFranc.Checked = false;
                _miToEuroB.Checked = true;
            }
            else
                return;
            // Example: choosing Franc binds MtFac0_f, MtFac_f, SigneDev1 and the franc decimal
            // column, matching the branches CreateColumns uses, so a later layout stays
            // consistent.
            if (_miToFranc.Checked)
            {
                dataGridView.Columns["MtFac0"].DataPropertyName = "MtFac0_f";
                dataGridView.Columns["MtFac"].DataPropertyName = "MtFac_f";
                dataGridView.Columns["Signe"].DataPropertyName = "SigneDev1";
                dataGridView.Columns["Dec"].DataPropertyName = StringPool.GetString(1667257);
            }
            else if (_miToEuroB.Checked)
            {
                dataGridView.Columns["MtFac0"].DataPropertyName = "MtFac0B";
                dataGridView.Columns["MtFac"].DataPropertyName = "MtFacB";
                dataGridView.Columns["Signe"].DataPropertyName = "SigneDev2";
                dataGridView.Columns["Dec"].DataPropertyName = StringPool.GetString(1667276);
            }
            else
            {
                dataGridView.Columns["MtFac0"].DataPropertyName = "MtFac0_e";
                dataGridView.Columns["MtFac"].DataPropertyName = "MtFac_e";
                dataGridView.Columns["Signe"].DataPropertyName = "Signe";
                dataGridView.Columns["Dec"].DataPropertyName = "Dec";
            }
        }
        /// <summary>
        /// This event is thrown when the form is closing
        /// </summary>
        private void _FrmHist_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Saves the grid layout, drops the exported cursor through the tunnel when one was
            // created, then lets the customizer react.
            dataGridView.SaveColumnLayout();
            if (Globals.TunnelInstance != null)
            {
                if (cursorName != "")
                {
                    string sCmd = "";
                    sCmd += StringPool.GetString(763731);
                    sCmd += StringPool.GetString(763766);
                    sCmd += StringPool.GetString(1467698);
                    Globals.TunnelInstance.DoCmd(string.Format(sCmd, cursorName));
                }
            }
            if (_customizer != null && _customizer is IFormClosedCustomizer)
            {
                IFormClosedCustomizer fcc = (IFormClosedCustomizer)_customizer;
                fcc.FormClosedCustomize(this);
            }
        }
        #endregion
        #region Public implementation of 'IPrintableForm, IRefreshContent, ICreateColumns, IStandardPrintableForm'
        
        /// <summary>
        /// Used to prepare the list of current grid content as cursor in Fox
        /// </summary>
        /// <returns></returns>
        internal bool EnsureCursor()
        {
            // Reuses the cursor when cursorName is set and the tunnel reports that variable as
            // type 'C'; otherwise it exports a copy of the bound table. Callers check
            // Globals.TunnelInstance for null first, because it is dereferenced here.
            if (cursorName == "" || !Globals.TunnelInstance.EvalBool("vartype(" + cursorName + ") = 'C'"))
            {
                // A copy is exported, so rows can be dropped and values rewritten without touching
                // the grid's own table.
                DataTable dt = ((DataTable)dataGridView.DataSource).Copy();
                //focus on rupture only, do not send the items which are not visible
                if (dataGridView.ActiveRupture != null)
                {
                    List<DataRow> lineKeepedList = new List<DataRow>();
                    foreach (DataRow line in dt.Rows)
                    {
                        if (line["btUpRupture"] != null)
                        {
                            if (((Bitmap)line["btUpRupture"]).Tag != null)
                            {
                                if (((Bitmap)line["btUpRupture"]).Tag.ToString() != "RuptureJumper")
                                {
                                    lineKeepedList.Add(line);
                                    continue;
                                }
                            }
                        }
                        line[dataGridView.ActiveRupture.DataPropertyName] = line[dataGridView.ActiveRupture.DataPropertyName].ToString().Replace(DataGridViewXPro.RuptureChar, "");
                    }
                    // Removal happens after the scan because removing rows while enumerating
                    // dt.Rows would break the enumeration.
                    foreach (DataRow dr in lineKeepedList)
                    {
                        dt.Rows.Remove(dr);
                    }
                }
                dt.Columns.Remove("btUpRupture");
                // Cursor name is "filt_", the lowercased type, "_" and a lowercased Api.Ident
                // value, e.g. "filt_v_" followed by that value for sales.
                cursorName = "filt_" + formType.ToString().ToLower() + "_" + MercatorApi.Api.Ident().ToLower();
                // If the export fails, the copy is released and the name cleared so the next call
                // retries, and false stops the caller.
                if (!Globals.TunnelInstance.DataTableToNewCursor(dt, cursorName))
                {
                    dt.Dispose();
                    cursorName = "";
                    return false;
                }
                dt.Dispose();
                // The cursor name is stored in vFilt for document lists and in compta_consult.Tag
                // for accounting lists.
                if (formType != HistFormTypes.C)
                {
                    Globals.TunnelInstance.DoCmd(string.Format("STORE {0} TO vFilt", cursorName), true);
                }
                else
                {
                    Globals.TunnelInstance.DoCmd(string.Format("STORE {0} TO compta_consult.Tag", cursorName), true);
                }
                return true;
            }
            else
                return true;
        }
        /// <summary>
        /// Shows the preview report
        /// </summary>
        public void PrintPrev(PrintPrevEnum printMode)
        {
            // A customizer implementing IPrintPrevCustomizer can handle the request itself;
            // returning true skips all standard printing.
            if (_customizer != null)
            {
                if (_customizer is IPrintPrevCustomizer)
                {
                    IPrintPrevCustomizer pp = (IPrintPrevCustomizer)_customizer;
                    bool done = pp.PrintPrevCustomize(this, printMode);
                    if (done)
                    {
                        return;
                    }
                }
            }
            // Tunnel printing is used when one module check fails, or when sending without the
            // billing module; it needs a tunnel, otherwise control falls through to the second
            // block, which runs only when that first module check passes.
            if (!_Divers.IsModuleSelnora(StringPool.GetString(23985)) ||
                (printMode == PrintPrevEnum.Send && !_Divers.IsModuleSelnora(StringPool.GetString(811452))))
            {
                if (Globals.TunnelInstance != null)
                {
                    if (!EnsureCursor())
                    {
                        return;
                    }
                    string cmd = "";
                    if (formType == HistFormTypes.C)
                    {
                        // Accounting output first receives the form title and both amount headers,
                        // passed through Api.UnquoteFox.
                        cmd += string.Format(StringPool.GetString(1668778),
                            MercatorApi.Api.UnquoteFox(Text), MercatorApi.Api.UnquoteFox(dataGridView.Columns["MtFac0"].HeaderText), MercatorApi.Api.UnquoteFox(dataGridView.Columns["MtFac"].HeaderText));
                    }
                    // The program name is "filt_", the lowercased type and a pool suffix; Icase
                    // labels V as "Vente", A "Avoir", P "Achat" and anything else, C included,
                    // "Doc". C also appends vFilt_etat.
                    cmd += string.Format(StringPool.GetString(1669850),
                        "filt_" + formType.ToString().ToLower() + StringPool.GetString(763917), cursorName, (int)printMode,
                        MercatorApi.Api.Icase(formType == HistFormTypes.V, "Vente", formType == HistFormTypes.A, "Avoir", formType == HistFormTypes.P, "Achat", "Doc"));
                    if (formType == HistFormTypes.C)
                    {
                        cmd += ", vFilt_etat";
                    }
                    Globals.TunnelInstance.DoCmd(cmd, true);
                    return;
                }
            }
            // Print and Send for documents first ask how to print: answer 3 cancels, answer 2
            // takes the direct path, and answer 1 falls through to the standard report.
            if (_Divers.IsModuleSelnora(StringPool.GetString(23985)))
            {
                if (printMode == PrintPrevEnum.Print || printMode == PrintPrevEnum.Send)
                {
                    if (formType != HistFormTypes.C)
                    {
                        int res = Dialogs.Answer3Buttons(_Divers.Iif_langue(Globals.Langue, "Editer les documents en impression par défaut ?",
                            "Print default printers ?", "Drucker selektieren"), _Divers.Iif_langue(Globals.Langue, "Oui", "Yes", "Ja"),
                            _Divers.Iif_langue(Globals.Langue, "Non (choisir l'imprimante)", "Non (choisir l'imprimante)", "Non (choisir l'imprimante)"),
                            MercatorApi.Api.Iif_langue(Globals.Langue, 1));
                        if (res == 3)
                            return;
                        bool isDirect = res == 2;
                        if (isDirect)
                        {
                            // Direct printing prints row by row when the billing module is active,
                            // otherwise sends the tunnel command; with neither, the standard
                            // report runs.
                            if (_Divers.IsModuleSelnora(StringPool.GetString(811452)))
                            {
                                PrintVatRows(printMode);
                                return;
                            }
                            if (Globals.TunnelInstance != null)
                            {
                                if (!EnsureCursor())
                                {
                                    return;
                                }
                                string cmd = string.Format(StringPool.GetString(1670376),
                                    "filt_" + formType.ToString().ToLower() + StringPool.GetString(763917), cursorName, (int)printMode,
                                    MercatorApi.Api.Icase(formType == HistFormTypes.V, "Vente", formType == HistFormTypes.A, "Avoir", formType == HistFormTypes.P, "Achat", "Doc"));
                                Globals.TunnelInstance.DoCmd(cmd, true);
                                return;
                            }
                        }
                    }
                }
                // Previews, accounting lists and every case not handled above end in the standard
                // report built from DataSourceForReport.
                ReportingStatic.RunStandardReportFromForm(this, printMode);
            }
        }
        /// <summary>
        /// This method prints the visible documents directly, without the select wizard
        /// </summary>
        internal void PrintVatRows(PrintPrevEnum printMode)
        {
            // Accounting lists have no per-row billing documents, so nothing is printed for C.
            if (formType == HistFormTypes.C)
                return;
            string docTypeColumn = StringPool.GetString(1667295);
            if (_Divers.IsModuleSelnora(StringPool.GetString(811452)))
            {
                // Only visible rows whose document type, Format, LabFisc, NomTier and NumFac are
                // all set are printed, so hidden and group rows are skipped. "F" maps to a sale
                // and anything else to a purchase.
                foreach (DataGridViewRow dgvr in dataGridView.Rows)
                {
                    if (dgvr.Cells[docTypeColumn].Value != DBNull.Value)
                    {
                        if (dgvr.Cells["Format"].Value != DBNull.Value)
                        {
                            if (dgvr.Cells["LabFisc"].Value != DBNull.Value)
                            {
                                if (dgvr.Cells["NomTier"].Value != DBNull.Value)
                                {
                                    if (dgvr.Cells["NumFac"].Value != DBNull.Value && dgvr.Visible)
                                    {
                                        RennoRio.Engine.Gescom.Billing.TypeVAEnum type;
                                        if (dgvr.Cells[docTypeColumn].Value.ToString() == "F")
                                        {
                                            type = RennoRio.Engine.Gescom.Billing.TypeVAEnum.Sale;
                                        }
                                        else
                                        {
                                            type = RennoRio.Engine.Gescom.Billing.TypeVAEnum.Purchase;
                                        }
                                        bool Cancelled = ReportingStatic.PrintBillingCore(type, Convert.ToInt32(dgvr.Cells["Format"].Value), dgvr.Cells["LabFisc"].Value.ToString(),
                                            dgvr.Cells["NomTier"].Value.ToString(), Convert.ToInt64(dgvr.Cells["NumFac"].Value), printMode, false, isDetailed, false);
                                    }
                                }
                            }
                        }
                    }
                }
                // The list is reloaded after printing, keeping the current record in place.
                RefreshContentAndMaintainRecord();
            }
            else
            {
                // Without the billing module, the exported cursor and the lowercased type go into
                // a tunnel command, with UseBeginInvoke set before it runs.
                if (Globals.TunnelInstance != null)
                {
                    if (!EnsureCursor())
                    {
                        return;
                    }
                    string cmd = string.Format(StringPool.GetString(1670630), "filt_" + formType.ToString().ToLower() + StringPool.GetString(763917),
                       cursorName, formType.ToString().ToLower());
                    Globals.TunnelInstance.UseBeginInvoke = true;
                    Globals.TunnelInstance.DoCmd(cmd, true);
                }
            }
        }
        /// <summary>
        /// Moves to the next or previous record of the grid
        /// </summary>
        public string NextPrev(NextPrevDir dir, string[] columnNames)
        {
            return dataGridView.NextPrev(dir, columnNames);
        }
        /// <summary>
        /// Refreshes the internal <c>DataTable</c> and the <c>DataGridView</c> with the passed <c>DataTable</c>
        /// </summary>
        public void RefreshContent()
        {
            // Reruns the stored query without the customizer, so no IStringUpdater rewrite happens
            // on refresh. A null result, from a failed query or no rows, closes the form after
            // LoadData's empty-result message.
            cursorName = "";
            DataTable content = LoadData(formType, ref _reqSql, null);
            if (content != null)
            {
                dataGridView.UpdateContent(content);
            }
            else
            {
                Close();
            }
        }
        /// <summary>
        /// Refreshes the internal <c>DataTable</c> and the <c>DataGridView</c> with the passed <c>DataTable</c> and
        /// will maintain the last record visible
        /// </summary>
        public void RefreshContentAndMaintainRecord()
        {
            // A snapshot of the key columns (journal, NomTier and NumFac for C; LabFisc, NomTier
            // and NumFac otherwise) is taken before reloading and applied after, so the grid can
            // return to the same piece.
            cursorName = "";
            if (formType == HistFormTypes.C)
            {
                dataGridView.SnapshotTake(new string[] { "CodJnl", "NomTier", "NumFac" });
            }
            else
            {
                dataGridView.SnapshotTake(new string[] { "LabFisc", "NomTier", "NumFac" });
            }
            // Silent load: an empty result closes the form without showing the empty-result
            // message.
            DataTable content = LoadData(formType, ref _reqSql, null, true);
            if (content != null)
            {
                dataGridView.UpdateContent(content);
                dataGridView.SnapshotApply();
            }
            else
            {
                Close();
            }
        }
        /// <summary>
        /// This method shows the news dialogs to the user about the exchange emitting
        /// (compta or external invoice with synchronized flag)
        /// </summary>
        public void ExchangeEmit()
        {
            // Only V, A and C emit; P does nothing. With the billing module, each qualifying
            // visible row opens its own BillingEngine, disposed right after use.
            if (formType == HistFormTypes.V || formType == HistFormTypes.A)
            {
                if (_Divers.IsModuleSelnora(StringPool.GetString(811452)))
                {
                    string docTypeColumn = StringPool.GetString(1667295);
                    using (OptionCheckDialog frm = new OptionCheckDialog(true))
                    {
                        DialogResult res = frm.ShowDialog(Globals.ScreenWindow);
                        // Only Yes or No proceed; Yes becomes the engine's first flag and the
                        // dialog's check box the second. Any other result emits nothing.
                        if (frm.DialogResult == DialogResult.No || frm.DialogResult == DialogResult.Yes)
                        {
                            foreach (DataGridViewRow dgvr in dataGridView.Rows)
                            {
                                if (dgvr.Cells[docTypeColumn].Value != DBNull.Value)
                                {
                                    if (dgvr.Cells["Format"].Value != DBNull.Value)
                                    {
                                        if (dgvr.Cells["LabFisc"].Value != DBNull.Value)
                                        {
                                            if (dgvr.Cells["NomTier"].Value != DBNull.Value)
                                            {
                                                if (dgvr.Cells["NumFac"].Value != DBNull.Value && dgvr.Visible)
                                                {
                                                    RennoRio.Engine.Gescom.Billing.TypeVAEnum type;
                                                    if (dgvr.Cells[docTypeColumn].Value.ToString() == "F")
                                                    {
                                                        type = RennoRio.Engine.Gescom.Billing.TypeVAEnum.Sale;
                                                    }
                                                    else
                                                    {
                                                        type = RennoRio.Engine.Gescom.Billing.TypeVAEnum.Purchase;
                                                    }
                                                    using (BillingEngine eng = BillingEngine.OpenEngine(type, Convert.ToInt32(dgvr.Cells["Format"].Value), dgvr.Cells["LabFisc"].Value.ToString(), dgvr.Cells["NomTier"].Value.ToString(), Convert.ToInt64(dgvr.Cells["NumFac"].Value), true, BillingEngine.ContextEnum.ExchangeEmit))
                                                    {
                                                        // Rows whose engine has no WorkingData or disallows
                                                        // rounding are skipped.
                                                        if (eng.WorkingData != null && eng.AllowRounding)
                                                            eng.ExchangeEmit(frm.DialogResult == System.Windows.Forms.DialogResult.Yes, frm.OptionCheckBox.Checked);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Without the billing module, the cursor is exported and passed to a
                    // background program, with 0 for V and 1 for A.
                    if (Globals.TunnelInstance != null)
                    {
                        if (!EnsureCursor())
                        {
                            return;
                        }
                        Globals.TunnelInstance.UseBeginInvoke = true;//danger zones, this line will request to start thread
                                                             //and in the current thread we are already with the busy cursor
                        string cmd = string.Format("Do {0} NAME thisform.vbackground WITH '{1}', {2}", "filt_" + formType.ToString().ToLower() + StringPool.GetString(763917),
                            cursorName, (formType == HistFormTypes.V ? "0" : "1"));
                        Globals.TunnelInstance.DoCmd(cmd);
                    }
                }
            }
            else if (formType == HistFormTypes.C)
            {
                if (_Divers.IsModuleSelnora(StringPool.GetString(60805)))
                {
                    // Accounting emit passes the stored query to the in-process procedure when the
                    // accounting module check passes.
                    Forms.Accounting.AccountingProcedures.Procedures.ExchangeEmit(_reqSql);
                }
                else if (Globals.TunnelInstance != null)
                {
                    // Otherwise the text before " FROM " in _reqSql, minus its last character, is
                    // embedded between two pool strings; the query must contain " FROM " in upper
                    // case with spaces, or Substring throws.
                    string cmd = StringPool.GetString(1671130) + _reqSql.Substring(0, _reqSql.IndexOf(" FROM ") - 1) + StringPool.GetString(1671195);
                    Globals.TunnelInstance.UseBeginInvoke = true;//danger zones, this line will request to start thread
                                                         //and in the current thread we are already with the busy cursor
                    Globals.TunnelInstance.DoCmd(cmd);
                }
            }

        }
        #endregion
        #region Data loading
        /// <summary>
        /// Loads the history content for the given type and SQL order
        /// </summary>
        internal static DataTable LoadData(HistFormTypes formType, ref string sql, object customizer)
        {
            // Non-silent load: an empty result shows the stop message.
            return LoadData(formType, ref sql, customizer, false);
        }
        /// <summary>
        /// Loads the history content for the given type and SQL order ; the empty result message is not shown when <b>silent</b> is true
        /// </summary>
        internal static DataTable LoadData(HistFormTypes formType, ref string sql, object customizer, bool silent)
        {
            // An IStringUpdater customizer may rewrite the query; because sql is by ref, the
            // caller receives the rewritten text.
            if (customizer != null)
            {
                if (customizer is IStringUpdater)
                {
                    IStringUpdater updater = (IStringUpdater)customizer;
                    sql = updater.StringUpdate(sql);
                }
            }
            // Pool prefixes, with one chosen by Globals.DateMdyFlag, are prepended to the query
            // before it runs.
            LoadArgs args = new LoadArgs(StringPool.GetString(937743) + MercatorApi.Api.Iif(Globals.DateMdyFlag, StringPool.GetString(937774), StringPool.GetString(937781)) + StringPool.GetString(5503) + sql, formType);
            // The result is read right after construction, so this code relies on the worker's
            // work being complete by then.
            ExclusiveBackgroundWorker worker = new ExclusiveBackgroundWorker(args, new DoWorkEventHandler(LoadData_DoWork));
            // A null DataSet returns null without a message; a result with no rows shows the stop
            // message unless silent, and also returns null.
            if (worker.TagDataSet == null)
            {
                return null;
            }
            if (worker.TagDataSet.Tables[0].Rows.Count == 0)
            {
                if (!silent)
                {
                    Dialogs.Stop(MercatorApi.Api.Iif_langue(Globals.Langue, 7));
                }
                return null;
            }
            return worker.TagDataSet.Tables[0];
        }

        /// <summary>
        /// Runs the query, trims trailing blanks from the table except one excluded column, and
        /// adds the fields the franc and base-euro views bind to.
        /// </summary>
        private static void LoadData_DoWork(object sender, DoWorkEventArgs e)
        {
            ExclusiveBackgroundWorker worker = (ExclusiveBackgroundWorker)sender;
            LoadArgs args = (LoadArgs)worker.Argument;
            worker.TagDataSet = MercatorApi.Api.Zselect(Globals.RepDataValue, args.Sql);
            if (worker.TagDataSet != null)
            {
                DataTable dt = worker.TagDataSet.Tables[0];
                MercatorApi.Api.TrimEndDataTable(dt, false, new string[] { StringPool.GetString(33219) });
                string decDev1 = StringPool.GetString(1667257);
                string decDev2 = StringPool.GetString(1667276);
                dt.Columns.Add("SigneDev1", typeof(string));
                dt.Columns.Add(decDev1, typeof(int));
                dt.Columns.Add("SigneDev2", typeof(string));
                dt.Columns.Add(decDev2, typeof(int));
                dt.Columns.Add("MtFac0B", typeof(double));
                dt.Columns.Add("MtFacB", typeof(double));
                foreach (DataRow row in dt.Rows)
                {
                    row["SigneDev1"] = Globals.ParamsMap[StringPool.GetString(182119)];
                    row[decDev1] = Globals.DEC_DEV_B;
                    row["SigneDev2"] = Globals.ParamsMap[StringPool.GetString(568036)];
                    row[decDev2] = Globals.DEC_EURO;
                    row["MtFac0B"] = Math.Round(Convert.ToDouble(row["MtFac0_f"]) / Globals.TAUX_EUR, Globals.DEC_EURO);
                    row["MtFacB"] = Math.Round(Convert.ToDouble(row["MtFac_f"]) / Globals.TAUX_EUR, Globals.DEC_EURO);
                }
                // Document lists get the document type column: "F" for V and "R" for A and P.
                if (args.FormType != HistFormTypes.C)
                {
                    string docTypeColumn = StringPool.GetString(1667295);
                    dt.Columns.Add(docTypeColumn, typeof(string));
                    foreach (DataRow row in dt.Rows)
                    {
                        row[docTypeColumn] = args.FormType == HistFormTypes.V ? "F" : "R";
                    }
                }
            }
        }

        /// <summary>
        /// Carries the final query text and the form type into LoadData_DoWork through the worker's
        /// Argument.
        /// </summary>
        private class LoadArgs
        {
            internal string Sql;
            internal HistFormTypes FormType;

            public LoadArgs(string sql, HistFormTypes formType)
            {
                Sql = sql;
                FormType = formType;
            }
        }
        #endregion
        #region Designer
        /// <summary>
        /// Disposes the component container that owns the grid's components, then the base form.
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
        /// Creates a read-only, full-row, single-select grid filling the form, wires click,
        /// formatting and error handlers plus load and close events, and sets ShowIcon false, which
        /// the constructor later turns back on.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            DataGridViewCellStyle headerCellStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle defaultCellStyle = new DataGridViewCellStyle();
            this.dataGridView = new DataGridViewXPro(this.components);
            ((ISupportInitialize)(this.dataGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGridView
            // 
            this.dataGridView.AllowUserToAddRows = false;
            this.dataGridView.AllowUserToDeleteRows = false;
            this.dataGridView.AllowUserToOrderColumns = true;
            this.dataGridView.AutoEnterPressedIgnoredColumns = null;
            this.dataGridView.BackgroundColor = Color.White;
            headerCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            headerCellStyle.BackColor = SystemColors.Control;
            headerCellStyle.Font = new Font(StringPool.GetString(21598), 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            headerCellStyle.ForeColor = SystemColors.WindowText;
            headerCellStyle.SelectionBackColor = SystemColors.Highlight;
            headerCellStyle.SelectionForeColor = SystemColors.HighlightText;
            headerCellStyle.WrapMode = DataGridViewTriState.True;
            this.dataGridView.ColumnHeadersDefaultCellStyle = headerCellStyle;
            this.dataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView.ColumnWhereEnterSimulatesClick = null;
            defaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            defaultCellStyle.BackColor = SystemColors.Window;
            defaultCellStyle.Font = new Font(StringPool.GetString(21598), 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            defaultCellStyle.ForeColor = SystemColors.ControlText;
            defaultCellStyle.SelectionBackColor = SystemColors.Highlight;
            defaultCellStyle.SelectionForeColor = SystemColors.ControlText;
            defaultCellStyle.WrapMode = DataGridViewTriState.False;
            this.dataGridView.DefaultCellStyle = defaultCellStyle;
            this.dataGridView.Dock = DockStyle.Fill;
            this.dataGridView.GridColor = Color.FromArgb(208, 215, 229);
            this.dataGridView.Location = new Point(0, 0);
            this.dataGridView.MultiSelect = false;
            this.dataGridView.Name = StringPool.GetString(937788);
            this.dataGridView.PrefUserName = null;
            this.dataGridView.ReadOnly = true;
            this.dataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView.Size = new Size(659, 516);
            this.dataGridView.TabIndex = 0;
            this.dataGridView.CellSuperClick += new CellSuperClickHandler(this.dataGridView_CellSuperClick);
            this.dataGridView.CellFormatting += new DataGridViewCellFormattingEventHandler(this.dataGridView_CellFormatting);
            this.dataGridView.DataError += new DataGridViewDataErrorEventHandler(this.dataGridView_DataError);
            // 
            // HistForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(659, 516);
            this.Controls.Add(this.dataGridView);
            this.DoubleBuffered = true;
            this.Name = StringPool.GetString(937813);
            this.ShowIcon = false;
            this.Text = StringPool.GetString(937830);
            this.FormClosed += new FormClosedEventHandler(this._FrmHist_FormClosed);
            this.Load += new EventHandler(this._FrmHist_Load);
            ((ISupportInitialize)(this.dataGridView)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
    #endregion
}
