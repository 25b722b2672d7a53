// Stand-in for DevComponents Schedule.Model (outside library): calendar data (appointments, working hours), only the members the project uses.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;

namespace DevComponents.Schedule.Model
{
    public struct WorkTime : IComparable<WorkTime>
    {
        public WorkTime(int hour, int minute) : this() { Hour = hour; Minute = minute; }

        // Reads "HH:mm" (or "HHmm"); anything unreadable gives 00:00.
        public WorkTime(string time) : this()
        {
            string s = (time ?? "").Trim();
            int h = 0, m = 0;
            int i = s.IndexOf(':');
            if (i >= 0) { int.TryParse(s.Substring(0, i), out h); int.TryParse(s.Substring(i + 1), out m); }
            else if (s.Length > 2) { int.TryParse(s.Substring(0, s.Length - 2), out h); int.TryParse(s.Substring(s.Length - 2), out m); }
            else int.TryParse(s, out h);
            Hour = h; Minute = m;
        }

        public int Hour { get; set; }
        public int Minute { get; set; }
        public string ToTimeString() { return Hour.ToString("00") + ":" + Minute.ToString("00"); }
        public override string ToString() { return ToTimeString(); }
        public int CompareTo(WorkTime other) { return (Hour * 60 + Minute).CompareTo(other.Hour * 60 + other.Minute); }
    }

    public class Appointment : INotifyPropertyChanged
    {
        private static int _lastId;
        private DateTime _startTime, _endTime;
        private string _ownerKey = "";
        private string _subject = "";
        private bool _locked;

        public Appointment() { AutoId = ++_lastId; }

        public int AutoId { get; private set; }
        public CalendarModel Calendar { get; internal set; }
        public DateTime StartTime { get { return _startTime; } set { Set(ref _startTime, value, "StartTime"); } }
        public DateTime EndTime { get { return _endTime; } set { Set(ref _endTime, value, "EndTime"); } }
        public string Subject { get { return _subject; } set { Set(ref _subject, value, "Subject"); } }
        public string OwnerKey { get { return _ownerKey; } set { Set(ref _ownerKey, value ?? "", "OwnerKey"); } }
        public bool Locked { get { return _locked; } set { Set(ref _locked, value, "Locked"); } }
        public string Description { get; set; }
        public string CategoryColor { get; set; }
        public Image Image { get; set; }
        public bool Visible { get; set; } = true;
        public bool IsSubjectBold { get; set; }
        public bool IsSubjectItalic { get; set; }
        public bool IsMovable { get; set; } = true;
        public bool IsTopMovable { get; set; } = true;
        public bool IsBottomMovable { get; set; } = true;

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e) { PropertyChanged?.Invoke(this, e); }

        private void Set<T>(ref T field, T value, string name)
        {
            if (Equals(field, value)) return;
            field = value;
            OnPropertyChanged(new PropertyChangedEventArgs(name));
            Calendar?.RaiseChanged();
        }
    }

    public class AppointmentCollection : Collection<Appointment>
    {
        private readonly CalendarModel _model;
        internal AppointmentCollection(CalendarModel model) { _model = model; }
        protected override void InsertItem(int index, Appointment item) { base.InsertItem(index, item); item.Calendar = _model; _model.RaiseChanged(); }
        protected override void SetItem(int index, Appointment item) { this[index].Calendar = null; base.SetItem(index, item); item.Calendar = _model; _model.RaiseChanged(); }
        protected override void RemoveItem(int index) { this[index].Calendar = null; base.RemoveItem(index); _model.RaiseChanged(); }
        protected override void ClearItems() { foreach (Appointment a in this) a.Calendar = null; base.ClearItems(); _model.RaiseChanged(); }
    }

    public class WorkDay
    {
        public WorkDay() { }
        public WorkDay(DayOfWeek dayOfWeek) { DayOfWeek = dayOfWeek; }
        public DayOfWeek DayOfWeek { get; set; }
        public WorkTime WorkStartTime { get; set; } = new WorkTime(8, 0);
        public WorkTime WorkEndTime { get; set; } = new WorkTime(17, 0);
    }

    public class CalendarWorkDay : WorkDay
    {
        public CalendarWorkDay(DateTime date) { Date = date.Date; DayOfWeek = date.DayOfWeek; }
        public DateTime Date { get; set; }
    }

    public class CalendarModel
    {
        public CalendarModel()
        {
            Appointments = new AppointmentCollection(this);
            WorkDays = new Collection<WorkDay>();
            for (var d = DayOfWeek.Monday; d <= DayOfWeek.Friday; d++) WorkDays.Add(new WorkDay(d));
            CalendarWorkDays = new Collection<CalendarWorkDay>();
        }
        public AppointmentCollection Appointments { get; private set; }
        public Collection<WorkDay> WorkDays { get; private set; }
        public Collection<CalendarWorkDay> CalendarWorkDays { get; private set; }
        public event EventHandler Changed;
        internal void RaiseChanged() { Changed?.Invoke(this, EventArgs.Empty); }
    }
}
