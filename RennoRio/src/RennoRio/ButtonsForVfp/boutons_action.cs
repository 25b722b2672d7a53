/*
 * Shows a strip of three action buttons: move, cancel and finish. Their clicks run commands built
 * as FormName plus a suffix through do_run. The move button holds Up and down sub-items. Choosing
 * one passes code 1 or 2 to the move button and then dispatches, while a click on the main face
 * dispatches on the code the button currently holds. The Resize handler lines the buttons up side
 * by side, and replace_validate_by_unlock makes the finish button send an unlock command instead.
 */
namespace RennoRio.ButtonsForVfp
{
	/// <summary>Classe <code>boutons_action</code> héritant de <see cref="RennoRio.ButtonsForVfp.MercatorBoutons"/> permettant d'afficher des boutons d'action.</summary>
	[System.ComponentModel.ToolboxItem(false)]
	public class boutons_action : RennoRio.ButtonsForVfp.MercatorBoutons
	{
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// The buttons are public fields so the host can reach them directly, as
		/// replace_validate_by_unlock does with valider.
		/// </summary>
		public RennoRio.ButtonsForVfp.MercatorButtonX annuler;
		public RennoRio.ButtonsForVfp.MercatorButtonX valider;
		public RennoRio.ButtonsForVfp.MercatorButtonX updown;
		/// <summary>
		/// Up and down are not placed on the control; InitializeComponent_ adds them as sub-items
		/// of updown.
		/// </summary>
		public RennoRio.ButtonsForVfp.TorlevikButtonItem down;
		public RennoRio.ButtonsForVfp.TorlevikButtonItem Up;

		#region Constructeurs
		/// <summary>Constructeur par defaut.</summary>
		public boutons_action()
		{
			// This constructor sets no tunnel or form name and applies no language or
			// configuration; it only builds the buttons and calls count_buttonx.
			InitializeComponent_();
			count_buttonx(StringTable.StringPool.GetString(10194));
		}
		/// <summary>Constructeur prenant comme arguments les variables VFP.</summary>
		/// <param name="FoxObject">object représentant le formulaire parent, passage par défaut pour le tunnel vfp <code>.NULL.</code></param>
		/// <param name="langue">langue du contrôle.</param>
		/// <param name="formname">nom du formulaire, préfixe des traitements exécutés par les boutons.</param>
		public boutons_action(object FoxObject, string langue, string formname)
		{
			// FormName becomes the prefix of every command the handlers run; with formname "F", a
			// cancel click runs "F.ON_ABT".
			TunnelObject = new MercatorTunnel.Tunnel(FoxObject);
			FormName = formname;
			InitializeComponent_();
			count_buttonx(StringTable.StringPool.GetString(12464));
			// Language and configuration are applied only after InitializeComponent_ has created
			// the buttons they act on.
			set_langue(langue);
			open_config();
		}
		#endregion Constructeurs

