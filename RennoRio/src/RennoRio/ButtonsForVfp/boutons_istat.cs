/*
 * A strip of four host-form buttons: lignes and fichier open drop-downs of sub-items, while
 * annuler and valider act directly. Every click first collapses the button, then passes do_run a
 * command string made from FormName. A sub-item click stores its number in the parent's Cmd
 * through UpdateFromChild, then runs the same dispatch as a click on the main button. On resize
 * the buttons are placed side by side at one shared step.
 */
using System.ComponentModel;

namespace RennoRio.ButtonsForVfp
{
	[ToolboxItem(false)]
	public class boutons_istat : MercatorBoutons
	{
		/// <summary>
		/// Stays null unless the designer adds components; Dispose checks for null before disposing
		/// it.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		public MercatorButtonX lignes;
		public TorlevikButtonItem lignesadd;
		public TorlevikButtonItem lignesinsert;
		public TorlevikButtonItem lignesremove;
		public TorlevikButtonItem lignesdelete;
		public MercatorButtonX annuler;
		public MercatorButtonX valider;
		public MercatorButtonX fichier;
		public TorlevikButtonItem floppy;
		public TorlevikButtonItem email;
		/// <summary>
		/// Designer constructor: no host tunnel or form name is set, so the click commands carry no
		/// form prefix.
		/// </summary>
		public boutons_istat()
		{
			InitializeComponent();
			count_buttonx("");
		}
		/// <summary>
		/// TunnelObject and FormName are set before the controls are built, since every command
		/// string is prefixed with FormName.
		/// </summary>
		public boutons_istat(object FoxObject,string formname,string langue)
		{
			TunnelObject = new MercatorTunnel.Tunnel(FoxObject);
			FormName = formname;
			// compl_nom gets the same value as FormName.
			compl_nom=formname;
			InitializeComponent();
			count_buttonx(langue);
			set_langue(langue);
			open_config();
		}
		private void runlignes()
		{
			// The expanded drop-down is collapsed before the host command is sent.
			unexpand(lignes);
			// Cmd holds the last sub-item chosen, so clicking the main button repeats that choice;
			// a Cmd outside 1 to 4 sends nothing.
			switch (lignes.Cmd)
			{
				case 1:
					do_run(FormName+".lignes.ef_20.click(.f.)");
					break;
				case 2:
					do_run(FormName+".lignes.ef_21.click(.f.)");
					break;
				case 3:
					do_run(FormName+".lignes.ef_22.click(.f.)");
					break;
				case 4:
					// Unlike options 1 to 3, which go through the "lignes" container, option 4 is
					// sent to the container_about object nested under the doubled form name.
					do_run(FormName+"."+FormName+".container_about.ef_a.click(.f.)");
					break;
			}
		}

		private void lignesadd_Click(object sender, System.EventArgs e)
		{
			// The number given here is the Cmd value that runlignes switches on; it must match the
			// case order there.
			lignes.UpdateFromChild(lignesadd,1);
			runlignes();
		}

		private void lignesinsert_Click(object sender, System.EventArgs e)
		{
			lignes.UpdateFromChild(lignesinsert,2);
			runlignes();
		}

		private void lignesremove_Click(object sender, System.EventArgs e)
		{
			lignes.UpdateFromChild(lignesremove,3);
			runlignes();
		}

		private void lignesdelete_Click(object sender, System.EventArgs e)
		{
			lignes.UpdateFromChild(lignesdelete,4);
			runlignes();
		}

		private void lignes_ClickInButton(object sender, System.EventArgs e)
		{
			runlignes();		
		}

		private void annuler_ClickInButton(object sender, System.EventArgs e)
		{
			unexpand(annuler);
			// Like valider below, this targets the object under the doubled form name, not the
			// lignes container.
			do_run(FormName+"."+FormName+".cancel.click(.f.)");		
		}

		private void valider_ClickInButton(object sender, System.EventArgs e)
		{
			unexpand(valider);
			do_run(FormName+"."+FormName+".okay.click(.f.)");		
		}

		/// <summary>
		/// PreResize(lignes) gives the step between buttons, and each button sits one step further
		/// right, in the order lignes, fichier, annuler, valider. With a step of 126 the Left
		/// values are 0, 126, 252 and 378, which are the designer's locations.
		/// </summary>
		private void boutons_istat_Resize(object sender, System.EventArgs e)
		{
			//Redimension des boutons
			int dim = PreResize(lignes);
			int pos=0;
			lignes.Left=pos;
			pos+=dim;
			fichier.Left=pos;
			pos+=dim;
			annuler.Left=pos;
			pos+=dim;
			valider.Left=pos;
		}

