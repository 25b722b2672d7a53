/*
 * Builds and runs the editing window for one transfer document from layout rows stored in DEFTAB.
 * The constructor binds a TransferEngine and defers building to Load. SetTransfer then reads the
 * tab rows, seeding them through ExecuteTransferQuery when none exist, creates one page and tab
 * per row, hands the form to MovableStatic to place the user-defined controls, and wires the lines
 * grid, depot combos, date box and bottom-bar buttons. In Param mode the same form edits the
 * layout instead, so most data wiring is skipped and closing ends through MovableStatic.EndParam.
 * Saving runs ValidateDelivery, the IsModified check, a prompt and SaveDocument. Previous/next
 * navigation opens a new form and closes this one, while ClearTabs rebuilds the layout in place.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using Dialogs2;
using MercatorController;
using RennoRio._BaseClasses;
using RennoRio.Engine.Gescom;
using RennoRio.ICustomizers;
using RennoRio.MovableControls;
using RennoRio.MovableControls.CommonObjects;
using RennoRio.MovableControls.Interfaces;
using RennoRio.MovableControls.Tools;
using RennoRio.Forms.Hist;
using RennoRio.Forms.Other;
using RennoRio.Forms.Transfer.TransferClasses;
using RennoRio.Interfaces;
using RennoRio.Validators;

namespace RennoRio.Forms.Transfer
{
    /// <summary>
    /// Formulaire de transferts
    /// </summary>
    public partial class TransferForm : BaseForm, IFormForMovableControls, IPrintableForm
    {
        #region Attributes

        /// <summary>
        /// Engine holding the document header (PIEDS_D) and lines (LIGNES_D); the constructor
        /// registers this form as its Form, and OnFormClosed closes it in Normal mode.
        /// </summary>
        private TransferEngine _transferEngine;
        /// <summary>
        /// Header table of the document, taken from PIEDS_D. DataSourceRow and Type read its first
        /// row, and its BindingContext entry is committed with EndCurrentEdit before changes are
        /// checked or amounts recomputed.
        /// </summary>
        internal DataTable sourceTable;
        internal DataTable assembliesTable;

        private TouchKeyboardPopup _touchKeyboardPopup;

        /// <summary>
        /// Liste des contrôles de disposition définis par l'utilisateur
        /// </summary>
        internal Dictionary<string, Control> movableControlsByName;

        /// <summary>
        /// Set once the document was saved, or when closing needs no prompt (unmodified save,
        /// navigation). When true, OnFormClosing skips its discard prompt, and OnFormClosed may
        /// start the bouclage timer.
        /// </summary>
        private bool _saved;
        /// <summary>
        /// True only while SaveAndClose or SaveAndKeepOpen runs; IsModified then keeps checking
        /// even though valider may be disabled at that moment.
        /// </summary>
        internal bool isSaving;
        internal DevComponents.DotNetBar.Validator.Highlighter validationHighlighter;

        /// <summary>
        /// Code du transfert pour lequel on a ouvert cette fenêtre
        /// </summary>
        private int _type;
        /// <summary>
        /// Navigation key given by the caller; when it is null or empty the updown button is hidden
        /// and NavigateTo returns at once. NavigateTo passes it on to the next form.
        /// </summary>
        private string _config;

        internal TransferFormMode formMode;

        /// <summary>
        /// First LinesEditor found among the movable controls; any later LinesEditor is hidden. It
        /// stays null when the layout has none, and the line menu items are then never wired.
        /// </summary>
        private TransferObjects.LinesEditor dataGridLignes;
        internal bool isReady;

        /// <summary>
        /// Attached-files folder of the document, set only when the layout holds a MovableFileView;
        /// for a new document IsModified also counts files in it.
        /// </summary>
        private string _fileViewInitialDirectory;
        private string _sqlFileViewInitialDirectory;

        /// <summary>
        /// When true, both save paths skip the yes/no confirmation before writing.
        /// </summary>
        private bool _ignoreModifPrompt;

        /// <summary>
        /// Depot combo whose Source is DFCTPICK; when several exist, the last one seen is kept.
        /// </summary>
        private MovableComboBox depComboBoxFE;

        /// <summary>
        /// Depot combo whose Source is DFSTPICK; when several exist, the last one seen is kept.
        /// </summary>
        private MovableComboBox depComboBoxBD;

        /// <summary>
        /// Blocks a second End-key validation until OnEndKeyTimer has run and cleared it.
        /// </summary>
        private bool recall_valider;
        /// <summary>
        /// Reset to false at the start of SaveAndKeepOpenCore and set to true only after
        /// SaveDocument succeeds there.
        /// </summary>
        internal bool saveSucceeded;
        /// <summary>
        /// Reentrancy guard for OnDateValidated, so a nested Validated event during UpdateTitle is
        /// ignored.
        /// </summary>
        private bool veutpasgarder = false;

        #endregion Attributes

        #region Constructors

        /// <summary>
        /// Initialise une nouvelle instance de la classe <see cref="TransferForm"/>
        /// </summary>
        public TransferForm(int type, TransferFormMode mode, TransferEngine transferEngine, string uniqueIdForNextPrev)
            : this(type, mode, transferEngine, uniqueIdForNextPrev, false)
        {
        }

        /// <summary>
        /// With positionSetByCaller the saved position is not applied (the caller places the form,
        /// as the previous/next navigation does).
        /// </summary>
        public TransferForm(int type, TransferFormMode mode, TransferEngine transferEngine, string uniqueIdForNextPrev, bool positionSetByCaller)
            : base((positionSetByCaller ? " " : "") + "Transfer" + type.ToString())
        {
            // The base class gets a key built from the type, such as "Transfer2". It gets a
            // leading space when positionSetByCaller is true, so that per the summary the saved
            // position is not applied.
            _type = type;
            formMode = mode;
            _config = uniqueIdForNextPrev;
            _transferEngine = transferEngine;
            // A null engine is accepted here, but sourceTable then stays null: DataSourceRow
            // returns null and Type returns 0.
            if (transferEngine != null)
            {
                transferEngine.Form = this;
                sourceTable = transferEngine.PIEDS_D.Table;
            }
            // The container must exist before InitializeComponent and SetTransfer, because each
            // TransferTabItem is added to it and Dispose releases it.
            componentContainer = new System.ComponentModel.Container();
            InitializeComponent();
            // Building the tabs waits until Load; ClearTabs calls SetTransfer directly with null
            // arguments to rebuild.
            Load += new EventHandler(SetTransfer);
        }

        #endregion

        #region Properties

        public System.ComponentModel.IContainer Components { get { return componentContainer; } }

        /// <summary>
        /// Contenu de la fenêtre de transfert
        /// </summary>
        public TransferEngine TransferEngine { get { return _transferEngine; } }

        /// <summary>
        /// Contenu de la fenêtre de transfert
        /// </summary>
        public DataTable DataSource { get { return sourceTable; } }

        /// <summary>
        /// Contenu de la fenêtre de transfert
        /// </summary>
        public DataRow DataSourceRow
        {
            get
            {
                // An empty or missing table gives null rather than throwing.
                if (sourceTable == null || sourceTable.Rows.Count < 1)
                    return null;
                return sourceTable.Rows[0];
            }
        }

        public DataTable Assemblies { get { return assembliesTable; } }

        /// <summary>
        /// Code du transfert
        /// </summary>
        public int Type
        {
            get
            {
                if (sourceTable == null || sourceTable.Rows.Count < 1)
                    return 0;
                // Reads a column of the first header row, whose name comes from StringPool; this
                // may differ from _type, the code the form was opened with.
                return Convert.ToInt32(DataSourceRow[StringPool.GetString(9782)]);
            }
        }

        /// <summary>
        /// Contrôle pour la saisie du clavier tactile
        /// </summary>
        public TouchKeyboardPopup TouchKeyboardPopup { get { return _touchKeyboardPopup; } set { _touchKeyboardPopup = value; } }

        /// <summary>
        /// Liste des contrôles de disposition définis par l'utilisateur
        /// </summary>
        public Dictionary<string, Control> MovableControls { get { return movableControlsByName; } }

        /// <summary>
        /// Barre des onglets
        /// </summary>
        public DevComponents.DotNetBar.TabStrip TabStrip { get { return pageTabStrip; } }

        public bool Saved { get { return _saved; } set { _saved = value; } }

        public bool IsParamMode
        {
            get { return formMode == TransferFormMode.Param; }
        }

        public DevComponents.DotNetBar.Validator.Highlighter Highlighter
        {
            get { return validationHighlighter; }
        }

        public string Smodule { get { return "T" + _type.ToString(); } }

        public TransferFormMode Mode { get { return formMode; } }

        public TransferObjects.LinesEditor LinesEditor { get { return dataGridLignes; } }

        //---Chemin d'accès initial de la boîte de dialogue "parcourir le dossier"
        public string FileViewInitialDirectory
        {
            get
            {
                return _fileViewInitialDirectory;
            }
        }

        //---Chemin d'accès initial de la boîte de dialogue "parcourir le dossier"
        public string SqlFileViewInitialDirectory
        {
            get
            {
                return _sqlFileViewInitialDirectory;
            }
        }

        public bool IgnoreModifPrompt { get => _ignoreModifPrompt; set => _ignoreModifPrompt = value; }

        public bool IsModified
        {
            get
            {
                //On sort immédiatement si la fiche est en consultation ou si elle vient d'être validée
                if (_transferEngine.ReadOnly || (!valider.Enabled && !isSaving))
                    return false;

                // Commits pending edits of bound controls into the header row so the engine's
                // change tracking can see them.
                BindingContext[DataSource].EndCurrentEdit();
                // isCustomised is reset on every call and set again only when the document is new
                // and its attached-files folder holds at least one file.
                _transferEngine.isCustomised = false;

                // Engine changes win first; otherwise any writable movable control that reports a
                // change counts as a modification.
                if (_transferEngine.IsModified)
                    return true;

                foreach (Control ctrl in movableControlsByName.Values)
                    if (ctrl is IWritableMovableControl)
                        if (((IWritableMovableControl)ctrl).IsModified)
                            return true;

                // For a new document, attached files alone count as a change. For example, two
                // files in the folder make isCustomised true and the result true. Any directory
                // error, such as a missing folder, is swallowed and leaves isCustomised false.
                if (_fileViewInitialDirectory != null && _transferEngine.isNew)
                {
                    try
                    {
                        _transferEngine.isCustomised = Directory.GetFiles(_fileViewInitialDirectory).Length > 0;
                    }
                    catch { }

                    if (_transferEngine.isCustomised)
                        return true;
                }

                return false;
            }
        }

        public RennoRio.BoutonsPro.ButtonXPro ButtonXProForNewDuplicateDelete
        {
            // Returns null, so no new/duplicate/delete button is offered for this form.
            get { return null; }
        }
        #endregion

        #region Methods

        private void SetTransfer(object sender, EventArgs e)
        {
            // tagfilter starts as the WHERE condition from _Divers.GetDeviceStatus and gets the
            // user restrictions below appended as SQL text.
            string tagfilter = _Divers.GetDeviceStatus(StringPool.GetString(4744) + Smodule, formMode == TransferFormMode.Param);

            // Outside Param mode, tabs are limited to the current user: no department or the
            // user's own, level not above the user's, and no accounting or gescom requirement the
            // user lacks.
            if (formMode != TransferFormMode.Param)
            {
                //Filtre en fonction du niveau utilisateur

                if (Globals.CurrentUser["DEPT"].ToString() != "")
                    tagfilter = tagfilter + " AND (DEPT IS NULL OR DEPT='" + MercatorApi.Api.UnquoteSql(Globals.CurrentUser["DEPT"].ToString()) + "')";

                // Users at level 99 or above get no level limit. At level 50, for example, " AND
                // NIVEAU <=50" plus pooled text is appended.
                if (Convert.ToInt32(Globals.CurrentUser["NIVEAU"]) < 99)
                    tagfilter = tagfilter + " AND NIVEAU <=" + Globals.CurrentUser["NIVEAU"].ToString() + StringPool.GetString(16911);

                // Users without accounting rights only see tabs with REQUIRE_ACCOUNTING = 0; the
                // gescom check below works the same way.
                if (!Convert.ToBoolean(Globals.CurrentUser["COMPTABILIT"]))
                    tagfilter = tagfilter + " AND REQUIRE_ACCOUNTING = 0 ";

                if (!Convert.ToBoolean(Globals.CurrentUser["GESCOM"]))
                    tagfilter = tagfilter + " AND REQUIRE_GESCOM = 0 ";
            }

            // @MODULE is CHAR(5) and combines @aModule with the TYPE read from PIED. The first
            // SELECT returns the tab rows ordered by level, page number, module and page order.
            string sql = " DECLARE @MODULE CHAR(5) " +

                         " SET @MODULE = @aModule + CONVERT(VARCHAR, (SELECT TYPE FROM PIED) ) " +

                         " SELECT * FROM DEFTAB WHERE " + tagfilter + " " +
                                                     " ORDER BY NIVEAU ASC, PAGENUMBER ASC, MODULE ASC, PAGEORDER ASC ";

            // Only Normal mode asks for a second result set, so Tables[1] exists only in that
            // mode.
            if (formMode == TransferFormMode.Normal)
                sql = sql + " SELECT * FROM DEFTAB WHERE MODULE = @MODULE ORDER BY NIVEAU ASC, PAGENUMBER ASC, PAGEORDER ASC";

            DataSet toComebds = MercatorApi.Api.Zselect(Globals.RepDataValue, sql, new MercatorApi.MercatorSqlParam("@aModule", Smodule, SqlDbType.Char));

            // When the query fails, the form stays without tabs.
            if (toComebds == null)
                return;

            // assembliesTable is taken from this first result, even when the rows are seeded
            // below.
            if (formMode == TransferFormMode.Normal)
                assembliesTable = toComebds.Tables[1].Copy();
            else
                assembliesTable = null;

            // With no tab rows, ExecuteTransferQuery inserts default rows and reruns the same SQL,
            // and its result replaces toComebds.
            if (toComebds.Tables[0].Rows.Count == 0)
            {
                toComebds = ExecuteTransferQuery(_type, sql);
                if (toComebds == null)
                    return;
            }

            // Paired with ResumeLayout(false) after all pages are docked, so layout runs once for
            // the whole batch.
            SuspendLayout();

            DoubleBuffered = true;

            if (formMode == TransferFormMode.Param)
            {
                bottomBar.Visible = false;
            }

            //---crée les onglets
            foreach (DataRow dr in toComebds.Tables[0].Rows)
            {
                IMovableTabPage page;

                // When Globals.MercatorVersion is above 869 outside Param mode, a row with a
                // LAYOUTTYPE gets a MovablePageFlow with the row's padding; all other rows get a
                // TransferPage built with the Param flag.
                if (Globals.MercatorVersion > 869 && formMode != TransferFormMode.Param && dr["LAYOUTTYPE"].ToString().TrimEnd() != "")
                {
                    page = new MovablePageFlow(dr["LAYOUTTYPE"].ToString(), MercatorConverter.StringConverter.ToPadding(dr["PADDING"].ToString()));
                }
                else
                {
                    page = new TransferPage(this, formMode == TransferFormMode.Param);
                }

                page.SuspendLayout();
                // This location is temporary; the Dock = Fill set after the loop places the page.
                page.Location = new Point(10, 100);
                page.Name = "TransferPage" + dr["TAG"].ToString().Trim();
                page.Size = new Size(Convert.ToInt32(dr["WIDTH"]), Convert.ToInt32(dr["HEIGHT"]));
                Controls.Add((Control)page);

                if (formMode != TransferFormMode.Param)
                    TouchControls.Add((Control)page);

                // The tab is registered in componentContainer, so ClearTabs removes it from there
                // and Dispose releases it.
                TransferTabItem tab = new TransferTabItem(componentContainer, page, formMode);

                tab.Name = "TabTransferPage" + dr["TAG"].ToString().Trim();
                tab._textF = dr["CAPTION_F"].ToString().Trim();
                tab._textN = dr["CAPTION_N"].ToString().Trim();
                tab._textE = dr["CAPTION_E"].ToString().Trim();
                tab._textD = dr["CAPTION_D"].ToString().Trim();
                // Picks the caption for the current language from the D, E, N and F columns of the
                // row.
                tab.Text = MercatorApi.Api.Iif_langue(Globals.Langue, tab._textD, tab._textE, tab._textN, tab._textF);
                tab._niveau = Convert.ToInt32(dr["NIVEAU"]);
                tab._dept = dr["DEPT"].ToString();
                tab._requireAccounting = Convert.ToBoolean(dr["REQUIRE_ACCOUNTING"]);
                tab._requireGescom = Convert.ToBoolean(dr["REQUIRE_GESCOM"]);

                //---Couleurs FG BG pour l'onglet
                MovableStatic.TabAndPageColor(dr, tab);

                // PADDING, LAYOUTTYPE and AUTOSCROLL are read only when the version is above 869,
                // and page AutoScroll is applied only outside Param mode.
                if (Globals.MercatorVersion > 869)
                {
                    tab._padding = MercatorConverter.StringConverter.ToPadding(dr["PADDING"].ToString());
                    tab.setFlowDirection(dr["LAYOUTTYPE"].ToString());
                    tab._autoScroll = Convert.ToBoolean(dr["AUTOSCROLL"]);

                    if (formMode != TransferFormMode.Param)
                    {
                        page.AutoScroll = tab._autoScroll;
                    }
                }

                // The first tab added becomes selected with a visible page, and later pages start
                // hidden. For example, three rows give page 1 visible and pages 2 and 3 hidden.
                int k = pageTabStrip.Tabs.Add(tab);
                if (pageTabStrip.Tabs.Count == 1)
                {
                    pageTabStrip.SelectedTab = tab;
                    page.Visible = true;
                }
                else
                {
                    page.Visible = false;
                }
            }

            if (formMode == TransferFormMode.Normal)
            {
                // Bottom-bar preferences are stored per type, for example "bleupro_T2", and saved
                // back by save_config in OnFormClosed and NavigateTo.
                bottomBar.PrefUserName = "bleupro_T" + _type.ToString();
                bottomBar.AutomateLayout();
            }

            if (formMode != TransferFormMode.Param)
            {
                // The dictionary is created before MovableStatic.Begin receives the form, whose
                // MovableControls property exposes it; in Param mode it stays null.
                movableControlsByName = new Dictionary<string, Control>();
                MovableStatic.Begin(this);
            }

            if (formMode == TransferFormMode.Param)
            {
                pageTabStrip.CanReorderTabs = true;
                // In Param mode tabs can be reordered, and the title shows the document type name
                // from xLibTypeDoc.
                this.Text = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(308351), StringPool.GetString(308406), StringPool.GetString(308451)) + " : " + MercatorController.xFunctions.xLibTypeDoc(StringPool.GetString(30349), _type, Globals.Langue) + StringPool.GetString(16911);
                bool isastacktype = MovableStatic.BeginParam(this);
            }

            if (formMode != TransferFormMode.Param)
            {
                validationHighlighter = new DevComponents.DotNetBar.Validator.Highlighter();
                validationHighlighter.LicenseKey = "YOUR_DOTNETBAR_LICENSE_KEY";
            }

            if (formMode == TransferFormMode.Normal)
            {
                foreach (System.Windows.Forms.Control control in movableControlsByName.Values)
                {
                    if (control is MovableFileView)
                    {
                        MovableFileView fileView = (MovableFileView)control;
                        // The folder is the FILEVIEWINITIALDIR parameter when it is present and
                        // not empty, otherwise Globals.RepData, passed through AddBS, followed by
                        // "Attached Files\" and the trimmed document NUM.
                        _fileViewInitialDirectory = MercatorApi.Api.AddBS(MercatorApi.Api.Iif(Globals.Params.ContainsKey("FILEVIEWINITIALDIR") && Globals.Params["FILEVIEWINITIALDIR"] != "", Globals.Params["FILEVIEWINITIALDIR"], Globals.RepData)) + @"Attached Files\" + DataSourceRow["NUM"].ToString().TrimEnd();
                        fileView.SetCurrentFolder(_fileViewInitialDirectory);
                    }
                    else if (control is MovableSqlFileView)
                    {
                        MovableSqlFileView fileView = (MovableSqlFileView)control;
                        // The SQL-side folder is "(" plus the ATTACHED root name, pooled text and
                        // the trimmed NUM.
                        _sqlFileViewInitialDirectory = "(" + MercatorApi.Api.SqlFilePathRoots.ATTACHED.ToString() + StringPool.GetString(940076) + DataSourceRow["NUM"].ToString().TrimEnd();
                        fileView.SetCurrentFolder(_sqlFileViewInitialDirectory);
                    }
                    else if (control is TransferObjects.LinesEditor && dataGridLignes != null)
                    {
                        control.Visible = false;
                    }
                    else if (control is TransferObjects.LinesEditor && dataGridLignes == null)
                    {
                        dataGridLignes = (TransferObjects.LinesEditor)control;
                        // Line commands start enabled only when the grid sits on the first tab,
                        // which is the one selected at this point; OnSelectedTabChanged updates
                        // this later.
                        addLineButton.Enabled = dataGridLignes.ParentTabItem == pageTabStrip.Tabs[0];
                        transformer.Enabled = addLineButton.Enabled;

                        // These four subscriptions are removed in ClearTabs, so a rebuild does not
                        // attach them twice.
                        huitball.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(OnAddLine);
                        itemWriteSuHo.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(OnInsertLine);
                        itemLigneValorisation.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(OnDeleteLine);
                        itemImportExcel.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(OnDeleteSelectedLines);
                    }
                    else if (control is MovableComboBox)
                    {
                        var comboboxPick = (MovableComboBox)control;
                        // Only combos sourced from DFCTPICK or DFSTPICK get the depot handlers.
                        if (comboboxPick.Source == "DFCTPICK" || comboboxPick.Source == "DFSTPICK")
                        {
                            comboboxPick.Enter += new System.EventHandler(this.OnDepotComboEnter);
                            comboboxPick.SelectedValueChangedAfterValidated += OnDepotComboValueChanged;
                            if (comboboxPick.Source == "DFCTPICK")
                                depComboBoxFE = comboboxPick;
                            if (comboboxPick.Source == "DFSTPICK")
                                depComboBoxBD = comboboxPick;
                        }
                    }
                    else if (control is MovableDateTimeBox)
                    {
                        var dateBox = (MovableDateTimeBox)control;
                        // Only the date box whose Source matches the pooled name refreshes the
                        // title after validation.
                        if (dateBox.Source == StringPool.GetString(94200))
                            dateBox.Validated += OnDateValidated;
                    }
                }

                // Runs the value-changed logic once per depot combo, so the grid's depot columns
                // match the loaded values; the handler never reads its event args, so null is
                // passed.
                if (depComboBoxFE != null)
                    OnDepotComboValueChanged(depComboBoxFE, null);
                if (depComboBoxBD != null)
                    OnDepotComboValueChanged(depComboBoxBD, null);
            }

            foreach (TransferTabItem transferTabItem in pageTabStrip.Tabs)
            {
                // Each page is docked over the form, and ResumeLayout(false) balances the
                // page.SuspendLayout call made when it was created.
                transferTabItem.Page.BringToFront();
                transferTabItem.Page.Dock = DockStyle.Fill;
                transferTabItem.Page.ResumeLayout(false);
            }

            ResumeLayout(false);

            if (Mode == TransferFormMode.Normal)
            {
                UpdateTitle();
                // Previous/next is offered only when the caller gave a navigation key.
                updown.Visible = !string.IsNullOrEmpty(_config);
            }

            if (formMode == TransferFormMode.Normal)
            {
                // A read-only document disables saving and line commands and makes the grid
                // read-only.
                if (_transferEngine.IsReadOnly)
                {
                    valider.Enabled = false;
                    addLineButton.Enabled = false;

                    if (dataGridLignes != null)
                        dataGridLignes.Grid.ReadOnly = true;
                }

                if (Globals.NomSiteValue != StringPool.GetString(23992))
                {
                    // Transform up needs type above 1; transform down needs Piece 0, type below 3
                    // and a transfer that does not exist yet, and both need an editable document.
                    // For example, a new type 2 document enables both, while type 3 enables only
                    // up. Sites matching the pooled name hide the button instead.
                    itemTransformUp.Enabled = _type > 1 && !_transferEngine.IsReadOnly;
                    itemTransformDown.Enabled = _transferEngine.Piece == 0L && _type < 3 && !_transferEngine.IsReadOnly && !_transferEngine.isExistingTransfer;
                }
                else
                {
                    transformer.Visible = false;
                }

                if (e != null)
                {
                    // Runs only on a real Load; ClearTabs passes null, so a rebuild does not
                    // configure the barcode button again.
                    RennoRio.BarcodeTerm.BarcodeTerm.ConfigureBarcodeTermButton(buttonItemBarCode, new RennoRio.BarcodeTerm.DelegateVoidBarcodeTerm(ProcessBarcode), false);
                }

                // Barcode import is disabled without a lines grid or when the engine is read-only.
                if (_transferEngine.ReadOnly || dataGridLignes == null)
                {
                    if (this.buttonItemBarCode.Enabled)
                    {
                        this.buttonItemBarCode.Enabled = false;
                    }
                }

                //Appel pour chargement des scripts du formulaire
                if (_transferEngine.Customizer2 != null && _transferEngine.Customizer2 is IFormLoadCustomizer)
                {
                    IFormLoadCustomizer customizer = (IFormLoadCustomizer)_transferEngine.Customizer2;
                    customizer.FormLoadCustomize(this);
                }

                //Appel de la fonction After read off all movable controls
                foreach (Control control in movableControlsByName.Values)
                {
                    // Every movable control is cast to IMovableControl; the form customizer has
                    // already run when the controls reread their values and switch to user mode,
                    // and RaiseFormLoaded comes last.
                    IMovableControl movableCtrl = (IMovableControl)control;
                    movableCtrl.OnAfterRead(new EventArgs());
                    movableCtrl.UserMode = true;
                }
                _transferEngine.RaiseFormLoaded();
            }

            if (formMode != TransferFormMode.Param)
            {
                // The tab strip and every rectangle or group box join the touch controls, along
                // with the pages added earlier.
                TouchControls.Add(pageTabStrip);

                foreach (Control control in movableControlsByName.Values)
                {
                    if (control is MovableRectangle || control is MovableGroupBox)
                        TouchControls.Add(control);
                }
            }
        }

        /// <summary>
        /// Fired once by the TimerOneShot that OnFormClosed creates when a new document was saved
        /// and Bouclage is set; it opens a new transfer form of TypeForBouclage.
        /// </summary>
        private void OnBouclageTimer(object sender, EventArgs e)
        {
            _ = (TimerOneShot)sender;
            Globals.MainInstance.OpenTransferNew(_transferEngine.TypeForBouclage, true);
        }

        internal static DataSet ExecuteTransferQuery(int _typ, string cfgpath)
        {
            using (MercatorApi.MercatorSqlConnection mercatorSqlConnection = new MercatorApi.MercatorSqlConnection(Globals.RepDataValue, true))
            {
                if (mercatorSqlConnection.Connection == null)
                    return null;

                // The insert command text is read from the DBC column of the PIED row with SEQUENC
                // 0.
                DataSet dataSet1 = MercatorApi.Api.Zselect(mercatorSqlConnection, "SELECT DBC,DCOR,MODIF,USERNAME FROM PIED WHERE SEQUENC=0");

                // A null result stops here; a result with no row would fail on Rows[0] below.
                if (dataSet1 == null)
                    return null;

                // The DBC text is passed through several textual replacements before becoming the
                // command.
                string str = dataSet1.Tables[0].Rows[0]["DBC"].ToString().Replace("(?i)mercator", "MERCATOR").Replace("ProgramData\\Welromex\\GescomTravail", "MercatorCOM").Replace(StringPool.GetString(940269), StringPool.GetString(940290));

                // Each row of this table becomes one execution of the command, with its columns
                // bound as parameters.
                DataTable dataTable = _Divers.BuildTableWithNewIds(_typ);

                SqlCommand sqlCommand = new SqlCommand(str);

                try
                {
                    sqlCommand.Connection = mercatorSqlConnection.Connection;
                    sqlCommand.CommandTimeout = Globals.SqlTimeoutSeconds;
                    foreach (DataRow row1 in dataTable.Rows)
                    {
                        string[] strArray = new string[0];
                        string str1 = row1["PREFUSER"].ToString().Trim();
                        // Rows whose PREFUSER is not empty and not a key of FieldListPieds are
                        // skipped.
                        if (str1 != "" && !Globals.EngineDiverse.FieldListPieds.ContainsKey(str1) && !MercatorApi.Api.StringArrayContains(strArray, str1))
                        {
                            continue;
                        }
                        foreach (DataColumn index in dataTable.Columns)
                        {
                            // Each column is bound as @ColumnName with the row's value, for
                            // example column TAG as @TAG.
                            SqlParameter p = sqlCommand.Parameters.AddWithValue("@" + index.ColumnName, row1[index]);
                        }
                        MercatorApi.Api.ZstoperrorString1 = "DATA_DBC_DEFTAB---objet parcours lignes transfert";
                        // The first failed execution stops the seeding; the rows already inserted
                        // are kept.
                        if (!MercatorApi.Api.SqlExec(sqlCommand))
                            break;
                        // The parameters are cleared after each row so the next row can add the
                        // same names again.
                        sqlCommand.Parameters.Clear();
                    }
                }
                finally
                {
                    // The command is disposed even when an execution throws; the connection is
                    // released by the using block.
                    sqlCommand?.Dispose();
                }
                return MercatorApi.Api.Zselect(mercatorSqlConnection, cfgpath, new MercatorApi.MercatorSqlParam("@aModule", "T" + _typ.ToString(), SqlDbType.Char));
            }
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // In Param mode MovableStatic gets the key first, and a true result consumes it.
            if (formMode == TransferFormMode.Param)
                if (MovableStatic.ProcessCmdKey(keyData))
                    return true;

            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Renvoie la liste des contrôles de disposition de type spécifique définis par l'utilisateur
        /// </summary>
        public List<Control> FindMovableControlsByType(Type t)
        {
            List<Control> list = new List<Control>();
            foreach (Control ctrl in MovableControls.Values)
            {
                // Matches the exact runtime type only, so subclasses of t are not returned.
                if (ctrl.GetType() == t)
                    list.Add(ctrl);
            }

            return list;
        }

        /// <summary>
        /// Renvoie la liste des contrôles de disposition avec propriété Source donnée définis par l'utilisateur (exemple : "NUM")
        /// </summary>
        public List<Control> FindMovableControlsBySource(string source)
        {
            List<Control> list = new List<Control>();
            foreach (Control ctrl in MovableControls.Values)
            {
                // Comparison ignores case through ToUpper, so "num" matches a control with Source
                // "NUM".
                if (ctrl is IMovableControlWithSource)
                    if (((IMovableControlWithSource)ctrl).Source.ToUpper() == source.ToUpper())
                        list.Add(ctrl);
            }

            return list;
        }

        public void AfterLeaveControl(Control control)
        {
            // The edit is committed first, so amounts and expressions read the new value.
            BindingContext[DataSource].EndCurrentEdit();

            // Leaving a numeric box recomputes the document amounts.
            if (control is MovableDoubleBox)
                UpdateAmountsAfterEdit();

            if (control is IMovableControl)
            {
                //--- Libellé dynamique
                var movableControl = (IMovableControl)control;
                // Dependent labels are re-evaluated so they show text based on the new value.
                if (movableControl.ExpressionsToRefresh != null)
                {
                    foreach (var movableExpression in movableControl.ExpressionsToRefresh)
                    {
                        movableExpression.Text = movableExpression.Evaluate();
                    }
                }
            }
        }

        /// <summary>
        /// une fois que la fenêtre est apparue on donne le focus au premier contrôle
        /// </summary>
        private void OnLoadFinished(object sender, EventArgs e)
        {
            // Runs on Shown and again from ClearTabs.
            if (pageTabStrip.SelectedTab != null)
                ((TransferTabItem)pageTabStrip.SelectedTab).Page.FocusFirstControl();

            // With a TICDEPOT column and read-only columns, four SQL texts from init are stored on
            // the grid. readOnlyColumnsTag gets reqSqlAllColumns, lineSourceName gets
            // reqSqlAfterInsertItem, lineTypeCode gets reqSqlChangeDepotAllLines and
            // depotColumnName gets reqSqlChangeDepotOneLine. SaveDocument uses readOnlyColumnsTag
            // and the depot handler uses lineTypeCode.
            if (formMode == TransferFormMode.Normal && dataGridLignes != null)
                if (dataGridLignes.Grid.Columns.Contains("TICDEPOT") && dataGridLignes.hasReadOnlyColumns)
                {
                    var readOnlyColumnInit = LinesEditorReadOnlyColumnStatic.init(_transferEngine, dataGridLignes.Grid);
                    dataGridLignes.readOnlyColumnsTag = readOnlyColumnInit.reqSqlAllColumns;
                    dataGridLignes.lineSourceName = readOnlyColumnInit.reqSqlAfterInsertItem;
                    dataGridLignes.lineTypeCode = readOnlyColumnInit.reqSqlChangeDepotAllLines;
                    dataGridLignes.depotColumnName = readOnlyColumnInit.reqSqlChangeDepotOneLine;
                }
        }

        private void OnFullInitialized(object sender, EventArgs e)
        {
            // Repaints the grid once the base form reports full initialization.
            if (dataGridLignes != null)
                dataGridLignes.Grid.Invalidate();
        }

        private void OnFormClosing(object sender, FormClosingEventArgs e)
        {
            // Param mode asks about unsaved layout changes from MovableStatic.Modif; Normal mode
            // asks when IsModified is true. In both modes _saved skips the prompt, and answering
            // no cancels the close.
            if (formMode == TransferFormMode.Param)
            {
                if (MovableStatic.Modif)
                    if (!Saved)
                        if (!Dialogs.AnswerYesNo(MercatorApi.Api.Iif_langue(Globals.Langue, 8)))
                            e.Cancel = true;
            }
            else
            {
                if (IsModified && !Saved)
                    if (!Dialogs.AnswerYesNo(MercatorApi.Api.Iif_langue(Globals.Langue, 8)))
                        e.Cancel = true;
            }
        }

        private void OnFormClosed(object sender, FormClosedEventArgs e)
        {
            // Param mode always ends the layout session; the engine is closed only in Normal mode.
            if (formMode == TransferFormMode.Param)
            {
                MovableStatic.EndParam();
            }

            if (formMode == TransferFormMode.Normal)
            {
                bottomBar.save_config();

                if (_transferEngine != null)
                {
                    // The bouclage timer starts only after a save of a transfer that did not exist
                    // before.
                    if (_saved && !_transferEngine.isExistingTransfer)
                        if (_transferEngine.Bouclage)
                            new TimerOneShot(new EventHandler(OnBouclageTimer));

                    //---Appel pour fin des scripts du formulaire
                    if (_transferEngine.Customizer2 != null && _transferEngine.Customizer2 is IFormClosedCustomizer)
                    {
                        IFormClosedCustomizer customizer = (IFormClosedCustomizer)_transferEngine.Customizer2;
                        customizer.FormClosedCustomize(this);
                    }

                    // The engine is closed after the customizer has seen the closed form.
                    _transferEngine.Close();
                }
            }
        }

        /// <summary>
        /// Gestion de la touche fin
        /// Cette procédure est mise à part, car elle est appelée par 2 endroits
        /// </summary>
        /// <param name="e"></param>
        public void EndKeyAction(KeyEventArgs e)
        {
            // In Param mode End acts as the validate button of the layout editor.
            if (formMode == TransferFormMode.Param)
            {
                // gestion de la touche fin elle à le même effet qu'une validation
                e.Handled = true;
                bool foo = MovableStatic.bleuProParam.buttonXProValide.Focus();
                MovableStatic.bleuProParam.buttonXProValide.PerformClickInButton();
                return;
            }

            // gestion de la touche fin elle à le même effet qu'une validation
            if (valider.Enabled && !recall_valider)
            {
                e.Handled = true;
                // The flag stays set until OnEndKeyTimer runs, so repeated End presses in between
                // are ignored.
                recall_valider = true;

                bool movableEngineOk = ControlValidator.ValidateSelectedTab(pageTabStrip);
                // The tab validation result rides in the timer's Tag, and the click happens after
                // the current key handling has finished.
                new TimerOneShot(new EventHandler(OnEndKeyTimer), movableEngineOk);
            }
        }

        private void OnEndKeyTimer(object sender, EventArgs e)
        {
            bool foo = valider.Focus();
            // The click runs only when the Tag holds false, that is when ValidateSelectedTab
            // returned false; recall_valider is cleared in every case.
            if (!Convert.ToBoolean(((System.Windows.Forms.Timer)sender).Tag))
                valider.PerformClickInButton();
            recall_valider = false;
        }

        /// <summary>
        /// Appel de la fonction pour la gestion des touches Page Up Down du formulaire
        /// </summary>
        /// <param name="e"></param>
        public void PassKeyDown(KeyEventArgs e)
        {
            this.OnKeyDown(this, e);
        }

        //Appel de la fonction pour la gestion des touches Page Up Down du formulaire
        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            // Keys.Next is Page Down and works only with more than one tab; Keys.Prior is Page Up
            // and needs a selected tab.
            if (e.KeyCode == Keys.Next)
            {
                if (pageTabStrip.Tabs.Count > 1)
                {
                    DevComponents.DotNetBar.TabItem ti = pageTabStrip.SelectedTab;
                    if (ti != null)
                    {
                        MovableStatic.InterceptPageDown(this, e);
                    }
                }
                return;
            }
            if ((e.KeyCode == Keys.Prior) && (pageTabStrip.Tabs.Count > 0))
            {
                if (pageTabStrip.SelectedTab != null)
                {
                    MovableStatic.InterceptPageUp(this, e);
                }
                return;
            }
            // End counts only without modifiers, so Shift+End or Ctrl+End is left to the focused
            // control.
            if ((e.KeyCode == Keys.End) && e.Modifiers == Keys.None)
            {
                EndKeyAction(e);
                return;
            }
        }

        /// <summary>
        /// Mise à jour de la barre de titre
        /// </summary>
        private void UpdateTitle()
        {
            // POSTE holds the document number; 0 means none has been assigned yet.
            long num = Convert.ToInt64(_transferEngine.PIEDS_D["POSTE"]);

            // Every user except admin sees the document's user name before the title.
            if (Globals.CurrentUser["USERNAME"].ToString() != "admin")
            {
                Text = _transferEngine.UserName + " - ";
            }
            else
            {
                Text = "";
            }

            // An unnumbered document shows the next number in brackets; for example, POSTE 0 with
            // GetNextNumber giving 15 shows "(15)".
            string number = num != 0 ? num.ToString() : "(" + _Divers.GetNextNumber(_transferEngine.SEQUENC, Convert.ToDateTime(_transferEngine.PIEDS_D["DAT"])) + ")";
            DateTime date = Convert.ToDateTime(_transferEngine.PIEDS_D["DAT"]);
            // The date pattern follows Globals.DateMDY and is formatted with the invariant
            // culture, so month names do not depend on the machine.
            string dateText = date.ToString(Globals.DateMDY ? StringPool.GetString(446004) : StringPool.GetString(445983), DateTimeFormatInfo.InvariantInfo);

            // Sites matching the pooled name get a shorter title without the localized prefix.
            if (Globals.NomSiteValue != StringPool.GetString(23992))
                Text += _Divers.Iif_langue(Globals.Langue, StringPool.GetString(308351), StringPool.GetString(308406), StringPool.GetString(308451)) + StringPool.GetString(973938) + MercatorController.xFunctions.xLibTypeDoc(StringPool.GetString(30349), Type, Globals.Langue) + StringPool.GetString(5243) + number + StringPool.GetString(940382) + dateText + StringPool.GetString(5243) + _transferEngine.PIEDS_D[StringPool.GetString(70131)].ToString();
            else
                Text += MercatorController.xFunctions.xLibTypeDoc(StringPool.GetString(30349), Type, Globals.Langue) + StringPool.GetString(5243) + number + " - " + dateText + StringPool.GetString(5243) + _transferEngine.PIEDS_D[StringPool.GetString(70131)].ToString();
        }

        internal void UpdateAmountsAfterEdit()
        {
            BindingContext[DataSource].EndCurrentEdit();
            // The result of UpdateAmounts is not used.
            bool foo = _transferEngine.UpdateAmounts();
        }

        private void OnDepotComboEnter(object sender, EventArgs e)
        {
            // Two cases lock the combo. One is when COMPLETE_ONTRANSFERFORM is set, the lines have
            // the pooled column and lots are in use. The other is when the pooled parameter has
            // the pooled value and serials are in use. The combo becomes read-only and remembers
            // its current value.
            if (Globals.OptionsValue.Contains("COMPLETE_ONTRANSFERFORM") && (_transferEngine.LIGNES_D.Columns.Contains(StringPool.GetString(4633)) && _transferEngine.LotEngine.LotsUsed)
                || Globals.ParamsMap[StringPool.GetString(2608)] == StringPool.GetString(2627) && _transferEngine.serialEngine.SerialsUsed)
            {
                var comboboxPick = (MovableComboBox)sender;
                comboboxPick.ReadOnly = true;
                comboboxPick.SelectedValueWhenEnter = comboboxPick.SelectedValue;
            }
        }

        private void OnDepotComboValueChanged(object sender, ComboBoxExReadOnly.SelectedValueChangedAfterValidatedEventArgs e)
        {
            var mcb = (MovableComboBox)sender;
            // The suffix is the last character of Source; for both "DFCTPICK" and "DFSTPICK" it is
            // "K".
            var depttticdepot = MercatorApi.Api.Right(mcb.Source, 1);
            if (mcb.SelectedValue != null)
            {
                // When the selection equals the pooled value, the per-line depot column is shown
                // and lines with an empty depot get Globals.DepotDef.
                if (mcb.SelectedValue.ToString() == StringPool.GetString(1947))
                {
                    if (dataGridLignes != null)
                    {
                        if (dataGridLignes.Grid.Columns.Contains(StringPool.GetString(1892) + depttticdepot))
                        {
                            dataGridLignes.Grid.Columns[StringPool.GetString(1892) + depttticdepot].Visible = true;
                            var rowlines = _transferEngine.LIGNES_D.Select(String.Format("TICDEPOT{0} IS NULL", depttticdepot));
                            foreach (var row in rowlines)
                                MercatorApi.Api.SmartReplace(row, StringPool.GetString(1892) + depttticdepot, Globals.DepotDef);
                        }
                    }
                }
                else if (mcb.SelectedValue != null && dataGridLignes != null)
                {
                    if (dataGridLignes.Grid.Columns.Contains(StringPool.GetString(1892) + depttticdepot))
                    {
                        dataGridLignes.Grid.Columns[StringPool.GetString(1892) + depttticdepot].Visible = false;
                        foreach (DataRow row in _transferEngine.LIGNES_D.Rows)
                            MercatorApi.Api.SmartReplace(row, StringPool.GetString(1892) + depttticdepot, mcb.SelectedValue);
                    }
                }
            }

            // Read-only columns are then recomputed for all lines, using the SQL stored in
            // lineTypeCode by OnLoadFinished.
            if (dataGridLignes != null && dataGridLignes.lineTypeCode != null)
                LinesEditorReadOnlyColumnStatic.changeAllLines(dataGridLignes.Grid, _transferEngine, dataGridLignes.lineTypeCode);
        }

        private void OnPreviewClick(object sender, EventArgs e)
        {
            PrintPrev(PrintPrevEnum.Preview);
        }

        private bool ValidateDelivery()
        {
            string TYPEX = _transferEngine.PIEDS_D["TYPEX"].ToString();
            string TYPEY = _transferEngine.PIEDS_D["TYPEY"].ToString();

            // Equal source and target types are refused, unless both equal the pooled value.
            if (TYPEX == TYPEY)
            {
                if (TYPEX != StringPool.GetString(1947))
                {
                    Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(298551), StringPool.GetString(298618), StringPool.GetString(298671)));
                    return false;
                }
            }

            System.Data.DataRow[] ldr = null;
            int lPos = -1;
            // The first check looks for lines missing a delivery on side 1, and on side 2 only if
            // side 1 found none; lPos records which side.
            if (TYPEX == StringPool.GetString(1947))
            {
                ldr = _transferEngine.LIGNES_D.Select(StringPool.GetString(974151));
                lPos = 1;
            }
            if (ldr == null || ldr.Length == 0)
            {
                if (TYPEY == StringPool.GetString(1947))
                {
                    ldr = _transferEngine.LIGNES_D.Select(StringPool.GetString(974214));
                    lPos = 2;
                }
            }
            if (ldr != null && ldr.Length > 0)
            {
                if (LinesEditor != null)
                {
                    // The grid gets focus, and the cell of the first offending line in the pooled
                    // column plus lPos is selected, for example suffix 2 for side 2.
                    MovableStatic.SuperFocus(LinesEditor);
                    if (LinesEditor.Grid.Columns.Contains(StringPool.GetString(1892) + lPos))
                        LinesEditor.Grid.CurrentCell = MercatorApi.Api.DataGridViewRowFromDataRow(LinesEditor.Grid, ldr[0]).Cells[StringPool.GetString(1892) + lPos];
                }

                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Des lignes n'ont pas été livrées.", "Some lines have not been delivered.", "Enkele lijnen werden niet geleverd."));
                return false;
            }

            ldr = null;
            // The second check picks one pooled filter from the two types, and lPos again selects
            // the side whose cell is focused.
            if (TYPEX == StringPool.GetString(1947) && TYPEY == StringPool.GetString(1947))
            {
                ldr = _transferEngine.LIGNES_D.Select(StringPool.GetString(974544));
                lPos = 1;
            }
            else if (TYPEX == StringPool.GetString(1947) && TYPEY != StringPool.GetString(1947))
            {
                ldr = _transferEngine.LIGNES_D.Select(string.Format(StringPool.GetString(974621), MercatorApi.Api.UnquoteSql(TYPEY)));
                lPos = 1;
            }
            else if (TYPEY == StringPool.GetString(1947) && TYPEX != StringPool.GetString(1947))
            {
                ldr = _transferEngine.LIGNES_D.Select(string.Format(StringPool.GetString(974690), MercatorApi.Api.UnquoteSql(TYPEX)));
                lPos = 2;
            }
            if (ldr != null && ldr.Length > 0)
            {
                if (LinesEditor != null)
                {
                    MovableStatic.SuperFocus(LinesEditor);
                    if (LinesEditor.Grid.Columns.Contains(StringPool.GetString(1892) + lPos))
                        LinesEditor.Grid.CurrentCell = MercatorApi.Api.DataGridViewRowFromDataRow(LinesEditor.Grid, ldr[0]).Cells[StringPool.GetString(1892) + lPos];
                }

                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(298551), StringPool.GetString(298618), StringPool.GetString(298671)));
                return false;
            }
            // Serial and lot completeness are checked last, and only when the engine requires
            // them.
            if (_transferEngine.SerialsRequired && !(_transferEngine.serialEngine.Complete()))
                return false;

            if (_transferEngine.LotsRequired)
            {
                if (!(_transferEngine.LotEngine.Complete()))
                {
                    return false;
                }
            }

            return true;
        }

        private bool CanSave()
        {
            // Always returns true, so the CanSave checks in both save paths never stop a save.
            return true;
        }

        private bool SaveDocument(bool forceInsertWork)
        {
            // forceInsertWork is false from SaveAndClose and true from SaveAndKeepOpen.
            _Divers.RunRandomCheck(Convert.ToDateTime(_transferEngine.PIEDS_D["DAT"]));
            foreach (Control control in movableControlsByName.Values)
            {
                // Every movable control writes its value before the engine saves and leaves user
                // mode while the save runs.
                IMovableControl ctrl = (IMovableControl)control;
                ctrl.OnBeforeWrite(new EventArgs());
                ctrl.UserMode = false;
            }

            bool bOnAfterWrite = _transferEngine.Save(forceInsertWork, null, null);

            // After the save, read-only line columns are recomputed from readOnlyColumnsTag.
            if (dataGridLignes != null && dataGridLignes.readOnlyColumnsTag != null)
                LinesEditorReadOnlyColumnStatic.changeAllLines(dataGridLignes.Grid, _transferEngine, dataGridLignes.readOnlyColumnsTag);

            foreach (Control control in movableControlsByName.Values)
            {
                IMovableControl ctrl = (IMovableControl)control;

                // OnAfterWrite runs only after a successful save; an exception from one control is
                // shown and the loop goes on, and user mode is restored for every control either
                // way.
                if (bOnAfterWrite)
                    try
                    {
                        ctrl.OnAfterWrite(new EventArgs());
                    }
                    catch (Exception ex)
                    {
                        Dialogs.ShowException(string.Format(StringPool.GetString(974759), ctrl.Name), ex);
                    }
                ctrl.UserMode = true;
            }

            if (bOnAfterWrite)
            {
                // After a successful save, labels print when the SEQUENC MODIF flag is set, then
                // the document output runs in print mode; both results are ignored.
                if (Convert.ToBoolean(_transferEngine.SEQUENC["MODIF"]))
                {
                    bool u11 = _transferEngine.PrintLabels(false);
                }

                bool u1 = _transferEngine.ExecuteOutput(PrintPrevEnum.Print, false);
            }
            return bOnAfterWrite;
        }

        public void SaveClose()
        {
            // Entry for callers outside the form; it does nothing while the save-and-close item is
            // disabled.
            if (itemSave.Enabled)
                SaveAndClose(null, null);
        }

        internal void SaveAndClose(object sender, EventArgs e)
        {
            // The form is disabled for the whole save; isSaving keeps IsModified working while
            // valider may be disabled.
            isSaving = true;
            this.Enabled = false;

            SaveAndCloseCore(sender, e);

            this.Enabled = true;
            isSaving = false;
        }

        /// <summary>
        /// Enregistre le document puis ferme la fenêtre
        /// </summary>
        private void SaveAndCloseCore(object sender, EventArgs e)
        {
            // Delivery is checked even when nothing changed.
            if (!(ValidateDelivery()))
                return;

            // An unchanged document closes at once and is marked saved, so OnFormClosing does not
            // prompt.
            if (!(IsModified))
            {
                _saved = true;
                this.Close();
                return;
            }

            if (!(CanSave()))
                return;

            if (!IgnoreModifPrompt)
            {
                if (!Dialogs.AnswerYesNo(MercatorApi.Api.Iif_langue(Globals.Langue, 9)))
                {
                    return;
                }
            }

            bool Ret = SaveDocument(false);

            if (Ret)
            {
                _saved = true;
                this.Close();
            }
            else
            {
                // On failure a message appears only when the engine asked to abort.
                if (_transferEngine.AbortRequested)
                    Dialogs.Stop(_transferEngine.LastError);
            }
        }

        public void SaveOnly()
        {
            // Entry for callers outside the form; it does nothing while the save-only item is
            // disabled.
            if(itemAdd.Enabled)
            {
            SaveAndKeepOpen(null, null);
        }
        }

        internal void SaveAndKeepOpen(object sender, EventArgs e)
        {
            isSaving = true;
            this.Enabled = false;

            SaveAndKeepOpenCore(sender, e);

            this.Enabled = true;
            isSaving = false;
        }

        internal void SaveAndKeepOpenCore(object sender, EventArgs e)
        {
            saveSucceeded = false;

            if (!ValidateDelivery())
                return;

            // An unchanged document does nothing and leaves saveSucceeded false.
            if (IsModified)
            {
                if (!CanSave())
                    return;

                if (!IgnoreModifPrompt)
                {
                    if (!Dialogs.AnswerYesNo(MercatorApi.Api.Iif_langue(Globals.Langue, 9)))
                        return;
                }

                bool Ret = SaveDocument(true);

                if (Ret)
                {
                    // The title is refreshed because saving can assign the document number shown
                    // there.
                    this.UpdateTitle();
                    saveSucceeded = true;
                }
                else
                {
                    if (_transferEngine.AbortRequested)
                        Dialogs.Stop(_transferEngine.LastError);
                }
            }
        }

        private void OnAnnulerFiche(object sender, EventArgs e)
        {
            // Closing goes through OnFormClosing, which asks before discarding changes.
            this.Close();
        }

        private void OnCancellFiche(object sender, EventArgs e)
        {
            if (!(IsModified))
                return;

            if (!(Dialogs.AnswerYesNo(MercatorApi.Api.Iif_langue(Globals.Langue, 8))))
                return;

            //On rétablit les données dans l'état d'avant l'édition
            _transferEngine.DocumentData.RejectChanges();

            //Appel de la fonction After read off all movable controls
            foreach (Control control in MovableControls.Values)
            {
                IMovableControl movableCtrl = (IMovableControl)control;
                movableCtrl.OnAfterRead(new EventArgs());
            }
        }

        #region Navigation next prev

        private void OnPreviousClick(object sender, EventArgs e)
        {
            NavigateTo(RennoRio.GridPro.NextPrevDir.Prev);
        }

        private void OnNextClick(object sender, EventArgs e)
        {
            NavigateTo(RennoRio.GridPro.NextPrevDir.Next);
        }

        private void NavigateTo(RennoRio.GridPro.NextPrevDir dir)
        {
            if (string.IsNullOrEmpty(_config))
                return;

            // Yes/no/cancel: 3 stays on this document, 1 saves through _transferEngine.Save, and
            // any other answer goes on without saving.
            if (IsModified)
            {
                int promptanswere = Dialogs.AnswerYesNoCancel(MercatorApi.Api.Iif_langue(Globals.Langue, 9));

                if (promptanswere == 3)
                    return;

                if (promptanswere == 1)
                    if (!_transferEngine.Save())
                        return;
            }

            bottomBar.save_config();
            string oldnum;
            // Keys with the pooled prefix are resolved through the history list, all others
            // through the open forms.
            if (_config.StartsWith(StringPool.GetString(773342)))
            {
                oldnum = Globals.MainInstance.FindNextPrevControl(_config, dir, "hist");
            }
            else
            {
                oldnum = Globals.MainInstance.FindNextPrevInOpenForm(_config, dir, "current");
            }

            if (oldnum == "")
                return;

            // The result must split into exactly five '|' parts; parts 1 to 3 give type, key text
            // and id. For example "a|2|x|15|b" gives type 2, key "x" and id 15.
            string[] rubis = oldnum.Split(new char[] { '|' });
            if (rubis.Length != 5)
                return;
            var type = Int32.Parse(rubis[1]);
            var constrePIED = rubis[2];
            var idPIED = Int64.Parse(rubis[3]);

            // Navigation stops when that document already has an open transfer form.
            if (Globals.MainInstance.FindOpenTransferForm(constrePIED, idPIED, null))
                return;

            var nettransferEngine = TransferEngine.OpenDocument(type, constrePIED, idPIED, false, TransferEngine.ContextEnum.UserInterface);

            if (nettransferEngine.DocumentData != null)
            {
                // The new form is built with positionSetByCaller true and takes this form's size
                // and position. When hosted, the position is taken relative to the parent window
                // rectangle.
                TransferForm tr = new TransferForm(type, TransferFormMode.Normal, nettransferEngine, _config, true);
                // Accepting changes makes the new form start unmodified.
                nettransferEngine.DocumentData.AcceptChanges();
                tr.Size = this.Size;
                if (!Globals.HostedInVfpFlag)
                    tr.Location = this.Location;
                else
                {
                    var WinParentRect = MercatorWM.WMdll.GetWindowRectangle(Globals.ScreenHandle);
                    tr.Location = new Point(this.Location.X - WinParentRect.X
                                            , this.Location.Y - WinParentRect.Y);
                }
                tr.Show(Globals.iw);
                // _saved is set so closing this form does not prompt again.
                _saved = true;
                this.Close();
            }
        }

        /// <summary>
        /// Fonction permettant de rafraichir les historiques et les widgets de transferts ouverts
        /// </summary>
        internal void RefreshOpenForms()
        {
            // OpenForms is copied first, so forms opened or closed during a reload do not break
            // the enumeration.
            System.Windows.Forms.Form[] aOpenedForms = new System.Windows.Forms.Form[System.Windows.Forms.Application.OpenForms.Count];
            int i = 0;
            foreach (var v in System.Windows.Forms.Application.OpenForms)
            {
                System.Windows.Forms.Form f = (System.Windows.Forms.Form)(v);
                aOpenedForms[i] = f;
                ++i;
            }
            foreach (System.Windows.Forms.Form f in aOpenedForms)
            {
                // Only visible, undisposed history forms are reloaded.
                if (f.Visible)
                {
                    if (!f.IsDisposed)
                    {
                        if (f is HistTransfForm)
                        {
                            var historique = (HistTransfForm)f;
                            historique.ReloadWithSnapshot();
                        }
                    }
                }
            }

            // From version 850, every widget implementing IRefreshTransfers inside a
            // WidgetContainer of the starter form's Hublot is refreshed as well.
            if (Globals.VersionNumber >= 850)
            {
                if (Globals.StarterMainFormInstance != null)
                {
                    foreach (System.Windows.Forms.Control ctrl in Globals.StarterMainFormInstance.Hublot.Controls)
                    {
                        if (ctrl is RennoRio.Widgets.WidgetContainer)
                        {
                            foreach (System.Windows.Forms.Control ctrl2 in ctrl.Controls)
                            {
                                if (ctrl2 is RennoRio.Widgets.Interfaces.IRefreshTransfers)
                                {
                                    ((RennoRio.Widgets.Interfaces.IRefreshTransfers)ctrl2).RefreshContent();
                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Nettoyage avant génération de la fenêtre
        /// </summary>
        internal void ClearTabs()
        {
            // Disposes every page and removes its tab from componentContainer before the strip is
            // cleared.
            foreach (TransferTabItem item in pageTabStrip.Tabs)
            {
                item.Page.Dispose();
                componentContainer.Remove(item);
            }
            pageTabStrip.Tabs.Clear();

            // The type is reread from the engine, so the rebuilt layout matches the document's
            // current type.
            _type = _transferEngine.Type;

            // These removals mirror the subscriptions in SetTransfer, so the rebuild leaves
            // exactly one handler per item.
            huitball.Execute -= new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(OnAddLine);
            itemWriteSuHo.Execute -= new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(OnInsertLine);
            itemLigneValorisation.Execute -= new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(OnDeleteLine);
            itemImportExcel.Execute -= new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(OnDeleteSelectedLines);

            dataGridLignes = null;

            // Null args make SetTransfer skip the barcode setup, which is done only on Load.
            SetTransfer(null, null);
            OnLoadFinished(null, null);

            base.OnResize(new EventArgs());

            UpdateAmountsAfterEdit();
        }

        private void OnTransformUp(object sender, EventArgs e)
        {
            // An error is shown only when the engine left a non-empty lastError.
            if (!_transferEngine.TransformUp())
                if (!string.IsNullOrEmpty(_transferEngine.lastError))
                    Dialogs.Stop(_transferEngine.lastError);
        }

        private void OnTransformDown(object sender, EventArgs e)
        {
            if (!_transferEngine.TransformDown())
                if (!string.IsNullOrEmpty(_transferEngine.lastError))
                    Dialogs.Stop(_transferEngine.lastError);

        }

        private void ProcessBarcode(RennoRio.BarcodeTerm.BarcodeTerm barcodeTerm)
        {
            // Callback handed to ConfigureBarcodeTermButton; the terminal imports items into this
            // form.
            barcodeTerm.ProcessImportItems(this);
        }

        private void OnDateValidated(object sender, EventArgs e)
        {
            if (veutpasgarder) return;
            veutpasgarder = true;

            MovableDateTimeBox mdb = (MovableDateTimeBox)sender;

            // The title is refreshed only when an editable date differs from its value on entry.
            if (!mdb.ReadOnly)
            {
                if (mdb.Value != mdb.ValueWhenEnter)
                {
                    //---à sa modification il faut mettre à jour le titre
                    UpdateTitle();
                }
            }
            veutpasgarder = false;
        }

        internal void SubscribeVisibleChanged()
        {
            // VisibleChanged is subscribed only when HIST_UPDATEONGLOOKAT is absent.
            if (!Globals.OptionsValue.Contains("HIST_UPDATEONGLOOKAT"))
            {
                VisibleChanged += OnVisibleChanged;
            }
        }

        private void OnVisibleChanged(object sender, EventArgs e)
        {
        }

        private void OnAddLine(object sender, EventArgs e)
        {
            // These handlers are wired only when dataGridLignes is set, and they forward to it.
            dataGridLignes.AddLine(sender, e);
        }

        private void OnInsertLine(object sender, EventArgs e)
        {
            dataGridLignes.InsertLine(sender, e);
        }

        private void OnDeleteLine(object sender, EventArgs e)
        {
            dataGridLignes.DeleteLine(sender, e);
        }

        private void OnDeleteSelectedLines(object sender, EventArgs e)
        {
            dataGridLignes.DeleteSelectedLines(sender, e);
        }

        public void PrintPrev(PrintPrevEnum printMode)
        {
            // Only Normal mode prints, and the Variable and eInvoice modes are ignored here.
            if (formMode != TransferFormMode.Normal || printMode == PrintPrevEnum.Variable || printMode == PrintPrevEnum.eInvoice)
                return;

            if (dataGridLignes != null)
            {
                // Any open grid edit is ended through annuler before the output runs.
                dataGridLignes.Grid.EndEditForFlush(annuler);
            }

            _transferEngine.ExecuteOutput(printMode, true);
        }

        /// <summary>
        /// Active le bouton des lignes uniquement sur l'onglet qui contient la grille des lignes
        /// </summary>
        private void OnSelectedTabChanged(object sender, DevComponents.DotNetBar.TabStripTabChangedEventArgs e)
        {
            // Line commands are enabled only on the grid's tab, for an editable document with an
            // enabled grid.
            if (dataGridLignes != null)
                addLineButton.Enabled = (dataGridLignes.ParentTabItem == e.NewTab) && !_transferEngine.IsReadOnly && dataGridLignes.Enabled;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Disposing the container also releases the TransferTabItem instances registered
                // in it.
                if (componentContainer != null)
                {
                    componentContainer.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Builds the fixed frame: tab strip on top and the bottom bar with six drop-down buttons.
        /// It also subscribes the form events; the line menu items get their handlers later in
        /// SetTransfer.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TransferForm));
            this.pageTabStrip = new RennoRio._BaseClasses.TabStrip();
            this.button1 = new System.Windows.Forms.Button();
            this.bottomBar = new RennoRio.BoutonsPro.BleuPro();
            this.valider = new RennoRio.BoutonsPro.ButtonXPro();
            this.itemSave = new RennoRio.BoutonsPro.ButtonItemPro();
            this.itemAdd = new RennoRio.BoutonsPro.ButtonItemPro();
            this.annuler = new RennoRio.BoutonsPro.ButtonXPro();
            this.itemAnnuler = new RennoRio.BoutonsPro.ButtonItemPro();
            this.cancelNoCloseItem = new RennoRio.BoutonsPro.ButtonItemPro();
            this.updown = new RennoRio.BoutonsPro.ButtonXPro();
            this.itemUp = new RennoRio.BoutonsPro.ButtonItemPro();
            this.itemDown = new RennoRio.BoutonsPro.ButtonItemPro();
            this.transformer = new RennoRio.BoutonsPro.ButtonXPro();
            this.itemTransformUp = new RennoRio.BoutonsPro.ButtonItemPro();
            this.itemTransformDown = new RennoRio.BoutonsPro.ButtonItemPro();
            this.others = new RennoRio.BoutonsPro.ButtonXPro();
            this.buttonItemBarCode = new RennoRio.BoutonsPro.ButtonItemPro();
            this.addLineButton = new RennoRio.BoutonsPro.ButtonXPro();
            this.huitball = new RennoRio.BoutonsPro.ButtonItemPro();
            this.itemWriteSuHo = new RennoRio.BoutonsPro.ButtonItemPro();
            this.itemLigneValorisation = new RennoRio.BoutonsPro.ButtonItemPro();
            this.itemImportExcel = new RennoRio.BoutonsPro.ButtonItemPro();
            this.pageTabStrip.SuspendLayout();
            this.bottomBar.SuspendLayout();
            this.SuspendLayout();
            // 
            // pageTabStrip
            // 
            this.pageTabStrip.AutoSelectAttachedControl = true;
            this.pageTabStrip.CanReorderTabs = false;
            this.pageTabStrip.CloseButtonVisible = false;
            this.pageTabStrip.Controls.Add(this.button1);
            this.pageTabStrip.Cursor = System.Windows.Forms.Cursors.Default;
            this.pageTabStrip.Dock = System.Windows.Forms.DockStyle.Top;
            this.pageTabStrip.Location = new System.Drawing.Point(0, 0);
            this.pageTabStrip.Name = "theTabStrip";
            this.pageTabStrip.SelectedTab = null;
            this.pageTabStrip.SelectedTabFont = new System.Drawing.Font("Segoe UI", 8.25F);
            this.pageTabStrip.Size = new System.Drawing.Size(849, 38);
            this.pageTabStrip.Style = DevComponents.DotNetBar.eTabStripStyle.Office2007Dock;
            this.pageTabStrip.TabAlignment = DevComponents.DotNetBar.eTabStripAlignment.Left;
            this.pageTabStrip.TabIndex = 0;
            this.pageTabStrip.TabLayoutType = DevComponents.DotNetBar.eTabLayoutType.FixedWithNavigationBox;
            this.pageTabStrip.SelectedTabChanged += new DevComponents.DotNetBar.TabStrip.SelectedTabChangedEventHandler(this.OnSelectedTabChanged);
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(364, 0);
            this.button1.Name = StringPool.GetString(947694);
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 0;
            this.button1.Text = StringPool.GetString(947694);
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Visible = false;
            this.button1.Click += new System.EventHandler(this.OnPreviewClick);
            // 
            // bottomBar
            // 
            this.bottomBar.Controls.Add(this.valider);
            this.bottomBar.Controls.Add(this.annuler);
            this.bottomBar.Controls.Add(this.updown);
            this.bottomBar.Controls.Add(this.transformer);
            this.bottomBar.Controls.Add(this.others);
            this.bottomBar.Controls.Add(this.addLineButton);
            this.bottomBar.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.bottomBar.Location = new System.Drawing.Point(0, 466);
            this.bottomBar.MaximumSize = new System.Drawing.Size(0, 0);
            this.bottomBar.MinimumSize = new System.Drawing.Size(0, 0);
            this.bottomBar.Name = "bleuPro";
            this.bottomBar.PrefUserName = null;
            this.bottomBar.Size = new System.Drawing.Size(849, 58);
            this.bottomBar.TabIndex = 1;
            // 
            // valider
            // 
            this.valider.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.valider.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.valider.Image = Resources2.saveclose32;
            this.valider.Location = new System.Drawing.Point(673, 5);
            this.valider.Name = "valider";
            this.valider.Size = new System.Drawing.Size(120, 48);
            this.valider.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.itemSave,
            this.itemAdd});
            this.valider.SubItemsExpandWidth = 16;
            this.valider.TabIndex = 5;
            this.valider.Text = "Enregistrer\r\n& Fermer";
            this.valider.TextE = "Save\r\n& Exit";
            this.valider.TextN = "Bewaren \r\n& Sluiten";
            // 
            // itemSave
            // 
            this.itemSave.GlobalItem = false;
            this.itemSave.Image = Resources2.saveclose16;
            this.itemSave.Image32 = Resources2.saveclose32;
            this.itemSave.Name = "itemSave";
            this.itemSave.Text = "Enregistrer\r\n& Fermer";
            this.itemSave.TextE = "Save\r\n& Exit";
            this.itemSave.TextN = "Bewaren \r\n& Sluiten";
            this.itemSave.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.SaveAndClose);
            // 
            // itemAdd
            // 
            this.itemAdd.GlobalItem = false;
            this.itemAdd.Image = Resources2.saveonly16;
            this.itemAdd.Image32 = Resources2.saveonly32;
            this.itemAdd.Name = "itemAdd";
            this.itemAdd.Text = "Enregistrer";
            this.itemAdd.TextE = "Save";
            this.itemAdd.TextN = "Bewaren ";
            this.itemAdd.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.SaveAndKeepOpen);
            // 
            // annuler
            // 
            this.annuler.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.annuler.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.annuler.Image = Resources2.cancelclose32;
            this.annuler.Location = new System.Drawing.Point(544, 5);
            this.annuler.Name = "annuler";
            this.annuler.Size = new System.Drawing.Size(120, 48);
            this.annuler.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.itemAnnuler,
            this.cancelNoCloseItem});
            this.annuler.SubItemsExpandWidth = 16;
            this.annuler.TabIndex = 4;
            this.annuler.Text = "Fermer ";
            this.annuler.TextE = "Exit";
            this.annuler.TextN = "Sluiten";
            // 
            // itemAnnuler
            // 
            this.itemAnnuler.GlobalItem = false;
            this.itemAnnuler.Image = Resources2.cancelclose16;
            this.itemAnnuler.Image32 = Resources2.cancelclose32;
            this.itemAnnuler.Name = "itemAnnuler";
            this.itemAnnuler.Text = "Fermer ";
            this.itemAnnuler.TextE = "Exit";
            this.itemAnnuler.TextN = "Sluiten";
            this.itemAnnuler.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.OnAnnulerFiche);
            // 
            // cancelNoCloseItem
            // 
            this.cancelNoCloseItem.GlobalItem = false;
            this.cancelNoCloseItem.Image = Resources2.cancelnoclose16;
            this.cancelNoCloseItem.Image32 = Resources2.cancelnoclose32;
            this.cancelNoCloseItem.Name = "itemCancelNoClose";
            this.cancelNoCloseItem.Text = "Annuler les modifications";
            this.cancelNoCloseItem.TextE = "Undo modifications";
            this.cancelNoCloseItem.TextN = "Veranderingen ongedaan maken";
            this.cancelNoCloseItem.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.OnCancellFiche);
            // 
            // updown
            // 
            this.updown.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.updown.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.updown.Image = Resources2.up32;
            this.updown.Location = new System.Drawing.Point(413, 5);
            this.updown.Name = "updown";
            this.updown.Size = new System.Drawing.Size(120, 48);
            this.updown.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.itemUp,
            this.itemDown});
            this.updown.SubItemsExpandWidth = 16;
            this.updown.TabIndex = 3;
            this.updown.Text = StringPool.GetString(947722);
            this.updown.TextE = "Prev/Next \r\nCtrl + Up/Down";
            this.updown.TextN = "Opwaarts / Beneden\r\nCtrl + Opwaarts / Neerwaarts";
            // 
            // itemUp
            // 
            this.itemUp.GlobalItem = false;
            this.itemUp.Image = Resources2.up16;
            this.itemUp.Image32 = Resources2.up32;
            this.itemUp.Name = "itemUp";
            this.itemUp.Text = StringPool.GetString(947722);
            this.itemUp.TextE = "Prev/Next";
            this.itemUp.TextN = "Opwaarts / Beneden";
            this.itemUp.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.OnPreviousClick);
            // 
            // itemDown
            // 
            this.itemDown.GlobalItem = false;
            this.itemDown.Image = Resources2.down16;
            this.itemDown.Image32 = Resources2.down32;
            this.itemDown.Name = "itemDown";
            this.itemDown.Text = "Haut/Bas";
            this.itemDown.TextE = StringPool.GetString(947930);
            this.itemDown.TextN = StringPool.GetString(947957);
            this.itemDown.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.OnNextClick);
            // 
            // transformer
            // 
            this.transformer.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.transformer.Enabled = false;
            this.transformer.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.transformer.Image = Resources2.transform_up32;
            this.transformer.Location = new System.Drawing.Point(284, 5);
            this.transformer.Name = "transformer";
            this.transformer.Size = new System.Drawing.Size(120, 48);
            this.transformer.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.itemTransformUp,
            this.itemTransformDown});
            this.transformer.SubItemsExpandWidth = 16;
            this.transformer.TabIndex = 2;
            this.transformer.Text = StringPool.GetString(948013);
            this.transformer.TextE = StringPool.GetString(948046);
            this.transformer.TextN = StringPool.GetString(948073);
            // 
            // itemTransformUp
            // 
            this.itemTransformUp.GlobalItem = false;
            this.itemTransformUp.Image = Resources2.transform_up16;
            this.itemTransformUp.Image32 = Resources2.transform_up32;
            this.itemTransformUp.Name = "itemTransformUp";
            this.itemTransformUp.Text = StringPool.GetString(948013);
            this.itemTransformUp.TextE = StringPool.GetString(948046);
            this.itemTransformUp.TextN = StringPool.GetString(948073);
            this.itemTransformUp.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.OnTransformUp);
            // 
            // itemTransformDown
            // 
            this.itemTransformDown.GlobalItem = false;
            this.itemTransformDown.Image = Resources2.transform_down16;
            this.itemTransformDown.Image32 = Resources2.transform_down32;
            this.itemTransformDown.Name = "itemTransformDown";
            this.itemTransformDown.Text = "Transformer bas";
            this.itemTransformDown.TextE = "Transform down";
            this.itemTransformDown.TextN = "Transformer naar beneden";
            this.itemTransformDown.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.OnTransformDown);
            // 
            // others
            // 
            this.others.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.others.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.others.Image = Resources2.pda32;
            this.others.Location = new System.Drawing.Point(153, 5);
            this.others.Name = "others";
            this.others.Size = new System.Drawing.Size(120, 48);
            this.others.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.buttonItemBarCode});
            this.others.SubItemsExpandWidth = 16;
            this.others.TabIndex = 1;
            this.others.Text = "Autres";
            this.others.TextE = StringPool.GetString(850895);
            this.others.TextN = StringPool.GetString(850895);
            // 
            // buttonItemBarCode
            // 
            this.buttonItemBarCode.GlobalItem = false;
            this.buttonItemBarCode.Image = Resources2.pda16;
            this.buttonItemBarCode.Image32 = Resources2.pda32;
            this.buttonItemBarCode.Name = "buttonItemBarCode";
            this.buttonItemBarCode.Text = "Autres";
            this.buttonItemBarCode.TextE = StringPool.GetString(850895);
            this.buttonItemBarCode.TextN = StringPool.GetString(850895);
            // 
            // addLineButton
            // 
            this.addLineButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.addLineButton.Enabled = false;
            this.addLineButton.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.addLineButton.Image = Resources2.wadd32;
            this.addLineButton.Location = new System.Drawing.Point(12, 5);
            this.addLineButton.Name = "lignes";
            this.addLineButton.Size = new System.Drawing.Size(120, 48);
            this.addLineButton.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.huitball,
            this.itemWriteSuHo,
            this.itemLigneValorisation,
            this.itemImportExcel});
            this.addLineButton.SubItemsExpandWidth = 16;
            this.addLineButton.TabIndex = 0;
            this.addLineButton.Text = "Lignes";
            this.addLineButton.TextE = "Lines";
            this.addLineButton.TextN = "Lijnen";
            // 
            // huitball
            // 
            this.huitball.GlobalItem = false;
            this.huitball.Image = Resources2.wadd16;
            this.huitball.Image32 = Resources2.wadd32;
            this.huitball.Name = "huitball";
            this.huitball.Text = "Lignes";
            this.huitball.TextE = "Lines";
            this.huitball.TextN = "Lijnen";
            // 
            // itemWriteSuHo
            // 
            this.itemWriteSuHo.GlobalItem = false;
            this.itemWriteSuHo.Image = Resources2.wins16;
            this.itemWriteSuHo.Image32 = Resources2.wins32;
            this.itemWriteSuHo.Name = "itemWriteSuHo";
            this.itemWriteSuHo.Text = "Correction du projet";
            this.itemWriteSuHo.TextE = "Project correction";
            this.itemWriteSuHo.TextN = "Correctie van het project";
            // 
            // itemLigneValorisation
            // 
            this.itemLigneValorisation.GlobalItem = false;
            this.itemLigneValorisation.Image = Resources2.wrem16;
            this.itemLigneValorisation.Image32 = Resources2.wrem32;
            this.itemLigneValorisation.Name = "itemLigneValorisation";
            this.itemLigneValorisation.Text = StringPool.GetString(352940);
            this.itemLigneValorisation.TextE = StringPool.GetString(353062);
            this.itemLigneValorisation.TextN = StringPool.GetString(353085);
            // 
            // itemImportExcel
            // 
            this.itemImportExcel.GlobalItem = false;
            this.itemImportExcel.Image = Resources2.wdel16;
            this.itemImportExcel.Image32 = Resources2.wdel32;
            this.itemImportExcel.Name = "itemImportExcel";
            this.itemImportExcel.Text = StringPool.GetString(876592);
            this.itemImportExcel.TextE = StringPool.GetString(876647);
            this.itemImportExcel.TextN = StringPool.GetString(876680);
            // 
            // TransferForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(849, 524);
            this.Controls.Add(this.bottomBar);
            this.Controls.Add(this.pageTabStrip);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(800, 560);
            this.Name = "TransferForm";
            this.Text = "TransfertForm";
            this.FullInitialized += new System.EventHandler(this.OnFullInitialized);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnFormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.OnFormClosed);
            this.Shown += new System.EventHandler(this.OnLoadFinished);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnKeyDown);
            this.pageTabStrip.ResumeLayout(false);
            this.bottomBar.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        #region Private Fields

        /// <summary>
        /// Le composant conteneur
        /// </summary>
        internal System.ComponentModel.IContainer componentContainer;

        private System.Windows.Forms.Button button1;
        internal RennoRio.BoutonsPro.BleuPro bottomBar;
        /// <summary>
        /// Its Enabled state also feeds IsModified, which reports no change when it is disabled
        /// outside a save.
        /// </summary>
        public RennoRio.BoutonsPro.ButtonXPro valider;
        private RennoRio.BoutonsPro.ButtonItemPro itemSave;
        private RennoRio.BoutonsPro.ButtonItemPro itemAdd;
        public RennoRio.BoutonsPro.ButtonXPro annuler;
        private RennoRio.BoutonsPro.ButtonItemPro itemAnnuler;
        public RennoRio.BoutonsPro.ButtonXPro updown;
        private RennoRio.BoutonsPro.ButtonItemPro itemUp;
        private RennoRio.BoutonsPro.ButtonItemPro itemDown;
        public RennoRio.BoutonsPro.ButtonXPro transformer;
        private RennoRio.BoutonsPro.ButtonItemPro itemTransformUp;
        /// <summary>
        /// The line menu items; their Execute handlers are attached in SetTransfer only when a
        /// LinesEditor exists and removed in ClearTabs.
        /// </summary>
        private RennoRio.BoutonsPro.ButtonItemPro huitball;
        private RennoRio.BoutonsPro.ButtonItemPro itemWriteSuHo;
        private RennoRio.BoutonsPro.ButtonItemPro itemLigneValorisation;
        private RennoRio.BoutonsPro.ButtonItemPro itemImportExcel;
        internal RennoRio._BaseClasses.TabStrip pageTabStrip;
        internal RennoRio.BoutonsPro.ButtonItemPro cancelNoCloseItem;
        /// <summary>
        /// Enabled by SetTransfer and OnSelectedTabChanged only while the grid's tab is selected.
        /// </summary>
        internal RennoRio.BoutonsPro.ButtonXPro addLineButton;
        private RennoRio.BoutonsPro.ButtonItemPro itemTransformDown;

        public RennoRio.BoutonsPro.ButtonXPro others;

        private RennoRio.BoutonsPro.ButtonItemPro buttonItemBarCode;
        #endregion

        /// <summary>
        /// These explicit members forward to the Form members, so code holding only
        /// IFormForMovableControls works on this form.
        /// </summary>
        string IFormForMovableControls.Name
        {
            get
            {
                return Name;
            }
            set
            {
                Name = value;
            }
        }

        bool IFormForMovableControls.Enabled
        {
            get
            {
                return Enabled;
            }
            set
            {
                Enabled = value;
            }
        }

        System.Windows.Forms.Control.ControlCollection IFormForMovableControls.Controls
        {
            get
            {
                return Controls;
            }
        }

        void IFormForMovableControls.Close()
        {
            Close();
        }

        void IFormForMovableControls.SuspendLayout()
        {
            SuspendLayout();
        }

        void IFormForMovableControls.ResumeLayout(bool performLayout)
        {
            ResumeLayout(performLayout);
        }
    }
}
