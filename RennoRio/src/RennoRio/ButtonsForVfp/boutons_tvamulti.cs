/*
 * Builds a strip of three buttons whose clicks become command strings of the form
 * FormName.cpt_tvamulti("...") and are handed to do_run. The split button lignes holds three menu
 * items. Each item first stores its command number in lignes through UpdateFromChild, then
 * lignes_Run picks the command from lignes.Cmd. The full constructor sets up the tunnel, form
 * name, version and data folder before InitializeComponent, and shows the legislation switch only
 * in the TVA case. IsBe2012 reads that switch only when it was enabled.
 */
namespace RennoRio.ButtonsForVfp
{
	using System;
	using System.ComponentModel;
	using DevComponents.DotNetBar;
	using DevComponents.DotNetBar.Controls;
	using RennoRio;
	using RennoRio._BaseClasses;
	using System.Drawing;
	using System.Windows.Forms;

	[ToolboxItem(false)]
	public class boutons_tvamulti: RennoRio.ButtonsForVfp.MercatorBoutons
	{
  	// -------- Attributes -------- //

		private System.ComponentModel.IContainer components;

		public MercatorButtonX lignes;
		public TorlevikButtonItem lignesadd;
		public TorlevikButtonItem lignesremove;
		public TorlevikButtonItem lignesdelete;
		public MercatorButtonX liste;
		public MercatorButtonX save;
		private SwitchButton switchlegislat;
		private TransparentLabel switchlegislatLabel;
		
		/// <summary>
		/// Handed to Dialogs.GetFile when choosing an XML file; stays empty with the parameterless
		/// constructor.
		/// </summary>
		private string repd = "";
		/// <summary>
		/// Set only where the switch is made visible, so the switch value counts only when it was
		/// shown.
		/// </summary>
		private bool legisOk = false;
	
	  // -------- Constructors -------- //
		
		public boutons_tvamulti(): base()
		{
			InitializeComponent();
			count_buttonx(Globals.Langue.ToString());
		}
		
		public boutons_tvamulti(Object FoxObject, string formname, string langue, int mversion, string repdata, string legislat) : base()
		{
			TunnelObject = new MercatorTunnel.Tunnel(FoxObject);
			FormName = formname;
			compl_nom = formname;
			TunnelVersion = mversion;
			repd = repdata;
			
			InitializeComponent();
			count_buttonx(langue);
			set_langue(langue);
			open_config();
			
			switchlegislatLabel.Text = _Divers.Iif_langue(Globals.Langue, "Loi AEM en: ", "AEM Act as from: ", "AEM-Gesetz am: ", "Legislationtype: ");
			if (mversion >= 800 && legislat == "TVA")
			{
				switchlegislat.Value = (DateTime.Today >= new DateTime(2012,02,07)); // default value from the day the law is accepted
				switchlegislat.Visible = true;
				switchlegislatLabel.Visible = true;
				// On these profiles only the label text is greyed; the switch keeps working and
				// legisOk is still set.
				if (_Divers.Profile == "poste1.example" || _Divers.Profile == "poste2.example" ||_Divers.Profile == "poste3.example")
				{
					switchlegislatLabel.ForeColor = Color.DarkGray;
				}
				legisOk = true;
			}
		}

	  // -------- Methods -------- //
		
		private void lignes_Run()
		{
			unexpand(lignes);
			
			// Values 1, 2 and 3 match the numbers stored by the add, remove and delete item
			// handlers; any other Cmd sends no command.
			switch (lignes.Cmd)
			{
				case 1:
					string fichier = Dialogs.GetFile("*.xml", _Divers.Iif_langue(Langue, "Choisir le fichier", "Bestand kiezen", "Choose file"), "xml", false, Langue, TunnelVersion, repd);
					// An empty path is taken as a cancelled choice, so nothing is run.
					if (fichier != "")
					{
						do_run(FormName + ".cpt_tvamulti(\"" + fichier + "\")");
					}
					break;
				case 2:
					do_run(FormName + ".cpt_tvamulti(\"reset\")");
					break;
				case 3:
					do_run(FormName + ".cpt_tvamulti(\"delete\")");
					break;
			}
		}
		
		private void lignesaddButton_Click(object sender, System.EventArgs e)
		{
			lignes.UpdateFromChild(lignesadd, 1);
			lignes_Run();
		}

		private void lignesremoveButton_Click(object sender, System.EventArgs e)
		{
			lignes.UpdateFromChild(lignesremove, 2);
			lignes_Run();
		}

		private void lignesdeleteButton_Click(object sender, System.EventArgs e)
		{
			lignes.UpdateFromChild(lignesdelete, 3);
			lignes_Run();
		}

