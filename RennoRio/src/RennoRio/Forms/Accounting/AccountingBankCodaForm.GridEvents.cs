/*
 * Drives the bank grid's per-row behaviour: paint-time handlers set read-only state, button images
 * and fonts from each row's own cell values, while click and validation handlers look up accounts
 * through the SigBase found for the row's account-type cell and write the result back into the
 * row. A typed account value is checked in OnCellValueValidated only after a click in the account
 * column has set cellEditPending. A new account type from the combo editor clears the row at once,
 * then is written back later through TimerOneShot, with isRefreshing guarding against re-entry.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar.Controls;
using MercatorApi;
using RennoRio._BaseClasses;
using RennoRio.Sig;
using Dialogs2;

namespace RennoRio.Forms.Accounting
{
	public partial class AccountingBankCodaForm : BaseForm
	{
		/// <summary>
		/// Because this handler exists, the grid does not show its default DataError dialog; with
		/// an empty body the error is dropped.
		/// </summary>
		private void OnGridDataError(object sender, DataGridViewDataErrorEventArgs e)
		{
		}

		/// <summary>
		/// Runs after each row paints, so the read-only state of both columns follows the row's
		/// flag cell as it is now, not as it was at binding time.
		/// </summary>
		private void OnRowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
		{
			if (bankGrid.Columns.Contains(StringPool.GetString(1037093)))
			{
				bankGrid.Rows[e.RowIndex].Cells[StringPool.GetString(1037093)].ReadOnly = Convert.ToBoolean(bankGrid.Rows[e.RowIndex].Cells[StringPool.GetString(1037277)].Value);
			}
			
			if (bankGrid.Columns.Contains(StringPool.GetString(1037225)))
			{
				bankGrid.Rows[e.RowIndex].Cells[StringPool.GetString(1037225)].ReadOnly = Convert.ToBoolean(bankGrid.Rows[e.RowIndex].Cells[StringPool.GetString(1037277)].Value);
			}
		}
		
		private void OnBeforeCellPaintToggle(object sender, BeforeCellPaintEventArgs e)
		{
			CheckBoxColumn col = sender as CheckBoxColumn;
			
			if (col != null)
			{
				// Enabled is a column-wide property, so it is set again just before each row's
				// cell paints; a row whose flag cell is true draws the checkbox disabled.
				col.Enabled = !Convert.ToBoolean(bankGrid.Rows[e.RowIndex].Cells[StringPool.GetString(1037277)].Value);
			}
		}

		private void OnResizeCenterButton(object sender, EventArgs e)
		{
			// Centres the button horizontally; for a form 800 wide and a button 120 wide, Left
			// becomes (800 - 120) / 2 = 340.
			buttonXPro.Left = (this.Width - buttonXPro.Width) / 2;
		}

		private void OnBeforeZoomButtonPaint(object sender, BeforeCellPaintEventArgs e)
		{
			DataGridViewButtonXColumn col;

			col = sender as DataGridViewButtonXColumn;

			if (col != null)
			{
				if (col.Name == StringPool.GetString(573633))
				{
					// An empty account cell shows the zoom image, matching the click handler,
					// which searches when the account is empty and shows the record otherwise.
					if (bankGrid.Rows[e.RowIndex].Cells[StringPool.GetString(1037063)].Value.ToString().Trim() == "")
					{
						col.Image = Resources2.zoom;
					}
					else
					{
						col.Image = Resources2._catch;
					}
					// An account type of 0 leaves no SigBase to search, so the button is disabled.
					col.Enabled = Convert.ToByte(bankGrid.Rows[e.RowIndex].Cells[StringPool.GetString(30352)].Value) > 0;
				}
			}
		}
		
		private void OnBeforeDetailsButtonPaint(object sender, BeforeCellPaintEventArgs e)
		{
			DataGridViewButtonXColumn col;

			col = sender as DataGridViewButtonXColumn;

			if (col != null)
			{
				if (col.Name == StringPool.GetString(1036891))
				{
					if (Convert.ToBoolean(bankGrid.Rows[e.RowIndex].Cells[StringPool.GetString(1037309)].Value))
					{
						col.Image = Resources2.details;
					}
					else
					{
						col.Image = null;
					}
					col.Enabled = Convert.ToBoolean(bankGrid.Rows[e.RowIndex].Cells[StringPool.GetString(1037309)].Value);
				}
			}
		}

		/// <summary>
		/// Returns true only when a row was found and the account type is above 0; the other cell
		/// is cleared in both cases.
		/// </summary>
		private bool FillRowFromSig(DataRow foundRow, int rowIndex)
		{
			if (foundRow != null)
			{
				int accountType = Convert.ToInt32(bankGrid.Rows[rowIndex].Cells[StringPool.GetString(30352)].Value);

				if (accountType > 0)
				{
					SigBase sig = _SigsStatic.SigByAccountType(accountType);

					// The source column names are built from the SigBase's Letter1 prefix plus a
					// fixed suffix, so each account type reads its own columns.
					bankGrid.Rows[rowIndex].Cells[StringPool.GetString(1037063)].Value = foundRow[sig.Letter1 + StringPool.GetString(71963)];
					// Cut to the MaxLength of the matching CodaTable column, so the grid never
					// holds more than that column allows.
					bankGrid.Rows[rowIndex].Cells[StringPool.GetString(71970)].Value = Api.Left(foundRow[sig.Letter1 + StringPool.GetString(71985)].ToString(), CodaTable.Columns[StringPool.GetString(71970)].MaxLength);
					bankGrid.Rows[rowIndex].Cells[StringPool.GetString(23601)].Value = "";
					return true;
				}
			}

			bankGrid.Rows[rowIndex].Cells[StringPool.GetString(23601)].Value = "";
			return false;
		}

		private void OnCellClickMarkEdit(object sender, DataGridViewCellEventArgs e)
		{
			if (e.ColumnIndex > -1 && e.RowIndex > -1)
			{
				if (bankGrid.Columns[e.ColumnIndex].Name == StringPool.GetString(1037063))
				{
					// Marks the account cell as user-touched; OnCellValueValidated ignores
					// validation of that column unless this is set.
					cellEditPending = true;
				}
			}
		}

		private void OnCellValueValidated(object sender, DataGridViewCellEventArgs e)
		{
			if (e.ColumnIndex > -1 && e.RowIndex > -1)
			{
				if (bankGrid.Columns[e.ColumnIndex].Name == StringPool.GetString(1037063) && cellEditPending)
				{
					string searchString = bankGrid.Rows[e.RowIndex].Cells[StringPool.GetString(1037063)].Value.ToString().TrimEnd();

					// When the configured suffix is set and the text ends with it, one trailing
					// character is removed, and if the rest is numeric FindCustomer is tried
					// first; for "1234" plus a one-character suffix, "1234" is looked up.
					if (Globals.ParamsMap[StringPool.GetString(1037651)] != "")
					{
						if (searchString.EndsWith(Globals.ParamsMap[StringPool.GetString(1037651)]) == true)
						{
							if (searchString.Length > 1)
							{
								if (Api.IsNumeric(searchString.Substring(0, searchString.Length - 1)))
								{
									if (FindCustomer(searchString.Substring(0, searchString.Length - 1), e.RowIndex))
									{
										// A customer match ends the handler here, so the flag
										// reset, the clearing and cellEditPending = false below
										// are all skipped.
										return;
									}
								}
							}
						}
					}

					// Clears the flag cell before the normal lookup, which also lifts the italic
					// font and the read-only state driven by that flag.
					bankGrid.Rows[e.RowIndex].Cells[StringPool.GetString(1037277)].Value = false;

					// Stays true for empty input, so an empty value also clears the related cells
					// below.
					bool bAccountValueNotEmptyNotFound = true;
					if (searchString != "")
					{
						SigBase sig;

						sig = _SigsStatic.SigByAccountType(Convert.ToInt32(bankGrid.Rows[e.RowIndex].Cells[StringPool.GetString(30352)].Value));
						bAccountValueNotEmptyNotFound = !FillRowFromSig(sig.Search(searchString, sig.SearchDefaultWhereClause, this), e.RowIndex);
					}

					if (bAccountValueNotEmptyNotFound)
					{
						bankGrid.Rows[e.RowIndex].Cells[StringPool.GetString(1037063)].Value = "";
						bankGrid.Rows[e.RowIndex].Cells[StringPool.GetString(71970)].Value = "";
						bankGrid.Rows[e.RowIndex].Cells[StringPool.GetString(23601)].Value = "";
					}
					bankGrid.InvalidateRow(e.RowIndex);

					// Reset only after the lookup, so later validations of the same cell do
					// nothing until it is clicked again.
					cellEditPending = false;
				}
			}
		}

		private void OnCellContentClick(object sender, DataGridViewCellEventArgs e)
		{
			int rowIndex;

			if (e.ColumnIndex > -1 && e.RowIndex > -1)
			{
				if (bankGrid.Columns[e.ColumnIndex].Name == StringPool.GetString(573633))
				{
					rowIndex = Convert.ToInt32(bankGrid.Rows[e.RowIndex].Cells[StringPool.GetString(30352)].Value);
					
					if (rowIndex > 0)
					{
						SigBase sig = _SigsStatic.SigByAccountType(rowIndex);

						if (bankGrid.Rows[e.RowIndex].Cells[StringPool.GetString(1037063)].Value.ToString().Trim() == "")
						{
							// An empty account opens a search using the default where clause; the
							// row is filled only if a row comes back.
							bool bResult = FillRowFromSig(sig.Search2(sig.SearchDefaultWhereClause), e.RowIndex);
							return;
						}

						// With an account present the button shows that record instead of
						// searching.
						sig.Show(bankGrid.Rows[e.RowIndex].Cells[StringPool.GetString(1037063)].Value.ToString().Trim());
						return;
					}
				}
				else if (bankGrid.Columns[e.ColumnIndex].Name == StringPool.GetString(1036891))
				{
					if (Convert.ToBoolean(bankGrid.Rows[e.RowIndex].Cells[StringPool.GetString(1037309)].Value))
					{
						// Toggles the row's own cell first; the data-row updates below read its
						// new value.
						bankGrid.Rows[e.RowIndex].Cells[StringPool.GetString(1037294)].Value = !Convert.ToBoolean(bankGrid.Rows[e.RowIndex].Cells[StringPool.GetString(1037294)].Value);

						// The filter format used to find related rows in the dataset table depends
						// on whether this count cell is above zero; each matching data row gets
						// the negation of the cell's new value.
						if (Convert.ToInt32(bankGrid.Rows[e.RowIndex].Cells[StringPool.GetString(1036920)].Value) > 0)
						{
							foreach (DataRow matchingRow in bankDataSet.Tables[StringPool.GetString(1036783)].Select(
								string.Format(StringPool.GetString(1037672),
								Api.UnquoteSql(bankGrid.Rows[e.RowIndex].Cells[StringPool.GetString(27826)].Value.ToString()),
								bankGrid.Rows[e.RowIndex].Cells[StringPool.GetString(74378)].Value,
								bankGrid.Rows[e.RowIndex].Cells[StringPool.GetString(1036827)].Value)))
							{
								matchingRow[StringPool.GetString(1037294)] = !Convert.ToBoolean(bankGrid.Rows[e.RowIndex].Cells[StringPool.GetString(1037294)].Value);
							}
						}
						else
						{
							if (Convert.ToBoolean(bankGrid.Rows[e.RowIndex].Cells[StringPool.GetString(1037309)].Value))
							{
								foreach (DataRow matchingRow in bankDataSet.Tables[StringPool.GetString(1036783)].Select(
									string.Format(StringPool.GetString(1037797),
									Api.UnquoteSql(bankGrid.Rows[e.RowIndex].Cells[StringPool.GetString(27826)].Value.ToString()),
									bankGrid.Rows[e.RowIndex].Cells[StringPool.GetString(74378)].Value,
									bankGrid.Rows[e.RowIndex].Cells[StringPool.GetString(1036827)].Value)))
								{
									matchingRow[StringPool.GetString(1037294)] = !Convert.ToBoolean(bankGrid.Rows[e.RowIndex].Cells[StringPool.GetString(1037294)].Value);
								}
							}
						}

						// Repaints the whole grid because rows other than the clicked one may have
						// changed.
						this.bankGrid.Invalidate();
					}
				}
			}
		}
		
		private void OnCellFormattingFont(object sender, DataGridViewCellFormattingEventArgs e)
		{
			if (e.RowIndex > -1 && e.ColumnIndex > -1)
			{
				FontStyle fs = FontStyle.Regular;

				// Bold marks this column when the cell cleared by FillRowFromSig holds text.
				if (bankGrid.Columns[e.ColumnIndex].Name == StringPool.GetString(877839))
				{
					if (bankGrid.Rows[e.RowIndex].Cells[StringPool.GetString(23601)].Value.ToString() != "")
					{
						fs |= FontStyle.Bold;
					}
				}

				if (bankGrid.Columns[e.ColumnIndex].Name == StringPool.GetString(1037063))
				{
					if (Convert.ToBoolean(bankGrid.Rows[e.RowIndex].Cells[StringPool.GetString(1037277)].Value))
					{
						fs |= FontStyle.Italic;
					}
				}
				
				// Strikeout applies to every column of a row whose toggle cell is false.
				if (!Convert.ToBoolean(bankGrid.Rows[e.RowIndex].Cells[StringPool.GetString(1037294)].Value))
				{
					fs |= FontStyle.Strikeout;
				}
				
				// A new Font is created only when some style was added, leaving regular cells on
				// the shared font.
				if (fs != FontStyle.Regular)
				{
					e.CellStyle.Font = new Font(e.CellStyle.Font, fs);
				}
			}
		}

		private void OnEditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
		{
			if (e.Control is ComboBoxEx)
			{
				if (bankGrid.Columns[bankGrid.CurrentCell.ColumnIndex].Name == StringPool.GetString(30352))
				{
					ComboBoxEx cb = (ComboBoxEx)e.Control;
					// The editing control can be reused across edits, so removing before adding
					// keeps exactly one subscription of each handler.
					cb.SelectedValueChanged -= new EventHandler(OnComboSelectionChanged);
					cb.SelectedValueChanged += new EventHandler(OnComboSelectionChanged);

					cb.KeyPress -= new KeyPressEventHandler(ComboBoxEx1KeyPress);

					cb.KeyPress += new KeyPressEventHandler(ComboBoxEx1KeyPress);
				}
			}
		}

		void OnComboSelectionChanged(object sender, EventArgs e)
		{
			// Clearing cells or the deferred write can raise this event again; the flag stops that
			// re-entry.
			if (isRefreshing)
			{
				return;
			}
			
			isRefreshing = true;
			ComboBoxEx comboBox = (ComboBoxEx) sender;

			bankGrid.Rows[bankGrid.CurrentRow.Index].Cells[StringPool.GetString(1037063)].Value = "";
			bankGrid.Rows[bankGrid.CurrentRow.Index].Cells[StringPool.GetString(71970)].Value = "";
			
			bankGrid.Rows[bankGrid.CurrentRow.Index].Cells[StringPool.GetString(1037277)].Value = false;
			bankGrid.Rows[bankGrid.CurrentRow.Index].Cells[StringPool.GetString(23601)].Value = "";
			isRefreshing = false;

			// The selected value and row index are captured now, because the current row may
			// change before the timer fires.
			object[] parms = new object[] { comboBox.SelectedValue, bankGrid.CurrentRow.Index };

			// The account-type cell is written later through the timer rather than during the
			// combo's own event.
			new TimerOneShot(new EventHandler(OnDeferredComboUpdate), parms);
		}

		void OnDeferredComboUpdate(object sender, EventArgs e)
		{
			// Set so the SelectedValueChanged raised by writing the cell is ignored by
			// OnComboSelectionChanged.
			isRefreshing = true;

			TimerOneShot timer = (TimerOneShot) sender;
			object cell;
			int rowIndex;

			cell = ((object[]) timer.Tag)[0];
			rowIndex = Convert.ToInt32(((object[])timer.Tag)[1]);

			bankGrid.Rows[rowIndex].Cells[StringPool.GetString(30352)].Value = cell;

			bankGrid.InvalidateRow(rowIndex);
				
			isRefreshing = false;
		}
	}
}
