// Stand-in for DevComponents DotNetBar (outside library): base of the controls that host one item (ButtonX, LabelX, CheckBoxX, ...).
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    [ToolboxItem(false)]
    public class BaseItemControl : Control
    {
        public BaseItemControl()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint, true);
        }
        public ElementStyle BackgroundStyle { get; } = new ElementStyle();
        public virtual eDotNetBarStyle Style { get; set; } = eDotNetBarStyle.Office2007;
    }

    /// <summary>A control hosting an item that can show a popup of sub-items.</summary>
    [ToolboxItem(false)]
    public class PopupItemControl : BaseItemControl
    {
        public event System.EventHandler PopupOpen;
        public event System.EventHandler PopupClose;
        public virtual void PerformClick() => OnClick(System.EventArgs.Empty);
        protected virtual void OnPopupOpen(System.EventArgs e) => PopupOpen?.Invoke(this, e);
        protected virtual void OnPopupClose(System.EventArgs e) => PopupClose?.Invoke(this, e);
    }
}
