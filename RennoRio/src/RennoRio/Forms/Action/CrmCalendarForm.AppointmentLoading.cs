/*
 * Saves the calendar's view settings when the form closes and loads the appointments for the
 * visible date range. SaveViewPreferences runs on form closing: it stops the refresh timer, builds
 * a preference string from the view settings and, for customer-based filters, the owner keys, and
 * stores it as "lastUserParams". LoadAppointments clears the model and gets the range from
 * GetViewDateRange. It then builds owner conditions from the filter combo box and GroupByOwner,
 * puts them into a query template, and runs the query with the range bounds. Each returned row
 * becomes one CrmAppointment, or one per day when a timed event crosses midnight.
 */
using System;
using System.Data;
using System.Text;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Schedule;
using DevComponents.Schedule.Model;
using MercatorApi;
using RennoRio._BaseClasses;
using RennoRio.ICustomizers;
using RennoRio.Interfaces;
using RennoRio.Sig;

namespace RennoRio.Forms.Action
{
    public partial class CrmCalendarForm : BaseForm, IExternalForm, IPrintableForm, IStandardPrintableForm
    {
        /// <summary>
        /// Runs as a FormClosing handler. The timer is disabled first so no refresh tick can start
        /// a reload while the form closes.
        /// </summary>
        private void SaveViewPreferences(object sender, FormClosingEventArgs e)
        {
            refreshTimer.Enabled = false;
            // Nothing is saved when the view or its period selection is missing.
            // filterComboBox.SelectedValue is not checked here and is dereferenced below, so it
            // must have a value.
            if (calendarView != null && viewComboBox.SelectedValue != null)
            {
                // Pooled separators alternate with the values: start and end time, workday bounds,
                // the work-hours flag as 1 or 0, the period code, slot duration, all-day panel
                // height, the group-by-owner flag as 1 or 0, the filter value and the timeline
                // column width. Their position in the string is set by this concatenation order.
                string strValue = StringTable.StringPool.GetString(1384503) + calendarView.StartTime.ToTimeString() +
                                  StringTable.StringPool.GetString(1386439) + calendarView.EndTime.ToTimeString() +
                                  StringTable.StringPool.GetString(1386482) + WorkDayStart.ToTimeString() +
                                  StringTable.StringPool.GetString(1386533) + WorkDayEnd.ToTimeString() +
                                  StringTable.StringPool.GetString(1386592) +
                                  (calendarView.ShowOnlyWorkDayHours ? 1 : 0) +
                                  StringTable.StringPool.GetString(1386665) +
                                  viewComboBox.SelectedValue.ToString() +
                                  StringTable.StringPool.GetString(1386728) + calendarView.TimeSlotDuration.ToString() +
                                  StringTable.StringPool.GetString(1386783) + calendarView.FixedAllDayPanelHeight +
                                  StringTable.StringPool.GetString(1386870) + (GroupByOwner ? 1 : 0) +
                                  StringTable.StringPool.GetString(1386971) +
                                  filterComboBox.SelectedValue.ToString() +
                                  StringTable.StringPool.GetString(1387052) +
                                  calendarView.TimeLineColumnWidth.ToString() +
                                  StringTable.StringPool.GetString(1385126);

                StringBuilder sb = new StringBuilder(strValue);
                // Owner keys are added only from version 850 onward, and only when the filter is
                // customer based, meaning "RFRK_ID" or a value starting with "CUST_". Each key is
                // written as "<KN", then the key, then a pooled suffix, between pooled opening and
                // closing strings.
                if (Globals.VersionNumber >= 850)
                {
                    if (filterComboBox.SelectedValue.ToString() == "RFRK_ID" ||
                        filterComboBox.SelectedValue.ToString().StartsWith("CUST_"))
                    {
                        sb.Append(StringTable.StringPool.GetString(1385541));
                        // Uses the same pooled filter expression and key column that
                        // LoadAppointments uses to pick owner rows, so the saved keys match the
                        // owners queried.
                        foreach (DataRow dr in OwnerTable.Select(StringTable.StringPool.GetString(140225)))
                            sb.Append("<KN" + dr[StringTable.StringPool.GetString(4610)].ToString() + StringTable.StringPool.GetString(1385622));
                        sb.Append(StringTable.StringPool.GetString(1385572));
                    }
                }
                // The string is stored for the current rep data value and user id under the fixed
                // key "lastUserParams".
                Api.PrefUserSaveButtonsXPro(Globals.RepDataValue, Globals.UserIdValue, "lastUserParams", sb.ToString());
            }
        }

