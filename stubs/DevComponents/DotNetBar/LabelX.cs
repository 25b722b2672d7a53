// Stand-in for DevComponents DotNetBar (outside library): text label control.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    public class LabelX : BaseItemControl
    {
        public LabelX() { SetStyle(ControlStyles.Selectable, false); TabStop = false; }
        public StringAlignment TextAlignment { get; set; } = StringAlignment.Near;
        public StringAlignment TextLineAlignment { get; set; } = StringAlignment.Center;
        public bool WordWrap { get; set; }
        public eBorderType BorderType { get; set; }
        public bool UseMnemonic { get; set; } = true;
        public override bool AutoSize { get => base.AutoSize; set { base.AutoSize = value; if (value) AdjustSize(); } }

        private void AdjustSize()
        {
            if (!AutoSize || WordWrap) return;
            Size = TextRenderer.MeasureText(Text, Font) + new Size(2, 2);
        }
        protected override void OnTextChanged(EventArgs e) { base.OnTextChanged(e); AdjustSize(); Invalidate(); }
        protected override void OnFontChanged(EventArgs e) { base.OnFontChanged(e); AdjustSize(); }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var r = ClientRectangle;
            var f = (TextAlignment == StringAlignment.Center ? TextFormatFlags.HorizontalCenter : TextAlignment == StringAlignment.Far ? TextFormatFlags.Right : TextFormatFlags.Left)
                  | (TextLineAlignment == StringAlignment.Center ? TextFormatFlags.VerticalCenter : TextLineAlignment == StringAlignment.Far ? TextFormatFlags.Bottom : TextFormatFlags.Top)
                  | (WordWrap ? TextFormatFlags.WordBreak : TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis) | (UseMnemonic ? 0 : TextFormatFlags.NoPrefix);
            TextRenderer.DrawText(e.Graphics, Text, Font, r, Enabled ? ForeColor : SystemColors.GrayText, f);
        }
    }
}
