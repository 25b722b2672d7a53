/*
 * Provides a client connection to a MERCATOR server over a single TCP socket. Every exchange is a
 * framed request: a 6-byte header holding a protocol type, a payload length and a request counter,
 * followed by the payload. ConnectToServer must run first; it resolves the address, connects and
 * performs the ConnectToServer and OpenSession handshakes. McdExec, McdUpdate, McdDataSetRequest
 * and BlockThread then funnel through McdExec4, which sends one frame and reads back one reply.
 * Dispose sends ExitServer and closes the socket.
 */
using System;
using System.Text;
using System.Data;
using System.Net.Sockets;
using System.IO;
using System.Net;
using MercatorCryptorEngine;
using static MercatorApi.Api;

namespace RennoRio.McdClient;

/// <summary>
/// Holds one socket, so requests on one instance run strictly one after another. Each reply is read
/// fully before the next request is sent.
/// </summary>
public class McdConnector : IDisposable
{

    /// <summary>
    /// Receive timeout in milliseconds (60 000, one minute). It is public and static, so a change
    /// affects every connection opened afterwards, because ConnectToServer applies it after each
    /// connect.
    /// </summary>
    public static int ReceiveTimeoutDefault = 60 * 1000;

    private Socket m_socket;
    private String m_mcdsv_secu;
    private String m_RequestErrorCaption = _Divers.Iif_langue(Globals.Langue, "Erreur de requête au serveur MERCATOR", "Erreur de requête au serveur de MERCATOR", "Erreur de requête au serveur de MERCATOR");

    /// <summary>
    /// Shared by all instances rather than kept per connection. Starting at 255 makes the first
    /// m_remoteCounter_inc call return 0.
    /// </summary>
    private static byte m_remoteCounter = 255;

    public McdConnector()
    {


    }

    /// <summary>
    /// Returns false after reporting through Stop on any failure. Callers learn the cause only from
    /// that report.
    /// </summary>
    public bool ConnectToServer(String mcdServerHost, String mcdsv_secu)
    {
        // Stored before anything else because McdExec4 and McdDataSetRequest derive the encryption
        // key and the client hash from it on every request.
        m_mcdsv_secu = mcdsv_secu;

        // Reconnecting on the same instance drops the previous socket first. Failures while
        // closing it are ignored.
        if (m_socket != null)
        {
            try
            {
                m_socket.Shutdown(SocketShutdown.Both);
                m_socket.Close();
                m_socket = null;
            }
            catch
            {

            }
        }

        // Padding with a colon on the opposite side gives StrExtract a delimiter around each part,
        // so an address such as "srv:5000" is split into host "srv" and port "5000".
        string ServerHost = StrExtract(":" + mcdServerHost, ":", ":");
        string ServerPort = StrExtract(mcdServerHost + ":", ":", ":");
        IPAddress serverIp = null;

        // A literal IP address skips DNS. A host name takes the resolved address list instead.
        if (!IPAddress.TryParse(ServerHost, out serverIp))
        {
            IPHostEntry hostInfo = Dns.GetHostEntry(ServerHost);
            if (hostInfo.AddressList.Length == 0)
            {
                Stop(m_RequestErrorCaption + "\n\nErreur au niveau de la connexion au serveur.");
                return false;
            }
            serverIp = hostInfo.AddressList[0];

            if (serverIp.ToString() == "::1")
            { //on force l'usage de ipv4 au lieu d'ipv6 sinon on aura une erreur
                bool temp = IPAddress.TryParse("127.0.0.1", out serverIp);
            }
            int i = 0;

            // Walks the resolved list until it finds an IPv4 entry. If there is none, the loop
            // stops on the last entry. The socket below is always created for IPv4.
            while (hostInfo.AddressList[i].AddressFamily != AddressFamily.InterNetwork && hostInfo.AddressList.Length > i + 1)
            {
                serverIp = hostInfo.AddressList[i + 1];
                i++;
            }
        }

        int port = 0;
        if (!int.TryParse(ServerPort, out port))
        {
            Stop(m_RequestErrorCaption + "\n\nLe numéro de port du serveur '" + ServerPort + "' n'est pas valide.");
            return false;
        }

        IPEndPoint endPoint = new IPEndPoint(serverIp, port);

        // A failed connect leaves m_socket null, so the other public methods report "pas de
        // connexion" instead of using a dead socket.
        m_socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);

