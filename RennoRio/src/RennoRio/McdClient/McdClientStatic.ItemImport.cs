/*
 * Runs an import that walks the item dictionary and, for each selected item whose key name passes
 * the prefix check and whose state is not yet Ok, brings its data in through the McdConnector over
 * one MercatorSqlConnection. Most keys go through RunMcdTransfer with a list of table names and
 * two query strings built from pooled SQL fragments, request parameters and global settings; some
 * then send a follow-up McdUpdate when the transfer returns true. The InDir key is handled inline:
 * it copies either SQL file-view content or plain folder files, row by row from a transfer table.
 * ItemCounts is reset at the start of a run, read by ExecuteCounterUpdates at the end and then set
 * back to null. The beforeImport and afterImport hooks bracket the run, and success means the
 * shared errors builder is still empty.
 */
using System;
using System.Data;
using System.Text;
using System.Data.SqlClient;
using System.Collections.Generic;

using MercatorApi;

using RennoRio._BaseClasses;

using RennoRio.Sig;

using MercatorController;



namespace RennoRio.McdClient
{
    public partial class McdClientStatic
    {
        /// <summary>
        /// Tells whether path resolves to a location inside folder, or any level below it. Both
        /// values go through Path.GetFullPath, so relative parts such as ".." are resolved before
        /// comparing. A null or empty folder means the current directory. The comparison ignores
        /// case.
        /// </summary>
        private static bool IsPathWithinFolder(string path, string folder)
        {
            try
            {
                // A null or empty folder becomes ".", so GetFullPath resolves it against the
                // current working directory.
                string fullFolder = System.IO.Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder);
                // The trailing separator is needed so that a sibling folder sharing a name prefix
                // does not match. For example, folder C:\data becomes C:\data\, and C:\data2\x.txt
                // then fails the StartsWith test.
                if (fullFolder.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()) == false)
                {
                    fullFolder += System.IO.Path.DirectorySeparatorChar;
                }
                // Because the folder always ends with a separator, a path equal to the folder
                // itself, without a trailing separator, returns false.
                string fullPath = System.IO.Path.GetFullPath(path);
                return fullPath.StartsWith(fullFolder, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                // Any exception from GetFullPath, such as an invalid or unsupported path, counts
                // as outside the folder, so the caller rejects the file.
                return false;
            }
        }

