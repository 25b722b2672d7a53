/*
 * Saves a booking document from the form. WriteDocument checks the grid, refuses rows that have a
 * nonzero rounded value but an empty second cell, and re-checks existing lines through
 * EditLineAmount. For one engine type it either refuses an unbalanced document or, after a yes/no
 * question, appends a balancing line read from the database, with optional analytic sublines. It
 * then notifies each registered movable control before and after bookingEngine.ValidateAndSave,
 * with UserMode switched off during the write. The menu entry points disable the form around the
 * save, ask for confirmation unless ignoreModifPrompt is set, and then either close the form or
 * refresh its caption.
 */
using System;
using System.Data;
using System.Text;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using Dialogs2;
using MercatorApi;
using RennoRio._BaseClasses;
using RennoRio.BoutonsPro;
using RennoRio.Interfaces;
using RennoRio.MovableControls.Interfaces;
using RennoRio.Sig;
using RennoRio.Engine.Cpta;

namespace RennoRio.Forms.Booking
{
	public partial class BookingForm : BaseForm, IFormForMovableControls, IEditMenuDelete, IEditMenuNewDuplicateDelete, IExchangeEmit
	{
		#region Edition

		// Controle + Maj + Save

		private bool WriteDocument(bool keepOpen)
		{
			// Without a lines editor there is no grid to read, so the save is refused outright.
			if (linesEditor == null)
			{
				return false;
			}

			if (bookingEngine.LIGNES_C != null)
			{
				// Both columns are indexed by name in the row loop below; if either is missing
				// that loop would throw, so the save stops here without a message.
				if (!((DataGridView)linesEditor.GridGen).Columns.Contains(StringPool.GetString(60286)) || !((DataGridView)linesEditor.GridGen).Columns.Contains(StringPool.GetString(27826)))
				{
					return false;
				}
			}

			// The grid rows are read only after the editor has left the Ana view.
			if (linesEditor.editorVisible == BookingObjects.LinesEditor.EditorVisible.Ana)
			{
				linesEditor.HandleAnaBackToGen(null, null);
			}


			// Chaque ligne avec un montant doit avoir un compte

			if (bookingEngine.LIGNES_C != null)
			{
				// Values are rounded to the footer's decimals, so with 2 decimals a value of 0.004
				// counts as zero and its row is not checked for an empty cell.
				int decimals = Convert.ToInt32(bookingEngine.PIEDS_C[StringPool.GetString(26571)]);
				int lineIndex = 0;

				// lineIndex counts every grid row, zero-valued ones included, so it matches the
				// row position passed to EditLineAmount.
				foreach (DataGridViewRow row in ((DataGridView)linesEditor.GridGen).Rows)
				{
					if (Math.Round(Convert.ToDouble(row.Cells[StringPool.GetString(60286)].Value), decimals) != 0)
					{
						if (row.Cells[StringPool.GetString(27826)].Value.ToString().Trim() == "")
						{
							// Before the message is shown, an open Ana or Istat sub-editor is
							// validated or left by clicking its own button, but only when that
							// button is enabled.
							if (linesEditor.editorVisible == BookingObjects.LinesEditor.EditorVisible.Ana)
							{
								if (bookingEngine.LIGNES_C != null && linesEditor.anaControl.validateButton != null)
								{
									if (linesEditor.anaControl.validateButton.Enabled)
									{
										linesEditor.anaControl.validateButton.Focus();
										linesEditor.anaControl.validateButton.PerformClick();
									}
								}
							}


							if (linesEditor.editorVisible == BookingObjects.LinesEditor.EditorVisible.Istat)
							{
								if (bookingEngine.LIGNES_C != null && linesEditor.istatControl.backToGenButton != null && linesEditor.istatControl.backToGenButton.Enabled)
								{
									linesEditor.istatControl.backToGenButton.Focus();
									linesEditor.istatControl.backToGenButton.PerformClick();
								}
							}

							((DataGridView)linesEditor.GridGen).CurrentCell = row.Cells[StringPool.GetString(27826)];
							// The current cell was moved to the empty cell first, so focus lands
							// on it after the message closes.
							Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1414246), StringPool.GetString(1414283), StringPool.GetString(1172793)));
							((Control)linesEditor.GridGen).Focus();
							return false;
						}
					}

