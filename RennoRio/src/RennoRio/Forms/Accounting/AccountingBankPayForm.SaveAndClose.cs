/*
 * Edits and saves a bank payment held in bankPayData. Table 0 holds one master row per account,
 * keyed by tablette and cpt, and table 1 holds the dated amounts for those accounts. Adding an
 * item through the target dialog finds or creates the master row, appends a detail row,
 * recalculates totals and moves the master grid cursor to that account. RecalculateMasterAmount
 * sums the used detail grid rows into the current master row and shifts totalAmount by the
 * difference. Closing asks for confirmation while rows are added or modified. Saving runs its
 * deletes and inserts in one SQL transaction and sets isLoaded on success so the closing check no
 * longer prompts.
 */
#region

using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using Dialogs2;
using MercatorApi;
using RennoRio._BaseClasses;
using RennoRio.BoutonsPro;
using RennoRio.GridPro;
using RennoRio.Interfaces;
using RennoRio.Sig;

#endregion

namespace RennoRio.Forms.Accounting
{
    public partial class AccountingBankPayForm : BaseForm, IPrintableForm, IStandardPrintableForm
    {
        /// <summary>
        ///     Recalcule le montant de la ligne maître et met à jour le total
        /// </summary>
        private void RecalculateMasterAmount()
        {
            // isBusy stays true for the whole recalculation, including the write to the master
            // grid cell, and is cleared only after it.
            isBusy = true;
            double montant = 0;
            foreach (DataGridViewRow row in detailGrids.GridDetails.Rows)
            {
                // Only rows flagged utilise count. A lettered row adds its amount minus the
                // settled part valregl, so montant 100 with valregl 40 adds 60. An unlettered row
                // adds its full montant.
                if (Convert.ToBoolean(row.Cells["utilise"].Value))
                {
                    if (Convert.ToBoolean(row.Cells["lettrage"].Value))
                    {
                        montant += Convert.ToDouble(row.Cells["montant"].Value) -
                                   Convert.ToDouble(row.Cells["valregl"].Value);
                    }
                    else
                    {
                        montant += Convert.ToDouble(row.Cells["montant"].Value);
                    }
                }
            }
            // The total is adjusted by the change rather than summed again: total 500, old master
            // amount 120 and new sum 150 give 500 - 120 + 150 = 530. The old master value must be
            // read before the next line overwrites it, and the master grid must have a current
            // row.
            totalAmount.Value = totalAmount.Value - Convert.ToDouble(detailGrids.GridMaster.CurrentRow.Cells["montant"].Value) + montant;
            detailGrids.GridMaster.CurrentRow.Cells["montant"].Value = montant;

            isBusy = false;
        }

