/*
 * Shows a small always-on-top notice balloon with an icon and a text label, sized to its message
 * and closed by a timer after a set number of seconds. The constructor fixes opacity, colours and
 * the optional timer, and keeps the requested position. SetMessage fills the label, sizes the
 * balloon and may move the stored position inside the screen window. LoadHandler then places the
 * balloon and starts the timer, so the countdown runs from load. Closing the balloon clears
 * WaitStatic.ActiveWaitForm.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar.Controls;

using MercatorApi;
using RennoRio;
using RennoRio.Wait;

namespace Dialogs2
{
    internal class ToastBalloon2 : DevComponents.DotNetBar.Balloon
    {
        /// <summary>
        /// Win32 extended style that makes the window a tool window, which keeps it off the
        /// taskbar; it is added in CreateParams.
        /// </summary>
        private const int WS_EX_TOOLWINDOW = 0x80;

        protected ReflectionImage IconImage;
        private Point position;
        private System.Windows.Forms.Timer timer;
        internal bool KeepOpen;
        private RennoRio._BaseClasses.LabelX labelX1;

        #region Constructeur
        /// <summary>
        /// Uses a default opacity of 0.75, which still only applies when the style check in the
        /// main constructor allows it.
        /// </summary>
        public ToastBalloon2(Point position, int duration)
            : this(position, duration, 0.75)
        {
        }

        /// <summary>
        /// A duration of zero or less creates no timer, so the balloon stays open until something
        /// else closes it.
        /// </summary>
        public ToastBalloon2(Point position, int duration, double opacity)
        {
            // Partial opacity is used only with 3D theming on and the style matching neither
            // pooled style name; otherwise the balloon is fully opaque.
            if (Globals.Theme3DEnabled && Globals.StyleName != StringPool.GetString(5658) && Globals.StyleName != StringPool.GetString(5669))
                Opacity = opacity;
            else
                Opacity = 1;
            this.position = position;

            InitializeComponent();
            if (!Globals.Theme3DEnabled)
                this.IconImage.ReflectionEnabled = false;

            // Under either pooled style name, the balloon gets the wait icon and the canvas and
            // base colours of the current Metro colour table, replacing the designer colours.
            if (Globals.StyleName == StringPool.GetString(5658) || Globals.StyleName == StringPool.GetString(5669))
            {
                this.IconImage.Image = Resources2.metro_wait32;
                DevComponents.DotNetBar.Metro.ColorTables.MetroColorTable ct = DevComponents.DotNetBar.Metro.Rendering.MetroRender.GetColorTable();
                BackColor = ct.CanvasColor;
                BackColor2 = ct.CanvasColor;
                BorderColor = ct.BaseColor;

            }

            Load += new EventHandler(this.LoadHandler);
            FormClosed += new FormClosedEventHandler(this.FormClosedHandler);

            if (duration > 0)
            {
                timer = new System.Windows.Forms.Timer();
                // Duration is in seconds, so 3 gives an interval of 3000 ms; the timer is only
                // enabled in LoadHandler.
                timer.Interval = (duration * 1000);
                timer.Tick += new EventHandler(this.TimerTick);
            }
        }
        #endregion

        #region Protected

        /// <summary>
        /// Returning true lets the balloon appear without taking focus from the active window.
        /// </summary>
        protected override bool ShowWithoutActivation
        {
            get
            {
                return true;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (timer != null)
                    timer.Dispose();
                if (IconImage != null)
                    IconImage.Dispose();
                if (labelX1 != null)
                    labelX1.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Timer
        private void TimerTick(System.Object sender, System.EventArgs e)
        {
            // Stops the timer before closing so the tick cannot fire again.
            timer.Enabled = false;
            Close();
        }
        #endregion

        #region Designer

        private void InitializeComponent()
        {
            this.IconImage = new ReflectionImage();
            this.labelX1 = new RennoRio._BaseClasses.LabelX();

            this.SuspendLayout();
            // IconImage
            this.IconImage.BackColor = System.Drawing.Color.Transparent;
            this.IconImage.BackgroundStyle.Class = "";
            this.IconImage.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.IconImage.Image = ((System.Drawing.Image)(Resources2.comment32));
            this.IconImage.Location = new System.Drawing.Point(8, -11);
            this.IconImage.Name = "IconImage";
            this.IconImage.Size = new System.Drawing.Size(32, 87);
            this.IconImage.TabIndex = 0;
            // labelX1
            this.labelX1.AutoSize = true;
            this.labelX1.BackColor = Color.Transparent;
            this.labelX1.BackgroundStyle.Class = "";
            this.labelX1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX1.Location = new System.Drawing.Point(54, 28);
            this.labelX1.Name = "labelX1";
            this.labelX1.Size = new System.Drawing.Size(39, 15);
            this.labelX1.Style = DevComponents.DotNetBar.eDotNetBarStyle.Metro;
            this.labelX1.TabIndex = 1;
            this.labelX1.Text = "labelX1";
            // EffacementBalloon
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(201)))), ((int)(((byte)(217)))), ((int)(((byte)(239)))));
            this.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(101)))), ((int)(((byte)(147)))), ((int)(((byte)(207)))));
            this.CaptionFont = new System.Drawing.Font("Arial", 8F, System.Drawing.FontStyle.Bold);
            this.ClientSize = new System.Drawing.Size(280, 75);
            this.Controls.Add(this.labelX1);
            this.Controls.Add(this.IconImage);
            this.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(76)))), ((int)(((byte)(76)))));
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "EffacementdellisteBalloon";
            this.ShowIcon = false;
            this.Style = DevComponents.DotNetBar.eBallonStyle.Office2007Alert;
            this.TopMost = true;
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        #region Loading
        protected void LoadHandler(object sender, System.EventArgs e)
        {
            // The point (-9999, -9999) means no explicit position: only Top is set here, and
            // SetMessage chooses Left.
            if (this.position.X == -9999 && this.position.Y == -9999)
                Top = 60;
            else
            {
                Left = this.position.X;
                Top = this.position.Y;
            }

            if (null != timer)
                timer.Enabled = true;
        }

        private void FormClosedHandler(object sender, FormClosedEventArgs e)
        {
            WaitStatic.ActiveWaitForm = null;
        }

        #endregion

        #region CreateParams

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams p = base.CreateParams;
                p.ExStyle |= WS_EX_TOOLWINDOW;
                return p;
            }
        }
        #endregion

        #region Methodes for Access
        /// <summary>
        /// Width is the widest CRLF-separated line plus 100 px: a line measuring 42.4 px gives 142.
        /// Height is the label height plus 50, with a minimum of 75, so a 15 px label gives 75.
        /// </summary>
        public void SetMessage(String text)
        {
            int maxwidth = 0;

            labelX1.Text = text;
            using (Graphics g = CreateGraphics())
            {
                String[] substring = text.Split(new String[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                foreach (String str in substring)
                {
                    SizeF siz = g.MeasureString(str, labelX1.Font);
                    maxwidth = Api.Max(maxwidth, (int)(Math.Round(siz.Width, 0) + 100));
                }

                Width = maxwidth;
            }

            // Relies on the label's AutoSize having already resized it to the new text.
            Height = (labelX1.Height + 50 < 75) ? 75 : labelX1.Height + 50;

            // Without an explicit position, the balloon is right-aligned 10 px from the edge of
            // the main starter form, the screen window, or the primary screen, checked in that
            // order.
            if (this.position.X == -9999 && this.position.Y == -9999)
            {
                if (Globals.IsMajuroFlag && Globals.StarterMainFormInstance != null)
                {
                    Left = Globals.StarterMainFormInstance.Left + Globals.StarterMainFormInstance.Width - this.Width - 10;
                    Top = Globals.StarterMainFormInstance.Top + 60;
                }
                else if (Globals.ScreenHandle != IntPtr.Zero)
                {
                    Rectangle window = MercatorWM.WMdll.GetWindowRectangle(Globals.ScreenHandle);
                    Left = Left = window.X + window.Width - this.Width - 10;
                }
                else
                    Left = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width - this.Width - 10;
            }
            else
            {
                // An explicit position is clamped into the screen window shrunk by 10 px on each
                // side. For example, X 1800 with width 280 against an inner right edge of 1910
                // gives X 1630.
                if (Globals.ScreenHandle != IntPtr.Zero)
                {
                    Rectangle window = MercatorWM.WMdll.GetWindowRectangle(Globals.ScreenHandle);
                    window.Inflate(-10, -10);
                    if (!window.Contains(new Rectangle(this.position, Size)))
                    {
                        int x = this.position.X;
                        if (this.position.X < window.Left)
                            x = window.Left;
                        else if (this.position.X + Width > window.Left + window.Width)
                            x = (window.Left + window.Width) - Width;
                        int y = this.position.Y;
                        if (this.position.Y < window.Top)
                            y = window.Top;
                        else if (this.position.Y + Height > window.Top + window.Height)
                            y = (window.Top + window.Height) - Height;

                        // Storing the clamped point makes LoadHandler reuse it instead of the
                        // original position.
                        this.position = new Point(x, y);
                        Location = this.position;
                    }
                }
            }
        }
        #endregion
    }
}
