/*
 * Holds one document's DataSet and exposes its tables and header values to forms, customizers and
 * sub-engines, while publishing lifecycle events to subscribers. Type, Piece, IdDoc, Nature and
 * DocLockIdent all read the first PIEDS_D row, and LotsRequired and SerialsRequired build on Type.
 * Handlers attach through compare-and-retry add/remove accessors, and the internal On... methods
 * raise the events. Assigning DocumentData hooks LIGNES_D row deletion to IsDirty, which
 * IsModified checks before it scans several tables for added or modified rows. Dispose runs Close
 * unless isClosed is set, then raises Disposed and disposes Tag when Tag is disposable.
 */
namespace RennoRio.Engine.Gescom
{
    using MercatorApi;
    using MercatorController;
    using Globals = RennoRio.Globals;
    using MercatorHtml;
    using RennoRio;
    using RennoRio.Forms.Transfer;
    using RennoRio.Interfaces;
    using RennoRio.MovableControls;
    using RennoRio.MovableControls.CommonObjects;
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Data.SqlClient;
    using System.Drawing.Design;
    using System.Threading;
    using System.Windows.Forms;

    public partial class TransferEngine : IEngineGescom, IEngine, IDisposable
    {
        private bool isClosed;
        private bool documentLocked;
        internal string lastError;
        private bool bouclage;
        private int engineType;
        internal object Customizer2;
        internal TransferForm Form;
        internal LotSubEngine LotEngine;
        internal SerialSubEngine serialEngine;
        internal GammesSubEngine GammesEngine;
        internal bool AbortRequested;
        /// <summary>
        /// Backs both ReadOnly and the IsRefreshPending getter; writing IsRefreshPending also
        /// pushes the value into the data set before storing it here.
        /// </summary>
        internal bool IsReadOnly;
        internal bool isMultiUserLocked;
        private string documentOwner;
        /// <summary>
        /// Returned as-is by PIEDS_D2, separate from the PIEDS_D header row read from resultSet.
        /// </summary>
        internal BindingList<DataRow> BoundRows;
        /// <summary>
        /// Returned as-is by LIGNES_D2; it is not looked up in resultSet like LIGNES_D.
        /// </summary>
        internal DataTable AuxiliaryTable;
        /// <summary>
        /// Backs DocumentData and DataSet; every table and header accessor returns null, empty or
        /// zero while it is null.
        /// </summary>
        private DataSet resultSet;
        internal long forcedNumberValue;
        internal long savedNumberValue;
        internal bool isNew;
        internal bool isExistingTransfer;
        /// <summary>
        /// Set by OnLinesRowDeleted and read first by IsModified, so a deleted line counts as a
        /// change even though the row scan ignores deleted rows.
        /// </summary>
        internal bool IsDirty;
        private TransferEngine.ContextEnum context;
        public SqlCommand CommandForFinalTransaction;
        internal Diverse ExtraData;
        internal bool isCustomised;
        internal int maxRowIndex = -1;
        internal System.Reflection.MethodInfo CustomAmountMethod;
        internal System.Reflection.MethodInfo AltLineScriptMethod;
        /// <summary>
        /// Exposed publicly as FormulaL.
        /// </summary>
        internal System.Reflection.MethodInfo TableScriptMethod;
        private EventHandler disposedHandler;
        private InitializedEventHandler initializedHandler;
        private EventHandler linesRefreshedHandler;
        private AfterAppendLineEventHandler afterAppendLineHandler;
        private BeforeInsertItemEventHandler beforeInsertItemHandler;
        private AfterInsertItemEventHandler afterInsertItemHandler;
        private BeforeTransformEventHandler beforeTransformHandler;
        private AfterTransformEventHandler afterTransform;
        private QtyChangedEventHandler qtyChanged;
        private UpdateAmountsEventHandler beforeUpdateAmounts;
        private UpdateAmountsEventHandler afterUpdateAmounts;
        private PrintPrevPreparedEventHandler printPrevPrepared;
        private BeforeSaveEventHandler beforeSave;
        private EventHandler afterSave;
        private EventHandler beforeClose;
        private EventHandler afterClose;
        private EventHandler transfFormLoadedHandler;
        private LinesPastedImportedEventHandler linesPastedImported;
        internal bool SkipSave;
        private DataRow currentRow;
        private object tagObject;
        private string tagText;
        private DateTime tagDate;

