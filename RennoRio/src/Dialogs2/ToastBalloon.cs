/*
 * Shows a short-lived popup, built on the DotNetBar Balloon, with the message in a large green
 * label and the title beside it, and closes it after a set delay. The constructor chooses opacity
 * and colours from the global style settings, builds the controls, and wires the Load and timer
 * handlers. Load positions the window and starts the timer. The first tick stops the timer and
 * closes the form. ShowBalloon shows a new balloon and then returns the foreground to the window
 * that was active before.
 */
using System;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using System.Drawing;

using DevComponents.DotNetBar.Metro;
using DevComponents.DotNetBar.Metro.ColorTables;
using DevComponents.DotNetBar.Rendering;
using RennoRio;
using RennoRio._BaseClasses;

namespace Dialogs2 {   
    internal class ToastBalloon : Balloon 
    {

        #region variables
        protected ReflectionImage IconImage;
        private Timer timer;
       
        
        private RennoRio._BaseClasses.LabelX txt;
   
        internal Boolean IsDismissable;
        private RennoRio._BaseClasses.LabelX txtPlus;
       
        #endregion

        #region Constructor Destructor

        public ToastBalloon(String message, String title)
        {
            #pragma warning disable 612, 618
            // Opacity is 0.75 only when the 3D theme is on and the style is neither Office2007 nor
            // Office2010; every other combination is fully opaque.
            if (Globals.Theme3DEnabled)
            {
                if (Globals.StyleName != "Office2007")
                {
                    if (Globals.StyleName != "Office2010")
                    {
                        this.Opacity = 0.75;
                    }
                    else
                    {
                        this.Opacity = 1.0;
                    }
                }
                else
                {
                    this.Opacity = 1.0;
                }
            }
            else
            {
                this.Opacity = 1.0;
            }
            // The labels exist only after this call, so the text assignments must follow it; note
            // that txtPlus receives the message and txt the title.
            InitializeComponent(); 
            txtPlus.Text = message;
            txt.Text = title;
            if (!Globals.Theme3DEnabled)
            {
                IconImage.ReflectionEnabled = false;
            }

            // This runs after InitializeComponent so that the Metro colour table overrides the
            // designer colours set there.
            if (Globals.StyleName == "Office2007" || Globals.StyleName == "Office2010")
            {
                this.IconImage.Image = Resources2.metro_euro32;

                MetroColorTable metroColorTable = DevComponents.DotNetBar.Metro.Rendering.MetroRender.GetColorTable();
                this.BackColor = metroColorTable.CanvasColor;
                this.BackColor2 = metroColorTable.CanvasColor;
                this.BorderColor = metroColorTable.BaseColor;
            }
            
            this.Load += new EventHandler(Balloon_Load);
            this.FormClosed += new FormClosedEventHandler(Balloon_FormClosed);

            // Defaults to 3 seconds; a stored value that fails to parse or is not positive keeps
            // the default.
            int timerDelay = 3;

            // On a parse failure TryParse leaves timerDelay at 0, and the check below restores 3.
            if (Globals.ParamsMap.ContainsKey(SetupVariables.DEBILANrDelaySecSavedMessagePrint))
            { Boolean Success = Int32.TryParse(Globals.ParamsMap[SetupVariables.DEBILANrDelaySecSavedMessagePrint], out timerDelay); if (!Success || timerDelay <= 0) timerDelay = 3; }

            timer = new Timer();
            // Seconds become milliseconds, so a stored "5" gives 5000.
            timer.Interval = timerDelay * 1000;
            timer.Tick += new EventHandler(OnTimerTick);
        }

        /// <summary>
        /// Returning true keeps the balloon from taking focus when it is shown.
        /// </summary>
        protected override bool ShowWithoutActivation
        {
            get { return true; }

        }
        /// <summary>
        /// The timer is not in the Controls collection, so it is disposed explicitly here.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (timer != null) timer.Dispose();
                
                if (IconImage != null) IconImage.Dispose();
                if (txtPlus != null) txtPlus.Dispose();
                
            }
            
