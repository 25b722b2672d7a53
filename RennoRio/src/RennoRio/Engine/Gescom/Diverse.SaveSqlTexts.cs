namespace RennoRio.Engine.Gescom
{
    public partial class Diverse
    {
        // SQL texts of the inventory and quote saves, kept on the shared metadata object with the
        // field lists: the header insert, the lot and document pieces the quote save extracts its
        // NUTS_NUMERO lists from, and the pieces of the serial cache and line statements. The
        // metadata query does not return them, so they stay null until set.
        internal string HeaderInsertSql;
        internal string LotInfo;
        internal string DocumentInfo;
        internal string SerialInfo;
        internal string SerialLotInfo;
        internal string SubLotInfo;
    }
}
