namespace RennoRio.Engine.Gescom
{
    /// <summary>
    /// Messages of the inventory engine (French): each comes from the holder's text resource (absent, so
    /// null).
    /// </summary>
    internal static class AppLocalStrings
    {
        internal static string msgInControl1 => HolderTexts.Get(typeof(AppLocalStrings), nameof(msgInControl1));
        internal static string msgInResetSales2 => HolderTexts.Get(typeof(AppLocalStrings), nameof(msgInResetSales2));
        internal static string msgInitInventory1 => HolderTexts.Get(typeof(AppLocalStrings), nameof(msgInitInventory1));
        internal static string msgInitInventory6 => HolderTexts.Get(typeof(AppLocalStrings), nameof(msgInitInventory6));
        internal static string msgInitInventory8 => HolderTexts.Get(typeof(AppLocalStrings), nameof(msgInitInventory8));
        internal static string msgInitInventory9 => HolderTexts.Get(typeof(AppLocalStrings), nameof(msgInitInventory9));
        internal static string msgInternalError3 => HolderTexts.Get(typeof(AppLocalStrings), nameof(msgInternalError3));
        internal static string msginitOperation4 => HolderTexts.Get(typeof(AppLocalStrings), nameof(msginitOperation4));
    }
}
