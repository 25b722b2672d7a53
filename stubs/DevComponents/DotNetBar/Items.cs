// Stand-in for DevComponents DotNetBar (outside library): controls that host items (bars, context menu bar, explorer bar)
// and the combo box item. Hosted items are shown as plain Windows Forms controls.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar.Controls;

namespace DevComponents.DotNetBar
{
    /// <summary>Makes the Windows Forms control that shows an item.</summary>
    internal static class ItemControls
    {
        public static Control Create(BaseItem item, Control owner)
        {
            item.ContainerControl = owner;
            if (item is ComboBoxItem cb) return cb.ComboBoxEx;
            if (item is ButtonItem bi)
            {
                var b = new Button { Text = bi.Text, Image = bi.Image, Enabled = bi.Enabled, Visible = bi.Visible, AutoSize = true, TextImageRelation = TextImageRelation.ImageBeforeText };
                b.Click += (s, e) => { if (bi.SubItems.Count > 0) PopupItem.BuildMenu(bi.SubItems).Show(b, new Point(0, b.Height)); else bi.RaiseClick(); };
                if (!string.IsNullOrEmpty(bi.Tooltip)) new ToolTip().SetToolTip(b, bi.Tooltip);
                EventHandler sync = (s, e) => { b.Enabled = bi.Enabled; b.Text = bi.Text; b.Visible = bi.Visible; };
                bi.EnabledChanged += sync; bi.TextChanged += sync; bi.VisibleChanged += sync;
                b.Disposed += (s, e) => { bi.EnabledChanged -= sync; bi.TextChanged -= sync; bi.VisibleChanged -= sync; };
                return b;
            }
            var l = new Label { Text = item.Text, AutoSize = true, Enabled = item.Enabled, Visible = item.Visible };
            l.Click += (s, e) => item.RaiseClick();
            return l;
        }

        /// <summary>Replaces the children of <paramref name="host"/> by the controls of the visible items.</summary>
        public static void Fill(Control host, SubItemsCollection items)
        {
            host.SuspendLayout();
            for (int i = host.Controls.Count - 1; i >= 0; i--) if (!(host.Controls[i] is ComboBoxEx)) host.Controls[i].Dispose(); else host.Controls.RemoveAt(i);
            foreach (BaseItem i in items) host.Controls.Add(Create(i, host));
            host.ResumeLayout();
        }
    }

    /// <summary>Tool bar: its items are shown left to right.</summary>
    public class Bar : FlowLayoutPanel
    {
        private readonly BaseItem _container = new BaseItem();
        public Bar() { WrapContents = false; AutoSize = false; }
        public SubItemsCollection Items => _container.SubItems;
        public eDotNetBarStyle Style { get; set; }
        public bool Stretch { get; set; }
        public void RecalcLayout() => ItemControls.Fill(this, Items);
        protected override void OnCreateControl() { base.OnCreateControl(); RecalcLayout(); }
    }

    /// <summary>Holds the context menus (its items); it is not shown itself.</summary>
    public class ContextMenuBar : Bar
    {
        public ContextMenuBar() { Visible = false; }
        protected override void OnCreateControl() { }
        protected override void SetVisibleCore(bool value) => base.SetVisibleCore(false);
    }

    /// <summary>Panel of collapsible groups of items.</summary>
    public class ExplorerBar : FlowLayoutPanel
    {
        private readonly BaseItem _container = new BaseItem();
        public ExplorerBar() { FlowDirection = FlowDirection.TopDown; WrapContents = false; AutoScroll = true; }
        public SubItemsCollection Groups => _container.SubItems;
        public ElementStyle BackStyle { get; } = new ElementStyle();
        public ImageList GroupImages { get; set; }
        public ImageList Images { get; set; }
        public bool ThemeAware { get; set; }
        public eExplorerBarStockStyle StockStyle { get; set; }
        public void RecalcLayout()
        {
            SuspendLayout();
            for (int i = Controls.Count - 1; i >= 0; i--) Controls[i].Dispose();
            foreach (BaseItem g in Groups)
            {
                if (!g.Visible) continue;
                var title = new Label { Text = g.Text, AutoSize = true, Font = new Font(Font, FontStyle.Bold), Cursor = Cursors.Hand };
                title.Click += (s, e) => { g.Expanded = !g.Expanded; g.RaiseClick(); RecalcLayout(); };
                Controls.Add(title);
                g.ContainerControl = this;
                if (!g.Expanded) continue;
                var body = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, WrapContents = false, AutoSize = true };
                ItemControls.Fill(body, g.SubItems);
                Controls.Add(body);
            }
            ResumeLayout();
        }
        protected override void OnCreateControl() { base.OnCreateControl(); RecalcLayout(); }
    }

    public class ExplorerBarGroupItem : BaseItem
    {
        public ElementStyle BackStyle { get; } = new ElementStyle();
        public ElementStyle TitleStyle { get; } = new ElementStyle();
        public ElementStyle TitleHotStyle { get; } = new ElementStyle();
        public bool ExpandButtonVisible { get; set; } = true;
        public Color ExpandBorderColor { get; set; }
        public Color ExpandForeColor { get; set; }
        public Color ExpandHotBorderColor { get; set; }
        public Color ExpandHotForeColor { get; set; }
        public event CollectionChangeEventHandler SubItemsChanged;
        protected internal override void OnSubItemsChanged(CollectionChangeEventArgs e) => SubItemsChanged?.Invoke(this, e);
        public override void RecalcSize() => (ContainerControl as ExplorerBar)?.RecalcLayout();
    }

    /// <summary>Item that hosts a combo box.</summary>
    public class ComboBoxItem : BaseItem
    {
        public ComboBoxItem() { ComboBoxEx.SelectedIndexChanged += (s, e) => SelectedIndexChanged?.Invoke(this, e); }
        public ComboBoxEx ComboBoxEx { get; } = new ComboBoxEx();
        public ComboBox.ObjectCollection Items => ComboBoxEx.Items;
        public int SelectedIndex { get => ComboBoxEx.SelectedIndex; set => ComboBoxEx.SelectedIndex = value; }
        public int ComboWidth { get => ComboBoxEx.Width; set => ComboBoxEx.Width = value; }
        public int DropDownHeight { get => ComboBoxEx.DropDownHeight; set => ComboBoxEx.DropDownHeight = value; }
        public ComboBoxStyle DropDownStyle { get => ComboBoxEx.DropDownStyle; set => ComboBoxEx.DropDownStyle = value; }
        public override bool Visible { get => base.Visible; set { base.Visible = value; ComboBoxEx.Visible = value; } }
        public event EventHandler SelectedIndexChanged;
        protected override void Dispose(bool disposing) { if (disposing) ComboBoxEx.Dispose(); base.Dispose(disposing); }
    }
}
