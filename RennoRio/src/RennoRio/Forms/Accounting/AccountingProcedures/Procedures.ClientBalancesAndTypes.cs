/*
 * Transfers client balances into accounting and declares the types used by the FAIa export and the
 * accounting posting. SoldesCli closes the client forms and asks for confirmation. It then sums
 * each client's amounts from ARCHIVECLIENTS, and when the parsed display mode is positive it
 * merges totals from the entry tables into that same DataSet. When the client field list has
 * TAGPOSLI it works out a new tag. Finally it runs one parameterised UPDATE per client over a
 * single connection, with a progress bar. A null result, a missing connection or a failed
 * execution clears the wait window and returns without a message.
 */
using System;
using System.Data;
using System.Text;

using MercatorApi;
using RennoRio.Wait;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Collections;
using System.Data.SqlTypes;
using RennoRio.ICustomizers;

namespace RennoRio.Forms.Accounting.AccountingProcedures
{
	public static partial class Procedures
	{
		/// <summary>
		/// Récupère les soldes de clients dans la tabde CLIENTS et les reporte
		/// en comptabilité dans les comptes indiqués.
		/// </summary>
		public static void SoldesCli()
		{
			// The client module's sig object supplies the forms to close, the field list checked
			// for TAGPOSLI, the current tag and the optional customizer.
			RennoRio.Sig.SigBase sigCli = RennoRio.Sig._SigsStatic.SigByModule(RennoRio.Sig._SigEnum.CLI);

			// Nothing is read or written when CloseAllSigForms reports false.
			if (sigCli.CloseAllSigForms() == false)
				return;

			// The two prompts are mutually exclusive on MercatorComptaAvailable, and answering No
			// to either one returns before any query runs.
			if (Globals.MercatorComptaAvailable == true)
			{
				if ( Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, "Voulez-vous lancer le transfert des soldes de clients vers la comptabilité\r\nmultidossier externe ?", "Voulez-vous lancer le transfert des soldes de clients vers la comptabilité multidossier externe ?", "Ook deze bank overhetaal (Yes/No)")) == false )
					return;
			}

