using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;

namespace RennoRio
{
	internal static class Ip
	{
		/// <summary>
		/// This machine's IPv4 address on the route to the given host (a SQL server name may carry
		/// an instance or a port, which are dropped). Empty when the host does not resolve.
		/// </summary>
		internal static string GetLocalIp(string host)
		{
			try
			{
				host = (host ?? "").Split('\\', ',')[0].Trim();
				if (host == "" || host == "." || host.Equals("(local)", StringComparison.OrdinalIgnoreCase))
					host = Dns.GetHostName();
				IPAddress target = Dns.GetHostAddresses(host).FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork);
				if (target == null)
					return "";
				using (Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp))
				{
					// Connecting a UDP socket sends nothing; it only picks the local address.
					socket.Connect(target, 1433);
					return ((IPEndPoint)socket.LocalEndPoint).Address.ToString();
				}
			}
			catch (Exception)
			{
				return "";
			}
		}
	}
}
