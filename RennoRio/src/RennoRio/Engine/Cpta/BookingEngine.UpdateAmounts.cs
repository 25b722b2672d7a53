/*
 * Recomputes the amounts of a booking in place after its sens value changes, working on the line
 * table LIGNES_C, the footer row PIEDS_C and, when present, LIGNES_C_ANA. UpdateAmounts first
 * checks that the data is loaded and the booking is open, then reads the new sens, the newMonaie
 * flag and the local decimals from PIEDS_C and raises the before-event. One of three branches,
 * chosen by the sens value, walks the lines with a non-blank key, resolves each line's code
 * against TVACODES, rewrites the line's amounts through SmartReplace and builds totals that are
 * written back to PIEDS_C. The analytic lines are then reconverted, the after-event is raised and
 * the method returns true.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;

using MercatorApi;

namespace RennoRio.Engine.Cpta
{
    public partial class BookingEngine : Interfaces.IEngine, IDisposable
    {
        /// <summary>
        /// Returns false with errorMessage set when the data is missing or the booking is closed;
        /// otherwise returns true once every branch has run. No exception is caught here, so a cell
        /// that Convert cannot read will propagate out of the method.
        /// </summary>
        public bool UpdateAmounts()
        {
            //-----------------------------------------------
            // Cette fonction corrige les montants en fonction
            // d'un nouveau sens
            //-----------------------------------------------

            errorMessage = null;

            // Cleared on every call, so a flag left over from an earlier insert attempt does not
            // survive into this pass.
            InsertFailed = false;

            // Both pooled tables must be present in Data; without them the method stops before any
            // event is raised or any row is touched.
            if (Data == null
                || (!Data.Tables.Contains(StringTable.StringPool.GetString(26596)) || !Data.Tables.Contains(StringTable.StringPool.GetString(26678)))
                )
            {
                // Each early exit sets its own pooled message, so callers can tell the two failure
                // cases apart through errorMessage.
                errorMessage = StringTable.StringPool.GetString(30030);

                return false;
            }

            // A closed booking is refused before anything is read from PIEDS_C, so no amounts
            // change.
            if (IsClosed)
            {
                // As with the missing-data case, the before and after events are not raised on
                // this path.
                errorMessage = StringTable.StringPool.GetString(30157);

                return false;
            }

            // These three footer values are read before RaiseBeforeUpdateAmounts, so handlers that
            // change PIEDS_C during that event do not alter the sens, the newMonaie flag or the
            // decimals used below. Convert throws on DBNull, so the footer cells must hold values.
            int newSens = Convert.ToInt32(PIEDS_C[StringTable.StringPool.GetString(9782)]);
            // Later flips the sign rule per line and the sign of every footer total in the first
            // branch.
            bool newMonaie = Convert.ToBoolean(PIEDS_C[StringTable.StringPool.GetString(26513)]);
            // Rounding precision for all local amounts computed below; converted amounts use
            // Globals.DEC_DEV_C instead.
            int newDecimalesLocal = Convert.ToInt32(PIEDS_C[StringTable.StringPool.GetString(26571)]);
            // Captured once so every line in the first branch uses the same rate; the per-line
            // branches call GetConversion instead.
            double newConversion = Conversion;
            // Fires after the guards have passed, so it is only raised on a call that goes on to
            // return true.
            RaiseBeforeUpdateAmounts();

            // Covers every sens value of 2 or below, including 0 and negatives. A value above 4
            // matches no branch and only reaches the analytic update at the end.
            if (newSens <= 2)
            {
                // sumHT and sumTVA hold signed totals; accTVA only collects line amounts whose
                // code column is empty or whose code is unknown; margin and accTVADev collect only
                // lines matching the configured code.
                double sumHT = 0, sumTVA = 0, accTVA = 0, accTVADev = 0, margin = 0;

                // In all three branches, a line is processed only when its key cell is neither
                // DBNull nor blank after trimming; other lines keep their values and stay out of
                // the totals.
                foreach (DataRow dr in LIGNES_C.Rows)
                {
                    if (dr[StringTable.StringPool.GetString(27826)] != DBNull.Value)
                    {
                        if (dr[StringTable.StringPool.GetString(27826)].ToString().TrimEnd() != "")
                        {
                            // Converts amounts
                            MercatorApi.Api.SmartReplace(dr, StringTable.StringPool.GetString(60299), Math.Round(Convert.ToDouble(dr[StringTable.StringPool.GetString(60286)]) * newConversion, Globals.DEC_DEV_C));
                            // Both converted fields are computed from the values the row holds
                            // before the code lookup and the sign step below.
                            MercatorApi.Api.SmartReplace(dr, StringTable.StringPool.GetString(72176), Math.Round(Convert.ToDouble(dr[StringTable.StringPool.GetString(60733)]) * newConversion, Globals.DEC_DEV_C));

                            // The line's type string decides, together with the new sens and
                            // newMonaie, whether this line's amounts are negated.
                            string t = dr[StringTable.StringPool.GetString(30338)].ToString();

                            // If negative, switch sens, if sens has to be switch
                            int multSens = 1;
                            // Without newMonaie, sens 1 negates lines of the first pooled type and
                            // sens 2 negates lines of the second; with newMonaie the pairing is
                            // swapped. Any other type keeps multSens at 1.
                            if (newMonaie == false)
                            {
                                if ((newSens == 1 && t == StringTable.StringPool.GetString(30349)) || (newSens == 2 && t == StringTable.StringPool.GetString(29574)))
                                    multSens = -1;
                            }
                            else
                            {
                                if ((newSens == 1 && t == StringTable.StringPool.GetString(29574)) || (newSens == 2 && t == StringTable.StringPool.GetString(30349)))
                                    multSens = -1;
                            }

                            // Code TVA
                            string s = dr[StringTable.StringPool.GetString(61836)] == DBNull.Value ? "" : dr[StringTable.StringPool.GetString(61836)].ToString().TrimEnd();

                            // Stays true when the line has no code or an unknown code, so those
                            // lines count towards accTVA.
                            bool empty = true;
                            if (s != "")
                            {
                                // Only the first matching row is used below; the code is passed
                                // through Api.UnquoteSql before being placed into the filter
                                // template.
                                DataRow[] foundrows = TVACODES.Select(
                                string.Format(StringTable.StringPool.GetString(72234), Api.UnquoteSql(s)));
                                // An unknown code is treated as no code: s is cleared so the
                                // line's local amount is zeroed later, and the derived columns are
                                // reset.
                                if (foundrows.Length == 0)
                                {
                                    s = "";
                                    // The code cell itself is only cleared when a booking form
                                    // instance is attached; the derived columns below are reset
                                    // either way.
                                    if (BookingFormInstance != null)
                                    {
                                        MercatorApi.Api.SmartReplace(dr, StringTable.StringPool.GetString(61836), "");
                                    }
                                    MercatorApi.Api.SmartReplace(dr, StringTable.StringPool.GetString(72196), "");
                                    MercatorApi.Api.SmartReplace(dr, StringTable.StringPool.GetString(60784), "");
                                    MercatorApi.Api.SmartReplace(dr, StringTable.StringPool.GetString(60733), 0.0);
                                    MercatorApi.Api.SmartReplace(dr, StringTable.StringPool.GetString(60746), 0.0);
                                    MercatorApi.Api.SmartReplace(dr, StringTable.StringPool.GetString(113837), 0.0);
                                }
                                else
                                {
                                    // The sign of the pooled footer value, still holding its value
                                    // from before this pass, chooses which pair of columns on the
                                    // matching row supplies the rate and the code. It is rewritten
                                    // further down, so this read must stay ahead of that write.
                                    string taux = Convert.ToDouble(PIEDS_C[StringTable.StringPool.GetString(26526)]) >= 0 ? StringTable.StringPool.GetString(96104) : StringTable.StringPool.GetString(96083);
                                    string code = Convert.ToDouble(PIEDS_C[StringTable.StringPool.GetString(26526)]) >= 0 ? StringTable.StringPool.GetString(72272) : StringTable.StringPool.GetString(72251);
                                    // An empty code in the chosen column means this line's local
                                    // amount is also added to accTVA.
                                    empty = foundrows[0][code].ToString() == "";
                                    MercatorApi.Api.SmartReplace(dr, StringTable.StringPool.GetString(72196), foundrows[0][taux]);
                                    MercatorApi.Api.SmartReplace(dr, StringTable.StringPool.GetString(60784), foundrows[0][code]);
                                    // Local amount times the matched percentage, rounded to
                                    // newDecimalesLocal; for example 200 at 21 gives 42. The
                                    // converted figure is then this result times newConversion,
                                    // rounded to DEC_DEV_C.
                                    double montantTVALocal = Math.Round(Convert.ToDouble(dr[StringTable.StringPool.GetString(60733)]) * Convert.ToDouble(foundrows[0][StringTable.StringPool.GetString(113850)]) / 100, newDecimalesLocal);
                                    MercatorApi.Api.SmartReplace(dr, StringTable.StringPool.GetString(60746), montantTVALocal);
                                    MercatorApi.Api.SmartReplace(dr, StringTable.StringPool.GetString(113837), Math.Round(montantTVALocal * newConversion, Globals.DEC_DEV_C));
                                }
                            }
                            else
                            {
                                // A line without a code gets all derived columns reset, including
                                // the local amount, so it adds 0 to sumTVA.
                                MercatorApi.Api.SmartReplace(dr, StringTable.StringPool.GetString(72196), "");
                                MercatorApi.Api.SmartReplace(dr, StringTable.StringPool.GetString(60784), "");
                                MercatorApi.Api.SmartReplace(dr, StringTable.StringPool.GetString(60733), 0.0);
                                MercatorApi.Api.SmartReplace(dr, StringTable.StringPool.GetString(60746), 0.0);
                                MercatorApi.Api.SmartReplace(dr, StringTable.StringPool.GetString(113837), 0.0);
                            }

                            // Compute different new amounts
                            double newMontantDevise = Math.Round(dr[StringTable.StringPool.GetString(60286)] == DBNull.Value ? 0 : multSens * Convert.ToDouble(dr[StringTable.StringPool.GetString(60286)]), newDecimalesLocal);
                            // The local amount counts only when the line still has a code after
                            // the lookup; otherwise it is forced to 0.
                            double newMontantLocal = Math.Round(dr[StringTable.StringPool.GetString(60733)] != DBNull.Value && s != ""
                                                                        ? multSens * Convert.ToDouble(dr[StringTable.StringPool.GetString(60733)])
                                                                        : 0, newDecimalesLocal);

                            // Rows store magnitudes while the totals keep the sign: with multSens
                            // -1 and an amount of 100, the row holds 100 but sumHT drops by 100.
                            MercatorApi.Api.SmartReplace(dr, StringTable.StringPool.GetString(60286), Math.Abs(newMontantDevise));
                            MercatorApi.Api.SmartReplace(dr, StringTable.StringPool.GetString(60733), Math.Abs(newMontantLocal));

                            sumHT += newMontantDevise;
                            sumTVA += newMontantLocal;
                            // Only lines whose code is empty add their signed local amount here;
                            // the total is added to sumHT for the footer figure written further
                            // down.
                            if (empty)
                                accTVA += newMontantLocal;
                            // Margin tracking runs only when this parameter equals the pooled
                            // value. The compared key is built from a pooled prefix and a suffix
                            // chosen by whether newSens is 1, and an empty setting turns tracking
                            // off.
                            if (Globals.ParamsMap[StringTable.StringPool.GetString(113869)] == StringTable.StringPool.GetString(1878))
                            {
                                if (Globals.ParamsMap[StringTable.StringPool.GetString(113890) + (newSens == 1 ? StringTable.StringPool.GetString(113909) : StringTable.StringPool.GetString(12802))] != "")
                                {
                                    if (s == Globals.ParamsMap[StringTable.StringPool.GetString(113890) + (newSens == 1 ? StringTable.StringPool.GetString(113909) : StringTable.StringPool.GetString(12802))])
                                    {
                                        // Uses the converted field written at the top of this
                                        // loop, signed by multSens and rounded to DEC_DEV_C.
                                        margin += Math.Round(dr[StringTable.StringPool.GetString(60299)] == DBNull.Value ? 0 : multSens * Convert.ToDouble(dr[StringTable.StringPool.GetString(60299)]), Globals.DEC_DEV_C);
                                        accTVADev += newMontantDevise;
                                    }
                                }
                            }
                        }
                    }
                }

                // The totals are converted once as sums rather than by adding each line's
                // converted value, so rounding can differ from the sum of the rows.
                double dSumHT = Math.Round(sumHT * newConversion, Globals.DEC_DEV_C);
                double dSumTVA = Math.Round(sumTVA * newConversion, Globals.DEC_DEV_C);
                double dAccTVA = Math.Round(accTVA * newConversion, Globals.DEC_DEV_C);

                // Compares a stored footer value with the new total: if it held 250 while sumHT is
                // 200 and accTVA is 40, the gap is 10 and -10 is written below.
                double doGap = Convert.ToDouble(PIEDS_C[StringTable.StringPool.GetString(62139)]) - (sumHT + accTVA);


                // With newMonaie every footer total is stored negated; without it the signed sums
                // are stored as they are.
                MercatorApi.Api.SmartReplace(PIEDS_C, StringTable.StringPool.GetString(62059), (newMonaie ? -1 : 1) * sumHT);
                MercatorApi.Api.SmartReplace(PIEDS_C, StringTable.StringPool.GetString(113912), (newMonaie ? -1 : 1) * sumTVA);
                // This overwrites the column whose sign was read for each line's lookup above,
                // which is why all lines are processed first.
                MercatorApi.Api.SmartReplace(PIEDS_C, StringTable.StringPool.GetString(26526), (newMonaie ? -1 : 1) * (sumHT + accTVA));
                MercatorApi.Api.SmartReplace(PIEDS_C, StringTable.StringPool.GetString(113933), (newMonaie ? -1 : 1) * dSumHT);
                MercatorApi.Api.SmartReplace(PIEDS_C, StringTable.StringPool.GetString(113954), (newMonaie ? -1 : 1) * dSumTVA);
                MercatorApi.Api.SmartReplace(PIEDS_C, StringTable.StringPool.GetString(113975), (newMonaie ? -1 : 1) * (dSumHT + dAccTVA));
                MercatorApi.Api.SmartReplace(PIEDS_C, StringTable.StringPool.GetString(72334), -doGap);

                // The margin columns are optional in PIEDS_C, so each is written only if the
                // footer table defines it.
                if (Globals.ParamsMap[StringTable.StringPool.GetString(113869)] == StringTable.StringPool.GetString(1878))
                {
                    if (PIEDS_C.Table.Columns.Contains(StringTable.StringPool.GetString(113996)))
                    {
                        MercatorApi.Api.SmartReplace(PIEDS_C, StringTable.StringPool.GetString(113996), Math.Round(margin * newConversion, Globals.DEC_DEV_C));
                    }
                    if (PIEDS_C.Table.Columns.Contains(StringTable.StringPool.GetString(114015)))
                    {
                        MercatorApi.Api.SmartReplace(PIEDS_C, StringTable.StringPool.GetString(114015), margin);
                    }
                }
            }
            else if (newSens == 3)
            {
                // Holds the sum of the line amounts in this branch, with no sign change applied to
                // them.
                double sum = 0;

                foreach (DataRow dr in LIGNES_C.Rows)
                {
                    if (dr[StringTable.StringPool.GetString(27826)] != DBNull.Value)
                    {
                        if (dr[StringTable.StringPool.GetString(27826)].ToString().TrimEnd() != "")
                        {

                            // Each line uses its own rate from GetConversion rather than the
                            // booking-wide newConversion.
                            double conv = GetConversion(dr);

                            // Code TVA
                            string s = dr[StringTable.StringPool.GetString(61836)] == DBNull.Value ? "" : dr[StringTable.StringPool.GetString(61836)].ToString().TrimEnd();
                            // The lookup matches the first branch, except that an unknown code is
                            // always cleared on the row, with or without a form instance.
                            if (s != "")
                            {
                                DataRow[] foundrows = TVACODES.Select(
                                string.Format(StringTable.StringPool.GetString(72234), Api.UnquoteSql(s)));
                                if (foundrows.Length == 0)
                                {
                                    s = "";
                                    MercatorApi.Api.SmartReplace(dr, StringTable.StringPool.GetString(61836), "");
                                    MercatorApi.Api.SmartReplace(dr, StringTable.StringPool.GetString(72196), "");
                                    MercatorApi.Api.SmartReplace(dr, StringTable.StringPool.GetString(60784), "");
                                    MercatorApi.Api.SmartReplace(dr, StringTable.StringPool.GetString(60733), 0.0);
                                    MercatorApi.Api.SmartReplace(dr, StringTable.StringPool.GetString(60746), 0.0);
                                    MercatorApi.Api.SmartReplace(dr, StringTable.StringPool.GetString(113837), 0.0);
                                }
                                else
                                {
                                    // Here the sign of the row's own amount picks the column pair:
                                    // a negative amount takes the first pair, zero or positive the
                                    // second.
                                    string taux = Convert.ToDouble(dr[StringTable.StringPool.GetString(60286)]) < 0 ? StringTable.StringPool.GetString(96104) : StringTable.StringPool.GetString(96083);
                                    string code = Convert.ToDouble(dr[StringTable.StringPool.GetString(60286)]) < 0 ? StringTable.StringPool.GetString(72272) : StringTable.StringPool.GetString(72251);
                                    MercatorApi.Api.SmartReplace(dr, StringTable.StringPool.GetString(72196), foundrows[0][taux]);
                                    MercatorApi.Api.SmartReplace(dr, StringTable.StringPool.GetString(60784), foundrows[0][code]);
                                    // Same percentage rule as the first branch, but the converted
                                    // figure uses this line's own rate.
                                    double montantTVALocal = Math.Round(Convert.ToDouble(dr[StringTable.StringPool.GetString(60733)]) * Convert.ToDouble(foundrows[0][StringTable.StringPool.GetString(113850)]) / 100, newDecimalesLocal);
                                    MercatorApi.Api.SmartReplace(dr, StringTable.StringPool.GetString(60746), montantTVALocal);
                                    MercatorApi.Api.SmartReplace(dr, StringTable.StringPool.GetString(113837), Math.Round(montantTVALocal * conv, Globals.DEC_DEV_C));
                                }
                            }
                            else
                            {
                                // A line with no code has its local amount and derived columns
                                // reset, matching the unknown-code path.
                                MercatorApi.Api.SmartReplace(dr, StringTable.StringPool.GetString(72196), "");
                                MercatorApi.Api.SmartReplace(dr, StringTable.StringPool.GetString(60784), "");
                                MercatorApi.Api.SmartReplace(dr, StringTable.StringPool.GetString(60733), 0.0);
                                MercatorApi.Api.SmartReplace(dr, StringTable.StringPool.GetString(60746), 0.0);
                                MercatorApi.Api.SmartReplace(dr, StringTable.StringPool.GetString(113837), 0.0);
                            }

                            // Compute different new amounts
                            MercatorApi.Api.SmartReplace(dr, StringTable.StringPool.GetString(60299), Math.Round(Api.ConvertToDouble(dr[StringTable.StringPool.GetString(60286)]) * conv, Globals.DEC_DEV_C));
                            // Uses Api.ConvertToDouble, applied to the local amount after the code
                            // step, so a zeroed amount gives a zero converted field.
                            MercatorApi.Api.SmartReplace(dr, StringTable.StringPool.GetString(72176), Math.Round(Api.ConvertToDouble(dr[StringTable.StringPool.GetString(60733)]) * conv, Globals.DEC_DEV_C));

                            // Lines keep their sign here; nothing is made absolute in this branch.
                            sum += Api.ConvertToDouble(dr[StringTable.StringPool.GetString(60286)]);
                        }
                    }
                }

                // The footer value is added to the line sum, not replaced by it, so the result
                // depends on what PIEDS_C already held.
                double newMontantHT = Convert.ToDouble(PIEDS_C[StringTable.StringPool.GetString(62059)]) + sum;
                MercatorApi.Api.SmartReplace(PIEDS_C, StringTable.StringPool.GetString(25961), newMontantHT);

                // The second footer column follows the new total only when the SEQUENC flag is
                // false.
                if (!Convert.ToBoolean(SEQUENC[StringTable.StringPool.GetString(76997)]))
                {
                    MercatorApi.Api.SmartReplace(PIEDS_C, StringTable.StringPool.GetString(25940), newMontantHT);
                }
                // Converted from the footer values as they stand, not from newMontantHT, so only
                // the columns written above change in this branch.
                double dNewMontantHT = Math.Round(Convert.ToDouble(PIEDS_C[StringTable.StringPool.GetString(62059)]) * newConversion, Globals.DEC_DEV_C);
                MercatorApi.Api.SmartReplace(PIEDS_C, StringTable.StringPool.GetString(113933), dNewMontantHT);

                double dNewMontantTVA = Math.Round(Convert.ToDouble(PIEDS_C[StringTable.StringPool.GetString(26526)]) * newConversion, Globals.DEC_DEV_C);
                MercatorApi.Api.SmartReplace(PIEDS_C, StringTable.StringPool.GetString(113975), dNewMontantTVA);
            }
            else if (newSens == 4)
            {
                // This branch alone checks LIGNES_C for null; when it is null, no line or footer
                // total changes.
                if (LIGNES_C != null)
                {
                    // Local and converted totals are kept per side; the converted ones add each
                    // line's rounded value, unlike the first branch.
                    double sumDebit = 0;
                    double sumCredit = 0;

                    double sumDebitDev = 0;
                    double sumCreditDev = 0;

                    foreach (DataRow dr in LIGNES_C.Rows)
                    {
                        if (dr[StringTable.StringPool.GetString(27826)] != DBNull.Value)
                        {
                            if (dr[StringTable.StringPool.GetString(27826)].ToString().TrimEnd() != "")
                            {
                                // Per-line rate, as in the sens 3 branch.
                                double conv = GetConversion(dr);

                                // The type decides the side: the first pooled value goes to debit,
                                // every other value, including unknown ones, goes to credit.
                                string t = dr[StringTable.StringPool.GetString(30338)].ToString();
                                // Both extras stay 0 unless the line's code has an empty code
                                // column for the line's own sens.
                                double newMontantHTLocalDebit = 0;
                                double newMontantHTLocalCredit = 0;
                                // Code TVA
                                string s = dr[StringTable.StringPool.GetString(61836)] == DBNull.Value ? "" : dr[StringTable.StringPool.GetString(61836)].ToString().TrimEnd();
                                if (s != "")
                                {
                                    DataRow[] foundrows = TVACODES.Select(
                                    string.Format(StringTable.StringPool.GetString(72234), Api.UnquoteSql(s)));
                                    if (foundrows.Length == 0)
                                    {
                                        s = "";
                                        MercatorApi.Api.SmartReplace(dr, StringTable.StringPool.GetString(61836), "");
                                        MercatorApi.Api.SmartReplace(dr, StringTable.StringPool.GetString(72196), "");
                                        MercatorApi.Api.SmartReplace(dr, StringTable.StringPool.GetString(60784), "");
                                        MercatorApi.Api.SmartReplace(dr, StringTable.StringPool.GetString(60733), 0.0);
                                        MercatorApi.Api.SmartReplace(dr, StringTable.StringPool.GetString(60746), 0.0);
                                        MercatorApi.Api.SmartReplace(dr, StringTable.StringPool.GetString(113837), 0.0);
                                    }
                                    else
                                    {
                                        // Both code columns are read up front so the empty test
                                        // below can check the one that belongs to this row's sens.
                                        string codeSens1 = foundrows[0][StringTable.StringPool.GetString(72272)].ToString();
                                        string codeSens2 = foundrows[0][StringTable.StringPool.GetString(72251)].ToString();
                                        // The row's own integer value picks the column pair: 1
                                        // takes the first pair, any other value the second.
                                        int sens = Convert.ToInt32(dr[StringTable.StringPool.GetString(114034)]);
                                        string aStaux = sens == 1 ? StringTable.StringPool.GetString(96104) : StringTable.StringPool.GetString(96083);
                                        string aScode = sens == 1 ? StringTable.StringPool.GetString(72272) : StringTable.StringPool.GetString(72251);
                                        MercatorApi.Api.SmartReplace(dr, StringTable.StringPool.GetString(72196), foundrows[0][aStaux]);
                                        MercatorApi.Api.SmartReplace(dr, StringTable.StringPool.GetString(60784), foundrows[0][aScode]);
                                        // When the code column for this sens is empty, the local
                                        // amount is added to the matching side's total along with
                                        // the line amount.
                                        if ((sens == 1 && codeSens1 == "") || (sens == 2 && codeSens2 == ""))
                                        {
                                            if (t == StringTable.StringPool.GetString(30349))
                                            {
                                                newMontantHTLocalDebit = Convert.ToDouble(dr[StringTable.StringPool.GetString(60733)]);
                                            }
                                            else if (t == StringTable.StringPool.GetString(29574))
                                            {
                                                newMontantHTLocalCredit = Convert.ToDouble(dr[StringTable.StringPool.GetString(60733)]);
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // Uncoded lines are reset like in the other branches and add
                                    // nothing extra to either side.
                                    MercatorApi.Api.SmartReplace(dr, StringTable.StringPool.GetString(72196), "");
                                    MercatorApi.Api.SmartReplace(dr, StringTable.StringPool.GetString(60784), "");
                                    MercatorApi.Api.SmartReplace(dr, StringTable.StringPool.GetString(60733), 0.0);
                                    MercatorApi.Api.SmartReplace(dr, StringTable.StringPool.GetString(60746), 0.0);
                                    MercatorApi.Api.SmartReplace(dr, StringTable.StringPool.GetString(113837), 0.0);
                                }

                                if (t == StringTable.StringPool.GetString(30349))
                                {
                                    // Example: a debit line of 100 with an extra 21 at a rate of
                                    // 1.5 adds 121 to sumDebit and 181.5 to sumDebitDev.
                                    sumDebit += Convert.ToDouble(dr[StringTable.StringPool.GetString(60286)]) + newMontantHTLocalDebit;
                                    sumDebitDev += Math.Round((Convert.ToDouble(dr[StringTable.StringPool.GetString(60286)]) + newMontantHTLocalDebit) * conv, Globals.DEC_DEV_C);
                                }
                                else
                                {
                                    sumCredit += Convert.ToDouble(dr[StringTable.StringPool.GetString(60286)]) + newMontantHTLocalCredit;
                                    sumCreditDev += Math.Round((Convert.ToDouble(dr[StringTable.StringPool.GetString(60286)]) + newMontantHTLocalCredit) * conv, Globals.DEC_DEV_C);
                                }

                                // Compute different new amounts
                                if (Convert.ToInt32(dr[StringTable.StringPool.GetString(60851)]) != 89)
                                    MercatorApi.Api.SmartReplace(dr, StringTable.StringPool.GetString(60299), Math.Round(Convert.ToDouble(dr[StringTable.StringPool.GetString(60286)]) * conv, Globals.DEC_DEV_C));
                                MercatorApi.Api.SmartReplace(dr, StringTable.StringPool.GetString(72176), Math.Round(Convert.ToDouble(dr[StringTable.StringPool.GetString(60733)]) * conv, Globals.DEC_DEV_C));
                            }
                        }
                    }

                    // Debit and credit totals go into two separate footer columns, followed by
                    // their conversions at newConversion.
                    MercatorApi.Api.SmartReplace(PIEDS_C, StringTable.StringPool.GetString(62059), sumDebit);
                    MercatorApi.Api.SmartReplace(PIEDS_C, StringTable.StringPool.GetString(26526), sumCredit);

                    double newMontantHTDebit = Math.Round(sumDebit * newConversion, Globals.DEC_DEV_C);
                    MercatorApi.Api.SmartReplace(PIEDS_C, StringTable.StringPool.GetString(113933), newMontantHTDebit);
                    double newMontantHTCredit = Math.Round(sumCredit * newConversion, Globals.DEC_DEV_C);
                    MercatorApi.Api.SmartReplace(PIEDS_C, StringTable.StringPool.GetString(113975), newMontantHTCredit);
                    // Net figure is credit minus debit: credit 500 and debit 350 store 150.
                    MercatorApi.Api.SmartReplace(PIEDS_C, StringTable.StringPool.GetString(25961), sumCredit - sumDebit);

                    // The converted net is written only when the line field list contains this
                    // pooled key, and it adds the result of a DataTable.Compute aggregate over
                    // LIGNES_C to the per-line converted difference.
                    bool hasField = Accounting.FieldListLignes.ContainsKey(StringTable.StringPool.GetString(29534));
                    if (hasField)
                    {
                        // Api.ConvertToDouble handles whatever Compute returns, including DBNull
                        // when no row matches the filter.
                        double computedTotal = Api.ConvertToDouble(LIGNES_C.Compute(StringTable.StringPool.GetString(114055), StringTable.StringPool.GetString(114072)));
                        MercatorApi.Api.SmartReplace(PIEDS_C, StringTable.StringPool.GetString(61780), sumCreditDev - sumDebitDev + computedTotal);
                    }
                }
            }
            // Runs after any branch, including when newSens matched none of them.
            if (LIGNES_C_ANA != null)
            {
                foreach (DataRow dr in LIGNES_C_ANA.Rows)
                {
                    double newMontantLocal = Convert.ToDouble(dr[StringTable.StringPool.GetString(60286)]);
                    // Uses the Conversion property directly, not the per-line rate, rounded to
                    // DEC_DEV_C.
                    MercatorApi.Api.SmartReplace(dr, StringTable.StringPool.GetString(60299), Math.Round(newMontantLocal * Conversion, Globals.DEC_DEV_C));
                }
            }

            // Raised only on the successful path, after all line and footer updates have been
            // applied.
            RaiseAfterUpdateAmounts();
            return true;
        }
    }
}
