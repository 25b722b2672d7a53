/*
 * Console host that either imports a PFX certificate into the current user's store or runs a batch
 * of configured tasks. In task mode it reads an ini file and sets up the SQL connection. It then
 * loads the data-encryption certificate named in the database and encrypts plain passwords in the
 * ini in place. Next it logs in through RennoRio.Main and invokes the methods listed as Task1,
 * Task2, ... on a customizer object built from an assembly stored in the database. Every message
 * goes through Log, which writes to the console, a daily file and an in-memory buffer; that buffer
 * may be mailed at the end according to SendLog, using SmtpFactory.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;
using IneoSmtp;
using MercatorApi;
using MercatorController;
using MercatorCryptorEngine;
using MercatorExtensions;
using MercatorIni;
using MercatorTunnel;
using RennoRio;
using RennoRio.Delegates;
using RennoRio.Interfaces;

namespace MercatorTasks
{
    /// <summary>
    /// Values match the integer SendLog ini setting: 0 never mails the run log, 1 always mails it,
    /// 2 mails it only when Log was called with isError true.
    /// </summary>
    internal enum SendLogEnum { Never, Always, ErrorsOnly }

    internal class Program
    {
        /// <summary>
        /// Section name used for every ini read and write in this class.
        /// </summary>
        private const string App = "MercatorTasks";

        /// <summary>
        /// Set in Main before the first Log call in task mode; Log combines it with the file name,
        /// so it cannot log before this is assigned.
        /// </summary>
        static string LogDirectory;
        static IniFile ini;
        static Main main;
        /// <summary>
        /// Label of the phase in progress, prefixed to messages by the outer catch and by task
        /// invocation errors.
        /// </summary>
        static string step;
        /// <summary>
        /// Whole run log, kept so it can be mailed at the end; the error flag below is handed to
        /// MercatorTasksToMain through a lambda so it always reads the live value.
        /// </summary>
        static StringBuilder currentLog = new StringBuilder();
        static bool currentLogContainsErrors = false;

        /// <summary>
        /// A single -loadpfx= argument imports a certificate and exits; otherwise args[0] must be
        /// an existing ini file. Configuration errors found before the try block return or throw
        /// without mailing; later failures are caught, logged, and followed by the mail step in
        /// finally.
        /// </summary>
        static async Task Main(string[] args)
        {
            // Load PFX mode

            if (args != null && args.Length == 1 && args[0].StartsWith("-loadpfx="))
            {
                Console.WriteLine("Load certificate mode");
                // "-loadpfx=" is nine characters long, so for "-loadpfx=C:\certs\a.pfx" the path
                // becomes "C:\certs\a.pfx".
                string f = args[0].Substring(9);
                if (string.IsNullOrWhiteSpace(f))
                    Console.WriteLine("pfx file full path should be provided!");
                else if (!File.Exists(f))
                    Console.WriteLine(f + " file not found!");
                else
                {
                    Console.WriteLine("Enter pfx password?");
                    string password = Console.ReadLine();
                    // A blank password skips the import; only the closing message is printed.
                    if (!string.IsNullOrWhiteSpace(password))
                        using (X509StoreCustom store = new X509StoreCustom(StoreLocation.CurrentUser))
                        {
                            if (store.LoadCertificate(f, password, out string err))
                                Console.WriteLine("Certificate correctly loaded in store!");
                            else
                                Console.WriteLine(err);
                        }
                }

                Console.WriteLine("Closing MercatorConsole console.");
                return;
            }


            // Log files go under the application folder, not the current working directory.
            LogDirectory = Path.Combine(AppContext.BaseDirectory, "LogFiles");
            if (!Directory.Exists(LogDirectory)) Directory.CreateDirectory(LogDirectory);

            Console.WriteLine("*** MercatorConsole started ***");

            if (args.Length == 0)
                throw new ApplicationException("No ini passed as parameter!");
            if (!File.Exists(args[0]))
                throw new FileNotFoundException(args[0]);

            ini = new IniFile(args[0]);

            Log("Ini file = " + args[0]);

            if (ini.IniReadValue(App, "SqlServer").Trim() == "" || ini.IniReadValue(App, "DataBase").Trim() == "")
            {
                Log("SQL parameters not defined in the ini file", true);
                return;
            }

            string cert_thumb = ini.IniReadValue(App, "CertThumbPrint").Trim();
            // An empty thumbprint is passed on as null to the connection settings.
            if (cert_thumb == "")
                cert_thumb = null;
            MercatorController.Globals.MercatorSqlConnectionIni = new MercatorSqlConnectionIni(ini.IniReadValue(App, "SqlServer").Trim(), ini.IniReadValue(App, "DataBase").Trim(), ini.IniReadValue(App, "ComplSqlPwdDb").Trim(), cert_thumb);
            SendLogEnum sendLogEnum;
            try
            {
                sendLogEnum = (SendLogEnum)ini.IniReadValue(App, "SendLog").Trim().ValSafeInt();
            }
            catch
            {
                throw new ApplicationException("SendLog is incorrect in the ini file! Expected values are 0,1,2.");
            }


            try
            {

                // Cryptor

                RetZselectDirectAsync retSelectCert = await Api.ZselectDirectAsync(MercatorController.Globals.MercatorSqlConnectionIni, "select valeur from OPTIONS where (type='CERT_THUMB') and (valeur<>'')");
                // An SQL error and a missing CERT_THUMB row (null Result) both stop the run before
                // login.
                if (retSelectCert.Error != null)
                {
                    Log("Select CERT_THUMB : " + retSelectCert.Error, true);
                    return;
                }
                if (retSelectCert.Result == null)
                {
                    Log("A certificate for data encryption must be installed!", true);
                    return;
                }

                // Success is judged by MercatorCertificateThumbprint being set afterwards, not by
                // a return value.
                string thumb = retSelectCert.Result.ToString().TrimEnd();
                CryptorEngine.LoadMercatorCertificate(thumb);
                if (CryptorEngine.MercatorCertificateThumbprint == null)
                {
                    Log($"Certificate with thumbprint \"{thumb}\" NOT loaded! (UseLocalMachineStore = {CryptorEngine.UseLocalMachineStore}){(!string.IsNullOrWhiteSpace(CryptorEngine.MercatorCertificateError) ? Environment.NewLine + CryptorEngine.MercatorCertificateError : "")}", true);
                    return;
                }

                string login = ini.IniReadValue(App, "UserLogin").Trim();
                if (login == "")
                {
                    Log("UserLogin is empty in the ini file", true);
                    return;
                }
                string password;
                try
                {
                    // This runs after the certificate load above; a value found unencrypted is
                    // encrypted and written back to the ini, so later runs read an encrypted
                    // entry, while this run uses the value as read.
                    password = ini.IniReadValue(App, "Password", out bool isEncrypted).Trim();
                    if (password == "")
                    {
                        Log("Password is empty in the ini file!", true);
                        return;
                    }
                    if (!isEncrypted)
                        ini.IniWriteValue(App, "Password", CryptorEngine.MercatorEncryptRsaAes(password, null));
                }
                catch (Exception errEncrypt)
                {
                    Log("Reading/encrypting password : " + errEncrypt.ToString(), true);
                    return;
                }

                // Same write-back for SmtpPassword, but an empty value is allowed and left as is.
                string strPwdSmtp = ini.IniReadValue(App, "SmtpPassword", out bool isEncryptedSmpt).Trim();
                if (strPwdSmtp != string.Empty && !isEncryptedSmpt)
                    ini.IniWriteValue(App, "SmtpPassword", CryptorEngine.MercatorEncryptRsaAes(strPwdSmtp, null));


                Console.WriteLine("Instanciating RennoRio.Main...");
                step = "Instanciating RennoRio.Main";
                (Main main, string err) x = await RennoRio.Main.InstanciateAsync(MercatorController.Globals.MercatorSqlConnectionIni, login, password, false, (s) => Log(s), true);
                // On failure, pending messages from Api.StopMessagesNotShown are appended to the
                // error and cleared.
                if (x.err != null)
                {
                    Log("RennoRio.Main.InstanciateAsync : " + x.err + System.Environment.NewLine + string.Join(Environment.NewLine, Api.StopMessagesNotShown.ReadAndClear()), true);
                    return;
                }
                main = x.main;

                // Thrown inside the try, so it is logged with the step label "Instanciating
                // RennoRio.Main".
                if (RennoRio.Globals.MercatorVersion2 < RennoRio.Globals.MercatorVersion_012_000) throw new ApplicationException("Mercator minimum version required = 12.0!");

                step = "Setting MercatorTasksToMain";
                // The finally block relies on this object for OnBeforeSendMail and
                // RunAllTasksAsync for OnAllTasksFinished; if login failed it stays unset and both
                // calls are skipped.
                RennoRio.Globals.MercatorTasksToMain = new RennoRio.Main.MercatorTasksToMain(ini, SmtpFactory, Log, currentLog, () => currentLogContainsErrors); //needed to use OnBeforeSendMail 

                if (ini.IniReadValue(App, "InitReporting").Trim() == "1")
                {
                    Console.WriteLine("Init MercatorReporting");
                    step = "Init MercatorReporting";
                    // Runs only when InitReporting is "1"; a false result is logged as an error
                    // but the tasks still run.
                    if (main.InitReporting(new MercatorReporting.Main()))
                        Log("InitReporting : OK");
                    else
                        Log("InitReporting : error", true);
                }


                await RunAllTasksAsync();

            }
            catch (Exception err)
            {
                // step holds the last phase reached, so a failure during the task loop is reported
                // under the name of the task being run.
                if (!string.IsNullOrEmpty(step))
                    Log(step + " : " + err.Message, true);
                else
                    Log(err.Message, true);
            }
            finally
            {
                // Disposed before mailing, whatever the outcome of the run.
                main?.Dispose();
                main = null;

                // The body is taken from currentLog at this point, so messages logged while
                // mailing reach the console and file but not the mail.
                if (sendLogEnum == SendLogEnum.Always || (sendLogEnum == SendLogEnum.ErrorsOnly && currentLogContainsErrors))
                {
                    //In the log file : each log line is already prepended with the current time (see Log() method).
                    try
                    {
                        Smtp smtpLog = SmtpFactory();
                        smtpLog.Subject = "MercatorTasks Log";
                        smtpLog.Message = currentLog.ToString();
                        // Lets the customizer adjust the message before it is sent.
                        RennoRio.Globals.MercatorTasksToMain?.OnBeforeSendMail(smtpLog);

                        if (!smtpLog.SendMail())
                            Log("Log mail : " + smtpLog.Error, true);
                        else
                            Log("Log mail OK !");
                    }
                    catch (Exception errMail)
                    {
                        Log("Log mail : " + errMail.Message, true);
                    }
                }
            }
        }

        /// <summary>
        /// The console gets the bare text; the daily file and currentLog get it with a timestamp.
        /// For example, a call at 14:03:05.123 appends "14:03:05.123 \t" plus the text to
        /// LogFiles\yyyyMMdd.log for that day. Any isError call sets the flag for the rest of the
        /// run; it is never reset.
        /// </summary>
        internal static void Log(string s, bool isError = false)
        {
            if (isError)
                currentLogContainsErrors = true;

            Console.WriteLine(s);
            string file = Path.Combine(LogDirectory, DateTime.Now.ToString("yyyyMMdd", DateTimeFormatInfo.InvariantInfo) + ".log");
            s = DateTime.Now.ToString("HH:mm:ss.fff", DateTimeFormatInfo.InvariantInfo) + " \t" + s;
            File.AppendAllText(file, s + "\r\n");

            currentLog.AppendLine(s);

        }


        /// <summary>
        /// Builds a new Smtp from the ini on each call, with recipients and CC split on ";". With
        /// SmtpOffice365Graph = "1" the host settings are not read and Graph parameters come from
        /// the database; otherwise host, port, login, password and SSL come from the ini.
        /// </summary>
        internal static Smtp SmtpFactory()
        {
            Smtp smtp = new Smtp()
            {
                MailSeparator = ";",
                SenderEmail = ini.IniReadValue(App, "SmtpSenderMail").Trim(),
                SenderName = ini.IniReadValue(App, "SmtpSenderName").Trim(),
                Recipient = ini.IniReadValue(App, "SmtpRecipients").Trim(),
                CC = ini.IniReadValue(App, "SmtpCc").Trim()
            };

            if (ini.IniReadValue(App, "SmtpOffice365Graph").Trim() == "1")
                smtp.SendMailOffice365GraphParams = SendMailOffice365GraphParameters;
            else
            {
                smtp.MailServer = ini.IniReadValue(App, "SmtpHost").Trim();
                smtp.ServerPort = ini.IniReadValue(App, "StmpPort").Trim().ValSafeInt();
                smtp.Username = ini.IniReadValue(App, "SmtpLogin").Trim();
                // The encryption flag is discarded; the value is assigned as returned by the read.
                smtp.Password = ini.IniReadValue(App, "SmtpPassword", out _).Trim();
                smtp.EnableSsl = ini.IniReadValue(App, "SmtpSsl").Trim() == "1";
            }
            return smtp;
        }

        /// <summary>
        /// Runs a fresh query on each access; a null list means an SQL error, and each of the four
        /// ids must be present or an exception names the missing one. Extra rows matching 'Off365%'
        /// are ignored.
        /// </summary>
        private static Smtp.SendMailOffice365GraphParameters SendMailOffice365GraphParameters
        {
            get
            {
                List<SecretDescriptor> secrets = Api.Zselect<SecretDescriptor>(MercatorController.Globals.MercatorSqlConnectionIni, "select id,secret from free_table_secrets where id like 'Off365%'");
                if (secrets == null)
                    throw new ApplicationException("SendMailOffice365GraphParameters SQL error : " + Api.LastError);

                foreach (string key in new string[] { "Off365ClId", "Off365ClSe", "Off365Tena", "Off365UId" })
                    if (!secrets.Any(p => p.Id == key))
                        throw new ApplicationException("SendMailOffice365GraphParameters key \"" + key + "\" is missing !");

                return new Smtp.SendMailOffice365GraphParameters(secrets.First((SecretDescriptor p) => p.Id == "Off365ClId").Secret,
                    secrets.First((SecretDescriptor p) => p.Id == "Off365ClSe").Secret,
                    secrets.First((SecretDescriptor p) => p.Id == "Off365Tena").Secret,
                    secrets.First((SecretDescriptor p) => p.Id == "Off365UId").Secret);
            }

        }

        static object customizerMain;
        /// <summary>
        /// Built once and cached in customizerMain; later accesses reuse the same instance. The
        /// 'CMZER=Main' row prefers assembly_coreonly when it is not null, only the first row is
        /// used, and the type name is "Main.Customizer_" followed by that row's guid.
        /// </summary>
        internal static object CustomizerMain
        {
            get
            {
                if (customizerMain != null)
                    return customizerMain;

                var l = Api.Zselect<(String guid, byte[] assembly)>(MercatorController.Globals.MercatorSqlConnectionIni, "select guid,case when assembly_coreonly is not null then assembly_coreonly else assembly end as assembly from ASSEMBLIES (NOLOCK) where id='CMZER=Main'");
                if (l == null)
                    throw new ApplicationException("Select customizer Main : " + Api.LastError);
                if (l.Count == 0)
                    throw new ApplicationException("Select customizer Main : not found!");

                Type type = Api.AssemblySmartLoad(l[0].assembly).GetType("Main.Customizer_" + l[0].guid);
                if (type == null)
                    throw new ApplicationException("Type Main.Customizer not found in assembly!");

                customizerMain = Activator.CreateInstance(type);
                if (customizerMain == null)
                    throw new ApplicationException("CreateInstance returned a null object for customizer Main!");
                return customizerMain;
            }
        }

        /// <summary>
        /// Reads Task1, Task2, ... from the ini and runs each named parameterless public method on
        /// the customizer in order, stopping at the first empty key; with Task1 and Task3 set but
        /// Task2 empty, Task3 never runs.
        /// </summary>
        static async Task RunAllTasksAsync()
        {
            int iTask = 1;
            string method = ini.IniReadValue(App, "Task" + iTask).Trim();

            while (method != "")
            {
                step = method;
                Log("Starting task " + method + "...");

                // A missing method throws out of the loop and ends all remaining tasks; the outer
                // catch logs it under this task's step label.
                System.Reflection.MethodInfo mi = CustomizerMain.GetType().GetMethod(method, Array.Empty<Type>());
                if (mi == null)
                    throw new ApplicationException("Method \"" + method + "\" not found in customizer Main!");

                try
                {
                    // Methods declared to return Task are awaited; any other return type is
                    // invoked synchronously and its result ignored.
                    if (mi.ReturnType == typeof(Task))
                        await (Task)mi.Invoke(CustomizerMain, Array.Empty<object>());
                    else
                        mi.Invoke(CustomizerMain, Array.Empty<object>());

                }
                catch (Exception err)
                {
                    // A failing task is logged and the loop moves on; Invoke wraps exceptions from
                    // a synchronous method in an outer one, so the inner exception is logged too.
                    Log(step + " Invoke : " + err.ToString() + (err.InnerException != null ? "\r\nInner exception : " + err.InnerException.ToString() : ""), true);
                }

                iTask++;
                method = ini.IniReadValue(App, "Task" + iTask).Trim();
            }

            // Reached only when the loop ends normally; a missing method skips this event.
            step = "Event AllTasksFinished";
            RennoRio.Globals.MercatorTasksToMain?.OnAllTasksFinished();
        }
    }

    /// <summary>
    /// Row shape for the id and secret columns read in SendMailOffice365GraphParameters.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    public class SecretDescriptor
    {
        public string Id { get; set; }
        public string Secret { get; set; }
    }

}
