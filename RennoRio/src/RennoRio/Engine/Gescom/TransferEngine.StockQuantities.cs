/*
 * Keeps stock valuation in step with a document's lines inside the caller's transaction.
 * UpdateStockQuantities reads the stored stock rows matched by a criteria string, then walks
 * LIGNES_D (or LIGNES_D2 when reversing) and recomputes weighted purchase and cost averages per
 * article with parameterized updates. The two Sum helpers add the quantities of earlier or later
 * lines of the same article, so repeated articles are weighted one after another. Sort orders the
 * lines, and TransformDown checks the document and may ask the user before delegating to the
 * overload that takes a target type.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Text;
using MercatorApi;
using RennoRio.Sig;
using RennoRio.Interfaces;
using MercatorController;

namespace RennoRio.Engine.Gescom
{	
	public partial class TransferEngine : IEngineGescom, IEngine, IDisposable
	{
		/// <summary>
		/// Depends on isNew being set before the call; an existing document keeps its amounts.
		/// </summary>
		private void ResetDiscountColumns()
		{
			// Amounts to pay are cleared on the footer and every line only for a new document.
			if (isNew) 
			{
				PIEDS_D["SDK_MONTANT_A_PAYER"]=0;
				foreach (DataRow LIGNE in LIGNES_D.Rows) {
					LIGNE["SDK_MONTANT_A_PAYER"]=0;
				}
			}
		}
		
		/// <summary>
		/// Argument {0} of the pooled SQL is "-" when reversing and {1} is sqlCriteria. Any failed
		/// read or update sets lastError and returns false without rolling back the transaction.
		/// </summary>
		private bool UpdateStockQuantities(bool reverse, string sqlCriteria, MercatorSqlConnection connection, SqlTransaction transaction, SigStock stock, bool alternateJoin)
		{
			int N_DEC_Q=Globals.N_DEC_Q;
			string SQL;
			
			// The alternate form adds another pooled tail and, for depot stock, repeats the depot
			// fragment.
			if (!alternateJoin) {
				SQL=string.Format(
					StringTable.StringPool.GetString(250445)+
						(stock.FieldList.ContainsKey("DEPOT")?StringTable.StringPool.GetString(250588):StringTable.StringPool.GetString(250557))+
					StringTable.StringPool.GetString(316663), reverse?"-":"", sqlCriteria);
			} else {
				SQL=string.Format(StringTable.StringPool.GetString(250445)+
					(stock.FieldList.ContainsKey("DEPOT")?StringTable.StringPool.GetString(250588):StringTable.StringPool.GetString(250557))+
					StringTable.StringPool.GetString(316905)+(stock.FieldList.ContainsKey("DEPOT")?StringTable.StringPool.GetString(250588):"")+"\n", reverse?"-":"", sqlCriteria);
			}
			
			using (SqlCommand myCommandlib= new SqlCommand(SQL, connection.Connection, transaction)) {
				// The same command object is reused for every line: its parameters are cleared and
				// its text replaced inside the loop.
				DataSet myDataSet=Api.Zselect(connection.Connection,myCommandlib);
				if (myDataSet==null) {
					lastError=string.IsNullOrEmpty(Api.GetLastError())?"Erreur inconnue: dbl See":Api.GetLastError();
					return false;
				} 
				Api.TrimEndDataTable(myDataSet.Tables[0]);
				
				// Stays 0 unless the stock has a DEPOT field; otherwise one number is taken once
				// and used as SLS_DEPOT for every line.
				long numD=0;
				if (stock.FieldList.ContainsKey("DEPOT")) {
					numD=stock.GetNextTagNumber();
				}
				bool hasLotRows=false;
				foreach (DataRow LIGNE in (!reverse?LIGNES_D:LIGNES_D2).Rows) {
					// Lines without an article, with a quantity rounding to zero, or with no
					// stored row are skipped before any write.
					if (LIGNE["SDK_I"].ToString()=="") continue;  // = ligne nouvelle
					if (Math.Round(Convert.ToDouble(LIGNE["QTE"]),N_DEC_Q)==0) continue;
					DataRow[] FOUNDROWS=myDataSet.Tables[0].Select(string.Format("SDK={0}",Api.UnquoteSql(LIGNE["SDK_I"].ToString())));
					if (FOUNDROWS.Length==0) continue; // ligne non trouvée dans les infos originelles
					double qte=Convert.ToDouble(LIGNE["QTE"]);
					double qteCibleOrg;
					// Example: stored QTE 10 and 5 units on earlier lines of the same article give
					// 15. Reversing subtracts the quantities of later lines instead. A negative
					// result is clamped to 0.
					if (!reverse) {
						qteCibleOrg=Convert.ToDouble(FOUNDROWS[0]["QTE"])+SumPrecedingQuantity(LIGNE);
					} else {
						qteCibleOrg=Convert.ToDouble(FOUNDROWS[0]["QTE"])-SumFollowingQuantity(LIGNE);
					}
					if (Math.Round(qteCibleOrg,N_DEC_Q)<0) qteCibleOrg=0;
			
					myCommandlib.Parameters.Clear();
					StringBuilder SB=new StringBuilder("");
					myCommandlib.Parameters.AddWithValue("DATE_MVT",DateTime.Today);
					
					if (stock.FieldList.ContainsKey("DEPOT")) { // SIG_LOT_STK
						SB.Append("UPDATE SIG_LOT_STK SET SLS_QTE=@SLS_QTE, SLS_PMP_PA=@SLS_PMP_PA, SLS_PMP_PR=@SLS_PMP_PR WHERE SLS_ARTICLE=@SLS_ARTICLE AND SLS_DEPOT=@SLS_DEPOT \n");
						SqlParameter SLS_DEPOT=myCommandlib.Parameters.AddWithValue("SLS_DEPOT",numD);
					}
			
					double TPMP_PA=Convert.ToDouble(LIGNE["KPA"]);
					bool change=true;
					double PMP_PA=0;
					double PMP_PR=0;
					// Example: 10 in stock at 4 plus a line of 5 at KPA 7 gives (40+35)/15 = 5. If
					// stock plus line is zero or less, the line price is used for both averages.
					if (!reverse) {
						if (Math.Round(qteCibleOrg+qte,N_DEC_Q)<=0) {
							PMP_PA=TPMP_PA;
							PMP_PR=TPMP_PA;
						} else {
							PMP_PA=(Convert.ToDouble(FOUNDROWS[0]["SLS_PMP_PA"])*qteCibleOrg+TPMP_PA*qte)/(qteCibleOrg+qte);
							PMP_PR=(Convert.ToDouble(FOUNDROWS[0]["SLS_PMP_PR"])*qteCibleOrg+TPMP_PA*qte)/(qteCibleOrg+qte);
						}
					} else {
						// Undoes the weighting: with 10 left, a line of 5 at 7 and a current
						// average of 5, (75-35)/10 = 4. With nothing left, SIG_LOT is not updated.
						if (Math.Round(qteCibleOrg,N_DEC_Q)<=0) {
							change=false;
							PMP_PA=0;
							PMP_PR=0;
						} else {
							PMP_PA=(Convert.ToDouble(FOUNDROWS[0]["SLS_PMP_PA"])*(qteCibleOrg+qte)+-TPMP_PA*qte)/qteCibleOrg;
							PMP_PR=(Convert.ToDouble(FOUNDROWS[0]["SLS_PMP_PR"])*(qteCibleOrg+qte)+-TPMP_PA*qte)/qteCibleOrg;
						}
					}
					if (change) {
						SB.Append("UPDATE SIG_LOT SET SL_PMP_PA=@SL_PMP_PA ,SL_PMP_PR=@SL_PMP_PR WHERE SL_ARTICLE=@SL_ARTICLE \n");
						SqlParameter SL_PMP_PA=myCommandlib.Parameters.AddWithValue("SL_PMP_PA", Math.Round(PMP_PA,Globals.DEC_DEV_B));
						SqlParameter SL_PMP_PR=myCommandlib.Parameters.AddWithValue("SL_PMP_PR", Math.Round(PMP_PR,Globals.DEC_DEV_B));
						// The rounded averages are written back to the stored row, so a later line
						// of the same article weights from the updated value.
						FOUNDROWS[0]["SLS_PMP_PA"]=Math.Round(PMP_PA,Globals.DEC_DEV_B);
						FOUNDROWS[0]["SLS_PMP_PR"]=Math.Round(PMP_PR,Globals.DEC_DEV_B);
					}
					// Each batch ends by recomputing SLS_DISPONIBLE as quantity minus reserved
					// quantity.
					SB.AppendLine("UPDATE SIG_LOT_STK SET SLS_DISPONIBLE=SLS_QTE-SLS_QTE_RESERVEE FROM SIG_LOT_STK INNER JOIN SIG_LOT ON SIG_LOT_STK.SLS_ARTICLE=SIG_LOT.SL_ARTICLE");
					// One Char-typed article parameter serves both the SIG_LOT and SIG_LOT_STK
					// updates.
					SqlParameter SL_ARTICLE=myCommandlib.Parameters.AddWithValue("SL_ARTICLE", LIGNE["SDK_I"]); SL_ARTICLE.SqlDbType=SqlDbType.Char;
					myCommandlib.CommandText=SB.ToString();

					if (!Api.SqlExec(myCommandlib)) {
						lastError=string.IsNullOrEmpty(Api.GetLastError())?"Erreur inconnue: dbl Set":Api.GetLastError();
						return false;
					}
					// Becomes true once any processed line matched a stored row with a non-empty
					// SLS_ARTICLE.
					hasLotRows|=FOUNDROWS[0]["SLS_ARTICLE"].ToString()!="";
				}
				
				// traitement des stocks sérialisés si les lignes correspondantes contiennent des articles sérialisés
				if (Globals.ParamsMap[StringTable.StringPool.GetString(253450)]=="1") {
					// The serialized-stock script runs once after all lines, only when the pooled
					// setting is "1" and some line had lot rows; the count it returns is ignored.
					if (hasLotRows) {
						int n=0;
						if (!stock.ScriptsApplyToSomeRecords(string.Format(StringTable.StringPool.GetString(317455), reverse?"-":"", sqlCriteria), connection, transaction, false, false, ref n)) {
							lastError="Erreur lors de la mise à jour des stocks sérialisés après mouvement\nProvoque par le forçage de ValeurStockSerie=0 (nécessaire à la cohérence des valeurs de stocks sérialisés)";
							return false;
						}
					}
				}
			} // using(myCommandlib)
			return true;
		}
		
		/// <summary>
		/// Sums QTE of LIGNES_D rows before the given line with the same article. If the line is
		/// not in the table, every matching row is summed.
		/// </summary>
		private double SumPrecedingQuantity(DataRow line)
		{
			double total=0;
			string article=line["SDK_I"].ToString();
			foreach (DataRow NEW_LIGNE in LIGNES_D.Rows) {
				if (NEW_LIGNE == line) break;
				if (NEW_LIGNE["SDK_I"].ToString()==article) {
					total+=Convert.ToDouble(NEW_LIGNE["QTE"]);
				}
			}
			return total;
		}
		
		/// <summary>
		/// Sums QTE of LIGNES_D2 rows after the given line with the same article. If the line is
		/// absent, the result is 0.
		/// </summary>
		private double SumFollowingQuantity(DataRow line)
		{
			double total=0;
			string article=line["SDK_I"].ToString();
			bool found=false;
			foreach (DataRow NEW_LIGNE in LIGNES_D2.Rows) {
				if (NEW_LIGNE == line) {
					found=true;
					continue;
				}
				if (!found) continue;
				if (NEW_LIGNE["SDK_I"].ToString()==article) {
					total+=Convert.ToDouble(NEW_LIGNE["QTE"]);
				}
			}
			return total;
		}
		
		/// <summary>
		/// An error from the sort is shown in a stop dialog and returns false, leaving lastError
		/// null.
		/// </summary>
		public bool Sort(string criteria) 
		{
			lastError=null;
			AbortRequested=false;
			
			if (DocumentData==null || !DocumentData.Tables.Contains("PIEDS") || !DocumentData.Tables.Contains("LIGNES")) {
				lastError="Un jeu de document doit être défini pour pouvoir appeler cette fonction";
				return false;
			}
			if (isClosed) {
				lastError="Opération impossible sur le document en cours de calcul";
				return false;
			}
			try {
				Api.DataTableSort(LIGNES_D,criteria);
			} catch (Exception e) {
				Dialogs.Stop(_Divers.Iif_langue(Globals.Langue,"Sort problems","Erreurs pendant le tri...","Erreurs pendant le tri...")+"\n"+e.Message+(e.InnerException!=null?"\n"+e.InnerException.Message:""));
				return false;
			}

			return true;
		}
		
		/// <summary>
		/// The checks need PIEDS, LIGNES and LIGNES2, an open document and one that is not
		/// read-only.
		/// </summary>
		public bool TransformDown()
		{
			lastError=null;
			AbortRequested=false;
			if (DocumentData==null || !DocumentData.Tables.Contains("PIEDS") || !DocumentData.Tables.Contains("LIGNES2") || !DocumentData.Tables.Contains("LIGNES")) {
				lastError="Un jeu de document doit être défini pour pouvoir appeler cette fonction";
				return false;
			}
			if (isClosed) {
				lastError="Opération impossible sur le document en cours de calcul";
				return false;
			}
			if (IsReadOnly) {
				lastError="Le document à transformer est incorrect...";
				return false;
			}
				
			if (!Api.IsWeb) {
				// On the desktop, a type 0 document lets the user pick between two delivery types.
				// Button 3 cancels, and any other button n is passed on as n+1, so button 1 gives
				// TransformDown(2).
				if (Type==0) {
					int PLANCHER=Dialogs.Answer3Buttons(_Divers.Iif_langue(Globals.Langue,"The transfer of this BL authorizes :","Le transfert de ce BL autorise :","Le transfert de ce BL autorise :"),MercatorController.xFunctions.xLibTypeDoc("GBL",2,Globals.Langue),MercatorController.xFunctions.xLibTypeDoc("GBL",3,Globals.Langue),Api.Iif_langue(Globals.Langue,1));
					if (PLANCHER==3) {
						return false;
					}
					return TransformDown(PLANCHER+1);
				}
			}		
			if (!Api.IsWeb) {
				// A type 2 document needs a yes on the desktop; on the web no dialogs are shown.
				if (Type==2) {
					if (!Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue,"Nested remittance making the invoice subject to checking stocks and semi-finished products, do you want to transfer this invoice ?","Acomptes ci joint rendant la facture contrôlable des niveaux de stocks et demi-produits, voulez-vous soumettre cette facture au contrôle ?","Acomptes ci joint rendant la facture contrôlable des niveaux de stocks et demi-produits, voulez-vous soumettre cette facture au contrôle ?"))) {
						return false;
					}
				}
			}
			// Otherwise the target is the next type, so type 2 goes to TransformDown(3).
			return TransformDown(Type+1);
		}
	}
}
