namespace RennoRio
{
    /// <summary>
    /// Names and texts of the log-in code (Main): a column, parameter, option or key name is its own name;
    /// a message, SQL or value piece comes from the holder's text resource (absent, so null).
    /// </summary>
    internal static class StrTab
    {
        internal const string _id_pcroots_s = nameof(_id_pcroots_s);
        internal const string _id_user_s = nameof(_id_user_s);
        internal const string a_NewMercDocs = nameof(a_NewMercDocs);
        internal const string actenvs = nameof(actenvs);
        internal const string admin = nameof(admin);
        internal const string id_user = nameof(id_user);
        internal const string l_key = nameof(l_key);
        internal const string line_vat_presentation = nameof(line_vat_presentation);
        internal const string login_mode = nameof(login_mode);
        internal const string model_id = nameof(model_id);
        internal const string op_mans = nameof(op_mans);
        internal const string operator_ = nameof(operator_);
        internal const string w_attr = nameof(w_attr);
        internal const string w_labo = nameof(w_labo);
        internal const string w_C_ATTR_DUAL_SCREEN = nameof(w_C_ATTR_DUAL_SCREEN);
        internal static string _1 => HolderTexts.Get(typeof(StrTab), nameof(_1));
        internal static string zero => HolderTexts.Get(typeof(StrTab), nameof(zero));
        internal static string NoLogThisOne => HolderTexts.Get(typeof(StrTab), nameof(NoLogThisOne));
        internal static string UMD5_salt => HolderTexts.Get(typeof(StrTab), nameof(UMD5_salt));
        internal static string cst_PWD_NEEDED_Full => HolderTexts.Get(typeof(StrTab), nameof(cst_PWD_NEEDED_Full));
        internal static string cst_PWD_NEEDED_Short => HolderTexts.Get(typeof(StrTab), nameof(cst_PWD_NEEDED_Short));
        internal static string cst_query_SelectUser => HolderTexts.Get(typeof(StrTab), nameof(cst_query_SelectUser));
        internal static string cst_query_UpdateSetLkeyonID_USER => HolderTexts.Get(typeof(StrTab), nameof(cst_query_UpdateSetLkeyonID_USER));
        internal static string cst_query_fromVDisplaymodelbyModelId => HolderTexts.Get(typeof(StrTab), nameof(cst_query_fromVDisplaymodelbyModelId));
        internal static string cst_query_get_pwd_id_user => HolderTexts.Get(typeof(StrTab), nameof(cst_query_get_pwd_id_user));
        internal static string cst_query_update_users_login_time => HolderTexts.Get(typeof(StrTab), nameof(cst_query_update_users_login_time));
        internal static string cst_query_update_users_pwd => HolderTexts.Get(typeof(StrTab), nameof(cst_query_update_users_pwd));
        internal static string cst_query_user_parameters_act_envsDummy => HolderTexts.Get(typeof(StrTab), nameof(cst_query_user_parameters_act_envsDummy));
        internal static string fox_update_user_v => HolderTexts.Get(typeof(StrTab), nameof(fox_update_user_v));
        internal static string id_cisoc => HolderTexts.Get(typeof(StrTab), nameof(id_cisoc));
        internal static string id_dept => HolderTexts.Get(typeof(StrTab), nameof(id_dept));
        internal static string login_pref => HolderTexts.Get(typeof(StrTab), nameof(login_pref));
        internal static string order_by_login => HolderTexts.Get(typeof(StrTab), nameof(order_by_login));
        internal static string query_userSelect => HolderTexts.Get(typeof(StrTab), nameof(query_userSelect));
        internal static string upd_clavier => HolderTexts.Get(typeof(StrTab), nameof(upd_clavier));
        internal static string welcomeadmin => HolderTexts.Get(typeof(StrTab), nameof(welcomeadmin));
        internal static string welcomeuser => HolderTexts.Get(typeof(StrTab), nameof(welcomeuser));
        internal static string win_user => HolderTexts.Get(typeof(StrTab), nameof(win_user));
    }
}
