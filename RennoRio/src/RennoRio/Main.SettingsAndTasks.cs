using System;
using System.Data;
using System.Globalization;
using System.Text;
using System.Threading.Tasks;
using MercatorApi;

namespace RennoRio
{
    public partial class Main
    {
        /// <summary>
        /// Creates a Main over the SQL database of the ini settings (no host window) and signs in
        /// with the password. err is null on success; otherwise it holds the connection or sign-in
        /// error and main is null.
        /// </summary>
        public static async Task<(Main main, string err)> InstanciateAsync(MercatorController.MercatorSqlConnectionIni ini, string login, string password, bool showErrors, Action<string> log, bool isApi)
        {
            string repData = ini.ConnectionString;
            DataSet ds = null;
            // The database must answer before anything is set up: its error is the one returned.
            string err = await Task.Run(() =>
            {
                using (MercatorSqlConnection cnx = new MercatorSqlConnection(repData, showErrors))
                {
                    if (cnx.Connection == null)
                        return string.IsNullOrEmpty(cnx.LastError) ? "Unable to connect to the SQL server." : cnx.LastError;
                    ds = Api.Zselect(cnx, "SELECT TOP 1 * FROM MULTI_COD");
                    if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
                        return "MULTI_COD : " + Api.GetLastError();
                    return null;
                }
            });
            if (err != null) return (null, err);
            log?.Invoke("SQL connection OK : " + ini.SqlServer + " / " + ini.DataBase);

            // The folder settings are read as OpenFromMajuro reads them.
            Api.TrimEndDataTable(ds.Tables[0]);
            DataRow row = ds.Tables[0].Rows[0];
            Globals.IsApiFlag = isApi;
            Globals.HostedInVfpFlag = false;
            Globals.SqlServerName = ini.SqlServer;
            Globals.DatabaseNameValue = ini.DataBase;
            Globals.ComplSqlPwd = ini.ComplSqlPwdDb;
            Globals.SessionIdValue = Api.Ident();
            Globals.NomUtilValue = row["MCODEAXE"].ToString();
            try
            {
                Globals.ApplicationKind = (MercatorAppl)Enum.Parse(typeof(MercatorAppl), row["MERCAPPL"].ToString());
            }
            catch { }
            Globals.OptionsValue = row["VERSION"].ToString();
            Globals.OptionsExtra = Globals.OptionsValue;
            Globals.NomSiteValue = row["GRUPAGE_DOSSIERS"].ToString();
            Globals.MercatorInstallPath = row["REFERENCE"].ToString();
            Globals.LegacyVersionValue = row["COMMENTAIRE"].ToString();
            int version = Api.ValSafeInt(Api.StrExtract("." + Globals.LegacyVersionValue, ".", ".")) * 100 + Api.ValSafeInt(Api.StrExtract(Globals.LegacyVersionValue + ".", ".", ".").PadRight(2, '0'));

            string token = Api.Xsha1(StringTable.StringPool.GetString(774045) + repData + StringTable.StringPool.GetString(2532) +
                                     DateTime.Today.ToString(StringTable.StringPool.GetString(358052), DateTimeFormatInfo.InvariantInfo));
            Main main = new Main(null, token, Globals.Langue.ToString(), repData, Globals.StyleName, false, 0, AppDomain.CurrentDomain.BaseDirectory, version, 0);
            if (Globals.MainInstance != main)
                return (null, "RennoRio.Main : initialization failed. " + Api.GetLastError());

            main.SqlConnection = new MercatorSqlConnection(Globals.RepDataValue, showErrors);
            if (main.SqlConnection.Connection == null)
                return (null, main.SqlConnection.LastError);
            // As for a Majuro start: the settings, then the signatures, then the sign-in.
            try
            {
                main.LoadGlobalSettings(true, main.SqlConnection);
                main.BuildSignatures();
            }
            catch (Exception e)
            {
                return (null, e.Message);
            }
            if (!main.Login(LoginModeEnum.Startup, password))
            {
                main.Dispose();
                return (null, "Login \"" + login + "\" failed. " + Api.GetLastError());
            }
            log?.Invoke("Logged in as " + login);
            return (main, null);
        }

