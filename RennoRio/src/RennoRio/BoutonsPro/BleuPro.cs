/*
 * Hosts a strip of ButtonXPro split buttons with a fixed height of 58 pixels and paints a
 * background chosen by the current profile. Once AutomateLayout has been called, it spreads the
 * buttons across its width and shrinks them from 120 to 48 pixels when the wide layout no longer
 * fits. OnControlAdded counts the buttons and works out the width the wide layout needs. The first
 * paint translates texts, shows an enabled sub-item on each button, restores the user's chosen
 * commands through LoadConfig and registers the strip with its form's touch list. save_config
 * writes those choices back per user under PrefUserName, and DetachHandlers undoes the event
 * wiring.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Windows.Forms.Design;
using System.ComponentModel.Design.Serialization;

using DevComponents.DotNetBar;

namespace RennoRio.BoutonsPro
{
    [DesignerCategory("")]
    public partial class BleuPro : ContainerControl
    {
        #region variables

        /// <summary>
        /// Backing field for PrefUserName; when it is null or empty, both saving and reading of the
        /// user configuration are skipped.
        /// </summary>
        string _PrefUser;

        /// <summary>
        /// Number of ButtonXPro children added outside design mode; it sets LastPos and the spacing
        /// in LayoutButtons.
        /// </summary>
        int ControlCount = 0;
        /// <summary>
        /// Width needed to show every button at 120 pixels with 10-pixel gaps and 30-pixel margins;
        /// recomputed each time a button is added.
        /// </summary>
        int LastPos = 0;

        /// <summary>
        /// Set only by AutomateLayout, so OnResize re-runs LayoutButtons only after a layout with
        /// at least two buttons has been requested.
        /// </summary>
        bool Automatic = false;

        /// <summary>
        /// Created in LoadConfig for a button flagged Naviguer; in wide mode it is shown in place
        /// of that button.
        /// </summary>
        internal NaviguerPro navigator;
        /// <summary>
        /// First ButtonXPro added. All buttons get the same width, so its Width tells the current
        /// mode (48 narrow, 120 wide). Its style changes re-apply the background.
        /// </summary>
        ButtonXPro bmenu;
        /// <summary>
        /// The Naviguer button whose sub-items receive the navigator's clicks and whose moves the
        /// navigator follows.
        /// </summary>
        ButtonXPro navButton;

        internal bool layoutEnabled = true;

        /// <summary>
        /// True until the first paint has run its one-time setup; it is cleared before that work
        /// starts, so later paints skip it.
        /// </summary>
        bool ReadVariableOnMessaging = true;
        /// <summary>
        /// Last value passed to SetVisibleAllButtons; LayoutButtons uses it when swapping the
        /// navigator and its button, so a hidden strip stays hidden.
        /// </summary>
        bool _VisibleButtons = true;

        /// <summary>
        /// At run time, equal minimum and maximum sizes pin the height to 58 before the profile
        /// background is applied; in design mode neither happens.
        /// </summary>
        public BleuPro()
        {
            if (Globals.DesignModeFlag)
                return;

            MinimumSize = new Size(0, 58);
            MaximumSize = MinimumSize;

            SetBackgound();
        }

        #endregion

        #region PrefUserName

        /// <summary>
        /// Nom unique pour la sauvegarde des buttonX dans PrefUser
        /// </summary>
        [DefaultValue("")]
        [Category("Appearance")]
        [Description("Nom unique pour la sauvegarde des buttonX dans PrefUser")]
        public string PrefUserName
        {
            get { return _PrefUser; }
            set
            {
                if (_PrefUser != value)
                {
                    _PrefUser = value;
                }
            }
        }

        #endregion

        #region No Used

        /// <summary>
        /// The overrides in this region only redeclare getters with designer default values, and
        /// setters come from the base class. In design mode BackColor always reports the neutral
        /// grey, whatever was assigned.
        /// </summary>
        [DefaultValue(typeof(Color), "113, 113, 113")]
        public override Color BackColor
        {
            get
            {
                if(Globals.DesignModeFlag)
                    return Color.FromArgb(113, 113, 113);
                return base.BackColor;
            }
        }

        [DefaultValue(typeof(Image), "")]
        public override Image BackgroundImage
        {
            get
            {
                return base.BackgroundImage;
            }

        }

        [DefaultValue(typeof(Size), "0, 58")]
        public override Size MinimumSize
        {
            get { return base.MinimumSize; }
        }

        [DefaultValue(typeof(Size), "0, 58")]
        public override Size MaximumSize
        {
            get { return base.MaximumSize; }
        }

        /// <summary>
        /// Hides Control.Height and always answers 58, the pinned size; OnPaint and LayoutButtons
        /// read this constant rather than the real height.
        /// </summary>
        [DefaultValue(typeof(int), "58")]
        public int Height
        {
            get { return 58; }
        }

        /// <summary>
        /// Always reads as empty, so the strip itself shows and reports no caption.
        /// </summary>
        [DefaultValue(typeof(string), "")]
        public override string Text
        {
            get { return ""; }
        }

        #endregion

        #region BackgoundImage

        /// <summary>
        /// Picks the background from _Divers.Profile. Two groups of profiles get a plain colour and
        /// no image, two named profiles get a stretched image, and any other profile gets the dark
        /// image. It runs from the constructor and again whenever the first button's style changes.
        /// </summary>
        void SetBackgound()
        {
            if (Globals.DesignModeFlag)
                return;

            BackgroundImageLayout = ImageLayout.Stretch;

            if (_Divers.Profile == StringTable.StringPool.GetString(21263))
            {
                BackgroundImage = null;
                BackColor = Color.FromArgb(113, 113, 113);
            }
            else if (_Divers.Profile == StringTable.StringPool.GetString(5658) || _Divers.Profile == StringTable.StringPool.GetString(5669))
            {
                BackgroundImage = null;
                BackColor = Color.White;
            }
            else if (_Divers.Profile == "MetroBlueWithBackgroundImage")
            {
                BackgroundImage = (Image)Dialogs2.Resources2.bleu;
            }
            else if (_Divers.Profile == "MetroSilverWithBackgroundImage")
            {
                BackgroundImage = (Image)Dialogs2.Resources2.silver;
            }
            else
            {
                BackgroundImage = (Image)Dialogs2.Resources2.black;
            }
        
        }

        #endregion

        protected override void OnControlAdded(ControlEventArgs e)
        {
            // Only ButtonXPro children count. Example: with three buttons, LastPos = 60 + 3*120 +
            // 2*10 = 440.
            if (e.Control is ButtonXPro && !Globals.DesignModeFlag)
            {
                ButtonXPro Xpro = (ButtonXPro)e.Control;
                ControlCount += 1;
                LastPos = (60 + (ControlCount * 120) + (ControlCount - 1) * 10);

                // The first button added becomes bmenu and stays so; later buttons only raise the
                // count.
                if (bmenu == null)
                {
                    bmenu = Xpro;
                    bmenu.StyleChanged += new EventHandler(bmenu_StyleChanged);
                }
            }
            // The base call raises ControlAdded after the count and LastPos are updated, so
            // handlers see the new values.
            base.OnControlAdded(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            if (Globals.DesignModeFlag)
                return;

            // Two profiles paint over the background: one with a vertical gradient between two
            // shades from the DotNetBar Metro colour table, the other with solid black.
            if (_Divers.Profile == StringTable.StringPool.GetString(5658))
            {
                Rectangle R1 = new Rectangle(0, 0, this.Width, Height);
                DevComponents.DotNetBar.Metro.ColorTables.MetroColorTable CT = DevComponents.DotNetBar.Metro.Rendering.MetroRender.GetColorTable();

                // The brush rectangle starts one pixel above the fill and is one pixel taller, so
                // the top row of the fill lies inside the gradient's span rather than on its edge.
                using (LinearGradientBrush brush = new LinearGradientBrush(new Rectangle(R1.X, R1.Y - 1, R1.Width, R1.Height + 1), CT.CanvasColorShadeLighter, CT.CanvasColorShadeLight, 90.0f))
                {
                    e.Graphics.FillRectangle(brush, R1);
                }
            }
            else if (_Divers.Profile == StringTable.StringPool.GetString(5669))
            {
                Rectangle R1 = new Rectangle(0, 0, this.Width, Height);

                using (SolidBrush brush = new SolidBrush(Color.Black))
                {
                    e.Graphics.FillRectangle(brush, R1);
                }

            }

            // One-time setup on the first paint, when the children exist and the form can be
            // found; the flag stops it from repeating.
            if (ReadVariableOnMessaging)
            {
                ReadVariableOnMessaging = false;
                UpdateLanguage();

                bool visible = true;

                foreach (Control oControl in this.Controls)
                {
                    if (oControl is ButtonXPro)
                    {

                        ButtonXPro Xpro = (ButtonXPro)oControl;

                        // A button with sub-items shows its first enabled one. If none is enabled,
                        // the button is disabled, except the one named "SplitBlue", which stays
                        // enabled.
                        if (Xpro.SubItems != null)
                        {
                            if (Xpro.SubItems.Count > 0)
                            {
                                ButtonItemPro S = Xpro.FirstEnabledSubItem();

                                if (S != null)
                                    Xpro.UpdateFromChild(S);
                                else if (Xpro.Name != "SplitBlue")
                                    Xpro.Enabled = false;
                            }
                        }

                        // visible stays true only while no button has Config set. LoadConfig
                        // therefore runs only when at least one button is configurable and some
                        // button was counted.
                        visible &= !Xpro.Config;

                    }
                }

                if (!visible && ControlCount > 0)
                {
                    LoadConfig();
                }

                // Registers the strip for touch handling with either of the two known base form
                // types; on any other form, or with no form yet, nothing is registered.
                Control V = this.FindForm();
                if (V != null)
                {
                    if (V is RennoRio._BaseClasses.BaseForm)
                        ((RennoRio._BaseClasses.BaseForm)V).TouchControls.Add(this);
                    else if(V is RennoRio._BaseClasses.BaseForm2007)
                        ((RennoRio._BaseClasses.BaseForm2007)V).TouchableControlList.Add(this);
                }


            }
        }


        #region events

        /// <summary>
        /// A click on the strip itself, outside any button, collapses every open drop-down.
        /// </summary>
        protected override void OnClick(EventArgs e)
        {
            unexpand();
            base.OnClick(e);
        }

        void bmenu_StyleChanged(object sender, EventArgs e)
        {
            SetBackgound();
        }

        #endregion

        /// <summary>
        /// Needs at least two buttons, because LayoutButtons divides by ControlCount - 1. It then
        /// turns on automatic relayout, places the buttons and adds the edit menu.
        /// </summary>
        public void AutomateLayout()
        {
            if (ControlCount < 2)
            {
                return;
            }

            Automatic = true;

            LayoutButtons();
            AddEditMenuItems();

        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            // Keeps the layout in step with the new width, but only after AutomateLayout has
            // enabled it.
            if (Automatic && !Globals.DesignModeFlag)
                LayoutButtons();

        }

        /// <summary>
        /// Runs only when the parent implements IEditMenuNewDuplicateDelete and supplies a button.
        /// It builds an "Édition" item holding a New, Duplicate or Delete entry for each of the
        /// narrower interfaces the parent also implements. Icons are 16 pixels, or 32 on a virtual
        /// touch device.
        /// </summary>
        internal void AddEditMenuItems()
        {
            if (this.Parent is Interfaces.IEditMenuNewDuplicateDelete)
            {
                ButtonXPro bon = ((Interfaces.IEditMenuNewDuplicateDelete)this.Parent).ButtonXProForNewDuplicateDelete;
                if (bon != null)
                {
                    ButtonItemPro Edition = new ButtonItemPro();
                    Edition.GlobalItem = false;
                    if (!Globals.IsVirtualTouchDevice)
                        Edition.Image = (Image)Dialogs2.Resources2.frame16;
                    else
                        Edition.Image = (Image)Dialogs2.Resources2.frame32;

                    Edition.Image32 = null;
                    Edition.Name = "SplitItemLabels";
                    Edition.Text = "Édition";
                    Edition.TextE = "Editing";
                    Edition.TextN = "Édition";
                    Edition.IgnoreThisItemInUpdateFromChild = true;

                    //New
                    if (this.Parent is Interfaces.IEditMenuNew)
                    {
                        ButtonItemPro New = new ButtonItemPro();

                        if (!Globals.IsVirtualTouchDevice)
                            New.Image = (Image)Dialogs2.Resources2.frameadd16;
                        else
                            New.Image = (Image)Dialogs2.Resources2.frameadd32;

                        New.Image32 = null;
                        New.Name = "BNew";
                        New.Text = "Créer Nouvelle Variable";
                        New.TextE = "New Variable";
                        New.TextN = "Nouvelle variable";

                        // Each entry's click calls back into the parent through the matching
                        // interface; an entry is wired only when the parent implements that
                        // interface.
                        New.Click += new EventHandler(New_Click);

                        Edition.SubItems.Add(New);
                    }

                    //Duplicate
                    if (this.Parent is Interfaces.IEditMenuDuplicate)
                    {
                        ButtonItemPro Dup = new ButtonItemPro();

                        if (!Globals.IsVirtualTouchDevice)
                            Dup.Image = (Image)Dialogs2.Resources2.frameduppl16;
                        else
                            Dup.Image = (Image)Dialogs2.Resources2.frameduppl32;

                        Dup.Image32 = null;
                        Dup.Name = "BDuplicate";
                        Dup.Text = "Dupliquer Variable";
                        Dup.TextE = "Duplicate Variable";
                        Dup.TextN = "Dupliquer variable";

                        Dup.Click += new EventHandler(Dup_Click);

                        Edition.SubItems.Add(Dup);
                    }

                    //Delete
                    if (this.Parent is Interfaces.IEditMenuDelete)
                    {
                        ButtonItemPro Delete = new ButtonItemPro();

                        if (!Globals.IsVirtualTouchDevice)
                            Delete.Image = (Image)Dialogs2.Resources2.frameremove16;
                        else
                            Delete.Image = (Image)Dialogs2.Resources2.frameremove32;

                        Delete.Image32 = null;
                        Delete.Name = "BDelete";
                        Delete.Text = "Supprimer Variable";
                        Delete.TextE = "Delete Variable";
                        Delete.TextN = "Supprimer variable";

                        Delete.Click += new EventHandler(Delete_Click);

                        Edition.SubItems.Add(Delete);
                    }

                    //Ajouter le menu
                    if (Edition.SubItems.Count > 0)
                    {
                        // Inserting at index 0 shifts every existing entry. Example: entries with
                        // Cmd 1 and 2 and CommandId 1 become Edition (Cmd 0), then 2 and 3, with
                        // CommandId 2. The current selection and saved ids therefore still point
                        // at the same entries. BeginGroup separates Edition from the former first
                        // entry.
                        bon.SubItems.Insert(0, Edition);
                        bon.SubItems[1].BeginGroup = true;
                        bon.CommandId += 1;
                        Edition.Cmd = 0;

                        foreach (BaseItem b in bon.SubItems)
                        {
                            if (b is ButtonItemPro)
                            {
                                ButtonItemPro bb = (ButtonItemPro)b;
                                if (bb.Cmd > 0 && bb != Edition)
                                    bb.Cmd++;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Forwards to the parent's EditMenuNew; wired only when the parent implemented
        /// IEditMenuNew at the time the menu was built.
        /// </summary>
        void New_Click(object sender, EventArgs e)
        {
            ((Interfaces.IEditMenuNew)this.Parent).EditMenuNew();
        }

        void Dup_Click(object sender, EventArgs e)
        {
            ((Interfaces.IEditMenuDuplicate)this.Parent).EditMenuDuplicate();
        }

        void Delete_Click(object sender, EventArgs e)
        {
            ((Interfaces.IEditMenuDelete)this.Parent).EditMenuDelete();
        }

        #region Form Enregistrer & charger les configs des différents menus de l'utilsateur

        /// <summary>
        /// Serialises every Config button as "Name^id|". When a button's images are swapped, id 1
        /// is stored as 2 and any other id as 1. Example: two buttons give "SplitA^2|SplitB^1|".
        /// Buttons without Config are left out.
        /// </summary>
        string GetValueToSave()
        {
            string C = "";

            foreach (Control oControl in this.Controls)
            {
                if (oControl is ButtonXPro)
                {
                    ButtonXPro Xpro = (ButtonXPro)oControl;

                    if (Xpro.Config)
                    {
                        int i = Xpro.CommandId;
                        if (Xpro.ImagesSwapped)
                            i = (i == 1) ? 2 : 1;

                        C += Xpro.Name + "^" + i.ToString() + "|";
                    }
                }
            }

            return C;
        }

        /// <summary>
        /// Last string read by LoadConfig or written by save_config; it lets save_config skip
        /// writing an unchanged configuration.
        /// </summary>
        string valeurlues;

        /// <summary>
        /// enregistre la config utilisateur
        /// </summary>
        public void save_config()
        {
            // Saving is keyed by PrefUserName, so a strip without one never writes anything.
            if (PrefUserName == null || PrefUserName == "" || Globals.DesignModeFlag)
                return;

            string C = GetValueToSave();

            // Skips the store call when the configuration equals what was last read or written.
            if (C == valeurlues)
                return;

            MercatorApi.Api.PrefUserSaveButtonsXPro(Globals.RepData, Globals.UserId, PrefUserName, C);

            valeurlues = C;
        }

        /// <summary>
        /// Works in two phases. First it restores saved commands, which needs PrefUserName and a
        /// non-empty user id. Then, in every case, it enables swapping on each button and creates
        /// the navigator for a Naviguer button.
        /// </summary>
        internal void LoadConfig()
        {
            if (PrefUserName != null && PrefUserName != "" && Globals.UserId != "" && !Globals.DesignModeFlag)
            {
                string L = MercatorApi.Api.PrefUserOpenButtonsXPro(Globals.RepData, Globals.UserId, PrefUserName);

                if (L != "")
                {
                    valeurlues = L;

                    // Example: "SplitA^3|" splits into "SplitA^3" and a trailing "", which is
                    // skipped. IndexOf > 0 also skips entries with no caret or with an empty name
                    // before it.
                    string[] C = L.Split('|');

                    foreach (string b in C)
                    {
                        if(b != "")
                        {
                            if (b.IndexOf("^") > 0)
                            {
                                int p = b.IndexOf("^");
                                string b1 = b.Substring(0, p);
                                string c1 = b.Substring(p + 1, b.Length - p - 1);

                                // The saved name is looked up among the child controls by name.
                                // Disabled buttons keep their current command.
                                ButtonXPro Xpro = (ButtonXPro)this.Controls[b1];
                                if (Xpro != null)
                                {
                                    if (Xpro.Enabled == true)
                                    {
                                        Xpro.CommandId = Convert.ToInt32(c1);

                                        // If no sub-item carries the saved Cmd, CommandId is still
                                        // set but the button's face is left unchanged.
                                        ButtonItemPro B = FindItemPro(Xpro, Xpro.CommandId);

                                        if (B != null)
                                        {
                                            if (B.Enabled)
                                            {
                                                Xpro.UpdateFromChild(B);
                                            }
                                            else
                                            {
                                                // The saved command's entry is now disabled, so the
                                                // first enabled entry is shown instead, with the
                                                // same "SplitBlue" exception as on first paint.
                                                ButtonItemPro S = Xpro.FirstEnabledSubItem();

                                                if (S != null)
                                                    Xpro.UpdateFromChild(S);
                                                else if (Xpro.Name != "SplitBlue")
                                                    Xpro.Enabled = false;
                                            }

                                        }
                                        
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Runs whether or not anything was restored, so every button gets SwapEnabled and
            // SwapSubItems.
            foreach (Control oControl in this.Controls)
            {
                if (oControl is ButtonXPro)
                {
                    ButtonXPro ButtonX = (ButtonXPro)oControl;
                    ButtonX.SwapEnabled = true;
                    ButtonX.SwapSubItems();
                }

                if (oControl is ButtonXPro)
                {
                    ButtonXPro bxb = (ButtonXPro)oControl;
                    if (bxb.Naviguer && !Globals.DesignModeFlag)
                    {
                        // The navigator takes the button's location and tab index. At 120 pixels
                        // (wide mode) it replaces the button; otherwise the button stays visible
                        // and the navigator is hidden.
                        navigator = new NaviguerPro(Globals.Langue);
                        navigator.Location = bxb.Location;
                        navigator.TabIndex = bxb.TabIndex;

                        this.Controls.Add((Control)navigator);

                        if (bxb.Width == 120)
                        {
                            bxb.Visible = false;
                            navigator.Visible = true;
                        }
                        else
                        {
                            navigator.Visible = false;
                            bxb.Visible = true;
                        }

                        navButton = bxb;
                        // Moving the button, as LayoutButtons does, carries the navigator along so
                        // the two stay stacked.
                        navButton.Move += new EventHandler(navButton_Move);

                        navigator.PreviousButton.Click += new EventHandler(Previous_Click);
                        navigator.TopItem.Click += new EventHandler(Top_Click);
                        navigator.NextButton.Click += new EventHandler(Next_Click);
                        navigator.BottomItem.Click += new EventHandler(Bottom_Click);
                    }
                }
            }
            
        }

        /// <summary>
        /// Returns the first ButtonItemPro among M's direct sub-items whose Cmd equals d, ignoring
        /// other item kinds; it returns null when none matches.
        /// </summary>
        ButtonItemPro FindItemPro(ButtonXPro M, int d)
        {
            foreach (BaseItem b in M.SubItems)
            {
                if (b is ButtonItemPro && ((ButtonItemPro)b).Cmd == d)
                    return (ButtonItemPro)b;
            }

            return null; ;
        }

        /// <summary>
        /// The navigator's four actions map by position to navButton's sub-items: 0 top, 1
        /// previous, 2 next, 3 bottom.
        /// </summary>
        void Top_Click(object sender, EventArgs e)
        {
            navButton.SubItems[0].RaiseClick();
        }

        void Previous_Click(object sender, EventArgs e)
        {
            navButton.SubItems[1].RaiseClick();
        }

        void Next_Click(object sender, EventArgs e)
        {
            navButton.SubItems[2].RaiseClick();
        }

        void Bottom_Click(object sender, EventArgs e)
        {
            navButton.SubItems[3].RaiseClick();
        }

        void navButton_Move(object sender, EventArgs e)
        {
            // Keeps the navigator at the same location as the Naviguer button whenever that button
            // moves.
            if (navigator != null)
                navigator.Location = ((ButtonXPro)sender).Location;

        }

        #endregion

        /// <summary>
        /// Translates each button, its sub-items and their sub-items, two levels deep. With
        /// language E nothing is changed, so designer texts stand. F uses TextN, International uses
        /// TextE, and other languages pass Text through Iif_langue; an empty result keeps the
        /// current text.
        /// </summary>
        private void UpdateLanguage()
        {
            foreach (Control oControl in this.Controls)
            {
                if (oControl is ButtonXPro)
                {
                    ButtonXPro Xpro = (ButtonXPro)oControl;

                    if (Globals.Langue != MercatorApi.ApiLangues.E)
                    {
                        string newName = "";

                        switch (Globals.Langue)
                        {
                            case MercatorApi.ApiLangues.F:
                            case MercatorApi.ApiLangues.International:
                                newName = MercatorApi.Api.Iif(Globals.Langue == MercatorApi.ApiLangues.F, Xpro.TextN, Xpro.TextE);
                                break;
                            default:
                                newName = _Divers.Iif_langue(Globals.Langue, Xpro.Text);
                                break;
                        }

                        if(!String.IsNullOrEmpty(newName))
                            Xpro.Text = newName;

                        // StoredText keeps the translated caption before it is cleared on buttons
                        // whose text is hidden.
                        Xpro.StoredText = Xpro.Text;
                        if (!Xpro.IsTextVisible)
                            Xpro.Text = "";

                        foreach (BaseItem b in Xpro.SubItems)
                        {
                            if (b is ButtonItemPro)
                            {
                                ButtonItemPro Ibi = (ButtonItemPro)b;
                                newName = "";
                                switch (Globals.Langue)
                                {
                                    case MercatorApi.ApiLangues.F:
                                    case MercatorApi.ApiLangues.International:
                                        newName = MercatorApi.Api.Iif(Globals.Langue == MercatorApi.ApiLangues.F, Ibi.TextN, Ibi.TextE);
                                        break;
                                    default:
                                        newName = _Divers.Iif_langue(Globals.Langue, Ibi.Text);
                                        break;
                                }

                                if(!String.IsNullOrEmpty(newName))
                                    Ibi.Text = newName;

                                foreach (BaseItem b1 in Ibi.SubItems)
                                {
                                    if (b1 is ButtonItemPro)
                                    {
                                        ButtonItemPro Ibi1 = (ButtonItemPro)b1;
                                        newName = "";
                                        switch (Globals.Langue)
                                        {
                                            case MercatorApi.ApiLangues.F:
                                            case MercatorApi.ApiLangues.International:
                                                newName = MercatorApi.Api.Iif(Globals.Langue == MercatorApi.ApiLangues.F, Ibi1.TextN, Ibi1.TextE);
                                                break;
                                            default:
                                                newName = _Divers.Iif_langue(Globals.Langue, Ibi1.Text);
                                                break;
                                        }

                                        if (!String.IsNullOrEmpty(newName))
                                            Ibi1.Text = newName;
                                    }
                                }
                            }
                        }


                    }
                    

                }
            }
        }

        /// <summary>
        /// Shows or hides every button. For the Naviguer button that has a navigator, showing
        /// follows the mode: the button appears only in narrow mode (bmenu at 48) and the navigator
        /// only in wide mode. Both read bmenu, so it must be set.
        /// </summary>
        public void SetVisibleAllButtons(bool visible)
        {
            foreach (Control oControl in this.Controls)
            {
                if (oControl is ButtonXPro)
                {
                    ButtonXPro Xpro = (ButtonXPro)oControl;

                    if (Xpro.Naviguer && navigator != null)
                    {
                        if (!visible)
                        {
                            Xpro.Visible = false;
                        }
                        else
                        {
                            Xpro.Visible = bmenu.Width == 48;
                        }
                   }
                    else
                        Xpro.Visible = visible;
                }
            }

            if (navigator != null)
            {
                if (!visible)
                {
                    navigator.Visible = false;
                }
                else
                {
                    navigator.Visible = bmenu.Width > 48;
                }
            }

            // Remembered so that LayoutButtons' later swaps between navigator and button respect
            // the last request.
            _VisibleButtons = visible;
        }

        public void unexpand()
        {
            unexpand(null);
        }

        /// <summary>
        /// Collapses the open drop-down of every button except notThisButton; a null argument
        /// collapses all of them, including the navigator's previous and next buttons.
        /// </summary>
        public void unexpand(ButtonXPro notThisButton)
        {
            foreach (Control oControl in this.Controls)
            {
                if (oControl is ButtonXPro)
                {
                    ButtonXPro Xpro = (ButtonXPro)oControl;

                    if (notThisButton == null || Xpro != notThisButton)
                    {
                        if (Xpro.Expanded)
                        {
                            Xpro.Expanded = false;
                        }
                    }
                }
            
                if (navigator != null)
                {
                    if((notThisButton == null || navigator.PreviousButton != notThisButton))
                        if(navigator.PreviousButton.Expanded)
                        {
                            navigator.PreviousButton.Expanded = false;
                        }

                    if ((notThisButton == null || navigator.NextButton != notThisButton))
                        if (navigator.NextButton.Expanded)
                        {
                            navigator.NextButton.Expanded = false;
                        }
                }
            }
        }

        /// <summary>
        /// Width below LastPos while in wide mode sets every button to 48 and shows the Naviguer
        /// button instead of the navigator. Width at or above LastPos while in narrow mode sets 120
        /// and swaps back. Reading bmenu's width means sizes change only when the threshold is
        /// crossed.
        /// </summary>
        internal void LayoutButtons()
        {
            if (this.Width < LastPos)
                if (bmenu.Width > 48)
                    foreach (Control oControl in this.Controls)
                    {
                        if (oControl is ButtonXPro)
                        {
                            ButtonXPro Xpro = (ButtonXPro)oControl;

                            Xpro.Width = 48;

                            if (Xpro.Naviguer && navigator != null)
                            {
                                navigator.Visible = false;
                                Xpro.Visible = _VisibleButtons;
                            }
                        }
                    }

            if (this.Width >= LastPos)
                if (bmenu.Width < 120)
                {
                    foreach (Control oControl in this.Controls)
                    {
                        if (oControl is ButtonXPro)
                        {
                            ButtonXPro Xpro = (ButtonXPro)oControl;
                            Xpro.Width = 120;

                            if (Xpro.Naviguer && navigator != null)
                            {
                                Xpro.Visible = false;
                                navigator.Visible = _VisibleButtons;
                            }
                        }
                    }
                }

            int C = 0;

            // Gap shared equally between buttons after the 60 pixels of margins. Example with
            // three buttons of 120: width 440 gives (440-60-360)/2 = 10, and width 500 gives 40.
            int Espace = (this.Width - 60 - (ControlCount * bmenu.Width)) / (ControlCount - 1);

            foreach (Control oControl in this.Controls)
            {
                if (oControl is ButtonXPro)
                {
                    ButtonXPro Xpro = (ButtonXPro)oControl;

                    // Buttons are placed right to left in Controls order. At width 500 the first
                    // lands at 30 + 2*(120+40) = 350, ending 30 pixels short of the edge, and the
                    // last at 30. Pos2 centres them within the fixed 58.
                    int Pos = 30 + ((bmenu.Width + Espace) * (ControlCount - C - 1));
                    int Pos2 = (this.Height - bmenu.Height) / 2;

                    Xpro.Location = new Point(Pos, Pos2);
                    C++;
                }
            }
        }

        /// <summary>
        /// Unhooks the style, move and navigator click handlers, drops those references and asks
        /// each button to detach its own handlers. Afterwards bmenu is null, so LayoutButtons and
        /// SetVisibleAllButtons cannot be used.
        /// </summary>
        internal void DetachHandlers()
        {
            if (bmenu != null)
            {
                bmenu.StyleChanged -= bmenu_StyleChanged;
                bmenu = null;
            }

            if (navButton != null)
            {
                navButton.Move -= navButton_Move;
                navButton = null;
            }

            if (navigator != null)
            {
                navigator.PreviousButton.Click -= Previous_Click;
                navigator.TopItem.Click -= Top_Click;
                navigator.NextButton.Click -= Next_Click;
                navigator.BottomItem.Click -= Bottom_Click;

                navigator = null;

            }

            foreach (Control oControl in this.Controls)
            {
                if (oControl is ButtonXPro)
                {
                    ButtonXPro Xpro = (ButtonXPro)oControl;

                    Xpro.DetachHandlers();

                }
            }

        }
    }
}
