// Stand-in for DevComponents AdvTree (outside library): column headers of the tree, only the members the project uses.
using System;
using System.Collections.ObjectModel;
using DevComponents.DotNetBar;

namespace DevComponents.AdvTree
{
    public class ColumnHeader
    {
        public ColumnHeader() { Width = new ColumnWidth(); }
        public ColumnHeader(string text) : this() { Text = text; }

        public string Text { get; set; }
        public string Name { get; set; }
        public ColumnWidth Width { get; private set; }
        public bool Visible { get; set; } = true;
        public bool Editable { get; set; } = true;
        public bool SortingEnabled { get; set; } = true;
        public eSortDirection SortDirection { get; set; }
        public System.Collections.IComparer SortComparer { get; set; }
        public System.Collections.IComparer SortComparerReverse { get; set; }
        public event EventHandler Click;
        internal void RaiseClick() { Click?.Invoke(this, EventArgs.Empty); }
        public override string ToString() { return Text; }
    }

    public class ColumnWidth
    {
        public int Absolute { get; set; } = 100;
        public int Relative { get; set; }
    }

    public class ColumnHeaderCollection : Collection<ColumnHeader>
    {
        public new int Add(ColumnHeader column) { base.Add(column); return Count - 1; }
    }

    public class NodeConnector
    {
        public System.Drawing.Color LineColor { get; set; } = System.Drawing.SystemColors.ControlText;
        public int LineWidth { get; set; } = 1;
    }

    public enum eExpandButtonType { Rectangle, Triangle }
    public enum eSortDirection { None, Ascending, Descending }
    public enum eNodeExpandVisibility { Auto, Visible, Hidden }
    public enum eSelectionStyle { HighlightCells, FullRowSelect, NodeMarker }
    public enum eTreeAction { Code, Mouse, Expand }
}