        /// <summary>
        /// Loads the global settings before the signatures are built: the parameters (from the SQL
        /// database when isSql, otherwise through the host), then the identification parameters
        /// and the picture formats that depend on them. A failure throws.
        /// </summary>
        private void LoadGlobalSettings(bool isSql, MercatorSqlConnection connection)
        {
            if (!isSql)
            {
                ReadParams();
                ReadParamPos();
            }
            else
            {
                bool ownConnection = connection == null;
                if (ownConnection)
                    connection = new MercatorSqlConnection(Globals.RepDataValue, true);
                if (connection.Connection == null)
                    throw new ApplicationException(connection.LastError);
                try
                {
                    // The same parameter procedure as ReadParams, run here on the database itself.
                    DataSet ds = Api.Zselect(connection,
                        "EXEC MercatorControllerSql.XSP_PARAMS_SELECT @PM_ITEM=N'ALL', @PM_VAL=null, @PM_DEFAUT=null, @WHERE_PARAMS=null" + Environment.NewLine +
                        "SELECT * FROM Z_XSP_PARAMS_SELECT" + Environment.NewLine +
                        "DROP TABLE Z_XSP_PARAMS_SELECT");
                    if (ds == null)
                        throw new ApplicationException(Api.GetLastError());
                    Globals.ParamsMap = new MercatorController.SmartDictionary<string, string>(StringTable.StringPool.GetString(274783));
                    foreach (DataRow row in ds.Tables[ds.Tables.Count - 1].Rows)
                        UpdateParams(row["PM_ITEM"].ToString(), row["PM_VAL"].ToString());
                }
                finally
                {
                    if (ownConnection)
                        CloseConnection(connection);
                }
            }
            RefreshParams("");
            ComputePictureFormats();
        }

        /// <summary>Names of the document tables whose fields InfoCollationLength describes.</summary>
        internal static class ModuleNamesEnum
        {
            internal const string ModuleTablePieds = "PIEDS_V";
            internal const string ModuleTablePiedsA = "PIEDS_A";
            internal const string ModuleTableLignes = "LIGNES_V";
            internal const string ModuleTableLignesA = "LIGNES_A";
            internal const string ModuleTableAcc = "PIEDS_C";
            internal const string ModuleTableAccLignes = "LIGNES_C";
            internal const string ModuleTableDiv = "PIEDS_D";
            internal const string ModuleTableDivLignes = "LIGNES_D";
            internal const string ModuleTableActions = "ACTIONS";
        }

        /// <summary>
        /// Hands the report engine its licence hash and keeps it as the reporting engine; false
        /// when the engine refused.
        /// </summary>
        public bool InitReporting(Interfaces.IMainReporting reporting)
        {
            try
            {
                reporting.Init(GetSha1Licence());
            }
            catch (Exception e)
            {
                Api.LastError = e.Message;
                return false;
            }
            Reporting.ReportingStatic.MainReportingInstance = reporting;
            return true;
        }

        /// <summary>Reads the parameters again after they were changed (from the host, when there is one).</summary>
        public void RefreshOptions()
        {
            if (Globals.TunnelInstance != null)
                ReadParams();
        }

        /// <summary>Lets the Majuro starter show the changed settings.</summary>
        public void RefreshDisplay()
        {
            if (Globals.IsMajuroFlag && Globals.StarterMainFormInstance != null)
                Globals.StarterMainFormInstance.MajuroUpdateGlobals(false);
        }

        /// <summary>
        /// What MercatorTasks shares with the customizer of its tasks: its ini, mail factory and
        /// log, and two events the customizer can handle (before the log mail is sent, after the
        /// last task).
        /// </summary>
        public class MercatorTasksToMain
        {
            public MercatorTasksToMain(MercatorIni.IniFile ini, Delegates.DelegateStmpNoParam smtpFactory, Delegates.GenericDelegateVoid1StringIsError log, StringBuilder currentLog, Delegates.DelegateBoolNoParam containsErrors)
            {
                Ini = ini;
                SmtpFactory = smtpFactory;
                Log = log;
                CurrentLog = currentLog;
                ContainsErrors = containsErrors;
            }

            public MercatorIni.IniFile Ini { get; }
            public Delegates.DelegateStmpNoParam SmtpFactory { get; }
            public Delegates.GenericDelegateVoid1StringIsError Log { get; }
            public StringBuilder CurrentLog { get; }
            public Delegates.DelegateBoolNoParam ContainsErrors { get; }

            public event Action<IneoSmtp.Smtp> BeforeSendMail;
            public event Delegates.GenericDelegateVoidNoParam AllTasksFinished;

            public void OnBeforeSendMail(IneoSmtp.Smtp smtp)
            {
                BeforeSendMail?.Invoke(smtp);
            }

            public void OnAllTasksFinished()
            {
                AllTasksFinished?.Invoke();
            }
        }
    }
}
