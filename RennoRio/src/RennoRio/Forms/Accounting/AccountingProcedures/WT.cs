namespace RennoRio.Forms.Accounting.AccountingProcedures
{
    /// <summary>
    /// Wait texts of the accounting procedures: each comes from the holder's text resource (absent, so null).
    /// </summary>
    internal static class WT
    {
        internal static string WAT00513 => HolderTexts.Get(typeof(WT), nameof(WAT00513));
    }
}
