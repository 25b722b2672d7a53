using System.Data.SqlClient;

namespace MercatorController
{
    /// <summary>
    /// SQL Server settings read from an ini file (server, database, connection complement and
    /// certificate thumbprint). It builds the connection the controller and the API open.
    /// </summary>
    public class MercatorSqlConnectionIni
    {
        public MercatorSqlConnectionIni(string sqlServer, string dataBase, string complSqlPwdDb, string certThumbPrint)
        {
            SqlServer = sqlServer;
            DataBase = dataBase;
            ComplSqlPwdDb = complSqlPwdDb ?? "";
            CertThumbPrint = certThumbPrint;
        }

        public string SqlServer { get; }
        public string DataBase { get; }
        /// <summary>Connection string complement (credentials); empty means Windows authentication.</summary>
        public string ComplSqlPwdDb { get; }
        /// <summary>Thumbprint of the data encryption certificate, or null.</summary>
        public string CertThumbPrint { get; }

        public string ConnectionString
        {
            get
            {
                var b = new SqlConnectionStringBuilder(ComplSqlPwdDb.Contains("=") ? ComplSqlPwdDb : "")
                {
                    DataSource = SqlServer,
                    InitialCatalog = DataBase,
                    ApplicationName = "Mercator"
                };
                if (!ComplSqlPwdDb.Contains("="))
                    b.IntegratedSecurity = true;
                return b.ConnectionString;
            }
        }
    }
}
