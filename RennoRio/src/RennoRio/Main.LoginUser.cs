/*
 * Logs a user in or switches the current user, either automatically or by prompting. It first
 * picks one login candidate from these sources: a startup argument, a before-login handler, a
 * passed password, the Windows user name, or a touch or standard login form. The candidate is
 * matched against the user table after its passwords are decrypted in memory. Sequence
 * permissions, seat limits, the license key and a dual-screen form are then checked before the
 * user is stored in Globals and the menus, widgets, timers, pay terminals and pending items are
 * refreshed. A Startup login borrows the shared SqlConnection; other modes open their own
 * connection, and LocalConnection tells the failure paths after that point and the final step
 * whether to close it, directly or through ResetSession.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Management;
using System.Security.Principal;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using MercatorApi;

namespace RennoRio {
	public partial class Main : MercatorController.IMainRennoRio, IDisposable {
		/// <summary>
		/// Returns true after a completed login, and also when the user abandons closing the open
		/// forms from the menu. It returns false on every other stop. mpActifPassword, when
		/// non-empty, outranks every candidate except the site and labo override. NoAnnounce only
		/// affects how widgets are swapped.
		/// </summary>
		internal bool LoginUser(LoginModeEnum LoginMode, string mpActifPassword, bool NoAnnounce) {
			//Faut-il fermer toutes les fenêtres avant de se logguer ?
			if(LoginMode == LoginModeEnum.FromMenu) {
				// If the user cancels closing the open forms, nothing has been touched yet, so the
				// method returns true and the current user stays logged in.
				if(_Divers.CloseAllForms() == false) {
					//la demande de fermeture a été abandonnée, on arrête là
					return true;
				}
			}
			if(LoginMode == LoginModeEnum.FromMenu && Globals.IsMajuroFlag == true) {
				if(_Divers.BarShowOperational() == false) {
					return false;
				}
			}
			// The previous user's id and name are kept so that the widgets of that user can be
			// removed or kept near the end. They stay null when nobody was logged in.
			string IdUserOld = null;
			string NomUserOld = null;
			if(Globals.VersionNumber >= 850) {
				if(Globals.CurrentUserRow != null) {
					IdUserOld = Globals.CurrentUserRow[StrTab.id_user].ToString();
					NomUserOld = Globals.CurrentUserRow["NOM2"].ToString();
				}
			}
			MercatorSqlConnection con = null;
			//savons-nous d'ou vient l'appel ?
			if(LoginMode == LoginModeEnum.Startup) {
				// Only a Startup login reuses the shared connection. Every other mode falls
				// through to a new local connection that this method must close itself.
				con = SqlConnection;
			} else if(Globals.IsMajuroFlag == true) {
				// The result is discarded here. For a FromMenu login under the same flag, a false
				// result has already ended the method.
				bool dummy = _Divers.BarShowOperational();
			}
			bool LocalConnection = false;
			if(con == null) {
				con = new MercatorSqlConnection(Globals.RepDataValue, true);
				LocalConnection = true;
			}
			// A connection that failed to open ends the method before any user data is read.
			if(con.Connection == null) { return false; }
			string PleaseLoginAuto = null;
			string PleaseLoginAutoLogUser = null;
			DataTable Lautos = null;
			string ArgPleaseLoginAuto = null;
			if(Globals.StarterMainFormInstance != null) {
				ArgPleaseLoginAuto = Globals.StarterMainFormInstance.PleaseLoginAuto;
			}
			// The startup argument becomes the candidate only if a row matches it through the
			// login_pref filter. The loaded table is kept in Lautos, so the lookup further down
			// does not query the users again.
			if(!string.IsNullOrEmpty(ArgPleaseLoginAuto)) {
				DataSet LautosDs = Api.Zselect(con, StrTab.query_userSelect + (Globals.VersionNumber < 860 ? "" : StrTab.order_by_login));
				if((LautosDs != null)) {
					foreach(DataRow dtr in LautosDs.Tables[0].Rows) {
						// Each stored password is padded to UserCodeLength and decrypted in place,
						// using the id_user padded to 10 as the key; trailing blanks are then
						// trimmed. With UserCodeLength 8, the value "ab" is decrypted as "ab"
						// followed by six blanks. Later filters therefore compare plain text.
						dtr["pwd"] = Api.DecryptStr(dtr["pwd"].ToString().PadRight(Globals.UserCodeLength), dtr["id_user"].ToString().PadRight(10)).TrimEnd();
					}
					Lautos = LautosDs.Tables[0];
					// UnquoteSql is applied to the value before it is placed inside the
					// DataTable.Select expression.
					DataRow[] Lauto = Lautos.Select(string.Format(StrTab.login_pref, Api.UnquoteSql(ArgPleaseLoginAuto)));
					if(Lauto.Length > 0) {
						PleaseLoginAuto = ArgPleaseLoginAuto;
					}
				}
			}
			// Besides IdLoggedUser, the handler can set NoAsk, which suppresses both login forms,
			// and NoHello, which suppresses the welcome form.
			BeforeLoginEventArgs BeforeLoginMe = new BeforeLoginEventArgs(LoginMode);
			bool IsIDSSO = false;
			//appel du before login
			if((beforeLoginHandler != null)) {
				// External handlers run only when the site is not cst_fr and the options lack
				// w_labo. The after-login handler and the welcome message use the same test.
				if((Globals.NomSiteValue != CultureHelper.cst_fr) & (!Globals.OptionsValue.Contains(StrTab.w_labo))) {
					// AssemblyResolveSet and AssemblyResolveRemove bracket each call into external
					// code, here and for the after-login handler and the customizer.
					_Divers.AssemblyResolveSet();
					beforeLoginHandler(this, BeforeLoginMe);
					_Divers.AssemblyResolveRemove();
					// When the handler names a user, that user's stored password is decrypted and
					// becomes the candidate, and IsIDSSO skips every prompt. An unknown id yields
					// "", which ends the login below.
					if(!string.IsNullOrEmpty(BeforeLoginMe.IdLoggedUser)) {
						//l ' utilisateur a été spécifié, on l ' utilise tel quel
						DataSet SSOdss = Api.Zselect(Globals.RepDataValue, StrTab.cst_query_get_pwd_id_user, new MercatorSqlParam(StrTab._id_user_s, BeforeLoginMe.IdLoggedUser, SqlDbType.Char));
						if(SSOdss != null && SSOdss.Tables[0].Rows.Count > 0) {
							IsIDSSO = true;
							PleaseLoginAuto = Api.DecryptStr(SSOdss.Tables[0].Rows[0]["pwd"].ToString().PadRight(Globals.UserCodeLength), SSOdss.Tables[0].Rows[0]["id_user"].ToString().PadRight(10)).TrimEnd();
						} else {
							PleaseLoginAuto = "";
						}
					}
				}
			}
			// This sets the priority of the candidate. The site or labo override wins first, then
			// a non-empty mpActifPassword (even over a handler-supplied user), and only then the
			// prompts.
			if((Globals.NomSiteValue == CultureHelper.cst_fr) | Globals.OptionsValue.Contains(StrTab.w_labo)) {
				PleaseLoginAuto = CultureHelper.cst_fr;
			} else if((!string.IsNullOrEmpty(mpActifPassword))) {
				PleaseLoginAuto = mpActifPassword;
			} else if ((IsIDSSO == false)) {
				bool LoginAsked = false;
				// For a kiosk Startup with login_mode set to win_user and no VirtualUI, the
				// Windows account name, cut to UserCodeLength characters, is used directly without
				// a form.
				if (string.IsNullOrEmpty(PleaseLoginAuto) && LoginMode == LoginModeEnum.Startup) {
					//login windows pour les kiosques
					if (Globals.ParamsMap.ContainsKey(StrTab.login_mode)) {
						if ((Globals.ParamsMap[StrTab.login_mode] == StrTab.win_user)) {
							// login windows
							if ((Globals.VirtualUI == null)) {
								PleaseLoginAuto = Api.Left(Environment.UserName, Globals.UserCodeLength);
								LoginAsked = true;
							}
						}
					}
				}
				if (LoginAsked == false && (string.IsNullOrEmpty(PleaseLoginAuto) == true)) {
					if ((BeforeLoginMe.NoAsk == false)) {
						if (Globals.TouchScreen == true) {
							if (Globals.ParamsMap.ContainsKey(StrTab.login_mode)) {
								if (Globals.ParamsMap[StrTab.login_mode] == StrTab.win_user) {
									// At Startup the touch form appears only when HasPendingFlag
									// is true. The V and A sequence modes open the matching form
									// variant.
									if (LoginMode != LoginModeEnum.Startup || HasPendingFlag()) {
										if (LoginMode == LoginModeEnum.InSequenceV) {
											PleaseLoginAuto = RennoRio.Forms.Login.LoginAskTouchForm.ShowStatic(RennoRio.Forms.Login.LoginAskTouchForm.TypeVAEnum.Standard);
										} else if (LoginMode == LoginModeEnum.InSequenceA) {
											PleaseLoginAuto = RennoRio.Forms.Login.LoginAskTouchForm.ShowStatic(RennoRio.Forms.Login.LoginAskTouchForm.TypeVAEnum.Alternate);
										} else {
											PleaseLoginAuto = RennoRio.Forms.Login.LoginAskTouchForm.ShowStatic();
										}
										// A cancelled touch form returns null. It is turned into
										// "" so that the empty-candidate branch below ends the
										// login.
										if (PleaseLoginAuto == null) {
											PleaseLoginAuto = "";
										}
										LoginAsked = true;
									}
								}
							}
						}
					}
				}

				if (LoginAsked == false && (string.IsNullOrEmpty(PleaseLoginAuto) == true)) {
					if ((BeforeLoginMe.NoAsk == false)) {
						// The prompt text depends on login_mode, with a generic text when no mode
						// matches.
						if (Globals.Params[StrTab.login_mode] == StrTab.win_user) {
							ArgPleaseLoginAuto = "Ouverture de session Windows en cours";
						} else if (Globals.Params[StrTab.login_mode] == StrTab.cst_PWD_NEEDED_Full) {
							ArgPleaseLoginAuto = "Login and password are requis.";
						} else if (Globals.Params[StrTab.login_mode] == StrTab.cst_PWD_NEEDED_Short) {
							ArgPleaseLoginAuto = "You have to login.";
						} else {
							ArgPleaseLoginAuto = "Please identify yourself.";
						}
						Rectangle LoginBounds = new Rectangle();
						// The form is placed over the host window, over the starter form, or at a
						// fixed 800x600 area at the origin.
						if(Globals.HostedInVfpFlag) {
							LoginBounds = MercatorWM.WMdll.GetWindowRectangle(Globals.ScreenHandle);
						} else if(Globals.IsMajuroFlag) {
							LoginBounds = new Rectangle(Globals.StarterMainFormInstance.Left, Globals.StarterMainFormInstance.Top, Globals.StarterMainFormInstance.Width, Globals.StarterMainFormInstance.Height);
						} else {
							LoginBounds = new Rectangle(0, 0, 800, 600);
						}
						PleaseLoginAuto = RennoRio.Forms.Login.LoginAskFormStatic.Show(Globals.Langue.ToString(), ArgPleaseLoginAuto, Globals.StyleName, Globals.UserCodeLength, LoginBounds.Left, LoginBounds.Top, LoginBounds.Width, LoginBounds.Height, 0, false);
						//separe login et password
						if(PleaseLoginAuto != "") {
							PleaseLoginAutoLogUser = PleaseLoginAuto.Substring(Globals.UserCodeLength + 1, Globals.UserCodeLength).TrimEnd();
							PleaseLoginAuto = PleaseLoginAuto.Substring(0, Globals.UserCodeLength).TrimEnd();
						}
					}
				}
			}
			// Only "" counts as an abandoned login. A null candidate, for example when NoAsk
			// blocked every prompt, passes on and is replaced by NoLogThisOne in the filter below.
			if(PleaseLoginAuto == "") {
				//si l'identification n'est pas acquise
				if ((LoginMode == LoginModeEnum.InSequenceV | LoginMode == LoginModeEnum.InSequenceA | LoginMode == LoginModeEnum.OpenCashDrawer)) {
					//si on est en IN_SEQUENCE alors on rend la main
					if ((LocalConnection == true)) {
						CloseConnection(con);
					}
					return false;
				}
				ResetSession(LoginMode, LocalConnection, con);
				return false;
			}
			// This is reached when no startup argument matched. The table is loaded and decrypted
			// exactly as above.
			if(Lautos == null) {
				DataSet LautoDs = Api.Zselect(con, StrTab.query_userSelect + (Globals.VersionNumber < 860 ? "" : StrTab.order_by_login));
				if ((LautoDs == null)) {
					if ((LocalConnection == true)) {
						CloseConnection(con);
					}
					return false;
				}
				Lautos = LautoDs.Tables[0];
				foreach(DataRow dtr in Lautos.Rows) {
					dtr["pwd"] = Api.DecryptStr(dtr["pwd"].ToString().PadRight(Globals.UserCodeLength), dtr["id_user"].ToString().PadRight(10)).TrimEnd();
				}
			}
			// Only the first matching row is used. From version 860 the query appends
			// order_by_login, so that ordering decides which row wins when several rows match.
			DataRow[] lauto = Lautos.Select(string.Format(StrTab.login_pref, Api.UnquoteSql(PleaseLoginAuto == null ? StrTab.NoLogThisOne : PleaseLoginAuto)));
			if (lauto.Length == 0) {
				Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "utilisateur ou mot de passe invalide.", "utilisateur ou mot de passe invalide.", "utilisateur ou mot de passe invalide."));
				ResetSession(LoginMode, LocalConnection, con);
				return false;
			}
			// The full user record is read by the matched id_user, typed as Char(10).
			DataSet UsersDs = Api.Zselect(con, StrTab.cst_query_SelectUser, new MercatorSqlParam(StrTab._id_user_s, lauto[0][StrTab.id_user], SqlDbType.Char, 10));
			if(UsersDs == null || UsersDs.Tables[0].Rows.Count == 0) {
				if(LocalConnection == true) {
					CloseConnection(con);
				}
				return false;
			}
			if(LoginMode == LoginModeEnum.InSequenceV | LoginMode == LoginModeEnum.InSequenceA) {
				string stra = "";
				if(LoginMode == LoginModeEnum.InSequenceV) {
					stra = "perm_seq_v";
				} else {
					stra = "perm_seq_a";
				}
				// A sequence login needs admin rights or the matching perm_seq_v or perm_seq_a
				// flag. Both columns are read, because & does not short-circuit.
				if(Convert.ToBoolean(UsersDs.Tables[0].Rows[0][StrTab.admin]) == false & Convert.ToBoolean(UsersDs.Tables[0].Rows[0][stra]) == false) {
					//il n'est pas habilite
					Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Vous n' êtes pas habilité(e) à travailler en séquence (V)", "you are not allowed to restaurant table edit (V)", "Sie sind nicht berechtigt, mit Sequenz (V) zu arbeiten"));
					if(LocalConnection == true) {
						CloseConnection(con);
					}
					return false;
				}
			}
			//limitation des noms d'user
			int NB_USER;
			int NB_DESKS;
			// When MercatorAppl is 0, desks are forced equal to users, so both checks below run.
			// For example, NB_USER 3 and NB_DESKS 5 check only admins, 5 and 3 check only
			// operators, and 4 and 4 check both.
			Globals.MainInstance.get_N_USERS(Globals.OptionsValue, out NB_USER, out NB_DESKS);
			if((int)Globals.MercatorAppl == 0) {
				NB_DESKS = NB_USER;
			}
			if(NB_USER <= NB_DESKS) {
				if(Convert.ToBoolean(UsersDs.Tables[0].Rows[0][StrTab.admin])) {
					// A true result from either warning cancels the login and resets the session.
					if(ShowRecentActivityWarning(NB_USER, con)) {
						ResetSession(LoginMode, LocalConnection, con);
						return false;
					}
				}
			}
			if(NB_USER >= NB_DESKS) {
				if(Convert.ToBoolean(UsersDs.Tables[0].Rows[0][StrTab.operator_]) == true) {
					if(ShowComptaActivityWarning(NB_DESKS, con)) {
						ResetSession(LoginMode, LocalConnection, con);
						return false;
					}
				}
			}
			//le login est ok, on update Users
			Api.TrimEndDataTable(UsersDs.Tables[0]);
			// The globals are set before the after-login handler runs, so the handler can read the
			// new user. A CancelLogin from the handler then goes through ResetSession.
			Globals.CurrentUserRow = UsersDs.Tables[0].Rows[0];
			Globals.UserIdValue = UsersDs.Tables[0].Rows[0][StrTab.id_user].ToString();
			//appel du after login, surtout pour SSO
			if((afterLoginHandler != null)) {
				if((Globals.NomSiteValue != CultureHelper.cst_fr) & (!Globals.OptionsValue.Contains(StrTab.w_labo))) {
					AfterLoginEventArgs AfterLoginMe = new AfterLoginEventArgs(LoginMode);
					_Divers.AssemblyResolveSet();
					afterLoginHandler(this, AfterLoginMe);
					_Divers.AssemblyResolveRemove();
					if(AfterLoginMe.CancelLogin == true) {
						ResetSession(LoginMode, LocalConnection, con);
						return false;
					}
				}
			}
			// This runs only when the standard form filled a second field that differs from the
			// candidate. Neither branch stops the login; the method continues after the messages
			// or the update.
			if(!string.IsNullOrEmpty(PleaseLoginAutoLogUser)) {
				if(PleaseLoginAuto != PleaseLoginAutoLogUser) {
					if(Convert.ToBoolean(Globals.CurrentUser[StrTab.admin])) {
						Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Vous n'avez pas les droits , vous ne pouvez pas vous logguer comme administrateur", "You do not have rights, you can not log as an administrator", "Sie nicht berechtigt sind, dürfen Sie nicht als Administrator anmelden"));
					} else {
						// The second field is padded and encrypted with the same key shape as the
						// decryption above, the id_user padded to 10.
						string cryptedPass = Api.CryptStr(PleaseLoginAutoLogUser.PadRight(Globals.UserCodeLength), lauto[0][StrTab.id_user].ToString().PadRight(10));
						string stmt = StrTab.cst_query_user_parameters_act_envsDummy;
						UsersDs = Api.Zselect(con, stmt, new MercatorSqlParam("PWD", cryptedPass, SqlDbType.Char), new MercatorSqlParam(StrTab._id_user_s, Globals.CurrentUser[StrTab.id_user], SqlDbType.Char, 10));
						// If the query returns a row whose actenvs flag is true, only the two stop
						// messages are shown. Otherwise, and only under FlagTwelve, the encrypted
						// value is written through MainDirectory.
						if(UsersDs != null && UsersDs.Tables[0].Rows.Count > 0 && Convert.ToBoolean(UsersDs.Tables[0].Rows[0][StrTab.actenvs])) {
							Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Vous n'avez pas les droits , vous ne pouvez pas vous connecter comme administrateur des environnements", "You do not have rights, you can not log on as administrator of environments", "Sie nicht berechtigt sind, dürfen Sie nicht als Administrator der Umgebungen angemeldet werden"));
							Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Le login du compte master a été mémorisé dans les logs de l'application", "The master account login has been saved in the logs of the application", "Die Login-Konto gespeicherten Master wurden in den Logs der berühmten"));
						} else if(Globals.FlagTwelve) {
							using(SqlCommand cmd = new SqlCommand(StrTab.cst_query_update_users_pwd)) {
								cmd.Parameters.AddWithValue("PWD", cryptedPass).SqlDbType = SqlDbType.Char;
								cmd.Parameters.AddWithValue(StrTab._id_user_s, Globals.CurrentUser[StrTab.id_user]).SqlDbType = SqlDbType.Char;
								bool ret = Api.SqlExec(Globals.MainDirectory, cmd);
							}
						}
					}
				}
			}
			if(LoginMode != LoginModeEnum.InSequenceV && LoginMode != LoginModeEnum.InSequenceA && LoginMode != LoginModeEnum.OpenCashDrawer) {
				if (Globals.FlagTwelve == true) {
					// The expected license key is a hash of the user id padded to 10, the
					// department id, the options and an optional company id, followed by the salt
					// and the legacy version. FlagTwelve switches to MultiOptions and
					// FlagSixtyOne; otherwise ApplicationKind 0 adds the company id.
					string stmd5 = Api.Xsha1(Globals.UserIdValue.PadRight(10) + StrTab.id_dept + Globals.MultiOptions + (Globals.FlagSixtyOne ? StrTab.id_cisoc : "") + StrTab.UMD5_salt + Globals.LegacyVersionValue);
					PleaseLoginAutoLogUser = stmd5;
				} else {
					string stmd5 = Api.Xsha1(Globals.UserIdValue.PadRight(10) + StrTab.id_dept + Globals.OptionsValue + ((int)Globals.ApplicationKind == 0 ? StrTab.id_cisoc : "") + StrTab.UMD5_salt + Globals.LegacyVersionValue);
					PleaseLoginAutoLogUser = stmd5;
				}
				// A key that differs from the stored l_key must be accepted through the license
				// form. The new key is then written on this connection, and also through
				// MainDirectory under FlagTwelve.
				if ((PleaseLoginAutoLogUser != Globals.CurrentUser[StrTab.l_key].ToString())) {
					if ((RennoRio.Forms.Login.LoginLicenceFormStatic.Show(Globals.CurrentUser["NOM2"].ToString(), Globals.StyleName, Globals.StarterMainFormInstance.Left, Globals.StarterMainFormInstance.Top, Globals.StarterMainFormInstance.Width, Globals.StarterMainFormInstance.Height, 0, true) == false)) {
						ResetSession(LoginMode, LocalConnection, con);
						return false;
					}
					//updates license
					using(SqlCommand cmd = new SqlCommand(StrTab.cst_query_UpdateSetLkeyonID_USER)) {
						cmd.Parameters.AddWithValue("l_key", PleaseLoginAutoLogUser).SqlDbType = SqlDbType.Char;
						cmd.Parameters.AddWithValue(StrTab._id_user_s, Globals.UserIdValue).SqlDbType = SqlDbType.Char;
						bool ret = Api.SqlExec(con, cmd);
					}
					if (Globals.FlagTwelve == true) {
						using(SqlCommand cmd = new SqlCommand(StrTab.cst_query_UpdateSetLkeyonID_USER)) {
							cmd.Parameters.AddWithValue("l_key", PleaseLoginAutoLogUser).SqlDbType = SqlDbType.Char;
							cmd.Parameters.AddWithValue(StrTab._id_user_s, Globals.UserIdValue).SqlDbType = SqlDbType.Char;
							bool ret = Api.SqlExec(Globals.MainDirectory, cmd);
						}
					}
				}
			}
			// Only the last six characters of w_attr are searched. A dual-screen setup requires
			// the form to return true outside sequence and cash-drawer modes.
			if(Api.Right(Globals.ParamsMap[StrTab.w_attr], 6).Contains(StrTab.w_C_ATTR_DUAL_SCREEN)) {
				if (LoginMode != LoginModeEnum.InSequenceV && LoginMode != LoginModeEnum.InSequenceA && LoginMode != LoginModeEnum.OpenCashDrawer) {
					if((RennoRio.Forms.Login.LoginSosFormStatic.Show(Globals.CurrentUser["NOM2"].ToString(), Globals.StyleName, Globals.StarterMainFormInstance.Left, Globals.StarterMainFormInstance.Top, Globals.StarterMainFormInstance.Width, Globals.StarterMainFormInstance.Height, 0) == false)) {
						ResetSession(LoginMode, LocalConnection, con);
						return false;
					}
				}
			}
			string welcomeStr = null;
			if(Globals.NomSiteValue != CultureHelper.cst_fr & !Globals.OptionsValue.Contains(StrTab.w_labo)) {
				// The admin greeting is chosen only when NOM2 is exactly "Administrateur".
				welcomeStr = (Globals.CurrentUser["NOM2"].ToString() == "Administrateur" ? StrTab.welcomeadmin : StrTab.welcomeuser) + Globals.CurrentUser["IDENT"].ToString() + "!";
				if (LoginMode != LoginModeEnum.InSequenceV && LoginMode != LoginModeEnum.InSequenceA && LoginMode != LoginModeEnum.OpenCashDrawer) {
					if((BeforeLoginMe.NoHello == false)) {
						RennoRio.Forms.Login.LoginStopFormStatic.Show(welcomeStr, Globals.StyleName, Globals.StarterMainFormInstance.Left, Globals.StarterMainFormInstance.Top, Globals.StarterMainFormInstance.Width, Globals.StarterMainFormInstance.Height, 0);
					}
				} else {
					// Sequence and cash-drawer modes show the greeting in a wait window instead of
					// the stop form, and NoHello is ignored there.
					RennoRio.Wait.WaitStatic.WaitWindow(welcomeStr,2);
				}
			}
			// The user's row is updated with the session id and the admin and operator flags
			// through cst_query_update_users_login_time.
			using (SqlCommand cmd = new SqlCommand(StrTab.cst_query_update_users_login_time)) {
				cmd.Parameters.AddWithValue(StrTab._id_pcroots_s, Globals.SessionIdValue).SqlDbType = SqlDbType.Char;
				cmd.Parameters.AddWithValue(StrTab._id_user_s, Globals.CurrentUser["IDENT"]).SqlDbType = SqlDbType.Char;
				SqlParameter param1 = cmd.Parameters.AddWithValue(StrTab.admin, Globals.CurrentUser[StrTab.admin]);
				SqlParameter param2 = cmd.Parameters.AddWithValue(StrTab.operator_, Globals.CurrentUser[StrTab.operator_]);
				bool ret = Api.SqlExec(con, cmd);
			}
			// The new user is published through ChangeUser, and then each configured pay terminal
			// gets its AfterLogin call.
			ChangeUser(Globals.UserIdValue, Globals.CurrentUser["NOM2"].ToString(), Convert.ToBoolean(Globals.CurrentUser["MULTI_USERS"]));
			foreach(MercatorPayTerm.PayTerm payTerm in Globals.PayTerms) {
				payTerm.AfterLogin();
			}
			if(Globals.PendingItems != null) {
				// The extras of every pending item are cleared first, so that entries from the
				// previous user do not remain.
				foreach(Dialogs2.StringPair item in Globals.PendingItems) {
					item.extras = null;
				}
				// op_mans may hold an XML dataset. Only a first table named posteVsyncTables is
				// used; for each of its rows, object_type is appended to the first pending item
				// that RowFilter matches. Rows that match no item are skipped.
				if(Globals.CurrentUserRow[StrTab.op_mans].ToString() != "") {
					DataSet mpPostevSync = Api.DataSetFromXmlString(Globals.CurrentUserRow[StrTab.op_mans].ToString());
					if((mpPostevSync != null) && mpPostevSync.Tables.Count > 0) {
						if(mpPostevSync.Tables[0].TableName == _Const.posteVsyncTables) {
							foreach(DataRow dr1 in mpPostevSync.Tables[0].Rows) {
								RowFilter filter = new RowFilter();
								filter.Row = dr1;
								Dialogs2.StringPair t = Globals.PendingItems.Find(filter.Matches);
								if((t != null)) {
									if(t.extras == null) {
										t.extras = new List<string>();
									}
									t.extras.Add(dr1["object_type"].ToString());
								}
							}
						}
					}
				}
			}
			if(Globals.OptionsValue.Contains("TOUT_TVA")) {
				// The setting is compared as the string of the enum's integer value, so a missing
				// or different value enables the key.
				if(Globals.ParamPosMap.ContainsKey(StrTab.line_vat_presentation) && Globals.ParamPos[StrTab.line_vat_presentation] == ((int)LineVatPresentationEnum.Total).ToString()) {
					//on ne peut pas: le mode simplifié est actif et on ne peut pas utiliser le pourcentage de réduction
					DevComponents.DotNetBar.Keyboard.Keyboard.PercentKey = "NOP";
				} else if(Globals.ParamPosMap.ContainsKey(StrTab.line_vat_presentation) && Globals.ParamPos[StrTab.line_vat_presentation] == ((int)LineVatPresentationEnum.Detail).ToString()) {
					//on ne peut pas: le mode simplifié est actif et on ne peut pas utiliser le pourcentage de réduction
					DevComponents.DotNetBar.Keyboard.Keyboard.PercentKey = "NOP";
				} else {
					//on active le pourcentage de réduction
					DevComponents.DotNetBar.Keyboard.Keyboard.PercentKey = "TAB+%";
				}
			}
			//initialisation spécifique du client
			if((Customizer != null)) {
				// A customizer that does not implement IExec is never called at login.
				if(Customizer is RennoRio.ICustomizers.IExec) {
					RennoRio.ICustomizers.IExec mq = (RennoRio.ICustomizers.IExec)Customizer;
					_Divers.AssemblyResolveSet();
					mq.Main(RennoRio.ICustomizers.ExecAction.UserLogin);
					_Divers.AssemblyResolveRemove();
				}
			}
			if((Globals.StarterMainFormInstance != null)) {
				Globals.StarterMainFormInstance.MajuroUpdateGlobals(false);
				Globals.StarterMainFormInstance.MajuroCreateMenu(true);
				Globals.StarterMainFormInstance.MajuroCreateRibbons();
				// If a previous user existed, NoAnnounce removes every widget. Otherwise a
				// sequence login by the same user keeps the widgets as they are, and any other
				// switch removes the previous user's widgets before new ones are created. With no
				// previous user, widgets are simply created.
				if(Globals.MercatorVersion >= 850) {
					bool bCreateWidget = true;
					if(IdUserOld != null && NomUserOld != null) {
						if(NoAnnounce == true) {
							Globals.StarterMainFormInstance.MajuroRemoveWidgets(null, null);
						} else {
							if(LoginMode == LoginModeEnum.InSequenceV || LoginMode == LoginModeEnum.InSequenceA) {
								if(Globals.UserIdValue == IdUserOld) {
									bCreateWidget = false;
								}
							}
							if(bCreateWidget) {
								Globals.StarterMainFormInstance.MajuroRemoveWidgets(IdUserOld, NomUserOld);
							}
						}
					}
					if(bCreateWidget) {
						Globals.StarterMainFormInstance.MajuroCreateWidgets();
					}
				}
				Globals.StarterMainFormInstance.SetTimerMmailMajuroEnabled(true);
			}
			if(LoginMode == LoginModeEnum.InSequenceV || LoginMode == LoginModeEnum.InSequenceA) {
				// When hosted in VFP, a sequence login passes the new user to the host through the
				// tunnel, with UseBeginInvoke set and the candidate escaped by UnquoteFox.
				if(Globals.HostedInVfpFlag == true) {
					Globals.TunnelInstance.UseBeginInvoke = true;
					Globals.TunnelInstance.DoCmd(string.Format(StrTab.fox_update_user_v, Api.UnquoteFox(PleaseLoginAuto)));
				}
			}
			//timer de lock si besoin
			if((Globals.EngineCrmInstance != null)) {
				// The lock timer is only switched on here, for users with Lock set in Startup or
				// FromMenu logins; it is never switched off.
				if (Convert.ToBoolean(Globals.CurrentUser["Lock"]) == true) {
					if (LoginMode == LoginModeEnum.Startup || LoginMode == LoginModeEnum.FromMenu) {
						Globals.EngineCrmInstance.EnableTimer(true);
					}
				}
			}
			//affichage modele
			if ((Globals.CurrentUser["DISPLAY_MODEL_ID"].ToString() != "")) {
				if (LoginMode == LoginModeEnum.Startup || LoginMode == LoginModeEnum.FromMenu) {
					DataSet dtTevModels = Api.Zselect(con, StrTab.cst_query_fromVDisplaymodelbyModelId, new MercatorSqlParam(StrTab.model_id, Globals.CurrentUser["DISPLAY_MODEL_ID"], SqlDbType.Char));
					if ((dtTevModels != null)) {
						if ((dtTevModels.Tables[0].Rows.Count > 0)) {
							// The first matching display model's libelle and source are handed to
							// OnBillingTimerTick through a one-shot timer.
							new RennoRio._BaseClasses.TimerOneShot(new EventHandler(OnBillingTimerTick), new object[] { dtTevModels.Tables[0].Rows[0]["libelle"], dtTevModels.Tables[0].Rows[0]["source"] });
						}
					}
				}
			}
			//maj clavier numerique
			if (LoginMode == LoginModeEnum.Startup || LoginMode == LoginModeEnum.FromMenu) {
				if ((Globals.OptionsValue.Contains(StrTab.a_NewMercDocs)) && (int)Globals.ApplicationKind != 0) {
					// The message is built from fixed-width parts: the multi-dossier id padded to
					// 10, zero when NUM_LOCK is set and otherwise _1, the name padded to 10, and
					// then IDENT.
					_Divers.PostMercatorMessage(StrTab.upd_clavier + Globals.MultiDossiersIdValue.PadRight(10) + (Convert.ToBoolean(Globals.CurrentUser["NUM_LOCK"]) ? StrTab.zero : StrTab._1) + Globals.CurrentUser["Nom2"].ToString().PadRight(10) + Globals.CurrentUser["IDENT"].ToString());
				}
			}
			// A connection opened by this method is closed only here on success. The shared
			// Startup connection is left open.
			if (LocalConnection == true) {
				CloseConnection(con);
			}
			return true;
		}
	}
}
