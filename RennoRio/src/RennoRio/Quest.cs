namespace RennoRio
{
    /// <summary>
    /// Messages of the multi-company code: each comes from the holder's text resource (absent, so null).
    /// </summary>
    internal static class Quest
    {
        internal static class c701
        {
            internal static string VALID_MOD => HolderTexts.Get(typeof(c701), nameof(VALID_MOD));
        }
    }
}
