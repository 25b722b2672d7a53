/*
 * Exports the accounting transactions chosen on the exchange form as a zipped XML archive and
 * dispatches it. ExchangeEmit turns the form's SQL into one batch of UNION selects. The column
 * lists in that batch come from the GEN, CLI and FOU signatures, plus ANA when the analytic option
 * is set. The batch runs in a transaction, the returned tables are named by position, and a
 * one-row header table is appended. The data set is written to a temporary XML file and zipped
 * into a timestamped .mmc archive, which is either left in the group's Global folder or handed to
 * MercatorMail or the plain mail routine.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Xml;

using System.Linq;
using System.Xml.XPath;
using MercatorApi;
using RennoRio.Sig;

namespace RennoRio.Forms.Accounting.AccountingProcedures
{
	#region Module Procédures
	public static partial class Procedures
	{
		/// <summary>
		/// Does nothing unless the shared exercisesFormNeeded flag is set; the true argument goes
		/// straight to RefreshAfterChange.
		/// </summary>
		private static void NotifyExercisesForm()
		{
			if (exercisesFormNeeded) { AccountingExercicesForm.RefreshAfterChange(true); }
		}

		#region ExchangeEmit
		/// <summary>
		/// The form query must contain "INTO ", since IndexOf returning -1 makes Substring throw
		/// before anything runs. Failures end in an early return, either silently (no connection,
		/// null select result, folder not ensured) or after a Stop dialog.
		/// </summary>
		public static void ExchangeEmit(string /*Sql*/ reqSqlFromExchangeEmitForm)
		{
			string /*Sql*/ reqSql = "SELECT CONVERT(VARCHAR(1996),0) AS TransactionsSupp " +
				reqSqlFromExchangeEmitForm.Substring(reqSqlFromExchangeEmitForm.IndexOf("INTO ")) + StringTable.StringPool.GetString(1835);
			// The query is cut just before the first "INTO ", keeping the space in front of it. A
			// match at position 0 is left as it is.
			int i = reqSql.IndexOf("INTO "); if (i > 0) { reqSql = reqSql.Substring(0, i); }
			string reqIn = "UNION SELECT TransactionsSupp.* FROM TransactionsSupp WHERE TransactionsSupp.Exercice = 0 AND TransactionsSupp.Type = 0 ".Replace(StringTable.StringPool.GetString(113273), StringTable.StringPool.GetString(113282)).Replace(StringTable.StringPool.GetString(5503) + Api.Replicate(StringTable.StringPool.GetString(113282), 5), StringTable.StringPool.GetString(5503));
			string /*Sql*/ TransactionsSupp;
			// Without the analytic option its placeholder is removed, so the batch has no analytic
			// UNION. With it, the placeholder receives a UNION whose * becomes the sixteen
			// T1.AnaName columns followed by the ANA signature's select list.
			if (!Globals.OptionsValue.Contains(StringTable.StringPool.GetString(46543))) { reqIn = reqIn.Replace(StringTable.StringPool.GetString(523512), ""); }
			else
			{
				TransactionsSupp = "UNION SELECT TransactionsSupp.* FROM TransactionsSupp WHERE TransactionsSupp.Exercice = 0 AND TransactionsSupp.Type > 0 ".Replace(StringTable.StringPool.GetString(113273), StringTable.StringPool.GetString(113282)).Replace(StringTable.StringPool.GetString(5503) + Api.Replicate(StringTable.StringPool.GetString(113282), 6), StringTable.StringPool.GetString(5503));
				SigBase Sig = _SigsStatic.SigByModule(_SigEnum.ANA);
				TransactionsSupp = TransactionsSupp.Replace("*", "T1.AnaName1, T1.AnaName2, T1.AnaName3, T1.AnaName4, T1.AnaName5, T1.AnaName6, T1.AnaName7, T1.AnaName8, T1.AnaName9, T1.AnaName10, T1.AnaName11, T1.AnaName12, T1.AnaName13, T1.AnaName14, T1.AnaName15, T1.AnaName16, " + Sig.FieldsListForSelect + " ");
				reqIn = reqIn.Replace(StringTable.StringPool.GetString(523512), TransactionsSupp);
			}
			SigBase General = _SigsStatic.SigByModule(_SigEnum.GEN);
			SigBase Cli = _SigsStatic.SigByModule(_SigEnum.CLI);
			SigBase Fou = _SigsStatic.SigByModule(_SigEnum.FOU);
			// Each of the three placeholders gets the same sixteen AnaName columns, then the
			// select list of its own signature (general, customer, supplier) and a closing pool
			// string. A placeholder absent from reqIn leaves the text unchanged.
			reqIn = reqIn
				.Replace(StringTable.StringPool.GetString(525117), "T1.AnaName1, T1.AnaName2, T1.AnaName3, T1.AnaName4, T1.AnaName5, T1.AnaName6, T1.AnaName7, T1.AnaName8, T1.AnaName9, T1.AnaName10, T1.AnaName11, T1.AnaName12, T1.AnaName13, T1.AnaName14, T1.AnaName15, T1.AnaName16, " + General.FieldsListForSelect + StringTable.StringPool.GetString(525152))
				.Replace(StringTable.StringPool.GetString(525171), "T1.AnaName1, T1.AnaName2, T1.AnaName3, T1.AnaName4, T1.AnaName5, T1.AnaName6, T1.AnaName7, T1.AnaName8, T1.AnaName9, T1.AnaName10, T1.AnaName11, T1.AnaName12, T1.AnaName13, T1.AnaName14, T1.AnaName15, T1.AnaName16, " + Cli.FieldsListForSelect + StringTable.StringPool.GetString(525206))
				.Replace(StringTable.StringPool.GetString(525285), "T1.AnaName1, T1.AnaName2, T1.AnaName3, T1.AnaName4, T1.AnaName5, T1.AnaName6, T1.AnaName7, T1.AnaName8, T1.AnaName9, T1.AnaName10, T1.AnaName11, T1.AnaName12, T1.AnaName13, T1.AnaName14, T1.AnaName15, T1.AnaName16, " + Fou.FieldsListForSelect + StringTable.StringPool.GetString(525320));
			reqIn = reqSql + reqIn;
			// A literal "UPDATE TableZero SET ID = 0" in the batch becomes one that stores the
			// Api.Ident() value as a quoted string; if that exact text is absent nothing changes.
			reqIn = reqIn
				.Replace("UPDATE TableZero SET ID = 0", "UPDATE TableZero SET ID = '" + Api.Ident() + "'");
			DataSet TransactionsDs = null;
			using (MercatorSqlConnection Cnn = new MercatorSqlConnection(Globals.RepDataValue, true))
			{
				// No connection means a silent return with nothing exported.
				if (Cnn.Connection is null) { return; }
				using (SqlTransaction Trn = Cnn.Connection.BeginTransaction())
				{
					using (SqlCommand Cmd = new SqlCommand(reqIn, Cnn.Connection, Trn))
					{
						TransactionsDs = Api.Zselect(Cnn.Connection, Cmd);
					}
					// A null result rolls back and exits silently. Otherwise the commit keeps
					// whatever writes the batch made, such as the TableZero update when present.
					if (TransactionsDs is null) { Api.SafeRollback(Trn); return; }
					Trn.Commit();
				}
			}
			Api.TrimEndDataSet(TransactionsDs, false, true);
			TransactionsDs.DataSetName = "ExchangeFirmImportTable";
			// Tables are named purely by position, so the batch must return at least seven result
			// sets in this order, or nine with the analytic option; fewer makes the indexer throw.
			TransactionsDs.Tables[0].TableName = "TransactionsSupp";
			TransactionsDs.Tables[1].TableName = "CliNomAdresseRegroupement";
			TransactionsDs.Tables[2].TableName = "FouNomAdresseRegroupement";
			TransactionsDs.Tables[3].TableName = "CliNomAdresse";
			TransactionsDs.Tables[4].TableName = "FouNomAdresse";
			TransactionsDs.Tables[5].TableName = "TransactionsSuppJournaux";
			// RuptureCriteria is dropped from the journals and categories tables only when the
			// query returned it.
			if (TransactionsDs.Tables["TransactionsSuppJournaux"].Columns.Contains("RuptureCriteria"))
			{
				TransactionsDs.Tables["TransactionsSuppJournaux"].Columns.Remove("RuptureCriteria");
			}
			TransactionsDs.Tables[6].TableName = "TransactionsSuppCategories";
			if (TransactionsDs.Tables["TransactionsSuppCategories"].Columns.Contains("RuptureCriteria"))
			{
				TransactionsDs.Tables["TransactionsSuppCategories"].Columns.Remove("RuptureCriteria");
			}
			if (Globals.OptionsValue.Contains(StringTable.StringPool.GetString(46543)))
			{
				TransactionsDs.Tables[7].TableName = "TransactionsSuppAnaNames";
				TransactionsDs.Tables[8].TableName = StringTable.StringPool.GetString(46543);
			}
			// This extra table carries the header: the identifier, the user name, the two exercise
			// parameters, and Mix = 1.
			DataTable MercatorFirm = new DataTable("ExchangeFirmImportTable");
			DataColumn Identif = MercatorFirm.Columns.Add("Ident", typeof(string));
			DataColumn Firm = MercatorFirm.Columns.Add("Firm", typeof(string));
			DataColumn ExoLse = MercatorFirm.Columns.Add("ExoLse", typeof(string));
			DataColumn ExoMcg = MercatorFirm.Columns.Add("ExoMcg", typeof(string));
			DataColumn Mix = MercatorFirm.Columns.Add("Mix", typeof(int));
			TransactionsDs.Tables.Add(MercatorFirm);
			// The mail body starts with exercise parameters read from ParamIdentifMap, joined by
			// pool-string separators; the MercatorMail path later swaps that separator for a CR LF
			// fragment.
			StringBuilder ExoDescription = new StringBuilder(Globals.ParamIdentifMap["ExoLse"] + StringTable.StringPool.GetString(5503)
				+ Globals.ParamIdentifMap[StringTable.StringPool.GetString(361385)] + StringTable.StringPool.GetString(5503)
				+ Globals.ParamIdentifMap[StringTable.StringPool.GetString(525462)] + StringTable.StringPool.GetString(5503)
				+ Globals.ParamIdentifMap[StringTable.StringPool.GetString(361400)] + StringTable.StringPool.GetString(525477)
				+ Globals.ParamIdentifMap[StringTable.StringPool.GetString(361413)] + StringTable.StringPool.GetString(5503)
				+ Globals.ParamIdentifMap["ExoMcg"] + StringTable.StringPool.GetString(347471));
			// Adds one formatted line per exported transaction: type, description, a pool-named
			// column and DtEcr as a short date in the current culture. A DBNull DtEcr makes
			// Convert.ToDateTime throw.
			foreach (DataRow Row in TransactionsDs.Tables["TransactionsSupp"].Rows)
			{
				ExoDescription.AppendFormat(StringTable.StringPool.GetString(525484),
					Row["Type"], Row["Description"], Row[StringTable.StringPool.GetString(26560)],
					Convert.ToDateTime(Row["DtEcr"]).ToShortDateString());
			}
			// Values follow the column order: Ident, Firm, ExoLse, ExoMcg, Mix.
			MercatorFirm.Rows.Add("MERCATORTRAN", Globals.NomUtilValue, Globals.ParamIdentifMap["ExoLse"], Globals.ParamIdentifMap["ExoMcg"], 1);
			string Path = null;
			#region RepData
			// For IdComm SPAN the archive goes to a Global folder. That folder is the UNC root of
			// the MercatorData path when ServerConfiguration is "True", and is under RepData
			// otherwise. Any other setup writes to the temporary directory.
			if (Globals.ParamsMap.ContainsKey("IdComm"))
			{
				if (Globals.ParamsMap["IdComm"] == "SPAN")
				{
					if (Globals.ParamsMap.ContainsKey("ServerConfiguration"))
					{
						if (Globals.Params["ServerConfiguration"] == "True")
						{
							Path = @"\\" + Api.SqlFilePathRoots.MercatorData.ToString() + @"\Global";
						}
					}
					if (Path == null) { Path = Globals.RepData + @"\Global"; }
				}
			}
			if (Path == null)
			{
				Path = Api.TmpDirectory();
				// The last character is dropped so this path also has no trailing separator,
				// because the archive name is appended with its own leading backslash. An empty
				// directory string would make Substring throw.
				Path = Path.Substring(0, Path.Length - 1);
			}
			#endregion
			#region Export into Xml File
			// If the folder cannot be ensured the export stops silently, after the database work
			// has already been committed.
			if (!_Divers.EnsureDirectory(Path)) { return; }
			string tmpXmlFilename = Api.TmpFilename();
			Api.DataSetToXmlFile(TransactionsDs, tmpXmlFilename);
			if (!File.Exists(tmpXmlFilename))
			{
				Dialogs.Stop(string.Format("Fichier temporaire '{0}' introuvable (5584).", tmpXmlFilename));
				return;
			}
			#endregion
			#region Zip

			// The name is Exercice plus a 14-digit invariant timestamp (year, month, day, 24-hour
			// hour, minute, second) and .mmc. Two exports in the same second produce the same
			// name.
			string zipName = Path + @"\Exercice" + DateTime.Now.ToString("yyyyMMddHHmmss", System.Globalization.DateTimeFormatInfo.InvariantInfo)
				+ ".mmc";
			// On zip failure the temporary XML is removed before returning; on success it is
			// removed just below. Delete errors are ignored in both cases.
			if (!MercatorZipper.Zipper.ZipFile(tmpXmlFilename, zipName, true))
			{
				Dialogs.Stop(string.Format("Echec zip: le fichier '{0}' n'a pas pu être transféré dans l'archive '{1}'. Essayez à nouveau.", tmpXmlFilename, zipName));
				try { File.Delete(tmpXmlFilename); }
				catch { }
				return;
			}
			#endregion
			#region Suppression du fichier temporaire
			try { File.Delete(tmpXmlFilename); }
			catch { }
			#endregion
			#region Envoi du fichier Zip
			if (Globals.ParamsMap.ContainsKey("IdComm"))
			{
				// In the SPAN setup this return skips the final delete, so the archive stays in
				// the Global folder and the user is only told its name.
				if (Globals.ParamsMap["IdComm"] == "SPAN")
				{
					Dialogs.Stop(string.Format(_Divers.Iif_langue(Globals.Langue, "Le fichier archive '{0}' d'exercice a été transmis sur le serveur du groupe.",
						"The '{0}' archive file was sent to the group's server.",
						"Le fichier archive '{0}' d'exercice a été transmis sur le serveur du groupe."), zipName));
					return;
				}
			}
			bool sentByMercatorMail = false;
			// MercatorMail is used only when the mail server model starts with _NET, the
			// MercatorMail option is present and the module is .NET; every other case falls
			// through to _Divers.SendMail.
			if (Globals.Params.ContainsKey("MailServerModel"))
			{
				if (Globals.Params["MailServerModel"].StartsWith("_NET"))
				{
					if (Globals.MercatorOptions.Contains("MercatorMail"))
					{

						if (Globals.Main.IsModuleDotNet("MercatorMail"))
						{
							// The description's separator pool string is replaced with text that
							// closes a quoted literal, concatenates chr(13) and chr(10) with ||,
							// and reopens it.
							Globals.Main.CreateAction("", "", new string[] { zipName }, "", "",
								"1$" + _Divers.Iif_langue(Globals.ParamsMap["MK"], "En attente", "Pending dispatches", "En attente") + Globals.NomUtilValue,
								true, ExoDescription.ToString().Replace(StringTable.StringPool.GetString(5503), "';chr(13)||chr(10)||'"));
							sentByMercatorMail = true;
						}
					}
				}
			}
			if (!sentByMercatorMail)
			{
				_Divers.SendMail("1$" + _Divers.Iif_langue(Globals.ParamsMap["MK"], "En attente", "Pending dispatches", "En attente") + Globals.NomUtilValue, "", "", ExoDescription.ToString(), new string[] { zipName });
			}
			#endregion
			// The archive is deleted once either mail route has been called, and delete errors are
			// ignored.
			try { File.Delete(zipName); }
			catch { }
		}
		#endregion

	}
	#endregion
}
