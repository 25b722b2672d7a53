/*
 * Turns menu action strings into calls that open dashboards, reports and dialogs or run batch
 * procedures, and implements the interface members that open a document-selection dialog for
 * payments and inventory document windows. The inventory entry points return early while
 * MovableStatic.Form is set. When Globals.HostedInVfpFlag is set, they either marshal form
 * creation onto ComInteropSharedThead.Tools.ThreadMainForm or require the caller to already be on
 * Globals.UIThreadId. Opening an existing document first looks for a Normal-mode window on the
 * same IdDoc and Piece and brings it forward instead of loading a second copy.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Threading;
using System.Data;
using System.Data.SqlClient;
using MercatorApi;
using RennoRio.MovableControls.Tools;
using RennoRio.Engine.Gescom;
using static RennoRio.Engine.Gescom.Billing;
using RennoRio.Forms.Gescom;
using RennoRio.Forms.Gescom.GescomDialogs;
using RennoRio.Forms.Gescom.GescomProcedures;
using RennoRio.Forms.Inventory;
using RennoRio.Forms.Inventory.InventoryClasses;
using RennoRio.Forms.Transfer;
using RennoRio.Forms.Mcd;
using RennoRio.Forms.Istat.IstatDialogs;

namespace RennoRio
{
public partial class Main : MercatorController.IMainRennoRio, IDisposable
{
    /// <summary>
    /// Dispatches on the exact action string or its prefix, checked top to bottom, so the first
    /// matching branch wins; an action that matches no branch does nothing.
    /// </summary>
    private void ExecuteCommand(string action)
    {
        if (action == "GescomCashStateForm")
        {
            GescomCashStateForm.ShowStatic();
        }
        else if (action.StartsWith("GescomDashboardForm"))
        {
            // Both enum values come from fixed offsets in the action string: one character at
            // offset 8 for the sale/purchase kind and the remainder from offset 10 for the
            // dashboard type. Enum.Parse throws if those characters do not name a member.
            GescomDashboardForm.DashboardTypeVA typeVA = (GescomDashboardForm.DashboardTypeVA)Enum.Parse(typeof(GescomDashboardForm.DashboardTypeVA), action.Substring(8, 1));
            GescomDashboardForm.DashboardType type = (GescomDashboardForm.DashboardType)Enum.Parse(typeof(GescomDashboardForm.DashboardType), action.Substring(10));
            GescomDashboardForm.ShowStatic(type, typeVA);
        }
        else if (action.StartsWith("DailyOperations"))
        {
            Procedures.DailyOperationsTypeVA typeVA = (Procedures.DailyOperationsTypeVA)Enum.Parse(typeof(Procedures.DailyOperationsTypeVA), action.Substring(9, 1));
            // The date option is turned off when the action ends with "_noDateOption".
            Procedures.DailyOperations(typeVA, action.EndsWith("_noDateOption"));
        }
        else if (action == "EncashmentsFull")
        {
            Procedures.EncashmentsFull();
        }
        else if (action == "EncashmentsSummary")
        {
            Procedures.EncashmentsSummary();
        }
        else if (action.StartsWith("DeletedDocuments"))
        {
            Procedures.DeletedDocumentsTypeVA typeVA = (Procedures.DeletedDocumentsTypeVA)Enum.Parse(typeof(Procedures.DeletedDocumentsTypeVA), action.Substring(9, 1));
            Procedures.DeletedDocuments(typeVA);
        }
        else if (action == "InventoryQuickReset")
        {
            RennoRio.Forms.Inventory.InventoryProcedures.Procedures.InventoryQuickReset();
        }
        else if (action == "GescomRestockForm")
        {
            GescomRestockForm.ShowStatic();
        }
        else if (action == "DeliveriesInvoicingVEnter")
        {
            Procedures.DeliveriesInvoicing(TypeVAEnum.Sale);
        }
        else if (action == "DeliveriesInvoicingAEnter")
        {
            Procedures.DeliveriesInvoicing(TypeVAEnum.Purchase);
        }
        else if (action == "OrdersDeliveryVEnter")
        {
            Procedures.OrdersDelivery(TypeVAEnum.Sale);
        }
        else if (action == "PreparationsOrderingAEnter")
        {
            Procedures.PreparationsOrdering(TypeVAEnum.Purchase);
        }
        else if (action == "SubscriptionsGenerationVEnter")
        {
            Procedures.SubscriptionsGeneration(TypeVAEnum.Sale);
        }
        else if (action == "SubscriptionsGenerationAEnter")
        {
            Procedures.SubscriptionsGeneration(TypeVAEnum.Purchase);
        }
        else if (action == "SubscriptionsMaintenanceVEnter")
        {
            Procedures.SubscriptionsMaintenance(TypeVAEnum.Sale);
        }
        else if (action == "SubscriptionsMaintenanceAEnter")
        {
            Procedures.SubscriptionsMaintenance(TypeVAEnum.Purchase);
        }
        else if (action == "CountermarksGenerationEnter")
        {
            Procedures.CountermarksGeneration();
        }
        else if (action == "GescomAllowancesFormEnter")
        {
            // The footer-based allowances form is used only when the Mercator version is at least
            // 850 and the parameter Gescom_AllowancesFooters exists with value "1". Otherwise,
            // including when the key is absent, the plain allowances form opens.
            if (Globals.MercatorVersion >= 850)
            {
                if (Globals.Params.ContainsKey("Gescom_AllowancesFooters"))
                {
                    if (Globals.Params["Gescom_AllowancesFooters"] == "1")
                    {
                        GescomAllowancesFootersForm.ShowStatic(TypeVAEnum.Sale);
                        return;
                    }
                }
            }
            GescomAllowancesForm.ShowStatic();
        }
        else if (action == "GescomAllowancesFootersFormAEnter")
        {
            GescomAllowancesFootersForm.ShowStatic(TypeVAEnum.Purchase);
        }
        else if (action == "ShowTransferNewMshopSupplier")
        {
            // Opens a supplier-delivery transfer only when no movable form is active, the
            // application is MSHOP and the site name is empty. It also stops if the transfer
            // engine loads no document data.
            if (MovableStatic.Form != null) return;
            if (Globals.ApplicationKind != MercatorAppl.MSHOP) return;
            if (Globals.NomSiteValue != "") return;
            TransferEngine transferEngine = TransferEngine.Create(0, TransferEngine.ContextEnum.MshopSupplierDelivery);
            if (transferEngine.DocumentData == null) return;
            TransferForm form = ShowTransferNewInThread(transferEngine);
        }
        else if (action.StartsWith("GescomReportsForm_"))
        {
            // The text from offset 9 onward is converted with Api.ValSafeInt and passed to the
            // reports form as its parameter.
            int ret = Api.ValSafeInt(action.Substring(9));
            McdForm.ShowStaticParam(ret);
        }
        else if (action == "GescomReportsForm_snl")
        {
            McdForm.ShowStatic();
        }
        else if (action == "IstatChangeCn8")
        {
            using (IstatChangeCn8 f = new IstatChangeCn8())
            {
                f.ShowDialog(Globals.ScreenWindow);
            }
        }
        else if (action == "ProceduresGeneratePaymentsVEnter" || action == "ProceduresGeneratePaymentsAEnter")
        {
            // The last character of the action, V or A, is passed to RunBillingRebuild.
            RunBillingRebuild(Api.Right(action, 1));
        }
    }

    #region IMainRennoRio Membri di

    /// <summary>
    /// Loads the payment-candidate documents for the given kind, removes the listed memo columns
    /// and gives the key columns the names the dialog expects. It copies the rows into a temporary
    /// SQL table and shows the selection dialog, then sends one stored-procedure call per checked
    /// row through the tunnel. Returns false if the connection, the drop, the bulk copy or the
    /// dialog fails; returns true after the rows are sent.
    /// </summary>
    public bool ShowGescomAutomaticProceduresSelectDocs(string typeVA, string caption, string memoFields)
    {
        if (Globals.TunnelInstance == null) throw new ApplicationException("Appl instance is null.");

        // typeVA must name a TypeVAEnum member, since Enum.Parse throws otherwise; the same string
        // also selects the XML source name.
        TypeVAEnum vatype = (TypeVAEnum)Enum.Parse(typeof(TypeVAEnum), typeVA);
        DataTable dtSel = Globals.TunnelInstance.DataTableFromXml("ActivityDocumentsViewForPayments" + typeVA + "ToXml");
        // Empty entries are dropped, so "a,,b" removes only columns a and b; a name that is not a
        // column makes Remove throw.
        string[] fields = memoFields.Split(new char[]{','}, StringSplitOptions.RemoveEmptyEntries);
        foreach (string field in fields)
        {
            dtSel.Columns.Remove(field);
        }
        // Sales take the document code and purchases take the supplier code into the column
        // ActivityDocuments_progressive, which is later read back as @mode_exec.
        if (vatype == TypeVAEnum.Sale) dtSel.Columns["ActivityDocuments_cod"].ColumnName = "ActivityDocuments_progressive"; 
        else dtSel.Columns["Suppliers_cod"].ColumnName = "ActivityDocuments_progressive"; 
        dtSel.Columns["Cognome"].ColumnName = "Cognome_Ragione_sociale"; 
        // Every row starts unselected and is tagged with the kind string, so the dialog can tell
        // which rows the user checked.
        DataColumn selectedColumn = dtSel.Columns.Add("selected", typeof(bool));
        DataColumn typeVAColumn = dtSel.Columns.Add("typeVA", typeof(string));
        foreach (DataRow dr in dtSel.Rows)
        {
            dr["selected"] = false;
            dr["typeVA"] = typeVA;
        }

        using (MercatorSqlConnection tempConn = new MercatorSqlConnection(Globals.RepDataValue, true))
        {
            if (tempConn.Connection == null) return false;
            // Each call gets a fresh identifier for its temporary table, and the drop statement
            // and the bulk create both target that name.
            tempConn.TempIdent = Api.Ident(); 
            string sqlDrop = string.Format("drop table {0}", tempConn.TempIdent); 
            SqlCommand cmdDrop = new SqlCommand(sqlDrop, tempConn.Connection);
            try
            {
                if (Api.SqlExec(cmdDrop) == false) return false;
                if (Api.BulkDataTable(dtSel, "create table " + tempConn.TempIdent, tempConn.Connection, null, "ActivityDocuments_view" + typeVA) == false) return false;
                using (GescomAutomaticProceduresSelectDocs f = new GescomAutomaticProceduresSelectDocs(AutomaticProceduresEnum.FromLegacy, vatype, caption, dtSel, cmdDrop, tempConn.TempIdent, true))
                {
                    DialogResult dr = f.ShowDialog(Globals.ScreenWindow);
                    // The same command object was given to the dialog, so its text is set back to
                    // the drop statement before it runs again. The table is dropped whatever the
                    // dialog result was.
                    cmdDrop.CommandText = sqlDrop;
                    bool ok = Api.SqlExec(cmdDrop);
                    if (f.DialogResult != DialogResult.OK) return false;
                    StringBuilder doCmd = new StringBuilder();
                    // The batch is prefixed with "!!SET NOCOUNT ON" and the procedure name is
                    // built from the lower-cased kind, for example "v" gives "exec v_codes_ins".
                    doCmd.AppendFormat("!!SET NOCOUNT ON" + System.Environment.NewLine + "exec {0}_codes_ins", typeVA.ToLower()); 
                    doCmd.AppendLine(); 
                    foreach (DataRow docRow in f.checkedRows)
                    {
                        // Each checked row adds its document id, piece and progressive code, all
                        // passed through Api.UnquoteFox, followed by another NOCOUNT marker line.
                        doCmd.AppendFormat(" @id_doc = '{0}', @piece = {1}, @mode_exec = '{2}' ",   
                            Api.UnquoteFox(docRow["Id_doc"].ToString()),   
                            Api.UnquoteFox(docRow["Piece"].ToString()),   
                            Api.UnquoteFox(docRow["ActivityDocuments_progressive"].ToString())); 
                        doCmd.AppendLine(" !!SET NOCOUNT ON"); 
                    }
                    Globals.TunnelInstance.DoCmd(doCmd.ToString(), true);
                }
                return true;
            }
            finally
            {
                // The drop command is disposed on every exit path, including the early false
                // returns.
                if (cmdDrop != null) cmdDrop.Dispose();
            }
        }
    }

    public void ShowInventoryNew(int type)
    {
        OpenNewInventory(type, false);
    }

    /// <summary>
    /// Creates a blank inventory engine and stops if it has no working data. When hosted, the form
    /// is created through an asynchronous BeginInvoke on the shared main-form thread, so this
    /// method returns before the window exists. Otherwise the form is created directly on the
    /// calling thread.
    /// </summary>
    internal void OpenNewInventory(int type, bool checkGescomSale)
    {
        if (MovableStatic.Form != null) return;
        RennoRio.Engine.Gescom.InventoryEngine inventoryEngine = RennoRio.Engine.Gescom.InventoryEngine.Create(type, RennoRio.Engine.Gescom.InventoryEngine.ContextEnum.UserInterface);
        if (inventoryEngine.WorkingDataSet == null) return;
        if (Globals.HostedInVfpFlag)
        {
            CreateInventoryFormHandler d = new CreateInventoryFormHandler(CreateInventoryForm);
            IAsyncResult r = ComInteropSharedThead.Tools.ThreadMainForm.BeginInvoke(d, type, inventoryEngine, checkGescomSale);
        }
        else
        {
            var association = CreateInventoryForm(type, inventoryEngine, checkGescomSale);
        }
    }

    /// <summary>
    /// Creates the window in Normal mode with no next/previous key and shows it modeless, owned by
    /// Globals.iw.
    /// </summary>
    private InventoryForm CreateInventoryForm(int type, RennoRio.Engine.Gescom.InventoryEngine inventoryEngine, bool checkGescomSale)
    {
        InventoryForm inventory = new InventoryForm(type, InventoryFormMode.Normal, inventoryEngine, null);
        inventory.Show(Globals.iw);
        return inventory;
    }

    /// <summary>
    /// Uses an engine the caller already prepared and takes the inventory type from that engine. It
    /// returns null instead of a form when a movable form is active or the engine has no data.
    /// </summary>
    public InventoryForm ShowInventoryNewInThread(RennoRio.Engine.Gescom.InventoryEngine inventoryEngine)
    {
        if (Globals.HostedInVfpFlag)
        {
            // When hosted, forms may only be created from the thread whose id is held in
            // Globals.UIThreadId; any other thread throws.
            if (Thread.CurrentThread.ManagedThreadId != Globals.UIThreadId) throw new ApplicationException("Wrong UIThreadId.");
        }
        if (MovableStatic.Form != null) return null;
        if (inventoryEngine.WorkingDataSet == null) return null;
        return CreateInventoryForm(inventoryEngine.Type, inventoryEngine, false);
    }

    public InventoryForm ShowInventoryNewInThread(int type)
    {
        if (Globals.HostedInVfpFlag)
        {
            if (Thread.CurrentThread.ManagedThreadId != Globals.UIThreadId) throw new ApplicationException("Wrong UIThreadId.");
        }
        // In API mode, creating a new entry is allowed only when the options string contains
        // "_mshop"; otherwise it throws.
        if (Globals.IsApiFlag)
        {
            if (!Globals.OptionsValue.Contains("_mshop"))
            {
                throw new ApplicationException("Cannot create an entry in Mshop DB.");
            }
        }
        if (MovableStatic.Form != null) return null;
        RennoRio.Engine.Gescom.InventoryEngine inventoryEngine = RennoRio.Engine.Gescom.InventoryEngine.Create(type, RennoRio.Engine.Gescom.InventoryEngine.ContextEnum.UserInterface);
        if (inventoryEngine.WorkingDataSet == null) return null;
        InventoryForm ret = CreateInventoryForm(type, inventoryEngine, false);
        // Only this overload subscribes the returned form to its visibility changes.
        if (ret != null) ret.SubscribeVisibleChanged();
        return ret;
    }

    public void ShowInventoryExisting(int type, string id_doc, long piece)
    {
        ShowInventoryExisting(type, id_doc, piece, "", null);
    }

    public void ShowInventoryExisting(int type, string id_doc, long piece, string id)
    {
        ShowInventoryExisting(type, id_doc, piece, id, null);
    }

    /// <summary>
    /// When hosted and called off the main-form thread, this uses a synchronous Invoke, so the call
    /// blocks until the form has been opened on that thread. In every other case the form opens on
    /// the calling thread.
    /// </summary>
    public void ShowInventoryExisting(int type, string id_doc, long piece, string id, string uniqueIdForNextPrev)
    {
        if (MovableStatic.Form != null) return;
        if (Globals.HostedInVfpFlag)
        {
            if (ComInteropSharedThead.Tools.ThreadMainForm.InvokeRequired)
            {
                OpenExistingInventoryFormHandler d = new OpenExistingInventoryFormHandler(OpenExistingInventoryForm);
                object o = ComInteropSharedThead.Tools.ThreadMainForm.Invoke(d, type, id_doc, piece, id, uniqueIdForNextPrev);
                return;
            }
        }
        var association = OpenExistingInventoryForm(type, id_doc, piece, id, uniqueIdForNextPrev);
    }
    internal InventoryForm OpenExistingInventoryForm(int type, string id_doc, long piece, string id, string uniqueIdForNextPrev)
    {
        return OpenExistingInventoryForm(type, id_doc, piece, id, uniqueIdForNextPrev, null);
    }
    /// <summary>
    /// Returns null both when an already open window was activated and when the document could not
    /// be loaded. Callers therefore cannot tell those two cases apart from the result.
    /// </summary>
    internal InventoryForm OpenExistingInventoryForm(int type, string id_doc, long piece, string id, string uniqueIdForNextPrev, InventoryForm existingInventory)
    {
        if (ActivateOpenInventoryForm(id_doc, piece, existingInventory)) return null;
        RennoRio.Engine.Gescom.InventoryEngine inventoryEngine = RennoRio.Engine.Gescom.InventoryEngine.OpenDocument(type, id_doc, piece, false, RennoRio.Engine.Gescom.InventoryEngine.ContextEnum.UserInterface);
        if (inventoryEngine.WorkingDataSet == null) return null;
        if (!string.IsNullOrEmpty(id))
        {
            // When id is given, every line whose Piece equals it, after Api.UnquoteSql, is marked
            // Selected so that the form shows those lines highlighted.
            DataRow[] ldrs = inventoryEngine.LIGNES_D.Select(string.Format("Piece = {0}", Api.UnquoteSql(id)));
            foreach (DataRow ldr in ldrs)
            {
                ldr["Selected"] = true;
            }
        }
        InventoryForm ret = new InventoryForm(type, InventoryFormMode.Normal, inventoryEngine, uniqueIdForNextPrev);
        ret.Show(Globals.iw);
        // AcceptChanges runs after the form is shown, so the Selected marks set above are
        // committed and the rows do not count as pending edits.
        inventoryEngine.WorkingDataSet.AcceptChanges();
        return ret;
    }
    /// <summary>
    /// Returns true after activating the first open InventoryForm in Normal mode whose engine has
    /// the same IdDoc and Piece. The window passed as existingInventory is skipped, so a form can
    /// reload itself without finding itself. For example, with id_doc "X" and piece 12, an open
    /// Normal window on X/12 is brought forward and no new one is created.
    /// </summary>
    internal bool ActivateOpenInventoryForm(string id_doc, long piece, InventoryForm existingInventory)
    {
        foreach (Form f in Application.OpenForms)
        {
            if (f == existingInventory) continue;
            if (!(f is InventoryForm)) continue;
            InventoryForm inventory = (InventoryForm)f;
            if (inventory.Mode != InventoryFormMode.Normal) continue;
            if (inventory.InventoryEngine == null) continue;
            if (!(inventory.InventoryEngine.IdDoc == id_doc)) continue;
            if (inventory.InventoryEngine.Piece != piece) continue;
            inventory.Activate();
            return true;
        }
        return false;
    }
    #endregion
}
}
