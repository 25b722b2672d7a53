/*
 * Rewrites template text for a signifiant code, fetches the codes stored for it, and checks
 * whether accounting periods are locked. AppendRecipients depends on LoadRecipientTable, which
 * numbers the Orders column 1..n so the last row can be found. GetIbanBicList builds a ';'-joined
 * list of valid IBAN/BIC values, or falls back to a lookup label. IsPeriodUnlockedByCodes turns
 * period codes into dates and passes them to IsPeriodUnlocked.
 */
using System;
using System.Data;
using System.Text;
using MercatorApi;
using RennoRio;

namespace Dialogs2
{
#pragma warning disable 0168

	static internal class RecipientLists
	{
		/// <summary>
		/// Makes three Replace passes over text, one per placeholder shape, each built from the
		/// lower-cased enum name and its first letter. A null table leaves text unchanged, so every
		/// later step has at least one row.
		/// </summary>
		static internal void AppendRecipients(RennoRio.Sig._SigEnum sig, StringBuilder text)
		{
			DataTable table = LoadRecipientTable(sig);
			if (table == null) return;
			// For sig Bank this is "{default.m_bank.all=b},{".
			string key  = "{"+"default.m_"+sig.ToString().ToLower() + ".all="+sig.ToString().Substring(0,1).ToLower()+"},{";
			string search = key;
			StringBuilder value = new StringBuilder("{");
			foreach (DataRow row in table.Rows)
			{
				if (Convert.ToBoolean(row["d"]) == false)
					value.Append("{"+"default.m_"+sig.ToString().ToLower() + ".all=" + row["CodeField"].ToString() + "},{");
				else
					value.Append("default.m_"+sig.ToString().ToLower() + ".all=" + row["CodeField"].ToString() + "},{");
			}
			// Drops the trailing "},{" left by the last row, then closes the brace. With one row
			// with d false and code A this gives "{{default.m_bank.all=A}".
			value.Remove(value.Length - 3, 3);
			value.Append("}");

			//replace value
			text.Replace(search, value.ToString());

			search = "\"default.m_"+sig.ToString().ToLower() + ".all=" + sig.ToString().Substring(0, 1).ToLower() +"\"";

			// Count is at least 1 here, so one of the two branches always reassigns value before
			// the second Replace.
			if (table.Rows.Count > 1)
			{
				value = new StringBuilder("{");
				foreach (DataRow row in table.Rows)
				{
					// Orders runs 1..n from LoadRecipientTable, so only the last row falls to the
					// else branch and gets a closing quote without a trailing separator.
					if (Convert.ToInt32(row["Orders"]) < table.Rows.Count)
					{
						if (Convert.ToBoolean(row["d"]) == false)
							value.Append("\"default.m_"+sig.ToString().ToLower() + ".all=" + row["CodeField"].ToString() + "\",&\"default.m_" + sig.ToString().ToLower() + ".all=" + row["CodeField"].ToString());
						else
							value.Append("\"default.m_"+sig.ToString().ToLower() + ".all=" + row["CodeField"].ToString() + "\",&\"default.m_" + sig.ToString().ToLower() + ".all=" + row["CodeField"].ToString());
					}
					else
					{
						value.Append("\"default.m_"+sig.ToString().ToLower() + ".all=" + row["CodeField"].ToString() + "\"");
					}
				}
			}
			else if (table.Rows.Count == 1)
			{
				DataRow firstRow = table.Rows[0];
				// A single row gets an opening quote and a ';' terminator instead of a closing
				// quote.
				string single = "\"default.m_"+sig.ToString().ToLower() + ".all=" + firstRow["CodeField"].ToString() + ";";
				value = new StringBuilder(single);

			}

			//replace key
			text.Replace(search, value.ToString());

			//field
			key =  "\"dom"+sig.ToString().ToLower() + ".all=" + sig.ToString().Substring(0,1).ToLower() + "\"";
			search = key;
			value = new StringBuilder("\"dom");
			// Every code is appended with a ';' after it, so with codes A and B the result is
			// "\"dombank.all=A;bank.all=B;".
			foreach (DataRow row in table.Rows)
			{
				value.Append(sig.ToString().ToLower() + ".all=" + row["CodeField"].ToString() + ";");
			}
			
			//replace value
			text.Replace(search, value.ToString());
		}
		/// <summary>
		/// Returns null both on a failed query and on zero rows, so callers only test for null.
		/// </summary>
		static internal DataTable LoadRecipientTable(RennoRio.Sig._SigEnum sig)
		{
			string query = @"Select Distinct CodeField,Orders,D
from tpar_tbl_tau_tau
Where TableSource = @codesignifiant and isnull(CodeField,'')<>''"
.Replace(@"  | "," ")
.Replace(@" Limit "+MercatorApi.Api.Replicate(" ", 4),@" Limit ")
.Replace(@" order by Orders", _Divers.GetDeviceStatus(".all=" + sig.ToString(), false));

			DataSet dataSet = Api.Zselect(RennoRio.Globals.RepDataValue, query, new MercatorSqlParam("@codesignifiant", sig.ToString(), SqlDbType.VarChar));
			if (dataSet == null)
				return null;
			DataTable table = dataSet.Tables[0];
			if (table.Rows.Count == 0)
				return null;
			MercatorApi.Api.TrimEndDataTable(table);
			// Overwrites the stored Orders with the row position, starting at 1, so
			// AppendRecipients can detect the last row by comparing with Rows.Count.
			int order = 1;
			foreach (DataRow row in table.Rows)
			{
				row["Orders"] = order;
				order++;
			}
			return table;
		}
		/// <summary>
		/// Each CodeField row names a column to look up for code. The fallback is the lookup of
		/// prefix + "libelleconsultation". Prefix keeps the enum name's original case.
		/// </summary>
		static internal string GetIbanBicList(RennoRio.Sig._SigEnum sig, string code)
		{

			string prefix = sig.ToString().Substring(0, 1);

			string query = @"Select Distinct CodeField
								from tpar_tbl_tau_tau
								Where TableSource = @codesignifiant and isnull(CodeField,'')<>''"
											.Replace("  | ", " ")
											.Replace(" Limit " + MercatorApi.Api.Replicate(" ", 4), " Limit ");

			DataSet dataSet = Api.Zselect(RennoRio.Globals.RepDataValue, query, new MercatorSqlParam("@codesignifiant", sig.ToString(), SqlDbType.VarChar));
			if (dataSet == null || dataSet.Tables[0].Rows.Count == 0)
				return (MercatorController.xFunctions.xLookUpString(sig.ToString(),
																					prefix + "codechamp",
																					code,
																					prefix + "libelleconsultation"))
					.TrimEnd();

			#region cas des banques
			StringBuilder result = new StringBuilder();
			foreach (DataRow row in dataSet.Tables[0].Rows)
			{
				string account = MercatorController.xFunctions.xLookUpString(sig.ToString(),
																							prefix + "codechamp",
																							code,
																							row["Codefield"].ToString().TrimEnd()).TrimEnd();
				if (account != "")
				{
					//validation bic/iban
					if (
						account.Replace(RennoRio.Globals.Ponctuations, "").Replace(RennoRio.Globals.ControlChars, "").Replace(RennoRio.Globals.ParamsMap["StrAcceptedChars"], "") != ""
						)
					{
						if (RennoRio.Validators.ControlValidator.CheckIbanBic(account))
							result.Append(account + ";");
					}
				}
			}

			// Removes the final ';'. If no value passed both checks, the result is empty and the
			// fallback label is returned.
			if (result.Length != 0) return result.Remove(result.Length - 1, 1).ToString();
			#endregion
			return
			MercatorController.xFunctions.xLookUpString(sig.ToString(),
(prefix + "codechamp"),
code,
(prefix + "libelleconsultation"))
	.TrimEnd();

		}

