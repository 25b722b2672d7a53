/*
 * Saves the edits made in the sequences form to the database in a single transaction, and then
 * closes the form. SaveSequences first validates the current row, and it closes without writing
 * anything when there are no unsaved changes. It then checks gridTable for conflicting rows, and
 * it stops on the first conflict with that sequence row selected. The writes run in a fixed order:
 * deleted codes, deleted keys, added or modified sequenceTable rows, a follow-up statement for
 * kind C or P, and then added or modified grid rows. Any failed execution rolls everything back
 * and leaves the form open. The two FormClosed handlers release their child form, and
 * UpdateDetailControls adjusts two checkboxes for the current row.
 */
using MercatorApi;
using RennoRio.BoutonsPro;
using RennoRio.Forms.Billing;
using RennoRio.Forms.Booking;
using RennoRio.ICustomizers;
using RennoRio.Interfaces;
using RennoRio._BaseClasses;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace RennoRio.Forms.Param
{
    public partial class ParamSequencesForm : BaseForm, IExternalForm, IEditMenuNew, IEditMenuDuplicate, IEditMenuDelete, IEditMenuNewDuplicateDelete, IFileMenuExport, IFileMenuImport
    {
        /// <summary>
        /// Either every step below succeeds and is committed, or the method returns early with the
        /// form still open. The conflict check and the validation happen before any connection is
        /// opened.
        /// </summary>
        private void SaveSequences(object sender, EventArgs e)
        {
            // A failed validation ends the save without touching the database, and the form stays
            // open.
            if (!ValidateCurrentRow())
            {
                return;
            }
            // When nothing changed, the form closes directly and no connection is opened.
            if (!HasUnsavedChanges())
            {
                Close();
                return;
            }
            if (gridTable != null)
            {
                // The counter starts at -1 and is incremented before use, so it always equals the
                // index of tQRow2 in sequenceTable.Rows. It is used below as the binding position.
                var i = -1;
                foreach (DataRow tQRow2 in sequenceTable.Rows)
                {
                    i++;
                    // The code value is unquoted before it is formatted into the filter
                    // expression.
                    var value = Api.UnquoteSql(tQRow2[StringTable.StringPool.GetString(23601)].ToString());
                    var xFiltered = Api.DataTableFilter(gridTable, string.Format(StringTable.StringPool.GetString(367798), value));
                    foreach (DataRow xRow in xFiltered.Rows)
                    {
                        var xex = Convert.ToInt32(xRow[StringTable.StringPool.GetString(74378)]);
                        // Grid rows whose number is zero are never checked, so zeros can repeat
                        // freely.
                        if (xex == 0) continue;
                        var rows1 = xFiltered.Select(string.Format(StringTable.StringPool.GetString(1543155), value, xex));
                        // When one row or none matches both the code and this number, the row
                        // passes. With two or more matches, for example two grid rows for the same
                        // code both numbered 5, the save stops at the first such row.
                        if (rows1.Length <= 1) continue;
                        // Moving the position selects the sequence row that owns the conflict, and
                        // the actions tab is brought forward so the user sees it.
                        var w = (CurrencyManager)BindingContext[bindingSource];
                        if (w.Position != i)
                        {
                            w.Position = i;
                        }
                        tabControl.SelectedTab = actionsTabPage;
                        // The warning is shown in the current language. The return happens before
                        // any connection exists, so nothing has been written.
                        Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(1543214), StringTable.StringPool.GetString(1543283), StringTable.StringPool.GetString(1543360)));
                        return;
                    }
                }
            }

            // If Connection is null, the save ends without writing and the form stays open.
            var vTorlevikSqlConnection = new MercatorApi.MercatorSqlConnection(Globals.RepDataValue, true);
            if (vTorlevikSqlConnection.Connection == null) return;
            // Every command below is bound to this transaction, so a later failure also undoes the
            // deletes that already ran.
            var vSqlTransaction = vTorlevikSqlConnection.Connection.BeginTransaction();
            using (vSqlTransaction)
            {
                string mySqlUpdate;

                // The delete statement is assembled from pieces. An extra fragment is added for
                // every kind except C, and the kind itself is formatted in. A last fragment is
                // added only when the kind is neither C nor P, the actions tab is present in
                // tabControl, and gridTable exists.
                mySqlUpdate = StringTable.StringPool.GetString(1543459);
                if (sequenceKind != SequencesEnum.C)
                {
                    mySqlUpdate += StringTable.StringPool.GetString(1543651);
                }
                mySqlUpdate += string.Format(StringTable.StringPool.GetString(1543889), sequenceKind);

                if (sequenceKind != SequencesEnum.C && sequenceKind != SequencesEnum.P && actionsTabPage != null)
                {
                    if (tabControl.TabPages.Contains(actionsTabPage))
                    {
                        if (gridTable != null)
                        {
                            mySqlUpdate += StringTable.StringPool.GetString(1544159);
                        }
                    }
                }
                var vSqlCommand = new SqlCommand(mySqlUpdate, vTorlevikSqlConnection.Connection, vSqlTransaction);
                using (vSqlCommand)
                {
                    // The delete statement runs once per entry in deletedCodes, and its two
                    // parameters are rebuilt on each pass.
                    foreach (var xKVP in deletedCodes)
                    {
                        vSqlCommand.Parameters.Add(StringTable.StringPool.GetString(58946), SqlDbType.Char).Value = xKVP.Key;
                        if (sequenceKind == SequencesEnum.C)
                        {
                            // For C, the value stored with the deleted code is sent. Every other
                            // kind sends one of two fixed values, chosen by whether the kind is
                            // P.
                            vSqlCommand.Parameters.Add(StringTable.StringPool.GetString(1439), SqlDbType.Char).Value = xKVP.Value.ToString();
                        }
                        else
                        {
                            vSqlCommand.Parameters.Add(StringTable.StringPool.GetString(1439), SqlDbType.Char).Value = sequenceKind == SequencesEnum.P ? StringTable.StringPool.GetString(113909) : StringTable.StringPool.GetString(12802);
                        }
                        // This is refreshed before each execution so that it carries the key
                        // currently being deleted.
                        Api.ZstoperrorString2 = _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(708850), StringTable.StringPool.GetString(708917), StringTable.StringPool.GetString(708994)) + xKVP.Key;
                        if (!Api.SqlExec(vSqlCommand))
                        {
                            // On failure, the rollback undoes everything run so far in this
                            // transaction. The connection is closed and disposed, and the return
                            // skips the commit and the Close of the form.
                            Api.SafeRollback(vSqlTransaction);
                            vTorlevikSqlConnection.Connection.Close();
                            vTorlevikSqlConnection.Connection.Dispose();
                            return;
                        }
                        // Clearing the parameters lets the next code add the same parameter names
                        // to an empty collection.
                        vSqlCommand.Parameters.Clear();
                    }
                    // deletedKeys may be null, and then this step is skipped. When it runs, it
                    // reuses the same command and transaction with new text and a single parameter
                    // per key.
                    if (deletedKeys != null)
                    {
                        vSqlCommand.CommandText = StringTable.StringPool.GetString(1544331);
                        foreach (var xuri in deletedKeys)
                        {
                            vSqlCommand.Parameters.Add(StringTable.StringPool.GetString(30963), SqlDbType.Char).Value = xuri;
                            Api.ZstoperrorString2 = _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(708850), StringTable.StringPool.GetString(708917), StringTable.StringPool.GetString(708994)) + xuri;
                            if (!Api.SqlExec(vSqlCommand))
                            {
                                Api.SafeRollback(vSqlTransaction);
                                vTorlevikSqlConnection.Connection.Close();
                                vTorlevikSqlConnection.Connection.Dispose();
                                return;
                            }
                            vSqlCommand.Parameters.Clear();
                        }
                    }
                }
                // columnNames serves two purposes: its text completes the statement, and its
                // uppercased form decides below which columns receive a parameter.
                var xIntro = StringTable.StringPool.GetString(1544398) + columnNames;
                vSqlCommand = new SqlCommand(xIntro, vTorlevikSqlConnection.Connection, vSqlTransaction);
                using (vSqlCommand)
                {
                    foreach (DataRow vRow in sequenceTable.Rows)
                    {
                        // Only added or modified rows are written. Unchanged and deleted rows are
                        // skipped here.
                        if (vRow.RowState != DataRowState.Added && vRow.RowState != DataRowState.Modified) continue;
                        // The text is reset for each row because the replacements below change it
                        // for a single row only.
                        vSqlCommand.CommandText = xIntro;
                        var xSpecialCode = false;
                        // For a modified row whose value in this column equals its original value,
                        // three fragments are replaced in the text and xSpecialCode is set, so
                        // that column gets no parameter. For example, 7 to 7 triggers the
                        // replacement, while 7 to 8 keeps the full text. Added rows always keep
                        // the full text.
                        if (vRow.RowState != DataRowState.Added)
                        {
                            if (Api.ConvertToInt64(vRow[StringTable.StringPool.GetString(62046)]) == Api.ConvertToInt64(vRow[StringTable.StringPool.GetString(62046), DataRowVersion.Original]))
                            {
                                vSqlCommand.CommandText = vSqlCommand.CommandText.Replace(StringTable.StringPool.GetString(960612), StringTable.StringPool.GetString(1283)).Replace(StringTable.StringPool.GetString(1545292), StringTable.StringPool.GetString(1283)).Replace(StringTable.StringPool.GetString(1545309), StringTable.StringPool.GetString(1283));
                                xSpecialCode = true;
                            }
                        }
                        var xSpecialUri = false;
                        // This is the same treatment as above for a second column, and it is
                        // tracked by xSpecialUri.
                        if (vRow.RowState != DataRowState.Added)
                        {
                            if (Api.ConvertToInt64(vRow[StringTable.StringPool.GetString(960645)]) == Api.ConvertToInt64(vRow[StringTable.StringPool.GetString(960645), DataRowVersion.Original]))
                            {
                                vSqlCommand.CommandText = vSqlCommand.CommandText.Replace(StringTable.StringPool.GetString(960662), StringTable.StringPool.GetString(1283)).Replace(StringTable.StringPool.GetString(1545328), StringTable.StringPool.GetString(1283)).Replace(StringTable.StringPool.GetString(1545349), StringTable.StringPool.GetString(1283));
                                xSpecialUri = true;
                            }
                        }
                        // These three values are read once, before the kind-specific updates below
                        // change other columns of the same row.
                        var xPrestTabs = Convert.ToInt32(vRow[StringTable.StringPool.GetString(9782)]);
                        var xPrestCols = Convert.ToInt32(vRow[StringTable.StringPool.GetString(27682)]);
                        var xStock = Convert.ToBoolean(vRow[StringTable.StringPool.GetString(70142)]);
                        if (sequenceKind == SequencesEnum.C)
                        {
                            // For kind C, the column is set to true only when xPrestCols is 2 and
                            // xPrestTabs is at most 2. For example, cols 2 with tabs 3 gives
                            // false, and cols 1 with tabs 1 also gives false.
                            Api.SmartReplace(vRow, StringTable.StringPool.GetString(26513), xPrestCols == 2 && !(xPrestTabs > 2));
                            // When tabs is 3 and the stock flag is set, another column is emptied.
                            // A stock row also has a further column forced to false.
                            if (xPrestTabs == 3)
                            {
                                if (xStock)
                                {
                                    Api.SmartReplace(vRow, StringTable.StringPool.GetString(27826), "");
                                }
                            }
                            if (xStock) Api.SmartReplace(vRow, StringTable.StringPool.GetString(70114), false);
                        }
                        if (Globals.OptionsValue.Contains(StringTable.StringPool.GetString(179126)))
                        {
                            // When the option is present, a row keeps its column only if its tab
                            // value qualifies. Against the special parameter value, that means
                            // tabs of 2 or less. Otherwise it means tabs equal to the parameter
                            // parsed as an integer, so a value of "3" keeps only rows with tabs 3.
                            // A non-numeric parameter makes int.Parse throw.
                            if (!(Globals.ParamsMap[StringTable.StringPool.GetString(184262)] == StringTable.StringPool.GetString(184283) ? xPrestTabs <= 2 : xPrestTabs == int.Parse(Globals.ParamsMap[StringTable.StringPool.GetString(184262)])))
                            {
                                Api.SmartReplace(vRow, StringTable.StringPool.GetString(184247), false);
                            }
                        }
                        // For kinds C and P this stays 0, so the -1 and -2 substitutions below
                        // never apply to them.
                        var intPrestationType = 0;
                        if (sequenceKind != SequencesEnum.C && sequenceKind != SequencesEnum.P)
                        {
                            intPrestationType = Convert.ToInt32(vRow[StringTable.StringPool.GetString(1540299)]);
                        }
                        // The column list and the column names are both uppercased, so the match
                        // below ignores case.
                        var str1 = columnNames.ToString().ToUpper();
                        foreach (DataColumn xColumn in sequenceTable.Columns)
                        {
                            var xWhat = xColumn.ColumnName.ToUpper();
                            // One column is never sent as a parameter, and the two flagged columns
                            // are also skipped when their text was replaced above.
                            if (xWhat == StringTable.StringPool.GetString(1545372)) continue;
                            if (xSpecialCode && xWhat == StringTable.StringPool.GetString(960703)) continue;
                            if (xSpecialUri && xWhat == StringTable.StringPool.GetString(960716)) continue;

                            if (sequenceKind != SequencesEnum.C && sequenceKind != SequencesEnum.P)
                            {
                                // For kinds other than C and P, this column is sent as -1 when the
                                // type is 2 and as -2 when the type is 3, instead of the row's own
                                // value. Any other type falls through to the normal handling.
                                if (xWhat == StringTable.StringPool.GetString(1545397) && intPrestationType == 2)
                                {
                                    vSqlCommand.Parameters.Add(new SqlParameter(StringTable.StringPool.GetString(1545412), -1));
                                    continue;
                                }
                            }
                            if (sequenceKind != SequencesEnum.C && sequenceKind != SequencesEnum.P)
                            {
                                if (xWhat == StringTable.StringPool.GetString(1545397) && intPrestationType == 3)
                                {
                                    vSqlCommand.Parameters.Add(new SqlParameter(StringTable.StringPool.GetString(1545412), -2));
                                    continue;
                                }
                            }

                            // Columns whose names end with this suffix are always sent with the
                            // Image type, whether or not the column list names them.
                            if (xWhat.EndsWith(StringTable.StringPool.GetString(960733)))
                            {
                                vSqlCommand.Parameters.Add(new SqlParameter(StringTable.StringPool.GetString(84286) + xColumn.ColumnName, vRow[xColumn.ColumnName])).SqlDbType = SqlDbType.Image;
                                continue;
                            }
                            // Any other column gets a parameter only when its prefixed name
                            // appears in the column list followed by one of two strings. Columns
                            // missing from the list are sent without any parameter.
                            if (str1.Contains(StringTable.StringPool.GetString(84286) + xWhat + StringTable.StringPool.GetString(1283)) || str1.Contains(StringTable.StringPool.GetString(84286) + xWhat + StringTable.StringPool.GetString(16911)))
                            {
                                vSqlCommand.Parameters.Add(new SqlParameter(StringTable.StringPool.GetString(84286) + xColumn.ColumnName, vRow[xColumn.ColumnName]));
                            }
                        }

                        // An optional customizer can change the finished command, including its
                        // text and parameters, just before it runs.
                        var xUpdater = customizer as ISqlCommandUpdater;
                        if (xUpdater != null)
                        {
                            xUpdater.SqlCommandUpdate(vSqlCommand, this);
                        }
                        Api.ZstoperrorString2 = _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(709814), StringTable.StringPool.GetString(709875), StringTable.StringPool.GetString(709950)) + vRow[StringTable.StringPool.GetString(23601)].ToString();
                        if (!Api.SqlExec(vSqlCommand))
                        {
                            Api.SafeRollback(vSqlTransaction);
                            vTorlevikSqlConnection.Connection.Close();
                            vTorlevikSqlConnection.Connection.Dispose();
                            return;
                        }
                        // The parameters are cleared so the next row starts with an empty
                        // collection. The text is reset at the top of the loop.
                        vSqlCommand.Parameters.Clear();
                    }

                    // After all rows are written, C runs a follow-up statement against the
                    // configured database and P runs one built from localized text.
                    // Both run inside the same transaction.
                    if (sequenceKind == SequencesEnum.C)
                    {
                        // The configured database name is formatted into the statement text.
                        vSqlCommand.CommandText = string.Format(StringTable.StringPool.GetString(1545429), Globals.DatabaseNameValue);
                        if (!Api.SqlExec(vSqlCommand))
                        {
                            Api.SafeRollback(vSqlTransaction);
                            vTorlevikSqlConnection.Connection.Close();
                            vTorlevikSqlConnection.Connection.Dispose();
                            return;
                        }
                    }
                    else if (sequenceKind == SequencesEnum.P)
                    {
                        var xType = _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(1543214), StringTable.StringPool.GetString(1543283), StringTable.StringPool.GetString(1543360));
                        // The first character of xType is lowercased and the rest is kept, so
                        // "Abc" becomes "abc". Substring(0, 1) needs xType to have at least one
                        // character.
                        var xResult = _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(1545478), StringTable.StringPool.GetString(1545555), StringTable.StringPool.GetString(1545646)) + StringTable.StringPool.GetString(5243) + xType.Substring(0, 1).ToLower() + xType.Substring(1);
                        // The localized text is unquoted before it is spliced into the statement.
                        vSqlCommand.CommandText = StringTable.StringPool.GetString(1545729) + Api.UnquoteSql(xResult) + StringTable.StringPool.GetString(1546045);
                        if (!Api.SqlExec(vSqlCommand))
                        {
                            Api.SafeRollback(vSqlTransaction);
                            vTorlevikSqlConnection.Connection.Close();
                            vTorlevikSqlConnection.Connection.Dispose();
                            return;
                        }
                    }

                    // Grid rows are written last, in the same transaction, by one statement that
                    // is reused for each row.
                    if (gridTable != null)
                    {
                        vSqlCommand.CommandText = StringTable.StringPool.GetString(1546120);
                        foreach (DataRow vRow in gridTable.Rows)
                        {
                            if (vRow.RowState != DataRowState.Added && vRow.RowState != DataRowState.Modified) continue;
                            // A grid row is skipped when that column is empty, when its number is
                            // zero, or when no parentTable row matches the number.
                            if (vRow[StringTable.StringPool.GetString(27826)].ToString() == "") continue;
                            var xmx = Convert.ToInt32(vRow[StringTable.StringPool.GetString(74378)]);
                            if (xmx == 0) continue;
                            var xk = parentTable.Select(StringTable.StringPool.GetString(23590) + xmx.ToString());
                            if (xk.Length == 0) continue;
                            vSqlCommand.Parameters.AddWithValue(StringTable.StringPool.GetString(30963), vRow[StringTable.StringPool.GetString(4610)]).SqlDbType = SqlDbType.Char;
                            vSqlCommand.Parameters.AddWithValue(StringTable.StringPool.GetString(58946), vRow[StringTable.StringPool.GetString(23601)]).SqlDbType = SqlDbType.Char;

                            vSqlCommand.Parameters.AddWithValue(StringTable.StringPool.GetString(93470), xmx);
                            // Only the first 20 characters of the matched parent row's value are
                            // sent.
                            vSqlCommand.Parameters.AddWithValue(StringTable.StringPool.GetString(1546622), MercatorApi.Api.Left(xk[0][StringTable.StringPool.GetString(71970)].ToString(), 20)).SqlDbType = SqlDbType.Char;
                            vSqlCommand.Parameters.AddWithValue(StringTable.StringPool.GetString(93455), vRow[StringTable.StringPool.GetString(27826)]).SqlDbType = SqlDbType.Char;
                            if (!Api.SqlExec(vSqlCommand))
                            {
                                Api.SafeRollback(vSqlTransaction);
                                vTorlevikSqlConnection.Connection.Close();
                                vTorlevikSqlConnection.Connection.Dispose();
                                return;
                            }
                            vSqlCommand.Parameters.Clear();
                        }
                    }
                }
                // The commit is reached only when every execution above succeeded.
                vSqlTransaction.Commit();
                vTorlevikSqlConnection.Connection.Close();
                vTorlevikSqlConnection.Connection.Dispose();
                // The post-save refresh runs only after a commit. Either a tunnel command carrying
                // the current language is sent, or, when the flag is set instead, the menu is
                // rebuilt.
                if (Globals.TunnelInstance != null)
                {
                    var xx = string.Format(StringTable.StringPool.GetString(1546633), Globals.Langue);
                    Globals.TunnelInstance.DoCmd(xx, true);
                }
                else if (Globals.IsMajuroFlag)
                {
                    Globals.StarterMainFormInstance.MajuroCreateMenu(true);
                }
                // IsCommitted is set only on this successful path, before the form closes.
                IsCommitted = true;
                Close();
            }
        }

        /// <summary>
        /// The handler detaches itself and clears bookingForm, so a later open starts from a null
        /// reference, and it re-enables the open button.
        /// </summary>
        private void OnBookingFormClosed(object sender, FormClosedEventArgs e)
        {
            bookingForm.FormClosed -= OnBookingFormClosed;
            bookingForm = null;
            openButton.Enabled = true;
        }

        /// <summary>
        /// This handler does the same as the booking handler, for the billing form.
        /// </summary>
        private void OnBillingFormClosed(object sender, FormClosedEventArgs e)
        {
            billingForm.FormClosed -= OnBillingFormClosed;
            billingForm = null;
            openButton.Enabled = true;
        }

        /// <summary>
        /// A position of -1 means there is no current row, so nothing changes. Rows whose value is
        /// not 4 also leave both checkboxes as they are.
        /// </summary>
        private void UpdateDetailControls(object sender, EventArgs e)
        {
            var objmanager = (CurrencyManager)BindingContext[bindingSource];
            var intPosition = objmanager.Position;
            if (intPosition == -1)
            {
                return;
            }
            var intValue = Convert.ToInt32(sequenceTable.Rows[intPosition][StringTable.StringPool.GetString(9782)]);
            if (intValue == 4)
            {
                var vCodeSel = Convert.ToInt32(typeComboBox.SelectedValue);
                // The active box is enabled only when the type is 1 and the row's flag is false,
                // and the hidden box is shown only when the type is 1.
                activeCheckBox.Enabled = vCodeSel == 1 && (!Convert.ToBoolean(sequenceTable.Rows[intPosition][StringTable.StringPool.GetString(1542635)]));
                checkBoxHidden.Visible = vCodeSel == 1;
            }
        }
    }
}
