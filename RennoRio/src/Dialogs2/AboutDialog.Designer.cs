using System;
using System.Drawing;
using System.Windows.Forms;

namespace Dialogs2
{
	internal partial class AboutDialog
    {
		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AboutDialog));
			this.PictureBox2 = new System.Windows.Forms.PictureBox();
			this.footerLabel = new System.Windows.Forms.Label();
			this.OkButton = new DevComponents.DotNetBar.ButtonX();
			this.OptionsButton = new DevComponents.DotNetBar.ButtonX();
			this.lblCopyright = new System.Windows.Forms.LinkLabel();
			this.lblOrgPartenaire = new RennoRio._BaseClasses.TransparentLabel();
			this.webLabel = new RennoRio._BaseClasses.TransparentLabel();
			this.lblNomTypeUtilisation = new RennoRio._BaseClasses.TransparentLabel();
			this.lblDetTypeUtilisation = new RennoRio._BaseClasses.TransparentLabel();
			this.lblNomJusticeSante = new RennoRio._BaseClasses.TransparentLabel();
			this.lblTitulaireLicence = new RennoRio._BaseClasses.TransparentLabel();
			this.lblAdresseIP = new RennoRio._BaseClasses.TransparentLabel();
			this.supportLabel = new RennoRio._BaseClasses.TransparentLabel();
			this.TransparentLabel21 = new RennoRio._BaseClasses.TransparentLabel();
			this.licenseLabel = new RennoRio._BaseClasses.TransparentLabel();
			this.txtClientID = new RennoRio._BaseClasses.TransparentLabel();
			this.TransparentLabel20 = new RennoRio._BaseClasses.TransparentLabel();
			this.lblTypeUtilisation = new RennoRio._BaseClasses.TransparentLabel();
			((System.ComponentModel.ISupportInitialize)(this.PictureBox2)).BeginInit();
			this.SuspendLayout();
			// 
			// PictureBox2
			// 
			this.PictureBox2.BackColor = System.Drawing.Color.White;
			this.PictureBox2.Image = ((System.Drawing.Image)(resources.GetObject("PictureBox2.Image")));
			this.PictureBox2.Location = new System.Drawing.Point(0, 0);
			this.PictureBox2.Name = "PictureBox2";
			this.PictureBox2.Size = new System.Drawing.Size(851, 314);
			this.PictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.PictureBox2.TabIndex = 0;
			this.PictureBox2.TabStop = false;
			// 
			// footerLabel
			// 
			this.footerLabel.BackColor = System.Drawing.Color.Transparent;
			this.footerLabel.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.footerLabel.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
			this.footerLabel.Location = new System.Drawing.Point(72, 324);
			this.footerLabel.Name = "Label6";
			this.footerLabel.Size = new System.Drawing.Size(709, 23);
			this.footerLabel.TabIndex = 17;
			this.footerLabel.Text = "©  1998-2020 Logiciel Mercator - Licence des ordonnances numériques";
			this.footerLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// OkButton
			// 
			this.OkButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.OkButton.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
			this.OkButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.OkButton.Location = new System.Drawing.Point(336, 358);
			this.OkButton.Name = "btnOK";
			this.OkButton.Size = new System.Drawing.Size(75, 23);
			this.OkButton.TabIndex = 18;
			this.OkButton.Text = "OK";
			// 
			// OptionsButton
			// 
			this.OptionsButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.OptionsButton.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
			this.OptionsButton.Location = new System.Drawing.Point(438, 358);
			this.OptionsButton.Name = "btnChangerRelais";
			this.OptionsButton.Size = new System.Drawing.Size(75, 23);
			this.OptionsButton.TabIndex = 23;
			this.OptionsButton.Text = "Changer";
			this.OptionsButton.Click += new System.EventHandler(this.btnChangerRelais_Click);
			// 
			// lblCopyright
			// 
			this.lblCopyright.ActiveLinkColor = System.Drawing.Color.Maroon;
			this.lblCopyright.AutoSize = true;
			this.lblCopyright.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblCopyright.LinkColor = System.Drawing.Color.Gray;
			this.lblCopyright.Location = new System.Drawing.Point(688, 360);
			this.lblCopyright.Name = "lblCopyright";
			this.lblCopyright.Size = new System.Drawing.Size(124, 16);
			this.lblCopyright.TabIndex = 6;
			this.lblCopyright.TabStop = true;
			this.lblCopyright.Text = "Licence Logiciel";
			this.lblCopyright.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lblCopyright_LinkClicked);
			// 
			// lblOrgPartenaire
			// 
			this.lblOrgPartenaire.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblOrgPartenaire.ForeColor = System.Drawing.Color.White;
			this.lblOrgPartenaire.Location = new System.Drawing.Point(681, 167);
			this.lblOrgPartenaire.Name = "lblOrgPartenaire";
			this.lblOrgPartenaire.Size = new System.Drawing.Size(108, 17);
			this.lblOrgPartenaire.TabIndex = 31;
			this.lblOrgPartenaire.TabStop = false;
			this.lblOrgPartenaire.Text = "Organisme(s) partenaire(s)";
			// 
			// webLabel
			// 
			this.webLabel.ForeColor = System.Drawing.Color.White;
			this.webLabel.Location = new System.Drawing.Point(704, 213);
			this.webLabel.Name = "TransparentLabel24";
			this.webLabel.Size = new System.Drawing.Size(140, 13);
			this.webLabel.TabIndex = 30;
			this.webLabel.TabStop = false;
			this.webLabel.Text = "AIDE Pharmatech Inc.";
			// 
			// lblNomTypeUtilisation
			// 
			this.lblNomTypeUtilisation.ForeColor = System.Drawing.Color.White;
			this.lblNomTypeUtilisation.Location = new System.Drawing.Point(704, 200);
			this.lblNomTypeUtilisation.Name = "lblNomTypeUtilisation";
			this.lblNomTypeUtilisation.Size = new System.Drawing.Size(81, 13);
			this.lblNomTypeUtilisation.TabIndex = 29;
			this.lblNomTypeUtilisation.TabStop = false;
			this.lblNomTypeUtilisation.Text = "Caroline Simon";
			// 
			// lblDetTypeUtilisation
			// 
			this.lblDetTypeUtilisation.ForeColor = System.Drawing.Color.White;
			this.lblDetTypeUtilisation.Location = new System.Drawing.Point(704, 187);
			this.lblDetTypeUtilisation.Name = "lblDetTypeUtilisation";
			this.lblDetTypeUtilisation.Size = new System.Drawing.Size(121, 13);
			this.lblDetTypeUtilisation.TabIndex = 28;
			this.lblDetTypeUtilisation.TabStop = false;
			this.lblDetTypeUtilisation.Text = "Préposée principale aux bénéficiaires";
			// 
			// lblNomJusticeSante
			// 
			this.lblNomJusticeSante.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblNomJusticeSante.ForeColor = System.Drawing.Color.White;
			this.lblNomJusticeSante.Location = new System.Drawing.Point(681, 95);
			this.lblNomJusticeSante.Name = "lblNomJusticeSante";
			this.lblNomJusticeSante.Size = new System.Drawing.Size(108, 17);
			this.lblNomJusticeSante.TabIndex = 26;
			this.lblNomJusticeSante.TabStop = false;
			this.lblNomJusticeSante.Text = "Justice et Santé";
			// 
			// lblTitulaireLicence
			// 
			this.lblTitulaireLicence.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblTitulaireLicence.ForeColor = System.Drawing.Color.White;
			this.lblTitulaireLicence.Location = new System.Drawing.Point(681, 16);
			this.lblTitulaireLicence.Name = "lblTitulaireLicence";
			this.lblTitulaireLicence.Size = new System.Drawing.Size(108, 17);
			this.lblTitulaireLicence.TabIndex = 25;
			this.lblTitulaireLicence.TabStop = false;
			this.lblTitulaireLicence.Text = "Caroline Simon";
			// 
			// lblAdresseIP
			// 
			this.lblAdresseIP.Font = new System.Drawing.Font("Times New Roman", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblAdresseIP.ForeColor = System.Drawing.Color.White;
			this.lblAdresseIP.Location = new System.Drawing.Point(240, 250);
			this.lblAdresseIP.Name = "lblAdresseIP";
			this.lblAdresseIP.Size = new System.Drawing.Size(178, 32);
			this.lblAdresseIP.TabIndex = 24;
			this.lblAdresseIP.TabStop = false;
			this.lblAdresseIP.Text = "";
			// 
			// supportLabel
			// 
			this.supportLabel.ForeColor = System.Drawing.Color.White;
			this.supportLabel.Location = new System.Drawing.Point(704, 139);
			this.supportLabel.Name = "lblTerminal";
			this.supportLabel.Size = new System.Drawing.Size(140, 13);
			this.supportLabel.TabIndex = 21;
			this.supportLabel.TabStop = false;
			this.supportLabel.Text = "Sans nom";
			// 
			// TransparentLabel21
			// 
			this.TransparentLabel21.ForeColor = System.Drawing.Color.White;
			this.TransparentLabel21.Location = new System.Drawing.Point(704, 126);
			this.TransparentLabel21.Name = "TransparentLabel21";
			this.TransparentLabel21.Size = new System.Drawing.Size(81, 13);
			this.TransparentLabel21.TabIndex = 20;
			this.TransparentLabel21.TabStop = false;
			this.TransparentLabel21.Text = "Terminal IP. 1";
			// 
			// licenseLabel
			// 
			this.licenseLabel.ForeColor = System.Drawing.Color.White;
			this.licenseLabel.Location = new System.Drawing.Point(704, 62);
			this.licenseLabel.Name = "txtNbDispense";
			this.licenseLabel.Size = new System.Drawing.Size(138, 13);
			this.licenseLabel.TabIndex = 11;
			this.licenseLabel.TabStop = false;
			this.licenseLabel.Text = "≤ 4  caisses enregistreuses";
			// 
			// txtClientID
			// 
			this.txtClientID.ForeColor = System.Drawing.Color.White;
			this.txtClientID.Location = new System.Drawing.Point(704, 113);
			this.txtClientID.Name = "txtClientID";
			this.txtClientID.Size = new System.Drawing.Size(90, 13);
			this.txtClientID.TabIndex = 9;
			this.txtClientID.TabStop = false;
			this.txtClientID.Text = "999999999";
			// 
			// TransparentLabel20
			// 
			this.TransparentLabel20.ForeColor = System.Drawing.Color.White;
			this.TransparentLabel20.Location = new System.Drawing.Point(704, 49);
			this.TransparentLabel20.Name = "TransparentLabel20";
			this.TransparentLabel20.Size = new System.Drawing.Size(86, 13);
			this.TransparentLabel20.TabIndex = 8;
			this.TransparentLabel20.TabStop = false;
			this.TransparentLabel20.Text = "Poste de travail";
			// 
			// lblTypeUtilisation
			// 
			this.lblTypeUtilisation.ForeColor = System.Drawing.Color.White;
			this.lblTypeUtilisation.Location = new System.Drawing.Point(704, 36);
			this.lblTypeUtilisation.Name = "lblTypeUtilisation";
			this.lblTypeUtilisation.Size = new System.Drawing.Size(108, 13);
			this.lblTypeUtilisation.TabIndex = 7;
			this.lblTypeUtilisation.TabStop = false;
			this.lblTypeUtilisation.Text = "Multipostes-intégral";
			// 
			// AboutDialog
			// 
			this.AcceptButton = this.OkButton;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(850, 392);
			this.Controls.Add(this.lblOrgPartenaire);
			this.Controls.Add(this.webLabel);
			this.Controls.Add(this.lblNomTypeUtilisation);
			this.Controls.Add(this.lblDetTypeUtilisation);
			this.Controls.Add(this.lblNomJusticeSante);
			this.Controls.Add(this.lblTitulaireLicence);
			this.Controls.Add(this.lblAdresseIP);
			this.Controls.Add(this.OptionsButton);
			this.Controls.Add(this.supportLabel);
			this.Controls.Add(this.TransparentLabel21);
			this.Controls.Add(this.OkButton);
			this.Controls.Add(this.footerLabel);
			this.Controls.Add(this.licenseLabel);
			this.Controls.Add(this.txtClientID);
			this.Controls.Add(this.TransparentLabel20);
			this.Controls.Add(this.lblTypeUtilisation);
			this.Controls.Add(this.lblCopyright);
			this.Controls.Add(this.PictureBox2);
			this.DoubleBuffered = true;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DlgInfoLogiciel";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Info – Logiciel Mercator";
			this.Load += new System.EventHandler(this.AboutDialog_Load);
			((System.ComponentModel.ISupportInitialize)(this.PictureBox2)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	}
}
