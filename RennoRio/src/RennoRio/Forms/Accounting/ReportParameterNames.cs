namespace RennoRio.Forms.Accounting
{
    /// <summary>
    /// Report parameter names of the bank transfer form: each is its own name.
    /// </summary>
    internal static class ReportParameterNames
    {
        internal const string forHisto = nameof(forHisto);
        internal const string titleForm = nameof(titleForm);
    }
}
