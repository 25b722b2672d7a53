/*
 * Image grid column whose cells are all created from a DataGridViewBinaryImageCell template.
 */
using System.Windows.Forms;

namespace RennoRio.GridPro
{
    public class DataGridViewBinaryImageColumn : DataGridViewImageColumn
    {
       public DataGridViewBinaryImageColumn()
       {
          CellTemplate = new DataGridViewBinaryImageCell();
       }
    }
}
