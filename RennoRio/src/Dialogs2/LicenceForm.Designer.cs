using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using DevComponents.DotNetBar.Metro;
using DevComponents.DotNetBar;

namespace Dialogs2 {
	internal partial class LicenceForm : MetroForm {
		#region Variables Locales

		string langue;
		bool forceAccept;
		int scrollLimit;
		bool fastBlend;
		
		RennoRio._BaseClasses.TouchableControls touchableControls;
		
		float blend;

		IContainer components;
		RennoRio._BaseClasses.Bleu bannerPicture;
		ButtonX buttonAgree;
		RennoRio._BaseClasses.RichTextBoxScroll richTextBox;
		RennoRio._BaseClasses.BlendPanel blendPanel;
		Timer blendTimer;
		PictureBox scrollHintPicture;
		ButtonX buttonCancel;

		#endregion

		internal LicenceForm(int screenX, int screenY, int screenW, int screenH, string langue, bool forceAccept, string style) {
			this.langue = langue;
			this.forceAccept = forceAccept;
			InitializeComponent();
			RennoRio._Divers.CenterFormOnScreen(this, screenX, screenY, screenW, screenH);
		}

		#region Gestionnaires d'évènements

		private void LicenceForm_Load(object sender, System.EventArgs e) {
			buttonAgree.Text = RennoRio._Divers.Iif_langue(langue, "I &Agree", "Je &Suis D'Accord", "Ich &Stimme Zu");
			buttonCancel.Text = RennoRio._Divers.Iif_langue(langue, "&Cancel", "A&nnuler", "A&bbrechen");

			if (langue == "N")
				scrollLimit = 1530;
			else if (langue == "E")
				scrollLimit = 1370;
			else if (langue == "D")
				scrollLimit = 1570;

			richTextBox.Rtf = RennoRio.Forms.Login.LoginLicenceFormStatic.LicenceText(langue);
			scrollLimit -= 100;

			if (!forceAccept) {
				this.buttonAgree.Enabled = true;
				this.buttonAgree.Text = "OK";
				buttonAgree.Image = null;
				this.buttonAgree.Size = new Size(75, 23);
				this.buttonAgree.Left = this.Width / 2 - this.buttonAgree.Width / 2;

				bannerPicture.Visible = false;

				richTextBox.Height += 17;
				this.buttonAgree.Top += 17;

				this.buttonCancel.Visible = false;
			} else {

				if (fastBlend)
					blend = 0.99f;

				blendPanel.Size = richTextBox.Size;
				blendPanel.Location = richTextBox.Location;
				richTextBox.Visible = false;
				blendPanel.Visible = true;
				blendTimer.Enabled = true;

				this.buttonAgree.Left = this.Width / 2 - this.buttonAgree.Width - 10;
				this.buttonCancel.Left = this.Width / 2 + 10;
			};

			this.ControlBox = false;
		}

		private void richTextBox_VScroll(object sender, System.EventArgs e) {
			if (buttonAgree.Enabled == true)
				return;

			int b = richTextBox.ScrollPos;

			if (b != 0)
				scrollHintPicture.Visible = false;

			if (b > scrollLimit) {
				buttonAgree.Enabled = true;
				buttonCancel.Enabled = true;
			}
		}

		private void blendTimer_Tick(object sender, System.EventArgs e) {
			blend += 0.01f;
			if (blend > 1) {
				blendTimer.Enabled = false;
				richTextBox.Visible = true;
				blendPanel.Visible = false;
				scrollHintPicture.Visible = true;
			} else {
				blendPanel.Blend = blend;
			};
		}

		private void richTextBox_Scroll(object sender, System.EventArgs e) {
			if (scrollHintPicture.Visible == true)
				scrollHintPicture.Visible = false;
		}

		#endregion

		#region Composants Dispose

		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			};

