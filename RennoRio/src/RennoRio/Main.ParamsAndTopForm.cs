/*
 * Keeps the process-wide parameter dictionaries in Globals (ParamsMap, ParamPosMap,
 * ParamIdentifMap) up to date and answers questions about the topmost application form.
 * ReadParamPos and RefreshParams rebuild their dictionaries from tables read through
 * Globals.TunnelInstance or from a received XML packet. UpdateParams and UpdateParamPos are the
 * write paths that upper-case and trim keys and trim values. The window helpers close, dispose or
 * minimise open BaseForm and BaseForm2007 windows. The WonTop family resolves the current form
 * through FindTopForm, whose search depends on IsMajuroFlag and HostedInVfpFlag, and then tests
 * that form against menu interfaces.
 */
using MercatorApi;
using MercatorController;
using RennoRio.Delegates;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Windows.Forms;
using System.Collections.Generic;
using MercatorTunnel;
using MercatorWM;
using RennoRio.Forms.Billing;
using RennoRio.Forms.Action;
using RennoRio.Interfaces;
using RennoRio.ComInteropSharedThead;
using RennoRio._BaseClasses;
using RennoRio.Forms.Billing.BillingClasses;
using RennoRio.Forms.Action.ActionClasses;

namespace RennoRio
{
    public partial class Main : IMainRennoRio, IDisposable
    {
        /// <summary>
        /// Replaces Globals.ParamPosMap with a new SmartDictionary and fills it row by row through
        /// UpdateParamPos, so a later row with the same upper-cased key overwrites an earlier one.
        /// The map must exist before the loop because UpdateParamPos does nothing while ParamPosMap
        /// is null.
        /// </summary>
        public void ReadParamPos()
        {
            // A VersionNumber of 0 passes this guard, so only a version from 1 to 739 skips the
            // work; for example 700 returns here, while 0 and 740 continue. RefreshParams uses the
            // same guard.
            if (Globals.VersionNumber < 740 && Globals.VersionNumber > 0)
                return;
            DataTable parampos = Globals.TunnelInstance.DataTableFromXml(StringTable.StringPool.GetString(786764));
            Globals.ParamPosMap = new SmartDictionary<string, string>(StringTable.StringPool.GetString(806711));
            foreach (DataRow dr in parampos.Rows)
                UpdateParamPos(dr[StringTable.StringPool.GetString(9782)].ToString(), dr[StringTable.StringPool.GetString(1450)].ToString());
        }

