namespace Dialogs2
{
    /// <summary>
    /// Column names of the lookup dialog: each is its own name.
    /// </summary>
    internal static class DB
    {
        internal const string FLD_ID = nameof(FLD_ID);
        internal const string FLD_LIBELLE_COLLABORATEUR = nameof(FLD_LIBELLE_COLLABORATEUR);
    }
}
