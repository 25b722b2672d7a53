namespace RennoRio.Engine.Gescom
{
    /// <summary>
    /// Messages of the inventory engine (third language): each comes from the holder's text resource
    /// (absent, so null).
    /// </summary>
    internal static class AppLocalStrings3
    {
        internal static string msgInResetSales2 => HolderTexts.Get(typeof(AppLocalStrings3), nameof(msgInResetSales2));
        internal static string msgInitInventory6 => HolderTexts.Get(typeof(AppLocalStrings3), nameof(msgInitInventory6));
        internal static string msginitOperation4 => HolderTexts.Get(typeof(AppLocalStrings3), nameof(msginitOperation4));
    }
}
