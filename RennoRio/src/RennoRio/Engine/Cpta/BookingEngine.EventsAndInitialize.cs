/*
 * Wires the booking engine's public events to private handler delegates, cleans the engine up on
 * Dispose, and prepares it in Initialize. Each Raise method invokes its delegate only when one is
 * attached, so callers need no null checks of their own. Initialize registers the engine on its
 * DataSet, hooks change tracking on LIGNES_C, accepts the loaded data, runs an optional customizer
 * named by the model type, and lets Initialized handlers cancel. The two row handlers then react
 * to edits of CATEGORIE_C and PRODUIT_C and to deleted lines by renewing line identifiers or
 * clearing linked columns.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Windows.Forms;

using MercatorApi;
using RennoRio;
using RennoRio.Sig;
using RennoRio.ICustomizers;


namespace RennoRio.Engine.Cpta
{
	public partial class BookingEngine : Interfaces.IEngine, IDisposable
	{

		#region events

		/// <summary>
		/// Reports whether the after-insert-account delegate is null, so callers can skip work when
		/// nobody listens.
		/// </summary>
		internal bool HasNoBeforeInsertAccountHandlers()
		{
			return this.afterInsertAccountHandler == null;
		}

		internal void RaiseAfterInsertAccount(SigBase sig, DataRow parentRow, DataRow row)
		{
			// Event arguments are only allocated when at least one handler is attached; the same
			// pattern holds for every Raise method below.
			if (this.afterInsertAccountHandler != null) this.afterInsertAccountHandler(this, new AfterInsertAccountEventArgs(sig, parentRow, row));
		}

		public event BeforeInsertAnaFullEventHandler BeforeInsertAnaFull
		{
			add { this.beforeInsertAnaFullHandler += value; }
			remove { this.beforeInsertAnaFullHandler -= value; }
		}
		internal void RaiseBeforeInsertAnaFull(BeforeInsertAnaFullEventArgs e)
		{
			if (this.beforeInsertAnaFullHandler != null) this.beforeInsertAnaFullHandler(this, e);
		}

		public event AfterInsertAnaFullEventHandler AfterInsertAnaFull
		{
			add { this.afterInsertAnaFullHandler += value; }
			remove { this.afterInsertAnaFullHandler -= value; }
		}
		internal bool HasNoAfterInsertAnaFullHandlers()
		{
			return this.afterInsertAnaFullHandler == null;
		}
		internal void RaiseAfterInsertAnaFull(DataRow parentRow, DataRow row, int level)
		{
			if (this.afterInsertAnaFullHandler != null) this.afterInsertAnaFullHandler(this, new AfterInsertAnaFullEventArgs(parentRow, row, level));
		}

		public event BeforeInsertAnaSimplEventHandler BeforeInsertAnaSimpl
		{
			add { this.beforeInsertAnaSimplHandler += value; }
			remove { this.beforeInsertAnaSimplHandler -= value; }
		}
		internal void RaiseBeforeInsertAnaSimpl(BeforeInsertAnaSimplEventArgs e)
		{
			if (this.beforeInsertAnaSimplHandler != null) this.beforeInsertAnaSimplHandler(this, e);
		}

		public event AfterInsertAnaSimplEventHandler AfterInsertAnaSimpl
		{
			add { this.afterInsertAnaSimplHandler += value; }
			remove { this.afterInsertAnaSimplHandler -= value; }
		}
		internal void RaiseAfterInsertAnaSimpl(int level, DataRow parentRow, DataRow row)
		{
			if (this.afterInsertAnaSimplHandler != null) this.afterInsertAnaSimplHandler(this, new AfterInsertAnaSimplEventArgs(level, parentRow, row));
		}

		public event BeforeSaveEventHandler BeforeSave
		{
			add { this.beforeSaveHandler += value; }
			remove { this.beforeSaveHandler -= value; }
		}
		internal void RaiseBeforeSave(BeforeSaveEventArgs e)
		{
			if (this.beforeSaveHandler != null) this.beforeSaveHandler(this, e);
		}

		public event EventHandler AfterSave
		{
			add { this.afterSaveHandler += value; }
			remove { this.afterSaveHandler -= value; }
		}
		internal void RaiseAfterSave()
		{
			if (this.afterSaveHandler != null) this.afterSaveHandler(this, new EventArgs());
		}

		public event DuringSaveEventHandler DuringSave
		{
			add { this.duringSaveHandler += value; }
			remove { this.duringSaveHandler -= value; }
		}

		public event EventHandler BeforeUpdateAmounts
		{
			add { this.beforeUpdateAmountsHandler += value; }
			remove { this.beforeUpdateAmountsHandler -= value; }
		}
		internal void RaiseBeforeUpdateAmounts()
		{
			if (this.beforeUpdateAmountsHandler != null) this.beforeUpdateAmountsHandler(this, new EventArgs());
		}

		public event EventHandler AfterUpdateAmounts
		{
			add { this.afterUpdateAmountsHandler += value; }
			remove { this.afterUpdateAmountsHandler -= value; }
		}
		internal void RaiseAfterUpdateAmounts()
		{
			if (this.afterUpdateAmountsHandler != null) this.afterUpdateAmountsHandler(this, new EventArgs());
		}

		public event RegimeChangedByCustomerSupplierEventHandler RegimeChangedByCustomerSupplier
		{
			add { this.regimeChangedByCustomerSupplierHandler += value; }
			remove { this.regimeChangedByCustomerSupplierHandler -= value; }
		}

		public event CurrencyChangedByCustomerSupplierEventHandler CurrencyChangedByCustomerSupplier
		{
			add { this.currencyChangedByCustomerSupplierHandler += value; }
			remove { this.currencyChangedByCustomerSupplierHandler -= value; }
		}

		public event CurrencyChangedEventHandler CurrencyChanged
		{
			add { this.currencyChangedHandler += value; }
			remove { this.currencyChangedHandler -= value; }
		}
		internal void RaiseCurrencyChanged(string oldCurrency, string newCurrency)
		{
			if (this.currencyChangedHandler != null) this.currencyChangedHandler(this, new CurrencyChangedEventArgs(oldCurrency, newCurrency));
		}


		public event EventHandler BookingFormLoaded
		{
			add { this.bookingFormLoadedHandler += value; }
			remove { this.bookingFormLoadedHandler -= value; }
		}
		internal void RaiseBookingFormLoaded()
		{
			if (this.bookingFormLoadedHandler != null) this.bookingFormLoadedHandler(this, new EventArgs());
		}

		#endregion


		public event EventHandler Disposed
		{
			add { this.disposedHandler += value; }
			remove { this.disposedHandler -= value; }
		}
		/// <summary>
		/// Close runs before Disposed is raised, so Disposed handlers see an engine that is already
		/// closed.
		/// </summary>
		public void Dispose()
		{
			if (!this.IsClosed) this.Close();
			if (this.disposedHandler != null) this.disposedHandler(this, new EventArgs());
			// Tag is disposed last and only when it implements IDisposable; other tag objects are
			// left alone.
			if (this.Tag != null && this.Tag is IDisposable) ((IDisposable)this.Tag).Dispose();
		}


		internal void Initialize()
		{
			// Stores the engine in the DataSet's extended properties so code holding only the
			// DataSet can reach it; the indexer replaces an earlier entry, since Add on an
			// existing key would throw.
			if (!Data.ExtendedProperties.ContainsKey(SIG.RennoRio_ENGINE))
				Data.ExtendedProperties.Add(SIG.RennoRio_ENGINE, this);
			else
				Data.ExtendedProperties[SIG.RennoRio_ENGINE] = this;


			if (LIGNES_C != null)
				MercatorApi.Api.SetDateTimeTo01010001(this.LIGNES_C);

			if (LIGNES_C != null)
			{
				// Change tracking is hooked for every type except 4, and for type 4 only when
				// SEQUENC's ORLN value is 1 or less.
				if (this.Type != 4 || System.Convert.ToInt32(this.SEQUENC[SIG.ORLN]) <= 1)
				{
					LIGNES_C.ColumnChanging += new DataColumnChangeEventHandler(HandleColumnChanging);
					this.LIGNES_C.RowDeleting += new DataRowChangeEventHandler(HandleRowDeleting);
				}
			}

			// Marks all loaded rows as unchanged, so later saves only see edits made after this
			// point.
			Data.AcceptChanges();

			var bookingEngineCreated = SEQUENC[SIG.MODEL_TYPE].ToString();
			if (bookingEngineCreated != "")
			{
				// Drops a trailing ".cs" in any case, for example "Model.CS" becomes "Model",
				// before the name is used to create the customizer.
				if (bookingEngineCreated.ToUpper().EndsWith(".CS"))
					bookingEngineCreated = bookingEngineCreated.Substring(0, bookingEngineCreated.Length - 3);

				CustomizerObject = _Divers.InstanciateObjectWithReflection(bookingEngineCreated, "BookingEngineCreated",
					_Divers.Chaine(-179) + bookingEngineCreated);
				if (CustomizerObject != null)
				{
					// The customizer is only called back when it implements IBookingEngineCreated;
					// any other object is kept in CustomizerObject without a call.
					if (CustomizerObject is IBookingEngineCreated)
					{
						var obj = (IBookingEngineCreated)CustomizerObject;
						obj.BookingEngineCreated(this);
					}
				}
			}

			if (this.initializedHandler != null)
			{
				var e = new InitializedEventArgs();
				this.initializedHandler(this, e);
				// A handler that sets Cancel makes the engine close itself and drop its dataset
				// store.
				if (e.Cancel)
				{
					this.Close();
					this.dataSetStore = null;
				}
			}
		}

		private void HandleColumnChanging(object sender, DataColumnChangeEventArgs e)
		{
			// Returns at once while IsInitialized is true, so the checks below only run when that
			// flag is false.
			if (this.IsInitialized) return;
			if (e == null) return;
			if (e.Row == null) return;
			if (e.Column == null) return;
			if (e.ProposedValue == null) return;

			if (e.Column.ColumnName.ToUpper() == "CATEGORIE_C" && e.Row[SIG.CATEGORIE_C] != DBNull.Value && e.ProposedValue != DBNull.Value)
			{
				Int64 currentID = Convert.ToInt64(e.Row[SIG.CATEGORIE_C]);
				Int64 newID = Convert.ToInt64(e.ProposedValue);
				// Only a move from a non-zero value to zero renews the identifier: 15 to 0 renews,
				// while 0 to 15 or 15 to 20 does nothing.
				if (currentID != 0 && newID == 0)
					this.RenewLineIdentifier(e.Row);
			}
			else if (e.Column.ColumnName.ToUpper() == "PRODUIT_C" && e.Row[SIG.CATEGORIE_C] != DBNull.Value && e.ProposedValue != DBNull.Value)
			{
				// Values are compared with trailing spaces removed, so "AB  " replaced by "AB"
				// counts as no change.
				String currentPROD = e.Row[e.Column].ToString().TrimEnd();
				String newPROD = e.ProposedValue.ToString().TrimEnd();
				if (currentPROD != "" && newPROD != currentPROD)
				{
					// With a non-zero CATEGORIE_C, a product change clears CATEGORIE_C, SELECT,
					// MARQUEUR and, when the table has it, the row GUID column.
					if (Convert.ToInt64(e.Row[SIG.CATEGORIE_C]) != 0)
					{
						MercatorApi.Api.SmartReplace(e.Row, SIG.CATEGORIE_C, 0);
						MercatorApi.Api.SmartReplace(e.Row, SIG.CATEGORIE_C, "");
						MercatorApi.Api.SmartReplace(e.Row, SIG.SELECT, 0);
						MercatorApi.Api.SmartReplace(e.Row, SIG.MARQUEUR, 0);
						if (e.Row.Table.Columns.Contains(SIG.SchemaEcheanceNames.RowGuid))
							MercatorApi.Api.SmartReplace(e.Row, SIG.SchemaEcheanceNames.RowGuid, null);
					}
				}
			}
		}

		private void HandleRowDeleting(object sender, DataRowChangeEventArgs e)
		{
			// Lines with no value in this column have no linked data and are deleted untouched.
			if (e.Row[SIG.CATEGORIE_C] == DBNull.Value) return;
			// Only a non-zero value renews the identifier before the row goes; a zero value lets
			// the deletion pass untouched.
			Int64 currentID2 = Convert.ToInt64(e.Row[SIG.CATEGORIE_C]);
			bool somethingChanged = (currentID2 != 0);
			if (!somethingChanged) return;
			this.RenewLineIdentifier(e.Row);
		}		

	}

}
