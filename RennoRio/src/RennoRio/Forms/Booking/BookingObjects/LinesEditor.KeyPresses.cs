using System;
using System.Windows.Forms;
using RennoRio;
using RennoRio._BaseClasses;
using RennoRio.GridPro;
using RennoRio.MovableControls.Interfaces;

namespace RennoRio.Forms.Booking.BookingObjects
{
    public partial class LinesEditor : System.Windows.Forms.UserControl,
        IMovableControl,
        IMovableControlWithEnterStop,
        IControlWithFocusForEnterStop
    {
        // One-shot timer: applies the delayed value to the current line
        private void OnTimerElapsed(object sender, EventArgs e)
        {
            TimerOneShot TS_ = (TimerOneShot)sender;

            // The grid's current row index is used directly as the index into LIGNES_C, so grid
            // rows and LIGNES_C rows must stay in the same order. The timer's Tag carries the side
            // value to store.
            bookingEngine.LIGNES_C.Rows[grid.CurrentRow.Index]["COMPTE_DEBIT_OU_CREDIT"] = TS_.Tag;
            OwnerForm.RefreshAmounts();

            // This rebinds the column to its data field, and clearing the flag marks the column
            // reset as done.
            grid.Columns["COMPTE_DEBIT_OU_CREDIT"].DataPropertyName = "COMPTE_DEBIT_OU_CREDIT";
            columnResetPending = false;
        }

        /// <summary>
        /// On the SPACE character, the cell of the row above is copied down.
        /// </summary>
        private void CopyCellFromRowAboveOnKeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == ' ')
            {
                if (grid.CurrentRow != null)
                {
                    // The first row has nothing above it to copy.
                    if (grid.CurrentRow.Index > 0)
                    {
                        grid.Rows[grid.CurrentRow.Index].Cells["COMPTE_DEBIT_OU_CREDIT"].Value = grid.Rows[grid.CurrentRow.Index - 1].Cells["COMPTE_DEBIT_OU_CREDIT"].Value;
                        // After copying, focus moves to the next cell as if the user had pressed
                        // Tab.
                        SendKeys.Send("{TAB}");
                    }
                }
            }
        }


        /// <summary>
        /// Manage the money pad sign
        /// </summary>
        private void HandleAmountKeyRefused(object sender,
            KeyPressedRefusedEventArgs e)
        {
            char lastChar = e.KeyChar;
            String sLastChar = lastChar.ToString().ToUpper();

            // Convert.ToInt32 throws if IS_FACTURE is DBNull or not numeric.
            int is_facture = Convert.ToInt32(bookingEngine.PIEDS_C["IS_FACTURE"]);

            // When IS_FACTURE is 3, the credit and debit signs do not set the side, and the key
            // falls through to the date check below.
            if ((is_facture != 3 && sLastChar == Globals.CreditSign))
            {
                if (grid.Columns.Contains("COMPTE_DEBIT_OU_CREDIT"))
                {
                    grid.Rows[e.RowIndex].Cells["COMPTE_DEBIT_OU_CREDIT"].Value = "[C]";
                    currentColumn = grid.Columns["smalldebittext"];
                    return;
                }


            }

            if (is_facture != 3 && sLastChar == Globals.DebitSign)
            {
                if (grid.Columns.Contains("COMPTE_DEBIT_OU_CREDIT"))
                {
                    grid.Rows[e.RowIndex].Cells["COMPTE_DEBIT_OU_CREDIT"].Value = "[D]";
                    currentColumn = grid.Columns["smalldebittext"];
                    return;
                }

            }

            // Both date fields of the row above are copied into the data row, and the row is
            // redrawn so the bound grid shows the new date; the amount being typed is left alone.
            if (sLastChar == "\"") // In Date, take the date above
            {
                // The first row has no row above, so the key does nothing there.
                if (e.RowIndex > 0)
                {
                    bookingEngine.LIGNES_C.Rows[e.RowIndex]["DATE_ECRITURE"] = bookingEngine.LIGNES_C.Rows[e.RowIndex - 1]["DATE_ECRITURE"];
                    bookingEngine.LIGNES_C.Rows[e.RowIndex]["DATE_ECRITURE_NORMALISATION"] = bookingEngine.LIGNES_C.Rows[e.RowIndex - 1]["DATE_ECRITURE_NORMALISATION"];
                    grid.InvalidateRow(e.RowIndex);

                    SendKeys.Send("{TAB}");
                }
            }
        }

        /// <summary>
        /// Manage space character : copy the cell of the row above
        /// </summary>
        private void CopyRowAboveOnSpace(object sender,
            KeyPressedRefusedEventArgs e)
        {
            if (e.KeyChar == ' ')
            {
                if (e.RowIndex > 0)
                {
                    grid.Rows[e.RowIndex].Cells[StringTable.StringPool.GetString(29513)]
                        .Value = grid.Rows[e.RowIndex - 1].Cells[StringTable.StringPool.GetString(29513)].Value;

                    SendKeys.Send("{TAB}");
                }

                // A space is consumed even on the first row, where nothing is copied.
                return;
            }
        }

    }
}
