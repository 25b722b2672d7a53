/*
 * Event handlers that drive an account-matching grid. An account code, typed or picked, is looked
 * up through Sig, and FillFromRow copies the found row into the header controls and reloads the
 * matching entries into matchTable. Users mark entries by clicking, by keyboard or by shift-click,
 * and each change ends in RefreshTotals. Shared fields carry state between handlers: isValidated
 * gates the code search, balanceTotal and lastDate hold input values compared on Leave, and
 * creditTotal keeps the loaded balance. The usual order is lookup, then FillFromRow, then
 * LoadMatches(true), then RefreshTotals.
 */
using System;
using System.Collections.Generic;

using System.Windows.Forms;
using System.Data;
using System.Drawing;

using DevComponents.DotNetBar;

using MercatorApi;

using RennoRio._BaseClasses;
using RennoRio.Sig;
using RennoRio.GridPro;

using RennoRio.Engine.Cpta;

namespace RennoRio.Forms.Booking
{
    public partial class BookingMatchingForm : BaseForm
    {
        void ScheduleInitialLoad(object sender, EventArgs e)
        {
            // Runs only when an account code is set; the load goes through TimerOneShot instead of
            // being called directly here.
            if (compte != "")
                new TimerOneShot(new EventHandler(LoadBookingData));
        }

        void LoadBookingData(object sender, EventArgs e)
        {
            SigBase sig = Sig;

            // The table comes from sig.Module and the key column from sig.Letter1 plus "0_C0". The
            // account code is passed as a 10-character Char parameter, not spliced into the SQL.
            DataSet ds = Api.Zselect(
                Globals.RepData,
                String.Format(@"SELECT * FROM {0} WHERE {1}0_C0 = @CUSTOMERID", sig.Module, sig.Letter1),
                new MercatorSqlParam("@CUSTOMERID", compte, SqlDbType.Char, 10)
                );

            // A null result or an empty first table leaves the form exactly as it was.
            if (ds == null || ds.Tables[0].Rows.Count == 0)
                return;

            FillFromRow(ds.Tables[0].Rows[0]);
            // Read after FillFromRow, so creditTotal holds the balance just loaded from the row.
            creditTotal = balanceInput2.Value;

            // Automatic match selection needs an engine and is skipped while computeTotals is set.
            if (bookingEngine != null && !computeTotals)
            {
                AutoSelectMatch();
            }
        }

        void OnDropdownEndKey(object sender, KeyEventArgs e)
        {
            // End clicks the confirm button only when it is enabled; otherwise the key is ignored.
            if (confirmButton.Enabled)
            {
                if (e.KeyCode == Keys.End)
                {
                    confirmButton.PerformClick();
                }
            }
        }

        void OnCellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            // Header cells have index -1 and are skipped, so only data cells of checked rows get
            // the highlight.
            if (e.RowIndex > -1)
            {
                if (e.ColumnIndex > -1)
                {
                    if (Convert.ToBoolean(gridView.Rows[e.RowIndex].Cells["CHECKED"].Value))
                    {
                        e.CellStyle.BackColor = Color.FromArgb(255, 226, 140);
                    }
                }
            }
        }

