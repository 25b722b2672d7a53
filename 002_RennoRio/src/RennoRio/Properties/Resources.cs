namespace RennoRio.Properties
{
    /// <summary>
    /// Texts of the library: French, then the "ia_" (English) and "es_" (German) variants picked
    /// with Iif_langue, and the SQL of the holidays table.
    /// </summary>
    internal static class Resources
    {
        internal static string AccountingReminders => "Rappels";
        internal static string ia_Accounting_AccountingReminders => "Reminders";
        internal static string es_Accounting_AccountingReminders => "Mahnungen";

        internal static string ErrorPrintReport => "L'impression du rapport a échoué.";
        internal static string ia_ErrorPrintReport => "Printing the report failed.";
        internal static string es_ErrorPrintReport => "Der Bericht konnte nicht gedruckt werden.";

        internal static string ContinueExport => "Continuer l'exportation ?";
        internal static string ia_ContinueExport => "Continue the export?";
        internal static string es_ContinueExport => "Export fortsetzen?";

        internal static string TakeIntoDataBase => "Enregistrer les rappels dans la base de données ?";
        internal static string ia_TakeIntoDataBase => "Save the reminders into the database?";
        internal static string es_TakeIntoDataBase => "Die Mahnungen in der Datenbank speichern?";

        internal static string CancelRel => "L'enregistrement des rappels a été annulé.";
        internal static string ia_CancelRel => "Saving the reminders was cancelled.";
        internal static string es_CancelRel => "Das Speichern der Mahnungen wurde abgebrochen.";

        /// <summary>Empties the holidays table (pt_holidays) before it is seeded, creating it when missing.</summary>
        internal static string ParamHolidaysForm_TruncSql =>
            "IF OBJECT_ID('pt_holidays') IS NULL\n" +
            "       CREATE TABLE pt_holidays ([date] datetime NOT NULL, libelle varchar(50) NOT NULL)\n" +
            "TRUNCATE TABLE pt_holidays\n";

        internal static string ParamHolidaysForm_SelectHoliday => "SELECT [date], libelle FROM pt_holidays ORDER BY [date]";

        /// <summary>Content of the empty temporary file whose icon stands for a file type.</summary>
        internal static string blank => "";

        /// <summary>Shown in place of the size of a file that is only a link.</summary>
        internal static string sql_file_link => "Lien";
    }
}
