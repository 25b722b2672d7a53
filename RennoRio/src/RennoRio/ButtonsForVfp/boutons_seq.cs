/*
 * Shows a strip of three buttons whose clicks send method-call strings, built from FormName, to a
 * host form reached through a Tunnel made from the object passed in. The middle button, naviguer,
 * holds four sub-items (top, previous, next, bottom). Picking one stores its code 1 to 4 in
 * naviguer.Cmd and runs the matching go method. A plain click on naviguer repeats the stored step.
 * The constructor builds the controls, hooks the separate NavigationButton strip to the same
 * handlers, then applies the language and configuration. Resize lines the buttons up edge to edge.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using MercatorTunnel;
using System.ComponentModel;
using System.Data.Common;
using DevComponents.DotNetBar;
using System.Xml.Serialization;

namespace RennoRio.ButtonsForVfp
{
    /// <summary>
    /// Hidden from the designer toolbox; the control is meant to be created in code with a form
    /// object and name.
    /// </summary>
    [ToolboxItem(false)]
    public class boutons_seq : MercatorBoutons
    {
        private System.ComponentModel.IContainer components;
        public MercatorButtonX browser;
        public MercatorButtonX naviguer;
        public TorlevikButtonItem go_top;
        public TorlevikButtonItem go_prev;
        public TorlevikButtonItem go_next;
        public TorlevikButtonItem go_bottom;
        public MercatorButtonX grille;

        public boutons_seq(Object FoxObject, string formname, string langue)
        {
            TunnelObject = new Tunnel(FoxObject);
            compl_nom = formname;
            FormName = formname;

            // The buttons must exist before count_buttonx runs and before the strip's handlers,
            // which touch naviguer, are attached.
            InitializeComponent();
            count_buttonx(langue);

            // Wired after InitializeComponent because the handlers update naviguer. The strip's
            // buttons share these handlers, so their clicks also change naviguer's remembered
            // command.
            if (NavigationButton != null)
            {
                (NavigationButton.prevButton).Click += new EventHandler(go_prev_Click);
                (NavigationButton.nextButton).Click += new EventHandler(go_next_Click_1);
                (NavigationButton.topItem).Click += new EventHandler(go_top_Click);
                (NavigationButton.bottomItem).Click += new EventHandler(go_bottom_Click);
            }

            set_langue(langue);
            open_config();



        }
        /// <summary>
        /// This constructor sets no tunnel or FormName, so clicks are not meant to reach a form.
        /// </summary>
        public boutons_seq()
        {
            InitializeComponent();
            // With no language argument, a string taken from the pool is used in its place.
            count_buttonx(Dialogs2.StringPool.GetString(10194));

        }


        private void naviguer_ClickInButton(object sender, System.EventArgs e)
        {
            // A click on the main face leaves Cmd as it is, so it repeats the last chosen step.
            unexpand(naviguer);
            do_goFirstAction();
        }

        private void go_top_Click(object sender, EventArgs e)
        {
            // The numbers 1 to 4 (top, previous, next, bottom) become naviguer.Cmd and so the
            // suffix of the go method called. Keep them in step with the form's methods.
            naviguer.UpdateFromChild(go_top, 1);
            do_goFirstAction();
        }

        private void go_prev_Click(object sender, EventArgs e)
        {
            naviguer.UpdateFromChild(go_prev, 2);
            do_goFirstAction();
        }

        private void go_next_Click_1(object sender, EventArgs e)
        {
            naviguer.UpdateFromChild(go_next, 3);
            do_goFirstAction();
        }

        private void go_bottom_Click(object sender, EventArgs e)
        {
            naviguer.UpdateFromChild(go_bottom, 4);
            do_goFirstAction();
        }

        /// <summary>
        /// Sends FormName + ".go" + the current command code to the form, e.g. "fiche.go2()" after
        /// Précédent. Despite the name it repeats whichever step was picked last, not only the
        /// first record. naviguer.Cmd starts at 3, so a plain click before any choice runs go3
        /// (next).
        /// </summary>
        private void do_goFirstAction()
        {
            do_run(FormName + ".go" + naviguer.Cmd.ToString() + "()");


        }









        private void browser_ClickInButton(object sender, EventArgs e)
        {
            // With FormName "fiche" this sends "fiche.browser()".
            do_run(FormName + ".browser()");

        }

        private void grille_ClickInButton(object sender, EventArgs e)
        {
            do_run(FormName + ".grille()");

        }
        /// <summary>
        /// The designer positions of 126 and 253 are replaced here on every resize. PreResize
        /// returns the shared width, which is measured from browser.
        /// </summary>
        private void boutons_seq_Resize(object sender, EventArgs e)
        {
            // Buttons sit side by side at multiples of one width; at 120 they land at 0, 120 and
            // 240.
            int larg = PreResize(browser);
            int pos = 0;

            browser.Left = 0;
            pos += larg;
            naviguer.Left = pos;
            pos += larg;
            grille.Left = pos;
            pos += larg;

            // Keeps the strip aligned with naviguer after the move.
            if (NavigationButton != null)
                NavigationButton.Left = naviguer.Left;

        }



        /// <summary>
        /// The designer container is released only on an explicit dispose, before the base control
        /// cleans up.
        /// </summary>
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
        /// naviguer starts with Cmd 3 and the next-arrow image, so its default face matches
        /// go_next. Each button carries Text, Text0, TextE and TextN variants alongside its images.
        /// </summary>
        private void InitializeComponent()
        {
            browser = new MercatorButtonX();
            naviguer = new MercatorButtonX();
            go_top = new TorlevikButtonItem();
            go_prev = new TorlevikButtonItem();
            go_next = new TorlevikButtonItem();
            go_bottom = new TorlevikButtonItem();
            grille = new MercatorButtonX();
            SuspendLayout();
            // 
            // browser
            // 
            browser.AccessibleRole = AccessibleRole.PushButton;
            browser.BackColor = Color.Transparent;
            browser.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            browser.Config = false;
            browser.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            browser.Image = Dialogs2.Resources2.browser;
            browser.Location = new Point(0, 0);
            browser.Name = "browser";
            browser.Size = new Size(120, 48);
            browser.SubItemsExpandWidth = 16;
            browser.TabIndex = 0;
            browser.Text = "Browser";
            browser.Text0 = "Browser";
            browser.TextE = "Browser (g)";
            browser.TextN = "Bureau des messages";
            browser.ClickInButton += new MercatorButtonX.ClickInButtonHandler(browser_ClickInButton);
            // 
            // naviguer
            // 
            naviguer.AccessibleRole = AccessibleRole.PushButton;
            naviguer.BackColor = Color.Transparent;
            naviguer.Cmd = 3;
            naviguer.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            naviguer.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            naviguer.Image = Dialogs2.Resources2.go_next32;
            naviguer.Location = new Point(126, 0);
            naviguer.Name = "naviguer";
            naviguer.Naviguer = true;
            naviguer.Size = new Size(120, 48);
            naviguer.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] { go_top, go_prev, go_next, go_bottom });
            naviguer.SubItemsExpandWidth = 16;
            naviguer.TabIndex = 3;
            naviguer.Text = "Suivant";
            naviguer.Text0 = "Suivant";
            naviguer.TextE = "Elément suivant (Droite)";
            naviguer.TextN = "Va à l'élément suivant";
            naviguer.ClickInButton += new MercatorButtonX.ClickInButtonHandler(naviguer_ClickInButton);
            // 
            // go_top
            // 
            go_top.Image = Dialogs2.Resources2.go_top16;
            go_top.Image32 = Dialogs2.Resources2.go_top32;
            go_top.Name = "go_top";
            go_top.Text = "Début";
            go_top.TextE = "Début de la sélection (Ctrl Origin)";
            go_top.TextN = "Va au premier élément";
            go_top.Click += new EventHandler(go_top_Click);
            // 
            // go_prev
            // 
            go_prev.Image = Dialogs2.Resources2.go_prev16;
            go_prev.Image32 = Dialogs2.Resources2.go_prev32;
            go_prev.Name = "go_prev";
            go_prev.Text = "Précédent";
            go_prev.TextE = "Elément précédent (Gauche)";
            go_prev.TextN = "Va à l'élément précédent";
            go_prev.Click += new EventHandler(go_prev_Click);
            // 
            // go_next
            // 
            go_next.GlobalItem = false;
            go_next.Image = Dialogs2.Resources2.go_next16;
            go_next.Image32 = Dialogs2.Resources2.go_next32;
            go_next.Name = "go_next";
            go_next.Text = "Suivant";
            go_next.TextE = "Elément suivant (Droite)";
            go_next.TextN = "Va à l'élément suivant";
            go_next.Click += new EventHandler(go_next_Click_1);
            // 
            // go_bottom
            // 
            go_bottom.GlobalItem = false;
            go_bottom.Image = Dialogs2.Resources2.go_bottom16;
            go_bottom.Image32 = Dialogs2.Resources2.go_bottom32;
            go_bottom.Name = "go_bottom";
            go_bottom.Text = "Fin";
            go_bottom.TextE = "Fin de la sélection (Ctrl Fin)";
            go_bottom.TextN = "Va au dernier élément";
            go_bottom.Click += new EventHandler(go_bottom_Click);
            // 
            // grille
            // 
            grille.AccessibleRole = AccessibleRole.PushButton;
            grille.BackColor = Color.Transparent;
            grille.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            grille.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            grille.Image = Dialogs2.Resources2.grid32;
            grille.Location = new Point(253, 0);
            grille.Name = "grille";
            grille.Size = new Size(120, 48);
            grille.SubItemsExpandWidth = 16;
            grille.TabIndex = 4;
            grille.Text = "Grille";
            grille.Text0 = "Grille";
            grille.TextE = "Grille (n)";
            grille.TextN = "Grille (n)";
            grille.ClickInButton += new MercatorButtonX.ClickInButtonHandler(grille_ClickInButton);
            // 
            // boutons_seq
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackgroundImage = Dialogs2.Resources2.bleu;
            Controls.Add(grille);
            Controls.Add(browser);
            Controls.Add(naviguer);
            Name = "boutons_seq";
            Size = new Size(378, 48);
            Resize += new EventHandler(boutons_seq_Resize);
            ResumeLayout(false);
        }
    }
}
