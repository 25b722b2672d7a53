/*
 * Saves, validates and exports the direct-debit rows held in DomicilTable. Save runs ValidateData
 * first, then fills in any missing BIC from a lookup table. It then writes to the database in one
 * SQL transaction, in this order: the queued deletions, the added or modified rows, and the
 * creditor updates packed into ignoredKeys. The button and closing handlers decide when to save or
 * close, based on HasPendingChanges and PrepareRecordChange. Export validates, saves if needed,
 * and then picks a file generator from the configured mode.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MercatorApi;
using MercatorController;
using RennoRio.BoutonsPro;
using RennoRio._BaseClasses;
using RennoRio.Forms.Accounting.AccountingClasses;
using RennoRio.Interfaces;
using RennoRio.Validators;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.Xml.XPath;

namespace RennoRio.Forms.Accounting
{
	public partial class AccountingBankDomicilForm : BaseForm, IEditMenuNew, IEditMenuDelete, IEditMenuNewDuplicateDelete, IPrintableForm, IStandardPrintableForm
	{
		/// <summary>
		/// Returns true only after the transaction commits. A failed validation, a "no" to the
		/// optional confirmation, a missing connection or any failed statement returns false.
		/// </summary>
		private bool SaveData(bool promptForSave)
		{
			if (!ValidateData())
			{
				return false;
			}
			if (promptForSave && !Dialogs.AnswerYesNo(Api.Iif_langue(Globals.Langue, 9)))
			{
				return false;
			}
			bool flag = false;
			// A row whose bicbe holds the NOTFOUND marker takes the bicbe of the first row in
			// dataSet.Tables[1] with the same iban. The flag makes sure the binding edit is ended
			// only when at least one row changed.
			DataRow[] array = DomicilTable.Select("BicBe='NOTFOUND'");
			foreach (DataRow dataRow in array)
			{
				DataRow[] array2 = dataSet.Tables[1].Select(string.Format("iban = '{0}'", Api.UnquoteSql(dataRow["iban"].ToString())));
				if (array2.Length > 0)
				{
					dataRow["bicbe"] = array2[0]["bicbe"];
					flag = true;
				}
			}
			if (flag)
			{
				BindingContext[DomicilTable].EndCurrentEdit();
			}
			// If the connection object has no Connection, nothing is written and the method falls
			// through to return false.
			using (MercatorSqlConnection mercatorSqlConnection = new MercatorSqlConnection(Globals.RepDataValue, true))
			{
				if (mercatorSqlConnection.Connection != null)
				{
					using (SqlTransaction sqlTransaction = mercatorSqlConnection.Connection.BeginTransaction())
					using (SqlCommand sqlCommand = new SqlCommand("delete from ac_domic where rowid=@rowid", mercatorSqlConnection.Connection, sqlTransaction))
					{
						// The same command is reused for each id. @rowid is added, the command
						// runs, and the parameters are cleared so the next iteration can add
						// @rowid again. A failure rolls back everything done so far.
						foreach (string deletedId in deletedIds)
						{
							sqlCommand.Parameters.Add("@rowid", SqlDbType.Char).Value = deletedId;
							// Before each delete, ZstoperrorString2 is set to a localized label
							// followed by the row id.
							Api.ZstoperrorString2 = _Divers.Iif_langue(Globals.Langue, "save::error suppression == ", "save::fout verwijdering == ", "save::Fehler Löschung == ") + deletedId;
							if (!Api.SqlExec(sqlCommand))
							{
								Api.SafeRollback(sqlTransaction);
								mercatorSqlConnection.Connection.Close();
								mercatorSqlConnection.Connection.Dispose();
								RefreshRecordState();
								return false;
							}
							sqlCommand.Parameters.Clear();
						}
						// The write statement comes from the first row of dataSet.Tables[2], so
						// its parameters must match the DomicilTable column names. Unchanged and
						// Deleted rows are skipped here; deletions went through deletedIds above.
						sqlCommand.CommandText = dataSet.Tables[2].Rows[0]["SqlCommand"].ToString();
						foreach (DataRow dataRow2 in DomicilTable.Rows)
						{
							if (dataRow2.RowState != DataRowState.Added && dataRow2.RowState != DataRowState.Modified)
							{
								continue;
							}
							if (dataRow2["rowid"] is DBNull || dataRow2["rowid"].ToString() == "")
							{
								// A new id is assigned before the parameters are built, so the
								// database row and the in-memory row carry the same rowid.
								dataRow2["rowid"] = Api.NewId();
							}
							sqlCommand.Parameters.Clear();
							foreach (DataColumn current in DomicilTable.Columns)
							{
								// Each column becomes an @column parameter except bicbe, cre,
								// gracedays and paydecimals. The names are compared in lower case.
								if (current.ColumnName.ToLower() != "bicbe" && current.ColumnName.ToLower() != "cre" && current.ColumnName.ToLower() != "gracedays" && current.ColumnName.ToLower() != "paydecimals")
								{
									sqlCommand.Parameters.AddWithValue("@" + current.ColumnName, dataRow2[current.ColumnName]);
								}
							}
							if (!Api.SqlExec(sqlCommand))
							{
								Api.SafeRollback(sqlTransaction);
								RefreshRecordState();
								return false;
							}
						}
						if (ignoredKeys.Count > 0)
						{
							StringBuilder stringBuilder = new StringBuilder();
							// Each ignoredKeys entry is a ¦-separated list, and segments are
							// extracted with a rising occurrence index until an empty string comes
							// back. Only 25-character segments are used. Characters 0–4 give bicbe
							// (end-trimmed), 5–14 give bankaccount (start-trimmed) and 15–24 give
							// cre. Segments of any other length are skipped.
							foreach (string creditorsBban in ignoredKeys)
							{
								int num = 1;
								for (string text = Api.StrExtract("¦" + creditorsBban, "¦", "¦"); text != ""; text = Api.StrExtract("¦" + creditorsBban, "¦", "¦", num))
								{
									if (text.Length == 25)
									{
										stringBuilder.AppendFormat("Update cs_creditor set bicbe = '{0}', bankaccount='{1}' where cre = '{2}';", Api.UnquoteSql(text.Substring(0, 5).TrimEnd()), Api.UnquoteSql(text.Substring(5, 10).TrimStart()), Api.UnquoteSql(text.Substring(15, 10)));
									}
									num++;
								}
							}
							if (stringBuilder.Length > 0)
							{
								// All creditor updates run as one begin…end batch with no
								// parameters, inside the same transaction. Their values are passed
								// through Api.UnquoteSql.
								sqlCommand.CommandText = "begin " + stringBuilder.ToString() + " end;";
								sqlCommand.Parameters.Clear();
								if (!Api.SqlExec(sqlCommand))
								{
									Api.SafeRollback(sqlTransaction);
									RefreshRecordState();
									return false;
								}
							}
						}
						sqlTransaction.Commit();
						// AcceptChanges marks every row Unchanged after the commit. isLoading is
						// left true here; OnSaveClick resets it.
						dataSet.AcceptChanges();
						isLoading = true;
						return true;
					}
				}
				return false;
			}
		}

		private void OnSaveAndCloseClick(object sender, EventArgs e)
		{
			// The form closes straight away when nothing is pending. Otherwise it closes only if
			// the save (without confirmation) succeeds.
			if (PrepareRecordChange())
			{
				if (!HasPendingChanges())
				{
					Close();
				}
				else if (SaveData(promptForSave: false))
				{
					Close();
				}
			}
		}

		private void OnSaveClick(object sender, EventArgs e)
		{
			if (PrepareRecordChange() && HasPendingChanges() && SaveData(promptForSave: false))
			{
				// After a successful save, deletedIds and ignoredKeys start empty so the next save
				// does not send them again.
				dataSet.AcceptChanges();
				deletedIds = new List<string>();
				ignoredKeys = new List<string>();
				isLoading = false;
			}
		}

		private void OnCloseClick(object sender, EventArgs e)
		{
			Close();
		}

		private void OnFormClosing(object sender, FormClosingEventArgs e)
		{
			// Closing is cancelled only when changes are pending and the user answers no.
			if (HasPendingChanges() && !Dialogs.AnswerYesNo(Api.Iif_langue(Globals.Langue, 8)))
			{
				e.Cancel = true;
			}
		}

		private void OnFormClosed(object sender, FormClosedEventArgs e)
		{
			configButton.save_config();
		}

		/// <summary>
		/// Ends the current edit and checks every row in a fixed order. At the first failing check,
		/// the form moves to that row, focuses the matching control, shows a localized message and
		/// returns false. The latest DATEVAL is tracked over the rows checked.
		/// </summary>
		private bool ValidateData()
		{
			if (!PrepareRecordChange())
			{
				return false;
			}
			BindingContext[DomicilTable].EndCurrentEdit();
			CurrencyManager currencyManager = (CurrencyManager)BindingContext[DomicilTable];
			DateTime dateTime = DateTime.MinValue;
			for (int i = 0; i < DomicilTable.Rows.Count; i++)
			{
				if (Convert.ToDateTime(DomicilTable.Rows[i]["DATEVAL"]) > dateTime)
				{
					dateTime = Convert.ToDateTime(DomicilTable.Rows[i]["DATEVAL"]);
				}
				// The amount is rounded to the row's paydecimals before comparing. For example,
				// 0.004 with 2 decimals rounds to 0 and is rejected.
				if (Math.Round(Convert.ToDouble(DomicilTable.Rows[i]["mntdoc"]), Convert.ToInt32(DomicilTable.Rows[i]["paydecimals"])) <= 0.0)
				{
					currencyManager.Position = i;
					RefreshRecordState();
					_Divers.FocusError(amountBox);
					Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Le montant de la domiciliation doit être positif", "Het realisatiebedrag moet positief zijn", "Der Verwirklichungsbetrag muss positiv sein"), this);
					return false;
				}
				if (DomicilTable.Rows[i]["accountnum"].ToString().Trim() == "")
				{
					currencyManager.Position = i;
					RefreshRecordState();
					_Divers.FocusError(codeTextBox);
					Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Le numéro de référence doit être introduit", "Het referentienummer moet worden ingevoerd", "Die Referenznummer muss eingegeben werden."), this);
					return false;
				}
				string text = DomicilTable.Rows[i]["iban"].ToString().Trim();
				// The IBAN must be non-empty, pass CheckIbanBic and not contain the NOTFOUND
				// marker.
				if (text == "" || !ControlValidator.CheckIbanBic(text) || text.Contains("NOTFOUND"))
				{
					currencyManager.Position = i;
					RefreshRecordState();
					_Divers.FocusError(extraTextBox);
					Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "L'IBAN est incorrect ou non introduit", "De IBAN is incorrect of ontbreekt", "Die IBAN ist falsch oder fehlt"), this);
					return false;
				}
				string creditorAccount = DomicilTable.Rows[i]["cre"].ToString();
				if (ControlValidator.HasValidCheckDigit(creditorAccount))
				{
					creditorAccount = xFunctions.xIbanFromBban(creditorAccount) + "NOTFOUND" + xFunctions.xBicBe(creditorAccount);
				}
				string creditorId = DomicilTable.Rows[i]["bicbe"].ToString();
				// An empty bicbe or the bare marker is accepted. Any other value must pass
				// HasValidCheckDigit.
				if (creditorId != "" && creditorId.Trim() != "NOTFOUND" && !ControlValidator.HasValidCheckDigit(creditorId))
				{
					currencyManager.Position = i;
					RefreshRecordState();
					_Divers.FocusError(bicMaskedBox);
					Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Identification du créancier incorrecte ou non introduite", "Identificatie van de schuldeiser onjuist of niet ingevoerd", "Identifizierung des Schuldners falsch ist oder nicht eingeführt wurde"), this);
					return false;
				}
				if (DomicilTable.Rows[i]["name"].ToString().Trim() == "")
				{
					currencyManager.Position = i;
					RefreshRecordState();
					_Divers.FocusError(addressBox);
					Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Le nom du créancier doit être introduit", "De naam van de crediteur moet worden ingevoerd", "Der Name des Gläubigers muss eingegeben werden."), this);
					return false;
				}
				// A year of 1900 or earlier is treated as no date entered.
				if (Convert.ToDateTime(DomicilTable.Rows[i]["DATEVAL"]).Year <= 1900)
				{
					currencyManager.Position = i;
					RefreshRecordState();
					_Divers.FocusError(dateBox);
					Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "La date d'échéance doit être introduite", "Er moet een vervaldatum worden ingevoerd", "Die Öffnungsdatum muss eingegeben werden"));
					return false;
				}
				string mandateId = DomicilTable.Rows[i]["mandate"].ToString();
				// The mandate is optional, but when it is filled in it must pass IsValidCode.
				if (mandateId != "" && !ControlValidator.IsValidCode(mandateId))
				{
					currencyManager.Position = i;
					RefreshRecordState();
					_Divers.FocusError(accountMaskedTextBox);
					Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "L'identification du mandat est incorrecte.La position 13 doit être numérique ou vide.", "De identificatie van de agent is onjuist. Positie 13 moet numeriek of leeg zijn.", "Die Identifikation des Mandats ist falsch. Position 13 muss numerisch oder leer sein."), this);
					return false;
				}
				if (DomicilTable.Rows[i]["accountnum"].ToString().TrimEnd() == "")
				{
					currencyManager.Position = i;
					RefreshRecordState();
					_Divers.FocusError(codeTextBox);
					Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "L'entête de la domiciliation d'une facture doit être rempli", "Der Header der Zuordnung einer Rechnung muss ausgefüllt werden", "Die Kopfzeile der Zuordnung einer Rechnung muss ausgefüllt sein."), this);
					return false;
				}
			}
			RefreshRecordState();
			// RunRandomCheck gets the latest DATEVAL, and only if some row had one later than
			// DateTime.MinValue.
			if (dateTime > DateTime.MinValue)
			{
				_Divers.RunRandomCheck(dateTime);
			}
			MarkDuplicatesInactive();
			return true;
		}

		private void MarkDuplicatesInactive()
		{
			// Runs only from version 830 with parameter OPT_ACCREQDOMIC set to "1".
			if (Globals.VersionNumber < 830 || !Globals.ParamsMap.ContainsKey("OPT_ACCREQDOMIC") || !(Globals.ParamsMap["OPT_ACCREQDOMIC"] == "1"))
			{
				return;
			}
			List<DataRow> list = new List<DataRow>();
			// Groups the current rows by distinct mandate, and an empty mandate forms a group too.
			// In each group, ordered by sort, the first row is kept and later rows not yet flagged
			// are collected. For example, sorts 1, 2 and 3 on one mandate collect rows 2 and 3.
			DataTable dataTable = new DataView(DomicilTable, "", "", DataViewRowState.CurrentRows).ToTable(true, "mandate");
			foreach (DataRow row in dataTable.Rows)
			{
				string text = row["mandate"].ToString();
				bool flag = true;
				DataRow[] array = DomicilTable.Select(string.Format("mandate = '{0}'", Api.UnquoteSql(text)), "sort");
				foreach (DataRow dataRow in array)
				{
					if (flag)
					{
						flag = false;
					}
					else if (!Convert.ToBoolean(dataRow["noduplicate"]))
					{
						list.Add(dataRow);
					}
				}
			}
			if (list.Count <= 0)
			{
				return;
			}
			// One question covers all collected rows; "yes" sets noduplicate on every one of them.
			bool flag2 = Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, "Il existe des ordres dont le mandat est déjà utilisé dans une autre domiciliation.\r\nVoulez vous les marquer comme étant un duplicata ?", "Er bestaan opdrachten waarvan het mandaat al in een andere aanduiding wordt gebruikt.\r\nWilt u ze markeren als een duplicaat?", "Es gibt Aufträge, deren Mandat bereits in einer anderen Domizilierung verwendet wird.\r\nMöchten Sie sie als Duplikat markieren?"));
			if (!flag2)
			{
				return;
			}
			foreach (DataRow item in list)
			{
				item["noduplicate"] = true;
			}
		}

		private void OnNumberTextChanged(object sender, EventArgs e)
		{
			DataSet dataSet;
			if (bankCodeBox.Text.Trim() == "")
			{
				// With an empty box, the highest purely numeric reference is proposed, padded to 8
				// digits: 1234 becomes "00001234". If the query returns no dataset or no numeric
				// reference, "13" is used instead.
				dataSet = Api.Zselect(Globals.RepDataValue, Globals.DatabaseNameValue + "select max(convert(int,accountnum)) as accountnum from ac_domic where accountnum = convert(varchar,convert(decimal,accountnum));");
				if (dataSet == null || dataSet.Tables[0].Rows[0]["accountnum"] is DBNull)
				{
					bankCodeBox.Text = "13";
				}
				else
				{
					bankCodeBox.Text = Convert.ToInt64(dataSet.Tables[0].Rows[0]["accountnum"]).ToString().PadLeft(8, '0');
				}
				return;
			}
			// Text is written back only when cleaning changed it. This matters because setting
			// Text raises TextChanged again, and the second pass then finds nothing to change.
			string text = Api.CleanRep(bankCodeBox.Text);
			if (bankCodeBox.Text != text)
			{
				bankCodeBox.Text = text;
			}
		}

		private void OnExportClick(object sender, EventArgs e)
		{
			// An empty table exports nothing. Rows are validated, and pending changes are saved
			// with confirmation; a refused or failed save stops the export.
			if (DomicilTable.Rows.Count == 0)
			{
				return;
			}
			if (!ValidateData())
			{
				return;
			}
			if (HasPendingChanges())
			{
				if (!SaveData(promptForSave: true))
				{
					RefreshRecordState();
					return;
				}
			}
			// "Sepa" mode uses GenerateDirectDebitFiles. "Sqwal" mode uses BuildDirectDebitFiles,
			// but only from version 830. Any other mode exports nothing.
			if (Globals.ParamsMap[Const.c_mode_libre] == "Sepa")
			{
				GenerateDirectDebitFiles(false);
			}
			else if (Globals.ParamsMap[Const.c_mode_libre] == "Sqwal" && Globals.VersionNumber >= 830)
			{
				BuildDirectDebitFiles(false);
			}
		}
	}
}