        /// <summary>
        /// An empty string rebuilds ParamIdentifMap from the local base and writes it back through
        /// Api.SqlExec. Any other string, including null since null is not equal to "", is parsed
        /// as an XML packet.
        /// </summary>
        internal void RefreshParams(string sXmlPreferencesOrg)
        {
            if (Globals.VersionNumber < 740 && Globals.VersionNumber > 0)
                return;

            if (sXmlPreferencesOrg == "")
            {
                // On interroge la base locale
                StringBuilder cmd = new StringBuilder();
                // The first command line depends on one ParamsMap entry. The same entry comparison
                // reappears in the XML branch to decide whether extra columns are added.
                if (Globals.ParamsMap[StringTable.StringPool.GetString(249840)] == StringTable.StringPool.GetString(361300))
                    cmd.AppendLine(StringTable.StringPool.GetString(806728));
                else
                    cmd.AppendLine(StringTable.StringPool.GetString(807570));

                cmd.AppendLine(StringTable.StringPool.GetString(808228));
                cmd.AppendLine(StringTable.StringPool.GetString(808253));
                // The assembled multi-line command runs before the table is read back, and the
                // follow-up command runs only after the read, so this order must be kept.
                Globals.TunnelInstance.DoCmd(cmd.ToString(), true);
                DataTable parampos = Globals.TunnelInstance.DataTableFromXml(StringTable.StringPool.GetString(808290));
                Globals.TunnelInstance.DoCmd(StringTable.StringPool.GetString(808313), true);

                // Keys are the column names upper-cased and values come from row 0, trimmed. An
                // empty result table makes Rows[0] throw IndexOutOfRangeException.
                Globals.ParamIdentifMap = new SmartDictionary<string, string>(StringTable.StringPool.GetString(808354));
                foreach (DataColumn col in parampos.Columns)
                {
                    string key = col.ColumnName.ToUpper();
                    string value = parampos.Rows[0][col].ToString().Trim();
                    Globals.ParamIdentifMap.Add(key, value);
                }

                string sql = StringTable.StringPool.GetString(808379);
                // The parampos variable is reused: the new map is turned back into a DataTable,
                // serialised to XML and passed as the single parameter of the SQL text run against
                // Globals.RepDataValue.
                parampos = Api.DataTableFromDico(Globals.ParamIdentifMap, StringTable.StringPool.GetString(808643));
                using (SqlCommand sqlCmd = new SqlCommand(sql))
                {
                    sqlCmd.Parameters.Add(new SqlParameter(StringTable.StringPool.GetString(1844), Api.DataTableToXmlString(parampos)));
                    Api.SqlExec(Globals.RepDataValue, sqlCmd);
                }
                // Returning here stops the XML branch below from replacing the map that was just
                // built.
                return;
            }

            // Sinon on met à jour par le paquet xml message reçu
            Globals.ParamIdentifMap = new SmartDictionary<string, string>(StringTable.StringPool.GetString(808354));
            // When Api.DataSetFromXmlString gives null, the else branch seeds the map with empty
            // entries taken from a comma-separated list.
            DataSet ds = Api.DataSetFromXmlString(sXmlPreferencesOrg);
            if (ds != null)
            {
                DataTable dt = ds.Tables[0];
                Api.DataTableToDico(dt, Globals.ParamIdentifMap);
                // A missing column is added with empty text on row 0, so later reads of that
                // column on this table find a value instead of a missing column.
                if (!dt.Columns.Contains(StringTable.StringPool.GetString(808658)))
                {
                    dt.Columns.Add(StringTable.StringPool.GetString(808658), typeof(string));
                    dt.Rows[0][StringTable.StringPool.GetString(808658)] = "";
                }
                // The next two columns are added only under the same ParamsMap comparison used to
                // choose the local-base command.
                if (Globals.ParamsMap[StringTable.StringPool.GetString(249840)] == StringTable.StringPool.GetString(361300))
                {
                    if (!dt.Columns.Contains(StringTable.StringPool.GetString(767121)))
                    {
                        dt.Columns.Add(StringTable.StringPool.GetString(767121), typeof(string));
                        dt.Rows[0][StringTable.StringPool.GetString(767121)] = "";
                    }
                }
                if (Globals.ParamsMap[StringTable.StringPool.GetString(249840)] == StringTable.StringPool.GetString(361300))
                {
                    if (!dt.Columns.Contains(StringTable.StringPool.GetString(808675)))
                    {
                        dt.Columns.Add(StringTable.StringPool.GetString(808675), typeof(string));
                        dt.Rows[0][StringTable.StringPool.GetString(808675)] = "";
                    }
                }
            }
            else
            {
                // Names are tested with their original case but stored upper-cased with empty
                // values. When the ParamsMap comparison inside the loop matches, no name is added
                // at all.
                string[] names = StringTable.StringPool.GetString(808696).Split(new char[] { ',' });
                foreach (string name in names)
                {
                    if (Globals.ParamsMap[StringTable.StringPool.GetString(249840)] != StringTable.StringPool.GetString(361300))
                    {
                        if (name.StartsWith(StringTable.StringPool.GetString(809188))
                            || name.StartsWith(StringTable.StringPool.GetString(809207))
                            || name == StringTable.StringPool.GetString(809224))
                            Globals.ParamIdentifMap.Add(name.ToUpper(), "");
                    }
                }
            }
        }

