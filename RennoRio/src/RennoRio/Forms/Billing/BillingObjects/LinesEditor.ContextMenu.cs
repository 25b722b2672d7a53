/*
 * Drives the billing lines grid's context menu. One handler sets each menu item's text and enabled
 * state just before the menu opens. The other handlers change the "Selected" checkbox column of
 * visible rows, copy lines to the shared clipboard held by Globals.EngineBillingVAInstance, or
 * paste from it at the current row. The selection handlers follow one pattern: record
 * Engine.IsModified, change the checkboxes, then call AcceptChanges and refresh row visibility and
 * read-only columns only if that change is what made the engine modified.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using RennoRio.Engine.Gescom;
using RennoRio.GridPro;
using RennoRio.MovableControls.Interfaces;
using Globals = RennoRio.Globals;
using _BaseClasses = RennoRio._BaseClasses;
using _Divers = RennoRio._Divers;

namespace RennoRio.Forms.Billing.BillingObjects
{
    public partial class LinesEditor : UserControl, IMovableControl, IMovableControlWithEnterStop, IControlWithFocusForEnterStop
    {
        #region Events

        /// <summary>
        /// Takes CancelEventArgs but never sets Cancel, so the menu always opens. gridMenuItemFive
        /// is enabled only when the engine is not read-only and the owner form's actionButton is
        /// enabled. Several later items copy its state, so it must be set before them.
        /// </summary>
        private void UpdateContextMenuState(object sender, CancelEventArgs e)
        {
            #region Sélection ou déselection des lignes

            // With no current cell, item one keeps the "select" label but is disabled.
            if (grid.CurrentCell != null)
            {
                // The label depends on whether the current row is already checked. A null cell
                // value converts to false and so counts as unchecked.
                if (!Convert.ToBoolean(grid.Rows[grid.CurrentCell.RowIndex].Cells["Selected"].Value))
                {
                    gridMenuItemOne.Text = _Divers.Iif_langue(Globals.Langue, "Sélectionner toutes les lignes cochées", "Sélectionner le bloc cochés sous le curseur jusqu'à la ligne de pied de document", "Select all checked lines");
                    gridMenuItemOne.Enabled = true;
                }
                else
                {
                    gridMenuItemOne.Text = _Divers.Iif_langue(Globals.Langue, "Décocher le bloc de lignes sous le curseur de la sélection sauvegardée", "Décocher le bloc de lignes sous le curseur", "Uncheck block");
                    gridMenuItemOne.Enabled = true;
                }
            }
            else
            {
                gridMenuItemOne.Text = _Divers.Iif_langue(Globals.Langue, "Sélectionner toutes les lignes cochées", "Sélectionner le bloc cochés sous le curseur jusqu'à la ligne de pied de document", "Select all checked lines");
                gridMenuItemOne.Enabled = false;
            }

            #endregion


            // This uses the same block search as SelectLineRange, so the item is enabled only when
            // that handler would find a block to fill.
            gridMenuItemTwo.Enabled = !(_Divers.GetSurroundingCheckedRows(grid) == null);

            // These conditions mirror the early returns in PasteLines: editable document,
            // clipboard data present and a current row.
            editMenu.Enabled = !Engine.isReadOnly && (OwnerForm.actionButton.Enabled) && (Globals.EngineBillingVAInstance.PastedDataSet != null) && grid.CurrentCell != null && grid.CurrentCell.RowIndex > -1;
            gridMenuItemFive.Enabled = !Engine.isReadOnly && (OwnerForm.actionButton.Enabled);
            gridMenuItemSeven.Enabled = gridMenuItemFive.Enabled;
            if (gridMenuItemEight != null)
                gridMenuItemEight.Enabled = gridMenuItemSeven.Enabled;
            if (gridMenuItemFour != null)
                gridMenuItemFour.Checked = ShowDetails;
            if (gridMenuItemNine != null)
                gridMenuItemNine.Enabled = gridMenuItemFive.Enabled;
            if (gridMenuItemTen != null)
                gridMenuItemTen.Enabled = gridMenuItemFive.Enabled;
            if (copyMenu != null)
                copyMenu.Enabled = gridMenuItemFive.Enabled;
            if (gridMenuItemTwelve != null)
                gridMenuItemTwelve.Enabled = gridMenuItemFive.Enabled;

            // Only bound columns (non-empty DataPropertyName) get the paste-everywhere action. The
            // current column's header text is appended to the label.
            if (grid.CurrentCell != null && !string.IsNullOrEmpty(grid.Columns[grid.CurrentCell.ColumnIndex].DataPropertyName))
            {
                columnMenu.Text = _Divers.Iif_langue(Globals.Langue, "Coller partout :", "Paste everywhere:", "Paste everywhere") + grid.Columns[grid.CurrentCell.ColumnIndex].HeaderText;
                columnMenu.Enabled = gridMenuItemFive.Enabled;
            }
            else
            {
                columnMenu.Text = _Divers.Iif_langue(Globals.Langue, "Coller partout :", "Paste everywhere:", "Paste everywhere");
                columnMenu.Enabled = false;
            }

            if (gridMenuItemFifteen != null)
                gridMenuItemFifteen.Enabled = gridMenuItemFive.Enabled;

            if (gridMenuItemThirteen != null)
            {
                // The footer field checked depends on the document type: Purchase reads
                // "NetAPayer", any other TypeVA reads "NetTaxeAPayer". The current row must also
                // have a non-empty Total.
                if (Engine.PIEDS[Engine.TypeVA == RennoRio.Engine.Gescom.Billing.TypeVAEnum.Purchase ? "NetAPayer" : "NetTaxeAPayer"].ToString() != string.Empty &&
                    grid.CurrentRow != null && grid.Columns.Contains(("Total")) && grid.CurrentRow.Cells["Total"].Value.ToString() != string.Empty)
                    gridMenuItemThirteen.Enabled = true;
                else
                    gridMenuItemThirteen.Enabled = false;
            }

            // The grid row index is used directly as the LinesTable row index, so this relies on
            // grid order matching table order.
            if (commentMenu != null)
                commentMenu.Enabled = grid.CurrentRow != null && LinesTable.Rows[grid.CurrentRow.Index]["Designation4"].ToString() != string.Empty;

            if (gridMenuItemSixteen != null)
            {
                var b = false;
                // Stays disabled when editing is off, a comparison is open, or the DataSet already
                // holds the temp table for this type. For example, TypeVA Purchase gives
                // "TEMPTABLE_forms_docventePurchase".
                if (gridMenuItemFive.Enabled && OwnerForm != null && OwnerForm.comparison == null)
                    b = !Engine.DataSet.Tables.Contains(string.Format("TEMPTABLE_forms_docvente{0}", Engine.TypeVA));
                gridMenuItemSixteen.Enabled = b;
            }

            if (dockMenu != null)
            {
                // The label offers the opposite of the current state: "Attach" when the comparison
                // container is undocked, "Detach" otherwise.
                if (OwnerForm.comparison.DockState == _BaseClasses.DetachableContainer.DockStateEnum.Undocked)
                    dockMenu.Text = _Divers.Iif_langue(Globals.Langue, "Attacher la fenêtre", "Attach the window", "Attach the window");
                else
                    dockMenu.Text = _Divers.Iif_langue(Globals.Langue, "Détacher la fenêtre", "Detach the window", "Detach the window");

            }

            // The Tag holds the base label, and the column header is appended after a space. The
            // return skips the reset below that disables the item.
            if (grid.CurrentCell != null)
            {
                if (!string.IsNullOrEmpty(grid.Columns[grid.CurrentCell.ColumnIndex].HeaderText) &&
                    !string.IsNullOrEmpty(grid.Columns[grid.CurrentCell.ColumnIndex].DataPropertyName))
                {
                    gridMenuItemEighteen.Enabled = true;
                    gridMenuItemEighteen.Text = gridMenuItemEighteen.Tag.ToString() + @" " + grid.Columns[grid.CurrentCell.ColumnIndex].HeaderText;
                    return;
                }
            }

            // Reached when there is no current cell or the column lacks a header or a data
            // property name.
            gridMenuItemEighteen.Enabled = false;
            gridMenuItemEighteen.Text = gridMenuItemEighteen.Tag.ToString();
        }

        /// <summary>
        /// Calls PromptAndSelectRow keyed on "SEQUENC" in both modes. Details mode also passes
        /// "PLACEHOLDER_DETAILS".
        /// </summary>
        internal void RefreshGridData(object sender, EventArgs e)
        {
            if (!ShowDetails)
            {
                grid.PromptAndSelectRow(LinesTable, "SEQUENC");
                return;
            }

            grid.PromptAndSelectRow(LinesTable, "SEQUENC", "PLACEHOLDER_DETAILS");
        }

        private void ToggleCurrentLine(object sender, EventArgs e)
        {
            if (grid.CurrentCell == null) return;

            // Snapshot taken before the toggle, so the check at the end can tell whether this
            // toggle alone changed the modified state.
            var dataModified = Engine.IsModified;

            // Inverse la sélection de la ligne courante
            grid.Rows[grid.CurrentCell.RowIndex].Cells["Selected"].Value = !Convert.ToBoolean(grid.Rows[grid.CurrentCell.RowIndex].Cells["Selected"].Value);

            // focus sur la fenêtre principale
            OwnerForm.accentButton.Focus();
            // Focus passes through the owner form's accentButton first, so the grid ends up
            // focused.
            grid.Focus();
            grid.InvalidateRow(grid.CurrentCell.RowIndex);

            // Vérifie si il y a eu une modif
            if (!dataModified)
            {
                // If the document already had edits, nothing is accepted and those pending changes
                // remain.
                if (Engine.IsModified)
                {
                    Engine.WorkingData.AcceptChanges();
                    if (ShowDetails) ApplyRowVisibility();
                    RefreshReadOnlyColumns();
                }
            }
        }

        /// <summary>
        /// Only visible rows are unchecked; hidden rows keep their state. Each changed row is
        /// repainted individually.
        /// </summary>
        private void DeselectAllLines(object sender, EventArgs e)
        {
            var dataModified = Engine.IsModified;

            // Désélectionne les lignes
            foreach (DataGridViewRow row in grid.Rows)
                if (row.Visible)
                    if (Convert.ToBoolean(row.Cells["Selected"].Value))
                    {
                        row.Cells["Selected"].Value = false;
                        grid.InvalidateRow(row.Index);
                    }

            // focus sur la fenêtre principale
            OwnerForm.accentButton.Focus();
            grid.Focus();

            // Refresh
            // Vérifie si il y a eu une modif
            if (!dataModified)
            {
                if (Engine.IsModified)
                {
                    Engine.WorkingData.AcceptChanges();
                    if (ShowDetails) ApplyRowVisibility();
                    RefreshReadOnlyColumns();
                }
            }
        }

        /// <summary>
        /// Only visible, unchecked rows are changed. Hidden rows are left as they were.
        /// </summary>
        private void SelectAllLines(object sender, EventArgs e)
        {
            var dataModified = Engine.IsModified;


            // Selectionne les lignes
            foreach (DataGridViewRow row in grid.Rows)
                if (row.Visible)
                    if (!Convert.ToBoolean(row.Cells["Selected"].Value))
                    {
                        row.Cells["Selected"].Value = true;
                        grid.InvalidateRow(row.Index);
                    }

            // focus sur la fenêtre principale
            OwnerForm.accentButton.Focus();
            grid.Focus();

            // Refresh
            // Vérifie si il y a eu une modif
            if (!dataModified)
            {
                if (Engine.IsModified)
                {
                    Engine.WorkingData.AcceptChanges();
                    if (ShowDetails) ApplyRowVisibility();
                    RefreshReadOnlyColumns();
                }
            }
        }

        /// <summary>
        /// Unlike the other selection handlers, this one moves no focus and repaints the whole grid
        /// once instead of row by row.
        /// </summary>
        private void InvertLineSelection(object sender, EventArgs e)
        {

            var dataModified = Engine.IsModified;


            // Inverse la sélection des lignes
            foreach (DataGridViewRow row in grid.Rows)
                if (row.Visible)
                    row.Cells["Selected"].Value = !Convert.ToBoolean(row.Cells["Selected"].Value);


            grid.Invalidate();

            // Refresh
            // Vérifie si il y a eu une modif
            if (!dataModified)
            {
                if (Engine.IsModified)
                {
                    Engine.WorkingData.AcceptChanges();
                    if (ShowDetails) ApplyRowVisibility();
                    RefreshReadOnlyColumns();
                }
            }
        }

        /// <summary>
        /// Checks the visible rows strictly between the two rows returned by
        /// GetSurroundingCheckedRows. For example, with bounds at rows 3 and 7, rows 4 to 6 become
        /// checked and the bounds are untouched. If the second bound is never met, every row after
        /// the first bound is checked.
        /// </summary>
        private void SelectLineRange(object sender, EventArgs e)
        {

            // Marque les blocs
            var blockRow = _Divers.GetSurroundingCheckedRows(grid);
            // No block means no change, so no modified-state handling is needed.
            if (blockRow == null) return;


            var dataModified = Engine.IsModified;

            // flag becomes true once the first bound has been passed.
            var flag = false;

            
                foreach (DataGridViewRow row in grid.Rows)
                {
                    if(!flag && row == blockRow[0])

                    {
                        flag = true;
                        continue;
                    }

                    if (flag && row == blockRow[1])
                        break;

                    if (flag)
                        if (row.Visible)
                            if (!Convert.ToBoolean(row.Cells["Selected"].Value))
                                row.Cells["Selected"].Value = true;
                }

            grid.Invalidate();


            // Vérifie si il y a eu une modif
            if (!dataModified)
            {
                if (Engine.IsModified)
                {
                    Engine.WorkingData.AcceptChanges();
                    if (ShowDetails) ApplyRowVisibility();
                    RefreshReadOnlyColumns();
                }
            }

        }

        /// <summary>
        /// Copier dans le presse papier les lignes cochées
        /// </summary>
        private void ExportSelectedLines(object sender, EventArgs e)
        {
            // Copying is skipped entirely unless Engine.AllowRounding is true.
            if (!Engine.AllowRounding)
                return;

            // Ends the current row's edit first, so checkbox values in LinesTable match what the
            // grid shows.
            grid.EndEditCurrentRow();

            if (LinesTable.Rows.Count == 0) return;

            DataTable dt = null;
            // Checked rows are taken in SEQUENC order. Clone copies only the schema, and ImportRow
            // then adds each row.
            var rows = LinesTable.Select("Selected <> 0", "SEQUENC");
            if (rows.Length > 0)
            {
                dt = LinesTable.Clone();
                foreach (var r in rows)
                    dt.ImportRow(r);
            }

            // With nothing checked, the whole table is copied.
            if (dt == null)
                dt = LinesTable.Copy();

            // The footer is copied and its columns made writable so DEVISE can be set to
            // Engine.Conversion on the copy only. The copy is sent to the clipboard with the
            // lines, the SEQUENC table copy and both type values.
            var pieds = Engine.PIEDS.Table.Copy();

            {
                foreach (DataColumn c in pieds.Columns)
                    c.ReadOnly = false;
                pieds.Rows[0]["DEVISE"] = Engine.Conversion;

                // copie dans le presse papier
                Globals.EngineBillingVAInstance.SetClipBoard(pieds, dt, Engine.SEQUENC.Table.Copy(), Engine.TypeVA, Engine.Type);
            }
        }

        /// <summary>
        /// The guards match the editMenu enabling rule in UpdateContextMenuState.
        /// </summary>
        private void PasteLines(object sender, EventArgs e)
        {
            // Coller le presse papier normal
            if (Engine.isReadOnly)
                return;

            if (Globals.EngineBillingVAInstance.PastedDataSet == null) return;

            if (grid.CurrentCell == null || grid.CurrentCell.RowIndex <= -1) return;

            // The current row index is the insertion point. The clipboard's document type and
            // first selected row index are passed back along with the data, in Paste mode.
            Globals.EngineBillingVAInstance.PasteLines(Engine, Globals.EngineBillingVAInstance.ClipBoardTypeVA, Globals.EngineBillingVAInstance.ClipBoardFirstSelectedRowIndex, Globals.EngineBillingVAInstance.PastedDataSet, grid.CurrentCell.RowIndex, null, BillingEngine.LinesPastedImportedEnum.Paste);

            // Read-only columns are recomputed after the paste.
            RefreshReadOnlyColumns();
        }

        #endregion
    }
}
