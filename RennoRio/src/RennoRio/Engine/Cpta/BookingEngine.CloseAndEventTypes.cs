/*
 * Ends a booking engine session and defines the event contracts the engine raises. Close does its
 * work only while the engine is open: it sends an INS_F_UNLOCK_ALL statement tied to the engine's
 * identifier, either on the caller's connection and transaction or on Globals.RepDataValue. It
 * then raises the after-close event, releases the held commands, notifies a customizer and marks
 * the engine closed. AppendLineAna adds an analytic row seeded from the current footer row and
 * returns its position. The nested argument classes carry rows, identifiers and cancel flags to
 * handlers, and each Before class extends its After counterpart with a public cancel field.
 */
using System;
using System.Text;
using System.Data;
using System.Data.SqlTypes;
using System.Data.SqlClient;
using MercatorApi;
using RennoRio.Sig;

namespace RennoRio.Engine.Cpta 
{
	public partial class BookingEngine : RennoRio.Interfaces.IEngine, System.IDisposable
	{	
		#region Fermeture

		#region Fermeture méthode simple

		/// <summary>
		/// Closes with no connection or transaction, so the statement runs on Globals.RepDataValue
		/// outside any caller transaction.
		/// </summary>
		public void Close()
		{
			Close(null, null);
		}

		#endregion
		
		#region Fermeture méthode avec paramètres

		/// <summary>
		/// Either argument may be null. A null connection sends execution to Globals.RepDataValue,
		/// and a null transaction leaves the command out of any transaction. Passing both runs the
		/// statement inside the caller's own unit of work.
		/// </summary>
		public void Close(MercatorSqlConnection connectionToUse, SqlTransaction transacToUse)
		{
			// A second call returns here and raises no events. IsClosed is set only at the very
			// end, so an exception part-way through leaves the engine open for another attempt.
			if(IsClosed)
				return;

			// Clearing the error state first means any message read after Close comes from this
			// call alone.
			errorMessage = null;
			InsertFailed = false;

			// Unlike AppendLineAna, a missing DOC_C or DOC_P table does not stop the close: the
			// message is recorded and the statement is still sent.
			if(Data == null || !Data.Tables.Contains("DOC_C") || !Data.Tables.Contains("DOC_P"))
				errorMessage = "No rows loaded in booking engine.";
			
			// Handlers run before any database work, while the engine still holds its commands and
			// Accounting.
			RaiseBeforeClose();
			
			// The statement text names the session's lock set through externalDb; the engine
			// identifier itself is passed as @ClosedReflect_ rather than formatted into the text.
			string requete = string.Format("INS_F_UNLOCK_ALL FOR ClosedReflect_{0} ", externalDb);
			// The ImportCpta condition and the two login parameters are only added for an
			// existing, writable entry. With an empty externalDb the database name is used as the
			// condition value.
			if(!isNew && !IsReadOnlyMode)
				requete += string.Format("WHERE ImportCpta = {0}", (externalDb == "" ? Globals.DatabaseNameValue + "" : externalDb));
			
			// The using block disposes the command after execution, even if execution throws.
			using(SqlCommand ncmd = new SqlCommand(requete))
			{
				// Transaction
				if(transacToUse != null)
					ncmd.Transaction = transacToUse;

				// Définition des paramètres
				ncmd.Parameters.AddWithValue("@ClosedReflect_", this.EngineIdentifier).SqlDbType = SqlDbType.VarChar;
				// This test must match the one that appended the WHERE clause, so the statement
				// text and the parameter list stay in step.
				if(!isNew && !IsReadOnlyMode)
				{
					// @lockLogin is forced to Char, while @lockLogin2 keeps whatever SQL type
					// AddWithValue infers from Globals.SpIdValue.
					ncmd.Parameters.AddWithValue("@lockLogin", this.DocLockIdent).SqlDbType = SqlDbType.Char;
					System.Data.SqlClient.SqlParameter lockLogin = 
						ncmd.Parameters.AddWithValue("@lockLogin2", Globals.SpIdValue);
				}

				//Exécution de la requéte (sans return)
				if(null == connectionToUse)
					Api.SqlExec(Globals.RepDataValue, ncmd);
				else
				{
					// The caller's connection is used as given. On both branches Close moves on to
					// RaiseAfterClose without acting on the execution result.
					bool blou = Api.SqlExec(connectionToUse, ncmd);
				}
			}
			
			// Raised after the statement but before any field is cleared, so handlers can still
			// reach BookingFormInstance, the commands and Accounting.
			RaiseAfterClose();
			
			BookingFormInstance = null;

			// Each held command is disposed and then nulled, so a closed engine keeps no reference
			// to either of them.
			if(CommandForFinalTransaction != null)
			{
				this.CommandForFinalTransaction.Dispose();
				CommandForFinalTransaction = null;
			}

			if(LockCommand != null)
			{
				this.LockCommand.Dispose();
				LockCommand = null;
			}

			// The customizer is called only if it implements IBookingEngineClosed. It gets the
			// engine after the commands are released but before Accounting is cleared.
			if (CustomizerObject != null && CustomizerObject is RennoRio.ICustomizers.IBookingEngineClosed)
			{
				RennoRio.ICustomizers.IBookingEngineClosed o = (RennoRio.ICustomizers.IBookingEngineClosed) CustomizerObject;

				o.BookingEngineClosed(this);
			}

			Accounting = null;

			// Set only once every earlier step has finished, which makes any later Close call a
			// no-op.
			IsClosed = true;
		}

