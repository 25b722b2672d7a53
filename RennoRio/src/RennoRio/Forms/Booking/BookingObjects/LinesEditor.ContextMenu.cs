/*
 * Context-menu handlers for the booking lines grid. When the menu opens, ContextMenuOpening sets
 * each item's label and Enabled state from the current cell, the booking engine's read-only mode,
 * the owner form's action button and the shared engine instance. The check-cell handlers record
 * bookingEngine.IsModified before they edit, then call AcceptChanges afterwards if it was false,
 * so flipping checks does not by itself leave the booking marked as changed. CopyLines hands a
 * copy of the lines to Globals.EngineCptaInstance, and EditLine and InsertLoadedLine later import
 * that loaded data back only while the engine's DataSetMode equals this booking's Type.
 * ImportPiece and ImportFromList query the database for a source booking and import its lines at
 * the current row.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using MercatorApi;
using RennoRio.Engine.Cpta;
using RennoRio.GridPro;
using RennoRio.MovableControls.Interfaces;

namespace RennoRio.Forms.Booking.BookingObjects
{
    public partial class LinesEditor : UserControl, IMovableControl, IDisposable, IMovableControlWithEnterStop,
        IControlWithFocusForEnterStop
    {
        /// <summary>
        /// Runs each time the menu opens and rebuilds the items' labels and Enabled states, so
        /// nothing from an earlier opening carries over; it never cancels the opening.
        /// </summary>
        private void ContextMenuOpening(object sender, CancelEventArgs e)
        {
            // Item 1 gets one of two three-language labels, picked by Iif_langue from
            // Globals.Langue, depending on whether the current row's boolean check cell is false
            // or true; with no current cell it shows the first label and is disabled.
            if (grid.CurrentCell != null &&
                !Convert.ToBoolean(grid.Rows[grid.CurrentCell.RowIndex].Cells[StringTable.StringPool.GetString(25986)].Value))
            {
                linesMenuItem1.Text = _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(864980),
                    StringTable.StringPool.GetString(865025), StringTable.StringPool.GetString(865076));
                linesMenuItem1.Enabled = true;
            }
            else if (grid.CurrentCell != null &&
                     Convert.ToBoolean(grid.Rows[grid.CurrentCell.RowIndex].Cells[StringTable.StringPool.GetString(25986)].Value))
            {
                linesMenuItem1.Text = _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(865133),
                    StringTable.StringPool.GetString(865182), StringTable.StringPool.GetString(865237));
                linesMenuItem1.Enabled = true;
            }
            else
            {
                linesMenuItem1.Text = _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(864980),
                    StringTable.StringPool.GetString(865025), StringTable.StringPool.GetString(865076));
                linesMenuItem1.Enabled = false;
            }

            // Enabled only when GetSurroundingCheckedRows finds a pair, the same helper
            // CheckRowsBetween needs, so the item is never clickable when that handler would
            // return at once.
            linesMenuItem2.Enabled =
                !(_Divers.GetSurroundingCheckedRows(grid) == null);
            bool lineEnabled;
            // The line items need a writable booking, an enabled action button, a shared engine
            // whose DataSetMode equals this booking's Type, and a current cell on a real row;
            // EditLine and InsertLoadedLine repeat these checks before importing.
            if (!bookingEngine.IsReadOnlyMode &&
                OwnerForm.actionButtonX.Enabled &&
                Globals.EngineCptaInstance.DataSetMode == bookingEngine.Type &&
                grid.CurrentCell != null)
                lineEnabled = grid.CurrentCell.RowIndex > -1;
            else
                lineEnabled = false;
            lineMenuItem.Enabled = lineEnabled;
            lineSubMenuItem.Enabled = lineMenuItem.Enabled;
            // Adding, inserting and importing depend only on read-only mode and the action button,
            // so they stay enabled even with no current cell.
            addLineMenuItem.Enabled = !bookingEngine.IsReadOnlyMode &&
                                      OwnerForm.actionButtonX.Enabled;
            insertLineMenuItem.Enabled = addLineMenuItem.Enabled;
            // The import and check items may be null, so both are tested before use.
            if (importMenuItem != null)
                importMenuItem.Enabled = addLineMenuItem.Enabled;
            bool deleteEnabled;
            // Delete is allowed only when the grid has this column and the current row's value, as
            // a string, equals this pooled string; ImportPiece and ImportFromList use the same
            // test to choose a target DataRow.
            if (!bookingEngine.IsReadOnlyMode &&
                grid.Columns.Contains(StringTable.StringPool.GetString(27826)) && grid.CurrentRow != null && grid.CurrentRow.Index > -1)
                deleteEnabled = grid.CurrentRow.Cells[StringTable.StringPool.GetString(27826)].Value
                    .ToString() == StringTable.StringPool.GetString(4273);
            else
                deleteEnabled = false;
            deleteLineMenuItem.Enabled = deleteEnabled;
            if (checkMenuItem != null)
            {
                bool checkEnabled;
                // The check item follows another boolean cell of the current row and is disabled
                // while the owner form is loading.
                if (!OwnerForm.isLoading && !bookingEngine.IsReadOnlyMode &&
                    grid.CurrentRow != null &&
                    grid.CurrentRow.Index > -1)
                    checkEnabled = Convert.ToBoolean(grid.Rows[grid.CurrentRow.Index]
                        .Cells[StringTable.StringPool.GetString(72163)].Value);
                else
                    checkEnabled = false;
                checkMenuItem.Enabled = checkEnabled;
            }

            // If the current column has both a header and a data property, the label becomes Tag,
            // a separator and the header, and the early return skips the reset below; otherwise
            // the label goes back to the bare Tag text.
            if (grid.CurrentCell != null)
                if (!string.IsNullOrEmpty(grid.Columns[grid.CurrentCell.ColumnIndex].HeaderText))
                    if (!string.IsNullOrEmpty(grid.Columns[grid.CurrentCell.ColumnIndex].DataPropertyName))
                    {
                        columnMenuItem.Enabled = true;
                        columnMenuItem.Text = columnMenuItem.Tag.ToString() + StringTable.StringPool.GetString(5243) +
                                              grid.Columns[grid.CurrentCell.ColumnIndex].HeaderText;
                        return;
                    }

            columnMenuItem.Enabled = false;
            columnMenuItem.Text = columnMenuItem.Tag.ToString();
        }

        private void RefreshLines(object sender, EventArgs e)
        {
            // Hands the lines table to the grid's PromptAndSelectRow along with the same pooled
            // string CopyLines uses as its sort order.
            grid.PromptAndSelectRow(bookingEngine.LIGNES_C,
                StringTable.StringPool.GetString(102271));
        }

        private void ToggleCurrentRow(object sender, EventArgs e)
        {
            if (grid.CurrentCell != null)
            {
                // Taken before the flip, so AcceptChanges runs only if the engine reported no
                // change beforehand.
                bool isModified = bookingEngine.IsModified;
                grid.Rows[grid.CurrentCell.RowIndex].Cells[StringTable.StringPool.GetString(25986)].Value =
                    !Convert.ToBoolean(grid.Rows[grid.CurrentCell.RowIndex].Cells[StringTable.StringPool.GetString(25986)].Value);
                grid.InvalidateRow(grid.CurrentCell.RowIndex);
                // Focus goes to the owner form's button and back to the grid before AcceptChanges,
                // which runs last.
                OwnerForm.bleuButton.Focus();
                grid.Focus();
                if (!isModified)
                    bookingEngine.Data.AcceptChanges();
            }
        }

        /// <summary>
        /// Only cells that are currently false are set and invalidated, so rows already checked are
        /// not repainted; hidden rows are checked too, unlike in CheckRowsBetween.
        /// </summary>
        private void CheckAllRows(object sender, EventArgs e)
        {
            bool isModified = bookingEngine.IsModified;
            foreach (DataGridViewRow dataGridViewRow in grid.Rows)
            {
                if (!Convert.ToBoolean(dataGridViewRow.Cells[StringTable.StringPool.GetString(25986)].Value))
                {
                    dataGridViewRow.Cells[StringTable.StringPool.GetString(25986)].Value = true;
                    grid.InvalidateRow(dataGridViewRow.Index);
                }
            }

            OwnerForm.bleuButton.Focus();
            grid.Focus();
            if (!isModified)
                bookingEngine.Data.AcceptChanges();
        }

        private void UncheckAllRows(object sender, EventArgs e)
        {
            bool isModified = bookingEngine.IsModified;
            foreach (DataGridViewRow dataGridViewRow in grid.Rows)
            {
                if (Convert.ToBoolean(dataGridViewRow.Cells[StringTable.StringPool.GetString(25986)].Value))
                {
                    dataGridViewRow.Cells[StringTable.StringPool.GetString(25986)].Value = false;
                    grid.InvalidateRow(dataGridViewRow.Index);
                }
            }

            OwnerForm.bleuButton.Focus();
            grid.Focus();
            if (!isModified)
                bookingEngine.Data.AcceptChanges();
        }

        /// <summary>
        /// Flips every row, hidden ones included, then repaints the whole grid once; unlike the
        /// other check handlers it does not move focus.
        /// </summary>
        private void InvertAllRows(object sender, EventArgs e)
        {
            bool isModified = bookingEngine.IsModified;
            foreach (DataGridViewRow dataGridViewRow in grid.Rows)
            {
                dataGridViewRow.Cells[StringTable.StringPool.GetString(25986)].Value =
                    !Convert.ToBoolean(dataGridViewRow.Cells[StringTable.StringPool.GetString(25986)].Value);
            }

            grid.Invalidate();
            if (!isModified)
                bookingEngine.Data.AcceptChanges();
        }

        /// <summary>
        /// Checks the visible rows strictly between the two rows GetSurroundingCheckedRows returns,
        /// leaving the two bounds untouched. With bounds at rows 2 and 6, rows 3, 4 and 5 get
        /// checked if visible. If the second bound is never met after the first, the loop runs on
        /// to the last row.
        /// </summary>
        private void CheckRowsBetween(object sender, EventArgs e)
        {
            DataGridViewRow[] array = _Divers.GetSurroundingCheckedRows(grid);
            if (array == null)
                return;
            bool isModified = bookingEngine.IsModified;
            bool flag = false;
            foreach (DataGridViewRow dataGridViewRow in grid.Rows)
            {
                if (!flag && dataGridViewRow == array[0])
                    flag = true;
                else
                {
                    if (flag && dataGridViewRow == array[1])
                        break;
                    if (flag && dataGridViewRow.Visible)
                    {
                        if (!Convert.ToBoolean(dataGridViewRow.Cells[StringTable.StringPool.GetString(25986)].Value))
                            dataGridViewRow.Cells[StringTable.StringPool.GetString(25986)].Value = true;
                    }
                }
            }

            grid.Invalidate();
            if (!isModified)
                bookingEngine.Data.AcceptChanges();
        }

        private void CopyLines(object sender, EventArgs e)
        {
            // Ends the current edit first, so a value still being typed is in LIGNES_C before it
            // is copied.
            grid.EndEditCurrentRow();
            if (bookingEngine.LIGNES_C.Rows.Count == 0)
                return;
            DataTable dataTable = null;
            // Rows matching the filter are copied, in the given sort order, into a clone that has
            // the same columns but no rows; if none match, the whole table is copied.
            DataRow[] array = bookingEngine.LIGNES_C.Select(StringTable.StringPool.GetString(140225), StringTable.StringPool.GetString(102271));
            if (array.Length > 0)
            {
                dataTable = bookingEngine.LIGNES_C.Clone();
                foreach (DataRow dataRow in array)
                    dataTable.ImportRow(dataRow);
            }

            if (dataTable == null)
                dataTable = bookingEngine.LIGNES_C.Copy();
            DataTable dataTable2 = null;
            if (bookingEngine.LIGNES_C_ANA != null)
                dataTable2 = bookingEngine.LIGNES_C_ANA.Copy();
            // The copies and this booking's Type go to the shared engine instance, whose
            // DataSetMode is what the line items and EditLine compare with Type.
            Globals.EngineCptaInstance.LoadTables(dataTable, dataTable2, bookingEngine.Type);
        }

        private void EditLine(object sender, EventArgs e)
        {
            // The same guard as in ContextMenuOpening, re-checked because the engine state may
            // change while the menu is open; the only difference from InsertLoadedLine is the
            // false flag passed here.
            if (!bookingEngine.IsReadOnlyMode &&
                Globals.EngineCptaInstance.DataSetMode == bookingEngine.Type && grid.CurrentCell != null &&
                grid.CurrentCell.RowIndex > -1)
                Globals.EngineCptaInstance.ImportLinesFromDataSet(bookingEngine, Globals.EngineCptaInstance.LoadedDataSet, false,
                    grid.CurrentCell.RowIndex, null);
        }

        private void InsertLoadedLine(object sender, EventArgs e)
        {
            // The same guard written in negated form, passing true where EditLine passes false.
            if (!(bookingEngine.IsReadOnlyMode ||
                  Globals.EngineCptaInstance.DataSetMode != bookingEngine.Type ||
                  grid.CurrentCell == null || grid.CurrentCell.RowIndex <= -1))
                Globals.EngineCptaInstance.ImportLinesFromDataSet(bookingEngine, Globals.EngineCptaInstance.LoadedDataSet, true,
                    grid.CurrentCell.RowIndex, null);
        }

        private void ImportPiece(object sender, EventArgs e)
        {
            _Dialogs.DialogAskPieceRet dialogAskPieceRet = Dialogs.AskPiece(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(1438482), StringTable.StringPool.GetString(1438549), StringTable.StringPool.GetString(1438624)),
                _Dialogs.AskPieceEnum.C, bookingEngine.Type, false);
            // A null answer from the dialog ends the import with no message, as does a null query
            // result below.
            if (dialogAskPieceRet == null) return;
            DataSet dataSet = Api.Zselect(Globals.RepDataValue,
                StringTable.StringPool.GetString(1438705), new MercatorSqlParam(StringTable.StringPool.GetString(58946), dialogAskPieceRet.Journal, SqlDbType.Char, 5),
                new MercatorSqlParam(StringTable.StringPool.GetString(58963), dialogAskPieceRet.Piece));
            if (dataSet == null) return;
            if (dataSet.Tables[0].Rows.Count == 0)
            {
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(59045), StringTable.StringPool.GetString(59084), StringTable.StringPool.GetString(1438919)));
                return;
            }

            int num = -1;
            DataRow dataRow = null;
            // If the current row passes the same column test as delete, the matching LIGNES_C row
            // is the target and the index stays -1; otherwise the current cell's row index is
            // used. The grid row index addresses LIGNES_C.Rows directly, so the grid must list the
            // table's rows in the same order.
            if (grid.CurrentRow != null &&
                grid.Columns.Contains(StringTable.StringPool.GetString(27826)) &&
                grid.CurrentRow.Cells[StringTable.StringPool.GetString(27826)].Value.ToString() ==
                StringTable.StringPool.GetString(4273))
                dataRow = bookingEngine.LIGNES_C.Rows[grid.CurrentRow.Index];
            else if (grid.CurrentCell != null)
                num = grid.CurrentCell.RowIndex;

            // Only the first result row is read; its column value is converted to Int32 and passed
            // with the journal and piece the user entered.
            Globals.EngineCptaInstance.ImportLinesFromBooking(bookingEngine, Convert.ToInt32(dataSet.Tables[0].Rows[0][StringTable.StringPool.GetString(26547)]), dialogAskPieceRet.Journal,
                dialogAskPieceRet.Piece, num, dataRow);
        }

        private void ImportFromList(object sender, EventArgs e)
        {
            if (bookingEngine.IsReadOnlyMode)
                return;
            DataSet dataSet = Api.Zselect(Globals.RepDataValue,
                StringTable.StringPool.GetString(1438966), new MercatorSqlParam(StringTable.StringPool.GetString(1439), bookingEngine.Type, SqlDbType.TinyInt));
            if (dataSet != null)
            {
                if (dataSet.Tables[0].Rows.Count == 0)
                    Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(1040205), StringTable.StringPool.GetString(1040248), StringTable.StringPool.GetString(1040297)));
                else
                {
                    string text = Dialogs.AskList(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(1040352), StringTable.StringPool.GetString(1040425), StringTable.StringPool.GetString(1040500)),
                        StringTable.StringPool.GetString(4273), Globals.Langue.ToString(), StringTable.StringPool.GetString(4273), null, dataSet.Tables[0], false, true);
                    // The import goes ahead only when the chosen value differs from the pooled
                    // string passed to AskList.
                    if (!(text == StringTable.StringPool.GetString(4273)))
                    {
                        int num = -1;
                        DataRow dataRow = null;
                        if (grid.CurrentRow != null &&
                            grid.Columns.Contains(StringTable.StringPool.GetString(27826)) &&
                            grid.CurrentRow.Cells[StringTable.StringPool.GetString(27826)].Value.ToString() ==
                            StringTable.StringPool.GetString(4273))
                            dataRow = bookingEngine.LIGNES_C.Rows[grid.CurrentRow.Index];
                        else if (grid.CurrentCell != null)
                            num = grid.CurrentCell.RowIndex;

                        // The first five characters, with trailing spaces removed, give the
                        // journal, and Api.Right(text, 10) with leading spaces removed is parsed
                        // as a long for the piece; a text ending in "        42" gives piece 42.
                        // Substring throws if text is shorter than five characters, and long.Parse
                        // throws if the end is not numeric. Zero is passed where ImportPiece
                        // passes the value read from its query.
                        Globals.EngineCptaInstance.ImportLinesFromBooking(bookingEngine, 0, text.Substring(0, 5).TrimEnd(),
                            long.Parse(Api.Right(text, 10).TrimStart()), num, dataRow);
                    }
                }
            }
        }
    }
}