        /// <summary>
        /// isExistingTransfer always starts as the opposite of isNew, and ExtraData refers to the
        /// shared Globals.EngineDiverseInstance rather than a per-engine object.
        /// </summary>
        internal TransferEngine(bool isNew, ContextEnum context)
        {
            this.isNew = isNew;
            this.isExistingTransfer = !isNew;
            this.context = context;
            this.ExtraData = Globals.EngineDiverseInstance;
        }

        /// <summary>
        /// Each accessor builds a new delegate from a snapshot of the field and publishes it with
        /// Interlocked.CompareExchange only if the field still holds that snapshot; otherwise it
        /// retries with the value another thread stored.
        /// </summary>
        public event InitializedEventHandler Initialized
        {
            add
            {
                InitializedEventHandler handler = this.initializedHandler;
                InitializedEventHandler handler2;
                do
                {
                    handler2 = handler;
                    InitializedEventHandler handler3 = (InitializedEventHandler) Delegate.Combine(handler2, value);
                    // If threads add A and B at once to an empty field, the first exchange stores
                    // A; the second finds A instead of null, gets A back, loops and stores A+B, so
                    // no handler is lost.
                    handler = Interlocked.CompareExchange<InitializedEventHandler>(ref this.initializedHandler, handler3, handler2);
                }
                while (handler != handler2);
            }
            remove
            {
                InitializedEventHandler handler = this.initializedHandler;
                InitializedEventHandler handler2;
                do
                {
                    handler2 = handler;
                    // Delegate.Remove returns the list unchanged when value is not subscribed, and
                    // null when the last handler is removed, so the exchange then succeeds at
                    // once.
                    InitializedEventHandler handler3 = (InitializedEventHandler) Delegate.Remove(handler2, value);
                    handler = Interlocked.CompareExchange<InitializedEventHandler>(ref this.initializedHandler, handler3, handler2);
                }
                while (handler != handler2);
            }
        }

        /// <summary>
        /// Raised by Dispose after Close, using the same compare-and-retry accessors as
        /// Initialized.
        /// </summary>
        public event EventHandler Disposed
        {
            add
            {
                EventHandler handler = this.disposedHandler;
                EventHandler handler2;
                do
                {
                    handler2 = handler;
                    EventHandler handler3 = (EventHandler) Delegate.Combine(handler2, value);
                    handler = Interlocked.CompareExchange<EventHandler>(ref this.disposedHandler, handler3, handler2);
                }
                while (handler != handler2);
            }
            remove
            {
                EventHandler handler = this.disposedHandler;
                EventHandler handler2;
                do
                {
                    handler2 = handler;
                    EventHandler handler3 = (EventHandler) Delegate.Remove(handler2, value);
                    handler = Interlocked.CompareExchange<EventHandler>(ref this.disposedHandler, handler3, handler2);
                }
                while (handler != handler2);
            }
        }

        /// <summary>
        /// Raised by OnLinesRefreshed with empty EventArgs.
        /// </summary>
        internal event EventHandler LinesRefreshed
        {
            add
            {
                EventHandler handler = this.linesRefreshedHandler;
                EventHandler handler2;
                do
                {
                    handler2 = handler;
                    EventHandler handler3 = (EventHandler) Delegate.Combine(handler2, value);
                    handler = Interlocked.CompareExchange<EventHandler>(ref this.linesRefreshedHandler, handler3, handler2);
                }
                while (handler != handler2);
            }
            remove
            {
                EventHandler handler = this.linesRefreshedHandler;
                EventHandler handler2;
                do
                {
                    handler2 = handler;
                    EventHandler handler3 = (EventHandler) Delegate.Remove(handler2, value);
                    handler = Interlocked.CompareExchange<EventHandler>(ref this.linesRefreshedHandler, handler3, handler2);
                }
                while (handler != handler2);
            }
        }

