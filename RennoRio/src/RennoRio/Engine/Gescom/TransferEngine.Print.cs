/*
 * Produces the printed, previewed, exported or mailed output of a transfer document, and is driven
 * from the transfer form. ExecuteOutput checks the document tables and, outside web mode, the
 * user's rights. It then lets an optional customizer take over and works out a copy count from the
 * sequence settings. For each copy it builds a list of output descriptors, picks the report
 * template and may add an archive PDF. It then runs the report on the dataset from
 * PrepareDataSetForPrint and the parameters from PrepareParametersForPrint. Temporary PDFs from
 * all copies are collected, mailed after the loop and deleted.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Collections.Generic;

using System.IO;


using MercatorApi;
using MercatorController;
using RennoRio.Reporting;
using RennoRio.Forms.Transfer;
using RennoRio.ICustomizers;
using RennoRio.MovableControls.CommonObjects;

namespace RennoRio.Engine.Gescom
{
	public partial class TransferEngine
	: IEngineGescom
	{
		#region call by TransferForm

		internal bool ExecuteOutput(
			PrintPrevEnum printPrevEnum,
			bool isPrintAskedByUser
		)
		{
			// Both flags are reset first, so an error or abort left by an earlier call does not
			// leak into this run.
			lastError = null;
			AbortRequested = false;

			// All three tables must be present; a missing one fails the call the same way as a
			// null dataset.
			if (DocumentData == null || !(
				DocumentData.Tables.Contains(ConstSage.Lignes)
				&& DocumentData.Tables.Contains(ConstSage.Pieds)
				&& DocumentData.Tables.Contains(ConstSage.PiedCheques)))
			{
				lastError = "4.x - A NE PAS TRADUIRE- DataSet null";
				return false;
			}

			// Output is refused once the engine is closed.
			if (isClosed)
			{
				lastError = "4.x - A NE PAS TRADUIRE - isInDoBeforePrint IS TRUE";
				return false;
			}

			// The rights check and confirmation only apply outside web mode, and only for a
			// modified document whose Piece is 0.
			if (!Api.IsWeb)
			{
				if (this.Piece == 0)
				{
					if (this.IsModified)
					{
						// A user whose sea_indent is below seq_limite is refused; for example, a
						// level of 2 against a limit of 5 stops the output.
						if (System.Convert.ToInt32(Globals.CurrentUser["sea_indent"]) < System.Convert.ToInt32(SEQUENC["seq_limite"]))
						{
							Dialogs.Stop(
								_Divers.Iif_langue(
									Globals.Langue,
									"Vous devez avoir des droits spécifiques pour exécuter cette fonction.",
									"Current user not allowed to use this function.",
									"Current user not allowed to use this function."
								)
							);
							return false;
						}

						// Only Cancel aborts here; OK continues straight to output, and nothing in
						// this method saves the document.
						if (!Dialogs.AnswerOkCancel(
							_Divers.Iif_langue(
								Globals.Langue,
								"Sauvegarder avant d'imprimer ?",
								"Save before printing ?",
								"Save before printing ?"
							)))
						{
							return false;
						}
					}
				}
			}

			// A customizer implementing IPrintPrevCustomizer that returns true has handled the
			// output itself, so no report runs and the call reports success; returning false falls
			// through to normal output.
			if (Customizer != null && Customizer is IPrintPrevCustomizer)
			{
				IPrintPrevCustomizer pc = (IPrintPrevCustomizer)Customizer;
				if (pc.PrintPrevCustomize(Form, printPrevEnum))
				{
					return true;
				}
			}

			// seq_etatm0 selects the automatic output mode tested below: 1, 2 and 4 allow several
			// copies, 3 forces the print dialog, 2 suppresses it, 6 mails a PDF, and 1 outputs
			// nothing automatically.
			int sequ_etatm0 = System.Convert.ToInt32(SEQUENC["seq_etatm0"]);

			int nbCopies;
			// For example, seq_etatm0 = 2 with seq_impnbr = 3 gives three passes; seq_impnbr of 0
			// or less gives one, and seq_etatm0 = 3 gives one whatever seq_impnbr holds.
			if (sequ_etatm0 == 1 || sequ_etatm0 == 2 || sequ_etatm0 == 4)
			{
				if (System.Convert.ToInt32(SEQUENC["seq_impnbr"]) > 0)
				{
					nbCopies = System.Convert.ToInt32(SEQUENC["seq_impnbr"]);
				}
				else
				{
					nbCopies = 1;
				}
			}
			else
			{
				nbCopies = 1;
			}


			// pdfFiles gathers the temporary PDFs of every copy for mailing after the loop; result
			// is OR-ed per copy, so one successful copy makes the call return true.
			List<string> pdfFiles = new List<string>();
			bool result = false;

			for (int i = 1; i <= nbCopies; i++)
			{
				List<OutputDescriptor> prints = new List<OutputDescriptor>();

				// default report path
				string reportPath;

				// Each copy may have its own template in column Seq_Textm plus the copy number
				// (copy 2 reads Seq_Textm + "2"); a missing or empty column falls back to
				// Seq_Text.
				if (SEQUENC.Table.Columns.Contains(ConstSage.Seq_Textm + i))
				{
					if (SEQUENC[ConstSage.Seq_Textm + i].ToString() != "")
					{
						reportPath = SEQUENC[ConstSage.Seq_Textm + i].ToString();
					}
					else
					{
						reportPath = SEQUENC[ConstSage.Seq_Text].ToString();
					}
				}
				else
				{
					reportPath = SEQUENC[ConstSage.Seq_Text].ToString();
				}

				// sauvegarder en PDF
				string _tempFileName = null;

				// With seq_etatm0 = 1 and no user request, no descriptor is added here; only the
				// archive export below can still produce output for this copy.
				if (sequ_etatm0 != 1 || isPrintAskedByUser)
				{
					if (Globals.OptionsValue.Contains(ConstOptions.TorlevikModuleWin32or32_64))
					{
						// A temporary PDF export replaces printing when Send was asked for, or in
						// mode 6 on automatic output.
						if (printPrevEnum == PrintPrevEnum.Send || (sequ_etatm0 == 6 && !isPrintAskedByUser))
						{
							if (Globals.ParamsMap[ConstOptions.TorlevikModuleWin32Mode] == ConstModules.ModuleWin32altWin32_64)
							{
								_tempFileName = Api.TmpDirectory() + Api.Right(Api.Ident(), 8) + ".pdf";
							}
							else
							{
								// The name embeds Piece, the copy number and a timestamp, and is
								// passed through CleanRep like the archive name.
								_tempFileName = Api.CleanRep(Api.TmpDirectory() + ConstSage.PdfFilePrefix + Piece + "-" + i + ConstSage.Separator + DateTime.Now.ToString(ConstSage.DateHeure, System.Globalization.DateTimeFormatInfo.InvariantInfo) + ".pdf", true, true, true);
							}

							// A leftover file is removed so that the existence check after
							// RunReport reflects this run; a failed delete is ignored.
							if (File.Exists(_tempFileName))
							{
								try
								{
									File.Delete(_tempFileName);
								}
								catch { }
							}

							// The file is listed before the report runs and is removed again if
							// the copy fails.
							pdfFiles.Add(_tempFileName);

							OutputDescriptorExport performer = new OutputDescriptorExport(ExportReportEnum.PDF, _tempFileName, ExportOpenAfterEnum.No);
							prints.Add(performer);
							performer.CopyNo = i;
						}
					}

					// Without a temporary PDF exactly one descriptor is chosen: a user preview, a
					// user print, a forced dialog for mode 3, no dialog for mode 2, or else a
					// default print.
					if (_tempFileName == null)
					{
						if (printPrevEnum == PrintPrevEnum.Preview && isPrintAskedByUser != false)
						{
							prints.Add(new OutputDescriptorPreview());
							prints[prints.Count - 1].CopyNo = i;
						}
						else if (printPrevEnum == PrintPrevEnum.Print && isPrintAskedByUser != false)
						{
							prints.Add(new OutputDescriptorPrint());
							prints[prints.Count - 1].CopyNo = i;
						}
						else if (sequ_etatm0 == 3)
						{
							prints.Add(new OutputDescriptorPrint(ShowDialogEnum.ForcedTrue));
							prints[prints.Count - 1].CopyNo = i;
						}
						else if (sequ_etatm0 == 2)
						{
							prints.Add(new OutputDescriptorPrint(ShowDialogEnum.ForcedFalse));
							prints[prints.Count - 1].CopyNo = i;
						}
						else
						{
							prints.Add(new OutputDescriptorPrint());
							prints[prints.Count - 1].CopyNo = i;
						}
					}
				}

				// An empty or null resolved path skips this copy without a message.
				reportPath = ResolveSourcePath(reportPath);

				if (string.IsNullOrEmpty(reportPath))
					continue;

				// verifier que le modele de document existe
				if (!Api.FileExists(reportPath))
				{
					// A missing template only skips this copy; the remaining copies are still
					// processed.
					Dialogs.Stop(
						String.Format(
							_Divers.Iif_langue(
								Globals.Langue,
								"Fichier model de document ({0}) non trouvé.",
								"Document template file ({0}) not found.",
								"Document template file ({0}) not found."
							),
							reportPath
						)
					);
					continue;
				}


				// killFile holds the archive PDF path when archiving is on.
				string killFile = null;

				if (Globals.OptionsValue.Contains(ConstOptions.TorlevikModuleWin32or32_64))
				{
					if (System.Convert.ToBoolean(SEQUENC["seq_archiv"]))
					{
						// The archive folder is seq_archivage when it is set; otherwise it is the
						// PDF folder under the SQL documents root when TorlevikModuleWin32 is
						// True, or else the data directory.
						string archivageDir;
						if (SEQUENC[ConstSage.Seq_Archivage].ToString() != "")
						{
							archivageDir = Api.AddBS(SEQUENC[ConstSage.Seq_Archivage].ToString());
						}
						else
						{
							if (Globals.ParamsMap.ContainsKey(ConstOptions.TorlevikModuleWin32))
							{
								if (Globals.ParamsMap[ConstOptions.TorlevikModuleWin32] == ConstOptionValues.True)
								{
									archivageDir = ConstSage.SqlFilePrefix + MercatorApi.Api.SqlFilePathRoots.Documents.ToString() + @"\PDF\";
								}
								else
								{
									archivageDir = Globals.RepDataValue + @"\";
								}
							}
							else
							{
								archivageDir = Globals.RepDataValue + @"\";
							}
						}

						try
						{
							if (!Api.DirectoryExists(archivageDir))
							{
								Api.DirectoryCreate(archivageDir);
							}
						}
						catch { }

						// The archive name is built from Piece, nbCopies and the current time,
						// then cleaned like the temporary name.
						killFile = string.Concat(
							archivageDir,
							ConstSage.PdfFilePrefix,
							Piece,
							"-", nbCopies,
							ConstSage.Separator, DateTime.Now.ToString(ConstSage.DateHeure, System.Globalization.DateTimeFormatInfo.InvariantInfo),
							".pdf"
						);
						killFile = Api.CleanRep(killFile, true, true, true);

						// When a temporary PDF exists, the archive is made by copying it after the
						// report runs rather than by a second export.
						if (_tempFileName == null)
						{
							OutputDescriptorExport performer = new OutputDescriptorExport(ExportReportEnum.PDF, killFile, ExportOpenAfterEnum.No);
							prints.Add(performer);
							performer.CopyNo = i;
						}
					}
				}

				if (prints.Count > 0)
				{
					bool result2;

					// The form is published to the reporting layer only while this report runs and
					// is cleared afterwards.
					ReportingStatic.ActiveFormInstance = Form;

					// préparer dataset pour etat	
					DataSet dataSetForPrint = PrepareDataSetForPrint();

					// préparer parametres pour etat
					Dictionary<string, object> parameters = PrepareParametersForPrint();

					// Subscribers receive the dataset and parameters before RunReport uses them.
					OnPrintPrevPrepared(dataSetForPrint, parameters);

					result2 = ReportingStatic.MainReportingInstance.RunReport(
						Text,
						reportPath,
						dataSetForPrint,
						prints,
						parameters
					);

					// Only the first descriptor decides the outcome: an export succeeds when its
					// file exists, and a print succeeds when Settings is not null; otherwise
					// RunReport's own result stands.
					if (prints[0] is OutputDescriptorExport)
					{
						OutputDescriptorExport oe = (OutputDescriptorExport)prints[0];
						result2 = Api.FileExists(oe.FileName);
					}
					else if (prints[0] is OutputDescriptorPrint)
					{
						OutputDescriptorPrint op = (OutputDescriptorPrint)prints[0];
						if (op.Settings != null)
						{
							result2 = true;
						}
					}

					ReportingStatic.ActiveFormInstance = null;

					// The temporary PDF added in this pass is the last entry, so dropping the last
					// entry keeps a failed copy out of the mail.
					if (!result2)
					{
						if (_tempFileName != null)
						{
							pdfFiles.Remove(pdfFiles[pdfFiles.Count - 1]);
						}
					}

					result |= result2;

					// The archive copy is made only when both paths exist.
					if (killFile != null && _tempFileName != null)
					{
						Api.FileCopy(_tempFileName, killFile);
					}
				}
			}

			// Mailing happens once, after all copies, in Send mode or mode 6, and only if at least
			// one PDF succeeded.
			if (Globals.OptionsValue.Contains(ConstOptions.TorlevikModuleWin32or32_64))
			{
				if (printPrevEnum == PrintPrevEnum.Send || sequ_etatm0 == 6)
				{

					if (pdfFiles.Count > 0)
					{
						string sendTo = Dialogs.AskEmail(
							_Divers.Iif_langue(Globals.Langue, "---", "---", "---", "---"),
							""
						);

						// An empty address skips sending, but the temporary files are still
						// deleted below.
						if (!String.IsNullOrEmpty(sendTo))
						{
							bool sent = false;

							// Three routes are tried in order: a Selnora action using the
							// seq_email template, then the DotNet module action when seq_email
							// names it, and finally SendMail.
							if (RennoRio.Forms.Param.ParamSequencesForm.IsSelnora)
							{
								if (SEQUENC["seq_email"].ToString() != "")
								{
									Globals.Main.CreateAction(
										"",
										"",
										pdfFiles.ToArray(),
										sendTo,
										sendTo,
										_Divers.Iif_langue(Globals.Langue, "Envoi de l'impression associée à la pièce n°", "Print of document n°", "Print of document n°") + ConstSage.Separator + Piece,
										true,
										null,
										SEQUENC["seq_email"].ToString()
									);
									sent = true;
								}
							}

							if (!sent && Globals.Params.ContainsKey("seq_email"))
							{
								if (Globals.Params["seq_email"].StartsWith(ConstOptionValues.ModuleDotNet32))
								{
									if (Globals.MercatorOptions.Contains(ConstOptions.TorlevikModuleDotNet))
									{
										if (Globals.Main.IsModuleDotNet(ConstOptions.TorlevikModuleDotNet))
										{
											Globals.Main.CreateAction(
												"",
												"",
												pdfFiles.ToArray(),
												sendTo,
												sendTo,
												_Divers.Iif_langue(Globals.Langue, "Envoi de l'impression associée à la pièce n°", "Print of document n°", "Print of document n°") + ConstSage.Separator + Piece,
												true
											);
											sent = true;
										}
									}
								}
							}

							if (!sent)
							{
								_Divers.SendMail(
									_Divers.Iif_langue(Globals.Langue, "Envoi de l'impression associée à la pièce n°", "Print of document n°", "Print of document n°") + ConstSage.Separator + Piece,
									sendTo,
									sendTo,
									"",
									pdfFiles.ToArray()
								);
							}
						}

						// Temporary PDFs are removed whether or not they were sent, and delete
						// errors are ignored; archive copies are kept.
						foreach (string pdfFile in pdfFiles)
						{
							try
							{
								File.Delete(pdfFile);
							}
							catch { }
						}
					}
				}
			}


			// Open forms are refreshed only after a successful, user-requested output of a
			// numbered document (Piece > 0).
			if (Form != null)
			{
				if (isPrintAskedByUser == true)
				{
					if (result && Piece > 0)
					{
						Form.RefreshOpenForms();
					}
				}
			}

			return result;
		}

		#endregion



		/// <summary>
		/// A path with neither reporting marker is returned unchanged; otherwise the user picks the
		/// file from the SQL file view or by mask, searching the main directory and, when it
		/// exists, the Fiches folder.
		/// </summary>
		internal string ResolveSourcePath(string reportPath)
		{
			if (!reportPath.Contains(ConstOptions.MS_ReportingXmlPath) && !reportPath.Contains(ConstOptions.MS_ReportingMask))
			{
				return reportPath;
			}

			if (Api.IsPathForSqlFileView(reportPath))
			{
				string fullPath = RennoRio.Dialogs.GetSqlFile(
					_Divers.Iif_langue(Globals.Langue, "Veuillez sélectionner un fichier pdf", "Please select a pdf file", "Please select a pdf file"),
					MercatorApi.Api.SqlFilePathRoots.All,
					new string[] { reportPath }
				);

				return fullPath;
			}
			else if (Directory.Exists(Globals.RepDataValue + @"\Fiches"))
			{
				return Dialogs.GetFileFromMask(
					_Divers.Iif_langue(Globals.Langue, "Veuillez sélectionner un fichier pdf", "Please select a pdf file", "Please select a pdf file"),
					new string[] { Globals.MainDirectory, Globals.RepDataValue + @"\Fiches" },
					new string[] { reportPath, reportPath }
				);
			}
			else
			{
				return Dialogs.GetFileFromMask(
					_Divers.Iif_langue(Globals.Langue, "Veuillez sélectionner un fichier pdf", "Please select a pdf file", "Please select a pdf file"),
					new string[] { Globals.MainDirectory },
					new string[] { reportPath }
				);
			}
		}


		/// <summary>
		/// The print dataset is a copy of resultSet, so the added columns never reach the live
		/// document. Each line gets store names for both depots, using the header depot when it is
		/// set and the line's own depot when the header holds "0".
		/// </summary>
		public DataSet PrepareDataSetForPrint()
		{
			// copier les données dans un nv dataset avec des colonnes en plus
			DataSet printDataSet = resultSet.Copy();
			// An earlier ExportDataSourceForPrintDataSet table is dropped from the copy before
			// FillDataset runs.
			if (printDataSet.Tables.Contains("ExportDataSourceForPrintDataSet"))
			{
				printDataSet.Tables.Remove("ExportDataSourceForPrintDataSet");
			}

			string magasin = xFunctions.xLookupLocalString(MAGASINS, String.Format("id = {0}", Api.UnquoteSql(PIEDS_D[ConstSage.len_depot].ToString())), ConstSage.MagasinLookupField);
			string magasinD = xFunctions.xLookupLocalString(MAGASINS, String.Format("id = {0}", Api.UnquoteSql(PIEDS_D[ConstSage.len_depot_].ToString())), ConstSage.MagasinLookupField);

			printDataSet.Tables["Lignes"].Columns.Add(ConstSage.l_depot_text, typeof(string));
			printDataSet.Tables["Lignes"].Columns.Add(ConstSage.l_depot__text, typeof(string));

			// For example, with the header depot set to 3, every line gets the name of store id 3;
			// with "0", each line looks up its own depot id.
			foreach (DataRow r in printDataSet.Tables["Lignes"].Rows)
			{
				if (PIEDS_D[ConstSage.len_depot].ToString() == "0")
				{
					r[ConstSage.l_depot_text] = xFunctions.xLookupLocalString(MAGASINS, String.Format("id = {0}", Api.UnquoteSql(r[ConstSage.len_depot].ToString())), ConstSage.MagasinLookupField);
				}
				else
				{
					r[ConstSage.l_depot_text] = magasin;
				}

				if (PIEDS_D[ConstSage.len_depot_].ToString() == "0")
				{
					r[ConstSage.l_depot__text] = xFunctions.xLookupLocalString(MAGASINS, String.Format("id = {0}", Api.UnquoteSql(r[ConstSage.len_depot_].ToString())), ConstSage.MagasinLookupField);
				}
				else
				{
					r[ConstSage.l_depot__text] = magasinD;
				}
			}

			if (Form != null)
			{
				if (Form.LinesEditor != null)
				{
					if (Form.LinesEditor.hasReadOnlyColumns == true)
					{
						// Read-only grid columns shown in the lines editor are added to Lignes so
						// the report can print them too.
						LinesEditorReadOnlyColumnStatic.addColumnsToDataTable(printDataSet.Tables["Lignes"], this, Form.LinesEditor.Grid);
					}
				}
			}

			ReportingStatic.FillDataset(printDataSet, ConstSage.ExportDataSourceForPrint);

			return printDataSet;
		}

		/// <summary>
		/// The parameters repeat the header depot names with the same lookups, so a header depot of
		/// "0" is looked up as id 0.
		/// </summary>
		public Dictionary<string, object> PrepareParametersForPrint()
		{
			Dictionary<string, object> parameters = new Dictionary<string, object>();

			parameters.Add(ConstSage.l_depot_text, xFunctions.xLookupLocalString(MAGASINS, String.Format("id = {0}", Api.UnquoteSql(PIEDS_D[ConstSage.len_depot].ToString())), ConstSage.MagasinLookupField));
			parameters.Add(ConstSage.l_depot__text, xFunctions.xLookupLocalString(MAGASINS, String.Format("id = {0}", Api.UnquoteSql(PIEDS_D[ConstSage.len_depot_].ToString())), ConstSage.MagasinLookupField));

			return parameters;
		}

	} // TransferEngine
}
