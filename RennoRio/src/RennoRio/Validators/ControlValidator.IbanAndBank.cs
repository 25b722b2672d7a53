/*
 * Validates bank-related text fields in the form's movable text boxes through a catalogue lookup,
 * a lookup in an in-memory table, an e-mail check, and IBAN and IBAN-plus-BIC checks. Each Create
 * method builds a ControlValidator bound to one control with a localized message and one of the
 * private handlers. The validator calls that handler with ValidateValueEventArgs, and the handler
 * sets IsValid. The lookup handlers turn typed text into a stored value, open a FormSeekBrowse
 * picker when several rows match, and clear the text box's modifForValidator flag once the value
 * is resolved. IsValidIban is shared by the IBAN, bank-account and CheckIbanBic paths, and it
 * normalizes its argument in place so callers can write the result back to the control.
 */
namespace RennoRio.Validators
{
    using System;
    using System.Data;
    using System.Text;
    using System.Windows.Forms;
    using System.Xml.Serialization;
    using DevComponents.DotNetBar;
    using DevComponents.DotNetBar.Controls;
    using DevComponents.DotNetBar.Schedule;
    using DevComponents.DotNetBar.Validator;
    using DevComponents.Editors;
    using DevComponents.Editors.DateTimeAdv;
    using IneoSmtp;
    using MercatorApi;
    using MercatorController;
    using Globals = RennoRio.Globals;
    using RennoRio;
    using RennoRio.MovableControls;
    using Microsoft.Win32;