		#region Handlers
		void annuler_ClickInButton(object sender, System.EventArgs e)
		{
			do_run(FormName + "." + 
				"ON_ABT");
		}
		void valider_ClickInButton(object sender, System.EventArgs e) 
		{
			do_run(FormName + "." + 
				"ON_VAL");
		}
		/// <summary>
		/// Collapses the move button, then maps its Cmd value: 1 runs ON_UP, 2 runs ON_DOWN, and
		/// any other value runs nothing.
		/// </summary>
		void updown_Move()
		{
			unexpand(updown);
			switch(updown.Cmd)
			{
				case 1:
					do_run(FormName + "." + 
							"ON_UP");
					break;
				case 2:
					do_run(FormName + "." + 
							"ON_DOWN");
					break;
			}
		}
		void up_Click(object sender, System.EventArgs e)
		{
			// Passes code 1, the value updown_Move maps to ON_UP, together with the chosen item
			// before dispatching.
			updown.UpdateFromChild(Up, 1);
			updown_Move();
		}
		void down_Click(object sender, System.EventArgs e)
		{
			// Passes code 2, which updown_Move maps to ON_DOWN.
			updown.UpdateFromChild(down, 2);
			updown_Move();
		}
		void updown_ClickInButton(object sender, System.EventArgs e)
		{
			// A click on the main face repeats the current Cmd. Cmd starts at 2, so a first click
			// there runs ON_DOWN.
			unexpand(updown);
			updown_Move();
		}
		#endregion Handlers
		#region Méthodes
		/// <summary>Redimensionner les deux <see cref="RennoRio.ButtonsForVfp.MercatorButtonX"/>.</summary>
		/// <param name="sender">object originaire du handler.</param>
		/// <param name="e">evenement originaire du handler.</param>
		void boutons_action_Resize(object sender, System.EventArgs e)
		{
			int Largeur;
			int ecart;
			// The updown, cancel and finish buttons are placed in order. Each starts at the running
			// offset. With a width of 120, updown goes to 0, cancel to 120 and finish to 240.
			Largeur = PreResize(annuler);
			ecart = 0;
			updown.Left = ecart;
			ecart += Largeur;
			annuler.Left = ecart;
			ecart += Largeur; 
			valider.Left = ecart; ;
		}
		/// <summary>Remplace <code>valider</code> par un bouton <code>deverrouiller</code>.</summary>
		/// <example>Remplace <code>valider</code> par un bouton <code>deverrouiller</code>.
		/// <code>
		/// buttons1.replace_validate_by_unlock();
		/// </code></example>
		public void replace_validate_by_unlock()
		{
			// The button is re-enabled and its sub-item arrow hidden so that it acts as a plain
			// single-action unlock button.
			valider.Enabled = true;
			valider.ShowSubItems = false;
			valider.Image = StringTable.Resources2.unlock32;
			// The finish handler is detached before the unlock handler is attached, so that a
			// click afterwards runs only ON_UNL and not ON_VAL.
			valider.ClickInButton -= new RennoRio.ButtonsForVfp.MercatorButtonX.ClickInButtonHandler(valider_ClickInButton);
			valider.ClickInButton += new RennoRio.ButtonsForVfp.MercatorButtonX.ClickInButtonHandler(deverrouiller_ClickInButton);
			// Iif_langue picks one of three settings by Langue, and every "&" is stripped; a value
			// such as "&Terminer" would be shown as "Terminer".
			valider.Text0 = (_Divers.Iif_langue(Langue, RennoRio.ButtonsForVfp.Properties.Settings.Default.val_0_fra, RennoRio.ButtonsForVfp.Properties.Settings.Default.val_0_eng, RennoRio.ButtonsForVfp.Properties.Settings.Default.val_0_gbr)).Replace("&", "");
		}
		void deverrouiller_ClickInButton(object sender, System.EventArgs e) 
		{
			do_run(FormName + "." + 
				"ON_UNL");
		}
		#endregion Méthodes

