/*
 * Posts sales and purchase documents into accounting for a date range, then can go on to post
 * payments, clean up and match them. A run is either driven by a PostIntoAccountingParams object
 * or, when that is null, by dialogs; silent only hides messages. The selection query loads archive
 * rows into a DataSet on one connection, and the chosen rows are bulk-copied into a session
 * temporary table. Worker objects then run on that connection, and their results are read from
 * their fields afterwards. The connection and one SqlCommand are shared by every step and disposed
 * in finally blocks; failures write to _lastError and return early.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;
using MercatorApi;
using RennoRio.Forms.Accounting.AccountingDialogs;
using RennoRio;
using RennoRio.Sig;
using System.Data;
using System.Data.SqlClient;

namespace RennoRio.Forms.Accounting.AccountingProcedures {
	public static partial class Procedures {
		/// <summary>
		/// Every failure path records its text in _lastError only when postIntoAccountingParams is
		/// non-null, so an interactive run reports failures through dialogs alone.
		/// </summary>
		public static void PostIntoAccounting(PostIntoAccountingParams postIntoAccountingParams,bool silent) {
			string multiSoc="";
			// With parameters and the flag set, the company suffix comes from MultiSoc, with null
			// turned into an empty string. Interactively, the user picks it from a dialog, and
			// cancelling ends the run. With the flag clear, multiSoc stays empty.
			if(postIntoAccountingParams!=null && Globals.FlagSixtyOne) {
				multiSoc = MercatorApi.Api.IsNull(postIntoAccountingParams.MultiSoc,"");
			} else {
				_Dialogs.DialogAskComboRet dialogRet=null;
				if(Globals.FlagSixtyOne) {
					dialogRet=Dialogs.AskComptaMultiDossier(true);
					if(dialogRet==null) return;
					multiSoc=dialogRet.Id;
				}
			}

			// Journal defaults fall back when ParamsMap lacks the key; sales default to "1".
			string codeJournalDefautAchat=Globals.ParamsMap.ContainsKey("CodeJournalDefautAchat") ? Globals.ParamsMap["CodeJournalDefautAchat"] : StringTable.StringPool.GetString(10951);
			string codeJournalDefautVente=Globals.ParamsMap.ContainsKey("CodeJournalDefautVente") ? Globals.ParamsMap["CodeJournalDefautVente"] : "1";

			// The settings set is chosen by the accounting alias plus the company suffix. The two
			// pending keys are added when missing so the plain indexer reads below cannot throw
			// KeyNotFoundException.
			IDictionary<string,string> db=_Divers.ParamsToDico(Globals.AccountingAliasValue+multiSoc);
			if(db.Keys.Contains("DisplayWithPendings")==false) {
				db.Add("DisplayWithPendings",StringTable.StringPool.GetString(10951));
			}
			if(db.Keys.Contains("ExtraWithPendings")==false) {
				db.Add("ExtraWithPendings",StringTable.StringPool.GetString(10951));
			}
			string extraCondition=db.ContainsKey("ExtraCondition") ? db["ExtraCondition"] : "";

			string displayWithPendings;
			// Only the exact value "1" adds the Pending=0 filter; any other value takes the pooled
			// alternative.
			if(db["DisplayWithPendings"]=="1") {
				displayWithPendings="and Pending=0";
			} else {
				displayWithPendings=StringTable.StringPool.GetString(535792);
			}
			string extraWithPendings;
			// Outside MFACT and MFD the extra filter is fixed, whatever ExtraWithPendings holds.
			if(Globals.ApplicationKind!=MercatorAppl.MFACT && Globals.ApplicationKind!=MercatorAppl.MFD) {
				extraWithPendings=StringTable.StringPool.GetString(535809);
			} else if(db["ExtraWithPendings"]=="1") {
				extraWithPendings="and Pending=0";
			} else {
				extraWithPendings=StringTable.StringPool.GetString(535792);
			}

			// Format slots: {0} language, {1} and {2} the pending filters, {3} a company clause
			// only when multiSoc is non-empty, {4} chosen by a settings value, {5} a user clause
			// only when that user field is non-empty, {6} a raw user field, {7} a clause only when
			// that parameter is non-empty.
			string stSelArch2=string.Format(StringTable.StringPool.GetString(535826),Globals.Langue,displayWithPendings,extraWithPendings,
				multiSoc!="" ? StringTable.StringPool.GetString(536240)+multiSoc+StringTable.StringPool.GetString(69811) : "",
				db[StringTable.StringPool.GetString(536271)]==StringTable.StringPool.GetString(10951) ? "" : StringTable.StringPool.GetString(536288),
				Globals.CurrentUser[StringTable.StringPool.GetString(24301)].ToString()!="" ? StringTable.StringPool.GetString(24320)+Globals.CurrentUser[StringTable.StringPool.GetString(24301)].ToString()+StringTable.StringPool.GetString(24373) : "",
				Globals.CurrentUser[StringTable.StringPool.GetString(24437)],
				Globals.ParamsMap[StringTable.StringPool.GetString(24077)]=="" ? "" : StringTable.StringPool.GetString(24066)+Globals.ParamsMap[StringTable.StringPool.GetString(24077)]+StringTable.StringPool.GetString(16911));

			DataSet ds;
			{
				// A null Connection means opening failed; nothing else has been created yet at
				// that point.
				MercatorApi.MercatorSqlConnection cnx=new MercatorApi.MercatorSqlConnection(Globals.RepDataValue,!silent);
				try {
					if(cnx.Connection==null) {
						if(postIntoAccountingParams!=null) {
							postIntoAccountingParams._lastError="Error while opening transaction "+MercatorApi.Api.LastError;
						}
						return;
					}
					ds=MercatorApi.Api.Zselect(cnx,stSelArch2);
					if(ds==null) {
						if(postIntoAccountingParams!=null) {
							postIntoAccountingParams._lastError="Error while getting archive "+MercatorApi.Api.LastError;
						}
						return;
					}
					MercatorApi.Api.TrimEndDataSet(ds);

					DateTime dateBegin;
					DateTime dateEnd;
					// In parameter mode, each row's ObjSelected is set to whether its CardCode
					// appears in Dbooks. Interactively, the form works on the same table and
					// supplies the dates; cancelling returns before any temporary table exists.
					if(postIntoAccountingParams!=null) {
						dateBegin=postIntoAccountingParams.Date1;
						dateEnd=postIntoAccountingParams.Date2;
						foreach(DataRow dataRow in ds.Tables[0].Rows)
							dataRow["ObjSelected"]=MercatorApi.Api.StringArrayContains(postIntoAccountingParams.Dbooks,dataRow["CardCode"].ToString());
					} else {
						using(var frm=new AccountingAskPostIntoAccouting(ds.Tables[0])) {
							DialogResult result=frm.ShowDialog(Globals.ScreenWindow);
							if(frm.DialogResult!=DialogResult.OK) return;
							dateBegin=frm.DateFrom.Value;
							dateEnd=frm.DateTo.Value;
						}
					}

					// A non-empty extraCondition is joined to the pooled condition with " and ".
					string stSelArch1=string.Format(StringTable.StringPool.GetString(536497),extraCondition!="" ? extraCondition+" and " : "");

					// This check runs on its own RepDataValue query, with @pend bound to the end
					// date.
					DataSet dsCheck=MercatorApi.Api.Zselect(Globals.RepDataValue,stSelArch1,
						 new MercatorApi.MercatorSqlParam("@pend",dateEnd));
					if(dsCheck==null) {
						if(postIntoAccountingParams!=null) {
							postIntoAccountingParams._lastError="Error while getting bounds of invoices/deliveries "+MercatorApi.Api.LastError;
						}
						return;
					}
					// The first cell of the first row is read as a boolean, and true blocks
					// posting. Its message, formatted with dateEnd, is shown only when not silent
					// but is always stored for a caller.
					if(Convert.ToBoolean(dsCheck.Tables[0].Rows[0][0])) {
						if(silent==false) {
							Dialogs.Stop(string.Format(_Divers.Iif_langue(Globals.Langue,StringTable.StringPool.GetString(536872),StringTable.StringPool.GetString(536931),StringTable.StringPool.GetString(536980)),dateEnd.ToShortDateString()));
						}
						if(postIntoAccountingParams!=null) {
							postIntoAccountingParams._lastError=string.Format(_Divers.Iif_langue(Globals.Langue,StringTable.StringPool.GetString(536872),StringTable.StringPool.GetString(536931),StringTable.StringPool.GetString(536980)),dateEnd.ToShortDateString());
						}
						return;
					}
					else {
						// Only interactive runs must confirm the range; silent runs go straight
						// on.
						if(!silent) {
							if(!Dialogs.AnswerYesNo(string.Format(_Divers.Iif_langue(Globals.Langue,"Do you confirm that you have sent whole accounting between {0} and {1} ?","Bevestigt u dat alle documenten tussen {0} en {1} zijn ingeschreven"," هل تؤكد أنك قد أرسلت بين {0} و {1}"),dateBegin.ToShortDateString(),dateEnd.ToShortDateString()))) {
								return;
							}
						}
					}

					#region calc commands

					StringBuilder sbErrors=new StringBuilder();

					RennoRio.Sig.SigBase sig=RennoRio.Sig._SigsStatic.SigByModule(RennoRio.Sig._SigEnum.GEN);
					// The '#' prefix makes the table session-local, so creation, bulk copy,
					// workers and the drop must all use cnx.Connection.
					string tempTable=MercatorApi.Api.Ident();

					SqlCommand cmd=new System.Data.SqlClient.SqlCommand("create Table #"+tempTable+"(DocEntry int,InvoiceId nvarchar(20),LastDocEntry int,CurIsLocCur bit,PostingDate Date,DocCur nvarchar(5),DocTotalFc decimal(20,6),DocTotal decimal(20,6),DocTotalFcNoSign decimal(20,6),DocTotalNoSign decimal(20,6),DocSource int,LineCount int,AccCostAmountSystem decimal(20,6),DiffCostAmountSystem decimal(20,6),DocTotalAr decimal(20,6),TaxDate Date,VatNum nvarchar(20),CardCode nvarchar(20))",cnx.Connection);
					try {
						if(!MercatorApi.Api.SqlExec(cmd)) {
							if(postIntoAccountingParams!=null) {
								postIntoAccountingParams._lastError="Error while creating temporary table "+MercatorApi.Api.LastError;
							}
							return;
						}

						// Rows without ObjDate are dropped from the DataSet itself, so neither the
						// bulk copy nor the workers see them. Select returns an array, so removing
						// rows during this loop does not disturb the enumeration.
						foreach(DataRow dataRow in ds.Tables[0].Select("ObjDate is null"))
							ds.Tables[0].Rows.Remove(dataRow);

						SqlBulkCopy oBulkCpy=new System.Data.SqlClient.SqlBulkCopy(cnx.Connection);

						try {
							// On Azure the destination name takes a pooled prefix instead of '#'.
							if(Globals.IsSqlAzureFlag==false) 
								oBulkCpy.DestinationTableName="#"+tempTable;
							else
								oBulkCpy.DestinationTableName=StringTable.StringPool.GetString(537567)+tempTable;

							// The timeout is three times the global one, so 30 becomes 90 seconds.
							oBulkCpy.BulkCopyTimeout=Globals.TimeOutSqlCommands*3;
							// Once any mapping is added, SqlBulkCopy copies only mapped columns,
							// so only CardCode is filled by this copy.
							System.Data.SqlClient.SqlBulkCopyColumnMapping dtMap=oBulkCpy.ColumnMappings.Add("CardCode","CardCode");

							oBulkCpy.WriteToServer(ds.Tables[0].CreateDataReader());
						}
						catch(SqlException e) {
							if(!silent)
								Dialogs.Stop("Error while performing bulk copy of data "+e.Message+(e.InnerException!=null ? " // "+e.InnerException.Message : ""));
							if(postIntoAccountingParams!=null) {
								postIntoAccountingParams._lastError="Error while performing bulk copy of data "+e.Message+(e.InnerException!=null ? " // "+e.InnerException.Message : "");
							}
							return;

						}
						catch(Exception e) {
							if(!silent)
								Dialogs.Stop("Error while performing bulk copy of data "+e.Message+(e.InnerException!=null ? " // "+e.InnerException.Message : ""));
							if(postIntoAccountingParams!=null) {
								postIntoAccountingParams._lastError="Error while performing bulk copy of data "+e.Message+(e.InnerException!=null ? " // "+e.InnerException.Message : "");
							}
							return;
						}
						finally {
							// Close runs on success and after either handler's return.
							oBulkCpy.Close();
						}



						// The worker gets the filtered DataSet, the temp table, the settings, the
						// range, the shared error buffer and the open connection. FirstRow and
						// RowCount are read from it as soon as the constructor call returns.
						var bookingWorker=new AccountingPostingWorker(ds,tempTable,db,dateBegin,dateEnd,sbErrors,sig,extraCondition,codeJournalDefautAchat,codeJournalDefautVente,cnx,silent);
						new _BaseClasses.ExclusiveBackgroundWorker(bookingWorker,new DoWorkEventHandler(RunAccountingBooking));
						int result1=bookingWorker.FirstRow;
						int result2=bookingWorker.RowCount;

						string message;
						// The message depends on whether errors exist and whether
						// FirstRow+RowCount is positive. For example, no errors with 3 and 2 gives
						// a sum of 5 and the archive text.
						if(sbErrors.Length==0 && result1+result2>0) message=_Divers.Iif_langue(Globals.Langue,"See the accounting archive.", "De boekingen zijn zichtbaar in het boekhoudkundig archief","رؤية مستودع المحاسبة");
						else if(sbErrors.Length>0 && result1+result2>0) message=_Divers.Iif_langue(Globals.Langue,"Errors have occured but other entries may have been generated, see the accounting archive filtering uncheck the box ",
							"Er zijn fouten opgetreden, maar andere items kunnen gegenereerd zijn, kijk naar het boekhoudkundige archief, door het vinkje te verwijderen",
							"حصلت أخطاء ولكن قد يكون أنتجت مداخل أخرى، كل مداخل المحاسبة balance filtering uncheck the box");
						else if(sbErrors.Length==0 && result1+result2==0) message=_Divers.Iif_langue(Globals.Langue,"No entry was created : strange ! The used accounting journals in invoices/deliveries seems not to exist, did you check in ODBC stutus ?",
							"Er werden geen boekingen aangemaakt, vreemd nietwaar?","لم يتم انشاء أي قيد محاسبة : غريب أليس كذلك؟");
						else message=_Divers.Iif_langue(Globals.Langue,"No entry was created because of errors. ",
							"Er werden geen boekingen aangemaakt omwille van de fouten.","لم يتم انشاء أي قيد محاسبة بسبب الأخطاء.");


						// A buffer of exactly one character is reported as a generic error with
						// LastError. A longer buffer is shown as a file when interactive and
						// handed to the caller; an empty one does neither.
						if(sbErrors.Length==1 && postIntoAccountingParams!=null) {
							postIntoAccountingParams._lastError="Error while performing accouting synchronization "+MercatorApi.Api.LastError;
						} else if(sbErrors.Length>1) {
							if(!silent) _Divers.OpenTextAsFile(sbErrors);
							if(postIntoAccountingParams!=null) postIntoAccountingParams._sbLogErrorsPostSalesPurchases=sbErrors;
						}
						// Counts are appended only when the text ends in a period. The English
						// success text does; the English error text ends in a space and gets none.
						if(message.EndsWith(".")) {
							message+=" "+_Divers.Iif_langue(Globals.Langue,"Number of "," Aantal ","  عدد ")+" "+result1.ToString()+" "+
							_Divers.Iif_langue(Globals.Langue,"invoices/deliveries","verkoopfacturen/leveringen"," تم تصدير فواتير")+" "+result2.ToString();
						}

						if(!silent)
							Dialogs.Stop(message);
						if(postIntoAccountingParams!=null) postIntoAccountingParams._resultPostSalesPurchases=message;

						// A new buffer keeps payment errors apart from the invoice errors already
						// handed to the caller in LogErrorsPostSalesPurchases.
						sbErrors=new StringBuilder();

						// The payment phase runs only when a pending setting is "1", and
						// ExtraWithPendings counts only in MFACT or MFD.
						bool displayPendings=db["DisplayWithPendings"]=="1";
						bool extraPendings=false;
						if(Globals.ApplicationKind==MercatorAppl.MFACT || Globals.ApplicationKind==MercatorAppl.MFD) {
							extraPendings=db["ExtraWithPendings"]=="1";
						}
						int resultC=0;
						if(displayPendings || extraPendings) {
							if(postIntoAccountingParams!=null) {
								// Returning here, or on a declined confirmation, skips the
								// temp-table drop at the end; only the finally blocks still
								// dispose the command and connection.
								if(postIntoAccountingParams.PostPayments==false) return;
							}
							else {
								if(!Dialogs.AnswerYesNo(string.Format(_Divers.Iif_langue(Globals.Langue,
								"Do you confirm that you have sent whole accounting of netting of documents between {0} and {1} ?",
								"Bevestigt u dat alle betalingen tussen {0} en {1} zijn ingeschreven","هل تؤكد أنه تم ارسال المحاسبة الكاملة لشطب الديون بين{0} و {1}"),dateBegin.ToShortDateString(),dateEnd.ToShortDateString()))) 
									return;
							}


							// The payment worker fills this list, and it is passed on to
							// PostPendingBookings if matching fails.
							List<BookingOutcome> lstOutAccEntries=new List<BookingOutcome>();

							// One worker object serves the report, cleanup and summary handlers,
							// so its state, including cmd and the outcome list, carries from phase
							// to phase.
							var paymentWorker=new PaymentPostingWorker(ds,tempTable,db,dateBegin,dateEnd,
								sbErrors,sig,extraCondition,cnx,displayPendings,extraPendings,multiSoc,cmd,lstOutAccEntries);
							new _BaseClasses.ExclusiveBackgroundWorker(paymentWorker,new DoWorkEventHandler(RunAccountingReport));
							resultC=paymentWorker.Counter;

							if(sbErrors.Length==0 && resultC>0) message=_Divers.Iif_langue(Globals.Langue,
								"See the accounting archive.","De boekingen zijn raadpleegbaar in het boekhoudkundig archief","راجع محاسبة precision");
							else if(sbErrors.Length==0) message=_Divers.Iif_langue(Globals.Langue,
								"No entry was created : strange ! The used accounting journals in invoices and deliveries seems not to exist, did you check ODBC state ?",
								"Er zijn geen boekingen aangemaakt, vreemd nietwaar?","لم يتم انشاء أي محاسبة : غريب أليس كذلك؟ ");
							else message=_Divers.Iif_langue(Globals.Langue,"No entry was created because of error. ","Er werden geen boekingen opgemaakt omwille van fouten.","   لم يتم انشاء أي محاسبة بسبب خطأ.");


							// The same one-character versus longer-buffer rule applies to payment
							// errors, stored in a separate log.
							if(sbErrors.Length==1 && postIntoAccountingParams!=null) 
								postIntoAccountingParams._lastError="Error while performing accounting synchronization "+MercatorApi.Api.LastError;
							else if(sbErrors.Length>1) {
								if(!silent) _Divers.OpenTextAsFile(sbErrors);
								if(postIntoAccountingParams!=null) postIntoAccountingParams._sbLogErrorsPostPayments=sbErrors;
							}

							if(message.EndsWith(".")) {
								// The count is placed between two pooled strings.
								message+=StringTable.StringPool.GetString(5243)+resultC.ToString()+StringTable.StringPool.GetString(4744);
							}

							if(!silent)
								Dialogs.Stop(message);
							if(postIntoAccountingParams!=null)
								postIntoAccountingParams._resultPostPayments=message;


							// Cleanup runs only after an error-free payment pass.
							if(sbErrors.Length==0) {
								new _BaseClasses.ExclusiveBackgroundWorker(paymentWorker,new DoWorkEventHandler(RunAccountingCleanup));
							}

							// Parameter mode reads PerformMatching; otherwise the user is asked.
							bool doMatching=postIntoAccountingParams!=null ? postIntoAccountingParams.PerformMatching :	Dialogs.AnswerYesNo(
								_Divers.Iif_langue(Globals.Langue,"Do you want to match any payments automatically ?","Wenst u vervolgens automatisch de achterstallige items af te boeken?",
								"هل تريد أن تطابق أي دفعات بشكل تلقائي؟"));
							if(doMatching) {
								new _BaseClasses.ExclusiveBackgroundWorker(paymentWorker,new DoWorkEventHandler(RunAccountingSummary));
								// When the summary pass sets Failed, the pooled message 47 is
								// reported. When CodeJournalDefautAchat is exactly "1", the
								// collected outcomes are also posted as pending bookings, with a
								// separate error buffer.
								if(paymentWorker.Failed) {
									if(!silent) Dialogs.Stop(MercatorApi.Api.Iif_langue(Globals.Langue,47));
									if(postIntoAccountingParams!=null) postIntoAccountingParams._resultMatching=MercatorApi.Api.Iif_langue(Globals.Langue,47);

									if(Globals.ParamsMap.ContainsKey("CodeJournalDefautAchat"))
										if(Globals.ParamsMap["CodeJournalDefautAchat"]=="1") {
											StringBuilder sbErrors2=new System.Text.StringBuilder();
											PostPendingBookings(extraCondition,cnx,cmd,lstOutAccEntries,db,sbErrors2);
											if(sbErrors2.Length>0) {
												if(!silent) _Divers.OpenTextAsFile(sbErrors2);
												if(postIntoAccountingParams!=null) postIntoAccountingParams._sbLogErrorsVatCash=sbErrors2;
											}
										}
								}
							}
						}
						#endregion
						// The shared command is reset, including parameters, text, connection and
						// transaction, so nothing left from the worker phases reaches the drop
						// statement.
						cmd.Parameters.Clear();
						cmd.CommandText=StringTable.StringPool.GetString(541632)+tempTable;
						cmd.Connection=cnx.Connection;
						cmd.Transaction=null;
						bool resultT=MercatorApi.Api.SqlExec(cmd);
					}
					finally {
						if(cmd!=null)
							cmd.Dispose();
					}
				}
				finally {
					// This dispose covers every exit after the connection was created, including
					// the early returns.
					if(cnx!=null)
						cnx.Dispose();
				}
			}
		}
	}
}
