namespace RennoRio.Forms.Action
{
    /// <summary>
    /// Column names and date format of the CRM calendar: a column name is its own name; the format comes from
    /// the holder's text resource (absent, so null).
    /// </summary>
    internal static class EngineDataCrm
    {
        internal static class PrintedDateFormat
        {
            internal static string PrintFormatDateTimeMin => HolderTexts.Get(typeof(PrintedDateFormat), nameof(PrintFormatDateTimeMin));
        }
        internal const string ACTIONBEGIN = nameof(ACTIONBEGIN);
        internal const string ACTIONEND = nameof(ACTIONEND);
        internal const string OWNER = nameof(OWNER);
        internal const string RESPONSABLE = nameof(RESPONSABLE);
        internal const string RESSOURCE = nameof(RESSOURCE);
    }
}
