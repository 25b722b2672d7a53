// Stand-in for DevComponents AdvTree (outside library): child node list of a tree or node, only the members the project uses.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace DevComponents.AdvTree
{
    public class NodeCollection : Collection<Node>
    {
        internal NodeCollection(Node parent) { ParentNode = parent; }
        // A selection list only refers to nodes: they keep their place in the tree.
        internal NodeCollection(bool owning) { _owning = owning; }
        private readonly bool _owning = true;
        public Node ParentNode { get; private set; }
        internal AdvTree Tree { get; set; }
        private AdvTree OwnerTree { get { return ParentNode != null ? ParentNode.TreeControl : Tree; } }

        public void AddRange(Node[] nodes) { foreach (Node n in nodes) Add(n); }
        public new int Add(Node node) { base.Add(node); return Count - 1; }
        public void Sort(System.Collections.IComparer comparer) { SortBy(Comparer<Node>.Create((a, b) => comparer.Compare(a, b))); }
        private void SortBy(IComparer<Node> comparer)
        {
            var list = (List<Node>)Items;
            list.Sort(comparer);
            OwnerTree?.NodesChanged();
        }

        protected override void InsertItem(int index, Node item)
        {
            if (!_owning) { base.InsertItem(index, item); return; }
            if (item.ParentCollection != null && item.ParentCollection != this) item.ParentCollection.Remove(item);
            item.ParentCollection = this;
            base.InsertItem(index, item);
            OwnerTree?.NodesChanged();
        }
        protected override void SetItem(int index, Node item)
        {
            if (!_owning) { base.SetItem(index, item); return; }
            this[index].ParentCollection = null;
            item.ParentCollection = this;
            base.SetItem(index, item);
            OwnerTree?.NodesChanged();
        }
        protected override void RemoveItem(int index)
        {
            if (!_owning) { base.RemoveItem(index); return; }
            AdvTree tree = OwnerTree;
            this[index].ParentCollection = null;
            base.RemoveItem(index);
            tree?.NodesChanged();
        }
        protected override void ClearItems()
        {
            if (!_owning) { base.ClearItems(); return; }
            AdvTree tree = OwnerTree;
            foreach (Node n in this) n.ParentCollection = null;
            base.ClearItems();
            tree?.NodesChanged();
        }
    }
}
