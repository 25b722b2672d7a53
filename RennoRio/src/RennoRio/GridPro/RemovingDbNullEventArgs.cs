/*
 * Carries a grid cell's column and row index plus a public Cancel flag that event handlers can
 * set.
 */
using System.Windows.Forms;

namespace RennoRio.GridPro
{
    public class RemovingDbNullEventArgs : DataGridViewCellEventArgs
    {
        public bool Cancel;

        public RemovingDbNullEventArgs(int columnIndex, int rowIndex)
            : base(columnIndex, rowIndex)
        {
        }
    }
}
