namespace RennoRio
{
    /// <summary>
    /// Names and texts of the document code (BillingEngine): a column or parameter name is its own name; an
    /// SQL text piece comes from the holder's text resource (absent, so null).
    /// </summary>
    internal static class MercatorConstants
    {
        internal const string MONTANT_HT = nameof(MONTANT_HT);
        internal const string N_TIERS = nameof(N_TIERS);
        internal const string PRIXUNITAIRE = nameof(PRIXUNITAIRE);
        internal const string SERVICE = nameof(SERVICE);
        internal const string TAUX1 = nameof(TAUX1);
        internal const string TAUXTVA = nameof(TAUXTVA);
        internal const string TCD = nameof(TCD);
        internal const string TOTAL_CND_T = nameof(TOTAL_CND_T);
        internal const string TYPE_ARTICLE_ORIGINE = nameof(TYPE_ARTICLE_ORIGINE);
        internal static string NEWLINESQL => HolderTexts.Get(typeof(MercatorConstants), nameof(NEWLINESQL));
        internal static string SPACE => HolderTexts.Get(typeof(MercatorConstants), nameof(SPACE));
    }
}
