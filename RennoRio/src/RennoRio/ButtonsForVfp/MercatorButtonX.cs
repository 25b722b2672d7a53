/*
 * Builds a DotNetBar button that sorts each click into a main-area click or an arrow click and
 * raises ClickInButton or ClickOnArrow to match. Popup open/close events keep a flag that OnClick
 * reads, so a main-area click while the popup is open raises nothing. When the button is narrow it
 * hides its caption in the tooltip, and when it widens again it restores the caption from Text0.
 * UpdateFromChild copies a chosen subitem's large image and text onto the button and may swap a
 * two-item subitem list. Popup-showing and key-up are passed on to a MercatorBoutons found as the
 * parent or grandparent.
 */
using System;
using DevComponents.DotNetBar;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

namespace RennoRio.ButtonsForVfp
{
    [ToolboxItem(false)]
    public class MercatorButtonX : ButtonX
    {

        #region "Event Declarations"
        /// <summary>
        /// Raised from OnClick for a click outside the arrow strip, and for any click when there
        /// are no subitems or they are not shown.
        /// </summary>
        [Description("Click en dehors de la flèche permettant de montrer les subitems"), Browsable(true), Category("Mercator")]
        public event ClickInButtonHandler ClickInButton;
        public delegate void ClickInButtonHandler(System.Object sender, EventArgs e);

        /// <summary>
        /// Raised only when subitems are shown and the cursor is inside the rightmost
        /// SubItemsExpandWidth pixels.
        /// </summary>
        [Category("Mercator"), Browsable(true), Description("Click dans la flèche permettant de montrer les subitems")]
        public event ClickOnArrowHandler ClickOnArrow;
        public delegate void ClickOnArrowHandler(System.Object sender, EventArgs e);

        #endregion

        #region "Declaration des variables"
        
        /// <summary>
        /// Set true by _PopupOpen and false by _PopupClose; OnClick uses it to swallow main-area
        /// clicks while the popup is open.
        /// </summary>
        private bool mpopupopen = false;
        private bool mnaviguer = false;
        internal bool clickBubbling = false;
        /// <summary>
        /// Gates the swap in ReorderSubItems; while it is false, the subitem order is never
        /// changed.
        /// </summary>
        internal bool subItemSwapEnabled = false;
        private int mCmd = 1;
        private string mtexteN = "";
        private string mtexteE = "";
        private bool mconfig = true;
        /// <summary>
        /// Full caption kept apart from Text, because OnResize blanks Text when the button is
        /// narrow and needs this value to restore it.
        /// </summary>
        private string mText0 = "";

        #endregion

        #region "Initialisation de l'objet"
        /// <summary>
        /// Width threshold in pixels: at 48 or less the caption is hidden, and above 48 it is
        /// shown.
        /// </summary>
        public int MinSizeText = 48;
        /// <summary>
        /// Tells SetText whether to write the caption or the tooltip; OnResize flips it as the
        /// width crosses MinSizeText.
        /// </summary>
        public bool IsTextVisible = true;

        public MercatorButtonX() : base()
        {
            this.PopupShowing += new EventHandler(MercatorButtonX_PopupShowing);
            this.KeyUp += new KeyEventHandler(MercatorButtonX_KeyUp);
            
            this.Font = new System.Drawing.Font(System.Drawing.SystemFonts.DefaultFont.FontFamily, 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((System.Byte)(0)));
            this.BackColor = Color.Transparent;
            // The 16-pixel arrow strip matches the wide-state value that OnResize restores; the
            // narrow state uses 12.
            this.SubItemsExpandWidth = 16;
            this.ColorTable = eButtonColor.OrangeWithBackground;

            // Add Event Handler
            this.PopupOpen += new EventHandler(_PopupOpen);
            this.PopupClose += new EventHandler(_PopupClose);
        }
        
        #endregion
        
        #region "Gestion de Générique"
        /// <summary>
        /// The style is set each time the button gets a parent, using a case-insensitive comparison
        /// of _Divers.Profile with "applidesk"; when the parent is removed, the style is left as it
        /// was.
        /// </summary>
        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            if (this.Parent != null)
            {
                if (System.String.Compare(_Divers.Profile, "applidesk", true) == 0)
                {
                    // Office2010
                    base.Style = eDotNetBarStyle.Office2010;
                }
                else
                {
                    // Office2007
                    base.Style = eDotNetBarStyle.Office2007;
                }
            }
        }
        
