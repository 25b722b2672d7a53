namespace RennoRio.Forms.Gescom
{
    /// <summary>
    /// Data set and table names of the restock report: each is its own name.
    /// </summary>
    internal static class GescomRestock
    {
        internal const string REPORT_FLAG_NAME = nameof(REPORT_FLAG_NAME);
        internal const string TABLE_RESTOCK = nameof(TABLE_RESTOCK);
        internal const string TABLE_RESTOCK_DETAILS = nameof(TABLE_RESTOCK_DETAILS);
    }
}
