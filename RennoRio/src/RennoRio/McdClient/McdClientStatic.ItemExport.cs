/*
 * Exports the selected outbound items of an McdItemDescriptor dictionary through an McdConnector,
 * pulling rows from the local database over one MercatorSqlConnection that every branch shares.
 * Control passes the beforeExport hook, then a dispatch over the items that runs FetchPagedItems
 * with table names and query text chosen by item key, then ExecuteCounterUpdates, then the
 * afterExport hook. Some keys also run follow-up SQL, passed through an optional IStringUpdater
 * customizer. The directory item instead compares local and remote file listings and uploads only
 * what differs. Errors go into the shared messages builder, which also decides the boolean result.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using MercatorApi;
using RennoRio._BaseClasses;
using RennoRio.ICustomizers;
using RennoRio.McdClient.McdClientClasses;
using RennoRio.Sig;
using System.Data.SqlClient;

namespace RennoRio.McdClient
{
    public partial class McdClientStatic
    {

        /// <summary>
        /// Returns true only when messages is empty at the end, so text the caller already put in
        /// the builder also makes it return false. It returns false early, without raising
        /// afterExport, when the beforeExport handler cancels or no SQL connection is available.
        /// worker may be null, and every progress report checks for that first.
        /// </summary>
        internal static bool ExportMcdItems(McdConnector connector, Dictionary<McdClientClasses.McdBaseDicoKeyEnum, McdItemDescriptor> items, Dictionary<string, string> options, StringBuilder messages, ExclusiveBackgroundWorker worker)
        {
            // The handler gets the same items dictionary and messages builder as this method, so
            // it can change selections or add text before any database work. Setting Cancel stops
            // the export before a connection is opened.
            if (beforeExport != null)
            {
                var args = new BeforeExportEventArgs(items, messages);
                beforeExport(args);
                if (args.Cancel)
                {
                    messages.AppendLine(StringTable.StringPool.GetString(813956));
                    return false;
                }
            }

            // The connection is opened once and passed to every FetchPagedItems call and follow-up
            // command, and it is disposed before afterExport runs. The second constructor argument
            // is passed as false.
            using (var sqlConnection = new MercatorSqlConnection(Globals.RepDataValue, false))
            {
                // A null Connection is the only sign of failure checked here. The method then adds
                // a message and returns, and neither ExecuteCounterUpdates nor afterExport runs.
                if (sqlConnection.Connection == null) { messages.AppendLine(StringTable.StringPool.GetString(814017)); return false; }

                // Becomes true as soon as one item passes the selection, prefix and status tests,
                // even if no branch below matches its key. If it stays false, the message added
                // after the loop makes the method return false.
                bool itemsProcessed = false;

                // ItemCounts gets a fresh dictionary for each run and is set back to null after
                // ExecuteCounterUpdates, so it holds data only while this export is running.
                ItemCounts = new Dictionary<string, long>();
                foreach (var item in items)
                {
                    if (item.Value.Selected)
                    {
                        // Items are filtered by the text of their enum name, so only keys whose
                        // name starts with this pooled prefix are exported. Every other selected
                        // key is ignored without any message.
                        if (item.Key.ToString().StartsWith(StringTable.StringPool.GetString(814106)))
                        {
                            // Items already marked Ok are skipped, so a second run retries only
                            // the items that did not finish with Ok.
                            if (item.Value.Value != McdItemDescriptor.McdItemValueEnum.Ok)
                            {
                                itemsProcessed = true;
                                // The branch order matters. The exact key tests come first, then
                                // the HasMatchingSig tests. The later OutArtLiens and OutArtFou
                                // branches are reached only if none of the HasMatchingSig tests
                                // above matched those keys.
                                if (item.Key == McdBaseDicoKeyEnum.OutUsers)
                                {
                                    string userFilter;
                                    // The user filter comes from one option with three outcomes.
                                    // It takes one value when the option equals the first pooled
                                    // value and another when it equals the second. A missing
                                    // option or any other value falls back to the default filter.
                                    if (options.ContainsKey(StringTable.StringPool.GetString(814113)) && options[StringTable.StringPool.GetString(814113)] == StringTable.StringPool.GetString(10951))
                                        userFilter = StringTable.StringPool.GetString(2376);
                                    else if (options.ContainsKey(StringTable.StringPool.GetString(814113)) && options[StringTable.StringPool.GetString(814113)] == StringTable.StringPool.GetString(814134))
                                        userFilter = StringTable.StringPool.GetString(814147);
                                    else
                                        userFilter = StringTable.StringPool.GetString(814297);

                                    // The query is built from fragments with userFilter inserted
                                    // twice. An extra leading fragment is added only when the
                                    // chosen filter contains a pooled marker. Two table names are
                                    // passed, unlike most branches.
                                    FetchPagedItems(item.Key, options, new[] { StringTable.StringPool.GetString(814370), StringTable.StringPool.GetString(814381) }, item.Value, messages, worker, connector, sqlConnection, (userFilter.Contains(StringTable.StringPool.GetString(814402)) ? StringTable.StringPool.GetString(814423) : "") + StringTable.StringPool.GetString(814609) + userFilter + StringTable.StringPool.GetString(814648) + userFilter, StringTable.StringPool.GetString(814826));
                                }
                                else if (item.Key == McdBaseDicoKeyEnum.OutDevises)
                                {
                                    // Like most exact-key branches, this one passes fixed table
                                    // names and two fixed query strings, and it ignores the
                                    // boolean that FetchPagedItems returns.
                                    FetchPagedItems(item.Key, options, new[] { StringTable.StringPool.GetString(33204), StringTable.StringPool.GetString(815014) }, item.Value, messages, worker, connector, sqlConnection,
                                              StringTable.StringPool.GetString(815031), StringTable.StringPool.GetString(815124));
                                }
                                else if (item.Key == McdBaseDicoKeyEnum.OutModesPaiement)
                                {
                                    FetchPagedItems(item.Key, options, new[] { StringTable.StringPool.GetString(142669) }, item.Value, messages, worker, connector, sqlConnection,
                                              StringTable.StringPool.GetString(815822), StringTable.StringPool.GetString(815861));
                                }
                                else if (item.Key == McdBaseDicoKeyEnum.OutCondit)
                                {
                                    FetchPagedItems(item.Key, options, new[] { StringTable.StringPool.GetString(307636) }, item.Value, messages, worker, connector, sqlConnection,
                                              StringTable.StringPool.GetString(815930), StringTable.StringPool.GetString(815971));
                                }
                                else if (item.Key == McdBaseDicoKeyEnum.OutReps)
                                {
                                    FetchPagedItems(item.Key, options, new[] { StringTable.StringPool.GetString(816044) }, item.Value, messages, worker, connector, sqlConnection,
                                              StringTable.StringPool.GetString(816053), StringTable.StringPool.GetString(816090));
                                }
                                else if (item.Key == McdBaseDicoKeyEnum.OutRFS)
                                {
                                    FetchPagedItems(item.Key, options, new[] { StringTable.StringPool.GetString(816155), StringTable.StringPool.GetString(816168), StringTable.StringPool.GetString(816185) }, item.Value, messages, worker, connector, sqlConnection,
                                              StringTable.StringPool.GetString(816202), StringTable.StringPool.GetString(816350));
                                }
                                else if (item.Key == McdBaseDicoKeyEnum.OutMagasins)
                                {
                                    FetchPagedItems(item.Key, options, new[] { StringTable.StringPool.GetString(142680) }, item.Value, messages, worker, connector, sqlConnection,
                                              StringTable.StringPool.GetString(816700), StringTable.StringPool.GetString(816745) + string.Format(StringTable.StringPool.GetString(816866), Api.UnquoteSql(Globals.DepotDefCustom)));
                                }
                                else if (item.Key == McdBaseDicoKeyEnum.OutTarifs)
                                {
                                    FetchPagedItems(item.Key, options, new[] { StringTable.StringPool.GetString(142697) }, item.Value, messages, worker, connector, sqlConnection,
                                              StringTable.StringPool.GetString(816957), StringTable.StringPool.GetString(816998));
                                }
                                else if (item.Key == McdBaseDicoKeyEnum.OutGammes)
                                {
                                    FetchPagedItems(item.Key, options, new[] { StringTable.StringPool.GetString(817071), StringTable.StringPool.GetString(817084) }, item.Value, messages, worker, connector, sqlConnection,
                                              StringTable.StringPool.GetString(817099), StringTable.StringPool.GetString(817188));
                                }

                                else if (HasMatchingSig(item.Key, StringTable.StringPool.GetString(817406)))
                                {
                                    // The table name is a pooled prefix plus the enum name from
                                    // index 6 onward. One name is then swapped for another, so
                                    // that table is read under a different name. The same table
                                    // name goes into both query strings.
                                    var tableName = StringTable.StringPool.GetString(817413) + item.Key.ToString().Substring(6);
                                    if (tableName == StringTable.StringPool.GetString(817422))
                                        tableName = StringTable.StringPool.GetString(817441);

                                    FetchPagedItems(item.Key, options, new[] { tableName }, item.Value, messages, worker, connector, sqlConnection,
                                              StringTable.StringPool.GetString(716006) + tableName, string.Format(StringTable.StringPool.GetString(817458), tableName));
                                }
                                else if (HasMatchingSig(item.Key, StringTable.StringPool.GetString(817543)))
                                {
                                    // liens des fiches
                                    var moduleName = item.Key.ToString().Substring(6);
                                    // Enum.Parse throws ArgumentException if the key suffix from
                                    // index 6 is not a _SigEnum member name. The parsed value
                                    // picks the sig whose FieldsListForSelectRtrim becomes the
                                    // field list of the select.
                                    var sig = _SigsStatic.SigByModule((_SigEnum)System.Enum.Parse(typeof(_SigEnum), item.Key.ToString().Substring(6)));
                                    var extraFields = "";
                                    // Format arguments in order are the module name, its first
                                    // letter in lower case, an option value, extraFields and the
                                    // sig field list. The option is looked up by a pooled prefix
                                    // plus the module's first letter as written, and a missing key
                                    // throws KeyNotFoundException. extraFields is always empty
                                    // here.
                                    var selectQuery = string.Format(StringTable.StringPool.GetString(817550)
                                          , moduleName, moduleName.Substring(0, 1).ToLower(), options[StringTable.StringPool.GetString(729142) + moduleName.Substring(0, 1)],
                                          extraFields, sig.FieldsListForSelectRtrim);

                                    var xs = string.Format(StringTable.StringPool.GetString(817647), moduleName);

                                    // The next three blocks each add one optional statement to the
                                    // second query. Each is added only for one pooled module name,
                                    // and only when the matching link item is present and
                                    // selected. That item's status is not checked, so it counts
                                    // even if it is already Ok.
                                    var linksQuery = "";
                                    if (moduleName == StringTable.StringPool.GetString(138199))
                                        if (items.ContainsKey(McdBaseDicoKeyEnum.OutArtLiens))
                                            if (items[McdBaseDicoKeyEnum.OutArtLiens].Selected)
                                                linksQuery = StringTable.StringPool.GetString(817708);

                                    var suppliersQuery = "";
                                    if (moduleName == StringTable.StringPool.GetString(138199))
                                        if (items.ContainsKey(McdBaseDicoKeyEnum.OutArtFou))
                                            if (items[McdBaseDicoKeyEnum.OutArtFou].Selected)
                                                suppliersQuery = StringTable.StringPool.GetString(817809);

                                    var customerPricesQuery = "";
                                    if (moduleName == StringTable.StringPool.GetString(26582))
                                        if (items.ContainsKey(McdBaseDicoKeyEnum.OutTarCli))
                                            if (items[McdBaseDicoKeyEnum.OutTarCli].Selected)
                                                customerPricesQuery = StringTable.StringPool.GetString(817906);

                                    // The second query is built by joining the formatted base text
                                    // with the three optional statements in a fixed order.
                                    FetchPagedItems(item.Key, options, new[] { moduleName }, item.Value, messages, worker, connector, sqlConnection,
                                              selectQuery, xs + linksQuery + suppliersQuery + customerPricesQuery);
                                }
                                else if (HasMatchingSig(item.Key, StringTable.StringPool.GetString(717411)))
                                {
                                    // liens des editions
                                    var reportName = item.Key.ToString().Substring(9);

                                    FetchPagedItems(item.Key, options, new[] { StringTable.StringPool.GetString(814381) }, item.Value, messages, worker, connector, sqlConnection,
                                      string.Format(StringTable.StringPool.GetString(817999), reportName),
                                      string.Format(StringTable.StringPool.GetString(818098), reportName));
                                }
                                else if (item.Key == McdBaseDicoKeyEnum.OutArtLiens)
                                {
                                    // The option indexer has no ContainsKey guard, so if the
                                    // option is missing this branch throws KeyNotFoundException
                                    // instead of adding a message. The same holds for the
                                    // OutArtFou and OutTarCli branches.
                                    FetchPagedItems(item.Key, options, new[] { StringTable.StringPool.GetString(818240) }, item.Value, messages, worker, connector, sqlConnection,
                                              string.Format(StringTable.StringPool.GetString(818257), options[StringTable.StringPool.GetString(811904)]),
                                              StringTable.StringPool.GetString(818435));
                                }
                                else if (item.Key == McdBaseDicoKeyEnum.OutArtFou)
                                {
                                    FetchPagedItems(item.Key, options, new[] { StringTable.StringPool.GetString(818611) }, item.Value, messages, worker, connector, sqlConnection,
                                              string.Format(StringTable.StringPool.GetString(818624), options[StringTable.StringPool.GetString(811904)]),
                                              StringTable.StringPool.GetString(818794));
                                }
                                else if (item.Key == McdBaseDicoKeyEnum.OutDispoAll)
                                {
                                    // OutDispoAll and OutDispoDef share the table name and the
                                    // second query and differ only in the first query string.
                                    FetchPagedItems(item.Key, options, new[] { StringTable.StringPool.GetString(818958) }, item.Value, messages, worker, connector, sqlConnection,
                                              StringTable.StringPool.GetString(818969), StringTable.StringPool.GetString(819008));
                                }
                                else if (item.Key == McdBaseDicoKeyEnum.OutDispoDef)
                                {
                                    FetchPagedItems(item.Key, options, new[] { StringTable.StringPool.GetString(818958) }, item.Value, messages, worker, connector, sqlConnection, StringTable.StringPool.GetString(819037), StringTable.StringPool.GetString(819008));
                                }
                                else if (item.Key == McdBaseDicoKeyEnum.OutTarCli)
                                {
                                    FetchPagedItems(item.Key, options, new[] { StringTable.StringPool.GetString(184176) }, item.Value, messages, worker, connector, sqlConnection,
                                              string.Format(StringTable.StringPool.GetString(819321), options[StringTable.StringPool.GetString(811885)]), StringTable.StringPool.GetString(819487));
                                }
                                else if (item.Key == McdBaseDicoKeyEnum.OutBaremes)
                                {
                                    // verif si barèmes activés
                                    if (!Globals.ParamsMap.ContainsKey(StringTable.StringPool.GetString(153810)) ||
                                        Globals.ParamsMap[StringTable.StringPool.GetString(153810)] == StringTable.StringPool.GetString(10951))
                                    {
                                        FetchPagedItems(item.Key, options, new[] { StringTable.StringPool.GetString(691310) }, item.Value, messages, worker, connector, sqlConnection, StringTable.StringPool.GetString(819651), StringTable.StringPool.GetString(819694));
                                        continue;
                                    }

                                    if (!Globals.ParamsMap.ContainsKey(StringTable.StringPool.GetString(153831)) ||
                                        Globals.ParamsMap[StringTable.StringPool.GetString(153831)] == StringTable.StringPool.GetString(10951) || !(Globals.MercatorAppl == MercatorAppl.MFACT && Globals.MercatorAppl != MercatorAppl.MFD))
                                    {
                                        FetchPagedItems(item.Key, options, new[] { StringTable.StringPool.GetString(677740), StringTable.StringPool.GetString(691310) }, item.Value, messages, worker, connector, sqlConnection, StringTable.StringPool.GetString(819771), StringTable.StringPool.GetString(819876));
                                        continue;
                                    }

                                    FetchPagedItems(item.Key, options, new[] { StringTable.StringPool.GetString(677740), StringTable.StringPool.GetString(691310), StringTable.StringPool.GetString(684508), StringTable.StringPool.GetString(691620) }, item.Value, messages, worker, connector, sqlConnection, StringTable.StringPool.GetString(820064), StringTable.StringPool.GetString(820282));
                                }
                                else if (item.Key == McdBaseDicoKeyEnum.OutV1 || item.Key == McdBaseDicoKeyEnum.OutV2 || item.Key == McdBaseDicoKeyEnum.OutV3 || item.Key == McdBaseDicoKeyEnum.OutV4
                                    || item.Key == McdBaseDicoKeyEnum.OutV5 || item.Key == McdBaseDicoKeyEnum.OutV6
                                    || item.Key == McdBaseDicoKeyEnum.OutV7 || item.Key == McdBaseDicoKeyEnum.OutA1 || item.Key == McdBaseDicoKeyEnum.OutA2 ||
                                    item.Key == McdBaseDicoKeyEnum.OutA3 || item.Key == McdBaseDicoKeyEnum.OutA4 || item.Key == McdBaseDicoKeyEnum.OutA5
                                    || item.Key == McdBaseDicoKeyEnum.OutA6 || item.Key == McdBaseDicoKeyEnum.OutA7)
                                {
                                    // The enum name gives the kind and the number by position. For
                                    // OutV3, index 3 gives "V" and index 4 gives "3", and for
                                    // OutA7 they give "A" and "7". The kind picks the two table
                                    // names, and kind and number fill the queries.
                                    var kind = item.Key.ToString().Substring(3, 1);
                                    var number = item.Key.ToString().Substring(4, 1);
                                    // One number is skipped entirely when Globals.VersionNumber is
                                    // below 850, with no message and no progress report.
                                    if (number == StringTable.StringPool.GetString(820666) && Globals.VersionNumber < 850)
                                        continue;

                                    // The follow-up SQL runs only when the fetch returns true.
                                    // Otherwise the loop moves on to the next item.
                                    if (!FetchPagedItems(item.Key, options, new[] { StringTable.StringPool.GetString(122198) + kind, StringTable.StringPool.GetString(122413) + kind }, item.Value, messages, worker, connector, sqlConnection,
                                                                        string.Format(StringTable.StringPool.GetString(820669), kind, number), string.Format(StringTable.StringPool.GetString(822121), kind)))
                                        continue;

                                    // The follow-up statement embeds the kind, the number and the
                                    // full enum name. When the main instance has a customizer that
                                    // implements IStringUpdater, that customizer may rewrite the
                                    // statement before it runs.
                                    var sql = string.Format(StringTable.StringPool.GetString(822995), kind, number) + StringTable.StringPool.GetString(824643) + item.Key.ToString() + StringTable.StringPool.GetString(824668);

                                    if (Globals.MainInstance.Customizer != null && Globals.MainInstance.Customizer is IStringUpdater)
                                    {
                                        var updater = (IStringUpdater)Globals.MainInstance.Customizer;
                                        sql = updater.StringUpdate(sql);

                                    }
                                    using (var cmd = new SqlCommand(sql, sqlConnection.Connection))
                                    {
                                        // A failed statement adds the key and Api.GetLastError to
                                        // messages and reports Error for this item. On success
                                        // nothing is reported here.
                                        if (!Api.SqlExec(cmd))
                                        {
                                            messages.AppendLine(item.Key + StringTable.StringPool.GetString(824697) + Api.GetLastError());
                                            if (worker != null)
                                                worker.ReportProgress(1, new object[] { item.Value, McdItemDescriptor.McdItemValueEnum.Error });

                                        }
                                    }
                                }
                                else if (item.Key == McdBaseDicoKeyEnum.OutCash)
                                {
                                    // Unlike the V and A branches, the follow-up here sits inside
                                    // the if, so it runs only after a successful fetch. The second
                                    // query gets two optional inserts, both controlled by the same
                                    // option matching the pooled value.
                                    if (FetchPagedItems(item.Key, options, new[] { StringTable.StringPool.GetString(824720) }, item.Value, messages, worker, connector, sqlConnection,
                                                                        StringTable.StringPool.GetString(824737), StringTable.StringPool.GetString(824820) + (options.ContainsKey(StringTable.StringPool.GetString(825080)) && options[StringTable.StringPool.GetString(825080)] == StringTable.StringPool.GetString(10951) ? StringTable.StringPool.GetString(825101) : "") +
                                                                        StringTable.StringPool.GetString(825212) + (options.ContainsKey(StringTable.StringPool.GetString(825080)) && options[StringTable.StringPool.GetString(825080)] == StringTable.StringPool.GetString(10951) ? StringTable.StringPool.GetString(825478) : "") +
                                                                        StringTable.StringPool.GetString(825589)))
                                    {
                                        var sql = StringTable.StringPool.GetString(825660) + item.Key.ToString() + StringTable.StringPool.GetString(825781);
                                        if (Globals.MainInstance.Customizer != null && Globals.MainInstance.Customizer is IStringUpdater)
                                        {
                                            var updater = (IStringUpdater)Globals.MainInstance.Customizer;
                                            sql = updater.StringUpdate(sql);

                                        }
                                        using (var cmd = new SqlCommand(sql, sqlConnection.Connection))
                                        {
                                            if (!Api.SqlExec(cmd))
                                            {
                                                messages.AppendLine(item.Key + StringTable.StringPool.GetString(825824) + Api.GetLastError());
                                                if (worker != null)
                                                    worker.ReportProgress(1, new object[] { item.Value, McdItemDescriptor.McdItemValueEnum.Error });

                                            }
                                        }
                                    }
                                }
                                else if (item.Key == McdBaseDicoKeyEnum.OutMisc && Globals.MercatorVersion < 830)
                                {
                                    // stat
                                    if (!FetchPagedItems(item.Key, options, new[] { StringTable.StringPool.GetString(267723) }, item.Value, messages, worker, connector, sqlConnection, StringTable.StringPool.GetString(825861), StringTable.StringPool.GetString(825944)))
                                        continue;

                                    var sql = StringTable.StringPool.GetString(826404) + item.Key.ToString() + StringTable.StringPool.GetString(825781);
                                    if (Globals.MainInstance.Customizer != null && Globals.MainInstance.Customizer is IStringUpdater)
                                    {
                                        var updater = (IStringUpdater)Globals.MainInstance.Customizer;
                                        sql = updater.StringUpdate(sql);

                                    }
                                    using (var cmd = new SqlCommand(sql, sqlConnection.Connection))
                                    {
                                        if (!Api.SqlExec(cmd))
                                        {
                                            messages.AppendLine(item.Key + StringTable.StringPool.GetString(825824) + Api.GetLastError());
                                            if (worker != null)
                                                worker.ReportProgress(1, new object[] { item.Value, McdItemDescriptor.McdItemValueEnum.Error });

                                        }
                                    }
                                }
                                else if (item.Key == McdBaseDicoKeyEnum.OutMisc && Globals.MercatorVersion >= 830)
                                {
                                    if (!FetchPagedItems(item.Key, options, new[] { StringTable.StringPool.GetString(267723), StringTable.StringPool.GetString(267708) }, item.Value, messages, worker, connector, sqlConnection, StringTable.StringPool.GetString(826525), StringTable.StringPool.GetString(826999)))
                                        continue;

                                    var sql = StringTable.StringPool.GetString(826404) + item.Key.ToString() + StringTable.StringPool.GetString(825781);
                                    if (Globals.MainInstance.Customizer != null && Globals.MainInstance.Customizer is IStringUpdater)
                                    {
                                        var updater = (IStringUpdater)Globals.MainInstance.Customizer;
                                        sql = updater.StringUpdate(sql);
                                    }
                                    using (var cmd = new SqlCommand(sql, sqlConnection.Connection))
                                    {
                                        if (!Api.SqlExec(cmd))
                                        {
                                            messages.AppendLine(item.Key + StringTable.StringPool.GetString(825824) + Api.GetLastError());
                                            if (worker != null)
                                                worker.ReportProgress(1, new object[] { item.Value, McdItemDescriptor.McdItemValueEnum.Error });

                                        }
                                    }
                                }
                                // Fichiers
                                else if (item.Key == McdBaseDicoKeyEnum.OutDir)
                                {
                                    // failed is declared once for the whole directory item and
                                    // never reset, so after one transfer row fails, every later
                                    // row also reports Error.
                                    var failed = false;

                                    // GetTransferTable returns rows that each pair a local
                                    // directory with a remote directory. Both are trimmed and
                                    // passed through Api.AddBS before use.
                                    var transferTable = GetTransferTable(true, sqlConnection);

                                    if (transferTable == null)
                                    {
                                        messages.AppendLine(StringTable.StringPool.GetString(827535) + Api.GetLastError());
                                        failed = true;
                                    }
                                    else
                                    {
                                        foreach (DataRow transferRow in transferTable.Rows)
                                        {
                                            var localDir = Api.AddBS(transferRow[StringTable.StringPool.GetString(1450)].ToString().Trim());
                                            var remoteDir = Api.AddBS(transferRow[StringTable.StringPool.GetString(827568)].ToString().Trim());

                                            // The comparison method depends on
                                            // Api.IsPathForSqlFileView. When both paths pass it,
                                            // listings are compared as SQL result sets. When
                                            // neither does, they are compared through the file
                                            // system. When only one passes, nothing is transferred
                                            // and the row reports Ok unless failed is already set.
                                            if (Api.IsPathForSqlFileView(localDir))
                                            {
                                                if (Api.IsPathForSqlFileView(remoteDir))
                                                {
                                                    var query = string.Format(StringTable.StringPool.GetString(827583), Api.UnquoteSql(remoteDir));

                                                    var remoteSet = connector.McdExec(item.Key, query, messages);
                                                    if (remoteSet == null)
                                                    {
                                                        failed = true;
                                                    }
                                                    else
                                                    {
                                                        var remoteTable = remoteSet.Tables[0];
                                                        // With CaseSensitive false, the Select filters below
                                                        // compare strings without regard to case, so names
                                                        // that differ only in case count as the same entry.
                                                        remoteTable.CaseSensitive = false;

                                                        // The local listing comes from a parameterised query
                                                        // with both directories sent as Char parameters. The
                                                        // remote listing comes from a query formatted with
                                                        // the unquoted remote directory.
                                                        var localSet = Api.Zselect(sqlConnection, StringTable.StringPool.GetString(827979),
                                                            new MercatorSqlParam(StringTable.StringPool.GetString(828469), localDir, SqlDbType.Char),
                                                            new MercatorSqlParam(StringTable.StringPool.GetString(828490), remoteDir, SqlDbType.Char));

                                                        if (localSet == null)
                                                        {
                                                            failed = true;
                                                            messages.AppendFormat(StringTable.StringPool.GetString(828513), localDir, Api.GetLastError());
                                                        }
                                                        else
                                                        {
                                                            localSet.Tables[0].CaseSensitive = false;

                                                            Api.TrimEndDataTable(localSet.Tables[0]);
                                                            // Select() returns a snapshot array, so rows can be
                                                            // removed from the table during the loop.
                                                            // Enumerating Rows directly while removing rows
                                                            // would throw.
                                                            foreach (DataRow localRow in localSet.Tables[0].Select())
                                                            {
                                                                // A local row counts as identical when the remote
                                                                // table has a row matching all three filter values.
                                                                // Matched rows are removed, so only new or changed
                                                                // entries are sent.
                                                                var rows = remoteTable.Select(string.Format(StringTable.StringPool.GetString(828582), Api.UnquoteSql(localRow[StringTable.StringPool.GetString(828695)].ToString()),
                                                                    Api.UnquoteSql(localRow[StringTable.StringPool.GetString(803157)].ToString()), localRow[StringTable.StringPool.GetString(828712)]));

                                                                if (rows.Length > 0)
                                                                {
                                                                    // identique; on exclue du transfert
                                                                    localSet.Tables[0].Rows.Remove(localRow);
                                                                }
                                                            }

                                                            if (localSet.Tables[0].Rows.Count > 0)
                                                            {
                                                                // The third match column is used only for the
                                                                // comparison and is dropped before sending. If no
                                                                // rows remain, no request is made.
                                                                localSet.Tables[0].Columns.Remove(StringTable.StringPool.GetString(828712));
                                                                var response = connector.McdDataSetRequest(item.Key, StringTable.StringPool.GetString(828725) + remoteDir, localSet, messages);

                                                                // Success is judged by the first cell of a named
                                                                // response table matching a pooled value. A null
                                                                // response adds no message here and does not set
                                                                // failed.
                                                                if (response != null && response.Tables[StringTable.StringPool.GetString(828746)].Rows[0][0].ToString() != StringTable.StringPool.GetString(8863))
                                                                {
                                                                    messages.AppendFormat(StringTable.StringPool.GetString(828759), localDir, response.Tables[StringTable.StringPool.GetString(828746)].Rows[0][0]);
                                                                    failed = true;
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }

                                            if (!Api.IsPathForSqlFileView(localDir) && !Api.IsPathForSqlFileView(remoteDir))
                                            {
                                                var remoteListing = connector.McdExec(item.Key, StringTable.StringPool.GetString(828814) + remoteDir, messages);
                                                if (remoteListing == null)
                                                    failed = true;
                                                else
                                                {
                                                    var remoteFiles = remoteListing.Tables[0];
                                                    remoteFiles.CaseSensitive = false;

                                                    // Remote paths are rewritten with the local root so
                                                    // they can be compared with the local listing. With
                                                    // remoteDir D:\Share\ and localDir C:\Data\,
                                                    // D:\Share\a.txt becomes C:\Data\a.txt.
                                                    foreach (DataRow remoteRow in remoteFiles.Rows)
                                                        // envoi depuis ce poste vers distant; remplacement de la racine
                                                        remoteRow[StringTable.StringPool.GetString(803157)] = Api.ReplaceEx(remoteRow[StringTable.StringPool.GetString(803157)].ToString(), remoteDir, localDir, StringComparison.InvariantCultureIgnoreCase);

                                                    var localFiles = Api.DirectoryContentSha1(localDir);
                                                    localFiles.CaseSensitive = false;
                                                    // A byte-array column is added to hold file
                                                    // contents, filled only for files that will be
                                                    // uploaded.
                                                    localFiles.Columns.Add(StringTable.StringPool.GetString(672910), typeof(Byte[]));

                                                    foreach (DataRow fileRow in localFiles.Select())
                                                    {
                                                        // A file is left out when the remote listing has a
                                                        // row with the same path and the same value in the
                                                        // second match column.
                                                        var rows = remoteFiles.Select(string.Format(StringTable.StringPool.GetString(828857), Api.UnquoteSql(fileRow[StringTable.StringPool.GetString(803157)].ToString()), fileRow[StringTable.StringPool.GetString(828924)]));
                                                        if (rows.Length > 0)
                                                            localFiles.Rows.Remove(fileRow);
                                                        else
                                                        {
                                                            // envoi depuis ce poste vers distant; lecture des fichiers et remplacement de la racine

                                                            try
                                                            {
                                                                // The file is read while its path still points to
                                                                // the local copy. Only after that is the path
                                                                // rewritten with the remote root. Swapping these two
                                                                // lines would read from the remote path.
                                                                fileRow[StringTable.StringPool.GetString(672910)] = File.ReadAllBytes(fileRow[StringTable.StringPool.GetString(803157)].ToString());
                                                                fileRow[StringTable.StringPool.GetString(803157)] = Api.ReplaceEx(fileRow[StringTable.StringPool.GetString(803157)].ToString(), localDir, remoteDir, StringComparison.InvariantCultureIgnoreCase);

                                                            }
                                                            catch (Exception ex)
                                                            {
                                                                // An unreadable file is reported, marks the
                                                                // directory as failed and is removed from the
                                                                // upload, so the other files can still be sent.
                                                                messages.AppendFormat(StringTable.StringPool.GetString(828933), fileRow[StringTable.StringPool.GetString(803157)], ex.Message);
                                                                failed = true;
                                                                localFiles.Rows.Remove(fileRow);
                                                            }
                                                        }
                                                    }

                                                    if (localFiles.Rows.Count > 0)
                                                    {
                                                        // The table is put into a new named DataSet, and the
                                                        // second match column is dropped because only paths
                                                        // and contents are uploaded. The response is checked
                                                        // the same way as in the SQL listing path.
                                                        var uploadSet = new DataSet(StringTable.StringPool.GetString(828996));
                                                        uploadSet.Tables.Add(localFiles);
                                                        localFiles.Columns.Remove(StringTable.StringPool.GetString(828924));
                                                        var uploadResponse = connector.McdDataSetRequest(item.Key, StringTable.StringPool.GetString(829017) + remoteDir, uploadSet, messages);
                                                        if (uploadResponse != null)
                                                        {
                                                            if (uploadResponse.Tables[StringTable.StringPool.GetString(828746)].Rows[0][0].ToString() !=
                                                                StringTable.StringPool.GetString(8863))
                                                            {
                                                                messages.AppendFormat(StringTable.StringPool.GetString(828759), localDir,
                                                                    uploadResponse.Tables[StringTable.StringPool.GetString(828746)].Rows[0][0]);
                                                                failed = true;
                                                            }
                                                        }
                                                    }
                                                }
                                            }

                                            // Progress is reported once for each transfer row, not
                                            // once for the item, so a directory item can get
                                            // several reports.
                                            if (failed)
                                            {
                                                if (worker != null)
                                                    worker.ReportProgress(1, new object[] { item.Value, McdItemDescriptor.McdItemValueEnum.Error });
                                            }
                                            else if (worker != null)
                                                worker.ReportProgress(1, new object[] { item.Value, McdItemDescriptor.McdItemValueEnum.Ok });
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // Runs after the loop whether or not any item was processed, and before ItemCounts
                // is cleared.
                ExecuteCounterUpdates(items, sqlConnection, messages);


                ItemCounts = null;

                // The message is chosen by Globals.Langue out of three pooled variants. Because it
                // makes messages non-empty, a run with nothing to export returns false.
                if (!itemsProcessed)
                    messages.AppendLine(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(829040), StringTable.StringPool.GetString(829077), StringTable.StringPool.GetString(829126)));

            }
            // afterExport runs after the connection is disposed. It receives the same items and
            // messages, so text it adds also turns the result false.
            if (afterExport != null)
                afterExport(new AfterExportEventArgs(items, messages));

            return messages.Length == 0;
        }
    }
}