        /// <summary>
        /// Returns true only when errors is empty at the end. Text already in the builder before
        /// the call therefore also gives false. Items are processed in dictionary order, and worker
        /// may be null, in which case no progress is reported for InDir rows.
        /// </summary>
        internal static bool RunMcdImport(McdConnector connector, Dictionary<McdClientClasses.McdBaseDicoKeyEnum, McdClientClasses.McdItemDescriptor> items, Dictionary<string, string> parameters, StringBuilder errors, ExclusiveBackgroundWorker worker)
        {
            // The beforeImport handler can inspect the items and the error builder and set Cancel
            // to stop the run before any connection is opened. A cancelled run returns without
            // raising afterImport.
            if (beforeImport != null)
            {
                BeforeImportEventArgs args = new BeforeImportEventArgs(items, errors);
                beforeImport(args);
                if (args.Cancel == true)
                {
                    errors.AppendLine(StringTable.StringPool.GetString(829904));
                    return false;
                }
            }
            // One connection is shared by every transfer in this run and is disposed when the
            // block ends. An early return on a missing connection also skips afterImport.
            using (MercatorSqlConnection connection = new MercatorSqlConnection(Globals.RepDataValue, false))
            {
                if (connection.Connection == null)
                {
                    errors.AppendLine(StringTable.StringPool.GetString(829965));
                    return false;
                }
                // Set when any eligible item is attempted, or when an InDir row completes. If it
                // stays false, the closing message about nothing done is added to errors, which
                // makes the method return false.
                bool somethingDone = false;
                // A fresh dictionary for this run. It stays set while ExecuteCounterUpdates runs
                // and is cleared to null right after.
                ItemCounts = new Dictionary<string, long>();
                foreach (KeyValuePair<McdClientClasses.McdBaseDicoKeyEnum, McdClientClasses.McdItemDescriptor> entry in items)
                {
                    // Only selected items whose key name passes the pooled prefix test and whose
                    // state is not Ok are processed, so items already marked Ok are skipped on a
                    // rerun.
                    if (entry.Value.Selected == true)
                    {
                        if (entry.Key.ToString().StartsWith(StringTable.StringPool.GetString(725292)) == true)
                        {
                            if (entry.Value.Value != McdClientClasses.McdItemDescriptor.McdItemValueEnum.Ok)
                            {
                                // Marked before the transfer runs, so an attempted item counts
                                // even if its transfer then reports an error.
                                somethingDone = true;
                                if (entry.Key == McdClientClasses.McdBaseDicoKeyEnum.InMagasins)
                                {
                                    string depotFilter;
                                    // The depot filter has three outcomes. The value at 10951
                                    // gives no filter. The value at 814134 formats one template
                                    // with the default depot. Any other value, or a missing
                                    // parameter, formats the other template with the same depot.
                                    if (parameters.ContainsKey(StringTable.StringPool.GetString(814113)) == true)
                                    {
                                        if (parameters[StringTable.StringPool.GetString(814113)] == StringTable.StringPool.GetString(10951))
                                        {
                                            depotFilter = "";
                                        }
                                        else if (parameters[StringTable.StringPool.GetString(814113)] == StringTable.StringPool.GetString(814134))
                                        {
                                            // The default depot code goes through Api.UnquoteSql
                                            // before it is placed in the SQL template.
                                            depotFilter = string.Format(StringTable.StringPool.GetString(830054), Api.UnquoteSql(Globals.DepotDefCustom));
                                        }
                                        else
                                        {
                                            depotFilter = string.Format(StringTable.StringPool.GetString(830190), Api.UnquoteSql(Globals.DepotDefCustom));
                                        }
                                    }
                                    else
                                    {
                                        depotFilter = string.Format(StringTable.StringPool.GetString(830190), Api.UnquoteSql(Globals.DepotDefCustom));
                                    }
                                    // The same depotFilter is put into the query twice, once after
                                    // each of two pooled fragments, so both parts of the query get
                                    // the same depot restriction.
                                    RunMcdTransfer(McdClientClasses.McdBaseDicoKeyEnum.InMagasins, new string[] { StringTable.StringPool.GetString(814370), StringTable.StringPool.GetString(814381) }, entry.Value, errors, worker, connector, connection, StringTable.StringPool.GetString(814609) + depotFilter + StringTable.StringPool.GetString(814648) + depotFilter, StringTable.StringPool.GetString(814826));
                                }
                                else if (entry.Key == McdClientClasses.McdBaseDicoKeyEnum.InDevises)
                                {
                                    // Each fixed-key branch below passes RunMcdTransfer the key,
                                    // the table names involved, the descriptor, the shared error
                                    // builder, worker, connector and connection, and then two
                                    // pooled query strings.
                                    RunMcdTransfer(entry.Key, new string[] { StringTable.StringPool.GetString(33204), StringTable.StringPool.GetString(815014) }, entry.Value, errors, worker, connector, connection, StringTable.StringPool.GetString(815031), StringTable.StringPool.GetString(815124));
                                }
                                else if (entry.Key == McdClientClasses.McdBaseDicoKeyEnum.InModesPaiement)
                                {
                                    RunMcdTransfer(entry.Key, new string[] { StringTable.StringPool.GetString(142669) }, entry.Value, errors, worker, connector, connection, StringTable.StringPool.GetString(815822), StringTable.StringPool.GetString(815861));
                                }
                                else if (entry.Key == McdClientClasses.McdBaseDicoKeyEnum.InCondit)
                                {
                                    RunMcdTransfer(entry.Key, new string[] { StringTable.StringPool.GetString(307636) }, entry.Value, errors, worker, connector, connection, StringTable.StringPool.GetString(815930), StringTable.StringPool.GetString(815971));
                                }
                                else if (entry.Key == McdClientClasses.McdBaseDicoKeyEnum.InVat)
                                {
                                    RunMcdTransfer(entry.Key, new string[] { StringTable.StringPool.GetString(85732) }, entry.Value, errors, worker, connector, connection, StringTable.StringPool.GetString(830249), StringTable.StringPool.GetString(830284));
                                }
                                else if (entry.Key == McdClientClasses.McdBaseDicoKeyEnum.InReps)
                                {
                                    RunMcdTransfer(entry.Key, new string[] { StringTable.StringPool.GetString(816044) }, entry.Value, errors, worker, connector, connection, StringTable.StringPool.GetString(816053), StringTable.StringPool.GetString(816090));
                                }
                                else if (entry.Key == McdClientClasses.McdBaseDicoKeyEnum.InRFS)
                                {
                                    RunMcdTransfer(entry.Key, new string[] { StringTable.StringPool.GetString(816155), StringTable.StringPool.GetString(816168), StringTable.StringPool.GetString(816185) }, entry.Value, errors, worker, connector, connection, StringTable.StringPool.GetString(816202), StringTable.StringPool.GetString(830345));
                                }
                                else if (entry.Key == McdClientClasses.McdBaseDicoKeyEnum.InMagasins)
                                {
                                    RunMcdTransfer(entry.Key, new string[] { StringTable.StringPool.GetString(142680) }, entry.Value, errors, worker, connector, connection, StringTable.StringPool.GetString(816700), StringTable.StringPool.GetString(816745) + string.Format(StringTable.StringPool.GetString(816866), Api.UnquoteSql(Globals.DepotDefCustom)));
                                }
                                else if (entry.Key == McdClientClasses.McdBaseDicoKeyEnum.InTarifs)
                                {
                                    RunMcdTransfer(entry.Key, new string[] { StringTable.StringPool.GetString(142697) }, entry.Value, errors, worker, connector, connection, StringTable.StringPool.GetString(816957), StringTable.StringPool.GetString(816998));
                                }
                                else if (entry.Key == McdClientClasses.McdBaseDicoKeyEnum.InGammes)
                                {
                                    RunMcdTransfer(entry.Key, new string[] { StringTable.StringPool.GetString(817071), StringTable.StringPool.GetString(817084) }, entry.Value, errors, worker, connector, connection, StringTable.StringPool.GetString(817099), StringTable.StringPool.GetString(817188));
                                }
                                else if (MatchesSig(entry.Key, StringTable.StringPool.GetString(817406)) == true)
                                {
                                    // The table name is a pooled prefix plus the key name without
                                    // its first five characters. One specific result is swapped
                                    // for another pooled name before the transfer.
                                    string tableName = StringTable.StringPool.GetString(817413) + entry.Key.ToString().Substring(5);
                                    if (tableName == StringTable.StringPool.GetString(817422))
                                    {
                                        tableName = StringTable.StringPool.GetString(817441);
                                    }
                                    // The first query is a pooled fragment followed by the table
                                    // name, and the second formats the table name into a template.
                                    RunMcdTransfer(entry.Key, new string[] { tableName }, entry.Value, errors, worker, connector, connection, StringTable.StringPool.GetString(716006) + tableName, string.Format(StringTable.StringPool.GetString(817458), tableName));
                                }
                                else if (MatchesSig(entry.Key, StringTable.StringPool.GetString(817543)) == true)
                                {
                                    string sigName = entry.Key.ToString().Substring(5);
                                    string repFilter = "";
                                    // Only the signaletic whose name matches the pooled value at
                                    // 26582 can get a rep filter. An empty or missing rep
                                    // parameter leaves repFilter empty.
                                    if (sigName == StringTable.StringPool.GetString(26582))
                                    {
                                        if (parameters.ContainsKey(StringTable.StringPool.GetString(830695)) == true)
                                        {
                                            if (parameters[StringTable.StringPool.GetString(830695)] != "")
                                            {
                                                string repCode = MercatorController.xFunctions.xLookUpString(StringTable.StringPool.GetString(816044), StringTable.StringPool.GetString(17453), parameters[StringTable.StringPool.GetString(830695)], StringTable.StringPool.GetString(33219)).TrimEnd();
                                                if (repCode != "")
                                                {
                                                    repFilter = string.Format(StringTable.StringPool.GetString(830712), Api.UnquoteSql(repCode));
                                                }
                                                else
                                                {
                                                    repFilter = StringTable.StringPool.GetString(830753);
                                                }
                                            }
                                        }
                                    }
                                    SigBase sig = _SigsStatic.SigByModule((_SigEnum)System.Enum.Parse(typeof(_SigEnum), entry.Key.ToString().Substring(5)));
                                    // The select template gets the name, its first letter in lower
                                    // case, the parameter keyed by a pooled prefix plus that first
                                    // letter (the indexer throws if it is absent), the rep filter
                                    // and the signaletic's trimmed field list. Extra pooled
                                    // clauses are appended to the second query when this is one of
                                    // two specific signaletics and the linked InArtLiens, InArtFou
                                    // or InTarCli item is also present and selected.
                                    RunMcdTransfer(entry.Key, new string[] { sigName }, entry.Value, errors, worker, connector, connection, string.Format(StringTable.StringPool.GetString(817550), sigName, sigName.Substring(0, 1).ToLower(), parameters[StringTable.StringPool.GetString(729127) + sigName.Substring(0, 1)], repFilter, sig.FieldsListForSelectRtrim), string.Format(StringTable.StringPool.GetString(817647), sigName) + (sigName == StringTable.StringPool.GetString(138199) && items.ContainsKey(McdClientClasses.McdBaseDicoKeyEnum.InArtLiens) == true && items[McdClientClasses.McdBaseDicoKeyEnum.InArtLiens].Selected == true ? StringTable.StringPool.GetString(817708) : "") + (sigName == StringTable.StringPool.GetString(138199) && items.ContainsKey(McdClientClasses.McdBaseDicoKeyEnum.InArtFou) == true && items[McdClientClasses.McdBaseDicoKeyEnum.InArtFou].Selected == true ? StringTable.StringPool.GetString(817809) : "") + (sigName == StringTable.StringPool.GetString(26582) && items.ContainsKey(McdClientClasses.McdBaseDicoKeyEnum.InTarCli) == true && items[McdClientClasses.McdBaseDicoKeyEnum.InTarCli].Selected == true ? StringTable.StringPool.GetString(817906) : ""));
                                }
                                else if (MatchesSig(entry.Key, StringTable.StringPool.GetString(717411)) == true)
                                {
                                    // Keys in this group drop their first eight characters, and
                                    // the rest is formatted into both queries.
                                    string suffix = entry.Key.ToString().Substring(8);
                                    RunMcdTransfer(entry.Key, new string[] { StringTable.StringPool.GetString(814381) }, entry.Value, errors, worker, connector, connection, string.Format(StringTable.StringPool.GetString(817999), suffix), string.Format(StringTable.StringPool.GetString(818098), suffix));
                                }
                                else if (entry.Key == McdClientClasses.McdBaseDicoKeyEnum.InArtLiens)
                                {
                                    RunMcdTransfer(entry.Key, new string[] { StringTable.StringPool.GetString(818240) }, entry.Value, errors, worker, connector, connection, string.Format(StringTable.StringPool.GetString(818257), parameters[StringTable.StringPool.GetString(811868)]), StringTable.StringPool.GetString(818435));
                                }
                                else if (entry.Key == McdClientClasses.McdBaseDicoKeyEnum.InArtFou)
                                {
                                    RunMcdTransfer(entry.Key, new string[] { StringTable.StringPool.GetString(818611) }, entry.Value, errors, worker, connector, connection, string.Format(StringTable.StringPool.GetString(818624), parameters[StringTable.StringPool.GetString(811868)]), StringTable.StringPool.GetString(818794));
                                }
                                else if (entry.Key == McdClientClasses.McdBaseDicoKeyEnum.InDispoAll)
                                {
                                    RunMcdTransfer(entry.Key, new string[] { StringTable.StringPool.GetString(818958) }, entry.Value, errors, worker, connector, connection, StringTable.StringPool.GetString(818969), StringTable.StringPool.GetString(819008));
                                }
                                else if (entry.Key == McdClientClasses.McdBaseDicoKeyEnum.InDispoDef)
                                {
                                    // Differs from InDispoAll only in the first query, which is
                                    // limited to the default depot. The second query is shared.
                                    RunMcdTransfer(entry.Key, new string[] { StringTable.StringPool.GetString(818958) }, entry.Value, errors, worker, connector, connection, string.Format(StringTable.StringPool.GetString(830808), Api.UnquoteSql(Globals.DepotDefCustom)), StringTable.StringPool.GetString(819008));
                                }
                                else if (entry.Key == McdClientClasses.McdBaseDicoKeyEnum.InTarCli)
                                {
                                    RunMcdTransfer(entry.Key, new string[] { StringTable.StringPool.GetString(184176) }, entry.Value, errors, worker, connector, connection, string.Format(StringTable.StringPool.GetString(819321), parameters[StringTable.StringPool.GetString(811851)]), StringTable.StringPool.GetString(819487));
                                }
                                else if (entry.Key == McdClientClasses.McdBaseDicoKeyEnum.InBaremes)
                                {
                                    // The ParamsMap settings choose one of three table sets. If
                                    // the first setting is absent or equals the 10951 value, one
                                    // table is used. Otherwise the second setting and the
                                    // application type choose between two tables and four tables.
                                    if (Globals.ParamsMap.ContainsKey(StringTable.StringPool.GetString(153810)) == false || Globals.ParamsMap[StringTable.StringPool.GetString(153810)] == StringTable.StringPool.GetString(10951))
                                    {
                                        RunMcdTransfer(entry.Key, new string[] { StringTable.StringPool.GetString(691310) }, entry.Value, errors, worker, connector, connection, StringTable.StringPool.GetString(819651), StringTable.StringPool.GetString(819694));
                                    }
                                    else if (Globals.ParamsMap.ContainsKey(StringTable.StringPool.GetString(153831)) == false || Globals.ParamsMap[StringTable.StringPool.GetString(153831)] == StringTable.StringPool.GetString(10951) || (Globals.MercatorAppl != MercatorAppl.MFACT || Globals.MercatorAppl == MercatorAppl.MFD))
                                    {
                                        RunMcdTransfer(entry.Key, new string[] { StringTable.StringPool.GetString(677740), StringTable.StringPool.GetString(691310) }, entry.Value, errors, worker, connector, connection, StringTable.StringPool.GetString(819771), StringTable.StringPool.GetString(819876));
                                    }
                                    else
                                    {
                                        RunMcdTransfer(entry.Key, new string[] { StringTable.StringPool.GetString(677740), StringTable.StringPool.GetString(691310), StringTable.StringPool.GetString(684508), StringTable.StringPool.GetString(691620) }, entry.Value, errors, worker, connector, connection, StringTable.StringPool.GetString(820064), StringTable.StringPool.GetString(820282));
                                    }
                                }
                                else if (entry.Key == McdClientClasses.McdBaseDicoKeyEnum.InV1 || entry.Key == McdClientClasses.McdBaseDicoKeyEnum.InV2 || entry.Key == McdClientClasses.McdBaseDicoKeyEnum.InV3 || entry.Key == McdClientClasses.McdBaseDicoKeyEnum.InV4 || entry.Key == McdClientClasses.McdBaseDicoKeyEnum.InV5 || entry.Key == McdClientClasses.McdBaseDicoKeyEnum.InV6 || entry.Key == McdClientClasses.McdBaseDicoKeyEnum.InV7 || entry.Key == McdClientClasses.McdBaseDicoKeyEnum.InA1 || entry.Key == McdClientClasses.McdBaseDicoKeyEnum.InA2 || entry.Key == McdClientClasses.McdBaseDicoKeyEnum.InA3 || entry.Key == McdClientClasses.McdBaseDicoKeyEnum.InA4 || entry.Key == McdClientClasses.McdBaseDicoKeyEnum.InA5 || entry.Key == McdClientClasses.McdBaseDicoKeyEnum.InA6 || entry.Key == McdClientClasses.McdBaseDicoKeyEnum.InA7)
                                {
                                    // The digit and the letter come from fixed positions in the
                                    // key name. For example, InA3 gives level "3" and typeLetter
                                    // "A", and InV1 gives "1" and "V".
                                    string level = entry.Key.ToString().Substring(3, 1);
                                    string typeLetter = entry.Key.ToString().Substring(2, 1);
                                    // When the letter equals the pooled value at 820666, the
                                    // transfer runs only if VersionNumber is at least 850.
                                    // Otherwise the item is silently skipped.
                                    if (typeLetter != StringTable.StringPool.GetString(820666) || Globals.VersionNumber >= 850)
                                    {
                                        // Both table names are a pooled prefix plus the level
                                        // digit. The follow-up update is sent only when
                                        // RunMcdTransfer returns true.
                                        if (RunMcdTransfer(entry.Key, new string[] { StringTable.StringPool.GetString(122198) + level, StringTable.StringPool.GetString(122413) + level }, entry.Value, errors, worker, connector, connection, string.Format(StringTable.StringPool.GetString(820669), level, typeLetter), string.Format(StringTable.StringPool.GetString(822121), level)))
                                        {
                                            string updateSql = string.Format(StringTable.StringPool.GetString(830893), level, typeLetter) + StringTable.StringPool.GetString(832535) + entry.Key.ToString() + StringTable.StringPool.GetString(824668);
                                            if (Globals.MainInstance.Customizer != null && Globals.MainInstance.Customizer is RennoRio.ICustomizers.IStringUpdater)
                                            {
                                                updateSql = ((RennoRio.ICustomizers.IStringUpdater)Globals.MainInstance.Customizer).StringUpdate(updateSql);
                                            }
                                            // The update is sent through the connector, not run on
                                            // the local connection, and it reports into the same
                                            // errors builder.
                                            connector.McdUpdate(entry.Key, updateSql, errors);
                                        }
                                    }
                                }
                                else if (entry.Key == McdClientClasses.McdBaseDicoKeyEnum.InCash)
                                {
                                    // The second query includes two optional pooled fragments.
                                    // Both are added only when the parameter at 825080 is present
                                    // and equals the 10951 value.
                                    if (RunMcdTransfer(entry.Key, new string[] { StringTable.StringPool.GetString(824720) }, entry.Value, errors, worker, connector, connection, StringTable.StringPool.GetString(824737), StringTable.StringPool.GetString(824820) + (parameters.ContainsKey(StringTable.StringPool.GetString(825080)) == true && parameters[StringTable.StringPool.GetString(825080)] == StringTable.StringPool.GetString(10951) ? StringTable.StringPool.GetString(825101) : "") + StringTable.StringPool.GetString(825212) + (parameters.ContainsKey(StringTable.StringPool.GetString(825080)) == true && parameters[StringTable.StringPool.GetString(825080)] == StringTable.StringPool.GetString(10951) ? StringTable.StringPool.GetString(825478) : "") + StringTable.StringPool.GetString(825589)))
                                    {
                                        string cashUpdateSql = StringTable.StringPool.GetString(825660) + entry.Key.ToString() + StringTable.StringPool.GetString(825781);
                                        if (Globals.MainInstance.Customizer != null && Globals.MainInstance.Customizer is RennoRio.ICustomizers.IStringUpdater)
                                        {
                                            cashUpdateSql = ((RennoRio.ICustomizers.IStringUpdater)Globals.MainInstance.Customizer).StringUpdate(cashUpdateSql);
                                        }
                                        connector.McdUpdate(entry.Key, cashUpdateSql, errors);
                                    }
                                }
                                else if (entry.Key == McdClientClasses.McdBaseDicoKeyEnum.InMisc)
                                {
                                    // From MercatorVersion 830 on, a second table is transferred
                                    // with different queries. The follow-up update SQL is the same
                                    // in both version branches.
                                    if (Globals.MercatorVersion < 830)
                                    {
                                        if (RunMcdTransfer(entry.Key, new string[] { StringTable.StringPool.GetString(267723) }, entry.Value, errors, worker, connector, connection, StringTable.StringPool.GetString(825861), StringTable.StringPool.GetString(825944)))
                                        {
                                            string miscUpdateSql = StringTable.StringPool.GetString(826404) + entry.Key.ToString() + StringTable.StringPool.GetString(825781);
                                            if (Globals.MainInstance.Customizer != null && Globals.MainInstance.Customizer is RennoRio.ICustomizers.IStringUpdater)
                                            {
                                                miscUpdateSql = ((RennoRio.ICustomizers.IStringUpdater)Globals.MainInstance.Customizer).StringUpdate(miscUpdateSql);
                                            }
                                            connector.McdUpdate(entry.Key, miscUpdateSql, errors);
                                        }
                                    }
                                    else if (Globals.MercatorVersion >= 830)
                                    {
                                        if (RunMcdTransfer(entry.Key, new string[] { StringTable.StringPool.GetString(267723), StringTable.StringPool.GetString(267708) }, entry.Value, errors, worker, connector, connection, StringTable.StringPool.GetString(832562), StringTable.StringPool.GetString(826999)))
                                        {
                                            string miscUpdateSql = StringTable.StringPool.GetString(826404) + entry.Key.ToString() + StringTable.StringPool.GetString(825781);
                                            if (Globals.MainInstance.Customizer != null && Globals.MainInstance.Customizer is RennoRio.ICustomizers.IStringUpdater)
                                            {
                                                miscUpdateSql = ((RennoRio.ICustomizers.IStringUpdater)Globals.MainInstance.Customizer).StringUpdate(miscUpdateSql);
                                            }
                                            connector.McdUpdate(entry.Key, miscUpdateSql, errors);
                                        }
                                    }
                                }
                                else if (entry.Key == McdClientClasses.McdBaseDicoKeyEnum.InExtGen)
                                {
                                    RunMcdTransfer(entry.Key, new string[] { StringTable.StringPool.GetString(732475) }, entry.Value, errors, worker, connector, connection, StringTable.StringPool.GetString(833042), StringTable.StringPool.GetString(833436));
                                }
                                else if (entry.Key == McdClientClasses.McdBaseDicoKeyEnum.InDir)
                                {
                                    // The failed flag is declared once for the whole InDir item
                                    // and is not reset between rows. Each row's progress report
                                    // reflects this flag.
                                    bool failed = false;
                                    // The transfer table gives one row per source and target
                                    // folder pair. A null table is logged with Api.GetLastError,
                                    // and nothing more is done for this item.
                                    DataTable dirTable = GetTransferTable(false, connection);
                                    if (dirTable == null)
                                    {
                                        errors.AppendLine(StringTable.StringPool.GetString(827535) + Api.GetLastError());
                                        failed = true;
                                    }
                                    else
                                    {
                                        foreach (DataRow dirRow in dirTable.Rows)
                                        {
                                            string sourcePath = Api.AddBS(dirRow[StringTable.StringPool.GetString(1450)].ToString().Trim());
                                            string targetPath = Api.AddBS(dirRow[StringTable.StringPool.GetString(827568)].ToString().Trim());
                                            // A pair is synced through SQL only when both paths
                                            // pass IsPathForSqlFileView, and through the file
                                            // system only when neither does. If just one passes,
                                            // neither branch runs for that row.
                                            if (Api.IsPathForSqlFileView(sourcePath) == true)
                                            {
                                                if (Api.IsPathForSqlFileView(targetPath) == true)
                                                {
                                                    // Reads the local rows for this source and target
                                                    // pair, with both paths bound as Char parameters.
                                                    DataSet existing = Api.Zselect(connection, StringTable.StringPool.GetString(833535), new MercatorSqlParam(StringTable.StringPool.GetString(828469), sourcePath, SqlDbType.Char), new MercatorSqlParam(StringTable.StringPool.GetString(828490), targetPath, SqlDbType.Char));
                                                    if (existing == null)
                                                    {
                                                        errors.AppendLine(StringTable.StringPool.GetString(833925) + Api.GetLastError());
                                                        failed = true;
                                                    }
                                                    else
                                                    {
                                                        // Trailing spaces are trimmed from the fetched rows
                                                        // before they are sent, since the parameters are
                                                        // fixed-length Char.
                                                        Api.TrimEndDataTable(existing.Tables[0]);
                                                        // The existing rows are sent to the connector
                                                        // together with the target path, and the returned
                                                        // DataSet holds the rows to apply locally. A null
                                                        // response marks failure, and any message is
                                                        // expected to be in errors already.
                                                        DataSet response = connector.McdDataSetRequest(McdClientClasses.McdBaseDicoKeyEnum.InDir, StringTable.StringPool.GetString(833968) + targetPath, existing, errors);
                                                        if (response == null)
                                                        {
                                                            failed = true;
                                                        }
                                                        else if (Api.BulkDataTable(response.Tables[0], StringTable.StringPool.GetString(833987), connection.Connection, null, StringTable.StringPool.GetString(834006)) == false)
                                                        {
                                                            errors.AppendLine(StringTable.StringPool.GetString(834017) + Api.GetLastError());
                                                            failed = true;
                                                        }
                                                        else
                                                        {
                                                            string sqlText = StringTable.StringPool.GetString(834062);
                                                            using (SqlCommand cmd = new SqlCommand(sqlText, connection.Connection))
                                                            {
                                                                cmd.Parameters.AddWithValue(StringTable.StringPool.GetString(828469), sourcePath).SqlDbType = SqlDbType.Char;
                                                                cmd.Parameters.AddWithValue(StringTable.StringPool.GetString(828490), targetPath).SqlDbType = SqlDbType.Char;
                                                                if (Api.SqlExec(cmd) == false)
                                                                {
                                                                    errors.AppendLine(StringTable.StringPool.GetString(835968) + Api.GetLastError());
                                                                    failed = true;
                                                                }
                                                                else
                                                                {
                                                                    // somethingDone is set only after the final SQL
                                                                    // statement succeeds, not after the bulk load alone.
                                                                    somethingDone = true;
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            if (Api.IsPathForSqlFileView(sourcePath) == false)
                                            {
                                                if (Api.IsPathForSqlFileView(targetPath) == false)
                                                {
                                                    // The local folder's files come back as a table from
                                                    // DirectoryContentSha1 and are wrapped in a new
                                                    // DataSet for the request.
                                                    DataTable localFiles = Api.DirectoryContentSha1(sourcePath);
                                                    DataSet request = new DataSet(StringTable.StringPool.GetString(828996));
                                                    request.Tables.Add(localFiles);
                                                    foreach (DataRow fileRow in localFiles.Rows)
                                                    {
                                                        // Each file path is rewritten from the local prefix
                                                        // to the target prefix, ignoring case. For example,
                                                        // with source C:\Loc\ and target D:\Rem\,
                                                        // C:\Loc\a\b.txt is sent as D:\Rem\a\b.txt.
                                                        fileRow[StringTable.StringPool.GetString(803157)] = Api.ReplaceEx(fileRow[StringTable.StringPool.GetString(803157)].ToString(), sourcePath, targetPath, StringComparison.InvariantCultureIgnoreCase);
                                                    }
                                                    // The connector gets the rewritten list and returns
                                                    // rows whose path and content are written locally.
                                                    // Going by the loop below, those are the files to
                                                    // store.
                                                    DataSet received = connector.McdDataSetRequest(McdClientClasses.McdBaseDicoKeyEnum.InDir, StringTable.StringPool.GetString(836013) + targetPath, request, errors);
                                                    if (received == null)
                                                    {
                                                        failed = true;
                                                    }
                                                    else
                                                    {
                                                        foreach (DataRow receivedRow in received.Tables[0].Rows)
                                                        {
                                                            string localPath = Api.ReplaceEx(receivedRow[StringTable.StringPool.GetString(803157)].ToString(), targetPath, sourcePath, StringComparison.InvariantCultureIgnoreCase);
                                                            // A returned path that resolves outside the source
                                                            // folder, for example through ".." parts, is logged
                                                            // and skipped, and the other rows are still written.
                                                            if (IsPathWithinFolder(localPath, sourcePath) == false)
                                                            {
                                                                errors.AppendLine(StringTable.StringPool.GetString(836034) + localPath);
                                                                failed = true;
                                                                continue;
                                                            }
                                                            try
                                                            {
                                                                // Creates any missing subfolders before writing, so
                                                                // files in nested folders land in place.
                                                                System.IO.Directory.CreateDirectory(Api.JustPath(localPath));
                                                                // Overwrites any existing file. A content cell that
                                                                // is not a byte array throws, and the catch below
                                                                // logs it.
                                                                System.IO.File.WriteAllBytes(localPath, (byte[])receivedRow[StringTable.StringPool.GetString(672910)]);
                                                                somethingDone = true;
                                                            }
                                                            catch (Exception ex)
                                                            {
                                                                // An I/O or cast failure on one file is logged with
                                                                // its path and the exception message. The loop then
                                                                // goes on with the next file.
                                                                errors.AppendLine(StringTable.StringPool.GetString(836034) + localPath + StringTable.StringPool.GetString(5496) + ex.Message);
                                                                failed = true;
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            // Progress is reported once per folder row, with the
                                            // item's descriptor and Error or Ok, so the caller can
                                            // update that item's displayed state.
                                            if (failed)
                                            {
                                                if (worker != null)
                                                {
                                                    worker.ReportProgress(1, new object[] { entry.Value, McdClientClasses.McdItemDescriptor.McdItemValueEnum.Error });
                                                }
                                            }
                                            else if (worker != null)
                                            {
                                                worker.ReportProgress(1, new object[] { entry.Value, McdClientClasses.McdItemDescriptor.McdItemValueEnum.Ok });
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // Runs after every item has been handled, while ItemCounts is still set. The field
                // is then cleared so it is null outside an import run.
                ExecuteCounterUpdates(items, connection, errors);
                ItemCounts = null;
                if (somethingDone == false)
                {
                    // Iif_langue picks one of three pooled messages according to Globals.Langue.
                    errors.AppendLine(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(534331), StringTable.StringPool.GetString(534368), StringTable.StringPool.GetString(534417)));
                }
            }
            // Raised whenever the connection opened, even when errors were recorded, so handlers
            // can add to or inspect errors before the result is computed.
            if (afterImport != null)
            {
                afterImport(new AfterImportEventArgs(items, errors));
            }
            // The result depends only on whether the errors builder is empty. Failures reported
            // only through worker progress do not change it unless text was also appended.
            return errors.Length == 0;
        }
    }
}
