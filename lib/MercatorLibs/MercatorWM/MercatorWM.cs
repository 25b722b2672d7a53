using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace MercatorWM
{
    [StructLayout(LayoutKind.Sequential)]
    struct COPYDATASTRUCT
    {
        public IntPtr dwData;
        public int cbData;
        public IntPtr lpData;
    }

    /// <summary>Sends text commands to the host's window as WM_COPYDATA messages (Unicode text).</summary>
    public class MercatorWMsender
    {
        internal const int WM_COPYDATA = 0x004A;

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        static extern IntPtr SendMessage(IntPtr hwnd, int msg, IntPtr wParam, ref COPYDATASTRUCT data);

        public IntPtr SendUnicode(IntPtr hwnd, string text, IntPtr wParam)
        {
            if (hwnd == IntPtr.Zero || !WMdll.IsWindows) return IntPtr.Zero;
            IntPtr p = Marshal.StringToHGlobalUni(text);
            try
            {
                COPYDATASTRUCT data = new COPYDATASTRUCT { dwData = IntPtr.Zero, cbData = (text.Length + 1) * 2, lpData = p };
                return SendMessage(hwnd, WM_COPYDATA, wParam, ref data);
            }
            finally
            {
                Marshal.FreeHGlobal(p);
            }
        }
    }

    /// <summary>
    /// Reads a window message: a WM_COPYDATA from the host gives its text command (such as "DLG NORMAL");
    /// any other message gives "DLG EXIT CANCEL", which lets the form handle it as usual.
    /// </summary>
    public class MercatorWMreceiver
    {
        public const string PassOn = "DLG EXIT CANCEL";

        public string Receive(ref Message m)
        {
            if (m.Msg != MercatorWMsender.WM_COPYDATA || m.LParam == IntPtr.Zero)
                return PassOn;
            COPYDATASTRUCT data = (COPYDATASTRUCT)Marshal.PtrToStructure(m.LParam, typeof(COPYDATASTRUCT));
            if (data.lpData == IntPtr.Zero || data.cbData < 2)
                return PassOn;
            m.Result = new IntPtr(1);
            return Marshal.PtrToStringUni(data.lpData, data.cbData / 2).TrimEnd('\0');
        }
    }
}
