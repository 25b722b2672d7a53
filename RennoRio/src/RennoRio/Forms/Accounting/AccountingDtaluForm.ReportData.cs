/*
 * Builds the data behind an accounting report and a set of named balance totals from tables held
 * in the form's dataSet field. BuildReportDataSet turns the rows of one table into a single wide
 * row, one column per source row. It also copies a second table, numbers its rows and pads it to
 * 42 rows. ComputeBalanceTotals fills a dictionary in a fixed order: most entries are filtered
 * sums from SumMatchingRows over the table at index 1, later entries combine earlier ones, and two
 * plain sums of another table come last. GetAccountGroups returns a fixed mapping of keys to
 * string arrays.
 */
using RennoRio._BaseClasses;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing.Text;
using System.Windows.Forms;

namespace RennoRio.Forms.Accounting
{
    public partial class AccountingDtaluForm : BaseForm
    {
        #region Classes

        #region Data generating

        /// <summary>
        /// Returns a new DataSet with two tables. The source tables in dataSet are only read, and
        /// the second table is taken with Copy(), so nothing here changes them.
        /// </summary>
        private DataSet BuildReportDataSet()
        {
            DataSet oDataSet = new DataSet();
            DataTable tbl1 = new DataTable();
            tbl1.TableName = StringTable.StringPool.GetString(1194706);
            DataRow dr;

            // Adds one column per source row, named by the pooled prefix followed by that row's
            // key field. The flag field picks the type: true gives a text column, false a double
            // column. Two source rows with the same key make Columns.Add throw
            // DuplicateNameException, and a DBNull flag makes Convert.ToBoolean throw.
            foreach (DataRow drPrugKol in dataSet.Tables[StringTable.StringPool.GetString(1187373)].Rows)
            {
                if (Convert.ToBoolean(drPrugKol[StringTable.StringPool.GetString(1187386)]))
                {
                    tbl1.Columns.Add(StringTable.StringPool.GetString(29574) + drPrugKol[StringTable.StringPool.GetString(74378)].ToString(), typeof(string));
                }
                else
                {
                    tbl1.Columns.Add(StringTable.StringPool.GetString(29574) + drPrugKol[StringTable.StringPool.GetString(74378)].ToString(), typeof(double));
                }
            }

            // Only this one row is built; each source row supplies one cell of it rather than a
            // row of its own.
            dr = tbl1.NewRow();

            // Walks the same rows a second time, so every column it names already exists. The
            // column's DataType picks the field: a text column takes one field of the source row
            // and a double column takes the other. For example, a row with flag true and key 7
            // fills the column named by the prefix and 7 from the text field.
            foreach (DataRow drTExrow in dataSet.Tables[StringTable.StringPool.GetString(1187373)].Rows)
            {
                dr[StringTable.StringPool.GetString(29574) + drTExrow[StringTable.StringPool.GetString(74378)].ToString()] =
                tbl1.Columns[StringTable.StringPool.GetString(29574) + drTExrow[StringTable.StringPool.GetString(74378)].ToString()].DataType == typeof(string) ?
                drTExrow[StringTable.StringPool.GetString(1172440)] : drTExrow[StringTable.StringPool.GetString(1172461)];

            }

            tbl1.Rows.Add(dr);

            oDataSet.Tables.Add(tbl1);

            DataTable tbl2 = new DataTable();
            tbl2.TableName = StringTable.StringPool.GetString(1194725);

            // The copy keeps the source table's columns and rows. The integer column added next is
            // appended after them, so it is the last column.
            tbl2 = dataSet.Tables[StringTable.StringPool.GetString(1193946)].Copy();
            tbl2.TableName = StringTable.StringPool.GetString(1194725);
            tbl2.Columns.Add(StringTable.StringPool.GetString(74378), typeof(int));

            // Numbers the copied rows from 1 in their current order; when the loop ends, i equals
            // the row count.
            int i = 0;
            foreach (DataRow drRow in tbl2.Rows)
            {
                i++;
                drRow[StringTable.StringPool.GetString(74378)] = i;
            }

            // Pads the table to 42 rows. With 5 copied rows, j runs from 5 to 41 and adds rows
            // numbered 6 through 42. With 42 or more rows nothing is added. The four values fill
            // columns by position, an empty text and two zeros first, so the number lands in the
            // number column only when the copied table has three columns of its own.
            for (int j = i; j < 42; j++)
            {
                tbl2.Rows.Add("", 0, 0, j + 1);
            }

            oDataSet.Tables.Add(tbl2);

            return oDataSet;
        }
        #endregion

