/*
 * Runs a quick inventory reset from a dialog, executing a generated SQL batch as one transaction
 * on the data repository connection. The dialog supplies the depot, date and note, and the main
 * instance supplies an optional filter. InventoryForm.BuildInventorySql supplies the core query,
 * which is rewritten and wrapped with a header and one of two trailers before it runs. Every early
 * exit happens before any SQL runs, except a failed execution, which rolls back.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Data.SqlClient;
using RennoRio.Forms.Inventory.InventoryDialogs;
using RennoRio.Wait;
using MercatorApi;

namespace RennoRio.Forms.Inventory.InventoryProcedures
{
    public class Procedures
    {
        public Procedures()
        {
        }

        #region Quick Reset
        /// <summary>
        /// The dialog is disposed at the end of its using block, so all of its values are read
        /// inside that block.
        /// </summary>
        public static void InventoryQuickReset()
        {
            using (InventoryAskQuickReset ID = new InventoryAskQuickReset())
            {
                DialogResult DR = ID.ShowDialog(Globals.ScreenWindow);
                // Any result other than OK, including closing the dialog, cancels without touching
                // the database.
                if (ID.DialogResult != DialogResult.OK)
                    return;

                string sSigFilter = Globals.MainInstance.SigSelectFilter(StringTable.StringPool.GetString(138199));
                // An empty filter means no restriction, so the user must confirm before
                // continuing; answering no stops here.
                if (sSigFilter == "")
                    if (!Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue,
                                                                StringTable.StringPool.GetString(949283),
                                                                StringTable.StringPool.GetString(949431),
                                                                StringTable.StringPool.GetString(949611))))
                        return;

                // The same date that is later bound as a parameter also shapes the generated
                // query.
                string s = InventoryForm.BuildInventorySql(ID.DateInput.Value, sSigFilter);

                // Two literal text substitutions adapt the shared inventory query for this reset.
                s = s.Replace(StringTable.StringPool.GetString(949815),
                              StringTable.StringPool.GetString(949844))
                     .Replace(StringTable.StringPool.GetString(930396),
                              StringTable.StringPool.GetString(949963));

                // The header is formatted with the database name plus a suffix, the fiscal year
                // offset, and one of two strings chosen by comparing a ParamsMap entry.
                string cmdText =
                      StringTable.StringPool.GetString(950014)
                    + string.Format(StringTable.StringPool.GetString(950216),
                                    Globals.DatabaseNameValue + StringTable.StringPool.GetString(26478),
                                    Globals.FiscalYearOffset,
                                    Globals.ParamsMap[StringTable.StringPool.GetString(81408)] == StringTable.StringPool.GetString(10951) ? StringTable.StringPool.GetString(4747)
                                                                    : StringTable.StringPool.GetString(81429))
                    + StringTable.StringPool.GetString(950315) + s;

                // Which trailer is appended depends on whether the options string contains a given
                // token.
                if (Globals.OptionsValue.Contains(StringTable.StringPool.GetString(3193)))
                    cmdText += StringTable.StringPool.GetString(950398);
                else
                    cmdText += StringTable.StringPool.GetString(950972);

                using (MercatorApi.MercatorSqlConnection ms = new MercatorApi.MercatorSqlConnection(Globals.RepDataValue, true))
                {
                    // With no connection, the method exits silently, and nothing has been written
                    // yet.
                    if (ms.Connection == null)
                        return;
                    using (SqlTransaction oSqlTransaction = ms.Connection.BeginTransaction())
                    {
                        using (SqlCommand oSqlCommand = new SqlCommand(cmdText, ms.Connection, oSqlTransaction))
                        {
                            // Depot, note and user id are bound as Char, while the date keeps the
                            // type inferred from its value.
                            oSqlCommand.Parameters.AddWithValue(StringTable.StringPool.GetString(4615), ID.DepotCombo.SelectedValue).SqlDbType = SqlDbType.Char;
                            oSqlCommand.Parameters.AddWithValue(StringTable.StringPool.GetString(94209), ID.DateInput.Value);
                            oSqlCommand.Parameters.AddWithValue(StringTable.StringPool.GetString(245657), ID.NoteTextBox.Text).SqlDbType = SqlDbType.Char;
                            oSqlCommand.Parameters.AddWithValue(StringTable.StringPool.GetString(117803), Globals.UserIdValue).SqlDbType = SqlDbType.Char;

                            WaitStatic.WaitWindow(Api.Iif_langue(Globals.Langue, 6));
                            // On failure, the transaction is rolled back and the wait window is
                            // cleared, and no completion message is shown.
                            if (!Api.SqlExec(oSqlCommand))
                            {
                                Api.SafeRollback(oSqlTransaction);
                                WaitStatic.WaitClear();
                                return;
                            }
                            Api.SafeCommit(oSqlTransaction);
                            WaitStatic.WaitClear();

                            // This message appears only after a successful commit.
                            Dialogs.Stop(Api.Iif_langue(Globals.Langue, 14));
                        }
                    }
                }
            }
        }
        #endregion
    }
}