        private void _PopupOpen(object sender, EventArgs e)
        {
            this.mpopupopen = true;
        }

        private void _PopupClose(object sender, EventArgs e)
        {
            this.mpopupopen = false;
        }


        #endregion

        #region "Propriétés Spécifiques"
        
        [Description("N° du subitem choisi.")]
        [DefaultValue(1)]
        [Category("Appearance")]
        public int Cmd
        {
            get
            {
                return this.mCmd;
            }
            set
            {
                this.mCmd = value;
            }
        }
        
        [Category("Appearance"), DefaultValue(""), Description("Text en NL")]
        public string TextN
        {
            get
            {
                return this.mtexteN;
            }
            set
            {
                this.mtexteN = value;
            }

        }
        
        [Category("Appearance") ,Description("Text en EN"), DefaultValue("")]
        public string TextE
        {
            get
            {
                return this.mtexteE;
            }
            set
            {
                this.mtexteE = value;
            }

        }
        
        [Description("Faut-il sauver config ?")]
        [DefaultValue(true)]
        [Category("Appearance")]
        public bool Config
        {
            get
            {
                return this.mconfig;
            }
            set
            {
                this.mconfig = value;
            }
        }
        
        [Description("Est-ce le bouton naviguer ?")]
        [DefaultValue(false)]
        [Category("Appearance")]
        public bool Naviguer
        {
            get
            {
                return this.mnaviguer;
            }
            set
            {
                this.mnaviguer = value;
            }
        }
        
        /// <summary>
        /// The setter always stores the value, but copies it into Text only when the value is
        /// non-empty, differs from Text, and Text is non-empty. While the caption is hidden (Text
        /// is ""), the new value waits until OnResize restores it.
        /// </summary>
        public string Text0
        {
            get { return this.mText0; }
            set
            {
                this.mText0 = value;
                if (this.mText0 != "")
                {
                    if (this.Text != value)
                    {
                        if (this.Text != "")
                        {
                            this.Text = value;
                        }
                    }
                }
            }
        }

        
        #endregion

        #region "Evenement Spécifique pour click dans le bouton"

        /// <summary>
        /// Looks up to two levels up for a MercatorBoutons and calls unexpand with this button
        /// before its popup shows.
        /// </summary>
        private void MercatorButtonX_PopupShowing(System.Object sender, EventArgs e)
        {
            if (this.Parent is MercatorBoutons)
            {
                MercatorBoutons bouton = (MercatorBoutons)this.Parent;
                bouton.unexpand(this);
            }
            else
                if (this.Parent.Parent != null)
                {
                    if (this.Parent.Parent is MercatorBoutons)
                    {
                        MercatorBoutons bouton = (MercatorBoutons)this.Parent.Parent;
                        bouton.unexpand(this);
                    }
                }
        }

        /// <summary>
        /// Uses the same parent or grandparent lookup to pass key-up events to the MercatorBoutons
        /// container.
        /// </summary>
        private void MercatorButtonX_KeyUp(System.Object sender, KeyEventArgs e)
        {
            if (this.Parent is MercatorBoutons)
            {
                MercatorBoutons bouton = (MercatorBoutons)this.Parent;
                bouton.keyup((System.Object)sender, e);
            }
            else
                if (this.Parent.Parent != null)
                {
                    if (this.Parent.Parent is MercatorBoutons)
                    {
                        MercatorBoutons bouton = (MercatorBoutons)this.Parent.Parent;
                        bouton.keyup((System.Object)sender, e);
                    }
                }
        }

        /// <summary>
        /// Text0 is updated first so that a later resize restores the new caption; then the text
        /// goes to the caption or, while hidden, to the tooltip.
        /// </summary>
        public void SetText(string s)
        {
            Text0 = s;
            if (IsTextVisible)
            {
                this.Text = s;
            }
            else
            {
                this.Tooltip = s;
            }
        }

        #endregion

        #region "Resize"

        /// <summary>
        /// Seeds Text0 from the first assignment made while Text0 is still empty; after that, later
        /// Text changes no longer overwrite it.
        /// </summary>
        protected override void OnTextChanged(EventArgs e)
        {
            if (Text0 == "")
            {
                Text0 = this.Text;
            }
            base.OnTextChanged(e);
        }

