namespace RennoRio.Forms.Param
{
    /// <summary>
    /// Table, column and parameter names of the range enumerations form (ParamGamEnumsForm), and the
    /// library and class of its optional customizer: each is its own name.
    /// </summary>
    internal static class Table
    {
        internal const string _C_STOCK_STOCK_ID = nameof(_C_STOCK_STOCK_ID);
        internal const string _GAM = nameof(_GAM);
        internal const string _IDENT = nameof(_IDENT);
        internal const string _LIB = nameof(_LIB);
        internal const string _NOM = nameof(_NOM);
        internal const string _PARAM_GAMENUM_FORM_HANDLER_LIBRARY = nameof(_PARAM_GAMENUM_FORM_HANDLER_LIBRARY);
        internal const string _PARAM_GAMENUM_FORM_HANDLER_LIBRARY_CLASSNAME = nameof(_PARAM_GAMENUM_FORM_HANDLER_LIBRARY_CLASSNAME);
        internal const string _ZD = nameof(_ZD);
        internal const string _ZDONMENT = nameof(_ZDONMENT);
        internal const string _ZGAM = nameof(_ZGAM);
        internal const string _ZLIB = nameof(_ZLIB);
    }
}
