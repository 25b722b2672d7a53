namespace RennoRio.Forms.Sig.SigGrids
{
    public partial class UserDefined
    {
        // Upper-cased names of the computed lot columns that get no user-defined grid column and are not written back.
        internal const string ColumEdiBaseComptable_UPPERED = "EDIBASECOMPTABLE";
        internal const string ColumnEDiMtHTBase_UPPERED = "EDIMTHTBASE";
        internal const string ColumnEcHtRem_UPPERED = "ECHTREM";
        internal const string ColumnLignesStBaseTVA_UPPERED = "LIGNESSTBASETVA";
        internal const string ColumnLignesStTVACodeTaux_UPPERED = "LIGNESSTTVACODETAUX";
        internal const string ColumnLignesStTVAFlgPrHT_UPPERED = "LIGNESSTTVAFLGPRHT";
        internal const string ColumnLignesStTVAFlgTaux_UPPERED = "LIGNESSTTVAFLGTAUX";
        internal const string ColumnLignesStTVAMontant_UPPERED = "LIGNESSTTVAMONTANT";
        internal const string ColumnLignesStTVAMtCusFraisPort_UPPERED = "LIGNESSTTVAMTCUSFRAISPORT";
        internal const string ColumnLignesStTVAPrHT_UPPERED = "LIGNESSTTVAPRHT";
        internal const string ColumnLignesStTVATauxCusFraisPort_UPPERED = "LIGNESSTTVATAUXCUSFRAISPORT";
        internal const string PePrHT_UPPERED = "PEPRHT";
        internal const string PeUnPrix_UPPERED = "PEUNPRIX";
    }
}
