using Microsoft.Win32;
using RennoRio;
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing.Imaging;
using System.Text;
using System.Windows.Forms;

namespace RennoRio.Engine.Cpta
{
    /// <summary>
    /// Class BookingEngine
    /// </summary>
    public partial class BookingEngine : RennoRio.Interfaces.IEngine, System.IDisposable
    {
        /// <summary>
        /// IsClosed
        /// </summary>
        private bool IsClosed;
        /// <summary>
        /// unlockPending
        /// </summary>
        private bool unlockPending;
        /// <summary>
        /// errorMessage
        /// </summary>
        internal string errorMessage;
        /// <summary>
        /// CustomizerObject
        /// </summary>
        internal object CustomizerObject;
        /// <summary>
        /// BookingFormInstance
        /// </summary>
        internal RennoRio.Forms.Booking.BookingForm BookingFormInstance;
        /// <summary>
        /// InsertFailed
        /// </summary>
        internal bool InsertFailed;
        /// <summary>
        /// IsReadOnlyMode
        /// </summary>
        internal bool IsReadOnlyMode;
        /// <summary>
        /// MultiUserLockFlag
        /// </summary>
        internal bool MultiUserLockFlag;
        /// <summary>
        /// externalDb
        /// </summary>
        internal string externalDb;
        /// <summary>
        /// IsAnaSimplFlag
        /// </summary>
        internal bool IsAnaSimplFlag;
        /// <summary>
        /// userName
        /// </summary>
        private string userName;
        /// <summary>
        /// dataSetStore
        /// </summary>
        private System.Data.DataSet dataSetStore;
        /// <summary>
        /// billingPiedWhenPosting
        /// </summary>
        internal System.Data.DataRow billingPiedWhenPosting;
        /// <summary>
        /// billingLignesWhenPosting
        /// </summary>
        internal System.Data.DataRow[] billingLignesWhenPosting;
        /// <summary>
        /// SignatureObject
        /// </summary>
        internal RennoRio.Sig.SigBase SignatureObject;
        /// <summary>
        /// accountCode
        /// </summary>
        private string accountCode;
        /// <summary>
        /// accountLibDefault
        /// </summary>
        internal string accountLibDefault;
        /// <summary>
        /// accountSigDefault
        /// </summary>
        internal string accountSigDefault;
        /// <summary>
        /// accountVatCode
        /// </summary>
        private string accountVatCode;
        /// <summary>
        /// istatCodeDefault
        /// </summary>
        internal string istatCodeDefault;
        /// <summary>
        /// istatLibDefault
        /// </summary>
        internal string istatLibDefault;
        /// <summary>
        /// istatQDefault
        /// </summary>
        internal bool istatQDefault;
        /// <summary>
        /// FirstPieceNumber
        /// </summary>
        internal long FirstPieceNumber;
        /// <summary>
        /// LastPieceNumber
        /// </summary>
        internal long LastPieceNumber;
        /// <summary>
        /// isNew
        /// </summary>
        internal bool isNew;
        /// <summary>
        /// createdForExistingBooking
        /// </summary>
        internal bool createdForExistingBooking;
        /// <summary>
        /// EngineIdentifier
        /// </summary>
        internal string EngineIdentifier;
        /// <summary>
        /// HasDeletedRows
        /// </summary>
        internal bool HasDeletedRows;
        /// <summary>
        /// blockModifHeaderMatching
        /// </summary>
        internal bool blockModifHeaderMatching;
        /// <summary>
        /// blockVatCash
        /// </summary>
        internal bool blockVatCash;
        /// <summary>
        /// blockRegul
        /// </summary>
        internal bool blockRegul;
        /// <summary>
        /// blockReeval
        /// </summary>
        internal bool blockReeval;
        /// <summary>
        /// contextKind
        /// </summary>
        private BookingEngine.ContextEnum contextKind;
        /// <summary>
        /// previousRegulNumEx
        /// </summary>
        internal int previousRegulNumEx;
        /// <summary>
        /// previousRegulJournal
        /// </summary>
        internal string previousRegulJournal;
        /// <summary>
        /// previousRegulPiece
        /// </summary>
        internal long previousRegulPiece;
        /// <summary>
        /// CommandForFinalTransaction
        /// </summary>
        public System.Data.SqlClient.SqlCommand CommandForFinalTransaction;
        /// <summary>
        /// LockCommand
        /// </summary>
        internal System.Data.SqlClient.SqlCommand LockCommand;
        /// <summary>
        /// JournalCode
        /// </summary>
        internal string JournalCode;
        /// <summary>
        /// PartyVatCode
        /// </summary>
        internal string PartyVatCode;
        /// <summary>
        /// niveauWhenOpen
        /// </summary>
        internal int niveauWhenOpen;
        /// <summary>
        /// nivPaiemWhenOpen
        /// </summary>
        internal int nivPaiemWhenOpen;
        /// <summary>
        /// nivDomWhenOpen
        /// </summary>
        internal int nivDomWhenOpen;
        /// <summary>
        /// BalanceTotal
        /// </summary>
        internal long BalanceTotal;
        /// <summary>
        /// Accounting
        /// </summary>
        internal Cpta Accounting;
        /// <summary>
        /// initializedHandler
        /// </summary>
        private BookingEngine.InitializedEventHandler initializedHandler;
        /// <summary>
        /// refreshedHandler
        /// </summary>
        private System.EventHandler refreshedHandler;
        /// <summary>
        /// afterAppendLineHandler
        /// </summary>
        private BookingEngine.AfterAppendLineEventHandler afterAppendLineHandler;
        /// <summary>
        /// beforeAppendLineAnaHandler
        /// </summary>
        private System.EventHandler beforeAppendLineAnaHandler;
        /// <summary>
        /// afterAppendLineAnaHandler
        /// </summary>
        private BookingEngine.AfterAppendLineAnaEventHandler afterAppendLineAnaHandler;
        /// <summary>
        /// beforeApplyCustomerSupplierHandler
        /// </summary>
        private BookingEngine.BeforeApplyCustomerSupplierEventHandler beforeApplyCustomerSupplierHandler;
        /// <summary>
        /// afterApplyCustomerSupplierHandler
        /// </summary>
        private BookingEngine.AfterApplyCustomerSupplierEventHandler afterApplyCustomerSupplierHandler;
        /// <summary>
        /// beforeCloseHandler
        /// </summary>
        private System.EventHandler beforeCloseHandler;
        /// <summary>
        /// afterCloseHandler
        /// </summary>
        private System.EventHandler afterCloseHandler;
        /// <summary>
        /// beforeInsertAccountHandler
        /// </summary>
        private BookingEngine.BeforeInsertAccountEventHandler beforeInsertAccountHandler;
        /// <summary>
        /// afterInsertAccountHandler
        /// </summary>
        private BookingEngine.AfterInsertAccountEventHandler afterInsertAccountHandler;
        /// <summary>
        /// beforeInsertAnaFullHandler
        /// </summary>
        private BookingEngine.BeforeInsertAnaFullEventHandler beforeInsertAnaFullHandler;
        /// <summary>
        /// afterInsertAnaFullHandler
        /// </summary>
        private BookingEngine.AfterInsertAnaFullEventHandler afterInsertAnaFullHandler;
        /// <summary>
        /// beforeInsertAnaSimplHandler
        /// </summary>
        private BookingEngine.BeforeInsertAnaSimplEventHandler beforeInsertAnaSimplHandler;
        /// <summary>
        /// afterInsertAnaSimplHandler
        /// </summary>
        private BookingEngine.AfterInsertAnaSimplEventHandler afterInsertAnaSimplHandler;
        /// <summary>
        /// beforeSaveHandler
        /// </summary>
        private BookingEngine.BeforeSaveEventHandler beforeSaveHandler;
        /// <summary>
        /// afterSaveHandler
        /// </summary>
        private System.EventHandler afterSaveHandler;
        /// <summary>
        /// duringSaveHandler
        /// </summary>
        private BookingEngine.DuringSaveEventHandler duringSaveHandler;
        /// <summary>
        /// beforeUpdateAmountsHandler
        /// </summary>
        private System.EventHandler beforeUpdateAmountsHandler;
        /// <summary>
        /// afterUpdateAmountsHandler
        /// </summary>
        private System.EventHandler afterUpdateAmountsHandler;
        /// <summary>
        /// regimeChangedByCustomerSupplierHandler
        /// </summary>
        private BookingEngine.RegimeChangedByCustomerSupplierEventHandler regimeChangedByCustomerSupplierHandler;
        /// <summary>
        /// currencyChangedByCustomerSupplierHandler
        /// </summary>
        private BookingEngine.CurrencyChangedByCustomerSupplierEventHandler currencyChangedByCustomerSupplierHandler;
        /// <summary>
        /// currencyChangedHandler
        /// </summary>
        private BookingEngine.CurrencyChangedEventHandler currencyChangedHandler;
        /// <summary>
        /// bookingFormLoadedHandler
        /// </summary>
        private System.EventHandler bookingFormLoadedHandler;
        /// <summary>
        /// disposedHandler
        /// </summary>
        private System.EventHandler disposedHandler;
        /// <summary>
        /// IsInitialized
        /// </summary>
        internal bool IsInitialized;
        /// <summary>
        /// tagValue
        /// </summary>
        private object tagValue;
        /// <summary>
        /// tagText
        /// </summary>
        private string tagText;
        /// <summary>
        /// tagTime
        /// </summary>
        private System.DateTime tagTime;

