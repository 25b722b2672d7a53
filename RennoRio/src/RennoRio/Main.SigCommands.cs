/*
 * Routes command strings to actions on a SigForm and answers yes/no questions about the form
 * behind the first child window of the main screen. ProcessSigCommand compares the command with
 * pooled strings in a fixed order, and the first match wins. Shared commands go to the form's
 * SigData, while some run only when SigData has a given runtime type. The WonTop methods share one
 * lookup: list the child windows of Globals.ScreenHandle, find the open form whose handle equals
 * the first entry, and test that SigForm. SigNexPrev and FindNextPrevControl find a named control
 * on a named SigForm and hand it next/previous navigation.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Text;
using System.Windows.Forms;
using RennoRio.GridPro;
using System.Reflection;
using Dialogs2;

namespace RennoRio
{
    public partial class Main : MercatorController.IMainRennoRio, IDisposable
    {
        /// <summary>
        /// Runs one command against sigForm, and each command string maps to one action.
        /// </summary>
        internal void ProcessSigCommand(Forms.Sig.SigForm sigForm, string cmd)
        {
            // The form is brought forward before any command runs unless Globals.IsMajuroFlag is
            // set.
            if (!Globals.IsMajuroFlag)
            {
                sigForm.Activate();
            }
        
            if (cmd == StringPool.GetString(772548))
            {
                sigForm.SigData.Browse(sigForm);
            }
            else if (cmd == StringPool.GetString(772561))
            {
                sigForm.SigData.Find(sigForm);
            }
            else if (cmd == StringPool.GetString(772570))
            {
                sigForm.SigData.FilterPrepare(sigForm, Sig.FilterMode.None);
            }
            else if (cmd == StringPool.GetString(772583))
            {
                sigForm.SigData.FilterExpression(sigForm, "");
            }
            else if (cmd == StringPool.GetString(772604))
            {
                sigForm.SigData.FilterClear(sigForm);
            }
            else if (cmd == StringPool.GetString(772627))
            {
                sigForm.SigData.Export(sigForm);
            }
            else if (cmd == StringPool.GetString(772640))
            {
                sigForm.SigData.Import(sigForm);
            }
            else if (cmd == StringPool.GetString(758397))
            {
                sigForm.SigData.Docum(sigForm);
            }
            else if (cmd == StringPool.GetString(772653))
            {
                sigForm.SigData.Labels(sigForm);
            }
            else if (cmd == StringPool.GetString(772662))
            {
                sigForm.SigData.ShowHistoryActions(sigForm);
            }
            else if (cmd == StringPool.GetString(772685))
            {
                // This branch goes through the main instance rather than SigData and passes only
                // the module name, so the action does not get the form itself.
                Globals.MainInstance.ShowActionForGenerate(sigForm.SigData.Module.ToString());
            }
            else if (cmd == StringPool.GetString(772706))
            {
                sigForm.SigData.MatchingAuto(sigForm);
            }
            else if (cmd.StartsWith(StringPool.GetString(772731)))
            {
                // Everything after the first five characters of the command is the condition.
                string sCondi = cmd.Substring(5, cmd.Length - 5);

                // One particular condition value is swapped for a fixed pooled code, and any other
                // condition is used as SigCode unchanged.
                if (sCondi == StringPool.GetString(772742))
                {
                    sigForm.SigCode = StringPool.GetString(772757);
                }
                else
                {
                    sigForm.SigCode = sCondi;
                }

                // If SigCode lacks the pooled ending, a separator, the Sig's Letter1 and that
                // ending are appended. So a code that already ends with it is not suffixed twice.
                if (!sigForm.SigCode.EndsWith(StringPool.GetString(716470)))
                {
                    sigForm.SigCode = sigForm.SigCode + StringPool.GetString(1283) + sigForm.Sig.Letter1 + StringPool.GetString(716470);
                }
                
                // With an alternate letter, the finished code is further wrapped in a pooled
                // prefix and closing text.
                if (sigForm.Sig.isAlternateLetter)
                {
                    sigForm.SigCode = StringPool.GetString(772822) + sigForm.SigCode + StringPool.GetString(16911);
                    return;
                }
            }
            else if (cmd == StringPool.GetString(772853)
                && sigForm.SigData is Sig.SigCli)
            {
                ((Sig.SigCli)(sigForm.SigData)).LoadRecordFromParams(sigForm);
            }
            else if (cmd == StringPool.GetString(772870)
                && sigForm.SigData is Sig.SigCli)
            {
                ((Sig.SigCli)(sigForm.SigData)).RunPostWriteCommand(sigForm);

            }
            else if (cmd == StringPool.GetString(772870)
                && sigForm.SigData is Sig.SigFou)
            {
                ((Sig.SigFou)(sigForm.SigData)).RunPostWriteCommand(sigForm);

            }

            else if (cmd == StringPool.GetString(772889)
                && sigForm.SigData is Sig.SigStock)
            {
                ((Sig.SigStock)(sigForm.SigData)).ChooseAndLoad(sigForm);
            }
            else if (cmd == StringPool.GetString(772906)
                && sigForm.SigData is Sig.SigStock)
            {
                ((Sig.SigStock)(sigForm.SigData)).ResetDeviceAndReload(sigForm);
            }

            else if (cmd == StringPool.GetString(772931)
                && sigForm.SigData is Sig.SigImm)
            {
                ((Sig.SigImm)(sigForm.SigData)).CreateFromPurchases(sigForm);
            }
            else if (cmd == StringPool.GetString(772950)
                && sigForm.SigData is Sig.SigImm)
            {
                ((Sig.SigImm)(sigForm.SigData)).Reevaluate(sigForm);
            }
            else if (cmd == StringPool.GetString(772969)
                && sigForm.SigData is Sig.SigImm)
            {
                ((Sig.SigImm)(sigForm.SigData)).PeriodicBookings(sigForm);
            }
            else if (cmd == StringPool.GetString(773008)
                && sigForm.SigData is Sig.SigImm)
            {
                ((Sig.SigImm)(sigForm.SigData)).CurrentSales(sigForm);
            }
            else if (cmd == StringPool.GetString(773039)
                && sigForm.SigData is Sig.SigImm)
            {
                ((Sig.SigImm)(sigForm.SigData)).CurrentDesaffectation(sigForm);
            }
          
            else if (cmd.StartsWith(StringPool.GetString(773078)))
            {
                //Determine le module 
                string sModTransfer = cmd.Substring(7, cmd.Length - 7);

                // Everything after the first seven characters must be the exact name of a _SigEnum
                // member, because Enum.Parse is case-sensitive here and throws ArgumentException
                // on any other text.
                Forms.Sig.SigForm sigFormCreateNewDoc;
                sigFormCreateNewDoc = sigForm.SigData.RecordTransfer(sigForm,
                    (Sig._SigEnum)Enum.Parse(typeof(Sig._SigEnum), sModTransfer));
            }
            else if (cmd == StringPool.GetString(773093))
            {
                // This is a shared command handled by SigData for any module, with no runtime type
                // check.
                sigForm.SigData.SendToOutlook(sigForm);
            }
            else if (cmd == StringPool.GetString(773112)
                && sigForm.SigData is Sig.SigGen)
            {
                ((Sig.SigGen)(sigForm.SigData)).ChangePlan();
            }
            else if (cmd == StringPool.GetString(773133))
            {
                // This command calls a static procedure with the form instead of going through
                // SigData.
                Forms.Action.ActionProcedures.Procedures.GenerateFidu(sigForm);
            }
            else if (cmd == StringPool.GetString(773164))
            {
                // Builds a filter from a process list stored as an XML resource inside this
                // assembly.
                DataSet dsProcess = new DataSet();
                // The resource is looked up by its manifest name, and the using block disposes the
                // stream once it has been read.
                using (Stream xmlStr = Assembly.GetExecutingAssembly().GetManifestResourceStream(StringPool.GetString(362608)))
                {
                    // A read error is shown to the user with Dialogs.Stop instead of being thrown
                    // to the caller.
                    try
                    {
                        dsProcess.ReadXml(xmlStr);
                    }
                    catch (Exception Ex)
                    {
                        Dialogs.Stop(Ex.Message);
                    }
                }
                if (dsProcess == null)
                {
                    return;
                }

                StringBuilder sConditionDenom = new StringBuilder();
                // Only the first table of the loaded DataSet is read.
                foreach (DataRow row in dsProcess.Tables[0].Rows)
                {
                    // Rows whose module value starts with the pooled prefix are left out. Each
                    // other row adds one formatted piece to the condition.
                    string sModulProcess = row[StringPool.GetString(362669)].ToString();
                    if (!sModulProcess.StartsWith(StringPool.GetString(85648)))
                    {
                        sConditionDenom.AppendFormat(StringPool.GetString(773197), sModulProcess);
                    }
                }
                // The last five characters of the joined text are cut off before it is wrapped and
                // applied as the filter expression. For example, with two matching rows both
                // pieces are joined, and only the tail of the second piece is trimmed.
                sigForm.SigData.FilterExpression(sigForm, StringPool.GetString(140014) + sConditionDenom.ToString().Substring(0, sConditionDenom.Length - 5) + StringPool.GetString(16911));
            }
            else if (cmd == StringPool.GetString(773252)
                && sigForm.SigData is Sig.SigStock)
            {
                ((Sig.SigStock)(sigForm.SigData)).ClearDatabase();
            }
            else if (cmd == StringPool.GetString(773279)
                && sigForm.SigData is Sig.SigStock)
            {
                ((Sig.SigStock)(sigForm.SigData)).PurgeOldStock();
            }
            else if (cmd == StringPool.GetString(773300)
                && sigForm.SigData is Sig.SigStock)
            {
                bool boolOk = ((Sig.SigStock)(sigForm.SigData)).DeleteInactiveItems(sigForm);
            }
        }

        /// <summary>
        /// Public entry point that only forwards to ProcessSigCommand.
        /// </summary>
        public void DoInSigForm(Forms.Sig.SigForm sigForm, string cmd)
        {
          ProcessSigCommand(sigForm,cmd);
        }
        /// <summary>
        /// Returns true when the SigForm in front is in Normal mode, its filter button is hidden
        /// and, if a module is named, it shows that module.
        /// </summary>
        public bool WonTopIsSigFormNormalMode(string sModule)
        {
            // All four WonTop checks first require this module check and answer false when it
            // fails.
            if (!_Divers.IsModuleSelnora(StringPool.GetString(115011)))
            {
                return false;
            }

            Sig._SigEnum enumModule = Sig._SigEnum._none;
            // An empty module name means any module, and the check then skips the module
            // comparison.
            if (sModule != "")
            {
                enumModule = (Sig._SigEnum)Enum.Parse(typeof(Sig._SigEnum), sModule);
            }

            // Only the first child window returned for Globals.ScreenHandle is considered.
            List<MercatorWM.ChildWindowStruct> listChildWindows =
                MercatorWM.WMdll.ListChildWindow(Globals.ScreenHandle);
            if (listChildWindows.Count > 0)
            {
                foreach (Form oneForm in System.Windows.Forms.Application.OpenForms)
                {
                    // Open forms are matched to that window by Handle.
                    if (oneForm.Handle == listChildWindows[0].Hwnd)
                    {
                        if ((oneForm) is Forms.Sig.SigForm)
                        {
                            Forms.Sig.SigForm sigForm = (Forms.Sig.SigForm)(oneForm);
                            if (enumModule == Sig._SigEnum._none)
                            {
                                return (sigForm.FormMode == Forms.Sig.SigClasses.SigFormMode.Normal
                                    && !sigForm.FilterButton.Visible);
                            }
                            else
                            {
                                return (sigForm.Sig.Module == enumModule
                                   && sigForm.FormMode == Forms.Sig.SigClasses.SigFormMode.Normal
                                   && !sigForm.FilterButton.Visible);
                            }
                        }
                        // The matching window is not a SigForm, so the answer is false without
                        // checking further forms.
                        return (false);
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns true only when the form in front is a SigForm in Normal mode, with its filter
        /// button hidden and its valider control enabled.
        /// </summary>
        public bool WonTopIsSigFormImportOk()
        {
          
            if (!_Divers.IsModuleSelnora(StringPool.GetString(115011)))
            {
                return false;
            }

            List<MercatorWM.ChildWindowStruct> listChildWindows =
                MercatorWM.WMdll.ListChildWindow(Globals.ScreenHandle);
            if (listChildWindows.Count > 0)
            {
                foreach (Form oneForm in System.Windows.Forms.Application.OpenForms)
                {
                    if (oneForm.Handle == listChildWindows[0].Hwnd)
                    {
                        if ((oneForm) is Forms.Sig.SigForm)
                        {
                            Forms.Sig.SigForm sigForm = (Forms.Sig.SigForm)(oneForm);

                            return (sigForm.FormMode == Forms.Sig.SigClasses.SigFormMode.Normal
                                && !sigForm.FilterButton.Visible
                                && sigForm.valider.Enabled);
                        }
                        return (false);
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns true when the SigForm in front shows the named module in Normal mode, with the
        /// filter button hidden and a non-empty FilterCriteria.
        /// </summary>
        public bool WonTopIsSigFormFiltered(string sModule)
        {
            if (!_Divers.IsModuleSelnora(StringPool.GetString(115011)))
            {
                return false;
            }

            // Unlike WonTopIsSigFormNormalMode, an empty name gets no special case here and goes
            // straight to Enum.Parse.
            Sig._SigEnum enumModule = (Sig._SigEnum)Enum.Parse(typeof(Sig._SigEnum), sModule);
            List<MercatorWM.ChildWindowStruct> listChildWindows =
                MercatorWM.WMdll.ListChildWindow(Globals.ScreenHandle);
            if (listChildWindows.Count > 0)
            {
                foreach (Form oneForm in System.Windows.Forms.Application.OpenForms)
                {
                    if (oneForm.Handle == listChildWindows[0].Hwnd)
                    {
                        if ((oneForm) is Forms.Sig.SigForm)
                        {
                            Forms.Sig.SigForm sigForm = (Forms.Sig.SigForm)(oneForm);
                            return (sigForm.Sig.Module == enumModule
                                && sigForm.FormMode == Forms.Sig.SigClasses.SigFormMode.Normal
                                && !sigForm.FilterButton.Visible
                                && sigForm.FilterCriteria != "");
                        }
                        return (false);
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// For an IMM SigForm in front, returns true when the form is not in Normal mode or its
        /// filter button is visible. Otherwise the answer comes from a boolean column of the
        /// current DataSourceRow.
        /// </summary>
        public bool WonTopIsImmRealise()
        {
            if (!_Divers.IsModuleSelnora(StringPool.GetString(115011)))
            {
                return false;
            }

            List<MercatorWM.ChildWindowStruct> listChildWindows =
                MercatorWM.WMdll.ListChildWindow(Globals.ScreenHandle);
            if (listChildWindows.Count > 0)
            {
                foreach (Form oneForm in System.Windows.Forms.Application.OpenForms)
                {
                    if (oneForm.Handle == listChildWindows[0].Hwnd)
                    {
                        if ((oneForm) is Forms.Sig.SigForm)
                        {
                            Forms.Sig.SigForm sigForm = (Forms.Sig.SigForm)(oneForm);
                            // For a form that is not IMM, the loop moves on to the next open form,
                            // and when no other form has the same handle the method ends with
                            // false.
                            if (sigForm.Sig.Module != Sig._SigEnum.IMM)
                            {
                                continue;
                            }
                            if (sigForm.FormMode != Forms.Sig.SigClasses.SigFormMode.Normal)
                            {
                                return true;
                            }

                            if (sigForm.FilterButton.Visible)
                            {
                                return true;
                            }
                            // Convert.ToBoolean turns the stored column value into the result, so
                            // a value of true or 1 gives true.
                            return Convert.ToBoolean(sigForm.DataSourceRow[StringPool.GetString(773323)]);
                        }
                        return false;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Converts the direction text to NextPrevDir by member name and delegates to
        /// FindNextPrevControl.
        /// </summary>
        public string SigNexPrev(string uniqueId, string sdir, string keyFields)
        {
            NextPrevDir dir = (NextPrevDir)Enum.Parse(typeof(NextPrevDir), sdir);
            return FindNextPrevControl(uniqueId, dir, keyFields);
        }
        internal string FindNextPrevControl(string uniqueId, GridPro.NextPrevDir dir, string keyFields)
        {
            // The form name and control name are cut from uniqueId between pooled delimiters. If
            // either is empty, there is nothing to look up and the result is an empty string.
            string strFormName = MercatorApi.Api.StrExtract(uniqueId, StringPool.GetString(773342), StringPool.GetString(571275));
            string strCtrlName = MercatorApi.Api.StrExtract(uniqueId, StringPool.GetString(571275), StringPool.GetString(571278)); 
            if (strFormName == "" || strCtrlName == "")
            {
                return "";
            }

            // Forms are searched by Name, so the first open SigForm whose name matches and which
            // holds a provider control answers. A form with that name but without such a control
            // lets the search go on.
            foreach (Form oneForm in System.Windows.Forms.Application.OpenForms)
            {
                if ((oneForm) is Forms.Sig.SigForm)
                {
                    Forms.Sig.SigForm sigForm = (Forms.Sig.SigForm)(oneForm);
                    if (sigForm.Name == strFormName)
                    {
                        if (sigForm.MovableControls.ContainsKey(strCtrlName))
                        {
                            Control ctrl = sigForm.MovableControls[strCtrlName];
                            if (ctrl is INextPrevProvider)
                            {
                               
                                // The key fields are split on '|', so the text A|B gives the array
                                // ["A","B"].
                                string[] sKeyFields = keyFields.Split('|');
                                return ((INextPrevProvider)(ctrl)).NextPrev(dir, sKeyFields);
                            }
                        }
                    }
                }
            }
            // An empty string means no form, control or provider matched.
            return "";
        }

    }
}
