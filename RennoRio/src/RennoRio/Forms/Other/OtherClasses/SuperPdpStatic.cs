/*
 * Gets an OAuth access token for the e-invoicing API, with sync and async versions that follow the
 * same path. A stored token record is read from PARAMSENCRYPTED under a row lock inside a
 * transaction, and if it has not expired its access token is returned. Otherwise client
 * credentials are fetched from a web service with a freshly built descriptor and decrypted with
 * that descriptor's RequestId. They authorise a refresh_token grant, and the new token is written
 * back encrypted in the same transaction before it is returned. Failures come back as an error
 * string with a null result.
 */
using System;
using System.Data;
using System.Security.Cryptography;
using System.Text;
using MercatorApi;
using MercatorCryptorEngine;
using System.Data.SqlClient;
using TorlevikHttpClient;
using TorlevikPeppol.SuperPdp;
using System.Threading.Tasks;

namespace RennoRio.Forms.Other.OtherClasses
{
    public class SuperPdpStatic
    {
        /// <summary>
        /// Builds the request sent to the credentials web service. It holds a per-call RequestId,
        /// which later serves as the decryption key for the response, and a SHA-256 Key computed
        /// over that id, the sandbox flag and the user and site names.
        /// </summary>
        static GetSuperPdpCredentialsDescriptor CreateSuperPdpCredentialsDescriptor()
        {
            // Three Ident values are concatenated and cut to 24 characters, so the loop below
            // assumes at least 24 characters; a shorter result would make s[i] throw.
            StringBuilder s = new StringBuilder(Api.Left(Api.Ident() + Api.Ident() + Api.Ident(), 24));
            byte[] random = new byte[24];
            using (var rng = RandomNumberGenerator.Create()) rng.GetBytes(random);
            for (int i = 0; i < 24; i++)
            {
                // Digits stay as they are. Any other character is lowercased when its random byte
                // is below 128, which is about half the time. For example, with "AB" and bytes 40
                // and 200 the result is "aB". Characters that are already lowercase are unchanged
                // either way.
                if ("0123456789".IndexOf(s[i]) < 0)
                {
                    if (random[i] < 128)
                    {
                        s[i] = char.ToLower(s[i]);
                    }
                }
            }
          
            var p = new GetSuperPdpCredentialsDescriptor
            {
                Util = Globals.MercatorNomUtil,
                Site = Globals.MercatorNomSite,
                Appl = Globals.MercatorAppl.ToString(),
                RequestId = s.ToString()
                
            };
            // Sandbox mode is on only when the PEPPOLSDBX external parameter is exactly "OUI". A
            // missing key or any other value keeps production.
            if (Globals.ExternalParams.TryGetValue("PEPPOLSDBX", out var a) && a == "OUI")
                p.SandBox = true;
            
            // The hashed string is "?$" + RequestId + "@-" + the sandbox or production constant +
            // "*" + Util + "-" + Site + ".". A change to any of these fields, or to their order,
            // changes the Key.
            p.Key = MercatorApi.Api.Xsha256("?$" + p.RequestId+"@-"+(p.SandBox? "SANDBOX_KEY_PLACEHOLDER" : "PRODUCTION_KEY_PLACEHOLDER")+"*"+p.Util + "-" + p.Site + ".");
            
            
            
            return p;
        }

        /// <summary>
        /// Calls the credentials web service synchronously and decrypts the client id and secret.
        /// On failure it returns null and sets error to a message prefixed "Credentials : ".
        /// </summary>
        internal static GetSuperPdpCredentialsResponse GetCredentials(out string error)
        {
            var param1 = CreateSuperPdpCredentialsDescriptor();
              var retCredentials =
                 MercatorController.xFunctions.xCallWebServiceSync<GetSuperPdpCredentialsResponse>(
                    "https://restapi.erpvendor.example/api/GetSuperPdpCredentials", param1);
             // A null reply is turned into a response whose Error is the web-call helper's last
             // error, so a single Error check covers both failure paths.
             if (retCredentials == null)
                retCredentials = new GetSuperPdpCredentialsResponse
                {
                    Error = MercatorController.xFunctions.xCallWebServiceLastError
                };
            if (retCredentials.Error != null)
            {
                error = "Credentials : "+retCredentials.Error;
                return null;
            }
            // The decryption key is set on CryptorEngine itself rather than on an instance, so it
            // is shared state. Only this call's RequestId will decrypt the fields returned for
            // this descriptor.
            CryptorEngine.SecurityKey=param1.RequestId;
            try
            {
                 retCredentials.client_id = CryptorEngine.Decrypt(retCredentials.ClientIdEncrypted);
                 retCredentials.client_secret = CryptorEngine.Decrypt(retCredentials.ClientSecretEncrypted);
            }
            catch (Exception ex)
            {
                error = "Credentials : "+ex.Message;
                return null;
            }
            finally
            {
                // The key is cleared whether or not decryption succeeds, so later CryptorEngine
                // calls do not run with this RequestId.
                CryptorEngine.SecurityKey = "";
            }

            error = null;
            return retCredentials;
        }
        /// <summary>
        /// Async counterpart of GetCredentials that returns the credentials and the error as a
        /// tuple; exactly one of the two is non-null.
        /// </summary>
        internal static async Task<(GetSuperPdpCredentialsResponse credentials,string error)> GetCredentialsAsync()
        {
            var param1 = CreateSuperPdpCredentialsDescriptor();
            var retCredentials =
                await MercatorController.xFunctions.xCallWebService<GetSuperPdpCredentialsResponse>(
                    "https://restapi.erpvendor.example/api/GetSuperPdpCredentials", param1);
            if (retCredentials == null)
                retCredentials = new GetSuperPdpCredentialsResponse
                {
                    Error = MercatorController.xFunctions.xCallWebServiceLastError
                };
            if (retCredentials.Error != null)
            {
                return (null,"Credentials : "+retCredentials.Error);

            }
            CryptorEngine.SecurityKey=param1.RequestId;
            try
            {
                retCredentials.client_id = CryptorEngine.Decrypt(retCredentials.ClientIdEncrypted);
                retCredentials.client_secret = CryptorEngine.Decrypt(retCredentials.ClientSecretEncrypted);
            }
            catch (Exception ex)
            {
                return (null,"Credentials : "+ex.Message);
             }
            finally
            {
                CryptorEngine.SecurityKey = "";
            }
            return (retCredentials, null);
        }

