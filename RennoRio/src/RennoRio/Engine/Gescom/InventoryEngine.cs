/*
 * Wraps the DataSet of one inventory document and exposes it to forms and callers. Header values
 * such as identifier, nature, number and type are read from the first row of the PIEDS_I table and
 * lines from LIGNES_I, and each accessor falls back to an empty string, zero or null when the
 * dataset, table or row is absent. Assigning WorkingDataSet hooks the lines table's RowDeleted
 * event, so deletions set a flag that IsModified combines with a scan for added or modified rows,
 * after first committing pending edits from the bound form and grid. Event subscriptions use
 * lock-free compare-exchange loops, and each Raise method calls its handlers only when some are
 * attached. RaiseAfterInsertItem also passes the inserted rows to the lines editor's read-only
 * column helper, unless a handler cancelled the insert.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing.Printing;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using MercatorApi;
using MercatorController;
using RennoRio;
using RennoRio.Forms.Inventory;
using RennoRio.MovableControls.CommonObjects;
using RennoRio.Interfaces;
using System.Timers;
using System.Data.SqlClient;
using System.ComponentModel;
using RennoRio.Engine;

namespace RennoRio.Engine.Gescom
{
  public partial class InventoryEngine : IEngineGescom, RennoRio.Interfaces.IEngine, IDisposable
  {
    /// <summary>
    /// Dispose checks this flag, so Close is not called a second time on an engine that is already
    /// closed.
    /// </summary>
    private bool isClosed;

    private bool IsDocLocked;

    internal string lastError;

    private bool bouclageFlag;

    private int cachedType;

    internal object customizer;

    internal InventoryForm Form;

    internal LotSubEngine LotEngine;

    internal SerialSubEngine SerialEngine;

    internal GammesSubEngine gammesEngine;

    internal bool ErrorRaised;

    internal bool isReadOnly;

    internal bool AllSerialsEmpty;

    internal bool LockConflict;

    private string userName;

    /// <summary>
    /// Exposed unchanged through PIEDS_D2; the header row itself is read from the dataset by
    /// PIEDS_D.
    /// </summary>
    internal BindingList<DataRow> HeaderBindingList;

    /// <summary>
    /// Exposed unchanged through LIGNES_D2, separately from the live LIGNES_I table returned by
    /// LIGNES_D.
    /// </summary>
    internal DataTable LineItemsCopy;

    /// <summary>
    /// Backing store for WorkingDataSet and DataSet. Assign it through WorkingDataSet so the lines
    /// table's RowDeleted handler is attached and detached; every table accessor returns null or a
    /// default while it is null.
    /// </summary>
    private DataSet dataSet;

    internal long forcedNumber;

    internal long savedNumber;

    internal bool isNewDocument;

    internal bool createdForExistingInventory;

    /// <summary>
    /// Set by OnRowDeleted and read by IsModified. Deleted rows keep RowState Deleted, which the
    /// row-state scan ignores, so deletions are reported only through this flag.
    /// </summary>
    internal bool hasDeletedRows;

    private InventoryEngine.ContextEnum context;

    public SqlCommand CommandForFinalTransaction;

    internal Diverse DiversData;

    internal bool isCustomized;

    internal MethodInfo RowCalculator;

    private EventHandler disposedHandler;

    private InventoryEngine.InitializedEventHandler initializedHandler;

    private EventHandler refreshedHandler;

    private InventoryEngine.AfterAppendLineEventHandler afterAppendLineHandler;

    private InventoryEngine.BeforeInsertItemEventHandler beforeInsertItemHandler;

    private InventoryEngine.AfterInsertItemEventHandler afterInsertItemHandler;

    private InventoryEngine.NotManagedInStockRejectItemEventHandler notManagedInStockRejectItemHandler;

    private InventoryEngine.BeforeTransformEventHandler beforeTransformHandler;

    private InventoryEngine.AfterTransformEventHandler afterTransformHandler;

    private InventoryEngine.QtyChangedEventHandler qtyChangedHandler;

    private InventoryEngine.UpdateAmountsEventHandler beforeUpdateAmountsHandler;

    private InventoryEngine.UpdateAmountsEventHandler afterUpdateAmountsHandler;

    private InventoryEngine.PrintPrevPreparedEventHandler printPrevPreparedHandler;

    private InventoryEngine.BeforeSaveEventHandler beforeSaveHandler;

    private EventHandler afterSaveHandler;

    private EventHandler beforeCloseHandler;

    private EventHandler afterCloseHandler;

    private EventHandler transfFormLoadedHandler;

    /// <summary>
    /// Starts at -1, which is below any valid row index.
    /// </summary>
    internal int lineIndex = -1;

    internal bool isLoaded;

    private DataRow currentRow;

    private object tagObject;

    private string tagText;

    private DateTime tagDate;

    internal InventoryEngine(bool isNew, InventoryEngine.ContextEnum context)
    {
        // A new document starts with isNewDocument set, and IsNew reports this same flag; an
        // engine created for an existing inventory starts with it cleared.
        this.isNewDocument = isNew;
        this.createdForExistingInventory = !isNew;
        this.context = context;
        this.DiversData = Globals.EngineDiverseInstance;
    }

    public string LastError { get { return this.lastError; } }

    public bool Bouclage { get { return this.bouclageFlag; } }

    public int TypeForBouclage { get { return this.cachedType; } }

    public object Customizer { get { return this.customizer; } }

    public InventoryForm InventoryForm { get { return this.Form; } }

    public LotSubEngine LotSubEngine { get { return this.LotEngine; } }

    public SerialSubEngine SerialSubEngine { get { return this.SerialEngine; } }

    public GammesSubEngine GammesSubEngine { get { return this.gammesEngine; } }

    /// <summary>
    /// True when the global options value contains the lot-management key, whatever the current
    /// document holds.
    /// </summary>
    public bool LotsRequired { get { return Globals.OptionsValue.Contains("TTC_GESTION_PAR_LOT"); } }

    /// <summary>
    /// Both conditions must hold: the parameter must be exactly "1" and the header Type must be 0.
    /// When no header row exists, Type returns 0, so only the parameter decides.
    /// </summary>
    public bool SerialsRequired { get { return Globals.ParamsMap["GG_GESTION_NUMSERIE"] == "1" && Type == 0; } }

    /// <summary>
    /// Always returns the same enum value, whatever document is loaded.
    /// </summary>
    public EngineLignesEnum LignesType { get { return EngineLignesEnum.Discount; } }

    public object Tag { get { return this.tagObject; } set { this.tagObject = value; } }

    public string TagString { get { return this.tagText; } set { this.tagText = value; } }

    public DateTime TagDateTime { get { return this.tagDate; } set { this.tagDate = value; } }

    /// <summary>
    /// The getter and ReadOnly both report the stored flag; the setter changes the read-only state
    /// of the whole working dataset.
    /// </summary>
    internal bool LinesReadOnly {
        get { return this.isReadOnly; }
        set {
            Api.DataReadOnly(this.WorkingDataSet, value);
            // This runs after Api.DataReadOnly, so the article reference column of the lines table
            // is made writable again even when everything else was locked. If the order were
            // reversed, the dataset-wide call would set the column back.
            if (value && this.LIGNES_D != null)
                this.LIGNES_D.Columns["C_ref_article"].ReadOnly = false;
            // The flag is stored only after the dataset has been updated, so ReadOnly reports the
            // new state only once the tables reflect it.
            this.isReadOnly = value;
        }
    }

    public bool ReadOnly { get { return this.isReadOnly; } }

    public bool MultiUserLocked { get { return this.LockConflict; } }

    /// <summary>
    /// Returns the header's "equenc" value as text, or an empty string when there is no header row.
    /// </summary>
    public string IdDoc
    {
        get
        {
            DataRow dataRow = this.PIEDS_D;
            if (dataRow == null)
            {
                return "";
            }
            return dataRow["equenc"].ToString();
        }
    }

    public string Nature
    {
        get
        {
            DataRow dataRow = this.PIEDS_D;
            if (dataRow == null)
            {
                return "";
            }
            return dataRow["ature"].ToString();
        }
    }

    public long Piece
    {
        get
        {
            DataRow dataRow = this.PIEDS_D;
            if (dataRow == null)
            {
                return 0L;
            }
            // Returns the header's Piece column converted to a 64-bit number, or 0 when there is
            // no header row.
            return Convert.ToInt64(dataRow["Piece"]);
        }
    }

    public int Type
    {
        get
        {
            DataRow dataRow = this.PIEDS_D;
            if (dataRow == null)
            {
                return 0;
            }
            // Returns 0 when there is no header row, which is the same value SerialsRequired
            // treats as the serial-managed type.
            return Convert.ToInt32(dataRow["Type"]);
        }
    }

    public string Text
    {
        get
        {
            // When a form is attached, its caption is returned as is and the fallback below is not
            // built.
            if (this.Form != null)
            {
                return this.Form.Text;
            }
            // With no form, the text joins three parts with spaces: the localized word for
            // inventory (chosen by Globals.Langue from the French, English and German forms), the
            // type label from xLibTypeDoc, and the piece number. With English, a type label L and
            // piece 42, the result is "Inventory L 42".
            return _Divers.Iif_langue(Globals.Langue, 
                "Inventaire",
                "Inventory",
                "Inventar") 
                + " " + 
                xFunctions.xLibTypeDoc("Inventory", this.Type, Globals.Langue) 
                + " " +
                this.Piece.ToString();
        }
    }

    public string UserName { get { return this.userName; } }

    /// <summary>
    /// Builds the lock key by prefixing "Inventory_" to the header's equenc value, so an equenc of
    /// 123 gives "Inventory_123". With no header row the key is an empty string.
    /// </summary>
    public string DocLockIdent
    {
        get
        {
            DataRow dataRow = this.PIEDS_D;
            if (dataRow == null)
            {
                return "";
            }
            return "Inventory_" + dataRow["equenc"].ToString();
        }
    }

    /// <summary>
    /// Returns the first row of PIEDS_I. It returns null when the dataset is null, when it has no
    /// PIEDS_I table, or when that table is empty, so every header-based property above checks for
    /// null first.
    /// </summary>
    public DataRow PIEDS_D
    {
        get
        {
            if (this.dataSet == null || !this.dataSet.Tables.Contains("PIEDS_I") || this.dataSet.Tables["PIEDS_I"].Rows.Count == 0)
            {
                return null;
            }
            return this.dataSet.Tables["PIEDS_I"].Rows[0];
        }
    }

    public BindingList<DataRow> PIEDS_D2 { get { return this.HeaderBindingList; } }

    /// <summary>
    /// Returns null when there is no dataset or no LIGNES_I table. An existing but empty table is
    /// still returned.
    /// </summary>
    public DataTable LIGNES_D
    {
        get
        {
            if (this.dataSet == null || !this.dataSet.Tables.Contains("LIGNES_I"))
            {
                return null;
            }
            return this.dataSet.Tables["LIGNES_I"];
        }
    }

    public DataTable LIGNES_D2 { get { return this.LineItemsCopy; } }

    public DataTable MAGASINS
    {
        get
        {
            if (this.dataSet == null || !this.dataSet.Tables.Contains("MAGPLUS"))
            {
                return null;
            }
            return this.dataSet.Tables["MAGPLUS"];
        }
    }

    /// <summary>
    /// Returns the first SEQUENC row, with the same null rules as PIEDS_D.
    /// </summary>
    public DataRow SEQUENC
    {
        get
        {
            if (this.dataSet == null || !this.dataSet.Tables.Contains("SEQUENC") || this.dataSet.Tables["SEQUENC"].Rows.Count == 0)
            {
                return null;
            }
            return this.dataSet.Tables["SEQUENC"].Rows[0];
        }
    }

        /// <summary>
        /// Assigning through this property keeps OnRowDeleted attached to the current LIGNES_I
        /// table, which IsModified relies on to notice deleted lines.
        /// </summary>
        internal DataSet WorkingDataSet
        {
            get { return this.dataSet; }
            set
            {
                // The handler is removed from the current lines table only when null is assigned,
                // and only if that table exists.
                if (value == null)
                    if (this.dataSet != null)
                        if (this.WorkingDataSet.Tables.Contains("LIGNES_I"))
                            this.dataSet.Tables["LIGNES_I"].RowDeleted -= new DataRowChangeEventHandler(this.OnRowDeleted);
                this.dataSet = value;
                // Any non-null dataset with a LIGNES_I table gets OnRowDeleted attached; a dataset
                // without that table gets no handler, so its deletions never set hasDeletedRows.
                if (this.dataSet != null)
                    if (this.WorkingDataSet.Tables.Contains("LIGNES_I"))
                        this.dataSet.Tables["LIGNES_I"].RowDeleted += new DataRowChangeEventHandler(this.OnRowDeleted);
            }
        }

    public DataSet DataSet { get { return this.dataSet; } }

    public long ForcedNumber { get { return this.forcedNumber; } set { this.forcedNumber = value; } }

    public long SavedNumber { get { return this.savedNumber; } }

    public bool IsNew { get { return this.isNewDocument; } }

    public bool CreatedForExistingInventory { get { return this.createdForExistingInventory; } }

    /// <summary>
    /// Returns false with no dataset. Otherwise it commits pending edits and reports true if a line
    /// was deleted, or if any PIEDS_I or LIGNES_I row is Added or Modified.
    /// </summary>
    public bool IsModified
    {
        get
        {
            if (this.WorkingDataSet == null)
            {
                return false;
            }
            // Ending the current edits in the form binding and the lines grid first turns values
            // still being typed into row changes. Without this step, a change the user has not yet
            // left would not count.
            if (this.Form != null)
            {
                this.Form.BindingContext[this.Form.DataSource].EndCurrentEdit();
                if (this.Form.LinesEditor != null)
                {
                    this.Form.LinesEditor.Grid.EndEditCurrentRow();
                }
            }
            // Checked before the scan because deleted rows are not matched by the row-state switch
            // below.
            if (this.hasDeletedRows)
            {
                return true;
            }
            // Only the header and lines tables are scanned. Changes in MAGPLUS, SEQUENC or other
            // tables do not make the document count as modified.
            string[] array = "PIEDS_I,LIGNES_I".Split(new char[]
            {
                ','
            });
            foreach (string tableName in array)
            {
                if (this.WorkingDataSet.Tables.Contains(tableName))
                {
                    foreach (DataRow dataRow in this.WorkingDataSet.Tables[tableName].Rows)
                    {
                        // The first Added or Modified row ends the scan with true. Unchanged,
                        // Deleted and Detached rows fall through.
                        switch (dataRow.RowState)
                        {
                            case DataRowState.Added:
                            case DataRowState.Modified:
                                return true;
                        }
                    }
                }
            }
            return false;
        }
    }

    public InventoryEngine.ContextEnum Context { get { return this.context; } }

    /// <summary>
    /// Attached through WorkingDataSet to the lines table's RowDeleted event. The flag it sets is
    /// what makes IsModified report a deletion.
    /// </summary>
    private void OnRowDeleted(object sender, DataRowChangeEventArgs e)
    {
        this.hasDeletedRows = true;
    }

    /// <summary>
    /// Always returns null for this engine.
    /// </summary>
    public MethodInfo FormulaL { get { return null; } }

    /// <summary>
    /// Each accessor reads the current delegate, builds the combined or reduced delegate, and
    /// installs it only if the field still holds the delegate it read. If another thread changed
    /// the field in the meantime, the loop retries from the new value, so concurrent subscriptions
    /// are not lost.
    /// </summary>
    public event EventHandler Disposed
    {
        add
        {
            EventHandler eventHandlerX = this.disposedHandler;
            EventHandler eventHandler;
            do
            {
                eventHandler = eventHandlerX;
                EventHandler value2 = (EventHandler)Delegate.Combine(eventHandler, value);
                // CompareExchange returns the value the field held before the call. When that
                // differs from eventHandler, another writer got in first and the loop runs again
                // with the fresh value.
                eventHandlerX = Interlocked.CompareExchange<EventHandler>(ref this.disposedHandler, value2, eventHandler);
            }
            while (eventHandlerX != eventHandler);
        }
        remove
        {
            EventHandler eventHandlerX = this.disposedHandler;
            EventHandler eventHandler;
            do
            {
                eventHandler = eventHandlerX;
                EventHandler value2 = (EventHandler)Delegate.Remove(eventHandler, value);
                eventHandlerX = Interlocked.CompareExchange<EventHandler>(ref this.disposedHandler, value2, eventHandler);
            }
            while (eventHandlerX != eventHandler);
        }
    }

    public void Dispose()
    {
        // Close runs only when the engine is not already closed; the Disposed event
        // is raised after that close, and Tag is disposed last, only if it implements IDisposable.
        if (!this.isClosed)
        {
            this.Close();
        }
        if (this.disposedHandler != null)
        {
            this.disposedHandler(this, new EventArgs());
        }
        if (this.Tag == null)
            return;
        if (this.Tag is IDisposable)
            ((IDisposable)this.Tag).Dispose();
    }

    /// <summary>
    /// Uses the same compare-and-retry pattern as Disposed, applied to the initialized handler
    /// field.
    /// </summary>
    public event InitializedEventHandler Initialized
    {
        add
        {
            InitializedEventHandler eventHandler;
            InitializedEventHandler eventHandlerX = this.initializedHandler;
            do
            {
                eventHandler = eventHandlerX;
                InitializedEventHandler value2 = (InitializedEventHandler)Delegate.Combine(eventHandler, value);
                eventHandlerX = Interlocked.CompareExchange(ref this.initializedHandler, value2, eventHandler);
            } while (eventHandlerX != eventHandler);
        }
        remove
        {
            InitializedEventHandler eventHandler;
            InitializedEventHandler eventHandlerX = this.initializedHandler;
            do
            {
                eventHandler = eventHandlerX;
                InitializedEventHandler value2 = (InitializedEventHandler)Delegate.Remove(eventHandler, value);
                eventHandlerX = Interlocked.CompareExchange(ref this.initializedHandler, value2, eventHandler);
            } while (eventHandlerX != eventHandler);
        }
    }

    /// <summary>
    /// Subscribers are notified through RaiseRefreshed, which passes empty EventArgs.
    /// </summary>
    internal event EventHandler Refreshed
    {
        add
        {
            EventHandler eventHandler;
            EventHandler eventHandlerX = this.refreshedHandler;
            do
            {
                eventHandler = eventHandlerX;
                EventHandler value2 = (EventHandler)Delegate.Combine(eventHandler, value);
                eventHandlerX = Interlocked.CompareExchange(ref this.refreshedHandler, value2, eventHandler);
            } while (eventHandlerX != eventHandler);
        }
        remove
        {
            EventHandler eventHandler;
            EventHandler eventHandlerX = this.refreshedHandler;
            do
            {
                eventHandler = eventHandlerX;
                EventHandler value2 = (EventHandler)Delegate.Remove(eventHandler, value);
                eventHandlerX = Interlocked.CompareExchange(ref this.refreshedHandler, value2, eventHandler);
            } while (eventHandlerX != eventHandler);
        }
    }

    /// <summary>
    /// Does nothing when no handler is attached; otherwise each subscriber gets the engine as
    /// sender and empty EventArgs.
    /// </summary>
    internal void RaiseRefreshed()
    {
        if (this.refreshedHandler == null)
        {
            return;
        }
        this.refreshedHandler(this, new EventArgs());
    }

    internal event AfterAppendLineEventHandler AfterAppendLine
    {
        add
        {
            AfterAppendLineEventHandler eventHandler;
            AfterAppendLineEventHandler eventHandlerX = this.afterAppendLineHandler;
            do
            {
                eventHandler = eventHandlerX;
                AfterAppendLineEventHandler value2 = (AfterAppendLineEventHandler)Delegate.Combine(eventHandler, value);
                eventHandlerX = Interlocked.CompareExchange(ref this.afterAppendLineHandler, value2, eventHandler);
            } while (eventHandlerX != eventHandler);
        }
        remove
        {
            AfterAppendLineEventHandler eventHandler;
            AfterAppendLineEventHandler eventHandlerX = this.afterAppendLineHandler;
            do
            {
                eventHandler = eventHandlerX;
                AfterAppendLineEventHandler value2 = (AfterAppendLineEventHandler)Delegate.Remove(eventHandler, value);
                eventHandlerX = Interlocked.CompareExchange(ref this.afterAppendLineHandler, value2, eventHandler);
            } while (eventHandlerX != eventHandler);
        }
    }

    /// <summary>
    /// Wraps the appended row in AfterAppendLineEventArgs so subscribers receive the new line
    /// itself. Nothing happens when no handler is attached.
    /// </summary>
    internal void RaiseAfterAppendLine(DataRow dataRow)
    {
        if (this.afterAppendLineHandler == null)
        {
            return;
        }
        this.afterAppendLineHandler(this, new AfterAppendLineEventArgs(dataRow));
    }

    public event BeforeInsertItemEventHandler BeforeInsertItem
    {
        add
        {
            BeforeInsertItemEventHandler eventHandler;
            BeforeInsertItemEventHandler eventHandlerX = this.beforeInsertItemHandler;
            do
            {
                eventHandler = eventHandlerX;
                BeforeInsertItemEventHandler value2 = (BeforeInsertItemEventHandler)Delegate.Combine(eventHandler, value);
                eventHandlerX = Interlocked.CompareExchange(ref this.beforeInsertItemHandler, value2, eventHandler);
            } while (eventHandlerX != eventHandler);
        }
        remove
        {
            BeforeInsertItemEventHandler eventHandler;
            BeforeInsertItemEventHandler eventHandlerX = this.beforeInsertItemHandler;
            do
            {
                eventHandler = eventHandlerX;
                BeforeInsertItemEventHandler value2 = (BeforeInsertItemEventHandler)Delegate.Remove(eventHandler, value);
                eventHandlerX = Interlocked.CompareExchange(ref this.beforeInsertItemHandler, value2, eventHandler);
            } while (eventHandlerX != eventHandler);
        }
    }

    /// <summary>
    /// Handlers receive the args object supplied by the caller, so the caller reads whatever the
    /// handlers change on it afterwards.
    /// </summary>
    internal void RaiseBeforeInsertItem(BeforeInsertItemEventArgs args)
    {
        if (this.beforeInsertItemHandler == null)
        {
            return;
        }
        this.beforeInsertItemHandler(this, args);
    }

    public event AfterInsertItemEventHandler AfterInsertItem
    {
        add
        {
            AfterInsertItemEventHandler eventHandler;
            AfterInsertItemEventHandler eventHandlerX = this.afterInsertItemHandler;
            do
            {
                eventHandler = eventHandlerX;
                AfterInsertItemEventHandler value2 = (AfterInsertItemEventHandler)Delegate.Combine(eventHandler, value);
                eventHandlerX = Interlocked.CompareExchange(ref this.afterInsertItemHandler, value2, eventHandler);
            } while (eventHandlerX != eventHandler);
        }
        remove
        {
            AfterInsertItemEventHandler eventHandler;
            AfterInsertItemEventHandler eventHandlerX = this.afterInsertItemHandler;
            do
            {
                eventHandler = eventHandlerX;
                AfterInsertItemEventHandler value2 = (AfterInsertItemEventHandler)Delegate.Remove(eventHandler, value);
                eventHandlerX = Interlocked.CompareExchange(ref this.afterInsertItemHandler, value2, eventHandler);
            } while (eventHandlerX != eventHandler);
        }
    }

    /// <summary>
    /// Handlers run first because they may set CancelInsertItem, and the editor follow-up below
    /// depends on that value.
    /// </summary>
    internal void RaiseAfterInsertItem(AfterInsertItemEventArgs args)
    {
        if (this.afterInsertItemHandler != null)
        {
            this.afterInsertItemHandler(this, args);
        }
        // Nothing more happens if a handler cancelled the insert or if no form is attached.
        if (args.CancelInsertItem || this.Form == null)
        {
            return;
        }
        // The helper is needed only when the lines editor exists and has read-only columns.
        if (this.Form.LinesEditor == null || !this.Form.LinesEditor.hasReadOnlyColumns)
        {
            return;
        }
        // Passes the stock row, the new lines row, the grid, this engine and the editor's line
        // key, so the read-only columns can be handled for the inserted line.
        LinesEditorReadOnlyColumnStatic.afterAfterInsertItem(args.DataRowStock, args.DataRowLignes, this.Form.LinesEditor.Grid, this, this.Form.LinesEditor.lineKey);
    }

    /// <summary>
    /// Uses the same compare-and-retry subscription pattern as the other events of this engine.
    /// </summary>
    public event NotManagedInStockRejectItemEventHandler NotManagedInStockRejectItem
    {
        add
        {
            NotManagedInStockRejectItemEventHandler eventHandler;
            NotManagedInStockRejectItemEventHandler eventHandlerX = this.notManagedInStockRejectItemHandler;
            do
            {
                eventHandler = eventHandlerX;
                NotManagedInStockRejectItemEventHandler value2 = (NotManagedInStockRejectItemEventHandler)Delegate.Combine(eventHandler, value);
                eventHandlerX = Interlocked.CompareExchange(ref this.notManagedInStockRejectItemHandler, value2, eventHandler);
            } while (eventHandlerX != eventHandler);
        }
        remove
        {
            NotManagedInStockRejectItemEventHandler eventHandler;
            NotManagedInStockRejectItemEventHandler eventHandlerX = this.notManagedInStockRejectItemHandler;
            do
            {
                eventHandler = eventHandlerX;
                NotManagedInStockRejectItemEventHandler value2 = (NotManagedInStockRejectItemEventHandler)Delegate.Remove(eventHandler, value);
                eventHandlerX = Interlocked.CompareExchange(ref this.notManagedInStockRejectItemHandler, value2, eventHandler);
            } while (eventHandlerX != eventHandler);
        }
    }

    /// <summary>
    /// Uses the same compare-and-retry subscription pattern, applied to the before-transform
    /// handler field.
    /// </summary>
    public event BeforeTransformEventHandler BeforeTransform
    {
        add
        {
            BeforeTransformEventHandler eventHandler;
            BeforeTransformEventHandler eventHandlerX = this.beforeTransformHandler;
            do
            {
                eventHandler = eventHandlerX;
                BeforeTransformEventHandler value2 = (BeforeTransformEventHandler)Delegate.Combine(eventHandler, value);
                eventHandlerX = Interlocked.CompareExchange(ref this.beforeTransformHandler, value2, eventHandler);
            } while (eventHandlerX != eventHandler);
        }
        remove
        {
            BeforeTransformEventHandler eventHandler;
            BeforeTransformEventHandler eventHandlerX = this.beforeTransformHandler;
            do
            {
                eventHandler = eventHandlerX;
                BeforeTransformEventHandler value2 = (BeforeTransformEventHandler)Delegate.Remove(eventHandler, value);
                eventHandlerX = Interlocked.CompareExchange(ref this.beforeTransformHandler, value2, eventHandler);
            } while (eventHandlerX != eventHandler);
        }
    }
    }
}
