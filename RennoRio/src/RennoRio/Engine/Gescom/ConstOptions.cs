namespace RennoRio.Engine.Gescom
{
    /// <summary>
    /// Option codes, parameter keys and report path markers of the transfer printing code: each is its own
    /// name.
    /// </summary>
    internal static class ConstOptions
    {
        internal const string MS_ReportingMask = nameof(MS_ReportingMask);
        internal const string MS_ReportingXmlPath = nameof(MS_ReportingXmlPath);
        internal const string TorlevikModuleDotNet = nameof(TorlevikModuleDotNet);
        internal const string TorlevikModuleWin32 = nameof(TorlevikModuleWin32);
        internal const string TorlevikModuleWin32Mode = nameof(TorlevikModuleWin32Mode);
        internal const string TorlevikModuleWin32or32_64 = nameof(TorlevikModuleWin32or32_64);
    }
}
