/*
 * Carries data for an event raised before a search: the original key, a replaceable key and extra
 * where clause, the form the search came from, and optional forced values. The setters for the
 * forced pricing infos and quantity check the context form first and throw ApplicationException
 * when it does not fit. Both pricing setters require a BillingForm whose engine's TypeVA is Sale.
 * The quantity setter only requires a BillingForm.
 */
using System;
using System.Windows.Forms;
using MercatorApi;

namespace RennoRio.Sig.SigClasses {
	public class BeforeSearchEventArgs : System.EventArgs 
	{
		/// <summary>
		/// A plain public field, set without any check, unlike the forced values.
		/// </summary>
		public string DesiredWhereClause;

		private string originalKey;
		private string key;
		private string complWhere;
		private System.Windows.Forms.Form formContext;
		private RennoRio.Engine.Gescom.BillingEngine.PricingInfosV forcedPricingInfosV;
		private RennoRio.Engine.Gescom.BillingEngine.PricingInfosA forcedPricingInfosA;
		/// <summary>
		/// ForcedQ returns double.MinValue until it is set.
		/// </summary>
		private double forcedQ = double.MinValue;

		public BeforeSearchEventArgs(string originalKey, string key, string compl_where, System.Windows.Forms.Form formContext) 
		{
			// OriginalKey has no setter, so the starting key stays readable after a handler
			// replaces Key.
			this.originalKey = originalKey;
			this.key = key;
			this.complWhere = compl_where;
			this.formContext = formContext;
		}

		public string OriginalKey 
		{
			get 
			{
				return this.originalKey;
			}
		}
		public string Key 
		{
			get 
			{
				return this.key;
			}
			set 
			{
				this.key = value;
			}
		}
		public string ComplWhere 
		{
			get 
			{
				return this.complWhere;
			}
			set 
			{
				complWhere = value;
			}
		}
		public System.Windows.Forms.Form FormContext 
		{
			get 
			{
				return this.formContext;
			}
		}
		public RennoRio.Engine.Gescom.BillingEngine.PricingInfosV ForcedPricingInfosV 
		{
			get
			{
				return forcedPricingInfosV;
			}
			set 
			{
				// The value is stored only if the context is a BillingForm in Sale mode. For
				// example, a null context or any other form throws with a pooled message before
				// the field is changed.
				if(this.formContext == null || !(this.formContext is RennoRio.Forms.Billing.BillingForm) || ((RennoRio.Forms.Billing.BillingForm)this.formContext).BillingEngine.TypeVA != RennoRio.Engine.Gescom.Billing.TypeVAEnum.Sale)
					throw new ApplicationException(Dialogs2.StringPool.GetString(1829269));
				forcedPricingInfosV = value;
			}
		}
		public RennoRio.Engine.Gescom.BillingEngine.PricingInfosA ForcedPricingInfosA 
		{
			get
			{
				return forcedPricingInfosA;
			}
			set 
			{
				// Same check as the ForcedPricingInfosV setter, including the requirement that
				// TypeVA is Sale.
				if(this.formContext == null || (!(this.formContext is RennoRio.Forms.Billing.BillingForm) || ((RennoRio.Forms.Billing.BillingForm)this.formContext).BillingEngine.TypeVA != RennoRio.Engine.Gescom.Billing.TypeVAEnum.Sale))
					throw new ApplicationException(Dialogs2.StringPool.GetString(1829539));
				forcedPricingInfosA = value;
			}
		}
		public double ForcedQ 
		{
			get
			{
				return forcedQ;
			}
			set
			{
				// No TypeVA check here: any BillingForm context accepts the quantity.
				if(this.formContext == null || !(this.formContext is RennoRio.Forms.Billing.BillingForm))
					throw new ApplicationException(Dialogs2.StringPool.GetString(1829817));
				forcedQ = value;
			}
		}
	}
}
