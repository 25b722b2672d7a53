// Stand-in for DevComponents AdvTree (outside library): a tree with columns and cells, only the members the project uses.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;

namespace DevComponents.AdvTree
{
    public class AdvTree : ScrollableControl, ISupportInitialize
    {
        private Node _selectedNode;
        private readonly NodeCollection _selectedNodes = new NodeCollection(false);
        private int _updating;

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }

        public AdvTree()
        {
            Nodes = new NodeCollection(null) { Tree = this };
            Columns = new ColumnHeaderCollection();
            Styles = new ElementStyleCollection();
            BackgroundStyle = new ElementStyle();
            NodesConnector = new NodeConnector();
            AutoScroll = true;
            AllowDrop = true;
            BackColor = SystemColors.Window;
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
        }

        public NodeCollection Nodes { get; private set; }
        public ColumnHeaderCollection Columns { get; private set; }
        public ElementStyleCollection Styles { get; private set; }
        public ElementStyle BackgroundStyle { get; private set; }
        public ElementStyle NodeStyle { get; set; }
        public NodeConnector NodesConnector { get; set; }
        public ImageList ImageList { get; set; }
        public string LicenseKey { get; set; }
        public string PathSeparator { get; set; } = "\\";
        public bool AllowUserToResizeColumns { get; set; } = true;
        public bool DragDropEnabled { get; set; } = true;
        public bool DragDropNodeCopyEnabled { get; set; }
        public bool MultiNodeDragDropAllowed { get; set; }
        public bool MultiSelect { get; set; }
        public eSelectionStyle SelectionBoxStyle { get; set; }
        public bool SelectionFocusAware { get; set; } = true;
        public eExpandButtonType ExpandButtonType { get; set; }
        public bool HotTracking { get; set; }
        public bool IgnoreDrawDragDropMarker { get; set; }
        public bool GridColumnLines { get; set; } = true;
        public bool CellEdit { get; set; }
        public bool ColumnsVisible { get; set; } = true;
        public int ExpandWidth { get; set; } = 12;
        private const int Indent = 16;

        public NodeCollection SelectedNodes { get { return _selectedNodes; } }

        public Node SelectedNode
        {
            get { return _selectedNode; }
            set
            {
                if (_selectedNode == value) return;
                _selectedNode = value;
                _selectedNodes.Clear();
                if (value != null) _selectedNodes.Add(value);
                Invalidate();
                OnAfterNodeSelect(new AdvTreeNodeEventArgs(eTreeAction.Code, value));
                OnSelectedIndexChanged(EventArgs.Empty);
            }
        }

        public event AdvTreeCellEventHandler AfterCheck;
        public event AdvTreeCellBeforeCheckEventHandler BeforeCheck;
        public event AdvTreeNodeCancelEventHandler BeforeExpand;
        public event AdvTreeNodeEventHandler AfterNodeSelect;
        public event TreeNodeMouseEventHandler NodeDoubleClick;
        public event TreeDragDropEventHandler BeforeNodeDrop;
        public event EventHandler SelectedIndexChanged;
        public event TreeDragFeedbackEventHander NodeDragFeedback;

        protected virtual void OnAfterCheck(AdvTreeCellEventArgs e) { AfterCheck?.Invoke(this, e); }
        protected virtual void OnBeforeCheck(AdvTreeCellBeforeCheckEventArgs e) { BeforeCheck?.Invoke(this, e); }
        protected virtual void OnBeforeExpand(AdvTreeNodeCancelEventArgs e) { BeforeExpand?.Invoke(this, e); }
        protected virtual void OnAfterNodeSelect(AdvTreeNodeEventArgs e) { AfterNodeSelect?.Invoke(this, e); }
        protected virtual void OnNodeDoubleClick(TreeNodeMouseEventArgs e) { NodeDoubleClick?.Invoke(this, e); }
        protected virtual void OnBeforeNodeDrop(TreeDragDropEventArgs e) { BeforeNodeDrop?.Invoke(this, e); }
        protected virtual void OnSelectedIndexChanged(EventArgs e) { SelectedIndexChanged?.Invoke(this, e); }
        protected virtual void OnNodeDragFeedback(TreeDragFeedbackEventArgs e) { NodeDragFeedback?.Invoke(this, e); }
        protected virtual void OnPrepareCellEditorControl(PrepareCellEditorEventArgs e) { }

