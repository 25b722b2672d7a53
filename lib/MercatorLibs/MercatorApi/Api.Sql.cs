using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;

namespace MercatorApi
{
    /// <summary>
    /// The error a SQL helper met: what was being done (Title), the command, the exception and
    /// its text, and the texts the caller gave beforehand (SmartMsg, LocalMsg). Handled: shown.
    /// </summary>
    public class ZstoperrorEventArgs : EventArgs
    {
        public string Title { get; set; }
        public SqlCommand Command { get; set; }
        /// <summary>The SQL Server error (null when the error was no SqlException).</summary>
        public SqlException Exception { get; set; }
        private string exceptionMsg;
        /// <summary>The text of the error met (of Exception unless set).</summary>
        public string ExceptionMsg { get => exceptionMsg ?? Exception?.Message ?? ""; set => exceptionMsg = value; }
        public string SmartMsg { get; set; }
        public string LocalMsg { get; set; }
        public bool Handled { get; set; }
        public override string ToString() => (string.IsNullOrEmpty(Title) ? "" : Title + " : ") + ExceptionMsg;
    }

    /// <summary>A message to show as a stop message; Handled once shown.</summary>
    public class StopEventArgs : EventArgs
    {
        public string Message { get; set; }
        public bool Handled { get; set; }
    }

    /// <summary>A text for the wait window; Handled once shown.</summary>
    public class WaitMessageEventArgs : EventArgs
    {
        public string Message { get; set; }
        public bool Handled { get; set; }
    }

    /// <summary>The wait window is to be closed; Handled once done.</summary>
    public class WaitClearEventArgs : EventArgs
    {
        public bool Handled { get; set; }
    }

    public static partial class Api
    {
        /// <summary>Seconds a command may run (0: the SqlClient default).</summary>
        public static int TimeOutSqlCommands;

        /// <summary>The last error met by a helper ("" when none).</summary>
        public static string LastError = "";
        public static ZstoperrorEventArgs LastZstoperrorEventArgs;
        /// <summary>Number of the last SQL Server error (0 when the last error was no SQL error).</summary>
        public static int LastSqlErrorNo;

        /// <summary>Texts put before the next error message (what was being done), cleared once shown.</summary>
        public static string ZstoperrorString1 = "";
        public static string ZstoperrorString2 = "";

        public static string GetLastError() => LastError;

        #region errors

        /// <summary>Records a SQL error and shows it (or keeps it, when IsWeb).</summary>
        public static void Zstoperror(string context, SqlCommand command, Exception ex)
        {
            Zstoperror(new ZstoperrorEventArgs { Title = context, Command = command, Exception = ex as SqlException, ExceptionMsg = ex?.Message, SmartMsg = ZstoperrorString1, LocalMsg = ZstoperrorString2 });
            ZstoperrorString1 = "";
            ZstoperrorString2 = "";
        }

        /// <summary>Same, with the text telling what was being done.</summary>
        public static void Zstoperror(string context, SqlCommand command, Exception ex, string smartMsg)
        {
            ZstoperrorString1 = smartMsg ?? "";
            Zstoperror(context, command, ex);
        }

        public static void Zstoperror(ZstoperrorEventArgs e)
        {
            if (e == null) return;
            LastZstoperrorEventArgs = e;
            LastError = e.ExceptionMsg;
            LastSqlErrorNo = e.Exception?.Number ?? 0;
            var message = new StringBuilder();
            foreach (string s in new[] { e.SmartMsg, e.LocalMsg, e.ToString() })
                if (!string.IsNullOrEmpty(s)) message.AppendLine(s);
            if (e.Command != null) message.AppendLine(e.Command.CommandText);
            Stop(message.ToString().TrimEnd());
            e.Handled = true;
        }

        #endregion

        #region commands

        /// <summary>
        /// The command for the text: a single word that is no statement names a stored procedure,
        /// a text starting with * gets its "select"; as the text is when isSelectFormat.
        /// </summary>
        static SqlCommand Command(string sql, SqlConnection connection, SqlTransaction transaction, IEnumerable<MercatorSqlParam> parameters, bool isSelectFormat = false)
        {
            var command = new SqlCommand(sql, connection, transaction);
            string text = sql.Trim();
            if (!isSelectFormat)
            {
                if (System.Text.RegularExpressions.Regex.IsMatch(text, @"^[\w.\[\]#@$]+$") && !text.Equals("select", StringComparison.OrdinalIgnoreCase))
                    command.CommandType = CommandType.StoredProcedure;
                else if (text.StartsWith("*"))
                    command.CommandText = "select " + sql;
            }
            AddParameters(command, parameters);
            return command;
        }