		static internal bool IsPeriodUnlockedByCodes(string startCode, string endCode)
		{
			if (RennoRio.Globals.MercatorAppl == RennoRio.MercatorAppl.MCASH) return true;

			// Single quotes are doubled so the code is a valid literal in the DataTable.Select
			// filter, and a null code is treated as empty.
			DataRow[] rows = RennoRio.Globals.CptaPeriodesTable.Select(string.Format("Code = '{0}'", (startCode ?? string.Empty).Replace("'", "''")));

			if (rows.Length == 0)
			{
				// A missing period code shows a stop message and counts as locked.
				RennoRio.Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Une erreur s'est produite lors de la validation des périodes.", "An error occurs during the validation of the period.", "Onderdeel van het uitbreidingscontract is niet geïnstalleerd!"));
				return false;
			}

			DateTime startDate = Convert.ToDateTime(rows[0]["DateDebut"]);

			rows = RennoRio.Globals.CptaPeriodesTable.Select(string.Format("Code = '{0}'", (endCode ?? string.Empty).Replace("'", "''")));

			if (rows.Length == 0)
			{
				RennoRio.Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Une erreur s'est produite lors de la validation des périodes.", "An error occurs during the validation of the period.", "Onderdeel van het uitbreidingscontract is niet geïnstalleerd!"));
				return false;
			}

			// The range runs from the start period's DateDebut to the end period's DateFin.
			DateTime endDate = Convert.ToDateTime(rows[0]["DateFin"]);

			return IsPeriodUnlocked(startDate, endDate);
		}

		/// <summary>
		/// MCASH is read from MercatorAppl, while the date filter depends on ApplicationKind.
		/// </summary>
		static internal bool IsPeriodUnlocked(DateTime startDate, DateTime endDate)
		{

			if (RennoRio.Globals.MercatorAppl == RennoRio.MercatorAppl.MCASH) return true;

			StringBuilder query = new StringBuilder();
			query.AppendLine("Select count(*) as c");
			query.AppendLine("From tshp_dom_statut_pf TRat");
			query.AppendLine("Where ((TRat.codechamp) = '160040')");

			if (RennoRio.Globals.ApplicationKind == RennoRio.MercatorAppl.MFACT)
			{
				query.AppendLine("and (@DateDebut > TRAT.DATEDEBUTPERIODEPF or @DateFin < TRAT.DATEFINPERIODEPF)");
			}
			query.AppendLine("And ((TRAT.STATUTPERIODEPF)=111111)");
			DataSet dataSet = MercatorApi.Api.Zselect(RennoRio.Globals.RepDataValue, query.ToString(), new MercatorSqlParam("@DateDebut", startDate, SqlDbType.DateTime), new MercatorSqlParam("@DateFin", endDate, SqlDbType.DateTime));

			if (dataSet != null)
			{
				if (dataSet.Tables[0].Rows.Count != 0)
					return !Convert.ToBoolean(dataSet.Tables[0].Rows[0][0]);
			}

			// A null dataset or an empty result counts as unlocked.
			return true;

		}
	}
#pragma warning restore 0168
}
