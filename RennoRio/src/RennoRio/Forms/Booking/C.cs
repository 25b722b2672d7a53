/*
 * Exposes named text values for the booking VAT details form as read-only static properties. Each
 * property passes this class's type and its own name to HolderTexts.Get, so the property name is
 * the lookup key.
 */
namespace RennoRio.Forms.Booking
{
    /// <summary>
    /// Texts of the booking VAT details form (headers, SQL pieces, formats): each comes from the holder's
    /// text resource (absent, so null).
    /// </summary>
    internal static class C
    {
        /// <summary>
        /// Each property is expression-bodied, so HolderTexts.Get runs on every read rather than
        /// once. Because nameof supplies the key, renaming a property changes the key it reads, and
        /// the resource entry must be renamed to match.
        /// </summary>
        internal static string C_ZCOND_1 => HolderTexts.Get(typeof(C), nameof(C_ZCOND_1));
        /// <summary>
        /// VAT1 to VAT4 are four separate keys. Nothing in this class joins them, so any order in
        /// which they are combined is set by the caller.
        /// </summary>
        internal static string C_ZCOND_ACCOUNT_BOOKING_VAT1 => HolderTexts.Get(typeof(C), nameof(C_ZCOND_ACCOUNT_BOOKING_VAT1));
        internal static string C_ZCOND_ACCOUNT_BOOKING_VAT2 => HolderTexts.Get(typeof(C), nameof(C_ZCOND_ACCOUNT_BOOKING_VAT2));
        internal static string C_ZCOND_ACCOUNT_BOOKING_VAT3 => HolderTexts.Get(typeof(C), nameof(C_ZCOND_ACCOUNT_BOOKING_VAT3));
        internal static string C_ZCOND_ACCOUNT_BOOKING_VAT4 => HolderTexts.Get(typeof(C), nameof(C_ZCOND_ACCOUNT_BOOKING_VAT4));
        internal static string C_ZCOND_LAST => HolderTexts.Get(typeof(C), nameof(C_ZCOND_LAST));
        /// <summary>
        /// PARAM0 through PARAM5 are likewise six independent keys, read the same way.
        /// </summary>
        internal static string C_ZCOND_PARAM0 => HolderTexts.Get(typeof(C), nameof(C_ZCOND_PARAM0));
        internal static string C_ZCOND_PARAM1 => HolderTexts.Get(typeof(C), nameof(C_ZCOND_PARAM1));
        internal static string C_ZCOND_PARAM2 => HolderTexts.Get(typeof(C), nameof(C_ZCOND_PARAM2));
        internal static string C_ZCOND_PARAM3 => HolderTexts.Get(typeof(C), nameof(C_ZCOND_PARAM3));
        internal static string C_ZCOND_PARAM4 => HolderTexts.Get(typeof(C), nameof(C_ZCOND_PARAM4));
        internal static string C_ZCOND_PARAM5 => HolderTexts.Get(typeof(C), nameof(C_ZCOND_PARAM5));
        internal static string GI_CI32_TYPE_DOC => HolderTexts.Get(typeof(C), nameof(GI_CI32_TYPE_DOC));
        internal static string GTF_DECIMAL_GENERAL => HolderTexts.Get(typeof(C), nameof(GTF_DECIMAL_GENERAL));
        internal static string G_ACCOUNT_LABEL => HolderTexts.Get(typeof(C), nameof(G_ACCOUNT_LABEL));
        internal static string G_ACCOUNT_NUMBER => HolderTexts.Get(typeof(C), nameof(G_ACCOUNT_NUMBER));
        internal static string G_AMOUNT => HolderTexts.Get(typeof(C), nameof(G_AMOUNT));
        internal static string G_COMPTE => HolderTexts.Get(typeof(C), nameof(G_COMPTE));
        internal static string G_ESCOMPTE_TVA => HolderTexts.Get(typeof(C), nameof(G_ESCOMPTE_TVA));
        internal static string G_HT => HolderTexts.Get(typeof(C), nameof(G_HT));
        internal static string G_INTITULE => HolderTexts.Get(typeof(C), nameof(G_INTITULE));
        internal static string G_MONTANT => HolderTexts.Get(typeof(C), nameof(G_MONTANT));
        internal static string G_TVA => HolderTexts.Get(typeof(C), nameof(G_TVA));
        /// <summary>
        /// QUOTE is looked up like the others instead of being a literal, so its value also depends
        /// on the resource.
        /// </summary>
        internal static string QUOTE => HolderTexts.Get(typeof(C), nameof(QUOTE));
        internal static string ZS_ECRITURE_DETAIL_TVA => HolderTexts.Get(typeof(C), nameof(ZS_ECRITURE_DETAIL_TVA));
        /// <summary>
        /// To add a text, add a property here and a resource entry with exactly the same name.
        /// </summary>
        internal static string ZS_ECRITURE_ENCAISSEMENT => HolderTexts.Get(typeof(C), nameof(ZS_ECRITURE_ENCAISSEMENT));
    }
}
