namespace RennoRio.BaseExe.Tools.T
{
    /// <summary>Column and parameter names used by the accounting entry checks.</summary>
    internal static class T
    {
        internal const string TYPE = "TYPE";
        internal const string DSTCODE = "DSTCODE";
        internal const string ESPECE = "ESPECE";
        internal const string FLGLOW = "FLGLOW";
        internal const string DOCDATE = "DOCDATE";
        internal const string TXESC = "TXESC";
        internal const string ID = "ID";
        internal const string CLICODE = "CLICODE";
        internal const string FOUCODE = "FOUCODE";
    }

    /// <summary>Option values compared with those parameters.</summary>
    internal static class O
    {
        internal const string ESEXTERNAL = "ESEXTERNAL";
    }
}
