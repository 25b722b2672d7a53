/*
 * Builds a row of seven image buttons for a stock-count screen and turns each click into a command
 * string, which the inherited do_run sends to the host. Three buttons (lignes, divers, fichier)
 * carry drop-down sub-items. Picking a sub-item stores its number in the parent's Cmd through
 * UpdateFromChild, then a shared dispatcher reads Cmd and sends the matching command, so a later
 * click on the main part repeats that choice. All commands except add, insert and remove are sent
 * as FormName\lignes joined by " & " to the specific command. Button positions are recomputed on
 * every Resize, and the scanner button is dropped when the constructor gets an empty x_gun.
 */
namespace RennoRio.ButtonsForVfp
{
    using DevComponents.DotNetBar;
    using Dialogs2;
    using MercatorTunnel;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Button bar for the stock-count screen. Each click sends a command string built from FormName
    /// to the hosting form through the tunnel.
    /// </summary>
    [ToolboxItem(false)]
    public class boutons_invent : MercatorBoutons
    {
        private IContainer components;
        /// <summary>
        /// The four lignes sub-items map to Cmd values 1 to 4 in bouton_afteradd_click, in this
        /// order.
        /// </summary>
        public TorlevikButtonItem lignesadd;
        public TorlevikButtonItem lignesinsert;
        public TorlevikButtonItem lignesremove;
        public TorlevikButtonItem lignesdelete;
        public MercatorButtonX valider;
        public MercatorButtonX divers;
        public TorlevikButtonItem initialiser;
        public TorlevikButtonItem raz;
        public TorlevikButtonItem open;
        public TorlevikButtonItem save;
        public MercatorButtonX lignes;
        public MercatorButtonX pieds;
        public MercatorButtonX annuler;
        /// <summary>
        /// Null after the main constructor when x_gun is empty, so any code touching it must check
        /// for null as f1_Resize does.
        /// </summary>
        public MercatorButtonX gun;
        public MercatorButtonX fichier;

        /// <summary>
        /// Parameterless constructor with no tunnel, so do_run has no host form to reach.
        /// </summary>
        public boutons_invent()
        {
            this.InitializeComponent();
            base.count_buttonx("LNG27");
        }

        /// <summary>
        /// FoxObject is wrapped in a new Tunnel, and langue chooses which of the Text0, TextE and
        /// TextN variants set_langue shows.
        /// </summary>
        public boutons_invent(object FoxObject, string formname, string langue, string x_gun)
        {
            // The tunnel and form name are set before the buttons are built, because every command
            // string is prefixed with FormName.
            base.TunnelObject = new Tunnel(FoxObject);
            base.FormName = formname;
            base.compl_nom = formname;
            this.InitializeComponent();
            // An empty x_gun means there is no scanner, so the gun button is removed and disposed.
            // It is set to null, and f1_Resize checks for null to leave no gap for it.
            if (x_gun != "")
            {
                // The "GUN" placeholder is replaced in every language variant, so whichever
                // language set_langue picks shows the scanner label.
                gun.Text0 = gun.Text.Replace("GUN", _Divers.clean_Hotkey(x_gun, langue));
                gun.Text = gun.Text.Replace("GUN", _Divers.clean_Hotkey(x_gun, langue));
                gun.TextE = gun.TextE.Replace("GUN", _Divers.clean_Hotkey(x_gun, langue));
                gun.TextN = gun.TextN.Replace("GUN", _Divers.clean_Hotkey(x_gun, langue));
            }
            else
            {
                base.Controls.Remove(gun);
                gun.Dispose();
                gun = null;
            }
            // Must run after the gun button may have been removed, so only the buttons that remain
            // are counted.
            base.count_buttonx(langue);
            base.set_langue(langue);
            base.open_config();
        }

        private void bouton_afteradd_click()
        {
            base.unexpand(lignes);
            // Cmd holds the last sub-item picked (1 to 4), set through UpdateFromChild. Any other
            // value sends nothing.
            switch (lignes.Cmd)
            {
                case 1:
                    // With FormName "inv" this sends "inv\add". Case 4 below sends "inv\lignes &
                    // inv\delete".
                    base.do_run(base.FormName + "\\add");
                    return;

                case 2:
                    base.do_run(base.FormName + "\\insert");
                    return;

                case 3:
                    base.do_run(base.FormName + "\\remove");
                    return;

                case 4:
                    // Delete-all is sent with a "lignes" prefix, unlike add, insert and remove,
                    // which are sent on their own.
                    base.do_run(base.FormName + "\\lignes & " + base.FormName + "\\delete");
                    return;
            }
        }

