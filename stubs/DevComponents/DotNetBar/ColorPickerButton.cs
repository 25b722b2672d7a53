// Stand-in for DevComponents DotNetBar (outside library): button that opens a colour dialog and shows the chosen colour.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    public class ColorPickerButton : ButtonX
    {
        private Color _selected = Color.Empty;
        public Rectangle SelectedColorImageRectangle { get; set; } = new Rectangle(2, 2, 12, 12);
        public Color SelectedColor
        {
            get => _selected;
            set { if (_selected == value) return; _selected = value; Invalidate(); SelectedColorChanged?.Invoke(this, EventArgs.Empty); }
        }
        public event EventHandler SelectedColorChanged;

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            using (var d = new ColorDialog { Color = SelectedColor, FullOpen = true })
                if (d.ShowDialog(FindForm()) == DialogResult.OK) SelectedColor = d.Color;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (_selected.IsEmpty) return;
            var r = SelectedColorImageRectangle;
            if (Image != null) r.Offset((Width - Image.Width) / 2, (Height - Image.Height) / 2);
            using (var b = new SolidBrush(_selected)) e.Graphics.FillRectangle(b, r);
        }
    }
}
