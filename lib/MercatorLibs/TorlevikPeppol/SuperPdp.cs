using System;
using System.Text;

namespace TorlevikPeppol.SuperPdp
{
    /// <summary>The request for the e-invoicing platform's client credentials, signed by Key.</summary>
    public class GetSuperPdpCredentialsDescriptor
    {
        public string Util { get; set; }
        public string Site { get; set; }
        public string Appl { get; set; }
        /// <summary>Random identifier of the request; also the key that decrypts the answer's credentials.</summary>
        public string RequestId { get; set; }
        public bool SandBox { get; set; }
        public string Key { get; set; }
    }

    /// <summary>The answer: the client credentials, encrypted with the request's RequestId, or Error.</summary>
    public class GetSuperPdpCredentialsResponse
    {
        public string Error { get; set; }
        public string ClientIdEncrypted { get; set; }
        public string ClientSecretEncrypted { get; set; }
        /// <summary>Decrypted by the caller.</summary>
        public string client_id { get; set; }
        public string client_secret { get; set; }

        /// <summary>The value of an HTTP Basic authorization: Base64 of "client_id:client_secret".</summary>
        public string authorizationHeader => Convert.ToBase64String(Encoding.UTF8.GetBytes(client_id + ":" + client_secret));
    }

    /// <summary>An OAuth2 token answer, with the local time it was received.</summary>
    public class OAuthTokenResponse
    {
        public string access_token { get; set; }
        public string refresh_token { get; set; }
        public string token_type { get; set; }
        /// <summary>Lifetime of the access token, in seconds.</summary>
        public int expires_in { get; set; }
        public DateTime receivedByTorlevikOn { get; set; }

        /// <summary>When the access token stops being valid.</summary>
        public DateTime expireOn => receivedByTorlevikOn.AddSeconds(expires_in);
    }
}
