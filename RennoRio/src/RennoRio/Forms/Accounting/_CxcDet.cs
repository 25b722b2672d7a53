namespace RennoRio.Forms.Accounting
{
    /// <summary>
    /// Column name of the CODA bank statements form: its own name.
    /// </summary>
    internal static class _CxcDet
    {
        internal const string IdCxcDet = nameof(IdCxcDet);
    }
}
