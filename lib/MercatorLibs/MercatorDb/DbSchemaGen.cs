namespace MercatorDb
{
    /// <summary>Column names of the database schema: each is its own name.</summary>
    public static class DbSchemaGen
    {
        public const string TB_GLT002_COD = nameof(TB_GLT002_COD);
        public const string TB_GLT002_FILE = nameof(TB_GLT002_FILE);
        public const string TB_GLT002_NAM3 = nameof(TB_GLT002_NAM3);
    }
}
