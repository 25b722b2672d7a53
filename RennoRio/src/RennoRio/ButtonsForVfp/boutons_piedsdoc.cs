/*
 * Builds a three-button document footer (the divers menu button, then annuler and valider) and
 * sends each click to the host through do_run, with the form name joined to a pooled class string.
 * The full constructor wraps the host object in a tunnel and builds the controls. It then applies
 * the language and the saved configuration, removes the disabled menu items, and resets the menu
 * button's Cmd so it does not point at a removed item. Cmd is the shared state: menu item clicks
 * set it and RunDivers reads it. Resize lays the buttons out in a row.
 */
using MercatorTunnel;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Dialogs2;
using DevComponents.DotNetBar;

namespace RennoRio.ButtonsForVfp
{
	/// <summary>
	/// Document footer bar: the divers button carries a submenu whose Cmd value (1 linked, 2 PDF, 3
	/// e-invoicing, 4 EDI) picks the action run on a direct click.
	/// </summary>
	[ToolboxItem(false)]
	public class boutons_piedsdoc : MercatorBoutons
	{
		private IContainer components;

		public MercatorButtonX annuler;

		public MercatorButtonX valider;

		public MercatorButtonX divers;

		public TorlevikButtonItem lies;

		public TorlevikButtonItem pdf;

		public TorlevikButtonItem einv;

		public TorlevikButtonItem EdiItem;

		public boutons_piedsdoc()
		{
			InitializeComponent();
			// Without a host object, no tunnel or form name is set here, and the pooled string
			// takes the place the other constructor gives to the language.
			count_buttonx(StringPool.GetString(10194));
		}

		public boutons_piedsdoc(object FoxObject, string forname, string langue, bool isLiesEnabled, bool isPdfEnabled, bool isEinvEnabled, bool isEdiEnabled)
		{
			object objectValue = RuntimeHelpers.GetObjectValue(FoxObject);
			string formName = forname;
			string language = langue;
			base.TunnelObject = new MercatorTunnel.Tunnel(objectValue);
			// Every click handler builds its class string from FormName, so it is set before any
			// control exists.
			base.FormName = formName;
			InitializeComponent();
			// With all four options off the menu button stays visible but cannot be used.
			if (!isLiesEnabled && !isPdfEnabled && !isEinvEnabled && !isEdiEnabled)
			{
				this.divers.Enabled = false;
			}
			count_buttonx(language);
			set_langue(language);
			// open_config may restore a saved Cmd, so the checks below must run after it to
			// replace a choice whose item is being removed.
			open_config();
			if (!isPdfEnabled)
			{
				// The handler is detached before Dispose and the field is nulled. Later code uses
				// pdf only when isPdfEnabled is true, so the null field is not read.
				this.pdf.Click -= new EventHandler(pdf_Click);
				this.divers.SubItems.Remove(this.pdf);
				this.pdf.Dispose();
				this.pdf = null;
				// The removed item was the current choice, so the button falls back to linked
				// documents.
				if (this.divers.Cmd == 2)
				{
					// lies is still present here, because it can only be removed after all three
					// optional items have been handled.
					this.divers.UpdateFromChild(this.lies, 1);
				}
			}
			if (!isEinvEnabled)
			{
				this.einv.Click -= new EventHandler(einv_Click);
				this.divers.SubItems.Remove(this.einv);
				this.einv.Dispose();
				this.einv = null;
				if (this.divers.Cmd == 3)
				{
					this.divers.UpdateFromChild(this.lies, 1);
				}
			}
			if (!isEdiEnabled)
			{
				this.EdiItem.Click -= new EventHandler(edi_Click);
				this.divers.SubItems.Remove(this.EdiItem);
				this.EdiItem.Dispose();
				this.EdiItem = null;
				if (this.divers.Cmd == 4)
				{
					this.divers.UpdateFromChild(this.lies, 1);
				}
			}
			// Only linked documents remains, so the submenu is dropped and the button acts as a
			// plain linked-documents button with Cmd still 1.
			if (this.divers.SubItems.Count == 1)
			{
				// The final block requires Count above one, so the nulled lies field is not read
				// after this point.
				this.lies.Click -= new EventHandler(lies_Click);
				this.divers.ShowSubItems = false;
				this.divers.SubItems.Clear();
				this.lies.Dispose();
				this.lies = null;
			}
			// Linked documents stay listed but disabled; the default moves to the first enabled
			// item in order PDF, e-invoicing, EDI. Each return stops the later, lower-priority
			// choices from overriding it.
			if (this.divers.SubItems.Count > 1 && this.divers.Cmd == 1 && !isLiesEnabled)
			{
				this.lies.Enabled = false;
				if (isPdfEnabled)
				{
					this.divers.UpdateFromChild(this.pdf, 2);
					return;
				}
				if (isEinvEnabled)
				{
					this.divers.UpdateFromChild(this.einv, 3);
					return;
				}
				if (isEdiEnabled)
				{
					this.divers.UpdateFromChild(this.EdiItem, 4);
				}
			}
		}

