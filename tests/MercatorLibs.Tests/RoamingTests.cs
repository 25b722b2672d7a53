using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using MercatorClientServer;
using Xunit;

namespace MercatorLibs.Tests
{
    public class RoamingTests
    {
        [Fact]
        public void ImmediateRequestReachesTheServerAndItsAnswerComesBack()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Task<string> received = Task.Run(() =>
            {
                using (TcpClient client = listener.AcceptTcpClient())
                {
                    NetworkStream stream = client.GetStream();
                    string request = new StreamReader(stream, Encoding.UTF8).ReadToEnd();
                    byte[] answer = Encoding.UTF8.GetBytes("<ok>reçu</ok>");
                    stream.Write(answer, 0, answer.Length);
                    return request;
                }
            });

            string reply = MercatorImmediateClient.Request("127.0.0.1\\" + ((IPEndPoint)listener.LocalEndpoint).Port, "<request>confisquer V1</request>");
            listener.Stop();

            Assert.Equal("<request>confisquer V1</request>", received.Result);
            Assert.Equal("<ok>reçu</ok>", reply);
        }
    }
}
