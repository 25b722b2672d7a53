/*
 * Provides a masked "HH:MM" text box for a 24-hour clock time with two-digit fields. Each reader
 * (Value, ValueMinutes, OnValidating) splits Text at the colon, trims both halves and checks hours
 * 0–23 and minutes 0–59. Value returns a padded string, or a "99:99" marker for bad input, or an
 * empty string when AllowEmpty permits it. ValueMinutes returns minutes since midnight, or 0.
 * OnValidating keeps focus on invalid entries, and OnEnter selects all text when the box gains
 * focus.
 */
using System;
using System.Windows.Forms;
using DevComponents.DotNetBar.Controls;
using DevComponents.Schedule.Model;

namespace RennoRio._BaseClasses
{
    [System.ComponentModel.DesignerCategory("")]
    [System.ComponentModel.ToolboxItem(false)]
    public class HourMinTextBox : DevComponents.DotNetBar.Controls.MaskedTextBoxAdv
    {
        #region PROPERTIES
        //*******************************************************************//
        private bool _SelectAllOnEnter;
        /// <summary>
        /// Read by Value and OnValidating: when true, a fully blank time is accepted and reported
        /// as an empty string.
        /// </summary>
        private bool _AllowEmpty;
        //*******************************************************************//
        public HourMinTextBox()
        {
            _SelectAllOnEnter = true;
            this.BackgroundStyle.Class = "TextBoxBorder";
            this.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.CutCopyMaskFormat = System.Windows.Forms.MaskFormat.IncludeLiterals;
            this.InsertKeyMode = System.Windows.Forms.InsertKeyMode.Default;
            // Both text formats include literals, so Text and copied text always keep the colon
            // that every IndexOf(':') split relies on.
            this.Mask = "99:99";
            this.Style = DevComponents.DotNetBar.eDotNetBarStyle.Metro;
            this.Text = "";
            this.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.TextMaskFormat = System.Windows.Forms.MaskFormat.IncludeLiterals;
            this.ButtonClear.Visible = false;
        }
        //*******************************************************************//
        [System.ComponentModel.DefaultValue(typeof(bool), "True")]
        public bool SelectAllOnEnter
        {
            get
            {
                return _SelectAllOnEnter;
            }
            set
            {
                _SelectAllOnEnter = value;
            }
        }
        //*******************************************************************//
        public string Value
        {
            get
            {
                // Everything before the colon is the hour part and everything after it is the
                // minute part, e.g. "7 :30" gives "7 " and "30".
                string hours = this.Text.Substring(0, this.Text.IndexOf(':'));
                string mins = this.Text.Substring(this.Text.IndexOf(':') + 1, this.Text.Length - this.Text.IndexOf(':') - 1);

                // A half-filled time counts as blank; without AllowEmpty the "99:99" marker is
                // returned, which is not a valid time.
                if (hours.Trim() == "" || mins.Trim() == "")
                    return _AllowEmpty ? "" : "99:99";

                int intHours = int.Parse(hours.Trim());
                int intMins = int.Parse(mins.Trim());

                // Out-of-range input such as "24:00" or "12:75" also yields the "99:99" marker
                // rather than throwing.
                if (intMins < 0 || intMins > 59)
                    return "99:99";
                if (intHours < 0 || intHours > 23)
                    return "99:99";

                // Each half is left-padded with zeros to two characters, so "5" becomes "05".
                return hours.ToString().PadLeft(2, '0') + ":" + mins.ToString().PadLeft(2, '0');
            }
        }
        //*******************************************************************//
        public int ValueMinutes
        {
            get
            {
                string hours = this.Text.Substring(0, this.Text.IndexOf(':'));
                string mins = this.Text.Substring(this.Text.IndexOf(':') + 1, this.Text.Length - this.Text.IndexOf(':') - 1);

                if (hours.Trim() == "" || mins.Trim() == "")
                    return 0;

                int intHours = int.Parse(hours.Trim());
                int intMins = int.Parse(mins.Trim());

                if (intMins < 0 || intMins > 59)
                    return 0;
                if (intHours < 0 || intHours > 23)
                    return 0;

                // The result is hours times 60 plus minutes, e.g. "07:30" gives 450 when the
                // helper reads "07" as 7 and "30" as 30; blank or out-of-range input gave 0
                // earlier.
                return MercatorApi.Api.ValSafeInt(hours.Trim()) * 60 + MercatorApi.Api.ValSafeInt(mins.Trim());
            }
        }
        //*******************************************************************//
        public WorkTime WorkTimeValue
        {
            get
            {
                // Built from Value, so the WorkTime receives the "99:99" marker or an empty string
                // whenever Value does.
                return new WorkTime(this.Value);
            }
        }
        //*******************************************************************//
        [System.ComponentModel.Category("Behavior")]
        [System.ComponentModel.DefaultValue(false)]
        [System.ComponentModel.Description("Allow empty time and consider as an empty string")]
        public bool AllowEmpty
        {
            get { return _AllowEmpty; }
            set { _AllowEmpty = value; }
        }
        #endregion

        #region EVENTS
        //*******************************************************************//
        protected override void OnValidating(System.ComponentModel.CancelEventArgs e)
        {
            string hours = this.Text.Substring(0, this.Text.IndexOf(':'));
            string mins = this.Text.Substring(this.Text.IndexOf(':') + 1, this.Text.Length - this.Text.IndexOf(':') - 1);

            // Only a completely blank entry passes with AllowEmpty; a half-filled one falls
            // through to the next check and is rejected.
            if (_AllowEmpty && hours.Trim() == "" && mins.Trim() == "")
            {
                base.OnValidating(e);
                return;
            }

            if (hours.Trim() == "" || mins.Trim() == "")
            {
                e.Cancel = true;
                base.OnValidating(e);
                return;
            }

            // Setting e.Cancel keeps focus in the box, so a value such as "25:10" cannot be left
            // until it is corrected.
            int intH = int.Parse(hours.Trim());
            int intM = int.Parse(mins.Trim());

            if (intM < 0 || intM > 59)
                e.Cancel = true;
            if (intH < 0 || intH > 23)
                e.Cancel = true;

            base.OnValidating(e);
        }
        //*******************************************************************//
        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);

            if (_SelectAllOnEnter)
            {
                // The selection is queued with BeginInvoke so it runs after the current focus
                // message finishes; set directly here, the mouse click that gave focus could move
                // the caret and clear it.
                if (this.Text.Length > 0)
                    BeginInvoke(new MethodInvoker(() =>
                        {
                            SelectionStart = 0;
                            SelectionLength = this.Text.Length;
                        }));
            }
        }
        #endregion
    }
}