        /// <summary>
        /// Example: at width 40 (≤ 48), the caption "X" moves to the tooltip, Text becomes "", and
        /// the strip becomes 12. At width 60, Text is "" so Text0 comes back and the tooltip is
        /// cleared.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            if (this.Width <= MinSizeText)
            {
                if (this.Text != "")
                {
                    this.Tooltip = this.Text;
                }
                this.Text = "";
                IsTextVisible = false;
                this.SubItemsExpandWidth = 12;
            }
            // The caption is restored only when Text is empty, so a caption that is already
            // visible is left alone.
            if (this.Width > MinSizeText)
            {
                if (this.Text == "")
                {
                    this.Tooltip = "";
                    this.Text = Text0;
                    IsTextVisible = true;
                    this.SubItemsExpandWidth = 16;
                }
            }
            base.OnResize(e);
        }

        #endregion

        #region "Mise à jour depuis les subitems"
        /// <summary>
        /// Records the chosen subitem's index in Cmd and uses its Image32 as the button image, so
        /// ReorderSubItems can tell which of the two items was chosen.
        /// </summary>
        public void UpdateFromChild(TorlevikButtonItem sub, int cmd)
        {
            this.Image = sub.Image32;
            this.SetText(sub.Text);
            this.Cmd = cmd;
            this.ReorderSubItems();
        }
        #endregion

        /// <summary>
        /// Swaps only with exactly two subitems, a Name other than "tbvfp4", Naviguer false,
        /// swapping enabled, and both items being TorlevikButtonItem. Trace with list [A,B]:
        /// choosing A makes the image A.Image32, which is not B.Image32, so the list becomes [B,A].
        /// Choosing B gives no swap. In both cases the chosen item ends up last.
        /// </summary>
        internal void ReorderSubItems()
        {
            if (this.SubItems.Count == 2)
            {
                if (this.Name != "tbvfp4")
                {
                    if ((this.Naviguer == false) && subItemSwapEnabled)
                    {
                        BaseItem item0 = (BaseItem)this.SubItems[0];
                        BaseItem item1 = (BaseItem)this.SubItems[1];
                        if ((item0 is TorlevikButtonItem) && (item1 is TorlevikButtonItem))
                        {
                            TorlevikButtonItem bit0 = (TorlevikButtonItem)item0;
                            TorlevikButtonItem bit1 = (TorlevikButtonItem)item1;
                            // Compares image references: a different Image object holding the same
                            // picture still counts as different.
                            if (this.Image != bit1.Image32)
                            {
                                this.SubItems.Clear();
                                this.SubItems.AddRange(new BaseItem[] { bit1, bit0 });
                            }
                        }
                    }
                }

            }
        }

        protected override void OnClick(EventArgs e)
        {
            // The base click handling runs before the click is classified.
            base.OnClick(e);
            if (this.SubItems != null)
            {
                if (this.SubItems.Count > 0)
                {
                    if (this.ShowSubItems)
                    {
                        // Client area minus the arrow strip; for example, width 60 with strip 16
                        // gives a main area of x 0 to 43, so a click at x = 50 counts as an arrow
                        // click.
                        Rectangle rcClient = new Rectangle(this.ClientRectangle.X, this.ClientRectangle.Y, this.ClientRectangle.Width - this.SubItemsExpandWidth, this.ClientRectangle.Height);
                        // Cursor.Position is in screen coordinates and must be converted before
                        // the hit test against rcClient.
                        Point clientpoint = Cursor.Position;
                        clientpoint = this.PointToClient(clientpoint);
                        if (!rcClient.Contains(clientpoint))
                        {
                            OnClickOnArrow(new EventArgs());
                        }
                        else
                        {
                            // A main-area click while the popup is open raises no event.
                            if (!mpopupopen)
                            {
                                OnClickInButton(new EventArgs());
                            }
                        }
                    }
                    else
                    {
                        OnClickInButton(new EventArgs());
                    }
                }
                else
                {
                    OnClickInButton(new EventArgs());
                }
            }
            else
            {
                OnClickInButton(new EventArgs());
            }
        }
        
        /// <summary>
        /// Raises ClickInButton only when there are subscribers; it is internal virtual so that
        /// types in this assembly can override how it is raised.
        /// </summary>
        internal virtual void OnClickInButton(EventArgs e)
        {
            if ((ClickInButton != null))
            {
                ClickInButton(this, e);
            }
        }

        internal virtual void OnClickOnArrow(EventArgs e)
        {
            if ((ClickOnArrow != null))
            {
                ClickOnArrow(this, e);
            }
        }



    }
}
