namespace RennoRio.Forms.Accounting
{
    /// <summary>
    /// Column name of the CODA bank statements form: its own name.
    /// </summary>
    internal static class _ArtArtMouStk
    {
        internal const string CodRef = nameof(CodRef);
    }
}
