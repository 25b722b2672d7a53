using System;
using System.Drawing;

namespace Dialogs2
{
	internal partial class LoginForm : DevComponents.DotNetBar.Metro.MetroForm
	{
		private bool skipAnimation = false;
		
		private string langue = "";
		
		private RennoRio._BaseClasses.TouchableControls touchableControls;
		
		private float blendLevel = 0;

		internal LoginForm(int screenX, int screenY, int screenW, int screenH, string langue, string style)
		{
			this.langue = langue;
			InitializeComponent();
			RennoRio._Divers.CenterFormOnScreen(this, screenX, screenY, screenW, screenH);
		}
		#region Windows Form Designer generated code
		
		//Required by the Windows Form Designer
	    private System.ComponentModel.IContainer components;
        
        private RennoRio._BaseClasses.Bleu bannerPicture;
		private DevComponents.DotNetBar.ButtonX connectButton;
		private RennoRio._BaseClasses.BlendPanel blendPanel;
		private System.Windows.Forms.Timer fadeTimer;
		private DevComponents.DotNetBar.ButtonX quitButton;
		
        protected override void Dispose(bool disposing)
        {
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
		//NOTE: The following procedure is required by the Windows Form Designer
		//It can be modified using the Windows Form Designer.
		//Do not modify it using the code editor.
		private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager b = new System.ComponentModel.ComponentResourceManager(typeof(LoginForm));
            this.connectButton = new DevComponents.DotNetBar.ButtonX();
            this.fadeTimer = new System.Windows.Forms.Timer(this.components);
            this.quitButton = new DevComponents.DotNetBar.ButtonX();
            this.blendPanel = new RennoRio._BaseClasses.BlendPanel();
            this.bannerPicture = new RennoRio._BaseClasses.Bleu();
            ((System.ComponentModel.ISupportInitialize)this.bannerPicture).BeginInit();
            this.SuspendLayout();
            //
            //connect
            //
            this.connectButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.connectButton.BackColor = System.Drawing.Color.CornflowerBlue;
            this.connectButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.connectButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.connectButton.Enabled = false;
            this.connectButton.Image = Resources2.agree32;
            this.connectButton.Location = new System.Drawing.Point(55, 316);
            this.connectButton.Name = "connectButton";
            this.connectButton.Size = new System.Drawing.Size(120, 48);
            this.connectButton.TabIndex = 2;
            this.connectButton.Text = "povezati";
            //
            //fadeTimer
            //
            this.fadeTimer.Interval = 10;
            this.fadeTimer.Tick += new System.EventHandler(this.fadeTimer_Tick);
            //
            //close
            //
            this.quitButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.quitButton.BackColor = System.Drawing.Color.CornflowerBlue;
            this.quitButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.quitButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.quitButton.Enabled = false;
            this.quitButton.Image = Resources2.refuse32;
            this.quitButton.Location = new System.Drawing.Point(196, 316);
            this.quitButton.Name = "quitButton";
            this.quitButton.Size = new System.Drawing.Size(120, 48);
            this.quitButton.TabIndex = 10;
            this.quitButton.Text = "izad";
            //
            //vuePrincipale
            //
            this.blendPanel.Blend = 0;
            this.blendPanel.Image1 = Resources2.Licence1;
            this.blendPanel.Image2 = Resources2.sos;
            this.blendPanel.Location = new System.Drawing.Point(6, 7);
            this.blendPanel.Name = "blendPanel";
            this.blendPanel.Size = new System.Drawing.Size(400, 300);
            this.blendPanel.TabIndex = 8;
            this.blendPanel.Visible = false;
            //
            //pictureBox1
            //
            this.bannerPicture.Image = (System.Drawing.Image)b.GetObject("c46afbfcbc578b63ded7bf88f10d6bc97.Image");
            this.bannerPicture.Location = new System.Drawing.Point(-9, 313);
            this.bannerPicture.Name = "bannerPicture";
            this.bannerPicture.Size = new System.Drawing.Size(616, 56);
            this.bannerPicture.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.bannerPicture.TabIndex = 0;
            this.bannerPicture.TabStop = false;
            //
            //LoginSosForm
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6, 13);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(410, 369);
            this.Controls.Add(this.quitButton);
            this.Controls.Add(this.blendPanel);
            this.Controls.Add(this.connectButton);
            this.Controls.Add(this.bannerPicture);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LoginSosForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Connexion";
            this.Load += new System.EventHandler(this.LoginForm_Load);
            ((System.ComponentModel.ISupportInitialize)this.bannerPicture).EndInit();
            this.ResumeLayout(false);
        }
#endregion
		private void LoginForm_Load(object sender, System.EventArgs e)
        {
            if (skipAnimation) {
                blendLevel = 0.99f;
            }
            this.connectButton.Text = RennoRio._Divers.Iif_langue(langue, "connecter", "conectar", "povezati");
            this.quitButton.Text = RennoRio._Divers.Iif_langue(langue, "quitter", "salir", "izad");

            blendPanel.Visible = true;
            fadeTimer.Enabled = true;

            connectButton.Left = Width / 2 - connectButton.Width - 10;
            quitButton.Left = Width / 2 + 10;
            this.ControlBox = false;
        }
        private void fadeTimer_Tick(object sender, System.EventArgs e)
        {
            //alphaBlending
            blendLevel = blendLevel + 0.01f;
            if (blendLevel > 1) {
                fadeTimer.Enabled = false;

                //Texte
                this.DrawMessage(RennoRio._Divers.Iif_langue(langue, "fonction non activée", "funcion no activada", "funkcija nije dostupna"));

                this.connectButton.Enabled = true;
                this.quitButton.Enabled = true;
            } else {
                blendPanel.Blend = blendLevel;
            }
        }
        private void DrawMessage(string text)
        {
            System.Drawing.StringFormat b = new System.Drawing.StringFormat();
            
            b.Alignment = System.Drawing.StringAlignment.Center;
            System.Drawing.Graphics c = blendPanel.CreateGraphics();
            using (System.Drawing.Font e = new System.Drawing.Font("Arial", 20)) {
                c.DrawString(text, e, System.Drawing.Brushes.White, new RectangleF(0, 150, 400, 150), b);
            }
        }
	}
}