        /// <summary>
        /// Builds a new dictionary on every call, so callers get their own instance. It has nine
        /// keys, each mapped to an array of one to four strings. The collection initializer calls
        /// Add, so a repeated key would make the call throw ArgumentException.
        /// </summary>
        private Dictionary<string, string[]> GetAccountGroups()
        {
            return new Dictionary<string, string[]>()
            {
                {StringTable.StringPool.GetString(478714), new string[] {StringTable.StringPool.GetString(1194748)}},
                {StringTable.StringPool.GetString(1194755), new string[] {StringTable.StringPool.GetString(837036)}},
                {StringTable.StringPool.GetString(1194762), new string[] {StringTable.StringPool.GetString(1194769),
                                                                          StringTable.StringPool.GetString(1194776),
                                                                          StringTable.StringPool.GetString(1194783),
                                                                          StringTable.StringPool.GetString(1194790)}},
                {StringTable.StringPool.GetString(1194797), new string[] {StringTable.StringPool.GetString(1194804),
                                                                          StringTable.StringPool.GetString(1194811),
                                                                          StringTable.StringPool.GetString(1194818),
                                                                          StringTable.StringPool.GetString(1194825)}},
                {StringTable.StringPool.GetString(1194832), new string[] {StringTable.StringPool.GetString(1194839),
                                                                          StringTable.StringPool.GetString(1194846),
                                                                          StringTable.StringPool.GetString(1194853),
                                                                          StringTable.StringPool.GetString(1194860)}},
                {StringTable.StringPool.GetString(1194867), new string[] {StringTable.StringPool.GetString(1194874),
                                                                          StringTable.StringPool.GetString(1194881)}},
                {StringTable.StringPool.GetString(1194888), new string[] {StringTable.StringPool.GetString(1194895),
                                                                          StringTable.StringPool.GetString(1194902)}},
                {StringTable.StringPool.GetString(1194909), new string[] {StringTable.StringPool.GetString(1194916),
                                                                          StringTable.StringPool.GetString(1194923)}},
                {StringTable.StringPool.GetString(1194930), new string[] {StringTable.StringPool.GetString(1194937)}},
            };
        }

