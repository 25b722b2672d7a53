/*
 * Handles the reporting, label-printing, layout-editing and statx-import commands of the main
 * object. It shows reporting, label and file dialogs, then passes the user's choices on. Choices
 * go to ReportingTools or ReportingStatic, or as command strings to Globals.TunnelInstance when a
 * label or layout must be handled there. Label methods find a SigBase by module name and show
 * AskLabel. Each then sends a tunnel command or builds a script for ReportingTools.RunLabel.
 * InstallStatxFiles gathers .statx archives from two folders and writes each one with a SQL
 * statement built from the statx_types table.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using RennoRio.Reporting;
using System.Data;
using RennoRio.Forms.Reporting.ReportingClasses;
using System.Data.SqlClient;
using RennoRio.Sig;
using RennoRio.Forms.Sig;
using RennoRio.Forms.Reporting.ReportingDialogs;
using RennoRio.Forms.Reporting;
using RennoRio.Interfaces;
using System.Reflection;
using System.IO;
using RennoRio.ICustomizers;
using MercatorApi;
using MercatorController;

namespace RennoRio
{
    public partial class Main : MercatorController.IMainRennoRio, System.IDisposable
    {
        #region Vars


        #endregion

        #region Customized Methods

        /// <summary>
        /// Opens the selection dialog with no module preselected (_SigEnum._none). Only an OK
        /// result runs a report, built from the chosen orientation, fixed flag, selected rows and
        /// forms. The using block disposes the dialog after its values are read.
        /// </summary>
        private void ShowReportingOptions()
        {
            using (var reportingTypeForm = new Dialogs2.SigSelectForm(_SigEnum._none))
            {
                reportingTypeForm.ShowDialog(Globals.iw);
                if (reportingTypeForm.DialogResult == DialogResult.OK)
                {
                    DialogAskReportingRet dialogAskReportingRet = new DialogAskReportingRet(reportingTypeForm.FirstOrientation, reportingTypeForm.IsFixed,
                        reportingTypeForm.SelectedRows, reportingTypeForm.SigForms);
                    ReportingTools.RunReportingResult(dialogAskReportingRet);
                }
            }
        }

        private void ApplyReportingAction(ReportingForm reportingForm, string type, string self)
        {
            switch (type)
            {
                case "R":
                    {
                        reportingForm.Activate();
                        reportingForm.LoadRowByName(self);
                    }
                    break;
                case "I":
                    // Looks up the module column of the linkTable entry whose value equals self;
                    // trimming trailing spaces lets a blank-padded value count as missing.
                    string module = xFunctions.xLookUpString("linkTable", "value", self, "module").TrimEnd();
                    if (module == "")
                    {
                        Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Module non trouvé dans l'enregistrement cliqué", "Module not found in widget", "Módulo não encontrado no clicado o registro"));
                        return;
                    }
                    // Enum.Parse is case-sensitive and throws if the stored module text is not a
                    // _SigEnum member name.
                    _SigEnum _sigEnum = (_SigEnum)Enum.Parse(typeof(_SigEnum), module);
                    SigBase sig = _SigsStatic.SigByModule(_sigEnum);
                    SigForm sigForm = sig.SelectSigForm(false, true);
                    ReportingStatic.RunReportFromDocum(self, sigForm);
                    break;
                case "Z":
                    string reportFile = Dialogs.GetFile("Report", _Divers.Iif_langue(Globals.Langue, "Rapports (*.rpt)", "Reports (*.rpt)", "Relatórios (*.rpt)"), "*.rpt", false,
                        Globals.Langue, Globals.VersionNumber, "");
                    // An empty path from the file dialog skips signing, and so does a path that no
                    // longer exists on disk.
                    if (!string.IsNullOrEmpty(reportFile))
                    {
                        if (File.Exists(reportFile))
                        {
                            bool bSignOk = ReportingStatic.MainReportingInstance.SignPdf(reportFile);
                        }
                    }
                    break;
            }
        }

        #endregion

        #region Methods, events extras Main

        #region Reporting documents

        /// <summary>
        /// When hosted, BeginInvoke queues the dialog on ThreadMainForm's thread and returns at
        /// once without waiting for it; otherwise the dialog runs synchronously on the caller's
        /// thread.
        /// </summary>
        public void ReportingDocumGlobal()
        {
            if (Globals.HostedInVfpFlag)
            {
                MethodInvoker simpleDelegate = new MethodInvoker(this.ShowReportingOptions);
                RennoRio.ComInteropSharedThead.Tools.ThreadMainForm.BeginInvoke(simpleDelegate);
            }
            else
            {
                ShowReportingOptions();
            }
        }

        #endregion

        #region Labels

        /// <summary>
        /// Shorthand that prints labels with onlySelnoraLabels set to false.
        /// </summary>
        public void LabelsTiers(string sModule, string id)
        {
            LabelsTiers(sModule, id, false);
        }
        public void LabelsTiers(string sModule, string id, bool onlySelnoraLabels)
        {
            // sModule must exactly match a _SigEnum member name, or Enum.Parse throws before any
            // dialog appears.
            _SigEnum _sigEnum = (_SigEnum)Enum.Parse(typeof(_SigEnum), sModule);
            SigBase sig = _SigsStatic.SigByModule(_sigEnum);
            using (var labelPrinting = new AskLabel(sig, false, true, onlySelnoraLabels))
            {
                DialogResult ret = labelPrinting.ShowDialog(Globals.ScreenWindow);
                // Only a Yes result prints; OK or Cancel ends without printing, unlike
                // LabelsItems, which also accepts OK.
                if (labelPrinting.DialogResult == DialogResult.Yes)
                {
                    DataRow drLabelParam = labelPrinting.GetSelectedRow();
                    if (drLabelParam == null)
                        return;

                    // The ext column picks the route: non-ext rows go to the tunnel only when one
                    // exists, and ext rows build a script for RunLabel. A non-ext row with no
                    // tunnel prints nothing. Convert.ToBoolean throws if ext is DBNull.
                    if (!Convert.ToBoolean(drLabelParam["ext"]) && Globals.TunnelInstance != null)
                    {
                        // With quantity 3 and sModule "ABC" this yields
                        // addListeLigne(3,"ABC",null).
                        string ttAddListeLigne = string.Format("addListeLigne({0},\"{1}\",null)",
                         labelPrinting.QuantityInput.Value, sModule, Api.UnquoteFox(drLabelParam["module"].ToString()));
                        Globals.TunnelInstance.DoCmd(ttAddListeLigne, true, true);
                    }
                    else
                        if (Convert.ToBoolean(drLabelParam["ext"]))
                    {
                        // sModule is written unquoted, the letter is lowercased and the id is
                        // passed through UnquoteSql. With sModule ABC, Letter1 "C", id 42 and
                        // quantity 2 this gives addListeLigne2(ABC,'c','42','2');.
                        string ttAddListeLigne = string.Format("addListeLigne2({0},'{1}','{2}','{3}');", sModule, sig.Letter1.ToLower(), Api.UnquoteSql(id),
                            labelPrinting.QuantityInput.Value);
                        string ttExtAddListeLigne = ttAddListeLigne + string.Format("printEtiSelnora('brut','','{0}',null,null,'');", sModule);
                        // Only a customizer implementing IStringUpdater may rewrite the script,
                        // and it receives the whole text. Any other customizer is ignored.
                        if (sig.customizer != null && (sig.customizer is ICustomizers.IStringUpdater))
                            ttExtAddListeLigne = ((RennoRio.ICustomizers.IStringUpdater)sig.customizer).StringUpdate(ttExtAddListeLigne);
                        // The last argument is true only when exactly one label was requested.
                        ReportingTools.RunLabel(drLabelParam, ttExtAddListeLigne, labelPrinting.QuantityInput.Value == 1);
                    }
                }
            }
        }
        /// <summary>
        /// lines holds #-delimited entries of the form before=after; an empty string returns before
        /// any dialog is built.
        /// </summary>
        public void LabelsItems(string type_va, bool fromRightClick, string lines)
        {
            if (lines == "")
                return;
            SigBase sig = _SigsStatic.SigByModule(_SigEnum.STOCK);
            using (var labelPrinting = new AskLabel(sig, fromRightClick, true))
            {
                // Without any label report rows the dialog is never shown.
                if ((labelPrinting.ReportTable == null) || (labelPrinting.ReportTable.Rows.Count == 0))
                    return;

                DialogResult ret = labelPrinting.ShowDialog(Globals.ScreenWindow);
                // Both OK and Yes print. Yes applies the single entered quantity, while OK makes
                // the quantities come from each entry of lines.
                if ((labelPrinting.DialogResult == DialogResult.OK)||(labelPrinting.DialogResult == DialogResult.Yes))
                {
                    DataRow drLabelParam = labelPrinting.GetSelectedRow();
                    if (drLabelParam == null)
                        return;

                    if (!Convert.ToBoolean(drLabelParam["ext"]) && Globals.TunnelInstance != null)
                    {
                        // type_va is inserted unquoted. With type_va 5, module 'M' and Yes with
                        // quantity 2 this is addListeLigne(5,2,null,'M'); with OK the quantity
                        // slot becomes -999999.
                        string ttAddListeLigne = string.Format("addListeLigne({0},{1},null,'{2}')", type_va,
                            (labelPrinting.DialogResult == DialogResult.OK ? -999999 : labelPrinting.QuantityInput.Value), Api.UnquoteFox(drLabelParam["module"].ToString()));
                        Globals.TunnelInstance.DoCmd(ttAddListeLigne, true, true);
                    }
                    else
                        if (Convert.ToBoolean(drLabelParam["ext"]))
                        {
                            // The two placeholders are filled with Api.ZCollation results for the
                            // type_va column and for val(type_va).
                            string ttAddListeLigne = string.Format("addListeLigne2({0},I.cbMarq,I.numserie) from dbo_E_STOCK I " +
                             "where ?C({0},'x')=ut_msg_string and ?D({1})=ut_msg_string",
                             Api.ZCollation("type_va"), Api.ZCollation("val(" + type_va, ")"));
                            int i = 1;
                            // Extracts the i-th segment between # delimiters; the loop stops at
                            // the first empty result, so entries after an empty segment are never
                            // processed.
                            string l = Api.StrExtract(lines, "#", "#", i);
                            while (l != "")
                            {
                                // Appends ";X=X*Q+i", where X is the text after "=", Q is the
                                // entered quantity (Yes) or the text before "=" (OK), and i is the
                                // 1-based entry index. With OK, the first entry "3=abc" adds
                                // ";abc=abc*3+1".
                                ttAddListeLigne += string.Format(";{0}={0}*{1}+{2}", Api.StrExtract(l, Api.StrParser.After, "="),
                                (labelPrinting.DialogResult == DialogResult.Yes ? labelPrinting.QuantityInput.Value.ToString() : Api.StrExtract(l, Api
                                .StrParser.Before, "=")), i, Api.StrExtract(l, Api.StrParser.After, "="));
                                ++i;
                                l = Api.StrExtract(lines, "#", "#", i);
                            }
                            // The exec step is appended once, after all per-line assignments.
                            ttAddListeLigne += ";exec xGartavexEtiStock @@IdDepart";
                            if (sig.customizer != null && (sig.customizer is ICustomizers.IStringUpdater))
                                ttAddListeLigne = ((RennoRio.ICustomizers.IStringUpdater)sig.customizer).StringUpdate(ttAddListeLigne);
                            // The single-label flag is true only for a Yes answer with quantity 1;
                            // an OK answer always passes false.
                            ReportingTools.RunLabel(drLabelParam, ttAddListeLigne, labelPrinting.DialogResult == DialogResult.Yes && labelPrinting.QuantityInput.Value == 1);
                        }

                }
            }
        }

        #endregion

        #region Layout

        // Layout/Modifier état standard
        public void ModifyLayoutReport()
        {
            // reportTypes stays null unless the top form is an IStandardPrintableForm with a type
            // other than _none. In that case it becomes "<type>|*.sql" and is passed as the last
            // argument of the list file dialog.
            string reportTypes = null;
            Form formActif = _Divers.GetTopForm();
            if ((formActif != null) && (formActif is IStandardPrintableForm))
            {
                IStandardPrintableForm _standardPrintableForm = (IStandardPrintableForm)formActif;
                if (_standardPrintableForm.StandardPrintableFormType != StandardPrintableFormEnum._none)
                    reportTypes = _standardPrintableForm.StandardPrintableFormType + "|*.sql";
            }

            string file1;
            // When layout_default_print_type is "0", non-Majuro users choose between Document and
            // List. Answer 3 aborts and answer 1 opens the document picker filtered with "7".
            // Majuro users always get the document picker. Without that parameter both flag values
            // open the same list picker.
            if (((Globals.ParamsMap.ContainsKey("layout_default_print_type")) && (Globals.Params["layout_default_print_type"] == "0")))
            {
                if (!Globals.IsMajuroFlag)
                {
                    int iRet = Dialogs.Answer3Buttons(_Divers.Iif_langue(Globals.Langue, "Document ou Liste ?", "Document or List ?", "Documento ou Lista ?"), "Layout", "D", MercatorApi.Api.Iif_langue(Globals.Langue, 1));
                    if (iRet == 3)
                        return;
                    if (iRet == 1) 
                        file1 = Dialogs.GetSqlFile(_Divers.Iif_langue(Globals.Langue, "Choix d'un ETAT", "Select a Report", "Selecionar um RELATÓRIO"), Api.SqlFilePathRoots.MainDir, new[] { "7" }); // Document
                    else
                        file1 = Dialogs.GetFile("OpenFile", _Divers.Iif_langue(Globals.Langue, "Etats (*.sql)", "Reports (*.sql)", "Relatórios (*.sql)"), Globals.MainDir, false, Globals.Langue, Globals.MercatorVersion, "", reportTypes); // Liste
                }
                else
                    file1 = Dialogs.GetSqlFile(_Divers.Iif_langue(Globals.Langue, "Choix d'un ETAT", "Select a Report", "Selecionar um RELATÓRIO"), Api.SqlFilePathRoots.MainDir, new[] { "7" }); // Document
            }
            else
            {
                if (!Globals.IsMajuroFlag)
                    file1 = Dialogs.GetFile("OpenFile", _Divers.Iif_langue(Globals.Langue, "Etats (*.sql)", "Reports (*.sql)", "Relatórios (*.sql)"), Globals.MainDir, false, Globals.Langue, Globals.MercatorVersion, "", reportTypes); // Liste
                else
                    file1 = Dialogs.GetFile("OpenFile", _Divers.Iif_langue(Globals.Langue, "Etats (*.sql)", "Reports (*.sql)", "Relatórios (*.sql)"), Globals.MainDir, false, Globals.Langue, Globals.MercatorVersion, "", reportTypes); // Liste
            }
            // An empty selection ends the command without editing anything.
            if (file1 == "")
                return;

            // Routing is by case-insensitive suffix. A path ending in 7.sql goes to the tunnel as
            // modifyLayoutReport, and one ending in |*.sql is edited locally. Any other path does
            // nothing, and so does a 7.sql path when no tunnel exists.
            if ((file1.ToLower().EndsWith(@"7.sql")) && (Globals.TunnelInstance != null))
            {
                string cmdModifyLayoutReport = string.Format("modifyLayoutReport('{0}',0)", Api.UnquoteFox(file1));
                Globals.TunnelInstance.DoCmd(cmdModifyLayoutReport, true, true);
            }
            else
            if (file1.ToLower().EndsWith("|*.sql"))
                ReportingStatic.EditLayoutFile(file1);
        }

        #endregion

        #region widgets : prepare/install statx files

        /// <summary>
        /// Intègre les fichiers statx trouvés dans le répertoire principal et dans le sous-répertoire STATX des données.
        /// </summary>
        public void InstallStatxFiles()
        {
            // Starting from an empty array keeps the later length check valid if GetFiles throws.
            // Because the catch swallows errors, main-folder files already found are kept if only
            // the STATX folder fails.
            string[] sFiles = new string[] {};
            try 
            { 
                sFiles = Api.GetFiles(Globals.MainDir, "*.statx");
                if (Directory.Exists(Globals.RepData + @"\STATX"))
                {
                    string[] sFiles2 = Api.GetFiles(Globals.RepData + @"\STATX", "*.statx");
                    if (sFiles2.Length > 0)
                    {
                        // The old length is saved before resizing so the STATX files land after
                        // the main-folder ones: 2 and 3 files give an array of 5, with the copy
                        // starting at index 2.
                        int nLen = sFiles.Length;
                        Array.Resize<string>(ref sFiles, sFiles.Length + sFiles2.Length);
                        Array.Copy(sFiles2, 0, sFiles, nLen, sFiles2.Length); 
                    }
                }
            }
            catch { }


            if (sFiles.Length == 0)
                return;
            // A failed query on statx_types aborts the whole import. The SQL text built from its
            // first table is reused for every file.
            DataSet ds = Api.Zselect(Globals.RepData, "select  ident,nom from statx_types");
            if (ds == null)
                return;
            string side = RennoRio.Forms.Reporting.ReportingForm.ReadSqlFromTable(ds.Tables[0]);
            for (int i = 0; i < sFiles.Length; ++i)
            {
                // Archives that yield no row are silently skipped.
                DataRow dr = RennoRio.Forms.Reporting.ReportingForm.ReadRowFromZip(sFiles[i]);
                if (dr == null)
                    continue;
                // The file's type_va is looked up in linkTable; a lookup error is reported and
                // only that file is skipped.
                object objType = xFunctions.xLookUp("linkTable", "value", dr["type_va"], "value");
                if (xFunctions.LastErrorXLookUp != "")
                {
                    Dialogs.Stop(sFiles[i] + ": " + xFunctions.LastErrorXLookUp);
                    continue;
                }
                // A non-blank match means the type already exists, so the user is asked. Answer 2
                // gives the row a fresh Api.Ident() value and answer 3 skips the file. Any other
                // answer keeps the archive's own ident.
                if (objType.ToString().Trim() != "")
                {
                    int iRep = Dialogs.AnswerYesNoCancel(sFiles[i] + ": " + _Divers.Iif_langue(Globals.Langue, "Intégre(r) ou Remplace(r) ou Annuler ?",
                        "Add or Replace or Cancel ?", "Adicionar ou Substituir ou Sair ?"));
                    if (iRep == 2)
                        dr["ident"] = Api.Ident();
                    else
                        if (iRep == 3)
                        continue;
                }
                using (SqlCommand cmd = new SqlCommand(side))
                {
                    // Each column becomes a parameter. LID is sent as lID, with an empty byte
                    // array standing for DBNull. NOM is sent as an empty string when its value
                    // starts with "//". Every other column is named "@" plus the column name.
                    foreach (DataColumn dc in dr.Table.Columns)
                    {
                        if (dc.ColumnName.ToUpper() == "LID")
                        {
                            if (dr["LID"] != DBNull.Value)
                                cmd.Parameters.Add(new SqlParameter("lID", dr["LID"]));
                            else
                                cmd.Parameters.Add(new SqlParameter("lID", new byte[0]));
                        }
                        else
                            if (dc.ColumnName.ToUpper() == "NOM")
                            {
                                if(dr["nom"].ToString().StartsWith("//"))
                                    cmd.Parameters.Add(new SqlParameter("NOM", ""));
                                else
                                    cmd.Parameters.Add(new SqlParameter("NOM", dr["nom"]));
                            }
                            else
                                if (dc.ColumnName.ToUpper() == "NOM")
                                    cmd.Parameters.Add(new SqlParameter("NOM2", dr["nom"].ToString().Replace("templates/tdl_template/", "{tdl_template_dir}/")));
                            else
                        cmd.Parameters.Add(new SqlParameter("@" + dc.ColumnName, dr[dc.ColumnName]));
                    }
                    // Archives without an operation column still supply @operation, as an empty
                    // string.
                    if (!cmd.Parameters.Contains("@operation"))
                        cmd.Parameters.Add(new SqlParameter("@operation", ""));
                    // The success message is suppressed only when the Majuro flag is set and the
                    // starter arguments contain -display_params.
                    if (Api.SqlExec(Globals.RepData, cmd))
                    {
                        if ( (!Globals.IsMajuroFlag) || (!Api.StringArrayContains(Globals.StarterMainForm.Args, "-display_params", true)) )
                            Dialogs.Stop( _Divers.Iif_langue(Globals.Langue, "Le fichier ",  "Le fichier ", "Le fichier ")
                                + sFiles[i] + " " + _Divers.Iif_langue(Globals.Langue, "a bien été intégré !", "has been added !", "foi adicionado !").TrimStart());
                        // The file is deleted only after a successful insert. A failed delete is
                        // ignored, so the file stays in its folder and is picked up again on the
                        // next run.
                        try
                        {
                            File.Delete(sFiles[i]);
                        }
                        catch { }
                    }
                }
            }
        }

        #endregion Widgets

        #endregion
    }
}
