/*
 * Combo-box grid cell whose editor is the customised DataGridViewComboBoxEditingControl instead of
 * the base editing control.
 */
using DevComponents.DotNetBar.Controls;

namespace RennoRio.GridPro
{
    public class DataGridViewComboBoxCell : DataGridViewComboBoxExCell
    {
        public DataGridViewComboBoxCell()
        {
        }

        public override System.Type EditType => typeof(DataGridViewComboBoxEditingControl);
    }
}
