namespace RennoRio._BaseClasses
{
    using System.ComponentModel;
    using System.Windows.Forms;

    /// <summary>Plain Windows tab control with standard tab pages.</summary>
    [DesignerCategory(""), ToolboxItem(false)]
    public class TabControlClassic : TabControl
    {
    }
}
