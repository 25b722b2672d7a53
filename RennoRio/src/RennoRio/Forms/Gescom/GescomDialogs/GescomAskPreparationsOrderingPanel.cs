/*
 * User control with four check boxes and a read-only numeric field; at run time it fills the label
 * and display format from global settings.
 */
namespace RennoRio.Forms.Gescom.GescomDialogs
{
    [System.ComponentModel.ToolboxItem(false)]
    public partial class GescomAskPreparationsOrderingPanel : System.Windows.Forms.UserControl
    {
        public GescomAskPreparationsOrderingPanel()
        {
            InitializeComponent();
            if (!Globals.DesignModeFlag)
            {
                // The pooled format text receives the ParamsMap value stored under another pooled
                // key.
                label_percentage.Text = string.Format(StringTable.StringPool.GetString(698323), Globals.ParamsMap[StringTable.StringPool.GetString(182119)]);
                QuantityInput.DisplayFormat = Globals.PictBase;
            }
        }
    }
}
