// Stand-in for DevComponents Editors.DateTimeAdv (outside library): date input with a drop-down calendar, only the members the project uses.
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using DevComponents.DotNetBar;

namespace DevComponents.Editors.DateTimeAdv
{
    public class DateTimeInput : DateTimePicker, ISupportInitialize
    {
        void System.ComponentModel.ISupportInitialize.BeginInit() { }
        void System.ComponentModel.ISupportInitialize.EndInit() { }

        private DateTime _value;
        private bool _setting;
        private eDateTimePickerFormat _format = eDateTimePickerFormat.Long;
        private DateTime _minDate = DateTimeGroup.MinDateTime;
        private DateTime _maxDate = DateTimeGroup.MaxDateTime;

        public DateTimeInput()
        {
            _value = base.Value;
            BackgroundStyle = new ElementStyle();
            MonthCalendar = new MonthCalendarAdv();
            ButtonClear = new InputButtonSettings();
            ButtonCustom = new InputButtonSettings();
            ButtonDropDown = new InputButtonSettings { Visible = true };
        }

        // Culture used by every date input; set once by the application.
        public static CultureInfo CurrentCulture { get; set; }

        public ElementStyle BackgroundStyle { get; private set; }
        public MonthCalendarAdv MonthCalendar { get; private set; }
        public InputButtonSettings ButtonClear { get; private set; }
        public InputButtonSettings ButtonCustom { get; private set; }
        public InputButtonSettings ButtonDropDown { get; private set; }
        public eDotNetBarStyle Style { get; set; }
        public bool AutoAdvance { get; set; }
        public bool IsPopupCalendarOpen { get; set; }
        public bool IsInputReadOnly { get; set; }

        public event EventHandler ButtonCustomClick;
        protected virtual void OnButtonCustomClick(EventArgs e) { ButtonCustomClick?.Invoke(this, e); }

        // The inner buttons have no drawing here: their shortcuts still raise the click events.
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (ButtonCustom.IsShortcut(keyData)) { OnButtonCustomClick(EventArgs.Empty); return true; }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        public new eDateTimePickerFormat Format { get { return _format; } set { _format = value; ApplyFormat(); } }

        public new string CustomFormat { get { return _customFormat; } set { _customFormat = value; ApplyFormat(); } }
        private string _customFormat;

        // The picker shows the chosen format, or nothing while the value is empty or out of its range.
        private void ApplyFormat()
        {
            if (_value < base.MinDate || _value > base.MaxDate) { base.Format = DateTimePickerFormat.Custom; base.CustomFormat = " "; return; }
            switch (_format)
            {
                case eDateTimePickerFormat.Short: base.Format = DateTimePickerFormat.Short; break;
                case eDateTimePickerFormat.Time: base.Format = DateTimePickerFormat.Time; break;
                case eDateTimePickerFormat.Custom: base.Format = DateTimePickerFormat.Custom; base.CustomFormat = _customFormat; break;
                case eDateTimePickerFormat.ShortTime: base.Format = DateTimePickerFormat.Custom; base.CustomFormat = "HH:mm"; break;
                case eDateTimePickerFormat.LongTime: base.Format = DateTimePickerFormat.Custom; base.CustomFormat = "HH:mm:ss"; break;
                default: base.Format = DateTimePickerFormat.Long; break;
            }
        }

        public new DateTime MinDate
        {
            get { return _minDate; }
            set { _minDate = value; _setting = true; try { base.MinDate = value < DateTimePicker.MinimumDateTime ? DateTimePicker.MinimumDateTime : value; } finally { _setting = false; } ApplyFormat(); }
        }

        public new DateTime MaxDate
        {
            get { return _maxDate; }
            set { _maxDate = value; _setting = true; try { base.MaxDate = value > DateTimePicker.MaximumDateTime ? DateTimePicker.MaximumDateTime : value; } finally { _setting = false; } ApplyFormat(); }
        }

        // An empty input holds DateTime.MinValue; any date out of the picker's range is kept but not shown.
        public new DateTime Value
        {
            get { return _value; }
            set
            {
                if (_value == value) return;
                _value = value;
                bool shown = value >= base.MinDate && value <= base.MaxDate;
                _setting = true;
                try
                {
                    ApplyFormat();
                    if (shown && base.Value != value) base.Value = value;
                    else OnValueChanged(EventArgs.Empty);
                }
                finally { _setting = false; }
            }
        }

        public object ValueObject
        {
            get { return IsEmpty ? null : (object)_value; }
            set { Value = value == null || value == DBNull.Value ? DateTime.MinValue : Convert.ToDateTime(value); }
        }

        public bool IsEmpty { get { return _value == DateTime.MinValue; } set { if (value) Value = DateTime.MinValue; } }

        protected override void OnValueChanged(EventArgs e)
        {
            if (!_setting && _value != base.Value) { _value = base.Value; ApplyFormat(); }
            base.OnValueChanged(e);
        }
    }

    public static class DateTimeGroup
    {
        public static readonly DateTime MinDateTime = new DateTime(1, 1, 1);
        public static readonly DateTime MaxDateTime = new DateTime(9999, 12, 31, 23, 59, 59);
    }

    public class MonthCalendarAdv
    {
        public MonthCalendarAdv()
        {
            BackgroundStyle = new ElementStyle();
            CommandsBackgroundStyle = new ElementStyle();
            NavigationBackgroundStyle = new ElementStyle();
        }
        public ElementStyle BackgroundStyle { get; private set; }
        public ElementStyle CommandsBackgroundStyle { get; private set; }
        public ElementStyle NavigationBackgroundStyle { get; private set; }
        public DateTime[] AnnuallyMarkedDates { get; set; } = new DateTime[0];
        public DateTime[] MarkedDates { get; set; } = new DateTime[0];
        public DateTime[] MonthlyMarkedDates { get; set; } = new DateTime[0];
        public DayOfWeek[] WeeklyMarkedDays { get; set; } = new DayOfWeek[0];
        public DateTime DisplayMonth { get; set; }
        public DayOfWeek FirstDayOfWeek { get; set; }
        public bool TodayButtonVisible { get; set; } = true;
        public bool ClearButtonVisible { get; set; }
    }

    public class MonthCalendarItem
    {
        // Caption of the calendars' Today button; set once by the application.
        public static string TodayText { get; set; } = "Today";
    }
}
