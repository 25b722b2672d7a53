/*
 * Turns the imported bank lines into accounting bookings inside one SQL transaction. If any
 * CodaTable row still matches the pooled filter, the handler only focuses that row and stops.
 * Otherwise it disables buttonXPro, optionally runs two update passes per account type (general,
 * client, supplier), and gives the selected lines fixed-width reference data from two queries. It
 * then opens a booking per statement, or per date group of a statement, fills its lines, and saves
 * each one. Any failure rolls back and re-enables the button; after commit it archives the source
 * files and opens the new booking or bookings.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Text;
using System.Windows.Forms;
using MercatorApi;
using MercatorController;
using RennoRio._BaseClasses;
using RennoRio.Engine.Cpta;
using RennoRio.Sig;
using RennoRio.Validators;
using RennoRio.Wait;

namespace RennoRio.Forms.Accounting
{
    public partial class AccountingBankCodaForm : BaseForm
    {
        /// <summary>
        /// Event handler: sender and e are not read. Everything the method works on comes from
        /// CodaTable, bankDataSet, the combo and grid controls, and Globals.
        /// </summary>
        private void ImportCodaLines(object sender, EventArgs e)
        {
            // A non-empty match blocks the whole import. Only the first matching row is brought to
            // the user's attention, and nothing is written to the database in that case.
            var rows = CodaTable.Select(StringTable.StringPool.GetString(1042559));

            if (rows.Length != 0)
            {
                // The combo is reassigned only when it has no value or its string form differs
                // from the row's column, so a selection that already matches is left alone.
                if (accountComboBox.SelectedValue == null || accountComboBox.SelectedValue.ToString() != rows[0][StringTable.StringPool.GetString(27826)].ToString()) accountComboBox.SelectedValue = rows[0][StringTable.StringPool.GetString(27826)];

                // When no grid row maps to the data row, the handler returns without moving focus.
                // This happens before buttonXPro is disabled, so the button keeps its state.
                var gridRow = Api.DataGridViewRowFromDataRow(bankGrid, rows[0]);
                if (gridRow == null)
                    return;
                // The column tested here is the same one read later as accountType. A value of 0
                // puts the cursor on that column itself; any other value puts it on the column
                // whose first ten characters are later sent as the account parameter.
                if (Convert.ToInt32(rows[0][StringTable.StringPool.GetString(30352)]) == 0)
                    bankGrid.CurrentCell = gridRow.Cells[StringTable.StringPool.GetString(30352)];
                else
                    bankGrid.CurrentCell = gridRow.Cells[StringTable.StringPool.GetString(1037063)];
                bankGrid.Focus();
                return;
            }

            // From here on, every early return sets buttonXPro back to enabled. The successful
            // path closes the form instead.
            buttonXPro.Enabled = false;

            // The first update pass is skipped when this parameter equals one pooled value. When
            // it equals another pooled value, the pass runs without asking; for any other value, a
            // yes/no question in the user's language decides.
            if (Globals.ParamsMap[StringTable.StringPool.GetString(1037072)] != StringTable.StringPool.GetString(10951))
            {
                // These are the lines the first pass may update; an empty selection skips the pass
                // and its prompt.
                rows = bankDataSet.Tables[StringTable.StringPool.GetString(1036783)].Select(StringTable.StringPool.GetString(1042682));
                if (rows.Length > 0)
                {
                    if (Globals.ParamsMap[StringTable.StringPool.GetString(1037072)] == StringTable.StringPool.GetString(1878) || Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(1042789), StringTable.StringPool.GetString(1042858), StringTable.StringPool.GetString(1042955))))
                    {
                        // One SQL text per account type is built up front and reused for every
                        // row. Each '!'-separated entry of generalFields adds a fragment that
                        // embeds the field name and the field's declared length from the
                        // signature. Empty entries are dropped, so "A!!B" gives two fragments.
                        // Concatenating onto the null start works because C# treats null as empty
                        // in string concatenation.
                        var generalSig = _SigsStatic.SigByModule(_SigEnum.GEN);
                        string generalSql = null;
                        // When generalFields is null, generalSql stays null and every type-1 row
                        // of this pass is skipped by the null check below.
                        if (generalFields != null)
                            foreach (var field in generalFields.Split(new[] { '!' }, StringSplitOptions.RemoveEmptyEntries))
                                generalSql += StringTable.StringPool.GetString(1043076) + field + StringTable.StringPool.GetString(1043206) + field + StringTable.StringPool.GetString(1043277) + generalSig.FieldList[field].Length + StringTable.StringPool.GetString(1043318);

                        // Built the same way as the general SQL, from clientFields and the client
                        // signature; it serves type-2 rows.
                        var clientSig = _SigsStatic.SigByModule(_SigEnum.CLI);
                        string clientSql = null;
                        if (clientFields != null)
                            foreach (var field in clientFields.Split(new[] { '!' }, StringSplitOptions.RemoveEmptyEntries))
                                clientSql += StringTable.StringPool.GetString(1043405) + field + StringTable.StringPool.GetString(1043535) + field + StringTable.StringPool.GetString(1043277) + clientSig.FieldList[field].Length + StringTable.StringPool.GetString(1043606);

                        // Built the same way from supplierFields and the supplier signature; it
                        // serves type-3 rows.
                        var supplierSig = _SigsStatic.SigByModule(_SigEnum.FOU);
                        string supplierSql = null;
                        if (supplierFields != null)
                            foreach (var field in supplierFields.Split(new[] { '!' }, StringSplitOptions.RemoveEmptyEntries))
                                supplierSql += StringTable.StringPool.GetString(1043693) + field + StringTable.StringPool.GetString(1043823) + field + StringTable.StringPool.GetString(1043277) + supplierSig.FieldList[field].Length + StringTable.StringPool.GetString(1043894);

                        // The bar is sized to all candidate rows and advanced once per row,
                        // including rows that are skipped afterwards.
                        Progress.ProgressCreate(rows.Length);
                        foreach (var row in rows)
                        {
                            Progress.ProgressIncrement(1);
                            var account = row[StringTable.StringPool.GetString(1043981)].ToString();
                            // A row is skipped when its account already matches a row of the
                            // statement table, looked up by the pooled filter with the account
                            // passed through Api.UnquoteSql.
                            var existing = bankDataSet.Tables[StringTable.StringPool.GetString(1036804)].Select(string.Format(StringTable.StringPool.GetString(1037933), Api.UnquoteSql(account)));
                            if (existing.Length > 0)
                                continue;

                            // Only types 1, 2 and 3 with their field list set and the row's skip
                            // flag false get an SQL text; any other combination leaves sql null.
                            var accountType = Convert.ToInt32(row[StringTable.StringPool.GetString(30352)]);
                            var skip = Convert.ToBoolean(row[StringTable.StringPool.GetString(1044006)]);
                            string sql = null;
                            if (accountType == 1 && generalFields != null && !skip)
                                sql = generalSql;
                            else if (accountType == 2 && clientFields != null && !skip)
                                sql = clientSql;
                            else if (accountType == 3 && supplierFields != null && !skip)
                                sql = supplierSql;
                            if (sql == null)
                                continue;

                            // The command has no connection of its own; Api.SqlExec runs it
                            // against Globals.RepDataValue. This happens before the booking
                            // transaction exists, so a later rollback does not undo these updates.
                            using (var command = new SqlCommand(sql))
                            {
                                command.Parameters.Clear();
                                // Only the first ten characters of the column are sent, typed as
                                // Char.
                                command.Parameters.AddWithValue(StringTable.StringPool.GetString(1044023), Api.Left(row[StringTable.StringPool.GetString(1037063)].ToString(), 10)).SqlDbType = SqlDbType.Char;
                                
                                // Tentative de récupérer le code BIC dans l’IBAN, au besoin.
                                if (!account.Contains(StringTable.StringPool.GetString(70254)))
                                    if (ControlValidator.ValidateCompanyNumber(row[StringTable.StringPool.GetString(1044034)].ToString(), true))
                                        account += StringTable.StringPool.GetString(70254) + row[StringTable.StringPool.GetString(1044034)].ToString();
                                // This second attempt runs only when the first one appended
                                // nothing. For a value with the pooled prefix that is 16
                                // characters long once two pooled characters are removed,
                                // Substring(4, 3) takes the fifth to seventh characters and
                                // xFunctions.xBicBe turns them into the part appended after the
                                // separator.
                                if (account.StartsWith(StringTable.StringPool.GetString(249857)))
                                    if (!account.Contains(StringTable.StringPool.GetString(70254)))
                                        if (account.Replace(StringTable.StringPool.GetString(100433), "").Replace(StringTable.StringPool.GetString(5243), "").Length == 16)
                                            account += StringTable.StringPool.GetString(70254) + xFunctions.xBicBe(account.Replace(StringTable.StringPool.GetString(100433), "").Replace(StringTable.StringPool.GetString(5243), "").Substring(4, 3));
                                // The account, possibly extended by one of the two steps above, is
                                // the second Char parameter.
                                command.Parameters.AddWithValue(StringTable.StringPool.GetString(1044053), account).SqlDbType = SqlDbType.Char;

                                // The row's flag column is set to false only when the statement
                                // succeeds; on failure it keeps its value and the loop goes on to
                                // the next row.
                                if (Api.SqlExec(Globals.RepDataValue, command))
                                    row[StringTable.StringPool.GetString(1037093)] = false;
                            }
                        }
                        // The progress bar is created and destroyed only inside the confirmed
                        // branch, so a skipped pass leaves no bar behind.
                        Progress.ProgressDestroy();
                    }
                }
            }

            // The second pass is gated by its own parameter in the same way: one pooled value
            // skips it, another runs it silently, and any other value asks first.
            if (Globals.ParamsMap[StringTable.StringPool.GetString(1037147)] != StringTable.StringPool.GetString(10951))
            {
                // These lines are the candidates for the second pass, chosen by their own pooled
                // filter.
                rows = bankDataSet.Tables[StringTable.StringPool.GetString(1036783)].Select(StringTable.StringPool.GetString(1044080));
                if (rows.Length > 0)
                {
                    if (Globals.ParamsMap[StringTable.StringPool.GetString(1037147)] == StringTable.StringPool.GetString(1878) || Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(1044163), StringTable.StringPool.GetString(1044226), StringTable.StringPool.GetString(1044321))))
                    {
                        // Each SQL text is built only when the signature's FieldList contains the
                        // pooled key. The key's declared length is spliced between two fixed
                        // parts; otherwise the text stays null.
                        var generalSig = _SigsStatic.SigByModule(_SigEnum.GEN);
                        string generalSql = null;
                        if (generalSig.FieldList.ContainsKey(StringTable.StringPool.GetString(1037206)))
                            generalSql = StringTable.StringPool.GetString(1044428) + generalSig.FieldList[StringTable.StringPool.GetString(1037206)].Length + StringTable.StringPool.GetString(1044499);

                        var clientSig = _SigsStatic.SigByModule(_SigEnum.CLI);
                        string clientSql = null;
                        if (clientSig.FieldList.ContainsKey(StringTable.StringPool.GetString(1037168)))
                            clientSql = StringTable.StringPool.GetString(1044536) + clientSig.FieldList[StringTable.StringPool.GetString(1037168)].Length + StringTable.StringPool.GetString(1044607);

                        var supplierSig = _SigsStatic.SigByModule(_SigEnum.FOU);
                        string supplierSql = null;
                        if (supplierSig.FieldList.ContainsKey(StringTable.StringPool.GetString(1037187)))
                            supplierSql = StringTable.StringPool.GetString(1044644) + supplierSig.FieldList[StringTable.StringPool.GetString(1037187)].Length + StringTable.StringPool.GetString(1044715);

                        Progress.ProgressCreate(rows.Length);
                        foreach (var row in rows)
                        {
                            Progress.ProgressIncrement(1);

                            // A type is handled only when the first pass's field list for that
                            // type is set and the matching SQL text exists. Rows of any other
                            // type, or with either value null, are skipped.
                            var accountType = Convert.ToInt32(row[StringTable.StringPool.GetString(30352)]);
                            string sql = null;
                            if (accountType == 1 && generalFields != null)
                                sql = generalSql;
                            else if (accountType == 2 && clientFields != null)
                                sql = clientSql;
                            else if (accountType == 3 && supplierFields != null)
                                sql = supplierSql;
                            if (sql == null)
                                continue;

                            using (var command = new SqlCommand(sql))
                            {
                                command.Parameters.Clear();
                                command.Parameters.AddWithValue(StringTable.StringPool.GetString(1044023), Api.Left(row[StringTable.StringPool.GetString(1037063)].ToString(), 10)).SqlDbType = SqlDbType.Char;
                                // The second parameter is the row's column value, sent unchanged
                                // as Char, unlike the truncated first parameter.
                                command.Parameters.AddWithValue(StringTable.StringPool.GetString(741336), row[StringTable.StringPool.GetString(17453)]).SqlDbType = SqlDbType.Char;

                                // A successful update clears this pass's own flag column; a failed
                                // one leaves it as it was.
                                if (Api.SqlExec(Globals.RepDataValue, command))
                                    row[StringTable.StringPool.GetString(1037225)] = false;
                            }
                        }
                        Progress.ProgressDestroy();
                    }
                }
            }

            // First lookup per selected line. The query text is the pooled prefix, the database
            // name and a pooled suffix, with the account type, the full account column and the
            // amount as parameters. A null result aborts the import, while updates already made by
            // the two passes stay in place.
            foreach (var line in bankDataSet.Tables[StringTable.StringPool.GetString(1036783)].Select(StringTable.StringPool.GetString(1044752)))
            {
                var result = Api.Zselect(Globals.RepDataValue, StringTable.StringPool.GetString(153529) + Globals.DatabaseNameValue + StringTable.StringPool.GetString(1044809), new MercatorSqlParam(StringTable.StringPool.GetString(1039718), line[StringTable.StringPool.GetString(30352)]), new MercatorSqlParam(StringTable.StringPool.GetString(1044023), line[StringTable.StringPool.GetString(1037063)], SqlDbType.Char), new MercatorSqlParam(StringTable.StringPool.GetString(1044910), line[StringTable.StringPool.GetString(877839)]));
                if (result == null)
                {
                    buttonXPro.Enabled = true;
                    return;
                }

                // The four columns are overwritten only when the flag in the second result table
                // equals 1. Widths are 3, 5, 10 and 10; for example, 7 becomes "  7" and 1234
                // becomes "      1234". PadLeft and PadRight never shorten a value, so a wider
                // value takes more than its slot.
                if (Convert.ToInt32(result.Tables[1].Rows[0][StringTable.StringPool.GetString(1044927)]) == 1)
                {
                    line[StringTable.StringPool.GetString(26547)] = Convert.ToInt32(result.Tables[0].Rows[0][StringTable.StringPool.GetString(26547)]).ToString().PadLeft(3);
                    line[StringTable.StringPool.GetString(23601)] = result.Tables[0].Rows[0][StringTable.StringPool.GetString(23601)].ToString().PadRight(5); // String(5)
                    line[StringTable.StringPool.GetString(26560)] = Convert.ToInt64(result.Tables[0].Rows[0][StringTable.StringPool.GetString(26560)]).ToString().PadLeft(10);
                    line[StringTable.StringPool.GetString(27911)] = result.Tables[0].Rows[0][StringTable.StringPool.GetString(27911)].ToString().PadRight(10);
                }
            }

            // The second lookup appends one fixed-width chunk per result row to the same four
            // columns. A 5-character reference plus two result rows gives 15 characters, or three
            // slots. The identifier step below walks these strings 5 and 10 characters at a time,
            // so the widths must match.
            foreach (var line in bankDataSet.Tables[StringTable.StringPool.GetString(1036783)].Select(StringTable.StringPool.GetString(1044752)))
            {
                var result = Api.Zselect(Globals.RepDataValue, StringTable.StringPool.GetString(153529) + Globals.DatabaseNameValue + StringTable.StringPool.GetString(1044940), new MercatorSqlParam(StringTable.StringPool.GetString(1039718), line[StringTable.StringPool.GetString(30352)]), new MercatorSqlParam(StringTable.StringPool.GetString(1044023), line[StringTable.StringPool.GetString(1037063)], SqlDbType.Char), new MercatorSqlParam(StringTable.StringPool.GetString(1044910), line[StringTable.StringPool.GetString(877839)]));
                if (result == null)
                {
                    buttonXPro.Enabled = true;
                    return;
                }

                foreach (DataRow resultRow in result.Tables[0].Rows)
                {
                    line[StringTable.StringPool.GetString(26547)] += Convert.ToInt32(resultRow[StringTable.StringPool.GetString(26547)]).ToString().PadLeft(3); 
                    line[StringTable.StringPool.GetString(23601)] += resultRow[StringTable.StringPool.GetString(23601)].ToString().PadRight(5); // String(5)
                    line[StringTable.StringPool.GetString(26560)] += Convert.ToInt64(resultRow[StringTable.StringPool.GetString(26560)]).ToString().PadLeft(10);
                    line[StringTable.StringPool.GetString(27911)] += resultRow[StringTable.StringPool.GetString(27911)].ToString().PadRight(10);
                }
            }

            // addDescription decides whether each booking line also gets the full, untruncated
            // description. descriptionLength caps the short description copied from the bank line.
            var addDescription = Globals.EngineCptaInstance.FieldListLignes.ContainsKey(StringTable.StringPool.GetString(1045047));
            var descriptionLength = Globals.EngineCptaInstance.FieldListLignes[StringTable.StringPool.GetString(274489)].Length;

            // The wait window stays up through the whole booking loop and is cleared before the
            // final message. The early return for an empty selection also clears it first.
            WaitStatic.WaitWindow(Api.Iif_langue(Globals.Langue, 6));

            var bookingKeys = new StringBuilder();

            int bookingCount = 0;
            // These lines are used only for the empty check and for lastDate. The booking loop
            // below reads every bank line and applies its own conditions.
            var bankLines = bankDataSet.Tables[StringTable.StringPool.GetString(1036783)].Select(StringTable.StringPool.GetString(1045066));
            if (bankLines.Length == 0)
            {
                WaitStatic.WaitClear();
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(1047045), StringTable.StringPool.GetString(1047110), StringTable.StringPool.GetString(1047185)));
                buttonXPro.Enabled = true;
                return;
            }
            // lastDate is the date of the last selected line. It becomes the only booking date for
            // statements whose type is neither of the two grouped types.
            var lastDate = Convert.ToDateTime(bankLines[bankLines.Length - 1][StringTable.StringPool.GetString(1037262)]);
            // The import stops, with the button re-enabled, when no connection could be opened.
            var connection = new MercatorSqlConnection(Globals.RepDataValue, true);
            if (connection.Connection == null)
            {
                buttonXPro.Enabled = true;
                return;
            }

            // Every booking is saved inside this single transaction. Any failure below calls
            // RollbackAndCloseConnection, so either all bookings of the run are committed or none
            // are.
            using (var transaction = connection.Connection.BeginTransaction())
            {
                // The bar is sized to the selected bank lines but advances only for lines that
                // actually become booking lines.
                Progress.ProgressCreate(bankLines.Length);

                foreach (DataRow statement in bankDataSet.Tables[StringTable.StringPool.GetString(1036804)].Rows)
                {
                    var statementType = statement[StringTable.StringPool.GetString(1045089)].ToString();
                    DataTable dates;
                    // For the two grouped types, the statement's lines are split by the distinct
                    // values of the grouping column, and each group gets the date computed by the
                    // pooled aggregate over its own lines. For example, group values 12 and 13
                    // give two bookings.
                    if (statementType == StringTable.StringPool.GetString(1045106) || statementType == StringTable.StringPool.GetString(1045121))
                    {
                        var statementLines = Api.DataTableFilter(bankDataSet.Tables[StringTable.StringPool.GetString(1036783)], string.Format(StringTable.StringPool.GetString(1037933), statement[StringTable.StringPool.GetString(27826)]));
                        dates = new DataView(statementLines).ToTable(true, new[] { StringTable.StringPool.GetString(1036827) });
                        dates.Columns.Add(StringTable.StringPool.GetString(33195), typeof(DateTime));

                        foreach (DataRow dateRow in dates.Rows)
                            dateRow[StringTable.StringPool.GetString(33195)] = Api.ConvertToDateTime(statementLines.Compute(StringTable.StringPool.GetString(1045138), string.Format(StringTable.StringPool.GetString(1045163), dateRow[StringTable.StringPool.GetString(1036827)])));
                    }
                    else
                    {
                        // Ungrouped statements get a single pseudo-group 0 dated lastDate, so one
                        // booking covers all of their lines.
                        dates = new DataTable();
                        dates.Columns.Add(StringTable.StringPool.GetString(1036827), typeof(int));
                        dates.Columns.Add(StringTable.StringPool.GetString(33195), typeof(DateTime));
                        dates.Rows.Add(0, lastDate);
                    }

                    foreach (DataRow dateRow in dates.Rows)
                    {
                        // One booking is opened per date group, bound to the shared transaction.
                        // An error message from the engine rolls everything back and is shown
                        // after the statement's column value.
                        var booking = BookingEngine.OpenBooking(3, statement[StringTable.StringPool.GetString(1045186)].ToString(), false, "", BookingEngine.ContextEnum.BankFin, transaction);
                        if (!string.IsNullOrEmpty(booking.errorMessage))
                        {
                            RollbackAndCloseConnection(transaction, connection.Connection);
                            Dialogs.Stop(statement[StringTable.StringPool.GetString(1045186)].ToString() + StringTable.StringPool.GetString(5496) + booking.errorMessage, this);
                            buttonXPro.Enabled = true;
                            return;
                        }

                        // Only for the first grouped type does the group value become the
                        // booking's first piece number; the other types leave the engine's
                        // numbering untouched.
                        if (statementType == StringTable.StringPool.GetString(1045106))
                            booking.FirstPieceNumber = Convert.ToInt64(dateRow[StringTable.StringPool.GetString(1036827)]);

                        // The date goes into the footer first, and the period is then derived from
                        // that same date.
                        booking.PIEDS_C[StringTable.StringPool.GetString(33195)] = dateRow[StringTable.StringPool.GetString(33195)];
                        booking.PeriodFromDate(Convert.ToDateTime(dateRow[StringTable.StringPool.GetString(33195)]));

                        // The journal code is the first three characters of the footer column,
                        // trimmed; it is used only to build bookingKeys.
                        var journal = Api.Left(booking.PIEDS_C[StringTable.StringPool.GetString(70151)].ToString(), 3).Trim();
                        // All bank lines are scanned, and only those of the current statement are
                        // used: for grouped types only lines of this group, then only lines whose
                        // include flag is true and whose amount is non-zero once rounded to
                        // DEC_DEV_C (0.004 with two decimals is skipped). A group whose lines are
                        // all filtered out still goes through UpdateAmounts and ValidateAndSave.
                        foreach (DataRow line in bankDataSet.Tables[StringTable.StringPool.GetString(1036783)].Rows)
                        {
                            if (line[StringTable.StringPool.GetString(27826)].ToString() == statement[StringTable.StringPool.GetString(27826)].ToString())
                            {
                                if ((statementType != StringTable.StringPool.GetString(1045106) && statementType != StringTable.StringPool.GetString(1045121)) || Convert.ToInt32(line[StringTable.StringPool.GetString(1036827)]) == Convert.ToInt32(dateRow[StringTable.StringPool.GetString(1036827)]))
                                {
                                    if (Convert.ToBoolean(line[StringTable.StringPool.GetString(1037294)]))
                                    {
                                        if (Math.Round(Convert.ToDouble(line[StringTable.StringPool.GetString(877839)]), Globals.DEC_DEV_C) != 0)
                                        {
                                            Progress.ProgressIncrement(1);

                                            // The line's file name is added to the footer text,
                                            // after the pooled separator when the text is not
                                            // empty. It is not added when it already occurs there
                                            // as a substring, so a repeated file is listed once.
                                            if (!booking.PIEDS_C[StringTable.StringPool.GetString(30407)].ToString().Contains(Api.JustFName(line[StringTable.StringPool.GetString(1045201)].ToString())))
                                                booking.PIEDS_C[StringTable.StringPool.GetString(30407)] = booking.PIEDS_C[StringTable.StringPool.GetString(30407)].ToString().TrimEnd() + (booking.PIEDS_C[StringTable.StringPool.GetString(30407)].ToString().TrimEnd() != "" ? StringTable.StringPool.GetString(1280) : "") + Api.JustFName(line[StringTable.StringPool.GetString(1045201)].ToString());
                                            // InsertAccount fills the new line from the account
                                            // type's signature and the account code. Its error
                                            // leads to a rollback without a message.
                                            var lineIndex = booking.AppendLine();
                                            var sig = _SigsStatic.SigByAccountType(Convert.ToInt32(line[StringTable.StringPool.GetString(30352)]));

                                            booking.InsertAccount(sig, line[StringTable.StringPool.GetString(1037063)].ToString(), booking.LIGNES_C.Rows[lineIndex]);
                                            if (!string.IsNullOrEmpty(booking.errorMessage))
                                            {
                                                RollbackAndCloseConnection(transaction, connection.Connection);
                                                buttonXPro.Enabled = true;
                                                return;
                                            }

                                            // The line gets its date and amount. The description
                                            // comes from the line's own column when that is not
                                            // empty. Otherwise, when the flag column is false, it
                                            // comes from the bank text cut to descriptionLength;
                                            // when the flag is true, the value set by
                                            // InsertAccount is kept.
                                            booking.LIGNES_C.Rows[lineIndex][StringTable.StringPool.GetString(33195)] = line[StringTable.StringPool.GetString(1037262)];
                                            booking.LIGNES_C.Rows[lineIndex][StringTable.StringPool.GetString(60286)] = line[StringTable.StringPool.GetString(877839)];
                                            if (line[StringTable.StringPool.GetString(135729)].ToString() != "")
                                                booking.LIGNES_C.Rows[lineIndex][StringTable.StringPool.GetString(30386)] = line[StringTable.StringPool.GetString(135729)];
                                            else if (!Convert.ToBoolean(line[StringTable.StringPool.GetString(1039866)]))
                                                booking.LIGNES_C.Rows[lineIndex][StringTable.StringPool.GetString(30386)] = Api.Left(line[StringTable.StringPool.GetString(1045216)].ToString(), descriptionLength);
                                            if (addDescription)
                                                booking.LIGNES_C.Rows[lineIndex][StringTable.StringPool.GetString(1045239)] = line[StringTable.StringPool.GetString(1045216)].ToString();

                                            // The amount is treated as including VAT. With 121 and
                                            // a rate of 21: 121 * (1 - 1/1.21) = 21, rounded to
                                            // the footer's decimal count. A code missing from
                                            // TVACODES gives a rate of 0 and a VAT of 0.
                                            if (booking.LIGNES_C.Rows[lineIndex][StringTable.StringPool.GetString(61836)].ToString() != "") // if a tvacode has been set, compute tva value
                                            {
                                                // Calculate automatic VAT
                                                double vatRate = 0;
                                                var vatCodes = booking.TVACODES.Select(string.Format(StringTable.StringPool.GetString(72234), Api.UnquoteSql(booking.LIGNES_C.Rows[lineIndex][StringTable.StringPool.GetString(61836)].ToString())));
                                                if (vatCodes.Length > 0)
                                                    vatRate = Convert.ToDouble(vatCodes[0][StringTable.StringPool.GetString(72325)]);
                                                booking.LIGNES_C.Rows[lineIndex][StringTable.StringPool.GetString(60733)] = Math.Round(Convert.ToDouble(line[StringTable.StringPool.GetString(877839)]) * (1 - (1 / (1 + (vatRate / 100)))), Convert.ToInt32(booking.PIEDS_C[StringTable.StringPool.GetString(26571)]));
                                            }

                                            // The handler runs after the line is filled but before
                                            // the identifier check. The check below therefore
                                            // reads the line as the handler left it.
                                            if (lineInsertedHandler != null)
                                                lineInsertedHandler(this, new LineInsertedInLignesCEventArgs(line, booking.LIGNES_C.Rows[lineIndex]));

                                            if (Convert.ToBoolean(booking.LIGNES_C.Rows[lineIndex][StringTable.StringPool.GetString(72163)])) // must associate a pid with this line
                                            {
                                                if (line[StringTable.StringPool.GetString(23601)].ToString() != "") // but do it only if it comes from an original pid.
                                                {
                                                    // Retrieve pid
                                                    using (var command = new SqlCommand(StringTable.StringPool.GetString(153529) + Globals.DatabaseNameValue + StringTable.StringPool.GetString(1045258)))
                                                    {
                                                        command.Transaction = transaction;
                                                        var idResult = Api.Zselect(connection.Connection, command);
                                                        if (idResult == null)
                                                        {
                                                            RollbackAndCloseConnection(transaction, connection.Connection);
                                                            buttonXPro.Enabled = true;
                                                            return;
                                                        }

                                                        var newId = Convert.ToInt64(idResult.Tables[0].Rows[0][StringTable.StringPool.GetString(1045309)]);

                                                        var pidSql = new StringBuilder();
                                                        // The first statement ties the new identifier to
                                                        // this booking line. Its value combines
                                                        // EngineIdentifier with the line's key column.
                                                        pidSql.AppendFormat(StringTable.StringPool.GetString(1045330), Globals.SpIdValue, booking.EngineIdentifier + booking.LIGNES_C.Rows[lineIndex][StringTable.StringPool.GetString(27911)].ToString(), statement[StringTable.StringPool.GetString(1045186)], booking.LIGNES_C.Rows[lineIndex][StringTable.StringPool.GetString(27911)], newId); // original pid has no sub-key

                                                        var references = line[StringTable.StringPool.GetString(23601)].ToString();
                                                        var numbers = line[StringTable.StringPool.GetString(26560)].ToString();
                                                        var keys = line[StringTable.StringPool.GetString(27911)].ToString();
                                                        var subKey = 1; // sub-key
                                                        // Each pass consumes one 5-character reference slot
                                                        // together with the matching 10-character number and
                                                        // key slots, and numbers the sub-keys from 1. For
                                                        // example, a 10-character reference string gives
                                                        // sub-keys 1 and 2. Numbers are trimmed and keys are
                                                        // not. Substring needs each slot to exist in all
                                                        // three strings, which the fixed widths above
                                                        // provide.
                                                        while (references != "")
                                                        {
                                                            pidSql.AppendFormat(StringTable.StringPool.GetString(1045550), Globals.SpIdValue, booking.EngineIdentifier + booking.LIGNES_C.Rows[lineIndex][StringTable.StringPool.GetString(27911)].ToString(), references.Substring(0, 5), numbers.Substring(0, 10).Trim(), keys.Substring(0, 10), newId, subKey);
                                                            references = references.Substring(5);
                                                            numbers = numbers.Substring(10);
                                                            keys = keys.Substring(10);
                                                            subKey++;
                                                        }
                                                        // All identifier statements go to the server as one
                                                        // batch in the transaction; a failure rolls back the
                                                        // whole import.
                                                        command.CommandText = pidSql.ToString();

                                                        if (!Api.SqlExec(connection, command))
                                                        {
                                                            RollbackAndCloseConnection(transaction, connection.Connection);
                                                            buttonXPro.Enabled = true;
                                                            return;
                                                        }

                                                        // The line keeps the new identifier, copies its
                                                        // amount into one column, and stores the amount
                                                        // times the line's conversion factor in another. For
                                                        // example, a factor of 1.1 and an amount of 100 give
                                                        // 110, rounded to DEC_DEV_C.
                                                        var conversion = booking.GetConversion(lineIndex);
                                                        booking.LIGNES_C.Rows[lineIndex][StringTable.StringPool.GetString(27796)] = newId;
                                                        booking.LIGNES_C.Rows[lineIndex][StringTable.StringPool.GetString(60712)] = booking.LIGNES_C.Rows[lineIndex][StringTable.StringPool.GetString(60286)];
                                                        booking.LIGNES_C.Rows[lineIndex][StringTable.StringPool.GetString(60697)] = Math.Round(conversion * Convert.ToDouble(booking.LIGNES_C.Rows[lineIndex][StringTable.StringPool.GetString(60286)]), Globals.DEC_DEV_C);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // The file-name list built up from the lines is cut to the footer field's
                        // declared length before saving.
                        booking.PIEDS_C[StringTable.StringPool.GetString(30407)] = Api.Left(booking.PIEDS_C[StringTable.StringPool.GetString(30407)].ToString(), Globals.EngineCptaInstance.FieldListPieds[StringTable.StringPool.GetString(69911)].Length);

                        // calculate booking's amounts
                        booking.UpdateAmounts();

                        // After UpdateAmounts has recomputed the totals, one of the computed
                        // footer values is copied into another footer column.
                        booking.PIEDS_C[StringTable.StringPool.GetString(25940)] = booking.PIEDS_C[StringTable.StringPool.GetString(25961)];

                        // Create new booking in database
                        if (!booking.ValidateAndSave(false, false, connection, transaction, false))
                        {
                            // The error message names the statement's column value and adds the
                            // engine's error text when there is one, before everything is rolled
                            // back.
                            Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(1046618), StringTable.StringPool.GetString(1046703), StringTable.StringPool.GetString(1046798)) + StringTable.StringPool.GetString(5503) + statement[StringTable.StringPool.GetString(1045186)].ToString() + (string.IsNullOrEmpty(booking.errorMessage) ? "" : StringTable.StringPool.GetString(5503) + booking.errorMessage), this);
                            RollbackAndCloseConnection(transaction, connection.Connection);
                            buttonXPro.Enabled = true;
                            return;
                        }

                        // Each key entry is formatted from the journal, the statement column and
                        // booking.LastPieceNumber, with the pooled separator between entries. The
                        // entries are either parsed back for a single booking or embedded in the
                        // history query.
                        bookingCount++;
                        bookingKeys.Append((bookingKeys.Length > 0 ? StringTable.StringPool.GetString(578408) : "") + string.Format(StringTable.StringPool.GetString(1046895), journal, statement[StringTable.StringPool.GetString(1045186)], booking.LastPieceNumber));

                        // The booking is closed on the same connection and transaction before the
                        // next date group opens its own booking.
                        booking.Close(connection, transaction);
                    }
                }
                // The commit happens only after every statement and group has been saved; the
                // connection is then closed and disposed here.
                Progress.ProgressDestroy();
                WaitStatic.WaitClear();
                transaction.Commit();
                connection.Connection.Close();
                connection.Connection.Dispose();

                // The form is hidden before the result dialogs and the booking views appear, and
                // is closed at the end.
                var form = this as Form;
                if (form != null)
                    form.Visible = false;

                // A count of zero is possible when there are no statement rows, and reuses the
                // message shown for an empty selection.
                if (bookingCount == 0)
                    Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(1047045), StringTable.StringPool.GetString(1047110), StringTable.StringPool.GetString(1047185)));
                else
                {
                    Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(1047258), StringTable.StringPool.GetString(1047349), StringTable.StringPool.GetString(1047444)) + bookingCount.ToString() + StringTable.StringPool.GetString(4744));

                    // Source files are moved only after the commit, so a failed move reports an
                    // error but never affects the saved bookings.
                    foreach (DataRow fileRow in bankDataSet.Tables[StringTable.StringPool.GetString(1047543)].Select(StringTable.StringPool.GetString(1047560)))
                    {
                        var fileName = fileRow[StringTable.StringPool.GetString(1045201)].ToString();
                        var folder = Api.JustPath(fileName);
                        // The archive folder is a pooled subfolder of the file's own folder. If
                        // creating it fails, the error is swallowed and shows up later as a failed
                        // move.
                        var archiveFolder = Api.AddBS(folder) + StringTable.StringPool.GetString(1047611);
                        // Recreate folder if it doesn’t exist
                        try
                        {
                            if (!Directory.Exists(archiveFolder))
                                Directory.CreateDirectory(archiveFolder);
                        }

                        catch { }

                        // The pooled suffix is added to the source name unless the bare file name
                        // already contains it, while the destination keeps the name as stored.
                        var sourceFile = fileName + (Api.JustFName(fileName).Contains(StringTable.StringPool.GetString(4744)) ? "" : StringTable.StringPool.GetString(4744));

                        try
                        {
                            // Each file is moved on its own; an exception shows a message for that
                            // file, and the loop continues with the next one.
                            File.Move(sourceFile, archiveFolder + StringTable.StringPool.GetString(24849) + Api.JustFName(fileName));
                        }

                        catch (Exception ex)
                        {
                            Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(1047618), StringTable.StringPool.GetString(1047639), StringTable.StringPool.GetString(1047664)) + fileName + StringTable.StringPool.GetString(5496) + ex.Message);
                        }
                    }

                    // With exactly one booking, the number, journal and piece are cut out of
                    // bookingKeys between pooled delimiters. int.Parse and long.Parse throw if the
                    // extracted text is not numeric.
                    if (bookingCount == 1) // show single entry
                    {
                        var extractedNumber = int.Parse(Api.StrExtract(bookingKeys.ToString(), StringTable.StringPool.GetString(1047685), StringTable.StringPool.GetString(16911)));
                        var extractedJournal = Api.StrExtract(bookingKeys.ToString(), StringTable.StringPool.GetString(1047716), StringTable.StringPool.GetString(69811));
                        var extractedPiece = long.Parse(Api.StrExtract(bookingKeys.ToString(), StringTable.StringPool.GetString(1047751), StringTable.StringPool.GetString(16911)));

                        Globals.MainInstance.ShowBookingExisting(3, extractedNumber, extractedJournal, extractedPiece);
                    }
                    else
                    { // show all bookings
                        // With several bookings, the collected keys are wrapped between two pooled
                        // SQL parts and shown as a history list.
                        var historySql = StringTable.StringPool.GetString(1047780) + bookingKeys.ToString() + StringTable.StringPool.GetString(766033);
                        Globals.MainInstance.ShowHistWithReqSql(StringTable.StringPool.GetString(29574), historySql, false);
                    }
                }

                // The form closes after both outcomes, so buttonXPro is not re-enabled on success.
                this.Close();
            }
        }
    }
}