		#endregion

		#endregion

		#region Lignes analytiques

		/// <summary>
		/// Returns the new row's index in LIGNES_C_ANA. It returns -1 with errorMessage set when no
		/// data is loaded, when the engine is closed, or when the analytic table is absent. The
		/// checks run in that order, so a closed engine with no data reports the no-data message.
		/// </summary>
		public int AppendLineAna(int plan, string dl_id)
		{
			errorMessage = null;
			InsertFailed = false;

			if(Data == null || !Data.Tables.Contains("DOC_C") || !Data.Tables.Contains("DOC_P"))
			{
				errorMessage = "No rows loaded in booking engine.";
				return -1;
			}

			if(IsClosed)
			{
				errorMessage = StringTable.StringPool.GetString(30157);
				return -1;
			}

			if(LIGNES_C_ANA == null)
			{
				errorMessage = StringTable.StringPool.GetString(73379);
				return -1;
			}

			// Raised only after every check passes, so a failed call fires no events.
			RaiseBeforeAppendLineAna();

			// Nouvelle ligne analytique reprenant les infos du pied
			System.Data.DataRow row = LIGNES_C_ANA.NewRow();
			// The row is reset before the explicit assignments, so the values written below
			// replace whatever the reset puts in those columns.
			Api.DataRowResetContent(row);
			// Three columns are copied from the current footer row PIEDS_C, so the analytic line
			// carries the footer's values for them. The column names come from the string pool.
			row[StringTable.StringPool.GetString(26547)] = PIEDS_C[StringTable.StringPool.GetString(26547)];
			row[StringTable.StringPool.GetString(23601)] = PIEDS_C[StringTable.StringPool.GetString(23601)];
			row[StringTable.StringPool.GetString(26560)] = PIEDS_C[StringTable.StringPool.GetString(26560)];
			row[StringTable.StringPool.GetString(27911)] = dl_id;
			// Each call takes its own value from Api.Ident().
			row[StringTable.StringPool.GetString(29500)] = Api.Ident();
			row[StringTable.StringPool.GetString(62122)] = plan;

			// Type is read once. For any value other than 3, one more column gets a fixed pool
			// string; for 3 it keeps whatever the reset left.
			int docType = Type;
			if(docType != 3)
				row[StringTable.StringPool.GetString(30338)] = StringTable.StringPool.GetString(30349);

			LIGNES_C_ANA.Rows.Add(row);
			RaiseAfterAppendLineAna(row);

			// Rows.Add appends at the end, so Count - 1 is the new row. With two rows already
			// present, the call returns 2.
			return LIGNES_C_ANA.Rows.Count - 1;
		}

		#endregion
		
		#region Evénements

		#region Evénement Initialisé

		public delegate void InitializedEventHandler(object sender, InitializedEventArgs e);
			
		/// <summary>
		/// Carries only a Cancel flag, which stays false until a handler sets it.
		/// </summary>
		public class InitializedEventArgs :  System.EventArgs 
		{
			private bool cancel;

