/*
 * Fills an accounting entry line from a chosen general, customer or supplier account record.
 * InsertAccount first checks the engine's tables, then lets handlers of the before-insert event
 * cancel the insert. Outside web mode it asks the operator about account class and factoring. It
 * then copies class, level, module, direction, category and the VAT or analytic fields into the
 * line, and raises the after-insert event. When the account is missing, cancelled or refused, it
 * blanks those fields and sets errorMessage instead. It reads shared engine state (PIEDS_C,
 * SEQUENC, LIGNES_C, TVACODES, PartyVatCode), so these must be loaded before the call.
 */
using System;
using System.Data;

namespace RennoRio.Engine.Cpta {

	public partial class BookingEngine: RennoRio.Interfaces.IEngine, IDisposable {

		/// <summary>
		/// Returns true only when the account was applied to dr_lignes_c; on false, errorMessage is
		/// set. A null dr_sig fails none of the early checks: it reaches the blanking branch and
		/// reports a missing account. dr_lignes_c is changed in place on both paths.
		/// </summary>
		public bool InsertAccount(RennoRio.Sig.SigBase sig, DataRow dr_sig, DataRow dr_lignes_c) {
			// Keeps the caller's row, because dr_sig is nulled on rejection and the final message
			// must tell a missing account from a refused one.
			var dr_save = dr_sig;

			// Currency decimal count, used for every rounding of HT and VAT amounts below; it is
			// read before any check, so PIEDS_C must be set even for calls that fail.
			int nb_decimales = Convert.ToInt32(PIEDS_C["DEVISEDECIMAL"]);
			errorMessage = null;
			InsertFailed = false;
			if (Data == null || !Data.Tables.Contains("GENCODES") || !Data.Tables.Contains("TVACODES")) {
				errorMessage = "Le paramétrage des tables GENCODES/TVACODES est incorrect !";
				return false;
			}
			if (dr_sig != null) {
				// Only GEN, CLI and FOU are accepted when a row is supplied; the branches below
				// handle exactly those three modules.
				if (sig == null || (sig.Module != Sig._SigEnum.GEN && sig.Module != Sig._SigEnum.CLI && sig.Module != Sig._SigEnum.FOU)) {
					errorMessage = "Le paramétrage des informations signalétiques est incorrect !";
					return false;
				}
			}
			if (LIGNES_C == null) {
				errorMessage = "Les informations relatives aux lignes d'écritures comptables sont incorrectes !";
				return false;
			}
			if (dr_sig != null) {
				var args = new BeforeInsertAccountEventArgs(sig, dr_sig, dr_lignes_c);
				// A handler that sets CancelInsertAccount sends the call down the failure path,
				// which then reports a refused account, not a missing one.
				RaiseBeforeInsertAccount(args);
				if (args.CancelInsertAccount) {
					dr_sig = null;
				}
			}
			if (dr_sig != null) {
				// The class check needs operator dialogs, so it is skipped in web mode.
				if (sig.Module == Sig._SigEnum.GEN && !MercatorApi.Api.IsWeb) {
					string Classe = dr_sig["CLASSE"].ToString();
					// No check when the class is empty, when NO_CONTROL_GENCLASSE is 1, or when
					// NATUREJRNAL is 4 and NATUREGENAUX is 2 or 4; && binds tighter than ||, so
					// the journal test pairs only with the NATUREGENAUX test.
					if ((Classe == "") || Globals.ParamsMap["NO_CONTROL_GENCLASSE"] == "1" || Convert.ToInt32(SEQUENC["NATUREJRNAL"]) == 4 && (Convert.ToInt32(SEQUENC["NATUREGENAUX"]) == 2 || Convert.ToInt32(SEQUENC["NATUREGENAUX"]) == 4)) {
						//	OK
					} else {
						string s_nature;
						// Classes 1, 2 and 3 get their own wording; any other class, for example
						// 6, gets the administrative wording.
						if (Classe == "1") {
							s_nature = _Divers.Iif_langue(Globals.Langue, "des capitaux propres", "of own means", "de capital próprio");
						} else if (Classe == "2") {
							s_nature = _Divers.Iif_langue(Globals.Langue, "de l'actif immobilisé", "of fixed assets", "de activos immobilizados");
						} else if (Classe == "3") {
							s_nature = _Divers.Iif_langue(Globals.Langue, "des comptes de stocks", "of stock accounts", "de cuentas de existencias");
						} else {
							s_nature = _Divers.Iif_langue(Globals.Langue, "de comptes administratifs", "of administrative accounts", "de cuentas administrativas");
						}
						string sMsgErrorClasse = string.Format(_Divers.Iif_langue(Globals.Langue, "Le compte '{0}' que vous souhaitez utiliser", "The account '{0}' you wish to use", "La cuenta '{0}' que desea utilizar"), dr_sig["SIG"].ToString().TrimEnd()) + s_nature + ".\n\n";
						// Setting 2 blocks the account outright; any other value asks the
						// operator, and a "no" answer rejects it.
						if (Globals.ParamsMap["NO_CONTROL_GENCLASSE"] == "2") {
							Dialogs.Stop(sMsgErrorClasse);
							dr_sig = null;
						} else {
							if (Dialogs.AnswerYesNo(sMsgErrorClasse + "\n\n" + _Divers.Iif_langue(Globals.Langue, "Voulez-vous malgré tout l'utiliser ?", "Do you still want to use it?", "¿Quieres usarlo?"))) {
								//	Saisie confirmée par l'opérateur malgré tout.
							} else {
								dr_sig = null;
							}
						}
					}
				}
			}
			// A customer whose CPTINFCLAP flag is set needs operator confirmation; the column
			// check lets tables without this flag pass.
			if (dr_sig != null && sig.Module == Sig._SigEnum.CLI && !MercatorApi.Api.IsWeb) {
				if (dr_sig.Table.Columns.Contains("CPTINFCLAP")) {
					if (Convert.ToBoolean(dr_sig["CPTINFCLAP"])) {
						if (!Dialogs.AnswerYesNo(string.Format(_Divers.Iif_langue(Globals.Langue, "Le client '{0}', que vous avez indiqué pour l'affacturage", "Customer '{0}', that you indicated for factoring", "Cliente '{0}', que usted ha indicado para factoring"), dr_sig["CL"]) + "\n\n" + _Divers.Iif_langue(Globals.Langue, "Voulez-vous malgré tout l'utiliser ?", "Do you still want to use it?", "¿Quieres usarlo?"))) {
							dr_sig = null;
						}
					}
				}
			}
			if (dr_sig != null) {
				// This value from SEQUENC drives the rest: 1 and 2 take the VAT split, 3 takes the
				// subscription branch, and 3 or more set module, category and control.
				int NatureGenAux = Convert.ToInt32(SEQUENC["NATUREJRNAL"]);
				// Source columns carry the account's Letter1 prefix, so the account table must
				// have prefixed CLASSE and NIVEAU columns.
				MercatorApi.Api.SmartReplace(dr_lignes_c, "CLASSE", dr_sig[sig.Letter1 + "CLASSE"]);
				MercatorApi.Api.SmartReplace(dr_lignes_c, "NIVEAU", dr_sig[sig.Letter1 + "NIVEAU"]);
				// Module code on the line: 2 for customer, 3 for supplier, 1 for general.
				if (NatureGenAux >= 3) {
					if (sig.Module == Sig._SigEnum.CLI) {
						MercatorApi.Api.SmartReplace(dr_lignes_c, "MODULE", (byte)2);
					} else if (sig.Module == Sig._SigEnum.FOU) {
						MercatorApi.Api.SmartReplace(dr_lignes_c, "MODULE", (byte)3);
					} else {
						MercatorApi.Api.SmartReplace(dr_lignes_c, "MODULE", (byte)1);
					}
				}
				// At nature 3 the line keeps its existing SENS. Otherwise a general account's own
				// SENS is used, inverted when COMPTECREDIT is set; for example, D with credit set
				// becomes C.
				if (NatureGenAux != 3) {
					bool Credit = Convert.ToBoolean(SEQUENC["COMPTECREDIT"]);
					string sGENSENS = "";
					if (sig.Module == Sig._SigEnum.GEN) {
						sGENSENS = dr_sig["SENS"].ToString().Trim();
						if (sGENSENS != "") {
							if (Credit == true) {
								if (sGENSENS == "C") {
									sGENSENS = "D";
								} else if (sGENSENS == "D") {
									sGENSENS = "C";
								}
							}
						} else {
							// When the account has no SENS, the general codes table is searched
							// for a row whose label or collective account equals the account
							// number and whose credit flag matches; the first row's SENS is used.
							var dst_sql = MercatorApi.Api.Zselect(Globals.RepDataValue, string.Format("{0} where (GENCODES.GENLIB=@st_compte or GENCODES.GENCPTCOL=@st_compte) and GENCODES.COMPTECRED=@bi_comptecredit", externalDb == "" ? StringTable.StringPool.GetString(46534) : externalDb),
								new MercatorApi.MercatorSqlParam("st_compte", dr_sig["SIG"], SqlDbType.VarChar), new MercatorApi.MercatorSqlParam("bi_comptecredit", Credit, SqlDbType.Bit));
							if (dst_sql != null && dst_sql.Tables[0].Rows.Count > 0) {
								sGENSENS = dst_sql.Tables[0].Rows[0]["SENS"].ToString().Trim();
							}
						}
					}
					// Fallback by nature: 1 gives D and 2 gives C, each swapped when COMPTECREDIT
					// is set; any other value gives C.
					if (sGENSENS == "") {
						if (NatureGenAux == 1 && Credit == false) {
							sGENSENS = "D";
						} else if (NatureGenAux == 2 && Credit == false) {
							sGENSENS = "C";
						} else if (NatureGenAux == 1 && Credit != false) {
							sGENSENS = "C";
						} else if (NatureGenAux == 2 && Credit != false) {
							sGENSENS = "D";
						} else {
							sGENSENS = "C";
						}
					}
					dr_lignes_c["SENS"] = sGENSENS;
				}
				if (sig.Module == Sig._SigEnum.CLI || sig.Module == Sig._SigEnum.FOU) {
					if (NatureGenAux >= 3) {
						// A third-party account's own non-blank category wins; otherwise an
						// externalLabels entry keyed by a pooled string plus Letter1 is used.
						if (dr_sig.Table.Columns.Contains(sig.Letter1 + "CATEGORY")) {
							if (dr_sig[sig.Letter1 + "CATEGORY"].ToString().TrimEnd() != "") {
								MercatorApi.Api.SmartReplace(dr_lignes_c, "CATEGORY", dr_sig[sig.Letter1 + "CATEGORY"].ToString().TrimEnd());
							} else {
								MercatorApi.Api.SmartReplace(dr_lignes_c, "CATEGORY", Accounting.externalLabels[StringTable.StringPool.GetString(29555) + sig.Letter1]);
							}
						} else {
							MercatorApi.Api.SmartReplace(dr_lignes_c, "CATEGORY", Accounting.externalLabels[StringTable.StringPool.GetString(29555) + sig.Letter1]);
						}
						MercatorApi.Api.SmartReplace(dr_lignes_c, "CONTROLE", true);
						// At nature 3, all VAT fields of a customer or supplier line are cleared.
						if (NatureGenAux == 3) {
							MercatorApi.Api.SmartReplace(dr_lignes_c, "MONTANT_TVA", 0);
							MercatorApi.Api.SmartReplace(dr_lignes_c, "CODE_TVA", "");
							MercatorApi.Api.SmartReplace(dr_lignes_c, StringTable.StringPool.GetString(72176), 0);
							MercatorApi.Api.SmartReplace(dr_lignes_c, "TAUX_TVA", 0);
							MercatorApi.Api.SmartReplace(dr_lignes_c, "MONTANT_TVA_DEV", 0);
							MercatorApi.Api.SmartReplace(dr_lignes_c, "DEVISE_TVA", "");
							MercatorApi.Api.SmartReplace(dr_lignes_c, "COMPTE_TVA", "");
						}
					}
				}
				if (sig.Module == Sig._SigEnum.GEN) {
					if (NatureGenAux >= 3) {
						MercatorApi.Api.SmartReplace(dr_lignes_c, "CATEGORY", "");
						MercatorApi.Api.SmartReplace(dr_lignes_c, "CONTROLE", dr_sig["COMPTELETTRES"]);
					}
					// Natures 1 and 2 treat MONTANT_HT plus MONTANT_TVA as a gross amount and
					// split it again with the account's VAT rate.
					if (NatureGenAux <= 2) {
						bool compteHT = true;
						string S_CODE_TVA = dr_lignes_c["CODE_TVA"].ToString();
						DataRow[] drcrit;
						string S_CHAMPCRIT;
						if (S_CODE_TVA != "") {
							drcrit = TVACODES.Select(string.Format("TVAPK='{0}'", MercatorApi.Api.UnquoteSql(S_CODE_TVA)));
							// compteHT becomes false only at nature 2 when the current code's
							// TVACOLTTEDEB or TVACOLTTECRE column, chosen by the sign of
							// TAUXDEVISE, is filled; then the VAT is not folded back into HT.
							if (NatureGenAux == 2 && drcrit.Length > 0) {
								S_CHAMPCRIT = Convert.ToDouble(PIEDS_C["TAUXDEVISE"]) >= 0 ? "TVACOLTTEDEB" : "TVACOLTTECRE";
								compteHT = (drcrit[0][S_CHAMPCRIT].ToString() == "");
							}
						}
						if (compteHT) {
							MercatorApi.Api.SmartReplace(dr_lignes_c, "MONTANT_HT", Math.Round(Convert.ToDouble(dr_lignes_c["MONTANT_HT"]) + Convert.ToDouble(dr_lignes_c["MONTANT_TVA"]), nb_decimales));
						}
						MercatorApi.Api.SmartReplace(dr_lignes_c, "MONTANT_TVA", 0);
						int i_NOSENST = Convert.ToInt32(PIEDS_C["CALCULECHANGETVA"]);
						double dTAUXTVA = 0;
						bool drcritflag = true;
						// Needs CALCULECHANGETVA between 1 and 5 and an attached form; otherwise
						// the rate stays 0 and the whole amount remains HT.
						if (i_NOSENST > 0 && i_NOSENST < 6 && BookingFormInstance != null) {
							// A usable PartyVatCode wins. Otherwise the account's ANALTVAn code is
							// used, where n comes from CALCULECHANGETVA (1 to 5). An empty result
							// means no VAT.
							string code_tva = (!string.IsNullOrEmpty(PartyVatCode)) ? TVACODES.Select(string.Format("TVAPK='{0}'", MercatorApi.Api.UnquoteSql(PartyVatCode))).Length > 0 ? PartyVatCode : MercatorController.xFunctions.xLookupLocalString(TVACODES, string.Format("TVAPK='{0}'", MercatorApi.Api.UnquoteSql(dr_sig["ANALTVA" + i_NOSENST.ToString()].ToString())), "TVAPK").TrimEnd() : MercatorController.xFunctions.xLookupLocalString(TVACODES, string.Format("TVAPK='{0}'", MercatorApi.Api.UnquoteSql(dr_sig["ANALTVA" + i_NOSENST.ToString()].ToString())), "TVAPK").TrimEnd();
							MercatorApi.Api.SmartReplace(dr_lignes_c, "CODE_TVA", code_tva);
							if (code_tva != "") {
								drcrit = TVACODES.Select(string.Format("TVAPK='{0}'", MercatorApi.Api.UnquoteSql(code_tva)));
								// Assumes the code from the previous step exists in TVACODES. The
								// PartyVatCode path checked this, and the lookup path can only
								// return an existing key.
								dTAUXTVA = Convert.ToDouble(drcrit[0]["TVATAUX"]);
								// A false drcritflag means the rate is applied on top of the
								// amount, not extracted from it.
								if (NatureGenAux == 2) {
									S_CHAMPCRIT = Convert.ToDouble(PIEDS_C["TAUXDEVISE"]) >= 0 ? "TVACOLTTEDEB" : "TVACOLTTECRE";
									drcritflag = (drcrit[0][S_CHAMPCRIT].ToString() == "");
								}
							}
						}
						double totalHT = Convert.ToDouble(dr_lignes_c["MONTANT_HT"]);
						// With 2 decimals and a 21% rate, totalHT 121 gives dMT 100 and dTVA 21.
						// With drcritflag false, dMT stays 121 and dTVA becomes 25.41.
						double dMT = Math.Round(totalHT / (1 + (drcritflag ? dTAUXTVA / 100 : 0)), nb_decimales);
						double dTVA;
						if (drcritflag) {
							dTVA = totalHT - dMT;
						} else {
							dTVA = Math.Round(dMT * dTAUXTVA / 100, nb_decimales);
						}
						// Negative amounts are made positive and the direction is set: nature 1
						// gets C and others get D, swapped when COMPTECREDIT is set.
						if (dMT < 0) {
							dMT = -dMT;
							dTVA = -dTVA;
							if (NatureGenAux == 1) {
								MercatorApi.Api.SmartReplace(dr_lignes_c, "SENS", (Credit == false) ? "C" : "D");
							} else {
								MercatorApi.Api.SmartReplace(dr_lignes_c, "SENS", (Credit == false) ? "D" : "C");
							}
						}
						MercatorApi.Api.SmartReplace(dr_lignes_c, "MONTANT_HT", dMT);
						MercatorApi.Api.SmartReplace(dr_lignes_c, "MONTANT_TVA", dTVA);
						// When both amounts round to zero, the split is redone from the negated
						// footer TOTAL_T_DEV, so the line takes the balancing amount.
						if (Math.Round(dMT, nb_decimales) == 0 && Math.Round(dTVA, nb_decimales) == 0) {
							double dTOTAL = -Convert.ToDouble(PIEDS_C["TOTAL_T_DEV"]);
							dMT = Math.Round(dTOTAL / (1 + (drcritflag ? dTAUXTVA / 100 : 0)), nb_decimales);
							if (drcritflag) {
								dTVA = dTOTAL - dMT;
							} else {
								dTVA = Math.Round(dMT * dTAUXTVA / 100, nb_decimales);
							}
							MercatorApi.Api.SmartReplace(dr_lignes_c, "MONTANT_HT", dMT);
							MercatorApi.Api.SmartReplace(dr_lignes_c, "MONTANT_TVA", dTVA);
						}
						// Sets CONTROLE from COMPTELETTRES for every nature up to 2, not only
						// nature 3 and above as earlier.
						if (sig.Module == Sig._SigEnum.GEN) {
							MercatorApi.Api.SmartReplace(dr_lignes_c, "CONTROLE", dr_sig["COMPTELETTRES"]);
						}
					} else if (NatureGenAux == 3) {
						// At nature 3, VAT is kept only for a general account flagged CPTABONN;
						// its code is then looked up in TVACODES from CPTTVACODE. In every other
						// case, all VAT fields are cleared.
						bool bAbonnement = false;
						if (sig.Module == Sig._SigEnum.GEN) {
							bAbonnement = Convert.ToBoolean(dr_sig["CPTABONN"]);
						}
						dr_lignes_c["ABONNEMENT"] = bAbonnement;
						if (bAbonnement == false) {
							MercatorApi.Api.SmartReplace(dr_lignes_c, "MONTANT_TVA", 0);
							MercatorApi.Api.SmartReplace(dr_lignes_c, "CODE_TVA", "");
							MercatorApi.Api.SmartReplace(dr_lignes_c, StringTable.StringPool.GetString(72176), 0);
							MercatorApi.Api.SmartReplace(dr_lignes_c, "TAUX_TVA", 0);
							MercatorApi.Api.SmartReplace(dr_lignes_c, "MONTANT_TVA_DEV", 0);
							MercatorApi.Api.SmartReplace(dr_lignes_c, "DEVISE_TVA", "");
							MercatorApi.Api.SmartReplace(dr_lignes_c, "COMPTE_TVA", "");
						} else {
							if (sig.Module == Sig._SigEnum.GEN) {
								MercatorApi.Api.SmartReplace(dr_lignes_c, "CODE_TVA", MercatorController.xFunctions.xLookupLocalString(TVACODES, string.Format("TVAPK='{0}'", MercatorApi.Api.UnquoteSql(dr_sig["CPTTVACODE"].ToString())), "TVAPK"));
							}
						}
					}
					if (Globals.OptionsValue.Contains("COMPTAANALYTIQ")) {
						// Axes 1 to 9 are filled only when their DEVISELIBELLE label is non-empty.
						// ANALMTn is true for MODELEANALn 1 or 2. ANALCODEn and ANALn take the
						// account's default code and its name only when a form is attached.
						// Missing line columns are skipped.
						for (int i = 1; i <= 9; i++) {
							string sAnal = i.ToString();
							if (Accounting.externalLabels["DEVISELIBELLE" + sAnal] != "") {
								bool bIsAnal = Convert.ToInt32(dr_sig["MODELEANAL" + sAnal]) == 1 || Convert.ToInt32(dr_sig["MODELEANAL" + sAnal]) == 2;
								if (LIGNES_C.Columns.Contains("ANALMT" + sAnal)) {
									MercatorApi.Api.SmartReplace(dr_lignes_c, "ANALMT" + sAnal, bIsAnal);
								}
								string sValeurAnal = "";
								if (bIsAnal && BookingFormInstance != null) {
									sValeurAnal = dr_sig["ANAL" + sAnal].ToString();
								}
								if (LIGNES_C.Columns.Contains("ANALCODE" + sAnal)) {
									MercatorApi.Api.SmartReplace(dr_lignes_c, "ANALCODE" + sAnal, sValeurAnal);
								}
								if (LIGNES_C.Columns.Contains("ANAL" + sAnal)) {
									if (sValeurAnal == "") {
										MercatorApi.Api.SmartReplace(dr_lignes_c, "ANAL" + sAnal, "");
									} else {
										MercatorApi.Api.SmartReplace(dr_lignes_c, "ANAL" + sAnal, MercatorController.xFunctions.xNom("COMPTAANALYTIQ", sValeurAnal));
									}
								}
							}
						}
					}
				}
				// Handlers receive the fully filled line.
				RaiseAfterInsertAccount(sig, dr_sig, dr_lignes_c);
				return true;
			}
			// Failure path: clears every field the success path can set, including control and all
			// analytic columns, so no values from an earlier account remain.
			MercatorApi.Api.SmartReplace(dr_lignes_c, "CLASSE", "");
			MercatorApi.Api.SmartReplace(dr_lignes_c, "NIVEAU", "");
			MercatorApi.Api.SmartReplace(dr_lignes_c, "MONTANT_HT", 0);
			MercatorApi.Api.SmartReplace(dr_lignes_c, "MONTANT_TVA", 0);
			MercatorApi.Api.SmartReplace(dr_lignes_c, "CODE_TVA", "");
			MercatorApi.Api.SmartReplace(dr_lignes_c, StringTable.StringPool.GetString(72176), 0);
			MercatorApi.Api.SmartReplace(dr_lignes_c, "TAUX_TVA", 0);
			MercatorApi.Api.SmartReplace(dr_lignes_c, "MONTANT_TVA_DEV", 0);
			MercatorApi.Api.SmartReplace(dr_lignes_c, "DEVISE_TVA", "");
			MercatorApi.Api.SmartReplace(dr_lignes_c, "COMPTE_TVA", "");
			MercatorApi.Api.SmartReplace(dr_lignes_c, "CONTROLE", false);
			if (Globals.OptionsValue.Contains("COMPTAANALYTIQ")) {
				for (int i = 1; i <= 9; i++) {
					string sAnal = i.ToString();
					if (LIGNES_C.Columns.Contains("ANALMT" + sAnal)) {
						MercatorApi.Api.SmartReplace(dr_lignes_c, "ANALMT" + sAnal, false);
					}
					if (LIGNES_C.Columns.Contains("ANALCODE" + sAnal)) {
						MercatorApi.Api.SmartReplace(dr_lignes_c, "ANALCODE" + sAnal, "");
					}
					if (LIGNES_C.Columns.Contains("ANAL" + sAnal)) {
						MercatorApi.Api.SmartReplace(dr_lignes_c, "ANAL" + sAnal, "");
					}
				}
			}
			// A null input row means the account does not exist; otherwise it was refused by a
			// handler, the class check or the operator.
			if (dr_save == null) {
				errorMessage = "Le compte que vous souhaitez utiliser n'existe pas !";
			} else {
				errorMessage = _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(72673), StringTable.StringPool.GetString(72736), StringTable.StringPool.GetString(72815));
			}
			return false;
		}
	}
}
