/*
 * A grid cell editor that filters input down to numbers. Typed characters go through OnKeyPress
 * and clipboard pastes through WndProc. Each path drops the input silently instead of reporting an
 * error.
 */
namespace RennoRio.GridPro
{
    [System.ComponentModel.DesignerCategory("")]
    [System.ComponentModel.ToolboxItem(false)]
    public class DataGridViewNumOnlyTextBoxEditingControl : System.Windows.Forms.DataGridViewTextBoxEditingControl
    {
        #region "Declarations(s)"

        /// <summary>
        /// Standard Windows paste message, sent for Ctrl+V and for the context-menu Paste.
        /// </summary>
        private const int WM_PASTE = 0x302;

        #endregion

        #region "Constructor(s)"

        public DataGridViewNumOnlyTextBoxEditingControl()
        {
        }

        #endregion

        #region "Method(s)"

        /// <summary>
        /// Overriden event which handles WndProc messages.
        /// </summary>
        /// <param name="m">Message structure</param>
        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            // A paste reaches the base control only if the clipboard holds text that int.TryParse
            // accepts. For example, "42" or " -7 " pastes, while "4.2", "12a" or a non-text
            // clipboard is ignored.
            if (m.Msg == WM_PASTE)
            {
                System.Windows.Forms.IDataObject dataObject = System.Windows.Forms.Clipboard.GetDataObject();
                if (dataObject.GetDataPresent(System.Windows.Forms.DataFormats.Text))
                {
                    int newValue = 0;
                    if (int.TryParse(dataObject.GetData(System.Windows.Forms.DataFormats.Text).ToString(), out newValue))
                    {
                        base.WndProc(ref m);
                    }
                }
            }
            else
            {
                base.WndProc(ref m);
            }
            
        }

        /// <summary>
        /// Overriden KeyPress event to validate imput
        /// </summary>
        /// <param name="e"></param>
        protected override void OnKeyPress(System.Windows.Forms.KeyPressEventArgs e)
        {
            // char.IsNumber accepts more than the digits 0 to 9, so the two superscripts are
            // rejected explicitly.
            if (char.IsNumber(e.KeyChar))
            {
                if (e.KeyChar == '²' || e.KeyChar == '³') // Prevent Alt+178, Alt+179
                {
                    e.Handled = true;
                }
            }
            else
            {
                if (char.IsControl(e.KeyChar))
                {
                    // Control characters such as Backspace are let through so the text can still
                    // be edited.
                    e.Handled = false;
                }
                else
                {
                    e.Handled = true;
                }
            }
        }

        #endregion
    }
}
