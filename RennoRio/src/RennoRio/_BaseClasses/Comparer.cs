using System;
using System.Collections;

namespace RennoRio._BaseClasses
{
    /// <summary>
    /// Sorts the rows of a tree column on a field of their data row, not on the displayed text;
    /// nulls come first, and reverse turns the order round.
    /// </summary>
    internal class Comparer : IComparer
    {
        private readonly string fieldName;
        private readonly bool reverse;

        internal Comparer(string fieldName, bool reverse)
        {
            this.fieldName = fieldName;
            this.reverse = reverse;
        }

        public int Compare(object x, object y)
        {
            object a = Value(x), b = Value(y);
            int result = a == null ? (b == null ? 0 : -1) : b == null ? 1 : System.Collections.Comparer.Default.Compare(a, b);
            return reverse ? -result : result;
        }

        private object Value(object node)
        {
            DataRowNode rowNode = node as DataRowNode;
            if (rowNode == null || rowNode.dataRow == null || !rowNode.dataRow.Table.Columns.Contains(fieldName)) return null;
            object value = rowNode.dataRow[fieldName];
            return value == DBNull.Value ? null : value;
        }
    }
}