        /// <summary>
        /// Raised by OnAfterAppendLine, which wraps the appended row in AfterAppendLineEventArgs.
        /// </summary>
        internal event AfterAppendLineEventHandler AfterAppendLine
        {
            add
            {
                AfterAppendLineEventHandler handler = this.afterAppendLineHandler;
                AfterAppendLineEventHandler handler2;
                do
                {
                    handler2 = handler;
                    AfterAppendLineEventHandler handler3 = (AfterAppendLineEventHandler) Delegate.Combine(handler2, value);
                    handler = Interlocked.CompareExchange<AfterAppendLineEventHandler>(ref this.afterAppendLineHandler, handler3, handler2);
                }
                while (handler != handler2);
            }
            remove
            {
                AfterAppendLineEventHandler handler = this.afterAppendLineHandler;
                AfterAppendLineEventHandler handler2;
                do
                {
                    handler2 = handler;
                    AfterAppendLineEventHandler handler3 = (AfterAppendLineEventHandler) Delegate.Remove(handler2, value);
                    handler = Interlocked.CompareExchange<AfterAppendLineEventHandler>(ref this.afterAppendLineHandler, handler3, handler2);
                }
                while (handler != handler2);
            }
        }

        public event BeforeInsertItemEventHandler BeforeInsertItem
        {
            add
            {
                BeforeInsertItemEventHandler handler = this.beforeInsertItemHandler;
                BeforeInsertItemEventHandler handler2;
                do
                {
                    handler2 = handler;
                    BeforeInsertItemEventHandler handler3 = (BeforeInsertItemEventHandler) Delegate.Combine(handler2, value);
                    handler = Interlocked.CompareExchange<BeforeInsertItemEventHandler>(ref this.beforeInsertItemHandler, handler3, handler2);
                }
                while (handler != handler2);
            }
            remove
            {
                BeforeInsertItemEventHandler handler = this.beforeInsertItemHandler;
                BeforeInsertItemEventHandler handler2;
                do
                {
                    handler2 = handler;
                    BeforeInsertItemEventHandler handler3 = (BeforeInsertItemEventHandler) Delegate.Remove(handler2, value);
                    handler = Interlocked.CompareExchange<BeforeInsertItemEventHandler>(ref this.beforeInsertItemHandler, handler3, handler2);
                }
                while (handler != handler2);
            }
        }

        /// <summary>
        /// Subscribers run before the read-only-column helper in OnAfterInsertItem, so they can
        /// cancel that step.
        /// </summary>
        public event AfterInsertItemEventHandler AfterInsertItem
        {
            add
            {
                AfterInsertItemEventHandler handler = this.afterInsertItemHandler;
                AfterInsertItemEventHandler handler2;
                do
                {
                    handler2 = handler;
                    AfterInsertItemEventHandler handler3 = (AfterInsertItemEventHandler) Delegate.Combine(handler2, value);
                    handler = Interlocked.CompareExchange<AfterInsertItemEventHandler>(ref this.afterInsertItemHandler, handler3, handler2);
                }
                while (handler != handler2);
            }
            remove
            {
                AfterInsertItemEventHandler handler = this.afterInsertItemHandler;
                AfterInsertItemEventHandler handler2;
                do
                {
                    handler2 = handler;
                    AfterInsertItemEventHandler handler3 = (AfterInsertItemEventHandler) Delegate.Remove(handler2, value);
                    handler = Interlocked.CompareExchange<AfterInsertItemEventHandler>(ref this.afterInsertItemHandler, handler3, handler2);
                }
                while (handler != handler2);
            }
        }

        /// <summary>
        /// Raised by OnBeforeTransform with the caller's own args object.
        /// </summary>
        public event BeforeTransformEventHandler BeforeTransform
        {
            add
            {
                BeforeTransformEventHandler handler = this.beforeTransformHandler;
                BeforeTransformEventHandler handler2;
                do
                {
                    handler2 = handler;
                    BeforeTransformEventHandler handler3 = (BeforeTransformEventHandler) Delegate.Combine(handler2, value);
                    handler = Interlocked.CompareExchange<BeforeTransformEventHandler>(ref this.beforeTransformHandler, handler3, handler2);
                }
                while (handler != handler2);
            }
            remove
            {
                BeforeTransformEventHandler handler = this.beforeTransformHandler;
                BeforeTransformEventHandler handler2;
                do
                {
                    handler2 = handler;
                    BeforeTransformEventHandler handler3 = (BeforeTransformEventHandler) Delegate.Remove(handler2, value);
                    handler = Interlocked.CompareExchange<BeforeTransformEventHandler>(ref this.beforeTransformHandler, handler3, handler2);
                }
                while (handler != handler2);
            }
        }

        internal void OnLinesRefreshed()
        {
            // Raising is skipped when no handler is subscribed, since the field is then null.
            if (this.linesRefreshedHandler != null)
            {
                this.linesRefreshedHandler(this, new EventArgs());
            }
        }

