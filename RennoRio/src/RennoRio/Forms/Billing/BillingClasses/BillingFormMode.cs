namespace RennoRio.Forms.Billing.BillingClasses {

	/// <summary>
	/// Param opens the billing form on settings rather than on a document. On a sale in Sortie
	/// mode the cash drawer opens without a login; nothing opens a form in that mode yet.
	/// </summary>
	public enum BillingFormMode {Normal, Param, Sortie}
}
