// Stand-in for DevComponents DotNetBar (outside library): panel with a styled background that can show text.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    public class PanelEx : Panel
    {
        public PanelEx() { SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.SupportsTransparentBackColor, true); }
        public ItemStyle Style { get; } = new ItemStyle();
        public eDotNetBarStyle ColorSchemeStyle { get; set; } = eDotNetBarStyle.Office2007;
        public Color CanvasColor { get; set; } = SystemColors.Control;
        public bool AntiAlias { get; set; }
        public override string Text { get => base.Text; set { base.Text = value; Invalidate(); } }

        /// <summary>Size that shows the whole text on one line per paragraph.</summary>
        public Size GetAutoSize() => GetAutoSize(int.MaxValue);
        /// <summary>Size that shows the whole text, wrapped at <paramref name="maxWidth"/>.</summary>
        public Size GetAutoSize(int maxWidth)
        {
            var s = TextRenderer.MeasureText(Text ?? "", Style.Font ?? Font, new Size(maxWidth, int.MaxValue), maxWidth == int.MaxValue ? TextFormatFlags.Default : TextFormatFlags.WordBreak);
            return new Size(s.Width + Padding.Horizontal + 4, s.Height + Padding.Vertical + 4);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var back = Style.BackColor1.Color;
            if (!back.IsEmpty)
            {
                var back2 = Style.BackColor2.Color.IsEmpty ? back : Style.BackColor2.Color;
                if (ClientRectangle.Width > 0 && ClientRectangle.Height > 0)
                    using (var b = new System.Drawing.Drawing2D.LinearGradientBrush(ClientRectangle, back, back2, Style.GradientAngle)) e.Graphics.FillRectangle(b, ClientRectangle);
            }
            if (Style.Border != eBorderType.None)
                ControlPaint.DrawBorder(e.Graphics, ClientRectangle, Style.BorderColor.Color.IsEmpty ? SystemColors.ControlDark : Style.BorderColor.Color, ButtonBorderStyle.Solid);
            if (string.IsNullOrEmpty(Text)) return;
            var f = (Style.Alignment == StringAlignment.Center ? TextFormatFlags.HorizontalCenter : Style.Alignment == StringAlignment.Far ? TextFormatFlags.Right : TextFormatFlags.Left)
                  | (Style.LineAlignment == StringAlignment.Center ? TextFormatFlags.VerticalCenter : Style.LineAlignment == StringAlignment.Far ? TextFormatFlags.Bottom : TextFormatFlags.Top)
                  | (Style.WordWrap ? TextFormatFlags.WordBreak : TextFormatFlags.SingleLine);
            var c = Style.ForeColor.Color.IsEmpty ? ForeColor : Style.ForeColor.Color;
            TextRenderer.DrawText(e.Graphics, Text, Style.Font ?? Font, ClientRectangle, c, f);
        }
    }
}
