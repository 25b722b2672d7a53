/*
 * Declares the event delegates, enums, event-argument classes and two pricing holder classes
 * nested in BillingEngine. Each delegate follows the (sender, e) pattern with one EventArgs type.
 * Every argument class here takes its values in its constructor and exposes them through
 * getter-only properties, so a handler reads what was passed in at creation. The one exception is
 * ProviderTimeBeforeOkEventArgs, which adds a writable Cancel field. PricingInfosA and
 * PricingInfosV hold a price, four remise values, a promo flag, a colisage value, a reference
 * string and DataRow links, and their public setters refuse writes when the instance was built
 * read-only.
 */
using System;
using System.Data;
using System.Windows.Forms;


using RennoRio.Forms;
using RennoRio.Forms.Billing;
using RennoRio.Forms.Billing.BillingClasses;
using RennoRio.Interfaces;
using RennoRio.GridPro;
using RennoRio.Sig;


namespace RennoRio.Engine.Gescom
{
	public partial class BillingEngine : IEngineGescom, MercatorController.IBillingEngine
	{
		#region Event Args and EventHandler Declarations
		/// <summary>
		/// Each delegate below takes a sender and one EventArgs type. Because they are public types
		/// nested in BillingEngine, code outside the class names them as
		/// BillingEngine.XxxEventHandler.
		/// </summary>
		public delegate void BeforeTransformEventHandler( object sender, BeforeTransformEventArgs e );
		public delegate void AfterTransformEventHandler( object sender, AfterTransformEventArgs e );
		public delegate void InitiateTransformEventHandler( object sender, InitiateTransformEventArgs e );
		public delegate void BeforeInsertItemEventHandler( object sender, BeforeInsertItemEventArgs e );
		public delegate void AfterInsertItemEventHandler( object sender, AfterInsertItemEventArgs e );
		public delegate void AfterAppendLineEventHandler( object sender, AfterAppendLineEventArgs e );
		public delegate void NotFoundItemEventHandler( object sender, NotFoundItemEventArgs e );
		public delegate void InitializedEventHandler( object sender, InitializedEventArgs e );
		public delegate void UpdateAmountsEventHandler( object sender, UpdateAmountsEventArgs e );
		public delegate void QtyChangedEventHandler( object sender, QtyChangedEventArgs e );
		public delegate void PriceChangedEventHandler( object sender, PriceChangedEventArgs e );
		public delegate void AllowanceChangedEventHandler( object sender, AllowanceChangedEventArgs e );
		public delegate void LinesPastedImportedEventHandler( object sender, LinesPastedImportedEventArgs e );
		public delegate void DuringSaveEventHandler( object sender, DuringSaveEventArgs e );
		public delegate void BeforeSaveEventHandler( object sender, BeforeSaveEventArgs e );
		public delegate void AskingInstallmentEventHandler( object sender, AskingInstallmentEventArgs e );
		public delegate void SendingMailEventHandler( object sender, SendingMailEventArgs e );
		public delegate void BeforeSendMailEventHandler( object sender, BeforeSendMailEventArgs e );
		public delegate void AfterBoEventHandler( object sender, AfterBoEventArgs e );
		public delegate void PrintPrevPreparedEventHandler(object sender, PrintPrevPreparedEventArgs e);
		public delegate void PrintPrevDoneEventHandler(object sender, PrintPrevDoneEventArgs e);
		public delegate void PdfDuplicateCreatedEventHandler(object sender, PdfDuplicateCreatedEventArgs e);
		public delegate void BeforeShowBoDialogEventHandler( object sender, BeforeShowBoDialogEventArgs e );
		public delegate void BeforeCompareEventHandler(object sender, BeforeCompareEventArgs e);
		public delegate void BeforeApplyCliLivEventHandler(object sender, BeforeApplyCliLivEventArgs e);
		public delegate void AfterApplyCliLivEventHandler(object sender, AfterApplyCliLivEventArgs e);
		public delegate void BeforeApplyCustomerSupplierEventHandler(object sender, BeforeApplyCustomerSupplierEventArgs e);
		public delegate void AfterApplyCustomerSupplierEventHandler(object sender, AfterApplyCustomerSupplierEventArgs e);
		public delegate void RegimeChangedByCustomerSupplierEventHandler(object sender, RegimeChangedByCustomerSupplierEventArgs e);
		public delegate void TarifChangedByCustomerSupplierEventHandler(object sender, TarifChangedByCustomerSupplierEventArgs e);
		public delegate void CurrencyChangedByCustomerSupplierEventHandler(object sender, CurrencyChangedByCustomerSupplierEventArgs e);
		/// <summary>
		/// CurrencyChangedEventArgs derives from CurrencyChangedByCustomerSupplierEventArgs.
		/// Through parameter contravariance, a method written for the base arguments can also be
		/// bound to this delegate.
		/// </summary>
		public delegate void CurrencyChangedEventHandler(object sender, CurrencyChangedEventArgs e);

