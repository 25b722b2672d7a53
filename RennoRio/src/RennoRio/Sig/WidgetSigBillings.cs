namespace RennoRio.Sig.Widgets
{
    /// <summary>
    /// Captions of the billing widget of the Sig cards, from the holder's text resource (absent, so empty).
    /// </summary>
    internal static class WidgetSigBillings
    {
        internal static string _N0_RelatedFolders1 => HolderTexts.Get(typeof(WidgetSigBillings), nameof(_N0_RelatedFolders1)) ?? "";
    }
}
