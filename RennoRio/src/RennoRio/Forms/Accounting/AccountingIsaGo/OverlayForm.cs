using System.Drawing;
using System.Windows.Forms;

namespace RennoRio.Forms.Accounting.AccountingIsaGo
{
    /// <summary>
    /// Half-transparent cover shown over the host's screen while the bank session opens, so the
    /// user does not click the host meanwhile.
    /// </summary>
    internal class OverlayForm : Form
    {
        public OverlayForm()
        {
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            BackColor = Color.Black;
            Opacity = 0.4;
            Bounds = Screen.PrimaryScreen.Bounds;
        }
    }
}
