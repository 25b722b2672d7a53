/*
 * Moves the record shown in a SigForm: Browse opens a search positioned by the current record,
 * Naviguate loads the first, previous, next or last record, and Find opens the search dialog.
 * Browse and Naviguate first save through Write and stop if it fails, then load any rows found
 * through Read. For Previous, Next and for Browse with a sort code but no filter, the current
 * row's columnList columns are bulk-copied into a temporary table whose name ends with a fresh
 * Api.Ident() value. The generated SQL holds "#i" and "#Z" placeholders that are replaced with
 * names built from that same value just before the script runs. SetLabelTexts writes a title onto
 * the labels linked to text boxes bound to a given source.
 */
using MercatorApi;
using RennoRio.Forms.Sig;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Windows.Forms;
using RennoRio.MovableControls;

namespace RennoRio.Sig
{
    public abstract partial class SigBase
    {
        /// <summary>
        /// Met à jour les étiquettes de la fenêtre de recherces
        /// avec le titre de la liste affichée
        /// </summary>
        private void SetLabelTexts(Forms.Billing.BillingForm sigForm, string motsclessql, string titre)
        {
            // Only controls whose source matches motsclessql come back; among them only
            // MovableTextBox instances are touched, and any other control type is ignored.
            List<Control> toModify = sigForm.FindMovableControlsBySource(motsclessql);
            foreach (Control control in toModify)
            {
                if (control is MovableTextBox)
                {
                    MovableTextBox movTextBox = (MovableTextBox)control;
                    // A text box with no linked label is skipped, so a missing label never raises
                    // an error here.
                    if (movTextBox.labelTargetSig != null)
                        movTextBox.labelTargetSig.Text = titre;
                }
            }
            return;
        }

