namespace RennoRio.Forms.Accounting
{
    /// <summary>
    /// Parameter key of the direct debit form: its own name.
    /// </summary>
    internal static class ExternalRefs
    {
        internal const string WithGlue = nameof(WithGlue);
    }
}