        /// <summary>
        /// dlIdHeader
        /// </summary>
        internal string dlIdHeader = "";
        /// <summary>
        /// idImmRealis
        /// </summary>
        internal string idImmRealis = "";
        /// <summary>
        /// converInv
        /// </summary>
        internal bool converInv = Globals.ParamsMap[StringTable.StringPool.GetString(61744)] == StringTable.StringPool.GetString(61765);
        /// <summary>
        /// idGescomWhenOpen
        /// </summary>
        internal string idGescomWhenOpen = "";

        /// <summary>
        /// Initializes a new instance of the <see cref="BookingEngine" /> class.
        /// </summary>
        /// <param name="externalDb">The external database.</param>
        /// <param name="isNew">if set to <c>true</c> [is new].</param>
        /// <param name="context">The context.</param>
        internal BookingEngine(string externalDb, bool isNew, BookingEngine.ContextEnum context)
        {
            // A non-empty externalDb is refused unless Globals.FlagSixtyOne is set. An empty
            // string selects the shared default accounting.
            if (externalDb != "" && !Globals.FlagSixtyOne)
            {
                throw new System.ApplicationException(StringTable.StringPool.GetString(114254));
            }
            // The identifier is a fixed prefix followed by a value from MercatorApi.Api.Ident().
            this.EngineIdentifier = StringTable.StringPool.GetString(114353) + MercatorApi.Api.Ident();
            this.externalDb = externalDb;
            this.isNew = isNew;
            this.contextKind = context;
            // createdForExistingBooking is always the opposite of isNew in this constructor, so a
            // new entry is never one created for an existing booking.
            this.createdForExistingBooking = !isNew;
            if (externalDb != "")
            {
                // Creates at most one Cpta per external database name and keeps it in a
                // process-wide dictionary, so later engines for the same name reuse it.
                if (!Globals.ExternalCptaEngines.ContainsKey(externalDb))
                {
                    Globals.ExternalCptaEngines.Add(externalDb, new Cpta(externalDb));
                }
            }
            if (externalDb == "")
            {
                this.Accounting = Globals.EngineCptaInstance;
                // Returns early so the dictionary lookup below runs only for a non-empty name,
                // which by then is always present in the dictionary.
                return;
            }
            this.Accounting = Globals.ExternalCptaEngines[externalDb];
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BookingEngine" /> class.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        internal BookingEngine(string parameters)
        {
            // Each setting is the text between a start marker and an end marker in the parameter
            // string. The boolean flags are true only when the extracted text equals one fixed
            // token; any other text, or a missing setting, gives false.
            this.EngineIdentifier = MercatorApi.Api.StrExtract(parameters, StringTable.StringPool.GetString(28124), StringTable.StringPool.GetString(28133));
            this.isNew = (MercatorApi.Api.StrExtract(parameters, StringTable.StringPool.GetString(114370), StringTable.StringPool.GetString(114385)) == StringTable.StringPool.GetString(81429));
            this.converInv = (MercatorApi.Api.StrExtract(parameters, StringTable.StringPool.GetString(114402), StringTable.StringPool.GetString(114425)) == StringTable.StringPool.GetString(81429));
            this.istatQDefault = (MercatorApi.Api.StrExtract(parameters, StringTable.StringPool.GetString(114450), StringTable.StringPool.GetString(114481)) == StringTable.StringPool.GetString(81429));
            this.blockModifHeaderMatching = (MercatorApi.Api.StrExtract(parameters, StringTable.StringPool.GetString(114514), StringTable.StringPool.GetString(114567)) == StringTable.StringPool.GetString(81429));
            string text = MercatorApi.Api.StrExtract(parameters, StringTable.StringPool.GetString(28189), StringTable.StringPool.GetString(28226));
            // An empty extracted value keeps the field's earlier value, so a missing setting never
            // clears a default such as the empty dlIdHeader.
            if (text != "")
            {
                this.accountCode = text;
            }
            text = MercatorApi.Api.StrExtract(parameters, StringTable.StringPool.GetString(28265), StringTable.StringPool.GetString(28304));
            if (text != "")
            {
                this.accountLibDefault = text;
            }
            // Repeats the same extraction into accountLibDefault, so the result is the same as a single
            // extraction.
            text = MercatorApi.Api.StrExtract(parameters, StringTable.StringPool.GetString(28265), StringTable.StringPool.GetString(28304));
            if (text != "")
            {
                this.accountLibDefault = text;
            }
            text = MercatorApi.Api.StrExtract(parameters, StringTable.StringPool.GetString(28345), StringTable.StringPool.GetString(28386));
            if (text != "")
            {
                this.accountSigDefault = text;
            }
            text = MercatorApi.Api.StrExtract(parameters, StringTable.StringPool.GetString(28429), StringTable.StringPool.GetString(28458));
            if (text != "")
            {
                this.VatCode = text;
            }
            text = MercatorApi.Api.StrExtract(parameters, StringTable.StringPool.GetString(28489), StringTable.StringPool.GetString(28526));
            if (text != "")
            {
                this.istatCodeDefault = text;
            }
            text = MercatorApi.Api.StrExtract(parameters, StringTable.StringPool.GetString(28565), StringTable.StringPool.GetString(28600));
            if (text != "")
            {
                this.istatLibDefault = text;
            }
            text = MercatorApi.Api.StrExtract(parameters, StringTable.StringPool.GetString(28784), StringTable.StringPool.GetString(28809));
            if (text != "")
            {
                this.dlIdHeader = text;
            }
            text = MercatorApi.Api.StrExtract(parameters, StringTable.StringPool.GetString(29006), StringTable.StringPool.GetString(29033));
            if (text != "")
            {
                this.idImmRealis = text;
            }
            text = MercatorApi.Api.StrExtract(parameters, StringTable.StringPool.GetString(29062), StringTable.StringPool.GetString(29085));
            if (text != "")
            {
                this.JournalCode = text;
            }
            text = MercatorApi.Api.StrExtract(parameters, StringTable.StringPool.GetString(29110), StringTable.StringPool.GetString(29133));
            if (text != "")
            {
                this.PartyVatCode = text;
            }
            this.blockVatCash = (MercatorApi.Api.StrExtract(parameters, StringTable.StringPool.GetString(114622), StringTable.StringPool.GetString(114651)) == StringTable.StringPool.GetString(81429));
            text = MercatorApi.Api.StrExtract(parameters, StringTable.StringPool.GetString(29158), StringTable.StringPool.GetString(29195));
            if (text != "")
            {
                this.idGescomWhenOpen = text;
            }
            text = MercatorApi.Api.StrExtract(parameters, StringTable.StringPool.GetString(29234), StringTable.StringPool.GetString(29267));
            if (text != "")
            {
                // int.Parse throws on non-numeric text, so a malformed level value
                // stops the whole construction.
                this.niveauWhenOpen = int.Parse(text);
            }
            text = MercatorApi.Api.StrExtract(parameters, StringTable.StringPool.GetString(29302), StringTable.StringPool.GetString(29339));
            if (text != "")
            {
                this.nivPaiemWhenOpen = int.Parse(text);
            }
            text = MercatorApi.Api.StrExtract(parameters, StringTable.StringPool.GetString(29378), StringTable.StringPool.GetString(29411));
            if (text != "")
            {
                this.nivDomWhenOpen = int.Parse(text);
            }
            // This constructor always uses the shared default accounting and never an external
            // one.
            this.Accounting = Globals.EngineCptaInstance;
        }

        #region Cache admin
        /// <summary>
        /// CacheSqlText
        /// </summary>
        private static string CacheSqlText = null;
        /// <summary>
        /// CacheTypePiece
        /// </summary>
        private static int CacheTypePiece = -1;
        /// <summary>
        /// CacheNoPiece
        /// </summary>
        private static string CacheNoPiece = null;
        /// <summary>
        /// CacheCustomerJournal
        /// </summary>
        private static string CacheCustomerJournal = null;
        /// <summary>
        /// CacheSupplierJournal
        /// </summary>
        private static string CacheSupplierJournal = null;
        /// <summary>
        /// CachePreviousExercise
        /// </summary>
        private static string CachePreviousExercise = null;
        /// <summary>
        /// CacheResult
        /// </summary>
        private static System.Data.DataSet CacheResult = null;

        /// <summary>
        /// Clears the data set cache.
        /// </summary>
        internal static void ClearDataSetCache()
        {
            // Resets every cache key and the stored result together, so the next GetCachedDataSet
            // call cannot match a stale key; the key fields are never compared against one
            // another.
            CacheSqlText = null;
            CacheTypePiece = -1;
            CacheNoPiece = null;
            CacheResult = null;
            CacheCustomerJournal = null;
            CacheSupplierJournal = null;
            CachePreviousExercise = null;
        }

        /// <summary>
        /// Gets the cached data set.
        /// </summary>
        /// <param name="query">The query.</param>
        /// <param name="typePiece">The piece type.</param>
        /// <param name="noPiece">The piece number.</param>
        /// <param name="customerJournal">The default customer journal.</param>
        /// <param name="supplierJournal">The default supplier journal.</param>
        /// <param name="previousExercise">The previous exercise.</param>
        /// <returns>System.Data.DataSet.</returns>
        private static System.Data.DataSet GetCachedDataSet(System.Text.StringBuilder query, int typePiece, string noPiece, string customerJournal, string supplierJournal, string previousExercise)
        {
            // A hit needs all six keys to match exactly: the query text, the piece type, the piece
            // number, the two default journals and the previous exercise. Two strings that are both
            // null count as equal, so a fresh cache whose keys are all null can match null piece
            // number, journals and exercise only if the query text and piece type also match.
            // CacheTypePiece starts at -1 and is reset to -1, so an empty cache misses for any
            // non-negative piece type.
            if (query.ToString() == CacheSqlText && typePiece == CacheTypePiece)
            {
                if (noPiece == CacheNoPiece)
                {
                    if (customerJournal == CacheCustomerJournal)
                    {
                        if (supplierJournal == CacheSupplierJournal)
                        {
                            if (previousExercise == CachePreviousExercise)
                            {
                                // Hands out a copy, never the cached DataSet itself, so a caller
                                // that edits its rows cannot change what the next hit returns.
                                return CacheResult.Copy();
                            }
                        }
                    }
                }
            }
            // A miss returns null, so callers must check for null before using the result.
            return null;
        }

        /// <summary>
        /// Stores the cached data set.
        /// </summary>
        /// <param name="query">The query.</param>
        /// <param name="typePiece">The piece type.</param>
        /// <param name="noPiece">The piece number.</param>
        /// <param name="customerJournal">The default customer journal.</param>
        /// <param name="supplierJournal">The default supplier journal.</param>
        /// <param name="previousExercise">The previous exercise.</param>
        /// <param name="resultingDataSet">The resulting data set.</param>
        private static void StoreCachedDataSet(System.Text.StringBuilder query, int typePiece, string noPiece, string customerJournal, string supplierJournal, string previousExercise, System.Data.DataSet resultingDataSet)
        {
            // A piece type of 3 is never cached and leaves the previous entry as it is. Every other type
            // overwrites the single shared slot, so only the last query is remembered, across all
            // engine instances.
            if (typePiece != 3)
            {
                CacheSqlText = query.ToString();
                CacheTypePiece = typePiece;
                CacheNoPiece = noPiece;
                CacheCustomerJournal = customerJournal;
                CacheSupplierJournal = supplierJournal;
                // Stores the caller's DataSet by reference. If the caller changes it after
                // storing, later hits copy the changed data.
                CacheResult = resultingDataSet;
                CachePreviousExercise = previousExercise;
            }
        }
        #endregion

        /// <summary>
        /// Gets the last error.
        /// </summary>
        /// <value>The last error.</value>
        public string LastError
        {
            get
            {
                return this.errorMessage;
            }
        }

        /// <summary>
        /// Gets the customizer.
        /// </summary>
        /// <value>The customizer.</value>
        public object Customizer
        {
            get
            {
                return this.CustomizerObject;
            }
        }

        /// <summary>
        /// Gets the booking form.
        /// </summary>
        /// <value>The booking form.</value>
        public RennoRio.Forms.Booking.BookingForm BookingForm
        {
            get
            {
                return this.BookingFormInstance;
            }
        }

        /// <summary>
        /// Gets or sets the tag.
        /// </summary>
        /// <value>The tag.</value>
        public object Tag
        {
            get
            {
                return this.tagValue;
            }
            set
            {
                this.tagValue = value;
            }
        }

        /// <summary>
        /// Gets or sets the tag string.
        /// </summary>
        /// <value>The tag string.</value>
        public string TagString
        {
            get
            {
                return this.tagText;
            }
            set
            {
                this.tagText = value;
            }
        }

        /// <summary>
        /// Gets or sets the tag date time.
        /// </summary>
        /// <value>The tag date time.</value>
        public System.DateTime TagDateTime
        {
            get
            {
                return this.tagTime;
            }
            set
            {
                this.tagTime = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the data of this <see cref="BookingEngine" /> is locked.
        /// </summary>
        /// <value><c>true</c> if the data is locked; otherwise, <c>false</c>.</value>
        internal bool DataLocked
        {
            get
            {
                return this.IsReadOnlyMode;
            }
            set
            {
                // Switches the whole data set first; the following steps then re-open a few
                // columns, so the order matters.
                MercatorApi.Api.DataReadOnly(this.Data, value);
                if (value)
                {
                    // When there are no lines, three footer columns stay editable even while the
                    // data is locked.
                    if (this.LIGNES_C == null)
                    {
                        this.PIEDS_C.Table.Columns[StringTable.StringPool.GetString(25919)].ReadOnly = false;
                        this.PIEDS_C.Table.Columns[StringTable.StringPool.GetString(25940)].ReadOnly = false;
                        this.PIEDS_C.Table.Columns[StringTable.StringPool.GetString(25961)].ReadOnly = false;
                    }
                }
                if (value)
                {
                    // When lines exist, one line column stays editable while the data is locked.
                    if (this.LIGNES_C != null)
                    {
                        this.LIGNES_C.Columns[StringTable.StringPool.GetString(25986)].ReadOnly = false;
                    }
                }
                // The flag is set only after the columns are switched, so an exception above
                // leaves the previous state reported.
                this.IsReadOnlyMode = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="BookingEngine" /> is ReadOnly.
        /// </summary>
        /// <value><c>true</c> if ReadOnly; otherwise, <c>false</c>.</value>
        public bool ReadOnly
        {
            get
            {
                return this.IsReadOnlyMode;
            }
            set
            {
                // Setting the same value again does nothing and does not touch the database.
                if (value == this.IsReadOnlyMode)
                {
                    return;
                }
                // The mode cannot change while a booking form is attached.
                if (this.BookingForm != null)
                {
                    throw new System.ApplicationException(StringTable.StringPool.GetString(25993));
                }
                // Once read-only, the engine cannot be made writable again through this property.
                // So the only change that gets past here is from writable to read-only.
                if (this.IsReadOnlyMode)
                {
                    throw new System.ApplicationException(StringTable.StringPool.GetString(26185));
                }
                this.DataLocked = value;
                // Going read-only releases the entry's lock in the database, only when an unlock
                // is pending. The lock is found by DocLockIdent and the session id.
                if (value && this.unlockPending)
                {
                    using (System.Data.SqlClient.SqlCommand sqlCommand = new System.Data.SqlClient.SqlCommand(string.Format(StringTable.StringPool.GetString(26395), Globals.DatabaseNameValue + StringTable.StringPool.GetString(26478))))
                    {
                        sqlCommand.Parameters.AddWithValue(StringTable.StringPool.GetString(26489), this.DocLockIdent).SqlDbType = System.Data.SqlDbType.Char;
                        System.Data.SqlClient.SqlParameter sqlParameter = sqlCommand.Parameters.AddWithValue(StringTable.StringPool.GetString(26502), Globals.SpIdValue);
                        if (MercatorApi.Api.SqlExec(Globals.RepDataValue, sqlCommand))
                        {
                            // The pending flag is cleared only when the statement succeeds, so a
                            // failed unlock stays pending.
                            this.unlockPending = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether [multi user locked].
        /// </summary>
        /// <value><c>true</c> if [multi user locked]; otherwise, <c>false</c>.</value>
        public bool MultiUserLocked
        {
            get
            {
                return this.MultiUserLockFlag;
            }
        }

        /// <summary>
        /// Gets the external database.
        /// </summary>
        /// <value>The external database.</value>
        public string ExternalDb
        {
            get
            {
                return this.externalDb;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="BookingEngine" /> is ana simpl.
        /// </summary>
        /// <value><c>true</c> if this instance is ana simpl; otherwise, <c>false</c>.</value>
        public bool IsAnaSimpl
        {
            get
            {
                return this.IsAnaSimplFlag;
            }
        }

        /// <summary>
        /// Gets the name of the user.
        /// </summary>
        /// <value>The name of the user.</value>
        public string UserName
        {
            get
            {
                return this.userName;
            }
        }

        /// <summary>
        /// Gets the type.
        /// </summary>
        /// <value>The type.</value>
        public int Type
        {
            get
            {
                System.Data.DataRow pIEDS_C = this.PIEDS_C;
                if (pIEDS_C == null)
                {
                    return 0;
                }
                // With no footer row the type is 0, and Credit treats that as a non-credit.
                return System.Convert.ToInt32(pIEDS_C[StringTable.StringPool.GetString(9782)]);
            }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="BookingEngine" /> is credit.
        /// </summary>
        /// <value><c>true</c> if credit; otherwise, <c>false</c>.</value>
        public bool Credit
        {
            get
            {
                // Only types up to 2 can be credits; higher types always report false. The result
                // is the flag XOR (amount < 0). For example, flag false with -50 gives true, and
                // flag true with -50 gives false. An amount of zero counts as non-negative.
                if (this.Type <= 2 && this.PIEDS_C != null)
                {
                    bool value = System.Convert.ToBoolean(this.SEQUENC[StringTable.StringPool.GetString(26513)]);
                    double num = System.Convert.ToDouble(this.PIEDS_C[StringTable.StringPool.GetString(26526)]);
                    if (!value && num >= 0.0)
                    {
                        return false;
                    }
                    if (!value && num < 0.0)
                    {
                        return true;
                    }
                    if (value && num >= 0.0)
                    {
                        return true;
                    }
                    if (value && num < 0.0)
                    {
                        return false;
                    }
                }
                // This is reached only for types above 2 or when there is no footer row, because
                // the four branches above cover every combination of flag and sign.
                return false;
            }
        }

        /// <summary>
        /// Gets the num ex.
        /// </summary>
        /// <value>The num ex.</value>
        public int NumEx
        {
            get
            {
                System.Data.DataRow pIEDS_C = this.PIEDS_C;
                if (pIEDS_C == null)
                {
                    return 0;
                }
                return System.Convert.ToInt32(pIEDS_C[StringTable.StringPool.GetString(26547)]);
            }
        }

        /// <summary>
        /// Gets the journal.
        /// </summary>
        /// <value>The journal.</value>
        public string Journal
        {
            get
            {
                System.Data.DataRow pIEDS_C = this.PIEDS_C;
                if (pIEDS_C == null)
                {
                    return "";
                }
                return pIEDS_C[StringTable.StringPool.GetString(23601)].ToString();
            }
        }

        /// <summary>
        /// Gets the piece.
        /// </summary>
        /// <value>The piece.</value>
        public long Piece
        {
            get
            {
                System.Data.DataRow pIEDS_C = this.PIEDS_C;
                if (pIEDS_C == null)
                {
                    return 0L;
                }
                return System.Convert.ToInt64(pIEDS_C[StringTable.StringPool.GetString(26560)]);
            }
        }

        /// <summary>
        /// Gets the text.
        /// </summary>
        /// <value>The text.</value>
        public string Text
        {
            get
            {
                if (this.BookingFormInstance != null)
                {
                    return this.BookingFormInstance.Text;
                }
                // Without a form, the text is the journal, a separator and the piece number, with
                // 0 for the piece when there is no footer row.
                return this.Journal + StringTable.StringPool.GetString(5243) + this.Piece.ToString();
            }
        }

        /// <summary>
        /// Gets the document lock ident.
        /// </summary>
        /// <value>The document lock ident.</value>
        public string DocLockIdent
        {
            get
            {
                System.Data.DataRow pIEDS_C = this.PIEDS_C;
                if (pIEDS_C == null)
                {
                    return "";
                }
                // The key has a fixed layout: the fiscal year left-padded to 3 characters, 7
                // spaces, the journal right-padded to 5, and the piece left-padded to 10, giving
                // 25 characters. Longer values are not cut, so they make the key longer. This
                // string must match the lock stored in the database for the unlock in ReadOnly to
                // release it.
                return pIEDS_C[StringTable.StringPool.GetString(26547)].ToString().PadLeft(3) + MercatorApi.Api.Space(7) + pIEDS_C[StringTable.StringPool.GetString(23601)].ToString().PadRight(5) + pIEDS_C[StringTable.StringPool.GetString(26560)].ToString().PadLeft(10);
            }
        }

        /// <summary>
        /// Gets the display format.
        /// </summary>
        /// <value>The display format.</value>
        public string DisplayFormat
        {
            get
            {
                System.Data.DataRow pIEDS_C = this.PIEDS_C;
                if (pIEDS_C == null)
                {
                    return "";
                }
                int num = System.Convert.ToInt32(pIEDS_C[StringTable.StringPool.GetString(26571)]);
                // The format is a fixed prefix, a separator only when the count is positive, and
                // then the count's repeated character. For example, a count of 2 adds the
                // separator and the character twice; a count of 0 adds neither.
                return StringTable.StringPool.GetString(4717) + MercatorApi.Api.Iif((num > 0), StringTable.StringPool.GetString(4744), "") + MercatorApi.Api.Replicate(StringTable.StringPool.GetString(4747), num);
            }
        }
    }
}