		private void annuler_ClickInButton(object sender, EventArgs e)
		{
			// The button is unexpanded, then the form name joined to this button's class string
			// runs with true. valider_ClickInButton differs only in its string.
			unexpand(this.annuler);
			string formName = base.FormName;
			string classe = StringPool.GetString(2242821);
			do_run(formName + classe, true);
		}

		private void valider_ClickInButton(object sender, EventArgs e)
		{
			unexpand(this.valider);
			string formName = FormName;
			string classe = StringPool.GetString(2242850);
			do_run(formName + classe, true);
		}

		/// <summary>
		/// Each case passes the form name plus a class and form name plus a parameter to the host;
		/// an unknown Cmd does nothing.
		/// </summary>
		private void RunDivers()
		{
			// This runs before the switch, so the button is unexpanded even when Cmd matches no
			// case.
			unexpand(this.divers);
			switch (this.divers.Cmd)
			{
			case 1:
			{
				string formName = FormName;
				string classe = StringPool.GetString(2244717);
				// Every case shares this parameter string and differs only in the class string. A
				// new option needs a case here, a submenu item and a removal branch in the
				// constructor.
				string parametre = StringPool.GetString(2245438);
				do_run(formName + classe, formName + parametre);
				return;
			}
			case 2:
			{
				string formName = FormName;
				string classe = StringPool.GetString(2245465);
				string parametre = StringPool.GetString(2245438);
				do_run(formName + classe, formName + parametre);
				return;
			}
			case 3:
			{
				string formName = FormName;
				string classe = StringPool.GetString(2245486);
				string parametre = StringPool.GetString(2245438);
				do_run(formName + classe, formName + parametre);
				return;
			}
			case 4:
			{
				string formName = FormName;
				string classe = StringPool.GetString(2245509);
				string parametre = StringPool.GetString(2245438);
				do_run(formName + classe, formName + parametre);
				break;
			}
			default:
				return;
			}
		}

		private void divers_ClickInButton(object sender, EventArgs e)
		{
			RunDivers();
		}

		/// <summary>
		/// Picking a menu item also makes it the button's default, so later direct clicks repeat
		/// the same action.
		/// </summary>
		private void lies_Click(object sender, EventArgs e)
		{
			this.divers.UpdateFromChild(this.lies, 1);
			RunDivers();
		}

		private void pdf_Click(object sender, EventArgs e)
		{
			this.divers.UpdateFromChild(this.pdf, 2);
			RunDivers();
		}

		private void einv_Click(object sender, EventArgs e)
		{
			this.divers.UpdateFromChild(this.einv, 3);
			RunDivers();
		}

		private void edi_Click(object sender, EventArgs e)
		{
			this.divers.UpdateFromChild(this.EdiItem, 4);
			RunDivers();
		}

