/*
 * Handles the calendar form's commands: creating an appointment for the selected time range,
 * deleting single or recurring appointments, changing display settings, and building the data set
 * used for printing. Creating an appointment reads calendarView's date selection and the owner
 * filter to pick a resource. It then either sends a formatted command through
 * Globals.TunnelInstance or builds an ActionEngine from a template and opens an ActionForm. Date,
 * view and refresh events all go through LoadAppointments. DataSourceForReport merges
 * calendarDataSet into one "ContactOrder" table, adjusts times by the level of detail chosen in
 * viewComboBox, and appends a per-day comparison table over VisibleRange.
 */
using MercatorApi;
using RennoRio.Forms.Action.ActionClasses;
using RennoRio.Interfaces;
using RennoRio.Sig;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Schedule;
using DevComponents.Schedule.Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
using RennoRio._BaseClasses;
using RennoRio.Engine.Crm;
using RennoRio.MovableControls.Tools;
using System.Linq;
using Dialogs2;

namespace RennoRio.Forms.Action
{
    public partial class CrmCalendarForm : BaseForm, IExternalForm, IPrintableForm, IStandardPrintableForm
    {
        /// <summary>
        /// Returns true only when both selection bounds are set and the whole appointment lies
        /// inside them, bounds included; a 9:00–12:00 selection contains 10:00–12:00 but not
        /// 11:00–12:30.
        /// </summary>
        private bool IsWithinSelection(DateTime appointmentStart, DateTime appointmentEnd)
        {
            if ((calendarView.DateSelectionStart != null) && (calendarView.DateSelectionEnd != null))
            {
                if ((calendarView.DateSelectionStart <= appointmentStart) &&
                    (calendarView.DateSelectionEnd >= appointmentEnd))
                    return true;
            }

            return false;
        }


