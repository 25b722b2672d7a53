using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Windows.Forms;
using Dialogs2;
using DevComponents.DotNetBar.Controls;

namespace RennoRio.Forms.Accounting.AccountingProcedures
{
    public static partial class Procedures
    {
        /// <summary>
        /// Asks up to four columns of periods or dates and shows the Tablex balance sheet, which the
        /// window prints on the Tablex forms (the four-column one beyond two columns).
        /// </summary>
        public static void BilanTablex()
        {
            if (!_Divers.ValidateHasRows()) return;
            using (BalanceSelectionForm2 selectionForm = new BalanceSelectionForm2())
            {
                selectionForm.ShowDialog(Globals.iw);
                if (selectionForm.DialogResult != DialogResult.OK) return;

                // The four groups of each tab in reading order give columns 1 to 4; an empty first
                // period or a date left unset drops its column.
                ComboTree[] froms = { selectionForm.PrimaryPeriodTree, selectionForm.ComparisonPeriodTree, selectionForm.PrimaryDateTree, selectionForm.ComparisonDateTree };
                ComboTree[] tos = { selectionForm.PrimaryPeriodSubTree, selectionForm.ComparisonPeriodSubTree, selectionForm.PrimaryDateSubTree, selectionForm.ComparisonDateSubTree };
                DateTime[] starts = { selectionForm.PrimaryPeriodStart.Value, selectionForm.ComparisonPeriodStart.Value, selectionForm.PrimaryDateStart.Value, selectionForm.ComparisonDateStart.Value };
                DateTime[] ends = { selectionForm.PrimaryPeriodEnd.Value, selectionForm.ComparisonPeriodEnd.Value, selectionForm.PrimaryDateEnd.Value, selectionForm.ComparisonDateEnd.Value };
                string dateFormat = Globals.DateMdyFlag ? "d MMM yyyy" : "yyyy-MM-dd";
                var columns = new List<AccountingBilanForm.ColumnDescriptor>();
                for (int j = 0; j < 4; j++)
                {
                    string source = StringPool.GetString(457709) + (j + 1).ToString();
                    if (selectionForm.SelectedBilan == BilanSelection.ByPeriods && froms[j].SelectedValue.ToString() != "")
                        columns.Add(new AccountingBilanForm.ColumnDescriptor(froms[j].Text + " - " + tos[j].Text, 140, source, froms[j].SelectedValue.ToString(), tos[j].SelectedValue.ToString()));
                    else if (selectionForm.SelectedBilan == BilanSelection.ByDates && starts[j] != DateTime.MinValue)
                        columns.Add(new AccountingBilanForm.ColumnDescriptor(starts[j].ToString(dateFormat, DateTimeFormatInfo.InvariantInfo) + " - " + ends[j].ToString(dateFormat, DateTimeFormatInfo.InvariantInfo), 140, source, starts[j], ends[j]));
                }

                string title = _Divers.Iif_langue(Globals.Langue, "Bilan Tablex", "Tablex balance sheet", "Balans Tablex");
                string langue = selectionForm.ModeCombo.SelectedValue.ToString();
                // A title line and, under it, one line spanning all accounts, whose accounts and
                // amounts the window reads for the columns when it is opened.
                DataTable data = new DataTable();
                foreach (int name in new[] { 24437, 443302, 71954, 457776, 23616, 916586, 847860 })
                    data.Columns.Add(StringPool.GetString(name), name == 24437 ? typeof(int) : typeof(string));
                data.Columns.Add(StringPool.GetString(457765), typeof(long));
                foreach (int name in new[] { 443396, 443409, 487767, 487780 })
                    data.Columns.Add(StringPool.GetString(name), typeof(double));
                data.Rows.Add(1, "", "", "", title, "", "", 0L);
                data.Rows.Add(3, "", "", "", _Divers.Iif_langue(langue, "Comptes", "Accounts", "Rekeningen"), "0", "9999999999", 0L);

                AccountingBilanForm form = new AccountingBilanForm(AccountingBilanForm.BilanType.Tablex, title, columns, data, false,
                    AccountingBilanForm.BilanLegalSubtype._none, langue, selectionForm.SelectedBilan, null);
                form.Show(Globals.ScreenWindow);
            }
        }
    }
}
