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

        public Node Parent { get; internal set; }
        public string Text { get { return _text; } set { _text = value ?? ""; Parent?.TreeControl?.Invalidate(); } }
        public bool Editable { get; set; } = true;
        public bool TextMarkupEnabled { get; set; } = true;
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
        public new int Add(Cell cell) { base.Add(cell); return Count - 1; }
        protected override void InsertItem(int index, Cell item) { item.Parent = _parent; base.InsertItem(index, item); }
        protected override void SetItem(int index, Cell item) { item.Parent = _parent; base.SetItem(index, item); }
        protected override void RemoveItem(int index) { this[index].Parent = null; base.RemoveItem(index); }
    }
}
