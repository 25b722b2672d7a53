/*
 * Grid-side behaviour of the lines editor: hiding zeros on rows without a product while cells
 * paint, sending a formatted line through _Divers.DispatchCommand, keeping the touch selector on
 * the current grid row, and hiding empty rows. The selector sync and row hiding both treat an
 * empty ProdId as a blank line. HookGridEvents must run before current-cell changes reach the
 * selector.
 */
using System;
using System.Windows.Forms;
using System.Data;

using RennoRio;
using RennoRio.Engine.Gescom;
using RennoRio.GridPro;
using static RennoRio.Engine.Gescom.Billing;
using RennoRio.MovableControls.Interfaces;

using MercatorApi;
using MercatorPos;
using MercatorTunnel;
using RennoRio.MovableControls.CommonObjects;



namespace RennoRio.Forms.Billing.BillingObjects
{
    public partial class LinesEditor : UserControl, IMovableControl, IMovableControlWithEnterStop, IControlWithFocusForEnterStop
    {
#region Events
        public delegate void BeforeWriteHandler(object sender, EventArgs e);
        public delegate void AfterWriteHandler(object sender, EventArgs e);
        public delegate void AfterReadHandler(object sender, EventArgs e);
#endregion Events      

        #region BehaviourTransfert   // interface IMovableControl
        string IMovableControl.Name { get { return Name; } set { Name = value; } }
        bool IMovableControl.Enabled { get { return Enabled; } set { Enabled = value; } }
        Control IMovableControl.Parent { get { return Parent; } set { Parent = value; } }
        bool IMovableControl.Focus() { return Focus();  }
        #endregion BehaviourTransfert   

        /// <summary>
        /// Header cells (negative indexes) are skipped. The cast assumes every data cell is a
        /// DataGridViewDoubleTextBoxCell.
        /// </summary>
        private void OnBeforeCellPaint(object sender, DevComponents.DotNetBar.Controls.BeforeCellPaintEventArgs e)
        {
            if (e.ColumnIndex >= 0)
            {
                if (e.RowIndex >= 0)
                {
                    DataGridViewDoubleTextBoxCell cell = (DataGridViewDoubleTextBoxCell)grid.Rows[e.RowIndex].Cells[e.ColumnIndex];

                    // On the real price column a locked price keeps its zero visible even on an
                    // empty row; every other column hides zeros whenever ProdId is empty.
                    if (grid.Columns[e.ColumnIndex].Name == "_RealPriceHT")
                    {
                        bool locked = Convert.ToBoolean(grid.Rows[e.RowIndex].Cells["_IsPriceLocked"].Value);
                        cell.HideZero = grid.Rows[e.RowIndex].Cells["ProdId"].Value.ToString() == ""&& !locked;
                    }
                    else
                        cell.HideZero = grid.Rows[e.RowIndex].Cells["ProdId"].Value.ToString() == "";
                }
            }
        }

        /// <summary>
        /// Builds one text line of control code, product text cut or padded to SUPP_Columns,
        /// optional extra code, quantity, price and currency. It returns early during
        /// recalculation, for purchases, without owner form, engine or journal code.
        /// </summary>
        void PrintLine(DataRow LineRow)
        {
            if (ForceRecalc) return;
            if (OwnerForm == null || Engine == null || Engine.TypeVA == TypeVAEnum.Purchase || OwnerForm.journalCode == null) return;
            // This runs before the column check, so payment swapping is turned off even when
            // nothing is then sent.
            if (OwnerForm.Payments != null) OwnerForm.Payments.CanSwap = false;
            int LengthSupp;

            // A missing, unparsable or zero column width stops the line here.
            if (!int.TryParse(Globals.ParamPosMap["SUPP_Columns"], out LengthSupp) || LengthSupp == 0) return;
            string Ticket = Pos.Evaluate(Globals.ParamPosMap["SUPP_ControlCode"])
                + Api.OemToAnsi(Api.Left(LineRow["ProdNoMatch"].ToString(), LengthSupp)).PadRight(LengthSupp);

            if (Globals.ParamPosMap["SUPP_TestClassName"] != "")
                Ticket += Pos.Evaluate(Globals.ParamPosMap["SUPP_TestClassName"]);
            string Qty = Api.Transform(Convert.ToDouble(LineRow[Engine.quantityColumn]), Globals.PictQ);
            string PriceHT = Api.Transform(Convert.ToDouble(LineRow["_RealPriceHT"]), Engine.DisplayFormat);
            // Example: width 20, Qty "2", label "EUR" gives a price padded to 20-1-1-3 = 15, so
            // quantity, price, space and label fill 20 characters.
            string Line = Ticket + Qty + PriceHT.PadLeft(LengthSupp - 1 - Qty.Length - Engine.currencyLabel.Length) + " " + Engine.currencyLabel;
            Ticket = Line;
            _Divers.DispatchCommand(Ticket);            
        }
        #region Form initialization and configuration
        internal void HookGridEvents()
        {
            grid.CurrentCellChanged += new EventHandler(OnCurrentCellChanged);
        }

        /// <summary>
        /// The grid row index is used directly as the LinesTable row index, so both must keep the
        /// same order and count.
        /// </summary>
        private void OnCurrentCellChanged(object sender, EventArgs e)
        {
            if (grid.CurrentRow == null) OwnerForm.TouchSelector.SelectedRow = null;
            else OwnerForm.TouchSelector.SelectedRow = LinesTable.Rows[grid.CurrentRow.Index];
        }

        /// <summary>
        /// Rows with an empty ProdId are hidden and all others shown; only rows whose visibility
        /// changes are touched.
        /// </summary>
        internal void ApplyRowVisibility()
        {
            foreach (DataGridViewRow Row in grid.Rows)
            {
                bool VisibleRow = Row.Cells["ProdId"].Value.ToString() != "";
                if (Row.Visible != VisibleRow)
                {
                    if (!VisibleRow)
                    {
                        // A DataGridView refuses to hide the row holding the current cell, so the
                        // cell first moves to the nearest visible row above in the same column, or
                        // is cleared when none exists.
                        if (Row == grid.CurrentRow)
                        {
                            bool Found = false;
                            for (int r = Row.Index - 1; r >= 0; r--)
                            {
                                if (grid.Rows[r].Visible)
                                {
                                    grid.CurrentCell = grid.Rows[r].Cells[Grid.CurrentCell.ColumnIndex];
                                    Found = true;
                                    break;
                                }
                            }
                            if (!Found) grid.CurrentCell = null;
                        }
                    }
                    Row.Visible = VisibleRow;
                }
            }
        }
        #endregion Form initialization and configuration
        /// <summary>
        /// Nothing is recomputed until captionText has been set.
        /// </summary>
        public void RefreshReadOnlyColumns()
        {
            if (captionText != null) LinesEditorReadOnlyColumnStatic.changeAllLines(grid, Engine, captionText);
        }
    }
}