		private void lignes_ClickInButton(object sender, System.EventArgs e)
		{
			// Runs whatever command lignes.Cmd holds at this point; lignes_Run calls unexpand
			// again on the same button.
			unexpand(lignes);
			lignes_Run();
		}

		private void liste_ClickInButton(object sender, System.EventArgs e)
		{
			unexpand(liste);
			do_run(FormName + ".cpt_tvamulti(\"print\")");
		}

		private void save_ClickInButton(object sender, System.EventArgs e)
		{
			unexpand(save);
			do_run(FormName + ".cpt_tvamulti(\"save_mod711\")");
		}
		
		private void TorlevikButtonX_Resize(object sender, System.EventArgs e)
		{
			// Buttons are laid out left to right, each one width apart: with a width of 120,
			// lignes sits at 0, liste at 120 and save at 240.
			int width_of_one = PreResize(lignes);
			
			int left_tot = 0;
			
			lignes.Left = 0;
			left_tot = left_tot + width_of_one;
			
			liste.Left = left_tot;
			left_tot = left_tot + width_of_one;
			
			save.Left = left_tot;
		}

	  // -------- Invisible methods -------- //
		
/// <summary>
/// Returns true if a 2012 treatment should be done
/// </summary>
		public bool IsBe2012()
		{
			// Gives false for any version or legislation where the constructor did not enable the
			// switch, whatever the switch's own Value.
			return (legisOk && switchlegislat.Value);
		}
		
/// <summary>
/// Return the value for the key 'odbc' in Globals.ParamIdentifMap
/// </summary>
		public string GetIdtMail()
		{
			// When the key is missing, an empty string is returned instead of reading it through
			// the indexer.
			if (Globals.ParamIdentifMap.ContainsKey("odbc"))
			{
				return Globals.ParamIdentifMap["odbc"];
			}
			else
			{
				return "";
			}
		}
		
