/*
 * Builds a two-table dataset for the encashments summary report and either returns it with its
 * report parameters or runs the report on it. Dates, drawer and depots come from the options where
 * they are set; otherwise the user is prompted, and cancelling any prompt ends the call with null.
 * The SQL text and its parameter list grow side by side, so each appended filter fragment adds
 * exactly the parameters it references. After the select, the two tables are renamed and a
 * parameter dictionary is built, including 26 per-seller entries read from the second table.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace RennoRio.Forms.Gescom.GescomProcedures
{
    public static partial class Procedures
    {
        /// <summary>
        /// Returns the dataset and report parameters when onlyTest is true, otherwise prints or
        /// previews the report and returns null; every abort path also returns null.
        /// </summary>
        internal static RennoRio.Reporting.FilledDataSetFromFormRet BuildEncashmentsSummaryReport(bool onlyTest, EncashmentsSummaryRet options)
        {
            // Checked before any prompt or query, so a true flag under this pooled key on the
            // current user ends the call without touching the database.
            if (Convert.ToBoolean(Globals.CurrentUser[StringTable.StringPool.GetString(620882)]))
                return null;

            // MinValue sentinels mean "not supplied"; they also stay in place when options is
            // null.
            DateTime dateFrom = DateTime.MinValue;
            DateTime dateTo = DateTime.MinValue;
            int drawer = int.MinValue;
            if (options != null)
            {
                dateFrom = options.Date1;
                dateTo = options.Date2;
                drawer = options.Tiroir;
            }

            // If either date is missing, both are replaced. For example, Date1 set and Date2 at
            // MinValue opens the dialog with today as both defaults, and the answer overwrites
            // Date1 too.
            if (dateFrom == DateTime.MinValue || dateTo == DateTime.MinValue)
            {
                DateTime[] dates = Dialogs.AskDates(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(620897), StringTable.StringPool.GetString(620978), StringTable.StringPool.GetString(621073)), DateTime.Today, DateTime.Today);
                if (dates == null)
                    return null;

                dateFrom = dates[0];
                dateTo = dates[1];
            }

            // Only the int.MinValue sentinel triggers the prompt. A -1 from AskTir means cancel,
            // but a -1 in options.Tiroir is used as the drawer.
            if (drawer == int.MinValue)
            {
                drawer = Dialogs.AskTir();
                if (drawer == -1)
                    return null;
            }

            System.Text.StringBuilder sql = new System.Text.StringBuilder();
            List<MercatorApi.MercatorSqlParam> sqlParams = new List<MercatorApi.MercatorSqlParam>();

            sql.AppendLine(StringTable.StringPool.GetString(607102));

            sql.Append(StringTable.StringPool.GetString(623790));
            // Runs for indexes 0 through 25 inclusive, which is 26 fragments, matching the 26
            // seller parameters built after the select.
            for (int index = 0; index <= 25; index++)
            {
                sql.AppendFormat(StringTable.StringPool.GetString(624070), index);
            }

            sql.Append(StringTable.StringPool.GetString(624234));

            sql.Append(StringTable.StringPool.GetString(624368));

            // Equal dates use a fragment bound to the from-date parameter alone; for example, a
            // single-day range adds one parameter instead of two.
            if (dateFrom != dateTo)
            {
                sql.Append(StringTable.StringPool.GetString(622316));
                sqlParams.Add(new MercatorApi.MercatorSqlParam(StringTable.StringPool.GetString(563360), dateFrom));
                sqlParams.Add(new MercatorApi.MercatorSqlParam(StringTable.StringPool.GetString(563375), dateTo));
            }
            else
            {
                sql.Append(StringTable.StringPool.GetString(622437));
                sqlParams.Add(new MercatorApi.MercatorSqlParam(StringTable.StringPool.GetString(563360), dateFrom));
            }
            sql.Append(StringTable.StringPool.GetString(622498));
            sqlParams.Add(new MercatorApi.MercatorSqlParam(StringTable.StringPool.GetString(245678), drawer));

            string depotFrom = "";
            string depotFromLib = "";
            string depotTo = "";
            string depotToLib = "";
            // The depot filter is only added when more than one depot exists. Otherwise all four
            // depot strings stay empty, yet they are still passed as report parameters.
            if (Globals.MagaCount > 1)
            {
                // A null Id_depot1 sends the user to the depot dialog even if Id_depot2 is set, so
                // Id_depot2 is then ignored.
                if (options == null || options.Id_depot1 == null)
                {
                    RennoRio._Dialogs.DialogAskComboRet[] depots = Dialogs.AskDepots(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(608065), StringTable.StringPool.GetString(608108), StringTable.StringPool.GetString(608143)), Globals.DepotDefCustom, Globals.DepotDefCustom, false);
                    if (depots == null)
                        return null;

                    if (depots[0].Id == depots[1].Id)
                    {
                        depotFrom = depots[0].Id;
                        depotTo = depots[0].Id;
                        depotFromLib = depots[0].Lib;
                        depotToLib = depots[0].Lib;
                    }
                    else
                    {
                        depotFrom = depots[0].Id;
                        depotTo = depots[1].Id;
                        depotFromLib = depots[0].Lib;
                        depotToLib = depots[1].Lib;
                    }
                }
                else
                {
                    // Labels are looked up for the given IDs, and a missing second ID makes the
                    // range a single depot with the first depot's label.
                    depotFrom = options.Id_depot1;
                    depotFromLib = MercatorController.xFunctions.xDepot(options.Id_depot1);
                    if (options.Id_depot2 != null)
                    {
                        depotTo = options.Id_depot2;
                        depotToLib = MercatorController.xFunctions.xDepot(options.Id_depot2);
                    }
                    else
                    {
                        depotTo = depotFrom;
                        depotToLib = depotFromLib;
                    }
                }

                // A single depot binds one Char parameter and a range binds two separately named
                // ones, so the fragment and its parameters must change together.
                if (depotFrom == depotTo)
                {
                    sql.Append(StringTable.StringPool.GetString(622580));
                    sqlParams.Add(new MercatorApi.MercatorSqlParam(StringTable.StringPool.GetString(171083), depotFrom, SqlDbType.Char));
                }
                else
                {
                    sql.Append(StringTable.StringPool.GetString(624479));
                    sqlParams.Add(new MercatorApi.MercatorSqlParam(StringTable.StringPool.GetString(624617), depotFrom, SqlDbType.Char));
                    sqlParams.Add(new MercatorApi.MercatorSqlParam(StringTable.StringPool.GetString(624634), depotTo, SqlDbType.Char));
                }
            }

            sql.Append(StringTable.StringPool.GetString(624651));
            sql.Append(StringTable.StringPool.GetString(624841));
            sql.AppendLine();
            sql.AppendLine();
            // The closing formatted fragment receives Globals.Langue and a language-dependent text
            // as its two format arguments.
            sql.AppendFormat(StringTable.StringPool.GetString(624938), Globals.Langue, _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(621680), StringTable.StringPool.GetString(621697), StringTable.StringPool.GetString(621716)));
            DataSet data = null;
            // A null Connection aborts before the wait window is shown, so this exit needs no
            // WaitClear.
            using (MercatorApi.MercatorSqlConnection conn = new MercatorApi.MercatorSqlConnection(Globals.RepDataValue, true))
            {
                if (conn.Connection == null)
                    return null;

                // The pooled tail is appended after the builder's content, so any customizer
                // rewrite below sees the complete query text.
                string query = sql.ToString() + StringTable.StringPool.GetString(625142);

                if (Globals.MainInstance.Customizer != null && Globals.MainInstance.Customizer is RennoRio.ICustomizers.IStringUpdater)
                {
                    query = ((RennoRio.ICustomizers.IStringUpdater)Globals.MainInstance.Customizer).StringUpdate(query);
                }

                // The wait window stays up until one of the two WaitClear calls below.
                RennoRio.Wait.WaitStatic.WaitWindow(MercatorApi.Api.Iif_langue(Globals.Langue, 4));
                data = MercatorApi.Api.Zselect(conn, query, sqlParams);
                // This second pooled command runs on the same connection after the select, whether
                // or not the select returned data.
                using (System.Data.SqlClient.SqlCommand command = new System.Data.SqlClient.SqlCommand(StringTable.StringPool.GetString(609099)))
                {
                    MercatorApi.Api.SqlExec(conn, command);
                }
            }

            if (data == null)
            {
                RennoRio.Wait.WaitStatic.WaitClear();
                return null;
            }

            // Trimming and filling happen before the renames; the batch must return at least two
            // tables, or the indexing below throws.
            MercatorApi.Api.TrimEndDataSet(data);
            RennoRio.Reporting.ReportingStatic.FillDataset(data);

            data.Tables[0].TableName = StringTable.StringPool.GetString(609192);
            data.Tables[1].TableName = StringTable.StringPool.GetString(142669);

            RennoRio.Wait.WaitStatic.WaitClear();

            Dictionary<string, object> parameters = new Dictionary<string, object>();
            parameters.Add(StringTable.StringPool.GetString(625209), dateFrom);
            parameters.Add(StringTable.StringPool.GetString(625256), dateTo);
            // For each seller 0 through 25, the first matching row in table 1 supplies the value,
            // and a missing seller gets "" so every key always exists. For example, with no row
            // for seller 3, the key ending in "3" maps to "".
            for (int seller = 0; seller <= 25; seller++)
            {
                DataRow[] dra = data.Tables[1].Select(StringTable.StringPool.GetString(23590) + seller.ToString());
                if (dra.Length > 0)
                    parameters.Add(StringTable.StringPool.GetString(625303) + seller.ToString(), dra[0][StringTable.StringPool.GetString(23616)]);
                else
                    parameters.Add(StringTable.StringPool.GetString(625303) + seller.ToString(), "");
            }

            parameters.Add(StringTable.StringPool.GetString(625356), depotFrom);
            parameters.Add(StringTable.StringPool.GetString(625395), depotFromLib);
            parameters.Add(StringTable.StringPool.GetString(625438), depotTo);
            parameters.Add(StringTable.StringPool.GetString(625477), depotToLib);
            // The title joins two language-dependent texts with a pooled separator, and the same
            // value is reused as the report name when the report is run.
            parameters.Add(StringTable.StringPool.GetString(625520), _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(623256), StringTable.StringPool.GetString(623303), StringTable.StringPool.GetString(623358))
                                                            + StringTable.StringPool.GetString(9625) + _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(625571), StringTable.StringPool.GetString(625586), StringTable.StringPool.GetString(625611)));
            parameters.Add(StringTable.StringPool.GetString(623647), drawer);

            // Test callers get the dataset and parameters before the empty-data check and before
            // any report file is checked or installed.
            if (onlyTest)
            {
                return new RennoRio.Reporting.FilledDataSetFromFormRet(data, null, parameters);
            }

            // In normal mode, an empty first table shows a stop message instead of producing a
            // blank report.
            if (data.Tables[0].Rows.Count == 0)
            {
                Dialogs.Stop(MercatorApi.Api.Iif_langue(Globals.Langue, 7));
                return null;
            }

            string reportFile;
            // One configured value selects a pooled report path as written; any other value
            // selects a path under MainDirectory.
            if (Globals.ParamsMap[StringTable.StringPool.GetString(610243)] == StringTable.StringPool.GetString(139437))
                reportFile = StringTable.StringPool.GetString(625628);
            else
                reportFile = Globals.MainDirectory + StringTable.StringPool.GetString(625693);

            // A missing report file triggers an install attempt using the pooled file name, and a
            // failed install aborts the call.
            if (!MercatorApi.Api.FileExists(reportFile))
            {
                if (!RennoRio.Reporting.ReportingStatic.MainReportingInstance.InstallReadWriteReport(StringTable.StringPool.GetString(625693)))
                    return null;
            }

            List<RennoRio.Reporting.OutputDescriptor> outputDescriptors;

            // Caller-supplied outputs are used as given; the default list previews first and then
            // prints.
            if (options != null && options.ListOutputDescriptors != null)
                outputDescriptors = options.ListOutputDescriptors;
            else
            {
                outputDescriptors = new List<RennoRio.Reporting.OutputDescriptor>();
                outputDescriptors.Add(new RennoRio.Reporting.OutputDescriptorPreview());
                outputDescriptors.Add(new RennoRio.Reporting.OutputDescriptorPrint());
            }

            // The report is run with the same dictionary that onlyTest callers receive, and null
            // is returned after it runs.
            RennoRio.Reporting.ReportingStatic.Reporting.RunReport(parameters[StringTable.StringPool.GetString(625520)].ToString(), reportFile, data, outputDescriptors, parameters);
            return null;
        }
    }
}
