/*
 * A strip of four buttons (browser, navigation, linked documents, save) that turns each click into
 * a script name and passes it to do_run. The navigation button holds four sub-items for top,
 * previous, next and bottom. Its Cmd value carries the chosen move into the script name. The
 * hosted constructor wraps the given object in a Tunnel and sets both compl_nom and FormName to
 * the form name. It then builds the controls, sets the language and opens the configuration.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MercatorTunnel;

namespace RennoRio.ButtonsForVfp
{
	/// <summary>
	/// Description résumée de boutons_domvir.
	/// </summary>
	[System.ComponentModel.ToolboxItem(false)]
	public class boutons_domvir : MercatorBoutons
	{
		/// <summary>
		/// Variable nécessaire au concepteur.
		/// </summary>
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// naviguer owns the four go_ sub-items, and the navigation handlers read its Cmd to build
		/// the script name.
		/// </summary>
		public MercatorButtonX naviguer;
		public MercatorButtonX browser;
		public MercatorButtonX pieceliees;
		public TorlevikButtonItem go_top;
		public TorlevikButtonItem go_prev;
		public TorlevikButtonItem go_next;
		public TorlevikButtonItem go_bottom;
		public MercatorButtonX floppy;

		public boutons_domvir(object FoxObject, string formname, string langue)
		{
			//
			// Requis pour la prise en charge du Concepteur Windows Forms
			//

			TunnelObject = new Tunnel(FoxObject);
			compl_nom	= formname;
			FormName	= formname;
			// InitializeComponent creates the buttons and wires their own clicks, so the remaining
			// set-up steps come after it.
			InitializeComponent();
			count_buttonx(langue);
			// When NavigationButton is null, only the sub-item Click handlers wired in
			// InitializeComponent raise the navigation scripts.
			if (NavigationButton!=null)
			{
				// The navigation control gets the same handlers as the sub-items, so both routes
				// raise the same scripts.
				NavigationButton.prevButton.Click+=new System.EventHandler(naviguer_prev);
				NavigationButton.nextButton.Click+=new System.EventHandler(naviguer_next);
				NavigationButton.topItem.Click+=new System.EventHandler(naviguer_top);
				NavigationButton.bottomItem.Click+=new System.EventHandler(naviguer_bottom);
			}
			// set_langue gets the same language string that count_buttonx received, and
			// open_config runs last.
			set_langue(langue);
			open_config();
		}
		/// <summary>
		/// This constructor sets no tunnel and no form name, so clicks here build script names from
		/// FormName unset.
		/// </summary>
		public boutons_domvir()
		{
			InitializeComponent();
			// "Navigation" is passed where the other constructor passes the language string, and
			// set_langue and open_config are not called.
			count_buttonx("Navigation");
		}

		#region code généré par le Concepteur de composants
		private void naviguer_bottom(object sender, System.EventArgs e)
		{
			// Codes 1 to 4 stand for top, previous, next and bottom; UpdateFromChild takes the
			// child item and its code before the script runs.
			naviguer.UpdateFromChild(go_bottom,4);
			naviguer_clic();
		}

		private void naviguer_next(object sender, System.EventArgs e)
		{
			naviguer.UpdateFromChild(go_next,3);
			naviguer_clic();
		}

		private void naviguer_prev(object sender, System.EventArgs e)
		{
			naviguer.UpdateFromChild(go_prev,2);
			naviguer_clic();
		}

		private void naviguer_top(object sender, System.EventArgs e)
		{
			naviguer.UpdateFromChild(go_top,1);
			naviguer_clic();
		}

		/// <summary>
		/// A click on the main part of the button repeats the last chosen move instead of picking a
		/// new one.
		/// </summary>
		private void naviguer_button_clic(object sender, System.EventArgs e)
		{
			unexpand(naviguer);
			naviguer_clic();
		}

		private void naviguer_clic()
		{
			// The script name ends with the current Cmd, so it names whichever move last ran; Cmd
			// starts at 3, the "next" command.
			do_run(FormName+"Clic bouton naviguer"+naviguer.Cmd.ToString()+"_Clic");
		}

		private void browser_clic(object sender, System.EventArgs e)
		{
			unexpand(browser);
			// The parts are joined with no separator: with FormName "Fiche" the script name is
			// "FicheClic bouton browser".
			do_run(FormName+"Clic bouton browser");
		}

		private void domvir_resize(object sender, System.EventArgs e)
		{
			// Each button is placed one step to the right of the one before it, in the order
			// browser, navigation, linked documents, save.
			int step=PreResize(browser);
			int left=0;
			browser.Left = left;
			left=left+step;
			naviguer.Left = left;
			left=left+step;
			pieceliees.Left = left;
			left=left+step;
			floppy.Left = left;
			left=left+step;
			// The navigation control must follow the navigation button so the two stay lined up
			// after a resize.
			if (NavigationButton!=null)
				NavigationButton.Left=naviguer.Left;
		}
		private void floppy_clic(object sender, System.EventArgs e)
		{
			unexpand(floppy);
			do_run(FormName+"Clic bouton floppy");
		}

		private void piece_liees_clic(object sender, System.EventArgs e)
		{
			unexpand(pieceliees);
			do_run(FormName+"Clic bouton pièce liées");
		}

		/// <summary>
		/// Nettoyage des ressources utilisées.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// The designer container is released only when disposing is true, while base.Dispose
			// runs in both cases.
			if (disposing)
			{
				if (components != null)
					components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			browser = new MercatorButtonX();
			naviguer = new MercatorButtonX();
			go_top = new TorlevikButtonItem();
			go_prev = new TorlevikButtonItem();
			go_next = new TorlevikButtonItem();
			go_bottom = new TorlevikButtonItem();
			pieceliees = new MercatorButtonX();
			floppy = new MercatorButtonX();
			SuspendLayout();
			//
			// browser
			//
			browser.AccessibleRole = AccessibleRole.PushButton;
			browser.BackColor = Color.Transparent;
			browser.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
			browser.Config = false;
			browser.Font = new Font(Dialogs2.StringPool.GetString(21598), 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			browser.Image = Dialogs2.Resources2.browser;
			browser.Location = new Point(0, 0);
			browser.Name = Dialogs2.StringPool.GetString(21296);
			browser.Size = new Size(120, 48);
			browser.SubItemsExpandWidth = 16;
			browser.TabIndex = 0;
			browser.Text = Dialogs2.StringPool.GetString(703874);
			browser.Text0 = Dialogs2.StringPool.GetString(703874);
			browser.TextE = Dialogs2.StringPool.GetString(703887);
			browser.TextN = Dialogs2.StringPool.GetString(703900);
			browser.ClickInButton += new MercatorButtonX.ClickInButtonHandler(browser_clic);
			//
			// naviguer
			//
			naviguer.AccessibleRole = AccessibleRole.PushButton;
			naviguer.BackColor = Color.Transparent;
			naviguer.Cmd = 3;
			naviguer.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
			naviguer.Font = new Font(Dialogs2.StringPool.GetString(21598), 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			naviguer.Image = Dialogs2.Resources2.go_next32;
			naviguer.Location = new Point(126, 0);
			naviguer.Name = Dialogs2.StringPool.GetString(703768);
			naviguer.Naviguer = true;
			naviguer.Size = new Size(120, 48);
			naviguer.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] { go_top, go_prev, go_next, go_bottom });
			naviguer.SubItemsExpandWidth = 16;
			naviguer.TabIndex = 1;
			naviguer.Text = Dialogs2.StringPool.GetString(21864);
			naviguer.Text0 = Dialogs2.StringPool.GetString(21864);
			naviguer.TextE = Dialogs2.StringPool.GetString(21893);
			naviguer.TextN = Dialogs2.StringPool.GetString(21916);
			naviguer.ClickInButton += new MercatorButtonX.ClickInButtonHandler(naviguer_button_clic);
			//
			// go_top
			//
			go_top.Image = Dialogs2.Resources2.go_top16;
			go_top.Image32 = Dialogs2.Resources2.go_top32;
			go_top.Name = Dialogs2.StringPool.GetString(703785);
			go_top.Text = Dialogs2.StringPool.GetString(21768);
			go_top.TextE = Dialogs2.StringPool.GetString(21797);
			go_top.TextN = Dialogs2.StringPool.GetString(21822);
			go_top.Click += new System.EventHandler(naviguer_top);
			//
			// go_prev
			//
			go_prev.Image = Dialogs2.Resources2.go_prev16;
			go_prev.Image32 = Dialogs2.Resources2.go_prev32;
			go_prev.Name = Dialogs2.StringPool.GetString(703798);
			go_prev.Text = Dialogs2.StringPool.GetString(21656);
			go_prev.TextE = Dialogs2.StringPool.GetString(21689);
			go_prev.TextN = Dialogs2.StringPool.GetString(21720);
			go_prev.Click += new System.EventHandler(naviguer_prev);
			//
			// go_next
			//
			go_next.GlobalItem = false;
			go_next.Image = Dialogs2.Resources2.go_next16;
			go_next.Image32 = Dialogs2.Resources2.go_next32;
			go_next.Name = Dialogs2.StringPool.GetString(703813);
			go_next.Text = Dialogs2.StringPool.GetString(21864);
			go_next.TextE = Dialogs2.StringPool.GetString(21893);
			go_next.TextN = Dialogs2.StringPool.GetString(21916);
			go_next.Click += new System.EventHandler(naviguer_next);
			//
			// go_bottom
			//
			go_bottom.GlobalItem = false;
			go_bottom.Image = Dialogs2.Resources2.go_bottom16;
			go_bottom.Image32 = Dialogs2.Resources2.go_bottom32;
			go_bottom.Name = Dialogs2.StringPool.GetString(703828);
			go_bottom.Text = Dialogs2.StringPool.GetString(21968);
			go_bottom.TextE = Dialogs2.StringPool.GetString(21997);
			go_bottom.TextN = Dialogs2.StringPool.GetString(22020);
			go_bottom.Click += new System.EventHandler(naviguer_bottom);
			//
			// pieceliees
			//
			pieceliees.AccessibleRole = AccessibleRole.PushButton;
			pieceliees.BackColor = Color.Transparent;
			pieceliees.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
			pieceliees.Font = new Font(Dialogs2.StringPool.GetString(21598), 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			pieceliees.Image = Dialogs2.Resources2.piecesliees32;
			pieceliees.Location = new Point(252, 0);
			pieceliees.Name = Dialogs2.StringPool.GetString(2244740);
			pieceliees.Size = new Size(120, 48);
			pieceliees.SubItemsExpandWidth = 16;
			pieceliees.TabIndex = 2;
			pieceliees.Text = Dialogs2.StringPool.GetString(1091375);
			pieceliees.Text0 = Dialogs2.StringPool.GetString(1091375);
			pieceliees.TextE = Dialogs2.StringPool.GetString(1091406);
			pieceliees.TextN = Dialogs2.StringPool.GetString(1091437);
			pieceliees.ClickInButton += new MercatorButtonX.ClickInButtonHandler(piece_liees_clic);
			//
			// floppy
			//
			floppy.AccessibleRole = AccessibleRole.PushButton;
			floppy.BackColor = Color.Transparent;
			floppy.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
			floppy.Font = new Font(Dialogs2.StringPool.GetString(21598), 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			floppy.Image = Dialogs2.Resources2.save32;
			floppy.Location = new Point(379, 0);
			floppy.Name = Dialogs2.StringPool.GetString(2244761);
			floppy.Size = new Size(120, 48);
			floppy.SubItemsExpandWidth = 16;
			floppy.TabIndex = 3;
			floppy.Text = Dialogs2.StringPool.GetString(1378728);
			floppy.Text0 = Dialogs2.StringPool.GetString(1378728);
			floppy.TextE = Dialogs2.StringPool.GetString(1378784);
			floppy.TextN = Dialogs2.StringPool.GetString(1378807);
			floppy.ClickInButton += new MercatorButtonX.ClickInButtonHandler(floppy_clic);
			//
			// boutons_domvir
			//
			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			BackgroundImage = Dialogs2.Resources2.bleu;
			Controls.Add(floppy);
			Controls.Add(pieceliees);
			Controls.Add(browser);
			Controls.Add(naviguer);
			Name = Dialogs2.StringPool.GetString(2244774);
			Size = new Size(505, 48);
			Resize += new System.EventHandler(domvir_resize);
			ResumeLayout(false);
		}

		#endregion
	}
}
