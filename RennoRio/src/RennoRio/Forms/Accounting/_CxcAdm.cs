namespace RennoRio.Forms.Accounting
{
    /// <summary>
    /// Column name of the CODA bank statements form: its own name.
    /// </summary>
    internal static class _CxcAdm
    {
        internal const string IdCodaTransaction = nameof(IdCodaTransaction);
    }
}
