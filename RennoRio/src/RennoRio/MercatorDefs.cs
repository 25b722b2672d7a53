namespace RennoRio
{
    /// <summary>
    /// Messages of the holidays form: each comes from the holder's text resource (absent, so null).
    /// </summary>
    internal static class MercatorDefs
    {
        internal static class DialogMessage
        {
            internal static string SaveChanges => HolderTexts.Get(typeof(DialogMessage), nameof(SaveChanges));
        }
    }
}
