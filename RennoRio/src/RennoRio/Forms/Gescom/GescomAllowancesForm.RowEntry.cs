/*
 * Handles row-level editing in an allowances grid bound to the DataTable Dt. It checks codes typed
 * into the SIGNAGRT, SIGNIM and SIGMD columns when Enter is pressed, and handles clicks on the DCA
 * and DCC search buttons. It sets each search button's image and enabled state before painting,
 * highlights rows, and adds or inserts rows. Codes are looked up through StockSig or TargetSig; a
 * match is written into the row by PopulateItemRow, ApplyDefaultValues or ApplyDetailDefaults, and
 * a miss blanks the code together with its RS1 label column. Every handler uses the grid row index
 * directly as the Dt row index, so grid rows must stay in the same order as table rows.
 */
using System;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using Dialogs2;
using MercatorApi;
using RennoRio.Engine.Gescom;
using RennoRio.Interfaces;
using RennoRio.Sig;
using RennoRio.GridPro;
using RennoRio._BaseClasses;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using RennoRio.Delegates;

namespace RennoRio.Forms.Gescom
{
    public partial class GescomAllowancesForm : BaseForm, IPrintableForm, IStandardPrintableForm
    {

        #region Private Methods...

        #region Events...

        /// <summary>
        /// Runs when Enter is pressed in a cell, and only for real cells, since header cells have
        /// negative indexes. Each case acts only when the field GridColumn holds exactly the column
        /// being edited, so an Enter press in any other column does nothing here.
        /// </summary>
        private void HandleEnterPressed(object sender, DataGridViewCellEventArgsForEnterPressed e)
        {
            if (e.ColumnIndex > -1)
            {
                if (e.RowIndex > -1)
                {
                    switch (grid.Columns[e.ColumnIndex].Name)
                    {
                        #region SIGNAGRT...

                        case "SIGNAGRT":

                            if (GridColumn != grid.Columns[e.ColumnIndex])
                                break;
                            // GridColumn is cleared before the lookup. As a result,
                            // TryFillCellFromRow below receives null as its column argument. A
                            // re-entry through the HandleEnterPressed delegate passed to it also
                            // stops at the guard above unless GridColumn has been set again.
                            GridColumn = null;

                            string signAgrt = grid.Rows[e.RowIndex].Cells["SIGNAGRT"].Value.ToString().TrimEnd();

                            //We can't use SelectedRows.Count because we work a cells 
                            DataRow drMain = Dt.Rows[e.RowIndex];

                            if (signAgrt != "")
                            {
                                DataRow drAgrt = null;
                                bool isDelDisabled;
                                double enteredRate = 0;

                                // GammesEngine.ProcessEnteredCode gets the code first. If it
                                // returns true, the handler returns at once and skips the StockSig
                                // lookup, the row update and the repaint. enteredRate starts at 0,
                                // and the isDelDisabled value it hands back is later forwarded to
                                // TryFillCellFromRow.
                                if (GammesEngine.ProcessEnteredCode(signAgrt,
                                                                        out drAgrt,
                                                                        out isDelDisabled,
                                                                        ref enteredRate,
                                                                        StockSig,
                                                                        this,
                                                                        e,
                                                                            Dt,
                                                                            grid,
                                                                            false,
                                                                            new GenericDelegateVoidNoParam(DoNothing),
                                                                            new GenericDelegateVoid1Int(ScheduleRowFocus)))
                                {
                                    return;
                                }

                                // Only codes that ProcessEnteredCode did not take reach this
                                // direct StockSig lookup, which is called with an empty second
                                // argument.
                                DataRow article = StockSig.Search(signAgrt, "", this);


                                // Besides blanking the code and its RS1AGRT label, a miss sets
                                // e.BlockEnterStop on the event arguments. SIGNIM and SIGMD below
                                // follow the same pattern.
                                if (article == null)
                                {
                                    //Aucun article pour cette signature alors effacer les champs...

                                    e.BlockEnterStop = true;

                                    drMain["SIGNAGRT"] = "";

                                    drMain["RS1AGRT"] = "";
                                }
                                else
                                {
                                    // If TryFillCellFromRow returns true, the handler also ends
                                    // early, without PopulateItemRow and without repainting the
                                    // row.
                                    if (GammesEngine.TryFillCellFromRow("SIGNAGRT",
                                                                            isDelDisabled,
                                                                            article,
                                                                            grid.Rows[e.RowIndex],
                                                                            GridColumn,
                                                                            new DataGridViewXPro.DataGridViewCellEventHandlerForEnterStop(
                                                                                HandleEnterPressed),
                                                                            e))
                                    {
                                        return;
                                    }


                                    PopulateItemRow(drMain, article);
                                }
                            }
                            else
                            {
                                // A code that is empty or only trailing spaces trims to "".
                                // Clearing the code therefore always clears its label too.
                                drMain["SIGNAGRT"] = "";

                                drMain["RS1AGRT"] = "";
                            }

                            // The new values were written to the DataRow rather than to the cells,
                            // so the row is repainted to show them.
                            grid.InvalidateRow(e.RowIndex);

                            break;
                        #endregion

                        #region SIGNIM...

                        // Works like SIGNAGRT, but looks the code up through TargetSig, fills a
                        // match with ApplyDefaultValues, and leaves GridColumn set.
                        case "SIGNIM":

                            if (GridColumn != grid.Columns[e.ColumnIndex])
                                break;

                            string signMag = grid.Rows[e.RowIndex].Cells["SIGNIM"].Value.ToString().TrimEnd();

                            DataRow drMag = Dt.Rows[e.RowIndex];

                            if (signMag != "")
                            {
                                DataRow articleMag = TargetSig.Search(signMag, "", this);


                                if (articleMag == null)
                                {
                                    //Aucun article pour cette signature alors effacer les champs...

                                    e.BlockEnterStop = true;

                                    drMag["SIGNIM"] = "";

                                    drMag["RS1IM"] = "";
                                }
                                else
                                {
                                    ApplyDefaultValues(drMag, articleMag);
                                }
                            }
                            else
                            {
                                drMag["SIGNIM"] = "";

                                drMag["RS1IM"] = "";
                            }

                            grid.InvalidateRow(e.RowIndex);

                            break;

                        #endregion

                        #region SIGMD...

                        // Works like SIGNIM, except that a match is filled through
                        // ApplyDetailDefaults and RS1MD is the label cleared on a miss.
                        case "SIGMD":

                            if (GridColumn != grid.Columns[e.ColumnIndex])
                                break;

                            string signMode = grid.Rows[e.RowIndex].Cells["SIGMD"].Value.ToString().TrimEnd();

                            DataRow drMode = Dt.Rows[e.RowIndex];

                            if (signMode != "")
                            {
                                DataRow modeTransac = TargetSig.Search(signMode, "", this);


                                if (modeTransac == null)
                                {
                                    //Aucun article pour cette signature alors effacer les champs...

                                    e.BlockEnterStop = true;

                                    drMode["SIGMD"] = "";

                                    drMode["RS1MD"] = "";
                                }
                                else
                                {
                                    ApplyDetailDefaults(drMode, modeTransac);
                                }
                            }
                            else
                            {
                                drMode["SIGMD"] = "";

                                drMode["RS1MD"] = "";
                            }

                            grid.InvalidateRow(e.RowIndex);

                            break;

                        #endregion

                        #region (discountRate)...

                        // Keeps the article discount and the line discount from both holding a
                        // value, and stores a zero article discount as DBNull rather than 0.
                        case "TXREMISART":
                            if (GridColumn != grid.Columns[e.ColumnIndex])
                                break;

                            // An empty cell (DBNull) counts as a rate of 0. Any other value must
                            // convert to double.
                            double discountRate = 
                                grid.Rows[e.RowIndex].Cells["TXREMISART"].Value == DBNull.Value
                                ?
                                0
                                :
                                Convert.ToDouble(grid.Rows[e.RowIndex].Cells["TXREMISART"].Value);

                            // The comparison uses the rate rounded to Globals.DEC_DEV_B decimals.
                            // For example, if DEC_DEV_B were 2, an entry of 0.004 rounds to 0 and
                            // is treated as no discount, while 5 is non-zero and empties
                            // TXREMISLIGNE.
                            if (Math.Round(discountRate, Globals.DEC_DEV_B) != 0)
                            {
                                if (grid.Rows[e.RowIndex].Cells["TXREMISLIGNE"].Value.ToString() != "")
                                {
                                    grid.Rows[e.RowIndex].Cells["TXREMISLIGNE"].Value = "";

                                    grid.InvalidateRow(e.RowIndex);
                                }
                            }

                            // A rate that rounds to zero is replaced by DBNull. That makes the
                            // cell look empty instead of showing 0, and the next Enter press again
                            // reads it as 0.
                            if (Math.Round(discountRate, Globals.DEC_DEV_B) == 0)
                            {
                                if (grid.Rows[e.RowIndex].Cells["TXREMISART"].Value != DBNull.Value)
                                {
                                    grid.Rows[e.RowIndex].Cells["TXREMISART"].Value = DBNull.Value;
                                }
                            }
                            break;

                            #endregion

                    }
                }
            }
        }

