 /*
  * Hosts a row of action buttons for a transformation form and relays each click to the host form
  * by name. Each click collapses the button with unexpand. Where a command applies, it then passes
  * do_run a string built from FormName: either a form method such as "frm.btn_valider_click" or an
  * object click such as "frm.frmpieds_obj.click". The lines button carries four menu items that
  * store a command code before dispatch. The full constructor sets up the tunnel, builds the
  * controls, adjusts or drops the scanner button, then applies counts, language and configuration.
  * Resizing lays the buttons out in a row.
  */
 using System;
 using System.Collections.Generic;
 using System.ComponentModel;
 using System.Data;
 using System.Drawing;
 using System.Windows.Forms;
 using DevComponents.DotNetBar;
 using MercatorTunnel;

namespace RennoRio.ButtonsForVfp
{
 	/// <summary>
 	/// Kept out of the designer toolbox.
 	/// </summary>
 	[ToolboxItem(false)]
	public class boutons_transf : MercatorBoutons
	{
		private System.ComponentModel.IContainer components;
		public MercatorButtonX lignes;
		public TorlevikButtonItem lignesadd;
		public TorlevikButtonItem lignesinsert;
		public TorlevikButtonItem lignesremove;
		public TorlevikButtonItem lignesdelete;
		public MercatorButtonX pieds;
		public MercatorButtonX annuler;
		public MercatorButtonX PdaButton;
		public MercatorButtonX valider;
		public MercatorButtonX transformer;

		/// <summary>
		/// Builds the controls and counts under the key "transformation", but sets neither
		/// TunnelObject nor FormName, unlike the constructor below.
		/// </summary>
		public boutons_transf() : base()
		{
			InitializeComponent();
			count_buttonx("transformation");
		}
		public boutons_transf(object FoxObject,string formname,string langue,string x_gun): base()
		{
			TunnelObject = new Tunnel(FoxObject);
			FormName = formname;
			compl_nom = formname;
			// Has to run before the scanner block, which reads and may remove the PdaButton
			// created here.
			InitializeComponent();
            if (x_gun != "")
            {
                // The "##" placeholder in each label variant is replaced with the scanner hotkey,
                // so Text0, Text, TextE and TextN must all be rewritten or a language switch would
                // bring the placeholder back.
                PdaButton.Text0 = PdaButton.Text.Replace("##", _Divers.clean_Hotkey(x_gun, langue));
                PdaButton.Text = PdaButton.Text.Replace("##", _Divers.clean_Hotkey(x_gun, langue));
                PdaButton.TextE = PdaButton.TextE.Replace("##", _Divers.clean_Hotkey(x_gun, langue));
                PdaButton.TextN = PdaButton.TextN.Replace("##", _Divers.clean_Hotkey(x_gun, langue));
            }
            else
            {
            	// With no scanner key the button is removed and nulled; the resize handler checks
            	// for null and closes the gap, so other code must not assume PdaButton exists.
            	Controls.Remove(PdaButton);
				PdaButton.Dispose();
				PdaButton=null;
            }

            // Runs after the scanner button is removed, so its count and the language labels cover
            // only the buttons actually present.
            count_buttonx(langue);
            set_langue(langue);
            open_config();
		}
		void lignesClickInButton()
		{
			unexpand(lignes);
			// Cmd is set by UpdateFromChild before this runs: 1 add, 2 insert, 3 remove, 4 delete;
			// any other value runs nothing.
			switch (lignes.Cmd)
			{
				case 1:
					do_run(FormName + ".lignesadd_click");
					break;
				case 2:
					do_run(FormName + ".lignesinsert_click");
					break;
				case 3:
					do_run(FormName + ".lignesremove_click");
					break;
				case 4:
					// Delete calls the click of a host object named from FormName twice, e.g.
					// "frm" gives "frm.frmdelete_obj.click".
					do_run(FormName + "." + FormName + "delete_obj" + ".click");
					break;
			}
		}
        void lignesaddClick(object sender, EventArgs e)
        {
            // The four item handlers differ only in the item and code they pass; the shared
            // dispatcher then reads the stored code.
            lignes.UpdateFromChild(lignesadd, 1);
            lignesClickInButton();
        }
        void lignesinsertClick(object sender, EventArgs e)
        {
            lignes.UpdateFromChild(lignesinsert, 2);
            lignesClickInButton();
        }
        void lignesremoveClick(object sender, EventArgs e)
        {
            lignes.UpdateFromChild(lignesremove, 3);
            lignesClickInButton();
        }
        void lignesdeleteClick(object sender, EventArgs e)
        {
            lignes.UpdateFromChild(lignesdelete, 4);
            lignesClickInButton();
        }

