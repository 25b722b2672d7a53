namespace RennoRio.Forms.Other
{
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using DevComponents.DotNetBar.Keyboard;

    /// <summary>
    /// On-screen keyboard shown next to the field being typed in, on touch screens. It never takes the
    /// focus: its keys are sent to the control whose handle is set in KeyboardView.HandleDestControl.
    /// </summary>
    [DesignerCategory(""), ToolboxItem(false)]
    public class TouchKeyboardPopup : Form
    {
        private KbLayoutEnum kbLayout;

        public TouchKeyboardPopup(KbLayoutEnum kbLayout)
        {
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            TopMost = true;
            KbLayout = kbLayout;
        }

        public KeyboardControl KeyboardView { get; private set; }

        /// <summary>Changing the layout replaces the keyboard; the destination must then be set again.</summary>
        public KbLayoutEnum KbLayout
        {
            get { return kbLayout; }
            set
            {
                if (KeyboardView != null && kbLayout.Equals(value)) return;
                kbLayout = value;
                if (KeyboardView != null)
                {
                    Controls.Remove(KeyboardView);
                    KeyboardView.Dispose();
                }
                KeyboardView = new KeyboardControl(value);
                KeyboardView.Location = new Point(0, 0);
                Controls.Add(KeyboardView);
                ClientSize = KeyboardView.Size;
            }
        }

        /// <summary>Places the popup under the control, or above it when there is no room below, inside the control's screen.</summary>
        public void PositionNearControl(Control control)
        {
            Rectangle bounds = control.RectangleToScreen(control.ClientRectangle);
            Rectangle area = Screen.FromControl(control).WorkingArea;
            int x = System.Math.Max(area.Left, System.Math.Min(bounds.Left, area.Right - Width));
            int y = bounds.Bottom + Height <= area.Bottom ? bounds.Bottom : System.Math.Max(area.Top, bounds.Top - Height);
            Location = new Point(x, y);
        }

        protected override bool ShowWithoutActivation => true;

        protected override CreateParams CreateParams
        {
            get
            {
                const int WS_EX_NOACTIVATE = 0x08000000;
                CreateParams cp = base.CreateParams;
                cp.ExStyle |= WS_EX_NOACTIVATE;
                return cp;
            }
        }
    }
}
