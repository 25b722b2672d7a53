/*
 * Builds a toolbar of five buttons for a hosted form and turns each click into a command string
 * that is passed to do_run. Every command starts with FormName, so the form constructor must set
 * FormName before any click. The lignes and fichier buttons are split buttons: choosing a child
 * item stores a number in the parent's Cmd, and a click on the main part replays that stored
 * number. The form constructor builds the controls, optionally drops the scanner button, then
 * counts buttons, applies the language and loads the configuration. Resize places the remaining
 * buttons left to right.
 */
using Dialogs2;
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace RennoRio.ButtonsForVfp
{
	/// <summary>
	/// ToolboxItem(false) keeps this control out of the Visual Studio toolbox.
	/// </summary>
	[ToolboxItem(false)]
	public class boutons_reappro : MercatorBoutons
	{
		private IContainer components;

		public MercatorButtonX lignes;
		public TorlevikButtonItem lignesadd;
		public TorlevikButtonItem lignesinsert;
		public TorlevikButtonItem lignesremove;
		public TorlevikButtonItem lignesdelete;
		public MercatorButtonX ScannerButton;
		public MercatorButtonX annuler;
		public MercatorButtonX valider;
		public MercatorButtonX fichier;
		public TorlevikButtonItem open;
		public TorlevikButtonItem save;
		/// <summary>
		/// Builds the controls and counts buttons, but sets no tunnel, FormName, language or
		/// configuration.
		/// </summary>
		public boutons_reappro()
		{
			InitializeComponent();
			count_buttonx(StringPool.GetString(10194));
		}
		public boutons_reappro(object FoxObject, string formname, string langue, string x_gun)
		{
			// The tunnel and the form names are set before the controls are built, so both are in
			// place when the buttons exist.
			base.TunnelObject = new MercatorTunnel.Tunnel(FoxObject);
			base.FormName = formname;
			base.compl_nom = formname;
			InitializeComponent();
			if (x_gun != "")
			{
				// The same placeholder is replaced in all four caption variants, so the scanner
				// label appears in every language.
				ScannerButton.Text0 = this.ScannerButton.Text.Replace(StringPool.GetString(2244603), _Divers.clean_Hotkey(x_gun, langue));
				this.ScannerButton.Text = this.ScannerButton.Text.Replace(StringPool.GetString(2244603), _Divers.clean_Hotkey(x_gun, langue));
				this.ScannerButton.TextE = this.ScannerButton.TextE.Replace(StringPool.GetString(2244603), _Divers.clean_Hotkey(x_gun, langue));
				this.ScannerButton.TextN = this.ScannerButton.TextN.Replace(StringPool.GetString(2244603), _Divers.clean_Hotkey(x_gun, langue));
			}
			else
			{
				// When no scanner label is given, the scanner button is removed and set to null,
				// so later code such as Resize must check it for null.
				base.Controls.Remove(ScannerButton);
				ScannerButton.Dispose();
				ScannerButton = null;
			}
			// This runs after the scanner button may have been removed.
			count_buttonx(langue);
			set_langue(langue);
			open_config();
		}
		/// <summary>
		/// This runs whichever command was last stored in Cmd. A click on the main part of the
		/// button repeats the last chosen child action. Values other than 1 to 4 do nothing.
		/// </summary>
		private void RunLinesCommand()
		{
			unexpand(lignes);
			switch (lignes.Cmd)
			{
				case 1:
					// With Cmd 1 to 3, the command is FormName followed by one pooled suffix.
					do_run(FormName + StringPool.GetString(2243177));
					break;
				case 2:
					do_run(FormName + StringPool.GetString(2243228));
					break;
				case 3:
					do_run(FormName + StringPool.GetString(2243285));
					break;
				case 4:
					// Case 4 uses the longer shape shared by the scanner, file, cancel and
					// validate commands: FormName, a pooled separator, FormName again, then a
					// suffix.
					do_run(FormName + StringPool.GetString(2245787) + FormName + StringPool.GetString(2243399));
					break;
			}
		}
		private void lignesadd_Click(object sender, EventArgs e)
		{
			// Cmd must be updated before RunLinesCommand reads it.
			lignes.UpdateFromChild(lignesadd, 1);
			RunLinesCommand();
		}
		private void lignesinsert_Click(object sender, EventArgs e)
		{
			lignes.UpdateFromChild(lignesinsert, 2);
			RunLinesCommand();
		}
		private void lignesremove_Click(object sender, EventArgs e)
		{
			lignes.UpdateFromChild(lignesremove, 3);
			RunLinesCommand();
		}
		private void lignesdelete_Click(object sender, EventArgs e)
		{
			lignes.UpdateFromChild(lignesdelete, 4);
			RunLinesCommand();
		}
		/// <summary>
		/// A click on the main part leaves Cmd unchanged, so it replays the child last chosen.
		/// </summary>
		private void lignes_ClickInButton(object sender, EventArgs e)
		{
			unexpand(lignes);
			RunLinesCommand();
		}
		private void ScannerButton_ClickInButton(object sender, EventArgs e)
		{
			unexpand(ScannerButton);
			do_run(FormName + StringPool.GetString(2245787) + FormName + StringPool.GetString(2245830));
		}
		private void RunFileCommand()
		{
			unexpand(fichier);
			// Only 1 (open) and 2 (save) are handled. Any other Cmd does nothing.
			switch (fichier.Cmd)
			{
				case 1:
					do_run(FormName + StringPool.GetString(2245787) + FormName + StringPool.GetString(2244951));
					break;
				case 2:
					do_run(FormName + StringPool.GetString(2245787) + FormName + StringPool.GetString(2244974));
					break;
			}
		}
		/// <summary>
		/// No unexpand call is needed here because RunFileCommand makes one itself.
		/// </summary>
		private void fichier_ClickInButton(object sender, EventArgs e)
		{
			RunFileCommand();
		}
		private void open_Click(object sender, EventArgs e)
		{
			// Cmd must be updated before RunFileCommand reads it.
			fichier.UpdateFromChild(open, 1);
			RunFileCommand();
		}
		private void save_Click(object sender, EventArgs e)
		{
			fichier.UpdateFromChild(save, 2);
			RunFileCommand();
		}
		private void annuler_ClickInButton(object sender, EventArgs e)
		{
			unexpand(annuler);
			do_run(FormName + StringPool.GetString(2245787) + FormName + StringPool.GetString(2242821));
		}
		private void valider_ClickInButton(object sender, EventArgs e)
		{
			unexpand(valider);
			do_run(FormName + StringPool.GetString(2245787) + FormName + StringPool.GetString(2242850));
		}
		private void boutons_reappro_Resize(object sender, EventArgs e)
		{
			// Every button is placed one step of num further right, in a fixed order. If num is
			// 120, the lefts are 0, 120, 240, 360 and 480 with the scanner, or 0, 120, 240 and 360
			// without it.
			int num = PreResize(lignes);
			// PreResize supplies the step width, and the running total num2 gives each button's
			// left edge.
			int num2 = 0;
			lignes.Left = 0;
			num2 += num;
			if (ScannerButton != null)
			{
				ScannerButton.Left = num2;
				num2 += num;
			}
			fichier.Left = num2;
			num2 += num;
			annuler.Left = num2;
			num2 += num;
			valider.Left = num2;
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
		/// Creates every button and subscribes its handlers. Only the lignes and fichier buttons
		/// get child items, whose Click handlers set Cmd. The designer Locations here are replaced
		/// by boutons_reappro_Resize. ScannerButton is always added at this point, and the form
		/// constructor may remove it afterwards.
		/// </summary>
		private void InitializeComponent()
		{
			this.lignes = new MercatorButtonX();
			this.lignesadd = new TorlevikButtonItem();
			this.lignesinsert = new TorlevikButtonItem();
			this.lignesremove = new TorlevikButtonItem();
			this.lignesdelete = new TorlevikButtonItem();
			this.ScannerButton = new MercatorButtonX();
			this.annuler = new MercatorButtonX();
			this.valider = new MercatorButtonX();
			this.fichier = new MercatorButtonX();
			this.open = new TorlevikButtonItem();
			this.save = new TorlevikButtonItem();
			base.SuspendLayout();
			this.lignes.AccessibleRole = AccessibleRole.PushButton;
			this.lignes.BackColor = Color.Transparent;
			this.lignes.ColorTable = DevComponents.DotNetBar.eButtonColor.Magenta;
			this.lignes.Font = new Font(StringPool.GetString(21598), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.lignes.Image = (Image)Resources2.wadd32;
			this.lignes.Location = new Point(0, 0);
			this.lignes.Name = StringPool.GetString(876485);
			this.lignes.Size = new Size(120, 48);
			this.lignes.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[]
			{
				this.lignesadd,
				this.lignesinsert,
				this.lignesremove,
				this.lignesdelete
			});
			this.lignes.SubItemsExpandWidth = 16;
			this.lignes.TabIndex = 0;
			this.lignes.Text = StringPool.GetString(353153);
			this.lignes.Text0 = StringPool.GetString(353153);
			this.lignes.TextE = StringPool.GetString(352971);
			this.lignes.TextN = StringPool.GetString(352988);
			this.lignes.ClickInButton += new MercatorButtonX.ClickInButtonHandler(lignes_ClickInButton);
			this.lignesadd.GlobalItem = false;
			this.lignesadd.Image = (Image)Resources2.wadd16;
			this.lignesadd.Image32 = Resources2.wadd32;
			this.lignesadd.Name = StringPool.GetString(2243481);
			this.lignesadd.Text = StringPool.GetString(353153);
			this.lignesadd.TextE = StringPool.GetString(352971);
			this.lignesadd.TextN = StringPool.GetString(352988);
			this.lignesadd.Click += new EventHandler(lignesadd_Click);
			this.lignesinsert.GlobalItem = false;
			this.lignesinsert.Image = (Image)Resources2.wins16;
			this.lignesinsert.Image32 = Resources2.wins32;
			this.lignesinsert.Name = StringPool.GetString(2243500);
			this.lignesinsert.Text = StringPool.GetString(713765);
			this.lignesinsert.TextE = StringPool.GetString(713792);
			this.lignesinsert.TextN = StringPool.GetString(713815);
			this.lignesinsert.Click += new EventHandler(lignesinsert_Click);
			this.lignesremove.GlobalItem = false;
			this.lignesremove.Image = (Image)Resources2.wrem16;
			this.lignesremove.Image32 = Resources2.wrem32;
			this.lignesremove.Name = StringPool.GetString(2243525);
			this.lignesremove.Text = StringPool.GetString(352940);
			this.lignesremove.TextE = StringPool.GetString(353062);
			this.lignesremove.TextN = StringPool.GetString(353085);
			this.lignesremove.Click += new EventHandler(lignesremove_Click);
			this.lignesdelete.GlobalItem = false;
			this.lignesdelete.Image = (Image)Resources2.wdel16;
			this.lignesdelete.Image32 = Resources2.wdel32;
			this.lignesdelete.Name = StringPool.GetString(2243550);
			this.lignesdelete.Text = StringPool.GetString(876592);
			this.lignesdelete.TextE = StringPool.GetString(876647);
			this.lignesdelete.TextN = StringPool.GetString(876680);
			this.lignesdelete.Click += new EventHandler(lignesdelete_Click);
			this.ScannerButton.AccessibleRole = AccessibleRole.PushButton;
			this.ScannerButton.BackColor = Color.Transparent;
			this.ScannerButton.ColorTable = DevComponents.DotNetBar.eButtonColor.Magenta;
			this.ScannerButton.Config = false;
			this.ScannerButton.Font = new Font(StringPool.GetString(21598), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.ScannerButton.Image = (Image)Resources2.pda32;
			this.ScannerButton.Location = new Point(127, 0);
			this.ScannerButton.Name = StringPool.GetString(850930);
			this.ScannerButton.Size = new Size(120, 48);
			this.ScannerButton.SubItemsExpandWidth = 16;
			this.ScannerButton.TabIndex = 1;
			this.ScannerButton.Text = StringPool.GetString(2245839);
			this.ScannerButton.Text0 = StringPool.GetString(2244510);
			this.ScannerButton.TextAlignment = DevComponents.DotNetBar.eButtonTextAlignment.Left;
			this.ScannerButton.TextE = StringPool.GetString(2244551);
			this.ScannerButton.TextN = StringPool.GetString(2244551);
			this.ScannerButton.ClickInButton += new MercatorButtonX.ClickInButtonHandler(ScannerButton_ClickInButton);
			this.annuler.AccessibleRole = AccessibleRole.PushButton;
			this.annuler.BackColor = Color.Transparent;
			this.annuler.ColorTable = DevComponents.DotNetBar.eButtonColor.Magenta;
			this.annuler.Config = false;
			this.annuler.Font = new Font(StringPool.GetString(21598), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.annuler.Image = (Image)Resources2.cancelclose32;
			this.annuler.Location = new Point(380, 0);
			this.annuler.Name = StringPool.GetString(876054);
			this.annuler.Size = new Size(120, 48);
			this.annuler.SubItemsExpandWidth = 16;
			this.annuler.TabIndex = 3;
			this.annuler.Text = StringPool.GetString(2243078);
			this.annuler.Text0 = StringPool.GetString(876069);
			this.annuler.TextE = StringPool.GetString(876104);
			this.annuler.TextN = StringPool.GetString(876137);
			this.annuler.ClickInButton += new MercatorButtonX.ClickInButtonHandler(annuler_ClickInButton);
			this.valider.AccessibleRole = AccessibleRole.PushButton;
			this.valider.BackColor = Color.Transparent;
			this.valider.ColorTable = DevComponents.DotNetBar.eButtonColor.Magenta;
			this.valider.Config = false;
			this.valider.Font = new Font(StringPool.GetString(21598), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.valider.Image = (Image)Resources2.saveclose32;
			this.valider.Location = new Point(506, 0);
			this.valider.Name = StringPool.GetString(876003);
			this.valider.Size = new Size(120, 48);
			this.valider.SubItemsExpandWidth = 16;
			this.valider.TabIndex = 4;
			this.valider.Text = StringPool.GetString(2243033);
			this.valider.Text0 = StringPool.GetString(693369);
			this.valider.TextE = StringPool.GetString(693412);
			this.valider.TextN = StringPool.GetString(2243575);
			this.valider.ClickInButton += new MercatorButtonX.ClickInButtonHandler(valider_ClickInButton);
			this.fichier.AccessibleRole = AccessibleRole.PushButton;
			this.fichier.BackColor = Color.Transparent;
			this.fichier.ColorTable = DevComponents.DotNetBar.eButtonColor.Magenta;
			this.fichier.Config = false;
			this.fichier.Font = new Font(StringPool.GetString(21598), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.fichier.Image = (Image)Resources2.open32;
			this.fichier.Location = new Point(254, 0);
			this.fichier.Name = StringPool.GetString(1045201);
			this.fichier.Size = new Size(120, 48);
			this.fichier.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[]
			{
				this.open,
				this.save
			});
			this.fichier.SubItemsExpandWidth = 16;
			this.fichier.TabIndex = 2;
			this.fichier.Text = StringPool.GetString(2245882);
			this.fichier.Text0 = StringPool.GetString(935860);
			this.fichier.TextE = StringPool.GetString(935893);
			this.fichier.TextN = StringPool.GetString(935918);
			this.fichier.ClickInButton += new MercatorButtonX.ClickInButtonHandler(fichier_ClickInButton);
			this.open.GlobalItem = false;
			this.open.Image = (Image)Resources2.open16;
			this.open.Image32 = Resources2.open32;
			this.open.Name = StringPool.GetString(804467);
			this.open.Text = StringPool.GetString(935860);
			this.open.TextE = StringPool.GetString(935893);
			this.open.TextN = StringPool.GetString(935918);
			this.open.Click += new EventHandler(open_Click);
			this.save.GlobalItem = false;
			this.save.Image = (Image)Resources2.save16;
			this.save.Image32 = Resources2.save32;
			this.save.Name = StringPool.GetString(935955);
			this.save.Text = StringPool.GetString(935964);
			this.save.TextE = StringPool.GetString(936003);
			this.save.TextN = StringPool.GetString(936028);
			this.save.Click += new EventHandler(save_Click);
			this.BackgroundImage = (Image)Resources2.bleu;
			base.Controls.Add(this.fichier);
			base.Controls.Add(this.valider);
			base.Controls.Add(this.annuler);
			base.Controls.Add(this.ScannerButton);
			base.Controls.Add(this.lignes);
			base.Name = StringPool.GetString(2245917);
			base.Size = new Size(630, 48);
			base.Resize += new EventHandler(boutons_reappro_Resize);
			base.ResumeLayout(false);
		}
	}
}
