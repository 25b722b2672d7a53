/*
 * Builds the header descriptors for the one or two value columns of a balance report from the
 * choices on a BalanceSelectionForm, and turns report titles into shorter labels. BuildColumns
 * always yields the first column and adds a second only when the secondary selection box is
 * checked; both columns use the same text rule, either a period description or a date range.
 * NormalizeLabel maps a fixed set of titles by exact match and otherwise only swaps quote
 * characters.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Dialogs2;

namespace RennoRio.Forms.Accounting.AccountingProcedures
{
    public static partial class Procedures
    {
        private static List<AccountingBilanForm.ColumnDescriptor> BuildColumns(BalanceSelectionForm selectionForm, string language)
        {
            var columns = new List<AccountingBilanForm.ColumnDescriptor>();

            // In period mode, when neither tree has a selected value the header is just the
            // exercise text; otherwise it is "left - right", where each side is that tree's text
            // or, if its value is empty, a label picked by _Divers.Iif_langue for the language
            // followed by the exercise text. For example, tree text "Q1" with an empty copy tree
            // gives "Q1 - <label> <exercise>". In date mode the two picker dates are joined by " -
            // ", formatted "d MMM yyyy" when Globals.DateMdyFlag is set and "yyyy-MM-dd"
            // otherwise, with invariant culture so month names don't follow the machine's locale.
            string accounting1 = (selectionForm.SelectionMode == BilanSelection.ByPeriods) ? (
                (selectionForm.PeriodTree.SelectedValue.ToString() == "" && selectionForm.PeriodTreeCopy.SelectedValue.ToString()== "") ? selectionForm.ExerciseCombo.Text : (selectionForm.PeriodTree.SelectedValue.ToString()== "" ?  _Divers.Iif_langue(language, "No. of groups", "No. of groups", "No. comptes / Groupes") + @" " + selectionForm.ExerciseCombo.Text : selectionForm.PeriodTree.Text) + " - " + (selectionForm.PeriodTreeCopy.SelectedValue.ToString() == "" ? _Divers.Iif_langue(language, "No. of Accounts", "No. / Plans", "No. comptes / Plans") + @" " + selectionForm.ExerciseCombo.Text : selectionForm.PeriodTreeCopy.Text)
                ) : selectionForm.ExerciseStartPicker.Value.ToString(Globals.DateMdyFlag ? "d MMM yyyy" : "yyyy-MM-dd", System.Globalization.DateTimeFormatInfo.InvariantInfo) + " - " + selectionForm.ExerciseEndPicker.Value.ToString(Globals.DateMdyFlag ? "d MMM yyyy" : "yyyy-MM-dd", System.Globalization.DateTimeFormatInfo.InvariantInfo);
            // Both columns are 140 wide; the key strings "firstColumn" and "secondColumn" tell
            // them apart.
            columns.Add(new AccountingBilanForm.ColumnDescriptor(accounting1, 140, "firstColumn"));

            // Same rule as the first column but reading the secondary controls; when unchecked the
            // list holds a single descriptor.
            if (selectionForm.SecondarySelectCheck.Checked)
            {
                string accounting2 = (selectionForm.SelectionMode == BilanSelection.ByPeriods) ? (
                    (selectionForm.SecondaryTree.SelectedValue.ToString() == "" && selectionForm.SecondaryTreeCopy.SelectedValue.ToString()== "") ? selectionForm.SecondaryCombo.Text : (selectionForm.SecondaryTree.SelectedValue.ToString()== "" ?  _Divers.Iif_langue(language, "No. of groups", "No. of groups", "No. comptes / Groupes") + @" " + selectionForm.SecondaryCombo.Text : selectionForm.SecondaryTree.Text) +
                     " - " + (selectionForm.SecondaryTreeCopy.SelectedValue.ToString() == "" ? _Divers.Iif_langue(language, "No. of Accounts", "No. / Plans", "No. comptes / Plans") + @" " + selectionForm.SecondaryCombo.Text : selectionForm.SecondaryTreeCopy.Text)
                ) : selectionForm.SecondaryStartPicker.Value.ToString(Globals.DateMdyFlag ? "d MMM yyyy" : "yyyy-MM-dd", System.Globalization.DateTimeFormatInfo.InvariantInfo) + " - " + selectionForm.SecondaryEndPicker.Value.ToString(Globals.DateMdyFlag ? "d MMM yyyy" : "yyyy-MM-dd", System.Globalization.DateTimeFormatInfo.InvariantInfo);
             columns.Add(new AccountingBilanForm.ColumnDescriptor(accounting2, 140, "secondColumn"));
            }

            return columns;
        }

        private static string NormalizeLabel(string rawFilename)
        {
            // Matching is exact and case-sensitive, so a title differing only in case or spacing
            // falls through to the quote replacement below.
            if (rawFilename == "Statement of Comprehensive Income")
            {
                return "Income Statement";
            }
            else if (rawFilename == "Déclaration des Revenus et dépenses")
            {
                return "Résultats";
            }
            else if (rawFilename== "Déclaration des résultats")
            {
                return "Bilan d'opérations";
            }
            else if (rawFilename == "Étatement du Résultat Global")
            {
                return "Compte de résultat";
            }
            else if (rawFilename == "Étatement du Résultat Global (par plan)")
            {
                return "Compte de résultat sur solde (par plan)";
            }
            else
            {
                // Each double quote becomes an underscore and each single quote a space, so
                // Owner's "copy" becomes Owner s _copy_.
                return rawFilename.Replace("\"", "_").Replace("\'", " ");
            }
        }
    }
}
