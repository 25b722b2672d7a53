namespace RennoRio.Czam
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Status window of the CZAM payment terminal: shows the terminal's message and the amount at
    /// a given screen position, in front of the application window, until the terminal is done.
    /// </summary>
    public class CzamMain
    {
        private IntPtr ownerHandle = IntPtr.Zero;
        private bool topMost = true;
        private Form window;

        /// <summary>screenHandle is the application's main window, which owns the status window.</summary>
        public void CzamStatusInit(int screenHandle, bool alwaysOnTop)
        {
            ownerHandle = new IntPtr(screenHandle);
            topMost = alwaysOnTop;
        }

        public void CzamStatusCreate(string message, object amount, int left, int top, IWin32Window owner)
        {
            CzamStatusDestroy();
            window = new Form
            {
                FormBorderStyle = FormBorderStyle.FixedToolWindow,
                StartPosition = FormStartPosition.Manual,
                Location = new Point(left, top),
                ClientSize = new Size(320, 90),
                ShowInTaskbar = false,
                TopMost = topMost,
                ControlBox = false,
                Text = "CZAM",
            };
            Label label = new Label
            {
                Dock = DockStyle.Fill,
                TextAlign = ContentAlignment.MiddleCenter,
                Font = new Font(SystemFonts.MessageBoxFont.FontFamily, 11f, FontStyle.Bold),
                Text = message + (amount == null ? "" : Environment.NewLine + string.Format("{0:N2}", amount)),
            };
            window.Controls.Add(label);
            IWin32Window parent = owner ?? (ownerHandle != IntPtr.Zero ? new NativeWindowOwner(ownerHandle) : null);
            if (parent != null) window.Show(parent); else window.Show();
            window.Refresh();
        }

        public void CzamStatusDestroy()
        {
            if (window == null) return;
            window.Close();
            window.Dispose();
            window = null;
        }

        private class NativeWindowOwner : IWin32Window
        {
            public NativeWindowOwner(IntPtr handle) { Handle = handle; }
            public IntPtr Handle { get; }
        }
    }
}
