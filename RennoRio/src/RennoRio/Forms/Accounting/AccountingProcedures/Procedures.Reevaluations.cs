/*
 * Runs a revaluation step. It checks that two counterpart parameters are set and that three
 * required fields exist with the expected types, then asks for a period and an account and runs
 * one query that returns several tables, read by position. It merges two balance tables, then
 * fills a booking, either new or reloaded from the query, in two passes, each closed by a
 * balancing line on one of the two parameter accounts. The booking is saved in a SQL transaction
 * together with extra statements built from table 3, and the saved piece is then opened. Tables
 * must be read before table 5 is removed, and the save must succeed before the piece number is
 * kept.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Windows.Forms;
using MercatorApi;
using RennoRio.Engine.Cpta;
using RennoRio.Forms.Accounting.AccountingDialogs;
using RennoRio.Forms.Booking;
using RennoRio.Sig;

namespace RennoRio.Forms.Accounting.AccountingProcedures
{
	#pragma warning disable
	public static partial class Procedures
	{
		#region Reevaluations
		/// <summary>
		/// Reevaluations
		/// </summary>
		public static void Reevaluations()
		{
			// version minimum pour lancer cette procedure
			if (Globals.VersionNumber < 8_50) { return; }

			// This parameter names the general account used for a counterpart whose remaining
			// balance rounds positive, and the next check covers the one used when it rounds
			// negative. A missing key or empty value stops before any dialog opens.
			if (!Globals.ParamsMap.ContainsKey(StringTable.StringPool.GetString(375823))
				|| Globals.ParamsMap[StringTable.StringPool.GetString(375823)] == "")
			{
				Dialogs.Stop(String.Format(
							_Divers.Iif_langue(
								Globals.Langue
								, StringTable.StringPool.GetString(375844)
								, StringTable.StringPool.GetString(375891)
								, StringTable.StringPool.GetString(375934))
							, _Divers.LibOption(StringTable.StringPool.GetString(375823))));
				return;
			}

			if (!Globals.ParamsMap.ContainsKey(StringTable.StringPool.GetString(375991))
				|| Globals.ParamsMap[StringTable.StringPool.GetString(375991)] == "")
			{
				Dialogs.Stop(String.Format(
							_Divers.Iif_langue(
								Globals.Langue
								, StringTable.StringPool.GetString(375844)
								, StringTable.StringPool.GetString(375891)
								, StringTable.StringPool.GetString(375934))
							, _Divers.LibOption(StringTable.StringPool.GetString(375991))));
				return;
			}

			// These module handles let InsertAccount point a line at a general, client or supplier
			// account. Which one is used depends on the source row's columns.
			var sigGen = _SigsStatic.SigByModule(_SigEnum.GEN);
			var sigCli = _SigsStatic.SigByModule(_SigEnum.CLI);
			var sigFou = _SigsStatic.SigByModule(_SigEnum.FOU);

			// Each failed field check appends its own text, so a single stop dialog lists every
			// problem at once instead of one per run.
			var sb = new StringBuilder();

			if (!Globals.EngineCptaInstance.FieldListPieds.ContainsKey(StringTable.StringPool.GetString(60642))
			    || !Globals.EngineCptaInstance.FieldListPieds[StringTable.StringPool.GetString(60642)].IsString)
			{
				sb.Append(StringTable.StringPool.GetString(376012));
			}

			if (!Globals.EngineCptaInstance.FieldListLignes.ContainsKey(StringTable.StringPool.GetString(376087))
			    || !Globals.EngineCptaInstance.FieldListLignes[StringTable.StringPool.GetString(376087)].IsBoolean)
			{
				sb.Append(StringTable.StringPool.GetString(376108));
			}

			if (!sigGen.FieldList.ContainsKey(StringTable.StringPool.GetString(376175))
			    || !sigGen.FieldList[StringTable.StringPool.GetString(376175)].IsBoolean)
			{
				sb.Append(StringTable.StringPool.GetString(376192));
			}

			// A non-empty builder means at least one check failed. The message is a prefix in the
			// user's language followed by all collected texts.
			if (sb.Length > 0)
			{
				Dialogs.Stop(_Divers.Iif_langue(
						Globals.Langue
						, StringTable.StringPool.GetString(376245)
						, StringTable.StringPool.GetString(376298)
						, StringTable.StringPool.GetString(376375)) + sb);
				return;
			}

			// On sait utiliser les devises pour pouvoir calculer les agios/pertes de change
			var isDevEnabled = Globals.VersionNumber >= 8_60
			    && Globals.ParamsMap.ContainsKey(StringTable.StringPool.GetString(376430))
			    && Globals.ParamsMap[StringTable.StringPool.GetString(376430)] == StringTable.StringPool.GetString(1878);

			// The default date is the fixed moment's date when one is set, otherwise one month
			// before today. DateTime clamps the day, so March 31 becomes the last day of February.
			var askDateEvalReevaluations = Globals.MomentFixedValue != DateTime.MinValue
												? Globals.MomentFixedValue.Date
												: DateTime.Now.Date.AddMonths(-1);

			// Looks for the period whose deb..fin range contains that date. The first match
			// preselects the dialog; with no match, per stays null.
			var rowsPeriods = Globals.CptaPeriodesTable.Select(string.Format("deb <= {0} AND fin >= {0}", Api.DateTimeSelectString(askDateEvalReevaluations)));
			string per = null;
			if (rowsPeriods.Length > 0)
			{
				per = rowsPeriods[0]["per"].ToString();
			}
			string compte = null;
			string libelle = null;

			#region Demande de la période et le compte

			// Cancelling the dialog ends the procedure. The dialog's text is kept in libelle and
			// reused later in the footer and line labels.
			using (var dlg = new AccoutingAskReevaluations(per))
			{
				if (dlg.ShowDialog(Globals.ScreenWindow) != DialogResult.OK)
				{
					return;
				}

				per = dlg.accountTree.SelectedValue.ToString();
				compte = dlg.journalCombo.SelectedValue.ToString();
				libelle = dlg.journalCombo.Text;
			}

			#endregion

			#region Requêtes pour récupérer les solde de compte et de paramètres

			var sql = StringTable.StringPool.GetString(376514).Replace("$MERCATOR_COMPTA", "1=2").Replace("\r\n" + Api.Replicate("1=2", 5), "\r\n");

			// The query is filtered by @EXE (the chosen period) and @COD (the chosen account).
			// Later code expects at least one row in tables 0 and 1, reads SOLDE, NBR_DEC and DEV
			// from table 1, a default booking from table 2, lines from table 3 and balances from
			// tables 4 and 5.
			var ds = Api.Zselect(Globals.RepDataValue, sql,
				new MercatorSqlParam("@EXE", per, SqlDbType.Char),
				new MercatorSqlParam("@COD", compte, SqlDbType.Char)
			);

			if (ds == null) { return; }

			#endregion

			#region Vérification

			// A true flag in either check row stops before any booking is opened.
			if (Convert.ToBoolean(ds.Tables[0].Rows[0]["ERRORINITCOMPTAWITHPERIOD"]))
			{
				// Il manque des informations dans l'initialisation de la comptabilité
				Dialogs.Stop(_Divers.Iif_langue(
					Globals.Langue
					, StringTable.StringPool.GetString(390561)
					, StringTable.StringPool.GetString(390646)
					, StringTable.StringPool.GetString(390737)));
				return;
			}

			if (Convert.ToBoolean(ds.Tables[1].Rows[0]["ERRORINITCOMPTAWITHOUTPERIOD"]))
			{
				// Il manque des informations dans les préconfigurations de la comptabilité
				Dialogs.Stop(_Divers.Iif_langue(
					Globals.Langue
					, StringTable.StringPool.GetString(390859)
					, StringTable.StringPool.GetString(391067)
					, StringTable.StringPool.GetString(391293)));
				return;
			}

			#endregion

			Api.TrimEndDataSet(ds, false, true);

			#region Mélange les balances pour les comptes identiques

			// Folds each table 5 row into the first table 4 row with the same CMP, adding DEB and
			// CRE, or imports it when there is none. For example, 400 with 10/5 plus 400 with 2/1
			// gives 12/6. Quotes are doubled so CMP values containing them still filter correctly.
			foreach (DataRow row in ds.Tables[5].Rows)
			{
				var rowsToGroup = ds.Tables[4].Select(string.Format("CMP='{0}'", row["CMP"].ToString().Replace("'", "''")));

				if (rowsToGroup.Length > 0)
				{
					rowsToGroup[0]["DEB"] = Convert.ToDouble(rowsToGroup[0]["DEB"]) + Convert.ToDouble(row["DEB"]);
					rowsToGroup[0]["CRE"] = Convert.ToDouble(rowsToGroup[0]["CRE"]) + Convert.ToDouble(row["CRE"]);
				}
				else
				{
					ds.Tables[4].ImportRow(row);
				}
			}

			// Table 5 is dropped only after the merge. Any later index above 4 would shift.
			ds.Tables.RemoveAt(5);

			#endregion

			#region Variable communes

			// DESCANA is filled during line generation with the REF_C of lines created for RAZ
			// rows, and read back when the extra save statements are built.
			var colDescAna = ds.Tables[3].Columns.Add("DESCANA", typeof (string));

			#endregion

			#region Gestion du journal

			string journal;
			// With a default booking in table 2, the user must confirm reusing it; refusing ends
			// the procedure. Otherwise a journal is asked for, and a null answer ends it.
			if (ds.Tables[2].Rows.Count > 0)
			{
				// Il y a un journal par défaut, on va l'utiliser
				if (!Dialogs.AnswerOkCancel(
					string.Format(_Divers.Iif_langue(
							Globals.Langue
							, StringTable.StringPool.GetString(391623)
							, StringTable.StringPool.GetString(391702)
							, StringTable.StringPool.GetString(391787))
						, ds.Tables[2].Rows[0]["CODESSAIRES"]
						, ds.Tables[2].Rows[0]["PIECE"])))
				{
					return;
				}
				journal = ds.Tables[2].Rows[0]["CODESSAIRES"].ToString();
			}
			else
			{
				// Aucun journal par défaut, on demande de selectionner journal.
				var dlgJnl = Dialogs.AskJournal(
					_Divers.Iif_langue(
						Globals.Langue
						, StringTable.StringPool.GetString(391864)
						, StringTable.StringPool.GetString(391895)
						, StringTable.StringPool.GetString(391926))
					, _Dialogs.AskPieceEnum.C
					, 4
					, false
					, StringTable.StringPool.GetString(391955));

				if (dlgJnl == null)
				{
					return;
				}
				journal = dlgJnl.Journal;
			}
			#endregion

			// SOLDE multiplies each table 4 DEB in the second pass. NBR_DEC sets the currency
			// format used in the labels.
			var solde = Convert.ToDouble(ds.Tables[1].Rows[0]["SOLDE"]);
			var nbDecDev = Convert.ToInt32(ds.Tables[1].Rows[0]["NBR_DEC"]);

			// For example, 2 decimals gives "NS00" and 0 gives "N".
			var formatDev = "N" + (nbDecDev > 0 ? "S" : "") + new string('0', nbDecDev);

			#region Contrôle du solde

			// A value that rounds to zero at five decimals stops before a booking is opened.
			if (Math.Round(solde, 5) == 0)
			{
				Dialogs.Stop(StringTable.StringPool.GetString(392050));
				return;
			}

			#endregion

			// The first three characters of the period are parsed as an integer. Table 3 rows with
			// EXE at or above it, or with RAZ set, become lines.
			var codeUtilisateur = Api.ValSafeInt(Api.Left(per, 3));

			BookingEngine bookEngine;
			// Without a default booking, a new one is opened on the chosen journal. Otherwise the
			// existing one is loaded read-write from table 2's EXE, CODESSAIRES and PIECE.
			if (ds.Tables[2].Rows.Count <= 0)
			{
				bookEngine = BookingEngine.OpenBooking(4, journal, false, null, BookingEngine.ContextEnum.Reevaluation, null);
			}
			else
			{
				bookEngine = BookingEngine.LoadBooking(
					4,
					Convert.ToInt32(ds.Tables[2].Rows[0]["EXE"]),
					ds.Tables[2].Rows[0]["CODESSAIRES"].ToString(),
					Convert.ToInt64(ds.Tables[2].Rows[0]["PIECE"]),
					OpenModeEnum.ReadWrite,
					null, BookingEngine.ContextEnum.Reevaluation);
			}

			long errPiece;
			// The using disposes the engine on every early return. errPiece is assigned only after
			// a commit, so the piece is opened only after a successful save.
			using (var bk = bookEngine)
			{
				// The engine reports failure through errorMessage rather than by throwing, so it
				// is checked after opening and after every InsertAccount.
				if (!string.IsNullOrEmpty(bk.errorMessage))
				{
					Dialogs.Stop(bk.errorMessage);
					return;
				}

				#region Ecran
				bk.PIEDS_C[StringTable.StringPool.GetString(33195)] = ds.Tables[1].Rows[0]["DEV"];

				bk.PeriodFromDate(askDateEvalReevaluations, per);

				bk.PIEDS_C[StringTable.StringPool.GetString(30407)] = Api.Left(libelle, Globals.EngineCptaInstance.FieldListPieds[StringTable.StringPool.GetString(69911)].Length);
				bk.PIEDS_C[StringTable.StringPool.GetString(392097)] = compte;

				// A reloaded booking loses its old lines and its totals are recomputed, so the
				// regenerated lines replace rather than add to them.
				if(!bk.isNew)
				{
					bk.LIGNES_C.Rows.Clear();
					bk.UpdateAmounts();
				}

				var solde2 = 0.0;
				// Ecriture pour le compte général
				foreach (DataRow line in ds.Tables[3].Rows)
				{
					if (Convert.ToBoolean(line["RAZ"]) || Convert.ToInt32(line["EXE"]) >= codeUtilisateur)
					{
						var numLine = bk.AppendLine();

						// Client takes precedence over supplier, and supplier over the general CMP
						// account, depending on which column is not null.
						if (line["CLI"] != DBNull.Value)
						{
							bk.InsertAccount(sigCli, line["CLI"].ToString(), bk.LIGNES_C.Rows[numLine]);
						}
						else if (line["FOU"] != DBNull.Value)
						{
							bk.InsertAccount(sigFou, line["FOU"].ToString(), bk.LIGNES_C.Rows[numLine]);
						}
						else
						{
							bk.InsertAccount(sigGen, line["CMP"].ToString(), bk.LIGNES_C.Rows[numLine]);
						}

						if(!string.IsNullOrEmpty(bk.errorMessage))
						{
							Dialogs.Stop(bk.errorMessage);
							return;
						}

						#region Calcu du solde et du sens

						// CRE is a signed amount: DEB gets its absolute value and the sign chooses
						// the side. For example, -120 gives DEB 120 with side C, and solde2 drops
						// by 120.
						var montant = Convert.ToDouble(line["CRE"]);

						solde2 += montant;

						bk.LIGNES_C.Rows[numLine]["DEB"] = Math.Abs(montant);
						bk.LIGNES_C.Rows[numLine]["SENS_C"] = (montant >= 0 ? "D" : "C");

						bk.LIGNES_C.Rows[numLine]["LIB_C"] = Api.Left(
																_Divers.Iif_langue(
																	Globals.Langue
																	, StringTable.StringPool.GetString(392118)
																	, StringTable.StringPool.GetString(392135)
																	, StringTable.StringPool.GetString(392152)) + " "
																+ line["LIB_C"].ToString()
															, Globals.EngineCptaInstance.FieldListLignes[StringTable.StringPool.GetString(274489)].Length);

						bk.LIGNES_C.Rows[numLine]["UOP_C"] = 1;

						#endregion

						#region Gère la gestion analytique

						// Only RAZ rows record the line's REF_C, so only they carry a DESCANA
						// value into the save step.
						if (Convert.ToBoolean(line["RAZ"]))
						{
							 line["DESCANA"] = bk.LIGNES_C.Rows[numLine]["REF_C"];
						}

						#endregion

					}
				}

				// Balances the first pass on the opposite side. Lines of +100 and -30 give solde2
				// 70, which becomes a 70 C line on the positive-counterpart account, so debits and
				// credits are both 100.
				if (Math.Round(solde2, Globals.DEC_DEV_C) != 0)
				{
					// Affiche le montant restant dans la contrepartie
					var nline = bk.AppendLine();
					bk.InsertAccount(sigGen, Globals.ParamsMap[
						Math.Round(solde2, Globals.DEC_DEV_C) > 0 ? StringTable.StringPool.GetString(375823) : StringTable.StringPool.GetString(375991)], bk.LIGNES_C.Rows[nline]);
					if(!string.IsNullOrEmpty(bk.errorMessage))
					{
						Dialogs.Stop(bk.errorMessage);
						return;
					}

					bk.LIGNES_C.Rows[nline]["DEB"] = Math.Abs(solde2);
					bk.LIGNES_C.Rows[nline]["SENS_C"] = (solde2 >= 0 ? "C" : "D");
					bk.LIGNES_C.Rows[nline]["LIB_C"] = Api.Left(
						_Divers.Iif_langue(
							Globals.Langue
							, StringTable.StringPool.GetString(392118)
							, StringTable.StringPool.GetString(392135)
							, StringTable.StringPool.GetString(392152))
						, Globals.EngineCptaInstance.FieldListLignes[StringTable.StringPool.GetString(274489)].Length);
				}

				var solde3 = 0.0;

				// Ecriture pour le compte général positionnés sur les analytiques
				foreach (DataRow line in ds.Tables[4].Rows)
				{
					// The result is the currency amount times SOLDE minus the booked amount,
					// rounded to DEC_DEV_C. For example, DEB 1000, solde 1.1 and CRE 1050 give 50,
					// written with side C. The sign convention here is the reverse of the first
					// pass.
					var result = Math.Round(Convert.ToDouble(line["DEB"])*solde - Convert.ToDouble(line["CRE"]), Globals.DEC_DEV_C);

					if (Math.Round(result, Globals.DEC_DEV_C) != 0)
					{
						// When currencies are enabled, negative results on CLI or FOU sections get
						// no line and add nothing to solde3.
						if (!(isDevEnabled && (line["SECTION"].ToString() == "CLI" || line["SECTION"].ToString() == "FOU") && result < 0))
						{
							var numLine = bk.AppendLine();

							if (line["SECTION"].ToString() == "CLI")
							{
								bk.InsertAccount(sigCli, line["CTL_SECTION"].ToString(), bk.LIGNES_C.Rows[numLine]);
							}
							else if (line["SECTION"].ToString() == "FOU")
							{
								bk.InsertAccount(sigFou, line["CTL_SECTION"].ToString(), bk.LIGNES_C.Rows[numLine]);
							}
							else
							{
								bk.InsertAccount(sigGen, line["CMP"].ToString(), bk.LIGNES_C.Rows[numLine]);
							}
							if(!string.IsNullOrEmpty(bk.errorMessage))
							{
								Dialogs.Stop(bk.errorMessage);
								return;
							}

							#region Calcu du solde et du sens

							solde3 += result;

							bk.LIGNES_C.Rows[numLine]["DEB"] = Math.Abs(result);
							bk.LIGNES_C.Rows[numLine]["SENS_C"] = (result >= 0 ? "C" : "D");

							// A row with a control section is booked on CTL_SECTION, and CTL_C
							// keeps its general CMP.
							if (line["CTL_SECTION"].ToString() != "")
							{
								bk.LIGNES_C.Rows[numLine]["CTL_C"] = line["CMP"];
							}
							// The label shows the currency amount in formatDev, the chosen label,
							// the booked amount in PictCpta and a parameter value, truncated to
							// the label field length.
							bk.LIGNES_C.Rows[numLine]["LIB_C"] = Api.Left(
								string.Format("{0}/{1} {2} {3}"
									, Api.Transform(Math.Abs(Convert.ToDouble(line["DEB"])), formatDev)
									, libelle
									, Api.Transform(Math.Abs(Convert.ToDouble(line["CRE"])), Globals.PictCpta)
									, Globals.ParamsMap[StringTable.StringPool.GetString(182119)]),
								Globals.EngineCptaInstance.FieldListLignes[StringTable.StringPool.GetString(274489)].Length);

							#endregion
						}
					}
				}

				// Affiche le montant restant dans la contrepartie
				if (Math.Round(solde3, Globals.DEC_DEV_C) != 0)
				{
					// A positive solde3 uses the positive-counterpart account, and the line takes
					// the side opposite to the pass's lines.
					var numLine = bk.AppendLine();
					bk.InsertAccount(sigGen, Globals.ParamsMap[
						Math.Round(solde3, Globals.DEC_DEV_C) > 0 ? StringTable.StringPool.GetString(375823) : StringTable.StringPool.GetString(375991)], bk.LIGNES_C.Rows[numLine]);
					if(!string.IsNullOrEmpty(bk.errorMessage))
					{
						Dialogs.Stop(bk.errorMessage);
						return;
					}

					bk.LIGNES_C.Rows[numLine]["DEB"] = Math.Abs(solde3);
					bk.LIGNES_C.Rows[numLine]["SENS_C"] = (solde3 >= 0 ? "D" : "C");
				}
				#endregion

				#region Sauvegarde

				// BeforeSave is raised explicitly, and a handler that sets CancelSave stops the
				// save without a message.
				var errorArgsInForceSave = new BookingEngine.BeforeSaveEventArgs();
				bk.RaiseBeforeSave(errorArgsInForceSave);
				if (errorArgsInForceSave.CancelSave) { return; }

				if (bk.LIGNES_C.Rows.Count == 0)
				{
					Dialogs.Stop(_Divers.Iif_langue(
						Globals.Langue
						, StringTable.StringPool.GetString(392232)
						, StringTable.StringPool.GetString(392287)
						, StringTable.StringPool.GetString(392358)));
					return;
				}

				// The same transaction covers the raw SQL below and ValidateAndSave, so both
				// commit or both roll back.
				using (var scon = new MercatorSqlConnection(Globals.RepDataValue, true))
				{
					if (scon.Connection == null) { return; }

					using (var trans = scon.Connection.BeginTransaction())
					{
						using (var cmd = new SqlCommand("", scon.Connection, trans))
						{
							var sb_j = new StringBuilder();
							// Each selected table 3 row emits two statements keyed by SpIdValue
							// and bk.Id plus DESCANA. The first uses the row's own CODESSAIRES,
							// PIECE and REF_C; the second uses the chosen journal, piece 0 and
							// DESCANA.
							foreach (DataRow line in ds.Tables[3].Select(string.Format(StringTable.StringPool.GetString(392427))))
							{
								sb_j.AppendFormat(StringTable.StringPool.GetString(392468)
									, Globals.SpIdValue
									, bk.Id + line["DESCANA"].ToString()
									, line["CODESSAIRES"]
									, line["PIECE"]
									, line["REF_C"]);

								sb_j.AppendFormat(StringTable.StringPool.GetString(392468)
									, Globals.SpIdValue
									, bk.Id + line["DESCANA"].ToString()
									, journal
									, 0
									, line["DESCANA"]);
							}

							if (sb_j.Length > 0)
							{
								// The fixed prefix is sent only when at least one statement was
								// built. A failed run rolls back without a message.
								cmd.CommandText = StringTable.StringPool.GetString(392708)
									+ sb_j.ToString();

								if (Api.SqlExec(cmd) == false)
								{
									Api.SafeRollback(trans);
									return;
								}
							}
						}

						// On failure, the rollback comes before the message, which adds the
						// engine's error when there is one.
						if (!bk.ValidateAndSave(false, false, scon, trans, true))
						{
							Api.SafeRollback(trans);

							Dialogs.Stop(
								_Divers.Iif_langue(
									Globals.Langue
									, StringTable.StringPool.GetString(392870)
									, StringTable.StringPool.GetString(392929)
									, StringTable.StringPool.GetString(392996)) + (string.IsNullOrEmpty(bk.errorMessage) ? "" : "\r\n" + bk.errorMessage));

							return;
						}

						trans.Commit();
					}
				}
				#endregion

				errPiece = bk.Piece;
			}

			// Ouvre la pièce ...
			Globals.MainInstance.ShowBookingExistingInThread(4, int.Parse(per.Substring(0, 3).TrimStart()), journal, errPiece);
		}
		#endregion
	}
}
