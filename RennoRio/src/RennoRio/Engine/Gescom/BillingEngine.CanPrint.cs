/*
 * Decides whether the current sale or purchase document can be output, and then performs that
 * output: printing, preview, text ticket, PDF export for mailing and an archived PDF duplicate. It
 * checks the document's tables and state, lets an IPrintPrevCustomizer take over, and works out a
 * copy count. For each copy it picks a report, applies any per-copy override read from TIERS,
 * builds output descriptors and runs the report through ReportingStatic. Success from the copies
 * is OR-ed into one flag, and the temporary files are collected. After the loop it prints the
 * gathered ticket text, mails the collected PDFs and raises OnPrintPrevDone. On success it runs a
 * SQL update for the saved piece and, for duplicate-only output, calls the form's ProcessTunnel.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using MercatorApi;
using RennoRio.Engine.Crm;
using RennoRio.Forms.Param;
using RennoRio.Reporting;
using RennoRio.ICustomizers;


namespace RennoRio.Engine.Gescom
{
	public partial class BillingEngine:
		IEngineGescom, RennoRio.Interfaces.IEngine, IDisposable, MercatorController.IBillingEngine
	{
		#region Module


		/// <summary>
		/// Returns true if the customizer handled output, or if at least one counted copy
		/// succeeded. When ticket text was produced, the ticket print result decides instead.
		/// Returns false on any early refusal. PrintPrev selects the output mode, and DuplicateOnly
		/// and Penalized change which override rows are kept and which descriptors are built.
		/// </summary>
		internal bool CanPrint
			(PrintPrevEnum PrintPrev,
			 bool DuplicateOnly,
			 bool Penalized)
		{
			// Resets the error state so that lastError reflects only this call. The refusals that
			// show a Dialogs.Stop or ask for confirmation further down leave lastError null.
			lastError = null;
			hasError = false;

			// Verification des tables du document
			if(WorkingData == null
			|| !WorkingData.Tables.Contains(Resources2.StringTable.GetString(122198)+typeVa.ToString())
			|| !WorkingData.Tables.Contains(Resources2.StringTable.GetString(122413)+typeVa.ToString())
			|| !WorkingData.Tables.Contains(Resources2.StringTable.GetString(26678)))
			{
				// The typeVa-specific working tables must all exist before any row such as SEQUENC
				// or PIEDS is read below.
				lastError = Resources2.StringTable.GetString(122211);
				return (false);
			}

			// A closed engine refuses output and reports its reason through lastError.
			if(isClosed)
			{
				lastError = Resources2.StringTable.GetString(122338);
				return (false);
			}

			if(!Api.IsWeb)
			{
				// Only the desktop path blocks on a missing TIERS. On the web path a null TIERS
				// gets through, and the later redirect and mail stages test TIERS for null
				// themselves.
				if(TIERS == null)
				{
					if(typeVa == Billing.TypeVAEnum.Sale)
					{
						Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, Resources2.StringTable.GetString(75268), Resources2.StringTable.GetString(75307), Resources2.StringTable.GetString(75338)));
					}
					else
					{
						Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, Resources2.StringTable.GetString(75381), Resources2.StringTable.GetString(75420), Resources2.StringTable.GetString(75463)));
					}
					return (false);
				}
			}

			// Verif sauvegarde pour nouvelle piece (desormais seulement si le doc a été modifie)
			if(!Api.IsWeb)
			{
				// Only a new piece (Piece 0) that has been modified is checked. The user's value
				// must reach the SEQUENC value, otherwise printing is refused. After that the user
				// must confirm with OK, and Cancel aborts.
				if(Piece == 0 && IsModified)
				{
					if(Convert.ToInt32(Globals.CurrentUser[Resources2.StringTable.GetString(24437)]) < Convert.ToInt32(SEQUENC[Resources2.StringTable.GetString(214724)]))
					{
						Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, Resources2.StringTable.GetString(214743), Resources2.StringTable.GetString(214923), Resources2.StringTable.GetString(215139)));
						return (false);
					}
					if(!Dialogs.AnswerOkCancel(_Divers.Iif_langue(Globals.Langue, Resources2.StringTable.GetString(137263), Resources2.StringTable.GetString(137352), Resources2.StringTable.GetString(137443))))
					{
						return (false);
					}
				}
			}

			// Ptet customise
			if(Customizer!=null)
			{
				if(Customizer is IPrintPrevCustomizer)
				{
					IPrintPrevCustomizer thisCustomizer = (IPrintPrevCustomizer)Customizer;
					// A true result returns at once and skips copies, mail, OnPrintPrevDone, the
					// SQL update and ProcessTunnel. A false result falls through to the standard
					// output.
					if(thisCustomizer.PrintPrevCustomize(billingForm, PrintPrev))
					{
						return(true);
					}
				}
			}

			// Starts from the caller's mode. A redirect row with value 90 can later set it to
			// true, and it is never reset per copy, so one such row turns on the mail stage for
			// the whole call.
			bool SendMail = (PrintPrev==PrintPrevEnum.Send);

			// Set number of copies
			int NbOccionances = Convert.ToInt32(SEQUENC[Resources2.StringTable.GetString(114931)]);
			int NbCopies;
			// Cascade for the copy count; the first matching branch wins. A per-tiers count needs
			// Type == 1, a numeric signature field and a positive value. Example: a sale with
			// NbOccionances 2, Type 1 and a client count of 3 gives NbCopies 3. Column existence
			// is tested before indexing, so the && order matters.
			if(typeVa == Billing.TypeVAEnum.Sale && Client!=null && (NbOccionances == 1 || NbOccionances == 2 || NbOccionances == 4 || (Client.Table.Columns.Contains(Resources2.StringTable.GetString(215325)) && Client[Resources2.StringTable.GetString(215325)].ToString() != "")) && Client.Table.Columns.Contains(Resources2.StringTable.GetString(215344)) && signature.FieldList[Resources2.StringTable.GetString(215361)].IsNumeric && Convert.ToInt32(Client[Resources2.StringTable.GetString(215344)]) > 0 && Type == 1)
			{
				NbCopies = Convert.ToInt32(Client[Resources2.StringTable.GetString(215344)]);
			}
			else if(typeVa == Billing.TypeVAEnum.Purchase && Header!=null && (NbOccionances == 1 || NbOccionances == 2 || NbOccionances == 4 || (Header.Table.Columns.Contains(Resources2.StringTable.GetString(215378)) && Header[Resources2.StringTable.GetString(215378)].ToString() != "")) && Header.Table.Columns.Contains(Resources2.StringTable.GetString(215397)) && signature.FieldList[Resources2.StringTable.GetString(215414)].IsNumeric && Convert.ToInt32(Header[Resources2.StringTable.GetString(215397)]) > 0 && Type == 1)
			{
				NbCopies = Convert.ToInt32(Header[Resources2.StringTable.GetString(215397)]);
			}
			else if(typeVa == Billing.TypeVAEnum.Sale && Client!=null && Client.Table.Columns.Contains(Resources2.StringTable.GetString(215325)) && Client[Resources2.StringTable.GetString(215325)].ToString() != "" && Convert.ToInt32(SEQUENC[Resources2.StringTable.GetString(30371)]) > 0)
			{
				// Fallback to the SEQUENC count when the tiers row has a non-empty value in its
				// column and that count is positive.
				NbCopies = Convert.ToInt32(SEQUENC[Resources2.StringTable.GetString(30371)]);
			}
			else if(typeVa == Billing.TypeVAEnum.Purchase && Header!=null && Header.Table.Columns.Contains(Resources2.StringTable.GetString(215378)) && Header[Resources2.StringTable.GetString(215378)].ToString() != "" && Convert.ToInt32(SEQUENC[Resources2.StringTable.GetString(30371)]) > 0)
			{
				NbCopies = Convert.ToInt32(SEQUENC[Resources2.StringTable.GetString(30371)]);
			}
			else if((NbOccionances == 1 || NbOccionances == 2 || NbOccionances == 4) && Convert.ToInt32(SEQUENC[Resources2.StringTable.GetString(30371)]) > 0)
			{
				// Last SEQUENC-based case, which applies only for NbOccionances 1, 2 or 4.
				NbCopies = Convert.ToInt32(SEQUENC[Resources2.StringTable.GetString(30371)]);
			}
			else
			{
				// With no positive count found, exactly one copy is produced, so the loop below
				// always runs at least once.
				NbCopies = 1;
			}

			// Preparation des fichiers dupliquées
			List<String> TmpFiles = new List<string>();

			// Des templates a joindre ? Hum Hum
			List<String> AttachmentTemplateList = new List<string>();
			// OR-accumulated over the copies, so one successful counted copy is enough.
			bool OK_Final = false;

			// Ticket
			StringBuilder PrintLostText = new StringBuilder();
			// Per-copy override rows parsed from XML stored in a TIERS column. It stays null when
			// nothing applies.
			DataTable RedirectTable = null;

			// Overrides are loaded only for Print, and only when the call is not duplicate-only or
			// is penalized.
			if(!DuplicateOnly || Penalized)
			{
				if(PrintPrev == PrintPrevEnum.Print && TIERS!=null && TIERS.Table.Columns.Contains(signature.Letter1+Resources2.StringTable.GetString(215431)))
				{
					string TmpTxt_T = TIERS[signature.Letter1+Resources2.StringTable.GetString(215431)].ToString();
					if(TmpTxt_T!="")
					{
						DataSet Tmp_DS = Api.DataSetFromXmlString(TmpTxt_T);
						if(Tmp_DS!=null)
						{
							// Only the first table of the parsed XML is used.
							RedirectTable = Tmp_DS.Tables[0];
							if(Penalized)
							{
								// Select returns an array, so rows can be removed from the table
								// while iterating it. Penalized output drops one filtered set, and
								// normal output drops another.
								foreach(DataRow TmpRow_T in RedirectTable.Select(Resources2.StringTable.GetString(215448))) {RedirectTable.Rows.Remove(TmpRow_T);};
							}
							else if(!DuplicateOnly)
							{
								foreach(DataRow TmpRow_T in RedirectTable.Select(Resources2.StringTable.GetString(215461))) {RedirectTable.Rows.Remove(TmpRow_T);};
							}
							// An emptied table is turned into null so that the per-copy lookup is
							// skipped entirely.
							if(RedirectTable.Rows.Count == 0) {RedirectTable = null;}
						}
					}
				}
			}

			// Copy numbers are 1-based and appear in the report column name, the redirect lookup,
			// file names and CopyNo.
			for(int NbCopiesIter = 1; NbCopiesIter <= NbCopies; NbCopiesIter++)
			{
				List<OutputDescriptor> ListeOutputDescriptors = new List<OutputDescriptor>();

				string ReportFilename;

				// On choisis l'état
				if(typeVa == Billing.TypeVAEnum.Sale && Client!=null && Client.Table.Columns.Contains(Resources2.StringTable.GetString(215474)+Type.ToString()) && Client[Resources2.StringTable.GetString(215474)+Type.ToString()].ToString() != "")
				{
					ReportFilename = Client[Resources2.StringTable.GetString(215474)+Type.ToString()].ToString();
				}
				else if(typeVa == Billing.TypeVAEnum.Purchase && Header!=null && Header.Table.Columns.Contains(Resources2.StringTable.GetString(215491)+Type.ToString()) && Header[Resources2.StringTable.GetString(215491)+Type.ToString()].ToString() != "")
				{
					ReportFilename = Header[Resources2.StringTable.GetString(215491)+Type.ToString()].ToString();
				}
				else if(SEQUENC.Table.Columns.Contains(Resources2.StringTable.GetString(215508) + NbCopiesIter.ToString()) && SEQUENC[Resources2.StringTable.GetString(215508) + NbCopiesIter.ToString()].ToString() != "")
				{
					ReportFilename = SEQUENC[Resources2.StringTable.GetString(215508) + NbCopiesIter.ToString()].ToString();
				}
				else
				{
					ReportFilename = SEQUENC[Resources2.StringTable.GetString(215525)].ToString();
				}
				// Sauvaguardé les valeur initiales.
				int TmpOccionances = NbOccionances;
				PrintPrevEnum PrintPrev_1 = PrintPrev;

				if(RedirectTable!=null)
				{
					// Looks up rows by Type and copy number, and only the first match is used.
					DataRow[] Tmp_DRS = RedirectTable.Select(string.Format(Resources2.StringTable.GetString(215544),Type,NbCopiesIter));
					if(Tmp_DRS.Length>0)
					{
						int Tmp_E = Convert.ToInt32(Tmp_DRS[0][Resources2.StringTable.GetString(215597)]);
						// Value 90 switches this copy to 6 and turns mail on, but only when the
						// option is present. Without the option it changes nothing.
						if(Tmp_E == 90)
						{
							if(Globals.OptionsValue.Contains(Resources2.StringTable.GetString(215610)))
							{
								TmpOccionances = 6;
								SendMail = true;
							}
						}
						if(Tmp_E != 90)
						{
							// Any other value replaces this copy's number and forces Print.
							// Example: a row with 3 leads below to a print descriptor with
							// ShowDialogEnum.ForcedTrue.
							TmpOccionances = Convert.ToInt32(Tmp_DRS[0][Resources2.StringTable.GetString(215597)]);
							PrintPrev_1 = PrintPrevEnum.Print;
						}
					}
				}

				string FilenameCopy = null;
				string FilenameTicket = null;
				// For value 1 outside duplicate-only output no descriptor is built here. Such a
				// copy can still get the archive PDF below, but it never counts toward OK_Final.
				if(TmpOccionances!=1 || DuplicateOnly)
				{
					// && binds tighter than ||, so this reads (4, or 5 with DuplicateOnly) and
					// Print. The text export goes to a temp file that is read into PrintLostText
					// later.
					if((TmpOccionances==4 || TmpOccionances==5 && DuplicateOnly) && PrintPrev_1 == PrintPrevEnum.Print)
					{
						FilenameTicket = Api.TmpFilename();
						OutputDescriptorExport ExportDescriptor = new OutputDescriptorExport(ExportReportEnum.TEXT, FilenameTicket, ExportOpenAfterEnum.No);
						ListeOutputDescriptors.Add(ExportDescriptor);
						ExportDescriptor.CopyNo = NbCopiesIter;
					}
					else if(Globals.OptionsValue.Contains(Resources2.StringTable.GetString(215610)) && (PrintPrev_1==PrintPrevEnum.Send || TmpOccionances==6 && !DuplicateOnly))
					{
						if(Globals.ParamsMap[Resources2.StringTable.GetString(215617)] == Resources2.StringTable.GetString(1878))
						{
							// When the parameter matches, a short name from Api.Ident is used
							// instead of the descriptive name built from document and copy.
							FilenameCopy = Api.TmpDirectory()+Api.Right(Api.Ident(),8)+Resources2.StringTable.GetString(139819);
						}
						else
						{
							FilenameCopy = Api.TmpDirectory()
							               +typeVa.ToString()+Resources2.StringTable.GetString(5243)
							               +Journal+Resources2.StringTable.GetString(5243)
							               +Piece.ToString()+Resources2.StringTable.GetString(215636)
							               +NbCopiesIter.ToString()+Resources2.StringTable.GetString(5243)
							               +DateTime.Now.ToString(Resources2.StringTable.GetString(139523),System.Globalization.DateTimeFormatInfo.InvariantInfo)+Resources2.StringTable.GetString(139819);
							// The descriptive name mixes typeVa, Journal, Piece, the copy number
							// and a timestamp, and is then passed through CleanRep.
							FilenameCopy = Api.CleanRep(FilenameCopy, true,true,true);
						}
						// A leftover file is removed first, because success for an export is later
						// judged by the file existing. A stale file would otherwise count as
						// success.
						if(System.IO.File.Exists(FilenameCopy))
						{
							try {System.IO.File.Delete(FilenameCopy);}
							catch {}
						}
						TmpFiles.Add(FilenameCopy);
						OutputDescriptorExport ExportDescriptorPDF = new OutputDescriptorExport(ExportReportEnum.PDF, FilenameCopy, ExportOpenAfterEnum.No);
						ListeOutputDescriptors.Add(ExportDescriptorPDF);
						ExportDescriptorPDF.CopyNo = NbCopiesIter;
					}
					else if(PrintPrev_1==PrintPrevEnum.Preview && DuplicateOnly)
					{
						ListeOutputDescriptors.Add(new OutputDescriptorPreview());
						ListeOutputDescriptors[ListeOutputDescriptors.Count - 1].CopyNo = NbCopiesIter;
					}
					else if(PrintPrev_1==PrintPrevEnum.Print && DuplicateOnly)
					{
						ListeOutputDescriptors.Add(new OutputDescriptorPrint());
						ListeOutputDescriptors[ListeOutputDescriptors.Count - 1].CopyNo = NbCopiesIter;
					}
					else if(TmpOccionances==3)
					{
						ListeOutputDescriptors.Add(new OutputDescriptorPrint(ShowDialogEnum.ForcedTrue));
						ListeOutputDescriptors[ListeOutputDescriptors.Count - 1].CopyNo = NbCopiesIter;
					}
					else if(TmpOccionances!=2)
					{
						ListeOutputDescriptors.Add(new OutputDescriptorPrint());
						ListeOutputDescriptors[ListeOutputDescriptors.Count - 1].CopyNo = NbCopiesIter;
					}
					else if(TmpOccionances==2)
					{
						ListeOutputDescriptors.Add(new OutputDescriptorPrint(ShowDialogEnum.ForcedFalse));
						ListeOutputDescriptors[ListeOutputDescriptors.Count - 1].CopyNo = NbCopiesIter;
					}
				}

				// An empty resolved path skips the copy silently: no output and no entry in
				// AttachmentTemplateList.
				ReportFilename = ResolveFilePath(ReportFilename,TmpOccionances);

				if(!string.IsNullOrEmpty(ReportFilename))
				{
					if(!Api.FileExists(ReportFilename))
					{
						// A missing report only warns. The loop continues with the next copy.
						Dialogs.Stop(string.Format(_Divers.Iif_langue(Globals.Langue,Resources2.StringTable.GetString(215641),Resources2.StringTable.GetString(215690),Resources2.StringTable.GetString(215747)),ReportFilename));
					}
					else
					{
						string FilenameCopyToJoin = null;
						if(Globals.OptionsValue.Contains(Resources2.StringTable.GetString(215610)))
						{
							// The archive duplicate checks the caller's PrintPrev, not the
							// per-copy value, so a redirect does not enable it for Preview calls.
							if(Convert.ToBoolean(SEQUENC[Resources2.StringTable.GetString(215798)]) && PrintPrev!=PrintPrevEnum.Preview)
							{
								string JoinFilename;
								// Directory priority is: the form's SQL view folder when the
								// parameter matches, then the form's file view folder, then a
								// SEQUENC path, then the main SQL root, and finally a folder under
								// RepDataValue.
								if(billingForm!=null && Globals.ParamsMap.ContainsKey(Resources2.StringTable.GetString(215819))
								   && Globals.ParamsMap[Resources2.StringTable.GetString(215819)] == Resources2.StringTable.GetString(139437)
								   && !string.IsNullOrEmpty(billingForm.SqlFileViewInitialDirectory))
								{
									JoinFilename = Api.AddBS(billingForm.SqlFileViewInitialDirectory);
								}
								else if(billingForm!=null && !string.IsNullOrEmpty(billingForm.FileViewInitialDirectory))
								{
									JoinFilename = Api.AddBS(billingForm.FileViewInitialDirectory);
								}
								else if(SEQUENC[Resources2.StringTable.GetString(215840)].ToString() != "")
								{
									JoinFilename = Api.AddBS(SEQUENC[Resources2.StringTable.GetString(215840)].ToString());
								}
								else if(Globals.ParamsMap.ContainsKey(Resources2.StringTable.GetString(215819))
								        && Globals.ParamsMap[Resources2.StringTable.GetString(215819)] == Resources2.StringTable.GetString(139437))
								{
									JoinFilename = Resources2.StringTable.GetString(24846)+Api.SqlFilePathRoots.MainDb.ToString()+Resources2.StringTable.GetString(215855);
								}
								else
								{
									JoinFilename = Globals.RepDataValue+Resources2.StringTable.GetString(215866);
								}
								// Failure to create the folder is ignored. The export or copy into
								// it then simply yields no file, and no handler is raised.
								try
								{
									if(!Api.DirectoryExists(JoinFilename))
									{
										Api.DirectoryCreate(JoinFilename);
									}
								}
								catch {}
								FilenameCopyToJoin = JoinFilename
								                     +typeVa.ToString()+Resources2.StringTable.GetString(5243)
								                     +Journal+Resources2.StringTable.GetString(5243)
								                     +Piece.ToString()+Resources2.StringTable.GetString(215636)
								                     +NbCopiesIter.ToString()+Resources2.StringTable.GetString(5243)
								                     +DateTime.Now.ToString(Resources2.StringTable.GetString(139523),System.Globalization.DateTimeFormatInfo.InvariantInfo)+Resources2.StringTable.GetString(139819);
								FilenameCopyToJoin = Api.CleanRep(FilenameCopyToJoin, true,true,true);
								// When a mail PDF is already being exported, no second export is
								// added. That file is copied to the archive path after the run
								// instead.
								if(FilenameCopy==null)
								{
									OutputDescriptorExport ExportDescriptorPDF = new OutputDescriptorExport(ExportReportEnum.PDF, FilenameCopyToJoin, ExportOpenAfterEnum.No);
									ExportDescriptorPDF.PdfDuplicate = true;
									ListeOutputDescriptors.Add(ExportDescriptorPDF);
									ExportDescriptorPDF.CopyNo = NbCopiesIter;
								}
							}
						}
						// Only execute the report if some output is defined
						if(ListeOutputDescriptors.Count > 0)
						{
							// Prepare report inputs : dataset & parameters
							ReportingStatic.ActiveFormInstance = billingForm;
							// The dataset and parameters are rebuilt for every copy. Handlers of
							// OnPrintPrevPrepared may modify them or cancel the run, and a
							// cancelled run leaves OK false.
							DataSet DS = BuildPrintDataSet(false);
							Dictionary<string, object> ReportParameters = PrepareParametersForPrint();

							// Allow customisers to modify dataset before printing
							PrintPrevPreparedEventArgs printPrevPreparedEvArgs= new PrintPrevPreparedEventArgs(DS, ReportParameters, ReportFilename);
							OnPrintPrevPrepared(printPrevPreparedEvArgs);

							bool OK = false;
							// Only do printing/preview if the event wasn't cancelled
							if(!printPrevPreparedEvArgs.CancelPrintPrev)
							{
								// Effectuer l'edition
								OK = ReportingStatic.MainReportingInstance.RunReport(Text, //Caption
								                                                     ReportFilename,
								                                                     DS,
								                                                     ListeOutputDescriptors,
								                                                     ReportParameters);
								// Success is judged from the first descriptor only. For an export
								// it is whether the file exists, and for a print whether Settings
								// was filled. Any other descriptor keeps the RunReport result.
								if(ListeOutputDescriptors[0] is OutputDescriptorExport)
								{
									OutputDescriptorExport TmpODE = (OutputDescriptorExport)ListeOutputDescriptors[0];
									OK = Api.FileExists(TmpODE.FileName);
								}
								else if(ListeOutputDescriptors[0] is OutputDescriptorPrint)
								{
									OutputDescriptorPrint TmpODP = (OutputDescriptorPrint)ListeOutputDescriptors[0];
									if(TmpODP.Settings != null)
									{
										OK = true;
									}
								}
							}

							// Clean up
							ReportingStatic.ActiveFormInstance = null;
							// A failed copy drops its mail PDF, which was the last entry added, so
							// it is not mailed.
							if(!OK && FilenameCopy!=null)
							{
								TmpFiles.Remove(TmpFiles[TmpFiles.Count - 1]);
							}
							// Only copies with a descriptor from the main cascade count. An
							// archive-only copy does not affect the result.
							if(TmpOccionances!=1 || DuplicateOnly)
							{
								OK_Final |= OK;
							}

							// Send to thermal printer
							if(FilenameTicket!=null)
							{
								// Ticket text is appended and the temp file removed. Delete errors
								// are ignored.
								if(System.IO.File.Exists(FilenameTicket))
								{
									PrintLostText.Append(Api.FileToStr(FilenameTicket));
									try {System.IO.File.Delete(FilenameTicket);}
									catch {}
								}
							}

							// Copy de sauv
							if(FilenameCopyToJoin!=null && FilenameCopy!=null)
							{
								// The archive duplicate is copied from the mail PDF after the run.
								Api.FileCopy(FilenameCopy, FilenameCopyToJoin);
							}
							if(FilenameCopyToJoin!=null)
							{
								// The handler is raised only when the archive file really exists
								// on disk.
								if(Api.FileExists(FilenameCopyToJoin) && pdfDuplicateCreatedHandler!=null)
								{
									pdfDuplicateCreatedHandler(this, new PdfDuplicateCreatedEventArgs(FilenameCopyToJoin, DuplicateOnly, ReportFilename, NbCopiesIter, PrintPrev));
								}
							}
						}// End Printing
						// The report is recorded even when no descriptor was built and nothing was
						// run.
						AttachmentTemplateList.Add(ReportFilename);
					}
				}
			} // for 1:Copies

			if(PrintLostText.Length > 0)
			{
				// Replaces, rather than ORs, the result of the copies: the ticket print outcome
				// decides the return value.
				OK_Final = ReportingStatic.PrintTicket(PrintLostText);
			}

			// Voir mail
			if(Globals.OptionsValue.Contains(Resources2.StringTable.GetString(215610)))
			{
				// Uses the caller's original NbOccionances here, while SendMail may have been set
				// by a redirect row.
				if(SendMail || NbOccionances==6)
				{
					if(TmpFiles.Count>0)
					{
						if(TIERS!=null)
						{
							string[] MyFilenameTmpFiles = TmpFiles.ToArray();
							string DestMail;
							if(ParamSequencesForm.IsSelnora && SEQUENC[Resources2.StringTable.GetString(139828)].ToString() != "")
							{
								// With IsSelnora and a SEQUENC template, the recipient lookup gets
								// an extra flag chosen by Penalized.
								DestMail = signature.getMail(TIERS, PIEDS, Convert.ToBoolean(SEQUENC[Penalized ? Resources2.StringTable.GetString(215896) : Resources2.StringTable.GetString(215875)]));
							}
							else
							{
								DestMail = signature.getMail(TIERS, PIEDS);
							}
							if(DestMail!=null)
							{
								// The default subject is Journal and Piece joined by a separator.
								// The handler below may rewrite every field or cancel sending.
								string Subject = Journal+Resources2.StringTable.GetString(5243)+Piece.ToString();
								string Name = TIERS[signature.Letter1+Resources2.StringTable.GetString(119699)].ToString();
								string ContentMessage = "";
								string Module_ = signature.Module.ToString();
								string Id_sig = PIEDS[Resources2.StringTable.GetString(139856)+signature.Module.ToString()].ToString();
								bool cancAdd = false;
								if(beforeSendMailHandler!=null)
								{
									BeforeSendMailEventArgs beforeSendMailEA = new BeforeSendMailEventArgs(Subject, Name, DestMail, ContentMessage, TmpFiles, Module_, Id_sig);
									beforeSendMailHandler(this, beforeSendMailEA);
									Subject = beforeSendMailEA.Subject;
									Name= beforeSendMailEA.Name;
									DestMail= beforeSendMailEA.MailTo;
									ContentMessage = beforeSendMailEA.Content;
									Module_ = beforeSendMailEA.Module;
									Id_sig = beforeSendMailEA.Id_sig;
									cancAdd = beforeSendMailEA.Cancel;
								}

								if(!cancAdd)
								{
									// There are three sending routes: an action with the SEQUENC
									// template, an action without a template when the parameter
									// and option checks pass, or _Divers.SendMail directly.
									if(ParamSequencesForm.IsSelnora && SEQUENC[Resources2.StringTable.GetString(139828)].ToString() != "") // Tentative d'envoi par template .. ou pas !
									{
										Globals.Main.CreateActionInContext(
											Module_,
											Id_sig,
											TmpFiles.ToArray(),
											Name,
											DestMail,
											Subject,
											true,
											ContentMessage,
											SEQUENC[Resources2.StringTable.GetString(139828)].ToString(),
											ActionEngine.ContextEnum.SendMailFromBilling,
											Convert.ToBoolean(SEQUENC[Penalized ? Resources2.StringTable.GetString(215896) : Resources2.StringTable.GetString(215875)]));
									}
									else if(Globals.Params.ContainsKey(Resources2.StringTable.GetString(139828)) && Globals.Params[Resources2.StringTable.GetString(139828)].StartsWith(Resources2.StringTable.GetString(118810))
									        && Globals.MercatorOptions.Contains(Resources2.StringTable.GetString(139849)) && Globals.Main.IsModuleDotNet(Resources2.StringTable.GetString(139849)))
									{
										Globals.Main.CreateActionInContext(
											Module_,
											Id_sig,
											TmpFiles.ToArray(),
											Name,
											DestMail,
											Subject,
											true,
											ContentMessage,
											null,
											ActionEngine.ContextEnum.SendMailFromBilling,
											false);
									}
									else
									{
										_Divers.SendMail(Subject, Name, DestMail, ContentMessage, TmpFiles.ToArray());
									}
								}
							}
							// Deletion uses the array taken before the handler ran. It happens
							// whether or not mail was sent, cancelled or had no recipient, but
							// only inside the TIERS check.
							foreach(string TDel in MyFilenameTmpFiles)
							{
								try {System.IO.File.Delete(TDel);}
								catch {}
							}
						}
					}
				}
			}

			// Raised on every path that reaches here, successful or not, after mailing.
			OnPrintPrevDone(AttachmentTemplateList, PrintPrev);

			if(OK_Final)
			{
				// The update runs only for a saved piece. The non-original variant adds the lock
				// ident and SPID parameters.
				if(Piece > 0)
				{
					string SqlText;
					if(!isOriginal)
					{
						SqlText = Resources2.StringTable.GetString(215917)+string.Format(Resources2.StringTable.GetString(216061), typeVa)+Resources2.StringTable.GetString(119413);
					}
					else
					{
						SqlText = string.Format(Resources2.StringTable.GetString(216275), typeVa);
					}
					using(SqlCommand cmd10 = new SqlCommand(SqlText))
					{
						if(!isOriginal)
						{
							cmd10.Parameters.AddWithValue(Resources2.StringTable.GetString(26489), DocLockIdent).SqlDbType = SqlDbType.Char;
							cmd10.Parameters.AddWithValue(Resources2.StringTable.GetString(26502), Globals.SpIdValue);
						}
						cmd10.Parameters.AddWithValue(Resources2.StringTable.GetString(30963), PIEDS[Resources2.StringTable.GetString(4610)]).SqlDbType = SqlDbType.Char;
						cmd10.Parameters.AddWithValue(Resources2.StringTable.GetString(58946), PIEDS[Resources2.StringTable.GetString(23601)]).SqlDbType = SqlDbType.Char;
						long Val_ = Api.ConvertToInt64(PIEDS[Resources2.StringTable.GetString(26560)]);
						// A zero piece number in PIEDS falls back to LastPieceNumber.
						if(Val_ == 0)
						{
							Val_ = LastPieceNumber;
						}
						cmd10.Parameters.AddWithValue(Resources2.StringTable.GetString(58963), Val_);
						Api.SqlExec(Globals.RepDataValue, cmd10);
					} // close using
				}
			}

			if(this.billingForm!=null)
			{
				if(DuplicateOnly)
				{
					if(OK_Final)
					{
						if(Piece > 0)
						{
							// Only a successful duplicate-only output of a saved piece continues
							// into the form's ProcessTunnel.
							this.billingForm.ProcessTunnel();
						}
					}
				}
			}
			// This is false when every counted copy failed, none was counted, or ticket printing
			// failed.
			return (OK_Final);
		}

		#endregion
	}
}
