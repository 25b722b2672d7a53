/*
 * Saves the form's reminder data to the database in one SQL transaction, and builds a reduced copy
 * of that data. SaveClicked closes the form at once when HasPendingChanges reports nothing to
 * save. Otherwise it runs a first statement, then executes reportLabel once per row of tables 0
 * and 1 of reminderData with parameters bound from that row, and then runs a typed statement for a
 * filtered set of table 1 rows. Any failed execution rolls back, closes the connection and returns
 * with the form left open; only full success commits, sets committed and closes the form.
 * BuildReminderDataSet works on a copy of reminderData: it copies per-level values onto each table
 * 0 row, drops the per-level columns, filters rows, removes table 2 and passes the result to
 * ReportingStatic.FillDataset.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

using MercatorApi;
using RennoRio._BaseClasses;
using RennoRio.Reporting;

namespace RennoRio.Forms.Accounting {
    public partial class AccountingRemindersForm : BaseForm {
        private void SaveClicked(object sender, EventArgs e) {
            if (!HasPendingChanges()) {
                Close();
                return;
            }
            MercatorApi.MercatorSqlConnection connection = new MercatorApi.MercatorSqlConnection(Globals.RepDataValue, true);
            // Without a connection the method returns silently, so the form stays open and nothing
            // is written.
            if (connection.Connection == null) {
                return;
            }
            // Every statement below shares this transaction, so reminder rows and the later
            // updates are stored together or not at all.
            using (SqlTransaction transaction = connection.Connection.BeginTransaction()) {
                string sql = StringTable.StringPool.GetString(1246743);
                using (SqlCommand command = new SqlCommand(sql, connection.Connection, transaction)) {
                    // The connection is closed and disposed explicitly on each exit path, here
                    // after rolling back a failed first statement.
                    if (!MercatorApi.Api.SqlExec(command)) {
                        MercatorApi.Api.SafeRollback(transaction);
                        connection.Connection.Close();
                        connection.Connection.Dispose();
                        return;
                    }
                    // One command object serves every row: reportLabel is its text, and its
                    // parameters are cleared after each execution so the next row starts with none
                    // bound.
                    command.CommandText = reportLabel;
                    for (int tableIndex = 0; tableIndex <= 1; tableIndex++) {
                        DataTable table = reminderData.Tables[tableIndex];
                        foreach (DataRow row in table.Rows) {
                            foreach (DataColumn column in table.Columns) {
                                string columnName = column.ColumnName.ToLower();
                                // columnName is lower-cased, and the two names compared against it
                                // are never bound as parameters.
                                if (!(column.ColumnName.ToLower() == StringTable.StringPool.GetString(70284)) &&
                                    !(column.ColumnName.ToLower() == StringTable.StringPool.GetString(392004))) {
                                    // In table 1, when the row's boolean column is true, this
                                    // column is bound to -1 under its own parameter name instead
                                    // of the row value, and the remaining checks for the column
                                    // are skipped.
                                    if (tableIndex == 1 && columnName == StringTable.StringPool.GetString(1244986)) {
                                        if (Convert.ToBoolean(row[StringTable.StringPool.GetString(1245457)])) {
                                            command.Parameters.Add(new SqlParameter(StringTable.StringPool.GetString(1246456), -1));
                                            continue;
                                        }
                                    }
                                    // A column is bound only if reportLabel contains the prefix
                                    // plus its name in all lower or all upper case, so columns
                                    // absent from the SQL are ignored; a column "Total" is bound
                                    // for prefix+"total" or prefix+"TOTAL" but not prefix+"Total",
                                    // and is always named with the lower-case form.
                                    if (reportLabel.Contains(StringTable.StringPool.GetString(84286) + columnName) ||
                                        reportLabel.Contains(StringTable.StringPool.GetString(84286) + columnName.ToUpper())) {
                                        command.Parameters.Add(new SqlParameter(StringTable.StringPool.GetString(84286) + columnName, row[column.ColumnName]));
                                    }
                                }
                            }
                            // A failure on any single row aborts the whole save and undoes
                            // everything already executed in the transaction.
                            if (!MercatorApi.Api.SqlExec(command)) {
                                MercatorApi.Api.SafeRollback(transaction);
                                connection.Connection.Close();
                                connection.Connection.Dispose();
                                return;
                            }
                            command.Parameters.Clear();
                        }
                    }
                    // Second pass: new command text and four parameters per selected table 1 row,
                    // three with explicit SqlDbType and one left to type inference.
                    command.CommandText = StringTable.StringPool.GetString(1247125);

                    foreach (DataRow displayRow in reminderData.Tables[1].Select(StringTable.StringPool.GetString(1247353))) {
                        command.Parameters.AddWithValue(StringTable.StringPool.GetString(58931), displayRow[StringTable.StringPool.GetString(26547)]).SqlDbType = SqlDbType.TinyInt;
                        command.Parameters.AddWithValue(StringTable.StringPool.GetString(58946), displayRow[StringTable.StringPool.GetString(23601)]).SqlDbType = SqlDbType.Char;
                        command.Parameters.AddWithValue(StringTable.StringPool.GetString(58963), displayRow[StringTable.StringPool.GetString(26560)]);
                        command.Parameters.AddWithValue(StringTable.StringPool.GetString(83409), displayRow[StringTable.StringPool.GetString(27911)]).SqlDbType = SqlDbType.Char;
                        if (!MercatorApi.Api.SqlExec(command)) {
                            MercatorApi.Api.SafeRollback(transaction);
                            connection.Connection.Close();
                            connection.Connection.Dispose();
                            return;
                        }
                        command.Parameters.Clear();
                    }
                }
                transaction.Commit();
                connection.Connection.Close();
                connection.Connection.Dispose();
                committed = true;
                Close();
            }
        }
        /// <summary>
        /// Cette fonction prépare le jeu de données en enlevant toutes les informations indésirables avant de l'enregistrer dans Mercator.
        /// </summary>
        internal DataSet BuildReminderDataSet(bool returnAnyway) {
            string[] translatedColumns = new string[4] { StringTable.StringPool.GetString(954082), StringTable.StringPool.GetString(1247368), StringTable.StringPool.GetString(1247377), StringTable.StringPool.GetString(1247384) };
            string[] levelColumns = new string[4] { StringTable.StringPool.GetString(1247393), StringTable.StringPool.GetString(1247408), StringTable.StringPool.GetString(1247421), StringTable.StringPool.GetString(1247434) };
            // Copy duplicates both schema and data, so every removal below leaves reminderData
            // untouched.
            DataSet result = reminderData.Copy();
            int index = 0;
            // Copies one table 1 column from the source into the copy, matching rows by position
            // through index.
            foreach (DataRow sourceRow in reminderData.Tables[1].Rows) {
                result.Tables[1].Rows[index][StringTable.StringPool.GetString(25986)] = reminderData.Tables[1].Rows[index][StringTable.StringPool.GetString(25986)];
                index++;
            }
            // Relations are cleared first, because a column taking part in a DataRelation cannot
            // be removed from its table.
            result.Relations.Clear();
            // Table 0 gains one string column plus every column of table 2, so a matched table 2
            // row can be copied onto it.
            result.Tables[0].Columns.Add(StringTable.StringPool.GetString(1247393), typeof(string));
            foreach (DataColumn column in result.Tables[2].Columns) {
                result.Tables[0].Columns.Add(column.ColumnName, column.DataType);
            }
            foreach (DataRow row in result.Tables[0].Rows) {
                // Only levels 1 to 9 are filled in; rows with any other level keep the added
                // columns empty.
                int level = Convert.ToInt32(row[StringTable.StringPool.GetString(1244986)]);
                if (level >= 1 && level <= 9) {
                    // At least one table 2 row must match the row's key, since matches[0] is read
                    // without a check.
                    DataRow[] matches = result.Tables[2].Select(string.Format(StringTable.StringPool.GetString(636436), Api.UnquoteSql(row[StringTable.StringPool.GetString(83528)].ToString())));
                    foreach (DataColumn column in result.Tables[2].Columns) {
                        row[column.ColumnName] = matches[0][column.ColumnName];
                    }
                    // The prefix takes the same place in column names that the removal loop below
                    // fills with an ApiLangues name; when table 0 has no column built from it, a
                    // fixed fallback value is used instead.
                    string prefix = matches[0][StringTable.StringPool.GetString(121935)].ToString();
                    if (!result.Tables[0].Columns.Contains(StringTable.StringPool.GetString(1247449) + prefix + StringTable.StringPool.GetString(1247462))) {
                        prefix = StringTable.StringPool.GetString(10194);
                    }

                    foreach (string name in translatedColumns) {
                        // For level 3, each translated column receives the value of name +
                        // separator + prefix + separator + "3"; the last base name writes into a
                        // different target column.
                        row[name == StringTable.StringPool.GetString(1247384) ? StringTable.StringPool.GetString(1247467) : name] = row[name + StringTable.StringPool.GetString(115331) + prefix + StringTable.StringPool.GetString(115331) + level.ToString()];

                    }
                    foreach (string name in levelColumns) {
                        // Level columns follow the same pattern without the prefix, for example
                        // name + separator + "3".
                        row[name] = row[name + StringTable.StringPool.GetString(115331) + level.ToString()];
                    }
                }

            }
            // Every language and level combination for each translated name must exist, because
            // Columns[...] yields null for a missing name and Remove rejects null.
            foreach (string name in translatedColumns) {
                foreach (MercatorApi.ApiLangues language in Enum.GetValues(typeof(MercatorApi.ApiLangues))) {
                    for (int x = 1; x <= 9; x++) {
                        result.Tables[0].Columns.Remove(result.Tables[0].Columns[name + StringTable.StringPool.GetString(115331) + language.ToString() + StringTable.StringPool.GetString(115331) + x.ToString()]);
                    }
                }
            }
            foreach (string name in levelColumns) {
                for (int x = 1; x <= 9; x++) {
                    result.Tables[0].Columns.Remove(result.Tables[0].Columns[name + StringTable.StringPool.GetString(115331) + x.ToString()]);
                }
            }
            for (int x = 1; x <= 9; x++) {
                result.Tables[0].Columns.Remove(result.Tables[0].Columns[StringTable.StringPool.GetString(1247486) + x.ToString()]);
            }
            // Unless returnAnyway is set, any table 0 row matching this filter shows a message in
            // the user's language and returns null, which callers must handle.
            if (!returnAnyway) {
                if (result.Tables[0].Select(StringTable.StringPool.GetString(1247501)).Length > 0) {
                    Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(1247624), StringTable.StringPool.GetString(1247751), StringTable.StringPool.GetString(1247874)));
                    return null;
                }
            }
            // Select returns an array, so rows can be removed from the table while looping over
            // it.
            foreach (DataRow row in result.Tables[0].Select(StringTable.StringPool.GetString(1248001))) {
                result.Tables[0].Rows.Remove(row);
            }
            foreach (DataRow row in result.Tables[1].Select(StringTable.StringPool.GetString(1248112))) {
                result.Tables[1].Rows.Remove(row);
            }
            // For each table 0 row whose flag column is false, the table 1 rows matching its key
            // and date are removed.
            foreach (DataRow row in result.Tables[0].Rows) {
                if (!Convert.ToBoolean(row[StringTable.StringPool.GetString(1247434)])) {
                    foreach (DataRow filterRow in result.Tables[1].Select(string.Format(StringTable.StringPool.GetString(1248153), Api.UnquoteSql(row[StringTable.StringPool.GetString(83528)].ToString()), Api.DateTimeSelectString(Convert.ToDateTime(row[StringTable.StringPool.GetString(1056368)]))))) {
                        result.Tables[1].Rows.Remove(filterRow);
                    }
                }
            }
            // Table 0 rows with no remaining table 1 rows are collected first and removed
            // afterwards, since changing Rows while enumerating it would break the loop.
            List<DataRow> inactiveRows = new List<DataRow>();
            foreach (DataRow row in result.Tables[0].Rows) {
                if (result.Tables[1].Select(string.Format(StringTable.StringPool.GetString(1248224), Api.UnquoteSql(row[StringTable.StringPool.GetString(83528)].ToString()))).Length == 0) {
                    inactiveRows.Add(row);
                }
            }
            foreach (DataRow row in inactiveRows) {
                result.Tables[0].Rows.Remove(row);
            }

            // Removing a column by name throws if that column is absent, so all ten must still
            // exist here.
            string[] removedColumns = new string[10] { StringTable.StringPool.GetString(1248249), StringTable.StringPool.GetString(26547), StringTable.StringPool.GetString(23601), StringTable.StringPool.GetString(26560), StringTable.StringPool.GetString(27911), StringTable.StringPool.GetString(9782), StringTable.StringPool.GetString(33195), StringTable.StringPool.GetString(60604), StringTable.StringPool.GetString(27796), StringTable.StringPool.GetString(30386) };
            foreach (string name in removedColumns) {
                result.Tables[0].Columns.Remove(name);
            }
            // Each of these seven base names has nine level variants, so 63 columns are removed.
            removedColumns = new string[7] { StringTable.StringPool.GetString(1248262), StringTable.StringPool.GetString(1248273), StringTable.StringPool.GetString(1248284), StringTable.StringPool.GetString(1248297), StringTable.StringPool.GetString(1248310), StringTable.StringPool.GetString(561663), StringTable.StringPool.GetString(1248325) };
            foreach (string name in removedColumns) {
                for (int x = 1; x <= 9; x++) {
                    result.Tables[0].Columns.Remove(result.Tables[0].Columns[name + StringTable.StringPool.GetString(115331) + x.ToString()]);
                }
            }
            // Table 2 goes once its values have been copied onto the table 0 rows that use them.
            result.Tables.RemoveAt(2);
            ReportingStatic.FillDataset(result, StringTable.StringPool.GetString(1248336));
            return result;
        }
    }
}