        static void AddParameters(SqlCommand command, IEnumerable<MercatorSqlParam> parameters)
        {
            if (parameters == null) return;
            foreach (MercatorSqlParam p in parameters)
                command.Parameters.Add((SqlParameter)((ICloneable)p.pSql).Clone());
        }

        static void PrepareCommand(SqlCommand command)
        {
            if (TimeOutSqlCommands > 0) command.CommandTimeout = TimeOutSqlCommands;
        }

        /// <summary>Runs the command; the result sets, or null (the error shown unless IsWeb or not traced).</summary>
        static DataSet Fill(SqlCommand command, bool tracing = true)
        {
            bool wasWeb = IsWeb;
            IsWeb = wasWeb || !tracing;
            try
            {
                PrepareCommand(command);
                var ds = new DataSet();
                using (var adapter = new SqlDataAdapter(command)) adapter.Fill(ds);
                return ds;
            }
            catch (Exception ex)
            {
                Zstoperror("Zselect", command, ex);
                return null;
            }
            finally
            {
                IsWeb = wasWeb;
            }
        }

        /// <summary>
        /// Runs the query on a connection of its own (source: a data folder or a connection
        /// string); the result sets, or null on error.
        /// </summary>
        public static DataSet Zselect(this string source, string sql, params MercatorSqlParam[] sqlParams) => Zselect(source, sql, sqlParams, false);

        public static DataSet Zselect(string source, string sql, List<MercatorSqlParam> sqlParams) => Zselect(source, sql, sqlParams, false);

        /// <summary>The same; isSelectFormat: the text runs as it is; TracingZselect false: an error is not shown.</summary>
        public static DataSet Zselect(string source, string sql, IEnumerable<MercatorSqlParam> sqlParams, bool isSelectFormat, bool TracingZselect = true)
        {
            using (var connection = new MercatorSqlConnection(source, !IsWeb && TracingZselect))
            {
                if (connection.Connection == null) return null;
                using (SqlCommand command = Command(sql, connection.Connection, null, sqlParams, isSelectFormat)) return Fill(command, TracingZselect);
            }
        }

        public static DataSet Zselect(string source, string sql, List<MercatorSqlParam> sqlParams, bool isSelectFormat = false, bool TracingZselect = true) => Zselect(source, sql, (IEnumerable<MercatorSqlParam>)sqlParams, isSelectFormat, TracingZselect);

        /// <summary>Runs a prepared command on a connection of its own.</summary>
        public static DataSet Zselect(string source, SqlCommand command)
        {
            using (var connection = new MercatorSqlConnection(source, !IsWeb))
            {
                if (connection.Connection == null) return null;
                command.Connection = connection.Connection;
                return Fill(command);
            }
        }

        public static DataSet Zselect(MercatorSqlConnection connection, string sql, params MercatorSqlParam[] sqlParams) => Zselect(connection.Connection, sql, sqlParams, null);

        public static DataSet Zselect(MercatorSqlConnection connection, string sql, List<MercatorSqlParam> sqlParams) => Zselect(connection.Connection, sql, sqlParams, null);

        public static DataSet Zselect(SqlConnection connection, string sql, IEnumerable<MercatorSqlParam> sqlParams, SqlTransaction transaction, bool isSelectFormat = false)
        {
            using (SqlCommand command = Command(sql, connection, transaction, sqlParams, isSelectFormat)) return Fill(command);
        }

        /// <summary>Runs a prepared command (on the given connection when it has none).</summary>
        public static DataSet Zselect(SqlConnection connection, SqlCommand command)
        {
            if (command.Connection == null) command.Connection = connection;
            return Fill(command);
        }

        public static DataSet Zselect(SqlConnection connection, SqlCommand command, params MercatorSqlParam[] sqlParams) => Zselect(connection, command, sqlParams, null);

        /// <summary>Runs a prepared command with more parameters (in the transaction, when one is given).</summary>
        public static DataSet Zselect(SqlConnection connection, SqlCommand command, IEnumerable<MercatorSqlParam> sqlParams, SqlTransaction transaction = null, bool isSelectFormat = false)
        {
            command.Connection = connection;
            if (transaction != null) command.Transaction = transaction;
            if (isSelectFormat) command.CommandType = CommandType.Text;
            AddParameters(command, sqlParams);
            return Fill(command);
        }