        private void OnAddItemClick(object sender, EventArgs eventArgs)
        {
            // With no master row selected, the dialog opens on list 3 with an empty reference.
            // Otherwise the current row's tablette and cpt preselect it.
            var idLreb = 3;
            var refere = "";
            if (detailGrids.GridMaster.CurrentRow != null)
            {
                idLreb = Convert.ToInt32(detailGrids.GridMaster.CurrentRow.Cells["tablette"].Value);
                refere = detailGrids.GridMaster.CurrentRow.Cells["cpt"].Value.ToString();
            }
            using (var frm = new TargetSelectionDialog(idLreb, refere, allowModify, bankAccountFilter))
            {
                frm.ShowDialog(Globals.ScreenWindow);
                // A cancelled dialog returns with bankPayData and bankAccounts unchanged.
                if (frm.DialogResult != DialogResult.OK)
                {
                    return;
                }
                // The IBAN/BIC list comes back as one comma-separated string. Each entry goes into
                // bankAccounts as both key and text, and the first entry becomes cptpre of a new
                // master row. The whole string is kept in krimpkey.
                var libLreb = RecipientLists.GetIbanBicList(frm.TargetSigInput.TargetSig, frm.TargetSigInput.Text);
                var keys = libLreb.Split(',');
                foreach (var key in keys)
                {
                    bankAccounts.Add(new TorlevikComboItem(key, key));
                }
                string libLrebfilter = (libLreb.Split(','))[0];
                

                // On ajoute la ligne d'écriture
                {
                    int col;
                    string xLibElem;
                    // The chosen target kind sets the tablette code and the column prefix read
                    // from the dialog's SelectedRow: supplier gives 3 and "fou", customer gives 2
                    // and "cli", and anything else gives 1 and "gen".
                    if (frm.TargetSigInput.TargetSig == _SigEnum.FOU)
                    {
                        col = 3;
                        xLibElem = "fou";
                    }
                    else if (frm.TargetSigInput.TargetSig == _SigEnum.CLI)
                    {
                        col = 2;
                        xLibElem = "cli";
                    }
                    else
                    {
                        col = 1;
                        xLibElem = "gen";
                    }


                    // Choosing the same account twice reuses its master row instead of adding a
                    // second one. The trimmed account text passes through Api.UnquoteSql before it
                    // goes into the filter expression.
                    var ecrFound = bankPayData.Tables[0].Select(string.Format("tablette = {0} and cpt = {1}", col, Api.UnquoteSql(frm.TargetSigInput.Text.TrimEnd())));
                    DataRow rowEcr;
                    if (ecrFound.Length==0)
                    {
                        // codeetbt, compagny and interco are copied from the first row of table 0,
                        // so table 0 must already hold a row. The new row starts at amount 0,
                        // unlettered, with a 1900-01-01 settlement date.
                        rowEcr = bankPayData.Tables[0].NewRow();
                        rowEcr["id"] = Api.NewId();
                        rowEcr["tablette"] = col;
                        rowEcr["cpt"] = frm.TargetSigInput.Text.TrimEnd();
                        rowEcr["libelle"] = frm.TargetSigInput.LabelText;
                        rowEcr["codeetbt"] = bankPayData.Tables[0].Rows[0]["codeetbt"];
                        rowEcr["compagny"] = bankPayData.Tables[0].Rows[0]["compagny"];
                        rowEcr["montant"] = 0;
                        rowEcr["utilise"] = true;
                        rowEcr["cptpre"] = libLrebfilter;
                        rowEcr["cptdesc"] = frm.SelectedRow[xLibElem + "_desc"];
                        rowEcr["cptnbcols"] = Math.Max(2, Convert.ToInt32(frm.SelectedRow[xLibElem + "_columns"]));
                        rowEcr["cptlkup"] = col == 2 ? "" : frm.SelectedRow[xLibElem + "_lookups"];
                        // This is the column count that ends up in cptnbcols. Customers get 2, and
                        // other targets get the dialog's count raised to at least 2, so 1 becomes
                        // 2 and 4 stays 4.
                        var columnCptPercent = col == 2 ? 2 : Convert.ToInt32(frm.SelectedRow[xLibElem + "_columns"]);
                        if (columnCptPercent < 2) columnCptPercent = 2;
                        rowEcr["cptnbcols"] = columnCptPercent;
                        rowEcr["cpttyp"] = frm.SelectedRow[xLibElem + "_typ"];
                        rowEcr["cptvoletment"] = frm.SelectedRow[xLibElem + "_voletments"];
                        rowEcr[StringPool.GetString(1093513)] = frm.SelectedRow[xLibElem + StringPool.GetString(984258)];
                        // Only general accounts take the lettering flag from the dialog; customers
                        // and suppliers get true.
                        rowEcr["cptletment"] = col == 1 ? frm.SelectedRow["gen_letments"] : (object)true;
                        rowEcr["interco"] = bankPayData.Tables[0].Rows[0]["interco"];
                        rowEcr["supprim"] = true;
                        rowEcr["krimpkey"] = libLreb;
                        // Only suppliers take exportable from the dialog; all other targets store
                        // 0.
                        rowEcr["exportable"] = col == 3 ? frm.SelectedRow["fou_exportable"] : (object)0;
                        rowEcr["valorisable"] = 0;
                        rowEcr["lettrage"] = false;
                        rowEcr["valregl"] = 0;
                        rowEcr["dateregl"] = new DateTime(1900, 1, 1);
                        rowEcr["hors_ech"] = false;
                        bankPayData.Tables[0].Rows.Add(rowEcr);
                    }
                    else
                    {
                        // An existing master row is only marked as used again, and its other
                        // fields keep their values.
                        rowEcr = ecrFound[0];
                        ecrFound[0]["utilise"] = true;
                    }


                    //Ajout de la ligne de détail
                    var xDetRow = bankPayData.Tables[1].NewRow();
                    // The detail row is tied to its master row by the same tablette and cpt. It
                    // carries the dialog's date and amount, today's date in date, and the company
                    // fields of the first master row.
                    xDetRow["tablette"] = col;
                    xDetRow["cpt"] = frm.TargetSigInput.Text.TrimEnd();
                    xDetRow["ratio"] = 0;
                    xDetRow["text"] = "";
                    xDetRow["col"] = 0;
                    xDetRow[StringPool.GetString(27911)] = Api.Ident();
                    xDetRow["codeetbt"] = bankPayData.Tables[0].Rows[0]["codeetbt"];
                    xDetRow["compagny"] = bankPayData.Tables[0].Rows[0]["compagny"];
                    xDetRow["date"] = DateTime.Today;
                    xDetRow[StringPool.GetString(60604)] = frm.DateInput.Value;
                    xDetRow["montant"] = frm.AmountInput.Value;
                    xDetRow["utilise"] = true;
                    xDetRow["exercice"] = 0;
                    xDetRow["cptlkup"] = "";
                    xDetRow["interco"] = bankPayData.Tables[0].Rows[0]["interco"];
                    xDetRow["supprim"] = true;
                    xDetRow["id_grph"] = 0;
                    xDetRow["id_spine"] = 0;
                    xDetRow["valregl"] = 0;
                    xDetRow["lettrage"] = false;
                    xDetRow["dateregl"] = new DateTime(1900, 1, 1);
                    xDetRow["hors_ech"] = false;
                    bankPayData.Tables[1].Rows.Add(xDetRow);

                    // Totals are recalculated once the detail row is in the table and before the
                    // cursor moves.
                    RecalculateTotals();
                    
                    // The grid row bound to the master DataRow is matched by reference and made
                    // current. If no grid row matches, the cursor stays where it was.
                    foreach (DataGridViewRow gridRow in detailGrids.GridMaster.Rows)
                    {
                        DataRowView drv = ((DataRowView) gridRow.DataBoundItem);
                        if (drv.Row == rowEcr)
                        {
                            detailGrids.GridMaster.CurrentCell = gridRow.Cells[0];
                            break;
                        }
                    }
                        
                }
            }

        }

