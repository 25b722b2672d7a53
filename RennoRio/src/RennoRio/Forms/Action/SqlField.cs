namespace RennoRio.Forms.Action
{
    /// <summary>
    /// Column and parameter names of the CRM calendar: each is its own name.
    /// </summary>
    internal static class SqlField
    {
        internal const string ActionSmallDateTime = nameof(ActionSmallDateTime);
        internal const string CaseAction = nameof(CaseAction);
        internal const string CaseId = nameof(CaseId);
        internal const string CaseIdac = nameof(CaseIdac);
        internal const string CaseUniqId = nameof(CaseUniqId);
        internal const string Ressource = nameof(Ressource);
    }
}
