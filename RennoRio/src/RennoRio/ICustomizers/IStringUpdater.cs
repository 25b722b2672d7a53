/*
 * Hook that returns a changed version of the string it is given.
 */
using System.Data.SqlClient;

namespace RennoRio.ICustomizers {
	public interface IStringUpdater {
	string StringUpdate(string StringToModify);
}
}
