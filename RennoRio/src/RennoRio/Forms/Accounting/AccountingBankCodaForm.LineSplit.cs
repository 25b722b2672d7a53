/*
 * Splits the amount of the bank statement line selected in bankGrid across the accounts found for
 * a bank account the user picks. Each of those accounts becomes one row of CodaTable. It lists
 * BANQUE rows and asks for one, then queries accounts matching the choice. Their DEBIT values are
 * scaled so they add up to the line's AMOUNT. The current row is reused for the first account, and
 * copies are inserted below it for the others.
 */
using System;
using System.Data;
using System.Windows.Forms;
using MercatorApi;
using System.Linq;
using MercatorTunnel;


namespace RennoRio.Forms.Accounting
{
	public partial class AccountingBankCodaForm : _BaseClasses.BaseForm
	{
		/// <summary>
		/// Handler that leaves the grid and table untouched whenever a lookup or the user's choice
		/// yields nothing.
		/// </summary>
		private void SpreadBankAmount(object sender, System.EventArgs e)
		{
			if (bankGrid.CurrentRow == null) return;
			System.Data.DataSet ds = Api.Zselect(Globals.RepDataValue, ("select į , DATE_S_CODIFIEE_FR, DEVISE, SIGNE_DEVISE, RC1EURO, " +
				"RC2EURO, SENS1, SENS2, PAYS, POSCOMPTECT, NUMCOMPTE, CLEIBANCAIRE, " +
				"COMPTE, NOM, ADRESSE, VILLE, CODESWIFT, IBAN, LANGUE " +
				"from  BANQUE where TM=1"));
			if (ds == null) return;
			if (ds.Tables[0].Rows.Count == 0)
			{
				Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Select a bank account", "Sélectionner un compte en banque", "Banktaakaard opzoeken"));
				return;
			}
			Api.TrimEndDataTable(ds.Tables[0]);
			string prompt = _Divers.Iif_langue(Globals.Langue, "Select a bank account", "Sélectionner un compte en banque", "Banktaakaard opzoeken");
			string selection = Dialogs.AskList(prompt, ds.Tables[0].Rows[0]["COMPTE"].ToString(), ds.Tables[0]);
			// An empty or null answer means the list was cancelled.
			if (selection == "" || selection == null) return;

			string query = "select distinct C.į, F.NUMCOMPTE as RC1COMPTE, VALVIACCMU, VALVIACCC2, NUMCOMPTEENTITE, NROMETACC, NROMETACONTREP, DATECREATIONC, "
				+ "NIVEAUC, NUMC, CODEJO, F1.ENTITE, F.PrefixeCommToCompte PrefixeCommToCompte "
				+ "from  ##NOMTABLE## C "
				+ "left outer join FAMILLECOMPTE F on F.į = C.RC1COMPTE "
				+ "left outer join FAMILLECOMPTE F1 on F1.į = C.#ENTITE# "
				+ "where NUMCOMPTEENTITE like @NUMCOMPTEENTITE + '%' and LIBELLECOMPTE = @LIBELLECOMPTE and NIVEAUC = @NIVEAUC";

			query = query.Replace("##NOMTABLE##", " ").Replace("#ENTITE#" + Api.Replicate(" ", 5), "#ENTITE#");
			// The chosen string is read by fixed positions: characters 1–3 give NIVEAUC, 4–8 the
			// NUMCOMPTEENTITE prefix and 9–18 LIBELLECOMPTE. A string shorter than 19 characters
			// makes Substring throw.
			ds = Api.Zselect(Globals.RepDataValue, query,
				new MercatorSqlParam("NIVEAUC", selection.Substring(1, 3).Trim(), SqlDbType.TinyInt),
				new MercatorSqlParam("NUMCOMPTEENTITE", selection.Substring(4, 5).TrimEnd(), SqlDbType.Char),
				new MercatorSqlParam("LIBELLECOMPTE", selection.Substring(9, 10).Trim(), SqlDbType.Char));
			if (ds == null) return;

			if (ds.Tables[0].Rows.Count == 0)
			{
				Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "No account to collect! Select a valid account and try again", "Pas de compte à intégrer ! Sélectionner un compte valide et réessayer", "Geen account inte halen! Sélectionner un compte valide et réessayer"));
				return;
			}
			double montTotal = Api.ConvertToDouble(ds.Tables[0].Compute("Sum(DEBIT)", ""));
			// A zero total would be a divisor in the scaling below, so it stops here.
			if (Math.Round(montTotal, Globals.DEC_DEV_C) == 0) {
				Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "No account selected !", "Pas de compte à intégrer !", "Geen account inte halen!"));
				return;
			}
			double montEcriture = Convert.ToDouble(bankGrid.CurrentRow.Cells["AMOUNT"].Value);
			if (Math.Round(montTotal, Globals.DEC_DEV_C) != Math.Round(montEcriture, Globals.DEC_DEV_C))
			{
				// Each DEBIT is scaled by AMOUNT / total, e.g. AMOUNT 100 with DEBITs 30 and 20
				// (total 50) gives 60 and 40.
				foreach (DataRow rowCta in ds.Tables[0].Rows) rowCta["DEBIT"] = Math.Round(montEcriture * Convert.ToDouble(rowCta["DEBIT"]) / montTotal, Globals.DEC_DEV_C);

				montTotal = Api.ConvertToDouble(ds.Tables[0].Compute("Sum(DEBIT)", ""));
				// Rounding can leave a gap, e.g. 100 over three equal DEBITs gives 33.33 each
				// (99.99 with DEC_DEV_C at 2). The first row absorbs it and becomes 33.34.
				if (Math.Round(montTotal, Globals.DEC_DEV_C) != Math.Round(montEcriture, Globals.DEC_DEV_C))
					ds.Tables[0].Rows[0]["DEBIT"] = Math.Round(
					Convert.ToDouble(ds.Tables[0].Rows[0]["DEBIT"])
					+ montEcriture - montTotal, Globals.DEC_DEV_C);
			}
			// Converts the grid's current row to its index in the data table behind the grid.
			int nRow = Api.DataGridViewCurrentRowToDataTableRowIndex(bankGrid);
			int selRowIndel = nRow;
			// Cleared before any copies are made, so the rows merged from this one below start
			// with empty codes.
			CodaTable.Rows[nRow]["CONTACT"] = ""; //remettre des codes vides
			CodaTable.Rows[nRow]["DENTITE"] = "";
			CodaTable.Rows[nRow]["CIDENTITE"] = "";
			CodaTable.Rows[nRow]["DESCRIPTION"] = "";
			CodaTable.Rows[nRow]["SW"] = false;
			CodaTable.Rows[nRow]["č_ARTICLE"] = "";

			bool first = true;
			foreach (DataRow rowCta in ds.Tables[0].Rows)
			{
				DataRow row;
				// The first account overwrites the current row, and each further account gets a
				// new row.
				if (first) row = CodaTable.Rows[nRow];
				else
				{
					row = CodaTable.NewRow();
					Api.DataRowMerge(row, CodaTable.Rows[nRow]);
				}
				row["C__COMPTE"] = rowCta["NUMCOMPTEENTITE"];
				row["LIBELLECOMPTE"] = rowCta["NUMCOMPTEENTITE"];
				if (CodaTable.Columns["DLIBELLECOMPTE"].MaxLength > 0)
					row["DLIBELLECOMPTE"] = Api.Left(rowCta["COMPTE"].ToString(), CodaTable.Columns["DLIBELLECOMPTE"].MaxLength);
				else row["DLIBELLECOMPTE"] = rowCta["COMPTE"];
				row["AMOUNT"] = rowCta["DEBIT"];
				if (!first)
				{
					// Each new row goes right after the previously placed one, which keeps the
					// split rows together in query order. At the table's end Add is used, since
					// there is no next position.
					if (selRowIndel == CodaTable.Rows.Count - 1)
					{
						CodaTable.Rows.Add(row);
					}
					else
					{
						CodaTable.Rows.InsertAt(row, selRowIndel + 1);
					}
					// Re-read after insertion, because the row's position is what the next insert
					// follows.
					selRowIndel = Api.DataRowIndexInDataTable(row);
				}
				first = false;
			}
		}
	}
}
