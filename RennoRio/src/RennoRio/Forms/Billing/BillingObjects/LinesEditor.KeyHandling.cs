/*
 * Handles key presses in the billing lines grid. HandleGridKeyDown runs the shortcut handling
 * first, then suppresses the key while the quantity cell of certain linked lines is current.
 * HandleGridShortcutKeys handles Ctrl+B and Ctrl+R, blocks keys on header rows, and turns Delete
 * or Backspace on an idle combo column into an edit. It also sends keypad plus and minus to
 * AdjustCellValue and passes End to the owner form. AdjustCellValue steps a quantity, rescales the
 * price and replays the enter-pressed path, with the ClickedColumn and emptyValue fields
 * temporarily swapped.
 */
using System;
using System.Data;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.AdvTree;

using RennoRio.GridPro;
using RennoRio.Forms.Billing.BillingObjects;
using RennoRio.MovableControls.Interfaces;

namespace RennoRio.Forms.Billing.BillingObjects 
{
    #region LinesEditor
    public partial class LinesEditor : UserControl, IMovableControl, IMovableControlWithEnterStop, IControlWithFocusForEnterStop
	{
		private void HandleGridKeyDown(object sender, KeyEventArgs e)
		{
			// Shortcut handling may already set e.Handled; the check below can only add
			// suppression, never clear it.
			HandleGridShortcutKeys(sender, e);

            // Because && binds tighter than ||, there are two cases, both on QUANTITE. Either
            // NO_STOCK_DECRESE is set and the row has a BLD_LGN_PRIMARY_KEY, or
            // SHOULD_DECR_STOCK_WHEN_BILL is "0" and the row has a BLD_FOR_PRIMARY_KEY. The
            // RowIndex bound skips grid rows with no LinesTable row.
            if (Globals.OptionsValue.Contains("NO_STOCK_DECRESE") && (grid.CurrentCell != null && (grid.CurrentCell.OwningColumn.Name == "QUANTITE" && LinesTable.Columns.Contains("BLD_LGN_PRIMARY_KEY") && grid.CurrentCell.RowIndex < LinesTable.Rows.Count && LinesTable.Rows[grid.CurrentCell.RowIndex]["BLD_LGN_PRIMARY_KEY"].ToString() != "")) || Globals.ParamsMap["SHOULD_DECR_STOCK_WHEN_BILL"] == "0" && grid.CurrentCell != null && grid.CurrentCell.OwningColumn.Name == "QUANTITE" && grid.CurrentCell.RowIndex < LinesTable.Rows.Count && LinesTable.Rows[grid.CurrentCell.RowIndex]["BLD_FOR_PRIMARY_KEY"].ToString() != "")
			{
				e.Handled = true;
			}
        }

		private void HandleGridShortcutKeys(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.B && e.Modifiers == Keys.Control && grid.CurrentCell != null)
			{
				// Ctrl+B returns without setting e.Handled, so the grid still receives the key.
				ToggleCurrentLine(null, null);
				return;
			}	
			if (e.KeyCode == Keys.R && e.Modifiers == Keys.Control && grid.CurrentCell != null)
			{
                e.Handled = true;

                // Committing the edit first makes OnCellEnterPressed work on the value just typed
                // rather than the pre-edit value.
                grid.EndEdit();

                OnCellEnterPressed(sender, new DataGridViewCellEventArgsForEnterPressed(grid.CurrentCell.ColumnIndex, grid.CurrentCell.RowIndex));

				ShowPieceHistory(null, null);

				return;
			}

			// On rows whose REF_ART starts with "#HEADER#/", every key except an unmodified End is
			// swallowed, including Delete and the keypad keys below.
			if (e.KeyCode != Keys.End || e.Modifiers != Keys.None)
			{
				if (grid.CurrentRow != null)
				{
					if (grid.CurrentRow.Cells["REF_ART"].Value != null)
					{
						if (grid.CurrentRow.Cells["REF_ART"].Value != DBNull.Value)
						{
							if (grid.CurrentRow.Cells["REF_ART"].Value.ToString().StartsWith("#HEADER#/"))
							{
								e.Handled = true;
								return;
							}
						}
					}
				}
			}

			if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
			{
				if (grid.CurrentCell != null)
				{
					if (grid.CurrentCell.OwningColumn is DevComponents.DotNetBar.Controls.DataGridViewComboBoxExColumn)
					{
						if (!grid.CurrentCell.OwningColumn.ReadOnly)
						{
							if (!grid.CurrentCell.IsInEditMode)
							{
								e.Handled = true;

								// BeginEdit(false) opens the combo editor without selecting its
								// text, and the queued backspace then reaches that editor.
								grid.BeginEdit(false);

								SendKeys.Send("{BACKSPACE}");
								return;
							}
						}
					}
				}
			}

