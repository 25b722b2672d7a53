/*
 * Turns the rows of RestockTable into purchase billing documents, one for each distinct reference
 * and quantity pair. After a confirmation and a before-event that can cancel, GenerateRestock
 * opens one connection, saves the restock first in production mode, bulk-copies the restock list
 * into MARAP plus identity, and reads [LFAC plus identity] as two tables: line sources (LFAC) and
 * item sources (BFAC). Each pair gets its own BillingEngine, which is given the item and one line
 * for each matching restock row, with its quantities and conversion coefficients adjusted before
 * it is saved. The count and range of the saved numbers go to the after-event, then the form
 * closes, a summary is shown, the history opens, and in production RunRestock reuses the same
 * connection.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using RennoRio._BaseClasses;
using RennoRio.Wait;
using MercatorApi;
using RennoRio.Engine.Gescom;
using static RennoRio.Engine.Gescom.Billing;
using RennoRio.Interfaces;

namespace RennoRio.Forms.Gescom
{
	public partial class GescomRestockForm : BaseForm, IPrintableForm, IStandardPrintableForm
	{
		/// <summary>
		/// Most setup failures (no connection, save, query, bulk copy or select failing) return
		/// silently; per-item failures show a message and skip only that document.
		/// </summary>
		private void GenerateRestock(object sender,EventArgs e)
		{
			// Answering no leaves before any event or database work.
			if (!Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue,"Rappel : ce processus va effectuer le réapprovisionnement des articles prochainement à l'alerte stock.\r\nSouhaitez-vous continuer ?","Warning: this process will create refill invoices for items approaching to restock now.\r\nDo you want to continue?","Achtung: Rückauffüllung, Liste von Artikeln kann erstellen werden, um eine Rechnung zu erstellen.\r\nSie möchten fortfahren?")))
				return;

			/// call before event
			if (beforeGenerateHandler != null)
			{
				// A handler that sets CancelGenerate stops everything before the connection is
				// opened.
				BeforeGenerateEventArgs beforeGenerateEventArgs=new BeforeGenerateEventArgs();
				beforeGenerateHandler(this,beforeGenerateEventArgs);
				if (beforeGenerateEventArgs.CancelGenerate)
					return;
			}

			// Quantities are rounded to this many decimals, and a value that rounds to zero is
			// treated as zero.
			int DecimalNbQ=Globals.N_DEC_Q;
			DataSet ds=null;

			// The connection is disposed when this block ends, after the history display and any
			// RunRestock call.
			using (MercatorSqlConnection msc=new MercatorSqlConnection(Globals.RepDataValue,true))
			{
				/// check connection
				if (msc.Connection==null)
					return;

				/// save restock
				if (isProduction && !SaveRestock(msc))
					return;

				/// load items
				string cmdtext=string.Format("select ARTCOD,ARTLIA,ARTQST,ARTQRS,ARTQCD,ARTQFM,ARTQRP,ARTQAP,ARTCON from ARTICLE where MAG='{0}' and ARTQST<>0 order by ARTCOD",identity);
				using (SqlCommand cmd=new SqlCommand(cmdtext,msc.Connection))
				{
					// A false result ends generation with no message.
					if (!Api.SqlExec(cmd))
						return;

					/// load list in D database
					Dictionary<string,string> columns=new Dictionary<string,string>();
					// REFERENCE and QTE are bulk-copied with the collations of the P_REF field of
					// sigStock and the P_D_QTE field of sigFou.
					columns.Add("REFERENCE",sigStock.FieldList["P_REF"].Collation);
					columns.Add("QTE",sigFou.FieldList["P_D_QTE"].Collation);
					if (!Api.BulkDataTable(RestockTable,"MARAP"+identity,msc.Connection,null,columns))
						return;

					/// fill invoice
					cmdtext=string.Format("select * from [LFAC{0}]",identity);
					// The select must return at least two result sets, because both are renamed
					// below; a null result ends generation.
					ds=Api.Zselect(msc,cmdtext);
					if (ds==null)
						return;

					// Trailing spaces are trimmed so the string filters in the Select calls below
					// match stored values.
					Api.TrimEndDataSet(ds);
					ds.Tables[0].TableName="LFAC";
					ds.Tables[1].TableName="BFAC";
				}

				/// disable controls
				magic.Enabled=false;

				/// lets go
				int billingNb=0;
				// The extremes are replaced by the first saved number; if nothing is saved, they
				// stay at MaxValue and MinValue and are passed to the after-event that way.
				long minBillingNumber=long.MaxValue;
				long maxBillingNumber=long.MinValue;
				Api.TrimDataTable(RestockTable);
				// Rows with an empty reference are dropped, and ToTable(true,...) keeps distinct
				// pairs: rows (A,5), (A,5), (A,3) give two documents, A/5 and A/3, and both A/5
				// rows later become lines of the same document.
				DataTable dt=(new DataView(RestockTable,"REFERENCE<>''","",DataViewRowState.CurrentRows)).ToTable(true,new string[] {"REFERENCE","QTE"});
				// The progress bar counts distinct pairs, not restock rows.
				Progress.ProgressCreate(dt.Rows.Count);
				foreach (DataRow r in dt.Rows)
				{
					Progress.ProgressIncrement(1);

					Wait.WaitStatic.WaitWindow(_Divers.Iif_langue(Globals.Langue,"Calcul du réapprovisionnement, article ","Generatoring restock invoice, item ","Rechnungsrworben, artikel ")+"'"+r["REFERENCE"].ToString()+"'...");

					/// new billing
					using (RennoRio.Engine.Gescom.BillingEngine b=BillingEngine.CreateEngine(RennoRio.Engine.Gescom.Billing.TypeVAEnum.Purchase,4,jouPrefix,BillingEngine.ContextEnum.Restock))
					{
						// A pair whose engine has no working data is skipped with no message and
						// no document.
						if (b.WorkingData==null)
							continue;

						/// select item
						DataRow[] artr=ds.Tables["BFAC"].Select(string.Format("BFARTCOD='{0}'",Api.UnquoteSql(r["REFERENCE"].ToString())));
						// The reference must exist in BFAC; if it doesn't, a message is shown and
						// no document is made.
						if (artr.Length==0)
						{
							Dialogs.Stop(string.Format("Article {0} does not exist in invoice.",r["REFERENCE"]));
							continue;
						}

						/// set item
						DataTable cm=ds.Tables["BFAC"].Clone();
						// Importing into a clone gives a one-row table, so a copy of the BFAC row
						// is passed as the item row.
						cm.ImportRow(artr[0]);
						// On failure the engine's lastError is shown with the reference.
						if (!b.ApplyCustomerSupplier3(r["REFERENCE"].ToString(),cm.Rows[0],null,false))
						{
							Dialogs.Stop(_Divers.Iif_langue(Globals.Langue,"Échec pour : ","Failure : ","Fehler : ")+string.Format("Ref {0} - {1}",r["REFERENCE"],b.lastError)+".");
							continue;
						}

						// Only in production, and only when the backorder parameter is "B", does
						// the footer text record the restock quantity; MAG is set in every case.
						if (isProduction)
							if (Globals.ParamsMap["_NETVENTES-BACKORDER-RESTOCK"]=="B")
								b.PIEDS["@PIEDS"]=_Divers.Iif_langue(Globals.Langue,"Quantité réapprovisionnement en commande fournisseur(s) ","Restock amount generated in furnisher orders ","Restock amount generated in furnisher orders ")+r["QTE"].ToString();
						b.PIEDS["MAG"]=askRestockResult.IdDepot;

						/// get restock quantity
						bool KO=false;
						// Collects one RESTOCK_LOCK statement for each line with a lock key, for
						// the whole document.
						StringBuilder sb=new StringBuilder();
						// Fetches every original restock row with this reference and quantity;
						// each row becomes one line.
						foreach (DataRow dr in RestockTable.Select(string.Format("REFERENCE='{0}' and QTE={1}",Api.UnquoteSql(r["REFERENCE"].ToString()),r["QTE"])))
						{
							// A missing LFAC row aborts the whole document, not only that line.
							DataRow[] drarr=ds.Tables["LFAC"].Select(string.Format("LFNUM={0}",Api.UnquoteSql(dr["NUMERO"].ToString())));
							if (drarr.Length==0)
							{
								Dialogs.Stop(_Divers.Iif_langue(Globals.Langue,"Échec pour : ","Failure : ","Fehler : ")+string.Format("Réapprovisionnement {0} does not exist in LFAC table.",r["REFERENCE"])+string.Format(" ({0})",dr["NUMERO"]));
								KO=true;
								break;
							}

							// n is the index of the new row in LIGNES; every write below targets
							// that row.
							int n=b.AppendLine();
							if (!b.InsertBillingItem(drarr[0],b.LIGNES.Rows[n],null,0,0,0,Convert.ToDouble(dr["QTE"]),true,true,true,true,false,null,null,null))
							{
								KO=true;
								break;
							}

							// QQ is stored as AQTE and, when it is nonzero, serves as the multiple
							// for the line quantity.
							double q=Api.ConvertToDouble(dr["QQ"]);
							Api.SmartReplace(b.LIGNES.Rows[n],"AQTE",q,DecimalNbQ);
							if (System.Math.Round(q,DecimalNbQ)!=0)
							{
								// For a line that isn't ISCONTRE, the quantity is rounded to a
								// multiple of q; if that gives zero, it becomes q, negated when
								// SEQUENC CONTRE is true (for example -5 for q 5).
								if (!Convert.ToBoolean(b.LIGNES.Rows[n]["ISCONTRE"]))
								{
									Api.SmartReplace(b.LIGNES.Rows[n],b.quantityColumn,b.RoundToMultiple(Convert.ToDouble(b.LIGNES.Rows[n][b.quantityColumn]),q),DecimalNbQ);
									if (System.Math.Round(Convert.ToDouble(b.LIGNES.Rows[n][b.quantityColumn]),DecimalNbQ)==0)
										Api.SmartReplace(b.LIGNES.Rows[n],b.quantityColumn,q*(Convert.ToBoolean(b.SEQUENC["CONTRE"])?-1:1),DecimalNbQ);
								}
							}

							/// get conversion coef (ACHFKI->ACHKI)
							if (sigStock.FieldList.ContainsKey("GES-COMMANDE_ACHKI_PROPOSED"))
								if (sigStock.FieldList["GES-COMMANDE_ACHKI_PROPOSED"].IsString)
									if (sigStock.FieldList.ContainsKey("GES-COMMANDE_ACHKIF_PROPOSED"))
										if (sigStock.FieldList["GES-COMMANDE_ACHKIF_PROPOSED"].IsString)
											if (sigStock.FieldList.ContainsKey("GES-COMMANDE_ACHUNI_PROPOSED"))
												if (sigStock.FieldList["GES-COMMANDE_ACHUNI_PROPOSED"].IsString)
													if (sigStock.FieldList.ContainsKey("GES-COMMANDE_COP_PROPOSED"))
														if (sigStock.FieldList["GES-COMMANDE_COP_PROPOSED"].IsBoolean)
															if (sigStock.FieldList.ContainsKey("GES-COMMANDE_CPF_PROPOSED"))
																if (sigStock.FieldList["GES-COMMANDE_CPF_PROPOSED"].IsBoolean)
																	if (sigStock.FieldList.ContainsKey("GES-COMMANDE_CON_PROPOSED"))
																		if (sigStock.FieldList["GES-COMMANDE_CON_PROPOSED"].IsBoolean)
																			if (sigStock.FieldList.ContainsKey("GES-COMMANDE_PRV_PROPOSED"))
																				if (sigStock.FieldList["GES-COMMANDE_PRV_PROPOSED"].IsNumeric)
																					if (sigStock.FieldList.ContainsKey("GES-FAC_ACHFKI_PROPOSED"))
																						if (sigStock.FieldList["GES-FAC_ACHFKI_PROPOSED"].IsNumeric)
																							if (sigStock.FieldList.ContainsKey("GES-FAC_ACHKI_PROPOSED"))
																								if (sigStock.FieldList["GES-FAC_ACHKI_PROPOSED"].IsNumeric)
																									if (sigStock.FieldList.ContainsKey("GES-COMMANDE_KCP_PROPOSED"))
																										if (sigStock.FieldList["GES-COMMANDE_KCP_PROPOSED"].IsNumeric)
																											if (sigStock.FieldList.ContainsKey("GES-COMMANDE_KPF_PROPOSED"))
																												if (sigStock.FieldList["GES-COMMANDE_KPF_PROPOSED"].IsNumeric)
																													if (sigStock.FieldList.ContainsKey("GES-COMMANDE_ACHFKI_PROPOSED"))
																														if (sigStock.FieldList["GES-COMMANDE_ACHFKI_PROPOSED"].IsString)
																															if (sigStock.FieldList.ContainsKey("GES-COMMANDE_SUP_PROPOSED"))
																																if (sigStock.FieldList["GES-COMMANDE_SUP_PROPOSED"].IsString)
																																	if (drarr[0]["GES-COMMANDE_SUP_PROPOSED"].ToString()==drarr[0]["GES-COMMANDE_ACHFKI_PROPOSED"].ToString())
																																		if (drarr[0]["GES-COMMANDE_ACHFKI_PROPOSED"].ToString()!="")
																																		{
																																			// This block runs only when every field definition
																																			// above exists with the expected type and the
																																			// proposed SUP equals a non-empty ACHFKI; each
																																			// divisor that rounds to zero is replaced by 1, and
																																			// an empty COP, PRV or CON counts as 1.
																																			double n1=Convert.ToDouble(drarr[0]["GES-FAC_ACHKI_PROPOSED"]);
																																			if (System.Math.Round(n1,DecimalNbQ)==0)
																																				n1=1;

																																			double n2=Convert.ToDouble(drarr[0]["GES-FAC_ACHFKI_PROPOSED"]);
																																			if (System.Math.Round(n2,DecimalNbQ)==0)
																																				n2=1;

																																			double cfo=drarr[0]["GES-COMMANDE_COP_PROPOSED"].ToString()==""?1:Convert.ToDouble(drarr[0]["GES-COMMANDE_COP_PROPOSED"]);
																																			if (System.Math.Round(cfo,DecimalNbQ)==0)
																																				cfo=1;

																																			double pf=drarr[0]["GES-COMMANDE_PRV_PROPOSED"].ToString()==""?1:Convert.ToDouble(drarr[0]["GES-COMMANDE_PRV_PROPOSED"]);
																																			if (System.Math.Round(pf,DecimalNbQ)==0)
																																				pf=1;

																																			double cs=drarr[0]["GES-COMMANDE_CON_PROPOSED"].ToString()==""?1:Convert.ToDouble(drarr[0]["GES-COMMANDE_CON_PROPOSED"]);
																																			if (System.Math.Round(cs,DecimalNbQ)==0)
																																				cs=1;

																																			// For example, QTE 12, n1 1, n2 6, cfo 1, pf 2 and
																																			// cs 1 give 12*1/(6*1*2*1) = 1.
																																			if (b.LIGNES.Columns.Contains("QDEB3"))
																																				b.LIGNES.Rows[n]["QDEB3"]=System.Math.Round(Convert.ToDouble(dr["QTE"])*n1/(n2*cfo*pf*cs),DecimalNbQ);

																																			// Each coefficient is written only when the engine's
																																			// lines have that column.
																																			if (b.LIGNES.Columns.Contains("ACHKCP"))
																																				b.LIGNES.Rows[n]["ACHKCP"]=cfo;

																																			if (b.LIGNES.Columns.Contains("ACHKPF"))
																																				b.LIGNES.Rows[n]["ACHKPF"]=pf;

																																			if (b.LIGNES.Columns.Contains("ACHKCS"))
																																				b.LIGNES.Rows[n]["ACHKCS"]=cs;
																																		}

							// When ARTSNEG is true, the line takes its PRV from the restock row.
							if (Convert.ToBoolean(drarr[0]["ARTSNEG"]))
								b.LIGNES.Rows[n]["PRV"]=dr["PRV"];

							// A null remark is stored as an empty string.
							b.LIGNES.Rows[n]["REMARQUE"]=dr["REMARQUE"]==DBNull.Value?"":dr["REMARQUE"];

							/// lock command
							string lockKey=dr["LOCKKEY"].ToString();
							// The key is fixed-width: characters 0 to 4 and 15 to 24 are quoted,
							// and 5 to 14 are trimmed and passed unquoted, so a non-empty key
							// shorter than 25 characters throws.
							if (lockKey!="")
								sb.AppendFormat("exec RESTOCK_LOCK '{0}',{1},'{2}'\r\n",Api.UnquoteSql(lockKey.Substring(0,5)),lockKey.Substring(5,10).Trim(),Api.UnquoteSql(lockKey.Substring(15,10)));
						}

						// An aborted document is not saved, and the engine is disposed by the
						// using block.
						if (KO)
							continue;

						/// update amounts
						bool recalc=b.UpdateAmounts();

						// LockCommand is set only when at least one line had a lock key.
						if (sb.Length>0)
							b.LockCommand=new SqlCommand(sb.ToString());

						/// save
						if (!b.Save())
						{
							// A failed save is neither counted nor part of the number range.
							Dialogs.Stop(_Divers.Iif_langue(Globals.Langue,"Échec pour : ","Failure : ","Fehler : ")+string.Format("Ref {0} - {1}",r["REFERENCE"],b.lastError));
							continue;
						}

						/// processed invoice
						billingNb++;
						// The saved numbers give the range used by the after-event and the history
						// filter.
						if (b.SavedNumber<minBillingNumber)
							minBillingNumber=b.SavedNumber;
						if (b.SavedNumber>maxBillingNumber)
							maxBillingNumber=b.SavedNumber;
					}
				}

				// The dataset is no longer needed once all pairs are processed.
				ds=null;

				/// end
				Wait.WaitStatic.WaitClear();
				// Progress and the wait window are cleared even when no document was saved.
				Progress.ProgressDestroy();

				/// confirm proceeded
				isLocked=true;

				/// call after event
				if (afterGenerateHandler!=null)
				{
					// When the handler sets DoNotShowDialogAndHistoric, the method returns before
					// the cache clear, the close, the messages, the history and RunRestock.
					AfterGenerateEventArgs afterGenerateEventArgs=new AfterGenerateEventArgs(billingNb,minBillingNumber,maxBillingNumber);
					afterGenerateHandler(this,afterGenerateEventArgs);
					if (afterGenerateEventArgs.DoNotShowDialogAndHistoric)
						return;
				}

				// Engine cache is cleared once per run, after all documents.
				BillingEngine.ClearCache();

				/// close
				Close();

				/// message
				if (isProduction)
				{
					// A count of 0 or 1 shows the singular message.
					if (billingNb>1)
						Dialogs.Stop(string.Format(_Divers.Iif_langue(Globals.Langue,"Un total de {0} factures ont été pré-enregistrées en cours de validation.\r\nL'enregistrement définitif des factures n'a pas encore été possible.","A total of {0} invoices have been pre-recorded in the course of validation.\r\nThe final registration invoice was not already possible.","Insgesamt {0} Rechnungen wurden bei der Validated report pro vorherige.\r\nDie endgültige Registrierung Hinweis war nicht bereits möglich."),billingNb));
					else
						Dialogs.Stop(string.Format(_Divers.Iif_langue(Globals.Langue,"Une facture a été pré-enregistrée en cours de validation.\r\nL'enregistrement définitif de la facture n'a pas encore été possible.","Invoice has been pre-registered during validation.\r\nThe final registration of the invoice was not already possible.","Invoice wurde bei der Validated report pro vorherige.\r\nDie endgültige Registrierung des Hinweises war nicht bereits möglich."),billingNb));
				}
				else
				{
					if (billingNb>1)
						Dialogs.Stop(string.Format(_Divers.Iif_langue(Globals.Langue,"Un total de {0} factures ont été générées en cours de validation.\r\nPour information, l'inventaire est remis en route uniquement par dépille. Vous pouvez maintenant automatiquement ouvrir les factures.\r\nL'acceptation des factures est confirmée en fin d'opération.","A total of {0} invoices have been generated in the course of validation.\r\nFor information, the inventory is started only lootted. You can now automatically open the invoices.\r\nAcceptance of invoices is scheduled at the end of the operation.","Insgesamt {0} Rechnungen wurden bei der Validated report erstellt.\r\nWeitere Informationen finden Sie Inventory wird nur geraubt in Gang gesetzt. Sie können nun automatisch öffnen Sie die Rechnungen.\r\nAkzeptierung der Rechnungen soll am Ende der Operation."),billingNb));
					else
						Dialogs.Stop(string.Format(_Divers.Iif_langue(Globals.Langue,"Une facture a été générée en cours de validation.\r\nPour information, l'inventaire est remis en route uniquement par dépille. Vous pouvez maintenant automatiquement ouvrir la facture.\r\nL'acceptation des factures est confirmée en fin d'opération.","Invoice has been generated during validation.\r\nFor information, the inventory is started only lootted. You can now automatically open the invoice.\r\nAcceptance of invoices is scheduled at the end of the operation.","Invoice generated during validation.\r\nWeitere Informationen finden Sie Inventory wird nur geraubt in Gang gesetzt. Sie können nun automatisch öffnen Sie die Rechnung.\r\nAkzeptierung der Rechnungen soll am Ende der Operation."),billingNb));
				}

				/// proposd to open ...
				if (billingNb>=1)
				{
					// Filters the history by journal prefix and by the saved number range, and
					// runs only when at least one document was saved.
					string zselectWhere=string.Format("BANCODE='{0}' and GSC_BILLID>={1} and GSC_BILLID<={2}",Api.UnquoteSql(jouPrefix),minBillingNumber,maxBillingNumber);
					// Production shows BCF history, otherwise BFAC; the flag is true when
					// THMOUVERT isn't 1.
					Globals.MainInstance.ShowHistAfterAutomaticProcedure(isProduction?"BCF":"BFAC",zselectWhere,Convert.ToInt32(dataSet.Tables["THM"].Rows[0]["THMOUVERT"])!=1,jouPrefix);

					/// run restock
					if (isProduction)
					{
						// The connection is kept open so RunRestock can use it directly.
						msc.MaintainSqlConnectionOpen=true;
						RunRestock(msc.Connection,null);
					}
				}
			}
		}
	}
}
