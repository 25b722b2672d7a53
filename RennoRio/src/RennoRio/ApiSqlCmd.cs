namespace RennoRio
{
    /// <summary>
    /// Names and SQL of the multi-company code (MultiStatic): a column or parameter name is its own name; an
    /// SQL text piece comes from the holder's text resource (absent, so null).
    /// </summary>
    internal static class ApiSqlCmd
    {
        internal const string ALIAS_C101_TITRE = nameof(ALIAS_C101_TITRE);
        internal const string ALIAS_C106_NOM = nameof(ALIAS_C106_NOM);
        internal const string PAR_ID_C710_x_048 = nameof(PAR_ID_C710_x_048);
        internal const string PAR_ID_DOSSIER_SIG = nameof(PAR_ID_DOSSIER_SIG);
        internal const string PAR_ID_USER = nameof(PAR_ID_USER);
        internal const string PAR_MODULE = nameof(PAR_MODULE);
        internal const string PAR_NEW_DOSSIER = nameof(PAR_NEW_DOSSIER);
        internal const string PAR_N_MOMENT_1 = nameof(PAR_N_MOMENT_1);
        internal const string PAR_OLD_DOSSIER = nameof(PAR_OLD_DOSSIER);
        internal static string ADD_BASE_REQ1 => HolderTexts.Get(typeof(ApiSqlCmd), nameof(ADD_BASE_REQ1));
        internal static string ADD_BASE_REQ2 => HolderTexts.Get(typeof(ApiSqlCmd), nameof(ADD_BASE_REQ2));
        internal static string ADD_FIELDS_2 => HolderTexts.Get(typeof(ApiSqlCmd), nameof(ADD_FIELDS_2));
        internal static string ID_C71x_ACTION => HolderTexts.Get(typeof(ApiSqlCmd), nameof(ID_C71x_ACTION));
        internal static string ID_FIDU_ACTION => HolderTexts.Get(typeof(ApiSqlCmd), nameof(ID_FIDU_ACTION));
        internal static string INSERT_LOG_EDIT => HolderTexts.Get(typeof(ApiSqlCmd), nameof(INSERT_LOG_EDIT));
        internal static string MEMO_C726_AND => HolderTexts.Get(typeof(ApiSqlCmd), nameof(MEMO_C726_AND));
        internal static string MULTIDOSSIER_DOSSIER_GET => HolderTexts.Get(typeof(ApiSqlCmd), nameof(MULTIDOSSIER_DOSSIER_GET));
        internal static string SELECT_MOMENT => HolderTexts.Get(typeof(ApiSqlCmd), nameof(SELECT_MOMENT));
        internal static string SEPAR2 => HolderTexts.Get(typeof(ApiSqlCmd), nameof(SEPAR2));
        internal static string SQL_SEPAR => HolderTexts.Get(typeof(ApiSqlCmd), nameof(SQL_SEPAR));
        internal static string TABLE_C726_SELECT_CLAUSE => HolderTexts.Get(typeof(ApiSqlCmd), nameof(TABLE_C726_SELECT_CLAUSE));
        internal static string TABLE_C726_WHERE_CLAUSE => HolderTexts.Get(typeof(ApiSqlCmd), nameof(TABLE_C726_WHERE_CLAUSE));
        internal static string UPDATE_DATE => HolderTexts.Get(typeof(ApiSqlCmd), nameof(UPDATE_DATE));
        internal static string UPDATE_MEMO_C06 => HolderTexts.Get(typeof(ApiSqlCmd), nameof(UPDATE_MEMO_C06));
        internal static string UPDATE_MULTIDOSSIER => HolderTexts.Get(typeof(ApiSqlCmd), nameof(UPDATE_MULTIDOSSIER));
    }
}
