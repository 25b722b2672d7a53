// Stand-in for DevComponents DotNetBar (outside library): a strip of tabs; the selected tab shows its attached control.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    public class TabStrip : Control
    {
        public delegate void SelectedTabChangedEventHandler(object sender, TabStripTabChangedEventArgs e);
        public delegate void TabMovedEventHandler(object sender, TabStripTabMovedEventArgs e);

        private TabItem _selected;

        public TabStrip()
        {
            Tabs = new TabsCollection(this);
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint, true);
            Height = 26;
        }

        public TabsCollection Tabs { get; }
        public bool AutoSelectAttachedControl { get; set; } = true;
        public bool CanReorderTabs { get; set; }
        public bool CloseButtonVisible { get; set; }
        public Color FlatBackColor { get; set; }
        public Font SelectedTabFont { get; set; }
        public eTabStripStyle Style { get; set; }
        public eTabStripAlignment TabAlignment { get; set; }
        public eTabLayoutType TabLayoutType { get; set; }

        public event SelectedTabChangedEventHandler SelectedTabChanged;
        public event TabMovedEventHandler TabMoved;

        public int SelectedTabIndex
        {
            get => _selected == null ? -1 : Tabs.IndexOf(_selected);
            set => SelectedTab = value >= 0 && value < Tabs.Count ? Tabs[value] : null;
        }

        public TabItem SelectedTab
        {
            get => _selected;
            set
            {
                if (_selected == value) return;
                var old = _selected;
                _selected = value;
                ShowAttached();
                Invalidate();
                SelectedTabChanged?.Invoke(this, new TabStripTabChangedEventArgs(old, value));
            }
        }

        internal void ShowAttached()
        {
            if (!AutoSelectAttachedControl) return;
            foreach (TabItem t in Tabs)
                if (t.AttachedControl != null && t != _selected) t.AttachedControl.Visible = false;
            if (_selected?.AttachedControl != null) { _selected.AttachedControl.Visible = true; _selected.AttachedControl.BringToFront(); }
        }

        internal void TabsChanged(TabItem removed)
        {
            if (removed != null && removed == _selected) SelectedTab = Tabs.Count > 0 ? Tabs[0] : null;
            else if (_selected == null && Tabs.Count > 0) SelectedTab = Tabs[0];
            Invalidate();
        }

        public void RecalcSize() => Invalidate();

        private Rectangle[] TabBounds(Graphics g)
        {
            var r = new Rectangle[Tabs.Count];
            int x = 2;
            for (int i = 0; i < Tabs.Count; i++)
            {
                if (!Tabs[i].Visible) { r[i] = Rectangle.Empty; continue; }
                int w = TextRenderer.MeasureText(g, Tabs[i].Text, Tabs[i] == _selected && SelectedTabFont != null ? SelectedTabFont : Font).Width + 16;
                r[i] = new Rectangle(x, 2, w, Math.Min(Height, 24) - 2);
                x += w + 1;
            }
            return r;
        }

        private int TabAt(Point p)
        {
            using (var g = CreateGraphics())
            {
                var r = TabBounds(g);
                for (int i = 0; i < r.Length; i++) if (r[i].Contains(p)) return i;
            }
            return -1;
        }

        private TabItem _dragTab;

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            int i = TabAt(e.Location);
            if (i < 0) return;
            SelectedTab = Tabs[i];
            Tabs[i].RaiseClick();
            _dragTab = e.Button == MouseButtons.Left && CanReorderTabs ? Tabs[i] : null;
        }

        protected override void OnMouseUp(MouseEventArgs e) { base.OnMouseUp(e); _dragTab = null; }

        /// <summary>Dragging a tab over another one moves it there.</summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (_dragTab == null || e.Button != MouseButtons.Left) return;
            int to = TabAt(e.Location), from = Tabs.IndexOf(_dragTab);
            if (to < 0 || to == from) return;
            var args = new TabStripTabMovedEventArgs(_dragTab, from, to);
            TabMoved?.Invoke(this, args);
            if (args.Cancel) return;
            Tabs.Move(from, args.NewIndex);
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var r = TabBounds(e.Graphics);
            for (int i = 0; i < r.Length; i++)
            {
                if (r[i].IsEmpty) continue;
                var t = Tabs[i];
                bool sel = t == _selected;
                using (var b = new SolidBrush(sel ? SystemColors.Window : t.BackColor.IsEmpty ? SystemColors.Control : t.BackColor)) e.Graphics.FillRectangle(b, r[i]);
                e.Graphics.DrawRectangle(SystemPens.ControlDark, r[i]);
                TextRenderer.DrawText(e.Graphics, t.Text, sel && SelectedTabFont != null ? SelectedTabFont : Font, r[i], ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
            }
        }

        public class TabsCollection : CollectionBase
        {
            private readonly TabStrip _owner;
            public TabsCollection(TabStrip owner) { _owner = owner; }
            public TabItem this[int index] => (TabItem)List[index];
            public int Add(TabItem tab) => List.Add(tab);
            public void Insert(int index, TabItem tab) => List.Insert(index, tab);
            public void Remove(TabItem tab) => List.Remove(tab);
            internal void Move(int from, int to) { var t = InnerList[from]; InnerList.RemoveAt(from); InnerList.Insert(to, t); }
            public int IndexOf(TabItem tab) => List.IndexOf(tab);
            protected override void OnInsertComplete(int index, object value) { ((TabItem)value).Parent = _owner; _owner.TabsChanged(null); }
            protected override void OnRemoveComplete(int index, object value) { ((TabItem)value).Parent = null; _owner.TabsChanged((TabItem)value); }
            protected override void OnClearComplete() { _owner._selected = null; _owner.Invalidate(); }
        }
    }

    /// <summary>One tab of a <see cref="TabStrip"/>.</summary>
    [ToolboxItem(false), DesignTimeVisible(false)]
    public class TabItem : Component
    {
        private string _text = "";
        private bool _visible = true;
        public TabItem() { }
        public TabItem(IContainer container) : this() { container?.Add(this); }
        public string Name { get; set; }
        public string Text { get => _text; set { _text = value ?? ""; Parent?.Invalidate(); } }
        public bool Visible { get => _visible; set { _visible = value; Parent?.Invalidate(); } }
        public Control AttachedControl { get; set; }
        public TabStrip Parent { get; internal set; }
        public eTabItemColor PredefinedColor { get; set; }
        public Color BackColor { get; set; }
        public Color DarkBorderColor { get; set; }
        public bool CloseButtonVisible { get; set; } = true;
        public event EventHandler Click;
        internal void RaiseClick() => Click?.Invoke(this, EventArgs.Empty);
        /// <summary>Selects this tab, as a click on it would.</summary>
        public void PerformClick() { if (Parent != null) Parent.SelectedTab = this; RaiseClick(); }
        public override string ToString() => Text;
    }

    public class TabStripTabChangedEventArgs : EventArgs
    {
        public TabStripTabChangedEventArgs(TabItem oldTab, TabItem newTab) { OldTab = oldTab; NewTab = newTab; }
        public TabItem OldTab { get; }
        public TabItem NewTab { get; }
    }

    public class TabStripTabMovedEventArgs : EventArgs
    {
        public TabStripTabMovedEventArgs(TabItem tab, int oldIndex, int newIndex) { Tab = tab; OldIndex = oldIndex; NewIndex = newIndex; }
        public TabItem Tab { get; }
        public int OldIndex { get; }
        public int NewIndex { get; set; }
        public bool Cancel { get; set; }
    }

    /// <summary>Colours of the tabs.</summary>
    public class TabColorScheme
    {
        /// <summary>Back and border colour of a predefined tab colour.</summary>
        public static void GetPredefinedColors(eTabItemColor color, out Color backColor, out Color borderColor)
        {
            Color c;
            switch (color)
            {
                case eTabItemColor.Blue: c = Color.FromArgb(0xA8, 0xC8, 0xF0); break;
                case eTabItemColor.Yellow: c = Color.FromArgb(0xFF, 0xF0, 0x90); break;
                case eTabItemColor.Green: c = Color.FromArgb(0xB0, 0xE0, 0xA0); break;
                case eTabItemColor.Red: c = Color.FromArgb(0xF0, 0xA0, 0xA0); break;
                case eTabItemColor.Purple: c = Color.FromArgb(0xD0, 0xB0, 0xE8); break;
                case eTabItemColor.Cyan: c = Color.FromArgb(0xA0, 0xE8, 0xE8); break;
                case eTabItemColor.Orange: c = Color.FromArgb(0xFF, 0xC8, 0x80); break;
                case eTabItemColor.Magenta: c = Color.FromArgb(0xF0, 0xA8, 0xE0); break;
                case eTabItemColor.BlueMist: c = Color.FromArgb(0xC8, 0xD8, 0xF0); break;
                case eTabItemColor.PurpleMist: c = Color.FromArgb(0xE0, 0xD0, 0xF0); break;
                case eTabItemColor.Tan: c = Color.FromArgb(0xE8, 0xD8, 0xB8); break;
                case eTabItemColor.Lemon: c = Color.FromArgb(0xF8, 0xF8, 0xB0); break;
                case eTabItemColor.Apple: c = Color.FromArgb(0xC8, 0xF0, 0x98); break;
                case eTabItemColor.Teal: c = Color.FromArgb(0x90, 0xD0, 0xC8); break;
                case eTabItemColor.Silver: c = Color.FromArgb(0xD8, 0xD8, 0xD8); break;
                default: c = SystemColors.Control; break;
            }
            backColor = c;
            borderColor = ControlPaint.Dark(c, 0.1f);
        }
    }
}
