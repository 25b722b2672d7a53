/*
 * Reacts to selection changes on the booking form. A currency combo change works out a conversion
 * rate and a decimal count, reformats the amount boxes, the lines grid and the lines editor's
 * sub-controls, writes both values to the bound row, refreshes the totals and raises the engine's
 * currency-changed event. With a null sender the rate and decimals come from the engine's footer
 * row instead of the combo. The isLocked flag keeps the handler from re-entering while it sets
 * SelectedValue itself, and each exit path clears it.
 */
using System;
using System.Data;
using System.Text;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;

//imports perso
using MercatorApi;
using MercatorController;

using RennoRio._BaseClasses;
using RennoRio.MovableControls;
using RennoRio.MovableControls.Interfaces;
using RennoRio.Forms.Booking.BookingObjects;
using RennoRio.BoutonsPro;

using MercatorHtml;

using DevComponents.DotNetBar;
using RennoRio.Interfaces;
using RennoRio.GridPro;
using Dialogs2;

namespace RennoRio.Forms.Booking
{
    public partial class BookingForm : BaseForm, IFormForMovableControls, IEditMenuDelete, IEditMenuNewDuplicateDelete, IExchangeEmit
    {
        #region COMBOS

        //combo devise
        internal void OnComboSelectedValueChanged(object sender, ComboBoxExReadOnly.SelectedValueChangedAfterValidatedEventArgs e)
        {
            // Setting SelectedValue inside this handler, to restore or re-apply a value, fires it
            // again; those nested calls return here at once because the flag is still set.
            if (isLocked) { return; }

            isLocked = true;

            MovableComboBox movableComboBox = null;

            int decimales;
            // Starts at 1, meaning no conversion; both branches below replace it.
            double conversion = 1;

            if (sender != null)
            {
                #region SI EURO REMPLACEMENT PAR AUTRES

                if (sender is MovableComboBox)
                {
                    movableComboBox = (MovableComboBox)sender;

                    // A read-only combo ignores the change, but the lock must still be cleared
                    // before returning.
                    if (movableComboBox.ReadOnly)
                    {
                        isLocked = false;
                        return;
                    }

                    // When a configured parameter holds the compared value and the new currency
                    // equals another configured currency, the change is refused: a stop dialog
                    // names the reference currency and the previous value is put back.
                    if (Globals.ParamsMap[StringPool.GetString(851348)] == StringPool.GetString(1878) && movableComboBox.SelectedValue != null)
                    {
                        if (movableComboBox.SelectedValue.ToString() == Globals.ParamsMap[StringPool.GetString(786890)])
                        {
                            Dialogs.Stop(string.Format(_Divers.Iif_langue(Globals.Langue,
                                                                          "It is impossible to change a currency in unit of euro account",
                                                                          "Il est impossible de changer en unité de monnaie européenne un compte sur {0}",
                                                                          "Es imposible cambiar en unidad de moneada europea una cuenta sobre {0}"),
                                                       Globals.ParamsMap["refDevise"]));
                            // This assignment re-enters the handler, which returns at once because
                            // isLocked is still true.
                            movableComboBox.SelectedValue = e.SelectedValueBeforeChange;
                            isLocked = false;
                            return;
                        }
                    }
                }

                // With no currency selected there is nothing to convert; the lock is released
                // before returning.
                if (movableComboBox.SelectedValue == null)
                {
                    isLocked = false;
                    return;
                }

                // With converInv the rate is stored inverted: a quoted rate of 4 gives a
                // conversion of 0.25.
                if (bookingEngine.converInv)
                {
                    conversion = 1 / xFunctions.xCours(movableComboBox.SelectedValue.ToString(), Convert.ToDateTime(bookingEngine.PIEDS_C["DATE_C"]));
                }
                else
                {
                    // The rate is looked up for the selected currency at the entry date stored in
                    // DATE_C of the engine's footer row.
                    conversion = xFunctions.xCours(movableComboBox.SelectedValue.ToString(), Convert.ToDateTime(bookingEngine.PIEDS_C["DATE_C"]));
                }

                // The decimal count comes from the combo's own DataTable: the row whose ID_C
                // matches the selected value, read from DEC_DEV_C. The value goes through
                // UnquoteSql before it is placed in the filter.
                decimales = xFunctions.xLookupLocalInt((DataTable)movableComboBox.DataSource,
                                                       string.Format("ID_C={0}", Api.UnquoteSql(movableComboBox.SelectedValue.ToString())), "DEC_DEV_C");

                #endregion
            }

            #region SINON - A L'OUVERTURE DE L'ECRAN

            else
            {
                // The rate and decimals the engine already holds are used, so the formatting below
                // is the same as for a combo change.
                conversion = bookingEngine.Conversion;
                decimales = Convert.ToInt32(bookingEngine.PIEDS_C["DEC_C"]);
            }

            #endregion

            #region AJUSTEMENT BASE MONETAIRE PAR DESIGNATION

            // Only MovableDoubleBox controls get a new format. The frmVal special cases run first
            // and use continue, so they skip the generic formats below.
            foreach (Control control in MovableControls.Values)
            {
                if (control is MovableDoubleBox)
                {
                    MovableDoubleBox movableNumericBox = (MovableDoubleBox)control;

                    if (this.Smodule.StartsWith("frmVal"))
                    {
                        if (movableNumericBox.Source == "OPEN_C")
                        {
                            // The placeholder token in CptaBasePict is replaced by the decimal
                            // pattern: 2 decimals give "0.00", and 0 gives "0" with no dot.
                            movableNumericBox.DisplayFormat = Globals.CptaBasePict.Replace(StringPool.GetString(78356),
                                                                                       "0" + (decimales > 0 ? "." : "") + Api.Replicate("0", decimales));
                            continue;
                        }
                    }

                    if (this.Smodule.StartsWith("frmVal"))
                    {
                        if (movableNumericBox.Source == "COURS_C")
                        {
                            // COURS_C uses the global DEC_DEV_C, not the selected currency's
                            // decimals.
                            movableNumericBox.DisplayFormat = Globals.CptaBasePict.Replace(StringPool.GetString(78356),
                                                                                       "0" +
                                                                                       (Globals.DEC_DEV_C > 0 ? "." : "") + Api.Replicate("0", Globals.DEC_DEV_C));
                            continue;
                        }
                    }

                    if (movableNumericBox.Source == "OPEN_C" || movableNumericBox.Source == "CRE_C" ||
                        movableNumericBox.Source == "TOTTAXTVA_C" || movableNumericBox.Source == "TOTTTC_C" ||
                        movableNumericBox.Source == "MONTANT1_C" || movableNumericBox.Source == "SOLDEPIED_C")
                    {
                        // The plain format is "-" followed by the decimal pattern: 3 decimals give
                        // "-.000", and 0 gives just "-".
                        movableNumericBox.DisplayFormat = "-" + (decimales > 0 ? "." : "") + Api.Replicate("0", decimales);
                    }
                    else if (movableNumericBox.Source == "MONTANT2_C")
                    {
                        string text;

                        // With no combo, the currency comes from ID_DEVISE in the footer row and
                        // its label from xDev. Otherwise the combo's text is used. The button
                        // shows only when the currency differs from refDevise.
                        if (movableComboBox == null)
                        {
                            movableNumericBox.ButtonCustom.Visible = bookingEngine.PIEDS_C["ID_DEVISE"].ToString() != Globals.ParamsMap["refDevise"];
                            text = bookingEngine.PIEDS_C["ID_DEVISE"].ToString() != Globals.ParamsMap["refDevise"] ? xFunctions.xDev(bookingEngine.PIEDS_C["ID_DEVISE"].ToString()) : Globals.ParamsMap["refDevise"];
                        }
                        else
                        {
                            movableNumericBox.ButtonCustom.Visible = movableComboBox.SelectedValue.ToString() != Globals.ParamsMap["refDevise"];
                            text = movableComboBox.Text;
                        }

                        ((TextBoxBase)movableNumericBox).ReadOnly = !movableNumericBox.ButtonCustom.Visible;
                        // The conversion button gets Ctrl+Enter while it is visible and no
                        // shortcut otherwise, and the box is editable only while the button shows.
                        if (movableNumericBox.ButtonCustom.Visible)
                        {
                            movableNumericBox.ButtonCustom.Shortcut = (eShortcut)(Keys.Control | Keys.Enter);
                        }
                        else
                        {
                            movableNumericBox.ButtonCustom.Shortcut = eShortcut.None;
                        }

                        // The label direction follows ConverInv: with reference A and currency B
                        // it reads "A -> B" normally and "B -> A" when inverted.
                        if (movableNumericBox.ButtonCustom.Visible && !bookingEngine.ConverInv)
                        {
                            movableNumericBox.ButtonCustom.Text = Globals.ParamsMap["refDevise"] + " -> " + text;
                        }
                        else if (movableNumericBox.ButtonCustom.Visible && bookingEngine.ConverInv)
                        {
                            movableNumericBox.ButtonCustom.Text = text + " -> " + Globals.ParamsMap["refDevise"];
                        }
                        else
                        {
                            // With the button hidden the tooltip is cleared before updateToolTip
                            // rebuilds it.
                            movableNumericBox.toolTip.SetToolTip(movableNumericBox, null);
                        }

                        movableNumericBox.updateToolTip();
                    }
                }
            }
            #endregion

            #region CHANGEMENT D'AFFICHAGE

            // The grid columns are found by name and null-checked, so a grid without DEB_C or
            // CRE_C is left alone.
            if (linesEditor != null)
            {
                DataGridViewDoubleTextBoxColumn gridDataGridViewDoubleTextBoxColumnDEB = (DataGridViewDoubleTextBoxColumn)linesEditor.GridGen.Columns["DEB_C"];

                if (gridDataGridViewDoubleTextBoxColumnDEB != null)
                {
                    // InvalidateColumn repaints the cells that are already shown, so they pick up
                    // the new format.
                    gridDataGridViewDoubleTextBoxColumnDEB.DisplayFormat = "-" + (decimales > 0 ? "." : "") + Api.Replicate("0", decimales); linesEditor.GridGen.InvalidateColumn(gridDataGridViewDoubleTextBoxColumnDEB.Index); 
                }

                DataGridViewDoubleTextBoxColumn gridDataGridViewDoubleTextBoxColumnCRE = (DataGridViewDoubleTextBoxColumn)linesEditor.GridGen.Columns["CRE_C"];

                if (gridDataGridViewDoubleTextBoxColumnCRE != null)
                {
                    gridDataGridViewDoubleTextBoxColumnCRE.DisplayFormat = "-" + (decimales > 0 ? "." : "") + Api.Replicate("0", decimales); linesEditor.GridGen.InvalidateColumn(gridDataGridViewDoubleTextBoxColumnCRE.Index); 
                }

                if (linesEditor.anaControl != null)
                {
                    string strPict;

                    // Type 3 uses the plain "-" format, while other types use the CptaBasePict
                    // template. The analytic control receives both the plain format and this
                    // picture.
                    if (bookingEngine.Type != 3)
                    {
                        strPict = Globals.CptaBasePict.Replace(StringPool.GetString(78356),
                                                            "0" + (decimales > 0 ? "." : "") + Api.Replicate("0", decimales));
                    }
                    else
                    {
                        strPict = "-" + (decimales > 0 ? "." : "") + Api.Replicate("0", decimales);
                    }

                    linesEditor.anaControl.
                        ChangingMaskDefOther_Activating("-" + (decimales > 0 ? "." : "") + Api.Replicate("0", decimales), strPict);
                }

                if (linesEditor.istatControl != null)
                {
                    linesEditor.istatControl.
                        SetAmountDisplayFormat("-" + (decimales > 0 ? "." : "") + Api.Replicate("0", decimales));
                }

                if (linesEditor.GridGen.Columns.Contains("CONVERSION_C"))
                {
                    // The conversion column is shown only when the rate, rounded to 10 places, is
                    // not 1; for example, 1.00000000001 rounds to 1 and the column stays hidden.
                    linesEditor.GridGen.Columns["CONVERSION_C"].Visible = (Math.Round(conversion, 10) != 1);
                }
            }

            #endregion


            if (sender != null)
            {
                // The selection is captured before CONVERSION_C and DEC_C are written to the bound
                // row, then assigned back so the combo keeps the chosen currency. The lock is
                // still held, so that assignment does not re-enter.
                var currentValue = movableComboBox.SelectedValue.ToString();

                Api.SmartReplace(DataSourceRow, "CONVERSION_C", conversion);
                Api.SmartReplace(DataSourceRow, "DEC_C", decimales);

                movableComboBox.SelectedValue = currentValue;

                // For a change made by the user, when the lines carry a MONTANT2_C field, each
                // line's CONVERSION_C is set to 0.
                if (movableComboBox.UserMode) 
                {
                    if (Globals.EngineCpta.FieldListLignes.ContainsKey("MONTANT2_C"))
                    {
                        foreach (DataRow dataRow in bookingEngine.LIGNES_C.Rows)
                        {
                            Api.SmartReplace(dataRow, "CONVERSION_C", 0);
                        }
                    }
                }
            }

            // The lock is cleared before RefreshAmounts and the event, so any combo changes they
            // cause are handled normally.
            isLocked = false;

            RefreshAmounts();

            // The old value is an empty string when there are no event args or no previous value.
            // The new value is read from ID_DEVISE in the footer row, not from the combo.
            bookingEngine.RaiseCurrencyChanged(e == null || e.SelectedValueBeforeChange == null ? "" : e.SelectedValueBeforeChange.ToString(), bookingEngine.PIEDS_C["ID_DEVISE"].ToString());
        }

