namespace RennoRio.Forms.Billing.BillingDialogs
{
    /// <summary>
    /// Column names of the usage (marriage) grid of BillingAskMariage and of the stock rows it reads.
    /// </summary>
    internal static class _bille
    {
        internal const string ART_CODE = "ART_CODE";
        internal const string ART_Q = "ART_Q";
        internal const string ART_TYPEPVSTOCK = "ART_TYPEPVSTOCK";
        internal const string FIXE = "FIXE";
        internal const string LIB = "LIB";
        internal const string LIG_P_QUANT_ORI = "LIG_P_QUANT_ORI";
        internal const string LIG_X_COEF = "LIG_X_COEF";
        internal const string MONTANTHT_PPP = "MONTANTHT_PPP";
        internal const string PU = "PU";
        internal const string QTE = "QTE";
        internal const string SCREENXSCREEN = "SCREENXSCREEN";
        internal const string USA_CODE = "USA_CODE";
    }
}
