namespace RennoRio.Forms.Billing.BillingObjects
{
    public abstract partial class Payments
    {
        /// <summary>
        /// False once a line was sent to the customer display: the payments can no longer be swapped.
        /// </summary>
        internal bool CanSwap = true;

        /// <summary>
        /// The document's currency (already on the footer) changed: the panel refreshes its amounts from it.
        /// </summary>
        internal void SetCurrency(string currencyCode)
        {
            UpdateAmounts();
        }

        /// <summary>
        /// The footer amounts were changed directly: the document totals are recomputed, then the payments prepared again.
        /// </summary>
        internal void NewValuesFromModifiedColumn()
        {
            Engine.UpdateAmounts();
            PrepareState = PrepareEnum.NotYetPrepared;
            PreparePayment();
        }
    }
}
