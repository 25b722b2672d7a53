using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using MercatorApi;
using RennoRio.Interfaces;

namespace RennoRio.Engine.Gescom
{
    public partial class BillingEngine : IEngineGescom, IEngine, IDisposable, MercatorController.IBillingEngine
    {
        /// <summary>
        /// Writes the document inside the caller's transaction. Nothing here commits or rolls back:
        /// the first failed step returns false with the error in errorMessage and lastError, and
        /// the caller rolls back. A document without a number (Piece 0) first takes the forced
        /// number, or else the next number of its journal. The stored footer and lines of the
        /// document are then replaced by PIEDS and LIGNES through the insert statements of the
        /// billing layout, DuringSave handlers get the command, and the lock command and the final
        /// command run last.
        /// </summary>
        private bool SaveTheBillInDb(MercatorSqlConnection connection, SqlTransaction transaction, bool actionSave, out bool applyTracabilityChanges, out string errorMessage)
        {
            applyTracabilityChanges = false;
            errorMessage = null;
            DataRow pieds = this.PIEDS;
            string piedsTable = this.typeVa == Billing.TypeVAEnum.Sale ? Main.ModuleNamesEnum.ModuleTablePieds : Main.ModuleNamesEnum.ModuleTablePiedsA;
            string lignesTable = this.typeVa == Billing.TypeVAEnum.Sale ? Main.ModuleNamesEnum.ModuleTableLignes : Main.ModuleNamesEnum.ModuleTableLignesA;
            using (SqlCommand command = new SqlCommand("", connection.Connection, transaction))
            {
                command.Parameters.AddWithValue("@JOURNAL", this.Journal).SqlDbType = SqlDbType.Char;
                if (this.Piece == 0L)
                {
                    long number = this.FirstPieceNumber;
                    if (number <= 0L)
                    {
                        command.CommandText = "SELECT ISNULL(MAX(PIECE), 0) + 1 FROM " + piedsTable + " WHERE JOURNAL = @JOURNAL";
                        DataSet next = Api.Zselect(connection.Connection, command);
                        if (next == null)
                        {
                            errorMessage = this.lastError = Api.GetLastError();
                            return false;
                        }
                        number = Convert.ToInt64(next.Tables[0].Rows[0][0]);
                    }
                    Api.SmartReplace(pieds, Billing.PIECE_COLUMNNAME, number);
                }
                this.LastPieceNumber = this.Piece;

                // Every line carries the key of its document, so lines added since the last save
                // and a newly numbered document are written under the right key.
                List<DataRow> rows = new List<DataRow> { pieds };
                foreach (DataRow line in this.LIGNES.Rows)
                {
                    if (line.RowState == DataRowState.Deleted)
                    {
                        continue;
                    }
                    Api.SmartReplace(line, Billing.ID_COLUMNNAME, this.Id);
                    Api.SmartReplace(line, Billing.JOURNAL_COLUMNNAME, this.Journal);
                    Api.SmartReplace(line, Billing.PIECE_COLUMNNAME, this.Piece);
                    rows.Add(line);
                }
                Api.DataTableForSql(pieds.Table);
                Api.DataTableForSql(this.LIGNES);

                command.CommandText = string.Format("DELETE FROM {0} WHERE ID = @ID AND JOURNAL = @JOURNAL AND PIECE = @PIECE; DELETE FROM {1} WHERE ID = @ID AND JOURNAL = @JOURNAL AND PIECE = @PIECE", piedsTable, lignesTable);
                command.Parameters.AddWithValue("@ID", this.Id).SqlDbType = SqlDbType.Char;
                command.Parameters.AddWithValue("@PIECE", this.Piece);
                if (!Api.SqlExec(command))
                {
                    errorMessage = this.lastError = Api.GetLastError();
                    return false;
                }

                // One insert per row, the footer first, with a parameter named after each column.
                foreach (DataRow row in rows)
                {
                    command.Parameters.Clear();
                    command.CommandText = row == pieds ? this.billing.InsertPiedsSql : this.billing.InsertLignesSql;
                    foreach (DataColumn column in row.Table.Columns)
                    {
                        command.Parameters.AddWithValue("@" + column.ColumnName, row[column]);
                    }
                    if (!Api.SqlExec(command))
                    {
                        errorMessage = this.lastError = Api.GetLastError();
                        return false;
                    }
                }

                // A handler that sets CancelSave stops the save; the caller rolls it back.
                if (this.duringSaveHandler != null)
                {
                    DuringSaveEventArgs saveArgs = new DuringSaveEventArgs(command);
                    this.duringSaveHandler(this, saveArgs);
                    if (saveArgs.CancelSave)
                    {
                        return false;
                    }
                }
            }

            // The lock command marks the source documents of a silent countermark run. Both
            // commands run in this transaction, so they are undone with the document.
            foreach (SqlCommand extra in new SqlCommand[] { this.LockCommand, this.CommandForFinalTransaction })
            {
                if (extra == null)
                {
                    continue;
                }
                extra.Connection = connection.Connection;
                extra.Transaction = transaction;
                if (!Api.SqlExec(extra))
                {
                    errorMessage = this.lastError = Api.GetLastError();
                    return false;
                }
            }
            return true;
        }
    }
}
