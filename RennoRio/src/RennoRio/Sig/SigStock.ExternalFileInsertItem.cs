/*
 * Lets the user pick a row from an external file and brings it into the stock table _FSTO, then
 * optionally onto a line of the open billing document. The path runs from a list of external file
 * types, through a column-picker dialog that builds the search query, to a browser dialog when
 * several rows match, and then to a yes/no confirmation. The chosen row is looked up in _FSTO by
 * its alias column. A found barcode leads to a script from BuildSqlScript; otherwise an INSERT is
 * assembled column by column from _fieldList, ArtfouFields and DefaultValues. All writes share one
 * transaction, and the barcode settled on is what the billing engine finally inserts.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Windows.Forms;
using Dialogs2;
using MercatorApi;
using RennoRio.Forms.Billing;
using RennoRio.ICustomizers;
using RennoRio.Sig.SigDialogs;

namespace RennoRio.Sig
    {
    public partial class SigStock : SigBase
        {
        /// <summary>
        /// Returns false on any cancel, on a null DataSet or on a failed SQL execution, and each
        /// return before the transaction leaves the database untouched. billingForm may be null, in
        /// which case only a closing message is shown.
        /// </summary>
        public bool ExternalFileInsertItem(
            BillingForm billingForm)
            {
            // The rows listed here feed the empty check, the choice list and the row lookup below,
            // so each must carry _ID, SLibelleValeurSpec and SLibelleLangueSpec columns.
            string q = StringTable.StringPool.GetString(2220863);
            DataSet ds = Api.Zselect(Globals.RepDataValue, q);
            if (ds == null)
                return false;
            // With no type defined there is nothing to choose, so the user is told in the current
            // language and the method stops.
            if (ds.Tables[0].Rows.Count == 0)
                {
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Aucun type de fichier externe défini", "Any kind of external file defined", "Kein externes Dateiformat definiert"));
                return false;
                }
            // The first row's _ID is offered as the preselected choice. The answer is trimmed, so
            // a blank or whitespace-only answer counts as a cancel.
            string sType = Dialogs.AskList(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(2222022), StringTable.StringPool.GetString(2222065), StringTable.StringPool.GetString(2222108)), "",
                Globals.Langue.ToString(),
                ds.Tables[0].Rows[0]["_ID"].ToString(),
                null, ds.Tables[0]).Trim();
            if (sType == "")
                return false;

            string sTable = null;
            // The id passes through UnquoteSql before it enters the filter expression; v[0] relies
            // on the answer matching a listed _ID.
            DataRow[] v = ds.Tables[0].Select(string.Format("_ID='{0}'", Api.UnquoteSql(sType)));
            // When the type's SLibelleValeurSpec flag is set, a second table is involved, named
            // Z_TDAT plus the type id without its first five characters: "ABCDEFGH" gives
            // "Z_TDATFGH". Otherwise sTable stays null, and that null drives every later branch on
            // the second table.
            if (Convert.ToBoolean(v[0]["SLibelleValeurSpec"]))
                {
                sTable = "Z_TDAT" + sType.Substring(5);
                }

            // The alias column is the key used throughout: the browser shows it, the _FSTO lookup
            // filters on it and the confirmation prints its value.
            string sAliasColumn = v[0]["SLibelleLangueSpec"].ToString();

            // Without a second table the rows come straight from the type's own Z_TDAT table;
            // otherwise a stored template is filled with the type id and the second table name.
            if (sTable == null)
                q = "SELECT * FROM [Z_TDAT" + sType + "]";
            else
                q = string.Format(StringTable.StringPool.GetString(2222153), sType, sTable);
            ds = Api.Zselect(Globals.RepData, q);
            if (ds == null)
                return false;

            DataSet dsStock = null;
            Dictionary<string, int> dicCoeffs;
            DataSet dsDefVal;
            // The picker's query text, lookup data and column index map are copied out inside the
            // using block, before the dialog is disposed.
            using (var sigStockCodeBrowser = new ColumnPickerDialog(ds.Tables[0], sAliasColumn,
                sType, sTable))
                {
                if (sigStockCodeBrowser.ShowDialog(Globals.ScreenWindow) != DialogResult.OK)
                    return false;

                // The check value comes from SParamValue and is forced to 0 on SQL Server major
                // versions below 9, which selects the simpler query form.
                int iCoeffCheck = Convert.ToInt32(Globals.ParamsMap["SParamValue"]);
                if (Globals.SqlMajorVersion < 9)
                    iCoeffCheck = 0;
                // With a positive check value, _HSTO references become _H plus the alias column,
                // the GROUP BY keyword is dropped and a stored suffix is added; alias "Barcode"
                // turns "_HSTO.Qty" into "_HBarcode.Qty". Otherwise a stored suffix and the alias
                // column name are appended.
                if (iCoeffCheck > 0)
                    q = sigStockCodeBrowser.selectionText.ToString().Replace("_HSTO.", "_H" + sAliasColumn + ".")
                        .Replace("GROUP BY ", "")
                        + StringTable.StringPool.GetString(2222382);
                else
                    q = sigStockCodeBrowser.selectionText.ToString() + StringTable.StringPool.GetString(608469) + sAliasColumn;

                // The terminator is added before the customizer sees the text, so any
                // IStringUpdater rewrite works on the terminated query.
                q += ";";

                if (customizer != null && customizer is IStringUpdater)
                    {
                    q = ((IStringUpdater)customizer).StringUpdate(q);
                    }

                // For a DISTRIBSTOCK query every CAST(0 AS int) becomes the check value, e.g. 3
                // when SParamValue is 3, and rows are ordered by iAbsStockLevel descending. The
                // ordering text stays apart from q, so the browser later receives q without it.
                string sDistrib = "";
                if (q.Contains("DISTRIBSTOCK"))
                    {
                    sDistrib += " ORDER BY iAbsStockLevel DESC;";
                    q = q.Replace("CAST(0 AS int)", iCoeffCheck.ToString());
                    }
                dsStock = Api.Zselect(Globals.RepDataValue, q + sDistrib);
                dsDefVal = sigStockCodeBrowser.lookupData;
                dicCoeffs = sigStockCodeBrowser.columnIndexes;
                }
            if (dsStock == null)
                return false;
            // An empty result ends the method with message number 7 in the current language.
            if (dsStock.Tables[0].Rows.Count == 0)
                {
                Dialogs.Stop(Api.Iif_langue(Globals.Langue, 7));
                return false;
                }

            // TrimEndDataSet and RemoveHiddenColumns run before the row count is tested, so the
            // browser, the confirmation and the SQL parameters all work on their result.
            Api.TrimEndDataSet(dsStock);


            Quamebex.QuamebexDialogs.QuamebexExternalFileBrowse.RemoveHiddenColumns(sAliasColumn, dsStock);



            DataRow drChosenCode;
            // A single match is taken without the browser, but the confirmation below still
            // applies.
            if (dsStock.Tables[0].Rows.Count == 1)
                drChosenCode = dsStock.Tables[0].Rows[0];
            else
                {
                // The browser title is the type id from its eleventh character on with underscores
                // turned into spaces, so the id needs at least ten characters;
                // "ABCDEFGHIJ_Foo_Bar" gives " Foo Bar". A non-OK close and an OK without a
                // selected row both count as a cancel.
                using (var sigExternalCodeBrowser = new Quamebex.QuamebexDialogs.QuamebexExternalFileBrowse(sType.Substring(10).Replace("_", " "),
                    dsStock, q, dicCoeffs, dsDefVal,
                    sAliasColumn))
                    {
                    sigExternalCodeBrowser.ShowDialog(Globals.ScreenWindow);
                    if (sigExternalCodeBrowser.DialogResult != DialogResult.OK)
                        return false;
                    if (sigExternalCodeBrowser.SelectedRow == null)
                        return false;
                    drChosenCode = sigExternalCodeBrowser.SelectedRow;
                    }
                }


            // The prompt shows the alias value followed by the alias column name in parentheses;
            // answering No stops before any database change.
            if (!Dialogs.AnswerYesNo(string.Format(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(2223052), StringTable.StringPool.GetString(2223091), StringTable.StringPool.GetString(2223140)), drChosenCode[sAliasColumn])
                + "\r\n(" + sAliasColumn + ");"))
                return false;
            // These defaults are used only on the insert path; a null result simply adds no
            // columns.
            var v1 = DefaultValues();
            // A Barcode alias also compares TimeStamp when the chosen row has that column, so a
            // stock row matches only when both agree; other alias columns match on their value
            // alone.
            if (sAliasColumn != "Barcode")
                q = string.Format("SELECT _FSTO.* FROM _FSTO WHERE {0}=@id", sAliasColumn);
            else if (drChosenCode.Table.Columns.Contains("TimeStamp"))
                q = "SELECT _FSTO.* FROM [_FSTO]" +
                                      " WHERE Barcode=@id AND [TimeStamp]=@ts";
            else
                q = "SELECT _FSTO.* FROM [_FSTO]" +
                                      " WHERE Barcode=@id";

            // Both values go in as Char parameters, and @ts is added whenever the chosen row has a
            // TimeStamp column.
            var qp = new List<MercatorSqlParam>();
            qp.Add(new MercatorSqlParam("@id", drChosenCode[sAliasColumn], System.Data.SqlDbType.Char));
            if (drChosenCode.Table.Columns.Contains("TimeStamp"))
                qp.Add(new MercatorSqlParam("@ts", drChosenCode["TimeStamp"], System.Data.SqlDbType.Char));

            ds = Api.Zselect(Globals.RepDataValue, q, qp);
            if (ds == null)
                return false;
            // No row, or an empty Barcode there, means the item is not in stock yet and will be
            // inserted rather than updated.
            bool bRowFound = ds.Tables[0].Rows.Count > 0;
            string sBarcode = bRowFound ? ds.Tables[0].Rows[0]["Barcode"].ToString() : string.Empty;
            bool bBarcodeAlreadyExist = (sBarcode != string.Empty);
            // IdGenerated is read only from a found row; with none found the flag stays false,
            // which allows the second insert below.
            bool bNewIdGenerated = bRowFound && Convert.ToBoolean(ds.Tables[0].Rows[0]["IdGenerated"]);


            // For a new stock item the barcode is the external row's own non-empty Barcode when
            // present, else NewId builds one from trackingid. An empty result aborts before the
            // transaction opens.
            if (!bBarcodeAlreadyExist)
                {
                if (drChosenCode.Table.Columns.Contains("Barcode"))
                    if (drChosenCode["Barcode"].ToString() != "")
                        sBarcode = drChosenCode["Barcode"].ToString();
                if (sBarcode == "")
                    sBarcode = NewId(drChosenCode["trackingid"].ToString(), customizer, drChosenCode);
                if (string.IsNullOrEmpty(sBarcode))
                    return false;
                }

            // One connection and one transaction wrap every write, so a failed script is rolled
            // back as a whole and the later scripts run inside the same transaction.
            using (var c = new MercatorSqlConnection(Globals.RepDataValue, true))
                {
                if (c.Connection == null)
                    return false;
                using (SqlTransaction dbTransaction1 = c.Connection.BeginTransaction())
                    {
                    using (var m = new SqlCommand("", c.Connection, dbTransaction1))
                        {
                        // For an existing barcode every chosen column except Barcode becomes a
                        // parameter named @ plus the column name, with string columns typed as
                        // Char.
                        if (bBarcodeAlreadyExist)
                            {
                            m.CommandText = BuildSqlScript(sAliasColumn, sType, drChosenCode.Table, sTable, drChosenCode.Table, true);
                            m.Parameters.AddWithValue("@Barcode", sBarcode).SqlDbType = System.Data.SqlDbType.Char;
                            // A stored clause naming the current database is appended only when
                            // the script mentions a Z_TDAT table and also contains a second stored
                            // marker; both checks compare in upper case.
                            if (m.CommandText.ToUpper().Contains("Z_TDAT"))
                                if (m.CommandText.ToUpper().Contains(StringTable.StringPool.GetString(1900824)))
                                    m.CommandText += StringTable.StringPool.GetString(1898987) + Globals.DatabaseNameValue + StringTable.StringPool.GetString(2224887);
                            foreach (DataColumn dc in drChosenCode.Table.Columns)
                                {
                                if (dc.ColumnName != "Barcode")
                                    {
                                    if (drChosenCode.Table.Columns[dc.ColumnName].DataType == typeof(string))
                                        m.Parameters.AddWithValue("@" + dc.ColumnName, drChosenCode[dc.ColumnName]).SqlDbType = System.Data.SqlDbType.Char;
                                    else
                                        m.Parameters.AddWithValue("@" + dc.ColumnName, drChosenCode[dc.ColumnName]);
                                    }
                                }
                            }
                        else
                            {
                            // The INSERT lists Barcode first, then only those chosen columns that
                            // _fieldList knows, so external columns without a stock field are left
                            // out.
                            var sIns = new StringBuilder("INSERT INTO _FSTO ([Barcode]");
                            var sVal = new StringBuilder("@Barcode");
                            m.Parameters.AddWithValue("@Barcode", sBarcode).SqlDbType = System.Data.SqlDbType.Char;
                            foreach (DataColumn dc in drChosenCode.Table.Columns)
                                {
                                if (dc.ColumnName != "Barcode")
                                    {
                                    if (_fieldList.ContainsKey(dc.ColumnName))
                                        {
                                        sIns.Append(StringTable.StringPool.GetString(1283) + dc.ColumnName);
                                        sVal.Append(", @" + dc.ColumnName);
                                        if (drChosenCode.Table.Columns[dc.ColumnName].DataType == typeof(string))
                                            m.Parameters.AddWithValue("@" + dc.ColumnName, drChosenCode[dc.ColumnName]).SqlDbType = System.Data.SqlDbType.Char;
                                        else
                                            m.Parameters.AddWithValue("@" + dc.ColumnName, drChosenCode[dc.ColumnName]);
                                        }
                                    }
                                }
                            // IdGenerated is listed with an @IdGenerated value, but no parameter
                            // of that name is added in this method.
                            if (_fieldList.ContainsKey("IdGenerated"))
                                {
                                sIns.Append(", [IdGenerated]");
                                sVal.Append(", @IdGenerated");
                                }
                            // Quantity is written as a literal 0, so a new stock row starts at
                            // zero.
                            if (_fieldList.ContainsKey("Quantity"))
                                {
                                sIns.Append(", [Quantity]");
                                sVal.Append(", 0");
                                }
                            // Default columns fill only what the external row lacks, so external
                            // values take precedence over defaults.
                            if (v1 != null)
                                {
                                foreach (DataColumn dc in v1.Table.Columns)
                                    {
                                    if (!drChosenCode.Table.Columns.Contains(dc.ColumnName))
                                        {
                                        sIns.Append(StringTable.StringPool.GetString(1283) + dc.ColumnName);
                                        sVal.Append(", @" + dc.ColumnName);
                                        if (v1.Table.Columns[dc.ColumnName].DataType == typeof(string))
                                            m.Parameters.AddWithValue("@" + dc.ColumnName, v1[dc.ColumnName]).SqlDbType = System.Data.SqlDbType.Char;
                                        else
                                            m.Parameters.AddWithValue("@" + dc.ColumnName, v1[dc.ColumnName]);
                                        }
                                    }
                                }
                            m.CommandText = sIns.ToString() + StringTable.StringPool.GetString(534525) + sVal.ToString() + ");";

                            // A second INSERT, begun from stored text, follows for types with a
                            // second table unless the found stock row is flagged IdGenerated; it
                            // reuses the barcode under a stored parameter name.
                            if (sTable != null && !bNewIdGenerated)
                                {
                                sIns = new StringBuilder(StringTable.StringPool.GetString(2225064));
                                sVal = new StringBuilder(StringTable.StringPool.GetString(2225117));
                                m.Parameters.AddWithValue(StringTable.StringPool.GetString(2225117), sBarcode).SqlDbType = System.Data.SqlDbType.Char;
                                foreach (DataColumn dc in drChosenCode.Table.Columns)
                                    {
                                    // Only ArtfouFields columns other than Barcode are kept, and
                                    // an empty TimeStamp is skipped rather than inserted.
                                    if (!(dc.ColumnName == "TimeStamp" && drChosenCode["TimeStamp"].ToString() == ""))
                                        {
                                        if (ArtfouFields.ContainsKey(dc.ColumnName))
                                            if (dc.ColumnName != "Barcode")
                                                {
                                                sIns.Append(StringTable.StringPool.GetString(1283) + dc.ColumnName);
                                                sVal.Append(", @" + dc.ColumnName);
                                                if (drChosenCode.Table.Columns[dc.ColumnName].DataType == typeof(string))
                                                    m.Parameters.AddWithValue("@" + dc.ColumnName, drChosenCode[dc.ColumnName]).SqlDbType = System.Data.SqlDbType.Char;
                                                else
                                                    m.Parameters.AddWithValue("@" + dc.ColumnName, drChosenCode[dc.ColumnName]);
                                                }
                                        }
                                    }
                                // Without a TimeStamp column, stored column and value texts take
                                // its place.
                                if (!drChosenCode.Table.Columns.Contains("TimeStamp"))
                                    {
                                    sIns.Append(StringTable.StringPool.GetString(2225132));
                                    sVal.Append(StringTable.StringPool.GetString(2225145));
                                    }
                                m.CommandText += "\r\n" + sIns.ToString() + StringTable.StringPool.GetString(534525) + sVal.ToString() + ");";
                                }

                            // When _fieldList has IdGenerated, ToLabel's text and a stored
                            // separator are placed in front of the whole insert script.
                            if (_fieldList.ContainsKey("IdGenerated"))
                                m.CommandText = ToLabel() + StringTable.StringPool.GetString(5503) + m.CommandText;
                            }

                        // Applies to both paths: for types with a second table, SET ARITHABORT ON
                        // goes in front of the script when the chosen row has a column with the
                        // stored name checked above.
                        if (sTable != null)
                            {
                            bool bTimeStampNotNull = false;
                            foreach (DataColumn dc in drChosenCode.Table.Columns)
                                if (dc.ColumnName == StringTable.StringPool.GetString(1900824))
                                    bTimeStampNotNull = true;

                            if (bTimeStampNotNull)
                                m.CommandText = "SET ARITHABORT ON;\r\n" + m.CommandText;
                            }
                        // A failed execution rolls back everything prepared so far and returns
                        // false.
                        if (!Api.SqlExec(m))
                            {
                            Api.SafeRollback(dbTransaction1);
                            return false;
                            }

                        // When SSrvDataCreationParham is "!" and _fieldList has Letter1 followed
                        // by @id, the scripts run on the new record inside the same transaction,
                        // before the commit. Single quotes in the barcode are doubled, so O'Neil
                        // becomes 'O''Neil' inside the declared literal.
                        if (Globals.ParamsMap.ContainsKey("SSrvDataCreationParham"))
                            {
                            if (Globals.ParamsMap["SSrvDataCreationParham"] == "!")
                                if (_fieldList.ContainsKey(Letter1 + "@id"))
                                    {
                                    int iSomeRecords = 0;
                                    string cs =
                                        string.Format(
                                            "DECLARE @{0}0_SelectedRecord VARCHAR({1});\r\nSET @{0}0_SelectedRecord='{3}';",
                                            Module.ToString().ToLower(), Letter1, Module.ToString().PadRight(6), sBarcode.Replace("'", "''"));
                                    bool b = ScriptsApplyToSomeRecords(cs,
                                        c, dbTransaction1, true, false,
                                        ref iSomeRecords);
                                    }
                            }

                        // Committing only after the scripts keeps the stock row and the script
                        // changes together in one unit.
                        dbTransaction1.Commit();
                        }
                    }
                }

            #region POUR AFFICHER LE RESULTAT DANS LE DONNE PIECE EN COURS
            // The stock change is already committed here, so a false result from the billing part
            // does not undo it.
            if (billingForm != null)
                if (billingForm.LinesEditor != null && billingForm.BillingEngine != null)
                    {
                    int iDocumentDetailRowIndex;
                    // An empty LModule on the current row means that row is reused; a filled one
                    // is passed to AppendLine. With no current row or no LModule column, a fresh
                    // line is appended.
                    if (billingForm.LinesEditor.Grid.CurrentRow != null && billingForm.LinesEditor.Grid.Columns.Contains("LModule"))
                        {
                        if (billingForm.LinesEditor.Grid.CurrentRow.Cells["LModule"].Value.ToString() == string.Empty)
                            iDocumentDetailRowIndex = Api.DataGridViewCurrentRowToDataTableRowIndex(billingForm.LinesEditor.Grid);
                        else
                            iDocumentDetailRowIndex = billingForm.BillingEngine.AppendLine(billingForm.BillingEngine.LIGNES.Rows[Api.DataGridViewCurrentRowToDataTableRowIndex(billingForm.LinesEditor.Grid)]);
                        }
                    else
                        iDocumentDetailRowIndex = billingForm.BillingEngine.AppendLine();
                    // The Focus result is not used. The method returns InsertItem's result after
                    // redrawing the grid row it filled.
                    bool bFocus = billingForm.LinesEditor.Focus();
                    bool b1 = billingForm.BillingEngine.InsertItem(sBarcode, billingForm.BillingEngine.LIGNES.Rows[iDocumentDetailRowIndex]);
                    billingForm.LinesEditor.Grid.InvalidateRow(iDocumentDetailRowIndex);
                    return b1;
                    }
            // Without a billing form that has both an editor and an engine, message number 14 is
            // shown and the method reports success.
            Dialogs.Stop(Api.Iif_langue(Globals.Langue, 14));
            return true;
            #endregion
            }
        }
    }
