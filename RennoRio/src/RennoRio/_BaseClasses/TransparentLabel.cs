namespace RennoRio._BaseClasses
{
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>Label that lets its parent's background show through.</summary>
    [DesignerCategory(""), ToolboxItem(false)]
    public class TransparentLabel : Label
    {
        public TransparentLabel()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            BackColor = Color.Transparent;
        }
    }
}
