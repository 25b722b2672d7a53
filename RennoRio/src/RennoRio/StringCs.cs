namespace RennoRio
{
    /// <summary>
    /// Texts of the history and external forms code (Main): each comes from the holder's text resource
    /// (absent, so null).
    /// </summary>
    internal static class StringCs
    {
        internal static string Item11 => HolderTexts.Get(typeof(StringCs), nameof(Item11));
        internal static string Item119 => HolderTexts.Get(typeof(StringCs), nameof(Item119));
        internal static string Item120 => HolderTexts.Get(typeof(StringCs), nameof(Item120));
        internal static string Item122 => HolderTexts.Get(typeof(StringCs), nameof(Item122));
        internal static string Item123 => HolderTexts.Get(typeof(StringCs), nameof(Item123));
        internal static string Item14 => HolderTexts.Get(typeof(StringCs), nameof(Item14));
        internal static string Item17 => HolderTexts.Get(typeof(StringCs), nameof(Item17));
        internal static string Item18 => HolderTexts.Get(typeof(StringCs), nameof(Item18));
        internal static string Item2026 => HolderTexts.Get(typeof(StringCs), nameof(Item2026));
        internal static string Item2035 => HolderTexts.Get(typeof(StringCs), nameof(Item2035));
        internal static string Item2036 => HolderTexts.Get(typeof(StringCs), nameof(Item2036));
        internal static string Item2037 => HolderTexts.Get(typeof(StringCs), nameof(Item2037));
        internal static string Item2455 => HolderTexts.Get(typeof(StringCs), nameof(Item2455));
        internal static string Item497 => HolderTexts.Get(typeof(StringCs), nameof(Item497));
        internal static string Item60 => HolderTexts.Get(typeof(StringCs), nameof(Item60));
        internal static string Item60355 => HolderTexts.Get(typeof(StringCs), nameof(Item60355));
    }
}
