using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace RennoRio._BaseClasses
{
    [ToolboxItem(false)]
    public class DataGridViewImageButtonColumn : DataGridViewButtonColumn
    {
        public DataGridViewImageButtonColumn(Image buttonImageHot, Image buttonImageNormal, Image buttonImageDisabled)
        {
            // Template cells are flagged as column-owned, so Paint draws the image of their current
            // state.
            this.CellTemplate = new DataGridViewImageButtonCell(buttonImageHot, buttonImageNormal, buttonImageDisabled, true);
        }
    }
}
