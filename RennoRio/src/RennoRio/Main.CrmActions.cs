/*
 * Provides the main window's CRM action entry points: opening or re-activating existing action
 * forms, letting the user pick an action family, creating new actions from a template with
 * attached files, refreshing open calendar or task windows, and passing PIM alert rows on. When
 * Globals.HostedInVfpFlag is set, several public methods hand their work to
 * ComInteropSharedThead.Tools.ThreadMainForm through Invoke or BeginInvoke before any form is
 * touched. ShowActionExistingInThread goes through OpenActionForm, which first tries
 * ActivateExistingActionForm, and RunChosenAction starts from ChooseAction. All three CreateAction
 * overloads call CreateActionInContext with the UserInterface context and sendDirectly false.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using System.Windows.Forms;
using MercatorApi;
using IneoSmtp;
using MercatorController;
using RennoRio.Forms.Action;
using RennoRio.Forms.Action.ActionClasses;
using RennoRio.Forms.Sig;
using RennoRio.Engine.Crm;
using RennoRio.Interfaces;
using RennoRio.MovableControls;
using RennoRio.MovableControls.Tools;

namespace RennoRio
{
	public partial class Main : IMainRennoRio, IDisposable
	{
		/// <summary>
		/// TrimEnd with an empty char array strips trailing whitespace, so padded codes can match
		/// the engine's Id and IdSig. Returns null in two cases that callers cannot tell apart: a
		/// matching Normal-mode form was activated instead, or the engine loaded no DataContent.
		/// </summary>
		internal ActionForm OpenActionForm(string id, RennoRio.Sig._SigEnum module, string id_sig, string clientTitle, bool isNotInNormalMode, string periodSource)
		{
			id = id.TrimEnd(new char[0]);
			id_sig = id_sig.TrimEnd(new char[0]);
			if (!isNotInNormalMode)
			{
				if (this.ActivateExistingActionForm(id, module, id_sig))
				{
					return null;
				}
			}
			ActionEngine actionEngine = ActionEngine.LoadExisting(id, module, id_sig, null);
			if (actionEngine.DataContent == null)
			{
				return null;
			}
			actionEngine.PeriodSource = periodSource;
			// The form receives ACT_NUM without its first character, so "X123" becomes "123".
			ActionForm actionForm = new ActionForm(actionEngine.ACTTEMPL["ACT_NUM"].ToString().Substring(1), ActionFormMode.Normal, actionEngine, clientTitle);
			actionForm.Show(Globals.iw);
			// PromptCompletionState runs only after Show, once the form is owned by Globals.iw.
			actionForm.PromptCompletionState();
			return actionForm;
		}
		/// <summary>
		/// Returns true after activating the first open Normal-mode ActionForm whose engine matches
		/// id, module and id_sig. string.Equals here is an exact, case-sensitive comparison, so a
		/// trailing space or a case difference does not match. Forms with no engine are skipped.
		/// </summary>
		internal bool ActivateExistingActionForm(string id, RennoRio.Sig._SigEnum module, string id_sig)
		{
			foreach (Form form in Application.OpenForms)
			{
				if (!(form is ActionForm))
				{
					continue;
				}
				ActionForm actionForm = (ActionForm)form;
				if (actionForm.Mode != ActionFormMode.Normal)
				{
					continue;
				}
				if (actionForm.ActionEngine == null)
				{
					continue;
				}
				if (!string.Equals(actionForm.ActionEngine.Id, id))
				{
					continue;
				}
				if (actionForm.ActionEngine.Module != module)
				{
					continue;
				}
				if (!string.Equals(actionForm.ActionEngine.IdSig, id_sig))
				{
					continue;
				}
				form.Activate();
				return true;
			}
			return false;
		}
		public ActionForm ShowActionExistingInThread(string id, RennoRio.Sig._SigEnum module, string id_sig)
		{
			// When hosted in VFP this must run on Globals.UIThreadId, otherwise it throws. In API
			// mode, Globals.OptionsValue must contain "RennoRio".
			if (Globals.HostedInVfpFlag && Thread.CurrentThread.ManagedThreadId != Globals.UIThreadId)
			{
				throw new ApplicationException("FAIS CHIER AUDREY CES ACTIONS, JE T'ÉCRIS POUR TE SAVONNER LA BINETTE AU PHOTOSHOP CARNIEUX");
			}
			if (Globals.IsApiFlag)
			{
				if (!Globals.OptionsValue.Contains("RennoRio"))
				{
					throw new ApplicationException("Error! ShowActionExistingInThread must be in assembly with RennoRio.FormBase trick.");
				}
			}
			// Nothing opens while MovableStatic.Form is set; the call returns null.
			if (MovableStatic.Form != null)
			{
				return null;
			}
			ActionForm result = this.OpenActionForm(id, module, id_sig, null, false, null);
			if (result != null)
			{
				result.SubscribeVisibleChanged();
			}
			return result;
		}
		internal string ChooseAction(RennoRio.Sig._SigEnum module)
		{
			return this.ChooseAction(module, "");
		}
		/// <summary>
		/// The condition text is pasted straight into the SQL, so it must be a valid fragment
		/// ending where "AND FILIERE" can follow. The module name is passed as a char parameter.
		/// Rows come from LDAPF with NIV&lt;=2, and Globals.Langue is put in front of the LIB
		/// column name.
		/// </summary>
		internal string ChooseAction(RennoRio.Sig._SigEnum module, string condition)
		{
			if (Globals.IsMajuroFlag)
			{
				condition += "";
			}
			else if (!_Divers.IsModuleSelnora("4"))
			{
				condition += "";
			}
			DataSet dataSet = Api.Zselect(Globals.RepDataValue, string.Format("SELECT CODE, {0}LIB, LIB_EN FROM LDAPF WHERE NIV<=2 {1}AND FILIERE=@MODULE{2} ORDER BY LIB", Globals.Langue, condition, Globals.IsMajuroFlag ? "" : ""), new MercatorSqlParam("MODULE", module.ToString(), SqlDbType.Char));
			// A failed query returns null without a message. An empty result shows a stop dialog
			// first.
			if (dataSet == null)
			{
				return null;
			}
			if (dataSet.Tables[0].Rows.Count == 0)
			{
				Dialogs.Stop(Api.Iif_langue(Globals.Langue, 7));
				return null;
			}
			if (!_Divers.IsModuleSelnora("4"))
			{
				dataSet.Tables[0].Columns.Remove("");
			}
			// The list opens with the first row's CODE preselected. A null or empty choice is
			// turned into null.
			string text = Dialogs.AskList(_Divers.Iif_langue(Globals.Langue, "Choix famille", "Family choice", "Auswahl Familie"), dataSet.Tables[0].Rows[0]["CODE"].ToString(), dataSet.Tables[0]);
			if (string.IsNullOrEmpty(text))
			{
				return null;
			}
			return text;
		}
		/// <summary>
		/// A prefix test on the chosen code decides the route. When a tunnel exists, the command is
		/// built from the module and from id_sig and the code after UnquoteFox, then sent through
		/// Globals.TunnelInstance. Otherwise OpenActionNew runs only when IsModuleSelnora("4")
		/// holds. In any other case nothing happens.
		/// </summary>
		internal void RunChosenAction(RennoRio.Sig._SigEnum module, string id_sig)
		{
			string action = this.ChooseAction(module);
			if (action == null)
			{
				return;
			}
			if (!action.StartsWith("") && Globals.TunnelInstance != null)
			{
				string command = string.Format("", module, Api.UnquoteFox(id_sig), Api.UnquoteFox(action));
				Globals.TunnelInstance.DoCmd(command, true, true);
				return;
			}
			if (action.StartsWith(""))
			{
				if (_Divers.IsModuleSelnora("4"))
				{
					this.OpenActionNew(module, id_sig, action);
				}
			}
		}
		/// <summary>
		/// Opens an action card, from a chosen template, for the record whose padded code is given.
		/// </summary>
		public void OpenCard(RennoRio.Sig._SigEnum module, string buttonLetter)
		{
			this.RunChosenAction(module, buttonLetter);
		}
		/// <summary>
		/// For type 2 the action row is loaded on the calling thread, and the method returns early
		/// if the row is missing. The refresh is then invoked synchronously on the main form's
		/// thread. For any other type the table passed along is null.
		/// </summary>
		public void UpdatePim(int type_pim, string calendarOwnerKey, string actionNum)
		{
			DataTable simpleParams = null;
			if (type_pim == 2)
			{
				DataSet dataSet = Api.Zselect(Globals.RepDataValue, "select * from action where num=@num", new MercatorSqlParam("num", actionNum));
				simpleParams = (dataSet == null) ? null : dataSet.Tables[0];
				if (simpleParams == null || simpleParams.Rows.Count == 0)
				{
					return;
				}
			}
			CalendarRefreshHandler method = new CalendarRefreshHandler(this.RefreshCalendarOrTasks);
			ComInteropSharedThead.Tools.ThreadMainForm.Invoke(method, new object[]
			{
				type_pim,
				calendarOwnerKey,
				simpleParams
			});
		}
		/// <summary>
		/// Type 2 acts only on the first open CrmCalendarForm. With an owner key, the appointment
		/// is added directly from the row. Without one, appointments are reloaded when the action
		/// overlaps VisibleRange, using ACT_DDATE as start and ACT_HDATE as end. Take a visible
		/// range from day 1 to day 7. The end bound becomes day 7 at 23:59:59. An action from day 0
		/// to day 2 passes the first test, and one starting on day 7 at 10:00 passes the second.
		/// </summary>
		private void RefreshCalendarOrTasks(int type_pim, string calendarOwnerKey, DataTable simpleParams)
		{
			if (type_pim == 2)
			{
				Api.TrimEndDataTable(simpleParams);
				string actNum = simpleParams.Rows[0]["ACT_NUM"].ToString().TrimEnd(new char[0]);
				string clnCode = simpleParams.Rows[0]["CLN_CODE"].ToString().TrimEnd(new char[0]);
				string clnClef = simpleParams.Rows[0]["CLN_CLEF"].ToString().TrimEnd(new char[0]);
				List<Form> list = _Divers.OpenFormsByType(typeof(CrmCalendarForm));
				if (list.Count > 0)
				{
					CrmCalendarForm crmCalendarForm = (CrmCalendarForm)list[0];
					if (calendarOwnerKey != null)
					{
						crmCalendarForm.AddAppointmentFromRow(actNum, clnCode, clnClef, simpleParams.Rows[0], calendarOwnerKey);
					}
					else if (crmCalendarForm.VisibleRange != null)
					{
						DateTime d = Convert.ToDateTime(simpleParams.Rows[0]["ACT_DDATE"]);
						DateTime t = Convert.ToDateTime(simpleParams.Rows[0]["ACT_HDATE"]);
						if ((d <= crmCalendarForm.VisibleRange[0] && t >= crmCalendarForm.VisibleRange[0]) || (d >= crmCalendarForm.VisibleRange[0] && d <= crmCalendarForm.VisibleRange[1].AddDays(1.0).AddSeconds(-1.0)))
						{
							crmCalendarForm.LoadAppointments();
						}
					}
				}
			}
			else if (type_pim == 3)
			{
				// Type 3 only re-reads tasks in the first open CrmTasksForm. Other types do
				// nothing.
				List<Form> list = _Divers.OpenFormsByType(typeof(CrmTasksForm));
				if (list.Count > 0)
				{
					((CrmTasksForm)list[0]).ReadTasks();
				}
			}
		}
		/// <summary>
		/// Shows action history only when the topmost form from WonTopForm is a SigForm in FormMode
		/// 0 whose filter button is hidden.
		/// </summary>
		public void HistActions()
		{
			Form form = this.WonTopForm();
			if (form != null && form is SigForm)
			{
				SigForm sigForm = (SigForm)form;
				if (sigForm.FormMode == 0)
				{
					if (!sigForm.FilterButton.Visible)
					{
						sigForm.SigData.ShowHistoryActions(sigForm);
					}
				}
			}
		}
		/// <summary>
		/// Rows from CRM_SETUP are trimmed of trailing spaces and handed to
		/// starterMainForm.CrmPimAlerts. A null or empty result sends nothing.
		/// </summary>
		public void PimTimerTick(string rep_data, IStarterMainForm starterMainForm, string userId)
		{
			string text = "SELECT PIM_ALERTSPOSTPONED_QUICKQUICK, PIM_LOG FROM CRM_SETUP";
			DataSet dataSet = Api.Zselect(rep_data, text, new MercatorSqlParam[]
			{
				new MercatorSqlParam("PIM_ALERTSPOSTPONED_QUICKQUICK", DateTime.Now),
				new MercatorSqlParam("PIM_USER", userId, SqlDbType.Char)
			});
			if (dataSet == null || dataSet.Tables[0].Rows.Count == 0)
			{
				return;
			}
			Api.TrimEndDataTable(dataSet.Tables[0]);
			starterMainForm.CrmPimAlerts(dataSet.Tables[0]);
		}
		public void CrmDo(string cmd)
		{
			// In VFP hosting the command is queued with BeginInvoke, and this method returns
			// before it runs.
			if (Globals.HostedInVfpFlag)
			{
				BookingDoDelegate method = new BookingDoDelegate(this.CrmDoLocal);
				ComInteropSharedThead.Tools.ThreadMainForm.BeginInvoke(method, new object[]
				{
					cmd
				});
				return;
			}
			this.CrmDoLocal(cmd);
		}
		private void CrmDoLocal(string cmd)
		{
		}
		/// <summary>
		/// files is a pipe-separated list: "a.pdf|b.pdf" gives two paths, and empty entries are
		/// skipped later. The call is ignored while MovableStatic.Form is set. In VFP hosting,
		/// creation is queued asynchronously.
		/// </summary>
		public void PdfSendViaAction(string action_module, string action_id_sig, string files, string nom, string adresse, string titre, bool do_not_delete)
		{
			if (MovableStatic.Form != null)
			{
				return;
			}
			if (Globals.HostedInVfpFlag)
			{
				PdfSendHandler method = new PdfSendHandler(this.CreateAction);
				ComInteropSharedThead.Tools.ThreadMainForm.BeginInvoke(method, new object[]
				{
					action_module,
					action_id_sig,
					files.Split(new char[]
					{
						'|'
					}),
					nom,
					adresse,
					titre,
					do_not_delete
				});
				return;
			}
			this.CreateAction(action_module, action_id_sig, files.Split(new char[]
			{
				'|'
			}), nom, adresse, titre, do_not_delete);
		}
		internal void CreateAction(string module, string idSig, string[] files, string name, string address, string title, bool doNotDelete)
		{
			this.CreateActionInContext(module, idSig, files, name, address, title, doNotDelete, null, null, ActionEngine.ContextEnum.UserInterface, false);
		}
		internal void CreateAction(string module, string idSig, string[] files, string name, string address, string title, bool doNotDelete, string copyTo)
		{
			this.CreateActionInContext(module, idSig, files, name, address, title, doNotDelete, copyTo, null, ActionEngine.ContextEnum.UserInterface, false);
		}
		internal void CreateAction(string module, string idSig, string[] files, string name, string address, string title, bool doNotDelete, string copyTo, string userCode)
		{
			this.CreateActionInContext(module, idSig, files, name, address, title, doNotDelete, copyTo, userCode, ActionEngine.ContextEnum.UserInterface, false);
		}
		internal void CreateActionInContext(string module, string idSig, string[] files, string name, string address, string title, bool doNotDelete, string copyTo, string userCode, ActionEngine.ContextEnum context, bool sendDirectly)
		{
			// Direct sending falls back to showing a form when the address is empty or fails
			// Smtp.CheckEmails.
			if (sendDirectly)
			{
				if (string.IsNullOrEmpty(address) || !Smtp.CheckEmails(address))
				{
					sendDirectly = false;
				}
			}
			// An empty module maps to _none. Any other value must be an exact enum name, or
			// Enum.Parse throws. The user code defaults to
			// Globals.ParamsMap["PersonnecodesansuuId"].
			RennoRio.Sig._SigEnum sigModule = (module == "") ? RennoRio.Sig._SigEnum._none : ((RennoRio.Sig._SigEnum)Enum.Parse(typeof(RennoRio.Sig._SigEnum), module));
			ActionEngine actionEngine = ActionEngine.CreateFromTemplate(sigModule, idSig, string.IsNullOrEmpty(userCode) ? Globals.ParamsMap["PersonnecodesansuuId"] : userCode, null, context);
			if (actionEngine.DataContent == null)
			{
				return;
			}
			if (address.StartsWith("PIM - "))
			{
				address = address.Substring(5);
			}
			actionEngine.ACTIONS["SubjectToCcAndCopy"] = address;
			actionEngine.ACTIONS["Details"] = title;
			if (!string.IsNullOrEmpty(copyTo))
			{
				actionEngine.ACTIONS["CcAndCopyField"] = copyTo;
			}
			// A form exists only when not sending directly. Whether it is null decides where each
			// file is copied below.
			ActionForm form = null;
			if (!sendDirectly)
			{
				form = new ActionForm((string.IsNullOrEmpty(userCode) ? Globals.ParamsMap["PersonnecodesansuuId"] : userCode).Substring(1), ActionFormMode.Normal, actionEngine, null);
				form.Show(Globals.iw);
			}
			bool sqlFileViewUpdated = false;
			// Missing files are skipped. Without a form, files go to the engine's SQL file-view
			// default directory if it has such a control, or else to its file-view default
			// directory; the directory is created first. With a form, the SQL file-view directory
			// is preferred and flags a refresh. If neither form directory is set the file is not
			// copied, yet it is still deleted unless doNotDelete is true.
			foreach (string file in files)
			{
				if (file != "")
				{
					if (Api.FileExists(file))
					{
						string text = Api.JustFName(file);
						if (form == null && actionEngine.CtlContainsSqlFileView())
						{
							string sqlFileViewDefaultDirectory = actionEngine.SqlFileViewDefaultDirectory;
							Api.DirectoryCreate(sqlFileViewDefaultDirectory);
							Api.FileCopy(file, Api.AddBS(sqlFileViewDefaultDirectory) + text);
						}
						else if (form == null)
						{
							string fileViewDefaultDirectory = actionEngine.FileViewDefaultDirectory;
							Api.DirectoryCreate(fileViewDefaultDirectory);
							Api.FileCopy(file, Api.AddBS(fileViewDefaultDirectory) + text);
						}
						else if (form.SqlFileViewInitialDirectory != null)
						{
							Api.FileCopy(file, Api.AddBS(form.SqlFileViewInitialDirectory) + text);
							sqlFileViewUpdated = true;
						}
						else if (form.FileViewInitialDirectory != null)
						{
							Api.FileCopy(file, Api.AddBS(form.FileViewInitialDirectory) + text);
						}
						if (!doNotDelete)
						{
							Api.FileDelete(file);
						}
					}
				}
			}
			// The flag is set only in the branch where the form exists, so form is not null here.
			// Each MovableSqlFileView is refreshed once, after all copies.
			if (sqlFileViewUpdated)
			{
				List<Control> list = form.FindMovableControlsByType(typeof(MovableSqlFileView));
				foreach (Control control in list)
				{
					MovableSqlFileView movableSqlFileView = (MovableSqlFileView)control;
					movableSqlFileView.UpdateContent();
				}
			}
			// The action is marked done and saved. If saving succeeds, the engine is closed and
			// disposed and no form ever appears. If it fails, the action is shown in a form
			// instead, with IgnoreModifPrompt set to false.
			if (sendDirectly)
			{
				actionEngine.MarkAsDone(true);
				actionEngine.ACTIONS[0] = actionEngine.ACTIONS[0];
				if (actionEngine.Save())
				{
					actionEngine.Close();
					actionEngine.Dispose();
					return;
				}
				form = new ActionForm((string.IsNullOrEmpty(userCode) ? Globals.ParamsMap["PersonnecodesansuuId"] : userCode).Substring(1), ActionFormMode.Normal, actionEngine, null);
				form.Show(Globals.iw);
				form.IgnoreModifPrompt = false;
			}
		}
		/// <summary>
		/// The lookup column gets suffix "V" when typeVA is "V" and "A" for any other value, so
		/// "A", or an unexpected value such as "X", reads ACTIVITE_TYPEA.
		/// </summary>
		public void ShowBillingNewDirect(string typeVA, string journal)
		{
			string table = "DOC_JOURNAL_BIL";
			string valueColumn = "Main";
			string value = journal;
			string codeColumn = "CODE";
			string valueColumn2 = "ACTIVITE_TYPE";
			string suffix = (typeVA != "V") ? "A" : "V";
			int num = MercatorController.xFunctions.xLookUpInt(table, valueColumn, value, codeColumn, valueColumn2 + suffix);
			this.ShowBillingNew(typeVA, num, journal);
		}
		public void ShowBillingNew(string typeVA, int type, string journal)
		{
			// Types other than "V" and "A" are ignored silently.
			if (typeVA == "V" || typeVA == "A")
			{
				this.ShowBillingFromCommand(typeVA, type, journal, false);
			}
		}
	}
}
