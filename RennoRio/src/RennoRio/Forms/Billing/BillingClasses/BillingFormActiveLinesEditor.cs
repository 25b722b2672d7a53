/*
 * Picks which lines editor is active: Standard or Comparison.
 */
namespace RennoRio.Forms.Billing.BillingClasses {
	public enum BillingFormActiveLinesEditor { Standard, Comparison}
}
