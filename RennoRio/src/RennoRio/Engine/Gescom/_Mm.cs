namespace RennoRio.Engine.Gescom
{
    /// <summary>
    /// Option code of the document export: its own name.
    /// </summary>
    internal static class _Mm
    {
        internal const string ADDIN = nameof(ADDIN);
    }
}
