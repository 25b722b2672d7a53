/*
 * Exposes the current user as a DataRow and the ApiLangues language.
 */
using System.Data;
using MercatorApi;

namespace RennoRio.Interfaces {
	public interface IPrirotra {
	DataRow CurrentUser { get; }
	ApiLangues Langue { get; }
}
}
