using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using System.Web.Script.Serialization;

namespace TorlevikHttpClient
{
    /// <summary>An HTTP request to a web API whose JSON answer is read into an object.</summary>
    public class HttpRequest
    {
        readonly string url;
        public string ContentType { get; set; } = "application/json";
        public string Accept { get; set; } = "application/json";
        /// <summary>Extra headers ("Name: value" may be added as one string).</summary>
        public WebHeaderCollection Headers { get; } = new WebHeaderCollection();

        HttpRequest(string url)
        {
            this.url = url;
        }

        public static HttpRequest Create(string url) => new HttpRequest(url);

        /// <summary>POSTs the body and reads the JSON answer; null with 'error' set on failure.</summary>
        public T PostData<T>(string body, ref string error) where T : class
        {
            (T result, string err) = PostDataAsync<T>(body).GetAwaiter().GetResult();
            error = err;
            return result;
        }

        /// <summary>POSTs the body and reads the JSON answer: (answer, null), or (null, error).</summary>
        public async Task<(T, string)> PostDataAsync<T>(string body) where T : class
        {
            try
            {
                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(url);
                req.Method = "POST";
                req.ContentType = ContentType;
                req.Accept = Accept;
                req.Headers.Add(Headers);
                byte[] data = Encoding.UTF8.GetBytes(body ?? "");
                using (Stream s = await req.GetRequestStreamAsync())
                    await s.WriteAsync(data, 0, data.Length);
                using (HttpWebResponse resp = (HttpWebResponse)await req.GetResponseAsync())
                using (StreamReader r = new StreamReader(resp.GetResponseStream(), Encoding.UTF8))
                    return (new JavaScriptSerializer().Deserialize<T>(await r.ReadToEndAsync()), null);
            }
            catch (WebException err) when (err.Response != null)
            {
                using (StreamReader r = new StreamReader(err.Response.GetResponseStream(), Encoding.UTF8))
                    return (null, err.Message + " " + r.ReadToEnd());
            }
            catch (Exception err)
            {
                return (null, err.Message);
            }
        }
    }
}
