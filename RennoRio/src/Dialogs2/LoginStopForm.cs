/*
 * Shows a message dialog with a logo and one OK button, placed inside a screen rectangle given by
 * the caller. The constructor keeps that rectangle, builds the controls and centres the form in
 * it. When the auto-sized label changes size, the form widens to fit it, and under the Majuro flag
 * it is centred again. The first activation under that flag queues a one-shot timer that raises
 * the window to the top.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using DevComponents.DotNetBar.Metro;

namespace Dialogs2
{
    internal partial class LoginStopForm : MetroForm
    {
        /// <summary>
        /// Caller's screen rectangle, kept so a later label resize can centre the form again.
        /// </summary>
        private int screenX;
        private int screenY;
        private int screenW;
        private int screenH;
        /// <summary>
        /// Set on the first qualifying activation so later activations queue no further timers.
        /// </summary>
        private bool bringToTopDone;
        private System.ComponentModel.IContainer components;
        internal Label MessageLabel;
        internal ButtonX OkButton;
        private ReflectionImage logoImage;

        internal LoginStopForm(int screenX, int screenY, int screenW, int screenH)
        {
            this.screenX = screenX;
            this.screenY = screenY;
            this.screenW = screenW;
            this.screenH = screenH;
            InitializeComponent();
            // Runs after InitializeComponent, because the form's size is set by the designer
            // layout.
            RennoRio._Divers.CenterFormOnScreen(this, screenX, screenY, screenW, screenH);
        }

        /// <summary>
        /// Turns off the logo reflection when the style name begins with either of the two
        /// prefixes.
        /// </summary>
        internal void ApplyStyle(string style)
        {
            RennoRio._Divers.ChangeStyle(style);
            RennoRio._Divers.ChangeForeColor(MessageLabel);
            if (style.StartsWith(StringPool.GetString(5658)) || style.StartsWith(StringPool.GetString(5669)))
            {
                logoImage.ReflectionEnabled = false;
            }
        }

        /// <summary>
        /// Widens the form to the label's right edge plus 40 pixels and re-centres the button, so
        /// long messages fit.
        /// </summary>
        private void MessageLabel_Resize(object sender, EventArgs e)
        {
            // With the label at X 107 and 300 pixels wide, Width becomes 447 and the 75-pixel
            // button's Left becomes 186.
            Width = MessageLabel.Location.X + MessageLabel.Size.Width + 40;
            OkButton.Left = (Width - OkButton.Width) / 2;
            if (RennoRio.Globals.IsMajuroFlag)
            {
                RennoRio._Divers.CenterFormOnScreen(this, screenX, screenY, screenW, screenH);
            }
        }

        /// <summary>
        /// The bring-to-top is queued only once per form instance, and only under the Majuro flag.
        /// </summary>
        private void LoginStopForm_Activated(object sender, EventArgs e)
        {
            OkButton.Focus();
            if (!bringToTopDone && RennoRio.Globals.IsMajuroFlag)
            {
                bringToTopDone = true;
                // The raise runs later from the timer callback, not inside the Activated handler.
                new RennoRio._BaseClasses.TimerOneShot(new EventHandler(BringToTop));
            }
        }

        private void BringToTop(object sender, EventArgs e)
        {
            // Zero as the insert-after handle puts the window at the top of the z-order.
            IntPtr hwndTop = new IntPtr(0);
            // A failure of the native call is ignored, and the window keeps its z-order.
            try
            {
                // SWP_NOSIZE | SWP_NOMOVE
                MercatorWM.WMdll.SetWindowPos(Handle, hwndTop, 0, 0, 0, 0, 3u);
            }
            catch
            {
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Because the label auto-sizes and its Resize handler is attached, later text changes
        /// resize the form.
        /// </summary>
        private void InitializeComponent()
        {
            MessageLabel = new Label();
            OkButton = new ButtonX();
            logoImage = new ReflectionImage();
            SuspendLayout();
            // 
            // MessageLabel
            // 
            MessageLabel.AutoSize = true;
            MessageLabel.BackColor = Color.Transparent;
            MessageLabel.Font = new Font(StringPool.GetString(21598), 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            MessageLabel.ForeColor = SystemColors.ControlDarkDark;
            MessageLabel.Location = new Point(107, 21);
            MessageLabel.Name = StringPool.GetString(2286418);
            MessageLabel.Size = new Size(36, 15);
            MessageLabel.TabIndex = 5;
            MessageLabel.Text = StringPool.GetString(2287263);
            MessageLabel.Resize += new EventHandler(MessageLabel_Resize);
            // 
            // OkButton
            // 
            OkButton.AccessibleRole = AccessibleRole.PushButton;
            OkButton.ColorTable = eButtonColor.OrangeWithBackground;
            OkButton.DialogResult = DialogResult.OK;
            OkButton.Location = new Point(110, 98);
            OkButton.Name = StringPool.GetString(2286370);
            OkButton.Size = new Size(75, 23);
            OkButton.TabIndex = 6;
            OkButton.Text = StringPool.GetString(8863);
            // 
            // logoImage
            // 
            logoImage.BackgroundStyle.TextAlignment = eStyleTextAlignment.Center;
            logoImage.Image = Resources2.loginvert48;
            logoImage.Location = new Point(-30, -16);
            logoImage.Name = StringPool.GetString(1352811);
            logoImage.Size = new Size(128, 123);
            logoImage.TabIndex = 4;
            // 
            // LoginStopForm
            // 
            AcceptButton = OkButton;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(651, 136);
            Controls.Add(MessageLabel);
            Controls.Add(OkButton);
            Controls.Add(logoImage);
            DoubleBuffered = true;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = StringPool.GetString(2287274);
            ShowIcon = false;
            ShowInTaskbar = false;
            SizeGripStyle = SizeGripStyle.Hide;
            StartPosition = FormStartPosition.Manual;
            Activated += new EventHandler(LoginStopForm_Activated);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
