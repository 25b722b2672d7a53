/*
 * Exposes InventoryEngine's notifications as public events, with internal Raise methods that the
 * rest of the engine calls at fixed points such as transform, quantity change, amount
 * recalculation, print preview, save and close. Every event keeps its subscribers in a private
 * delegate field and swaps that field with a compare-and-swap loop rather than a lock. Each Raise
 * method reads the same field and calls it only when it is not null. The DataTable change handlers
 * push a row's DE_NO_PARENT value to DOC_ENTETE through SaveRowToDatabase. A few helpers record
 * errors, add a unique key on the lines table and re-run engine initialisation.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using MercatorApi;
using RennoRio.Engine.Gescom;
using RennoRio.GridPro;
using RennoRio.Interfaces;
namespace RennoRio.Engine.Gescom
{
	public partial class InventoryEngine : IEngineGescom, IEngine, IDisposable
	{
		/// <summary>
		/// Invokes the beforeTransformHandler field with the caller's own args object, so a handler
		/// can change that object and the caller can read it back afterwards; nothing happens when
		/// no handler is attached.
		/// </summary>
		internal void RaiseBeforeTransform(BeforeTransformEventArgs e)
		{
			if (beforeTransformHandler != null)
			{
				beforeTransformHandler(this, e);
			}
		}

		/// <summary>
		/// Accessors written out by hand so that subscribing and unsubscribing keep working when
		/// several threads do them at the same time.
		/// </summary>
		public event AfterTransformEventHandler AfterTransform
		{
			add
			{
				// Snapshot of the current invocation list; the loop works on this copy and retries
				// whenever the field has moved on since it was read.
				AfterTransformEventHandler afterTransformEventHandler = afterTransformHandler;
				AfterTransformEventHandler afterTransformEventHandler2;
				do
				{
					afterTransformEventHandler2 = afterTransformEventHandler;
					// Delegate.Combine builds a new list and leaves the snapshot unchanged;
					// combining with a null snapshot simply gives the value itself.
					AfterTransformEventHandler value2 = (AfterTransformEventHandler)Delegate.Combine(afterTransformEventHandler2, value);
					// Stores the new list only if the field still equals the snapshot, and returns
					// what the field held. Example: thread A reads list L, thread B stores L+h2,
					// so A's exchange returns L+h2, which differs from L, and A loops again on
					// L+h2 to add its own handler.
					afterTransformEventHandler = Interlocked.CompareExchange(ref afterTransformHandler, value2, afterTransformEventHandler2);
				}
				while ((object)afterTransformEventHandler != afterTransformEventHandler2);
			}
			remove
			{
				AfterTransformEventHandler afterTransformEventHandler = afterTransformHandler;
				AfterTransformEventHandler afterTransformEventHandler2;
				do
				{
					afterTransformEventHandler2 = afterTransformEventHandler;
					// Removing a handler that was never added leaves the list as it is, and
					// removing the last handler leaves null, which every Raise method treats as no
					// subscribers.
					AfterTransformEventHandler value2 = (AfterTransformEventHandler)Delegate.Remove(afterTransformEventHandler2, value);
					afterTransformEventHandler = Interlocked.CompareExchange(ref afterTransformHandler, value2, afterTransformEventHandler2);
				}
				while ((object)afterTransformEventHandler != afterTransformEventHandler2);
			}
		}

		/// <summary>
		/// Builds a fresh AfterTransformEventArgs carrying only the direction, so handlers get no
		/// way to send data back, unlike RaiseBeforeTransform.
		/// </summary>
		internal void RaiseAfterTransform(TransformDirection transformDirection)
		{
			if (afterTransformHandler != null)
			{
				afterTransformHandler(this, new AfterTransformEventArgs(transformDirection));
			}
		}

		/// <summary>
		/// Subscribers are told when a grid row's quantity changes; the add and remove accessors
		/// follow the same compare-and-swap loop as AfterTransform.
		/// </summary>
		public event QtyChangedEventHandler QtyChanged
		{
			add
			{
				QtyChangedEventHandler qtyChangedEventHandler = qtyChangedHandler;
				QtyChangedEventHandler qtyChangedEventHandler2;
				do
				{
					qtyChangedEventHandler2 = qtyChangedEventHandler;
					QtyChangedEventHandler value2 = (QtyChangedEventHandler)Delegate.Combine(qtyChangedEventHandler2, value);
					qtyChangedEventHandler = Interlocked.CompareExchange(ref qtyChangedHandler, value2, qtyChangedEventHandler2);
				}
				while ((object)qtyChangedEventHandler != qtyChangedEventHandler2);
			}
			remove
			{
				QtyChangedEventHandler qtyChangedEventHandler = qtyChangedHandler;
				QtyChangedEventHandler qtyChangedEventHandler2;
				do
				{
					qtyChangedEventHandler2 = qtyChangedEventHandler;
					QtyChangedEventHandler value2 = (QtyChangedEventHandler)Delegate.Remove(qtyChangedEventHandler2, value);
					qtyChangedEventHandler = Interlocked.CompareExchange(ref qtyChangedHandler, value2, qtyChangedEventHandler2);
				}
				while ((object)qtyChangedEventHandler != qtyChangedEventHandler2);
			}
		}

		/// <summary>
		/// Passes the old quantity, the new quantity, the grid row index and the grid itself, so a
		/// handler can reach the row directly. Example: 3 changed to 5 on row 2 arrives as (3, 5,
		/// 2, grid).
		/// </summary>
		internal void RaiseQtyChanged(double oldQty, double newQty, int rowIndex, DataGridViewXPro dataGridView)
		{
			if (qtyChangedHandler != null)
			{
				qtyChangedHandler(this, new QtyChangedEventArgs(oldQty, newQty, rowIndex, dataGridView));
			}
		}

		/// <summary>
		/// Backed by beforeUpdateAmountsHandler, which is separate from the field behind
		/// AfterUpdateAmounts even though both events use UpdateAmountsEventHandler.
		/// </summary>
		public event UpdateAmountsEventHandler BeforeUpdateAmounts
		{
			add
			{
				UpdateAmountsEventHandler updateAmountsEventHandler = beforeUpdateAmountsHandler;
				UpdateAmountsEventHandler updateAmountsEventHandler2;
				do
				{
					updateAmountsEventHandler2 = updateAmountsEventHandler;
					UpdateAmountsEventHandler value2 = (UpdateAmountsEventHandler)Delegate.Combine(updateAmountsEventHandler2, value);
					updateAmountsEventHandler = Interlocked.CompareExchange(ref beforeUpdateAmountsHandler, value2, updateAmountsEventHandler2);
				}
				while ((object)updateAmountsEventHandler != updateAmountsEventHandler2);
			}
			remove
			{
				UpdateAmountsEventHandler updateAmountsEventHandler = beforeUpdateAmountsHandler;
				UpdateAmountsEventHandler updateAmountsEventHandler2;
				do
				{
					updateAmountsEventHandler2 = updateAmountsEventHandler;
					UpdateAmountsEventHandler value2 = (UpdateAmountsEventHandler)Delegate.Remove(updateAmountsEventHandler2, value);
					updateAmountsEventHandler = Interlocked.CompareExchange(ref beforeUpdateAmountsHandler, value2, updateAmountsEventHandler2);
				}
				while ((object)updateAmountsEventHandler != updateAmountsEventHandler2);
			}
		}

		/// <summary>
		/// The same args type serves the before and after notifications; appliedToBaseData tells
		/// whether the engine's own header row and lines table were recalculated.
		/// </summary>
		internal void RaiseBeforeUpdateAmounts(DataRow headerRow, DataTable linesTable, bool appliedToBaseData)
		{
			// A new args object is made for each call, so anything a handler sets on it does not
			// reach the caller.
			if (beforeUpdateAmountsHandler != null)
			{
				beforeUpdateAmountsHandler(this, new UpdateAmountsEventArgs(headerRow, linesTable, appliedToBaseData));
			}
		}

		/// <summary>
		/// Shares its handler type with BeforeUpdateAmounts; a subscriber has to attach to both
		/// events to see both sides of a recalculation.
		/// </summary>
		public event UpdateAmountsEventHandler AfterUpdateAmounts
		{
			add
			{
				UpdateAmountsEventHandler updateAmountsEventHandler = afterUpdateAmountsHandler;
				UpdateAmountsEventHandler updateAmountsEventHandler2;
				do
				{
					updateAmountsEventHandler2 = updateAmountsEventHandler;
					UpdateAmountsEventHandler value2 = (UpdateAmountsEventHandler)Delegate.Combine(updateAmountsEventHandler2, value);
					updateAmountsEventHandler = Interlocked.CompareExchange(ref afterUpdateAmountsHandler, value2, updateAmountsEventHandler2);
				}
				while ((object)updateAmountsEventHandler != updateAmountsEventHandler2);
			}
			remove
			{
				UpdateAmountsEventHandler updateAmountsEventHandler = afterUpdateAmountsHandler;
				UpdateAmountsEventHandler updateAmountsEventHandler2;
				do
				{
					updateAmountsEventHandler2 = updateAmountsEventHandler;
					UpdateAmountsEventHandler value2 = (UpdateAmountsEventHandler)Delegate.Remove(updateAmountsEventHandler2, value);
					updateAmountsEventHandler = Interlocked.CompareExchange(ref afterUpdateAmountsHandler, value2, updateAmountsEventHandler2);
				}
				while ((object)updateAmountsEventHandler != updateAmountsEventHandler2);
			}
		}

		/// <summary>
		/// Mirrors RaiseBeforeUpdateAmounts but invokes afterUpdateAmountsHandler.
		/// </summary>
		internal void RaiseAfterUpdateAmounts(DataRow headerRow, DataTable linesTable, bool appliedToBaseData)
		{
			if (afterUpdateAmountsHandler != null)
			{
				afterUpdateAmountsHandler(this, new UpdateAmountsEventArgs(headerRow, linesTable, appliedToBaseData));
			}
		}

		/// <summary>
		/// Lets subscribers work on the DataSet and parameter dictionary that print preview will
		/// use.
		/// </summary>
		public event PrintPrevPreparedEventHandler PrintPrevPrepared
		{
			add
			{
				PrintPrevPreparedEventHandler printPrevPreparedEventHandler = printPrevPreparedHandler;
				PrintPrevPreparedEventHandler printPrevPreparedEventHandler2;
				do
				{
					printPrevPreparedEventHandler2 = printPrevPreparedEventHandler;
					PrintPrevPreparedEventHandler value2 = (PrintPrevPreparedEventHandler)Delegate.Combine(printPrevPreparedEventHandler2, value);
					printPrevPreparedEventHandler = Interlocked.CompareExchange(ref printPrevPreparedHandler, value2, printPrevPreparedEventHandler2);
				}
				while ((object)printPrevPreparedEventHandler != printPrevPreparedEventHandler2);
			}
			remove
			{
				PrintPrevPreparedEventHandler printPrevPreparedEventHandler = printPrevPreparedHandler;
				PrintPrevPreparedEventHandler printPrevPreparedEventHandler2;
				do
				{
					printPrevPreparedEventHandler2 = printPrevPreparedEventHandler;
					PrintPrevPreparedEventHandler value2 = (PrintPrevPreparedEventHandler)Delegate.Remove(printPrevPreparedEventHandler2, value);
					printPrevPreparedEventHandler = Interlocked.CompareExchange(ref printPrevPreparedHandler, value2, printPrevPreparedEventHandler2);
				}
				while ((object)printPrevPreparedEventHandler != printPrevPreparedEventHandler2);
			}
		}

		/// <summary>
		/// Public, unlike the other raise methods, so code outside the assembly can trigger this
		/// notification; the DataSet and dictionary are passed through as they are.
		/// </summary>
		public void OnPrintPrevPrepared(DataSet dataSet, Dictionary<string, object> parameters)
		{
			if (printPrevPreparedHandler != null)
			{
				printPrevPreparedHandler(this, new PrintPrevPreparedEventArgs(dataSet, parameters));
			}
		}

		/// <summary>
		/// Subscribers receive a BeforeSaveEventArgs object that the caller creates and can inspect
		/// once the handlers return.
		/// </summary>
		public event BeforeSaveEventHandler BeforeSave
		{
			add
			{
				BeforeSaveEventHandler beforeSaveEventHandler = beforeSaveHandler;
				BeforeSaveEventHandler beforeSaveEventHandler2;
				do
				{
					beforeSaveEventHandler2 = beforeSaveEventHandler;
					BeforeSaveEventHandler value2 = (BeforeSaveEventHandler)Delegate.Combine(beforeSaveEventHandler2, value);
					beforeSaveEventHandler = Interlocked.CompareExchange(ref beforeSaveHandler, value2, beforeSaveEventHandler2);
				}
				while ((object)beforeSaveEventHandler != beforeSaveEventHandler2);
			}
			remove
			{
				BeforeSaveEventHandler beforeSaveEventHandler = beforeSaveHandler;
				BeforeSaveEventHandler beforeSaveEventHandler2;
				do
				{
					beforeSaveEventHandler2 = beforeSaveEventHandler;
					BeforeSaveEventHandler value2 = (BeforeSaveEventHandler)Delegate.Remove(beforeSaveEventHandler2, value);
					beforeSaveEventHandler = Interlocked.CompareExchange(ref beforeSaveHandler, value2, beforeSaveEventHandler2);
				}
				while ((object)beforeSaveEventHandler != beforeSaveEventHandler2);
			}
		}

		/// <summary>
		/// Invokes handlers with the caller's args instance, in the same way as
		/// RaiseBeforeTransform.
		/// </summary>
		internal void RaiseBeforeSave(BeforeSaveEventArgs e)
		{
			if (beforeSaveHandler != null)
			{
				beforeSaveHandler(this, e);
			}
		}

		/// <summary>
		/// Plain EventHandler events from here to AfterClose carry an empty EventArgs and no data.
		/// </summary>
		public event EventHandler AfterSave
		{
			add
			{
				EventHandler eventHandler = afterSaveHandler;
				EventHandler value2;
				do
				{
					value2 = eventHandler;
					EventHandler value3 = (EventHandler)Delegate.Combine(value2, value);
					eventHandler = Interlocked.CompareExchange(ref afterSaveHandler, value3, value2);
				}
				while ((object)eventHandler != value2);
			}
			remove
			{
				EventHandler eventHandler = afterSaveHandler;
				EventHandler value2;
				do
				{
					value2 = eventHandler;
					EventHandler value3 = (EventHandler)Delegate.Remove(value2, value);
					eventHandler = Interlocked.CompareExchange(ref afterSaveHandler, value3, value2);
				}
				while ((object)eventHandler != value2);
			}
		}

		/// <summary>
		/// Invokes afterSaveHandler with a new empty EventArgs; nothing happens when no handler is
		/// attached.
		/// </summary>
		internal void RaiseAfterSave()
		{
			if (afterSaveHandler != null)
			{
				afterSaveHandler(this, new EventArgs());
			}
		}

		/// <summary>
		/// Uses the same compare-and-swap accessors as the events above.
		/// </summary>
		public event EventHandler BeforeClose
		{
			add
			{
				EventHandler eventHandler = beforeCloseHandler;
				EventHandler value2;
				do
				{
					value2 = eventHandler;
					EventHandler value3 = (EventHandler)Delegate.Combine(value2, value);
					eventHandler = Interlocked.CompareExchange(ref beforeCloseHandler, value3, value2);
				}
				while ((object)eventHandler != value2);
			}
			remove
			{
				EventHandler eventHandler = beforeCloseHandler;
				EventHandler value2;
				do
				{
					value2 = eventHandler;
					EventHandler value3 = (EventHandler)Delegate.Remove(value2, value);
					eventHandler = Interlocked.CompareExchange(ref beforeCloseHandler, value3, value2);
				}
				while ((object)eventHandler != value2);
			}
		}

		/// <summary>
		/// Invokes beforeCloseHandler with a new empty EventArgs; nothing happens when no handler
		/// is attached.
		/// </summary>
		internal void RaiseBeforeClose()
		{
			if (beforeCloseHandler != null)
			{
				beforeCloseHandler(this, new EventArgs());
			}
		}

		/// <summary>
		/// Uses the same compare-and-swap accessors as the events above.
		/// </summary>
		public event EventHandler AfterClose
		{
			add
			{
				EventHandler eventHandler = afterCloseHandler;
				EventHandler value2;
				do
				{
					value2 = eventHandler;
					EventHandler value3 = (EventHandler)Delegate.Combine(value2, value);
					eventHandler = Interlocked.CompareExchange(ref afterCloseHandler, value3, value2);
				}
				while ((object)eventHandler != value2);
			}
			remove
			{
				EventHandler eventHandler = afterCloseHandler;
				EventHandler value2;
				do
				{
					value2 = eventHandler;
					EventHandler value3 = (EventHandler)Delegate.Remove(value2, value);
					eventHandler = Interlocked.CompareExchange(ref afterCloseHandler, value3, value2);
				}
				while ((object)eventHandler != value2);
			}
		}

		/// <summary>
		/// Invokes afterCloseHandler with a new empty EventArgs; nothing happens when no handler is
		/// attached.
		/// </summary>
		internal void RaiseAfterClose()
		{
			if (afterCloseHandler != null)
			{
				afterCloseHandler(this, new EventArgs());
			}
		}

		/// <summary>
		/// This event is stored in transfFormLoadedHandler, which is also what RaiseTransfFormLoaded invokes.
		/// </summary>
		public event EventHandler TransfFormLoaded
		{
			// Subscription goes through the same compare-and-swap loop as the other events.
			add
			{
				EventHandler eventHandler = transfFormLoadedHandler;
				EventHandler value2;
				do
				{
					value2 = eventHandler;
					EventHandler value3 = (EventHandler)Delegate.Combine(value2, value);
					eventHandler = Interlocked.CompareExchange(ref transfFormLoadedHandler, value3, value2);
				}
				while ((object)eventHandler != value2);
			}
			remove
			{
				EventHandler eventHandler = transfFormLoadedHandler;
				EventHandler value2;
				do
				{
					value2 = eventHandler;
					EventHandler value3 = (EventHandler)Delegate.Remove(value2, value);
					eventHandler = Interlocked.CompareExchange(ref transfFormLoadedHandler, value3, value2);
				}
				while ((object)eventHandler != value2);
			}
		}

		/// <summary>
		/// Invokes transfFormLoadedHandler with a new empty EventArgs; nothing happens when no
		/// handler is attached.
		/// </summary>
		internal void RaiseTransfFormLoaded()
		{
			if (transfFormLoadedHandler != null)
			{
				transfFormLoadedHandler(this, new EventArgs());
			}
		}

		/// <summary>
		/// Column-change handler that writes the parent link to the database when either DE_NO or
		/// DE_NO_PARENT is about to change on a row that already has a parent.
		/// </summary>
		private void OnColumnChanged(object sender, DataColumnChangeEventArgs e)
		{
			// Returns without doing anything when the args, row, column or proposed value are
			// missing, or when Type is above 2.
			if (e != null && e.Row != null && e.Column != null && e.ProposedValue != null && Type <= 2)
			{
				// Column names are compared in upper case, so "de_no" also matches.
				if (e.Column.ColumnName.ToUpper() == "DE_NO")
				{
					// Saves only when DE_NO_PARENT is neither DBNull nor empty and the row's
					// current DE_NO, as text, differs from the proposed value. Setting DE_NO to
					// the value it already has therefore does nothing.
					if (e.Row["DE_NO_PARENT"] != DBNull.Value && e.Row["DE_NO_PARENT"].ToString() != "" && e.Row["DE_NO"].ToString() != e.ProposedValue.ToString())
					{
						SaveRowToDatabase(e.Row);
					}
				}
				// A column has a single name, so at most one of the two branches runs and each
				// call saves at most once. This branch needs the current DE_NO_PARENT to be
				// non-empty, so giving a parent to a row that has none does not save here.
				if (e.Column.ColumnName.ToUpper() == "DE_NO_PARENT" && e.Row["DE_NO_PARENT"] != DBNull.Value && e.Row["DE_NO_PARENT"].ToString() != "" && e.Row["DE_NO_PARENT"].ToString() != e.ProposedValue.ToString())
				{
					SaveRowToDatabase(e.Row);
				}
			}
		}

		/// <summary>
		/// Row-level handler: after any change to a row that has a non-empty DE_NO_PARENT and while
		/// Type is 2 or lower, it writes the parent link again, whichever column changed.
		/// </summary>
		private void OnRowChanged(object sender, DataRowChangeEventArgs e)
		{
			if (Type <= 2 && e.Row["DE_NO_PARENT"] != DBNull.Value && e.Row["DE_NO_PARENT"].ToString() != "")
			{
				SaveRowToDatabase(e.Row);
			}
		}

		/// <summary>
		/// Copies the row's DE_NO_PARENT onto every DOC_ENTETE row whose DE_REFDEV equals the row's
		/// DE_NO. Example: a row with DE_NO "D001" and DE_NO_PARENT "P010" sets DE_NO_PARENT to
		/// "P010" wherever DE_REFDEV is "D001".
		/// </summary>
		private void SaveRowToDatabase(DataRow DrModif)
		{
			SqlCommand sqlCommand = new SqlCommand("UPDATE DOC_ENTETE set DE_NO_PARENT=@DE_NO_PARENT where DE_REFDEV=@DE_NO");
			try
			{
				// Both values go in as SqlParameters typed Char rather than being joined into the
				// SQL text; whatever the row holds at that moment is sent.
				sqlCommand.Parameters.AddWithValue("@DE_NO", DrModif["DE_NO"]).SqlDbType = SqlDbType.Char;
				sqlCommand.Parameters.AddWithValue("@DE_NO_PARENT", DrModif["DE_NO_PARENT"]).SqlDbType = SqlDbType.Char;
				bool flag = Api.SqlExec(Globals.RepDataValue, sqlCommand);
			}
			finally
			{
				// The command is disposed in finally, so it is released even when SqlExec throws.
				if (sqlCommand != null)
				{
					((IDisposable)sqlCommand).Dispose();
				}
			}
		}

		/// <summary>
		/// Records an error for later use and drops the working data, so nothing carries on with a
		/// half-loaded set.
		/// </summary>
		private void SetMessage(string error)
		{
			lastError = error;
			// WorkingDataSet is cleared before any dialog is shown, so it is already null while
			// the message is on screen.
			WorkingDataSet = null;
			// The modal stop dialog appears only outside web mode; in web mode the message is kept
			// in lastError and nothing is shown.
			if (!Api.IsWeb)
			{
				Dialogs.Stop(error);
			}
		}

		/// <summary>
		/// Adds a unique key named Num_Lin on LIGNES_D's DL_NO column, but only when the DataSet
		/// has a TPLIGNE table.
		/// </summary>
		internal void EnsureUniqueConstraint()
		{
			if (dataSet.Tables.Contains("TPLIGNE"))
			{
				// Adding the constraint throws if DL_NO already holds duplicate values. A second
				// call would also fail, because the table would then hold two constraints named
				// Num_Lin.
				UniqueConstraint constraint = new UniqueConstraint("Num_Lin", LIGNES_D.Columns["DL_NO"]);
				LIGNES_D.Constraints.Add(constraint);
			}
		}

		/// <summary>
		/// Rebuilds the engine by calling InitializeEngine with the given edit mode and false as
		/// its second argument.
		/// </summary>
		internal void Reload(bool isEditMode)
		{
			InitializeEngine(isEditMode, false);
		}
	}
}
