/*
 * Builds calendar appointments from action data rows and handles the calendar's filter, date, view
 * and click events. AddAppointmentFromRow removes an existing appointment with the same owner,
 * module and signature id. It then creates a new CrmAppointment and lets FillAppointmentFromRow
 * set its times, icon, subject and look. Filter, date, view and today handlers reload through
 * LoadAppointments, and OnFilterChanged first sets the "web" column of OwnerTable rows in two of
 * its branches. Mouse clicks open actions or context menus depending on the kind of element
 * clicked.
 */
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Schedule;
using DevComponents.Schedule.Model;
using Dialogs2;
using MercatorApi;
using RennoRio;
using RennoRio._BaseClasses;
using RennoRio.Interfaces;
using RennoRio.Sig;
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace RennoRio.Forms.Action
{
	public partial class CrmCalendarForm : BaseForm, IExternalForm, IPrintableForm, IStandardPrintableForm
	{
		private void StartRefreshTimer(object sender, EventArgs e)
		{
			bool focusSet = calendarView.Focus();

			if (Globals.VersionNumber >= 850 && Convert.ToInt32(Globals.CurrentUserRow["opt_nbrtimerefresh_calendrier"]) > 0)
			{
				// The user option is in minutes and is turned into milliseconds, so an option of 5
				// gives 5 * 60 * 1000 = 300000.
				refreshTimer.Interval = Convert.ToInt32(Globals.CurrentUserRow["opt_nbrtimerefresh_calendrier"]) * 60 * 1000;//minutes
				refreshTimer.Enabled = true;
			}
		}

		internal void AddAppointmentFromRow(string owner, string action, string id, DataRow dr_appointment, string ownerKey)
		{
			// Only the first match is removed, and the break leaves the loop right after the
			// removal, so the collection is not enumerated further after it changes.
			foreach (CrmAppointment appointment in calendarView.CalendarModel.Appointments)
			{
				if (appointment.IdText == owner)
				{
					if (appointment.ModuleName == action)
					{
						if (appointment.SignatureId == id)
						{
							calendarView.CalendarModel.Appointments.Remove(appointment);
							break;
						}
					}
				}
			}

			// The constructor gets the destinataire column as its start text, while
			// FillAppointmentFromRow sets StartTime from action_startime.
			string starttime = dr_appointment["action_destinataire"].ToString();

			string endtime = dr_appointment.Table.Columns.Contains("action_endtime") ? dr_appointment["action_endtime"].ToString() : "";

			// Enum.Parse throws if sig_module is not empty and is not a name of _SigEnum.
			if (dr_appointment["sig_module"].ToString() != "")
				_SigsStatic.SigByModule((_SigEnum)Enum.Parse(typeof(_SigEnum), dr_appointment["sig_module"].ToString()));


			CrmAppointment app = new CrmAppointment(dr_appointment["owner_name"].ToString(), dr_appointment["sig_module"].ToString(),
				dr_appointment["action_event"].ToString(), starttime, endtime, this);

			FillAppointmentFromRow(app, dr_appointment);


			// An empty or null ownerKey leaves OwnerKey as the constructor set it.
			if (!string.IsNullOrEmpty(ownerKey))
			{
				app.OwnerKey = ownerKey;
			}

			calendarView.CalendarModel.Appointments.Add(app);

		}

		private void FillAppointmentFromRow(CrmAppointment app, DataRow dr_appointment)
		{
			string action_dest = dr_appointment["action_destinataire"].ToString();

			SigBase action_auteur = null;

			if (dr_appointment["sig_module"].ToString() != "")
			{
				action_auteur = _SigsStatic.SigByModule((_SigEnum)Enum.Parse(typeof(_SigEnum), dr_appointment["sig_module"].ToString()));
			}


			DateTime action_startime = Convert.ToDateTime(dr_appointment["action_startime"]);
			// Rows without an action_endtime column get an end equal to the start, which the rule
			// below turns into a one-hour appointment.
			DateTime action_endtime = dr_appointment.Table.Columns.Contains("action_endtime") ? Convert.ToDateTime(dr_appointment["action_endtime"]) : action_startime;

			// All-day actions span from midnight of the start day to the next midnight, so a 14:30
			// start becomes 00:00 to 00:00 the next day.
			if (Convert.ToBoolean(dr_appointment["action_special_jour"]))
			{
				app.StartTime = action_startime.Date;
				app.EndTime = action_startime.Date.AddDays(1);
			}
			else
			{
				app.StartTime = action_startime;
				// An end that is not after the start falls back to one hour, so 10:00 to 10:00
				// becomes 10:00 to 11:00.
				if (action_endtime > action_startime)
				{
					app.EndTime = action_endtime;
				}
				else
				{
					app.EndTime = action_startime.AddHours(1);
				}
			}

			DateTime action_realisee = Convert.ToDateTime(dr_appointment["action_realisee"]);
			bool action_private = Convert.ToBoolean(dr_appointment["action_private"]);
			int action_reminder = Convert.ToInt32(dr_appointment["action_reminder"]);

			// A realisee date after 1900-01-01 means done. The branches pick done, private and
			// reminder icons or side-by-side pairs of them. For example, a done, non-private
			// action with reminder 15 reaches the done plus remind pair.
			if (action_realisee > new DateTime(1900, 1, 1) && !action_private && action_reminder == 0)
			{
				app.Image = Resources2.pim_done;
			}
			else if (action_realisee <= new DateTime(1900, 1, 1) && action_private != false && action_reminder == 0)
			{
				app.Image = Resources2.pim_private;
			}
			else if (action_realisee <= new DateTime(1900, 1, 1) && !action_private && action_reminder != 0)
			{
				app.Image = Resources2.pim_remind;
			}
			else if (action_realisee > new DateTime(1900, 1, 1) && action_private != false && action_reminder == 0)
			{
				app.Image = _Divers.CombineImagesSideBySide(Resources2.pim_done, Resources2.pim_private);
			}
			else if (action_realisee <= new DateTime(1900, 1, 1) && action_private != false && action_reminder > 0)
			{
				app.Image = _Divers.CombineImagesSideBySide(Resources2.pim_private, Resources2.pim_remind);
			}
			else if (action_realisee > new DateTime(1900, 1, 1) && !action_private && action_reminder > 0)
			{
				app.Image = _Divers.CombineImagesSideBySide(Resources2.pim_done, Resources2.pim_remind);
			}
			else if (action_realisee > new DateTime(1900, 1, 1))
			{
				// All three flags set gives the three icons combined, done first.
				if (action_private && action_reminder > 0)
				{
					app.Image = _Divers.CombineImagesSideBySide(_Divers.CombineImagesSideBySide(Resources2.pim_done, Resources2.pim_private), Resources2.pim_remind);
				}
			}

			// A private action whose label_in_language differs from the current user id is masked,
			// locked and flagged. OnAppointmentClick ignores flagged appointments.
			if (dr_appointment["label_in_language"].ToString() != Globals.UserIdValue && action_private != false)
			{
				//si action privée montrer privé seulement sauf si je suis seul destinatairen ou auteur
				app.Subject = _Divers.Iif_langue(Globals.Langue, "Action privée", "Privé actie", "Private action");
				app.Locked = true;
				app.Description = "";
				app.Visible = true;
				app.IsFlagged = true;
			}
			else
			{
				app.IsSubjectBold = true;
				// The subject joins object, module caption, company name and action caption with "
				// / ". The module and company parts appear only when sig_module resolved to a
				// signature.
				app.Subject = dr_appointment["action_objet"].ToString() + (action_auteur != null ? "  /  " + action_auteur.Caption[Globals.Langue] : "") + (action_auteur != null ? "  /  " + dr_appointment["sig_cpyname"].ToString() : "") + "  /  " + dr_appointment["action_caption"];
				app.Description = dr_appointment["action_observation"].ToString();
			}

			if (!action_dest.StartsWith("*")) app.IsSubjectItalic = true;

			if (Globals.VersionNumber >= 860)
			{
				// A category colour is set only when the column exists and holds a non-empty
				// value, so otherwise the default stays.
				if (dr_appointment.Table.Columns.Contains("action_color_cat"))
				{
					if (!string.IsNullOrEmpty(dr_appointment["action_color_cat"].ToString()))
					{
						app.CategoryColor = dr_appointment["action_color_cat"].ToString();
					}
				}
			}

			// The handler runs last so subscribers receive the fully filled appointment together
			// with its row.
			if (Globals.VersionNumber >= 860 && addingAppointmentHandler != null)
			{
				addingAppointmentHandler(this, new AddingAppointmentEventArgs(app, dr_appointment));
			}
		}

		private void OnFilterChanged(object sender, EventArgs e)
		{
			//protection
			if (filterComboBox.SelectedValue == null || isAppointmentAdding)
				return;

			isAppointmentAdding = true;

            if (filterComboBox.SelectedValue.ToString() == "PERSO")
            {
                // PERSO lets the user choose owners in a dialog over OwnerTable. Cancelling
                // restores the previous filter value without reloading.
                using (SelectionDialog4 calendarOptions = new SelectionDialog4(OwnerTable, true, GroupByOwner))
                {
                    DialogResult dialogResult = calendarOptions.ShowDialog(Globals.ScreenWindow);
                    if (calendarOptions.DialogResult != DialogResult.OK)
                    {
                        filterComboBox.SelectedValue = previousSelection;
                        isAppointmentAdding = false;
                        return;
                    }

                    GroupByOwner = calendarOptions.OptionCheckBox.Checked;
                }


                emptyStateLabel.Text = "";

                //publiques
                foreach (DataRow dr_owner in OwnerTable.Select("action_flaghide = 0"))
                {
                    emptyStateLabel.Text += (emptyStateLabel.Text != "" ? "  /  " : "") + dr_owner["owner_caption"].ToString();
                }
            }
            else if (filterComboBox.SelectedValue.ToString().StartsWith("_"))
            {
                emptyStateLabel.Text = "";

                foreach (DataRow dr_owner in OwnerTable.Select(""))
                {
                    // Substring(4) drops the first four characters of the value and throws if it
                    // is shorter. For "_ABCXYZ" it gives "XYZ", and every owner whose name
                    // contains "XYZ" is marked with web true.
                    if (dr_owner["owner_name"].ToString().Contains(filterComboBox.SelectedValue.ToString().Substring(4)))
                    {
                        emptyStateLabel.Text += (emptyStateLabel.Text != "" ? "  /  " : "") + dr_owner["owner_caption"].ToString();
                        dr_owner["web"] = true;
                    }
                    else
                    {
                        dr_owner["web"] = false;
                    }
                }
            }
            else
            {
                emptyStateLabel.Text = "";

                foreach (DataRow drOwner in OwnerTable.Rows)
                {
                    // Any other value selects a single owner by exact name match and leaves the
                    // label empty.
                    drOwner["web"] = drOwner["owner_name"].ToString() == filterComboBox.SelectedValue.ToString();
                }
            }

			LoadAppointments();

            // This is stored after loading so that a later cancelled PERSO dialog returns to this
            // value.
            previousSelection = filterComboBox.SelectedValue.ToString();

			isAppointmentAdding = false;
		}

		private void OnDateChanged(object sender, DevComponents.DotNetBar.Schedule.DateNavigator.DateChangedEventArgs e)
		{
			LoadAppointments();
		}

		private void OnViewComboChanged(object sender, EventArgs e)
		{
			// Values 1 to 4 map to Day, Week, Month and TimeLine. Any other value keeps the
			// current view but still reloads.
			short num_affichage = Convert.ToInt16(viewComboBox.SelectedValue);

			if (num_affichage == 1)
			{
				calendarView.SelectedView = eCalendarView.Day;
			}
			else if (num_affichage == 2)
			{
				calendarView.SelectedView = eCalendarView.Week;
			}
			else if (num_affichage == 3)
			{
				calendarView.SelectedView = eCalendarView.Month;
			}
			else if (num_affichage == 4)
			{
				calendarView.SelectedView = eCalendarView.TimeLine;
			}

			LoadAppointments();
		}

		private void OnTodayClicked(object sender, EventArgs e)
		{
			calendarView.ShowDate(DateTime.Today);
			LoadAppointments();
		}

		private void OnAppointmentClick(object sender, MouseEventArgs e)
		{
			if (sender is AppointmentView)
			{
				AppointmentView appv = (AppointmentView)sender;
				CrmAppointment app = (CrmAppointment)appv.Appointment;

				if (_Divers.IsModuleSelnora("ACT"))
				{
					// Appointments whose template starts with "*" open the ActionForm here, and
					// the return keeps them off the command path below.
					if (app.ActemplateId.StartsWith("*") && !app.IsFlagged)
					{
						_SigEnum sig_module;
						if (app.ModuleName == "")
						{
							// An empty module name maps to _SigEnum._none, because Enum.Parse
							// would throw on it.
							sig_module = _SigEnum._none;
						}
						else
						{
							sig_module = (_SigEnum)Enum.Parse(typeof(_SigEnum), app.ModuleName);
                        }

                        string CU_CODE = null;

                        ActionForm actionform = Globals.MainInstance.OpenActionForm(app.IdText, sig_module, app.SignatureId, null, false, CU_CODE);

						if (actionform != null && (actionform.CurrentEngine != null))
						{
							// The new form's engine gets the calendar's selected owner as its
							// period code.
							actionform.CurrentEngine.PeriodCode = calendarView.SelectedOwner;
						}
						return;
					}
				}

				if (!app.ActemplateId.StartsWith("*") && Globals.TunnelInstance != null && !app.IsFlagged)
				{
					// Id, module and signature are padded to 10 characters, so an id "42" is sent
					// as "42" followed by eight spaces.
					string dosql = string.Format("OpenMercatorAction {0} {1} {2} {3} {4}", 
						app.IdText.PadRight(10),
						app.ModuleName.PadRight(10),
						Api.UnquoteFox(app.SignatureId.PadRight(10)),
						app.ActemplateId,
						Api.UnquoteFox(calendarView.SelectedOwner));

					string dosql2 = dosql;
					_Divers.DoCmdWithOpenVfpForm(dosql2);
				}
			}
			else if (sender is WeekView || sender is MonthView)
			{
				// Clicking empty space in week or month view switches to day view on the selected
				// date. The value 1 maps to Day in OnViewComboChanged.
				DateTime d = calendarView.DateSelectionStart.GetValueOrDefault();
				calendarView.ShowDate(d);
				viewComboBox.SelectedValue = (short)1;
			}
		}

		private void ShowAppointmentMenu(object sender)
		{
			AppointmentView appView = sender as AppointmentView;
			if (appView != null)
			{
				// The clicked view is stored in the menu's Tag so the menu handlers can tell which
				// appointment was targeted.
				appView.IsSelected = true;
				appointmentMenuItem.Tag = appView;
			}
			ShowPopupAtCursor(appointmentMenuItem);
		}

		private void OnCalendarMouseDown(object sender, MouseEventArgs e)
		{
			// Only right clicks open menus, and the sender's type chooses which menu.
			if (e.Button == MouseButtons.Right)
			{
				if (sender is BaseView)
				{
					ShowViewAreaMenu(sender, e);
				}
				else if (sender is AppointmentView)
				{
					ShowAppointmentMenu(sender);
				}
				else if (sender is TimeRulerPanel)
				{
					// A right click on the time ruler opens the colour menu.
					ShowPopupAtCursor(colorMenuItem);
				}
			}
		}

		private void ShowViewAreaMenu(object sender, MouseEventArgs e)
		{
			BaseView view = sender as BaseView;
			if (view != null)
			{
				// Only clicks inside the content area open a menu, and headers and other areas are
				// ignored.
				eViewArea viewArea = view.GetViewAreaFromPoint(e.Location);
				switch (viewArea)
				{
					case eViewArea.InContent:
						ShowDateSelectionMenu(view, e);
						break;
					default:
						break;
				}
			}
		}

		private void ShowDateSelectionMenu(BaseView view, MouseEventArgs e)
		{
			DateTime startDate, endDate;
			if (calendarView.GetDateSelectionFromPoint(e.Location, out startDate, out endDate))
			{
				// A right click inside the current selection keeps it. Otherwise the clicked slot
				// becomes the new selection, so the menu acts on it.
				if (IsWithinSelection(startDate, endDate) == false)
				{
					calendarView.DateSelectionStart = startDate;
					calendarView.DateSelectionEnd = endDate;
				}
			}

			// Remove old items
			for (int i = ownerMenuItem.SubItems.Count - 1; i > 1; i--)
			{
				ownerMenuItem.SubItems.RemoveAt(i);
			}

			ShowPopupAtCursor(ownerMenuItem);
		}

		private void ShowPopupAtCursor(ButtonItem contextMenu)
		{
			// Control.MousePosition is in screen coordinates, so the popup opens at the cursor
			// whatever control raised the event.
			Point displayPoint = Control.MousePosition;
			contextMenu.Popup(displayPoint);
		}
	}
}
