namespace RennoRio.MovableControls.Tools
{
    /// <summary>
    /// Texts of the movable controls' device code: each comes from the holder's text resource (absent, so
    /// null).
    /// </summary>
    internal static class StarConst
    {
        internal static string AppName => HolderTexts.Get(typeof(StarConst), nameof(AppName));
    }
}
