/*
 * Imports bank statement files, matches their lines to the accounts the user picks, checks account
 * balances and runs a configurable sequence of recognition steps before opening an
 * AccountingBankCodaForm on the result. All of it happens in the static ShowStatic, which builds
 * one DataSet: an embedded XML resource gives the table layout, BankStatementImporter fills it,
 * and the dialogs and filters that follow prune and annotate its tables in place. Most pruning
 * steps mark unwanted rows with the value StringPool 1048897 and then delete them through a Select
 * filter, so the order of these mark-and-remove steps matters. Cancelling any of its dialogs, an
 * import with no rows or a null result from the balance or routing query ends the method without
 * opening a form.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Data;
using System.Windows.Forms;
using MercatorApi;
using MercatorController;
using RennoRio._BaseClasses;
using RennoRio.Forms.Param;
using RennoRio.Validators;
using System.Reflection;
using Dialogs2;

namespace RennoRio.Forms.Accounting
{
    public partial class AccountingBankCodaForm:BaseForm
    {
        #region Static methods

        /// <summary>
        /// Entry point that either reuses an open instance or runs the whole import pipeline. It
        /// takes no arguments and reads its settings from Globals.ParamsMap; keys such as 249840
        /// are indexed directly, without the ContainsKey guard used for 1048749, so they must be
        /// present.
        /// </summary>
        public static void ShowStatic()
        {
            // Only one instance is allowed: if any open form is an AccountingBankCodaForm it is
            // brought to the front and nothing is imported.
            foreach (Form f in Application.OpenForms)
            {
                if (f is AccountingBankCodaForm)
                {
                    f.BringToFront();
                    return;
                }
            }
            #region formulaireTest
            DataSet xmlDataSet = null;
            // The selection dialog supplies AccountTable, the accounts the import is matched
            // against; it is disposed in the outer finally, after which only xmlDataSet is used.
            IbanSelectionForm cnabSelectForm = new IbanSelectionForm();
            try
            {
                if (cnabSelectForm.ShowDialog(Globals.ScreenWindow) != DialogResult.OK)
                {
                    return;
                }

                // Select returns an array, so rows can be removed while looping over it, whereas
                // removing from Rows inside a foreach over Rows would throw. The same filter
                // 537527 is applied again later to the imported table 1048882.
                foreach (DataRow dr in cnabSelectForm.AccountTable.Select(StringPool.GetString(537527)))
                {
                    cnabSelectForm.AccountTable.Rows.Remove(dr);
                }

                xmlDataSet = new DataSet();
                Stream testAbn;
                // The embedded XML resource gives xmlDataSet its tables and columns before the
                // importer fills them; a read error is shown to the user and ends the method, and
                // the stream is disposed either way.
                testAbn = Assembly.GetExecutingAssembly().GetManifestResourceStream(StringPool.GetString(1048576));
                try
                {
                    xmlDataSet.ReadXml(testAbn);
                }
                catch (Exception ex)
                {
                    Dialogs.Stop(ex.Message);
                    return;
                }
                finally
                {
                    if (testAbn != null)
                        testAbn.Dispose();
                }
                // A distinct copy of AccountTable's column 1006624 is added as table 1048706, so
                // the selected accounts travel inside xmlDataSet into whichever importer runs.
                DataTable x = new DataView(cnabSelectForm.AccountTable).ToTable(true, StringPool.GetString(1006624));
                x.TableName = StringPool.GetString(1048706);
                xmlDataSet.Tables.Add(x);

                // The reader setting decides which importer runs. When it equals 131040 the user
                // is asked to pick one; the two dialogs differ only in button order, chosen by
                // whether parameter 249840 equals 361300, so at most one of them appears.
                string reader = "";
                if (Globals.ParamsMap.ContainsKey(StringPool.GetString(1048749)))
                {
                    reader = Globals.ParamsMap[StringPool.GetString(1048749)];
                    if (reader == StringPool.GetString(131040))
                    {
                        if (Globals.ParamsMap[StringPool.GetString(249840)] != StringPool.GetString(361300))
                        {
                            int ans = Dialogs.Answer3Buttons(
                                _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1048770),
                                StringPool.GetString(1048797),
                                StringPool.GetString(1048832)), StringPool.GetString(756538),
                                StringPool.GetString(1048871), Api.Iif_langue(Globals.Langue, 1));
                            // Button 3 cancels the import; in this layout button 1 is the 756538
                            // label, and any other answer picks 1048871.
                            if (ans == 3)
                                return;
                            if (ans == 1)
                                reader = StringPool.GetString(756538);
                            else
                                reader = StringPool.GetString(1048871);
                        }
                    }
                    if (reader == StringPool.GetString(131040))
                    {
                        if (Globals.ParamsMap[StringPool.GetString(249840)] == StringPool.GetString(361300))
                        {
                            int ans = Dialogs.Answer3Buttons(
                                _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1048770),
                                StringPool.GetString(1048797),
                                StringPool.GetString(1048832)),
                                StringPool.GetString(1048871), StringPool.GetString(756538),
                                Api.Iif_langue(Globals.Langue, 1));
                            // Here the two labels are swapped, so button 2 picks 756538 and button
                            // 1 picks 1048871; the same label yields the same reader in both
                            // layouts.
                            if (ans == 3)
                                return;
                            if (ans == 2)
                                reader = StringPool.GetString(756538);
                            else
                                reader = StringPool.GetString(1048871);
                        }
                    }
                }

                // ImportRecordFiles runs when parameter 249840 is 249857 or the reader is 756538;
                // only otherwise do 361300 or reader 1048871 lead to ImportTextFiles. Any other
                // combination ends the method without importing anything.
                if (Globals.ParamsMap[StringPool.GetString(249840)] == StringPool.GetString(249857) || reader == StringPool.GetString(756538))
                {
                    BankStatementImporter.ImportRecordFiles(xmlDataSet);
                }
                else if (Globals.ParamsMap[StringPool.GetString(249840)] == StringPool.GetString(361300) || reader == StringPool.GetString(1048871))
                {
                    BankStatementImporter.ImportTextFiles(xmlDataSet);
                }
                else
                    return;


                // An import that leaves table 1048882 empty stops here with the three-language
                // message picked by Globals.Langue.
                if (xmlDataSet.Tables[StringPool.GetString(1048882)].Rows.Count == 0)
                {
                    Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1009335),
                        StringPool.GetString(1009376),
                        StringPool.GetString(1009431)));
                    return;
                }

                // Only when the record importer was reached through the reader choice rather than
                // parameter 249857, the text 100433 is removed from every account in column 27826,
                // so the account lookups below compare the accounts in that form.
                if (Globals.ParamsMap[StringPool.GetString(249840)] != StringPool.GetString(249857))
                {
                    if (reader == StringPool.GetString(756538))
                    {
                        foreach (DataRow dr in cnabSelectForm.AccountTable.Rows)
                        {
                            dr[StringPool.GetString(27826)] = dr[StringPool.GetString(27826)].ToString().Replace(StringPool.GetString(100433), "");
                        }
                    }
                }
                // Each 1048882 row whose account matches a selected account (filter 1037933, value
                // passed through Api.UnquoteSql) gets flag 25986 and inherits 1045186 and 1045089
                // from the first matching account row; unmatched rows keep their imported values.
                foreach (DataRow dr in xmlDataSet.Tables[StringPool.GetString(1048882)].Rows)
                {
                    DataRow[] rows = cnabSelectForm.AccountTable.Select(string.Format(StringPool.GetString(1037933),
                        Api.UnquoteSql(dr[StringPool.GetString(27826)].ToString())));
                    if (rows.Length > 0)
                    {
                        dr[StringPool.GetString(25986)] = true;
                        dr[StringPool.GetString(1045186)] = rows[0][StringPool.GetString(1045186)];
                        dr[StringPool.GetString(1045089)] = rows[0][StringPool.GetString(1045089)];
                    }
                }
                // Rows of table 1036783 whose account was not selected are marked with 1048897 in
                // 27826 and then removed with filter 1048924.
                foreach (DataRow dr in xmlDataSet.Tables[StringPool.GetString(1036783)].Rows)
                {
                    DataRow[] rows = cnabSelectForm.AccountTable.Select(string.Format(StringPool.GetString(1037933),
                        Api.UnquoteSql(dr[StringPool.GetString(27826)].ToString())));
                    if (rows.Length == 0)
                    {
                        dr[StringPool.GetString(27826)] = StringPool.GetString(1048897);
                    }
                }
                foreach (DataRow dr in xmlDataSet.Tables[StringPool.GetString(1036783)].Select(StringPool.GetString(1048924)))
                {
                    xmlDataSet.Tables[StringPool.GetString(1036783)].Rows.Remove(dr);
                }
                // Rows of 1047543 with no 1048882 row for their 1045201 value are marked in
                // 1045201 itself, which is why a different removal filter, 1049024, follows.
                foreach (DataRow dr in xmlDataSet.Tables[StringPool.GetString(1047543)].Rows)
                {
                    DataRow[] rows = xmlDataSet.Tables[StringPool.GetString(1048882)].Select(string.Format(StringPool.GetString(1048969), dr[StringPool.GetString(1045201)]));
                    if (rows.Length == 0)
                    {
                        dr[StringPool.GetString(1045201)] = StringPool.GetString(1048897);
                    }
                }
                foreach (DataRow dr in xmlDataSet.Tables[StringPool.GetString(1047543)].Select(StringPool.GetString(1049024)))
                {
                    xmlDataSet.Tables[StringPool.GetString(1047543)].Rows.Remove(dr);
                }

                // Remaining 1047543 rows that have a 1048882 row under filter 1049071 get flag
                // 1049126; this runs before the 537527 removal below, so rows about to be dropped
                // still count here.
                foreach (DataRow dr in xmlDataSet.Tables[StringPool.GetString(1047543)].Rows)
                {
                    DataRow[] rows = xmlDataSet.Tables[StringPool.GetString(1048882)].Select(string.Format(StringPool.GetString(1049071), dr[StringPool.GetString(1045201)]));
                    if (rows.Length > 0)
                    {
                        dr[StringPool.GetString(1049126)] = true;
                    }
                }

                // The 537527 filter that pruned AccountTable is now applied to 1048882, after the
                // 1047543 flags have been set from those rows.
                foreach (DataRow dr in xmlDataSet.Tables[StringPool.GetString(1048882)].Select(StringPool.GetString(537527)))
                {
                    xmlDataSet.Tables[StringPool.GetString(1048882)].Rows.Remove(dr);
                }

                // Every remaining 1047543 row gets 25986 set before the grid dialog is shown.
                foreach (DataRow dr in xmlDataSet.Tables[StringPool.GetString(1047543)].Rows)
                {
                    dr[StringPool.GetString(25986)] = true;
                }

                // If the filtering left nothing in 1047543, the same no-data message is shown and
                // the method ends.
                if (xmlDataSet.Tables[StringPool.GetString(1047543)].Rows.Count == 0)
                {
                    Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1009335),
                        StringPool.GetString(1009376),
                        StringPool.GetString(1009431)));
                    return;

                }
            }
            finally
            {
                // Disposing here is possible because nothing after this block touches
                // cnabSelectForm; the accounts it supplied are already copied into xmlDataSet.
                if (cnabSelectForm != null)
                    cnabSelectForm.Dispose();
            }

            // GridDialog works on xmlDataSet itself, so the edits made in it remain in the data
            // set after fd.Dispose.
            GridDialog fd = new GridDialog(xmlDataSet);
            try
            {
                fd.ShowDialog(Globals.ScreenWindow);
                if (fd.DialogResult != DialogResult.OK)
                {
                    return;
                }
                // Filter 140225 selects the 1047543 rows kept after the dialog; if none are kept,
                // nothing is imported.
                DataRow[] drsX = xmlDataSet.Tables[StringPool.GetString(1047543)].Select(StringPool.GetString(140225));
                if (drsX.Length == 0)
                {
                    return;
                }

                // Rows of 1048882, and then of 1036783, whose 1045201 no longer matches a 1047543
                // row under filter 1048969 are marked in 27826 and removed, so only lines tied to
                // kept 1047543 rows continue.
                foreach (DataRow dra in xmlDataSet.Tables[StringPool.GetString(1048882)].Rows)
                {
                    DataRow[] draws = xmlDataSet.Tables[StringPool.GetString(1047543)].Select(string.Format(StringPool.GetString(1048969),
                        Api.UnquoteSql(dra[StringPool.GetString(1045201)].ToString())));
                    if (draws.Length == 0)
                    {
                        dra[StringPool.GetString(27826)] = StringPool.GetString(1048897);
                    }
                }

                foreach (DataRow dr in xmlDataSet.Tables[StringPool.GetString(1048882)].Select(StringPool.GetString(1048924)))
                {
                    xmlDataSet.Tables[StringPool.GetString(1048882)].Rows.Remove(dr);
                }

                foreach (DataRow dra in xmlDataSet.Tables[StringPool.GetString(1036783)].Rows)
                {
                    DataRow[] draws = xmlDataSet.Tables[StringPool.GetString(1047543)].Select(string.Format(StringPool.GetString(1048969),
                        Api.UnquoteSql(dra[StringPool.GetString(1045201)].ToString())));
                    if (draws.Length == 0)
                    {
                        dra[StringPool.GetString(27826)] = StringPool.GetString(1048897);
                    }
                }

                foreach (DataRow dr in xmlDataSet.Tables[StringPool.GetString(1036783)].Select(StringPool.GetString(1048924)))
                {
                    xmlDataSet.Tables[StringPool.GetString(1036783)].Rows.Remove(dr);
                }
            }
            finally
            {
                fd.Dispose();
            }
            #endregion testéfourmulair


            #region Account balances
            // Each distinct pair of account 27826 and 1045201 in 1036783 is checked once with
            // query 1049145, passing the account and the value Api.JustFName returns for 1045201.
            DataView dataView = new DataView(xmlDataSet.Tables[StringPool.GetString(1036783)]);
            DataTable baseTable = dataView.ToTable(true, new string[] { StringPool.GetString(27826), StringPool.GetString(1045201) });
            string sqlstring = StringPool.GetString(1049145);
            foreach (DataRow dr in baseTable.Rows)
            {
                DataSet linktoproducts = Api.Zselect(Globals.RepDataValue, sqlstring, new MercatorSqlParam(StringPool.GetString(93455), dr[StringPool.GetString(27826)], System.Data.SqlDbType.Char), new MercatorSqlParam(StringPool.GetString(1049697), Api.JustFName(dr[StringPool.GetString(1045201)].ToString()), System.Data.SqlDbType.Char));
                // A null result ends the method; only Rows[0] is read, so the query has to return
                // a row for every pair.
                if (linktoproducts == null)
                    return;
                // When the first row's 1049716 column is true, every 1036783 row of that pair
                // under filter 1049739 is dropped.
                if (Convert.ToBoolean(linktoproducts.Tables[0].Rows[0][StringPool.GetString(1049716)]))
                {
                    foreach (DataRow dr1 in xmlDataSet.Tables[StringPool.GetString(1036783)].Select(string.Format(StringPool.GetString(1049739), Api.UnquoteSql(dr[StringPool.GetString(27826)].ToString()), dr[StringPool.GetString(1045201)])))
                    {
                        xmlDataSet.Tables[StringPool.GetString(1036783)].Rows.Remove(dr1);
                    }
                }
            }


            // Accounts in 1048882 left with no 1036783 rows under filter 1049808 are marked and
            // removed, so the summary table built next lists only accounts that still have lines.
            foreach (DataRow dr in xmlDataSet.Tables[StringPool.GetString(1048882)].Rows)
            {
                DataRow[] drs = xmlDataSet.Tables[StringPool.GetString(1036783)].Select(string.Format(StringPool.GetString(1049808), Api.UnquoteSql(dr[StringPool.GetString(27826)].ToString())));
                if (drs.Length == 0)
                {
                    dr[StringPool.GetString(27826)] = StringPool.GetString(1048897);
                }
            }
            foreach (DataRow dr in xmlDataSet.Tables[StringPool.GetString(1048882)].Select(StringPool.GetString(1048924)))
            {
                xmlDataSet.Tables[StringPool.GetString(1048882)].Rows.Remove(dr);
            }

            // dt gets one row per distinct account 27826 of 1048882; the eight added columns are
            // filled per account in the loop below before dt joins the data set as 1036804.
            DataView dv = new DataView(xmlDataSet.Tables[StringPool.GetString(1048882)]);
            DataTable dt = dv.ToTable(true, new string[] { StringPool.GetString(27826) });
            dt.TableName = StringPool.GetString(1036804);

            dt.Columns.Add(StringPool.GetString(23616), typeof(System.String));
            dt.Columns.Add(StringPool.GetString(1045089), typeof(System.String));
            dt.Columns.Add(StringPool.GetString(1045186), typeof(System.String));
            // The two date columns are typed DateTime, so the Compute results stored in them can
            // be read back with Convert.ToDateTime for the date filter.
            dt.Columns.Add(StringPool.GetString(1049837), typeof(System.DateTime));
            dt.Columns.Add(StringPool.GetString(1049856), typeof(System.DateTime));
            dt.Columns.Add(StringPool.GetString(443396), typeof(decimal));
            dt.Columns.Add(StringPool.GetString(1037958), typeof(decimal));
            dt.Columns.Add(StringPool.GetString(83515), typeof(System.String));

            foreach (DataRow dr in dt.Rows)
            {
                DataRow[] drsX=xmlDataSet.Tables[StringPool.GetString(1048882)].Select(string.Format(StringPool.GetString(1037933),
                    Api.UnquoteSql(dr[StringPool.GetString(27826)].ToString())));
                // Column 23616 is a label: the first matching row's 27826, 1045186 and 71970
                // joined by 5243, followed by 1049875 wrapped in 16805 and 16911 when that value
                // is not empty.
                dr[StringPool.GetString(23616)] = drsX[0][StringPool.GetString(27826)].ToString()
                    + StringPool.GetString(5243) + drsX[0][StringPool.GetString(1045186)].ToString() + StringPool.GetString(5243) + drsX[0][StringPool.GetString(71970)].ToString()
                    + (drsX[0][StringPool.GetString(1049875)].ToString() == "" ? "" : StringPool.GetString(16805) + drsX[0][StringPool.GetString(1049875)].ToString() + StringPool.GetString(16911));
                // When the first 14 characters pass HasValidCheckDigit they are replaced by
                // xIbanFromBban of those characters and the rest is appended unchanged; a
                // 30-character label becomes the converted prefix plus its last 16 characters.
                // Shorter labels stay as built.
                if (dr[StringPool.GetString(23616)].ToString().Length >= 14)
                {
                    if (ControlValidator.HasValidCheckDigit(dr[StringPool.GetString(23616)].ToString().Substring(0,14)))
                    {
                        dr[StringPool.GetString(23616)] = xFunctions.xIbanFromBban(dr[StringPool.GetString(23616)].ToString().Substring(0, 14), true)+dr[StringPool.GetString(23616)].ToString().Substring(14);
                    }
                }

                dr[StringPool.GetString(1045089)] = drsX[0][StringPool.GetString(1045089)];
                dr[StringPool.GetString(1045186)] = drsX[0][StringPool.GetString(1045186)];
                // 1049837 and 1049856 are computed with expressions 1049894 and 1049915 over this
                // account's 1048882 rows only, using the same 1037933 filter.
                dr[StringPool.GetString(1049837)] = xmlDataSet.Tables[StringPool.GetString(1048882)].Compute(StringPool.GetString(1049894),
                    string.Format(StringPool.GetString(1037933),
                        Api.UnquoteSql(dr[StringPool.GetString(27826)].ToString())));
                dr[StringPool.GetString(1049856)] = xmlDataSet.Tables[StringPool.GetString(1048882)].Compute(StringPool.GetString(1049915), 
                    string.Format(StringPool.GetString(1037933),
                        Api.UnquoteSql(dr[StringPool.GetString(27826)].ToString())));
                // 83515 is looked up from the first matching row's 1045186 and trimmed, because it
                // is the key for the 1037958 lookup.
                dr[StringPool.GetString(83515)] = xFunctions.xLookUpString(StringPool.GetString(26678), StringPool.GetString(94174), drsX[0][StringPool.GetString(1045186)], StringPool.GetString(27813)).TrimEnd();

                // drsX is reselected as this account's rows whose date matches 1049856 under
                // filter 1049936, and 443396 comes from the first of them.
                drsX = xmlDataSet.Tables[StringPool.GetString(1048882)].Select(string.Format(StringPool.GetString(1049936),Api.UnquoteSql(dr[StringPool.GetString(27826)].ToString()),Api.DateTimeSelectString(Convert.ToDateTime(dr[StringPool.GetString(1049856)]))));
                dr[StringPool.GetString(443396)] = drsX[0][StringPool.GetString(443396)];
                // 1037958 holds the negated looked-up value, so it can be compared directly with
                // 443396.
                dr[StringPool.GetString(1037958)] = -xFunctions.xLookUpDouble(StringPool.GetString(104453), StringPool.GetString(104460), dr[StringPool.GetString(83515)].ToString(), StringPool.GetString(77025));

                // Both values are rounded to Globals.DEC_DEV_C decimals first; with 2 decimals,
                // 100.004 and 100.001 both give 100.00 and no question is asked. A difference
                // shows both amounts formatted with Globals.PictCpta, and Cancel ends the whole
                // method.
                if (Math.Round(Convert.ToDouble(dr[StringPool.GetString(443396)]), Globals.DEC_DEV_C) != Math.Round(Convert.ToDouble(dr[StringPool.GetString(1037958)]), Globals.DEC_DEV_C))
                {
                    if (!Dialogs.AnswerOkCancel(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1050001), StringPool.GetString(1050122), StringPool.GetString(1050264)) + StringPool.GetString(926735) + dr[StringPool.GetString(23616)].ToString() + StringPool.GetString(926735) +
                    _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1050396), StringPool.GetString(1050411), StringPool.GetString(1050432)) + Api.Transform(Convert.ToDouble(dr[StringPool.GetString(443396)]), Globals.PictCpta) + StringPool.GetString(1050453) +
                    Api.Transform(Convert.ToDouble(dr[StringPool.GetString(1037958)]), Globals.PictCpta)))
                    {
                        return;
                    }
                }
            }
            // Rows matching 1050488 are dropped before dt joins the data set, so the later empty
            // check on 1036804 sees the pruned table.
            foreach (DataRow dr in dt.Select(StringPool.GetString(1050488)))
            {
                dt.Rows.Remove(dr);
            }
            xmlDataSet.Tables.Add(dt);
            #endregion

            // Two string columns are added to 1036783 and filled for each row below;
            // translationBuffer keeps the 1050507 text per financial code so a code with a
            // translation is queried only once.
            xmlDataSet.Tables[StringPool.GetString(1036783)].Columns.Add(StringPool.GetString(1045216), typeof(System.String));
            xmlDataSet.Tables[StringPool.GetString(1036783)].Columns.Add(StringPool.GetString(1050507), typeof(System.String));
            Dictionary <string, string> translationBuffer = new Dictionary<string,string>();
            foreach (DataRow difa in xmlDataSet.Tables[StringPool.GetString(1036783)].Rows)
            {
               // A zero in 30352 is replaced from the sign of 877839: positive gives 2, negative
               // gives 3, and an amount of exactly 0 leaves it at 0. For example 12.50 with 30352
               // at 0 becomes 2; nonzero values of 30352 are kept.
               int tipo=Convert.ToInt32(difa[StringPool.GetString(30352)]);
               decimal val = Convert.ToDecimal(difa[StringPool.GetString(877839)]);
               if (val > 0 && tipo == 0)
               {
                   difa[StringPool.GetString(30352)]= 2;
               }
               else if (val < 0 && tipo == 0)
               {
                   difa[StringPool.GetString(30352)] = 3;
               }
                // The value 1050524 in 1043981 counts as empty and is cleared in the row as well.
                // Only the text before the first 5243 is examined, while the column keeps its full
                // value unless the conversion below applies.
                string easyed = difa[StringPool.GetString(1043981)].ToString();
                if (easyed == StringPool.GetString(1050524))
                {
                    difa[StringPool.GetString(1043981)] = "";
                    easyed = "";
                }
                if (easyed.Contains(StringPool.GetString(5243)))
                {
                    easyed = easyed.Substring(0, easyed.IndexOf(StringPool.GetString(5243)));
                }

                // Under parameter 249857, a non-empty value that passes HasValidCheckDigit
                // replaces 1043981 with its xIbanFromBban form.
                if (Globals.ParamsMap[StringPool.GetString(249840)] == StringPool.GetString(249857) && easyed != "")
                {
                    if (ControlValidator.HasValidCheckDigit(easyed))
                    {
                        difa[StringPool.GetString(1043981)] = xFunctions.xIbanFromBban(easyed, true);
                    }
                }


                // Fcompenso is 1036992 alone; Ftest joins the five text columns in order and is
                // used only by the last attempt. Three attempts can fill 135729, and accountFound
                // skips the later ones once an earlier one succeeds.
                string Fcompenso = difa[StringPool.GetString(1036992)].ToString();
                string Ftest = difa[StringPool.GetString(1036992)].ToString() + difa[StringPool.GetString(1050549)].ToString() +
                   difa[StringPool.GetString(1050568)].ToString() + difa[StringPool.GetString(1050587)].ToString() +
                   difa[StringPool.GetString(1050606)].ToString();
                bool accountFound = false;
                // First attempt: a 12-character, all-digit 1036992 on a row whose 1039866 flag is
                // false is split into 3, 4 and 5 characters, for example 123456789012 into 123,
                // 4567 and 89012, joined with 10948, wrapped in 250438 and kept only if
                // IsValidCode accepts it.
                if (Fcompenso.Length == 12)
                {
                    if (!Convert.ToBoolean(difa[StringPool.GetString(1039866)]))
                    {
                        if (Api.NumOnly(Fcompenso) == Fcompenso)
                        {
                            if (ControlValidator.IsValidCode(StringPool.GetString(250438) + Fcompenso.Substring(0,3) + StringPool.GetString(10948)
                                + Fcompenso.Substring(3, 4) + StringPool.GetString(10948) + Fcompenso.Substring(7, 5) + StringPool.GetString(250438)))
                            {
                                difa[StringPool.GetString(135729)] = StringPool.GetString(250438)+ Fcompenso.Substring(0, 3) + StringPool.GetString(10948)
                                + Fcompenso.Substring(3, 4) + StringPool.GetString(10948) + Fcompenso.Substring(7, 5) + StringPool.GetString(250438);
                                accountFound = true;
                            }
                        }
                    }
                }
                // Second attempt, only for rows with 1039866 set: a 1036992 starting with 1050625
                // or 1050632 is cut from its characters at positions 3 to 14 into the same 3-4-5
                // layout without IsValidCode, so it needs at least 15 characters.
                if (!accountFound && Convert.ToBoolean(difa[StringPool.GetString(1039866)]))
                {
                    if (Fcompenso.StartsWith(StringPool.GetString(1050625)) || Fcompenso.StartsWith(StringPool.GetString(1050632)))
                    {
                        difa[StringPool.GetString(135729)] = StringPool.GetString(250438)+ Fcompenso.Substring(3, 3) + StringPool.GetString(10948)
                            + Fcompenso.Substring(6, 4) + StringPool.GetString(10948) + Fcompenso.Substring(10, 5) + StringPool.GetString(250438);
                        accountFound = true;
                    }
                }
                // Last attempt: the digits Api.StrExtract finds in Ftest between 250438
                // delimiters, or failing that between 548350 delimiters, are used when there are
                // exactly 12 of them and the formatted code passes IsValidCode.
                if (!accountFound)
                {
                    if (Api.NumOnly(Api.StrExtract(Ftest, StringPool.GetString(250438), StringPool.GetString(250438))).Length == 12)
                    {
                        string tr = Api.NumOnly(Api.StrExtract(Ftest, StringPool.GetString(250438), StringPool.GetString(250438)));
                        if (ControlValidator.IsValidCode(StringPool.GetString(250438) + tr.Substring(0, 3) + StringPool.GetString(10948) + tr.Substring(3, 4) 
                            + StringPool.GetString(10948) + tr.Substring(7, 5) + StringPool.GetString(250438)))
                        {
                            difa[StringPool.GetString(135729)] = StringPool.GetString(250438)+ tr.Substring(0, 3) + StringPool.GetString(10948) + tr.Substring(3, 4) 
                                + StringPool.GetString(10948) + tr.Substring(7, 5) + StringPool.GetString(250438);
                        }
                    }
                    else if (Api.NumOnly(Api.StrExtract(Ftest, StringPool.GetString(548350), StringPool.GetString(548350))).Length == 12)
                    {
                        string tr = Api.NumOnly(Api.StrExtract(Ftest, StringPool.GetString(548350), StringPool.GetString(548350)));
                        if (ControlValidator.IsValidCode(StringPool.GetString(250438) + tr.Substring(0, 3) + StringPool.GetString(10948) + tr.Substring(3, 4) 
                            + StringPool.GetString(10948) + tr.Substring(7, 5) + StringPool.GetString(250438)))
                        {
                            difa[StringPool.GetString(135729)] = StringPool.GetString(250438)+ tr.Substring(0, 3) + StringPool.GetString(10948) + tr.Substring(3, 4) 
                                + StringPool.GetString(10948) + tr.Substring(7, 5) + StringPool.GetString(250438);
                        }
                    }
                }
                difa[StringPool.GetString(1037093)] = true;
                difa[StringPool.GetString(1037225)] = true;
                // For rows where 1036920 is 0, 1037309 is set when any row shares the 27826, 74378
                // and 1036827 key under filter 1050639; 1037294 then records whether 1036920 was
                // 0.
                int issuedByP = Convert.ToInt32(difa[StringPool.GetString(1036920)]);
                if (issuedByP == 0)
                {
                    DataRow[] drs = xmlDataSet.Tables[StringPool.GetString(1036783)].Select(string.Format(StringPool.GetString(1050639), Api.UnquoteSql(difa[StringPool.GetString(27826)].ToString()), difa[StringPool.GetString(74378)], difa[StringPool.GetString(1036827)]));
                    if (drs.Length > 0)
                        difa[StringPool.GetString(1037309)] = true;
                }
                difa[StringPool.GetString(1037294)] = (issuedByP == 0);
                // 1045216 takes the optional column 1050764 when the table has it and the row
                // holds non-empty text, otherwise the five text fields joined as in Ftest.
                bool customConcept = false;
                if (xmlDataSet.Tables[StringPool.GetString(1036783)].Columns.Contains(StringPool.GetString(1050764)))
                {
                    if (difa[StringPool.GetString(1050764)] != DBNull.Value)
                    {
                        if (difa[StringPool.GetString(1050764)].ToString() != "")
                        {
                            difa[StringPool.GetString(1045216)] = difa[StringPool.GetString(1050764)];
                            customConcept = true;
                        }
                    }
                }
                if (!customConcept)
                {
                    difa[StringPool.GetString(1045216)] = difa[StringPool.GetString(1036992)].ToString() + difa[StringPool.GetString(1050549)].ToString() + difa[StringPool.GetString(1050568)].ToString() + difa[StringPool.GetString(1050587)].ToString() + difa[StringPool.GetString(1050606)].ToString();
                }
                // This runs after 1045216 is built, so 1045216 keeps the original text of 1036992
                // while 1036992 is replaced by the code found in 135729.
                if (difa[StringPool.GetString(135729)].ToString() != "")
                {
                    difa[StringPool.GetString(1036992)] = difa[StringPool.GetString(135729)];  
                }
                string financialCode = difa[StringPool.GetString(1050787)].ToString();

                if (translationBuffer.ContainsKey(financialCode))
                {
                    difa[StringPool.GetString(1050507)] = translationBuffer[financialCode];
                    continue;
                }
                // On a cache miss, query 1050806 runs with the code and Globals.Langue; the first
                // row's 1050963 has 2532 replaced by 5503 and is cached. A code with no row, or a
                // null result, gets an empty 1050507 and is not cached, so it is queried again on
                // each such row.
                DataSet findoctype = Api.Zselect(Globals.RepDataValue, StringPool.GetString(1050806),
                    new MercatorSqlParam(StringPool.GetString(1050927), financialCode, System.Data.SqlDbType.Char),
                    new MercatorSqlParam(StringPool.GetString(1050948),Globals.Langue,System.Data.SqlDbType.Char));
                if (findoctype != null)
                {
                    if (findoctype.Tables[0].Rows.Count > 0)
                    {
                        difa[StringPool.GetString(1050507)] = findoctype.Tables[0].Rows[0][StringPool.GetString(1050963)].ToString().Replace(StringPool.GetString(2532), StringPool.GetString(5503));
                        translationBuffer.Add(financialCode, difa[StringPool.GetString(1050507)].ToString());
                        continue;
                    }
                }
                difa[StringPool.GetString(1050507)] = "";
            }

            // The routing query is 1050990 with 113273 replaced by 113282, after which any 5503
            // followed by five 113282 is shortened to 5503 alone.
            string sqlroute = StringPool.GetString(1050990).Replace(StringPool.GetString(113273), StringPool.GetString(113282))
                .Replace(StringPool.GetString(5503) + Api.Replicate(StringPool.GetString(113282), 5), StringPool.GetString(5503));
            // A null result skips everything below, so no form opens. The first row supplies three
            // optional values, each left null when the column is DBNull, which are passed to the
            // reconciler steps and to the new form.
            DataSet reader0 = Api.Zselect(Globals.RepDataValue,sqlroute);
            if (reader0 != null)
            {
                string adjusterData_1 = null;
                if (reader0.Tables[0].Rows[0][StringPool.GetString(1053304)] != DBNull.Value)
                {
                    adjusterData_1 = reader0.Tables[0].Rows[0][StringPool.GetString(1053304)].ToString();
                }
                string adjusterData_2 = null;
                if (reader0.Tables[0].Rows[0][StringPool.GetString(1053321)] != DBNull.Value)
                {
                    adjusterData_2 = reader0.Tables[0].Rows[0][StringPool.GetString(1053321)].ToString();
                }
                string adjusterData_3 = null;
                if (reader0.Tables[0].Rows[0][StringPool.GetString(1053338)] != DBNull.Value)
                {
                    adjusterData_3 = reader0.Tables[0].Rows[0][StringPool.GetString(1053338)].ToString();
                }

                // CodaModesString(true) returning null ends the method, even when the
                // configuration dialog below would supply the step table.
                string sequence = RennoRio.Forms.Param.ParamCodaModesForm.CodaModesString(true);
                if (sequence == null)
                {
                    return;
                }
                DataTable routerTable;
                // When parameter 1053355 equals 1878 the user edits the step list in
                // ParamCodaModesForm first, and cancelling ends the method; otherwise the stored
                // sequence is used as it is.
                if (Globals.ParamsMap[StringPool.GetString(1053355)]==StringPool.GetString(1878))
                {
                    ParamCodaModesForm configurationSettingsForm = new ParamCodaModesForm(true);
                    try
                    {
                        if (configurationSettingsForm.ShowDialog(Globals.ScreenWindow) != DialogResult.OK)
                        {
                            return;
                        }
                        routerTable = ParamCodaModesForm.BuildCodaTable(configurationSettingsForm.BuildCodaString());
                    }
                    finally
                    {
                        if (configurationSettingsForm != null)
                            configurationSettingsForm.Dispose();
                    }
                }
                else
                {
                    routerTable = ParamCodaModesForm.BuildCodaTable(sequence);
                }
                // The progress bar gets two extra steps for the two passes after the loop: with 5
                // selected operations it is created with 7, advanced 5 times in the loop and once
                // before each pass.
                int numberOfOperations = Api.ConvertToInt32(routerTable.Compute(StringPool.GetString(1053374), StringPool.GetString(140225)));
                Progress.ProgressCreate(numberOfOperations+2);
                // Steps run in the order routerTable returns the rows selected by 140225, and each
                // step sees the flags set by the earlier ones. Column 4610, trimmed, picks the
                // SigReconciler call; the four signed Cli and Fou steps receive adjusterData_1 or
                // adjusterData_2, and MarkGenRowsByName receives adjusterData_3.
                foreach (DataRow rowOperation in routerTable.Select(StringPool.GetString(140225)))
                {
                    Progress.ProgressIncrement(1);
                    string router =rowOperation[StringPool.GetString(4610)].ToString().TrimEnd();
                    if (router == StringPool.GetString(1053393))
                    {
                        SigReconciler.MarkPositiveCliRows(xmlDataSet,adjusterData_1);
                        continue;
                    }
                    if (router == StringPool.GetString(1053422))
                    {
                        SigReconciler.MarkNegativeFouRows(xmlDataSet, adjusterData_2);
                        continue;
                    }
                    if (router == StringPool.GetString(1053451))
                    {
                        SigReconciler.MarkNegativeCliRows(xmlDataSet, adjusterData_1);
                        continue;
                    }
                    if (router == StringPool.GetString(1053480))
                    {
                        SigReconciler.MarkPositiveFouRows(xmlDataSet, adjusterData_2);
                        continue;
                    }
                    if (router == StringPool.GetString(1053509))
                    {
                        SigReconciler.MarkGenRowsByName(xmlDataSet, adjusterData_3);
                        continue;
                    }
                    if (router == StringPool.GetString(85288))
                    {
                        SigReconciler.FillRowsFromLookup(xmlDataSet);
                        continue;
                    }
                    if (router == StringPool.GetString(1053530))
                    {
                        SigReconciler.FillRowsFromLookupAlt(xmlDataSet);
                        continue;
                    }
                    if (router == StringPool.GetString(1053545))
                    {
                        SigReconciler.MarkGenRowsByFieldList(xmlDataSet);
                        continue;
                    }
                    if (router == StringPool.GetString(1053558))
                    {
                        SigReconciler.MarkCliRowsByFieldList(xmlDataSet);
                        continue;
                    }
                    if (router == StringPool.GetString(1053571))
                    {
                        SigReconciler.MarkFouRowsByFieldList(xmlDataSet);
                        continue;
                    }
                    if (router == StringPool.GetString(1053584))
                    {
                        SigReconciler.MarkGenRowsByCodeList(xmlDataSet);
                        continue;
                    }
                    if (router == StringPool.GetString(1053599))
                    {
                        SigReconciler.MarkCliRowsByCodeList(xmlDataSet);
                        continue;
                    }
                    if (router == StringPool.GetString(1053614))
                    {
                        SigReconciler.MarkFouRowsByCodeList(xmlDataSet);
                        continue;
                    }
                    if (router == StringPool.GetString(1053629))
                    {
                        SigReconciler.MarkGenUnflaggedNegativeRows(xmlDataSet);
                        continue;
                    }
                    if (router == StringPool.GetString(1053656))
                    {
                        SigReconciler.MarkCliUnflaggedNegativeRows(xmlDataSet);
                        continue;
                    }
                    if (router == StringPool.GetString(1053683))
                    {
                        SigReconciler.MarkFouUnflaggedNegativeRows(xmlDataSet);
                        continue;
                    }
                    if (router == StringPool.GetString(1053710))
                    {
                        SigReconciler.MarkGenNegativeRowsNoFlag(xmlDataSet);
                        continue;
                    }
                    if (router == StringPool.GetString(1053729))
                    {
                        SigReconciler.MarkCliNegativeRowsNoFlag(xmlDataSet);
                        continue;
                    }
                    if (router == StringPool.GetString(1053748))
                    {
                        SigReconciler.MarkFouNegativeRowsNoFlag(xmlDataSet);
                        continue;
                    }
                    if (router == StringPool.GetString(1037206))
                    {
                        SigReconciler.MarkGenRowsByKey(xmlDataSet);
                        continue;
                    }
                    if (router == StringPool.GetString(1037168))
                    {
                        SigReconciler.MarkCliRowsByKey(xmlDataSet);
                        continue;
                    }
                    if (router == StringPool.GetString(1037187))
                    {
                        SigReconciler.MarkFouRowsByKey(xmlDataSet);
                        continue;
                    }
                    // A step code with no branch throws NotImplementedException naming the code,
                    // which ends the import.
                    throw new NotImplementedException(StringPool.GetString(1053767) + router + StringPool.GetString(1053826));
                }
                Progress.ProgressIncrement(1);
                // Rows matching 1053835 that have no partner row for the same 27826, 74378 and
                // 1036827 key under filter 1053890 lose 1037294, and every row of that key under
                // 1050639 gets it instead.
                foreach (DataRow dr in xmlDataSet.Tables[StringPool.GetString(1036783)].Select(StringPool.GetString(1053835)))
                {
                    DataRow[] drsX = xmlDataSet.Tables[StringPool.GetString(1036783)].Select(string.Format(StringPool.GetString(1053890),
                        Api.UnquoteSql(dr[StringPool.GetString(27826)].ToString()), dr[StringPool.GetString(74378)], dr[StringPool.GetString(1036827)]));
                    if (drsX.Length == 0)
                    {
                        dr[StringPool.GetString(1037294)] = false;
                        foreach (DataRow drs in xmlDataSet.Tables[StringPool.GetString(1036783)].Select(string.Format(StringPool.GetString(1050639),
                            Api.UnquoteSql(dr[StringPool.GetString(27826)].ToString()), dr[StringPool.GetString(74378)], dr[StringPool.GetString(1036827)])))
                        {
                            drs[StringPool.GetString(1037294)] = true;
                        }
                    }
                }
                Progress.ProgressIncrement(1);
                // The second pass repeats this with filters 1054050 and 1054165, so it works on
                // the flags as the first pass left them.
                foreach (DataRow dr in xmlDataSet.Tables[StringPool.GetString(1036783)].Select(StringPool.GetString(1054050)))
                {
                    DataRow[] drsX = xmlDataSet.Tables[StringPool.GetString(1036783)].Select(string.Format(StringPool.GetString(1054165),
                        Api.UnquoteSql(dr[StringPool.GetString(27826)].ToString()), dr[StringPool.GetString(74378)], dr[StringPool.GetString(1036827)]));
                    if (drsX.Length == 0)
                    {
                        dr[StringPool.GetString(1037294)] = false;
                        foreach (DataRow drs in xmlDataSet.Tables[StringPool.GetString(1036783)].Select(string.Format(StringPool.GetString(1050639),
                            Api.UnquoteSql(dr[StringPool.GetString(27826)].ToString()), dr[StringPool.GetString(74378)], dr[StringPool.GetString(1036827)])))
                        {
                            drs[StringPool.GetString(1037294)] = true;
                        }
                    }
                }
                Progress.ProgressDestroy();
                // afterCodaRecognitionHandler, when set, receives table 1036783 after all
                // recognition and before the final checks, so a handler can still change the rows
                // the form will show.
                if (afterCodaRecognitionHandler != null)
                {
                    afterCodaRecognitionHandler(new AfterCodaRecognitionEventArgs(xmlDataSet.Tables[StringPool.GetString(1036783)]));
                }
                // Table 1048882 can be emptied by the removals above and table 1036804 by the
                // 1050488 filter, so both are checked before the form is built; an empty 1036804
                // shows a two-part message joined by 5503.
                if (xmlDataSet.Tables[StringPool.GetString(1048882)].Rows.Count == 0)
                {
                    Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1009335),
                        StringPool.GetString(1009376),
                        StringPool.GetString(1009431)));
                    return;
                }

                if (xmlDataSet.Tables[StringPool.GetString(1036804)].Rows.Count == 0)
                {
                    Dialogs.Stop(_Divers.Iif_langue(Globals.Langue,StringPool.GetString(59211),
                        StringPool.GetString(59292),
                        StringPool.GetString(59393)) + StringPool.GetString(5503) +
                        _Divers.Iif_langue(Globals.Langue, StringPool.GetString(588590),
                        StringPool.GetString(588631),
                        StringPool.GetString(588680)));
                    return;
                }

                // When parameter 1054319 is set and the lookup on it returns a non-blank value,
                // every 1036783 row with a blank 1037063 is assigned that code: 1037277 is set,
                // 30352 is forced to 1 over any 2 or 3 set from the amount sign, and 71970 gets
                // the looked-up 32667 text.
                if (Globals.ParamsMap.ContainsKey(StringPool.GetString(1054319)))
                {
                    if (Globals.ParamsMap[StringPool.GetString(1054319)] != "")
                    {
                        if (xFunctions.xLookUpString(StringPool.GetString(104453), StringPool.GetString(104460), Globals.ParamsMap[StringPool.GetString(1054319)], StringPool.GetString(104460)).TrimEnd() != "")
                        {
                            string chargeSet = xFunctions.xLookUpString(StringPool.GetString(104453), StringPool.GetString(104460), Globals.ParamsMap[StringPool.GetString(1054319)], StringPool.GetString(32667)).TrimEnd();

                            foreach (DataRow difa in xmlDataSet.Tables[StringPool.GetString(1036783)].Rows)
                            {
                                string financialCode = difa[StringPool.GetString(1037063)].ToString().TrimEnd();
                                if (financialCode == "")
                                {
                                    difa[StringPool.GetString(1037277)] = true;
                                    difa[StringPool.GetString(30352)] = 1;
                                    // MaxLength is -1 for a column with no limit, so the text is
                                    // only cut when a limit exists; with a limit of 20, a
                                    // 32-character text keeps its first 20 characters.
                                    if (xmlDataSet.Tables[StringPool.GetString(1036783)].Columns[StringPool.GetString(71970)].MaxLength > 0)
                                    {
                                        difa[StringPool.GetString(71970)] = Api.Left(chargeSet, xmlDataSet.Tables[StringPool.GetString(1036783)].Columns[StringPool.GetString(71970)].MaxLength);
                                    }
                                    else
                                    {
                                        difa[StringPool.GetString(71970)] = chargeSet;
                                    }
                                    difa[StringPool.GetString(1037063)] = Globals.ParamsMap[StringPool.GetString(1054319)];
                                }
                            }
                        }
                    }
                }


                // The new form takes the prepared data set and the three optional values and is
                // shown modeless, owned by Globals.ScreenWindow.
                AccountingBankCodaForm swindow = new AccountingBankCodaForm(xmlDataSet,adjusterData_1,adjusterData_2,adjusterData_3);
                swindow.Show(Globals.ScreenWindow);
            }
        }
        #endregion
    }
}
