/*
 * Handles Enter in the booking lines grid by dispatching on the name of the column where it was
 * pressed, and most branches act only when that column is also the one held in currentColumn.
 * Branches rewrite cells of the grid row or fields of the matching row in bookingEngine.LIGNES_C
 * (the same index is used for both), open search dialogs, or recompute tax amounts rounded to the
 * footer's precision, then call OwnerForm.RefreshAmounts. Setting e.BlockEnterStop tells the
 * caller to hold the Enter stop. Handled branches clear currentColumn before returning, and so
 * does the method's end.
 */
using System;
using System.Data;
using System.Text;

namespace RennoRio.Forms.Booking.BookingObjects
{
	public partial class LinesEditor : System.Windows.Forms.UserControl, RennoRio.MovableControls.Interfaces.IMovableControl, IDisposable, RennoRio.MovableControls.Interfaces.IMovableControlWithEnterStop, RennoRio.MovableControls.Interfaces.IControlWithFocusForEnterStop
	{
		/// <summary>
		/// Negative row or column indexes skip every branch and only clear currentColumn at the
		/// end.
		/// </summary>
		private void HandleEnterPressed(object sender, RennoRio.GridPro.DataGridViewCellEventArgsForEnterPressed e)
		{
			if (e.ColumnIndex > -1)
			{

				if (e.RowIndex > -1)
				{

					if (grid.Columns[e.ColumnIndex].Name == StringPool.GetString(60286))
					{
						if (currentColumn == grid.Columns[e.ColumnIndex])
						{
							// The 30311 cell set here is read back as _ishtinput in the 61836 tax
							// branch, so Enter in the 60286 column steers the Mode <= 2
							// recalculation to its rate-times-amount path. There is no return, so
							// the 60286 branches further down still run for this same Enter.
							grid.Rows[e.RowIndex].Cells[StringPool.GetString(30311)].Value = true;
						}
					}


					//--------------------------------
					// ANALYTIQUES (choix manuel)
					//--------------------------------

					if (grid.Columns[e.ColumnIndex].Name == StringPool.GetString(27826))
					{
						if (currentColumn == grid.Columns[e.ColumnIndex])
						{
							//@BEGIN ANALYTIQUES
							string anacode;

							// Trailing spaces are trimmed so the suffix tests below see the last
							// character typed.
							anacode = grid.Rows[e.RowIndex].Cells[StringPool.GetString(27826)].Value.ToString().TrimEnd();

							// The analytic shortcut runs only when this parameter is set, and the
							// text ends with it after at least one other character; with a
							// parameter of "*", for example, "125*" drops its last character and
							// gives headid 125.
							if (Globals.ParamsMap[StringPool.GetString(1037651)] != "")
							{
								if (anacode.EndsWith(Globals.ParamsMap[StringPool.GetString(1037651)]) && anacode.Length > 1)
								{
									// A dotted prefix such as "1.5" passes this check but fails
									// long.TryParse, so it falls through to the tax and account
									// sections with anacode unchanged.
									if (MercatorApi.Api.IsNumericOrDot(anacode.Substring(0, anacode.Length - 1).Trim()))
									{
										long headid;

										if (long.TryParse(anacode.Substring(0, anacode.Length - 1).Trim(), out headid))
										{
											// The query template is copied into a StringBuilder so
											// its tokens can be replaced step by step before
											// running it.
											StringBuilder GETHEAD_ANA = new StringBuilder(StringPool.GetString(1440756));

											// The same 29534 field-list test later sets
											// hasConfirmedSelection on the dialog, so the query
											// variant and the dialog mode stay in step.
											if (Globals.EngineCptaInstance.FieldListLignes.ContainsKey(StringPool.GetString(29534)))
											{
												GETHEAD_ANA.Replace(StringPool.GetString(1419913), StringPool.GetString(1419950));
											}

											// SearchType stays 1 unless the engine type is above
											// 2, where it is read from the line's 30352 field in
											// LIGNES_C at the grid's row index.
											int SearchType = 1; // -- 1 = Manuel, 2 = Semi-Auto (les analytiques qui seront selectionnables), 3 = auto (les analytiques qui s'afficheront résultant du semi auto)

											if (bookingEngine.Type > 2)
											{
												SearchType = Convert.ToInt32(bookingEngine.LIGNES_C.Rows[e.RowIndex][StringPool.GetString(30352)]);
											}

											// Types 2 and 3 each remove one token and swap three
											// others for type-specific text; type 1 or any other
											// value keeps the template as built.
											if (SearchType == 2)// -- semi-auto
											{
												GETHEAD_ANA.Replace(StringPool.GetString(1039675), "");

												GETHEAD_ANA.Replace(StringPool.GetString(77018), StringPool.GetString(171931));

												GETHEAD_ANA.Replace(StringPool.GetString(104453), StringPool.GetString(26582));

												GETHEAD_ANA.Replace(StringPool.GetString(1039708), StringPool.GetString(631204));
											}
											else if (SearchType == 3)
											{ // --- auto
												GETHEAD_ANA.Replace(StringPool.GetString(1039675), "");

												GETHEAD_ANA.Replace(StringPool.GetString(77018), StringPool.GetString(171924));

												GETHEAD_ANA.Replace(StringPool.GetString(104453), StringPool.GetString(26589));

												GETHEAD_ANA.Replace(StringPool.GetString(1039708), StringPool.GetString(1039713));
											}

											// The head id and search type are substituted after
											// the structural replacements, so the finished query
											// text holds both.
											GETHEAD_ANA.Replace(StringPool.GetString(1442666), headid.ToString());

											GETHEAD_ANA.Replace(StringPool.GetString(1442681), SearchType.ToString());

											DataSet GETHEAD_ANA_DATA = MercatorApi.Api.Zselect(Globals.RepData, GETHEAD_ANA.ToString());

											// A null result returns at once, leaving the cell,
											// BlockEnterStop and currentColumn untouched.
											if (GETHEAD_ANA_DATA == null) {return;}

											// No matching row clears the typed code and shows a
											// stop message; the branch then returns without
											// setting BlockEnterStop.
											if ((GETHEAD_ANA_DATA.Tables[0].Rows.Count == 0))
											{
												grid.Rows[e.RowIndex].Cells[StringPool.GetString(27826)].Value = "";

												Dialogs.Stop(MercatorApi.Api.Iif_langue(Globals.Langue, 7));
											}
											else
											{
												// Trailing spaces are trimmed from the result table
												// before the dialog shows it.
												MercatorApi.Api.TrimEndDataTable(GETHEAD_ANA_DATA.Tables[0]);

												// The dialog gets the result table and the query
												// text; the using block disposes it once a choice is
												// made.
												using (var histSearch = new RennoRio.Forms.Hist.HistSearchBooking(GETHEAD_ANA_DATA.Tables[0], GETHEAD_ANA.ToString(), true))
												{
													histSearch.hasConfirmedSelection = Globals.EngineCptaInstance.FieldListLignes.ContainsKey(StringPool.GetString(29534));

													System.Windows.Forms.DialogResult DIALOGRESULT = histSearch.ShowDialog(Globals.iw);

													if (histSearch.DialogResult == System.Windows.Forms.DialogResult.OK)
													{

														// On OK the chosen row is applied to this line; both
														// OK and cancel set BlockEnterStop, and cancel also
														// clears the typed code.
														ApplyHistorySearch(histSearch, e.RowIndex);

														e.BlockEnterStop = true;
													}
													else
													{
														grid.Rows[e.RowIndex].Cells[StringPool.GetString(27826)].Value = "";

														e.BlockEnterStop = true;
													}
												} // -- using --

											}

											//-------------------

											return;
										}

									}

								}

							}

							//@END ANALYTIQUES

							//------------------------------------------------------

							//@BEGIN TAXES ******************************

							double amount;

							// Tax-amount shortcut: text ending in the 542 suffix with a numeric
							// prefix, typed on any row but the first whose previous row has a
							// non-empty 27826 code, sets the previous line's 60286 amount; "250"
							// plus the suffix gives amount 250.
							if (anacode.EndsWith(StringPool.GetString(542)) && anacode.Length > 1 && MercatorApi.Api.IsNumericOrDot(anacode.Substring(0, anacode.Length - 1).Trim()) && e.RowIndex > 0 &&
								grid.Rows[e.RowIndex - 1].Cells[StringPool.GetString(27826)].Value.ToString().TrimEnd() != "" &&
								grid.Columns.Contains(StringPool.GetString(60286)) &&
								double.TryParse(anacode.Substring(0, anacode.Length - 1).Trim(), out amount))
							{

								// EditLineAmount receives the new amount, the previous row's
								// current amount and the previous row index; the cell changes only
								// when it returns true.
								if (EditLineAmount(amount, Convert.ToDouble(grid.Rows[e.RowIndex - 1].Cells[StringPool.GetString(60286)].Value), e.RowIndex - 1))
								{

									// emptyValue is swapped for the previous row's old amount
									// while the event is raised, then restored, so anything
									// reading emptyValue during that call sees the value being
									// replaced.
									object savedEmptyValue = emptyValue;
									//--------------------------------------
									emptyValue = grid.Rows[e.RowIndex - 1].Cells[StringPool.GetString(60286)].Value;
									grid.Rows[e.RowIndex - 1].Cells[StringPool.GetString(60286)].Value = amount;

									// currentColumn is set first because the 60286 branches here
									// act only when currentColumn matches that column.
									currentColumn = grid.Columns[StringPool.GetString(60286)];
									RaiseCellEnterPressed(sender, new System.Windows.Forms.DataGridViewCellEventArgs(grid.Columns[StringPool.GetString(60286)].Index, e.RowIndex - 1));

									emptyValue = savedEmptyValue;
									//-------------------------------
								}

								// The shortcut text in this row is replaced by the restored
								// emptyValue whether or not the edit succeeded.
								grid.Rows[e.RowIndex].Cells[StringPool.GetString(27826)].Value = emptyValue;

								e.BlockEnterStop = true;
								return;
							}

							// Tax-code shortcut: text ending in the 836164 suffix sets the
							// previous line's 61836 code, using the prefix as the code; unlike the
							// amount shortcut, the prefix need not be numeric.
							if (anacode.EndsWith(StringPool.GetString(836164)) && anacode.Length > 1 && e.RowIndex > 0 &&
								grid.Rows[e.RowIndex - 1].Cells[StringPool.GetString(27826)].Value.ToString().TrimEnd() != "" &&
								grid.Columns.Contains(StringPool.GetString(61836)))
							{

								// With no TVACODES table this branch falls through to the account
								// search using the full typed text.
								if (bookingEngine.TVACODES != null)
								{
									string _tvacode = anacode.Substring(0, anacode.Length - 1).Trim();

									// The code prefix is quoted with UnquoteSql before it goes
									// into the 180749 filter.
									DataRow[] TVACODEROW = bookingEngine.TVACODES.Select(string.Format(StringPool.GetString(180749), MercatorApi.Api.UnquoteSql(_tvacode)));
									// When no tax code matches, the typed text stays in the cell
									// but BlockEnterStop is still set.
									if (TVACODEROW.Length > 0)
									{
										object savedEmptyValue = emptyValue;
										//--------------------------------------
										emptyValue = grid.Rows[e.RowIndex - 1].Cells[StringPool.GetString(61836)].Value;
										// Column 4610 of the first matching tax-code row is the
										// value copied into the previous line.
										grid.Rows[e.RowIndex - 1].Cells[StringPool.GetString(61836)].Value = TVACODEROW[0][StringPool.GetString(4610)];

										currentColumn = grid.Columns[StringPool.GetString(61836)];
										RaiseCellEnterPressed(sender, new System.Windows.Forms.DataGridViewCellEventArgs(grid.Columns[StringPool.GetString(61836)].Index, e.RowIndex - 1));

										emptyValue = savedEmptyValue;
										//-------------------------------

										grid.Rows[e.RowIndex].Cells[StringPool.GetString(27826)].Value = emptyValue;
									}

									e.BlockEnterStop = true;
									return;
								}
							}

							//@END TAXES ******************************

							//---------------------------------------------------

							//@BEGIN COMPTES DETAIL ******************************

							if (anacode != "")
							{

								RennoRio.Sig.SigBase sig;

								// Mode 2 or below searches the GEN signature; higher modes pick
								// the signature from the line's 30352 account type.
								if (Mode <= 2)
								{
									sig = RennoRio.Sig._SigsStatic.SigByModule(RennoRio.Sig._SigEnum.GEN);
								}
								else if (grid.Columns.Contains(StringPool.GetString(30352)))
								{
									sig = RennoRio.Sig._SigsStatic.SigByAccountType(Convert.ToInt32(grid.Rows[e.RowIndex].Cells[StringPool.GetString(30352)].Value));
								}
								else
								{
									// Without a 30352 column the method returns without refreshing
									// totals and leaves currentColumn set.
									return;
								}

								DataRow Data_row;

								// The search result goes straight to InsertAccount with the line's
								// data row; on true the signature wait is shown, otherwise
								// BlockEnterStop is set.
								Data_row = sig.Search(anacode, sig.SearchDefaultWhereClause, OwnerForm);

								if (bookingEngine.InsertAccount(sig, Data_row, bookingEngine.LIGNES_C.Rows[e.RowIndex]))
								{
									OwnerForm.ShowSignatureWait(sig, Data_row);
								}
								else
								{
									e.BlockEnterStop = true;
								}
							}
							else
							{
								// Empty text still calls InsertAccount with a null signature and
								// row against the line's data row.
								bool accountInserted = bookingEngine.InsertAccount(null, (DataRow)null, bookingEngine.LIGNES_C.Rows[e.RowIndex]);
							}

							// The row is repainted and totals refreshed after the engine changes
							// the data row behind it.
							grid.InvalidateRow(e.RowIndex);

							OwnerForm.RefreshAmounts();

							currentColumn = null;
							return;
						}
					}



					// Columns whose names start with the 72461 prefix are numbered analysis
					// columns; a name ending in '3' searches with the 1440535 filter plus "3" and
					// calls InsertAnaSimpl with 3, so int.Parse needs the name's last character to
					// be a digit.
					if (grid.Columns[e.ColumnIndex].Name.StartsWith(StringPool.GetString(72461)))
					{

						if (currentColumn == grid.Columns[e.ColumnIndex])
						{

							string analysename = grid.Columns[e.ColumnIndex].Name;

							string analysenumber = MercatorApi.Api.Right(grid.Columns[e.ColumnIndex].Name, 1);

							string this_anacode = grid.Rows[e.RowIndex].Cells[analysename].Value.ToString().TrimEnd();

							if (this_anacode != "")
							{

								RennoRio.Sig.SigBase sig = RennoRio.Sig._SigsStatic.SigByModule(RennoRio.Sig._SigEnum.ANA);

								DataRow Data_row = sig.Search(this_anacode, StringPool.GetString(1440535) + analysenumber, OwnerForm);

								// A failed insert sets BlockEnterStop; empty text calls
								// InsertAnaSimpl with a null row for the same analysis number.
								if (bookingEngine.InsertAnaSimpl(Data_row, bookingEngine.LIGNES_C.Rows[e.RowIndex], int.Parse(analysenumber)) == false)
								{
									e.BlockEnterStop = true;
								}
							}
							else
							{
								bool anaInserted = bookingEngine.InsertAnaSimpl((DataRow)null, bookingEngine.LIGNES_C.Rows[e.RowIndex], int.Parse(analysenumber));
							}

							grid.InvalidateRow(e.RowIndex);

							OwnerForm.RefreshAmounts();

							currentColumn = null;
							return;
						}

					}



					if (grid.Columns[e.ColumnIndex].Name == StringPool.GetString(948955))
					{

						if (currentColumn == grid.Columns[e.ColumnIndex])
						{

							string this_anacode = grid.Rows[e.RowIndex].Cells[StringPool.GetString(948955)].Value.ToString().TrimEnd();


							// Project fields are written straight to the line's LIGNES_C row with
							// SmartReplace, not through grid cells.
							DataRow Data_row_pour_modif = bookingEngine.LIGNES_C.Rows[e.RowIndex];


							if (this_anacode != "")
							{

								string accounttype;

								// In Mode 2 or below the search filter is built from Mode with the
								// 1358138 format; higher modes search with no filter.
								if (Mode <= 2)
								{
									accounttype = string.Format(StringPool.GetString(1358138), Mode);
								}
								else
								{
									accounttype = "";
								}

								RennoRio.Sig.SigBase sig = RennoRio.Sig._SigsStatic.SigByModule(RennoRio.Sig._SigEnum.PROJ);

								DataRow Data_row;

								Data_row = sig.Search(this_anacode, accounttype, OwnerForm);

								// A found project copies its 949205 and 949214 fields into the
								// line's 139967 and 213623 fields; no match clears both and sets
								// BlockEnterStop, while empty text clears them without blocking.
								if (Data_row != null)
								{
									MercatorApi.Api.SmartReplace(Data_row_pour_modif, StringPool.GetString(139967), Data_row[StringPool.GetString(949205)]);
									MercatorApi.Api.SmartReplace(Data_row_pour_modif, StringPool.GetString(213623), Data_row[StringPool.GetString(949214)]);
								}
								else
								{
									MercatorApi.Api.SmartReplace(Data_row_pour_modif, StringPool.GetString(139967), "");
									MercatorApi.Api.SmartReplace(Data_row_pour_modif, StringPool.GetString(213623), "");

									e.BlockEnterStop = true;
								}

							}
							else
							{
								MercatorApi.Api.SmartReplace(Data_row_pour_modif, StringPool.GetString(139967), "");
								MercatorApi.Api.SmartReplace(Data_row_pour_modif, StringPool.GetString(213623), "");
							}

							grid.InvalidateRow(e.RowIndex);

							OwnerForm.RefreshAmounts();

							currentColumn = null;
							return;
						}

					}


					// The destination branch follows the project pattern, with the DEST signature,
					// no search filter, and the 139948 and 213640 line fields.
					if (grid.Columns[e.ColumnIndex].Name == StringPool.GetString(948970))
					{

						if (currentColumn == grid.Columns[e.ColumnIndex])
						{

							string destinationCode = grid.Rows[e.RowIndex].Cells[StringPool.GetString(948970)].Value.ToString().TrimEnd();


							DataRow Data_row_pour_modif = bookingEngine.LIGNES_C.Rows[e.RowIndex];

							if (destinationCode != "")
							{

								RennoRio.Sig.SigBase sig = RennoRio.Sig._SigsStatic.SigByModule(RennoRio.Sig._SigEnum.DEST);

								DataRow Data_row;

								Data_row = sig.Search(destinationCode, "", OwnerForm);

								if (Data_row != null)
								{
									MercatorApi.Api.SmartReplace(Data_row_pour_modif, StringPool.GetString(139948), Data_row[StringPool.GetString(949225)]);
									MercatorApi.Api.SmartReplace(Data_row_pour_modif, StringPool.GetString(213640), Data_row[StringPool.GetString(949234)]);
								}
								else
								{
									MercatorApi.Api.SmartReplace(Data_row_pour_modif, StringPool.GetString(139948), "");
									MercatorApi.Api.SmartReplace(Data_row_pour_modif, StringPool.GetString(213640), "");

									e.BlockEnterStop = true;
								}

							}
							else
							{
								MercatorApi.Api.SmartReplace(Data_row_pour_modif, StringPool.GetString(139948), "");
								MercatorApi.Api.SmartReplace(Data_row_pour_modif, StringPool.GetString(213640), "");
							}

							grid.InvalidateRow(e.RowIndex);

							OwnerForm.RefreshAmounts();

							currentColumn = null;
							return;
						}

					}


					// Enter in the 30338 column, or the 29513 column below, is handled whatever
					// currentColumn holds; EditLineAmount gets the line's 60286 amount as both new
					// and old value, and a false result reverts that cell to emptyValue.
					if ((grid.Columns[e.ColumnIndex].Name == StringPool.GetString(30338)) && grid.Columns.Contains(StringPool.GetString(60286)))
					{
						if (!EditLineAmount(Convert.ToDouble(grid.Rows[e.RowIndex].Cells[StringPool.GetString(60286)].Value), Convert.ToDouble(grid.Rows[e.RowIndex].Cells[StringPool.GetString(60286)].Value), e.RowIndex))
						{
							grid.Rows[e.RowIndex].Cells[StringPool.GetString(30338)].Value = emptyValue;
						}

						currentColumn = null;
						return;
					}

					if ((grid.Columns[e.ColumnIndex].Name == StringPool.GetString(29513)) && grid.Columns.Contains(StringPool.GetString(60286)))
					{
						if (!EditLineAmount(Convert.ToDouble(grid.Rows[e.RowIndex].Cells[StringPool.GetString(60286)].Value), Convert.ToDouble(grid.Rows[e.RowIndex].Cells[StringPool.GetString(60286)].Value), e.RowIndex))
						{
							grid.Rows[e.RowIndex].Cells[StringPool.GetString(29513)].Value = emptyValue;
						}

						currentColumn = null;
						return;
					}

					// The two braceless ifs nest, so both the column name and the currentColumn
					// test must hold; likewise both tax columns must exist.
					if (grid.Columns[e.ColumnIndex].Name == StringPool.GetString(61836))
					if (currentColumn == grid.Columns[e.ColumnIndex])
					{

						//-- recalcul des montants de la taxe
						if (grid.Columns.Contains(StringPool.GetString(60286)))
						if (grid.Columns.Contains(StringPool.GetString(60733)))
						{

							bool _ishtinput = Convert.ToBoolean(grid.Rows[e.RowIndex].Cells[StringPool.GetString(30311)].Value);

							if (Mode <= 2)
							{
								// In Mode 2 the gross split below runs only when the footer's
								// 26779 value is under 4; Mode 1 or below always allows it.
								bool cond = true;
								if (Mode == 2)
								{
									cond = Convert.ToInt32(bookingEngine.PIEDS_C[StringPool.GetString(26779)]) < 4;
								}

								string tva = grid.Rows[e.RowIndex].Cells[StringPool.GetString(61836)].Value.ToString();
								double _tvarate = 0;

								DataRow[] _tvacoderow2 = bookingEngine.TVACODES.Select(string.Format(StringPool.GetString(72234), MercatorApi.Api.UnquoteSql(tva)));


								// The rate comes from the first TVACODES row matching the code,
								// and stays 0 when none matches.
								if (_tvacoderow2.Length > 0)
								{
									_tvarate = Convert.ToDouble(_tvacoderow2[0][StringPool.GetString(72325)]);
								}


								// The line's 60286 and 60733 values are summed as a gross and
								// split again: 100 and 0 at 21% with 2 decimals gives 82.64 and
								// 17.36; the tax is the difference, so the sum stays exact after
								// rounding.
								if (cond && !_ishtinput)
								{
									double ht = Convert.ToDouble(grid.Rows[e.RowIndex].Cells[StringPool.GetString(60286)].Value);
									double tva2 = Convert.ToDouble(grid.Rows[e.RowIndex].Cells[StringPool.GetString(60733)].Value);

									double tvaamt = Math.Round((ht + tva2) / (1d + _tvarate / 100d), Convert.ToInt32(bookingEngine.PIEDS_C[StringPool.GetString(26571)]));

									grid.Rows[e.RowIndex].Cells[StringPool.GetString(60286)].Value = tvaamt;
									grid.Rows[e.RowIndex].Cells[StringPool.GetString(60733)].Value = (ht + tva2) - tvaamt;
								}
								else
								{

									// Otherwise the tax is the amount times the rate: 100 at 21%
									// gives 21.
									double ht = Convert.ToDouble(grid.Rows[e.RowIndex].Cells[StringPool.GetString(60286)].Value);
									grid.Rows[e.RowIndex].Cells[StringPool.GetString(60733)].Value = Math.Round(ht * _tvarate / 100d, Convert.ToInt32(bookingEngine.PIEDS_C[StringPool.GetString(26571)]));
								}
							}
							else if (Mode == 3)
							{

								bool cond = true;
								string tva = grid.Rows[e.RowIndex].Cells[StringPool.GetString(61836)].Value.ToString();

								double _tvarate = 0;

								DataRow[] _tvacoderow2 = bookingEngine.TVACODES.Select(string.Format(StringPool.GetString(72234), MercatorApi.Api.UnquoteSql(tva)));
								if (_tvacoderow2.Length > 0)
								{
									_tvarate = Convert.ToDouble(_tvacoderow2[0][StringPool.GetString(72325)]);

									// In Mode 3 the sign of the amount picks which tax-code column
									// to test; zero or negative uses 72272, positive uses 72251,
									// and the included-tax formula applies when that column is
									// empty.
									string cb = Convert.ToDouble(grid.Rows[e.RowIndex].Cells[StringPool.GetString(60286)].Value) <= 0 ? StringPool.GetString(72272) : StringPool.GetString(72251);
									cond = _tvacoderow2[0][cb].ToString() == "";
								}

								double _price = Convert.ToDouble(grid.Rows[e.RowIndex].Cells[StringPool.GetString(60286)].Value);
								if (cond)
								{
									// Tax is taken as included in the price: 121 at 21% gives 121
									// times (1 - 1/1.21) = 21. With no matching code the rate is
									// 0, so either formula gives 0.
									double k = Math.Round(_price * (1 - 1d / (1d + _tvarate / 100d)), Convert.ToInt32(bookingEngine.PIEDS_C[StringPool.GetString(26571)]));
									grid.Rows[e.RowIndex].Cells[StringPool.GetString(60733)].Value = k;
								}
								else
								{
									double tvamount3 = Math.Round(_price * _tvarate / 100d, Convert.ToInt32(bookingEngine.PIEDS_C[StringPool.GetString(26571)]));
									grid.Rows[e.RowIndex].Cells[StringPool.GetString(60733)].Value = tvamount3;
								}

							}
							else if (Mode == 4)
							{

								string tva = grid.Rows[e.RowIndex].Cells[StringPool.GetString(61836)].Value.ToString();
								DataRow[] _tvacoderow2 = null;

								if (tva.TrimEnd() != "")
								{
									_tvacoderow2 = bookingEngine.TVACODES.Select(string.Format(StringPool.GetString(72234), MercatorApi.Api.UnquoteSql(tva)));
								}

								// In Mode 4 an empty or unknown code clears the code, sets tax 0
								// and resets the 114034 and 1437511 columns when present.
								if (_tvacoderow2 == null || _tvacoderow2.Length == 0)
								{
									grid.Rows[e.RowIndex].Cells[StringPool.GetString(61836)].Value = "";
									grid.Rows[e.RowIndex].Cells[StringPool.GetString(60733)].Value = 0;

									if (grid.Columns.Contains(StringPool.GetString(114034)))
									{grid.Rows[e.RowIndex].Cells[StringPool.GetString(114034)].Value = (short) 0;}
									if (grid.Columns.Contains(StringPool.GetString(1437511)))
									{grid.Rows[e.RowIndex].Cells[StringPool.GetString(1437511)].Value = "";}
								}
								else
								{
									// A known code gives 114034 the value 1 only if it is 0, and
									// 1437511 the 1280 string only if it is blank, so values
									// already set are kept.
									if (grid.Columns.Contains(StringPool.GetString(114034)))
									{
										if (Convert.ToInt16(grid.Rows[e.RowIndex].Cells[StringPool.GetString(114034)].Value) == 0)
										{
											grid.Rows[e.RowIndex].Cells[StringPool.GetString(114034)].Value = 1;
										}
									}
									if (grid.Columns.Contains(StringPool.GetString(1437511)))
									{
										if (grid.Rows[e.RowIndex].Cells[StringPool.GetString(1437511)].Value.ToString().Trim() == "")
										{
											grid.Rows[e.RowIndex].Cells[StringPool.GetString(1437511)].Value = StringPool.GetString(1280);
										}
									}
									double _tvarate3 = Convert.ToDouble(_tvacoderow2[0][StringPool.GetString(72325)]);
									double _totalht3 = Convert.ToDouble(grid.Rows[e.RowIndex].Cells[StringPool.GetString(60286)].Value);
									double tvamount3 = Math.Round(_totalht3 * _tvarate3 / 100d, Convert.ToInt32(bookingEngine.PIEDS_C[StringPool.GetString(26571)]));
									grid.Rows[e.RowIndex].Cells[StringPool.GetString(60733)].Value = tvamount3;
								}

							}

							// After any mode's recalculation totals are refreshed; a Mode outside
							// 0 to 4 only refreshes them.
							OwnerForm.RefreshAmounts();
							currentColumn = null;
							return;
						}
					}



					// This first 60286 branch handles grids with both tax columns; it recomputes
					// the tax from the new amount and then validates it.
					if (grid.Columns[e.ColumnIndex].Name == StringPool.GetString(60286))
					{

						if (currentColumn == grid.Columns[e.ColumnIndex])
						{

							if (grid.Columns.Contains(StringPool.GetString(61836)))
							{
								if (grid.Columns.Contains(StringPool.GetString(60733)))
								{

									string tva = grid.Rows[e.RowIndex].Cells[StringPool.GetString(61836)].Value == null ? "" : grid.Rows[e.RowIndex].Cells[StringPool.GetString(61836)].Value.ToString();
									double tvarate = 0;

									// An empty code leaves the rate at 0, so the tax becomes 0.
									if (tva != "")
									{
										tvarate = MercatorController.xFunctions.xLookupLocalDouble(bookingEngine.TVACODES, string.Format(StringPool.GetString(72234), MercatorApi.Api.UnquoteSql(tva)), StringPool.GetString(72325));
									}

									// Modes 2 or below and 4 add tax on top: 200 at 21% gives 42;
									// Mode 3 repeats the sign-chosen included-tax test used in the
									// 61836 branch.
									if (Mode <= 2 || Mode == 4)
									{
										grid.Rows[e.RowIndex].Cells[StringPool.GetString(60733)].Value = Math.Round(MercatorApi.Api.ConvertToDouble(grid.Rows[e.RowIndex].Cells[StringPool.GetString(60286)].Value) * (tvarate / 100d), Convert.ToInt32(bookingEngine.PIEDS_C[StringPool.GetString(26571)]));
									}
									else if (Mode == 3)
									{
										string cb = Convert.ToDouble(grid.Rows[e.RowIndex].Cells[StringPool.GetString(60286)].Value) <= 0 ? StringPool.GetString(72272) : StringPool.GetString(72251);
										bool cond = true;
										DataRow[] _tvacoderow2 = bookingEngine.TVACODES.Select(string.Format(StringPool.GetString(72234), MercatorApi.Api.UnquoteSql(tva)));
										if (_tvacoderow2.Length > 0)
										{
											cond = _tvacoderow2[0][cb].ToString() == "";
										}

										if (cond)
										{
											double k = Math.Round(MercatorApi.Api.ConvertToDouble(grid.Rows[e.RowIndex].Cells[StringPool.GetString(60286)].Value) * (1d - 1d / (1d + tvarate / 100d)), Convert.ToInt32(bookingEngine.PIEDS_C[StringPool.GetString(26571)]));
											grid.Rows[e.RowIndex].Cells[StringPool.GetString(60733)].Value = k;
										}
										else
										{
											grid.Rows[e.RowIndex].Cells[StringPool.GetString(60733)].Value = Math.Round(MercatorApi.Api.ConvertToDouble(grid.Rows[e.RowIndex].Cells[StringPool.GetString(60286)].Value) * tvarate / 100d, Convert.ToInt32(bookingEngine.PIEDS_C[StringPool.GetString(26571)]));
										}
									}

									OwnerForm.RefreshAmounts();

									EditLineAmount(MercatorApi.Api.ConvertToDouble(grid.Rows[e.RowIndex].Cells[StringPool.GetString(60286)].Value), Convert.ToDouble(emptyValue), e.RowIndex);

									currentColumn = null;
									return;
								}

							}

						}

					}



					// This second 60286 branch is reached only when the first did not return, that
					// is when a tax column is missing, so it refreshes and validates without
					// recomputing tax.
					if (grid.Columns[e.ColumnIndex].Name == StringPool.GetString(60286))
					{

						if (currentColumn == grid.Columns[e.ColumnIndex])
						{

							OwnerForm.RefreshAmounts();

							bool _okdrt_ANALYTIQUES = EditLineAmount(MercatorApi.Api.ConvertToDouble(grid.Rows[e.RowIndex].Cells[StringPool.GetString(60286)].Value), Convert.ToDouble(emptyValue), e.RowIndex);

							currentColumn = null;
							return;
						}

					}



					// Enter in the 60733 column only refreshes totals, then falls through to clear
					// currentColumn.
					if (grid.Columns[e.ColumnIndex].Name == StringPool.GetString(60733))
					{

						if (currentColumn == grid.Columns[e.ColumnIndex])
						{

							OwnerForm.RefreshAmounts();
						}
					}
				}
			}

			// Branches without their own return, and Enter outside valid cells, end here; with
			// currentColumn null the gated branches stay inert until it is set again.
			currentColumn = null;
		}
	}

}