		protected override void Dispose( bool disposing )
		{
			if(disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			lignes = new MercatorButtonX();
			lignesadd = new TorlevikButtonItem();
			lignesremove = new TorlevikButtonItem();
			lignesdelete = new TorlevikButtonItem();
			liste = new MercatorButtonX();
			save = new MercatorButtonX();
			switchlegislat = new SwitchButton();
			switchlegislatLabel = new TransparentLabel();
			SuspendLayout();

			//
			// lignesButton
			//
			lignes.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			lignes.BackColor = Color.Transparent;
			lignes.ColorTable = eButtonColor.OrangeWithBackground;
			lignes.Font = new Font("Tahoma", 8.25f, FontStyle.Regular, GraphicsUnit.Point, ((System.Byte)(0)));
			lignes.Image = Dialogs2.Resources2.wadd32;
			lignes.Location = new System.Drawing.Point(0, 0);
			lignes.Name = "lignes";
			lignes.Size = new System.Drawing.Size(120, 48);
			lignes.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[]{lignesadd, lignesremove, lignesdelete});
			lignes.SubItemsExpandWidth = 16;
			lignes.TabIndex = 0;
			lignes.Text = "";
			lignes.Text0 = "";
			lignes.TextE = "Create...";
			lignes.TextN = "Aanmaken...";
			lignes.ClickInButton += new RennoRio.ButtonsForVfp.MercatorButtonX.ClickInButtonHandler(lignes_ClickInButton);
			//
			// lignesaddMenu
			//
			lignesadd.GlobalItem = false;
			lignesadd.Image = Dialogs2.Resources2.wadd16;
			lignesadd.Image32 = Dialogs2.Resources2.wadd32;
			lignesadd.Name = "lignesadd";
			lignesadd.Text = "";
			lignesadd.TextE = "Create...";
			lignesadd.TextN = "Aanmaken...";
			lignesadd.Click += new System.EventHandler(lignesaddButton_Click);
			//
			// lignesremoveMenu
			//
			lignesremove.GlobalItem = false;
			lignesremove.Image = Dialogs2.Resources2.wrem16;
			lignesremove.Image32 = Dialogs2.Resources2.wrem32;
			lignesremove.Name = "lignesremove";
			lignesremove.Text = "Reset";
			lignesremove.TextE = "Clean...";
			lignesremove.TextN = "Opruimen...";
			lignesremove.Click += new System.EventHandler(lignesremoveButton_Click);
			//
			// lignesdeleteMenu
			//
			lignesdelete.GlobalItem = false;
			lignesdelete.Image = Dialogs2.Resources2.wdel16;
			lignesdelete.Image32 = Dialogs2.Resources2.wdel32;
			lignesdelete.Name = "lignesdelete";
			lignesdelete.Text = "Delete rows";
			lignesdelete.TextE = "Delete them...";
			lignesdelete.TextN = "Wegmaken...";
			lignesdelete.Click += new System.EventHandler(lignesdeleteButton_Click);
			//
			// listeButton
			//
			liste.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			liste.BackColor = Color.Transparent;
			liste.ColorTable = eButtonColor.OrangeWithBackground;
			liste.Config = false;
			liste.Font = new Font("Tahoma", 8.25f, FontStyle.Regular, GraphicsUnit.Point, ((System.Byte)(0)));
			liste.Image = Dialogs2.Resources2.magic32;
			liste.Location = new System.Drawing.Point(231, 0);
			liste.Name = "liste";
			liste.Size = new System.Drawing.Size(120, 48);
			liste.SubItemsExpandWidth = 16;
			liste.TabIndex = 1;
			liste.Text = "Test";
			liste.Text0 = "Test";
			liste.TextE = "Print...";
			liste.TextN = "Printen...";
			liste.ClickInButton += new RennoRio.ButtonsForVfp.MercatorButtonX.ClickInButtonHandler(liste_ClickInButton);
			//
			// saveButton
			//
			save.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			save.BackColor = Color.Transparent;
			save.ColorTable = eButtonColor.OrangeWithBackground;
			save.Config = false;
			save.Font = new Font("Tahoma", 8.25f, FontStyle.Regular, GraphicsUnit.Point, ((System.Byte)(0)));
			save.Image = Dialogs2.Resources2.save32;
			save.Location = new System.Drawing.Point(358, 0);
			save.Name = "save";
			save.Size = new System.Drawing.Size(120, 48);
			save.SubItemsExpandWidth = 16;
			save.TabIndex = 2;
			save.Text = "";
			save.Text0 = "";
			save.TextE = "Save...";
			save.TextN = "Bewaren...";
			save.ClickInButton += new RennoRio.ButtonsForVfp.MercatorButtonX.ClickInButtonHandler(save_ClickInButton);

			//
			// switchlegislat
			//
			switchlegislat.BackColor = Color.Transparent;
			switchlegislat.BackgroundStyle.Class = "";
			switchlegislat.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			switchlegislat.Font = new Font("Tahoma", 6.75f, FontStyle.Regular, GraphicsUnit.Point, ((System.Byte)(0)));
			switchlegislat.Location = new System.Drawing.Point(134, 21);
			switchlegislat.Name = "switchlegislat";
			switchlegislat.Size = new System.Drawing.Size(60, 19);
			switchlegislat.Style = DevComponents.DotNetBar.eDotNetBarStyle.Metro;
			switchlegislat.TabStop = false;
			switchlegislat.TabIndex = 3;
			switchlegislat.Visible = false;
			//
			// switchlegislatLabel
			//
			switchlegislatLabel.Font = new Font("Tahoma", 7, FontStyle.Regular, GraphicsUnit.Point, ((System.Byte)(0)));
			switchlegislatLabel.ForeColor = Color.White;
			switchlegislatLabel.Location = new System.Drawing.Point(136, 4);
			switchlegislatLabel.Name = "switchlegislatLabel";
			switchlegislatLabel.Size = new System.Drawing.Size(62, 23);
			switchlegislatLabel.TabIndex = 4;
			switchlegislatLabel.TabStop = false;
			switchlegislatLabel.Text = "Legislationtype: ";
			switchlegislatLabel.Visible = false;

			BackgroundImage = Dialogs2.Resources2.bleu;
			Controls.Add(switchlegislat);
			Controls.Add(switchlegislatLabel);
			Controls.Add(save);
			Controls.Add(liste);
			Controls.Add(lignes);
			Name = "boutons_tvamulti";
			Size = new System.Drawing.Size(479, 48);
			Resize += new System.EventHandler(TorlevikButtonX_Resize);
			ResumeLayout(false);
		}
	}

	/// <summary>
	/// A menu item that keeps a Dutch caption, an English caption and a second, larger image next
	/// to the base ButtonItem's own. It only stores these values.
	/// </summary>
	[ToolboxItem(false)]
	public class TorlevikButtonItem : ButtonItem
	{
		private string _TextN = "";
		private string _TextE = "";
		private Image _Image32;

		public TorlevikButtonItem() : base()
		{}
		
		[Category("Appearance"),
		 Description("Text en NL"),
		 DefaultValue("")]
		public string TextN
		{
			get {return _TextN;}
			set {_TextN = value;}
		}
		
		[Category("Appearance"),
		 Description("Text en EN"),
		 DefaultValue("")]
		public string TextE
		{
			get {return _TextE;}
			set {_TextE = value;}
		}

		[Category("Appearance"),
		 Description("Image 32x32"),
		 DefaultValue("")]
		public Image Image32
		{
			get {return _Image32;}
			set {_Image32 = value;}
		}
	}
}
