// Stand-in for DevComponents DotNetBar.Schedule (outside library): calendar view and date navigator, drawn as a plain agenda; only the members the project uses.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.Schedule.Model;

namespace DevComponents.DotNetBar.Schedule
{
    public enum eCalendarView { None, Day, Week, Month, TimeLine }
    public enum eTimeLinePeriod { Minutes, Days }
    public enum eViewArea { NotInView, InContent }

    public class DateChangeEventArgs : EventArgs
    {
        public DateChangeEventArgs(DateTime oldValue, DateTime newValue) { OldValue = oldValue; NewValue = newValue; }
        public DateTime OldValue { get; private set; }
        public DateTime NewValue { get; private set; }
    }

    public class TimeIndicator
    {
        public Color BorderColor { get; set; }
        public object Tag { get; set; }
    }

    public class AppointmentView
    {
        public AppointmentView(Appointment appointment) { Appointment = appointment; }
        public Appointment Appointment { get; private set; }
        public bool IsSelected { get; set; }
    }

    public class BaseView
    {
        internal BaseView(CalendarView owner) { CalendarView = owner; }
        public CalendarView CalendarView { get; private set; }
        public eViewArea GetViewAreaFromPoint(Point pt) { return CalendarView.ClientRectangle.Contains(pt) ? eViewArea.InContent : eViewArea.NotInView; }
    }
    public class WeekView : BaseView { internal WeekView(CalendarView owner) : base(owner) { } }
    public class MonthView : BaseView { internal MonthView(CalendarView owner) : base(owner) { } }
    public class TimeRulerPanel { }

    public class CalendarView : Control
    {
        private const int RowHeight = 20;
        private CalendarModel _model;
        private DateTime _date = DateTime.Today;
        private eCalendarView _view = eCalendarView.Day;
        private readonly List<Appointment> _rows = new List<Appointment>();

        public CalendarView()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
            BackColor = SystemColors.Window;
            BackgroundStyle = new ElementStyle();
            TimeIndicator = new TimeIndicator();
            DisplayedOwners = new List<string>();
            CalendarModel = new CalendarModel();
        }

        public ElementStyle BackgroundStyle { get; private set; }
        public TimeIndicator TimeIndicator { get; private set; }
        public List<string> DisplayedOwners { get; private set; }
        public string LicenseKey { get; set; }
        public bool ContainerControlProcessDialogKey { get; set; }
        public bool HighlightCurrentDay { get; set; }
        public bool Is24HourFormat { get; set; }
        public bool LabelTimeSlots { get; set; }
        public bool EnableMarkup { get; set; } = true;
        public bool ShowOnlyWorkDayHours { get; set; }
        public int TimeSlotDuration { get; set; } = 30;
        public int FixedAllDayPanelHeight { get; set; } = -1;
        public int TimeLineColumnWidth { get; set; } = 30;
        public eTimeLinePeriod TimeLinePeriod { get; set; } = eTimeLinePeriod.Minutes;
        public WorkTime StartTime { get; set; } = new WorkTime(0, 0);
        public WorkTime EndTime { get; set; } = new WorkTime(23, 59);
        public string SelectedOwner { get { return DisplayedOwners.Count > 0 ? DisplayedOwners[0] : ""; } }
        public DateTime? DateSelectionStart { get; set; }
        public DateTime? DateSelectionEnd { get; set; }

        public CalendarModel CalendarModel
        {
            get { return _model; }
            set
            {
                if (_model != null) _model.Changed -= OnModelChanged;
                _model = value;
                if (_model != null) _model.Changed += OnModelChanged;
                Invalidate();
            }
        }

        public eCalendarView SelectedView { get { return _view; } set { _view = value; Invalidate(); } }

