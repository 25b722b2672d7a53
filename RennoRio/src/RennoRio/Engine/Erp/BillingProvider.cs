namespace RennoRio.Engine.Erp.Billing
{
    /// <summary>
    /// Names used when billing lines are imported from a table: the table alias and the columns
    /// for the article key, label, code and forced unit price. They are the same hidden names as
    /// the transfer lines editor uses for its own import.
    /// </summary>
    internal static class BillingProvider
    {
        internal const string mainTableAlias = "LIGNES";
        internal static readonly string articleSqlFieldName = Dialogs2.StringPool.GetString(4670);
        internal static readonly string libelleSqlFieldName = Dialogs2.StringPool.GetString(4546);
        internal static readonly string codeSqlFieldName = Dialogs2.StringPool.GetString(15270);
        internal static readonly string forcedUnitPriceTaxFreeSqlFieldName = Dialogs2.StringPool.GetString(539);
    }
}
