using MercatorApi;

namespace RennoRio.Forms.Sig.SigGrids
{
    /// <summary>
    /// Names and texts of the lots grid (Lots): a column, table, parameter, option or key name is its own
    /// name; a header, SQL or format piece comes from the holder's text resource (absent, so null).
    /// </summary>
    internal static class ReDim
    {
        internal static class Lots
        {
            internal const string BTN_DETAIL_LOT = nameof(BTN_DETAIL_LOT);
            internal const string DATE_CREAT = nameof(DATE_CREAT);
            internal const string EDI_EXTRA = nameof(EDI_EXTRA);
            internal const string EDI_PRIX_HT = nameof(EDI_PRIX_HT);
            internal const string EDI_PRIX_HT_REMISE = nameof(EDI_PRIX_HT_REMISE);
            internal const string EDI_PRIX_TTC = nameof(EDI_PRIX_TTC);
            internal const string EDI_TYPEREMISE = nameof(EDI_TYPEREMISE);
            internal const string LBLOGENERIC = nameof(LBLOGENERIC);
            internal const string LBLOGENERICALL = nameof(LBLOGENERICALL);
            internal const string LC_ID = nameof(LC_ID);
            internal const string LC_IDPXFRANGE = nameof(LC_IDPXFRANGE);
            internal const string MVT_NUM_PIECE = nameof(MVT_NUM_PIECE);
            internal const string PARAM_IDDEPOT = nameof(PARAM_IDDEPOT);
            internal const string PARAM_NUMPIECE = nameof(PARAM_NUMPIECE);
            internal static string SQL_LOTS_FROM => HolderTexts.Get(typeof(Lots), nameof(SQL_LOTS_FROM));
            internal static string SQL_LOTS_INSERT_FROM => HolderTexts.Get(typeof(Lots), nameof(SQL_LOTS_INSERT_FROM));
            internal static string SQL_LOTS_INSERT_PARAMS => HolderTexts.Get(typeof(Lots), nameof(SQL_LOTS_INSERT_PARAMS));
            internal static string SQL_LOTS_INSERT_TO => HolderTexts.Get(typeof(Lots), nameof(SQL_LOTS_INSERT_TO));
            internal static string SQL_LOTS_NEW_IDLOT => HolderTexts.Get(typeof(Lots), nameof(SQL_LOTS_NEW_IDLOT));
            internal static string SQL_LOTS_QUANTITY_IN_STOCK => HolderTexts.Get(typeof(Lots), nameof(SQL_LOTS_QUANTITY_IN_STOCK));
            internal static string SQL_LOTS_SELECT => HolderTexts.Get(typeof(Lots), nameof(SQL_LOTS_SELECT));
        }
        internal static class Generic
        {
            internal const string LOTS_4MVT = nameof(LOTS_4MVT);
            internal const string MVT_DEPOT = nameof(MVT_DEPOT);
        }
        internal static class Options
        {
            internal const string AAS = nameof(AAS);
            internal const string PARAM_USERDEFINED_STOCKLOT = nameof(PARAM_USERDEFINED_STOCKLOT);
        }
        internal const ApiLangues _FRANCAIS = ApiLangues.F;
        internal const ApiLangues _ANGLAIS = ApiLangues.E;
        internal const string IDSUFFIX = nameof(IDSUFFIX);
        internal const string PRIMARYKEY = nameof(PRIMARYKEY);
        internal const string SHOWLINESEXTRA = nameof(SHOWLINESEXTRA);
        internal const string SHOWLINESTVAPRHT = nameof(SHOWLINESTVAPRHT);
        internal const string S_ID = nameof(S_ID);
        internal const string TABLE_GESCOM_STOCK_LOT = nameof(TABLE_GESCOM_STOCK_LOT);
        internal const string kENTREE = nameof(kENTREE);
        internal const string kSUFFIXDOCUMENT = nameof(kSUFFIXDOCUMENT);
        internal const string lOTSDISPLAYED4GESCOMDOC = nameof(lOTSDISPLAYED4GESCOMDOC);
        internal static string LBL_EXTRA_DE => HolderTexts.Get(typeof(ReDim), nameof(LBL_EXTRA_DE));
        internal static string LBL_EXTRA_FR => HolderTexts.Get(typeof(ReDim), nameof(LBL_EXTRA_FR));
        internal static string LBL_EXTRA_GB => HolderTexts.Get(typeof(ReDim), nameof(LBL_EXTRA_GB));
        internal static string LBL_GEN_LOT_DE => HolderTexts.Get(typeof(ReDim), nameof(LBL_GEN_LOT_DE));
        internal static string LBL_GEN_LOT_FR => HolderTexts.Get(typeof(ReDim), nameof(LBL_GEN_LOT_FR));
        internal static string LBL_GEN_LOT_GB => HolderTexts.Get(typeof(ReDim), nameof(LBL_GEN_LOT_GB));
        internal static string PICTDATE => HolderTexts.Get(typeof(ReDim), nameof(PICTDATE));
        internal static string PICTDATE_MDY => HolderTexts.Get(typeof(ReDim), nameof(PICTDATE_MDY));
        internal static string YES => HolderTexts.Get(typeof(ReDim), nameof(YES));
    }
}
