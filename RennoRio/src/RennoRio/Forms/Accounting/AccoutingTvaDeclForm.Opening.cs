/*
 * Gathers and prepares the data for a declaration form covering a range of accounting periods.
 * ShowStatic first resolves the country code and number, and asks the user for the periods when
 * none are given. It then runs a series of checks, each of which can stop the process: the periods
 * must share their first three characters, the version must be recent enough, locked periods need
 * confirmation, and an earlier calculation prompts a three-way choice. It then reads annex data
 * inside a transaction and prunes rows by country, by date and by whether corrections apply. The
 * resulting data set, title and keys are passed to a new form instance, which is shown
 * non-modally.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Text;
using Dialogs2;
using MercatorApi;
using MercatorController;
using RennoRio._BaseClasses;
using RennoRio.Wait;

namespace RennoRio.Forms.Accounting
{
    public partial class AccoutingTvaDeclForm : BaseForm, IPreviousFiduString
    {
        /// <summary>
        /// Any of the three arguments may be null or empty; missing values are filled from the
        /// parameter maps or by asking the user.
        /// </summary>
        public static void ShowStatic(string num_tva, string periode_1, string periode_2)
        {
            // Returns at once when _Divers.ValidateHasRows reports false, before any parameter is
            // read.
            if (!_Divers.ValidateHasRows())
                return;

            string countryCode;
            if (string.IsNullOrEmpty(num_tva))
            {
                // With no number given, both the country code and the number come from the global
                // parameter maps.
                countryCode = Globals.ParamsMap["Tva_Code_Assujetti"];
                num_tva = Globals.ParamIdentifMap["Tva_Assujetti_TVA_Number"];
            }
            else
                countryCode = Api.Left(num_tva, 2);
            if (!_Divers.ValidateSelection(countryCode, false))
                return;
            DateTime dateTime;
            DataRow[] periodeNo;
            // The user is asked for the periods when either one is missing, so a single given
            // period is discarded.
            if (string.IsNullOrEmpty(periode_1) || string.IsNullOrEmpty(periode_2))
            {
                dateTime = DateTime.Today.AddMonths(-1);
                // Proposes the first period, in table order, whose end date is on or before a date
                // one month before today.
                periodeNo = Globals.CptaComboPeriodesNoOpeningNoClosing.Select(string.Format("tPeriodeCpta_DateFin <= {0}", Api.DateTimeSelectString(dateTime)));
                if (periodeNo.Length == 0)
                {
                    if (Globals.CptaComboPeriodesNoOpeningNoClosing.Rows.Count == 0)
                    {
                        Dialogs.Stop(
                            _Divers.Iif_langue(Globals.Langue, "Accounting.Tva.MissingPeriodeStop",
                                "Idx_Comptab-Jrn_Num_Txt_1", "Idx_Comptab-Jrn_Num_Txt_1"));
                        return;
                    }

                    // When no period ends that early, the first row of the table is proposed
                    // instead; an empty table stops the process at the previous step.
                    periodeNo = new DataRow[1] { Globals.CptaComboPeriodesNoOpeningNoClosing.Rows[0] };
                }

                string caption = _Divers.Iif_langue(Globals.Langue, "Accounting.Tva.TitleRequestPeriods",
                    "FormCptaEcr.SélectionnerPériodes", "FormCptaEcr.SélectionnerPériodes");
                _Dialogs.DialogAskComboRet[] dialogAskComboRetArray = Dialogs.AskPeriods(caption,
                    periodeNo[0]["tPeriodeCpta_No"].ToString(), periodeNo[0]["tPeriodeCpta_No"].ToString(), true, false);
                // A null result means the period dialog was cancelled.
                if (dialogAskComboRetArray == null)
                    return;
                periode_1 = dialogAskComboRetArray[0].Id;
                periode_2 = dialogAskComboRetArray[1].Id;
            }

            // Both period codes must have at least three characters, or Substring throws; when the
            // first three differ, a stop message is shown and nothing else runs.
            if (periode_1.Substring(0, 3) != periode_2.Substring(0, 3))
            {
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Accounting.Tva.PeriodYearDifferentStop",
                    "Idx_Comptab-Jrn_Num_Txt_1", "Idx_Comptab-Jrn_Num_Txt_1"));
            }
            else
            {
                DateTime lookupLocalDateTime = xFunctions.xLookupLocalDateTime(
                    Globals.CptaPeriodesTable,
                    string.Format("tPeriodeCpta_No = {0}", periode_2), "tPeriodeCpta_DateFin");
                // Uses the end date of the second period: Belgian declarations ending in 2015 or
                // later are refused when VersionNumber is below 850.
                if (countryCode == "BE" && lookupLocalDateTime.Year >= 2015 && Globals.VersionNumber < 850)
                {
                    Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Accounting.Tva.OldVersionCaseStop",
                        "Idx_Comptab-Jrn_Num_Txt_1", "Idx_Comptab-Jrn_Num_Txt_1"));
                    return;
                }
                // When the period range is not unlocked, the user must confirm before continuing.
                if (!RecipientLists.IsPeriodUnlockedByCodes(periode_1, periode_2))
                {
                    if (!Dialogs.AnswerYesNo(
                            _Divers.Iif_langue(Globals.Langue, "Accounting.Tva.AlreadyDeclaredQuestion",
                                "FormCptaEcr.wlNonJour", "FormCptaEcr.wlNonJour") + "\r\n\r\n" +
                            _Divers.Iif_langue(Globals.Langue, "Message.Shared.Confirm.Continue.Question",
                                "Idx_Comptab-Etp_Txt_7", "Idx_Comptab-Etp_Txt_7")))
                        return;
                }

                // Packs both periods into one key. For example, "123004" and "123006" give 123 *
                // 1000000 + 4 * 1000 + 6 = 123004006. TrimStart allows space-padded parts, but
                // non-digit characters make long.Parse throw.
                long num = long.Parse(periode_1.Substring(0, 3).TrimStart()) * 1000000L +
                           long.Parse(periode_1.Substring(3, 3).TrimStart()) * 1000L +
                           long.Parse(periode_2.Substring(3, 3).TrimStart());
                DataSet ds = Api.Zselect(
                    Globals.RepDataValue, "Accounting_Tva_Calculate",
                    new MercatorSqlParam("TvaAnx1Anx2Key", num),
                    new MercatorSqlParam("CodeAssujetti", countryCode, SqlDbType.Char));
                if (ds == null)
                    return;
                bool flag;
                // When a previous result exists, its date is formatted using the day/month order
                // chosen by DateMdyFlag. Answer 3 aborts, answer 2 sets flag, and any other answer
                // clears it.
                if (ds.Tables[0].Rows.Count > 0)
                {
                    DateTime dateTime1 = Convert.ToDateTime(ds.Tables[0].Rows[0]["TvaAnx1_DateLettrage"]);
                    switch (Dialogs.Answer3Buttons(
                                string.Format(
                                    _Divers.Iif_langue(Globals.Langue,
                                        "Accounting.Tva.AlreadyDeclaredDateOkQuestion",
                                        "Vat_Declaration_Modal_Recalculate_Message",
                                        "Vat_Declaration_Modal_Recalculate_Message"),
                                    dateTime1.ToString(Globals.DateMdyFlag
                                        ? "d/M/yyyy"
                                        : "dd.MM.yyyy", DateTimeFormatInfo.InvariantInfo)),
                                Api.Iif_langue(Globals.Langue, 2),
                                Api.Iif_langue(Globals.Langue, 3),
                                Api.Iif_langue(Globals.Langue, 1)))
                    {
                        case 3:
                            return;
                        case 2:
                            flag = true;
                            break;
                        default:
                            flag = false;
                            break;
                    }
                }
                else
                    flag = false;

                WaitStatic.WaitWindow(Api.Iif_langue(Globals.Langue, 4));
                string annexQuery;
                // flag only decides whether every annex row starts with Selected set to 'Y' or to
                // '0'.
                if (!flag)
                    annexQuery =
                        "Select *, 'Y' AS Selected From dbo.AccountingAnx1Anx2(@DatabaseName, '2000-01-01', getdate(), @CodeAssujetti, @Period1, @Period2)";
                else
                    annexQuery =
                        "Select *, '0' AS Selected From dbo.AccountingAnx1Anx2(@DatabaseName, '2000-01-01', getdate(), @CodeAssujetti, @Period1, @Period2)";
                // Both statements run as one batch, so their result sets arrive as separate tables
                // in the same data set.
                string cmdText = annexQuery + "\r\n\r\n" +
                                 "Select distinct TvaAnx2_Key [TvaAr_XAnx2_Key] From TvaAnx2 Where TvaAnx2_AccountingKey = @CodeAssujetti";
                MercatorSqlConnection mercatorSqlConnection =
                    new MercatorSqlConnection(Globals.RepDataValue, true);
                if (mercatorSqlConnection.Connection == null)
                {
                    // The wait window opened above must be cleared on every exit path from here
                    // on.
                    WaitStatic.WaitClear();
                    return;
                }
                using (SqlTransaction transaction = mercatorSqlConnection.Connection.BeginTransaction())
                {
                    using (SqlCommand cmd = new SqlCommand(cmdText, mercatorSqlConnection.Connection, transaction))
                    {
                        cmd.Parameters.Add("@Period1", SqlDbType.Char, 6).Value = periode_1;
                        cmd.Parameters.Add("@Period2", SqlDbType.Char, 6).Value = periode_2;
                        // string.Format turns a null database name into an empty string rather
                        // than a null parameter value.
                        cmd.Parameters.Add("@DatabaseName", SqlDbType.NVarChar).Value = string.Format("{0}", Globals.DatabaseNameValue);
                        cmd.Parameters.Add("@CodeAssujetti", SqlDbType.VarChar).Value = countryCode ?? string.Empty;
                        // A null data set means the query failed; the transaction is rolled back
                        // before returning.
                        ds = Api.Zselect(mercatorSqlConnection.Connection, cmd);
                        if (ds == null)
                        {
                            Api.SafeRollback(transaction);
                            WaitStatic.WaitClear();
                            return;
                        }

                        // The transaction only wraps the read, and it is committed once the data
                        // set has been filled.
                        transaction.Commit();
                    }
                }

                Api.TrimEndDataSet(ds);
                // OldCorrections is read from the fifth table, which is then removed so that later
                // index-based code sees only the other tables.
                bool corrections = Convert.ToBoolean(ds.Tables[4].Rows[0]["OldCorrections"]);
                ds.Tables.RemoveAt(4);
                // && binds tighter than ||, so the month test is one clause. Rows with keys 49 and
                // 62 are kept only when corrections is true, the version is 850 or more, the
                // country is not LU, the end month is 3, 6, 9 or 12, and the year is 2015 or
                // later. For example, an end date in May removes them and clears corrections.
                if (!corrections || Globals.VersionNumber < 850 || countryCode == "LU" || lookupLocalDateTime.Month != 3 && lookupLocalDateTime.Month !=
                    6 && lookupLocalDateTime.Month != 9 && lookupLocalDateTime.Month != 12 || lookupLocalDateTime.Year < 2015)
                {
                    foreach (DataRow row in ds.Tables[0].Select("[TvaDeclConversion_DeclKey] IN(49,62)"))
                        ds.Tables[0].Rows.Remove(row);
                    corrections = false;
                }
                string filter1 = null;
                // The filter is only set for Belgium; from 2015 onward, rows with key 8900 are
                // also taken.
                if (countryCode == "BE" && lookupLocalDateTime.Year < 2015)
                    filter1 = "[Selected] = 'Y'  OR [TvaDeclConversion_DeclKey] = 9998";
                else if (countryCode == "BE" && lookupLocalDateTime.Year >= 2015)
                    filter1 =
                        "[Selected] = 'Y'  OR [TvaDeclConversion_DeclKey] = 9998  OR [TvaDeclConversion_DeclKey] = 8900";
                if (filter1 != null)
                {
                    StringBuilder stringBuilder1 = new StringBuilder();
                    foreach (DataRow row in ds.Tables[0].Select(filter1))
                    {
                        // Rounding to two decimals keeps residues such as 0.004 out of the list.
                        if (Math.Round(Convert.ToDouble(row["TvaAr_XSAmount"]), 2) != 0.0)
                        {
                            StringBuilder stringBuilder2 = stringBuilder1.AppendFormat(
                                "{0}{1} : {2}",
                                stringBuilder1.Length == 0 ? "" : "\r\n", row["Compte_No"],
                                Api.Transform(Convert.ToDouble(row["TvaAr_XSAmount"]), Globals.PictCpta));
                        }

                        // Every row matched by the filter is removed, whether or not its amount
                        // was listed.
                        ds.Tables[0].Rows.Remove(row);
                    }

                    // The listed accounts are shown in a stop message, but execution continues and
                    // the form still opens.
                    if (stringBuilder1.Length > 0)
                    {
                        WaitStatic.WaitClear();
                        Dialogs.Stop(_Divers.Iif_langue(Globals.Langue,
                            "Accounting.Tva.CorrectRecalculateCaption", "Idx_Verif_Tva_Div_TextLibEtrangère",
                            "Idx_Verif_Tva_Div_TextLibEtrangère") + "\r\n\r\n" + stringBuilder1.ToString());
                    }
                }

                if (countryCode != "LU")
                {
                    // For every country except LU, each row gets an integer derived from its
                    // account number. Accounts starting with "44" map to 9990 plus their second
                    // digit, which is always 4, so "441000" gives 9994. Any other account must
                    // parse as an integer.
                    DataColumn column =
                        ds.Tables[0].Columns.Add("DeclRatioPartCol", typeof(int));
                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        if (!row["Compte_No"].ToString().StartsWith("44"))
                            row["DeclRatioPartCol"] = Convert.ToInt32(row["Compte_No"]);
                        else
                            row["DeclRatioPartCol"] =
                                9990 + Convert.ToInt32(row["Compte_No"].ToString().Substring(1, 1));
                    }
                }

                string headerTitle;
                // A single period uses its own name. For a range, the second name is looked up in
                // CptaPeriodesNoOpenTable rather than in CptaPeriodesTable.
                if (periode_1 == periode_2)
                    headerTitle = xFunctions.xLookupLocalString(
                        Globals.CptaPeriodesTable,
                        string.Format("tPeriodeCpta_No = {0}", periode_1),
                        "tPeriodeCpta_Name");
                else
                    headerTitle = xFunctions.xLookupLocalString(
                        Globals.CptaPeriodesTable,
                        string.Format("tPeriodeCpta_No = {0}", periode_1),
                        "tPeriodeCpta_Name") + " - " + xFunctions.xLookupLocalString(
                        Globals.CptaPeriodesNoOpenTable,
                        string.Format("tPeriodeCpta_No = {0}", periode_2),
                        "tPeriodeCpta_Name");
                // Despite the variable name, this reads the tPeriodeCpta_EDIfiscCBCdecstart column
                // of the first period.
                DateTime lastDateInPeriode = xFunctions.xLookupLocalDateTime(
                    Globals.CptaPeriodesTable,
                    string.Format("tPeriodeCpta_No = {0}", periode_1),
                    "tPeriodeCpta_EDIfiscCBCdecstart");
                // The date thresholds keep one family of each pair. A date in mid-2012, for
                // example, removes U0701, L5501 and L5502 rows and keeps U0702 rows.
                if (lastDateInPeriode >= new DateTime(2010, 1, 1))
                {
                    foreach (DataRow row in ds.Tables[0].Select("[DeclField] LIKE 'U0701%'"))
                        ds.Tables[0].Rows.Remove(row);
                }

                if (lastDateInPeriode < new DateTime(2010, 1, 1))
                {
                    foreach (DataRow row in ds.Tables[0].Select("[DeclField] LIKE 'U0702%'"))
                        ds.Tables[0].Rows.Remove(row);
                }

                if (lastDateInPeriode >= new DateTime(2012, 1, 1))
                {
                    foreach (DataRow row in ds.Tables[0].Select("[DeclField] LIKE 'L5501%'"))
                        ds.Tables[0].Rows.Remove(row);
                }

                if (lastDateInPeriode < new DateTime(2013, 1, 1))
                {
                    foreach (DataRow row in ds.Tables[0].Select("[DeclField] LIKE 'L5502%'"))
                        ds.Tables[0].Rows.Remove(row);
                }

                WaitStatic.WaitClear();
                // The form receives the pruned data set together with the key, the country, the
                // number, the corrections flag and the end date of the second period.
                AccoutingTvaDeclForm accoutingTvaDeclForm = new AccoutingTvaDeclForm(ds, headerTitle, periode_1, periode_2,
                    num, countryCode, num_tva, corrections, lookupLocalDateTime);
                accoutingTvaDeclForm.Show(Globals.ScreenWindow);
            }
        }

        /// <summary>
        /// Disposes the designer components when called from Dispose() before letting the base form
        /// release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }
    }
}
