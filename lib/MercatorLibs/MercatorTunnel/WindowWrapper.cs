using System;
using System.Windows.Forms;

namespace MercatorTunnel
{
    /// <summary>A native window handle (the host's screen or a form) usable as a dialog owner.</summary>
    public class WindowWrapper : IWin32Window
    {
        public WindowWrapper(IntPtr handle)
        {
            Handle = handle;
        }

        public IntPtr Handle { get; }
    }
}