        internal void OnAfterAppendLine(DataRow row)
        {
            if (this.afterAppendLineHandler != null)
            {
                this.afterAppendLineHandler(this, new AfterAppendLineEventArgs(row));
            }
        }

        /// <summary>
        /// Every subscriber gets the same args instance, so a change made by one is visible to the
        /// next and to the caller once this returns.
        /// </summary>
        internal void OnBeforeTransform(BeforeTransformEventArgs e)
        {
            if (this.beforeTransformHandler != null)
            {
                this.beforeTransformHandler(this, e);
            }
        }

        /// <summary>
        /// As with BeforeTransform, the caller keeps e and can read back what subscribers set on
        /// it.
        /// </summary>
        internal void OnBeforeInsertItem(BeforeInsertItemEventArgs e)
        {
            if (this.beforeInsertItemHandler != null)
            {
                this.beforeInsertItemHandler(this, e);
            }
        }

        internal void OnAfterInsertItem(AfterInsertItemEventArgs e)
        {
            if (this.afterInsertItemHandler != null)
            {
                this.afterInsertItemHandler(this, e);
            }
            // CancelInsertItem is read only after every subscriber has run, so any one of them
            // setting it skips the read-only-column step below.
            if ((this.Form != null) && !e.CancelInsertItem)
            {
                if (this.Form.LinesEditor != null)
                {
                    // The helper is called only when a form with a lines editor exists and that
                    // editor reports read-only columns; with no form, subscribers are the only
                    // effect.
                    if (this.Form.LinesEditor.hasReadOnlyColumns)
                    {
                        // Hands over the stock row, the lines row, the editor grid, this engine
                        // and the editor's line source name.
                        LinesEditorReadOnlyColumnStatic.afterAfterInsertItem(e.DataRowStock, e.DataRowLignes, this.Form.LinesEditor.Grid, this, this.Form.LinesEditor.lineSourceName);
                    }
                }
            }
        }

        public void Dispose()
        {
            // An engine already closed skips Close, but Disposed is still raised and Tag is still
            // disposed.
            if (!this.isClosed)
            {
                this.Close();
            }
            if (this.disposedHandler != null)
            {
                this.disposedHandler(this, new EventArgs());
            }
            if (this.Tag != null)
            {
                if (this.Tag is IDisposable)
                {
                    ((IDisposable) this.Tag).Dispose();
                }
            }
        }

        /// <summary>
        /// Attached to LIGNES_D.RowDeleted by the DocumentData setter; it only raises the flag and
        /// never clears it.
        /// </summary>
        private void OnLinesRowDeleted(object sender, DataRowChangeEventArgs e)
        {
            this.IsDirty = true;
        }

        public bool Bouclage
        {
            get
            {
                return this.bouclage;
            }
        }

        public int TypeForBouclage
        {
            get
            {
                return this.engineType;
            }
        }

        internal DataSet DocumentData
        {
            get
            {
                return this.resultSet;
            }
            set
            {
                // When the data set is cleared, the deletion handler is first detached from the
                // current LIGNES_D so the old table no longer reaches this engine.
                if (value == null)
                {
                    if (this.resultSet != null)
                    {
                        if (this.DocumentData.Tables.Contains("LIGNES_D"))
                        {
                            this.resultSet.Tables["LIGNES_D"].RowDeleted -= new DataRowChangeEventHandler(this.OnLinesRowDeleted);
                        }
                    }
                }
                this.resultSet = value;
                if (this.resultSet != null)
                {
                    // Only a data set holding LIGNES_D gets the handler; deletions in other tables
                    // do not set IsDirty.
                    if (this.DocumentData.Tables.Contains("LIGNES_D"))
                    {
                        this.resultSet.Tables["LIGNES_D"].RowDeleted += new DataRowChangeEventHandler(this.OnLinesRowDeleted);
                    }
                }
            }
        }

        /// <summary>
        /// Reading returns IsReadOnly, the same value ReadOnly returns.
        /// </summary>
        internal bool IsRefreshPending
        {
            get
            {
                return this.IsReadOnly;
            }
            set
            {
                // The whole data set goes through Api.DataReadOnly before the exception below, so
                // that exception is applied last.
                Api.DataReadOnly(this.DocumentData, value);
                if (value && (this.LIGNES_D != null))
                {
                    // When locking, the endofline column of LIGNES_D is made writable again after
                    // the call above; run earlier, the call would override it. Skipped when
                    // LIGNES_D is absent.
                    this.LIGNES_D.Columns["endofline"].ReadOnly = false;
                }
                this.IsReadOnly = value;
            }
        }

