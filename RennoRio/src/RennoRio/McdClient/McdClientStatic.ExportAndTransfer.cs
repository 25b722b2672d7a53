/*
 * Runs a data transfer with a remote server through an McdConnector, and exposes four static
 * events whose accessors forward to static backing delegates. RunTransfer checks that the options
 * were loaded and hold three required keys. It then loads a one-row table of boolean flags that
 * mark which item descriptors are selected, sets the receive timeout, connects and hands off to
 * export or import. ExecuteCounterUpdates saves ItemCounts either as one SQL batch on the
 * connection or as a script sent through Globals.TunnelInstance. GetTransferTable reads its table
 * through the same two routes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using MercatorApi;
using RennoRio.Forms.Mcd;
using RennoRio.McdClient.McdClientClasses;
using RennoRio._BaseClasses;

namespace RennoRio.McdClient
{
    public partial class McdClientStatic
    {
        /// <summary>
        /// Each event accessor adds or removes handlers on a static delegate field, so
        /// subscriptions stay in place for the whole process until they are removed.
        /// </summary>
        public static event BeforeExportEventHandler BeforeExport
        {
            add { beforeExport += value; }
            remove { beforeExport -= value; }
        }

        public static event AfterExportEventHandler AfterExport
        {
            add { afterExport += value; }
            remove { afterExport -= value; }
        }

        public static event BeforeImportEventHandler BeforeImport
        {
            add { beforeImport += value; }
            remove { beforeImport -= value; }
        }

        public static event AfterImportEventHandler AfterImport
        {
            add { afterImport += value; }
            remove { afterImport -= value; }
        }

        /// <summary>
        /// revision defaults to 0 when the query returns no rows. Otherwise it is parsed from the
        /// ninth character onward of a column in the first row, so that value must be at least 8
        /// characters long or Substring throws.
        /// </summary>
        internal static DataTable LoadExportTable(string query, Dictionary<string, string> options, out Dictionary<McdBaseDicoKeyEnum, McdItemDescriptor> descriptors, out int revision)
        {
            revision = 0;
            DataSet dataSet = MercatorApi.Api.Zselect(Globals.RepDataValue, query);
            DataTable dataTable2 = null;
            if (dataSet != null && dataSet.Tables[0].Rows.Count > 0)
            {
                DataSet dataSet2 = MercatorApi.Api.DataSetFromXmlString(dataSet.Tables[0].Rows[0][StringTable.StringPool.GetString(1450)].ToString());
                revision = MercatorApi.Api.ValSafeInt(dataSet.Tables[0].Rows[0][StringTable.StringPool.GetString(9782)].ToString().Substring(8));
                // Only a result holding exactly one table is kept, and Copy detaches that table
                // from its parsed DataSet.
                if (dataSet2 != null && dataSet2.Tables.Count == 1)
                    dataTable2 = dataSet2.Tables[0].Copy();
            }
            // With no stored table, a single row is created and reset through DataRowResetContent,
            // so Rows[0] always exists for the flag loop below.
            if (dataTable2 == null)
            {
                dataTable2 = new DataTable(StringTable.StringPool.GetString(811826));
                dataTable2.Rows.Add(dataTable2.NewRow());
                MercatorApi.Api.DataRowResetContent(dataTable2.Rows[0]);
            }
            descriptors = BuildItemDescriptors(options);
            // A column is added for any descriptor key the stored table lacks, set to false, so
            // new descriptors start unselected. Each descriptor's _selected is then read from row
            // 0.
            foreach (KeyValuePair<McdBaseDicoKeyEnum, McdItemDescriptor> keyValuePair in descriptors)
            {
                if (!dataTable2.Columns.Contains(keyValuePair.Key.ToString()))
                {
                    dataTable2.Columns.Add(keyValuePair.Key.ToString(), typeof(bool));
                    dataTable2.Rows[0][keyValuePair.Key.ToString()] = false;
                }
                keyValuePair.Value._selected = System.Convert.ToBoolean(dataTable2.Rows[0][keyValuePair.Key.ToString()]);
            }
            return dataTable2;
        }

        private static void ExecuteCounterUpdates(Dictionary<McdBaseDicoKeyEnum, McdItemDescriptor> descriptors, MercatorSqlConnection connection, StringBuilder errors)
        {
            StringBuilder stringBuilder = new StringBuilder();
            foreach (KeyValuePair<string, long> pair in ItemCounts)
            {
                // A counter whose key matches one of four pooled names is written only when
                // AreAllOk holds for its related descriptors. For example, the key paired with
                // InArtFou and InArtLiens is skipped if either of them is selected and not Ok.
                // Counters with any other key are always written.
                if ((!(pair.Key == StringTable.StringPool.GetString(811851)) || AreAllOk(descriptors, McdBaseDicoKeyEnum.InTarCli)) &&
                    (!(pair.Key == StringTable.StringPool.GetString(811868)) || AreAllOk(descriptors, McdBaseDicoKeyEnum.InArtFou, McdBaseDicoKeyEnum.InArtLiens)) &&
                    (!(pair.Key == StringTable.StringPool.GetString(811885)) || AreAllOk(descriptors, McdBaseDicoKeyEnum.OutTarCli)) &&
                    (!(pair.Key == StringTable.StringPool.GetString(811904)) || AreAllOk(descriptors, McdBaseDicoKeyEnum.OutArtFou, McdBaseDicoKeyEnum.OutArtLiens)))
                    AppendCounterSql(stringBuilder, pair);
            }
            // When no counter qualifies, the method returns before touching the connection or the
            // tunnel.
            if (stringBuilder.Length <= 0)
                return;
            // This test matches the one in AppendCounterSql, so the SQL text built there always
            // fits the route taken here.
            if (Globals.TunnelInstance == null || Globals.StarterFlag)
            {
                using (SqlCommand sqlCommand = new SqlCommand(stringBuilder.ToString(), connection.Connection))
                {
                    if (!MercatorApi.Api.SqlExec(sqlCommand))
                        errors.AppendLine(StringTable.StringPool.GetString(811923) + MercatorApi.Api.GetLastError());
                }
            }
            else
            {
                // Through the tunnel, the script gets a leading block and two closing lines before
                // DoCmd runs it. A non-empty value then read back from a tunnel property is
                // treated as error text.
                stringBuilder.Insert(0, StringTable.StringPool.GetString(811962));
                stringBuilder.AppendLine(StringTable.StringPool.GetString(812164));
                stringBuilder.AppendLine(StringTable.StringPool.GetString(812203));
                Globals.TunnelInstance.DoCmd(stringBuilder.ToString());
                string str = Globals.TunnelInstance.EvalProp(StringTable.StringPool.GetString(812240)).ToString();
                if (str != "")
                    errors.AppendLine(StringTable.StringPool.GetString(811923) + str);
            }
        }

        /// <summary>
        /// sbErr is a new builder on each call, and only RunTransfer writes to it.
        /// </summary>
        public static bool Export(out StringBuilder sbErr)
        {
            sbErr = new StringBuilder();
            return RunTransfer(true, sbErr);
        }

        /// <summary>
        /// Only keys that are present and selected are checked, so missing or unselected
        /// descriptors count as Ok, and an empty keys array gives true. Example: InArtFou selected
        /// and Ok, InArtLiens unselected gives true.
        /// </summary>
        private static bool AreAllOk(Dictionary<McdBaseDicoKeyEnum, McdItemDescriptor> descriptors, params McdBaseDicoKeyEnum[] keys)
        {
            bool flag = true;
            foreach (McdBaseDicoKeyEnum key in keys)
            {
                if (descriptors.ContainsKey(key) && descriptors[key]._selected)
                    flag &= descriptors[key].Value == McdItemDescriptor.McdItemValueEnum.Ok;
            }
            return flag;
        }

        /// <summary>
        /// The tunnel form appends two formatted pieces, key then value. The direct SQL form
        /// appends one statement that takes the value as argument 0 and the key as argument 1.
        /// </summary>
        private static void AppendCounterSql(StringBuilder sql, KeyValuePair<string, long> pair)
        {
            if (Globals.TunnelInstance != null && !Globals.StarterFlag)
            {
                sql.AppendFormat(StringTable.StringPool.GetString(812259), pair.Key);
                sql.AppendFormat(StringTable.StringPool.GetString(812308), pair.Value);
            }
            else
            {
                sql.AppendFormat(StringTable.StringPool.GetString(812365), pair.Value, pair.Key);
            }
        }

        /// <summary>
        /// Each missing precondition appends its own message and returns false before any
        /// connection is attempted.
        /// </summary>
        private static bool RunTransfer(bool isExport, StringBuilder errors)
        {
            Dictionary<string, string> dictionary = McdForm.LoadOptions();
            if (dictionary == null)
            {
                errors.AppendLine(StringTable.StringPool.GetString(812517));
                return false;
            }
            if (!dictionary.ContainsKey(StringTable.StringPool.GetString(726650)))
            {
                errors.AppendLine(StringTable.StringPool.GetString(812596));
                return false;
            }
            if (!dictionary.ContainsKey(StringTable.StringPool.GetString(726669)))
            {
                errors.AppendLine(StringTable.StringPool.GetString(812736));
                return false;
            }
            if (!dictionary.ContainsKey(StringTable.StringPool.GetString(726690)))
            {
                errors.AppendLine(StringTable.StringPool.GetString(812878));
                return false;
            }
            // The current hour, padded to two digits (7 becomes "07"), fills the query. revision
            // is then overwritten by LoadExportTable's out value, which is 0 when no row is found.
            int revision = DateTime.Now.Hour;
            Dictionary<McdBaseDicoKeyEnum, McdItemDescriptor> descriptors;
            DataTable dataTable = McdClientStatic.LoadExportTable(string.Format(StringTable.StringPool.GetString(729182), revision.ToString().PadLeft(2, '0')), dictionary, out descriptors, out revision);
            // The option is multiplied by 1000, so 30 becomes 30000. A zero or negative result
            // leaves the static default unchanged. Since the default is static, a new value also
            // applies to later connectors.
            int num1 = MercatorApi.Api.ValSafeInt(dictionary[StringTable.StringPool.GetString(726650)]) * 1000;
            if (num1 > 0)
                McdConnector.ReceiveTimeoutDefault = num1;
            // The using block disposes the connector on every return, including a failed connect.
            using (McdConnector mcdConnector = new McdConnector())
            {
                if (!mcdConnector.ConnectToServer(dictionary[StringTable.StringPool.GetString(726669)], dictionary[StringTable.StringPool.GetString(726690)]))
                {
                    // The message is picked for Globals.Langue and formatted with the configured
                    // server value.
                    errors.AppendFormat(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(813020), StringTable.StringPool.GetString(813085), StringTable.StringPool.GetString(813160)), dictionary[StringTable.StringPool.GetString(726669)]);
                    return false;
                }
                return isExport ? McdClientStatic.TransferViaConnector(mcdConnector, descriptors, dictionary, errors) : McdClientStatic.RunImport(mcdConnector, descriptors, dictionary, errors);
            }
        }

        /// <summary>
        /// Passes a null worker, so ExportMcdItems runs without a background worker.
        /// </summary>
        internal static bool TransferViaConnector(McdConnector connector, Dictionary<McdBaseDicoKeyEnum, McdItemDescriptor> descriptors, Dictionary<string, string> options, StringBuilder errors)
        {
            return McdClientStatic.ExportMcdItems(connector, descriptors, options, errors, (ExclusiveBackgroundWorker)null);
        }

        /// <summary>
        /// The transfer direction is sent as 2 for export and 1 for import. When hosted in VFP, the
        /// table comes back through the tunnel as XML. Otherwise Zselect is used, and a null result
        /// becomes null.
        /// </summary>
        private static DataTable GetTransferTable(bool isExport, MercatorSqlConnection connection)
        {
            if (Globals.HostedInVfpFlag)
            {
                string str = string.Format(StringTable.StringPool.GetString(813233), (isExport ? 2 : 1));
                Globals.TunnelInstance.DoCmd(str, true);
                return Globals.TunnelInstance.DataTableFromXml(StringTable.StringPool.GetString(813673));
            }
            DataSet dataSet = MercatorApi.Api.Zselect(connection, string.Format(StringTable.StringPool.GetString(813694), (isExport ? 2 : 1)));
            return dataSet == null ? (DataTable)null : dataSet.Tables[0];
        }
    }
}