        /// <summary>
        /// After validation, read-only combos are skipped. Otherwise the lines editor reloads its
        /// VAT codes, passing false, before the totals are refreshed.
        /// </summary>
        private void OnComboBoxValidated(object sender, ComboBoxExReadOnly.SelectedValueChangedAfterValidatedEventArgs e)
        {
            MovableComboBox movableComboBox = (MovableComboBox)sender;
            if (movableComboBox.ReadOnly) { return; }

            if (linesEditor != null)
            {
                linesEditor.ReloadVatCodes(false);
            }

            RefreshAmounts();
        }

        #endregion COMBOS

        private void OnTabStripTabChanged(object sender, TabStripTabChangedEventArgs e)
        {

            if (linesEditor != null)
            {
                // Line actions are only available on the lines tab and only for entries that are
                // neither read-only nor blocked for cash VAT.
                actionButtonX.Enabled = (linesEditor.OwnerTabItem == e.NewTab && !bookingEngine.IsReadOnlyMode && !bookingEngine.blockVatCash);
                // The analytic button needs the line actions enabled, option K, and a lines table.
                anaButton.Enabled = (actionButtonX.Enabled && Globals.OptionsValue.Contains("K") && bookingEngine.LIGNES_C != null);
                // The emit menu item needs the line actions enabled, option D, and an entry type
                // of 2 or less.
                emitMenuItem.Enabled = (actionButtonX.Enabled && Globals.OptionsValue.Contains("D") && bookingEngine.Type <= 2);
            }
        }
        /// <summary>
        /// Opens the engine's whole Data object through _Divers.ViewData, passing true.
        /// </summary>
        private void OnViewDataRequested(object sender, EventArgs e)
        {
            _Divers.ViewData(bookingEngine.Data, true);
        }
    }
}