        /// <summary>
        /// Entries are added in a fixed order. Most are a filtered sum from SumMatchingRows, and
        /// the others combine entries that are already present. Reading an entry before its line
        /// has run throws KeyNotFoundException, and reusing a key makes Add throw, so lines can
        /// only move if every entry they read stays above them.
        /// </summary>
        private Dictionary<string, double> ComputeBalanceTotals()
        {
            Dictionary<string, double> tableSumLine = new Dictionary<string, double>();

            tableSumLine.Add(StringTable.StringPool.GetString(1194944), SumMatchingRows(StringTable.StringPool.GetString(1194953)));
            tableSumLine.Add(StringTable.StringPool.GetString(1195207), SumMatchingRows(StringTable.StringPool.GetString(1195216)));
            // Difference of the two sums just added; for example, 500 and 320 give 180.
            tableSumLine.Add(StringTable.StringPool.GetString(1195548), tableSumLine[StringTable.StringPool.GetString(1194944)] - tableSumLine[StringTable.StringPool.GetString(1195207)]);
            tableSumLine.Add(StringTable.StringPool.GetString(1195557), SumMatchingRows(StringTable.StringPool.GetString(1195566)));
            tableSumLine.Add(StringTable.StringPool.GetString(1195820), SumMatchingRows(StringTable.StringPool.GetString(1195829)));
            tableSumLine.Add(StringTable.StringPool.GetString(1196083), SumMatchingRows(StringTable.StringPool.GetString(1196092)));
            tableSumLine.Add(StringTable.StringPool.GetString(1196294), SumMatchingRows(StringTable.StringPool.GetString(1196303)));
            tableSumLine.Add(StringTable.StringPool.GetString(1196479), SumMatchingRows(StringTable.StringPool.GetString(1196488)));
            tableSumLine.Add(StringTable.StringPool.GetString(1196898), SumMatchingRows(StringTable.StringPool.GetString(1196907)));
            tableSumLine.Add(StringTable.StringPool.GetString(1197265), SumMatchingRows(StringTable.StringPool.GetString(1197274)));
            tableSumLine.Add(StringTable.StringPool.GetString(1197450), SumMatchingRows(StringTable.StringPool.GetString(1197459)));
            tableSumLine.Add(StringTable.StringPool.GetString(1197635), SumMatchingRows(StringTable.StringPool.GetString(1197644)));
            tableSumLine.Add(StringTable.StringPool.GetString(1197846), SumMatchingRows(StringTable.StringPool.GetString(1197855)));
            tableSumLine.Add(StringTable.StringPool.GetString(1198031), SumMatchingRows(StringTable.StringPool.GetString(1198040)));
            tableSumLine.Add(StringTable.StringPool.GetString(1198085), SumMatchingRows(StringTable.StringPool.GetString(1198094)));
            // Adds three earlier totals and one more filtered sum that has no key of its own.
            tableSumLine.Add(StringTable.StringPool.GetString(1198139), tableSumLine[StringTable.StringPool.GetString(1197265)] + SumMatchingRows(StringTable.StringPool.GetString(1198148)) + tableSumLine[StringTable.StringPool.GetString(1197635)] + tableSumLine[StringTable.StringPool.GetString(1198031)]);
            // Plain sum of three filtered totals from above, with no extra filter.
            tableSumLine.Add(StringTable.StringPool.GetString(1198167), tableSumLine[StringTable.StringPool.GetString(1197450)] + tableSumLine[StringTable.StringPool.GetString(1197846)] + tableSumLine[StringTable.StringPool.GetString(1198085)]);
            tableSumLine.Add(StringTable.StringPool.GetString(1198176), SumMatchingRows(StringTable.StringPool.GetString(1198185)));
            tableSumLine.Add(StringTable.StringPool.GetString(1198230), SumMatchingRows(StringTable.StringPool.GetString(1198239)));
            // Combines five earlier entries, including the three-part total just above, plus one
            // further filtered sum.
            tableSumLine.Add(StringTable.StringPool.GetString(1198284), tableSumLine[StringTable.StringPool.GetString(1195820)] + tableSumLine[StringTable.StringPool.GetString(1196294)] + tableSumLine[StringTable.StringPool.GetString(1196898)] + tableSumLine[StringTable.StringPool.GetString(1198167)] + tableSumLine[StringTable.StringPool.GetString(1198230)] + SumMatchingRows(StringTable.StringPool.GetString(1198293)));
            tableSumLine.Add(StringTable.StringPool.GetString(1198312), SumMatchingRows(StringTable.StringPool.GetString(1198321)));
            tableSumLine.Add(StringTable.StringPool.GetString(1198418), SumMatchingRows(StringTable.StringPool.GetString(1198427)));
            tableSumLine.Add(StringTable.StringPool.GetString(1198524), SumMatchingRows(StringTable.StringPool.GetString(1198533)));
            tableSumLine.Add(StringTable.StringPool.GetString(1198630), SumMatchingRows(StringTable.StringPool.GetString(1198639)));
            // Sum of the four filtered totals directly above.
            tableSumLine.Add(StringTable.StringPool.GetString(1198710), tableSumLine[StringTable.StringPool.GetString(1198312)] + tableSumLine[StringTable.StringPool.GetString(1198418)] + tableSumLine[StringTable.StringPool.GetString(1198524)] + tableSumLine[StringTable.StringPool.GetString(1198630)]);
            tableSumLine.Add(StringTable.StringPool.GetString(1198719), SumMatchingRows(StringTable.StringPool.GetString(1198728)));
            tableSumLine.Add(StringTable.StringPool.GetString(1198799), SumMatchingRows(StringTable.StringPool.GetString(1198808)));
            // Subtracts one filtered total from the four-part sum and adds another; for example,
            // 100 - 30 + 5 gives 75.
            tableSumLine.Add(StringTable.StringPool.GetString(1198879), tableSumLine[StringTable.StringPool.GetString(1198710)] - tableSumLine[StringTable.StringPool.GetString(1198719)] + tableSumLine[StringTable.StringPool.GetString(1198799)]);
            // These two copy earlier totals under new keys, so the difference on the following
            // line equals the five-part total minus the result just computed.
            tableSumLine.Add(StringTable.StringPool.GetString(1198888), tableSumLine[StringTable.StringPool.GetString(1198284)]);
            tableSumLine.Add(StringTable.StringPool.GetString(1198897), tableSumLine[StringTable.StringPool.GetString(1198879)]);
            tableSumLine.Add(StringTable.StringPool.GetString(1198906), tableSumLine[StringTable.StringPool.GetString(1198888)] - tableSumLine[StringTable.StringPool.GetString(1198897)]);
            tableSumLine.Add(StringTable.StringPool.GetString(1198915), SumMatchingRows(StringTable.StringPool.GetString(1198924)));
            tableSumLine.Add(StringTable.StringPool.GetString(1198969), SumMatchingRows(StringTable.StringPool.GetString(1198978)));
            tableSumLine.Add(StringTable.StringPool.GetString(1200196), SumMatchingRows(StringTable.StringPool.GetString(1200205)));
            tableSumLine.Add(StringTable.StringPool.GetString(1201031), SumMatchingRows(StringTable.StringPool.GetString(1201040)));
            tableSumLine.Add(StringTable.StringPool.GetString(1201085), SumMatchingRows(StringTable.StringPool.GetString(1201094)));
            tableSumLine.Add(StringTable.StringPool.GetString(1201244), SumMatchingRows(StringTable.StringPool.GetString(1201253)));
            tableSumLine.Add(StringTable.StringPool.GetString(1201376), SumMatchingRows(StringTable.StringPool.GetString(1201385)));
            tableSumLine.Add(StringTable.StringPool.GetString(1201430), SumMatchingRows(StringTable.StringPool.GetString(1201439)));
            // From here on, several entries take the filtered sum stored on the line before and
            // add one more filter's sum; three of them are combined further down.
            tableSumLine.Add(StringTable.StringPool.GetString(1201719), tableSumLine[StringTable.StringPool.GetString(1201430)] + SumMatchingRows(StringTable.StringPool.GetString(1201728)));
            tableSumLine.Add(StringTable.StringPool.GetString(1201747), SumMatchingRows(StringTable.StringPool.GetString(1201756)));
            tableSumLine.Add(StringTable.StringPool.GetString(1201984), tableSumLine[StringTable.StringPool.GetString(1201747)] + SumMatchingRows(StringTable.StringPool.GetString(1201993)));
            tableSumLine.Add(StringTable.StringPool.GetString(1202012), SumMatchingRows(StringTable.StringPool.GetString(1202021)));
            tableSumLine.Add(StringTable.StringPool.GetString(1202249), tableSumLine[StringTable.StringPool.GetString(1202012)] + SumMatchingRows(StringTable.StringPool.GetString(1202258)));
            // Sum of three of the two-part totals above; the next line adds one more filtered sum
            // to it.
            tableSumLine.Add(StringTable.StringPool.GetString(1202277), tableSumLine[StringTable.StringPool.GetString(1201719)] + tableSumLine[StringTable.StringPool.GetString(1201984)] + tableSumLine[StringTable.StringPool.GetString(1202249)]);
            tableSumLine.Add(StringTable.StringPool.GetString(1202286), tableSumLine[StringTable.StringPool.GetString(1202277)] + SumMatchingRows(StringTable.StringPool.GetString(1202295)));
            tableSumLine.Add(StringTable.StringPool.GetString(1202340), SumMatchingRows(StringTable.StringPool.GetString(1202349)));
            tableSumLine.Add(StringTable.StringPool.GetString(1202629), tableSumLine[StringTable.StringPool.GetString(1202340)] + SumMatchingRows(StringTable.StringPool.GetString(1202638)));
            tableSumLine.Add(StringTable.StringPool.GetString(1202657), SumMatchingRows(StringTable.StringPool.GetString(1202666)));
            tableSumLine.Add(StringTable.StringPool.GetString(1202946), tableSumLine[StringTable.StringPool.GetString(1202657)] + SumMatchingRows(StringTable.StringPool.GetString(1202955)));
            // These two accumulate over every row still in a separate table, with no filter applied.
            double GUBIDEB = 0;
            double RP3UNDEB = 0;

            foreach (DataRow dr in dataSet.Tables[StringTable.StringPool.GetString(1202974)].Select())
            {
                GUBIDEB += Convert.ToDouble(dr[StringTable.StringPool.GetString(353402)]);
                RP3UNDEB += Convert.ToDouble(dr[StringTable.StringPool.GetString(353482)]);
            }

            // The two plain sums are stored after all the derived entries, under keys of their
            // own.
            tableSumLine.Add(StringTable.StringPool.GetString(1202987), GUBIDEB);
            tableSumLine.Add(StringTable.StringPool.GetString(1202996), RP3UNDEB);
            return tableSumLine;
        }

        /// <summary>
        /// strCloumn is passed to DataTable.Select as a row filter expression, and a malformed
        /// expression throws. The table is taken by index 1 rather than by name, so the result
        /// depends on the table order inside dataSet. If no row matches, the result is 0.
        /// </summary>
        private double SumMatchingRows(string strCloumn)
        {
            double sumData = 0;
            foreach (DataRow dr in dataSet.Tables[1].Select(strCloumn))
            {
                sumData += Convert.ToDouble(dr[StringTable.StringPool.GetString(1172461)]);
            }
            return sumData;
        }
        #endregion
    }
}
