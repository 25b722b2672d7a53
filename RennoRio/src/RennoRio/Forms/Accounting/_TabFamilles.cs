namespace RennoRio.Forms.Accounting
{
    /// <summary>
    /// Column name of the CODA bank statements form: its own name.
    /// </summary>
    internal static class _TabFamilles
    {
        internal const string IdFam = nameof(IdFam);
    }
}
