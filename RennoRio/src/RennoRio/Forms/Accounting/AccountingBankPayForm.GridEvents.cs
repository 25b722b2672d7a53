/*
 * Handles the grid and menu events of a bank payment form that has a master grid and a detail
 * grid, backed by two tables in bankPayData. Clicks and edits in either grid keep the two grids'
 * IsSelectedInvoice checkboxes in step and then call RecalculateMasterAmount or RecalculateTotals.
 * The isBusy and isBulkChecking flags are set around bulk writes so the handlers that react to
 * single cell changes stay idle meanwhile. A StateEdition of -1 marks a detail row as disabled: it
 * is struck out, left unselected and excluded from select-all.
 */
#region using

using DevComponents.DotNetBar.Controls;
using System.Windows.Forms;
using RennoRio.GridPro;
using RennoRio.Interfaces;
using RennoRio.Validators;
using RennoRio.Sig;

using System;
using System.Data;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;

using RennoRio._BaseClasses;

#endregion

namespace RennoRio.Forms.Accounting
{
    public partial class AccountingBankPayForm : BaseForm, IPrintableForm, IStandardPrintableForm
    {
        #region Control events

        private void HandleEscapeKey(Object sender, KeyEventArgs e)
        {
            // Only Escape is marked handled, so it does not reach the form's default key
            // processing; all other keys pass through.
            if (e.KeyCode == Keys.Escape)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Left empty on purpose so a bad cell value in the master grid does not bring up the
        /// grid's default error dialog.
        /// </summary>
        private void OnMasterGridDataError(Object sender, DataGridViewDataErrorEventArgs e)
        {
        }

        private void PopulateComboEditor(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            if (e.Control is DataGridViewComboBoxExEditingControl)
            {
                if (detailGrids.GridMaster.CurrentRow != null)
                {
                    DataGridViewComboBoxExEditingControl d = (DataGridViewComboBoxExEditingControl)e.Control;
                    // Only the editor bound to AccountingReference gets a new list; other combo
                    // editors keep their own data source.
                    if (d.ValueMember == "AccountingReference")
                    {
                        List<TorlevikComboItem> l1 = new List<TorlevikComboItem>();
                        // The current master row's Payment text is split on commas, with no
                        // trimming, so "A,B" gives two items, "A" and "B", each used as both value
                        // and text.
                        string mdpaiements = detailGrids.GridMaster.CurrentRow.Cells["Payment"].Value.ToString();

                        foreach (string s in mdpaiements.Split(','))
                        {
                            l1.Add(new TorlevikComboItem(s, s));
                        }
                        d.DataSource = l1;
                    }
                }
            }
        }

        private void ShowSigOnCellClick(Object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex > -1)
            {
                if (e.ColumnIndex > -1)
                {
                    if (detailGrids.GridMaster.Columns[e.ColumnIndex].Name == "Invoices")
                    {
                        // The row's _AccountType chooses which SigBase is opened, and the row's
                        // AccountingReference is passed to it.
                        SigBase monsig = _SigsStatic.SigByAccountType(Convert.ToInt32(detailGrids.GridMaster.Rows[e.RowIndex].Cells["_AccountType"].Value));
                        monsig.Show(detailGrids.GridMaster.Rows[e.RowIndex].Cells["AccountingReference"].Value.ToString());
                    }
                }
            }
        }

        private void ValidateDetailCell(Object sender, DataGridViewCellValidatingEventArgs e)
        {
            if (e.RowIndex > -1)
            {
                if (e.ColumnIndex > -1)
                {
                    if (detailGrids.GridDetails.Columns[e.ColumnIndex].Name == "Amount")
                    {
                        // A value of exactly "0" skips the check, so zero is always accepted even
                        // if IsValidCode would reject it.
                        if (e.FormattedValue.ToString() != "0")
                        {
                            if (!ControlValidator.IsValidCode(e.FormattedValue.ToString()))
                            {
                                detailGrids.GridDetails.Rows[e.RowIndex].ErrorText = _Divers.Iif_langue(Globals.Langue, "Montant incorrect", "Incorrect amount", "");
                                // Cancelling keeps the user in the cell until the value passes;
                                // the row error text stays until ClearDetailCellError clears it.
                                e.Cancel = true;
                            }
                        }
                    }
                }
            }
        }

