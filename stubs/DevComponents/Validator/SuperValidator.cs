// Stand-in for DevComponents DotNetBar.Validator (outside library): control validation with error icons and highlights, only the members the project uses.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar.Validator
{
    public enum eHighlightColor { None, Red, Blue, Green, Orange, Gray, Custom }
    public enum eValidationType { Manual, ValidatingEventPerControl }

    public delegate void ValidateValueEventHandler(object sender, ValidateValueEventArgs e);

    public class ValidateValueEventArgs : EventArgs
    {
        public ValidateValueEventArgs(Control controlToValidate) { ControlToValidate = controlToValidate; }
        public Control ControlToValidate { get; private set; }
        public bool IsValid { get; set; }
    }

    public abstract class ValidatorBase : Component
    {
        public string ErrorMessage { get; set; }
        public eHighlightColor HighlightColor { get; set; } = eHighlightColor.Red;
        public bool Enabled { get; set; } = true;
        public bool DisplayError { get; set; } = true;
        public abstract bool Validate(Control input);
    }

    public class CustomValidator : ValidatorBase
    {
        public event ValidateValueEventHandler ValidateValue;
        public override bool Validate(Control input)
        {
            if (!Enabled) return true;
            var e = new ValidateValueEventArgs(input);
            ValidateValue?.Invoke(this, e);
            return e.IsValid;
        }
    }

    public class SuperValidator : Component
    {
        private readonly Dictionary<Control, ValidatorBase[]> _validators = new Dictionary<Control, ValidatorBase[]>();

        public Control ContainerControl { get; set; }
        public ErrorProvider ErrorProvider { get; set; }
        public Highlighter Highlighter { get; set; }
        public string LicenseKey { get; set; }
        public bool Enabled { get; set; } = true;
        public eValidationType ValidationType { get; set; }

        public void SetValidator1(Control control, ValidatorBase validator) { Set(control, 0, validator); }
        public void SetValidator2(Control control, ValidatorBase validator) { Set(control, 1, validator); }
        public void SetValidator3(Control control, ValidatorBase validator) { Set(control, 2, validator); }

        private void Set(Control control, int slot, ValidatorBase validator)
        {
            ValidatorBase[] slots;
            if (!_validators.TryGetValue(control, out slots))
            {
                _validators[control] = slots = new ValidatorBase[3];
                control.Validating += OnControlValidating;
            }
            slots[slot] = validator;
        }

        private void OnControlValidating(object sender, CancelEventArgs e)
        {
            if (ValidationType == eValidationType.ValidatingEventPerControl) Validate((Control)sender);
        }

        // Runs the control's validators in order; the first failure shows its message and highlight.
        public bool Validate(Control control)
        {
            ValidatorBase[] slots;
            if (!Enabled || !_validators.TryGetValue(control, out slots)) return true;
            foreach (ValidatorBase v in slots)
            {
                if (v == null || !v.Enabled || v.Validate(control)) continue;
                if (v.DisplayError) ErrorProvider?.SetError(control, v.ErrorMessage);
                Highlighter?.SetHighlightColor(control, v.HighlightColor);
                return false;
            }
            ErrorProvider?.SetError(control, "");
            Highlighter?.SetHighlightColor(control, eHighlightColor.None);
            return true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) foreach (Control c in _validators.Keys) c.Validating -= OnControlValidating;
            _validators.Clear();
            base.Dispose(disposing);
        }
    }

    // Draws a coloured frame around highlighted controls on their parent.
    public class Highlighter : Component
    {
        private readonly Dictionary<Control, eHighlightColor> _colors = new Dictionary<Control, eHighlightColor>();

        public Highlighter() { }

        public Control ContainerControl { get; set; }
        public string LicenseKey { get; set; }
        public Color[] CustomHighlightColors { get; set; }
        public eHighlightColor FocusHighlightColor { get; set; }

        public void SetHighlightColor(Control control, eHighlightColor color)
        {
            if (control == null) return;
            if (color == eHighlightColor.None) _colors.Remove(control); else _colors[control] = color;
            Control parent = control.Parent;
            if (parent == null) return;
            parent.Paint -= OnParentPaint;
            parent.Paint += OnParentPaint;
            parent.Invalidate(Rectangle.Inflate(control.Bounds, 3, 3));
        }

        private Color ToColor(eHighlightColor c)
        {
            switch (c)
            {
                case eHighlightColor.Red: return Color.Red;
                case eHighlightColor.Blue: return Color.RoyalBlue;
                case eHighlightColor.Green: return Color.Green;
                case eHighlightColor.Orange: return Color.Orange;
                case eHighlightColor.Gray: return Color.Gray;
                case eHighlightColor.Custom: return CustomHighlightColors != null && CustomHighlightColors.Length > 0 ? CustomHighlightColors[0] : Color.Red;
                default: return Color.Empty;
            }
        }

        private void OnParentPaint(object sender, PaintEventArgs e)
        {
            foreach (var kv in _colors)
            {
                if (kv.Key.Parent != sender || !kv.Key.Visible) continue;
                using (var pen = new Pen(ToColor(kv.Value), 2))
                    e.Graphics.DrawRectangle(pen, Rectangle.Inflate(kv.Key.Bounds, 2, 2));
            }
        }

        protected override void Dispose(bool disposing)
        {
            foreach (Control c in _colors.Keys) if (c.Parent != null) { c.Parent.Paint -= OnParentPaint; c.Parent.Invalidate(); }
            _colors.Clear();
            base.Dispose(disposing);
        }
    }
}
