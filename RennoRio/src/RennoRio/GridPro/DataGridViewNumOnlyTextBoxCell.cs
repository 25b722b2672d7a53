/*
 * A grid text cell whose editor accepts only digit keys and integer pastes.
 */
namespace RennoRio.GridPro
{
    public class DataGridViewNumOnlyTextBoxCell : System.Windows.Forms.DataGridViewTextBoxCell
    {
        public DataGridViewNumOnlyTextBoxCell()
        {
        }

        public override System.Type EditType
        {
            // The grid creates this editing control whenever the cell enters edit mode.
            get { return typeof(DataGridViewNumOnlyTextBoxEditingControl); }
        }   
    }
}
