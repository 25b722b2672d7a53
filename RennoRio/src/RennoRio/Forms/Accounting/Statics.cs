namespace RennoRio.Forms.Accounting
{
    /// <summary>
    /// Texts of the accounting listing: each comes from the holder's text resource (absent, so null).
    /// </summary>
    internal static class Statics
    {
        internal static string TVAIntracom => HolderTexts.Get(typeof(Statics), nameof(TVAIntracom));
    }
}
