namespace RennoRio._BaseClasses
{
    public partial class ComboBoxExReadOnly
    {
        /// <summary>
        /// Empties a combo box: no selected item and no text.
        /// </summary>
        internal static void ClearComboBoxEx(System.Windows.Forms.ComboBox combo)
        {
            combo.SelectedIndex = -1;
            combo.Text = "";
        }
    }
}
