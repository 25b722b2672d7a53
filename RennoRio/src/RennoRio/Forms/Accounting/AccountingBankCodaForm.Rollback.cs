/*
 * Rolls back a SQL transaction, closes and disposes its connection, then clears the wait indicator
 * and destroys the progress display.
 */
using System;
using System.Data.SqlClient;
using MercatorApi;
using RennoRio._BaseClasses;
using RennoRio.Wait;


namespace RennoRio.Forms.Accounting
{
    public partial class AccountingBankCodaForm : BaseForm
    {
        private void RollbackAndCloseConnection(SqlTransaction transaction, SqlConnection cn)
        {
            Api.SafeRollback(transaction);
            // The connection is closed only after the rollback, because rolling back a transaction
            // needs its connection still open.
            cn.Close();
            cn.Dispose();
            WaitStatic.WaitClear();
            Progress.ProgressDestroy();
        }
    }
}
