namespace RennoRio.Forms.Billing.BillingClasses {

	/// <summary>
	/// Param opens the billing form on settings rather than on a document.
	/// </summary>
	public enum BillingFormMode {Normal, Param}
}
