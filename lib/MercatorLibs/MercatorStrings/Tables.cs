namespace MercatorStrings
{
    /// <summary>Names of the tables and columns of the data sets: each is its own name.</summary>
    public static class Tables
    {
        public static class Cash
        {
            public static class Deposits
            {
                public const string CashDepositBankRemittingLigne = nameof(CashDepositBankRemittingLigne);
                public const string CashDepositBankRemittingLigneMonnaie = nameof(CashDepositBankRemittingLigneMonnaie);
                public const string CashDepositBankRemittingLigneMonnaie_lngIds = nameof(CashDepositBankRemittingLigneMonnaie_lngIds);
                public const string CashDepositBankRemittingLigne_cdb_Libelle = nameof(CashDepositBankRemittingLigne_cdb_Libelle);
                public const string CashDepositBankRemittingParite = nameof(CashDepositBankRemittingParite);
            }
        }
    }
}
