namespace RennoRio._BaseClasses
{
    /// <summary>
    /// Captions of the depots tree: each comes from the holder's text resource (absent, so null).
    /// </summary>
    internal static class Cmc
    {
        internal static string TousLesDepots => HolderTexts.Get(typeof(Cmc), nameof(TousLesDepots));
    }
}
