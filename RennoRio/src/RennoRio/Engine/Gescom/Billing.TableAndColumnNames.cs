namespace RennoRio.Engine.Gescom
{
    public partial class Billing
    {
        // Footer, line and document-list columns named through their enum member (member.ToString()).
        public enum PIEDS { CLEMAINEXT, CLEMAINFOU, COMPGEN, COMPTGEN1, COMPTIERS, COMPTVA, COMPTVA1, CTRLMONTANTS, DATE_PIECE, IDDEVHT, MCI, MHT1, MHT2, MHT3, MHT4, MHT5, MHT6, MHT7, MHT8, MHT9, MONTANT, MTVA1, PREFINV, REFRECOUVLTR, TAUXTVA1, TYPE }

        public enum LIGNES { CTRLMONTANTS, TAUXTVA }

        public enum FOOTERS { REFERENCEID }

        // Names of the document tables in the engine's DataSet; the names that take the document
        // side get typeVa.ToString() appended.
        internal const string HeaderTableName = "PIEDS";
        internal const string LineTableName = "LIGNES";
        internal const string LINETableName = "LIGNES";
        internal const string CompareTableName = "LIGNES_COMPARE";
        internal const string TABLE_DOCUMENTS = "ENTETES";
        internal const string TABLE_PIEDS = "PIEDS";
        internal const string TABLE_FOOTERS = "PIEDS";
        internal const string DEVISTableName = "DEVIS";
        internal static readonly string[] BillingTablesNames = { "PIEDS", "PIEDS" };
        internal static readonly string[] CliTableNames = { "CLI" };

        // SQL of the item and price look-ups, from the holder's text resource like the other
        // holders' SQL (absent, so null).
        internal static string RequeteSelectItemFromItem => HolderTexts.Get(typeof(Billing), nameof(RequeteSelectItemFromItem));
        internal static string RequeteGetPrice => HolderTexts.Get(typeof(Billing), nameof(RequeteGetPrice));

        // The three tables of the internal clip-board (see BillingVA): footer, lines, sequence.
        internal const string PIED_TABLENAME2 = "P";
        internal const string LIGNES_TABLENAME2 = "L";
        internal const string SEQUENC_TABLENAME2 = "S";

        // Columns read and written when lines are pasted from the clip-board.
        internal const string CONVERSION_COLUMNNAME = "DEVISE";
        internal const string ID_COLUMNNAME = "ID";
        internal const string ID_ARTICLE_COLUMNNAME = "ID_ARTICLE";
        internal const string LIGNES_PARENT_COLUMNNAME = "LIGNES_PARENT";
        internal const string JOURNAL_COLUMNNAME = "JOURNAL";
        internal const string PIECE_COLUMNNAME = "PIECE";
        internal const string TYPE_COLUMNNAME = "TYPE";
        internal const string TYPEAUX_COLUMNNAME = "TYPEAUX";
        internal const string NOREMISEPIED_COLUMNNAME = "NOREMISEPIED";
        internal const string CODE_COLUMNNAME = "CODE";
        internal const string SELECTED_COLUMNNAME = "Selected";
        internal const string NO_COLUMN_COLUMNNAME = "NO_COLUMN";
        internal const string GENERE_COLUMNNAME = "GENERE";
        internal const string COGES_COLUMNNAME = "COGES";
        internal const string SIGNEINVENTAIRE_COLUMNNAME = "SIGNEINVENTAIRE";
        internal const string QTE_COLUMNNAME = "QUANTITE";
        internal const string LQTEDISTRIBUEE_COLUMNNAME = "LQTEDISTRIBUEE";
        internal const string MAGASIN_COLUMNNAME = "MAGASIN";

        /// <summary>Columns of the comparison history table.</summary>
        internal static class Aggregate
        {
            internal const string EditingDateTimeFieldName = "EDITINGDATETIME";
        }

        /// <summary>Columns added to the lines of a comparison result.</summary>
        internal static class LineOfInvoice
        {
            internal const string CatalogDifferenceIsDisplayed = "CatalogDifferenceIsDisplayed";
        }

        /// <summary>Codes that start the origin article type of a line.</summary>
        internal static class ArticleType
        {
            internal const string Service = "S";
        }
    }
}