		#region Code généré par le Concepteur de composants
		/// <summary>Nettoyage des ressources utilisées.</summary>
		protected override void Dispose(bool disposing)
		{
			// Only a disposing call releases the components container; the base class is disposed
			// in both cases.
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		/// <summary>initialiser le composants.</summary>
		private void InitializeComponent_()
		{
			this.valider = new RennoRio.ButtonsForVfp.MercatorButtonX();
			this.annuler = new RennoRio.ButtonsForVfp.MercatorButtonX();
			this.updown = new RennoRio.ButtonsForVfp.MercatorButtonX();
			this.Up = new RennoRio.ButtonsForVfp.TorlevikButtonItem();
			this.down = new RennoRio.ButtonsForVfp.TorlevikButtonItem();
			// Layout is suspended while the buttons are configured, and ResumeLayout(false) at the
			// end resumes it without forcing an immediate layout pass.
			this.SuspendLayout();
			// 
			// valider
			// 
			this.valider.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.valider.BackColor = System.Drawing.Color.Transparent;
			this.valider.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			this.valider.Config = false;
			this.valider.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.valider.Image = StringTable.Resources2.saveclose32;
			this.valider.Location = new System.Drawing.Point(260, 0);
			this.valider.Name = "valider";
			this.valider.Size = new System.Drawing.Size(120, 48);
			this.valider.SubItemsExpandWidth = 16;
			this.valider.TabIndex = 2;
			this.valider.Text = "Valider   ";
			// Text0, TextE and TextN hold separate captions; the "&" marks the mnemonic character.
			this.valider.Text0 = "&Terminer";
			this.valider.TextE = "&Terminer";
			this.valider.TextN = "&Termin_er";
			this.valider.ClickInButton += new RennoRio.ButtonsForVfp.MercatorButtonX.ClickInButtonHandler(this.valider_ClickInButton);
			// 
			// annuler
			// 
			this.annuler.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.annuler.BackColor = System.Drawing.Color.Transparent;
			this.annuler.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			this.annuler.Config = false;
			this.annuler.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.annuler.Image = StringTable.Resources2.cancelclose32;
			this.annuler.Location = new System.Drawing.Point(130, 0);
			this.annuler.Name = "annuler";
			this.annuler.Size = new System.Drawing.Size(120, 48);
			this.annuler.SubItemsExpandWidth = 16;
			this.annuler.TabIndex = 1;
			this.annuler.Text = "Annuler   ";
			this.annuler.Text0 = "Annu&ler";
			this.annuler.TextE = "Annu&ler";
			this.annuler.TextN = "Annu&ler";
			this.annuler.ClickInButton += new RennoRio.ButtonsForVfp.MercatorButtonX.ClickInButtonHandler(this.annuler_ClickInButton);
			// 
			// updown
			// 
			this.updown.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.updown.BackColor = System.Drawing.Color.Transparent;
			// Starting Cmd at 2 matches the down32 image and the "Descendre" caption, so the
			// button starts in its move-down state.
			this.updown.Cmd = 2;
			this.updown.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			this.updown.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.updown.Image = StringTable.Resources2.down32;
			this.updown.Location = new System.Drawing.Point(0, 0);
			this.updown.Name = "updown";
			this.updown.Size = new System.Drawing.Size(120, 48);
			// Both items become drop-down entries of updown; their Click events go to up_Click and
			// down_Click.
			this.updown.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.Up,
            this.down});
			this.updown.SubItemsExpandWidth = 16;
			this.updown.TabIndex = 0;
			this.updown.Text = "Déplacer ";
			this.updown.Text0 = "Descendre d'une tâche";
			this.updown.TextE = "After";
			this.updown.TextN = "After";
			this.updown.ClickInButton += new RennoRio.ButtonsForVfp.MercatorButtonX.ClickInButtonHandler(this.updown_ClickInButton);
			// 
			// ButtonItem up
			// 
			this.Up.GlobalItem = false;
			this.Up.Image = StringTable.Resources2.up16;
			this.Up.Image32 = StringTable.Resources2.up32;
			this.Up.Name = "up";
			this.Up.Text = "Monter d'une tâche";
			this.Up.TextE = "Before";
			this.Up.TextN = "Before";
			this.Up.Click += new System.EventHandler(this.up_Click);
			// 
			// ButtonItem down
			// 
			this.down.GlobalItem = false;
			this.down.Image = StringTable.Resources2.down16;
			this.down.Image32 = StringTable.Resources2.down32;
			this.down.Name = "down";
			this.down.Text = "Descendre d'une tâche";
			this.down.TextE = "After";
			this.down.TextN = "After";
			this.down.Click += new System.EventHandler(this.down_Click);
			// 
			// boutons_action
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.updown);
			this.Controls.Add(this.valider);
			this.Controls.Add(this.annuler);
			this.Name = "boutons_action";
			// 380 is three buttons 120 wide plus two gaps of 10, matching the designer locations
			// 0, 130 and 260.
			this.Size = new System.Drawing.Size(380, 48);
			// After this point, every resize repositions the buttons through
			// boutons_action_Resize.
			this.Resize += new System.EventHandler(this.boutons_action_Resize);
			this.ResumeLayout(false);

		}
		#endregion Code généré par le Concepteur de composants
	}
}
