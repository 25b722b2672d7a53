namespace RennoRio.Engine.Gescom
{
    /// <summary>
    /// Names and texts of the transfer printing code (TransferEngine): a table, column or data source name is
    /// its own name; a file name piece or format comes from the holder's text resource (absent, so null).
    /// </summary>
    internal static class ConstSage
    {
        internal const string ExportDataSourceForPrint = nameof(ExportDataSourceForPrint);
        internal const string Lignes = nameof(Lignes);
        internal const string MagasinLookupField = nameof(MagasinLookupField);
        internal const string PiedCheques = nameof(PiedCheques);
        internal const string Pieds = nameof(Pieds);
        internal const string Seq_Archivage = nameof(Seq_Archivage);
        internal const string Seq_Text = nameof(Seq_Text);
        internal const string Seq_Textm = nameof(Seq_Textm);
        internal const string l_depot__text = nameof(l_depot__text);
        internal const string l_depot_text = nameof(l_depot_text);
        internal const string len_depot = nameof(len_depot);
        internal const string len_depot_ = nameof(len_depot_);
        internal static string DateHeure => HolderTexts.Get(typeof(ConstSage), nameof(DateHeure));
        internal static string PdfFilePrefix => HolderTexts.Get(typeof(ConstSage), nameof(PdfFilePrefix));
        internal static string Separator => HolderTexts.Get(typeof(ConstSage), nameof(Separator));
        internal static string SqlFilePrefix => HolderTexts.Get(typeof(ConstSage), nameof(SqlFilePrefix));
    }
}
