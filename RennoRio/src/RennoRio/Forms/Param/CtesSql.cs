namespace RennoRio.Forms.Param
{
    /// <summary>
    /// Column name of the sequences form: its own name.
    /// </summary>
    internal static class CtesSql
    {
        internal const string NomDevise = nameof(NomDevise);
    }
}
