/*
 * A grid column whose cells are numeric-only text cells.
 */
namespace RennoRio.GridPro
{
    public class DataGridViewNumOnlyTextBoxColumn : System.Windows.Forms.DataGridViewTextBoxColumn
    {
        public DataGridViewNumOnlyTextBoxColumn()
        {
            // New cells in this column are cloned from this template.
            CellTemplate = new DataGridViewNumOnlyTextBoxCell();
        }
    }
}