        public bool CreatedForExistingTransfer
        {
            get
            {
                return this.isExistingTransfer;
            }
        }

        public object Customizer
        {
            get
            {
                return this.Customizer2;
            }
        }

        public DataSet DataSet
        {
            get
            {
                return this.resultSet;
            }
        }

        public TransferEngine.ContextEnum Context
        {
            get
            {
                return this.context;
            }
        }

        public long ForcedNumber
        {
            get
            {
                return this.forcedNumberValue;
            }
            set
            {
                this.forcedNumberValue = value;
            }
        }

        public System.Reflection.MethodInfo FormulaL
        {
            get
            {
                return this.TableScriptMethod;
            }
        }

        public string LastError
        {
            get
            {
                return this.lastError;
            }
        }

        public LotSubEngine LotSubEngine
        {
            get
            {
                return this.LotEngine;
            }
        }

        public DataTable LIGNES_D
        {
            get
            {
                // Returns null rather than throwing when there is no data set or it has no
                // LIGNES_D table.
                if (((this.resultSet == null) || !this.resultSet.Tables.Contains("LIGNES_D")))
                {
                    return null;
                }
                return this.resultSet.Tables["LIGNES_D"];
            }
        }

        public DataTable LIGNES_D2
        {
            get
            {
                return this.AuxiliaryTable;
            }
        }

        public DataTable MAGASINS
        {
            get
            {
                // Same null rule as LIGNES_D, applied to the MAGASINS table.
                if (((this.resultSet == null) || !this.resultSet.Tables.Contains("MAGASINS")))
                {
                    return null;
                }
                return this.resultSet.Tables["MAGASINS"];
            }
        }

        public bool LotsRequired
        {
            get
            {
                // Lots are never required unless the LOTGEST option is present.
                if (Globals.OptionsValue.Contains("LOTGEST"))
                {
                    // The Type limit is 3 when GL_PERMETLOT equals pooled string 1878, otherwise
                    // 2; a type-3 document needs lots only with that setting, type 4 never. With
                    // no header Type is 0, so lots count as required whenever the option is on.
                    return (this.Type <= ((Globals.Params["GL_PERMETLOT"] == StringTable.StringPool.GetString(1878)) ? 3 : 2));
                }
                return false;
            }
        }

        public bool MultiUserLocked
        {
            get
            {
                return this.isMultiUserLocked;
            }
        }

        public EngineLignesEnum LignesType
        {
            get
            {
                // Returns Discount for every document, whatever its data.
                return EngineLignesEnum.Discount;
            }
        }

        public object Tag
        {
            get
            {
                return this.tagObject;
            }
            set
            {
                this.tagObject = value;
            }
        }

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

        public DateTime TagDateTime
        {
            get
            {
                return this.tagDate;
            }
            set
            {
                this.tagDate = value;
            }
        }

        public TransferForm TransferForm
        {
            get
            {
                return this.Form;
            }
        }

        public GammesSubEngine GammesSubEngine
        {
            get
            {
                return this.GammesEngine;
            }
        }

        public string Text
        {
            get
            {
                // An open form's title takes precedence; the built text is used only when there is
                // no form.
                if (this.Form != null)
                {
                    return this.Form.Text;
                }
                // Joins a label chosen by Globals.Langue, the xLibTypeDoc label for Type and Piece
                // with " : " between them; in English with Piece 42 that gives "Output : <type
                // label> : 42", and with no header both Type and Piece are 0.
                return ((_Divers.Iif_langue(Globals.Langue, "Output", "Sortie", "Salida") + " : ") + xFunctions.xLibTypeDoc("", this.Type, Globals.Langue) + " : ") + this.Piece.ToString();
            }
        }

