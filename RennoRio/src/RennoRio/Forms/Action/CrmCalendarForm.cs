/*
 * Sets up a DotNetBar calendar form: the constructor hands a pooled string to the base form,
 * builds the designer controls, then sets the size limit, touch support and title. It gives the
 * view a new, empty calendar model and marks every weekday date read from the global holiday table
 * as a day with no working hours. Last, it turns on a caption underline when the global style name
 * matches either of two pooled names. The fields hold load, edit, grouping and selection state,
 * the visible date range, and default working hours of 08:00 to 18:00.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Schedule;
using DevComponents.Schedule.Model;
using RennoRio._BaseClasses;
using RennoRio.Interfaces;
using System.Data;

namespace RennoRio.Forms.Action
{
    public partial class CrmCalendarForm : BaseForm, IExternalForm, IDisposable, IPrintableForm, IStandardPrintableForm
    {
        #region Variables d'instance
        /// <summary>
        /// Loaded data and owner rows; the constructor fills neither, so they stay null until other
        /// code assigns them.
        /// </summary>
        private DataSet calendarDataSet;
        private DataTable OwnerTable;
        private string previousSelection;
        private bool isDataLoaded;
        private bool isEditing;
        private bool GroupByOwner;
        private string selectedCalendarName;
        /// <summary>
        /// Internal, so other classes in this assembly can read or replace the visible date range
        /// directly.
        /// </summary>
        internal DateTime[] VisibleRange;
        private bool isAppointmentAdding;
        /// <summary>
        /// Kept in a field so the same delegate instance can be detached later if needed.
        /// </summary>
        private AddingAppointmentEventHandler addingAppointmentHandler;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel calendarPanel;
        private CalendarView calendarView;
        private DateNavigator dateNavigator;
        private ComboBoxExReadOnly filterComboBox;
        private ComboBoxExReadOnly viewComboBox;
        private ButtonX newAppointmentButton;
        private ContextMenuBar contextMenuBar;
        private ButtonItem ownerMenuItem;
        private ButtonItem workWeekMenuItem;
        private ButtonItem weekMenuItem;
        private ButtonItem monthMenuItem;
        private ButtonItem dayMenuItem;
        private LabelItem statusLabelItem;
        private ButtonItem printMenuItem;
        private ButtonItem exportMenuItem;
        private ButtonItem refreshMenuItem;
        private ButtonItem newMenuItem;
        private ButtonItem deleteMenuItem;
        private ButtonItem editMenuItem;
        private ButtonItem copyMenuItem;
        private ButtonItem pasteMenuItem;
        private ButtonItem moveMenuItem;
        private ButtonItem filterMenuItem;
        private ButtonItem searchMenuItem;
        private ButtonItem settingsMenuItem;
        private ButtonItem helpMenuItem;
        private ButtonItem closeMenuItem;
        private ButtonItem printPreviewMenuItem;
        private ButtonItem appointmentMenuItem;
        private ButtonItem zoomInMenuItem;
        private ButtonItem zoomOutMenuItem;
        private ButtonItem gotoMenuItem;
        private ButtonItem alarmMenuItem;
        private ButtonItem reminderMenuItem;
        private ButtonItem colorMenuItem;
        private LabelItem legendLabelItem;
        private ButtonItem categoryMenuItem;
        private ButtonItem priorityMenuItem;
        private ButtonItem statusMenuItem;
        private ButtonItem attendeeMenuItem;
        private ButtonItem locationMenuItem;
        private ButtonItem recurrenceMenuItem;
        private ButtonItem exceptionMenuItem;
        private ButtonItem groupMenuItem;
        private ButtonItem sortMenuItem;
        private ButtonItem selectAllMenuItem;
        private ButtonItem undoMenuItem;
        private ButtonItem redoMenuItem;
        private LabelItem timeLabelItem;
        private ButtonItem timeZoneMenuItem;
        private LabelItem dateLabelItem;
        private ButtonItem holidayMenuItem;
        private ButtonItem resourceMenuItem;
        private ButtonItem calendarMenuItem;
        private ButtonItem agendaMenuItem;
        private ButtonItem timelineMenuItem;
        private LabelItem resourceLabelItem;
        private ButtonItem previousMenuItem;
        private LabelItem rangeLabelItem;
        private ButtonItem nextMenuItem;
        private LabelItem footerLabelItem;
        private ButtonItem backupMenuItem;
        private ButtonItem restoreMenuItem;
        private ButtonItem shareMenuItem;
        private ButtonItem subscribeMenuItem;
        private ButtonItem importMenuItem;
        private ButtonItem syncMenuItem;
        private ButtonItem archiveMenuItem;
        private ButtonItem tagMenuItem;
        private ButtonItem linkMenuItem;
        private ButtonItem attachMenuItem;
        private ButtonItem commentMenuItem;
        private ButtonItem approveMenuItem;
        private TransparentLabel emptyStateLabel;
        private ButtonItem contactMenuItem;
        private ButtonItem feedbackMenuItem;
        private System.Windows.Forms.Timer refreshTimer;
        private ButtonItem exitMenuItem;
        /// <summary>
        /// With WorkDayEnd this gives a ten-hour default working window, 08:00 to 18:00.
        /// </summary>
        private WorkTime WorkDayStart = new WorkTime(8, 0);
        private WorkTime WorkDayEnd = new WorkTime(18, 0);
        private short firstDayOfWeek = 1;
       #endregion Variables d'instance

        #region Constructeurs et destructeur

        /// <summary>
        /// Only construction is shown here; no calendar data is loaded in this path.
        /// </summary>
        public CrmCalendarForm()
            : base(StringTable.StringPool.GetString(1396332))
        {
            // The lines below use calendarPanel, emptyStateLabel and calendarView, so this call
            // has to come first.
            InitializeComponent();
            // Skipped in the designer, so design time keeps the designer's own size and touch
            // settings.
            if (!Globals.DesignModeFlag)
            {
                this.MinimumSize = new Size(600, 400);
                TouchControls.Add(calendarPanel);
            }
            // Passes the current language and three pooled titles to _Divers.Iif_langue, which
            // gives the caption.
            this.Text = _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(1396384), StringTable.StringPool.GetString(1396401), StringTable.StringPool.GetString(1396363));
            emptyStateLabel.Text = "";
            // Replaces the view's model before the holidays are added, because the holiday work
            // days are stored on this new model.
            calendarView.CalendarModel = new CalendarModel();
            if (Globals.HolidaysTable != null)
            {
                // Only holiday dates strictly later than 1 January 1900 are used; a row holding
                // exactly 1900-01-01 is skipped.
                DateTime DateReference = new DateTime(1900, 1, 1);
                foreach (DataRow Row in Globals.HolidaysTable.Rows)
                {
                    // Rows with a database null are skipped, because Convert.ToDateTime throws on
                    // DBNull.
                    if (Row[StringTable.StringPool.GetString(33195)] != System.DBNull.Value)
                    {
                        DateTime DateTemp = Convert.ToDateTime(Row[StringTable.StringPool.GetString(33195)]);
                        if (DateTemp > DateReference)
                        {
                            // Weekend holidays are skipped. For example, a holiday on a Wednesday
                            // gets its own work-day entry, while one falling on a Saturday adds
                            // nothing.
                            if (DateTemp.DayOfWeek != DayOfWeek.Saturday && DateTemp.DayOfWeek != DayOfWeek.Sunday)
                            {
                                CalendarWorkDay CalWD = new CalendarWorkDay(DateTemp);
                                // Setting both start and end to 00:00 gives that date a working
                                // period of zero length.
                                CalWD.WorkStartTime = new WorkTime(0, 0);
                                CalWD.WorkEndTime = new WorkTime(0, 0);
                                calendarView.CalendarModel.CalendarWorkDays.Add(CalWD);
                            }
                        }
                    }
                }
            }
            // The underline depends only on the global style name; other style names leave the
            // base form's default unchanged.
            if (Globals.StyleName == StringTable.StringPool.GetString(5658) || Globals.StyleName == StringTable.StringPool.GetString(5669))
            {
                base.DrawLineBelowCaption = true;
            } 
        }
        #endregion Constructeurs et destructeur

    }
}