			base.Dispose(disposing);
		}

		#endregion

		#region Init Composants

		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();

			ComponentResourceManager resources = new ComponentResourceManager(typeof(LicenceForm));

			this.buttonAgree = new ButtonX();
			
			this.blendTimer = new Timer(this.components);
			this.scrollHintPicture = new PictureBox();
			this.blendPanel = new RennoRio._BaseClasses.BlendPanel();
			this.richTextBox = new RennoRio._BaseClasses.RichTextBoxScroll();
			this.bannerPicture = new RennoRio._BaseClasses.Bleu();
			this.buttonCancel = new ButtonX();
			
			((ISupportInitialize)(this.scrollHintPicture)).BeginInit();
			((ISupportInitialize)(this.bannerPicture)).BeginInit();
			this.SuspendLayout();

			this.buttonAgree.AccessibleRole = AccessibleRole.PushButton;
			this.buttonAgree.BackColor = Color.CornflowerBlue;
			this.buttonAgree.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			this.buttonAgree.DialogResult = DialogResult.OK;
			this.buttonAgree.Enabled = false;
			this.buttonAgree.Image = Resources2.agree32;
			this.buttonAgree.Location = new Point(385, 463);
			this.buttonAgree.Name = "green";
			this.buttonAgree.Size = new Size(120, 48);
			this.buttonAgree.TabIndex = 2;
			this.buttonAgree.Text = "Ich &Stimme Zu";

			this.blendTimer.Interval = 40;
			this.blendTimer.Tick += new System.EventHandler(this.blendTimer_Tick);

			this.scrollHintPicture.Image = Resources2.please_scroll_down;
			this.scrollHintPicture.Location = new Point(869, 412);
			this.scrollHintPicture.Name = "pictureBox2";
			this.scrollHintPicture.Size = new Size(16, 16);
			this.scrollHintPicture.TabIndex = 9;
			this.scrollHintPicture.TabStop = false;
			this.scrollHintPicture.Visible = false;

			this.blendPanel.Blend = 0F;
			this.blendPanel.Image1 = Resources2.Licence1;
			this.blendPanel.Image2 = Resources2.Licence2;
			this.blendPanel.Location = new Point(5, 7);
			this.blendPanel.Name = "blendedPanel1";
			this.blendPanel.Size = new Size(254, 159);
			this.blendPanel.TabIndex = 8;
			this.blendPanel.Visible = false;

			this.richTextBox.Location = new Point(5, 7);
			this.richTextBox.Name = "richTextBox1";
			this.richTextBox.ReadOnly = true;
			this.richTextBox.ScrollBars = RichTextBoxScrollBars.Vertical;
			this.richTextBox.Size = new Size(882, 443);
			this.richTextBox.TabIndex = 7;
			this.richTextBox.Text = "";
			this.richTextBox.VScroll += new System.EventHandler(this.richTextBox_VScroll);
			this.richTextBox.Scroll += new RennoRio._BaseClasses.RichTextBoxScroll.ScrollEventHandler(this.richTextBox_Scroll);

			this.bannerPicture.Image = ((Image)(resources.GetObject("pictureBox1.Image")));
			this.bannerPicture.Location = new Point(-2, 459);
			this.bannerPicture.Name = "pictureBox1";
			this.bannerPicture.Size = new Size(1102, 56);
			this.bannerPicture.SizeMode = PictureBoxSizeMode.StretchImage;
			this.bannerPicture.TabIndex = 0;
			this.bannerPicture.TabStop = false;

			this.buttonCancel.AccessibleRole = AccessibleRole.PushButton;
			this.buttonCancel.BackColor = Color.CornflowerBlue;
			this.buttonCancel.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			this.buttonCancel.DialogResult = DialogResult.Cancel;
			this.buttonCancel.Enabled = false;
			this.buttonCancel.Image = Resources2.refuse32;
			this.buttonCancel.Location = new Point(754, 463);
			this.buttonCancel.Name = "red";
			this.buttonCancel.Size = new Size(120, 48);
			this.buttonCancel.TabIndex = 10;
			this.buttonCancel.Text = "A&bbrechen";

			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(886, 515);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.scrollHintPicture);
			this.Controls.Add(this.blendPanel);
			this.Controls.Add(this.richTextBox);
			this.Controls.Add(this.buttonAgree);
			this.Controls.Add(this.bannerPicture);
			this.DoubleBuffered = true;
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.Load += new System.EventHandler(this.LicenceForm_Load);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "LoginLicenceForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.Manual;
			this.Text = "Metro ZallarelForm Demo";

			((ISupportInitialize)(this.scrollHintPicture)).EndInit();
			((ISupportInitialize)(this.bannerPicture)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion
	}
}
