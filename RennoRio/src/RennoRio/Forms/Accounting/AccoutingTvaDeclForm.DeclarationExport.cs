/*
 * Builds a declaration report from the form's period controls, option check box and data set rows,
 * and writes it to a file. When mossEnabled is set, it also writes a second file with per-country
 * amounts and checks it against a schema. ExportDeclaration starts from the header returned by
 * AccountingBilanForm.BuildReportHeader. It picks paths from one Globals.ParamsMap parameter:
 * either a fixed pooled prefix or Globals.RepDataValue plus a subfolder. On success it shows both
 * paths and calls MultiStatic.ProcessFiduAction; every failure path returns before that call.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Windows.Forms;
using MercatorController;
using RennoRio._BaseClasses;
using Dialogs2;

namespace RennoRio.Forms.Accounting
{
	public partial class AccoutingTvaDeclForm : BaseForm, IPreviousFiduString
	{
		/// <summary>
		/// Returns early without a dialog when the header builder gives null or a directory cannot
		/// be ensured. The identifier from the header becomes part of the output file name.
		/// </summary>
		private void ExportDeclaration() {
			string identifier;
			StringBuilder sb = AccountingBilanForm.BuildReportHeader(false, out identifier);
			if (sb == null)
				return;

			string outputFile;
			// The same parameter test appears again at 43 and 60. A missing key or any other value
			// selects the RepDataValue path, so both else branches build the same name.
			if (Globals.ParamsMap.ContainsKey(StringPool.GetString(1192595)))
			{
				if (Globals.Params[StringPool.GetString(1192595)] == StringPool.GetString(139437))
				{
					outputFile = StringPool.GetString(1146042) + identifier + StringPool.GetString(361271);
				}
				else
				{
					outputFile = Globals.RepDataValue + StringPool.GetString(1146071) + identifier + StringPool.GetString(361271);
				}
			}
			else
			{
				outputFile = Globals.RepDataValue + StringPool.GetString(1146071) + identifier + StringPool.GetString(361271);
			}

			if (!_Divers.EnsureDirectory(MercatorApi.Api.JustPath(outputFile)))
				return;

			// The extra folder under RepDataValue is only ensured in the RepDataValue mode,
			// because in the other mode spyFile starts with a fixed pooled prefix instead.
			if (mossEnabled)
			{
				if (!Globals.ParamsMap.ContainsKey(StringPool.GetString(1192595)) || Globals.Params[StringPool.GetString(1192595)] != StringPool.GetString(139437))
				{
					if (!_Divers.EnsureDirectory(Globals.RepDataValue + StringPool.GetString(1321566)))
						return;
				}
			}

			DateTime dt = DateTime.Now;
			string createDateTime = null;
			string spyDateTime = null;
			string spyFile = null;

			if (mossEnabled)
			{
				// The local timestamp is formatted with invariant culture, and its first 8
				// characters and the remainder go into the second file's name. The format must
				// therefore give at least 8 characters, or Substring(8) throws.
				createDateTime = dt.ToString(StringPool.GetString(139523), System.Globalization.DateTimeFormatInfo.InvariantInfo);
				// The same instant in UTC is used inside the second file's content, so the stamp
				// in its name and in its body can differ by the UTC offset.
				DateTime spyDt = dt.ToUniversalTime();
				spyDateTime = spyDt.ToString(StringPool.GetString(139523), System.Globalization.DateTimeFormatInfo.InvariantInfo);
				if (Globals.ParamsMap.ContainsKey(StringPool.GetString(1192595)) && Globals.Params[StringPool.GetString(1192595)] == StringPool.GetString(139437))
					spyFile = StringPool.GetString(1321581) + Globals.ParamIdentif[StringPool.GetString(1267366)] + StringPool.GetString(115331) + MercatorApi.Api.Left(createDateTime, 8) + StringPool.GetString(115331) + createDateTime.Substring(8) + StringPool.GetString(361271);
				else
					spyFile = Globals.RepDataValue + StringPool.GetString(1321616) + Globals.ParamIdentif[StringPool.GetString(1267366)] + StringPool.GetString(115331) + MercatorApi.Api.Left(createDateTime, 8) + StringPool.GetString(115331) + createDateTime.Substring(8) + StringPool.GetString(361271);
			}

			// A periodNumber above zero uses spinPeriodD and periodNumber; otherwise firstAmount
			// and netInputA fill the same two line templates. The combo's SelectedValue is
			// compared with two pooled strings to choose one of three labels, with the third as
			// the fallback.
			if (periodNumber.Value > 0)
			{
				sb.AppendFormat(StringPool.GetString(1323309), (((ListControl)comboBoxPeriod).SelectedValue.ToString() == StringPool.GetString(30349) ? StringPool.GetString(985937) : ((ListControl)comboBoxPeriod).SelectedValue.ToString() == StringPool.GetString(10200) ? StringPool.GetString(715991) : StringPool.GetString(424947)));
				sb.AppendLine(StringPool.GetString(1192733) + spinPeriodD.Value.ToString() + StringPool.GetString(1192754));
				sb.AppendLine(StringPool.GetString(1285466) + periodNumber.Value.ToString() + StringPool.GetString(1266566));
			}
			else
			{
				sb.AppendFormat(StringPool.GetString(1323430), (((ListControl)comboBoxPeriod).SelectedValue.ToString() == StringPool.GetString(30349) ? StringPool.GetString(985937) : ((ListControl)comboBoxPeriod).SelectedValue.ToString() == StringPool.GetString(10200) ? StringPool.GetString(715991) : StringPool.GetString(424947)));
				sb.AppendLine(StringPool.GetString(1192733) + firstAmount.Value.ToString() + StringPool.GetString(1192754));
				sb.AppendLine(StringPool.GetString(1285466) + netInputA.Value.ToString() + StringPool.GetString(1266566));
			}

			sb.AppendLine(StringPool.GetString(1192814));
			// These two lines are complementary: whichever way checkBoxOptionB is set, exactly one
			// of them receives the first flag string.
			sb.AppendLine(StringPool.GetString(1192843) + (checkBoxOptionB.Checked ? StringPool.GetString(4747) : StringPool.GetString(81429)) + StringPool.GetString(1192903));
			sb.AppendLine(StringPool.GetString(1192922) + (!checkBoxOptionB.Checked ? StringPool.GetString(4747) : StringPool.GetString(81429)) + StringPool.GetString(1192903));

			foreach (DataRow dr in dataSet.Tables[0].Select(StringPool.GetString(1312346), StringPool.GetString(74378)))
			{
				string field = dr[StringPool.GetString(74378)].ToString();
				if (field != StringPool.GetString(1321821)
					&& field != StringPool.GetString(1321826)
					&& field != StringPool.GetString(1307998)
					&& field != StringPool.GetString(1308008)
					&& field != StringPool.GetString(1321831)
					&& field != StringPool.GetString(1321836))
				{
					sb.AppendLine(StringPool.GetString(1193556) + field + StringPool.GetString(1193526) + MercatorApi.Api.Transform(Convert.ToDouble(dr[StringPool.GetString(1301905)] == DBNull.Value ? dr[StringPool.GetString(60299)] : dr[StringPool.GetString(1301905)]), StringPool.GetString(1193603)).Replace(StringPool.GetString(4744), StringPool.GetString(1283)) + StringPool.GetString(1193114));
				}
			}

			// Each computed box key loses its first character through Substring(1), so an empty
			// key would throw. Values are formatted like the table amounts above.
			foreach (KeyValuePair<string, double> p in ComputeDeclarationBoxes())
				sb.AppendLine(StringPool.GetString(1193556) + p.Key.Substring(1) + StringPool.GetString(1193526) + MercatorApi.Api.Transform(p.Value, StringPool.GetString(1193603)).Replace(StringPool.GetString(4744), StringPool.GetString(1283)) + StringPool.GetString(1193114));

			sb.AppendLine(StringPool.GetString(1194266));
			sb.AppendLine(StringPool.GetString(1194297));
			sb.AppendLine(StringPool.GetString(1194332));
			sb.AppendLine(StringPool.GetString(1194359));
			sb.AppendLine(StringPool.GetString(1148438));

			// The main file is written as UTF-8. Success is judged by FileExists after the write,
			// not by a return value.
			MercatorApi.Api.StrToFile(sb.ToString(), outputFile, System.Text.Encoding.UTF8);
			if (!MercatorApi.Api.FileExists(outputFile))
			{
				Dialogs.Stop(String.Format(StringPool.GetString(762085), outputFile));
				return;
			}

			// spyFile is non-null only when mossEnabled is set, so this whole block is skipped
			// otherwise.
			if (spyFile != null)
			{
				sb = new StringBuilder();
				sb.AppendLine(StringPool.GetString(1009494));
				sb.AppendLine(StringPool.GetString(1321841));
				sb.AppendLine(StringPool.GetString(1322113));
				// The UTC stamp is cut at positions 0–4, 4–6, 6–8, 8–10, 10–12 and 12–14, with
				// separator strings between the pieces. The format must give at least 14
				// characters.
				sb.AppendLine(StringPool.GetString(1322150) + MercatorApi.Api.Left(spyDateTime, 4) + StringPool.GetString(100433) + spyDateTime.Substring(4, 2) + StringPool.GetString(100433) + spyDateTime.Substring(6, 2) + StringPool.GetString(741726) + spyDateTime.Substring(8, 2) + StringPool.GetString(70254) + spyDateTime.Substring(10, 2) + StringPool.GetString(70254) + spyDateTime.Substring(12, 2) + StringPool.GetString(1322191));
				sb.AppendLine(StringPool.GetString(1322234));
				sb.AppendLine(StringPool.GetString(1322273));
				sb.AppendLine(StringPool.GetString(1322306));
				if (periodNumber.Value > 0)
				{
					sb.AppendLine(StringPool.GetString(1322341) + spinPeriodD.Value.ToString() + StringPool.GetString(1192754));
					// The second value is derived from the period number. For example,
					// periodNumber 7 gives (7 − 1) / 3 + 1 = 3, and periodNumber 1 gives 1.
					sb.AppendLine(StringPool.GetString(1322360) + Convert.ToString((periodNumber.Value - 1) / 3 + 1) + StringPool.GetString(1322385));
				}
				else
				{
					sb.AppendLine(StringPool.GetString(1322341) + firstAmount.Value.ToString() + StringPool.GetString(1192754));
					sb.AppendLine(StringPool.GetString(1322360) + netInputA.Value.ToString() + StringPool.GetString(1322385));
				}
				sb.AppendLine(StringPool.GetString(1322406));
				sb.AppendLine(StringPool.GetString(1322443));
				sb.AppendLine(StringPool.GetString(1322476));

				// One block is written for each TvaAmounts record in each country's list.
				// country.Key fills the template, and together with rec.Base and declarationDate
				// it drives xVatRateIsStandard, whose result chooses between two pooled strings.
				foreach (KeyValuePair<EecCountryEnum, List<TvaAmounts>> country in BuildEntriesByCountry())
				{
					foreach (TvaAmounts rec in country.Value)
					{
						sb.AppendLine(StringPool.GetString(1322509));
						sb.AppendFormat(StringPool.GetString(1322552), country.Key);
						sb.AppendFormat(StringPool.GetString(1322649), MercatorApi.Api.Transform(rec.Base, StringPool.GetString(1322710)));
						sb.AppendFormat(StringPool.GetString(1322721), (MercatorController.xFunctions.xVatRateIsStandard(country.Key, rec.Base, declarationDate) ? StringPool.GetString(1322813) : StringPool.GetString(1322798)));
						sb.AppendFormat(StringPool.GetString(1322830), MercatorApi.Api.Transform(rec.Tva, StringPool.GetString(1083101)));
						sb.AppendFormat(StringPool.GetString(1322945), MercatorApi.Api.Transform(rec.Total, StringPool.GetString(1083101)));
						sb.AppendLine(StringPool.GetString(1323044));
					}
				}

				sb.AppendLine(StringPool.GetString(1323089));
				sb.AppendLine(StringPool.GetString(1323124));
				sb.AppendLine(StringPool.GetString(1323199));
				sb.AppendLine(StringPool.GetString(1323234));
				sb.AppendLine(StringPool.GetString(1323269));
				// This file is written without the explicit UTF-8 argument used for the main file.
				MercatorApi.Api.StrToFile(sb.ToString(), spyFile);
				if (!MercatorApi.Api.FileExists(spyFile))
				{
					Dialogs.Stop(String.Format(StringPool.GetString(762085), spyFile));
					return;
				}
				
				// Validation runs against the BILAN schema. On any error, every message is listed
				// with its line number and position. The file is renamed to another extension,
				// first deleting any file already at that name, and the export ends without
				// ProcessFiduAction.
				MercatorApi.Api.XmlValidateRet rt = MercatorApi.Api.XmlValidate(spyFile, MercatorApi.Api.XsdEnum.BILAN);
				if (rt.ListExceptions.Count > 0)
				{
					StringBuilder sbMessage = new StringBuilder();
					sbMessage.AppendFormat(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(10958), StringPool.GetString(11033), StringPool.GetString(11116)), spyFile);
					sbMessage.AppendLine();
					sbMessage.AppendLine();
					foreach (MercatorApi.Api.XmlValidateError err in rt.ListExceptions)
					{
						sbMessage.Append(err.Message);
						sbMessage.Append(StringPool.GetString(1088221) + _Divers.Iif_langue(Globals.Langue, StringPool.GetString(375340), StringPool.GetString(375349), StringPool.GetString(375358)) + StringPool.GetString(5243) + err.LineNumber.ToString() + StringPool.GetString(1088221) + _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1088230), StringPool.GetString(1088247), StringPool.GetString(1088230)) + StringPool.GetString(5243) + err.LinePosition.ToString());
						// Comparing by reference with the last list item keeps a line break from
						// being added after the final error.
						if ((object)err != (object)rt.ListExceptions[rt.ListExceptions.Count - 1])
							sbMessage.AppendLine();
					}
					
					string invalidFile = MercatorApi.Api.ForceExt(spyFile, StringPool.GetString(1088262));
					// Exceptions from the delete or move are swallowed, so the error dialog below
					// still shows even if the rename fails.
					try
					{
						if (System.IO.File.Exists(invalidFile))
							System.IO.File.Delete(invalidFile);
						System.IO.File.Move(spyFile, invalidFile);
					}
					catch
					{
					}
					
					Dialogs.Stop(sbMessage.ToString());
					return;
				}
			}

			// Dialogs.Stop also reports success here. The language-dependent text has one token
			// replaced, and the main path is appended, plus spyFile when it exists.
			// ProcessFiduAction runs only after every write and validation has passed.
			Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1194392), StringPool.GetString(1194457), StringPool.GetString(1268998)).Replace(StringPool.GetString(1266482), StringPool.GetString(1145987)) + StringPool.GetString(5503) + outputFile + (spyFile != null ? StringPool.GetString(1323302) + spyFile : ""));
			MultiStatic.ProcessFiduAction(this, FiduActionTypes.DECLAR_TVA);
		}
	}
}