            base.Dispose(disposing);
        }

        private void OnTimerTick(object sender, EventArgs e)
        {
            // The timer is disabled before Close so that no later tick reaches a closing form.
            timer.Enabled = false;
            this.Close();
        }

        private void InitializeComponent()
        {
            this.IconImage = new ReflectionImage();
            this.txtPlus = new RennoRio._BaseClasses.LabelX();
			this.txt = new RennoRio._BaseClasses.LabelX();
            this.SuspendLayout();
            // 
            // IconImage
            // 
            this.IconImage.BackColor = System.Drawing.Color.Transparent;
            this.IconImage.BackgroundStyle.Class = "";
            this.IconImage.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.IconImage.Image = Resources2.cash32;
            this.IconImage.Location = new System.Drawing.Point(8, -11);
            this.IconImage.Name = "reflectionImage1";
            this.IconImage.Size = new System.Drawing.Size(32, 87);
            this.IconImage.TabIndex = 0;
           
            // 
            // txtPlus
            // 
            this.txtPlus.AutoSize = true;
            this.txtPlus.BackColor = System.Drawing.Color.Transparent;
            this.txtPlus.BackgroundStyle.Class = "";
            this.txtPlus.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.txtPlus.Font = new System.Drawing.Font("Tahoma", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtPlus.ForeColor = System.Drawing.Color.Green;
            this.txtPlus.Location = new System.Drawing.Point(54, 28);
            this.txtPlus.Name = "txtPlus";
            this.txtPlus.Size = new System.Drawing.Size(146, 32);
            this.txtPlus.Style = eDotNetBarStyle.Metro;
            this.txtPlus.TabIndex = 1;
            this.txtPlus.Text = "txtPlus";
			this.txtPlus.SizeChanged += new System.EventHandler(this.txt_SizeChanged);
            // 
            // txt
            // 
            this.txt.AutoSize = true;
            this.txt.BackColor = System.Drawing.Color.Transparent;
            this.txt.BackgroundStyle.Class = "";
            this.txt.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.txt.Font = new System.Drawing.Font("Tahoma", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txt.Location = new System.Drawing.Point(206, 28);
            this.txt.Name = "txt";
            this.txt.Size = new System.Drawing.Size(55, 32);
            this.txt.Style = eDotNetBarStyle.Metro;
            this.txt.TabIndex = 2;
            this.txt.Text = "Click";
            

            this.txt.SizeChanged += new System.EventHandler(this.txt_SizeChanged);

            //
            // Balloon
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(201)))), ((int)(((byte)(217)))), ((int)(((byte)(239)))));
            this.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(101)))), ((int)(((byte)(147)))), ((int)(((byte)(207)))));
            this.CaptionFont = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.ClientSize = new System.Drawing.Size(280, 75);
            this.Controls.Add(this.txt);
            this.Controls.Add(this.txtPlus);
            this.Controls.Add(this.IconImage);
           
            this.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(76)))), ((int)(((byte)(76)))));
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "Balloon";
            this.ShowIcon = false;
            this.Style = eBallonStyle.Office2007Alert;
            this.TopMost = true;
            this.ResumeLayout(false);
            this.PerformLayout();
           
        }

        /// <summary>
        /// The countdown starts on Load rather than in the constructor. With the flag set and a
        /// main form present, Left is 10 and Top is the main form's Top plus 60; every other path
        /// places the balloon at (10, 60).
        /// </summary>
        void Balloon_Load(object sender, EventArgs e)
        {
            if (Globals.IsMajuroFlag)
            {
                if (Globals.StarterMainFormInstance != null)
                {
                    this.Left = 10;
                    this.Top = Globals.StarterMainFormInstance.Top + 60;
                }
                else
                {
                    if (Globals.ScreenHandle != IntPtr.Zero)
                    {
                        this.Location = new Point(10, 60); 
                    }
                    else
                        this.Location = new Point(10, 60);
                }
            }
            else
            {
                if (Globals.ScreenHandle != IntPtr.Zero)
                {
                    this.Location = new Point(10, 60);
                }
                else
                    this.Location = new Point(10, 60);
            }
            timer.Enabled = true;
        }

        void Balloon_FormClosed(object sender, FormClosedEventArgs e)
        {
        }

        #endregion

        #region Events

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams createParams = base.CreateParams;
                createParams.ExStyle |= 0x80; // 0x80 = Toolwindow  -->  no ALT+TAB required
                return createParams;
            }
        }

       #endregion

		#region event handlers
		
		/// <summary>
		/// This places the title 6 pixels right of the message and fits the form to both labels;
		/// with the designer sizes, 54 + 146 + 6 = 206 for txt.Left and 206 + 55 + 19 = 280 for the
		/// width.
		/// </summary>
		private void txt_SizeChanged(object sender, EventArgs e)
		{
			txt.Left = txtPlus.Left+txtPlus.Width+6;
				this.Width = txt.Left + txt.Width +19;
		}

		#endregion
        
        #region Helpers

        internal static void ShowBalloon(String message, String title)
        {
#pragma warning disable 612, 618
            // The active window is read before Show so that the same window can be put back in the
            // foreground afterwards.
            IntPtr ownerHandle = MercatorWM.WMdll.GetActiveWindow();
            ToastBalloon balloon = new ToastBalloon(message, title);
            balloon.Show();
            bool repositionSuccess = MercatorWM.WMdll.SetForegroundWindow(ownerHandle);
        }

        #endregion
    }
}
