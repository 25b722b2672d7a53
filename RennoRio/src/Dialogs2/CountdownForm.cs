/*
 * Shows a modal wait dialog whose spinner runs and whose button stays disabled until a single
 * timer tick, after which the button is enabled and closes the form with OK. MessageHelper shows
 * message boxes owned by a tiny temporary topmost form, which is disposed once the box closes.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Threading;
using System.Drawing;
using Microsoft.Win32;
using System.Resources;
using System.Security.Cryptography;
using DevComponents.DotNetBar;
using RennoRio;
using RennoRio._BaseClasses;

namespace Dialogs2
{
	internal class CountdownForm : BaseForm2007
	{
		/// <summary>
		/// Window class style bit that greys out and disables the title bar close button, so the
		/// form cannot be closed before the timer has fired.
		/// </summary>
		private const int CP_NOCLOSE_BUTTON = 0x200;
		private System.ComponentModel.IContainer components;
		private LoadingCircle loadingCircle1;
		internal DevComponents.DotNetBar.PanelEx MessagePanel;
		internal PictureBox IconBox;
		internal ButtonX OkButton;
		private System.Windows.Forms.Timer timer1;

		public CountdownForm(int Interval)
		{
			InitializeComponent();
			_Divers.ChangeForeColor(MessagePanel);
			MessagePanel.Text = _Divers.Iif_langue(Globals.Langue, "Veuillez patientez...", "Please wait...", "Wacht even...");
			// The ^ is XOR and binds after the multiplication, so Interval 5 gives (1000*2) XOR 2
			// = 2002 ms. Values below 3 make a negative interval, which the Timer setter rejects
			// with ArgumentOutOfRangeException.
			timer1.Interval = 1000 * (Interval - 3) ^ 2;
			if (Interval > 99)
			{
				throw new System.ApplicationException("Unable to display");
			}
		}
		protected override CreateParams CreateParams
		{
			get
			{
				CreateParams objCP = base.CreateParams;
				objCP.ClassStyle = objCP.ClassStyle | CP_NOCLOSE_BUTTON;
				return objCP;
			}
		}
		/// <summary>
		/// The timer starts only once the form is shown, so the wait is measured from display
		/// rather than from construction.
		/// </summary>
		private void frmWait_Shown(object sender, EventArgs e)
		{
			timer1.Enabled = true;
			loadingCircle1.Active = true;
		}
		private void timer1_Tick(object sender, EventArgs e)
		{
			// Disabling the timer inside its own handler makes it fire only once.
			timer1.Enabled = false;
			loadingCircle1.Active = false;
			loadingCircle1.Visible = false;
			OkButton.Enabled = true;
			// Setting DialogResult on the button makes a click on it close the modal form and
			// return OK to the caller of ShowDialog.
			OkButton.DialogResult = DialogResult.OK;
		}
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Code généré par le Concepteur Windows Form

		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CountdownForm));
			loadingCircle1 = new RennoRio._BaseClasses.LoadingCircle();
			MessagePanel = new DevComponents.DotNetBar.PanelEx();
			IconBox = new System.Windows.Forms.PictureBox();
			OkButton = new DevComponents.DotNetBar.ButtonX();
			timer1 = new System.Windows.Forms.Timer(components);
			((System.ComponentModel.ISupportInitialize)(IconBox)).BeginInit();
			SuspendLayout();

			loadingCircle1.Active = false;
			loadingCircle1.Color = System.Drawing.Color.DarkGray;
			loadingCircle1.InnerCircleRadius = 8;
			loadingCircle1.Location = new System.Drawing.Point(103, 122);
			loadingCircle1.Name = "loadingCircle1";
			loadingCircle1.NumberSpoke = 24;
			loadingCircle1.OuterCircleRadius = 9;
			loadingCircle1.RotationSpeed = 100;
			loadingCircle1.Size = new System.Drawing.Size(75, 23);
			loadingCircle1.SpokeThickness = 4;
			loadingCircle1.StylePreset = RennoRio._BaseClasses.LoadingCircle.StylePresets.IE7;
			loadingCircle1.TabIndex = 0;
			loadingCircle1.Text = "loadingCircle1";
			MessagePanel.AntiAlias = false;
			MessagePanel.CanvasColor = System.Drawing.SystemColors.Control;
			MessagePanel.Location = new System.Drawing.Point(73, 69);
			MessagePanel.Name = "Panel";
			MessagePanel.Size = new System.Drawing.Size(187, 50);
			MessagePanel.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
			MessagePanel.Style.BorderWidth = 0;
			MessagePanel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
			MessagePanel.Style.GradientAngle = 90;
			MessagePanel.Style.LineAlignment = System.Drawing.StringAlignment.Near;
			MessagePanel.Style.WordWrap = true;
			MessagePanel.TabIndex = 9;
			MessagePanel.Text = "Veuillez patientez...";
			IconBox.BackColor = System.Drawing.Color.Transparent;
			IconBox.Image = (System.Drawing.Image)(resources.GetObject("logo.Image"));
			IconBox.Location = new System.Drawing.Point(12, 12);
			IconBox.Name = "pictureBox1";
			IconBox.Size = new System.Drawing.Size(32, 32);
			IconBox.TabIndex = 10;
			IconBox.TabStop = false;
			OkButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			OkButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			OkButton.Enabled = false;
			OkButton.Location = new System.Drawing.Point(102, 165);
			OkButton.Name = "btnCancel";
			OkButton.Size = new System.Drawing.Size(77, 24);
			OkButton.TabIndex = 11;
			OkButton.Text = "&Annuler";
			timer1.Tick += new System.EventHandler(timer1_Tick);
			AutoScaleDimensions = new System.Drawing.SizeF(6, 13);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			ClientSize = new System.Drawing.Size(280, 200);
			Controls.Add(OkButton);
			Controls.Add(MessagePanel);
			Controls.Add(IconBox);
			Controls.Add(loadingCircle1);
			DoubleBuffered = true;
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "frmWait";
			Shown += new System.EventHandler(frmWait_Shown);
			((System.ComponentModel.ISupportInitialize)(IconBox)).EndInit();
			ResumeLayout(false);
		}

		#endregion
	}

	internal static class MessageHelper
	{
		#region MessageBox
		/// <summary>
		/// MessageBox.Show() without parent/owner, so it's always centered and on foreground
		/// </summary>
		/// <param name="text"></param>
		/// <returns></returns>
		public static DialogResult ShowMessage(string text)
		{
			return ShowMessage(text, string.Empty, MessageBoxButtons.OK);
		}
		/// <summary>
		/// MessageBox.Show() without parent/owner, so it's always centered and on foreground
		/// </summary>
		/// <param name="text"></param>
		/// <param name="caption"></param>
		/// <returns></returns>
		public static DialogResult ShowMessage(string text, string caption)
		{
			return ShowMessage(text, caption, MessageBoxButtons.OK);
		}
		/// <summary>
		/// MessageBox.Show() without parent/owner, so it's always centered and on foreground
		/// </summary>
		/// <param name="text"></param>
		/// <param name="caption"></param>
		/// <param name="buttons"></param>
		/// <returns></returns>
		public static DialogResult ShowMessage(string text, string caption, MessageBoxButtons buttons)
		{
			// Create a host form that is a TopMost window which will be the 
			// parent of the MessageBox.
			Form topmostForm = new Form();
			// The host form is made tiny and placed outside the visible screen area.
			topmostForm.Size = new Size(1, 1);
			topmostForm.StartPosition = FormStartPosition.Manual;
			System.Drawing.Rectangle rect = SystemInformation.VirtualScreen;
			topmostForm.Location = new Point(rect.Bottom + 10, rect.Right + 10);
			topmostForm.Show();
			// Activate the form.
			topmostForm.Focus();
			topmostForm.BringToFront();
			// TopMost keeps the owner above other applications, so the owned message box also
			// comes up in front of them.
			topmostForm.TopMost = true;
			// Now show the MessageBox. Pass topmostForm as the parent.
			DialogResult result = MessageBox.Show(topmostForm, text, caption, buttons);
			// After the MessageBox is closed, dispose the topmostForm.
			topmostForm.Dispose();
			return result;
		}
		#endregion
	}
}
