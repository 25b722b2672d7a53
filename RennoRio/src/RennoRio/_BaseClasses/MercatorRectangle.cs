/*
 * Control that paints only a border in BorderColor and BorderSize, and repaints it whenever either
 * setting or its size changes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace RennoRio._BaseClasses
{
    [DesignerCategory(""), ToolboxItem(false)]
    public class MercatorRectangle : Control
    {
        int _borderSize = 1;
        Color _borderColor = Color.Black;

        public MercatorRectangle()
        {
        }

        [DefaultValue(typeof(int), "1")]
        public int BorderSize
        {
            get { return _borderSize; }

            // Repaints only on an actual change, and only once the control has a parent.
            set
            {
                if (value != _borderSize)
                {
                    _borderSize = value;

                    if (Parent != null)
                        Invalidate();
                }
            }
        }

        [DefaultValue(typeof(Color), "Black")]
        public Color BorderColor
        {
            get { return _borderColor; }

            set
            {
                if (value != _borderColor)
                {
                    _borderColor = value;

                    if (Parent != null)
                        Invalidate();
                }
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            using (Pen borderPen = new Pen(_borderColor, this._borderSize))
            {
                // The rectangle is inset by BorderSize - 1 and shrunk by BorderSize. Example:
                // BorderSize 3, Width 100 and Height 50 give a rectangle at (2,2) of 97×47, drawn
                // with a 3-pixel pen.
                e.Graphics.DrawRectangle(borderPen, _borderSize - 1, _borderSize - 1, Width - _borderSize, Height - _borderSize);
            }
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // Without this, resizing would repaint only the newly exposed area and leave the old
            // border edge in place.
            this.Invalidate();
        }

        public bool DoNotUpdateAmbientProperties => true;
    }
}
