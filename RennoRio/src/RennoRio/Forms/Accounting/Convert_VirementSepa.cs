namespace RennoRio.Forms.Accounting
{
    /// <summary>
    /// Column names of the transfer file table that the bank transfer form reads: each is its own name.
    /// </summary>
    internal static class Convert_VirementSepa
    {
        internal static class TbVirementFile
        {
            internal const string BankId = nameof(BankId);
            internal const string CompanyId = nameof(CompanyId);
            internal const string Date = nameof(Date);
            internal const string Selected = nameof(Selected);
        }
    }
}
