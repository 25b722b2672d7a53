/*
 * Holds the validators for a bank account number (a twelve-digit check-digit test), a name field
 * that looks up and fills address data, and a code field checked against a lookup table, plus a
 * helper that validates the active control of a tab page. Each Create method ties a control to a
 * static handler through the ControlValidator constructor; the handler sets
 * ValidateValueEventArgs.IsValid. The name and lookup handlers run only while
 * MovableTextBox.modifForValidator is true, and they reset it so the same entry is not looked up
 * twice. When several rows match, a FormSeekBrowse pick list lets the operator choose one. Text
 * written back after a choice is deferred through TimerOneShot callbacks.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using MercatorApi;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using DevComponents.DotNetBar.Validator;
using RennoRio;
using RennoRio._BaseClasses;
using RennoRio.Forms.Sig;
using RennoRio.MovableControls.Interfaces;
using RennoRio.MovableControls;

namespace RennoRio.Validators
{
    public partial class ControlValidator
    {
        #region internal static Boolean ValidateSelectedTab - Vrai si la page selectionnée d'un tabstrip contient des erreurs existantes

        /// <summary>
        /// Returns true when the control with focus on the selected page fails its validator, and
        /// false when there is no selected tab, no suitable control or no validator.
        /// </summary>
        internal static Boolean ValidateSelectedTab(DevComponents.DotNetBar.TabStrip ctab)
        {
            if (ctab.SelectedTab != null)
            {
                // Pb :
                // Dans une page (onglet), on a le choix d'utiliser un libellé et un autre champ lié à un cttable qui représente le code
                // On peut cliquer dans l'un comme dans l'autre contrôle, le résultat est le même
                // Comme un MovableTextBox dérive de MaskedTextBoxAdvEx qui lui même dérive de MaskedTextBoxAdv, contrôle standard .NetBarre, on atteint avec ActiveControl celle
                // de MaskedTextBoxAdv sans pouvoir faire appel aux fonctions appartenants à MovableTextBox

                // Nouvelle Solution :
                // On vérifie dans la page si le control actif est un etit (MaskedTextBoxAdvEx), si oui on prend ce controle, sinon on considère son parent
                IMovableTabItem item = (IMovableTabItem)ctab.SelectedTab;
                // ActiveControl can be the inner edit part of a composite control and not the
                // bound control itself, so the next step falls back to its parent.
                Control c = item.Page.ActiveControl;
                // Goes up only one level; if neither the active control nor its parent carries a
                // source, the method returns false.
                if (item.Page.ActiveControl != null && !(c is IMovableControlWithSource))
                {
                    if (c.Parent != null)
                        c = c.Parent;
                }

                // The null test covers a page with no active control, where c stays null.
                if (c != null && c is IMovableControlWithSource)
                {
                    IMovableControlWithSource control = (IMovableControlWithSource)c;
                    // ValidateNow returns true on success, so the result is inverted to mean "has
                    // errors".
                    if (control.Validator != null)
                        return (!control.Validator.ValidateNow());
                }
            }

            return (false);
        }

        #endregion

        #region Iban

        /// <summary>
        /// The error text is picked by the current UI language; the handler below decides validity.
        /// </summary>
        internal static ControlValidator CreateCheckDigitValidator(Control p_control)
        {
            String error = _Divers.Iif_langue(Globals.Langue, "Ce numéro de compte bancaire est erroné", "Bank account number invalid", "Bankkonto ongültig");
            return (new ControlValidator(p_control, error, ValidateCheckDigitMask, 1));
        }

        private static void ValidateCheckDigitMask(object sender, ValidateValueEventArgs e)
        {
            // Only masked text boxes are checked; any other control passes unconditionally.
            if (e.ControlToValidate is MaskedTextBoxAdv)
            {
                MaskedTextBoxAdv c = (MaskedTextBoxAdv)e.ControlToValidate;
                // An untouched mask or an empty field counts as valid, so the account number is
                // optional; only filled-in text goes through the check-digit test.
                if (c.Text.Trim() == "BE__-____-____-____" || c.Text.Trim() == "")
                    e.IsValid = true;
                else
                    e.IsValid = HasValidCheckDigit(c.Text);
            }
            else
                e.IsValid = true;
        }

        #endregion

        #region static Boolean HasValidCheckDigit - Renvoi vrai si le numéro de compte bancaire est valable

        /// <summary>
        /// Renvoi vrai si le numéro de compte bancaire est valable
        /// </summary>
        /// <param name="Ibancode">le numéro de compte bancaire composé uniquement de chiffre</param>
        internal static Boolean HasValidCheckDigit(String Ibancode)
        {
            // The text is reduced with Api.NumOnly before the length test, so mask separators such
            // as the dashes in the BE mask are expected to be gone by then.
            Ibancode = Api.NumOnly(Ibancode.Trim());

            // Longueur obligatoirement égale à 12
            if (Ibancode.Length != 12)
                return (false);

            // The first ten digits form the base number (at most 9 999 999 999, which fits in
            // Int64), and the last two are the check digits.
            Int64 bank = Int64.Parse(Ibancode.Substring(0, 10));
            Int32 check = Int32.Parse(Ibancode.Substring(10, 2));
            // A check value of 00 can never be valid, because a remainder of zero is written as
            // 97.
            if (check == 0)
                return (false);
            // Maps 97 back to 0 so it can be compared with the remainder. Example: "123456789002"
            // gives 1234567890 % 97 = 2, which matches check 2, so it is valid.
            if (check == 97)
                check = 0;

            return (bank % 97 == check);
        }

        #endregion

        #region Nom

        /// <summary>
        /// The message is empty because ValidateMovableText always leaves IsValid true; this
        /// validator serves only to trigger the address lookup.
        /// </summary>
        internal static ControlValidator CreateMovableTextValidator(Control p_control)
        {
            String error = "";
            return (new ControlValidator(p_control, error, ValidateMovableText, 1));
        }

        private static void ValidateMovableText(object sender, ValidateValueEventArgs e)
        {
            // Set first so every early return below reports success.
            e.IsValid = true;
            String text = e.ControlToValidate.Text.Trim();

            #region Si le MovableTextBox n'a pas été modifié alors sortie de fonction en renvoyant TRUE

            // Nothing happens unless the text changed since the last validation.
            if (e.ControlToValidate is MovableTextBox)
            {
                if (!((MovableTextBox)e.ControlToValidate).modifForValidator)
                    return;
            }

            #endregion

            #region Ajoute t'il une Adresse

            if (e.ControlToValidate is MovableTextBox)
            {
                MovableTextBox c = (MovableTextBox)e.ControlToValidate;
                // The flag is cleared before the lookup, so a later validation of the same text
                // returns straight away even if the operator cancels the pick list.
                c.modifForValidator = false;
                if (text == "") // si rien entré
                    return;

                String champAdr = "";
                String champPays = "";
                String cttable = null;
                String sCodeRequete = null;

                String sPays = null;

                // Derives the target column names from the source name. "ctNom" maps to "ctAdr"
                // and "ctPays" with no language column, so no language-dependent value is written.
                if (c.Source == "ctNom")
                {
                    champAdr = "ctAdr";
                    champPays = "ctPays";
                }
                else
                {
                    // Gestion de "ctNom1"
                    if (c.Source.Length == 6)
                    {
                        // Example: "ctNom1" gives "ctAdr1", "ctPays1" and "ctCtTab1".
                        if (c.Source.EndsWith("Nom1"))
                        {
                            champAdr = c.Source.Replace("Nom1", "Adr1");
                            champPays = c.Source.Replace("Nom1", "Pays1");
                            cttable = c.Source.Replace("Nom1", "CtTab1");
                        }
                    }

                    // Gestion de "ctVoy1Nom1"
                    if (c.Source.Length == 10)
                    {
                        // Example: "ctVoy1Nom1" gives "ctVoy1Adr1", "ctVoy1Pays1" and
                        // "ctVoy1Nom16". Sources of any other length or ending leave champAdr
                        // empty, and the method returns below.
                        if (c.Source.EndsWith("Nom1"))
                        {
                            champAdr = c.Source.Replace("Nom1", "Adr1");
                            champPays = c.Source.Replace("Nom1", "Pays1");
                            cttable = c.Source.Replace("Nom1", "Nom16");
                        }
                    }

                }

                // Each derived column is kept only if the form's DataTable actually has it.
                if (champAdr != "")
                {
                    if (!c.Form.DataSource.Columns.Contains(champAdr))
                        champAdr = "";
                }

                // Without an address column there is nowhere to store the chosen code, so no
                // lookup is run.
                if (champAdr == "")
                    return;

                if (champPays != "")
                {
                    if (!c.Form.DataSource.Columns.Contains(champPays))
                        champPays = "";
                }

                // A missing language column is set to null, which also leaves sPays null, so
                // FillFromSeekBrowse skips the language-dependent value.
                if (cttable != null)
                {
                    if (!c.Form.DataSource.Columns.Contains(cttable))
                        cttable = null;
                }

                // On essaie de récupérer :
                // - le pays dans les formulaires de type Sig (Langue de présentation des Lettres ---> Langue1 )
                // Sinon :
                // - pays défini dans l'authentification de l'utilisateur
                if (cttable != null)
                {
                    // The country is needed only when a language column exists. It starts from the
                    // user's authentication setting and is overridden by a non-empty value in the
                    // first data row.
                    Form form = e.ControlToValidate.FindForm();
                    sPays = Globals.ParamsMap["AuthPays"];
                    if (form is SigForm)
                    {
                        SigForm frmsig = (SigForm)form;
                        if (frmsig.DataSource.Rows.Count > 0)
                        {
                            // On a SigForm the country comes from the column named Letter1 + "1"
                            // of the first row.
                            if (frmsig.DataSource.Columns.Contains(frmsig.SigData.Letter1 + "1"))
                            {
                                if (frmsig.DataSource.Rows[0][frmsig.SigData.Letter1 + "1"].ToString() != "")
                                {
                                    sPays = frmsig.DataSource.Rows[0][frmsig.SigData.Letter1 + "1"].ToString();
                                }
                            }
                        }

                        // On vérifie si le formulaire est en train de créer un travail :
                        if (frmsig.DataSource.Rows.Count > 0)
                        {
                            // Only a SigForm supplies the request-code column (Letter1 +
                            // "TydoCode"); on other forms sCodeRequete stays null.
                            if (frmsig.DataSource.Columns.Contains(frmsig.SigData.Letter1 + "TydoCode"))
                            {
                                sCodeRequete = frmsig.SigData.Letter1 + "TydoCode";
                            }
                        }
                    }
                    else
                    if (c.Form.DataSource.Columns.Contains("ctPays"))
                    {
                        // Reads row 0 without checking the row count, so this branch assumes the
                        // form's DataTable holds a row.
                        if (c.Form.DataSource.Rows[0]["ctPays"].ToString() != "")
                        {
                            sPays = c.Form.DataSource.Rows[0]["ctPays"].ToString();
                        }
                    }
                }

                // Passes a null control, so the chosen code is written to the first row's address
                // column and not to a control.
                FillFromSeekBrowse(text, c.Form.DataSource.Rows[0], champAdr, champPays, cttable, sCodeRequete, sPays, null, e);

            }
            #endregion

        }

        #endregion

        #region static void FillFromSeekBrowse

        /// <summary>
        /// Recherche les adresses correspondant au texte entré dans un contrôle et propose une liste
        /// d'Adresses pouvant correspondre. L'adresse choisie est reportée dans l'enregistrement.
        /// </summary>
        /// <param name="filtreNom">Le nom de l'adresse entré par l'opérateur</param>
        /// <param name="drData">L'enregistrement à compléter</param>
        /// <param name="nomChampAdr">Le nom du champ recevant le code choisi</param>
        /// <param name="nomChampPays">Le nom du champ recevant le numéro du dossier</param>
        /// <param name="nomChampCttab">Le nom du champ recevant la valeur dépendant de la langue</param>
        /// <param name="nomChampCodeRequete">Le nom du champ recevant l'adresse choisie</param>
        /// <param name="pays">code pays</param>
        /// <param name="control">Le contrôle recevant le code choisi, sinon null</param>
        internal static void FillFromSeekBrowse(String filtreNom, 
                                                  DataRow drData, String nomChampAdr, String nomChampPays, 
                                                  String nomChampCttab, String nomChampCodeRequete, String pays, 
                                                  Control control, ValidateValueEventArgs e)
        {
            // An empty filter skips the query; the filter is passed unchanged as the LIKE pattern.
            if (filtreNom == "")
                return;

            // The RueInZipFlag setting chooses between the tirdata and tirtemp tables; Nom is
            // aliased as Subst and Tydo as CodeRequete for the pick list.
            DataSet ds = Api.Zselect(Globals.RepData, ""
                + " Select Nom as Subst"
                + ", Adr as Adr"
                + ", Pays as Pays"
                + ", Tydo as CodeRequete"
                + " From " + (Globals.RueInZipFlag ? "tirdata" : "tirtemp")
                + " Where Nom LIKE @filtreNom \r\n"
                + " Order by Nom",
                new MercatorSqlParam("@filtreNom", filtreNom));

            // A failed query, or one with no matching row, returns silently without changing the
            // record.
            if (ds == null)
                return;

            // Trailing blanks are trimmed from every value, so later tests such as the comparison
            // with "N/A" work on trimmed text.
            Api.TrimEndDataTable(ds.Tables[0]);

            if (ds.Tables[0].Rows.Count == 0)
                return;

            // The pick list shows the address code column and the substituted name column.
            DataGridViewTextBoxColumn col = new DataGridViewTextBoxColumn();
            col.Width = 80;
            col.HeaderText = _Divers.Iif_langue(Globals.Langue, "Adr", "Adr", "Adr");
            col.DataPropertyName = "Adr";
            col.Name = "Adr";

            DataGridViewTextBoxColumn col2 = new DataGridViewTextBoxColumn();
            col2.Width = 360;
            col2.HeaderText = _Divers.Iif_langue(Globals.Langue, "Subst", "Subst", "Subst");
            col2.DataPropertyName = "Subst";
            col2.Name = "Subst";

            // The dialog is modal; frm.result stays null when the operator cancels, and then
            // nothing is written.
            using (FormSeekBrowse frm = new FormSeekBrowse(ds.Tables[0], col, col2))
            {
                frm.ShowDialog(Globals.ScreenWindow);
                if (frm.result != null)
                {
                    String dossierCodeAuth = "";
                    String libSubstit = frm.result.Lib;

                    // Scinde le libellé substitué et le numéro de client dans le dossier
                    if (Globals.RueInZipFlag)
                    {
                        // The label is split only when the flag is set and a country column was
                        // given.
                        if (!String.IsNullOrEmpty(nomChampPays))
                        {
                            if (libSubstit.Contains("#BEDL#="))
                            {
                                // The end marker is appended so that a label without a closing
                                // marker still has an end delimiter; the extracted value is the
                                // text after "#BEDL#=".
                                dossierCodeAuth = Api.StrExtract(libSubstit + "#BEDLE#", "#BEDL#=", "#BEDLE#").Trim();
                                // Removes "(#BEDL#=" plus the extracted value from the label,
                                // leaving the label text that RestoreControlText puts back into
                                // the name field.
                                libSubstit = libSubstit.Replace("(#BEDL#=" + dossierCodeAuth, "");
                            }
                        }
                    }

                    // Attribut la valeur du champ propriétaire du control
                    if (control != null)
                    {
                        // With a target control the code goes into its Text; otherwise it is
                        // written to the record's address column.
                        control.Text = frm.result.Code;
                    }
                    else
                    {
                        drData[nomChampAdr] = frm.result.Code;
                    }

                    // Attribut la valeur du champ Adresse
                    if (nomChampCodeRequete != null)
                    {
                        // The request-code column receives the row's Adr value.
                        drData[nomChampCodeRequete] = frm.result.Record["Adr"];
                        Form topForm = _Divers.GetTopForm();
                        if (topForm != null && topForm is IFormForMovableControls)
                        {
                            IFormForMovableControls frmFees = (IFormForMovableControls)topForm;
                            List<Control> lstCtrls = frmFees.FindMovableControlsBySource(nomChampCodeRequete);
                            if (lstCtrls.Count > 0)
                            {
                                // Only the first control bound to that column is checked. If it is
                                // a combo box, its refresh is deferred by a timer, and the
                                // language-dependent value is skipped by setting nomChampCttab to
                                // null.
                                if (lstCtrls[0] is MovableComboBox)
                                {
                                    MovableComboBox mc = (MovableComboBox)lstCtrls[0];
                                    nomChampCttab = null;
                                    new TimerOneShot(RefreshComboBoxAndExpressions, new Object[] { mc, frm.result.Record["Adr"] });
                                }
                            }
                        }
                    }

                    // Attribut la valeur du champ selon la langue
                    if (nomChampCttab != null && pays != null)
                    {
                        // Only the Adr values "NULL", "" and "N/A" write a value, each as one of
                        // three literals chosen by pays; any other Adr leaves the column
                        // unchanged.
                        if (frm.result.Record["Adr"].ToString() == "NULL")
                            drData[nomChampCttab] = _Divers.Iif_langue(pays, "0,0,0", "000", "BLACK");
                        else
                        if (frm.result.Record["Adr"].ToString() == "")
                            drData[nomChampCttab] = _Divers.Iif_langue(pays, "65535,65535,0", "FF0", "YELLOW");
                        else
                        if (frm.result.Record["Adr"].ToString() == "N/A")
                            drData[nomChampCttab] = _Divers.Iif_langue(pays, "52479,52479,52479", "CCC", "LIGHTGRAY");
                    }

                    // The object array is the timer Tag that RestoreControlText reads back:
                    // element 0 is the control and element 1 is the text.
                    new TimerOneShot(RestoreControlText, new Object[] { e.ControlToValidate, libSubstit });

                    // The extracted code is written to the country column only when one was found
                    // in the label.
                    if (drData != null && Globals.RueInZipFlag)
                    {
                        if (!String.IsNullOrEmpty(nomChampPays))
                        {
                            if (dossierCodeAuth != "")
                            {
                                drData[nomChampPays] = dossierCodeAuth;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Utile de passer par un TimerOneShot pour l'affectation de la valeur .Text d'un control, sinon celle-ci est écrasée
        /// Cela est du au fait que le TimerOneShot repasse après l'événement LostFocus
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void RestoreControlText(object sender, EventArgs e)
        {
            // Relies on the Tag layout built in FillFromSeekBrowse; any other Tag shape makes
            // these casts fail.
            TimerOneShot tm = (TimerOneShot)sender;
            Control c = (Control)((Object[])tm.Tag)[0];
            c.Text = ((Object[])tm.Tag)[1].ToString();
        }
        


        #endregion

        #region Email

        /// <summary>
        /// Builds a validator whose handler checks the typed code against a lookup table chosen by
        /// the current language.
        /// </summary>
        internal static ControlValidator CreateLookupValidator(Control p_control)
        {
            String error = _Divers.Iif_langue(Globals.Langue, "Ceci n'est pas un email", "It's not an email", "Das ist keine EMail");
            return (new ControlValidator(p_control, error, ValidateAgainstLookup, 1));
        }

        private static void ValidateAgainstLookup(object sender, ValidateValueEventArgs e)
        {
            String text = e.ControlToValidate.Text.Trim();

            // Empty text, the placeholder "___@___" and an unchanged MovableTextBox all pass
            // without a query.
            if (text == "" || text == "___@___" || e.ControlToValidate is MovableTextBox && !((MovableTextBox)e.ControlToValidate).modifForValidator)
            {
                e.IsValid = true;
                return;
            }

            // Only a MovableTextBox is checked against the table; for other controls the handler
            // does not set IsValid.
            if (e.ControlToValidate is MovableTextBox)
            {
                // All matches are read to tell no match, exactly one match and several matches apart;
                // the pick list holds every matching row.
                DataSet tb = Api.Zselect(Globals.RepData, String.Format(@"
Select
  TcCode,TcLib
From
  {0}Vicol With UR
Where ?TcCode Like @Lib", Globals.Langue),
 new MercatorSqlParam("@Lib", text));

                // A failed query counts as invalid.
                if (tb == null)
                {
                    e.IsValid = false;
                    return;
                }

                Api.TrimEndDataTable(tb.Tables[0]);

                // With no match the field is invalid, and modifForValidator stays set, so the next
                // validation queries again.
                if (tb.Tables[0].Rows.Count == 0)
                {
                    e.IsValid = false;
                    return;
                }

                // A single match is taken without a dialog: the text is replaced by the stored
                // code, and the flag is cleared.
                if (tb.Tables[0].Rows.Count == 1)
                {
                    e.IsValid = true;
                    if (e.ControlToValidate.Text != tb.Tables[0].Rows[0]["TcCode"].ToString())
                    {
                        e.ControlToValidate.Text = tb.Tables[0].Rows[0]["TcCode"].ToString();
                    }
                    ((MovableTextBox)e.ControlToValidate).modifForValidator = false;
                    return;
                }

                DataGridViewTextBoxColumn col = new DataGridViewTextBoxColumn();
                col.Width = 80;
                col.HeaderText = _Divers.Iif_langue(Globals.Langue, "Code", "Code", "Code");
                col.DataPropertyName = "TcCode";
                col.Name = "TcCode";

                DataGridViewTextBoxColumn col2 = new DataGridViewTextBoxColumn();
                col2.Width = 760;
                col2.HeaderText = _Divers.Iif_langue(Globals.Langue, "Libellé", "Description", "Bezeichnung");
                col2.DataPropertyName = "TcLib";
                col2.Name = "TcLib";

                // With several matches the operator picks one. A choice writes the code, clears
                // the flag and runs the form's AfterLeaveControl; cancelling leaves the field
                // invalid.
                using (FormSeekBrowse frm = new FormSeekBrowse(tb.Tables[0], col, col2))
                {
                    DialogResult dr = frm.ShowDialog(Globals.ScreenWindow);
                    if (frm.result != null)
                    {
                        e.ControlToValidate.Text = frm.result.Code;
                        e.IsValid = true;
                        ((MovableTextBox)e.ControlToValidate).modifForValidator = false;
                        ((MovableTextBox)e.ControlToValidate).Form.AfterLeaveControl(e.ControlToValidate);
                    }

                    else
                        e.IsValid = false;
                }
            }

        }

        #endregion

        #region NumTVA

        /// <summary>
        /// Gives the VAT-number error text and delegates the check to
        /// ValidateSelectionFromDatabase.
        /// </summary>
        internal static ControlValidator CreateMessageValidator(Control p_control)
        {
            String error = _Divers.Iif_langue(Globals.Langue, "Ce numéro de TVA est erroné", "Ce numéro de TVA est erroné :", "Ce numéro de TVA est erroné :");
            return (new ControlValidator(p_control, error, ValidateSelectionFromDatabase, 1));
        }

        #endregion
    }
}