        public DateTime DayViewDate { get { return _date; } set { ShowDate(value); } }
        public DateTime WeekViewStartDate { get { return _date.AddDays(-(((int)_date.DayOfWeek + 6) % 7)); } }
        public DateTime WeekViewEndDate { get { return WeekViewStartDate.AddDays(6); } }
        public DateTime MonthViewStartDate { get { return new DateTime(_date.Year, _date.Month, 1); } }
        public DateTime MonthViewEndDate { get { return MonthViewStartDate.AddMonths(1).AddDays(-1); } }
        public DateTime TimeLineViewStartDate { get { return _date; } }
        public DateTime TimeLineViewEndDate { get { return _date.AddDays(TimeLinePeriod == eTimeLinePeriod.Days ? 30 : 1); } }

        public event MouseEventHandler ItemDoubleClick;
        public event EventHandler<DateChangeEventArgs> TimeLineViewStartDateChanged;
        public event EventHandler<DateChangeEventArgs> TimeLineViewEndDateChanged;

        public void ShowDate(DateTime date)
        {
            DateTime oldStart = TimeLineViewStartDate, oldEnd = TimeLineViewEndDate;
            _date = date.Date;
            DateSelectionStart = _date;
            DateSelectionEnd = _date.AddDays(1);
            Invalidate();
            if (oldStart != TimeLineViewStartDate) TimeLineViewStartDateChanged?.Invoke(this, new DateChangeEventArgs(oldStart, TimeLineViewStartDate));
            if (oldEnd != TimeLineViewEndDate) TimeLineViewEndDateChanged?.Invoke(this, new DateChangeEventArgs(oldEnd, TimeLineViewEndDate));
        }

        // First and last day shown by the selected view.
        internal void GetRange(out DateTime start, out DateTime end)
        {
            switch (_view)
            {
                case eCalendarView.Week: start = WeekViewStartDate; end = WeekViewEndDate; break;
                case eCalendarView.Month: start = MonthViewStartDate; end = MonthViewEndDate; break;
                case eCalendarView.TimeLine: start = TimeLineViewStartDate; end = TimeLineViewEndDate; break;
                default: start = end = _date; break;
            }
        }

        internal void Move(int direction)
        {
            switch (_view)
            {
                case eCalendarView.Week: ShowDate(_date.AddDays(7 * direction)); break;
                case eCalendarView.Month: ShowDate(_date.AddMonths(direction)); break;
                default: ShowDate(_date.AddDays(direction)); break;
            }
        }

        // The agenda lists one row per day of the range, each followed by that day's appointments.
        public bool GetDateSelectionFromPoint(Point pt, out DateTime startDate, out DateTime endDate)
        {
            DateTime start, end;
            GetRange(out start, out end);
            int i = pt.Y / RowHeight;
            DateTime day = start;
            for (int row = 0; day <= end; day = day.AddDays(1))
            {
                int count = 1 + CountOn(day);
                if (i < row + count) { startDate = day; endDate = day.AddDays(1); return true; }
                row += count;
            }
            startDate = endDate = DateTime.MinValue;
            return false;
        }

        public BaseView GetViewFromPoint(Point pt)
        {
            return _view == eCalendarView.Week ? new WeekView(this) : _view == eCalendarView.Month ? (BaseView)new MonthView(this) : new BaseView(this);
        }

        private IEnumerable<Appointment> On(DateTime day)
        {
            var list = new List<Appointment>();
            if (_model == null) return list;
            foreach (Appointment a in _model.Appointments)
                if (a.Visible && a.StartTime < day.AddDays(1) && a.EndTime >= day && (a.EndTime > day || a.StartTime == day)
                    && (DisplayedOwners.Count == 0 || string.IsNullOrEmpty(a.OwnerKey) || DisplayedOwners.Contains(a.OwnerKey)))
                    list.Add(a);
            list.Sort((x, y) => x.StartTime.CompareTo(y.StartTime));
            return list;
        }

        private int CountOn(DateTime day) { return ((List<Appointment>)On(day)).Count; }