		/// <summary>
		/// A click on the main button reuses the last Cmd chosen from the menu.
		/// </summary>
		void lignesClickInButton(object sender, EventArgs e)
		{

			unexpand(lignes);
			lignesClickInButton();
		}
		void gunClickInButton(object sender, EventArgs e)
		{
			unexpand(PdaButton);
			// The scanner button runs the click of the object named with "lignes_obj", e.g.
			// "frm.frmlignes_obj.click" for FormName "frm".
			do_run(FormName + "." + FormName + "lignes_obj" + ".click");
		}
		void piedsClickInButton(object sender, EventArgs e)
		{
			unexpand(pieds);
			do_run(FormName + "." + FormName + "pieds_obj" + ".click");
		}

		void transformerClickInButton(object sender, EventArgs e)
		{
			unexpand(transformer);
			do_run(FormName + "." + FormName + "transformer_obj" + ".click");
		}
		void annulerClickInButton(object sender, EventArgs e)
		{
			unexpand(annuler);
			// Cancel and validate call form methods directly instead of a named object's click.
			do_run(FormName + ".btn_annuler_click");
		}

		void validerClickInButton(object sender, EventArgs e)
		{
			unexpand(valider);
			do_run(FormName + ".btn_valider_click");
		}



		/// <summary>
		/// Buttons sit left to right at equal widths from PreResize; without the scanner button,
		/// footer moves into its slot.
		/// </summary>
		void boutons_allResize(object sender, EventArgs e)
		{
			// Every button gets the width PreResize returns. With 120 and the scanner present, the
			// lefts are 0, 120, 240, 360, 480 and 600; without it, valider stops at 480.
			int button_width = PreResize(lignes);
			int left = 0;
			lignes.Left = left;
			left += button_width;

			if (PdaButton != null)
			{
				PdaButton.Left = left;
				left += button_width;
			}

			pieds.Left = left;
			left += button_width;
			transformer.Left = left;
			left += button_width;
			annuler.Left = left;
			left += button_width;
			valider.Left = left;

		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Places all six buttons at 120 by 48 on fixed lefts that boutons_allResize later
		/// replaces, attaches the four items to lignes in code order and wires every click handler.
		/// Text0 repeats Text on each button.
		/// </summary>
		private void InitializeComponent()
		{
			this.lignes = new MercatorButtonX();
			this.lignesadd = new TorlevikButtonItem();
			this.lignesinsert = new TorlevikButtonItem();
			this.lignesremove = new TorlevikButtonItem();
			this.lignesdelete = new TorlevikButtonItem();
			this.pieds = new MercatorButtonX();
			this.annuler = new MercatorButtonX();
			this.valider = new MercatorButtonX();
			this.transformer = new MercatorButtonX();
			this.PdaButton = new MercatorButtonX();
			this.SuspendLayout();
			// 
			// lignes
			// 
			this.lignes.AccessibleRole = AccessibleRole.PushButton;
			this.lignes.BackColor = Color.Transparent;
			this.lignes.ColorTable = (eButtonColor)3;
			this.lignes.Font = new Font(Dialogs2.StringPool.GetString(21598), 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.lignes.Image = Dialogs2.Resources2.wadd32;
			this.lignes.Location = new Point(0, 0);
			this.lignes.Name = Dialogs2.StringPool.GetString(876485);
			this.lignes.Size = new Size(120, 48);
			this.lignes.SubItems.AddRange(new BaseItem[] {
				this.lignesadd,
				this.lignesinsert,
				this.lignesremove,
				this.lignesdelete});
			this.lignes.SubItemsExpandWidth = 16;
			this.lignes.TabIndex = 0;
			this.lignes.Text = Dialogs2.StringPool.GetString(353153);
			this.lignes.Text0 = Dialogs2.StringPool.GetString(353153);
			this.lignes.TextE = Dialogs2.StringPool.GetString(352971);
			this.lignes.TextN = Dialogs2.StringPool.GetString(352988);
			this.lignes.ClickInButton += new MercatorButtonX.ClickInButtonHandler(this.lignesClickInButton);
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
			this.lignesadd.Click += new EventHandler(this.lignesaddClick);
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
			this.lignesinsert.Click += new EventHandler(this.lignesinsertClick);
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
			this.lignesremove.Click += new EventHandler(this.lignesremoveClick);
			// 
			// lignesdelete
			// 
			this.lignesdelete.GlobalItem = false;
			this.lignesdelete.Image = Dialogs2.Resources2.wdel16;
			this.lignesdelete.Image32 = Dialogs2.Resources2.wdel32;
			this.lignesdelete.Name = Dialogs2.StringPool.GetString(2243550);
			this.lignesdelete.Text = Dialogs2.StringPool.GetString(876592);
			this.lignesdelete.TextE = Dialogs2.StringPool.GetString(876647);
			this.lignesdelete.TextN = Dialogs2.StringPool.GetString(876680);
			this.lignesdelete.Click += new EventHandler(this.lignesdeleteClick);
			// 
			// pieds
			// 
			this.pieds.AccessibleRole = AccessibleRole.PushButton;
			this.pieds.BackColor = Color.Transparent;
			this.pieds.ColorTable = (eButtonColor)3;
			this.pieds.Config = false;
			this.pieds.Font = new Font(Dialogs2.StringPool.GetString(21598), 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.pieds.Image = Dialogs2.Resources2.pieds32;
			this.pieds.Location = new Point(253, 0);
			this.pieds.Name = Dialogs2.StringPool.GetString(907454);
			this.pieds.Size = new Size(120, 48);
			this.pieds.SubItemsExpandWidth = 16;
			this.pieds.TabIndex = 2;
			this.pieds.Text = Dialogs2.StringPool.GetString(578833);
			this.pieds.Text0 = Dialogs2.StringPool.GetString(578833);
			this.pieds.TextE = Dialogs2.StringPool.GetString(578803);
			this.pieds.TextN = Dialogs2.StringPool.GetString(578816);
			this.pieds.ClickInButton += new MercatorButtonX.ClickInButtonHandler(this.piedsClickInButton);
			// 
			// annuler
			// 
			this.annuler.AccessibleRole = AccessibleRole.PushButton;
			this.annuler.BackColor = Color.Transparent;
			this.annuler.ColorTable = (eButtonColor)3;
			this.annuler.Config = false;
			this.annuler.Font = new Font(Dialogs2.StringPool.GetString(21598), 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.annuler.Image = Dialogs2.Resources2.cancelclose32;
			this.annuler.Location = new Point(505, 0);
			this.annuler.Name = Dialogs2.StringPool.GetString(876054);
			this.annuler.Size = new Size(120, 48);
			this.annuler.SubItemsExpandWidth = 16;
			this.annuler.TabIndex = 4;
			this.annuler.Text = Dialogs2.StringPool.GetString(876069);
			this.annuler.Text0 = Dialogs2.StringPool.GetString(876069);
			this.annuler.TextE = Dialogs2.StringPool.GetString(876104);
			this.annuler.TextN = Dialogs2.StringPool.GetString(876137);
			this.annuler.ClickInButton += new MercatorButtonX.ClickInButtonHandler(this.annulerClickInButton);
			// 
			// valider
			// 
			this.valider.AccessibleRole = AccessibleRole.PushButton;
			this.valider.BackColor = Color.Transparent;
			this.valider.ColorTable = (eButtonColor)3;
			this.valider.Config = false;
			this.valider.Font = new Font(Dialogs2.StringPool.GetString(21598), 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.valider.Image = Dialogs2.Resources2.saveclose32;
			this.valider.Location = new Point(631, 0);
			this.valider.Name = Dialogs2.StringPool.GetString(876003);
			this.valider.Size = new Size(120, 48);
			this.valider.SubItemsExpandWidth = 16;
			this.valider.TabIndex = 5;
			this.valider.Text = Dialogs2.StringPool.GetString(693369);
			this.valider.Text0 = Dialogs2.StringPool.GetString(693369);
			this.valider.TextE = Dialogs2.StringPool.GetString(693412);
			this.valider.TextN = Dialogs2.StringPool.GetString(2243575);
			this.valider.ClickInButton += new MercatorButtonX.ClickInButtonHandler(this.validerClickInButton);
			// 
			// transformer
			// 
			this.transformer.AccessibleRole = AccessibleRole.PushButton;
			this.transformer.BackColor = Color.Transparent;
			this.transformer.ColorTable = (eButtonColor)3;
			this.transformer.Config = false;
			this.transformer.Font = new Font(Dialogs2.StringPool.GetString(21598), 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.transformer.Image = Dialogs2.Resources2.transform_up32;
			this.transformer.Location = new Point(379, 0);
			this.transformer.Name = Dialogs2.StringPool.GetString(947990);
			this.transformer.Size = new Size(120, 48);
			this.transformer.SubItemsExpandWidth = 16;
			this.transformer.TabIndex = 3;
			this.transformer.Text = Dialogs2.StringPool.GetString(2247054);
			this.transformer.Text0 = Dialogs2.StringPool.GetString(2247054);
			this.transformer.TextE = Dialogs2.StringPool.GetString(2247083);
			this.transformer.TextN = Dialogs2.StringPool.GetString(2247108);
			this.transformer.ClickInButton += new MercatorButtonX.ClickInButtonHandler(this.transformerClickInButton);
			// 
			// PdaButton
			// 
			this.PdaButton.AccessibleRole = AccessibleRole.PushButton;
			this.PdaButton.BackColor = Color.Transparent;
			this.PdaButton.ColorTable = (eButtonColor)3;
			this.PdaButton.Config = false;
			this.PdaButton.Font = new Font(Dialogs2.StringPool.GetString(21598), 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.PdaButton.Image = Dialogs2.Resources2.pda32;
			this.PdaButton.Location = new Point(127, 0);
			this.PdaButton.Name = Dialogs2.StringPool.GetString(850930);
			this.PdaButton.Size = new Size(120, 48);
			this.PdaButton.SubItemsExpandWidth = 16;
			this.PdaButton.TabIndex = 1;
			this.PdaButton.Text = Dialogs2.StringPool.GetString(2244510);
			this.PdaButton.Text0 = Dialogs2.StringPool.GetString(2244510);
			this.PdaButton.TextAlignment = eButtonTextAlignment.Left;
			this.PdaButton.TextE = Dialogs2.StringPool.GetString(2244551);
			this.PdaButton.TextN = Dialogs2.StringPool.GetString(2244551);
			this.PdaButton.ClickInButton += new MercatorButtonX.ClickInButtonHandler(this.gunClickInButton);
			// 
			// boutons_transf
			// 
			this.BackgroundImage = Dialogs2.Resources2.bleu;
			this.Controls.Add(this.PdaButton);
			this.Controls.Add(this.transformer);
			this.Controls.Add(this.valider);
			this.Controls.Add(this.annuler);
			this.Controls.Add(this.pieds);
			this.Controls.Add(this.lignes);
			this.Name = Dialogs2.StringPool.GetString(2247137);
			this.Size = new Size(760, 48);
			this.Resize += new EventHandler(this.boutons_allResize);
			this.ResumeLayout(false);
		}
	}
}
