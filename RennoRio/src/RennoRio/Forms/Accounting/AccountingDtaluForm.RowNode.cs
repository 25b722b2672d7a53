/*
 * Wraps a data row in a tree node and links them both ways: the node keeps the row and its index,
 * and the row keeps the node.
 */
using System;
using System.Data;
using RennoRio._BaseClasses;

namespace RennoRio.Forms.Accounting
{
    /// <summary>
    /// Form for Accounting Dtalu
    /// </summary>
    public partial class AccountingDtaluForm : BaseForm
    {

        internal class RowNode : DevComponents.AdvTree.Node
        {
                internal DataRow Row;
                internal int Index;

                public RowNode(DataRow row, int index) : base()
                {
                    this.Row = row;
                    // The DataRow indexer throws if the table has no column with the pooled name,
                    // so the node cannot be built for such a row.
                    row[StringTable.StringPool.GetString(991496)] = this;
                    this.Index = index;
                }
        }

    }
}
