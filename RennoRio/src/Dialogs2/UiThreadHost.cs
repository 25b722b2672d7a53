/*
 * Runs a dedicated background STA thread with its own Windows Forms message loop, and lets other
 * threads show, activate, focus, close and dispose forms on it. UiThreadHost starts the thread
 * around a main form whose handle exists before Application.Run. Every later request goes through
 * that main form's Invoke, which blocks the caller until the UI thread has run it.
 * HiddenToolWindow is a borderless, taskbar-less form placed off-screen that can serve as that
 * main form. ExitThread tears the context down, after which the host can no longer marshal calls.
 */
namespace Dialogs2 {
	using System;
				using RennoRio;
			
	/// <summary>
	/// Borderless form with no icon or taskbar button, placed far outside the visible desktop so it
	/// can exist without being seen.
	/// </summary>
	internal class HiddenToolWindow : System.Windows.Forms.Form {
		private System.ComponentModel.IContainer components;

		public HiddenToolWindow() {
			InitializeComponent();
			// This position is honoured because InitializeComponent sets StartPosition to Manual;
			// otherwise Windows Forms would choose the position when the form is shown.
			Location = new System.Drawing.Point(-10000, -10000);
		}

		protected override System.Windows.Forms.CreateParams CreateParams {
			get {
				System.Windows.Forms.CreateParams createParams = base.CreateParams;
				// Adds an extra extended window style bit to the base form styles; Windows reads
				// CreateParams when the handle is created, so the bit applies from the first
				// window onward.
				createParams.ExStyle |= 128;
				return createParams;
			}
		}

		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			this.SuspendLayout();
			this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(284, 264);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "_SynchroConsole";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "_SynchroConsole";
			this.ResumeLayout(false);
		}
	}

	/// <summary>
	/// Owns one STA thread and its ApplicationContext; every public form operation is sent to that
	/// thread through AppContext.MainForm.Invoke, so AppContext and its MainForm must still be set.
	/// </summary>
	internal class UiThreadHost {
		private System.Threading.Thread thread;

		/// <summary>
		/// Stays unsignalled until RunThread has created the main form's handle, so the constructor
		/// cannot return before Invoke on that form is usable.
		/// </summary>
		private System.Threading.ManualResetEvent handleReady = new System.Threading.ManualResetEvent(false);

		internal System.Windows.Forms.ApplicationContext AppContext;

		internal UiThreadHost(System.Windows.Forms.Form mainForm) {
			if (AppContext == null) {
				AppContext = new System.Windows.Forms.ApplicationContext(mainForm);
				System.Windows.Forms.Control.CheckForIllegalCrossThreadCalls = false;

				this.thread = new System.Threading.Thread(new System.Threading.ThreadStart(this.RunThread));
				// Background, so the thread does not keep the process alive; STA, as Windows Forms
				// requires for its windows and message loop.
				this.thread.IsBackground = true;
				this.thread.SetApartmentState(System.Threading.ApartmentState.STA);
				this.thread.Start();
				// Blocks the calling thread until RunThread signals; the thread id and culture are
				// set only after that point.
				this.handleReady.WaitOne();
				// ShowForm compares against this id to decide between a direct call and Invoke.
				RennoRio.Globals.UIThreadId = this.thread.ManagedThreadId;
				this.thread.CurrentCulture = _Divers.CultureFromLangue(RennoRio.Globals.Langue, RennoRio.Globals.DateMDY);
			}
		}

		private void RunThread() {
			try {
				// Reading Handle forces the main form's window to be created on this thread, which
				// ties it to this thread's message loop for later Invoke calls.
				IntPtr handle = AppContext.MainForm.Handle;
			}
			finally {
				// Signalled in finally so the waiting constructor is released even if handle
				// creation throws.
				this.handleReady.Set();
			}
			// Shows the main form and pumps messages until the context ends, which DisposeMainForm
			// triggers.
			System.Windows.Forms.Application.Run(AppContext);
		}

		public void ShowForm(System.Windows.Forms.Form form, System.Windows.Forms.IWin32Window owner) {
			ActivateMainFormHandler activateHandler = new ActivateMainFormHandler(ActivateMainForm);
			// Activates the main form on the UI thread first; when the caller already is the UI
			// thread, Invoke runs it directly.
			object activateResult = AppContext.MainForm.Invoke(activateHandler);
			if (owner == null) {
				// With no owner, a caller already on the UI thread shows the form itself, and any
				// other thread marshals through ShowFormNoOwner.
				if (System.Threading.Thread.CurrentThread.ManagedThreadId == RennoRio.Globals.UIThreadId) {
					form.Show();
				}
				else {
					ShowFormNoOwnerHandler showHandler = new ShowFormNoOwnerHandler(ShowFormNoOwner);
					object showResult = AppContext.MainForm.Invoke(showHandler, form);
				}
			}
			else {
				if (System.Threading.Thread.CurrentThread.ManagedThreadId == RennoRio.Globals.UIThreadId) {
					form.Show(owner);
				}
				else {
					ShowFormHandler showHandler = new ShowFormHandler(ShowFormCore);
					Object showResult = AppContext.MainForm.Invoke(showHandler, new Object[] {form, owner});
				}
			}
		}

		private void ActivateMainForm() {
			AppContext.MainForm.Activate();
		}

		private void ShowFormNoOwner(System.Windows.Forms.Form form) {
			ShowFormCore(form, null);
		}

		/// <summary>
		/// Shared by both marshalled paths: a null owner gives an unowned Show, otherwise the form
		/// is shown as owned by owner.
		/// </summary>
		private void ShowFormCore(System.Windows.Forms.Form form, System.Windows.Forms.IWin32Window owner) {
			if (owner == null) {
				form.Show();
			}
			else {
				form.Show(owner);
			}
		}

		public void ActivateForm(System.Windows.Forms.Form form) {
			ActivateFormHandler handler = new ActivateFormHandler(ActivateFormCore);
			Object result = AppContext.MainForm.Invoke(handler, new Object[] {form});
		}

		private void ActivateFormCore(System.Windows.Forms.Form form) {
			form.Activate();
		}

		public void CloseForm(System.Windows.Forms.Form form) {
			CloseFormHandler handler = new CloseFormHandler(CloseFormCore);
			Object result = AppContext.MainForm.Invoke(handler, new Object[] {form});
		}

		private void CloseFormCore(System.Windows.Forms.Form form) {
			form.Close();
		}

		public void FocusForm(System.Windows.Forms.Form form, System.Windows.Forms.Control control) {
			FocusControlHandler handler = new FocusControlHandler(FocusFormCore);
			Object result = AppContext.MainForm.Invoke(handler, new Object[] {form, control});
		}

		private void FocusFormCore(System.Windows.Forms.Form form, System.Windows.Forms.Control control) {
			form.BringToFront();
			// Focus returns false when the control cannot take focus, for example when it is
			// hidden or disabled; the result is not used.
			bool focused = control.Focus();
		}

		public void DisposeForm(System.Windows.Forms.Form form) {
			DisposeFormHandler handler = new DisposeFormHandler(DisposeFormCore);
			Object result = AppContext.MainForm.Invoke(handler, new Object[] {form});
		}

		private void DisposeFormCore(System.Windows.Forms.Form form) {
			// Close raises the form's closing events first; Dispose then releases its window and
			// components.
			form.Close();
			form.Dispose();
		}

		public void ExitThread() {
			StopApplicationHandler handler = new StopApplicationHandler(DisposeMainForm);
			// Runs DisposeMainForm on the UI thread and blocks until it finishes; afterwards
			// AppContext is null, so the other Invoke-based methods of this instance can no longer
			// be called.
			Object result = AppContext.MainForm.Invoke(handler);
		}

		internal void DisposeMainForm() {
			// Fermer le formulaire principal en premier
			AppContext.MainForm.Dispose();
			// Clearing MainForm before disposing the context keeps ApplicationContext.Dispose from
			// disposing the form a second time; setting AppContext to null then makes
			// Tools.ThreadMainForm return null.
			AppContext.MainForm = null;
			AppContext.Dispose();
			AppContext = null;
		}

		internal bool IsThreadAlive() {
			return thread.IsAlive;
		}

		internal void SetCulture(System.Globalization.CultureInfo culture) {
			SetCultureHandler handler = new SetCultureHandler(SetCultureCore);
			AppContext.MainForm.Invoke(handler, new Object[] {culture});
		}

		private void SetCultureCore(System.Globalization.CultureInfo culture) {
			// Runs on the UI thread and recomputes the culture from Globals.Langue and
			// Globals.DateMDY as the constructor does, so updating those globals and then calling
			// SetCulture updates the thread.
			thread.CurrentCulture = _Divers.CultureFromLangue(RennoRio.Globals.Langue, RennoRio.Globals.DateMDY);
		}

		/// <summary>
		/// Typed delegates for Control.Invoke; the object array passed with each must match its
		/// parameter list in count and order.
		/// </summary>
		private delegate void CloseFormHandler(System.Windows.Forms.Form form);

		private delegate void ActivateFormHandler(System.Windows.Forms.Form form);

		private delegate void FocusControlHandler(System.Windows.Forms.Form form, System.Windows.Forms.Control c);

		private delegate void ShowFormNoOwnerHandler(System.Windows.Forms.Form form);

		private delegate void ActivateMainFormHandler();

		private delegate void StopApplicationHandler();

		private delegate void SetCultureHandler(System.Globalization.CultureInfo culture);

		private delegate void ShowFormHandler(System.Windows.Forms.Form form, System.Windows.Forms.IWin32Window owner);

		private delegate void DisposeFormHandler(System.Windows.Forms.Form form);
	}
}
