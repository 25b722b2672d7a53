/*
 * Provides a strip of four buttons that turn clicks into command strings for a host form and send
 * each through do_run, prefixed with FormName. The lines button carries three submenu items, and
 * each item stores its code in lignes.Cmd before lignes_menu turns that code into a ligne_touch
 * call. The other three buttons each call unexpand on themselves and then send reinit_form
 * followed by a second command. The three-argument constructor wraps the host object in a Tunnel
 * and sets FormName before building the controls, then applies the language and calls open_config.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Text;
using System.Windows.Forms;
using MercatorTunnel;
using DevComponents.DotNetBar;
	
namespace RennoRio.ButtonsForVfp
{
	[ToolboxItem(false)]
	public class boutons_remises : MercatorBoutons
	{
		private IContainer components;
		public MercatorButtonX lignes;
		public TorlevikButtonItem lignesadd;
		public TorlevikButtonItem lignesinsert;
		public TorlevikButtonItem lignesremove;
		public MercatorButtonX gomme;
		public MercatorButtonX annuler;
		public MercatorButtonX valider;

		/// <summary>
		/// Builds the controls without a Tunnel or FormName and passes "actions" to count_buttonx
		/// where the other constructor passes a language.
		/// </summary>
		public boutons_remises()
		{

			InitializeComponent();
			count_buttonx("actions");
		}

		/// <summary>
		/// FormName must be set before any do_run, since every command is prefixed with it.
		/// </summary>
		public boutons_remises(object FoxObject, string formname, string langue)
		{

			TunnelObject = new Tunnel(FoxObject);
			FormName = formname;
			compl_nom = formname;
			InitializeComponent();
			count_buttonx(langue);
			set_langue(langue);
			open_config();
		}

		// Gestion du menu des lignes
		void lignes_menu()
		{
			unexpand(lignes);
			// Any Cmd other than 1, 2 or 3 sends nothing to the host form.
			switch (lignes.Cmd)
			{
				case 1:
					do_run(FormName + ".ligne_touch('ADD')");
					break;

				case 2:
					do_run(FormName + ".ligne_touch('INSERT')");
					break;

				case 3:
					do_run(FormName + ".ligne_touch('REMOVE')");
					break;

				default:
					break;
			}

		}

		void lignesadd_Click(object sender, EventArgs e)
		{
			// The child records its code (1 add, 2 insert, 3 remove) in lignes.Cmd before
			// dispatching, so the order of these two calls matters.
			lignes.UpdateFromChild(lignesadd,1);
			lignes_menu();
		}

		void lignesinsert_Click(object sender, EventArgs e)
		{
			lignes.UpdateFromChild(lignesinsert, 2);
			lignes_menu();
		}

		void lignesremove_Click(object sender, EventArgs e)
		{
			lignes.UpdateFromChild(lignesremove, 3);
			lignes_menu();
		}

		/// <summary>
		/// Clicking the main button does not set Cmd itself, so it replays whatever code a submenu
		/// item last stored.
		/// </summary>
		void lignes_ClickInButton(object sender, EventArgs e)
		{
			unexpand(lignes);
			lignes_menu();
		}

        void gomme_ClickInButton(object sender, EventArgs e)
		{
			unexpand(gomme);
			// The form is always reset by reinit_form first, then re-enabled. Both calls go to the
			// host in a single do_run string.
			do_run(FormName + ".reinit_form()"+ FormName + ".disabled=.F.");
		}

		void annuler_ClickInButton(object sender, EventArgs e)
		{
			unexpand(annuler);
			// Reset runs before close, in a single do_run string.
			do_run(FormName + ".reinit_form()"+FormName+".close()");
		}


		void valider_ClickInButton(object sender, EventArgs e)
		{
			unexpand(valider);
			// Reset runs before exitform, in a single do_run string.
			do_run(FormName + ".reinit_form()" + FormName + ".exitform()");
		}

		void boutons_remises_Resize(object sender, EventArgs e)
		{
			// Each button advances by the height returned by PreResize. For example, a height of
			// 48 places the buttons at 0, 48, 96 and 144.
			int height = PreResize(lignes);
			int pos = 0;

			lignes.Left = 0;
			pos += height;

			gomme.Left = pos; pos += height;
			annuler.Left = pos; pos += height;
			valider.Left = pos;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The design-time positions 0, 127, 254 and 381 hold only until the first Resize, after
		/// which boutons_remises_Resize spaces the buttons by PreResize's height.
		/// </summary>
		private void InitializeComponent()
		{
			this.lignes = new MercatorButtonX();
			this.lignesadd = new TorlevikButtonItem();
			this.lignesinsert = new TorlevikButtonItem();
			this.lignesremove = new TorlevikButtonItem();
			this.gomme = new MercatorButtonX();
			this.annuler = new MercatorButtonX();
			this.valider = new MercatorButtonX();
			this.SuspendLayout();
			// 
			// lignes
			// 
			this.lignes.AccessibleRole = AccessibleRole.PushButton;
			this.lignes.BackColor = Color.Transparent;
			this.lignes.ColorTable = eButtonColor.OrangeWithBackground;
			this.lignes.Font = new Font(Dialogs2.StringPool.GetString(21598), 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.lignes.Image = Dialogs2.Resources2.wadd32;
			this.lignes.Location = new Point(0, 0);
			this.lignes.Name = Dialogs2.StringPool.GetString(876485);
			this.lignes.Size = new Size(120, 48);
			this.lignes.SubItems.AddRange(new BaseItem[] {
				this.lignesadd,
				this.lignesinsert,
				this.lignesremove});
			this.lignes.SubItemsExpandWidth = 16;
			this.lignes.TabIndex = 0;
			this.lignes.Text = Dialogs2.StringPool.GetString(353153);
			this.lignes.Text0 = Dialogs2.StringPool.GetString(353153);
			this.lignes.TextE = Dialogs2.StringPool.GetString(352971);
			this.lignes.TextN = Dialogs2.StringPool.GetString(352988);
			this.lignes.ClickInButton += new MercatorButtonX.ClickInButtonHandler(this.lignes_ClickInButton);
			// 
			// lignesadd
			// 
			this.lignesadd.GlobalItem = false;
			this.lignesadd.Image = Dialogs2.Resources2.wadd16;
			this.lignesadd.Image32 = Dialogs2.Resources2.wadd32;
			this.lignesadd.Name = Dialogs2.StringPool.GetString(2243481);
			this.lignesadd.Text = Dialogs2.StringPool.GetString(353153);
			this.lignesadd.TextE = Dialogs2.StringPool.GetString(352971);
			this.lignesadd.TextN = Dialogs2.StringPool.GetString(352988);
			this.lignesadd.Click += new EventHandler(this.lignesadd_Click);
			// 
			// lignesinsert
			// 
			this.lignesinsert.GlobalItem = false;
			this.lignesinsert.Image = Dialogs2.Resources2.wins16;
			this.lignesinsert.Image32 = Dialogs2.Resources2.wins32;
			this.lignesinsert.Name = Dialogs2.StringPool.GetString(2243500);
			this.lignesinsert.Text = Dialogs2.StringPool.GetString(713765);
			this.lignesinsert.TextE = Dialogs2.StringPool.GetString(713792);
			this.lignesinsert.TextN = Dialogs2.StringPool.GetString(713815);
			this.lignesinsert.Click += new EventHandler(this.lignesinsert_Click);
			// 
			// lignesremove
			// 
			this.lignesremove.GlobalItem = false;
			this.lignesremove.Image = Dialogs2.Resources2.wrem16;
			this.lignesremove.Image32 = Dialogs2.Resources2.wrem32;
			this.lignesremove.Name = Dialogs2.StringPool.GetString(2243525);
			this.lignesremove.Text = Dialogs2.StringPool.GetString(352940);
			this.lignesremove.TextE = Dialogs2.StringPool.GetString(353062);
			this.lignesremove.TextN = Dialogs2.StringPool.GetString(353085);
			this.lignesremove.Click += new EventHandler(this.lignesremove_Click);
			// 
			// gomme
			// 
			this.gomme.AccessibleRole = AccessibleRole.PushButton;
			this.gomme.BackColor = Color.Transparent;
			this.gomme.ColorTable = eButtonColor.OrangeWithBackground;
			this.gomme.Config = false;
			this.gomme.Font = new Font(Dialogs2.StringPool.GetString(21598), 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.gomme.Image = Dialogs2.Resources2.poubelle32;
			this.gomme.Location = new Point(127, 0);
			this.gomme.Name = Dialogs2.StringPool.GetString(876363);
			this.gomme.Size = new Size(120, 48);
			this.gomme.SubItemsExpandWidth = 16;
			this.gomme.TabIndex = 1;
			this.gomme.Text = Dialogs2.StringPool.GetString(2246024);
			this.gomme.Text0 = Dialogs2.StringPool.GetString(876374);
			this.gomme.TextE = Dialogs2.StringPool.GetString(876413);
			this.gomme.TextN = Dialogs2.StringPool.GetString(876446);
			this.gomme.ClickInButton += new MercatorButtonX.ClickInButtonHandler(this.gomme_ClickInButton);
			// 
			// annuler
			// 
			this.annuler.AccessibleRole = AccessibleRole.PushButton;
			this.annuler.BackColor = Color.Transparent;
			this.annuler.ColorTable = eButtonColor.OrangeWithBackground;
			this.annuler.Config = false;
			this.annuler.Font = new Font(Dialogs2.StringPool.GetString(21598), 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.annuler.Image = Dialogs2.Resources2.cancelclose32;
			this.annuler.Location = new Point(254, 0);
			this.annuler.Name = Dialogs2.StringPool.GetString(876054);
			this.annuler.Size = new Size(120, 48);
			this.annuler.SubItemsExpandWidth = 16;
			this.annuler.TabIndex = 2;
			this.annuler.Text = Dialogs2.StringPool.GetString(2243078);
			this.annuler.Text0 = Dialogs2.StringPool.GetString(876069);
			this.annuler.TextE = Dialogs2.StringPool.GetString(876104);
			this.annuler.TextN = Dialogs2.StringPool.GetString(876137);
			this.annuler.ClickInButton += new MercatorButtonX.ClickInButtonHandler(this.annuler_ClickInButton);
			// 
			// valider
			// 
			this.valider.AccessibleRole = AccessibleRole.PushButton;
			this.valider.BackColor = Color.Transparent;
			this.valider.ColorTable = eButtonColor.OrangeWithBackground;
			this.valider.Config = false;
			this.valider.Font = new Font(Dialogs2.StringPool.GetString(21598), 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.valider.Image = Dialogs2.Resources2.saveclose32;
			this.valider.Location = new Point(381, 0);
			this.valider.Name = Dialogs2.StringPool.GetString(876003);
			this.valider.Size = new Size(120, 48);
			this.valider.SubItemsExpandWidth = 16;
			this.valider.TabIndex = 3;
			this.valider.Text = Dialogs2.StringPool.GetString(2243033);
			this.valider.Text0 = Dialogs2.StringPool.GetString(693369);
			this.valider.TextE = Dialogs2.StringPool.GetString(693412);
			this.valider.TextN = Dialogs2.StringPool.GetString(2243575);
			this.valider.ClickInButton += new MercatorButtonX.ClickInButtonHandler(this.valider_ClickInButton);
			// 
			// boutons_remises
			// 
			this.BackgroundImage = Dialogs2.Resources2.bleu;
			this.Controls.Add(this.valider);
			this.Controls.Add(this.annuler);
			this.Controls.Add(this.gomme);
			this.Controls.Add(this.lignes);
			this.Name = Dialogs2.StringPool.GetString(2246065);
			this.Size = new Size(506, 48);
			this.Resize += new EventHandler(this.boutons_remises_Resize);
			this.ResumeLayout(false);
		}
	}
}
