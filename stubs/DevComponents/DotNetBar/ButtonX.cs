// Stand-in for DevComponents DotNetBar (outside library): push button control; sub-items open as a drop-down menu.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace DevComponents.DotNetBar
{
    public class ButtonX : PopupItemControl, IButtonControl
    {
        private readonly ButtonItem _item = new ButtonItem();
        private bool _pressed, _isDefault;
        private int _downX = -1;

        public ButtonX() { _item.ContainerControl = this; SetStyle(ControlStyles.Selectable | ControlStyles.StandardClick, true); }

        /// <summary>The item the button shows.</summary>
        public ButtonItem ButtonItem => _item;
        public int SubItemsExpandWidth { get; set; } = 12;
        public event EventHandler PopupShowing;
        public SubItemsCollection SubItems => _item.SubItems;
        public DialogResult DialogResult { get; set; }
        public eButtonColor ColorTable { get; set; }
        public eButtonTextAlignment TextAlignment { get; set; } = eButtonTextAlignment.Center;
        public eImagePosition ImagePosition { get; set; }
        public Image Image { get; set; }
        public bool AutoExpandOnClick { get; set; }
        public bool ShowSubItems { get; set; } = true;
        public string Tooltip { get; set; }
        public bool Checked { get => _item.Checked; set { _item.Checked = value; Invalidate(); } }
        public bool Expanded { get => _item.Expanded; set => _item.Expanded = value; }

        public void NotifyDefault(bool value) { _isDefault = value; Invalidate(); }
        public override void PerformClick() { if (Enabled) { _downX = -1; OnClick(EventArgs.Empty); } }

        private bool HasSubItems { get { foreach (BaseItem i in SubItems) if (i.Visible) return true; return false; } }

        protected override void OnClick(EventArgs e)
        {
            // The expand part at the right (or the whole button with AutoExpandOnClick) opens the sub-items instead of clicking.
            if (HasSubItems && ShowSubItems && (AutoExpandOnClick || _downX >= Width - SubItemsExpandWidth)) { ShowSubItemsMenu(); return; }
            var form = FindForm();
            if (form != null && DialogResult != DialogResult.None) form.DialogResult = DialogResult;
            base.OnClick(e);
        }

        /// <summary>Shows the sub-items as a drop-down menu under the button.</summary>
        private void ShowSubItemsMenu()
        {
            if (!_item.RaisePopupOpen()) return;
            var menu = PopupItem.BuildMenu(SubItems);
            PopupShowing?.Invoke(this, EventArgs.Empty);
            OnPopupOpen(EventArgs.Empty);
            menu.Closed += (s, e) => OnPopupClose(EventArgs.Empty);
            menu.Show(this, new Point(0, Height));
        }

        protected override void OnMouseDown(MouseEventArgs e) { _downX = e.X; _pressed = true; Invalidate(); base.OnMouseDown(e); }
        protected override void OnMouseUp(MouseEventArgs e) { _pressed = false; Invalidate(); base.OnMouseUp(e); }
        protected override void OnKeyUp(KeyEventArgs e) { base.OnKeyUp(e); if (e.KeyCode == Keys.Space) PerformClick(); }
        protected override void OnEnabledChanged(EventArgs e) { base.OnEnabledChanged(e); Invalidate(); }
        protected override void OnTextChanged(EventArgs e) { base.OnTextChanged(e); Invalidate(); }

        protected override void OnPaint(PaintEventArgs e)
        {
            var state = !Enabled ? PushButtonState.Disabled : _pressed || Checked ? PushButtonState.Pressed : _isDefault ? PushButtonState.Default : PushButtonState.Normal;
            ButtonRenderer.DrawButton(e.Graphics, ClientRectangle, state);
            var r = ClientRectangle; r.Inflate(-3, -3);
            if (HasSubItems && ShowSubItems && SubItemsExpandWidth > 0)
            {
                int ax = Width - SubItemsExpandWidth / 2 - 3, ay = Height / 2;
                e.Graphics.FillPolygon(Enabled ? SystemBrushes.ControlText : SystemBrushes.GrayText, new[] { new Point(ax - 3, ay - 1), new Point(ax + 4, ay - 1), new Point(ax, ay + 3) });
                r.Width -= SubItemsExpandWidth;
            }
            var img = Image;
            if (img != null)
            {
                Size s = img.Size;
                Rectangle ir;
                switch (ImagePosition)
                {
                    case eImagePosition.Top: ir = new Rectangle(r.X + (r.Width - s.Width) / 2, r.Y, s.Width, s.Height); r = Rectangle.FromLTRB(r.X, ir.Bottom + 2, r.Right, r.Bottom); break;
                    case eImagePosition.Bottom: ir = new Rectangle(r.X + (r.Width - s.Width) / 2, r.Bottom - s.Height, s.Width, s.Height); r = Rectangle.FromLTRB(r.X, r.Y, r.Right, ir.Top - 2); break;
                    case eImagePosition.Right: ir = new Rectangle(r.Right - s.Width, r.Y + (r.Height - s.Height) / 2, s.Width, s.Height); r = Rectangle.FromLTRB(r.X, r.Y, ir.Left - 2, r.Bottom); break;
                    default: ir = new Rectangle(r.X, r.Y + (r.Height - s.Height) / 2, s.Width, s.Height); if (Text.Length > 0) r = Rectangle.FromLTRB(ir.Right + 2, r.Y, r.Right, r.Bottom); else ir.X = r.X + (r.Width - s.Width) / 2; break;
                }
                if (Enabled) e.Graphics.DrawImage(img, ir); else ControlPaint.DrawImageDisabled(e.Graphics, img, ir.X, ir.Y, BackColor);
            }
            var flags = TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak | (TextAlignment == eButtonTextAlignment.Left ? TextFormatFlags.Left : TextAlignment == eButtonTextAlignment.Right ? TextFormatFlags.Right : TextFormatFlags.HorizontalCenter);
            TextRenderer.DrawText(e.Graphics, Text, Font, r, Enabled ? ForeColor : SystemColors.GrayText, flags);
            if (Focused && ShowFocusCues) { var f = ClientRectangle; f.Inflate(-3, -3); ControlPaint.DrawFocusRectangle(e.Graphics, f); }
        }
    }
}
