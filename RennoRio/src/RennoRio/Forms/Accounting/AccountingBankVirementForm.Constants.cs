namespace RennoRio.Forms.Accounting
{
    public partial class AccountingBankVirementForm
    {
        /// <summary>Separator of the entries held in one queued bank value.</summary>
        private const string _prefixOutput = ";";
    }
}
