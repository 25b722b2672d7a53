namespace RennoRio.Sig
{
    /// <summary>
    /// Field name suffix of the Sig records: its own name.
    /// </summary>
    internal static class FieldsList
    {
        internal const string CODE = nameof(CODE);
    }
}
