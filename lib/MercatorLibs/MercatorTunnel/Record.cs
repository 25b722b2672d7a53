using System.ComponentModel;
using System.Data;

namespace MercatorTunnel
{
    /// <summary>
    /// Base of the typed row views: keeps the wrapped row, which the views read and write directly.
    /// </summary>
    public class Record
    {
        public Record(DataRow dataRow)
        {
            DataRow = dataRow;
        }
        public DataRow DataRow { get; }
    }

    /// <summary>
    /// Base of the typed collections over a table: each view is built over a live row of it.
    /// </summary>
    public class RecordsCollection
    {
        public RecordsCollection(DataTable dataTable)
        {
            DataTable = dataTable;
        }
        public DataTable DataTable { get; }
    }

    /// <summary>
    /// Base of the typed collections over a list of rows that need not share one table order.
    /// </summary>
    public class RecordsCollection2
    {
        public RecordsCollection2(BindingList<DataRow> dataRows)
        {
            DataRows = dataRows;
        }
        public BindingList<DataRow> DataRows { get; }
    }
}
