/*
 * Handles clicks on the lines grid. HandleLookupCellClick matches the clicked column to a lookup
 * column, then checks the paired key column on the same row. If the key is filled, it opens that
 * record. If the key is blank and the grid is editable, it runs a search and writes the chosen
 * record's values into the matching LinesTable row. HandleCheckboxCellClick records the clicked
 * column and blanks fields when one checkbox column reads true. Both handlers assume a grid row
 * and the LinesTable row at the same index describe the same line.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using RennoRio.Engine.Gescom;
using RennoRio.GridPro;
using RennoRio.Sig;
using RennoRio.MovableControls.Interfaces;

namespace RennoRio.Forms.Billing.BillingObjects
{
	public partial class LinesEditor : UserControl, IMovableControlWithEnterStop
	{
		/// <summary>
		/// Negative indexes come from header clicks and are ignored, and nothing runs while
		/// OwnerForm.buttonsDisabled is set. Column names are tested in a fixed order, so only the
		/// first match acts. A key holding only spaces counts as blank. A non-blank key is trimmed
		/// and passed to Show, even on a read-only grid.
		/// </summary>
		private void HandleLookupCellClick(object sender, DataGridViewCellEventArgs e)
		{
			if (e.ColumnIndex > -1 && e.RowIndex > -1)
			{
				if (!OwnerForm.buttonsDisabled)
				{
					// Each lookup column has a separate key column, and the branch does nothing
					// when the grid lacks that key column.
					if (grid.Columns[e.ColumnIndex].Name == StringTable.StringPool.GetString(573633))
					{
						if (grid.Columns.Contains(StringTable.StringPool.GetString(4525)))
						{
							SigBase stockSig = _SigsStatic.SigByModule(_SigEnum.STOCK);

							if (grid.Rows[e.RowIndex].Cells[StringTable.StringPool.GetString(4525)].Value.ToString().Trim() == "")
							{
								if (!grid.ReadOnly)
								{
									// The stock search uses the module's default where clause and
									// OwnerForm. Its row, possibly null, goes straight to
									// InsertBillingItem with the LinesTable row at the clicked
									// index.
									DataRow rSTK = stockSig.Search2(stockSig.SearchDefaultWhereClause, OwnerForm);
									bool success = Engine.InsertBillingItem(rSTK, LinesTable.Rows[e.RowIndex], null, 0, 0, 0, double.MinValue, false, false, false, ForceRecalc, false, null, null, null);
									// The row is repainted whatever InsertBillingItem returned;
									// the follow-up steps below need its success.
									grid.InvalidateRow(e.RowIndex);

									if (success)
									{
										// The edit is committed before totals are recomputed. The
										// stock check then uses the main depot that Engine gives
										// for this line, and PrintLine redraws it.
										grid.EndEditCurrentRow();
										RefreshTotals();
										_Divers.CheckItemStock(rSTK, LinesTable.Rows[e.RowIndex], Engine.MainDepot(LinesTable.Rows[e.RowIndex]));
										PrintLine(LinesTable.Rows[e.RowIndex]);

										// A negative SelectedIndex skips the one-shot timer;
										// otherwise OnFocusTimerTick is scheduled with that index.
										if (Engine.SelectedIndex >= 0)
											new RennoRio._BaseClasses.TimerOneShot(new System.EventHandler(OnFocusTimerTick), Engine.SelectedIndex);
									}
								}
							}
							else
								stockSig.Show(grid.Rows[e.RowIndex].Cells[StringTable.StringPool.GetString(4525)].Value.ToString().Trim());
						}
					}
					else if (grid.Columns[e.ColumnIndex].Name == StringTable.StringPool.GetString(948985))
					{
						if (grid.Columns.Contains(StringTable.StringPool.GetString(948955)))
						{
							SigBase sigProj = _SigsStatic.SigByModule(_SigEnum.PROJ);

							if (grid.Rows[e.RowIndex].Cells[StringTable.StringPool.GetString(948955)].Value.ToString().Trim() == "")
							{
								if (grid.ReadOnly == false)
								{
									// The filter is a format string filled with 1 when TypeVA is
									// Sale and 2 for any other type, so one click lists different
									// records per document type.
									string addCondition = string.Format(StringTable.StringPool.GetString(1358138), Engine.TypeVA == RennoRio.Engine.Gescom.Billing.TypeVAEnum.Sale ? 1 : 2);
									DataRow rPROJ = sigProj.Search2(addCondition, OwnerForm);
									
									DataRow rLINE = LinesTable.Rows[e.RowIndex];

									// When Search2 returns null, both line fields are blanked and
									// Engine's Comment and Memo set to null, so nothing from an
									// earlier pick remains.
									if (rPROJ != null)
									{
										MercatorApi.Api.SmartReplace(rLINE, StringTable.StringPool.GetString(139967), rPROJ[StringTable.StringPool.GetString(949205)]);
										MercatorApi.Api.SmartReplace(rLINE, StringTable.StringPool.GetString(213623), rPROJ[StringTable.StringPool.GetString(949214)]);
										Engine.Comment = rPROJ[StringTable.StringPool.GetString(949205)].ToString();
										Engine.Memo = rPROJ[StringTable.StringPool.GetString(949214)].ToString();
									}
									else
									{
										MercatorApi.Api.SmartReplace(rLINE, StringTable.StringPool.GetString(139967), "");
										MercatorApi.Api.SmartReplace(rLINE, StringTable.StringPool.GetString(213623), "");
										Engine.Comment = null;
										Engine.Memo = null;
									}

									// The validated event is raised whether or not a record was
									// found, passing the possibly null record with the line.
									Engine.RaiseTargetSigValidated(sigProj, rPROJ, rLINE);
									grid.InvalidateRow(e.RowIndex);
									return;
								}
							}
							else
								sigProj.Show(grid.Rows[e.RowIndex].Cells[StringTable.StringPool.GetString(948955)].Value.ToString().Trim());
						}
					}
					else if (grid.Columns[e.ColumnIndex].Name == StringTable.StringPool.GetString(949004))
					{
						if (grid.Columns.Contains(StringTable.StringPool.GetString(948970)))
						{
							SigBase sigDest = _SigsStatic.SigByModule(_SigEnum.DEST);

							if (grid.Rows[e.RowIndex].Cells[StringTable.StringPool.GetString(948970)].Value.ToString().Trim() == "")
							{
								if (!grid.ReadOnly)
								{
									// Unlike the project search, this one gets an empty filter and
									// no owner form.
									DataRow rDEST = sigDest.Search2("");
									DataRow rLINE = LinesTable.Rows[e.RowIndex];

									if (rDEST != null)
									{
										MercatorApi.Api.SmartReplace(rLINE, StringTable.StringPool.GetString(139948), rDEST[StringTable.StringPool.GetString(949225)]);
										MercatorApi.Api.SmartReplace(rLINE, StringTable.StringPool.GetString(213640), rDEST[StringTable.StringPool.GetString(949234)]);
										// Engine's BankCode and Currency take the same two record
										// values just written to the line.
										Engine.BankCode = rDEST[StringTable.StringPool.GetString(949225)].ToString();
										Engine.Currency = rDEST[StringTable.StringPool.GetString(949234)].ToString();
									}
									else
									{
										MercatorApi.Api.SmartReplace(rLINE, StringTable.StringPool.GetString(139948), "");
										MercatorApi.Api.SmartReplace(rLINE, StringTable.StringPool.GetString(213640), "");
										Engine.BankCode = null;
										Engine.Currency = null;

									}

									Engine.RaiseTargetSigValidated(sigDest, rDEST, rLINE);
									grid.InvalidateRow(e.RowIndex);
									return;
								}
							}
							else
								sigDest.Show(grid.Rows[e.RowIndex].Cells[StringTable.StringPool.GetString(948970)].Value.ToString().Trim());
						}
					}
					else if (grid.Columns[e.ColumnIndex].Name == StringTable.StringPool.GetString(1353220))
					{
						if (grid.Columns.Contains(StringTable.StringPool.GetString(189192)))
						{
							SigBase sigWork = _SigsStatic.SigByModule(_SigEnum.YPREST);

							if (grid.Rows[e.RowIndex].Cells[StringTable.StringPool.GetString(189192)].Value.ToString().Trim() == "")
							{
								if (!grid.ReadOnly)
								{
									// This branch fills only the line, leaving Engine's properties
									// untouched.
									DataRow rYPREST = sigWork.Search2("");
									DataRow rLINE = LinesTable.Rows[e.RowIndex];

									if (rYPREST != null)
									{
										MercatorApi.Api.SmartReplace(rLINE, StringTable.StringPool.GetString(222992), rYPREST[StringTable.StringPool.GetString(1358199)]);
										MercatorApi.Api.SmartReplace(rLINE, StringTable.StringPool.GetString(223013), rYPREST[StringTable.StringPool.GetString(1358208)]);
									}
									else
									{
										MercatorApi.Api.SmartReplace(rLINE, StringTable.StringPool.GetString(222992), "");
										MercatorApi.Api.SmartReplace(rLINE, StringTable.StringPool.GetString(223013), "");
									}

									Engine.RaiseTargetSigValidated(sigWork, rYPREST, rLINE);
									grid.InvalidateRow(e.RowIndex);
									return;
								}
							}
							else
								sigWork.Show(grid.Rows[e.RowIndex].Cells[StringTable.StringPool.GetString(189192)].Value.ToString().Trim());
						}
					}
					else if (grid.Columns[e.ColumnIndex].Name == StringTable.StringPool.GetString(1353241))
					{
						if (grid.Columns.Contains(StringTable.StringPool.GetString(1353199)))
						{
							SigBase sigFou = _SigsStatic.SigByModule(_SigEnum.FOU);

							if (grid.Rows[e.RowIndex].Cells[StringTable.StringPool.GetString(1353199)].Value.ToString().Trim() == "")
							{
								if (!grid.ReadOnly)
								{
									DataRow rFOU = sigFou.Search2("");
									DataRow rLINE = LinesTable.Rows[e.RowIndex];

									if (rFOU != null)
									{
										// The key column is one of the two fields written, so a
										// pick fills the very cell that was checked as blank.
										MercatorApi.Api.SmartReplace(rLINE, StringTable.StringPool.GetString(1353199), rFOU[StringTable.StringPool.GetString(151718)]);
										MercatorApi.Api.SmartReplace(rLINE, StringTable.StringPool.GetString(1353285), rFOU[StringTable.StringPool.GetString(136190)]);
									}
									else
									{
										MercatorApi.Api.SmartReplace(rLINE, StringTable.StringPool.GetString(1353199), "");
										MercatorApi.Api.SmartReplace(rLINE, StringTable.StringPool.GetString(1353285), "");
									}

									Engine.RaiseTargetSigValidated(sigFou, rFOU, rLINE);
									grid.InvalidateRow(e.RowIndex);
									return;
								}
							}
							else
								sigFou.Show(grid.Rows[e.RowIndex].Cells[StringTable.StringPool.GetString(1353199)].Value.ToString().Trim());
						}
					}
					else if (Globals.MercatorComptaAvailable)
					{
						// Reached only when the compta flag is on. The clicked column is compared
						// with a lowercased type suffix, while key column names keep TypeVA's name
						// unchanged: with Sale, the lookup column ends in "sale" and the key
						// column in "Sale".
						if (grid.Columns[e.ColumnIndex].Name == StringTable.StringPool.GetString(1353266) + Engine.TypeVA.ToString().ToLower())
						{
							if (grid.Columns.Contains(StringTable.StringPool.GetString(27826) + Engine.TypeVA.ToString()))
							{
								SigBase sigGEN = _SigsStatic.SigByModule(_SigEnum.GEN);

								if (grid.Rows[e.RowIndex].Cells[StringTable.StringPool.GetString(27826) + Engine.TypeVA.ToString()].Value.ToString().Trim() == "")
								{
									if (!grid.ReadOnly)
									{
										// A null result blanks both suffixed fields, as in the
										// other lookups.
										DataRow rGEN = sigGEN.Search2("");
										DataRow rLINE = LinesTable.Rows[e.RowIndex];

										if (rGEN != null)
										{
											MercatorApi.Api.SmartReplace(rLINE, StringTable.StringPool.GetString(27826) + Engine.TypeVA.ToString(), rGEN[StringTable.StringPool.GetString(71954)]);
											MercatorApi.Api.SmartReplace(rLINE, StringTable.StringPool.GetString(180770) + Engine.TypeVA.ToString(), rGEN[StringTable.StringPool.GetString(356555)]);
										}
										else
										{
											MercatorApi.Api.SmartReplace(rLINE, StringTable.StringPool.GetString(27826) + Engine.TypeVA.ToString(), "");
											MercatorApi.Api.SmartReplace(rLINE, StringTable.StringPool.GetString(180770) + Engine.TypeVA.ToString(), "");
										}

										Engine.RaiseTargetSigValidated(sigGEN, rGEN, rLINE);
										grid.InvalidateRow(e.RowIndex);
										return;
									}
								}
								else
									sigGEN.Show(grid.Rows[e.RowIndex].Cells[StringTable.StringPool.GetString(27826) + Engine.TypeVA.ToString()].Value.ToString().Trim());
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// ClickedColumn is set on every cell click, before any other test.
		/// </summary>
		private void HandleCheckboxCellClick(object sender, DataGridViewCellEventArgs e)
		{
			if (e.ColumnIndex > -1 && e.RowIndex > -1)
			{
				ClickedColumn = grid.Columns[e.ColumnIndex];

				// The first chain acts only when an option is present, LinesTable has a further
				// column, the index lies within LinesTable's rows, and the checkbox converts to
				// true. It then blanks one field.
				if (Globals.OptionsValue.Contains(StringTable.StringPool.GetString(3193)))
					if (grid.Columns[e.ColumnIndex].DataPropertyName == StringTable.StringPool.GetString(209553))
						if (LinesTable.Columns.Contains(StringTable.StringPool.GetString(136351)))
							if (e.RowIndex < LinesTable.Rows.Count)
								if (System.Convert.ToBoolean(grid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value))
									MercatorApi.Api.SmartReplace(LinesTable.Rows[e.RowIndex], StringTable.StringPool.GetString(4633), "");

				// The same checkbox column then blanks a second field without the option test, so
				// with the option set one click empties both fields.
				if (grid.Columns[e.ColumnIndex].DataPropertyName == StringTable.StringPool.GetString(209553))
					if (e.RowIndex < LinesTable.Rows.Count)
						if (System.Convert.ToBoolean(grid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value))
							MercatorApi.Api.SmartReplace(LinesTable.Rows[e.RowIndex], StringTable.StringPool.GetString(15270), "");
			}
		}

		/// <summary>
		/// With an empty body, grid data errors passed to this handler are neither reported nor
		/// corrected here.
		/// </summary>
		private void HandleDataError(object sender, DataGridViewDataErrorEventArgs e)
		{
		}
	}
}
