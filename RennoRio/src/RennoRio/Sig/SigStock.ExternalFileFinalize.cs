/*
 * Applies an imported external stock file to the SIGSTOCK table after the user confirms.
 * ExternalFileFinalize reads a parameter table whose name includes a suffix. From it, the method
 * takes the source query text and the line and head aliases. It passes these, with the result's
 * column tables, to BuildSqlScript, which assembles a batch of UPDATE statements as text. The
 * batch runs on one connection, which the optional follow-up command and the per-record script for
 * the "SIGH" module then reuse. ShowRowCountAndFinalize warns about unknown references first and
 * then takes the same path, so the yes/no prompt still decides whether anything is written.
 */
#pragma warning disable 1591

namespace RennoRio.Sig
{
    using MercatorApi;
    using System;
    using System.Data;
    using System.Data.SqlClient;
    using System.Text;
    using RennoRio.Wait;

    public partial class SigStock : SigBase
    {
        /// <summary>
        /// The warning does not block the update: after the message is closed, control always
        /// passes to ExternalFileFinalize, whose own confirmation prompt decides what happens.
        /// </summary>
        internal void ShowRowCountAndFinalize(DataTable unknownReferences, string documentName, string tableSuffix)
        {
            Dialogs.Stop(string.Concat(string.Format(_Divers.Iif_langue(Globals.Langue, "It was not possible to import the document because of {0} unknown reference. Please contact support", "Il n'a pas été possible de réaliser l'intégration du document à cause de {0} références non trouvées dans Mercator. Veuillez contacter le support.", "No fue posible importar el documento, faltan {0} referencias en Mercator. Contacte a soporte."), documentName), unknownReferences.Rows.Count));
            ExternalFileFinalize(tableSuffix);
        }

