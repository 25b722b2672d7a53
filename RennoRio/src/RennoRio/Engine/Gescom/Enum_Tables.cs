namespace RennoRio.Engine.Gescom
{
    /// <summary>
    /// Field names of the document tables, as an enumeration whose names are the column names.
    /// </summary>
    internal static class Enum_Tables
    {
        internal enum Fields { SENUMERO, TXTVANONPERC }
    }
}
