namespace RennoRio.Forms.Sig.SigGrids
{
    /// <summary>
    /// Column name of the customer prices grid: its own name.
    /// </summary>
    internal static class Style
    {
        internal const string keyFieldName = nameof(keyFieldName);
    }
}