        /// <summary>
        /// Returns silently while ParamsMap is null. Otherwise it normalises the pair, rewrites two
        /// specific values for one key, inserts or overwrites the entry, and then applies the side
        /// effects tied to two other keys.
        /// </summary>
        public void UpdateParams(string Key, string Value)
        {
            if (Globals.ParamsMap == null)
                return;
            Key = Key.ToUpper().Trim();
            Value = Value.Trim();
            if (Key == StringTable.StringPool.GetString(809245))
            {
                // The replacement happens before the value is stored, so ParamsMap holds the
                // rewritten value and never the value that was passed in.
                if (Value == StringTable.StringPool.GetString(1878))
                    Value = StringTable.StringPool.GetString(809266);
                else if (Value == StringTable.StringPool.GetString(10951))
                    Value = StringTable.StringPool.GetString(4747);
            }
            if (Globals.ParamsMap.ContainsKey(Key))
                Globals.ParamsMap[Key] = Value;
            else
                Globals.ParamsMap.Add(Key, Value);
            if (Key == StringTable.StringPool.GetString(809271))
            {
                // int.Parse throws FormatException on non-numeric text after ParamsMap has already
                // been updated. In that case the map holds the text while both timeouts keep their
                // previous value.
                Globals.SqlTimeoutSeconds = int.Parse(Value);
                Api.TimeOutSqlCommands = Globals.SqlTimeoutSeconds;
            }
            if (Key == StringTable.StringPool.GetString(809292))
            {
                // Itx is set first, so a version below 850, a false module check, or any value
                // other than the two recognised ones all leave IstatFormatValue at Itx.
                Globals.IstatFormatValue = IstatFormatEnum.Itx;
                if (Globals.VersionNumber >= 850)
                {
                    if (_Divers.IsModuleSelnora(StringTable.StringPool.GetString(32914)))
                    {
                        if (Value == StringTable.StringPool.GetString(809313))
                        {
                            Globals.IstatFormatValue = IstatFormatEnum.XmlStandard;
                        }
                        else if (Value == StringTable.StringPool.GetString(809338))
                        {
                            Globals.IstatFormatValue = IstatFormatEnum.XmlExtended;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The mask is converted through Api.ConvertMask and then passes through the same
        /// normalisation and side effects as UpdateParams.
        /// </summary>
        public void UpdateParamsMask(string Key, string Value)
        {
            UpdateParams(Key, Api.ConvertMask(Value));
        }

        /// <summary>
        /// Performs the same trim-and-overwrite as UpdateParams but has no special keys. It is a
        /// no-op until ReadParamPos has created ParamPosMap.
        /// </summary>
        public void UpdateParamPos(string Key, string Value)
        {
            if (Globals.ParamPosMap == null)
                return;
            Key = Key.ToUpper().Trim();
            Value = Value.Trim();
            if (Globals.ParamPosMap.ContainsKey(Key))
                Globals.ParamPosMap[Key] = Value;
            else
                Globals.ParamPosMap.Add(Key, Value);
        }

        /// <summary>
        /// Forwards directly to _Divers.IsModuleSelnora.
        /// </summary>
        public bool IsModuleDotNet(string module)
        {
            return _Divers.IsModuleSelnora(module);
        }

        /// <summary>
        /// Collects forms first and closes them in a second loop, because closing a form inside the
        /// loop over Application.OpenForms would change the collection being enumerated.
        /// </summary>
        public void Ferme()
        {
            List<Form> FormToClose = new List<Form>();
            foreach (Form x in Application.OpenForms)
            {
                // A BaseForm flagged DoNotCloseInFerme falls through to the BaseForm2007 test
                // instead of being skipped outright.
                if (x is BaseForm)
                {
                    if (!((BaseForm)x).DoNotCloseInFerme)
                    {
                        FormToClose.Add(x);
                        continue;
                    }
                }
                if (x is BaseForm2007)
                    if (!((BaseForm2007)x).DoNotCloseInFerme)
                        FormToClose.Add(x);
            }
            foreach (Form x in FormToClose)
            {
                // Closing is handed to Tools.Instance.CloseForm only when Tools.Instance exists
                // and the caller is not on Tools.ThreadMainForm's thread. Otherwise the form is
                // closed directly.
                if (Tools.Instance != null)
                {
                    if (Tools.ThreadMainForm.InvokeRequired)
                    {
                        Tools.Instance.CloseForm(x);
                        continue;
                    }
                }
                x.Close();
            }
        }

        /// <summary>
        /// Unlike Ferme, it ignores DoNotCloseInFerme and disposes every BaseForm and BaseForm2007.
        /// Whenever Tools.Instance exists it uses DisposeForm, whatever thread the caller is on.
        /// </summary>
        public void FermeAll()
        {
            List<Form> FormToClose = new List<Form>();
            foreach (Form x in Application.OpenForms)
            {
                if (x is BaseForm || x is BaseForm2007)
                    FormToClose.Add(x);
            }
            foreach (Form x in FormToClose)
            {
                if (Tools.Instance != null)
                {
                    Tools.Instance.DisposeForm(x);
                }
                else
                {
                    x.Close();
                    x.Dispose();
                }
            }
        }

        public void MinimizeForms()
        {
            // With HostedInVfpFlag set, Control.Invoke runs DoMinimizeForms synchronously on
            // Tools.ThreadMainForm's thread. Otherwise it runs on the caller's thread.
            if (Globals.HostedInVfpFlag)
            {
                GenericDelegateVoidNoParam fMinimizeForms = new GenericDelegateVoidNoParam(DoMinimizeForms);
                Tools.ThreadMainForm.Invoke(fMinimizeForms);
            }
            else
                DoMinimizeForms();
        }

        public void DoMinimizeForms()
        {
            foreach (Form x in Application.OpenForms)
            {
                // Forms without a minimise box, forms that are already minimised, and modal forms
                // are left alone.
                if (x.MinimizeBox == false)
                    continue;
                if (x.WindowState == FormWindowState.Minimized)
                    continue;
                if (x.Modal == true)
                    continue;
                if (x is BaseForm || x is BaseForm2007)
                    x.WindowState = FormWindowState.Minimized;
            }
        }

        /// <summary>
        /// Returns prefUserName for a BaseForm or prefUserFormName for a BaseForm2007, falling back
        /// to Name only when that value is null. Returns "" when there is no top form or it is of
        /// another type.
        /// </summary>
        public string WonTop()
        {
            Form form = WonTopForm();
            if (form != null)
                if (form is BaseForm)
                {
                    BaseForm f = (BaseForm)form;
                    if (f.prefUserName != null)
                        return f.prefUserName;
                    else
                        return f.Name;
                }
            if (form != null)
                if (form is BaseForm2007)
                {
                    BaseForm2007 f = (BaseForm2007)form;
                    if (f.prefUserFormName != null)
                        return f.prefUserFormName;
                    else
                        return f.Name;
                }
            return "";
        }

        /// <summary>
        /// When the top form is a BillingForm with an actionForm, that actionForm is returned
        /// instead, so every WonTop query tests the action form rather than the billing form.
        /// </summary>
        public Form WonTopForm()
        {
            Form form = FindTopForm();
            if (form != null)
            {
                if (form is BillingForm)
                {
                    BillingForm bf = (BillingForm)form;
                    if (bf.actionForm != null)
                        return bf.actionForm;
                }
            }
            return form;
        }

        internal Form FindTopForm()
        {
            // With neither flag set, the form whose Handle equals LastActivatedHandleValue is
            // returned. A zero handle means no form.
            if ((!Globals.IsMajuroFlag) && (!Globals.HostedInVfpFlag))
            {
                if (Globals.LastActivatedHandleValue == IntPtr.Zero)
                {
                    return null;
                }
                foreach (Form form in Application.OpenForms)
                {
                    if ((form is BaseForm) || (form is BaseForm2007))
                    {
                        if (form.Handle == Globals.LastActivatedHandleValue)
                        {
                            return form;
                        }
                    }
                }
                return null;
            }
            // Reached only when HostedInVfpFlag is set and IsMajuroFlag is not. Only the first
            // child window of Globals.ScreenHandle is compared; for example, if the list holds A
            // then B and only B is an open form, the result is null.
            if (!Globals.IsMajuroFlag)
            {
                List<ChildWindowStruct> sons = WMdll.ListChildWindow(Globals.ScreenHandle);
                if (sons.Count <= 0)
                {
                    return null;
                }
                foreach (Form form2 in Application.OpenForms)
                {
                    if ((form2 is BaseForm) || (form2 is BaseForm2007))
                    {
                        if (form2.Handle == sons[0].Hwnd)
                        {
                            return form2;
                        }
                    }
                }
                return null;
            }
            // Reached whenever IsMajuroFlag is set. The search is limited to the forms owned by
            // StarterMainFormInstance.
            if (Globals.LastActivatedHandleValue == IntPtr.Zero)
            {
                return null;
            }
            foreach (Form form3 in Globals.StarterMainFormInstance.OwnedForms)
            {
                if ((form3 is BaseForm) || (form3 is BaseForm2007))
                {
                    if (form3.Handle == Globals.LastActivatedHandleValue)
                    {
                        return form3;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// An ActionForm in Normal mode counts when its ACTTEMPL entry is non-empty or it has an
        /// EnclosedBilling. An ActionForm in any other mode returns false before the IPrintableForm
        /// test is reached.
        /// </summary>
        public bool WonTopIsPrintPrev()
        {
            Form win = WonTopForm();
            if (win != null)
            {
                if (win is ActionForm)
                {
                    ActionForm paf = (ActionForm)win;
                    if (paf.FormMode == ActionFormMode.Normal)
                    {
                        return ((paf.CurrentEngine.ACTTEMPL[StringTable.StringPool.GetString(114910)].ToString() != "") || (paf.EnclosedBilling != null));
                    }
                    else
                        return false;
                }
            }
            if (win != null)
                if (win is IPrintableForm)
                    return true;
            return false;
        }

        /// <summary>
        /// Like the other interface checks that follow, this is true only when the resolved form
        /// implements the interface, and false when there is no form.
        /// </summary>
        public bool WonTopIsEditMenuNew()
        {
            Form win = WonTopForm();
            if (win != null)
                if (win is IEditMenuNew)
                    return true;
            return false;
        }

        public bool WonTopIsEditMenuDuplicate()
        {
            Form win = WonTopForm();
            if (win != null)
                if (win is IEditMenuDuplicate)
                    return true;
            return false;
        }

        public bool WonTopIsEditMenuDelete()
        {
            Form win = WonTopForm();
            bool result = false;
            if (win != null)
                if (win is IEditMenuDelete)
                    result = true;
            // A BillingForm that passes the interface test is narrowed further: any mode other
            // than Normal gives false, and Normal defers to IsDeletable.
            if (result)
            {
                if (win is BillingForm)
                {
                    BillingForm bf = (BillingForm)win;
                    if (bf.Mode != BillingFormMode.Normal)
                        return false;
                    else
                        return bf.IsDeletable();
                }
            }
            return result;
        }

        public bool WonTopIsFileMenuImport()
        {
            Form win = WonTopForm();
            if (win != null)
                if (win is IFileMenuImport)
                    return true;
            return false;
        }

        public bool WonTopIsFileMenuExport()
        {
            Form win = WonTopForm();
            if (win != null)
                if (win is IFileMenuExport)
                    return true;
            return false;
        }

        public bool WonTopIsExchangeEmit()
        {
            Form win = WonTopForm();
            if (win != null)
                if (win is IExchangeEmit)
                    return true;
            return false;
        }

        public bool WonTopIsPreviousEnabled()
        {
            Form win = WonTopForm();
            if (win != null)
                if (win is BillingForm)
                {
                    BillingForm bf = (BillingForm)win;
                    // Each nested test must hold in turn. The PIEDS key is chosen by TypeVA, with
                    // one key for Sale and another for every other value, and the final test
                    // requires the current row's cell in that column to be non-empty.
                    if (bf.BillingEngine != null)
                        if (bf.LinesEditor != null)
                            if (bf.BillingEngine.PIEDS[bf.BillingEngine.TypeVA == RennoRio.Engine.Gescom.Billing.TypeVAEnum.Sale ? StringTable.StringPool.GetString(83528) : StringTable.StringPool.GetString(83541)].ToString() != string.Empty)
                                if (bf.LinesEditor.Grid.CurrentRow != null)
                                    if (bf.LinesEditor.Grid.Columns.Contains(StringTable.StringPool.GetString(4525)))
                                        return bf.LinesEditor.Grid.CurrentRow.Cells[StringTable.StringPool.GetString(4525)].Value.ToString() != string.Empty;
                }
            return false;
        }

        /// <summary>
        /// Returns the Text of the form chosen by WonTopForm, or "" when there is none.
        /// </summary>
        public string WonTopCaption()
        {
            Form form = WonTopForm();
            if (form != null)
                return form.Text;
            else
                return "";
        }

        /// <summary>
        /// SetModalVfpFormBusy and ApplyModalFormBusy write the same Globals.ModalVfpBusyFlag and
        /// differ only in accessibility.
        /// </summary>
        public void SetModalVfpFormBusy(bool value)
        {
            Globals.ModalVfpBusyFlag = value;
        }

        internal void ApplyModalFormBusy(bool value)
        {
            Globals.ModalVfpBusyFlag = value;
        }
    }
}
