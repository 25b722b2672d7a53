using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace RennoRio.ButtonsForVfp
{
	[ToolboxItem(false)]
	public class boutons_budget:
	MercatorBoutons
	{

		private System.ComponentModel.IContainer components;
		
		public MercatorButtonX lignes;
		public TorlevikButtonItem lignesadd;
		public TorlevikButtonItem lignesinsert;
		public TorlevikButtonItem lignesremove;
		public TorlevikButtonItem lignesdelete;
		public MercatorButtonX baguette;
		public MercatorButtonX annuler;
		public MercatorButtonX valider;
		public MercatorButtonX raz;
		
		public boutons_budget()
		{
			InitializeComponent();
			count_buttonx("");
		}
		
		public boutons_budget(object FoxObject, string formname, string langue)
		{
			TunnelObject = new MercatorTunnel.Tunnel(FoxObject);
			FormName = formname;
			compl_nom = formname;
			InitializeComponent();
			count_buttonx(langue);
			set_langue(langue);
			open_config();
		}
		
		private void unelement_Click()
		{
			unexpand(lignes);
			switch ( lignes.Cmd )
			{
				case 1:
					do_run( FormName + "." + "unlignesadd" );
					break;
				case 2:
					do_run( FormName + "." + "unlignesinsert" );
					break;
				case 3:
					do_run( FormName + "." + "unlignesremove" );
					break;
				case 4:
					do_run( FormName + "." + FormName + "." + "enqdlignes");
					break;
			}
		}
		
		private void lignesadd_Click(System.Object sender, System.EventArgs e)
		{
			lignes.UpdateFromChild( lignesadd, 1);
			unelement_Click();
		}
		
		private void lignesinsert_Click(System.Object sender, System.EventArgs e)
		{
			lignes.UpdateFromChild( lignesinsert, 2);
			unelement_Click();
		}
		
		private void lignesremove_Click(System.Object sender, System.EventArgs e)
		{
			lignes.UpdateFromChild( lignesremove, 3);
			unelement_Click();
		}
		
		private void lignesdelete_Click(System.Object sender, System.EventArgs e)
		{
			lignes.UpdateFromChild( lignesdelete, 4);
			unelement_Click();
		}
		
		private void clicksurlignes(System.Object sender, System.EventArgs e)
		{
			unexpand(lignes);
			unelement_Click();
		}
		
		private void baguette_Click(System.Object sender, System.EventArgs e)
		{
			unexpand(baguette);
			do_run( FormName + "." + FormName + "." + "baguette");
		}



		private void annuler_Click(System.Object sender, System.EventArgs e)
		{
			unexpand(baguette);
			do_run( FormName + "." + FormName + "." + "cancelform");
		}
		
		
		private void TorlevikBouton_Resize(System.Object sender, System.EventArgs e)
		{
			int l = PreResize(lignes);
			int nl = 0;
			lignes.Left = nl;nl += l;
			baguette.Left = nl;nl += l;
			raz.Left = nl;nl += l;
			annuler.Left = nl;nl += l;
			valider.Left = nl;
		}

		private void valider_Click(System.Object sender, System.EventArgs e)
		{
			unexpand(baguette);
			do_run( FormName + "." + FormName + "." + "doform");
		}
		
		private void razform_Click(System.Object sender, System.EventArgs e)
		{
			unexpand(raz);
			do_run( FormName + "." + FormName + "." + "razform");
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
			this.lignes = new MercatorButtonX();
			this.lignesadd = new TorlevikButtonItem();
			this.lignesinsert = new TorlevikButtonItem();
			this.lignesremove = new TorlevikButtonItem();
			this.lignesdelete = new TorlevikButtonItem();
			this.baguette = new MercatorButtonX();
			this.annuler = new MercatorButtonX();
			this.valider = new MercatorButtonX();
			this.raz = new MercatorButtonX();
			this.SuspendLayout();
			//
			//lignes
			//
			this.lignes.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.lignes.BackColor = System.Drawing.Color.Transparent;
			this.lignes.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
			this.lignes.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lignes.Image = Dialogs2.Resources2.wadd32;
			this.lignes.Location = new System.Drawing.Point(0, 0);
			this.lignes.Name = "lignes";
			this.lignes.Size = new System.Drawing.Size(120, 48);
			this.lignes.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {this.lignesadd, this.lignesinsert, this.lignesremove, this.lignesdelete});
			this.lignes.SubItemsExpandWidth = 16;
			this.lignes.TabIndex = 0;
			this.lignes.Text = " 1 élément";
			this.lignes.Text0 = " 1 élément";
			this.lignes.TextE = " 1 elem";
			this.lignes.TextN = " 1 item";
			this.lignes.ClickInButton += new MercatorButtonX.ClickInButtonHandler(clicksurlignes);
			//
			//lignesadd
			//
			this.lignesadd.GlobalItem = false;
			this.lignesadd.Image = Dialogs2.Resources2.wadd16;
			this.lignesadd.Image32 = Dialogs2.Resources2.wadd32;
			this.lignesadd.Name = "lignesadd";
			this.lignesadd.Text = " 1 élément";
			this.lignesadd.TextE = " 1 elem";
			this.lignesadd.TextN = " 1 item";
			this.lignesadd.Click += new System.EventHandler(lignesadd_Click);
			//
			//lignesinsert
			//
			this.lignesinsert.GlobalItem = false;
			this.lignesinsert.Image = Dialogs2.Resources2.wins16;
			this.lignesinsert.Image32 = Dialogs2.Resources2.wins32;
			this.lignesinsert.Name = "lignesinsert";
			this.lignesinsert.Text = "Insérer un avant";
			this.lignesinsert.TextE = "Insert before";
			this.lignesinsert.TextN = "Insert before";
			this.lignesinsert.Click += new System.EventHandler(lignesinsert_Click);
			//
			//lignesremove
			//
			this.lignesremove.GlobalItem = false;
			this.lignesremove.Image = Dialogs2.Resources2.wrem16;
			this.lignesremove.Image32 = Dialogs2.Resources2.wrem32;
			this.lignesremove.Name = "lignesremove";
			this.lignesremove.Text = "Enlever les sélections";
			this.lignesremove.TextE = "Remove selections";
			this.lignesremove.TextN = "Remove selections";
			this.lignesremove.Click += new System.EventHandler(lignesremove_Click);
			//
			//lignesdelete
			//
			this.lignesdelete.GlobalItem = false;
			this.lignesdelete.Image = Dialogs2.Resources2.wdel16;
			this.lignesdelete.Image32 = Dialogs2.Resources2.wdel32;
			this.lignesdelete.Name = "lignesdelete";
			this.lignesdelete.Text = "Effacer les sélections";
			this.lignesdelete.TextE = "Delete selections";
			this.lignesdelete.TextN = "Delete selections";
			this.lignesdelete.Click += new System.EventHandler(lignesdelete_Click);
			//
			//baguette
			//
			this.baguette.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.baguette.BackColor = System.Drawing.Color.Transparent;
			this.baguette.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
			this.baguette.Config = false;
			this.baguette.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.baguette.Image = Dialogs2.Resources2.magic32;
			this.baguette.Location = new System.Drawing.Point(127, 0);
			this.baguette.Name = "baguette";
			this.baguette.Size = new System.Drawing.Size(120, 48);
			this.baguette.SubItemsExpandWidth = 16;
			this.baguette.TabIndex = 1;
			this.baguette.Text = "Activité";
			this.baguette.Text0 = "Work";
			this.baguette.TextE = "Work";
			this.baguette.TextN = "Work";
			this.baguette.ClickInButton += new MercatorButtonX.ClickInButtonHandler(baguette_Click);
			//
			//annuler
			//
			this.annuler.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.annuler.BackColor = System.Drawing.Color.Transparent;
			this.annuler.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
			this.annuler.Config = false;
			this.annuler.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.annuler.Image = Dialogs2.Resources2.cancelclose32;
			this.annuler.Location = new System.Drawing.Point(380, 0);
			this.annuler.Name = "annuler";
			this.annuler.Size = new System.Drawing.Size(120, 48);
			this.annuler.SubItemsExpandWidth = 16;
			this.annuler.TabIndex = 3;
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
			this.valider.Location = new System.Drawing.Point(506, 0);
			this.valider.Name = "valider";
			this.valider.Size = new System.Drawing.Size(120, 48);
			this.valider.SubItemsExpandWidth = 16;
			this.valider.TabIndex = 4;
			this.valider.Text = "Valider";
			this.valider.Text0 = "Validate";
			this.valider.TextE = "Validate";
			this.valider.TextN = "Apply";
			this.valider.ClickInButton += new MercatorButtonX.ClickInButtonHandler(valider_Click);
			//
			//raz
			//
			this.raz.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.raz.BackColor = System.Drawing.Color.Transparent;
			this.raz.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
			this.raz.Config = false;
			this.raz.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.raz.Image = Dialogs2.Resources2.poubelle32;
			this.raz.Location = new System.Drawing.Point(254, 0);
			this.raz.Name = "raz";
			this.raz.Size = new System.Drawing.Size(120, 48);
			this.raz.SubItemsExpandWidth = 16;
			this.raz.TabIndex = 2;
			this.raz.Text = "Retour paramétrage";
			this.raz.Text0 = "Retour paramétrage";
			this.raz.TextE = "Reset settings";
			this.raz.TextN = "Reset settings";
			this.raz.ClickInButton += new MercatorButtonX.ClickInButtonHandler(razform_Click);
			//
			//Barre
			//
			this.BackgroundImage = Dialogs2.Resources2.bleu;
			this.Controls.Add(this.raz);
			this.Controls.Add(this.valider);
			this.Controls.Add(this.annuler);
			this.Controls.Add(this.baguette);
			this.Controls.Add(this.lignes);
			this.Name = "barre_boutons";
			this.Size = new System.Drawing.Size(633, 48);
			this.Resize += new System.EventHandler(TorlevikBouton_Resize);
			this.ResumeLayout(false);

		}
	}
}
