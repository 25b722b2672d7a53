/*
 * Date-time editor that sets the editor's shared culture from the global language settings
 * whenever one is constructed, ties read-only input to its drop-down and clear buttons, can show
 * dates up to 1 January 1900 as empty, and lets the + and - keys step the date by a day.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevComponents.Editors;

namespace RennoRio._BaseClasses
{
    [DesignerCategory("")]
    [ToolboxItem(false)]
    public class MercatorDateTimeInput : DevComponents.Editors.DateTimeAdv.DateTimeInput
    {
        private bool _hideJan1st1900;

        public MercatorDateTimeInput()
        {
            // CurrentCulture is static, so each new instance resets it for all instances.
            DevComponents.Editors.DateTimeAdv.DateTimeInput.CurrentCulture = _Divers.CultureFromLangue(Globals.Langue, Globals.DateMdyFlag);
            AutoAdvance = true;
        }

        [DefaultValue(typeof(bool), "False")]
        public bool ReadOnly
        {
            get
            {
                return IsInputReadOnly;
            }

            // Disabling both buttons keeps a read-only editor from changing its value through the
            // picker or the clear button.
            set
            {
                IsInputReadOnly = value;
                this.ButtonDropDown.Enabled = !value;
                this.ButtonClear.Enabled = !value;
            }
        }

        [DefaultValue(typeof(bool), "False")]
        public bool HideJan1st1900
        {
            get { return _hideJan1st1900; }
            set { _hideJan1st1900 = value; }
        }

        protected override void OnValueChanged(EventArgs e)
        {
            base.OnValueChanged(e);

            // Example: with the flag on, 1900-01-01 or any earlier value sets IsEmpty, while
            // 1900-01-02 makes it false.
            if (_hideJan1st1900)
            {
                IsEmpty = Value <= new DateTime(1900, 1, 1);
            }
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            if (!IsInputReadOnly)
            {
                // Handled keeps the key from the base editor; the bound check stops AddDays from
                // throwing at the DateTime limits, so + on the last possible day leaves the value
                // unchanged.
                if (e.KeyChar == '+')
                {
                    e.Handled = true;
                    if (Value <= DateTime.MaxValue.AddDays(-1)) { Value = Value.AddDays(1); }
                }
            }

            if (!IsInputReadOnly)
            {
                if (e.KeyChar == '-')
                {
                    e.Handled = true;
                    if (Value >= DateTime.MinValue.AddDays(1)) { Value = Value.AddDays(-1); }
                }
            }

            base.OnKeyPress(e);
        }
    }
}
