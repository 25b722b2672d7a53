namespace RennoRio
{
    /// <summary>
    /// Table names of the document data sets (BillingEngine, Procedures): each is its own name.
    /// </summary>
    internal static class Tables
    {
        internal const string HST_DOC = nameof(HST_DOC);
        internal const string LIGNES = nameof(LIGNES);
        internal const string POIDS = nameof(POIDS);
        internal const string POIDS_PIEDS = nameof(POIDS_PIEDS);
        internal const string TIERS = nameof(TIERS);
    }
}