        private void ClearDetailCellError(Object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex > -1)
            {
                if (e.ColumnIndex > -1)
                {
                    if (detailGrids.GridDetails.Columns[e.ColumnIndex].Name == "Amount")
                    {
                        // Clears the message set by ValidateDetailCell once an Amount edit has
                        // been accepted.
                        detailGrids.GridDetails.Rows[e.RowIndex].ErrorText =
                            "";
                    }

                    // Only changes to Amount or Payment affect the master total, so only they
                    // trigger a recalculation.
                    if (detailGrids.GridDetails.Columns[e.ColumnIndex].Name == "Amount" ||
                        detailGrids.GridDetails.Columns[e.ColumnIndex].Name == "Payment")
                    {
                        RecalculateMasterAmount();
                    }
                }
            }
        }

        private void OpenExistingBooking(Object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex > -1)
            {
                if (e.ColumnIndex > -1)
                {
                    if (detailGrids.GridDetails.Columns[e.ColumnIndex].Name == "Invoices")
                    {
                        // The four values that identify the booking are read from the clicked
                        // detail row and handed to the main window, which opens it.
                        int AccountType = Convert.ToInt32(detailGrids.GridDetails.Rows[e.RowIndex].Cells["_AccountType"].Value);
                        int _DocumentType = Convert.ToInt32(detailGrids.GridDetails.Rows[e.RowIndex].Cells["DocumentType"].Value);
                        string RefDoc = detailGrids.GridDetails.Rows[e.RowIndex].Cells["Invoice"].Value.ToString();
                        long AccountID = Convert.ToInt64(detailGrids.GridDetails.Rows[e.RowIndex].Cells["AccountID"].Value);
                        Globals.MainInstance.ShowBookingExisting(AccountType, _DocumentType, RefDoc, AccountID, "", null);
                    }
                }
            }
        }

        private void ToggleSelectAllDetails(Object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex > -1)
            {
                if (e.ColumnIndex > -1)
                {
                    // isBusy is true while SyncMasterSelection writes the master checkbox, so that
                    // write is not pushed back down to every detail row.
                    if (isBusy == false)
                    {
                        if (detailGrids.GridMaster.CurrentRow != null)
                        {
                            if (detailGrids.GridMaster.Columns[e.ColumnIndex].Name == "IsSelectedInvoice")
                            {
                                // Set during the loop so SyncMasterSelection ignores each detail
                                // write; it recalculates once after the loop instead.
                                isBulkChecking = true;
                                foreach (DataGridViewRow rr in detailGrids.GridDetails.Rows)
                                {
                                    // A detail row is checked only if the master row is checked
                                    // and the detail row is not disabled; for example, a checked
                                    // master with a row whose StateEdition is -1 leaves that row
                                    // unchecked.
                                    rr.Cells["IsSelectedInvoice"].Value = (Convert.ToBoolean(detailGrids.GridMaster.CurrentRow.Cells["IsSelectedInvoice"].Value) && Convert.ToInt32(rr.Cells["StateEdition"].Value) != -1);
                                }
                                isBulkChecking = false;
                                RecalculateMasterAmount();
                            }
                        }
                    }
                }
            }
        }

        private void SyncMasterSelection(Object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex > -1)
            {
                if (e.ColumnIndex > -1)
                {
                    if (isBulkChecking == false)
                    {
                        if (detailGrids.GridMaster.CurrentRow != null)
                        {
                            if (detailGrids.GridDetails.Columns[e.ColumnIndex].Name == "IsSelectedInvoice")
                            {
                                // somme ends true if any detail row is checked, and zero ends true
                                // only if none is.
                                bool somme = false;
                                bool zero = true;
                                foreach (DataGridViewRow rr in detailGrids.GridDetails.Rows)
                                {
                                    somme = somme | Convert.ToBoolean(rr.Cells["IsSelectedInvoice"].Value);
                                    zero = zero & !Convert.ToBoolean(rr.Cells["IsSelectedInvoice"].Value);
                                }

                                // The master checkbox becomes true when at least one detail row is
                                // checked, and false when none is.
                                if (somme == true)
                                {
                                    isBusy = true;
                                    detailGrids.GridMaster.CurrentRow.Cells["IsSelectedInvoice"].Value = true;
                                    isBusy = false;
                                }
                                else if (zero == true)
                                {
                                    isBusy = true;
                                    detailGrids.GridMaster.CurrentRow.Cells["IsSelectedInvoice"].Value = false;
                                    isBusy = false;
                                }
                                RecalculateMasterAmount();
                                // Returns early so a selection change does not fall through to the
                                // Credit check below.
                                return;
                            }
                            // Toggling Credit changes whether Payment is subtracted, so the master
                            // amount is recalculated.
                            if (detailGrids.GridDetails.Columns[e.ColumnIndex].Name == "Credit")
                            {
                                RecalculateMasterAmount();
                            }
                        }
                    }
                }
            }
        }

        private void FormatDetailCell(Object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.RowIndex > -1)
            {
                if (e.ColumnIndex > -1)
                {
                    // Disabled rows (StateEdition -1) get a struck-out font in every column.
                    if (Convert.ToInt32(detailGrids.GridDetails.Rows[e.RowIndex].Cells["StateEdition"].Value) == -1)
                    {
                        e.CellStyle.Font = new Font(e.CellStyle.Font, FontStyle.Strikeout);
                    }

                    if (detailGrids.GridDetails.Columns[e.ColumnIndex].Name == "_DateDebit" ||
                        detailGrids.GridDetails.Columns[e.ColumnIndex].Name == "_DateCredit")
                    {
                        // A stored date of 1 January 1900 is swapped for DateTime.MinValue before
                        // the cell is formatted.
                        if (Convert.ToDateTime(e.Value) == new DateTime(1900, 1, 1))
                        {
                            e.Value = DateTime.MinValue;
                        }
                    }
                    else if (detailGrids.GridDetails.Columns[e.ColumnIndex].Name == "Invoices")
                    {
                        // The Invoices button is disabled for rows with an empty Invoice; the
                        // empty catch ignores rows where that value cannot be read, for example
                        // when it is null.
                        DataGridViewHidableButtonXCell c = (DataGridViewHidableButtonXCell)detailGrids.GridDetails.Rows[e.RowIndex].Cells[(e.ColumnIndex)];
                        try
                        {
                            c.Disable = (detailGrids.GridDetails.Rows[e.RowIndex].Cells["Invoice"].Value.ToString() == "");
                        }
                        catch
                        {
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Empty for the same reason as OnMasterGridDataError: detail grid data errors are ignored
        /// without a dialog.
        /// </summary>
        private void OnDetailGridDataError(Object sender, DataGridViewDataErrorEventArgs e)
        {
        }

        private void OnSelectAllClick(object sender, EventArgs e)
        {
            // A menu item whose Name contains "SelectAll" sets the flags to false, and any other
            // item sets them to true.
            bool iss = !(((ToolStripMenuItem)sender).Name.Contains("SelectAll"));
            // Both flags are set because the DataTables are written directly, so the grid handlers
            // would otherwise react to each row; totals are recalculated once at the end.
            isBusy = true;
            isBulkChecking = true;
            foreach (DataRow r in bankPayData.Tables[0].Rows)
            {
                r["IsSelectedInvoice"] = iss;
            }
            foreach (DataRow r in bankPayData.Tables[1].Rows)
            {
                r["IsSelectedInvoice"] = iss;
            }
            isBusy = false;
            isBulkChecking = false;
            RecalculateTotals();
        }

        private void OnDetailSelectAllClick(object sender, EventArgs e)
        {
            // Uses the same naming rule as OnSelectAllClick but only changes the visible detail
            // rows, with no guard flags and no recalculation here.
            bool iss = !(((ToolStripMenuItem)sender).Name.Contains("SelectAll"));
            foreach (DataGridViewRow r in detailGrids.GridDetails.Rows)
            {
                r.Cells["IsSelectedInvoice"].Value = iss;
            }
        }

        private void OnDisableRowClick(object sender, EventArgs e)
        {
            if (detailGrids.GridDetails.CurrentRow != null)
            {
                // -1 marks the row disabled; unchecking it drops its amount from the master total.
                detailGrids.GridDetails.CurrentRow.Cells["StateEdition"].Value = -1;
                detailGrids.GridDetails.CurrentRow.Cells["IsSelectedInvoice"].Value = false;
                RecalculateMasterAmount();

                // Redraws the row so FormatDetailCell applies or removes the strikeout right away.
                detailGrids.GridDetails.InvalidateRow(detailGrids.GridDetails.CurrentRow.Index);
            }
        }

        private void OnEnableRowClick(object sender, EventArgs e)
        {
            if (detailGrids.GridDetails.CurrentRow != null)
            {
                // 0 brings the row back into use, and it is checked again so it counts toward the
                // master total.
                detailGrids.GridDetails.CurrentRow.Cells["StateEdition"].Value = 0;
                detailGrids.GridDetails.CurrentRow.Cells["IsSelectedInvoice"].Value = true;
                RecalculateMasterAmount();

                detailGrids.GridDetails.InvalidateRow(detailGrids.GridDetails.CurrentRow.Index);
            }
        }

        private void UpdateContextMenuState(Object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (detailGrids.GridDetails.CurrentRow != null)
            {
                string Invoice = detailGrids.GridDetails.CurrentRow.Cells["Invoice"].Value.ToString();
                int state = Convert.ToInt32(detailGrids.GridDetails.CurrentRow.Cells["StateEdition"].Value);
                // ctxPaye is offered only for an active row that has an invoice, and ctxPasPaye
                // only for a disabled one, so each row offers at most one of them.
                detailGrids.GridDetails.ContextMenuStripGrid.Items["ctxPaye"].Enabled = (Invoice != "" && state != -1);
                detailGrids.GridDetails.ContextMenuStripGrid.Items["ctxPasPaye"].Enabled = (Invoice != "" && state == -1);
            }
            else
            {
                // With no current row, both items are disabled.
                detailGrids.GridDetails.ContextMenuStripGrid.Items["ctxPaye"].Enabled = false;
                detailGrids.GridDetails.ContextMenuStripGrid.Items["ctxPasPaye"].Enabled = false;
            }
        }

        private void LayoutButtons(Object sender, EventArgs e)
        {
            // The export button is centred and the other two sit at fixed offsets from the right
            // edge; for Width 1000 and an export width of 100, export is at 450, cancel at 715 and
            // save at 847.
            exportButton.Left = (Width - exportButton.Width) / 2;
            cancelButton.Left = Width - 285;
            saveButton.Left = Width - 153;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Rebuilds every master row's Amount from its selected detail rows and puts the sum of all
        /// master amounts into totalAmount.
        /// </summary>
        void RecalculateTotals()
        {
            isBusy = true;
            double solde=0;
            foreach (DataRow r in bankPayData.Tables[0].Rows)
            {
                // The reference is unquoted before it is placed inside the quoted Select filter.
                string s = MercatorApi.Api.UnquoteSql( r["AccountingReference"].ToString());
                double montant=0;
                // The filter column is named by the master row's _AccountType value, and it must
                // equal the master row's reference.
                foreach (DataRow r2 in  bankPayData.Tables[1].Select(String.Format("{0}='{1}'", r["_AccountType"], s)))
                {
                     if (Convert.ToBoolean(r2["IsSelectedInvoice"]) == true)
                     {
                         // Each selected detail adds its Amount, and a credit row also subtracts
                         // its Payment; for example, Amount 100 with Payment 30 and Credit true
                         // adds 70.
                         montant += MercatorApi.Api.ConvertToDouble(r2["Amount"]);
                         if (Convert.ToBoolean(r2["Credit"]) == true)
                             montant -= MercatorApi.Api.ConvertToDouble(r2["Payment"]);
                     }
                }
                // Unselected detail rows add nothing, so a master row with none selected is set to
                // 0.
                MercatorApi.Api.SmartReplace(r, "Amount", montant);
                solde += montant;
            }
            totalAmount.Value = solde;
            isBusy = false;
        }

        #endregion
    }
}
