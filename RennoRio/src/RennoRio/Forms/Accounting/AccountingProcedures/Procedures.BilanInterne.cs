/*
 * Builds an internal balance-sheet query from the user's choices, runs it, reworks the returned
 * rows and shows them in an AccountingBilanForm. BilanInterne first collects a selection through
 * BalanceSelectionForm. It then joins pooled SQL fragments whose choice and substitutions depend
 * on the ParamsMap value under pool key 249840, the secondary-selection checkbox, the result code
 * and the period or date range. It runs the text with Api.Zselect, passing a parameter list that
 * is built to match the fragments included. The first returned table then gets per-category
 * aggregates, sign clamping by row type, group totals and, in one mode, a balance check before it
 * is displayed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using RennoRio.Wait;
using System.Windows.Forms;
using MercatorApi;
using Dialogs2;
using RennoRio.Sig;

namespace RennoRio.Forms.Accounting.AccountingProcedures
{
    public static partial class Procedures
    {
        /// <summary>
        /// Returns without querying when _Divers.ValidateHasRows fails or the selection dialog is
        /// not confirmed with OK; otherwise it ends by opening a modeless result form.
        /// </summary>
        public static void BilanInterne()
        {
            if (!_Divers.ValidateHasRows())
            {
                return;
            }
            using (BalanceSelectionForm selectionForm = new BalanceSelectionForm())
            {
                DialogResult result = selectionForm.ShowDialog(Globals.iw);
                if (selectionForm.DialogResult != System.Windows.Forms.DialogResult.OK) return;
                // When the 249840 setting equals pool value 424947, the whole report is delegated
                // to ShowAccountingBilan and none of the query building below runs.
                if (Globals.ParamsMap[StringPool.GetString(249840)] == StringPool.GetString(424947)) { ShowAccountingBilan(selectionForm); return; }

                // affecte becomes true only when key 424952 exists with value 424969 and the
                // 249840 setting equals 249857; it later drives both a text substitution and a
                // query parameter.
                bool affecte = false;
                if (Globals.ParamsMap.ContainsKey(StringPool.GetString(424952))) { if (Globals.ParamsMap[StringPool.GetString(424952)] == StringPool.GetString(424969)) { if (Globals.ParamsMap[StringPool.GetString(249840)] == StringPool.GetString(249857)) { affecte = true; } } }
                // The base query is normalised in two steps: each 113273 becomes 113282, then a
                // 5503 followed by six 113282 copies collapses back to a single 5503. The second
                // replace only works on runs that the first one produced, so the order of the two
                // calls matters.
                string req = StringPool.GetString(424980).Replace(StringPool.GetString(113273), StringPool.GetString(113282)).Replace(StringPool.GetString(5503) + Api.Replicate(StringPool.GetString(113282), 6), StringPool.GetString(5503));
                // Under setting 361300, three fragments of the base query are swapped and an extra
                // fragment is appended at the end.
                if (Globals.ParamsMap[StringPool.GetString(249840)] == StringPool.GetString(361300))
                {
                    req = req.Replace(StringPool.GetString(426726), StringPool.GetString(426751));
                    req = req.Replace(StringPool.GetString(426798), StringPool.GetString(426827));
                    req = req.Replace(StringPool.GetString(426878), StringPool.GetString(426901));
                    req += StringPool.GetString(426984);
                }
                // Set only when the account filter text is appended, so that the four matching SQL
                // parameters are added further down in step with it.
                bool areAccountsAffecteFilters = false;
                if (Globals.ParamsMap[StringPool.GetString(249840)] != StringPool.GetString(361300))
                {
                    // The account filter needs all four ParamsMap keys to be present and
                    // non-empty; if any one is missing or blank, no filter and no account
                    // parameters are used.
                    if ((Globals.ParamsMap.ContainsKey(StringPool.GetString(427138))) && (Globals.ParamsMap.ContainsKey(StringPool.GetString(427159))) &&
                       (Globals.ParamsMap.ContainsKey(StringPool.GetString(427180))) && (Globals.ParamsMap.ContainsKey(StringPool.GetString(427201))))
                    {
                        if (Globals.ParamsMap[StringPool.GetString(427138)] != "" && Globals.ParamsMap[StringPool.GetString(427159)] != "" &&
                            Globals.ParamsMap[StringPool.GetString(427180)] != "" && Globals.ParamsMap[StringPool.GetString(427201)] != "")
                        {
                            // Normalised like the base query, but the collapsed run here is seven
                            // copies long, not six.
                            string compteChargeFilter = StringPool.GetString(427222).Replace(StringPool.GetString(113273), StringPool.GetString(113282)).Replace(StringPool.GetString(5503) + Api.Replicate(StringPool.GetString(113282), 7), StringPool.GetString(5503));
                            req += compteChargeFilter;

                            areAccountsAffecteFilters = true;
                        }
                    }
                }

                // Second query block, normalised the same way. It is joined to req only when the
                // secondary selection is checked, and it gets its own substitutions under setting
                // 361300.
                string req3 = StringPool.GetString(429166).Replace(StringPool.GetString(113273), StringPool.GetString(113282)).Replace(StringPool.GetString(5503) + Api.Replicate(StringPool.GetString(113282), 6), StringPool.GetString(5503));
                if (Globals.ParamsMap[StringPool.GetString(249840)] == StringPool.GetString(361300))
                {
                    req3 = req3.Replace(StringPool.GetString(426726), StringPool.GetString(426751));
                    req3 = req3.Replace(StringPool.GetString(426798), StringPool.GetString(426827));
                    req3 = req3.Replace(StringPool.GetString(431448), StringPool.GetString(431471));
                    req3 = req3.Replace(StringPool.GetString(431554), StringPool.GetString(431569));
                }
                if (selectionForm.SecondarySelectCheck.Checked)
                {
                    // req3 is joined with a 5503 separator, so it shares the later substitutions
                    // that run over the whole req text.
                    req = req + StringPool.GetString(5503) + req3;
                }

                if (Globals.ParamsMap[StringPool.GetString(249840)] == StringPool.GetString(361300))
                {
                    // The middle fragment of this tail depends on the secondary checkbox, so the
                    // 361300 query differs between one-period and two-period runs.
                    string reqUnknown = StringPool.GetString(431715) + (!selectionForm.SecondarySelectCheck.Checked ? StringPool.GetString(432379) : StringPool.GetString(432095)) + StringPool.GetString(432418);
                    req += reqUnknown;
                }

                // This block is appended in every mode; only its two substitutions are specific to
                // setting 361300.
                string reqAN = StringPool.GetString(438416).Replace(StringPool.GetString(113273), StringPool.GetString(113282)).Replace(StringPool.GetString(5503) + Api.Replicate(StringPool.GetString(113282), 6), StringPool.GetString(5503));
                if (Globals.ParamsMap[StringPool.GetString(249840)] == StringPool.GetString(361300))
                {
                    reqAN = reqAN.Replace(StringPool.GetString(440214), StringPool.GetString(440233));
                    reqAN = reqAN.Replace(StringPool.GetString(440274), StringPool.GetString(440295));
                }
                req = req + StringPool.GetString(5503) + reqAN;
                // Applied after every block has been joined, so the replacement reaches the base
                // query, req3 and reqAN alike.
                if (affecte)
                {
                    req = req.Replace(StringPool.GetString(440322), StringPool.GetString(440339));
                }

                string resultCode = selectionForm.ResultCombo.SelectedValue.ToString();
                // Unless the code equals pool value 10194, the placeholder 360823 is replaced with
                // a prefix followed by the lower-cased code.
                if (resultCode != StringPool.GetString(10194))
                {
                    req = req.Replace(StringPool.GetString(360823), StringPool.GetString(114952) + resultCode.ToLower());
                }
                SigBase sigGen = _SigsStatic.SigByModule(_SigEnum.GEN);
                // These extra substitutions apply only when the code differs from the ParamsMap
                // default under 27538 and the GEN signature has a field named by pool prefix 32667
                // plus the code.
                if (resultCode != Globals.ParamsMap[StringPool.GetString(27538)])
                {
                    if (sigGen.FieldList.ContainsKey(StringPool.GetString(32667) + resultCode))
                    {
                        req = req.Replace(StringPool.GetString(440360), StringPool.GetString(440377) + resultCode.ToLower() + StringPool.GetString(440410) + resultCode.ToLower() + StringPool.GetString(440461));
                        req = req.Replace(StringPool.GetString(440478), StringPool.GetString(440517) + resultCode.ToLower());
                        req = req.Replace(StringPool.GetString(440568), StringPool.GetString(440629) + resultCode.ToLower());
                    }
                }

                // Stays empty outside setting 361300, so placeholder 442440 is still replaced, but
                // with nothing.
                string roundedColumns = "";
                if (Globals.ParamsMap[StringPool.GetString(249840)] == StringPool.GetString(361300))
                {
                    // Embeds Globals.DEC_DEV_C twice as literal text. For example, with DEC_DEV_C
                    // = 2, the character 2 is inserted after 441709 and again after 442171.
                    roundedColumns = StringPool.GetString(440702)
                        + (selectionForm.SecondarySelectCheck.Checked ? StringPool.GetString(441636) : "")
                        + StringPool.GetString(441709)
                        + Globals.DEC_DEV_C.ToString()
                        + StringPool.GetString(441909)
                        + (selectionForm.SecondarySelectCheck.Checked ? StringPool.GetString(441636) : "")
                        + StringPool.GetString(442171)
                        + Globals.DEC_DEV_C.ToString()
                        + StringPool.GetString(442371);
                }
                req = req.Replace(StringPool.GetString(442440), roundedColumns);

                // By periods, the first tree value fills format 442463 and the copy tree fills
                // 442613; either one can be empty and is then skipped.
                if (selectionForm.SelectionMode == BilanSelection.ByPeriods)
                {
                    string periodFilter = string.Empty;
                    if (selectionForm.PeriodTree.SelectedValue.ToString() != "")
                    {
                        periodFilter += string.Format(StringPool.GetString(442463), selectionForm.PeriodTree.SelectedValue);
                    }
                    if (selectionForm.PeriodTreeCopy.SelectedValue.ToString() != "")
                    {
                        periodFilter += string.Format(StringPool.GetString(442613), selectionForm.PeriodTreeCopy.SelectedValue);
                    }
                    if (periodFilter != "")
                    {
                        // The marker 442763 is kept, with the period filter inserted right after
                        // it. If both trees are empty, the text is left untouched.
                        req = req.Replace(StringPool.GetString(442763), StringPool.GetString(442763) + periodFilter);
                    }
                }
                else
                {
                    // In date mode, the marker is replaced outright by a range built from the two
                    // pickers through Api.DateTimeSqlString.
                    req = req.Replace(StringPool.GetString(442763), string.Format(StringPool.GetString(442812), Api.DateTimeSqlString(selectionForm.ExerciseStartPicker.Value),
                                            Api.DateTimeSqlString(selectionForm.ExerciseEndPicker.Value)));
                }

                // Same filling for marker 442911, which is used only when req3 was joined in.
                if (selectionForm.SecondarySelectCheck.Checked)
                {
                    if (selectionForm.SelectionMode == BilanSelection.ByPeriods)
                    {
                        string periodFilter2 = string.Empty;
                        // Convert.ToString turns a null selection into an empty string, so no
                        // filter is added for it.
                        if (Convert.ToString(selectionForm.SecondaryTree.SelectedValue) != "")
                        {
                            periodFilter2 += string.Format(StringPool.GetString(442463), selectionForm.SecondaryTree.SelectedValue);
                        }
                        if (Convert.ToString(selectionForm.SecondaryTreeCopy.SelectedValue) != "")
                        {
                            periodFilter2 += string.Format(StringPool.GetString(442613), selectionForm.SecondaryTreeCopy.SelectedValue);
                        }
                        if (periodFilter2 != "")
                        {
                            req = req.Replace(StringPool.GetString(442911), StringPool.GetString(442911) + periodFilter2);
                        }
                    }
                    else
                    {
                        req = req.Replace(StringPool.GetString(442911), string.Format(StringPool.GetString(442812),
                                                Api.DateTimeSqlString(selectionForm.SecondaryStartPicker.Value), Api.DateTimeSqlString(selectionForm.SecondaryEndPicker.Value)));
                    }
                }

                if (Globals.ParamsMap[StringPool.GetString(249840)] == StringPool.GetString(361300))
                {
                    // Under setting 361300, fragment 442960 is removed from the final text.
                    req = req.Replace(StringPool.GetString(442960), "");
                }

                // The wait window opened here is cleared on the null-result exit, before the error
                // dialog, and after the row passes.
                WaitStatic.WaitWindow(Api.Iif_langue(Globals.Langue, 4));
                // Parameters are added conditionally so that they match the fragments included
                // above: the secondary exercise only with req3, the four account values only with
                // the account filter.
                List<MercatorSqlParam> lmlp = new List<MercatorSqlParam>();
                lmlp.Add(new MercatorSqlParam(StringPool.GetString(442981), Globals.Params[StringPool.GetString(249840)], SqlDbType.Char));
                lmlp.Add(new MercatorSqlParam(StringPool.GetString(443000), affecte));
                lmlp.Add(new MercatorSqlParam(StringPool.GetString(355336), selectionForm.ExerciseCombo.SelectedValue, SqlDbType.TinyInt));
                if (selectionForm.SecondarySelectCheck.Checked)
                {
                    lmlp.Add(new MercatorSqlParam(StringPool.GetString(443017), selectionForm.SecondaryCombo.SelectedValue, SqlDbType.TinyInt));
                }
                if (areAccountsAffecteFilters)
                {
                    // The values come from Globals.Params, while the presence and blank checks
                    // above were made on Globals.ParamsMap.
                    lmlp.Add(new MercatorSqlParam(StringPool.GetString(443040), Globals.Params[StringPool.GetString(427138)], SqlDbType.Char));
                    lmlp.Add(new MercatorSqlParam(StringPool.GetString(443063), Globals.Params[StringPool.GetString(427159)], SqlDbType.Char));
                    lmlp.Add(new MercatorSqlParam(StringPool.GetString(443086), Globals.Params[StringPool.GetString(427180)], SqlDbType.Char));
                    lmlp.Add(new MercatorSqlParam(StringPool.GetString(443109), Globals.Params[StringPool.GetString(427201)], SqlDbType.Char));
                }

                // Zselect runs the assembled text; everything below works on Tables[0], and under
                // setting 361300 on Tables[1] as well.
                DataSet dsAccountingGeneralBalance = Api.Zselect(Globals.RepDataValue, req, lmlp);

                // A null data set ends the procedure after the wait window is cleared, with no
                // message.
                if (dsAccountingGeneralBalance == null) { WaitStatic.WaitClear(); return; }
                Api.TrimEndDataTable(dsAccountingGeneralBalance.Tables[0]);
                string filterPn = "";
                // In mode 249857, rows matching filter 443132 are flagged in column 443239, and
                // filterPn extends every category aggregate below so that it applies that extra
                // filter.
                if (Globals.ParamsMap[StringPool.GetString(249840)] == StringPool.GetString(249857))
                {
                    DataRow[] listePnChoisi = dsAccountingGeneralBalance.Tables[0].Select(StringPool.GetString(443132));
                    foreach (DataRow dr in listePnChoisi) { dr[StringPool.GetString(443239)] = true; }
                    filterPn = StringPool.GetString(443256);
                }
                // First pass: each qualifying row gets the aggregate for its category, written
                // into the columns read later as ant and ant2.
                foreach (DataRow dr in dsAccountingGeneralBalance.Tables[0].Rows)
                {
                    string ctrgType = dr[StringPool.GetString(443291)].ToString(), compteGeneral = dr[StringPool.GetString(443302)].ToString();

                    bool computeBalance;
                    if (Globals.ParamsMap[StringPool.GetString(249840)] == StringPool.GetString(249857))
                    {
                        // In mode 249857, a row qualifies when its account starts with a digit or
                        // equals one of two pooled values, column 24437 is below 9, and its
                        // category is non-empty. Other modes drop the account test.
                        computeBalance = (Api.IsNumeric(compteGeneral.Substring(0, 1))
                            || compteGeneral == StringPool.GetString(12802) || compteGeneral == StringPool.GetString(23982)) && Convert.ToInt32(dr[StringPool.GetString(24437)]) < 9 && ctrgType != "";
                    }
                    else
                    {
                        computeBalance = Convert.ToInt32(dr[StringPool.GetString(24437)]) < 9 && ctrgType != "";
                    }
                    if (computeBalance)
                    {
                        string ctrg = NormalizeLabel(ctrgType);
                        // Compute evaluates expression 443319 over all rows whose category matches
                        // the normalised label plus filterPn, so every row in a category gets the
                        // same value.
                        double totDebit = Api.ConvertToDouble(dsAccountingGeneralBalance.Tables[0].Compute(StringPool.GetString(443319), StringPool.GetString(443342) + ctrg + filterPn));
                        // Without a secondary selection, the second column is set to 0 for each
                        // qualifying row.
                        double totDo = 0;
                        if (selectionForm.SecondarySelectCheck.Checked)
                        {
                            totDo = Api.ConvertToDouble(dsAccountingGeneralBalance.Tables[0].Compute(StringPool.GetString(443373), StringPool.GetString(443342) + ctrg + filterPn));
                        }
                        dr[StringPool.GetString(443396)] = totDebit;
                        dr[StringPool.GetString(443409)] = totDo;
                    }
                }

                // Second pass: flagged rows from mode 249857 keep their values, and every other
                // row is sign-clamped by its type column.
                foreach (DataRow dr in dsAccountingGeneralBalance.Tables[0].Rows)
                {
                    if (filterPn != StringPool.GetString(443256) || dr[StringPool.GetString(443239)] == DBNull.Value || !Convert.ToBoolean(dr[StringPool.GetString(443239)]))
                    {
                        double ant = Convert.ToDouble(dr[StringPool.GetString(443396)]), ant2 = Convert.ToDouble(dr[StringPool.GetString(443409)]);
                        string type = dr[StringPool.GetString(30338)].ToString();
                        // Tests use the value rounded to DEC_DEV_C. For example, with DEC_DEV_C =
                        // 2, -0.004 rounds to 0, is not below 0 and keeps its unrounded value.
                        if (Math.Round(ant, Globals.DEC_DEV_C) < 0 && type == StringPool.GetString(1280)) { ant = 0; }
                        if (Math.Round(ant, Globals.DEC_DEV_C) > 0 && type == StringPool.GetString(100433)) { ant = 0; }
                        if (Math.Round(ant2, Globals.DEC_DEV_C) < 0 && type == StringPool.GetString(1280)) { ant2 = 0; }
                        if (Math.Round(ant2, Globals.DEC_DEV_C) > 0 && type == StringPool.GetString(100433)) { ant2 = 0; }
                        // After clamping, rows whose column 443422 equals 30349 have both values
                        // negated, so the clamp is applied to the stored sign before the flip.
                        if (dr[StringPool.GetString(443422)].ToString() == StringPool.GetString(30349)) { ant = -ant; ant2 = -ant2; }

                        dr[StringPool.GetString(443396)] = ant;
                        dr[StringPool.GetString(443409)] = ant2;
                    }
                }
                // Under setting 361300, each row of the second table adds a line to a stop
                // message. The wait window is cleared first, and processing continues after the
                // dialog closes.
                if (Globals.ParamsMap[StringPool.GetString(249840)] == StringPool.GetString(361300))
                {
                    if (dsAccountingGeneralBalance.Tables[1].Rows.Count > 0)
                    {
                        System.Text.StringBuilder messError = new System.Text.StringBuilder();
                        foreach (DataRow dr_sr in dsAccountingGeneralBalance.Tables[1].Rows)
                        {
                            messError.Append(StringPool.GetString(443427) + dr_sr[StringPool.GetString(71954)].ToString());
                        }
                        WaitStatic.WaitClear();
                        Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(443448),
                            StringPool.GetString(443594), StringPool.GetString(443744)) + messError.ToString());
                    }
                }
                // In mode 249857, four group aggregates are written into the first row matching
                // each group's total filter. The second value is filled only when the secondary
                // selection is checked.
                if (Globals.ParamsMap[StringPool.GetString(249840)] == StringPool.GetString(249857))
                {
                    double activeSum = Api.ConvertToDouble(dsAccountingGeneralBalance.Tables[0].Compute(StringPool.GetString(443319), StringPool.GetString(443910)));
                    double activeSum2 = 0;
                    if (selectionForm.SecondarySelectCheck.Checked) { activeSum2 = Api.ConvertToDouble(dsAccountingGeneralBalance.Tables[0].Compute(StringPool.GetString(443373), StringPool.GetString(443910))); }
                    DataRow[] grDr = dsAccountingGeneralBalance.Tables[0].Select(StringPool.GetString(443971));
                    // If no total row matches, the aggregate is computed but not stored anywhere.
                    if (grDr.Length > 0) { grDr[0][StringPool.GetString(443396)] = activeSum; grDr[0][StringPool.GetString(443409)] = activeSum2; }

                    double passiveSum = Api.ConvertToDouble(dsAccountingGeneralBalance.Tables[0].Compute(StringPool.GetString(443319), StringPool.GetString(444032)));
                    double passiveSum2 = 0;
                    if (selectionForm.SecondarySelectCheck.Checked) { passiveSum2 = Api.ConvertToDouble(dsAccountingGeneralBalance.Tables[0].Compute(StringPool.GetString(443373), StringPool.GetString(444032))); }
                    grDr = dsAccountingGeneralBalance.Tables[0].Select(StringPool.GetString(444093));
                    if (grDr.Length > 0) { grDr[0][StringPool.GetString(443396)] = passiveSum; grDr[0][StringPool.GetString(443409)] = passiveSum2; }

                    double thirdSum = Api.ConvertToDouble(dsAccountingGeneralBalance.Tables[0].Compute(StringPool.GetString(443319), StringPool.GetString(444154)));
                    double thirdSum2 = 0;
                    if (selectionForm.SecondarySelectCheck.Checked) { thirdSum2 = Api.ConvertToDouble(dsAccountingGeneralBalance.Tables[0].Compute(StringPool.GetString(443373), StringPool.GetString(444154))); }
                    grDr = dsAccountingGeneralBalance.Tables[0].Select(StringPool.GetString(444215));
                    if (grDr.Length > 0) { grDr[0][StringPool.GetString(443396)] = thirdSum; grDr[0][StringPool.GetString(443409)] = thirdSum2; }

                    double fourthSum = Api.ConvertToDouble(dsAccountingGeneralBalance.Tables[0].Compute(StringPool.GetString(443319), StringPool.GetString(444276)));
                    double fourthSum2 = 0;
                    if (selectionForm.SecondarySelectCheck.Checked) { fourthSum2 = Api.ConvertToDouble(dsAccountingGeneralBalance.Tables[0].Compute(StringPool.GetString(443373), StringPool.GetString(444276))); }
                    grDr = dsAccountingGeneralBalance.Tables[0].Select(StringPool.GetString(444335));
                    if (grDr.Length > 0) { grDr[0][StringPool.GetString(443396)] = fourthSum; grDr[0][StringPool.GetString(443409)] = fourthSum2; }

                    // The group totals are set before this clamp. Rows matching 444394 have
                    // negative rounded values forced to 0, and rows matching 444608 have positive
                    // ones forced to 0.
                    grDr = dsAccountingGeneralBalance.Tables[0].Select(StringPool.GetString(444394));
                    foreach (DataRow dr in grDr)
                    {
                        dr[StringPool.GetString(443396)] = Math.Round(Convert.ToDouble(dr[StringPool.GetString(443396)]), Globals.DEC_DEV_C) < 0 ? (object)0 : dr[StringPool.GetString(443396)];
                        dr[StringPool.GetString(443409)] = Math.Round(Convert.ToDouble(dr[StringPool.GetString(443409)]), Globals.DEC_DEV_C) < 0 ? (object)0 : dr[StringPool.GetString(443409)];
                    }
                    grDr = dsAccountingGeneralBalance.Tables[0].Select(StringPool.GetString(444608));
                    foreach (DataRow dr in grDr)
                    {
                        dr[StringPool.GetString(443396)] = Math.Round(Convert.ToDouble(dr[StringPool.GetString(443396)]), Globals.DEC_DEV_C) > 0 ? (object)0 : dr[StringPool.GetString(443396)];
                        dr[StringPool.GetString(443409)] = Math.Round(Convert.ToDouble(dr[StringPool.GetString(443409)]), Globals.DEC_DEV_C) > 0 ? (object)0 : dr[StringPool.GetString(443409)];
                    }
                }

                // Blanking runs after every pass that reads the account column, so the earlier
                // qualifying tests still see the real account. Rows whose account does not start
                // with a digit, or whose 24437 column is 9, are blanked.
                foreach (DataRow dr in dsAccountingGeneralBalance.Tables[0].Rows)
                {
                    if (!Api.IsNumeric(dr[StringPool.GetString(443302)].ToString().Substring(0, 1)) || Convert.ToInt32(dr[StringPool.GetString(24437)]) == 9)
                    {
                        dr[StringPool.GetString(443302)] = "";
                    }
                }
                WaitStatic.WaitClear();

                // Under setting 361300, the value of the first row matching 444822 is moved into
                // two target rows. A negative value is subtracted, so -250 raises both 444873 and
                // 445047 by 250. Zero or a positive value is added to 445112 and 445286.
                if (Globals.ParamsMap[StringPool.GetString(249840)] == StringPool.GetString(361300))
                {
                    double balance = 0, balance2 = 0;
                    DataRow[] dr2 = dsAccountingGeneralBalance.Tables[0].Select(StringPool.GetString(444822));
                    if (dr2.Length > 0)
                    {
                        balance = Convert.ToDouble(dr2[0][StringPool.GetString(443396)]);
                        balance2 = Convert.ToDouble(dr2[0][StringPool.GetString(443409)]);
                    }
                    // Only the first matching row of each filter is adjusted; if none matches, the
                    // adjustment is skipped.
                    if (balance < 0)
                    {
                        dr2 = dsAccountingGeneralBalance.Tables[0].Select(StringPool.GetString(444873));
                        if (dr2.Length > 0) { dr2[0][StringPool.GetString(443396)] = Convert.ToDouble(dr2[0][StringPool.GetString(443396)]) - balance; }
                        dr2 = dsAccountingGeneralBalance.Tables[0].Select(StringPool.GetString(445047));
                        if (dr2.Length > 0) { dr2[0][StringPool.GetString(443396)] = Convert.ToDouble(dr2[0][StringPool.GetString(443396)]) - balance; }
                    }
                    else
                    {
                        dr2 = dsAccountingGeneralBalance.Tables[0].Select(StringPool.GetString(445112));
                        if (dr2.Length > 0) { dr2[0][StringPool.GetString(443396)] = Convert.ToDouble(dr2[0][StringPool.GetString(443396)]) + balance; }
                        dr2 = dsAccountingGeneralBalance.Tables[0].Select(StringPool.GetString(445286));
                        if (dr2.Length > 0) { dr2[0][StringPool.GetString(443396)] = Convert.ToDouble(dr2[0][StringPool.GetString(443396)]) + balance; }
                    }

                    // Same redistribution for the secondary column, done only when two periods
                    // were selected.
                    if (selectionForm.SecondarySelectCheck.Checked)
                    {
                        if (balance2 < 0)
                        {
                            dr2 = dsAccountingGeneralBalance.Tables[0].Select(StringPool.GetString(444873));
                            if (dr2.Length > 0) { dr2[0][StringPool.GetString(443409)] = Convert.ToDouble(dr2[0][StringPool.GetString(443409)]) - balance2; }
                            dr2 = dsAccountingGeneralBalance.Tables[0].Select(StringPool.GetString(445047));
                            if (dr2.Length > 0) { dr2[0][StringPool.GetString(443409)] = Convert.ToDouble(dr2[0][StringPool.GetString(443409)]) - balance2; }
                        }
                        else
                        {
                            dr2 = dsAccountingGeneralBalance.Tables[0].Select(StringPool.GetString(445112));
                            if (dr2.Length > 0) { dr2[0][StringPool.GetString(443409)] = Convert.ToDouble(dr2[0][StringPool.GetString(443409)]) + balance2; }
                            dr2 = dsAccountingGeneralBalance.Tables[0].Select(StringPool.GetString(445286));
                            if (dr2.Length > 0) { dr2[0][StringPool.GetString(443409)] = Convert.ToDouble(dr2[0][StringPool.GetString(443409)]) + balance2; }
                        }
                    }

                    // Rows whose column 23616 equals 100433 and that still have a nonzero rounded
                    // value in either column are listed, except the category equal to 445351.
                    System.Text.StringBuilder messUnbalanced = new System.Text.StringBuilder();
                    foreach (DataRow dr in dsAccountingGeneralBalance.Tables[0].Rows)
                    {
                        if (dr[StringPool.GetString(23616)].ToString() == StringPool.GetString(100433))
                        {
                            if (Math.Round(Convert.ToDouble(dr[StringPool.GetString(443396)]), Globals.DEC_DEV_C) != 0 || Math.Round(Convert.ToDouble(dr[StringPool.GetString(443409)]), Globals.DEC_DEV_C) != 0)
                            {
                                if (dr[StringPool.GetString(443291)].ToString() != StringPool.GetString(445351))
                                {
                                    messUnbalanced.AppendLine(StringPool.GetString(445466) + dr[StringPool.GetString(443291)].ToString());
                                }
                            }
                        }
                    }
                    if (messUnbalanced.Length > 0)
                    {
                        // The message only warns; the report still opens afterwards.
                        Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(445491), StringPool.GetString(445586), StringPool.GetString(445691)) + messUnbalanced.ToString());
                    }
                    // Select returns an array, so rows can be removed from the table while this
                    // loop enumerates that array.
                    foreach (DataRow dr in dsAccountingGeneralBalance.Tables[0].Select(StringPool.GetString(445808)))
                    {
                        dsAccountingGeneralBalance.Tables[0].Rows.Remove(dr);
                    }
                }

                // The title is one of three pooled strings, picked by _Divers.Iif_langue from the
                // result code.
                string titre = _Divers.Iif_langue(resultCode, StringPool.GetString(445823), StringPool.GetString(445868), StringPool.GetString(445909));
                // BuildColumns reads the selection form here, while it is still inside the using
                // block. The result form gets the reworked first table and is shown modeless on
                // Globals.ScreenWindow.
                AccountingBilanForm gisForm = new AccountingBilanForm(AccountingBilanForm.BilanType.Interne, titre,
                BuildColumns(selectionForm, resultCode), dsAccountingGeneralBalance.Tables[0], false,
                AccountingBilanForm.BilanLegalSubtype._none, resultCode, selectionForm.SelectionMode, null);
                gisForm.Show(Globals.ScreenWindow);
            }
        }
    }
}