        /// <summary>
        /// Handler for the lignesadd sub-item. bouton1 to bouton3 below do the same for insert,
        /// remove and delete all, with Cmd 2 to 4.
        /// </summary>
        private void bouton_Click(object sender, EventArgs e)
        {
            // Records the sub-item first, so the main button repeats this action on later clicks.
            lignes.UpdateFromChild(lignesadd, 1);
            this.bouton_afteradd_click();
        }

        private void bouton1_Click(object sender, EventArgs e)
        {
            lignes.UpdateFromChild(lignesinsert, 2);
            this.bouton_afteradd_click();
        }

        private void bouton2_Click(object sender, EventArgs e)
        {
            lignes.UpdateFromChild(lignesremove, 3);
            this.bouton_afteradd_click();
        }

        private void bouton3_Click(object sender, EventArgs e)
        {
            lignes.UpdateFromChild(lignesdelete, 4);
            this.bouton_afteradd_click();
        }

        private void bouton4_ClickInButton(object sender, EventArgs e)
        {
            // A click on the main Lines button repeats whatever sub-item was last chosen.
            this.bouton_afteradd_click();
        }

        private void bouton5_ClickInButton(object sender, EventArgs e)
        {
            // This handler is wired only to gun, which keeps its handlers only when x_gun was not
            // empty.
            base.unexpand(gun);
            base.do_run(base.FormName + "\\lignes & " + base.FormName + "\\gun");
        }

        private void bouton6_ClickInButton(object sender, EventArgs e)
        {
            base.unexpand(pieds);
            base.do_run(base.FormName + "\\lignes & " + base.FormName + "\\pieds");
        }

        /// <summary>
        /// Dispatcher shared by the divers main button and its two sub-items, following the same
        /// Cmd pattern as bouton_afteradd_click.
        /// </summary>
        private void bouton_divers_click()
        {
            base.unexpand(lignes);
            // Cmd 1 comes from initialiser and Cmd 2 from raz. Other values send nothing.
            switch (divers.Cmd)
            {
                case 1:
                    base.do_run(base.FormName + "\\lignes & " + base.FormName + "\\initialiser");
                    return;

                case 2:
                    base.do_run(base.FormName + "\\lignes & " + base.FormName + "\\raz");
                    return;
            }
        }

        private void bouton7_ClickInButton(object sender, EventArgs e)
        {
            this.bouton_divers_click();
        }

        /// <summary>
        /// Handler for the initialiser sub-item, which stores Cmd 1 before dispatching.
        /// </summary>
        private void bouton7_init(object sender, EventArgs e)
        {
            divers.UpdateFromChild(initialiser, 1);
            this.bouton_divers_click();
        }

        /// <summary>
        /// Handler for the raz sub-item, which stores Cmd 2 before dispatching.
        /// </summary>
        private void bouton7_raz(object sender, EventArgs e)
        {
            divers.UpdateFromChild(raz, 2);
            this.bouton_divers_click();
        }

        private void bouton8_ClickInButton(object sender, EventArgs e)
        {
            base.unexpand(annuler);
            // Annuler sends the close command, and valider below sends Valider. Both have no
            // sub-items, so they need no Cmd.
            base.do_run(base.FormName + "\\lignes & " + base.FormName + "\\close");
        }

        private void bouton9_ClickInButton(object sender, EventArgs e)
        {
            base.unexpand(valider);
            base.do_run(base.FormName + "\\lignes & " + base.FormName + "\\Valider");
        }

        /// <summary>
        /// Runs on every Resize and overwrites the Location values set in InitializeComponent. The
        /// on-screen order is fixed here, not by the order of Controls.Add.
        /// </summary>
        private void f1_Resize(object sender, EventArgs e)
        {
            // Buttons sit side by side at steps of num from the left. With num = 120: lignes 0,
            // gun 120, pieds 240, and so on up to valider at 720. Without gun, pieds sits at 120
            // and valider at 600.
            int num = base.PreResize(lignes);
            int x = 0;
            lignes.Left = 0;
            x += num;
            if (gun != null)
            {
                gun.Left = x;
                x += num;
            }
            pieds.Left = x;
            x += num;
            divers.Left = x;
            x += num;
            fichier.Left = x;
            x += num;
            annuler.Left = x;
            x += num;
            // valider is placed last, so it sits rightmost whether or not gun is present.
            valider.Left = x;
        }

