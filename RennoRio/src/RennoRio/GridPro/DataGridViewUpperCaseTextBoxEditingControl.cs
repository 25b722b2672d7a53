/*
 * Editor control for upper-case cells.
 */
namespace RennoRio.GridPro
{
    [System.ComponentModel.DesignerCategory("")]
    [System.ComponentModel.ToolboxItem(false)]
    public class DataGridViewUpperCaseTextBoxEditingControl : System.Windows.Forms.DataGridViewTextBoxEditingControl
    {
        public DataGridViewUpperCaseTextBoxEditingControl()
        {
            // The text box converts letters to upper case as they are typed.
            CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
        }
    }
}
