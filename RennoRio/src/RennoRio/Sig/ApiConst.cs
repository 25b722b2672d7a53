namespace RennoRio.Sig
{
    /// <summary>
    /// Values in the projects table definition: each comes from the holder's text resource (absent, so null).
    /// </summary>
    internal static class ApiConst
    {
        internal static string CSA => HolderTexts.Get(typeof(ApiConst), nameof(CSA));
    }
}
