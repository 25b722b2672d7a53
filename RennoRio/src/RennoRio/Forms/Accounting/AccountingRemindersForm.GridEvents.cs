/*
 * Event handlers for a master/detail reminder grid, with client rows in the master grid and
 * booking lines in the detail grid. Clicks on client cells open a signature or a booking, and
 * paint and format events strike through excluded lines and build currency formats from a decimal
 * count. Edits to the payment and suppress-level columns are copied between the master and detail
 * grids, pushed into reminderData.Tables[1] through RecalculateRowAmounts, and then summed by
 * RecalculateTotals. The isInitialized and hasGenerated flags keep each side's handler from
 * reacting while the other side writes into its cells.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Data.OleDb;
using MercatorApi;
using RennoRio;
using RennoRio.GridPro;
using DevComponents.DotNetBar;
using RennoRio._BaseClasses;
namespace RennoRio.Forms.Accounting
{
    public partial class AccountingRemindersForm : BaseForm
    {
        #region Methods

        /// <summary>
        /// Only Escape is marked handled, so the grid does no further processing of that key; every
        /// other key passes through unchanged.
        /// </summary>
        private void HandleEscapeKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Header clicks report -1 for row or column and are ignored, so only a data cell in the
        /// fldCliId column opens the client signature.
        /// </summary>
        private void ShowSignatureOnMasterCellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex > -1)
            {
                if (e.ColumnIndex > -1)
                {
                    if (masterDetailsGrid.GridMaster.Columns[e.ColumnIndex].Name == "fldCliId")
                    {
                        RennoRio.Sig.SigBase UseSig;
                        UseSig = RennoRio.Sig._SigsStatic.SigByModule(RennoRio.Sig._SigEnum.CLI);
                        // The signature is opened by the row's fldCliNr value rather than the
                        // fldCliId that was clicked, through the signature for the CLI module.
                        UseSig.Show(masterDetailsGrid.GridMaster.Rows[e.RowIndex].Cells["fldCliNr"].Value.ToString());
                    }

                }
            }

        }

        /// <summary>
        /// The four key cells of the clicked detail row identify one booking line, which the main
        /// instance opens; the last two arguments are passed as an empty string and null.
        /// </summary>
        private void OpenBookingFromDetailCell(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex > -1)
            {
                if (e.ColumnIndex > -1)
                {
                    if (masterDetailsGrid.GridDetails.Columns[e.ColumnIndex].Name == "fldCliId")
                    {
                        int UseCliId;
                        int UseSignatureId;
                        string UseBookRef;
                        long UseBookLineNr;


                        // Convert.ToInt32 and Convert.ToInt64 throw on DBNull, so these key cells
                        // must hold values for the click to succeed.
                        UseCliId = Convert.ToInt32(masterDetailsGrid.GridDetails.Rows[e.RowIndex].Cells["fldCliId"].Value);
                        UseSignatureId = Convert.ToInt32(masterDetailsGrid.GridDetails.Rows[e.RowIndex].Cells["fldSignatureId"].Value);
                        UseBookRef = masterDetailsGrid.GridDetails.Rows[e.RowIndex].Cells["fldBookRef"].Value.ToString();
                        UseBookLineNr = Convert.ToInt64(masterDetailsGrid.GridDetails.Rows[e.RowIndex].Cells["fldBookLineNr"].Value);
                        Globals.MainInstance.ShowBookingExisting(UseCliId, UseSignatureId, UseBookRef, UseBookLineNr, "", null);
                    }

                }
            }

        }

        private void FormatDetailCell(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.RowIndex > -1)
            {
                if (e.ColumnIndex > -1)
                {
                    // The strikeout check runs for every column, so an excluded line is struck
                    // through across its whole row.
                    if (Convert.ToBoolean(masterDetailsGrid.GridDetails.Rows[e.RowIndex].Cells["fldExcluded"].Value))
                    {
                        e.CellStyle.Font = new System.Drawing.Font(e.CellStyle.Font, System.Drawing.FontStyle.Strikeout);
                    }

                    // Both amount columns take a format built from the row's fldCurrency, which is
                    // read as a count of decimals: with 2 the format is Globals.Currency, then the
                    // decimal separator, then "00", and with 0 there is no separator.
                    if (masterDetailsGrid.GridDetails.Columns[e.ColumnIndex].Name == "fldToPayItem" || masterDetailsGrid.GridDetails.Columns[e.ColumnIndex].Name == "fldToPayComplete")
                    {
                        int UseToPay;
                        UseToPay = Convert.ToInt32(masterDetailsGrid.GridDetails.Rows[e.RowIndex].Cells["fldCurrency"].Value);
                        e.CellStyle.Format = Globals.Currency + (Api.Iif(UseToPay > 0, Globals.SeperatorDecimal, "") + Api.Replicate("0", UseToPay));
                    }
                    else if (masterDetailsGrid.GridDetails.Columns[e.ColumnIndex].Name == "fldDateEnd")
                    {
                        //  Because the Grid Template sets 01.01.1900 as DateTime.Min (which is an invalid date)
                        if (Convert.ToDateTime(e.Value) == new DateTime(1900, 1, 1))
                        {
                            // Setting e.Value in CellFormatting changes only the displayed value,
                            // while the bound cell keeps 1900-01-01.
                            e.Value = DateTime.MinValue;
                        }
                    }

                }
            }

        }

        /// <summary>
        /// While a master cell is being edited, an integer input editor is capped at the current
        /// master row's fldReminderLevel; for example, a level of 3 allows at most 3.
        /// </summary>
        private void ApplyMasterIntegerInputMaxValue(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            if (e.Control is DevComponents.DotNetBar.Controls.DataGridViewIntegerInputEditingControl)
            {
                DevComponents.DotNetBar.Controls.DataGridViewIntegerInputEditingControl EdtControl = (DevComponents.DotNetBar.Controls.DataGridViewIntegerInputEditingControl)e.Control;
                if (masterDetailsGrid.GridMaster.CurrentRow != null)
                {
                    EdtControl.MaxValue = Convert.ToInt32(masterDetailsGrid.GridMaster.CurrentRow.Cells["fldReminderLevel"].Value);
                }
            }
        }

        /// <summary>
        /// Before each detail cell is painted, this sets ReadOnly on the whole column being
        /// painted, but the decision comes from the detail grid's current row, not from the row
        /// being painted.
        /// </summary>
        private void UpdateDetailCellReadOnly(object sender, DevComponents.DotNetBar.Controls.BeforeCellPaintEventArgs e)
        {
            if (e.RowIndex > -1)
            {
                if (e.ColumnIndex > -1)
                {
                    if (masterDetailsGrid.GridMaster.CurrentRow != null)
                    {
                        if (masterDetailsGrid.GridDetails.CurrentRow != null)
                        {
                            DevComponents.DotNetBar.Controls.DataGridViewIntegerInputColumn UseCol;
                            // The cast requires every painted detail column to be an integer input
                            // column and throws for any other column type.
                            UseCol = (DevComponents.DotNetBar.Controls.DataGridViewIntegerInputColumn)masterDetailsGrid.GridDetails.Columns[e.ColumnIndex];
                            // The amount is rounded to Globals.DEC_DEV_C decimals, so tiny
                            // residues below that precision count as zero.
                            if (Math.Round(Convert.ToDouble(masterDetailsGrid.GridDetails.CurrentRow.Cells["fldToPayItem"].Value), Globals.DEC_DEV_C) <= 0)
                            {
                                //  nachloserfasung sperren, wenn der Zahlbetrag NULL ist
                                if (Convert.ToBoolean(masterDetailsGrid.GridDetails.CurrentRow.Cells["fldExcluded"].Value) != true)
                                {
                                    // A line with nothing to pay stays editable only if it is
                                    // excluded; a line that is not excluded is locked.
                                    UseCol.ReadOnly = true;
                                }
                                else
                                {
                                    UseCol.ReadOnly = false;
                                }
                            }
                            else
                            {
                                UseCol.ReadOnly = false;
                            }

                        }
                    }
                }
            }


        }

        /// <summary>
        /// The display format is written to the column, not the cell, so the format of the row
        /// painted last stays on the whole column until the next paint.
        /// </summary>
        private void ApplyDetailDisplayFormat(object sender, DevComponents.DotNetBar.Controls.BeforeCellPaintEventArgs e)
        {
            if (e.RowIndex > -1)
            {
                if (e.ColumnIndex > -1)
                {
                    GridPro.DataGridViewDoubleTextBoxColumn UseCol;
                    int UseToPay;
                    UseCol = (GridPro.DataGridViewDoubleTextBoxColumn)masterDetailsGrid.GridDetails.Columns[e.ColumnIndex];
                    // Here fldCurrency is again the decimal count, and the format string is built
                    // in the same way as in FormatDetailCell.
                    UseToPay = Convert.ToInt32(masterDetailsGrid.GridDetails.Rows[e.RowIndex].Cells["fldCurrency"].Value);
                    UseCol.DisplayFormat = Globals.Currency + (Api.Iif(UseToPay > 0, Globals.SeperatorDecimal, "") + Api.Replicate("0", UseToPay));
                }
            }
        }

        /// <summary>
        /// This mirrors the master handler: the detail editor's maximum also comes from the master
        /// grid's current fldReminderLevel.
        /// </summary>
        private void ApplyDetailIntegerInputMaxValue(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            if (e.Control is DevComponents.DotNetBar.Controls.DataGridViewIntegerInputEditingControl)
            {
                DevComponents.DotNetBar.Controls.DataGridViewIntegerInputEditingControl EdtControl = (DevComponents.DotNetBar.Controls.DataGridViewIntegerInputEditingControl)e.Control;
                if (masterDetailsGrid.GridMaster.CurrentRow != null)
                {
                    EdtControl.MaxValue = Convert.ToInt32(masterDetailsGrid.GridMaster.CurrentRow.Cells["fldReminderLevel"].Value);
                }
            }
        }

        /// <summary>
        /// Both editable payment columns are reduced to one factor, fldPaymPerc, and then the
        /// totals are recomputed.
        /// </summary>
        private void RecalculateDetailAmounts(object sender, DataGridViewCellEventArgs e)
        {
            if (masterDetailsGrid.GridDetails.Columns[e.ColumnIndex].Name == "fldTmpPaymPerc" || masterDetailsGrid.GridDetails.Columns[e.ColumnIndex].Name == "fldTmpPaymValue")
            {
                if (masterDetailsGrid.GridDetails.Columns[e.ColumnIndex].Name == "fldTmpPaymPerc")
                {
                    ///  Bei Änderung der Prozente -> Faktor bleibt gleich
                    masterDetailsGrid.GridDetails.Rows[e.RowIndex].Cells["fldPaymPerc"].Value = Math.Round((Convert.ToDouble(masterDetailsGrid.GridDetails.Rows[e.RowIndex].Cells["fldTmpPaymPerc"].Value) / 100.0), Globals.DEC_DEV_C);
                }
                else
                {
                    ///  Bei Änderung des physischen Wertes  -> Prozente bleiben gleich
                    masterDetailsGrid.GridDetails.Rows[e.RowIndex].Cells["fldPaymPerc"].Value = Math.Round((Convert.ToDouble(masterDetailsGrid.GridDetails.Rows[e.RowIndex].Cells["fldTmpPaymValue"].Value) / Convert.ToDouble(masterDetailsGrid.GridDetails.Rows[e.RowIndex].Cells["fldAmountDebit"].Value)), Globals.DEC_DEV_C);
                }

                RecalculateTotals();
            }

        }

        /// <summary>
        /// This is skipped while hasGenerated is set, which SyncMasterSelectionFromDetails does
        /// around its own write to the master fldPaymComplete cell.
        /// </summary>
        private void HandleMasterCellClick(object sender, DataGridViewCellEventArgs e)
        {
            if(e.RowIndex>-1)
            {
                if(e.ColumnIndex>-1 && hasGenerated==false)
                {
                    if(masterDetailsGrid.GridMaster.CurrentRow!=null)
                    {
                        if (masterDetailsGrid.GridMaster.Columns[e.ColumnIndex].Name=="fldPaymComplete")
                        {
                            // isInitialized makes SyncMasterSelectionFromDetails ignore the detail
                            // changes below, so it does not write back into the master grid for
                            // each row.
                            isInitialized = true;
                            foreach (DataGridViewRow Row in masterDetailsGrid.GridDetails.Rows)
                            {
                                // A detail line is marked complete only when the master is
                                // complete and the line is not excluded, so a master value of true
                                // on an excluded line gives false.
                                Row.Cells["fldPaymComplete"].Value = (Convert.ToBoolean(masterDetailsGrid.GridMaster.CurrentRow.Cells["fldPaymComplete"].Value) && !Convert.ToBoolean(Row.Cells["fldExcluded"].Value));
                            }
                            isInitialized = false;

                            RecalculateTotals();
                        }
                        else if (masterDetailsGrid.GridMaster.Columns[e.ColumnIndex].Name=="fldSuppressLevel")
                        {
                            isInitialized = true;

                            foreach (DataGridViewRow Row in masterDetailsGrid.GridDetails.Rows)
                            {
                                // Only lines that already have a suppress level above zero take
                                // the master's level; lines at zero keep it.
                                if (Convert.ToInt32(Row.Cells["fldSuppressLevel"].Value) > 0)
                                {
                                    Row.Cells["fldSuppressLevel"].Value = masterDetailsGrid.GridMaster.CurrentRow.Cells["fldSuppressLevel"].Value;
                                    DataTable UseTab;
                                    UseTab = reminderData.Tables[1];
                                    
                                    DataRow[] DRow;
                                    string UseFilter;

                                    // The filter finds the line's row in reminderData.Tables[1] by
                                    // signature, booking reference, line number and currency.
                                    UseFilter=string.Format("fldSignatureId={0} AND fldBookRef='{1}' AND fldBookLineNr={2} AND fldCurrency='{3}'",
                                                                           Row.Cells["fldSignatureId"].Value,
                                                                           Row.Cells["fldBookRef"].Value,
                                                                           Row.Cells["fldBookLineNr"].Value,
                                                                           Api.UnquoteSql(Row.Cells["fldCurrency"].Value.ToString()));

                                    DRow = UseTab.Select(UseFilter);
                                    // The first match is recalculated, so the filter must find at
                                    // least one row or the index throws.
                                    RecalculateRowAmounts(DRow[0]);
                                }
                            }


                            // The flag is cleared before the totals are recomputed, so later
                            // detail edits are handled normally again.
                            isInitialized = false;
                            RecalculateTotals();
                        }


                    }
                }
            }
        }

		/// <summary>
		/// This keeps the master row in step with edits to its detail lines, unless isInitialized
		/// shows that the master side itself is writing.
		/// </summary>
		private void SyncMasterSelectionFromDetails(object sender, DataGridViewCellEventArgs e)
		{
			if (e.RowIndex > -1)
			{
				if (e.ColumnIndex > -1 && isInitialized == false)
				{
					if (masterDetailsGrid.GridMaster.CurrentRow != null)
					{
						if (masterDetailsGrid.GridDetails.Columns[e.ColumnIndex].Name == "fldPaymComplete")
						{
							// For example, with three lines of which one is checked, AnySelected
							// is true and the master is set to true; only when all are unchecked
							// does it become false.
							bool AnySelected = false;
							bool NoneSelected = true;

							foreach (DataGridViewRow Row in masterDetailsGrid.GridDetails.Rows)
							{
								AnySelected |= Convert.ToBoolean(Row.Cells["fldPaymComplete"].Value);
								NoneSelected &= !Convert.ToBoolean(Row.Cells["fldPaymComplete"].Value);
							}

							if (AnySelected)
							{
								// hasGenerated stops HandleMasterCellClick from pushing this
								// master value back down to every detail line.
								hasGenerated = true;
								masterDetailsGrid.GridMaster.CurrentRow.Cells["fldPaymComplete"].Value = true;
								hasGenerated = false;
							}
							else if (NoneSelected)
							{
								hasGenerated = true;
								masterDetailsGrid.GridMaster.CurrentRow.Cells["fldPaymComplete"].Value = false;
								hasGenerated = false;
							}

							RecalculateTotals();
						}
						else if (masterDetailsGrid.GridDetails.Columns[e.ColumnIndex].Name == "fldSuppressLevel")
						{
							// The suppress-level branch uses the detail grid's current row rather
							// than e.RowIndex to build its filter.
							DataGridViewRow CurRow = masterDetailsGrid.GridDetails.CurrentRow;
							DataRow[] DRow;
							string UseFilter;

							UseFilter = string.Format("fldSignatureId={0} AND fldBookRef='{1}' AND fldBookLineNr={2} AND fldCurrency='{3}'",
							                          CurRow.Cells["fldSignatureId"].Value,
							                          CurRow.Cells["fldBookRef"].Value,
							                          CurRow.Cells["fldBookLineNr"].Value,
							                          Api.UnquoteSql(CurRow.Cells["fldCurrency"].Value.ToString()));

							DRow = reminderData.Tables[1].Select(UseFilter);
							// As in the master handler, the filter must match at least one row in
							// reminderData.Tables[1] before that row's amounts are recalculated
							// and the totals refreshed.
							RecalculateRowAmounts(DRow[0]);
							RecalculateTotals();
						}
					}
				}
			}

		}
        #endregion Methods 

    }
}
