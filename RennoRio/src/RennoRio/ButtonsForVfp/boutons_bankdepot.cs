/*
 * Builds a strip of four buttons that send command strings through a Tunnel to a host form,
 * prefixing each string with FormName. The first button is a split button: each of its four
 * sub-items stores a command number on it, then a shared dispatcher sends the matching string. A
 * click on its main part resends the stored command. The other three buttons each send one fixed
 * string. A resize handler keeps the buttons in a single row.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Imaging;
using MercatorTunnel;
using DevComponents.DotNetBar;

namespace RennoRio.ButtonsForVfp
{
	/// <summary>
	/// Hides the control from the designer toolbox.
	/// </summary>
	[ToolboxItem(false)]
	public class boutons_bankdepot : MercatorBoutons
	{
		/// <summary>
		/// Stays null unless the designer adds components; Dispose checks for that.
		/// </summary>
		private IContainer components;

		public MercatorButtonX lignes;

		public MercatorButtonX pieds;

		public MercatorButtonX annuler;

		public MercatorButtonX valider;

		public TorlevikButtonItem lignesadd;

		public TorlevikButtonItem lignesinsert;

		public TorlevikButtonItem lignesremove;

		public TorlevikButtonItem lignesdelete;

		/// <summary>
		/// Builds the controls without a tunnel or form name, and skips set_langue and open_config.
		/// It passes a pooled string to count_buttonx where the other constructor passes langue.
		/// </summary>
		public boutons_bankdepot()
		{
			InitializeComponent();
			count_buttonx(Dialogs2.StringPool.GetString(10194));
		}

		/// <summary>
		/// The tunnel and form name must be set before InitializeComponent, because every command
		/// string sent by do_run starts with FormName.
		/// </summary>
		public boutons_bankdepot(object FoxObject, string formname, string langue)
		{
			TunnelObject = new Tunnel(FoxObject);
			FormName = formname;
			compl_nom = formname;
			InitializeComponent();
			count_buttonx(langue);
			set_langue(langue);
			open_config();
		}

		/// <summary>
		/// Replays the command last chosen on the split button: 1 add, 2 insert, 3 remove, 4
		/// delete. Any other Cmd value does nothing.
		/// </summary>
		private void RunLignesCommand()
		{
			unexpand(lignes);
			switch (lignes.Cmd)
			{
				default:
					return;
				case 1:
					do_run(FormName + Dialogs2.StringPool.GetString(2243177));
					return;
				case 2:
					do_run(FormName + Dialogs2.StringPool.GetString(2243228));
					return;
				case 3:
					do_run(FormName + Dialogs2.StringPool.GetString(2243285));
					return;
				case 4:
					// Builds the string from FormName, a shared pooled segment, FormName again,
					// then a command segment, the same pattern the pieds, annuler and valider
					// handlers use.
					do_run(FormName + Dialogs2.StringPool.GetString(2243342) + FormName + Dialogs2.StringPool.GetString(2243399));
					break;
			}
		}

		private void lignesadd_Click(object sender, EventArgs e)
		{
			// Records the chosen sub-item as the split button's current command before running it,
			// so a later click on the main button repeats it.
			lignes.UpdateFromChild(lignesadd, 1);
			RunLignesCommand();
		}

		private void lignesinsert_Click(object sender, EventArgs e)
		{
			lignes.UpdateFromChild(lignesinsert, 2);
			RunLignesCommand();
		}

		private void lignesremove_Click(object sender, EventArgs e)
		{
			lignes.UpdateFromChild(lignesremove, 3);
			RunLignesCommand();
		}

		private void lignesdelete_Click(object sender, EventArgs e)
		{
			lignes.UpdateFromChild(lignesdelete, 4);
			RunLignesCommand();
		}

		/// <summary>
		/// A click on the main part of the button repeats the current Cmd without opening the
		/// sub-item list.
		/// </summary>
		private void lignes_ClickInButton(object sender, EventArgs e)
		{
			unexpand(lignes);
			RunLignesCommand();
		}

		private void pieds_ClickInButton(object sender, EventArgs e)
		{
			unexpand(pieds);
			do_run(FormName + Dialogs2.StringPool.GetString(2243342) + FormName + Dialogs2.StringPool.GetString(2243456));
		}

		private void annuler_ClickInButton(object sender, EventArgs e)
		{
			unexpand(annuler);
			do_run(FormName + Dialogs2.StringPool.GetString(2243342) + FormName + Dialogs2.StringPool.GetString(2242821));
		}

		private void valider_ClickInButton(object sender, EventArgs e)
		{
			unexpand(valider);
			do_run(FormName + Dialogs2.StringPool.GetString(2243342) + FormName + Dialogs2.StringPool.GetString(2242850));
		}

		/// <summary>
		/// Lays the four buttons out left to right at a step returned by PreResize for the first
		/// button; with a step of 127 they land at 0, 127, 254 and 381, as in the designer layout.
		/// </summary>
		private void boutons_bankdepot_Resize(object sender, EventArgs e)
		{
			// Only lignes is measured, and its step is reused for the other three, so the row
			// assumes they share its width.
			int value = PreResize(lignes);
			int left = 0;
			((Control)lignes).Left = left;
			left += value;
			((Control)pieds).Left = left;
			left += value;
			((Control)annuler).Left = left;
			left += value;
			((Control)valider).Left = left;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Only lignes gets sub-items; the other three have Config set to false. lignes starts with
		/// the same three texts as lignesadd, which matches command 1. The strip is 506 wide, 5
		/// pixels beyond valider's right edge at 381 + 120 = 501.
		/// </summary>
		private void InitializeComponent()
		{
			lignes = new MercatorButtonX();
			lignesadd = new TorlevikButtonItem();
			lignesinsert = new TorlevikButtonItem();
			lignesremove = new TorlevikButtonItem();
			lignesdelete = new TorlevikButtonItem();
			pieds = new MercatorButtonX();
			annuler = new MercatorButtonX();
			valider = new MercatorButtonX();
			this.SuspendLayout();
			((Control)lignes).AccessibleRole = AccessibleRole.PushButton;
			((Control)lignes).BackColor = Color.Transparent;
			lignes.ColorTable = eButtonColor.BlueWithBackground;
			((Control)lignes).Font = new Font(Dialogs2.StringPool.GetString(21598), 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
			lignes.Image = (Image)Dialogs2.Resources2.wadd32;
			((Control)lignes).Location = new Point(0, 0);
			((Control)lignes).Name = Dialogs2.StringPool.GetString(876485);
			((Control)lignes).Size = new Size(120, 48);
			lignes.SubItems.AddRange(new BaseItem[4]
			{
				lignesadd,
				lignesinsert,
				lignesremove,
				lignesdelete
			});
			lignes.SubItemsExpandWidth = 16;
			((Control)lignes).TabIndex = 0;
			((Control)lignes).Text = Dialogs2.StringPool.GetString(353153);
			lignes.Text0 = Dialogs2.StringPool.GetString(353153);
			lignes.TextE = Dialogs2.StringPool.GetString(352971);
			lignes.TextN = Dialogs2.StringPool.GetString(352988);
			lignes.ClickInButton += lignes_ClickInButton;
			((BaseItem)lignesadd).GlobalItem = false;
			lignesadd.Image = (Image)Dialogs2.Resources2.wadd16;
			lignesadd.Image32 = Dialogs2.Resources2.wadd32;
			((BaseItem)lignesadd).Name = Dialogs2.StringPool.GetString(2243481);
			((BaseItem)lignesadd).Text = Dialogs2.StringPool.GetString(353153);
			lignesadd.TextE = Dialogs2.StringPool.GetString(352971);
			lignesadd.TextN = Dialogs2.StringPool.GetString(352988);
			((BaseItem)lignesadd).Click += lignesadd_Click;
			((BaseItem)lignesinsert).GlobalItem = false;
			lignesinsert.Image = (Image)Dialogs2.Resources2.wins16;
			lignesinsert.Image32 = Dialogs2.Resources2.wins32;
			((BaseItem)lignesinsert).Name = Dialogs2.StringPool.GetString(2243500);
			((BaseItem)lignesinsert).Text = Dialogs2.StringPool.GetString(713765);
			lignesinsert.TextE = Dialogs2.StringPool.GetString(713792);
			lignesinsert.TextN = Dialogs2.StringPool.GetString(713815);
			((BaseItem)lignesinsert).Click += lignesinsert_Click;
			((BaseItem)lignesremove).GlobalItem = false;
			lignesremove.Image = (Image)Dialogs2.Resources2.wrem16;
			lignesremove.Image32 = Dialogs2.Resources2.wrem32;
			((BaseItem)lignesremove).Name = Dialogs2.StringPool.GetString(2243525);
			((BaseItem)lignesremove).Text = Dialogs2.StringPool.GetString(352940);
			lignesremove.TextE = Dialogs2.StringPool.GetString(353062);
			lignesremove.TextN = Dialogs2.StringPool.GetString(353085);
			((BaseItem)lignesremove).Click += lignesremove_Click;
			((BaseItem)lignesdelete).GlobalItem = false;
			lignesdelete.Image = (Image)Dialogs2.Resources2.wdel16;
			lignesdelete.Image32 = Dialogs2.Resources2.wdel32;
			((BaseItem)lignesdelete).Name = Dialogs2.StringPool.GetString(2243550);
			((BaseItem)lignesdelete).Text = Dialogs2.StringPool.GetString(876592);
			lignesdelete.TextE = Dialogs2.StringPool.GetString(876647);
			lignesdelete.TextN = Dialogs2.StringPool.GetString(876680);
			((BaseItem)lignesdelete).Click += lignesdelete_Click;
			((Control)pieds).AccessibleRole = AccessibleRole.PushButton;
			((Control)pieds).BackColor = Color.Transparent;
			pieds.ColorTable = eButtonColor.BlueWithBackground;
			pieds.Config = false;
			((Control)pieds).Font = new Font(Dialogs2.StringPool.GetString(21598), 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
			pieds.Image = (Image)Dialogs2.Resources2.pieds32;
			((Control)pieds).Location = new Point(127, 0);
			((Control)pieds).Name = Dialogs2.StringPool.GetString(907454);
			((Control)pieds).Size = new Size(120, 48);
			pieds.SubItemsExpandWidth = 16;
			((Control)pieds).TabIndex = 1;
			((Control)pieds).Text = Dialogs2.StringPool.GetString(578833);
			pieds.Text0 = Dialogs2.StringPool.GetString(578833);
			pieds.TextE = Dialogs2.StringPool.GetString(578803);
			pieds.TextN = Dialogs2.StringPool.GetString(578816);
			pieds.ClickInButton += pieds_ClickInButton;
			((Control)annuler).AccessibleRole = AccessibleRole.PushButton;
			((Control)annuler).BackColor = Color.Transparent;
			annuler.ColorTable = eButtonColor.BlueWithBackground;
			annuler.Config = false;
			((Control)annuler).Font = new Font(Dialogs2.StringPool.GetString(21598), 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
			annuler.Image = (Image)Dialogs2.Resources2.cancelclose32;
			((Control)annuler).Location = new Point(254, 0);
			((Control)annuler).Name = Dialogs2.StringPool.GetString(876054);
			((Control)annuler).Size = new Size(120, 48);
			annuler.SubItemsExpandWidth = 16;
			((Control)annuler).TabIndex = 2;
			((Control)annuler).Text = Dialogs2.StringPool.GetString(876069);
			annuler.Text0 = Dialogs2.StringPool.GetString(876069);
			annuler.TextE = Dialogs2.StringPool.GetString(876104);
			annuler.TextN = Dialogs2.StringPool.GetString(876137);
			annuler.ClickInButton += annuler_ClickInButton;
			((Control)valider).AccessibleRole = AccessibleRole.PushButton;
			((Control)valider).BackColor = Color.Transparent;
			valider.ColorTable = eButtonColor.BlueWithBackground;
			valider.Config = false;
			((Control)valider).Font = new Font(Dialogs2.StringPool.GetString(21598), 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
			valider.Image = (Image)Dialogs2.Resources2.saveclose32;
			((Control)valider).Location = new Point(381, 0);
			((Control)valider).Name = Dialogs2.StringPool.GetString(876003);
			((Control)valider).Size = new Size(120, 48);
			valider.SubItemsExpandWidth = 16;
			((Control)valider).TabIndex = 3;
			((Control)valider).Text = Dialogs2.StringPool.GetString(693369);
			valider.Text0 = Dialogs2.StringPool.GetString(693369);
			valider.TextE = Dialogs2.StringPool.GetString(693412);
			valider.TextN = Dialogs2.StringPool.GetString(2243575);
			valider.ClickInButton += valider_ClickInButton;
			this.BackgroundImage = (Image)Dialogs2.Resources2.bleu;
			this.Controls.Add((Control)valider);
			this.Controls.Add((Control)annuler);
			this.Controls.Add((Control)pieds);
			this.Controls.Add((Control)lignes);
			this.Name = Dialogs2.StringPool.GetString(2243616);
			this.Size = new Size(506, 48);
			this.Resize += boutons_bankdepot_Resize;
			this.ResumeLayout(false);
		}
	}
}
