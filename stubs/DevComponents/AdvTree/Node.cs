// Stand-in for DevComponents AdvTree (outside library): tree node with cells, only the members the project uses.
using System;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;

namespace DevComponents.AdvTree
{
    public class Node : System.ComponentModel.Component
    {
        private bool _expanded;

        public Node()
        {
            Nodes = new NodeCollection(this);
            Cells = new CellCollection(this);
            Cells.Add(new Cell());
        }
        public Node(string text) : this() { Text = text; }

        public NodeCollection Nodes { get; private set; }
        public ColumnHeaderCollection NodesColumns { get; } = new ColumnHeaderCollection();
        public CellCollection Cells { get; private set; }
        private NodeCollection _parentCollection;
        internal NodeCollection ParentCollection
        {
            get { return _parentCollection; }
            set { if (_parentCollection == value) return; _parentCollection = value; OnParentChanged(); }
        }
        public Node Parent { get { return ParentCollection == null ? null : ParentCollection.ParentNode; } }
        public AdvTree TreeControl
        {
            get
            {
                Node n = this;
                while (n.Parent != null) n = n.Parent;
                return n.ParentCollection == null ? null : n.ParentCollection.Tree;
            }
        }
        public string Text { get { return Cells[0].Text; } set { Cells[0].Text = value; } }
        public string Name { get; set; }
        public object Tag { get; set; }
        public object DataKey { get; set; }
        public string DataKeyString { get { return DataKey == null ? "" : DataKey.ToString(); } set { DataKey = value; } }
        public string Tooltip { get; set; }
        public ElementStyle Style { get; set; }
        public Image Image { get { return Cells[0].Images.Image; } set { Cells[0].Images.Image = value; } }
        public int ImageIndex { get { return Cells[0].Images.ImageIndex; } set { Cells[0].Images.ImageIndex = value; } }
        public Control HostedControl { get { return Cells[0].HostedControl; } set { Cells[0].HostedControl = value; } }
        public eNodeExpandVisibility ExpandVisibility { get; set; }
        public bool Visible { get; set; } = true;
        public bool Enabled { get; set; } = true;
        public bool Selectable { get; set; } = true;
        public bool Editable { get; set; } = true;
        public bool DragDropEnabled { get; set; } = true;

        public bool CheckBoxVisible { get { return Cells[0].CheckBoxVisible; } set { Cells[0].CheckBoxVisible = value; } }
        public bool Checked { get { return Cells[0].Checked; } set { Cells[0].Checked = value; } }
        public CheckState CheckState { get { return Cells[0].CheckState; } set { Cells[0].CheckState = value; } }

        public bool Expanded
        {
            get { return _expanded; }
            set
            {
                if (_expanded == value) return;
                AdvTree tree = TreeControl;
                if (tree != null && !tree.RaiseBeforeExpand(this, value)) return;
                OnExpandChanging(value, eTreeAction.Code);
                _expanded = value;
                if (tree != null) tree.Invalidate();
            }
        }
        public void Expand() { Expanded = true; }
        public void Toggle() { Expanded = !Expanded; }
        public void ExpandAll() { Expanded = true; foreach (Node n in Nodes) n.ExpandAll(); }
        public void CollapseAll() { foreach (Node n in Nodes) n.CollapseAll(); Expanded = false; }

        public int Index { get { return ParentCollection == null ? -1 : ParentCollection.IndexOf(this); } }
        public int Level { get { int l = 0; for (Node p = Parent; p != null; p = p.Parent) l++; return l; } }
        public string FullPath
        {
            get
            {
                AdvTree t = TreeControl;
                string sep = t == null ? "\\" : t.PathSeparator;
                return Parent == null ? Text : Parent.FullPath + sep + Text;
            }
        }
        public void Remove() { if (ParentCollection != null) ParentCollection.Remove(this); }

        /// <summary>A ContextMenu or a ContextMenuStrip, shown on a right click.</summary>
        public object ContextMenu { get; set; }
        public event EventHandler NodeClick;
        public event EventHandler NodeDoubleClick;
        internal void RaiseNodeClick() { NodeClick?.Invoke(this, EventArgs.Empty); }

        protected virtual void OnParentChanged() { }
        protected virtual void OnExpandChanging(bool expanded, eTreeAction action) { }
        protected internal virtual void OnKeyDown(KeyEventArgs e) { }
        protected internal virtual void OnNodeDoubleClick(EventArgs e) { NodeDoubleClick?.Invoke(this, e); }

        public override string ToString() { return Text; }
    }
}