        /// <summary>
        /// Returns the cached access token while it is still valid. Otherwise it refreshes the
        /// token with the stored refresh_token and persists the result, returning null with an
        /// error message on any failure.
        /// </summary>
        public static string GetCustomerToken(out string error)
        {
            using (var cnx = new MercatorSqlConnection(Globals.RepDataValue))
            {
                if (cnx.Connection == null)
                {
                    error = "GetCustomerToken : " + cnx.LastError;
                    return null;
                }

                // Every early return below leaves without Commit, and disposing an uncommitted
                // SqlTransaction rolls it back, which releases the lock taken by the select.
                using (var transaction = cnx.Connection.BeginTransaction())
                {
                    // HOLDLOCK keeps the row lock until the transaction ends, so a second caller
                    // blocks here until the first has stored its refreshed token.
                    using var cmd =
                        new SqlCommand(
                            "select valeur from PARAMSENCRYPTED with (ROWLOCK,HOLDLOCK) where type='SUPRPDPTOK'",
                            cnx.Connection, transaction);
                    Api.LastError = "";
                    object obj = Api.ZselectDirect(cmd);
                    if (!string.IsNullOrEmpty(Api.LastError))
                    {
                        error = "GetCustomerToken : " + Api.LastError;
                        return null;
                    }
                    // No row means no token has ever been stored. The message is chosen by
                    // Globals.Langue from English, Dutch or French.
                    if (obj == null)
                    {
                        error = _Divers.Iif_langue(Globals.Langue, "The initial authorization must be carried out!",
                            "De oorspronkelijke toestemming moet worden gegeven!",
                            "Il faut procéder à l'autorisation initiale !");
                        return null;
                    }
                    var refreshToken = Api.JsonConvertDeserializeObject<OAuthTokenResponse>(CryptorEngine.MercatorDecryptRsaAes(obj.ToString()));
                     // Expiry is compared with local DateTime.Now. The stored token is reused only
                     // while now is strictly before expireOn.
                     if (refreshToken != null && DateTime.Now<refreshToken.expireOn)
                    {
                        error=null;
                        return refreshToken.access_token;
                    }
                    // get credentials
                    var credentials = GetCredentials(out error);
                    if (error!=null)
                        return null;
                    
                    var request = HttpRequest.Create("https://api.superpdp.tech/oauth2/token");
                    request.ContentType = "application/x-www-form-urlencoded";
                    request.Accept = "application/vnd.api+json";
                    request.Headers.Add("Authorization: Basic " + credentials.authorizationHeader);
                    // The previous record's refresh_token is sent in a form-encoded body, and the
                    // Basic header carries the decrypted client credentials.
                    var param1 = "grant_type=refresh_token&refresh_token=" + refreshToken.refresh_token;

                    // PostData reports failure through the ref error string and a null result; the
                    // prefix marks the refresh step in the message.
                    var kk = request.PostData<OAuthTokenResponse>(param1,ref error);
                    if (kk == null)
                    {
                        error = "Refresh token : " + error;
                        return null;
                    }

                    // The receipt time is stamped before serialising, so the stored JSON records
                    // when this token arrived.
                    kk.receivedByTorlevikOn = DateTime.Now;

// simple UPSERT idempotent
                    cmd.CommandText = @"if exists(select * from PARAMSENCRYPTED where type='SUPRPDPTOK') 
    update PARAMSENCRYPTED set valeur=@valeur where type='SUPRPDPTOK' 
else 
    insert into PARAMSENCRYPTED (type,valeur) values ('SUPRPDPTOK',@valeur)";

                    // The token JSON is encrypted before storage; the select above decrypts the
                    // stored value before deserializing it.
                    cmd.Parameters.AddWithValue("@valeur",
                            CryptorEngine.MercatorEncryptRsaAes(Api.JsonConvertSerializeObject(kk, true)))
                        .SqlDbType = SqlDbType.VarChar;
                    // The upsert reuses cmd, so it runs in the same transaction that holds the
                    // lock. Commit stores the token and releases the lock; on failure the rollback
                    // keeps the old record.
                    if (Api.SqlExec(cmd))
                        transaction.Commit();
                    else
                    {
                        transaction.Rollback();
                        error = Api.LastError;
                        return null;
                    }

                    return kk.access_token;
                }
            }
        }
        // à partir du access_token courant, s'il a expiré,
        // on va en refresher un nouveau 
        public static async Task<(string accessToken,string error)> GetCustomerTokenAsync()
        {
            // Connects asynchronously, and a failed connect returns its own error without the
            // "GetCustomerToken : " prefix.
            using var cnx = new MercatorSqlConnectionAsync(Globals.RepDataValue);
            {
                var conRet = await cnx.ConnectAsync();
                if (!conRet.Result)
                {
                    return(null,conRet.Error);
                }

                // As in the sync version, returning early disposes the transaction uncommitted,
                // which rolls it back and frees the HOLDLOCK row.
                using var transaction = cnx.Connection.BeginTransaction();
                {
                    using var cmd =
                        new SqlCommand(
                            "select valeur from PARAMSENCRYPTED with (ROWLOCK,HOLDLOCK) where type='SUPRPDPTOK'",
                            cnx.Connection, transaction);
                    Api.LastError = "";
                    var qq = await Api.ZselectDirectAsync(cmd);
                    if (!string.IsNullOrEmpty(qq.Error))
                    {
                        return (null,"GetCustomerToken : " + qq.Error);
                    }
                    if (qq.Result == null)
                    {
                        return (null,_Divers.Iif_langue(Globals.Langue, "The initial authorization must be carried out!",
                            "De oorspronkelijke toestemming moet worden gegeven!",
                            "Il faut procéder à l'autorisation initiale !"));
                        
                    }
                    var refreshToken = Api.JsonConvertDeserializeObject<OAuthTokenResponse>(CryptorEngine.MercatorDecryptRsaAes(qq.Result.ToString()));
                    // Same validity rule as the sync path: the cached access token is returned
                    // only while DateTime.Now is before expireOn.
                    if (refreshToken != null && DateTime.Now<refreshToken.expireOn)
                    {
                        return(refreshToken.access_token,null);
                     }
                    // get credentials
                    var (credentials,caierr) = await GetCredentialsAsync(); 
                    if (caierr!=null)
                        return (null,caierr);
                    
                    var request = HttpRequest.Create("https://api.superpdp.tech/oauth2/token");
                    request.ContentType = "application/x-www-form-urlencoded";
                    request.Accept = "application/vnd.api+json";
                    request.Headers.Add("Authorization: Basic " + credentials.authorizationHeader);
                    var param1 = "grant_type=refresh_token&refresh_token=" + refreshToken.refresh_token;

                    var kk = await request.PostDataAsync<OAuthTokenResponse>(param1);
                    // PostDataAsync returns the token in Item1 and an error in Item2; a non-null
                    // Item2 ends the call before the token is touched.
                    if (kk.Item2!=null)
                    {
                        return (null,"Refresh token : " + kk.Item2);
                    }

                    kk.Item1.receivedByTorlevikOn = DateTime.Now;

// simple UPSERT idempotent
                    cmd.CommandText = @"if exists(select * from PARAMSENCRYPTED where type='SUPRPDPTOK') 
    update PARAMSENCRYPTED set valeur=@valeur where type='SUPRPDPTOK' 
else 
    insert into PARAMSENCRYPTED (type,valeur) values ('SUPRPDPTOK',@valeur)";

                    cmd.Parameters.AddWithValue("@valeur",
                            CryptorEngine.MercatorEncryptRsaAes(Api.JsonConvertSerializeObject(kk.Item1, true)))
                        .SqlDbType = SqlDbType.VarChar;
                    // The upsert result carries a success flag and an error. Only success commits;
                    // otherwise the rollback keeps the previous stored token.
                    var qe = await Api.SqlExecAsync(cmd);
                    if (qe.Result)
                         transaction.Commit();
                    else
                    {
                        transaction.Rollback();
                        return(null,qe.Error);
                    }

                    return (kk.Item1.access_token,null);
                }
            }
        }
    }
}
