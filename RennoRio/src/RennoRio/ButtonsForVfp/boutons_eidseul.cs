/*
 * Shows a single button whose click runs a routine named after the host form through the inherited
 * do_run. The four-argument constructor wraps the host object in a Tunnel, stores the module and
 * form name, builds the button, then runs count_buttonx, set_langue and open_config in that order.
 * The parameterless constructor uses module "Commun" and passes "Navigation" to count_buttonx.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MercatorTunnel;

namespace RennoRio.ButtonsForVfp
{
	/// <summary>
	/// Description résumée de boutons_eidseul.
	/// </summary>
	[System.ComponentModel.ToolboxItem(false)]
	public class boutons_eidseul : MercatorBoutons
	{
		string module;
		/// <summary>
		/// Variable nécessaire au concepteur.
		/// </summary>
		private System.ComponentModel.IContainer components;
		public MercatorButtonX eid;

		public boutons_eidseul(object FoxObject, string module, string formname, string langue)
		{
			TunnelObject = new Tunnel(FoxObject);
			this.module = module;
			compl_nom = this.module;
			FormName = formname;
			//
			// Requis pour la prise en charge du Concepteur Windows Forms
			//
			InitializeComponent();
			// Runs after InitializeComponent, so the eid button already exists when these
			// inherited calls run.
			count_buttonx(langue);
			set_langue(langue);
			open_config();
		}
		public boutons_eidseul()
		{
			module = "Commun";
			compl_nom = module;
			InitializeComponent();
			count_buttonx("Navigation");
		}

		#region code généré par le Concepteur de composants

		private void eid_clic(object sender, System.EventArgs e)
		{
			// Trim drops padding from the form name, so a FormName of "Clients  " gives
			// "Clientseid_clic".
			do_run(FormName.Trim()+"eid_clic");
		}

		/// <summary>
		/// Nettoyage des ressources utilisées.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
					components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(boutons_eidseul));
			eid = new MercatorButtonX();
			SuspendLayout();
			//
			// eid
			//
			eid.AccessibleRole = AccessibleRole.PushButton;
			eid.Image = Dialogs2.Resources2.eid32;
			eid.Location = new Point(0, 0);
			eid.Name = Dialogs2.StringPool.GetString(1750735);
			eid.Size = new Size(120, 48);
			eid.TabIndex = 0;
			eid.Text = Dialogs2.StringPool.GetString(1675616);
			eid.TextE = Dialogs2.StringPool.GetString(1675698);
			eid.TextN = Dialogs2.StringPool.GetString(1675657);
			eid.Click += new System.EventHandler(eid_clic);
			//
			// boutons_eidseul
			//
			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			BackgroundImage = ((Image)(resources.GetObject(Dialogs2.StringPool.GetString(2243862))));
			Controls.Add(eid);
			Name = Dialogs2.StringPool.GetString(2244828);
			Size = new Size(120, 48);
			ResumeLayout(false);
		}

		#endregion
	}
}
