using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Security;
using System.Text;
using System.Xml.Linq;

namespace MercatorTunnel.eu.europa.ec
{
    /// <summary>Client of the European Commission's VIES service that checks a VAT number.</summary>
    public class checkVatService
    {
        public string Url { get; set; } = "https://ec.europa.eu/taxation_customs/vies/services/checkVatService";

        /// <summary>
        /// Asks VIES whether the number is valid; the service gives back the normalised country
        /// code and number, the holder's name and address. Returns the date of the request.
        /// </summary>
        public DateTime checkVat(ref string countryCode, ref string vatNumber, out bool valid, out string name, out string address)
        {
            const string ns = "urn:ec.europa.eu:taxud:vies:services:checkVat:types";
            string body = "<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\" xmlns:urn=\"" + ns + "\"><soapenv:Body><urn:checkVat>"
                + "<urn:countryCode>" + SecurityElement.Escape(countryCode) + "</urn:countryCode><urn:vatNumber>" + SecurityElement.Escape(vatNumber)
                + "</urn:vatNumber></urn:checkVat></soapenv:Body></soapenv:Envelope>";
            var request = (HttpWebRequest)WebRequest.Create(Url);
            request.Method = "POST";
            request.ContentType = "text/xml; charset=utf-8";
            request.Headers.Add("SOAPAction", "\"\"");
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            using (Stream s = request.GetRequestStream()) s.Write(bytes, 0, bytes.Length);
            XDocument reply;
            try
            {
                using (var response = request.GetResponse())
                using (Stream s = response.GetResponseStream()) reply = XDocument.Load(s);
            }
            catch (WebException e) when (e.Response != null)
            {
                // A SOAP fault (e.g. MS_UNAVAILABLE) comes with an error status.
                using (Stream s = e.Response.GetResponseStream()) reply = XDocument.Load(s);
                string fault = reply.Descendants().FirstOrDefault(x => x.Name.LocalName == "faultstring")?.Value;
                throw new ApplicationException(fault ?? e.Message, e);
            }
            XNamespace t = ns;
            XElement r = reply.Descendants(t + "checkVatResponse").Single();
            countryCode = (string)r.Element(t + "countryCode") ?? countryCode;
            vatNumber = (string)r.Element(t + "vatNumber") ?? vatNumber;
            valid = (bool?)r.Element(t + "valid") ?? false;
            name = Clean((string)r.Element(t + "name"));
            address = Clean((string)r.Element(t + "address"));
            DateTime date;
            string requestDate = (string)r.Element(t + "requestDate") ?? "";
            return DateTime.TryParse(requestDate.Length > 10 ? requestDate.Substring(0, 10) : requestDate, CultureInfo.InvariantCulture, DateTimeStyles.None, out date)
                ? date : DateTime.Today;
        }

        // The service answers "---" for a name or address it may not disclose.
        static string Clean(string s)
        {
            return s == null || s.Trim() == "---" ? "" : s.Trim();
        }
    }
}