		public delegate void SubTotalAddedEventHandler(object sender, SubTotalAddedEventArgs e);

		public delegate void ProviderTimePanelLoadedEventHandler(object sender, ProviderTimePanelLoadedEventArgs e);
		/// <summary>
		/// The arguments for this delegate derive from the panel-loaded arguments, so both handlers
		/// reach the same ProviderTimePanel property. Only this one carries Cancel.
		/// </summary>
		public delegate void ProviderTimeBeforeOkEventHandler(object sender, ProviderTimeBeforeOkEventArgs e);
		public delegate void TargetSigValidatedEventHandler(object sender, TargetSigValidatedEventArgs e);
		public delegate void LoyaltyCardEventHandler(object sender, LoyaltyCardEventArgs e);
		#endregion


		#region Enums

		/// <summary>
		/// Two members with no explicit values, so Paste is 0 and is what
		/// default(LinesPastedImportedEnum) yields.
		/// </summary>
		public enum LinesPastedImportedEnum
		{
			Paste,
			Import
		}

		/// <summary>
		/// No member has an explicit value, so numbering follows declaration order from
		/// UserInterface = 0 to Installment = 16. An uninitialised field of this type therefore
		/// reads as UserInterface. Inserting a member in the middle shifts every later value, which
		/// matters wherever these values are stored or compared as integers.
		/// </summary>
		public enum ContextEnum
		{
			UserInterface,
			PrintPrev,
			Import,
			Other,

			FromAction,
			Restock,
			OrdersDelivery,
			DeliveriesInvoicing,
			PreparationsOrdering,
			SubscriptionsGeneration,
			SubscriptionsMaintenance,
			Countermark,
			GenerateCountermarks,
			ExchangeEmit,
			ExchangeReceive,
			PrestationsGeneration,
			Installment
		}

		/// <summary>
		/// Up is declared first, so it is 0 and is the default value of a TransformDirection field.
		/// </summary>
		public enum TransformDirection
		{
			Up,
			Down,
			Equal
		}

		#endregion

		#region EventArgs
		public partial class RegimeChangedByCustomerSupplierEventArgs : EventArgs
		{
			#region constructor
			/// <summary>
			/// Both regime numbers are stored as given, with no range check. Equal previous and new
			/// values are accepted.
			/// </summary>
			public RegimeChangedByCustomerSupplierEventArgs( int previousRegime, int newRegime )
			{
				this.previousRegime = previousRegime;
				this.newRegime = newRegime;
			}
			#endregion
			#region public accessors
			public int PreviousRegime
			{
				get { return previousRegime; }
			}
			public int NewRegime
			{
				get { return newRegime; }
			}
			#endregion
		}

		/// <summary>
		/// Same shape as the regime arguments, but carrying tarif numbers. Handlers only read them,
		/// since there are no setters.
		/// </summary>
		public class TarifChangedByCustomerSupplierEventArgs : EventArgs
		{
			#region private fields
			private int previousTarif;
			private int newTarif;
			#endregion

			#region constructor
			public TarifChangedByCustomerSupplierEventArgs( int previousTarif, int newTarif )
			{
				this.previousTarif = previousTarif;
				this.newTarif = newTarif;
			}
			#endregion
			#region public accessors
			public int PreviousTarif
			{
				get { return previousTarif; }
			}
			public int NewTarif
			{
				get { return newTarif; }
			}
			#endregion
		}

		public class CurrencyChangedByCustomerSupplierEventArgs : EventArgs
		{
			#region private fields
			private string previousIdDev;
			private string newIdDev;
			#endregion

			#region constructor
			/// <summary>
			/// The IdDev strings are kept exactly as passed. Null or empty values are not rejected,
			/// so handlers should not assume either property is filled.
			/// </summary>
			public CurrencyChangedByCustomerSupplierEventArgs( string previousIdDev, string newIdDev )
			{
				this.previousIdDev = previousIdDev;
				this.newIdDev = newIdDev;
			}
			#endregion
			#region public accessors
			public string PreviousIdDev
			{
				get { return previousIdDev; }
			}
			public string NewIdDev
			{
				get { return newIdDev; }
			}
			#endregion
		}

