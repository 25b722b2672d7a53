/*
 * A grid column whose cells are upper-case text cells.
 */
namespace RennoRio.GridPro
{
    public class DataGridViewUpperCaseTextBoxColumn : System.Windows.Forms.DataGridViewTextBoxColumn
    {
        public DataGridViewUpperCaseTextBoxColumn()
        {
            // New cells in this column are cloned from this template.
            CellTemplate = new DataGridViewUpperCaseTextBoxCell();
        }
    }
}
