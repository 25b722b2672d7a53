namespace RennoRio._BaseClasses
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Small arrow placed between two inputs of a range (dates, numbers): a click copies the value of
    /// Control1 into Control2.
    /// </summary>
    [DesignerCategory(""), ToolboxItem(false)]
    public class TransferValue : Control
    {
        public TransferValue()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            Cursor = Cursors.Hand;
        }

        [DefaultValue(null)]
        public Control Control1 { get; set; }

        [DefaultValue(null)]
        public Control Control2 { get; set; }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            if (Control1 == null || Control2 == null || !Control2.Enabled) return;
            // Inputs with a typed Value (date, integer, double) copy the value; others copy the text.
            PropertyDescriptor source = TypeDescriptor.GetProperties(Control1)["Value"];
            PropertyDescriptor target = TypeDescriptor.GetProperties(Control2)["Value"];
            if (source != null && target != null && !target.IsReadOnly && target.PropertyType.IsAssignableFrom(source.PropertyType))
                target.SetValue(Control2, source.GetValue(Control1));
            else
                Control2.Text = Control1.Text;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int h = Math.Min(Height, Width) / 2;
            int x = (Width - h) / 2, y = Height / 2;
            using (SolidBrush brush = new SolidBrush(Enabled ? ForeColor : SystemColors.GrayText))
                e.Graphics.FillPolygon(brush, new[] { new Point(x, y - h / 2 - 1), new Point(x + h, y), new Point(x, y + h / 2 + 1) });
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            Invalidate();
        }
    }
}
