using System.Data;
using System.Windows.Forms;

namespace RennoRio.Forms.Gescom.GescomDialogs
{
    /// <summary>
    /// Lists the supplier offers of an item and returns the chosen one; the current supplier's
    /// offer is selected at the start.
    /// </summary>
    internal class GescomAskRestockFou : Dialogs2.SimpleInputDialog
    {
        private readonly DataGridView offersGrid;

        public GescomAskRestockFou(DataTable offers, string title, string currentSupplier)
        {
            Message.Text = title;
            ClientSize = new System.Drawing.Size(520, ClientSize.Height);
            offersGrid = AddInput(new DataGridView
            {
                ReadOnly = true, AllowUserToAddRows = false, AllowUserToDeleteRows = false, MultiSelect = false,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect, RowHeadersVisible = false,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells, DataSource = offers
            }, 220);
            offersGrid.Width = ClientSize.Width - offersGrid.Left - 10;
            offersGrid.CellDoubleClick += (s, e) => { if (e.RowIndex >= 0) DialogResult = DialogResult.OK; };
            offersGrid.DataBindingComplete += (s, e) =>
            {
                string supplierColumn = Dialogs2.StringPool.GetString(83541);
                if (!offers.Columns.Contains(supplierColumn)) return;
                foreach (DataGridViewRow row in offersGrid.Rows)
                    if (offers.Rows[row.Index][supplierColumn].ToString() == currentSupplier)
                        offersGrid.CurrentCell = row.Cells[0];
            };
        }

        /// <summary>The offer row selected when the dialog closed with OK.</summary>
        internal DataRow SelectedRow
        {
            get { return offersGrid.CurrentRow == null ? null : ((DataRowView)offersGrid.CurrentRow.DataBoundItem).Row; }
        }
    }
}
