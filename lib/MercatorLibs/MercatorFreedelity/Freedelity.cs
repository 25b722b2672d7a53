using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Web.Script.Serialization;

namespace MercatorFreedelity
{
    /// <summary>A customer of the loyalty service, as filled in from a customer record.</summary>
    public class retFreedelityCustomer
    {
        /// <summary>Not yet known by the loyalty service: it is sent to it once the record is saved.</summary>
        public bool IsNew;
        public bool HasEmail;
        public bool AllowEmail;
        public string Email;
        public bool HasPhone;
        public bool AllowPhone;
        public string Phone;
    }

    /// <summary>A voucher of the loyalty service.</summary>
    public class retFreedelityVoucher
    {
        public long Id;
        public bool Isvalid;
        /// <summary>The voucher's amount.</summary>
        public double Valeur;
    }

    /// <summary>
    /// The loyalty service's web API at ApiUrl, called with the shop's API key: customers are sent to
    /// it and vouchers read from it (JSON). On failure lastError tells why.
    /// </summary>
    public class Freedelity : IDisposable
    {
        public enum langue { french }

        readonly string apiKey, apiUrl, shopId;
        readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        readonly JavaScriptSerializer json = new JavaScriptSerializer();
        public string lastError = "";

        public Freedelity(string apiKey, string apiUrl, string shopId)
        {
            this.apiKey = apiKey ?? "";
            this.apiUrl = (apiUrl ?? "").TrimEnd('/');
            this.shopId = shopId;
        }

        /// <summary>Creates the customer on the service (in that language, with or without the welcome message); false on failure.</summary>
        public bool ConfirmCustomer(retFreedelityCustomer customer, langue language, bool sendWelcome)
        {
            Dictionary<string, object> c = new Dictionary<string, object>
            {
                { "email", customer.HasEmail ? customer.Email : null }, { "allow_email", customer.AllowEmail },
                { "phone", customer.HasPhone ? customer.Phone : null }, { "allow_phone", customer.AllowPhone },
                { "language", language.ToString() }, { "send_welcome", sendWelcome }, { "shop_id", shopId }
            };
            if (Call(HttpMethod.Post, "/customers", c) == null) return false;
            customer.IsNew = false;
            return true;
        }

        /// <summary>The voucher, or null when it cannot be read (see lastError).</summary>
        public retFreedelityVoucher GetVoucherById(long id)
        {
            Dictionary<string, object> v = Call(HttpMethod.Get, "/vouchers/" + id, null);
            if (v == null) return null;
            return new retFreedelityVoucher
            {
                Id = v.ContainsKey("id") ? Convert.ToInt64(v["id"]) : id,
                Isvalid = v.ContainsKey("valid") && Convert.ToBoolean(v["valid"]),
                Valeur = v.ContainsKey("value") ? Convert.ToDouble(v["value"], System.Globalization.CultureInfo.InvariantCulture) : 0
            };
        }

        Dictionary<string, object> Call(HttpMethod method, string path, object body)
        {
            lastError = "";
            try
            {
                HttpRequestMessage req = new HttpRequestMessage(method, apiUrl + path);
                req.Headers.Add("X-Api-Key", apiKey);
                if (body != null) req.Content = new StringContent(json.Serialize(body), Encoding.UTF8, "application/json");
                HttpResponseMessage r = http.SendAsync(req).Result;
                string text = r.Content.ReadAsStringAsync().Result;
                if (!r.IsSuccessStatusCode)
                {
                    lastError = (int)r.StatusCode + " " + r.ReasonPhrase + " " + text;
                    return null;
                }
                return text.Trim() == "" ? new Dictionary<string, object>() : json.Deserialize<Dictionary<string, object>>(text);
            }
            catch (Exception err)
            {
                lastError = err.InnerException?.Message ?? err.Message;
                return null;
            }
        }

        public void Dispose()
        {
            http.Dispose();
        }
    }
}
