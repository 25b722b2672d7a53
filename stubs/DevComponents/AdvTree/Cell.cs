// Stand-in for DevComponents AdvTree (outside library): one cell of a node, only the members the project uses.
using System;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;

namespace DevComponents.AdvTree
{
    public class Cell
    {
        private CheckState _checkState;
        private string _text = "";

        public Cell() { Images = new CellImages(); }
        public Cell(string text) : this() { Text = text; }
        public Cell(string text, ElementStyle style) : this(text) { StyleNormal = style; }

        public Node Parent { get; internal set; }
        public string Text { get { return _text; } set { _text = value ?? ""; Parent?.TreeControl?.Invalidate(); } }
        public string Name { get; set; }
        public object Tag { get; set; }
        public string Tooltip { get; set; }
        public bool Editable { get; set; } = true;
        public bool Enabled { get; set; } = true;
        public bool TextMarkupEnabled { get; set; } = true;
        public bool WordWrap { get; set; }
        public ElementStyle StyleNormal { get; set; }
        public CellImages Images { get; private set; }
        public Control HostedControl { get; set; }
        public bool CheckBoxVisible { get; set; }
        public bool Checked { get { return CheckState != CheckState.Unchecked; } set { CheckState = value ? CheckState.Checked : CheckState.Unchecked; } }
        public CheckState CheckState
        {
            get { return _checkState; }
            set
            {
                if (_checkState == value) return;
                AdvTree tree = Parent == null ? null : Parent.TreeControl;
                if (tree != null && !tree.RaiseBeforeCheck(this, value)) return;
                _checkState = value;
                if (tree != null) { tree.RaiseAfterCheck(this); tree.Invalidate(); }
            }
        }
        public override string ToString() { return Text; }
    }

    public class CellImages
    {
        public Image Image { get; set; }
        public int ImageIndex { get; set; } = -1;
    }

    public class CellCollection : System.Collections.ObjectModel.Collection<Cell>
    {
        private readonly Node _parent;
        public CellCollection(Node parent) { _parent = parent; }
        public Node ParentNode { get { return _parent; } }
        public new int Add(Cell cell) { base.Add(cell); return Count - 1; }
        public void AddRange(Cell[] cells) { foreach (Cell c in cells) Add(c); }
        public Cell this[string name] { get { foreach (Cell c in this) if (c.Name == name) return c; return null; } }
        protected override void InsertItem(int index, Cell item) { item.Parent = _parent; base.InsertItem(index, item); }
        protected override void SetItem(int index, Cell item) { item.Parent = _parent; base.SetItem(index, item); }
        protected override void RemoveItem(int index) { this[index].Parent = null; base.RemoveItem(index); }
    }
}
