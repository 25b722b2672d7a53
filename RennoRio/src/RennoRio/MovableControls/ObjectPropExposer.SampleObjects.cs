namespace RennoRio.MovableControls
{
    partial class ObjectPropExposer
    {
        // One instance of each object kind whose type decides which properties the grid lists.
        private static readonly MovableComboBox movableComboBox = new MovableComboBox();
        private static readonly DevComponents.DotNetBar.Controls.ComboBoxEx movableComboBoxX = new DevComponents.DotNetBar.Controls.ComboBoxEx();
        private static readonly System.Windows.Forms.RadioButton mercuryRadioButton = new System.Windows.Forms.RadioButton();
        private static readonly System.Windows.Forms.ProgressBar simpleProgressBar = new System.Windows.Forms.ProgressBar();
        private static readonly System.Windows.Forms.PictureBox pictureBox = new System.Windows.Forms.PictureBox();
    }
}
