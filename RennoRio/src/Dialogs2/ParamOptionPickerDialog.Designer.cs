namespace Dialogs2
{
    partial class ParamOptionPickerDialog
    {
        private System.ComponentModel.IContainer components;
        private DevComponents.DotNetBar.ButtonX btnCancel;
        private DevComponents.DotNetBar.ButtonX btnOk;
        private DevComponents.DotNetBar.PanelEx pnlTitle;
        private System.Windows.Forms.PictureBox pbxIcon;
        private RennoRio._BaseClasses.LabelX lblNumber;
        private RennoRio._BaseClasses.LabelX lblOption1;
        private DevComponents.DotNetBar.Controls.ComboBoxEx cbOption1;
        private RennoRio._BaseClasses.LabelX lblOption2;
        private RennoRio._BaseClasses.LabelX lblOption3;
        private RennoRio._BaseClasses.LabelX lblOption4;
        private RennoRio._BaseClasses.LabelX lblOption5;
        private DevComponents.DotNetBar.Controls.ComboBoxEx cbOption2;
        private DevComponents.DotNetBar.Controls.ComboBoxEx cbOption3;
        private DevComponents.DotNetBar.Controls.ComboBoxEx cbOption4;
        private DevComponents.DotNetBar.Controls.ComboBoxEx cbOption5;
        internal DevComponents.Editors.IntegerInput numberInput;
        private DevComponents.DotNetBar.ButtonX btnDelete;
    }
}