        private void OnModelChanged(object sender, EventArgs e) { Invalidate(); }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            _rows.Clear();
            DateTime start, end;
            GetRange(out start, out end);
            int y = 0;
            using (var bold = new Font(Font, FontStyle.Bold))
            {
                for (DateTime day = start; day <= end; day = day.AddDays(1))
                {
                    var r = new Rectangle(0, y, Width, RowHeight);
                    e.Graphics.FillRectangle(HighlightCurrentDay && day == DateTime.Today ? Brushes.LightYellow : SystemBrushes.Control, r);
                    TextRenderer.DrawText(e.Graphics, day.ToLongDateString(), bold, r, ForeColor, TextFormatFlags.VerticalCenter);
                    _rows.Add(null);
                    y += RowHeight;
                    foreach (Appointment a in On(day))
                    {
                        r = new Rectangle(8, y, Width - 8, RowHeight);
                        if (a.Image != null) e.Graphics.DrawImage(a.Image, r.X, r.Y + 2, RowHeight - 4, RowHeight - 4);
                        string text = (Is24HourFormat ? a.StartTime.ToString("HH:mm") : a.StartTime.ToShortTimeString()) + " - " + (Is24HourFormat ? a.EndTime.ToString("HH:mm") : a.EndTime.ToShortTimeString()) + "  " + a.Subject;
                        TextRenderer.DrawText(e.Graphics, text, a.IsSubjectBold ? bold : Font, new Rectangle(r.X + RowHeight, r.Y, r.Width - RowHeight, r.Height), ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
                        _rows.Add(a);
                        y += RowHeight;
                    }
                }
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            Focus();
            DateTime s, en;
            if (GetDateSelectionFromPoint(e.Location, out s, out en)) { DateSelectionStart = s; DateSelectionEnd = en; }
            base.OnMouseDown(e);
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            int i = e.Y / RowHeight;
            Appointment a = i >= 0 && i < _rows.Count ? _rows[i] : null;
            object sender = a != null ? new AppointmentView(a) { IsSelected = true } : (object)GetViewFromPoint(e.Location);
            ItemDoubleClick?.Invoke(sender, e);
        }
    }

    // Bar with previous/next buttons that moves the calendar view by one day, week or month.
    public class DateNavigator : PanelEx
    {
        private readonly Button _prev = new Button { Text = "<", Dock = DockStyle.Left, Width = 30 };
        private readonly Button _next = new Button { Text = ">", Dock = DockStyle.Right, Width = 30 };

        public DateNavigator()
        {
            Controls.Add(_prev);
            Controls.Add(_next);
            _prev.Click += (s, e) => Navigate(-1);
            _next.Click += (s, e) => Navigate(1);
        }

        public CalendarView CalendarView { get; set; }

        public event EventHandler<DateChangedEventArgs> DateChanged;

        private void Navigate(int direction)
        {
            if (CalendarView == null) return;
            DateTime oldStart, oldEnd, newStart, newEnd;
            CalendarView.GetRange(out oldStart, out oldEnd);
            CalendarView.Move(direction);
            CalendarView.GetRange(out newStart, out newEnd);
            Invalidate();
            DateChanged?.Invoke(this, new DateChangedEventArgs(oldStart, oldEnd, newStart, newEnd));
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (CalendarView == null) return;
            DateTime start, end;
            CalendarView.GetRange(out start, out end);
            TextRenderer.DrawText(e.Graphics, start == end ? start.ToLongDateString() : start.ToShortDateString() + " - " + end.ToShortDateString(),
                Font, ClientRectangle, ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
        }

        public class DateChangedEventArgs : EventArgs
        {
            public DateChangedEventArgs(DateTime oldStartDate, DateTime oldEndDate, DateTime newStartDate, DateTime newEndDate)
            { OldStartDate = oldStartDate; OldEndDate = oldEndDate; NewStartDate = newStartDate; NewEndDate = newEndDate; }
            public DateTime OldStartDate { get; private set; }
            public DateTime OldEndDate { get; private set; }
            public DateTime NewStartDate { get; private set; }
            public DateTime NewEndDate { get; private set; }
        }
    }
}
