namespace RennoRio.Engine.Gescom
{
    /// <summary>
    /// Values of the transfer printing options: a code looked for at the start of a parameter is its own
    /// name; a value compared whole comes from the holder's text resource (absent, so null).
    /// </summary>
    internal static class ConstOptionValues
    {
        internal const string ModuleDotNet32 = nameof(ModuleDotNet32);
        internal static string True => HolderTexts.Get(typeof(ConstOptionValues), nameof(True));
    }
}