        /// <summary>
        /// Returns start, end and first displayed date for the period code in viewComboBox. An
        /// unknown code returns null, and LoadAppointments then stops with the calendar already
        /// emptied.
        /// </summary>
        private DateTime[] GetViewDateRange()
        {
            DateTime startDateRange, endDateRange, firstDisplayedDate;
            // Convert.ToInt16 turns a null selection into 0, which reaches the default case. A
            // non-numeric value throws.
            short periodType = Convert.ToInt16(viewComboBox.SelectedValue);

            switch (periodType)
            {
                case 1: // DayView
                    startDateRange = calendarView.DayViewDate;
                    endDateRange = calendarView.DayViewDate;
                    firstDisplayedDate = startDateRange;
                    break;
                case 2: // WeekView
                    startDateRange = calendarView.WeekViewStartDate;
                    endDateRange = calendarView.WeekViewEndDate;
                    firstDisplayedDate = startDateRange;
                    break;
                case 3: // MonthView
                    startDateRange = calendarView.MonthViewStartDate;
                    // Widens the month range to whole Monday-to-Sunday weeks. A Wednesday start
                    // steps back two days to Monday, and a Friday end steps forward two days to
                    // Sunday. firstDisplayedDate keeps the unadjusted month start.
                    while (startDateRange.DayOfWeek != DayOfWeek.Monday)
                        startDateRange = startDateRange.AddDays(-1);
                    endDateRange = calendarView.MonthViewEndDate;
                    while (endDateRange.DayOfWeek != DayOfWeek.Sunday)
                        endDateRange = endDateRange.AddDays(1);
                    firstDisplayedDate = calendarView.MonthViewStartDate;
                    break;
                case 4: // TimeLineView
                    startDateRange = calendarView.TimeLineViewStartDate;
                    endDateRange = calendarView.TimeLineViewEndDate;
                    firstDisplayedDate = startDateRange;
                    break;
                default:
                    return null;
            }

            return new DateTime[] { startDateRange, endDateRange, firstDisplayedDate };
        }

