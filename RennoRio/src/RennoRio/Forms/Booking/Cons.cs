namespace RennoRio.Forms.Booking
{
    /// <summary>
    /// Names and values of the booking VAT details form: a column, parameter or document kind name is its
    /// own name; a value or SQL piece comes from the holder's text resource (absent, so null).
    /// </summary>
    internal static class Cons
    {
        internal const string C_BSE = nameof(C_BSE);
        internal const string C_COND = nameof(C_COND);
        internal const string C_CPT_INTITULE = nameof(C_CPT_INTITULE);
        internal const string C_CPT_NUM_EL = nameof(C_CPT_NUM_EL);
        internal const string C_DATE_CLOTURE = nameof(C_DATE_CLOTURE);
        internal const string C_DATE_DEBUT = nameof(C_DATE_DEBUT);
        internal const string C_DEBIT_CREDIT = nameof(C_DEBIT_CREDIT);
        internal const string C_ECR_REF = nameof(C_ECR_REF);
        internal const string C_ESCOMPTE = nameof(C_ESCOMPTE);
        internal const string C_EXERCICE = nameof(C_EXERCICE);
        internal const string C_JOURNAL = nameof(C_JOURNAL);
        internal const string C_LIBELLE = nameof(C_LIBELLE);
        internal const string C_MONTANT = nameof(C_MONTANT);
        internal const string C_PIECE = nameof(C_PIECE);
        internal const string C_TYPE_ECR = nameof(C_TYPE_ECR);
        internal static string C_CHAR_BEGIN => HolderTexts.Get(typeof(Cons), nameof(C_CHAR_BEGIN));
        internal static string C_CHAR_EMPTY => HolderTexts.Get(typeof(Cons), nameof(C_CHAR_EMPTY));
        internal static string C_CHAR_END => HolderTexts.Get(typeof(Cons), nameof(C_CHAR_END));
        internal static string C_CHAR_QUOTE2 => HolderTexts.Get(typeof(Cons), nameof(C_CHAR_QUOTE2));
        internal static string C_CREDIT => HolderTexts.Get(typeof(Cons), nameof(C_CREDIT));
        internal static string C_DEBIT => HolderTexts.Get(typeof(Cons), nameof(C_DEBIT));
    }
}
