/*
 * Opens the DTALU editing form after the user picks a working file, and turns that file into a
 * DataSet the form can edit. When the file doesn't exist, BuildDtaluDataSet makes a blank template
 * and writes it as XML. A .dbf file is merged into that template and saved as XML. An .xml file is
 * loaded and must hold the two required tables. ShowStatic then queries a language lookup DataSet,
 * adds blank first rows to its tables and passes the file path, both DataSets and the VAT number
 * to a modeless form.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.IO;
using System.Text;
using System.Reflection;
using MercatorController;
using MercatorApi;

namespace RennoRio.Forms.Accounting
{
	public partial class AccountingDtaluForm : RennoRio._BaseClasses.BaseForm
	{
		private void OnAnnexeFraisClick(System.Object sender, System.EventArgs e)
		{
			// The dialog gets one table of this form's own dataSet, so edits made in the dialog
			// land in the data the form holds; the using block disposes the dialog once ShowDialog
			// returns.
			using (AccountingDialogs.AccountingDTALUAnnexeFraisForm frm = new RennoRio.Forms.Accounting.AccountingDialogs.AccountingDTALUAnnexeFraisForm(dataSet.Tables[StringTable.StringPool.GetString(1202974)]))
			{
				System.Windows.Forms.DialogResult result = frm.ShowDialog(this);
			}
		}

		public static void ShowStatic()
		{
			// The VAT number is fetched first, but the method returns early when the row check
			// fails or the number is empty, so no form opens without a VAT number.
			string numTVA = MercatorController.xFunctions.xNumTva(StringTable.StringPool.GetString(361300));
			if (!_Divers.ValidateHasRows())
				return;
			if (string.IsNullOrEmpty(numTVA))
				return;
			string file;
			// VERBOSE = "T" picks the SQL boards file dialog; any other setting uses the plain
			// file dialog under the data folder. An empty path means the user cancelled.
			if (Globals.ParamsMap.ContainsKey("VERBOSE") && Globals.Params["VERBOSE"] == "T")
			{
				file = Dialogs.GetSqlFile(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(1203005), StringTable.StringPool.GetString(1203032), StringTable.StringPool.GetString(1203069)), Api.SqlFilePathRoots.SQL_BOARDS, new string[] { "/dtalu.htm", "/dtalu.htm" }, true);
			}
			else
			{
				file = Dialogs.GetFile(StringTable.StringPool.GetString(1203144), _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(1203005), StringTable.StringPool.GetString(1203032), StringTable.StringPool.GetString(1203069)), Globals.RepDataValue, true, Globals.Langue, Globals.MercatorVersion, "", "");
			}
			if (file == "")
				return;

			DataSet dsDtaluXml;
			// For a missing file, the template is saved under the same path with its extension
			// forced to .xml, and nothing is imported into it.
			if (Api.FileExists(file) == false)
			{
				dsDtaluXml = BuildDtaluDataSet();
				if (dsDtaluXml == null)
					return;
				try
				{
					Api.DataSetToXmlFile(dsDtaluXml, Api.ForceExt(file, ".xml"));
				}
				catch (Exception ex)
				{
					Dialogs.Stop(ex.Message);
					return;
				}
			}
			else if (file.ToLower().EndsWith(".dbf"))//Import du fichier dbf --> xml
			{
				DataTable dt = Api.DataTableFromDbf(file);
				if (dt == null)
					return;
				Api.TrimEndDataTable(dt);

				dsDtaluXml = BuildDtaluDataSet();
				if (dsDtaluXml == null)
					return;

				foreach (DataRow drDbf in dt.Rows)
				{
					// The DBF number is left-padded to three digits so it matches the template's
					// Nr values. For example "7" becomes "007" and filters Nr = '007'; values of
					// three or more characters stay as they are. Only the first matching template
					// row is updated, and DBF rows with no match are dropped.
					string strNum = drDbf[StringTable.StringPool.GetString(74378)].ToString().PadLeft(3, '0');
					DataRow[] drs = dsDtaluXml.Tables[StringTable.StringPool.GetString(1187373)].Select(string.Format("Nr = '{0}'", strNum));
					if (drs.Length > 0)
					{
						foreach (DataColumn dc in dt.Columns)
						{
							// Every DBF column except the excluded pooled name goes to a template
							// column of the same name, and the continue skips the fallback. When
							// no such column exists, the value goes to the column's "_T" twin, if
							// the template has one.
							if (dc.ColumnName.ToUpper() != StringTable.StringPool.GetString(972366))
							{
								if (dsDtaluXml.Tables[StringTable.StringPool.GetString(1187373)].Columns.Contains(dc.ColumnName))
								{
									drs[0][dc.ColumnName] = drDbf[dc.ColumnName];
									continue;
								}
							}
							if (dc.ColumnName.ToUpper() != StringTable.StringPool.GetString(972366))
							{
								if (dsDtaluXml.Tables[StringTable.StringPool.GetString(1187373)].Columns.Contains(dc.ColumnName + "_T"))
								{
									drs[0][dc.ColumnName + "_T"] = drDbf[dc.ColumnName];
								}
							}
						}
					}
				}//foreach

				try
				{
					Api.DataSetToXmlFile(dsDtaluXml, Api.ForceExt(file, ".xml"));
				}
				catch (Exception ex)
				{
					Dialogs.Stop(ex.Message);
					return;
				}
				// The path now points at the converted XML, so the form edits that file and not
				// the DBF.
				file = Api.ForceExt(file, ".xml");
			}
			else if (file.ToLower().EndsWith(".xml"))
			{
				dsDtaluXml = Api.DataSetFromXmlFile(file);
				// Any other extension returns at the else below. A loaded XML is rejected when it
				// has no tables or lacks either the recap table or the main table.
				if ((dsDtaluXml == null) || (dsDtaluXml.Tables.Count == 0) || (!dsDtaluXml.Tables.Contains(StringTable.StringPool.GetString(1187480))) || (!dsDtaluXml.Tables.Contains(StringTable.StringPool.GetString(1187373))))
					return;
			}
			else
				return;

			// This needs at least one row in the recap table. The template always has exactly one.
			// The new column takes the WEBSTAND parameter, with "TEST" mapped to "2004".
			if (!dsDtaluXml.Tables[StringTable.StringPool.GetString(1187480)].Columns.Contains(StringTable.StringPool.GetString(12464)))
			{
				dsDtaluXml.Tables[StringTable.StringPool.GetString(1187480)].Columns.Add(StringTable.StringPool.GetString(12464), typeof(string));
				dsDtaluXml.Tables[StringTable.StringPool.GetString(1187480)].Rows[0][StringTable.StringPool.GetString(12464)] = (Globals.ParamsMap["WEBSTAND"] == "TEST" ? "2004" : Globals.ParamsMap["WEBSTAND"]);
			}

			StringBuilder sb = new StringBuilder();
			// Each language from the literal AT/DE list becomes one row. The left join keeps a
			// language even when Z100Sprache has no match for it, and c_Checked is 'X' only for
			// the current UI language.
			sb.AppendFormat("select 1 as c_Number, tbl.language as c_Code, case when tbl.language = '{0}' then 'X' end as c_Checked", Globals.Langue);
			if (dsDtaluXml.Tables[StringTable.StringPool.GetString(1187480)].Columns.Contains(StringTable.StringPool.GetString(1187493)))
			{
				// This runs only when the recap table has the numeric column; its first row's
				// value is converted to int and compared with 2015.
				if (Convert.ToInt32(dsDtaluXml.Tables[StringTable.StringPool.GetString(1187480)].Rows[0][StringTable.StringPool.GetString(1187493)]) >= 2015)
				{
					sb.Replace(", (language = 'AT'), (fouraxeschecked = 0), (has1az = 0), (has1bz = 0), (has1b2 = 0), (has1cz = 0), 'X', 'C', 'F', '11', 'F4', '%', 'O', 'M'", ", (has1az = 0), (has1bz = 0), (has1b2 = 0), 'X', 'C', 'F', '11', 'F4', '%', 'M'");
				}
			}
			sb.AppendLine(" from (select 'AT' as language UNION select 'DE' as language )tbl ");
			// The collation is forced on the literal side so the comparison with
			// z100sprache.language doesn't hit a collation conflict.
			sb.AppendLine(" left join Z100Sprache on tbl.language collate Latin1_general_CI_AS = z100sprache.language");
			sb.AppendLine(" order by 1");

			DataSet dsDico = Api.Zselect(Globals.RepDataValue, sb.ToString());
			if (dsDico == null)
				return;
			// Trailing spaces are trimmed so the codes compare equal to the padded-free values
			// used elsewhere.
			Api.TrimEndDataSet(dsDico);

			// A blank "Clé" row is put at index 0 so the first choice in the bound list is empty.
			// Add is used when the table is empty and InsertAt otherwise.
			DataRow drDico = dsDico.Tables[0].NewRow();
			drDico["c_Bezeichnung"] = "";
			drDico[StringTable.StringPool.GetString(23616)] = "";
			drDico[StringTable.StringPool.GetString(74378)] = "";
			drDico[StringTable.StringPool.GetString(1171294)] = "Clé";
			if (dsDico.Tables[0].Rows.Count == 0)
				dsDico.Tables[0].Rows.Add(drDico);
			else
				dsDico.Tables[0].Rows.InsertAt(drDico, 0);

			// Tables 1 to 3 of the lookup result each get the same kind of leading blank row,
			// keyed only by an empty c_Code.
			for (int j = 1; j <= 3; j++)
			{
				DataTable dt = dsDico.Tables[j];
				DataRow dr = dt.NewRow();
				dr["c_Code"] = "";
				if (dt.Rows.Count == 0)
					dt.Rows.Add(dr);
				else
					dt.Rows.InsertAt(dr, 0);
			}

			// Show is modeless and owned by the main screen window, so ShowStatic returns as soon
			// as the form appears.
			AccountingDtaluForm frm = new AccountingDtaluForm(file, dsDtaluXml, dsDico, numTVA);
			frm.Show(Globals.ScreenWindow);
		}

		/// <summary>
		/// The recap table gets one row whose numeric value is 0, which keeps the 2015 branch off
		/// and gives Rows[0] for the column added later. The main table has fixed columns, 13
		/// columns per index 1 to 9, then trailing columns. For i = 2 the amount columns are
		/// Betrag12, Betrag22, Betrag32 and Betrag2, so no names collide.
		/// </summary>
		private static DataSet BuildDtaluDataSet()
		{
			DataSet ds = new DataSet("XXX");
			DataTable dtDtaluRecapAnnexeFrais = new DataTable(StringTable.StringPool.GetString(1187480));
			dtDtaluRecapAnnexeFrais.Columns.Add(StringTable.StringPool.GetString(1187493), typeof(int));
			DataRow dr = dtDtaluRecapAnnexeFrais.NewRow();
			dr[StringTable.StringPool.GetString(1187493)] = 0;
			dtDtaluRecapAnnexeFrais.Rows.Add(dr);

			ds.Tables.Add(dtDtaluRecapAnnexeFrais);

			DataTable dtDtalu = new DataTable(StringTable.StringPool.GetString(1187373));
			DataColumn dc_c_Nr = dtDtalu.Columns.Add(StringTable.StringPool.GetString(74378), typeof(string));
			DataColumn dc_c_KENNUNG = dtDtalu.Columns.Add(StringTable.StringPool.GetString(23616), typeof(string));
			dtDtalu.Columns.Add(StringTable.StringPool.GetString(1171294), typeof(string));
			dtDtalu.Columns.Add("IntServiceActivityIndicatorDetails", typeof(float));
			DataColumn dc_c_IntPostfinancePaymentCertainty = dtDtalu.Columns.Add("IntServiceActivityIndicatorDetails_T", typeof(string));
			DataColumn dc_c_IntPostfinancePaymentType = dtDtalu.Columns.Add("IntPostfinancePaymentType", typeof(int));
			for (int i = 1; i <= 9; i++)
			{
				DataColumn dc_c_IntPostfinancePaymentReason = dtDtalu.Columns.Add(string.Format("ReversePayment{0}", i), typeof(string));
				DataColumn dc_c_No = dtDtalu.Columns.Add(string.Format("No{0}", i), typeof(string));
				DataColumn dc_c_CurCodeDetails = dtDtalu.Columns.Add(string.Format("CurCodeDetails{0}", i), typeof(string));
				DataColumn dc_c_Details = dtDtalu.Columns.Add(string.Format("Details{0}", i), typeof(string));
				dtDtalu.Columns.Add(string.Format("Count{0}", i), typeof(string));
				DataColumn dc_c_Datum = dtDtalu.Columns.Add(string.Format("Betrag1{0}", i), typeof(string));
				DataColumn dc_c_Payer = dtDtalu.Columns.Add(string.Format("Betrag2{0}", i), typeof(string));
				DataColumn dc_c_PayerName = dtDtalu.Columns.Add(string.Format("Betrag3{0}", i), typeof(string));
				dtDtalu.Columns.Add(string.Format("Payer{0}", i), typeof(string));
				dtDtalu.Columns.Add(string.Format("PayerName{0}", i), typeof(string));
				DataColumn dc_c_CurCodeBetrag = dtDtalu.Columns.Add(string.Format("CurCodeBetrag{0}", i), typeof(string));
				DataColumn dc_c_Betrag = dtDtalu.Columns.Add(string.Format("Betrag{0}", i), typeof(string));
				dtDtalu.Columns.Add(string.Format("FourAxesChecked{0}", i), typeof(bool));
			}
			DataColumn ReversePayment = dtDtalu.Columns.Add("PostfinanceAccountNumberPayer", typeof(string));
			DataColumn dc_c_PostfinanceAccountNo = dtDtalu.Columns.Add("PostfinanceAccountNumberReceiver", typeof(string));
			DataColumn dc_c_VATNumber = dtDtalu.Columns.Add("SettlementVATNumber", typeof(string));
			DataColumn dc_c_VAT = dtDtalu.Columns.Add("IntCheqBetrag", typeof(string));
			DataColumn Clef = dtDtalu.Columns.Add(StringTable.StringPool.GetString(1187386), typeof(bool));
			DataColumn dc_c_Decision = dtDtalu.Columns.Add("FourAxesId", typeof(byte[]));
			DataColumn dc_c_Language = dtDtalu.Columns.Add("IntCosts", typeof(string));
			DataColumn dc_IsComplete = dtDtalu.Columns.Add("IsComplete", typeof(bool));

			// Composition
			DataSet dsC;
			// The row list comes from an embedded XML resource. If reading it fails, the error is
			// shown and null is returned, and every caller stops on that null.
			using (Stream s = Assembly.GetExecutingAssembly().GetManifestResourceStream("RennoRio.Forms.Accounting.Accounting.c_CSV_FR_TO_LANGUAGE_BOARD.c_CSV_FR_TO_LANGUAGE_BOARD.xml"))
			{
				dsC = new DataSet();
				try
				{
					dsC.ReadXml(s);
				}
				catch (Exception ex)
				{
					Dialogs.Stop(ex.Message);
					return null;
				}
			}

			// One template row is made per row of the resource's first table. Resetting the row
			// first sets every column to an empty value, and then all nine FourAxesChecked flags
			// are set to true.
			foreach (DataRow drC in dsC.Tables[0].Rows)
			{
				DataRow dr2 = dtDtalu.NewRow();
				MercatorApi.Api.DataRowResetContent(dr2);
				dr2[StringTable.StringPool.GetString(74378)] = drC[StringTable.StringPool.GetString(74378)];
				dr2[StringTable.StringPool.GetString(23616)] = drC["c_Bezeichnung"];
				dr2[StringTable.StringPool.GetString(1171294)] = drC["language"];
				dr2[StringTable.StringPool.GetString(1187386)] = drC[StringTable.StringPool.GetString(1187386)];
				for (int i = 1; i <= 9; i++)
				{
					dr2[string.Format("FourAxesChecked{0}", i)] = true;
				}
				dtDtalu.Rows.Add(dr2);
			}//foreach

			ds.Tables.Add(dtDtalu);

			// The third table starts empty. Its first column has no type given, so it defaults to
			// string; the two subtotal columns are double.
			DataTable tDtaluIntPostfinancePaymentDetails = new DataTable(StringTable.StringPool.GetString(1193946));
			tDtaluIntPostfinancePaymentDetails.Columns.Add("c_CountryCode");
			DataColumn sGroup = tDtaluIntPostfinancePaymentDetails.Columns.Add("c_SubTotalCounter", typeof(double));
			tDtaluIntPostfinancePaymentDetails.Columns.Add("c_SubTotal3", typeof(double));
			ds.Tables.Add(tDtaluIntPostfinancePaymentDetails);

			return ds;
		}

		/// <summary>
		/// Designer components are released only on an explicit dispose, and base.Dispose always
		/// runs.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
	}
}
