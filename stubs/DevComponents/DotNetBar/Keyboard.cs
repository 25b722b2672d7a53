// Stand-in for DevComponents DotNetBar (outside library): on-screen keyboard control. Each key sends its text to the
// destination control (the given window handle, else the attached control that last had the focus).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar.Keyboard
{
    public enum KbLayoutEnum
    {
        SystemKeyboard, KeyboardMain, KeyboardNumeric, KeyboardFunction, Numeric, OnlyNumKeyboard, NumKeyboardWithDecimalPointAnd00,
        LatinLowerCase, EnglishKeyboard, FrenchKeyboard, BelgianKeyboard
    }

    /// <summary>Settings shared by all keyboards.</summary>
    public static class Keyboard
    {
        /// <summary>What the % key sends: "NOP" disables it, "TAB+%" sends a tab before the %.</summary>
        public static string PercentKey { get; set; } = "%";
    }

    public class KeyboardControl : UserControl
    {
        private const int KeySize = 48;
        private readonly List<Control> _attached = new List<Control>();
        private Control _lastFocused;
        private readonly Dictionary<Keys, Button> _keys = new Dictionary<Keys, Button>();

        public KeyboardControl() : this(KbLayoutEnum.KeyboardMain) { }

        public KeyboardControl(KbLayoutEnum layout)
        {
            string[] rows;
            switch (layout)
            {
                case KbLayoutEnum.Numeric: case KbLayoutEnum.OnlyNumKeyboard: case KbLayoutEnum.KeyboardNumeric:
                    rows = new[] { "7 8 9 {BS}", "4 5 6 %", "1 2 3 {ENTER}", "0 , - {TAB}" }; break;
                case KbLayoutEnum.NumKeyboardWithDecimalPointAnd00:
                    rows = new[] { "7 8 9 {BS}", "4 5 6 {TAB}", "1 2 3 {ENTER}", "0 00 ." }; break;
                case KbLayoutEnum.KeyboardFunction:
                    rows = new[] { "{F1} {F2} {F3} {F4} {F5} {F6}", "{F7} {F8} {F9} {F10} {F11} {F12}" }; break;
                case KbLayoutEnum.FrenchKeyboard: case KbLayoutEnum.BelgianKeyboard:
                    rows = new[] { "1 2 3 4 5 6 7 8 9 0 {BS}", "a z e r t y u i o p", "q s d f g h j k l m {ENTER}", "w x c v b n , . - @", "{SPACE}" }; break;
                default:
                    rows = new[] { "1 2 3 4 5 6 7 8 9 0 {BS}", "q w e r t y u i o p", "a s d f g h j k l {ENTER}", "z x c v b n m , . - @", "{SPACE}" }; break;
            }
            int y = IsTopBarVisible ? 20 : 0, w = 0;
            foreach (var row in rows)
            {
                int x = 0;
                foreach (var k in row.Split(' '))
                {
                    var wide = k == "{SPACE}" ? 5 : 1;
                    var b = new KeyButton { Text = Label(k), Tag = k, Bounds = new Rectangle(x, y, KeySize * wide, KeySize), TabStop = false };
                    b.Click += (s, e) => Send((string)((Button)s).Tag);
                    Controls.Add(b);
                    var code = KeyOf(k);
                    if (code != Keys.None) _keys[code] = b;
                    x += KeySize * wide;
                }
                w = Math.Max(w, x);
                y += KeySize;
            }
            Size = new Size(w, y);
        }

        public bool IsTopBarVisible { get; set; }
        /// <summary>Window that receives the keys, whatever has the focus.</summary>
        public IntPtr HandleDestControl { get; set; }

        /// <summary>Sends the keys to this control while it (or the last of the attached ones) has the focus.</summary>
        public void AttachTo(Control control)
        {
            if (control == null || _attached.Contains(control)) return;
            _attached.Add(control);
            control.Enter += (s, e) => _lastFocused = (Control)s;
            if (_lastFocused == null) _lastFocused = control;
        }

        /// <summary>Acts as if the key with this key code were tapped on the keyboard.</summary>
        public void PostKey(int keyCode)
        {
            if (_keys.TryGetValue((Keys)keyCode, out var b)) Send((string)b.Tag);
        }

        /// <summary>A key that does not take the focus from the destination control.</summary>
        private class KeyButton : Button { public KeyButton() { SetStyle(ControlStyles.Selectable, false); } }

        private static string Label(string k) => k == "{BS}" ? "←" : k == "{ENTER}" ? "↵" : k == "{TAB}" ? "⇥" : k == "{SPACE}" ? " " : k.Trim('{', '}');

        private static Keys KeyOf(string k)
        {
            if (k.Length == 1 && char.IsDigit(k[0])) return Keys.D0 + (k[0] - '0');
            if (k.Length == 1 && char.IsLetter(k[0])) return (Keys)char.ToUpperInvariant(k[0]);
            switch (k) { case "{BS}": return Keys.Back; case "{ENTER}": return Keys.Enter; case "{TAB}": return Keys.Tab; case "{SPACE}": return Keys.Space; case ",": return Keys.Oemcomma; case ".": return Keys.OemPeriod; case "-": return Keys.OemMinus; }
            return k.StartsWith("{F") ? (Keys)Enum.Parse(typeof(Keys), k.Trim('{', '}')) : Keys.None;
        }

        private void Send(string key)
        {
            if (key == "%")
            {
                if (Keyboard.PercentKey == "NOP") return;
                if (Keyboard.PercentKey == "TAB+%") { Send("{TAB}"); }
            }
            var target = HandleDestControl != IntPtr.Zero ? Control.FromHandle(HandleDestControl) : _lastFocused;
            if (target != null && !target.Focused && target.CanFocus) target.Focus();
            if (target is TextBoxBase tb && !key.StartsWith("{"))
            {
                tb.SelectedText = key == "{SPACE}" ? " " : key;
                return;
            }
            SendKeys.Send(key == "{SPACE}" ? " " : key == "%" ? "{%}" : key);
        }
    }
}
