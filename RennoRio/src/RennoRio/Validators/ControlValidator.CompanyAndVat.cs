/*
 * Builds the field validators of the partial ControlValidator class and runs their checks. Each
 * factory wraps a static handler in a ControlValidator with the control, a message picked from
 * French, English or German by Globals.Langue, and the value 1. When the handler runs, it sets
 * e.IsValid on the ValidateValueEventArgs it receives. The postal-code, registration-prefix and
 * nationality handlers only test the text or selection, while the account-number and VAT handlers
 * also rewrite the control's text, and the account-number one can update the form's DataSourceRow
 * after a yes/no prompt. Results depend on settings read from Globals.OptionsValue,
 * Globals.MercatorOptions and Globals.ParamsMap, and column names, SQL and most prompts come from
 * StringTable.StringPool by number.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using System.Text.RegularExpressions;

using System.Linq;
using System.Text;
using DevComponents.DotNetBar.Validator;
using DevComponents.DotNetBar;
using MercatorApi;

using RennoRio.MovableControls;

namespace RennoRio.Validators
{
    public partial class ControlValidator
    {
        #region Validation numéro de compte

        /// <summary>
        /// Wraps ValidateSignature with an empty message, using the same constructor shape of
        /// control, message, handler and 1 as every other factory here.
        /// </summary>
        internal static ControlValidator CreateSignatureValidator(Control control)
        {
            string messageErreur = "";
            ControlValidator controlVal;

            controlVal = new ControlValidator(
                control,
                messageErreur,
                new ValidateValueEventHandler(ValidateSignature),
                1
                );

            return controlVal;
        }

        private static void ValidateSignature(object sender, ValidateValueEventArgs e)
        {

            // Nothing below sets this back to false, so this handler never rejects input; it looks
            // the number up and rewrites the field or the form's row instead.
            e.IsValid = true;

            if (e.ControlToValidate.Text.Trim() != "")
            {
                // Only MovableTextBox controls are handled, and the cast of txt.Form to SigForm
                // expects such a box to sit on a SigForm.
                if (e.ControlToValidate is MovableTextBox)
                {
                    MovableTextBox txt = (MovableTextBox)e.ControlToValidate;
                    RennoRio.Forms.Sig.SigForm frm = (RennoRio.Forms.Sig.SigForm)txt.Form;

                    String OldVal;
                    // With no text recorded on entry, the previous value is read from a column of
                    // the form's current DataSourceRow.
                    if (txt.TextWhenEnter == null)
                    {
                        OldVal = frm.DataSourceRow[frm.SigData.Letter1 + StringTable.StringPool.GetString(987623)].ToString();
                    }
                    else
                    {
                        OldVal = txt.TextWhenEnter;
                    }

                    // The lookup runs only when the box is flagged as modified, and both outcomes
                    // below clear the flag so the same edit is not looked up twice.
                    if (!txt.modifForValidator)
                        return;

                    // The trimmed text is searched; a null row means no match.
                    DataRow row = frm.SigData.Search(e.ControlToValidate.Text.Trim(), "");

                    if (row == null)
                    {
                        // No match blanks the field rather than marking it invalid.
                        e.ControlToValidate.Text = "";
                        txt.modifForValidator = false;
                    }
                    else
                    {
                        // The field takes the number stored in the found row, and keeps it even if
                        // the user declines the prompt below.
                        e.ControlToValidate.Text = row[frm.SigData.Letter1 + "_NUM"].ToString();
                        txt.modifForValidator = false;
                        // A prompt is needed when the found number differs from the row's current
                        // number, or when it differs from the value the box held before editing.
                        if (row[frm.SigData.Letter1 + "_NUM"].ToString() != frm.DataSourceRow[frm.SigData.Letter1 + "_NUM"].ToString()
                                || OldVal.Trim() != row[frm.SigData.Letter1 + "_NUM"].ToString().Trim())
                        {
                            bool ok = false;
                            // The question depends on the module; for a module other than CLI or
                            // FOU, ok stays false and the method returns without touching the row.
                            if (frm.SigData.Module == RennoRio.Sig._SigEnum.CLI)
                            {
                                ok = Dialogs.AnswerYesNo(
                                    _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(987642),
                                        StringTable.StringPool.GetString(987721),
                                        StringTable.StringPool.GetString(987790)));
                            }
                            else if (frm.SigData.Module == RennoRio.Sig._SigEnum.FOU)
                            {
                                ok = Dialogs.AnswerYesNo(
                                     _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(987893),
                                        StringTable.StringPool.GetString(987972),
                                        StringTable.StringPool.GetString(988053)));
                            }

                            if (!ok)
                            {
                                return;
                            }


                            // A different record was chosen, so six columns of the current row are
                            // filled from the found row.
                            if (row[frm.SigData.Letter1 + "_NUM"].ToString().Trim() != frm.DataSourceRow[frm.SigData.Letter1 + "_NUM"].ToString().Trim())
                            {
                                // When the found row's first column is empty, all six copies
                                // switch to their alternate source column, the second one named on
                                // each line.
                                bool ClearFields = row[frm.SigData.Letter1 + StringTable.StringPool.GetString(988166)].ToString() == "";
                                frm.DataSourceRow[frm.SigData.Letter1 + StringTable.StringPool.GetString(988166)] = !ClearFields ? row[frm.SigData.Letter1 + StringTable.StringPool.GetString(988166)] : row[frm.SigData.Letter1 + StringTable.StringPool.GetString(119699)];
                                frm.DataSourceRow[frm.SigData.Letter1 + StringTable.StringPool.GetString(984677)] = !ClearFields ? row[frm.SigData.Letter1 + StringTable.StringPool.GetString(984677)] : row[frm.SigData.Letter1 + StringTable.StringPool.GetString(984649)];
                                frm.DataSourceRow[frm.SigData.Letter1 + StringTable.StringPool.GetString(988185)] = !ClearFields ? row[frm.SigData.Letter1 + StringTable.StringPool.GetString(988185)] : row[frm.SigData.Letter1 + StringTable.StringPool.GetString(988204)];
                                frm.DataSourceRow[frm.SigData.Letter1 + StringTable.StringPool.GetString(984230)] = !ClearFields ? row[frm.SigData.Letter1 + StringTable.StringPool.GetString(984230)] : row[frm.SigData.Letter1 + StringTable.StringPool.GetString(984217)];
                                frm.DataSourceRow[frm.SigData.Letter1 + StringTable.StringPool.GetString(984271)] = !ClearFields ? row[frm.SigData.Letter1 + StringTable.StringPool.GetString(984271)] : row[frm.SigData.Letter1 + StringTable.StringPool.GetString(984258)];
                                frm.DataSourceRow[frm.SigData.Letter1 + StringTable.StringPool.GetString(984696)] = !ClearFields ? row[frm.SigData.Letter1 + StringTable.StringPool.GetString(984696)] : row[frm.SigData.Letter1 + StringTable.StringPool.GetString(984666)];
                            }
                            else
                            {
                                // Same number but a different pre-edit value: the six columns are
                                // blanked instead of copied.
                                frm.DataSourceRow[frm.SigData.Letter1 + StringTable.StringPool.GetString(988166)] = "";
                                frm.DataSourceRow[frm.SigData.Letter1 + StringTable.StringPool.GetString(984677)] = "";
                                frm.DataSourceRow[frm.SigData.Letter1 + StringTable.StringPool.GetString(988185)] = "";
                                frm.DataSourceRow[frm.SigData.Letter1 + StringTable.StringPool.GetString(984230)] = "";
                                frm.DataSourceRow[frm.SigData.Letter1 + StringTable.StringPool.GetString(984271)] = "";
                                frm.DataSourceRow[frm.SigData.Letter1 + StringTable.StringPool.GetString(984696)] = "";

                            }
                            // The found number is written to the field once more after the row has
                            // been updated.
                            e.ControlToValidate.Text = row[frm.SigData.Letter1 + "_NUM"].ToString();


                        }
                    }
                }
            }
        }

        #endregion

        #region Validation code postal 

        internal static ControlValidator CreateTextBoxValidator(Control control)
        {
            string messageErreur = _Divers.Iif_langue(Globals.Langue, "Le code postal est incorrect", "The zip code is incorrect.", "Die Postleitzahl ist falsch");
            ControlValidator controlVal;

            controlVal = new ControlValidator(
                control,
                messageErreur,
                new ValidateValueEventHandler(ValidateTextBox),
                1
                );

            return controlVal;
        }

        private static void ValidateTextBox(object sender, ValidateValueEventArgs e)
        {
            // Only WinForms TextBox controls are checked; any other control passes.
            if (e.ControlToValidate is System.Windows.Forms.TextBox)
            {
                TextBox txt = (TextBox)e.ControlToValidate;
                // Blank input is valid, so the postal code is optional.
                if (txt.Text.Trim() == "")
                {
                    e.IsValid = true;
                }
                else
                {
                    e.IsValid = IsValidNumberCode(txt.Text.Trim());
                }
            }
            else
            {
                e.IsValid = true;
            }
        }

        /// <summary>
        /// Accepts anything unless FILTREINTELLIGENT is among the options. Otherwise the text needs
        /// at least 8 characters, two non-numeric first characters and a first space at index 7 or
        /// later. For example, "ABCDEFG X1" passes these tests (space at 7), while "ABC DEFGH"
        /// fails (space at 3).
        /// </summary>
        internal static bool IsValidNumberCode(String Text)
        {
            if (!Globals.OptionsValue.Contains("FILTREINTELLIGENT"))
            { return true; }

            if (Text.Length < 8)
            {
                return false;
            }

            if (MercatorApi.Api.IsNumeric(Text.Substring(0, 1)) || MercatorApi.Api.IsNumeric(Text.Substring(1, 1)))
            {
                return false;
            }

            // IndexOf gives -1 when there is no space, so text without any space is rejected here
            // as well.
            if (Text.IndexOf(" ") < 7)
            {
                return false;
            }

            // The appended space gives StrExtract a closing delimiter, and the extracted piece
            // decides the result through IsValidBic.
            string cp = MercatorApi.Api.StrExtract(Text + " ", " ", " ");

            return IsValidBic(cp);
        }

        /// <summary>
        /// Checks a company number in stages: a length of 8 to 11, six non-numeric leading
        /// characters, then a pattern from the string pool. With the lookup enabled, an unknown
        /// number can be registered after two confirmations.
        /// </summary>
        internal static bool ValidateCompanyNumber(string code, bool skipLookup)
        {
            if (code.Length < 8 || code.Length > 11)
            {
                return false;
            }

            // Reading six characters is within bounds because the length check above guarantees at
            // least 8.
            for (int i = 0; i < 6; i++)
            {
                if (MercatorApi.Api.IsNumeric(code.Substring(i, 1)))
                {
                    return false;
                }
            }

            Regex regex = new Regex(StringTable.StringPool.GetString(986092));
            if (!regex.IsMatch(code))
            {
                return false;
            }

            // This gate reads Globals.MercatorOptions; when the option is absent or skipLookup is
            // true, passing the format checks is enough.
            if (!Globals.MercatorOptions.Contains("FILTREINTELLIGENT") || skipLookup)
            {
                return true;
            }

            string sql = StringTable.StringPool.GetString(986200);
            DataSet ds = MercatorApi.Api.Zselect(Globals.RepData, sql,
                new MercatorSqlParam(StringTable.StringPool.GetString(986470), code, SqlDbType.Char));

            // A null DataSet leaves known true, so the number is accepted when the query yields
            // nothing.
            bool known = true;
            if (ds != null)
            {
                // Validity is taken as a boolean from the first row of the first table.
                known = Convert.ToBoolean(ds.Tables[0].Rows[0][StringTable.StringPool.GetString(107352)]);
            }

            if (known)
            {
                return true;
            }

            // An unknown number is rejected unless this parameter exists and equals the compared
            // pool value; only then is the user asked.
            string allowKey = StringTable.StringPool.GetString(986479);
            if (!Globals.ParamsMap.ContainsKey(allowKey) || Globals.ParamsMap[allowKey] != StringTable.StringPool.GetString(1878))
            {
                return false;
            }

            // There are two yes/no prompts in a row, each formatted with the code, and declining
            // either one rejects the number without running any SQL.
            if (!Dialogs.AnswerYesNo(string.Format(_Divers.Iif_langue(Globals.Langue,
                    StringTable.StringPool.GetString(986500),
                    StringTable.StringPool.GetString(986664),
                    StringTable.StringPool.GetString(986808)), code)))
            {
                return false;
            }

            if (!Dialogs.AnswerYesNo(string.Format(_Divers.Iif_langue(Globals.Langue,
                    StringTable.StringPool.GetString(986986),
                    StringTable.StringPool.GetString(987049),
                    StringTable.StringPool.GetString(987130)), code)))
            {
                return false;
            }

            // After both confirmations, a second statement runs with the code bound to the same
            // parameter name, and its SqlExec result is returned; the using block disposes the
            // command.
            sql = StringTable.StringPool.GetString(987207);
            using (SqlCommand cmd = new SqlCommand(sql))
            {
                cmd.Parameters.Add(new SqlParameter(StringTable.StringPool.GetString(986470), SqlDbType.Char)).Value = code;
                return MercatorApi.Api.SqlExec(Globals.RepData, cmd);
            }
        }

        #endregion

        #region Validation numéro d'enregistreemnt

        internal static ControlValidator CreateStartsWithValidator(Control control)
        {
            string messageErreur = _Divers.Iif_langue(Globals.Langue, "Le numéro d'enregistrement doit commencer par RM, RC ou contenir 'EN COURS'", 
                                                                      "The number must start with 'RM', 'RC' or it must contains the term 'EN COURS'.", 
                                                                      "Die Nummer muss mit 'RM', 'RC' oder dem Begriff 'EN COURS' beginnen."
                                   );

            ControlValidator controlVal;

            controlVal = new ControlValidator(
                control,
                messageErreur,
                new ValidateValueEventHandler(ValidateStartsWith),
                1
                );

            return controlVal;
        }

        private static void ValidateStartsWith(object sender, ValidateValueEventArgs e)
        {
            // Blank text is valid; otherwise the untrimmed text must start with "RM", so " RM12"
            // with a leading space fails.
            e.IsValid = (e.ControlToValidate.Text.Trim() == "") || e.ControlToValidate.Text.StartsWith("RM");
        }

        #endregion



        #region Validation du numéro de TVA intracommunautaire

        public static ControlValidator ValidatorNumTva(Control control)
        {
            string messageErreur = _Divers.Iif_langue(Globals.Langue, "Le format du numéro intracommunautaire est incorrect", 
                "The intra-community tax ID format is incorrect", "Das Format der innergemeinschaftlichen Steuer-ID ist falsch"
                );

            ControlValidator controlVal;

            controlVal = new ControlValidator(
                control,
                messageErreur,
                new ValidateValueEventHandler(ValidateVatNumber),
                1
                );

            return controlVal;
        }

        internal static void ValidateVatNumber(object sender, ValidateValueEventArgs e)
        {
            // The value is passed by ref so that CheckVatNo can hand back the cleaned number along
            // with the result.
            string vatno = e.ControlToValidate.Text;

            e.IsValid = ControlValidator.CheckVatNo(ref vatno);
            // The control is rewritten only when the cleaned value differs from its text without
            // trailing spaces.
            if (e.ControlToValidate.Text.TrimEnd() != vatno )
            {
               e.ControlToValidate.Text = vatno;
            }
        }


        /// <summary>
        /// Delegates to the two-argument overload with non-digit removal for FR numbers left
        /// enabled.
        /// </summary>
        public static bool CheckVatNo(ref string vatno)
        {
            return CheckVatNo(ref vatno, false);
        }
            
        /// <summary>
        /// Normalizes vatno in place, then validates it by prefix. Blank input is valid, and any
        /// prefix not listed below is accepted. Country prefixing and cleaning happen before every
        /// length test, so the lengths apply to the cleaned value.
        /// </summary>
        public static bool CheckVatNo(ref string vatno, bool doNotRemoveNotNumeric)
        {
            vatno = vatno.Trim();

            if (vatno == "")
                return true;

            // A value starting with two digits gets the ParamsMap country value in front, so
            // "12345" becomes that value followed by "12345".
            if (vatno.Length >= 2)
            {
                if (MercatorApi.Api.IsNumeric(vatno.Substring(0,1)))
                {
                    if (MercatorApi.Api.IsNumeric(vatno.Substring(1,1)))
                    {
                        vatno = Globals.ParamsMap[StringTable.StringPool.GetString(249840)] + vatno;
                    }
                }
            }

            if (vatno.Length >= 2)
            {
                // Because the test uses ToUpper, a lowercase "fr" is also rebuilt as "FR" plus
                // NumOnly of the rest, unless doNotRemoveNotNumeric is set.
                if (vatno.Substring(0,2).ToUpper() == "FR" )
                { 
                     if (doNotRemoveNotNumeric == false)
                     vatno = "FR" + MercatorApi.Api.NumOnly(vatno.Substring(2, vatno.Length - 2));
                }
            }

            //
            // On nettoie la saisie
            //
            vatno = vatno.Replace(" ", "")
                .Replace("B", "")
                .Replace("-", "");

            // The cleaning above removes every space, hyphen and uppercase B anywhere in the
            // string, not only in a prefix.
            if (vatno.StartsWith("FR"))
            {
                //
                // on corrige la saisie avec le 'zéro'
                //
                if (Globals.ParamsMap[StringTable.StringPool.GetString(988467)] == StringTable.StringPool.GetString(1878))
                {
                    // With this setting equal to the pool value, an 11-character FR number gets a
                    // zero after FR, so "FR123456789" becomes "FR0123456789" for the 12-character
                    // check below.
                    if (vatno.Length == 11)
                    {
                        vatno = "FR0" + vatno.Substring(2, vatno.Length - 2);
                    }
                }
            }


            // This is an optional setting; when it is present and equal to the pool value, a bare
            // code of two non-digit characters is accepted on its own.
            if (Globals.ParamsMap.ContainsKey(StringTable.StringPool.GetString(988491)))
            {
                if (Globals.ParamsMap[StringTable.StringPool.GetString(988491)] == StringTable.StringPool.GetString(1878))
                {
                    if (vatno.Length == 2)
                    {
                        if (!MercatorApi.Api.IsNumeric(vatno.Substring(0, 1)) && !MercatorApi.Api.IsNumeric(vatno.Substring(1, 1)))
                        {
                            return true;
                        }
                    }
                }
            }

            // A two-character value that does not start with the ParamsMap country value is
            // accepted as it is.
            if (vatno.Length == 2)
            {
                if (!vatno.StartsWith(Globals.ParamsMap[StringTable.StringPool.GetString(249840)]))
                {
                    return true;
                }
            }

            // With the zero setting on, an FR number must be FR plus 10 digits, where the first 8
            // form n and the last 2 the key, and 97 - (n % 97) must equal the key. For
            // FR1234567894, 12345678 % 97 = 3 and 97 - 3 = 94, so it passes.
            if (vatno.StartsWith("FR"))
            {
                if (Globals.ParamsMap[StringTable.StringPool.GetString(988467)] == StringTable.StringPool.GetString(1878))
                {
                    vatno = ("FR") + MercatorApi.Api.NumOnly(vatno.Substring(2, vatno.Length - 2));

                    if (vatno.Length != 12)
                    {
                        return false;
                    }
                    int Siren = int.Parse(vatno.Substring(2, 8));
                    int Clé = int.Parse(vatno.Substring(10, 2));

                    return ((97 - (Siren % 97)) == Clé);
                }
            }

            // This is only reached with the zero setting off, because the FR branch above always
            // returns. The number must be FR plus 9 digits, with 7 forming n and 2 the key. For
            // FR123456749, 1234567 % 97 = 48 and 97 - 48 = 49, so it passes.
            if (vatno.StartsWith("FR"))
            {
                vatno = ("FR") + MercatorApi.Api.NumOnly(vatno.Substring(2, vatno.Length - 2));
                if (vatno.Length != 11)
                {
                    return false;
                }
                int Siren = int.Parse(vatno.Substring(2, 7));
                int Clé = int.Parse(vatno.Substring(9, 2));

                return ((97 - (Siren % 97)) == Clé);
            }

            //XG
            if (vatno.StartsWith("XG"))
            {
                // XG needs exactly 14 characters with "C" at index 11. The prefixes after it set
                // total lengths, prefix included: XD 10 to 12, XE 10, EX 11, XX 13, XI or CH 11,
                // XC 11 or 12, XN 4 to 12.
                if (vatno.Length == 14)
                {
                    return (vatno.Substring(11, 1) == "C");
                }
                return false;
            }

            //XD
            if (vatno.StartsWith("XD"))
                return vatno.Length == 10 ||
                    vatno.Length == 11 ||
                    vatno.Length == 12;


            //XE
            if (vatno.StartsWith("XE"))
            {
                return vatno.Length == 10;
            }

            //EX
            if (vatno.StartsWith("EX"))
            {
                return vatno.Length == 11;
            }
            //XX
            if (vatno.StartsWith("XX"))
                return (vatno.Length == 13);


            //XI
            if (
                vatno.StartsWith("XI") ||
                vatno.StartsWith("CH")
                )
                return vatno.Length == 11;

            //XC
            if (vatno.StartsWith("XC"))
                return vatno.Length == 11 ||
                    vatno.Length == 12;

            //XN
            if (vatno.StartsWith("XN"))
                return ((vatno.Length >= 4) && 
                        (vatno.Length <= 12));


            // Any other prefix, or a single character left after cleaning, is accepted without
            // further checks.
            return true;
        }

        #endregion

        #region Validation des nationalités

        internal static ControlValidator CreateComboBoxValidator(Control control)
        {
            string messageErreur = _Divers.Iif_langue(Globals.Langue, "Ce code nationalité est incorrect", "The nationality code is incorrect", "Falsche nationnalité");
            ControlValidator controlVal;

            controlVal = new ControlValidator(
                control,
                messageErreur,
                new ValidateValueEventHandler(ValidateComboSelection),
                1
                );

            return controlVal;
        }

        private static void ValidateComboSelection(object sender, ValidateValueEventArgs e)
        {
            // Unlike the other handlers, this one reports a control of any other type as invalid.
            if (e.ControlToValidate is MovableComboBox)
            {
                MovableComboBox txt = (MovableComboBox)e.ControlToValidate;
                // Validity depends only on SelectedValue being non-null, not on the displayed
                // text.
                e.IsValid = txt.SelectedValue != null;
            }
            else
            {
                e.IsValid = false;
            }
        }

        #endregion


    }
}
