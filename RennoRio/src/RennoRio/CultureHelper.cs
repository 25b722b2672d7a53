namespace RennoRio
{
    /// <summary>
    /// Site values of the log-in code: each comes from the holder's text resource (absent, so null).
    /// </summary>
    internal static class CultureHelper
    {
        internal static string cst_fr => HolderTexts.Get(typeof(CultureHelper), nameof(cst_fr));
    }
}
