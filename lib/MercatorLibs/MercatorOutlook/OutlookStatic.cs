using System;
using MercatorApi;

namespace MercatorOutlook
{
    /// <summary>A mail to prepare: subject, recipient and text.</summary>
    public class SendMailDescriptor
    {
        public string Subject { get; set; }
        public string DestName { get; set; }
        public string DestMail { get; set; }
        public string Content { get; set; }

        public SendMailDescriptor(string subject, string destName, string destMail, string content)
        {
            Subject = subject;
            DestName = destName;
            DestMail = destMail;
            Content = content;
        }
    }

    public static class OutlookStatic
    {
        public static void SendMail(SendMailDescriptor mail)
        {
            SendMail(mail.Subject, mail.DestName, mail.DestMail, "", "", "", "", mail.Content, null, "");
        }

        /// <summary>
        /// Opens a new Outlook mail filled with the given recipients, text and attached files, for the
        /// user to check and send. 'id' is kept in the mail's BillingInformation.
        /// </summary>
        public static void SendMail(string subject, string destName, string destMail, string ccName, string ccMail, string bccMail, string bccName,
            string content, string[] attachments, string id)
        {
            using (OutlookApplication app = new OutlookApplication(ApiLangues.F))
            {
                dynamic mail = app.Com.CreateItem(0);
                try
                {
                    mail.Subject = subject ?? "";
                    mail.Body = content ?? "";
                    Recipient(mail, destName, destMail, 1);
                    Recipient(mail, ccName, ccMail, 2);
                    Recipient(mail, bccName, bccMail, 3);
                    foreach (string file in attachments ?? new string[0])
                        if (!string.IsNullOrEmpty(file)) mail.Attachments.Add(file);
                    if (!string.IsNullOrEmpty(id)) mail.BillingInformation = id;
                    mail.Display();
                }
                finally
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(mail);
                }
            }
        }

        /// <summary>Adds the addresses (';' separated) as To (1), CC (2) or BCC (3).</summary>
        static void Recipient(dynamic mail, string name, string addresses, int type)
        {
            if (string.IsNullOrWhiteSpace(addresses)) return;
            foreach (string a in addresses.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                dynamic r = mail.Recipients.Add(string.IsNullOrWhiteSpace(name) ? a.Trim() : name + " <" + a.Trim() + ">");
                r.Type = type;
            }
            mail.Recipients.ResolveAll();
        }
    }
}
