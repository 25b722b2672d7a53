namespace RennoRio.Forms.Action
{
    /// <summary>
    /// Values of the CRM calendar's filter: each comes from the holder's text resource (absent, so null).
    /// </summary>
    internal static class EmptyConstants
    {
        internal static string Ressource => HolderTexts.Get(typeof(EmptyConstants), nameof(Ressource));
    }
}
