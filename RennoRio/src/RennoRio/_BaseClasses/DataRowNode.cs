/*
 * A tree node that carries the DataRow it was built from, so code holding the node can read the
 * row back through Dr.
 */
namespace RennoRio._BaseClasses
{
    using DevComponents.AdvTree;
    using System.ComponentModel;
    using System.Data;

    [DesignerCategory("")]
    public class DataRowNode : Node
    {
        /// <summary>
        /// Set only by the constructors and returned by Dr as stored, possibly null.
        /// </summary>
        internal DataRow dataRow;

        public DataRowNode(DataRow dr)
        {
            this.dataRow = dr;
        }

        public DataRowNode(string text, DataRow dr) : base(text)
        {
            this.dataRow = dr;
        }

        /// <summary>
        /// Adds each header in array order, duplicates included; a null array throws.
        /// </summary>
        internal void AddColumns(ColumnHeader[] columns)
        {
            foreach (ColumnHeader header in columns)
            {
                this.NodesColumns.Add(header);
            }
        }

        public DataRow Dr
        {
            get
            {
                return this.dataRow;
            }
        }
    }
}
