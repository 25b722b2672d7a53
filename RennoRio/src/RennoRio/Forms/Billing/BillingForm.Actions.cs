/*
 * Implements the billing form's actions around its shared engine, which holds the current
 * document. After a document changes, RefreshOpenForms walks a snapshot of the open forms and the
 * starter widgets and refreshes the history views that match the document's kind. ResetForm clears
 * the tabs, state and menu handlers, then reruns the load sequence for the engine's current
 * document. The transform, print and exchange handlers call the engine and show its LastError.
 * Line commands, barcode import and payment refresh go to whichever lines editor is active, and
 * the lock button reopens the document or offers to take its lock.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

using MercatorApi;

using RennoRio._BaseClasses;
using RennoRio.BoutonsPro;
using RennoRio.Interfaces;
using RennoRio.MovableControls.Tools;
using RennoRio.MovableControls.Interfaces;
using RennoRio.Engine.Gescom;
using static RennoRio.Engine.Gescom.Billing;
using RennoRio.Forms.Billing.BillingClasses;
using RennoRio.Forms.Hist;
using RennoRio.Forms.Sig;
using RennoRio.Sig;
using RennoRio.Widgets;
using RennoRio.Widgets.Interfaces;

using Dialogs2;

namespace RennoRio.Forms.Billing
{
    public partial class BillingForm : BaseForm, IFormForMovableControls, IEditMenuDelete, IEditMenuNewDuplicateDelete, IExchangeEmit, IPrintableForm
    {
        #region Methodes internes

        internal static void RefreshOpenForms(TypeVAPEnum typeVAP)
        {
            // Sale maps to Sale and every other kind maps to Purchase, so a Proforma is treated as
            // a purchase when the signature grids are filtered below.
            TypeVAEnum typeVA;
            if (typeVAP == TypeVAPEnum.Sale)
            {
                typeVA = TypeVAEnum.Sale;
            }
            else
            {
                typeVA = TypeVAEnum.Purchase;
            }

            // The open forms are copied into an array first, because a refresh can open or close
            // forms and enumerating Application.OpenForms while it changes would throw.
            Form[] forms = new Form[Application.OpenForms.Count];
            int i = 0;

            foreach (Form form in Application.OpenForms)
            {
                forms[i] = form;
                i++;
            }

            foreach (Form form in forms)
            {
                if (form.Visible)
                {
                    if (!form.IsDisposed)
                    {
                        // A history form refreshes only when its formType letter matches the kind:
                        // V for sales, A for purchases and P for proformas; it keeps its selected
                        // record.
                        if (form is HistForm)
                        {
                            HistForm histForm = (HistForm)form;

                            if (typeVAP == TypeVAPEnum.Sale && histForm.formType == HistFormTypes.V)
                            {
                                histForm.RefreshContentAndMaintainRecord();
                            }
                            else if (typeVAP == TypeVAPEnum.Purchase && histForm.formType == HistFormTypes.A)
                            {
                                histForm.RefreshContentAndMaintainRecord();
                            }
                            else if (typeVAP == TypeVAPEnum.Proforma && histForm.formType == HistFormTypes.P)
                            {
                                histForm.RefreshContentAndMaintainRecord();
                            }
                        }
                        else if (form is SigForm)
                        {
                            SigForm sigForm = (SigForm)form;

                            // Only signature forms in Normal mode are scanned, and only their
                            // History grids.
                            if (sigForm.Mode == RennoRio.Forms.Sig.SigClasses.SigFormMode.Normal)
                            {
                                foreach (Control control in sigForm.MovableControls.Values)
                                {
                                    if (control is RennoRio.Forms.Sig.SigGrids.History)
                                    {
                                        RennoRio.Forms.Sig.SigGrids.History histGrid = (RennoRio.Forms.Sig.SigGrids.History)control;
                                        // For CLI, a sale skips grids flagged isForSav and a
                                        // purchase skips the unflagged ones; FOU is the reverse.
                                        // DEST never refreshes for purchases, which includes
                                        // proformas.
                                        if (sigForm.SigData.Module == _SigEnum.CLI && typeVA == TypeVAEnum.Sale && histGrid.isForSav)
                                        {
                                            continue;
                                        }
                                        else if (sigForm.SigData.Module == _SigEnum.CLI && typeVA == TypeVAEnum.Purchase && !histGrid.isForSav)
                                        {
                                            continue;
                                        }
                                        else if (sigForm.SigData.Module == _SigEnum.FOU && typeVA == TypeVAEnum.Purchase && histGrid.isForSav)
                                        {
                                            continue;
                                        }
                                        else if (sigForm.SigData.Module == _SigEnum.FOU && typeVA == TypeVAEnum.Sale && !histGrid.isForSav)
                                        {
                                            continue;
                                        }

                                        if (sigForm.SigData.Module == _SigEnum.DEST && typeVA == TypeVAEnum.Purchase)
                                        {
                                            continue;
                                        }

                                        // A grid refreshes only if it last loaded the record the
                                        // form shows, read from the column Letter1 + "Id"; for
                                        // Letter1 "X" that is column "XId".
                                        if (histGrid._lastIdFilled == sigForm.DataSourceRow[sigForm.SigData.Letter1 + "Id"].ToString())
                                        {
                                            histGrid.RefreshWithSnapshot();
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Widgets are refreshed only from version 850 on, and only when a starter main form
            // exists; just the direct children of each WidgetContainer in Hublot are checked.
            if (Globals.VersionNumber >= 850 && Globals.StarterMainFormInstance != null)
            {
                foreach (Control control in Globals.StarterMainFormInstance.Hublot.Controls)
                {
                    if (control is WidgetContainer)
                    {
                        foreach (Control control2 in control.Controls)
                        {
                            if (control2 is IRefreshBillings)
                            {
                                ((IRefreshBillings)control2).RefreshContent();
                            }
                        }
                    }
                }
            }
        }

        internal void ResetForm()
        {
            // Each tab page is disposed and its tab removed from componentContainer before the
            // list is cleared, so Dispose does not handle them again later.
            foreach (BillingTabItem tab in tabStrip.Tabs)
            {
                tab.Page.Dispose();
                componentContainer.Remove(tab);
            }

            tabStrip.Tabs.Clear();

            // Keeps the first character of moduleName and appends the engine's CHAS_SRC value, so
            // "VABC" with CHAS_SRC "Q" becomes "VQ".
            moduleName = moduleName.Substring(0, 1) + engine.PIEDS["CHAS_SRC"].ToString();

            formTypeCode = engine.Type;

            payments = null;
            PaymentsConfirmed = false;

            touchPicker = null;

            comparison = null;
            customerSupplierBox = null;

            // Removing these handlers before the reload means each one stays attached at most once
            // if the load attaches it again. Removing a handler that is not attached does nothing.
            printMenuItem.Execute -= new ButtonItemPro.ExecuteHandler(OnExecuteFirst);
            exportMenuItem.Execute -= new ButtonItemPro.ExecuteHandler(OnExecuteSecond);
            deleteMenuItem.Execute -= new ButtonItemPro.ExecuteHandler(OnExecuteThird);
            newMenuItem.Execute -= new ButtonItemPro.ExecuteHandler(OnExecuteFourth);

            FullInitialized -= new EventHandler(OnOpenCashDrawerClick);

            linesEditor = null;
            activeLinesEditor = BillingFormActiveLinesEditor.Standard;

            // The load runs again with null arguments, and then a resize and CommitEdits, so the
            // rebuilt layout is sized and its edits are committed.
            BillingFormLoad(null, null);

            OnFormLoad(null, null);

            base.OnResize(new EventArgs());

            CommitEdits();
        }

        private void HandleTransformUp(object sender, EventArgs e)
        {
            if (!engine.TransformUp())
            {
                if (!string.IsNullOrEmpty(engine.LastError))
                {
                    // Error texts that start with "1" are not shown, and neither are empty ones;
                    // the same filter is used in the Equal and Down handlers.
                    if (!engine.LastError.StartsWith("1"))
                    {
                        Dialogs.Stop(engine.LastError);
                    }
                }
            }
        }

        private void HandleTransformEqual(object sender, EventArgs e)
        {
            // Editability is read before the transform because TransformEqual can change it. When
            // the transform succeeds on a document that was not editable, Confirm is disabled.
            bool enableInEdition = engine.IsEditable;

            if (!engine.TransformEqual())
            {
                if (!string.IsNullOrEmpty(engine.LastError) && !engine.LastError.StartsWith("1"))
                {
                    Dialogs.Stop(engine.LastError);
                }
            }
            else
            {
                if (!enableInEdition)
                {
                    ConfirmButton.Enabled = false;
                }
            }
        }

        private void HandleTransformDown(object sender, EventArgs e)
        {
            if (!engine.TransformDown())
            {
                if (!string.IsNullOrEmpty(engine.LastError) && !engine.LastError.StartsWith("1"))
                {
                    Dialogs.Stop(engine.LastError);
                }
            }
        }

        private void LoadLinkedPieces(IPieceFolderView bilCB, string lineValue)
        {
            List<TorlevikComboItem> dataBase = new List<TorlevikComboItem>();
            // The first entry is always the folder passed in, so the list is never empty and
            // SelectedValue can use dataBase[0].
            dataBase.Add(new TorlevikComboItem(RennoRio.Sig.Widgets.WidgetSigBillings._N0_RelatedFolders1.ToString(), lineValue));
            // After any trailing backslash is removed, the last two path segments are dropped:
            // A\B\C\D\ becomes A\B. The value needs at least two backslashes after trimming.
            if (lineValue.EndsWith(@"\"))
            {
                lineValue = lineValue.Substring(0, lineValue.Length - 1);
            }

            int idx = lineValue.LastIndexOf(@"\");
            lineValue = lineValue.Substring(0, idx);
            idx = lineValue.LastIndexOf(@"\");
            lineValue = lineValue.Substring(0, idx);

            string target = engine.PIEDS["CHAS_SRC"].ToString();
            // CHAS_SRC is read as fixed 27-character records, and a shorter remainder is ignored.
            // In each record, characters 11 to 15 (trimmed) give a subfolder, characters 1 to 10
            // the folder leaf and characters 16 to 25 the label. A 54-character value gives two
            // records.
            while (target.Length >= 27)
            {
                string targetPath = Api.AddBS(lineValue) +
                    target.Substring(11, 5).TrimEnd() + @"\" +
                    target.Substring(1, 2 + 4 + 4);

                // A linked document is listed only if its folder exists on disk.
                if (Api.DirectoryExists(targetPath))
                {
                    dataBase.Add(new TorlevikComboItem(target.Substring(11, 5).TrimEnd() + " - " + target.Substring(16, 10), targetPath));
                }

                target = target.Substring(27);
            }

            bilCB.ComboBoxPieceLiees.DisplayMember = "Text";
            bilCB.ComboBoxPieceLiees.ValueMember = "Id";
            bilCB.ComboBoxPieceLiees.DataSource = dataBase;
            bilCB.ComboBoxPieceLiees.SelectedValue = dataBase[0].Id;

            // The combo is shown, and its change handler attached, only when at least one linked
            // folder was found. The handler is removed first, so repeated loads do not stack it.
            bilCB.ComboBoxPieceLiees.Visible = dataBase.Count > 1;

            bilCB.ComboBoxPieceLiees.SelectedValueChanged -= new EventHandler(OnLinkedPieceChanged);
            if (dataBase.Count > 1)
            {
                bilCB.ComboBoxPieceLiees.SelectedValueChanged += new EventHandler(OnLinkedPieceChanged);
            }
        }

        private void OnLinkedPieceChanged(object sender, EventArgs e)
        {
            ComboBoxExReadOnly combo = (ComboBoxExReadOnly)sender;

            if (combo.SelectedValue != null)
            {
                // The combo's grandparent control is taken to be the folder view. The cast throws
                // if the combo sits in any other parent chain.
                IPieceFolderView bilCB = (IPieceFolderView)combo.Parent.Parent;
                bilCB.SetCurrentFolder(combo.SelectedValue.ToString());
            }
        }

        public void UpdatePayments()
        {
            // Payments are refreshed only while the duplicate menu item is enabled.
            if (duplicateMenuItem.Enabled)
            {
                HandlePaymentsUpdate(null, null);
            }
        }

        private void HandlePaymentsUpdate(object sender, EventArgs e)
        {
            // Nothing happens on a read-only document or when no payments control exists.
            if (!engine.ReadOnly)
            {
                if (payments != null)
                {
                    engine.PIEDS["NET_A_PAYER"] = engine.PIEDS["NET_A_PAYER"];
                    // Reset to NotYetPrepared before focusing. If focusing does not prepare the
                    // payment, the state is unchanged and PreparePayment is called directly.
                    payments.PrepareState = BillingObjects.Payments.PrepareEnum.NotYetPrepared;
                    payments.SkipEnter = true;
                    MovableStatic.SuperFocus(payments);
                    if (payments.PrepareState == BillingObjects.Payments.PrepareEnum.NotYetPrepared)
                    {
                        payments.PreparePayment();
                    }
                }
            }
        }

        private void OnBarcodeImport(RennoRio.BarcodeTerm.BarcodeTerm barcodeTerm)
        {
            barcodeTerm.ProcessImportItems(this);

            // When the comparison editor is active and its window is undocked, that window is
            // brought to the front after the import.
            if (activeLinesEditor == BillingFormActiveLinesEditor.Comparison)
            {
                if (comparison.DockState == DetachableContainer.DockStateEnum.Undocked)
                {
                    if (comparison.FormWhenUndocked != null)
                    {
                        comparison.FormWhenUndocked.BringToFront();
                    }
                }
            }
        }

        internal void DisableEditing()
        {
            // CloseEnabled works as a one-time switch, so a second call does nothing. Payments and
            // the validate button remain usable while every other movable control and
            // accent-button child is disabled.
            if (CloseEnabled)
            {
                CloseEnabled = false;

                foreach (Control control in MovableControls.Values)
                {
                    if (control != Payments)
                    {
                        control.Enabled = false;
                    }
                }

                foreach (Control control in accentButton.Controls)
                {
                    if (control != valider)
                    {
                        control.Enabled = false;
                    }
                }
            }
        }

        private void OnShowDocumentHistory(object sender, EventArgs e)
        {
            // The history picker gets the document's sale or purchase type, journal and number.
            ReportActions.PickAndOpenFile(engine.TypeVA.ToString(), engine.Journal, engine.Piece);
        }

        internal void SubscribeVisibleChanged()
        {
            // The handler is attached only when the options text does not contain "Sans ".
            if (!Globals.OptionsValue.Contains("Sans "))
            {
                VisibleChanged += new EventHandler(OnVisibleChanged);
            }
        }

        private void OnVisibleChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Line commands go to the standard lines editor or to the comparison grid, whichever
        /// ActiveEditor names. The matching editor must not be null.
        /// </summary>
        private void OnExecuteFirst(object sender, EventArgs e)
        {
            if (ActiveEditor == BillingFormActiveLinesEditor.Standard)
            {
                linesEditor.AddRowAtEnd(sender, e);
            }
            else
            {
                comparison.Editor.AddRowAtEnd(sender, e);
            }
        }

        private void OnExecuteSecond(object sender, EventArgs e)
        {
            if (ActiveEditor == BillingFormActiveLinesEditor.Standard)
            {
                linesEditor.InsertRowAbove(sender, e);
            }
            else
            {
                comparison.Editor.InsertRowAbove(sender, e);
            }
        }

        private void OnExecuteThird(object sender, EventArgs e)
        {
            if (ActiveEditor == BillingFormActiveLinesEditor.Standard)
            {
                linesEditor.DeleteSelectedRow(sender, e);
            }
            else
            {
                comparison.Editor.DeleteSelectedRow(sender, e);
            }
        }

        private void OnExecuteFourth(object sender, EventArgs e)
        {
            if (ActiveEditor == BillingFormActiveLinesEditor.Standard)
            {
                linesEditor.DeleteRows(sender, e);
            }
            else
            {
                comparison.Editor.DeleteRows(sender, e);
            }
        }

        private void ConfigureValidateButton()
        {
            // Turns the button into a single unlock icon with no sub-items and no captions. Each
            // call attaches another Click handler.
            valider.Enabled = true;
            valider.ShowSubItems = false;
            valider.SubItems.Clear();
            valider.Config = false;
            valider.Image = Resources2.unlock32;
            valider.Text = "";
            valider.TextN = "";
            valider.TextE = "";
            valider.Click += new EventHandler(OnValidateClick);
        }

        private void OnValidateClick(object sender, EventArgs e)
        {
            string query = "";
            // The query is run with the session id and the document's lock ident. A null result
            // means the query failed, and nothing is done.
            DataSet dataSet = Api.Zselect(Globals.RepDataValue, query, new MercatorSqlParam("", Globals.SpIdValue), new MercatorSqlParam("", engine.DocLockIdent, SqlDbType.VarChar));
            if (dataSet == null)
            {
                return;
            }

            // With no rows, the same document is reopened in a new form at this form's position
            // and size, and this form closes only if the new one opened.
            if (dataSet.Tables[0].Rows.Count == 0)
            {
                BillingForm billingForm = Globals.MainInstance.OpenBillingForm(engine.TypeVA, engine.Type, engine.Id, engine.Journal, engine.Piece, "", "", this, false, false);
                if (billingForm != null)
                {
                    billingForm.Location = Location;
                    billingForm.Size = Size;
                    Close();
                }
            }
            else if (Dialogs.AnswerYesNo(string.Format(_Divers.Iif_langue(Globals.Langue, "", "", ""), dataSet.Tables[0].Rows[0][""].ToString().TrimEnd())))
            {
                // After a yes answer, a sale takes a Billing lock and any other type takes an
                // Action lock on the same ident.
                Roaming.DocType docType = engine.TypeVA == TypeVAEnum.Sale ? Roaming.DocType.Billing : Roaming.DocType.Action;
                Roaming.AcquireTypedDocLock(docType, engine.DocLockIdent);
            }
        }
        #endregion Methodes internes

        #region IExchangeEmit Membres

        public void ExchangeEmit()
        {
            // Without an engine there is nothing to send and the call is ignored.
            if (engine != null)
            {
                engine.ExchangeEmit();
            }
        }

        #endregion


        public void PrintPrev(PrintPrevEnum printMode)
        {
            // Only a form in Normal mode continues, and Print and eInvoice requests are ignored,
            // so just the other print modes reach the engine.
            if (formMode != BillingFormMode.Normal || (printMode == PrintPrevEnum.Print || printMode == PrintPrevEnum.eInvoice))
            {
                return;
            }

            if (linesEditor != null)
            {
                // Pending grid edits are ended first, using annuler, so the cell being edited is
                // part of what the engine prints.
                linesEditor.Grid.EndEditForFlush(annuler);
            }

            engine.PrintPrev(printMode, true, false);
        }

        /// <summary>
        /// After a duplicate print of a saved document, the host is given the document the same
        /// way as after a save: type, the document key (its lock ident) and 0, queued on the UI
        /// thread. Without a host nothing is sent.
        /// </summary>
        internal void ProcessTunnel()
        {
            if (Globals.TunnelInstance != null)
            {
                // For a sale, the command reads sale,"ident",0, with the ident unquoted from its
                // Fox form.
                Globals.TunnelInstance.UseBeginInvoke = true;
                Globals.TunnelInstance.DoCmd(string.Format("{0},\"{1}\",0", engine.TypeVA.ToString().ToLower(), Api.UnquoteFox(engine.DocLockIdent)));
            }
        }

        protected override void Dispose(bool disposing)
        {
            // componentContainer is disposed only on an explicit Dispose, not from a finalizer. It
            // holds the components that ResetForm did not remove.
            if (disposing)
            {
                if (componentContainer != null)
                {
                    componentContainer.Dispose();
                }
            }
            base.Dispose(disposing);
        }
    }
}
