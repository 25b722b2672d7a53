/*
 * Writes the intracommunity listing as a numbered text file, then zips a temporary copy of it next
 * to that file. ExportIntracommFile checks the contact email, chooses the export folder, derives
 * the next sequence number from the .txt files already there, and gets its rows from BuildReport.
 * It builds a tagged text body with one BLOC per qualifying row, and inserts the NBDOS count
 * afterwards at a remembered position. After the file is written, it is copied to Intracom.txt in
 * the temp directory, zipped, and the temp copy is removed before the result message and the fidu
 * action.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Text;
using System.IO;
using MercatorApi;

namespace RennoRio.Forms.Accounting
{
	/// <summary>
	/// Lister la liste intracommunitaire
	/// </summary>
    public partial class AccoutingIntracommForm : _BaseClasses.BaseForm, Dialogs2.IPreviousFiduString
    {
		/// <summary>
		/// Générer le fichier informatique
		/// </summary>
		private void ExportIntracommFile()
		{
			// An empty email aborts before any folder or file is touched, leaving the user on the
			// partner tab with the field focused.
			if (this.contactEmail.Text.Trim() == "")
			{
				this.mainTabs.SelectedTab=this.partnerTab;
				Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Vous devez saisir votre email", "Enter your email", "Sie müssen Ihre E-Mail-Adresse eingeben") + " ...");
				this.contactEmail.Focus();
				return;
			}
			// Setting DIR-DEDOU to "NON" writes to Globals.PathOnCFolder instead of the DEADOUANEMENT
			// subfolder of the data directory.
			string dest = Globals.ParamsMap.ContainsKey("DIR-DEDOU") && Globals.Params["DIR-DEDOU"] == "NON" ? Globals.PathOnCFolder : Globals.RepDataValue + "DEADOUANEMENT\\";
			if (!_Divers.EnsureDirectory(dest)) return;
			int i = 0;
			string[] s = Api.GetFiles(dest, "*.txt");
			if (s.Length > 0)
			{
				// The number comes from whichever file is last in the returned list. For example,
				// Intracom_0007.txt gives "0007", so the new file is Intracom_0008.txt. A name
				// that does not parse leaves i at 0, giving Intracom_0001.txt.
				string s1 = Api.StrExtract(Api.JustFName(s[s.Length - 1]).ToLower(), "intracom_", ".txt");
				Int32.TryParse(s1, out i);
			}
			
			//Le nom du fichier
			string filename = dest + "\\Intracom_" + (i + 1).ToString().PadLeft(4, '0') + ".txt";
            //Récupérer la liste intracommunitaire
            DataSet ds = BuildReport();
			if (ds==null) return;

			double TotalCA = Api.ConvertToDouble(ds.Tables[0].Compute("Sum(MontantHT)", ""));

			//Débuter la création du fichier informatique
			StringBuilder sb = new StringBuilder();
			
			sb.AppendLine(this.formKind);

			sb.AppendLine("<ORDRE>0</ORDRE>");
			// Number of BLOC entries written below, inserted here once the loop has counted them.
			int nbdosPos = sb.Length;
			sb.AppendLine("<NUMFLUX>001</NUMFLUX>");
			sb.AppendLine("<NDECL>" + Api.NumOnly(this.taxNumber )+ "</NDECL>");

			sb.AppendLine("<CNUMTVA1>" + Api.TransfXml(Globals.ParamsMap["Numtva"]).ToUpper() + "</CNUMTVA1>");
			sb.AppendLine("<CNUMTVA2>" + Api.TransfXml(Globals.ParamIdentifMap["Numtva"]).ToUpper() + "</CNUMTVA2>");
			sb.AppendLine("<CNUMTVA3>" + Api.TransfXml(Globals.ParamIdentifMap["Numtva"]).ToUpper() + "</CNUMTVA3>");

			sb.AppendLine("<CBDOC>" + Api.TransfXml(Globals.ParamIdentifMap["Numtva"]).ToUpper() + "</CBDOC>");

			sb.AppendLine("<CEMAIL>" + this.formKind + "</CEMAIL>");
			sb.AppendLine("<CARDAD_EMAIL>" + this.contactEmail.Text.Trim() + "</CARDAD_EMAIL>");
			sb.AppendLine("<CMESSAGE>");
			sb.AppendLine("</CMESSAGE>");

			// A positive amountBox4 writes PORTA_HT with amountBox3. Otherwise AUTREP_HT is
			// written with amountBox2, and amountBox1 goes under the PORTA_TVA tag.
			if (this.amountBox4.Value > 0)
			{
				sb.AppendLine("<PORTA_HT>" + this.amountBox4.Value.ToString() + "</PORTA_HT>");
				sb.AppendLine("<PORTA_TVA>" + this.amountBox3.Value.ToString() + "</PORTA_TVA>");
			}
			else
			{
				sb.AppendLine("<AUTREP_HT>" + this.amountBox2.Value.ToString() + "</AUTREP_HT>");
				sb.AppendLine("<PORTA_TVA>" + this.amountBox1.Value.ToString() + "</PORTA_TVA>");
			}
			sb.AppendLine("<DETAILLE>");
			int n = 1;

            foreach (DataRow r in ds.Tables[0].Rows)
			{
				// Rows with an empty TARIC value, or whose amount rounds to zero at DEC_DEV_C
				// decimals, are skipped without using a number, so NUMERO stays consecutive.
				if (r["T4_T30TARIC"].ToString() != "")
				{
					if (Math.Round(Api.ConvertToDouble(r["MontantHT"]), Globals.DEC_DEV_C) != 0)
					{
						sb.AppendFormat("<BLOC NUMERO=\"{0}\">", n);
						// The first two characters of the TARIC value go to NMOODEL, and the rest,
						// stripped of tabs and line breaks, goes to CPOSTAL.
						sb.AppendFormat("<NMOODEL>{0}</NMOODEL><CPOSTAL>{1}</CPOSTAL>", Api.Left(r["T4_T30TARIC"].ToString(), 2), r["T4_T30TARIC"].ToString().Substring(2).Replace("\t", "").Replace("\n", "").Replace("\r", ""));
						sb.AppendFormat("<CPAYACH>{0}</CPAYACH>", r["T1_RSoc"]);
						sb.AppendFormat("<NMONTANT>{0}</NMONTANT>", Api.Transform(Convert.ToDouble(r["MontantHT"]), "########0"));

						string val = r["T1_N2TVA"].ToString();
						if (val != "")
						{
							sb.AppendLine("<COPE_TIER>");
							// Values not starting with "F" use their first two characters as the
							// country code. Values starting with "F" use only the second
							// character.
							if (Api.Left(val, 1) != "F")
								sb.AppendFormat("<CCODPAYS>{0}</CCODPAYS>", Api.Left(val, 2));
							else
								sb.AppendFormat("<CCODPAYS>{0}</CCODPAYS>", val.Substring(1, 1));
							// Math.Min keeps values shorter than two characters from throwing
							// here; they yield an empty number.
							sb.AppendFormat("<CIDNUMTVA>{0}</CIDNUMTVA>", val.Substring(Math.Min(2, val.Length)));
							sb.AppendLine("</COPE_TIER>");
						}
						sb.AppendLine("</BLOC>");
						n++;
					}
				}
			}

			sb.AppendLine("</DETAILLE>");
			sb.AppendLine("</ENVELOPPE>");
			// This is valid because everything after nbdosPos was only appended. Since n starts at
			// 1, three blocks leave n at 4 and NBDOS at 3.
			sb.Insert(nbdosPos, string.Format("<NBDOS>{0}</NBDOS>", n - 1));
			Api.StrToFile(sb.ToString(), filename);
			// Success of the write is judged only by the file existing afterwards.
			if (!Api.FileExists(filename))
			{
				Dialogs.Stop(string.Format("Le fichier informatique {0} n'a pas pu être créé!", filename));
				return;
			}

			bool bError = false;
			try
			{
				// A stale temp copy is removed first. A failed copy or an exception ends the
				// export before zipping.
				if (File.Exists(Api.TmpDirectory() + "\\Intracom.txt"))
					File.Delete(Api.TmpDirectory() + "\\Intracom.txt");
				bError = !Api.FileCopy(filename, Api.TmpDirectory() + "\\Intracom.txt");
			} 
			catch(Exception ex)
			{
				bError = true;
				Dialogs.Stop(Api.TmpDirectory() + "\\Intracom.txt : " + ex.Message);
			}
			if (bError)
				return;
			
			// The .txt suffix becomes _001.zip when BDD is "_DINTER" and _002.zip otherwise, e.g.
			// Intracom_0008_001.zip.
			bool bZip = MercatorZipper.Zipper.ZipFile(Api.TmpDirectory() + "\\Intracom.txt", filename.Replace(".txt", "_00" + (Globals.ParamIdentifMap["BDD"] == "_DINTER" ? "1" : "2") + ".zip"), true);
			try
			{
				// The temp copy is removed whether or not zipping succeeded, and delete errors are
				// ignored.
				File.Delete(Api.TmpDirectory() + "\\Intracom.txt");
			}
			catch {}
			// The zip path is listed only when ZipFile reported success.
			Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Fichier intracommunautaire réalisé avec succès.", "Intracommunitarian file done successfully.", "Informatikdatei Intracom-Liste wurde erfolgreich gemacht.") + "\n" + filename + (bZip ? "\n\n" + _Divers.Iif_langue(Globals.Langue, "Fichier ZIP réalisé avec succès.", "ZIP file done successfully.", "ZIP Datei wurde erfolgreich gemacht.") + "\n" + filename.Replace(".txt", "_00" + (Globals.ParamIdentifMap["BDD"] == "_DINTER" ? "1" : "2") + ".zip") : ""));
			_Divers.OpenWebPageOnce(false);
			MultiStatic.ProcessFiduAction(this, FiduActionTypes.LISTIN_CEE);
		}
	}

}