    public partial class ControlValidator
    {
        /// <summary>
        /// Resolves the typed text against the code column of t_cs_catalogue. The value counts as
        /// valid without a lookup while Globals.MultiDossiersTable is null, or while a
        /// MovableTextBox's modifForValidator flag is false, so only edited text is looked up.
        /// </summary>
        private static void ValidateSelectionFromDatabase(object sender, ValidateValueEventArgs e)
        {
            string text = e.ControlToValidate.Text.Trim();

            if (Globals.MultiDossiersTable == null || (e.ControlToValidate is MovableTextBox && !((MovableTextBox)e.ControlToValidate).modifForValidator))
            {
                e.IsValid = true;
                return;
            }
            if (e.ControlToValidate is MovableTextBox)
            {
                MovableTextBox textBox = (MovableTextBox)e.ControlToValidate;

                // Empty input is accepted, and the linked label, when present, is given empty
                // content.
                if (text == "")
                {
                    e.IsValid = true;
                    if (textBox.labelTargetSig != null)
                    {
                        textBox.labelTargetSig.UpdateContent("");
                    }
                }
                else
                {
                    // The text is bound as the @bic parameter and used as the LIKE pattern exactly
                    // as typed; no wildcards are added around it.
                    DataSet dataSet = Globals.MainDirectory.Zselect("SELECT code,intitule FROM t_cs_catalogue WHERE (code LIKE @bic)", new MercatorSqlParam("@bic", text));

                    // A null DataSet from Zselect is treated as a failed lookup, and the value is
                    // rejected.
                    if (dataSet == null)
                    {
                        e.IsValid = false;
                    }
                    else
                    {
                        Api.TrimEndDataTable(dataSet.Tables[0]);
                        if (dataSet.Tables[0].Rows.Count == 0)
                        {
                            e.IsValid = false;
                        }
                        else
                        {
                            // A single match replaces the text with that row's intitule and clears
                            // modifForValidator. The next validation of the replaced text then
                            // returns valid at the top check instead of querying again.
                            if (dataSet.Tables[0].Rows.Count == 1)
                            {
                                e.ControlToValidate.Text = dataSet.Tables[0].Rows[0]["intitule"].ToString();
                                e.IsValid = true;
                                textBox.modifForValidator = false;
                                if (textBox.labelTargetSig != null)
                                {
                                    textBox.labelTargetSig.UpdateContent();
                                }
                            }
                            else
                            {
                                // Several matches open a modal FormSeekBrowse over the query
                                // result. The user's pick supplies the new text, and closing
                                // without a pick leaves the value invalid.
                                DataGridViewTextBoxColumn intituleColumn = new DataGridViewTextBoxColumn();

                                intituleColumn.Width = 80;
                                intituleColumn.HeaderText = _Divers.Iif_langue(Globals.Langue, "BIC", "BIC", "BIC");
                                intituleColumn.DataPropertyName = "intitule";
                                intituleColumn.Name = "intitule";

                                DataGridViewTextBoxColumn codeColumn = new DataGridViewTextBoxColumn();
                                codeColumn.Width = 360;
                                codeColumn.HeaderText = _Divers.Iif_langue(Globals.Langue, "Robot de l'établissement", "Robot of bank", "机器人的银行");
                                codeColumn.DataPropertyName = "code";
                                codeColumn.Name = "code";

                                using (FormSeekBrowse fsb = new FormSeekBrowse(dataSet.Tables[0], intituleColumn, codeColumn))
                                {
                                    fsb.ShowDialog(Globals.ScreenWindow);
                                    if (fsb.result != null)
                                    {
                                        e.ControlToValidate.Text = fsb.result.Code;
                                        e.IsValid = true;
                                        textBox.modifForValidator = false;
                                        if (textBox.labelTargetSig != null)
                                        {
                                            textBox.labelTargetSig.UpdateContent();
                                        }
                                    }
                                    else
                                    {
                                        e.IsValid = false;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        internal static ControlValidator CreateCodeValidator(Control control)
        {
            return new ControlValidator(control, _Divers.Iif_langue(Globals.Langue, "Le code BIC est incorrect", "The BIC code is incorrect", "的BIC代码是不正确的"), new ValidateValueEventHandler(ValidateEmailAddresses), 1);
        }

        /// <summary>
        /// Empty or whitespace-only text is valid; otherwise the trimmed text is handed to
        /// Smtp.CheckEmails.
        /// </summary>
        private static void ValidateEmailAddresses(object sender, ValidateValueEventArgs e)
        {
            e.IsValid = (e.ControlToValidate.Text.Trim()== "") ? true : Smtp.CheckEmails(e.ControlToValidate.Text.Trim());
        }

        internal static ControlValidator CreateEmailValidator(Control control)
        {
            return new ControlValidator(control, _Divers.Iif_langue(Globals.Langue, "L'adresse Courriel n'est pas conforme", "The Email address is not valid", "电子邮件地址无效"), new ValidateValueEventHandler(ValidateFilteredRowSelection), 1);
        }

        /// <summary>
        /// Matches the typed text against the nom1 column of Globals.ExternalGenTable and replaces
        /// it with the matching row's code.
        /// </summary>
        private static void ValidateFilteredRowSelection(object sender, ValidateValueEventArgs e)
        {
            String text = e.ControlToValidate.Text.Trim();

            // Empty text empties the linked label's content before the early return below, so
            // removing a value also clears the label.
            if (text == "" && e.ControlToValidate is MovableTextBox)
            {
                MovableTextBox mtb = (MovableTextBox)e.ControlToValidate;
                if (mtb.labelTargetSig != null)
                {
                    mtb.labelTargetSig.UpdateContent("");
                }
            }

            // The value is valid without a lookup when the text is empty, when the text box has
            // not been edited since its last resolution, or when the table is not loaded.
            if (text == "" || (e.ControlToValidate is MovableTextBox && !((MovableTextBox)e.ControlToValidate).modifForValidator) || Globals.ExternalGenTable == null)
            {
                e.IsValid = true;
                return;
            }

            if (e.ControlToValidate is MovableTextBox)
            {
                MovableTextBox textBox = (MovableTextBox)e.ControlToValidate;

                // DataTable.Select runs a substring match, so typing dup builds nom1 LIKE '%dup%'.
                // The text is escaped first, so its own wildcards, brackets and quotes are taken
                // literally inside the quoted literal.
                DataRow[] rows = Globals.ExternalGenTable.Select(string.Format("nom1 LIKE '%{0}%'", EscapeLikeValue(text)));

                if (rows.Length == 0)
                {
                    e.IsValid = false;
                }
                else if (rows.Length == 1)
                {
                    e.IsValid = true;
                    e.ControlToValidate.Text = rows[0]["code"].ToString();
                    if (textBox.labelTargetSig != null)
                    {
                        textBox.labelTargetSig.UpdateContent();
                    }
                    textBox.modifForValidator = false;
                }
                else
                {
                    // Clone copies only the schema, so the matching rows are imported one by one
                    // to give the picker a table that holds just the candidates.
                    DataTable table = Globals.ExternalGenTable.Clone();

                    foreach (DataRow dr in rows)
                    {
                        table.ImportRow(dr);
                    }

                    DataGridViewTextBoxColumn codeColumn = new DataGridViewTextBoxColumn();

                    codeColumn.Width = 80;
                    codeColumn.HeaderText = _Divers.Iif_langue(Globals.Langue, "Code", "Code", "Code");
                    codeColumn.DataPropertyName = "code";
                    codeColumn.Name = "code";

                    DataGridViewTextBoxColumn nameColumn = new DataGridViewTextBoxColumn();

                    nameColumn.Width = 360;
                    nameColumn.HeaderText = _Divers.Iif_langue(Globals.Langue, "Intitulé", "Title", "名称");
                    nameColumn.DataPropertyName = "nom1";
                    nameColumn.Name = "nom1";

                    using (FormSeekBrowse fsb = new FormSeekBrowse(table, codeColumn, nameColumn))
                    {
                        // The dialog's return value is not used; the choice is read from
                        // fsb.result, which is null when nothing was picked.
                        DialogResult dg = fsb.ShowDialog(Globals.ScreenWindow);
                        if (fsb.result != null)
                        {
                            e.ControlToValidate.Text = fsb.result.Code;
                            e.IsValid = true;
                            if (textBox.labelTargetSig != null)
                            {
                                textBox.labelTargetSig.UpdateContent();
                            }
                            textBox.modifForValidator = false;
                        }
                        else
                        {
                            e.IsValid = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Escapes text for a string literal inside a DataColumn expression. The wildcards * and %
        /// and the brackets are each wrapped in brackets, and a single quote is doubled. Example:
        /// 50%'s becomes 50[%]''s.
        /// </summary>
        private static string EscapeLikeValue(string value)
        {
            StringBuilder escaped = new StringBuilder(value.Length);

            foreach (char ch in value)
            {
                if (ch == '*' || ch == '%' || ch == '[' || ch == ']') escaped.Append('[').Append(ch).Append(']');
                else if (ch == '\'') escaped.Append("''");
                else escaped.Append(ch);
            }
            return escaped.ToString();
        }

        internal static ControlValidator CreateIbanValidator(Control control)
        {
            return new ControlValidator(control, _Divers.Iif_langue(Globals.Langue, "L'IBAN est incorrect", "The IBAN is incorrect", "IBAN是不正确的"), new ValidateValueEventHandler(ValidateIban), 1);
        }

        /// <summary>
        /// Accepts empty text and any control other than MovableTextBox. Otherwise it validates a
        /// copy of the text, which IsValidIban normalizes.
        /// </summary>
        private static void ValidateIban(object sender, ValidateValueEventArgs e)
        {
            if (e.ControlToValidate is MovableTextBox)
            {
                MovableTextBox textBox = (MovableTextBox)e.ControlToValidate;
                if (textBox.Text.Trim() == "")
                {
                    e.IsValid = true;
                }
                else
                {
                    String iban = textBox.Text;

                    e.IsValid = IsValidIban(ref iban);
                    // TrimEnd with an empty array trims trailing white space. The text is written
                    // back only when the normalized IBAN differs, so even an invalid entry loses
                    // its spaces, dashes and dots.
                    if (textBox.Text.TrimEnd(new char[] { }) != iban)
                    {
                        textBox.Text = iban;
                    }
                }
            }
            else
            {
                e.IsValid = true;
            }
        }
        /// <summary>
        /// Checks the IBAN check digits with the mod-97 rule and returns the normalized form
        /// through the ref argument: trimmed, with spaces, dashes and dots removed.
        /// </summary>
        internal static bool IsValidIban(ref string iban)
        {
            iban = iban.Trim().Replace(" ", "").Replace("-","").Replace(".","");
            // Fewer than five characters cannot hold a two-letter country code, two check digits
            // and any account part.
            if (iban.Length < 5)
            {
                return false;
            }

            String[] countries = { "FR", "AL", "AD", "AT", "BE", "BG", "CH", "CY", "CZ", "DE", "DK", "EE", "ES", "FI", "GB", "GI", "GR", "HR", "HU", "IE", "IS", "IT", "LI", "LT", "LU", "LV", "MC", "MT", "NL", "NO", "PL", "PT", "RO", "SE", "SI", "SK", "SM", "TR", "VA" };

            // The first two characters must be one of the listed country codes.
            if (!Api.StringArrayContains(countries, iban.Substring(0, 2)))
                return false;

            // The country code and check digits move to the end, as the mod-97 check requires;
            // GB82WEST12345698765432 becomes WEST12345698765432GB82.
            string rearranged = iban.Substring(4, (iban.Length - 4)) + iban.Substring(0, 4);

            StringBuilder digits = new StringBuilder(); int value;

            foreach (char ch in rearranged)
            {
                // Letters map to values from 10 for A up to 35 for Z by subtracting the code of
                // 'A', digits map to themselves, and any other character rejects the IBAN. For
                // example, WEST...GB82 yields 32 14 28 29 ... 16 11 8 2, appended as one digit
                // string.
                if (char.IsLetter(ch)) value = (int)(ch - 65) + 10;
                else if (!char.IsDigit(ch)) return false;
                else value = (int)(ch - 48);

                digits.Append(value);
            }

            String number = digits.ToString();
            // The number is too long for an int, so the remainder is folded one digit at a time.
            // Because the remainder stays below 97, remainder * 10 + 9 never overflows, and the GB
            // example ends with remainder 1.
            int remainder = int.Parse(number.Substring(0, 1));

            for (int i = 1; i < number.Length; i++)
            {
                int digit = int.Parse(number.Substring(i, 1));
                remainder *= 10; remainder += digit; remainder %= 97;
            }

            // A valid IBAN is regrouped into four blocks of four, separated by spaces, only when
            // it starts with FR and is exactly 16 characters long; other valid IBANs stay compact.
            if (remainder == 1)
            {
                if (iban.StartsWith("FR"))
                {
                    if (iban.Length == 16)
                    {
                        iban = iban.Substring(0, 4) + " " +
                            iban.Substring(4, 4) + " " +
                            iban.Substring(8, 4) + " " +
                            iban.Substring(12, 4);
                    }
                }
            }
            return (remainder == 1);
        }

        internal static ControlValidator CreateBankAccountValidator(Control control)
        {
            return new ControlValidator(control, _Divers.Iif_langue(Globals.Langue, "L'IBAN est incorrect", "The IBAN is incorrect", "IBAN是不正确的"), new ValidateValueEventHandler(ValidateBankAccount), 1);
        }

        /// <summary>
        /// Validates a TextBox holding an IBAN and a BIC joined by the character with code 30.
        /// Empty text and other control types are accepted.
        /// </summary>
        private static void ValidateBankAccount(object sender, ValidateValueEventArgs e)
        {
            if (e.ControlToValidate is TextBox)
            {
                TextBox textBox = (TextBox)e.ControlToValidate;
                if (textBox.Text.Trim() == "")
                {
                    e.IsValid = true;
                }
                else
                {
                    String text = textBox.Text.Trim();

                    // The '//' padding gives StrExtract a start delimiter before the IBAN part and
                    // an end delimiter after the BIC part. The text before the separator becomes
                    // iban, and the text after it becomes bic.
                    String iban = Api.StrExtract("//" + text, "//", ((char)30).ToString()).Trim();
                    String bic = Api.StrExtract(text + "//", ((char)30).ToString(), "//").Trim();

                    // An FR entry with no separator is taken as the IBAN when its text, without
                    // spaces and dots, is 16 characters long. Its BIC then comes from
                    // xFunctions.xBicBe, applied to the three characters after the first four.
                    if (text.StartsWith("FR"))
                    {
                        if (!text.Contains(((char)30).ToString()))
                        {
                            if (text.Replace(" ", "").Replace(".", "").Length == 16)
                            {
                                iban = text;
                                bic = xFunctions.xBicBe(text.Replace(" ", "").Replace(".", "").Substring(4, 3));
                            }
                        }
                    }

                    // Under the CH formule, a CH entry that passes as a whole IBAN is accepted at
                    // once with no BIC check. Here text is a local copy, so the control keeps its
                    // text as typed.
                    if (Globals.ParamsMap["formule"] == "CH")
                    {
                        if (text.StartsWith("CH"))
                        {
                            if (IsValidIban(ref text))
                            {
                                e.IsValid = true;
                                return;
                            }
                        }
                    }

                    // Both parts must pass. On success the control is rewritten as normalized
                    // IBAN, separator and BIC when that differs from its text, which also stores a
                    // BIC derived in the FR branch.
                    if (IsValidIban(ref iban) && IsValidBic(bic))
                    {
                        e.IsValid = true;
                        if (textBox.Text.TrimEnd(new char[] { }) != iban + ((char)30).ToString() + bic)
                        {
                            textBox.Text = iban + ((char)30).ToString() + bic;
                        }
                    }
                    else
                    {
                        e.IsValid = false;
                    }
                }
            }
            else
            {
                e.IsValid = true;
            }
        }

        /// <summary>
        /// Applies the same split and the same CH shortcut as ValidateBankAccount to a plain
        /// string, without the FR BIC derivation and without writing anything back; the ref calls
        /// only change local copies.
        /// </summary>
        public static bool CheckIbanBic(String account)
        {
            // Détection du BIC
            string iban = Api.StrExtract("//" + account, "//", ((char)30).ToString()).Trim();
            string bic = Api.StrExtract(account + "//", ((char)30).ToString(), "//").Trim();

            if (Globals.ParamsMap["formule"] == "CH")
            {
                if (account.StartsWith("CH"))
                {
                    if (IsValidIban(ref account))
                    {
                        return true;
                    }
                }
            }

            if (IsValidIban(ref iban) && IsValidBic(bic))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// BIC checking is delegated to ValidateCompanyNumber, with false as its second argument.
        /// </summary>
        private static bool IsValidBic(String bic)
        {
            return ValidateCompanyNumber(bic, false);
        }
    }
}
