// Stand-in for DevComponents Editors (outside library): settings of the small buttons inside input controls, only the members the project uses.
using System;
using System.Drawing;
using DevComponents.DotNetBar;

namespace DevComponents.Editors
{
    public class InputButtonSettings
    {
        public bool Visible { get; set; }
        public bool Enabled { get; set; } = true;
        public string Text { get; set; }
        public Image Image { get; set; }
        public eShortcut Shortcut { get; set; }

        // True when the button is usable and the pressed keys are its shortcut (read from the shortcut's name, e.g. CtrlEnter, AltDown, F2).
        internal bool IsShortcut(System.Windows.Forms.Keys keyData)
        {
            if (!Visible || !Enabled || Shortcut == eShortcut.None) return false;
            string name = Shortcut.ToString();
            var keys = System.Windows.Forms.Keys.None;
            foreach (var mod in new[] { "Ctrl", "Alt", "Shift" })
            {
                if (!name.StartsWith(mod)) continue;
                name = name.Substring(mod.Length);
                keys |= mod == "Ctrl" ? System.Windows.Forms.Keys.Control : mod == "Alt" ? System.Windows.Forms.Keys.Alt : System.Windows.Forms.Keys.Shift;
            }
            System.Windows.Forms.Keys key;
            return Enum.TryParse(name, out key) && (keys | key) == keyData;
        }
    }

    public class ComboItem
    {
        public ComboItem() { }
        public string Text { get; set; }
        public Image Image { get; set; }
        public override string ToString() { return Text; }
    }

    public enum eDateTimePickerFormat { Short, Long, Time, Custom, ShortTime, LongTime, ShortDate = Short }
}
