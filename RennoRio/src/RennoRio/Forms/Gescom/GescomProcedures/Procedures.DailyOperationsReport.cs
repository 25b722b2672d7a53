/*
 * Builds a daily sales or purchases operations report. It asks the user for a date range and,
 * depending on a setting, for a depot or a user filter. It then assembles a SQL batch from
 * string-pool fragments and typed parameters, runs it on one connection and reshapes the returned
 * tables. Finally it either hands the data set and header fields back to the caller or opens the
 * report for preview and print. The order matters: every dialog runs before the connection opens,
 * and the second query copies text from the SQL built so far, so it is appended last. A second
 * method runs a deleted-documents report unless a flag on the current user is set.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Windows.Forms;
using MercatorApi;
using MercatorTunnel;
using RennoRio.Reporting;
using RennoRio.Sig;
using RennoRio.Wait;
using RennoRio.ICustomizers;
using RennoRio._Dialogs;

namespace RennoRio.Forms.Gescom.GescomProcedures
{
    public static partial class Procedures
    {

        /// <summary>
        /// Returns null when a dialog is cancelled, the connection is null, the query yields no
        /// data set, the table is empty or the report cannot be installed. With retGlobalDataSet
        /// true it returns the data set and fields without the empty check or the report. Otherwise
        /// it returns null after RunReport.
        /// </summary>
        internal static FilledDataSetFromFormRet PrepareDailyOperationsReport(DailyOperationsTypeVA typeVA, bool stock, bool retGlobalDataSet)
        {
            DateTime[] Dates;
            // Both dates default to today; a null result means the dialog was cancelled. Dates[0]
            // is the start and Dates[1] the end.
            Dates = Dialogs.AskDates(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(606935), StringTable.StringPool.GetString(606990), StringTable.StringPool.GetString(607047)), DateTime.Today, DateTime.Today);
            if (Dates == null)
                return null;

            SigBase Sig;
            // Sales selects the CLI module; every other value selects FOU. The choice feeds the
            // second query's format arguments and the name of table 1.
            Sig = _SigsStatic.SigByModule((typeVA == DailyOperationsTypeVA.Sales) ? _SigEnum.CLI : _SigEnum.FOU);

            StringBuilder Sql;
            Sql = new StringBuilder();

            List<MercatorApi.MercatorSqlParam> SqlParams;
            SqlParams = new List<MercatorApi.MercatorSqlParam>();

            // Most fragments below are format strings whose {0} receives the lower-cased type
            // name, so Sales gives "sales".
            Sql.AppendLine(StringTable.StringPool.GetString(607102));

            StringBuilder _SbAddSql_17;
            _SbAddSql_17 = Sql.AppendFormat(StringTable.StringPool.GetString(607199), typeVA.ToString().ToLower());
            // The same setting later chooses between the depot filter and the user filter; this
            // extra fragment is added only when it is empty.
            if (Globals.ParamsMap[StringTable.StringPool.GetString(607579)] == "")
                Sql.AppendFormat(StringTable.StringPool.GetString(607600), typeVA.ToString().ToLower());

            // The query text and parameter count depend on the range. With start and end both
            // today, one fragment and a single date parameter are added; with different dates, two
            // parameters are added.
            if (Dates[0] != Dates[1])
            {
                StringBuilder _SbAddSql_19;
                _SbAddSql_19 = Sql.AppendFormat(StringTable.StringPool.GetString(607766), typeVA.ToString().ToLower());
                SqlParams.Add(new MercatorSqlParam(StringTable.StringPool.GetString(563360), Dates[0]));
                SqlParams.Add(new MercatorSqlParam(StringTable.StringPool.GetString(563375), Dates[1]));
            }
            else
            {
                StringBuilder _SbAddSql_22;
                _SbAddSql_22 = Sql.AppendFormat(StringTable.StringPool.GetString(607891), typeVA.ToString().ToLower());
                SqlParams.Add(new MercatorSqlParam(StringTable.StringPool.GetString(563360), Dates[0]));
            }

            // The stock flag picks one of two fragments here. It also picks the trailing fragment
            // and is stored in the report fields.
            if (stock)
            {
                StringBuilder _SbAddSql_25;
                _SbAddSql_25 = Sql.AppendFormat(StringTable.StringPool.GetString(607954), typeVA.ToString().ToLower());
            }
            else
            {
                StringBuilder _SbAddSql_27;
                _SbAddSql_27 = Sql.AppendFormat(StringTable.StringPool.GetString(608003), typeVA.ToString().ToLower());
            }

            // These stay empty when no filter is chosen, so the report always receives all four
            // keys.
            String DepotId = "";
            String DepotLib = "";
            String DepeurId = "";
            String DepeurLib = "";

            // Dépôt concernés par les opérations
            if (Globals.ParamsMap[StringTable.StringPool.GetString(607579)] == StringTable.StringPool.GetString(608054))
            {
                DialogAskComboRet Depot;
                // Cancelling this dialog aborts the whole report. An empty Id means no depot
                // restriction, so no fragment and no parameter are added.
                Depot = Dialogs.AskDepot(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(608065), StringTable.StringPool.GetString(608108), StringTable.StringPool.GetString(608143)), Globals.DepotDefCustom, true);
                if (Depot == null)
                    return null;
                if (Depot.Id != "")
                {
                    StringBuilder _SbAddSql_28;
                    _SbAddSql_28 = Sql.AppendFormat(StringTable.StringPool.GetString(608178), typeVA.ToString().ToLower());
                    SqlParams.Add(new MercatorSqlParam(StringTable.StringPool.GetString(171083), Depot.Id, SqlDbType.Char));
                    DepotId = Depot.Id;
                    DepotLib = Depot.Lib;
                }
            }
            else if (Globals.ParamsMap[StringTable.StringPool.GetString(607579)] == StringTable.StringPool.GetString(608249))
            {
                DialogAskComboRet Depeur;
                // This follows the depot branch: cancel aborts the report, and an empty Id adds
                // nothing.
                Depeur = Dialogs.AskUser(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(608258), StringTable.StringPool.GetString(608291), StringTable.StringPool.GetString(608336)), true);
                if (Depeur == null)
                    return null;
                if (Depeur.Id != "")
                {
                    StringBuilder _SbAddSql_29;
                    _SbAddSql_29 = Sql.AppendFormat(StringTable.StringPool.GetString(608383), typeVA.ToString().ToLower());
                    SqlParams.Add(new MercatorSqlParam(StringTable.StringPool.GetString(117803), Depeur.Id, SqlDbType.Char));
                    DepeurId = Depeur.Id;
                    DepeurLib = Depeur.Lib;
                }
            }

            // The key is a fixed prefix plus the type name in its original case, for example
            // "Sales". When that setting has a value, the value is appended after a fixed
            // fragment; otherwise a default fragment is formatted in.
            if (Globals.ParamsMap[StringTable.StringPool.GetString(608450) + typeVA.ToString()] != "")
            {
                StringBuilder _SbAddSql_31;
                _SbAddSql_31 = Sql.Append(StringTable.StringPool.GetString(608469) + Globals.ParamsMap[StringTable.StringPool.GetString(608450) + typeVA.ToString()]);
            }
            else
            {
                StringBuilder _SbAddSql_33;
                _SbAddSql_33 = Sql.AppendFormat(StringTable.StringPool.GetString(608490), typeVA.ToString().ToLower());
            }
            Sql.AppendLine();

            Sql.AppendLine();

            StringBuilder _SbAddSql_34;
            // The fourth argument is text taken by StrExtract from the SQL built so far between
            // two markers, with a type-specific string removed. That is why this line must follow
            // all the filter fragments above.
            _SbAddSql_34 = Sql.AppendFormat(StringTable.StringPool.GetString(608605), Sig.Module, Sig.Letter1.ToLower(), Sig.Module.ToString().ToLower(), MercatorApi.Api.StrExtract(Sql.ToString(), StringTable.StringPool.GetString(608722), StringTable.StringPool.GetString(608469)).Replace(string.Format(StringTable.StringPool.GetString(608733), typeVA.ToString().ToLower()), ""));

            DataSet DataSet;
            DataSet = null;
            // A null Connection returns before the wait window opens, so nothing needs clearing on
            // that path.
            using (MercatorApi.MercatorSqlConnection Conn = new MercatorApi.MercatorSqlConnection(Globals.RepDataValue, true))
            {
                if (Conn.Connection == null)
                    return null;
                string Sql2;
                // The trailing fragment is formatted with the enum name as written, not
                // lower-cased, plus a string chosen by the stock flag.
                Sql2 = Sql + string.Format(StringTable.StringPool.GetString(609019), typeVA, (stock) ? StringTable.StringPool.GetString(609096) : StringTable.StringPool.GetString(10197));

                // A customizer that implements IStringUpdater may rewrite the complete SQL text
                // before it runs.
                Sql2 = (Globals.MainInstance.Customizer != null && Globals.MainInstance.Customizer is IStringUpdater) ? ((IStringUpdater)Globals.MainInstance.Customizer).StringUpdate(Sql2) : Sql2;

                // From here on, each normal exit clears the wait window, at the null data set
                // check and after the tables are reshaped.
                WaitStatic.WaitWindow(MercatorApi.Api.Iif_langue(Globals.Langue, 4));
                DataSet = MercatorApi.Api.Zselect(Conn, Sql2, SqlParams);

                // This command runs on the same connection after the select, whether or not data
                // came back, and its result is not checked.
                using (SqlCommand DropCommand = new SqlCommand(StringTable.StringPool.GetString(609099)))
                {
                    bool ret = MercatorApi.Api.SqlExec(Conn, DropCommand);
                }
            }

            if (DataSet == null)
            {

                WaitStatic.WaitClear();
                return null;
            }
            // The renaming below expects at least two tables: table 0 gets a prefix plus the type
            // name, and table 1 gets the module name.
            MercatorApi.Api.TrimEndDataSet(DataSet);

            ReportingStatic.FillDataset(DataSet);

            DataSet.Tables[0].TableName = StringTable.StringPool.GetString(609192) + typeVA.ToString();
            DataSet.Tables[1].TableName = Sig.Module.ToString();

            // DataColumnCollection.Remove throws when the column is absent, so each removal is
            // guarded by Contains.
            if (DataSet.Tables[0].Columns.Contains(StringTable.StringPool.GetString(138305)))
                DataSet.Tables[0].Columns.Remove(StringTable.StringPool.GetString(138305));
            if (DataSet.Tables[0].Columns.Contains(StringTable.StringPool.GetString(609201)))
                DataSet.Tables[0].Columns.Remove(StringTable.StringPool.GetString(609201));

            WaitStatic.WaitClear();

            // Fields carries the header values into the report. For a single-day run, both date
            // entries hold the same value.
            Dictionary<string, object> Fields = new Dictionary<string, object>();
            Fields.Add(StringTable.StringPool.GetString(609236), Dates[0]);
            Fields.Add(StringTable.StringPool.GetString(609277), Dates[1]);
            Fields.Add(StringTable.StringPool.GetString(609318), typeVA.ToString());
            Fields.Add(StringTable.StringPool.GetString(609361), stock);
            // The title is a shared first part, a separator and a second part. MFACT and MFD
            // choose the second part from all four type and stock combinations; other applications
            // choose it from the stock flag alone.
            if (Globals.MercatorAppl == MercatorAppl.MFACT || Globals.MercatorAppl == MercatorAppl.MFD)
            {
                if (typeVA == DailyOperationsTypeVA.Sales && stock)
                    Fields.Add(StringTable.StringPool.GetString(609416), _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(609461), StringTable.StringPool.GetString(609494), StringTable.StringPool.GetString(609543)) + StringTable.StringPool.GetString(9625) + _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(609588), StringTable.StringPool.GetString(609619), StringTable.StringPool.GetString(609648)));
                else if (typeVA == DailyOperationsTypeVA.Sales && !stock)
                    Fields.Add(StringTable.StringPool.GetString(609416), _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(609461), StringTable.StringPool.GetString(609494), StringTable.StringPool.GetString(609543)) + StringTable.StringPool.GetString(9625) + _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(609699), StringTable.StringPool.GetString(609718), StringTable.StringPool.GetString(609747)));
                else if (typeVA == DailyOperationsTypeVA.Purchases && stock)
                    Fields.Add(StringTable.StringPool.GetString(609416), _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(609461), StringTable.StringPool.GetString(609494), StringTable.StringPool.GetString(609543)) + StringTable.StringPool.GetString(9625) + _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(609774), StringTable.StringPool.GetString(609813), StringTable.StringPool.GetString(609842)));
                else if (typeVA == DailyOperationsTypeVA.Purchases && !stock)
                    Fields.Add(StringTable.StringPool.GetString(609416), _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(609461), StringTable.StringPool.GetString(609494), StringTable.StringPool.GetString(609543)) + StringTable.StringPool.GetString(9625) + _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(609893), StringTable.StringPool.GetString(609920), StringTable.StringPool.GetString(609949)));
            }
            else
            {
                if (stock)
                    Fields.Add(StringTable.StringPool.GetString(609416), _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(609461), StringTable.StringPool.GetString(609494), StringTable.StringPool.GetString(609543)) + StringTable.StringPool.GetString(9625) + _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(609972), StringTable.StringPool.GetString(609991), StringTable.StringPool.GetString(610002)));
                else
                    Fields.Add(StringTable.StringPool.GetString(609416), _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(609461), StringTable.StringPool.GetString(609494), StringTable.StringPool.GetString(609543)) + StringTable.StringPool.GetString(9625) + _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(575943), StringTable.StringPool.GetString(610039), StringTable.StringPool.GetString(610050)));
            }
            Fields.Add(StringTable.StringPool.GetString(610059), DepotId);
            Fields.Add(StringTable.StringPool.GetString(610104), DepotLib);
            Fields.Add(StringTable.StringPool.GetString(610153), DepeurId);
            Fields.Add(StringTable.StringPool.GetString(610196), DepeurLib);

            // This return comes before the empty check, so callers may receive a table with no
            // rows.
            if (retGlobalDataSet)
                return new FilledDataSetFromFormRet(DataSet, null, Fields);

            // An empty first table shows a stop message instead of an empty report.
            if (DataSet.Tables[0].Rows.Count == 0)
            {
                Dialogs.Stop(MercatorApi.Api.Iif_langue(Globals.Langue, 7));
                return null;
            }

            string ReportingFileName;

            // One value of this setting uses the formatted name as it stands; any other value
            // prefixes MainDirectory.
            if (Globals.ParamsMap[StringTable.StringPool.GetString(610243)] == StringTable.StringPool.GetString(139437))
                ReportingFileName = string.Format(StringTable.StringPool.GetString(610262), typeVA);
            else
                ReportingFileName = Globals.MainDirectory + string.Format(StringTable.StringPool.GetString(610327), typeVA);

            // A missing file is installed from the unprefixed formatted name; a failed install
            // ends the method with null.
            if (!MercatorApi.Api.FileExists(ReportingFileName))
                if (!ReportingStatic.MainReportingInstance.InstallReadWriteReport(string.Format(StringTable.StringPool.GetString(610327), typeVA)))
                    return null;

            // The report is offered both as a preview and for printing.
            var outputDescList = new List<OutputDescriptor>
            {
                new OutputDescriptorPreview(),
                new OutputDescriptorPrint()
            };

            bool Ret;
            // The report title is read back from Fields under the same key used when the title was
            // built.
            Ret = ReportingStatic.Reporting.RunReport(Fields[StringTable.StringPool.GetString(609416)].ToString(), ReportingFileName, DataSet, outputDescList, Fields);

            return null;
        }

        public static void DeletedDocuments(DeletedDocumentsTypeVA typeVA)
        {
            // Convert.ToBoolean on a null object gives false, so the report runs in that case; it
            // is skipped only when the value converts to true.
            if (Convert.ToBoolean(Globals.CurrentUser[StringTable.StringPool.GetString(610374)]))
                return;

            RunDeletedDocumentsReport(typeVA, false);
        }
    }
}
