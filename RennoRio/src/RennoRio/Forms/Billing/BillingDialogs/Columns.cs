namespace RennoRio.Forms.Billing.BillingDialogs
{
    /// <summary>
    /// Column name of the document matching dialog: its own name.
    /// </summary>
    internal static class Columns
    {
        internal const string AutoAsk_Wanted = nameof(AutoAsk_Wanted);
    }
}
