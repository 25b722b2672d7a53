/*
 * Builds the detailed encashment report and provides the checks the encashment procedures rely on.
 * A cash-register lock is taken inside a short transaction on a given connection. The connection
 * is then tagged with the register id and given a dispose handler, which runs the matching cleanup
 * SQL and clears the billing cache. Row validation compares each row's stored hash with one
 * recomputed for the chosen VAT type. The report builder gathers dates, drawer and one optional
 * filter from a supplied request or from dialogs, runs the assembled query on its own connection,
 * and then either returns the filled data with its report variables or runs the report.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;


using MercatorApi;
using MercatorController;
using RennoRio.Engine.Gescom;
using RennoRio;
using RennoRio._Dialogs;
using RennoRio.Forms.Gescom;
using RennoRio.ICustomizers;
using RennoRio.Reporting;
using RennoRio.Wait;
using System.Linq;

namespace RennoRio.Forms.Gescom.GescomProcedures
{
    public static partial class Procedures
    {
        /// <summary>
        /// Runs a pooled query inside a transaction with the current session id and the register
        /// id, then negates the flag read from the first returned row. Once a row has been read,
        /// the connection is tagged and the dispose handler is attached whether or not the lock was
        /// granted, so cleanup still runs when the connection is disposed.
        /// </summary>
        private static Boolean AcquireSessionLock(MercatorSqlConnection SqlConnection, String id_caisse)
        {
            Boolean ret;
            String sqlstr = StringTable.StringPool.GetString(618933);
            using (SqlTransaction t = SqlConnection.Connection.BeginTransaction())
            {
                SqlCommand mcom = new SqlCommand(sqlstr, SqlConnection.Connection, t);
                try
                {
                    DataSet ds = Api.Zselect(SqlConnection.Connection, mcom, new MercatorSqlParam(StringTable.StringPool.GetString(26502), Globals.SpIdValue), new MercatorSqlParam(StringTable.StringPool.GetString(619401), id_caisse, SqlDbType.Char) );
                    // A null data set means the query failed. The method rolls back and returns
                    // false before tagging the connection, so no dispose handler is attached in
                    // this case.
                    if (ds == null)
                    {
                        Api.SafeRollback(t);
                        return false;
                    }
                    // The lock counts as acquired only when the flag column is false. For example,
                    // a stored 1 converts to true, so ret becomes false and the stop message is
                    // shown.
                    ret = !Convert.ToBoolean(ds.Tables[0].Rows[0][StringTable.StringPool.GetString(619426)]);
                    Api.SafeCommit(t);
                }
                finally
                {
                    mcom?.Dispose();
                }
            }

            // The register id stored here is what lets OnSessionDisposing add its
            // register-specific statement.
            SqlConnection.TagString = id_caisse;
            SqlConnection.Disposing += new EventHandler(OnSessionDisposing);
            // The message is shown only after the transaction has been committed and the command
            // disposed.
            if (!ret)
                Dialogs.Stop(MercatorApi.Api.Iif_langue(Globals.Langue, IifLangueEnum.SessionLocked));
            return ret;
        }

        /// <summary>
        /// Formats the cleanup statement from the connection's TempIdent and the session id. When
        /// the connection carries a register tag, a second statement built from the session id and
        /// that tag is prepended, so both run as one batch. Nothing runs if the underlying
        /// connection is already gone.
        /// </summary>
        private static void OnSessionDisposing(object sender, EventArgs e)
        {
            MercatorSqlConnection con = (MercatorSqlConnection)sender;
            if (con.Connection == null)
                return;
            String sqlstr = String.Format(StringTable.StringPool.GetString(619451), con.TempIdent, Globals.SpIdValue);
            if (!String.IsNullOrEmpty(con.TagString))
                sqlstr = String.Format(StringTable.StringPool.GetString(620195), Globals.SpIdValue, con.TagString) + sqlstr;
            using (SqlCommand mcom = new SqlCommand(sqlstr, con.Connection))
            {
                // The previous IsWeb value is saved and put back after the call, so the forced
                // value applies only to this execution.
                Boolean is_web = Api.IsWeb;
                Api.IsWeb = true;
                Boolean exec = Api.SqlExec(mcom);
                Api.IsWeb = is_web;
            }
            // The cache is cleared whatever the execution result was.
            BillingEngine.ClearCache();
        }

        /// <summary>
        /// Returns true at once when no grid is being filled. Otherwise the hash column must exist,
        /// or the method stops with a message. Each row whose stored hash differs from
        /// ComputeRowHash(row, typeva) adds a line made from two of its columns. In silent mode the
        /// first mismatch found only turns the result into false.
        /// </summary>
        private static Boolean ValidateVatRows(Boolean to_fill_grid, DataTable dt, Engine.Gescom.Billing.TypeVAEnum typeva, Boolean silent)
        {
            if (!to_fill_grid)
                return true;
            if (to_fill_grid)
                if (!dt.Columns.Contains(StringTable.StringPool.GetString(122179)))
                {
                    Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(376245), StringTable.StringPool.GetString(376298), StringTable.StringPool.GetString(376375)) + StringTable.StringPool.GetString(620314));
                    return false;
                }
            StringBuilder msg = new StringBuilder();
            // The mismatch count is kept separately because the message length cannot give it.
            Int32 nb = 0;
            foreach (DataRow dr in dt.Rows)
            {
                if (dr[StringTable.StringPool.GetString(122179)].ToString() != Globals.MainInstance.ComputeRowHash(dr, typeva))
                {
                    msg.AppendFormat(StringTable.StringPool.GetString(620335), dr[StringTable.StringPool.GetString(23601)], dr[StringTable.StringPool.GetString(26560)]);
                    nb++;
                }
            }
            if (msg.Length > 0)
            {
                if (silent)
                    return false;
            }
            if (msg.Length > 0)
            {
                // The header is inserted only once mismatches exist. Up to 10 mismatches go to a
                // stop dialog; for example, 3 bad rows show a dialog, while 12 are opened as a
                // text file instead.
                msg.Insert(0, _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(620356), StringTable.StringPool.GetString(620526), StringTable.StringPool.GetString(620704)));
                if (nb <= 10)
                    Dialogs.Stop(msg.ToString());
                else
                    _Divers.OpenTextAsFile(msg);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Runs the report interactively (onlyTest false) and ignores the returned value.
        /// </summary>
        public static void EncashmentsFull()
        {
            FilledDataSetFromFormRet aTest = BuildEncashmentsFullReport(false);
        }

        public static void EncashmentsFull(EncashmentsFullRet ret)
        {
            FilledDataSetFromFormRet aTest = BuildEncashmentsFullReport(false, ret);
        }

        /// <summary>
        /// A null request makes every value come from dialogs.
        /// </summary>
        internal static FilledDataSetFromFormRet BuildEncashmentsFullReport(Boolean onlyTest)
        {
            return BuildEncashmentsFullReport(onlyTest, null);
        }

        /// <summary>
        /// Returns null when the current user's flag is set, on any dialog cancel, when no
        /// connection opens, when the query fails, when there are no rows, or when the report
        /// cannot be installed. Only test mode returns the filled data set together with its
        /// variables.
        /// </summary>
        internal static FilledDataSetFromFormRet BuildEncashmentsFullReport(Boolean onlyTest, EncashmentsFullRet theRet)
        {
            if (Convert.ToBoolean(Globals.CurrentUser[StringTable.StringPool.GetString(620882)]))
                return null;
            // MinValue acts as the "not supplied" marker and triggers the matching prompt.
            DateTime date1 = DateTime.MinValue;
            DateTime date2 = DateTime.MinValue;
            Int32 tiroir = Int32.MinValue;

            if (theRet != null)
            {
                date1 = theRet.Date1;
                date2 = theRet.Date2;
                tiroir = theRet.Tiroir;
            }

            // If either date is missing, both are asked for again, defaulting to today. This
            // replaces any single date the request did supply.
            if (date1 == DateTime.MinValue || date2 == DateTime.MinValue)
            {
                DateTime[] date = Dialogs.AskDates(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(620897), StringTable.StringPool.GetString(620978), StringTable.StringPool.GetString(621073)), DateTime.Today, DateTime.Today);
                if (date == null)
                    return null;
                date1 = date[0];
                date2 = date[1];
            }

            // AskTir returns -1 when the user cancels.
            if (tiroir == Int32.MinValue) { 
                tiroir = Dialogs.AskTir();
                if (tiroir == -1)
                    return null; // i.e. cancel
            }
                
            StringBuilder sql = new StringBuilder();
            List<MercatorSqlParam> param = new List<MercatorSqlParam>();
            sql.AppendLine(StringTable.StringPool.GetString(607102));
            // The language-dependent label, the language code, and one of two fragments chosen by
            // application kind (MFACT or MFD versus any other) are formatted into the query
            // header.
            sql.AppendFormat(StringTable.StringPool.GetString(621156), _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(621680), StringTable.StringPool.GetString(621697), StringTable.StringPool.GetString(621716)), Globals.Langue, (Globals.ApplicationKind == MercatorAppl.MFACT || Globals.ApplicationKind == MercatorAppl.MFD ? StringTable.StringPool.GetString(621772) : StringTable.StringPool.GetString(621727)));
            sql.AppendLine(StringTable.StringPool.GetString(621996));
            if (Globals.ApplicationKind == MercatorAppl.MFACT || Globals.ApplicationKind == MercatorAppl.MFD)
                sql.AppendLine(StringTable.StringPool.GetString(622156));
            // Equal dates use the single-date fragment with one parameter; for example, both set
            // to today add only the first date parameter. Differing dates use the range fragment
            // with two parameters.
            if (date1 != date2)
            {
                sql.Append(StringTable.StringPool.GetString(622316));
                param.Add(new MercatorSqlParam(StringTable.StringPool.GetString(563360), date1));
                param.Add(new MercatorSqlParam(StringTable.StringPool.GetString(563375), date2));
            }
            else
            {
                sql.Append(StringTable.StringPool.GetString(622437));
                param.Add(new MercatorSqlParam(StringTable.StringPool.GetString(563360), date1));
            }
            // The drawer filter is always appended, whichever date branch ran.
            sql.Append(StringTable.StringPool.GetString(622498));
            param.Add(new MercatorSqlParam(StringTable.StringPool.GetString(245678), tiroir));
            String depot = "";
            String depotlib = "";
            String id_user = "";
            String userlib = "";
            String pc = "";
            // A parameter setting chooses at most one extra filter, by depot, by user or by PC.
            // Any other setting adds none of them, and the related report variables stay empty.
            if (Globals.ParamsMap[StringTable.StringPool.GetString(622559)] == StringTable.StringPool.GetString(608054))
            {
                // A supplied depot id skips the dialog, and its label is looked up through xDepot.
                if (theRet != null && theRet.Id_depot != null)
                {
                    depot = theRet.Id_depot;
                    depotlib = MercatorController.xFunctions.xDepot(theRet.Id_depot);
                }
                else
                {
                    DialogAskComboRet ret = Dialogs.AskDepot(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(608065), StringTable.StringPool.GetString(608108), StringTable.StringPool.GetString(608143)), Globals.DepotDefCustom, true);
                    if (ret == null)
                        return null;
                    // A null dialog result cancels the whole report, while an empty id keeps the
                    // depot empty so no depot clause is added.
                    if (ret.Id != "")
                    {
                        depot = ret.Id;
                        depotlib = ret.Lib;
                    }
                }
                if (!String.IsNullOrEmpty(depot))
                {
                    sql.Append(StringTable.StringPool.GetString(622580)); 
                    param.Add(new MercatorSqlParam(StringTable.StringPool.GetString(171083), depot, SqlDbType.Char));
                }
            }
            else if (Globals.ParamsMap[StringTable.StringPool.GetString(622559)] == StringTable.StringPool.GetString(608249))
            {
                if (theRet != null && theRet.Id_user != null)
                {
                    id_user = theRet.Id_user;
                    userlib = MercatorController.xFunctions.xUser(theRet.Id_user);
                }
                else
                {
                    DialogAskComboRet ret = Dialogs.AskUser(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(608258), StringTable.StringPool.GetString(608291), StringTable.StringPool.GetString(608336)), true);
                    if (ret == null)
                        return null;
                    if (ret.Id != "")
                    {
                        id_user = ret.Id;
                        userlib = ret.Lib;
                    }
                }
                if (!String.IsNullOrEmpty(id_user))
                {
                    sql.Append(StringTable.StringPool.GetString(622649));
                    param.Add(new MercatorSqlParam(StringTable.StringPool.GetString(117803), id_user, SqlDbType.Char));
                }
            }
            else if (Globals.ParamsMap[StringTable.StringPool.GetString(622559)] == StringTable.StringPool.GetString(622714))
            {
                // For the PC filter only the id is kept; there is no label lookup.
                if (theRet != null && theRet.Pc != null)
                {
                    pc = theRet.Pc;
                }
                else
                {
                    DialogAskComboRet ret = Dialogs.AskPc(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(622719), StringTable.StringPool.GetString(622760), StringTable.StringPool.GetString(622791)), System.Environment.MachineName, true);
                    if (ret == null)
                        return null;
                    if (ret.Id != "")
                        pc = ret.Id;
                }
                if (!String.IsNullOrEmpty(pc))
                {
                    sql.Append(StringTable.StringPool.GetString(622820));
                    param.Add(new MercatorSqlParam(StringTable.StringPool.GetString(622875), pc, SqlDbType.Char));
                }
            }
            // The closing fragment follows whichever optional filters were added.
            sql.Append(StringTable.StringPool.GetString(622882));

            DataSet ds = null;
            // The report uses its own connection, which is disposed when this block ends.
            using (MercatorSqlConnection SqlConnection = new MercatorSqlConnection(Globals.RepDataValue, true))
            {
                if (SqlConnection.Connection == null)
                    return null;
                // A customizer implementing IStringUpdater can rewrite the whole SQL text,
                // including the final appended fragment, before it runs.
                String sqlstr = sql.ToString() + StringTable.StringPool.GetString(623068);
                if (Globals.MainInstance.Customizer != null && Globals.MainInstance.Customizer is RennoRio.ICustomizers.IStringUpdater)
                    sqlstr = ((RennoRio.ICustomizers.IStringUpdater)Globals.MainInstance.Customizer).StringUpdate(sqlstr);
                // After this point the wait window has to be cleared on every exit; both the
                // null-result path and the success path do so.
                WaitStatic.WaitWindow(MercatorApi.Api.Iif_langue(Globals.Langue, 4));
                ds = MercatorApi.Api.Zselect(SqlConnection, sqlstr, param);
                // A further pooled statement runs on the same connection after the select and
                // before the connection is disposed.
                SqlCommand com = new System.Data.SqlClient.SqlCommand(StringTable.StringPool.GetString(609099));
                try { 
                    MercatorApi.Api.SqlExec(SqlConnection, com);
                }
                finally
                {
                    com?.Dispose();
                }
            }

            if (ds == null)
            {
                WaitStatic.WaitClear();
                return null;
            }

            // The first table is renamed to the pooled name, and one column is dropped if present,
            // before FillDataset runs.
            MercatorApi.Api.TrimEndDataSet(ds);
            ds.Tables[0].TableName = StringTable.StringPool.GetString(609192);

            if (ds.Tables[0].Columns.Contains(StringTable.StringPool.GetString(138305)))
                ds.Tables[0].Columns.Remove(StringTable.StringPool.GetString(138305));

            RennoRio.Reporting.ReportingStatic.FillDataset(ds);

            WaitStatic.WaitClear();
            // These entries become the report variables. Unused filter ids and labels stay as
            // empty strings, and the drawer value is passed as well.
            Dictionary<String, Object> table = new Dictionary<string, object>();
            table.Add(StringTable.StringPool.GetString(623129), date1);
            table.Add(StringTable.StringPool.GetString(623170), date2);
            // The title joins two language-dependent parts with a pooled separator, and it is
            // later read back as the report title passed to RunReport.
            table.Add(StringTable.StringPool.GetString(623211), _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(623256), StringTable.StringPool.GetString(623303), StringTable.StringPool.GetString(623358)) + StringTable.StringPool.GetString(9625) + _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(623415), StringTable.StringPool.GetString(623424), StringTable.StringPool.GetString(623451)));
            table.Add(StringTable.StringPool.GetString(623468), depot);
            table.Add(StringTable.StringPool.GetString(623505), depotlib);
            table.Add(StringTable.StringPool.GetString(623546), id_user);
            table.Add(StringTable.StringPool.GetString(623581), userlib);
            table.Add(StringTable.StringPool.GetString(623620), pc);
            table.Add(StringTable.StringPool.GetString(623647), tiroir);
            // Test mode returns the data even when it has no rows and never runs the report.
            if (onlyTest)
            {
                return new FilledDataSetFromFormRet(ds, null, table);
            }
            else
            {
                if (ds.Tables[0].Rows.Count == 0)
                {
                    Dialogs.Stop(MercatorApi.Api.Iif_langue(Globals.Langue, 7));
                    return null;
                }

                String reportFilename;
                // A parameter decides whether the report path is used as is or prefixed with
                // MainDirectory. A missing file is installed from the pooled report name, and a
                // failed install aborts.
                if (Globals.ParamsMap[StringTable.StringPool.GetString(610243)] == StringTable.StringPool.GetString(139437))
                    reportFilename = StringTable.StringPool.GetString(623690);
                else
                    reportFilename = Globals.MainDirectory + StringTable.StringPool.GetString(623749);


                if (!MercatorApi.Api.FileExists(reportFilename))
                {
                    if (!RennoRio.Reporting.ReportingStatic.MainReportingInstance.InstallReadWriteReport(StringTable.StringPool.GetString(623749)))
                        return null;
                }

                List<RennoRio.Reporting.OutputDescriptor> outputDescriptors;
                // Caller-supplied outputs are used as given; otherwise the report is previewed and
                // then printed.
                if (theRet != null && theRet.ListOutputDescriptors != null)
                    outputDescriptors = theRet.ListOutputDescriptors;
                else
                {
                    outputDescriptors = new List<RennoRio.Reporting.OutputDescriptor>();
                    outputDescriptors.Add(new RennoRio.Reporting.OutputDescriptorPreview());
                    outputDescriptors.Add(new RennoRio.Reporting.OutputDescriptorPrint());
                }

                bool ok = RennoRio.Reporting.ReportingStatic.Reporting.RunReport(table[StringTable.StringPool.GetString(623211)].ToString(), reportFilename, ds, outputDescriptors, table);

                // The interactive path always returns null, so callers cannot read the report
                // outcome from the return value.
                return null;
            }
        }

        /// <summary>
        /// Summary counterpart of EncashmentsFull. It runs interactively and ignores the returned
        /// value.
        /// </summary>
        public static void EncashmentsSummary()
        {
            FilledDataSetFromFormRet aTest = BuildEncashmentsSummaryReport(false);
        }

        public static void EncashmentsSummary(EncashmentsSummaryRet ret)
        {
            FilledDataSetFromFormRet aTest = BuildEncashmentsSummaryReport(false, ret);
        }

        /// <summary>
        /// A null request makes every value come from dialogs.
        /// </summary>
        internal static FilledDataSetFromFormRet BuildEncashmentsSummaryReport(Boolean onlyTest)
        {
            return BuildEncashmentsSummaryReport(onlyTest, null);
        }
    }
}
