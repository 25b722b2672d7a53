/*
 * Gathers restock settings, builds one SQL batch from them, runs it and opens a GescomRestockForm
 * on the result. The flow goes in order: a user check, a stock field check, an optional choice
 * between two modes, journal selection and type validation, and then the filters and flags. These
 * come from the caller, from the GescomAskRestock dialog, or from cachedAskRestockResult. The
 * header and condition fragments depend on which fields exist and which flags are set. If no flag
 * is set, the rows come from an embedded XML resource instead, with the extra tables appended. The
 * static cachedAskRestockResult links two calls: a call without a connection stores the settings
 * when the option is present, and a later call with a connection reads them and clears them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;

using MercatorApi;
using RennoRio.Forms.Gescom.GescomDialogs;
using RennoRio.ICustomizers;
using RennoRio.Interfaces;
using RennoRio.Sig;
using RennoRio.Wait;
using RennoRio._BaseClasses;

namespace RennoRio.Forms.Gescom
{
    public partial class GescomRestockForm : BaseForm, IPrintableForm, IStandardPrintableForm
    {
        /// <summary>
        /// A null Connection means an interactive run that opens its own connection. A non-null
        /// Connection skips the dialogs, forces answer 1 and reuses the cached parameters.
        /// </summary>
        internal static void RunRestock(SqlConnection Connection, RennoRio.Forms.Gescom.GescomDialogs.GescomAskRestock.GescomAskRestockRet restockParams)
        {
            // Returns silently, before any dialog, when the current user's flag field converts to
            // true.
            if (Convert.ToBoolean(Globals.CurrentUser[StringTable.StringPool.GetString(925086)])) { return; }

            // Used both inside the SQL header text and to round factored quantities after the
            // query.
            int quantityDecimals = Globals.N_DEC_Q;

            // This flag later decides whether dialogs are skipped, where the parameters come from,
            // whether identity replacements and extra lines are added, and how the final tail is
            // formatted.
            bool hasConnection = Connection != null;

            SigStock sigStock = (SigStock)_SigsStatic.SigByModule(_SigEnum.STOCK);

            // The stock signal must expose this field, otherwise the run stops and the passed
            // connection is closed.
            if (!sigStock.FieldList.ContainsKey(StringTable.StringPool.GetString(925103))) { Dialogs.Stop(StringTable.StringPool.GetString(925124)); CloseConnection(Connection); return; }

            bool isProd = false;
            string choiceClause = "";
            // Without this option, isProd stays false and choiceClause stays empty, so the journal
            // always comes from the first parameter key.
            if (Globals.OptionsValue.Contains(StringTable.StringPool.GetString(142787))) {
                int answer;
                if (!hasConnection)
                {
                    // A three-button choice whose texts are picked by language; any answer other
                    // than 1 or 2 is treated as a cancel below.
                    answer = Dialogs.Answer3Buttons(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(925342), StringTable.StringPool.GetString(925447), StringTable.StringPool.GetString(925583)), _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(925739), StringTable.StringPool.GetString(925756), StringTable.StringPool.GetString(925739)), _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(925775), StringTable.StringPool.GetString(925796), StringTable.StringPool.GetString(925775)), Api.Iif_langue(Globals.Langue, 1));

                }
                else
                {
                    answer = 1;
                }

                if (answer == 1)
                {
                    choiceClause = StringTable.StringPool.GetString(925815);
                    isProd = false;
                }
                else if (answer == 2)
                {
                    choiceClause = StringTable.StringPool.GetString(925953);
                    isProd = true;
                }
                else
                {
                    CloseConnection(Connection);
                    return;
                }
            }
            // Each mode reads its own parameter key. A specific value means ask the user; any
            // other non-empty value is used directly as the journal.
            string journal;
            if (!isProd)
            {
                if (Globals.ParamsMap[StringTable.StringPool.GetString(130688)] == StringTable.StringPool.GetString(131040))
                {
                    RennoRio._Dialogs.DialogAskPieceRet pieceRet = Dialogs.AskJournal(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(131047), StringTable.StringPool.GetString(131080), StringTable.StringPool.GetString(131115)), RennoRio._Dialogs.AskPieceEnum.A, 4, false, StringTable.StringPool.GetString(254184), 4, 4);


                    // A null result means the journal dialog was cancelled.
                    if (pieceRet == null) { CloseConnection(Connection); return; }


                    journal = pieceRet.Journal;
                }
                else
                {
                    if (Globals.ParamsMap[StringTable.StringPool.GetString(130688)] == "") { Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(926083), StringTable.StringPool.GetString(926172), StringTable.StringPool.GetString(926263))); return; }

                    journal = Globals.ParamsMap[StringTable.StringPool.GetString(130688)];
                }
            }
            else
            {
                // Same logic as the non-prod branch, but with its own parameter key, dialog
                // argument and stop message.
                if (Globals.ParamsMap[StringTable.StringPool.GetString(926350)] == StringTable.StringPool.GetString(131040))
                {
                    RennoRio._Dialogs.DialogAskPieceRet pieceRet = Dialogs.AskJournal(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(131047), StringTable.StringPool.GetString(131080), StringTable.StringPool.GetString(131115)), RennoRio._Dialogs.AskPieceEnum.A, 4, false, StringTable.StringPool.GetString(23868), 4, 4);

                    if (pieceRet == null) { CloseConnection(Connection); return; }


                    journal = pieceRet.Journal;
                }
                else
                {
                    if (Globals.ParamsMap[StringTable.StringPool.GetString(926350)] == "") { Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(926369), StringTable.StringPool.GetString(926466), StringTable.StringPool.GetString(926555))); return; }

                    journal = Globals.ParamsMap[StringTable.StringPool.GetString(926350)];
                }
            }

            // The journal's looked-up type must be 4; otherwise the run stops and the journal code
            // is shown after the message.
            int journalType = MercatorController.xFunctions.xLookUpInt(StringTable.StringPool.GetString(131163), StringTable.StringPool.GetString(23601), journal, StringTable.StringPool.GetString(9782));
            if (journalType != 4) {
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(926644), StringTable.StringPool.GetString(131352), StringTable.StringPool.GetString(131455)) + StringTable.StringPool.GetString(926735) + journal);
                CloseConnection(Connection);
                return;
            }


            // An empty string means no filter; later steps test for "" before appending these.
            string stockFilter = "";
            string supplierFilter = "";

            // Caller-supplied parameters take precedence when there is no connection. They are
            // cached only if the option is present, for a later connected call.
            if (!hasConnection && restockParams != null)
            {
                stockFilter = restockParams.FilterStockValue;
                supplierFilter = restockParams.FilterFouValue;
                if (Globals.OptionsValue.Contains(StringTable.StringPool.GetString(142787))) {
                    cachedAskRestockResult = restockParams;
                }
            }
            else if (!hasConnection)
            {
                // The dialog is seeded with the current selection filters of the stock signal and
                // the supplier signal, and these also remain the filters used in the SQL.
                stockFilter = sigStock.SelectFilter();
                supplierFilter = Globals.MainInstance.SigSelectFilter(StringTable.StringPool.GetString(26589));
                using ( GescomAskRestock askDialog = new GescomAskRestock(isProd, stockFilter, supplierFilter))
                {
                    if (askDialog.ShowDialog(Globals.ScreenWindow) == DialogResult.OK)
                    {
                        restockParams = askDialog.result;
                        // The client filter is read only when client orders are included.
                        // Otherwise it is cleared, so the IsNullOrEmpty checks later skip it.
                        if (restockParams.CommCliFlag) {
                            restockParams.FilterCliValue = Globals.MainInstance.SigSelectFilter(StringTable.StringPool.GetString(26582));
                        }
                        else {
                            restockParams.FilterCliValue = "";
                        }
                        if (Globals.OptionsValue.Contains(StringTable.StringPool.GetString(142787))) {
                            cachedAskRestockResult = restockParams;
                        }
                    }
                    else
                    {
                        // Cancel just returns; Connection is null on this path, so there is
                        // nothing to close.
                        return;
                    }
                }
            }
            else
            {
                // The cached result is consumed and then nulled, so it serves exactly one
                // connected run.
                stockFilter = cachedAskRestockResult.FilterStockValue;
                supplierFilter = cachedAskRestockResult.FilterFouValue;
                restockParams = cachedAskRestockResult;
                cachedAskRestockResult = null;
            }




            StringBuilder sqlHeader = new StringBuilder();

            List<MercatorSqlParam> sqlParams = new List<MercatorSqlParam>();
            // Depot and journal are sent as Char parameters. The XML branch passes the same two to
            // ExtraTablesQuery.
            sqlParams.Add(new MercatorSqlParam(StringTable.StringPool.GetString(171083), restockParams.IdDepotValue, SqlDbType.Char));
            sqlParams.Add(new MercatorSqlParam(StringTable.StringPool.GetString(926748), journal, SqlDbType.Char));

            sqlHeader.AppendLine(StringTable.StringPool.GetString(607102));
            sqlHeader.AppendLine(StringTable.StringPool.GetString(926765));
            // The quantity decimal count is written into the SQL text itself.
            sqlHeader.AppendLine(StringTable.StringPool.GetString(926814) + quantityDecimals.ToString());
            sqlHeader.AppendLine();
            // These format strings take identity as argument {0}; the same value is substituted in
            // many later fragments.
            sqlHeader.AppendFormat(StringTable.StringPool.GetString(926841), identity);
            sqlHeader.AppendFormat(StringTable.StringPool.GetString(926948), identity);
            sqlHeader.AppendLine();
            sqlHeader.AppendFormat(StringTable.StringPool.GetString(927021), identity);
            // Fragments are chosen by whether a field exists in the billing-line or stock field
            // lists, so the query only names columns that are present.
            if (Globals.EngineBillingAInstance.FieldListLignes.ContainsKey(StringTable.StringPool.GetString(138604))) { sqlHeader.Append(StringTable.StringPool.GetString(918628)); } else { sqlHeader.Append(StringTable.StringPool.GetString(918828)); }
            sqlHeader.Append(StringTable.StringPool.GetString(918895));
            sqlHeader.AppendLine(StringTable.StringPool.GetString(5503));
            sqlHeader.Append(StringTable.StringPool.GetString(927539));
            if (sigStock.FieldList.ContainsKey(StringTable.StringPool.GetString(299963))) { if (sigStock.FieldList[StringTable.StringPool.GetString(299963)].IsNumeric) { sqlHeader.Append(StringTable.StringPool.GetString(927683)); } }

            // This fragment is added only when both billing-line fields exist and both are
            // numeric; any other case adds nothing.
            if (Globals.EngineBillingAInstance.FieldListLignes.ContainsKey(StringTable.StringPool.GetString(148797)))
            {
                if (Globals.EngineBillingAInstance.FieldListLignes[StringTable.StringPool.GetString(148797)].IsNumeric)
                {
                    if (Globals.EngineBillingAInstance.FieldListLignes.ContainsKey(StringTable.StringPool.GetString(148812)))
                    {
                        if (Globals.EngineBillingAInstance.FieldListLignes[StringTable.StringPool.GetString(148812)].IsNumeric)
                        {
                            sqlHeader.Append (StringTable.StringPool.GetString(927855));
                        }
                    }
                }
            }

            if (sigStock.FieldList.ContainsKey(StringTable.StringPool.GetString(300005))) { sqlHeader.Append(StringTable.StringPool.GetString(927890)); } else { sqlHeader.Append(StringTable.StringPool.GetString(927923)); }

            sqlHeader.Append(StringTable.StringPool.GetString(927958));

            // Runs for suffixes 2, 3 and 4. For each suffix, the presence of the suffixed
            // supplier-article field picks one of two formats, and both formats take the index.
            for (int index = 2; index <= 4; index++) { if (sigStock.ArtfouFields.ContainsKey(StringTable.StringPool.GetString(136383) + index.ToString())) { sqlHeader.AppendFormat(StringTable.StringPool.GetString(928214), index); } else { sqlHeader.AppendFormat(StringTable.StringPool.GetString(928249), index); } }

            // A parameter equal to a fixed value picks between two fragments.
            if (Globals.ParamsMap[StringTable.StringPool.GetString(210099)] == StringTable.StringPool.GetString(1878)) { sqlHeader.Append(StringTable.StringPool.GetString(928310)); } else { sqlHeader.Append(StringTable.StringPool.GetString(928600)); }

            // The header ends with an identity-formatted fragment; everything after it depends on
            // the flags.
            sqlHeader.AppendFormat(StringTable.StringPool.GetString(928635), identity);


            string sqlPartA = null;
            string sqlPartB = null;

            // The order of the tests matters. Min+max is checked before min alone, so Min=true,
            // Max=true, Cli=false lands in the first branch, while Min=true, Max=false, Cli=true
            // lands in the fourth. Only the two min+max cases use distinct A and B fragments. With
            // all three flags false, both stay null.
            if (restockParams.StockMinFlag && restockParams.StockMaxFlag && !restockParams.CommCliFlag)
            {
                sqlPartA = StringTable.StringPool.GetString(928837);
                sqlPartB = StringTable.StringPool.GetString(928894);
            }
            else if (restockParams.StockMinFlag && restockParams.StockMaxFlag && restockParams.CommCliFlag)
            {
                sqlPartA = StringTable.StringPool.GetString(928951);
                sqlPartB = StringTable.StringPool.GetString(929034);
            }
            else if (!restockParams.StockMinFlag && !restockParams.StockMaxFlag && restockParams.CommCliFlag)
            {
                sqlPartA = StringTable.StringPool.GetString(929117);
                sqlPartB = sqlPartA;
            }
            else if (restockParams.StockMinFlag && restockParams.CommCliFlag)
            {
                sqlPartA = StringTable.StringPool.GetString(929166);
                sqlPartB = sqlPartA;
            }
            else if (restockParams.StockMinFlag && !restockParams.CommCliFlag)
            {
                sqlPartA = StringTable.StringPool.GetString(929213);
                sqlPartB = sqlPartA;
            }
            else if (restockParams.StockMaxFlag && restockParams.CommCliFlag)
            {
                sqlPartA = StringTable.StringPool.GetString(929246);
                sqlPartB = sqlPartA;
            }
            else if (restockParams.StockMaxFlag && !restockParams.CommCliFlag)
            {
                sqlPartA = StringTable.StringPool.GetString(929293);
                sqlPartB = sqlPartA;
            }



            DataSet dataSet = null;
            // Null fragments send the run to the XML branch below instead of querying.
            if (sqlPartA != null)
            {
                StringBuilder sql = new StringBuilder();

                sql.Append(sqlHeader);
                // The format receives fragment A, fragment B, the language and one of two strings
                // chosen by CommCliFlag.
                sql.AppendFormat(StringTable.StringPool.GetString(929326), sqlPartA, sqlPartB, Globals.Langue, !restockParams.CommCliFlag ? StringTable.StringPool.GetString(930021) : StringTable.StringPool.GetString(930000));
                // A connected run with AllRowMatFlag uses a different format that also takes
                // identity. Otherwise only the stock filter value is inserted.
                if (restockParams.FilterStockValue != "") { if (hasConnection && restockParams.AllRowMatFlag) { sql.AppendFormat(StringTable.StringPool.GetString(930070), restockParams.FilterStockValue, identity); } else { sql.AppendFormat(StringTable.StringPool.GetString(930324), restockParams.FilterStockValue); } }
                sql.Append(StringTable.StringPool.GetString(930345) + choiceClause);
                sql.AppendLine();
                // Connected runs rewrite four fragments in the whole text built so far, each with
                // an identity-formatted replacement.
                if (hasConnection)
                {
                    sql.Replace(StringTable.StringPool.GetString(930396), string.Format(StringTable.StringPool.GetString(930417), identity));
                    sql.Replace(StringTable.StringPool.GetString(930589), string.Format(StringTable.StringPool.GetString(930600), identity));
                    sql.Replace(StringTable.StringPool.GetString(930681), string.Format(StringTable.StringPool.GetString(930734), identity));
                    sql.Replace(StringTable.StringPool.GetString(930821), string.Format(StringTable.StringPool.GetString(930832), identity));
                }
                // Client orders add further clauses. The stock filter is wrapped between two fixed
                // strings, and the date field name is lowercased before it is inserted.
                if (restockParams.CommCliFlag)
                {
                    sql.AppendLine(StringTable.StringPool.GetString(930907));
                    sql.Append(StringTable.StringPool.GetString(930918));
                    if (Globals.EngineBillingVInstance.FieldListLignes.ContainsKey(StringTable.StringPool.GetString(138604))) { sql.Append(StringTable.StringPool.GetString(931788)); } else { sql.Append(StringTable.StringPool.GetString(931992)); }
                    sql.Append(StringTable.StringPool.GetString(932063));
                    if (stockFilter != "") { sql.Append(StringTable.StringPool.GetString(24066) + stockFilter + StringTable.StringPool.GetString(16911)); }
                    if (restockParams.FieldDateValue != "") { sql.AppendFormat(StringTable.StringPool.GetString(932211), restockParams.FieldDateValue.ToLower()); }
                    if (!string.IsNullOrEmpty(restockParams.FilterCliValue)) { sql.AppendFormat (StringTable.StringPool.GetString(932288), restockParams.FilterCliValue);}
                }
                sql.AppendLine(StringTable.StringPool.GetString(932407));
                sql.AppendLine(StringTable.StringPool.GetString(932434));
                sql.AppendFormat (StringTable.StringPool.GetString(932537), identity);
                sql.AppendLine(StringTable.StringPool.GetString(932709));
                sql.AppendLine(StringTable.StringPool.GetString(932839));
                // Both branches write a line and then an identity-formatted fragment; only the
                // first branch embeds the supplier filter.
                if (supplierFilter != "") { sql.AppendLine(StringTable.StringPool.GetString(932934)); sql.AppendFormat(StringTable.StringPool.GetString(933019) + supplierFilter + StringTable.StringPool.GetString(933034), identity); } else { sql.AppendLine(StringTable.StringPool.GetString(933192)); sql.AppendFormat(StringTable.StringPool.GetString(933275), identity); }
                // A non-empty parameter value is appended raw after a fixed prefix; an empty value
                // gets a fixed line instead.
                if (Globals.ParamsMap[StringTable.StringPool.GetString(933433)] != "") { sql.AppendLine(StringTable.StringPool.GetString(933444) + Globals.ParamsMap[StringTable.StringPool.GetString(933433)]); } else { sql.AppendLine(StringTable.StringPool.GetString(933463)); }

                sql.AppendLine();

                if (restockParams.CommCliFlag) {

                    // A date field adds a prefix and two date parameters. Unlike depot and
                    // journal, these parameters are created without an explicit SqlDbType.
                    if (restockParams.FieldDateValue != "") {
                        var prefix = new StringBuilder();
                        prefix.Append(StringTable.StringPool.GetString(933502));
                        prefix.Append(StringTable.StringPool.GetString(933603));
                        prefix.Append(StringTable.StringPool.GetString(933670));
                        if (Globals.EngineBillingVInstance.FieldListLignes.ContainsKey(StringTable.StringPool.GetString(138604))) { prefix.Append(StringTable.StringPool.GetString(934274)); } else { prefix.Append(StringTable.StringPool.GetString(934474)); }
                        prefix.AppendFormat(StringTable.StringPool.GetString(932211), restockParams.FieldDateValue.ToLower());

                        sqlParams.Add(new MercatorSqlParam(StringTable.StringPool.GetString(563360), restockParams.StartDateValue));
                        sqlParams.Add(new MercatorSqlParam(StringTable.StringPool.GetString(563375), restockParams.EndDateValue));

                        if (!string.IsNullOrEmpty(restockParams.FilterCliValue)) {
                            prefix.AppendFormat(StringTable.StringPool.GetString(934541), restockParams.FilterCliValue);
                        }
                        prefix.AppendLine(StringTable.StringPool.GetString(934656));
                        prefix.AppendLine(StringTable.StringPool.GetString(934769));
                        prefix.AppendLine(StringTable.StringPool.GetString(934838));

                        sql.Replace(StringTable.StringPool.GetString(934980), StringTable.StringPool.GetString(934993));

                        sql.Replace(StringTable.StringPool.GetString(935026), StringTable.StringPool.GetString(935059));
                        // Inserting at index 0 puts the prefix ahead of the header.
                        sql.Insert(0, prefix);
                        sql.AppendLine();
                        sql.AppendLine(StringTable.StringPool.GetString(935112));
                        sql.Replace(StringTable.StringPool.GetString(935165), StringTable.StringPool.GetString(935188) + identity);

                    }
                }

                // Both modes get this identity line; connected runs get one more line after it.
                sql.AppendLine(StringTable.StringPool.GetString(935213) + identity);

                if (hasConnection) {
                    sql.AppendLine(StringTable.StringPool.GetString(935266) + identity);
                }
                sql.AppendLine("");



                // The text from ExtraTablesQuery is appended last. The XML branch also runs it as a
                // query with the same depot and journal parameters, so it probably supplies the
                // extra tables that follow the main result.
                sql.Append(ExtraTablesQuery());




                // Without a passed connection, a new one is opened from RepDataValue. Otherwise
                // the passed one is wrapped. The wrapper is disposed when the block ends.
                using (var sqlConnection = Connection == null ? new MercatorSqlConnection(Globals.RepDataValue, true) : new MercatorSqlConnection(Connection))
                {
                    // When the wrapper holds no connection, the method returns without showing a
                    // wait window or a message.
                    if (sqlConnection.Connection != null)
                    {


                        // The tail format takes two optional strings: one is added only for
                        // connected runs, the other only in prod mode.
                        string query = sql.ToString() + string.Format(StringTable.StringPool.GetString(935325), (hasConnection ? StringTable.StringPool.GetString(10191) : ""), (isProd ? StringTable.StringPool.GetString(142787) : ""));

                        // Rewrites apply in a fixed order: the customizer's IStringUpdater first,
                        // then the delegate carried by restockParams, which sees the already
                        // customized text.
                        if (Globals.MainInstance.Customizer != null && Globals.MainInstance.Customizer is IStringUpdater) {
                            query = ((IStringUpdater)Globals.MainInstance.Customizer).StringUpdate(query);
                        }


                        if (restockParams.StringUpdate != null) { query = restockParams.StringUpdate(query); }

                        WaitStatic.WaitWindow(Api.Iif_langue(Globals.Langue, 4));


                        // The whole batch, including the extra tables query, runs as one select,
                        // so its result sets arrive as tables in order.
                        dataSet = Api.Zselect(sqlConnection, query, sqlParams);

                        // A second fixed command runs on the same connection after the select.
                        using (var command = new SqlCommand(StringTable.StringPool.GetString(609099)))
                        {
                            Api.SqlExec(sqlConnection, command);
                        }

                    }
                    else
                    {
                        return;
                    }
                }
                if (dataSet == null)
                {
                    WaitStatic.WaitClear();
                    return;
                }
                // An empty first table shows a stop message instead of opening the form.
                if (dataSet.Tables[0].Rows.Count == 0)
                {
                    WaitStatic.WaitClear();
                    Dialogs.Stop(Api.Iif_langue(Globals.Langue, 7));
                    return;

                }
                Api.TrimEndDataSet(dataSet);
                // If the factor column exists, each quantity is multiplied by it and rounded. With
                // quantityDecimals = 2, 1.333 × 3 = 3.999 becomes 4.00. Math.Round here uses the
                // default to-even rule at exact midpoints.
                bool hasFactor = dataSet.Tables[0].Columns.Contains(StringTable.StringPool.GetString(935382));
                foreach (DataRow row in dataSet.Tables[0].Rows)
                {
                    // DBNull in this column becomes 0, so later numeric reads do not fail on it.
                    if (row[StringTable.StringPool.GetString(916508)] == DBNull.Value) { row[StringTable.StringPool.GetString(916508)] = 0; }
                    if (hasFactor) { row[StringTable.StringPool.GetString(539)] = Math.Round(Convert.ToDouble(row[StringTable.StringPool.GetString(539)]) * Convert.ToDouble(row[StringTable.StringPool.GetString(935382)]), quantityDecimals); }
                }

                if (isProd)
                {
                    // In prod mode, a non-empty value in the first row of the third table is
                    // copied into two columns of every main row. This requires at least three
                    // tables and one row in the third.
                    if (dataSet.Tables[2].Rows[0][StringTable.StringPool.GetString(611468)].ToString() != "") { foreach (DataRow row in dataSet.Tables[0].Rows) { row[StringTable.StringPool.GetString(83541)] = dataSet.Tables[2].Rows[0][StringTable.StringPool.GetString(611468)]; row[StringTable.StringPool.GetString(136190)] = dataSet.Tables[2].Rows[0][StringTable.StringPool.GetString(136190)]; } }
                }
                WaitStatic.WaitClear();
            }
            else
            {
                // With no fragments selected, the main tables come from an embedded XML resource
                // instead of the database. A read failure shows its message and returns.
                dataSet = new DataSet();

                using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(StringTable.StringPool.GetString(935399)))
                {

                    try
                    {
                        dataSet.ReadXml(stream);
                    }
                    catch (Exception ex)
                    {
                        Dialogs.Stop(ex.Message);
                        return;
                    }
                }

                // Extra tables are queried separately with the same depot and journal parameters,
                // through RepDataValue rather than any passed connection.
                var extraTables = Api.Zselect(Globals.RepDataValue, ExtraTablesQuery(), new MercatorSqlParam(StringTable.StringPool.GetString(171083), restockParams.IdDepotValue, SqlDbType.Char), new MercatorSqlParam(StringTable.StringPool.GetString(926748), journal, SqlDbType.Char));

                if (extraTables == null) { return; }
                Api.TrimEndDataSet(extraTables);
                foreach (DataTable table in extraTables.Tables)
                {
                    // Copy is needed because a DataTable that already belongs to one DataSet
                    // cannot be added to another.
                    dataSet.Tables.Add(table.Copy());
                }

            }

            // Tables are renamed by position, so both branches must produce at least three tables
            // in the same order.
            dataSet.Tables[0].TableName = StringTable.StringPool.GetString(935518);
            dataSet.Tables[1].TableName = StringTable.StringPool.GetString(919441);
            dataSet.Tables[2].TableName = StringTable.StringPool.GetString(131163);

            // The form is shown modelessly, owned by the screen window. It receives the mode, the
            // connection flag, the journal, the data and the settings that produced them.
            new GescomRestockForm(isProd, hasConnection, journal, dataSet, restockParams).Show(Globals.ScreenWindow);

        }
    }
}
