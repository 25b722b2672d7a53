/*
 * Base WinForms control that hosts MercatorButtonX buttons and connects them to a host application
 * through a Tunnel object, passing it expression and command strings. Derived controls call
 * count_buttonx once their buttons exist. It counts the buttons, derives the full-size layout
 * width, puts a naviguer control in place of a button flagged Naviguer, and applies the host's
 * colour scheme through change_style. open_config loads per-button command choices from the host
 * and save_config writes them back, both keyed on the control name and compl_nom. Key presses and
 * other commands reach the host through do_run. PreResize switches every button between 120 and 48
 * pixels to fit the current width.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

using System.Windows.Forms;
using System.ComponentModel;

using MercatorTunnel;
using RennoRio;

namespace RennoRio.ButtonsForVfp
{
    /// <summary>
    /// Hidden from the designer toolbox; the constructor is protected, so only derived controls are
    /// created.
    /// </summary>
    [ToolboxItem(false)]
    public class MercatorBoutons : UserControl
    {
        /// <summary>
        /// Number of MercatorButtonX children, added up by count_buttonx starting from zero.
        /// </summary>
        protected int n_buttonx;
        /// <summary>
        /// Width needed to show every button at 120 pixels with 10-pixel gaps, e.g. 4 buttons give
        /// 4*120 + 3*10 = 510.
        /// </summary>
        protected int standard_width;

        private Tunnel _tunnel = null;
        /// <summary>
        /// Stays 0 until a tunnel is assigned, which keeps destroy_for_devx from doing anything.
        /// </summary>
        internal int TunnelVersion;
        /// <summary>
        /// Created by count_buttonx; if several buttons are flagged Naviguer, this holds the last
        /// one created.
        /// </summary>
        internal naviguer NavigationButton;
        public Tunnel TunnelObject
        {
            get { return _tunnel; }
            set
            {
                // The version is read only when a non-null tunnel replaces a null one, so swapping
                // one tunnel for another keeps the old version.
                if (_tunnel == null && value != null) { TunnelVersion = value.EvalInt("_screen.nmercatorVersion"); }
                _tunnel = value;
            }
        }

        /// <summary>
        /// Inserted unquoted as the second argument of the host's user-data calls in open_config
        /// and save_config.
        /// </summary>
        protected string compl_nom = "";
        /// <summary>
        /// Prefix of the Dokeyup command that keyup sends to the host.
        /// </summary>
        protected string FormName = "";
        protected string Langue = "US";
        private bool _doKeyUp = true;

        /// <summary>
        /// When false, keyup returns at once and sends nothing to the host.
        /// </summary>
        [Category("Appearance"), DefaultValue(true), Description("Renvoyer le KeyUp a VFP - mettre false dans fenêtres modales")]
        public bool DoKeyUp
        {
            get { return _doKeyUp; }
            set
            {
                _doKeyUp = value;
            }
        }
        protected MercatorBoutons()
        {
            // Only clicks on the control's own surface, not on child buttons, land here and
            // collapse every expanded button.
            this.Click += new EventHandler(Boutons_Click);
        }
        private void Boutons_Click(object sender, EventArgs e)
        {
            unexpand();
        }
        /// <summary>
        /// The first pass counts the buttons so that standard_width is known before the second pass
        /// looks for a navigation button.
        /// </summary>
        protected void count_buttonx(string langue)
        {
            foreach (Control oc in Controls)
                if (oc is MercatorButtonX)
                    n_buttonx++;
            // With no buttons this gives -10, so any positive width counts as wide enough in
            // PreResize.
            standard_width = (n_buttonx * 120) + ((n_buttonx - 1) * 10);
            foreach (Control oc in Controls)
                if (oc is MercatorButtonX)
                {
                    MercatorButtonX button1 = (MercatorButtonX)oc;
                    if (button1.Naviguer)
                    {
                        NavigationButton = new naviguer(langue);
                        NavigationButton.Location = button1.Location;
                        NavigationButton.TabIndex = button1.TabIndex;
                        Controls.Add(NavigationButton);
                        // A 120-pixel button means full-size layout, so the naviguer takes its
                        // place; a narrower button stays visible and the naviguer is hidden.
                        if (button1.Width == 120)
                        {
                            button1.Visible = false;
                            NavigationButton.Visible = true;
                        }
                        else
                        {
                            NavigationButton.Visible = false;
                            button1.Visible = true;
                        }
                    }
                }
            // Without a tunnel no style is applied here; callers can still call change_style
            // directly.
            if (TunnelObject != null)
            {
                string style;
                bool is3D;
                style = TunnelObject.EvalString("_screen.ncmp_zscheme");
                is3D = TunnelObject.EvalBool("_screen.lcmp_3d");
                change_style(style, is3D);
            }
        }
        public void change_style(string style)
        {
            // Defaults to 3D when there is no tunnel to ask.
            bool is3D = true;
            if (TunnelObject != null)
                is3D = TunnelObject.EvalBool("_screen.lcmp_3d");
            change_style(style, is3D);
        }
        /// <summary>
        /// Metro styles get a flat white background. Otherwise, in 3D "Silver" gets flat grey
        /// 113,113,113, "Office2007Blue" and "Office2007Silver" get their bitmaps, and any other
        /// name gets the black bitmap. Non-3D styles get the legacy colour and have 3D removed from
        /// the renderer's colour table.
        /// </summary>
        public void change_style(string style, bool is3D)
        {
            _Divers.ChangeStyle(style);

            // The colour table comes from the global renderer and is used only by Remove3D below.
            DevComponents.DotNetBar.Rendering.Office2007Renderer officeRenderer = DevComponents.DotNetBar.Rendering.GlobalManager.Renderer as DevComponents.DotNetBar.Rendering.Office2007Renderer;
            DevComponents.DotNetBar.Rendering.Office2007ColorTable colorTable = officeRenderer.ColorTable;

            if (style.StartsWith("Metro"))
            {
                BackColor = Color.White;
                BackgroundImage = null;
            }
            else
            {
                if (is3D)
                {
                    if (style == "Silver")
                    {
                        BackColor = Color.FromArgb(113, 113, 113);
                        BackgroundImage = null;
                    }
                    else
                    {
                        if (style == "Office2007Blue")
                            BackgroundImage = Dialogs2.Resources2.bleu;
                        else if (style == "Office2007Silver")
                            BackgroundImage = Dialogs2.Resources2.silver;
                        else
                            BackgroundImage = Dialogs2.Resources2.black;
                        // Resets BackColor so the control follows its parent's colour while the
                        // bitmap covers it.
                        BackColor = Color.Empty;
                    }

                }
                else
                {
                    BackColor = _Divers.GetBackLegacyColor(style);
                    BackgroundImage = null;
                }
                if (!is3D)
                    Mercator.ZallarelRenderer.Remove3D(colorTable);
            }
            // A "Metro..." name never equals "Silver", so Metro styles always take the Office 2007
            // colour table here.
            if (style == "Silver")
                DevComponents.DotNetBar.RibbonPredefinedColorSchemes.ChangeOffice2010ColorTable(this, DevComponents.DotNetBar.Rendering.eOffice2010ColorScheme.Silver);
            else
                DevComponents.DotNetBar.RibbonPredefinedColorSchemes.ApplyOffice2007ColorTable(this);

        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // Only the global "Metro" profile paints this gradient; other profiles rely on
            // BackColor and BackgroundImage set by change_style.
            if (_Divers.Profile == "Metro")
            {
                Rectangle rc = new Rectangle(0, 0, Width, Height);
                DevComponents.DotNetBar.Metro.ColorTables.MetroColorTable ct = DevComponents.DotNetBar.Metro.Rendering.MetroRender.GetColorTable();

                // The 90-degree angle makes the gradient vertical, lighter shade at the top; the
                // brush rectangle starts one pixel higher and is one pixel taller than the filled
                // area.
                using (LinearGradientBrush bkBrush = new LinearGradientBrush(new Rectangle(rc.X, rc.Y - 1, rc.Width, rc.Height + 1), ct.CanvasColorShadeLighter, ct.CanvasColorShadeLight, 90))
                    e.Graphics.FillRectangle(bkBrush, rc);
            }
        }

        /// <summary>
        /// Returns alpha, red, green and blue as text with alpha fixed at 180, e.g. "180, 113, 113,
        /// 113" when the lookup throws and the grey default is kept.
        /// </summary>
        public string GetBackLegacyColorString(string style)
        {
            Color color = Color.FromArgb(113, 113, 113);
            try
            {
                color = _Divers.GetBackLegacyColor(style);
            }
            catch { }
            return "180, " + color.R.ToString() + ", " + color.G.ToString() + ", " + color.B.ToString() + "";
        }

        /// <summary>
        /// Builds a string such as "|btnA;2|btnB;1|" from every button whose Config is set, pairing
        /// the button name with its current Cmd.
        /// </summary>
        public void save_config()
        {
            string instruction = "|";
            foreach (Control oc in Controls)
                if (oc is MercatorButtonX)
                {
                    MercatorButtonX button1 = (MercatorButtonX)oc;
                    if (button1.Config)
                        instruction = instruction + button1.Name + ";" + button1.Cmd.ToString() + "|";
                }
            if (TunnelObject != null)
                TunnelObject.DoCmd("mcmpSaveUserData(" + Name.Replace("tbPerso", "") + "," + compl_nom + ",'" + instruction + "')");
        }
        /// <summary>
        /// Every path out of this method, including a missing tunnel or no saved data, ends in
        /// destroy_for_devx.
        /// </summary>
        public void open_config()
        {
            if (TunnelObject == null)
            {
                destroy_for_devx();
                return;
            }
            string instruction = TunnelObject.EvalString("mcmpGetUserData(" + Name.Replace("tbPerso", "") + "," + compl_nom + ",'Boutons*Config')");
            if (instruction == "")
            {
                destroy_for_devx();
                return;
            }
            // Entries have the "name;index" form written by save_config; empty pieces from the
            // leading and trailing '|' are skipped.
            string[] array = instruction.Split('|');
            foreach (string param in array)
                if (param != "")
                    if (param.IndexOf(";") > 0)
                    {
                        int compteur;
                        string caption;
                        string idx;

                        compteur = param.IndexOf(";");
                        caption = param.Substring(0, compteur);
                        idx = param.Substring(compteur + 1, param.Length - compteur-1);
                        // The indexer returns null when no child has that name; a child of another
                        // type makes the cast throw.
                        MercatorButtonX b = (MercatorButtonX)Controls[caption];
                        if(b!=null)
                            if (b.Enabled)
                                if (b.Cmd != Convert.ToInt16(idx))
                                {
                                    b.Cmd = Convert.ToInt16(idx);
                                    if (b.SubItems.Count > 0)
                                        if (b.Cmd <= b.SubItems.Count)
                                        {
                                            // Cmd counts from 1, so Cmd 2 selects SubItems[1],
                                            // which then refreshes the button's own appearance.
                                            TorlevikButtonItem mc = (TorlevikButtonItem)b.SubItems[b.Cmd - 1];
                                            b.UpdateFromChild(mc, b.Cmd);
                                        }
                                }
                    }
            destroy_for_devx();
        }
        private void destroy_for_devx()
        {
            // Applies only from host version 730 up: enables sub-item swapping on every button and
            // reorders each button's sub-items.
            if (TunnelVersion >= 730)
            {
                foreach (Control oc in Controls)
                {
                    if (oc is MercatorButtonX)
                    {
                        MercatorButtonX button1 = (MercatorButtonX)oc;
                        button1.subItemSwapEnabled = true;
                        button1.ReorderSubItems();
                    }
                }
            }
        }

        public void set_langue(string langue)
        {
            Langue = langue;
            // "US" leaves all texts as they are. "FR" takes TextN, "DE" takes TextE, and any other
            // code translates the current text through _Divers.Iif_langue.
            if (langue != "US")
            {
                foreach (object oo in Controls)
                {
                    Control oc = (Control)oo;
                    if (oc is MercatorButtonX)
                    {
                        MercatorButtonX button1 = (MercatorButtonX)oc;
                        if (langue != "FR" && langue != "DE")
                            button1.Text = _Divers.Iif_langue(langue, button1.Text);
                        else
                            button1.Text = langue == "FR" ? button1.TextN : button1.TextE;
                        // Text0 records the translated button text.
                        button1.Text0 = button1.Text;
                        foreach (DevComponents.DotNetBar.BaseItem item in button1.SubItems)
                            if (item is TorlevikButtonItem)
                            {
                                TorlevikButtonItem m1 = (TorlevikButtonItem)item;
                                if (langue != "FR" && langue != "DE")
                                    m1.Text = _Divers.Iif_langue(langue, m1.Text);
                                else
                                    m1.Text = langue == "FR" ? m1.TextN : m1.TextE;
                                // Handles sub-items one level below each top-level sub-item;
                                // deeper levels are not touched.
                                foreach (DevComponents.DotNetBar.BaseItem item2 in m1.SubItems)
                                {
                                    if (item2 is TorlevikButtonItem)
                                    {
                                        TorlevikButtonItem m2 = (TorlevikButtonItem)item2;
                                        if (langue != "FR" && langue != "DE")
                                            m2.Text = _Divers.Iif_langue(langue, m2.Text);
                                        else
                                            m2.Text = langue == "FR" ? m2.TextN : m2.TextE;
                                    }
                                }
                            }
                    }
                }
            }
        }

        public void unexpand()
        {
            unexpand(null);
        }
        /// <summary>
        /// Collapses every button except notThisButton, including the navigation control's previous
        /// and next buttons.
        /// </summary>
        public void unexpand(MercatorButtonX notThisButton)
        {
            foreach (Control oc in Controls)
            {
                if (oc is MercatorButtonX)
                {
                    MercatorButtonX button1 = (MercatorButtonX)oc;
                    if (notThisButton == null || button1 != notThisButton)
                    {
                        if (button1.Expanded)
                            button1.Expanded = false;
                    }
                }
                // This check runs once for each child control. The naviguer is itself a child, so
                // it runs at least once, and later runs change nothing.
                if (NavigationButton != null)
                {
                    if (notThisButton == null || NavigationButton.prevButton != notThisButton)
                    {
                        if (NavigationButton.prevButton.Expanded)
                            NavigationButton.prevButton.Expanded = false;
                    }
                    if (notThisButton == null || NavigationButton.nextButton != notThisButton)
                    {
                        if (NavigationButton.nextButton.Expanded)
                            NavigationButton.nextButton.Expanded = false;
                    }
                }
            }
        }

        public void keyup(object sender, KeyEventArgs e)
        {
            // Handles only End, Right, Left, PageUp and PageDown, plus Escape. Home, Up and every
            // other key return without sending anything.
            if (!_doKeyUp) return;
            int iCode;
            switch (e.KeyCode)
            {
                case Keys.End: iCode = 6; break;
                case Keys.Right: iCode = 2; break;
                case Keys.Left: iCode = 26; break;
                case Keys.Prior: iCode = 18; break;
                case Keys.Next: iCode = 3; break;
                case Keys.Escape: iCode = 27; break;
                case Keys.Home:
                case Keys.Up:
                default:
                    return;
            }
            // Modifiers are summed as flags: Shift 1, Control 2, Alt 4. E.g. Ctrl+Shift+Right with
            // FormName "frm" sends "frm.Dokeyup(2,3)" asynchronously.
            int iState = 0;
            if (e.Shift) iState++;
            if (e.Control) iState += 2;
            if (e.Alt) iState += 4;
            string s = FormName + ".Dokeyup(" + iCode.ToString() + "," + iState.ToString() + ")";
            do_run(s);
        }
        public void do_run(string s)
        {
            do_run(s, false, "");
        }
        public void do_run(string s, string TimerName)
        {
            do_run(s, false, TimerName);
        }
        public void do_run(string s, bool notasync)
        {
            do_run(s, notasync, "");
        }
        /// <summary>
        /// Without a tunnel the command text is shown in a message box instead of run. notasync
        /// selects DoCmd; otherwise DoCmdAsync runs, with the timer name only when one is given.
        /// </summary>
        public void do_run(string s, bool notasync, string TimerName)
        {
            if (TunnelObject == null)
            {
                MessageBox.Show(s);
                return;
            }
            if (notasync)
                TunnelObject.DoCmd(s);
            else
            {

                if (TimerName == "")
                    TunnelObject.DoCmdAsync(s);
                else
                    TunnelObject.DoCmdAsync(s, TimerName);
            }
            // After the command, a non-empty oNet property on the host is shown together with the
            // command text.
            if (TunnelObject.EvalProp("oNet").ToString()!="")
            {
                MessageBox.Show(s);
                MessageBox.Show(TunnelObject.EvalProp("oNet").ToString());
            }
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // Boutons
            // 
            this.Name = "Boutons";
            this.Size = new System.Drawing.Size(150, 48);
            this.ResumeLayout(false);

        }
        /// <summary>
        /// The first button's width tells which layout is active. Below standard_width every button
        /// shrinks to 48 and the flagged button replaces the naviguer; at or above it every button
        /// grows to 120 and the naviguer returns.
        /// </summary>
        protected int PreResize(MercatorButtonX premier_bouton)
        {
            if (this.Width < standard_width)
                if (premier_bouton.Width > 48)
                    foreach (Control oc in Controls)
                        if (oc is MercatorButtonX)
                        {
                            MercatorButtonX b = (MercatorButtonX)oc;
                            b.Width = 48;
                            if (b.Naviguer)
                            {
                                this.NavigationButton.Visible = false;
                                b.Visible = true;
                            }
                        }
            if (this.Width >= standard_width)
                if (premier_bouton.Width < 120)
                    foreach (Control oc in Controls)
                        if (oc is MercatorButtonX)
                        {
                            MercatorButtonX b = (MercatorButtonX)oc;
                            b.Width = 120;
                            if (b.Naviguer)
                            {
                                b.Visible = false;
                                this.NavigationButton.Visible = true;
                            }
                        }
            // Returns the step between button left edges: button width plus an equal integer share
            // of the leftover space per gap. E.g. width 600 with 4 buttons at 120 gives 120 +
            // (600-480)/3 = 160.
            return premier_bouton.Width + ((this.Width - (n_buttonx * premier_bouton.Width)) / (n_buttonx - 1));
        }
        /// <summary>
        /// true stores each button's Enabled in clickBubbling and disables it; false restores the
        /// value stored by the last disabling call.
        /// </summary>
        public void set_disable(bool sens)
        {
            foreach (Control oc in Controls)
                if (oc is MercatorButtonX)
                {
                    MercatorButtonX b = (MercatorButtonX)oc;
                    if (sens)
                    {
                        b.clickBubbling = b.Enabled;
                        b.Enabled = false;
                    }
                    else
                        b.Enabled = b.clickBubbling;
                }
        }
    }
}
