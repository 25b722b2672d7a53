namespace RennoRio
{
    /// <summary>
    /// The values a combo's item list uses for "no value": the empty uniqueidentifier and 0 for a
    /// two-byte (or one-byte) number.
    /// </summary>
    internal static class TorlevikStd
    {
        internal const string NullUniqueIdentifier = "00000000-0000-0000-0000-000000000000";
        internal const string NullNByte2 = "0";
    }
}
