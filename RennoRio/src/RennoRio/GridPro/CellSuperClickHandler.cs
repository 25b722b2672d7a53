/*
 * Event signature for a cell super-click, carrying the standard DataGridView cell arguments.
 */
using System.Windows.Forms;
using RennoRio.GridPro;

namespace RennoRio.GridPro {
	public delegate void CellSuperClickHandler(object sender, DataGridViewCellEventArgs e);
}