		/// <summary>
		/// PreResize reads its width from divers, so the menu button sets the step for all three.
		/// </summary>
		private void boutons_piedsdoc_Resize(object sender, EventArgs e)
		{
			// Example: if PreResize returns 126, divers sits at 0, annuler at 126 and valider at
			// 252, the same positions the designer code gives them.
			int width = PreResize(this.divers);
			int left = 0;
			this.divers.Left = 0;
			left += width;
			this.annuler.Left = left;
			left += width;
			this.valider.Left = left;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The divers SubItems are added in the order lies, pdf, einv, EdiItem, matching Cmd values
		/// 1 to 4. The Click handlers wired here are the ones the constructor detaches when it
		/// removes an item. Only valider and annuler set Config to false.
		/// </summary>
		private void InitializeComponent()
		{
			this.divers = new MercatorButtonX();
			this.lies = new TorlevikButtonItem();
			this.pdf = new TorlevikButtonItem();
			this.einv = new TorlevikButtonItem();
			this.EdiItem = new TorlevikButtonItem();
			this.valider = new MercatorButtonX();
			this.annuler = new MercatorButtonX();
			this.SuspendLayout();
			MercatorButtonX diversButton = this.divers;
			diversButton.AccessibleRole = AccessibleRole.PushButton;
			diversButton.BackColor = Color.Transparent;
			diversButton.ColorTable = DevComponents.DotNetBar.eButtonColor.Mercator;
			diversButton.Font = new Font(StringPool.GetString(21598), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			diversButton.Image = Resources2.piecesliees32;
			diversButton.Location = new Point(0, 0);
			diversButton.Name = StringPool.GetString(1750000);
			diversButton.Size = new Size(120, 48);
			diversButton.SubItems.AddRange(new BaseItem[]
			{
				this.lies,
				this.pdf,
				this.einv,
				this.EdiItem
			});
			diversButton.SubItemsExpandWidth = 16;
			diversButton.TabIndex = 0;
			diversButton.Text = StringPool.GetString(2245530);
			diversButton.Text0 = StringPool.GetString(2245561);
			diversButton.TextE = StringPool.GetString(2245590);
			diversButton.TextN = StringPool.GetString(2245623);
			diversButton.ClickInButton += new MercatorButtonX.ClickInButtonHandler(divers_ClickInButton);
			this.lies.GlobalItem = false;
			this.lies.Image = Resources2.piecesliees16;
			this.lies.Image32 = Resources2.piecesliees32;
			this.lies.Name = StringPool.GetString(2245662);
			this.lies.Text = StringPool.GetString(2245561);
			this.lies.TextE = StringPool.GetString(2245590);
			this.lies.TextN = StringPool.GetString(2245623);
			this.lies.Click += new EventHandler(this.lies_Click);
			this.pdf.GlobalItem = false;
			this.pdf.Image = Resources2.pdf16;
			this.pdf.Image32 = Resources2.pdf32;
			this.pdf.Name = StringPool.GetString(1352710);
			this.pdf.Text = StringPool.GetString(962572);
			this.pdf.TextE = StringPool.GetString(1352717);
			this.pdf.TextN = StringPool.GetString(1352746);
			this.pdf.Click += new EventHandler(this.pdf_Click);
			this.einv.GlobalItem = false;
			this.einv.Image = Resources2.isabel16;
			this.einv.Image32 = Resources2.isabel32;
			this.einv.Name = StringPool.GetString(2245671);
			this.einv.Text = StringPool.GetString(2245680);
			this.einv.TextE = StringPool.GetString(2245680);
			this.einv.TextN = StringPool.GetString(2245680);
			this.einv.Click += new EventHandler(this.einv_Click);
			this.EdiItem.GlobalItem = false;
			this.EdiItem.Image = Resources2.xml16;
			this.EdiItem.Image32 = Resources2.xml32;
			this.EdiItem.Name = StringPool.GetString(2245697);
			this.EdiItem.Text = StringPool.GetString(2245704);
			this.EdiItem.TextE = StringPool.GetString(2245729);
			this.EdiItem.TextN = StringPool.GetString(2245729);
			this.EdiItem.Click += new EventHandler(this.edi_Click);
			MercatorButtonX validerButton = this.valider;
			validerButton.AccessibleRole = AccessibleRole.PushButton;
			validerButton.BackColor = Color.Transparent;
			validerButton.ColorTable = DevComponents.DotNetBar.eButtonColor.Mercator;
			validerButton.Config = false;
			validerButton.Font = new Font(StringPool.GetString(21598), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			validerButton.Image = Resources2.saveclose32;
			validerButton.Location = new Point(252, 0);
			validerButton.Name = StringPool.GetString(876003);
			validerButton.Size = new Size(120, 48);
			validerButton.SubItemsExpandWidth = 16;
			validerButton.TabIndex = 2;
			validerButton.Text = StringPool.GetString(2243033);
			validerButton.Text0 = StringPool.GetString(693369);
			validerButton.TextE = StringPool.GetString(693412);
			validerButton.TextN = StringPool.GetString(693441);
			validerButton.ClickInButton += new MercatorButtonX.ClickInButtonHandler(valider_ClickInButton);
			MercatorButtonX annulerButton = this.annuler;
			annulerButton.AccessibleRole = AccessibleRole.PushButton;
			annulerButton.BackColor = Color.Transparent;
			annulerButton.ColorTable = DevComponents.DotNetBar.eButtonColor.Mercator;
			annulerButton.Config = false;
			annulerButton.Font = new Font(StringPool.GetString(21598), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			annulerButton.Image = Resources2.cancelclose32;
			annulerButton.Location = new Point(126, 0);
			annulerButton.Name = StringPool.GetString(876054);
			annulerButton.Size = new Size(120, 48);
			annulerButton.SubItemsExpandWidth = 16;
			annulerButton.TabIndex = 1;
			annulerButton.Text = StringPool.GetString(2243078);
			annulerButton.Text0 = StringPool.GetString(876069);
			annulerButton.TextE = StringPool.GetString(876104);
			annulerButton.TextN = StringPool.GetString(876137);
			annulerButton.ClickInButton += new MercatorButtonX.ClickInButtonHandler(annuler_ClickInButton);
			base.AutoScaleDimensions = new SizeF(6f, 13f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.BackgroundImage = Resources2.bleu;
			base.Controls.Add(this.divers);
			base.Controls.Add(this.valider);
			base.Controls.Add(this.annuler);
			base.DoKeyUp = false;
			base.Name = StringPool.GetString(2245754);
			base.Size = new Size(375, 48);
			base.Resize += new EventHandler(this.boutons_piedsdoc_Resize);
			this.ResumeLayout(false);
		}
	}
}