        internal bool RaiseBeforeCheck(Cell cell, CheckState state)
        {
            var e = new AdvTreeCellBeforeCheckEventArgs(cell, eTreeAction.Code, state);
            OnBeforeCheck(e);
            return !e.Cancel;
        }
        internal void RaiseAfterCheck(Cell cell) { OnAfterCheck(new AdvTreeCellEventArgs(eTreeAction.Code, cell)); }
        internal bool RaiseBeforeExpand(Node node, bool expand)
        {
            var e = new AdvTreeNodeCancelEventArgs(eTreeAction.Expand, node);
            if (expand) OnBeforeExpand(e);
            return !e.Cancel;
        }
        internal void NodesChanged()
        {
            if (_updating > 0) return;
            for (int i = _selectedNodes.Count - 1; i >= 0; i--) if (_selectedNodes[i].TreeControl != this) _selectedNodes.RemoveAt(i);
            if (_selectedNode != null && _selectedNode.TreeControl != this) SelectedNode = null;
            Invalidate();
        }

        public void BeginUpdate() { _updating++; }
        public void EndUpdate() { EndUpdate(true); }
        public void EndUpdate(bool performLayoutAndRefresh) { if (_updating > 0) _updating--; if (_updating == 0 && performLayoutAndRefresh) NodesChanged(); }
        public void ExpandAll() { foreach (Node n in Nodes) n.ExpandAll(); }
        public void CollapseAll() { foreach (Node n in Nodes) n.CollapseAll(); }

        // Plain drawing and mouse handling: one row per visible node, indented by level, cells in columns.
        private const int RowHeight = 18;
        private readonly List<Node> _rows = new List<Node>();
        private int HeaderHeight { get { return ColumnsVisible && Columns.Count > 0 ? RowHeight : 0; } }

        private void CollectRows(NodeCollection nodes)
        {
            foreach (Node n in nodes)
            {
                if (!n.Visible) continue;
                _rows.Add(n);
                if (n.Expanded) CollectRows(n.Nodes);
            }
        }

