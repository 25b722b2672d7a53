namespace RennoRio.Engine.Gescom
{
    /// <summary>
    /// Names and texts of the delivery address code (BillingEngine): a parameter key is its own name; a value
    /// or SQL text comes from the holder's text resource (absent, so null).
    /// </summary>
    internal static class Constants
    {
        internal const string cGERE_ADR_VE = nameof(cGERE_ADR_VE);
        internal static string cInterrogation => HolderTexts.Get(typeof(Constants), nameof(cInterrogation));
        internal static string cNon => HolderTexts.Get(typeof(Constants), nameof(cNon));
        internal static string cOui => HolderTexts.Get(typeof(Constants), nameof(cOui));
        internal static string cSEL_ADR_VE => HolderTexts.Get(typeof(Constants), nameof(cSEL_ADR_VE));
    }
}
