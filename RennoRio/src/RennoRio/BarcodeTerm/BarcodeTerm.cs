/*
 * Abstract base for a barcode terminal. It picks a display label, lets an optional customizer
 * object created by reflection observe creation, disposal and the generated lookup text, and reads
 * and writes the terminal's setup as XML in mt_barcodeterm keyed by TermId. ProcessImportItems
 * gets scanned rows from the subclass's ImportDataFromTerminal and puts each code into the lines
 * table of the context form. It raises BeforeInsert and AfterInsert around each row and ends with
 * AfterImportDataFromTerminal. Static helpers map the XGun parameters to a subclass instance and
 * wire buttons to callbacks through BarcodeTermBinding tags.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;

using MercatorApi;
using RennoRio.Forms;
using RennoRio.Forms.Billing;
using RennoRio.Forms.Transfer;
using RennoRio.Forms.Inventory;
using RennoRio.Forms.Gescom;
using RennoRio.Wait;
using RennoRio.BoutonsPro;
using RennoRio._BaseClasses;
using RennoRio.Sig.SigClasses;
using RennoRio.BarcodeTerm.BarcodeTermClasses;
using RennoRio.BarcodeTerm.BarcodeTermInterfaces;
using RennoRio.ICustomizers;
using Dialogs2;


namespace RennoRio.BarcodeTerm
{
    /// <summary>
    /// Subclasses supply the default setup, the pre-setup decision, the setup dialog type, the
    /// import itself and the menu entries. Dispose only notifies the customizer; the class holds
    /// nothing else that Dispose releases.
    /// </summary>
    public abstract class BarcodeTerm : IDisposable  
    {

        /// <summary>
        /// Set once by the constructor; TermId, SetupDataRead and RefreshGlobalBarcodeTerm all
        /// depend on its name.
        /// </summary>
        protected BarcodeTermEnum   _barcodeTermEnum;
        protected string            _text                   = "";
        /// <summary>
        /// Null when reflection finds no customizer type; every customizer hook in this class is
        /// then skipped.
        /// </summary>
        internal object             customizerInstance;                     // Customizer
        /// <summary>
        /// In this class it is only ever reset to null, by OnDataImportedFromTerminal after its
        /// handlers run.
        /// </summary>
        protected string            _file;
        /// <summary>
        /// Cached setup, returned by SetupData. SetupDataRead sets it, and so does SetUp when the
        /// cache was still null and the dialog was confirmed.
        /// </summary>
        internal DataTable          setupTable;
        
        #region PreSetUp
        //
        // Constructeur
        //
        //
        public BarcodeTerm(BarcodeTermEnum barcodeTermEnum)
            : this(barcodeTermEnum, null)
        {
        }
        //
        //
        public BarcodeTerm(BarcodeTermEnum barcodeTermEnum, string text)
        {
            // A null or empty text falls back to the language label for the enum name, so the
            // one-argument constructor, which passes null, always takes its label from
            // _Divers.BarcodeTermKindLabel.
            _barcodeTermEnum = barcodeTermEnum;
            if (!String.IsNullOrEmpty(text))
            {
                _text = text;
            }
            else
            {
                // Remplir _text à partir de la langue
                _text = _Divers.BarcodeTermKindLabel(_barcodeTermEnum.ToString(), Globals.Langue.ToString());
            }

            // The customizer is looked up by type name in the RennoRio assembly each time a
            // terminal is built. Its IBarcodeTermCreated call runs from the base constructor,
            // before any derived constructor body, so the customizer sees an object whose subclass
            // fields are still unset.
            customizerInstance = _Divers.InstanciateObjectWithReflection("RennoRio.BarcodeTerm.BarcodeTermPersoLanbenia", "RennoRio");
            if (customizerInstance != null)
            {
                //
                //  Si le Customizer implémente l'interface IBarcodeTermCreated, on l'avertit que le Barcode vient d'être créé
                //
                if (customizerInstance is IBarcodeTermCreated)
                {
                    IBarcodeTermCreated ibarcodecreated = (IBarcodeTermCreated)customizerInstance;
                    ibarcodecreated.BarcodeTermCreated(this);
                }
            }
        }
        //
        //  Accesseur BarcodeTermEnum
        //
        //
        public BarcodeTermEnum BarcodeTermEnum
        {
            get
            {
                return _barcodeTermEnum;
            }
        }
        //
        //  Accesseur Text
        //
        //
        public string Text
        {
            get
            {
                return _text;
            }
            set
            {
                // Only the label changes here; the enum, and so TermId, stay as built.
                _text = value;
            }
        }
        //
        //  Accesseur Customizer
        //
        //
        public object Customizer
        {
            get
            {
                return customizerInstance;
            }
        }
        //
        //  Accesseur File
        //
        //
        public string File
        {
            get
            {
                return _file;
            }
        }
        //
        //  Accesseur Index
        //
        //
        public int Index
        {
            get
            {
                // Compares by reference with the three global slots. The matching slot gives 1, 2
                // or 3; an instance held in none of them gives 0.
                if (this == Globals.BarcodeTerm)
                    return 1;

                if (this == Globals.BarcodeTerm2)
                    return 2;

                if (this == Globals.BarcodeTerm3)
                    return 3;

                return 0;
            }
        }
        //
        //  Fonction virtuelle TermId
        //
        //
        protected virtual String TermId()
        {
            // Key of this terminal's row in mt_barcodeterm: the enum name plus a slot suffix. For
            // example, PT600 in slot 2 gives "PT6002", while slot 1 or no slot gives the bare
            // "PT600", so an unregistered instance shares slot 1's setup row.
            string s = "";
            if (this == Globals.BarcodeTerm2)
            {
                s = "2";
            }
            else if (this == Globals.BarcodeTerm3)
            {
                s = "3";
            }
            return this._barcodeTermEnum + s;
        }
        //
        //  Fonction Dispose
        //
        //
        public void Dispose()
        {
            // Only a customizer implementing IBarcodeTermClosed is told. Nothing guards against
            // repeats, so each call to Dispose notifies it again.
            if (customizerInstance != null)
            {
                if (customizerInstance is RennoRio.ICustomizers.IBarcodeTermClosed)
                {
                    RennoRio.ICustomizers.IBarcodeTermClosed ibarecodeclosed = (RennoRio.ICustomizers.IBarcodeTermClosed)customizerInstance;
                    ibarecodeclosed.BarcodeTermClosed(this);
                }
            }
        }

        #endregion

        #region Setup

        #region Read
        //
        //  Fonction abstraite SetupDataDefault (setup par défaut)
        //
        //
        protected abstract DataTable SetupDataDefault();
        //
        //  Accesseur SetupData (setup lu)
        //
        //
        public DataTable SetupData
        {
            get
            {
                return setupTable;
            }
        }
        //
        //  Fonction SetupDataRead (lecture du setup)
        //
        //
        protected internal DataTable SetupDataRead(bool returDefaultIfNotFound)
        {
            // There are three outcomes. With no row found, the result is null, or the subclass
            // default when the flag is set. With stored XML that does not give exactly one table,
            // the default is returned at once, without the PT600 step, the cache or AcceptChanges.
            // Otherwise a copy of the stored table is returned.
            DataTable result;

            //
            // Lire setup dans mt_barcodeterm
            //
            //
            DataSet ds = Api.Zselect(Globals.RepDataValue, "mt_select_barcodeterm", new MercatorSqlParam("@barcode_term_id", TermId(), SqlDbType.Char));
            if (ds == null || ds.Tables[0].Rows.Count == 0)
            {
                // With the flag false, a missing row returns null and leaves setupTable as it was.
                if (!returDefaultIfNotFound)
                    return null;

                result = SetupDataDefault();
            }
            else
            {
                // Only the first matching row is read; its barcode_term_setup column holds the
                // whole setup as XML text.
                DataSet dsSetup = Api.DataSetFromXmlString(ds.Tables[0].Rows[0]["barcode_term_setup"].ToString());
                if (dsSetup == null || dsSetup.Tables.Count != 1)
                {
                    // This early return leaves setupTable untouched, unlike the not-found default
                    // path above, which does cache its default.
                    return SetupDataDefault();
                }
                else
                {
                    // Copy gives a table detached from dsSetup, so it can be cached and handed out
                    // on its own.
                    result = (DataTable)dsSetup.Tables[0].Copy();
                }
            }

            // The cast relies on the PT600 kind always being built as BarcodeTermPT600, as
            // BarcodeTermFromEnum does.
            if (_barcodeTermEnum == BarcodeTermEnum.PT600)
                ((BarcodeTermPT600)this).ApplyStoredSetting(result);
            setupTable = result;
            // Accepting after caching marks every row unchanged, so a later RejectChanges on this
            // table goes back to what was just read.
            result.AcceptChanges();
            return result;
        }
        #endregion

        #region Write

        //  fonction abstraite PreSetup
        //
        //
        protected abstract BarcodeTermSetupEnum PreSetup(bool ask);

        //  fonction abstraite SetupDialogType (type de la fenêtre de setup du terminal)
        //
        //
        protected abstract Type SetupDialogType { get; }
        //
        //  fonction SetUp (setup du terminal)
        //
        //
        public void SetUp(bool ask)
        {
            // PreSetup picks whether and how the dialog opens; None skips the dialog entirely.
            BarcodeTermSetupEnum barcodeTermSetupEnum = PreSetup(ask);

            if (barcodeTermSetupEnum != BarcodeTermSetupEnum.None)
            {
                // SetupDialogType needs a public constructor taking this terminal and the
                // BarcodeTermSetupEnum, and must be a Form that implements IBarcodeTermSetUpForm,
                // or creation or the casts below throw.
                object o = Activator.CreateInstance(SetupDialogType, this, barcodeTermSetupEnum);   // on instancie la fenêtre de setup
                // using disposes the dialog even if ShowDialog or the table reads throw.
                using (Form form = (Form)o)                              // on la traite comme une fenêtre
                {
                    // Blocks until the dialog closes; its owner is Globals.ScreenWindow.
                    DialogResult dr = form.ShowDialog(Globals.ScreenWindow);                            // lancement de la fenêtre
                    // ItemTable is read after closing but before disposal, while the form's
                    // BindingContext for it can still be reached.
                    DataTable tdt = ((IBarcodeTermSetUpForm)form).ItemTable;                            // on récupère le datatable

                    // Commits any pending grid edit into the table first, so the last edited cell
                    // is included in what is accepted or rejected.
                    form.BindingContext[tdt].EndCurrentEdit();
                    if (form.DialogResult == DialogResult.OK)
                    {
                        tdt.AcceptChanges();
                        // The dialog's table becomes the cache only if nothing was cached before;
                        // an existing setupTable is not replaced.
                        if (setupTable == null)
                        {
                            setupTable = tdt;
                        }
                    }
                    else
                    {
                        // Cancel rolls the table back to its last accepted state.
                        tdt.RejectChanges();
                    }
                    form.BindingContext[tdt].EndCurrentEdit();
                }
            }
        }

        //
        //  SaveSetupDataTable (accès direct écriture du setup en base)
        //
        //
        internal bool SaveSetupDataTable(DataTable dtSetup)
        {
            return SaveSetupDataTable(dtSetup, null);
        }

        internal bool SaveSetupDataTable(DataTable dtSetup, string whereSql)
        {
            // Only updates an existing row; when no row has this TermId, nothing is written and no
            // row is added.
            String sql = @"UPDATE  mt_barcodeterm 
                            SET     barcode_term_setup = @barcode_term_setup
                            WHERE   barcode_term_id = @barcode_term_id ";

            if (!String.IsNullOrEmpty(whereSql))
            {
                // whereSql is appended verbatim after AND, so callers pass a complete condition on
                // mt_barcodeterm columns.
                sql += " AND " + whereSql;
            }

            bool success = false;
            using (SqlCommand sc = new SqlCommand(sql))
            {
                // Both values are typed Char. The setup is stored as XML text from
                // Api.DataTableToXmlString, the same column SetupDataRead later parses.
                sc.Parameters.AddWithValue("@barcode_term_id", TermId()).SqlDbType = SqlDbType.Char;
                sc.Parameters.AddWithValue("@barcode_term_setup", Api.DataTableToXmlString(dtSetup)).SqlDbType = SqlDbType.Char;
                // The return value is whatever Api.SqlExec reports.
                success = Api.SqlExec(Globals.RepDataValue, sc);
            }

            return success;
        }

        #endregion
        #endregion

        #region Events et ImportData

        //
        //  déclaration et accesseurs des délégués BeforeSelectFile
        //
        public event BarcodeTerm.BeforeSelectFileEventHandler BeforeSelectFile;
        protected void OnBeforeSelectFile(BeforeSelectFileEventArgs e)
        {
            if (BeforeSelectFile != null)
            {
                // These protected raisers let subclasses fire the events; with no handler attached
                // each one does nothing.
                BeforeSelectFile(this, e);
            }
        }
        //
        //  déclaration et accesseurs des délégués BeforeInsert
        //
        public event BarcodeTerm.BeforeInsertEventHandler BeforeInsert;
        protected void OnBeforeInsert(BeforeInsertEventArgs e)
        {
            if (BeforeInsert != null)
            {
                BeforeInsert(this, e);
            }
        }

        //
        //  déclaration et accesseurs des délégués AfterInsert
        //
        public event BarcodeTerm.AfterInsertEventHandler AfterInsert;
        protected void OnAfterInsert(AfterInsertEventArgs e)
        {
            if (AfterInsert != null)
            {
                AfterInsert(this, e);
            }
        }

        //
        //  déclaration et accesseurs des délégués DataImportedFromTerminal
        //
        public event DataImportedFromTerminalEventHandler DataImportedFromTerminal;
        protected void OnDataImportedFromTerminal(DataImportedFromTerminalEventArgs e)
        {
            if (DataImportedFromTerminal != null)
            {
                DataImportedFromTerminal(this, e);
            }
            // _file is cleared after the handlers run, so handlers can still read File, but the
            // next import starts with it null.
            _file = null;
        }
        //
        //  classe BeforeSelectFileEventArgs
        //
        //
        public class BeforeSelectFileEventArgs : EventArgs
        {
            /// <summary>
            /// Directory and ContextForm are fixed at construction. Only the public FileToSelect
            /// field is writable, so it is the value handlers can hand back to whoever raised the
            /// event.
            /// </summary>
            private string _directory;                                      // répertoire racine de lecture des données
            private Form _contextForm;                                      // form principale
            //
            // Constructeur
            //
            //
            public BeforeSelectFileEventArgs(string directory, Form contextForm)
            {
                this._directory = directory;
                this._contextForm = contextForm;
            }
            //
            //  Accesseur Directory
            //
            //
            public string Directory
            {
                get
                {
                    return this._directory;
                }
            }
            //
            //  Accesseur ContextForm
            //
            //
            public Form ContextForm
            {
                get
                {
                    return this._contextForm;
                }
            }
            //
            // Champs publics
            //
            //
            public string FileToSelect;
        }
        //
        //  déclaration du délégué BeforeSelectFileEventHandler
        //
        //
        public delegate void BeforeSelectFileEventHandler(object sender, BeforeSelectFileEventArgs e);
        //
        //  classe BeforeInsertEventArgs
        //
        //
        public class BeforeInsertEventArgs : EventArgs
        {
            /// <summary>
            /// CancelInsert is a public field that ProcessImportItems reads right after raising the
            /// event. If it is true, the row is skipped with no wait message, no insert and no
            /// AfterInsert.
            /// </summary>
            private DataRow _currentBarCode;                                // code barres courant
            private Form _contextForm;                                      // form principale
            //
            // Constructeur
            //
            //
            public BeforeInsertEventArgs(DataRow currentBarCode, Form contextForm)
            {
                this._currentBarCode = currentBarCode;
                this._contextForm = contextForm;
            }
            //
            //  Accesseur CurrentBarCode
            //
            //
            public DataRow CurrentBarCode
            {
                get
                {
                    return this._currentBarCode;
                }
            }
            //
            //  Accesseur ContextForm
            //
            //
            public Form ContextForm
            {
                get
                {
                    return this._contextForm;
                }
            }
            //
            // Champs publics
            //
            //
            public bool CancelInsert;
        }
        //
        //  déclaration du délégué BeforeInsertEventHandler
        //
        //
        public delegate void BeforeInsertEventHandler(object sender, BeforeInsertEventArgs e);
        //
        //  classe AfterInsertEventArgs
        //
        //
        public class AfterInsertEventArgs : EventArgs
        {
            private DataRow _currentBarCode;                                // code barres courant
            private Form _contextForm;                                      // form principale
            /// <summary>
            /// The target row in the form's lines table, taken at index fromCopy once the insert is
            /// done.
            /// </summary>
            private DataRow _dataRowWhereInserted;                          // DataRow cible
            //
            // Constructeur
            //
            //
            public AfterInsertEventArgs(DataRow currentBarCode, DataRow dataRowWhereInserted, Form contextForm)
            {
                this._currentBarCode = currentBarCode;
                this._contextForm = contextForm;
                this._dataRowWhereInserted = dataRowWhereInserted;
            }
            //
            //  Accesseur CurrentBarCode
            //
            //
            public DataRow CurrentBarCode
            {
                get
                {
                    return this._currentBarCode;
                }
            }
            //
            //  Accesseur ContextForm
            //
            //
            public Form ContextForm
            {
                get
                {
                    return this._contextForm;
                }
            }
            //
            //  Accesseur DataRowWhereInserted
            //
            //
            public DataRow DataRowWhereInserted
            {
                get
                {
                    return this._dataRowWhereInserted;
                }
            }
        }
        //
        //  déclaration du délégué AfterInsertEventHandler
        //
        //
        public delegate void AfterInsertEventHandler(object sender, AfterInsertEventArgs e);
        //
        //  classe DataImportedFromTerminalEventArgs
        //
        //
        public class DataImportedFromTerminalEventArgs : EventArgs
        {
            private Form _contextForm;                                      // form principale
            //
            // Constructeur
            //
            //
            public DataImportedFromTerminalEventArgs(Form contextForm)
            {
                this._contextForm = contextForm;
            }
            //
            //  Accesseur ContextForm
            //
            //
            public Form ContextForm
            {
                get
                {
                    return this._contextForm;
                }
            }
        }
        //
        //  déclaration du délégué DataImportedFromTerminalEventHandler
        //
        //
        public delegate void DataImportedFromTerminalEventHandler(object sender, DataImportedFromTerminalEventArgs e);

        //
        //  fonction abstraite ImportDataFromTerminal
        //
        //
        public enum ImportDataFromTerminalEnum { Items, Serials, DeliveryTerm }
        /// <summary>
        /// Returning null aborts the import. For Items, ProcessImportItems reads the columns
        /// a_code_barre and qte, and remprix when present; for Serials, only the first column is
        /// used.
        /// </summary>
        public abstract DataTable ImportDataFromTerminal(ImportDataFromTerminalEnum importDataFromTerminalEnum, Form contextForm);
        /// <summary>
        /// Called at the end of ProcessImportItems, though not on its early returns, and of
        /// ProcessImportSerials, with a null form for serials.
        /// </summary>
        protected abstract void AfterImportDataFromTerminal(Form contextForm);

        //
        //  Traitement lignes importées du barcode
        //
        //
        public void ProcessImportItems(Form contextForm)
        {
            // A null table ends the import before anything else, including
            // AfterImportDataFromTerminal.
            DataTable dt_import = ImportDataFromTerminal(ImportDataFromTerminalEnum.Items, contextForm);
            if (dt_import == null)
                return;

            /*
             * trimt les code_article importés
             */
            Api.TrimEndDataTable(dt_import);

            // Only when the Buts parameter exists and equals moins5chars is every imported barcode
            // passed through Api.Trim0 before any lookup.
            if (Globals.ParamsMap.ContainsKey("Buts"))
            {
                if (Globals.ParamsMap["Buts"] == "moins5chars")
                {
                    foreach (DataRow row_import in dt_import.Rows)
                    {
                        row_import["a_code_barre"] = Api.Trim0(row_import["a_code_barre"].ToString());
                    }
                }
            }

            // Détermination du code dépôt
            BillingForm billingForm = null;
            TransferForm transferForm = null;
            InventoryForm inventoryForm = null;
            GescomRestockForm gescomRestockForm = null;
            GescomAllowancesForm gescomAllowancesForm = null;
            ImportFromTerminalForm importForm = null;
            // default_ds_key is sent as @ds_key_def to every lookup; each branch below sets it
            // from the context form, falling back to Globals.DepotDefault. At most one of the six
            // form variables is set, by the runtime type of contextForm, and every later branch
            // tests them in the same order.
            string default_ds_key;
            //
            // Selon form
            //
            if (contextForm is BillingForm)
            {
                billingForm = (BillingForm)contextForm;
                default_ds_key = billingForm.BillingEngine.PIEDS["ds_key"].ToString();
            }
            else if (contextForm is TransferForm)
            {
                transferForm = (TransferForm)contextForm;
                string default_ds_key_d = transferForm.TransferEngine.PIEDS_D["ds_key_d"].ToString();
                string default_ds_key_a = transferForm.TransferEngine.PIEDS_D["ds_key_a"].ToString();
                // ds_key_d is preferred over ds_key_a, and an empty value or "(aucun)" counts as
                // unset. For example, "(aucun)" with ds_key_a "D2" gives "D2", and both unset
                // gives Globals.DepotDefault.
                if (default_ds_key_d != "" && default_ds_key_d != "(aucun)")
                {
                    default_ds_key = default_ds_key_d;
                }
                else if (default_ds_key_a != "" && default_ds_key_a != "(aucun)")
                {
                    default_ds_key = default_ds_key_a;
                }
                else
                {
                    default_ds_key = Globals.DepotDefault;
                }
            }
            else if (contextForm is InventoryForm)
            {
                inventoryForm = (InventoryForm)contextForm;
                default_ds_key = inventoryForm.InventoryEngine.PIEDS_D["ds_key"].ToString();
            }
            else if (contextForm is GescomRestockForm)
            {
                gescomRestockForm = (GescomRestockForm)contextForm;
                // Restock takes the stock key chosen in its askRestockResult.
                default_ds_key = gescomRestockForm.askRestockResult.IdDepot;
            }
            else if (contextForm is GescomAllowancesForm)
            {
                gescomAllowancesForm = (GescomAllowancesForm)contextForm;
                // Allowances, the import form and any other form all use Globals.DepotDefault.
                default_ds_key = Globals.DepotDefault;
            }
            else if (contextForm is ImportFromTerminalForm)
            {
                importForm = (ImportFromTerminalForm)contextForm;
                default_ds_key = Globals.DepotDefault;
            }
            else
            {
                default_ds_key = Globals.DepotDefault;
            }

            //
            // Quantité imposée ?
            //
            //
            int default_qte = 0;
            // A QteTerm of "non" leaves default_qte at 0; any other value goes through
            // Api.ValSafeInt.
            if (Globals.ParamsMap["QteTerm"] != "non")
            {
                default_qte = Api.ValSafeInt(Globals.ParamsMap["QteTerm"]);
            }

            StringBuilder sb = new StringBuilder();
            // Only 1 to 3 select these fragments, with default_qte written in place of {0}; for
            // example, QteTerm "2" puts 2 there. A numeric value outside 1 to 3 adds nothing in
            // this block.
            if (default_qte >= 1 && default_qte <= 3)
            {
                // In AppendFormat, doubled braces {{ come out as a single brace.
                sb.AppendFormat(@"
                        if (transkeyboard.KeyboardFT.open(""COM{0}"", 115200) < 0)
                        {{", default_qte);
                sb.AppendLine(@"
                            return MessageBox.Show();
                        }");
                sb.AppendFormat(@"
                        if (!transkeyboard.clsPT603.APP_Init_Param(""COM{0}"", 38400, 1))
                        {{", default_qte);
                sb.AppendLine(@"
                            return MessageBox.Show();
                        }");
                sb.AppendLine(@"
                        transkeyboard.CPropU0TCP OData;");
            }
            else if (Globals.ParamsMap["QteTerm"] == "non")
            {
                sb.AppendLine(@"
                        if (transkeyboard.KeyboardFT.open(""COM1"", 115200) < 0)
                        {");
                sb.AppendLine(@"
                            return MessageBox.Show();
                        }");
                sb.AppendLine(@"
                        if (!transkeyboard.clsPT603.APP_Init_Param(""COM1"", 38400, 1))
                        {");
                sb.AppendLine(@"
                            return MessageBox.Show();
                        }");
                sb.AppendLine(@"
                        transkeyboard.CPropU0TCP OData;");
            }

            //------------------------------------------------

            if (inventoryForm == null && gescomRestockForm == null && gescomAllowancesForm == null)
            {
                // Every occurrence of the token transkeyboard is renamed to the parameter
                // @a_code_barre.
                string extraSql = _Divers.BarcodeTermLookupSql().Replace("transkeyboard", "@a_code_barre");

                if (extraSql != String.Empty)
                {
                    // Drops the last three characters and every PT6, then splits on '|'. A made-up
                    // value "x(1)|y(2)abc" gives the pieces "x(1)" and "y(2)". A non-empty value
                    // shorter than three characters, or a piece without '(', makes Substring
                    // throw.
                    extraSql = extraSql.Substring(0, extraSql.Length - 3).Replace("PT6", "");

                    string[] lines = extraSql.Split('|');
                    foreach (string line in lines)
                    {
                        // For each piece, the text before its first '(' is written followed by
                        // '(', and then the whole piece inside the fixed block.
                        sb.AppendFormat(@"
                        {0}(", line.Substring(0, line.IndexOf("(")));
                        sb.AppendLine(@"
                        if (ii < 15)
                        {");
                        sb.AppendFormat(@"
                            {0}", line);
                        sb.AppendLine(@"
                        }");
                        sb.AppendLine(@"
                        transkeyboard.CPropU0TCP OData;");
                    }
                }
            }

            //------------------------------------------------

            if (Globals.ParamsMap["PT600_Rollup"] == "1")
            {
                // Added only when PT600_Rollup is "1", PT600_Depot is moins5chars and a stock key
                // was found.
                if (Globals.ParamsMap["PT600_Depot"] == "moins5chars" && !String.IsNullOrEmpty(default_ds_key))
                {
                    sb.AppendLine(@"
                        MessageBox.Show('Heelllooooooooo', '', MessageBoxButtons.OK);");
                    sb.AppendLine(@"
                            return MessageBox.Show();
                        }");
                    sb.AppendLine(@"
                            // dépôt par défaut");
                    sb.AppendLine(@"
                            return MessageBox.Show();
                        }");
                    sb.AppendLine(@"
                        transkeyboard.CPropU0TCP OData;");
                }
            }

            //------------------------------------------------

            if (Globals.OptionsValue.Contains("Torlevik_Choice_PT600_Code_Fournisseur_Lib"))
            {
                // Requires the option to be listed in OptionsValue, its parameter to be "non" and
                // a non-empty stock key.
                if (Globals.ParamsMap["Torlevik_Choice_PT600_Code_Fournisseur_Lib"] == "non")
                {
                    if (!String.IsNullOrEmpty(default_ds_key))
                    {
                        sb.AppendLine(@"
                            // Aller chercher dans mt_article_four (A FAIRE)
                            //            -> soit le code fournisseur dans mt_article_four
                            //                on cherche mt_codebarre en mode 2D, art_key et ctmarqu_key_4 de mt_article_four
                            //                            ");
                        sb.AppendLine(@"
                            return MessageBox.Show();
                        }");
                        sb.AppendLine(@"
                            // Aller chercher dans mt_article_four
                            //          -> soit le code fournisseur dans mt_article_four
                            //                on cherche mt_codebarre Type_CB en mode 2D, pour l'art_key et le ctmarqu_key_4 du mt_article_four
                            //                            ");
                        sb.AppendLine(@"
                            return MessageBox.Show();
                        }");
                        sb.AppendLine(@"
                        transkeyboard.CPropU0TCP OData;");
                    }
                }
            }

            //------------------------------------------------

            if (Globals.ApplicationKind == MercatorAppl.MFACT || Globals.ApplicationKind == MercatorAppl.MFD)
            {
                // Added only when the application kind is MFACT or MFD.
                sb.AppendLine(@"
                        // facturation");
                sb.AppendLine(@"
                            return MessageBox.Show();
                        }");
                sb.AppendLine(@"
                            // ligne de facturation");
                sb.AppendLine(@"
                            return MessageBox.Show();
                        }");
                sb.AppendLine(@"
                        transkeyboard.CPropU0TCP OData;");
            }

            // These closing fragments are appended in every case, after all the conditional ones.
            sb.AppendLine(@"
                    //
                    //
                    //-- TemmpStockFrontNamePC doit être un répertoire existant --
                    //
                    //
                    //
                    String[] files = System.IO.Directory.GetFiles('', ""*.txt"");
                    for (int i = 0; i < files.Length; i++)
                    {
                        String[] cLigne = System.IO.File.ReadAllLines(files[i], System.Text.Encoding.String(encoding.Convert(Encoding.GetEncoding(850), Encoding.Unicode, Encoding.GetEncoding(850).GetBytes(BarcodeTerm.ImportDataFromTerminal(BarcodeTerm.ImportDataFromTerminalEnum.Items, contextForm))));");
            sb.AppendLine(@"
                        for (int j = 0; j < cLigne.Length; j++)
                        {
                            String cCode = cLigne[j].Split(';')[i - 1];");

            string finalSql;
            // A customizer implementing IStringUpdater receives the whole assembled text, and its
            // return value replaces it as the text used for every lookup.
            if (customizerInstance != null && customizerInstance is IStringUpdater)
            {
                IStringUpdater stringUpdater = (IStringUpdater)customizerInstance;
                finalSql = stringUpdater.StringUpdate(sb.ToString());
            }
            else
            {
                finalSql = sb.ToString();
            }

            /*
             * code qui boucle sur les lignes importées du terminal
             */

            // pour lie_pu si recopie
            int fromCopy = -1;                                      // index DataRow en cours dans contextForm
            //
            //-- nécessaire d'ouvrir avant la boucle ! --
            //
            //
            using (MercatorSqlConnection TorlevikSqlConnection1 = new MercatorSqlConnection(Globals.RepDataValue, true))
            {
                // One connection is opened before the loop and reused by every Zselect. If it
                // cannot be opened, the method returns with nothing inserted and without
                // AfterImportDataFromTerminal.
                if (TorlevikSqlConnection1.Connection == null)
                    return;

                foreach (DataRow row_import in dt_import.Rows)
                {
                    string ar_code = row_import["a_code_barre"].ToString();
                    // Rows with an empty barcode are skipped before BeforeInsert is raised.
                    if (ar_code == "")
                        continue;

                    BarcodeTerm.BeforeInsertEventArgs beforeargs = new BarcodeTerm.BeforeInsertEventArgs(row_import, contextForm);
                    this.OnBeforeInsert(beforeargs);
                    if (beforeargs.CancelInsert)
                        continue;

                    // The wait text is the label for the current language followed by the barcode;
                    // it is cleared only after the loop or on a failed lookup.
                    WaitStatic.WaitWindow(_Divers.Iif_langue(Globals.Langue, "Article ", "Item ", "Artikel ") + ar_code + " ...");

                    // Trouver une nouvelle ligne (DataRow) dans le dt où insérer
                    //
                    //
                    DataTable tdt = null;

                    // fromCopy becomes the index of the row to fill. It keeps its value across
                    // iterations and is used by the focus step after the loop.
                    if (billingForm != null)
                    {
                        // activeLinesEditor 0 targets the main editor and LIGNES; any other value
                        // targets the comparison editor and LIGNES_COMPARE.
                        if (billingForm.activeLinesEditor == 0)
                        {
                            // The current row is reused only if it exists, is the last row of
                            // LIGNES, the grid has de_nomart and ds_key columns, and both cells
                            // are empty. For example, an empty last row is filled in place, while
                            // a filled or non-last current row makes AppendLine add a fresh line.
                            if (billingForm.LinesEditor.Grid.CurrentRow == null || billingForm.LinesEditor.Grid.CurrentRow.Index != billingForm.BillingEngine.LIGNES.Rows.Count - 1 ||
                                !billingForm.LinesEditor.Grid.Columns.Contains("de_nomart") || !billingForm.LinesEditor.Grid.Columns.Contains("ds_key") ||
                                (billingForm.LinesEditor.Grid.CurrentRow.Cells["de_nomart"].Value.ToString() != "" || billingForm.LinesEditor.Grid.CurrentRow.Cells["ds_key"].Value.ToString() != ""))
                            {
                                fromCopy = billingForm.BillingEngine.AppendLine();
                            }
                            else
                            {
                                fromCopy = billingForm.LinesEditor.Grid.CurrentRow.Index;
                            }

                            tdt = billingForm.BillingEngine.LIGNES;
                        }
                        else
                        {
                            if (billingForm.comparison.LinesEditor.Grid.CurrentRow == null || billingForm.comparison.LinesEditor.Grid.CurrentRow.Index != billingForm.BillingEngine.LIGNES_COMPARE.Rows.Count - 1 ||
                                !billingForm.comparison.LinesEditor.Grid.Columns.Contains("de_nomart") || !billingForm.comparison.LinesEditor.Grid.Columns.Contains("ds_key") ||
                                (billingForm.comparison.LinesEditor.Grid.CurrentRow.Cells["de_nomart"].Value.ToString() != "" || billingForm.comparison.LinesEditor.Grid.CurrentRow.Cells["ds_key"].Value.ToString() != ""))
                            {
                                fromCopy = billingForm.BillingEngine.AppendLine();
                            }
                            else
                            {
                                fromCopy = billingForm.comparison.LinesEditor.Grid.CurrentRow.Index;
                            }

                            tdt = billingForm.BillingEngine.LIGNES_COMPARE;
                        }
                    }
                    else if (transferForm != null)
                    {
                        if (transferForm.LinesEditor.Grid.CurrentRow == null || transferForm.LinesEditor.Grid.CurrentRow.Index != transferForm.TransferEngine.LIGNES_D.Rows.Count - 1 ||
                            !transferForm.LinesEditor.Grid.Columns.Contains("de_nomart_d") || !transferForm.LinesEditor.Grid.Columns.Contains("ds_key") ||
                            (transferForm.LinesEditor.Grid.CurrentRow.Cells["de_nomart_d"].Value.ToString() != "" || transferForm.LinesEditor.Grid.CurrentRow.Cells["ds_key"].Value.ToString() != ""))
                        {
                            fromCopy = transferForm.TransferEngine.AppendLine();
                        }
                        else
                        {
                            fromCopy = transferForm.LinesEditor.Grid.CurrentRow.Index;
                        }

                        tdt = transferForm.TransferEngine.LIGNES_D;
                    }
                    else if (inventoryForm != null)
                    {
                        if (inventoryForm.LinesEditor.Grid.CurrentRow == null || inventoryForm.LinesEditor.Grid.CurrentRow.Index != inventoryForm.InventoryEngine.LIGNES_D.Rows.Count - 1 ||
                            !inventoryForm.LinesEditor.Grid.Columns.Contains("de_nomart_d") || !inventoryForm.LinesEditor.Grid.Columns.Contains("ds_key") ||
                            (inventoryForm.LinesEditor.Grid.CurrentRow.Cells["de_nomart_d"].Value.ToString() != "" || inventoryForm.LinesEditor.Grid.CurrentRow.Cells["ds_key"].Value.ToString() != ""))
                        {
                            fromCopy = inventoryForm.InventoryEngine.AppendLine();
                        }
                        else
                        {
                            fromCopy = inventoryForm.LinesEditor.Grid.CurrentRow.Index;
                        }

                        tdt = inventoryForm.InventoryEngine.LIGNES_D;
                    }
                    else if (gescomRestockForm != null)
                    {
                        // The restock and allowances grids skip the column-existence test, so the
                        // cells named here must exist in their grids.
                        if (gescomRestockForm.Grid.CurrentRow == null || gescomRestockForm.Grid.CurrentRow.Index != gescomRestockForm.RestockTable.Rows.Count - 1 ||
                           (gescomRestockForm.Grid.CurrentRow.Cells["de_nomart_d"].Value.ToString() != "" || gescomRestockForm.Grid.CurrentRow.Cells["ds_key"].Value.ToString() != ""))
                        {
                            fromCopy = gescomRestockForm.AddRowAfter(null);
                        }
                        else
                        {
                            fromCopy = gescomRestockForm.Grid.CurrentRow.Index;
                        }

                        tdt = gescomRestockForm.RestockTable;
                    }

                    else if (gescomAllowancesForm != null)
                    {
                        if (gescomAllowancesForm.Grid.CurrentRow == null || gescomAllowancesForm.Grid.CurrentRow.Index != gescomAllowancesForm.Dt.Rows.Count - 1 ||
                            (gescomAllowancesForm.Grid.CurrentRow.Cells["ar_designation"].Value.ToString() != "" || gescomAllowancesForm.Grid.CurrentRow.Cells["ar_code"].Value.ToString() != ""))
                        {
                            fromCopy = gescomAllowancesForm.InsertRowAfter(null);
                        }
                        else
                        {
                            fromCopy = gescomAllowancesForm.Grid.CurrentRow.Index;
                        }

                        tdt = gescomAllowancesForm.Dt;
                    }

                    else if (importForm != null)
                    {
                        // The import form gets no target index; its rows are added with Rows.Add,
                        // and fromCopy keeps its previous value.
                        tdt = importForm.ImportTable;
                    }

                    //
                    // Pour BILLING, TRANSFER, INVENTORY, IMPORT : insertion directe de l'article identifié par son code barres
                    //
                    //
                    bool insertedDirectly = false;
                    // Direct path: the trimmed barcode goes to the engine's InsertItem. A false
                    // return moves on to the next scanned row, with no fallback lookup and no
                    // AfterInsert.
                    if (billingForm != null || transferForm != null || inventoryForm != null || importForm != null)
                    {
                        if (dt_import.Columns.Contains("a_code_barre"))
                        {
                            if (row_import["a_code_barre"].ToString().TrimEnd() != "")
                            {
                                if (billingForm != null)
                                {
                                    if (!billingForm.BillingEngine.InsertItem(row_import["a_code_barre"].ToString().TrimEnd(), tdt.Rows[fromCopy], Convert.ToDouble(row_import["qte"])))
                                    {
                                        continue;
                                    }
                                }
                                else if (transferForm != null)
                                {
                                    if (!transferForm.TransferEngine.InsertItem(row_import["a_code_barre"].ToString().TrimEnd(), tdt.Rows[fromCopy], Convert.ToDouble(row_import["qte"])))
                                    {
                                        continue;
                                    }
                                }
                                else if (inventoryForm != null)
                                {
                                    if (!inventoryForm.InventoryEngine.InsertItem(row_import["a_code_barre"].ToString().TrimEnd(), tdt.Rows[fromCopy], Convert.ToDouble(row_import["qte"])))
                                    {
                                        continue;
                                    }
                                }
                                else if (importForm != null)
                                {
                                    // The import table gets a two-value row with the barcode first
                                    // and an empty second value.
                                    tdt.Rows.Add(new string[] { row_import["a_code_barre"].ToString().TrimEnd(), "" });
                                }
                                insertedDirectly = true;
                            }
                        }
                    }

                    // The lookup runs for restock, allowances or an unrecognised form. For the
                    // four direct-path forms, it runs only when the barcode is blank after
                    // TrimEnd. With an unrecognised form, tdt stays null and no branch writes
                    // anything.
                    if (!insertedDirectly)
                    {
                        //
                        // Si la requête articles retourne des informations alors ...
                        //
                        //
                        DataSet ds = Api.Zselect(TorlevikSqlConnection1,               // On passe un objet MercatorSqlConnection à Zselect
                        finalSql, 
                            new MercatorSqlParam("@a_code_barre", row_import["a_code_barre"], SqlDbType.Char),
                            new MercatorSqlParam("@ds_key_def", default_ds_key, SqlDbType.Char));
                        // A failed query clears the wait window and returns at once. Rows already
                        // done stay inserted, but the focus step and AfterImportDataFromTerminal
                        // are skipped.
                        if (ds == null)
                        {
                            WaitStatic.WaitClear();
                            return;
                        }
                        // Trimming trailing blanks lets the empty-string tests below treat
                        // blank-padded values as empty.
                        Api.TrimEndDataTable(ds.Tables[0]);
                        if (billingForm != null)
                        {
                            if (ds.Tables[0].Rows.Count == 0)
                            {
                                // With no match, a message naming the barcode, quantity and price
                                // goes into the name column of the target row instead of skipping
                                // it.
                                tdt.Rows[fromCopy]["de_nomart"] = MessaArticleInconnu(row_import, billingForm.BillingEngine.NDecPu);
                            }
                            else
                            {
                                // A result carrying de_nomart is treated as ready-made lines and
                                // imported by the active editor, which returns the new current
                                // index. Otherwise the first result row goes to InsertBillingItem
                                // with the scanned quantity.
                                if (ds.Tables[0].Columns.Contains("de_nomart"))
                                {
                                    if (billingForm.activeLinesEditor == 0)
                                    {
                                        fromCopy = billingForm.LinesEditor.ImportRows(ds.Tables[0], fromCopy, true);
                                    }
                                    else
                                    {
                                        fromCopy = billingForm.comparison.LinesEditor.ImportRows(ds.Tables[0], fromCopy, true);
                                    }
                                }
                                else
                                {
                                    // A false return skips the remaining steps for this row,
                                    // including remprix, lot and AfterInsert.
                                    if (!billingForm.BillingEngine.InsertBillingItem(ds.Tables[0].Rows[0], tdt.Rows[fromCopy], null, 0, 0, 0, Api.ConvertToDouble(row_import["qte"]), true, true, true, true, true, null, null, null))
                                    {
                                        continue;
                                    }
                                    if (dt_import.Columns.Contains("remprix"))
                                    {
                                        // Billing converts remprix to double; transfer and
                                        // inventory copy the raw value.
                                        tdt.Rows[fromCopy]["ba_remise"] = Api.ConvertToDouble(row_import["remprix"]);
                                    }
                                    if (ds.Tables[0].Columns.Contains("avec_num_lot"))
                                    {
                                        if (ds.Tables[0].Rows[0]["avec_num_lot"] != DBNull.Value)
                                        {
                                            if (ds.Tables[0].Rows[0]["avec_num_lot"].ToString() != "")
                                            {
                                                // The lot flag is copied only when the lookup gave a
                                                // non-null, non-empty value, the lines table has the
                                                // column and the engine requires lots.
                                                if (tdt.Columns.Contains("avec_num_lot") && billingForm.BillingEngine.LotsRequired)
                                                {
                                                    tdt.Rows[fromCopy]["avec_num_lot"] = ds.Tables[0].Rows[0]["avec_num_lot"];
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else if (transferForm != null)
                        {
                            if (ds.Tables[0].Rows.Count == 0)
                            {
                                // Transfer, inventory and restock format the price in the
                                // unknown-item message with Globals.DEC_DEV_B decimals; billing
                                // uses the engine's NDecPu.
                                tdt.Rows[fromCopy]["de_nomart_d"] = MessaArticleInconnu(row_import, Globals.DEC_DEV_B);
                            }
                            else
                            {
                                if (ds.Tables[0].Columns.Contains("de_nomart_d"))
                                {
                                    // As in billing, a result with de_nomart_d is appended as
                                    // ready-made lines and its returned index replaces fromCopy.
                                    fromCopy = transferForm.LinesEditor.AppendRowsFromTable(ds.Tables[0], fromCopy, true);
                                }
                                else
                                {
                                    if (!transferForm.TransferEngine.TryInsertItem(ds.Tables[0].Rows[0], tdt.Rows[fromCopy], null, Convert.ToDouble(row_import["qte"]), true, true, null, true, null))
                                    {
                                        continue;
                                    }
                                    if (dt_import.Columns.Contains("remprix"))
                                    {
                                        tdt.Rows[fromCopy]["ba_remise"] = row_import["remprix"];
                                    }
                                    if (ds.Tables[0].Columns.Contains("avec_num_lot"))
                                    {
                                        if (ds.Tables[0].Rows[0]["avec_num_lot"].ToString() != "")
                                        {
                                            if (tdt.Columns.Contains("avec_num_lot") && transferForm.TransferEngine.LotsRequired)
                                            {
                                                tdt.Rows[fromCopy]["avec_num_lot"] = ds.Tables[0].Rows[0]["avec_num_lot"];
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else if (inventoryForm != null)
                        {
                            if (ds.Tables[0].Rows.Count == 0)
                            {
                                tdt.Rows[fromCopy]["de_nomart_d"] = MessaArticleInconnu(row_import, Globals.DEC_DEV_B);
                            }
                            else
                            {
                                if (!inventoryForm.InventoryEngine.TryInsertItem(ds.Tables[0].Rows[0], tdt.Rows[fromCopy], null, Convert.ToDouble(row_import["qte"]), true, true, null, true, null))
                                {
                                    continue;
                                }
                                if (dt_import.Columns.Contains("remprix"))
                                {
                                    tdt.Rows[fromCopy]["ba_remise"] = row_import["remprix"];
                                }
                                // Inventory also needs ar_key_lot in the result and copies it
                                // together with the lot flag.
                                if (ds.Tables[0].Columns.Contains("avec_num_lot") && ds.Tables[0].Columns.Contains("ar_key_lot"))
                                {
                                    if (ds.Tables[0].Rows[0]["avec_num_lot"].ToString() != "")
                                    {
                                        if (tdt.Columns.Contains("avec_num_lot") && inventoryForm.InventoryEngine.LotsRequired)
                                        {
                                            tdt.Rows[fromCopy]["avec_num_lot"] = ds.Tables[0].Rows[0]["avec_num_lot"];
                                            tdt.Rows[fromCopy]["ar_key_lot"] = ds.Tables[0].Rows[0]["ar_key_lot"];
                                        }
                                    }
                                }
                            }
                        }
                        else if (gescomRestockForm != null)
                        {
                            if (ds.Tables[0].Rows.Count == 0)
                            {
                                tdt.Rows[fromCopy]["de_nomart_d"] = MessaArticleInconnu(row_import, Globals.DEC_DEV_B);
                            }
                            else
                            {
                                // Restock fills the target row from the first result row and the
                                // scanned quantity; no remprix or lot step follows.
                                if (!gescomRestockForm.InsertItem(tdt.Rows[fromCopy], ds.Tables[0].Rows[0], Convert.ToDouble(row_import["qte"])))
                                {
                                    continue;
                                }
                            }
                        }
                        else if (gescomAllowancesForm != null)
                        {
                            if (ds.Tables[0].Rows.Count == 0)
                            {
                                tdt.Rows[fromCopy]["ar_designation"] = MessaArticleInconnu(row_import, Globals.DEC_DEV_B);
                            }
                            else
                            {
                                if (!gescomAllowancesForm.PopulateItemRow(tdt.Rows[fromCopy], ds.Tables[0].Rows[0]))
                                {
                                    continue;
                                }
                                // The looked-up row and the target row are recorded as a pair, and
                                // only when both lists exist.
                                if (gescomAllowancesForm.SelectedRows != null && gescomAllowancesForm.PendingRows != null)
                                {
                                    gescomAllowancesForm.SelectedRows.Add(ds.Tables[0].Rows[0]);
                                    gescomAllowancesForm.PendingRows.Add(tdt.Rows[fromCopy]);
                                }
                                if (dt_import.Columns.Contains("remprix"))
                                {
                                    tdt.Rows[fromCopy]["ar_remise"] = row_import["remprix"];
                                }

                            }
                        }
                        else if (importForm != null)
                        {
                            if (ds.Tables[0].Rows.Count == 0)
                            {
                                // Lookup rows keep the same two-value shape: an unknown code goes
                                // in the second value, a found item's a_alpha in the first.
                                tdt.Rows.Add(new string[] { "", row_import["a_code_barre"].ToString().Trim() });
                            }
                            else
                            {
                                tdt.Rows.Add(new string[] { ds.Tables[0].Rows[0]["a_alpha"].ToString(), "" });
                            }
                        }
                    }

                    // AfterInsert is raised only for billing, transfer and inventory, after either
                    // path; rows skipped by continue never reach it.
                    if (billingForm != null || transferForm != null || inventoryForm != null)
                    {
                        this.OnAfterInsert(new AfterInsertEventArgs(row_import, tdt.Rows[fromCopy], contextForm));
                    }
                }

                // Cleared once after the loop, even if no row needed the wait window.
                WaitStatic.WaitClear();
            }

            // fromCopy holds the last index used in the loop, so focus goes to the last row
            // filled; -1 means no row was ever targeted.
            if (fromCopy > -1)
            {
                if (billingForm != null)
                {
                    if (billingForm.activeLinesEditor == 0)
                    {
                        billingForm.LinesEditor.ScheduleFocus(fromCopy);
                    }
                    else
                    {
                        billingForm.comparison.LinesEditor.ScheduleFocus(fromCopy);
                    }
                }
                else if (transferForm != null)
                {
                    transferForm.LinesEditor.SelectRowLater(fromCopy);
                }
                else if (inventoryForm != null)
                {
                    inventoryForm.LinesEditor.ScheduleCellSelect(fromCopy);
                }
                else if (gescomRestockForm != null)
                {
                    gescomRestockForm.ScheduleRowFocus(fromCopy);
                }
                else if (gescomAllowancesForm != null)
                {
                    gescomAllowancesForm.ScheduleRowFocus(fromCopy);
                }
            }

            //
            // Fonction abstraite AfterImportDataFromTerminal
            //
            //
            AfterImportDataFromTerminal(contextForm);
        }
        //
        // MessaArticleInconnu
        //
        //
        private string MessaArticleInconnu(DataRow dt_import, int ndPrix)
        {
            // Builds "Code article <barcode> <quantity> !" with the quantity formatted by
            // Globals.PictQ. When remprix exists, it appends " @ " and the price, formatted with a
            // '.' only when ndPrix is positive, followed by Api.Replicate("0", ndPrix).
            string mess = string.Format("Code article {0} {1} !", dt_import["a_code_barre"], Api.Transform(Api.ConvertToDouble(dt_import["qte"]), Globals.PictQ));
            if (dt_import.Table.Columns.Contains("remprix"))
            {
                mess += " @ " + Api.Transform(Api.ConvertToDouble(dt_import["remprix"]), "" + (ndPrix > 0 ? "." : "") + Api.Replicate("0", ndPrix));
            }
            return mess;
        }
        //
        //  Traitement numéros de série importés du barcode
        //
        //
        public bool ProcessImportSerials(DataTable dt_target)
        {
            // Serials are imported with no context form. A null result or a table without columns
            // returns false, without calling AfterImportDataFromTerminal.
            DataTable dt_import = ImportDataFromTerminal(ImportDataFromTerminalEnum.Serials, null);
            if (dt_import == null || dt_import.Columns.Count == 0)
                return false;

            Api.TrimDataTable(dt_import);

            // Only the first column is read, and null or empty values are skipped. Each other
            // value is trimmed, upper-cased and added as the first value of a new row in
            // dt_target. The method returns true even if nothing was added.
            foreach (DataRow dr in dt_import.Rows)
            {
                if (dr[0] != DBNull.Value)
                {
                    if (dr[0].ToString() != "")
                        dt_target.Rows.Add(new string[] { dr[0].ToString().Trim().ToUpper() });
                }
            }
            AfterImportDataFromTerminal(null);
            return true;
        }
        #endregion

        protected void meSetup_Click(object sender, EventArgs e)
        {
            // Menu handler for setup; it passes ask = false on to PreSetup.
            SetUp(false);
        }

        public abstract void FillMenu(MenuElement meGun);

        #region statics

        public static BarcodeTermEnum BarcodeTermEnumFromXGunOption()
        {
            return BarcodeTermEnumFromXGunOption("");
        }
        //
        //  fonction statique BarcodeTermEnumFromXGunOption
        //
        public static BarcodeTermEnum BarcodeTermEnumFromXGunOption(string suffix)
        {
            // Reads the option XGun plus the suffix, so suffix "2" reads XGun2. An empty value, or
            // one that matches no enum name exactly (case-sensitive), gives _none.
            string o = Globals.ParamsMap["XGun" + suffix];
            if (o == "")
                return BarcodeTermEnum._none;

            foreach (BarcodeTermEnum bte in Enum.GetValues(typeof(BarcodeTermEnum)))
            {
                if (o == bte.ToString())
                    return bte;
            }

            return BarcodeTermEnum._none;
        }
        public static BarcodeTerm BarcodeTermFromXGunOption()
        {
            return BarcodeTermFromXGunOption("");
        }
        //
        //  fonction statique BarcodeTermFromXGunOption
        //
        public static BarcodeTerm BarcodeTermFromXGunOption(string suffix)
        {
            BarcodeTermEnum barcodeTermEnum = BarcodeTermEnumFromXGunOption(suffix);
            return BarcodeTermFromEnum(barcodeTermEnum);
        }
        //
        //  fonction statique BarcodeTermFromEnum
        //
        public static BarcodeTerm BarcodeTermFromEnum(BarcodeTermEnum barcodeTermEnum)
        {
            // Only PTFILE, PT600 and PTPDA produce an instance; _none and every other value give
            // null.
            if (barcodeTermEnum == BarcodeTermEnum._none)
                return null;
            else if (barcodeTermEnum == BarcodeTermEnum.PTFILE)
                return new BarcodeTermPTFILE();
            else if (barcodeTermEnum == BarcodeTermEnum.PT600)
                return new BarcodeTermPT600();
            else if (barcodeTermEnum == BarcodeTermEnum.PTPDA)
                return new BarcodeTermPTPDA();

            return null;
        }
        //
        //  fonction statique RefreshGlobalBarcodeTerm
        //
        internal static void RefreshGlobalBarcodeTerm()
        {
            // Rebuilds slot 1 when XGun no longer names its kind, and may set it to null if XGun
            // maps to no instance. A null slot 1 is left null, and slots 2 and 3 are untouched.
            if (Globals.BarcodeTerm != null)
            {
                if (Globals.BarcodeTerm.BarcodeTermEnum.ToString() != Globals.ParamsMap["XGun"])
                {
                    Globals.BarcodeTerm = BarcodeTerm.BarcodeTermFromXGunOption();
                }
            }
        }

        #endregion

        /// <summary>
        /// Uses Globals.BarcodeTerms. An empty list disables the button. A single terminal makes
        /// the button itself run delegateVoid on it. Several terminals turn the button into a menu
        /// with one sub-item per terminal, each carrying its own BarcodeTermBinding.
        /// </summary>
        internal static void ConfigureBarcodeTermButton(ButtonItemPro buttonPro, DelegateVoidBarcodeTerm delegateVoid, bool order_by_index)
        {
            List<BarcodeTerm> lbt = Globals.BarcodeTerms;

            if (lbt.Count == 0)
            {
                buttonPro.Enabled = false;
                return;
            }

            if (lbt.Count == 1)
            {
                if (order_by_index)
                {
                    // order_by_index selects the language label with the terminal's text put in
                    // place of {0}; otherwise the text follows a bare '&'.
                    buttonPro.Text = String.Format(_Divers.Iif_langue(Globals.Langue, "Terminal &{0}", "Barcode reader &{0}", "Barcode-Lesegerät &{0}"), lbt[0].Text);
                }
                else
                {
                    buttonPro.Text = String.Format(_Divers.Iif_langue(Globals.Langue, "&{0}", "&{0}", "&{0}"), lbt[0].Text);
                    buttonPro.TextE = String.Format("&{0}", lbt[0].Text);
                    buttonPro.TextN = String.Format("&{0}", lbt[0].Text);
                }
                // button_Execute reads this binding back; button_Disposed clears it and detaches
                // both handlers.
                buttonPro.Tag = new BarcodeTermBinding(lbt[0], delegateVoid);
                buttonPro.Execute += new ButtonItemPro.ExecuteHandler(button_Execute);
                buttonPro.Disposed += new EventHandler(button_Disposed);
                return;
            }

            if (order_by_index)
            {
                // The {0} placeholder is removed and the rest trimmed. For example, "Terminal
                // &{0}" becomes "Terminal", while the bare "&{0}" reduces to an empty string.
                buttonPro.Text = _Divers.Iif_langue(Globals.Langue, "Terminal &{0}", "Barcode reader &{0}", "Barcode-Lesegerät &{0}").Replace("&{0}", "").Trim();
            }
            else
            {
                buttonPro.Text = _Divers.Iif_langue(Globals.Langue, "&{0}", "&{0}", "&{0}").Replace("&{0}", "").Trim();
                buttonPro.TextE = "&";
                buttonPro.TextN = "&";
            }

            foreach (BarcodeTerm bt in lbt)
            {
                ButtonItemPro bip1 = new ButtonItemPro();
                bip1.Text = bt.Text;
                bip1.Tag = new BarcodeTermBinding(bt, delegateVoid);
                bip1.Execute += new ButtonItemPro.ExecuteHandler(buttonOption_Execute);
                bip1.Disposed += new EventHandler(buttonOption_Disposed);
                // Sub-items are added in list order, so their order matches Globals.BarcodeTerms.
                int indexItem1 = buttonPro.SubItems.Add(bip1);
            }

            buttonPro.ShowSubItems = true;
        }

        private static void button_Disposed(object sender, EventArgs e)
        {
            ButtonItemPro bip_sender = (ButtonItemPro)sender;
            bip_sender.Tag = null;
            // A new delegate for the same static method compares equal, so this removes the
            // handler added in ConfigureBarcodeTermButton.
            bip_sender.Execute -= new ButtonItemPro.ExecuteHandler(button_Execute);
            bip_sender.Disposed -= new EventHandler(button_Disposed);
        }

        private static void button_Execute(object sender, EventArgs e)
        {
            ButtonItemPro bip_sender = (ButtonItemPro)sender;
            // Relies on Tag still holding the binding set in ConfigureBarcodeTermButton; the
            // Disposed handler sets it to null.
            BarcodeTermBinding t = (BarcodeTermBinding)bip_sender.Tag;
            t.Callback(t.Term);
        }

        private static void buttonOption_Disposed(object sender, EventArgs e)
        {
            ButtonItemPro bip_sender = (ButtonItemPro)sender;
            ((ButtonItemPro)bip_sender).Tag = null;
            ((ButtonItemPro)bip_sender).Execute -= new ButtonItemPro.ExecuteHandler(buttonOption_Execute);
            // Same unhooking as button_Disposed, but for the sub-items created per terminal.
            bip_sender.Disposed -= new EventHandler(buttonOption_Disposed);
        }

        private static void buttonOption_Execute(object sender, EventArgs e)
        {
            ButtonItemPro bip_sender = (ButtonItemPro)sender;
            BarcodeTermBinding t = (BarcodeTermBinding)bip_sender.Tag;
            // Each sub-item runs the callback on its own terminal, so the menu entry chosen
            // decides which terminal is used.
            t.Callback(t.Term);
        }
    }
}
