using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace RennoRio.ButtonsForVfp
{
	[ToolboxItem(false)]
	public class boutons_cancelok:
	MercatorBoutons
	{

		private string cmdannuler;
		private string cmdvalider;
		private bool ismodal;
		private string cmdModalTimer = "";
		private System.ComponentModel.IContainer components;
		public MercatorButtonX annuler;
		public MercatorButtonX valider;

		public boutons_cancelok()
		{
			InitializeComponent();
			count_buttonx("");
		}

		public boutons_cancelok(object FoxObject, string cmd_annuler, string cmd_valider, string langue, bool ismodal, string formname)
		{
			TunnelObject = new MercatorTunnel.Tunnel(FoxObject);
			cmdannuler = cmd_annuler;
			cmdvalider = cmd_valider;
			this.ismodal = ismodal;
			DoKeyUp = !ismodal;
			FormName = formname;
			InitializeComponent();
			count_buttonx(langue);
			set_langue(langue);
		}
		private void annuler_Click(System.Object sender, System.EventArgs e)
		{
			do_run(cmdannuler, ismodal, cmdModalTimer);
		}

		private void valider_Click(System.Object sender, System.EventArgs e)
		{
			do_run(cmdvalider, ismodal, cmdModalTimer);
		}	
		
		private void TorlevikBouton_Resize(System.Object sender, System.EventArgs e)
		{
			int l = PreResize(annuler);
			int nl = 0;
			annuler.Left = nl;nl += l;
			valider.Left = nl;

		}
		
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(boutons_cancelok));
			this.annuler = new MercatorButtonX();
			this.valider = new MercatorButtonX();
			this.SuspendLayout();
			//
			//annuler
			//
			this.annuler.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.annuler.BackColor = System.Drawing.Color.Transparent;
			this.annuler.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
			this.annuler.Config = false;
			this.annuler.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.annuler.Image = Dialogs2.Resources2.cancelclose32;
			this.annuler.Location = new System.Drawing.Point(0, 0);
			this.annuler.Name = "annuler";
			this.annuler.Size = new System.Drawing.Size(120, 48);
			this.annuler.SubItemsExpandWidth = 16;
			this.annuler.TabIndex = 0;
			this.annuler.Text = "Fermer";
			this.annuler.Text0 = "Close";
			this.annuler.TextE = "Close";
			this.annuler.TextN = "Close";
			this.annuler.ClickInButton += new MercatorButtonX.ClickInButtonHandler(annuler_Click);
			//
			//valider
			//
			this.valider.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.valider.BackColor = System.Drawing.Color.Transparent;
			this.valider.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
			this.valider.Config = false;
			this.valider.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.valider.Image = Dialogs2.Resources2.saveclose32;
			this.valider.Location = new System.Drawing.Point(130, 0);
			this.valider.Name = "valider";
			this.valider.Size = new System.Drawing.Size(120, 48);
			this.valider.SubItemsExpandWidth = 16;
			this.valider.TabIndex = 1;
			this.valider.Text = "Valider";
			this.valider.Text0 = "Validate";
			this.valider.TextE = "Validate";
			this.valider.TextN = "OK";
			this.valider.ClickInButton += new MercatorButtonX.ClickInButtonHandler(valider_Click);
			//
			//BoutonsCancelOk
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackgroundImage = ((System.Drawing.Image)resources.GetObject("$this.BackgroundImage"));
			this.Controls.Add(this.valider);
			this.Controls.Add(this.annuler);
			this.Name = "BoutonsCancelOk";
			this.Size = new System.Drawing.Size(250, 48);
			this.Resize += new System.EventHandler(TorlevikBouton_Resize);
			this.ResumeLayout(false);

		}
		
		public void SetTimerForModal(string s)
		{
			cmdModalTimer = s;
		}
	}
}
