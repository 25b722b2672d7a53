/*
 * Holds a set of booking lines in a five-column DataTable. It can build them from six parallel
 * account/amount slots, or parse them from a fixed-width text record. When parsing with an engine,
 * it also fills a converted amount per row, rounded to the engine's decimal setting. Any rounding
 * gap against the engine line's amount is pushed onto a single row, so the converted column sums
 * to the line total. LedgerId, Total and ToString read the table back, and Dispose releases it.
 */
using System;
using System.Text;
using RennoRio.Engine.Cpta;
using System.Data;
using System.Globalization;

namespace Dialogs2
{
    internal partial class BookingLedger : IDisposable
    {
        /// <summary>
        /// Set only by the parsing constructor; true when a BookingEngine was passed, even if its
        /// conversion rate turns out to be zero.
        /// </summary>
        private bool hasEngine;
        private DataTable table;
        internal DataSet[] Sets;
        /// <summary>
        /// Each of the six slots is matched by position: slot i (0-based) becomes reference i+1.
        /// Zero amounts add no row, so a ledger can hold from zero to six numbered rows, plus the
        /// optional row 91.
        /// </summary>
        public BookingLedger(string[] accounts, double[] amounts, string commerceAccount, long keyParent)
        {
            InitTable();
            // The table is created before this check, so the exception is thrown on a fully built
            // but empty table.
            if (accounts.Length != 6 || amounts.Length != 6)
                throw new ApplicationException("Consistent Debit, Credit, PCommerce arrays should have 6 elements");
            for (int i = 1; i <= 6; i++)
            {
                if (amounts[i - 1] != 0)
                {
                    DataRow dr = table.NewRow();
                    dr["reference"] = i;
                    dr["Compte"] = accounts[i - 1];
                    dr["montant"] = amounts[i - 1];
                    dr["keyParent"] = keyParent;
                    table.Rows.Add(dr);
                }
            }
            // The commerce row is added only when slot 1 has an amount. It is always stored with
            // amount 0 under reference 91, so it never changes Total.
            if (amounts[0] != 0)
            {
                // adding PCommerce line
                if (!string.IsNullOrEmpty(commerceAccount))
                {
                    DataRow dr = table.NewRow();
                    dr["reference"] = 91;
                    dr["Compte"] = commerceAccount;
                    dr["montant"] = 0;
                    dr["keyParent"] = keyParent;
                    table.Rows.Add(dr);
                }
            }
        }
        /// <summary>
        /// Passing a null engine skips conversion, so A1Montant stays DBNull for every row and
        /// HasEngine is false.
        /// </summary>
        public BookingLedger(string data) : this(data, null, -1)
        {
        }
        public BookingLedger(string data, BookingEngine engine, int lineIndex)
        {
            hasEngine = !(engine == null);
            InitTable();
            // Header layout: character 0 is skipped, characters 1–10 hold the parent key, and
            // records start at offset 12. A non-numeric key makes long.Parse throw.
            long keyParent = long.Parse(data.Substring(1, 10).Trim());
            data = data.Substring(12);
            // Each record is 30 characters: reference in 0–1, account in 3–12, amount in 14–28.
            // The text after the header must be a whole number of records, or Substring throws
            // before the loop ends.
            while (data != "")
            {
                DataRow dr = table.NewRow();
                dr["reference"] = int.Parse(data.Substring(0, 2).Trim());
                // An empty trim-character array makes TrimEnd strip trailing white space, so
                // padded account codes come back unpadded.
                dr["Compte"] = data.Substring(3, 10).TrimEnd(new char[]{});
                // Stored amounts are the negation of the text, parsed with the invariant culture
                // so '.' is the decimal separator whatever the user's locale.
                dr["montant"] = -double.Parse(data.Substring(14, 15).Trim(), CultureInfo.InvariantCulture);
                dr["keyParent"] = keyParent;
                table.Rows.Add(dr);
                data = data.Substring(30);
            }
            // convert the amounts when an engine is given
            if (engine != null)
            {
                double rate = engine.GetConversion(lineIndex);
                // A zero rate skips conversion entirely, which avoids dividing by zero and leaves
                // A1Montant as DBNull.
                if (rate != 0)
                {
                    int decimals = Convert.ToInt32(engine.PIEDS_C[ "DECIMAL" ]);
                    double convertedSum = 0;
                    foreach (DataRow dr in table.Rows)
                    {
                        // converted amount
                        dr[ "A1Montant" ] = Math.Round(Convert.ToDouble(dr[ "montant" ]) / rate, decimals);
                        // sum converted values to detect any difference
                        convertedSum += Convert.ToDouble(dr[ "A1Montant" ]);
                    }
                    // The engine line's amount has the opposite sign to the converted sum, so the
                    // rows balance when convertedSum equals -lineAmount.
                    double lineAmount = Convert.ToDouble(engine.LIGNES_C.Rows[lineIndex ][ "montant" ]);
                    // compensate any rounding difference
                    if (convertedSum != -lineAmount)
                    {
                        // The row chosen to absorb the gap is the one whose absolute amount equals
                        // the larger of the montant sum and the negated converted sum. If no row
                        // matches exactly, no correction is made.
                        double sumAmount = Convert.ToDouble(table.Compute("SUM(montant)", ""));
                        double sumConverted = Convert.ToDouble(table.Compute("SUM(A1Montant)", ""));
                        double maxAmount = Math.Max(sumAmount, -sumConverted);
                        DataRow[] drs = table.Select(string.Format(CultureInfo.InvariantCulture, "ABS(montant)={0}",maxAmount));
                        if(drs.Length!=0)
                            drs[0][ "A1Montant" ] = Convert.ToDouble(drs[0][ "A1Montant" ]) - (convertedSum + lineAmount);
                    }
                }
            }
        }
        internal bool HasEngine
        {
            get
            {
                return hasEngine;
            }
        }
        internal DataTable Table
        {
            get
            {
                return table;
            }
        }
        /// <summary>
        /// Every row carries the same parent key, so the first row stands for the ledger; an empty
        /// table yields 0.
        /// </summary>
        internal long LedgerId
        {
            get
            {
                if (table == null || table.Rows.Count == 0)
                    return 0;
                return Convert.ToInt64(table.Rows[ 0 ][ "keyParent" ]);
            }
        }
        /// <summary>
        /// Sums the unconverted amounts only; A1Montant is never included.
        /// </summary>
        internal double Total
        {
            get
            {
                if (table == null || table.Rows.Count == 0)
                    return 0;
                double total = 0;
                foreach (DataRow dr in table.Rows)
                    total += Convert.ToDouble(dr[ "montant" ]);
                return total;
            }
        }
        private void InitTable()
        {
            // A1Montant is the only column left unset by both constructors unless conversion runs.
            table = new DataTable("TypeDonnee2");
            DataColumn dt = table.Columns.Add("reference", typeof(int));
            DataColumn dv = table.Columns.Add("Compte", typeof(string));
            DataColumn dx = table.Columns.Add("montant", typeof(double));
            DataColumn dy = table.Columns.Add("A1Montant", typeof(double));
            DataColumn dz = table.Columns.Add("keyParent", typeof(long));
        }
        public override string ToString()
        {
            // The header pads the id to 10 characters, and each row's amount is formatted as N2
            // with invariant culture and padded to 15.
            StringBuilder sb = new StringBuilder("AUTOID ............... =" + LedgerId.ToString().PadLeft(10) + "\r\n");
            foreach (DataRow dr in table.Rows)
                sb.AppendFormat("Ref={0}  A{1}={2}", dr["reference"], dr["Compte"].ToString().PadRight(10), Convert.ToDouble(dr["montant"]).ToString("N2",CultureInfo.InvariantCulture).PadLeft(15));
            return sb.ToString();
        }

        public void Dispose()
        {
            // Disposes the table this instance created in InitTable.
            if (table != null) table.Dispose();
        }
    }
}
