namespace RennoRio.Properties
{
    /// <summary>
    /// Texts of the library (French, then the "ia_" and "es_" variants picked with Iif_langue) and the
    /// SQL of the holidays table: their resource is not shipped, so each reads as null.
    /// </summary>
    internal static class Resources
    {
        internal static string AccountingReminders => HolderTexts.Get(typeof(Resources), nameof(AccountingReminders));
        internal static string ia_Accounting_AccountingReminders => HolderTexts.Get(typeof(Resources), nameof(ia_Accounting_AccountingReminders));
        internal static string es_Accounting_AccountingReminders => HolderTexts.Get(typeof(Resources), nameof(es_Accounting_AccountingReminders));
        internal static string ErrorPrintReport => HolderTexts.Get(typeof(Resources), nameof(ErrorPrintReport));
        internal static string ia_ErrorPrintReport => HolderTexts.Get(typeof(Resources), nameof(ia_ErrorPrintReport));
        internal static string es_ErrorPrintReport => HolderTexts.Get(typeof(Resources), nameof(es_ErrorPrintReport));
        internal static string ContinueExport => HolderTexts.Get(typeof(Resources), nameof(ContinueExport));
        internal static string ia_ContinueExport => HolderTexts.Get(typeof(Resources), nameof(ia_ContinueExport));
        internal static string es_ContinueExport => HolderTexts.Get(typeof(Resources), nameof(es_ContinueExport));
        internal static string TakeIntoDataBase => HolderTexts.Get(typeof(Resources), nameof(TakeIntoDataBase));
        internal static string ia_TakeIntoDataBase => HolderTexts.Get(typeof(Resources), nameof(ia_TakeIntoDataBase));
        internal static string es_TakeIntoDataBase => HolderTexts.Get(typeof(Resources), nameof(es_TakeIntoDataBase));
        internal static string CancelRel => HolderTexts.Get(typeof(Resources), nameof(CancelRel));
        internal static string ia_CancelRel => HolderTexts.Get(typeof(Resources), nameof(ia_CancelRel));
        internal static string es_CancelRel => HolderTexts.Get(typeof(Resources), nameof(es_CancelRel));
        internal static string ParamHolidaysForm_TruncSql => HolderTexts.Get(typeof(Resources), nameof(ParamHolidaysForm_TruncSql));
        internal static string ParamHolidaysForm_SelectHoliday => HolderTexts.Get(typeof(Resources), nameof(ParamHolidaysForm_SelectHoliday));
        internal static string sql_file_link => HolderTexts.Get(typeof(Resources), nameof(sql_file_link));

        /// <summary>Content of the empty temporary file whose icon stands for a file type.</summary>
        internal static string blank => "";
    }
}
