/*
 * Gives SigBase its output actions: exporting query results to a file, pushing records into an
 * Outlook folder, printing a document and forwarding label requests. Export turns chosen field
 * expressions into SQL filter text and widens it with prompts for print, order-validation and
 * depot conditions plus the form's filter. It runs the query through an ExclusiveBackgroundWorker
 * with QueryData, then asks for a format. It then either hands a temporary file to
 * Globals.VirtualUI or writes a user-chosen file through ExportInBackground. SendToOutlook and
 * Docum both call Write first and stop when it returns false, and SendToOutlook loads a program
 * from bytes stored in the query result and calls its CallProc once per record row.
 */
namespace RennoRio.Sig {
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Diagnostics;
    using System.IO;
    using System.Reflection;
    using System.Text;
    using System.Windows.Forms;
    using Dialogs2;
    using MercatorApi;
    using MercatorExporter;
    using MercatorIni;
    using MercatorOutlook;
    using RennoRio._BaseClasses;
    using RennoRio._Dialogs;
    using RennoRio.Forms.Reporting.ReportingClasses;
    using RennoRio.Forms.Sig;
    using RennoRio.Wait;
    
    
    public abstract partial class SigBase {
        
        /// <summary>
        /// Passes a null list, so the second overload asks the user to pick expressions in
        /// FieldExportForm.
        /// </summary>
        internal void Export(RennoRio.Forms.Sig.SigForm parent) {
            this.Export(parent, null);
        }
        