		/// <summary>
		/// Adds no members of its own. Only its type distinguishes it from the customer/supplier
		/// currency arguments it inherits PreviousIdDev and NewIdDev from.
		/// </summary>
		public class CurrencyChangedEventArgs : CurrencyChangedByCustomerSupplierEventArgs
		{
			#region constructor
			public CurrencyChangedEventArgs( string previousIdDev, string newIdDev )
				: base( previousIdDev, newIdDev )
			{}
			#endregion
		}

		public class SubTotalAddedEventArgs : EventArgs
		{
			/// <summary>
			/// Holds the reference passed to the constructor, not a copy. A handler that edits
			/// columns through DrLignes edits that same DataRow.
			/// </summary>
			private DataRow drLignes;

			public SubTotalAddedEventArgs(DataRow drLignes)
			{
				this.drLignes = drLignes;
			}

			public DataRow DrLignes
			{
				get { return drLignes; }
			}
		}

		public class ProviderTimePanelLoadedEventArgs : EventArgs
		{
			/// <summary>
			/// Set once in the constructor. The derived ProviderTimeBeforeOkEventArgs passes its
			/// panel up through the base constructor to fill this field.
			/// </summary>
			private ProviderTimePanel providerTimePanel;

			public ProviderTimePanelLoadedEventArgs(ProviderTimePanel providerTimePanel)
			{
				this.providerTimePanel = providerTimePanel;
			}

			public ProviderTimePanel ProviderTimePanel { get { return providerTimePanel; } }
		}

		public class ProviderTimeBeforeOkEventArgs : ProviderTimePanelLoadedEventArgs
		{
			/// <summary>
			/// A public field that starts false because no constructor touches it. A handler sets
			/// it to true to ask for cancellation.
			/// </summary>
			public bool Cancel;

			public ProviderTimeBeforeOkEventArgs(ProviderTimePanel providerTimePanel)
				:base(providerTimePanel)
			{ }
		}

		public class TargetSigValidatedEventArgs : EventArgs
		{
			private SigBase sig;
			private DataRow drTargetSig;
			private DataRow drLignes;

			/// <summary>
			/// The constructor is internal, so only code in this assembly can create these
			/// arguments. Subscribers anywhere can still read the three references.
			/// </summary>
			internal TargetSigValidatedEventArgs(SigBase sig, DataRow drTargetSig, DataRow drLignes)
			{
				this.sig = sig;
				this.drTargetSig = drTargetSig;
				this.drLignes = drLignes;
			}

			public SigBase Sig { get { return sig; } }
			public DataRow DrTargetSig {get{return drTargetSig;}}
			public DataRow DrLignes {get{return drLignes;}}
		}

		public class LinesEditorPrefApplyingEventArgs : EventArgs
		{
			private DataGridViewXPro grid;

			/// <summary>
			/// Internal like the signature-validation arguments: outside code can read Grid from
			/// the arguments it is handed but cannot construct new ones.
			/// </summary>
			internal LinesEditorPrefApplyingEventArgs(DataGridViewXPro grid)
			{
				this.grid = grid;
			}

			public DataGridViewXPro Grid
			{
				get { return grid; }
			}
		}

		#endregion


		public delegate void LinesEditorPrefApplyingEventHandler( object sender, LinesEditorPrefApplyingEventArgs e );

		/// <summary>
		/// The internal fields below can be assigned directly by code in the same assembly, which
		/// bypasses ThrowIfReadOnly. Only the public setters enforce the read-only flag.
		/// </summary>
		public class PricingInfosA
		{
			/// <summary>
			/// Only the constructor assigns readOnly, so an instance keeps the mode it was created
			/// with for its whole life.
			/// </summary>
			private bool readOnly = false;
			internal double prix = 0;
			internal double remise = 0;
			internal double remise2 = 0;
			internal double remise3 = 0;
			internal double remise4 = 0;
			internal bool promoSolde = false;
			internal double colisage = 0;
			/// <summary>
			/// Starts as an empty string rather than null, so RefFou on a fresh instance returns ""
			/// until something assigns it.
			/// </summary>
			internal string refFou = "";
			/// <summary>
			/// Starts null. Bareme has only a getter, so outside this assembly the row is whatever
			/// internal code stored, possibly null.
			/// </summary>
			internal DataRow bareme;

			/// <summary>
			/// Leaves readOnly at false, so every public setter accepts values.
			/// </summary>
			public PricingInfosA(){}

			public PricingInfosA(bool readOnly)
			{
				// The value passed decides whether the instance is read-only, in which case
				// every public setter below will throw.
				this.readOnly = readOnly;
			}

