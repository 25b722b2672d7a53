/*
 * Prints, previews, exports and mails an inventory document through the reporting engine.
 * RunPrintPreview checks the working data set and the document state, lets an IPrintPrevCustomizer
 * take over, then loops once per copy. For each copy it picks a report file, builds output
 * descriptors (mail PDF, preview or print), resolves the path through ResolveFilePath and can add
 * an archive PDF. It then runs the report on the data from PrepareDataSetForPrint and
 * PrepareParametersForPrint. After the loop, the collected PDFs are mailed and deleted, and open
 * forms are refreshed on success; Save delegates to SaveInventory.
 */
using System;
using System.Collections.Generic;
using System.Data;
using RennoRio.Interfaces;
using RennoRio.Reporting;
using RennoRio.MovableControls.CommonObjects;
using RennoRio.Forms.Param;
using RennoRio.Forms.Inventory;
using RennoRio.ICustomizers;


namespace RennoRio.Engine.Gescom
{
	public partial class InventoryEngine : IEngineGescom
	{
		/// <summary>
		/// Returns true if at least one copy produced output, or if a customizer handled the
		/// request; validation failures set lastError and return false.
		/// </summary>
		internal bool RunPrintPreview(PrintPrevEnum printPrev, bool interactive)
		{
			// Clears the error state first so a failure from an earlier call is not reported for
			// this one.
			lastError = null;
			ErrorRaised = false;
			// All three tables must exist in the working data set; if any is missing, nothing is
			// printed.
			if (WorkingDataSet == null || !WorkingDataSet.Tables.Contains(Resources2.StringTable.GetString(267708)) || !WorkingDataSet.Tables.Contains(Resources2.StringTable.GetString(267723)) || !WorkingDataSet.Tables.Contains(Resources2.StringTable.GetString(26678))) {
				lastError = Resources2.StringTable.GetString(281404);
				return false;
			}
			if (isClosed) {
				lastError = Resources2.StringTable.GetString(281540);
				return false;
			}
			// Only outside the web host and only while Piece is 0: a modified document needs a
			// user level at least equal to the sequence's level, and then an OK/Cancel
			// confirmation; Cancel aborts.
			if (!MercatorApi.Api.IsWeb && Piece == 0) {
				if (IsModified) {
					if (System.Convert.ToInt32(Globals.CurrentUser[Resources2.StringTable.GetString(24437)]) < System.Convert.ToInt32(SEQUENC[Resources2.StringTable.GetString(214724)])) {
						Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, Resources2.StringTable.GetString(214743), Resources2.StringTable.GetString(214923), Resources2.StringTable.GetString(215139)));
						return false;
					}
					if (!Dialogs.AnswerOkCancel(_Divers.Iif_langue(Globals.Langue, Resources2.StringTable.GetString(137263), Resources2.StringTable.GetString(137352), Resources2.StringTable.GetString(137443)))) {
						return false;
					}
				}
			}
			// A customizer that returns true has fully handled the request, so no report runs;
			// returning false falls through to the normal path.
			if (Customizer != null && Customizer is IPrintPrevCustomizer) {
				RennoRio.ICustomizers.IPrintPrevCustomizer printPrevCustomizer = (IPrintPrevCustomizer)Customizer;
				if (printPrevCustomizer.PrintPrevCustomize(Form, printPrev)) {
					return true;
				}
			}
			// The copy count column is honoured only for modes 1, 2 and 4 and only when it is
			// positive. Example: mode 2 with 3 gives three loop passes; mode 3 with 3 gives one.
			int sequenceMode = System.Convert.ToInt32(SEQUENC[Resources2.StringTable.GetString(114931)]);
			int copies;
			if ((sequenceMode == 1 || sequenceMode == 2 || sequenceMode == 4) && System.Convert.ToInt32(SEQUENC[Resources2.StringTable.GetString(30371)]) > 0) {
				copies = System.Convert.ToInt32(SEQUENC[Resources2.StringTable.GetString(30371)]);
			}
			else {
				copies = 1;
			}
			// Gathers mail PDFs across all copies so they can be sent together in one message
			// after the loop.
			System.Collections.Generic.List<System.String> mailFiles = new System.Collections.Generic.List<System.String>();
			bool rv = false;
			for (int copyNo = 1; copyNo <= copies; copyNo++) {
				System.Collections.Generic.List<RennoRio.Reporting.OutputDescriptor> outputs = new System.Collections.Generic.List<RennoRio.Reporting.OutputDescriptor>();
				string reportFile;
				// A per-copy column (base name plus copy number, e.g. suffix 2 for the second
				// copy) overrides the default report when it exists and is non-empty.
				if (SEQUENC.Table.Columns.Contains(Resources2.StringTable.GetString(215508) + copyNo.ToString()) && SEQUENC[Resources2.StringTable.GetString(215508) + copyNo.ToString()].ToString() != "") {
					reportFile = SEQUENC[Resources2.StringTable.GetString(215508) + copyNo.ToString()].ToString();
				}
				else {
					reportFile = SEQUENC[Resources2.StringTable.GetString(215525)].ToString();
				}
				string mailFile = null;
				// In mode 1 without interaction no primary output is added, so only an archive
				// export can make the report run for that copy.
				if (sequenceMode != 1 || interactive) {
					// Branch order matters: mail export wins, then interactive preview, then
					// interactive print, then mode 3 (dialog forced on), then any mode other than
					// 2 (default print), then mode 2 (dialog forced off).
					if (Globals.OptionsValue.Contains(Resources2.StringTable.GetString(215610)) && (printPrev == PrintPrevEnum.Send || sequenceMode == 6 && !interactive)) {
						// Depending on the parameter, the name is either fixed per session or
						// built from Piece, copy number and a timestamp, then cleaned.
						if (Globals.ParamsMap[Resources2.StringTable.GetString(215617)] == Resources2.StringTable.GetString(1878)) {
							mailFile = MercatorApi.Api.TmpDirectory() + MercatorApi.Api.Right(MercatorApi.Api.Ident(), 8) + Resources2.StringTable.GetString(139819);
						}
						else {
							mailFile = MercatorApi.Api.CleanRep(MercatorApi.Api.TmpDirectory() + Resources2.StringTable.GetString(291737) + Piece.ToString() + Resources2.StringTable.GetString(215636) + copyNo.ToString() + Resources2.StringTable.GetString(5243) + DateTime.Now.ToString(Resources2.StringTable.GetString(139523), System.Globalization.DateTimeFormatInfo.InvariantInfo) + Resources2.StringTable.GetString(139819), true, true, true);
						}
						// The old file is removed because success is later judged by this file
						// existing; deletion errors are ignored.
						if (System.IO.File.Exists(mailFile)) {
							try {
								System.IO.File.Delete(mailFile);
							}
							catch {
							}
						}
						// Added before the run; a failed run removes it again below, so only
						// produced files are attached.
						mailFiles.Add(mailFile);
						RennoRio.Reporting.OutputDescriptorExport mailExport;
						outputs.Add(mailExport = (new RennoRio.Reporting.OutputDescriptorExport(RennoRio.Reporting.ExportReportEnum.PDF, mailFile, RennoRio.Reporting.ExportOpenAfterEnum.No)));
						mailExport.CopyNo = copyNo;
					}
					else if (printPrev == PrintPrevEnum.Preview && interactive) {
						outputs.Add(new RennoRio.Reporting.OutputDescriptorPreview());
						outputs[outputs.Count - 1].CopyNo = copyNo;
					}
					else if (printPrev == PrintPrevEnum.Print && interactive) {
						outputs.Add(new RennoRio.Reporting.OutputDescriptorPrint());
						outputs[outputs.Count - 1].CopyNo = copyNo;
					}
					else if (sequenceMode == 3) {
						outputs.Add(new RennoRio.Reporting.OutputDescriptorPrint(RennoRio.Reporting.ShowDialogEnum.ForcedTrue));
						outputs[outputs.Count - 1].CopyNo = copyNo;
					}
					else if (sequenceMode != 2) {
						outputs.Add(new RennoRio.Reporting.OutputDescriptorPrint());
						outputs[outputs.Count - 1].CopyNo = copyNo;
					}
					else if (sequenceMode == 2) {
						outputs.Add(new RennoRio.Reporting.OutputDescriptorPrint(RennoRio.Reporting.ShowDialogEnum.ForcedFalse));
						outputs[outputs.Count - 1].CopyNo = copyNo;
					}
				}
				// Resolution may prompt the user; an empty result skips this copy without a
				// message.
				reportFile = ResolveFilePath(reportFile);
				if (!string.IsNullOrEmpty(reportFile)) {
					// A missing report shows a stop dialog and skips only this copy; the loop
					// continues.
					if (!MercatorApi.Api.FileExists(reportFile)) {
						Dialogs.Stop(string.Format(_Divers.Iif_langue(Globals.Langue, Resources2.StringTable.GetString(215641), Resources2.StringTable.GetString(215690), Resources2.StringTable.GetString(215747)), reportFile));
					}
					else {
						string archiveFile = null;
						if (Globals.OptionsValue.Contains(Resources2.StringTable.GetString(215610))) {
							// Archive directory priority: the sequence's own column, then a SQL
							// file path root when the parameter matches, else a folder under the
							// data directory.
							if (Convert.ToBoolean(SEQUENC[Resources2.StringTable.GetString(215798)])) {
								string archiveDir;
								if (SEQUENC[Resources2.StringTable.GetString(215840)].ToString() != "") {
									archiveDir = MercatorApi.Api.AddBS(SEQUENC[Resources2.StringTable.GetString(215840)].ToString());
								}
								else if (Globals.ParamsMap.ContainsKey(Resources2.StringTable.GetString(215819)) && Globals.ParamsMap[Resources2.StringTable.GetString(215819)] == Resources2.StringTable.GetString(139437)) {
									archiveDir = Resources2.StringTable.GetString(24846) + MercatorApi.Api.SqlFilePathRoots.Inventory.ToString() + Resources2.StringTable.GetString(215855);
								}
								else {
									archiveDir = Globals.RepDataValue + Resources2.StringTable.GetString(215866);
								}
								// Creation errors are swallowed; a later write to the archive may
								// then fail instead.
								try {
									if (!MercatorApi.Api.DirectoryExists(archiveDir)) {
										MercatorApi.Api.DirectoryCreate(archiveDir);
									}
								}
								catch {
								}
								archiveFile = MercatorApi.Api.CleanRep(archiveDir + Resources2.StringTable.GetString(291737) + Piece.ToString() + Resources2.StringTable.GetString(215636) + copies.ToString() + Resources2.StringTable.GetString(5243) + DateTime.Now.ToString(Resources2.StringTable.GetString(139523), System.Globalization.DateTimeFormatInfo.InvariantInfo) + Resources2.StringTable.GetString(139819), true, true, true);
								// When mailing, no second export is made; the mail PDF is copied
								// to the archive after the run.
								if (mailFile == null) {
									RennoRio.Reporting.OutputDescriptorExport archiveExport;
									outputs.Add(archiveExport = (new RennoRio.Reporting.OutputDescriptorExport(RennoRio.Reporting.ExportReportEnum.PDF, archiveFile, RennoRio.Reporting.ExportOpenAfterEnum.No)));
									archiveExport.CopyNo = copyNo;
								}
							}
						}
						if (outputs.Count > 0) {
							// The active form is set only for the duration of RunReport and
							// cleared afterwards.
							RennoRio.Reporting.ReportingStatic.ActiveFormInstance = Form;
							System.Data.DataSet printDataSet = PrepareDataSetForPrint();
							System.Collections.Generic.Dictionary<System.String, System.Object> parameters = PrepareParametersForPrint();
							// Lets subscribers adjust the print data set and parameters before the
							// report runs.
							OnPrintPrevPrepared(printDataSet, parameters);
							bool ok = RennoRio.Reporting.ReportingStatic.MainReportingInstance.RunReport(Text, reportFile, printDataSet, outputs, parameters);
							// Success is re-derived from the first output: for an export, the file
							// must exist; for a print with Settings set, it counts as success;
							// otherwise RunReport's result stands.
							if (outputs[0] is RennoRio.Reporting.OutputDescriptorExport) {
								RennoRio.Reporting.OutputDescriptorExport firstExport = (OutputDescriptorExport)outputs[0];
								ok = MercatorApi.Api.FileExists(firstExport.FileName);
							}
							else if (outputs[0] is RennoRio.Reporting.OutputDescriptorPrint) {
								RennoRio.Reporting.OutputDescriptorPrint firstPrint = (OutputDescriptorPrint)outputs[0];
								if (firstPrint.Settings != null) {
									ok = true;
								}
							}
							RennoRio.Reporting.ReportingStatic.ActiveFormInstance = null;
							// The last mail file belongs to this copy, so a failed run drops it
							// from the attachments.
							if (!ok && mailFile != null) {
								mailFiles.Remove(mailFiles[mailFiles.Count - 1]);
							}
							// Accumulates with OR, so one successful copy makes the whole call
							// succeed.
							rv |= ok;
							if (archiveFile != null && mailFile != null) {
								MercatorApi.Api.FileCopy(mailFile, archiveFile);
							}
						}
					}
				}
			}
			// Mode 6 alone is enough here, but mailFiles holds files only if the per-copy mail
			// branch ran.
			if (Globals.OptionsValue.Contains(Resources2.StringTable.GetString(215610))) {
				if (printPrev == PrintPrevEnum.Send || sequenceMode == 6) {
					if (mailFiles.Count > 0) {
						// An empty address skips sending, but the temporary PDFs are still deleted
						// below.
						string email = Dialogs.AskEmail(_Divers.Iif_langue(Globals.Langue, Resources2.StringTable.GetString(291742), Resources2.StringTable.GetString(291742), Resources2.StringTable.GetString(291742), Resources2.StringTable.GetString(291742)), Resources2.StringTable.GetString(1878));
						if (!string.IsNullOrEmpty(email)) {
							// Three send routes: an action carrying the sequence's value, an
							// action through the module when its parameter and option match, or a
							// direct SendMail.
							if (RennoRio.Forms.Param.ParamSequencesForm.IsSelnora && SEQUENC[Resources2.StringTable.GetString(139828)].ToString() != "") {
								Globals.Main.CreateAction(Resources2.StringTable.GetString(1878), Resources2.StringTable.GetString(1878), mailFiles.ToArray(), email, email, _Divers.Iif_langue(Globals.Langue, Resources2.StringTable.GetString(291757), Resources2.StringTable.GetString(291814), Resources2.StringTable.GetString(291861)) + Resources2.StringTable.GetString(5243) + Piece.ToString(), true, default(System.String), SEQUENC[Resources2.StringTable.GetString(139828)].ToString());
							}
							else if (Globals.Params.ContainsKey(Resources2.StringTable.GetString(139828)) && Globals.Params[Resources2.StringTable.GetString(139828)].StartsWith(Resources2.StringTable.GetString(118810)) && Globals.MercatorOptions.Contains(Resources2.StringTable.GetString(139849)) && Globals.Main.IsModuleDotNet(Resources2.StringTable.GetString(139849))) {
								Globals.Main.CreateAction(Resources2.StringTable.GetString(1878), Resources2.StringTable.GetString(1878), mailFiles.ToArray(), email, email, _Divers.Iif_langue(Globals.Langue, Resources2.StringTable.GetString(291757), Resources2.StringTable.GetString(291814), Resources2.StringTable.GetString(291861)) + Resources2.StringTable.GetString(5243) + Piece.ToString(), true);
							}
							else {
								_Divers.SendMail(_Divers.Iif_langue(Globals.Langue, Resources2.StringTable.GetString(291757), Resources2.StringTable.GetString(291814), Resources2.StringTable.GetString(291861)) + Resources2.StringTable.GetString(5243) + Piece.ToString(), email, email, Resources2.StringTable.GetString(1878), mailFiles.ToArray());
							}
						}
						// The temporary mail PDFs are deleted after sending; deletion errors are
						// ignored. Archive copies are not touched.
						foreach (System.String file in mailFiles) {
							try {
								System.IO.File.Delete(file);
							}
							catch {
							}
						}
					}
				}
			}
			// Open forms are refreshed only for an interactive, successful run of a document whose
			// Piece is positive.
			if (Form != null) {
				if (interactive) {
					if (rv) {
						if (Piece > 0) {
							Form.RefreshOpenForms();
						}
					}
				}
			}
			return rv;
		}

		/// <summary>
		/// Returns the path unchanged unless it contains one of the two markers. In that case the
		/// user picks a file: from the SQL file view, or by mask in the main directory plus an
		/// optional data subdirectory, with the same mask for each. A null path throws at Contains.
		/// </summary>
		internal string ResolveFilePath(string path)
		{
			if (path.Contains(Resources2.StringTable.GetString(5728)) || path.Contains(Resources2.StringTable.GetString(10541))) {
				if (MercatorApi.Api.IsPathForSqlFileView(path)) {
					string sqlFile = Dialogs.GetSqlFile(_Divers.Iif_langue(Globals.Langue, Resources2.StringTable.GetString(216497), Resources2.StringTable.GetString(216514), Resources2.StringTable.GetString(216529)), MercatorApi.Api.SqlFilePathRoots.EndUserReport, new string[] {
						path
					});
					return sqlFile;
				}
				else {
					string[] directories, masks;
					if (System.IO.Directory.Exists(Globals.RepDataValue + Resources2.StringTable.GetString(216546))) {
						directories = new string[] {
							Globals.MainDirectory,
							Globals.RepDataValue + Resources2.StringTable.GetString(216546)
						};
						masks = new string[] {
							path,
							path
						};
					}
					else {
						directories = new string[] {
							Globals.MainDirectory
						};
						masks = new string[] {
							path
						};
					}
					return Dialogs.GetFileFromMask(_Divers.Iif_langue(Globals.Langue, Resources2.StringTable.GetString(216497), Resources2.StringTable.GetString(216514), Resources2.StringTable.GetString(216529)), directories, masks);
				}
			}
			return path;
		}

		/// <summary>
		/// Works on a copy of dataSet, so removing a table and adding columns does not change the
		/// live data.
		/// </summary>
		public DataSet PrepareDataSetForPrint()
		{
			System.Data.DataSet printDataSet = dataSet.Copy();
			if (printDataSet.Tables.Contains(Resources2.StringTable.GetString(142680))) {
				printDataSet.Tables.Remove(Resources2.StringTable.GetString(142680));
			}
			// Read-only columns shown in the lines grid are added to the lines table so the report
			// can use them.
			if (Form != null && Form.LinesEditor != null && Form.LinesEditor.hasReadOnlyColumns) {
				RennoRio.MovableControls.CommonObjects.LinesEditorReadOnlyColumnStatic.addColumnsToDataTable(printDataSet.Tables[Resources2.StringTable.GetString(267723)], this, Form.LinesEditor.Grid);
			}
			RennoRio.Reporting.ReportingStatic.FillDataset(printDataSet, Resources2.StringTable.GetString(281147));
			return printDataSet;
		}

		/// <summary>
		/// Builds one parameter, a MAGASINS lookup filtered by a PIEDS_D value that is unquoted
		/// before formatting.
		/// </summary>
		public Dictionary<string, object> PrepareParametersForPrint()
		{
			System.Collections.Generic.Dictionary<string, object> parameters = new System.Collections.Generic.Dictionary<string, object>();
			parameters.Add(Resources2.StringTable.GetString(291898), MercatorController.xFunctions.xLookupLocalString(MAGASINS, string.Format(Resources2.StringTable.GetString(72234), MercatorApi.Api.UnquoteSql(PIEDS_D[Resources2.StringTable.GetString(1892)].ToString())), Resources2.StringTable.GetString(17453)));
			return parameters;
		}

		/// <summary>
		/// Passes true as the first argument when there is no form, for use without a UI.
		/// </summary>
		public bool Save()
		{
			return SaveInventory(Form == null, null, null);
		}
	}
}
