using System;
using System.Data.SqlClient;
using System.IO;
using System.Threading.Tasks;

namespace MercatorApi
{
    /// <summary>
    /// An open SqlClient connection to the database of a data folder. The folder's mercator.udl
    /// (an OLE DB data link) gives the server and database; a string that already holds '=' is
    /// taken as a connection string as it is. When the connection cannot be opened, Connection
    /// stays null and LastError tells why.
    /// </summary>
    public class MercatorSqlConnection : IDisposable
    {
        public enum DynamicSqlServerContext { DriverOnly, SchemaFinder, BarcodeTerm }

        public static bool IsSqlAzure;
        /// <summary>Raised by whoever reopens a broken connection.</summary>
#pragma warning disable 67
        public static event EventHandler AfterSuccessfullAutoReconnect;
#pragma warning restore 67

        public SqlConnection Connection { get; private set; }
        public string LastError { get; private set; } = "";
        public string TempIdent { get; set; }
        /// <summary>A value the caller attaches to the session (read back by its Disposing handlers).</summary>
        public string TagString { get; set; }
        /// <summary>True: Dispose leaves the SqlConnection open, for a caller that goes on using it.</summary>
        public bool MaintainSqlConnectionOpen { get; set; }
        /// <summary>Raised by Dispose while the connection is still usable.</summary>
        public event EventHandler Disposing;

        public MercatorSqlConnection(string repData) : this(repData, true) { }

        public MercatorSqlConnection(string repData, bool showError) : this(repData, showError, null, false) { }

        /// <param name="applicationName">name the session shows on the server</param>
        /// <param name="newSession">true: a session of its own, not taken from the pool</param>
        public MercatorSqlConnection(string repData, bool showError, string applicationName, bool newSession)
        {
            try
            {
                var builder = new SqlConnectionStringBuilder(ConnectionStringFor(repData));
                if (!string.IsNullOrEmpty(applicationName)) builder.ApplicationName = applicationName;
                if (newSession) builder.Pooling = false;
                var connection = new SqlConnection(builder.ConnectionString);
                connection.Open();
                Connection = connection;
            }
            catch (Exception ex)
            {
                LastError = ex.Message;
                Api.LastError = ex.Message;
                if (showError) Api.Stop(ex.Message);
            }
        }

        /// <summary>Wraps a connection the caller already holds; Dispose closes it.</summary>
        public MercatorSqlConnection(SqlConnection connection)
        {
            Connection = connection;
        }

        /// <summary>Connection string of a data folder (its mercator.udl) or the string itself.</summary>
        internal static string ConnectionStringFor(string repData)
        {
            if (repData == null) throw new ArgumentNullException(nameof(repData));
            if (repData.Contains("=")) return repData;
            string udl = Api.AddBS(repData) + "mercator.udl";
            if (!File.Exists(udl)) throw new FileNotFoundException("Data link not found: " + udl, udl);
            string oledb = "";
            foreach (string line in File.ReadAllLines(udl))
                if (line.Trim() != "" && !line.TrimStart().StartsWith("[") && !line.TrimStart().StartsWith(";"))
                    oledb = line.Trim();
            return FromOleDb(oledb);
        }

        /// <summary>Keeps the OLE DB keys that SqlClient knows (Provider and the like are dropped).</summary>
        static string FromOleDb(string oledb)
        {
            var builder = new SqlConnectionStringBuilder();
            foreach (string part in oledb.Split(';'))
            {
                int eq = part.IndexOf('=');
                if (eq <= 0) continue;
                string key = part.Substring(0, eq).Trim(), value = part.Substring(eq + 1).Trim();
                if (key.Equals("Integrated Security", StringComparison.OrdinalIgnoreCase) && value.Equals("SSPI", StringComparison.OrdinalIgnoreCase))
                    value = "True";
                try { builder[key] = value; } catch (ArgumentException) { }
            }
            return builder.ConnectionString;
        }

        public static string GetDynamicSqlServer(DynamicSqlServerContext context, string repData, out string info)
        {
            return GetDynamicSqlServer(context, null, repData, out info);
        }

        /// <summary>
        /// The server named by the data folder's data link (the whole connection string for the
        /// barcode terminals), or null when the folder names none; info gets the data link path
        /// or the error.
        /// </summary>
        public static string GetDynamicSqlServer(DynamicSqlServerContext context, string sqlServer, string repData, out string info)
        {
            try
            {
                string connectionString = ConnectionStringFor(repData);
                info = repData.Contains("=") ? "" : Api.AddBS(repData) + "mercator.udl";
                if (context == DynamicSqlServerContext.BarcodeTerm) return connectionString;
                string server = new SqlConnectionStringBuilder(connectionString).DataSource;
                return string.IsNullOrEmpty(server) ? null : server;
            }
            catch (Exception ex)
            {
                info = ex.Message;
                return null;
            }
        }

        public void Dispose()
        {
            Disposing?.Invoke(this, EventArgs.Empty);
            if (!MaintainSqlConnectionOpen) Connection?.Dispose();
        }
    }

    /// <summary>Outcome of an asynchronous call: Result, or Error when it failed.</summary>
    public class RetAsync<T>
    {
        public T Result { get; set; }
        public string Error { get; set; }
    }

    /// <summary>The async form of MercatorSqlConnection: ConnectAsync opens it.</summary>
    public class MercatorSqlConnectionAsync : IDisposable
    {
        readonly string repData;

        public MercatorSqlConnectionAsync(string repData)
        {
            this.repData = repData;
        }

        public SqlConnection Connection { get; private set; }

        public async Task<RetAsync<bool>> ConnectAsync()
        {
            try
            {
                var connection = new SqlConnection(MercatorSqlConnection.ConnectionStringFor(repData));
                await connection.OpenAsync();
                Connection = connection;
                return new RetAsync<bool> { Result = true };
            }
            catch (Exception ex)
            {
                return new RetAsync<bool> { Result = false, Error = ex.Message };
            }
        }

        public void Dispose()
        {
            Connection?.Dispose();
        }
    }
}
