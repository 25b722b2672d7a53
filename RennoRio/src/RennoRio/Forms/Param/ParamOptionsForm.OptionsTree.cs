/*
 * Fills the options form when it loads: it reads the option rows, builds the tree of options and
 * parameter files, and fills the filter combo. The handler first reads a per-process flag into
 * isEditable. It then loads the option rows, from the Tunnel when IsMajuroFlag is false and from
 * one batched SQL query when it is true, and normalizes their descriptions. It joins that table to
 * a document table read from resources and adds one top-level node per option row through
 * BuildParamNode. It then gathers parameter-file entries in a dictionary and adds a folder node
 * for each, with rows read from a DBF file or copied from the query's second table. Last, it
 * attaches queued child nodes, including a path editor under rootNode, and fills filterCombo. The
 * shared fields dataSet, isEditable, rootNode, accountingNode, changeState, currentPath and
 * childNodeItems carry state into later handlers. Each early exit before the tree is built
 * disables acceptButton, except a missing resource dataset.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using DevComponents.AdvTree;
using Dialogs2;
using MercatorApi;
using MercatorIni;
using RennoRio._BaseClasses;
using RennoRio.Forms.Mcd;
using RennoRio.Forms.Param.ParamClasses;
using RennoRio.ICustomizers;
using RennoRio.Interfaces;
using RennoRio.McdClient;
using RennoRio.Sig;

namespace RennoRio.Forms.Param
{
    /// <summary>
    /// Formulaire des options
    /// </summary>
    public partial class ParamOptionsForm : BaseForm, IExternalForm
    {
        /// <summary>
        /// Each early return leaves the tree unbuilt; most of them disable acceptButton first.
        /// isEditable, set in the first block, later turns off the context-menu items (each gets
        /// Enabled = !isEditable) and cancelButton, so it must be known before any node is made.
        /// </summary>
        private void PopulateOptionsTree(object sender, EventArgs eventargs)
        {
            copyPanel.ApplyLabelStyle();
            copyPanel.Text = "";
            sidePanel.BackColor = Globals.FormBackColorValue;
            // When fromEasyJob is true this block is skipped and isEditable keeps whatever value
            // the field already had. When the connection or the query fails, isEditable becomes
            // true.
            if (!fromEasyJob)
            {
                using (var conn = new MercatorSqlConnection(Globals.RepDataValue, true))
                {
                    if (conn.Connection == null)
                    {
                        isEditable = true;
                    }
                    else
                    {
                        string sSql = StringPool.GetString(1502205);
                        // The read runs inside a transaction: it is committed once the flag is
                        // read and rolled back when Zselect returns null. The using blocks dispose
                        // the command, the transaction and the connection in reverse order.
                        using (SqlTransaction transaction = conn.Connection.BeginTransaction())
                        {
                            using (var command = new SqlCommand(sSql, conn.Connection, transaction))
                            {
                                // The dataSet field is only borrowed here to read the flag. Both
                                // later branches assign it again (the Tunnel read or the Majuro
                                // query), so these rows never reach the tree.
                                dataSet = Api.Zselect(conn.Connection, command, new MercatorSqlParam(StringPool.GetString(26502), Globals.SpIdValue));
                                if (dataSet == null)
                                {
                                    Api.SafeRollback(transaction);
                                    isEditable = true;
                                }
                                else
                                {
                                    // The flag comes from the first row of the first returned
                                    // table, converted with Convert.ToBoolean.
                                    isEditable = Convert.ToBoolean(dataSet.Tables[0].Rows[0][StringPool.GetString(693261)]);
                                    Api.SafeCommit(transaction);
                                }
                            }
                        }
                    }
                }
            }
            // The Tunnel path sends a command, reads the option dataset from XML, then sends a
            // second command. The XML read has to sit between the two DoCmd calls.
            if (!Globals.IsMajuroFlag)
            {
                Globals.TunnelInstance.DoCmd(StringPool.GetString(1502744), true);
                dataSet = Globals.TunnelInstance.DataSetFromXml(StringPool.GetString(1502785));
                Globals.TunnelInstance.DoCmd(StringPool.GetString(1502820));
            }
            else
            {
                // The config file is looked up under MainDir. The ini value is trimmed before the
                // comparison, so leading or trailing spaces do not change the result.
                var configFile = Globals.MainDir + StringPool.GetString(1502869);
                var theButtonActif = new IniFile(configFile).IniReadValue(StringPool.GetString(361324), StringPool.GetString(1502900)).Trim() == StringPool.GetString(81429);
                // The query text is built from fixed fragments. Language, application kind and the
                // ini flag decide whether three of them are included. The whole text later goes
                // through String.Format with Globals.Langue as {0}, so any literal brace in a
                // fragment has to be doubled.
                var sqlClause = StringPool.GetString(1502925)
                                 + (Globals.Langue != ApiLangues.E ? StringPool.GetString(1503095) : "")
                                 + StringPool.GetString(1503156)
                                 + (Globals.ApplicationKind == MercatorAppl.MCD || Globals.ApplicationKind == MercatorAppl.MFD ? "" : StringPool.GetString(1503574))
                                 + (theButtonActif ? StringPool.GetString(1503776) : "")
                                 + StringPool.GetString(1503827);
                // With an accounting alias, one more fragment is appended with the alias
                // upper-cased. The query then returns an extra result set, which becomes the last
                // table and is renamed after the read.
                if (!string.IsNullOrEmpty(Globals.AccountingAliasValue))
                {
                    sqlClause = sqlClause + StringPool.GetString(1505793) + Globals.AccountingAliasValue.ToUpper() + StringPool.GetString(1505896);
                }
                using (var cnn = new MercatorSqlConnection(Globals.RepDataValue, true))
                {
                    // Without a connection the form cannot save anything: acceptButton is disabled
                    // and the handler stops before any node exists.
                    if (cnn.Connection == null)
                    {
                        acceptButton.Enabled = false;
                        return;
                    }
                    // TempIdent is a suffix shared by the bulk-loaded temporary table name and the
                    // prefix built from it, so both refer to the same table.
                    cnn.TempIdent = Api.Ident();
                    if (Globals.MainInstance.IsExternalAccountingSupportedByMajuro())
                    {
                        // The accounting rows come from a resource XML named after the lower-cased
                        // alias. When the option is set, two extra rows are appended, each with
                        // two values.
                        DataTable accountingTable = Globals.MainResourcesInstance.XmlToDataTable(Globals.AccountingAliasValue.ToLower() + StringPool.GetString(361271));
                        if (Globals.OptionsValue.Contains(StringPool.GetString(752087)))
                        {
                            accountingTable.Rows.Add(StringPool.GetString(1505901), StringPool.GetString(1878));
                            accountingTable.Rows.Add(StringPool.GetString(1505922), StringPool.GetString(1878));
                        }
                        // If the bulk copy into the temporary table fails, the query that reads it
                        // cannot run. The handler therefore disables acceptButton and returns.
                        if (!Api.BulkDataTable(accountingTable, StringPool.GetString(1505943) + cnn.TempIdent, cnn.Connection, null, StringPool.GetString(1505972)))
                        {
                            acceptButton.Enabled = false;
                            return;
                        }
                        // The prefix is formatted with {0} = TempIdent and {1} = the upper-cased
                        // alias. One of two fragments is chosen by the same option test as above.
                        // It is prepended, so it runs ahead of the main query.
                        sqlClause = String.Format(StringPool.GetString(1505987), cnn.TempIdent, Globals.AccountingAliasValue.ToUpper()) + (Globals.OptionsValue.Contains(StringPool.GetString(752087)) ? String.Format(StringPool.GetString(1506693), cnn.TempIdent, Globals.AccountingAliasValue.ToUpper()) : String.Format(StringPool.GetString(1506365), cnn.TempIdent, Globals.AccountingAliasValue.ToUpper()))
                                    + sqlClause;
                    }
                    // For MCD with the module present, one formatted statement per
                    // BuildOptionInfoMap entry is prepended: the key plus five values, each passed
                    // through UnquoteSql. Because this runs after the accounting prefix is added,
                    // the final batch order is option statements, then accounting prefix, then the
                    // main query.
                    if (Globals.McdAvailable && _Divers.IsModuleSelnora(StringPool.GetString(734716)))
                    {
                        StringBuilder sbToExecAndF;
                        sbToExecAndF = new StringBuilder();
                        foreach (var item in BuildOptionInfoMap())
                        {
                            sbToExecAndF.AppendFormat(StringPool.GetString(1507439), item.Key, Api.UnquoteSql(item.Value.FirstValue), Api.UnquoteSql(item.Value.SecondValue), Api.UnquoteSql(item.Value.ThirdValue), Api.UnquoteSql(item.Value.FourthValue), Api.UnquoteSql(item.Value.FifthValue));
                        }
                        // The trailing line break keeps the last generated statement apart from
                        // the text that follows it.
                        sbToExecAndF.AppendLine();
                        sqlClause = sbToExecAndF.ToString() + sqlClause;
                    }
                    // The whole batch is formatted with the language and run on the open
                    // connection. A failure leaves dataSet null, which the common check further
                    // down catches.
                    dataSet = Api.Zselect(cnn, String.Format(sqlClause, Globals.Langue));
                }
                if (dataSet != null)
                {
                    if (!string.IsNullOrEmpty(Globals.AccountingAliasValue))
                    {
                        // The last table is renamed so the Majuro parameter-file step can find the
                        // accounting rows by name, whatever number of tables came before it.
                        dataSet.Tables[dataSet.Tables.Count - 1].TableName = StringPool.GetString(1507885);
                    }

                    // Trailing blanks are trimmed before the comparisons below, because exact
                    // string equality would fail on padded values.
                    Api.TrimEndDataSet(dataSet);
                    foreach (DataRow rowx in dataSet.Tables[0].Rows)
                    {
                        string stringxBusinessID = rowx[StringPool.GetString(9782)].ToString();
                        string stringxBusinessDescription = rowx[StringPool.GetString(1450)].ToString();
                        // Rows are skipped when the first three characters of the ID match any of
                        // three prefixes, when the ID equals one value, or when the description
                        // equals another. For every other row, two placeholders in the description
                        // are replaced with upper-cased language text from Iif_langue (indexes 2
                        // and 3).
                        if (Api.Left(stringxBusinessID, 3) != StringPool.GetString(23985)
                            && Api.Left(stringxBusinessID, 3) != StringPool.GetString(1507936)
                            && Api.Left(stringxBusinessID, 3) != StringPool.GetString(978646)
                            && stringxBusinessID != StringPool.GetString(851050)
                            && stringxBusinessDescription != StringPool.GetString(1507943))
                        {
                            rowx[StringPool.GetString(1450)] = stringxBusinessDescription
                                .Replace(StringPool.GetString(1878), Api.Iif_langue(Globals.Langue, 2).ToUpper())
                                .Replace(StringPool.GetString(10951), Api.Iif_langue(Globals.Langue, 3).ToUpper());
                        }
                    }
                }
                // This sits inside the Majuro branch only. A null descriptor list from the MCD
                // options disables acceptButton and ends the handler.
                if (Globals.McdAvailable)
                {
                    itemDescriptors = McdClientStatic.BuildItemDescriptors(McdForm.LoadOptions());
                    if (itemDescriptors == null)
                    {
                        acceptButton.Enabled = false;
                        return;
                    }
                }
            }
            // This check is shared by both loading paths. A null dataset or one with no tables
            // stops the handler with acceptButton disabled.
            if (dataSet == null || dataSet.Tables.Count < 1)
            {
                acceptButton.Enabled = false;
                return;
            }
            // The options table is renamed here. The relation, the top-level node loop and the
            // Majuro clone later find it by this name.
            dataSet.Tables[0].TableName = StringPool.GetString(1507956);
            Api.TrimEndDataTable(dataSet.Tables[0]);
            // Only the first row matching the filter is changed. Its description is swapped when
            // it exactly equals one of the two placeholder values; any other text is left as it
            // is.
            DataRow[] findRows = dataSet.Tables[0].Select(StringPool.GetString(1507969));
            if (findRows.Length > 0)
            {
                if (findRows[0][StringPool.GetString(1450)].ToString() == StringPool.GetString(1878))
                {
                    findRows[0][StringPool.GetString(1450)] = StringPool.GetString(809266);
                }
                else if (findRows[0][StringPool.GetString(1450)].ToString() == StringPool.GetString(10951))
                {
                    findRows[0][StringPool.GetString(1450)] = StringPool.GetString(4747);
                }
            }
            // The customizer runs after the options table is named and normalized, but before the
            // document table and any node are added.
            if (customizer != null && customizer is IFormLoadCustomizer)
            {
                var loadCustomizer = (IFormLoadCustomizer) customizer;
                loadCustomizer.FormLoadCustomize(this);
            }
            // A null resource dataset ends the handler before BeginUpdate. Unlike the other exits,
            // acceptButton stays enabled while the tree stays empty.
            var casesADocumentsDataSet = Globals.MainResourcesInstance.XmlToDataSet(StringPool.GetString(1508004));
            if (casesADocumentsDataSet == null)
            {
                return;
            }
            var casesADocumentsTable = casesADocumentsDataSet.Tables[0];
            casesADocumentsTable.TableName = StringPool.GetString(1508031);
            // A DataTable can belong to only one DataSet, so it must be removed from its source
            // before it is added to dataSet.
            casesADocumentsDataSet.Tables.Remove(casesADocumentsTable);
            dataSet.Tables.Add(casesADocumentsTable);
            // For MTD with that module, the first row matching the filter in the document table
            // gets its column set to 8.
            if (Globals.ApplicationKind == MercatorAppl.MTD)
            {
                if (_Divers.IsModuleSelnora(StringPool.GetString(60805)))
                {
                    DataRow[] selectRows = dataSet.Tables[
                        StringPool.GetString(1508031)].Select(StringPool.GetString(1508050));
                    if (selectRows.Length > 0)
                    {
                        selectRows[0][StringPool.GetString(1189068)] = 8;
                    }
                }
            }
            DataColumn column1 = dataSet.Tables[StringPool.GetString(1507956)].Columns[StringPool.GetString(69816)];
            DataColumn column2 = dataSet.Tables[StringPool.GetString(1508031)].Columns[StringPool.GetString(69816)];
            // The relation links the two tables on a column with the same name. Passing false for
            // createConstraints adds no unique or foreign-key constraint, so document rows without
            // a matching option row are still allowed.
            dataSet.Relations.Add(new DataRelation(StringPool.GetString(1508085), column1, column2, false));
            // BeginUpdate holds repainting until EndUpdate, after every node and child has been
            // added.
            optionsTree.BeginUpdate();
            optionsTree.AllowDrop = false;
            optionsTree.AfterNodeSelect += UpdateInfoPanel;
            foreach (DataRow row3 in dataSet.Tables[StringPool.GetString(1507956)].Rows)
            {
                // A null parent and the none descriptor make each options-table row a top-level
                // node.
                BuildParamNode(row3, null, OtherParamsDescriptorExternalAccounting.none);
            }
            // These removals rely on the node fields referring to nodes that are in the tree at
            // this point.
            if (!Globals.MercatorComptaAvailable)
            {
                optionsTree.Nodes.Remove(optionNode);
            }
            // Users whose flag is false lose four nodes together.
            if (!(Convert.ToBoolean(Globals.CurrentUser[StringPool.GetString(739792)])))
            {
                optionsTree.Nodes.Remove(summaryNode);
                optionsTree.Nodes.Remove(footerNode);
                optionsTree.Nodes.Remove(detailNode);
                optionsTree.Nodes.Remove(remarkNode);
            }
            // The keys are file paths, or stored stems in Majuro. Dictionary.Add throws on a
            // duplicate key, so the blocks below that add the same path use conditions that
            // exclude each other. For example, RepData plus one name is added once when
            // McdAvailable and once when it is not.
            var paramFilesDico = new Dictionary<string, ParamEntry>();
            if (!(Convert.ToBoolean(Globals.CurrentUser[StringPool.GetString(1508120)])))
            {
                if (!Globals.IsMajuroFlag)
                {
                    if (Globals.ParamsMap.ContainsKey(StringPool.GetString(731795)))
                    {
                        if (Globals.ParamsMap[StringPool.GetString(731795)] != "" || Globals.OptionsValue.Contains(StringPool.GetString(60805)))
                        {
                            // This block and the next test the same option in opposite senses:
                            // IndexOf == -1 here, Contains there. One adds a single fixed
                            // accounting file, the other adds each matching file.
                            if (Globals.MercatorOptions.IndexOf(StringPool.GetString(752087)) == -1)
                            {
                                paramFilesDico.Add(Globals.RepData + Globals.AccountingAliasValue + StringPool.GetString(142946),
                                    new ParamEntry(Globals.OptionsValue.Contains(StringPool.GetString(60805)) ? _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1508234), StringPool.GetString(1508275), StringPool.GetString(1508320)) : _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1508135), StringPool.GetString(1508162), StringPool.GetString(1508199)) + Globals.AccountingTitleValue, OtherParamsDescriptorExternalAccounting.ExternalAccounting));
                            }
                        }
                    }
                }
                if (!Globals.IsMajuroFlag)
                {
                    if (Globals.ParamsMap.ContainsKey(StringPool.GetString(731795)))
                    {
                        if (Globals.ParamsMap[StringPool.GetString(731795)] != "" || Globals.OptionsValue.Contains(StringPool.GetString(60805)))
                        {
                            if (Globals.MercatorOptions.Contains(StringPool.GetString(752087)))
                            {
                                var dir = (new DirectoryInfo(Globals.RepData));
                                // Each file in RepData matching alias plus pattern gets an entry.
                                // res is the part of the upper-cased path between the alias and an
                                // end marker.
                                var fileInfos = dir.GetFiles(Globals.AccountingAliasValue + StringPool.GetString(1508363));
                                foreach (var finfo in fileInfos)
                                {
                                    string res = Api.StrExtract(finfo.FullName.ToUpper(), Globals.AccountingAliasValue.ToUpper(), StringPool.GetString(1508378));
                                    // An empty res gives the plain accounting label and descriptor
                                    // value 1. A non-empty res adds a suffix with res to the label
                                    // and gives value 2.
                                    paramFilesDico.Add(finfo.FullName, new ParamEntry((Globals.OptionsValue.Contains(StringPool.GetString(60805)) ? _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1508234), StringPool.GetString(1508275), StringPool.GetString(1508320)) : _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1508135), StringPool.GetString(1508162), StringPool.GetString(1508199)) + Globals.AccountingTitleValue) + (res == "" ? "" : StringPool.GetString(9625) + _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1508387), StringPool.GetString(1508387), StringPool.GetString(1508387)) + StringPool.GetString(5243) + res),
                                        (OtherParamsDescriptorExternalAccounting) (res == ""
                                            ? 1
                                            : 2)));
                                }
                            }
                        }
                    }
                }
                if (Globals.IsMajuroFlag)
                {
                    if (!string.IsNullOrEmpty(Globals.AccountingAliasValue))
                    {
                        // This reads the table renamed after the query, which only happens under
                        // the same non-empty alias condition checked just above.
                        foreach (DataRow row3 in dataSet.Tables[StringPool.GetString(1507885)].Rows)
                        {
                            // The end marker is appended before extraction, so a value that ends
                            // right after the alias still yields an empty string rather than no
                            // match.
                            var replacePrivate = Api.StrExtract(row3[StringPool.GetString(1508402)].ToString() + StringPool.GetString(10948),
                                Globals.AccountingAliasValue.ToUpper(), StringPool.GetString(10948));
                            paramFilesDico.Add(row3[StringPool.GetString(1508402)].ToString(), new ParamEntry((Globals.OptionsValue.Contains(StringPool.GetString(60805)) ? _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1508234), StringPool.GetString(1508275), StringPool.GetString(1508320)) : _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1508135), StringPool.GetString(1508162), StringPool.GetString(1508199)) + Globals.AccountingTitleValue) + (replacePrivate == "" ? "" : StringPool.GetString(9625) + _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1508387), StringPool.GetString(1508387), StringPool.GetString(1508387)) + StringPool.GetString(5243) + replacePrivate), (OtherParamsDescriptorExternalAccounting) (replacePrivate == "" ? 1 : 2)));
                        }
                    }
                }
            }
            if (!(Convert.ToBoolean(Globals.CurrentUser[StringPool.GetString(1508120)])))
            {
                // The entry is added when the parameter is present and non-empty, or when MCD and
                // the module are both available.
                if ((Globals.ParamsMap.ContainsKey(StringPool.GetString(764033)) && Globals.ParamsMap[StringPool.GetString(764033)] != "") || (Globals.McdAvailable && _Divers.IsModuleSelnora(StringPool.GetString(734716))))
                {
                    if (Globals.McdAvailable)
                    {
                        paramFilesDico.Add(Globals.RepData + StringPool.GetString(1508411), new ParamEntry(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1508436), StringPool.GetString(725422), StringPool.GetString(1508499))));
                    }
                    if (!Globals.IsMajuroFlag)
                    {
                        if (!Globals.McdAvailable)
                        {
                            if (Globals.OptionsValue.Contains(StringPool.GetString(1470182)) && Globals.AccountingTitleValue != null)
                            {
                                paramFilesDico.Add(Globals.RepData + StringPool.GetString(1508411), new ParamEntry(StringPool.GetString(1508534) + Globals.AccountingTitleValue));
                            }
                        }
                    }
                }
            }
            if (!(Convert.ToBoolean(Globals.CurrentUser[StringPool.GetString(1508559)])))
            {
                var label19_2String = "";
                // currentPath comes from an environment variable and is kept in the field for
                // later use. The label suffix depends on VirtualUI, on an empty path and on the
                // Majuro flag; outside Majuro without VirtualUI it stays empty.
                currentPath = Api.GetEnv(StringPool.GetString(786764));
                if (Globals.VirtualUI != null)
                {
                    label19_2String = StringPool.GetString(1508574) + Globals.VirtualUI.CookieId + StringPool.GetString(16911);
                }
                else if (string.IsNullOrEmpty(currentPath) && Globals.IsMajuroFlag)
                {
                    // In Majuro, an empty environment value falls back to the upper-cased machine
                    // name, so the station key below is never built from an empty path there.
                    currentPath = Environment.MachineName.ToUpper();
                    label19_2String = StringPool.GetString(1508603) + _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1448549), StringPool.GetString(1448549), StringPool.GetString(1508614)) + StringPool.GetString(21550) + Environment.MachineName + StringPool.GetString(16911);
                }
                else if (Globals.IsMajuroFlag)
                {
                    label19_2String = StringPool.GetString(1508625) + currentPath + StringPool.GetString(16911);
                }
                if (Globals.IsMajuroFlag)
                {
                    // When the query's second table has no row for this station's stem, the rows
                    // selected as a template are copied under that stem, both in memory and in the
                    // database.
                    if (dataSet.Tables[1].Select(String.Format(StringPool.GetString(1508656), ParamPosStem())).Length == 0)
                    {
                        DataRow[] rowsToadd;
                        rowsToadd = dataSet.Tables[1].Select(StringPool.GetString(1508677));
                        string sqlCmd = StringPool.GetString(1508708);
                        // One command is reused for every copied row. Its parameters are cleared
                        // after each execution, so adding the next row's parameters under the same
                        // names does not collide.
                        using (SqlCommand sqlComm = new SqlCommand(sqlCmd))
                        {
                            foreach (var mcdRow in rowsToadd)
                            {
                                // The copy takes the station stem; the template row keeps its own.
                                DataRow stationRow = dataSet.Tables[1].Rows.Add(mcdRow.ItemArray);
                                stationRow[StringPool.GetString(1508402)] = ParamPosStem();
                                // Every parameter is typed Char. The stem comes from the new row,
                                // and the other values come from the template row.
                                sqlComm.Parameters.AddWithValue(StringPool.GetString(802089), stationRow[StringPool.GetString(1508402)]).SqlDbType = SqlDbType.Char;
                                sqlComm.Parameters.AddWithValue(StringPool.GetString(1439), mcdRow[StringPool.GetString(9782)]).SqlDbType = SqlDbType.Char;
                                sqlComm.Parameters.AddWithValue(StringPool.GetString(1844), mcdRow[StringPool.GetString(1450)]).SqlDbType = SqlDbType.Char;
                                sqlComm.Parameters.AddWithValue(StringPool.GetString(1509170), mcdRow[StringPool.GetString(1509191)]).SqlDbType = SqlDbType.Char;
                                sqlComm.Parameters.AddWithValue(StringPool.GetString(1509210), mcdRow[StringPool.GetString(1509231)]).SqlDbType = SqlDbType.Char;
                                sqlComm.Parameters.AddWithValue(StringPool.GetString(1509250), mcdRow[StringPool.GetString(1509271)]).SqlDbType = SqlDbType.Char;
                                sqlComm.Parameters.AddWithValue(StringPool.GetString(1509290), mcdRow[StringPool.GetString(1509311)]).SqlDbType = SqlDbType.Char;
                                bool executed = Api.SqlExec(Globals.RepDataValue, sqlComm);
                                sqlComm.Parameters.Clear();
                            }
                        }
                    }
                }
                // The station entry is keyed by the prefix, currentPath and the file suffix, and
                // labelled with the localized text plus the suffix built above.
                paramFilesDico.Add(StringPool.GetString(1509330) + currentPath + StringPool.GetString(142946), new ParamEntry(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1509371), StringPool.GetString(1509402), StringPool.GetString(1509435)) + label19_2String));
            }
            if (Globals.MercatorOptions.Contains(StringPool.GetString(530)))
            {
                // The next three entries reuse one localized prefix and differ by file name and
                // trailing text. The last two are only added when IsMajuro is true.
                paramFilesDico.Add(Globals.RepData + StringPool.GetString(800417), new ParamEntry(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(853070), StringPool.GetString(853105), StringPool.GetString(853144)) + StringPool.GetString(1509466)));
            }
            if (Globals.IsMajuro)
            {
                if (Globals.MercatorOptions.Contains(StringPool.GetString(796365)))
                {
                    paramFilesDico.Add(Globals.RepData + StringPool.GetString(1509477), new ParamEntry(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(853070), StringPool.GetString(853105), StringPool.GetString(853144)) + StringPool.GetString(1509504)));
                }
            }
            if (Globals.IsMajuro)
            {
                if (Globals.MercatorOptions.Contains(StringPool.GetString(177122)))
                {
                    paramFilesDico.Add(Globals.RepData + StringPool.GetString(1509515), new ParamEntry(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(853070), StringPool.GetString(853105), StringPool.GetString(853144)) + StringPool.GetString(1509546)));
                }
            }
            foreach (var filed in paramFilesDico)
            {
                var filedesc = filed;
                DescribedNode adv_child;
                // The second argument is true for entries whose descriptor is not none, meaning
                // the accounting files. Description keeps the dictionary key, which later tells
                // which rows and stem belong to the node.
                adv_child = new DescribedNode(filedesc.Value.Name,
                    filedesc.Value.Descriptor !=
                    OtherParamsDescriptorExternalAccounting.none);
                adv_child.Image = (Image) Resources2.folder16;
                adv_child.Description = filedesc.Key;
                // In Majuro, the stem prefix picks the context menu. The accounting node gets
                // import and edit items around a separator, and the version-gated node gets an
                // add-from-sigs item.
                if (Globals.IsMajuroFlag && Api.JustStem(filedesc.Key).ToUpper().StartsWith(StringPool.GetString(1509561)))
                {
                    var menuItem1 = new MenuItem(
                        _Divers.Iif_langue(Globals.Langue, StringPool.GetString(725241), StringPool.GetString(725254), StringPool.GetString(725275)) +
                        StringPool.GetString(1509578), ImportParamsFromDbf);
                    // Items are enabled only when isEditable is false.
                    menuItem1.Enabled = !isEditable;
                    var menuItem2 = new MenuItem(
                        _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1509605), StringPool.GetString(1509634), StringPool.GetString(1509677)),
                        EditSelectedOption);
                    menuItem2.Enabled = !isEditable;
                    // accountingNode records the last entry whose stem matched, for use by the
                    // menu handlers.
                    accountingNode = adv_child;
                    adv_child.ContextMenu = new ContextMenu(new MenuItem[3]
                                { menuItem1, new MenuItem(StringPool.GetString(100433)), menuItem2 });
                }
                else if (Globals.IsMajuroFlag && Api.JustStem(filedesc.Key).ToUpper().StartsWith(StringPool.GetString(1509716)) && Globals.VersionNumber >= 860)
                {
                    var menuItem3 = new MenuItem(
                        _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1509733), StringPool.GetString(1509764), StringPool.GetString(1509807)),
                        OnAddFromSigsClick);
                    menuItem3.Enabled = !isEditable;
                    adv_child.ContextMenu = new ContextMenu(new MenuItem[1] { menuItem3 });
                }
                // The node is added before its rows, so the rows' BuildParamNode calls receive a
                // parent that is already in the tree.
                optionsTree.Nodes.Add(adv_child);
                if (Globals.IsMajuroFlag)
                {
                    // For accounting entries, this block replaces any context menu set above. The
                    // delete item stays disabled for the ExternalAccounting descriptor, so only
                    // the pattern-found files can be deleted.
                    if (Globals.OptionsValue.Contains(StringPool.GetString(752087)) && !Globals.IsSqlAzureFlag)
                    {
                        if (filedesc.Value.Descriptor !=
                            OtherParamsDescriptorExternalAccounting.none)
                        {
                            var menuItem10 = new MenuItem(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(21442), StringPool.GetString(21461), StringPool.GetString(21423)),
                                OnAddFolderClick);
                            menuItem10.Enabled = !isEditable;
                            var menuItem11 = new MenuItem(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(21518), StringPool.GetString(21531), StringPool.GetString(21499)),
                                OnDeleteNodeClick);
                            menuItem11.Enabled = !isEditable && filedesc.Value.Descriptor != OtherParamsDescriptorExternalAccounting.ExternalAccounting;
                            adv_child.ContextMenu = new ContextMenu(new MenuItem[2] { menuItem10, menuItem11 });
                        }
                    }
                }
                DataTable dbfTable;
                if (!Globals.IsMajuroFlag)
                {
                    // Outside Majuro, rows come from the DBF file named by the node's path. A null
                    // result skips the table and its child nodes.
                    dbfTable = Api.DataTableFromDbf(adv_child.Description);
                    if (dbfTable != null)
                    {
                        if (_Divers.IsModuleSelnora(StringPool.GetString(734716)))
                        {
                            // For the station file, option-map keys missing from the DBF are
                            // collected into one Tunnel command. They are matched on the key
                            // padded to ten characters.
                            if (Api.JustStem(adv_child.Description).ToUpper() == StringPool.GetString(1509716) && Globals.TunnelInstance != null)
                            {
                                var sbToExecAndF = new StringBuilder();
                                foreach (var item in BuildOptionInfoMap())
                                {
                                    if (dbfTable.Select(
                                            String.Format(StringPool.GetString(727818),
                                                Api.UnquoteSql(item.Key.PadRight(10))))
                                        .Length == 0)
                                    {
                                        sbToExecAndF.AppendFormat(StringPool.GetString(1509862), item.Key,
                                            Api.UnquoteFox(item.Value.FirstValue),
                                            Api.UnquoteFox(item.Value.SecondValue),
                                            Api.UnquoteFox(item.Value.ThirdValue),
                                            Api.UnquoteFox(item.Value.FourthValue),
                                            Api.UnquoteFox(item.Value.FifthValue));
                                    }
                                }
                                // The batch is only wrapped and sent when something was missing.
                                // The DBF is then read again so that the newly written rows become
                                // child nodes.
                                if (sbToExecAndF.Length > 0)
                                {
                                    sbToExecAndF.Insert(0, StringPool.GetString(1510116));
                                    sbToExecAndF.AppendLine(StringPool.GetString(812164));
                                    Globals.TunnelInstance.DoCmd(sbToExecAndF.ToString(), true);
                                    dbfTable = Api.DataTableFromDbf(adv_child.Description);
                                }
                                if (Globals.StarterFlag)
                                {
                                    var sigSql = new StringBuilder();
                                    // For each sig with the field, two lookups fetch the current
                                    // DBF value for two IDs, falling back to a default. Each value
                                    // goes into a formatted fragment together with captions in
                                    // four languages.
                                    foreach (SigBase letterSig in _SigsStatic.SigRegistry)
                                    {
                                        if (letterSig.FieldList.ContainsKey(letterSig.Letter1 + StringPool.GetString(729108)))
                                        {
                                            string valunit = StringPool.GetString(936102);
                                            var theFinds = dbfTable.Select(String.Format(StringPool.GetString(1510270), letterSig.Letter1));
                                            if (theFinds.Length > 0)
                                            {
                                                valunit = theFinds[0][StringPool.GetString(1450)].ToString().TrimEnd();
                                            }
                                            sigSql.AppendFormat(StringPool.GetString(1510307), letterSig.Letter1,
                                                StringPool.GetString(1510779) + letterSig.Caption[ApiLangues.E],
                                                StringPool.GetString(1510810) + letterSig.Caption[ApiLangues.S],
                                                StringPool.GetString(1510841) + letterSig.Caption[ApiLangues.D],
                                                StringPool.GetString(1510866) + letterSig.Caption[ApiLangues.I],
                                                Api.UnquoteSql(valunit)
                                            );
                                            valunit = StringPool.GetString(936102);
                                            theFinds = dbfTable.Select(String.Format(StringPool.GetString(1510897), letterSig.Letter1));
                                            if (theFinds.Length > 0)
                                            {
                                                valunit = theFinds[0][StringPool.GetString(1450)].ToString().TrimEnd();
                                            }
                                            sigSql.AppendFormat(StringPool.GetString(1510934), letterSig.Letter1,
                                                StringPool.GetString(1511410) + letterSig.Caption[ApiLangues.E],
                                                StringPool.GetString(1511443) + letterSig.Caption[ApiLangues.S],
                                                StringPool.GetString(1511476) + letterSig.Caption[ApiLangues.D],
                                                StringPool.GetString(1511503) + letterSig.Caption[ApiLangues.I],
                                                Api.UnquoteSql(valunit)
                                            );
                                        }
                                    }
                                    sigSql.Append(StringPool.GetString(1511536));
                                    // The combined query returns one row per generated ID. Each
                                    // returned description is written over the first DBF row with
                                    // that ID; IDs not in the DBF are ignored.
                                    using (DataSet valuesz = Api.Zselect(Globals.RepData, sigSql.ToString()))
                                    {
                                        if (valuesz != null)
                                        {
                                            foreach (DataRow valueszRow in valuesz.Tables[0].Rows)
                                            {
                                                var rows = dbfTable.Select(String.Format(StringPool.GetString(727818), valueszRow[StringPool.GetString(9782)]));
                                                if (rows.Length > 0)
                                                {
                                                    rows[0][StringPool.GetString(1450)] = valueszRow[StringPool.GetString(1450)].ToString().TrimEnd();
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // In Majuro, the table gets the options table's schema through Clone, which
                    // copies no rows. For the station stem, two columns are added that the path
                    // editor reads later.
                    dbfTable = dataSet.Tables[StringPool.GetString(1507956)].Clone();
                    if (Api.JustStem(adv_child.Description).ToUpper() == StringPool.GetString(1509716))
                    {
                        dbfTable.Columns.Add(StringPool.GetString(827568), typeof(string));
                        dbfTable.Columns.Add(StringPool.GetString(1511740), typeof(int));
                    }
                    // ImportRow copies each second-table row that has the node's upper-cased stem
                    // into the cloned schema.
                    foreach (DataRow row11 in dataSet.Tables[1].Select(String.Format(StringPool.GetString(1508656), Api.JustStem(adv_child.Description).ToUpper())))
                    {
                        dbfTable.ImportRow(row11);
                    }
                }
                if (Globals.McdAvailable)
                {
                    if (Api.JustStem(adv_child.Description).ToUpper() == StringPool.GetString(1509716))
                    {
                        // rootNode is the station-file node. The path editor is only built when
                        // this is set.
                        rootNode = adv_child;
                    }
                }
                if (dbfTable != null)
                {
                    Api.TrimEndDataTable(dbfTable);
                    // Each file's table is named by its upper-cased stem and added to dataSet. Two
                    // entries with the same stem would clash, because table names in a DataSet
                    // must be unique.
                    dbfTable.TableName = Api.JustStem(adv_child.Description).ToUpper();
                    dataSet.Tables.Add(dbfTable);
                    foreach (DataRow row in dbfTable.Rows)
                    {
                        if (Globals.Langue != ApiLangues.E)
                        {
                            string stringxBusinessID = row[StringPool.GetString(9782)].ToString();
                            if (dbfTable.TableName == StringPool.GetString(1509716))
                            {
                                // In non-English languages, one row of the station table gets the
                                // same placeholder replacement as the option rows.
                                if (stringxBusinessID == StringPool.GetString(814113))
                                {
                                    row[StringPool.GetString(1450)] = row[StringPool.GetString(1450)].ToString()
                                        .Replace(StringPool.GetString(1878), Api
                                            .Iif_langue(Globals.Langue, 2)
                                            .ToUpper()).Replace(StringPool.GetString(10951),
                                            Api.Iif_langue(Globals.Langue, 3)
                                                .ToUpper());
                                }
                            }
                        }
                        // Each file row becomes a child of the file node and carries that file's
                        // descriptor.
                        BuildParamNode(row, adv_child, filedesc.Value.Descriptor);
                    }
                }
            }
            if (rootNode != null)
            {
                var editorNode = new Node();
                changeState = new PathListEditor(editorNode, StringPool.GetString(1511751), _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1511768), StringPool.GetString(1511833), StringPool.GetString(1511894)), "", "", isEditable);
                if (dataSet.Tables.Contains(StringPool.GetString(1509716)))
                {
                    // The filter depends on the Majuro flag. The selected rows must have the path
                    // column and the level column: outside Majuro they come from the DBF itself,
                    // in Majuro from the columns added above.
                    DataRow[] pathRows = dataSet.Tables[StringPool.GetString(1509716)].Select(Globals.IsMajuroFlag ? StringPool.GetString(1511990) : StringPool.GetString(1511959));
                    foreach (DataRow pathRow in pathRows)
                    {
                        DataRow newRow = changeState.Paths.NewRow();
                        newRow[StringPool.GetString(1471752)] = pathRow[StringPool.GetString(1450)];
                        newRow[StringPool.GetString(1471771)] = pathRow[StringPool.GetString(827568)];
                        int level = Convert.ToInt32(pathRow[StringPool.GetString(1511740)]);
                        // The level maps to one of three values: 1 or less gives the first, 2 the
                        // second, and 3 or more the third. For example, a level of 0 gives the
                        // first.
                        newRow[StringPool.GetString(1471792)] = Api.Icase(level <= 1, StringPool.GetString(725292), level == 2, StringPool.GetString(814106), StringPool.GetString(1472104));
                        changeState.Paths.Rows.Add(newRow);
                    }
                }
                editorNode.HostedControl = changeState;
                // The editor node is queued rather than added at once; the loop below attaches it
                // under rootNode.
                childNodeItems.Add(new ParamOptionsNodeListItem(rootNode, editorNode));
            }
            // Only top-level nodes are checked as parents. A queued item whose parent is deeper in
            // the tree is not attached by this loop.
            foreach (Node parent in optionsTree.Nodes)
            {
                foreach (var anpltListItem in childNodeItems)
                {
                    if (anpltListItem.Parent == parent)
                    {
                        parent.Nodes.Add(anpltListItem.Child);
                    }
                }
            }
            optionsTree.EndUpdate();
            var items =
                _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1512033), StringPool.GetString(1512156), StringPool.GetString(1512269)) +
                StringPool.GetString(1512394);
            // Each comma-separated label gets an id starting at 1. For example, "a,b,c" gives rows
            // (1,a), (2,b), (3,c), and SelectedValue 1 then selects the first label.
            int i;
            i = 1;
            var table = new DataTable();
            table.Columns.Add(StringPool.GetString(10197), typeof(int));
            table.Columns.Add(StringPool.GetString(9708), typeof(string));
            foreach (String item in items.Split(','))
            {
                // The new row is added before it is filled, and Rows[i - 1] addresses it, because
                // i is one ahead of the zero-based index.
                table.Rows.Add(table.NewRow());
                table.Rows[i - 1][StringPool.GetString(10197)] = i;
                table.Rows[i - 1][StringPool.GetString(9708)] = item;
                i++;
            }
            filterCombo.DisplayMember = StringPool.GetString(9708);
            filterCombo.ValueMember = StringPool.GetString(10197);
            filterCombo.DataSource = table;
            filterCombo.SelectedValue = (1);
            // When isEditable is true, cancelButton is also disabled.
            if (isEditable)
            {
                cancelButton.Enabled = false;
            }
        }
    }
}
