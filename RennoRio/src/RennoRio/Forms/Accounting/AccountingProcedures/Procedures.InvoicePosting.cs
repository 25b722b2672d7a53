/*
 * Posts billing documents into accounting bookings and returns how many were saved.
 * PostInvoicesToAccounting first checks the in-memory DataSet for rows that match a pooled filter.
 * It then builds one SQL batch whose text depends on global parameters, billing field lists,
 * options and dicExecute flags, and runs it for the date range. The first result table holds
 * document headers and the second holds their lines. For each header it opens a BookingEngine,
 * copies header values, turns each line into account lines with tax and optional analytic codes,
 * balances rounding differences, attaches a lock command and saves. Per-document errors are
 * appended to strMessage and skip that document, an exception stops the loop, and the shared
 * Api.IsWeb flag is switched around each booking and restored from its value on entry.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.SqlClient;

using MercatorApi;

#pragma warning disable IDE0028 // Simplifier l'initialisation des collections

namespace RennoRio.Forms.Accounting.AccountingProcedures
{

    public static partial class Procedures
    {

        /// <summary>
        /// Returns the number of documents whose booking was saved, and 0 when the pre-check finds
        /// nothing or the query fails. strMessage is only appended to, with one formatted entry per
        /// reported problem. cSig goes to every InsertAccount call and cSuffix only affects the
        /// tax-rate choice. cSrcTable and cSociety are formatted into the SQL text rather than sent
        /// as parameters, while cJournal is formatted in and also passed to BookingEngine.Open.
        /// Every dicExecute key read below must be present, or the indexer throws.
        /// </summary>
        private static int PostInvoicesToAccounting(
              DataSet dsSrc
            , string cSrcTable
            , IDictionary<string, string> dicExecute
            , DateTime cDateBeg
            , DateTime cDateEnd
            , StringBuilder strMessage
            , RennoRio.Sig.SigBase cSig // For bookings
            , string cJournal
            , string cSociety
            , string cSuffix
            , MercatorApi.MercatorSqlConnection cSqlCon
            , bool pIsWeb
            )
        {
            // The caller's Api.IsWeb value is kept so it can be put back after each booking, in
            // the catch block and before returning. The only return statement is preceded by that
            // restore.
            bool oldIsWeb = Api.IsWeb;
            if (!pIsWeb)
            {
                // Only a caller outside web mode forces the flag off for the query phase; with
                // pIsWeb true the current global value is left as it is, not set to true.
                Api.IsWeb = false;
            }
            // Incremented only after a booking was saved and disposed without being skipped, so it
            // counts saved documents.
            int nbOk = 0;
            // The pooled filter over the first table of dsSrc decides whether anything is to be
            // posted. With no matching row, nothing is queried, no wait window appears and 0 is
            // returned. dsSrc is used only for this test.
            if (dsSrc.Tables[0].Select(StringTable.StringPool.GetString(549985)).Length > 0)
            {
                // Iif_langue picks one of three texts by Globals.Langue; the message joins two
                // such choices with a pooled separator.
                RennoRio.Wait.WaitStatic.WaitWindow(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(550030), StringTable.StringPool.GetString(539738), StringTable.StringPool.GetString(539755))
                    + StringTable.StringPool.GetString(9625)
                    + _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(360131), StringTable.StringPool.GetString(360170), StringTable.StringPool.GetString(360211))
                );
                // The SQL batch is assembled as text from fragments. Later Replace calls search
                // this text, so the fragments they look for must stay exactly as appended here.
                StringBuilder strSelect = new StringBuilder();
                // When the global parameter exists and equals the pooled value, one fixed column
                // fragment is used; otherwise the column list grows with the footer fields that
                // exist. ContainsKey is tested first, so a missing parameter falls to the else
                // branch instead of throwing.
                if (Globals.ParamsMap.ContainsKey(StringTable.StringPool.GetString(550047))
                    && Globals.ParamsMap[StringTable.StringPool.GetString(550047)] == StringTable.StringPool.GetString(1878))
                {
                    strSelect.Append(StringTable.StringPool.GetString(550066));
                }
                else
                {
                    // Each optional fragment below is appended only when its field is listed in
                    // FieldListPieds, so these columns are requested only for fields the billing
                    // engine knows.
                    strSelect.Append(StringTable.StringPool.GetString(550099));
                    if (Globals.EngineBillingAInstance.FieldListPieds.ContainsKey(StringTable.StringPool.GetString(265329)))
                    {
                        // This fragment needs both fields, checked one after the other.
                        if (Globals.EngineBillingAInstance.FieldListPieds.ContainsKey(StringTable.StringPool.GetString(265371)))
                        {
                            strSelect.Append(StringTable.StringPool.GetString(542334));
                        }
                    }
                    if (Globals.EngineBillingAInstance.FieldListPieds.ContainsKey(StringTable.StringPool.GetString(142897)))
                    {
                        strSelect.Append(StringTable.StringPool.GetString(542379));
                    }
                    if (Globals.EngineBillingAInstance.FieldListPieds.ContainsKey(StringTable.StringPool.GetString(85288)))
                    {
                        strSelect.Append(StringTable.StringPool.GetString(542396));
                    }
                    if (Globals.EngineBillingAInstance.FieldListPieds.ContainsKey(StringTable.StringPool.GetString(33641)))
                    {
                        strSelect.Append(StringTable.StringPool.GetString(542445));
                    }
                    if (Globals.EngineBillingAInstance.FieldListPieds.ContainsKey(StringTable.StringPool.GetString(239974)))
                    {
                        strSelect.Append(StringTable.StringPool.GetString(542468));
                    }
                }
                // From here on the fragments are common to both branches.
                strSelect.Append(StringTable.StringPool.GetString(542489));
                strSelect.AppendLine(StringTable.StringPool.GetString(550636));
                // cSrcTable is inserted into the {0} placeholder as text, not as a parameter, and
                // is used the same way in several later fragments.
                strSelect.AppendFormat(StringTable.StringPool.GetString(550653)
                    , cSrcTable
                );
                strSelect.AppendLine(StringTable.StringPool.GetString(550707));
                strSelect.AppendFormat(StringTable.StringPool.GetString(550724)
                    , cSrcTable
                );
                strSelect.AppendLine(StringTable.StringPool.GetString(550876));
                // A non-empty journal is followed by a pooled suffix before being inserted; an
                // empty journal inserts nothing.
                strSelect.AppendFormat(StringTable.StringPool.GetString(542967)
                    , cJournal != "" ? cJournal + StringTable.StringPool.GetString(26478) : ""
                );
                strSelect.AppendLine(StringTable.StringPool.GetString(550833));
                strSelect.Append(StringTable.StringPool.GetString(543151));
                // dicExecute flags choose between alternative fragments at several points of the
                // batch.
                if (dicExecute[StringTable.StringPool.GetString(151208)] == StringTable.StringPool.GetString(1878))
                {
                    strSelect.Append(StringTable.StringPool.GetString(551038));
                }
                else
                {
                    strSelect.Append(StringTable.StringPool.GetString(551125));
                }
                strSelect.AppendLine(StringTable.StringPool.GetString(551152));
                strSelect.AppendLine(StringTable.StringPool.GetString(551157));
                strSelect.AppendFormat(StringTable.StringPool.GetString(551166)
                    , cSrcTable
                );
                strSelect.AppendLine(StringTable.StringPool.GetString(551318));
                strSelect.AppendLine(StringTable.StringPool.GetString(551325));
                strSelect.AppendFormat(StringTable.StringPool.GetString(551332)
                    , cSrcTable
                );
                strSelect.AppendLine(StringTable.StringPool.GetString(551425));
                strSelect.AppendLine(StringTable.StringPool.GetString(551432));
                // The same dicExecute flag later chooses a closing fragment and, per document,
                // whether ledger lines are consolidated, so the query and the posting run in the
                // same mode.
                if (dicExecute[StringTable.StringPool.GetString(543736)] != StringTable.StringPool.GetString(1878))
                {
                    strSelect.Append(StringTable.StringPool.GetString(551439));
                }
                else
                {
                    strSelect.Append(StringTable.StringPool.GetString(551947));
                }
                strSelect.AppendLine(StringTable.StringPool.GetString(552423));
                strSelect.AppendFormat(StringTable.StringPool.GetString(552450)
                    , cSrcTable
                );
                strSelect.AppendLine(StringTable.StringPool.GetString(552690));
                // Five values are formatted in: cSociety, a global parameter read without a
                // ContainsKey check (so it must exist), the journal with a pooled suffix when not
                // empty, and two dicExecute values.
                strSelect.AppendFormat(StringTable.StringPool.GetString(552795)
                    , cSociety
                    , Globals.ParamsMap[StringTable.StringPool.GetString(249840)]
                    , cJournal == "" ? "" : cJournal + StringTable.StringPool.GetString(4744)
                    , dicExecute[StringTable.StringPool.GetString(553051)]
                    , dicExecute[StringTable.StringPool.GetString(553068)]
                );
                strSelect.AppendLine(StringTable.StringPool.GetString(545372));
                // The closing fragment is chosen by the same flag as the earlier alternative, so
                // both halves of the query match.
                if (dicExecute[StringTable.StringPool.GetString(543736)] == StringTable.StringPool.GetString(1878))
                {
                    strSelect.AppendLine(StringTable.StringPool.GetString(553085));
                }
                else
                {
                    strSelect.AppendLine(StringTable.StringPool.GetString(545609));
                }
                // lib_ligne prefixes the search text of a later Replace. It is switched together
                // with the Replace here, so both steps agree when the line field exists.
                string lib_ligne = StringTable.StringPool.GetString(553293);
                if (Globals.EngineBillingAInstance.FieldListLignes.ContainsKey(StringTable.StringPool.GetString(142654)))
                {
                    // StringBuilder.Replace rewrites every occurrence in the whole batch,
                    // including fragments appended earlier.
                    strSelect.Replace(StringTable.StringPool.GetString(553332), StringTable.StringPool.GetString(553379));
                    lib_ligne = StringTable.StringPool.GetString(553454);
                }
                // With the option on, the loop collects an entry for each analytic field 1 to 9
                // present in FieldListLignes. For example, with fields 2 and 5 present, ana_field
                // is the pooled prefix plus 2 followed by the pooled prefix plus 5.
                if (Globals.OptionsValue.Contains(StringTable.StringPool.GetString(46543)))
                {
                    string ana_field = "";
                    for (int k = 1; k <= 9; k++)
                    {
                        if (Globals.EngineBillingAInstance.FieldListLignes.ContainsKey(StringTable.StringPool.GetString(545900) + k.ToString()))
                        {
                            ana_field += StringTable.StringPool.GetString(553521) + k.ToString();
                        }
                    }
                    // The placeholder is replaced by the list, wrapped in two pooled pieces, only
                    // when at least one field was found; with none, the query keeps its default
                    // text.
                    if (ana_field != "")
                    {
                        strSelect.Replace(StringTable.StringPool.GetString(553554),
                            StringTable.StringPool.GetString(553589)
                            + ana_field 
                            + StringTable.StringPool.GetString(1283)
                            );
                    }
                }
                // Three chained Replace calls patch the query when this line field exists. The
                // middle one searches for lib_ligne plus a pooled fragment, so it depends on which
                // lib_ligne value was chosen above.
                if (Globals.EngineBillingAInstance.FieldListLignes.ContainsKey(StringTable.StringPool.GetString(553622)))
                {
                    strSelect.Replace(StringTable.StringPool.GetString(553637), StringTable.StringPool.GetString(553771)
                        ).Replace(lib_ligne + StringTable.StringPool.GetString(554059), lib_ligne + StringTable.StringPool.GetString(554144)
                        ).Replace(StringTable.StringPool.GetString(554358), StringTable.StringPool.GetString(554496)
                        );
                }
                // When this dicExecute value matches, one more statement is appended after two
                // blank lines, again formatted with cSrcTable.
                if (dicExecute[StringTable.StringPool.GetString(536271)] == StringTable.StringPool.GetString(10951))
                {
                    strSelect.AppendLine();
                    strSelect.AppendLine();
                    strSelect.AppendFormat(StringTable.StringPool.GetString(554762)
                        , cSrcTable
                        );
                }
                // Both dates go in as SQL parameters. The batch must return header rows in its
                // first table and their lines in its second, because both are read by index.
                DataSet ds = Api.Zselect(cSqlCon
                    , strSelect.ToString()
                    , new MercatorSqlParam(StringTable.StringPool.GetString(547720), cDateBeg)
                    , new MercatorSqlParam(StringTable.StringPool.GetString(547735), cDateEnd)
                );
                // A null result only adds a message; the null check below then skips all posting,
                // and the method returns 0.
                if (ds == null)
                {
                    strMessage.Append(StringTable.StringPool.GetString(17220));
                }

                // ------------------------Starting booking post---------------------------
                if (ds != null)
                {
                    // With no header rows, nothing is posted, no message is added and no progress
                    // bar is created.
                    if (ds.Tables[0].Rows.Count != 0)
                    {
                        // TrimEndDataSet runs once over the whole result, before any row value is
                        // compared or copied.
                        Api.TrimEndDataSet(ds);

                        // Naming the tables lets the rest of the loop look them up by name: table
                        // 0 holds the headers and table 1 the lines.
                        ds.Tables[0].TableName = StringTable.StringPool.GetString(277275);
                        ds.Tables[1].TableName = StringTable.StringPool.GetString(277286);
                        // The progress maximum is the header count. It advances once per header,
                        // including headers that are later skipped.
                        Progress.ProgressCreate(ds.Tables[StringTable.StringPool.GetString(277275)].Rows.Count);
                        foreach (DataRow drw in ds.Tables[StringTable.StringPool.GetString(277275)].Rows)
                        {
                            // The flag is reset at the start of each iteration because a skipped
                            // document leaves the loop body with the flag still on from the
                            // booking step.
                            Api.IsWeb = oldIsWeb;
                            RennoRio.Wait.WaitStatic.WaitWindow(
                                _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(547750), StringTable.StringPool.GetString(547767), StringTable.StringPool.GetString(547782))
                                + string.Format(StringTable.StringPool.GetString(533078), drw[StringTable.StringPool.GetString(23601)], drw[StringTable.StringPool.GetString(26560)])
                            );
                            Progress.ProgressIncrement(1);
                            // Number of decimals used by every money rounding for this document.
                            // The non-zero tests on line amounts and line rates use 5 decimals
                            // instead.
                            int AmountsRounding = Convert.ToInt32(drw[StringTable.StringPool.GetString(26571)]);

                            // When the column is present, a document whose stored signature differs
                            // from the one computed now as a purchase is reported and
                            // skipped without opening a booking.
                            if (drw.Table.Columns.Contains(StringTable.StringPool.GetString(122179)))
                            {
                                if (drw[StringTable.StringPool.GetString(122179)].ToString() != Globals.MainInstance.GetPiedsSignature(drw, RennoRio.Engine.Gescom.Billing.TypeVAEnum.Purchase))
                                {
                                    // The message names the document by two header values and adds
                                    // a language-dependent reason.
                                    strMessage.AppendFormat(StringTable.StringPool.GetString(547813),
                                        drw[StringTable.StringPool.GetString(23601)],
                                        drw[StringTable.StringPool.GetString(26560)],
                                        _Divers.Iif_langue(Globals.Langue,
                                            StringTable.StringPool.GetString(547880),
                                            StringTable.StringPool.GetString(547971),
                                            StringTable.StringPool.GetString(548068))
                                    );
                                    continue;
                                }
                            }
                            try
                            {
                                // The flag is forced on while the booking engine works on this
                                // document. It is put back after a successful save, at the next
                                // iteration, or in the catch block.
                                Api.IsWeb = true;
                                // The booking is opened in the PostIntoAccounting context with a
                                // value from the header row and the journal. It is disposed by the
                                // finally block below, whichever way this document ends.
                                RennoRio.Engine.Cpta.BookingEngine Booking =
                                    RennoRio.Engine.Cpta.BookingEngine.Open(2,
                                        drw[StringTable.StringPool.GetString(372091)].ToString(),
                                        false,
                                        cJournal,
                                        RennoRio.Engine.Cpta.BookingEngine.ContextEnum.PostIntoAccounting);
                                // Every continue inside this try still runs the finally block, so
                                // each skipped document disposes its booking before the next
                                // header is read.
                                try
                                {
                                    // A non-empty errorMessage right after Open causes the
                                    // document to be reported with that text and skipped.
                                    if (!string.IsNullOrEmpty(Booking.errorMessage))
                                    {
                                        strMessage.AppendFormat(StringTable.StringPool.GetString(548165),
                                            drw[StringTable.StringPool.GetString(23601)],
                                            drw[StringTable.StringPool.GetString(26560)],
                                            Booking.errorMessage);
                                        continue;
                                    }

                                    // The flag is only ever set on here, and only when both the
                                    // option and the line field are present.
                                    if (Globals.OptionsValue.Contains(StringTable.StringPool.GetString(46543)))
                                    {
                                        if (Globals.EngineBillingAInstance.FieldListLignes.ContainsKey(StringTable.StringPool.GetString(548240)))
                                        {
                                            Booking.IsAnaSimplFlag = true;
                                        }
                                    }
                                    Booking.converInv = false;

                                    string[] fields;
                                    // The header boolean picks the columns merged into PIEDS_C:
                                    // ten names when false, and thirteen when true, with three
                                    // extra names inserted after the fifth.
                                    if (!Convert.ToBoolean(drw[StringTable.StringPool.GetString(151914)]))
                                    {
                                        fields = new string[]{StringTable.StringPool.GetString(94174)
                                            , StringTable.StringPool.GetString(69816)
                                            , StringTable.StringPool.GetString(94161)
                                            , StringTable.StringPool.GetString(548255)
                                            , StringTable.StringPool.GetString(94189)
                                            , StringTable.StringPool.GetString(548270)
                                            , StringTable.StringPool.GetString(548285)
                                            , StringTable.StringPool.GetString(548296)
                                            , StringTable.StringPool.GetString(308224)
                                            , StringTable.StringPool.GetString(308258)
                                        };
                                    }
                                    else
                                    {
                                        fields = new string[]{StringTable.StringPool.GetString(94174)
                                            , StringTable.StringPool.GetString(69816)
                                            , StringTable.StringPool.GetString(94161)
                                            , StringTable.StringPool.GetString(548255)
                                            , StringTable.StringPool.GetString(94189)
                                            , StringTable.StringPool.GetString(307286)
                                            , StringTable.StringPool.GetString(307267)
                                            , StringTable.StringPool.GetString(307248)
                                            , StringTable.StringPool.GetString(548270)
                                            , StringTable.StringPool.GetString(548285)
                                            , StringTable.StringPool.GetString(548296)
                                            , StringTable.StringPool.GetString(308224)
                                            , StringTable.StringPool.GetString(308258)
                                        };
                                    }

                                    // Only the listed columns are copied from the header row into
                                    // PIEDS_C; the date, reference text, amounts and the remaining
                                    // header fields are written separately below.
                                    Api.DataRowMerge(Booking.PIEDS_C, drw, true, fields);
                                    // PeriodFromDate receives the document date and, when the
                                    // header result has the column, its value as text, otherwise
                                    // null. When it returns false, the booking column is set to a
                                    // pooled fallback value.
                                    if (!Booking.PeriodFromDate((Convert.ToDateTime(drw[StringTable.StringPool.GetString(33195)]))
                                    , (ds.Tables[StringTable.StringPool.GetString(277275)].Columns.Contains(StringTable.StringPool.GetString(70151)) ? drw[StringTable.StringPool.GetString(70151)].ToString() : null)))
                                    {
                                        Booking.PIEDS_C[StringTable.StringPool.GetString(70151)] = StringTable.StringPool.GetString(180791);
                                    }
                                    // Written after PeriodFromDate, so this assignment is the one
                                    // that remains in PIEDS_C.
                                    Booking.PIEDS_C[StringTable.StringPool.GetString(33195)] = drw[StringTable.StringPool.GetString(33195)];
                                    // The text is a pooled prefix, the first header value padded
                                    // right to 5 characters, the number padded left to 10, and a
                                    // pooled suffix. For AB and 42, the middle is AB plus three
                                    // spaces, then eight spaces and 42, which is 15 characters;
                                    // longer values are not cut.
                                    Booking.PIEDS_C[StringTable.StringPool.GetString(121882)] = StringTable.StringPool.GetString(81429) + drw[StringTable.StringPool.GetString(23601)].ToString().PadRight(5) + drw[StringTable.StringPool.GetString(26560)].ToString().PadLeft(10) + StringTable.StringPool.GetString(10948);

                                    // The same 15-character key, without prefix or suffix, is
                                    // handed to the booking, so it matches the middle of the
                                    // reference text above.
                                    Booking.idGescomWhenOpen = drw[StringTable.StringPool.GetString(23601)].ToString().PadRight(5) + drw[StringTable.StringPool.GetString(26560)].ToString().PadLeft(10);

                                    // The document number becomes the forced booking number.
                                    // Convert.ToInt64 throws on a non-numeric value, which ends
                                    // the whole loop through the catch block.
                                    Booking.ForcedNumber = Convert.ToInt64(drw[StringTable.StringPool.GetString(26560)]);

                                    // The column is copied only when the result has it and its
                                    // value differs from both pooled values, with one pooled
                                    // substring replaced by another. Otherwise PIEDS_C keeps
                                    // whatever it held.
                                    if (ds.Tables[StringTable.StringPool.GetString(277275)].Columns.Contains(StringTable.StringPool.GetString(135729)))
                                    {
                                        if (drw[StringTable.StringPool.GetString(135729)].ToString() != StringTable.StringPool.GetString(548309))
                                        {
                                            if (drw[StringTable.StringPool.GetString(135729)].ToString() != StringTable.StringPool.GetString(85295))
                                            {
                                                Booking.PIEDS_C[StringTable.StringPool.GetString(135729)] = drw[StringTable.StringPool.GetString(135729)].ToString().Replace(StringTable.StringPool.GetString(548350), StringTable.StringPool.GetString(250438));
                                            }
                                        }
                                    }

                                    // ValidateEntry runs after the header fields above are set and
                                    // receives a header value as text. A failure skips the
                                    // document with the booking's error text.
                                    if (!Booking.ValidateEntry(drw[StringTable.StringPool.GetString(83541)].ToString(), false, true))
                                    {
                                        strMessage.AppendFormat(StringTable.StringPool.GetString(548357),
                                                drw[StringTable.StringPool.GetString(23601)],
                                                drw[StringTable.StringPool.GetString(26560)],
                                                Booking.errorMessage
                                            );
                                        continue;
                                    }
                                    Booking.PIEDS_C[StringTable.StringPool.GetString(30407)] = drw[StringTable.StringPool.GetString(30407)];
                                    // The header amount is negated when the other header column
                                    // equals 2, then rounded to the document precision. For
                                    // example, 125.456 with that column at 2 and 2 decimals gives
                                    // -125.46.
                                    Booking.PIEDS_C[StringTable.StringPool.GetString(62139)] = Math.Round(Convert.ToDouble(
                                            drw[StringTable.StringPool.GetString(26526)]) * (Convert.ToInt32(drw[StringTable.StringPool.GetString(27682)]) == 2 ? -1 : 1), AmountsRounding);

                                    // A value of 6 in this header column is stored as 1 in the
                                    // booking, and any other value is copied as is. The later tax
                                    // adjustment tests the header's own value, not the mapped one.
                                    if (Convert.ToInt32(drw[StringTable.StringPool.GetString(26779)]) == 6)
                                    {
                                        Booking.PIEDS_C[StringTable.StringPool.GetString(26779)] = 1;
                                    }
                                    else
                                    {
                                        Booking.PIEDS_C[StringTable.StringPool.GetString(26779)] = drw[StringTable.StringPool.GetString(26779)];
                                    }


                                    // Per-document accumulators: err_row marks a line failure,
                                    // nLine is the last appended booking row (shown 1-based in
                                    // messages), tAmount sums signed booked amounts for balancing,
                                    // tAmountTax sums line tax and tAmountTaxGenerated sums
                                    // generated tax.
                                    bool err_row = false;
                                    int nLine = -1;
                                    double tAmount = 0;
                                    double tAmountTax = 0;
                                    double tAmountTaxGenerated = 0;
                                    // The header row and its lines are handed to the booking
                                    // before any line is built. Lines come from the second table
                                    // through a filter formatted from two values passed through
                                    // Api.UnquoteSql and the document number.
                                    Booking.billingPiedWhenPosting = drw;
                                    Booking.billingLignesWhenPosting = ds.Tables[StringTable.StringPool.GetString(277286)].Select(
                                        string.Format(StringTable.StringPool.GetString(233713)
                                            , Api.UnquoteSql(drw[StringTable.StringPool.GetString(4610)].ToString())
                                            , Api.UnquoteSql(drw[StringTable.StringPool.GetString(23601)].ToString())
                                            , drw[StringTable.StringPool.GetString(26560)])
                                            );
                                    
                                    // Each result line with a non-zero amount at 5 decimals adds
                                    // one booking row, plus a second row for generated tax when
                                    // both that tax and the line rate are non-zero; zero-amount
                                    // lines add nothing.
                                    foreach (DataRow drw2 in Booking.billingLignesWhenPosting)
                                    {
                                        if (Math.Round(Convert.ToDouble(drw2[StringTable.StringPool.GetString(60286)]), 5) != 0)
                                        {
                                            // AppendLine returns the new row index in LIGNES_C,
                                            // which is used for every field set below.
                                            nLine = Booking.AppendLine();
                                            // On an account failure, the row stays appended, the
                                            // failure is reported with its 1-based row number, and
                                            // the loop moves to the next line; err_row then skips
                                            // the whole document after the loop.
                                            if (!Booking.InsertAccount(cSig, drw2[StringTable.StringPool.GetString(555328)].ToString(), Booking.LIGNES_C.Rows[nLine]))
                                            {
                                                strMessage.AppendFormat(StringTable.StringPool.GetString(548485), drw[StringTable.StringPool.GetString(23601)], drw[StringTable.StringPool.GetString(26560)],
                                                    Booking.errorMessage, nLine + 1);
                                                err_row = true;
                                                continue;
                                            }
                                            double rate_ht;
                                            // The rate used to split out generated tax is zero
                                            // when cSuffix matches the pooled value and the header
                                            // boolean is false, or when the line's own boolean is
                                            // true; otherwise it is the header rate.
                                            if (cSuffix == StringTable.StringPool.GetString(10951) && !Convert.ToBoolean(drw[StringTable.StringPool.GetString(151914)]))
                                            {
                                                rate_ht = 0;
                                            }
                                            else if (Convert.ToBoolean(drw2[StringTable.StringPool.GetString(122083)]))
                                            {
                                                rate_ht = 0;
                                            }
                                            else
                                            {
                                                rate_ht = Convert.ToDouble(drw[StringTable.StringPool.GetString(122015)]);// Taux de TVA à appliquer
                                            }
                                        

                                            double ht;
                                            // A line whose own rate rounds to zero keeps its full
                                            // amount; otherwise the generated share is removed.
                                            // For amount 100 and rate 21 with a non-zero line
                                            // rate, ht is 79 and ttc_gen is 21. With a zero line
                                            // rate, ht stays 100, while ttc_gen is still 21.
                                            if (Math.Round(Convert.ToDouble(drw2[StringTable.StringPool.GetString(548588)]), 5) == 0)
                                            {
                                                ht = Math.Round(Convert.ToDouble(drw2[StringTable.StringPool.GetString(60286)]), AmountsRounding);//valeur HT
                                            }
                                            else
                                            {
                                                ht = Math.Round(Convert.ToDouble(drw2[StringTable.StringPool.GetString(60286)])*(1 - rate_ht / 100), AmountsRounding);//valeur HT
                                            }
                                            double ttc_gen = Math.Round(Convert.ToDouble(drw2[StringTable.StringPool.GetString(60286)]) * (rate_ht / 100), AmountsRounding);//valeur TVA générée
                                            // Added to the generated total for every line, whether
                                            // or not a generated-tax row is appended for it below.
                                            tAmountTaxGenerated += ttc_gen;

                                            // tAmount starts with the signed net amount; generated
                                            // tax joins it only when its row is actually booked.
                                            tAmount += Convert.ToDouble(ht);

                                            // Booking rows store an absolute amount and carry the
                                            // sign in a separate column: a negative rounded value
                                            // gets the first pooled marker, and zero or positive
                                            // gets the second.
                                            Booking.LIGNES_C.Rows[nLine][StringTable.StringPool.GetString(60286)] = Math.Abs(ht);
                                            Booking.LIGNES_C.Rows[nLine][StringTable.StringPool.GetString(30338)] = (Math.Round(ht, AmountsRounding) < 0 ?
                                                StringTable.StringPool.GetString(29574) : StringTable.StringPool.GetString(30349));
                                            Booking.LIGNES_C.Rows[nLine][StringTable.StringPool.GetString(61836)] = drw2[StringTable.StringPool.GetString(548615)].ToString();
                                            //Calcul TVA aux lignes
                                            double line_tammount_tax = Math.Round((ht * Convert.ToDouble(drw2[StringTable.StringPool.GetString(548588)])) / 100, AmountsRounding);
                                            // Line tax is the net amount times the line rate over
                                            // 100, rounded. For ht 79 and rate 21 it is 16.59; its
                                            // absolute value goes to the tax column, and the sign
                                            // marker set above applies.
                                            tAmountTax += line_tammount_tax;
                                            Booking.LIGNES_C.Rows[nLine][StringTable.StringPool.GetString(60733)] = Math.Abs(line_tammount_tax);
                                            // Copied only when the lines result has this column.
                                            if (ds.Tables[StringTable.StringPool.GetString(277286)].Columns.Contains(StringTable.StringPool.GetString(4546)))
                                            {
                                                Booking.LIGNES_C.Rows[nLine][StringTable.StringPool.GetString(30386)] = drw2[StringTable.StringPool.GetString(4546)];
                                            }

                                            // Analytic codes are handled per axis 1 to 9 in two
                                            // passes. The first pass reports a code given for an
                                            // axis that the booking row does not accept; the
                                            // second inserts codes for accepted axes.
                                            if (Globals.OptionsValue.Contains(StringTable.StringPool.GetString(46543)))
                                            {
                                                for (int e = 1; e <= 9; e++)
                                                {
                                                    if (ds.Tables[StringTable.StringPool.GetString(277286)].Columns.Contains(StringTable.StringPool.GetString(139272) + e.ToString()))
                                                    {
                                                        // A code other than the pooled value requires the
                                                        // booking row's flag column for the same axis to
                                                        // exist and be true.
                                                        if (drw2[StringTable.StringPool.GetString(139272) + e.ToString()].ToString() != StringTable.StringPool.GetString(65750))
                                                        {
                                                            if (!Booking.LIGNES_C.Columns.Contains(StringTable.StringPool.GetString(72431) + e.ToString())
                                                                || !Convert.ToBoolean(Booking.LIGNES_C.Rows[nLine][StringTable.StringPool.GetString(72431) + e.ToString()]))
                                                            {
                                                                strMessage.AppendFormat(StringTable.StringPool.GetString(548638), drw[StringTable.StringPool.GetString(23601)], drw[StringTable.StringPool.GetString(26560)]
                                                                    , _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(548749), StringTable.StringPool.GetString(548818), StringTable.StringPool.GetString(548875))
                                                                    , nLine + 1);
                                                                err_row = true;
                                                                // This continue moves on to the next axis, not the
                                                                // next line. The document is still skipped after the
                                                                // loop because err_row is set.
                                                                continue;
                                                            }
                                                        }
                                                    }
                                                    if (ds.Tables[StringTable.StringPool.GetString(277286)].Columns.Contains(StringTable.StringPool.GetString(139272) + e.ToString()))
                                                    {
                                                        if (Booking.LIGNES_C.Columns.Contains(StringTable.StringPool.GetString(72431) + e.ToString()))
                                                        {
                                                            if (Convert.ToBoolean(Booking.LIGNES_C.Rows[nLine][StringTable.StringPool.GetString(72431) + e.ToString()]))
                                                            {
                                                                if (drw2[StringTable.StringPool.GetString(139272) + e.ToString()].ToString() != StringTable.StringPool.GetString(65750))
                                                                {
                                                                    // InsertAnaSimpl gets the code, the booking row and
                                                                    // the axis number. A failure is reported with the
                                                                    // 1-based row number, and the remaining axes are
                                                                    // still tried.
                                                                    if (!Booking.InsertAnaSimpl(drw2[StringTable.StringPool.GetString(139272) + e.ToString()].ToString(),
                                                                            Booking.LIGNES_C.Rows[nLine], e))
                                                                    {
                                                                        strMessage.AppendFormat(StringTable.StringPool.GetString(548932), drw[StringTable.StringPool.GetString(23601)], drw[StringTable.StringPool.GetString(26560)],
                                                                            Booking.errorMessage, nLine + 1);
                                                                        err_row = true;
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            //Génération de lignes de TVA générée
                                            if (Math.Round(ttc_gen, AmountsRounding) != 0)
                                            {
                                                // The generated-tax row is added only when the
                                                // line's own rate is non-zero, and it uses the same
                                                // line account.
                                                if (Math.Round(Convert.ToDouble(drw2[StringTable.StringPool.GetString(548588)]), 5) != 0)
                                                {
                                                    nLine = Booking.AppendLine();
                                                    if (!Booking.InsertAccount(cSig, drw2[StringTable.StringPool.GetString(555328)].ToString(), Booking.LIGNES_C.Rows[nLine]))
                                                    {
                                                        strMessage.AppendFormat(StringTable.StringPool.GetString(548485), drw[StringTable.StringPool.GetString(23601)], drw[StringTable.StringPool.GetString(26560)],
                                                            Booking.errorMessage, nLine + 1);
                                                        err_row = true;
                                                    }
                                                    else
                                                    {
                                                        // Added to tAmount only after the account was set,
                                                        // so balancing sees generated tax only for rows that
                                                        // were booked.
                                                        tAmount += ttc_gen;
                                                        Booking.LIGNES_C.Rows[nLine][StringTable.StringPool.GetString(60286)] = Math.Abs(ttc_gen);
                                                        Booking.LIGNES_C.Rows[nLine][StringTable.StringPool.GetString(30338)] = (Math.Round(ttc_gen, AmountsRounding) < 0 ?
                                                            StringTable.StringPool.GetString(29574) : StringTable.StringPool.GetString(30349));
                                                        if (ds.Tables[StringTable.StringPool.GetString(277286)].Columns.Contains(StringTable.StringPool.GetString(4546)))
                                                        {
                                                            Booking.LIGNES_C.Rows[nLine][StringTable.StringPool.GetString(30386)] = drw2[StringTable.StringPool.GetString(4546)];
                                                        }

                                                        // The same second-pass analytic insertion as for the
                                                        // net row, now on the generated-tax row; the
                                                        // first-pass check is not repeated.
                                                        if (Globals.OptionsValue.Contains(StringTable.StringPool.GetString(46543)))
                                                        {
                                                            for (int e = 1; e <= 9; e++)
                                                            {
                                                                if (ds.Tables[StringTable.StringPool.GetString(277286)].Columns.Contains(StringTable.StringPool.GetString(139272) + e.ToString()))
                                                                {
                                                                    if (Booking.LIGNES_C.Columns.Contains(StringTable.StringPool.GetString(72431) + e.ToString()))
                                                                    {
                                                                        if (Convert.ToBoolean(Booking.LIGNES_C.Rows[nLine][StringTable.StringPool.GetString(72431) + e.ToString()]))
                                                                        {
                                                                            if (drw2[StringTable.StringPool.GetString(139272) + e.ToString()].ToString() != StringTable.StringPool.GetString(65750))
                                                                            {
                                                                                if (!Booking.InsertAnaSimpl(drw2[StringTable.StringPool.GetString(139272) + e.ToString()].ToString(),
                                                                                        Booking.LIGNES_C.Rows[nLine], e))
                                                                                {
                                                                                    strMessage.AppendFormat(StringTable.StringPool.GetString(548932), drw[StringTable.StringPool.GetString(23601)], drw[StringTable.StringPool.GetString(26560)],
                                                                                        Booking.errorMessage, nLine + 1);
                                                                                    err_row = true;
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    // Any line failure skips the document only after all lines
                                    // were tried, so every failing line has been reported; the
                                    // finally block disposes the partly built booking.
                                    if (err_row)
                                    {
                                        continue;
                                    }

                                    // When the header boolean is true, the generated total is
                                    // offset by one row on the account found under a pooled
                                    // external label; with the boolean false, no offset row is
                                    // added.
                                    if (Math.Round(tAmountTaxGenerated, AmountsRounding) != 0)
                                    {
                                        if (Convert.ToBoolean(drw[StringTable.StringPool.GetString(151914)]))
                                        {
                                            nLine = Booking.AppendLine();
                                            if (!Booking.InsertAccount(cSig, Booking.Accounting.externalLabels[StringTable.StringPool.GetString(274817)]
                                                , Booking.LIGNES_C.Rows[nLine]))
                                            {
                                                strMessage.AppendFormat(StringTable.StringPool.GetString(548485), drw[StringTable.StringPool.GetString(23601)], drw[StringTable.StringPool.GetString(26560)],
                                                    Booking.errorMessage, nLine + 1);
                                                continue;
                                            }

                                            // The offset row sits on the opposite side, so
                                            // subtracting its total keeps tAmount equal to the
                                            // signed sum of the booked rows.
                                            tAmount -= tAmountTaxGenerated;

                                            Booking.LIGNES_C.Rows[nLine][StringTable.StringPool.GetString(60286)] = Math.Abs(tAmountTaxGenerated);
                                            // The sign markers are swapped compared to the other
                                            // rows, so a positive total is booked opposite the
                                            // rows that produced it.
                                            Booking.LIGNES_C.Rows[nLine][StringTable.StringPool.GetString(30338)] = (Math.Round(tAmountTaxGenerated
                                                , AmountsRounding) < 0 ? StringTable.StringPool.GetString(30349) : StringTable.StringPool.GetString(29574));
                                        }
                                    }
                                    // An optional header amount is booked on the account given by
                                    // dicExecute when the column exists and the rounded amount is
                                    // non-zero. Failing to set that account skips the document.
                                    if (ds.Tables[StringTable.StringPool.GetString(277275)].Columns.Contains(StringTable.StringPool.GetString(265392)))
                                    {
                                        if (Math.Round(Convert.ToDouble(drw[StringTable.StringPool.GetString(265392)]), AmountsRounding) != 0)
                                        {
                                            nLine = Booking.AppendLine();
                                            if (!Booking.InsertAccount(cSig, dicExecute[StringTable.StringPool.GetString(555347)], Booking.LIGNES_C.Rows[nLine]))
                                            {
                                                strMessage.AppendFormat(StringTable.StringPool.GetString(548485), drw[StringTable.StringPool.GetString(23601)], drw[StringTable.StringPool.GetString(26560)],
                                                    Booking.errorMessage, nLine + 1);
                                                continue;
                                            }
                                            Booking.LIGNES_C.Rows[nLine][StringTable.StringPool.GetString(60286)] = Math.Abs(Convert.ToDouble(drw[StringTable.StringPool.GetString(265392)]));
                                            Booking.LIGNES_C.Rows[nLine][StringTable.StringPool.GetString(30338)] = (Math.Round(Convert.ToDouble(
                                                drw[StringTable.StringPool.GetString(265392)]), AmountsRounding) < 0 ? StringTable.StringPool.GetString(29574) : StringTable.StringPool.GetString(30349));
                                        }
                                    }

                                    // ---------------------------------------------------
                                    //  Update amounts
                                    // ---------------------------------------------------
                                    bool Success = Booking.UpdateAmounts();
                                    // ----------------------------------------------

                                    //Adjusting the total, the sum of each account must be equal to TotalLine
                                    //Equilibrage
                                    bool line_adjust = false;
                                    // The difference between the summed booked amounts and the
                                    // header total. For rows summing 100.01 against a total of
                                    // 100.00, it is 0.01.
                                    double tadjust = tAmount - Convert.ToDouble(drw[StringTable.StringPool.GetString(62059)]);
                                    if (Math.Round(tadjust, AmountsRounding) != 0)
                                    {
                                        // A pooled aggregate over the booking rows is computed,
                                        // and DataTableSelectDouble finds rows whose amount equals
                                        // it at the document precision; the first match absorbs
                                        // the whole difference.
                                        double max_value = Api.ConvertToDouble(Booking.LIGNES_C.Compute(StringTable.StringPool.GetString(549056), ""));
                                        DataRow[] list = Api.DataTableSelectDouble(Booking.LIGNES_C, StringTable.StringPool.GetString(60286)
                                            , max_value, AmountsRounding);
                                        if (list.Length > 0)
                                        {
                                            // The row's amount is made signed from its marker, the
                                            // difference is subtracted, and the result is split
                                            // back into an absolute value and a marker. A row
                                            // holding 79 with the positive marker and a difference
                                            // of 0.01 becomes 78.99; a larger difference can flip
                                            // the marker.
                                            double new_value = (Convert.ToDouble(list[0][StringTable.StringPool.GetString(60286)])
                                                * (list[0][StringTable.StringPool.GetString(30338)].ToString() == StringTable.StringPool.GetString(29574) ? -1 : 1)) - tadjust;
                                            list[0][StringTable.StringPool.GetString(60286)] = Math.Abs(Convert.ToDouble(new_value));
                                            list[0][StringTable.StringPool.GetString(30338)] = (Math.Round(Convert.ToDouble(new_value), AmountsRounding) < 0 ?
                                                StringTable.StringPool.GetString(29574) : StringTable.StringPool.GetString(30349));
                                            line_adjust = true;
                                        }
                                    }

                                    // The tax difference is balanced only when the header column
                                    // equals 1, comparing summed line tax with the header tax
                                    // total.
                                    if (Convert.ToInt32(drw[StringTable.StringPool.GetString(26779)]) == 1)
                                    {
                                        double tadjust2 = tAmountTax - Convert.ToDouble(drw[StringTable.StringPool.GetString(113912)]);
                                        if (Math.Round(tadjust2, AmountsRounding) != 0)
                                        {
                                            // Same search as above, on the tax column. Only the
                                            // absolute tax value changes, and the row's sign
                                            // marker is left as it was.
                                            double max2 = Api.ConvertToDouble(Booking.LIGNES_C.Compute(StringTable.StringPool.GetString(549079), ""));
                                            DataRow[] list2 = Api.DataTableSelectDouble(Booking.LIGNES_C, StringTable.StringPool.GetString(60733), max2, AmountsRounding);
                                            if (list2.Length > 0)
                                            {
                                                double new2 = (Convert.ToDouble(list2[0][StringTable.StringPool.GetString(60733)]) *
                                                    (list2[0][StringTable.StringPool.GetString(30338)].ToString() == StringTable.StringPool.GetString(29574) ? -1 : 1)) - tadjust2;
                                                list2[0][StringTable.StringPool.GetString(60733)] = Math.Abs(Convert.ToDouble(new2));

                                                //Info : Pas besoin de tester le signe pour cet ajustement
                                                line_adjust = true;
                                            }
                                        }
                                    }

                                    // UpdateAmounts runs a second time only when either adjustment
                                    // changed a row, so totals reflect the adjusted values.
                                    if (line_adjust)
                                    {
                                        // ----------------------------------------------
                                        //  Update amounts
                                        // ----------------------------------------------
                                        bool success = Booking.UpdateAmounts();
                                        // ----------------------------------------------
                                    }

                                    // With the same dicExecute flag used while building the query
                                    // and the analytic option on, ConsolidateLedgerLines works on
                                    // the booking and header row; a false result skips the
                                    // document.
                                    if (dicExecute[StringTable.StringPool.GetString(543736)] == StringTable.StringPool.GetString(1878))
                                    {
                                        if (Globals.OptionsValue.Contains(StringTable.StringPool.GetString(46543)))
                                        {
                                            if (!ConsolidateLedgerLines(Booking, drw, strMessage))
                                            {
                                                continue;
                                            }
                                        }
                                    }

                                    // The lock command is attached to the booking before saving,
                                    // with its text from the pool and parameters filled from the
                                    // header row.
                                    Booking.LockCommand = new SqlCommand(StringTable.StringPool.GetString(555366));

                                    // The document type parameter is 5 when the dicExecute flag
                                    // matches the pooled value, and 9 otherwise.
                                    SqlParameter type_doc = Booking.LockCommand.Parameters.AddWithValue(StringTable.StringPool.GetString(549602),
                                            (dicExecute[StringTable.StringPool.GetString(151229)] == StringTable.StringPool.GetString(1878) ? 5 : 9));
                                    SqlParameter cCompte = Booking.LockCommand.Parameters.AddWithValue(StringTable.StringPool.GetString(30963),
                                            drw[StringTable.StringPool.GetString(4610)]);
                                    // AddWithValue infers a Unicode string type from a .NET
                                    // string, so the text parameters are set to fixed-length Char.
                                    cCompte.SqlDbType = SqlDbType.Char;

                                    SqlParameter reference = Booking.LockCommand.Parameters.AddWithValue(StringTable.StringPool.GetString(549615),
                                            drw[StringTable.StringPool.GetString(23601)]);
                                    reference.SqlDbType = SqlDbType.Char;

                                    SqlParameter lig = Booking.LockCommand.Parameters.AddWithValue(StringTable.StringPool.GetString(58963),
                                            drw[StringTable.StringPool.GetString(26560)]);

                                    // FirstPieceNumber is read when this parameter is added, which
                                    // is before ValidateAndSave runs.
                                    SqlParameter lid = Booking.LockCommand.Parameters.AddWithValue(StringTable.StringPool.GetString(511078),
                                            Booking.FirstPieceNumber);

                                    SqlParameter catdoc = Booking.LockCommand.Parameters.AddWithValue(StringTable.StringPool.GetString(549646),
                                            drw[StringTable.StringPool.GetString(372091)]);
                                    catdoc.SqlDbType = SqlDbType.Char;

                                    // A failed save reports the booking's error text and skips the
                                    // document without counting it.
                                    if (!Booking.ValidateAndSave(false, false, null, null, false))
                                    {
                                        strMessage.AppendFormat(StringTable.StringPool.GetString(549673), drw[StringTable.StringPool.GetString(23601)], drw[StringTable.StringPool.GetString(26560)]
                                        , Booking.errorMessage);
                                        continue;
                                    }
                                }
                                finally
                                {
                                    // Runs on every path out of the inner try, including each
                                    // continue, so no booking outlives its document.
                                    if (Booking != null)
                                    {
                                        Booking.Dispose();
                                    }
                                }
                                // Reached only after a successful save: the counter grows and the
                                // caller's flag is restored.
                                nbOk += 1;
                                Api.IsWeb = oldIsWeb;
                            }
                            catch (Exception e)
                            {
                                // An exception while opening, filling or saving a booking restores
                                // the flag, shows the error and stops the loop. Documents already
                                // saved stay counted, and later documents are not attempted.
                                Api.IsWeb = oldIsWeb;
                                Dialogs.ShowException(StringTable.StringPool.GetString(555866), e);
                                break;
                            }
                        }
                        // Runs after the loop ends, including after a break from the catch block.
                        Progress.ProgressDestroy();
                    }
                }
                // Restores the flag and clears the wait window whenever the pre-check passed, even
                // when the query failed or returned no rows.
                Api.IsWeb = oldIsWeb;
                RennoRio.Wait.WaitStatic.WaitClear();
            }
            // This final restore also covers the case where the pre-check found nothing and only
            // the assignment at the start had changed the flag.
            Api.IsWeb = oldIsWeb;
            return nbOk;
        }
    }
}
