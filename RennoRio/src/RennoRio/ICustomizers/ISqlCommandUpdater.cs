/*
 * Hook that changes a SqlCommand in place, with the Form involved passed alongside.
 */
using System.Data.SqlClient;

namespace RennoRio.ICustomizers {
	using System.Windows.Forms;

	public interface ISqlCommandUpdater {
	void SqlCommandUpdate(SqlCommand SqlCommandToModify, Form WindowsForm);
}
}
