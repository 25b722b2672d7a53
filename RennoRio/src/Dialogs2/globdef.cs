namespace Dialogs2
{
    /// <summary>
    /// Markers and name prefixes in the report SQL: each is its own name.
    /// </summary>
    internal static class globdef
    {
        internal const string _prefixeAlterTableDbName = nameof(_prefixeAlterTableDbName);
        internal const string _prefixeAlterTableMercatorCodeTemp = nameof(_prefixeAlterTableMercatorCodeTemp);
    }
}
