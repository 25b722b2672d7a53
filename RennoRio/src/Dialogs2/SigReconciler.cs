/*
 * Resolves unmatched rows in one table of a DataSet by running one parameterised database query
 * per row and copying the first match back into that row. Each Mark pass picks rows by a guard and
 * calls Api.Zselect against Globals.RepDataValue. The guard always needs an empty column 1037063;
 * some passes also need a non-empty lookup column, a sign from the rounded column 877839, or a
 * false column 1037309. The result goes to ApplySigResult, which writes a module code (1 GEN, 2
 * CLI, 3 FOU) into column 30352, the matched value into column 1037063 and a length-capped text
 * into column 71970; on success the caller sets column 1037093 to false. Because every Mark pass
 * skips rows whose column 1037063 is already filled, the order in which callers run the passes
 * decides which pass claims a row. The two FillRowsFromLookup methods work differently: they write
 * results directly and do not skip rows that are already resolved.
 */
namespace Dialogs2 {
    internal static class SigReconciler {
        /// <summary>
        /// Matches rows whose column 877839 is positive against the CLI query built from filter.
        /// Eligible rows are queried one at a time, so n rows cost n database round trips.
        /// </summary>
        internal static void MarkPositiveCliRows(
                System.Data.DataSet dataSet, 
                string filter)
        {
            // A null filter makes the whole method a no-op, with no query and no row change.
            if (filter != null)
            {
                // The query is the pooled prefix 1155019 followed by filter, with every occurrence
                // of pooled string 17220 in the filter swapped for pooled string 1155153 first.
                string query = StringPool.GetString(1155019) + filter.Replace(StringPool.GetString(17220), StringPool.GetString(1155153));
                // Api.Left is asked for Length − 4 characters, which cuts the last four characters
                // of the joined text before suffix 1155212 is appended. For example, a
                // 60-character join keeps 56 characters, so the final four characters of the
                // substituted filter never reach the query.
                query = MercatorApi.Api.Left(query, query.Length - 4) + StringPool.GetString(1155212);
                // Walks the rows of table 1036783 in place. The loop only changes column values
                // and never adds or removes rows, so the enumeration stays valid while rows are
                // updated.
                foreach (System.Data.DataRow row in dataSet.Tables[StringPool.GetString(1036783)].Rows)
                {
                    // Rounding to five decimals before the sign test means a value such as
                    // 0.000004 rounds to 0 and is skipped. Zero itself never counts as positive.
                    if (System.Math.Round(System.Convert.ToDouble(row[StringPool.GetString(877839)]), 5) > 0.0)
                    {
                        // Rows with an empty column 1043981 have nothing to bind and are skipped.
                        // DBNull.ToString() yields an empty string, so a null value counts as
                        // empty here too.
                        if (row[StringPool.GetString(1043981)].ToString() != "")
                        {
                            // Only rows still lacking a value in column 1037063 are queried. This
                            // keeps a row matched by an earlier pass from being overwritten by
                            // this one.
                            if (row[StringPool.GetString(1037063)].ToString() == "")
                            {
                                // Column 1043981 is bound as parameter 1044053 with SqlDbType.Char
                                // and no explicit size.
                                System.Data.DataSet result = MercatorApi.Api.Zselect(
                                        RennoRio.Globals.RepDataValue, 
                                        query, 
                                        new MercatorApi.MercatorSqlParam(
                                                StringPool.GetString(1044053), 
                                                row[StringPool.GetString(1043981)], 
                                                System.Data.SqlDbType.Char));
                                // A null result stops the whole pass with break instead of
                                // skipping one row. Rows already updated in this loop keep their
                                // changes, and all later rows stay unresolved.
                                if (result == null)
                                {
                                    break;
                                }
                                // ApplySigResult returns false for an empty result and leaves the
                                // row unchanged. When it returns true, CLI code 2 and the matched
                                // values are already in the row.
                                if (ApplySigResult(RennoRio.Sig._SigEnum.CLI, result, row))
                                {
                                    // Column 1037093 is cleared only after a successful match, so
                                    // it keeps its prior value on every row that found nothing.
                                    row[StringPool.GetString(1037093)] = false;
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Counterpart of MarkPositiveFouRows for strictly negative rows. It builds the FOU query
        /// from pooled prefix 1155239 and suffix 1155373, and tags matches with FOU code 3.
        /// </summary>
        internal static void MarkNegativeFouRows(
                System.Data.DataSet dataSet, 
                string filter)
        {
            if (filter != null)
            {
                string query = StringPool.GetString(1155239) + filter.Replace(StringPool.GetString(17220), StringPool.GetString(1155153));
                // The same four-character cut as the CLI passes applies here, followed by the FOU
                // suffix 1155373.
                query = MercatorApi.Api.Left(query, query.Length - 4) + StringPool.GetString(1155373);
                foreach (System.Data.DataRow row in dataSet.Tables[StringPool.GetString(1036783)].Rows)
                {
                    // The test is strictly below zero after rounding, so a value like −0.000004
                    // rounds to zero and is left for other passes.
                    if (System.Math.Round(System.Convert.ToDouble(row[StringPool.GetString(877839)]), 5) < 0.0)
                    {
                        if (row[StringPool.GetString(1043981)].ToString() != "")
                        {
                            if (row[StringPool.GetString(1037063)].ToString() == "")
                            {
                                System.Data.DataSet result = MercatorApi.Api.Zselect(
                                        RennoRio.Globals.RepDataValue, 
                                        query, 
                                        new MercatorApi.MercatorSqlParam(
                                                StringPool.GetString(1044053), 
                                                row[StringPool.GetString(1043981)], 
                                                System.Data.SqlDbType.Char));
                                // As in the other passes, a failed query ends the loop for every
                                // following row.
                                if (result == null)
                                {
                                    break;
                                }
                                if (ApplySigResult(RennoRio.Sig._SigEnum.FOU, result, row))
                                {
                                    row[StringPool.GetString(1037093)] = false;
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Builds exactly the same CLI query as MarkPositiveCliRows and differs only in selecting
        /// strictly negative rows. Running both covers every row except those that round to zero.
        /// </summary>
        internal static void MarkNegativeCliRows(
                System.Data.DataSet dataSet, 
                string filter)
        {
            if (filter != null)
            {
                string query = StringPool.GetString(1155019) + filter.Replace(StringPool.GetString(17220), StringPool.GetString(1155153));
                query = MercatorApi.Api.Left(query, query.Length - 4) + StringPool.GetString(1155212);
                foreach (System.Data.DataRow row in dataSet.Tables[StringPool.GetString(1036783)].Rows)
                {
                    // The sign test is the only difference from MarkPositiveCliRows.
                    if (System.Math.Round(System.Convert.ToDouble(row[StringPool.GetString(877839)]), 5) < 0.0)
                    {
                        if (row[StringPool.GetString(1043981)].ToString() != "")
                        {
                            if (row[StringPool.GetString(1037063)].ToString() == "")
                            {
                                System.Data.DataSet result = MercatorApi.Api.Zselect(
                                        RennoRio.Globals.RepDataValue, 
                                        query, 
                                        new MercatorApi.MercatorSqlParam(
                                                StringPool.GetString(1044053), 
                                                row[StringPool.GetString(1043981)], 
                                                System.Data.SqlDbType.Char));
                                if (result == null)
                                {
                                    break;
                                }
                                if (ApplySigResult(RennoRio.Sig._SigEnum.CLI, result, row))
                                {
                                    row[StringPool.GetString(1037093)] = false;
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Positive counterpart of MarkNegativeFouRows: the same FOU query text, applied to rows
        /// above zero after five-decimal rounding.
        /// </summary>
        internal static void MarkPositiveFouRows(
                System.Data.DataSet dataSet, 
                string filter)
        {
            if (filter != null)
            {
                string query = StringPool.GetString(1155239) + filter.Replace(StringPool.GetString(17220), StringPool.GetString(1155153));
                query = MercatorApi.Api.Left(query, query.Length - 4) + StringPool.GetString(1155373);
                foreach (System.Data.DataRow row in dataSet.Tables[StringPool.GetString(1036783)].Rows)
                {
                    if (System.Math.Round(System.Convert.ToDouble(row[StringPool.GetString(877839)]), 5) > 0.0)
                    {
                        if (row[StringPool.GetString(1043981)].ToString() != "")
                        {
                            if (row[StringPool.GetString(1037063)].ToString() == "")
                            {
                                System.Data.DataSet result = MercatorApi.Api.Zselect(
                                        RennoRio.Globals.RepDataValue, 
                                        query, 
                                        new MercatorApi.MercatorSqlParam(
                                                StringPool.GetString(1044053), 
                                                row[StringPool.GetString(1043981)], 
                                                System.Data.SqlDbType.Char));
                                if (result == null)
                                {
                                    break;
                                }
                                // On a match, FOU code 3 goes into column 30352 and the matched
                                // value into column 1037063.
                                if (ApplySigResult(RennoRio.Sig._SigEnum.FOU, result, row))
                                {
                                    row[StringPool.GetString(1037093)] = false;
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Filter-driven GEN pass with no sign test. Every row with a non-empty column 1043981 and
        /// an empty column 1037063 is queried, whatever its value in column 877839.
        /// </summary>
        internal static void MarkGenRowsByName(
                System.Data.DataSet dataSet, 
                string filter)
        {
            if (filter != null)
            {
                // Uses its own prefix 1155400 and suffix 1155568, but the same 17220 substitution
                // and four-character cut as the CLI and FOU filter passes.
                string query = StringPool.GetString(1155400) + filter.Replace(StringPool.GetString(17220), StringPool.GetString(1155153));
                query = MercatorApi.Api.Left(query, query.Length - 4) + StringPool.GetString(1155568);
                foreach (System.Data.DataRow row in dataSet.Tables[StringPool.GetString(1036783)].Rows)
                {
                    if (row[StringPool.GetString(1043981)].ToString() != "")
                    {
                        if (row[StringPool.GetString(1037063)].ToString() == "")
                        {
                            System.Data.DataSet result = MercatorApi.Api.Zselect(
                                    RennoRio.Globals.RepDataValue, 
                                    query, 
                                    new MercatorApi.MercatorSqlParam(
                                            StringPool.GetString(1044053), 
                                            row[StringPool.GetString(1043981)], 
                                            System.Data.SqlDbType.Char));
                            if (result == null)
                            {
                                break;
                            }
                            // A match here writes GEN code 1 into column 30352.
                            if (ApplySigResult(RennoRio.Sig._SigEnum.GEN, result, row))
                            {
                                row[StringPool.GetString(1037093)] = false;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Refreshes matched details for every row with a non-empty column 135729, without going
        /// through ApplySigResult and without checking column 1037063. Rows already resolved are
        /// therefore queried again and may be overwritten. Column 1037093 is never touched.
        /// </summary>
        internal static void FillRowsFromLookup(System.Data.DataSet dataSet)
        {
            string query = StringPool.GetString(1155599);
            // The template is rewritten in two steps. First every pooled string 113273 becomes
            // pooled string 113282; then every pooled string 5503 followed by exactly five copies
            // of 113282 collapses back to 5503. The second Replace works on the output of the
            // first, so it also catches runs the first step created, and a longer run keeps its
            // extra copies.
            query = query.Replace(StringPool.GetString(113273), StringPool.GetString(113282)).Replace(StringPool.GetString(5503) + MercatorApi.Api.Replicate(StringPool.GetString(113282), 5), StringPool.GetString(5503));
            foreach (System.Data.DataRow row in dataSet.Tables[StringPool.GetString(1036783)].Rows)
            {
                // The guard is only column 135729. Column 1037063 is sent as a parameter, so its
                // current value feeds the lookup instead of deciding whether the row is skipped.
                if (row[StringPool.GetString(135729)].ToString() != "")
                {
                    // Four parameters are bound: column 1037063 as Char of size 10, column 30352
                    // with no SqlDbType argument, column 135729 as Char, and column 877839 with no
                    // SqlDbType argument. Their names come from pooled strings 1044023, 1039718,
                    // 85279 and 1044910.
                    System.Data.DataSet result = MercatorApi.Api.Zselect(
                            RennoRio.Globals.RepDataValue, 
                            query, 
                            new MercatorApi.MercatorSqlParam(StringPool.GetString(1044023), row[StringPool.GetString(1037063)], System.Data.SqlDbType.Char, 10), 
                            new MercatorApi.MercatorSqlParam(StringPool.GetString(1039718), row[StringPool.GetString(30352)]), 
                            new MercatorApi.MercatorSqlParam(StringPool.GetString(85279), row[StringPool.GetString(135729)], System.Data.SqlDbType.Char), 
                            new MercatorApi.MercatorSqlParam(StringPool.GetString(1044910), row[StringPool.GetString(877839)]));
                    // A null result abandons the rest of the table, leaving earlier refreshed rows
                    // as they are.
                    if (result == null)
                    {
                        break;
                    }
                    // Only the first result row is used. An empty result leaves the row untouched,
                    // and the loop moves on.
                    if (result.Tables[0].Rows.Count > 0)
                    {
                        // The module code follows a precedence: a non-null column 83528 gives 2,
                        // otherwise a non-null column 83541 gives 3, otherwise 1. These are the
                        // same CLI, FOU and GEN codes ApplySigResult writes. For example, 83528
                        // null and 83541 set yields 3.
                        row[StringPool.GetString(30352)] = result.Tables[0].Rows[0][StringPool.GetString(83528)] != System.DBNull.Value ? 2 : result.Tables[0].Rows[0][StringPool.GetString(83541)] != System.DBNull.Value ? 3 : 1;
                        // The matched value follows the same precedence, falling back to column
                        // 83515 when both others are null. The code just written to column 30352
                        // therefore always matches the column the value came from.
                        row[StringPool.GetString(1037063)] = result.Tables[0].Rows[0][StringPool.GetString(83528)] != System.DBNull.Value ? result.Tables[0].Rows[0][StringPool.GetString(83528)] : result.Tables[0].Rows[0][StringPool.GetString(83541)] != System.DBNull.Value ? result.Tables[0].Rows[0][StringPool.GetString(83541)] : result.Tables[0].Rows[0][StringPool.GetString(83515)];
                        // Trailing blanks are stripped in a separate step because the value is
                        // first copied as an object. A DBNull copied from 83515 comes out of
                        // ToString as an empty string.
                        row[StringPool.GetString(1037063)] = row[StringPool.GetString(1037063)].ToString().TrimEnd();
                        // DataColumn.MaxLength is −1 for columns without a limit, so only a
                        // positive limit triggers truncation.
                        if (dataSet.Tables[StringPool.GetString(1036783)].Columns[StringPool.GetString(71970)].MaxLength > 0)
                        {
                            // The trimmed text is cut to the column limit. With MaxLength 30, a
                            // 45-character trimmed value keeps its first 30 characters, which
                            // avoids the ArgumentException DataColumn raises for an over-long
                            // string.
                            row[StringPool.GetString(71970)] = MercatorApi.Api.Left(result.Tables[0].Rows[0][StringPool.GetString(71970)].ToString().TrimEnd(), dataSet.Tables[StringPool.GetString(1036783)].Columns[StringPool.GetString(71970)].MaxLength);
                        }
                        else
                        {
                            // Without a limit, the full trimmed text is stored.
                            row[StringPool.GetString(71970)] = result.Tables[0].Rows[0][StringPool.GetString(71970)].ToString().TrimEnd();
                        }
                        // Left-padded to width 3, so short values are right-aligned: "7" becomes "
                        // 7". Values of three or more characters are copied unchanged, not cut.
                        row[StringPool.GetString(26547)] = result.Tables[0].Rows[0][StringPool.GetString(26547)].ToString().PadLeft(3);
                        // Copied as an object, keeping DBNull and the source value's type.
                        row[StringPool.GetString(23601)] = result.Tables[0].Rows[0][StringPool.GetString(23601)];
                        // Padded to width 10 the same way: "1234" becomes six spaces followed by
                        // "1234". Longer values stay whole.
                        row[StringPool.GetString(26560)] = result.Tables[0].Rows[0][StringPool.GetString(26560)].ToString().PadLeft(10);
                        // Copied raw, like column 23601.
                        row[StringPool.GetString(27911)] = result.Tables[0].Rows[0][StringPool.GetString(27911)];
                    }
                }
            }
        }
        /// <summary>
        /// Same refresh as FillRowsFromLookup, but with template 1157375 and only the column 135729
        /// and column 877839 parameters. Neither column 1037063 nor column 30352 affects the lookup
        /// before both are overwritten.
        /// </summary>
        internal static void FillRowsFromLookupAlt(System.Data.DataSet dataSet)
        {
            string query = StringPool.GetString(1157375);
            query = query.Replace(StringPool.GetString(113273), StringPool.GetString(113282)).Replace(StringPool.GetString(5503) + MercatorApi.Api.Replicate(StringPool.GetString(113282), 5), StringPool.GetString(5503));
            foreach (System.Data.DataRow row in dataSet.Tables[StringPool.GetString(1036783)].Rows)
            {
                if (row[StringPool.GetString(135729)].ToString() != "")
                {
                    // Only two parameters are bound, so rows with equal values in columns 135729
                    // and 877839 always receive the same lookup result.
                    System.Data.DataSet result = MercatorApi.Api.Zselect(
                            RennoRio.Globals.RepDataValue, 
                            query, 
                            new MercatorApi.MercatorSqlParam(StringPool.GetString(85279), row[StringPool.GetString(135729)], System.Data.SqlDbType.Char), 
                            new MercatorApi.MercatorSqlParam(StringPool.GetString(1044910), row[StringPool.GetString(877839)]));
                    if (result == null)
                    {
                        break;
                    }
                    if (result.Tables[0].Rows.Count > 0)
                    {
                        // Same 2/3/1 precedence as in FillRowsFromLookup, so codes written by
                        // either method mean the same thing.
                        row[StringPool.GetString(30352)] = result.Tables[0].Rows[0][StringPool.GetString(83528)] != System.DBNull.Value ? 2 : result.Tables[0].Rows[0][StringPool.GetString(83541)] != System.DBNull.Value ? 3 : 1;
                        row[StringPool.GetString(1037063)] = result.Tables[0].Rows[0][StringPool.GetString(83528)] != System.DBNull.Value ? result.Tables[0].Rows[0][StringPool.GetString(83528)] : result.Tables[0].Rows[0][StringPool.GetString(83541)] != System.DBNull.Value ? result.Tables[0].Rows[0][StringPool.GetString(83541)] : result.Tables[0].Rows[0][StringPool.GetString(83515)];
                        row[StringPool.GetString(1037063)] = row[StringPool.GetString(1037063)].ToString().TrimEnd();
                        if (dataSet.Tables[StringPool.GetString(1036783)].Columns[StringPool.GetString(71970)].MaxLength > 0)
                        {
                            row[StringPool.GetString(71970)] = MercatorApi.Api.Left(result.Tables[0].Rows[0][StringPool.GetString(71970)].ToString().TrimEnd(), dataSet.Tables[StringPool.GetString(1036783)].Columns[StringPool.GetString(71970)].MaxLength);
                        }
                        else
                        {
                            row[StringPool.GetString(71970)] = result.Tables[0].Rows[0][StringPool.GetString(71970)].ToString().TrimEnd();
                        }
                        row[StringPool.GetString(26547)] = result.Tables[0].Rows[0][StringPool.GetString(26547)].ToString().PadLeft(3);
                        row[StringPool.GetString(23601)] = result.Tables[0].Rows[0][StringPool.GetString(23601)];
                        row[StringPool.GetString(26560)] = result.Tables[0].Rows[0][StringPool.GetString(26560)].ToString().PadLeft(10);
                        row[StringPool.GetString(27911)] = result.Tables[0].Rows[0][StringPool.GetString(27911)];
                    }
                }
            }
        }
        /// <summary>
        /// GEN pass whose query text is assembled from pooled template 1158757, according to which
        /// keys the GEN SigBase FieldList holds. Nothing runs unless the base key 1053545 is
        /// present.
        /// </summary>
        internal static void MarkGenRowsByFieldList(System.Data.DataSet dataSet)
        {
            RennoRio.Sig.SigBase sig = RennoRio.Sig._SigsStatic.SigByModule(RennoRio.Sig._SigEnum.GEN);
            // Without the base key the method returns without querying or touching any row.
            if (sig.FieldList.ContainsKey(StringPool.GetString(1053545)))
            {
                System.Text.StringBuilder query = new System.Text.StringBuilder(StringPool.GetString(1158757));
                int index;
                // Indices 0 through 9 are tried in ascending order, so at most ten numbered keys
                // (the base key plus one digit) can shape the query. A key with suffix 10 is never
                // looked at.
                for (index = 0; index <= 9; index++)
                {
                    if (sig.FieldList.ContainsKey(StringPool.GetString(1053545) + index.ToString()))
                    {
                        // StringBuilder.Replace rewrites every occurrence of placeholder 1159059
                        // with a fragment that carries the index twice. A later index can add its
                        // own fragment only if the inserted text itself carries the placeholder
                        // again. For example, with keys for indices 2 and 5 present, index 2 is
                        // handled first and index 5 second.
                        query.Replace(StringPool.GetString(1159059), StringPool.GetString(1159078) + index.ToString() + StringPool.GetString(1159103) + index.ToString() + StringPool.GetString(1159168));
                    }
                }
                // Any placeholder left after the loop is removed, including the case where no
                // numbered key exists, so it never reaches the database.
                query.Replace(StringPool.GetString(1159059), "");
                foreach (System.Data.DataRow row in dataSet.Tables[StringPool.GetString(1036783)].Rows)
                {
                    // A row needs a non-empty column 1036992, which is bound as Char parameter
                    // 1159221, and an empty column 1037063.
                    if (row[StringPool.GetString(1036992)].ToString() != "")
                    {
                        if (row[StringPool.GetString(1037063)].ToString() == "")
                        {
                            // The finished builder is converted to a string for each row, but its
                            // content no longer changes inside the loop.
                            System.Data.DataSet result = MercatorApi.Api.Zselect(
                                    RennoRio.Globals.RepDataValue, 
                                    query.ToString(), 
                                    new MercatorApi.MercatorSqlParam(
                                            StringPool.GetString(1159221), row[StringPool.GetString(1036992)], 
                                            System.Data.SqlDbType.Char));
                            if (result == null)
                            {
                                break;
                            }
                            if (ApplySigResult(RennoRio.Sig._SigEnum.GEN, result, row))
                            {
                                row[StringPool.GetString(1037093)] = false;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// CLI version of MarkGenRowsByFieldList. Base key 1053558 gates the pass, template 1159240
        /// holds the placeholder, and per-index fragments use pooled strings 1159510 and 1159535
        /// with the shared tail 1159168.
        /// </summary>
        internal static void MarkCliRowsByFieldList(System.Data.DataSet dataSet)
        {
            RennoRio.Sig.SigBase sig = RennoRio.Sig._SigsStatic.SigByModule(RennoRio.Sig._SigEnum.CLI);
            if (sig.FieldList.ContainsKey(StringPool.GetString(1053558)))
            {
                System.Text.StringBuilder query = new System.Text.StringBuilder(StringPool.GetString(1159240));
                int index;
                for (index = 0; index <= 9; index++)
                {
                    if (sig.FieldList.ContainsKey(StringPool.GetString(1053558) + index.ToString()))
                    {
                        query.Replace(StringPool.GetString(1159059), StringPool.GetString(1159510) + index.ToString() + StringPool.GetString(1159535) + index.ToString() + StringPool.GetString(1159168));
                    }
                }
                query.Replace(StringPool.GetString(1159059), "");
                foreach (System.Data.DataRow row in dataSet.Tables[StringPool.GetString(1036783)].Rows)
                {
                    if (row[StringPool.GetString(1036992)].ToString() != "")
                    {
                        if (row[StringPool.GetString(1037063)].ToString() == "")
                        {
                            System.Data.DataSet result = MercatorApi.Api.Zselect(
                                    RennoRio.Globals.RepDataValue, 
                                    query.ToString(), 
                                    new MercatorApi.MercatorSqlParam(StringPool.GetString(1159221), row[StringPool.GetString(1036992)], System.Data.SqlDbType.Char));
                            if (result == null)
                            {
                                break;
                            }
                            // A CLI match writes code 2, and only then is column 1037093 cleared.
                            if (ApplySigResult(RennoRio.Sig._SigEnum.CLI, result, row))
                            {
                                row[StringPool.GetString(1037093)] = false;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// FOU version of the field-list pass: base key 1053571, template 1159600, and per-index
        /// fragments 1159870 and 1159895 with the shared tail 1159168.
        /// </summary>
        internal static void MarkFouRowsByFieldList(System.Data.DataSet dataSet)
        {
            RennoRio.Sig.SigBase sig = RennoRio.Sig._SigsStatic.SigByModule(RennoRio.Sig._SigEnum.FOU);
            if (sig.FieldList.ContainsKey(StringPool.GetString(1053571)))
            {
                System.Text.StringBuilder query = new System.Text.StringBuilder(StringPool.GetString(1159600));
                int index;
                for (index = 0; index <= 9; index++)
                {
                    if (sig.FieldList.ContainsKey(StringPool.GetString(1053571) + index.ToString()))
                    {
                        query.Replace(StringPool.GetString(1159059), StringPool.GetString(1159870) + index.ToString() + StringPool.GetString(1159895) + index.ToString() + StringPool.GetString(1159168));
                    }
                }
                query.Replace(StringPool.GetString(1159059), "");
                foreach (System.Data.DataRow row in dataSet.Tables[StringPool.GetString(1036783)].Rows)
                {
                    if (row[StringPool.GetString(1036992)].ToString() != "")
                    {
                        if (row[StringPool.GetString(1037063)].ToString() == "")
                        {
                            System.Data.DataSet result = MercatorApi.Api.Zselect(
                                    RennoRio.Globals.RepDataValue, 
                                    query.ToString(), 
                                    new MercatorApi.MercatorSqlParam(StringPool.GetString(1159221), row[StringPool.GetString(1036992)], System.Data.SqlDbType.Char));
                            if (result == null)
                            {
                                break;
                            }
                            // A FOU match writes code 3 into column 30352.
                            if (ApplySigResult(RennoRio.Sig._SigEnum.FOU, result, row))
                            {
                                row[StringPool.GetString(1037093)] = false;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// GEN pass gated by FieldList key 1053584 that binds only column 877839. Every row with an
        /// empty column 1037063 is queried, regardless of sign or any other column.
        /// </summary>
        internal static void MarkGenRowsByCodeList(System.Data.DataSet dataSet)
        {
            RennoRio.Sig.SigBase sig = RennoRio.Sig._SigsStatic.SigByModule(RennoRio.Sig._SigEnum.GEN);
            if (sig.FieldList.ContainsKey(StringPool.GetString(1053584)))
            {
                string query = StringPool.GetString(1159960);
                foreach (System.Data.DataRow row in dataSet.Tables[StringPool.GetString(1036783)].Rows)
                {
                    if (row[StringPool.GetString(1037063)].ToString() == "")
                    {
                        // Parameter 1044910 is constructed without a SqlDbType argument, unlike
                        // the Char-typed text parameters of other passes.
                        System.Data.DataSet result = MercatorApi.Api.Zselect(
                                RennoRio.Globals.RepDataValue, 
                                query, 
                                new MercatorApi.MercatorSqlParam(StringPool.GetString(1044910), row[StringPool.GetString(877839)]));
                        if (result == null)
                        {
                            break;
                        }
                        if (ApplySigResult(RennoRio.Sig._SigEnum.GEN, result, row))
                        {
                            row[StringPool.GetString(1037093)] = false;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// CLI counterpart, gated by key 1053599 and using query 1160160 without any rewriting.
        /// </summary>
        internal static void MarkCliRowsByCodeList(System.Data.DataSet dataSet)
        {
            RennoRio.Sig.SigBase sig = RennoRio.Sig._SigsStatic.SigByModule(RennoRio.Sig._SigEnum.CLI);
            if (sig.FieldList.ContainsKey(StringPool.GetString(1053599)))
            {
                string query = StringPool.GetString(1160160);
                foreach (System.Data.DataRow row in dataSet.Tables[StringPool.GetString(1036783)].Rows)
                {
                    if (row[StringPool.GetString(1037063)].ToString() == "")
                    {
                        System.Data.DataSet result = MercatorApi.Api.Zselect(
                                RennoRio.Globals.RepDataValue, 
                                query, 
                                new MercatorApi.MercatorSqlParam(StringPool.GetString(1044910), row[StringPool.GetString(877839)]));
                        if (result == null)
                        {
                            break;
                        }
                        // Whether a row is cleared depends only on the query returning at least
                        // one row.
                        if (ApplySigResult(RennoRio.Sig._SigEnum.CLI, result, row))
                        {
                            row[StringPool.GetString(1037093)] = false;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// The FOU pass matching on amount alone. It runs only when the FOU field list holds its
        /// key.
        /// </summary>
        internal static void MarkFouRowsByCodeList(System.Data.DataSet dataSet)
        {
            RennoRio.Sig.SigBase sig = RennoRio.Sig._SigsStatic.SigByModule(RennoRio.Sig._SigEnum.FOU);
            if (sig.FieldList.ContainsKey(StringPool.GetString(1053614)))
            {
                // Query 1160328 is used unchanged for every row; only the bound column 877839
                // value varies.
                string query = StringPool.GetString(1160328);
                foreach (System.Data.DataRow row in dataSet.Tables[StringPool.GetString(1036783)].Rows)
                {
                    if (row[StringPool.GetString(1037063)].ToString() == "")
                    {
                        System.Data.DataSet result = MercatorApi.Api.Zselect(
                                RennoRio.Globals.RepDataValue, 
                                query, 
                                new MercatorApi.MercatorSqlParam(StringPool.GetString(1044910), row[StringPool.GetString(877839)]));
                        if (result == null)
                        {
                            break;
                        }
                        if (ApplySigResult(RennoRio.Sig._SigEnum.FOU, result, row))
                        {
                            row[StringPool.GetString(1037093)] = false;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// GEN pass over strictly negative rows whose column 1037063 is empty and whose boolean
        /// column 1037309 is false. It matches on columns 877839, 1450 and 1036992, and its
        /// template goes through the same two-step rewrite as FillRowsFromLookup.
        /// </summary>
        internal static void MarkGenUnflaggedNegativeRows(System.Data.DataSet dataSet)
        {
            string query = StringPool.GetString(1160496);
            query = query.Replace(StringPool.GetString(113273), StringPool.GetString(113282)).Replace(StringPool.GetString(5503) + MercatorApi.Api.Replicate(StringPool.GetString(113282), 5), StringPool.GetString(5503));
            foreach (System.Data.DataRow row in dataSet.Tables[StringPool.GetString(1036783)].Rows)
            {
                // The rounded value is compared with 0, promoted to 0.0, so a value that rounds to
                // zero is excluded, as in the filter passes.
                if (System.Math.Round(System.Convert.ToDouble(row[StringPool.GetString(877839)]), 5) < 0)
                {
                    if (row[StringPool.GetString(1037063)].ToString() == "")
                    {
                        // Convert.ToBoolean reads column 1037309, and rows where it is true are
                        // left alone.
                        if (!System.Convert.ToBoolean(row[StringPool.GetString(1037309)]))
                        {
                            // Column 1036992 is bound as Char, while columns 877839 and 1450 are
                            // passed without a SqlDbType argument.
                            System.Data.DataSet result = MercatorApi.Api.Zselect(
                                    RennoRio.Globals.RepDataValue, 
                                    query, 
                                    new MercatorApi.MercatorSqlParam(StringPool.GetString(1044910), row[StringPool.GetString(877839)]), 
                                    new MercatorApi.MercatorSqlParam(StringPool.GetString(1844), row[StringPool.GetString(1450)]), 
                                    new MercatorApi.MercatorSqlParam(StringPool.GetString(1159221), row[StringPool.GetString(1036992)], System.Data.SqlDbType.Char));
                            if (result == null)
                            {
                                break;
                            }
                            if (ApplySigResult(RennoRio.Sig._SigEnum.GEN, result, row))
                            {
                                row[StringPool.GetString(1037093)] = false;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// CLI version of MarkGenUnflaggedNegativeRows with template 1161522, the same three
        /// parameters and the same row selection.
        /// </summary>
        internal static void MarkCliUnflaggedNegativeRows(System.Data.DataSet dataSet)
        {
            string query = StringPool.GetString(1161522);
            query = query.Replace(StringPool.GetString(113273), StringPool.GetString(113282)).Replace(StringPool.GetString(5503) + MercatorApi.Api.Replicate(StringPool.GetString(113282), 5), StringPool.GetString(5503));
            foreach (System.Data.DataRow row in dataSet.Tables[StringPool.GetString(1036783)].Rows)
            {
                if (System.Math.Round(System.Convert.ToDouble(row[StringPool.GetString(877839)]), 5) < 0)
                {
                    if (row[StringPool.GetString(1037063)].ToString() == "")
                    {
                        if (!System.Convert.ToBoolean(row[StringPool.GetString(1037309)]))
                        {
                            System.Data.DataSet result = MercatorApi.Api.Zselect(
                                    RennoRio.Globals.RepDataValue, 
                                    query, 
                                    new MercatorApi.MercatorSqlParam(StringPool.GetString(1044910), row[StringPool.GetString(877839)]), 
                                    new MercatorApi.MercatorSqlParam(StringPool.GetString(1844), row[StringPool.GetString(1450)]), 
                                    new MercatorApi.MercatorSqlParam(StringPool.GetString(1159221), row[StringPool.GetString(1036992)], System.Data.SqlDbType.Char));
                            if (result == null)
                            {
                                break;
                            }
                            if (ApplySigResult(RennoRio.Sig._SigEnum.CLI, result, row))
                            {
                                row[StringPool.GetString(1037093)] = false;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// FOU version with template 1162480. A match writes code 3.
        /// </summary>
        internal static void MarkFouUnflaggedNegativeRows(System.Data.DataSet dataSet)
        {
            string query = StringPool.GetString(1162480);
            query = query.Replace(StringPool.GetString(113273), StringPool.GetString(113282)).Replace(StringPool.GetString(5503) + MercatorApi.Api.Replicate(StringPool.GetString(113282), 5), StringPool.GetString(5503));
            foreach (System.Data.DataRow row in dataSet.Tables[StringPool.GetString(1036783)].Rows)
            {
                if (System.Math.Round(System.Convert.ToDouble(row[StringPool.GetString(877839)]), 5) < 0)
                {
                    if (row[StringPool.GetString(1037063)].ToString() == "")
                    {
                        if (!System.Convert.ToBoolean(row[StringPool.GetString(1037309)]))
                        {
                            System.Data.DataSet result = MercatorApi.Api.Zselect(
                                    RennoRio.Globals.RepDataValue, 
                                    query, 
                                    new MercatorApi.MercatorSqlParam(StringPool.GetString(1044910), row[StringPool.GetString(877839)]), 
                                    new MercatorApi.MercatorSqlParam(StringPool.GetString(1844), row[StringPool.GetString(1450)]), 
                                    new MercatorApi.MercatorSqlParam(StringPool.GetString(1159221), row[StringPool.GetString(1036992)], System.Data.SqlDbType.Char));
                            if (result == null)
                            {
                                break;
                            }
                            if (ApplySigResult(RennoRio.Sig._SigEnum.FOU, result, row))
                            {
                                row[StringPool.GetString(1037093)] = false;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Same row selection as MarkGenUnflaggedNegativeRows, including the column 1037309 check.
        /// Template 1163438 binds only columns 877839 and 1450, so column 1036992 plays no part in
        /// the match.
        /// </summary>
        internal static void MarkGenNegativeRowsNoFlag(System.Data.DataSet dataSet)
        {
            string query = StringPool.GetString(1163438);
            query = query.Replace(StringPool.GetString(113273), StringPool.GetString(113282)).Replace(StringPool.GetString(5503) + MercatorApi.Api.Replicate(StringPool.GetString(113282), 5), StringPool.GetString(5503));
            foreach (System.Data.DataRow row in dataSet.Tables[StringPool.GetString(1036783)].Rows)
            {
                if (System.Math.Round(System.Convert.ToDouble(row[StringPool.GetString(877839)]), 5) < 0)
                {
                    if (row[StringPool.GetString(1037063)].ToString() == "")
                    {
                        if (!System.Convert.ToBoolean(row[StringPool.GetString(1037309)]))
                        {
                            System.Data.DataSet result = MercatorApi.Api.Zselect(
                                    RennoRio.Globals.RepDataValue, 
                                    query, 
                                    new MercatorApi.MercatorSqlParam(StringPool.GetString(1044910), row[StringPool.GetString(877839)]), 
                                    new MercatorApi.MercatorSqlParam(StringPool.GetString(1844), row[StringPool.GetString(1450)]));
                            if (result == null)
                            {
                                break;
                            }
                            if (ApplySigResult(RennoRio.Sig._SigEnum.GEN, result, row))
                            {
                                row[StringPool.GetString(1037093)] = false;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// CLI version of the two-parameter negative pass, with template 1164434.
        /// </summary>
        internal static void MarkCliNegativeRowsNoFlag(System.Data.DataSet dataSet)
        {
            string query = StringPool.GetString(1164434);
            query = query.Replace(StringPool.GetString(113273), StringPool.GetString(113282)).Replace(StringPool.GetString(5503) + MercatorApi.Api.Replicate(StringPool.GetString(113282), 5), StringPool.GetString(5503));
            foreach (System.Data.DataRow row in dataSet.Tables[StringPool.GetString(1036783)].Rows)
            {
                if (System.Math.Round(System.Convert.ToDouble(row[StringPool.GetString(877839)]), 5) < 0)
                {
                    if (row[StringPool.GetString(1037063)].ToString() == "")
                    {
                        if (!System.Convert.ToBoolean(row[StringPool.GetString(1037309)]))
                        {
                            System.Data.DataSet result = MercatorApi.Api.Zselect(
                                    RennoRio.Globals.RepDataValue, 
                                    query, 
                                    new MercatorApi.MercatorSqlParam(StringPool.GetString(1044910), row[StringPool.GetString(877839)]), 
                                    new MercatorApi.MercatorSqlParam(StringPool.GetString(1844), row[StringPool.GetString(1450)]));
                            if (result == null)
                            {
                                break;
                            }
                            if (ApplySigResult(RennoRio.Sig._SigEnum.CLI, result, row))
                            {
                                row[StringPool.GetString(1037093)] = false;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// FOU version of the two-parameter negative pass, with template 1165354.
        /// </summary>
        internal static void MarkFouNegativeRowsNoFlag(System.Data.DataSet dataSet)
        {
            string query = StringPool.GetString(1165354);
            query = query.Replace(StringPool.GetString(113273), StringPool.GetString(113282)).Replace(StringPool.GetString(5503) + MercatorApi.Api.Replicate(StringPool.GetString(113282), 5), StringPool.GetString(5503));
            foreach (System.Data.DataRow row in dataSet.Tables[StringPool.GetString(1036783)].Rows)
            {
                if (System.Math.Round(System.Convert.ToDouble(row[StringPool.GetString(877839)]), 5) < 0)
                {
                    if (row[StringPool.GetString(1037063)].ToString() == "")
                    {
                        if (!System.Convert.ToBoolean(row[StringPool.GetString(1037309)]))
                        {
                            System.Data.DataSet result = MercatorApi.Api.Zselect(
                                    RennoRio.Globals.RepDataValue, 
                                    query, 
                                    new MercatorApi.MercatorSqlParam(StringPool.GetString(1044910), row[StringPool.GetString(877839)]), 
                                    new MercatorApi.MercatorSqlParam(StringPool.GetString(1844), row[StringPool.GetString(1450)]));
                            if (result == null)
                            {
                                break;
                            }
                            if (ApplySigResult(RennoRio.Sig._SigEnum.FOU, result, row))
                            {
                                row[StringPool.GetString(1037093)] = false;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// GEN pass gated by FieldList key 1037206 that matches on column 17453, bound as Char
        /// parameter 741336.
        /// </summary>
        internal static void MarkGenRowsByKey(System.Data.DataSet dataSet)
        {
            RennoRio.Sig.SigBase sig = RennoRio.Sig._SigsStatic.SigByModule(RennoRio.Sig._SigEnum.GEN);
            if (sig.FieldList.ContainsKey(StringPool.GetString(1037206)))
            {
                string query = StringPool.GetString(1166274);
                foreach (System.Data.DataRow row in dataSet.Tables[StringPool.GetString(1036783)].Rows)
                {
                    // Rows with an empty column 17453 are skipped before any query is sent.
                    if (row[StringPool.GetString(17453)].ToString() != "")
                    {
                        if (row[StringPool.GetString(1037063)].ToString() == "")
                        {
                            System.Data.DataSet result = MercatorApi.Api.Zselect(
                                    RennoRio.Globals.RepDataValue, 
                                    query, 
                                    new MercatorApi.MercatorSqlParam(
                                            StringPool.GetString(741336), 
                                            row[StringPool.GetString(17453)], 
                                            System.Data.SqlDbType.Char));
                            if (result == null)
                            {
                                break;
                            }
                            if (ApplySigResult(RennoRio.Sig._SigEnum.GEN, result, row))
                            {
                                row[StringPool.GetString(1037093)] = false;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// CLI version of the column 17453 pass: gate key 1037168, query 1166548.
        /// </summary>
        internal static void MarkCliRowsByKey(System.Data.DataSet dataSet)
        {
            RennoRio.Sig.SigBase sig = RennoRio.Sig._SigsStatic.SigByModule(RennoRio.Sig._SigEnum.CLI);
            if (sig.FieldList.ContainsKey(StringPool.GetString(1037168)))
            {
                string query = StringPool.GetString(1166548);
                foreach (System.Data.DataRow row in dataSet.Tables[StringPool.GetString(1036783)].Rows)
                {
                    if (row[StringPool.GetString(17453)].ToString() != "")
                    {
                        if (row[StringPool.GetString(1037063)].ToString() == "")
                        {
                            System.Data.DataSet result = MercatorApi.Api.Zselect(
                                    RennoRio.Globals.RepDataValue, 
                                    query, 
                                    new MercatorApi.MercatorSqlParam(
                                            StringPool.GetString(741336), 
                                            row[StringPool.GetString(17453)], 
                                            System.Data.SqlDbType.Char));
                            if (result == null)
                            {
                                break;
                            }
                            if (ApplySigResult(RennoRio.Sig._SigEnum.CLI, result, row))
                            {
                                row[StringPool.GetString(1037093)] = false;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// FOU version of the column 17453 pass: gate key 1037187, query 1166790.
        /// </summary>
        internal static void MarkFouRowsByKey(System.Data.DataSet dataSet)
        {
            RennoRio.Sig.SigBase sig = RennoRio.Sig._SigsStatic.SigByModule(RennoRio.Sig._SigEnum.FOU);
            if (sig.FieldList.ContainsKey(StringPool.GetString(1037187)))
            {
                string query = StringPool.GetString(1166790);
                foreach (System.Data.DataRow row in dataSet.Tables[StringPool.GetString(1036783)].Rows)
                {
                    if (row[StringPool.GetString(17453)].ToString() != "")
                    {
                        if (row[StringPool.GetString(1037063)].ToString() == "")
                        {
                            System.Data.DataSet result = MercatorApi.Api.Zselect(
                                    RennoRio.Globals.RepDataValue, 
                                    query, 
                                    new MercatorApi.MercatorSqlParam(
                                            StringPool.GetString(741336), 
                                            row[StringPool.GetString(17453)], 
                                            System.Data.SqlDbType.Char));
                            if (result == null)
                            {
                                break;
                            }
                            if (ApplySigResult(RennoRio.Sig._SigEnum.FOU, result, row))
                            {
                                row[StringPool.GetString(1037093)] = false;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Copies the first row of a query result into a target row and tags it with the module's
        /// code. It returns false without writing anything when the first table has no rows, and
        /// callers use the return value to decide whether to clear column 1037093.
        /// </summary>
        internal static bool ApplySigResult(
                RennoRio.Sig._SigEnum module, 
                System.Data.DataSet result, 
                System.Data.DataRow row)
        {
            // Only Tables[0] is inspected, and a first table with no rows counts as no match.
            if (result.Tables[0].Rows.Count == 0)
            {
                return false;
            }
            // GEN becomes 1, CLI 2 and FOU 3. Any other enum value leaves column 30352 as it was,
            // while the value and text columns are still overwritten.
            if (module == RennoRio.Sig._SigEnum.GEN)
            {
                row[StringPool.GetString(30352)] = 1;
            }
            else if (module == RennoRio.Sig._SigEnum.CLI)
            {
                row[StringPool.GetString(30352)] = 2;
            }
            else if (module == RennoRio.Sig._SigEnum.FOU)
            {
                row[StringPool.GetString(30352)] = 3;
            }
            // The matched value comes from column 4610 of the first result row, with trailing
            // blanks removed. Extra result rows are ignored, so when several rows match, the order
            // the database returns decides which one is used.
            row[StringPool.GetString(1037063)] = result.Tables[0].Rows[0][StringPool.GetString(4610)].ToString().TrimEnd();
            // The limit is read from row.Table, the table the row belongs to, so the helper works
            // for any table that has column 71970.
            if (row.Table.Columns[StringPool.GetString(71970)].MaxLength > 0)
            {
                row[StringPool.GetString(71970)] = MercatorApi.Api.Left(
                        result.Tables[0].Rows[0][StringPool.GetString(71970)].ToString().TrimEnd(), 
                        row.Table.Columns[StringPool.GetString(71970)].MaxLength);
            }
            else
            {
                row[StringPool.GetString(71970)] = result.Tables[0].Rows[0][StringPool.GetString(71970)].ToString().TrimEnd();
            }
            // True is returned only after the code, value and text columns have all been written.
            return true;
        }
    }
}
