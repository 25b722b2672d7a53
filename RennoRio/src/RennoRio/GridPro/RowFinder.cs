/*
 * Holds a column name and a value as a plain pair, with no lookup logic.
 */
namespace RennoRio.GridPro
{
    public class RowFinder
    {
        public string ColumnName;
        public object Value;

        public RowFinder(string columnName, object value)
        {
            ColumnName = columnName;
            Value = value;
        }
    }
}
