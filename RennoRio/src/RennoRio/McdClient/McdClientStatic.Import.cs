/*
 * Sends a table of rows read from a local query to a remote connector, optionally in fixed-size
 * slices, and reports per-item success or failure. FetchPagedItems builds two query strings from
 * findKey, checks the SQL connection, runs the first query and reshapes its result. It appends a
 * table of unit numbers, then calls McdConnector.McdDataSetRequest once per slice and checks a
 * status cell in each reply. HasMatchingSig decides both whether trailing trimming is skipped and
 * whether a sum is recorded in ItemCounts. Import and RunImport are thin entry points that forward
 * to RunTransfer and RunMcdImport.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;

using MercatorApi;
using RennoRio.McdClient.McdClientClasses;
using RennoRio.Sig;
using RennoRio.ICustomizers;
using RennoRio._BaseClasses;

namespace RennoRio.McdClient
{
    public partial class McdClientStatic
    {
        /// <summary>
        /// Returns false on the first failure and appends a message to sbError. The failure goes to
        /// backgroundWorker through ReportProgress when one is given, otherwise it is written
        /// straight to mcdItemDescriptor.Value. The two query strings are parameters, so the
        /// suffixes added below stay local to this call.
        /// </summary>
        private static Boolean FetchPagedItems(McdBaseDicoKeyEnum findKey, Dictionary<string, string> dicTableUnitNumbers, string[] unitNumbers,
            McdItemDescriptor mcdItemDescriptor, StringBuilder sbError,
            ExclusiveBackgroundWorker backgroundWorker,
            McdConnector mcdConnector, MercatorSqlConnection mercatorSqlConnection, 
            string ZSelectWithoutUnitNumberAndUnitlessMnemonics, string ZSelectWithUnitNumberFormat)
        {
            if (Globals.ConsoleModeFlag == true) { Console.WriteLine(DateTime.Now.ToString(StringTable.StringPool.GetString(829175)) + StringTable.StringPool.GetString(113282) + findKey.ToString()); }

            // Both queries get findKey's name inserted between pooled fragments, with a different
            // closing fragment for each.
            ZSelectWithoutUnitNumberAndUnitlessMnemonics = ZSelectWithoutUnitNumberAndUnitlessMnemonics 
                + StringTable.StringPool.GetString(829192) + findKey.ToString() + StringTable.StringPool.GetString(829213);

            ZSelectWithUnitNumberFormat = ZSelectWithUnitNumberFormat 
                + StringTable.StringPool.GetString(829192) + findKey.ToString() + StringTable.StringPool.GetString(829238);

            // A customizer implementing IStringUpdater may rewrite both finished queries before
            // they are used.
            if (Globals.MainInstance.Customizer != null && Globals.MainInstance.Customizer is IStringUpdater)
            {
                IStringUpdater stringUpdater = (IStringUpdater)Globals.MainInstance.Customizer;
                ZSelectWithoutUnitNumberAndUnitlessMnemonics = stringUpdater.StringUpdate(ZSelectWithoutUnitNumberAndUnitlessMnemonics);
                ZSelectWithUnitNumberFormat = stringUpdater.StringUpdate(ZSelectWithUnitNumberFormat);
            }

            // A missing connection is checked before its State is read, since reading State would
            // otherwise fail.
            if (mercatorSqlConnection.Connection == null)
            {
                sbError.AppendLine(findKey + StringTable.StringPool.GetString(829265));
                if (backgroundWorker != null)
                {
                    backgroundWorker.ReportProgress(1, new object[] { mcdItemDescriptor, McdItemDescriptor.McdItemValueEnum.Error });
                }
                else
                {
                    mcdItemDescriptor.Value = McdItemDescriptor.McdItemValueEnum.Error;
                }
                return false;
            }

            if (mercatorSqlConnection.Connection.State != ConnectionState.Open)
            {
                sbError.AppendLine(findKey + StringTable.StringPool.GetString(829314) + mercatorSqlConnection.Connection.State.ToString().ToLower());
                if (backgroundWorker != null)
                {
                    backgroundWorker.ReportProgress(1, new object[] { mcdItemDescriptor, McdItemDescriptor.McdItemValueEnum.Error });
                }
                else
                {
                    mcdItemDescriptor.Value = McdItemDescriptor.McdItemValueEnum.Error;
                }
                return false;
            }

            // Number of rows sent per call
            int rowsPerCall = 0;
            // The lookup key is a pooled prefix plus up to 7 upper-cased characters of findKey's
            // name, starting at index 3, so the name needs at least 3 characters. If the key is
            // absent, rowsPerCall stays 0 and the whole table goes in one request.
            string rowsPerCallKey = StringTable.StringPool.GetString(829355) + Api.Left(findKey.ToString().ToUpper().Substring(3), 7);
            if (dicTableUnitNumbers.ContainsKey(rowsPerCallKey))
            {
                rowsPerCall = Api.ValSafeInt(dicTableUnitNumbers[rowsPerCallKey]);
            }

            // A null DataSet means the query failed, and the reason is then read from
            // Api.GetLastError.
            DataSet dataSetNoFollowup = Api.Zselect(mercatorSqlConnection, ZSelectWithoutUnitNumberAndUnitlessMnemonics);

            if (dataSetNoFollowup == null)
            {
                String errMessage = Api.GetLastError();
                sbError.AppendLine(findKey + StringTable.StringPool.GetString(829362) + errMessage + StringTable.StringPool.GetString(829405) + ZSelectWithoutUnitNumberAndUnitlessMnemonics + StringTable.StringPool.GetString(829617));
                if (backgroundWorker != null)
                {
                    backgroundWorker.ReportProgress(1, new object[] { mcdItemDescriptor, McdItemDescriptor.McdItemValueEnum.Error });
                }
                else
                {
                    mcdItemDescriptor.Value = McdItemDescriptor.McdItemValueEnum.Error;
                }

                return false;
            }

            if (dataSetNoFollowup.Tables.Count > 0)
            {
                // RecordIndex records the full row count of the first table before any slicing
                // empties it.
                mcdItemDescriptor.RecordIndex = dataSetNoFollowup.Tables[0].Rows.Count;
            }

            foreach (DataTable dataTable in dataSetNoFollowup.Tables)
            {
                if (dataTable.Columns.Contains(StringTable.StringPool.GetString(138305)))
                {
                    dataTable.Columns.Remove(StringTable.StringPool.GetString(138305));
                }
            }

            // Trailing trimming is done only for keys that do not match a registered sig with this
            // name.
            if (!HasMatchingSig(findKey, StringTable.StringPool.GetString(817543)))
            {
                Api.TrimEndDataSet(dataSetNoFollowup, false, true);
            }

            // Add a table holding the unit numbers
            System.Data.DataTable unitNumbersTable = dataSetNoFollowup.Tables.Add(StringTable.StringPool.GetString(829829));
            dataSetNoFollowup.Tables[StringTable.StringPool.GetString(829829)].Columns.Add(StringTable.StringPool.GetString(829850), typeof(string));
            foreach (string unitNumber in unitNumbers)
            {
                DataRow dataRow = dataSetNoFollowup.Tables[StringTable.StringPool.GetString(829829)].Rows.Add(new string[] { unitNumber });
            }

            // With both counters at 0 and bEndOfRows true, the loop below makes exactly one
            // request with the unsliced table.
            int tablesNumber = 0;
            int requestsNumber = 0;

            bool bEndOfRows = true;
            DataTable allRowsTable = null;
            // Slicing starts only when rows exceed rowsPerCall. For example, 2500 rows with
            // rowsPerCall 1000 gives a truncated quotient of 2, plus 1 for the 500 left over, so
            // requestsNumber is 3. tablesNumber is the 1-based slice index.
            if (rowsPerCall > 0)
            {
                if (dataSetNoFollowup.Tables[0].Rows.Count > rowsPerCall)
                {
                    // The full copy is the source of every slice, because Tables[0] is cleared and
                    // refilled on each pass.
                    allRowsTable = dataSetNoFollowup.Tables[0].Copy();
                    tablesNumber = 1;
                    requestsNumber = Convert.ToInt32(Math.Truncate((decimal)dataSetNoFollowup.Tables[0].Rows.Count / (decimal)rowsPerCall));

                    if ((dataSetNoFollowup.Tables[0].Rows.Count % rowsPerCall) > 0)
                    {
                        requestsNumber++;
                    }
                }
            }

            DataSet dataSetWithModNoFollowup;
            while (true)
            {
                // Slice n takes rows from (n-1)*rowsPerCall up to min(count, n*rowsPerCall). In
                // the example, slice 3 takes rows 2000 to 2499. Reaching the last source row sets
                // bEndOfRows, which ends the loop after that slice is sent.
                if (allRowsTable != null)
                {
                    // Clear the table without removing it
                    dataSetNoFollowup.Tables[0].Rows.Clear();

                    // Import the rows of the current slice
                    Int32 loopImport = (tablesNumber - 1) * rowsPerCall;
                    while (loopImport < Api.Min(allRowsTable.Rows.Count, tablesNumber * rowsPerCall))
                    {
                        dataSetNoFollowup.Tables[0].ImportRow(allRowsTable.Rows[loopImport]);
                        bEndOfRows = (loopImport == allRowsTable.Rows.Count - 1);
                        loopImport++;
                    }
                }

                // Each request gets the slice index and the slice total along with the current
                // contents of the DataSet.
                dataSetWithModNoFollowup = mcdConnector.McdDataSetRequest(findKey, ZSelectWithUnitNumberFormat, dataSetNoFollowup, sbError, tablesNumber, requestsNumber);
                if (dataSetWithModNoFollowup == null)
                {
                    if (backgroundWorker != null) { backgroundWorker.ReportProgress(1, new object[] { mcdItemDescriptor, McdItemDescriptor.McdItemValueEnum.Error }); }
                    return false;
                }

                // The first cell of a named reply table must equal a fixed pooled value. Any other
                // value is treated as an error and is quoted in the message.
                if (!(dataSetWithModNoFollowup.Tables[StringTable.StringPool.GetString(828746)].Rows[0][0].ToString() 
                    == StringTable.StringPool.GetString(8863))) 
                { 
                    sbError.AppendLine(findKey + StringTable.StringPool.GetString(5496) + dataSetWithModNoFollowup.Tables[StringTable.StringPool.GetString(828746)].Rows[0][0].ToString());
                    if (backgroundWorker != null)
                    {
                        backgroundWorker.ReportProgress(1, new object[] { mcdItemDescriptor, McdItemDescriptor.McdItemValueEnum.Error });
                    }
                    else
                    {
                        mcdItemDescriptor.Value = McdItemDescriptor.McdItemValueEnum.Error;
                    }
                    return false; 
                }

                if (bEndOfRows == true)
                {
                    break;
                }
                // The next pass imports the next slice of allRowsTable.
                tablesNumber++;
            }

            // Configure the status indicator of the current activity item as Ok
            if (backgroundWorker != null)
            {
                backgroundWorker.ReportProgress(1, new object[] { mcdItemDescriptor, McdItemDescriptor.McdItemValueEnum.Ok });
            }
            else
            {
                mcdItemDescriptor.Value = McdItemDescriptor.McdItemValueEnum.Ok;
            }

            if (HasMatchingSig(findKey, StringTable.StringPool.GetString(817543)))
            {
                if (dataSetNoFollowup.Tables[0].Rows.Count > 0)
                {
                    // The module number is the single character at index 6 of findKey's name. It
                    // fills the Compute expression and completes the ItemCounts key.
                    String moduleNumber = findKey.ToString().Substring(6, 1);
                    // After slicing, Tables[0] holds only the last slice, so the sum runs over
                    // allRowsTable to cover every row.
                    Object resultSum = (allRowsTable != null ? allRowsTable : dataSetNoFollowup.Tables[0]).Compute(String.Format(StringTable.StringPool.GetString(829869), moduleNumber), "");
                    ItemCounts.Add(StringTable.StringPool.GetString(729142) + moduleNumber, Api.ConvertToInt64(resultSum));
                }
            }
            return true; 
        }

        /// <summary>
        /// The prefix test lets keys that cannot match return false without scanning the registry.
        /// Otherwise the result is true only when findKey's name equals the prefix plus partialName
        /// plus some registered sig's Module exactly.
        /// </summary>
        private static Boolean HasMatchingSig(McdBaseDicoKeyEnum findKey, String partialName)
        {
            if (!(findKey.ToString().StartsWith(StringTable.StringPool.GetString(814106) + partialName))) { return false; }

            foreach (SigBase sig in _SigsStatic.SigRegistry)
            {
                if (findKey.ToString() == StringTable.StringPool.GetString(814106) + partialName + sig.Module)
                {
                    return true;
                }
            }

            return false;
        }


        /// <summary>
        /// Gives the caller a new, empty error builder and returns RunTransfer's result, with false
        /// as its first argument.
        /// </summary>
        public static Boolean Import(out StringBuilder sbErr)
        {
            sbErr = new StringBuilder();
            return RunTransfer(false, sbErr);
        }
        /// <summary>
        /// Forwards to RunMcdImport with null as the last argument and returns its result
        /// unchanged.
        /// </summary>
        internal static Boolean RunImport(McdConnector mcdConnector,
            Dictionary<McdBaseDicoKeyEnum, McdItemDescriptor> requestDico,
            Dictionary<string, string> dicTableUnitNumbers,
            StringBuilder sbErr)
        {
            return RunMcdImport(mcdConnector, requestDico, dicTableUnitNumbers, sbErr, null);
        }
    }


}
