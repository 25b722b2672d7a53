/*
 * Routes string command codes from the host to accounting procedures, banking and Isabel actions,
 * and forms. It also wraps the shared dialog helpers behind the `IMainRennoRio` interface, and
 * opens or drives the reporting form. `RunCommand` is a single if/else chain in which the first
 * matching code wins. The dialog wrappers pass `Globals.StyleName` and `Globals.Langue` along and
 * flatten each answer into a string. That string is empty when the dialog returns null. The
 * reporting entry points marshal work onto `ComInteropSharedThead.Tools.ThreadMainForm` when
 * `Globals.HostedInVfpFlag` is set, and otherwise run on the calling thread.
 */
using System;
using System.Data;
using System.Management;
using System.Windows.Forms;
using System.ComponentModel.Design;
using RennoRio.Interfaces;
using RennoRio.Forms.Accounting;
using RennoRio.Forms.Booking;
using RennoRio._Dialogs;
using RennoRio.Forms.Accounting.AccountingProcedures;
using MercatorApi;
using RennoRio.Sig;
using Dialogs2;

namespace RennoRio
{
    public partial class Main : MercatorController.IMainRennoRio, IDisposable
    {

        /// <summary>
        /// Entry point for callers that never defer. It forwards with `no_reminder` false, so the
        /// deferred-command path can still schedule a timer.
        /// </summary>
        private void RunCommand(string par)
        {
            RunCommand(par, false);
        }
        /// <summary>
        /// Codes are checked in order and only the first match runs. Most branches compare the
        /// whole code, but several use `StartsWith`, so a prefix branch placed higher can take
        /// codes meant for a later branch. Unknown codes fall through every test and do nothing.
        /// </summary>
        private void RunCommand(string par, bool no_reminder )
        {
            if (par == "20100") // Matching du journal de la banque
                Forms.Booking.BookingMatchingForm.ShowStatic(0, "", null, 0L);
            else if (par == "20310") // Procedure d'affectation du R¿sultat
                Forms.Accounting.AccountingProcedures.Procedures.Affectation();
            else if (par == "20400")
                Forms.Accounting.AccountingProcedures.Procedures.ClotDef();
            else if (par == "20500")
                Forms.Accounting.AccountingProcedures.Procedures.ClotProv();
            else if (par == "20600") // Bilan interne
                Forms.Accounting.AccountingProcedures.Procedures.BilanInterne();
            else if (par == "20700") // Bilan l¿gal
                Forms.Accounting.AccountingProcedures.Procedures.BilanLegal();
            else if (par == "20800") // Bilan tablex
                Forms.Accounting.AccountingProcedures.Procedures.BilanTablex();
            else if (par == "20900") // Export Fiduciaire
                Forms.Accounting.AccountingProcedures.Procedures.BilanExportFirst();
            else if (par == "21000") // Export Accon
                Forms.Accounting.AccountingProcedures.Procedures.BilanExportAccon(false);
            else if (par == "21010") // Export Accon Avec Equilibre
                Forms.Accounting.AccountingProcedures.Procedures.BilanExportAccon(true);
            else if (par == "21100") // Export Sofisk
                Forms.Accounting.AccountingProcedures.Procedures.BilanExportSofisk();
            else if (par == "21300") // Export Fr fec
                Forms.Accounting.AccountingProcedures.Procedures.ExportFrFec();
            else if (par == "21400") // Export Lu faia
                Forms.Accounting.AccountingProcedures.Procedures.ExportLuFaia();
            else if (par == "10100") // Journaux d'imputations
                Forms.Accounting.AccountingJournauxImputationsForm.ShowStatic();
            else if (par == "10200") // Journaux d'imputations centralisees
                Forms.Accounting.AccountingJournauxCentralForm.ShowStatic();
            else if (par == "10210") // Journaux d'imputations centralisees2
                Forms.Accounting.AccountingJournauxCentral2Form.ShowStatic();
            else if (par.StartsWith(Api.C_T_020300)) // Declaration tva
            {
                // `StrExtract` is called three times: with the `C_T_020300` prefix and a pipe as
                // markers, with two pipes, and with two square brackets. The three strings are
                // handed to the VAT form unchanged.
                string d = MercatorApi.Api.StrExtract(par, Api.C_T_020300, "|");
                string dd = MercatorApi.Api.StrExtract(par, "|", "|");
                string mm = MercatorApi.Api.StrExtract(par, "]", "]");
                Forms.Accounting.AccoutingTvaDeclForm.ShowStatic(d, dd, mm);
            }
            else if (par.StartsWith(Api.C_T_020350)) // Declaration tva intracomm
            {
                // The start marker here is `C_T_020300`, not the `C_T_020350` prefix tested above.
                // The end marker is again a pipe, and `mm` comes from square brackets as in the
                // branch before.
                string d = MercatorApi.Api.StrExtract(par, Api.C_T_020300, "|");
                string mm = MercatorApi.Api.StrExtract(par, "]", "]");
                Forms.Accounting.AccoutingIntracommForm.ShowStatic(d, mm);
            }
            else if (par == "20320") // Listing tva
                Forms.Accounting.AccoutingListingForm.ShowStatic();
            else if (par == "20330") // Déclaration DTALU
                Forms.Accounting.AccountingDtaluForm.ShowStatic();
            else if (par == "2000") // Generer les ABO
                Forms.Accounting.AccountingProcedures.Procedures.GenerateRecurringBookings();
            else if (par.StartsWith(Api.C_T_020610)) // Declaration tva multi
            {
                string d = MercatorApi.Api.StrExtract(par, Api.C_T_020300, "|");
                // Using `d` plus a pipe as the start marker makes `dd` the field that directly
                // follows the `d` value.
                string dd = MercatorApi.Api.StrExtract(par, d + "|", "|");
                Forms.Accounting.AccountingTvaMultiForm.ShowStatic(d, dd);
            }
            else if (par.StartsWith(Api.C_T_020640) )
            {
                // The form gets true only when the command string ends with the character '1'. Any
                // other final character gives false.
                Forms.Accounting.AccountingBankVirementForm.ShowStatic((par.EndsWith("1")));
            }
            else if (par == "20650") // virements de paye
                Forms.Accounting.AccountingBankPayForm.ShowStatic();
            else if (par == "20660")
                Forms.Accounting.AccountingBankCodaForm.ShowStatic();
            else if (par == "20670")
                Forms.Accounting.AccountingBankDomForm.ShowStatic();

            else if (par.StartsWith(Api.C_T_020680))
                Forms.Accounting.AccountingBankDomicilForm.ShowStatic((par.EndsWith("1"))); // domiciliations
            else if (par == "20900") // Liste des soldes Tiers 
            {
                if (Globals.IsMajuroFlag == false && !no_reminder)
                {
                    // The command is not run now. A one-shot timer keeps `par` in its Tag, and
                    // `OnRunCommandTimer` later runs it again with `no_reminder` set to true.
                    new _BaseClasses.TimerOneShot(new EventHandler(OnRunCommandTimer), par);
                }
                else
                    Forms.Accounting.AccountingProcedures.Procedures.SoldesCli();
            }
            else if (par.StartsWith("4001")) // Rappels
                Forms.Accounting.AccountingRemindersForm.ShowStatic();
            else if (par.StartsWith("5001")) // budget
                Forms.Accounting.AccountingBudgetForm.ShowStatic();
            else if (par.StartsWith("4002"))
                Forms.Accounting.AccountingProcedures.Procedures.BudgetTransf();

            else if (par == "20700") // postage dans la compta
            {
                if (Globals.MercatorComptaAvailable)
                {
                    Forms.Accounting.AccountingProcedures.Procedures.PostIntoAccounting();
                }
                else
                {
                    if (Globals.IsMajuroFlag)
                    {
                        Dialogs.Stop(_Divers.Iif_langue(Globals.Langue,
                            "Aucune licence compta disponible pour ce poste",
                                "No compta license found for this terminal",
                                    "Geen compta license voor deze terminal"));
                    }
                }
            }

                // Role Isabel
            else if (par == "200010")
            {
                // Each Isabel code from 200010 to 200090 maps to one static call on `IsaGo`. No
                // result is checked here.
                Forms.Accounting.AccountingIsaGo.IsaGo.BeginSession();
            }
            else if (par == "200020")
            {
                Forms.Accounting.AccountingIsaGo.IsaGo.EndSession(false);
            }
            else if (par == "200030")
            {
                Forms.Accounting.AccountingIsaGo.IsaGo.Upload();
            }
            else if (par == "200040")
            {
                Forms.Accounting.AccountingIsaGo.IsaGo.Download();
            }
            else if (par == "200050")
            {
                DataTable dt = Forms.Accounting.AccountingIsaGo.IsaGo.GetAccounts(true);
            }
            else if (par == "200060")
            {
                Forms.Accounting.AccountingIsaGo.IsaGo.GetContractInfo(true);
            }
            else if (par == "200070")
            {
                Forms.Accounting.AccountingIsaGo.IsaGo.ShowPki();
            }
            else if (par == "200080")
            {
                // Opens the fixed Isabel terminal address through `Api.WebNavigate`.
                Api.WebNavigate("https://mercator_isaGoTerminal_url");
            }
            else if (par == "200090")
            {
                Forms.Accounting.AccountingIsaGo.IsaGo.ShowMovements();
            }
            else if (par == "200100")
            {
                // Only a topmost form that implements `IExchangeEmit` receives the call. Any other
                // form, including null, leaves the command without effect.
                Form f = WonTopForm();
                if (f is IExchangeEmit)
                {
                    ((IExchangeEmit)f).ExchangeEmit();
                }
            }
            else if (par == "20350")
            {
                Forms.Accounting.AccountingProcedures.Procedures.Regularisations();
            }
            else if (par == "20360")
            {
                Forms.Accounting.AccountingProcedures.Procedures.Reevaluations();
            }
            else if (par == "16000")
            {
                // Code 16000 shows the modal dialog only when `Globals.MainResourcesFlag` is set.
                // Code 16010 below shows it every time. The using block disposes the dialog once
                // it closes.
                if (Globals.MainResourcesFlag)
                {
                    using (ModalDialogForm f = new ModalDialogForm())
                    {
                        DialogResult dr = f.ShowDialog(Globals.ScreenWindow);
                    }
                }
            }
            else if (par == "16010")
            {
                using (ModalDialogForm f = new ModalDialogForm())
                {
                    DialogResult dr = f.ShowDialog(Globals.ScreenWindow);
                }
            }

        }
        /// <summary>
        /// Timer callback for deferred commands. It reads the code back from the timer's Tag and
        /// passes `no_reminder` true, so the command runs directly instead of scheduling another
        /// timer.
        /// </summary>
        private void OnRunCommandTimer(object sender, EventArgs e)
        {
            _BaseClasses.TimerOneShot ts = (_BaseClasses.TimerOneShot)sender;
            RunCommand(ts.Tag.ToString(), true);
        }




