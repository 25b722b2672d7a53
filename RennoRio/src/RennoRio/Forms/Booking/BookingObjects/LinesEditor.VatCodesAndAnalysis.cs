/*
 * Reloads the VAT code list for the booking being edited, brings the lines into line with it, and
 * turns the numbered analysis columns of the lines into separate analysis rows. ReloadVatCodes
 * builds a query from Mode and from the current PIEDS_C and SEQUENC rows, and replaces a named
 * table in the engine's DataSet with the result. It then updates each line's code and the default
 * VatCode. BuildAnalysisLines reads up to nine numbered column pairs of LIGNES_C and adds
 * LIGNES_C_ANA rows from them. It then removes those columns from both the grid and the table, so
 * a second call finds nothing to convert.
 */
namespace RennoRio.Forms.Booking.BookingObjects;

#region Using directives

using System;
using System.Data;
using System.Text;
using System.Windows.Forms;
using MercatorApi;
using MercatorController;
using Globals = RennoRio.Globals;
using RennoRio.MovableControls.Interfaces;

#endregion

public partial class LinesEditor : UserControl, IMovableControl, IMovableControlWithEnterStop
{
    /// <summary>
    /// Builds the query text only for Mode up to 4, and for Mode 4 only while LIGNES_C exists. In
    /// every other case the builder stays empty, the query is skipped and nothing changes. The
    /// refreshGrid argument is not read in this method.
    /// </summary>
    internal void ReloadVatCodes(bool refreshGrid)
    {
        // Commits any pending edit on the form's bound source first, so the header values read
        // next include what the user just typed.
        this.Form.BindingContext[this.Form.DataSource].EndCurrentEdit();
        // The header row supplies the piece number and date. A piece number of zero means no
        // number filter is added below.
        int pieceNumber = Convert.ToInt32(this.bookingEngine.PIEDS_C[StringTable.StringPool.GetString(26779)]);
        DateTime pieceDate = Convert.ToDateTime(this.bookingEngine.PIEDS_C[StringTable.StringPool.GetString(33195)]);
        StringBuilder sb = new StringBuilder();
        // Modes up to 2 filter on Mode itself and the piece number. Modes 3 and 4 instead use two
        // optional SEQUENC values. All three branches share the same date clause and the same
        // closing format.
        if (this.Mode <= 2)
        {
            sb.AppendFormat(StringTable.StringPool.GetString(1442713), Globals.Langue, Globals.ParamsMap[StringTable.StringPool.GetString(27538)], Globals.HelperInstance[StringTable.StringPool.GetString(26693)]);
            sb.AppendFormat(StringTable.StringPool.GetString(1443009), this.Mode);
            // A zero piece number leaves this filter out.
            if (pieceNumber != 0)
            {
                sb.AppendFormat(StringTable.StringPool.GetString(1443076), pieceNumber);
            }
            // A single-date filter is used when the parameter equals the compared string or the
            // SEQUENC flag is true. Otherwise the branch below builds a start-and-end range.
            if (Globals.ParamsMap[StringTable.StringPool.GetString(1180144)] == StringTable.StringPool.GetString(30349) || Convert.ToBoolean(this.bookingEngine.SEQUENC[StringTable.StringPool.GetString(70142)]))
            {
                sb.AppendFormat(StringTable.StringPool.GetString(1443143), Api.DateTimeSqlString(pieceDate));
            }
            else
            {
                // A non-empty period column on the header takes precedence, and the range bounds
                // then come from the global periods table. If the column is missing or blank, the
                // bounds come from two date columns on the header itself.
                if (this.bookingEngine.PIEDS_C.Table.Columns.Contains(StringTable.StringPool.GetString(33641)) && !string.IsNullOrEmpty(this.bookingEngine.PIEDS_C[StringTable.StringPool.GetString(33641)].ToString()))
                {
                    // The select must return at least one row, because only the first matching
                    // period row is read for both bounds.
                    DataRow[] periodRows = Globals.CptaPeriodesTable.Select(string.Format(StringTable.StringPool.GetString(74262), this.bookingEngine.PIEDS_C[StringTable.StringPool.GetString(33641)]));
                    sb.AppendFormat(StringTable.StringPool.GetString(1443208), Api.DateTimeSqlString(Convert.ToDateTime(periodRows[0][StringTable.StringPool.GetString(70221)])), Api.DateTimeSqlString(Convert.ToDateTime(periodRows[0][StringTable.StringPool.GetString(70247)])));
                }
                else
                {
                    sb.AppendFormat(StringTable.StringPool.GetString(1443208), Api.DateTimeSqlString(Convert.ToDateTime(this.bookingEngine.PIEDS_C[StringTable.StringPool.GetString(70202)])), Api.DateTimeSqlString(Convert.ToDateTime(this.bookingEngine.PIEDS_C[StringTable.StringPool.GetString(70232)])));
                }
            }
            // Ends the first part of the query before the shared closing format is appended with
            // the language and parameter values.
            sb.AppendLine("");
            sb.AppendFormat(StringTable.StringPool.GetString(1443273), Globals.Langue, Globals.ParamsMap[StringTable.StringPool.GetString(27538)]);
        }
        else if (this.Mode == 3)
        {
            // Mode 3 starts like the lower modes but appends a fixed fragment instead of the Mode
            // filter. Each of the two SEQUENC values adds its own filter only when it converts to
            // a non-zero integer.
            sb.AppendFormat(StringTable.StringPool.GetString(1442713), Globals.Langue, Globals.ParamsMap[StringTable.StringPool.GetString(27538)], Globals.HelperInstance[StringTable.StringPool.GetString(26693)]);
            sb.Append(StringTable.StringPool.GetString(1443403));
            if (Convert.ToInt32(this.bookingEngine.SEQUENC[StringTable.StringPool.GetString(1443494)]) != 0)
            {
                sb.AppendFormat(StringTable.StringPool.GetString(1443515), this.bookingEngine.SEQUENC[StringTable.StringPool.GetString(1443494)]);
            }
            if (Convert.ToInt32(this.bookingEngine.SEQUENC[StringTable.StringPool.GetString(1443550)]) != 0)
            {
                sb.AppendFormat(StringTable.StringPool.GetString(1443571), this.bookingEngine.SEQUENC[StringTable.StringPool.GetString(1443550)]);
            }
            if (Globals.ParamsMap[StringTable.StringPool.GetString(1180144)] == StringTable.StringPool.GetString(30349) || Convert.ToBoolean(this.bookingEngine.SEQUENC[StringTable.StringPool.GetString(70142)]))
            {
                sb.AppendFormat(StringTable.StringPool.GetString(1443143), Api.DateTimeSqlString(pieceDate));
            }
            else
            {
                if (this.bookingEngine.PIEDS_C.Table.Columns.Contains(StringTable.StringPool.GetString(33641)) && !string.IsNullOrEmpty(this.bookingEngine.PIEDS_C[StringTable.StringPool.GetString(33641)].ToString()))
                {
                    DataRow[] periodRows = Globals.CptaPeriodesTable.Select(string.Format(StringTable.StringPool.GetString(74262), this.bookingEngine.PIEDS_C[StringTable.StringPool.GetString(33641)]));
                    sb.AppendFormat(StringTable.StringPool.GetString(1443208), Api.DateTimeSqlString(Convert.ToDateTime(periodRows[0][StringTable.StringPool.GetString(70221)])), Api.DateTimeSqlString(Convert.ToDateTime(periodRows[0][StringTable.StringPool.GetString(70247)])));
                }
                else
                {
                    sb.AppendFormat(StringTable.StringPool.GetString(1443208), Api.DateTimeSqlString(Convert.ToDateTime(this.bookingEngine.PIEDS_C[StringTable.StringPool.GetString(70202)])), Api.DateTimeSqlString(Convert.ToDateTime(this.bookingEngine.PIEDS_C[StringTable.StringPool.GetString(70232)])));
                }
            }
            sb.AppendLine("");
            sb.AppendFormat(StringTable.StringPool.GetString(1443273), Globals.Langue, Globals.ParamsMap[StringTable.StringPool.GetString(27538)]);
        }
        else if (this.Mode == 4)
        {
            // Mode 4 repeats the Mode 3 query with a different pair of SEQUENC columns. It is
            // guarded on LIGNES_C because the line loop further down reads it.
            if (this.bookingEngine.LIGNES_C != null)
            {
                sb.AppendFormat(StringTable.StringPool.GetString(1442713), Globals.Langue, Globals.ParamsMap[StringTable.StringPool.GetString(27538)], Globals.HelperInstance[StringTable.StringPool.GetString(26693)]);
                sb.Append(StringTable.StringPool.GetString(1443403));
                if (Convert.ToInt32(this.bookingEngine.SEQUENC[StringTable.StringPool.GetString(1443606)]) != 0)
                {
                    sb.AppendFormat(StringTable.StringPool.GetString(1443515), this.bookingEngine.SEQUENC[StringTable.StringPool.GetString(1443606)]);
                }
                if (Convert.ToInt32(this.bookingEngine.SEQUENC[StringTable.StringPool.GetString(1443627)]) != 0)
                {
                    sb.AppendFormat(StringTable.StringPool.GetString(1443571), this.bookingEngine.SEQUENC[StringTable.StringPool.GetString(1443627)]);
                }
                if (Globals.ParamsMap[StringTable.StringPool.GetString(1180144)] == StringTable.StringPool.GetString(30349) || Convert.ToBoolean(this.bookingEngine.SEQUENC[StringTable.StringPool.GetString(70142)]))
                {
                    sb.AppendFormat(StringTable.StringPool.GetString(1443143), Api.DateTimeSqlString(pieceDate));
                }
                else
                {
                    if (this.bookingEngine.PIEDS_C.Table.Columns.Contains(StringTable.StringPool.GetString(33641)) && !string.IsNullOrEmpty(this.bookingEngine.PIEDS_C[StringTable.StringPool.GetString(33641)].ToString()))
                    {
                        DataRow[] periodRows = Globals.CptaPeriodesTable.Select(string.Format(StringTable.StringPool.GetString(74262), this.bookingEngine.PIEDS_C[StringTable.StringPool.GetString(33641)]));
                        sb.AppendFormat(StringTable.StringPool.GetString(1443208), Api.DateTimeSqlString(Convert.ToDateTime(periodRows[0][StringTable.StringPool.GetString(70221)])), Api.DateTimeSqlString(Convert.ToDateTime(periodRows[0][StringTable.StringPool.GetString(70247)])));
                    }
                    else
                    {
                        sb.AppendFormat(StringTable.StringPool.GetString(1443208), Api.DateTimeSqlString(Convert.ToDateTime(this.bookingEngine.PIEDS_C[StringTable.StringPool.GetString(70202)])), Api.DateTimeSqlString(Convert.ToDateTime(this.bookingEngine.PIEDS_C[StringTable.StringPool.GetString(70232)])));
                    }
                }
                sb.AppendLine("");
                sb.AppendFormat(StringTable.StringPool.GetString(1443273), Globals.Langue, Globals.ParamsMap[StringTable.StringPool.GetString(27538)]);
            }
        }
        // Only a non-empty builder reaches the database, so unhandled modes leave the existing
        // table untouched.
        if (sb.Length > 0)
        {
            // A null result from the query skips all updates, leaving the previous table, combo
            // and lines as they were.
            DataSet tmpds = Api.Zselect(Globals.RepData, sb.ToString());
            if (tmpds != null)
            {
                Api.TrimEndDataTable(tmpds.Tables[0]);
                // Places a reset blank row at the top of the list, or adds it as the only row when
                // the query returned none. The list therefore always offers an empty first entry.
                DataRow newDr = tmpds.Tables[0].NewRow();
                Api.DataRowResetContent(newDr);
                if (tmpds.Tables[0].Rows.Count == 0)
                {
                    tmpds.Tables[0].Rows.Add(newDr);
                }
                else
                {
                    tmpds.Tables[0].Rows.InsertAt(newDr, 0);
                }
                // The old table with this name is removed before the renamed result is added,
                // because a DataSet cannot hold two tables with the same name.
                if (this.bookingEngine.DataSet.Tables.Contains(StringTable.StringPool.GetString(26693)))
                {
                    this.bookingEngine.DataSet.Tables.Remove(StringTable.StringPool.GetString(26693));
                }
                tmpds.Tables[0].TableName = StringTable.StringPool.GetString(26693);
                // A copy is added, since the result table still belongs to the temporary DataSet.
                this.bookingEngine.DataSet.Tables.Add(tmpds.Tables[0].Copy());
                if (this.comboColumn != null)
                {
                    // The combo column gets its own copy of TVACODES, so later changes to the
                    // engine table do not reach the list it shows.
                    this.comboColumn.DataSource = this.bookingEngine.TVACODES.Copy();
                    this.comboColumn.AutoCompleteSource = AutoCompleteSource.ListItems;
                    this.comboColumn.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
                }
                // Clears the current cell before the loop rewrites line values, so no cell is
                // still being edited while the rows change.
                this.grid.CurrentCell = null;
                foreach (DataRow ligneRow in this.bookingEngine.LIGNES_C.Rows)
                {
                    // Each line's code is looked up in TVACODES and written back with the returned
                    // field. A code the list does not hold comes back empty.
                    string tvaCode = xFunctions.xLookupLocalString(this.bookingEngine.TVACODES, string.Format(StringTable.StringPool.GetString(72234), Api.UnquoteSql(ligneRow[StringTable.StringPool.GetString(61836)].ToString())), StringTable.StringPool.GetString(4610));
                    Api.SmartReplace(ligneRow, StringTable.StringPool.GetString(61836), tvaCode);
                    // Without a code, the amount in the second column is folded into the first and
                    // then set to zero. For example, values 100 and 20 become 120 and 0.
                    if (tvaCode == "")
                    {
                        // The addition runs before the reset on the next line, because the
                        // reversed order would add zero.
                        Api.SmartReplace(ligneRow, StringTable.StringPool.GetString(60286), Convert.ToDouble(ligneRow[StringTable.StringPool.GetString(60286)]) + Convert.ToDouble(ligneRow[StringTable.StringPool.GetString(60733)]));
                        Api.SmartReplace(ligneRow, StringTable.StringPool.GetString(60733), 0);
                    }
                }
                // A VAT code missing from the reloaded list is dropped. It then falls back to
                // the account code when one is set.
                if (this.bookingEngine.VatCode != null)
                {
                    if (xFunctions.xLookupLocalString(this.bookingEngine.TVACODES, string.Format(StringTable.StringPool.GetString(72234), Api.UnquoteSql(this.bookingEngine.VatCode)), StringTable.StringPool.GetString(107768)) == "")
                    {
                        this.bookingEngine.VatCode = null;
                    }
                }
                if (this.bookingEngine.VatCode == null)
                {
                    if (this.bookingEngine.AccountCode != null)
                    {
                        this.bookingEngine.VatCode = this.bookingEngine.AccountCode;
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// Runs over slot numbers 1 to 9. For each line with a project in that slot and a non-zero
    /// amount, it adds one LIGNES_C_ANA row. A line with projects in slots 1 and 2 gives two rows,
    /// each carrying the line's full amount.
    /// </summary>
    internal void BuildAnalysisLines()
    {
        // Records the modified state before any rows are added, so that generated rows do not mark
        // an unchanged booking as modified.
        bool hasBeenModified = this.bookingEngine.IsModified;
        bool hasInserted = false;
        // hasInserted is declared outside the loop, so once any slot adds a row it stays true for
        // the remaining slots.
        for (int i = 1; i <= 9; i++)
        {
            string str = i.ToString();
            // A slot is converted only when both of its columns exist. The column removals at the
            // end of each pass still run either way.
            if (this.bookingEngine.LIGNES_C.Columns.Contains(StringTable.StringPool.GetString(72461) + str))
            {
                if (this.bookingEngine.LIGNES_C.Columns.Contains(StringTable.StringPool.GetString(72474) + str))
                {
                    foreach (DataRow ligneRow in this.bookingEngine.LIGNES_C.Rows)
                    {
                        // Trailing spaces are trimmed, so a project made only of spaces counts as
                        // empty and is skipped.
                        string project = ligneRow[StringTable.StringPool.GetString(72461) + str].ToString().TrimEnd();
                        double montant = Convert.ToDouble(ligneRow[StringTable.StringPool.GetString(60286)]);
                        // Both a project and a non-zero amount are required. For example, in slot
                        // 3 a line with project "P1 " and amount 50 gives one row with project
                        // "P1" and slot 3.
                        if (project != "" && montant != 0)
                        {
                            DataRow newDr = this.bookingEngine.LIGNES_C_ANA.NewRow();
                            Api.DataRowResetContent(newDr);
                            newDr[StringTable.StringPool.GetString(26547)] = ligneRow[StringTable.StringPool.GetString(26547)];
                            newDr[StringTable.StringPool.GetString(23601)] = ligneRow[StringTable.StringPool.GetString(23601)];
                            newDr[StringTable.StringPool.GetString(26560)] = ligneRow[StringTable.StringPool.GetString(26560)];
                            newDr[StringTable.StringPool.GetString(27911)] = ligneRow[StringTable.StringPool.GetString(27911)];
                            // Each analysis row gets a fresh identifier. The keying fields, the
                            // slot's second value, the amounts and the other copied fields come
                            // from the source line.
                            newDr[StringTable.StringPool.GetString(29500)] = Api.Ident();
                            newDr[StringTable.StringPool.GetString(72461)] = project;
                            newDr[StringTable.StringPool.GetString(71970)] = ligneRow[StringTable.StringPool.GetString(72474) + str];
                            newDr[StringTable.StringPool.GetString(60286)] = ligneRow[StringTable.StringPool.GetString(60286)];
                            newDr[StringTable.StringPool.GetString(60299)] = ligneRow[StringTable.StringPool.GetString(60299)];
                            newDr[StringTable.StringPool.GetString(30338)] = ligneRow[StringTable.StringPool.GetString(30338)];
                            newDr[StringTable.StringPool.GetString(30386)] = ligneRow[StringTable.StringPool.GetString(30386)];
                            // Stores the slot number, so each analysis row can be traced back to
                            // the slot it came from.
                            newDr[StringTable.StringPool.GetString(62122)] = i;
                            this.bookingEngine.LIGNES_C_ANA.Rows.Add(newDr);
                            hasInserted = true;
                        }
                    }
                }
            }
            // If the booking was unmodified on entry, the inserted rows are accepted, and the
            // booking still reads as unchanged. This runs after each slot once anything has been
            // inserted.
            if (!hasBeenModified)
            {
                if (hasInserted)
                {
                    this.bookingEngine.Data.AcceptChanges();
                }
            }
            if (hasInserted)
            {
                // Once analysis rows exist, the emit button on the owner form is disabled.
                this.OwnerForm.emitButtonItem.Enabled = false;
            }
            // The slot's columns are removed from the grid before they are removed from LIGNES_C,
            // and the grid drops a third column with its own prefix as well.
            if (this.grid.Columns.Contains(StringTable.StringPool.GetString(72461) + str))
            {
                this.grid.Columns.Remove(StringTable.StringPool.GetString(72461) + str);
            }
            if (this.grid.Columns.Contains(StringTable.StringPool.GetString(1437388) + str))
            {
                this.grid.Columns.Remove(StringTable.StringPool.GetString(1437388) + str);
            }
            if (this.grid.Columns.Contains(StringTable.StringPool.GetString(72474) + str))
            {
                this.grid.Columns.Remove(StringTable.StringPool.GetString(72474) + str);
            }
            // Removing the slot columns from the table makes the conversion run once. A later call
            // finds no slot columns and adds nothing.
            if (this.bookingEngine.LIGNES_C.Columns.Contains(StringTable.StringPool.GetString(72461) + str))
            {
                this.bookingEngine.LIGNES_C.Columns.Remove(StringTable.StringPool.GetString(72461) + str);
            }
            if (this.bookingEngine.LIGNES_C.Columns.Contains(StringTable.StringPool.GetString(72474) + str))
            {
                this.bookingEngine.LIGNES_C.Columns.Remove(StringTable.StringPool.GetString(72474) + str);
            }
        }
        // Clears the simplified-analysis flag once all nine slots have been processed.
        this.bookingEngine.IsAnaSimplFlag = false;
    }
}
