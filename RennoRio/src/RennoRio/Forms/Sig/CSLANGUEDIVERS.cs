namespace RennoRio.Forms.Sig
{
    /// <summary>
    /// Messages of the loyalty form: each comes from the holder's text resource (absent, so null).
    /// </summary>
    internal static class CSLANGUEDIVERS
    {
        internal static string CompileTrueDLL => HolderTexts.Get(typeof(CSLANGUEDIVERS), nameof(CompileTrueDLL));
    }
}