        /// <summary>
        /// Appelle la recherche et charge l'enregistrement choisi
        /// </summary>
        public void Browse(SigForm sigForm)
        {
            // If Write reports failure, the browse ends before any query, and the form keeps its
            // current record.
            if (!Write(sigForm))
                return;

            DataRow currentRow = sigForm.DataSourceRow;

            string filter = "";

            // There are three cases: no Filter but a sort code builds a filter from a server
            // query, a non-empty Filter is used as it stands, and when both are empty filter stays
            // "" and Sig_ searches without restriction.
            if (sigForm.Filter == "" && sigForm.SigCode != "")
            {
                using (MercatorSqlConnection pubConnection = new MercatorSqlConnection(Globals.RepDataValue, true))
                {
                    // If the connection could not be opened, the method returns silently with
                    // nothing loaded.
                    if (pubConnection.Connection == null)
                        return;

                    // A sort code starting with "AND" in any letter case has its text after "AND"
                    // extracted up to a pooled delimiter; any other code is used whole.
                    string sql = sigForm.SigCode.ToUpper().StartsWith("AND") ? Api.StrExtract(sigForm.SigCode, "AND", StringTable.StringPool.GetString(16911)) : sigForm.SigCode;
                    DataTable dt;
                    // With several rows in the source table, the schema is cloned and only the
                    // current row is imported, so the uploaded table holds exactly one row; for
                    // example, a 50-row table yields a one-row dt.
                    if (currentRow.Table.Rows.Count > 1)
                    {
                        DataTable one = currentRow.Table.Clone();
                        one.ImportRow(currentRow);
                        // ToTable(false, …) keeps only the columns named in the comma-separated
                        // columnList, in that order, and does not remove duplicate rows.
                        dt = one.DefaultView.ToTable(false, columnList.Split(','));
                    }
                    else
                    {
                        dt = currentRow.Table.DefaultView.ToTable(false, columnList.Split(','));
                    }
                    // The ident suffix is appended to the uploaded table's name and reused in the
                    // placeholder replacements below, so both refer to the same table.
                    string ident = Api.Ident();

                    // If the upload fails, the browse ends with no search.
                    if (!Api.BulkDataTable(dt,
                        "#tmpi" + ident, pubConnection.Connection, null, moduleKind.ToString()))
                        return;
                    // Every "+" in the sort code becomes "||", so concatenated sort expressions
                    // reach SQL in that form.
                    string sql2 = sigForm.SigCode.Replace("+", "||");

                    StringBuilder stq = new StringBuilder();
                    // This script collects the zzrowidbrowse values for rows whose columnList
                    // values match those of the uploaded current row, in a table variable.
                    stq.AppendFormat(@"DECLARE @TMP_newTable AS TABLE (zzrowidbrowse varchar(44))
INSERT INTO @TMP_newTable (zzrowidbrowse) SELECT {0}zzrowidbrowse FROM {1}", moduleKind, columnList);
                    stq.AppendFormat(@" WHERE {0} IN ( SELECT {0} FROM ", columnList);
                    stq.AppendLine("#tmp WHERE ");
                    stq.AppendLine("######");
                    stq.AppendFormat(@"{0}
)", sql.Replace("+", "||"));
                    stq.Append(StringTable.StringPool.GetString(1870003) + Globals.ParamsMap[StringTable.StringPool.GetString(1515282)] + StringTable.StringPool.GetString(5243) + sql2
                        + StringTable.StringPool.GetString(1870026) + moduleKind.ToString() + "." + sql2 + ")");

                    if (sigForm.SigCode.ToUpper().StartsWith("AND"))
                    {
                        // filter is still "" at this point, so nothing follows the table variable
                        // name.
                        stq.AppendFormat(@"SELECT zzrowidbrowse FROM @TMP_newTable{0}", filter);
                    }
                    else
                    {
                        // For a code not starting with "AND", a case- and accent-sensitive French
                        // collation is applied to the comparison.
                        stq.Append(" collate French_CS_AS");
                    }
                    stq.Append(")");
                    if (sigForm.SigCode.ToUpper().StartsWith("AND"))
                    {
                        stq.AppendLine(sql2 + " LIMIT ALL ");
                    }
                    else
                    {
                        // For a plain code, the "||" produced above is replaced again by a pooled
                        // string before the code is appended.
                        stq.AppendLine(sql2.Replace("||", StringTable.StringPool.GetString(1870199)) + " LIMIT ALL ");
                    }

                    stq.AppendLine();
                    stq.AppendLine("#####");
                    stq.AppendLine("DROP TABLE #tmp");
                    stq.AppendLine(StringTable.StringPool.GetString(1870386));
                    // These replacements must run after all text is appended, because they rewrite
                    // every occurrence in the builder: "#Z" becomes "#tmpi"+ident, the exact name
                    // used by BulkDataTable.
                    stq.Replace("#i", "#tmp" + ident);
                    stq.Replace("#Z", "#tmpi" + ident);
                    // A null result ends the browse with nothing loaded.
                    DataSet zoneSet = Api.Zselect(pubConnection, stq.ToString());
                    if (zoneSet == null)
                        return;

                    // THEZONE from the first row is unquoted and used as a subquery, giving a
                    // filter of the form " AND code IN (SELECT zone)".
                    filter = " AND " + sigForm.SigCode.Replace("+", "||") + " IN (SELECT " + MercatorApi.Api.UnquoteSql(zoneSet.Tables[0].Rows[0]["THEZONE"].ToString()) + ")";
                }
            }
            else if (sigForm.Filter != "")
            {
                filter = sigForm.Filter;
            }

            // Sig_ runs the search starting from the current record's code, read from column
            // Letter1 + "code"; an empty return means nothing was chosen.
            string filteredCode = Sig_(filter, sigForm.SigCode, currentRow[Letter1 + "code"].ToString(), SigBrowseSearchType.InSig, "",
                null, false, sigForm);
            if (filteredCode == "")
                return;

            // The chosen code is bound as a Char parameter rather than concatenated into the text,
            // and the collation makes the match case-sensitive.
            string qs = StringTable.StringPool.GetString(716006) + Module.ToString() + "." + Letter1 + " collate French_CS_AS = @";
            DataSet tmpDataSource =
                MercatorApi.Api.Zselect(Globals.RepData, qs,
                new MercatorApi.MercatorSqlParam(StringTable.StringPool.GetString(30963), filteredCode, SqlDbType.Char));
            // A null dataset or an empty first table leaves the form as it is; otherwise Read
            // loads the first table into the form.
            if (tmpDataSource != null)
            {
                if (tmpDataSource.Tables[0].Rows.Count > 0)
                {
                    SigForm tmpForm = Read(sigForm, tmpDataSource.Tables[0]);
                }
            }
        }

        /// <summary>
        /// Prépare un navigateur pour se déplacer dans la table
        /// </summary>
        public DataSet NavigatePrepare(NavigateInSig dir, DataRow currentRow, string tri, string filter)
        {
            // Returns null if the connection cannot be opened or the upload fails; otherwise it
            // returns whatever Zselect returns.
            using (MercatorApi.MercatorSqlConnection pubConnection = new MercatorApi.MercatorSqlConnection(Globals.RepDataValue, true))
            {
                if (pubConnection.Connection == null)
                    return null;
                string moduleName = moduleKind.ToString();
                StringBuilder stringBuilder = null;
                string ident = null;
                // Only Previous and Next depend on the current row's position, so only they upload
                // it and create ident; Top and Bottom start a new builder.
                if (dir == NavigateInSig.Previous || dir == NavigateInSig.Next)
                {
                    string sql = tri.ToUpper().StartsWith("AND") ? Api.StrExtract(tri, "AND", StringTable.StringPool.GetString(16911)) : tri;
                    // on fournit une autre table, de nom tmp
                    DataTable dt;
                    if (currentRow.Table.Rows.Count > 1)
                    {
                        DataTable one = currentRow.Table.Clone();
                        one.ImportRow(currentRow);
                        dt = one.DefaultView.ToTable(false, columnList.Split(','));
                    }
                    else
                    {
                        dt = currentRow.Table.DefaultView.ToTable(false, columnList.Split(','));
                    }
                    ident = Api.Ident();
                    if (!Api.BulkDataTable(dt,
                        "#tmpi" + ident, pubConnection.Connection, null, moduleKind.ToString()))
                        return null;
                    stringBuilder = new StringBuilder();
                    stringBuilder.AppendFormat(@"DECLARE @TMP_newTable AS TABLE (zzrowidbrowse varchar(44))
INSERT INTO @TMP_newTable (zzrowidbrowse) SELECT {0}zzrowidbrowse FROM {1}", moduleKind, columnList);
                    stringBuilder.AppendFormat(@" WHERE {0} IN ( SELECT {0} FROM ", columnList);
                    stringBuilder.AppendLine("#tmp WHERE ");
                    stringBuilder.AppendLine("######");
                    stringBuilder.AppendFormat(@"{0}
)", sql.Replace("+", "||"));
                }

                //selection de tri en fonction du navigateur
                if (dir == NavigateInSig.Top)
                {
                    // Top applies the optional filter inside the parentheses, then appends the
                    // sort; only an "AND" sort has "+" replaced by "||".
                    stringBuilder = new StringBuilder(@"SELECT " + FieldsListForSelectRtrim + " FROM " + moduleName + StringTable.StringPool.GetString(772135)
                        + Api.Iif(filter != "", StringTable.StringPool.GetString(763716) + filter, "") + ")");
                    if (tri.ToUpper().StartsWith("AND"))
                    {
                        stringBuilder.Append(tri.Replace("+", "||"));
                    }
                    else
                    {
                        stringBuilder.Append(tri);
                    }
                }
                else if (dir == NavigateInSig.Previous)
                {
                    // Previous appends to the builder started during the temp-table step, so its
                    // query follows that script's text.
                    stringBuilder.Append(@"SELECT " + FieldsListForSelectRtrim + " FROM " + moduleName + StringTable.StringPool.GetString(772203) +
                        tri.Replace("+", "||") + ")");

                    // The comparison fragment appended here depends on whether the sort starts
                    // with "AND".
                    stringBuilder.Append(tri.ToUpper().StartsWith("AND") ?
                            StringTable.StringPool.GetString(1870650) : StringTable.StringPool.GetString(1870613));

                    if (filter != "")
                        stringBuilder.Append(" AND " + filter);
                    stringBuilder.Append(")");
                    if (tri.ToUpper().StartsWith("AND"))
                    {
                        stringBuilder.Append(tri.Replace("+", "||") + " LIMIT ALL ");
                    }
                    else
                    {
                        // Next differs from Previous only in the pooled strings appended after the
                        // sort.
                        stringBuilder.Append(tri.Replace("+", StringTable.StringPool.GetString(1870199)) + " LIMIT ALL ");
                    }
                }
                else if (dir == NavigateInSig.Next)
                {
                    stringBuilder.Append(@"SELECT " + FieldsListForSelectRtrim + " FROM " + moduleName + StringTable.StringPool.GetString(772203) +
                        tri.Replace("+", "||") + ")");

                    stringBuilder.Append(tri.ToUpper().StartsWith("AND") ?
                            StringTable.StringPool.GetString(1870650) : StringTable.StringPool.GetString(1870613));

                    if (filter != "")
                        stringBuilder.Append(" AND " + filter);
                    stringBuilder.Append(")");
                    if (tri.ToUpper().StartsWith("AND"))
                    {
                        stringBuilder.Append(tri.Replace("+", "||") + StringTable.StringPool.GetString(1870719));
                    }
                    else
                    {
                        stringBuilder.Append(tri.Replace("+", StringTable.StringPool.GetString(1870728)) + StringTable.StringPool.GetString(1870719));
                    }
                }
                else if (dir == NavigateInSig.Bottom)
                {
                    stringBuilder = new StringBuilder(@"SELECT " + FieldsListForSelectRtrim + " FROM " + moduleName + StringTable.StringPool.GetString(772135)
                        + Api.Iif(filter != "", StringTable.StringPool.GetString(763716) + filter, "") + ")");
                    if (tri.ToUpper().StartsWith("AND"))
                    {
                        stringBuilder.Append(tri.Replace("+", "||") + " LIMIT ALL ");
                    }
                    else
                    {
                        stringBuilder.Append(tri.Replace("+", StringTable.StringPool.GetString(1870199)) + " LIMIT ALL ");
                    }
                }

                // For Previous and Next, the closing pooled text is added and the placeholders are
                // replaced, using the ident from the upload step.
                if (dir == NavigateInSig.Previous || dir == NavigateInSig.Next)
                {
                    stringBuilder.AppendLine();
                    stringBuilder.AppendLine(StringTable.StringPool.GetString(1870386));
                    stringBuilder.Replace("#i", "#tmp" + ident);
                    stringBuilder.Replace("#Z", "#tmpi" + ident);
                }

                // see if we work in a browse mode for department or sec level
                string strDeptNiv = "";
                // When AddDeptNiveauInWhereClause leaves strDeptNiv empty, the query is unchanged.
                // Otherwise, the restriction is spliced in at one of two pooled markers, depending
                // on which one the text contains.
                AddDeptNiveauInWhereClause(ref strDeptNiv);
                if (strDeptNiv != "")
                {
                    if (stringBuilder.ToString().IndexOf(StringTable.StringPool.GetString(1213751)) == -1)
                    {
                        stringBuilder.Replace(StringTable.StringPool.GetString(851369), StringTable.StringPool.GetString(1870739) + strDeptNiv);
                    }
                    else
                    {
                        stringBuilder.Replace(StringTable.StringPool.GetString(1213751), StringTable.StringPool.GetString(933019) + strDeptNiv + StringTable.StringPool.GetString(1870770));
                    }
                }

                // The script runs on the connection used for the bulk copy, and that connection is
                // disposed when the using block ends.
                return Api.Zselect(pubConnection, stringBuilder.ToString());
            }
        }

        /// <summary>
        /// Se déplace dans la table
        /// </summary>
        public bool Naviguate(NavigateInSig dir, SigForm sigForm)
        {
            // If Write fails, false is returned without querying.
            if (!this.Write(sigForm))
                return false;

            // Navigation uses FilterCriteria as its filter, whereas Browse reads Filter.
            DataSet ts = NavigatePrepare(dir, sigForm.DataSourceRow, sigForm.SigCode, sigForm.FilterCriteria);
            if (ts != null)
            {
                // True only when at least one row came back and was passed to Read; a null or
                // empty result gives false.
                if (ts.Tables[0].Rows.Count > 0)
                {
                    SigForm lf = Read(sigForm, ts.Tables[0]);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Find does not call Write itself before opening the dialog, unlike Browse and Naviguate.
        /// </summary>
        public void Find(SigForm sigForm) { ShowSearchDialog(sigForm, false); }
    }
}
