/*
 * Posts sales documents to accounting over a date range and returns how many were saved. It
 * assembles a multi-statement SQL batch from pooled fragments, choosing and rewriting fragments by
 * the fields and options present, and runs it with DateFrom and DateTo. The batch returns a header
 * table and a lines table. For each header row it opens a BookingEngine in posting context, copies
 * header fields, and turns the matching lines into accounting lines. It then corrects rounding
 * differences against header totals, attaches a lock command and saves. A per-document failure is
 * written to errorsList and only that document is skipped; an exception shows a dialog and ends
 * the loop. Api.IsWeb is saved on entry, switched during the work and restored before returning.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using MercatorApi;
using RennoRio.Engine.Cpta;
using static RennoRio.Engine.Gescom.Billing;
using RennoRio.Sig;
using RennoRio.Wait;

namespace RennoRio.Forms.Accounting.AccountingProcedures
{
    public static partial class Procedures
    {

        /// <summary>
        /// Returns the number of header rows whose booking was saved. pieds is only used as a gate,
        /// key is formatted into several query fragments, and Lines supplies flags and an account
        /// code by pooled keys. JournalStr is passed to each engine and to the query, and
        /// errorsList collects one message per failed document or line.
        /// </summary>
        private static int PostBookingsToAccounting(DataSet pieds, string key, IDictionary<string, string> Lines, DateTime DateFrom, DateTime DateTo, StringBuilder errorsList, SigBase sig, string JournalStr, string RefString, string RefLigneString, MercatorSqlConnection cnn, bool DETAILPAR1ERELIGNE)
        {
            // Saved so that every exit path and each loop iteration can put Api.IsWeb back to the
            // caller's value after it has been forced on or off.
            bool UpdateHtml = Api.IsWeb;
            if (!DETAILPAR1ERELIGNE)
            {
                // Without DETAILPAR1ERELIGNE, Api.IsWeb stays false while the query is built and
                // run, until the first header row restores the saved value.
                Api.IsWeb = false;
            }
            // Stays 0 when the gate filter finds nothing, the query fails or returns no header
            // rows.
            int NbOfRows = 0;
            // The whole posting runs only if the first table of pieds has at least one row
            // matching the pooled filter; otherwise the method returns 0 without touching the
            // database.
            if (pieds.Tables[0].Select(StringPool.GetString(541683)).Length > 0)
            {
                // Iif_langue picks one of three texts by Globals.Langue, and the wait message
                // joins two such texts with a separator.
                WaitStatic.WaitWindow(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(539678), StringPool.GetString(539689), StringPool.GetString(539706)) + StringPool.GetString(9625) + _Divers.Iif_langue(Globals.Langue, StringPool.GetString(360131), StringPool.GetString(360170), StringPool.GetString(360211)));
                // Holds the SQL batch. Later Replace calls rewrite text that has already been
                // appended, so a fragment must be appended before the Replace that targets it.
                StringBuilder sb = new StringBuilder();
                // ContainsKey is checked before the indexer, so a missing parameter falls through
                // to the else branch instead of throwing.
                if (Globals.ParamsMap.ContainsKey(StringPool.GetString(541728)) && Globals.ParamsMap[StringPool.GetString(541728)] == StringPool.GetString(1878))
                {
                    sb.Append(StringPool.GetString(541747));
                }
                else
                {
                    // Each optional fragment below is appended only when FieldListPieds has the
                    // matching field, so the selected columns follow the installed schema.
                    sb.Append(StringPool.GetString(541780));
                    // The fragment is added only when both fields exist; either one alone adds
                    // nothing.
                    if (Globals.EngineBillingVInstance.FieldListPieds.ContainsKey(StringPool.GetString(265329)))
                    {
                        if (Globals.EngineBillingVInstance.FieldListPieds.ContainsKey(StringPool.GetString(265371)))
                        {
                            sb.Append(StringPool.GetString(542334));
                        }
                    }
                    if (Globals.EngineBillingVInstance.FieldListPieds.ContainsKey(StringPool.GetString(142897)))
                    {
                        sb.Append(StringPool.GetString(542379));
                    }
                    if (Globals.EngineBillingVInstance.FieldListPieds.ContainsKey(StringPool.GetString(85288)))
                    {
                        sb.Append(StringPool.GetString(542396));
                    }
                    if (Globals.EngineBillingVInstance.FieldListPieds.ContainsKey(StringPool.GetString(542405)))
                    {
                        sb.Append(StringPool.GetString(542424));
                    }
                    if (Globals.EngineBillingVInstance.FieldListPieds.ContainsKey(StringPool.GetString(33641)))
                    {
                        sb.Append(StringPool.GetString(542445));
                    }
                    if (Globals.EngineBillingVInstance.FieldListPieds.ContainsKey(StringPool.GetString(239974)))
                    {
                        sb.Append(StringPool.GetString(542468));
                    }
                }
                sb.Append(StringPool.GetString(542489));
                sb.AppendLine("");
                sb.AppendFormat(StringPool.GetString(542582), key);
                sb.AppendLine("");
                sb.AppendFormat(StringPool.GetString(542653), key);
                sb.AppendLine(StringPool.GetString(542805));
                // An empty JournalStr inserts an empty string; a non-empty one is followed by a
                // pooled suffix.
                sb.AppendFormat(StringPool.GetString(542967), JournalStr != "" ? JournalStr + StringPool.GetString(26478) : "");
                sb.AppendLine("");
                sb.Append(StringPool.GetString(543151));
                // The Lines flag chooses between two fragments. The same flag later decides the
                // first lock-command value, 5 or 9.
                if (Lines[StringPool.GetString(151208)] == StringPool.GetString(1878))
                {
                    sb.Append(StringPool.GetString(543335));
                }
                else
                {
                    sb.Append(StringPool.GetString(543422));
                }
                sb.AppendLine("");
                sb.AppendLine("");
                sb.AppendFormat(StringPool.GetString(543463), key);
                sb.AppendLine("");
                sb.AppendLine("");
                sb.AppendFormat(StringPool.GetString(543629), key);
                sb.AppendLine("");
                sb.AppendLine("");
                // This Lines flag is tested three times in the batch and once more per document,
                // where it enables line consolidation.
                if (Lines[StringPool.GetString(543736)] != StringPool.GetString(1878))
                {
                    sb.Append(StringPool.GetString(543753));
                }
                else
                {
                    sb.Append(StringPool.GetString(544261));
                }
                sb.AppendLine(StringPool.GetString(544737));
                sb.AppendFormat(StringPool.GetString(544764), key);
                sb.AppendLine(StringPool.GetString(545004));

                string extraField;
                // The alternate fragment needs three things: the field in FieldListPieds,
                // VersionNumber of 850 or more, and the pooled option in OptionsValue.
                if (Globals.EngineBillingVInstance.FieldListPieds.ContainsKey(StringPool.GetString(542405)) && Globals.VersionNumber >= 850 && Globals.OptionsValue.Contains(StringPool.GetString(32914)))
                {
                    extraField = StringPool.GetString(545349);
                }
                else
                {
                    extraField = StringPool.GetString(368463);
                }
                // Four values fill the format: RefString, a ParamsMap entry, JournalStr with a
                // pooled suffix or empty, and the chosen extraField.
                sb.AppendFormat(StringPool.GetString(545109), new object[] { RefString, Globals.ParamsMap[StringPool.GetString(249840)], JournalStr == "" ? "" : JournalStr + StringPool.GetString(4744), extraField });
                sb.AppendLine(StringPool.GetString(545372));
                if (Lines[StringPool.GetString(543736)] == StringPool.GetString(1878))
                {
                    sb.AppendLine(StringPool.GetString(545401));
                }
                else
                {
                    sb.AppendLine(StringPool.GetString(545609));
                }

                // DPLibreart is later used as a prefix in a Replace, so the text that Replace
                // targets depends on whether the line field exists.
                string DPLibreart = StringPool.GetString(545672);
                if (Globals.EngineBillingVInstance.FieldListLignes.ContainsKey(StringPool.GetString(142654)))
                {
                    sb.Replace(StringPool.GetString(545711), StringPool.GetString(545758));
                    DPLibreart = StringPool.GetString(545833);
                }
                // With the analytic option, anaFields collects one pooled prefix plus index for
                // each of the indexes 1 to 9 whose field exists in FieldListLignes. For example,
                // fields 2 and 5 give prefix+"2"+prefix+"5".
                if (Globals.OptionsValue.Contains(StringPool.GetString(46543)))
                {
                    string anaFields = "";
                    for (int i = 1; i <= 9; i++)
                    {
                        if (Globals.EngineBillingVInstance.FieldListLignes.ContainsKey(StringPool.GetString(545900) + i.ToString()))
                        {
                            anaFields = anaFields + StringPool.GetString(545913) + i.ToString();
                        }
                    }
                    // If no indexed field exists, the fragment is left unchanged rather than
                    // replaced with an empty list.
                    if (anaFields != "")
                    {
                        sb.Replace(StringPool.GetString(545946), StringPool.GetString(545981) + anaFields + StringPool.GetString(1283));
                    }
                }
                if (Globals.EngineBillingVInstance.FieldListLignes.ContainsKey(StringPool.GetString(546014)))
                {
                    // The three replacements run in order on the whole batch. The middle one uses
                    // DPLibreart, so it matches whichever variant was chosen above.
                    sb.Replace(StringPool.GetString(546029), StringPool.GetString(546163)).Replace(DPLibreart + StringPool.GetString(546451), DPLibreart + StringPool.GetString(546536)).Replace(StringPool.GetString(546750), StringPool.GetString(546888));
                }
                // A further statement, formatted with key, is appended only when this Lines value
                // equals the pooled string.
                if (Lines[StringPool.GetString(536271)] == StringPool.GetString(10951))
                {
                    sb.AppendLine();
                    sb.AppendLine();
                    sb.AppendFormat(StringPool.GetString(547154), key);
                }

                // DateFrom and DateTo are bound as parameters rather than formatted into the text.
                // A null result adds one general error and nothing is posted.
                DataSet dsQuery1 = Api.Zselect(cnn, sb.ToString(), new MercatorSqlParam(StringPool.GetString(547720), DateFrom), new MercatorSqlParam(StringPool.GetString(547735), DateTo));
                if (dsQuery1 == null)
                {
                    errorsList.Append(StringPool.GetString(17220));
                }
                else
                {
                    // Only the first table's row count is checked. The lines table is assumed to
                    // be present as the second table whenever headers come back.
                    if (dsQuery1.Tables[0].Rows.Count != 0)
                    {
                        // Api.TrimEndDataSet is applied to the whole result before any value is
                        // read or compared.
                        Api.TrimEndDataSet(dsQuery1);

                        // The tables are renamed so that every later lookup can go by name; the
                        // header table must come first and the lines table second.
                        dsQuery1.Tables[0].TableName = StringPool.GetString(277275);
                        dsQuery1.Tables[1].TableName = StringPool.GetString(277286);
                        // The progress bar is sized to the header row count and advances once per
                        // header, including headers that are skipped.
                        Progress.ProgressCreate(dsQuery1.Tables[StringPool.GetString(277275)].Rows.Count);
                        foreach (DataRow row in dsQuery1.Tables[StringPool.GetString(277275)].Rows)
                        {
                            // Reset at the top of each iteration because a continue inside the try
                            // leaves Api.IsWeb true from the previous document.
                            Api.IsWeb = UpdateHtml;
                            // The wait text shows the two identifying columns of the current
                            // header, the same pair used in every error message below.
                            WaitStatic.WaitWindow(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(547750), StringPool.GetString(547767), StringPool.GetString(547782)) + string.Format(StringPool.GetString(533078), row[StringPool.GetString(23601)], row[StringPool.GetString(26560)]));
                            Progress.ProgressIncrement(1);
                            // The decimal count comes from each header row and governs all
                            // rounding and zero tests for that document.
                            int nbOfDecimals = System.Convert.ToInt32(row[StringPool.GetString(26571)]);
                            // When the signature column is returned, the stored value must equal
                            // GetPiedsSignature recomputed for a sale. On a mismatch the document
                            // is reported and skipped before any engine is opened.
                            if (row.Table.Columns.Contains(StringPool.GetString(122179)))
                            {
                                if (row[StringPool.GetString(122179)].ToString() != Globals.MainInstance.GetPiedsSignature(row, TypeVAEnum.Sale))
                                {
                                    errorsList.AppendFormat(StringPool.GetString(547813), row[StringPool.GetString(23601)], row[StringPool.GetString(26560)], _Divers.Iif_langue(Globals.Langue, StringPool.GetString(547880), StringPool.GetString(547971), StringPool.GetString(548068)));
                                    continue;
                                }
                            }
                            try
                            {
                                // Forced true while the engine works. It is restored after a save,
                                // at the next iteration, or set to false on an exception.
                                Api.IsWeb = true;
                                // The using block disposes the engine on every continue too, so a
                                // skipped document leaves nothing open. Open receives the header's
                                // value from a pooled column, JournalStr and the
                                // PostIntoAccounting context.
                                using (BookingEngine eng = BookingEngine.Open(1, row[StringPool.GetString(372091)].ToString(), false, JournalStr, BookingEngine.ContextEnum.PostIntoAccounting))
                                {
                                    // A non-empty errorMessage right after Open means the engine
                                    // can't be used for this document. The message is logged and
                                    // the document is skipped.
                                    if (!string.IsNullOrEmpty(eng.errorMessage))
                                    {
                                        errorsList.AppendFormat(StringPool.GetString(548165), row[StringPool.GetString(23601)], row[StringPool.GetString(26560)], eng.errorMessage);
                                        continue;
                                    }
                                    // IsAnaSimplFlag is set only when the analytic option is on
                                    // and the line field exists; otherwise the engine keeps its
                                    // own default.
                                    if (Globals.OptionsValue.Contains(StringPool.GetString(46543)))
                                    {
                                        if (Globals.EngineBillingVInstance.FieldListLignes.ContainsKey(StringPool.GetString(548240)))
                                        {
                                            eng.IsAnaSimplFlag = true;
                                        }
                                    }

                                    eng.converInv = false;

                                    string[] fields;

                                    // When the header's boolean column is false, ten fields are
                                    // merged. When it is true, thirteen are merged, with three
                                    // extra fields in the middle of the list.
                                    if (!System.Convert.ToBoolean(row[StringPool.GetString(151914)]))
                                    {
                                        fields = new string[] { StringPool.GetString(94174), StringPool.GetString(69816), StringPool.GetString(94161), StringPool.GetString(548255), StringPool.GetString(94189), StringPool.GetString(548270), StringPool.GetString(548285), StringPool.GetString(548296), StringPool.GetString(308224), StringPool.GetString(308258) };
                                    }
                                    else
                                    {
                                        fields = new string[] { StringPool.GetString(94174), StringPool.GetString(69816), StringPool.GetString(94161), StringPool.GetString(548255), StringPool.GetString(94189), StringPool.GetString(307286), StringPool.GetString(307267), StringPool.GetString(307248), StringPool.GetString(548270), StringPool.GetString(548285), StringPool.GetString(548296), StringPool.GetString(308224), StringPool.GetString(308258) };
                                    }

                                    // Copies the listed fields from the query row into the
                                    // engine's PIEDS_C row.
                                    Api.DataRowMerge(eng.PIEDS_C, row, true, fields);

                                    // The period is derived from the header date, along with the
                                    // optional column's value when that column exists, or null
                                    // otherwise. If no period is found, PIEDS_C gets a pooled
                                    // fallback value in that column.
                                    if (!eng.PeriodFromDate(System.Convert.ToDateTime(row[StringPool.GetString(33195)]), dsQuery1.Tables[StringPool.GetString(277275)].Columns.Contains(StringPool.GetString(70151)) ? row[StringPool.GetString(70151)].ToString() : null))
                                    {
                                        eng.PIEDS_C[StringPool.GetString(70151)] = StringPool.GetString(180791);
                                    }

                                    // The date is copied again after PeriodFromDate, so PIEDS_C
                                    // holds the header date whatever that call changed.
                                    eng.PIEDS_C[StringPool.GetString(33195)] = row[StringPool.GetString(33195)];
                                    // The two identifying columns are padded to fixed widths of 5,
                                    // left-aligned, and 10, right-aligned. For example "AB" and
                                    // 123 give "AB   " followed by seven spaces and "123". The
                                    // result is wrapped in pooled text, and the same 15-character
                                    // key goes into idGescomWhenOpen.
                                    eng.PIEDS_C[StringPool.GetString(121882)] = StringPool.GetString(81429) + row[StringPool.GetString(23601)].ToString().PadRight(5) + row[StringPool.GetString(26560)].ToString().PadLeft(10) + StringPool.GetString(10948);
                                    eng.idGescomWhenOpen = row[StringPool.GetString(23601)].ToString().PadRight(5) + row[StringPool.GetString(26560)].ToString().PadLeft(10);
                                    // The second identifying column must convert to Int64. A
                                    // non-numeric value throws, which the catch below turns into a
                                    // dialog and stops the whole loop.
                                    eng.ForcedNumber = System.Convert.ToInt64(row[StringPool.GetString(26560)]);

                                    // The optional column is copied only when it exists and its
                                    // value equals neither of two pooled strings. A pooled
                                    // substring in it is replaced before the copy.
                                    if (dsQuery1.Tables[StringPool.GetString(277275)].Columns.Contains(StringPool.GetString(135729)))
                                    {
                                        if (row[StringPool.GetString(135729)].ToString() != StringPool.GetString(548309))
                                        {
                                            if (row[StringPool.GetString(135729)].ToString() != StringPool.GetString(85295))
                                            {
                                                eng.PIEDS_C[StringPool.GetString(135729)] = row[StringPool.GetString(135729)].ToString().Replace(StringPool.GetString(548350), StringPool.GetString(250438));
                                            }
                                        }
                                    }
                                    // Validation uses the value from a pooled header column. A
                                    // failure reports the engine's message and skips the document.
                                    if (!eng.ValidateEntry(row[StringPool.GetString(83528)].ToString(), false, true))
                                    {
                                        errorsList.AppendFormat(StringPool.GetString(548357), row[StringPool.GetString(23601)], row[StringPool.GetString(26560)], eng.errorMessage);
                                        continue;
                                    }

                                    eng.PIEDS_C[StringPool.GetString(30407)] = row[StringPool.GetString(30407)];
                                    // The amount is negated when the type column is 2, then
                                    // rounded. For example 150.5 with type 2 is stored as -150.5.
                                    eng.PIEDS_C[StringPool.GetString(62139)] = Math.Round(System.Convert.ToDouble(row[StringPool.GetString(26526)]) * ((System.Convert.ToInt32(row[StringPool.GetString(27682)]) == 2) ? -1 : 1), nbOfDecimals);

                                    // Type 6 is stored in the engine as 1. The later
                                    // discount-total check reads the original row value, so both 1
                                    // and 6 take that path.
                                    if (System.Convert.ToInt32(row[StringPool.GetString(26779)]) == 6)
                                    {
                                        eng.PIEDS_C[StringPool.GetString(26779)] = 1;
                                    }
                                    else
                                    {
                                        eng.PIEDS_C[StringPool.GetString(26779)] = row[StringPool.GetString(26779)];
                                    }

                                    // oktolog is set by any line-level failure. The loop keeps
                                    // going so that all line errors for the document are
                                    // collected, and the document is then skipped before saving.
                                    bool oktolog = false;
                                    // Index of the last engine line appended; -1 until the first
                                    // AppendLine. pl + 1 is the one-based line number shown in
                                    // errors.
                                    int pl = -1;
                                    // cumht sums signed posted amounts, cumremise sums the
                                    // REMISETTC parts, and cumremisetot sums REMISETOT. All three
                                    // are compared with header totals after the loop.
                                    double cumht = 0;
                                    double cumremisetot = 0;
                                    double cumremise = 0;
                                    double REMISE, REMISETTC, REMISETOT;
                                    // The engine keeps the header row and its selected lines for
                                    // the duration of the posting.
                                    eng.billingPiedWhenPosting = row;

                                    // Selects this header's lines from the second table by three
                                    // header columns. Two of them pass through UnquoteSql because
                                    // they are formatted into the filter text.
                                    eng.billingLignesWhenPosting = dsQuery1.Tables[StringPool.GetString(277286)].Select(string.Format(StringPool.GetString(233713), Api.UnquoteSql(row[StringPool.GetString(4610)].ToString()), Api.UnquoteSql(row[StringPool.GetString(23601)].ToString()), row[StringPool.GetString(26560)]));
                                    foreach (DataRow LigneCur in eng.billingLignesWhenPosting)
                                    {
                                        // A line whose amount rounds to zero at five decimals
                                        // creates no engine line at all.
                                        if (Math.Round(System.Convert.ToDouble(LigneCur[StringPool.GetString(60286)]), 5) != 0)
                                        {
                                            pl = eng.AppendLine();
                                            // The account comes from a pooled line column. If it
                                            // can't be inserted, the error is logged and oktolog
                                            // is set, but the remaining lines are still processed.
                                            if (!eng.InsertAccount(sig, LigneCur[StringPool.GetString(548466)].ToString(), eng.LIGNES_C.Rows[pl]))
                                            {
                                                errorsList.AppendFormat(StringPool.GetString(548485), new object[] { row[StringPool.GetString(23601)], row[StringPool.GetString(26560)], eng.errorMessage, pl + 1 });
                                                oktolog = true;
                                            }
                                            else
                                            {
                                                double HT = 0;
                                                // HT is a percentage. It is 0 when RefLigneString
                                                // equals the pooled value and the header flag is
                                                // false, or when the line's own flag is true.
                                                // Otherwise it comes from the header.
                                                if (RefLigneString == StringPool.GetString(10951) && !System.Convert.ToBoolean(row[StringPool.GetString(151914)]))
                                                {
                                                    HT = 0;
                                                }
                                                else
                                                {
                                                    if (System.Convert.ToBoolean(LigneCur[StringPool.GetString(122083)]))
                                                    {
                                                        HT = 0;
                                                    }
                                                    else
                                                    {
                                                        HT = System.Convert.ToDouble(row[StringPool.GetString(122015)]);
                                                    }
                                                }

                                                // When the line's other percentage rounds to zero,
                                                // REMISE is the full amount. Otherwise it is reduced
                                                // by HT%. REMISETTC is always the HT% share. For
                                                // example, amount 200 with HT 20 gives REMISE 160
                                                // and REMISETTC 40.
                                                if (Math.Round(System.Convert.ToDouble(LigneCur[StringPool.GetString(548588)]), 5) == 0)
                                                {
                                                    REMISE = Math.Round(System.Convert.ToDouble(LigneCur[StringPool.GetString(60286)]), nbOfDecimals);
                                                }
                                                else
                                                {
                                                    REMISE = Math.Round((System.Convert.ToDouble(LigneCur[StringPool.GetString(60286)]) * (1 - HT / 100)), nbOfDecimals);
                                                }
                                                REMISETTC = Math.Round(System.Convert.ToDouble(LigneCur[StringPool.GetString(60286)]) * (HT / 100), nbOfDecimals);

                                                // cumremise takes REMISETTC even when no separate
                                                // line is appended for it below. In that case, with
                                                // the percentage at zero, cumht gets the full 200
                                                // while cumremise still grows by 40.
                                                cumremise += REMISETTC;
                                                cumht += System.Convert.ToDouble(REMISE);

                                                // Amounts are stored unsigned. The sign is carried
                                                // by a separate column: negative gets one pooled
                                                // value, zero or positive gets the other.
                                                eng.LIGNES_C.Rows[pl][StringPool.GetString(60286)] = Math.Abs(REMISE);
                                                eng.LIGNES_C.Rows[pl][StringPool.GetString(30338)] = (Math.Round(REMISE, nbOfDecimals) < 0) ? StringPool.GetString(30349) : StringPool.GetString(29574);
                                                eng.LIGNES_C.Rows[pl][StringPool.GetString(61836)] = LigneCur[StringPool.GetString(548615)].ToString();
                                                // REMISETOT is the line percentage of REMISE, for
                                                // example 5% of 160 gives 8. It is stored unsigned
                                                // and summed for the header comparison.
                                                REMISETOT = Math.Round((REMISE * System.Convert.ToDouble(LigneCur[StringPool.GetString(548588)]) / 100), nbOfDecimals);

                                                cumremisetot += REMISETOT;
                                                eng.LIGNES_C.Rows[pl][StringPool.GetString(60733)] = Math.Abs(REMISETOT);
                                                // The line column is copied only if the query
                                                // returned it.
                                                if (dsQuery1.Tables[StringPool.GetString(277286)].Columns.Contains(StringPool.GetString(4546)))
                                                {
                                                    eng.LIGNES_C.Rows[pl][StringPool.GetString(30386)] = LigneCur[StringPool.GetString(4546)];
                                                }

                                                // For each of the analytic indexes 1 to 9, the first
                                                // check rejects a non-empty value on a line whose
                                                // engine flag column is missing or false. That logs
                                                // an error, sets oktolog and moves to the next
                                                // index.
                                                if (Globals.OptionsValue.Contains(StringPool.GetString(46543)))
                                                {
                                                    for (int dm = 1; dm <= 9; dm++)
                                                    {
                                                        if (dsQuery1.Tables[StringPool.GetString(277286)].Columns.Contains(StringPool.GetString(139272) + dm.ToString()))
                                                        {
                                                            if (LigneCur[StringPool.GetString(139272) + dm.ToString()].ToString() != "")
                                                            {
                                                                if (!eng.LIGNES_C.Columns.Contains(StringPool.GetString(72431) + dm.ToString()) || !System.Convert.ToBoolean(eng.LIGNES_C.Rows[pl][StringPool.GetString(72431) + dm.ToString()]))
                                                                {
                                                                    errorsList.AppendFormat(StringPool.GetString(548638), new object[] { row[StringPool.GetString(23601)], row[StringPool.GetString(26560)], _Divers.Iif_langue(Globals.Langue, StringPool.GetString(548749), StringPool.GetString(548818), StringPool.GetString(548875)), pl + 1 });
                                                                    oktolog = true;
                                                                    continue;
                                                                }
                                                            }
                                                        }
                                                        // A value is inserted only when the query column
                                                        // exists, the engine flag column exists and is true,
                                                        // and the value is non-empty. Each failure is logged
                                                        // separately.
                                                        if (dsQuery1.Tables[StringPool.GetString(277286)].Columns.Contains(StringPool.GetString(139272) + dm.ToString()))
                                                        {
                                                            if (eng.LIGNES_C.Columns.Contains(StringPool.GetString(72431) + dm.ToString()))
                                                            {
                                                                if (System.Convert.ToBoolean(eng.LIGNES_C.Rows[pl][StringPool.GetString(72431) + dm.ToString()]))
                                                                {
                                                                    if (LigneCur[StringPool.GetString(139272) + dm.ToString()].ToString() != "")
                                                                    {
                                                                        if (!eng.InsertAnaSimpl(LigneCur[StringPool.GetString(139272) + dm.ToString()].ToString(), eng.LIGNES_C.Rows[pl], dm))
                                                                        {
                                                                            errorsList.AppendFormat(StringPool.GetString(548932), new object[] { row[StringPool.GetString(23601)], row[StringPool.GetString(26560)], eng.errorMessage, pl + 1 });
                                                                            oktolog = true;
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }

                                                // A second engine line for REMISETTC is added only
                                                // when it rounds to non-zero and the line percentage
                                                // is non-zero. It uses the same account as the first
                                                // line.
                                                if (Math.Round(REMISETTC, nbOfDecimals) != 0)
                                                {
                                                    if (Math.Round(System.Convert.ToDouble(LigneCur[StringPool.GetString(548588)]), 5) != 0)
                                                    {
                                                        pl = eng.AppendLine();
                                                        if (!eng.InsertAccount(sig, LigneCur[StringPool.GetString(548466)].ToString(), eng.LIGNES_C.Rows[pl]))
                                                        {
                                                            errorsList.AppendFormat(StringPool.GetString(548485), new object[] { row[StringPool.GetString(23601)], row[StringPool.GetString(26560)], eng.errorMessage, pl + 1 });
                                                            oktolog = true;
                                                        }
                                                        else
                                                        {

                                                            // Adding REMISETTC brings cumht back to the full
                                                            // line amount, for example 160 + 40 = 200.
                                                            cumht += REMISETTC;
                                                            eng.LIGNES_C.Rows[pl][StringPool.GetString(60286)] = Math.Abs(REMISETTC);
                                                            eng.LIGNES_C.Rows[pl][StringPool.GetString(30338)] = (Math.Round(REMISETTC, nbOfDecimals) < 0) ? StringPool.GetString(30349) : StringPool.GetString(29574);
                                                            if (dsQuery1.Tables[StringPool.GetString(277286)].Columns.Contains(StringPool.GetString(4546)))
                                                            {
                                                                eng.LIGNES_C.Rows[pl][StringPool.GetString(30386)] = LigneCur[StringPool.GetString(4546)];
                                                            }
                                                            if (Globals.OptionsValue.Contains(StringPool.GetString(46543)))
                                                            {
                                                                // Same analytic insertion as for the first line,
                                                                // applied to the REMISETTC line; the rejection check
                                                                // is not repeated here.
                                                                for (int dn = 1; dn <= 9; dn++)
                                                                {
                                                                    if (dsQuery1.Tables[StringPool.GetString(277286)].Columns.Contains(StringPool.GetString(139272) + dn.ToString()))
                                                                    {
                                                                        if (eng.LIGNES_C.Columns.Contains(StringPool.GetString(72431) + dn.ToString()))
                                                                        {
                                                                            if (System.Convert.ToBoolean(eng.LIGNES_C.Rows[pl][StringPool.GetString(72431) + dn.ToString()]))
                                                                            {
                                                                                if (LigneCur[StringPool.GetString(139272) + dn.ToString()].ToString() != "")
                                                                                {
                                                                                    if (!eng.InsertAnaSimpl(LigneCur[StringPool.GetString(139272) + dn.ToString()].ToString(), eng.LIGNES_C.Rows[pl], dn))
                                                                                    {
                                                                                        errorsList.AppendFormat(StringPool.GetString(548932), new object[] { row[StringPool.GetString(23601)], row[StringPool.GetString(26560)], eng.errorMessage, pl + 1 });
                                                                                        oktolog = true;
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
                                    }

                                    // Any line-level failure skips the document. The engine is
                                    // disposed by the using block and nothing is saved.
                                    if (oktolog) { continue; }

                                    // When the REMISETTC parts don't round to zero and the header
                                    // flag is true, one balancing line is posted on an account
                                    // from externalLabels. Its side values are the reverse of the
                                    // lines above, and cumht is reduced by the sum. For example,
                                    // 200 - 40 = 160.
                                    if (Math.Round(cumremise, nbOfDecimals) != 0)
                                    {
                                        if (System.Convert.ToBoolean(row[StringPool.GetString(151914)]))
                                        {
                                            pl = eng.AppendLine();
                                            if (!eng.InsertAccount(sig, eng.Accounting.externalLabels[StringPool.GetString(274796)], eng.LIGNES_C.Rows[pl]))
                                            {
                                                errorsList.AppendFormat(StringPool.GetString(548485), new object[] { row[StringPool.GetString(23601)], row[StringPool.GetString(26560)], eng.errorMessage, pl + 1 });
                                                // An account failure here skips the document at
                                                // once, unlike line failures, which are gathered
                                                // first.
                                                continue;
                                            }
                                            cumht -= cumremise;
                                            eng.LIGNES_C.Rows[pl][StringPool.GetString(60286)] = Math.Abs(cumremise);
                                            eng.LIGNES_C.Rows[pl][StringPool.GetString(30338)] = (Math.Round(cumremise, nbOfDecimals) < 0) ? StringPool.GetString(29574) : StringPool.GetString(30349);
                                        }
                                    }

                                    // An optional header amount is posted on the account named in
                                    // Lines. It is not added to cumht, so it isn't part of the
                                    // rounding comparison below.
                                    if (dsQuery1.Tables[StringPool.GetString(277275)].Columns.Contains(StringPool.GetString(265392)))
                                    {
                                        if (Math.Round(System.Convert.ToDouble(row[StringPool.GetString(265392)]), nbOfDecimals) != 0)
                                        {
                                            pl = eng.AppendLine();
                                            if (!eng.InsertAccount(sig, Lines[StringPool.GetString(549037)], eng.LIGNES_C.Rows[pl]))
                                            {
                                                errorsList.AppendFormat(StringPool.GetString(548485), new object[] { row[StringPool.GetString(23601)], row[StringPool.GetString(26560)], eng.errorMessage, pl + 1 });
                                                continue;
                                            }
                                            eng.LIGNES_C.Rows[pl][StringPool.GetString(60286)] = Math.Abs(System.Convert.ToDouble(row[StringPool.GetString(265392)]));
                                            eng.LIGNES_C.Rows[pl][StringPool.GetString(30338)] = (Math.Round(System.Convert.ToDouble(row[StringPool.GetString(265392)]), nbOfDecimals) < 0) ? StringPool.GetString(30349) : StringPool.GetString(29574);
                                        }
                                    }

                                    // Amounts are recalculated in the engine before the rounding
                                    // check; the recalculation runs again only if an adjustment is
                                    // made.
                                    bool tDSTTDValue = eng.UpdateAmounts();
                                    bool tBool = false;
                                    // diffTTC is the gap between the summed line amounts and the
                                    // header total. For example, cumht 200.01 against 200.00 gives
                                    // 0.01.
                                    double diffTTC = cumht - System.Convert.ToDouble(row[StringPool.GetString(62059)]);

                                    if (Math.Round(diffTTC, nbOfDecimals) != 0)
                                    {
                                        // The rows DataTableSelectDouble returns for the amount
                                        // column and the pooled sum absorb the gap; only the first
                                        // row is changed. For example, a positive 150.00 with a
                                        // diff of 0.01 becomes 149.99. If no row is returned, the
                                        // gap stays.
                                        double ttcSum = Api.ConvertToDouble(eng.LIGNES_C.Compute(StringPool.GetString(549056), ""));
                                        DataRow[] stockByArray = Api.DataTableSelectDouble(eng.LIGNES_C, StringPool.GetString(60286), ttcSum, nbOfDecimals);
                                        if (stockByArray.Length > 0)
                                        {
                                            double stockrow = System.Convert.ToDouble(stockByArray[0][StringPool.GetString(60286)]) * (stockByArray[0][StringPool.GetString(30338)].ToString() == StringPool.GetString(30349) ? -1 : 1) - diffTTC;
                                            stockByArray[0][StringPool.GetString(60286)] = Math.Abs(System.Convert.ToDouble(stockrow));
                                            stockByArray[0][StringPool.GetString(30338)] = (Math.Round(System.Convert.ToDouble(stockrow), nbOfDecimals) < 0) ? StringPool.GetString(30349) : StringPool.GetString(29574);
                                            tBool = true;
                                        }
                                    }

                                    // Types 1 and 6 also compare cumremisetot with a header total.
                                    // The first matching row's discount column takes the
                                    // difference, and its side column is left unchanged.
                                    if (System.Convert.ToInt32(row[StringPool.GetString(26779)]) == 1 || System.Convert.ToInt32(row[StringPool.GetString(26779)]) == 6)
                                    {
                                        double cumremisetotDiff = cumremisetot - System.Convert.ToDouble(row[StringPool.GetString(113912)]);

                                        if (Math.Round(cumremisetotDiff, nbOfDecimals) != 0)
                                        {
                                            double ttcSum = Api.ConvertToDouble(eng.LIGNES_C.Compute(StringPool.GetString(549079), ""));
                                            DataRow[] stockByArray = Api.DataTableSelectDouble(eng.LIGNES_C, StringPool.GetString(60733), ttcSum, nbOfDecimals);
                                            if (stockByArray.Length > 0)
                                            {
                                                double stockrow = System.Convert.ToDouble(stockByArray[0][StringPool.GetString(60733)]) * (stockByArray[0][StringPool.GetString(30338)].ToString() == StringPool.GetString(30349) ? -1 : 1) - cumremisetotDiff;
                                                stockByArray[0][StringPool.GetString(60733)] = Math.Abs(System.Convert.ToDouble(stockrow));
                                                tBool = true;
                                            }
                                        }
                                    }
                                    // UpdateAmounts runs a second time only when one of the
                                    // adjustments changed a row.
                                    if (tBool)
                                    {
                                        bool updAmounts = eng.UpdateAmounts();
                                    }
                                    // With this Lines flag and the analytic option,
                                    // ConsolidateLedgerLines runs on the engine. A false result
                                    // skips the document without adding a message here.
                                    if (Lines[StringPool.GetString(543736)] == StringPool.GetString(1878))
                                    {
                                        if (Globals.OptionsValue.Contains(StringPool.GetString(46543)) && !ConsolidateLedgerLines(eng, row, errorsList))
                                        {
                                            continue;
                                        }
                                    }

                                    // The lock command is attached to the engine before
                                    // ValidateAndSave. Its first value is 5 or 9 by the same Lines
                                    // flag used in the query. Three header values are bound as
                                    // Char, along with FirstPieceNumber from the engine.
                                    eng.LockCommand = new SqlCommand(StringPool.GetString(549102));
                                    eng.LockCommand.Parameters.AddWithValue(StringPool.GetString(549602), (Lines[StringPool.GetString(151208)] == StringPool.GetString(1878)) ? 5 : 9);
                                    eng.LockCommand.Parameters.AddWithValue(StringPool.GetString(30963), row[StringPool.GetString(4610)]).SqlDbType = SqlDbType.Char;
                                    eng.LockCommand.Parameters.AddWithValue(StringPool.GetString(549615), row[StringPool.GetString(23601)]).SqlDbType = SqlDbType.Char;
                                    eng.LockCommand.Parameters.AddWithValue(StringPool.GetString(58963), row[StringPool.GetString(26560)]);
                                    eng.LockCommand.Parameters.AddWithValue(StringPool.GetString(511078), eng.FirstPieceNumber);
                                    eng.LockCommand.Parameters.AddWithValue(StringPool.GetString(549646), row[StringPool.GetString(372091)]).SqlDbType = SqlDbType.Char;
                                    // A failed save logs the engine's message and skips the
                                    // document; NbOfRows is not incremented.
                                    if (!eng.ValidateAndSave(false, false, null, null, false))
                                    {
                                        errorsList.AppendFormat(StringPool.GetString(549673), row[StringPool.GetString(23601)], row[StringPool.GetString(26560)], eng.errorMessage);
                                        continue;
                                    }
                                }
                                // Counted only after a successful save. Every continue above
                                // bypasses this increment.
                                NbOfRows++;
                                Api.IsWeb = UpdateHtml;
                            }
                            catch (Exception e)
                            {
                                // Api.IsWeb is turned off before the dialog is shown. break
                                // abandons all remaining headers, while NbOfRows keeps the
                                // documents already saved.
                                Api.IsWeb = false;
                                Dialogs.ShowException(StringPool.GetString(549748), e);
                                break;
                            }
                        }
                        // Reached after the loop whether it finished or broke, so the progress bar
                        // is always removed.
                        Progress.ProgressDestroy();
                    }
                }
                // Restores the caller's setting and clears the wait window once the query branch
                // is done, including when the query failed or returned nothing.
                Api.IsWeb = UpdateHtml;
                WaitStatic.WaitClear();
            }
            // Also covers the path where the gate filter found no rows, undoing the change made
            // when DETAILPAR1ERELIGNE is false.
            Api.IsWeb = UpdateHtml;
            return NbOfRows;
        }
    }
}
