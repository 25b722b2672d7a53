/*
 * Fidel server connector: it connects by host, reads or writes a client's DataTable in a given
 * language, reports its version and releases itself.
 */
using System.Data;
using MercatorApi;

namespace RennoRio.Interfaces {
	public interface IFidelConnector {
	DataTable ReadDataFromServerToSelnora(string IdCli, ApiLangues langue);
	bool WriteDataToServerFromSelnora(string IdCli, DataTable dt, ApiLangues langue);
	string GetClientVersion();
	bool ConnectToServer(string torlevikFidelHost, string langue);
	void ReleaseFidelConnector();
}
}
