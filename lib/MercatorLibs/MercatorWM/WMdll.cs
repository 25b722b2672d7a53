using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace MercatorWM
{
    /// <summary>A child window of a parent window, as listed by WMdll.ListChildWindow.</summary>
    public struct ChildWindowStruct
    {
        public IntPtr Hwnd;
        public string Text;
    }

    /// <summary>
    /// Window functions on handles. On Windows they go to user32, so they also reach the host's
    /// windows; elsewhere they act on this process's Windows Forms windows.
    /// </summary>
    public static class WMdll
    {
        [Flags]
        public enum SetWindowPosFlags : uint { SWP_NOSIZE = 0x1, SWP_NOMOVE = 0x2, SWP_NOZORDER = 0x4 }

        internal static readonly bool IsWindows = Environment.OSVersion.Platform == PlatformID.Win32NT;

        [StructLayout(LayoutKind.Sequential)]
        struct RECT { public int Left, Top, Right, Bottom; }
        delegate bool EnumWindowsProc(IntPtr hwnd, IntPtr lParam);

        [DllImport("user32.dll")] static extern bool GetWindowRect(IntPtr hwnd, out RECT rect);
        [DllImport("user32.dll", EntryPoint = "GetActiveWindow")] static extern IntPtr NativeGetActiveWindow();
        [DllImport("user32.dll", EntryPoint = "SetForegroundWindow")] static extern bool NativeSetForegroundWindow(IntPtr hwnd);
        [DllImport("user32.dll", EntryPoint = "SetParent")] static extern IntPtr NativeSetParent(IntPtr child, IntPtr parent);
        [DllImport("user32.dll", EntryPoint = "SetWindowPos")] static extern bool NativeSetWindowPos(IntPtr hwnd, IntPtr after, int x, int y, int cx, int cy, uint flags);
        [DllImport("user32.dll")] static extern bool EnumChildWindows(IntPtr parent, EnumWindowsProc proc, IntPtr lParam);
        [DllImport("user32.dll")] static extern IntPtr GetParent(IntPtr hwnd);

        /// <summary>Bounds of the window in screen coordinates; for no window, the screen's working area.</summary>
        public static Rectangle GetWindowRectangle(IntPtr hwnd)
        {
            if (hwnd == IntPtr.Zero)
                return Screen.PrimaryScreen.WorkingArea;
            if (IsWindows)
                return GetWindowRect(hwnd, out RECT r) ? Rectangle.FromLTRB(r.Left, r.Top, r.Right, r.Bottom) : Rectangle.Empty;
            Control c = Control.FromHandle(hwnd);
            if (c == null) return Rectangle.Empty;
            return c.Parent == null ? c.Bounds : c.Parent.RectangleToScreen(c.Bounds);
        }

        public static Point GetWindowLocation(IntPtr hwnd)
        {
            return GetWindowRectangle(hwnd).Location;
        }

        public static IntPtr GetActiveWindow()
        {
            if (IsWindows) return NativeGetActiveWindow();
            Form f = Form.ActiveForm;
            return f != null ? f.Handle : IntPtr.Zero;
        }

        public static bool SetForegroundWindow(IntPtr hwnd)
        {
            if (IsWindows) return NativeSetForegroundWindow(hwnd);
            if (!(Control.FromHandle(hwnd) is Form f)) return false;
            f.Activate();
            return true;
        }

        /// <summary>Makes the child window a child of the parent (none: top-level again); returns the previous parent.</summary>
        public static IntPtr SetParent(IntPtr child, IntPtr parent)
        {
            if (IsWindows) return NativeSetParent(child, parent);
            Control c = Control.FromHandle(child);
            if (c == null) return IntPtr.Zero;
            IntPtr previous = c.Parent != null ? c.Parent.Handle : IntPtr.Zero;
            Control p = parent == IntPtr.Zero ? null : Control.FromHandle(parent);
            if (c is Form f) f.TopLevel = p == null;
            c.Parent = p;
            return previous;
        }

        /// <summary>Moves the window in the z-order (before 'after': 0 = top), and to x,y cx*cy unless the flags keep them.</summary>
        public static bool SetWindowPos(IntPtr hwnd, IntPtr after, int x, int y, int cx, int cy, uint flags)
        {
            if (IsWindows) return NativeSetWindowPos(hwnd, after, x, y, cx, cy, flags);
            Control c = Control.FromHandle(hwnd);
            if (c == null) return false;
            if ((flags & (uint)SetWindowPosFlags.SWP_NOMOVE) == 0) c.Location = new Point(x, y);
            if ((flags & (uint)SetWindowPosFlags.SWP_NOSIZE) == 0) c.Size = new Size(cx, cy);
            if ((flags & (uint)SetWindowPosFlags.SWP_NOZORDER) == 0) c.BringToFront();
            return true;
        }

        /// <summary>The direct child windows of the parent, topmost first.</summary>
        public static List<ChildWindowStruct> ListChildWindow(IntPtr parent)
        {
            List<ChildWindowStruct> list = new List<ChildWindowStruct>();
            if (IsWindows)
            {
                EnumChildWindows(parent, (h, l) =>
                {
                    if (GetParent(h) == parent) list.Add(new ChildWindowStruct { Hwnd = h });
                    return true;
                }, IntPtr.Zero);
                return list;
            }
            IEnumerable<Control> children = parent == IntPtr.Zero
                ? Application.OpenForms.Cast<Form>().Where(f => f.TopLevel).Reverse().Cast<Control>()
                : (Control.FromHandle(parent)?.Controls.Cast<Control>() ?? Enumerable.Empty<Control>());
            foreach (Control c in children)
                list.Add(new ChildWindowStruct { Hwnd = c.Handle, Text = c.Text });
            return list;
        }
    }
}
