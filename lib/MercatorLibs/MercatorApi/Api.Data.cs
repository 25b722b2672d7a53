using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace MercatorApi
{
    public static partial class Api
    {
        #region trimming and resetting

        /// <summary>
        /// Trims the trailing spaces of the texts of the table (fixed-length char columns),
        /// except in the columns named; the leading spaces too when trimStart. A row that was
        /// unchanged stays unchanged; all changes are accepted when acceptChanges.
        /// </summary>
        public static void TrimEndDataTable(DataTable table, bool acceptChanges = false, params string[] exceptColumns)
        {
            TrimEndDataTable(table, acceptChanges, exceptColumns, false);
        }

        public static void TrimEndDataTable(DataTable table, bool acceptChanges, string[] exceptColumns, bool trimStart)
        {
            TrimTable(table, trimStart ? (Func<string, string>)(s => s.Trim()) : s => s.TrimEnd(), exceptColumns);
            if (acceptChanges) table?.AcceptChanges();
        }

        public static void TrimEndDataSet(DataSet ds, bool acceptChanges = false, params string[] exceptColumns)
        {
            if (ds == null) return;
            foreach (DataTable t in ds.Tables) TrimEndDataTable(t, acceptChanges, exceptColumns);
        }

        public static void TrimEndDataSet(DataSet ds, bool acceptChanges, bool trimStart)
        {
            if (ds == null) return;
            foreach (DataTable t in ds.Tables) TrimEndDataTable(t, acceptChanges, null, trimStart);
        }

        public static void TrimDataTable(DataTable table)
        {
            TrimTable(table, s => s.Trim(), null);
        }

        static void TrimTable(DataTable table, Func<string, string> trim, string[] exceptColumns)
        {
            if (table == null) return;
            var except = new HashSet<string>(exceptColumns ?? new string[0], StringComparer.OrdinalIgnoreCase);
            DataColumn[] texts = table.Columns.Cast<DataColumn>().Where(col => col.DataType == typeof(string) && !col.ReadOnly && col.Expression == "" && !except.Contains(col.ColumnName)).ToArray();
            foreach (DataRow row in table.Rows)
            {
                if (row.RowState == DataRowState.Deleted) continue;
                bool unchanged = row.RowState == DataRowState.Unchanged;
                foreach (DataColumn col in texts)
                    if (row[col] is string s && trim(s) != s) row[col] = trim(s);
                if (unchanged && row.RowState == DataRowState.Modified) row.AcceptChanges();
            }
        }

        /// <summary>Sets the columns of the row (only the null ones when onlyNulls) to the empty value of their type.</summary>
        public static void DataRowResetContent(DataRow row, bool onlyNulls = false)
        {
            foreach (DataColumn col in row.Table.Columns)
            {
                if (col.ReadOnly || col.AutoIncrement || col.Expression != "" || (onlyNulls && row[col] != DBNull.Value)) continue;
                row[col] = EmptyValue(col.DataType);
            }
        }

        public static void DataTableResetContent(DataTable table)
        {
            foreach (DataRow row in table.Rows) DataRowResetContent(row);
        }

        static object EmptyValue(Type t)
        {
            if (t == typeof(string)) return "";
            if (t == typeof(bool)) return false;
            if (t == typeof(DateTime)) return new DateTime(1900, 1, 1);
            if (t == typeof(Guid)) return Guid.Empty;
            if (TypeIsNumeric(t)) return Convert.ChangeType(0, t);
            return DBNull.Value;
        }

        /// <summary>
        /// Sets the column of the row to the value only when it differs (texts compared without
        /// their trailing spaces, numbers after rounding to the decimals), so an unchanged row
        /// keeps its state. True when the row changed.
        /// </summary>
        public static bool SmartReplace(DataRow row, string column, object value, int decimals = -1)
        {
            DataColumn col = row.Table.Columns[column];
            if (col == null) throw new ArgumentException("Column not found: " + column, nameof(column));
            object v = value ?? DBNull.Value;
            if (v != DBNull.Value && v.GetType() != col.DataType)
                v = col.DataType == typeof(string) ? Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture)
                    : v is Enum && TypeIsNumeric(col.DataType) ? Convert.ChangeType(Convert.ToInt64(v), col.DataType) : Convert.ChangeType(v, col.DataType);
            if (decimals >= 0 && v != DBNull.Value && TypeIsNumeric(col.DataType))
                v = Convert.ChangeType(Math.Round(Convert.ToDecimal(v), decimals, MidpointRounding.AwayFromZero), col.DataType);
            object old = row[col];
            if (old is string && v is string ? ((string)old).TrimEnd() == ((string)v).TrimEnd() : Equals(old, v)) return false;
            row[col] = v;
            return true;
        }

        /// <summary>
        /// Copies into the target row the values of the source row's columns it also has, but
        /// for the columns named; null values are skipped when omitNull.
        /// </summary>
        public static void DataRowMerge(DataRow target, DataRow source, bool omitNull, params string[] exceptColumns)
        {
            Merge(target, source, omitNull, false, exceptColumns);
        }

        /// <summary>The same; empty values (null, blank text, zero, false) are skipped when omitEmpty.</summary>
        public static void DataRowMerge(DataRow target, DataRow source, bool omitNull = false, bool omitEmpty = false)
        {
            Merge(target, source, omitNull, omitEmpty, null);
        }

        static void Merge(DataRow target, DataRow source, bool omitNull, bool omitEmpty, string[] exceptColumns)
        {
            var except = new HashSet<string>(exceptColumns ?? new string[0], StringComparer.OrdinalIgnoreCase);
            foreach (DataColumn col in source.Table.Columns)
            {
                DataColumn to = target.Table.Columns[col.ColumnName];
                if (to == null || to.ReadOnly || to.Expression != "" || except.Contains(col.ColumnName)) continue;
                object value = source[col];
                if ((omitNull && value == DBNull.Value) || (omitEmpty && Empty(value))) continue;
                target[to] = value;
            }
        }

        /// <summary>Date columns' empty values (null or before 0001-01-02) become 0001-01-01.</summary>
        public static void SetDateTimeTo01010001(DataTable table)
        {
            DataColumn[] dates = table.Columns.Cast<DataColumn>().Where(col => col.DataType == typeof(DateTime) && !col.ReadOnly).ToArray();
            foreach (DataRow row in table.Rows)
                foreach (DataColumn col in dates)
                    if (row.RowState != DataRowState.Deleted && row[col] == DBNull.Value) row[col] = DateTime.MinValue;
        }

        /// <summary>Every column accepts null.</summary>
        public static void NullAllowDataTable(DataTable table)
        {
            foreach (DataColumn col in table.Columns) col.AllowDBNull = true;
        }

        public static void DataReadOnly(DataSet ds, bool readOnly)
        {
            foreach (DataTable t in ds.Tables) DataReadOnly(t, readOnly);
        }

        public static void DataReadOnly(DataTable table, bool readOnly)
        {
            foreach (DataColumn col in table.Columns)
                if (col.Expression == "") col.ReadOnly = readOnly;
        }

        public static void DataColumnChangeType(DataColumn column, Type type)
        {
            DataTable table = column.Table;
            int ordinal = column.Ordinal;
            string name = column.ColumnName;
            var copy = new DataColumn(name + "_" + Ident(), type);
            table.Columns.Add(copy);
            foreach (DataRow row in table.Rows)
                if (row.RowState != DataRowState.Deleted)
                    row[copy] = row[column] == DBNull.Value ? DBNull.Value : Convert.ChangeType(row[column], type);
            table.Columns.Remove(column);
            copy.ColumnName = name;
            copy.SetOrdinal(ordinal);
        }

        /// <summary>Moves the date columns by the offset.</summary>
        public static void ApplyDateTimeOffsetToDataTable(DataTable table, TimeSpan offset)
        {
            DataColumn[] dates = table.Columns.Cast<DataColumn>().Where(col => col.DataType == typeof(DateTime) && !col.ReadOnly).ToArray();
            foreach (DataRow row in table.Rows)
                foreach (DataColumn col in dates)
                    if (row.RowState != DataRowState.Deleted && row[col] is DateTime d) row[col] = d + offset;
        }

        #endregion

        #region selecting

        /// <summary>A copy of the table holding the rows of the filter, in the table's order.</summary>
        public static DataTable DataTableFilter(DataTable table, string filter)
        {
            DataTable result = table.Clone();
            foreach (DataRow row in table.Select(filter)) result.ImportRow(row);
            return result;
        }

        /// <summary>A sorted copy of the table.</summary>
        public static DataTable DataTableSort(DataTable table, string sort)
        {
            var view = new DataView(table) { Sort = sort };
            DataTable result = view.ToTable();
            result.TableName = table.TableName;
            return result;
        }

        /// <summary>Rows whose column, rounded to the decimals, equals the value (and the filter).</summary>
        public static DataRow[] DataTableSelectDouble(DataTable table, string column, double value, int decimals, string filter = "")
        {
            IEnumerable<DataRow> rows = string.IsNullOrEmpty(filter) ? table.Rows.Cast<DataRow>() : table.Select(filter);
            return rows.Where(r => r.RowState != DataRowState.Deleted && r[column] != DBNull.Value && Math.Round(Convert.ToDouble(r[column]), decimals) == Math.Round(value, decimals)).ToArray();
        }

        /// <summary>The distinct values of the columns (filtered), as a table named tableName.</summary>
        public static DataTable DataTableSelectDistinct(string tableName, DataTable source, string[] columns, string filter = "")
        {
            var view = new DataView(source) { RowFilter = filter ?? "" };
            return view.ToTable(tableName, true, columns);
        }

        public static DataTable DataTableSelectDistinct(string tableName, DataTable source, string column, string filter) => DataTableSelectDistinct(tableName, source, new[] { column }, filter);

        public static int DataTableCountDistinct(DataTable source, string column, string filter) => DataTableSelectDistinct("", source, column, filter).Rows.Count;

        /// <summary>Index of the first row whose column holds the value (trailing spaces ignored), -1 when none.</summary>
        public static int FindRowInDataTable(DataTable table, string column, object value)
        {
            if (table == null) return -1;
            string wanted = Convert.ToString(value)?.TrimEnd();
            for (int i = 0; i < table.Rows.Count; i++)
                if (table.Rows[i].RowState != DataRowState.Deleted && table.Rows[i][column].ToString().TrimEnd() == wanted) return i;
            return -1;
        }

        public static int DataRowIndexInDataTable(DataRow row) => row.Table.Rows.IndexOf(row);

        public static void DataTableAppend(DataTable target, DataTable source)
        {
            target.Merge(source, false, MissingSchemaAction.Ignore);
        }

        public static void DataTableAddRowsArray(DataTable table, IEnumerable<DataRow> rows)
        {
            foreach (DataRow row in rows) table.ImportRow(row);
        }

        #endregion

        #region grids

        static DataTable TableOf(DataGridView grid)
        {
            object source = grid.DataSource;
            if (source is BindingSource bs) source = bs.List;
            if (source is DataView dv) return dv.Table;
            if (source is DataTable dt) return dt;
            if (source is DataSet ds) return string.IsNullOrEmpty(grid.DataMember) ? ds.Tables[0] : ds.Tables[grid.DataMember];
            return null;
        }

        /// <summary>Index in its table of the row shown by the grid row (-1 when none).</summary>
        public static int DataGridViewRowToDataTableRowIndex(this DataGridViewRow gridRow)
        {
            if (gridRow == null) return -1;
            var rowView = gridRow.DataBoundItem as DataRowView;
            return rowView == null ? -1 : rowView.Row.Table.Rows.IndexOf(rowView.Row);
        }

        public static int DataGridViewRowToDataTableRowIndex(DataGridViewRow gridRow, DataTable table)
        {
            var rowView = gridRow?.DataBoundItem as DataRowView;
            return rowView == null ? -1 : table.Rows.IndexOf(rowView.Row);
        }

        public static int DataGridViewCurrentRowToDataTableRowIndex(DataGridView grid) => DataGridViewRowToDataTableRowIndex(grid.CurrentRow);

        /// <summary>The grid row showing the data row, or null.</summary>
        public static DataGridViewRow DataGridViewRowFromDataRow(DataGridView grid, DataRow row)
        {
            return grid.Rows.Cast<DataGridViewRow>().FirstOrDefault(r => (r.DataBoundItem as DataRowView)?.Row == row);
        }

        /// <summary>Gives the grid's table a hidden column num_index_YYY holding each row's index in the table.</summary>
        public static void DataTableNumIndexAdd(DataGridView grid)
        {
            const string name = "num_index_YYY";
            DataTable table = TableOf(grid);
            if (table == null) return;
            if (!table.Columns.Contains(name)) table.Columns.Add(name, typeof(int));
            bool readOnly = table.Columns[name].ReadOnly;
            table.Columns[name].ReadOnly = false;
            for (int i = 0; i < table.Rows.Count; i++)
            {
                DataRow row = table.Rows[i];
                if (row.RowState == DataRowState.Deleted) continue;
                bool unchanged = row.RowState == DataRowState.Unchanged;
                row[name] = i;
                if (unchanged) row.AcceptChanges();
            }
            table.Columns[name].ReadOnly = readOnly;
            if (!grid.Columns.Contains(name))
                grid.Columns.Add(new DataGridViewTextBoxColumn { Name = name, DataPropertyName = name, Visible = false });
        }

        #endregion

        #region xml

        public static DataSet DataSetFromXmlString(string xml)
        {
            var ds = new DataSet();
            using (var reader = new StringReader(xml)) ds.ReadXml(reader, XmlReadMode.ReadSchema);
            return ds;
        }

        public static DataSet DataSetFromXmlFile(string path)
        {
            var ds = new DataSet();
            ds.ReadXml(path, XmlReadMode.ReadSchema);
            return ds;
        }

        /// <summary>The table (schema and rows) as XML.</summary>
        public static string DataTableToXmlString(DataTable table)
        {
            if (string.IsNullOrEmpty(table.TableName)) table.TableName = "Table";
            using (var writer = new StringWriter())
            {
                table.WriteXml(writer, XmlWriteMode.WriteSchema);
                return writer.ToString();
            }
        }

        public static string DataSetToXmlString(DataSet ds)
        {
            using (var writer = new StringWriter())
            {
                ds.WriteXml(writer, XmlWriteMode.WriteSchema);
                return writer.ToString();
            }
        }

        public static void DataSetToXmlFile(DataSet ds, string path) => ds.WriteXml(path, XmlWriteMode.WriteSchema);

        public static void DataTableToXmlFile(DataTable table, string path)
        {
            if (string.IsNullOrEmpty(table.TableName)) table.TableName = "Table";
            table.WriteXml(path, XmlWriteMode.WriteSchema);
        }

        /// <summary>Writes the row alone (with the table's schema) as XML.</summary>
        public static void DataRowToXmlFile(DataRow row, string path)
        {
            DataTable copy = row.Table.Clone();
            copy.ImportRow(row);
            DataTableToXmlFile(copy, path);
        }

        #endregion

        #region conversions

        /// <summary>
        /// Readies the rows to be sent as parameters: a null value becomes the empty value of its
        /// column's type (dates 1900-01-01), but in the columns named.
        /// </summary>
        public static void DataTableForSql(DataTable table, params string[] exceptColumns)
        {
            var except = new HashSet<string>(exceptColumns ?? new string[0], StringComparer.OrdinalIgnoreCase);
            DataColumn[] columns = table.Columns.Cast<DataColumn>().Where(col => !col.ReadOnly && col.Expression == "" && !except.Contains(col.ColumnName)).ToArray();
            foreach (DataRow row in table.Rows)
            {
                if (row.RowState == DataRowState.Deleted) continue;
                foreach (DataColumn col in columns)
                    if (row[col] == DBNull.Value)
                    {
                        object empty = EmptyValue(col.DataType);
                        if (empty != DBNull.Value) row[col] = empty;
                    }
            }
        }

        /// <summary>A table (KEY, VALUE) of the dictionary.</summary>
        public static DataTable DataTableFromDico(IDictionary<string, string> dico, string tableName)
        {
            var table = new DataTable(tableName);
            table.Columns.Add("KEY", typeof(string));
            table.Columns.Add("VALUE", typeof(string));
            foreach (KeyValuePair<string, string> kv in dico) table.Rows.Add(kv.Key, kv.Value);
            return table;
        }

        /// <summary>Fills the dictionary with the (KEY, VALUE) rows of the table.</summary>
        public static void DataTableToDico(DataTable table, IDictionary<string, string> dico)
        {
            foreach (DataRow row in table.Rows) dico[row[0].ToString()] = row[1].ToString();
        }

        static string CsType(Type t)
        {
            switch (Type.GetTypeCode(t))
            {
                case TypeCode.Boolean: return "bool";
                case TypeCode.Byte: return "byte";
                case TypeCode.Int16: return "short";
                case TypeCode.Int32: return "int";
                case TypeCode.Int64: return "long";
                case TypeCode.Single: return "float";
                case TypeCode.Double: return "double";
                case TypeCode.Decimal: return "decimal";
                case TypeCode.DateTime: return "DateTime";
                case TypeCode.String: return "string";
            }
            return t == typeof(byte[]) ? "byte[]" : t.FullName;
        }

        /// <summary>
        /// C# declarations for the table's columns, for the scripts the users write: a field per
        /// column (ScriptBegin), and each column's C# type by column name.
        /// </summary>
        public static DataTableToScriptRet DataTableToScript(DataTable table, string className = null, string ident = null)
        {
            var types = new Dictionary<string, string>();
            var script = new StringBuilder();
            script.AppendLine("// " + (className ?? table.TableName) + (string.IsNullOrEmpty(ident) ? "" : " " + ident));
            foreach (DataColumn col in table.Columns)
            {
                types[col.ColumnName] = CsType(col.DataType);
                script.AppendLine("public " + CsType(col.DataType) + " " + col.ColumnName + ";");
            }
            return new DataTableToScriptRet { ScriptBegin = script.ToString(), Dictionnary = types };
        }

        /// <summary>
        /// The "create table" of a table with the DataTable's columns: types from columnTypes
        /// when given, else from the column types; the extra column definitions are added at the end.
        /// </summary>
        public static string CreateTableScriptFromDataTable(DataTable table, string tableName, string extra1, string extra2, string extra3, IEnumerable<string> skipColumns, IDictionary<string, string> columnTypes)
        {
            var skip = new HashSet<string>(skipColumns ?? new string[0], StringComparer.OrdinalIgnoreCase);
            var columns = new List<string>();
            foreach (DataColumn col in table.Columns)
            {
                if (skip.Contains(col.ColumnName)) continue;
                string type;
                if (columnTypes == null || !columnTypes.TryGetValue(col.ColumnName, out type)) type = SqlTypeOf(col, null);
                columns.Add("[" + col.ColumnName + "] " + type + " null");
            }
            foreach (string extra in new[] { extra1, extra2, extra3 })
                if (!string.IsNullOrEmpty(extra) && extra.Trim().Contains(" ")) columns.Add(extra);
            return "create table " + tableName + " (" + string.Join(", ", columns) + ")";
        }

        /// <summary>Reads a dBase (.dbf) file into a table.</summary>
        public static DataTable DataTableFromDbf(string path)
        {
            byte[] data = File.ReadAllBytes(path);
            int records = BitConverter.ToInt32(data, 4);
            int headerLength = BitConverter.ToInt16(data, 8);
            int recordLength = BitConverter.ToInt16(data, 10);
            var table = new DataTable(Path.GetFileNameWithoutExtension(path));
            var fields = new List<Tuple<char, int, int, int>>();
            int offset = 1;
            for (int p = 32; p + 32 <= headerLength && data[p] != 0x0D; p += 32)
            {
                string name = Encoding.ASCII.GetString(data, p, 11).TrimEnd('\0', ' ');
                char type = (char)data[p + 11];
                int length = data[p + 16], decimals = data[p + 17];
                Type t = type == 'N' || type == 'F' ? (decimals > 0 ? typeof(double) : typeof(long)) : type == 'L' ? typeof(bool) : type == 'D' ? typeof(DateTime) : typeof(string);
                table.Columns.Add(name, t);
                fields.Add(Tuple.Create(type, offset, length, decimals));
                offset += length;
            }
            Encoding text = Encoding.Default;
            for (int r = 0; r < records; r++)
            {
                int start = headerLength + r * recordLength;
                if (start + recordLength > data.Length || data[start] == '*') continue;
                DataRow row = table.NewRow();
                for (int f = 0; f < fields.Count; f++)
                {
                    string s = text.GetString(data, start + fields[f].Item2, fields[f].Item3).Trim();
                    switch (fields[f].Item1)
                    {
                        case 'N':
                        case 'F':
                            if (s != "") row[f] = fields[f].Item4 > 0 ? (object)ValSafeDouble(s) : ValSafeInt64(s);
                            break;
                        case 'L': row[f] = "TtYy".IndexOf(s.Length > 0 ? s[0] : ' ') >= 0; break;
                        case 'D':
                            DateTime d;
                            if (DateTime.TryParseExact(s, "yyyyMMdd", null, System.Globalization.DateTimeStyles.None, out d)) row[f] = d;
                            break;
                        default: row[f] = s; break;
                    }
                }
                table.Rows.Add(row);
            }
            table.AcceptChanges();
            return table;
        }

        #endregion
    }
}
