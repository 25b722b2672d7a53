// Stand-in for DevComponents DotNetBar.Controls (outside library): combo box whose list is a tree filled from a data source, only the members the project uses.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DevComponents.Editors;

namespace DevComponents.DotNetBar.Controls
{
    // The drop-down list shows the tree's selectable nodes, indented by level; DataKey of a node is its value.
    public class ComboTree : ComboBox, ISupportInitialize
    {
        void System.ComponentModel.ISupportInitialize.BeginInit() { }
        void System.ComponentModel.ISupportInitialize.EndInit() { }

        private object _dataSource;
        private string _displayMembers = "";
        private string _valueMember = "";
        private string _groupingMembers;
        private bool _filling;

        public ComboTree()
        {
            DropDownStyle = ComboBoxStyle.DropDownList;
            DrawMode = DrawMode.OwnerDrawFixed;
            AdvTree = new AdvTree.AdvTree();
            BackgroundStyle = new ElementStyle();
            ButtonDropDown = new InputButtonSettings { Visible = true };
        }

        public AdvTree.AdvTree AdvTree { get; private set; }
        public AdvTree.ColumnHeaderCollection Columns { get { return AdvTree.Columns; } }
        public ElementStyle BackgroundStyle { get; private set; }
        public InputButtonSettings ButtonDropDown { get; private set; }
        public eDotNetBarStyle Style { get; set; }
        public string LicenseKey { get; set; }
        public bool ColumnsVisible { get; set; }
        public DevComponents.AdvTree.eSelectionStyle SelectionBoxStyle { get; set; }

        public new object DataSource { get { return _dataSource; } set { _dataSource = value; Fill(); } }
        public string DisplayMembers { get { return _displayMembers; } set { _displayMembers = value ?? ""; Fill(); } }
        public new string ValueMember { get { return _valueMember; } set { _valueMember = value ?? ""; Fill(); } }
        public string GroupingMembers { get { return _groupingMembers; } set { _groupingMembers = value; Fill(); } }

        public AdvTree.Node SelectedNode
        {
            get { return SelectedItem is Entry ? ((Entry)SelectedItem).Node : null; }
            set
            {
                foreach (Entry e in Items) if (e.Node == value) { SelectedItem = e; return; }
                SelectedIndex = -1;
            }
        }

        public new object SelectedValue
        {
            get { var n = SelectedNode; return n == null ? null : n.DataKey; }
            set
            {
                foreach (Entry e in Items)
                    if (e.Node.DataKey != null && (Equals(e.Node.DataKey, value) || (value != null && e.Node.DataKey.ToString() == value.ToString()))) { SelectedItem = e; return; }
                SelectedIndex = -1;
            }
        }

        private static string[] Split(string members) { return (members ?? "").Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries); }

        private static object Field(object item, string name)
        {
            if (item is System.Data.DataRowView) return ((System.Data.DataRowView)item)[name];
            if (item is System.Data.DataRow) return ((System.Data.DataRow)item)[name];
            var p = TypeDescriptor.GetProperties(item)[name];
            return p == null ? null : p.GetValue(item);
        }

        // Builds the tree's nodes from the data source (grouped by GroupingMembers) and refreshes the list.
        private void Fill()
        {
            if (_filling) return;
            object selected = SelectedValue;
            AdvTree.Nodes.Clear();
            IEnumerable rows = _dataSource is System.Data.DataTable ? ((System.Data.DataTable)_dataSource).DefaultView
                : _dataSource is System.Data.DataSet && ((System.Data.DataSet)_dataSource).Tables.Count > 0 ? ((System.Data.DataSet)_dataSource).Tables[0].DefaultView
                : _dataSource is IListSource ? ((IListSource)_dataSource).GetList() : _dataSource as IEnumerable;
            string[] display = Split(_displayMembers);
            string[] groups = Split(_groupingMembers);
            if (rows != null && display.Length > 0)
            {
                foreach (object row in rows)
                {
                    AdvTree.NodeCollection parent = AdvTree.Nodes;
                    foreach (string g in groups)
                    {
                        string key = Convert.ToString(Field(row, g));
                        AdvTree.Node group = null;
                        foreach (AdvTree.Node n in parent) if (n.DataKey == null && n.Text == key) { group = n; break; }
                        if (group == null) { group = new AdvTree.Node(key) { Selectable = false, Expanded = true }; parent.Add(group); }
                        parent = group.Nodes;
                    }
                    var node = new AdvTree.Node(Convert.ToString(Field(row, display[0])));
                    for (int i = 1; i < display.Length; i++) node.Cells.Add(new AdvTree.Cell(Convert.ToString(Field(row, display[i]))));
                    node.DataKey = _valueMember.Length > 0 ? Field(row, _valueMember) : row;
                    node.Tag = row;
                    parent.Add(node);
                }
            }
            FillItems();
            if (selected != null) SelectedValue = selected;
        }

        // Lists every node of the tree (added by hand or from the data source) in the drop-down.
        private void FillItems()
        {
            _filling = true;
            try
            {
                BeginUpdate();
                Items.Clear();
                Add(AdvTree.Nodes);
                EndUpdate();
            }
            finally { _filling = false; }
        }

        private void Add(AdvTree.NodeCollection nodes)
        {
            foreach (AdvTree.Node n in nodes)
            {
                Items.Add(new Entry(n));
                Add(n.Nodes);
            }
        }

        // The list indents each node by its level; the edit part shows the plain text.
        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            base.OnDrawItem(e);
            if (e.Index < 0 || e.Index >= Items.Count) return;
            e.DrawBackground();
            var entry = (Entry)Items[e.Index];
            int indent = (e.State & DrawItemState.ComboBoxEdit) != 0 ? 0 : entry.Node.Level * 12;
            TextRenderer.DrawText(e.Graphics, entry.ToString(), e.Font, new System.Drawing.Rectangle(e.Bounds.X + indent, e.Bounds.Y, e.Bounds.Width - indent, e.Bounds.Height),
                entry.Node.Selectable ? e.ForeColor : System.Drawing.SystemColors.GrayText, TextFormatFlags.VerticalCenter | TextFormatFlags.Left);
            e.DrawFocusRectangle();
        }

        protected override void OnDropDown(EventArgs e)
        {
            if (Items.Count == 0 && AdvTree.Nodes.Count > 0) FillItems();
            base.OnDropDown(e);
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            var entry = SelectedItem as Entry;
            if (entry != null && !entry.Node.Selectable) { SelectedIndex = -1; return; }
            AdvTree.SelectedNode = entry == null ? null : entry.Node;
            base.OnSelectedIndexChanged(e);
        }

        private class Entry
        {
            public Entry(AdvTree.Node node) { Node = node; }
            public AdvTree.Node Node { get; private set; }
            public override string ToString()
            {
                var parts = new List<string>();
                foreach (AdvTree.Cell c in Node.Cells) parts.Add(c.Text);
                return string.Join("  ", parts);
            }
        }
    }
}
