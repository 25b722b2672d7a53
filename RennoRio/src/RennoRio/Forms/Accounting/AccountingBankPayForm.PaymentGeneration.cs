/*
 * Turns the checked rows of bankPayData into payment orders and accounting bookings, all inside
 * one SQL transaction. After an optional cancel hook, an open non-historic
 * AccountingBankVirementForm check and the AllocationDialog, each checked row of table 0 is
 * matched against the checked rows of table 1 that share its account type and section. Type 2 rows
 * give one payment per item, with negative items absorbed as offsets, while type 3 rows give a
 * single summed payment. Each payment is inserted with the one reused command and recorded in
 * lAmountsTable. lAmountsTable is then grouped by account and number into one BookingEngine entry
 * per group. The commit happens only after every step succeeds, and each failure after the
 * transaction starts rolls back and returns.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Windows.Forms;
using Dialogs2;
using MercatorApi;
using MercatorController;
using RennoRio.Engine.Cpta;
using RennoRio.Interfaces;
using RennoRio.Sig;
using RennoRio.Validators;
using RennoRio._BaseClasses;

namespace RennoRio.Forms.Accounting
{
	public partial class AccountingBankPayForm : BaseForm, IPrintableForm, IStandardPrintableForm
	{
		#region Methods
		/// <summary>
		/// Every return before BeginTransaction leaves the database untouched, and every failing
		/// return after it rolls back through SafeRollback or RollbackAndClose, so a run either
		/// saves all of its payments and bookings or none of them.
		/// </summary>
		private void GeneratePayments(object sender, EventArgs e)
		{
			BeforeGenerateEventArgs lArgs;
			// With no handler attached, generation always proceeds; a handler cancels by setting
			// CancelGenerate on the args it receives.
			if (beforeGenerateHandler != null)
			{
				lArgs = new BeforeGenerateEventArgs();
				beforeGenerateHandler(this, lArgs);
				if (lArgs.CancelGenerate)
				{
					return;
				}
			}
			DataTable lBankMoTable;
			bool lbBankMoError;
			MercatorSqlConnection liConnection;
			DataTable lAmountsTable;
			StringBuilder lSbBankMoN;
			SqlTransaction liTransaction;
			string lsCommandText;
			SqlCommand liCommand;
			Dictionary<string, string> lDicBankMoNums;
			int lnRowCount;
			int lnBankMoType;
			int lnBankMoAccountType;
			string lsBankMoSection;
			int lnPayCount;
			DataTable lSectionsTable;
			//See if the payment module is open
			foreach (Form lForm in Application.OpenForms)
			{
				// Only the first open, non-historic transfer form matters: it is asked to close,
				// and if it is still visible afterwards (its close did not happen) generation
				// stops; otherwise the loop ends and generation continues.
				if (lForm is AccountingBankVirementForm && !((AccountingBankVirementForm)lForm).isHistoric)
				{
					lForm.BringToFront();
					lForm.Close();
					if (!lForm.Visible)
					{
						break;
					}
					return;
				}
			}
			lBankMoTable = null;
			// The dialog gets the StringPool 33167 value from the first row of table 0, so table 0
			// must hold at least one row or this line throws.
			using (AllocationDialog loAllocationDialog = new AllocationDialog(bankPayData.Tables[0].Rows[0][StringPool.GetString(33167)].ToString(), bankAccountFilter))
			{
				loAllocationDialog.ShowDialog(Globals.ScreenWindow);
				if (loAllocationDialog.DialogResult != DialogResult.OK)
				{
					//User cancelled
					return;
				}
				// The allocation table outlives the dialog and is the pool that FindMatchingRow
				// draws from for every payment below.
				lBankMoTable = loAllocationDialog.AllocationTable;
			}
			// Despite its name, this flag becomes true once at least one payment has been
			// inserted; it later decides between the "no operation" message and reopening the
			// transfer form.
			lbBankMoError = false;
			liConnection = new MercatorSqlConnection(Globals.RepDataValue, true);
			// A failed connection ends the handler without any message.
			if (liConnection.Connection == null)
			{
				return;
			}
			// One row is added per inserted payment, in this column order (string, string, int,
			// string, double, double, string); the Rows.Add calls below pass their values in
			// exactly this order.
			lAmountsTable = new DataTable();
			lAmountsTable.Columns.Add(StringPool.GetString(27826), typeof(string));
			lAmountsTable.Columns.Add(StringPool.GetString(30407), typeof(string));
			lAmountsTable.Columns.Add(StringPool.GetString(30352), typeof(int));
			lAmountsTable.Columns.Add(StringPool.GetString(114998), typeof(string));
			lAmountsTable.Columns.Add(StringPool.GetString(60299), typeof(double));
			lAmountsTable.Columns.Add(StringPool.GetString(1063770), typeof(double));
			lAmountsTable.Columns.Add(StringPool.GetString(1059712), typeof(string));
			// Collects one text per table-0 row whose items could not be paid; the Contains checks
			// below keep a row from being listed twice.
			lSbBankMoN = new StringBuilder();
			// All inserts, updates and bookings share this transaction, which is committed only
			// near the end of the method.
			liTransaction = liConnection.Connection.BeginTransaction();
			try
			{
				lsCommandText = StringPool.GetString(1059733);
				liCommand = new SqlCommand(lsCommandText, liConnection.Connection, liTransaction);
				try
				{
					// This first statement is the only one whose failure is handled by
					// SafeRollback plus an explicit close instead of RollbackAndClose.
					if (!Api.SqlExec(liCommand))
					{
						Api.SafeRollback(liTransaction);
						liConnection.Connection.Close();
						liConnection.Connection.Dispose();
						return;
					}
					// Maps a key to an 8-digit number; the first payment for a key fetches the
					// number from the database and later payments with the same key reuse it, so
					// they share one number.
					lDicBankMoNums = new Dictionary<string, string>();
					// The progress size counts the checked rows, matching the increment that only
					// checked rows perform below.
					lnRowCount = bankPayData.Tables[0].Select("Chk_O=1").Length;
					Progress.ProgressCreate(lnRowCount);
					foreach (DataRow lRow in bankPayData.Tables[0].Rows)
					{
						if (Convert.ToBoolean(lRow["Chk_O"]))
						{
							Progress.ProgressIncrement(1);
							// Type 2 is handled per item and type 3 as one grouped payment; a
							// checked row of any other type is passed over with no message.
							lnBankMoType = Convert.ToInt32(lRow[StringPool.GetString(1093055)]);
							lnBankMoAccountType = Convert.ToInt32(lRow[StringPool.GetString(30352)]);
							lsBankMoSection = lRow[StringPool.GetString(114998)].ToString();
							if (lnBankMoType == 2)
							{
								foreach (DataRow lMoRow in bankPayData.Tables[1].Rows)
								{
									StringBuilder lSbNotes = new StringBuilder();
									StringBuilder lSbChrono = new StringBuilder();
									StringBuilder lSbComm = new StringBuilder();
									// When "ök" is true the StringPool 1063770 value is split off:
									// for a value of 100 and 4 in that column, the balance is 96
									// and the unpaid part 4; with "ök" false the balance is 100
									// and the unpaid part 0.
									double lnBalance = Convert.ToDouble(lMoRow[StringPool.GetString(60299)]) - (Convert.ToBoolean(lMoRow["ök"]) ? Convert.ToDouble(lMoRow[StringPool.GetString(1063770)]) : 0d);
									double lnUnpaid = Convert.ToBoolean(lMoRow["ök"]) ? Convert.ToDouble(lMoRow[StringPool.GetString(1063770)]) : 0d;
									if (Convert.ToBoolean(lMoRow["Chk_O"]))
									{
										if (Convert.ToInt32(lMoRow[StringPool.GetString(30352)]) == lnBankMoAccountType)
										{
											// Items whose rounded balance is zero or negative
											// never start a payment here; they can only be
											// absorbed as offsets by the inner loop.
											if (lMoRow[StringPool.GetString(114998)].ToString() == lsBankMoSection && !(Math.Round(lnBalance, decimalPlaces) <= 0d))
											{
												DateTime liBankMoExpiryDate;
												// With "ök" true and a ccEchéance after 1900-01-01,
												// that date is used, else "Date"; Ech_Typ days are
												// then subtracted, so a date 10 days ahead with
												// Ech_Typ 3 gives 7 days ahead.
												if (Convert.ToBoolean(lMoRow["ök"]) && Convert.ToDateTime(lMoRow["ccEchéance"]) > new DateTime(1900, 1, 1))
												{
													liBankMoExpiryDate = Convert.ToDateTime(lMoRow["ccEchéance"]).Date.AddDays(-Convert.ToInt32(lMoRow["Ech_Typ"]));
												}
												else
												{
													liBankMoExpiryDate = Convert.ToDateTime(lMoRow["Date"]).Date.AddDays(-Convert.ToInt32(lMoRow["Ech_Typ"]));
												}
												// A resulting date in the past is raised to today,
												// so no payment is dated earlier than today.
												if (liBankMoExpiryDate < DateTime.Today)
												{
													liBankMoExpiryDate = DateTime.Today;
												}
												// Notes and chrono text are only built for items
												// with a Relation; the chrono entry is fixed width
												// (Relation padded to 5, NoteN to 10, DocN to 10),
												// and the booking stage reads these 25 characters
												// back at the same offsets.
												if (lMoRow["Relation"].ToString() != "")
												{
													lSbNotes.Append(lMoRow[StringPool.GetString(9782)].ToString() + lMoRow["Relation"].ToString().PadRight(5) + lMoRow["NoteN"].ToString().PadLeft(10) + StringPool.GetString(10948));
													lSbChrono.Append(lMoRow["Relation"].ToString().PadRight(5) + lMoRow["NoteN"].ToString().PadLeft(10) + lMoRow["DocN"].ToString().PadRight(10) + StringPool.GetString(10948));
												}
												string lsRowComm = lRow[StringPool.GetString(135729)].ToString();
												string lsMoComm = lMoRow[StringPool.GetString(135729)].ToString();
												// The item's own text comes first, then the table-0
												// row's text, then the item's StringPool 30386
												// value; an empty string, "[N/D]" or "[N/A]" counts
												// as absent.
												if (lsMoComm != "" && lsMoComm != "[N/D]" && lsMoComm != "[N/A]")
												{
													lSbComm.Append(lsMoComm);
												}
												else if (lsRowComm != "" && lsRowComm != "[N/D]" && lsRowComm != "[N/A]")
												{
													lSbComm.Append(lsRowComm);
												}
												else
												{
													lSbComm.Append(lMoRow[StringPool.GetString(30386)].ToString());
												}
												// Second pass over table 1 that looks for offsets:
												// checked items not yet Décompté, with the same
												// account type and section and a negative rounded
												// balance.
												foreach (DataRow lLocalMoRow in bankPayData.Tables[1].Rows)
												{
													double lnCheckBalance = Convert.ToDouble(lLocalMoRow[StringPool.GetString(60299)]) - (Convert.ToBoolean(lLocalMoRow["ök"]) ? Convert.ToDouble(lLocalMoRow[StringPool.GetString(1063770)]) : 0d);
													if (Convert.ToBoolean(lLocalMoRow["Chk_O"]))
													{
														if (!Convert.ToBoolean(lLocalMoRow["Décompté"]))
														{
															if (Convert.ToInt32(lLocalMoRow[StringPool.GetString(30352)]) == lnBankMoAccountType)
															{
																if (lLocalMoRow[StringPool.GetString(114998)].ToString() == lsBankMoSection)
																{
																	if (!(Math.Round(lnCheckBalance, decimalPlaces) >= 0d))
																	{
																		// An offset is taken only while its size stays
																		// strictly below the running balance, so the balance
																		// stays positive: 96 with a -30 item becomes 66, and
																		// a later -70 item is then refused because 66 is not
																		// above 70.
																		if (Math.Round(lnBalance, decimalPlaces) > -Math.Round(lnCheckBalance, decimalPlaces))
																		{
																			// ConnexeKey ties the offset to this item's DocN; it
																			// is only marked Décompté after the payment insert
																			// succeeds.
																			lLocalMoRow["ConnexeKey"] = lMoRow["DocN"];
																			lnBalance += lnCheckBalance;
																			lnUnpaid += Convert.ToBoolean(lLocalMoRow["ök"]) ? Convert.ToDouble(lLocalMoRow[StringPool.GetString(1063770)]) : 0d;
																			if (lLocalMoRow["Relation"].ToString() != "")
																			{
																				lSbNotes.Append(lLocalMoRow[StringPool.GetString(9782)].ToString() + lLocalMoRow["Relation"].ToString().PadRight(5) + lLocalMoRow["NoteN"].ToString().PadLeft(10) + StringPool.GetString(10948));
																				lSbChrono.Append(lLocalMoRow["Relation"].ToString().PadRight(5) + lLocalMoRow["NoteN"].ToString().PadLeft(10) + lLocalMoRow["DocN"].ToString().PadRight(10) + StringPool.GetString(10948));
																			}
																			// When the text starts with either StringPool prefix
																			// it is kept as one value for the insert, so no
																			// further item text is appended to it.
																			if (!lSbComm.ToString().StartsWith(StringPool.GetString(548350)) && !lSbComm.ToString().StartsWith(StringPool.GetString(250438)))
																			{
																				lSbComm.Append(StringPool.GetString(5243) + lLocalMoRow[StringPool.GetString(30386)].ToString());
																			}
																		}
																	}
																}
															}
														}
													}
												}
												// The row returned, or null, decides whether a
												// payment is made at all; with null the item goes to
												// the not-paid branch.
												DataRow liBankMoAccountRow = FindMatchingRow(lBankMoTable, lnBalance);
												if (Math.Round(lnBalance, decimalPlaces) > 0d && liBankMoAccountRow != null)
												{
													// The amount is taken off the chosen allocation
													// row's StringPool 847860 value, and the reduced
													// value stays in the allocation table for the next
													// lookup.
													liBankMoAccountRow[StringPool.GetString(847860)] = Convert.ToDouble(liBankMoAccountRow[StringPool.GetString(847860)]) - lnBalance;
													lbBankMoError = true;
													//Insertion du rgt
													liCommand.CommandText = StringPool.GetString(1094193);
													liCommand.Parameters.Add(new SqlParameter(StringPool.GetString(93455), liBankMoAccountRow[StringPool.GetString(27826)])).SqlDbType = SqlDbType.Char;
													liCommand.Parameters.Add(new SqlParameter(StringPool.GetString(85175), liBankMoExpiryDate));
													liCommand.Parameters.Add(new SqlParameter(StringPool.GetString(94209), DateTime.Today));
													liCommand.Parameters.Add(new SqlParameter(StringPool.GetString(1095161), lRow[StringPool.GetString(1055435)])).SqlDbType = SqlDbType.Char;
													liCommand.Parameters.Add(new SqlParameter(StringPool.GetString(85226), lnBalance));
													liCommand.Parameters.Add(new SqlParameter(StringPool.GetString(253326), bankPayData.Tables[0].Rows[0][StringPool.GetString(33167)])).SqlDbType = SqlDbType.Char;
													liCommand.Parameters.Add(new SqlParameter(StringPool.GetString(1095184), lRow[StringPool.GetString(17453)])).SqlDbType = SqlDbType.Char;
													liCommand.Parameters.Add(new SqlParameter(StringPool.GetString(1095205), lRow[StringPool.GetString(1093479)])).SqlDbType = SqlDbType.Char;
													liCommand.Parameters.Add(new SqlParameter(StringPool.GetString(1095224), lRow[StringPool.GetString(1093496)])).SqlDbType = SqlDbType.Char;
													liCommand.Parameters.Add(new SqlParameter(StringPool.GetString(1095243), lRow[StringPool.GetString(1093513)])).SqlDbType = SqlDbType.Char;
													liCommand.Parameters.Add(new SqlParameter(StringPool.GetString(1039718), lnBankMoAccountType));
													liCommand.Parameters.Add(new SqlParameter(StringPool.GetString(117788), lsBankMoSection)).SqlDbType = SqlDbType.Char;
													liCommand.Parameters.Add(new SqlParameter(StringPool.GetString(1061307), lRow[StringPool.GetString(72163)]));
													// A prefixed text is passed whole with the flag set
													// and three empty fields; any other text is cut into
													// consecutive chunks of 53, 53, 35 and 35
													// characters.
													if ((lSbComm.ToString().StartsWith(StringPool.GetString(548350)) || lSbComm.ToString().StartsWith(StringPool.GetString(250438))) && lSbComm.ToString() != "[N/D]" && lSbComm.ToString() != "[N/A]")
													{
														liCommand.Parameters.Add(new SqlParameter(StringPool.GetString(85279), true));
														liCommand.Parameters.Add(new SqlParameter(StringPool.GetString(1061322), lSbComm.ToString())).SqlDbType = SqlDbType.Char;
														liCommand.Parameters.Add(new SqlParameter(StringPool.GetString(1061341), "")).SqlDbType = SqlDbType.Char;
														liCommand.Parameters.Add(new SqlParameter(StringPool.GetString(1095264), "")).SqlDbType = SqlDbType.Char;
														liCommand.Parameters.Add(new SqlParameter(StringPool.GetString(1095283), "")).SqlDbType = SqlDbType.Char;
													}
													else
													{
														liCommand.Parameters.Add(new SqlParameter(StringPool.GetString(85279), false));
														// Each Remove drops the part just passed, bounded by
														// the builder's length: 150 characters give 53, 53,
														// 35 and a last field of 9, and anything past 176
														// characters is left out.
														liCommand.Parameters.Add(new SqlParameter(StringPool.GetString(1061322), Api.Left(lSbComm.ToString(), 53))).SqlDbType = SqlDbType.Char;
														lSbComm.Remove(0, Api.Min(lSbComm.Length, 53));
														liCommand.Parameters.Add(new SqlParameter(StringPool.GetString(1061341), Api.Left(lSbComm.ToString(), 53))).SqlDbType = SqlDbType.Char;
														lSbComm.Remove(0, Api.Min(lSbComm.Length, 53));
														liCommand.Parameters.Add(new SqlParameter(StringPool.GetString(1095264), Api.Left(lSbComm.ToString(), 35))).SqlDbType = SqlDbType.Char;
														lSbComm.Remove(0, Api.Min(lSbComm.Length, 35));
														liCommand.Parameters.Add(new SqlParameter(StringPool.GetString(1095283), Api.Left(lSbComm.ToString(), 35))).SqlDbType = SqlDbType.Char;
													}
													liCommand.Parameters.Add(new SqlParameter(StringPool.GetString(1061360), lSbNotes.ToString())).SqlDbType = SqlDbType.Char;
													liCommand.Parameters.Add(new SqlParameter(StringPool.GetString(1061383), lSbChrono.ToString())).SqlDbType = SqlDbType.Char;
													liCommand.Parameters.Add(new SqlParameter(StringPool.GetString(1095302), Globals.ParamsMap[StringPool.GetString(249840)] != StringPool.GetString(361300) ? StringPool.GetString(1095322) : StringPool.GetString(1095315))).SqlDbType = SqlDbType.Char;
													// True when the first table-0 row's StringPool 33167
													// value differs from the global parameter or the
													// row's StringPool 1055435 value fails
													// ControlValidator.CheckIbanBic.
													liCommand.Parameters.Add(new SqlParameter(StringPool.GetString(1095329), bankPayData.Tables[0].Rows[0][StringPool.GetString(33167)].ToString() != Globals.ParamsMap[StringPool.GetString(67324)] || !ControlValidator.CheckIbanBic(lRow[StringPool.GetString(1055435)].ToString())));
													string lsChrono;
													// In one mode the key is the allocation row's value
													// alone; in the other the date is appended, so two
													// payments from the same row dated today and
													// tomorrow get two numbers instead of sharing one.
													if (Globals.Params[StringPool.GetString(249840)] != StringPool.GetString(361300))
													{
														lsChrono = liBankMoAccountRow[StringPool.GetString(27826)].ToString();
													}
													else
													{
														lsChrono = liBankMoAccountRow[StringPool.GetString(27826)].ToString() + liBankMoExpiryDate.ToShortDateString();
													}
													if (lDicBankMoNums.ContainsKey(lsChrono))
													{
														liCommand.Parameters.Add(new SqlParameter(StringPool.GetString(245657), lDicBankMoNums[lsChrono])).SqlDbType = SqlDbType.Char;
													}
													else
													{
														// The number is read inside the transaction and
														// padded with zeros to 8 characters, so a value of
														// 123 becomes 00000123.
														SqlCommand liCheckCommand = new SqlCommand(string.Format(StringPool.GetString(1060065), Globals.DatabaseNameValue));
														try
														{
															DataSet liCheckDataSet = Api.Zselect(liConnection.Connection, liCheckCommand, new List<MercatorSqlParam>(), liTransaction);
															// A failed lookup rolls back every payment already
															// inserted in this run.
															if (liCheckDataSet == null)
															{
																RollbackAndClose(liTransaction, liConnection.Connection);
																return;
															}
															string lsBankMoN = liCheckDataSet.Tables[0].Rows[0][StringPool.GetString(1060132)].ToString().PadLeft(8, '0');
															liCommand.Parameters.Add(new SqlParameter(StringPool.GetString(245657), lsBankMoN)).SqlDbType = SqlDbType.Char;
															lDicBankMoNums.Add(lsChrono, lsBankMoN);
														}
														finally
														{
															liCheckCommand.Dispose();
														}
													}
													// Any failed insert undoes the whole run, including
													// payments inserted for earlier rows.
													if (!Api.SqlExec(liCommand))
													{
														RollbackAndClose(liTransaction, liConnection.Connection);
														return;
													}
													liCommand.Parameters.Clear();
													// The item and every offset whose ConnexeKey points
													// at its DocN become Décompté, which keeps them out
													// of later offset searches and selects them for the
													// update phase.
													lMoRow["Décompté"] = true;
													//Désignation des lignes qui seront contrepartie de l'acompte
													foreach (DataRow liLocalMoRow in bankPayData.Tables[1].Rows)
													{
														if (liLocalMoRow["ConnexeKey"].ToString() == lMoRow["DocN"].ToString())
														{
															liLocalMoRow["Décompté"] = true;
														}
													}
													// The number lookup cannot miss here, because the
													// key was either already present or was just added
													// above.
													lAmountsTable.Rows.Add(liBankMoAccountRow[StringPool.GetString(27826)], lDicBankMoNums[lsChrono], lnBankMoAccountType, lsBankMoSection, lnBalance, lnUnpaid, lSbChrono.ToString());
												}
												else
												{
													// The item is unchecked so later passes ignore it,
													// and the table-0 row is listed once in the not-paid
													// message.
													lMoRow["Chk_O"] = false;
													if (!lSbBankMoN.ToString().Contains(StringPool.GetString(1061406) + lRow[StringPool.GetString(114998)].ToString() + StringPool.GetString(5243) + lRow[StringPool.GetString(17453)].ToString()))
													{
														lSbBankMoN.Append(StringPool.GetString(1061406) + lRow[StringPool.GetString(114998)].ToString() + StringPool.GetString(5243) + lRow[StringPool.GetString(17453)].ToString());
													}
												}
											}
										}
									}
								}
							}
							else if (lnBankMoType == 3)
							{
								// Type 2 pays each item on its own; type 3 adds up all checked
								// items with the same account type and section into one payment,
								// offsets included.
								double lnBankMoDebit = 0d;
								double lnBankMoReevals = 0d;
								DateTime lIPayDate = DateTime.MinValue;
								StringBuilder lSbNotes = new StringBuilder();
								StringBuilder lSbChrono = new StringBuilder();
								StringBuilder lSbComm = new StringBuilder();
								foreach (DataRow lLocalMoRow in bankPayData.Tables[1].Rows)
								{
									if (Convert.ToBoolean(lLocalMoRow["Chk_O"]))
									{
										if (Convert.ToInt32(lLocalMoRow[StringPool.GetString(30352)]) == lnBankMoAccountType)
										{
											if (lLocalMoRow[StringPool.GetString(114998)].ToString() == lsBankMoSection)
											{
												// Items 100 ("ök" true, 4 in StringPool 1063770) and
												// -30 give a debit of 96 - 30 = 66 and revaluations
												// of 4.
												lnBankMoDebit += Convert.ToDouble(lLocalMoRow[StringPool.GetString(60299)]) - (Convert.ToBoolean(lLocalMoRow["ök"]) ? Convert.ToDouble(lLocalMoRow[StringPool.GetString(1063770)]) : 0d);
												lnBankMoReevals += Convert.ToBoolean(lLocalMoRow["ök"]) ? Convert.ToDouble(lLocalMoRow[StringPool.GetString(1063770)]) : 0d;
												DateTime lPayDate;
												if (Convert.ToBoolean(lLocalMoRow["ök"]) && Convert.ToDateTime(lLocalMoRow["ccEchéance"]) > new DateTime(1900, 1, 1))
												{
													lPayDate = Convert.ToDateTime(lLocalMoRow["ccEchéance"]);
												}
												else
												{
													lPayDate = Convert.ToDateTime(lLocalMoRow["Date"]);
												}
												// The comparison uses the date minus Ech_Typ, and
												// the value stored is that same offset date.
												// The date that results is then raised to today if
												// it is earlier.
												if (lPayDate.Date.AddDays(-Convert.ToInt32(lLocalMoRow["Ech_Typ"])) > lIPayDate)
												{
													lIPayDate = lPayDate.Date.AddDays(-Convert.ToInt32(lLocalMoRow["Ech_Typ"]));
												}
												// Item texts are joined with the StringPool 5243
												// separator, which is only inserted between items
												// and never before the first.
												lSbComm.Append((lSbComm.Length != 0 ? StringPool.GetString(5243) : "") + lLocalMoRow[StringPool.GetString(30386)].ToString());
												if (lLocalMoRow["Relation"].ToString() != "")
												{
													lSbNotes.Append(lLocalMoRow[StringPool.GetString(9782)].ToString() + lLocalMoRow["Relation"].ToString().PadRight(5) + lLocalMoRow["NoteN"].ToString().PadLeft(10) + StringPool.GetString(10948));
													lSbChrono.Append(lLocalMoRow["Relation"].ToString().PadRight(5) + lLocalMoRow["NoteN"].ToString().PadLeft(10) + lLocalMoRow["DocN"].ToString().PadRight(10) + StringPool.GetString(10948));
												}
											}
										}
									}
								}
								// When no item matched, the date is still DateTime.MinValue and
								// becomes today, but the zero debit then sends the row to the
								// not-paid branch.
								if (lIPayDate < DateTime.Today)
								{
									lIPayDate = DateTime.Today;
								}
								DataRow liBankMoAccountRow = FindMatchingRow(lBankMoTable, lnBankMoDebit);
								if (Math.Round(lnBankMoDebit, decimalPlaces) > 0d && liBankMoAccountRow != null)
								{
									liBankMoAccountRow[StringPool.GetString(847860)] = Convert.ToDouble(liBankMoAccountRow[StringPool.GetString(847860)]) - lnBankMoDebit;
									lbBankMoError = true;
									//Insertion du rgt
									liCommand.CommandText = StringPool.GetString(1094193);
									liCommand.Parameters.Add(new SqlParameter(StringPool.GetString(93455), liBankMoAccountRow[StringPool.GetString(27826)])).SqlDbType = SqlDbType.Char;
									liCommand.Parameters.Add(new SqlParameter(StringPool.GetString(85175), lIPayDate));
									liCommand.Parameters.Add(new SqlParameter(StringPool.GetString(94209), DateTime.Today));
									liCommand.Parameters.Add(new SqlParameter(StringPool.GetString(1095161), lRow[StringPool.GetString(1055435)])).SqlDbType = SqlDbType.Char;
									liCommand.Parameters.Add(new SqlParameter(StringPool.GetString(85226), lnBankMoDebit));
									liCommand.Parameters.Add(new SqlParameter(StringPool.GetString(253326), bankPayData.Tables[0].Rows[0][StringPool.GetString(33167)])).SqlDbType = SqlDbType.Char;
									liCommand.Parameters.Add(new SqlParameter(StringPool.GetString(1095184), lRow[StringPool.GetString(17453)])).SqlDbType = SqlDbType.Char;
									liCommand.Parameters.Add(new SqlParameter(StringPool.GetString(1095205), lRow[StringPool.GetString(1093479)])).SqlDbType = SqlDbType.Char;
									liCommand.Parameters.Add(new SqlParameter(StringPool.GetString(1095224), lRow[StringPool.GetString(1093496)])).SqlDbType = SqlDbType.Char;
									liCommand.Parameters.Add(new SqlParameter(StringPool.GetString(1095243), lRow[StringPool.GetString(1093513)])).SqlDbType = SqlDbType.Char;
									liCommand.Parameters.Add(new SqlParameter(StringPool.GetString(1039718), lnBankMoAccountType));
									liCommand.Parameters.Add(new SqlParameter(StringPool.GetString(117788), lsBankMoSection)).SqlDbType = SqlDbType.Char;
									liCommand.Parameters.Add(new SqlParameter(StringPool.GetString(1061307), lRow[StringPool.GetString(72163)]));
									// Unlike type 2, the prefix check reads the table-0 row's own
									// text; only when it is not prefixed are the joined item texts
									// cut into chunks.
									if ((lRow[StringPool.GetString(135729)].ToString().StartsWith(StringPool.GetString(548350)) || lRow[StringPool.GetString(135729)].ToString().StartsWith(StringPool.GetString(250438))) && lRow[StringPool.GetString(135729)].ToString() != "[N/D]" && lRow[StringPool.GetString(135729)].ToString() != "[N/A]")
									{
										liCommand.Parameters.Add(new SqlParameter(StringPool.GetString(85279), true));
										liCommand.Parameters.Add(new SqlParameter(StringPool.GetString(1061322), lRow[StringPool.GetString(135729)])).SqlDbType = SqlDbType.Char;
										liCommand.Parameters.Add(new SqlParameter(StringPool.GetString(1061341), "")).SqlDbType = SqlDbType.Char;
										liCommand.Parameters.Add(new SqlParameter(StringPool.GetString(1095264), "")).SqlDbType = SqlDbType.Char;
										liCommand.Parameters.Add(new SqlParameter(StringPool.GetString(1095283), "")).SqlDbType = SqlDbType.Char;
									}
									else
									{
										liCommand.Parameters.Add(new SqlParameter(StringPool.GetString(85279), false));
										liCommand.Parameters.Add(new SqlParameter(StringPool.GetString(1061322), Api.Left(lSbComm.ToString(), 53))).SqlDbType = SqlDbType.Char;
										lSbComm.Remove(0, Api.Min(lSbComm.Length, 53));
										liCommand.Parameters.Add(new SqlParameter(StringPool.GetString(1061341), Api.Left(lSbComm.ToString(), 53))).SqlDbType = SqlDbType.Char;
										lSbComm.Remove(0, Api.Min(lSbComm.Length, 53));
										liCommand.Parameters.Add(new SqlParameter(StringPool.GetString(1095264), Api.Left(lSbComm.ToString(), 35))).SqlDbType = SqlDbType.Char;
										lSbComm.Remove(0, Api.Min(lSbComm.Length, 35));
										liCommand.Parameters.Add(new SqlParameter(StringPool.GetString(1095283), Api.Left(lSbComm.ToString(), 35))).SqlDbType = SqlDbType.Char;
									}
									liCommand.Parameters.Add(new SqlParameter(StringPool.GetString(1061360), lSbNotes.ToString())).SqlDbType = SqlDbType.Char;
									liCommand.Parameters.Add(new SqlParameter(StringPool.GetString(1061383), lSbChrono.ToString())).SqlDbType = SqlDbType.Char;
									liCommand.Parameters.Add(new SqlParameter(StringPool.GetString(1095302), Globals.ParamsMap[StringPool.GetString(249840)] != StringPool.GetString(361300) ? StringPool.GetString(1095322) : StringPool.GetString(1095315))).SqlDbType = SqlDbType.Char;
									liCommand.Parameters.Add(new SqlParameter(StringPool.GetString(1095329), bankPayData.Tables[0].Rows[0][StringPool.GetString(33167)].ToString() != Globals.ParamsMap[StringPool.GetString(67324)] || !ControlValidator.CheckIbanBic(lRow[StringPool.GetString(1055435)].ToString())));
									string lsChrono;
									if (Globals.Params[StringPool.GetString(249840)] != StringPool.GetString(361300))
									{
										lsChrono = liBankMoAccountRow[StringPool.GetString(27826)].ToString();
									}
									else
									{
										lsChrono = liBankMoAccountRow[StringPool.GetString(27826)].ToString() + lIPayDate.ToShortDateString();
									}
									if (lDicBankMoNums.ContainsKey(lsChrono))
									{
										liCommand.Parameters.Add(new SqlParameter(StringPool.GetString(245657), lDicBankMoNums[lsChrono])).SqlDbType = SqlDbType.Char;
									}
									else
									{
										SqlCommand liCheckCommand = new SqlCommand(string.Format(StringPool.GetString(1060065), Globals.DatabaseNameValue));
										try
										{
											DataSet liCheckDataSet = Api.Zselect(liConnection.Connection, liCheckCommand, new List<MercatorSqlParam>(), liTransaction);
											if (liCheckDataSet == null)
											{
												RollbackAndClose(liTransaction, liConnection.Connection);
												return;
											}
											string lsBankMoN = liCheckDataSet.Tables[0].Rows[0][StringPool.GetString(1060132)].ToString().PadLeft(8, '0');
											liCommand.Parameters.Add(new SqlParameter(StringPool.GetString(245657), lsBankMoN)).SqlDbType = SqlDbType.Char;
											lDicBankMoNums.Add(lsChrono, lsBankMoN);
										}
										finally
										{
											liCheckCommand.Dispose();
										}
									}
									if (!Api.SqlExec(liCommand))
									{
										RollbackAndClose(liTransaction, liConnection.Connection);
										return;
									}
									liCommand.Parameters.Clear();
									lRow["Chk_O"] = true;
									//Désignation des lignes qui seront contrepartie de l'acompte
									foreach (DataRow liMoRow in bankPayData.Tables[1].Rows)
									{
										if (Convert.ToBoolean(liMoRow["Chk_O"]))
										{
											if (Convert.ToInt32(liMoRow[StringPool.GetString(30352)]) == lnBankMoAccountType)
											{
												if (liMoRow[StringPool.GetString(114998)].ToString() == lsBankMoSection)
												{
													liMoRow["Décompté"] = true;
												}
											}
										}
									}
									lAmountsTable.Rows.Add(liBankMoAccountRow[StringPool.GetString(27826)], lDicBankMoNums[lsChrono], lnBankMoAccountType, lsBankMoSection, lnBankMoDebit, lnBankMoReevals, lSbChrono.ToString());
								}
								else
								{
									// A type 3 row that could not be paid unchecks itself and all
									// its matching items before being listed in the message.
									lRow["Chk_O"] = false;
									foreach (DataRow liMoRow in bankPayData.Tables[1].Rows)
									{
										if (Convert.ToBoolean(liMoRow["Chk_O"]))
										{
											if (Convert.ToInt32(liMoRow[StringPool.GetString(30352)]) == lnBankMoAccountType)
											{
												if (liMoRow[StringPool.GetString(114998)].ToString() == lsBankMoSection)
												{
													liMoRow["Chk_O"] = false;
												}
											}
										}
									}
									if (!lSbBankMoN.ToString().Contains(StringPool.GetString(1061406) + lRow[StringPool.GetString(114998)].ToString() + StringPool.GetString(5243) + lRow[StringPool.GetString(17453)].ToString()))
									{
										lSbBankMoN.Append(StringPool.GetString(1061406) + lRow[StringPool.GetString(114998)].ToString() + StringPool.GetString(5243) + lRow[StringPool.GetString(17453)].ToString());
									}
								}
							}
						}
					}
					// Update phase: every table-1 row that is Décompté, or whose StringPool 24437
					// value is -1, and that has a Relation, is run through this command.
					liCommand.CommandText = StringPool.GetString(1095348);
					foreach (DataRow lPayRow in bankPayData.Tables[1].Rows)
					{
						int lnPayId = Convert.ToInt32(lPayRow[StringPool.GetString(24437)]);
						if (Convert.ToBoolean(lPayRow["Décompté"]) || lnPayId == -1)
						{
							if (lPayRow["Relation"].ToString() != "")
							{
								liCommand.Parameters.Add(new SqlParameter(StringPool.GetString(58931), lPayRow[StringPool.GetString(26547)])).SqlDbType = SqlDbType.TinyInt;
								liCommand.Parameters.Add(new SqlParameter(StringPool.GetString(58946), lPayRow["Relation"])).SqlDbType = SqlDbType.Char;
								liCommand.Parameters.Add(new SqlParameter(StringPool.GetString(58963), lPayRow["NoteN"]));
								liCommand.Parameters.Add(new SqlParameter(StringPool.GetString(83409), lPayRow["DocN"])).SqlDbType = SqlDbType.Char;
								// The value sent is therefore always 1: an id of -1 or 5 both go
								// out as 1.
								if (lnPayId != 1)
								{
									lnPayId = 1;
								}
								liCommand.Parameters.Add(new SqlParameter(StringPool.GetString(85336), lnPayId));
								if (!Api.SqlExec(liCommand))
								{
									RollbackAndClose(liTransaction, liConnection.Connection);
									return;
								}
								liCommand.Parameters.Clear();
							}
						}
					}
					// One last statement closes the database work; its failure also undoes the
					// whole run.
					liCommand.CommandText = StringPool.GetString(1095590);
					if (!Api.SqlExec(liCommand))
					{
						RollbackAndClose(liTransaction, liConnection.Connection);
						return;
					}
					// The progress display is only destroyed on this successful path; the early
					// returns above skip this call.
					Progress.ProgressDestroy();
				}
				finally
				{
					liCommand.Dispose();
				}
				lnPayCount = 0;
				// Distinct account and number pairs; each pair becomes one booking, so payments
				// that share a number are booked together.
				lSectionsTable = new DataView(lAmountsTable).ToTable(true, StringPool.GetString(27826), StringPool.GetString(30407));
				foreach (DataRow lSectionRow in lSectionsTable.Rows)
				{
					string lsAccountN = lSectionRow[StringPool.GetString(27826)].ToString();
					string lsNoteN = lSectionRow[StringPool.GetString(30407)].ToString();
					// Without a table-2 match, or with either account empty, the pair gets no
					// booking, even though its payments were inserted.
					DataRow[] lBankMoResultArray = bankPayData.Tables[2].Select(string.Format(StringPool.GetString(1037933), Api.UnquoteSql(lsAccountN)));
					if (lBankMoResultArray.Length != 0)
					{
						string lsBankAccount = lBankMoResultArray[0]["bndehors"].ToString();
						string lsCounterAccount = lBankMoResultArray[0][StringPool.GetString(1095644)].ToString();
						if (!(lsBankAccount == "") && !(lsCounterAccount == ""))
						{
							// The booking is opened on the same transaction, so its save below is
							// committed or undone together with the payments.
							BookingEngine oBkg = BookingEngine.OpenBooking(4, lsBankAccount, false, "", BookingEngine.ContextEnum.BankMO, liTransaction);
							try
							{
								if (!string.IsNullOrEmpty(oBkg.errorMessage))
								{
									RollbackAndClose(liTransaction, liConnection.Connection);
									Dialogs.Stop(lsBankAccount + ": " + oBkg.errorMessage);
									return;
								}
								string lsNum;
								// Depending on a global parameter and
								// ControlValidator.HasValidCheckDigit, the account is passed
								// through xFunctions.xIbanFromBban; lsNum is used both in the
								// header text and in the save-failure message.
								if (Globals.ParamsMap[StringPool.GetString(249840)] == StringPool.GetString(249857) && ControlValidator.HasValidCheckDigit(lsAccountN))
								{
									lsNum = xFunctions.xIbanFromBban(lsAccountN);
								}
								else
								{
									lsNum = lsAccountN;
								}
								oBkg.PIEDS_C[StringPool.GetString(30407)] = lsNum + ": " + lsNoteN;
								string lsAccountCurrencyN = bankPayData.Tables[0].Rows[0][StringPool.GetString(33167)].ToString();
								// Currency, rate and decimals are set on the header only when the
								// first row's StringPool 33167 value differs from the global one.
								if (lsAccountCurrencyN != Globals.ParamsMap[StringPool.GetString(67324)])
								{
									oBkg.PIEDS_C[StringPool.GetString(33167)] = lsAccountCurrencyN;
									// The stored rate is the inverse of xCours in inverted mode
									// and xCours itself otherwise. The rate is read for the
									// entry's own date.
									if (oBkg.converInv)
									{
										oBkg.PIEDS_C[StringPool.GetString(29513)] = 1d / xFunctions.xCours(lsAccountCurrencyN, Convert.ToDateTime(oBkg.PIEDS_C[StringPool.GetString(33195)]));
									}
									else
									{
										oBkg.PIEDS_C[StringPool.GetString(29513)] = xFunctions.xCours(lsAccountCurrencyN, Convert.ToDateTime(oBkg.PIEDS_C[StringPool.GetString(33195)]));
									}
									oBkg.PIEDS_C[StringPool.GetString(26571)] = decimalPlaces;
								}
								// lnTotal sums every line of this pair so that one counter line
								// can balance the entry.
								double lnTotal = 0d;
								int lnLineIndex;
								//Insertion des écritures
								foreach (DataRow lAmountRow in lAmountsTable.Select(string.Format(StringPool.GetString(1062952), Api.UnquoteSql(lsAccountN), Api.UnquoteSql(lsNoteN))))
								{
									lnLineIndex = oBkg.AppendLine();
									// The account of each line is resolved from the amount row's
									// account type; a resolution error rolls back the whole run.
									SigBase lSig = _SigsStatic.SigByAccountType(Convert.ToInt32(lAmountRow[StringPool.GetString(30352)]));
									oBkg.InsertAccount(lSig, lAmountRow[StringPool.GetString(114998)].ToString(), oBkg.LIGNES_C.Rows[lnLineIndex]);
									if (!string.IsNullOrEmpty(oBkg.errorMessage))
									{
										RollbackAndClose(liTransaction, liConnection.Connection);
										Dialogs.Stop(oBkg.errorMessage);
										return;
									}
									oBkg.LIGNES_C.Rows[lnLineIndex][StringPool.GetString(60286)] = lAmountRow[StringPool.GetString(60299)];
									// Payment lines and the counter line get different "Gc"
									// values.
									oBkg.LIGNES_C.Rows[lnLineIndex]["Gc"] = StringPool.GetString(30349);
									lnTotal += Convert.ToDouble(lAmountRow[StringPool.GetString(60299)]);
									// The memo batch is only built when the line's StringPool
									// 72163 flag is set and the amount row holds chrono text.
									if (Convert.ToBoolean(oBkg.LIGNES_C.Rows[lnLineIndex][StringPool.GetString(72163)]))
									{
										if (lAmountRow[StringPool.GetString(1059712)].ToString() != "")
										{
											StringBuilder lSbMemo = new StringBuilder();
											long lnSequenceN = 0L;
											// A sequence number is read inside the transaction and
											// is written into every memo statement and into the
											// line's N_Séquence.
											SqlCommand oCommand = new SqlCommand(StringPool.GetString(153529) + Globals.DatabaseNameValue + StringPool.GetString(1045258));
											try
											{
												oCommand.Transaction = liTransaction;
												DataSet loDs = Api.Zselect(liConnection.Connection, oCommand);
												if (loDs == null)
												{
													RollbackAndClose(liTransaction, liConnection.Connection);
													return;
												}
												lnSequenceN = Convert.ToInt64(loDs.Tables[0].Rows[0]["Xsequence"]);
											}
											finally
											{
												oCommand.Dispose();
											}
											lSbMemo.AppendLine(StringPool.GetString(1063025));
											lSbMemo.AppendLine(StringPool.GetString(1063088));
											lSbMemo.AppendLine(StringPool.GetString(1063125));
											lSbMemo.AppendFormat(StringPool.GetString(1063172), Globals.SpIdValue, Api.UnquoteSql(oBkg.EngineIdentifier + oBkg.LIGNES_C.Rows[lnLineIndex]["DocN"].ToString()), Api.UnquoteSql(lsBankAccount), 0, Api.UnquoteSql(oBkg.LIGNES_C.Rows[lnLineIndex]["DocN"].ToString()), lnSequenceN);
											// The chrono text is split on '/' and empty pieces are
											// skipped; each piece is read at offsets 0-5, 5-15
											// (trimmed) and 15-25, so it must be at least 25
											// characters long.
											string[] lsStructArray = lAmountRow[StringPool.GetString(1059712)].ToString().Split(new char[] { '/' });
											foreach (string item in lsStructArray)
											{
												if (item != "")
												{
													lSbMemo.AppendFormat(StringPool.GetString(1063172), Globals.SpIdValue, Api.UnquoteSql(oBkg.EngineIdentifier + oBkg.LIGNES_C.Rows[lnLineIndex]["DocN"].ToString()), Api.UnquoteSql(item.Substring(0, 5)), Api.UnquoteSql(item.Substring(5, 10).Trim()), Api.UnquoteSql(item.Substring(15, 10)), lnSequenceN);
													// For a foreign currency each item adds a further
													// statement and closing line to the batch.
													if (bankPayData.Tables[0].Rows[0][StringPool.GetString(33167)].ToString() != Globals.ParamsMap[StringPool.GetString(67324)].ToString())
													{
														lSbMemo.AppendFormat(StringPool.GetString(1063396), Api.UnquoteSql(item.Substring(0, 5)), Api.UnquoteSql(item.Substring(5, 10).Trim()), Api.UnquoteSql(item.Substring(15, 10)));
														lSbMemo.AppendLine(StringPool.GetString(1063592));
													}
												}
											}
											lSbMemo.AppendLine(StringPool.GetString(1063681));
											DataSet loMemoDs = null;
											// The whole batch runs as one query in the
											// transaction, and its first result row gives the
											// amount compared with the line below.
											SqlCommand oCommand2 = new SqlCommand(lSbMemo.ToString());
											try
											{
												oCommand2.Transaction = liTransaction;
												loMemoDs = Api.Zselect(liConnection.Connection, oCommand2);
											}
											finally
											{
												oCommand2.Dispose();
											}
											if (loMemoDs == null)
											{
												RollbackAndClose(liTransaction, liConnection.Connection);
												return;
											}
											// The line's foreign amount is the negated payment
											// amount, and the converted value is rate times that,
											// rounded to Globals.DEC_DEV_C: a rate of 1.1 and 66
											// give -72.6.
											double lnRate = oBkg.GetConversion(lnLineIndex);
											oBkg.LIGNES_C.Rows[lnLineIndex]["N_Séquence"] = lnSequenceN;
											oBkg.LIGNES_C.Rows[lnLineIndex]["DébitDev"] = -Convert.ToDouble(lAmountRow[StringPool.GetString(60299)]);
											oBkg.LIGNES_C.Rows[lnLineIndex][StringPool.GetString(60697)] = Math.Round(lnRate * -Convert.ToDouble(lAmountRow[StringPool.GetString(60299)]), Globals.DEC_DEV_C);
											double lnReevals = 0d;
											// A non-zero revaluation is stored negated in Reval,
											// its converted value goes to SoldeC, and CodeVal gets
											// a fixed-width text (sequence padded to 10, label to
											// 10, amount to 15).
											if (Math.Round(Convert.ToDouble(lAmountRow[StringPool.GetString(1063770)]), decimalPlaces) != 0d)
											{
												oBkg.LIGNES_C.Rows[lnLineIndex]["Reval"] = -Convert.ToDouble(lAmountRow[StringPool.GetString(1063770)]);
												lnReevals = Math.Round(lnRate * -Convert.ToDouble(lAmountRow[StringPool.GetString(1063770)]), Globals.DEC_DEV_C);
												oBkg.LIGNES_C.Rows[lnLineIndex]["SoldeC"] = lnReevals;
												oBkg.LIGNES_C.Rows[lnLineIndex]["CodeVal"] = string.Format(StringPool.GetString(1063783), lnSequenceN.ToString().PadLeft(10), Globals.ParamsMap[StringPool.GetString(274817)].PadRight(10), Api.Transform(lnReevals, StringPool.GetString(1063816)).PadLeft(15));
											}
											double lnMemoAmount = Convert.ToDouble(loMemoDs.Tables[0].Rows[0][StringPool.GetString(1063847)]);
											// For a foreign currency the line is recomputed and
											// compared with the memo amount plus the converted
											// revaluation; a value of 10.00 against 9.50 + 0.30
											// gives a difference of 0.20, which is added to
											// SoldeC.
											if (bankPayData.Tables[0].Rows[0][StringPool.GetString(33167)].ToString() != Globals.ParamsMap[StringPool.GetString(67324)].ToString())
											{
												oBkg.UpdateAmounts();
												if (Math.Round(Convert.ToDouble(oBkg.LIGNES_C.Rows[lnLineIndex][StringPool.GetString(60299)]), Globals.DEC_DEV_C) != Math.Round(lnMemoAmount + lnReevals, Globals.DEC_DEV_C))
												{
													double lnDiffDebit = Math.Round(Convert.ToDouble(oBkg.LIGNES_C.Rows[lnLineIndex][StringPool.GetString(60299)]) - (lnMemoAmount + lnReevals), Globals.DEC_DEV_C);
													oBkg.LIGNES_C.Rows[lnLineIndex]["SoldeC"] = Convert.ToDouble(oBkg.LIGNES_C.Rows[lnLineIndex]["SoldeC"]) + lnDiffDebit;
													// The sign of the difference picks one of two global
													// labels, and the CodeVal text is started or
													// extended with it.
													string lsMessageCurrency = Math.Round(lnDiffDebit, Globals.DEC_DEV_C) > 0d ? Globals.ParamsMap[StringPool.GetString(375823)] : Globals.ParamsMap[StringPool.GetString(375991)];
													if (oBkg.LIGNES_C.Rows[lnLineIndex]["CodeVal"].ToString() == "")
													{
														oBkg.LIGNES_C.Rows[lnLineIndex]["CodeVal"] = string.Format(StringPool.GetString(1063880), lnSequenceN.ToString().PadLeft(10), lsMessageCurrency.PadRight(10), Api.Transform(lnDiffDebit, StringPool.GetString(1063816)).PadLeft(15));
													}
													else
													{
														oBkg.LIGNES_C.Rows[lnLineIndex]["CodeVal"] = oBkg.LIGNES_C.Rows[lnLineIndex]["CodeVal"].ToString() + string.Format(StringPool.GetString(1063913), lsMessageCurrency.PadRight(10), Api.Transform(lnDiffDebit, StringPool.GetString(1063816)).PadLeft(15));
													}
												}
											}
										}
									}
								}
								// A zero total adds no counter line; otherwise the rounded total
								// is booked on the counter account with the general-module account
								// type.
								if (Math.Round(lnTotal, decimalPlaces) != 0d)
								{
									lnLineIndex = oBkg.AppendLine();
									SigBase lGenSig = _SigsStatic.SigByModule(_SigEnum.GEN);
									oBkg.InsertAccount(lGenSig, lsCounterAccount, oBkg.LIGNES_C.Rows[lnLineIndex]);
									if (!string.IsNullOrEmpty(oBkg.errorMessage))
									{
										Dialogs.Stop(oBkg.errorMessage);
										RollbackAndClose(liTransaction, liConnection.Connection);
										return;
									}
									oBkg.LIGNES_C.Rows[lnLineIndex][StringPool.GetString(60286)] = Math.Round(lnTotal, decimalPlaces);
									oBkg.LIGNES_C.Rows[lnLineIndex]["Gc"] = StringPool.GetString(29574);
								}
								oBkg.UpdateAmounts();
								// A failed save shows a message in the user's language with lsNum
								// and any engine error, then undoes the whole run.
								if (!oBkg.ValidateAndSave(false, false, liConnection, liTransaction, false))
								{
									Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(392870), StringPool.GetString(392929), StringPool.GetString(392996)) + StringPool.GetString(5503) + lsNum + (string.IsNullOrEmpty(oBkg.errorMessage) ? "" : StringPool.GetString(5503) + oBkg.errorMessage));
									RollbackAndClose(liTransaction, liConnection.Connection);
									return;
								}
								// Counts saved bookings for the final message; the engine is
								// closed on the transaction here and disposed in the finally
								// below.
								lnPayCount++;
								oBkg.Close(liConnection, liTransaction);
							}
							finally
							{
								if (oBkg != null)
								{
									oBkg.Dispose();
								}
							}
						}
					}
				}
				// The commit happens only after every payment, update and booking has succeeded.
				liTransaction.Commit();
				liConnection.Connection.Close();
				liConnection.Connection.Dispose();
				//Confirmation
				isLoaded = true;
				// The messages follow: none inserted, number of bookings saved, and the list of
				// rows left unpaid.
				if (!lbBankMoError)
				{
					Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Aucune opération n'a été exécutée.", "No operation was carried out.", "Geen enkele verrichting werd uitgevoerd."));
				}
				if (lnPayCount > 0)
				{
					Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Nombre d'ordres de paiement au : ", "Number of debit orders at : ", "Aantal overschrjversmachtigingen op : ") + lnPayCount + StringPool.GetString(4744));
				}
				if (lSbBankMoN.Length > 0)
				{
					Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Les postes n'ont pas été réglés (\n(Nécessitent un arbitrage ou possèdent plusieurs échéances):" + "\n", "The items were not paid (\n(Require an arbitration or have many expiry dates):" + "\n", "De poste moesten niet geschikt (\n(Required een arbitrage of hebben veel vervaldatum):" + "\n") + lSbBankMoN.ToString());
				}
				// The form closes first, and the transfer form is shown only when at least one
				// payment was inserted.
				Close();
				if (lbBankMoError)
				{
					AccountingBankVirementForm.ShowStatic(false);
				}
			}
			finally
			{
				// On an exception the transaction is disposed without a commit, so SqlTransaction
				// rolls its work back.
				if (liTransaction != null)
				{
					liTransaction.Dispose();
				}
			}
		}
		#endregion
	}
}
