/*
 * Returns a new Sig id, given the proposed default id and the source DataRow.
 */
using System.Data;

namespace RennoRio.ICustomizers {
	public interface INewSigId {
	string NewSigId(string defaultNewId, DataRow dataSourceRow);
}
}
