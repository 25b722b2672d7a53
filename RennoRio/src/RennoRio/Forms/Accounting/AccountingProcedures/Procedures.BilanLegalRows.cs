/*
 * Rolls the Debet and Credit columns of a balances table up into fixed summary rows.
 * RecalculateRows sums both columns over the whole table or over one Grp value at a time, then
 * hands each pair to UpdateRowValues, which writes it into the row whose AccID matches a fixed
 * account string. The table is changed in place. Every sum reads the table as it stands at that
 * moment, so the order of the steps affects the result.
 */
using MercatorApi;
using System.Data;

namespace RennoRio.Forms.Accounting.AccountingProcedures {
    public static partial class Procedures {
        /// <summary>
        /// Overwrites Debet and Credit on the first row whose AccID equals accId. Further matches
        /// are left alone, and if no row matches, the table stays unchanged with no signal.
        /// </summary>
        private static void UpdateRowValues(
            DataTable balances,
            string accId,
            double debetRub,
            double creditRub
        ) {
            // The account id is quoted into a DataTable filter expression, so AccID is compared as
            // a string.
            DataRow[] rows = balances.Select(string.Format("AccID = '{0}'", accId));
            if (rows.Length > 0) {
                rows[0]["Debet"] = debetRub;
                rows[0]["Credit"] = creditRub;
            }
        }

        /// <summary>
        /// Each step sums both columns with DataTable.Compute and writes the pair to one target
        /// row. When no row matches a filter, Compute returns DBNull, and each result goes through
        /// Api.ConvertToDouble instead of a direct cast. Example: if the Grp = 2 rows hold Debet
        /// 100 and 50 and Credit 0 and 30, the second target row gets Debet 150 and Credit 30.
        /// </summary>
        private static void RecalculateRows(DataTable balances) {
            // An empty filter sums every row, including the target rows with whatever values they
            // hold before this call.
            double d = Api.ConvertToDouble(balances.Compute("sum(Debet)", ""));
            double num = Api.ConvertToDouble(balances.Compute("sum(Credit)", ""));
            UpdateRowValues(balances, "20401810600000000001", d, num);
            // These sums are taken after the earlier write, so a target row that carries a summed
            // Grp value adds its new figures to that group's total.
            d = Api.ConvertToDouble(balances.Compute("sum(Debet)", "Grp = 2"));
            num = Api.ConvertToDouble(balances.Compute("sum(Credit)", "Grp = 2"));
            UpdateRowValues(balances, "20202840400000000001", d, num);
            d = Api.ConvertToDouble(balances.Compute("sum(Debet)", "Grp = 11"));
            num = Api.ConvertToDouble(balances.Compute("sum(Credit)", "Grp = 11"));
            UpdateRowValues(balances, "20305840400000000001", d, num);
            d = Api.ConvertToDouble(balances.Compute("sum(Debet)", "Grp = 17"));
            num = Api.ConvertToDouble(balances.Compute("sum(Credit)", "Grp = 17"));
            UpdateRowValues(balances, "20401840400000000001", d, num);
            d = Api.ConvertToDouble(balances.Compute("sum(Debet)", "Grp = 1"));
            num = Api.ConvertToDouble(balances.Compute("sum(Credit)", "Grp = 1"));
            UpdateRowValues(balances, "60309840400000000001", d, num);
            d = Api.ConvertToDouble(balances.Compute("sum(Debet)", "Grp = 4"));
            num = Api.ConvertToDouble(balances.Compute("sum(Credit)", "Grp = 4"));
            UpdateRowValues(balances, "20401978000000000001", d, num);
            // Grp 4 is summed again, and the same totals go to a second target row.
            d = Api.ConvertToDouble(balances.Compute("sum(Debet)", "Grp = 4"));
            num = Api.ConvertToDouble(balances.Compute("sum(Credit)", "Grp = 4"));
            UpdateRowValues(balances, "708", d, num);
            d = Api.ConvertToDouble(balances.Compute("sum(Debet)", "Grp = 6"));
            num = Api.ConvertToDouble(balances.Compute("sum(Credit)", "Grp = 6"));
            UpdateRowValues(balances, "20401981000000000001", d, num);
            d = Api.ConvertToDouble(balances.Compute("sum(Debet)", "Grp = 7"));
            num = Api.ConvertToDouble(balances.Compute("sum(Credit)", "Grp = 7"));
            UpdateRowValues(balances, "20208810400000000001", d, num);
            d = Api.ConvertToDouble(balances.Compute("sum(Debet)", "Grp = 8"));
            num = Api.ConvertToDouble(balances.Compute("sum(Credit)", "Grp = 8"));
            UpdateRowValues(balances, "20208978000000000001", d, num);
            d = Api.ConvertToDouble(balances.Compute("sum(Debet)", "Grp = 9"));
            num = Api.ConvertToDouble(balances.Compute("sum(Credit)", "Grp = 9"));
            UpdateRowValues(balances, "20401995000000000001", d, num);
            d = Api.ConvertToDouble(balances.Compute("sum(Debet)", "Grp = 10"));
            num = Api.ConvertToDouble(balances.Compute("sum(Credit)", "Grp = 10"));
            UpdateRowValues(balances, "20208840400000000001", d, num);
            d = Api.ConvertToDouble(balances.Compute("sum(Debet)", "Grp = 12"));
            num = Api.ConvertToDouble(balances.Compute("sum(Credit)", "Grp = 12"));
            UpdateRowValues(balances, "20208981000000000001", d, num);
            d = Api.ConvertToDouble(balances.Compute("sum(Debet)", "Grp = 13"));
            num = Api.ConvertToDouble(balances.Compute("sum(Credit)", "Grp = 13"));
            UpdateRowValues(balances, "20208842000000000001", d, num);
            d = Api.ConvertToDouble(balances.Compute("sum(Debet)", "Grp = 14"));
            num = Api.ConvertToDouble(balances.Compute("sum(Credit)", "Grp = 14"));
            UpdateRowValues(balances, "20208978300000000001", d, num);
            d = Api.ConvertToDouble(balances.Compute("sum(Debet)", "Grp = 15"));
            num = Api.ConvertToDouble(balances.Compute("sum(Credit)", "Grp = 15"));
            UpdateRowValues(balances, "60308840400000000001", d, num);
            d = Api.ConvertToDouble(balances.Compute("sum(Debet)", "Grp = 16"));
            num = Api.ConvertToDouble(balances.Compute("sum(Credit)", "Grp = 16"));
            UpdateRowValues(balances, "20401840700000000001", d, num);
            d = Api.ConvertToDouble(balances.Compute("sum(Debet)", "Grp = 19"));
            num = Api.ConvertToDouble(balances.Compute("sum(Credit)", "Grp = 19"));
            UpdateRowValues(balances, "60308978000000000001", d, num);
            // Rows whose Grp is not named in any step count only toward the whole-table total from
            // the first step.
            d = Api.ConvertToDouble(balances.Compute("sum(Debet)", "Grp = 20"));
            num = Api.ConvertToDouble(balances.Compute("sum(Credit)", "Grp = 20"));
            UpdateRowValues(balances, "20212840400000000001", d, num);
        }
    }
}
