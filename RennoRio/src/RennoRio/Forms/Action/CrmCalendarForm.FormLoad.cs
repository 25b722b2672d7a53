/*
 * Sets up the calendar form when it loads. Work-day hours come from global parameters, or else
 * from a saved per-user preference string whose fields are read with StrExtract and applied to the
 * calendar view. It then queries the owners the current user may see, builds OwnerTable from the
 * result, and marks which owners are selected, letting the saved preference override the combo's
 * default of the current user. Last, it fills the view combo, wires the change handlers only after
 * the initial selections are set, renders once and localizes menu texts. If the query returns null
 * or the current user is missing from the owners, the calendar controls are disabled and loading
 * stops.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Metro;
using DevComponents.DotNetBar.Schedule;
using DevComponents.Editors.DateTimeAdv;
using DevComponents.Schedule.Model;
using Dialogs2;
using MercatorApi;
using RennoRio.Interfaces;
using DevComponents.Editors;
using RennoRio._BaseClasses;
using RennoRio.Sig;
using Padding = System.Windows.Forms.Padding;

namespace RennoRio.Forms.Action
{
    public partial class CrmCalendarForm : BaseForm, IExternalForm, IPrintableForm, IStandardPrintableForm
    {
#region init
        /// <summary>
        /// Order matters here: WorkDayStart and WorkDayEnd must be final before they are copied
        /// into every work day below, and both combo handlers are attached only after their initial
        /// SelectedValue is set, so setup does not raise them.
        /// </summary>
        private void LoadCalendarForm(object sender, EventArgs e)
        {
            calendarPanel.BackColor = Globals.FormBackColorValue;

            // Parameter-driven hours need version 850 or later and both keys present. Each bound
            // is parsed separately, and a parse failure is swallowed, leaving that bound
            // unchanged.
            if (Globals.VersionNumber >= 850)
            {
                if (Globals.ParamsMap.ContainsKey(StringPool.GetString(1384436)))
                {
                    if (Globals.ParamsMap.ContainsKey(StringPool.GetString(1384453)))
                    {
                        if (Globals.ParamsMap[StringPool.GetString(1384436)] != "")
                        {

                            try
                            {
                                WorkDayStart = new DevComponents.Schedule.Model.WorkTime(Globals.ParamsMap[StringPool.GetString(1384436)]);
                                // Records that the start came from parameters, so the saved
                                // preference below does not replace it. It also feeds the enabled
                                // state of attachMenuItem at the end.
                                isDataLoaded = true;
                            }
                            catch
                            {
                                // ignored
                            }

                        }


                        if (Globals.ParamsMap[StringPool.GetString(1384453)] != "")
                        {

                            try
                            {
                                WorkDayEnd = new DevComponents.Schedule.Model.WorkTime(Globals.ParamsMap[StringPool.GetString(1384453)]);
                                // Same role as isDataLoaded, but for the end bound.
                                isEditing = true;
                            }
                            catch
                            {
                                // ignored
                            }

                        }
                    }
                }
            }

            // A null or empty preference skips the whole block, leaving the view's own start, end,
            // slot and panel settings.
            selectedCalendarName = MercatorApi.Api.PrefUserOpenButtonsXPro(Globals.RepDataValue, Globals.UserIdValue, StringPool.GetString(1384470));

            if (!string.IsNullOrEmpty(selectedCalendarName))
            {
                // Each setting is the text StrExtract finds between a pair of pooled delimiters,
                // and the WorkTime constructor parses it.
                calendarView.StartTime = new DevComponents.Schedule.Model.WorkTime(MercatorApi.Api.StrExtract(selectedCalendarName, StringPool.GetString(1384503), StringPool.GetString(1384526)));
                calendarView.EndTime = new DevComponents.Schedule.Model.WorkTime(MercatorApi.Api.StrExtract(selectedCalendarName, StringPool.GetString(1384551), StringPool.GetString(1384570)));

                if (isDataLoaded == false)
                {
                    WorkDayStart = new DevComponents.Schedule.Model.WorkTime(MercatorApi.Api.StrExtract(selectedCalendarName, StringPool.GetString(1384591), StringPool.GetString(1384622)));
                }

                if (isEditing == false)
                {
                    WorkDayEnd = new DevComponents.Schedule.Model.WorkTime(MercatorApi.Api.StrExtract(selectedCalendarName, StringPool.GetString(1384655), StringPool.GetString(1384682)));
                }

                // Flags are stored as text and compared with one pooled value; any other text,
                // including empty, yields false.
                calendarView.ShowOnlyWorkDayHours = MercatorApi.Api.StrExtract(selectedCalendarName, StringPool.GetString(1384711), StringPool.GetString(1384756)) == StringPool.GetString(81429);
                // A zero result becomes 1, because this value is later used as
                // viewComboBox.SelectedValue and the combo ids start at 1.
                firstDayOfWeek = Convert.ToInt16(MercatorApi.Api.ValSafeInt(MercatorApi.Api.StrExtract(selectedCalendarName, StringPool.GetString(1266549), StringPool.GetString(1266566))));

                if (firstDayOfWeek == 0)
                {
                    firstDayOfWeek = 1;
                }

                var timeSlotDuration = MercatorApi.Api.ValSafeInt(MercatorApi.Api.StrExtract(selectedCalendarName, StringPool.GetString(1384803), StringPool.GetString(1384840)));

                // A zero result falls back to a slot duration of 30.
                if (timeSlotDuration == 0)
                {
                    timeSlotDuration = 30;
                }

                calendarView.TimeSlotDuration = timeSlotDuration;
                // The menu item's check mark mirrors the work-hours-only flag just read.
                commentMenuItem.Checked = calendarView.ShowOnlyWorkDayHours;

                var propallDayHeight = MercatorApi.Api.ValSafeInt(MercatorApi.Api.StrExtract(selectedCalendarName, StringPool.GetString(1384879), StringPool.GetString(1384928)));

                // A stored 0 becomes -1 before it reaches FixedAllDayPanelHeight; for example "40"
                // stays 40 and "0" gives -1.
                if (propallDayHeight == 0)
                {
                    //auto
                    propallDayHeight = -1;
                }

                calendarView.FixedAllDayPanelHeight = propallDayHeight;

                if (Globals.VersionNumber >= 850)
                {
                    GroupByOwner = MercatorApi.Api.StrExtract(selectedCalendarName, StringPool.GetString(1384979), StringPool.GetString(1385030)) == StringPool.GetString(81429);

                    var timeLineColumnWidth = MercatorApi.Api.ValSafeInt(MercatorApi.Api.StrExtract(selectedCalendarName, StringPool.GetString(1385083), StringPool.GetString(1385126)));

                    // A zero or negative width keeps the view's current column width.
                    if (timeLineColumnWidth > 0)
                    { calendarView.TimeLineColumnWidth = timeLineColumnWidth; }
                }
            }

            // These two settings apply whether or not a preference was found.
            calendarView.EnableMarkup = false;
            calendarView.TimeLinePeriod = eTimeLinePeriod.Days;

            // Every work day gets the same bounds. If neither the parameters nor the preference
            // set them, the earlier values of WorkDayStart and WorkDayEnd are used.
            foreach (var item in calendarView.CalendarModel.WorkDays)
            {
                item.WorkStartTime = WorkDayStart;
                item.WorkEndTime = WorkDayEnd;
            }

            // Builds a list of column fragments, one per registered Sig module. Each module name
            // is cut to its first five characters and lowercased (e.g. "Abcdefg" gives "abcde"),
            // and a fragment is added only when the matching column exists in the current user's
            // table. The separator goes only before the second and later fragments.
            var select = new StringBuilder();
            foreach (SigBase item in _SigsStatic.SigRegistry)
            {
                var strModule = MercatorApi.Api.Left(item.Module.ToString(), 5).ToLower();
                if (Globals.CurrentUser.Table.Columns.Contains(StringPool.GetString(115922) + strModule + StringPool.GetString(117886)))
                select.Append((select.Length > 0 ? StringPool.GetString(578408) : "") + StringPool.GetString(1338838) + strModule + StringPool.GetString(1338849));
            }

            // From version 860 extra fragments are added to the query, and the code below then
            // reads a second result table.
            var sqlUsers = StringPool.GetString(1385171) + select + StringPool.GetString(16911) + (Globals.VersionNumber < 860 ? "" : StringPool.GetString(1339122)) + StringPool.GetString(1339155);
            if (Globals.VersionNumber >= 860)
            {
                sqlUsers += StringPool.GetString(1339555);
            }

            DataSet ds;

            // Both parameters are Char values taken from the current user's row.
            ds = MercatorApi.Api.Zselect(Globals.RepDataValue, sqlUsers,
                new MercatorSqlParam(StringPool.GetString(117803), Globals.CurrentUser[StringPool.GetString(4610)], SqlDbType.Char),
                new MercatorSqlParam(StringPool.GetString(1339642), Globals.CurrentUser[StringPool.GetString(121804)], SqlDbType.Char)
                );

            // Returning here also skips wiring every handler, so the form stays inert.
            if (ds == null)
            {
                calendarPanel.Enabled = false;
                dateNavigator.Enabled = false;
                calendarView.Enabled = false;
                return;
            }

            MercatorApi.Api.TrimEndDataSet(ds);

            OwnerTable = ds.Tables[0];

            // Adds one extra owner row whose key is a fixed pooled value with a false flag. That
            // key is what the saved-preference check compares against and what the multi-user
            // branch selects.
            OwnerTable.Rows.Add(new Object[] { _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1339665), StringPool.GetString(1339680), StringPool.GetString(1339707)), StringPool.GetString(1339726), false });
            if (Globals.VersionNumber >= 860)
            {
                DataTable DT_DEFUSERS = ds.Tables[1];
                foreach (DataRow row in DT_DEFUSERS.Rows)
                {
                    // From version 860, each row of the second table becomes an owner row with a
                    // localized prefix on its label, its own key and a false flag.
                    OwnerTable.Rows.Add(new Object[] { _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1339745), StringPool.GetString(1339760), StringPool.GetString(1339775)) + StringPool.GetString(5243) + row[StringPool.GetString(71970)], row[StringPool.GetString(4610)], false });
                }
            }

            filterComboBox.DisplayMember = StringPool.GetString(17453);
            filterComboBox.ValueMember = StringPool.GetString(4610);
            filterComboBox.DataSource = OwnerTable;
            // The default selection is the current user. previousSelection is recomputed after any
            // preference override below.
            filterComboBox.SelectedValue = Globals.CurrentUser[StringPool.GetString(4610)];
            previousSelection = Globals.CurrentUser[StringPool.GetString(4610)].ToString();

            // The current user must appear in OwnerTable. If not, the calendar is disabled and
            // loading stops, again before any handler is wired.
            var defFinder = OwnerTable.Select(string.Format(StringPool.GetString(72234), MercatorApi.Api.UnquoteSql(Globals.CurrentUser[StringPool.GetString(4610)].ToString())));

            if (defFinder.Length == 0)
            {
                calendarPanel.Enabled = false;
                dateNavigator.Enabled = false;
                calendarView.Enabled = false;
                return;
            }

            defFinder[0][StringPool.GetString(25986)] = true;

            if (Globals.VersionNumber >= 850)
            {

                if (!string.IsNullOrEmpty(selectedCalendarName))
                {
                    //overrider la sélection de la combo
                    var _find = MercatorApi.Api.StrExtract(selectedCalendarName, StringPool.GetString(1385481), StringPool.GetString(1385510));
                    var multiUsers = MercatorApi.Api.StrExtract(selectedCalendarName, StringPool.GetString(1385541), StringPool.GetString(1385572));

                    // The saved owner is either the special row's key or starts with a pooled
                    // prefix; both mean the preference holds a list of several owners.
                    if (_find == StringPool.GetString(1339726) || _find.StartsWith(StringPool.GetString(1340143)))
                    {
                        //flag multi users
                        if (multiUsers != "")
                        {
                            var addedDefaultUser = false;
                            var index = 1;
                            // StrExtract with an index returns the nth delimited entry. The loop
                            // stops at the first empty one, so entries 1 to 3 are read and index 4
                            // ends it. Names not found in OwnerTable are skipped.
                            var removeText = MercatorApi.Api.StrExtract(multiUsers, StringPool.GetString(1385605), StringPool.GetString(1385622), index);
                            while (removeText != "")
                            {
                                var p = OwnerTable.Select(string.Format(StringPool.GetString(72234), MercatorApi.Api.UnquoteSql(removeText)));
                                if (p.Length > 0)
                                {
                                    p[0][StringPool.GetString(1385641)] = true;
                                    // The label gathers the matched owners' display names, with a
                                    // separator added only from the second one on.
                                    emptyStateLabel.Text = emptyStateLabel.Text + (emptyStateLabel.Text != "" ? StringPool.GetString(1283) : "") + p[0][StringPool.GetString(17453)];
                                    addedDefaultUser = true;
                                }

                                index++;
                                removeText = MercatorApi.Api.StrExtract(multiUsers, StringPool.GetString(1385605), StringPool.GetString(1385622), index);
                            }

                            // The combo switches to the special row only if at least one listed
                            // owner matched. Then, for every row, the temporary column is copied
                            // into the selection column, replacing the earlier mark on the current
                            // user.
                            if (addedDefaultUser)
                            {
                                filterComboBox.SelectedValue = StringPool.GetString(1339726);

                                foreach (DataRow row in OwnerTable.Rows)
                                {
                                    row[StringPool.GetString(25986)] = row[StringPool.GetString(1385641)];
                                }
                            }
                        }
                    }
                    else if (_find != "")
                    {
                        // A single saved owner is applied only if its key exists; the selection
                        // mark then moves from the current user to that owner.
                        var removeTextBackupErr = OwnerTable.Select(string.Format(StringPool.GetString(72234), MercatorApi.Api.UnquoteSql(_find)));

                        if (removeTextBackupErr.Length > 0)
                        {
                            filterComboBox.SelectedValue = _find;
                            defFinder[0][StringPool.GetString(25986)] = false;
                            removeTextBackupErr[0][StringPool.GetString(25986)] = true;
                        }
                    }
                }

            }

            // The temporary column is dropped only after the multi-user branch has copied it into
            // the selection column.
            OwnerTable.Columns.Remove(StringPool.GetString(1385641));

            previousSelection = filterComboBox.SelectedValue.ToString();

            // Attached after all selections are final, so none of the setup above triggers it.
            filterComboBox.SelectedValueChanged += OnFilterChanged;

            // View items come from a localized comma-separated list and get ids 1, 2, 3 and so on
            // in order. From version 850 one more item takes the next id; for example four names
            // give ids 1 to 4 and the extra item gets 5.
            var DT_PickerCB = new List<TorlevikComboItem>();
            short DT_PickerCB_id = 1;
            foreach (string value in _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1385650), StringPool.GetString(1385679), StringPool.GetString(1385708)).Split(','))
            {
                DT_PickerCB.Add(new TorlevikComboItem(value, DT_PickerCB_id));
                DT_PickerCB_id++;
            }

            if (Globals.VersionNumber >= 850)
            {
                DT_PickerCB.Add(new TorlevikComboItem(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1385743), StringPool.GetString(1385760), StringPool.GetString(1385777)), DT_PickerCB_id)); DT_PickerCB_id++;
            }

            viewComboBox.DisplayMember = StringPool.GetString(9685);
            viewComboBox.ValueMember = StringPool.GetString(10197);

            viewComboBox.DataSource = DT_PickerCB;
            viewComboBox.SelectedValue = firstDayOfWeek;
            viewComboBox.SelectedValueChanged += OnViewComboChanged;

            // Called directly once, because setting SelectedValue before the subscription raised
            // no event to apply the initial view.
            OnViewComboChanged(null, null);
            newAppointmentButton.Text = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(805427), StringPool.GetString(805438), StringPool.GetString(805453));
            workWeekMenuItem.Text = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(576923), StringPool.GetString(576952), StringPool.GetString(576997));
            feedbackMenuItem.Text = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(714273), StringPool.GetString(714288), StringPool.GetString(714309));
            tagMenuItem.Text = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1385806), StringPool.GetString(1385815), StringPool.GetString(1385832));
            zoomInMenuItem.Text = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(973945), StringPool.GetString(21531), StringPool.GetString(21499));
            legendLabelItem.Text = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1385845), StringPool.GetString(1385880), StringPool.GetString(1385907));
            approveMenuItem.Text = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1385940), StringPool.GetString(1385951), StringPool.GetString(1385960));
            attachMenuItem.Text = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1385973), StringPool.GetString(1386000), StringPool.GetString(1386017));
            // Enabled only when neither work-day bound came from the global parameters.
            attachMenuItem.Enabled = !isDataLoaded && !isEditing;
            commentMenuItem.Text = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1386050), StringPool.GetString(1386087), StringPool.GetString(1386116));
            // Proper is applied after a pooled substring is removed from the localized text.
            contactMenuItem.Text = MercatorApi.Api.Proper(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1386169), StringPool.GetString(1386202), StringPool.GetString(1386239)).Replace(StringPool.GetString(518576), ""));

            if (Globals.VersionNumber >= 850)
            {
                // From version 850 the exit item is renamed and timeline date changes are handled;
                // older versions hide the item.
                exitMenuItem.Text = MercatorApi.Api.Proper(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1386284), StringPool.GetString(1386329), StringPool.GetString(1386374)).Replace(StringPool.GetString(10541), "").TrimEnd());
                calendarView.TimeLineViewStartDateChanged += OnDateChanged;
                calendarView.TimeLineViewEndDateChanged += OnDateChanged;
            }
            else
            {
                exitMenuItem.Visible = false;
            }
        }
#endregion
    }
}
