/*
 * Gives the rest of the program one entry point to the shared UI thread held in UiThreadHost. The
 * first ShowOnUiThread call, for example through ShowHiddenWindow, creates the host with the
 * passed form as its main form. Later calls are forwarded to the host, which marshals each request
 * onto that thread. The forwarding methods do nothing while no host exists, and ThreadMainForm
 * exposes the host's main form, or null when there is none.
 */
using Dialogs2;
using RennoRio;
using System;
using System.Windows.Forms;

namespace RennoRio.ComInteropSharedThead
{
    public class Tools
    {
        // Fields
        internal static Tools Instance;
        /// <summary>
        /// Null until the first ShowOnUiThread call; ExitUiThread does not clear it.
        /// </summary>
        internal UiThreadHost uiThread;

        // Constructors
        static Tools()
        {
        }
        public Tools()
        {
        }

        public static Form ThreadInvoker
        {
            get
            {
                return ThreadMainForm;
            }
        }
        
        internal static Form ThreadMainForm
        {
            get
            {
                // Returns null when no Instance was set, no host was started, or ExitUiThread has
                // already cleared AppContext.
                if (((Instance == null) || (Instance.uiThread == null)) || (Instance.uiThread.AppContext == null))
                {
                    return null;
                }
                return Instance.uiThread.AppContext.MainForm;
            }
        }
        
        // Internals Methods
        internal void ShowHiddenWindow()
        {
            // An off-screen HiddenToolWindow used this way becomes the UI thread's main form,
            // giving Invoke a target without a visible window.
            this.ShowOnUiThread(new HiddenToolWindow(), null);
        }
        internal void ShowOnUiThread(Form form, IWin32Window owner)
        {
            if (this.uiThread == null)
            {
                // On the first call the form becomes the thread's main form and is shown by
                // Application.Run, so owner is not used.
                this.uiThread = new UiThreadHost(form);
            }
            else
            {
                this.uiThread.ShowForm(form, owner);
            }
        }
        internal void ActivateForm(Form form)
        {
            if (this.uiThread != null)
            {
                this.uiThread.ActivateForm(form);
            }
        }
        internal void FocusForm(Form form, Control control)
        {
            if (this.uiThread != null)
            {
                this.uiThread.FocusForm(form, control);
            }
        }
        internal void CloseForm(Form form)
        {
            if (this.uiThread != null)
            {
                this.uiThread.CloseForm(form);
            }
        }
        internal void DisposeForm(Form form)
        {
            if (this.uiThread != null)
            {
                this.uiThread.DisposeForm(form);
            }
        }
        internal void ExitUiThread()
        {
            if (this.uiThread != null)
            {
                // Blocks until the main form and the context are disposed on the UI thread.
                this.uiThread.ExitThread();
            }
        }
    }
}
