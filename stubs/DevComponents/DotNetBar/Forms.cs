// Stand-in for DevComponents DotNetBar (outside library): styled forms, message box, style manager and balloon.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    /// <summary>Form in the Office 2007 style: a plain form here.</summary>
    public class Office2007Form : Form
    {
    }

    /// <summary>Message box in the application's style: the system message box here.</summary>
    public static class MessageBoxEx
    {
        public static bool ButtonsDividerVisible { get; set; } = true;
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon) => MessageBox.Show(text, caption, buttons, icon);
        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon) => MessageBox.Show(owner, text, caption, buttons, icon);
    }

    /// <summary>Holds the application-wide style.</summary>
    public class StyleManager : System.ComponentModel.Component
    {
        public eStyle ManagerStyle { get; set; } = eStyle.Office2007;
    }

    /// <summary>Switches the shared colour table to a predefined scheme; the colours are only kept.</summary>
    public static class RibbonPredefinedColorSchemes
    {
        public static void ApplyOffice2007ColorTable(Control control) { control?.Invalidate(true); }
        public static void ChangeOffice2010ColorTable(Control control, Rendering.eOffice2010ColorScheme scheme) { control?.Invalidate(true); }
    }

    /// <summary>Pop-up notification window.</summary>
    public class Balloon : Form
    {
        public Balloon()
        {
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            TopMost = true;
        }
        public eBallonStyle Style { get; set; }
        public Font CaptionFont { get; set; }
        public Color BackColor2 { get; set; }
        public Color BorderColor { get; set; }
    }
}
