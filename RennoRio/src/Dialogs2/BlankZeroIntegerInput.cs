using System;
using System.Windows.Forms;

namespace Dialogs2
{
    /// <summary>
    /// <para>Represents a <see cref="RennoRio._BaseClasses.BindableIntegerInput"/> control that displays a whole number.</para>
    /// </summary>
    /// <remarks>
    /// <para>When the control receives focus, the <see cref="RennoRio._BaseClasses.BindableIntegerInput.Increment"/> property is automatically set to 1.</para>
    /// <para>If the value of the control is set to 0, it is cleared.</para>
    /// <para>When the user presses the ENTER key, the Validated event is raised.</para>
    /// </remarks>
   internal class BlankZeroIntegerInput : RennoRio._BaseClasses.BindableIntegerInput
    {
        /// <summary>
        /// True only while a zero is being cleared.
        /// </summary>
        private bool isClearing;

        public BlankZeroIntegerInput()
            : base()
        {

        }

        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);

            // Set after the base call so any step assigned elsewhere is replaced with 1 on every
            // focus.
            base.Increment = 1;
        }

        protected override void OnValueChanged(EventArgs e)
        {
            base.OnValueChanged(e);

            if (!isClearing)
               {

                if (base.Value == 0)
                    {
                    isClearing = true;
                    // Setting ValueObject to null can raise another value change; the flag makes
                    // that nested call skip this block instead of clearing again.
                    base.ValueObject = null;
                    isClearing = false;
                   }
            }
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            // Character 13 is carriage return, which the ENTER key produces.
            if (e.KeyChar == 13)
            {
                OnValidated(new EventArgs());
            }
        }
    }
}