		private void runfichier()
		{
			unexpand(fichier);
			// Cmd 1 sends a click to pget, and Cmd 2 names send_mail with no click suffix; any
			// other Cmd sends nothing.
			switch (fichier.Cmd)
			{
				case 1:
					do_run(FormName+"."+FormName+".pget.click(.f.)");
					break;
				case 2:
					do_run(FormName+"."+FormName+".send_mail");
					break;
			}		
		}

		private void fichier_ClickInButton(object sender, System.EventArgs e)
		{
			runfichier();	
		}

		private void floppy_Click(object sender, System.EventArgs e)
		{
			// Numbers 1 and 2 must match the cases in runfichier.
			fichier.UpdateFromChild(floppy,1);
			runfichier();
		}

		private void email_Click(object sender, System.EventArgs e)
		{
			// Choosing email sets Cmd to 2, so later clicks on fichier itself also send send_mail.
			fichier.UpdateFromChild(email,2);
			runfichier();
		}


		/// <summary> 
		/// Libérer les ressources utilisées.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Owned components are released only on an explicit dispose, and the base class is
			// always called after that.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Code généré par le Concepteur de composants
		/// <summary>
		/// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
		/// le contenu de cette méthode avec l'éditeur de code.
		/// </summary>
		private void InitializeComponent()
		{
			this.lignes = new MercatorButtonX();
			this.lignesadd = new TorlevikButtonItem();
			this.lignesinsert = new TorlevikButtonItem();
			this.lignesremove = new TorlevikButtonItem();
			this.lignesdelete = new TorlevikButtonItem();
			this.annuler = new MercatorButtonX();
			this.valider = new MercatorButtonX();
			this.fichier = new MercatorButtonX();
			this.floppy = new TorlevikButtonItem();
			this.email = new TorlevikButtonItem();
			this.SuspendLayout();
			// 
			// lignes
			// 
			this.lignes.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.lignes.BackColor = System.Drawing.Color.Transparent;
			this.lignes.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueOrb;
			this.lignes.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lignes.Image = Dialogs2.Resources2.wadd32;
			this.lignes.Location = new System.Drawing.Point(0, 0);
			this.lignes.Name = "lignes";
			this.lignes.Size = new System.Drawing.Size(120, 48);
			this.lignes.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
					this.lignesadd,
					this.lignesinsert,
					this.lignesremove,
					this.lignesdelete});
			this.lignes.SubItemsExpandWidth = 16;
			this.lignes.TabIndex = 0;
			this.lignes.Text = " ";
			this.lignes.Text0 = " ";
			this.lignes.TextE = "Anglais";
			this.lignes.TextN = "Nom du bouton";
			this.lignes.ClickInButton += new MercatorButtonX.ClickInButtonHandler(this.lignes_ClickInButton);
			// 
			// lignesadd
			// 
			this.lignesadd.GlobalItem = false;
			this.lignesadd.Image = Dialogs2.Resources2.wadd16;
			this.lignesadd.Image32 = Dialogs2.Resources2.wadd32;
			this.lignesadd.Name = "lignesadd";
			this.lignesadd.Text = " ";
			this.lignesadd.TextE = "Anglais";
			this.lignesadd.TextN = "Nom du bouton";
			this.lignesadd.Click += new System.EventHandler(this.lignesadd_Click);
			// 
			// lignesinsert
			// 
			this.lignesinsert.GlobalItem = false;
			this.lignesinsert.Image = Dialogs2.Resources2.wins16;
			this.lignesinsert.Image32 = Dialogs2.Resources2.wins32;
			this.lignesinsert.Name = "lignesinsert";
			this.lignesinsert.Text = "Libellé français";
			this.lignesinsert.TextE = "Libellé anglais";
			this.lignesinsert.TextN = "Libellé Nom Indicatif";
			this.lignesinsert.Click += new System.EventHandler(this.lignesinsert_Click);
			// 
			// lignesremove
			// 
			this.lignesremove.GlobalItem = false;
			this.lignesremove.Image = Dialogs2.Resources2.wrem16;
			this.lignesremove.Image32 = Dialogs2.Resources2.wrem32;
			this.lignesremove.Name = "lignesremove";
			this.lignesremove.Text = " ";
			this.lignesremove.TextE = "Anglais";
			this.lignesremove.TextN = "Nom du bouton";
			this.lignesremove.Click += new System.EventHandler(this.lignesremove_Click);
			// 
			// lignesdelete
			// 
			this.lignesdelete.GlobalItem = false;
			this.lignesdelete.Image = Dialogs2.Resources2.wdel16;
			this.lignesdelete.Image32 = Dialogs2.Resources2.wdel32;
			this.lignesdelete.Name = "lignesdelete";
			this.lignesdelete.Text = "Configuration...";
			this.lignesdelete.TextE = "Configuration";
			this.lignesdelete.TextN = "Paramètres";
			this.lignesdelete.Click += new System.EventHandler(this.lignesdelete_Click);
			// 
			// annuler
			// 
			this.annuler.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.annuler.BackColor = System.Drawing.Color.Transparent;
			this.annuler.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueOrb;
			this.annuler.Config = false;
			this.annuler.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.annuler.Image = Dialogs2.Resources2.cancelclose32;
			this.annuler.Location = new System.Drawing.Point(252, 0);
			this.annuler.Name = "annuler";
			this.annuler.Size = new System.Drawing.Size(120, 48);
			this.annuler.SubItemsExpandWidth = 16;
			this.annuler.TabIndex = 5;
			this.annuler.Text = "Ferme la fenêtre";
			this.annuler.Text0 = "Quitter";
			this.annuler.TextE = "Close the window";
			this.annuler.TextN = "Quit...";
			this.annuler.ClickInButton += new MercatorButtonX.ClickInButtonHandler(this.annuler_ClickInButton);
			// 
			// valider
			// 
			this.valider.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.valider.BackColor = System.Drawing.Color.Transparent;
			this.valider.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueOrb;
			this.valider.Config = false;
			this.valider.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.valider.Image = Dialogs2.Resources2.saveclose32;
			this.valider.Location = new System.Drawing.Point(378, 0);
			this.valider.Name = "valider";
			this.valider.Size = new System.Drawing.Size(120, 48);
			this.valider.SubItemsExpandWidth = 16;
			this.valider.TabIndex = 6;
			this.valider.Text = "Enregistrer la fiche";
			this.valider.Text0 = "Valider";
			this.valider.TextE = "Save";
			this.valider.TextN = "Save a file...";
			this.valider.ClickInButton += new MercatorButtonX.ClickInButtonHandler(this.valider_ClickInButton);
			// 
			// fichier
			// 
			this.fichier.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.fichier.BackColor = System.Drawing.Color.Transparent;
			this.fichier.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueOrb;
			this.fichier.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.fichier.Image = Dialogs2.Resources2.save32;
			this.fichier.Location = new System.Drawing.Point(126, 0);
			this.fichier.Name = "fichier";
			this.fichier.Size = new System.Drawing.Size(120, 48);
			this.fichier.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
					this.floppy,
					this.email});
			this.fichier.SubItemsExpandWidth = 16;
			this.fichier.TabIndex = 4;
			this.fichier.Text = "Enregistrer dans un fichier player";
			this.fichier.Text0 = "Enregistrer dans un fichier player";
			this.fichier.TextE = "Save to player file";
			this.fichier.TextN = "Enregistrer dans un fichier player";
			this.fichier.ClickInButton += new MercatorButtonX.ClickInButtonHandler(this.fichier_ClickInButton);
			// 
			// floppy
			// 
			this.floppy.GlobalItem = false;
			this.floppy.Image = Dialogs2.Resources2.save16;
			this.floppy.Image32 = Dialogs2.Resources2.save32;
			this.floppy.Name = "floppy";
			this.floppy.Text = "Enregistrer dans un fichier player";
			this.floppy.TextE = "Save to player file";
			this.floppy.TextN = "Enregistrer dans un fichier player";
			this.floppy.Click += new System.EventHandler(this.floppy_Click);
			// 
			// email
			// 
			this.email.GlobalItem = false;
			this.email.Image = Dialogs2.Resources2.mail16;
			this.email.Image32 = Dialogs2.Resources2.mail32;
			this.email.Name = "email";
			this.email.Text = "Envoi de la fiche par mail ou par fax";
			this.email.TextE = "Send document by fax or mail";
			this.email.TextN = "Envoi de la fiche par mail ou par fax";
			this.email.Click += new System.EventHandler(this.email_Click);
			// 
			// boutons_istat
			// 
			this.BackgroundImage = Dialogs2.Resources2.bleu;
			this.Controls.Add(this.fichier);
			this.Controls.Add(this.valider);
			this.Controls.Add(this.annuler);
			this.Controls.Add(this.lignes);
			this.Name = "boutons_istat";
			this.Size = new System.Drawing.Size(501, 48);
			this.Resize += new System.EventHandler(this.boutons_istat_Resize);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