			public InitializedEventArgs() : base()
			{
			}

			public bool Cancel
			{
				get
				{
					return cancel;
				}
				set
				{
					cancel = value;
				}
			}
		}

		#endregion

		#region Evénements AfterAppendLine

		public delegate void AfterAppendLineEventHandler(object sender, AfterAppendLineEventArgs e);

		/// <summary>
		/// Wraps the row given at construction. The property is read-only, but handlers can still
		/// edit the row it points to.
		/// </summary>
		public class AfterAppendLineEventArgs : System.EventArgs 
		{
			private System.Data.DataRow dataRow;

			public AfterAppendLineEventArgs(System.Data.DataRow dataRow) : base() 
			{
				this.dataRow = dataRow;
			}

			public System.Data.DataRow DataRow
			{
				get
				{
					return dataRow;
				}
			}
		}

		#endregion

		#region Evénements AfterAppendLineAna

		public delegate void AfterAppendLineAnaEventHandler(object sender, AfterAppendLineAnaEventArgs e);

		/// <summary>
		/// Holds a single analytic row for handlers; the reference is fixed at construction.
		/// </summary>
		public class AfterAppendLineAnaEventArgs : System.EventArgs 
		{
			private System.Data.DataRow dataRow;

			public AfterAppendLineAnaEventArgs(System.Data.DataRow dataRow) : base() 
			{
				this.dataRow = dataRow;
			}

			public System.Data.DataRow DataRow
			{
				get
				{
					return dataRow;
				}
			}
		}
		#endregion

		#region Evén AfterApplyCustomerSupplier

		public delegate void AfterApplyCustomerSupplierEventHandler(object sender, AfterApplyCustomerSupplierEventArgs e);

		/// <summary>
		/// Carries the identifier given at construction, exposed read-only through IdCliOrFou.
		/// </summary>
		public class AfterApplyCustomerSupplierEventArgs : System.EventArgs 
		{
			private string idCliOrFou;

			public AfterApplyCustomerSupplierEventArgs(string idCliOrFou) : base() 
			{
				this.idCliOrFou = idCliOrFou;
			}

			public string IdCliOrFou 
			{
				get 
				{
					return idCliOrFou;
				}
			}
		}

		#endregion

		#region Evén BeforeApplyCustomerSupplier

		public delegate void BeforeApplyCustomerSupplierEventHandler(object sender, BeforeApplyCustomerSupplierEventArgs e);

		/// <summary>
		/// Adds a writable CancelApplyCustomerSupplier field to the After arguments, so handlers
		/// read the same identifier in both events.
		/// </summary>
		public class BeforeApplyCustomerSupplierEventArgs : AfterApplyCustomerSupplierEventArgs 
		{
			public bool CancelApplyCustomerSupplier;
			
			public BeforeApplyCustomerSupplierEventArgs(string idCliOrFou) : base(idCliOrFou) {}
		}

		#endregion

		#region Evén AfterInsertAccount

		public delegate void AfterInsertAccountEventHandler(object sender, AfterInsertAccountEventArgs e);

		/// <summary>
		/// Bundles a SigBase with two rows. All three are fixed at construction and exposed
		/// read-only.
		/// </summary>
		public class AfterInsertAccountEventArgs : System.EventArgs 
		{
			private RennoRio.Sig.SigBase sig;
			private System.Data.DataRow dataRowSig;
			private System.Data.DataRow dataRowLignesC;

			public AfterInsertAccountEventArgs(RennoRio.Sig.SigBase sig, System.Data.DataRow dataRowSig, System.Data.DataRow dataRowLignesC) : base() 
			{
				this.sig = sig;	
				this.dataRowSig = dataRowSig;
				this.dataRowLignesC = dataRowLignesC;
			}

			public RennoRio.Sig.SigBase Sig 
			{
				get 
				{
					return sig;
				}
			}

			public System.Data.DataRow DataRowSig 
			{
				get 
				{
					return dataRowSig;
				}
			}

			public System.Data.DataRow DataRowLignesC 
			{
				get 
				{
					return dataRowLignesC;
				}
			}
		}

		#endregion