        private void gerer_dossier()
        {
            base.unexpand(fichier);
            // Cmd 1 opens a backup and Cmd 2 saves one. The main Backup button repeats the last
            // choice.
            switch (fichier.Cmd)
            {
                case 1:
                    base.do_run(base.FormName + "\\lignes & " + base.FormName + "\\Open");
                    return;

                case 2:
                    base.do_run(base.FormName + "\\lignes & " + base.FormName + "\\Save");
                    return;
            }
        }

        /// <summary>
        /// Handler for the fichier main button, which repeats the last open or save choice.
        /// </summary>
        private void gerer_dossier_Click(object sender, EventArgs e)
        {
            this.gerer_dossier();
        }

        /// <summary>
        /// Open stores Cmd 1 and save below stores Cmd 2 before calling the shared dispatcher.
        /// </summary>
        private void gerer_dossier_open(object sender, EventArgs e)
        {
            fichier.UpdateFromChild(open, 1);
            this.gerer_dossier();
        }

        private void gerer_dossier_save(object sender, EventArgs e)
        {
            fichier.UpdateFromChild(save, 2);
            this.gerer_dossier();
        }

        /// <summary>
        /// Disposes the components container only on an explicit dispose with a non-null container,
        /// then leaves the child buttons to the base class.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates every button and sub-item, sets the French, English and Dutch-style text
        /// variants (Text, TextE, TextN), and wires handlers. Main buttons use ClickInButton and
        /// sub-items use Click. Sub-items are attached with SubItems.AddRange. Layout is suspended
        /// for the whole setup, the bar is 884 by 48 pixels (0x374 by 0x30), and Resize is hooked
        /// last so f1_Resize lays out the finished set.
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
            this.divers = new MercatorButtonX();
            this.initialiser = new TorlevikButtonItem();
            this.raz = new TorlevikButtonItem();
            this.gun = new MercatorButtonX();
            this.fichier = new MercatorButtonX();
            this.open = new TorlevikButtonItem();
            this.save = new TorlevikButtonItem();
            base.SuspendLayout();
            this.lignes.AccessibleRole = AccessibleRole.PushButton;
            this.lignes.BackColor = Color.Transparent;
            this.lignes.ColorTable = eButtonColor.OrangeWithBackground;
            this.lignes.Font = new Font("Tahoma", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.lignes.Image = Resources2.wadd32;
            this.lignes.Location = new Point(0, 0);
            this.lignes.Name = "lignes";
            this.lignes.Size = new Size(120, 0x30);
            this.lignes.SubItems.AddRange(new BaseItem[] { this.lignesadd, this.lignesinsert, this.lignesremove, this.lignesdelete });
            this.lignes.SubItemsExpandWidth = 0x10;
            this.lignes.TabIndex = 0;
            this.lignes.Text = "";
            this.lignes.Text0 = "";
            this.lignes.TextE = "Lines";
            this.lignes.TextN = "Lignes";
            this.lignes.ClickInButton += new MercatorButtonX.ClickInButtonHandler(this.bouton4_ClickInButton);
            this.lignesadd.GlobalItem = false;
            this.lignesadd.Image = Resources2.wadd16;
            this.lignesadd.Image32 = Resources2.wadd32;
            this.lignesadd.Name = "lignesadd";
            this.lignesadd.Text = "";
            this.lignesadd.TextE = "Lines";
            this.lignesadd.TextN = "Lignes";
            this.lignesadd.Click += new EventHandler(this.bouton_Click);
            this.lignesinsert.GlobalItem = false;
            this.lignesinsert.Image = Resources2.wins16;
            this.lignesinsert.Image32 = Resources2.wins32;
            this.lignesinsert.Name = "lignesinsert";
            this.lignesinsert.Text = "Insérer";
            this.lignesinsert.TextE = "Insert";
            this.lignesinsert.TextN = "Ajouter";
            this.lignesinsert.Click += new EventHandler(this.bouton1_Click);
            this.lignesremove.GlobalItem = false;
            this.lignesremove.Image = Resources2.wrem16;
            this.lignesremove.Image32 = Resources2.wrem32;
            this.lignesremove.Name = "lignesremove";
            this.lignesremove.Text = "Suppr.";
            this.lignesremove.TextE = "Remove";
            this.lignesremove.TextN = "Enlever";
            this.lignesremove.Click += new EventHandler(this.bouton2_Click);
            this.lignesdelete.GlobalItem = false;
            this.lignesdelete.Image = Resources2.wdel16;
            this.lignesdelete.Image32 = Resources2.wdel32;
            this.lignesdelete.Name = "lignesdelete";
            this.lignesdelete.Text = "Effacer tout";
            this.lignesdelete.TextE = "Delete all";
            this.lignesdelete.TextN = "Supprimer tout";
            this.lignesdelete.Click += new EventHandler(this.bouton3_Click);
            this.pieds.AccessibleRole = AccessibleRole.PushButton;
            this.pieds.BackColor = Color.Transparent;
            this.pieds.ColorTable = eButtonColor.OrangeWithBackground;
            this.pieds.Config = false;
            this.pieds.Font = new Font("Tahoma", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.pieds.Image = Resources2.pieds32;
            this.pieds.Location = new Point(0xfd, 0);
            this.pieds.Name = "pieds";
            this.pieds.Size = new Size(120, 0x30);
            this.pieds.SubItemsExpandWidth = 0x10;
            this.pieds.TabIndex = 2;
            this.pieds.Text = "Pié";
            this.pieds.Text0 = "Pié";
            this.pieds.TextE = "Footer";
            this.pieds.TextN = "Pié";
            this.pieds.ClickInButton += new MercatorButtonX.ClickInButtonHandler(this.bouton6_ClickInButton);
            this.annuler.AccessibleRole = AccessibleRole.PushButton;
            this.annuler.BackColor = Color.Transparent;
            this.annuler.ColorTable = eButtonColor.OrangeWithBackground;
            this.annuler.Config = false;
            this.annuler.Font = new Font("Tahoma", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.annuler.Image = Resources2.cancelclose32;
            this.annuler.Location = new Point(0x27b, 0);
            this.annuler.Name = "annuler";
            this.annuler.Size = new Size(120, 0x30);
            this.annuler.SubItemsExpandWidth = 0x10;
            this.annuler.TabIndex = 5;
            this.annuler.Text = "Annuler";
            this.annuler.Text0 = "Annuler";
            this.annuler.TextE = "Close";
            this.annuler.TextN = "Annuler";
            this.annuler.ClickInButton += new MercatorButtonX.ClickInButtonHandler(this.bouton8_ClickInButton);
            this.valider.AccessibleRole = AccessibleRole.PushButton;
            this.valider.BackColor = Color.Transparent;
            this.valider.ColorTable = eButtonColor.OrangeWithBackground;
            this.valider.Config = false;
            this.valider.Font = new Font("Tahoma", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.valider.Image = Resources2.saveclose32;
            this.valider.Location = new Point(0x2f9, 0);
            this.valider.Name = "valider";
            this.valider.Size = new Size(120, 0x30);
            this.valider.SubItemsExpandWidth = 0x10;
            this.valider.TabIndex = 6;
            this.valider.Text = "Valider";
            this.valider.Text0 = "Valider";
            this.valider.TextE = "Validate";
            this.valider.TextN = "Valider";
            this.valider.ClickInButton += new MercatorButtonX.ClickInButtonHandler(this.bouton9_ClickInButton);
            this.divers.AccessibleRole = AccessibleRole.PushButton;
            this.divers.BackColor = Color.Transparent;
            this.divers.ColorTable = eButtonColor.OrangeWithBackground;
            this.divers.Config = false;
            this.divers.Font = new Font("Tahoma", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.divers.Image = Resources2.magic32;
            this.divers.Location = new Point(0x17b, 0);
            this.divers.Name = "divers";
            this.divers.Size = new Size(120, 0x30);
            this.divers.SubItems.AddRange(new BaseItem[] { this.initialiser, this.raz });
            this.divers.SubItemsExpandWidth = 0x10;
            this.divers.TabIndex = 3;
            this.divers.Text = "Divers";
            this.divers.Text0 = "Divers";
            this.divers.TextE = "Misc.";
            this.divers.TextN = "Divers";
            this.divers.ClickInButton += new MercatorButtonX.ClickInButtonHandler(this.bouton7_ClickInButton);
            this.initialiser.GlobalItem = false;
            this.initialiser.Image = Resources2.magic16;
            this.initialiser.Image32 = Resources2.magic32;
            this.initialiser.Name = "initialiser";
            this.initialiser.Text = "Divers";
            this.initialiser.TextE = "Misc.";
            this.initialiser.TextN = "Divers";
            this.initialiser.Click += new EventHandler(this.bouton7_init);
            this.raz.GlobalItem = false;
            this.raz.Image = Resources2.poubelle16;
            this.raz.Image32 = Resources2.poubelle32;
            this.raz.Name = "raz";
            this.raz.Text = "Initialiser";
            this.raz.TextE = "Init.";
            this.raz.TextN = "Initialiser";
            this.raz.Click += new EventHandler(this.bouton7_raz);
            this.gun.AccessibleRole = AccessibleRole.PushButton;
            this.gun.BackColor = Color.Transparent;
            this.gun.ColorTable = eButtonColor.OrangeWithBackground;
            this.gun.Config = false;
            this.gun.Font = new Font("Tahoma", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.gun.Image = Resources2.pda32;
            this.gun.Location = new Point(0x7f, 0);
            this.gun.Name = "gun";
            this.gun.Size = new Size(120, 0x30);
            this.gun.SubItemsExpandWidth = 0x10;
            this.gun.TabIndex = 1;
            this.gun.Text = "GUN";
            this.gun.Text0 = "GUN";
            this.gun.TextAlignment = eButtonTextAlignment.Left;
            this.gun.TextE = "GUN";
            this.gun.TextN = "GUN";
            this.gun.ClickInButton += new MercatorButtonX.ClickInButtonHandler(this.bouton5_ClickInButton);
            this.fichier.AccessibleRole = AccessibleRole.PushButton;
            this.fichier.BackColor = Color.Transparent;
            this.fichier.ColorTable = eButtonColor.OrangeWithBackground;
            this.fichier.Font = new Font("Tahoma", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.fichier.Image = Resources2.open32;
            this.fichier.Location = new Point(0x1fa, 0);
            this.fichier.Name = "fichier";
            this.fichier.Size = new Size(120, 0x30);
            this.fichier.SubItems.AddRange(new BaseItem[] { this.open, this.save });
            this.fichier.SubItemsExpandWidth = 0x10;
            this.fichier.TabIndex = 4;
            this.fichier.Text = "Gérer";
            this.fichier.Text0 = "Gérer";
            this.fichier.TextE = "Backup";
            this.fichier.TextN = "Gérer";
            this.fichier.ClickInButton += new MercatorButtonX.ClickInButtonHandler(this.gerer_dossier_Click);
            this.open.GlobalItem = false;
            this.open.Image = Resources2.open16;
            this.open.Image32 = Resources2.open32;
            this.open.Name = "open";
            this.open.Text = "Gérer";
            this.open.TextE = "Backup";
            this.open.TextN = "Gérer";
            this.open.Click += new EventHandler(this.gerer_dossier_open);
            this.save.GlobalItem = false;
            this.save.Image = Resources2.save16;
            this.save.Image32 = Resources2.save32;
            this.save.Name = "save";
            this.save.Text = "Sauver";
            this.save.TextE = "Save";
            this.save.TextN = "Sauver";
            this.save.Click += new EventHandler(this.gerer_dossier_save);
            this.BackgroundImage = Resources2.bleu;
            base.Controls.Add(this.fichier);
            base.Controls.Add(this.gun);
            base.Controls.Add(this.divers);
            base.Controls.Add(this.valider);
            base.Controls.Add(this.annuler);
            base.Controls.Add(this.pieds);
            base.Controls.Add(this.lignes);
            base.Name = "f1";
            base.Size = new Size(0x374, 0x30);
            base.Resize += new EventHandler(this.f1_Resize);
            base.ResumeLayout(false);
        }
    }
}
