/*
 * Grid column whose new cells are DataGridViewComboBoxCell instances and whose list items are
 * owner-drawn, so the editing control's OnDrawItem runs.
 */
using DevComponents.DotNetBar.Controls;
using System.Windows.Forms;

namespace RennoRio.GridPro
{
    public class DataGridViewComboBoxColumn : DataGridViewComboBoxExColumn
    {
        public DataGridViewComboBoxColumn()
        {
            CellTemplate = new DataGridViewComboBoxCell();
            DrawMode = DrawMode.OwnerDrawFixed;
        }
    }
}