        private int ColumnLeft(int index)
        {
            int x = 0;
            for (int i = 0; i < index && i < Columns.Count; i++) if (Columns[i].Visible) x += Columns[i].Width.Absolute;
            return x;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            _rows.Clear();
            CollectRows(Nodes);
            var g = e.Graphics;
            var placed = new HashSet<Control>();
            g.TranslateTransform(AutoScrollPosition.X, AutoScrollPosition.Y);
            int y = 0;
            if (HeaderHeight > 0)
            {
                for (int i = 0; i < Columns.Count; i++)
                {
                    if (!Columns[i].Visible) continue;
                    var r = new Rectangle(ColumnLeft(i), 0, Columns[i].Width.Absolute, RowHeight);
                    g.FillRectangle(SystemBrushes.Control, r);
                    g.DrawRectangle(SystemPens.ControlDark, r);
                    TextRenderer.DrawText(g, Columns[i].Text, Font, r, ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
                }
                y = RowHeight;
            }
            foreach (Node n in _rows)
            {
                int indent = n.Level * Indent;
                bool selected = _selectedNodes.Contains(n);
                if (selected) g.FillRectangle(SystemBrushes.Highlight, 0, y, Math.Max(Width, ColumnLeft(Columns.Count)), RowHeight);
                Color fore = selected ? SystemColors.HighlightText : ForeColor;
                if (n.Nodes.Count > 0 || n.ExpandVisibility == eNodeExpandVisibility.Visible)
                    TextRenderer.DrawText(g, n.Expanded ? "-" : "+", Font, new Rectangle(indent, y, ExpandWidth, RowHeight), fore, TextFormatFlags.VerticalCenter);
                int x = indent + ExpandWidth;
                if (n.CheckBoxVisible)
                {
                    ControlPaint.DrawCheckBox(g, x, y + 3, 12, 12, n.Checked ? ButtonState.Checked : ButtonState.Normal);
                    x += 14;
                }
                for (int i = 0; i < n.Cells.Count; i++)
                {
                    int left = i == 0 ? x : ColumnLeft(i);
                    int width = Columns.Count > i ? ColumnLeft(i + 1) - left : (i == 0 ? Width - left : 100);
                    if (Columns.Count > i && !Columns[i].Visible) continue;
                    Control hosted = n.Cells[i].HostedControl;
                    if (hosted != null)
                    {
                        placed.Add(hosted);
                        if (hosted.Parent != this) Controls.Add(hosted);
                        var bounds = new Rectangle(left + AutoScrollPosition.X, y + AutoScrollPosition.Y, Math.Max(width, 0), RowHeight);
                        if (hosted.Bounds != bounds) hosted.Bounds = bounds;
                        hosted.Visible = true;
                        continue;
                    }
                    TextRenderer.DrawText(g, n.Cells[i].Text, n.Style != null && n.Style.Font != null ? n.Style.Font : Font,
                        new Rectangle(left, y, Math.Max(width, 0), RowHeight), fore, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
                    if (Columns.Count == 0) break;
                }
                y += RowHeight;
            }
            AutoScrollMinSize = new Size(ColumnLeft(Columns.Count), y);
            // Hosted controls of collapsed or removed nodes are hidden.
            foreach (Control c in Controls) if (!placed.Contains(c) && c.Visible && c != _editor) c.Visible = false;
        }

        private Node NodeAt(Point p, out bool onExpand, out bool onCheck)
        {
            onExpand = onCheck = false;
            int i = (p.Y - AutoScrollPosition.Y - HeaderHeight) / RowHeight;
            if (p.Y - AutoScrollPosition.Y < HeaderHeight || i < 0 || i >= _rows.Count) return null;
            Node n = _rows[i];
            int x = p.X - AutoScrollPosition.X - n.Level * Indent;
            onExpand = x >= 0 && x < ExpandWidth;
            onCheck = n.CheckBoxVisible && x >= ExpandWidth && x < ExpandWidth + 14;
            return n;
        }

        public Cell GetCellAt(Point p)
        {
            bool onExpand, onCheck;
            Node n = NodeAt(p, out onExpand, out onCheck);
            if (n == null) return null;
            int x = p.X - AutoScrollPosition.X;
            for (int i = n.Cells.Count - 1; i > 0; i--) if (Columns.Count > i && x >= ColumnLeft(i)) return n.Cells[i];
            return n.Cells[0];
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Focus();
            if (e.Y - AutoScrollPosition.Y < HeaderHeight) { HeaderClick(e.X - AutoScrollPosition.X); return; }
            bool onExpand, onCheck;
            Node n = NodeAt(e.Location, out onExpand, out onCheck);
            if (n == null) return;
            if (onExpand) n.Toggle();
            else if (onCheck) n.Checked = !n.Checked;
            if (n.Selectable && MultiSelect && (ModifierKeys & Keys.Control) != 0)
            {
                if (_selectedNodes.Contains(n)) _selectedNodes.Remove(n); else _selectedNodes.Add(n);
                _selectedNode = n;
                Invalidate();
            }
            else if (n.Selectable) SelectedNode = n;
            n.RaiseNodeClick();
            if (e.Button == MouseButtons.Right) { (n.ContextMenu as ContextMenu)?.Show(this, e.Location); (n.ContextMenu as ContextMenuStrip)?.Show(this, e.Location); }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (_selectedNode != null) _selectedNode.OnKeyDown(e);
            if (e.KeyCode == Keys.F2 && !e.Handled && _selectedNode != null) BeginCellEdit(_selectedNode.Cells[0]);
        }

        // In-place editing (F2) of an editable cell in a text box laid over it; Enter or leaving keeps the text, Escape drops it.
        private TextBox _editor;

        private void BeginCellEdit(Cell cell)
        {
            Node n = cell.Parent;
            int row = _rows.IndexOf(n);
            if (!CellEdit || !cell.Editable || !n.Editable || row < 0) return;
            int i = n.Cells.IndexOf(cell);
            int left = i == 0 ? n.Level * Indent + ExpandWidth + (n.CheckBoxVisible ? 14 : 0) : ColumnLeft(i);
            int width = Columns.Count > i ? ColumnLeft(i + 1) - left : Width - left;
            var box = new TextBox { Text = cell.Text, Bounds = new Rectangle(left + AutoScrollPosition.X, HeaderHeight + row * RowHeight + AutoScrollPosition.Y, Math.Max(width, 40), RowHeight) };
            OnPrepareCellEditorControl(new PrepareCellEditorEventArgs(cell, box));
            Action<bool> end = keep =>
            {
                if (_editor != box) return;
                _editor = null;
                if (keep) cell.Text = box.Text;
                Controls.Remove(box);
                box.Dispose();
                Focus();
            };
            box.KeyDown += (s, e) => { if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Escape) { e.Handled = e.SuppressKeyPress = true; end(e.KeyCode == Keys.Enter); } };
            box.Leave += (s, e) => end(true);
            _editor = box;
            Controls.Add(box);
            box.Focus();
            box.SelectAll();
        }

        // Node drag and drop inside the tree: a dragged node is dropped as the last child of the node under the mouse
        // (or at the place NodeDragFeedback gives); BeforeNodeDrop may cancel the move.
        private Point _dragStart;
        private Node _dragNode;

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (e.Button != MouseButtons.Left) { _dragNode = null; return; }
            if (_dragNode == null)
            {
                bool onExpand, onCheck;
                _dragNode = NodeAt(e.Location, out onExpand, out onCheck);
                _dragStart = e.Location;
                return;
            }
            if (!DragDropEnabled || !_dragNode.DragDropEnabled) return;
            if (Math.Abs(e.X - _dragStart.X) < SystemInformation.DragSize.Width && Math.Abs(e.Y - _dragStart.Y) < SystemInformation.DragSize.Height) return;
            Node n = _dragNode;
            _dragNode = null;
            DoDragDrop(n, DragDropNodeCopyEnabled ? DragDropEffects.Move | DragDropEffects.Copy : DragDropEffects.Move);
        }