        try
        {
            m_socket.Connect(endPoint);
        }
        catch (Exception ex)
        {
            m_socket = null;
            Stop(m_RequestErrorCaption + ex.Message);
            return false;
        }

        // Set only after the connect succeeds. From then on, a blocking Receive in McdExec4 that
        // waits longer than this throws, and the error is returned as an <Error> string.
        m_socket.ReceiveTimeout = ReceiveTimeoutDefault;

        // First handshake step: the reply must be exactly the string "OK". An <Error> string, null
        // or any other value aborts the connection attempt.
        object re = McdExec4("ConnectToServer");
        if (re is string)
        {
            string errRep = StrExtract(re.ToString(), "<Error>", "</Error>");
            if (errRep != "")
            {
                Stop(m_RequestErrorCaption + errRep);
                return false;
            }
        }
        if (re == null)
        {
            Stop(m_RequestErrorCaption + "\n\nAucune réponse du serveur.");
            return false;
        }
        if (re.ToString() != "OK")
        {
            Stop(m_RequestErrorCaption + "\n\nRéponse invalide du serveur.");
            return false;
        }

        // Second handshake step, which opens a session under the site name. Here any reply that is
        // neither an error string nor null is accepted.
        re = McdExec4("OpenSession", Globals.NomSiteValue);
        if (re is string)
        {
            string errRep = StrExtract(re.ToString(), "<Error>", "</Error>");
            if (errRep != "")
            {
                Stop(m_RequestErrorCaption + errRep);
                return false;
            }
        }
        if (re == null)
        {
            Stop(m_RequestErrorCaption + "\n\nVotre serveur MERCATOR ne répond pas. " + _Divers.Iif_langue(Globals.Langue, "Vérifiez qu'il est bien démarré et qu'il fonctionne correctement.", "Vérifiez qu'il est bien démarré et qu'il fonctionne correctement.", "Vérifiez qu'il est bien démarré et qu'il fonctionne correctement."));
            return false;
        }

