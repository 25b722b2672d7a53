namespace RennoRio
{
    /// <summary>
    /// Names and texts of the analytic links grid (Forms.Sig.SigGrids.AnaLiens), kept as the
    /// holders of the Holders folder keep theirs: a column, field or control name is its own name;
    /// a header, message, format or SQL text comes from the text resource (HolderTexts); the SQL
    /// syntax pieces are those of the sibling grids (TarCli, TarPrest).
    /// </summary>
    public partial class _Divers
    {
        internal const string AnaCodeColumn = nameof(AnaCodeColumn);
        internal const string AnaLabelColumn = nameof(AnaLabelColumn);
        internal const string AmountColumn = nameof(AmountColumn);
        internal const string LinkIdColumn = nameof(LinkIdColumn);
        internal const string OrderColumn = nameof(OrderColumn);
        internal const string SequenceColumn = nameof(SequenceColumn);
        internal const string ZoomColumn = nameof(ZoomColumn);
        internal const string BooleanColumn = nameof(BooleanColumn);
        internal const string FormIdColumn = nameof(FormIdColumn);
        internal const string FormFilterField = nameof(FormFilterField);
        internal const string AnaIdField = nameof(AnaIdField);
        internal const string ExcludedColumn1 = nameof(ExcludedColumn1);
        internal const string ExcludedColumn2 = nameof(ExcludedColumn2);
        internal const string FilterExcludedColumn1 = nameof(FilterExcludedColumn1);
        internal const string FilterExcludedColumn2 = nameof(FilterExcludedColumn2);
        internal const string TotalTextBoxName = nameof(TotalTextBoxName);
        internal const string GridPrefName = nameof(GridPrefName);
        /// <summary>Computed columns start with "_" and are never written.</summary>
        internal const string ExcludedColumnPrefix = "_";
        internal const string TextBoxBorderClass = "TextBoxBorder";

        internal const string ParameterPrefix = "@";
        internal const string ColumnSeparator = ",@";
        internal const string IdParameterName = "@ID";
        internal const string InsertLinksValues = ") VALUES (";
        internal const string StatementEnd = ")";
        internal const string FilterClauseStart = "(";
        internal const string FilterSeparator = " OR ";
        internal const string FilterStart = " AND (";
        internal const string FilterEnd = ")";

        internal static string AnaLiensSelectStart => HolderTexts.Get(typeof(_Divers), nameof(AnaLiensSelectStart));
        internal static string AnaLiensWhereFormat => HolderTexts.Get(typeof(_Divers), nameof(AnaLiensWhereFormat));
        internal static string AnaLiensSelectEnd => HolderTexts.Get(typeof(_Divers), nameof(AnaLiensSelectEnd));
        internal static string AnaSearchFilterFormat => HolderTexts.Get(typeof(_Divers), nameof(AnaSearchFilterFormat));
        internal static string DeleteLinksStatement => HolderTexts.Get(typeof(_Divers), nameof(DeleteLinksStatement));
        internal static string InsertLinksStart => HolderTexts.Get(typeof(_Divers), nameof(InsertLinksStart));
        internal static string AnaCodeHeader => HolderTexts.Get(typeof(_Divers), nameof(AnaCodeHeader));
        internal static string AnaLabelHeader1 => HolderTexts.Get(typeof(_Divers), nameof(AnaLabelHeader1));
        internal static string AnaLabelHeader2 => HolderTexts.Get(typeof(_Divers), nameof(AnaLabelHeader2));
        internal static string AnaLabelHeader3 => HolderTexts.Get(typeof(_Divers), nameof(AnaLabelHeader3));
        internal static string AmountHeader => HolderTexts.Get(typeof(_Divers), nameof(AmountHeader));
        internal static string AmountDisplayFormat => HolderTexts.Get(typeof(_Divers), nameof(AmountDisplayFormat));
        internal static string TotalFormat => HolderTexts.Get(typeof(_Divers), nameof(TotalFormat));
        internal static string ExpectedTotalText => HolderTexts.Get(typeof(_Divers), nameof(ExpectedTotalText));
        internal static string FilterTotalText => HolderTexts.Get(typeof(_Divers), nameof(FilterTotalText));
        internal static string TotalErrorMessage1 => HolderTexts.Get(typeof(_Divers), nameof(TotalErrorMessage1));
        internal static string TotalErrorMessage2 => HolderTexts.Get(typeof(_Divers), nameof(TotalErrorMessage2));
        internal static string TotalErrorMessage3 => HolderTexts.Get(typeof(_Divers), nameof(TotalErrorMessage3));
    }
}