        /// <summary>
        /// Clears the model first, so a failed range or a null query result leaves an empty
        /// calendar rather than stale appointments.
        /// </summary>
        internal void LoadAppointments()
        {
            calendarView.CalendarModel.Appointments.Clear();

            // VisibleRange is kept in a field; its first two entries become the query's D1 and D2
            // bounds below.
            VisibleRange = GetViewDateRange();
            if (VisibleRange == null)
                return;

            string ownerFilter = StringTable.StringPool.GetString(140225);
            string keyColumn = StringTable.StringPool.GetString(4610);

            StringBuilder ownerList = new StringBuilder();
            StringBuilder ownerNames = new StringBuilder();

            // There are three owner modes. In the first, a customer filter with grouping, the
            // conditions keep their template form and are filled in per owner further down. In the
            // second, a non-customer filter, the column name comes from the filter value, so
            // "SALES" gives "u.SALES_ID IN (3)". In the third, a customer filter without grouping,
            // there is one condition per owner row.
            if ((filterComboBox.SelectedValue.ToString() == "RFRK_ID" ||
                filterComboBox.SelectedValue.ToString().StartsWith("CUST_")) && GroupByOwner)
            {
                ownerList.Append("c.ID_CUST IN (3)");
                ownerNames.Append("c.KEYNAME IN (4)");
            }
            else if (filterComboBox.SelectedValue.ToString() != "RFRK_ID" &&
                     !filterComboBox.SelectedValue.ToString().StartsWith("CUST_"))
            {
                ownerList.AppendFormat("u.{0}_ID IN (3)",
                    Api.UnquoteSql(filterComboBox.SelectedValue.ToString()));

                ownerNames.AppendFormat("c.{0}_ID IN (4)",
                    Api.UnquoteSql(filterComboBox.SelectedValue.ToString()));
            }
            else
            {
                // Each matching owner row adds one template condition with the pooled token
                // replaced by that row's key, joined by OR. Two rows give "(A OR B)" once the
                // parentheses are added below.
                foreach (DataRow dr in OwnerTable.Select(ownerFilter))
                {
                    if (ownerList.Length > 0)
                        ownerList.Append(" OR ");
                    ownerList.Append("c.ID_CUST IN (3)".Replace(StringTable.StringPool.GetString(1390968), Api.UnquoteSql(dr[keyColumn].ToString())));

                    if (ownerNames.Length > 0)
                        ownerNames.Append(" OR ");
                    ownerNames.Append("c.KEYNAME IN (4)".Replace(StringTable.StringPool.GetString(1390968), Api.UnquoteSql(dr[keyColumn].ToString())));
                }

                // With no owner rows selected, the condition becomes 1=1, so no owner restriction
                // is applied; otherwise the OR-joined conditions are wrapped in parentheses.
                if (ownerList.Length == 0)
                    ownerList.Append("1=1");
                else
                    ownerList.Insert(0, "(").Append(")");

                if (ownerNames.Length == 0)
                    ownerNames.Append("1=1");
                else
                    ownerNames.Insert(0, "(").Append(")");
            }

            // DisplayedOwners is filled again only in the grouped customer branch. In every other
            // mode it stays empty.
            calendarView.DisplayedOwners.Clear();

            {
                // chunkFrom is first replaced with chunkTo throughout the template. Then every run
                // of chunkLead followed by five copies of chunkTo collapses back to chunkLead
                // alone.
                string sDataset = "";
                string chunkFrom = StringTable.StringPool.GetString(113273);
                string chunkTo = StringTable.StringPool.GetString(113282);
                string chunkLead = StringTable.StringPool.GetString(5503);
                string ownerListToken = StringTable.StringPool.GetString(1341833);
                string ownerNamesToken = StringTable.StringPool.GetString(1341866);
                string languageToken = StringTable.StringPool.GetString(1341899);

                // && binds tighter than ||, so this reads as (non-customer filter) ||
                // !GroupByOwner, and those cases use one query template. Only a customer filter
                // with grouping takes the per-owner branch.
                if (filterComboBox.SelectedValue.ToString() != "RFRK_ID" &&
                    !filterComboBox.SelectedValue.ToString().StartsWith("CUST_") || !GroupByOwner)
                {
                    sDataset = StringTable.StringPool.GetString(1387378)
                        .Replace(chunkFrom, chunkTo)
                        .Replace(chunkLead + Api.Replicate(chunkTo, 5), chunkLead)
                        .Replace(ownerListToken, ownerList.ToString())
                        .Replace(ownerNamesToken, ownerNames.ToString())
                        .Replace(languageToken, Globals.Langue.ToString().ToLower());
                }
                else
                {
                    string ownerColumn = StringTable.StringPool.GetString(17453);
                    string ownerIdToken = StringTable.StringPool.GetString(1390968);
                    string ownerKeyToken = StringTable.StringPool.GetString(1390987);
                    // Appends one query fragment per owner row, in OwnerTable order, and adds that
                    // owner's column value to DisplayedOwners. The owner key token in each
                    // fragment gets the same column value. With no matching rows, sDataset stays
                    // empty.
                    foreach (DataRow dr in OwnerTable.Select(ownerFilter))
                    {
                        calendarView.DisplayedOwners.Add(dr[ownerColumn].ToString());
                        string ownerId = Api.UnquoteSql(dr[keyColumn].ToString());
                        sDataset += StringTable.StringPool.GetString(1389166)
                            .Replace(chunkFrom, chunkTo)
                            .Replace(chunkLead + Api.Replicate(chunkTo, 5), chunkLead)
                            .Replace(ownerListToken, ownerList.ToString().Replace(ownerIdToken, ownerId))
                            .Replace(ownerNamesToken, ownerNames.ToString().Replace(ownerIdToken, ownerId))
                            .Replace(languageToken, Globals.Langue.ToString().ToLower())
                            .Replace(ownerKeyToken, Api.UnquoteSql(dr[ownerColumn].ToString()));
                    }
                }

                // This pooled substitution applies when the CRM field list lacks a pooled key or
                // the version is below 850.
                if (!Globals.EngineCrmInstance.FieldListActions.ContainsKey(StringTable.StringPool.GetString(573413)) ||
                    Globals.VersionNumber < 850)
                    sDataset = sDataset.Replace(StringTable.StringPool.GetString(1341920), StringTable.StringPool.GetString(1341941));

                if (Globals.VersionNumber >= 860)
                    sDataset = sDataset.Replace(StringTable.StringPool.GetString(1391002), StringTable.StringPool.GetString(1391019));

                // From version 860 a pooled suffix is appended. A customizer that implements
                // IStringUpdater then gets the finished query and can rewrite it, after every
                // other edit.
                if (Globals.VersionNumber >= 860)
                {
                    sDataset += StringTable.StringPool.GetString(1391066);
                    if (Globals.MainInstance.Customizer is IStringUpdater)
                        sDataset = ((IStringUpdater)Globals.MainInstance.Customizer).StringUpdate(sDataset);
                }

                // D2 is the last second of the end day: a date at midnight plus one day minus one
                // second gives 23:59:59 that day, so events on the final day are included.
                calendarDataSet = Api.Zselect(Globals.RepDataValue, sDataset,
                    new MercatorSqlParam("D1", VisibleRange[0]), new MercatorSqlParam("D2", VisibleRange[1].AddDays(1).AddSeconds(-1)));

                if (calendarDataSet == null)
                    return;

                Api.TrimEndDataSet(calendarDataSet);

                // Only the first table is renamed. Rows from every table are turned into
                // appointments the same way.
                calendarDataSet.Tables[0].TableName = "Cust_Calendar";
                foreach (DataTable dt in calendarDataSet.Tables)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        string memoText = dr["EVENTNOTE"].ToString();
                        // A non-empty EXTRA_SIG must be a _SigEnum member name, because Enum.Parse
                        // throws on any other value. SigByModule runs before the appointment is
                        // built.
                        if (dr["EXTRA_SIG"].ToString() != "")
                            _SigsStatic.SigByModule((_SigEnum)Enum.Parse(typeof(_SigEnum), dr["EXTRA_SIG"].ToString()));
                        CrmAppointment ap = new CrmAppointment(dr[keyColumn].ToString(), dr["EXTRA_SIG"].ToString(),
                            dr["REFTYPE"].ToString(), memoText, dr["CUSTOMERNAME"].ToString(), this);
                        DateTime startDate = Convert.ToDateTime(dr["APPOINTMENTDATE"]);
                        DateTime endDate = Convert.ToDateTime(dr["ENDDATE"]);
                        // For a timed event that crosses a date, the row's ENDDATE is cut to the
                        // view's EndTime on the start day. The local endDate keeps the real end
                        // for the split loop. Example: Monday 14:00 to Wednesday 10:00 with
                        // EndTime 18:00 gives a first piece from Monday 14:00 to 18:00, marked
                        // First, that cannot be moved or resized at the bottom.
                        if (!Convert.ToBoolean(dr["ALLDAYEVENT"]))
                            if (startDate < endDate)
                                if (startDate.Date != endDate.Date)
                                {
                                    dr["ENDDATE"] = startDate.Date.AddHours(calendarView.EndTime.Hour)
                                        .AddMinutes(calendarView.EndTime.Minute);
                                    ap.DaysPosition = MultipleDaysPosition.First;
                                    ap.IsMovable = false;
                                    ap.IsBottomMovable = false;
                                }
                        // Must run after the ENDDATE rewrite above, because it reads the row. The
                        // row in calendarDataSet itself keeps the shortened end.
                        FillAppointmentFromRow(ap, dr);
                        // OwnerKey comes from ID_USER only in the grouped customer mode, the only
                        // mode in which DisplayedOwners was filled.
                        if ((filterComboBox.SelectedValue.ToString() == "RFRK_ID" ||
                            filterComboBox.SelectedValue.ToString().StartsWith("CUST_")) && GroupByOwner)
                            ap.OwnerKey = dr["ID_USER"].ToString();
                        calendarView.CalendarModel.Appointments.Add(ap);
                        if (!Convert.ToBoolean(dr["ALLDAYEVENT"]))
                            if (startDate < endDate)
                                if (startDate.Date != endDate.Date)
                                    // split item in more days
                                    for (DateTime d = startDate.Date.AddDays(1); d.Date <= endDate.Date; d = d.AddDays(1))
                                    {
                                        // Each later day gets its own appointment linked to the
                                        // first piece through StartLink, which cannot be moved or
                                        // resized at the top. Continuing the example with
                                        // StartTime 08:00: Tuesday runs 08:00 to 18:00 as Between,
                                        // and Wednesday runs 08:00 to 10:00 as Last, keeping its
                                        // bottom resizable.
                                        CrmAppointment ap2 = new CrmAppointment(dr[keyColumn].ToString(), dr["EXTRA_SIG"].ToString(),
                                            dr["REFTYPE"].ToString(), memoText, dr["CUSTOMERNAME"].ToString(), this);
                                        ap2.StartLink = ap;
                                        ap2.IsMovable = false;
                                        // NewRow creates a row with the table's schema but does
                                        // not add it, so the per-day copies carry their own times
                                        // without adding rows to calendarDataSet.
                                        DataRow dr2 = dr.Table.NewRow();
                                        Api.DataRowMerge(dr2, dr);
                                        dr2["APPOINTMENTDATE"] = d.Date.AddHours(calendarView.StartTime.Hour)
                                            .AddMinutes(calendarView.StartTime.Minute);
                                        ap2.IsTopMovable = false;
                                        // Days before the final date end at the view's EndTime.
                                        // The final date ends at the real endDate.
                                        if (d < endDate.Date)
                                        {
                                            dr2["ENDDATE"] = d.Date.AddHours(calendarView.EndTime.Hour)
                                                .AddMinutes(calendarView.EndTime.Minute);
                                            ap2.DaysPosition = MultipleDaysPosition.Between;
                                            ap2.IsBottomMovable = false;
                                        }
                                        else
                                        {
                                            dr2["ENDDATE"] = endDate;
                                            ap2.DaysPosition = MultipleDaysPosition.Last;
                                        }
                                        FillAppointmentFromRow(ap2, dr2);
                                        if ((filterComboBox.SelectedValue.ToString() == "RFRK_ID" ||
                                            filterComboBox.SelectedValue.ToString().StartsWith("CUST_")) &&
                                            GroupByOwner)
                                            ap2.OwnerKey = dr["ID_USER"].ToString();
                                        calendarView.CalendarModel.Appointments.Add(ap2);
                                    } // split item in more days
                    } // foreach datarow
                } // foreach datatable
                // Focus returns to the calendar once every row has been loaded.
                calendarView.Focus();
            }
        }
    }
}