			/// <summary>
			/// Each setter calls this before assigning, so a refused write throws and leaves the
			/// field unchanged. The ApplicationException message embeds the name passed in, for
			/// example "Prix" for the Prix setter.
			/// </summary>
			private void ThrowIfReadOnly(string fieldName)
			{
				if( readOnly )
					throw new ApplicationException(String.Format("Le champ {0} est en lecture seule",fieldName));
			}
			public double Prix
			{
				get { return prix; }
				set
				{
					ThrowIfReadOnly("Prix");
					prix = value;
				}
			}
			public double Remise
			{
				get { return remise; }
				set
				{
					ThrowIfReadOnly("Remise");
					remise = value;
				}
			}
			public double Remise2
			{
				get { return remise2; }
				set
				{
					ThrowIfReadOnly("Remise2");
					remise2 = value;
				}
			}
			public double Remise3
			{
				get { return remise3; }
				set
				{
					ThrowIfReadOnly("Remise3");
					remise3 = value;
				}
			}
			public double Remise4
			{
				get { return remise4; }
				set
				{
					ThrowIfReadOnly("Remise4");
					remise4 = value;
				}
			}
			public bool PromoSolde
			{
				get { return promoSolde; }
				set
				{
					ThrowIfReadOnly("PromoSolde");
					promoSolde = value;
				}
			}
			public double Colisage
			{
				get { return colisage; }
				set
				{
					ThrowIfReadOnly("Colisage");
					colisage = value;
				}
			}
			public string RefFou
			{
				get { return refFou; }
				set
				{
					ThrowIfReadOnly("RefFou");
					refFou = value;
				}
			}
			/// <summary>
			/// Getter-only, unlike the numeric properties above: read-only mode makes no difference
			/// here, because public code can never set it.
			/// </summary>
			public DataRow Bareme
			{
				get { return bareme; }
			}
		}

		/// <summary>
		/// Mirrors PricingInfosA, with refCli in place of refFou and two extra DataRow links,
		/// tarcli and tarprest. The same internal-field bypass of the read-only check applies here.
		/// </summary>
		public class PricingInfosV
		{
			private bool readOnly = false;
			internal double prix = 0;
			internal double remise = 0;
			internal double remise2 = 0;
			internal double remise3 = 0;
			internal double remise4 = 0;
			internal bool promoSolde = false;
			internal double colisage = 0;
			internal string refCli = "";
			internal DataRow bareme;
			/// <summary>
			/// Both rows start null and, like bareme, are exposed only through getters, so callers
			/// must allow for null.
			/// </summary>
			internal DataRow tarcli;
			internal DataRow tarprest;

			public PricingInfosV(){}

			public PricingInfosV(bool readOnly)
			{
				// The value passed decides whether the instance is read-only, in which case
				// every public setter below will throw.
				this.readOnly = readOnly;
			}

			/// <summary>
			/// A duplicate of the check in PricingInfosA. Changing its rule or message means
			/// editing both classes.
			/// </summary>
			private void ThrowIfReadOnly(string fieldName)
			{
				if( readOnly )
					throw new ApplicationException(String.Format("Le champ {0} est en lecture seule",fieldName));
			}
			public double Prix
			{
				get { return prix; }
				set
				{
                    ThrowIfReadOnly("Prix");
					prix = value;
				}
			}
			public double Remise
			{
				get { return remise; }
				set
				{
                    ThrowIfReadOnly("Remise");
					remise = value;
				}
			}
			public double Remise2
			{
				get { return remise2; }
				set
				{
                    ThrowIfReadOnly("Remise2");
					remise2 = value;
				}
			}
			public double Remise3
			{
				get { return remise3; }
				set
				{
                    ThrowIfReadOnly("Remise3");
					remise3 = value;
				}
			}
			public double Remise4
			{
				get { return remise4; }
				set
				{
                    ThrowIfReadOnly("Remise4");
					remise4 = value;
				}
			}
			public bool PromoSolde
			{
				get { return promoSolde; }
				set
				{
                    ThrowIfReadOnly("PromoSolde");
					promoSolde = value;
				}
			}
			public double Colisage
			{
				get { return colisage; }
				set
				{
                    ThrowIfReadOnly("Colisage");
					colisage = value;
				}
			}
			/// <summary>
			/// Like the other setters, this checks the read-only flag before assigning, so a
			/// refused write leaves refCli unchanged.
			/// </summary>
			public string RefCli
			{
				get { return refCli; }
				set
				{
                    ThrowIfReadOnly("RefCli");
					refCli = value;
				}
			}
			public DataRow Bareme
			{
				get { return bareme; }
			}
			public DataRow Tarcli
			{
				get { return tarcli; }
			}
			/// <summary>
			/// Returns null unless internal code has assigned tarprest, since the class offers no
			/// public way to set it.
			/// </summary>
			public DataRow Tarprest
			{
				get { return tarprest; }
			}
		}
	}
}
