using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Xunit;

namespace MercatorTasks.Tests
{
    /// <summary>
    /// Runs MercatorTasks.exe as its own process, as a scheduler would, with an ini file the test
    /// writes. No SQL Server runs here: the run ends at the database with the error the code logs.
    /// </summary>
    public class MercatorTasksTests
    {
        static readonly string Exe = Path.Combine(AppContext.BaseDirectory, "MercatorTasks.exe");
        static readonly string Home = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "mercatortasks-home")).FullName;

        static string Run(string args, string input = "")
        {
            var psi = new ProcessStartInfo("mono", "\"" + Exe + "\" " + args)
            {
                UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true
            };
            psi.EnvironmentVariables["HOME"] = Home;
            using (Process p = Process.Start(psi))
            {
                p.StandardInput.Write(input);
                p.StandardInput.Close();
                Task<string> err = p.StandardError.ReadToEndAsync();
                string output = p.StandardOutput.ReadToEnd();
                Assert.True(p.WaitForExit(120000));
                return output + err.Result;
            }
        }

        static string WriteIni(string settings)
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".ini");
            File.WriteAllText(path, "[MercatorTasks]\r\nSqlServer=127.0.0.1,1\r\nDataBase=MERCATOR\r\nComplSqlPwdDb=User ID=sa;Password=x;Connect Timeout=3\r\n" + settings);
            return path;
        }

        static string TodaysLog() => File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "LogFiles", DateTime.Now.ToString("yyyyMMdd") + ".log"));

        [Fact]
        public void IniRunEndsAtTheDatabaseAndLogsTheError()
        {
            string ini = WriteIni("SendLog=0\r\n");
            string output = Run("\"" + ini + "\"");
            Assert.Contains("Select CERT_THUMB : ", output);
            Assert.Contains("Ini file = " + ini, TodaysLog());
            Assert.Contains("Select CERT_THUMB : ", TodaysLog());
        }

        [Fact]
        public void MissingSqlSettingsAreReported()
        {
            string ini = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".ini");
            File.WriteAllText(ini, "[MercatorTasks]\r\nSqlServer=127.0.0.1\r\n");
            Assert.Contains("SQL parameters not defined in the ini file", Run("\"" + ini + "\""));
        }

        [Fact]
        public void LogIsMailedThroughTheIniSmtpServer()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Task<string> received = Task.Run(() => ReceiveOneMail(listener));
            string ini = WriteIni("SendLog=1\r\nSmtpHost=127.0.0.1\r\nStmpPort=" + ((IPEndPoint)listener.LocalEndpoint).Port +
                "\r\nSmtpSenderMail=tasks@example.com\r\nSmtpRecipients=admin@example.com\r\n");
            string output = Run("\"" + ini + "\"");
            Assert.True(received.Wait(60000), output);
            string mail = received.Result;
            Assert.Contains("Subject: MercatorTasks Log", mail);
            string body = Encoding.UTF8.GetString(Convert.FromBase64String(mail.Substring(mail.IndexOf("\n\n") + 2).Replace("\n", "")));
            Assert.Contains("Select CERT_THUMB : ", body);
            Assert.Contains("Log mail OK !", output);
            listener.Stop();
        }

        [Fact]
        public void GraphLogMailWithoutItsSecretsIsLoggedAsAnError()
        {
            string output = Run("\"" + WriteIni("SendLog=1\r\nSmtpOffice365Graph=1\r\n") + "\"");
            Assert.Contains("Log mail : SendMailOffice365GraphParameters SQL error", output);
        }

        [Fact]
        public void SendLogOutsideItsValuesMailsNothing()
        {
            // 5 matches none of Never, Always, ErrorsOnly: the run logs its error but mails nothing.
            string output = Run("\"" + WriteIni("SendLog=5\r\nSmtpHost=127.0.0.1\r\nStmpPort=1\r\n") + "\"");
            Assert.Contains("Select CERT_THUMB : ", output);
            Assert.DoesNotContain("Log mail", output);
        }

        [Fact]
        public void LoadPfxPutsTheCertificateInTheUserStore()
        {
            string pfx = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".pfx");
            string key = pfx + ".pem";
            Process.Start("openssl", "req -x509 -newkey rsa:2048 -nodes -days 1 -subj /CN=MercatorTasksTest -keyout \"" + key + "\" -out \"" + key + "\"").WaitForExit();
            Process.Start("openssl", "pkcs12 -export -in \"" + key + "\" -out \"" + pfx + "\" -passout pass:secret -keypbe PBE-SHA1-3DES -certpbe PBE-SHA1-3DES -macalg sha1").WaitForExit();
            Assert.Contains("Certificate correctly loaded in store!", Run("-loadpfx=\"" + pfx + "\"", "secret\n"));
            Assert.Contains("file not found!", Run("-loadpfx=\"" + pfx + ".missing\""));
        }

        /// <summary>A minimal SMTP listener: accepts one message and returns its data.</summary>
        static string ReceiveOneMail(TcpListener listener)
        {
            using (TcpClient client = listener.AcceptTcpClient())
            using (NetworkStream stream = client.GetStream())
            using (var reader = new StreamReader(stream, Encoding.ASCII))
            using (var writer = new StreamWriter(stream, Encoding.ASCII) { NewLine = "\r\n", AutoFlush = true })
            {
                var data = new StringBuilder();
                writer.WriteLine("220 localhost");
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    if (line.StartsWith("DATA", StringComparison.OrdinalIgnoreCase))
                    {
                        writer.WriteLine("354 go ahead");
                        while ((line = reader.ReadLine()) != null && line != ".")
                            data.AppendLine(line);
                        writer.WriteLine("250 queued");
                    }
                    else if (line.StartsWith("QUIT", StringComparison.OrdinalIgnoreCase))
                    {
                        writer.WriteLine("221 bye");
                        break;
                    }
                    else
                        writer.WriteLine("250 ok");
                }
                return data.ToString();
            }
        }
    }
}
