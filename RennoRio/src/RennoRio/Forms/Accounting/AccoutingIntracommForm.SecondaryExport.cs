/*
 * Builds an intracommunity export as text and writes it to a file. ExportIntracommReport takes a
 * header and a name fragment from AccountingBilanForm.BuildReportHeader, chooses the target path
 * from a parameter, and gets a DataSet from BuildReport. It then appends a period section and line
 * blocks: table 0 always, table 1 as a goods block for purchases only, and a services block from
 * table 2 for purchases or table 1 for sales. Once the file is written and found on disk, it shows
 * a message and calls MultiStatic.ProcessFiduAction.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Text;
using System.Windows.Forms;
using MercatorApi;
using RennoRio;
using RennoRio.Forms;
using RennoRio._BaseClasses;
using Dialogs2;

namespace RennoRio.Forms.Accounting
{
	public partial class AccoutingIntracommForm: BaseForm, IPreviousFiduString

	{

		#region ExportIntracomm

		/// <summary>
		/// Stops silently, writing nothing, when the header is null, the directory cannot be
		/// ensured, or BuildReport returns null.
		/// </summary>
		private void ExportIntracommReport()
		{

			#region enTête du csv généré
			string s;
			// The out value s becomes part of the file name in every path branch below.
			StringBuilder Fichier = AccountingBilanForm.BuildReportHeader(false, out s);
			if (Fichier == null) return;
			#endregion
			#region Emplacement du fichier
			string FichierCompet;
			// The fixed prefix is used only when the parameter exists and equals the compared
			// value; otherwise the file goes under Globals.RepDataValue with the
			// "Export_Dvc_Intra_" prefix. Both branches use the same suffix.
			if(Globals.ParamsMap.ContainsKey(StringPool.GetString(1192595)) )
			{
				if(Globals.Params[StringPool.GetString(1192595)] == StringPool.GetString(139437))
					FichierCompet = StringPool.GetString(1146042) + s + StringPool.GetString(361271);
				else 
					FichierCompet = Globals.RepDataValue + @"Export_Dvc_Intra_" + s + StringPool.GetString(361271);
			}
			else 
				FichierCompet = Globals.RepDataValue + @"Export_Dvc_Intra_" + s + StringPool.GetString(361271);
			#endregion

			if (!_Divers.EnsureDirectory(Api.JustPath(FichierCompet)))
				return;

			// The dataset is fetched before anything is appended to the period section, so a null
			// result leaves no partial output.
			DataSet myDataSet = BuildReport();
			if (myDataSet == null)
				return;

#region Total ventes HT 1 / Total ventes HT 2
// A positive annual year takes precedence over fourthValueBox, and both take precedence over the
// firstAmount and periodBox fallback. In every branch, the letters are S for a sale and A
// otherwise, and the destination value "0" gives M, "2" gives J, and anything else gives X; a
// purchase to destination "2" gives A and J.
if (annualYearPicker.Value > 0)
			{

				Fichier.AppendFormat(StringPool.GetString(1287728),
					intracommType == IntracommType.Sale ? "S" : "A",
					((ListControl)destinationComboBox).SelectedValue.ToString() == "0" ? "M" :
					(((ListControl)destinationComboBox).SelectedValue.ToString() == "2" ? "J" : "X"));
				Fichier.AppendLine(StringPool.GetString(1192733) + annualYearPicker.Value.ToString() + StringPool.GetString(1192754));
				Fichier.AppendLine(StringPool.GetString(1285358));
			}
			else if (fourthValueBox.Value > 0)
			{
				Fichier.AppendFormat(StringPool.GetString(1287848),
					intracommType == IntracommType.Sale ? "S" : "A",
					((ListControl)destinationComboBox).SelectedValue.ToString() == "0" ? "M" :
					(((ListControl)destinationComboBox).SelectedValue.ToString() == "2" ? "J" : "X"));
				Fichier.AppendLine(StringPool.GetString(1192733) + periodMonthYearPicker.Value.ToString() + StringPool.GetString(1192754));
				Fichier.AppendLine(StringPool.GetString(1285466) + fourthValueBox.Value.ToString() + StringPool.GetString(1266566));
			}
			else
			{
				Fichier.AppendFormat(StringPool.GetString(1287991),
					intracommType == IntracommType.Sale ? "S" : "A",
					((ListControl)destinationComboBox).SelectedValue.ToString() == "0" ? "M" :
					(((ListControl)destinationComboBox).SelectedValue.ToString() == "2" ? "J" : "X"));
				Fichier.AppendLine(StringPool.GetString(1192733) + firstAmount.Value.ToString() + StringPool.GetString(1192754));
				Fichier.AppendLine(StringPool.GetString(1285466) + periodBox.Value.ToString() + StringPool.GetString(1266566));
			}
			#endregion

			Fichier.AppendLine(StringPool.GetString(1192814));

			#region Lignes TVA intra commu
			int compteur = 1;
			Double MontantTotal = 0;

			Fichier.AppendLine(StringPool.GetString(1193921));
			// Rows with an empty key, or with an amount that rounds to zero at Globals.DEC_DEV_C
			// decimals, are skipped. At two decimals, 0.004 becomes 0 and is skipped. The counter
			// rises only for written rows, so the numbering has no gaps.
			foreach (DataRow ligne1 in myDataSet.Tables[0].Rows)
			{
				if(ligne1[StringPool.GetString(364804)].ToString()=="")
				{continue;}
				if (Math.Round(Api.ConvertToDouble(ligne1[StringPool.GetString(72183)]), Globals.DEC_DEV_C) == 0)
					continue;
				Fichier.AppendFormat(StringPool.GetString(1288104), compteur);
				// The key is split into its first two characters and the remainder, so keys are
				// expected to be at least two characters long.
				Fichier.AppendFormat(StringPool.GetString(1288151), Api.Left(ligne1[StringPool.GetString(364804)].ToString(), 2));
				Fichier.AppendFormat(StringPool.GetString(1288240), ligne1[StringPool.GetString(364804)].ToString().Substring(2));
				Fichier.AppendFormat(StringPool.GetString(1288329), Api.Transform(Convert.ToDouble(ligne1[StringPool.GetString(72183)]), StringPool.GetString(1193603)).Replace(StringPool.GetString(4744), StringPool.GetString(1283)));
				Fichier.AppendLine(StringPool.GetString(1194000));
				compteur++;
				// The running total adds the unrounded amount, although the skip test above uses
				// the rounded one.
				MontantTotal+=Convert.ToDouble(ligne1[StringPool.GetString(72183)]);

				}
			Fichier.AppendLine(StringPool.GetString(1194239));

			Fichier.AppendFormat(StringPool.GetString(1285948), Api.Transform(MontantTotal, StringPool.GetString(1193603)).Replace(StringPool.GetString(4744), StringPool.GetString(1283)));
			#endregion

			#region Lignes Biens NC8
			// The goods block exists only for purchases and reads table 1, which for sales feeds
			// the services block instead.
			if (intracommType == IntracommType.Purchase)
			{
				compteur = 1;
				MontantTotal = 0;

				Fichier.AppendLine(StringPool.GetString(1193921));
				foreach (DataRow ligne1 in myDataSet.Tables[1].Rows)
				{
					if(ligne1[StringPool.GetString(364804)].ToString()=="")
					{continue;}
					if (Math.Round(Api.ConvertToDouble(ligne1[StringPool.GetString(72183)]), Globals.DEC_DEV_C) == 0)
						continue;
					Fichier.AppendFormat(StringPool.GetString(1288104), compteur);
					Fichier.AppendFormat(StringPool.GetString(1288430), Api.Left(ligne1[StringPool.GetString(364804)].ToString(), 2));
					Fichier.AppendFormat(StringPool.GetString(1288515), ligne1[StringPool.GetString(364804)].ToString().Substring(2));
					Fichier.AppendFormat(StringPool.GetString(1288600), Api.Transform(Convert.ToDouble(ligne1[StringPool.GetString(72183)]), StringPool.GetString(1193603)).Replace(StringPool.GetString(4744), StringPool.GetString(1283)));
					Fichier.AppendLine(StringPool.GetString(1194000));
					compteur++;
					MontantTotal+=Convert.ToDouble(ligne1[StringPool.GetString(72183)]);
				}
				Fichier.AppendLine(StringPool.GetString(1194239));

				Fichier.AppendFormat(StringPool.GetString(1286439), Api.Transform(MontantTotal, StringPool.GetString(1193603)).Replace(StringPool.GetString(4744), StringPool.GetString(1283)));
			}
			#endregion

			#region Lignes Prestations récapitulatives
			//(index = 1 : Intra Sale)
			//(index = 2 : Intra Purchase)
			compteur = 1;
			MontantTotal = 0;

			Fichier.AppendLine(StringPool.GetString(1193921));
			// The table index switches with the flow type so that each flow reads its own services
			// table.
			foreach (DataRow ligne1 in myDataSet.Tables[intracommType == IntracommType.Purchase? 2 : 1].Rows)
			{
				// Nature and year are read before the key check, and rows with nature 0 or a year
				// below 1900 are dropped.
				int Nature = Api.ConvertToInt32(ligne1["_Nature"]);
				int Annee = Api.ConvertToInt32(ligne1["_Year"]);
				if(ligne1[StringPool.GetString(364804)].ToString()=="")
				{continue;}
				if (Nature == 0) continue;
				if (Annee < 1900) continue;
				if (Math.Round(Api.ConvertToDouble(ligne1[StringPool.GetString(72183)]), Globals.DEC_DEV_C) == 0)
					continue;
				Fichier.AppendFormat(StringPool.GetString(1288104), compteur);

				Fichier.AppendFormat(StringPool.GetString(1288697), Api.Left(ligne1[StringPool.GetString(364804)].ToString(), 2));
				Fichier.AppendFormat(StringPool.GetString(1288786), ligne1[StringPool.GetString(364804)].ToString().Substring(2));
				Fichier.AppendFormat(StringPool.GetString(1288875), Annee);
				// Natures above 4 are written with a second format and reduced by 4. Nature 6 is
				// written as 2 with that format, while nature 3 stays 3 with the first format.
				if (Nature > 4)
					Fichier.AppendFormat(StringPool.GetString(1288976), Nature - 4);
				else
					Fichier.AppendFormat(StringPool.GetString(1289077), Nature);
				Fichier.AppendFormat(StringPool.GetString(1289178), ligne1["_Action"].ToString());
				Fichier.AppendFormat(StringPool.GetString(1289267), Api.Transform(Convert.ToDouble(ligne1[StringPool.GetString(72183)]), StringPool.GetString(1193603)).Replace(StringPool.GetString(4744), StringPool.GetString(1283)));

				if (intracommType == IntracommType.Purchase)
				{
					// The extra line is added only for purchases whose _CaractereTri is non-null
					// and true.
					if (ligne1["_CaractereTri"] != DBNull.Value)
					{
						if(Convert.ToBoolean(ligne1["_CaractereTri"]))
						Fichier.AppendLine(StringPool.GetString(1289368));
					}
				}

				Fichier.AppendLine(StringPool.GetString(1194000));
				compteur++;

				// Rows with action "E" subtract from the total and all other rows add to it.
				// Amounts 100 and then "E" 30 give a total of 70.
				if(ligne1["_Action"].ToString()=="E")
					MontantTotal-=Convert.ToDouble(ligne1[StringPool.GetString(72183)]);
				else
					MontantTotal+=Convert.ToDouble(ligne1[StringPool.GetString(72183)]);
			}
			Fichier.AppendLine(StringPool.GetString(1194239));

			Fichier.AppendFormat(StringPool.GetString(1287604), Api.Transform(MontantTotal, StringPool.GetString(1193603)).Replace(StringPool.GetString(4744), StringPool.GetString(1283)));
			#endregion

			// These closing lines follow the last block whatever the flow type.
			Fichier.AppendLine(StringPool.GetString(1194266));
			Fichier.AppendLine(StringPool.GetString(1194297));
			Fichier.AppendLine(StringPool.GetString(1194332));
			Fichier.AppendLine(StringPool.GetString(1194359));
			Fichier.AppendLine(StringPool.GetString(1148438));

			#region Exportation schéma
			// Success is judged by whether the file exists after writing. On failure, a stop
			// dialog shows the path and the method returns before the fidu action.
			Api.StrToFile(Fichier.ToString(), FichierCompet);
			if (!Api.FileExists(FichierCompet))
			{
				Dialogs.Stop(string.Format("Impossible d'exporter le fichier sur l'emplacement {0}", FichierCompet));
				return;
			}
			else
			{
				// The message text is chosen by Globals.Langue, and the full path is appended
				// after the localized text.
				string fic = _Divers.Iif_langue(Globals.Langue, "The file \"XXX\" has been exported in the \"YYY\" folder.", "Le fichier \"XXX\" a été exporté dans le dossier \"YYY\".", "De file \"XXX\" is er naartoe geëxporteerd de \"YYY\" map.").Replace("XXX", StringPool.GetString(1145987)) + StringPool.GetString(5503) + FichierCompet;
				Dialogs.Stop(fic);
			}
			#endregion

			// Reached only after the file has been found on disk.
			MultiStatic.ProcessFiduAction(this, FiduActionTypes.LISTIN_CEE);
		}
		#endregion




	}
}
