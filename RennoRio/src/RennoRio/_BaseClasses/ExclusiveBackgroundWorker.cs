namespace RennoRio._BaseClasses
{
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Text;
    using System.Windows.Forms;

    /// <summary>
    /// Handles exceptions, creates standard message and progress bar management. For time-consuming operations requiring exclusivity.
    /// </summary>
    [DesignerCategory(""), ToolboxItem(false)]
    public class ExclusiveBackgroundWorker : BackgroundWorker
    {
        /// <summary>
        /// Main UI blocker.
        /// </summary>
        public class MainUiBlocker : Form
        {
            /// <summary>
            /// Created only when a visible window exists to centre it on; otherwise it stays null.
            /// </summary>
            private LoadingCircle loadingCircle1;

            public MainUiBlocker(Form formWhereToCenterLoadingCircle)
            {
                SuspendLayout();
                AutoScaleDimensions = new SizeF(6F, 13F);
                AutoScaleMode = AutoScaleMode.Font;
                // The 36 by 36 size matches the loading circle, so the form is just the spinner.
                ClientSize = new Size(36, 36);
                FormBorderStyle = FormBorderStyle.None;
                MaximizeBox = false;
                MinimizeBox = false;
                Name = StringTable.StringPool.GetString(989766);
                ShowIcon = false;
                ShowInTaskbar = false;
                StartPosition = FormStartPosition.Manual;

                // The spinner is built only when either the main form or the given form is on
                // screen. With both minimized or absent the blocker is still shown modally, but
                // off screen.
                if (
                        ((Globals.StarterMainFormInstance != null) && (Globals.StarterMainFormInstance.WindowState != FormWindowState.Minimized)) ||
                        ((formWhereToCenterLoadingCircle != null) && (formWhereToCenterLoadingCircle.WindowState != FormWindowState.Minimized))
                   )
                {
                    this.loadingCircle1 = new LoadingCircle();
                    loadingCircle1.Color = System.Drawing.Color.DarkGray;
                    loadingCircle1.InnerCircleRadius = 8;
                    loadingCircle1.Location = new System.Drawing.Point(0, 0);
                    loadingCircle1.Name = StringTable.StringPool.GetString(25594);
                    loadingCircle1.NumberSpoke = 24;
                    loadingCircle1.OuterCircleRadius = 9;
                    loadingCircle1.RotationSpeed = 100;
                    loadingCircle1.Size = new System.Drawing.Size(36, 36);
                    loadingCircle1.SpokeThickness = 4;
                    loadingCircle1.StylePreset = LoadingCircle.StylePresets.IE7;

                    loadingCircle1.Active = true;
                    this.Controls.Add(loadingCircle1);

                    if ((formWhereToCenterLoadingCircle != null) && (formWhereToCenterLoadingCircle.WindowState != FormWindowState.Minimized))
                    {
                        // The given form takes priority over the main form as the centring
                        // reference when it is not minimized.
                        _Divers.CenterFormOnScreen(this,
                                                   new Rectangle(formWhereToCenterLoadingCircle.Location,
                                                                 formWhereToCenterLoadingCircle.Size));
                    }
                    else
                    {
                        // Reached only when the main form is non-null and not minimized, by the
                        // outer condition.
                        _Divers.CenterFormOnScreen(this,
                                                   new Rectangle(Globals.StarterMainFormInstance.Location,
                                                                 Globals.StarterMainFormInstance.Size));
                    }

                    this.BackColor = System.Drawing.Color.White;
                    // White is both background and transparency key, so only the spinner spokes
                    // are visible around the dark grey circle.
                    this.TransparencyKey = System.Drawing.Color.White;

                    this.Load += new System.EventHandler(this.onMainUiBlocker_Load);
                }
                else
                {
                    // Placé hors de l'écran lorsqu'aucune fenêtre visible ne permet de le centrer.
                    Left = -5000;
                }

                this.Text = StringTable.StringPool.GetString(989766);
                ResumeLayout(false);
                this.Cursor = Cursors.WaitCursor;
            }

            /// <summary>
            /// Restores the client size once the form is loaded.
            /// </summary>
            /// <param name="sender">The sender.</param>
            /// <param name="e">The event arguments.</param>
            private void onMainUiBlocker_Load(object sender, EventArgs e)
            {
                // Reapplies 36 by 36 after load, in case auto-scaling or the border style changed
                // the size, then unhooks so this runs once.
                this.ClientSize = new Size(36, 36);
                this.Load -= new System.EventHandler(this.onMainUiBlocker_Load);
            }
        }
        /// <summary>
        /// Whether OnProgressChanged must perform special standard handling.
        /// </summary>
        [Flags]
        public enum StandardProgressChangedEnum
        {
            /// 0
            _none = 0,
            /// 1, Progress.ProgressIncrement(1)
            ProgressIncrement = 1,
            /// 2, RennoRio.Wait.WaitStatic.WaitWindow(e.UserState.ToString())
            WaitMessage = 2
        }

        /// <summary>
        /// Flags chosen at construction; when not _none, the built-in handler replaces any caller
        /// handler.
        /// </summary>
        private StandardProgressChangedEnum StandardProgressChangedEnumField;

        /// <summary>
        /// Whether OnRunWorkerCompleted must perform specific standard handling.
        /// </summary>
        [Flags]
        public enum StandardRunWorkerCompletedEnum
        {
            /// 0
            _none = 0,
            /// 1, Progress.ProgressDestroy()
            ProgressDestroy = 1,
            /// 2, RennoRio.Wait.WaitStatic.WaitClear()
            WaitClear = 2,
            /// 4, shows the "update achieved" message in the current language
            UpdateAchievedMessage = 4
        }

        /// <summary>
        /// Flags chosen at construction; when not _none, the built-in completion handler replaces
        /// any caller handler.
        /// </summary>
        private StandardRunWorkerCompletedEnum StandardRunWorkerCompletedEnumField;

        /// <summary>
        /// Constructor.
        /// </summary>
        public ExclusiveBackgroundWorker(DoWorkEventHandler doWorkEventHandler)
            : this(null, doWorkEventHandler, (ProgressChangedEventHandler)null, (RunWorkerCompletedEventHandler)null, StandardProgressChangedEnum._none, StandardRunWorkerCompletedEnum._none, false, null)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public ExclusiveBackgroundWorker(object argument, DoWorkEventHandler doWorkEventHandler)
            : this(argument, doWorkEventHandler, (ProgressChangedEventHandler)null, (RunWorkerCompletedEventHandler)null, StandardProgressChangedEnum._none, StandardRunWorkerCompletedEnum._none, false, null)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public ExclusiveBackgroundWorker(object argument, DoWorkEventHandler doWorkEventHandler, Form formWhereToCenterLoadingCircle)
            : this(argument, doWorkEventHandler, (ProgressChangedEventHandler)null, (RunWorkerCompletedEventHandler)null, StandardProgressChangedEnum._none, StandardRunWorkerCompletedEnum._none, false, formWhereToCenterLoadingCircle)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public ExclusiveBackgroundWorker(object argument, DoWorkEventHandler doWorkEventHandler, StandardProgressChangedEnum standardProgressChangedEnum, StandardRunWorkerCompletedEnum standardRunWorkerCompleted)
            : this(argument, doWorkEventHandler, (ProgressChangedEventHandler)null, (RunWorkerCompletedEventHandler)null, standardProgressChangedEnum, standardRunWorkerCompleted, false, null)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public ExclusiveBackgroundWorker(object argument, DoWorkEventHandler doWorkEventHandler, ProgressChangedEventHandler progressChangedEventHandler, RunWorkerCompletedEventHandler runWorkerCompletedEventHandler)
            : this(argument, doWorkEventHandler, progressChangedEventHandler, runWorkerCompletedEventHandler, StandardProgressChangedEnum._none, StandardRunWorkerCompletedEnum._none, false, null)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public ExclusiveBackgroundWorker(object argument, DoWorkEventHandler doWorkEventHandler, ProgressChangedEventHandler progressChangedEventHandler, RunWorkerCompletedEventHandler runWorkerCompletedEventHandler, Form formWhereToCenterLoadingCircle)
            : this(argument, doWorkEventHandler, progressChangedEventHandler, runWorkerCompletedEventHandler, StandardProgressChangedEnum._none, StandardRunWorkerCompletedEnum._none, false, formWhereToCenterLoadingCircle)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="argument">The argument passed to DoWork. May be null.</param>
        internal ExclusiveBackgroundWorker(object argument, DoWorkEventHandler doWorkEventHandler, ProgressChangedEventHandler progressChangedEventHandler, RunWorkerCompletedEventHandler runWorkerCompletedEventHandler, bool becomeMaster)
            : this(argument, doWorkEventHandler, progressChangedEventHandler, runWorkerCompletedEventHandler, StandardProgressChangedEnum._none, StandardRunWorkerCompletedEnum._none, becomeMaster, null)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="argument">The argument passed to DoWork. May be null.</param>
        private ExclusiveBackgroundWorker(object argument, DoWorkEventHandler doWorkEventHandler, ProgressChangedEventHandler progressChangedEventHandler, RunWorkerCompletedEventHandler runWorkerCompletedEventHandler, StandardProgressChangedEnum standardProgressChangedEnum, StandardRunWorkerCompletedEnum standardRunWorkerCompleted, bool becomeMaster, Form formWhereToCenterLoadingCircle)
        {
            this.argument = argument;
            this.formWhereToCenterLoadingCircle = formWhereToCenterLoadingCircle;

            this.StandardProgressChangedEnumField = standardProgressChangedEnum;
            // A standard mode discards the caller's progress handler: the two are never combined.
            if (this.StandardProgressChangedEnumField != StandardProgressChangedEnum._none)
            {
                this.progressChangedEventHandler = new ProgressChangedEventHandler(this.ExclusiveBackgroundWorker_ProgressChanged);
            }
            else
            {
                this.progressChangedEventHandler = progressChangedEventHandler;
            }

            this.StandardRunWorkerCompletedEnumField = standardRunWorkerCompleted;
            // A standard mode discards the caller's completion handler in the same way.
            if (this.StandardRunWorkerCompletedEnumField != StandardRunWorkerCompletedEnum._none)
            {
                this.runWorkerCompletedEventHandler = new RunWorkerCompletedEventHandler(this.ExclusiveBackgroundWorker_RunWorkerCompleted);
            }
            else
            {
                this.runWorkerCompletedEventHandler = runWorkerCompletedEventHandler;
            }

            this.doWorkEventHandler = doWorkEventHandler;

            // Runs asynchronously behind a modal blocker only when not hosted, or when asked to
            // become master, and the other flag is off; otherwise the work runs inline on the
            // calling thread.
            if ((!Globals.HostedInVfpFlag || becomeMaster) && !Globals.IsPrirotraFlag)
            {
                this.DoWork += this.doWorkEventHandler;
                if (this.progressChangedEventHandler != null)
                {
                    // Progress reporting is enabled only when a handler exists, so ReportProgress
                    // from DoWork throws otherwise.
                    this.WorkerReportsProgress = true;
                    this.ProgressChanged += this.progressChangedEventHandler;
                }
                if (this.runWorkerCompletedEventHandler != null)
                {
                    this.RunWorkerCompleted += this.runWorkerCompletedEventHandler;
                }
                // Cleared before starting so that only a stop error raised by this job is replayed
                // on completion.
                MercatorApi.Api.LastZstoperrorEventArgs = null;

                MercatorApi.Api.IsExclusiveBackgroundWorker = true;
                // Started before the blocker is shown: ShowDialog blocks this constructor until
                // OnRunWorkerCompleted closes the blocker, so the whole job finishes before the
                // constructor returns.
                this.RunWorkerAsync(argument);
                this.mainUiBlocker = new MainUiBlocker(this.formWhereToCenterLoadingCircle);

                if (formWhereToCenterLoadingCircle != null)
                {
                    if (formWhereToCenterLoadingCircle.WindowState != FormWindowState.Minimized)
                    {
                        // Owned by the given form only when it is visible; a minimized owner would
                        // hide the modal blocker.
                        this.mainUiBlocker.ShowDialog(formWhereToCenterLoadingCircle);
                    }
                    else
                    {
                        DialogResult l_DialogResult = this.mainUiBlocker.ShowDialog();
                    }
                }
                else
                {
                    DialogResult l_DialogResult = this.mainUiBlocker.ShowDialog();
                }
            }
            else
            {
                // Inline path: exceptions are not caught here, no progress handler is called, no
                // blocker is shown, and the completion handler receives the DoWork result, no error
                // and not-cancelled.
                DoWorkEventArgs l_DoWorkEventArgs = new DoWorkEventArgs(argument);
                this.doWorkEventHandler(this, l_DoWorkEventArgs);
                if (this.runWorkerCompletedEventHandler != null)
                {
                    this.runWorkerCompletedEventHandler(this, new RunWorkerCompletedEventArgs(l_DoWorkEventArgs.Result, null, false));
                }
            }
        }

        /// <summary>
        /// The main UI blocker.
        /// </summary>
        private MainUiBlocker mainUiBlocker;

        /// <summary>
        /// The error text builder.
        /// </summary>
        private StringBuilder sbError;

        /// <summary>
        /// Gets or sets the error text builder.
        /// </summary>
        public StringBuilder SbError
        {
            get { return this.sbError; }
            set { this.sbError = value; }
        }

        /// <summary>
        /// The tag.
        /// </summary>
        private object tag;

        /// <summary>
        /// Gets or sets the tag.
        /// </summary>
        /// <value>The tag.</value>
        public object Tag
        {
            get { return this.tag; }
            set { this.tag = value; }
        }

        /// <summary>
        /// The tag data set.
        /// </summary>
        private DataSet tagDataSet;

        /// <summary>
        /// Gets or sets the tag data set.
        /// </summary>
        /// <value>The tag data set.</value>
        public DataSet TagDataSet
        {
            get { return this.tagDataSet; }
            set { this.tagDataSet = value; }
        }

        /// <summary>
        /// The tag string.
        /// </summary>
        private string tagString;

        /// <summary>
        /// Gets or sets the tag string.
        /// </summary>
        /// <value>The tag string.</value>
        public string TagString
        {
            get { return this.tagString; }
            set { this.tagString = value; }
        }

        /// <summary>
        /// The tag bool.
        /// </summary>
        private bool tagBool;

        /// <summary>
        /// Gets or sets the tag bool.
        /// </summary>
        /// <value>The tag bool.</value>
        public bool TagBool
        {
            get { return this.tagBool; }
            set { this.tagBool = value; }
        }

        /// <summary>
        /// The tag int.
        /// </summary>
        private int tagInt;

        /// <summary>
        /// Gets or sets the tag int.
        /// </summary>
        /// <value>The tag int.</value>
        public int TagInt
        {
            get { return this.tagInt; }
            set { this.tagInt = value; }
        }

        /// <summary>
        /// The progress changed event handler.
        /// </summary>
        private ProgressChangedEventHandler progressChangedEventHandler;

        /// <summary>
        /// The run worker completed event handler.
        /// </summary>
        private RunWorkerCompletedEventHandler runWorkerCompletedEventHandler;

        /// <summary>
        /// The do work event handler.
        /// </summary>
        private DoWorkEventHandler doWorkEventHandler;

        /// <summary>
        /// Handles the ProgressChanged event of the BackgroundWorker control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.ComponentModel.ProgressChangedEventArgs">ProgressChangedEventArgs</see> instance containing the event data.</param>
        private void ExclusiveBackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Both flags may be set together; each is handled independently.
            if ((this.StandardProgressChangedEnumField & StandardProgressChangedEnum.ProgressIncrement) == StandardProgressChangedEnum.ProgressIncrement)
            {
                Progress.ProgressIncrement(1);
            }
            if ((this.StandardProgressChangedEnumField & StandardProgressChangedEnum.WaitMessage) == StandardProgressChangedEnum.WaitMessage)
            {
                // UserState must be non-null when WaitMessage is set, or ToString throws on the UI
                // thread.
                RennoRio.Wait.WaitStatic.WaitWindow(e.UserState.ToString());
            }
        }

        /// <summary>
        /// Handles the RunWorkerCompleted event of the BackgroundWorker control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.ComponentModel.RunWorkerCompletedEventArgs">RunWorkerCompletedEventArgs</see> instance containing the event data.</param>
        private void ExclusiveBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if ((this.StandardRunWorkerCompletedEnumField & StandardRunWorkerCompletedEnum.ProgressDestroy) == StandardRunWorkerCompletedEnum.ProgressDestroy)
            {
                Progress.ProgressDestroy();
            }
            if ((this.StandardRunWorkerCompletedEnumField & StandardRunWorkerCompletedEnum.WaitClear) == StandardRunWorkerCompletedEnum.WaitClear)
            {
                RennoRio.Wait.WaitStatic.WaitClear();
            }
            if ((this.StandardRunWorkerCompletedEnumField & StandardRunWorkerCompletedEnum.UpdateAchievedMessage) == StandardRunWorkerCompletedEnum.UpdateAchievedMessage)
            {
                // Despite the flag name, the message is shown through the stop dialog, using text
                // entry 14 in the current language.
                Dialogs.Stop(MercatorApi.Api.Iif_langue(RennoRio.Globals.Langue, 14));
            }
        }

        /// <summary>
        /// The exception thrown inside OnDoWork, null if none.
        /// </summary>
        private Exception exceptionDuringDoWork;

        /// <summary>
        /// The exception that was thrown during OnDoWork, or null if none.
        /// </summary>
        public Exception ExceptionDuringDoWork
        {
            get { return this.exceptionDuringDoWork; }
        }

        /// <summary>
        /// Handles exceptions in this thread.
        /// </summary>
        /// <param name="e">The <see cref="System.ComponentModel.DoWorkEventArgs">DoWorkEventArgs</see> instance containing the event data.</param>
        protected override void OnDoWork(DoWorkEventArgs e)
        {
            // Reset per run so a previous failure is not reported again.
            this.exceptionDuringDoWork = null;
            try
            {
                base.OnDoWork(e);
            }
            catch (Exception ex)
            {
                // Swallowed here so the exception is reported by OnRunWorkerCompleted on the UI
                // thread instead of through e.Error.
                this.exceptionDuringDoWork = ex;
            }
        }

        /// <summary>
        /// Handles exceptions in the main thread.
        /// </summary>
        /// <param name="e">The <see cref="System.ComponentModel.RunWorkerCompletedEventArgs">RunWorkerCompletedEventArgs</see> instance containing the event data.</param>
        protected override void OnRunWorkerCompleted(RunWorkerCompletedEventArgs e)
        {
            // Closing first ends the modal loop in the constructor, so the error dialogs below are
            // not hidden behind the blocker.
            this.mainUiBlocker.Close();
            MercatorApi.Api.IsExclusiveBackgroundWorker = false;
            if (this.exceptionDuringDoWork != null)
            {
                Dialogs.ShowException("", this.exceptionDuringDoWork);
            }
            if (MercatorApi.Api.LastZstoperrorEventArgs != null)
            {
                // A stop error recorded during the job is replayed here on the UI thread, then
                // cleared so it fires once.
                MercatorApi.Api.Zstoperror(MercatorApi.Api.LastZstoperrorEventArgs);
                MercatorApi.Api.LastZstoperrorEventArgs = null;
            }
            // The blocker and this worker are disposed later by a one-shot timer, not inside this
            // completion call, while the base event is still to run.
            new TimerOneShot(new EventHandler(this.timerSpaceClose_Timer), this.mainUiBlocker);
            this.mainUiBlocker = null;

            // The caller's or standard completion handler runs after the blocker is closed and
            // errors are shown.
            base.OnRunWorkerCompleted(e);

            // Detached after completion so the worker holds no handlers before it is disposed.
            this.DoWork -= this.doWorkEventHandler;
            if (this.progressChangedEventHandler != null)
            {
                this.ProgressChanged -= this.progressChangedEventHandler;
            }
            if (this.runWorkerCompletedEventHandler != null)
            {
                this.RunWorkerCompleted -= this.runWorkerCompletedEventHandler;
            }
        }

        /// <summary>
        /// Disposes the blocking layer and this worker when the one-shot timer fires.
        /// </summary>
        private void timerSpaceClose_Timer(object sender, EventArgs e)
        {
            // The timer's Tag carries the blocker, captured before the field was nulled.
            TimerOneShot l_TimerOneShot = (TimerOneShot)sender;
            ((MainUiBlocker)l_TimerOneShot.Tag).Dispose();
            this.Dispose();
        }

        /// <summary>
        /// The arguments to pass to DoWork.
        /// </summary>
        private object argument;

        /// <summary>
        /// The arguments to pass to DoWork, or null, as passed to the constructor.
        /// </summary>
        public object Argument
        {
            get { return this.argument; }
        }

        /// <summary>
        /// The form where to show the loading circle, or null, as passed to the constructor.
        /// </summary>
        private Form formWhereToCenterLoadingCircle;

        /// <summary>
        /// The form where to show the loading circle, or null, as passed to the constructor.
        /// </summary>
        public Form FormWhereToCenterLoadingCircle
        {
            get { return this.formWhereToCenterLoadingCircle; }
        }
    }
}
