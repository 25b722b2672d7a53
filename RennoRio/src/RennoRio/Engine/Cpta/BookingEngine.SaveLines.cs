/*
 * Writes one accounting entry, held in PIEDS_C (header row) and LIGNES_C (lines), to the database
 * through a long fixed sequence of SQL batches on the caller's connection and transaction. It runs
 * a preparatory batch first. It then numbers a new entry or deletes the stored copy of an existing
 * one, and writes header, open item, lines, ledger matches, balances, distributions, analytic rows
 * and a final batch. Most SQL text comes from StringPool, with externalDb and other values spliced
 * in. A failing step sets errorMessage and returns false at once; the method never calls Commit or
 * Rollback, so finishing trans is left to the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Drawing;
using System.Globalization;
using MercatorController;
using RennoRio.MovableControls;
using RennoRio.MovableControls.Interfaces;
using RennoRio.Engine.Cpta.Tools;
using MercatorApi;
using RennoRio.ICustomizers;
using RennoRio.Interfaces;
using Dialogs2;

namespace RennoRio.Engine.Cpta
{
    public partial class BookingEngine : IEngine, IDisposable
    {
        /// <summary>
        /// Effectue l'enregistrement de la pièce en cours de saisie
        /// </summary>
        private bool SaveBookingLines(MercatorSqlConnection cnx, SqlTransaction trans, bool IsProv, bool Virtual, bool IsCloture, int decimals, int journalType)
        {
            // IsEUR is read once from SEQUENC and steers three later choices: the numbering query
            // and its fixed date for new entries, forcing every line past the amount filter in the
            // line loop, and the account root for the journal type 3 calculation.
            // Convert.ToBoolean throws if the SEQUENC value is DBNull.
            bool IsEUR = Convert.ToBoolean(this.SEQUENC[StringPool.GetString(70142)]);
            // The externalLabels value must parse as an integer, or Int32.Parse throws before any
            // SQL runs. baseDecimals is bound to the header insert, the ledger balance update, the
            // balance batch and the provisional step. It also rounds distribution amounts and sets
            // the tolerance of the analytic rounding fix.
            int baseDecimals = Int32.Parse(this.Accounting.externalLabels[StringPool.GetString(78664)]);

            // The preparatory batch is built from pool format strings, and AppendFormat writes
            // externalDb into their placeholders, so its value becomes part of the SQL text itself
            // rather than a parameter.
            StringBuilder syntaxe = new StringBuilder();
            syntaxe.AppendFormat(StringPool.GetString(78683), externalDb);
            syntaxe.AppendFormat(StringPool.GetString(78794), externalDb);
            // One clause is added per line field, except the three excluded keys, which the line
            // insert later binds as Char(10) nulls when empty. Boolean and numeric fields share
            // one format, and strings and datetimes each have their own. A field that matches none
            // of the four type tests adds nothing.
            foreach (KeyValuePair<string, FieldDescriptor> field in this.Accounting.FieldListLignes)
            {
                if (field.Key != StringPool.GetString(78909) && field.Key != StringPool.GetString(78922) && field.Key != StringPool.GetString(78935))
                {
                    if (field.Value.IsBoolean || field.Value.IsNumeric)
                        syntaxe.AppendFormat(StringPool.GetString(78948), field.Key);
                    else if (field.Value.IsString)
                        syntaxe.AppendFormat(StringPool.GetString(79053), field.Key);
                    else if (field.Value.IsDatetime)
                        syntaxe.AppendFormat(StringPool.GetString(79160), field.Key);
                }
            }
            // The parts guarded by the pool-46543 entry of Globals.MercatorOptions are added only
            // when that entry is present. The same test adds a closing part to this batch and a
            // part to the delete batch, so for one options value they appear or vanish together.
            if (Globals.MercatorOptions.Contains(StringPool.GetString(46543)))
            {
                syntaxe.AppendFormat(StringPool.GetString(79287), externalDb);
                syntaxe.AppendLine(StringPool.GetString(79459));
                syntaxe.AppendLine(StringPool.GetString(79572));
            }
            // Blank lines separate the blocks of the batch; the two fixed blocks that follow reuse
            // pool strings 2123 and 2278 in the same positions.
            syntaxe.AppendLine("");
            syntaxe.AppendLine(StringPool.GetString(79697));
            syntaxe.AppendLine(StringPool.GetString(2123));
            syntaxe.AppendLine(StringPool.GetString(79776));
            syntaxe.AppendLine(StringPool.GetString(79938));
            syntaxe.AppendLine(StringPool.GetString(80021));
            syntaxe.AppendLine(StringPool.GetString(2278));
            syntaxe.AppendLine("");
            syntaxe.AppendLine(StringPool.GetString(80122));
            syntaxe.AppendLine(StringPool.GetString(2123));
            syntaxe.AppendLine(StringPool.GetString(80201));
            syntaxe.AppendLine(StringPool.GetString(80373));
            // When externalDb is empty, a fixed pool string is used in its place so the format
            // still receives a value.
            syntaxe.AppendFormat(StringPool.GetString(80456), externalDb != "" ? externalDb : StringPool.GetString(46534));
            syntaxe.AppendFormat(StringPool.GetString(80638), externalDb != "" ? externalDb : StringPool.GetString(46534));
            if (Globals.MercatorOptions.Contains(StringPool.GetString(46543)))
                syntaxe.AppendFormat(StringPool.GetString(80822), externalDb != "" ? externalDb : StringPool.GetString(46534));
            syntaxe.AppendLine(StringPool.GetString(2278));

            // The batch runs on the caller's connection inside trans. The failure handling here
            // repeats after every later statement. errorMessage takes Api.GetLastError() when it
            // has text and a fixed pool message otherwise, and the method returns false at once,
            // so later steps don't run and earlier work stays pending in trans.
            using (SqlCommand cmd = new SqlCommand(syntaxe.ToString(), cnx.Connection, trans))
            {
                if (!Api.SqlExec(cmd))
                {
                    this.errorMessage = String.IsNullOrEmpty(Api.GetLastError()) ? StringPool.GetString(81016) : Api.GetLastError();
                    return false;
                }
            }

            // A new entry receives its number here. A number already given in
            // FirstPieceNumber is reused so that repeated saves keep the same number.
            if (isNew)
            {
                // pieceNumber is assigned only in this new-entry branch; an existing entry keeps
                // the number already stored in PIEDS_C, which the delete below uses as its key.
                long pieceNumber;
                if (FirstPieceNumber > 0L)
                    pieceNumber = FirstPieceNumber;
                else
                {
                    string query;
                    DateTime pieceDate;
                    // With IsEUR the query text is joined around externalDb in two places, and the
                    // date parameter is fixed to 1 January 1900, so the header date plays no part
                    // in choosing the number.
                    if (IsEUR)
                    {
                        query = StringPool.GetString(81093) + externalDb + StringPool.GetString(81108) + externalDb + StringPool.GetString(81254);
                        pieceDate = new DateTime(1900, 1, 1);
                    }
                    else
                    {
                        // Without IsEUR, rows of lignesAnaSourceTable that match the header's
                        // pool-70151 value supply two header values, the first of which is the
                        // date read next. That value goes through Api.UnquoteSql into the filter
                        // text. With no match, the header keeps its own date.
                        DataRow[] journalRows = this.Accounting.lignesAnaSourceTable.Select(String.Format(StringPool.GetString(74262), Api.UnquoteSql(this.PIEDS_C[StringPool.GetString(70151)].ToString())));
                        if (journalRows.Length > 0)
                        {
                            this.PIEDS_C[StringPool.GetString(70202)] = journalRows[0][StringPool.GetString(70221)];
                            this.PIEDS_C[StringPool.GetString(70232)] = journalRows[0][StringPool.GetString(70247)];
                        }
                        pieceDate = Convert.ToDateTime(PIEDS_C[StringPool.GetString(70202)]);
                        // Placeholder 0 is externalDb, or Globals.DatabaseNameValue plus a fixed
                        // pool suffix when externalDb is empty; most later batches use the same
                        // fallback. Placeholder 1 is Globals.FiscalYearOffset. Placeholder 2 is
                        // one of two pool strings, chosen by comparing the externalLabels
                        // pool-81408 setting with the pool-10951 value.
                        query = String.Format(StringPool.GetString(81315),
                                              (externalDb == "") ? Globals.DatabaseNameValue + StringPool.GetString(26478) : externalDb,
                                              Globals.FiscalYearOffset,
                                              (this.Accounting.externalLabels[StringPool.GetString(81408)] == StringPool.GetString(10951)) ? StringPool.GetString(4747) : StringPool.GetString(81429));
                    }

                    // The numbering query binds the SEQUENC journal code as Char and the date
                    // chosen above. Api.Zselect returns null on failure, and that case is reported
                    // like any failed statement.
                    using (SqlCommand cmdNumber = new SqlCommand(query, cnx.Connection, trans))
                    {
                        cmdNumber.Parameters.AddWithValue(StringPool.GetString(58946), SEQUENC[StringPool.GetString(23601)]).SqlDbType = SqlDbType.Char;
                        cmdNumber.Parameters.AddWithValue(StringPool.GetString(81432), pieceDate);
                        DataSet numberData = Api.Zselect(cnx.Connection, cmdNumber);
                        if (numberData == null)
                        {
                            this.errorMessage = String.IsNullOrEmpty(Api.GetLastError()) ? StringPool.GetString(81449) : Api.GetLastError();
                            return false;
                        }
                        // Row 0 of the first result table is read with no count check, so the
                        // query has to return at least one row; the value is converted to a long.
                        pieceNumber = Convert.ToInt64(numberData.Tables[0].Rows[0][StringPool.GetString(62046)]);
                    }
                }
                // LastPieceNumber records the number whether it was reused or freshly queried.
                // Writing the number and the journal code into PIEDS_C gives the new entry's key
                // to every later statement, because they all read their key from PIEDS_C.
                LastPieceNumber = pieceNumber;

                PIEDS_C[StringPool.GetString(26560)] = pieceNumber;
                PIEDS_C[StringPool.GetString(23601)] = SEQUENC[StringPool.GetString(23601)];
            }

            // For an existing entry, the stored version is removed first, so header and
            // lines can be written again under the same key.
            if (!isNew)
            {
                // The delete batch joins optional parts and two parts that are always added, and
                // all of them share the parameters bound below.
                StringBuilder cmdPied = new StringBuilder();
                // The extra note part applies only to journal types 1 and 2, and only when
                // dlIdHeader is set. The same test guards its parameters below, and both must
                // change together.
                if (!String.IsNullOrEmpty(dlIdHeader) && journalType <= 2)
                {
                    // _Divers.Iif_langue picks one of three pool texts according to
                    // Globals.Langue, and that pick fills the single placeholder of the first
                    // part.
                    cmdPied.AppendFormat(StringPool.GetString(81496),
                        _Divers.Iif_langue(Globals.Langue, StringPool.GetString(81962), StringPool.GetString(82138), StringPool.GetString(82308))
                        );
                }
                cmdPied.AppendFormat(StringPool.GetString(82476), externalDb);

                if (Globals.MercatorOptions.Contains(StringPool.GetString(46543)))
                    cmdPied.AppendFormat(StringPool.GetString(82630), externalDb);

                // This part needs both the pool-32914 options entry and a journalType of 2 or
                // less.
                if (Globals.MercatorOptions.Contains(StringPool.GetString(32914)) && journalType <= 2)
                    cmdPied.AppendFormat(StringPool.GetString(82822), externalDb);

                cmdPied.AppendFormat(StringPool.GetString(83014), externalDb);
                cmdPied.AppendFormat(StringPool.GetString(83198), externalDb);

                using (SqlCommand cmdDelete = new SqlCommand(cmdPied.ToString(), cnx.Connection, trans))
                {
                    // The delete is scoped by DocLockIdent and Globals.SpIdValue as well as the
                    // stored key: the pool-26547 value as TinyInt, the journal code as Char, and
                    // the number. These key values are read from PIEDS_C before the first key part
                    // is recomputed further down.
                    cmdDelete.Parameters.AddWithValue(StringPool.GetString(26489), this.DocLockIdent).SqlDbType = SqlDbType.Char;
                    cmdDelete.Parameters.AddWithValue(StringPool.GetString(26502), Globals.SpIdValue);
                    cmdDelete.Parameters.AddWithValue(StringPool.GetString(58931), this.PIEDS_C[StringPool.GetString(26547)]).SqlDbType = SqlDbType.TinyInt;
                    cmdDelete.Parameters.AddWithValue(StringPool.GetString(58946), this.PIEDS_C[StringPool.GetString(23601)]).SqlDbType = SqlDbType.Char;
                    cmdDelete.Parameters.AddWithValue(StringPool.GetString(58963), this.PIEDS_C[StringPool.GetString(26560)]);

                    if (!String.IsNullOrEmpty(dlIdHeader) && journalType <= 2)
                    {
                        cmdDelete.Parameters.AddWithValue(StringPool.GetString(83374), BalanceTotal);
                        cmdDelete.Parameters.AddWithValue(StringPool.GetString(83409), dlIdHeader);
                    }

                    if (!Api.SqlExec(cmdDelete))
                    {
                        this.errorMessage = String.IsNullOrEmpty(Api.GetLastError()) ? StringPool.GetString(83422) : Api.GetLastError();
                        return false;
                    }
                }
            }

            // For journalType 2 or less, a pool-60604 header date on or before 1 January 1900
            // counts as unset. It is filled by Api.AddDate from the pool-33195 date and a term
            // read from row 0 of a Data table; type 1 and type 2 each use their own table and
            // column. If the table is absent, the date stays as it was.
            if (journalType <= 2)
            {
                DateTime DERECH = Convert.ToDateTime(this.PIEDS_C[StringPool.GetString(33195)]);
                if (Convert.ToDateTime(this.PIEDS_C[StringPool.GetString(60604)]) <= new DateTime(1900, 1, 1))
                {
                    if (journalType == 1 && this.Data.Tables.Contains(StringPool.GetString(26582)))
                        this.PIEDS_C[StringPool.GetString(60604)] = Api.AddDate(DERECH, this.Data.Tables[StringPool.GetString(26582)].Rows[0][StringPool.GetString(83485)].ToString());
                    else if (journalType == 2 && this.Data.Tables.Contains(StringPool.GetString(26589)))
                        this.PIEDS_C[StringPool.GetString(60604)] = Api.AddDate(DERECH, this.Data.Tables[StringPool.GetString(26589)].Rows[0][StringPool.GetString(83500)].ToString());
                }
            }

            // The first key part is rebuilt from at most three leading characters of the
            // pool-70151 value, for example "04217" is cut to "042" before Api.ValSafeInt converts
            // it. This recomputed value, not the one the delete used, keys every following write.
            PIEDS_C[StringPool.GetString(26547)] = Api.ValSafeInt(Api.Left(PIEDS_C[StringPool.GetString(70151)].ToString(), 3));
            // The pool-30407 text is cut to the length declared for the pool-69911 field in
            // FieldListPieds. The date loses its time of day, so only the Date part is stored.
            PIEDS_C[StringPool.GetString(30407)] = Api.Left(PIEDS_C[StringPool.GetString(30407)].ToString(), Accounting.FieldListPieds[StringPool.GetString(69911)].Length);
            PIEDS_C[StringPool.GetString(33195)] = Convert.ToDateTime(PIEDS_C[StringPool.GetString(33195)]).Date;

            // Each line copies the three key parts from PIEDS_C, so the line inserts match the
            // header key as it stands after the updates above.
            if (LIGNES_C != null)
            {
                foreach (DataRow row in LIGNES_C.Rows)
                {
                    row[StringPool.GetString(26547)] = PIEDS_C[StringPool.GetString(26547)];
                    row[StringPool.GetString(23601)] = PIEDS_C[StringPool.GetString(23601)];
                    row[StringPool.GetString(26560)] = PIEDS_C[StringPool.GetString(26560)];
                    // For journalType 2 or less, each line's pool-27826 value goes into column
                    // 83515 and the other two target columns are cleared. Higher types route by
                    // the line kind in pool column 30352.
                    if (journalType <= 2)
                    {
                        row[StringPool.GetString(83515)] = row[StringPool.GetString(27826)];
                        row[StringPool.GetString(83528)] = DBNull.Value;
                        row[StringPool.GetString(83541)] = DBNull.Value;
                    }
                    else
                    {
                        // A DBNull kind counts as 0. Kind 1 mirrors the low-type case. Kinds 2 and
                        // 3 move the pool-27826 value into the second or third target column, and
                        // 83515 takes pool column 72144, or an externalLabels default when that is
                        // null or blank. Any other kind, 0 included, leaves all three columns
                        // untouched.
                        Int32 lineKind = (row[StringPool.GetString(30352)] == (Object)DBNull.Value) ? 0 : Convert.ToInt32(row[StringPool.GetString(30352)]);
                        if (lineKind == 1)
                        {
                            row[StringPool.GetString(83515)] = row[StringPool.GetString(27826)];
                            row[StringPool.GetString(83528)] = DBNull.Value;
                            row[StringPool.GetString(83541)] = DBNull.Value;
                        }
                        else if (lineKind == 2)
                        {
                            // For example, a kind 2 line with a blank 72144 value gets the
                            // externalLabels pool-31992 value in 83515 and its own 27826 value in
                            // 83528, and 83541 becomes DBNull.
                            row[StringPool.GetString(83515)] = (row[StringPool.GetString(72144)] == (Object)DBNull.Value || row[StringPool.GetString(72144)].ToString().TrimEnd() == "") ? (Object)this.Accounting.externalLabels[StringPool.GetString(31992)] : row[StringPool.GetString(72144)];
                            row[StringPool.GetString(83528)] = row[StringPool.GetString(27826)];
                            row[StringPool.GetString(83541)] = DBNull.Value;
                        }
                        else if (lineKind == 3)
                        {
                            row[StringPool.GetString(83515)] = (row[StringPool.GetString(72144)] == (Object)DBNull.Value || row[StringPool.GetString(72144)].ToString().TrimEnd() == "") ? (Object)this.Accounting.externalLabels[StringPool.GetString(32329)] : row[StringPool.GetString(72144)];
                            row[StringPool.GetString(83528)] = DBNull.Value;
                            row[StringPool.GetString(83541)] = row[StringPool.GetString(27826)];
                        }
                    }

                    // Line text is cut to Accounting.maxTextLength. The header text bound in the
                    // open item and the final label are cut to the same limit.
                    row[StringPool.GetString(30386)] = Api.Left(row[StringPool.GetString(30386)].ToString(), Accounting.maxTextLength);
                }
            }
            // The header table goes through Api.DataTableForSql before its columns are bound as
            // parameters below.
            Api.DataTableForSql(this.PIEDS_C.Table);

            // The header insert text is a fixed pool part followed by Accounting.piedsCodeValue,
            // in which one pool marker is replaced by another.
            string sPed = StringPool.GetString(83554) + this.Accounting.piedsCodeValue.Replace(StringPool.GetString(84108), StringPool.GetString(84147));
            using (SqlCommand cmdPed = new SqlCommand(sPed, cnx.Connection, trans))
            {
                // Each header column gets one parameter, named with the pool-84286 prefix plus the
                // column name unless a branch fixes another name. Branches are tested in order and
                // the first match wins. Column names are upper-cased before the comparison, so a
                // branch can only match a pool name that is itself upper case.
                foreach (DataColumn dc in this.PIEDS_C.Table.Columns)
                {
                    // When this.Type is 3 and the SEQUENC pool-76997 flag is false, the pool-25940
                    // column takes the pool-25961 value. The pool-84219 column takes that value
                    // times Conversion, rounded to Globals.DEC_DEV_C places, e.g. 100 × 1.25 =
                    // 125. These branches test this.Type, not the journalType argument.
                    if ((this.Type == 3) && (Convert.ToBoolean(this.SEQUENC[StringPool.GetString(76997)]) == false) && (dc.ColumnName.ToUpper() == StringPool.GetString(25940)))
                        cmdPed.Parameters.AddWithValue(StringPool.GetString(84196), this.PIEDS_C[StringPool.GetString(25961)]);
                    else if ((this.Type == 3) && (Convert.ToBoolean(this.SEQUENC[StringPool.GetString(76997)]) == false) && (dc.ColumnName.ToUpper() == StringPool.GetString(84219)))
                        cmdPed.Parameters.AddWithValue(StringPool.GetString(84240), Math.Round(Convert.ToDouble(this.PIEDS_C[StringPool.GetString(25961)]) * this.Conversion, Globals.DEC_DEV_C));
                    else if ((dc.ColumnName.ToUpper() == StringPool.GetString(33641)) && (this.PIEDS_C[StringPool.GetString(60951)].ToString() == ""))
                    {
                        // An empty pool-60951 value makes the pool-33641 column a null Char of
                        // size 6 instead of an empty string. The pool-29534 column always takes
                        // Conversion. For this.Type 3 or less, a zero pool-26779 value makes the
                        // pool-72293 column 9 instead of its stored value.
                        cmdPed.Parameters.AddWithValue(StringPool.GetString(84263), System.DBNull.Value).SqlDbType = SqlDbType.Char;
                        cmdPed.Parameters[StringPool.GetString(84263)].Size = 6;
                    }
                    else if (dc.ColumnName.ToUpper() == StringPool.GetString(29534))
                        cmdPed.Parameters.AddWithValue(StringPool.GetString(84286) + dc.ColumnName, this.Conversion);
                    else if ((this.Type <= 3) && (dc.ColumnName.ToUpper() == StringPool.GetString(72293)) && (Convert.ToInt32(this.PIEDS_C[StringPool.GetString(26779)]) == 0))
                        cmdPed.Parameters.AddWithValue(StringPool.GetString(84286) + dc.ColumnName, 9);
                    else
                        cmdPed.Parameters.AddWithValue(StringPool.GetString(84286) + dc.ColumnName, this.PIEDS_C[dc.ColumnName]);
                }
                // baseDecimals is added after the column loop, so the insert text has to name this
                // parameter besides the column ones.
                cmdPed.Parameters.AddWithValue(StringPool.GetString(84289), baseDecimals);

                if (!Api.SqlExec(cmdPed))
                {
                    this.errorMessage = String.IsNullOrEmpty(Api.GetLastError()) ? StringPool.GetString(84310) : Api.GetLastError();
                    return false;
                }
            }

            // Open items are written only for journalType 2 or less, after the header exists.
            if (journalType <= 2)
            {
                // The open-item text is one pool string patched with Replace for optional line
                // fields. Each present field rewrites the same two markers. StringBuilder.Replace
                // changes every occurrence, so a later field takes effect only where an earlier
                // replacement left the marker in place. The order of these three tests therefore
                // matters.
                StringBuilder sqlOpenItem = new StringBuilder(StringPool.GetString(84375));
                if (Accounting.FieldListLignes.ContainsKey(StringPool.GetString(45381)))
                {
                    sqlOpenItem.Replace(StringPool.GetString(84877), StringPool.GetString(84892));
                    sqlOpenItem.Replace(StringPool.GetString(84925), StringPool.GetString(84942));
                }
                if (Accounting.FieldListLignes.ContainsKey(StringPool.GetString(45446)))
                {
                    sqlOpenItem.Replace(StringPool.GetString(84877), StringPool.GetString(84979));
                    sqlOpenItem.Replace(StringPool.GetString(84925), StringPool.GetString(85008));
                }
                if (Accounting.FieldListLignes.ContainsKey(StringPool.GetString(45499)))
                {
                    sqlOpenItem.Replace(StringPool.GetString(84877), StringPool.GetString(85041));
                    sqlOpenItem.Replace(StringPool.GetString(84925), StringPool.GetString(85076));
                }
                // Journal type 2 also swaps one further marker.
                if (journalType == 2)
                    sqlOpenItem.Replace(StringPool.GetString(85115), StringPool.GetString(85130));

                using (SqlCommand cmdOpenItem = new SqlCommand(sqlOpenItem.ToString(), cnx.Connection, trans))
                {
                    // The key comes from PIEDS_C as rewritten above. The header id is dlIdHeader,
                    // or a fresh Api.Ident() value when dlIdHeader is null or empty.
                    cmdOpenItem.Parameters.AddWithValue(StringPool.GetString(58931), PIEDS_C[StringPool.GetString(26547)]).SqlDbType = SqlDbType.TinyInt;
                    cmdOpenItem.Parameters.AddWithValue(StringPool.GetString(58946), PIEDS_C[StringPool.GetString(23601)]).SqlDbType = SqlDbType.Char;
                    cmdOpenItem.Parameters.AddWithValue(StringPool.GetString(58963), PIEDS_C[StringPool.GetString(26560)]);
                    cmdOpenItem.Parameters.AddWithValue(StringPool.GetString(83409), String.IsNullOrEmpty(dlIdHeader) ? Api.Ident() : dlIdHeader);
                    cmdOpenItem.Parameters.AddWithValue(StringPool.GetString(72091), JournalCode);
                    // Type 1 binds the header's pool-30987 value under one name. Every other type
                    // that reaches here binds pool-30970 under another name.
                    if (journalType == 1)
                        cmdOpenItem.Parameters.AddWithValue(StringPool.GetString(85145), PIEDS_C[StringPool.GetString(30987)]).SqlDbType = SqlDbType.Char;
                    else
                        cmdOpenItem.Parameters.AddWithValue(StringPool.GetString(85160), PIEDS_C[StringPool.GetString(30970)]).SqlDbType = SqlDbType.Char;
                    cmdOpenItem.Parameters.AddWithValue(StringPool.GetString(85175), PIEDS_C[StringPool.GetString(85194)]);
                    // Both amounts are negated for type 1 only, e.g. a header amount of 250 is
                    // sent as -250 for type 1 and as 250 for type 2.
                    cmdOpenItem.Parameters.AddWithValue(StringPool.GetString(85211), ((journalType == 1) ? -1 : 1) * Convert.ToDouble(PIEDS_C[StringPool.GetString(25940)]));
                    cmdOpenItem.Parameters.AddWithValue(StringPool.GetString(85226), ((journalType == 1) ? -1 : 1) * Convert.ToDouble(PIEDS_C[StringPool.GetString(84219)]));
                    // The optional parameters follow the same FieldListLignes tests that patched
                    // the text, which keeps text and parameters in step. Adding a field here needs
                    // the matching Replace above, and the reverse.
                    if (Accounting.FieldListLignes.ContainsKey(StringPool.GetString(45499)))
                        cmdOpenItem.Parameters.AddWithValue(StringPool.GetString(85235), idGescomWhenOpen);
                    cmdOpenItem.Parameters.AddWithValue(StringPool.GetString(85256), Api.Left(PIEDS_C[StringPool.GetString(69911)].ToString(), Accounting.maxTextLength)).SqlDbType = SqlDbType.Char;
                    // The pool-85288 value is bound unless it equals the pool-85295 string; in
                    // that case an empty string is bound instead.
                    cmdOpenItem.Parameters.AddWithValue(StringPool.GetString(85279), (PIEDS_C[StringPool.GetString(85288)].ToString() != StringPool.GetString(85295)) ? PIEDS_C[StringPool.GetString(85288)].ToString() : "").SqlDbType = SqlDbType.Char;
                    cmdOpenItem.Parameters.AddWithValue(StringPool.GetString(85336), niveauWhenOpen);
                    if (Accounting.FieldListLignes.ContainsKey(StringPool.GetString(45381)))
                        cmdOpenItem.Parameters.AddWithValue(StringPool.GetString(85351), nivPaiemWhenOpen);
                    if (Accounting.FieldListLignes.ContainsKey(StringPool.GetString(45446)))
                        cmdOpenItem.Parameters.AddWithValue(StringPool.GetString(85370), nivDomWhenOpen);
                    cmdOpenItem.Parameters.AddWithValue(StringPool.GetString(85385), 1);
                    cmdOpenItem.Parameters.AddWithValue(StringPool.GetString(85398), journalType);

                    if (!Api.SqlExec(cmdOpenItem))
                    {
                        this.errorMessage = String.IsNullOrEmpty(Api.GetLastError()) ? StringPool.GetString(85421) : Api.GetLastError();
                        return false;
                    }
                }
            }

            if (this.LIGNES_C != null)
            {
                Api.DataTableForSql(this.LIGNES_C);
                Int32 _i = 100;

                foreach (DataRow row in this.LIGNES_C.Rows)
                {
                    // forceLine depends only on IsEUR, journalType and the header's pool-62139
                    // amount, so it has the same value for every row. It is true with IsEUR, or
                    // when journalType is 2 or less and that amount rounds to zero at decimals
                    // places.
                    bool forceLine = IsEUR || ((journalType <= 2) && (Math.Round(Convert.ToDouble(PIEDS_C[StringPool.GetString(62139)]), decimals) == 0.0));
                    // Without forceLine, a row is written only if it has a pool-27826 value and
                    // also a nonzero amount in one of three columns, a pool-60851 value of 89, or
                    // a set pool-85496 flag.
                    if (forceLine || ((row[StringPool.GetString(27826)].ToString() != "") && ((Convert.ToDouble(row[StringPool.GetString(60299)]) != 0.0) || (Convert.ToDouble(row[StringPool.GetString(60286)]) != 0.0) || (Convert.ToDouble(row[StringPool.GetString(60733)]) != 0.0) || (Convert.ToInt32(row[StringPool.GetString(60851)]) == 89) || Convert.ToBoolean(row[StringPool.GetString(85496)]))))
                    {
                        // forceLine drops the amount tests but not the pool-27826 test. A forced
                        // row with that value empty passes the outer check, is still skipped here,
                        // and uses no line number.
                        if ((!forceLine) || (row[StringPool.GetString(27826)].ToString() != ""))
                        {
                            // The pool-60765 flag is 1 only outside type 3, with pool-30338 equal
                            // to the pool-30349 value and a pool-60286 amount that rounds to zero;
                            // in every other case it is 0.
                            if ((journalType != 3) && (row[StringPool.GetString(30338)].ToString() == StringPool.GetString(30349)) && (Math.Round(Convert.ToDouble(row[StringPool.GetString(60286)]), decimals) == 0.0))
                                row[StringPool.GetString(60765)] = 1;
                            else
                                row[StringPool.GetString(60765)] = 0;
                            // noVat is true only for type 3 lines with a blank pool-60784 value.
                            // It selects net amounts in the column loop below.
                            bool noVat = false;
                            if (journalType == 3)
                                noVat = row[StringPool.GetString(60784)].ToString().TrimEnd() == "";

                            // The line insert text is Accounting.ligneCodeValue with one marker
                            // replaced, and it is rebuilt for each row.
                            using (SqlCommand cmd = new SqlCommand(Accounting.ligneCodeValue.Replace(StringPool.GetString(85517), StringPool.GetString(85558)), cnx.Connection, trans))
                            {
                                // The first matching branch wins. Outside type 3, six amount
                                // columns are negated when pool-85637 equals the pool-30349 value,
                                // e.g. 80 becomes -80. In type 3 with noVat, pool-85609 and
                                // pool-85648 are reduced by their partner columns, e.g. 121 - 21 =
                                // 100; without noVat they pass unchanged. The pool-85776 column
                                // takes _i.
                                foreach (DataColumn col in this.LIGNES_C.Columns)
                                {
                                    // The three columns left out of the preparatory batch bind as
                                    // Char(10) nulls when empty. The pool-29534 column is 0 when
                                    // journalType is 2 or less or the pool-29513 rate rounds to 0
                                    // or below at 10 places; otherwise it is GetConversion(row).
                                    // Any other column outside the eight excluded names is bound
                                    // as stored.
                                    String colName = col.ColumnName.ToUpper();
                                    if (colName == StringPool.GetString(85609) && journalType != 3)
                                        cmd.Parameters.AddWithValue(StringPool.GetString(85622), (row[StringPool.GetString(85637)].ToString() == StringPool.GetString(30349) ? -1 : 1) * Convert.ToDouble(row[StringPool.GetString(85609)]));
                                    else if (colName == StringPool.GetString(85648) && journalType != 3)
                                        cmd.Parameters.AddWithValue(StringPool.GetString(85655), (row[StringPool.GetString(85637)].ToString() == StringPool.GetString(30349) ? -1 : 1) * Convert.ToDouble(row[StringPool.GetString(85648)]));
                                    else if (colName == StringPool.GetString(85664) && journalType != 3)
                                        cmd.Parameters.AddWithValue(StringPool.GetString(85677), (row[StringPool.GetString(85637)].ToString() == StringPool.GetString(30349) ? -1 : 1) * Convert.ToDouble(row[StringPool.GetString(85664)]));
                                    else if (colName == StringPool.GetString(85692) && journalType != 3)
                                        cmd.Parameters.AddWithValue(StringPool.GetString(85711), (row[StringPool.GetString(85637)].ToString() == StringPool.GetString(30349) ? -1 : 1) * Convert.ToDouble(row[StringPool.GetString(85692)]));
                                    else if (colName == StringPool.GetString(85609) && journalType == 3 && noVat)
                                        cmd.Parameters.AddWithValue(StringPool.GetString(85622), Convert.ToDouble(row[StringPool.GetString(85609)]) - Convert.ToDouble(row[StringPool.GetString(85664)]));
                                    else if (colName == StringPool.GetString(85609) && journalType == 3 && !noVat)
                                        cmd.Parameters.AddWithValue(StringPool.GetString(85622), Convert.ToDouble(row[StringPool.GetString(85609)]));
                                    else if (colName == StringPool.GetString(85732) && journalType != 3)
                                        cmd.Parameters.AddWithValue(StringPool.GetString(85739), (row[StringPool.GetString(85637)].ToString() == StringPool.GetString(30349) ? -1 : 1) * Convert.ToDouble(row[StringPool.GetString(85732)]));
                                    else if (colName == StringPool.GetString(85748) && journalType != 3)
                                        cmd.Parameters.AddWithValue(StringPool.GetString(85761), (row[StringPool.GetString(85637)].ToString() == StringPool.GetString(30349) ? -1 : 1) * Convert.ToDouble(row[StringPool.GetString(85748)]));
                                    else if (colName == StringPool.GetString(85648) && journalType == 3 && noVat)
                                        cmd.Parameters.AddWithValue(StringPool.GetString(85655), Convert.ToDouble(row[StringPool.GetString(85648)]) - Convert.ToDouble(row[StringPool.GetString(85732)]));
                                    else if (colName == StringPool.GetString(85648) && journalType == 3 && !noVat)
                                        cmd.Parameters.AddWithValue(StringPool.GetString(85655), Convert.ToDouble(row[StringPool.GetString(85648)]));
                                    else if (colName == StringPool.GetString(85776))
                                        cmd.Parameters.AddWithValue(StringPool.GetString(85787), _i);
                                    else if ((colName == StringPool.GetString(78909) || colName == StringPool.GetString(78922) || colName == StringPool.GetString(78935)) && row[colName].ToString() == "")
                                        cmd.Parameters.Add(new SqlParameter(StringPool.GetString(84286) + col.ColumnName, SqlDbType.Char, 10)).Value = DBNull.Value;
                                    else if (colName == StringPool.GetString(29534) && (journalType <= 2 || Math.Round(Convert.ToDouble(row[StringPool.GetString(29513)]), 10) <= 0.0))
                                        cmd.Parameters.AddWithValue(StringPool.GetString(85800), 0);
                                    else if (colName == StringPool.GetString(29534) && journalType > 2 && Math.Round(Convert.ToDouble(row[StringPool.GetString(29513)]), 10) > 0.0)
                                        cmd.Parameters.AddWithValue(StringPool.GetString(85800), GetConversion(row));
                                    else if (colName != StringPool.GetString(85637)
                                        && colName != StringPool.GetString(85823)
                                        && colName != StringPool.GetString(85838)
                                        && colName != StringPool.GetString(27813)
                                        && colName != StringPool.GetString(85845)
                                        && colName != StringPool.GetString(85864)
                                        && colName != StringPool.GetString(85883)
                                        && colName != StringPool.GetString(85906))
                                        cmd.Parameters.AddWithValue(StringPool.GetString(84286) + col.ColumnName, row[col.ColumnName]);
                                }

                                if (!Api.SqlExec(cmd))
                                {
                                    this.errorMessage = String.IsNullOrEmpty(Api.GetLastError()) ? StringPool.GetString(85933) : Api.GetLastError();
                                    return false;
                                }
                            }
                            _i = _i + 100;
                        }
                    }
                }
            }

            // For type 3 one of six pool batches runs after the lines are written. The choice
            // depends on whether the lines declare the pool-29534 field and on the pool-86066
            // setting in Globals.ParamsMap, which has two named values and a fallback.
            if (journalType == 3)
            {
                string sqlCalc = null;
                // With IsEUR the account root is the pool-86028 parameter cut to the length given
                // by the pool-86047 parameter, e.g. a length of 3 keeps "445" of "44566".
                // Otherwise it is the SEQUENC pool-27826 value.
                String accountRoot = IsEUR ? Api.Left(Globals.Params[StringPool.GetString(86028)], Api.ValSafeInt(Globals.Params[StringPool.GetString(86047)])) : this.SEQUENC[StringPool.GetString(27826)].ToString();
                if (!this.Accounting.FieldListLignes.ContainsKey(StringPool.GetString(29534)))
                {
                    if (Globals.ParamsMap[StringPool.GetString(86066)] == StringPool.GetString(10191))
                        sqlCalc = StringPool.GetString(86085);
                    else if (Globals.ParamsMap[StringPool.GetString(86066)] == StringPool.GetString(2627))
                        sqlCalc = StringPool.GetString(87315);
                    else
                        sqlCalc = StringPool.GetString(87841);
                }
                else if (Globals.ParamsMap[StringPool.GetString(86066)] == StringPool.GetString(10191))
                    sqlCalc = StringPool.GetString(88521);
                else if (Globals.ParamsMap[StringPool.GetString(86066)] == StringPool.GetString(2627))
                    sqlCalc = StringPool.GetString(89897);
                else
                    sqlCalc = StringPool.GetString(90467);

                // The chosen batch gets only the entry key, the account root and decimals.
                using (SqlCommand cmdCalcTvaGin = new SqlCommand(sqlCalc, cnx.Connection, trans))
                {
                    cmdCalcTvaGin.Parameters.AddWithValue(StringPool.GetString(58931), PIEDS_C[StringPool.GetString(26547)]);
                    cmdCalcTvaGin.Parameters.AddWithValue(StringPool.GetString(58946), PIEDS_C[StringPool.GetString(23601)]);
                    cmdCalcTvaGin.Parameters.AddWithValue(StringPool.GetString(58963), PIEDS_C[StringPool.GetString(26560)]);
                    cmdCalcTvaGin.Parameters.AddWithValue(StringPool.GetString(91231), accountRoot);
                    cmdCalcTvaGin.Parameters.AddWithValue(StringPool.GetString(91250), decimals);

                    if (!Api.SqlExec(cmdCalcTvaGin))
                    {
                        this.errorMessage = String.IsNullOrEmpty(Api.GetLastError()) ? StringPool.GetString(91263) : Api.GetLastError();
                        return false;
                    }
                }
            }

            // distributedLines collects the line codes that get axis rows below, and those lines
            // are later left out of the rounding fix and the analytic inserts. Only the balance
            // step sets analyticDone, which adds a leading part to the final batch.
            List<string> distributedLines = new List<string>();
            bool analyticDone = false;
            if (LIGNES_C != null)
            {
                // ci is the row's position in LIGNES_C. It is incremented before any skip so it
                // stays aligned with the row, and BookingLedger and GetConversion receive it.
                int ci = -1;
                foreach (DataRow row in LIGNES_C.Rows)
                {
                    ci++;
                    // Only lines with a nonblank pool-27839 value take part in matching.
                    String letterCode = row[StringPool.GetString(27839)].ToString().TrimEnd();
                    if (letterCode != "")
                    {
                        double debit = Convert.ToDouble(row[StringPool.GetString(27860)]);
                        double credit = Convert.ToDouble(row[StringPool.GetString(27871)]);
                        // For this.Type 2 or less every line counts as kind 1. Kind 1 uses the
                        // line's pool-27826 value as account. Other kinds use pool column 72144 as
                        // account and put the 27826 value in project (kind 2) or affair (kind 3).
                        // The one not used is bound as DBNull.
                        int lineKind = (Type <= 2) ? 1 : Convert.ToInt32(row[StringPool.GetString(30352)]);
                        string account = (lineKind == 1) ? row[StringPool.GetString(27826)].ToString() : row[StringPool.GetString(72144)].ToString();
                        object project = (lineKind == 2) ? row[StringPool.GetString(27826)] : DBNull.Value;
                        object affair = (lineKind == 3) ? row[StringPool.GetString(27826)] : DBNull.Value;
                        string lineCode = row[StringPool.GetString(27911)].ToString();
                        BookingLedger ledger = new BookingLedger(letterCode, this, ci);

                        double alreadyMatched = 0;
                        // alreadyMatched is the pool-60286 amount of the first ledger row picked
                        // by a pool filter, or 0 when none matches.
                        DataRow[] rows = ledger.Table.Select(StringPool.GetString(91368));
                        if (rows.Length > 0)
                            alreadyMatched = Convert.ToDouble(rows[0][StringPool.GetString(60286)]);

                        // Matching statements run only for lines with a nonzero debit, so a line
                        // with only a credit writes nothing in this step.
                        if (debit != 0.0)
                        {
                            using (SqlCommand cmdLtrMtnts = new SqlCommand(StringPool.GetString(91379), cnx.Connection, trans))
                            {
                                cmdLtrMtnts.Parameters.AddWithValue(StringPool.GetString(58931), PIEDS_C[StringPool.GetString(26547)]).SqlDbType = SqlDbType.TinyInt;
                                cmdLtrMtnts.Parameters.AddWithValue(StringPool.GetString(58946), PIEDS_C[StringPool.GetString(23601)]).SqlDbType = SqlDbType.Char;
                                cmdLtrMtnts.Parameters.AddWithValue(StringPool.GetString(58963), PIEDS_C[StringPool.GetString(26560)]);
                                cmdLtrMtnts.Parameters.AddWithValue(StringPool.GetString(92497), account).SqlDbType = SqlDbType.Char;
                                cmdLtrMtnts.Parameters.AddWithValue(StringPool.GetString(92522), project).SqlDbType = SqlDbType.Char;
                                cmdLtrMtnts.Parameters.AddWithValue(StringPool.GetString(92547), affair).SqlDbType = SqlDbType.Char;
                                cmdLtrMtnts.Parameters.AddWithValue(StringPool.GetString(92572), debit);
                                // The credit sent includes alreadyMatched, e.g. a credit of 0 with
                                // 40 already matched sends 40.
                                cmdLtrMtnts.Parameters.AddWithValue(StringPool.GetString(92585), credit + alreadyMatched);
                                cmdLtrMtnts.Parameters.AddWithValue(StringPool.GetString(92604), lineCode).SqlDbType = SqlDbType.Char;
                                // The statement is also scoped by EngineIdentifier and
                                // Globals.SpIdValue, and ledger.LedgerId links it to the
                                // BookingLedger built for this row.
                                cmdLtrMtnts.Parameters.AddWithValue(StringPool.GetString(92627), EngineIdentifier).SqlDbType = SqlDbType.VarChar;
                                cmdLtrMtnts.Parameters.AddWithValue(StringPool.GetString(26502), Globals.SpIdValue);
                                cmdLtrMtnts.Parameters.AddWithValue(StringPool.GetString(92662), ledger.LedgerId);

                                if (!Api.SqlExec(cnx, cmdLtrMtnts))
                                {
                                    this.errorMessage = String.IsNullOrEmpty(Api.GetLastError()) ? StringPool.GetString(92681) : Api.GetLastError();
                                    return false;
                                }

                                // StyLtm_Sens numbers the written ledger rows 2, 3, 4… in table
                                // order. Rows of ledger type 91 are skipped and don't advance it.
                                // The same command object is reused for each row, with its
                                // parameters cleared and new text set.
                                int StyLtm_Sens = 2;
                                foreach (DataRow ledgerRow in ledger.Table.Rows)
                                {
                                    int ledgerType = Convert.ToInt32(ledgerRow[StringPool.GetString(74378)]);
                                    if (ledgerType != 91)
                                    {
                                        cmdLtrMtnts.Parameters.Clear();
                                        cmdLtrMtnts.CommandText = StringPool.GetString(92776);
                                        cmdLtrMtnts.Parameters.AddWithValue(StringPool.GetString(58931), PIEDS_C[StringPool.GetString(26547)]).SqlDbType = SqlDbType.TinyInt;
                                        cmdLtrMtnts.Parameters.AddWithValue(StringPool.GetString(58946), PIEDS_C[StringPool.GetString(23601)]).SqlDbType = SqlDbType.Char;
                                        cmdLtrMtnts.Parameters.AddWithValue(StringPool.GetString(58963), PIEDS_C[StringPool.GetString(26560)]);
                                        // Each ledger row gets a fresh Api.Ident value, which ties
                                        // that row to the analytic rows written for it just below.
                                        String ident = Api.Ident();
                                        cmdLtrMtnts.Parameters.AddWithValue(StringPool.GetString(93430), ident).SqlDbType = SqlDbType.Char;
                                        cmdLtrMtnts.Parameters.AddWithValue(StringPool.GetString(93455), ledgerRow[StringPool.GetString(27826)]);
                                        cmdLtrMtnts.Parameters.AddWithValue(StringPool.GetString(93470), ledgerRow[StringPool.GetString(74378)]);
                                        cmdLtrMtnts.Parameters.AddWithValue(StringPool.GetString(85226), ledgerRow[StringPool.GetString(60299)]);
                                        // Ledger type 4 sends 0 here. Other types send pool-60286,
                                        // or pool-60299 when pool-60286 is DBNull.
                                        if (ledgerType == 4)
                                            cmdLtrMtnts.Parameters.AddWithValue(StringPool.GetString(85211), 0);
                                        else
                                            cmdLtrMtnts.Parameters.AddWithValue(StringPool.GetString(85211), (ledgerRow[StringPool.GetString(60286)] == (Object)DBNull.Value) ? ledgerRow[StringPool.GetString(60299)] : ledgerRow[StringPool.GetString(60286)]);
                                        cmdLtrMtnts.Parameters.AddWithValue(StringPool.GetString(93479), StyLtm_Sens);
                                        cmdLtrMtnts.Parameters.AddWithValue(StringPool.GetString(92604), lineCode);
                                        cmdLtrMtnts.Parameters.AddWithValue(StringPool.GetString(92662), ledgerRow[StringPool.GetString(27796)]);

                                        if (!Api.SqlExec(cnx, cmdLtrMtnts))
                                        {
                                            this.errorMessage = String.IsNullOrEmpty(Api.GetLastError()) ? StringPool.GetString(93496) : Api.GetLastError();
                                            return false;
                                        }

                                        // Analytic rows need the pool-46543 entry in
                                        // Globals.OptionsValue and a DataSet array in the line's
                                        // pool-27888 column. The array is read at the ledger type
                                        // minus 1, e.g. ledger type 3 reads element 2.
                                        if (Globals.OptionsValue.Contains(StringPool.GetString(46543))
                                            && row[StringPool.GetString(27888)] != (Object)DBNull.Value
                                            && row[StringPool.GetString(27888)] != null)
                                        {
                                            DataSet[] anaSets = (DataSet[])row[StringPool.GetString(27888)];
                                            if (anaSets[ledgerType - 1] != null)
                                            {
                                                // Axes 1 to 9 are looked up as tables named pool
                                                // 26628 plus the axis number, and missing tables are
                                                // skipped. anaLine restarts at 100 for each table
                                                // and advances by 100 only for rows with a code and
                                                // a nonzero amount.
                                                for (int anaAxis = 1; anaAxis <= 9; anaAxis++)
                                                {
                                                    if (anaSets[ledgerType - 1].Tables.Contains(StringPool.GetString(26628) + anaAxis.ToString()))
                                                    {
                                                        int anaLine = 100;
                                                        foreach (DataRow anaRow in anaSets[ledgerType - 1].Tables[StringPool.GetString(26628) + anaAxis.ToString()].Rows)
                                                        {
                                                            if (anaRow[StringPool.GetString(72461)].ToString() != ""
                                                                && (Convert.ToDouble(anaRow[StringPool.GetString(60299)]) != 0.0 || Convert.ToDouble(anaRow[StringPool.GetString(60286)]) != 0.0))
                                                            {
                                                                using (SqlCommand cmdAna = new SqlCommand(StringPool.GetString(93587), cnx.Connection, trans))
                                                                {
                                                                    foreach (DataColumn anaCol in anaSets[ledgerType - 1].Tables[StringPool.GetString(26628) + anaAxis.ToString()].Columns)
                                                                    {
                                                                        string anaColName = anaCol.ColumnName.ToUpper();
                                                                        if (anaColName == StringPool.GetString(85776))
                                                                            cmdAna.Parameters.AddWithValue(StringPool.GetString(85787), anaLine);
                                                                        else if (anaColName == StringPool.GetString(94101))
                                                                            cmdAna.Parameters.AddWithValue(StringPool.GetString(94112), ident).SqlDbType = SqlDbType.Char;
                                                                        else if (anaColName == StringPool.GetString(94125))
                                                                        {
                                                                            // When the first ten characters of ident are spaces,
                                                                            // the reference is rebuilt as lineCode plus the last
                                                                            // three characters of the stored reference.
                                                                            // Otherwise the stored reference is kept.
                                                                            string anaReference = anaRow[StringPool.GetString(62105)].ToString();
                                                                            if (Api.Left(ident, 10) == Api.Space(10))
                                                                                anaReference = lineCode + Api.Right(anaReference, 3);
                                                                            cmdAna.Parameters.AddWithValue(StringPool.GetString(94142), anaReference).SqlDbType = SqlDbType.Char;
                                                                        }
                                                                        else if (anaColName != StringPool.GetString(85637)
                                                                            && anaColName != StringPool.GetString(85823)
                                                                            && anaColName != StringPool.GetString(94161)
                                                                            && anaColName != StringPool.GetString(94174)
                                                                            && anaColName != StringPool.GetString(94189)
                                                                            && anaColName != StringPool.GetString(94200))
                                                                            cmdAna.Parameters.AddWithValue(StringPool.GetString(84286) + anaCol.ColumnName, anaRow[anaCol.ColumnName]);
                                                                    }
                                                                    // The entry key and the header date are added after
                                                                    // the column parameters.
                                                                    cmdAna.Parameters.AddWithValue(StringPool.GetString(58931), PIEDS_C[StringPool.GetString(26547)]).SqlDbType = SqlDbType.TinyInt;
                                                                    cmdAna.Parameters.AddWithValue(StringPool.GetString(58946), PIEDS_C[StringPool.GetString(23601)]).SqlDbType = SqlDbType.Char;
                                                                    cmdAna.Parameters.AddWithValue(StringPool.GetString(58963), PIEDS_C[StringPool.GetString(26560)]);
                                                                    cmdAna.Parameters.AddWithValue(StringPool.GetString(94209), PIEDS_C[StringPool.GetString(33195)]);

                                                                    if (!Api.SqlExec(cmdAna))
                                                                    {
                                                                        this.errorMessage = String.IsNullOrEmpty(Api.GetLastError()) ? StringPool.GetString(94220) : Api.GetLastError();
                                                                        return false;
                                                                    }
                                                                }
                                                                anaLine += 100;
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }

                                        StyLtm_Sens++;
                                    }
                                }

                                // After the ledger rows, the first row picked by another pool
                                // filter drives a balance update, using this line's rate from
                                // GetConversion(ci) and baseDecimals. Its decimals parameter comes
                                // from the header's pool-26571 value, not from the decimals
                                // argument.
                                DataRow[] balanceRows = ledger.Table.Select(StringPool.GetString(94319));
                                if (balanceRows.Length > 0)
                                {
                                    double lineRate = GetConversion(ci);
                                    cmdLtrMtnts.Parameters.Clear();
                                    cmdLtrMtnts.CommandText = StringPool.GetString(94332);
                                    cmdLtrMtnts.Parameters.AddWithValue(StringPool.GetString(95964), balanceRows[0][StringPool.GetString(27826)]).SqlDbType = SqlDbType.Char;
                                    cmdLtrMtnts.Parameters.AddWithValue(StringPool.GetString(91250), PIEDS_C[StringPool.GetString(26571)]);
                                    cmdLtrMtnts.Parameters.AddWithValue(StringPool.GetString(95979), lineRate);
                                    cmdLtrMtnts.Parameters.AddWithValue(StringPool.GetString(84289), baseDecimals);
                                    cmdLtrMtnts.Parameters.AddWithValue(StringPool.GetString(92662), balanceRows[0][StringPool.GetString(27796)]);

                                    if (!Api.SqlExec(cnx, cmdLtrMtnts))
                                    {
                                        this.errorMessage = String.IsNullOrEmpty(Api.GetLastError()) ? StringPool.GetString(96002) : Api.GetLastError();
                                        return false;
                                    }
                                }
                            }
                        }
                    }
                }

                // Both side columns are chosen by the sign of the header's pool-26526 amount, and
                // zero goes with the non-negative side.
                String sideAmount = (Convert.ToDouble(PIEDS_C[StringPool.GetString(26526)]) >= 0.0) ? StringPool.GetString(96104) : StringPool.GetString(96083);
                String sideCurrency = (Convert.ToDouble(PIEDS_C[StringPool.GetString(26526)]) >= 0.0) ? StringPool.GetString(72272) : StringPool.GetString(72251);
                StringBuilder sqlBalance = new StringBuilder();
                // The balance text joins three pool parts, and journalType 4 picks the middle one.
                // A Globals.SqlMajorVersion below 9 picks other variants, here and in the
                // following parts.
                sqlBalance.AppendFormat(StringPool.GetString(96125) + ((journalType == 4) ? StringPool.GetString(96478) : StringPool.GetString(96461)) + StringPool.GetString(96483),
                    externalDb,
                    sideAmount,
                    String.Format(Globals.SqlMajorVersion < 9 ? StringPool.GetString(96946) : StringPool.GetString(96835), sideAmount));
                // Journal types above 1 add a currency part and then one of two further parts.
                if (journalType > 1)
                {
                    sqlBalance.AppendFormat(StringPool.GetString(96967),
                        externalDb,
                        sideCurrency,
                        String.Format(Globals.SqlMajorVersion < 9 ? StringPool.GetString(97744) : StringPool.GetString(97643), sideCurrency));
                    // The plain part is used only when none of three options hold: the pool-46543
                    // entry, or either of two entries that each come with a line field. Otherwise
                    // the fuller part is used, with the extra columns of whichever of those two
                    // pairs hold.
                    if (!Globals.OptionsValue.Contains(StringPool.GetString(46543))
                        && !(Globals.OptionsValue.Contains(StringPool.GetString(58306)) && Accounting.FieldListLignes.ContainsKey(StringPool.GetString(58315)))
                        && !(Globals.OptionsValue.Contains(StringPool.GetString(58649)) && Accounting.FieldListLignes.ContainsKey(StringPool.GetString(58658))))
                    {
                        sqlBalance.AppendFormat(StringPool.GetString(97765), externalDb, Globals.SqlMajorVersion < 9 ? StringPool.GetString(98929) : StringPool.GetString(98717));
                    }
                    else
                    {
                        string extraColumns = "";
                        if (Globals.OptionsValue.Contains(StringPool.GetString(58306)) && Accounting.FieldListLignes.ContainsKey(StringPool.GetString(58315)))
                            extraColumns += StringPool.GetString(98950);
                        if (Globals.OptionsValue.Contains(StringPool.GetString(58649)) && Accounting.FieldListLignes.ContainsKey(StringPool.GetString(58658)))
                            extraColumns += StringPool.GetString(98971);
                        sqlBalance.AppendFormat(StringPool.GetString(98992), externalDb, Globals.SqlMajorVersion < 9 ? StringPool.GetString(98929) : StringPool.GetString(99714), extraColumns);
                        // analyticDone becomes true only on this path and only with the pool-46543
                        // entry. The whole balance step runs only when LIGNES_C is not null, so an
                        // entry without lines leaves analyticDone false.
                        analyticDone = Globals.OptionsValue.Contains(StringPool.GetString(46543));
                    }
                }

                // The closing line depends on whether the lines declare the pool-29534 field.
                if (!Accounting.FieldListLignes.ContainsKey(StringPool.GetString(29534)))
                    sqlBalance.AppendLine(StringPool.GetString(99807));
                else
                    sqlBalance.AppendLine(StringPool.GetString(100025));

                // Types 2 and below add fixed lines, with one fragment inserted only for type 2.
                // The pool-100878 label setting adds one more block, and so does the pool-32914
                // entry when LIGNES_ISTAT has rows.
                if (journalType <= 2)
                {
                    sqlBalance.AppendLine(StringPool.GetString(100359));
                    sqlBalance.AppendLine(StringPool.GetString(100402) + (journalType == 2 ? StringPool.GetString(100433) : "") + StringPool.GetString(100436) + externalDb + StringPool.GetString(100515));
                    sqlBalance.AppendLine(StringPool.GetString(100628));
                    sqlBalance.AppendLine(StringPool.GetString(100673));
                    sqlBalance.AppendLine(StringPool.GetString(45122));
                    sqlBalance.AppendLine(StringPool.GetString(100843));
                    if (Accounting.externalLabels[StringPool.GetString(100878)] == StringPool.GetString(1878))
                    {
                        sqlBalance.AppendLine();
                        sqlBalance.AppendLine(StringPool.GetString(100895));
                        sqlBalance.AppendLine(StringPool.GetString(100942) + externalDb + StringPool.GetString(101041));
                        sqlBalance.AppendLine(StringPool.GetString(101271));
                        sqlBalance.AppendLine(StringPool.GetString(45122));
                        sqlBalance.AppendLine(StringPool.GetString(101314));
                        sqlBalance.AppendLine(StringPool.GetString(101357));
                    }
                    if (Globals.OptionsValue.Contains(StringPool.GetString(32914)) && LIGNES_ISTAT.Rows.Count > 0)
                    {
                        sqlBalance.AppendLine();
                        sqlBalance.AppendLine(StringPool.GetString(101499));
                        sqlBalance.AppendLine(StringPool.GetString(101548));
                        sqlBalance.AppendLine(StringPool.GetString(101631));
                        sqlBalance.AppendLine(StringPool.GetString(101720));
                        sqlBalance.AppendLine(StringPool.GetString(101801));
                        sqlBalance.AppendLine(StringPool.GetString(101888));
                    }
                }

                // The balance batch gets the key, Conversion, baseDecimals, journalType and
                // decimals; every other choice is already written into the text.
                using (SqlCommand cmdBalance = new SqlCommand(sqlBalance.ToString(), cnx.Connection, trans))
                {
                    cmdBalance.Parameters.AddWithValue(StringPool.GetString(58931), PIEDS_C[StringPool.GetString(26547)]);
                    cmdBalance.Parameters.AddWithValue(StringPool.GetString(58946), PIEDS_C[StringPool.GetString(23601)]);
                    cmdBalance.Parameters.AddWithValue(StringPool.GetString(58963), PIEDS_C[StringPool.GetString(26560)]);
                    cmdBalance.Parameters.AddWithValue(StringPool.GetString(95979), Conversion);
                    cmdBalance.Parameters.AddWithValue(StringPool.GetString(84289), baseDecimals);
                    cmdBalance.Parameters.AddWithValue(StringPool.GetString(1439), journalType);
                    cmdBalance.Parameters.AddWithValue(StringPool.GetString(91250), decimals);

                    if (!Api.SqlExec(cmdBalance))
                    {
                        this.errorMessage = String.IsNullOrEmpty(Api.GetLastError()) ? StringPool.GetString(101969) : Api.GetLastError();
                        return false;
                    }
                }

                // Distribution runs for journal types 3 and up, when the pool-100878 label setting
                // matches the pool-1878 value and the SEQUENC pool-102044 flag is true.
                if (Accounting.externalLabels[StringPool.GetString(100878)] == StringPool.GetString(1878)
                    && Convert.ToBoolean(SEQUENC[StringPool.GetString(102044)])
                    && LIGNES_C != null && journalType >= 3)
                {
                    foreach (DataRow row in LIGNES_C.Rows)
                    {
                        // Lines with a zero ledger id are skipped.
                        if (Convert.ToInt64(row[StringPool.GetString(27796)]) != 0L)
                        {
                            // lineAmount is the pool-60286 amount, negated outside type 3 when
                            // pool-30338 equals the pool-30349 value. A kind 2 line needs it to
                            // round above zero and gets 57 and direction 1. A kind 3 line needs it
                            // below zero and gets 58 and direction -1. Every other line is
                            // skipped. For example, a type 4, kind 3 line of 50 with that marker
                            // becomes -50 and is distributed.
                            double lineAmount = Convert.ToDouble(row[StringPool.GetString(60286)]) * ((journalType != 3 && row[StringPool.GetString(30338)].ToString() == StringPool.GetString(30349)) ? -1 : 1);
                            int lineKind = Convert.ToInt32(row[StringPool.GetString(30352)]);
                            int operationType;
                            int direction;
                            if (lineKind == 2 && Math.Round(lineAmount, decimals) > 0.0)
                            {
                                operationType = 57;
                                direction = 1;
                            }
                            else if (lineKind == 3 && Math.Round(lineAmount, decimals) < 0.0)
                            {
                                operationType = 58;
                                direction = -1;
                            }
                            else
                                continue;

                            // lineIndex is the row's position, so both the rate lookup and
                            // lineBase follow the line being distributed.
                            int lineIndex = LIGNES_C.Rows.IndexOf(row);
                            double lineRate = GetConversion(lineIndex);
                            string lineCode = row[StringPool.GetString(27911)].ToString();
                            // lineTotal converts lineAmount at the line's rate, rounded to
                            // baseDecimals, e.g. 50 × 1.2 = 60. It goes to the distribution query
                            // and can be reduced by the capping loop.
                            double lineTotal = Math.Round(lineAmount * lineRate, baseDecimals);
                            int lineBase = (lineIndex + 1) * 100;
                            // The query is keyed by EngineIdentifier plus the line code, the
                            // converted amount and Globals.SpIdValue.
                            string sqlDistribution = String.Format(StringPool.GetString(102061), (externalDb == "") ? Globals.DatabaseNameValue + StringPool.GetString(26478) : externalDb);
                            DataSet distribution = null;
                            using (SqlCommand cmdDistribution = new SqlCommand(sqlDistribution, cnx.Connection, trans))
                            {
                                distribution = Api.Zselect(cnx.Connection, cmdDistribution,
                                    new MercatorSqlParam(StringPool.GetString(92627), EngineIdentifier + lineCode, SqlDbType.Char),
                                    new MercatorSqlParam(StringPool.GetString(102184), lineTotal),
                                    new MercatorSqlParam(StringPool.GetString(26502), Globals.SpIdValue, SqlDbType.Int));
                            }
                            if (distribution == null)
                            {
                                this.errorMessage = String.IsNullOrEmpty(Api.GetLastError()) ? StringPool.GetString(102207) : Api.GetLastError();
                                return false;
                            }

                            // distributedTotal starts from the first result row, or 0 when there
                            // is no row. The added rank column numbers the rows 1, 2, 3… in result
                            // order for the capping loop.
                            double distributedTotal = 0.0;
                            if (distribution.Tables[0].Rows.Count > 0)
                                distributedTotal = Convert.ToDouble(distribution.Tables[0].Rows[0][StringPool.GetString(102258)]);
                            distribution.Tables[0].Columns.Add(StringPool.GetString(102271), typeof(int));
                            int rank = 1;
                            foreach (DataRow distRow in distribution.Tables[0].Rows)
                            {
                                distRow[StringPool.GetString(102271)] = rank;
                                rank++;
                            }
                            foreach (DataRow distRow in distribution.Tables[0].Rows)
                            {
                                double percent = Convert.ToDouble(distRow[StringPool.GetString(102282)]);
                                double usedPercent = Convert.ToDouble(distRow[StringPool.GetString(102293)]);
                                double distValue = Convert.ToDouble(distRow[StringPool.GetString(102314)]);
                                // A percent above what is left (100 minus the used percent) is
                                // capped, e.g. 70 with 60 used becomes 40. A distribution value
                                // that rounds below zero at 5 places is then taken out of
                                // distributedTotal and, scaled by the new percent, out of
                                // lineTotal. The sign follows whether pool-60851 is 2.
                                if (percent > 100.0 - usedPercent)
                                {
                                    percent = 100.0 - usedPercent;
                                    distRow[StringPool.GetString(102282)] = percent;
                                    distributedTotal -= (Convert.ToInt32(distRow[StringPool.GetString(60851)]) == 2 ? 1 : -1) * (Math.Round(distValue, 5) < 0.0 ? distValue : 0.0);
                                    lineTotal -= (Convert.ToInt32(distRow[StringPool.GetString(60851)]) == 2 ? 1 : -1) * (Math.Round(distValue, 5) < 0.0 ? distValue : 0.0) * percent / 100.0;
                                    int currentRank = Convert.ToInt32(distRow[StringPool.GetString(102271)]);
                                    // Rows picked by the pool filter built from this row's rank
                                    // get their percent recomputed as 100 × lineTotal /
                                    // distributedTotal. The rounding test on distributedTotal
                                    // keeps this from dividing by zero.
                                    if (Math.Round(distributedTotal, 5) != 0.0)
                                    {
                                        foreach (DataRow nextRow in distribution.Tables[0].Select(StringPool.GetString(102327) + currentRank))
                                            nextRow[StringPool.GetString(102282)] = 100.0 * lineTotal / distributedTotal;
                                    }
                                }
                            }

                            // Distribution lines are numbered lineBase+20, +22, +24…. For example,
                            // the second row gives 220, 222 and so on.
                            int lineOffset = 20;
                            foreach (DataRow distRow in distribution.Tables[0].Rows)
                            {
                                double percent = Convert.ToDouble(distRow[StringPool.GetString(102282)]);
                                // Rows whose percent rounds to zero are skipped and leave
                                // lineOffset unchanged.
                                if (Math.Round(percent, 5) != 0.0)
                                {
                                    // amountBase and amountCurrency apply the percent to two
                                    // stored amounts at baseDecimals. amountDocument divides the
                                    // base share by lineRate at decimals places. For example, 200
                                    // at 25% gives 50, and with a rate of 2 the document amount is
                                    // 25.
                                    double amountBase = Math.Round(Convert.ToDouble(distRow[StringPool.GetString(72176)]) * Convert.ToDouble(distRow[StringPool.GetString(102282)]) / 100.0, baseDecimals);
                                    double amountCurrency = Math.Round(Convert.ToDouble(distRow[StringPool.GetString(60299)]) * Convert.ToDouble(distRow[StringPool.GetString(102282)]) / 100.0, baseDecimals);
                                    double amountDocument = Math.Round(Convert.ToDouble(distRow[StringPool.GetString(72176)]) * Convert.ToDouble(distRow[StringPool.GetString(102282)]) / 100.0 / lineRate, decimals);
                                    // origin joins four stored values padded to 3, 5, 10 and 10
                                    // characters, 28 in all. Padding never cuts, so a longer value
                                    // makes the string longer.
                                    string origin = distRow[StringPool.GetString(26547)].ToString().PadLeft(3)
                                        + distRow[StringPool.GetString(23601)].ToString().PadRight(5)
                                        + distRow[StringPool.GetString(26560)].ToString().PadLeft(10)
                                        + distRow[StringPool.GetString(27911)].ToString().PadRight(10);
                                    using (SqlCommand cmdDistLine = new SqlCommand(StringPool.GetString(102340), cnx.Connection, trans))
                                    {
                                        cmdDistLine.Parameters.AddWithValue(StringPool.GetString(58931), PIEDS_C[StringPool.GetString(26547)]).SqlDbType = SqlDbType.TinyInt;
                                        cmdDistLine.Parameters.AddWithValue(StringPool.GetString(58946), PIEDS_C[StringPool.GetString(23601)]).SqlDbType = SqlDbType.Char;
                                        cmdDistLine.Parameters.AddWithValue(StringPool.GetString(58963), PIEDS_C[StringPool.GetString(26560)]);
                                        cmdDistLine.Parameters.AddWithValue(StringPool.GetString(103502), distRow[StringPool.GetString(103523)]).SqlDbType = SqlDbType.Char;
                                        cmdDistLine.Parameters.AddWithValue(StringPool.GetString(103542), distRow[StringPool.GetString(96104)]).SqlDbType = SqlDbType.Char;
                                        cmdDistLine.Parameters.AddWithValue(StringPool.GetString(85398), operationType);
                                        cmdDistLine.Parameters.AddWithValue(StringPool.GetString(85226), Math.Round(amountBase, baseDecimals));
                                        cmdDistLine.Parameters.AddWithValue(StringPool.GetString(85211), Math.Round(amountDocument, decimals));
                                        cmdDistLine.Parameters.AddWithValue(StringPool.GetString(95964), distRow[StringPool.GetString(61836)]).SqlDbType = SqlDbType.Char;
                                        cmdDistLine.Parameters.AddWithValue(StringPool.GetString(85385), lineBase + lineOffset);
                                        cmdDistLine.Parameters.AddWithValue(StringPool.GetString(103565), lineCode).SqlDbType = SqlDbType.Char;
                                        cmdDistLine.Parameters.AddWithValue(StringPool.GetString(103588), origin).SqlDbType = SqlDbType.Char;
                                        // The currency amount and the percent are negated when the
                                        // row's pool-60851 value is 2. direction comes from the
                                        // line kind chosen above.
                                        cmdDistLine.Parameters.AddWithValue(StringPool.GetString(103611), Math.Round((Convert.ToInt32(distRow[StringPool.GetString(60851)]) == 2 ? -1 : 1) * amountCurrency, baseDecimals));
                                        cmdDistLine.Parameters.AddWithValue(StringPool.GetString(103622), (Convert.ToInt32(distRow[StringPool.GetString(60851)]) == 2 ? -1 : 1) * percent);
                                        cmdDistLine.Parameters.AddWithValue(StringPool.GetString(103645), direction);

                                        if (!Api.SqlExec(cmdDistLine))
                                        {
                                            this.errorMessage = String.IsNullOrEmpty(Api.GetLastError()) ? StringPool.GetString(103656) : Api.GetLastError();
                                            return false;
                                        }
                                    }
                                    lineOffset += 2;
                                }
                            }
                        }
                    }
                }

                // Axis rows are written for axes 1 to 9 where LIGNES_C has both the pool-72461 and
                // the pool-72431 column for that axis. One command is reused, with its parameters
                // cleared after each row, and axisLine restarts at 100 for each axis.
                for (int axis = 1; axis <= 9; axis++)
                {
                    string axisText = axis.ToString();
                    if (LIGNES_C.Columns.Contains(StringPool.GetString(72461) + axisText) && LIGNES_C.Columns.Contains(StringPool.GetString(72431) + axisText))
                    {
                        using (SqlCommand cmdAxis = new SqlCommand(StringPool.GetString(103741), cnx.Connection, trans))
                        {
                            int axisLine = 100;
                            foreach (DataRow row in LIGNES_C.Rows)
                            {
                                // A row qualifies only with a nonblank pool-27826 value, a
                                // nonblank axis value, a true axis flag and a nonzero pool-60286
                                // amount.
                                if (row[StringPool.GetString(27826)] != (Object)DBNull.Value
                                    && row[StringPool.GetString(27826)].ToString().Trim() != ""
                                    && row[StringPool.GetString(72461) + axisText] != (Object)DBNull.Value
                                    && row[StringPool.GetString(72461) + axisText].ToString().Trim() != ""
                                    && Convert.ToBoolean(row[StringPool.GetString(72431) + axisText])
                                    && Convert.ToDouble(row[StringPool.GetString(60286)]) != 0.0)
                                {
                                    cmdAxis.Parameters.AddWithValue(StringPool.GetString(58931), PIEDS_C[StringPool.GetString(26547)]);
                                    cmdAxis.Parameters.AddWithValue(StringPool.GetString(58946), PIEDS_C[StringPool.GetString(23601)]);
                                    cmdAxis.Parameters.AddWithValue(StringPool.GetString(58963), PIEDS_C[StringPool.GetString(26560)]);
                                    cmdAxis.Parameters.AddWithValue(StringPool.GetString(83409), row[StringPool.GetString(27911)]);
                                    cmdAxis.Parameters.AddWithValue(StringPool.GetString(104261), axis);
                                    cmdAxis.Parameters.AddWithValue(StringPool.GetString(85385), axisLine);
                                    cmdAxis.Parameters.AddWithValue(StringPool.GetString(104280), row[StringPool.GetString(72461) + axisText]);
                                    // The first amount is pool-60286 with the usual sign flip. For
                                    // type 3 lines with a blank pool-60784 value it is reduced by
                                    // pool-60733, e.g. 121 - 21 = 100. The second amount does the
                                    // same with pool-60299 and pool-72176.
                                    cmdAxis.Parameters.AddWithValue(StringPool.GetString(85211),
                                        Convert.ToDouble(row[StringPool.GetString(60286)]) * ((journalType == 3 || row[StringPool.GetString(30338)].ToString() != StringPool.GetString(30349)) ? 1 : -1)
                                        - ((journalType == 3 && row[StringPool.GetString(60784)].ToString().TrimEnd() == "") ? Convert.ToDouble(row[StringPool.GetString(60733)]) : 0.0));
                                    cmdAxis.Parameters.AddWithValue(StringPool.GetString(85226),
                                        Convert.ToDouble(row[StringPool.GetString(60299)]) * ((journalType != 3 && row[StringPool.GetString(30338)].ToString() == StringPool.GetString(30349)) ? -1 : 1)
                                        - ((journalType == 3 && row[StringPool.GetString(60784)].ToString().TrimEnd() == "") ? Convert.ToDouble(row[StringPool.GetString(72176)]) : 0.0));
                                    cmdAxis.Parameters.AddWithValue(StringPool.GetString(85256), row[StringPool.GetString(30386)]);
                                    cmdAxis.Parameters.AddWithValue(StringPool.GetString(94209), PIEDS_C[StringPool.GetString(33195)]);

                                    if (!Api.SqlExec(cmdAxis))
                                    {
                                        this.errorMessage = String.IsNullOrEmpty(Api.GetLastError()) ? StringPool.GetString(104295) : Api.GetLastError();
                                        return false;
                                    }
                                    cmdAxis.Parameters.Clear();
                                    axisLine += 100;
                                    // Each written row adds its code to distributedLines. A code
                                    // can be added once per axis, which does no harm to the later
                                    // Contains checks.
                                    distributedLines.Add(row[StringPool.GetString(27911)].ToString());
                                }
                            }
                        }
                    }
                }
            }

            // With the pool-46543 entry, stored analytic rows in LIGNES_C_ANA are filtered,
            // converted, adjusted and inserted. Unlike the balance steps, this step does not sit
            // under the LIGNES_C null test.
            if (Globals.OptionsValue.Contains(StringPool.GetString(46543)))
            {
                // hasRate is true only when lines exist and carry the pool-29513 column.
                bool hasRate = LIGNES_C != null && LIGNES_C.Columns.Contains(StringPool.GetString(29513));
                Api.DataTableForSql(LIGNES_C_ANA, new string[] { StringPool.GetString(94101) });
                int anaLineNumber = 100;
                // Rows to drop are collected and removed after the loop, because removing rows
                // from a DataRowCollection during its foreach throws.
                List<DataRow> rowsToRemove = new List<DataRow>();
                foreach (DataRow anaRow in LIGNES_C_ANA.Rows)
                {
                    // Rows without a code, or with both amounts zero, are dropped. A row with a
                    // nonempty pool-94101 value is dropped when the externalLabels entry named by
                    // pool 60348 plus its pool-62122 value is empty, or when no line matches it.
                    // Otherwise, with a nonzero line rate, its pool-60299 amount is recomputed at
                    // Globals.DEC_DEV_C places. Rows with an empty 94101 value stay unchanged.
                    if (anaRow[StringPool.GetString(72461)].ToString() == ""
                        || (Convert.ToDouble(anaRow[StringPool.GetString(60299)]) == 0.0 && Convert.ToDouble(anaRow[StringPool.GetString(60286)]) == 0.0))
                    {
                        rowsToRemove.Add(anaRow);
                    }
                    else if (anaRow[StringPool.GetString(94101)] != null
                        && anaRow[StringPool.GetString(94101)] != (Object)DBNull.Value
                        && anaRow[StringPool.GetString(94101)].ToString() != ""
                        && LIGNES_C != null)
                    {
                        if (Accounting.externalLabels[StringPool.GetString(60348) + anaRow[StringPool.GetString(62122)].ToString()] == "")
                            rowsToRemove.Add(anaRow);
                        else
                        {
                            DataRow[] lineRows = LIGNES_C.Select(String.Format(StringPool.GetString(104390), anaRow[StringPool.GetString(27911)], anaRow[StringPool.GetString(62122)]));
                            if (lineRows.Length == 0)
                                rowsToRemove.Add(anaRow);
                            else if (hasRate && Convert.ToDecimal(lineRows[0][StringPool.GetString(29513)]) != 0m)
                            {
                                double rateFactor;
                                // The line rate multiplies in normal mode and divides in inverted
                                // mode. For example, rate 4 gives 4 or 0.25.
                                if (!converInv)
                                    rateFactor = Convert.ToDouble(lineRows[0][StringPool.GetString(29513)]);
                                else
                                    rateFactor = 1.0 / Convert.ToDouble(lineRows[0][StringPool.GetString(29513)]);
                                anaRow[StringPool.GetString(60299)] = Math.Round(Convert.ToDouble(anaRow[StringPool.GetString(60286)]) * rateFactor, Globals.DEC_DEV_C);
                            }
                        }
                    }
                }
                foreach (DataRow anaRow in rowsToRemove)
                    LIGNES_C_ANA.Rows.Remove(anaRow);

                // Rounding is fixed only when Conversion differs from 1 at 7 places, and not for
                // type 4 with the SEQUENC pool-27682 value equal to 3.
                if (Math.Round(Conversion, 7) != 1.0
                    && (journalType != 4 || Convert.ToInt32(SEQUENC[StringPool.GetString(27682)]) != 3))
                {
                    // ToTable(true, …) returns distinct pairs of pool-62122 value and line code,
                    // so a line with several rows on one axis is checked once. Lines that got axis
                    // rows are skipped.
                    DataTable anaLines = new DataView(LIGNES_C_ANA, "", "", DataViewRowState.CurrentRows).ToTable(true, StringPool.GetString(62122), StringPool.GetString(27911));
                    foreach (DataRow anaLine in anaLines.Rows)
                    {
                        if (!distributedLines.Contains(anaLine[StringPool.GetString(27911)].ToString()))
                        {
                            DataRow[] sourceRows = LIGNES_C.Select(String.Format(StringPool.GetString(61813), anaLine[StringPool.GetString(27911)]));
                            // Only pairs whose account gives 1 from xFunctions.xLookUpInt are
                            // adjusted. The first matching line supplies the account and the
                            // amount.
                            if (MercatorController.xFunctions.xLookUpInt(StringPool.GetString(104453), StringPool.GetString(104460), sourceRows[0][StringPool.GetString(27826)].ToString(), StringPool.GetString(72420) + anaLine[StringPool.GetString(62122)].ToString()) == 1)
                            {
                                // lineAmount is the line's pool-85648 amount, signed as in the
                                // line insert outside type 3, or reduced by pool-85732 in type 3.
                                // anaAmount sums the matching analytic rows the same way, but with
                                // no reduction in type 3.
                                double lineAmount;
                                if (journalType != 3)
                                    lineAmount = (sourceRows[0][StringPool.GetString(85637)].ToString() == StringPool.GetString(30349) ? -1 : 1) * Convert.ToDouble(sourceRows[0][StringPool.GetString(85648)]);
                                else
                                    lineAmount = Convert.ToDouble(sourceRows[0][StringPool.GetString(85648)]) - Convert.ToDouble(sourceRows[0][StringPool.GetString(85732)]);

                                double anaAmount = 0.0;
                                foreach (DataRow anaRow in LIGNES_C_ANA.Select(String.Format(StringPool.GetString(60433), anaLine[StringPool.GetString(62122)], anaLine[StringPool.GetString(27911)])))
                                {
                                    if (journalType != 3)
                                        anaAmount += (anaRow[StringPool.GetString(85637)].ToString() == StringPool.GetString(30349) ? -1 : 1) * Convert.ToDouble(anaRow[StringPool.GetString(85648)]);
                                    else
                                        anaAmount += Convert.ToDouble(anaRow[StringPool.GetString(85648)]);
                                }

                                // Only a nonzero gap smaller than two units of the last base
                                // decimal is fixed, e.g. with baseDecimals 2 a gap of 0.01 is
                                // absorbed and 0.03 is left. The row found by the Compute
                                // expression takes the whole gap on pool-60299. Type 3 or its
                                // pool-30338 value decides whether the gap is added or subtracted.
                                if (Math.Abs(lineAmount - anaAmount) != 0.0 && Math.Abs(lineAmount - anaAmount) < 2.0 * Math.Pow(10.0, -baseDecimals))
                                {
                                    object lastLine = LIGNES_C_ANA.Compute(StringPool.GetString(104469), String.Format(StringPool.GetString(60433), anaLine[StringPool.GetString(62122)], anaLine[StringPool.GetString(27911)]));
                                    if (lastLine != (Object)DBNull.Value)
                                    {
                                        // The filter is formatted with InvariantCulture, so a
                                        // numeric lastLine is written with a dot in any current
                                        // culture.
                                        DataRow[] targetRows = LIGNES_C_ANA.Select(String.Format(CultureInfo.InvariantCulture, StringPool.GetString(104486), lastLine));
                                        if (targetRows.Length > 0)
                                        {
                                            if (journalType == 3 || targetRows[0][StringPool.GetString(30338)].ToString() == StringPool.GetString(29574))
                                                targetRows[0][StringPool.GetString(60299)] = Math.Round(Convert.ToDouble(targetRows[0][StringPool.GetString(60299)]) + lineAmount - anaAmount, baseDecimals);
                                            else
                                                targetRows[0][StringPool.GetString(60299)] = Math.Round(Convert.ToDouble(targetRows[0][StringPool.GetString(60299)]) - lineAmount + anaAmount, baseDecimals);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // The remaining analytic rows are inserted unless their line code got axis rows.
                // anaLineNumber starts at 100 once for the whole table and advances only after an
                // insert.
                foreach (DataRow anaRow in LIGNES_C_ANA.Rows)
                {
                    if (!distributedLines.Contains(anaRow[StringPool.GetString(27911)].ToString()))
                    {
                        using (SqlCommand cmdAnaLine = new SqlCommand(StringPool.GetString(104501), cnx.Connection, trans))
                        {
                            foreach (DataColumn anaCol in LIGNES_C_ANA.Columns)
                            {
                                string anaColName = anaCol.ColumnName.ToUpper();
                                // Outside type 3, two amounts are negated on the pool-30349
                                // marker; in type 3 they pass as stored. An empty pool-94101 value
                                // is sent as DBNull, and the six excluded columns are not bound.
                                if (anaColName == StringPool.GetString(85609) && journalType != 3)
                                    cmdAnaLine.Parameters.AddWithValue(StringPool.GetString(85622), (anaRow[StringPool.GetString(85637)].ToString() == StringPool.GetString(30349) ? -1 : 1) * Convert.ToDouble(anaRow[StringPool.GetString(85609)]));
                                else if (anaColName == StringPool.GetString(85648) && journalType != 3)
                                    cmdAnaLine.Parameters.AddWithValue(StringPool.GetString(85655), (anaRow[StringPool.GetString(85637)].ToString() == StringPool.GetString(30349) ? -1 : 1) * Convert.ToDouble(anaRow[StringPool.GetString(85648)]));
                                else if (anaColName == StringPool.GetString(85609) && journalType == 3)
                                    cmdAnaLine.Parameters.AddWithValue(StringPool.GetString(85622), anaRow[StringPool.GetString(85609)]);
                                else if (anaColName == StringPool.GetString(85648) && journalType == 3)
                                    cmdAnaLine.Parameters.AddWithValue(StringPool.GetString(85655), anaRow[StringPool.GetString(85648)]);
                                else if (anaColName == StringPool.GetString(85776))
                                    cmdAnaLine.Parameters.AddWithValue(StringPool.GetString(85787), anaLineNumber);
                                else if (anaColName == StringPool.GetString(94101))
                                    cmdAnaLine.Parameters.AddWithValue(StringPool.GetString(94112),
                                        (anaRow[StringPool.GetString(94101)] != null && anaRow[StringPool.GetString(94101)].ToString() != "") ? anaRow[StringPool.GetString(94101)] : DBNull.Value);
                                else if (anaColName != StringPool.GetString(85637)
                                    && anaColName != StringPool.GetString(85823)
                                    && anaColName != StringPool.GetString(94161)
                                    && anaColName != StringPool.GetString(94174)
                                    && anaColName != StringPool.GetString(94189)
                                    && anaColName != StringPool.GetString(94200))
                                    cmdAnaLine.Parameters.AddWithValue(StringPool.GetString(84286) + anaCol.ColumnName, anaRow[anaCol.ColumnName]);
                            }
                            // The entry key and the header date follow the columns, as for the
                            // ledger analytic rows.
                            cmdAnaLine.Parameters.AddWithValue(StringPool.GetString(58931), PIEDS_C[StringPool.GetString(26547)]);
                            cmdAnaLine.Parameters.AddWithValue(StringPool.GetString(58946), PIEDS_C[StringPool.GetString(23601)]);
                            cmdAnaLine.Parameters.AddWithValue(StringPool.GetString(58963), PIEDS_C[StringPool.GetString(26560)]);
                            cmdAnaLine.Parameters.AddWithValue(StringPool.GetString(94209), PIEDS_C[StringPool.GetString(33195)]);

                            if (!Api.SqlExec(cmdAnaLine))
                            {
                                this.errorMessage = String.IsNullOrEmpty(Api.GetLastError()) ? StringPool.GetString(105001) : Api.GetLastError();
                                return false;
                            }
                        }
                        anaLineNumber += 100;
                    }
                }
            }

            // The final batch starts with an analytic part only when the balance step set
            // analyticDone, and it gains one part for an entry without lines.
            StringBuilder sqlFinal = new StringBuilder();
            if (analyticDone)
                sqlFinal.AppendFormat(StringPool.GetString(105088), (externalDb == "") ? Globals.DatabaseNameValue + StringPool.GetString(26478) : externalDb);
            sqlFinal.AppendLine(StringPool.GetString(105171));
            sqlFinal.AppendLine(StringPool.GetString(105214));
            sqlFinal.AppendLine(StringPool.GetString(105303));
            if (LIGNES_C == null)
                sqlFinal.AppendLine(StringPool.GetString(105388));
            sqlFinal.AppendLine(StringPool.GetString(105540));
            // This part needs the pool-105611 setting to be present and equal to the pool-1878
            // value, journalType 2 or less, and a header total that rounds to zero. journalType is
            // formatted into the text.
            if (Globals.ParamsMap.ContainsKey(StringPool.GetString(105611))
                && Globals.ParamsMap[StringPool.GetString(105611)] == StringPool.GetString(1878)
                && journalType <= 2
                && Math.Round(Convert.ToDouble(PIEDS_C[StringPool.GetString(26526)]), decimals) == 0.0)
            {
                sqlFinal.AppendFormat(StringPool.GetString(105632), journalType);
            }
            // When lines carry the pool-94200 column, IsCloture picks one of two parts. Both get
            // the header date, formatted into the text by Api.DateTimeSqlString.
            if (LIGNES_C != null && LIGNES_C.Columns.Contains(StringPool.GetString(94200)))
            {
                if (!IsCloture)
                    sqlFinal.AppendFormat(StringPool.GetString(105982), Api.DateTimeSqlString(Convert.ToDateTime(PIEDS_C[StringPool.GetString(33195)])));
                else
                    sqlFinal.AppendFormat(StringPool.GetString(106055), Api.DateTimeSqlString(Convert.ToDateTime(PIEDS_C[StringPool.GetString(33195)])));
            }
            // Type 4 entries with a SEQUENC pool-27682 value of 4 get one more line.
            if (LIGNES_C != null && journalType == 4 && Convert.ToInt32(SEQUENC[StringPool.GetString(27682)]) == 4)
                sqlFinal.AppendLine(StringPool.GetString(106178));

            // labelMode picks the label. Mode 2 uses the header text, and mode 3 the CustomerRow
            // pool-30426 value (type 1) or the SupplierRow pool-30437 value (type 2). Mode 4 joins
            // header text, separator and that value; mode 5 puts the value first. Any other mode
            // or journal type, or a null CustomerRow or SupplierRow, leaves label null and adds
            // nothing.
            int labelMode = Convert.ToInt32(SEQUENC[StringPool.GetString(30371)]);
            string label = null;
            if (labelMode == 2)
                label = PIEDS_C[StringPool.GetString(30407)].ToString();
            else if (labelMode == 3 && journalType == 1 && CustomerRow != null)
                label = CustomerRow[StringPool.GetString(30426)].ToString();
            else if (labelMode == 3 && journalType == 2 && SupplierRow != null)
                label = SupplierRow[StringPool.GetString(30437)].ToString();
            else if (labelMode == 4 && journalType == 1 && CustomerRow != null)
                label = PIEDS_C[StringPool.GetString(30407)].ToString().TrimEnd() + StringPool.GetString(30448) + CustomerRow[StringPool.GetString(30426)].ToString().TrimEnd();
            else if (labelMode == 4 && journalType == 2 && SupplierRow != null)
                label = PIEDS_C[StringPool.GetString(30407)].ToString().TrimEnd() + StringPool.GetString(30448) + SupplierRow[StringPool.GetString(30437)].ToString().TrimEnd();
            else if (labelMode == 5 && journalType == 1 && CustomerRow != null)
                label = CustomerRow[StringPool.GetString(30426)].ToString().TrimEnd() + StringPool.GetString(10948) + PIEDS_C[StringPool.GetString(30407)].ToString().TrimEnd();
            else if (labelMode == 5 && journalType == 2 && SupplierRow != null)
                label = SupplierRow[StringPool.GetString(30437)].ToString().TrimEnd() + StringPool.GetString(30448) + PIEDS_C[StringPool.GetString(30407)].ToString().TrimEnd();

            // The label is cut to maxTextLength and goes through Api.UnquoteSql before
            // AppendFormat writes it into the SQL text.
            if (label != null)
            {
                label = Api.Left(label, Accounting.maxTextLength);
                sqlFinal.AppendFormat(StringPool.GetString(106245), Api.UnquoteSql(label));
            }
            // An entry with lines gets one more part when the header's pool-33167 value differs
            // from the externalLabels pool-67324 value.
            if (LIGNES_C != null && PIEDS_C[StringPool.GetString(33167)].ToString() != Accounting.externalLabels[StringPool.GetString(67324)])
                sqlFinal.AppendFormat(StringPool.GetString(106555), (externalDb == "") ? Globals.DatabaseNameValue + StringPool.GetString(26478) : externalDb);
            if (Globals.OptionsValue.Contains(StringPool.GetString(46543)))
                sqlFinal.AppendFormat(StringPool.GetString(106606), (externalDb == "") ? Globals.DatabaseNameValue + StringPool.GetString(26478) : externalDb);

            // Only decimals (TinyInt) and Conversion (Decimal) are bound; everything else in the
            // batch was formatted into the text.
            using (SqlCommand cmdFinal = new SqlCommand(sqlFinal.ToString(), cnx.Connection, trans))
            {
                cmdFinal.Parameters.AddWithValue(StringPool.GetString(91250), decimals).SqlDbType = SqlDbType.TinyInt;
                cmdFinal.Parameters.AddWithValue(StringPool.GetString(95979), Conversion).SqlDbType = SqlDbType.Decimal;
                if (!Api.SqlExec(cmdFinal))
                {
                    this.errorMessage = String.IsNullOrEmpty(Api.GetLastError()) ? StringPool.GetString(106691) : Api.GetLastError();
                    return false;
                }
                // duringSaveHandler runs only after the final batch succeeds, and it receives that
                // command still bound to trans. Setting CancelSave stops the save with a fixed
                // pool message and a false result.
                if (duringSaveHandler != null)
                {
                    DuringSaveEventArgs saveArgs = new DuringSaveEventArgs(cmdFinal);
                    duringSaveHandler.Invoke(this, saveArgs);
                    if (saveArgs.CancelSave)
                    {
                        this.errorMessage = StringPool.GetString(106748);
                        return false;
                    }
                }
            }

            // When the pool-106815 setting matches, a query result is shown through
            // _Divers.ViewData, and a null result is skipped without failing the save. Two tables
            // are renamed, and a third with the pool-46543 entry, so the query has to return that
            // many.
            if (Globals.ParamsMap.ContainsKey(StringPool.GetString(106815)) && Globals.ParamsMap[StringPool.GetString(106815)] == StringPool.GetString(1878))
            {
                string sqlView = StringPool.GetString(106852);
                if (Globals.OptionsValue.Contains(StringPool.GetString(46543)))
                    sqlView += StringPool.GetString(107002);
                using (SqlCommand cmdView = new SqlCommand(sqlView, cnx.Connection, trans))
                {
                    DataSet viewData = Api.Zselect(cnx.Connection, cmdView);
                    if (viewData != null)
                    {
                        viewData.Tables[0].TableName = StringPool.GetString(107113);
                        viewData.Tables[1].TableName = StringPool.GetString(107136);
                        if (Globals.OptionsValue.Contains(StringPool.GetString(46543)))
                            viewData.Tables[2].TableName = StringPool.GetString(107161);
                        _Divers.ViewData(viewData, true);
                    }
                }
            }

            // The check query gets the entry key and EngineIdentifier, and a CustomizerObject that
            // implements ISqlCommandUpdater may change the command before it runs. The same cmd
            // object then serves every later statement in this block, with its parameters cleared
            // each time.
            StringBuilder sqlCheck = new StringBuilder();
            sqlCheck.AppendFormat(StringPool.GetString(107194), (externalDb == "") ? Globals.DatabaseNameValue + StringPool.GetString(26478) : externalDb);
            sqlCheck.AppendLine("");
            using (SqlCommand cmd = new SqlCommand(sqlCheck.ToString(), cnx.Connection, trans))
            {
                cmd.Parameters.AddWithValue(StringPool.GetString(58931), PIEDS_C[StringPool.GetString(26547)]).SqlDbType = SqlDbType.TinyInt;
                cmd.Parameters.AddWithValue(StringPool.GetString(58946), PIEDS_C[StringPool.GetString(23601)]).SqlDbType = SqlDbType.Char;
                cmd.Parameters.AddWithValue(StringPool.GetString(58963), PIEDS_C[StringPool.GetString(26560)]);
                cmd.Parameters.AddWithValue(StringPool.GetString(30963), EngineIdentifier).SqlDbType = SqlDbType.VarChar;
                if (CustomizerObject != null && CustomizerObject is ISqlCommandUpdater)
                    ((ISqlCommandUpdater)CustomizerObject).SqlCommandUpdate(cmd, BookingFormInstance);

                // A null result from Api.Zselect counts as failure; otherwise the flag is read
                // from row 0 of the first table.
                DataSet checkData = Api.Zselect(cnx.Connection, cmd);
                if (checkData == null)
                {
                    this.errorMessage = String.IsNullOrEmpty(Api.GetLastError()) ? StringPool.GetString(107301) : Api.GetLastError();
                    return false;
                }

                // When that flag is true, a cleanup batch is built: one statement for dlIdHeader
                // when it is not blank, one per line code, and one for EngineIdentifier alone.
                // Each has EngineIdentifier and Globals.SpIdValue formatted into its text.
                if (Convert.ToBoolean(checkData.Tables[0].Rows[0][StringPool.GetString(107352)]))
                {
                    StringBuilder sqlCleanup = new StringBuilder();
                    sqlCleanup.AppendFormat(StringPool.GetString(107359), (externalDb == "") ? Globals.DatabaseNameValue + StringPool.GetString(26478) : externalDb);
                    if (dlIdHeader.TrimEnd() != "")
                        sqlCleanup.AppendFormat(StringPool.GetString(107533), (externalDb == "") ? Globals.DatabaseNameValue + StringPool.GetString(26478) : externalDb, EngineIdentifier + dlIdHeader, Globals.SpIdValue);
                    foreach (DataRow row in LIGNES_C.Rows)
                        sqlCleanup.AppendFormat(StringPool.GetString(107533), (externalDb == "") ? Globals.DatabaseNameValue + StringPool.GetString(26478) : externalDb, EngineIdentifier + row[StringPool.GetString(27911)].ToString(), Globals.SpIdValue);
                    sqlCleanup.AppendFormat(StringPool.GetString(107620), (externalDb == "") ? Globals.DatabaseNameValue + StringPool.GetString(26478) : externalDb, EngineIdentifier, Globals.SpIdValue);
                    cmd.Parameters.Clear();
                    cmd.CommandText = sqlCleanup.ToString();
                    cmd.Parameters.AddWithValue(StringPool.GetString(58963), PIEDS_C[StringPool.GetString(26560)]);
                    cmd.Parameters.AddWithValue(StringPool.GetString(30963), EngineIdentifier).SqlDbType = SqlDbType.VarChar;
                    if (!Api.SqlExec(cnx, cmd))
                    {
                        this.errorMessage = String.IsNullOrEmpty(Api.GetLastError()) ? StringPool.GetString(107709) : Api.GetLastError();
                        return false;
                    }
                }

                // For journalType 2 or less, LIGNES_ISTAT rows with a nonblank pool-107768 value
                // and a nonzero pool-107777 amount are inserted. One column takes pool-108254
                // times Conversion rounded to Globals.DEC_DEV_B, e.g. 40 × 1.5 = 60. istatLine
                // numbers the written rows 100, 200 and so on.
                if (Globals.OptionsValue.Contains(StringPool.GetString(32914)) && journalType <= 2)
                {
                    Api.DataTableForSql(LIGNES_ISTAT);
                    int istatLine = 100;
                    foreach (DataRow istatRow in LIGNES_ISTAT.Rows)
                    {
                        if (istatRow[StringPool.GetString(107768)].ToString() != "" && Convert.ToDouble(istatRow[StringPool.GetString(107777)]) != 0.0)
                        {
                            cmd.Parameters.Clear();
                            cmd.CommandText = String.Format(StringPool.GetString(107796), externalDb);
                            foreach (DataColumn istatCol in LIGNES_ISTAT.Columns)
                            {
                                string istatColName = istatCol.ColumnName.ToUpper();
                                if (istatColName == StringPool.GetString(108226))
                                    cmd.Parameters.AddWithValue(StringPool.GetString(108239), Math.Round(Convert.ToDouble(istatRow[StringPool.GetString(108254)]) * Conversion, Globals.DEC_DEV_B));
                                else if (istatColName == StringPool.GetString(85776))
                                    cmd.Parameters.AddWithValue(StringPool.GetString(85787), istatLine);
                                else if (istatColName != StringPool.GetString(85823)
                                    && istatColName != StringPool.GetString(94161)
                                    && istatColName != StringPool.GetString(94174)
                                    && istatColName != StringPool.GetString(94189))
                                    cmd.Parameters.AddWithValue(StringPool.GetString(84286) + istatCol.ColumnName, istatRow[istatCol.ColumnName]);
                            }
                            cmd.Parameters.AddWithValue(StringPool.GetString(58931), PIEDS_C[StringPool.GetString(26547)]).SqlDbType = SqlDbType.TinyInt;
                            cmd.Parameters.AddWithValue(StringPool.GetString(58946), PIEDS_C[StringPool.GetString(23601)]).SqlDbType = SqlDbType.Char;
                            cmd.Parameters.AddWithValue(StringPool.GetString(58963), PIEDS_C[StringPool.GetString(26560)]);
                            if (!Api.SqlExec(cmd))
                            {
                                this.errorMessage = String.IsNullOrEmpty(Api.GetLastError()) ? StringPool.GetString(108273) : Api.GetLastError();
                                return false;
                            }
                            istatLine += 100;
                        }
                    }
                }

                // A nonempty idImmRealis runs one more statement, which binds it together with the
                // header's pool-70151 value.
                if (idImmRealis != "")
                {
                    cmd.Parameters.Clear();
                    cmd.CommandText = StringPool.GetString(108360);
                    cmd.Parameters.AddWithValue(StringPool.GetString(108798), PIEDS_C[StringPool.GetString(70151)]).SqlDbType = SqlDbType.Char;
                    cmd.Parameters.AddWithValue(StringPool.GetString(108815), idImmRealis).SqlDbType = SqlDbType.Char;
                    if (!Api.SqlExec(cnx, cmd))
                    {
                        this.errorMessage = String.IsNullOrEmpty(Api.GetLastError()) ? StringPool.GetString(108844) : Api.GetLastError();
                        return false;
                    }
                }

                // For provisional saves two Replace calls change the pool text. Pool 113273
                // becomes pool 113282, and then pool 5503 followed by nine copies of pool 113282
                // becomes pool 5503 alone. The statement is keyed by the Journal and Piece members
                // rather than by PIEDS_C.
                if (IsProv)
                {
                    string sqlProv = StringPool.GetString(108927);
                    cmd.Parameters.Clear();
                    cmd.CommandText = sqlProv.Replace(StringPool.GetString(113273), StringPool.GetString(113282)).Replace(StringPool.GetString(5503) + Api.Replicate(StringPool.GetString(113282), 9), StringPool.GetString(5503));
                    cmd.Parameters.AddWithValue(StringPool.GetString(58946), Journal).SqlDbType = SqlDbType.Char;
                    cmd.Parameters.AddWithValue(StringPool.GetString(58963), Piece);
                    cmd.Parameters.AddWithValue(StringPool.GetString(113285), PIEDS_C[StringPool.GetString(62059)]);
                    cmd.Parameters.AddWithValue(StringPool.GetString(95979), Conversion);
                    cmd.Parameters.AddWithValue(StringPool.GetString(93455), SEQUENC[StringPool.GetString(27826)]).SqlDbType = SqlDbType.Char;
                    cmd.Parameters.AddWithValue(StringPool.GetString(108798), PIEDS_C[StringPool.GetString(70151)]).SqlDbType = SqlDbType.Char;
                    cmd.Parameters.AddWithValue(StringPool.GetString(84289), baseDecimals);
                    if (!Api.SqlExec(cnx, cmd))
                    {
                        this.errorMessage = String.IsNullOrEmpty(Api.GetLastError()) ? StringPool.GetString(113302) : Api.GetLastError();
                        return false;
                    }
                }

                // LockCommand is attached to this connection and transaction, and only the key
                // parameters it lacks are added: NumEx, Journal and the header number. It is
                // detached and disposed after both success and failure, so it serves one save.
                if (LockCommand != null)
                {
                    LockCommand.Connection = cnx.Connection;
                    LockCommand.Transaction = trans;
                    if (LockCommand.Parameters.Contains(StringPool.GetString(58931)) != true)
                        LockCommand.Parameters.AddWithValue(StringPool.GetString(58931), NumEx);
                    if (LockCommand.Parameters.Contains(StringPool.GetString(58946)) != true)
                        LockCommand.Parameters.AddWithValue(StringPool.GetString(58946), this.Journal).SqlDbType = SqlDbType.Char;
                    if (LockCommand.Parameters.Contains(StringPool.GetString(58963)) != true)
                        LockCommand.Parameters.AddWithValue(StringPool.GetString(58963), Convert.ToInt64(this.PIEDS_C[StringPool.GetString(26560)]));
                    if (Api.SqlExec(LockCommand) != true)
                    {
                        LockCommand.Transaction = null;
                        LockCommand.Connection = null;
                        LockCommand.Dispose();
                        this.errorMessage = String.IsNullOrEmpty(Api.GetLastError()) ? StringPool.GetString(113383) : Api.GetLastError();
                        return false;
                    }

                    LockCommand.Transaction = null;
                    LockCommand.Connection = null;
                    LockCommand.Dispose();
                }

                // CommandForFinalTransaction runs after LockCommand, with the same steps: attach,
                // add missing keys, run, then detach and dispose.
                if (this.CommandForFinalTransaction != null)
                {
                    this.CommandForFinalTransaction.Connection = cnx.Connection;
                    this.CommandForFinalTransaction.Transaction = trans;
                    if (CommandForFinalTransaction.Parameters.Contains(StringPool.GetString(58931)) != true)
                        CommandForFinalTransaction.Parameters.AddWithValue(StringPool.GetString(58931), NumEx);
                    if (CommandForFinalTransaction.Parameters.Contains(StringPool.GetString(58946)) != true)
                        CommandForFinalTransaction.Parameters.AddWithValue(StringPool.GetString(58946), Journal).SqlDbType = SqlDbType.Char;
                    if (CommandForFinalTransaction.Parameters.Contains(StringPool.GetString(58963)) != true)
                        CommandForFinalTransaction.Parameters.AddWithValue(StringPool.GetString(58963), Convert.ToInt64(PIEDS_C[StringPool.GetString(26560)]));

                    if (Api.SqlExec(CommandForFinalTransaction) != true)
                    {
                        CommandForFinalTransaction.Transaction = null;
                        CommandForFinalTransaction.Connection = null;
                        CommandForFinalTransaction.Dispose();
                        this.errorMessage = String.IsNullOrEmpty(Api.GetLastError()) ? StringPool.GetString(113494) : Api.GetLastError();
                        return false;
                    }

                    CommandForFinalTransaction.Transaction = null;
                    CommandForFinalTransaction.Connection = null;
                    CommandForFinalTransaction.Dispose();
                }

                // This statement is scoped by DocLockIdent and Globals.SpIdValue, and it formats
                // externalDb into the text as is, without the database-name fallback that the
                // other batches use.
                cmd.Parameters.Clear();
                cmd.CommandText = String.Format(StringPool.GetString(113589), externalDb);
                cmd.Parameters.AddWithValue(StringPool.GetString(26489), this.DocLockIdent).SqlDbType = SqlDbType.Char;
                cmd.Parameters.AddWithValue(StringPool.GetString(26502), Globals.SpIdValue);
                if (!Api.SqlExec(cnx, cmd))
                {
                    this.errorMessage = (String.IsNullOrEmpty(Api.GetLastError())) ? StringPool.GetString(113739) : Api.GetLastError();
                    return false;
                }

                // Each writable movable control on the booking form writes inside the same
                // transaction. Because && short-circuits, no later control is called once one
                // Write returns false, and the method then returns false without changing
                // errorMessage.
                if (this.BookingFormInstance != null)
                {
                    bool written = true;
                    foreach (Control control in this.BookingFormInstance.MovableControls.Values)
                    {
                        if (control is IWritableMovableControl)
                            written = written && ((IWritableMovableControl)control).Write(cnx.Connection, trans);
                    }
                    if (!written)
                        return false;
                }

                // For a virtual save this runs once: it clears isNew and sets unlockPending, so
                // later saves skip it.
                if (Virtual == true && unlockPending == false)
                {
                    // isNew is cleared before the statement runs, so a failure here returns false
                    // with isNew already false and unlockPending still false.
                    this.isNew = false;

                    cmd.Parameters.Clear();
                    cmd.CommandText = String.Format(StringPool.GetString(60872), (externalDb == "") ? Globals.DatabaseNameValue + StringPool.GetString(26478) : externalDb);
                    cmd.Parameters.AddWithValue(StringPool.GetString(26489), this.DocLockIdent).SqlDbType = SqlDbType.Char;
                    cmd.Parameters.AddWithValue(StringPool.GetString(26502), Globals.SpIdValue);
                    if (!Api.SqlExec(cnx, cmd))
                    {
                        this.errorMessage = (String.IsNullOrEmpty(Api.GetLastError())) ? StringPool.GetString(113790) : Api.GetLastError();
                        return false;
                    }

                    unlockPending = true;
                }
            }
            // true is returned only after every step that applies has run without error;
            // committing trans is left to the caller.
            return true;
        }
    }
}
