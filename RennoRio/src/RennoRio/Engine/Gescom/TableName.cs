namespace RennoRio.Engine.Gescom
{
    /// <summary>
    /// Table names of the inventory data set (InventoryEngine): each is its own name.
    /// </summary>
    internal static class TableName
    {
        internal const string LIGNES_D = nameof(LIGNES_D);
        internal const string PIEDS_D = nameof(PIEDS_D);
        internal const string SEQUENC = nameof(SEQUENC);
        internal const string SOURCE_PIED = nameof(SOURCE_PIED);
    }
}
