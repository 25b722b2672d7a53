/*
 * Opens a data folder session and fills the shared Globals from it, reporting progress through the
 * BackgroundWorker passed in. The steps run in a set order: check the caller, reset the session
 * state, connect to SQL Server, read the server and database from the ini file, and work out the
 * client IP. A single batched first-call command then returns numbered result tables, which supply
 * the version outputs, the external general, analytic and VAT tables, and the main settings row.
 * After that the method starts the controller and loads secure parts, settings and signatures,
 * starts or completes the data load, and, given both dossier ids, looks up the multi-dossier data.
 * Any failure is raised as an exception, so the method only ever returns true.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Security;
using System.IO;
using System.Windows.Forms;
using MercatorController;
using MercatorApi;
using MercatorIni;
using System.Text;
using System.Data.SqlClient;
using RennoRio.Engine.Cpta;

namespace RennoRio
{
    public partial class Main : IMainRennoRio, IDisposable
    {
        /// <summary>
        /// Open from majuro
        /// </summary>
        public bool OpenFromMajuro(string mainDir, string rep_data, string pathOnC, BackgroundWorker backgroundWorker_start_majuro, bool commonUsers, bool commonDev, bool sqlAzure, string idDossier, string idDossierBase, string multiVersionString, string multiOptions, out int sql_sp_version, out int vers_cpta, out int vers_swift, out int vers_istat, out string checksumoptions)
        {
            // Any caller whose assembly full name differs from the expected pooled name is
            // rejected with a SecurityException, before any global state is changed.
            if (Assembly.GetCallingAssembly().FullName != StringTable.StringPool.GetString(743811))
                throw new SecurityException(StringTable.StringPool.GetString(743963));

            Globals.RepDataValue = rep_data;
            // The user row and user id are cleared, so no user from an earlier open stays attached
            // to this session.
            Globals.CurrentUserRow = null;
            Globals.UserIdValue = "";

            Globals.MainDirectory = MercatorApi.Api.AddBS(mainDir);
            Globals.HostedInVfpFlag = false;

            Globals.FlagTwelve = commonUsers;
            Globals.CommonDevFlag = commonDev;

            Globals.MultiOptions = multiOptions;

            // The Azure flag is also copied into the static MercatorSqlConnection.IsSqlAzure, so
            // connections made from here on see it, not just this method.
            Globals.IsSqlAzureFlag = sqlAzure;
            if (sqlAzure)
            {
                MercatorSqlConnection.IsSqlAzure = true;
            }

            // The session identifier is made once here and later sent as @IDENT in the first-call
            // command.
            Globals.SessionIdValue = MercatorApi.Api.Ident();

            // If no connection could be opened, the error is the connection's LastError, or a
            // pooled default message when LastError is empty.
            this.SqlConnection = FindAvailableConnection(rep_data, false);
            if (this.SqlConnection.Connection == null)
            {
                throw new ApplicationException(String.IsNullOrEmpty(this.SqlConnection.LastError) ? StringTable.StringPool.GetString(744014) : this.SqlConnection.LastError);
            }

            // The data folder must contain this file; otherwise the message is built as a pooled
            // prefix, then the folder path, then a pooled suffix.
            if (!File.Exists(Globals.RepDataValue + StringTable.StringPool.GetString(744055)))
            {
                throw new ApplicationException(StringTable.StringPool.GetString(14101) + Globals.RepDataValue + StringTable.StringPool.GetString(744094));
            }

            IniFile Ini = new IniFile(rep_data + StringTable.StringPool.GetString(744137));

            // The server name is trimmed and replaced by the dynamic server only when
            // GetDynamicSqlServer returns a non-null, different name; it is then used only for the
            // IP lookup below.
            string sqlServer = Ini.IniReadValue(StringTable.StringPool.GetString(361324), StringTable.StringPool.GetString(744176)).Trim();
            string dynamicMachine;
            string dynamicSqlServer = MercatorSqlConnection.GetDynamicSqlServer(MercatorSqlConnection.DynamicSqlServerContext.SchemaFinder, sqlServer, rep_data, out dynamicMachine);
            if ((dynamicSqlServer != null) && (sqlServer != dynamicSqlServer))
            {
                sqlServer = dynamicSqlServer;
            }

            string sqlDatabase = Ini.IniReadValue(StringTable.StringPool.GetString(361324), StringTable.StringPool.GetString(744195)).Trim();

            string machineName = System.Environment.MachineName;
            string ipmachine = "";

            // IsWeb is forced true around each Zselect and SqlExec in this method and then set
            // back to the value saved here.
            bool brestoreisweb = MercatorApi.Api.IsWeb;
            MercatorApi.Api.IsWeb = true;
            // Takes the IP of the newest PROCESS row (highest ID) whose IP and trimmed workstation
            // name are both non-empty.
            DataSet dsdefault = MercatorApi.Api.Zselect(this.SqlConnection, " SELECT top 1 ADR_IP FROM PROCESS WHERE not (ADR_IP IS NULL OR ADR_IP=\'\') and   LTRIM(RTRIM(WRK_NOMPOSTE)) <>\'\' ORDER BY ID DESC");
            MercatorApi.Api.IsWeb = brestoreisweb;
            if (dsdefault != null && dsdefault.Tables[0].Rows.Count > 0)
            {
                ipmachine = dsdefault.Tables[0].Rows[0]["ADR_IP"].ToString().TrimEnd();
                // An IP containing this pooled marker is swapped for the pooled fallback value,
                // which the checks below treat the same as an empty IP.
                if (ipmachine.Contains(StringTable.StringPool.GetString(744384)))
                {
                    ipmachine = StringTable.StringPool.GetString(744411);
                }
            }

            // Fallback chain: IP from PROCESS, then the local IP toward the SQL server, then
            // toward this machine's name, then the pooled fallback. For example, with no PROCESS
            // row and both lookups returning "", the fallback value is used.
            if (ipmachine == "" || ipmachine == StringTable.StringPool.GetString(744411))
            {
                ipmachine = Ip.GetLocalIp(sqlServer);
            }
            // lance un essai avec le nom de la machine
            if (ipmachine == "" || ipmachine == StringTable.StringPool.GetString(744411))
            {
                ipmachine = Ip.GetLocalIp(machineName);
            }

            if (ipmachine == "")
            {
                ipmachine = StringTable.StringPool.GetString(744411);
            }

            // The stored procedure name in the command depends on the Azure flag. Nine formatted
            // fragments with indexes 1 to 9 are then appended, followed by one fragment each for
            // the two literal names.
            StringBuilder MyCmd = new StringBuilder(StringTable.StringPool.GetString(744430) + (sqlAzure ? " dbo.zFirstCallSpFirstCallParamAzure " : StringTable.StringPool.GetString(747372)) + StringTable.StringPool.GetString(747932));
            for (int i = 1; i <= 9; i++)
            {
                MyCmd.AppendFormat(StringTable.StringPool.GetString(749790), i);
            }

            // append
            foreach (var cstatic in new[] { " ZSELECT ", "zfullupdate" })
            {
                MyCmd.AppendFormat(StringTable.StringPool.GetString(750060), cstatic);
            }

            // prepend
            if (multiVersionString != "")
            {
                // Both inserts go to position 0, so the finished text begins with the block
                // inserted at 121, then the multi-version fragment, then the command built above.
                MyCmd.Insert(0, string.Format(StringTable.StringPool.GetString(750360), multiVersionString));
            }
            // In that block, "$DB" becomes a single quote, and a line break followed by four
            // quotes is reduced to a bare line break.
            MyCmd.Insert(0, StringTable.StringPool.GetString(750540).Replace("$DB", "'").Replace("\r\n" + MercatorApi.Api.Replicate("'", 4), "\r\n") + StringTable.StringPool.GetString(1835));

            MercatorApi.Api.IsWeb = true;
            // @COMMENTAIRE carries the database name read from the ini file, sized to its exact
            // length; the other four parameters are char values.
            DataSet ds = MercatorApi.Api.Zselect(this.SqlConnection, MyCmd.ToString(),
                new MercatorSqlParam("@IDENT", Globals.SessionIdValue, SqlDbType.Char),
                new MercatorSqlParam("@MACHINE", machineName, SqlDbType.Char),
                new MercatorSqlParam("@MODULE", MercatorApi.Api.IsNull(MercatorApi.Api.GetEnv(StringTable.StringPool.GetString(751653)), ""), SqlDbType.Char),
                new MercatorSqlParam("@ADRIP", ipmachine, SqlDbType.Char),
                new MercatorSqlParam("@COMMENTAIRE", sqlDatabase, SqlDbType.Char, sqlDatabase.Length));
            MercatorApi.Api.IsWeb = brestoreisweb;

            // A null result closes the connection before throwing; the API's last error is added
            // on a new line only when it is non-empty.
            if (ds == null)
            {
                CloseConnection(this.SqlConnection);
                throw new ApplicationException(StringTable.StringPool.GetString(751706) + (MercatorApi.Api.GetLastError() != "" ? "\r\n" + MercatorApi.Api.GetLastError() : ""));
            }

            backgroundWorker_start_majuro.ReportProgress(1, MercatorApi.Api.Iif_langue(Globals.Langue, 24));


            // on recupere la version des procedures stockées
            Globals.SpIdValue = Convert.ToInt32(ds.Tables[1].Rows[0]["vers_bd"]);
            // Result layout: table 0 is the settings row, 1 and 2 hold the database and stored
            // procedure versions, and 3 to 6 each hold one value in a column named vers_cpta.
            sql_sp_version = Convert.ToInt32(ds.Tables[2].Rows[0]["vers_sp"]);
            if (ds.Tables[3].Rows.Count > 0)
            {
                // Tables 3 to 6 may be empty; empty tables give 0 for the numbers and "" for the
                // checksum string.
                vers_cpta = MercatorApi.Api.ValSafeInt(ds.Tables[3].Rows[0]["vers_cpta"].ToString());
            }
            else
            {
                vers_cpta = 0;
            }
            if (ds.Tables[4].Rows.Count > 0)
            {
                vers_swift = MercatorApi.Api.ValSafeInt(ds.Tables[4].Rows[0]["vers_cpta"].ToString());
            }
            else
            {
                vers_swift = 0;
            }
            if (ds.Tables[5].Rows.Count > 0)
            {
                vers_istat = MercatorApi.Api.ValSafeInt(ds.Tables[5].Rows[0]["vers_cpta"].ToString());
            }
            else
            {
                vers_istat = 0;
            }
            if (ds.Tables[6].Rows.Count > 0)
            {
                checksumoptions = ds.Tables[6].Rows[0]["vers_cpta"].ToString().TrimEnd();
            }
            else
            {
                checksumoptions = "";
            }


            // Table 0 is trimmed here because every setting below is read from its first row.
            MercatorApi.Api.TrimEndDataTable(ds.Tables[0]);

            // Tables 7 to 18 are optional. A table with a RES column is skipped, and the others
            // have zfirst_call dropped and are trimmed. Table 7 becomes the general table, 8 to 16
            // fill the nine analytic slots at i-8 (table 12 goes to slot 4), and 17 and 18 become
            // the two VAT tables.
            for (int i = 7; i <= 18; i++)
            {
                if (!ds.Tables[i].Columns.Contains("RES"))
                {
                    if (ds.Tables[i].Columns.Contains("zfirst_call"))
                    {
                        ds.Tables[i].Columns.Remove("zfirst_call");
                    }
                    MercatorApi.Api.TrimEndDataTable(ds.Tables[i]);
                    if (i == 7)
                    {
                        // Table 7 is handled first, so this new array replaces any slots left from
                        // an earlier open; if table 7 was skipped, the array is created at 208
                        // instead.
                        Globals.ExternalGenTable = ds.Tables[i].Copy();
                        Globals.ExternalAnaTables = new DataTable[9];
                    }
                    else if (i == 17)
                    {
                        Globals.ExternalVatCodesVTable = ds.Tables[i].Copy();
                        // Both VAT copies are renamed "ZZ"; each is a copy, so it no longer
                        // belongs to the result DataSet.
                        Globals.ExternalVatCodesVTable.TableName = "ZZ";
                    }
                    else if (i == 18)
                    {
                        Globals.ExternalVatCodesATable = ds.Tables[i].Copy();
                        Globals.ExternalVatCodesATable.TableName = "ZZ";
                    }
                    else
                    {
                        if (Globals.ExternalAnaTables == null)
                        {
                            Globals.ExternalAnaTables = new DataTable[9];
                        }
                        Globals.ExternalAnaTables[i - 8] = ds.Tables[i].Copy();
                    }
                }
            }

            Globals.RunningPartValue = RunningPartEnum.Mercator;

            Globals.NomUtilValue = ds.Tables[0].Rows[0]["MCODEAXE"].ToString();
            try
            {
                // A MERCAPPL value that does not parse is ignored, and ApplicationKind keeps
                // whatever value it already had.
                Globals.ApplicationKind = (MercatorAppl)Enum.Parse(typeof(MercatorAppl), ds.Tables[0].Rows[0]["MERCAPPL"].ToString());
            }
            catch { }

            // The VERSION column is tested further down for the "FIDU" and "PROD" substrings.
            Globals.OptionsValue = ds.Tables[0].Rows[0]["VERSION"].ToString();

            if (multiVersionString != "")
            {
                // In multi-version mode, when ApplyFiduVersionToVersion changes the version,
                // MULTI_COD is updated and the global takes the new value once SqlExec returns.
                string versionFolder = _Divers.ApplyFiduVersionToVersion(Globals.OptionsValue);
                if (versionFolder != Globals.OptionsValue)
                {
                    SqlCommand cmd = new SqlCommand("UPDATE MULTI_COD SET VERSION=@VERS");
                    try
                    {
                        cmd.Parameters.AddWithValue("@VERS", versionFolder).SqlDbType = SqlDbType.Char;
                        bool r = MercatorApi.Api.SqlExec(this.SqlConnection, cmd);
                        Globals.OptionsValue = versionFolder;
                    }

                    finally
                    {
                        if (cmd != null)
                        {
                            cmd.Dispose();
                        }
                    }
                }
            }

            Globals.DateStatistiquesStart = ds.Tables[0].Rows[0]["DATE_STATS"].ToString();
            Globals.MercatorInstallPath = ds.Tables[0].Rows[0]["REFERENCE"].ToString();
            Globals.ComputerName = ds.Tables[0].Rows[0]["COMUTERNAME"].ToString();
            Globals.NomSiteValue = ds.Tables[0].Rows[0]["GRUPAGE_DOSSIERS"].ToString();
            Globals.DepotDefault = ds.Tables[0].Rows[0]["COMUTERNAME"].ToString();
            Globals.PathOnCValue = pathOnC;

            // Without a dossier id there is no principal path. Otherwise rep_dossiers under the
            // data folder is used and created if missing, and a failure to create it is ignored.
            if (String.IsNullOrEmpty(idDossier))
            {
                Globals.PathPrincipalValue = "";
            }
            else
            {
                Globals.PathPrincipalValue = Globals.RepDataValue + "\\rep_dossiers\\";
                if (!Directory.Exists(Globals.PathPrincipalValue))
                {
                    try
                    {
                        Directory.CreateDirectory(Globals.PathPrincipalValue);
                    }
                    catch { }
                }
            }

            // The pooled suffix is added only for Trade_Session_Manager.
            Globals.OptionsExtra = Globals.OptionsValue + (Globals.ApplicationKind == MercatorAppl.Trade_Session_Manager ? StringTable.StringPool.GetString(741002) : "");
            // VersionNumber is computed from this text as the first dot segment times 100, plus
            // the second segment padded right to two digits. For example, "12.5.3" gives 1200 + 50
            // = 1250, and "12.15" gives 1215.
            Globals.LegacyVersionValue = ds.Tables[0].Rows[0]["COMMENTAIRE"].ToString();

            // passe la version en valeur numerique pour calcul
            Globals.VersionNumber = MercatorApi.Api.ValSafeInt(MercatorApi.Api.StrExtract("." + Globals.LegacyVersionValue, ".", ".")) * 100 + MercatorApi.Api.ValSafeInt(MercatorApi.Api.StrExtract(Globals.LegacyVersionValue + ".", ".", ".").PadRight(2, '0'));

            // The Cpta engine dictionary is created only in FIDU mode outside Azure, and only when
            // the compta part is available.
            Globals.FlagSixtyOne = Globals.OptionsValue.Contains("FIDU") && !Globals.IsSqlAzureFlag;
            if (Globals.FlagSixtyOne)
            {
                if (Globals.MercatorComptaAvailable)
                {
                    Globals.ExternalCptaEngines = new Dictionary<string, Cpta>();
                }
            }

            Globals.SmtpHost = ds.Tables[0].Rows[0]["smtp_host"].ToString();
            Globals.SmtpPort = Convert.ToInt32(ds.Tables[0].Rows[0]["smtp_port"]);
            Globals.SmtpFromMail = ds.Tables[0].Rows[0]["smtp_from_mail"].ToString();
            Globals.SmtpFromName = ds.Tables[0].Rows[0]["smtp_from_name"].ToString();

            // The hash passed to InitController includes today's date as yyyyMMdd in the invariant
            // format, so its value changes each day.
            MercatorController.General.InitController(Globals.RepDataValue, this.Language, Globals.VersionNumber, Globals.OptionsValue, Globals.NomSiteValue,
                Api.Xsha1(Globals.OptionsValue + StringTable.StringPool.GetString(752176) + Globals.RepDataValue + StringTable.StringPool.GetString(2532) + DateTime.Today.ToString("yyyyMMdd", System.Globalization.DateTimeFormatInfo.InvariantInfo)), Globals.TunnelInstance, this, true);

            // The API paths are set before LoadSecureParts so that it can use them.
            MercatorApi.Api.PathOnC = Globals.PathOnCValue;
            MercatorApi.Api.RepData = Globals.RepDataValue;
            LoadSecureParts();

            // For PROD versions, every MULTI_COD row is set back to active.
            if (Globals.OptionsValue.Contains("PROD"))
            {
                // remet actif
                using (SqlCommand cmd = new SqlCommand("UPDATE MULTI_COD SET ACTIF='1'"))
                {
                    Api.IsWeb = true;
                    Api.SqlExec(this.SqlConnection, cmd);
                    Api.IsWeb = brestoreisweb;
                }
            }

            backgroundWorker_start_majuro.ReportProgress(2, _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(752378), StringTable.StringPool.GetString(752425), StringTable.StringPool.GetString(752476)));
            // Settings are loaded between progress steps 2 and 3, and signatures are built after
            // step 3.
            LoadGlobalSettings(true, this.SqlConnection);

            backgroundWorker_start_majuro.ReportProgress(3, _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(752529), StringTable.StringPool.GetString(752586), StringTable.StringPool.GetString(752633)));

            BuildSignatures();

            // When no general table came back, the compta part is unavailable and this parameter
            // is non-empty, an empty table with db_name and zfirst_call columns is created so that
            // later code finds a non-null table.
            if (Globals.ExternalGenTable == null)
            {
                if (!Globals.MercatorComptaAvailable)
                {
                    if (Globals.ParamsMap.ContainsKey(StringTable.StringPool.GetString(731795)))
                    {
                        if (Globals.ParamsMap[StringTable.StringPool.GetString(731795)] != "")
                        {
                            Globals.ExternalGenTable = new DataTable();
                            Globals.ExternalGenTable.Columns.Add("db_name", typeof(string));
                            DataColumn dcDbFisrtCall = Globals.ExternalGenTable.Columns.Add("zfirst_call", typeof(string));
                        }
                    }
                }
            }

            _Divers.PostMercatorMessage("MAJURO_LAUNCH_GUID");
            backgroundWorker_start_majuro.ReportProgress(4, _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(752707), StringTable.StringPool.GetString(752748), StringTable.StringPool.GetString(752787)).Replace("INFO_VER_MAJURO", StringTable.StringPool.GetString(752839)));

            // The worker is stored before either branch below can call OnWorkerCompleted.
            this.backgroundWorker = backgroundWorker_start_majuro;

            // Without -wait and without notdel.dat, OnLoadDataWork runs on a new BackgroundWorker
            // that receives the connection, and this method can return before it finishes. In
            // every other case, OnWorkerCompleted is called directly with nulls.
            if (!MercatorApi.Api.StringArrayContains(Globals.StarterMainForm.Args, "-wait", true))
            {
                if (!File.Exists(Globals.MainDir + "notdel.dat"))
                {
                    BackgroundWorker task = new BackgroundWorker();
                    task.DoWork += OnLoadDataWork;
                    task.RunWorkerCompleted += OnWorkerCompleted;
                    task.RunWorkerAsync(this.SqlConnection);
                }
                else
                {
                    OnWorkerCompleted(null, null);
                }
            }
            else
            {
                OnWorkerCompleted(null, null);
            }

            Dialogs.StopBufferMessages = true;
            backgroundWorker_start_majuro.ReportProgress(90);

            // The multi-dossier id is stored even when it is null or empty.
            Globals.MultiDossiersIdValue = idDossier;
            if (!String.IsNullOrEmpty(idDossierBase))
            {
                if (!String.IsNullOrEmpty(idDossier))
                {
                    Globals.IdFiduBaseValue = idDossierBase;

                    // The query switches to MERKUR_ADMIN and returns three results: the base name,
                    // the base's active flag, and this dossier's MULTI_COD rows ordered by
                    // CODEAXE.
                    const string request = @"
USE MERKUR_ADMIN                
SELECT TOP 1 BASES.NOMBASE FROM DOSSIERS INNER JOIN BASES ON DOSSIERS.GRP_BASES=BASES.GRP_BASES WHERE DOSSIERS.ID=@DOSSIERBASE                
SELECT top 1 actif FROM DOSSIERS INNER JOIN BASES ON DOSSIERS.GRP_BASES=BASES.GRP_BASES WHERE DOSSIERS.ID=@DOSSIERBASE                
SELECT CODEAXE, ID FROM MULTI_COD WHERE ID=@DOSSIER ORDER BY CODEAXE                
";
                    // This query runs through the main directory, not through the session's
                    // SqlConnection.
                    DataSet DsDossierResultat = MercatorApi.Api.Zselect(Globals.MainDirectory, request,
                        new MercatorSqlParam("@DOSSIERBASE", idDossierBase, SqlDbType.Char),
                        new MercatorSqlParam("@DOSSIER", idDossier, SqlDbType.Char));

                    if (DsDossierResultat != null)
                    {
                        // The multi-dossier globals are set only when both the active-flag result
                        // and the dossier rows are non-empty. The identifier is CODEAXE followed
                        // by ID from the first row, for example "A" and "7" give "A7".
                        if (DsDossierResultat.Tables[1].Rows.Count > 0)
                        {
                            if (DsDossierResultat.Tables[2].Rows.Count > 0)
                            {
                                MercatorApi.Api.TrimEndDataTable(DsDossierResultat.Tables[2]);
                                Globals.MultiDossiersTable = DsDossierResultat.Tables[2];
                                Globals.DataFiduBasePath = DsDossierResultat.Tables[0].Rows[0]["NOMBASE"].ToString().TrimEnd();
                                Globals.MultiDossiersIdentValue = DsDossierResultat.Tables[2].Rows[0]["CODEAXE"].ToString() + DsDossierResultat.Tables[2].Rows[0]["ID"].ToString();
                            }
                        }
                    }
                }
            }
            return true;
        }
    }
}