        /// <summary>
        /// Reports the `IsaGo` installation flag without any extra checks.
        /// </summary>
        public bool IsIsabelInstalled()
        {
            return Forms.Accounting.AccountingIsaGo.IsaGo.IsIsabelInstalled;
        }
        /// <summary>
        /// These dialog wrappers add the current style name and, except for `DialogStop`, the
        /// current language. They return the helper's answer unchanged.
        /// </summary>
        public void DialogStop(string Message)
        {
            Dialogs.Stop(Message, Globals.StyleName);
        }
        public bool DialogAnswerOkCancel(string Message)
        {
            return Dialogs.AnswerOkCancel(Message, Globals.StyleName, Globals.Langue);
        }
        public bool DialogAnswerYesNo(string Message)
        {
            return Dialogs.AnswerYesNo(Message, Globals.StyleName, Globals.Langue);
        }
        public string DialogAskList(string Message, string ParDefaut)
        {
            return Dialogs.AskList(Message, Globals.StyleName, Globals.Langue, ParDefaut);
        }
        /// <summary>
        /// Maps the host's arguments onto picker properties: `compl_sql` to `SourceName`, `module`
        /// to `EndLine`, `direction` to `StartColumn`, `type1` to `EndColumn` and `prod` to
        /// `IsFlagged`. `types` and `type2` go to the constructor.
        /// </summary>
        public string AskTran(string types, string compl_sql, int module, int direction, int type1, int type2, bool prod)
        {

            DataTable dt = Globals.TunnelInstance.DataTableFromXml(Api.C_XML_DB_USERS);
            using (ItemPickerDialog f = new ItemPickerDialog(types, type2))
            {
                f.SourceName = compl_sql;
                f.EndLine = module;
                f.StartColumn = direction;
                f.EndColumn = type1;
                f.IsFlagged = prod;
                string ret = "";
                System.Windows.Forms.DialogResult dr = f.ShowDialog(Globals.ScreenWindow);
                // `SelectedValue` is read whatever the `DialogResult` was, so a cancelled picker
                // returns whatever the picker holds at that point.
                ret = f.SelectedValue;
                f.Dispose();
                return ret;
            }
        }
        public string DialogAskDate(string Message, DateTime date)
        {
            // A null array means no date was chosen, and it becomes the empty string. Otherwise
            // only the first entry is formatted.
            DateTime[] dates = Dialogs.AskDate(Message, date);
            if (dates == null)
                return "";
            // Day and month are not zero-padded. Day 5 of month 3 gives "5/3/" followed by the
            // four-digit year.
            return string.Format("{0}/{1}/{2}", dates[0].Day, dates[0].Month, dates[0].Year);

        }
        public string DialogAskDates(string Message, DateTime date1, DateTime date2)
        {
            DateTime[] dates = Dialogs.AskDates(Message, date1, date2);
            if (dates == null)
                return "";
            // Both dates are formatted day/month/year without padding and joined by an underscore.
            // The dialog must return at least two entries when it does not return null.
            string ret = string.Format("{0}/{1}/{2}_{3}/{4}/{5}", dates[0].Day, dates[0].Month,
                dates[0].Year, dates[1].Day, dates[1].Month, dates[1].Year);
            return ret;
        }
        public string DialogAskUser(string Message, bool withAll)
        {
            // Returns the chosen user's `Lib`, or the empty string when the dialog returns null.
            DialogAskComboRet luser = Dialogs.AskUser(Message, withAll);
            if (luser == null)
                return "";
            return luser.Lib;
        }
        public string DialogAskUsers(string Message, bool withAll)
        {
            DialogAskComboRet[] lus = Dialogs.AskUsers(Message, withAll);
            if (lus == null)
                return "";
            // The result starts with "D" and each of the two labels is followed by a pipe. Labels
            // "A" and "B" give "DA|B|".
            string ret = "D";
            ret += lus[0].Lib + "|";
            ret += lus[1].Lib + "|";
            return ret;
        }
        public string DialogAskDepot(string Message, bool return_id, string defaultId, bool withAll)
        {
            DialogAskComboRet depot = Dialogs.AskDepot(Message, defaultId, withAll);
            if (depot == null)
                return "";
            // `return_id` selects the depot's `Id`, otherwise its `Lib`. A null answer gives the
            // empty string first.
            if (return_id)
                return depot.Id;
            return depot.Lib;
        }
        public string DialogAskDepots(string Message, bool return_id, string defaultId1, string defaultId2, bool withAll)
        {
            DialogAskComboRet[] deps = Dialogs.AskDepots(Message, defaultId1, defaultId2, withAll);
            if (deps == null)
                return "";
            if (return_id)
            {
                // The same "D" plus two pipe-terminated fields as `DialogAskUsers`. Ids "01" and
                // "02" give "D01|02|".
                string ret = "D";
                ret += deps[0].Id + "|";
                ret += deps[1].Id + "|";
                return ret;
            }
            else
            {
                string ret = "D";
                ret += deps[0].Lib + "|";
                ret += deps[1].Lib + "|";
                return ret;
            }
        }

    
        /// <summary>
        /// The `formOpening` flag makes a nested or repeated call return at once while a reporting
        /// form is being opened.
        /// </summary>
        public void ShowReportingForm(string sModule)
        {
            if (formOpening)
                return;
            Cursor.Current = Cursors.WaitCursor;
            formOpening = true;
            try
            {
                if (Globals.HostedInVfpFlag)
                {
                    ModuleActionHandler emi = new ModuleActionHandler(OpenReportingForm);
                    // Invoke is synchronous, so `OpenReportingForm` has finished on the hosting UI
                    // thread before the finally block clears the flag.
                    object res = ComInteropSharedThead.Tools.ThreadMainForm.Invoke(emi,
                        new object[] { sModule });
                }
                else
                    OpenReportingForm(sModule);
            }
            finally
            {
                // The cursor and the guard are reset after the open finishes, also when
                // OpenReportingForm throws.
                Cursor.Current = Cursors.Default;
                formOpening = false;
            }
        }

