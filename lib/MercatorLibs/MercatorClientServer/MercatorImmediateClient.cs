using System.IO;
using System.Net.Sockets;
using System.Text;

namespace MercatorClientServer
{
    /// <summary>
    /// Client of the immediate-request server of another workstation (roaming hand-overs, session
    /// messages). The server is written "host\port", the port being that session's number (base
    /// parameter plus its session id). One request per connection: the request goes out in UTF-8,
    /// the sending side is closed, and all the server writes back until it closes is the answer.
    /// </summary>
    public static class MercatorImmediateClient
    {
        public static string Request(string server, string request)
        {
            string[] parts = server.Split('\\');
            using (TcpClient client = new TcpClient(parts[0], int.Parse(parts[1])))
            {
                NetworkStream stream = client.GetStream();
                byte[] bytes = Encoding.UTF8.GetBytes(request);
                stream.Write(bytes, 0, bytes.Length);
                client.Client.Shutdown(SocketShutdown.Send);
                return new StreamReader(stream, Encoding.UTF8).ReadToEnd();
            }
        }
    }
}
