namespace RennoRio.Forms.Accounting.AccountingProcedures
{
    /// <summary>
    /// Messages of the accounting procedures: each comes from the holder's text resource (absent, so null).
    /// </summary>
    internal static class MT
    {
        internal static string MTV00014 => HolderTexts.Get(typeof(MT), nameof(MTV00014));
    }
}
