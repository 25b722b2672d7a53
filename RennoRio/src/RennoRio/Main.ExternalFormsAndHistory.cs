/*
 * Opens forms by reflection and opens the history windows. A class is instantiated from an
 * assembly on disk or from the running assembly. ShowExternalForm shows an IExternalForm
 * modelessly: it refuses reentry through formOpening, reuses an open form matching a name prefix,
 * and, when hosted in VFP, moves the work onto the main form's thread and later calls
 * ReleaseBeginInvoke on its exit paths. ShowExternalModalForm shows an IExternalModalForm with
 * ShowDialog and then disposes it. Each history entry point builds a helper object by reflection,
 * gets a filter from an ask dialog or from the caller, loads a table through the history form's
 * static loader, and shows that form only when the table is not null.
 */
using MercatorApi;
using MercatorController;
using MercatorHtml;
using MercatorTunnel;
using RennoRio.ComInteropSharedThead;
using RennoRio._BaseClasses;
using RennoRio.Forms.Gescom;
using RennoRio.Forms.Hist;
using RennoRio.Forms.Hist.HistDialogs;
using RennoRio.Interfaces;
using Dialogs2;
using Microsoft.Win32;
using System;
using System.Globalization;
using System.IO;
using System.Management;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace RennoRio
{
    public partial class Main : IMainRennoRio, IDisposable
    {
        /// <summary>
        /// Entry point for modeless forms. If an earlier call has set formOpening and not yet
        /// cleared it, this call is dropped without any message. That also covers the time between
        /// queuing a BeginInvoke and the queued delegate running, so a double click during that gap
        /// opens nothing extra.
        /// </summary>
        public void ShowExternalForm(string AssemblyPath, string ClassFullName, string FormNameForUniqueInstance, object[] arrTemp)
        {
            if (formOpening)
                return;

            // Set before dispatching. OpenExternalForm clears it again on each of its return paths
            // and in its finally block.
            formOpening = true;

            if (Globals.HostedInVfpFlag)
            {
                // When called off the main form's thread while hosted, the tunnel is sent a
                // command and the open is queued on the main form's thread with BeginInvoke. The
                // method then returns without waiting, so the caller never sees the form's
                // outcome.
                if (Tools.ThreadMainForm.InvokeRequired)
                {
                    Globals.TunnelInstance.DoCmd("2 Main 235");
                    var Source = new ThreadStart(delegate {
                        OpenExternalForm(AssemblyPath, ClassFullName, FormNameForUniqueInstance, arrTemp);
                    });
                    var _ = Tools.ThreadMainForm.BeginInvoke(Source);
                    return;
                }
            }

            OpenExternalForm(AssemblyPath, ClassFullName, FormNameForUniqueInstance, arrTemp);
        }

        /// <summary>
        /// Does the real work of ShowExternalForm on the UI thread. The order is: look for an
        /// existing single instance, handle the two built-in cash cases, resolve the assembly path,
        /// create the object, check its interface, rename it and show it.
        /// </summary>
        private void OpenExternalForm(string AssemblyPath, string ClassFullName, string FormNameForUniqueInstance, object[] arrTemp)
        {
            if (! string.IsNullOrEmpty(FormNameForUniqueInstance)) {
                // Matching uses StartsWith, not equality. For a FormNameForUniqueInstance of
                // "Stock", an open form named "StockList" also counts as the existing instance and
                // is activated instead of opening a new one.
                foreach (Form FormO in Application.OpenForms)
                {
                    if (FormO.Name.StartsWith(FormNameForUniqueInstance))
                    {
                        // Tools.Instance handles activation when it exists; otherwise the form is
                        // activated directly.
                        if (Tools.Instance != null)
                        {
                            Tools.Instance.ActivateForm(FormO);
                        }
                        else
                        {
                            FormO.Activate();
                        }
                        formOpening = false;
                        ReleaseBeginInvoke();
                        return;
                    }
                }
            }
            // Gescom-Cash
            if (AssemblyPath == "") {
                // The same class name is routed by the unique-instance name.
                // "GescomCashDepositForm" opens the static form in BankRemitting mode, and
                // "GescomCashRefundForm" in the next block opens it in CashDeposit mode. Neither
                // reaches reflection.
                if (ClassFullName == "RennoRio.Forms.Gescom.GescomCashDepositForm" && FormNameForUniqueInstance == "GescomCashDepositForm") {
                    GescomCashDepositBankRemittingForm.ShowStatic(GescomCashDepositBankRemittingForm.GescomCashDepositBankRemittingEnum.BankRemitting);
                    formOpening = false;
                    ReleaseBeginInvoke();
                    return;
                }
            }
            // Gescom-Cash
            if (AssemblyPath == "") {
                if (ClassFullName == "RennoRio.Forms.Gescom.GescomCashDepositForm" && FormNameForUniqueInstance == "GescomCashRefundForm") {
                    GescomCashDepositBankRemittingForm.ShowStatic(GescomCashDepositBankRemittingForm.GescomCashDepositBankRemittingEnum.CashDeposit);
                    formOpening = false;
                    ReleaseBeginInvoke();
                    return;
                }
            }

            if (AssemblyPath != "")
            {
                // With IsMajuroFlag set, PathOnCValue non-empty and the file present under
                // PathOnC, the path becomes PathOnC + AssemblyPath, so "X.dll" is looked up there
                // first. Otherwise AssemblyPath is kept as given.
                if (Globals.IsMajuroFlag)
                {
                    if (! string.IsNullOrEmpty(Globals.PathOnCValue))
                    {
                        if (File.Exists(Globals.PathOnC + AssemblyPath))
                        {
                            AssemblyPath = Globals.PathOnC + AssemblyPath;
                        }
                    }
                }
            }
            if (AssemblyPath != "")
            {
                // A missing file stops here before any resolver is installed, so no
                // AssemblyResolveRemove is needed on this path.
                if (!File.Exists(AssemblyPath))
                {
                    ReleaseBeginInvoke();
                    Dialogs.Stop(string.Format(StringCs.Item2026, AssemblyPath));
                    // asm pas trouvé
                    formOpening = false;
                    return;
                }
            }

            if (AssemblyPath != "")
            {
                // Installed only for a real file path. The exits below call AssemblyResolveRemove
                // whatever the path was.
                _Divers.AssemblyResolveSet();
            }

            Assembly assembly = null;
            object objectTemp = null;

            try
            {
                // An empty AssemblyPath means the class is looked up in the running assembly
                // itself.
                if (AssemblyPath != "")
                {
                    // instancie l'assembly à partir de son path
                    assembly = System.Reflection.Assembly.LoadFrom(AssemblyPath);
                } else {
                    // instancie l'assembly à partir de cette branche
                    assembly = System.Reflection.Assembly.GetExecutingAssembly();
                }
                // With arrTemp, CreateInstance chooses the constructor whose parameters fit the
                // array contents. Without it, the parameterless constructor is used. The class
                // name is matched ignoring case in both cases.
                if (arrTemp != null)
                {
                    // instancie un objet à partir de son nom de classe
                    objectTemp = assembly.CreateInstance(ClassFullName, true, BindingFlags.CreateInstance, null, arrTemp, CultureInfo.InvariantCulture, null);
                }
                else {
                    // instancie un objet à partir de son nom de classe
                    objectTemp = assembly.CreateInstance(ClassFullName, true);
                }
            }
            catch (Exception ex)
            {
                ReleaseBeginInvoke();
                _Divers.AssemblyResolveRemove();
                // Load or constructor failures are reported with the path, the class name, the
                // message and the first inner exception message. Constructor exceptions usually
                // arrive wrapped, so the inner message is often the useful one.
                Api.Stop(AssemblyPath + "\r\n" + ClassFullName + "\r\n" + ex.Message + (ex.InnerException == null ? "" : "\r\n" + ex.InnerException.Message));
                formOpening = false;
                return;
            }
            // CreateInstance returns null when no type of that name exists in the assembly.
            if (objectTemp == null)
            {
                ReleaseBeginInvoke();
                _Divers.AssemblyResolveRemove();
                Api.Stop(AssemblyPath + "\r\n" + ClassFullName + StringCs.Item2037);
                formOpening = false;
                return;
            }
            // An object of the wrong type is disposed if it can be, so a half-built form or
            // resource does not linger before the error is shown.
            if (! (objectTemp is IExternalForm)) {
                if (objectTemp is IDisposable) {
                    ((IDisposable) objectTemp).Dispose();
                }
                objectTemp = null;
                ReleaseBeginInvoke();
                _Divers.AssemblyResolveRemove();
                Api.Stop(AssemblyPath + "\r\n" + ClassFullName + StringCs.Item2036);
                formOpening = false;
                return;
            }

            try
            {
                var objectExternalForm = (IExternalForm) objectTemp;

                // Renaming the instance to FormNameForUniqueInstance is what lets the prefix
                // search above find it on the next call.
                if (!string.IsNullOrEmpty(FormNameForUniqueInstance))
                {
                    if (objectExternalForm.Name != FormNameForUniqueInstance)
                    {
                        objectExternalForm.Name = FormNameForUniqueInstance;
                    }
                }

                // Shown modelessly with Globals.ScreenWindow as owner.
                objectExternalForm.Show(Globals.ScreenWindow);
            }
            finally
            {
                // Runs even if Show throws, so formOpening and the tunnel state are restored and
                // the resolver is removed.
                ReleaseBeginInvoke();
                formOpening = false;
                _Divers.AssemblyResolveRemove();
            }
        }

        /// <summary>
        /// Used on every exit of OpenExternalForm to put the VFP tunnel back into BeginInvoke mode
        /// and send it the matching command. Outside VFP hosting it does nothing.
        /// </summary>
        private void ReleaseBeginInvoke()
        {
            if (Globals.HostedInVfpFlag)
            {
                Globals.TunnelInstance.UseBeginInvoke = true;
                Globals.TunnelInstance.DoCmd("2 Main 239");
            }
        }

        /// <summary>
        /// The bare null is bound to the object[] overload, since object[] is more specific than
        /// object. The class is therefore built with its parameterless constructor and not with one
        /// null argument.
        /// </summary>
        public void ShowExternalModalForm(string AssemblyPath, string ClassFullName)
        {
            ShowExternalModalForm(AssemblyPath, ClassFullName, null);
        }

        /// <summary>
        /// Each overload below packs its arguments, in order, into the array passed to the object[]
        /// overload. The class needs a constructor taking exactly that many parameters.
        /// </summary>
        public void ShowExternalModalForm(string AssemblyPath, string ClassFullName, object Param1)
        {
            ShowExternalModalForm(AssemblyPath, ClassFullName, new object[] { Param1 });
        }

        public void ShowExternalModalForm(string AssemblyPath, string ClassFullName, object Param1, object Param2)
        {
            ShowExternalModalForm(AssemblyPath, ClassFullName, new object[] { Param1, Param2 });
        }

        public void ShowExternalModalForm(string AssemblyPath, string ClassFullName, object Param1, object Param2, object Param3)
        {
            ShowExternalModalForm(AssemblyPath, ClassFullName, new object[] { Param1, Param2, Param3 });
        }

        public void ShowExternalModalForm(string AssemblyPath, string ClassFullName, object Param1, object Param2, object Param3, object Param4)
        {
            ShowExternalModalForm(AssemblyPath, ClassFullName, new object[] { Param1, Param2, Param3, Param4 });
        }

        public void ShowExternalModalForm(string AssemblyPath, string ClassFullName, object Param1, object Param2, object Param3, object Param4, object Param5)
        {
            ShowExternalModalForm(AssemblyPath, ClassFullName, new object[] { Param1, Param2, Param3, Param4, Param5 });
        }

        public void ShowExternalModalForm(string AssemblyPath, string ClassFullName, object Param1, object Param2, object Param3, object Param4, object Param5, object Param6)
        {
            ShowExternalModalForm(AssemblyPath, ClassFullName, new object[] { Param1, Param2, Param3, Param4, Param5, Param6 });
        }

        public void ShowExternalModalForm(string AssemblyPath, string ClassFullName, object Param1, object Param2, object Param3, object Param4, object Param5, object Param6, object Param7)
        {
            ShowExternalModalForm(AssemblyPath, ClassFullName, new object[] { Param1, Param2, Param3, Param4, Param5, Param6, Param7 });
        }

        public void ShowExternalModalForm(string AssemblyPath, string ClassFullName, object Param1, object Param2, object Param3, object Param4, object Param5, object Param6, object Param7, object Param8)
        {
            ShowExternalModalForm(AssemblyPath, ClassFullName, new object[] { Param1, Param2, Param3, Param4, Param5, Param6, Param7, Param8 });
        }

        public void ShowExternalModalForm(string AssemblyPath, string ClassFullName, object Param1, object Param2, object Param3, object Param4, object Param5, object Param6, object Param7, object Param8, object Param9)
        {
            ShowExternalModalForm(AssemblyPath, ClassFullName, new object[] { Param1, Param2, Param3, Param4, Param5, Param6, Param7, Param8, Param9 });
        }

        /// <summary>
        /// Modal counterpart of OpenExternalForm. It has no formOpening guard, no thread
        /// marshalling, no single-instance lookup and no tunnel release, and it returns only after
        /// the dialog closes.
        /// </summary>
        public void ShowExternalModalForm(string AssemblyPath, string ClassFullName, object[] arrTemp)
        {
            // Same path resolution as OpenExternalForm: a file found under PathOnC on a Majuro
            // setup takes precedence over the path as given.
            if (AssemblyPath != "")
            {
                if (Globals.IsMajuroFlag)
                {
                    if (!string.IsNullOrEmpty(Globals.PathOnCValue))
                    {
                        if (File.Exists(Globals.PathOnC + AssemblyPath))
                        {
                            AssemblyPath = Globals.PathOnC + AssemblyPath;
                        }
                    }
                }
            }
            if (AssemblyPath != "")
            {
                if (!File.Exists(AssemblyPath))
                {
                    Dialogs.Stop(string.Format(StringCs.Item2026, AssemblyPath));
                    // asm pas trouvé
                    return;
                }
            }

            if (AssemblyPath != "")
            {
                _Divers.AssemblyResolveSet();
            }

            object objectTemp = null;
            Assembly assembly = null;

            try
            {
                if (AssemblyPath != "")
                {
                    // instancie l'assembly à partir de son path
                    assembly = Assembly.LoadFrom(AssemblyPath);
                }
                else {
                    // instancie l'assembly à partir de cette branche
                    assembly = Assembly.GetExecutingAssembly();
                }
                if (arrTemp != null) {
                    // instancie un objet à partir de son nom de classe
                    objectTemp = assembly.CreateInstance(ClassFullName, true, BindingFlags.CreateInstance, null, arrTemp, CultureInfo.InvariantCulture, null);
                }
                else {
                    // instancie un objet à partir de son nom de classe
                    objectTemp = assembly.CreateInstance(ClassFullName, true);
                }
            }
            catch (Exception ex)
            {
                _Divers.AssemblyResolveRemove();
                Api.Stop(AssemblyPath + "\r\n" + ClassFullName + "\r\n" + ex.Message + (ex.InnerException == null ? "" : "\r\n" + ex.InnerException.Message));
                    return;
            }
            if (objectTemp == null)
            {
                _Divers.AssemblyResolveRemove();
                Api.Stop(AssemblyPath + "\r\n" + ClassFullName + StringCs.Item2037);
                return;
            }

            // A class that only implements IExternalForm is rejected here with its own message,
            // Item2455.
            if (! (objectTemp is IExternalModalForm)) {
                if (objectTemp is IDisposable) {
                    ((IDisposable) objectTemp).Dispose();
                }
                objectTemp = null;
                _Divers.AssemblyResolveRemove();
                Api.Stop(AssemblyPath + "\r\n" + ClassFullName + StringCs.Item2455);
                return;
            }

            {
                // The dialog is owned by Globals.ScreenWindow and is disposed right after it
                // closes.
                var objectExternalForm = (IExternalModalForm) objectTemp;
                // Modal form
                var ret = objectExternalForm.ShowDialog(Globals.ScreenWindow);
                objectExternalForm.Dispose();
            }

            // Reached only after the dialog has closed, so the resolver stays installed while the
            // external form's code runs.
            _Divers.AssemblyResolveRemove();
        }

        /// <summary>
        /// Interactive history for document type V, A, P or C. Enum.Parse is case-sensitive and
        /// throws on any name outside HistFormTypes.
        /// </summary>
        public void ShowHist(string type_vapc)
        {
            var TypeHist = (HistFormTypes) Enum.Parse(typeof(HistFormTypes), type_vapc);
            // Picks the helper project name: V gives Item14, A gives Item17, P gives Item18, and
            // any other type, C included, gives Item11.
            var projectName = Api.Icase(TypeHist == HistFormTypes.V, StringCs.Item14,
                TypeHist == HistFormTypes.A, StringCs.Item17, TypeHist == HistFormTypes.P, StringCs.Item18, StringCs.Item11);

            object objectExternalForm = null;
            // The helper object's class name is the project name followed by Item2035. The same
            // object is passed to the dialog, the loader and the history form.
            objectExternalForm = _Divers.InstanciateObjectWithReflection(projectName, projectName + StringCs.Item2035);

            if (TypeHist != HistFormTypes.C)
            {
                using (var f = new HistAskDoc(TypeHist, objectExternalForm, false))
                {
                    var ret = f.ShowDialog(Globals.iw);

                    if (f.DialogResult == DialogResult.OK)
                    {
                        // A query equal to the Item497 marker means "open a file" instead of "load
                        // history". It uses the first selected journal entry and the minimum
                        // document number, with Item60355 for type V and Item119 otherwise.
                        if (f.resultQuery != StringCs.Item497)
                        {
                            var resultRequest = f.resultQuery;
                            // The caption is built from the texts of the dialog's panel controls,
                            // so the history window shows the filter the user chose.
                            var caption = HistDialogHelper.CollectText(f, f.Panel);
                            // LoadData receives the query by reference and may rewrite it. The
                            // history form gets the query as it stands after loading.
                            var dt = HistForm.LoadData(TypeHist, ref resultRequest, objectExternalForm);
                            if (dt != null)
                            {
                                var FormHist = new HistForm(dt, TypeHist, caption, objectExternalForm, resultRequest);
                                FormHist.Show(Globals.ScreenWindow);
                            }
                        } else {
                            ReportActions.PickAndOpenFile(TypeHist == HistFormTypes.V ? StringCs.Item60355 : StringCs.Item119, f.listViewJournaux.SelectedItems[0].Text, f.integerInputDocMin.Value);
                        }
                    }
                }
            } else {
                // Accounting history (type C) uses its own dialog, which yields a selection filter
                // instead of a document query.
                using (var f = new HistAskCpta(objectExternalForm))
                {
                    var ret = f.ShowDialog(Globals.iw);

                    if (f.DialogResult == DialogResult.OK)
                    {
                        var resultRequest = f.selectionFilter;
                        var caption = HistDialogHelper.CollectText(f);
                        var dt = HistForm.LoadData(TypeHist, ref resultRequest, objectExternalForm);
                        if (dt != null)
                        {
                            var FormHist = new HistForm(dt, TypeHist, caption, objectExternalForm, resultRequest);
                            FormHist.Show(Globals.ScreenWindow);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Non-interactive history: the caller supplies the SQL and no ask dialog is shown. Both
        /// public overloads pass false for performPrintOk.
        /// </summary>
        public void ShowHistWithReqSql(string type_vapc, string reqSql, bool performPrint)
        {
            ShowHistCore(type_vapc, reqSql, performPrint, false, null);
        }
        public void ShowHistWithReqSql(string type_vapc, string reqSql, bool performPrint, IWin32Window owner)
        {
            ShowHistCore(type_vapc, reqSql, performPrint, false, owner);
        }
        /// <summary>
        /// Shared body of ShowHistWithReqSql. A null owner falls back to Globals.ScreenWindow.
        /// </summary>
        internal void ShowHistCore(string type_vapc, string reqSql, bool performPrint, bool performPrintOk, IWin32Window owner)
        {
            var TypeHist = (HistFormTypes) Enum.Parse(typeof(HistFormTypes), type_vapc);
            var projectName = Api.Icase(TypeHist == HistFormTypes.V, StringCs.Item14,
                TypeHist == HistFormTypes.A, StringCs.Item17, TypeHist == HistFormTypes.P, StringCs.Item18, StringCs.Item11);

            object objectExternalForm = null;
            objectExternalForm = _Divers.InstanciateObjectWithReflection(projectName, projectName + StringCs.Item2035);

            if (TypeHist != HistFormTypes.C)
            {
                var dt = HistForm.LoadData(TypeHist, ref reqSql, objectExternalForm);
                if (dt != null)
                {
                    var formHist = new HistForm(dt, TypeHist, null, objectExternalForm, reqSql);
                    // isDetailed comes from performPrintOk, which only internal callers can set to
                    // true.
                    formHist.isDetailed = performPrintOk;
                    formHist.Show(owner == null ? Globals.ScreenWindow : owner);
                    // The print is not started inline. A one-shot timer is given the handler and
                    // the form, and OnPrintTimerTick reads the form back from the timer's Tag.
                    if (performPrint)
                        new TimerOneShot(OnPrintTimerTick, formHist);
                }
            } else {
                // The C branch uses neither performPrint nor performPrintOk: no timer is created
                // and isDetailed is left unset.
                var dt = HistForm.LoadData(TypeHist, ref reqSql, objectExternalForm);
                if (dt != null)
                {
                    var formHist = new HistForm(dt, TypeHist, null, objectExternalForm, reqSql);
                    formHist.Show(owner == null ? Globals.ScreenWindow : owner);
                }
            }
        }

        /// <summary>
        /// Timer callback for ShowHistCore. The sender must be the TimerOneShot whose Tag holds the
        /// HistForm; it then prints the VAT rows straight to the printer, not to a preview.
        /// </summary>
        private void OnPrintTimerTick(object sender, EventArgs e)
        {
            var ff = (TimerOneShot) sender;
            var frmHist = (HistForm) ff.Tag;
            frmHist.PrintVatRows(PrintPrevEnum.Print);
        }

        /// <summary>
        /// Serial/reference history. Enum.Parse throws on an unknown type_sr. Ref uses project
        /// Item60 and every other value uses Item120.
        /// </summary>
        public void ShowHistSerRef(string type_sr)
        {
            var TypeHistSerRef = (HistSerRefFormTypes) Enum.Parse(typeof(HistSerRefFormTypes), type_sr);
            var projectName = Api.Iif(TypeHistSerRef == HistSerRefFormTypes.Ref, StringCs.Item60, StringCs.Item120);

            object objectExternalForm = null;
            objectExternalForm = _Divers.InstanciateObjectWithReflection(projectName, projectName + StringCs.Item2035);

            using (var f = new HistAskSerRef(TypeHistSerRef, objectExternalForm))
            {
                var ret = f.ShowDialog(Globals.iw);
                if (f.DialogResult == DialogResult.OK)
                {
                    // The dialog yields a WHERE clause, which LoadHistoryData may rewrite by
                    // reference before it reaches the form.
                    var resultRequest = f.WhereClause;
                    var caption = HistDialogHelper.CollectText(f);
                    var dt = HistSerRefForm.LoadHistoryData(TypeHistSerRef, ref resultRequest, objectExternalForm);
                    if (dt != null)
                    {
                        var FormHistSerRef = new HistSerRefForm(dt, TypeHistSerRef, caption, objectExternalForm, resultRequest);
                        FormHistSerRef.Show(Globals.ScreenWindow);
                    }
                }
            }
        }

        /// <summary>
        /// Transfer history with a fixed helper project, Item122. It follows the same ask, load and
        /// show sequence as the other history entry points.
        /// </summary>
        public void ShowHistTransf()
        {
            var projectName = StringCs.Item122;

            object objectExternalForm = null;
            objectExternalForm = _Divers.InstanciateObjectWithReflection(projectName, projectName + StringCs.Item2035);

            using (var f = new HistAskTransf(objectExternalForm))
            {
                var ret = f.ShowDialog(Globals.iw);
                if (f.DialogResult == DialogResult.OK)
                {
                    var resultRequest = f.queryText;
                    var caption = HistDialogHelper.CollectText(f);
                    // QueryData may change the query text by reference. A null table means nothing
                    // is shown and the dialog simply closes.
                    var dt = HistTransfForm.QueryData(ref resultRequest, objectExternalForm);
                    if (dt != null)
                    {
                        var FormHistTransf = new HistTransfForm(dt, caption, objectExternalForm, resultRequest);
                        FormHistTransf.Show(Globals.ScreenWindow);
                    }
                }
            }
        }

        /// <summary>
        /// Inventory history with a fixed helper project, Item123. The ask dialog is disposed by
        /// the using block, while the history form stays open after this method returns.
        /// </summary>
        public void ShowHistInvent()
        {
            var projectName = StringCs.Item123;

            object objectExternalForm = null;
            objectExternalForm = _Divers.InstanciateObjectWithReflection(projectName, projectName + StringCs.Item2035);

            using (var f = new HistAskInvent(objectExternalForm))
            {
                var ret = f.ShowDialog(Globals.iw);
                if (f.DialogResult == DialogResult.OK)
                {
                    var resultRequest = f.filterText;
                    var caption = HistDialogHelper.CollectText(f);
                    // The filter text is passed by reference to LoadHistTable, and the possibly
                    // updated text is stored on the new form.
                    var dt = HistInventForm.LoadHistTable(ref resultRequest, objectExternalForm);
                    if (dt != null)
                    {
                        var FormHistInvent = new HistInventForm(dt, caption, objectExternalForm, resultRequest);
                        FormHistInvent.Show(Globals.ScreenWindow);
                    }
                }
            }
        }
    }
}
