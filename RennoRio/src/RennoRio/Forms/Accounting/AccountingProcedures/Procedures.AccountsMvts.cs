/*
 * Posts the rows of one DataSet table to the database, one row at a time. A row filter decides
 * which columns take part, and it is applied the same way by two text builders, one for column
 * lists and one for column assignments. Three statement builders combine their output by mode.
 * PostRows picks one statement for the whole table and runs it once per row. Before each run,
 * AddRowParameters refills the command's parameters, and each result is sorted into the error or
 * warning text.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Windows.Forms;


using MercatorApi;
using RennoRio.Sig;
using RennoRio.Wait;

namespace RennoRio.Forms.Accounting.AccountingProcedures
{
    public static partial class Procedures
    {
        #region Methods
        /// <summary>
        /// Builds two lists over the same filtered columns, each item formatted from a pooled
        /// pattern, with a pooled separator between the lists and a pooled closing text at the end.
        /// A column is kept only if it passes all of these checks: it is in the Sig field list
        /// (only for the three listed tables), it is in the engine's FieldListPieds (only for one
        /// table), it is not in fieldsNotInsert, and it does not match one excluded name.
        /// </summary>
        private static string BuildSelectColumns(DataSet ds, string tableName, string[] fieldsNotInsert)
        {
            SigBase sig = null;

            // The table name must also be a member name of _SigEnum, because Enum.Parse throws for
            // any other name.
            if (tableName == StringTable.StringPool.GetString(104453) || tableName == StringTable.StringPool.GetString(26582) || tableName == StringTable.StringPool.GetString(26589))
                sig = RennoRio.Sig._SigsStatic.SigByModule((RennoRio.Sig._SigEnum)Enum.Parse(typeof(RennoRio.Sig._SigEnum), tableName));

            StringBuilder builder = new StringBuilder();
            builder.AppendFormat(StringTable.StringPool.GetString(534466), tableName);

            foreach (DataColumn col in ds.Tables[tableName].Columns)
            {
                if ((sig == null || sig.FieldList.ContainsKey(col.ColumnName.ToUpper()))
                    && (tableName != StringTable.StringPool.GetString(26596) || Globals.EngineCptaInstance.FieldListPieds.ContainsKey(col.ColumnName.ToUpper()))
                    && !Api.StringArrayContains(fieldsNotInsert, col.ColumnName, true)
                    && col.ColumnName.ToUpper() != StringTable.StringPool.GetString(534501))
                    builder.AppendFormat(StringTable.StringPool.GetString(534516), col.ColumnName);
            }

            // Drops the trailing separator left by the last item. This assumes at least one column
            // passed the filter.
            builder.Length -= 1;

            builder.Append(StringTable.StringPool.GetString(534525));

            foreach (DataColumn col in ds.Tables[tableName].Columns)
            {
                if ((sig == null || sig.FieldList.ContainsKey(col.ColumnName.ToUpper()))
                    && (tableName != StringTable.StringPool.GetString(26596) || Globals.EngineCptaInstance.FieldListPieds.ContainsKey(col.ColumnName.ToUpper()))
                    && !Api.StringArrayContains(fieldsNotInsert, col.ColumnName, true)
                    && col.ColumnName.ToUpper() != StringTable.StringPool.GetString(534501))
                    builder.AppendFormat(StringTable.StringPool.GetString(534546), col.ColumnName);
            }

            builder.Length -= 1;

            builder.Append(StringTable.StringPool.GetString(16911));

            return builder.ToString();
        }
        /// <summary>
        /// Uses the same column filter as BuildSelectColumns and also leaves out constraintField,
        /// compared without regard to case. It then ends with a pooled text formatted with
        /// constraintField.
        /// </summary>
        private static string BuildColumnAssignments(DataSet ds, string tableName, string constraintField, string[] fieldsNotInsert)
        {
            SigBase sig = null;

            if (tableName == StringTable.StringPool.GetString(104453) || tableName == StringTable.StringPool.GetString(26582) || tableName == StringTable.StringPool.GetString(26589))
                sig = RennoRio.Sig._SigsStatic.SigByModule((RennoRio.Sig._SigEnum)Enum.Parse(typeof(RennoRio.Sig._SigEnum), tableName));

            StringBuilder builder = new StringBuilder();
            builder.AppendFormat(StringTable.StringPool.GetString(534557), tableName);

            foreach (DataColumn col in ds.Tables[tableName].Columns)
            {
                if ((sig == null || sig.FieldList.ContainsKey(col.ColumnName.ToUpper()))
                    && (tableName != StringTable.StringPool.GetString(26596) || Globals.EngineCptaInstance.FieldListPieds.ContainsKey(col.ColumnName.ToUpper()))
                    && !Api.StringArrayContains(fieldsNotInsert, col.ColumnName, true)
                    && col.ColumnName.ToUpper() != constraintField.ToUpper()
                    && col.ColumnName.ToUpper() != StringTable.StringPool.GetString(534501))
                    builder.AppendFormat(StringTable.StringPool.GetString(534588), col.ColumnName);
            }

            builder.Length -= 1;

            builder.AppendFormat(StringTable.StringPool.GetString(534607), constraintField);

            return builder.ToString();
        }
        private static string BuildInsertSql(DataSet ds, string tableName, string constraintField, string[] fieldsNotInsert)
        {
            // The column list is joined to the prefix before string.Format runs, so it is
            // formatted too, with tableName as {0} and constraintField as {1}. The suffix is added
            // after formatting.
            return string.Format(StringTable.StringPool.GetString(534638)
                + BuildSelectColumns(ds, tableName, fieldsNotInsert), tableName, constraintField)
                + StringTable.StringPool.GetString(534782);
        }
        private static string BuildUpdateSql(DataSet ds, string tableName, string constraintField, string[] fieldsNotInsert)
        {
            return string.Format(StringTable.StringPool.GetString(534895)
                + BuildColumnAssignments(ds, tableName, constraintField, fieldsNotInsert), tableName, constraintField)
                + StringTable.StringPool.GetString(535031);
        }
        /// <summary>
        /// Unlike the insert and update builders, the whole text is formatted here, closing part
        /// included. Both column helpers run, so the column filter is applied to the table twice.
        /// </summary>
        private static string BuildMergeSql(DataSet ds, string tableName, string constraintField, string[] fieldsNotInsert)
        {
            string format = StringTable.StringPool.GetString(534895)
                + BuildColumnAssignments(ds, tableName, constraintField, fieldsNotInsert)
                + StringTable.StringPool.GetString(535144)
                + BuildSelectColumns(ds, tableName, fieldsNotInsert)
                + StringTable.StringPool.GetString(535243);
            return string.Format(format, tableName, constraintField);
        }
        /// <summary>
        /// Clears the parameters first, because one SqlCommand is reused for every row. One
        /// parameter is added for each column not in fieldsNotInsert, even where the built
        /// statement leaves that column out.
        /// </summary>
        private static void AddRowParameters(SqlCommand command, DataRow dr, string[] fieldsNotInsert)
        {
            command.Parameters.Clear();

            foreach (DataColumn col in dr.Table.Columns)
            {
                if (Api.StringArrayContains(fieldsNotInsert, col.ColumnName, true))
                    continue;

                // A string is sent as Char sized to its length, with a minimum of 1. For example,
                // "ABC" gives size 3, and both an empty string and a null give size 1. Other types
                // let AddWithValue infer the SQL type.
                if (col.DataType == typeof(string) && dr[col] == DBNull.Value)
                    command.Parameters.Add(StringTable.StringPool.GetString(84286) + col.ColumnName, SqlDbType.Char, 1).Value = DBNull.Value;
                else if (col.DataType == typeof(string))
                    command.Parameters.Add(StringTable.StringPool.GetString(84286) + col.ColumnName, SqlDbType.Char, Api.Max(dr[col].ToString().Length, 1)).Value = dr[col];
                else
                    command.Parameters.AddWithValue(StringTable.StringPool.GetString(84286) + col.ColumnName, dr[col]);
            }
        }
        /// <summary>
        /// Builds the statement for the chosen mode and runs it for every row of the table, collecting errors and warnings.
        /// </summary>
        private static void PostRows(
            string tableName,
            string constraintField,
            string primaryKey,
            string[] fieldsNotInsert,
            Dialogs2.MexRadioControl.MexRadioValues mex,
            string tradChamp,
            SqlCommand command,
            DataSet ds,
            StringBuilder error,
            StringBuilder warning,
            ref bool hasWarning)
        {
            // Holds the warning texts for result codes 1 and 2, each chosen by Globals.Langue.
            // PostRows reads them at index code minus 1, so these are the only codes with a
            // message.
            string[] tStrings = new string[]
            {
                _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(534231), StringTable.StringPool.GetString(534246), StringTable.StringPool.GetString(535298)),
                _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(534274), StringTable.StringPool.GetString(534289), StringTable.StringPool.GetString(535307))
            };
            // With any other mode the text stays empty, and no row is processed.
            if (mex == Dialogs2.MexRadioControl.MexRadioValues.OnlyNew)
                command.CommandText = BuildInsertSql(ds, tableName, constraintField, fieldsNotInsert);
            else if (mex == Dialogs2.MexRadioControl.MexRadioValues.OnlyExisting) // on met à jour
                command.CommandText = BuildUpdateSql(ds, tableName, constraintField, fieldsNotInsert);
            else if (mex == Dialogs2.MexRadioControl.MexRadioValues.All) // on met à jour
                command.CommandText = BuildMergeSql(ds, tableName, constraintField, fieldsNotInsert);
            else
                command.CommandText = "";

            if (command.CommandText != "")
            {
                // Three tables get a pooled prefix put before the whole statement.
                if (tableName == StringTable.StringPool.GetString(26582))
                    command.CommandText = StringTable.StringPool.GetString(535328) + command.CommandText;
                else if (tableName == StringTable.StringPool.GetString(26589))
                    command.CommandText = StringTable.StringPool.GetString(535460) + command.CommandText;
                else if (tableName == StringTable.StringPool.GetString(26678))
                    command.CommandText = StringTable.StringPool.GetString(535592) + command.CommandText;
                // Runs the same statement once for each row. The progress bar is advanced by one
                // per row.
                foreach (DataRow dr in ds.Tables[tableName].Rows)
                {
                    RennoRio.Wait.WaitStatic.WaitWindow(tradChamp + dr[constraintField].ToString()
                                                + StringTable.StringPool.GetString(4518));
                    Progress.ProgressIncrement(1);
                    AddRowParameters(command, dr, fieldsNotInsert);

                    // IsWeb is set to true only for the duration of the Zselect call and reset
                    // after it.
                    MercatorApi.Api.IsWeb = true;

                    DataSet dssel = Api.Zselect(command.Connection, command);
                    // A null result counts as a failure. The error line holds the constraint
                    // value, the primary key and Api.GetLastError().
                    if (dssel == null)
                    {
                        error.AppendLine(tradChamp + dr[constraintField].ToString() + StringTable.StringPool.GetString(5243) + dr[primaryKey].ToString() + StringTable.StringPool.GetString(5496) + Api.GetLastError());
                    }
                    else if (Convert.ToInt32(dssel.Tables[0].Rows[0][StringTable.StringPool.GetString(107352)]) > 0)
                    {
                        // A positive code in the first result row becomes a warning. For example,
                        // code 2 selects tStrings[1]. A code of 0 records nothing.
                        warning.AppendLine(tradChamp + dr[constraintField].ToString() + StringTable.StringPool.GetString(5243) + dr[primaryKey].ToString() + StringTable.StringPool.GetString(5496) + tStrings[Convert.ToInt32(dssel.Tables[0].Rows[0][StringTable.StringPool.GetString(107352)]) - 1]);
                        hasWarning = true;
                    }
                    
                    MercatorApi.Api.IsWeb = false;
                }
            }
        }
        /// <summary>
        /// Runs the full overload with null parameters and false.
        /// </summary>
        public static void PostIntoAccounting()
        {
            PostIntoAccounting((PostIntoAccountingParams)null, false);
        }
        #endregion
    }
}
