using System;
using System.Globalization;

namespace RennoRio._BaseClasses
{
    /// <summary>
    /// Week and year input, "ww/yyyy": the week must exist in that year (52 or 53 ISO weeks).
    /// </summary>
    [System.ComponentModel.DesignerCategory("")]
    [System.ComponentModel.ToolboxItem(false)]
    public class WeekYearTextBox : MonthYearTextBox
    {
        protected override int maxFirstArgument(int year)
        {
            // 28 December always falls in the last ISO week of its year.
            if (year < 1 || year > 9998) return 52;
            return ISOWeek(new DateTime(year, 12, 28));
        }

        private static int ISOWeek(DateTime date)
        {
            DayOfWeek day = CultureInfo.InvariantCulture.Calendar.GetDayOfWeek(date);
            if (day >= DayOfWeek.Monday && day <= DayOfWeek.Wednesday) date = date.AddDays(3);
            return CultureInfo.InvariantCulture.Calendar.GetWeekOfYear(date, CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Monday);
        }
    }
}
