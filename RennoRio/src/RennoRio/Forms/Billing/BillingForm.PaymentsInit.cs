namespace RennoRio.Forms.Billing
{
    public partial class BillingForm
    {
        /// <summary>
        /// Set when the payment values come from the original document (transformation).
        /// </summary>
        internal bool NewValueFromOrigine;

        /// <summary>
        /// Starts a new payment entry for the document: the payments are to be confirmed and prepared again.
        /// </summary>
        internal void InitPayments()
        {
            PaymentsConfirmed = false;
            if (payments != null)
                payments.PrepareState = BillingObjects.Payments.PrepareEnum.NotYetPrepared;
        }

        /// <summary>
        /// Ends the payment entry started by InitPayments: the document amounts are recomputed from the footer.
        /// </summary>
        internal void EndInitPayments()
        {
            engine.UpdateAmounts();
        }
    }
}
