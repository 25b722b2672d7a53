// Stand-in for DevComponents AdvTree (outside library): event arguments and handlers of the tree, only the ones the project uses.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace DevComponents.AdvTree
{
    public delegate void AdvTreeCellEventHandler(object sender, AdvTreeCellEventArgs e);
    public delegate void AdvTreeCellBeforeCheckEventHandler(object sender, AdvTreeCellBeforeCheckEventArgs e);
    public delegate void AdvTreeNodeEventHandler(object sender, AdvTreeNodeEventArgs e);
    public delegate void AdvTreeNodeCancelEventHandler(object sender, AdvTreeNodeCancelEventArgs e);
    public delegate void TreeNodeMouseEventHandler(object sender, TreeNodeMouseEventArgs e);
    public delegate void TreeDragDropEventHandler(object sender, TreeDragDropEventArgs e);
    public delegate void TreeDragFeedbackEventHander(object sender, TreeDragFeedbackEventArgs e);

    public class TreeDragFeedbackEventArgs : EventArgs
    {
        public TreeDragFeedbackEventArgs(Node parentNode, int insertPosition) { ParentNode = parentNode; InsertPosition = insertPosition; }
        public Node ParentNode { get; set; }
        public int InsertPosition { get; set; }
        public bool AllowDrop { get; set; } = true;
    }

    public class PrepareCellEditorEventArgs : EventArgs
    {
        public PrepareCellEditorEventArgs(Cell cell, Control editor) { Cell = cell; Editor = editor; }
        public Cell Cell { get; private set; }
        public Control Editor { get; private set; }
    }

    public class AdvTreeCellEventArgs : EventArgs
    {
        public AdvTreeCellEventArgs(eTreeAction action, Cell cell) { Action = action; Cell = cell; }
        public eTreeAction Action { get; private set; }
        public Cell Cell { get; private set; }
    }

    public class AdvTreeCellBeforeCheckEventArgs : CancelEventArgs
    {
        public AdvTreeCellBeforeCheckEventArgs(Cell cell, eTreeAction action, CheckState newCheckState) { Cell = cell; Action = action; NewCheckState = newCheckState; }
        public Cell Cell { get; private set; }
        public eTreeAction Action { get; private set; }
        public CheckState NewCheckState { get; private set; }
    }

    public class AdvTreeNodeEventArgs : EventArgs
    {
        public AdvTreeNodeEventArgs(eTreeAction action, Node node) { Action = action; Node = node; }
        public eTreeAction Action { get; private set; }
        public Node Node { get; private set; }
    }

    public class AdvTreeNodeCancelEventArgs : CancelEventArgs
    {
        public AdvTreeNodeCancelEventArgs(eTreeAction action, Node node) { Action = action; Node = node; }
        public eTreeAction Action { get; private set; }
        public Node Node { get; private set; }
    }

    public class TreeNodeMouseEventArgs : MouseEventArgs
    {
        public TreeNodeMouseEventArgs(Node node, MouseButtons button, int clicks, int x, int y) : base(button, clicks, x, y, 0) { Node = node; }
        public Node Node { get; private set; }
    }

    public class TreeDragDropEventArgs : CancelEventArgs
    {
        public TreeDragDropEventArgs(eTreeAction action, Node[] nodes, Node oldParentNode, Node newParentNode, int insertPosition)
        { Action = action; Nodes = nodes; OldParentNode = oldParentNode; NewParentNode = newParentNode; InsertPosition = insertPosition; }
        public eTreeAction Action { get; private set; }
        public Node[] Nodes { get; private set; }
        public Node OldParentNode { get; private set; }
        public Node NewParentNode { get; set; }
        public int InsertPosition { get; set; }
        public bool IsCopy { get; set; }
    }
}
