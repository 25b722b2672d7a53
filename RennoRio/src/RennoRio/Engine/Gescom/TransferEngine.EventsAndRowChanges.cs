/*
 * Exposes the engine's notification events (transform, quantity, amount recalculation, print
 * preview, save, close, form load, pasted or imported lines) and the internal or public methods
 * that fire them. Each event keeps its handlers in its own delegate field, which add and remove
 * update with a lock-free compare-and-swap loop, so subscriptions from several threads cannot lose
 * one another. It also holds DataTable change handlers that, while the engine Type is 2 or lower,
 * delete LG_DOCUMENTTRACKING rows for a line whose DOTCODE is set. Smaller helpers record an error
 * and stop, add a DOTCODE unique constraint, and re-run engine initialisation.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace RennoRio.Engine.Gescom
{
	public partial class TransferEngine : IEngineGescom, RennoRio.Interfaces.IEngine, IDisposable
    {
        /// <summary>
        /// Every event in this class uses this same accessor pattern: take a snapshot of the
        /// delegate field, build a new combined delegate, and store it only if the field still
        /// holds the snapshot. Delegates are immutable, so a thread never changes the list another
        /// thread is reading.
        /// </summary>
        public event TransferEngine.AfterTransformEventHandler AfterTransform
        {
            add
            {
                // Snapshot of the current invocation list; it may be null when no handler is
                // subscribed yet.
                TransferEngine.AfterTransformEventHandler afterTransformEventHandler = afterTransform;
                TransferEngine.AfterTransformEventHandler afterTransformEventHandler2;
                do
                {
                    afterTransformEventHandler2 = afterTransformEventHandler;
                    // Combine returns a new delegate with value appended at the end; if value is
                    // null the snapshot is returned unchanged, and adding the same handler twice
                    // makes it run twice.
                    TransferEngine.AfterTransformEventHandler value2 = (TransferEngine.AfterTransformEventHandler)Delegate.Combine(afterTransformEventHandler2, value);
                    // CompareExchange writes value2 only if the field still equals the snapshot,
                    // and always returns what the field held. If another thread changed it
                    // meanwhile, the returned value differs from the snapshot and the loop retries
                    // with that newer list.
                    afterTransformEventHandler = System.Threading.Interlocked.CompareExchange<TransferEngine.AfterTransformEventHandler>(ref afterTransform, value2, afterTransformEventHandler2);
                }
                while (afterTransformEventHandler != afterTransformEventHandler2);
            }
            remove
            {
                // Remove mirrors add. Delegate.Remove drops the last occurrence of value; if value
                // is not subscribed the list comes back unchanged, and removing the only handler
                // leaves the field null.
                TransferEngine.AfterTransformEventHandler afterTransformEventHandler = afterTransform;
                TransferEngine.AfterTransformEventHandler afterTransformEventHandler2;
                do
                {
                    afterTransformEventHandler2 = afterTransformEventHandler;
                    TransferEngine.AfterTransformEventHandler value2 = (TransferEngine.AfterTransformEventHandler)Delegate.Remove(afterTransformEventHandler2, value);
                    afterTransformEventHandler = System.Threading.Interlocked.CompareExchange<TransferEngine.AfterTransformEventHandler>(ref afterTransform, value2, afterTransformEventHandler2);
                }
                while (afterTransformEventHandler != afterTransformEventHandler2);
            }
        }

        /// <summary>
        /// Handlers run synchronously on the caller's thread in subscription order; an exception
        /// from one handler reaches the caller and the later handlers do not run. With no
        /// subscribers nothing happens.
        /// </summary>
        internal void RaiseAfterTransform(TransferEngine.TransformDirection direction)
        {
            if (this.afterTransform != null)
            {
                this.afterTransform(this, new TransferEngine.AfterTransformEventArgs(direction));
            }
        }

        /// <summary>
        /// Same compare-and-swap subscription pattern as AfterTransform, on the qtyChanged field.
        /// </summary>
        public event TransferEngine.QtyChangedEventHandler QtyChanged
        {
            add
            {
                TransferEngine.QtyChangedEventHandler qtyChangedEventHandler = qtyChanged;
                TransferEngine.QtyChangedEventHandler qtyChangedEventHandler2;
                do
                {
                    qtyChangedEventHandler2 = qtyChangedEventHandler;
                    TransferEngine.QtyChangedEventHandler value2 = (TransferEngine.QtyChangedEventHandler)Delegate.Combine(qtyChangedEventHandler2, value);
                    qtyChangedEventHandler = System.Threading.Interlocked.CompareExchange<TransferEngine.QtyChangedEventHandler>(ref qtyChanged, value2, qtyChangedEventHandler2);
                }
                while (qtyChangedEventHandler != qtyChangedEventHandler2);
            }
            remove
            {
                TransferEngine.QtyChangedEventHandler qtyChangedEventHandler = qtyChanged;
                TransferEngine.QtyChangedEventHandler qtyChangedEventHandler2;
                do
                {
                    qtyChangedEventHandler2 = qtyChangedEventHandler;
                    TransferEngine.QtyChangedEventHandler value2 = (TransferEngine.QtyChangedEventHandler)Delegate.Remove(qtyChangedEventHandler2, value);
                    qtyChangedEventHandler = System.Threading.Interlocked.CompareExchange<TransferEngine.QtyChangedEventHandler>(ref qtyChanged, value2, qtyChangedEventHandler2);
                }
                while (qtyChangedEventHandler != qtyChangedEventHandler2);
            }
        }

        /// <summary>
        /// Passes the old and new quantity, the row index and the grid to handlers as given;
        /// nothing here checks that the two quantities differ or that the index lies inside the
        /// grid.
        /// </summary>
        internal void RaiseQtyChanged(double oldQty, double newQty, int rowIndex, RennoRio.GridPro.DataGridViewXPro grid)
        {
            if (this.qtyChanged != null)
            {
                this.qtyChanged(this, new TransferEngine.QtyChangedEventArgs(oldQty, newQty, rowIndex, grid));
            }
        }

        /// <summary>
        /// BeforeUpdateAmounts and AfterUpdateAmounts share a handler type but keep separate
        /// fields, so subscribing to one never subscribes to the other.
        /// </summary>
        public event TransferEngine.UpdateAmountsEventHandler BeforeUpdateAmounts
        {
            add
            {
                TransferEngine.UpdateAmountsEventHandler updateAmountsEventHandler = beforeUpdateAmounts;
                TransferEngine.UpdateAmountsEventHandler updateAmountsEventHandler2;
                do
                {
                    updateAmountsEventHandler2 = updateAmountsEventHandler;
                    TransferEngine.UpdateAmountsEventHandler value2 = (TransferEngine.UpdateAmountsEventHandler)Delegate.Combine(updateAmountsEventHandler2, value);
                    updateAmountsEventHandler = System.Threading.Interlocked.CompareExchange<TransferEngine.UpdateAmountsEventHandler>(ref beforeUpdateAmounts, value2, updateAmountsEventHandler2);
                }
                while (updateAmountsEventHandler != updateAmountsEventHandler2);
            }
            remove
            {
                TransferEngine.UpdateAmountsEventHandler updateAmountsEventHandler = beforeUpdateAmounts;
                TransferEngine.UpdateAmountsEventHandler updateAmountsEventHandler2;
                do
                {
                    updateAmountsEventHandler2 = updateAmountsEventHandler;
                    TransferEngine.UpdateAmountsEventHandler value2 = (TransferEngine.UpdateAmountsEventHandler)Delegate.Remove(updateAmountsEventHandler2, value);
                    updateAmountsEventHandler = System.Threading.Interlocked.CompareExchange<TransferEngine.UpdateAmountsEventHandler>(ref beforeUpdateAmounts, value2, updateAmountsEventHandler2);
                }
                while (updateAmountsEventHandler != updateAmountsEventHandler2);
            }
        }

        /// <summary>
        /// A new args object is built on each call, but it wraps the header row and lines table
        /// themselves, which are reference types, so edits a handler makes to them land in the
        /// engine's own data.
        /// </summary>
        internal void RaiseBeforeUpdateAmounts(DataRow headerRow, DataTable linesTable, bool appliedToBaseData)
        {
            if (this.beforeUpdateAmounts != null)
            {
                this.beforeUpdateAmounts(this, new TransferEngine.UpdateAmountsEventArgs(headerRow, linesTable, appliedToBaseData));
            }
        }

        /// <summary>
        /// Same compare-and-swap subscription pattern, on the afterUpdateAmounts field.
        /// </summary>
        public event TransferEngine.UpdateAmountsEventHandler AfterUpdateAmounts
        {
            add
            {
                TransferEngine.UpdateAmountsEventHandler updateAmountsEventHandler = afterUpdateAmounts;
                TransferEngine.UpdateAmountsEventHandler updateAmountsEventHandler2;
                do
                {
                    updateAmountsEventHandler2 = updateAmountsEventHandler;
                    TransferEngine.UpdateAmountsEventHandler value2 = (TransferEngine.UpdateAmountsEventHandler)Delegate.Combine(updateAmountsEventHandler2, value);
                    updateAmountsEventHandler = System.Threading.Interlocked.CompareExchange<TransferEngine.UpdateAmountsEventHandler>(ref afterUpdateAmounts, value2, updateAmountsEventHandler2);
                }
                while (updateAmountsEventHandler != updateAmountsEventHandler2);
            }
            remove
            {
                TransferEngine.UpdateAmountsEventHandler updateAmountsEventHandler = afterUpdateAmounts;
                TransferEngine.UpdateAmountsEventHandler updateAmountsEventHandler2;
                do
                {
                    updateAmountsEventHandler2 = updateAmountsEventHandler;
                    TransferEngine.UpdateAmountsEventHandler value2 = (TransferEngine.UpdateAmountsEventHandler)Delegate.Remove(updateAmountsEventHandler2, value);
                    updateAmountsEventHandler = System.Threading.Interlocked.CompareExchange<TransferEngine.UpdateAmountsEventHandler>(ref afterUpdateAmounts, value2, updateAmountsEventHandler2);
                }
                while (updateAmountsEventHandler != updateAmountsEventHandler2);
            }
        }

        /// <summary>
        /// Raised with the same header row, lines table and flag as RaiseBeforeUpdateAmounts, so a handler can
        /// compare its state before and after the recalculation.
        /// </summary>
        internal void RaiseAfterUpdateAmounts(DataRow headerRow, DataTable linesTable, bool appliedToBaseData)
        {
            if (this.afterUpdateAmounts != null)
            {
                this.afterUpdateAmounts(this, new TransferEngine.UpdateAmountsEventArgs(headerRow, linesTable, appliedToBaseData));
            }
        }

        /// <summary>
        /// Same compare-and-swap subscription pattern, on the printPrevPrepared field.
        /// </summary>
        public event TransferEngine.PrintPrevPreparedEventHandler PrintPrevPrepared
        {
            add
            {
                TransferEngine.PrintPrevPreparedEventHandler printPrevPreparedEventHandler = printPrevPrepared;
                TransferEngine.PrintPrevPreparedEventHandler printPrevPreparedEventHandler2;
                do
                {
                    printPrevPreparedEventHandler2 = printPrevPreparedEventHandler;
                    TransferEngine.PrintPrevPreparedEventHandler value2 = (TransferEngine.PrintPrevPreparedEventHandler)Delegate.Combine(printPrevPreparedEventHandler2, value);
                    printPrevPreparedEventHandler = System.Threading.Interlocked.CompareExchange<TransferEngine.PrintPrevPreparedEventHandler>(ref printPrevPrepared, value2, printPrevPreparedEventHandler2);
                }
                while (printPrevPreparedEventHandler != printPrevPreparedEventHandler2);
            }
            remove
            {
                TransferEngine.PrintPrevPreparedEventHandler printPrevPreparedEventHandler = printPrevPrepared;
                TransferEngine.PrintPrevPreparedEventHandler printPrevPreparedEventHandler2;
                do
                {
                    printPrevPreparedEventHandler2 = printPrevPreparedEventHandler;
                    TransferEngine.PrintPrevPreparedEventHandler value2 = (TransferEngine.PrintPrevPreparedEventHandler)Delegate.Remove(printPrevPreparedEventHandler2, value);
                    printPrevPreparedEventHandler = System.Threading.Interlocked.CompareExchange<TransferEngine.PrintPrevPreparedEventHandler>(ref printPrevPrepared, value2, printPrevPreparedEventHandler2);
                }
                while (printPrevPreparedEventHandler != printPrevPreparedEventHandler2);
            }
        }

        /// <summary>
        /// Unlike the other raise methods this one is public, so code outside the assembly can fire
        /// the event. The dataset and parameter dictionary are handed over by reference, letting
        /// handlers change them before they are used.
        /// </summary>
        public void OnPrintPrevPrepared(DataSet dataSet, System.Collections.Generic.Dictionary<string, object> parameters)
        {
            if (this.printPrevPrepared != null)
            {
                this.printPrevPrepared(this, new TransferEngine.PrintPrevPreparedEventArgs(dataSet, parameters));
            }
        }

        /// <summary>
        /// Same compare-and-swap subscription pattern, on the beforeSave field.
        /// </summary>
        public event TransferEngine.BeforeSaveEventHandler BeforeSave
        {
            add
            {
                TransferEngine.BeforeSaveEventHandler beforeSaveEventHandler = beforeSave;
                TransferEngine.BeforeSaveEventHandler beforeSaveEventHandler2;
                do
                {
                    beforeSaveEventHandler2 = beforeSaveEventHandler;
                    TransferEngine.BeforeSaveEventHandler value2 = (TransferEngine.BeforeSaveEventHandler)Delegate.Combine(beforeSaveEventHandler2, value);
                    beforeSaveEventHandler = System.Threading.Interlocked.CompareExchange<TransferEngine.BeforeSaveEventHandler>(ref beforeSave, value2, beforeSaveEventHandler2);
                }
                while (beforeSaveEventHandler != beforeSaveEventHandler2);
            }
            remove
            {
                TransferEngine.BeforeSaveEventHandler beforeSaveEventHandler = beforeSave;
                TransferEngine.BeforeSaveEventHandler beforeSaveEventHandler2;
                do
                {
                    beforeSaveEventHandler2 = beforeSaveEventHandler;
                    TransferEngine.BeforeSaveEventHandler value2 = (TransferEngine.BeforeSaveEventHandler)Delegate.Remove(beforeSaveEventHandler2, value);
                    beforeSaveEventHandler = System.Threading.Interlocked.CompareExchange<TransferEngine.BeforeSaveEventHandler>(ref beforeSave, value2, beforeSaveEventHandler2);
                }
                while (beforeSaveEventHandler != beforeSaveEventHandler2);
            }
        }

        /// <summary>
        /// Passes on the caller's own args instance instead of building a new one, so after this
        /// returns the caller can read whatever the handlers set on it.
        /// </summary>
        internal void RaiseBeforeSave(TransferEngine.BeforeSaveEventArgs e)
        {
            if (this.beforeSave != null)
            {
                this.beforeSave(this, e);
            }
        }

        /// <summary>
        /// Same compare-and-swap subscription pattern, on the afterSave field, using the plain
        /// EventHandler type.
        /// </summary>
        public event EventHandler AfterSave
        {
            add
            {
                EventHandler eventHandler = afterSave;
                EventHandler eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler value2 = (EventHandler)Delegate.Combine(eventHandler2, value);
                    eventHandler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref afterSave, value2, eventHandler2);
                }
                while (eventHandler != eventHandler2);
            }
            remove
            {
                EventHandler eventHandler = afterSave;
                EventHandler eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler value2 = (EventHandler)Delegate.Remove(eventHandler2, value);
                    eventHandler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref afterSave, value2, eventHandler2);
                }
                while (eventHandler != eventHandler2);
            }
        }

        /// <summary>
        /// Handlers get a fresh empty EventArgs, so the event carries no data beyond the sender.
        /// </summary>
        internal void RaiseAfterSave()
        {
            if (this.afterSave != null)
            {
                this.afterSave(this, new EventArgs());
            }
        }

        /// <summary>
        /// Same compare-and-swap subscription pattern, on the beforeClose field.
        /// </summary>
        public event EventHandler BeforeClose
        {
            add
            {
                EventHandler eventHandler = beforeClose;
                EventHandler eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler value2 = (EventHandler)Delegate.Combine(eventHandler2, value);
                    eventHandler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref beforeClose, value2, eventHandler2);
                }
                while (eventHandler != eventHandler2);
            }
            remove
            {
                EventHandler eventHandler = beforeClose;
                EventHandler eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler value2 = (EventHandler)Delegate.Remove(eventHandler2, value);
                    eventHandler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref beforeClose, value2, eventHandler2);
                }
                while (eventHandler != eventHandler2);
            }
        }

        internal void RaiseBeforeClose()
        {
            if (this.beforeClose != null)
            {
                this.beforeClose(this, new EventArgs());
            }
        }

        /// <summary>
        /// Same compare-and-swap subscription pattern, on the afterClose field, kept apart from
        /// beforeClose.
        /// </summary>
        public event EventHandler AfterClose
        {
            add
            {
                EventHandler eventHandler = afterClose;
                EventHandler eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler value2 = (EventHandler)Delegate.Combine(eventHandler2, value);
                    eventHandler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref afterClose, value2, eventHandler2);
                }
                while (eventHandler != eventHandler2);
            }
            remove
            {
                EventHandler eventHandler = afterClose;
                EventHandler eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler value2 = (EventHandler)Delegate.Remove(eventHandler2, value);
                    eventHandler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref afterClose, value2, eventHandler2);
                }
                while (eventHandler != eventHandler2);
            }
        }

        internal void RaiseAfterClose()
        {
            if (this.afterClose != null)
            {
                this.afterClose(this, new EventArgs());
            }
        }

        /// <summary>
        /// This event stores its handlers in transfFormLoadedHandler, and RaiseFormLoaded invokes that same
        /// field. Adding to and raising it must keep using that one field.
        /// </summary>
        public event EventHandler TransfFormLoaded
        {
            // Same compare-and-swap loop as the other events, run against transfFormLoadedHandler.
            add
            {
                EventHandler eventHandler = transfFormLoadedHandler;
                EventHandler eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler value2 = (EventHandler)Delegate.Combine(eventHandler2, value);
                    eventHandler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref transfFormLoadedHandler, value2, eventHandler2);
                }
                while (eventHandler != eventHandler2);
            }
            remove
            {
                EventHandler eventHandler = transfFormLoadedHandler;
                EventHandler eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler value2 = (EventHandler)Delegate.Remove(eventHandler2, value);
                    eventHandler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref transfFormLoadedHandler, value2, eventHandler2);
                }
                while (eventHandler != eventHandler2);
            }
        }

        /// <summary>
        /// Fires TransfFormLoaded with an empty EventArgs; nothing happens when no handler is
        /// subscribed.
        /// </summary>
        internal void RaiseFormLoaded()
        {
            if (this.transfFormLoadedHandler != null)
            {
                this.transfFormLoadedHandler(this, new EventArgs());
            }
        }

        /// <summary>
        /// Same compare-and-swap subscription pattern, on the linesPastedImported field.
        /// </summary>
        public event TransferEngine.LinesPastedImportedEventHandler LinesPastedImported
        {
            add
            {
                TransferEngine.LinesPastedImportedEventHandler linesPastedImportedEventHandler = linesPastedImported;
                TransferEngine.LinesPastedImportedEventHandler linesPastedImportedEventHandler2;
                do
                {
                    linesPastedImportedEventHandler2 = linesPastedImportedEventHandler;
                    TransferEngine.LinesPastedImportedEventHandler value2 = (TransferEngine.LinesPastedImportedEventHandler)Delegate.Combine(linesPastedImportedEventHandler2, value);
                    linesPastedImportedEventHandler = System.Threading.Interlocked.CompareExchange<TransferEngine.LinesPastedImportedEventHandler>(ref linesPastedImported, value2, linesPastedImportedEventHandler2);
                }
                while (linesPastedImportedEventHandler != linesPastedImportedEventHandler2);
            }
            remove
            {
                TransferEngine.LinesPastedImportedEventHandler linesPastedImportedEventHandler = linesPastedImported;
                TransferEngine.LinesPastedImportedEventHandler linesPastedImportedEventHandler2;
                do
                {
                    linesPastedImportedEventHandler2 = linesPastedImportedEventHandler;
                    TransferEngine.LinesPastedImportedEventHandler value2 = (TransferEngine.LinesPastedImportedEventHandler)Delegate.Remove(linesPastedImportedEventHandler2, value);
                    linesPastedImportedEventHandler = System.Threading.Interlocked.CompareExchange<TransferEngine.LinesPastedImportedEventHandler>(ref linesPastedImported, value2, linesPastedImportedEventHandler2);
                }
                while (linesPastedImportedEventHandler != linesPastedImportedEventHandler2);
            }
        }

        /// <summary>
        /// Handlers receive the kind value and the lines table by reference, so they can inspect or
        /// change the pasted or imported rows.
        /// </summary>
        internal void RaiseLinesPastedImported(TransferEngine.LinesPastedImportedEnum kind, DataTable lines)
        {
            if (this.linesPastedImported != null)
            {
                this.linesPastedImported(this, new TransferEngine.LinesPastedImportedEventArgs(kind, lines));
            }
        }

        /// <summary>
        /// Column-change handler. It runs before the new value is stored, so e.Row still holds the
        /// old value while e.ProposedValue holds the new one. Example: with DOTCODE "X", changing
        /// ARCODE from "A1" to "B2" triggers the tracking delete, and setting "A1" again does not.
        /// </summary>
        private void HandleColumnChanging(object sender, DataColumnChangeEventArgs e)
        {
            // Any missing piece of the event, or an engine Type above 2, makes the handler do
            // nothing. A DBNull proposed value is not null, so it passes this guard and is
            // compared as an empty string.
            if (e == null || e.Row == null || e.Column == null || e.ProposedValue == null || this.Type > 2)
            {
                return;
            }
            // ToUpper makes the column-name match case-insensitive, so a column named "arcode" is
            // handled the same way.
            if (e.Column.ColumnName.ToUpper() == "ARCODE")
            {
                // All three must hold: DOTCODE is neither DBNull nor empty, and the old ARCODE
                // text differs from the proposed text.
                if (e.Row["DOTCODE"] != DBNull.Value && e.Row["DOTCODE"].ToString() != string.Empty && e.Row["ARCODE"].ToString() != e.ProposedValue.ToString())
                {
                    this.UpdateLineInDatabase(e.Row);
                }
            }
            // The BLMCODE branch also needs a non-empty DOTCODE, and leads to the same tracking
            // delete as the ARCODE branch.
            if (e.Column.ColumnName.ToUpper() == "BLMCODE")
            {
                if (e.Row["DOTCODE"] != DBNull.Value && e.Row["DOTCODE"].ToString() != string.Empty && e.Row["DOTCODE"].ToString() != e.ProposedValue.ToString())
                {
                    this.UpdateLineInDatabase(e.Row);
                }
            }
        }

        /// <summary>
        /// Row-change handler. It reacts to every row change event without looking at e.Action, and
        /// applies the same Type threshold as the column handler.
        /// </summary>
        private void HandleRowChanged(object sender, DataRowChangeEventArgs e)
        {
            // A row without a DOTCODE causes no database call, since DOTCODE is part of the delete
            // key.
            if (this.Type <= 2 && (e.Row["DOTCODE"] != DBNull.Value && e.Row["DOTCODE"].ToString() != string.Empty))
            {
                this.UpdateLineInDatabase(e.Row);
            }
        }

        /// <summary>
        /// Despite its name, no row values are written. It runs a parameterised DELETE on
        /// LG_DOCUMENTTRACKING for the row's USERNAME and DOTCODE. The command has no connection of
        /// its own; MercatorApi.Api.SqlExec receives Globals.RepDataValue to run it.
        /// </summary>
        private void UpdateLineInDatabase(DataRow row)
        {
            using (SqlCommand sqlCommand = new SqlCommand("DELETE FROM LG_DOCUMENTTRACKING WHERE USERNAME = @USERNAME AND DOTCODE = @DOTCODE"))
            {
                // Both keys are sent as SqlDbType.Char, set after AddWithValue so they override
                // the type it would infer.
                sqlCommand.Parameters.AddWithValue("@USERNAME", row["USERNAME"]).SqlDbType = SqlDbType.Char;
                sqlCommand.Parameters.AddWithValue("@DOTCODE", row["DOTCODE"]).SqlDbType = SqlDbType.Char;
                // The using block disposes the command once SqlExec returns.
                bool s = MercatorApi.Api.SqlExec(Globals.RepDataValue, sqlCommand);
            }
        }

        /// <summary>
        /// Records the message in lastError and clears DocumentData before any dialog, so both are
        /// already set whether or not a dialog appears.
        /// </summary>
        private void StopWithMessage(string message)
        {
            this.lastError = message;
            this.DocumentData = null;
            // In web mode no dialog is shown, which leaves lastError as the only place the message
            // is kept.
            if (!MercatorApi.Api.IsWeb)
            {
                Dialogs.Stop(message);
            }
        }

        /// <summary>
        /// Makes DOTCODE unique in LIGNES_D, but only when the result set contains a
        /// LIGNES_TO_UPDATE_STOCK table; otherwise it does nothing.
        /// </summary>
        internal void AddUniqueConstraint()
        {
            if (this.resultSet.Tables.Contains("LIGNES_TO_UPDATE_STOCK"))
            {
                // ADO.NET throws if a constraint with this name is already in the collection, so a
                // second call without removing it fails. It also throws when existing DOTCODE
                // values already repeat.
                UniqueConstraint constraint = new UniqueConstraint("DISTINCT_DOTCODE", this.LIGNES_D.Columns["DOTCODE"]);
                this.LIGNES_D.Constraints.Add(constraint);
            }
        }

        /// <summary>
        /// Passes reload straight through to InitializeEngine, always with false as its second
        /// argument.
        /// </summary>
        internal void ReloadLines(bool reload)
        {
            this.InitializeEngine(reload, false);
        }
    }
}