        void OnCellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.RowIndex > -1)
            {
                if (e.ColumnIndex > -1)
                {
                    bool bold = false;

                    // IDs above zero are shown bold green and below zero italic; zero keeps the
                    // default style. The bold flag is used by the updated-row styling below.
                    if (gridView.Columns[e.ColumnIndex].Name == "ID")
                    {
                        long id = Convert.ToInt64(gridView.Rows[e.RowIndex].Cells["ID"].Value);

                        if (id > 0)
                        {
                            e.CellStyle.ForeColor = Color.FromArgb(0, 128, 0);
                            e.CellStyle.Font = new Font(e.CellStyle.Font, FontStyle.Bold);
                            bold = true;
                        }
                        else if (id < 0)
                        {
                            e.CellStyle.Font = new Font(e.CellStyle.Font, FontStyle.Italic);
                        }
                    }

                    else if (gridView.Columns[e.ColumnIndex].Name == "PIECE_POINTAGE")
                    {
                        // The cell's own value is replaced by "V" when POINTAGE is true, or blank
                        // otherwise.
                        if (Convert.ToBoolean(gridView.Rows[e.RowIndex].Cells["POINTAGE"].Value))
                        {
                            e.Value = "V";
                        }
                        else
                        {
                            e.Value = "";
                        }
                    }

                    else if (gridView.Columns[e.ColumnIndex].Name == "E0_0")
                    {
                        bool p = Convert.ToBoolean(gridView.Rows[e.RowIndex].Cells["EPREFERRED"].Value);

                        if (p)
                        {
                            e.CellStyle.Font = new Font(e.CellStyle.Font, FontStyle.Strikeout);
                        }
                    }

                    // Styling for updated rows runs after the column rules. A bold ID cell, or an
                    // E1_1 or E2_1 cell, becomes bold italic; every other cell becomes plain
                    // italic, which replaces any strikeout or bold set above.
                    if (Convert.ToBoolean(gridView.Rows[e.RowIndex].Cells["ISUPDATED"].Value))
                    {
                        if (bold || gridView.Columns[e.ColumnIndex].Name == "E1_1" || gridView.Columns[e.ColumnIndex].Name == "E2_1")
                        {
                            e.CellStyle.Font = new Font(e.CellStyle.Font, FontStyle.Bold | FontStyle.Italic);
                            return;
                        }

                        e.CellStyle.Font = new Font(e.CellStyle.Font, FontStyle.Italic);
                    }
                }
            }
        }

        void OnCellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex > -1)
            {
                if (e.RowIndex < gridView.Rows.Count)
                {
                    // Rows already updated cannot be toggled. A positive ID returns before
                    // RefreshTotals, so those rows are never selectable.
                    if (!Convert.ToBoolean(gridView.Rows[e.RowIndex].Cells["ISUPDATED"].Value))
                    {
                        long id = Convert.ToInt64(gridView.Rows[e.RowIndex].Cells["ID"].Value);

                        if (id > 0)
                            return;

                        else if (id == 0)
                        {
                            // The grid index is mapped to the DataTable index because the view's
                            // row order can differ from matchTable's order.
                            int r = Api.DataGridViewRowToDataTableRowIndex(gridView.Rows[e.RowIndex]);

                            matchTable.Rows[r]["CHECKED"] = !Convert.ToBoolean(matchTable.Rows[r]["CHECKED"]);
                            gridView.InvalidateRow(e.RowIndex);
                        }
                        else if (id < 0)
                        {
                            // A negative ID groups rows. Every row sharing it gets the opposite of
                            // the clicked row's state: clicking an unchecked row with ID -3 checks
                            // all rows with ID -3. POINTAGE is also cleared on each of those rows.
                            bool newChecked = !Convert.ToBoolean(gridView.Rows[e.RowIndex].Cells["CHECKED"].Value);

                            foreach ( DataGridViewRow r in gridView.Rows)
                            {
                                if (Convert.ToInt64(r.Cells["ID"].Value) == id)
                                {
                                    int rr = Api.DataGridViewRowToDataTableRowIndex(r);

                                    matchTable.Rows[rr]["CHECKED"] = newChecked;
                                    matchTable.Rows[rr]["POINTAGE"] = false;

                                    gridView.InvalidateRow(r.Index);
                                }
                            }
                        }

                        RefreshTotals();
                    }
                }
            }
        }

        void OnGridKeyDown(object sender, KeyEventArgs e)
        {
            // Ctrl+B or Ctrl+Right toggles the current cell as a click would. The return stops the
            // same keystroke from reaching the Delete check.
            if (e.KeyData == (Keys.B | Keys.Control) || e.KeyData == (Keys.Right | Keys.Control))
            {
                if (gridView.CurrentCell != null)
                {
                    OnCellClick(null, new DataGridViewCellEventArgs(gridView.CurrentCell.ColumnIndex, gridView.CurrentCell.RowIndex));

                    return;
                }
            }

            if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back) 
            {
                ClearSelectedMatch();
            }
        }
        void OnGridMouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // Shift plus a left click checks every row from the current row to the clicked
                // row, inclusive and in either direction. Current row 5 and clicked row 2 checks
                // rows 2 to 5. Rows are only ever set to true, never unchecked.
                if (Control.ModifierKeys == Keys.Shift)
                {

                    if (Grid.CurrentRow != null)
                    {
                        DataGridView.HitTestInfo ci = gridView.HitTest(e.X, e.Y);

                        if (ci.RowIndex > -1)
                        {
                            int r1 = Api.Min(Grid.CurrentRow.Index, ci.RowIndex);
                            int r2 = Api.Max(Grid.CurrentRow.Index, ci.RowIndex);

                            for (int r = r1; r <= r2; r++)
                            {
                                // Here the grid cell is written directly, unlike OnCellClick,
                                // which writes to matchTable.
                                gridView.Rows[r].Cells["CHECKED"].Value = true;

                                gridView.InvalidateRow(r);
                            }

                            RefreshTotals();
                        }
                    }
                }
            }
        }

        void OnDebitChanged(object sender, EventArgs e)
        {
            // One handler serves both creditInput and amountInput; the sender decides which value
            // is stored in balanceTotal.
            if (sender == creditInput)
            {
                balanceTotal = creditInput.Value;
            }
            else
            {
                balanceTotal = amountInput.Value;
            }
        }

        void OnDebitLeave(object sender, EventArgs e)
        {
            bool pa;
            // Matches are reloaded on Leave only when the control's value differs from the one
            // stored in balanceTotal.
            if (sender == creditInput)
            {
                pa = balanceTotal != creditInput.Value;
            }
            else
            {
                pa = balanceTotal != amountInput.Value;
            }

            if (pa)
            {
                LoadMatches(false);
            }
        }

        void OnDateValueChanged(object sender, EventArgs e)
        {
            // The same pattern as the amount inputs: lastDate keeps the value of whichever date
            // control raised the event.
            if (sender == dateInput)
            {
                lastDate = dateInput.Value;
            }
            else
            {
                lastDate = dateLimitInput.Value;
            }
        }

        void OnDateLeave(object sender, EventArgs e)
        {
            // Matches are reloaded only if the date differs from lastDate.
            bool ptime;
            if (sender == dateInput)
            {
                ptime = lastDate != dateInput.Value;
            }
            else
            {
                ptime = lastDate != dateLimitInput.Value;
            }

            if (ptime)
            {
                LoadMatches(false);
            }
        }

        void OnDetailChanged(object sender, EventArgs ev)
        {
            LoadMatches(false);
        }

        void OnAmountChanged(object sender, EventArgs ev)
        {
            LoadMatches(false);
        }

        void OnReturnFocusCode(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                accountNameBox.Focus();
            }
        }

        void OnTypeKeyPress(object sender, KeyPressEventArgs e)
        {
            // The pressed key is upper-cased and compared with each item's Description. The first
            // match selects that item's ByteNumber and moves focus to the account box; a key with
            // no match does nothing.
            foreach (TorlevikComboItem mercatorComboItem in (List<TorlevikComboItem>)moduleComboBox.DataSource)
            {
                if (e.KeyChar.ToString().ToUpper() == mercatorComboItem.Description)
                {
                    moduleComboBox.SelectedValue = mercatorComboItem.ByteNumber;

                    accountNameBox.Focus();

                    return;
                }
            }
        }

        void ClearOnReset(object sender, EventArgs e)
        {
            // Ignored until fullInitialized is set, so events raised during setup do not clear the
            // form.
            if (fullInitialized)
            {
                accountNameBox.Text = "";
                infoLabel.Text = "";


                matchTable.Rows.Clear();

                RefreshTotals();
            }
        }

        void OnCodeKeyUp(object sender, KeyEventArgs e)
        {
            // Any key other than Return or Tab marks the code as edited. Tab leaves the flag
            // unchanged, and Return starts the search.
            if (e.KeyCode != Keys.Return)
            {
                if (e.KeyCode != Keys.Tab)
                {
                    isValidated = true;
                }
            }
            if (e.KeyCode == Keys.Return)
            {
                SearchByCode(sender, null);
            }
        }
        void SearchByCode(object sender, EventArgs e)
        {
            SigBase sig = Sig;

            // The flag is reset before searching, so a second Return without new typing does
            // nothing. Blank text passes null to FillFromRow, which clears the form.
            if (isValidated)
            {
                isValidated = false;

                DataRow dr = null;

                if (accountNameBox.Text.Trim() != "")
                {
                    // For the GEN module the search also passes "C0"; for other modules it passes
                    // an empty string.
                    dr = sig.Search(accountNameBox.Text.Trim(), sig.Module == _SigEnum.GEN ? "C0" : "", this);
                }

                FillFromRow(dr);
            }
        }

        void ShowOrSearch(object sender, EventArgs e)
        {
            SigBase sig = Sig;

            // With a code entered, the record is shown. With the box empty, the Search2 picker
            // runs, and a null result leaves the form unchanged.
            if (accountNameBox.Text.Trim() != "")
            {
                sig.Show(accountNameBox.Text.Trim());
            }
            else
            {
                DataRow dr = sig.Search2(sig.Module == _SigEnum.GEN ? "C0" : "");
                
                if (dr != null)
                {
                    FillFromRow(dr);
                }
            }
        }


        void UpdateLookupButton(object sender, EventArgs e)
        {
            // Once a name is shown, the lookup button gets the _catch image and is disabled. An
            // empty label re-enables it with the zoom image.
            if (infoLabel.Text != "")
            {
                accountNameBox.ButtonCustom.Image = Dialogs2.Resources2._catch;
                accountNameBox.ButtonCustom.Enabled = false;
            }
            else
            {
                accountNameBox.ButtonCustom.Image = Dialogs2.Resources2.zoom;
                accountNameBox.ButtonCustom.Enabled = true;
            }
        }

        void FillFromRow(DataRow dr)
        {
            // A null row resets the account, label, balance, current cell and all match rows.
            if (dr == null)
            {
                accountNameBox.Text = "";
                infoLabel.Text = "";

                balanceInput2.Value = 0;

                gridView.CurrentCell = null;

                matchTable.Rows.Clear();
            }
            else
            {
                // Existing rows are cleared only when there is no bookingEngine; with an engine
                // they are left in place before LoadMatches.
                if (bookingEngine == null)
                {
                    matchTable.Rows.Clear();
                }

                SigBase sig = Sig;

                accountNameBox.Text = dr[sig.Letter1 + "0_C0"].ToString();
                infoLabel.Text = dr[sig.Letter1 + "NOM_NAME"].ToString();

                // The balance is assigned while DisplayFormat is empty, and the saved format is
                // restored afterwards.
                var dv = balanceInput2.DisplayFormat;
                balanceInput2.DisplayFormat = "";

                balanceInput2.Value = Convert.ToDouble(dr[sig.Letter1 + "NOM_POINT"]);

                balanceInput2.DisplayFormat = dv;

                LoadMatches(true);

                // Column widths are auto-fitted only when the CLOSE_ON_ACCESS parameter exists and
                // equals "1".
                if (Globals.ParamsMap.ContainsKey("CLOSE_ON_ACCESS"))
                {
                    if (Globals.ParamsMap["CLOSE_ON_ACCESS"] == "1")
                    {
                        gridView.AutoFitColumnWidths(null, null);
                    }
                }

            }

            // Runs in both branches, so totals always match the cleared or reloaded rows.
            RefreshTotals();
        } 
    }
}
