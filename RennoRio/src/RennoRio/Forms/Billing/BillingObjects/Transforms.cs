namespace RennoRio.Forms.Billing.BillingObjects
{
    /// <summary>
    /// Display masks of the lines editor: each comes from the holder's text resource (absent, so null).
    /// </summary>
    internal static class Transforms
    {
        internal static class EDefault
        {
            internal static string PU_TTC => HolderTexts.Get(typeof(EDefault), nameof(PU_TTC));
        }
    }
}