			if ( Globals.MercatorComptaAvailable == false)
			{
				if ( Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, "Voulez-vous lancer le transfert des soldes de clients vers la comptabilité ?", 
					"Voulez-vous lancer le transfert des soldes de clients vers la comptabilité ?", 
					"Solden van klanten in boekhouding overzetten ?")) == false )
					return;
			}

			// multiSoc is appended to the accounting alias when the parameters are read, so it
			// only changes that alias when FlagSixtyOne is set.
			string multiSoc = "";

			if ( Globals.FlagSixtyOne )
			{
				_Dialogs.DialogAskComboRet d = Dialogs.AskComptaMultiDossier(true);
				// A null dialog result means the choice was cancelled, so the transfer stops.
				if ( d == null )
					return;

				multiSoc = d.Id;
			}

			WaitStatic.WaitWindow( Api.Iif_langue( Globals.Langue, WT.WAT00513 ) );

			// Lecture du solde de chaque client
			DataSet dssolde = Api.Zselect(Globals.RepDataValue, 
				"SELECT CSCLI, SUM(case when substring(BANDC,1,1) = 'C' then -1 else 1 end *CMONTANT)  as CCUMUL FROM ARCHIVECLIENTS AA\r\n" +
		"WHERE CSUIVI NOT IN ('S','D') AND NOT EXISTS (SELECT CSCLI FROM ARCHIVEFACTURES BB WHERE AA.CSCLI = BB.CSCLI AND CTYPE IN (@COTYOLD,@COTYNEW))\r\n" +
"AND CUMUL <> 0 GROUP BY CSCLI");

			if (dssolde == null)
			{
				WaitStatic.WaitClear();
				return;
			} 
            
            // ACTION and MODIFICATION get defaults when they are missing, because both are read
            // later by indexer and would otherwise throw.
            IDictionary<string, string> paramsToDico = _Divers.ParamsToDico(Globals.AccountingAliasValue + multiSoc);
			if (paramsToDico.ContainsKey("ACTION") == false)
				paramsToDico.Add("ACTION", "388300");
			if (paramsToDico.ContainsKey("MODIFICATION") == false)
				paramsToDico.Add("MODIFICATION", "");

			string strModeAffichage = paramsToDico.ContainsKey("modeaffichage") ? paramsToDico["modeaffichage"] : "";

			// When "sol_cli2_" occurs after position 0, the value is cut to start at that marker;
			// a value that starts with the marker or lacks it stays unchanged.
			if (strModeAffichage.IndexOf("sol_cli2_") > 0)
				strModeAffichage = strModeAffichage.Substring(strModeAffichage.IndexOf("sol_cli2_"));

			int iModeAffichage = 0;
			// A value that does not parse leaves iModeAffichage at 0, which skips the whole
			// movement merge.
			int.TryParse(strModeAffichage, out iModeAffichage);
            
			if (iModeAffichage > 0)
			{
				if ( Globals.MercatorComptaAvailable)
					WaitStatic.WaitWindow ( _Divers.Iif_langue(Globals.Langue, "Calcul des soldes en cours ... (externe)", "Calcul des soldes en cours ... (ext)", "Není saldo v bance.")) ;
				else
					WaitStatic.WaitWindow ( _Divers.Iif_langue(Globals.Langue, "Calcul des soldes en cours ... (interne)", "Calcul des soldes en cours ... (interne)", "Není saldo v bance.")) ;

				// Lecture des écritures de soldes déjà insérées
				StringBuilder sbSQL1 = new StringBuilder();
				sbSQL1.AppendLine("/* MCONT.SOLDESCLI */");
				// The first part of the union reads client and amount from the entries table named
				// by ParamsMap["ECRITURES"].
				sbSQL1.AppendFormat("select CICLIENT, BORDER + ECRASSIETTE CMONTANT  from {0} union all "
						, Api.UnquoteSql(Globals.ParamsMap["ECRITURES"]));
				sbSQL1.AppendLine("");
				// The TNOTSREE and TENCOURS parts only keep rows with a positive BORDER +
				// ECRASSIETTE, linked to TNOT99 through JNNO = BNO, and with DJET = 0.
				sbSQL1.Append("  ( select CICLIENT, BORDER + ECRASSIETTE CMONTANT  from TNOTSREE \r\n" +
				",( select jnno, jhord +((sign(jhnoramodif)+1)) as jhord ecr_identifiant from TNOT99 x\r\n" +
				" ) ECRI\r\n" +
				" WHERE BORDER + ECRASSIETTE > 0 AND ECRI.JNNO = BNO ANd DJET = 0\r\n");


				sbSQL1.Append(" union all  select CICLIENT, BORDER + ECRASSIETTE CMONTANT from TENCOURS \r\n" +
				",( select jnno, jhord +((sign(jhnoramodif)+1)) as jhord ecr_identifiant from TNOT99 x\r\n" +
" ) ECRI\r\n" +
" WHERE BORDER + ECRASSIETTE > 0 AND ECRI.JNNO = BNO ANd DJET = 0\r\n");

				// When modeaffichage mentions ENCAISSEMENTS, payments are added with their sign
				// reversed, so they lower each client's total.
				if ( paramsToDico["modeaffichage"].Contains("ENCAISSEMENTS"))
				{
					sbSQL1.Append(
					" union all  select CICLIENT, -EREGLEMENT CMONTANT from TENCAISSEMENTS");
				}

				sbSQL1.Append(
				"  ) ECRIT group by CICLIENT");
				sbSQL1.AppendLine(Dialogs2.StringPool.GetString(568874));
				sbSQL1.AppendLine(Dialogs2.StringPool.GetString(569042));

				string strSQL1 = sbSQL1.ToString() + Dialogs2.StringPool.GetString(569081);

                // A customizer that implements IStringUpdater may rewrite the finished query
                // before it runs.
                if ( sigCli.customizer != null && sigCli.customizer is IStringUpdater )
                    strSQL1 = ((IStringUpdater)sigCli.customizer).StringUpdate(strSQL1);
				
				// The parsed display mode is passed to the query as its only parameter.
				DataSet dsMouv = Api.Zselect( Globals.RepDataValue, strSQL1,  new MercatorSqlParam(Dialogs2.StringPool.GetString(569150), iModeAffichage)) ;

				if (dsMouv == null)
				{
					WaitStatic.WaitClear();
					return;
				}
				
				// A client that is missing from the balances gets the movement row imported as is;
				// a client that is present has the movement added, so 70 plus 25 becomes 95.
				foreach (DataRow mouv in dsMouv.Tables[ 0 ].Rows )
				{
					DataRow[] dr = dssolde.Tables[0].Select(string.Format("CSCLI = '{0}'", Api.UnquoteSql(mouv["CSCLI"].ToString())));

					if (dr.Length == 0)
						dssolde.Tables[0].ImportRow(mouv);
					else
						dr[0]["CCUMUL"] = Convert.ToDouble(dr[0]["CCUMUL"]) + Convert.ToDouble(mouv["CCUMUL"]);

				}
			}

			// Modif tag antérieur si il existe
			long liTagModif = long.MinValue;
			
			// A tag is only computed when the client field list has TAGPOSLI; otherwise liTagModif
			// keeps long.MinValue as its "no tag" marker.
			if ( sigCli.FieldList.ContainsKey("TAGPOSLI"))
			{
				// The new tag is one above the highest TAGPOSLI not above the current tag, so a
				// current tag of 40 with a stored maximum of 37 gives 38, and an empty table gives
				// 1.
				string strTagSQl = "SELECT ISNULL(MAX(TAGPOSLI), 0) + 1 AS TAG FROM ARCHIVECLIENTS WITH (NOLOCK) \n" +
									" WHERE TAGPOSLI <= @TAGPOSLI";

				DataSet dsTag = Api.Zselect(Globals.RepDataValue, 
				strTagSQl, new MercatorSqlParam("@TAGPOSLI", sigCli.ModifTagCurrent(true)));

				if ( dsTag == null )
				{
					WaitStatic.WaitClear();
					return;
				}

				liTagModif = Convert.ToInt64(dsTag.Tables[0].Rows[0]["TAG"]);
			}

			// Mise à jour des soldes dans ARCHIVECLIENTS 
			string strUpdateSolde;

			// Both forms copy the old CMONTANT into CANGCOME before overwriting it. Outside
			// COMPTABILITE the statement also writes TAGPOSLI and raises TAGEV only when the new
			// tag is at least the client's highest TAGEV.
			if ( paramsToDico["ACTION"] != "COMPTABILITE" )
				strUpdateSolde = "UPDATE ARCHIVECLIENTS SET CANGCOME = CMONTANT " +
							", CMONTANT = @MONTANT, TAGPOSLI = @TAGPOSLI \r\n" +
							" WHERE CSCLI = @CSCLI \r\n" +
							" if ( @TAGPOSLI >= ISNULL((SELECT MAX(TAGEV) FROM ARCHIVECLIENTS WITH (NOLOCK) WHERE CSCLI = @CSCLI), 0) ) UPDATE ARCHIVECLIENTS SET TAGEV = @TAGPOSLI WHERE CSCLI = @CSCLI";
			else
				strUpdateSolde = "UPDATE ARCHIVECLIENTS SET CANGCOME = CMONTANT " +
							", CMONTANT = @MONTANT, TAGEV = @TAGPOSLI \r\n" +
							" WHERE CSCLI = @CSCLI \r\n";

			// The replacement only happens when a tag was computed, and that tag's value is
			// appended to the replacement text.
			if ( liTagModif != long.MinValue )
				strUpdateSolde = strUpdateSolde.Replace(Dialogs2.StringPool.GetString(570919), Dialogs2.StringPool.GetString(570948) + liTagModif.ToString());

			strUpdateSolde += Dialogs2.StringPool.GetString(571001);

			// The update text goes through the same optional customizer rewrite as the movement
			// query.
			if ( sigCli.customizer != null && sigCli.customizer is IStringUpdater )
				strUpdateSolde = ((IStringUpdater)sigCli.customizer).StringUpdate(strUpdateSolde);
						
			WaitStatic.WaitWindow(_Divers.Iif_langue(Globals.Langue, "Mise à jour des soldes dans ARCHIVECLIENTS ...", "Mise à jour des soldes dans ARCHIVECLIENTS ...", "Saldoupdate in ARCHIVECLIENTS ..."));

			// The progress total counts the rows after the merge, including the imported clients.
			Progress.ProgressCreate(dssolde.Tables[0].Rows.Count);

			using (MercatorSqlConnection con = new MercatorSqlConnection(Globals.RepDataValue, true))
			{
	            // A connection object without an underlying SqlConnection stops the run before any
	            // update, after removing the progress and wait displays.
	            if ( con.Connection == null)
	            {
	                Progress.ProgressDestroy();
	                WaitStatic.WaitClear();
	                return;
	            }

	            // One command is reused for every client, so its parameters are cleared each time
	            // to keep the previous row's values from staying bound.
	            using (SqlCommand cmd = new SqlCommand(strUpdateSolde, con.Connection))
	            {
	                foreach (DataRow ligne in dssolde.Tables[0].Rows)
					{
						Progress.ProgressIncrement(1);

	                    cmd.Parameters.Clear();
	                    // The client key is bound as Char to match the CSCLI comparison in the
	                    // WHERE clause.
	                    cmd.Parameters.AddWithValue("@CSCLI", ligne["CSCLI"]).SqlDbType = SqlDbType.Char;
	                    cmd.Parameters.AddWithValue("@MONTANT", ligne["CCUMUL"]);
	                    cmd.Parameters.AddWithValue("@CMONTANTANGCOME", Globals.DEC_DEV_C);

						// @TAGPOSLI is bound only in COMPTABILITE mode, from MODIFICATION, which
						// defaults to an empty string.
						if ( paramsToDico["ACTION"] == "COMPTABILITE" )
							cmd.Parameters.AddWithValue("@TAGPOSLI", paramsToDico["MODIFICATION"]);

						// The first failed update stops the remaining clients and skips the final
						// message.
						if (!Api.SqlExec(cmd))
						{
							Progress.ProgressDestroy();
							WaitStatic.WaitClear();
							return;
						}
					}
	            }
			}

			Progress.ProgressDestroy();
			WaitStatic.WaitClear();

			// The completion message only appears after every client row has been executed.
			Dialogs.Stop(Api.Iif_langue(Globals.Langue, MT.MTV00014));
		}

		#region Export FAIa

		/// <summary>
		/// Passes a FAIa audit file to handlers: FileName can be reassigned by a handler, while
		/// AuditFile is read-only.
		/// </summary>
		public class FaiaCreatingEventArgs
		{
			private string _fileName;
			private FaiaFull.AuditFile _auditFile;

			public FaiaCreatingEventArgs(string fileName, FaiaFull.AuditFile auditFile)
			{
				_fileName = fileName;
				_auditFile = auditFile;
			}

			public string FileName
			{
				get { return _fileName; }
				set { _fileName = value; }
			}

			public FaiaFull.AuditFile AuditFile
			{
				get { return _auditFile; }
			}
		}

		public delegate void FaiaCreatingEventHandler(FaiaCreatingEventArgs e);

		#endregion

		/// <summary>
		/// Chooses whether a balance selection is made by periods or by dates.
		/// </summary>
		public enum BilanSelection
		{
			ByPeriods,
			ByDates
		}

		#region Post into accounting (C4)

		/// <summary>
		/// Holds the state for posting one batch into accounting; FirstRow and RowCount are not set
		/// by the constructor and start at 0.
		/// </summary>
		private class AccountingPostingWorker
		{
			internal DataSet Data;
			internal string Label;
			internal IDictionary<string, string> Parameters;
			internal DateTime StartDate;
			internal DateTime EndDate;
			internal StringBuilder Log;
			internal RennoRio.Sig.SigBase SigInstance;
			internal string Journal;
			internal string Society;
			internal string Suffix;
			internal MercatorSqlConnection Connection;
			internal bool IncludeTags;
			internal int FirstRow;
			internal int RowCount;

			public AccountingPostingWorker(DataSet data, string label, IDictionary<string, string> parameters, DateTime startDate, DateTime endDate, StringBuilder log, RennoRio.Sig.SigBase sigInstance, string journal, string society, string suffix, MercatorSqlConnection connection, bool includeTags)
			{
				Data = data;
				Label = label;
				Parameters = parameters;
				StartDate = startDate;
				EndDate = endDate;
				Log = log;
				SigInstance = sigInstance;
				Journal = journal;
				Society = society;
				Suffix = suffix;
				Connection = connection;
				IncludeTags = includeTags;
			}
		}

		/// <summary>
		/// Holds the state for posting payments, including a shared command and the BookingOutcome
		/// list; Counter starts at 0 and Failed at false.
		/// </summary>
		private class PaymentPostingWorker
		{
			internal DataSet Data;
			internal string Label;
			internal IDictionary<string, string> Parameters;
			internal DateTime StartDate;
			internal DateTime EndDate;
			internal StringBuilder Log;
			internal RennoRio.Sig.SigBase SigInstance;
			internal string Journal;
			internal MercatorSqlConnection Connection;
			internal bool PostPayments2;
			internal bool PerformMatching2;
			internal string Query;
			internal SqlCommand Command;
			internal List<BookingOutcome> Entries;
			internal int Counter;
			internal bool Failed;

			public PaymentPostingWorker(DataSet data, string label, IDictionary<string, string> parameters, DateTime startDate, DateTime endDate, StringBuilder log, RennoRio.Sig.SigBase sigInstance, string journal, MercatorSqlConnection connection, bool postPayments2, bool performMatching2, string query, SqlCommand command, List<BookingOutcome> entries)
			{
				Data = data;
				Label = label;
				Parameters = parameters;
				StartDate = startDate;
				EndDate = endDate;
				Log = log;
				SigInstance = sigInstance;
				Journal = journal;
				Connection = connection;
				PostPayments2 = postPayments2;
				PerformMatching2 = performMatching2;
				Query = query;
				Command = command;
				Entries = entries;
			}
		}

		/// <summary>
		/// The inputs are fixed at construction and can only be read. The result fields are
		/// internal, so only code in this assembly fills them; the result strings start empty, and
		/// the logs and LastError stay null until they are set.
		/// </summary>
		public class PostIntoAccountingParams
		{
			#region Input Params
			DateTime _date1;
			DateTime _date2;
			string[] _dbooks;
			bool _postPayments;
			bool _performMatching;
			string _multiSoc;
			#endregion

			#region Results Params
			internal string _resultPostSalesPurchases = "";
			internal StringBuilder _sbLogErrorsPostSalesPurchases;

			internal string _resultPostPayments = "";
			internal StringBuilder _sbLogErrorsPostPayments;

			internal string _resultMatching = "";
			internal StringBuilder _sbLogErrorsVatCash;

			internal string _lastError;
			#endregion

			public PostIntoAccountingParams(DateTime date1, DateTime date2, string[] dbooks, bool postPayments, bool performMatching, string multiSoc)
			{
				_date1 = date1;
				_date2 = date2;
				_dbooks = dbooks;
				_postPayments = postPayments;
				_performMatching = performMatching;
				_multiSoc = multiSoc;
			}

			public DateTime Date1
			{
				get { return _date1; }
			}

			public DateTime Date2
			{
				get { return _date2; }
			}

			public string[] Dbooks
			{
				get { return _dbooks; }
			}

			public bool PostPayments
			{
				get { return _postPayments; }
			}

			public bool PerformMatching
			{
				get { return _performMatching; }
			}

			public string MultiSoc
			{
				get { return _multiSoc; }
			}

			public string ResultPostSalesPurchases
			{
				get { return _resultPostSalesPurchases; }
			}

			public string ResultPostPayments
			{
				get { return _resultPostPayments; }
			}

			public string ResultMatching
			{
				get { return _resultMatching; }
			}

			public StringBuilder LogErrorsPostSalesPurchases
			{
				get { return _sbLogErrorsPostSalesPurchases; }
			}

			public StringBuilder LogErrorsPostPayments
			{
				get { return _sbLogErrorsPostPayments; }
			}

			public StringBuilder LogErrorsVatCash
			{
				get { return _sbLogErrorsVatCash; }
			}

			public string LastError
			{
				get { return _lastError; }
			}

		}

		internal class BookingOutcome
		{
			internal int Sequence;
			internal long Total;

			/// <summary>
			/// The constructor's actif goes into Sequence and noSolTags into Total.
			/// </summary>
			public BookingOutcome(int actif, long noSolTags)
			{
				Sequence = actif;
				Total = noSolTags;
			}
		}
		#endregion

	}
}
