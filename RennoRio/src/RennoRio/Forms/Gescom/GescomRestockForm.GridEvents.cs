/*
 * Handles the restock grid's cell events and keeps each grid row in step with the row at the same
 * index in RestockTable. SaveCellValue and RememberClickedColumn store the cell value and the
 * column, in the fields emptyValue and pendingColumn. HandleEnterPressed reads those fields to
 * decide whether to process an entered item code or supplier code. It resolves the code through
 * sigStock or sigFou, then fills or blanks the backing DataRow through InsertItem,
 * FillItemDetails, ResetRow or ClearRowFields. HandleSearchRequest serves the button columns with
 * lookup dialogs and a supplier-choice dialog. FormatQuantityCell and PaintSearchButton adjust how
 * cells are displayed.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

using MercatorApi;
using RennoRio;
using RennoRio._BaseClasses;
using RennoRio.Interfaces;
using RennoRio.Forms;
using RennoRio.Forms.Gescom.GescomDialogs;
using RennoRio.GridPro;
using RennoRio.Delegates;
using RennoRio.Engine;
using RennoRio.Engine.Gescom;
using RennoRio.Sig;

using Dialogs2;

using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;

namespace RennoRio.Forms.Gescom
{
    public partial class GescomRestockForm : BaseForm, IPrintableForm, IStandardPrintableForm
    {
        #region delegates and event handlers
        /// <summary>
        /// Keeps the cell's current value in emptyValue, which HandleEnterPressed later writes back
        /// when it takes over a typed entry.
        /// </summary>
        private void SaveCellValue( object oSender, DataGridViewCellEventArgs e)
        {
            emptyValue = ((DataGridView)itemsGrid).Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
        }

        /// <summary>
        /// Records the column of a real cell, not a header (index -1), as pendingColumn.
        /// HandleEnterPressed only processes a column that matches this field.
        /// </summary>
        private void RememberClickedColumn( object oSender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex > -1)
            {
                if (e.RowIndex > -1)
                {
                    pendingColumn = ((DataGridView)itemsGrid).Columns[e.ColumnIndex];
                }
            }
        }

        /// <summary>
        /// Adapts plain cell event arguments to the Enter-specific type, so handlers can set
        /// BlockEnterStop, and forwards to the main overload.
        /// </summary>
        private void HandleEnterPressed( object sender, DataGridViewCellEventArgs e)
        {
            HandleEnterPressed(sender, new DataGridViewCellEventArgsForEnterPressed(e.ColumnIndex, e.RowIndex));
        }

        /// <summary>
        /// Processes Enter in two columns, selected by name: StringPool entry 4567 (item code) and
        /// 83541 (supplier code). Each is only handled when pendingColumn is that same column
        /// object, which guards against acting on a column that was not remembered first. Setting
        /// e.BlockEnterStop on a failed lookup marks the entry as rejected for the caller.
        /// </summary>
        private void HandleEnterPressed( object oSender, DataGridViewCellEventArgsForEnterPressed e)
        {
            if (e.ColumnIndex > -1)
            {
                if (e.RowIndex > -1)
                {
                    if (((DataGridView)itemsGrid).Columns[e.ColumnIndex].Name == StringPool.GetString(4567))
                    {
                        if (pendingColumn == ((DataGridView)itemsGrid).Columns[e.ColumnIndex])
                        {
                            String text = ((DataGridView)itemsGrid).Rows[e.RowIndex].Cells[StringPool.GetString(4567)].Value.ToString().TrimEnd(new Char[0]);
                            // Shortcut branch: the entry ends with the StringPool 5728 suffix and
                            // has at least one other character, so a value was typed into this row
                            // for the row above.
                            if (((text.EndsWith(StringPool.GetString(5728))) && (text.Length > 1)))
                            {
                                // Row 0 has no previous row, so the shortcut is skipped there and
                                // the text goes through the normal code lookup below.
                                if (e.RowIndex > 0)
                                {
                                    double valeur;
                                    // Only the last character is dropped before parsing. For a
                                    // one-character suffix, "2.5" plus the suffix parses to 2.5.
                                    // If the rest does not parse as a double, the normal lookup
                                    // runs instead.
                                    if (double.TryParse(text.Substring(0, text.Length - 1).Trim(), out valeur))
                                    {
                                        int m = e.RowIndex - 1;

                                        // emptyValue is swapped for the previous row's old value
                                        // in column 539. Any revert done during the recursive call
                                        // then restores that row's own value, not this row's.
                                        Object oTemp = emptyValue;
                                        emptyValue = ((DataGridView)itemsGrid).Rows[m].Cells[StringPool.GetString(539)].Value;

                                        ((DataGridView)itemsGrid).Rows[m].Cells[StringPool.GetString(539)].Value = valeur;
                                        // pendingColumn must equal column 539 before the recursive
                                        // call, or the column check at the top would skip any
                                        // handling for that column.
                                        pendingColumn = ((DataGridView)itemsGrid).Columns[StringPool.GetString(539)];

                                        // Replays Enter on column 539 of the previous row, so any
                                        // handling for that column in this method runs as if the
                                        // user had entered the value there.
                                        HandleEnterPressed(oSender, new DataGridViewCellEventArgs(((DataGridView)itemsGrid).Columns[StringPool.GetString(539)].Index, m));
                                        // After the original emptyValue is restored, it is written
                                        // back into this row's code cell. The typed shortcut text
                                        // therefore never stays as an item code.
                                        emptyValue = oTemp;

                                        ((DataGridView)itemsGrid).Rows[e.RowIndex].Cells[StringPool.GetString(4567)].Value = emptyValue;
                                        // Keeps the grid on this cell and clears pendingColumn, so
                                        // this row's entry is not processed again.
                                        e.BlockEnterStop = true;
                                        pendingColumn = null;
                                        return;
                                    }
                                }
                            }

                            // Cleared before any early return below, so every later exit leaves no
                            // column pending.
                            pendingColumn = null;

                            // double.MinValue is the starting value when no coefficient is found.
                            // It is passed by reference through SplitSuffixValue and
                            // ProcessEnteredCode, then to InsertItem.
                            double dCoefPrixChange = double.MinValue;
                            _Divers.SplitSuffixValue(ref text, StringPool.GetString(5728), out dCoefPrixChange);

                            // Grid and table rows are addressed by the same index, so the grid
                            // must show RestockTable rows in their stored order.
                            DataRow drRowInDataTable = RestockTable.Rows[e.RowIndex];

                            if (text != "")
                            {
                                DataRow drEan;
                                Boolean bForcedEan;
                                // The gammes engine handles the code first. When it returns true,
                                // it has dealt with the row itself, and the method exits without
                                // the stock lookup or row invalidation.
                                if (gammesEngine.ProcessEnteredCode(text, out drEan, out bForcedEan, ref dCoefPrixChange, sigStock, this, e, RestockTable, itemsGrid, false,
                                    new GenericDelegateVoidNoParam(DoNothing), new GenericDelegateVoid1Int(ScheduleRowFocus)))
                                {
                                    return;
                                }

                                DataRow drStock;
                                // A row supplied by ProcessEnteredCode takes precedence over a
                                // normal stock search on the text.
                                if( drEan!=null)
                                {
                                    drStock = drEan;
                                }
                                else
                                {
                                    drStock = sigStock.Search(text, "", this);
                                }

                                // Unknown code: the row is blanked and Enter is blocked so the
                                // cell can be corrected.
                                if (drStock == null)
                                {
                                    e.BlockEnterStop = true;
                                    ResetRow(drRowInDataTable);
                                }
                                else
                                {
                                    // When TryFillCellFromRow returns true, it has taken over the
                                    // row, possibly by calling HandleEnterPressed again through
                                    // the passed delegate, and the method exits.
                                    if (gammesEngine.TryFillCellFromRow(StringPool.GetString(4567), bForcedEan, drStock, ((DataGridView)itemsGrid).Rows[e.RowIndex], pendingColumn, new DataGridViewXPro.DataGridViewCellEventHandlerForEnterStop(HandleEnterPressed), e))
                                    {
                                        return;
                                    }

                                    // A refused insert blanks the row and blocks Enter, the same
                                    // way as an unknown code.
                                    if (!InsertItem(drRowInDataTable, drStock, dCoefPrixChange))
                                    {
                                        ResetRow(drRowInDataTable);
                                        e.BlockEnterStop = true;
                                    }
                                }
                            }
                            else
                            {
                                // An empty entry clears the row without blocking Enter.
                                ResetRow(drRowInDataTable);
                            }

                            ((DataGridView)itemsGrid).InvalidateRow(e.RowIndex);
                        }
                    }

                    // Supplier column: only the supplier fields are cleared or filled here. Item
                    // data set through ResetRow and InsertItem stays untouched.
                    if (((DataGridView)itemsGrid).Columns[e.ColumnIndex].Name == StringPool.GetString(83541))
                    {
                        if (pendingColumn == ((DataGridView)itemsGrid).Columns[e.ColumnIndex])
                        {
                            string text = ((DataGridView)itemsGrid).Rows[e.RowIndex].Cells[StringPool.GetString(83541)].Value.ToString().TrimEnd(new Char[0]);

                            DataRow drRowInDataTable = RestockTable.Rows[e.RowIndex];

                            // A non-empty code is looked up through sigFou. Not found clears the
                            // supplier fields and blocks Enter. Found copies the supplier data
                            // with FillItemDetails.
                            if (text != "")
                            {
                                DataRow drFou = sigFou.Search(text, "", this);

                                if (drFou == null)
                                {
                                    e.BlockEnterStop = true;
                                    ClearRowFields(drRowInDataTable);
                                }
                                else
                                {
                                    FillItemDetails(drRowInDataTable, drFou);
                                }
                            }
                            else
                            {
                                ClearRowFields(drRowInDataTable);
                            }

                            ((DataGridView)itemsGrid).InvalidateRow(e.RowIndex);
                        }
                    }
                }
            }
            // Reached on every path without an early return, so a new remember step is needed
            // before the next Enter is processed.
            pendingColumn = null;
        }

        /// <summary>
        /// Handles clicks on three button columns: item search, supplier search, and supplier
        /// choice for the row's item.
        /// </summary>
        private void HandleSearchRequest( object oSender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex > -1)
            {
                if (e.RowIndex > -1)
                {
                    if (((DataGridView)itemsGrid).Columns[e.ColumnIndex].Name == StringPool.GetString(860349))
                    {
                        // An empty code cell opens a blank stock search. When the cell already has
                        // a code, that item is shown instead.
                        if (Convert.ToString(((DataGridView)itemsGrid).Rows[e.RowIndex].Cells[StringPool.GetString(4567)].Value).Trim() == "")
                        {
                            // The selected stock row is inserted with no coefficient argument.
                            // Cancelling the search resets the row.
                            DataRow drStock = sigStock.Search2("", this);
                            DataRow drRowInDataTable = RestockTable.Rows[e.RowIndex];

                            if (drStock != null)
                            {
                                InsertItem(drRowInDataTable, drStock);
                            }
                            else
                            {
                                ResetRow(drRowInDataTable);
                            }

                            ((DataGridView)itemsGrid).InvalidateRow(e.RowIndex);
                        }
                        else
                        {
                            sigStock.Show(((DataGridView)itemsGrid).Rows[e.RowIndex].Cells[StringPool.GetString(4567)].Value.ToString());
                        }
                    }
                    else if (((DataGridView)itemsGrid).Columns[e.ColumnIndex].Name == StringPool.GetString(862424))
                    {
                        // For the supplier button, an empty supplier cell opens a search, but only
                        // while the supplier column is editable. When the column is read-only and
                        // the cell is empty, the click does nothing.
                        if (((DataGridView)itemsGrid).Rows[e.RowIndex].Cells[StringPool.GetString(83541)].Value.ToString().Trim() == "")
                        {
                            if (!(((DataGridView)itemsGrid).Columns[StringPool.GetString(83541)]).ReadOnly)
                            {
                                DataRow drFou = sigFou.Search2("", this);
                                DataRow drRowInDataTable = RestockTable.Rows[e.RowIndex];

                                if (drFou != null)
                                {
                                    FillItemDetails(drRowInDataTable, drFou);
                                }
                                else
                                {
                                    ClearRowFields(drRowInDataTable);
                                }

                                ((DataGridView)itemsGrid).InvalidateRow(e.RowIndex);
                            }
                        }
                        else
                        {
                            // A filled supplier cell shows that supplier's record, whether or not
                            // the column is read-only.
                            sigFou.Show(((DataGridView)itemsGrid).Rows[e.RowIndex].Cells[StringPool.GetString(83541)].Value.ToString());
                        }
                    }
                    else if (((DataGridView)itemsGrid).Columns[e.ColumnIndex].Name == StringPool.GetString(916814))
                    {
                        // Supplier choice needs an item code. An empty code ends the handler at
                        // once.
                        String sRef = ((DataGridView)itemsGrid).Rows[e.RowIndex].Cells[StringPool.GetString(4567)].Value.ToString();

                        if (sRef == "")
                        {
                            return;
                        }

                        String sFouNom = ((DataGridView)itemsGrid).Rows[e.RowIndex].Cells[StringPool.GetString(4546)].Value.ToString();

                        // Queries the data repository with the item code as a Char parameter. A
                        // null result ends the handler silently.
                        DataSet dsList = Api.Zselect(Globals.RepDataValue,
                            StringPool.GetString(916852),
                            new MercatorSqlParam(StringPool.GetString(171068), sRef, SqlDbType.Char) );

                        if (dsList == null)
                        {
                            return;
                        }

                        // No rows means no supplier to choose from, so a localized stop message
                        // (entry 7) is shown.
                        if (dsList.Tables[0].Rows.Count == 0)
                        {
                            Dialogs.Stop(Api.Iif_langue(Globals.Langue, 7));
                            return;
                        }

                        // Values are trimmed before the dialog shows them and before they are
                        // copied into the row.
                        Api.TrimDataTable(dsList.Tables[0]);

                        DataRow drRowInDataTable = RestockTable.Rows[e.RowIndex];

                        // The dialog title is the item code, a separator, and the supplier-name
                        // cell. The current supplier code is also passed to the dialog.
                        using (GescomAskRestockFou askFou = new GescomAskRestockFou(dsList.Tables[0], sRef + StringPool.GetString(30448) + sFouNom, ((DataGridView)itemsGrid).Rows[e.RowIndex].Cells[StringPool.GetString(83541)].Value.ToString()))
                        {
                            DialogResult result = askFou.ShowDialog(Globals.ScreenWindow);

                            // Only an OK result copies data. The copied columns mirror those that
                            // ClearRowFields blanks.
                            if (((Form)askFou).DialogResult == DialogResult.OK)
                            {
                                drRowInDataTable[StringPool.GetString(83541)] = askFou.SelectedRow[StringPool.GetString(83541)];
                                drRowInDataTable[StringPool.GetString(136190)] = askFou.SelectedRow[StringPool.GetString(136190)];
                                drRowInDataTable[StringPool.GetString(4661)] = askFou.SelectedRow[StringPool.GetString(4661)];
                                drRowInDataTable[StringPool.GetString(33167)] = askFou.SelectedRow[StringPool.GetString(33167)];
                                drRowInDataTable[StringPool.GetString(360879)] = askFou.SelectedRow[StringPool.GetString(360879)];
                                drRowInDataTable[StringPool.GetString(266976)] = askFou.SelectedRow[StringPool.GetString(266976)];
                                drRowInDataTable[StringPool.GetString(122070)] = askFou.SelectedRow[StringPool.GetString(122070)];

                                // The numbered columns with suffixes 1 to 3 are copied only when
                                // the query result contains them, so a result without them does
                                // not fail.
                                for (int iLib = 1; iLib <= 3; iLib++)
                                {
                                    if (dsList.Tables[0].Columns.Contains(StringPool.GetString(122070)+iLib.ToString()))
                                    {
                                        drRowInDataTable[StringPool.GetString(122070)+iLib.ToString()] = askFou.SelectedRow[StringPool.GetString(122070)+iLib.ToString()];
                                    }
                                }

                                drRowInDataTable[StringPool.GetString(20389)] = askFou.SelectedRow[StringPool.GetString(20389)];

                                // This column is copied only when the ParamsMap setting 210099
                                // equals entry 1878, the same rule ClearRowFields uses. Its source
                                // is column 908516 of the selected row.
                                if (Globals.ParamsMap[StringPool.GetString(210099)] == StringPool.GetString(1878))
                                {
                                    drRowInDataTable[StringPool.GetString(916679)] = askFou.SelectedRow[StringPool.GetString(908516)];
                                }
                            }

                        }
                    }
                }
            }
        }

        #endregion
        #region internal functions

        /// <summary>
        /// Fully blanks a row for a rejected or removed item. It resets the generic content, nulls
        /// the item-specific columns, then clears the supplier fields.
        /// </summary>
        private void ResetRow(DataRow drRowInDataTable)
        {
            MercatorApi.Api.DataRowResetContent(drRowInDataTable);
            drRowInDataTable[StringPool.GetString(214592)] = DBNull.Value;
            // Column 150671 is nulled only when isSecondRound is true, and otherwise keeps its
            // value.
            if (isSecondRound)
            {
                drRowInDataTable[StringPool.GetString(150671)] = DBNull.Value;
            }
            drRowInDataTable[StringPool.GetString(916586)] = DBNull.Value;
            drRowInDataTable[StringPool.GetString(847860)] = DBNull.Value;

            // Done last, so supplier fields end up empty strings or DBNull whatever
            // DataRowResetContent left in them.
            ClearRowFields(drRowInDataTable);
        }

        /// <summary>
        /// Blanks only the supplier-related columns. The two code-like columns become empty
        /// strings, and the rest become DBNull.
        /// </summary>
        private void ClearRowFields(DataRow drRowInDataTable)
        {
            drRowInDataTable[StringPool.GetString(83541)] = "";
            drRowInDataTable[StringPool.GetString(136190)] = "";
            drRowInDataTable[StringPool.GetString(4661)] = DBNull.Value;
            drRowInDataTable[StringPool.GetString(33167)] = DBNull.Value;
            drRowInDataTable[StringPool.GetString(360879)] = DBNull.Value;
            drRowInDataTable[StringPool.GetString(266976)] = DBNull.Value;
            drRowInDataTable[StringPool.GetString(122070)] = DBNull.Value;
            drRowInDataTable[StringPool.GetString(140167)] = DBNull.Value;
            drRowInDataTable[StringPool.GetString(140182)] = DBNull.Value;
            drRowInDataTable[StringPool.GetString(140197)] = DBNull.Value;
            drRowInDataTable[StringPool.GetString(20389)] = DBNull.Value;

            // Same parameter check as the dialog copy in HandleSearchRequest, so this column is
            // only managed when that setting is active.
            if (Globals.ParamsMap[StringPool.GetString(210099)] == StringPool.GetString(1878))
            {
                drRowInDataTable[StringPool.GetString(916679)] = DBNull.Value;
            }
        }

        #endregion
        #region control event handlers
        /// <summary>
        /// Sets the display format of the quantity column (4661) from the integer in column 266976
        /// of the same row. This behaves like a count of decimal places.
        /// </summary>
        private void FormatQuantityCell( object oSender, DataGridViewCellFormattingEventArgs e)
        {
            if (((DataGridView)itemsGrid).Columns[e.ColumnIndex].Name == StringPool.GetString(4661))
            {
                // When column 266976 holds DBNull, the column's default format is kept.
                if (((DataGridView)itemsGrid).Rows[e.RowIndex].Cells[StringPool.GetString(266976)].Value != DBNull.Value)
                {
                    int iFraisPort = Convert.ToInt32(((DataGridView)itemsGrid).Rows[e.RowIndex].Cells[StringPool.GetString(266976)].Value);
                    // For a count n, the format is entry 4717, plus entry 4744 when n > 0, plus
                    // entry 4747 repeated n times. With n = 0 only entry 4717 is used. With n = 2
                    // it is 4717 + 4744 + 4747 + 4747.
                    e.CellStyle.Format = StringPool.GetString(4717) + Api.Iif(iFraisPort > 0, StringPool.GetString(4744), "") + Api.Replicate(StringPool.GetString(4747), iFraisPort);
                }
            }
        }

        /// <summary>
        /// Runs before each cell of the item search button column is painted. It sets the
        /// column-wide image, and sometimes the enabled state, from that row's code cell.
        /// </summary>
        private void PaintSearchButton(object oSender, BeforeCellPaintEventArgs e)
        {
            DataGridViewHidableButtonXColumn hbxColumn = oSender as DataGridViewHidableButtonXColumn;
            if (hbxColumn != null)
            {
                if (hbxColumn.Name == StringPool.GetString(860349))
                {
                    // A null value and a blank string both count as empty, so new rows show the
                    // search image.
                    if  ((((DataGridView)itemsGrid).Rows[e.RowIndex].Cells[StringPool.GetString(4567)].Value == null) ||
                        (((DataGridView)itemsGrid).Rows[e.RowIndex].Cells[StringPool.GetString(4567)].Value.ToString().Trim() == ""))
                    {
                        hbxColumn.Image = Resources2.zoom;
                        // Enabled is only set in the empty case, where it follows the grid's
                        // ReadOnly flag. For a filled code it keeps whatever value it had before.
                        hbxColumn.Enabled = !((DataGridView)itemsGrid).ReadOnly;
                    }
                    else
                    {
                        // A filled code shows the other image, matching the click handler, which
                        // shows the existing item instead of searching.
                        hbxColumn.Image = Resources2._catch;
                    }
                }
            }
        }
        #endregion
    }
}
