/*
 * Builds a strip of six buttons for an accounting entry form and turns each click into a command
 * string built from FormName and passed to do_run. Lignes, annuler, valider, anaistat and updown
 * have drop-down sub-items. Clicking a sub-item stores its index as the parent's Cmd through
 * UpdateFromChild, then a cure method maps that Cmd to a command. Clicking the main part of a
 * button reuses whatever Cmd it already holds. The main constructor sets the tunnel and FormName
 * before the buttons are built. It then removes the optional buttons, counts and labels what is
 * left, and finally overrides the stored Cmd values. Resize lays the remaining buttons out left to
 * right with an equal step.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace RennoRio.ButtonsForVfp
{
	/// <summary>
	/// The attribute hides this class from the designer toolbox.
	/// </summary>
	[ToolboxItem(false)]
	public class boutons_compta : MercatorBoutons
	{
		/// <summary>
		/// Disposed in Dispose only when it is not null.
		/// </summary>
		private IContainer components;

		/// <summary>
		/// Split button for the four line operations. Its Cmd is 1 to 4 for add, insert, remove and
		/// delete.
		/// </summary>
		public MercatorButtonX lignes;

		public TorlevikButtonItem lignesadd;

		public TorlevikButtonItem lignesinsert;

		public TorlevikButtonItem lignesremove;

		public TorlevikButtonItem lignesdelete;

		/// <summary>
		/// Plain button with Config false and no sub-items. It sends one fixed command.
		/// </summary>
		public MercatorButtonX pieds;

		/// <summary>
		/// Cmd 1 cancels and closes, Cmd 2 cancels without closing.
		/// </summary>
		public MercatorButtonX annuler;

		/// <summary>
		/// Cmd 1 saves and closes, Cmd 2 saves only. replace_validate_by_unlock rewires this
		/// button.
		/// </summary>
		public MercatorButtonX valider;

		/// <summary>
		/// Null after anaistat_no_ana_istat.
		/// </summary>
		public MercatorButtonX anaistat;

		/// <summary>
		/// InitializeComponent starts its Cmd at 2 (down). Null after updown_no_up_down.
		/// </summary>
		public MercatorButtonX updown;

		public TorlevikButtonItem ana;

		public TorlevikButtonItem istat;

		public TorlevikButtonItem down;

		public TorlevikButtonItem up;

		public TorlevikButtonItem saveclose;

		public TorlevikButtonItem saveonly;

		public TorlevikButtonItem cancelclose;

		public TorlevikButtonItem cancelnoclose;

		/// <summary>
		/// Parameterless form for the designer. No tunnel or form name is set, so the commands
		/// built from FormName have no host to go to.
		/// </summary>
		public boutons_compta()
		{
			InitializeComponent();
			// Where the other constructor passes langue, this one passes a pooled string to
			// count_buttonx, and it calls neither set_langue nor open_config.
			count_buttonx(StringTable.StringPool.GetString(10194));
		}

		/// <summary>
		/// FormName and compl_nom are set before InitializeComponent, so they are already in place
		/// when the buttons are built and configured below.
		/// </summary>
		public boutons_compta(object FoxObject, string journal, string formname, string langue, bool isAna, bool isIstat, bool isUpdDown, bool ancienne)
		{
			base.TunnelObject = new MercatorTunnel.Tunnel(FoxObject);
			base.FormName = formname;
			base.compl_nom = journal;
			InitializeComponent();
			// Unused buttons are removed before count_buttonx runs, so the count only sees the
			// buttons that remain.
			if (!isAna && !isIstat)
			{
				anaistat_no_ana_istat();
			}
			else if (!isAna)
			{
				anaistat_no_ana();
			}
			else if (!isIstat)
			{
				anaistat_no_istat();
			}
			if (!isUpdDown)
			{
				updown_no_up_down();
			}
			// count_buttonx, set_langue and open_config run in this order, each after any removals
			// above.
			count_buttonx(langue);
			set_langue(langue);
			open_config();
			// These Cmd values are set after open_config, so they override whatever it set. With
			// only one of analytic or trade statistics enabled, the button is forced onto that
			// one: 1 for analytic, 2 for trade statistics.
			if (!isAna && isIstat)
			{
				anaistat.Cmd = 2;
			}
			else if (isAna && !isIstat)
			{
				anaistat.Cmd = 1;
			}
			// Outside the older mode, cancel-without-close is disabled, so a stored choice of 2 is
			// reset to cancel-and-close.
			if (!ancienne && annuler.Cmd == 2)
			{
				annuler.UpdateFromChild(cancelclose, 1);
			}
			if (!ancienne)
			{
				cancelnoclose.Enabled = false;
			}
		}

		/// <summary>
		/// Sends the command for the line operation lignes currently holds to the host form.
		/// </summary>
		private void cureEtInterdit()
		{
			unexpand(lignes);
			// Cmd follows the index passed to UpdateFromChild (add=1, insert=2, remove=3,
			// delete=4). Any other value sends nothing to the host.
			switch (lignes.Cmd)
			{
			case 1:
				do_run(FormName + StringTable.StringPool.GetString(2243177));
				break;
			case 2:
				do_run(FormName + StringTable.StringPool.GetString(2243228));
				break;
			case 3:
				do_run(FormName + StringTable.StringPool.GetString(2243285));
				break;
			case 4:
				do_run(FormName + StringTable.StringPool.GetString(2243399));
				break;
			}
		}

		private void lignesadd_Click(object sender, EventArgs e)
		{
			lignes.UpdateFromChild(lignesadd, 1);
			cureEtInterdit();
		}

		private void lignesinsert_Click(object sender, EventArgs e)
		{
			lignes.UpdateFromChild(lignesinsert, 2);
			cureEtInterdit();
		}

		private void lignesremove_Click(object sender, EventArgs e)
		{
			lignes.UpdateFromChild(lignesremove, 3);
			cureEtInterdit();
		}

		private void lignesdelete_Click(object sender, EventArgs e)
		{
			lignes.UpdateFromChild(lignesdelete, 4);
			cureEtInterdit();
		}

		private void lignes_ClickInButton(object sender, EventArgs e)
		{
			unexpand(lignes);
			cureEtInterdit();
		}

		private void pieds_ClickInButton(object sender, EventArgs e)
		{
			unexpand(pieds);
			// The command text contains FormName twice, on each side of a pooled string.
			do_run(FormName + StringTable.StringPool.GetString(2243938) + FormName + StringTable.StringPool.GetString(2243456));
		}

		/// <summary>
		/// Handles the cancel button the same way as cureEtInterdit. Cmd 1 and 2 each send one
		/// command, and any other value sends nothing.
		/// </summary>
		private void cureInterdictAnnuler()
		{
			unexpand(annuler);
			switch (annuler.Cmd)
			{
			case 1:
				do_run(FormName + StringTable.StringPool.GetString(2242821));
				break;
			case 2:
				do_run(FormName + StringTable.StringPool.GetString(2243987));
				break;
			}
		}

		private void annuler_ClickInButton(object sender, EventArgs e)
		{
			cureInterdictAnnuler();
		}

		private void cancelclose_Click(object sender, EventArgs e)
		{
			annuler.UpdateFromChild(cancelclose, 1);
			cureInterdictAnnuler();
		}

		private void cancelnoclose_Click(object sender, EventArgs e)
		{
			annuler.UpdateFromChild(cancelnoclose, 2);
			cureInterdictAnnuler();
		}

		/// <summary>
		/// Maps valider.Cmd to a command the same way. A value other than 1 or 2 sends nothing.
		/// </summary>
		private void cureInterdictValider()
		{
			unexpand(valider);
			switch (valider.Cmd)
			{
			case 1:
				do_run(FormName + StringTable.StringPool.GetString(2242850));
				break;
			case 2:
				do_run(FormName + StringTable.StringPool.GetString(2244028));
				break;
			}
		}

		private void valider_ClickInButton(object sender, EventArgs e)
		{
			cureInterdictValider();
		}

		private void saveclose_Click(object sender, EventArgs e)
		{
			valider.UpdateFromChild(saveclose, 1);
			cureInterdictValider();
		}

		private void saveonly_Click(object sender, EventArgs e)
		{
			valider.UpdateFromChild(saveonly, 2);
			cureInterdictValider();
		}

		private void boutons_compta_Resize(object sender, EventArgs e)
		{
			// Every button gets the same step, taken from lignes. For example, with a step of 126
			// and both optional buttons present, the lefts are 0, 126, 252, 378, 504 and 630.
			// Removed buttons are skipped and the rest close up.
			int num = PreResize(lignes);
			// num2 is the running left edge. It grows by one step after each button that is
			// present.
			int num2 = 0;
			lignes.Left = 0;
			num2 += num;
			// pieds always sits in the second slot, right after lignes.
			pieds.Left = num2;
			num2 += num;
			// anaistat and updown can be null after the removal methods run, so they are checked
			// before use.
			if (anaistat != null)
			{
				anaistat.Left = num2;
				num2 += num;
			}
			if (updown != null)
			{
				updown.Left = num2;
				num2 += num;
			}
			// annuler and valider always take the last two slots, whichever optional buttons were
			// removed.
			annuler.Left = num2;
			num2 += num;
			valider.Left = num2;
		}

		private void cureInterdictAnaistat()
		{
			unexpand(anaistat);
			// The button is disabled on every use, and nothing in this class enables it again.
			anaistat.Enabled = false;
			switch (anaistat.Cmd)
			{
			case 1:
				do_run(FormName + StringTable.StringPool.GetString(2244069));
				break;
			case 2:
				do_run(FormName + StringTable.StringPool.GetString(2244090));
				break;
			}
		}

		private void ana_Click(object sender, EventArgs e)
		{
			anaistat.UpdateFromChild(ana, 1);
			cureInterdictAnaistat();
		}

		private void istat_Click(object sender, EventArgs e)
		{
			anaistat.UpdateFromChild(istat, 2);
			cureInterdictAnaistat();
		}

		private void anaistat_ClickInButton(object sender, EventArgs e)
		{
			unexpand(anaistat);
			cureInterdictAnaistat();
		}

		private void cureInterdictUpDown()
		{
			unexpand(updown);
			switch (updown.Cmd)
			{
			case 1:
				do_run(FormName + StringTable.StringPool.GetString(2242869));
				break;
			case 2:
				do_run(FormName + StringTable.StringPool.GetString(2242888));
				break;
			}
		}

		private void up_Click(object sender, EventArgs e)
		{
			updown.UpdateFromChild(up, 1);
			cureInterdictUpDown();
		}

		private void down_Click(object sender, EventArgs e)
		{
			updown.UpdateFromChild(down, 2);
			cureInterdictUpDown();
		}

		private void updown_ClickInButton(object sender, EventArgs e)
		{
			unexpand(updown);
			cureInterdictUpDown();
		}

		/// <summary>
		/// Keeps analytic as the fixed command and turns the split button into a plain button. The
		/// handlers are detached before SubItems is cleared.
		/// </summary>
		public void anaistat_no_istat()
		{
			// Cmd is fixed before the sub-items are cleared, so the plain button keeps sending the
			// analytic command. The constructor sets Cmd to 1 again after open_config.
			anaistat.UpdateFromChild(ana, 1);
			ana.Click -= ana_Click;
			istat.Click -= istat_Click;
			anaistat.SubItems.Clear();
			anaistat.ShowSubItems = false;
		}

		public void anaistat_no_ana()
		{
			// Same as anaistat_no_istat, but Cmd is fixed at 2 for trade statistics.
			anaistat.UpdateFromChild(istat, 2);
			ana.Click -= ana_Click;
			istat.Click -= istat_Click;
			anaistat.SubItems.Clear();
			anaistat.ShowSubItems = false;
		}

		/// <summary>
		/// Removes the button entirely. Afterwards anaistat is null, so any later use must check
		/// for null first, as Resize does.
		/// </summary>
		public void anaistat_no_ana_istat()
		{
			ana.Click -= ana_Click;
			istat.Click -= istat_Click;
			anaistat.SubItems.Clear();
			anaistat.ShowSubItems = false;
			anaistat.Click -= anaistat_ClickInButton;
			// The button leaves Controls before it is disposed, and only then is the field
			// cleared.
			Controls.Remove(anaistat);
			anaistat.Dispose();
			anaistat = null;
		}

		/// <summary>
		/// Same removal as for anaistat. updown is null afterwards.
		/// </summary>
		public void updown_no_up_down()
		{
			up.Click -= up_Click;
			down.Click -= down_Click;
			updown.SubItems.Clear();
			updown.ShowSubItems = false;
			updown.Click -= updown_ClickInButton;
			Controls.Remove(updown);
			updown.Dispose();
			updown = null;
		}

		private void lignesadd_EnabledChanged(object sender, EventArgs e)
		{
			// If the sub-item that is the current choice becomes disabled, lignes falls back to
			// another sub-item so its main click never runs a disabled operation.
			if (!lignesadd.Enabled && lignes.Cmd == 1)
			{
				// Add falls back to insert. The other three sub-items fall back to add without
				// checking whether add is enabled. For example, if add is disabled and remove is
				// then disabled while Cmd is 3, Cmd becomes 1 even though add is off.
				lignes.UpdateFromChild(lignesinsert, 2);
			}
			// Runs after the fallback, so lignes is disabled only once all four sub-items are
			// disabled.
			btnState();
		}

		private void lignesinsert_EnabledChanged(object sender, EventArgs e)
		{
			if (!lignesinsert.Enabled && lignes.Cmd == 2)
			{
				lignes.UpdateFromChild(lignesadd, 1);
			}
			btnState();
		}

		private void lignesremove_EnabledChanged(object sender, EventArgs e)
		{
			if (!lignesremove.Enabled && lignes.Cmd == 3)
			{
				lignes.UpdateFromChild(lignesadd, 1);
			}
			btnState();
		}

		private void lignesdelete_EnabledChanged(object sender, EventArgs e)
		{
			if (!lignesdelete.Enabled && lignes.Cmd == 4)
			{
				lignes.UpdateFromChild(lignesadd, 1);
			}
			btnState();
		}

		/// <summary>
		/// The split button stays enabled while at least one of its four line operations is
		/// enabled.
		/// </summary>
		private void btnState()
		{
			lignes.Enabled = lignesadd.Enabled || lignesinsert.Enabled || lignesremove.Enabled || lignesdelete.Enabled;
		}

		/// <summary>
		/// Turns save into unlock. The old click handler is detached and the new one attached, so a
		/// click sends only the unlock command. The sub-items are hidden because the save choices
		/// no longer apply.
		/// </summary>
		public void replace_validate_by_unlock()
		{
			// Forces the button back on whatever state it had, and hides the save sub-items.
			valider.Enabled = true;
			valider.ShowSubItems = false;
			valider.Image = StringTable.Resources2.unlock32;
			valider.ClickInButton -= valider_ClickInButton;
			valider.ClickInButton += valider_ClickInButton_new;
			// Iif_langue picks one of three pooled texts according to base.Langue.
			valider.Text0 = _Divers.Iif_langue(base.Langue, StringTable.StringPool.GetString(1417485), StringTable.StringPool.GetString(1417452), StringTable.StringPool.GetString(1417417));
		}

		private void valider_ClickInButton_new(object sender, EventArgs e)
		{
			// Sends a single command and ignores valider.Cmd.
			do_run(FormName + StringTable.StringPool.GetString(2243000));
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
		/// Creates the six buttons at 120 by 48 with design lefts of 0, 127, 254, 381, 509 and 635
		/// in a 758-wide strip. Resize later replaces these lefts with step-based ones. Each
		/// sub-item's Click is wired here. Only the four lignes sub-items also get EnabledChanged
		/// handlers, so only lignes follows its sub-items' enabled state.
		/// </summary>
		private void InitializeComponent()
		{
			this.lignes = new RennoRio.ButtonsForVfp.MercatorButtonX();
			this.lignesadd = new RennoRio.ButtonsForVfp.TorlevikButtonItem();
			this.lignesinsert = new RennoRio.ButtonsForVfp.TorlevikButtonItem();
			this.lignesremove = new RennoRio.ButtonsForVfp.TorlevikButtonItem();
			this.lignesdelete = new RennoRio.ButtonsForVfp.TorlevikButtonItem();
			this.pieds = new RennoRio.ButtonsForVfp.MercatorButtonX();
			this.annuler = new RennoRio.ButtonsForVfp.MercatorButtonX();
			this.cancelclose = new RennoRio.ButtonsForVfp.TorlevikButtonItem();
			this.cancelnoclose = new RennoRio.ButtonsForVfp.TorlevikButtonItem();
			this.valider = new RennoRio.ButtonsForVfp.MercatorButtonX();
			this.saveclose = new RennoRio.ButtonsForVfp.TorlevikButtonItem();
			this.saveonly = new RennoRio.ButtonsForVfp.TorlevikButtonItem();
			this.anaistat = new RennoRio.ButtonsForVfp.MercatorButtonX();
			this.ana = new RennoRio.ButtonsForVfp.TorlevikButtonItem();
			this.istat = new RennoRio.ButtonsForVfp.TorlevikButtonItem();
			this.updown = new RennoRio.ButtonsForVfp.MercatorButtonX();
			this.up = new RennoRio.ButtonsForVfp.TorlevikButtonItem();
			this.down = new RennoRio.ButtonsForVfp.TorlevikButtonItem();
			base.SuspendLayout();
			this.lignes.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.lignes.BackColor = Color.Transparent;
			this.lignes.ColorTable = (DevComponents.DotNetBar.eButtonColor)3;
			this.lignes.Font = new Font(StringTable.StringPool.GetString(21598), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.lignes.Image = StringTable.Resources2.wadd32;
			this.lignes.Location = new Point(0, 0);
			this.lignes.Name = StringTable.StringPool.GetString(876485);
			this.lignes.Size = new Size(120, 48);
			this.lignes.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[4]
			{
				this.lignesadd,
				this.lignesinsert,
				this.lignesremove,
				this.lignesdelete
			});
			this.lignes.SubItemsExpandWidth = 16;
			this.lignes.TabIndex = 0;
			this.lignes.Text = StringTable.StringPool.GetString(353153);
			this.lignes.Text0 = StringTable.StringPool.GetString(353153);
			this.lignes.TextE = StringTable.StringPool.GetString(352971);
			this.lignes.TextN = StringTable.StringPool.GetString(352988);
			this.lignes.ClickInButton += new RennoRio.ButtonsForVfp.MercatorButtonX.ClickInButtonHandler(this.lignes_ClickInButton);
			this.lignesadd.GlobalItem = false;
			this.lignesadd.Image = StringTable.Resources2.wadd16;
			this.lignesadd.Image32 = StringTable.Resources2.wadd32;
			this.lignesadd.Name = StringTable.StringPool.GetString(2243481);
			this.lignesadd.Text = StringTable.StringPool.GetString(353153);
			this.lignesadd.TextE = StringTable.StringPool.GetString(352971);
			this.lignesadd.TextN = StringTable.StringPool.GetString(352988);
			this.lignesadd.Click += new EventHandler(lignesadd_Click);
			this.lignesadd.EnabledChanged += new EventHandler(lignesadd_EnabledChanged);
			this.lignesinsert.GlobalItem = false;
			this.lignesinsert.Image = StringTable.Resources2.wins16;
			this.lignesinsert.Image32 = StringTable.Resources2.wins32;
			this.lignesinsert.Name = StringTable.StringPool.GetString(2243500);
			this.lignesinsert.Text = StringTable.StringPool.GetString(713765);
			this.lignesinsert.TextE = StringTable.StringPool.GetString(713792);
			this.lignesinsert.TextN = StringTable.StringPool.GetString(713815);
			this.lignesinsert.Click += new EventHandler(lignesinsert_Click);
			this.lignesinsert.EnabledChanged += new EventHandler(lignesinsert_EnabledChanged);
			this.lignesremove.GlobalItem = false;
			this.lignesremove.Image = StringTable.Resources2.wrem16;
			this.lignesremove.Image32 = StringTable.Resources2.wrem32;
			this.lignesremove.Name = StringTable.StringPool.GetString(2243525);
			this.lignesremove.Text = StringTable.StringPool.GetString(352940);
			this.lignesremove.TextE = StringTable.StringPool.GetString(353062);
			this.lignesremove.TextN = StringTable.StringPool.GetString(353085);
			this.lignesremove.Click += new EventHandler(lignesremove_Click);
			this.lignesremove.EnabledChanged += new EventHandler(lignesremove_EnabledChanged);
			this.lignesdelete.GlobalItem = false;
			this.lignesdelete.Image = StringTable.Resources2.wdel16;
			this.lignesdelete.Image32 = StringTable.Resources2.wdel32;
			this.lignesdelete.Name = StringTable.StringPool.GetString(2243550);
			this.lignesdelete.Text = StringTable.StringPool.GetString(876592);
			this.lignesdelete.TextE = StringTable.StringPool.GetString(876647);
			this.lignesdelete.TextN = StringTable.StringPool.GetString(876680);
			this.lignesdelete.Click += new EventHandler(lignesdelete_Click);
			this.lignesdelete.EnabledChanged += new EventHandler(lignesdelete_EnabledChanged);
			this.pieds.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.pieds.BackColor = Color.Transparent;
			this.pieds.ColorTable = (DevComponents.DotNetBar.eButtonColor)3;
			this.pieds.Config = false;
			this.pieds.Font = new Font(StringTable.StringPool.GetString(21598), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.pieds.Image = StringTable.Resources2.pieds32;
			this.pieds.Location = new Point(127, 0);
			this.pieds.Name = StringTable.StringPool.GetString(907454);
			this.pieds.Size = new Size(120, 48);
			this.pieds.SubItemsExpandWidth = 16;
			this.pieds.TabIndex = 1;
			this.pieds.Text = StringTable.StringPool.GetString(578833);
			this.pieds.Text0 = StringTable.StringPool.GetString(578833);
			this.pieds.TextE = StringTable.StringPool.GetString(578803);
			this.pieds.TextN = StringTable.StringPool.GetString(578816);
			this.pieds.ClickInButton += new RennoRio.ButtonsForVfp.MercatorButtonX.ClickInButtonHandler(this.pieds_ClickInButton);
			this.annuler.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.annuler.BackColor = Color.Transparent;
			this.annuler.ColorTable = (DevComponents.DotNetBar.eButtonColor)3;
			this.annuler.Font = new Font(StringTable.StringPool.GetString(21598), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.annuler.Image = StringTable.Resources2.cancelclose32;
			this.annuler.Location = new Point(509, 0);
			this.annuler.Name = StringTable.StringPool.GetString(876054);
			this.annuler.Size = new Size(120, 48);
			this.annuler.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[2]
			{
				this.cancelclose,
				this.cancelnoclose
			});
			this.annuler.SubItemsExpandWidth = 16;
			this.annuler.TabIndex = 2;
			this.annuler.Text = StringTable.StringPool.GetString(876069);
			this.annuler.Text0 = StringTable.StringPool.GetString(876069);
			this.annuler.TextE = StringTable.StringPool.GetString(876104);
			this.annuler.TextN = StringTable.StringPool.GetString(876137);
			this.annuler.ClickInButton += new RennoRio.ButtonsForVfp.MercatorButtonX.ClickInButtonHandler(this.annuler_ClickInButton);
			this.cancelclose.GlobalItem = false;
			this.cancelclose.Image = StringTable.Resources2.cancelclose16;
			this.cancelclose.Image32 = StringTable.Resources2.cancelclose32;
			this.cancelclose.Name = StringTable.StringPool.GetString(876178);
			this.cancelclose.Text = StringTable.StringPool.GetString(876069);
			this.cancelclose.TextE = StringTable.StringPool.GetString(876104);
			this.cancelclose.TextN = StringTable.StringPool.GetString(876137);
			this.cancelclose.Click += new EventHandler(cancelclose_Click);
			this.cancelnoclose.GlobalItem = false;
			this.cancelnoclose.Image = StringTable.Resources2.cancelnoclose16;
			this.cancelnoclose.Image32 = StringTable.Resources2.cancelnoclose32;
			this.cancelnoclose.Name = StringTable.StringPool.GetString(876201);
			this.cancelnoclose.Text = StringTable.StringPool.GetString(876228);
			this.cancelnoclose.TextE = StringTable.StringPool.GetString(876279);
			this.cancelnoclose.TextN = StringTable.StringPool.GetString(876320);
			this.cancelnoclose.Click += new EventHandler(cancelnoclose_Click);
			this.valider.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.valider.BackColor = Color.Transparent;
			this.valider.ColorTable = (DevComponents.DotNetBar.eButtonColor)3;
			this.valider.Font = new Font(StringTable.StringPool.GetString(21598), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.valider.Image = StringTable.Resources2.saveclose32;
			this.valider.Location = new Point(635, 0);
			this.valider.Name = StringTable.StringPool.GetString(876003);
			this.valider.Size = new Size(120, 48);
			this.valider.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[2]
			{
				this.saveclose,
				this.saveonly
			});
			this.valider.SubItemsExpandWidth = 16;
			this.valider.TabIndex = 3;
			this.valider.Text = StringTable.StringPool.GetString(693369);
			this.valider.Text0 = StringTable.StringPool.GetString(693369);
			this.valider.TextE = StringTable.StringPool.GetString(693412);
			this.valider.TextN = StringTable.StringPool.GetString(693441);
			this.valider.ClickInButton += new RennoRio.ButtonsForVfp.MercatorButtonX.ClickInButtonHandler(this.valider_ClickInButton);
			this.saveclose.GlobalItem = false;
			this.saveclose.Image = StringTable.Resources2.saveclose16;
			this.saveclose.Image32 = StringTable.Resources2.saveclose32;
			this.saveclose.Name = StringTable.StringPool.GetString(876018);
			this.saveclose.Text = StringTable.StringPool.GetString(693369);
			this.saveclose.TextE = StringTable.StringPool.GetString(693412);
			this.saveclose.TextN = StringTable.StringPool.GetString(693441);
			this.saveclose.Click += new EventHandler(saveclose_Click);
			this.saveonly.GlobalItem = false;
			this.saveonly.Image = StringTable.Resources2.saveonly16;
			this.saveonly.Image32 = StringTable.Resources2.saveonly32;
			this.saveonly.Name = StringTable.StringPool.GetString(876037);
			this.saveonly.Text = StringTable.StringPool.GetString(352808);
			this.saveonly.TextE = StringTable.StringPool.GetString(352831);
			this.saveonly.TextN = StringTable.StringPool.GetString(352840);
			this.saveonly.Click += new EventHandler(saveonly_Click);
			this.anaistat.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.anaistat.BackColor = Color.Transparent;
			this.anaistat.ColorTable = (DevComponents.DotNetBar.eButtonColor)3;
			this.anaistat.Font = new Font(StringTable.StringPool.GetString(21598), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.anaistat.Image = StringTable.Resources2.ana32;
			this.anaistat.Location = new Point(254, 0);
			this.anaistat.Name = StringTable.StringPool.GetString(2244115);
			this.anaistat.Size = new Size(120, 48);
			this.anaistat.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[2]
			{
				this.ana,
				this.istat
			});
			this.anaistat.SubItemsExpandWidth = 16;
			this.anaistat.TabIndex = 4;
			this.anaistat.Text = StringTable.StringPool.GetString(1417904);
			this.anaistat.Text0 = StringTable.StringPool.GetString(1417904);
			this.anaistat.TextE = StringTable.StringPool.GetString(1417943);
			this.anaistat.TextN = StringTable.StringPool.GetString(1417972);
			this.anaistat.ClickInButton += new RennoRio.ButtonsForVfp.MercatorButtonX.ClickInButtonHandler(this.anaistat_ClickInButton);
			this.ana.GlobalItem = false;
			this.ana.Image = StringTable.Resources2.AnalysisIcon;
			this.ana.Image32 = StringTable.Resources2.ana32;
			this.ana.Name = StringTable.StringPool.GetString(495524);
			this.ana.Text = StringTable.StringPool.GetString(1417904);
			this.ana.TextE = StringTable.StringPool.GetString(1417943);
			this.ana.TextN = StringTable.StringPool.GetString(1417972);
			this.ana.Click += new EventHandler(ana_Click);
			this.istat.GlobalItem = false;
			this.istat.Image = StringTable.Resources2.intrastat16;
			this.istat.Image32 = StringTable.Resources2.intrastat32;
			this.istat.Name = StringTable.StringPool.GetString(1413982);
			this.istat.Text = StringTable.StringPool.GetString(1418013);
			this.istat.TextE = StringTable.StringPool.GetString(1418050);
			this.istat.TextN = StringTable.StringPool.GetString(1418081);
			this.istat.Click += new EventHandler(istat_Click);
			this.updown.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.updown.BackColor = Color.Transparent;
			this.updown.Cmd = 2;
			this.updown.ColorTable = (DevComponents.DotNetBar.eButtonColor)3;
			this.updown.Font = new Font(StringTable.StringPool.GetString(21598), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.updown.Image = StringTable.Resources2.down32;
			this.updown.Location = new Point(381, 0);
			this.updown.Name = StringTable.StringPool.GetString(947709);
			this.updown.Size = new Size(120, 48);
			this.updown.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[2]
			{
				this.up,
				this.down
			});
			this.updown.SubItemsExpandWidth = 16;
			this.updown.TabIndex = 5;
			this.updown.Text = StringTable.StringPool.GetString(1417786);
			this.updown.Text0 = StringTable.StringPool.GetString(1417786);
			this.updown.TextE = StringTable.StringPool.GetString(1417821);
			this.updown.TextN = StringTable.StringPool.GetString(1417846);
			this.updown.ClickInButton += new RennoRio.ButtonsForVfp.MercatorButtonX.ClickInButtonHandler(this.updown_ClickInButton);
			this.up.GlobalItem = false;
			this.up.Image = StringTable.Resources2.up16;
			this.up.Image32 = StringTable.Resources2.up32;
			this.up.Name = StringTable.StringPool.GetString(947819);
			this.up.Text = StringTable.StringPool.GetString(1417747);
			this.up.TextE = StringTable.StringPool.GetString(1383649);
			this.up.TextN = StringTable.StringPool.GetString(947790);
			this.up.Click += new EventHandler(up_Click);
			this.down.GlobalItem = false;
			this.down.Image = StringTable.Resources2.down16;
			this.down.Image32 = StringTable.Resources2.down32;
			this.down.Name = StringTable.StringPool.GetString(947888);
			this.down.Text = StringTable.StringPool.GetString(1417786);
			this.down.TextE = StringTable.StringPool.GetString(1417821);
			this.down.TextN = StringTable.StringPool.GetString(1417846);
			this.down.Click += new EventHandler(down_Click);
			this.BackgroundImage = StringTable.Resources2.bleu;
			base.Controls.Add(this.updown);
			base.Controls.Add(this.anaistat);
			base.Controls.Add(this.valider);
			base.Controls.Add(this.annuler);
			base.Controls.Add(this.pieds);
			base.Controls.Add(this.lignes);
			base.Name = StringTable.StringPool.GetString(2244132);
			base.Size = new Size(758, 48);
			base.Resize += new EventHandler(boutons_compta_Resize);
			base.ResumeLayout(false);
		}
	}
}