		#region Evén BeforeInsertAccount

		public delegate void BeforeInsertAccountEventHandler(object sender, BeforeInsertAccountEventArgs e);

		/// <summary>
		/// Inherits the three values and adds CancelInsertAccount, a public field that starts
		/// false.
		/// </summary>
		public class BeforeInsertAccountEventArgs : AfterInsertAccountEventArgs 
		{
			public bool CancelInsertAccount;
			
			public BeforeInsertAccountEventArgs(RennoRio.Sig.SigBase sig, System.Data.DataRow dataRowSig, System.Data.DataRow dataRowLignesC) : base(sig, dataRowSig, dataRowLignesC) 
			{ }
		}
		
		#endregion

		#region Evén AfterInsertAnaFull

		public delegate void AfterInsertAnaFullEventHandler(object sender, AfterInsertAnaFullEventArgs e);

		public class AfterInsertAnaFullEventArgs : System.EventArgs 
		{
			private int plan;
			private System.Data.DataRow dataRowSig;
			private System.Data.DataRow dataRowLignesCAna;

			/// <summary>
			/// Rows come first and the plan comes last here, unlike AfterInsertAnaSimplEventArgs,
			/// which takes the plan number first.
			/// </summary>
			public AfterInsertAnaFullEventArgs(System.Data.DataRow dataRowSig, System.Data.DataRow dataRowLignesCAna, int plan) : base() 
			{
				this.plan = plan;	
				this.dataRowSig = dataRowSig;
				this.dataRowLignesCAna = dataRowLignesCAna;
			}

			public int Plan
			{
				get 
				{
					return plan;
				}
			}
			
			public System.Data.DataRow DataRowSig 
			{
				get 
				{
					return dataRowSig;
				}
			}

			/// <summary>
			/// Returns the row passed as dataRowLignesCAna, despite sharing the DataRowLignesC name
			/// with the other argument classes.
			/// </summary>
			public System.Data.DataRow DataRowLignesC 
			{
				get 
				{
					return dataRowLignesCAna;
				}
			}
		}

		#endregion

		#region Evén BeforeInsertAnaFull

		public delegate void BeforeInsertAnaFullEventHandler(object sender, BeforeInsertAnaFullEventArgs e);

		/// <summary>
		/// Adds CancelInsertAnaFull on top of the rows and plan, all inherited unchanged.
		/// </summary>
		public class BeforeInsertAnaFullEventArgs : AfterInsertAnaFullEventArgs 
		{
			public bool CancelInsertAnaFull;
			
			public BeforeInsertAnaFullEventArgs(System.Data.DataRow dataRowSig, System.Data.DataRow dataRowLignesCAna, int plan) : base(dataRowSig,dataRowLignesCAna,plan) 
			{ }
		}

		#endregion

		#region Evén AfterInsertAnaSimpl

		public delegate void AfterInsertAnaSimplEventHandler(object sender, AfterInsertAnaSimplEventArgs e);

		public class AfterInsertAnaSimplEventArgs : System.EventArgs 
		{
			private int numPlan;
			private System.Data.DataRow dataRowSig;
			private System.Data.DataRow dataRowLignesC;

			public AfterInsertAnaSimplEventArgs(int numPlan, System.Data.DataRow dataRowSig, System.Data.DataRow dataRowLignesC) : base() 
			{
				this.numPlan = numPlan;	
				this.dataRowSig = dataRowSig;
				this.dataRowLignesC = dataRowLignesC;
			}

			public int NumPlan
			{
				get 
				{
					return numPlan;
				}
			}
			
			public System.Data.DataRow DataRowSig 
			{
				get 
				{
					return dataRowSig;
				}
			}

			public System.Data.DataRow DataRowLignesC 
			{
				get 
				{
					return dataRowLignesC;
				}
			}
		}

		#endregion

		#region Evén BeforeInsertAnaSimpl

		public delegate void BeforeInsertAnaSimplEventHandler(object sender, BeforeInsertAnaSimplEventArgs e);

		/// <summary>
		/// Adds CancelInsertAnaSimpl; the plan number and both rows come from the base class.
		/// </summary>
		public class BeforeInsertAnaSimplEventArgs : AfterInsertAnaSimplEventArgs 
		{
			public bool CancelInsertAnaSimpl;
			
