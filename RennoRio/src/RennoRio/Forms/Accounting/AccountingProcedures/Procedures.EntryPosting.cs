/*
 * Posts billing documents from a date range into accounting, as one booking per group of source
 * lines, all inside a single SQL transaction. PostAccountingEntries builds a query text from
 * pooled strings, shaped by which billing sides are active, by the document type and by an option
 * check, and runs it with the two dates. The three tables it returns are linked parent to child on
 * three shared columns. Each parent row then drives one booking that receives its child lines, is
 * validated and saved on the shared transaction, and adds its numbers to refNumbers. Problems are
 * written into the caller's feedback builder, and that builder decides the outcome: only while it
 * stays empty is the stamping statement run and the transaction committed; otherwise everything is
 * rolled back and zero is returned.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using MercatorApi;
using MercatorController;
using RennoRio.Engine.Cpta;
using RennoRio.Wait;
using RennoRio.Sig;

namespace RennoRio.Forms.Accounting.AccountingProcedures
{
    public static partial class Procedures
    {
        /// <summary>
        /// Returns the number of bookings saved, but only when the whole batch commits; any failure
        /// returns 0. The check is "feedback is empty", and feedback belongs to the caller, so text
        /// it already holds on entry also skips the stamping and forces a rollback. Api.IsWeb is a
        /// global that this method changes, so it is restored on every path.
        /// </summary>
        private static int PostAccountingEntries
        (
            DataSet itemsToPost,
            String module,
            IDictionary<String, String> documentInfo,
            DateTime dateFrom,
            DateTime dateTo,
            StringBuilder feedback,
            SigBase sigSupplier,
            string txtOptionalJournalConnompt,
            MercatorSqlConnection conn,
            bool isBillingActivated,
            bool isBillingSupplierActivated,
            string status,
            SqlCommand command,
            List<BookingOutcome> refNumbers
        )
        {
            // Captured once so that each loop pass, the exception handler and the final exit can
            // put the global back to the caller's value after it is forced to true around each
            // booking.
            var initialWebStatus = Api.IsWeb;

            var ret = 0;

            // These two entries are picked per line for the third result table, according to a
            // column value in that line (see the InsertAccount call further down).
            var sigCliEnt = _SigsStatic.SigByModule(_SigEnum.CLI);
            var sigFouEnt = _SigsStatic.SigByModule(_SigEnum.FOU);
            // documentType is compared with the same pooled value (1878) at several branches
            // below. That comparison decides the shape of the info column list, the description of
            // first-child lines and parts of the query.
            var documentType = documentInfo[StringTable.StringPool.GetString(555941)];
            // The first wait message is shown before the query is built. A per-date message
            // replaces it in the loop, and WaitClear removes it at the end.
            WaitStatic.WaitWindow(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(555960), StringTable.StringPool.GetString(555977), StringTable.StringPool.GetString(555998)) + StringTable.StringPool.GetString(9625) + _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(360131), StringTable.StringPool.GetString(360170), StringTable.StringPool.GetString(360211)));
            //Build the SQL script retrieving the lines to post
            var itemList = new StringBuilder();

            //Customer invoices
            if (isBillingActivated)
            {
                // match starts from the option check and stays true only if, for every i from 1 to
                // 9, both pooled key prefixes followed by i exist in the footer field list. For
                // example, if only the entry for i = 4 is missing, match becomes false.
                var match = Globals.OptionsValue.Contains(StringTable.StringPool.GetString(542));
                // Because the loop combines its checks with &&, the lookups stop having any effect
                // once match is false. The final value applies to all nine columns together, never
                // to each column alone.
                for (int i = 1; i <= 9; ++i)
                {
                    match = match && Globals.EngineBillingV.FieldListPieds.ContainsKey(StringTable.StringPool.GetString(244945) + i.ToString()) && Globals.EngineBillingV.FieldListPieds.ContainsKey(StringTable.StringPool.GetString(556017) + i.ToString());
                }

                // Query text for the first billing side starts here. It is built only when
                // isBillingActivated is set.
                itemList.Append(StringTable.StringPool.GetString(556036));
                // One formatted piece is added per index 1 to 9 ({0} receives i), from one of two
                // templates chosen by match.
                for (int i = 1; i <= 9; ++i)
                {
                    if (!match)
                    {
                        itemList.AppendFormat(StringTable.StringPool.GetString(556370), i);
                    }
                    else
                    {
                        itemList.AppendFormat(StringTable.StringPool.GetString(556455), i);
                    }
                }

                itemList.AppendLine();
                // This module-formatted piece is written here when the first side is active; the
                // supplier block writes the same one when the first side is inactive. That way it
                // appears exactly once whenever either side is active.
                itemList.AppendFormat(StringTable.StringPool.GetString(556799), module);
                itemList.AppendLine(StringTable.StringPool.GetString(556844));
                itemList.AppendFormat(StringTable.StringPool.GetString(556957), module);
                itemList.AppendLine(StringTable.StringPool.GetString(557115));
                itemList.AppendLine(StringTable.StringPool.GetString(557230));
                itemList.AppendLine(StringTable.StringPool.GetString(557496));

                // When both sides are active, an extra module-formatted piece is placed between
                // the two side blocks. It is never added when only one side is active.
                if (isBillingSupplierActivated)
                {
                    itemList.AppendLine();
                    itemList.AppendFormat(StringTable.StringPool.GetString(557666), module);
                }
            }

            //Supplier invoices
            if (isBillingSupplierActivated)
            {
                // Same all-or-nothing check as the first side, but against the supplier billing
                // engine's footer field list.
                var match = Globals.OptionsValue.Contains(StringTable.StringPool.GetString(542));
                for (int i = 1; i <= 9; ++i)
                {
                    match = match && Globals.EngineBillingA.FieldListPieds.ContainsKey(StringTable.StringPool.GetString(244945) + i.ToString()) && Globals.EngineBillingA.FieldListPieds.ContainsKey(StringTable.StringPool.GetString(556017) + i.ToString());
                }

                // Query text for the supplier side. It mirrors the first side's structure with its
                // own pooled templates.
                itemList.Append(StringTable.StringPool.GetString(557725));
                for (int i = 1; i <= 9; ++i)
                {
                    if (!match)
                    {
                        itemList.AppendFormat(StringTable.StringPool.GetString(558079), i);
                    }
                    else
                    {
                        itemList.AppendFormat(StringTable.StringPool.GetString(558231), i);
                    }
                }
                itemList.AppendLine();

                // Only when the first side is off. Otherwise that block has already written this
                // piece.
                if (!isBillingActivated)
                {
                    itemList.AppendFormat(StringTable.StringPool.GetString(556799), module);
                }

                itemList.AppendLine(StringTable.StringPool.GetString(558609));
                itemList.AppendFormat(StringTable.StringPool.GetString(558722), module);
                itemList.AppendLine(StringTable.StringPool.GetString(558880));
                itemList.AppendLine(StringTable.StringPool.GetString(558995));
                itemList.AppendLine(StringTable.StringPool.GetString(559261));
            }

            // From here on the text is appended whatever the billing flags are. With both flags
            // off, the query starts at this point.
            itemList.AppendLine();
            itemList.AppendFormat(StringTable.StringPool.GetString(559431), module);
            itemList.AppendLine();
            itemList.AppendLine();
            itemList.Append(StringTable.StringPool.GetString(559659));

            // The piece chosen here depends only on whether documentType matches the pooled value.
            if (documentType == StringTable.StringPool.GetString(1878))
            {
                itemList.Append(StringTable.StringPool.GetString(559774));
            }
            else
            {
                itemList.Append(StringTable.StringPool.GetString(559819));
            }

            // infoColumns starts with a pooled prefix. Nine comma-style parts follow, joined by a
            // pooled separator that is not added after the ninth. The same builder is used in two
            // places in the query.
            var infoColumns = new StringBuilder(StringTable.StringPool.GetString(559884));
            for (int i = 1; i <= 9; ++i)
            {
                infoColumns.AppendFormat(StringTable.StringPool.GetString(559893), i);
                // An extra formatted piece is added only for the index equal to the documentInfo
                // entry. For example, with "3" it appears after the third part only. If no index
                // from 1 to 9 matches, it is never added.
                if (documentInfo[StringTable.StringPool.GetString(560063)] == i.ToString())
                {
                    infoColumns.AppendFormat(StringTable.StringPool.GetString(560084), i);
                }
                if (i != 9)
                {
                    infoColumns.Append(StringTable.StringPool.GetString(1280));
                }
            }

            if (documentType != StringTable.StringPool.GetString(1878))
            {
                // For other document types the prefix is dropped. StringBuilder.Replace removes
                // every occurrence of that text, not only the leading one.
                infoColumns.Replace(StringTable.StringPool.GetString(559884), "");
            }
            else
            {
                // For the matching type the list gets the pooled suffix, so it is wrapped by
                // prefix and suffix.
                infoColumns.Append(StringTable.StringPool.GetString(16911));
            }

            // First use of the list. Its shape here depends on the document type, as set just
            // above.
            itemList.Append(infoColumns);
            itemList.AppendLine(StringTable.StringPool.GetString(560205));
            itemList.AppendFormat(StringTable.StringPool.GetString(560258), module);
            itemList.AppendLine(StringTable.StringPool.GetString(560327));
            itemList.AppendLine(StringTable.StringPool.GetString(560444));

            // The matching type gets an extra line, and the list is inserted through a different
            // template than for other types.
            if (documentType == StringTable.StringPool.GetString(1878))
            {
                itemList.AppendLine(StringTable.StringPool.GetString(560499));
                itemList.AppendFormat(StringTable.StringPool.GetString(560677), infoColumns);
            }
            else
            {
                itemList.AppendFormat(StringTable.StringPool.GetString(560722), infoColumns);
            }

            itemList.AppendLine(StringTable.StringPool.GetString(560771));

            // The prefix and suffix are put back for other types, so the second use below always
            // sees the wrapped form whatever the document type.
            if (documentType != StringTable.StringPool.GetString(1878))
            {
                infoColumns = new StringBuilder(StringTable.StringPool.GetString(559884) + infoColumns.ToString() + StringTable.StringPool.GetString(16911));
            }

            itemList.AppendLine();
            // The second part of the query reuses the now-wrapped info list, both inline and
            // through the template at the next AppendFormat that takes infoColumns.
            itemList.Append(StringTable.StringPool.GetString(559659));
            itemList.Append(infoColumns);
            itemList.Append(StringTable.StringPool.GetString(560880));
            itemList.AppendLine(StringTable.StringPool.GetString(560901));
            itemList.AppendFormat(StringTable.StringPool.GetString(561095), module);
            itemList.AppendFormat(StringTable.StringPool.GetString(560258), module);
            itemList.AppendLine(StringTable.StringPool.GetString(560327));
            itemList.AppendLine(StringTable.StringPool.GetString(560444));
            itemList.AppendLine(StringTable.StringPool.GetString(561142));
            itemList.AppendFormat(StringTable.StringPool.GetString(561452), infoColumns);
            itemList.AppendLine();
            itemList.AppendFormat(StringTable.StringPool.GetString(561507), module);
            itemList.AppendLine(StringTable.StringPool.GetString(561572));

            // The two date bounds are passed as parameters, not placed in the text. The code below
            // expects at least three result tables.
            var result = Api.Zselect(conn, itemList.ToString(), new MercatorSqlParam(StringTable.StringPool.GetString(547720), dateFrom), new MercatorSqlParam(StringTable.StringPool.GetString(547735), dateTo));

            // A null result adds pooled text to feedback. The posting block is then skipped and
            // the method returns 0 after clearing the wait window.
            if (result == null)
            {
                feedback.Append(StringTable.StringPool.GetString(17220));
            }

            if (result != null)
            {
                Api.TrimEndDataSet(result);
                // The tables are renamed so that every later access is by name: the first is the
                // parent level, the second and third are the two kinds of child lines.
                result.Tables[0].TableName = StringTable.StringPool.GetString(561663);
                result.Tables[1].TableName = StringTable.StringPool.GetString(561668);
                result.Tables[2].TableName = StringTable.StringPool.GetString(561685);

                //Ensure data integrity with relations
                var itemLinesRelationSB = new DataRelation(StringTable.StringPool.GetString(561708),
                    new[]
                    {
                        result.Tables[StringTable.StringPool.GetString(561663)].Columns[StringTable.StringPool.GetString(33195)],
                        result.Tables[StringTable.StringPool.GetString(561663)].Columns[StringTable.StringPool.GetString(33167)],
                        result.Tables[StringTable.StringPool.GetString(561663)].Columns[StringTable.StringPool.GetString(29513)]
                    },
                    new[]
                    {
                        result.Tables[StringTable.StringPool.GetString(561668)].Columns[StringTable.StringPool.GetString(33195)],
                        result.Tables[StringTable.StringPool.GetString(561668)].Columns[StringTable.StringPool.GetString(33167)],
                        result.Tables[StringTable.StringPool.GetString(561668)].Columns[StringTable.StringPool.GetString(29513)]
                    });
                // The second relation links the same three parent columns to the third table. Both
                // relations must use identical key columns so one parent drives lines from both
                // tables.
                var itemLinesRelationSC = new DataRelation(StringTable.StringPool.GetString(561723),
                    new[]
                    {
                        result.Tables[StringTable.StringPool.GetString(561663)].Columns[StringTable.StringPool.GetString(33195)],
                        result.Tables[StringTable.StringPool.GetString(561663)].Columns[StringTable.StringPool.GetString(33167)],
                        result.Tables[StringTable.StringPool.GetString(561663)].Columns[StringTable.StringPool.GetString(29513)]
                    },
                    new[]
                    {
                        result.Tables[StringTable.StringPool.GetString(561685)].Columns[StringTable.StringPool.GetString(33195)],
                        result.Tables[StringTable.StringPool.GetString(561685)].Columns[StringTable.StringPool.GetString(33167)],
                        result.Tables[StringTable.StringPool.GetString(561685)].Columns[StringTable.StringPool.GetString(29513)]
                    });
                // These DataRelation constructors also create constraints: a unique key on the
                // three parent columns and foreign keys on the children. AddRange therefore throws
                // on duplicate parents or orphan child rows, and this happens before any
                // transaction is opened.
                result.Relations.AddRange(new[] { itemLinesRelationSB, itemLinesRelationSC });

                // The total counts only child rows. Each processed child line adds one; parents
                // themselves add nothing.
                Progress.ProgressCreate(result.Tables[StringTable.StringPool.GetString(561668)].Rows.Count + result.Tables[StringTable.StringPool.GetString(561685)].Rows.Count);
                // One transaction covers every booking and the final stamping, so either all of it
                // commits or all of it is rolled back.
                var sqlTransaction = conn.Connection.BeginTransaction();

                // The finally block disposes the transaction on every path. An exception thrown
                // outside the inner try, such as from a date conversion at the wait message,
                // leaves without committing.
                try
                {
                    foreach (DataRow row in result.Tables[StringTable.StringPool.GetString(561663)].Rows)
                    {
                        // The flag is reset at the start of each pass as well as after each
                        // booking, because a continue inside the inner block skips the restore
                        // that follows it.
                        Api.IsWeb = initialWebStatus;

                        // A parent with no child lines in either table creates no booking and is
                        // not counted in the return value.
                        if (row.GetChildRows(itemLinesRelationSB).Length == 0 && row.GetChildRows(itemLinesRelationSC).Length == 0)
                            continue;

                        WaitStatic.WaitWindow(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(555960), StringTable.StringPool.GetString(555977), StringTable.StringPool.GetString(555998)) + string.Format(StringTable.StringPool.GetString(561744), Convert.ToDateTime(row[StringTable.StringPool.GetString(33195)]).ToShortDateString()));

                        try
                        {
                            // IsWeb is forced to true for the whole open, fill and save sequence
                            // of a booking. Both exits of the inner try restore it.
                            Api.IsWeb = true;

                            // All booking work runs on the shared transaction. The using disposes
                            // the booking even when a continue leaves the block early.
                            using (var oBooking = BookingEngine.OpenBooking(4, documentInfo[StringTable.StringPool.GetString(561757)], false, txtOptionalJournalConnompt, BookingEngine.ContextEnum.PostIntoAccounting, sqlTransaction))
                            {
                                // An error while opening is reported with the parent's date and
                                // skips this parent. feedback is now not empty, so the batch will
                                // be rolled back at the end.
                                if (!String.IsNullOrEmpty(oBooking.errorMessage))
                                {
                                    feedback.AppendFormat(StringTable.StringPool.GetString(548165), _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(555960), StringTable.StringPool.GetString(555977), StringTable.StringPool.GetString(555998)), Convert.ToDateTime(row[StringTable.StringPool.GetString(33195)]).ToShortDateString(),
                                        oBooking.errorMessage);
                                    continue;
                                }

                                // When no period is found for the parent's date, a pooled value is
                                // written into a header field instead of stopping the booking.
                                if (!oBooking.PeriodFromDate(Convert.ToDateTime(row[StringTable.StringPool.GetString(33195)])))
                                {
                                    oBooking.PIEDS_C[StringTable.StringPool.GetString(70151)] = StringTable.StringPool.GetString(180791);
                                }

                                // The header takes the parent's three key columns, the same
                                // columns the relations join on.
                                oBooking.PIEDS_C[StringTable.StringPool.GetString(33195)] = row[StringTable.StringPool.GetString(33195)];
                                oBooking.PIEDS_C[StringTable.StringPool.GetString(33167)] = row[StringTable.StringPool.GetString(33167)];
                                oBooking.PIEDS_C[StringTable.StringPool.GetString(29513)] = row[StringTable.StringPool.GetString(29513)];
                                // The fourth header field comes from an integer lookup keyed on
                                // the parent's second key column.
                                oBooking.PIEDS_C[StringTable.StringPool.GetString(26571)] = xFunctions.xLookUpInt(StringTable.StringPool.GetString(33204), StringTable.StringPool.GetString(33219), row[StringTable.StringPool.GetString(33167)].ToString(), StringTable.StringPool.GetString(33224));
                                if (oBooking.converInv)
                                {
                                    // In inverted mode the stored rate is the inverse of the one
                                    // read. For example, 0.8 becomes 1.25. A zero rate gives
                                    // infinity rather than an exception, because this is double
                                    // division.
                                    oBooking.PIEDS_C[StringTable.StringPool.GetString(29513)] = 1.0 / Convert.ToDouble(oBooking.PIEDS_C[StringTable.StringPool.GetString(29513)]);
                                }
                                // Set by a failing line in either child loop. A group with an
                                // error is reported line by line but never saved.
                                var hasDetails = false;

                                // Lines from the second table. The account for each comes from
                                // sigSupplier and the child's account column.
                                foreach (DataRow child in row.GetChildRows(itemLinesRelationSB))
                                {
                                    Progress.ProgressIncrement(1);

                                    // AppendLine returns the new line's index. That index
                                    // addresses the row in LIGNES_C, and index + 1 is reported as
                                    // a 1-based line number.
                                    var index = oBooking.AppendLine();
                                    var accAdded = oBooking.InsertAccount(sigSupplier, child[StringTable.StringPool.GetString(27826)].ToString(), oBooking.LIGNES_C.Rows[index]);

                                    // The booking's errorMessage is checked right after each
                                    // InsertAccount. The loop goes on after a failure so that
                                    // every bad line in the group is reported.
                                    if (!String.IsNullOrEmpty(oBooking.errorMessage))
                                    {
                                        feedback.AppendFormat(StringTable.StringPool.GetString(548485), _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(555960), StringTable.StringPool.GetString(555977), StringTable.StringPool.GetString(555998)), Convert.ToDateTime(row[StringTable.StringPool.GetString(33195)]).ToShortDateString(),
                                            oBooking.errorMessage, index + 1);
                                        hasDetails = true;
                                    }
                                    else
                                    {
                                        // The amount is always stored as positive and the sign
                                        // goes into the side field. For example, -12.5 stores 12.5
                                        // with the second pooled side value.
                                        oBooking.LIGNES_C.Rows[index][StringTable.StringPool.GetString(60286)] = Math.Abs(Convert.ToDouble(child[StringTable.StringPool.GetString(60286)]));
                                        // The side is chosen after rounding to 5 decimals, so a
                                        // tiny value such as 0.000001 rounds to 0. It then counts
                                        // as not positive and takes the second value, like a
                                        // negative amount.
                                        oBooking.LIGNES_C.Rows[index][StringTable.StringPool.GetString(30338)] = Math.Round(Convert.ToDouble(child[StringTable.StringPool.GetString(60286)]), 5) > 0 ? StringTable.StringPool.GetString(30349) : StringTable.StringPool.GetString(29574);

                                        // For the matching document type the description is copied
                                        // from a single child column. Other types join two child
                                        // columns with a pooled separator.
                                        if (documentType == StringTable.StringPool.GetString(1878))
                                        {
                                            oBooking.LIGNES_C.Rows[index][StringTable.StringPool.GetString(30386)] = child[StringTable.StringPool.GetString(561772)];
                                        }
                                        else
                                        {
                                            oBooking.LIGNES_C.Rows[index][StringTable.StringPool.GetString(30386)] = child[StringTable.StringPool.GetString(23601)].ToString() + StringTable.StringPool.GetString(100433) + child[StringTable.StringPool.GetString(26560)].ToString();
                                        }
                                    }
                                }

                                // Any bad line from the second table skips the rest of this
                                // parent, including all of its third-table lines, so they are
                                // neither counted in progress nor checked.
                                if (hasDetails)
                                    continue;

                                foreach (DataRow child in row.GetChildRows(itemLinesRelationSC))
                                {
                                    Progress.ProgressIncrement(1);

                                    var index = oBooking.AppendLine();
                                    // The account entry is chosen by a child column: it uses
                                    // sigCliEnt when the column equals the pooled value, and
                                    // sigFouEnt otherwise.
                                    var accAdded = oBooking.InsertAccount(child[StringTable.StringPool.GetString(561781)].ToString() == StringTable.StringPool.GetString(29574) ? sigCliEnt : sigFouEnt, child[StringTable.StringPool.GetString(360834)].ToString(), oBooking.LIGNES_C.Rows[index]);

                                    if (!String.IsNullOrEmpty(oBooking.errorMessage))
                                    {
                                        feedback.AppendFormat(StringTable.StringPool.GetString(548485), _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(555960), StringTable.StringPool.GetString(555977), StringTable.StringPool.GetString(555998)), Convert.ToDateTime(row[StringTable.StringPool.GetString(33195)]).ToShortDateString(),
                                            oBooking.errorMessage, index + 1);
                                        hasDetails = true;
                                    }
                                    else
                                    {
                                        // The side comparison is the reverse of the first child
                                        // loop: here a negative rounded amount gets the first side
                                        // value. Same-signed amounts from the two tables therefore
                                        // land on opposite sides.
                                        oBooking.LIGNES_C.Rows[index][StringTable.StringPool.GetString(60286)] = Math.Abs(Convert.ToDouble(child[StringTable.StringPool.GetString(60286)]));
                                        oBooking.LIGNES_C.Rows[index][StringTable.StringPool.GetString(30338)] = Math.Round(Convert.ToDouble(child[StringTable.StringPool.GetString(60286)]), 5) < 0 ? StringTable.StringPool.GetString(30349) : StringTable.StringPool.GetString(29574);
                                        oBooking.LIGNES_C.Rows[index][StringTable.StringPool.GetString(30386)] = child[StringTable.StringPool.GetString(23601)].ToString() + StringTable.StringPool.GetString(100433) + child[StringTable.StringPool.GetString(26560)].ToString();

                                        // This builds a fixed-width 15-character key: the first
                                        // column is padded right to 5 and the second padded left
                                        // to 10. For example, "AB" and "123" give "AB" plus three
                                        // spaces, then seven spaces and "123".
                                        oBooking.LIGNES_C.Rows[index][StringTable.StringPool.GetString(45518)]
                                            = child[StringTable.StringPool.GetString(23601)].ToString().PadRight(5) + child[StringTable.StringPool.GetString(26560)].ToString().PadLeft(10);

                                        // One header field grows with each line from the third
                                        // table: its current text plus a child column, the same
                                        // 15-character key, and a pooled terminator.
                                        oBooking.PIEDS_C[StringTable.StringPool.GetString(121882)] = oBooking.PIEDS_C[StringTable.StringPool.GetString(121882)].ToString()
                                            + child[StringTable.StringPool.GetString(9782)].ToString()
                                            + child[StringTable.StringPool.GetString(23601)].ToString().PadRight(5) + child[StringTable.StringPool.GetString(26560)].ToString().PadLeft(10)
                                            + StringTable.StringPool.GetString(10948);
                                    }
                                }

                                // Any bad line from the third table also prevents the save for
                                // this parent.
                                if (hasDetails)
                                    continue;

                                //Update sum
                                oBooking.UpdateAmounts();

                                // The save runs on the shared connection and transaction. A
                                // failure is reported with the parent's date and the booking's
                                // message, and the parent is skipped without being counted.
                                if (!oBooking.ValidateAndSave(false, false, conn, sqlTransaction, false))
                                {
                                    feedback.AppendFormat(StringTable.StringPool.GetString(549673), _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(555960), StringTable.StringPool.GetString(555977), StringTable.StringPool.GetString(555998)), Convert.ToDateTime(row[StringTable.StringPool.GetString(33195)]).ToShortDateString(),
                                        oBooking.errorMessage);
                                    continue;
                                }

                                //Keep information about the booking numbers
                                refNumbers.Add(new BookingOutcome(oBooking.NumEx, oBooking.LastPieceNumber));
                                // Close runs only after a successful save; every early continue
                                // leaves through the using's dispose instead.
                                oBooking.Close(conn, sqlTransaction);
                            }

                            // Only reached when the booking was saved. Every continue above skips
                            // this increment.
                            ret++;

                            Api.IsWeb = initialWebStatus;
                        }
                        catch (Exception exc)
                        {
                            // The global is restored before the exception dialog is shown.
                            Api.IsWeb = initialWebStatus;
                            // Any exception stops the whole loop. Feedback is filled so the
                            // stamping is skipped and the whole range is rolled back.
                            Dialogs.ShowException(StringTable.StringPool.GetString(561802), exc);
                            feedback.Append(StringTable.StringPool.GetString(17220));
                            break;
                        }
                    }

                    // Progress is destroyed on the normal path and after a break, but not when an
                    // exception leaves the outer try.
                    Progress.ProgressDestroy();

                    //Stamp fields about posting
                    if (feedback.Length == 0)
                    {
                        // The caller's command is bound to this method's connection and
                        // transaction so the stamping joins the same commit or rollback as the
                        // bookings.
                        command.Transaction = sqlTransaction;
                        command.Connection = conn.Connection;

                        var sql = "";
                        if (isBillingActivated)
                        {
                            // Each statement template is formatted with module. When status is not
                            // empty, it is placed between two pooled strings; an empty status uses
                            // a different pooled string instead.
                            sql += string.Format(
                                StringTable.StringPool.GetString(561875) + (status != "" ? StringTable.StringPool.GetString(562435) + status + StringTable.StringPool.GetString(562482) : StringTable.StringPool.GetString(5503)) + StringTable.StringPool.GetString(562493),
                                module);
                        }

                        // When both sides are active, both statements are concatenated and run in
                        // a single command.
                        if (isBillingSupplierActivated)
                        {
                            sql += string.Format(
                                StringTable.StringPool.GetString(562623) + (status != "" ? StringTable.StringPool.GetString(562435) + status + StringTable.StringPool.GetString(562482) : StringTable.StringPool.GetString(5503)) + StringTable.StringPool.GetString(563183),
                                module);
                        }

                        // A pooled string followed by module closes the command text. It is
                        // appended even when neither side added a statement.
                        sql = sql + StringTable.StringPool.GetString(563313) + module;

                        command.CommandText = sql;
                        // The date bounds are passed as command parameters, matching those used by
                        // the selection query.
                        SqlParameter paramDateFrom = command.Parameters.AddWithValue(StringTable.StringPool.GetString(563360), dateFrom);
                        SqlParameter paramDateTo = command.Parameters.AddWithValue(StringTable.StringPool.GetString(563375), dateTo);

                        // A failed execution writes to feedback, and that turns the commit below
                        // into a rollback.
                        if (!Api.SqlExec(command))
                            feedback.Append(StringTable.StringPool.GetString(17220));
                    }

                    // The transaction is detached from the caller's command before it is committed
                    // or rolled back and then disposed.
                    command.Transaction = null;

                    // Commits only when no step, nor the caller beforehand, has written to
                    // feedback. Otherwise every booking saved in this call is rolled back.
                    if (feedback.Length == 0)
                    {
                        sqlTransaction.Commit();
                    }
                    else
                    {
                        // After a rollback, any count reached in the loop no longer matches stored
                        // data, so the result is reset.
                        Api.SafeRollback(sqlTransaction);
                        //Zero valued means that operations were unsuccessful.
                        ret = 0;
                    }
                }
                finally
                {
                    // Disposal also ends a transaction that was neither committed nor rolled back,
                    // for example when an exception left the try.
                    sqlTransaction.Dispose();
                }
            }

            //Restore context
            Api.IsWeb = initialWebStatus;

            //Remove wait window
            WaitStatic.WaitClear();
            // The count is 0 when the query returned null, when nothing was posted, or after any
            // rollback. Otherwise it is the number of parents whose booking was saved and
            // committed.
            return ret;
        }
    }
}
