/*
 * Lets a movable control write itself through a caller-supplied SqlConnection and SqlTransaction,
 * return a bool, and report IsModified.
 */
using System.Data.SqlClient;

namespace RennoRio.MovableControls.Interfaces
{
    interface IWritableMovableControl
    {
        #region properties

        bool IsModified { get;}
        #endregion properties

        #region interface implementation

        bool Write(SqlConnection connection, SqlTransaction transaction);

        #endregion interface implementation
    }
}
