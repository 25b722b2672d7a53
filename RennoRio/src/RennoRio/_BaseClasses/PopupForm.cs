/*
 * Base form for borderless dropdown-style popups. Creating one hides the first already-open
 * PopupForm, and a popup hides itself on leave, deactivate or Escape. CreateParams adds a drop
 * shadow and a no-activate style, and WndProc refuses activation on mouse clicks, so the window
 * that opened the popup keeps focus. PositionNearControl places the popup against a control on its
 * screen and records that control in LinkedControl, which raises LinkedControlChanged when the
 * control changes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MercatorWM; 

namespace RennoRio._BaseClasses
{
    public class PopupForm : global::System.Windows.Forms.Form
    {
        
        public PopupForm()
        {
            Form f = null;
            // Only the first PopupForm found is affected, and it is hidden rather than closed, so
            // its instance stays usable.
            foreach (Form f2 in Application.OpenForms)
            {
                if (f2 is PopupForm)
                {
                    f = f2;
                    break;
                }
            }

            if (f != null) 
                f.Hide(); // Hide old popup

            FormBorderStyle = global::System.Windows.Forms.FormBorderStyle.None;
            StartPosition = global::System.Windows.Forms.FormStartPosition.Manual;
            ShowIcon = false;
            KeyPreview = true; // Set key preview to true: so the 'Esc' key is catched without getting focus
            ShowInTaskbar = false; // Keep the popup out of the taskbar
        }

        /// <summary>
        /// Win32 message and style values used by CreateParams and WndProc.
        /// </summary>
        private const int WM_MOUSEACTIVATE = 0x0021;
        private const int MA_NOACTIVATE = 3;
        private const int CS_DROPSHADOW = 0x00020000;
        private const int WS_EX_NOACTIVATE = 0x08000000;
        private Control linkedControl;
        internal delegate void LinkedControlChangedHandler(object sender, LinkedControlChangedEventArgs e);
        internal event LinkedControlChangedHandler LinkedControlChanged;

        /// <summary>
        /// The setter raises LinkedControlChanged only when the reference differs, so assigning the
        /// same control again is silent.
        /// </summary>
        protected Control LinkedControl
        {
            get { return linkedControl; }
            set
            {
                if (linkedControl != value)
                {
                    Control oldValue = linkedControl;
                    linkedControl = value;

                    if (LinkedControlChanged != null)
                        LinkedControlChanged(this, new LinkedControlChangedEventArgs(oldValue, linkedControl));
                }
            }
        }
        bool sizeSet = false;
        Size sizeWithoutShadow;
        /// <summary>
        /// Setting this also sets Size to the same width and height and marks sizeSet.
        /// </summary>
        public Size SizeWithoutShadow
        {
            get
            {
                return sizeWithoutShadow;
            }
            set
            {
                sizeSet = true;
                sizeWithoutShadow = value;
                Size = new Size(value.Width, value.Height);
            }
        }
        #region Event Handling

        /// <summary>
        /// Popups hide rather than close, so one instance can be shown again, as
        /// MeasurementCriteriaPopup.UpdateData relies on.
        /// </summary>
        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);

            if (Visible)
                Hide();
        }

        protected override void OnDeactivate(EventArgs e)
        {
            base.OnDeactivate(e);

            if (Visible)
                Hide();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            // KeyPreview lets the form see Escape before the focused child does, and Handled stops
            // further processing.
            if (e.KeyCode == System.Windows.Forms.Keys.Escape)
            {
                e.Handled = true;

                if (Visible)
                    Hide();
            }
        }
        #endregion

        
        #region 'PositionNearControl' functionality
        /// <summary>
        /// Right-aligns the popup with the control's right edge, just below it. If the control's
        /// right edge minus the popup width would be negative, X becomes 0. Otherwise, for a
        /// control at Left 500 and Width 100 with a 219-wide popup, X = 500 - 219 + 100 = 381. X is
        /// then clamped to the working area.
        /// </summary>
        internal virtual void PositionNearControl(Control linkedControl)
        {
            // Determine the rectangle (in which to display the popup) relative to the screen.
            Rectangle controlRectangle = MercatorWM.WMdll.GetWindowRectangle(linkedControl.Handle);
            // The working area is the screen minus taskbars and docked bars.
            Rectangle screenRectangle = Screen.GetWorkingArea(linkedControl);

            // Try to show the popup at the buttom left of 'linkedControl'
            Point popupLocation = new Point(controlRectangle.Left, controlRectangle.Top + linkedControl.Height);
            
            // Perform a more detailed calculation
            if ((controlRectangle.Left + linkedControl.Width - Width) < 0)
                popupLocation.X = 0;
            else
                popupLocation.X = controlRectangle.Left - Width + linkedControl.Width + (sizeSet ? 0 : 0);

            if (popupLocation.X + Width > screenRectangle.Right)
                popupLocation.X = screenRectangle.Right - Width;
            else if (popupLocation.X < screenRectangle.Left)
                popupLocation.X = screenRectangle.Left;

            // Flips above the control if the popup would run off the bottom. With control Top 900,
            // Height 20, popup Height 314 and bottom 1040, 920 + 314 > 1040, so Y = 900 - 314 =
            // 586.
            if (popupLocation.Y + Height > screenRectangle.Bottom)
                popupLocation.Y = controlRectangle.Top - Height;

            if (popupLocation.Y < screenRectangle.Top)
                popupLocation.Y = screenRectangle.Top;

            Location = popupLocation;

            // Set last, so LinkedControlChanged handlers see the popup already moved.
            this.LinkedControl = linkedControl;
        }
        #endregion

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                // In design mode the styles are skipped and the form behaves as a normal window.
                if (!Globals.DesignModeFlag)
                {
                    cp.ClassStyle |= CS_DROPSHADOW;
                    cp.ExStyle |= WS_EX_NOACTIVATE;
                }
                return cp;
            }
        }

        #region Override 'WndProc' functionality
        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                // Answering MA_NOACTIVATE without calling the base stops a click from activating
                // the popup.
                case WM_MOUSEACTIVATE:
                    m.Result = (System.IntPtr)MA_NOACTIVATE;

                    return;
            }
            base.WndProc(ref m);
        }
        #endregion

        /// <summary>
        /// Carries the previous and new linked control. OldControl is null on the first assignment.
        /// </summary>
        internal class LinkedControlChangedEventArgs : System.EventArgs
        {
            private System.Windows.Forms.Control myOldValue;
            private System.Windows.Forms.Control myNewValue;

            public LinkedControlChangedEventArgs(global::System.Windows.Forms.Control oldValue, global::System.Windows.Forms.Control newValue)
            {
                myOldValue = oldValue;
                myNewValue = newValue;
            }

            internal global::System.Windows.Forms.Control OldControl
            {
                get { return myOldValue; }
            }

            internal global::System.Windows.Forms.Control NewControl
            {
                get { return this.myNewValue; }
            }

        }
    }
}