			public BeforeInsertAnaSimplEventArgs(int numPlan, System.Data.DataRow dataRowSig, System.Data.DataRow dataRowLignesC) : base(numPlan,dataRowSig,dataRowLignesC) 
			{ }
		}

		#endregion

		#region Evén BeforeSave

		public delegate void BeforeSaveEventHandler(object sender, BeforeSaveEventArgs e);
		/// <summary>
		/// Carries only CancelSave; it has no constructor and holds no command.
		/// </summary>
		public class BeforeSaveEventArgs : System.EventArgs 
		{
			public bool CancelSave;
		}

		#endregion

		#region Evén DuringSave

		public delegate void DuringSaveEventHandler(object sender, DuringSaveEventArgs e);
		/// <summary>
		/// Exposes the SqlCommand given at construction alongside CancelSave. This class never
		/// disposes the command.
		/// </summary>
		public class DuringSaveEventArgs : System.EventArgs 
		{
			public bool CancelSave;
			SqlCommand sqlCommand;

			public DuringSaveEventArgs(SqlCommand sqlCommand) : base()
			{
				this.sqlCommand = sqlCommand;
			}

			public SqlCommand SqlCommand
			{
				get
				{
					return sqlCommand;
				}
			}
		}

		#endregion

		#region Evén RegimeChangedByCustomerSupplier

		public delegate void RegimeChangedByCustomerSupplierEventHandler(object sender, RegimeChangedByCustomerSupplierEventArgs e);

		/// <summary>
		/// Holds the previous and new regime as integers, both fixed at construction.
		/// </summary>
		public class RegimeChangedByCustomerSupplierEventArgs : System.EventArgs 
		{
			private int previousRegime;
			private int newRegime;

			public RegimeChangedByCustomerSupplierEventArgs(int previousRegime, int newRegime) 
				: base() 
			{
				this.previousRegime = previousRegime;	
				this.newRegime = newRegime;
			}

			public int PreviousRegime
			{
				get 
				{
					return previousRegime;
				}
			}
			
			public int NewRegime 
			{
				get 
				{
					return newRegime;
				}
			}
		}

		#endregion

		#region Evén CurrencyChangedByCustomerSupplier

		public delegate void CurrencyChangedByCustomerSupplierEventHandler(object sender, CurrencyChangedByCustomerSupplierEventArgs e);

		public class CurrencyChangedByCustomerSupplierEventArgs : System.EventArgs 
		{
			private string previousIdDev;
			private string newIdDev;

			public CurrencyChangedByCustomerSupplierEventArgs(string previousIdDev, string newIdDev) 
				: base() 
			{
				this.previousIdDev = previousIdDev;	
				this.newIdDev = newIdDev;
			}

			public string PreviousIdDev
			{
				get 
				{
					return previousIdDev;
				}
			}
			
			public string NewIdDev 
			{
				get 
				{
					return newIdDev;
				}
			}
		}

		#endregion

		#region Evén CurrencyChanged

		public delegate void CurrencyChangedEventHandler(object sender, CurrencyChangedEventArgs e);

		/// <summary>
		/// Reuses the customer/supplier currency arguments unchanged, so handlers get PreviousIdDev
		/// and NewIdDev under a separate type.
		/// </summary>
		public class CurrencyChangedEventArgs : CurrencyChangedByCustomerSupplierEventArgs
		{
			public CurrencyChangedEventArgs(string previousIdDev, string newIdDev) : base(previousIdDev, newIdDev) {}
		}

		#endregion

		#region Evén OnContextChanged

		/// <summary>
		/// Members have no explicit values, so they number from 0 (UserInterface) to 13
		/// (Reevaluation). Inserting or reordering members shifts every later value wherever it is
		/// stored or compared as an integer.
		/// </summary>
		public enum ContextEnum
		{
			UserInterface,
			Other,
			PostIntoAccounting,
			Import,
			Affectation,
			ImmPeriodicBookings,
			ImmCurrentImput,
			PreliminaryClosing,
			Matching,
			BankFin,
			BankMO,
			VatMO,
			Regularisation,
			Reevaluation
		}

		#endregion
		#endregion
	}
}