        private TreeDragFeedbackEventArgs DropTarget(DragEventArgs e, Node dragged)
        {
            bool onExpand, onCheck;
            Node target = NodeAt(PointToClient(new Point(e.X, e.Y)), out onExpand, out onCheck);
            for (Node p = target; p != null; p = p.Parent) if (p == dragged) return null;
            var fb = new TreeDragFeedbackEventArgs(target, -1);
            OnNodeDragFeedback(fb);
            return fb.AllowDrop ? fb : null;
        }

        protected override void OnDragOver(DragEventArgs e)
        {
            base.OnDragOver(e);
            var n = e.Data.GetData(typeof(Node)) as Node;
            if (n == null || n.TreeControl != this) return;
            e.Effect = DropTarget(e, n) == null ? DragDropEffects.None
                : (e.KeyState & 8) != 0 && DragDropNodeCopyEnabled ? DragDropEffects.Copy : DragDropEffects.Move;
        }

        protected override void OnDragDrop(DragEventArgs e)
        {
            base.OnDragDrop(e);
            var n = e.Data.GetData(typeof(Node)) as Node;
            if (n == null || n.TreeControl != this) return;
            var fb = DropTarget(e, n);
            if (fb == null) return;
            var args = new TreeDragDropEventArgs(eTreeAction.Mouse, new[] { n }, n.Parent, fb.ParentNode, fb.InsertPosition) { IsCopy = e.Effect == DragDropEffects.Copy };
            OnBeforeNodeDrop(args);
            if (args.Cancel) return;
            NodeCollection target = args.NewParentNode == null ? Nodes : args.NewParentNode.Nodes;
            n.Remove();
            if (args.InsertPosition >= 0 && args.InsertPosition <= target.Count) target.Insert(args.InsertPosition, n); else target.Add(n);
        }

        // A click on a header raises its Click event; when sorting is enabled it sorts every level by that column.
        private void HeaderClick(int x)
        {
            for (int i = 0; i < Columns.Count; i++)
            {
                ColumnHeader col = Columns[i];
                if (!col.Visible || x < ColumnLeft(i) || x >= ColumnLeft(i + 1)) continue;
                col.RaiseClick();
                if (!col.SortingEnabled) return;
                bool descending = col.SortDirection == eSortDirection.Ascending;
                foreach (ColumnHeader c in Columns) c.SortDirection = eSortDirection.None;
                col.SortDirection = descending ? eSortDirection.Descending : eSortDirection.Ascending;
                int index = i;
                System.Collections.IComparer comparer = descending && col.SortComparerReverse != null ? col.SortComparerReverse : col.SortComparer;
                int sign = descending && col.SortComparerReverse == null ? -1 : 1;
                Comparison<Node> compare = comparer != null ? (Comparison<Node>)((a, b) => sign * comparer.Compare(a, b))
                    : (a, b) => sign * string.Compare(a.Cells.Count > index ? a.Cells[index].Text : "", b.Cells.Count > index ? b.Cells[index].Text : "", StringComparison.CurrentCulture);
                SortAll(Nodes, Comparer<Node>.Create(compare));
                return;
            }
        }

        private static void SortAll(NodeCollection nodes, System.Collections.IComparer comparer)
        {
            nodes.Sort(comparer);
            foreach (Node n in nodes) SortAll(n.Nodes, comparer);
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            bool onExpand, onCheck;
            Node n = NodeAt(e.Location, out onExpand, out onCheck);
            if (n == null || onExpand || onCheck) return;
            n.Toggle();
            n.OnNodeDoubleClick(EventArgs.Empty);
            OnNodeDoubleClick(new TreeNodeMouseEventArgs(n, e.Button, e.Clicks, e.X, e.Y));
        }
    }

    public class ElementStyleCollection : List<ElementStyle>
    {
        public ElementStyle this[string name] { get { return Find(s => s.Name == name); } }
        public new int Add(ElementStyle style) { base.Add(style); return Count - 1; }
    }
}