        /// <summary>
        /// tablesuffix is appended to the parameter table name. On a SQL error it is cut with
        /// Substring(5) to label the error, so it needs at least five characters there, or
        /// Substring throws.
        /// </summary>
        public void ExternalFileFinalize(string tablesuffix)
        {
            // Answering no returns before any query runs, so nothing is read or written.
            if (!Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, "Do you really want to update products stocks ?", "Voulez-vous vraiment mettre à jour les stocks des produits ?", "¿Desea realmente actualizar los inventarios de los productos?")))
            {
                return;
            }
            // The code later reads Tables[1] and Tables[2] of this same result, so the select is
            // expected to yield more than one table. Tables[0] holds the configuration rows, and
            // the others only provide the column lists used to build the SQL.
            string strSql = string.Format("select * from MC_DOC_FZ_EXTSTOCKENTRYPARAMETERS{0}", tablesuffix);
            System.Data.DataSet dataSet = MercatorApi.Api.Zselect(Globals.RepDataValue, strSql);
            // A null DataSet ends the method without a message.
            if (dataSet == null)
            {
                return;
            }
            // The configuration is accepted only if there is a first row, its REF starts with
            // "Table", and its TABLES is neither DBNull nor blank after TrimEnd. For example, REF
            // "TableX" with TABLES "   " stops here.
            if ((dataSet.Tables[0].Rows.Count == 0) || (!dataSet.Tables[0].Rows[0]["REF"].ToString().StartsWith("Table")) || ((dataSet.Tables[0].Rows[0]["TABLES"] == DBNull.Value) || (dataSet.Tables[0].Rows[0]["TABLES"].ToString().TrimEnd() == string.Empty)))
            {
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Couldn't perform import (incorrect configuration of MC_DOC_FZ_EXTSTOCKENTRYPARAMETERS)", "Ne peut pas réaliser l'import (mauvais configuration de MC_DOC_FZ_EXTSTOCKENTRYPARAMETERS)", "No se pudo realizar la importación (dirección MC_DOC_FZ_EXTSTOCKENTRYPARAMETERS incorrecta)"));
                return;
            }
            // REF of the first row is the alias for the line data. A head alias exists only when
            // there are exactly two rows; with one row, or three or more, tableNameHead stays null
            // and Tables[2] is never touched.
            string tableName = dataSet.Tables[0].Rows[0]["REF"].ToString().TrimEnd();
            string tableNameHead = null;
            if (dataSet.Tables[0].Rows.Count == 2)
            {
                tableNameHead = dataSet.Tables[0].Rows[1]["REF"].ToString().TrimEnd();
            }
            // TABLES serves twice: BuildSqlScript compares it with a pooled string to pick its
            // branch, and it also embeds it as the derived-table query.
            string tableVersion = dataSet.Tables[0].Rows[0]["TABLES"].ToString().TrimEnd();
            // Every later command in this method runs on this connection, so all of them must
            // finish inside the using block.
            using (var newConn = new MercatorApi.MercatorSqlConnection(Globals.RepDataValue, true))
            {
                // A connection that could not be opened ends the method silently.
                if (newConn.Connection == null)
                {
                    return;
                }
                // preview is false here, so BuildSqlScript strips its where markers instead of
                // substituting preview text.
                using (var sqlCommand = new SqlCommand(
                    BuildSqlScript(tableVersion, tableName, dataSet.Tables[1], tableNameHead, ((tableNameHead != null) ? dataSet.Tables[2] : null), false)))
                {
                    int rowAffected = 0;
                    try
                    {
                        sqlCommand.Connection = newConn.Connection;
                        rowAffected = sqlCommand.ExecuteNonQuery();
                    }
                    catch (SqlException ex)
                    {
                        // The label is the suffix after its first five characters, with "_STOCK"
                        // removed. For example, "_TMP_ABC_STOCK" gives "ABC". Returning here skips
                        // the count message and all follow-up steps.
                        Api.Zstoperror(tablesuffix.Substring(5).Replace("_STOCK", ""), sqlCommand, ex);
                        return;
                    }
                    // The message is pooled text 14, then a localized "restrictions" word, then
                    // the affected-row count, each on its own line.
                    string strMsg = (MercatorApi.Api.Iif_langue(Globals.Langue, 14) + "\n" + _Divers.Iif_langue(Globals.Langue, "restrictions", "restrictions", "restricciones") + "\n") + rowAffected.ToString();
                    Dialogs.Stop(strMsg);
                    // The follow-up command needs a head table, and that head table must have an
                    // FQ4 column. The null check also keeps Tables[2] from being read when there
                    // is no head.
                    if (tableNameHead != null)
                    {
                        if (dataSet.Tables[2].Columns.Contains("FQ4"))
                        {
                            WaitStatic.WaitWindow(_Divers.Iif_langue(Globals.Langue, "Update of finished products and external stock updates of all documents.", "Mise à jour des produits finis et stocks externes de tous les documents.", "Actualización de productos acabados e inventarios externo de todos los documentos."));
                            // The same SqlCommand is reused with new text built around the current
                            // database name. CommandTimeout takes the global setting instead of
                            // the command's default.
                            sqlCommand.CommandText = StringTable.StringPool.GetString(153529) + Globals.DatabaseNameValue + StringTable.StringPool.GetString(1901028);
                            sqlCommand.CommandTimeout = Globals.SqlTimeoutSeconds;
                            try
                            {
                                sqlCommand.Connection = newConn.Connection;
                                int updateRows = sqlCommand.ExecuteNonQuery();
                            }
                            catch (SqlException exception2)
                            {
                                // The wait window is cleared both here and after the try. The
                                // error does not return, so the flow still reaches the module step
                                // below.
                                WaitStatic.WaitClear();
                                Api.Zstoperror("Update of finished products and external stock updates of all documents", sqlCommand, exception2);
                            }
                            WaitStatic.WaitClear();
                        }
                    }
                    // The per-record script runs only when ExternalModuleName is "SIGH" and the
                    // field list holds Letter1 + "STATE".
                    if (Globals.ParamsMap.ContainsKey("ExternalModuleName"))
                    {
                        if (Globals.ParamsMap["ExternalModuleName"] == "SIGH")
                        {
                            if (_fieldList.ContainsKey(Letter1 + "STATE"))
                            {
                                int updatesRows = 0;
                                string sqlCmdUpdate = "";
                                // The two pooled templates get the same arguments: lowercase
                                // module name, Letter1, module name padded to six characters,
                                // tableVersion, and then either the line alias or the head alias.
                                if (tableVersion != StringTable.StringPool.GetString(213817))
                                {
                                    sqlCmdUpdate = string.Format(StringTable.StringPool.GetString(2217657), new object[] { Module.ToString().ToLower(), Letter1, Module.ToString().PadRight(6), tableVersion, tableName });
                                }
                                else
                                {
                                    string sqlCmdConfigStock = string.Format(StringTable.StringPool.GetString(2217933), new object[] { Module.ToString().ToLower(), Letter1, Module.ToString().PadRight(6), tableVersion, tableNameHead });
                                    sqlCmdUpdate = sqlCmdConfigStock;
                                    // This guard ensures Tables[2] exists before its columns are
                                    // checked.
                                    if (tableNameHead != null)
                                    {
                                        if (dataSet.Tables[2].Columns.Contains("QQWORKINGUNIT"))
                                        {
                                            // When the head data carries QQWORKINGUNIT, one
                                            // head-alias fragment of the template is swapped for
                                            // another formatted with the same alias.
                                            sqlCmdUpdate = sqlCmdUpdate.Replace(string.Format(StringTable.StringPool.GetString(2218307), tableNameHead), string.Format(StringTable.StringPool.GetString(2218342), tableNameHead));
                                        }
                                    }
                                }
                                // The result and updatesRows are not read afterwards; this call
                                // runs on the shared connection.
                                bool applied = ScriptsApplyToSomeRecords(sqlCmdUpdate, newConn, null, true, false, ref updatesRows);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds the SQL batch as plain text. Line data is filtered against _fieldList, and head
        /// data against ArtfouFields, so only columns known to the target appear. When sqlSelect
        /// differs from the pooled value, the line UPDATE comes first and draws on the derived
        /// table "( sqlSelect ) alias", followed by the optional head UPDATE. When they are equal,
        /// the head UPDATE comes first, then the line UPDATE; without a head alias, that case
        /// yields no statements at all.
        /// </summary>
        private string BuildSqlScript(string sqlSelect, string alias, DataTable table, string headAlias, DataTable headTable, bool preview)
        {
            StringBuilder sb = new StringBuilder();
            if (sqlSelect != StringTable.StringPool.GetString(213817))
            {
                // Each matching column becomes "COL = alias.COL, ". STK_NUM_AUTORISATION is
                // skipped because only the head statements assign it. For example, columns A and B
                // with alias T give "A = T.A, B = T.B, ".
                sb.Append("update SIGSTOCK set ");
                foreach (DataColumn column in table.Columns)
                {
                    if (column.ColumnName != "STK_NUM_AUTORISATION")
                    {
                        if (_fieldList.ContainsKey(column.ColumnName))
                        {
                            sb.AppendFormat("{0} = {1}.{0}, ", column.ColumnName, alias);
                        }
                    }
                }
                // Drops the trailing ", " separator, since every following fragment supplies its
                // own leading comma or keyword. If no column in the table matches _fieldList and
                // neither STK_PU_T nor STK_UC exists, this cuts the final two characters of "set ".
                sb.Length = sb.Length - 2;
                // In a SQL Server UPDATE, the right side reads the row's values from before the
                // statement, so STK_PU uses the old STK_PU_T and STK_UNIT, not the ones set in
                // this same SET list.
                if (_fieldList.ContainsKey("STK_PU_T"))
                {
                    sb.AppendFormat(", STK_PU                 = STK_PU_T / STK_UNIT", new object[0]);
                }
                if (_fieldList.ContainsKey("STK_UC"))
                {
                    sb.AppendFormat(", STK_PUHT               = STK_PU_T / STK_UC", new object[0]);
                }
                // "where    " with four trailing spaces is a marker. The final step replaces or
                // removes it depending on preview.
                sb.AppendFormat(" from ( {1} ) {0} where    ", alias, sqlSelect);
                if (headAlias != null)
                {
                    // With QQWORKINGUNIT in the head data, that column is left out of the copy and
                    // instead sets STK_UNIT as QQWORKINGUNIT / STK_UC.
                    if (headTable.Columns.Contains("QQWORKINGUNIT"))
                    {
                        sb.AppendLine("\n");
                        sb.Append("update SIGSTOCK set ");
                        foreach (DataColumn column2 in headTable.Columns)
                        {
                            if (column2.ColumnName != "_S_LINEID")
                            {
                                if (column2.ColumnName != "QQWORKINGUNIT")
                                {
                                    if (ArtfouFields.ContainsKey(column2.ColumnName))
                                    {
                                        sb.AppendFormat("{0} = {1}.{0}, ", column2.ColumnName, headAlias);
                                    }
                                }
                            }
                        }
                        sb.Length = sb.Length - 2;
                        sb.AppendFormat(",                        STK_UNIT                = {0}.QQWORKINGUNIT / STK_UC, STK_NUM_AUTORISATION = {0}.NUM_RAVITO", headAlias, alias, sqlSelect);
                        sb.AppendLine();
                        sb.AppendLine();
                        // After the head UPDATE, a select lists the head columns again with the
                        // head alias, then adds pooled fragments and the authorisation, ravito
                        // number and unit expressions.
                        sb.Append("select ");
                        foreach (DataColumn column3 in headTable.Columns)
                        {
                            if (column3.ColumnName != "_S_LINEID")
                            {
                                if (ArtfouFields.ContainsKey(column3.ColumnName))
                                {
                                    sb.AppendFormat("{0} = {1}.{0}, ", column3.ColumnName, headAlias);
                                }
                            }
                        }
                        sb.AppendLine(StringTable.StringPool.GetString(16911));
                        sb.AppendFormat(",                        STK_NUM_AUTORISATION    = {1}.{0}_RAVITO, NUM_RAVITO = {1}.{0}_NUMRAVITO,                        STK_UNIT                = {1}.QQWORKINGUNIT / STK_UC from SIGSTOCK {1}", headAlias, alias);
                        // Unlike the loop above, this loop keeps QQWORKINGUNIT when it is in
                        // ArtfouFields, and no trailing separator is trimmed before the pooled
                        // fragments are appended.
                        foreach (DataColumn column4 in headTable.Columns)
                        {
                            if (column4.ColumnName != "_S_LINEID" && ArtfouFields.ContainsKey(column4.ColumnName))
                            {
                                sb.AppendFormat("{0} = {1}.{0}, ", column4.ColumnName, headAlias);
                            }
                        }
                        sb.AppendFormat(StringTable.StringPool.GetString(2219119), headAlias, alias, sqlSelect);
                        sb.AppendFormat(StringTable.StringPool.GetString(2219299), headAlias);
                        sb.AppendFormat(StringTable.StringPool.GetString(2219390), headAlias, alias);
                    }
                    else
                    {
                        sb.AppendLine("\n");
                        sb.Append("update SIGSTOCK set ");
                        foreach (DataColumn column5 in headTable.Columns)
                        {
                            if (column5.ColumnName != "_S_LINEID")
                            {
                                if (ArtfouFields.ContainsKey(column5.ColumnName))
                                {
                                    sb.AppendFormat("{0} = {1}.{0}, ", column5.ColumnName, headAlias);
                                }
                            }
                        }
                        sb.Length = sb.Length - 2;
                        sb.AppendFormat(",                        STK_NUM_AUTORISATION    = {1}.{0}_RAVITO, NUM_RAVITO = {1}.{0}_NUMRAVITO from SIGSTOCK {1}", headAlias, alias, sqlSelect);
                    }
                }
            }
            else if (headAlias != null)
            {
                if (headTable.Columns.Contains("QQWORKINGUNIT"))
                {
                    sb.Append("update SIGSTOCK set ");
                    foreach (DataColumn column6 in headTable.Columns)
                    {
                        if (column6.ColumnName != "_S_LINEID")
                        {
                            if (column6.ColumnName != "QQWORKINGUNIT")
                            {
                                if (ArtfouFields.ContainsKey(column6.ColumnName))
                                {
                                    sb.AppendFormat("{0} = {1}.{0}, ", column6.ColumnName, headAlias);
                                }
                            }
                        }
                    }
                    sb.Length = sb.Length - 2;
                    // STK_NUM_AUTORISATION comes from the head's NUM_RAVITO column here, not from
                    // a prefixed _RAVITO column as in the other branch.
                    sb.AppendFormat(",                    STK_UNIT                = {0}.QQWORKINGUNIT / STK_UC,                    STK_NUM_AUTORISATION    = {0}.NUM_RAVITO", headAlias);
                }
                else
                {
                    sb.Append("update SIGSTOCK set ");
                    foreach (DataColumn column7 in headTable.Columns)
                    {
                        if (column7.ColumnName != "_S_LINEID")
                        {
                            if (ArtfouFields.ContainsKey(column7.ColumnName))
                            {
                                sb.AppendFormat("{0} = {1}.{0}, ", column7.ColumnName, headAlias);
                            }
                        }
                    }
                    sb.Length = sb.Length - 2;
                    sb.AppendFormat(",                    STK_NUM_AUTORISATION    = {0}.NUM_RAVITO", headAlias);
                }
                // A blank line separates the head UPDATE from the line UPDATE in the batch text.
                sb.AppendLine("\n");
                sb.Append("update SIGSTOCK set ");
                foreach (DataColumn column8 in table.Columns)
                {
                    if (column8.ColumnName != "STK_NUM_AUTORISATION")
                    {
                        if (_fieldList.ContainsKey(column8.ColumnName))
                        {
                            sb.AppendFormat("{0} = {1}.{0}, ", column8.ColumnName, alias);
                        }
                    }
                }
                sb.Length = sb.Length - 2;
                if (_fieldList.ContainsKey("STK_PU_T"))
                {
                    sb.AppendFormat(", STK_PU                 = STK_PU_T / STK_UNIT", new object[0]);
                }
                if (_fieldList.ContainsKey("STK_UC"))
                {
                    sb.AppendFormat(", STK_PUHT               = STK_PU_T / STK_UC", new object[0]);
                }
                // The line UPDATE sets the authorisation number again from the head alias, and
                // sets STK_UNIT again when QQWORKINGUNIT is present, then names SIGSTOCK under the
                // line alias.
                if (headTable.Columns.Contains("QQWORKINGUNIT"))
                {
                    sb.AppendFormat(",                STK_NUM_AUTORISATION   = {0}.NUM_RAVITO,                STK_UNIT               = {0}.QQWORKINGUNIT / STK_UC from SIGSTOCK {1}", headAlias, alias);
                }
                else
                {
                    sb.AppendFormat(",                STK_NUM_AUTORISATION   = {0}.NUM_RAVITO from SIGSTOCK {1}", headAlias, alias);
                }
            }
            // When STK_PU_T is a known field, the label text is inserted at position 0, so it sits
            // ahead of every statement.
            if (_fieldList.ContainsKey("STK_PU_T"))
            {
                sb.Insert(0, ToLabel() + "\n");
            }
            // The markers are handled only after the whole script is built, so every "where    "
            // added above is affected, whichever branch produced it.
            if (preview)
            {
                sb.Replace("where    ", StringTable.StringPool.GetString(2220730)).Replace("where     ", StringTable.StringPool.GetString(2220808));
            }
            else
            {
                sb.Replace("where    ", "").Replace("where     ", "");
            }
            return sb.ToString();
        }
    }
}
