/*
 * Turns the form's loaded data set into VAT results and acts on them. Table 0 rows are grouped by
 * EEC country into rate and amount pairs, and the declaration for the form's period is posted
 * through a parameterized SQL command. A draft booking is built from table 1 rows plus optional
 * adjustment and base lines, and action buttons open existing bookings. Submit and booking
 * generation both finish by processing the same fidu action, and they rely on class state held
 * elsewhere: dataSet, periodFrom, periodEnd, adjustmentAmount and baseAmount.
 */
#region Using Directives
using System ;
using System.Collections.Generic ;
using System.Data ;
using System.Data.SqlClient ;
using System.Windows.Forms ;

using MercatorController;
using RennoRio.Engine.Cpta ;
using RennoRio.Sig ;
using RennoRio._BaseClasses ;
using RennoRio._Dialogs ;
using RennoRio.Forms.Booking ;

using Dialogs2;
#endregion

namespace RennoRio.Forms.Accounting
{
	public partial class AccoutingTvaDeclForm : BaseForm, IPreviousFiduString
	{
		/// <summary>
		/// For each enum value, selects that country's table 0 rows in sorted order and pairs each
		/// one with a companion row keyed by the text after the first four characters of the sort
		/// column. Either amount falls back to a second column when the first is DBNull. A pair is
		/// dropped when both amounts round to zero at two decimals, so a country with no nonzero
		/// pair gets no dictionary key at all.
		/// </summary>
		private Dictionary<EecCountryEnum, List<AccoutingTvaDeclForm.TvaAmounts>> BuildEntriesByCountry()
		{
			Dictionary<EecCountryEnum, List<AccoutingTvaDeclForm.TvaAmounts>> dictionary = new Dictionary<EecCountryEnum, List<AccoutingTvaDeclForm.TvaAmounts>>();
			foreach (EecCountryEnum eecCountryEnum in (EecCountryEnum[])Enum.GetValues(typeof(EecCountryEnum)))
			{
				string expression = string.Format(StringPool.GetString(1312489), eecCountryEnum);
				string sort = StringPool.GetString(74378);
				foreach (DataRow dataRow in dataSet.Tables[0].Select(expression, sort))
				{
					double rowAmount = Convert.ToDouble(dataRow[StringPool.GetString(1301905)] == DBNull.Value ? dataRow[StringPool.GetString(60299)] : dataRow[StringPool.GetString(1301905)]);
					// matchingRows[0] is read without checking the count, so the companion lookup
					// must return at least one row or an IndexOutOfRangeException ends the build.
					DataRow[] matchingRows = dataSet.Tables[0].Select(string.Format(StringPool.GetString(1312524), eecCountryEnum, dataRow[StringPool.GetString(74378)].ToString().Substring(4)));
					double matchingAmount = Convert.ToDouble(matchingRows[0][StringPool.GetString(1301905)] != DBNull.Value ? matchingRows[0][StringPool.GetString(1301905)] : matchingRows[0][StringPool.GetString(60299)]);
					if (Math.Round(rowAmount, 2) != 0.0 || Math.Round(matchingAmount, 2) != 0.0)
					{
                        // The rate is the suffix after the first four characters divided by ten: a
                        // suffix of "210" gives 21.0. A non-numeric suffix makes the conversion
                        // throw.
                        AccoutingTvaDeclForm.TvaAmounts item = new AccoutingTvaDeclForm.TvaAmounts(Convert.ToDouble(dataRow[StringPool.GetString(74378)].ToString().Substring(4)) / 10.0, rowAmount, matchingAmount);
						// The list is created on the first kept pair, so every key present has at
						// least one entry.
						if (!dictionary.ContainsKey(eecCountryEnum))
						{
                            List<AccoutingTvaDeclForm.TvaAmounts> value = new List<AccoutingTvaDeclForm.TvaAmounts>();
							dictionary.Add(eecCountryEnum, value);
						}
						dictionary[eecCountryEnum].Add(item);
					}
				}
			}
			return dictionary;
		}
		private void HandleSubmitClick(object sender, EventArgs e)
		{
			// Nothing is sent to the database unless the user answers yes to the localized prompt.
			if (!Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1326813), StringPool.GetString(1326902), StringPool.GetString(1326977))))
			{
				return;
			}
			string cmdText = StringPool.GetString(1327107);
			using (SqlCommand sqlCommand = new SqlCommand(cmdText))
			{
				sqlCommand.Parameters.Add(StringPool.GetString(1190770), SqlDbType.Char, 6).Value = periodFrom;
				sqlCommand.Parameters.Add(StringPool.GetString(1190791), SqlDbType.Char, 6).Value = periodEnd;
				// The export button is disabled and the fidu action processed only when SqlExec
				// reports success; on failure the form is left as it was.
				if (MercatorApi.Api.SqlExec(Globals.RepDataValue, sqlCommand))
				{
					this.buttonExport.Enabled = false;
                    Dialogs.Stop(MercatorApi.Api.Iif_langue(Globals.Langue, 14));
					MultiStatic.ProcessFiduAction(this, FiduActionTypes.DECLAR_TVA);
				}
			}
		}
		private void HandleGenerateBookingClick(object sender, EventArgs e)
		{
			RennoRio._Dialogs.DialogAskPieceRet dialogAskPieceRet = Dialogs.AskJournal(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1327261), StringPool.GetString(1327302), StringPool.GetString(1327357)), RennoRio._Dialogs.AskPieceEnum.C, 4, false, StringPool.GetString(1327394));
			if (dialogAskPieceRet == null)
			{
				return;
			}
			// If Data is null the engine is disposed here and no lines are built. Otherwise the
			// engine is handed to BookingForm and is not disposed in this method.
			BookingEngine bookingEngine = RennoRio.Engine.Cpta.BookingEngine.Open(4, dialogAskPieceRet.Journal, false, "", RennoRio.Engine.Cpta.BookingEngine.ContextEnum.VatMO);
			if (bookingEngine.Data == null)
			{
				bookingEngine.Dispose();
				return;
			}
			SigBase sig = RennoRio.Sig._SigsStatic.SigByModule(RennoRio.Sig._SigEnum.GEN);
			// Each table 1 row becomes one line holding the absolute amount rounded to DEC_DEV_C
			// decimals. The side code is the first one for a positive rounded amount and the
			// second for zero or negative; for example, -40.006 at two decimals stores 40.01 with
			// the second code.
			foreach (DataRow row in dataSet.Tables[1].Rows)
			{
				int lineIndex = bookingEngine.AppendLine();
				DataRow dataRow = bookingEngine.LIGNES_C.Rows[lineIndex];
				bool accountInserted = bookingEngine.InsertAccount(sig, row[StringPool.GetString(27826)].ToString(), dataRow);
				dataRow[StringPool.GetString(60286)] = Math.Round(Math.Abs(Convert.ToDouble(row[StringPool.GetString(60299)])), Globals.DEC_DEV_C);
				dataRow[StringPool.GetString(30338)] = (Math.Round(Convert.ToDouble(row[StringPool.GetString(60299)]), Globals.DEC_DEV_C) > 0.0 ? StringPool.GetString(30349) : StringPool.GetString(29574));
			}
			// The adjustment line is skipped when its rounded amount is zero or no account is
			// configured. Its sign mapping is the reverse of the table rows: a positive amount
			// takes the code that table rows use for negatives.
			if (Math.Round(adjustmentAmount, Globals.DEC_DEV_C) != 0.0 && Globals.ParamsMap[StringPool.GetString(1327443)] != "")
			{
				int lineIndex = bookingEngine.AppendLine();
				DataRow adjustmentLine = bookingEngine.LIGNES_C.Rows[lineIndex];
				bool accountInserted = bookingEngine.InsertAccount(sig, Globals.ParamsMap[StringPool.GetString(1327443)], adjustmentLine);
				adjustmentLine[StringPool.GetString(60286)] = Math.Round(Math.Abs(adjustmentAmount), Globals.DEC_DEV_C);
				adjustmentLine[StringPool.GetString(30338)] = (Math.Round(adjustmentAmount, Globals.DEC_DEV_C) > 0.0 ? StringPool.GetString(29574) : StringPool.GetString(30349));
			}
			// The sign of the rounded baseAmount chooses which configured account key is used, so
			// positive and negative bases post to different accounts. The line is skipped when
			// that account entry is empty.
			if (Math.Round(baseAmount, Globals.DEC_DEV_C) != 0.0 && Globals.ParamsMap[(Math.Round(baseAmount, Globals.DEC_DEV_C) < 0.0) ? StringPool.GetString(1327481) : StringPool.GetString(1327460)] != "")
			{
				int lineIndex = bookingEngine.AppendLine();
				DataRow baseLine = bookingEngine.LIGNES_C.Rows[lineIndex];
				bool accountInserted = bookingEngine.InsertAccount(sig, Globals.ParamsMap[(Math.Round(baseAmount, Globals.DEC_DEV_C) < 0.0) ? StringPool.GetString(1327481) : StringPool.GetString(1327460)], baseLine);
				baseLine[StringPool.GetString(60286)] = Math.Round(Math.Abs(baseAmount), Globals.DEC_DEV_C);
				baseLine[StringPool.GetString(30338)] = (Math.Round(baseAmount, Globals.DEC_DEV_C) < 0.0 ? StringPool.GetString(29574) : StringPool.GetString(30349));
			}
			// Totals are recomputed only after every line has been appended, before the engine is
			// shown.
			bool amountsUpdated = bookingEngine.UpdateAmounts();
            BookingForm bookingForm = new BookingForm(StringPool.GetString(420442) + dialogAskPieceRet.Journal, RennoRio.Forms.Booking.BookingClasses.BookingFormMode.Normal, bookingEngine, "");
			bookingForm.Show(Globals.iw);
			MultiStatic.ProcessFiduAction(this, FiduActionTypes.DECLAR_TVA);
		}
		private void HandleDeclarationTypeChanged(object sender, EventArgs e)
		{
			short num = 0;
			if (this.comboBoxCountry.SelectedValue != null)
			{
				num = Convert.ToInt16(this.comboBoxCountry.SelectedValue);
			}
			// Only a selected value of 1 enables the count. Any other value, including no
			// selection (treated as 0), resets it to zero so a stale count is not kept.
			this.employeeCountInput.Enabled = (num == 1);
			if (num != 1 && this.employeeCountInput.Value != 0)
			{
				this.employeeCountInput.Value = 0;
			}
		}
		private void HandleShowBookingClick(object sender, EventArgs e)
		{
            // The sender must be an ActionButton or the cast throws. The journal number is looked
            // up from the button's Code, then passed with Index, Code and Id to open the existing
            // booking.
            AccoutingTvaDeclForm.ActionButton actionButton = (AccoutingTvaDeclForm.ActionButton)sender;
			int journalNumberFromName = MercatorController.xFunctions.xLookUpInt(StringPool.GetString(26678), StringPool.GetString(94174), actionButton.Code, StringPool.GetString(69816));
			Globals.MainInstance.ShowBookingExisting(journalNumberFromName, actionButton.Index, actionButton.Code, actionButton.Id, "", "");
		}
	}
}
