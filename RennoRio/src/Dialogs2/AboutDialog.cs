using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using MercatorApi;
using RennoRio;
using System.Drawing.Drawing2D;

namespace Dialogs2
{
	internal partial class AboutDialog : DevComponents.DotNetBar.Metro.MetroForm
	{
		/// <summary>
		/// Only read in btnChangerRelais_Click. Callers set these before the options button is
		/// clicked, or LicenceForm gets zeros and nulls.
		/// </summary>
		internal int DialogLeft;
		internal int DialogTop;
		internal int DialogWidth;
		internal int DialogHeight;
		internal int OwnerId;
		internal string DialogTitle;
		internal string DialogBody;
		private RennoRio._BaseClasses.TouchableControls TouchableControls1;
		private IContainer components;
		private PictureBox PictureBox2;
		internal System.Windows.Forms.Label footerLabel;
		private RennoRio._BaseClasses.TransparentLabel lblAdresseIP;
		internal RennoRio._BaseClasses.TransparentLabel licenseLabel;
		internal DevComponents.DotNetBar.ButtonX OkButton;
		internal DevComponents.DotNetBar.ButtonX OptionsButton;
		private RennoRio._BaseClasses.TransparentLabel txtClientID;
		private RennoRio._BaseClasses.TransparentLabel TransparentLabel20;
		private RennoRio._BaseClasses.TransparentLabel lblTypeUtilisation;
		private RennoRio._BaseClasses.TransparentLabel TransparentLabel21;
		internal RennoRio._BaseClasses.TransparentLabel supportLabel;
		private RennoRio._BaseClasses.TransparentLabel lblTitulaireLicence;
		private RennoRio._BaseClasses.TransparentLabel lblNomJusticeSante;
		private RennoRio._BaseClasses.TransparentLabel lblDetTypeUtilisation;
		private RennoRio._BaseClasses.TransparentLabel lblNomTypeUtilisation;
		private RennoRio._BaseClasses.TransparentLabel lblOrgPartenaire;
		internal RennoRio._BaseClasses.TransparentLabel webLabel;
		private System.Windows.Forms.LinkLabel lblCopyright;
		
		private void AboutDialog_Load(object sender, EventArgs e)
        {
			lblAdresseIP.Text = lblAdresseIP.Text + System.DateTime.Now.Year.ToString();
			if (Globals.Langue == ApiLangues.F)
			{
				// Links the first 15 characters of the link label. LinkData holds the pooled
				// string that lblCopyright_LinkClicked passes on.
				var k = lblCopyright.Links.Add(0, 15, StringPool.GetString(730550));
			}
			else if (Globals.Langue == ApiLangues.E)
			{
				var j = lblCopyright.Links.Add(0, 15, StringPool.GetString(730603));
			}
			else
			{
				// Any language other than F or E falls back to this link target.
				var i = lblCopyright.Links.Add(0, 15, StringPool.GetString(730656));
			}
			this.lblTypeUtilisation.ForeColor = Color.White;
			this.TransparentLabel20.ForeColor = Color.White;
			this.txtClientID.ForeColor = Color.White;
			this.licenseLabel.ForeColor = Color.White;
			// Unlike the other assignments here, this one differs from the designer value,
			// replacing ControlDarkDark with Gray.
			this.footerLabel.ForeColor = Color.Gray;
			this.TransparentLabel21.ForeColor = Color.White;
			this.supportLabel.ForeColor = Color.White;
			this.lblAdresseIP.ForeColor = Color.White;
			this.lblTitulaireLicence.ForeColor = Color.White;
			this.lblNomJusticeSante.ForeColor = Color.White;
			this.lblOrgPartenaire.ForeColor = Color.White;
			this.webLabel.ForeColor = Color.White;
			this.lblNomTypeUtilisation.ForeColor = Color.White;
			this.lblDetTypeUtilisation.ForeColor = Color.White;
			this.lblCopyright.ActiveLinkColor = Color.Maroon;
			this.lblCopyright.LinkColor = Color.Gray;
			// The resource key comes from the lowercased enum name; for example, ApiLangues.F
			// looks up "AccueilBanniereProduit_f".
			PictureBox2.Image = Globals.MainResourcesInstance.Image(String.Format("AccueilBanniereProduit_{0}", Globals.Langue.ToString().ToLower()));
		}
		
		
		private void lblCopyright_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
            Api.WebNavigate(e.Link.LinkData.ToString());
		}
		
		internal void ApplyStyle(string NewStyle)
		{
			_Divers.ChangeStyle(NewStyle);
			// The global style change above runs for every value; only this one style also whitens
			// the labels.
			if (NewStyle == StringPool.GetString(730732))
			{
				// Walks only the form's direct child controls, not nested ones.
				foreach (Control obj in Controls)
				{
					if (obj is System.Windows.Forms.Label || obj is DevComponents.DotNetBar.Controls.ReflectionLabel)
					{
						obj.ForeColor = Color.White;
					}
				}
				// A LinkLabel draws its link text in LinkColor rather than ForeColor, so the loop
				// above does not affect it.
				this.lblCopyright.LinkColor = Color.White;
			}
		}
		
		private void btnChangerRelais_Click(object sender, System.EventArgs e)
		{
			Close();
			LicenceForm dlg = new LicenceForm(DialogLeft, DialogTop, DialogWidth, DialogHeight, DialogTitle, false, DialogBody);
			// The dialog is owned by the window that Globals.AttachScreen returns for OwnerId.
			DialogResult Resultat = dlg.ShowDialog(Globals.AttachScreen(OwnerId));
			// A form shown with ShowDialog is not disposed on close, so it is disposed here.
			dlg.Dispose();
		}
	}
}
