// Stand-in for DevComponents DotNetBar (outside library): button item shown in bars, menus and button controls.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    public class PopupOpenEventArgs : EventArgs
    {
        public bool Cancel { get; set; }
    }

    /// <summary>An item that can open a popup of its sub-items.</summary>
    public class PopupItem : BaseItem
    {
        public PopupItem() { }
        public PopupItem(string name, string text) : base(name, text) { }
        public ePopupAnimation PopupAnimation { get; set; }
        public event EventHandler PopupShowing;
        protected virtual void OnPopupShowing(EventArgs e) => PopupShowing?.Invoke(this, e);
        protected virtual void OnPopupOpen(PopupOpenEventArgs e) { }

        /// <summary>Tells the item that its popup opens; false when that is cancelled.</summary>
        internal bool RaisePopupOpen() { var e = new PopupOpenEventArgs(); OnPopupOpen(e); return !e.Cancel; }

        /// <summary>Shows the sub-items as a menu at the given screen point.</summary>
        public virtual void Popup(Point screenLocation)
        {
            if (!RaisePopupOpen()) return;
            var menu = BuildMenu(SubItems);
            Expanded = true;
            OnPopupShowing(EventArgs.Empty);
            menu.Closed += (s, e) => Expanded = false;
            menu.Show(screenLocation);
        }

        /// <summary>A menu of the visible items; a click on an entry raises the item's Click.</summary>
        internal static ContextMenuStrip BuildMenu(SubItemsCollection items)
        {
            var menu = new ContextMenuStrip();
            foreach (BaseItem i in items)
            {
                if (!i.Visible) continue;
                var bi = i;
                if (bi.BeginGroup && menu.Items.Count > 0) menu.Items.Add(new ToolStripSeparator());
                var mi = new ToolStripMenuItem(bi.Text, (bi as ButtonItem)?.Image) { Enabled = bi.Enabled, Checked = (bi as ButtonItem)?.Checked ?? false };
                if (bi.SubItems.Count > 0)
                {
                    // The sub-menu is built when it opens, after the item has been told so.
                    mi.DropDownItems.Add(new ToolStripMenuItem());
                    mi.DropDownOpening += (s, e) =>
                    {
                        mi.DropDownItems.Clear();
                        if (bi is PopupItem p && !p.RaisePopupOpen()) return;
                        var sub = BuildMenu(bi.SubItems);
                        while (sub.Items.Count > 0) mi.DropDownItems.Add(sub.Items[0]);
                    };
                }
                else mi.Click += (s, e) => bi.RaiseClick();
                menu.Items.Add(mi);
            }
            return menu;
        }
    }

    public class ButtonItem : PopupItem
    {
        private bool _checked;
        public ButtonItem() { }
        public ButtonItem(string name, string text) : base(name, text) { }

        public Image Image { get; set; }
        public eButtonStyle ButtonStyle { get; set; }
        public eButtonColor ColorTable { get; set; }
        public string OptionGroup { get; set; }
        public Color ForeColor { get; set; }
        public bool AutoExpandOnClick { get; set; }
        public bool Flat { get; set; }
        public Color FlatBackColor { get; set; }
        public Color FlatDisabledBackColor { get; set; }
        public Color FlatHoverBackColor { get; set; }
        public int ImagePaddingHorizontal { get; set; } = 8;
        public bool Checked
        {
            get => _checked;
            set { if (_checked == value) return; _checked = value; Refresh(); }
        }
    }

    /// <summary>A text label item.</summary>
    public class LabelItem : BaseItem
    {
        public LabelItem() { }
        public Color ForeColor { get; set; }
        public Color BackColor { get; set; }
        public eBorderSide BorderSide { get; set; }
        public eBorderType BorderType { get; set; }
        public int PaddingBottom { get; set; }
        public int PaddingTop { get; set; }
        public int PaddingLeft { get; set; }
        public Color SingleLineColor { get; set; }
    }
}
