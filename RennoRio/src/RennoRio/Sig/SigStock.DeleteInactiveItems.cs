/*
 * Deletes inactive records of the stock signaletic and related tables after permission checks and
 * user confirmations, then moves the deleted items' document folders. Control runs in a fixed
 * order: save the form, read user permissions and parameter flags, build and run a preview query,
 * show the preview, then run a single deletion batch inside one transaction. The preview's
 * PGU_Code values are bulk-loaded into a work table before that batch runs. After commit, the
 * batch's first result table drives the folder moves, and its second result decides whether the
 * form closes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Data.SqlClient;

using MercatorApi;
using RennoRio.ICustomizers;
using RennoRio.Forms.Sig;
using RennoRio.Wait;

namespace RennoRio.Sig
{
    public partial class SigStock : SigBase
    {
        /// <summary>
        /// Effectue la suppression des enregistrements inactifs des tables sélectionnées
        /// </summary>
        public bool DeleteInactiveItems(SigForm sigForm)
        {
            // This check throws rather than returning false, so callers see an exception instead
            // of a plain refusal.
            if (Globals.VersionNumber < 850)
                throw new ApplicationException("!Cette fonctionnalité ne peut être utilisée qu’avec un serveur de version postérieure ou égale à la 850!");
            // The form must be written successfully before anything else runs; on false nothing
            // has been read or deleted yet.
            if (!Write(sigForm))
                return false;
            // The customer entry in ParamsMap is used below as @PAR_Code and as a folder name, so
            // an empty value stops the whole operation here.
            if (Globals.ParamsMap[LocalStrings.ResourceStrings.GetString(1513080)] == "")
            {
                Dialogs.Stop(string.Format(_Divers.Iif_langue(Globals.Langue, "La base ne contient pas de votre réperoire client (pointant à partir du répertoire des documents de la logithèque Mercator) : \"{0}\"!", LocalStrings.ResourceStrings.GetString(375891), ""), LocalStrings.ResourceStrings.GetString(1513080)));
                return false;
            }
            // The column aliases are the names read back below. The "!xcbinactif!" option decides
            // whether a resource-string prefix is placed before the PARAMETRE table name, and a
            // further resource fragment is appended after the FROM clause.
            string sql = string.Format("SELECT PAR_Modif[SupprStocks],PAR_Write[StocksExistants],PAR_Modif[SupprSGAMM],PAR_LienMat[MatrLienDocs],PAR_Write[StockDepotExistants],PAR_Write[EmplExistants],PAR_Write[SupprCodesBarres] FROM {0}PARAMETRE", (Globals.OptionsValue.Contains("!xcbinactif!") ? LocalStrings.ResourceStrings.GetString(210859) : "")) + LocalStrings.ResourceStrings.GetString(2229456);
            // @PAR_Code is bound as Char from the same customer entry tested above; a null DataSet
            // ends the method with false.
            DataSet rs = Api.Zselect(Globals.RepDataValue, sql, new MercatorSqlParam("@PAR_Code", Globals.ParamsMap[LocalStrings.ResourceStrings.GetString(1513080)], SqlDbType.Char));
            if (rs == null)
                return false;
            // With no matching parameter row there is nothing to check permissions against, so the
            // operation is refused and the code is shown to help find the missing row.
            if (rs.Tables[0].Rows.Count == 0)
            {
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "!Le répertoire client est introuvable dans les paramètres", "!Customer import folder not found in the table of parameters", "") + "\r\nPAR_Code = " + Globals.ParamsMap[LocalStrings.ResourceStrings.GetString(1513080)]);
                return false;
            }
            // Each of the three flags is read from the first row of the first table. A true value
            // means the deletion is refused, and the signaletic for the customer code is opened
            // with ShowSig so the setting can be reviewed.
            if (System.Convert.ToBoolean(rs.Tables[0].Rows[0]["SupprStocks"]))
            {
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "!L'utilisateur n'est pas habilité à supprimer les articles -> opération annulée!", "!You're not allowed to do this -> operation canceled!", "") + "\r\nPAR_Code = " + Globals.ParamsMap[LocalStrings.ResourceStrings.GetString(1513080)]);
                Globals.Main.ShowSig("CLS_CodeSig", Globals.ParamsMap[LocalStrings.ResourceStrings.GetString(1513080)]);
                return false;
            }
            if (System.Convert.ToBoolean(rs.Tables[0].Rows[0][LocalStrings.ResourceStrings.GetString(210859)]))
            {
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "!L'utilisateur n'est pas habilité à supprimer les SGAMM -> opération annulée!", "!You're not allowed to delete the SGAMM -> operation canceled!", "") + "\r\nPAR_Code = " + Globals.ParamsMap[LocalStrings.ResourceStrings.GetString(1513080)]);
                Globals.Main.ShowSig("CLS_CodeSig", Globals.ParamsMap[LocalStrings.ResourceStrings.GetString(1513080)]);
                return false;
            }
            if (System.Convert.ToBoolean(rs.Tables[0].Rows[0]["SupprCodesBarres"]))
            {
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "!L'utilisateur n'est pas habilité à supprimer les Codes Barres -> opération annulée!", "!You're not allowed to delete the barcodes -> operation canceled!", "") + "\r\nPAR_Code = " + Globals.ParamsMap[LocalStrings.ResourceStrings.GetString(1513080)]);
                Globals.Main.ShowSig("CLS_CodeSig", Globals.ParamsMap[LocalStrings.ResourceStrings.GetString(1513080)]);
                return false;
            }
            // These four flags come from the first row of the second result table of the same
            // query. They only choose which SQL fragments are added later and do not block the
            // deletion.
            bool paramStockExistants = System.Convert.ToBoolean(rs.Tables[1].Rows[0]["StocksExistants"]);
            bool paramStockDepotExistants = System.Convert.ToBoolean(rs.Tables[1].Rows[0]["StockDepotExistants"]);
            bool paramStockEmplExistants = System.Convert.ToBoolean(rs.Tables[1].Rows[0]["EmplExistants"]);
            bool paramMatrLienDocsExistants = System.Convert.ToBoolean(rs.Tables[1].Rows[0]["MatrLienDocs"]);
            // A non-empty filter leads to a warning that the list may not cover every inactive
            // item, with the criteria appended after "@". An empty filter leads to a different
            // question. Either way a No answer returns false before any SQL is built.
            if (sigForm.Filter != "")
            {
                if (!Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, "!La liste de suppression est filtrée et peut ne pas concerner tous les articles inactifs!", "!The list of deletion is filtered and may not concern all the inactive articles!", "") + "@" + sigForm.FilterCriteria))
                {
                    return false;
                }
            }
            else if (!Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, "!Attention, le filtre permettant de sélectionner les éléments à supprimer va être totalement ignoré pour la suppression d'éléments NON INACTIFS. Confirmez-vous ?", "!The insert filter data for art. will be totally missing for the deletion of non inactive items. Confirm ?", ""))){
                return false;
            }
            // A final OK/Cancel confirmation is still required after the filter question, so two
            // separate approvals come before the preview.
            if (!Dialogs.AnswerOkCancel(_Divers.Iif_langue(Globals.Langue, "!Vous allez procéder à la suppression DEFINITIVE des enregistrements inactifs ! Confirmez-vous ?", "!You are going to do the FINAL deletion of inactive records ! Confirm ?", "")))
            {
                return false;
            }
            // The preview query is put together from resource fragments. Fragment 2231996 is the
            // alternative used in each of the three branches when the option or flag is off.
            sql = LocalStrings.ResourceStrings.GetString(2231688);
            if (Globals.OptionsValue.Contains("!xcbinactif!"))
            {
                sql = sql + LocalStrings.ResourceStrings.GetString(2231844);
            }
            else
            {
                sql = sql + LocalStrings.ResourceStrings.GetString(2231996);
            }
            sql = sql + LocalStrings.ResourceStrings.GetString(2232103);
            if (paramStockEmplExistants)
            {
                sql = sql + LocalStrings.ResourceStrings.GetString(2232585);
            }
            else
            {
                sql = sql + LocalStrings.ResourceStrings.GetString(2231996);
            }
            if (paramMatrLienDocsExistants)
            {
                sql = sql + LocalStrings.ResourceStrings.GetString(2232813);
            }
            else
            {
                sql = sql + LocalStrings.ResourceStrings.GetString(2231996);
            }
            // With a filter, the same filter text is put into three placeholders. Each copy has
            // fragment 839079 replaced differently: removed, or swapped for 2233183 or 2233268.
            // The third copy is also closed with fragment 16911.
            if (sigForm.Filter != "")
            {
                sql = sql.Replace(LocalStrings.ResourceStrings.GetString(2233043), LocalStrings.ResourceStrings.GetString(2233070) + sigForm.Filter.Replace(LocalStrings.ResourceStrings.GetString(839079), ""))
                    .Replace(LocalStrings.ResourceStrings.GetString(2233107), LocalStrings.ResourceStrings.GetString(2233140) + sigForm.Filter.Replace(LocalStrings.ResourceStrings.GetString(839079), LocalStrings.ResourceStrings.GetString(2233183)))
                    .Replace(LocalStrings.ResourceStrings.GetString(2233190), LocalStrings.ResourceStrings.GetString(2233223) + sigForm.Filter.Replace(LocalStrings.ResourceStrings.GetString(839079), LocalStrings.ResourceStrings.GetString(2233268)) + LocalStrings.ResourceStrings.GetString(16911));
            }
            // The preview runs without parameters and outside any transaction. The code below
            // reads five result tables, indexes 0 to 4, each with PGU_Code and two more columns
            // named by resource strings.
            rs = Api.Zselect(Globals.RepDataValue, sql);
            if (rs == null)
                return false;
            Api.TrimEndDataSet(rs);
            // One row is added here for each record listed in the report. Codes that appear in
            // several result tables are added once per table, because nothing removes duplicates.
            DataTable itemsTable = new DataTable(LocalStrings.ResourceStrings.GetString(2233275));
            itemsTable.Columns.Add("PGU_Code", typeof(string));
            StringBuilder report = new StringBuilder();
            // Each of the five blocks adds a heading, a blank line, one formatted line per row,
            // and two blank lines. An empty table adds nothing. If all five are empty the report
            // stays empty, so no preview or extra confirmation is shown and the deletion goes
            // ahead directly.
            if (rs.Tables[0].Rows.Count > 0)
            {
                report.AppendLine(_Divers.Iif_langue(Globals.Langue, LocalStrings.ResourceStrings.GetString(2233280), LocalStrings.ResourceStrings.GetString(2233420), LocalStrings.ResourceStrings.GetString(2233572)));
                report.AppendLine();
                foreach (DataRow row in rs.Tables[0].Rows)
                {
                    report.AppendFormat(LocalStrings.ResourceStrings.GetString(2233730), row["PGU_Code"], row[LocalStrings.ResourceStrings.GetString(20081)], row[LocalStrings.ResourceStrings.GetString(4593)]);
                    itemsTable.Rows.Add(new object[] { row["PGU_Code"] });
                }
                report.AppendLine();
                report.AppendLine();
            }
            if (rs.Tables[1].Rows.Count > 0)
            {
                report.AppendLine(_Divers.Iif_langue(Globals.Langue, LocalStrings.ResourceStrings.GetString(2233767), LocalStrings.ResourceStrings.GetString(2233886), LocalStrings.ResourceStrings.GetString(2234024)));
                report.AppendLine();
                foreach (DataRow row in rs.Tables[1].Rows)
                {
                    report.AppendFormat(LocalStrings.ResourceStrings.GetString(2233730), row["PGU_Code"], row[LocalStrings.ResourceStrings.GetString(20081)], row[LocalStrings.ResourceStrings.GetString(4593)]);
                    itemsTable.Rows.Add(new object[] { row["PGU_Code"] });
                }
                report.AppendLine();
                report.AppendLine();
            }
            if (rs.Tables[2].Rows.Count > 0)
            {
                report.AppendLine(_Divers.Iif_langue(Globals.Langue, LocalStrings.ResourceStrings.GetString(2234158), LocalStrings.ResourceStrings.GetString(2234314), LocalStrings.ResourceStrings.GetString(2234518)));
                report.AppendLine();
                foreach (DataRow row in rs.Tables[2].Rows)
                {
                    report.AppendFormat(LocalStrings.ResourceStrings.GetString(2233730), row["PGU_Code"], row[LocalStrings.ResourceStrings.GetString(20081)], row[LocalStrings.ResourceStrings.GetString(4593)]);
                    itemsTable.Rows.Add(new object[] { row["PGU_Code"] });
                }
                report.AppendLine();
                report.AppendLine();
            }
            if (rs.Tables[3].Rows.Count > 0)
            {
                report.AppendLine(_Divers.Iif_langue(Globals.Langue, LocalStrings.ResourceStrings.GetString(2234740), LocalStrings.ResourceStrings.GetString(2234896), LocalStrings.ResourceStrings.GetString(2235088)));
                report.AppendLine();
                foreach (DataRow row in rs.Tables[3].Rows)
                {
                    report.AppendFormat(LocalStrings.ResourceStrings.GetString(2233730), row["PGU_Code"], row[LocalStrings.ResourceStrings.GetString(20081)], row[LocalStrings.ResourceStrings.GetString(4593)]);
                    itemsTable.Rows.Add(new object[] { row["PGU_Code"] });
                }
                report.AppendLine();
                report.AppendLine();
            }
            if (rs.Tables[4].Rows.Count > 0)
            {
                report.AppendLine(_Divers.Iif_langue(Globals.Langue, LocalStrings.ResourceStrings.GetString(2235266), LocalStrings.ResourceStrings.GetString(2235430), LocalStrings.ResourceStrings.GetString(2235622)));
                report.AppendLine();
                foreach (DataRow row in rs.Tables[4].Rows)
                {
                    report.AppendFormat(LocalStrings.ResourceStrings.GetString(2233730), row["PGU_Code"], row[LocalStrings.ResourceStrings.GetString(20081)], row[LocalStrings.ResourceStrings.GetString(4593)]);
                    itemsTable.Rows.Add(new object[] { row["PGU_Code"] });
                }
                report.AppendLine();
                report.AppendLine();
            }
            if (report.Length > 0)
            {
                // The full report is shown in a memo window before the Yes/No question, so the
                // user sees every code that will be affected.
                Dialogs.AskMemo(_Divers.Iif_langue(Globals.Langue, LocalStrings.ResourceStrings.GetString(2235800), LocalStrings.ResourceStrings.GetString(2235837), LocalStrings.ResourceStrings.GetString(2235898)) + LocalStrings.ResourceStrings.GetString(518576), report.ToString(), true);
                if (!Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, LocalStrings.ResourceStrings.GetString(31294), LocalStrings.ResourceStrings.GetString(31315), LocalStrings.ResourceStrings.GetString(31342))))
                {
                    return false;
                }
            }
            // The customer code is always added as one more row, so the bulk-loaded table has at
            // least one row even when the preview returned nothing.
            itemsTable.Rows.Add(new object[] { Globals.ParamsMap[LocalStrings.ResourceStrings.GetString(1513080)] });
            Dictionary<string, string> collations = new Dictionary<string, string>();
            // The bulk-loaded column gets the same collation as the matching field in _fieldList,
            // so that comparisons with it inside the batch are not stopped by a collation
            // mismatch.
            collations.Add(LocalStrings.ResourceStrings.GetString(1989), _fieldList[LocalStrings.ResourceStrings.GetString(1989)].Collation);
            DataTable Result;
            bool resFerme;
            // If no connection is obtained the method returns false, and only the form save from
            // the start has taken effect.
            using (MercatorSqlConnection conn = new MercatorSqlConnection(Globals.RepDataValue, true))
            {
                if (conn.Connection == null)
                    return false;
                // The bulk load and the whole deletion batch share this transaction. Every failure
                // path below rolls back before returning false, so either all of it commits or
                // none of it does.
                using (SqlTransaction trans = conn.Connection.BeginTransaction())
                {
                    if (!Api.BulkDataTable(itemsTable, LocalStrings.ResourceStrings.GetString(2235945), conn.Connection, trans, collations, false))
                    {
                        Api.SafeRollback(trans);
                        return false;
                    }
                    // The same field collation is put into the batch header, so the work table and
                    // the real tables compare on equal terms.
                    sql = string.Format(LocalStrings.ResourceStrings.GetString(2235966), _fieldList[LocalStrings.ResourceStrings.GetString(1989)].Collation) + LocalStrings.ResourceStrings.GetString(2236098);
                    // Here the filter is inserted unchanged into a single placeholder, unlike the
                    // three altered copies used in the preview.
                    if (sigForm.Filter != "")
                    {
                        sql = sql.Replace(LocalStrings.ResourceStrings.GetString(2236522), LocalStrings.ResourceStrings.GetString(2236561) + sigForm.Filter);
                    }
                    // The batch grows by optional fragments chosen by the application kind, the
                    // two stock parameter flags and two option strings. Each condition adds its
                    // fragment once, in this order, before the fixed closing fragments.
                    if (Globals.MercatorAppl == MercatorAppl.MFACT || Globals.MercatorAppl == MercatorAppl.MFD)
                    {
                        sql = sql + LocalStrings.ResourceStrings.GetString(2236610);
                    }
                    if (paramStockExistants)
                    {
                        sql = sql + LocalStrings.ResourceStrings.GetString(2236737);
                    }
                    if (paramStockDepotExistants)
                    {
                        sql = sql + LocalStrings.ResourceStrings.GetString(2236864);
                    }
                    if (Globals.OptionsValue.Contains(LocalStrings.ResourceStrings.GetString(753504)))
                    {
                        sql = sql + LocalStrings.ResourceStrings.GetString(2237000);
                    }
                    sql = sql + LocalStrings.ResourceStrings.GetString(2237194);
                    if (Globals.ApplicationKind == MercatorAppl.MFACT || Globals.ApplicationKind == MercatorAppl.MFD)
                    {
                        sql = sql + LocalStrings.ResourceStrings.GetString(2237818);
                    }
                    sql = sql + LocalStrings.ResourceStrings.GetString(2238182);
                    if (Globals.OptionsValue.Contains(LocalStrings.ResourceStrings.GetString(139849)))
                    {
                        sql = sql + LocalStrings.ResourceStrings.GetString(2238530);
                    }
                    string fieldSuffix = "";
                    // Every registered signaletic is searched for fields named Letter1 + fragment
                    // 2238766 + suffix. Suffixes run from none (i = -1) through "0" to "9", which
                    // gives 11 candidates for each signaletic. For example, i = 3 checks the name
                    // ending in "3".
                    foreach (SigBase cSig in _SigsStatic.SigRegistry)
                    {
                        for (int i = -1; i <= 9; i++)
                        {
                            if (i == -1)
                            {
                                fieldSuffix = "";
                            }
                            else
                            {
                                fieldSuffix = i.ToString();
                            }
                            if (cSig.FieldList.ContainsKey(cSig.Letter1 + LocalStrings.ResourceStrings.GetString(2238766) + fieldSuffix))
                            {
                                // Each field that exists adds one formatted fragment made from the
                                // signaletic's Module and the lower-cased field name.
                                sql = sql + string.Format(LocalStrings.ResourceStrings.GetString(2238781), cSig.Module, (cSig.Letter1 + LocalStrings.ResourceStrings.GetString(2238766) + fieldSuffix).ToLower());
                            }
                        }
                    }
                    sql = sql + LocalStrings.ResourceStrings.GetString(2238904);
                    sql = sql + LocalStrings.ResourceStrings.GetString(2239604);
                    sql = sql + LocalStrings.ResourceStrings.GetString(2239882);
                    // A customizer that implements IStringUpdater gets the finished batch text and
                    // may replace it; whatever it returns is what runs.
                    if (sigForm.Sig.customizer != null)
                    {
                        if (sigForm.Sig.customizer is IStringUpdater)
                        {
                            sql = ((IStringUpdater)sigForm.Sig.customizer).StringUpdate(sql);
                        }
                    }
                    using (SqlCommand cmd = new SqlCommand(sql, conn.Connection, trans))
                    {
                        // All four parameters are sent as Char. @WriteUsr comes from the form's
                        // current row, @UsrGen from the cleaned customer code, and @RepGMAO2 is a
                        // path built from the standard root of SqlFilePathRoots.
                        cmd.Parameters.AddWithValue("@PAR_Code", Globals.ParamsMap[LocalStrings.ResourceStrings.GetString(1513080)]).SqlDbType = SqlDbType.Char;
                        cmd.Parameters.AddWithValue("@WriteUsr", sigForm.DataSourceRow["PGU_Code"]).SqlDbType = SqlDbType.Char;
                        cmd.Parameters.AddWithValue("@RepGMAO2", (LocalStrings.ResourceStrings.GetString(24846) + Api.SqlFilePathRoots.Standard.ToString() + LocalStrings.ResourceStrings.GetString(2240669))).SqlDbType = SqlDbType.Char;
                        cmd.Parameters.AddWithValue("@UsrGen", Api.CleanRep(Globals.ParamsMap[LocalStrings.ResourceStrings.GetString(1513080)])).SqlDbType = SqlDbType.Char;
                        // A null DataSet rolls back the bulk load and every deletion in the batch.
                        rs = Api.Zselect(conn.Connection, cmd);
                        if (rs == null)
                        {
                            Api.SafeRollback(trans);
                            return false;
                        }
                        // The first table lists the affected items; its ART_Code column drives the
                        // folder moves after the commit.
                        Result = rs.Tables[0];
                        // The first cell of the second table is read as a boolean that later
                        // decides whether the form closes.
                        resFerme = System.Convert.ToBoolean(rs.Tables[1].Rows[0][0]);
                    }
                    // The commit comes only after both results have been read, so an exception
                    // while reading them leaves the transaction uncommitted when it is disposed.
                    trans.Commit();
                }
            }
            string StrRep;
            string Usr;
            // The base folder comes from the Params entry when that key exists and is non-empty,
            // and from RepData otherwise. It passes through AddBS, and then a fixed sub-path is
            // appended.
            StrRep = Api.AddBS(Api.Iif(Globals.Params.ContainsKey(LocalStrings.ResourceStrings.GetString(115705)) && Globals.Params[LocalStrings.ResourceStrings.GetString(115705)] != "", Globals.Params[LocalStrings.ResourceStrings.GetString(115705)], Globals.RepData)) + LocalStrings.ResourceStrings.GetString(2240715);
            Usr = Api.CleanRep(Globals.ParamsMap[LocalStrings.ResourceStrings.GetString(1513080)]);
            // Folder moves happen after the commit and outside the transaction, so a failed move
            // does not undo any deleted record.
            foreach (DataRow dtrResult in Result.Rows)
            {
                // Each ART_Code has its trailing spaces trimmed and is passed through CleanRep, so
                // it forms the same folder name that the customer code forms with Usr.
                string regEx = Api.CleanRep(dtrResult["ART_Code"].ToString().TrimEnd());
                // Items with no folder under the base path are skipped without any message.
                if (Api.DirectoryExists(StrRep + regEx))
                {
                    WaitStatic.WaitWindow(_Divers.Iif_langue(Globals.Langue, "!Déplacement du répertoire de l'article vers ", "!Moving the article directory to ", "!Moviong the article directory to ") + StrRep + regEx + LocalStrings.ResourceStrings.GetString(2240740));
                    // The target is StrRep followed directly by Usr and then the item's folder
                    // name. Any separator between Usr and the item name must therefore already be
                    // part of Usr after CleanRep.
                    Api.MoveFolder(StrRep + regEx, StrRep + Usr + "" + regEx);
                }
            }
            // The wait window is cleared once after the loop, including when no folder was moved.
            WaitStatic.WaitClear();
            // The count shown is the number of rows in the first batch result, including items
            // whose folder did not exist.
            Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "!Opérations de suppression terminées : ", "!Deletion operations terminated: ", "!Deletion operations terminated: ") + "@" + Result.Rows.Count.ToString() + "\r");
            // The form closes only when the batch said so; otherwise it stays open after a
            // successful run.
            if (resFerme)
            {
                sigForm.Close();
            }
            // True is returned after any committed run, even when the batch returned no items.
            return true;
        }
    }

}
