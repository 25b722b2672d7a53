using System;
using RennoRio.GridPro;

namespace RennoRio.Forms.Billing.BillingObjects
{
    public partial class LinesEditor
    {
        /// <summary>
        /// The grid that shows the lines.
        /// </summary>
        public DataGridViewXPro Grid
        {
            get { return grid; }
        }

        /// <summary>
        /// The billing form whose engine this editor works on (the comparison editor shares it).
        /// </summary>
        internal BillingForm OwnerForm
        {
            get { return Engine.BillingForm; }
        }

        /// <summary>
        /// Puts the current cell on the quantity column of the current line and opens it for
        /// typing, so the quantity can be entered right after an item was picked.
        /// </summary>
        internal void EditCurrentQuantity(object sender, EventArgs e)
        {
            if (grid.CurrentRow == null || !grid.Columns.Contains(Engine.quantityColumn)) return;
            grid.CurrentCell = grid.CurrentRow.Cells[Engine.quantityColumn];
            grid.BeginEdit(true);
        }

        /// <summary>
        /// Commits the cell being edited, then runs the countermark procedure on the document.
        /// </summary>
        internal void RowCountermark(object sender, EventArgs e)
        {
            grid.EndEdit();
            Engine.Countermark();
        }
    }
}
