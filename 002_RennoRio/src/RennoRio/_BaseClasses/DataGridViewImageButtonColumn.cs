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
            // Template cells are flagged as column-owned, so Paint always takes the hot-image path
            // for them.
            this.CellTemplate = new DataGridViewImageButtonCell(buttonImageHot, buttonImageNormal, buttonImageDisabled, true);
        }
    }
}
