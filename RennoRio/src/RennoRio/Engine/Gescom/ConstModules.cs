namespace RennoRio.Engine.Gescom
{
    /// <summary>
    /// Module mode values of the transfer printing code: each comes from the holder's text resource (absent,
    /// so null).
    /// </summary>
    internal static class ConstModules
    {
        internal static string ModuleWin32altWin32_64 => HolderTexts.Get(typeof(ConstModules), nameof(ModuleWin32altWin32_64));
    }
}
