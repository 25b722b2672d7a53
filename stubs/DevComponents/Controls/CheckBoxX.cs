// Stand-in for DevComponents DotNetBar.Controls (outside library): check box, switch, slider, rating and reflection label, only the members the project uses.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar.Controls
{
    public delegate void CheckBoxXChangeEventHandler(object sender, CheckBoxXChangeEventArgs e);

    public class CheckBoxXChangeEventArgs : EventArgs
    {
        public CheckBoxXChangeEventArgs(CheckBoxX newChecked) { NewChecked = newChecked; }
        public CheckBoxX NewChecked { get; private set; }
        public bool Cancel { get; set; }
    }

    public class CheckBoxX : CheckBox
    {
        public CheckBoxX() { BackgroundStyle = new ElementStyle(); }

        public ElementStyle BackgroundStyle { get; private set; }
        public eDotNetBarStyle Style { get; set; }
        public Color TextColor { get { return ForeColor; } set { ForeColor = value; } }
        public object CheckValueChecked { get; set; } = "Y";
        public object CheckValueUnchecked { get; set; } = "N";
        public object CheckValue
        {
            get { return Checked ? CheckValueChecked : CheckValueUnchecked; }
            set { Checked = Equals(value, CheckValueChecked) || (value is bool && (bool)value); }
        }

        public event CheckBoxXChangeEventHandler CheckedChangedEx;
        public event CheckBoxXChangeEventHandler CheckedChanging;
        public event EventHandler CheckValueChanged;

        protected virtual void OnCheckedChangedEx(CheckBoxXChangeEventArgs e) { CheckedChangedEx?.Invoke(this, e); }
        protected virtual void OnCheckedChanging(CheckBoxXChangeEventArgs e) { CheckedChanging?.Invoke(this, e); }

        // A click that would change the state is first offered to CheckedChanging, which may cancel it.
        protected override void OnClick(EventArgs e)
        {
            if (AutoCheck)
            {
                var args = new CheckBoxXChangeEventArgs(this);
                OnCheckedChanging(args);
                if (args.Cancel) return;
            }
            base.OnClick(e);
        }

        protected override void OnCheckedChanged(EventArgs e)
        {
            base.OnCheckedChanged(e);
            OnCheckedChangedEx(new CheckBoxXChangeEventArgs(this));
            CheckValueChanged?.Invoke(this, e);
        }
    }

    public class SwitchButton : CheckBox
    {
        public SwitchButton()
        {
            Appearance = Appearance.Button;
            BackgroundStyle = new ElementStyle();
            OnText = "ON";
            OffText = "OFF";
            UpdateText();
        }

        public ElementStyle BackgroundStyle { get; private set; }
        public eDotNetBarStyle Style { get; set; }
        public string OnText { get; set; }
        public string OffText { get; set; }
        public Color OnTextColor { get; set; }
        public Color OffTextColor { get; set; }
        public Color OnBackColor { get; set; }
        public Color OffBackColor { get; set; }
        public bool Value { get { return Checked; } set { Checked = value; } }

        public event EventHandler ValueChanged;
        protected virtual void OnValueChanged(EventArgs e) { ValueChanged?.Invoke(this, e); }

        protected override void OnCheckedChanged(EventArgs e)
        {
            base.OnCheckedChanged(e);
            UpdateText();
            OnValueChanged(e);
        }

        private void UpdateText() { Text = Checked ? OnText : OffText; }
    }

    public class Slider : TrackBar
    {
        public Slider() { TickStyle = TickStyle.None; BackgroundStyle = new ElementStyle(); }
        public ElementStyle BackgroundStyle { get; private set; }
        public int LabelWidth { get; set; }
        public eDotNetBarStyle Style { get; set; }
    }

    public class RatingStar : Control
    {
        private int _rating;
        public RatingStar() { BackgroundStyle = new ElementStyle(); }
        public ElementStyle BackgroundStyle { get; private set; }
        public Color TextColor { get { return ForeColor; } set { ForeColor = value; } }
        private const int NumberOfStars = 5;
        public bool IsEditable { get; set; } = true;
        public int Rating
        {
            get { return _rating; }
            set { if (_rating == value) return; _rating = value; Invalidate(); OnRatingChanged(EventArgs.Empty); }
        }
        public event EventHandler RatingChanged;
        protected virtual void OnRatingChanged(EventArgs e) { RatingChanged?.Invoke(this, e); }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var text = new string('\u2605', Math.Max(0, Math.Min(_rating, NumberOfStars))) + new string('\u2606', Math.Max(0, NumberOfStars - _rating));
            TextRenderer.DrawText(e.Graphics, text, Font, ClientRectangle, ForeColor, TextFormatFlags.VerticalCenter);
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            if (IsEditable && Width > 0) Rating = Math.Min(NumberOfStars, e.X * NumberOfStars / Width + 1);
        }
    }

    public class ReflectionImage : PictureBox
    {
        public ReflectionImage() { BackgroundStyle = new ElementStyle(); SizeMode = PictureBoxSizeMode.CenterImage; }
        public ElementStyle BackgroundStyle { get; private set; }
        public bool ReflectionEnabled { get; set; } = true;
    }

    public class ReflectionLabel : Label
    {
        public ReflectionLabel() { BackgroundStyle = new ElementStyle(); }
        public ElementStyle BackgroundStyle { get; private set; }
    }
}
