/*
 * Shows and clears a single shared wait balloon, and does nothing when Api.IsWeb is true. Every
 * WaitWindow overload ends in the five-argument one, with (-9999, -9999) meaning no location and
 * 0.75 as the default opacity. The first call creates the balloon, and only then do timerSeconds
 * and opacity apply. Later calls reuse it, move it only for a real location, and replace its
 * message. WaitClear disposes it and resets the handle, so the next WaitWindow builds a fresh
 * balloon.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MercatorApi;
using MercatorWM;
using Dialogs2;

namespace RennoRio.Wait
{
    public static class WaitStatic
    {
        internal static ToastBalloon2 ActiveWaitForm = null;
        static IntPtr currentHandle = IntPtr.Zero;

        public static IntPtr CurrentHandle
        {
            get { return currentHandle; }
        }

        public static void WaitWindow(string message)
        {
            WaitWindow(message, new Point(-9999, -9999), 0, false, 0.75);
        }

        public static void WaitWindow(string message, int timerSeconds)
        {
            WaitWindow(message, new Point(-9999, -9999), timerSeconds, false, 0.75);
        }

        public static void WaitWindow(string message, int timerSeconds, bool resetFocusToActiveWindow)
        {
            WaitWindow(message, new Point(-9999, -9999), timerSeconds, resetFocusToActiveWindow);
        }

        public static void WaitWindow(string message, Point location)
        {
            WaitWindow(message, location, 0, false, 0.75);
        }

        public static void WaitWindow(string message, Point location, int timerSeconds)
        {
            WaitWindow(message, location, timerSeconds, false, 0.75);
        }

        public static void WaitWindow(string message, Point location, int timerSeconds, bool resetFocusToActiveWindow)
        {
            WaitWindow(message, location, timerSeconds, resetFocusToActiveWindow, 0.75);
        }

        public static void WaitWindow(string message, Point location, int timerSeconds, bool resetFocusToActiveWindow, double opacity)
        {
            if (Api.IsWeb)
                return;

            // The active window is read before the balloon is shown, so focus can be handed back
            // to it at the end.
            var activeWindowhandle = IntPtr.Zero;
            if (resetFocusToActiveWindow)
                activeWindowhandle = WMdll.GetActiveWindow();

            if (ActiveWaitForm == null)
                ActiveWaitForm = new ToastBalloon2(location, timerSeconds, opacity);
            else if (location.X != -9999 || location.Y != -9999)
                ActiveWaitForm.Location = location;
            ActiveWaitForm.Show();
            ActiveWaitForm.SetMessage(message);
            currentHandle = ActiveWaitForm.Handle;

            // On first display KeepOpen is set and pending messages are pumped so the balloon can
            // paint even while the caller keeps the UI thread busy; later calls only refresh it.
            if (!ActiveWaitForm.KeepOpen)
            {
                ActiveWaitForm.KeepOpen = true;
                Application.DoEvents();
            }
            else
            {
                ActiveWaitForm.Refresh();
            }

            if (resetFocusToActiveWindow)
            {
                var returnValue = WMdll.SetForegroundWindow(activeWindowhandle);
            }
        }

        public static void WaitClear()
        {
            if (Api.IsWeb)
                return;
            if (ActiveWaitForm != null)
                ActiveWaitForm.Dispose();
            // The field and handle are reset even when no balloon existed, so repeated clears are
            // harmless.
            ActiveWaitForm = null;
            currentHandle = IntPtr.Zero;
        }
    }
}