        private void AddAppointment(object sender, EventArgs e)
        {
            // With no selection, both dates fall back to DateTime.MinValue, and that value is
            // passed on to the command or action.
            DateTime _tmpDateBegin = calendarView.DateSelectionStart.GetValueOrDefault();
            DateTime _tmpDateEnd = calendarView.DateSelectionEnd.GetValueOrDefault();

            using (PimSelectionForm form = new PimSelectionForm(PimSelectionForm.PimType.Calendar))
            {
                // A cancelled selection dialog creates nothing.
                if (form.ShowDialog(Globals.ScreenWindow) != DialogResult.OK)
                    return;

                string Ressource;
                // From version 850, when grouping by owner with an owner column selected, the
                // resource is looked up in OwnerTable. If no row matches, it falls back to the
                // current user.
                if (Globals.VersionNumber >= 850 &&
                    (filterComboBox.SelectedValue?.ToString() == EmptyConstants.Ressource ||
                     filterComboBox.SelectedValue?.ToString().StartsWith(Constant.Owner) == true) &&
                    GroupByOwner && !string.IsNullOrEmpty(this.calendarView.SelectedOwner))
                {
                    // Single quotes are doubled for the DataTable filter expression, so an owner
                    // such as O'Neil is matched as 'O''Neil'.
                    var rows = OwnerTable.Select($"{SqlField.Ressource} = '{this.calendarView.SelectedOwner.Replace("'", "''")}'");
                    Ressource = rows.Length > 0 ? rows[0][SqlField.Ressource].ToString() : Globals.UserIdValue;
                }
                else if (this.filterComboBox.SelectedValue == null ||
                         this.filterComboBox.SelectedValue.ToString() == EmptyConstants.Ressource ||
                         this.filterComboBox.SelectedValue.ToString().StartsWith(Constant.Owner))
                {
                    // With no filter, an empty-resource filter or an owner filter, the current
                    // user owns the new appointment; any other filter value is used as the
                    // resource itself.
                    Ressource = Globals.UserIdValue;
                }
                else
                    Ressource = filterComboBox.SelectedValue.ToString();

                // Template values that do not start with Constant.Action go through the tunnel
                // when one exists; Action-prefixed values fall through to the in-process branch
                // below.
                if (!form.ValueCombo.SelectedValue.ToString().StartsWith(Constant.Action)
                    && Globals.TunnelInstance != null)
                {
                    // Text fields are padded to 10 characters and passed through Api.UnquoteFox.
                    // Dates use the invariant culture, so the command text does not change with
                    // the user's locale.
                    string cmd = string.Format(StringPool.GetString(1391386),
                        form.SigCombo.SelectedValue.ToString().PadRight(10),
                        Api.UnquoteFox(form.TargetTextBox.Text.PadRight(10)),
                        Api.UnquoteFox(form.ValueCombo.SelectedValue.ToString().PadRight(10)),
                        _tmpDateBegin.ToString(EngineDataCrm.PrintedDateFormat.PrintFormatDateTimeMin,
                            DateTimeFormatInfo.InvariantInfo),
                        _tmpDateEnd.ToString(EngineDataCrm.PrintedDateFormat.PrintFormatDateTimeMin,
                            DateTimeFormatInfo.InvariantInfo),
                        Api.UnquoteFox(Ressource.PadRight(10)),
                        Api.UnquoteFox(calendarView.SelectedOwner));
                    Globals.TunnelInstance.UseBeginInvoke = true;
                    Globals.TunnelInstance.DoCmd(cmd);
                }
                else if (_Divers.IsModuleSelnora(StringPool.GetString(139849)))
                {

                    // Only Action-prefixed values open an ActionForm; any other value reaching
                    // this branch does nothing.
                    if (form.ValueCombo.SelectedValue.ToString().StartsWith(Constant.Action))
                    {
                        // While MovableStatic.Form is set, no new action form is opened.
                        if (MovableStatic.Form != null)
                            return;

                        // An empty signature maps to _SigEnum._none; any other text must be an
                        // exact _SigEnum member name, or Enum.Parse throws.
                        _SigEnum enumSig = form.SigCombo.SelectedValue.ToString() == ""
                            ? _SigEnum._none
                            : (_SigEnum)Enum.Parse(typeof(_SigEnum), form.SigCombo.SelectedValue.ToString());
                        ActionEngine _action =
                            ActionEngine.CreateFromTemplate(enumSig,
                                form.TargetTextBox.Text, form.ValueCombo.SelectedValue.ToString(), null,
                                ActionEngine.ContextEnum.UserInterface);

                        // A template that yields no data content stops here without opening a
                        // form.
                        if (_action.DataContent == null)
                            return;
                        _action.ACTIONS[EngineDataCrm.ACTIONBEGIN] = _tmpDateBegin;
                        _action.ACTIONS[EngineDataCrm.ACTIONEND] = _tmpDateEnd;
                        // The responsible field takes the form USER#id# followed by CRLF, while
                        // RESSOURCE holds the bare id and OWNER is derived from it through xUser.
                        _action.ACTIONS[EngineDataCrm.RESPONSABLE] = $"USER#{Ressource}#\r\n";
                        _action.ACTIONS[EngineDataCrm.RESSOURCE] = Ressource;
                        _action.ACTIONS[EngineDataCrm.OWNER] = MercatorController.xFunctions.xUser(Ressource);
                        _action.PeriodCode = this.calendarView.SelectedOwner;
                        // Substring(1) drops the first character of the selected value before it
                        // is passed to ActionForm.
                        var actionform = new ActionForm(form.ValueCombo.SelectedValue.ToString().Substring(1),
                            ActionFormMode.Normal, _action, null);
                        // Shown without blocking, owned by Globals.iw; the using block disposes
                        // only the selection form, not this one.
                        actionform.Show(Globals.iw);
                    }
                }
            }
        }

        /// <summary>
        /// Any change of the displayed date reloads appointments so the model matches the new
        /// period.
        /// </summary>
        private void OnDateChanged(object sender, DateChangeEventArgs e)
        {
            LoadAppointments();
        }


        public DataSet DataSourceForReport
        {
            get
            {
                // Before version 850 the report gets the live data set unchanged, without merging,
                // clamping or the comparison table.
                if (Globals.VersionNumber < 850)
                    return calendarDataSet;

                bool _isFirst = true;
                DataSet dataSet = new DataSet();

                // The first table is copied with its rows; rows of every later table are imported
                // into that copy, so they take on the first table's schema.
                foreach (DataTable item in calendarDataSet.Tables)
                {
                    if (_isFirst)
                    {
                        dataSet.Tables.Add(item.Copy());
                        _isFirst = false;
                    }
                    else
                    {
                        foreach (DataRow row in item.Rows)
                        {
                            dataSet.Tables[0].ImportRow(row);
                        }
                    }
                }

                // Renamed so the report and the grouping code below can find it as "ContactOrder".
                dataSet.Tables[0].TableName = "ContactOrder";
                foreach (DataRow row in dataSet.Tables[0].Rows)
                {
                    DateTime rowStart = Convert.ToDateTime(row["ACTIONBEGIN"]);
                    DateTime rowEnd = Convert.ToDateTime(row["ACTIONEND"]);
                    // A non-fixed row whose end precedes its start gets a one-hour length, so
                    // 14:00 to 13:00 becomes 14:00 to 15:00. Fixed rows keep their times.
                    if (!Convert.ToBoolean(row["FIXED"]))
                    {
                        if (rowEnd < rowStart)
                            row["ACTIONEND"] = rowStart.AddHours(1);
                    }
                }

                // Level 1 clamps rows to the first visible day; level 2 or more splits multi-day
                // appointments; lower levels leave rows as they are.
                short LevelOfDetail = Convert.ToInt16(viewComboBox.SelectedValue);

                if (Globals.VersionNumber >= 850 && LevelOfDetail == 1)
                    ClampRowsToDay(dataSet.Tables[0], VisibleRange[0]);
                else if (Globals.VersionNumber >= 850 && LevelOfDetail >= 2)
                    SplitMultiDayAppointments(dataSet.Tables[0]);

                // Holds one row per day and, when grouping by owner, per resource, alongside the
                // appointment rows.
                DataTable ComparaisonTable = new DataTable("Comparaison Table");


                DataColumn dCaseFull = ComparaisonTable.Columns.Add(SqlField.ActionSmallDateTime, typeof(DateTime));
                DataColumn dCaseUser = ComparaisonTable.Columns.Add(EngineDataCrm.RESSOURCE, typeof(string));


                // Without a visible range, the comparison table is still added but stays empty.
                if (VisibleRange != null)
                {
                    if (GroupByOwner)
                    {
                        // Distinct resource values taken from the merged rows; passing true to
                        // ToTable removes duplicates.
                        DataTable Operators = dataSet.Tables["ContactOrder"].DefaultView.ToTable(true,
                            new[] { EngineDataCrm.RESSOURCE });
                        foreach (DataRow item in Operators.Rows)
                        {
                            // Each distinct resource gets one row for every day EachDay yields
                            // between the two range bounds, so 3 resources over 7 yielded days
                            // give 21 rows.
                            foreach (DateTime item1 in MercatorController.xFunctions.EachDay(VisibleRange[0], VisibleRange[1]))
                            {
                                DataRow dr = ComparaisonTable.Rows.Add(item1, item[0]);
                            }
                        }
                    }
                    else
                    {
                        foreach (DateTime item1 in MercatorController.xFunctions.EachDay(VisibleRange[0], VisibleRange[1]))
                        {
                            // Without grouping, each day gets a single row with an empty resource.
                            DataRow dr = (ComparaisonTable.Rows.Add(item1, ""));
                        }
                    }
                }
                
                dataSet.Tables.Add(ComparaisonTable);

                return dataSet;
            }
        }


        /// <summary>
        /// Trims each row to the given day: a start before midnight becomes 00:00, and an end at or
        /// after the next midnight becomes 23:59. For the 5th, a row from the 4th at 22:00 to the
        /// 6th at 08:00 becomes the 5th from 00:00 to 23:59.
        /// </summary>
        private void ClampRowsToDay(DataTable aDtForModif, DateTime aDateForRange)
        {
            aDateForRange = aDateForRange.Date;
            foreach (DataRow row in aDtForModif.Rows)
            {
                if (Convert.ToDateTime(row["ACTIONBEGIN"]) < aDateForRange)
                    row["ACTIONBEGIN"] = aDateForRange;
                if (Convert.ToDateTime(row["ACTIONEND"]) >= aDateForRange.AddDays(1))
                    row["ACTIONEND"] = aDateForRange.AddDays(1).AddMinutes(-1);
            }

        }


        /// <summary>
        /// Switching the view reloads appointments for the new layout.
        /// </summary>
        private void OnViewChanged(object sender, EventArgs e)
        {
            LoadAppointments();
        }

        /// <summary>
        /// The slot length comes from the clicked button's text parsed as an integer; other senders
        /// or non-numeric text leave the duration unchanged.
        /// </summary>
        private void SetTimeSlotDuration(object sender, EventArgs e)
        {
            ButtonItem cmbResizeLineMinute;
            if ((cmbResizeLineMinute = sender as ButtonItem) != null)
            {
                int _tmpTime;
                if (int.TryParse(cmbResizeLineMinute.Text, out _tmpTime))
                {
                    calendarView.TimeSlotDuration = _tmpTime;
                }
            }
        }

        /// <summary>
        /// Editing reuses the click handler, passing the appointment view stored in the menu's tag
        /// and no event arguments.
        /// </summary>
        private void OnEditItemClick(object sender, EventArgs e)
        {
            OnAppointmentClick(appointmentMenuItem.Tag, null);

        }

        /// <summary>
        /// Deletes the appointment stored in appointmentMenuItem.Tag; locked appointments and ones
        /// that are not CrmAppointment are skipped without a prompt.
        /// </summary>
        private void DeleteAppointment(object sender, EventArgs e)
        {
            if (appointmentMenuItem.Tag is AppointmentView appointmentView)
            {
                if (!appointmentView.Appointment.Locked && appointmentView.Appointment is CrmAppointment appointment)
                {

                    int _RecurrenteFlag;
                    // An appointment with a PeriodId belongs to a series. Answer 1 deletes only
                    // this one, 3 cancels, and any other answer deletes the whole series.
                    if (!string.IsNullOrEmpty(appointment.PeriodId))
                    {
                        _RecurrenteFlag = Dialogs.Answer3Buttons(
                            _Divers.Iif_langue(Globals.Langue, "Vous souhaitez supprimer...",
                                "Voulez-vous supprimer cette action ou toute la série?",
                                "您想要删除..."),
                            _Divers.Iif_langue(Globals.Langue, "Cet action",
                                "Cette action",
                                "这个操作"),
                            _Divers.Iif_langue(Globals.Langue, "Toute la serie",
                                "Toute la série",
                                "整个系列"),
                            _Divers.Iif_langue(Globals.Langue,
                                "Annuler",
                                "Annuler",
                                "取消"), Api.Iif_langue(Globals.Langue, 1));
                        if (_RecurrenteFlag == 3)
                            return;
                    }
                    else
                    {
                        if (!Dialogs.AnswerYesNo(
                                _Divers.Iif_langue(Globals.Langue, "Vous souhaitez supprimer l'action?",
                                    "Vous souhaitez supprimer l'action ?", "您要撤消这些更改吗？")))
                            return;
                        // A single appointment is always deleted alone after a yes.
                        _RecurrenteFlag = 1;
                    }

                    // Deleting one appointment is keyed on its unique id; deleting a series is
                    // keyed on PeriodId. Both also match on the module name and signature id.
                    string _Cmd = _RecurrenteFlag == 1
                        ? CaseHelpers.Instance.rCaseDelete()
                        : CaseHelpers.Instance.rCaseDeleteSerie();
                    using (SqlCommand cmdDelete = new SqlCommand(_Cmd))
                    {
                        cmdDelete.Parameters.AddWithValue(SqlField.CaseId, appointment.ModuleName).SqlDbType =
                            SqlDbType.Char;
                        cmdDelete.Parameters.AddWithValue(SqlField.CaseAction, appointment.SignatureId)
                            .SqlDbType = SqlDbType.Char;
                        if (_RecurrenteFlag == 1)
                            cmdDelete.Parameters.AddWithValue(SqlField.CaseUniqId, appointment.IdText).SqlDbType =
                                SqlDbType.Char;
                        else
                            cmdDelete.Parameters.AddWithValue(SqlField.CaseIdac, appointment.PeriodId);

                        // The calendar model is changed only when the database delete reports
                        // success, so a failed delete leaves the view intact.
                        if (Api.SqlExec(Globals.RepDataValue, cmdDelete))
                        {
                            if (_RecurrenteFlag == 1)
                                calendarView.CalendarModel.Appointments.Remove(appointment);
                            else
                            {
                                // Matches are collected first and removed afterwards, because
                                // removing items from the collection while enumerating it would
                                // break the enumeration.
                                List<CrmAppointment> newItems = new List<CrmAppointment>();

                                foreach (CrmAppointment app in calendarView.CalendarModel.Appointments)
                                {
                                    if (app.PeriodId == appointment.PeriodId)
                                        newItems.Add(app);
                                }

                                foreach (var app1 in newItems)
                                    calendarView.CalendarModel.Appointments.Remove(app1);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The menu check state is flipped and mirrored onto the view, so the two always agree.
        /// </summary>
        private void ToggleWorkDayHours(object sender, EventArgs e)
        {
            commentMenuItem.Checked = !commentMenuItem.Checked;
            calendarView.ShowOnlyWorkDayHours = commentMenuItem.Checked;
        }

        /// <summary>
        /// The dialog returns a start and end pair, or null on cancel; these set the view's
        /// displayed hours, not the working hours.
        /// </summary>
        private void SetCalendarHours(object sender, EventArgs e)
        {
            WorkTime[] times = Dialogs.AskHours(_Divers.Iif_langue(Globals.Langue, "Choisissez des heures",
                    "Choix des heures de travail",
                    "选择上班时间"),
                calendarView.StartTime, calendarView.EndTime);
            if (times == null)
                return;
            calendarView.StartTime = times[0];
            calendarView.EndTime = times[1];
        }

        /// <summary>
        /// The chosen hours are applied to every work day in the model and kept in WorkDayStart and
        /// WorkDayEnd as the next prompt's defaults.
        /// </summary>
        private void SetWorkDayHours(object sender, EventArgs e)
        {
            WorkTime[] times = Dialogs.AskHours(_Divers.Iif_langue(Globals.Langue, "Choisissez des heures",
                    "Choix des heures de travail",
                    "选择上班时间"),
                WorkDayStart, WorkDayEnd);
            if (times == null)
                return;
            foreach (var day in calendarView.CalendarModel.WorkDays)
            {
                day.WorkStartTime = times[0];
                day.WorkEndTime = times[1];
            }

            WorkDayStart = times[0];
            WorkDayEnd = times[1];
        }

        /// <summary>
        /// Accepts values from -1 to 255 and offers the current fixed height as the default.
        /// </summary>
        private void AskAllDayPanelHeight(object sender, EventArgs e)
        {
            int _tmpAllDayPanelHeight = Dialogs.AskInt(
                _Divers.Iif_langue(Globals.Langue, "Quelle hauteur souhaitez-vous?",
                    "Quelle hauteur souhaitez-vous?",
                    "Quelle hauteur souhaitez-vous?")
                    .Replace(StringPool.GetString(518576), StringPool.GetString(254179)),
                calendarView.FixedAllDayPanelHeight, -1, 255);

            // int.MinValue is treated as no answer; any other value is applied.
            if (_tmpAllDayPanelHeight > int.MinValue)
            {
                calendarView.FixedAllDayPanelHeight = _tmpAllDayPanelHeight;
            }
        }

        /// <summary>
        /// Accepts widths from 10 to 2000, starting from the current column width; int.MinValue
        /// again means no change.
        /// </summary>
        private void AskTimeLineColumnWidth(object sender, EventArgs e)
        {
            int _tmpWidth = Dialogs.AskInt(
                _Divers.Iif_langue(Globals.Langue, "Quelle largeur souhaitez-vous?",
                    "Quelle largeur souhaitez-vous pour les heures?",
                    "您希望宽度是多少"),
                calendarView.TimeLineColumnWidth, 10, 2000);
            if (_tmpWidth > int.MinValue)
            {
                calendarView.TimeLineColumnWidth = _tmpWidth;
            }

        }

        /// <summary>
        /// A manual refresh reloads appointments from the data source.
        /// </summary>
        private void OnRefreshClick(object sender, EventArgs e)
        {
            LoadAppointments();
        }

    }
}
