using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Mail;
using System.Text;
using System.Web.Script.Serialization;

namespace IneoSmtp
{
    /// <summary>
    /// One mail to send. Recipient and CC may hold several addresses separated by MailSeparator.
    /// SendMail goes through the SMTP server MailServer:ServerPort, or, when SendMailOffice365GraphParams
    /// is set, through the Microsoft Graph sendMail call of that mailbox.
    /// </summary>
    public class Smtp
    {
        /// <summary>The application registration and mailbox used to send through Microsoft Graph.</summary>
        public class SendMailOffice365GraphParameters
        {
            public string ClientId { get; }
            public string ClientSecret { get; }
            public string TenantId { get; }
            public string UserId { get; }

            public SendMailOffice365GraphParameters(string clientId, string clientSecret, string tenantId, string userId)
            {
                ClientId = clientId;
                ClientSecret = clientSecret;
                TenantId = tenantId;
                UserId = userId;
            }
        }

        public string MailSeparator { get; set; } = ";";
        public string SenderEmail { get; set; }
        public string SenderName { get; set; }
        public string Recipient { get; set; }
        public string CC { get; set; }
        public string Subject { get; set; }
        public string Message { get; set; }
        public string MailServer { get; set; }
        public int ServerPort { get; set; } = 25;
        public string Username { get; set; }
        public string Password { get; set; }
        public bool EnableSsl { get; set; }
        public SendMailOffice365GraphParameters SendMailOffice365GraphParams { get; set; }
        /// <summary>Why the last SendMail failed.</summary>
        public string Error { get; private set; }

        /// <summary>True when every address of the list (separated by ';' or ',') is a valid e-mail address.</summary>
        public static bool CheckEmails(string emails)
        {
            string[] list = Split(emails, ";,");
            if (list.Length == 0) return false;
            foreach (string e in list)
                try
                {
                    if (new MailAddress(e).Address != e) return false;
                }
                catch (FormatException)
                {
                    return false;
                }
            return true;
        }

        public bool SendMail()
        {
            Error = null;
            try
            {
                if (SendMailOffice365GraphParams != null)
                    SendGraph();
                else
                    SendSmtp();
                return true;
            }
            catch (Exception err)
            {
                Error = err.InnerException != null ? err.Message + " : " + err.InnerException.Message : err.Message;
                return false;
            }
        }

        void SendSmtp()
        {
            if (string.IsNullOrWhiteSpace(MailServer))
                throw new InvalidOperationException("No SMTP server given");
            using (MailMessage mail = new MailMessage())
            using (SmtpClient client = new SmtpClient(MailServer, ServerPort > 0 ? ServerPort : 25))
            {
                mail.From = new MailAddress(SenderEmail, string.IsNullOrEmpty(SenderName) ? SenderEmail : SenderName);
                foreach (string a in Split(Recipient, MailSeparator)) mail.To.Add(a);
                foreach (string a in Split(CC, MailSeparator)) mail.CC.Add(a);
                mail.Subject = Subject ?? "";
                mail.Body = Message ?? "";
                mail.SubjectEncoding = mail.BodyEncoding = Encoding.UTF8;
                client.EnableSsl = EnableSsl;
                if (!string.IsNullOrEmpty(Username))
                    client.Credentials = new NetworkCredential(Username, Password);
                client.Send(mail);
            }
        }

        void SendGraph()
        {
            SendMailOffice365GraphParameters p = SendMailOffice365GraphParams;
            JavaScriptSerializer json = new JavaScriptSerializer();
            using (HttpClient http = new HttpClient())
            {
                HttpResponseMessage r = http.PostAsync("https://login.microsoftonline.com/" + Uri.EscapeDataString(p.TenantId) + "/oauth2/v2.0/token",
                    new FormUrlEncodedContent(new Dictionary<string, string>
                    {
                        { "client_id", p.ClientId }, { "client_secret", p.ClientSecret },
                        { "scope", "https://graph.microsoft.com/.default" }, { "grant_type", "client_credentials" }
                    })).Result;
                string body = r.Content.ReadAsStringAsync().Result;
                if (!r.IsSuccessStatusCode)
                    throw new InvalidOperationException("Graph token : " + (int)r.StatusCode + " " + body);
                string token = (string)json.Deserialize<Dictionary<string, object>>(body)["access_token"];

                Func<string, object[]> addresses = s => Split(s, MailSeparator).Select(a => (object)new { emailAddress = new { address = a } }).ToArray();
                string mail = json.Serialize(new
                {
                    message = new
                    {
                        subject = Subject ?? "",
                        body = new { contentType = "Text", content = Message ?? "" },
                        toRecipients = addresses(Recipient),
                        ccRecipients = addresses(CC)
                    },
                    saveToSentItems = true
                });
                HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Post, "https://graph.microsoft.com/v1.0/users/" + Uri.EscapeDataString(p.UserId) + "/sendMail")
                {
                    Content = new StringContent(mail, Encoding.UTF8, "application/json")
                };
                req.Headers.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", token);
                r = http.SendAsync(req).Result;
                if (!r.IsSuccessStatusCode)
                    throw new InvalidOperationException("Graph sendMail : " + (int)r.StatusCode + " " + r.Content.ReadAsStringAsync().Result);
            }
        }

        static string[] Split(string s, string separators)
        {
            return (s ?? "").Split((string.IsNullOrEmpty(separators) ? ";" : separators).ToCharArray(), StringSplitOptions.RemoveEmptyEntries)
                .Select(a => a.Trim()).Where(a => a != "").ToArray();
        }
    }
}
