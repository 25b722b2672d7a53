/*
 * Gathers static entry points that feed the reporting component in MainReportingInstance and send
 * business documents to print, preview, PDF export, layout editing or a POS port. For standard
 * reports, a form implementing IStandardPrintableForm supplies a DataSet and parameters; the code
 * copies that data, adds the PARAMGEN and UTILISAT tables through FillDataset, resolves the .RDZ
 * file path and passes everything to RunReport or EditLayout. ActiveFormInstance is set only
 * around those calls, so code running during the report can reach the source form through
 * FormActive. Billing and transfer printing first read the document type from the database, then
 * open the matching engine, which does the output itself. PrintTicket assembles a raw ticket
 * string from POS parameters and writes it to a port.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Windows.Forms;
using MercatorApi;
using RennoRio;
using RennoRio.Forms;
using RennoRio.Forms.Gescom.GescomProcedures;
using RennoRio.Forms.Sig;
using RennoRio.Forms.Sig.SigObjects;
using RennoRio.Interfaces;
using RennoRio.Sig;
using RennoRio.Wait;
using RennoRio.Forms.Gescom;
using MercatorOutlook;
using MercatorPos;
using RennoRio.Forms.Reporting.ReportingClasses;

namespace RennoRio.Reporting
{
    public static class ReportingStatic
    {

        /// <summary>
        /// Reporting component used by every report run and layout edit here;
        /// RunStandardReportFromForm and EditLayoutFile need it to be set before they are called,
        /// and only the RunReportFromDocum overload taking SQL parameters checks it for null.
        /// </summary>
        internal static IMainReporting MainReportingInstance;
        public static IMainReporting Reporting { get { return MainReportingInstance; } }

        //Form en cours de report, si standard
        internal static Form ActiveFormInstance;
        /// <summary>
        /// Read-only public view of ActiveFormInstance; assignment stays internal.
        /// </summary>
        public static Form FormActive { get { return ActiveFormInstance; } }

        #region Données du rapport
        /// <summary>
        /// fonction de remplissage du dataset commun à toutes les édition, bilan, liasse... avec la totalité des données dont on dispose
        /// </summary>
        /// <param name="ds"></param>
        public static void FillDataset(DataSet ds)
        {
            // Passing null leaves the DataSet name unchanged.
            FillDataset(ds, null);
        }
        public static void FillDataset(DataSet ds, string uniqueId)
        {
            // The DataSet is renamed only for a non-null, non-empty id; for example "CLIENT" gives
            // "DatasetCLIENT", while null or "" keeps the current name.
            if (uniqueId != null)
            {
                if (uniqueId != String.Empty)
                    ds.DataSetName = "Dataset" + uniqueId;
            }

            //Gestion des tables anonymes...
            int i = 1;
            // Unnamed tables get a name from their 1-based position among all tables, because i
            // grows for named tables too: for tables [A, "", B, ""], the second becomes Table2 and
            // the fourth Table4.
            foreach (DataTable dt in ds.Tables)
            {
                if (dt.TableName == "")
                    dt.TableName = "Table" + i.ToString();
                i++;
            }

            // Every report receives the identification parameters as a PARAMGEN table; a DataSet
            // that already holds PARAMGEN or UTILISAT would raise DuplicateNameException, so
            // callers pass a fresh copy.
            ds.Tables.Add(Api.DataTableFromDico(Globals.ParamIdentifMap, "PARAMGEN"));
            // A DataTable can belong to only one DataSet, so the current user's table is copied
            // before being renamed to UTILISAT and added.
            DataTable toAdd = Globals.CurrentUser.Table.Copy();
            toAdd.TableName = "UTILISAT";
            ds.Tables.Add(toAdd);
        }

        /// <summary>
        /// Finds the open form of the requested printable type and returns a filled copy of its
        /// report data, its parameters and the form itself; returns null after showing a message
        /// when no such form exists.
        /// </summary>
        public static FilledDataSetFromFormRet FilledDataSetFromForm(StandardPrintableFormEnum typeForm)
        {
            Form form = null;
            DataSet ds = null;
            Dictionary<string, object> parameters = null;
            // The loop does not stop at the first match, so when several open forms match, the
            // last one in Application.OpenForms wins.
            foreach (Form openForm in Application.OpenForms)
            {
                IStandardPrintableForm printableForm = openForm as IStandardPrintableForm;
                // A form counts only if it implements IStandardPrintableForm, has the requested
                // type and currently exposes a data source.
                if (printableForm != null && printableForm.StandardPrintableFormType == typeForm && printableForm.DataSourceForReport != null)
                {
                    ds = printableForm.DataSourceForReport;
                    form = openForm;
                    parameters = printableForm.ParametersForReport;
                }
            }

            if (ds != null && form != null)
            {
                // The form's DataSet is copied so FillDataset's renaming and added tables never
                // change the data the form itself holds; the copy is named "Dataset" plus the enum
                // name.
                DataSet toUse = ds.Copy();
                FillDataset(toUse, typeForm.ToString());
                return new FilledDataSetFromFormRet(toUse, form, parameters);
            }

            // The stop message is picked from three pooled strings according to Globals.Langue,
            // and the null return tells every caller to abandon.
            Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(960783),
                StringTable.StringPool.GetString(960898), StringTable.StringPool.GetString(961009)));
            return null;
        }
        #endregion

        #region Edition standard, Caddie ...
        /// <summary>
        /// Runs a form's standard report in the requested output mode, installing the report file
        /// first when it is missing; it returns quietly when the form has no type, no data, the
        /// install fails or the mode is not handled.
        /// </summary>
        public static void RunStandardReportFromForm(IStandardPrintableForm StandardPrintableForm, PrintPrevEnum printMode)
        {
            // The _none type marks a form with no standard report.
            if (StandardPrintableForm.StandardPrintableFormType == StandardPrintableFormEnum._none)
                return;

            DataSet ds = StandardPrintableForm.DataSourceForReport;
            if (ds == null)
                return;

            // The read-only check and the install both use the report name "<type>.RDZ", while
            // reportFile holds the full path.
            bool isReadOnly = MainReportingInstance.IsReportReadOnly(StandardPrintableForm.StandardPrintableFormType + ".RDZ");
            string reportFile;
            // Read-only reports use a path at the root of drive C; otherwise a parameter value
            // chooses between a prefix from the string pool and Globals.MainDir as the folder.
            if (isReadOnly)
                reportFile = "c:\\" + StandardPrintableForm.StandardPrintableFormType + ".RDZ";
            else
            {
                //RT-27198
                if (Globals.ParamsMap.ContainsKey(StringTable.StringPool.GetString(610243)) &&
                    Globals.Params[StringTable.StringPool.GetString(610243)] == StringTable.StringPool.GetString(139437))
                    reportFile = StringTable.StringPool.GetString(24609) + StandardPrintableForm.StandardPrintableFormType + ".RDZ";
                else
                    reportFile = Globals.MainDir + StandardPrintableForm.StandardPrintableFormType + ".RDZ";
            }

            //On récupère et on installe le rapport s'il n'existe pas ou si c'est une version plus récente
            // et que l'on travaille en installation locale...
            if (!isReadOnly && !Api.FileExists(reportFile))
                if (!MainReportingInstance.InstallReadWriteReport(StandardPrintableForm.StandardPrintableFormType + ".RDZ"))
                    return;
            // The form's data is copied, and the dataset name is the type name with every
            // "MERCATO" removed, so a type named MERCATOFOO gives "DatasetFOO".
            DataSet toUse = ds.Copy();
            // FillDataset has to run before the switch below, because the switch overwrites the
            // name it sets.
            FillDataset(toUse, StandardPrintableForm.StandardPrintableFormType.ToString().Replace("MERCATO", ""));
            //AQUA-28 on force le nom du dataset au besoin
            switch (StandardPrintableForm.StandardPrintableFormType)
            {
                // These two balance-sheet types need a fixed dataset name taken from the string
                // pool instead of the one derived from the type name.
                case StandardPrintableFormEnum.BilanTablex4BE:
                    toUse.DataSetName = StringTable.StringPool.GetString(1826049);
                    break;

                case StandardPrintableFormEnum.BilanTablex4LU:
                    toUse.DataSetName = StringTable.StringPool.GetString(1826110);
                    break;
            }

            Dictionary<string, object> parameters = StandardPrintableForm.ParametersForReport;

            // Exactly one output descriptor is built per mode; any mode other than Preview, Print
            // or Send leaves the method before anything runs.
            List<OutputDescriptor> outputDescriptors = new List<OutputDescriptor>();
            if (printMode == PrintPrevEnum.Preview)
                outputDescriptors.Add(new OutputDescriptorPreview());
            else if (printMode == PrintPrevEnum.Print)
                outputDescriptors.Add(new OutputDescriptorPrint());
            else if (printMode == PrintPrevEnum.Send)
            {
                // Send exports a PDF and attaches a mail descriptor whose subject is the form's
                // caption, with the remaining mail fields empty.
                OutputDescriptorExport output = new OutputDescriptorExport(ExportReportEnum.PDF, true);
                //RT-16113 - on peut envoyer un PDF avec le nom de la fenêtre comme titre
                output.SendMailDescriptor = new SendMailDescriptor(StandardPrintableForm.Text, String.Empty, String.Empty, String.Empty);
                outputDescriptors.Add(output);
            }
            else
                return;

            // The cast requires the IStandardPrintableForm implementer to be a Form; the form is
            // published through FormActive only while RunReport executes.
            ActiveFormInstance = (Form)StandardPrintableForm;
            bool success = MainReportingInstance.RunReport(StandardPrintableForm.Text, reportFile, toUse, outputDescriptors, parameters);
            ActiveFormInstance = null;
        }
        #endregion

        /// <summary>
        /// Opens the layout editor for a report file and writes the edited layout back to disk; the
        /// upper-cased file name, extension included, selects a branch that builds matching data,
        /// and unknown names fall back to matching the stem against StandardPrintableFormEnum.
        /// </summary>
        internal static void EditLayoutFile(string reportFile)
        {
            // The stem is used only by the final fallback branch; the branch tests above use the
            // full upper-cased file name.
            string reportStem = Api.JustStem(reportFile);
            string formName = Api.JustFName(reportFile).ToUpper();

            if (formName == StringTable.StringPool.GetString(1826171))
            {
                // Each procedure branch asks its procedure for report data; a null result abandons
                // the edit without writing the file.
                FilledDataSetFromFormRet filledDataSetFromFormRet =
                    Procedures.RunDeletedDocumentsReport(Procedures.DeletedDocumentsTypeVA.Sales,
                                                           true);
                if (filledDataSetFromFormRet == null) return;
                string rp = MainReportingInstance.EditLayout(
                _Divers.Iif_langue(Globals.Langue, "Impression des documents supprimés", "Deleted docs printing", "Impression des documents supprimés"),
                reportFile, filledDataSetFromFormRet.DataSet, filledDataSetFromFormRet.Dico);
                // The string returned by the editor replaces the whole content of reportFile.
                Api.StrToFile(rp, reportFile);
            }
            else if (formName == StringTable.StringPool.GetString(1826214))
            {
                FilledDataSetFromFormRet filledDataSetFromFormRet =
                    Procedures.BuildEncashmentsSummaryReport(
                                                           true);
                if (filledDataSetFromFormRet == null) return;
                string rp = MainReportingInstance.EditLayout(
                _Divers.Iif_langue(Globals.Langue, "Impression des documents", "Docs printing", "Impression des documents")
                + ": " + _Divers.Iif_langue(Globals.Langue, "Poids Moyen des Articles", "Average items weight", "Poids Moyen des Articles"),
                reportFile, filledDataSetFromFormRet.DataSet, filledDataSetFromFormRet.Dico);
                Api.StrToFile(rp, reportFile);
            }
            else if (formName == StringTable.StringPool.GetString(1826261))
            {
                FilledDataSetFromFormRet filledDataSetFromFormRet =
                    Procedures.BuildEncashmentsFullReport(
                                                           true);
                if (filledDataSetFromFormRet == null) return;
                string rp = MainReportingInstance.EditLayout(
                _Divers.Iif_langue(Globals.Langue, "Impression des documents", "Docs printing", "Impression des documents")
                + ": " + _Divers.Iif_langue(Globals.Langue, "Point de Commande relatifs aux Quantités", "Please state the order related to quantities", "Point de Commande relatifs aux Quantités"),
                reportFile, filledDataSetFromFormRet.DataSet, filledDataSetFromFormRet.Dico);
                Api.StrToFile(rp, reportFile);
            }
            else if (formName == StringTable.StringPool.GetString(1826302) ||
                     formName == StringTable.StringPool.GetString(1826345))
            {
                // The character at index 15 of the file name is parsed as a DailyOperationsTypeVA
                // member name, so the name needs at least 16 characters and that character must be
                // a member name, or Substring or Enum.Parse throws.
                Procedures.DailyOperationsTypeVA typeVA = (Procedures.DailyOperationsTypeVA)Enum.Parse(typeof(Procedures.DailyOperationsTypeVA), formName.Substring(15, 1));
                FilledDataSetFromFormRet filledDataSetFromFormRet =
                    Procedures.PrepareDailyOperationsReport(typeVA, false, true);
                if (filledDataSetFromFormRet == null) return;
                string rp = MainReportingInstance.EditLayout(
                _Divers.Iif_langue(Globals.Langue, "Impression des documents quotidiens", "Daily docs printing", "Impression des documents quotidiens"),
                reportFile, filledDataSetFromFormRet.DataSet, filledDataSetFromFormRet.Dico);
                Api.StrToFile(rp, reportFile);
            }
            else if (formName == StringTable.StringPool.GetString(1826388))
            {
                // This branch only acts when the top form is a SigForm in Normal mode on the STOCK
                // module holding at least one StockInterro control whose primary grid has a data
                // source; in every other case it does nothing and shows no message.
                Form form = _Divers.GetTopForm();
                if (form is SigForm && ((SigForm)form).Mode == Forms.Sig.SigClasses.SigFormMode.Normal &&
                    ((SigForm)form).Sig.Module == _SigEnum.STOCK)
                {
                    List<Control> list = ((SigForm)form).FindMovableControlsByType(typeof(StockInterro));
                    if (list.Count > 0)
                    {
                        // Only the first StockInterro found supplies the data, and no parameter
                        // dictionary is passed to the editor.
                        StockInterro stockInterro = (StockInterro)list[0];
                        if (stockInterro.primaryGrid != null && stockInterro.primaryGrid.DataSource != null)
                        {
                            DataSet ds = stockInterro.BuildReportDataSet();
                            //On passe le dataset dans le gestionnaire de rapport
                            string rp = MainReportingInstance.EditLayout(
                                                              _Divers.Iif_langue(Globals.Langue, "Statistiques de ventes", "Sales stats", "Statistiques de ventes"),
                                                              reportFile, ds);
                            Api.StrToFile(rp, reportFile);
                        }
                    }
                }
            }
            else if (formName == StringTable.StringPool.GetString(1826423))
            {
                SigBase sig = _SigsStatic.SigByModule(_SigEnum.CLI);
                // A single PTZCLIEN row, read with the CLI field list, gives the editor one record
                // of real data.
                DataSet dataset = Api.Zselect(
                                             Globals.RepDataValue,
                                             "SELECT TOP 1 " + sig.FieldsListForSelectRtrimNoBytes +
                                             " FROM PTZCLIEN");
                if (dataset == null) return;
                // An empty table stops with language message 7 followed by the table name, and the
                // file is left unchanged.
                if (dataset.Tables[0].Rows.Count == 0)
                {
                    Dialogs.Stop(Api.Iif_langue(Globals.Langue, 7) + " 'PTZCLIEN'");
                    return;
                }
                dataset.Tables[0].TableName = "PTZCLIEN";
                FillDataset(dataset, "CLIENT");
                Dictionary<string, object> dico = new Dictionary<string, object>();

                // Fixed values fill the report parameters: the client id is the "1R" parameter
                // read as a double, the date is today, and the stock type, modification field and
                // revision take constant values.
                dico.Add("ID_PTZCLIEN", Api.ValSafeDouble(Globals.ParamsMap["1R"]));
                dico.Add("DATE_TABLEAU", DateTime.Today);
                dico.Add("TYPE_STOCK", "STOCKj0");
                dico.Add("DATE_MODIF", "DATE_MODIF");
                dico.Add("TIERSREVIS", 0L);

                string rp = MainReportingInstance.EditLayout(
                _Divers.Iif_langue(Globals.Langue, "Edition du rapport Tableau de bord client", "Report tables show", "Edition du rapport Tableau de bord client"),
                reportFile, dataset, dico);
                Api.StrToFile(rp, reportFile);
            }
            else if (formName == StringTable.StringPool.GetString(1826527))
            {
                SigBase sig = _SigsStatic.SigByModule(_SigEnum.CLI);
                DataSet dataset = Api.Zselect(
                                              Globals.RepDataValue,
                                              "SELECT TOP 1 " + sig.FieldsListForSelectRtrimNoBytes +
                                              " FROM PTZCLIEN");
                if (dataset == null) return;
                if (dataset.Tables[0].Rows.Count == 0)
                {
                    Dialogs.Stop(Api.Iif_langue(Globals.Langue, 7) + " 'PTZCLIEN'");
                    return;
                }
                dataset.Tables[0].TableName = "PTZCLIEN";
                // This branch uses the same PTZCLIEN sample row as the previous one but names the
                // dataset "DatasetEVT".
                FillDataset(dataset, "EVT");
                Dictionary<string, object> dico = new Dictionary<string, object>();
                // The event parameters take constants: start and end dates are today and the
                // appointment date is 360 days ahead, so a run on day D shows D + 360.
                dico.Add("CB_EVT_ID_PTZCLIEN", 1234567890L);

                // The key and the value of this entry are the same pooled string.
                dico.Add(StringTable.StringPool.GetString(9685), StringTable.StringPool.GetString(9685));

                dico.Add("CB_EVT_DATEDEB", DateTime.Today);
                dico.Add("CB_EVT_DATEFIN", DateTime.Today);
                dico.Add("CB_EVT_DATERDV", DateTime.Today.AddDays(360));
                dico.Add("CB_EVT_DONNEERDV", 0.0);
                dico.Add("EVT", "EVT");
                dico.Add("DATE_TABLEAU", DateTime.Today);
                dico.Add("TYPE_STOCK", "STOCKj0");
                dico.Add("DATE_MODIF", "DATE_MODIF");
                dico.Add("TIERSREVIS", 0L);

                string rp = MainReportingInstance.EditLayout(
                       _Divers.Iif_langue(Globals.Langue, "Edition du rapport Historique des événements", "Edition du rapport Historique des événements", "Edition du rapport Historique des événements"),
                       reportFile, dataset, dico);
                Api.StrToFile(rp, reportFile);
            }
            else if (formName == StringTable.StringPool.GetString(1826572))
            {
                FilledDataSetFromFormRet filledDataSetFromFormRet;
                // The report data comes back through the out parameter; null means the procedure
                // produced nothing and the edit is dropped.
                Procedures.ProcessOrdersDelivery(RennoRio.Engine.Gescom.Billing.TypeVAEnum.Sale, null, false, true, out filledDataSetFromFormRet);
                if (filledDataSetFromFormRet == null) return;
                string rp = MainReportingInstance.EditLayout(
                _Divers.Iif_langue(Globals.Langue, "Statistiques de cotisations", "Stats charges rate", "Statistiques de cotisations"), reportFile, filledDataSetFromFormRet.DataSet, filledDataSetFromFormRet.Dico);
                Api.StrToFile(rp, reportFile);
            }
            else
            {
                //Pour gérer les rapports standards spécifiques
                foreach (StandardPrintableFormEnum spfe in Enum.GetValues(typeof(StandardPrintableFormEnum)))
                {
                    // The stem is compared with each enum name without regard to case, and the
                    // first match handles the edit and returns.
                    if (spfe.ToString().ToUpper() == reportStem.ToUpper())
                    {
                        // A read-only report is refused unless a FORCE_READONLY key is present in
                        // ParamsMap; the key's value is never read.
                        bool isReadOnly = MainReportingInstance.IsReportReadOnly(spfe.ToString() + ".RDZ");
                        bool forceIsReadOnly = Globals.ParamsMap.ContainsKey("FORCE_READONLY");
                        if (isReadOnly && !forceIsReadOnly)
                            return; //On n'édite pas un rapport qui a été marqué WRITEPROTECTION=YES dans le rdz.ini
                        //RT-27198
                        if (Globals.ParamsMap.ContainsKey(StringTable.StringPool.GetString(610243)) &&
                            Globals.Params[StringTable.StringPool.GetString(610243)] == StringTable.StringPool.GetString(139437))
                            reportFile = StringTable.StringPool.GetString(24609) + spfe.ToString() + ".RDZ";
                        else
                            reportFile = Globals.MainDir + spfe.ToString() + ".RDZ";
                        //On récupère et on installe le rapport s'il n'existe pas ou si c'est une version plus 
                        // récente et que l'on travaille en installation locale...
                        if (!Api.FileExists(reportFile))
                            if (!MainReportingInstance.InstallReadWriteReport(spfe.ToString() + ".RDZ"))
                                return;
                        // Editing needs an open form of that type to supply data; when none
                        // exists, FilledDataSetFromForm has already shown its own message.
                        FilledDataSetFromFormRet filledDataSetFromFormRet = FilledDataSetFromForm(spfe);
                        if (filledDataSetFromFormRet == null) return;
                        //RT-14287
                        ActiveFormInstance = filledDataSetFromFormRet.Form;
                        string rp = MainReportingInstance.EditLayout(spfe.ToString(), reportFile, filledDataSetFromFormRet.DataSet, filledDataSetFromFormRet.Dico);
                        ActiveFormInstance = null;
                        Api.StrToFile(rp, reportFile);
                        // Returning here keeps the "not managed" message below for names that
                        // matched no enum member.
                        return;
                    }
                }

                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Ce rapport n'est pas pris en charge par cette version du programme.",
                "This report isn't managed by this version of this program.",
                "Ce rapport n'est pas pris en charge par cette version du programme."));
            }
        }

        public static void RunReportFromDocum(string id_docum)
        {
            // A null SigForm lets the three-argument overload pick a form itself when the report
            // requires one.
            RunReportFromDocum(id_docum, (SigForm)null);
        }
        public static void RunReportFromDocum(string id_docum, SigForm sigForm)
        {
            // A null descriptor list is handed on unchanged to ReportingTools.RunReportingResult.
            RunReportFromDocum(id_docum, sigForm, (List<OutputDescriptor>)null);
        }
        public static void RunReportFromDocum(string id_docum, SigForm sigForm, List<OutputDescriptor> listOutputDescriptors)
        {
            // A null or empty id ends the call with no message.
            if (String.IsNullOrEmpty(id_docum)) return;

            // The document definition comes from RDOCUM, and the LEFT JOIN keeps the row even when
            // no RTDOCU entry matches CLE_REPORT, leaving ID_MODE null; the id is sent as a
            // CHAR(10) parameter.
            DataSet data = Api.Zselect(Globals.RepData,
               "SET NOCOUNT ON SELECT RDOCUM.*, RTDOCU.ID_MODE FROM RDOCUM LEFT JOIN RTDOCU ON RDOCUM.CLE_REPORT = RTDOCU.CLE WHERE RDOCUM.ID_DOCUM = @ID_DOCUM ",
               new MercatorApi.MercatorSqlParam("@ID_DOCUM", id_docum, System.Data.SqlDbType.Char, 10));

            if (data == null) return;
            // An unknown id shows language message 7 and stops.
            if (data.Tables[0].Rows.Count == 0) { Dialogs.Stop(Api.Iif_langue(Globals.Langue, 7)); return; }

            // Trailing spaces are trimmed from every column of the table before TYPE, REPORT_FILE
            // and the flags are read.
            Api.TrimEndDataTable(data.Tables[0]);
            // TYPE must hold a _SigEnum member name, or Enum.Parse throws.
            _SigEnum moduleCode = (_SigEnum)Enum.Parse(typeof(_SigEnum), data.Tables[0].Rows[0]["TYPE"].ToString());
            SigBase sig = _SigsStatic.SigByModule(moduleCode);

            // A SigForm is asked for only when none was supplied, AUTO_IMP_GO is set and
            // ReportingForm says this report file needs one; cancelling the selection returns null
            // and ends the call.
            if (sigForm == null && Convert.ToBoolean(data.Tables[0].Rows[0]["AUTO_IMP_GO"]) &&
                RennoRio.Forms.Reporting.ReportingForm.SigFormNeeded(sig, data.Tables[0].Rows[0]["REPORT_FILE"].ToString()))
            {
                sigForm = sig.SelectSigForm();
                if (sigForm == null)
                    return;
            }
            else if (sigForm != null && sigForm.SigData.Module != moduleCode)
            {
                // A supplied form of another module stops with a message that names both the
                // form's module and the document's module.
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(1827092), StringTable.StringPool.GetString(1827141), StringTable.StringPool.GetString(1645251))
                    + ": " + sigForm.SigData.Module.ToString() + StringTable.StringPool.GetString(1827198) + moduleCode.ToString());
                return;
            }

            // The dictionary stays empty when no form is available; otherwise it maps the
            // document's module to its form.
            Dictionary<_SigEnum, SigForm> forms = new Dictionary<_SigEnum, SigForm>();
            if (sigForm != null)
                forms.Add(moduleCode, sigForm);

            // The first flag is the inverse of AUTO_IMP_GO; the second is true when the column
            // named by the pooled string holds 1; the only row read is passed as the selection.
            DialogAskReportingRet askReportingRet = new DialogAskReportingRet(!Convert.ToBoolean(data.Tables[0].Rows[0]["AUTO_IMP_GO"]),
                Convert.ToInt32(data.Tables[0].Rows[0][StringTable.StringPool.GetString(9782)]) == 1, new DataRow[] { data.Tables[0].Rows[0] }, forms);

            ReportingTools.RunReportingResult(askReportingRet, listOutputDescriptors);
        }
        /// <summary>
        /// This variant never selects or checks a SigForm, reports errors through Api.Stop, passes
        /// a null form dictionary and forwards the caller's SQL parameters to the report run.
        /// </summary>
        public static void RunReportFromDocum(string id_docum, List<OutputDescriptor> listOutputDescriptors, List<MercatorApi.MercatorSqlParam> listSqlParams)
        {
            if (String.IsNullOrEmpty(id_docum)) return;
            // This is the only entry point here that checks the reporting component before using
            // it.
            if (MainReportingInstance == null)
            {
                Api.Stop("MERCATOR.REPORTING IS NOT INSTALLED ON THIS COMPUTER");
                return;
            }

            DataSet data = Api.Zselect(Globals.RepData,
               "SET NOCOUNT ON SELECT RDOCUM.*, RTDOCU.ID_MODE FROM RDOCUM LEFT JOIN RTDOCU ON RDOCUM.CLE_REPORT = RTDOCU.CLE WHERE RDOCUM.ID_DOCUM = @ID_DOCUM ",
               new MercatorApi.MercatorSqlParam("@ID_DOCUM", id_docum, System.Data.SqlDbType.Char, 10));

            if (data == null) return;
            if (data.Tables[0].Rows.Count == 0) { Api.Stop(Api.Iif_langue(Globals.Langue, 7)); return; }

            Api.TrimEndDataTable(data.Tables[0]);

            _SigEnum moduleCode = (_SigEnum)Enum.Parse(typeof(_SigEnum), data.Tables[0].Rows[0]["TYPE"].ToString());
            SigBase sig = _SigsStatic.SigByModule(moduleCode);

            DialogAskReportingRet askReportingRet = new DialogAskReportingRet(!Convert.ToBoolean(data.Tables[0].Rows[0]["AUTO_IMP_GO"]),
                Convert.ToInt32(data.Tables[0].Rows[0][StringTable.StringPool.GetString(9782)]) == 1, new DataRow[] { data.Tables[0].Rows[0] }, null);

            ReportingTools.RunReportingResult(askReportingRet, listOutputDescriptors, listSqlParams);
        }


        public static bool PrintBilling(string id, string journal, long piece, PrintPrevEnum printMode)
        {
            // Reads the first PTZDOCUM row, by ID_DOC, whose REPRISE equals the journal; the
            // explicit IS NULL keeps rows where NRJ is null, since in SQL NULL <> '1' is not true.
            DataSet BILAN = Api.Zselect(Globals.RepDataValue,
                "SELECT TOP 1 TYPE," +      //0
                "ID_DOC FROM PTZDOCUM" +    //1
                " WHERE REPRISE = @REPRISE" + " AND (NRJ <> '1' OR NRJ IS NULL)" +
                " ORDER BY ID_DOC", new MercatorApi.MercatorSqlParam("@REPRISE", journal, System.Data.SqlDbType.Char));//RT-27047 ne pas chercher NRJ=1

            if (BILAN == null || BILAN.Tables[0].Rows.Count == 0)
                return false;
            //Code vente / achat
            RennoRio.Engine.Gescom.Billing.TypeVAEnum typeVA;
            // TYPE 1 maps to Sale and 2 to Purchase; any other value, like a missing row, returns
            // false without printing.
            if (Convert.ToInt32(BILAN.Tables[0].Rows[0]["TYPE"]) == 1)
                typeVA = RennoRio.Engine.Gescom.Billing.TypeVAEnum.Sale;
            else if (Convert.ToInt32(BILAN.Tables[0].Rows[0]["TYPE"]) == 2)
                typeVA = RennoRio.Engine.Gescom.Billing.TypeVAEnum.Purchase;
            else
                return false;

            // The document type comes from the row's column named by the pooled string, while id,
            // journal and piece pass through unchanged.
            return PrintBilling(typeVA, Convert.ToInt32(BILAN.Tables[0].Rows[0][StringTable.StringPool.GetString(9782)]), id, journal, piece, printMode);
        }

        public static bool PrintBilling(RennoRio.Engine.Gescom.Tools.BillingDocDescriptor billingDocDescriptor, PrintPrevEnum printMode)
        {
            return PrintBilling(billingDocDescriptor.TypeVA, billingDocDescriptor.Type,
                                billingDocDescriptor.Id, billingDocDescriptor.Journal, billingDocDescriptor.Piece,
                                printMode);
        }
        /// <summary>
        /// Lets internal callers choose the preview content and the sequence rewrite, while the
        /// unit-price flag stays false.
        /// </summary>
        internal static bool PrintBillingFromDescriptor(RennoRio.Engine.Gescom.Tools.BillingDocDescriptor billingDocDescriptor,
                                        PrintPrevEnum printMode, bool showPreViewContent, bool triEncDoc)
        {
            return
                PrintBillingCore(billingDocDescriptor.TypeVA, billingDocDescriptor.Type,
                             billingDocDescriptor.Id, billingDocDescriptor.Journal, billingDocDescriptor.Piece,
                             printMode, showPreViewContent, false, triEncDoc);
        }
        public static bool PrintBilling(RennoRio.Engine.Gescom.Billing.TypeVAEnum typeVA, int type, string id, string journal, long piece, PrintPrevEnum printMode)
        {
            // The public path always shows preview content and never changes the sequence or the
            // unit-price display.
            return PrintBillingCore(typeVA, type, id, journal, piece, printMode, true, false,
                                false);
        }
        /// <summary>
        /// Opens the billing engine for one document, optionally rewrites its sequence code, and
        /// asks the engine to output it; a wait window stays shown for the whole run.
        /// </summary>
        internal static bool PrintBillingCore(RennoRio.Engine.Gescom.Billing.TypeVAEnum typeVA, int type, string id, string journal, long piece, PrintPrevEnum printMode, bool showPreViewContent, bool showPricePUNT0, bool triEncDoc)
        {
            // The wait message is built from journal, a pooled separator and piece, with the label
            // in the user's language.
            string msg = _Divers.Iif_langue(Globals.Langue, "Impression document ", "Printing doc ", "Impression document ") + journal +
                         StringTable.StringPool.GetString(5243) + piece.ToString() + " ...";
            WaitStatic.WaitWindow(msg);
            bool result;


            // The using block disposes the engine before the wait window is cleared, and a null
            // engine yields false.
            using (RennoRio.Engine.Gescom.BillingEngine BilanEngine = RennoRio.Engine.Gescom.BillingEngine.OpenEngine(typeVA, type, id, journal, piece, true,
                                                                       RennoRio.Engine.Gescom.BillingEngine.ContextEnum.PrintPrev))
            {
                if (BilanEngine != null)
                {
                    if (triEncDoc)
                    {
                        // The sequence code is normalised: 4 or 5 becomes 4, 2 stays 2, and any
                        // other value becomes 3, so 5→4, 1→3, 7→3.
                        int seqTriEncDoc = Convert.ToInt32(BilanEngine.SEQUENC["SEQUENCT"]);
                        if (seqTriEncDoc == 5 || seqTriEncDoc == 4) seqTriEncDoc = 4;
                        else if (seqTriEncDoc != 2) seqTriEncDoc = 3;
                        // The column's ReadOnly flag is cleared first, since writing to a
                        // read-only DataColumn throws ReadOnlyException.
                        BilanEngine.SEQUENC.Table.Columns["SEQUENCT"].ReadOnly = false;
                        BilanEngine.SEQUENC["SEQUENCT"] = seqTriEncDoc;
                    }

                    // A document without a DataSet or without any line returns false instead of
                    // printing an empty document.
                    if (BilanEngine.DataSet != null && BilanEngine.LIGNES.Rows.Count > 0)
                    {
                        result =
                            BilanEngine.CanPrint(printMode, showPreViewContent, showPricePUNT0);
                    }
                    else
                        result = false;
                }
                else
                {
                    result = false;
                }
            }

            WaitStatic.WaitClear();
            return result;
        }

        public static bool PrintTransfer(string id_doc, long piece, PrintPrevEnum printMode)
        {
            // Only the TTRANSEN row for this id and piece is read, to learn its type; no row
            // returns false.
            var TRANSFER = Api.Zselect(Globals.RepDataValue,
                "SELECT TOP 1 TYPE, ID_DOCT FROM TTRANSEN" +
                " WHERE ID_DOCT = @ID_DOCT AND PIECE = @PIECE", new MercatorApi.MercatorSqlParam("@ID_DOCT", id_doc, System.Data.SqlDbType.Char), new MercatorApi.MercatorSqlParam("@PIECE", piece));
            if (TRANSFER == null || TRANSFER.Tables[0].Rows.Count == 0)
                return false;

            // Lookups by id and piece print without the V70 preview controls.
            return PrintTransferCore(Convert.ToInt32(TRANSFER.Tables[0].Rows[0][StringTable.StringPool.GetString(9782)]), id_doc, piece, printMode, false);
        }
        public static bool PrintTransfer(RennoRio.Engine.Gescom.Tools.TransferDocDescriptor transferDocDescriptor, PrintPrevEnum printMode)
        {
            return PrintTransferCore(transferDocDescriptor.Type, transferDocDescriptor.Id_doc, transferDocDescriptor.Piece, printMode, false);
        }
        internal static bool PrintTransferFromDescriptor(RennoRio.Engine.Gescom.Tools.TransferDocDescriptor transferDocDescriptor, PrintPrevEnum printMode, bool showPreViewContentV70)
        {
            return PrintTransferCore(transferDocDescriptor.Type, transferDocDescriptor.Id_doc, transferDocDescriptor.Piece, printMode, showPreViewContentV70);
        }

        /// <summary>
        /// This overload turns the V70 preview controls on; the journal argument is not passed to
        /// the core method.
        /// </summary>
        public static bool PrintTransfer(int type, string id_doc, string journal, long piece, PrintPrevEnum printMode)
        {
            return PrintTransferCore(type, id_doc, piece, printMode, true);
        }

        /// <summary>
        /// Impression de transfert et bon de commande fournisseur
        /// </summary>
        /// <param name="type"></param>
        /// <param name="id_doc"></param>
        /// <param name="piece"></param>
        /// <param name="printMode"></param>
        /// <param name="showPreViewContentV70">V70F - Permet de spécifier si on affiche les controles standards de vente comme l'impressions des prix</param>
        /// <returns></returns>
        internal static bool PrintTransferCore(int type, string id_doc, long piece, PrintPrevEnum printMode, bool showPreViewContentV70)
        {
            // The engine is disposed on every path because the returns happen inside the using
            // block.
            using (RennoRio.Engine.Gescom.TransferEngine TransferEngine =
                RennoRio.Engine.Gescom.TransferEngine.OpenDocument(
                    type, id_doc, piece, true,
                    RennoRio.Engine.Gescom.TransferEngine.ContextEnum.PrintPrev))
            {

            // A missing dataset or a document with no detail lines returns false before any output
            // is attempted.
            if (TransferEngine.DataSet == null)
                return false;
            if (TransferEngine.LIGNES_D.Rows.Count == 0)
                return false;

            return TransferEngine.ExecuteOutput(printMode, showPreViewContentV70);
        }
        }

        /// <summary>
        /// Builds the raw text of a POS ticket from the builder and the POS parameters, then sends
        /// it to the configured port and returns that call's result.
        /// </summary>
        public static bool PrintTicket(StringBuilder sbTicket)
        {
            // After Pos.SuperTrim, every occurrence of a pooled marker string is replaced with
            // character 254.
            string tmpTicket = Pos.SuperTrim(sbTicket.ToString()).Replace(StringTable.StringPool.GetString(1828001), Api.Chr(254));

            // '@' markers are passed to Pos.ReplaceInTicket with T_DEBCODE and T_FINCODE only when
            // both are non-empty; '|' markers use the B pair the same way.
            if (Globals.ParamPosMap["T_DEBCODE"] != "")
                if (Globals.ParamPosMap["T_FINCODE"] != "")
                    tmpTicket = Pos.ReplaceInTicket(tmpTicket, '@', Globals.ParamPosMap["T_DEBCODE"], Globals.ParamPosMap["T_FINCODE"]);

            if (Globals.ParamPosMap["T_DEBCODEB"] != "")
                if (Globals.ParamPosMap["T_FINCODEB"] != "")
                    tmpTicket = Pos.ReplaceInTicket(tmpTicket, '|', Globals.ParamPosMap["T_DEBCODEB"], Globals.ParamPosMap["T_FINCODEB"]);

            // ANSI-to-OEM conversion runs only when the parameter exists and equals one pooled
            // value, and it happens before the header strings below are added.
            if (Globals.ParamPosMap.ContainsKey(StringTable.StringPool.GetString(846692)))
                if (Globals.ParamPosMap[StringTable.StringPool.GetString(846692)] == StringTable.StringPool.GetString(1878))
                    tmpTicket = Api.AnsiToOem(tmpTicket);

            string coupeTicket;
            // The cut sequence falls back to a pooled default when its parameter is absent or
            // empty; otherwise the parameter is evaluated by Pos.Evaluate.
            if (!Globals.ParamPosMap.ContainsKey(StringTable.StringPool.GetString(767165)) || Globals.ParamPosMap[StringTable.StringPool.GetString(767165)] == "")
                coupeTicket = StringTable.StringPool.GetString(5503);
            else
                coupeTicket = Pos.Evaluate(Globals.ParamPosMap[StringTable.StringPool.GetString(767165)]);

            // Each optional header is put in front of the text, so when both are set, the one
            // added second ends up first on the ticket.
            if (Globals.ParamPosMap.ContainsKey(StringTable.StringPool.GetString(846711)))
                if (Globals.ParamPosMap[StringTable.StringPool.GetString(846711)] != "")
                    tmpTicket = Pos.Evaluate(Globals.ParamPosMap[StringTable.StringPool.GetString(846711)]) + tmpTicket;

            if (Globals.ParamPosMap.ContainsKey(StringTable.StringPool.GetString(846732)))
                if (Globals.ParamPosMap[StringTable.StringPool.GetString(846732)] != "")
                    tmpTicket = Pos.Evaluate(Globals.ParamPosMap[StringTable.StringPool.GetString(846732)]) + tmpTicket;

            // The cut sequence is appended N times, each time after a separator, with N read
            // through Api.ValSafeInt; when N is below 1 the loop does not run.
            for (int i = 1; i <= Api.ValSafeInt(Globals.ParamPosMap[StringTable.StringPool.GetString(846753)]); i++)
            {
                tmpTicket = tmpTicket + StringTable.StringPool.GetString(5243) + coupeTicket;
            }

            // A separator and the evaluated trailer parameter are always appended, and the
            // optional suffix comes after them.
            tmpTicket = tmpTicket + StringTable.StringPool.GetString(5243) + Pos.Evaluate(Globals.ParamPosMap[StringTable.StringPool.GetString(846774)]);
            if (Globals.ParamPosMap.ContainsKey(StringTable.StringPool.GetString(846795)))
                if (Globals.ParamPosMap[StringTable.StringPool.GetString(846795)] != "")
                    tmpTicket += Pos.Evaluate(Globals.ParamPosMap[StringTable.StringPool.GetString(846795)]);

            // The port name and a second port setting both come from POS parameters, and the
            // result of the send is what PrintTicket returns.
            return Pos.SendToPort(Globals.ParamPosMap[StringTable.StringPool.GetString(846816)], tmpTicket, Globals.ParamPosMap[StringTable.StringPool.GetString(846835)]);
        }
    }
}
