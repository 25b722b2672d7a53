/*
 * Holds string constants that name data columns, each set by nameof to its own identifier. Code
 * can then refer to a column through a compile-checked symbol rather than a repeated literal. The
 * class is static and internal, so it has no instances and is visible only inside its assembly.
 */
namespace RennoRio.Engine.Gescom
{
    /// <summary>
    /// Column names of the document rows that the validation code (BillingEngine.TransformEqual) reads: each is its
    /// own name.
    /// </summary>
    internal static class Lib
    {
        /// <summary>
        /// nameof is resolved at compile time to the bare identifier, so CODE holds exactly "CODE".
        /// Renaming a constant therefore also changes the column name it yields, and any data keyed
        /// by the old string will no longer match.
        /// </summary>
        internal const string CODE = nameof(CODE);
        internal const string DATE = nameof(DATE);
        internal const string DEVISE = nameof(DEVISE);
        internal const string HORS_REMISE = nameof(HORS_REMISE);
        internal const string JOURNAL = nameof(JOURNAL);
        internal const string M_USER = nameof(M_USER);
        internal const string M_VALID_DATE = nameof(M_VALID_DATE);
        internal const string M_VALID_USER = nameof(M_VALID_USER);
        internal const string NUM_ADR = nameof(NUM_ADR);
        internal const string REFERENCE = nameof(REFERENCE);
        internal const string TIERS = nameof(TIERS);
        internal const string W_TYPE = nameof(W_TYPE);
        /// <summary>
        /// The value keeps the identifier's exact casing, so c0EchCptDev yields "c0EchCptDev" and
        /// differs from c0ECHAMORT in case as well as in letters.
        /// </summary>
        internal const string c0AFFECTATION = nameof(c0AFFECTATION);
        internal const string c0CODECHEANCE = nameof(c0CODECHEANCE);
        internal const string c0ECHAMORT = nameof(c0ECHAMORT);
        internal const string c0ECHAMORUTI = nameof(c0ECHAMORUTI);
        internal const string c0EchCptDev = nameof(c0EchCptDev);
        internal const string c0EcheanceAcompte = nameof(c0EcheanceAcompte);
        internal const string c0HT = nameof(c0HT);
        internal const string c0HTUTI = nameof(c0HTUTI);
        internal const string c0MONTFPR = nameof(c0MONTFPR);
        internal const string c0MONTFRAIS = nameof(c0MONTFRAIS);
        internal const string c0MONTFRAISUTI = nameof(c0MONTFRAISUTI);
        internal const string c0MONTPARR = nameof(c0MONTPARR);
        internal const string c0MONTPR = nameof(c0MONTPR);
        internal const string c0NBRLIGNES = nameof(c0NBRLIGNES);
        internal const string c0NPR = nameof(c0NPR);
        internal const string c0TXBPR = nameof(c0TXBPR);
        internal const string c0TXREM = nameof(c0TXREM);
        internal const string c0VenteEmp = nameof(c0VenteEmp);
        /// <summary>
        /// Declaration order does not affect any value. The list is sorted ordinally, with
        /// uppercase names before the c0 group and the c0 group before c1, which shows where a new
        /// constant belongs.
        /// </summary>
        internal const string c1AcptCpt = nameof(c1AcptCpt);
        internal const string c1AcptCptDev = nameof(c1AcptCptDev);
        internal const string c1Bonifamont1 = nameof(c1Bonifamont1);
        internal const string c1Displayabbreviation = nameof(c1Displayabbreviation);
        internal const string c1GESCOMWEBCOPIE = nameof(c1GESCOMWEBCOPIE);
        internal const string c1Nbdaytopayfordeposit = nameof(c1Nbdaytopayfordeposit);
    }
}
