namespace RennoRio.Forms.Accounting
{
    /// <summary>
    /// Column, table and parameter names of the CODA bank statements form: each is its own name.
    /// </summary>
    internal static class _Cst
    {
        internal static class DtStructure
        {
            internal const string Countable = nameof(Countable);
            internal const string CptaMode = nameof(CptaMode);
        }
        internal const string AccNb = nameof(AccNb);
        internal const string Alert = nameof(Alert);
        internal const string Amount = nameof(Amount);
        internal const string CodeMvt = nameof(CodeMvt);
        internal const string Communication = nameof(Communication);
        internal const string CompanyCode = nameof(CompanyCode);
        internal const string CounterpartName = nameof(CounterpartName);
        internal const string DataTableCodaRecord = nameof(DataTableCodaRecord);
        internal const string DataTableCodaTransaction = nameof(DataTableCodaTransaction);
        internal const string ExtractNum = nameof(ExtractNum);
        internal const string IsCrdAccXRef = nameof(IsCrdAccXRef);
        internal const string OID = nameof(OID);
    }
}
