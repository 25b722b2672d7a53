namespace RennoRio.Forms.Billing.BillingObjects
{
    /// <summary>
    /// Names and texts of the payments panel (Payments): a column or parameter name is its own name; a value
    /// or message piece comes from the holder's text resource (absent, so null).
    /// </summary>
    internal static class Consts
    {
        internal const string P_1212_ONLYRECALC_CASH = nameof(P_1212_ONLYRECALC_CASH);
        internal const string S_ACODE = nameof(S_ACODE);
        internal const string S_DEC_DEV_F = nameof(S_DEC_DEV_F);
        internal const string S_DEVISE_B = nameof(S_DEVISE_B);
        internal const string S_DEVISE_F = nameof(S_DEVISE_F);
        internal const string S_Devise = nameof(S_Devise);
        internal const string S_ML_INFO_DEV_F = nameof(S_ML_INFO_DEV_F);
        internal const string S_MONTANT = nameof(S_MONTANT);
        internal const string S_Montant = nameof(S_Montant);
        internal const string S_PAYE_DEV_F = nameof(S_PAYE_DEV_F);
        internal const string S_TTAcompte_DEV_F = nameof(S_TTAcompte_DEV_F);
        internal const string S_TTCToPAYER_DEV_F = nameof(S_TTCToPAYER_DEV_F);
        internal const string S_Ttc = nameof(S_Ttc);
        internal const string T_DOCUMENT = nameof(T_DOCUMENT);
        internal const string T_Sequence = nameof(T_Sequence);
        internal static string COMOPEN => HolderTexts.Get(typeof(Consts), nameof(COMOPEN));
        internal static string DBAR => HolderTexts.Get(typeof(Consts), nameof(DBAR));
        internal static string OUI => HolderTexts.Get(typeof(Consts), nameof(OUI));
        internal static string SC_V => HolderTexts.Get(typeof(Consts), nameof(SC_V));
        internal static string SDBAR => HolderTexts.Get(typeof(Consts), nameof(SDBAR));
    }
}
