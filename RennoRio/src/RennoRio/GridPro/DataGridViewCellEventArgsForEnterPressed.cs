/*
 * Cell event arguments for an Enter key press, plus a writable BlockEnterStop flag that handlers
 * can set.
 */
using System.Windows.Forms;

namespace RennoRio.GridPro
{
    public class DataGridViewCellEventArgsForEnterPressed : DataGridViewCellEventArgs
    {
        public bool BlockEnterStop;

        public DataGridViewCellEventArgsForEnterPressed(int columnIndex, int rowIndex)
            : base(columnIndex, rowIndex)
        {
        }
    }
}
