// Stand-in for DevComponents Editors (outside library): integer and double input boxes, only the members the project uses.
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using DevComponents.DotNetBar;

namespace DevComponents.Editors
{
    public abstract class NumericInputBase : TextBox, ISupportInitialize
    {
        private bool _showingValue;

        protected NumericInputBase()
        {
            TextAlign = HorizontalAlignment.Right;
            BackgroundStyle = new ElementStyle();
            ButtonFreeText = new InputButtonSettings();
        }

        public ElementStyle BackgroundStyle { get; private set; }
        public InputButtonSettings ButtonFreeText { get; private set; }
        public bool ShowUpDown { get; set; }
        public bool IsInputReadOnly { get { return ReadOnly; } set { ReadOnly = value; } }
        public string DisplayFormat { get { return _displayFormat; } set { _displayFormat = value; ShowValue(); } }
        private string _displayFormat = "";
        public abstract object ValueObject { get; set; }
        public bool IsEmpty { get { return ValueObject == null; } }
        public void BeginInit() { }
        public void EndInit() { }

        public event EventHandler ValueChanged;

        protected virtual void OnValueChanged(EventArgs e) { ValueChanged?.Invoke(this, e); }

        protected abstract string FormatValue(string format);
        protected abstract void ParseText(string text);

        protected void ShowValue()
        {
            _showingValue = true;
            try { base.Text = IsEmpty ? "" : FormatValue(Focused ? "" : _displayFormat); }
            finally { _showingValue = false; }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            if (!_showingValue) ParseText(base.Text);
            base.OnTextChanged(e);
        }

        protected override void OnEnter(EventArgs e) { base.OnEnter(e); ShowValue(); }
        protected override void OnLeave(EventArgs e) { base.OnLeave(e); ShowValue(); }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (ShowUpDown && !ReadOnly && (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down))
            {
                Step(e.KeyCode == Keys.Up ? 1 : -1);
                e.Handled = true;
            }
            base.OnKeyDown(e);
        }

        protected abstract void Step(int direction);
    }

    public class IntegerInput : NumericInputBase
    {
        private int _value;
        private bool _empty;

        public IntegerInput() { ShowValue(); }

        public int MinValue { get; set; } = int.MinValue;
        public int MaxValue { get; set; } = int.MaxValue;
        public int Increment { get; set; } = 1;

        public int Value
        {
            get { return _value; }
            set { SetValue(value, false); }
        }

        public override object ValueObject
        {
            get { return _empty ? null : (object)_value; }
            set { if (value == null || value == DBNull.Value) SetValue(0, true); else SetValue(Convert.ToInt32(value), false); }
        }

        private void SetValue(int value, bool empty)
        {
            if (!empty) value = Math.Max(MinValue, Math.Min(MaxValue, value));
            bool changed = value != _value || empty != _empty;
            _value = value;
            _empty = empty;
            if (!Focused) ShowValue();
            if (changed) OnValueChanged(EventArgs.Empty);
        }

        protected override string FormatValue(string format) { return _value.ToString(format); }
        protected override void ParseText(string text)
        {
            int v;
            if (string.IsNullOrWhiteSpace(text)) SetValue(0, true);
            else if (int.TryParse(text, NumberStyles.Integer, CultureInfo.CurrentCulture, out v)) SetValue(v, false);
        }
        protected override void Step(int direction) { SetValue(_value + direction * Increment, false); ShowValue(); }
    }

    public class DoubleInput : NumericInputBase
    {
        private double _value;
        private bool _empty;

        public DoubleInput() { ShowValue(); }

        public double MinValue { get; set; } = double.MinValue;
        public double MaxValue { get; set; } = double.MaxValue;
        public double Increment { get; set; } = 1;

        public double Value
        {
            get { return _value; }
            set { SetValue(value, false); }
        }

        public override object ValueObject
        {
            get { return _empty ? null : (object)_value; }
            set { if (value == null || value == DBNull.Value) SetValue(0, true); else SetValue(Convert.ToDouble(value), false); }
        }

        private void SetValue(double value, bool empty)
        {
            if (!empty) value = Math.Max(MinValue, Math.Min(MaxValue, value));
            bool changed = value != _value || empty != _empty;
            _value = value;
            _empty = empty;
            if (!Focused) ShowValue();
            if (changed) OnValueChanged(EventArgs.Empty);
        }

        protected override string FormatValue(string format) { return _value.ToString(format); }
        protected override void ParseText(string text)
        {
            double v;
            if (string.IsNullOrWhiteSpace(text)) SetValue(0, true);
            else if (double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out v)) SetValue(v, false);
        }
        protected override void Step(int direction) { SetValue(_value + direction * Increment, false); ShowValue(); }
    }
}
