using System;
using DevComponents.AdvTree;
using Node = DevComponents.AdvTree.Node;

namespace Dialogs2 {
    /// <summary>
    /// Tree-list entry carrying two numbers, a decimals count and a label; all four are set together by the
    /// constructor or Assign.
    /// </summary>
    internal class DataNode : Node {
        internal double SecondValue;

        internal double FirstValue;

        internal int Decimals;

        internal string Label;

        /// <summary>
        /// Default entry has zero values, zero decimals and an empty label.
        /// </summary>
        public DataNode()
            : this(0d, 0d, 0, "") {
        }

        public DataNode(double firstValue, double secondValue, int decimals, string label) {
            SecondValue = secondValue;
            FirstValue = firstValue;
            Decimals = decimals;
            Label = label;
        }

        internal void Assign(double firstValue, double secondValue, int decimals, string label) {
            SecondValue = secondValue;
            FirstValue = firstValue;
            Decimals = decimals;
            Label = label;
        }
    }
}
