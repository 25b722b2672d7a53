/*
 * Runs the exercise closing chain. It picks or receives an exercise, runs checks that need no
 * transaction, then inside one SQL transaction it validates the exercise row, totals its result,
 * checks the target accounts, lets the user set up the following exercise and the closing entry,
 * builds that entry through BookingEngine, and runs a final statement before committing. Each
 * failure after the transaction begins calls SafeRollback and returns false; only the end of the
 * transaction block commits. Zselect results are read by table and row position, so each pooled
 * query must return the tables indexed here. After a commit the method may call itself with the
 * next exercise id, which skips the selection dialog.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Text;
using System.Windows.Forms;

namespace RennoRio.Forms.Accounting.AccountingProcedures
{
	public static partial class Procedures
	{
		/// <summary>
		/// Clôture d'exercice standard.
		/// </summary>
		/// <param name="exerciceToClose">Si le code exercice est déjà connu, on peut l'indiquer pour mettre à jour son état</param>
		#region Exercice
		private static bool CloseExerciseChain(int exerciceToClose)
		{
			// Every open BookingForm must be closed before anything else runs; if
			// CloseAllFormsByType reports false, the method stops before any query or dialog.
			if (!_Divers.CloseAllFormsByType(typeof(RennoRio.Forms.Booking.BookingForm)))
			{
				return false;
			}

			RennoRio._Dialogs.DialogAskComboRet exercice;

			// A zero argument means the caller has no exercise yet, so the user chooses one; a
			// non-zero id comes from the recursive call at the end of this method.
			if (exerciceToClose == 0)
			{
				DataSet ds;

				ds = MercatorApi.Api.Zselect(
					Globals.RepDataValue,
					StringTable.StringPool.GetString(498206)
					);

				// The decimals byte for the selection dialog is read from row 0, so an empty or
				// failed result ends the procedure here, before anything is shown.
				if (ds == null || ds.Tables[0].Rows.Count == 0)
				{
					return false;
				}
				else
				{
					byte decDevC;
					decDevC = Convert.ToByte(
						ds.Tables[0].Rows[0][StringTable.StringPool.GetString(74378)]
						);

					exercice = Dialogs.AskExercice(
						_Divers.Iif_langue(
							Globals.Langue,
							StringTable.StringPool.GetString(498384),
							StringTable.StringPool.GetString(498475),
							StringTable.StringPool.GetString(498582)
							),
						decDevC
						);
					// A null return from AskExercice means the dialog was cancelled, so there is
					// nothing to close.
					if (exercice == null)
					{
						//C'est lui qui a refusé
						return false;
					}
				}
			}
			else
			{
				//On le connait déjà, on ne le demande pas
				exercice = new RennoRio._Dialogs.DialogAskComboRet(
					(short) exerciceToClose,
					MercatorController.xFunctions.xLookupLocalString(
						Globals.CptaExercicesTable,
						StringTable.StringPool.GetString(357601) + exerciceToClose.ToString(),
						StringTable.StringPool.GetString(23616)
						)
					);
			}

			DataSet dsExercice;
			// This check runs outside any transaction. It passes the exercise id as TinyInt and
			// DEC_DEV_C, and any returned row blocks the closing.
			dsExercice = MercatorApi.Api.Zselect(
				Globals.RepDataValue,
				StringTable.StringPool.GetString(498685),
				new MercatorApi.MercatorSqlParam(
					StringTable.StringPool.GetString(58931),
					(object) exercice.NumericId,
					SqlDbType.TinyInt
					),
				new MercatorApi.MercatorSqlParam(
					StringTable.StringPool.GetString(498949),
					Globals.DEC_DEV_C
					)
				);
			if (dsExercice == null)
			{
				NotifyExercisesForm();
				return false;
			}
			else if (dsExercice.Tables[0].Rows.Count > 0)
			{
				StringBuilder sbexercicesOverlap;
				sbexercicesOverlap = new StringBuilder();
				// The message header takes DEC_DEV_C as its format argument; one line per blocking
				// row follows, made of the trimmed column 23601, a pooled separator and column
				// 26560.
				sbexercicesOverlap.AppendLine(
					string.Format(
						_Divers.Iif_langue(
							Globals.Langue,
							StringTable.StringPool.GetString(498970),
							StringTable.StringPool.GetString(499085),
							StringTable.StringPool.GetString(499200)
							),
						Globals.DEC_DEV_C
						)
					);
				sbexercicesOverlap.AppendLine("");

				foreach (DataRow dr in dsExercice.Tables[0].Rows)
				{
					sbexercicesOverlap.AppendLine(
						dr[StringTable.StringPool.GetString(23601)].ToString().TrimEnd() + StringTable.StringPool.GetString(5243) + dr[StringTable.StringPool.GetString(26560)].ToString()
						);
				}

				// Lists longer than 20 rows go to a text file instead of a dialog. For example, 21
				// rows open a file, while 20 rows still fit in Dialogs.Stop.
				if (dsExercice.Tables[0].Rows.Count > 20)
				{
					_Divers.OpenTextAsFile(
						sbexercicesOverlap
						);
				}
				else
				{
					Dialogs.Stop(
						sbexercicesOverlap.ToString()
						);
				}

				NotifyExercisesForm();
				return false;
			}

			// The lock statement runs only when the parameter exists and equals the pooled value.
			// It goes through its own SqlExec on RepDataValue, before the connection and
			// transaction below are opened.
			if (Globals.ParamsMap.ContainsKey(StringTable.StringPool.GetString(499317)))
			{
				if (Globals.ParamsMap[StringTable.StringPool.GetString(499317)] == StringTable.StringPool.GetString(1878))
				{
					string locksTable = StringTable.StringPool.GetString(499338);

					using (SqlCommand lockTableCommand = new SqlCommand(locksTable))
					{
						MercatorApi.Api.SqlExec(Globals.RepDataValue, lockTableCommand);
					}
				}
			}

			// From here on, every query uses this one connection and the transaction opened on it,
			// so all the work until the commit near the end succeeds or is dropped together.
			using (
				MercatorApi.MercatorSqlConnection conn =
					new MercatorApi.MercatorSqlConnection(
						Globals.RepDataValue,
						true
						)
				)
			{
				if (conn.Connection == null)
				{
					NotifyExercisesForm();
					return false;
				}

				using (SqlTransaction tran = conn.Connection.BeginTransaction())
				{
					// cmd is bound to the connection and the transaction and is reused for every
					// later query, with its text and parameters replaced each time; the final
					// SqlExec also relies on this binding.
					using (SqlCommand cmd = new SqlCommand(StringTable.StringPool.GetString(499562), conn.Connection, tran))
					{
						dsExercice = MercatorApi.Api.Zselect(
							conn.Connection,
							cmd,
							new MercatorApi.MercatorSqlParam(
								StringTable.StringPool.GetString(58931),
								(object) exercice.NumericId,
								SqlDbType.TinyInt
								)
							);
						// A null result means the query failed, while zero rows means the exercise
						// id is unknown; each case rolls back, and only the second shows a
						// message.
						if (dsExercice == null)
						{
							MercatorApi.Api.SafeRollback(
								tran
								);
							NotifyExercisesForm();
							return false;
						}
						else if (dsExercice.Tables[0].Rows.Count == 0)
						{
							MercatorApi.Api.SafeRollback(
								tran
								);
							Dialogs.Stop(
								_Divers.Iif_langue(
									Globals.Langue,
									StringTable.StringPool.GetString(357610),
									StringTable.StringPool.GetString(62388),
									StringTable.StringPool.GetString(62437)
									)
								);
							NotifyExercisesForm();
							return false;
						}

						// When the boolean column 357662 of the exercise row is true, the
						// procedure stops.
						if (
							Convert.ToBoolean(
								dsExercice.Tables[0].Rows[0][StringTable.StringPool.GetString(357662)]
								)
							)
						{
							MercatorApi.Api.SafeRollback(
								tran
								);
							Dialogs.Stop(
								_Divers.Iif_langue(
									Globals.Langue,
									StringTable.StringPool.GetString(497609),
									StringTable.StringPool.GetString(497692),
									StringTable.StringPool.GetString(497769)
									)
								);
							NotifyExercisesForm();
							return false;
						}

						// Column 23616 is parsed as an integer and the next value is passed on as
						// text. For example, "7" gives "8". If parsing fails, a localized fallback
						// text is passed instead, and the query below receives that text as its
						// Char parameter.
						int i_Exercice = -1;
						string sNextExerciceInclude;
						if (int.TryParse(
							dsExercice.Tables[0].Rows[0][StringTable.StringPool.GetString(23616)].ToString().Trim(),
							out i_Exercice
							)
							)
						{
							sNextExerciceInclude = Convert.ToString(i_Exercice + 1);
						}
						else
						{
							sNextExerciceInclude = _Divers.Iif_langue(
								Globals.Langue,
								StringTable.StringPool.GetString(499696),
								StringTable.StringPool.GetString(499713),
								StringTable.StringPool.GetString(499742)
								);
						}

						// Parameters are cleared before each reuse of cmd, so values left by the
						// earlier query are not sent again.
						cmd.Parameters.Clear();
						cmd.CommandText = StringTable.StringPool.GetString(499773);
						dsExercice = MercatorApi.Api.Zselect(
							conn.Connection,
							cmd,
							new MercatorApi.MercatorSqlParam(
								StringTable.StringPool.GetString(58931),
								(object) exercice.NumericId,
								SqlDbType.TinyInt
								)
							);
						if (dsExercice == null)
						{
							MercatorApi.Api.SafeRollback(
								tran
								);
							NotifyExercisesForm();
							return false;
						}

						double totalRes;
						// totalRes is read from row 0 of the totals query and drives the sign
						// checks, the result line of the entry, and the account shown in the
						// dialog.
						totalRes = Convert.ToDouble(
							dsExercice.Tables[0].Rows[0][StringTable.StringPool.GetString(457709)]
							);
						// The sign is tested after rounding to DEC_DEV_C decimals. With 2
						// decimals, -0.004 rounds to a negative zero, which passes this >= 0 test
						// and fails the < 0 test below, so exactly one account parameter is
						// checked.
						if (Math.Round(totalRes, Globals.DEC_DEV_C) >= 0)
						{
							// The account code from parameter 420306 is padded to 10 characters
							// before the lookup; an empty result means the account does not exist,
							// and the message names the unpadded code.
							if (MercatorController.xFunctions.xLookUpString(
								StringTable.StringPool.GetString(104453),
								StringTable.StringPool.GetString(104460),
								Globals.ParamsMap[StringTable.StringPool.GetString(420306)].PadRight(10),
								StringTable.StringPool.GetString(104460)
								).TrimEnd() == "")
							{
								MercatorApi.Api.SafeRollback(
									tran
									);
								Dialogs.Stop(
									string.Format(
										_Divers.Iif_langue(
											Globals.Langue,
											StringTable.StringPool.GetString(500101),
											StringTable.StringPool.GetString(500148),
											StringTable.StringPool.GetString(500205)
											),
										Globals.ParamsMap[StringTable.StringPool.GetString(420306)]
										)
									);
								NotifyExercisesForm();
								return false;
							}
						}

						if (Math.Round(totalRes, Globals.DEC_DEV_C) < 0)
						{
							// For a negative rounded total, the account from parameter 420323 is
							// required instead, with the same padding and the same message.
							if (MercatorController.xFunctions.xLookUpString(
								StringTable.StringPool.GetString(104453),
								StringTable.StringPool.GetString(104460),
								Globals.ParamsMap[StringTable.StringPool.GetString(420323)].PadRight(10),
								StringTable.StringPool.GetString(104460)
								).TrimEnd() == "")
							{
								MercatorApi.Api.SafeRollback(
									tran
									);
								Dialogs.Stop(
									string.Format(
										_Divers.Iif_langue(
											Globals.Langue,
											StringTable.StringPool.GetString(500101),
											StringTable.StringPool.GetString(500148),
											StringTable.StringPool.GetString(500205)
											),
										Globals.ParamsMap[StringTable.StringPool.GetString(420323)]
										)
									);
								NotifyExercisesForm();
								return false;
							}
						}

						cmd.CommandText = StringTable.StringPool.GetString(500252);
						// Each occurrence of one pooled token is replaced by another. A run of the
						// pooled separator followed by 8 copies of the replacement is then
						// collapsed back to the bare separator.
						cmd.CommandText = cmd.CommandText.Replace(
							StringTable.StringPool.GetString(113273),
							StringTable.StringPool.GetString(113282)
							).Replace(
								StringTable.StringPool.GetString(5503) + MercatorApi.Api.Replicate(StringTable.StringPool.GetString(113282), 8),
								StringTable.StringPool.GetString(5503)
							);
						cmd.Parameters.Clear();

						// The next-exercise text from above is passed as a Char parameter, and the
						// start date read from row 0 anchors the year parameters and the dialog
						// date later on.
						dsExercice = MercatorApi.Api.Zselect(
							conn.Connection,
							cmd,
							new MercatorApi.MercatorSqlParam(
								StringTable.StringPool.GetString(58931),
								(object) exercice.NumericId,
								SqlDbType.TinyInt
								),
							new MercatorApi.MercatorSqlParam(
								StringTable.StringPool.GetString(502050),
								(object) sNextExerciceInclude,
								SqlDbType.Char
								)
							);
						if (dsExercice == null)
						{
							MercatorApi.Api.SafeRollback(
								tran
								);
							NotifyExercisesForm();
							return false;
						}

						DateTime startDate;
						startDate = Convert.ToDateTime(
							dsExercice.Tables[0].Rows[0][StringTable.StringPool.GetString(70221)]
							);

						// The exercises form gets the next id together with the open connection
						// and transaction; any result other than OK rolls everything back.
						using (AccountingExercicesForm exercicesForm = new AccountingExercicesForm(exercice.NumericId + 1, conn, tran))
						{
							if (exercicesForm.ShowDialog(Globals.iw) != DialogResult.OK)
							{
								MercatorApi.Api.SafeRollback(
									tran
									);
								NotifyExercisesForm();
								return false;
							}
						}

						string userFilter;
						userFilter = "";
						// The user filter is built only from non-empty values: the current user's
						// field and the pooled parameter are each wrapped in pooled fragments. The
						// result is injected as {0} and the language as {1} of the pooled query.
						if (Globals.CurrentUser[StringTable.StringPool.GetString(24301)].ToString() != "")
						{
							userFilter = userFilter + StringTable.StringPool.GetString(24320) + Globals.CurrentUser[StringTable.StringPool.GetString(24301)].ToString() + StringTable.StringPool.GetString(24373);
						}
						if (Globals.ParamsMap[StringTable.StringPool.GetString(24077)] != "")
						{
							userFilter = userFilter + StringTable.StringPool.GetString(256766) + Globals.ParamsMap[StringTable.StringPool.GetString(24077)] + StringTable.StringPool.GetString(16911);
						}

						cmd.CommandText = string.Format(
							StringTable.StringPool.GetString(502067),
							userFilter,
							Globals.Langue
							);
						cmd.CommandText = cmd.CommandText.Replace(
							StringTable.StringPool.GetString(113273),
							StringTable.StringPool.GetString(113282)
							).Replace(
								StringTable.StringPool.GetString(5503) + MercatorApi.Api.Replicate(StringTable.StringPool.GetString(113282), 8),
								StringTable.StringPool.GetString(5503)
							);
						cmd.Parameters.Clear();

						// This query must return at least four tables. Table 0 is the optional
						// previous entry, table 1 feeds the type combo, table 2 feeds the journal
						// combo, and row 0 of table 3 is read for the precise mode flag.
						dsExercice = MercatorApi.Api.Zselect(
							conn.Connection,
							cmd,
							new MercatorApi.MercatorSqlParam(
								StringTable.StringPool.GetString(58931),
								(object) exercice.NumericId,
								SqlDbType.TinyInt
								),
							new MercatorApi.MercatorSqlParam(
								StringTable.StringPool.GetString(507537),
								startDate.Year
								),
							new MercatorApi.MercatorSqlParam(
								StringTable.StringPool.GetString(85336),
								Globals.CurrentUser[StringTable.StringPool.GetString(24437)]
								)
							);
						if (dsExercice == null)
						{
							MercatorApi.Api.SafeRollback(
								tran
								);
							NotifyExercisesForm();
							return false;
						}

						// Values are trimmed at the end before they are used as combo keys and
						// text.
						MercatorApi.Api.TrimEndDataSet(
							dsExercice
							);

						string v_Code_Journal;
						string v_Code_Variable;
						long v_Piece;
						double v_Solde;
						DateTime v_Date;

						v_Code_Journal = "";
						v_Code_Variable = "";
						v_Piece = 0;
						v_Solde = 0;
						v_Date = DateTime.MinValue;

						// If table 0 has no row, the journal stays "" and the piece stays 0, and
						// later code treats that pair as having no previous entry.
						if (dsExercice.Tables[0].Rows.Count > 0)
						{
							v_Code_Journal = dsExercice.Tables[0].Rows[0][StringTable.StringPool.GetString(23601)].ToString().TrimEnd();
							v_Code_Variable = dsExercice.Tables[0].Rows[0][StringTable.StringPool.GetString(507556)].ToString().TrimEnd();
							v_Piece = Convert.ToInt64(
								dsExercice.Tables[0].Rows[0][StringTable.StringPool.GetString(26560)]
								);
							v_Solde = Convert.ToDouble(
								dsExercice.Tables[0].Rows[0][StringTable.StringPool.GetString(60299)]
								);
							v_Date = Convert.ToDateTime(
								dsExercice.Tables[0].Rows[0][StringTable.StringPool.GetString(33195)]
								);
						}

						DataTable d_comptesClients;
						DataTable d_journalsClotureOuvertureEx;
						d_comptesClients = dsExercice.Tables[1];
						d_journalsClotureOuvertureEx = dsExercice.Tables[2];
						// Both combo tables must have rows, because row 0 of each is used later as
						// the default selection.
						if (d_comptesClients.Rows.Count == 0)
						{
							MercatorApi.Api.SafeRollback(
								tran
								);
							Dialogs.Stop(
								string.Format(
									_Divers.Iif_langue(
										Globals.Langue,
										StringTable.StringPool.GetString(507577),
										StringTable.StringPool.GetString(507612),
										StringTable.StringPool.GetString(507659)
										),
									Globals.ParamsMap[StringTable.StringPool.GetString(420306)]
									)
								);
							NotifyExercisesForm();
							return false;
						}
						if (d_journalsClotureOuvertureEx.Rows.Count == 0)
						{
							MercatorApi.Api.SafeRollback(
								tran
								);
							Dialogs.Stop(
								string.Format(
									_Divers.Iif_langue(
										Globals.Langue,
										StringTable.StringPool.GetString(507708),
										StringTable.StringPool.GetString(507765),
										StringTable.StringPool.GetString(507838)
										),
									Globals.ParamsMap[StringTable.StringPool.GetString(420306)]
									)
								);
							NotifyExercisesForm();
							return false;
						}

						bool modePreciseLastExercice;
						// Precise mode needs all five conditions. Because && stops at the first
						// false test, row 0 of table 3 is read only when the version is at least
						// 830 and the pooled parameter matches.
						if (
							Globals.VersionNumber >= 830
							&& Globals.ParamsMap[StringTable.StringPool.GetString(81408)] == StringTable.StringPool.GetString(10951)
							&& Convert.ToBoolean(dsExercice.Tables[3].Rows[0][StringTable.StringPool.GetString(507909)])
							&& startDate.Month == 1
							&& startDate.Day == 1
							)
						{
							modePreciseLastExercice = true;
						}
						else
						{
							modePreciseLastExercice = false;
						}

						using (AccountingClotProvForm f = new AccountingClotProvForm(
							startDate,
							modePreciseLastExercice,
							exercice.NumericId
							))
						{
							string montantFormat;
							// The amount format replaces a pooled token in CptaBasePict. With
							// DEC_DEV_C 0 the token is removed; with 2 it becomes a pooled prefix
							// followed by two copies of another pooled string.
							montantFormat = Globals.CptaBasePict.Replace(
								StringTable.StringPool.GetString(507942),
								Globals.DEC_DEV_C == 0
								? ""
								: StringTable.StringPool.GetString(4744) + MercatorApi.Api.Replicate(StringTable.StringPool.GetString(4747), Globals.DEC_DEV_C)
								);

							// When a previous entry exists, its journal, piece, balance and date
							// prefill the dialog and its piece becomes the number. Otherwise the
							// number comes from GetNextNumber on the first journal row and the
							// start date.
							if (
								v_Code_Journal != ""
								&& v_Piece > 0
								)
							{
								f.TopFirstTextBox.Text =
									v_Code_Journal + StringTable.StringPool.GetString(9625) + v_Code_Variable;
								f.TopFirstRightTextBox.Text =
									v_Piece.ToString();
								f.TopThirdTextBox.Text = v_Solde.ToString(
									montantFormat
									);
								// The date pattern depends on DateMdyFlag, and the invariant
								// culture keeps the separators the same under any regional
								// setting.
								f.TopSecondRightTextBox.Text = v_Date.ToString(
									Globals.DateMdyFlag ? StringTable.StringPool.GetString(446004) : StringTable.StringPool.GetString(445983),
									DateTimeFormatInfo.InvariantInfo
									);
								f.AmountInput.Value = v_Piece;
							}
							else
							{
								f.AmountInput.Value = _Divers.GetNextNumber(d_journalsClotureOuvertureEx.Rows[0], startDate);
							}

							// DataSource is set after the member names, and SelectedValue is set
							// only after the rows are bound, so the default value can be matched
							// against them.
							f.AccountComboBox.DisplayMembers = StringTable.StringPool.GetString(507949);
							f.AccountComboBox.DisplayMember = StringTable.StringPool.GetString(23601);
							f.AccountComboBox.ValueMember = StringTable.StringPool.GetString(23601);
							f.AccountComboBox.DataSource = d_journalsClotureOuvertureEx;
							f.AccountComboBox.SelectedValue = d_journalsClotureOuvertureEx.Rows[0][StringTable.StringPool.GetString(23601)].ToString();
							f.DateBox.Value = startDate;
							f.ValueTextBox.Text = totalRes.ToString(montantFormat);
							// The result account follows the same rounded-sign rule as the checks
							// above, and ApplyLookup is called right after the text is set.
							f.TargetSignatureBox.Text = Math.Round(totalRes, Globals.DEC_DEV_C) >= 0 ? Globals.ParamsMap[StringTable.StringPool.GetString(420306)] : Globals.ParamsMap[StringTable.StringPool.GetString(420323)];
							f.TargetSignatureBox.ApplyLookup();
							f.TypeComboBox.DisplayMember = StringTable.StringPool.GetString(23616);
							f.TypeComboBox.ValueMember = StringTable.StringPool.GetString(4610);
							f.TypeComboBox.DataSource = d_comptesClients;
							f.TypeComboBox.SelectedValue = d_comptesClients.Rows[0][StringTable.StringPool.GetString(4610)];

							if (f.ShowDialog(Globals.iw) != DialogResult.OK)
							{
								MercatorApi.Api.SafeRollback(
									tran
									);
								NotifyExercisesForm();
								return false;
							}

							// The temporary parameter setup is done on the same connection and
							// transaction before the wait window and the entry query.
							MercatorApi.Api.CreateSqlTmpParam(
								conn.Connection,
								tran
								);
							// Each return after this point calls WaitClear before rolling back,
							// and the success path clears it after the commit.
							RennoRio.Wait.WaitStatic.WaitWindow(
								MercatorApi.Api.Iif_langue(
									Globals.Langue,
									4
									)
								);

							cmd.Parameters.Clear();
							// The same previous-entry test as in the dialog setup chooses the
							// query. With a previous entry, a pooled placeholder is removed or
							// filled depending on option 46543, and the journal (Char) and piece
							// are added to cmd directly.
							if (v_Code_Journal != "" && v_Piece > 0)
							{
								cmd.CommandText = StringTable.StringPool.GetString(507972);

								if (!Globals.OptionsValue.Contains(StringTable.StringPool.GetString(46543)))
								{
									cmd.CommandText = cmd.CommandText.Replace(
										StringTable.StringPool.GetString(508478),
										""
										);
								}
								else
								{
									cmd.CommandText = cmd.CommandText.Replace(
										StringTable.StringPool.GetString(508478),
										StringTable.StringPool.GetString(508507)
										);
								}

								cmd.Parameters.AddWithValue(
										StringTable.StringPool.GetString(508703),
										v_Code_Journal
										).SqlDbType = SqlDbType.Char;
								cmd.Parameters.AddWithValue(
										StringTable.StringPool.GetString(508722),
										v_Piece
									);
							}
							else
							{
								cmd.CommandText = StringTable.StringPool.GetString(508737);
							}
							// Two fragments are always appended: one formatted with the database
							// name and a parameter value, then a fixed one.
							cmd.CommandText += string.Format(
									StringTable.StringPool.GetString(508850),
									Globals.DatabaseNameValue,
									Globals.ParamsMap[StringTable.StringPool.GetString(249840)]
								);
							cmd.CommandText += StringTable.StringPool.GetString(508939);

							List<MercatorApi.MercatorSqlParam> lmp_params;
							lmp_params = new List<MercatorApi.MercatorSqlParam>();

							lmp_params.Add(
								new MercatorApi.MercatorSqlParam(
									StringTable.StringPool.GetString(58931),
									(object) exercice.NumericId,
									SqlDbType.TinyInt
									)
								);
							// When the sequence box is checked, one more fragment is appended,
							// along with two parameters: the day before the start date and the
							// start date's year.
							if (f.ChangeSequenceCheckBox.Checked)
							{
								cmd.CommandText += StringTable.StringPool.GetString(508984);
								lmp_params.Add(
									new MercatorApi.MercatorSqlParam(
										StringTable.StringPool.GetString(509830),
										startDate.AddDays(-1)
										)
									);
								lmp_params.Add(
									new MercatorApi.MercatorSqlParam(
										StringTable.StringPool.GetString(507537),
										startDate.Year
										)
									);
							}

							if (f.ExtraCheckBox.Checked)
							{
								cmd.CommandText += StringTable.StringPool.GetString(509853);
							}
							dsExercice = MercatorApi.Api.Zselect(
									conn.Connection,
									cmd,
									lmp_params
								);
							if (dsExercice == null)
							{
								RennoRio.Wait.WaitStatic.WaitClear();
								MercatorApi.Api.SafeRollback(
									tran
									);
								NotifyExercisesForm();
								return false;
							}

							string v_Compta_Got_Journal;
							long v_Compta_Got_Piece;

							v_Compta_Got_Journal = "";
							v_Compta_Got_Piece = 0;

							// The entry is built only when table 0 returns rows. Otherwise the
							// journal stays "" and the piece stays 0, and the final statement
							// still runs with those values.
							if (dsExercice.Tables[0].Rows.Count > 0)
							{
								// The engine is opened on the journal selected in the dialog in
								// the PreliminaryClosing context; a null Data aborts the
								// procedure.
								using (RennoRio.Engine.Cpta.BookingEngine bookingEngine = RennoRio.Engine.Cpta.BookingEngine.Open(
									4,
									f.AccountComboBox.SelectedValue.ToString(),
									false,
									null,
									RennoRio.Engine.Cpta.BookingEngine.ContextEnum.PreliminaryClosing
									))
								{
									if (bookingEngine.Data == null)
									{
										RennoRio.Wait.WaitStatic.WaitClear();
										MercatorApi.Api.SafeRollback(
											tran
											);
										Dialogs.Stop(
											_Divers.Iif_langue(
												Globals.Langue,
												StringTable.StringPool.GetString(510129),
												StringTable.StringPool.GetString(510184),
												StringTable.StringPool.GetString(510249)
												)
											);
										return false;
									}

									RennoRio.Sig.SigBase sigCustomers;
									RennoRio.Sig.SigBase sigSuppliers;
									RennoRio.Sig.SigBase sigGeneral;
									sigCustomers = RennoRio.Sig._SigsStatic.SigByModule(
										RennoRio.Sig._SigEnum.CLI
										);
									sigSuppliers = RennoRio.Sig._SigsStatic.SigByModule(
										RennoRio.Sig._SigEnum.FOU
										);
									sigGeneral = RennoRio.Sig._SigsStatic.SigByModule(
										RennoRio.Sig._SigEnum.GEN
										);

									RennoRio.Wait.WaitStatic.WaitWindow(
										MercatorApi.Api.Iif_langue(
											Globals.Langue,
											6
											)
										);
									// Balances are rounded first, and zero results are skipped.
									// For example, with 2 decimals, 10.004, 0.003 and -5 give
									// lines of 10.00 and -5.00 only.
									foreach (DataRow dr in dsExercice.Tables[0].Rows)
									{
										double dDebCre;
										dDebCre = Math.Round(
											Convert.ToDouble(dr[StringTable.StringPool.GetString(60299)]),
											Globals.DEC_DEV_C
											);
										if (dDebCre != 0)
										{
											int t;
											t = bookingEngine.AppendLine();
											// The account column is picked in order: column 83528
											// with the CLI sig, else column 83541 with the FOU
											// sig, else column 83515 with the GEN sig. The first
											// two also copy column 83515 into column 72144 of the
											// line.
											if (dr[StringTable.StringPool.GetString(83528)] != DBNull.Value)
											{
												bookingEngine.InsertAccount(
													sigCustomers,
													dr[StringTable.StringPool.GetString(83528)].ToString(),
													bookingEngine.LIGNES_C.Rows[t]
													);
												// errorMessage is checked right after each
												// InsertAccount, and the message shown appends the
												// failing account code after the pooled separator.
												if (!String.IsNullOrEmpty(bookingEngine.errorMessage))
												{
													RennoRio.Wait.WaitStatic.WaitClear();
													MercatorApi.Api.SafeRollback(
														tran
														);
													Dialogs.Stop(
														_Divers.Iif_langue(
															Globals.Langue,
															StringTable.StringPool.GetString(510306),
															StringTable.StringPool.GetString(510357),
															StringTable.StringPool.GetString(510402)
															) + dr[StringTable.StringPool.GetString(83528)].ToString() + StringTable.StringPool.GetString(5503) + bookingEngine.errorMessage
														);
													NotifyExercisesForm();
													return false;
												}
												bookingEngine.LIGNES_C.Rows[t][StringTable.StringPool.GetString(72144)] = dr[StringTable.StringPool.GetString(83515)];
											}
											else if (dr[StringTable.StringPool.GetString(83541)] != DBNull.Value)
											{
												bookingEngine.InsertAccount(
													sigSuppliers,
													dr[StringTable.StringPool.GetString(83541)].ToString(),
													bookingEngine.LIGNES_C.Rows[t]
													);
												if (!String.IsNullOrEmpty(bookingEngine.errorMessage))
												{
													RennoRio.Wait.WaitStatic.WaitClear();
													MercatorApi.Api.SafeRollback(
														tran
														);
													Dialogs.Stop(
														_Divers.Iif_langue(
															Globals.Langue,
															StringTable.StringPool.GetString(510449),
															StringTable.StringPool.GetString(510500),
															StringTable.StringPool.GetString(510557)
															) + dr[StringTable.StringPool.GetString(83541)].ToString() + StringTable.StringPool.GetString(5503) + bookingEngine.errorMessage
														);
													NotifyExercisesForm();
													return false;
												}
												bookingEngine.LIGNES_C.Rows[t][StringTable.StringPool.GetString(72144)] = dr[StringTable.StringPool.GetString(83515)];
											}
											else
											{
												bookingEngine.InsertAccount(
													sigGeneral,
													dr[StringTable.StringPool.GetString(83515)].ToString(),
													bookingEngine.LIGNES_C.Rows[t]
													);
												if (!String.IsNullOrEmpty(bookingEngine.errorMessage))
												{
													RennoRio.Wait.WaitStatic.WaitClear();
													MercatorApi.Api.SafeRollback(
														tran
														);
													Dialogs.Stop(
														_Divers.Iif_langue(
															Globals.Langue,
															StringTable.StringPool.GetString(510614),
															StringTable.StringPool.GetString(510663),
															StringTable.StringPool.GetString(510732)
															) + dr[StringTable.StringPool.GetString(83515)].ToString() + StringTable.StringPool.GetString(5503) + bookingEngine.errorMessage
														);
													NotifyExercisesForm();
													return false;
												}
											}
											// The amount column holds the magnitude and the side
											// code holds the sign: non-positive values take the
											// 30349 code and positive ones the 29574 code. For
											// example, -150.256 with 2 decimals is stored as
											// 150.26 with the 30349 code. The marker -1 sets these
											// lines apart from the result line.
											bookingEngine.LIGNES_C.Rows[t][StringTable.StringPool.GetString(60286)] = Math.Abs(dDebCre);
											bookingEngine.LIGNES_C.Rows[t][StringTable.StringPool.GetString(30338)] = dDebCre <= 0 ? StringTable.StringPool.GetString(30349) : StringTable.StringPool.GetString(29574);
											bookingEngine.LIGNES_C.Rows[t][StringTable.StringPool.GetString(60851)] = -1;
										}
									}

									// No result line is added when the rounded total is zero,
									// negative zero included. Otherwise one GEN line carries the
									// dialog's account, the absolute rounded total, the same side
									// rule, and the marker -2.
									if (
										Math.Round(totalRes, Globals.DEC_DEV_C) != 0
										)
									{
										int v;
										v = bookingEngine.AppendLine();

										bookingEngine.InsertAccount(
											sigGeneral,
											f.TargetSignatureBox.Text,
											bookingEngine.LIGNES_C.Rows[v]
										);
										if (!String.IsNullOrEmpty(bookingEngine.errorMessage))
										{
											RennoRio.Wait.WaitStatic.WaitClear();
											MercatorApi.Api.SafeRollback(
												tran
											);
											Dialogs.Stop(
													_Divers.Iif_langue(
														Globals.Langue,
														StringTable.StringPool.GetString(510614),
														StringTable.StringPool.GetString(510663),
														StringTable.StringPool.GetString(510732)
														) + f.TargetSignatureBox.Text + StringTable.StringPool.GetString(5503) + bookingEngine.errorMessage
												);
											NotifyExercisesForm();
											return false;
										}

										bookingEngine.LIGNES_C.Rows[v][StringTable.StringPool.GetString(60286)] = Math.Abs(
											Math.Round(
												totalRes,
												Globals.DEC_DEV_C
												)
											);
										bookingEngine.LIGNES_C.Rows[v][StringTable.StringPool.GetString(30338)] = Math.Round(
											totalRes,
											Globals.DEC_DEV_C
											) <= 0
											? StringTable.StringPool.GetString(30349)
											: StringTable.StringPool.GetString(29574);
										bookingEngine.LIGNES_C.Rows[v][StringTable.StringPool.GetString(60851)] = -2;
									}

									// Analytical lines exist only when option 46543 is set. They
									// come from table 1 of the entry query, skip zero balances,
									// and take the section from column 510781 and the analytical
									// code from column 72461.
									if (Globals.OptionsValue.Contains(StringTable.StringPool.GetString(46543)))
									{
										foreach (DataRow dr in dsExercice.Tables[1].Rows)
										{
											double dDebCre;
											dDebCre = Math.Round(
												Convert.ToDouble(dr[StringTable.StringPool.GetString(60299)]),
												Globals.DEC_DEV_C
											);
											if (dDebCre != 0)
											{
												int section;
												section = Convert.ToInt32(dr[StringTable.StringPool.GetString(510781)]);
												int anaLine;
												anaLine = bookingEngine.AppendLineAna(
													section,
													null
												);
												bookingEngine.InsertAnaFull(
													dr[StringTable.StringPool.GetString(72461)].ToString(),
													bookingEngine.LIGNES_C_ANA.Rows[anaLine],
													section
												);
												if (!String.IsNullOrEmpty(bookingEngine.errorMessage))
												{
													RennoRio.Wait.WaitStatic.WaitClear();
													MercatorApi.Api.SafeRollback(
														tran
													);
													Dialogs.Stop(
														_Divers.Iif_langue(
															Globals.Langue,
															StringTable.StringPool.GetString(510794),
															StringTable.StringPool.GetString(510845),
															StringTable.StringPool.GetString(510902)
															) + dr[StringTable.StringPool.GetString(72461)].ToString() + StringTable.StringPool.GetString(5503) + bookingEngine.errorMessage
													);
													NotifyExercisesForm();
													return false;
												}

												bookingEngine.LIGNES_C_ANA.Rows[anaLine][StringTable.StringPool.GetString(60286)] = Math.Abs(dDebCre);
												bookingEngine.LIGNES_C_ANA.Rows[anaLine][StringTable.StringPool.GetString(30338)] = dDebCre <= 0 ? StringTable.StringPool.GetString(30349) : StringTable.StringPool.GetString(29574);
												bookingEngine.LIGNES_C_ANA.Rows[anaLine][StringTable.StringPool.GetString(60851)] = -1;
											}
										}
									}

									// When the SEQUENC field equals 2, every line's reference is
									// set to the dialog description, cut to the length of field
									// 274489 in the engine's field list.
									if (Convert.ToInt32(bookingEngine.SEQUENC[StringTable.StringPool.GetString(30371)]) == 2)
									{
										int L_Reference = Globals.EngineCptaInstance.FieldListLignes[StringTable.StringPool.GetString(274489)].Length;
										foreach (DataRow lineRow in bookingEngine.LIGNES_C.Rows)
										{
											lineRow[StringTable.StringPool.GetString(30386)] = MercatorApi.Api.Left(f.DescriptionTextBox.Text, L_Reference);
										}
									}

									bookingEngine.PIEDS_C[StringTable.StringPool.GetString(70151)] = f.TypeComboBox.SelectedValue.ToString();
									bookingEngine.PIEDS_C[StringTable.StringPool.GetString(33195)] = f.DateBox.Value;
									bookingEngine.PIEDS_C[StringTable.StringPool.GetString(30407)] = f.DescriptionTextBox.Text;

									// A positive number from the dialog becomes the first piece
									// number. The lock command is attached only when there was no
									// previous entry (v_Piece 0), and it uses that number and the
									// engine's journal.
									if (f.AmountInput.Value > 0)
									{
										bookingEngine.FirstPieceNumber = f.AmountInput.Value;
										if (v_Piece == 0)
										{
											bookingEngine.LockCommand = new SqlCommand(StringTable.StringPool.GetString(510957));
											bookingEngine.LockCommand.Parameters.AddWithValue(StringTable.StringPool.GetString(511078), bookingEngine.FirstPieceNumber);
											bookingEngine.LockCommand.Parameters.AddWithValue(StringTable.StringPool.GetString(58946), bookingEngine.Journal);
										}
									}

									// ValidateAndSave receives the shared connection and
									// transaction; a false result shows the engine's errorMessage
									// and rolls back.
									if (!bookingEngine.ValidateAndSave(
										false,
										false,
										conn,
										tran,
										false
										)
										)
									{
										RennoRio.Wait.WaitStatic.WaitClear();
										MercatorApi.Api.SafeRollback(
											tran
										);
										Dialogs.Stop(
											_Divers.Iif_langue(
												Globals.Langue,
												StringTable.StringPool.GetString(511093),
												StringTable.StringPool.GetString(511150),
												StringTable.StringPool.GetString(511205)
												)
											+ StringTable.StringPool.GetString(5503) + bookingEngine.errorMessage
										);
										NotifyExercisesForm();
										return false;
									}
									// The saved journal and piece are captured for the final
									// statement; they stay "" and 0 when no entry was built.
									v_Compta_Got_Journal = bookingEngine.Journal;
									v_Compta_Got_Piece = bookingEngine.Piece;
								}
							}

							cmd.Parameters.Clear();
							// The same token replacement as before is applied here, but it
							// collapses 9 copies instead of 8. The fragment for option 46543 is
							// added only when that option is set, and a closing fragment is always
							// appended.
							cmd.CommandText = StringTable.StringPool.GetString(511286).Replace(
								StringTable.StringPool.GetString(113273),
								StringTable.StringPool.GetString(113282)
							).Replace(
								StringTable.StringPool.GetString(5503) + MercatorApi.Api.Replicate(StringTable.StringPool.GetString(113282), 9),
								StringTable.StringPool.GetString(5503)
							);
							if (Globals.OptionsValue.Contains(StringTable.StringPool.GetString(46543)))
							{
								cmd.CommandText += StringTable.StringPool.GetString(517820);
							}
							cmd.CommandText += StringTable.StringPool.GetString(518394);

							cmd.Parameters.AddWithValue(
								StringTable.StringPool.GetString(58946),
								v_Compta_Got_Journal
								).SqlDbType = SqlDbType.Char;
							cmd.Parameters.AddWithValue(
								StringTable.StringPool.GetString(58963),
								v_Compta_Got_Piece
							);
							cmd.Parameters.AddWithValue(
								StringTable.StringPool.GetString(58931),
								exercice.NumericId
								).SqlDbType = SqlDbType.TinyInt;

							// ZstoperrorString1 is set to localized text with a pooled token
							// removed, just before SqlExec runs the final statement.
							MercatorApi.Api.ZstoperrorString1 = _Divers.Iif_langue(
								Globals.Langue,
								StringTable.StringPool.GetString(518457),
								StringTable.StringPool.GetString(518492),
								StringTable.StringPool.GetString(518533)
								).Replace(
								StringTable.StringPool.GetString(518576),
								""
							);
							// cmd still carries the connection and transaction it was created
							// with, so this statement runs inside the same transaction.
							if (!MercatorApi.Api.SqlExec(
								cmd
								))
							{
								RennoRio.Wait.WaitStatic.WaitClear();
								MercatorApi.Api.SafeRollback(
									tran
								);
								NotifyExercisesForm();
								return false;
							}

							// The commit happens only here, after every check, dialog, save and
							// the final statement have succeeded; the flag is set once the wait
							// window is cleared.
							tran.Commit();
							RennoRio.Wait.WaitStatic.WaitClear();
							exercisesFormNeeded = true;
						}
					}
				}
			}

			int v_AnIntitulecolonne;
			// The aggregate is computed over every row of CptaExercicesTable, since the filter is
			// empty.
			v_AnIntitulecolonne = Convert.ToInt32(
				Globals.CptaExercicesTable.Compute(StringTable.StringPool.GetString(74385), "")
				);

			// Ids below the aggregate minus one offer to chain. For example, with an aggregate of
			// 5, id 3 prompts for id 4, while id 4 takes the else branch.
			if (exercice.NumericId < (v_AnIntitulecolonne - 1))
			{
				Dialogs.Stop(
					string.Format(
						_Divers.Iif_langue(
							Globals.Langue,
							StringTable.StringPool.GetString(518581),
							StringTable.StringPool.GetString(518751),
							StringTable.StringPool.GetString(518883)
							),
						exercice.Lib
						)
					);

				string v_sUlt;
				// The label of the next exercise is looked up with a filter that puts id + 1 into
				// the pooled format.
				v_sUlt = MercatorController.xFunctions.xLookupLocalString(
					Globals.CptaExercicesTable,
					string.Format(
						StringTable.StringPool.GetString(519043),
						(exercice.NumericId + 1)
						),
					StringTable.StringPool.GetString(23616)
					);

				if (Dialogs.AnswerYesNo(
					string.Format(
						_Divers.Iif_langue(
							Globals.Langue,
							StringTable.StringPool.GetString(519058),
							StringTable.StringPool.GetString(519192),
							StringTable.StringPool.GetString(519319)
							),
						v_sUlt
						)
					)
					)
				{
					bool b_ExerciceCree;
					// The recursive call passes a non-zero id, so it skips the selection dialog
					// and runs every check again in its own transaction; a false result from it
					// makes this call return false too.
					b_ExerciceCree = CloseExerciseChain(
							exercice.NumericId + 1
						);

					if (!b_ExerciceCree)
					{
						NotifyExercisesForm();
						return false;
					}
				}
				else
				{
					NotifyExercisesForm();
				}
			}
			else
			{
				NotifyExercisesForm();
				Dialogs.Stop(
					string.Format(
						_Divers.Iif_langue(
							Globals.Langue,
							StringTable.StringPool.GetString(519440),
							StringTable.StringPool.GetString(519565),
							StringTable.StringPool.GetString(519678)
							),
						exercice.Lib
						)
					);
			}

			return true;
		}
		#endregion

	}

}