			if (e.KeyCode == Keys.Add)
			{
				// Keypad plus acts only on a non-empty QUANTITE cell, and only when
				// SHOW_STOCK_IN_BILLING_FORM is absent or not "0". Otherwise the key goes on to
				// the grid.
				if (!Globals.ParamsMap.ContainsKey("SHOW_STOCK_IN_BILLING_FORM") || Globals.ParamsMap["SHOW_STOCK_IN_BILLING_FORM"] != "0")
				{
					if (grid.CurrentCell != null)
					{
						if (grid.Columns[grid.CurrentCell.ColumnIndex].Name == "QUANTITE")
						{
							if (Convert.ToString(grid.CurrentCell.Value) != "")
							{
								e.Handled = true;

								AdjustCellValue(true);


								return;
							}
						}
					}
				}
			}

			if (e.KeyCode == Keys.Subtract)
			{
				if (!Globals.ParamsMap.ContainsKey("SHOW_STOCK_IN_BILLING_FORM") || Globals.ParamsMap["SHOW_STOCK_IN_BILLING_FORM"] != "0")
				{
					if (grid.CurrentCell != null)
					{
                        if (grid.Columns[grid.CurrentCell.ColumnIndex].Name == "QUANTITE")
						{
							if (Convert.ToString(grid.CurrentCell.Value) != "")
							{
								e.Handled = true;

                                AdjustCellValue(false);

								return;
							}
						}
					}

				}
			}

			if (e.KeyCode == Keys.End && e.Modifiers == Keys.None)
			{
				e.Handled = true;
				grid.EndEdit();
                // EndEdit commits any pending value before the owner form handles End.
                OwnerForm.EndKeyAction(e);
			}
        }

        internal void AdjustCellValue(bool add)
        {

            int row_index = grid.CurrentCell.RowIndex;

            // Nothing is changed on a read-only engine, an empty quantity, a line flagged
            // DONT_HANDLE_STOCK, or when the grid lacks the quantity column.
            if (Engine.ReadOnly ||
                LinesTable.Rows[row_index]["QUANTITE"].ToString() == "" ||
                Convert.ToBoolean(LinesTable.Rows[row_index]["DONT_HANDLE_STOCK"]) ||
                !grid.Columns.Contains(Engine.quantityColumn))
                return;

            DataRow dr_commande_from_ligne;

            if (LinesTable.Columns.Contains("BLD_LGN_PRIMARY_KEY"))
            {
                if (LinesTable.Rows[row_index]["BLD_LGN_PRIMARY_KEY"].ToString() != "")
                {
                    // For a line with a BLD_LGN_PRIMARY_KEY, the step is redirected to the row
                    // FindParentRow returns, if any. That index is then used for both grid.Rows
                    // and LinesTable.Rows.
                    dr_commande_from_ligne = FindParentRow(LinesTable.Rows[row_index]);
                    if (dr_commande_from_ligne != null)
                        row_index = MercatorApi.Api.DataRowIndexInDataTable(dr_commande_from_ligne);
                }

            }

            // The shared emptyValue field is saved here and restored after RaiseEnterPressed.
            // Meanwhile it holds the quantity before the step.
            object old_current_quantity_value = emptyValue;

            emptyValue = grid.Rows[row_index].Cells[Engine.quantityColumn].Value;

            // The step is IS_MODIFIED_Q when that column exists and its value, rounded to N_DEC_Q,
            // is nonzero; otherwise it is 1. Example: quantity 5 with IS_MODIFIED_Q 2.5 gives 7.5
            // on add or 2.5 on subtract, and with IS_MODIFIED_Q 0 an add gives 6.
            double new_quantité = LinesTable.Columns.Contains("IS_MODIFIED_Q") && System.Math.Round(Convert.ToDouble(LinesTable.Rows[row_index]["IS_MODIFIED_Q"]), Globals.N_DEC_Q) != 0 ? (Convert.ToDouble(grid.Rows[row_index].Cells[Engine.quantityColumn].Value) + Convert.ToDouble(LinesTable.Rows[row_index]["IS_MODIFIED_Q"]) * (add ? 1 : -1)) : Convert.ToDouble(grid.Rows[row_index].Cells[Engine.quantityColumn].Value) + (add ? 1 : -1);
             

            grid.Rows[row_index].Cells[Engine.quantityColumn].Value = new_quantité;

            // If it's "Quantité", then "Prix" is proportional.
            if (Engine.quantityColumn == "QUANTITE" && Engine.LIGNES.Columns.Contains("PRIX"))
            {
                // A zero old quantity skips the rescale, avoiding division by zero. Example: PRIX
                // 30 at quantity 3 becomes 40 at quantity 4.
                if (Convert.ToDouble(emptyValue) != 0)
                    Engine.LIGNES.Rows[row_index]["PRIX"] = System.Math.Round(Convert.ToDouble(Engine.LIGNES.Rows[row_index]["PRIX"]) * new_quantité / Convert.ToDouble(emptyValue), Globals.N_DEC_Q);
            }

            // ClickedColumn is set only while RaiseEnterPressed runs so the handler treats this as
            // an edit of the quantity column.
            ClickedColumn = grid.Columns[Engine.quantityColumn];

            RaiseEnterPressed(grid, new DataGridViewCellEventArgs(grid.Columns[Engine.quantityColumn].Index, row_index));

            // Both swapped fields are restored so later enter-pressed handling sees their earlier
            // values.
            emptyValue = old_current_quantity_value;
            ClickedColumn = null;
        }
	}
    #endregion
}