        /// <summary>
        /// The rows as objects: columns fill the properties or fields of the same name, or a
        /// tuple's items in order. Null (and LastError) on error.
        /// </summary>
        public static List<T> Zselect<T>(MercatorController.MercatorSqlConnectionIni ini, string sql)
        {
            try
            {
                using (var connection = new SqlConnection(ini.ConnectionString))
                using (var command = new SqlCommand(sql, connection))
                {
                    connection.Open();
                    PrepareCommand(command);
                    var list = new List<T>();
                    using (SqlDataReader reader = command.ExecuteReader())
                        while (reader.Read())
                            list.Add(ReadObject<T>(reader));
                    return list;
                }
            }
            catch (Exception ex)
            {
                LastError = ex.Message;
                return null;
            }
        }

        static T ReadObject<T>(IDataRecord record)
        {
            Type t = typeof(T);
            object value(int i) => record.IsDBNull(i) ? null : record.GetValue(i);
            if (t.IsGenericType && t.FullName.StartsWith("System.ValueTuple`"))
            {
                object[] items = Enumerable.Range(0, t.GetGenericArguments().Length).Select(i => i < record.FieldCount ? value(i) : null).ToArray();
                return (T)Activator.CreateInstance(t, items);
            }
            object o = Activator.CreateInstance(t);
            for (int i = 0; i < record.FieldCount; i++)
            {
                string name = record.GetName(i);
                PropertyInfo p = t.GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                if (p != null && p.CanWrite) { p.SetValue(o, value(i)); continue; }
                FieldInfo f = t.GetField(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                f?.SetValue(o, value(i));
            }
            return (T)o;
        }

        /// <summary>The first value of the first row (null when none or on error).</summary>
        public static object ZselectDirect(SqlCommand command)
        {
            try
            {
                PrepareCommand(command);
                object o = command.ExecuteScalar();
                return o == DBNull.Value ? null : o;
            }
            catch (Exception ex)
            {
                Zstoperror("ZselectDirect", command, ex);
                return null;
            }
        }

        public static async Task<RetZselectDirectAsync> ZselectDirectAsync(SqlCommand command)
        {
            try
            {
                PrepareCommand(command);
                object o = await command.ExecuteScalarAsync();
                return new RetZselectDirectAsync { Result = o == DBNull.Value ? null : o };
            }
            catch (Exception ex)
            {
                LastError = ex.Message;
                return new RetZselectDirectAsync { Error = ex.Message };
            }
        }

        public static async Task<RetZselectDirectAsync> ZselectDirectAsync(MercatorController.MercatorSqlConnectionIni ini, string sql)
        {
            try
            {
                using (var connection = new SqlConnection(ini.ConnectionString))
                using (var command = new SqlCommand(sql, connection))
                {
                    await connection.OpenAsync();
                    return await ZselectDirectAsync(command);
                }
            }
            catch (Exception ex)
            {
                return new RetZselectDirectAsync { Error = ex.Message };
            }
        }

        /// <summary>Runs the command on its connection; true when it went through.</summary>
        public static bool SqlExec(this SqlCommand command)
        {
            try
            {
                PrepareCommand(command);
                command.ExecuteNonQuery();
                return true;
            }
            catch (Exception ex)
            {
                Zstoperror("SqlExec", command, ex);
                return false;
            }
        }

        /// <summary>Runs the command; rows gets the number of rows it changed.</summary>
        public static bool SqlExec(SqlCommand command, ref int rows)
        {
            try
            {
                PrepareCommand(command);
                rows = command.ExecuteNonQuery();
                return true;
            }
            catch (Exception ex)
            {
                Zstoperror("SqlExec", command, ex);
                return false;
            }
        }

        public static bool SqlExec(string repData, SqlCommand command)
        {
            using (var connection = new MercatorSqlConnection(repData, !IsWeb))
            {
                if (connection.Connection == null) return false;
                command.Connection = connection.Connection;
                return SqlExec(command);
            }
        }

        public static bool SqlExec(MercatorSqlConnection connection, SqlCommand command)
        {
            if (connection.Connection == null) return false;
            command.Connection = connection.Connection;
            return SqlExec(command);
        }

        public static async Task<RetAsync<bool>> SqlExecAsync(SqlCommand command)
        {
            try
            {
                PrepareCommand(command);
                await command.ExecuteNonQueryAsync();
                return new RetAsync<bool> { Result = true };
            }
            catch (Exception ex)
            {
                LastError = ex.Message;
                return new RetAsync<bool> { Result = false, Error = ex.Message };
            }
        }

        /// <summary>Commits; false (and LastError) when the commit fails.</summary>
        public static bool SafeCommit(this SqlTransaction transaction)
        {
            try
            {
                transaction?.Commit();
                return true;
            }
            catch (Exception ex)
            {
                LastError = ex.Message;
                return false;
            }
        }

        /// <summary>Rolls back, ignoring a transaction that is already over.</summary>
        public static void SafeRollback(this SqlTransaction transaction)
        {
            try
            {
                if (transaction?.Connection != null) transaction.Rollback();
            }
            catch (InvalidOperationException) { }
            catch (SqlException) { }
        }

        /// <summary>Creates the session's temporary parameter table (#SQL_TMP_PARAM) when it is missing.</summary>
        public static bool CreateSqlTmpParam(SqlConnection connection, SqlTransaction transaction)
        {
            using (var command = new SqlCommand("if object_id('tempdb..#SQL_TMP_PARAM') is null create table #SQL_TMP_PARAM (NAME varchar(50) not null primary key, VALUE varchar(max) null)", connection, transaction))
                return SqlExec(command);
        }

        #endregion

        #region schema

        static object Scalar(string sql, params MercatorSqlParam[] parameters)
        {
            DataSet ds = Zselect(RepData, sql, parameters, true, false);
            return ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0 ? null : ds.Tables[0].Rows[0][0];
        }

        /// <summary>True when the table (or view) exists in the database of RepData.</summary>
        public static bool ZtableExists(string table) => Scalar("select case when object_id(@t) is null then 0 else 1 end", new MercatorSqlParam("t", table)) is int i && i == 1;

        /// <summary>True when the table has the column.</summary>
        public static bool ZfieldExists(string table, string field) => Scalar("select case when col_length(@t, @f) is null then 0 else 1 end", new MercatorSqlParam("t", table), new MercatorSqlParam("f", field)) is int i && i == 1;

        public static bool ZfieldsExist(string table, params string[] fields) => fields.All(f => ZfieldExists(table, f));

        /// <summary>The collation of a column ("" when unknown).</summary>
        public static string ZCollation(string table, string field)
        {
            object o = Scalar("select collation_name from sys.columns where object_id = object_id(@t) and name = @f", new MercatorSqlParam("t", table), new MercatorSqlParam("f", field));
            return o == null || o == DBNull.Value ? "" : o.ToString();
        }

        /// <summary>An expression for the host's commands: the host compares texts without collations, so it stays as it is.</summary>
        public static string ZCollation(string expression) => expression;

        static string SqlTypeOf(DataColumn column, IDictionary<string, string> collations)
        {
            Type t = column.DataType;
            switch (Type.GetTypeCode(t))
            {
                case TypeCode.Boolean: return "bit";
                case TypeCode.Byte: return "tinyint";
                case TypeCode.Int16: return "smallint";
                case TypeCode.Int32: return "int";
                case TypeCode.Int64: return "bigint";
                case TypeCode.Single:
                case TypeCode.Double: return "float";
                case TypeCode.Decimal: return "decimal(28,8)";
                case TypeCode.DateTime: return "datetime";
            }
            if (t == typeof(Guid)) return "uniqueidentifier";
            if (t == typeof(byte[])) return "varbinary(max)";
            string collation;
            string type = column.MaxLength > 0 && column.MaxLength <= 4000 ? "nvarchar(" + column.MaxLength + ")" : "nvarchar(max)";
            return collations != null && collations.TryGetValue(column.ColumnName, out collation) && collation != "" ? type + " collate " + collation : type;
        }

        /// <summary>
        /// Creates the table (a #temporary one, usually; dropped first when dropIfExists) with
        /// the columns of the DataTable and copies its rows in; false (and the error shown) when
        /// it fails.
        /// </summary>
        public static bool BulkDataTable(DataTable table, string tableName, SqlConnection connection, SqlTransaction transaction, IDictionary<string, string> collations = null, bool dropIfExists = false)
        {
            return BulkDataTable(table, tableName, connection, transaction, collations, dropIfExists, tableName);
        }

        static bool BulkDataTable(DataTable table, string tableName, SqlConnection connection, SqlTransaction transaction, IDictionary<string, string> collations, bool dropIfExists, string label)
        {
            var create = new StringBuilder();
            SqlCommand command = null;
            try
            {
                if (dropIfExists)
                    create.Append("if object_id('").Append(tableName.StartsWith("#") ? "tempdb.." : "").Append(tableName.Replace("'", "''")).Append("') is not null drop table ").Append(tableName).Append("; ");
                create.Append("create table ").Append(tableName).Append(" (");
                create.Append(string.Join(", ", table.Columns.Cast<DataColumn>().Select(col => "[" + col.ColumnName + "] " + SqlTypeOf(col, collations) + " null")));
                create.Append(")");
                command = new SqlCommand(create.ToString(), connection, transaction);
                PrepareCommand(command);
                command.ExecuteNonQuery();
                using (var bulk = new SqlBulkCopy(connection, SqlBulkCopyOptions.Default, transaction))
                {
                    bulk.DestinationTableName = tableName;
                    if (TimeOutSqlCommands > 0) bulk.BulkCopyTimeout = TimeOutSqlCommands;
                    foreach (DataColumn col in table.Columns) bulk.ColumnMappings.Add(col.ColumnName, col.ColumnName);
                    bulk.WriteToServer(table);
                }
                return true;
            }
            catch (Exception ex)
            {
                Zstoperror("BulkDataTable " + label, command, ex);
                return false;
            }
            finally
            {
                command?.Dispose();
            }
        }

        public static bool BulkDataTable(DataTable table, string tableName, SqlConnection connection, SqlTransaction transaction, bool dropIfExists) => BulkDataTable(table, tableName, connection, transaction, null, dropIfExists);

        /// <summary>The same; the last text names the data in the error message.</summary>
        public static bool BulkDataTable(DataTable table, string tableName, SqlConnection connection, SqlTransaction transaction, string label)
        {
            return BulkDataTable(table, tableName, connection, transaction, null, false, label);
        }

        #endregion

        /// <summary>
        /// Gathers commands and sends them to the server in batches of ExecTreshold commands.
        /// The parameters of each command are renamed (@name_n) unless IncrementNameOfParameters
        /// is false. ExtraParameters go with every batch; one whose name starts with "--" is a
        /// mark in the text that is replaced by the value. A text of ExtraReplace is kept only at
        /// its first place in a batch. TopScript starts every batch.
        /// </summary>
        public class MultipleSqlCommand : IDisposable
        {
            readonly SqlConnection connection;
            readonly SqlTransaction transaction;
            readonly List<SqlCommand> commands = new List<SqlCommand>();

            public MultipleSqlCommand(SqlConnection connection, SqlTransaction transaction)
            {
                this.connection = connection;
                this.transaction = transaction;
            }

            public bool IncrementNameOfParameters { get; set; } = true;
            public string TopScript { get; set; } = "";
            public string[] ExtraReplace { get; set; }
            public SqlParameter[] ExtraParameters { get; set; }
            public int ExecTreshold { get; set; }

            public void Add(SqlCommand command)
            {
                commands.Add(command);
            }

            public bool Execute()
            {
                int size = ExecTreshold > 0 ? ExecTreshold : Math.Max(1, commands.Count);
                for (int start = 0; start < commands.Count; start += size)
                    if (!ExecuteBatch(commands.Skip(start).Take(size).ToList(), start)) return false;
                return true;
            }

            bool ExecuteBatch(List<SqlCommand> batch, int first)
            {
                using (var command = new SqlCommand("", connection, transaction))
                {
                    var text = new StringBuilder(TopScript ?? "").AppendLine();
                    for (int n = 0; n < batch.Count; n++)
                    {
                        string sql = batch[n].CommandText;
                        foreach (SqlParameter p in batch[n].Parameters.Cast<SqlParameter>().OrderByDescending(p => p.ParameterName.Length))
                        {
                            var copy = (SqlParameter)((ICloneable)p).Clone();
                            if (IncrementNameOfParameters)
                            {
                                copy.ParameterName = p.ParameterName + "_" + (first + n);
                                sql = System.Text.RegularExpressions.Regex.Replace(sql, System.Text.RegularExpressions.Regex.Escape(p.ParameterName) + @"(?![\w@#$])", copy.ParameterName);
                            }
                            if (!command.Parameters.Contains(copy.ParameterName)) command.Parameters.Add(copy);
                        }
                        text.AppendLine(sql);
                    }
                    string all = text.ToString();
                    foreach (string once in ExtraReplace ?? new string[0])
                    {
                        int i = string.IsNullOrEmpty(once) ? -1 : all.IndexOf(once, StringComparison.Ordinal);
                        if (i >= 0) all = all.Substring(0, i + once.Length) + all.Substring(i + once.Length).Replace(once, "");
                    }
                    foreach (SqlParameter p in ExtraParameters ?? new SqlParameter[0])
                    {
                        if (p.ParameterName.StartsWith("--"))
                            all = all.Replace(p.ParameterName, p.Value == null || p.Value == DBNull.Value ? "null" : "'" + UnquoteSql(Convert.ToString(p.Value, System.Globalization.CultureInfo.InvariantCulture)) + "'");
                        else if (!command.Parameters.Contains(p.ParameterName))
                            command.Parameters.Add(((ICloneable)p).Clone());
                    }
                    command.CommandText = all;
                    return SqlExec(command);
                }
            }

            public void Dispose()
            {
                commands.Clear();
            }
        }
    }
}