        public bool IsModified
        {
            get
            {
                // With no data set nothing can be modified, and the form is not touched.
                if (this.DocumentData == null)
                {
                    return false;
                }
                if (this.Form != null)
                {
                    // Commits the pending edit on the header binding and the grid's current row
                    // first, so a value typed but not yet committed shows up as an Added or
                    // Modified row; this getter therefore changes state when read.
                    this.Form.BindingContext[this.Form.DataSource].EndCurrentEdit();
                    if (this.Form.LinesEditor != null)
                    {
                        this.Form.LinesEditor.Grid.EndEditCurrentRow();
                    }
                }
                // IsDirty covers LIGNES_D deletions, which the row scan below misses because it
                // tests only Added and Modified.
                if (this.IsDirty)
                {
                    return true;
                }
                // Only these seven tables are scanned and missing ones are skipped; the first
                // Added or Modified row returns true, and changes in any other table are not seen.
                foreach (string str in "LIGNES,LIGNES_D,PIEDS_D,LIGNES_RG,FRAISLIN,TAXELIN,REGLEMENTS".Split(new char[] { ',' }))
                {
                    if (this.DocumentData.Tables.Contains(str))
                    {
                        foreach (DataRow current in this.DocumentData.Tables[str].Rows)
                        {
                            if ((current.RowState == DataRowState.Added) || (current.RowState == DataRowState.Modified))
                            {
                                return true;
                            }
                        }
                    }
                }
                return false;
            }
        }

        public bool IsNew
        {
            get
            {
                return this.isNew;
            }
        }

        public string IdDoc
        {
            get
            {
                // Header accessors fall back to empty text or zero when PIEDS_D has no row, so
                // callers get no null-reference error.
                if (this.PIEDS_D == null)
                {
                    return "";
                }
                return this.PIEDS_D["IDDOC"].ToString();
            }
        }

        public string Nature
        {
            get
            {
                if (this.PIEDS_D == null)
                {
                    return "";
                }
                return this.PIEDS_D["NATURE"].ToString();
            }
        }

        public long Piece
        {
            get
            {
                if (this.PIEDS_D == null)
                {
                    return 0L;
                }
                // A DBNull PIECE value makes Convert.ToInt64 throw, since only a missing row is
                // handled here.
                return Convert.ToInt64(this.PIEDS_D["PIECE"]);
            }
        }

        public bool ReadOnly
        {
            get
            {
                return this.IsReadOnly;
            }
        }

        public long SavedNumber
        {
            get
            {
                return this.savedNumberValue;
            }
        }

        public SerialSubEngine SerialSubEngine
        {
            get
            {
                return this.serialEngine;
            }
        }

        public bool SerialsRequired
        {
            get
            {
                // Serials apply only to Type 2 or below, including 0 when there is no header, and
                // only when the BLSERIE parameter equals "X" exactly.
                if (this.Type <= 2)
                {
                    return (Globals.ParamsMap["BLSERIE"] == "X");
                }
                return false;
            }
        }

        public int Type
        {
            get
            {
                if (this.PIEDS_D == null)
                {
                    return 0;
                }
                // Feeds LotsRequired, SerialsRequired and Text; like Piece, a DBNull TYPE makes
                // Convert throw.
                return Convert.ToInt32(this.PIEDS_D["TYPE"]);
            }
        }

        public BindingList<DataRow> PIEDS_D2
        {
            get
            {
                return this.BoundRows;
            }
        }

        public DataRow PIEDS_D
        {
            get
            {
                // Returns null in three cases: no data set, no PIEDS_D table, or a PIEDS_D table
                // with zero rows; otherwise only the first row is used.
                if (((this.resultSet == null) || (!this.resultSet.Tables.Contains("PIEDS_D") || (this.resultSet.Tables["PIEDS_D"].Rows.Count == 0))))
                {
                    return null;
                }
                return this.resultSet.Tables["PIEDS_D"].Rows[0];
            }
        }

        public DataRow SEQUENC
        {
            get
            {
                // Same three null cases as PIEDS_D, applied to SEQUENC, and again only the first
                // row is returned.
                if (((this.resultSet == null) || (!this.resultSet.Tables.Contains("SEQUENC") || (this.resultSet.Tables["SEQUENC"].Rows.Count == 0))))
                {
                    return null;
                }
                return this.resultSet.Tables["SEQUENC"].Rows[0];
            }
        }

        public string UserName
        {
            get
            {
                return this.documentOwner;
            }
        }

        public string DocLockIdent
        {
            get
            {
                if (this.PIEDS_D == null)
                {
                    // With no header the result is empty, not a bare "A".
                    return "";
                }
                // Prefixes IDDOC with "A"; an IDDOC of "123" gives "A123".
                return ("A" + this.PIEDS_D["IDDOC"].ToString());
            }
        }
    }
}