        /// <summary>
        /// An empty module name means `_none`. Any other value must be an exact `_SigEnum` member
        /// name, because `Enum.Parse` throws on an unknown name.
        /// </summary>
        private void OpenReportingForm(string sModule2)
        {
            _SigEnum module = _SigEnum._none;
            if (sModule2 != "")
                module = (_SigEnum)Enum.Parse(typeof(_SigEnum), sModule2);

            // regarder si déjà ouvert
            if (module == _SigEnum._none)
            {
                // With no module, the first open reporting form of any module is activated and no
                // new form is created.
                foreach (Form f in System.Windows.Forms.Application.OpenForms)
                    if (f is RennoRio.Forms.Reporting.ReportingForm)
                    {
                        f.Activate();
                        return;
                    }
            }
            else
            {
                foreach (Form f2 in System.Windows.Forms.Application.OpenForms)
                {
                    if (f2 is RennoRio.Forms.Reporting.ReportingForm)
                    {
                        RennoRio.Forms.Reporting.ReportingForm f = (RennoRio.Forms.Reporting.ReportingForm)f2;
                        // For a named module, an open form counts as a match if its `SigModule`
                        // equals the request or is `_none`. A general form therefore absorbs
                        // module-specific requests.
                        if (f.SigModule == _SigEnum._none || f.SigModule == module)
                        {
                            f2.Activate();
                            return;
                        }
                    }
                }
            }
            {
                // Reached only when no open form matched. The new form is shown modeless with
                // `Globals.iw` as owner.
                RennoRio.Forms.Reporting.ReportingForm f =
                    new RennoRio.Forms.Reporting.ReportingForm(module);
                f.Show(Globals.iw);
            }
        }
        /// <summary>
        /// Every path ends in `ApplyReportingAction`, which receives the target form or null.
        /// </summary>
        public void ReportingDo(string cmd, string param)
        {
            // For "refresh", the action is posted only when the topmost form is a reporting form,
            // and that form is passed as the target. With any other top form the refresh does
            // nothing.
            if (cmd == "refresh")
            {
                Form f = _Divers.GetTopForm();
                Form fRep = null;
                if (f is RennoRio.Forms.Reporting.ReportingForm)
                {
                    fRep = (RennoRio.Forms.Reporting.ReportingForm)f;
                    // `BeginInvoke` queues the call on the form's thread and returns at once, so
                    // the refresh runs after `ReportingDo` has returned.
                    IAsyncResult res = fRep.BeginInvoke(new ReportingCommandDelegate(ApplyReportingAction), new object[3] { fRep, cmd, param });
                }
            }
            else if (Globals.HostedInVfpFlag)
            {
                Form f = ComInteropSharedThead.Tools.ThreadMainForm;
                ReportingCommandDelegate c = new ReportingCommandDelegate(ApplyReportingAction);
                // Other commands are queued asynchronously on the shared COM thread's main form
                // with a null target form, so they run later on that thread.
                IAsyncResult res = f.BeginInvoke(c, new object[3] { null, cmd, param });
            }
            else
                ApplyReportingAction(null, cmd, param);
        }
    }
}
