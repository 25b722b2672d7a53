namespace RennoRio
{
    /// <summary>
    /// Table, column, parameter and key names of the fabric pricing code (BillingEngine) and the session
    /// code (Main): each is its own name.
    /// </summary>
    internal static class _Const
    {
        internal const string FLD_AR_REF = nameof(FLD_AR_REF);
        internal const string FLD_DE_NBDECIMALES = nameof(FLD_DE_NBDECIMALES);
        internal const string FLD_DO_OKTISSU = nameof(FLD_DO_OKTISSU);
        internal const string FLD_DO_TYPE = nameof(FLD_DO_TYPE);
        internal const string FLD_LI_NBDECIMALES = nameof(FLD_LI_NBDECIMALES);
        internal const string FLD_LI_QTE = nameof(FLD_LI_QTE);
        internal const string FLD_LI_TISSUQTEFACTOR = nameof(FLD_LI_TISSUQTEFACTOR);
        internal const string FLD_PR_POSITIONNEMENTTARIF = nameof(FLD_PR_POSITIONNEMENTTARIF);
        internal const string PARAM_HAS_PRODUCT_KNITTED = nameof(PARAM_HAS_PRODUCT_KNITTED);
        internal const string PARAM_MEMO_COM = nameof(PARAM_MEMO_COM);
        internal const string PARAM_MODULE_ACTIF_TISSU = nameof(PARAM_MODULE_ACTIF_TISSU);
        internal const string TABLE_ARTICLE = nameof(TABLE_ARTICLE);
        internal const string posteVsyncTables = nameof(posteVsyncTables);
    }
}
