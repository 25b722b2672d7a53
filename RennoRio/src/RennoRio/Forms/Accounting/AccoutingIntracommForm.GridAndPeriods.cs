/*
 * Handles the entry grid and period inputs of the intracomm form, with formKind ("ICL" or "ICA")
 * choosing which controls and columns apply throughout. Grid handlers check VAT cells, give new
 * rows their defaults, remove the selected row, and on closing ask for confirmation before running
 * a pooled SQL command. Period handlers keep the quarter, month and (for ICA) annual inputs
 * mutually exclusive: each group is enabled only while the others are zero. GetPeriodRange then
 * turns whichever group is filled into accounting period bounds taken from
 * Globals.CptaPeriodesTable.
 */
using System;
using MercatorApi;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Windows.Forms;
using System.Data.SqlClient;
using DevComponents.DotNetBar;
using RennoRio.Validators;

namespace RennoRio.Forms.Accounting
{
    public partial class AccoutingIntracommForm : _BaseClasses.BaseForm, Dialogs2.IPreviousFiduString
    {
        #region intracomm events

        private void ValidateVatCell(object sender, DataGridViewCellEventArgs e)
        {
            // Indexes of -1 mean a header cell, so only real data cells in the VATNumber column go
            // on to be checked.
            if (e.ColumnIndex > -1)
            {
                if (e.RowIndex > -1)
                {
                    if (entriesGrid.Columns[e.ColumnIndex].Name == "VATNumber")
                    {
                        if (entriesGrid.CurrentRow != null)
                        {
                            if (entriesGrid.CurrentRow.Cells["VATNumber"].Value != null)
                            {
                                // The value is read from CurrentRow, not from e.RowIndex, so this
                                // works on whichever row holds the grid's current cell.
                                string strVat = entriesGrid.CurrentRow.Cells["VATNumber"].Value.ToString();
                                // CheckVatNo takes the string by ref and may rewrite it into a
                                // normalised form; a false result means the number is rejected.
                                if (ControlValidator.CheckVatNo(ref strVat))
                                {
                                    // The cell is written back only when the normalised text
                                    // differs, which avoids setting the value again when nothing
                                    // changed.
                                    if (strVat != entriesGrid.CurrentRow.Cells["VATNumber"].Value.ToString())
                                    {
                                        entriesGrid.CurrentRow.Cells["VATNumber"].Value = strVat;
                                    }
                                }
                                else
                                {
                                    // A rejected VAT number is cleared to an empty string rather
                                    // than left in the cell.
                                    entriesGrid.CurrentRow.Cells["VATNumber"].Value = "";
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets the same defaults as AddEntryRow, but on a grid row instead of a DataRow, so a
        /// change to one needs the same change in the other.
        /// </summary>
        private void SetRowDefaults(object sender, DataGridViewRowEventArgs e)
        {
            if (formKind == "ICL")
            {
                e.Row.Cells["Reason"].Value = "NS";
            }
            else if (formKind == "ICA")
            {
                e.Row.Cells["ACode"].Value = "C";
                if (intracommType == IntracommType.Purchase)
                {
                    e.Row.Cells["VATAssujetti"].Value = false;
                }
            }
            // BiQuarter is 5 once the month group's year box is filled (amountBox3 for ICL,
            // periodMonthYearPicker for ICA) and 1 otherwise. For example, an ICL form with month
            // year 2024 gives 5, and an empty month year gives 1.
            if (formKind == "ICL" & amountBox3.Value > 0)
            {
                e.Row.Cells["BiQuarter"].Value = (Int16)5;
            }
            else if (formKind == "ICA" & periodMonthYearPicker.Value > 0)
            {
                e.Row.Cells["BiQuarter"].Value = (Int16)5;
            }
            else
            {
                e.Row.Cells["BiQuarter"].Value = (Int16)1;
            }

            // BiYear always takes the current system year, not the year chosen in the period
            // inputs.
            e.Row.Cells["BiYear"].Value = DateTime.Now.Year;
        }

        /// <summary>
        /// Builds the row directly in entriesTable, so the grid shows it through its binding, with
        /// the same defaults as SetRowDefaults.
        /// </summary>
        private void AddEntryRow(object sender, EventArgs e)
        {
            DataRow dr = entriesTable.NewRow();
            if (formKind == "ICL")
            {
                dr["Reason"] = "NS";
            }
            else if (formKind == "ICA")
            {
                dr["ACode"] = "C";
                if (intracommType == IntracommType.Purchase)
                {
                    dr["VATAssujetti"] = false;
                }
            }


            if (formKind == "ICL" & amountBox3.Value > 0)
            {
                dr["BiQuarter"] = (Int16)5;

            }
            else if (formKind == "ICA" & periodMonthYearPicker.Value > 0)
            {
                dr["BiQuarter"] = (Int16)5;
            }
            else
            {
                dr["BiQuarter"] = (Int16)1;
            }

            dr["BiYear"] = DateTime.Now.Year;
            entriesTable.Rows.Add(dr);
        }

        /// <summary>
        /// Only the row of the first selected cell is removed, even when the selection spans
        /// several rows.
        /// </summary>
        private void RemoveSelectedRow(object sender, EventArgs e)
        {
            if (entriesGrid.SelectedCells != null)
            {
                if (entriesGrid.SelectedCells.Count > 0)
                {
                    // The grid's index is used as a position in entriesTable, so the grid order
                    // has to match the table order. The bound check skips indexes past the table's
                    // end, such as the grid's new-row placeholder.
                    if (entriesGrid.SelectedCells[0].RowIndex < entriesTable.Rows.Count)
                    {
                        entriesTable.Rows.Remove(entriesTable.Rows[entriesGrid.SelectedCells[0].RowIndex]);
                    }
                }
            }
        }

        private void SaveOnClosing(object sender, FormClosingEventArgs e)
        {
            // The confirmation appears only when rows exist. Cancelling sets e.Cancel, which keeps
            // the form open and skips the SQL command below.
            if (entriesTable.Rows.Count > 0)
            {
                if (!Dialogs.AnswerOkCancel(_Divers.Iif_langue(Globals.Langue, "All not saved changes of the intracom statements will be lost.\rPress on the OK button to continue.\rIf you press cancel the form will stay open, and the data will not be loss.\r.", "Toute les modifications non sauvés seront perdues.\rCliqez sur OK pour continuer.\rCliqez sur Annuler en fermant la fenêtre pour sauvegarder les données enregistrées", "Alle nicht gespeicherten Änderungen werden verloren gehen.\rKlicken Sie OK um fortzufahren.\rKlicken Sie Abbrechen beim Schließen des Formulars um die Daten zu speichern.")))
                {
                    e.Cancel = true;
                    return;
                }
            }

            // The command text comes from the string pool and formKind is inserted into it. It
            // runs on every close that is not cancelled, including when the table is empty.
            string Del = string.Format(Dialogs2.StringPool.GetString(1274213), formKind);
            string Where;
            if (formKind == "ICL")
            {
                // For ICL the @ICCustomer parameter is the trimmed contact e-mail text; every
                // other kind passes an empty string.
                Where = contactEmail.Text.Trim();

            }
            else if (formKind == "ICA")
            {
                Where = "";
            }
            else
            {
                Where = "";
            }

            using (MercatorSqlConnection oMSC = new MercatorSqlConnection(Globals.RepDataValue, true))
            {
                // When no connection could be opened, the command is silently skipped and the form
                // still closes.
                if (oMSC.Connection != null)
                {
                    using (SqlCommand oCmd = new SqlCommand(Del, oMSC.Connection))
                    {
                        oCmd.Parameters.Add(new SqlParameter("@ICCustomer", Where));
                        bool success = Api.SqlExec(oMSC, oCmd);
                    }
                }
            }
        }
        #endregion intracomm events

        #region periode events
        private void HideActionButton()
        {
            actionButton2.Visible = false;
        }

        private void UpdateQuarterState(object sender, EventArgs e)
        {
            if (formKind == "ICL")
            {
                // The quarter inputs stay enabled only while both month inputs are zero, so a
                // period can be entered in only one form at a time.
                amountBox2.Enabled = amountBox4.Value == 0 && amountBox3.Value == 0;
                amountBox1.Enabled = amountBox2.Enabled;
            }
            else if (formKind == "ICA")
            {
                // For ICA the annual picker also follows the quarter state. So once a month value
                // is entered, both the quarter inputs and the annual input are locked.
                periodBox.Enabled = fourthValueBox.Value == 0 && periodMonthYearPicker.Value == 0;
                firstAmount.Enabled = periodBox.Enabled;
                annualYearPicker.Enabled = periodBox.Enabled;
                if (Globals.LicenseFileFlag & Globals.VersionNumber >= 860)
                {
                    HideActionButton();
                }
            }
        }

        private void UpdateMonthState(object sender, EventArgs e)
        {

            if (formKind == "ICL")
            {
                // This mirrors UpdateQuarterState: the month inputs stay enabled only while both
                // quarter inputs are zero.
                amountBox4.Enabled = amountBox2.Value == 0 && amountBox1.Value == 0;
                amountBox3.Enabled = amountBox4.Enabled;
            }
            else if (formKind == "ICA")
            {
                fourthValueBox.Enabled = periodBox.Value == 0 && firstAmount.Value == 0;
                periodMonthYearPicker.Enabled = fourthValueBox.Enabled;
                annualYearPicker.Enabled = fourthValueBox.Enabled;
                if (Globals.LicenseFileFlag & Globals.VersionNumber >= 860)
                {
                    HideActionButton();
                }
            }
        }

        private void UpdateAnnualState(object sender, EventArgs e)
        {
            // A non-zero annual year locks all quarter and month inputs, and setting it back to
            // zero unlocks all of them.
            periodMonthYearPicker.Enabled = (annualYearPicker.Value == 0);
            firstAmount.Enabled = periodMonthYearPicker.Enabled;
            periodBox.Enabled = periodMonthYearPicker.Enabled;
            fourthValueBox.Enabled = periodMonthYearPicker.Enabled;
        }

        private void ClearMonthInputs(object sender, EventArgs e)
        {
            amountBox4.Value = 0;
            amountBox3.Value = 0;
            // Once the month pair is zeroed, refreshing the quarter state re-enables the quarter
            // inputs that the month values had locked.
            UpdateQuarterState(null, null);
        }

        private void ClearQuarterInputs(object sender, EventArgs e)
        {
            amountBox2.Value = 0;
            amountBox1.Value = 0;
            // Once the quarter pair is zeroed, refreshing the month state re-enables the month
            // inputs.
            UpdateMonthState(null, null);
        }

        private void ClearAnnualInput(object sender, EventArgs e)
        {
            annualYearPicker.Value = 0;
            UpdateAnnualState(null, null);
        }

        private void ClearPeriodMonthInputs(object sender, EventArgs e)
        {
            fourthValueBox.Value = 0;
            periodMonthYearPicker.Value = 0;
            // This is the ICA counterpart of ClearMonthInputs. Refreshing the quarter state here
            // also re-enables the annual picker.
            UpdateQuarterState(null, null);
        }

        private void ClearPeriodQuarterInputs(object sender, EventArgs e)
        {
            periodBox.Value = 0;
            firstAmount.Value = 0;
            UpdateMonthState(null, null);
        }

        /// <summary>
        /// Returns the first period value, the last period value and a display label, or null when
        /// no period group is complete or no matching period exists. For ICA the checks run in
        /// order: annual first, then quarter, then month.
        /// </summary>
        private string[] GetPeriodRange()
        {
            DateTime d1;
            DateTime d2;
            if (formKind == "ICL")
            {
                if (amountBox2.Value > 0 && amountBox1.Value > 1900)
                {
                    // The quarter is mapped to its first month. For example, quarter 3 gives month
                    // 1 + 2 * 3 = 7, so d1 is 1 July and d2 is 30 September.
                    d1 = new DateTime(amountBox1.Value, 1 + (amountBox2.Value - 1) * 3, 1);
                    d2 = d1.AddMonths(3).AddDays(-1);
                }
                else if (amountBox3.Value > 1900 && amountBox4.Value > 0)
                {
                    d1 = new DateTime(amountBox3.Value, amountBox4.Value, 1);
                    // Adding one month and then subtracting one day gives the last day of the
                    // month. For February this is the 28th or the 29th.
                    d2 = d1.AddMonths(1).AddDays(-1);
                }
                else
                {
                    return null;
                }
            }
            else if (formKind == "ICA")
            {
                if (annualYearPicker.Value > 1900)
                {
                    // The annual range always covers the whole calendar year, from 1 January to 31
                    // December.
                    d1 = new DateTime(annualYearPicker.Value, 1, 1);
                    d2 = new DateTime(annualYearPicker.Value, 12, 31);
                }
                else if (periodBox.Value > 0 && firstAmount.Value > 1900)
                {
                    d1 = new DateTime(firstAmount.Value, 1 + (periodBox.Value - 1) * 3, 1);
                    d2 = d1.AddMonths(3).AddDays(-1);
                }
                else if (periodMonthYearPicker.Value > 1900 && fourthValueBox.Value > 0)
                {
                    d1 = new DateTime(periodMonthYearPicker.Value, fourthValueBox.Value, 1);
                    d2 = d1.AddMonths(1).AddDays(-1);
                }
                else
                {
                    return null;
                }
            }
            else
            {
                return null;
            }
            // Sorting by GSTART descending makes oFrom[0] the latest period that starts on or
            // before d1. oThru has no sort order, so oThru[0] is the first matching period in
            // table order.
            DataRow[] oFrom = Globals.CptaPeriodesTable.Select(string.Format("GSTART<={0}", Api.DateTimeSelectString(d1)), "GSTART DESC");
            DataRow[] oThru = Globals.CptaPeriodesTable.Select(string.Format("GEND>={0}", Api.DateTimeSelectString(d2)));
            // When no period ends on or after 29 February, the search is retried with the 28th, so
            // a leap-year February still finds a period ending on the 28th.
            if (oThru.Length == 0)
            {
                if (d2.Month == 2)
                {
                    if (d2.Day == 29)
                    {
                        oThru = Globals.CptaPeriodesTable.Select(string.Format("GEND>={0}", Api.DateTimeSelectString(d2.AddDays(-1))));
                    }
                }
            }
            // When either end has no matching period, an error message is shown and null is
            // returned.
            if (oFrom.Length == 0 | oThru.Length == 0)
            {
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Periodic period editing dates error", "Error du période de l'édition de la TVA périodique", "Fehler bei der Periode der Bearbeitung VAT Aussage"));
                return null;
            }

            string msg = oFrom[0][Dialogs2.StringPool.GetString(23616)].ToString();
            // The label gets " - " and the closing period's value only when the opening and
            // closing periods differ.
            if (oFrom[0][Dialogs2.StringPool.GetString(74378)].ToString() != oThru[0][Dialogs2.StringPool.GetString(74378)].ToString())
            {
                msg += " - " + oThru[0][Dialogs2.StringPool.GetString(74378)].ToString();
            }
            return new string[] { oFrom[0][Dialogs2.StringPool.GetString(74378)].ToString(), oThru[0][Dialogs2.StringPool.GetString(74378)].ToString(), msg };
        }
        #endregion periode events
    }
}
