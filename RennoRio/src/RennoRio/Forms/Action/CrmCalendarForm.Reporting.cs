/*
 * Prepares the calendar form's data for printing and hands it to the standard reporting runner.
 * Before a report runs, PrintPrev reloads the appointments. ParametersForReport then turns the
 * current view, date range and filter into named report values. StandardPrintableFormType picks
 * the report layout from the view type. SplitMultiDayAppointments breaks appointments that cross
 * midnight into one row per calendar day.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace RennoRio.Forms.Action
{
	/// <summary>
	/// Summary description for CrmCalendarForm.
	/// </summary>
	public partial class CrmCalendarForm : _BaseClasses.BaseForm, Interfaces.IExternalForm, Interfaces.IPrintableForm, Interfaces.IStandardPrintableForm
	{
        /// <summary>
        /// Example: an appointment from Monday 10:00 to Wednesday 15:00 is cut to end at Monday
        /// 23:59, and new rows start at midnight on each day that EachDay returns from Tuesday on.
        /// </summary>
        private void SplitMultiDayAppointments(DataTable dt)
        {
            // New rows are collected and added only after the loop, because adding to dt.Rows
            // while enumerating it throws InvalidOperationException.
            List<DataRow> drsToAdd = new List<DataRow>();
            foreach (DataRow dr in dt.Rows)
            {
                DateTime dateStart = Convert.ToDateTime(dr["dtCrmAppointmentStart"]);
                DateTime dateEnd = Convert.ToDateTime(dr["dtCrmAppointmentEnd"]);
                if (dateStart.Date != dateEnd.Date)
                {
                    foreach (DateTime CurrentDate in MercatorController.xFunctions.EachDay(dateStart.Date.AddDays(1), dateEnd.Date))
                    {
                        DataRow dr2 = dt.NewRow();
                        MercatorApi.Api.DataRowMerge(dr2, dr);
                        dr2["dtCrmAppointmentStart"] = CurrentDate;
                        dr2["dtCrmAppointmentDate"] = CurrentDate;
                        // The final day's end time is not overwritten here, so it keeps the end
                        // copied from the original row.
                        if (CurrentDate < dateEnd.Date)
                        {
                            dr2["dtCrmAppointmentEnd"] = CurrentDate.AddDays(1).AddMinutes(-1);
                        }
                        drsToAdd.Add(dr2);
                    }
                    dr["dtCrmAppointmentEnd"] = dateStart.Date.AddDays(1).AddMinutes(-1);
                }
            }
            foreach (DataRow dr in drsToAdd)
            {
                dt.Rows.Add(dr);
            }
        }


        /// <summary>
        /// Subscriptions go to addingAppointmentHandler rather than to a field-like event.
        /// </summary>
        public event AddingAppointmentEventHandler AddingAppointment
        {
            add { addingAppointmentHandler += value; }
            remove { addingAppointmentHandler -= value; }
        }

		#region Dispose
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
        } 
        #endregion
        #region PrintReporting

        public Dictionary<string, object> ParametersForReport
        {
            get 
            {
                Dictionary<string, object> d = new Dictionary<string, object>();
                d.Add("iViewType", viewComboBox.SelectedValue);
                // A null range means the view has no bounds, so the widest possible DateTime range
                // is passed instead.
                DateTime[] dates = GetViewDateRange();
                if (dates == null)
                {                    
                    d.Add("dtFrom", DateTime.MinValue);
                    d.Add("dtTo", DateTime.MaxValue);
                    d.Add("dtDate", DateTime.MinValue);
                }
                else
                {
                    d.Add("dtFrom", dates[0]);
                    d.Add("dtTo", dates[1]);
                    d.Add("dtDate", dates[2]);
                }
                // A non-empty emptyStateLabel text takes precedence over the selected filter text.
                d.Add("sFilter", emptyStateLabel.Text != "" ? emptyStateLabel.Text : filterComboBox.Text);
                return d;
            }
        }

        public RennoRio.Reporting.StandardPrintableFormEnum StandardPrintableFormType
        {
            get 
            {
                // A null selection converts to 0, which falls through to the month layout.
                short i = Convert.ToInt16(viewComboBox.SelectedValue);
                // Versions below 850 always use the single calendar layout, whatever the view
                // type.
                if (Globals.VersionNumber < 850)
                {
                    return RennoRio.Reporting.StandardPrintableFormEnum.CrmCalendar;
                }
                else if (i == 1)//Day
                {
                    return RennoRio.Reporting.StandardPrintableFormEnum.CrmCalendarDay;
                }
                else if (i == 2)//Week
                {
                    return RennoRio.Reporting.StandardPrintableFormEnum.CrmCalendarWeek;
                }
                else //Month
                {
                    return RennoRio.Reporting.StandardPrintableFormEnum.CrmCalendarMonth;
                }
            }
        }

        public void PrintPrev(PrintPrevEnum PrintMode)
        {
            // Appointments are reloaded first so the report reflects the current view and filter.
            LoadAppointments();
            RennoRio.Reporting.ReportingStatic.RunStandardReportFromForm(this, PrintMode);
        }
        #endregion
    }
}
