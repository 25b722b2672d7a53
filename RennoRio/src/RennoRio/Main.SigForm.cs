/*
 * Opens a record form for a module and sends commands to open ones. LoadSigForm reads an id that
 * may also hold a line id or a filter, builds an SQL string from the module's field list, extra
 * clause, department clause and default sort, runs it with Zselect and passes the table to the
 * module's sig object to build the form. Two one-shot timer handlers finish the work after the
 * form exists: one applies the stored filter, the other re-enables the tab strip and theme and
 * opens the search dialog. ShowSigInInThread checks the calling thread and any open movable form
 * before it calls LoadSigForm. SigDo posts a command to a SigForm whose FormMode is 0 and whose
 * filter button is hidden.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using System.Windows.Forms;

using MercatorApi;

using MercatorWM;

using RennoRio.Forms.Sig;
using RennoRio.Forms.Sig.SigGrids;
using RennoRio.MovableControls.Tools;
using RennoRio.Sig;

namespace RennoRio
{
	
	public partial class Main : MercatorController.IMainRennoRio, IDisposable
	{
		
		
		/// <summary>
		/// Returns null when the id matches a form that is already open (that form is activated
		/// instead) or when Zselect gives no DataSet; otherwise returns whatever sig.Read builds,
		/// which may itself be null.
		/// </summary>
		internal SigForm LoadSigForm(string moduleName, string id)
		{
			_SigEnum module = (_SigEnum)Enum.Parse(typeof(_SigEnum), moduleName);
			string lineId = null;
			// A 25-character id that starts with the pooled prefix carries two values: characters
			// 5 to 14 become the record id and characters 15 to 24 become the line id.
			if (id.Length == 25)
			{
				if (id.StartsWith(StringTable.StringPool.GetString(772097)))
				{
					lineId = id.Substring(15, 10);
					id = id.Substring(5, 10);
				}
			}
			string filter = "";
			if (id != "")
			{
				filter = Api.StrExtract(id, StringTable.StringPool.GetString(596882), StringTable.StringPool.GetString(596907)).Trim();
			}
			// When a filter is found, the id is cleared, so one of the list queries below runs
			// instead of a single-record lookup.
			if (filter != "")
			{
				id = "";
			}
			SigBase sig = _SigsStatic.SigByModule(module);
			string deptClause = "";
			// deptClause is filled by reference; if it stays empty, every query below leaves out
			// its department part.
			sig.AddDeptNiveauInWhereClause(ref deptClause);
			if (id != "")
			{
				if (sig.ActivateOpenForm(id))
				{
					return null;
				}
			}
			string sql;
			// There are three query shapes: the whole module with the department clause and
			// default sort; the same list with ExtraClause put in through string.Format; or one
			// record keyed by the unquoted id.
			if (id == "" && sig.ExtraClause == "")
			{
				sql = StringTable.StringPool.GetString(772108) + sig.FieldsListForSelectRtrim + StringTable.StringPool.GetString(37802) + moduleName + StringTable.StringPool.GetString(772135) + (deptClause == "" ? "" : StringTable.StringPool.GetString(763716) + deptClause) + StringTable.StringPool.GetString(608469) + sig.DefaultTri;
			}
			else if (id == "")
			{
				string sqlFormat = StringTable.StringPool.GetString(772154) + moduleName + StringTable.StringPool.GetString(772203) + moduleName.Substring(0, 1) + StringTable.StringPool.GetString(772238) + (deptClause == "" ? "" : StringTable.StringPool.GetString(256766) + deptClause + StringTable.StringPool.GetString(16911)) + StringTable.StringPool.GetString(772259) + sig.FieldsListForSelectRtrim + StringTable.StringPool.GetString(37802) + moduleName + StringTable.StringPool.GetString(772203) + moduleName.Substring(0, 1) + StringTable.StringPool.GetString(772238) + (deptClause == "" ? "" : StringTable.StringPool.GetString(256766) + deptClause + StringTable.StringPool.GetString(16911)) + StringTable.StringPool.GetString(772294) + sig.FieldsListForSelectRtrim + StringTable.StringPool.GetString(37802) + moduleName + StringTable.StringPool.GetString(772135) + (deptClause == "" ? "" : StringTable.StringPool.GetString(763716) + deptClause) + StringTable.StringPool.GetString(608469) + sig.DefaultTri;
				sql = string.Format(sqlFormat, Api.UnquoteSql(sig.ExtraClause));
			}
			else
			{
				string sqlFormat = StringTable.StringPool.GetString(772108) + sig.FieldsListForSelectRtrim + StringTable.StringPool.GetString(37802) + moduleName + StringTable.StringPool.GetString(772349) + moduleName.Substring(0, 1) + StringTable.StringPool.GetString(772382);
				sql = string.Format(sqlFormat, Api.UnquoteSql(id));
			}
			DataSet ds = Api.Zselect(Globals.RepData, sql);
			if (ds == null)
			{
				return null;
			}
			SigForm sigForm = sig.Read(ds.Tables[0]);
			// The filter is kept in the form's Tag because ApplyFilterAfterDelay reads it back
			// from there once the timer fires.
			if (filter != "" && sigForm != null)
			{
				sigForm.Tag = filter;
				new _BaseClasses.TimerOneShot(new EventHandler(ApplyFilterAfterDelay), sigForm);
			}
			else if (lineId != null && sigForm != null)
			{
				List<Control> controls = sigForm.FindMovableControlsByType(typeof(Actions));
				if (controls.Count > 0)
				{
					Actions actions = (Actions)controls[0];
					sigForm.FocusControl(actions);
					// Rows are matched by comparing one cell's text to lineId; the first match
					// moves the current cell to another column of that row, which selects it.
					if (actions._grid.DataSource != null)
					{
						foreach (DataGridViewRow row in (IEnumerable)actions._grid.Rows)
						{
							if (row.Cells[StringTable.StringPool.GetString(4610)].Value.ToString() == lineId)
							{
								actions._grid.CurrentCell = row.Cells[StringTable.StringPool.GetString(573633)];
								break;
							}
						}
					}
				}
			}
			else if (id == "" && sigForm != null && Globals.ParamsMap.ContainsKey(StringTable.StringPool.GetString(772401)) && Globals.ParamsMap[StringTable.StringPool.GetString(772401)] == StringTable.StringPool.GetString(1878))
			{
				// These stay disabled until EnableFormAfterDelay runs on the timer.
				sigForm.TabStrip.Enabled = false;
				sigForm.BlueTheme.Enabled = false;
				new _BaseClasses.TimerOneShot(new EventHandler(EnableFormAfterDelay), sigForm);
			}
			return sigForm;
		}
		
		
		/// <summary>
		/// The timer's Tag holds the form, while the form's own Tag holds the filter text set in
		/// LoadSigForm.
		/// </summary>
		private void ApplyFilterAfterDelay(object sender, EventArgs e)
		{
			_BaseClasses.TimerOneShot timerOneShot = (_BaseClasses.TimerOneShot)sender;
			SigForm sigForm = (SigForm)timerOneShot.Tag;
			sigForm.FilterCriteria = sigForm.Tag.ToString();
			sigForm.SigData.FilterExpression(sigForm, sigForm.FilterCriteria);
		}
		
		
		/// <summary>
		/// Undoes the disabling done in LoadSigForm, then opens the search dialog on the form.
		/// </summary>
		private void EnableFormAfterDelay(object sender, EventArgs e)
		{
			_BaseClasses.TimerOneShot timerOneShot = (_BaseClasses.TimerOneShot)sender;
			SigForm sigForm = (SigForm)timerOneShot.Tag;
			sigForm.TabStrip.Enabled = true;
			sigForm.BlueTheme.Enabled = true;
			sigForm.SigData.ShowSearchDialog(sigForm, true);
		}
		
		
		public SigForm ShowSigInInThread(_SigEnum module)
		{
			return this.ShowSigInInThread(module, "");
		}
		
		
		public SigForm ShowSigInInThread(_SigEnum module, string id)
		{
			if (Globals.HostedInVfpFlag)
			{
				// When hosted, only the thread whose id is stored in UIThreadId may open a form; any
				// other thread gets an exception.
				if (Thread.CurrentThread.ManagedThreadId != Globals.UIThreadId)
				{
					throw new ApplicationException(StringTable.StringPool.GetString(772418));
				}
			}
			// While MovableStatic.Form is set, nothing is opened and null is returned.
			if (MovableStatic.Form != null)
			{
				return null;
			}
			// A null id becomes empty because LoadSigForm reads id.Length without checking for
			// null.
			if (id == null)
			{
				id = "";
			}
			return this.LoadSigForm(module.ToString(), id);
		}
		
		
		/// <summary>
		/// With an empty module name the top form is the target; otherwise the first child window
		/// of Globals.ScreenHandle must belong to an open SigForm of the named module.
		/// </summary>
		public void SigDo(string sModule, string cmd)
		{
			if (sModule == "")
			{
				Form form = _Divers.GetTopForm();
				if (form is SigForm)
				{
					SigForm topSigForm = (SigForm)form;
					if (topSigForm.FormMode == 0)
					{
						if (!topSigForm.FilterButton.Visible)
						{
							// BeginInvoke queues ProcessSigCommand on the form's thread and
							// returns at once.
							topSigForm.BeginInvoke(new Main.SigCommandCallback(this.ProcessSigCommand), new object[]
							{
								topSigForm,
								cmd
							});
							return;
						}
					}
				}
			}
			else
			{
				_SigEnum module = (_SigEnum)Enum.Parse(typeof(_SigEnum), sModule);
				List<ChildWindowStruct> list = WMdll.ListChildWindow(Globals.ScreenHandle);
				if (list.Count > 0)
				{
					foreach (Form form2 in Application.OpenForms)
					{
						if (form2 is SigForm)
						{
							if (form2.Handle == list[0].Hwnd)
							{
								SigForm sigForm = (SigForm)form2;
								if (sigForm.Sig.Module == module)
								{
									if (sigForm.FormMode == 0)
									{
										if (!sigForm.FilterButton.Visible)
										{
											sigForm.BeginInvoke(new Main.SigCommandCallback(this.ProcessSigCommand), new object[]
											{
												sigForm,
												cmd
											});
										}
									}
								}
								// The search stops at the first form whose handle matches, whether
								// or not the command was sent.
								break;
							}
						}
					}
				}
			}
		}
	}
}