        /// <summary>
        /// Handles clicks on the DCA and DCC button columns. An empty code opens a search, and a
        /// filled code shows the existing entry. Other columns and header cells are ignored.
        /// </summary>
        private void HandleCellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex > -1)
            {
                if (e.RowIndex > -1)
                {
                    switch (grid.Columns[e.ColumnIndex].Name)
                    {
                        #region DCA...

                        case "DCA":

                            // DCA acts only when DEACTIVATEREASON holds an empty string. A
                            // non-null, non-empty reason leaves the click with no effect, which
                            // matches the disabled button drawn by UpdateSearchButtonCell.
                            if (grid.Rows[e.RowIndex].Cells["DEACTIVATEREASON"].Value != null
                                && grid.Rows[e.RowIndex].Cells["DEACTIVATEREASON"].Value.ToString() == "")
                            {
                                // With no SIGNAGRT code, Search2 lets the user pick an item. The
                                // pick is copied into the row, and a cancelled search (null)
                                // blanks the code and label.
                                if (grid.Rows[e.RowIndex].Cells["SIGNAGRT"].Value.ToString().Trim() == "")
                                {
                                    DataRow articleEmp = StockSig.Search2("", this);

                                    //We can't use SelectedRows.Count because we work a cells 
                                    DataRow drEmp = Dt.Rows[e.RowIndex];
                                    
                                    if (articleEmp != null)
                                    {
                                        bool filled = PopulateItemRow(drEmp, articleEmp);
                                    }
                                    else
                                    {
                                        drEmp["SIGNAGRT"] = "";

                                        drEmp["RS1AGRT"] = "";
                                    }


                                    grid.InvalidateRow(e.RowIndex);
                                }
                                else
                                {
                                    // A filled code is shown through StockSig.Show instead of
                                    // being searched again.
                                    StockSig.Show(grid.Rows[e.RowIndex].Cells["SIGNAGRT"].Value.ToString());
                                }

                            }
                            break;

                        #endregion

                        #region DCC...

                        case "DCC":

                            if (grid.Rows[e.RowIndex].Cells["QTEART"].Value != null
                                && grid.Rows[e.RowIndex].Cells["QTEART"].Value.ToString() == "")
                            {
                                // DCC runs only when QTEART is an empty string and IDART converts
                                // to 0. These are the same conditions under which
                                // UpdateButtonCells leaves the button enabled.
                                if (Convert.ToInt32(grid.Rows[e.RowIndex].Cells["IDART"].Value) == 0)
                                {
                                    if (grid.Rows[e.RowIndex].Cells["SIGNIM"].Value.ToString().Trim() == "")
                                    {

                                        // The search is also skipped when the SIGNIM column is
                                        // read-only. Showing an existing code is still allowed.
                                        if (!grid.Columns["SIGNIM"].ReadOnly)
                                        {
                                            //User clicked new item-button, now Search

                                            DataRow articleMag = TargetSig.Search2("", this);

                                            //We can't use SelectedRows.Count because we work a cells 
                                            DataRow drMag = Dt.Rows[e.RowIndex];

                                            if (articleMag != null)
                                            {
                                                ApplyDefaultValues(drMag, articleMag);
                                            }
                                            else
                                            {
                                                drMag["SIGNIM"] = "";

                                                drMag["RS1IM"] = "";
                                            }

                                            grid.InvalidateRow(e.RowIndex);
                                        }
                                    }
                                    else
                                    {
                                        // A filled SIGNIM code opens the existing entry through
                                        // TargetSig.Show.
                                        TargetSig.Show(grid.Rows[e.RowIndex].Cells["SIGNIM"].Value.ToString());
                                    }
                                }
                            }
                            break;

                        #endregion
                    }
                }
            }
        }

        /// <summary>
        /// Paints every cell of a row with a light yellow-orange background when the row's prmtDEAL
        /// cell converts to true. Header cells are skipped.
        /// </summary>
        private void PaintHighlightedCell(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if (e.RowIndex > -1)
            {
                if (e.ColumnIndex > -1)
                {
                    if (Convert.ToBoolean(grid.Rows[e.RowIndex].Cells["prmtDEAL"].Value))
                    {
                        e.CellStyle.BackColor = Color.FromArgb(255, 226, 140);
                    }
                }
            }
        }

        /// <summary>
        /// Before each DCA button cell is painted, this sets its image and enabled state from the
        /// row's values, so the button always reflects the current row.
        /// </summary>
        private void UpdateSearchButtonCell(object sender, BeforeCellPaintEventArgs e)
        {
            DataGridViewHidableButtonXColumn btn = sender as DataGridViewHidableButtonXColumn;
            if (btn != null)
            {
                if (btn.Name == "DCA")
                {
                    // A non-empty deactivation reason hides the image and disables the button. The
                    // return makes sure the rules below cannot re-enable it.
                    if (grid.Rows[e.RowIndex].Cells["DEACTIVATEREASON"].Value != null)
                    {
                        if (grid.Rows[e.RowIndex].Cells["DEACTIVATEREASON"].Value.ToString() != "")
                        {
                            btn.Image = null;

                            btn.Enabled = false;

                            return;
                        }
                    }

                    // An empty SIGNAGRT shows the search image, and the button is enabled only
                    // while the grid is editable. A filled code shows the other image and stays
                    // enabled even on a read-only grid, so the entry can still be viewed.
                    if (grid.Rows[e.RowIndex].Cells["SIGNAGRT"].Value == null || grid.Rows[e.RowIndex].Cells["SIGNAGRT"].Value.ToString().Trim() == "")
                    {
                        btn.Image = Resources2.zoom;

                        btn.Enabled = !grid.ReadOnly;
                    }
                    else
                    {
                        btn.Image = Resources2._catch;

                        btn.Enabled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Applies the same paint-time button rules to the DCC and MDC columns. Each branch
        /// returns, so a button is updated by at most one branch.
        /// </summary>
        private void UpdateButtonCells(object sender, BeforeCellPaintEventArgs e)
        {
            DataGridViewHidableButtonXColumn btn = sender as DataGridViewHidableButtonXColumn;
            if (btn != null)
            {
                if (btn.Name == "DCC")
                {
                    // DCC is disabled without an image once QTEART has text or IDART is a non-zero
                    // number. Otherwise its state follows whether SIGNIM is filled, as with DCA.
                    if ((grid.Rows[e.RowIndex].Cells["QTEART"].Value != null
                        && grid.Rows[e.RowIndex].Cells["QTEART"].Value.ToString() != "")
                        || (grid.Rows[e.RowIndex].Cells["IDART"].Value != null
                        && Convert.ToInt32(grid.Rows[e.RowIndex].Cells["IDART"].Value) != 0)
                        )

                    {
                        btn.Image = null;

                        btn.Enabled = false;

                        return;
                    }

                    if (grid.Rows[e.RowIndex].Cells["SIGNIM"].Value == null || grid.Rows[e.RowIndex].Cells["SIGNIM"].Value.ToString().Trim() == "")
                    {
                        btn.Image = Resources2.zoom;

                        btn.Enabled = !grid.ReadOnly;
                    }
                    else
                    {
                        btn.Image = Resources2._catch;

                        btn.Enabled = true;
                    }

                    return;
                }

                // MDC is disabled without an image once MODE has text. Otherwise the SIGMD code
                // chooses between the search image, enabled only on an editable grid, and the
                // filled-code image, which is always enabled.
                if (btn.Name == "MDC")
                {

                    if (grid.Rows[e.RowIndex].Cells["MODE"].Value != null
                        && grid.Rows[e.RowIndex].Cells["MODE"].Value.ToString() != ""
                        )

                    {
                        btn.Image = null;

                        btn.Enabled = false;

                        return;
                    }

                    if (grid.Rows[e.RowIndex].Cells["SIGMD"].Value == null || grid.Rows[e.RowIndex].Cells["SIGMD"].Value.ToString().Trim() == "")
                    {
                        btn.Image = Resources2.zoom;

                        btn.Enabled = !grid.ReadOnly;
                    }
                    else
                    {
                        btn.Image = Resources2._catch;

                        btn.Enabled = true;
                    }

                    return;
                }

            }
        }

        /// <summary>
        /// Appends a reset row to Dt, runs the new-row logic, and moves focus to the first cell of
        /// the last grid row.
        /// </summary>
        private void AddNewRow(object sender, EventArgs e)
        {
            DataRow dr = Dt.NewRow();

            //Very important...
            Api.DataRowResetContent(dr);

            Dt.Rows.Add(dr);

            // The row must already be in Dt before this call, because RaiseNewRowFilled finds its
            // position in the table and copies values from the row above it.
            RaiseNewRowFilled(dr);

            bool dw = grid.Focus();

            try
            {
                // Because the grid row index is taken from Dt.Rows.Count - 1, the new row must be
                // the last grid row.
                grid.CurrentCell = grid.Rows[Dt.Rows.Count - 1].Cells[0];
            }
            catch
            {
                //Generates error if there's no visible column 
            }
        }
        
        #endregion

        /// <summary>
        /// Inserts a reset row at the current row's position, so the new row sits above the row
        /// that had focus.
        /// </summary>
        private void InsertRowAbove(object sender, EventArgs e)
        {
            // An empty table has no current row to insert above, so the row is appended instead.
            if (Dt.Rows.Count == 0)
                AddNewRow(null, null);

            else
            {
                if (grid.CurrentRow != null)
                {
                    if (grid.CurrentRow.Index < Dt.Rows.Count) //also true when grid.NewRowIndex == grid.CurrentRow.Index
                    {

                        DataRow dr = Dt.NewRow();

                        //Very important...
                        Api.DataRowResetContent(dr);

                        // The row goes in at the current index, which pushes the previously
                        // current row down one place.
                        Dt.Rows.InsertAt(dr, grid.CurrentRow.Index);

                        RaiseNewRowFilled(dr);

                        //Changing cell document because of line insertion

                        grid.Focus();
                        // The current row index is read after the insert, and Index - 1 is used as
                        // the target for the first cell of the row placed above it.
                        grid.CurrentCell = grid.Rows[grid.CurrentRow.Index - 1].Cells[0];
                    }
                }
            }
        }

        /// <summary>
        /// Gives a new row its starting values, then notifies subscribers with the row and its
        /// index in the table.
        /// </summary>
        private void RaiseNewRowFilled(DataRow dr)
        {
            int rowIndex = Api.DataRowIndexInDataTable(dr);

            // When the row is not the first in the table, four columns whose names come from
            // StringPool are copied from the row directly above. For example, a row inserted at
            // index 3 takes those values from index 2, and a row at index 0 copies nothing.
            if (rowIndex > 0)
            {
                dr[StringPool.GetString(675610)] = dr.Table.Rows[rowIndex - 1][StringPool.GetString(675610)];

                dr[StringPool.GetString(70221)] = dr.Table.Rows[rowIndex - 1][StringPool.GetString(70221)];

                dr[StringPool.GetString(70247)] = dr.Table.Rows[rowIndex - 1][StringPool.GetString(70247)];

                dr[StringPool.GetString(122070)] = dr.Table.Rows[rowIndex - 1][StringPool.GetString(122070)];
            }

            // Subscribers are notified only after the values have been copied, so they see the row
            // with its starting values. If no handler is attached, nothing is raised.
            if (NewRowFilledHandler != null)
            {
                NewRowFilledHandler(this, new NewRowFilledEventArgs(rowIndex, dr));
            }
        }

    #endregion

    }
}
