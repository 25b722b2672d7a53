namespace RennoRio.Engine.Gescom
{
    /// <summary>
    /// Messages of the inventory engine (second language): each comes from the holder's text resource
    /// (absent, so null).
    /// </summary>
    internal static class AppLocalStrings2
    {
        internal static string msgInResetSales2 => HolderTexts.Get(typeof(AppLocalStrings2), nameof(msgInResetSales2));
        internal static string msgInitInventory6 => HolderTexts.Get(typeof(AppLocalStrings2), nameof(msgInitInventory6));
        internal static string msginitOperation4 => HolderTexts.Get(typeof(AppLocalStrings2), nameof(msginitOperation4));
    }
}