        private bool HasPendingChanges()
        {
            // Nothing counts as pending after a successful save, which sets isLoaded, or while the
            // save button is disabled.
            if (isLoaded || !saveButton.Enabled)
            {
                return false;
            }
            // Committing the grid edit first pushes any cell still being edited into its DataRow,
            // so its RowState is current before the scan.
            detailGrids.EndCurrentEdit();
            foreach (DataTable t in bankPayData.Tables)
            {
                foreach (DataRow row in t.Rows)
                {
                    // Only Added or Modified rows count, and the scan stops at the first one
                    // found.
                    if (row.RowState == DataRowState.Modified || row.RowState == DataRowState.Added)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        private void OnFormClosingConfirm(object sender, FormClosingEventArgs e)
        {
            if (HasPendingChanges())
            {
                // Closing is cancelled only when changes are pending and the user answers no to
                // message 8.
                if (!Dialogs.AnswerYesNo(Api.Iif_langue(Globals.Langue, 8)))
                {
                    e.Cancel = true;
                }
            }
        }

        private void OnCloseClick(object sender, EventArgs e)
        {
            Close();
        }

        private void OnSaveClick(object sender, EventArgs eventArgs)
        {
            // Saving with nothing pending just closes the form.
            if (!HasPendingChanges())
            {
                Close();
                return;
            }
            var connection = new MercatorSqlConnection(Globals.RepDataValue, true);
            // Without a connection the method returns silently and the form stays open.
            if (connection.Connection == null) return;
            // Every statement runs in this one transaction. Each failure path rolls back, closes
            // and disposes the connection, and returns with the form still open and its data in
            // place.
            using (var transaction = connection.Connection.BeginTransaction())
            {
                const string query = "delete from stt_lreb where refere = @oldrefere ";
                using (var cmdDel = new SqlCommand(query, connection.Connection, transaction))
                {
                    if (!Api.SqlExec(cmdDel))
                    {
                        Api.SafeRollback(transaction);
                        connection.Connection.Close();
                        connection.Connection.Dispose();
                        return;
                    }

                    cmdDel.CommandText = bankReference;
                    // Tables 0 and 1 both run through the same command. Each row's columns become
                    // parameters named "@" plus the lower-cased column name, except five excluded
                    // columns.
                    for (int i = 0; i <= 1; i++)
                    {
                        DataTable table = bankPayData.Tables[i];
                        foreach (DataRow row in table.Rows)
                        {
                            foreach (DataColumn col in table.Columns)
                            {
                                var colName = col.ColumnName.ToLower();
                                if (colName != "cpttyp" && colName != "cptvoletment" && colName != StringPool.GetString(1093513) && colName != "exportable" && colName != "valorisable")
                                {
                                    cmdDel.Parameters.Add(new SqlParameter("@" + colName, row[col.ColumnName]));
                                }

                            }
                            if (!Api.SqlExec(cmdDel))
                            {
                                Api.SafeRollback(transaction);
                                connection.Connection.Close();
                                connection.Connection.Dispose();
                                return;
                            }
                            // Parameters are cleared after each row so the next row's parameters
                            // don't collide with them.
                            cmdDel.Parameters.Clear();
                        }
                    }
                    // Boucle d'insertion lreb
                    cmdDel.CommandText = "insert into stt_lreb (tablette, cpt, ratio, text, col, codeetbt, refere, compagny, exercice, date, montant,  utilise, lookup, cptpre, interco, lettrage, typ, datebrut, refaff) values (@tablette,@cpt,@ratio,@text,@col,@codeetbt,@refere,@compagny,@exercice,@date,@montant,@utilise,@lookup,@cptpre,@interco,@lettrage,@typ,@datebrut,  @refaff)";
                    // Only detail rows with a non-zero amount are inserted, so zero-amount lines
                    // are dropped.
                    foreach (DataRow row in bankPayData.Tables[1].Select("montant<>0"))
                    {
                        // tablette is sent as TinyInt and cpt and codeetbt as Char. The other
                        // parameter types are inferred from their values.
                        cmdDel.Parameters.AddWithValue("@tablette", row["tablette"]).SqlDbType = SqlDbType.TinyInt;
                        cmdDel.Parameters.AddWithValue("@cpt", row["cpt"]).SqlDbType = SqlDbType.Char;
                        cmdDel.Parameters.AddWithValue("@ratio", row["ratio"]);
                        cmdDel.Parameters.AddWithValue("@text", row["text"]);
                        cmdDel.Parameters.AddWithValue("@col", row["col"]);
                        var parameter1 = cmdDel.Parameters.AddWithValue("@refere", row["refere"]);
                        cmdDel.Parameters.AddWithValue("@codeetbt", row[StringPool.GetString(27911)]).SqlDbType = SqlDbType.Char;
                        cmdDel.Parameters.AddWithValue("@compagny", row["compagny"]);
                        cmdDel.Parameters.AddWithValue("@exercice", row["exercice"]);
                        cmdDel.Parameters.AddWithValue("@date", row["date"]);
                        cmdDel.Parameters.AddWithValue("@montant", row["montant"]);
                        cmdDel.Parameters.AddWithValue("@utilise", row["utilise"]);
                        cmdDel.Parameters.AddWithValue("@lookup", row["lookup"]);
                        cmdDel.Parameters.AddWithValue("@cptpre", row["cptpre"]);
                        cmdDel.Parameters.AddWithValue("@interco", row["interco"]);
                        cmdDel.Parameters.AddWithValue("@lettrage", row["lettrage"]);
                        cmdDel.Parameters.AddWithValue("@typ", row["typ"]);
                        cmdDel.Parameters.AddWithValue("@datebrut", row["datebrut"]);
                        cmdDel.Parameters.AddWithValue("@refaff", row["refaff"]);
                        if (!Api.SqlExec(cmdDel))
                        {
                            Api.SafeRollback(transaction);
                            connection.Connection.Close();
                            connection.Connection.Dispose();
                            return;
                        }
                        cmdDel.Parameters.Clear();
                    }
                }
                // Commit is reached only after every command has succeeded. isLoaded is set before
                // Close so HasPendingChanges returns false and the closing handler doesn't prompt.
                transaction.Commit();
                connection.Connection.Close();
                connection.Connection.Dispose();
                isLoaded = true;
                Close();
            }
        }
    }
}
