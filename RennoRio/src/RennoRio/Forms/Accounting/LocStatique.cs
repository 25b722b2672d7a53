namespace RennoRio.Forms.Accounting
{
    /// <summary>
    /// Messages of the DTA form: each comes from the holder's text resource (absent, so null).
    /// </summary>
    internal static class LocStatique
    {
        internal static string StringNameAlreadyExists => HolderTexts.Get(typeof(LocStatique), nameof(StringNameAlreadyExists));
    }
}
