/*
 * Exports the current action row to a ZIP package and imports such a package back into the grid
 * and database. Export saves pending edits, queries the matching ZPARAMACTION record as XML with
 * its ZPARAMACTIONQUIKCMD rows, adds a copy of the current row and optionally a linked file's
 * content, then writes the DataSet to a temporary XML file and zips it. Import reads a DataSet
 * through LoadDataSetFromZip, can renumber the action and its sub-commands, restores the linked
 * file, inserts or merges the row in dataTable and rewrites related rows in one SQL transaction.
 * Both handlers use dataTable and its CurrencyManager, whose Position picks the row.
 */
#region Utilisations
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Data;
using System.IO;
using System.Data.SqlClient;
using MercatorApi;
using RennoRio.BoutonsPro;
using MercatorZipper;
using RennoRio.MovableControls.Tools;
#endregion

namespace RennoRio.Forms.Param
{
    public partial class ParamActionsForm : _BaseClasses.BaseForm, Interfaces.IExternalForm, IDisposable, Interfaces.IEditMenuNew, Interfaces.IEditMenuDuplicate, Interfaces.IEditMenuDelete, Interfaces.IEditMenuNewDuplicateDelete
    {
        /// <summary>
        /// Does nothing when the table is empty, no row is current, or the save below leaves
        /// changes pending.
        /// </summary>
        private void ExportSelectedRow(object sender, EventArgs e)
        {
            if (dataTable.Rows.Count == 0) return;
            if (!this.HasCurrentRow()) return;
            // The save result is ignored; the second HasPendingChanges check decides, so a save
            // that fails aborts the export.
            if (this.HasPendingChanges())
            {
                bool resultat = this.SaveChanges();
            }
            if (this.HasPendingChanges()) return;
            // Commits any edit still open in the bound controls so the row values read below match
            // the screen.
            this.BindingContext[dataTable].EndCurrentEdit();

            CurrencyManager cm = (CurrencyManager)this.BindingContext[dataTable];
            // The suggested file name is the label column for the current language, cleaned by
            // Api.CleanRep; the column name is "LABEL_" followed by the language value.
            string chemin = Dialogs.PutFile(RennoRio.Globals.CheminDossierActions,
                _Divers.Iif_langue(Globals.Langue, "Exportation au format zip", "Exporting as zip file", "Exportar de archivo como zip")
                .Replace("zip", "ZIP"),
                RennoRio.Globals.RepData, Api.CleanRep(dataTable.Rows[cm.Position]["LABEL_" + Globals.Langue.ToString()].ToString().Trim()), Globals.Langue, Globals.MercatorVersion, "");

            // An empty path means the dialog was cancelled.
            if (chemin == "") return;
            string s_command = dataTable.Rows[cm.Position]["COMMAND"].ToString().Trim();

            // The first result is the XML of at most one ZPARAMACTION row; the second select
            // returns the quick commands whose CST_CODE_FAVORIS equals the current COMMAND, bound
            // as @order.
            StringBuilder sb = new StringBuilder("select top 1 CSTIDENT,CSTCOMMAND,CSTLABEL,CSTQUIKCMD from ZPARAMACTION\n");
            // The filter is added only for a non-empty command not ending in "/COMPARE"
            // (case-insensitive); single quotes are doubled before the value is placed in the
            // text.
            if (s_command != "" && !s_command.ToUpper().EndsWith("/COMPARE")) sb.AppendFormat(" where CSTCOMMAND = '{0}'", s_command.Replace("'", "''"));
            sb.AppendLine();
            sb.AppendLine("for xml auto");
            sb.AppendLine("select * from ZPARAMACTIONQUIKCMD where CST_CODE_FAVORIS = @order");

            DataSet ds = Api.Zselect(RennoRio.Globals.RepDataValue, sb.ToString(), new MercatorSqlParam("@order", dataTable.Rows[cm.Position]["COMMAND"], SqlDbType.Char), new MercatorSqlParam("@swhere", MovableStatic.ShortModuleForAssemblies(dataTable.Rows[cm.Position]["COMMAND"].ToString().Substring(1))));
            // A null result ends the export with no file written.
            if (ds == null) return;
            // These names become the XML element names and are the table names the import handler
            // reads.
            ds.DataSetName = "ParamActionsForm";
            ds.Tables[0].TableName = "ZPARAMACTIONDetail";
            ds.Tables[1].TableName = "ZPARAMACTIONQUIKCMD";
            // Clone copies only the schema, so ImportRow leaves exactly the current row in the
            // ZPARAMACTION table; import later reads its Rows[0].
            DataTable dt_ParamActions = dataTable.Clone();
            dt_ParamActions.ImportRow(dataTable.Rows[cm.Position]);
            dt_ParamActions.TableName = "ZPARAMACTION";
            ds.Tables.Add(dt_ParamActions);
            Api.TrimEndDataSet(ds);

            // When the row names an existing file, its whole content is stored as one string in
            // the COMMAND column of table ACT.Fichier, which import writes back to the same path.
            string s_chemin = dataTable.Rows[cm.Position]["ACT_REQUETE_VISUALISE_FILENAME_PATH"].ToString().Trim();
            if (s_chemin != "")
            {
                if (File.Exists(s_chemin))
                {
                    DataTable dt_fichier = new DataTable("ACT.Fichier");
                    DataColumn dc_fichier = dt_fichier.Columns.Add("COMMAND", typeof(string));
                    DataRow dr_fichier = dt_fichier.Rows.Add(new string[] { Api.FileToStr(s_chemin) });
                    ds.Tables.Add(dt_fichier);
                }
            }

            // on commence par suppprimer une info
            if (ds.Tables["ZPARAMACTIONQUIKCMD"].Columns.Contains("LostColumn*")) ds.Tables["ZPARAMACTIONQUIKCMD"].Columns.Remove("LostColumn*");
            // Columns named "LostColumn*" are dropped from both tables before serialization.
            if (ds.Tables["ZPARAMACTION"].Columns.Contains("LostColumn*")) ds.Tables["ZPARAMACTION"].Columns.Remove("LostColumn*");

            // The DataSet goes to a temporary XML file that is zipped to the chosen path; any
            // error while deleting the temporary file is swallowed.
            string sTmpF = Api.TmpFilename("actions");
            Api.DataSetToXmlFile(ds, sTmpF);
            bool zipped = MercatorZipper.Zipper.ZipFile(sTmpF, chemin);
            try
            {
                File.Delete(sTmpF);
            }
            catch
            {
            }
        }
        /// <summary>
        /// Stops when no row is current or the save leaves changes pending.
        /// </summary>
        private void ImportPackage(object sender, EventArgs e)
        {
            if (!this.HasCurrentRow()) return;
            if (this.HasPendingChanges())
            {
                bool resultat = this.SaveChanges();
            }
            if (this.HasPendingChanges()) return;
            // Records whether the table was empty before import, so buttons and bindings can be
            // set up once the first row exists.
            bool ilFaitCreerNouvelleLigne = (dataTable.Rows.Count == 0);

            string chemin = Dialogs.GetFile(RennoRio.Globals.CheminDossierActions,
                _Divers.Iif_langue(Globals.Langue, "Importer dans la base de données", "Saving into database", "Guardar en base de datos"),
                "zip", false, Globals.Langue, Globals.MercatorVersion, Globals.RepData);
            if (chemin == "") return;

            DataSet ds = LoadDataSetFromZip(chemin);
            // A null DataSet from LoadDataSetFromZip ends the import.
            if (ds == null) return;

            string newCommand = ds.Tables["ZPARAMACTION"].Rows[0]["COMMAND"].ToString();
            // The short module name of the imported command (without its first character) is kept
            // to recognise detail commands belonging to it during renumbering.
            string ModuleUnPeuResume = MovableStatic.ShortModuleForAssemblies(newCommand.Substring(1));

            // Existing rows with the same COMMAND decide whether the user must choose between
            // replacing and copying.
            DataRow[] lesOldRow = dataTable.Select(string.Format("COMMAND = '{0}'", ds.Tables["ZPARAMACTION"].Rows[0]["COMMAND"]));

            bool InsertNewRow = true;

            if (lesOldRow.Length > 0)
            {
                // Answer 1 merges into the existing row, 2 keeps both by giving the package a new
                // command number, 3 cancels before anything is changed.
                int reponse = Dialogs.AnswerYesNoCancel(_Divers.Iif_langue(Globals.Langue, "Cette action existe déjà. Voulez-vous la remplacer par une nouvelle ?", "This action is stil exist. Do you want replace with a new one ?", "¿Eesta acción ya existe.¿Desea reemplazarla por una nueva?"));
                if (reponse == 1) InsertNewRow = false;
                else if (reponse == 2)
                {
                    // The new command is "@/01/" plus the last 7 characters of a fresh
                    // Api.Ident(); if the ident ends in "ABCDEFG", the command becomes
                    // "@/01/ABCDEFG".
                    string sNewCommandNumber = "@/01/" + Api.Right(Api.Ident(), 7);
                    ds.Tables["ZPARAMACTION"].Rows[0]["COMMAND"] = sNewCommandNumber;

                    // Each quick command gets a fresh identity in both COMMAND and CST_CODE and
                    // points to the new action through CST_CODE_FAVORIS; the old code is kept in
                    // stmp to rewrite references.
                    foreach (DataRow dr in ds.Tables["ZPARAMACTIONQUIKCMD"].Rows)
                    {
                        string stmp = dr["COMMAND"].ToString();
                        string NewCode = Api.Ident();
                        dr["COMMAND"] = NewCode;
                        dr["CST_CODE"] = NewCode;
                        dr["CST_CODE_FAVORIS"] = sNewCommandNumber;

                        // Any ART_ORDER_BY text containing the old code has it replaced, so links
                        // between quick commands follow the renumbering.
                        foreach (DataRow draction in ds.Tables["ZPARAMACTIONQUIKCMD"].Rows)
                            if (draction["ART_ORDER_BY"].ToString().Contains(stmp)) draction["ART_ORDER_BY"] = draction["ART_ORDER_BY"].ToString().Replace(stmp, NewCode);

                        //ZPARAMACTIONDetail
                        foreach (DataRow drzparamactiondetail in ds.Tables["ZPARAMACTIONDetail"].Rows)
                        {
                            // Detail commands prefixed "A@/01/" or "C@/01/" and ending with the
                            // old code keep their first 10 characters (the 6-character prefix plus
                            // 4 more) and get the new code appended.
                            string sacd_quikcmd = drzparamactiondetail["COMMAND"].ToString();
                            if (sacd_quikcmd.StartsWith("A@/01/") && sacd_quikcmd.EndsWith(stmp))
                            {
                                drzparamactiondetail["COMMAND"] = sacd_quikcmd.Substring(0, 10) + NewCode;
                            }
                            else if (sacd_quikcmd.StartsWith("C@/01/"))
                            {
                                if (sacd_quikcmd.EndsWith(stmp)) drzparamactiondetail["COMMAND"] = sacd_quikcmd.Substring(0, 10) + NewCode;
                            }
                        }
                    }

                    // Second pass: detail commands whose prefix is followed by the old short
                    // module name get the new one instead, and Substring(10) keeps everything from
                    // the eleventh character on.
                    string ModuleNewCommand = MovableStatic.ShortModuleForAssemblies(sNewCommandNumber.Substring(1));
                    
                    foreach (DataRow drZPARAMACTIONDetail in ds.Tables["ZPARAMACTIONDetail"].Rows)
                    {
                        string ids = drZPARAMACTIONDetail["COMMAND"].ToString();
                        if (ids.StartsWith("A@/01/" + ModuleUnPeuResume))
                        {
                            drZPARAMACTIONDetail["COMMAND"] = "A@/01/" + ModuleNewCommand + ids.Substring(10);
                        }
                        else if (ids.StartsWith("C@/01/" + ModuleUnPeuResume))
                        {
                            drZPARAMACTIONDetail["COMMAND"] = "C@/01/" + ModuleNewCommand + ids.Substring(10);
                        }
                    }
                }
                else if (reponse == 3) return;
            }

            // The linked file is written directly when it does not exist (the ternary yields 1
            // without asking) and after confirmation when it does; 3 cancels the whole import
            // before any row is touched, 2 skips the write and continues.
            string scheminvisualise = ds.Tables["ZPARAMACTION"].Rows[0]["ACT_REQUETE_VISUALISE_FILENAME_PATH"].ToString();
            if (scheminvisualise != "")
            {
                if (ds.Tables.Contains("ACT.Fichier"))
                {
                    if (ds.Tables["ACT.Fichier"].Rows.Count > 0)
                    {
                        int resultat3quez = !File.Exists(scheminvisualise) ? 1 : Dialogs.AnswerYesNoCancel(string.Format(_Divers.Iif_langue(Globals.Langue, "Il y a incohérence.\r\n Le fichier '{0}' existe déjà. Voulez vous l'écraser ?", "Key mismatched. The file '{0}' exits. Would you erese it ?", "Incoherencia existe un archivo '{0}'¿Desea reemplazarlo?"), scheminvisualise));
                        if (resultat3quez == 3) return;
                        else if (resultat3quez == 1)
                        {
                            Api.StrToFile(ds.Tables["ACT.Fichier"].Rows[0]["COMMAND"].ToString(), scheminvisualise);
                        }
                    }
                }
            }

            CurrencyManager cm = (CurrencyManager)this.BindingContext[dataTable];
            if (InsertNewRow)
            {
                // A new row is cleared, filled from the package row, appended, and made current by
                // moving Position to the last index.
                DataRow newrow = dataTable.NewRow();
                Api.DataRowResetContent(newrow);
                Api.DataRowMerge(newrow, ds.Tables["ZPARAMACTION"].Rows[0]);

                dataTable.Rows.Add(newrow);

                cm.Position = cm.Count - 1;
                // On a table that was empty before, the New button is enabled and controls are
                // bound now that a row exists.
                if (ilFaitCreerNouvelleLigne)
                {
                    this.newButton.Enabled = true;
                    this.BindControls();
                }
            }
            else
            {
                // Replace case merges the package values into the existing row, then repositions
                // on it by COMMAND.
                Api.DataRowMerge(lesOldRow[0], ds.Tables["ZPARAMACTION"].Rows[0]);
                cm.Position = Api.FindRowInDataTable(dataTable, "COMMAND", lesOldRow[0]["COMMAND"].ToString());
            }
            this.RefreshCurrentRow();
            // Database work runs only when the package carries quick commands or detail rows; a
            // null connection returns without the success message.
            if (ds.Tables["ZPARAMACTIONQUIKCMD"].Rows.Count > 0 || ds.Tables["ZPARAMACTIONDetail"].Rows.Count > 0)
            {
                using (MercatorSqlConnection sqlco = new MercatorSqlConnection(RennoRio.Globals.RepDataValue, true))
                {
                    if (sqlco.Connection == null) return;
                    // All statements share one transaction; any failed Api.SqlExec rolls back and
                    // returns, so nothing partial is committed and no success message is shown.
                    using (SqlTransaction sqlTrans = sqlco.Connection.BeginTransaction())
                    {
                        // Detail rows for the command, renumbered if a copy was chosen, are
                        // deleted first.
                        using (SqlCommand sqlComm = new SqlCommand("DELETE from ZPARAMACTIONDetail WHERE CSTCOMMAND = @CSTCOMMAND", sqlco.Connection, sqlTrans))
                        {
                            sqlComm.Parameters.AddWithValue("@CSTCOMMAND", ds.Tables["ZPARAMACTION"].Rows[0]["COMMAND"].ToString()).SqlDbType = SqlDbType.Char;
                            if (!Api.SqlExec(sqlComm))
                            {
                                Api.SafeRollback(sqlTrans); return;
                            }

                            // Both lists are built from the quick-command columns and Substring(1)
                            // drops the leading comma; columns COMMAND and CST_CODE give
                            // "@pcCOMMAND , @pcCST_CODE " and "p.COMMAND,p.CST_CODE".
                            StringBuilder sbl1 = new StringBuilder();
                            StringBuilder sbl2 = new StringBuilder();
                            foreach (DataColumn dc in ds.Tables["ZPARAMACTIONQUIKCMD"].Columns)
                            {
                                sbl1.Append(", @pc" + dc.ColumnName.ToUpper() + " ");
                                sbl2.Append(",p." + dc.ColumnName.ToUpper());
                            }

                            sqlComm.CommandText = "INSERT INTO ZPARAMACTIONDetail," + sbl1.ToString().Substring(1) + ")\r\nSELECT " + sbl2.ToString().Substring(1) + " FROM ZPARAMACTION t CROSS JOIN (SELECT @pcCOMMAND COMMAND)p WHERE t.COMMAND = @pcNEWCOMMAND";

                            // The same statement runs once per quick-command row, with parameters
                            // cleared and rebound from that row by column name.
                            foreach (DataRow dr in ds.Tables["ZPARAMACTIONQUIKCMD"].Rows)
                            {
                                sqlComm.Parameters.Clear();
                                foreach (DataColumn dc in ds.Tables["ZPARAMACTIONQUIKCMD"].Columns)
                                {
                                    sqlComm.Parameters.AddWithValue("@pc" + dc.ColumnName, dr[dc]);
                                }
                                if (!Api.SqlExec(sqlComm))
                                {
                                    Api.SafeRollback(sqlTrans); return;
                                }
                            }

                            sqlComm.CommandText = "DELETE FROM ZPARAMACTIONQUIKCMD WHERE CST_CODE_FAVORIS = @CSTCOMMAND";
                            // The delete statement runs once per detail row, bound to that row's
                            // values.
                            foreach (DataRow dr1 in ds.Tables["ZPARAMACTIONDetail"].Rows)
                            {
                                sqlComm.Parameters.Clear();
                                sqlComm.Parameters.AddWithValue("@CSTCOMMAND", dr1["COMMAND"]).SqlDbType = SqlDbType.Char;
                                sqlComm.Parameters.AddWithValue("@pcCode", dr1["CST_CODE"]).SqlDbType = SqlDbType.Char;
                                sqlComm.Parameters.AddWithValue("@pcIcon", dr1["CST_ICON"]).SqlDbType = SqlDbType.Char;
                                sqlComm.Parameters.AddWithValue("@pcLabel", dr1["LABEL"]);
                                sqlComm.Parameters.AddWithValue("@pcType", dr1["CST_TYPE"]);
                                if (!Api.SqlExec(sqlComm))
                                {
                                    Api.SafeRollback(sqlTrans); return;
                                }
                            }

                            // Reached only after every statement succeeded.
                            sqlTrans.Commit();
                        }
                    }
                }
            }

            // Confirms the import and shows the package path.
            Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Actions", "Actions", "Actions") + chemin +
                " "+_Divers.Iif_langue(Globals.Langue, "importé avec succès !","succesfully imported!", "importadas con éxito!").TrimStart());
        }
    }
}
