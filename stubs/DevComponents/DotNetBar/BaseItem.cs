// Stand-in for DevComponents DotNetBar (outside library): base of the items (buttons, labels, ...) that bars, menus and item controls host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    [ToolboxItem(false), DesignTimeVisible(false)]
    public class BaseItem : Component
    {
        private string _text = "";
        private bool _visible = true, _enabled = true;

        public BaseItem() { SubItems = new SubItemsCollection(this); }
        public BaseItem(string name) : this() { Name = name; }
        public BaseItem(string name, string text) : this(name) { Text = text; }

        public string Name { get; set; }
        public virtual string Text { get => _text; set { if (_text == value) return; _text = value ?? ""; OnTextChanged(); } }
        public string Tooltip { get; set; }
        public object Tag { get; set; }
        public virtual bool Visible { get => _visible; set { if (_visible == value) return; _visible = value; OnVisibleChanged(value); } }
        public virtual bool Enabled { get => _enabled; set { _enabled = value; OnEnabledChanged(); } }
        public bool BeginGroup { get; set; }
        public bool GlobalItem { get; set; }
        public bool CanCustomize { get; set; } = true;
        public Cursor Cursor { get; set; }
        public eItemAlignment ItemAlignment { get; set; }
        public virtual bool Expanded { get; set; }
        public bool ShowSubItems { get; set; } = true;
        private BaseItem _parent;
        public BaseItem Parent { get => _parent; internal set { if (_parent == value) return; _parent = value; OnParentChanged(); } }
        /// <summary>The control that hosts this item or the first of its parents.</summary>
        public object GetOwner() { for (var i = this; i != null; i = i.Parent) if (i.ContainerControl != null) return i.ContainerControl; return null; }
        public object ContainerControl { get; set; }
        public SubItemsCollection SubItems { get; }
        public ShortcutsCollection Shortcuts { get; } = new ShortcutsCollection();

        public event EventHandler Click;
        public event MouseEventHandler MouseDown;
        public event MouseEventHandler MouseUp;
        public event EventHandler TextChanged;
        public event EventHandler VisibleChanged;
        public event EventHandler EnabledChanged;

        public virtual void RaiseClick() => OnClick();
        protected virtual void OnClick() => Click?.Invoke(this, EventArgs.Empty);
        protected virtual void OnTextChanged() { TextChanged?.Invoke(this, EventArgs.Empty); Refresh(); }
        protected virtual void OnVisibleChanged(bool newValue) { VisibleChanged?.Invoke(this, EventArgs.Empty); Refresh(); }
        protected virtual void OnParentChanged() { }
        protected virtual void OnEnabledChanged() { EnabledChanged?.Invoke(this, EventArgs.Empty); Refresh(); }

        /// <summary>Asks the hosting control to repaint.</summary>
        public virtual void Refresh() => (ContainerControl as Control)?.Invalidate();
        public virtual void RecalcSize() { }
        protected internal virtual void OnSubItemsChanged(CollectionChangeEventArgs e) { }
        public override string ToString() => Text;
    }

    /// <summary>The sub-items of an item.</summary>
    public class ShortcutsCollection : List<eShortcut>
    {
        public new int Add(eShortcut shortcut) { base.Add(shortcut); return Count - 1; }
    }

    public class SubItemsCollection : CollectionBase
    {
        private readonly BaseItem _owner;
        public SubItemsCollection(BaseItem owner) { _owner = owner; }
        public BaseItem this[int index] => (BaseItem)List[index];
        public int Add(BaseItem item) => List.Add(item);
        public void AddRange(BaseItem[] items) { foreach (var i in items) Add(i); }
        public void Insert(int index, BaseItem item) => List.Insert(index, item);
        public void Remove(BaseItem item) => List.Remove(item);
        public bool Contains(BaseItem item) => List.Contains(item);
        protected override void OnInsertComplete(int index, object value) { ((BaseItem)value).Parent = _owner; _owner.OnSubItemsChanged(new CollectionChangeEventArgs(CollectionChangeAction.Add, value)); }
        protected override void OnRemoveComplete(int index, object value) { ((BaseItem)value).Parent = null; _owner.OnSubItemsChanged(new CollectionChangeEventArgs(CollectionChangeAction.Remove, value)); }
        protected override void OnClearComplete() => _owner.OnSubItemsChanged(new CollectionChangeEventArgs(CollectionChangeAction.Refresh, null));
    }
}