        return true;
    }

    #region McdExec

    /// <summary>
    /// Envoi une requette au serveur Pcp
    /// </summary>
    private object McdExec4(string command)
    {
        return McdExec4(command, null, null, null, null);
    }

    private object McdExec4(string command, string login)
    {
        return McdExec4(command, login, null, null, null);
    }

    private object McdExec4(string command, string login, string reqSql)
    {
        return McdExec4(command, login, reqSql, null, null);
    }
    private object McdExec4(string command, string login, string reqSql, string timeout)
    {
        return McdExec4(command, login, reqSql, timeout, null);
    }
    /// <summary>
    /// Sends one frame and decodes the reply. The result is one of the following: an
    /// "&lt;Error&gt;…&lt;/Error&gt;" string for any failure, since exceptions are caught and never
    /// escape; null for an &lt;OK/&gt; reply; a bool; a string; or the raw payload bytes. Callers
    /// therefore test "is string" for errors before testing for null.
    /// </summary>
    private object McdExec4(string command, string login, string reqSql, string timeout, byte[] arrayData)
    {
        byte[] buff;

        // Without a prebuilt frame, the command and each non-null argument are concatenated in
        // order, then encrypted and framed as a Base64Envelope.
        if (arrayData == null)
        {
            string line = "<BEGIN>" + command + "</BEGIN>";
            if (login != null)
            {
                line += "<login>" + login + "</login>";
            }
            if (reqSql != null)
            {
                line += "<login>" + reqSql + "</login>";
            }
            if (timeout != null)
            {
                line += "<login>" + timeout + "</login>";
            }

            // CryptorEngine.SecurityKey is static. The key, the first 24 characters of Xsha1 of
            // "Mercator" plus the secret, is set just for this Encrypt call and cleared right
            // after.
            CryptorEngine.SecurityKey = Left(Xsha1("Mercator" + m_mcdsv_secu), 24);
            line = CryptorEngine.Encrypt(line, false);
            CryptorEngine.SecurityKey = "";

            byte[] lineBytes = Encoding.UTF8.GetBytes(line);
            // Frame layout: byte 0 is the protocol type, bytes 1–4 hold the payload length from
            // BitConverter in host byte order, byte 5 is the request counter, and the payload
            // starts at byte 6.
            buff = new byte[lineBytes.Length + 6];
            buff[0] = (byte)McdClientClasses.McdProtocolEnum.Base64Envelope;

            // The server echoes this counter in its reply header. The check on buffReceive[5]
            // below uses it to reject a reply that belongs to another request.
            buff[5] = m_remoteCounter_inc();
            byte[] buffLen = BitConverter.GetBytes(lineBytes.Length);
            Array.Copy(buffLen, 0, buff, 1, 4);
            Array.Copy(lineBytes, 0, buff, 6, lineBytes.Length);
        }
        else
        {
            // A prebuilt frame, as built by McdDataSetRequest, is sent unchanged. The command and
            // the string arguments are then used only in error texts.
            buff = arrayData;
        }

        try
        {
            // The header is read in a loop because Receive may return fewer bytes than asked. A
            // return of 0 means the peer closed the connection, and the loop stops.
            m_socket.Send(buff);

            //Réception de la réponse

            byte[] buffReceive = new byte[6];
            int iBytesReceived = 0;
            int iHeaderBytes;
            while (iBytesReceived < 6 && (iHeaderBytes = m_socket.Receive(buffReceive, iBytesReceived, 6 - iBytesReceived, SocketFlags.None)) > 0)
            {
                iBytesReceived += iHeaderBytes;
            }
            if (iBytesReceived < 6)
            {
                return "<Error>" + command + "() : Invalid server response length [0]</Error>";
            }

            McdClientClasses.McdProtocolEnum serverResponseType;
            try
            {
                serverResponseType = (McdClientClasses.McdProtocolEnum)buffReceive[0];
            }
            catch
            {
                return "<Error>" + command + "() : Invalid server response code</Error>";
            }
            if (buffReceive[5] != buff[5])
            {
                return "<Error>" + command + string.Format("() : Got an answer for a different request (counter {0} instead of {1})</Error>", buffReceive[5], buff[5]);
            }

            // Reads the payload length from bytes 1–4 of the reply header, using the same byte
            // order as the request.
            int rceBytesCount = BitConverter.ToInt32(buffReceive, 1);
            if (rceBytesCount < 0)
            {
                return "<Error>" + command + "() : Invalid server response length [0]</Error>";
            }

            byte[] bufferData;
            int nbTotalBytesReceived = 0;

            using (MemoryStream msReceive = new MemoryStream())
            {
                buffReceive = new byte[512];
                // The payload is read in chunks of at most 512 bytes, capped at what remains. For
                // example, 1300 bytes arrive as 512, 512 and 276. A zero-byte read means the
                // connection closed and ends the loop early.
                while (nbTotalBytesReceived < rceBytesCount)
                {
                    iBytesReceived = m_socket.Receive(buffReceive, Min(512, rceBytesCount - nbTotalBytesReceived), SocketFlags.None);
                    if (iBytesReceived == 0)
                    {
                        break;
                    }

                    msReceive.Write(buffReceive, 0, iBytesReceived);
                    nbTotalBytesReceived += iBytesReceived;
                }
                bufferData = msReceive.ToArray();
            }

            // Reports how many bytes were still missing when the connection closed before the
            // announced length arrived.
            if (nbTotalBytesReceived < rceBytesCount)
            {
                return "<Error>" + command + string.Format("() : Invalid server response length [1][{0}]</Error>", rceBytesCount - nbTotalBytesReceived);
            }

            try
            {
                // Only Base64Envelope payloads arrive uncompressed. Every other response type is
                // decompressed before inspection.
                if (serverResponseType != McdClientClasses.McdProtocolEnum.Base64Envelope)
                {
                    bufferData = DecompressBytesToBytes(bufferData);
                }
            }
            catch
            {
                return "<Error>" + command + "() : Invalid server bytes data</Error>";
            }

            // A payload shorter than the checked prefix makes the indexing throw. The outer catch
            // turns that into an error string.
            if (bufferData[0] == 75 && bufferData[1] == 79 && bufferData[2] == 61) //KO=
            {
                string dsXmlString = BytesToString(bufferData, Encoding.UTF8);
                return "<Error>" + command + "() : Response from server = " + dsXmlString.Substring(3, dsXmlString.Length - 3) + "</Error>";
            }

            // Typed replies are converted to .NET values. Any other payload, such as dataset XML,
            // is returned as raw bytes for the caller to parse.
            if (bufferData[0] == 60 && bufferData[1] == 84 && bufferData[2] == 121 && bufferData[3] == 112 && bufferData[4] == 101 && bufferData[5] == 62) //<Type>
            {
                string dsXmlString = BytesToString(bufferData, Encoding.UTF8);
                if (dsXmlString.StartsWith("<Type><OK/></Type>"))
                {
                    return null;
                }

                if (dsXmlString.StartsWith("<Type><BOOL>"))
                {
                    return dsXmlString.Substring(20, 1) == "1";
                }

                if (dsXmlString.StartsWith("<Type><String>"))
                {
                    return dsXmlString.Substring(19);
                }
                return "<Error>" + command + "() : Invalid <Type> dataset</Error>";
            }

            return bufferData;
        }
        catch (Exception ex)
        {
            // Socket timeouts, closed connections and any other exception become an error string
            // carrying the command name.
            return "<Error>" + command + "() : " + ex.Message + "</Error>";
        }
    }

    /// <summary>
    /// Advances the shared counter and wraps from 255 back to 0, so a counter stays a single byte.
    /// </summary>
    private byte m_remoteCounter_inc()
    {
        if (m_remoteCounter == 255)
        {
            m_remoteCounter = 0;
        }
        else
        {
            m_remoteCounter++;
        }
        return m_remoteCounter;
    }
    #endregion

    #region IDisposable Members
    /// <summary>
    /// ExitServer is sent before closing. Because McdExec4 never throws, a failed exit request does
    /// not stop the socket from being shut down. Close errors are ignored as well.
    /// </summary>
    public void Dispose()
    {
        if (m_socket != null)
        {
            McdExec4("ExitServer", Globals.NomSiteValue);

            try
            {
                m_socket.Disconnect(false);
                m_socket.Shutdown(SocketShutdown.Both);
                m_socket.Close();
                m_socket = null;
            }
            catch
            {
            }
        }
    }
    #endregion

    /// <summary>
    /// Asks the server to hold for the given number of seconds. Only a missing connection is
    /// written to sbErr.
    /// </summary>
    public void BlockThread(int seconds, StringBuilder sbErr)
    {
        if (m_socket == null)
        {
            sbErr.AppendLine("@Erreur : No connection.");
            return;
        }

        object re = McdExec4("BlockThread", Globals.NomSiteValue, seconds.ToString());
    }

    /// <summary>
    /// Runs a SQL query through the SQLEXECUTE command and parses the reply bytes as DataSet XML.
    /// Every failure appends a line starting with the key and "@" to sbErr and returns null. A
    /// result with no table also counts as a failure.
    /// </summary>
    public DataSet McdExec(McdClientClasses.McdBaseDicoKeyEnum key, string ReqSql, StringBuilder sbErr)
    {
        if (m_socket == null)
        {
            sbErr.AppendLine(key + "@Erreur de requête au serveur : pas de connexion.");
            return null;
        }

        object re = McdExec4("SQLEXECUTE", Globals.NomSiteValue, key.ToString(), ReqSql);
        if (re is string)
        {
            string errRep = StrExtract(re.ToString(), "<Error>", "</Error>");
            if (errRep != "")
            {
                sbErr.AppendLine(key + "@" + errRep);
                return null;
            }
        }
        if (re == null)
        {
            sbErr.AppendLine(key + "@Erreur de requête au serveur : aucune réponse du serveur.");
            return null;
        }

        // At this point the reply is expected to be raw payload bytes, that is, neither an error
        // string nor null.
        byte[] buff = (byte[])re;
        DataSet ds = new DataSet();
        using (MemoryStream ms = new MemoryStream(buff))
        {
            try
            {
                ds.ReadXml(ms);
            }
            catch (Exception ex)
            {
                sbErr.AppendLine(key + "@Erreur de conversion de la réponse du serveur : " + ex.Message);
                return null;
            }
        }
        if (ds.Tables.Count == 0)
        {
            sbErr.AppendLine(key + "@Erreur de requête au serveur MERCATOR\n\nAucune table retournée par le serveur.");
            return null;
        }

        return ds;
    }

    /// <summary>
    /// Runs a statement through SQLEXECUTEONLY, for which no result set is expected. The call
    /// succeeds only when the reply is the string "OK". Any other string, including a non-error
    /// one, is copied into sbErr.
    /// </summary>
    public bool McdUpdate(McdClientClasses.McdBaseDicoKeyEnum key, String reqSql, StringBuilder sbErr)
    {
        if (m_socket == null)
        {
            sbErr.AppendLine(key + "@Erreur de requête au serveur : pas de connexion.");
            return false;
        }

        object re = McdExec4("SQLEXECUTEONLY", Globals.NomSiteValue, key.ToString(), reqSql);
        if (re is string)
        {
            if (re.ToString() == "OK")
            {
                return true;
            }

            string errRep = StrExtract(re.ToString(), "<Error>", "</Error>");
            if (errRep != "")
            {
                sbErr.AppendLine(key + "@" + errRep);
                return false;
            }
            sbErr.AppendLine(key + "@" + re.ToString());
            return false;
        }

        sbErr.AppendLine(key + "@Erreur de requête au serveur : aucune réponse du serveur.");
        return false;
    }

    /// <summary>
    /// The paging values 0 and 0 make this a first-page request, so the PageInfos and ClientInfos
    /// tables are added.
    /// </summary>
    public DataSet McdDataSetRequest(McdClientClasses.McdBaseDicoKeyEnum key, string request, DataSet dsToSend, StringBuilder sbErr)
    {
        return McdDataSetRequest(key, request, dsToSend, sbErr, 0, 0);
    }

    /// <summary>
    /// Modifies the caller's dsToSend. On the first page (currentPage 1 or less) it adds the
    /// PageInfos and ClientInfos tables, which throws if they already exist. Later pages only
    /// update CurrentPage, so they must reuse the same DataSet that built page 1; otherwise
    /// Tables["PageInfos"] is null.
    /// </summary>
    public DataSet McdDataSetRequest(McdClientClasses.McdBaseDicoKeyEnum key, string request, DataSet dsToSend, StringBuilder sbErr, int currentPage, int maxPages)
    {
        if (m_socket == null)
        {
            sbErr.AppendLine(key + "@Erreur de requête au serveur : pas de connexion.");
            return null;
        }

        //Request
        if (currentPage <= 1)
        {
            dsToSend.Tables.Add(new DataTable("PageInfos"));
            DataColumn reqColumn = dsToSend.Tables["PageInfos"].Columns.Add("PageInfos", typeof(string));
            DataColumn paColumn = dsToSend.Tables["PageInfos"].Columns.Add("CurrentPage", typeof(int));
            dsToSend.Tables["PageInfos"].Columns.Add("MaxPages", typeof(int));
            DataRow reqRow = dsToSend.Tables["PageInfos"].Rows.Add(new object[] { request, currentPage, maxPages });

            //Clientinfos
            dsToSend.Tables.Add(new DataTable("ClientInfos"));
            DataColumn loginColumn = dsToSend.Tables["ClientInfos"].Columns.Add("ClientInfos", typeof(string));
            dsToSend.Tables["ClientInfos"].Columns.Add("Hash", typeof(string));
            DataColumn timeOffsetColumn = dsToSend.Tables["ClientInfos"].Columns.Add("utcOffsetSeconds", typeof(TimeSpan));
            // The client identifies itself by the site name, the Xsha1 hash of "Mercator" plus the
            // secret, and the local UTC offset at the moment of the call.
            DataRow clientRow = dsToSend.Tables["ClientInfos"].Rows.Add(new object[] { Globals.NomSiteValue, Xsha1("Mercator" + m_mcdsv_secu), TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now) });
        }
        else
        {
            // Only the page number changes between pages. The request text, MaxPages and client
            // infos stay as first written.
            dsToSend.Tables["PageInfos"].Rows[0]["CurrentPage"] = currentPage;
        }

        //Envoi

        byte[] compressedBytes;

        MemoryStream ms = new MemoryStream();
        try
        {
            try
            {
                // The schema is written with the data so the server can rebuild column types.
                dsToSend.WriteXml(ms, XmlWriteMode.WriteSchema);
            }
            catch (Exception ex)
            {
                sbErr.AppendLine(key + "@Erreur de préparation de la requête (1) : " + ex.Message);
                return null;
            }

            try
            {
                compressedBytes = CompressBytesToBytes(ms.ToArray());
            }
            catch (Exception ex)
            {
                sbErr.AppendLine(key + "@Erreur de préparation de la requête (2) : " + ex.Message);
                return null;
            }
        }
        finally
        {
            if (ms != null)
            {
                ms.Dispose();
            }
        }

        // The frame is built here with the DataSet protocol type and compressed XML. McdExec4
        // receives it as arrayData and sends it without adding its own envelope or encryption.
        byte[] buff = new byte[compressedBytes.Length + 6];
        buff[0] = (byte)McdClientClasses.McdProtocolEnum.DataSet;

        buff[5] = m_remoteCounter_inc();
        byte[] buffLen = BitConverter.GetBytes(compressedBytes.Length);
        Array.Copy(buffLen, 0, buff, 1, 4);
        Array.Copy(compressedBytes, 0, buff, 6, compressedBytes.Length);

        object re = McdExec4("SQLQUERY", Globals.NomSiteValue, key.ToString(), null, buff);
        if (re is string)
        {
            string errRep = StrExtract(re.ToString(), "<Error>", "</Error>");
            if (errRep != "")
            {
                sbErr.AppendLine(key + "@" + errRep);
                return null;
            }
        }
        if (re == null)
        {
            sbErr.AppendLine(key + "@Erreur de requête au serveur : aucune réponse du serveur.");
            return null;
        }

        //Réception de la réponse

        byte[] rep = (byte[])re;

        // Reply bytes are parsed the same way as in McdExec. An empty table collection is reported
        // as an error, not returned as an empty DataSet.
        DataSet repDataSet = new DataSet();
        MemoryStream memory2 = new MemoryStream(rep);
        try
        {
            try
            {
                repDataSet.ReadXml(memory2);
            }
            catch (Exception ex)
            {
                sbErr.AppendLine(key + "@Erreur de conversion de la réponse du serveur : " + ex.Message);
                return null;
            }
        }
        finally
        {
            if (memory2 != null)
            {
                memory2.Dispose();
            }
        }

        if (repDataSet.Tables.Count == 0)
        {
            sbErr.AppendLine(key + "@Erreur de requête au serveur MERCATOR\n\nAucune table retournée par le serveur.");
            return null;
        }

        return repDataSet;
    }


}