					// Only rows with a positive id go through EditLineAmount, with the same value
					// passed twice; a false result moves the cursor to the value cell and cancels
					// the save.
					long lineId = Convert.ToInt64(row.Cells[StringPool.GetString(27796)].Value);
					if (lineId > 0)
					{
						if (!linesEditor.EditLineAmount(Convert.ToDouble(row.Cells[StringPool.GetString(60286)].Value), Convert.ToDouble(row.Cells[StringPool.GetString(60286)].Value), lineIndex, true))
						{
							((DataGridView)linesEditor.GridGen).CurrentCell = row.Cells[StringPool.GetString(60286)];
							return false;
						}
					}

					lineIndex++;
				}
			}


			if (bookingEngine.LIGNES_C != null)
			{
				// The balancing branch runs only when Type is 4, the sequence flag is 1, the
				// footer field differs from the parameter value, the footer has the extra column,
				// and that column rounded to DEC_DEV_C is nonzero.
				if (bookingEngine.Type == 4 && Convert.ToInt32(bookingEngine.SEQUENC[StringPool.GetString(27682)]) == 1)
				{
					if (bookingEngine.PIEDS_C[StringPool.GetString(33167)].ToString() != Globals.ParamsMap[StringPool.GetString(67324)])
					{
						if (bookingEngine.PIEDS_C.Table.Columns.Contains(StringPool.GetString(61780)))
						{
							if (Math.Round(Convert.ToDouble(bookingEngine.PIEDS_C[StringPool.GetString(61780)]), Globals.DEC_DEV_C) != 0)
							{
								int decimals = Convert.ToInt32(bookingEngine.PIEDS_C[StringPool.GetString(26571)]);
								double balance = 0;
								// Rows whose side column matches the 30349 string are subtracted.
								// For example, 100 and 100 on opposite sides give 0 and the check
								// passes, while 100 and 99.99 give 0.01 and the save stops with
								// that balance shown.
								foreach (DataRow line in bookingEngine.LIGNES_C.Select(StringPool.GetString(1414320)))
								{
									balance += Convert.ToDouble(line[StringPool.GetString(60286)]) * (line[StringPool.GetString(30338)].ToString() == StringPool.GetString(30349) ? -1 : 1);
								}


								if (Math.Round(balance, decimals) != 0)
								{
									// The display picture replaces a placeholder in CptaBasePict
									// with a piece repeated decimals times, preceded by a
									// separator piece only when decimals is above zero.
									Dialogs.Stop(Api.Iif_langue(Globals.Langue, 40) + StringPool.GetString(16805) + _Divers.Iif_langue(Globals.Langue, StringPool.GetString(76948), StringPool.GetString(76965), StringPool.GetString(76948)) + 
										string.Format(StringPool.GetString(76988), balance.ToString(Globals.CptaBasePict.Replace(StringPool.GetString(78356), StringPool.GetString(4747) + Api.Iif(decimals > 0, StringPool.GetString(4744), "") + Api.Replicate(StringPool.GetString(4747), decimals)))));
									return false;
								}



								double pivotGap = Convert.ToDouble(bookingEngine.PIEDS_C[StringPool.GetString(61780)]);
								// The sign of the gap chooses between two parameter values; an
								// empty result refuses the save with no message.
								string currency = Math.Round(pivotGap, Globals.DEC_DEV_C) > 0 ? Globals.ParamsMap[StringPool.GetString(375823)] : Globals.ParamsMap[StringPool.GetString(375991)];
								string picture = Globals.CptaBasePict.Replace(StringPool.GetString(78356), StringPool.GetString(4747) + Api.Iif(Globals.DEC_DEV_C > 0, StringPool.GetString(4744), "") + Api.Replicate(StringPool.GetString(4747), Globals.DEC_DEV_C));
								if (currency != "")
								{
									string question = Api.Iif_langue(Globals.Langue, 40) + StringPool.GetString(16805) + Globals.ParamsMap[StringPool.GetString(182119)] + StringPool.GetString(5243) + Api.Transform(pivotGap, picture) + StringPool.GetString(1414341) + string.Format(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1414348), StringPool.GetString(1414445), StringPool.GetString(1414566)), currency, Globals.ParamsMap[StringPool.GetString(182119)] + StringPool.GetString(5243) + Api.Transform(-pivotGap, picture));
									// Declining the question refuses the save, so no document is
									// written while the gap remains.
									if (Dialogs.AnswerYesNo(question))
									{
										SigBase sig = _SigsStatic.SigByModule(_SigEnum.GEN);

										// The query takes its module and letter from the GEN sig;
										// with an external database a different field list is
										// used.
										string sql = string.Format(StringPool.GetString(30872), bookingEngine.externalDb + sig.Module.ToString(), sig.Letter1, !string.IsNullOrEmpty(bookingEngine.externalDb) ? StringPool.GetString(5728) : sig.FieldsListForSelectRtrimNoBytes);


										// For an external database name with that prefix, a
										// non-empty extracted part and more than two dots, part of
										// the SQL text is rewritten.
										if (bookingEngine.externalDb.StartsWith(StringPool.GetString(571275)))
										{
											if (Api.StrExtract(bookingEngine.externalDb, StringPool.GetString(571275), StringPool.GetString(571278)) != "" && Api.Occurs('.', bookingEngine.externalDb) > 2)
												sql = sql.Replace(StringPool.GetString(851369), StringPool.GetString(1414687));
										}

										DataSet ds = Api.Zselect(Globals.RepDataValue, sql, new MercatorSqlParam(StringPool.GetString(30963), currency, SqlDbType.Char, 10));
										// Both failure branches only store errorMessage and return
										// false; no dialog is shown here.
										if (ds == null)
										{
											bookingEngine.errorMessage = Api.GetLastError();
											return false;
										}
										else if (ds.Tables[0].Rows.Count == 0)
										{
											bookingEngine.errorMessage = string.Format(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(70724), StringPool.GetString(70767), StringPool.GetString(70820)), StringPool.GetString(15361) + currency.Trim() + StringPool.GetString(15361)) + StringPool.GetString(70863) + sig.Caption[Globals.Langue] + StringPool.GetString(16911);
											return false;
										}
	

										// Trailing spaces are trimmed from the fetched row before
										// InsertAccount copies it into the new line.
										Api.TrimEndDataTable(ds.Tables[0]);
										int newLine = bookingEngine.AppendLine();
										if (!bookingEngine.InsertAccount(sig, ds.Tables[0].Rows[0], bookingEngine.LIGNES_C.Rows[newLine]))
										{
											return false;
										}

										// A positive gap puts the new line on the 30349 side,
										// which the balance loop treats as negative. Gap 0.37
										// gives that side with amount 0.37; gap -0.37 gives the
										// other side, also 0.37.
										bookingEngine.LIGNES_C.Rows[newLine][StringPool.GetString(30338)] = Math.Round(pivotGap, Globals.DEC_DEV_C) > 0 ? StringPool.GetString(30349) : StringPool.GetString(29574);
										bookingEngine.LIGNES_C.Rows[newLine][StringPool.GetString(60299)] = Math.Round(Math.Abs(pivotGap), Globals.DEC_DEV_C);
										bookingEngine.LIGNES_C.Rows[newLine][StringPool.GetString(60851)] = 89;


										// Analytic sublines are added only with this option set
										// and IsAnaSimpl false. For each level 1 to 9 with a
										// non-empty parameter, one is added when the account's
										// mode is 1 or 2 and its code is non-empty.
										if (Globals.MercatorOptions.Contains(StringPool.GetString(46543)))
										{
											if (!bookingEngine.IsAnaSimpl)
											{
												for (int level = 1; level <= 9; level++)
												{
													string levelText = level.ToString();

													if (Globals.ParamsMap[StringPool.GetString(60348) + levelText] != "")
													{
														int anaMode = Convert.ToInt32(ds.Tables[0].Rows[0][StringPool.GetString(72420) + levelText]);
														if (anaMode == 1 || anaMode == 2)
														{
															if (!(ds.Tables[0].Rows[0][StringPool.GetString(72444) + levelText].ToString() == ""))
															{
																int anaLine = bookingEngine.AppendLineAna(level, bookingEngine.LIGNES_C.Rows[newLine][StringPool.GetString(27911)].ToString());
																bookingEngine.InsertAnaFull(ds.Tables[0].Rows[0][StringPool.GetString(72444) + levelText].ToString(), bookingEngine.LIGNES_C_ANA.Rows[anaLine], level);
																// A non-empty errorMessage after InsertAnaFull stops
																// the save and shows the level's mode value with the
																// message.
																if (!string.IsNullOrEmpty(bookingEngine.errorMessage))
																{
																	Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1414714), StringPool.GetString(510845), StringPool.GetString(510902)) + ds.Tables[0].Rows[0][StringPool.GetString(72420) + levelText].ToString() + StringPool.GetString(5503) + bookingEngine.errorMessage);
																	return false;
																}
																// The analytic row copies these three columns from
																// its parent line, so it carries the same amounts
																// and side.
																bookingEngine.LIGNES_C_ANA.Rows[anaLine][StringPool.GetString(60286)] = bookingEngine.LIGNES_C.Rows[newLine][StringPool.GetString(60286)];

																bookingEngine.LIGNES_C_ANA.Rows[anaLine][StringPool.GetString(60299)] = bookingEngine.LIGNES_C.Rows[newLine][StringPool.GetString(60299)];
																bookingEngine.LIGNES_C_ANA.Rows[anaLine][StringPool.GetString(30338)] = bookingEngine.LIGNES_C.Rows[newLine][StringPool.GetString(30338)];
															}
														}
													}
												}
											}
										}


										// Amounts are recomputed only after the new line and its
										// analytic rows exist, so the totals include them.
										bookingEngine.UpdateAmounts();
									}
									else
									{
										return false;
									}
								}
								else
								{
									return false;
								}
							}
						}
					}
				}
			}
				
				
			_Divers.RunRandomCheck(Convert.ToDateTime(bookingEngine.PIEDS_C[StringPool.GetString(33195)]));


			// Every movable control gets OnBeforeWrite and leaves user mode before the engine
			// writes; these calls are not wrapped in try.
			foreach (Control control in movableControlRegistry.Values)
			{
				IMovableControl movable = (IMovableControl)control;
				movable.OnBeforeWrite(new EventArgs());
				movable.UserMode = false;
			}


			// The first argument is true only when the grid has the column whose key the footer
			// date also uses.
			bool written = bookingEngine.ValidateAndSave(((DataGridView)linesEditor.GridGen).Columns.Contains(StringPool.GetString(33195)), keepOpen, null, null, false);
			foreach (Control control in movableControlRegistry.Values)
			{
				IMovableControl movable = (IMovableControl)control;
				// OnAfterWrite runs only after a successful write, each call in its own try so
				// that one failing control still lets the others run. UserMode is restored for
				// every control either way.
				if (written)
				{
					try
					{
						movable.OnAfterWrite(new EventArgs());
					}
					catch (Exception ex)
					{
						Dialogs.ShowException(string.Format(StringPool.GetString(1414769), movable.Name), ex);
					}
				}
				movable.UserMode = true;
			}
			return written;
		}



		#region MenuItem

		public void SaveClose()
		{
			// The save-and-close action runs only while its button is enabled.
			if (saveCloseButton.Enabled)
			{
				RunSaveClose(null, null);
			}
		}

		internal void RunSaveClose(object sender, EventArgs e)
		{
			// The form is disabled during the save to block further input, and both flags are
			// reset in reverse order afterwards.
			AwaitingFocus = true;
			Enabled = false;
			SaveAndCloseCore(sender, e);
			Enabled = true;
			AwaitingFocus = false;
		}

		private void SaveAndCloseCore(object sender, EventArgs e)
		{
			// An unmodified document is marked Saved and closed without validation or a prompt.
			if (!IsModified)
			{
				Saved = true;
				Close();
				return;
			}

			// ValidateLines runs before the confirmation, so invalid lines never reach the
			// question.
			if (!ValidateLines())
			{
				return;
			}


			if (!ignoreModifPrompt)
			{
				if (!(Dialogs.AnswerYesNo(Api.Iif_langue(Globals.Langue, 9))))
				{
					return;
				}
			}

			// keepOpen is false here. On failure the form stays open, and a dialog appears only
			// when InsertFailed is set.
			bool b = WriteDocument(false);
			if (b)
			{
				Saved = true;
				Close();
				return;
			}

			if (bookingEngine.InsertFailed)
			{
				Dialogs.Stop(bookingEngine.LastError);
			}
		}

		public void SaveOnly()
		{
			// This entry point is gated by deleteMenuItem.Enabled rather than by a save button.
			if (deleteMenuItem.Enabled)
			{
				RunSaveOnly(null, null);
			}
		}

		internal void RunSaveOnly(object sender, EventArgs e)
		{
			AwaitingFocus = true;
			Enabled = false;
			SaveOnlyCore(sender, e);
			Enabled = true;
			AwaitingFocus = false;
		}

		internal void SaveOnlyCore(object sender, EventArgs e)
		{
			// Nothing happens when the document is unmodified.
			if (IsModified)
			{
				if (!ValidateLines())
				{
					return;
				}


				if (!ignoreModifPrompt)
				{
					if (!(Dialogs.AnswerYesNo(Api.Iif_langue(Globals.Langue, 9))))
					{
						return;
					}
				}

				// keepOpen is true; on success only the caption is refreshed and the form stays
				// open.
				bool b = WriteDocument(true);
				if (b)
				{
					UpdateCaption();
					return;
				}
				if (bookingEngine.InsertFailed)
				{
					Dialogs.Stop(bookingEngine.LastError);
				}
			}
		}

		private void CloseForm(object sender, EventArgs e)
		{
			// Closes directly, with none of the save checks above.
			Close();
		}


		#endregion

		#endregion
	}
}
