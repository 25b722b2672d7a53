/*
 * Keyboard and editing-control handlers for the booking lines grid of LinesEditor.
 * HandleGridKeyDown maps shortcut keys to actions such as row analysis, booking search, row
 * editing, row toggling and filling the DCACODE cell. Most of these actions first commit the edit
 * and run HandleEnterPressed so they see current data. HandleEditingControlShowing attaches
 * key-press and value-change handlers to the combo or text box the grid shows for ACCOUNTNO,
 * DCACODE and DESCRIPTION. Several of those handlers copy ACCOUNTNO and DESCRIPTION from the row
 * above. Two value-change handlers defer their work through a TimerOneShot, guarded by the
 * isInitializing and columnResetPending flags.
 */
using System;
using System.Windows.Forms;

namespace RennoRio.Forms.Booking.BookingObjects
{
    public partial class LinesEditor
    {
        /// <summary>
        /// Blocks are tried in order, and each one that acts marks the key handled and returns, so
        /// later shortcuts are not examined.
        /// </summary>
        private void HandleGridKeyDown(object sender, KeyEventArgs e)
        {
            // The Enter-stop shortcut is active only when a stop key is configured and the button
            // column exists.
            if(enterStopKey != Keys.None && buttonColumn != null)
            {
                if(e.KeyData == enterStopKey)
                {
                    if(grid.CurrentRow != null)
                    {
                        // When the CMD column exists the method returns here even if the row's
                        // button is disabled, so the key then reaches none of the shortcuts below.
                        if(grid.Columns.Contains("CMD"))
                        {
                            var button = (GridPro.DataGridViewHidableButtonXCell)grid.CurrentRow.Cells["CMD"];
                            if(!button.Disable)
                            {
                                // The pending edit is committed and the Enter logic runs on the
                                // current cell before the row's analysis opens, so it shows
                                // up-to-date data.
                                grid.EndEdit();
                                HandleEnterPressed(sender, new GridPro.DataGridViewCellEventArgsForEnterPressed(grid.CurrentCell.ColumnIndex, grid.CurrentCell.RowIndex));
                                ShowRowAnalysis(grid.CurrentRow.Index);

                                e.Handled = true;
                            }
                            return;
                        }
                    }
                }
            }

            if(e.KeyCode == Keys.T)
            {
                // Modifiers must equal Control exactly, so Ctrl+Shift+T does not match; the same
                // holds for Ctrl+L and Ctrl+B.
                if(e.Modifiers == Keys.Control)
                {
                    if(grid.Columns.Contains("ACCOUNTNO"))
                    {
                        if(grid.CurrentCell != null)
                        {
                            grid.EndEdit();
                            HandleEnterPressed(sender, new GridPro.DataGridViewCellEventArgsForEnterPressed(grid.CurrentCell.ColumnIndex, grid.CurrentCell.RowIndex));
                            OpenBookingSearch(null, null);
                            e.Handled = true;
                            return;
                        }
                    }
                }
            }

            if(e.KeyCode == Keys.L)
            {
                if(e.Modifiers == Keys.Control)
                {
                    if(grid.CurrentCell != null)
                    {
                        // Row editing is refused while the owner form is loading or the engine is
                        // in read-only mode, and is offered only for rows whose ANALYTIC cell
                        // converts to true.
                        if(!OwnerForm.isLoading && !bookingEngine.IsReadOnlyMode)
                        {
                            if(grid.CurrentRow != null)
                            {
                                if(grid.CurrentRow.Index > -1)
                                {
                                    if(Convert.ToBoolean(grid.Rows[grid.CurrentRow.Index].Cells["ANALYTIC"].Value))
                                    {
                                        grid.EndEdit();
                                        HandleEnterPressed(sender, new GridPro.DataGridViewCellEventArgsForEnterPressed(grid.CurrentCell.ColumnIndex, grid.CurrentCell.RowIndex));
                                        EditBookingRow(grid.CurrentCell.RowIndex);
                                        e.Handled = true;
                                        return;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            if(e.KeyCode == Keys.B)
            {
                if(e.Modifiers == Keys.Control)
                {
                    if(grid.CurrentCell != null)
                    {
                        // ToggleCurrentRow is called without committing the edit or running
                        // HandleEnterPressed first, unlike the shortcuts above.
                        ToggleCurrentRow(null, null);
                        e.Handled = true;
                        return;
                    }
                }
            }

            // The key code's enumeration name is compared with the configured sign string, and a
            // match acts only in the DCACODE column, where it writes D straight into the cell; the
            // credit sign below does the same with C.
            if(e.KeyCode.ToString() == Globals.DebitSign)
            {
                if(grid.CurrentCell != null)
                {
                    if(grid.CurrentCell.OwningColumn.Name == "DCACODE")
                    {
                        grid.CurrentCell.Value = "D";
                        e.Handled = true;
                        return;
                    }
                }
            }

            if(e.KeyCode.ToString() == Globals.CreditSign)
            {
                if(grid.CurrentCell != null)
                {
                    if(grid.CurrentCell.OwningColumn.Name == "DCACODE")
                    {
                        grid.CurrentCell.Value = "C";
                        e.Handled = true;
                        return;
                    }
                }
            }

            if(e.KeyCode == Keys.End)
            {
                if(e.Modifiers == Keys.None) //sinon un shift end passe aussi, idem pour control end.
                {
                    e.Handled = true; //on le fait en tout premier sinon on passe de telle sorte que GridG.CurrentCell devient null
                    grid.EndEdit();
                    OwnerForm.EndKeyAction(e);
                }
            }
        }

        private void HandleEditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            if(e.Control is DevComponents.DotNetBar.Controls.ComboBoxEx)
            {
                if(grid.Columns[grid.CurrentCell.ColumnIndex].Name == "ACCOUNTNO")
                {
                    // Handlers are attached only while GridGen marks ACCOUNTNO editable.
                    if(!GridGen.Columns["ACCOUNTNO"].ReadOnly)
                    {
                        var cbo = (DevComponents.DotNetBar.Controls.ComboBoxEx)e.Control;
                        // Unsubscribing before subscribing leaves one subscription, because the
                        // grid reuses its editing controls from cell to cell.
                        cbo.SelectedValueChanged -= HandleComboValueChanged;
                        cbo.SelectedValueChanged += HandleComboValueChanged;
                        cbo.KeyPress -= HandleComboKeyPress;
                        cbo.KeyPress += HandleComboKeyPress;
                        return;
                    }
                }
            }

            if(e.Control is DevComponents.DotNetBar.Controls.ComboBoxEx)
            {
                if(grid.Columns[grid.CurrentCell.ColumnIndex].Name == "DCACODE")
                {
                    if(!GridGen.Columns["DCACODE"].ReadOnly)
                    {
                        var cbo = (DevComponents.DotNetBar.Controls.ComboBoxEx)e.Control;
                        cbo.SelectedValueChanged -= ResetColumnDataBinding;
                        cbo.SelectedValueChanged += ResetColumnDataBinding;
                        cbo.KeyPress -= CopyCellFromRowAboveOnKeyPress;
                        cbo.KeyPress += CopyCellFromRowAboveOnKeyPress;
                        return;
                    }
                }
            }

            // Reached for DCACODE only when the block above did not return, that is when GridGen
            // marks DCACODE read-only.
            if(e.Control is DevComponents.DotNetBar.Controls.ComboBoxEx)
            {
                if(grid.Columns[grid.CurrentCell.ColumnIndex].Name == "DCACODE")
                {
                    var cbo = (DevComponents.DotNetBar.Controls.ComboBoxEx)e.Control;
                    cbo.DropDownWidth = 250;
                    cbo.MinimumColumnWidth = 54;
                    cbo.DisplayMembers = "C;D";
                    cbo.KeyPress -= UppercaseKeyPress;
                    cbo.KeyPress += UppercaseKeyPress;
                    return;
                }
            }

            // The DESCRIPTION text box gets HandleSpaceKeyPress, which may fill the cell from the
            // row above.
            if(e.Control is TextBox)
            {
                if(grid.Columns[grid.CurrentCell.ColumnIndex].Name == "DESCRIPTION")
                {
                    var Tb = (TextBox)e.Control;
                    Tb.KeyPress -= HandleSpaceKeyPress;
                    Tb.KeyPress += HandleSpaceKeyPress;
                }
            }
        }

        private void HandleSpaceKeyPress(object sender, KeyPressEventArgs e)
        {
            // When the space key is hit on an empty cell of a line after the first one,
            // the line's description is copied from the previous line's description.
            if(e.KeyChar == ' ' && grid.CurrentRow != null)
            {
                // The first row has no row above, so a space is typed normally there.
                if(grid.CurrentRow.Index > 0)
                {
                    // Copying happens when Type is above 2 and the row above has an ACCOUNTNO
                    // other than 1; otherwise only when the trimmed description above is exactly
                    // SIZE_OF_ACCOUNTSTYPES long. Example: with Type 1 and that parameter at 4, a
                    // description above of "ABCD  " trims to length 4 and is copied, while "AB" is
                    // not.
                    bool showDialogForLine1;
                    if(bookingEngine.Type > 2 && MercatorApi.Api.ConvertToInt32(grid.Rows[grid.CurrentRow.Index - 1].Cells["ACCOUNTNO"].Value) != 1)
                        showDialogForLine1 = true;
                    else
                        showDialogForLine1 = grid.Rows[grid.CurrentRow.Index - 1].Cells["DESCRIPTION"].Value.ToString().TrimEnd().Length == int.Parse(Globals.ParamsMap["SIZE_OF_ACCOUNTSTYPES"]);

                    if(showDialogForLine1)
                    {
                        if(grid.CurrentCell != null)
                        {
                            // Only an empty cell is filled: e.Handled drops the space, ACCOUNTNO
                            // is copied too when that column exists, and the TAB keystroke moves
                            // focus past the filled cell.
                            if(grid.CurrentCell.EditedFormattedValue.ToString() == "")
                            {
                                e.Handled = true;
                                if(grid.Columns.Contains("ACCOUNTNO"))
                                {
                                    grid.Rows[grid.CurrentRow.Index].Cells["ACCOUNTNO"].Value = grid.Rows[grid.CurrentRow.Index - 1].Cells["ACCOUNTNO"].Value;
                                }
                                grid.Rows[grid.CurrentRow.Index].Cells["DESCRIPTION"].Value = grid.Rows[grid.CurrentRow.Index - 1].Cells["DESCRIPTION"].Value;
                                System.Windows.Forms.SendKeys.Send("{TAB}");
                            }
                        }
                    }
                }
            }
        }

        private void UppercaseKeyPress(object sender, KeyPressEventArgs e)
        {
            // Only c and d are changed, so 'd' becomes 'D' and every other character passes
            // unchanged.
            if("cdCD".Contains(e.KeyChar.ToString()))
            {
                e.KeyChar = e.KeyChar.ToString().ToUpper().ToCharArray()[0];
            }
        }

        private void HandleComboKeyPress(object sender, KeyPressEventArgs e)
        {
            var Cbo = (DevComponents.DotNetBar.Controls.ComboBoxEx)sender;
            // A data source of exactly three TorlevikComboItem entries enables quick selection: a
            // key equal to an item's description after upper-casing, or to the text of its
            // ByteNumber, writes that ByteNumber to ACCOUNTNO and moves to DESCRIPTION.
            if(Cbo.DataSource is System.Collections.Generic.List<_BaseClasses.TorlevikComboItem>)
            {
                if(((System.Collections.Generic.List<_BaseClasses.TorlevikComboItem>)Cbo.DataSource).Count == 3)
                {
                    foreach(_BaseClasses.TorlevikComboItem Item in (System.Collections.Generic.List<_BaseClasses.TorlevikComboItem>)Cbo.DataSource)
                    {
                        if(e.KeyChar.ToString().ToUpper() == Item.Description || e.KeyChar.ToString() == Item.ByteNumber.ToString())
                        {
                            grid.CurrentRow.Cells["ACCOUNTNO"].Value = Item.ByteNumber;
                            if(grid.Columns.Contains("DESCRIPTION"))
                            {
                                grid.CurrentCell = grid.CurrentRow.Cells["DESCRIPTION"];
                            }
                        }
                    }
                }
            }

            // A space on any row but the first copies ACCOUNTNO from the row above; this check
            // runs whether or not a quick-selection match happened above.
            if(e.KeyChar == ' ')
            {
                if(grid.CurrentRow != null)
                {
                    if(grid.CurrentRow.Index > 0)
                    {
                        grid.Rows[grid.CurrentRow.Index].Cells["ACCOUNTNO"].Value = grid.Rows[grid.CurrentRow.Index - 1].Cells["ACCOUNTNO"].Value;

                        // && binds tighter than ||, so only TAB is sent when DESCRIPTION is
                        // absent, or when the row above has ACCOUNTNO 1 and a trimmed description
                        // not exactly SIZE_OF_ACCOUNTSTYPES long; otherwise the description above
                        // is copied too. Unlike HandleSpaceKeyPress, bookingEngine.Type plays no
                        // part.
                        if(!grid.Columns.Contains("DESCRIPTION") || MercatorApi.Api.ConvertToInt32(grid.Rows[grid.CurrentRow.Index - 1].Cells["ACCOUNTNO"].Value) == 1 && grid.Rows[grid.CurrentRow.Index - 1].Cells["DESCRIPTION"].Value.ToString().TrimEnd().Length != int.Parse(Globals.ParamsMap["SIZE_OF_ACCOUNTSTYPES"]))
                        {
                            System.Windows.Forms.SendKeys.Send("{TAB}");
                        }
                        else
                        {
                            // The current cell moves to DESCRIPTION before the value is written,
                            // so the TAB leaves from there.
                            grid.CurrentCell = grid.Rows[grid.CurrentRow.Index].Cells["DESCRIPTION"];
                            grid.Rows[grid.CurrentRow.Index].Cells["DESCRIPTION"].Value = grid.Rows[grid.CurrentRow.Index - 1].Cells["DESCRIPTION"].Value;
                            System.Windows.Forms.SendKeys.Send("{TAB}");
                        }
                    }
                }
            }
        }

        private void HandleComboValueChanged(object sender, EventArgs e)
        {
            // While isInitializing is set, value changes return at once, so only one deferred copy
            // is pending at a time.
            if(isInitializing)
            {
                return;
            }

            // The row index passed to the timer is read back by CopyRowAfterDelay from the timer's
            // Tag. The flag stays set until that method's last line; if it throws before then, the
            // flag stays set.
            isInitializing = true;
            // the value must be updated
            new _BaseClasses.TimerOneShot(CopyRowAfterDelay, grid.CurrentCell.RowIndex);
        }

        private void CopyRowAfterDelay(object sender, EventArgs e)
        {
            var oTimerOneShot = (_BaseClasses.TimerOneShot)sender;
            // The same index addresses the grid and the LIGNES_C rows, so the code treats the two
            // as lined up by position.
            var index = Convert.ToInt32(oTimerOneShot.Tag);
            // EndEdit commits the combo's choice before the row is read.
            grid.EndEdit();

            var acCode = bookingEngine.LIGNES_C.Rows[index]["ACCOUNTNO"];
            var dcaCode = bookingEngine.LIGNES_C.Rows[index]["DCACODE"];

            object oDCACode = null;

            // little trick, we neeed again this value
            if(bookingEngine.LIGNES_C.Columns.Contains("DCACODECOPY"))
                oDCACode = bookingEngine.LIGNES_C.Rows[index]["DCACODECOPY"];

            // InsertAccount runs on the row, then ACCOUNTNO, DCACODE and, when present,
            // DCACODECOPY are written back with the values read before the call, so those columns
            // end up as they were before it.
            bookingEngine.InsertAccount(null, (System.Data.DataRow)null, bookingEngine.LIGNES_C.Rows[index]);
            bookingEngine.LIGNES_C.Rows[index]["ACCOUNTNO"] = acCode;
            bookingEngine.LIGNES_C.Rows[index]["DCACODE"] = dcaCode;

            if(bookingEngine.LIGNES_C.Columns.Contains("DCACODECOPY"))
            {
                bookingEngine.LIGNES_C.Rows[index]["DCACODECOPY"] = oDCACode;
            }

            // The row is repainted with the new values before the guard is cleared.
            grid.InvalidateRow(index);
            isInitializing = false;
        }

        private void ResetColumnDataBinding(object sender, EventArgs e)
        {
            // columnResetPending is not cleared here, so later value changes return at once until
            // other code clears it.
            if(columnResetPending)
                return;
            else
                columnResetPending = true;

            // this is the only fix that i have found in order to update the resource
            grid.Columns["DCACODE"].DataPropertyName = "";

            var Cbo = (DevComponents.DotNetBar.Controls.ComboBoxEx)sender;
            // The combo's selected value is handed to a TimerOneShot, so OnTimerElapsed gets it
            // after the delay rather than inside this event.
            var TmOS = new _BaseClasses.TimerOneShot(OnTimerElapsed, Cbo.SelectedValue);
        }
    }
}