        /// <summary>
        /// listStrings is either null, which prompts the user, or caller-supplied labels that are
        /// translated to key ids; a supplied list is modified in place by that translation.
        /// </summary>
        internal void Export(RennoRio.Forms.Sig.SigForm parent, List<string> listStrings) {
            if ((listStrings == null)) {
                using (FieldExportForm dlg = new FieldExportForm(this.Module)) {
                    // The form is owned by parent when one is given, otherwise by
                    // Globals.ScreenWindow; the form's own DialogResult decides whether to go on.
                    System.Windows.Forms.DialogResult retOk = dlg.ShowDialog(((IWin32Window)parent ?? Globals.ScreenWindow));
                    if ((dlg.DialogResult != System.Windows.Forms.DialogResult.OK)) {
                        return;
                    }
                    // A null or empty selection ends the export before any query runs.
                    if (((dlg.CheckedExpressions == null) 
                                || (dlg.CheckedExpressions.Count == 0))) {
                        return;
                    }
                    listStrings = dlg.CheckedExpressions;
                }
            }
            else {
                // Caller-supplied lists require a VersionNumber of at least 860; below that an
                // ApplicationException is thrown rather than returning quietly.
                if ((Globals.VersionNumber < 860)) {
                    throw new System.ApplicationException("En modemono : Version mini 860.");
                }
                // The form is created only for its FieldsTable and is never shown; when that table
                // is null the export stops.
                using (FieldExportForm dlg = new FieldExportForm(this.Module)) {
                    if ((dlg.FieldsTable == null)) {
                        return;
                    }
                    for (int i = 0; (i < listStrings.Count); i++) {
                        // Each label is matched against labelinsearchorder after Api.UnquoteSql;
                        // on a match the entry is replaced by that row's keyid, and labels with no
                        // match stay unchanged.
                        DataRow[] drs = dlg.FieldsTable.Select(string.Format("labelinsearchorder='{0}'", Api.UnquoteSql(listStrings[i])));
                        if ((drs.Length > 0)) {
                            listStrings[i] = drs[0]["keyid"].ToString();
                        }
                    }
                }
            }
            List<MercatorSqlParam> listP = new List<MercatorSqlParam>();
            StringBuilder sbWhere = new StringBuilder("");
            // Each entry is followed by the text "' or idtiersfactu = '", so two entries A and B
            // give "A' or idtiersfactu = 'B' or idtiersfactu = '".
            foreach (string idtiersfactu in listStrings) {
                sbWhere.Append((idtiersfactu + "' or idtiersfactu = '"));
            }
            // Drops only the final character. The list must not be empty here: an empty builder
            // would get length -1, which StringBuilder rejects with ArgumentOutOfRangeException.
            sbWhere.Length = (sbWhere.Length - 1);
            sbWhere.AppendFormat(" and module='{0}' ", this.moduleKind);
            // The conditions below are triggered by searching the built text for known
            // expressions, so each applies only when the chosen expressions contain it.
            if (sbWhere.ToString().Contains(("print=-1"))) {
                sbWhere.Append((" and print=-1" + " and (immediate = 0 or immediate is null) "));
                // A result of 3 aborts the whole export; 1 appends a second immediate condition,
                // and any other value keeps only the print filter added above.
                int retYN = Dialogs.AnswerYesNoCancel(_Divers.Iif_langue(Globals.Langue, "Imprimer les fiches immédiates?", "Print the immediate cards?", "Cetiones esentas de pie inmediate?"));
                if ((retYN == 3)) {
                    return;
                }
                if ((retYN == 1)) {
                    sbWhere.Append((" and (immediate = -1 or immediate is null) "));
                }
            }
            // The correlated EXISTS keeps rows whose COMMANDE_ENTETE header, matched on module and
            // idinterne = codecde, has aCommandeValider = -1; it depends on the outer query naming
            // FTholdingrecords.
            if (sbWhere.ToString().Contains(("aCommandeValider=-1"))) {
                sbWhere.Append(" AND EXISTS ( SELECT 1 FROM COMMANDE_ENTETE ce WHERE ce.aCommandeValider=-1 AND ce.module = FTholdingrecords.module AND FTholdingrecords.idinterne = ce.codecde)");
            }
            if (sbWhere.ToString().Contains("<unreadable>")) {
                sbWhere.Append("<unreadable>");
            }
            if (sbWhere.ToString().Contains(("idDepot"))) {
                // A null answer from the depot prompt cancels the export.
                DialogAskComboRet retDepot = Dialogs.AskDepot(_Divers.Iif_langue(Globals.Langue, "Uniquement un dépôt :", "Only a stock :", "Solo una cantidad de deposite:"), Globals.DepotDefCustom, true);
                if ((retDepot == null)) {
                    return;
                }
                sbWhere.Append(" AND idDepot");
                // A non-empty depot id is bound as the char(10) parameter iddepot through the
                // {@iddepot} placeholder.
                if ((retDepot.Id != "")) {
                    sbWhere.Append("='{@iddepot}'");
                    listP.Add(new MercatorSqlParam("iddepot", retDepot.Id, System.Data.SqlDbType.Char, 10));
                }
            }
            // The form's current filter is ANDed on when a parent exists and its FilterCriteria is
            // non-empty.
            if (((parent != null) 
                        && (parent.FilterCriteria != ""))) {
                if (sbWhere.ToString().Contains(("='{@iddepot}'"))) {
                    sbWhere.Append((" AND " + parent.FilterCriteria));
                }
                else {
                    sbWhere.Append((" AND " + parent.FilterCriteria));
                }
            }
            // The query runs in QueryData through ExclusiveBackgroundWorker while the wait window
            // is shown; the dataset comes back in TagDataSet, and a null there stops the export.
            SqlQuery2 zsp = new SqlQuery2(sbWhere.ToString(), listP);
            WaitStatic.WaitWindow(Api.Iif_langue(Globals.Langue, 4));
            ExclusiveBackgroundWorker retReport = new ExclusiveBackgroundWorker(zsp, new DoWorkEventHandler(this.QueryData), parent);
            WaitStatic.WaitClear();
            if ((retReport.TagDataSet == null)) {
                return;
            }
            // outAnswer is a pipe-separated list of destination labels in the current language,
            // handed to both the format prompt and Dialogs.PutFile.
            string outAnswer = _Divers.Iif_langue(Globals.Langue, "Ecran|Fichier|Rien", "Screen|Tofile|Nothing", "Pantalla|A Fichero|Nada");
            ExporterFormats retFormat = Dialogs.AskExportFormat(outAnswer);
            // Undefined means no format was chosen and ends the export.
            if ((retFormat == ExporterFormats.Undefined)) {
                return;
            }
            string extension = Exporter.DefaultExtension(retFormat);
            // With Globals.VirtualUI set, the query is run again on this thread, and TagDataSet is
            // not used. The first table is written to a temporary file and sent through
            // DownloadFile with the format's MIME type.
            if ((Globals.VirtualUI != null)) {
                string tmpFilename = Api.TmpFilename(extension);
                WaitStatic.WaitWindow(_Divers.Iif_langue(Globals.Langue, "Exportation et tranfert du fichier", "File is being exported", "Creando archivo a tranferir."));
                DataSet dsSig = Api.Zselect(Globals.RepData, zsp.Sql, zsp.Parameters);
                if ((dsSig != null)) {
                    bool exported = Exporter.Export(dsSig.Tables[0], retFormat, tmpFilename);
                    WaitStatic.WaitClear();
                    Globals.VirtualUI.DownloadFile(tmpFilename, Api.JustFName(tmpFilename), Exporter.MimeType(retFormat));
                }
                else {
                    WaitStatic.WaitClear();
                }
                // The VirtualUI path returns here whether or not the second query produced data.
                return;
            }
            // Builds a save-dialog filter from the format's default extension, Proper-cased for
            // the label and lower-cased for the pattern, e.g. "<label> files (*.csv) | *.csv" for
            // csv.
            string fileRef = (Api.Proper(extension) 
                        + (" files (*." + (extension.ToLower() + 
                        (") | *." + (extension.ToLower() + "")))));
            string outFSO = Dialogs.PutFile(fileRef, outAnswer, "", "", Globals.Langue, 999999, "");
            // An empty path skips writing entirely.
            if ((outFSO != "")) {
                // Only the first table of the already fetched dataset is exported, in a second
                // background worker whose TagBool carries the result of Exporter.Export.
                ExportRequest exportRequest = new ExportRequest(retReport.TagDataSet.Tables[0], retFormat, outFSO);
                WaitStatic.WaitWindow(_Divers.Iif_langue(Globals.Langue, "Exportation et tranfert du fichier", "File is being exported", "Creando archivo a tranferir."));
                ExclusiveBackgroundWorker retExport = new ExclusiveBackgroundWorker(exportRequest, new DoWorkEventHandler(this.ExportInBackground), parent);
                WaitStatic.WaitClear();
                if (retExport.TagBool) {
                    // Opening goes through Process.Start on the saved path; any exception it
                    // throws is shown to the user instead of propagating.
                    if (Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, "Exportation Ok. Lancer le fichier?", "Export OK. Launch the file?", "Exportacion Ok. Lanzar el archivo?"))) {
                        try {
                            Process.Start(outFSO);
                        }
                        catch (System.Exception e) {
                            Dialogs.Stop(e.Message);
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// DoWork handler for the query step: reads the SqlQuery2 from the worker's Argument, runs
        /// it against Globals.RepData and stores the dataset in TagDataSet, which Export checks for
        /// null. A non-null dataset is passed to Api.TrimEndDataSet before Export reads it.
        /// </summary>
        private void QueryData(object sender, DoWorkEventArgs e) {
            RennoRio._BaseClasses.ExclusiveBackgroundWorker bw = ((RennoRio._BaseClasses.ExclusiveBackgroundWorker)(sender));
            SqlQuery2 zsp = ((SqlQuery2)(bw.Argument));
            bw.TagDataSet = Api.Zselect(Globals.RepData, zsp.Sql, zsp.Parameters);
            if ((bw.TagDataSet != null)) {
                Api.TrimEndDataSet(bw.TagDataSet);
            }
        }
        
        /// <summary>
        /// DoWork handler for the file step: unpacks the ExportRequest and stores the boolean from
        /// Exporter.Export in TagBool, which decides whether Export offers to open the file.
        /// </summary>
        private void ExportInBackground(object sender, DoWorkEventArgs e) {
            RennoRio._BaseClasses.ExclusiveBackgroundWorker bw = ((RennoRio._BaseClasses.ExclusiveBackgroundWorker)(sender));
            ExportRequest zsp = ((ExportRequest)(bw.Argument));
            bw.TagBool = Exporter.Export(zsp.Table, zsp.Format, zsp.FileName);
        }
        
        /// <summary>
        /// Stops when Write(parent) returns false. parent is dereferenced for FilterCriteria below,
        /// so it must not be null.
        /// </summary>
        internal void SendToOutlook(RennoRio.Forms.Sig.SigForm parent) {
            if (!this.Write(parent)) {
                return;
            }
            string sqlWhere = "Select * From FTholdingrecords Where {@...} ORDER BY numfacture";
            // moduleKind and Letter1 are inlined as the table and record conditions; the form
            // filter is then added in parentheses, and AddDeptNiveauInWhereClause may amend the
            // text through ref.
            sqlWhere = (sqlWhere + string.Format("holding_document_clause_filelinks_table_id = '{0}'and holding_document_clause_filelinks_record_id = '{1}'", this.moduleKind, this.Letter1));
            if (parent.FilterCriteria != "") {
                sqlWhere = (sqlWhere + ("and (" + (parent.FilterCriteria + ")")));
            }
            this.AddDeptNiveauInWhereClause(ref sqlWhere);
            // The result is read as two tables: row 0 of table 0 supplies the program bytes and
            // class name, and table 1 holds the rows to send.
            DataSet ds = Api.Zselect(Globals.RepData, sqlWhere, new MercatorSqlParam("f1", this.moduleKind, System.Data.SqlDbType.Char));
            if ((ds == null)) {
                return;
            }
            // Checks run in order: no rows to send, no program row, null bytes, empty bytes; each
            // shows its message and stops.
            if ((ds.Tables[1].Rows.Count == 0)) {
                Dialogs.Stop(Api.Iif_langue(Globals.Langue, 7));
                return;
            }
            if ((ds.Tables[0].Rows.Count == 0)) {
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Pas de chemin absolu du programme Page.exe dans la copie de Page.exe appelée par Page.NET", "Do not absolute path of the program Page.exe in Page.exe called by Page.NET", "No hay el path absoluto del programa Page.exe en copia de Page.exe quien Page.NET la llama"));
                return;
            }
            if ((ds.Tables[0].Rows[0]["csharp_program_bytes"] == System.DBNull.Value)) {
                Dialogs.Stop((_Divers.Iif_langue(Globals.Langue, "Assembly : Page.NET", "Assembly : Page.NET", "Assembly : Page.NET") + "\r\n"));
                return;
            }
            byte[] binaryArray = ((byte[])(ds.Tables[0].Rows[0]["csharp_program_bytes"]));
            string className = ds.Tables[0].Rows[0]["csharp_program_class_name"].ToString();
            if ((binaryArray.Length == 0)) {
                Dialogs.Stop((_Divers.Iif_langue(Globals.Langue, "Assembly : Page.NET", "Assembly : Page.NET", "Assembly : Page.NET") + "\r\n"));
                return;
            }
            // The type is looked up as "PGM." + className with throwOnError true and
            // case-sensitive matching, so a missing type lands in the catch; load and lookup
            // errors are shown with any inner exception message.
            System.Reflection.MethodInfo methodInfo = null;
            try {
                System.Reflection.Assembly assembly = System.Reflection.Assembly.Load(binaryArray);
                System.Type type = assembly.GetType(("PGM." + className), true, false);
                methodInfo = type.GetMethod("CallProc");
            }
            catch (System.Exception e) {
                Dialogs.Stop((_Divers.Iif_langue(Globals.Langue, "Assembly : Page.NET", "Assembly : Page.NET", "Assembly : Page.NET") 
                                + (": " 
                                + (e.Message 
                                + (((e.InnerException != null) ? (": " + e.InnerException.Message) : ""))))));
                return;
            }
            // The using blocks dispose the Outlook application and namespace on every return path
            // below.
            using (MercatorOutlook.OutlookApplication oApp = new MercatorOutlook.OutlookApplication(Globals.Langue)) {
                if ((oApp == null)) {
                    return;
                }
                using (MercatorOutlook.NameSpace oNameSpace = oApp.NameSpace) {
                    if ((oNameSpace == null)) {
                        return;
                    }
                    MercatorOutlook.Folder oFolder = null;
                    // A folder id from EnvoyerMail.ini, under SigOutlookForm's section and the key
                    // Proper(moduleKind) + "_FolderId", takes precedence; if that id is set but no
                    // folder resolves, the method returns instead of falling back.
                    if (File.Exists((Globals.AppDataDirectory + "EnvoyerMail.ini"))) {
                        MercatorIni.IniFile ini = new MercatorIni.IniFile((Globals.AppDataDirectory + "EnvoyerMail.ini"));
                        string folderID = ini.IniReadValue(RennoRio.Forms.Sig.SigOutlookForm.GetIniSection(), (Api.Proper(this.moduleKind.ToString()) + "_FolderId"));
                        if ((folderID != "")) {
                            oFolder = oNameSpace.GetFolderFromId(folderID);
                            if ((oFolder == null)) {
                                return;
                            }
                        }
                    }
                    // Without a configured id, the default contacts folder is used.
                    if ((oFolder == null)) {
                        oFolder = oNameSpace.GetDefaultFolder(MercatorOutlook.DefaultFoldersEnum.olFolderContacts);
                    }
                    if ((oFolder == null)) {
                        return;
                    }
                    // The progress bar is sized to the row count and advanced before each call.
                    Progress.ProgressCreate(ds.Tables[1].Rows.Count);
                    foreach (DataRow drAttachment in ds.Tables[1].Rows) {
                        Progress.ProgressIncrement(1);
                        try {
                            // CallProc is invoked as a static method (null target) with the
                            // folder, the current row and false.
                            object oReturn = methodInfo.Invoke(null, new object[] {
                                        oFolder,
                                        drAttachment,
                                        false});
                        }
                        catch (System.Exception e) {
                            Dialogs.Stop((_Divers.Iif_langue(Globals.Langue, "Assembly : Page.NET", "Assembly : Page.NET", "Assembly : Page.NET") 
                                            + (": " 
                                            + (e.Message 
                                            + (((e.InnerException != null) ? (": " + e.InnerException.Message) : ""))))));
                            // The first failure is shown and stops the loop, so later rows are not
                            // sent; progress cleanup and the final message still run.
                            break;
                        }
                    }
                    Progress.ProgressDestroy();
                    // The folder is disposed explicitly because it is not held in a using block.
                    oFolder.Dispose();
                    Dialogs.Stop(Api.Iif_langue(Globals.Langue, 14));
                }
            }
        }
        
        /// <summary>
        /// Saves first through Write and stops if it fails. When IsModuleSelnora("PG") is false,
        /// printing goes through the Fox tunnel, and nothing happens if there is no tunnel. When it
        /// is true, the reporting dialog is shown and its result run.
        /// </summary>
        public void Docum(RennoRio.Forms.Sig.SigForm sigForm) {
            if (!this.Write(sigForm)) {
                return;
            }
            if ((!_Divers.IsModuleSelnora("PG"))) {
                if ((Globals.TunnelInstance != null)) {
                    // The form's current row is scattered into the tunnel's memory variables
                    // before DO PRINT runs with the module and the filter quoted by
                    // Api.UnquoteFox.
                    Globals.TunnelInstance.ScatterMemVar(sigForm.DataSourceRow);
                    string cmd_fox = string.Format("DO PRINT WITH \"{0}\",\"{1}\" ", this.Module, Api.UnquoteFox(sigForm.FilterCriteria));
                    Globals.TunnelInstance.DoCmd(cmd_fox, true, true);
                }
            }
            else {
                RennoRio.Forms.Reporting.ReportingClasses.DialogAskReportingRet returnAsk = RennoRio.Forms.Reporting.ReportingClasses.ReportingTools.ShowReportingDialog(_Divers.Iif_langue(Globals.Langue, "AutoReportData-GetReportIdFromMenuId('PG')", "AutoReportData-GetReportIdFromMenuId('PG')", "AutoReportData-GetReportIdFromMenuId('PG')"), sigForm, "");
                RennoRio.Forms.Reporting.ReportingClasses.ReportingTools.RunReportingResult(returnAsk);
            }
        }
        
        /// <summary>
        /// These overloads fill ignoreWrite with false and the overriding row with null where not
        /// given, then forward to the three-argument Labels.
        /// </summary>
        public void Labels(RennoRio.Forms.Sig.SigForm sigForm) {
            this.Labels(sigForm, false, null);
        }
        
        public void Labels(RennoRio.Forms.Sig.SigForm sigForm, DataRow drStockOverridingDataFromSql) {
            this.Labels(sigForm, false, drStockOverridingDataFromSql);
        }
        
        public void Labels(RennoRio.Forms.Sig.SigForm sigForm, bool ignoreWrite) {
            this.Labels(sigForm, ignoreWrite, null);
        }
    }
}
