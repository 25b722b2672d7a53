/*
 * Grid event handlers for the lines editor. Most of them look up columns by names from StringPool
 * and read sibling cells in the same row. Several before-paint handlers pick the image and enabled
 * state of a hidable button column from a paired cell, while the painting and formatting handlers
 * tint flagged rows, replace a tax total with a language-dependent text and disable numbered
 * button cells. The click handler records the clicked value in emptyValue and unlocks cells
 * according to Mode and checkbox columns. The key handlers pass Enter to enterStopDescriptor and
 * route Ctrl+T and Ctrl+L to other members.
 */
#region

using System;
using System.ComponentModel;
using System.Data.SqlTypes;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar.Controls;
using Dialogs2;
using MercatorApi;
using MercatorTunnel;
using RennoRio.GridPro;
using RennoRio.MovableControls.Interfaces;
using RennoRio.MovableControls.Tools;

#endregion

namespace RennoRio.Forms.Booking.BookingObjects
{
    /// <summary>
    /// Classe reprentant un editeur de lignes.
    /// </summary>
    public partial class LinesEditor : UserControl, IMovableControl, IMovableControlWithEnterStop, IControlWithFocusForEnterStop
    {
        /// <summary>
        /// Shows the zoom image when the paired cell in the row being painted is null or
        /// whitespace. In that case the button is enabled only if neither the grid nor the paired
        /// column is read-only. Otherwise it shows the catch image and is enabled even on a
        /// read-only grid. Nothing changes when the sender is not a hidable button column, its name
        /// does not match, or the paired column is missing.
        /// </summary>
        private void RefreshButtonBeforePaint(object sender, BeforeCellPaintEventArgs e)
        {
            DataGridViewHidableButtonXColumn buttonCell = sender as DataGridViewHidableButtonXColumn;
            if (buttonCell != null)
            {
                if (buttonCell.Name == StringPool.GetString(573633))
                {
                    if (grid.Columns.Contains(StringPool.GetString(27826)))
                    {
                        if (grid.Rows[e.RowIndex].Cells[StringPool.GetString(27826)].Value == null ||
                            grid.Rows[e.RowIndex].Cells[StringPool.GetString(27826)].Value.ToString().Trim() == "")
                        {
                            buttonCell.Image = Resources2.zoom;
                            buttonCell.Enabled = !grid.ReadOnly && !grid.Columns[StringPool.GetString(27826)].ReadOnly;
                        }
                        else
                        {
                            buttonCell.Image = Resources2._catch;
                            buttonCell.Enabled = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same rule for numbered button columns, but only grid.ReadOnly gates the blank case. The
        /// column's ReadOnly flag is not consulted.
        /// </summary>
        private void RefreshPairedButtonBeforePaint(object sender, BeforeCellPaintEventArgs e)
        {
            DataGridViewHidableButtonXColumn buttonCell = sender as DataGridViewHidableButtonXColumn;
            // This suffix is appended to both name prefixes, so a button column is paired with the
            // column carrying the same suffix. For example, a name ending in "3" reads the paired
            // prefix plus "3".
            string no = Api.Right(buttonCell.Name, 1);
            if (buttonCell != null)
            {
                if (buttonCell.Name == StringPool.GetString(1437388) + no)
                {
                    if (grid.Columns.Contains(StringPool.GetString(72461) + no))
                    {
                        if (grid.Rows[e.RowIndex].Cells[StringPool.GetString(72461) + no].Value == null ||
                            grid.Rows[e.RowIndex].Cells[StringPool.GetString(72461) + no].Value.ToString().Trim() == "")
                        {
                            buttonCell.Image = Resources2.zoom;
                            buttonCell.Enabled = !grid.ReadOnly;
                        }
                        else
                        {
                            buttonCell.Image = Resources2._catch;
                            buttonCell.Enabled = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Unlike RefreshButtonBeforePaint, the non-blank branch only swaps the image. Because
        /// Enabled is set on the column, it keeps whatever value the last blank row painted left on
        /// it.
        /// </summary>
        private void RefreshImageOnlyBeforePaint(object sender, BeforeCellPaintEventArgs e)
        {
            DataGridViewHidableButtonXColumn buttonCell = sender as DataGridViewHidableButtonXColumn;
            if (buttonCell != null)
            {
                if (buttonCell.Name == StringPool.GetString(948985))
                {
                    if (grid.Columns.Contains(StringPool.GetString(948955)))
                    {
                        if (grid.Rows[e.RowIndex].Cells[StringPool.GetString(948955)].Value == null ||
                            grid.Rows[e.RowIndex].Cells[StringPool.GetString(948955)].Value.ToString().Trim() == "")
                        {
                            buttonCell.Image = Resources2.zoom;
                            buttonCell.Enabled = !grid.ReadOnly;
                        }
                        else
                        {
                            buttonCell.Image = Resources2._catch;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same image-only rule as RefreshImageOnlyBeforePaint, applied to another pair of columns.
        /// </summary>
        private void RefreshLinkButtonBeforePaint(object sender, BeforeCellPaintEventArgs e)
        {
            DataGridViewHidableButtonXColumn buttonCell = sender as DataGridViewHidableButtonXColumn;
            if (buttonCell != null)
            {
                if (buttonCell.Name == StringPool.GetString(949004))
                {
                    if (grid.Columns.Contains(StringPool.GetString(948970)))
                    {
                        if (grid.Rows[e.RowIndex].Cells[StringPool.GetString(948970)].Value == null ||
                            grid.Rows[e.RowIndex].Cells[StringPool.GetString(948970)].Value.ToString().Trim() == "")
                        {
                            buttonCell.Image = Resources2.zoom;
                            buttonCell.Enabled = !grid.ReadOnly;
                        }
                        else
                        {
                            buttonCell.Image = Resources2._catch;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Enabled requires an editable grid and an owner form that is not loading. On top of that,
        /// the row's checkbox cell must be true or its style must be 2 or 3. For example, a row
        /// with style 3 and an unchecked box is enabled, while style 1 needs the box checked.
        /// </summary>
        private void UpdateEnabledFromRowFlags(object sender, BeforeCellPaintEventArgs e)
        {
            DataGridViewHidableButtonXColumn buttonCell = sender as DataGridViewHidableButtonXColumn;
            if (buttonCell != null)
            {
                if (buttonCell.Name == StringPool.GetString(1416435))
                {
                    if (grid.Columns.Contains(StringPool.GetString(72163)))
                    {
                        // Default used when the style column is absent, which leaves the checkbox
                        // as the only way to enable the button. A null style cell converts to 0,
                        // which also needs the checkbox.
                        int style = 1;
                        if (grid.Columns.Contains(StringPool.GetString(30352)))
                        {
                            style = Convert.ToInt32(grid.Rows[e.RowIndex].Cells[StringPool.GetString(30352)].Value);
                        }

                        buttonCell.Enabled = !grid.ReadOnly && !OwnerForm.isLoading && (Convert.ToBoolean(grid.Rows[e.RowIndex].Cells[StringPool.GetString(72163)].Value) || style == 2 || style == 3);
                    }
                }
            }
        }

        /// <summary>
        /// Scans the numbered checkbox columns 1 to 9 and skips any that are absent. It stops at
        /// the first checked one. For example, with columns 1 and 2 present and only 2 checked, the
        /// loop breaks at i = 2 and the button is enabled. If no checkbox is checked, or none of
        /// the columns exist, the button is disabled.
        /// </summary>
        private void EnableIfAnyFlagChecked(object sender, BeforeCellPaintEventArgs e)
        {
            DataGridViewHidableButtonXColumn buttonCell = sender as DataGridViewHidableButtonXColumn;
            if (buttonCell != null)
            {
                if (buttonCell.Name == StringPool.GetString(1412101))
                {
                    bool enable = false;

                    for (int i = 1; i <= 9; i++)
                    {
                        var index = i.ToString();

                        if (grid.Columns.Contains(StringPool.GetString(72431) + index))
                        {
                            if (Convert.ToBoolean(grid.Rows[e.RowIndex].Cells[StringPool.GetString(72431) + index].Value))
                            {
                                enable = true;
                                break;
                            }
                        }
                    }

                    buttonCell.Enabled = enable;
                }
            }
        }

        /// <summary>
        /// Skips header cells, whose row or column index is -1. Every other cell of a row whose
        /// flag column converts to true is painted with a pale yellow background.
        /// </summary>
        private void HighlightFlaggedCell(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if (e.RowIndex > -1)
            {
                if (e.ColumnIndex > -1)
                {
                    if (Convert.ToBoolean(grid.Rows[e.RowIndex].Cells[StringPool.GetString(25986)].Value))
                    {
                        e.CellStyle.BackColor = Color.FromArgb(255, 226, 140);
                    }
                }
            }
        }

        /// <summary>
        /// For one column, the displayed text follows the sign of the tax total, read as a long
        /// with null giving 0. A negative total gets one text chosen through _Divers.Iif_langue
        /// with Globals.Langue. A positive total gets another, in bold green. Zero leaves the value
        /// unchanged.
        /// </summary>
        private void FormatCellDisplay(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.RowIndex > -1)
            {
                if (e.ColumnIndex > -1)
                {
                    if (grid.Columns[e.ColumnIndex].Name == StringPool.GetString(1437405))
                    {
                        if (grid.Columns.Contains(StringPool.GetString(27796)))
                        {
                            long totalTax = Convert.ToInt64(grid.Rows[e.RowIndex].Cells[StringPool.GetString(27796)].Value);
                            if (totalTax < 0)
                            {
                                e.Value = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1442704), StringPool.GetString(117886), StringPool.GetString(764030), StringPool.GetString(1442707));
                            }
                            else if (totalTax > 0)
                            {
                                e.Value = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1442710), StringPool.GetString(577152), StringPool.GetString(12802), StringPool.GetString(1037060));
                                e.CellStyle.Font = new Font(e.CellStyle.Font, FontStyle.Bold);
                                e.CellStyle.ForeColor = Color.Green;
                            }
                            // This return happens only when the tax column exists. Without it, the
                            // same cell would also be checked against the numbered-button rule
                            // below.
                            return;
                        }
                    }

                    // Disables the numbered button cell unless the checkbox column with the same
                    // suffix exists and holds an actual bool true. The is bool test makes DBNull
                    // or null count as unchecked. The cast assumes every column with this prefix
                    // holds DataGridViewHidableButtonXCell cells.
                    if (grid.Columns[e.ColumnIndex].Name.StartsWith(StringPool.GetString(1437388)))
                    {
                        var no = Api.Right(grid.Columns[e.ColumnIndex].Name, 1);
                        var enable = grid.Columns.Contains(StringPool.GetString(72431) + no) && grid.Rows[e.RowIndex].Cells[StringPool.GetString(72431) + no].Value is bool && Convert.ToBoolean(grid.Rows[e.RowIndex].Cells[StringPool.GetString(72431) + no].Value);
                        var button = (DataGridViewHidableButtonXCell)grid.Rows[e.RowIndex].Cells[e.ColumnIndex];
                        button.Disable = !enable;
                    }
                }
            }
        }

        /// <summary>
        /// The clicked cell's current value is saved in emptyValue before any rule below runs. The
        /// handled flag lets only the first matching rule set ReadOnly, in this order: Mode 3
        /// column, numbered columns, Mode 4 column.
        /// </summary>
        private void HandleCellClick(object sender, DataGridViewCellEventArgs e)
        {
            emptyValue = grid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
            bool handled = false;
            if (Mode == 3)
            {
                if (grid.Columns[e.ColumnIndex].Name == StringPool.GetString(61836))
                {
                    // In Mode 3 this cell becomes editable only when the row's checkbox cell is
                    // true. A null checkbox converts to false and keeps it locked.
                    grid.Rows[e.RowIndex].Cells[e.ColumnIndex].ReadOnly = !Convert.ToBoolean(grid.Rows[e.RowIndex].Cells[StringPool.GetString(72384)].Value);
                    handled = true;
                }
            }
            // For example, clicking the prefixed column ending in "2" makes it editable only when
            // the checkbox column with suffix "2" is true in that row. If that checkbox column is
            // absent, ReadOnly is left untouched and handled stays false.
            if (!handled && grid.Columns[e.ColumnIndex].Name.StartsWith(StringPool.GetString(72461)))
            {
                if (grid.Columns.Contains(StringPool.GetString(72431) + Api.Right(grid.Columns[e.ColumnIndex].Name, 1)))
                {
                    var no = Api.Right(grid.Columns[e.ColumnIndex].Name, 1);
                    grid.Rows[e.RowIndex].Cells[e.ColumnIndex].ReadOnly = !Convert.ToBoolean(grid.Rows[e.RowIndex].Cells[StringPool.GetString(72431) + no].Value);
                    handled = true;
                }
            }
            if (!handled && Mode == 4)
            {
                if (grid.Columns[e.ColumnIndex].Name == StringPool.GetString(114034))
                {
                    // In mode 4 the cell stays locked when the column from mode 3 is absent or
                    // blank. A null value in that column counts as blank.
                    grid.Rows[e.RowIndex].Cells[e.ColumnIndex].ReadOnly = !grid.Columns.Contains(StringPool.GetString(61836)) || Convert.ToString(grid.Rows[e.RowIndex].Cells[StringPool.GetString(61836)].Value).TrimEnd() == "";
                }
            }
            // This runs whatever the handled flag says, so a Mode 3 click sets ReadOnly and also
            // switches comboColumn to DropDown. That style allows typed text as well as picking
            // from the list.
            if (grid.Columns[e.ColumnIndex].Name == StringPool.GetString(61836))
            {
                comboColumn.DropDownStyle = ComboBoxStyle.DropDown;
            }
        }

        /// <summary>
        /// Passes AddLine as a callback so the descriptor can add a line. When no descriptor is
        /// set, Enter does nothing here.
        /// </summary>
        private void HandleEnterPressed(object sender, EnterPressedEventArgs e)
        {
            if (enterStopDescriptor != null)
            {
                enterStopDescriptor.FocusInLinesEditor(grid, e, AddLine);
            }
        }

        /// <summary>
        /// KeyData must equal the combination exactly, so Ctrl+Shift+T does not match. Both targets
        /// are called with null sender and null arguments, so they cannot rely on either when
        /// invoked from here.
        /// </summary>
        private void HandleShortcutKeys(object sender, KeyEventArgs e)
        {
            if (e.KeyData == (Keys.T | Keys.Control))
            {
                OpenBookingSearch(null, null);
            }
            else if (e.KeyData == (Keys.L | Keys.Control))
            {
                ApplyCheckedRow(null, null);
            }
        }
    }
}
