/*
 * Button-based picker for a billing form: a panel of large buttons that walks down a hierarchy of
 * RAYON, FAMILLE and SSFAMILLE levels, read from the database through the STOCK signature, and
 * ends at ART buttons whose click inserts that item into the billing lines. Reading a record
 * (OnAfterRead) fills the top level through Fill_ItemFamilies. Each non-ART button click calls the
 * static LoadLevel, which queries the children of the clicked code and passes the result to
 * FillTouchSelector to rebuild the buttons. The current level, the level shown before ART, and the
 * last RAYON, FAMILLE and SSFAMILLE codes are kept on the control so the back button can rebuild
 * the parent list. Four fixed navigation buttons (top, back, plus, minus) stay in the panel across
 * rebuilds, and plus and minus adjust the line last inserted.
 */
using Dialogs2;
using MercatorApi;
using MercatorController;
using RennoRio;
using RennoRio.MovableControls;
using RennoRio.MovableControls.Interfaces;
using RennoRio.MovableControls.Tools;
using RennoRio.Engine.Gescom;
using RennoRio.Sig;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace RennoRio.Forms.Billing.BillingObjects
{
    /// <summary>
    /// Hidden from the toolbox and designer. It must be created at run time while
    /// MovableStatic.Form is a BillingForm, because the constructor casts it to reach the billing
    /// engine.
    /// </summary>
    [ToolboxItem(false)]
    [DesignerCategory("")]
    public class TouchSelector : System.Windows.Forms.UserControl, IMovableControl
    {
        /// <summary>
        /// One button per row of a level query. It remembers its level and its owner, which is
        /// either a TouchSelector or a TouchList. Its Name holds the code used either for the next
        /// level query or for item insertion.
        /// </summary>
        [ToolboxItem(false)]
        public class ButtonTouchSelector : DevComponents.DotNetBar.ButtonX
        {
            private TouchSelectorNiveau _niveau;
            private TouchSelector _touchSelector;
            private TouchList _touchList;
            /// <summary>
            /// Set by FillTouchSelector to true for buttons built from the second result table of a
            /// level query; exposed read-only through VisibleBecauseShowAllItems.
            /// </summary>
            internal bool showAllVisible;

            /// <summary>
            /// Both short constructors forward to the full one with the other owner passed as null,
            /// so only one owner is set when callers use them.
            /// </summary>
            public ButtonTouchSelector(string id, TouchSelectorNiveau niveau, TouchSelector touchSelector, string text, object image) : this(id, niveau, touchSelector, null, text, image)
            {
            }

            public ButtonTouchSelector(string id, TouchSelectorNiveau niveau, TouchList touchList, string text, object image) : this(id, niveau, null, touchList, text, image)
            {
            }

            /// <summary>
            /// Name, caption and owner are assigned first because the tooltip, image and
            /// registration steps below read them. The button is announced to its owner only at the
            /// very end, once its image and tooltip are final.
            /// </summary>
            public ButtonTouchSelector(string id, TouchSelectorNiveau niveau, TouchSelector touchSelector, TouchList touchList, string text, object image)
            {
                this.Name = id;
                this.Text = text;
                this._touchSelector = touchSelector;
                this._touchList = touchList;
                this._niveau = niveau;
                base.AccessibleRole = AccessibleRole.PushButton;
                base.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
                this.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;

                // si affichage par article (le niveau de couche le plus bas)
                if (this._niveau == TouchSelectorNiveau.ART)
                {
                    // Price tooltips apply only to ART buttons and only when TypeVA is 0. The
                    // price is looked up for this button's code, with a PIEDS value converted to
                    // int and 1 as the other arguments. Which of the two prices is shown depends
                    // on which of two values the parameter holds; any other value, or a null
                    // lookup result, leaves Tooltip unset.
                    if (BillingEngine.TypeVA == 0)
                    {
                        // tarif TTC
                        xFunctions.xPvRet rTarif = xFunctions.xPv(id, Convert.ToInt32(BillingEngine.PIEDS[StringPool.GetString(139225)]), 1);
                        if (rTarif != null && Globals.ParamsMap[StringPool.GetString(203914)] == StringPool.GetString(203931))
                        {
                            // The price is formatted with PictBase, then a separator and another
                            // parameter value are appended; the TTC and HT branches differ only in
                            // which price field they read.
                            Tooltip = MercatorApi.Api.Transform(rTarif.PrixTi, Globals.PictBase) + StringPool.GetString(5243) + Globals.ParamsMap[StringPool.GetString(182119)];
                        }
                        // tarif HT
                        else if (rTarif != null && Globals.ParamsMap[StringPool.GetString(203914)] == StringPool.GetString(203936))
                        {
                            Tooltip = MercatorApi.Api.Transform(rTarif.PrixHt, Globals.PictBase) + StringPool.GetString(5243) + Globals.ParamsMap[StringPool.GetString(182119)];
                        }
                    }
                }

                // si affichage par article (le niveau de couche le plus bas) et que l'image envoyée est de type string (nom ou chemin absolu du nom de l'image)
                if (this._niveau == TouchSelectorNiveau.ART && image != null && image is string)
                {
                    // The image string is a file name relative to a base folder. That folder is
                    // the configured one when the parameter exists and is non-empty, otherwise a
                    // fixed subfolder of RepDataValue.
                    string cheminAbsolu = "";
                    // si l'on dispose d'un répertoire d'images pour Torlevik alors on prend ce chemin de base, sinon on prend par défaut le dossier d'images généré par Torlevik
                    if (Globals.ParamsMap.ContainsKey(StringPool.GetString(672886)))
                    {
                        cheminAbsolu = (Globals.ParamsMap[StringPool.GetString(672886)] != "") ? MercatorApi.Api.AddBS(Globals.ParamsMap[StringPool.GetString(672886)]) : Globals.RepDataValue + StringPool.GetString(672901);
                    }
                    else
                    {
                        cheminAbsolu = Globals.RepDataValue + StringPool.GetString(672901);
                    }

                    // Trailing blanks are trimmed from the file name before it is joined to the
                    // folder.
                    string fichierAbsolu = cheminAbsolu + image.ToString().TrimEnd();

                    // si le chemin absolu de l'image éxiste
                    if (File.Exists(fichierAbsolu))
                    {
                        // The caption is cleared before loading so that the button shows only the
                        // image. The catch restores the caption, and a missing file leaves the
                        // caption untouched.
                        Text = "";
                        // on essaye de lire le fichier comme image du bouton
                        try
                        {
                            this.Image = RennoRio._BaseClasses.MercatorPictureBox.LoadImageFile(fichierAbsolu);
                        }
                        // en cas d'échec, on remet le texte du bouton
                        catch
                        {
                            Text = text;
                        }
                    }
                }
                // si affichage par aticle et que l'image envoyée est de type byte[]
                else if (this._niveau == TouchSelectorNiveau.ART && image != null && image is byte[])
                {
                    // Raw image bytes follow the same pattern: the caption is cleared and restored
                    // only if the bytes cannot be decoded as an image.
                    Text = "";
                    // The stream is disposed once Image.FromStream returns; the picture is copied
                    // into a new bitmap so it no longer depends on that stream.
                    using (MemoryStream memorystream = new MemoryStream((byte[])(image)))
                    {
                        try
                        {
                            using (Image imgStream = Image.FromStream(memorystream))
                            {
                                this.Image = new Bitmap(imgStream);
                            }
                        }
                        catch
                        {
                            Text = text;
                        }
                    }
                }
                // Runs for any non-null image, including when the file was missing, the load
                // failed, or no price was set. The caption is prefixed to whatever Tooltip already
                // holds, for example caption, separator, then the formatted price.
                if (image != null)
                {
                    Tooltip = text + StringPool.GetString(5243) + Tooltip;
                }

                // Registration raises ButtonTouchAdded, or the list's own event, from inside the
                // constructor. Handlers therefore see the button before the caller sets Size,
                // TabIndex or showAllVisible, and before it is added to a panel.
                if (touchSelector != null)
                    touchSelector.RegisterButton(this);
                else if (touchList != null)
                    touchList.RaiseButtonTouchAdded(this);
            }
            public TouchSelectorNiveau Niveau
            {
                get { return _niveau; }
            }
            public TouchSelector TouchSelector
            {
                get { return _touchSelector; }
            }
            public TouchList TouchList
            {
                get { return _touchList; }
            }
            /// <summary>
            /// True only for buttons built from the second table of a level query.
            /// </summary>
            public bool VisibleBecauseShowAllItems
            {
                get { return showAllVisible; }
            }
            /// <summary>
            /// Resolves the engine through whichever owner was given, preferring the TouchSelector.
            /// Returns null when neither owner is set.
            /// </summary>
            public BillingEngine BillingEngine
            {
                get
                {
                    if (this._touchSelector != null)
                    {
                        return this._touchSelector.billingEngine;
                    }
                    else if (this._touchList != null)
                    {
                        return this._touchList.billingEngine;
                    }
                    return null;
                }
            }
            /// <summary>
            /// Non-ART buttons drill down one level, using this button's Name as the parent code.
            /// ART buttons insert the item into the billing lines and then raise the owner's
            /// after-click notification.
            /// </summary>
            protected override void OnClick(EventArgs e)
            {
                base.OnClick(e);
                // si l'on n'est pas encore au niveau article, on affiche le niveau suivant
                if (this._niveau != TouchSelectorNiveau.ART)
                {
                    // The button's own level is passed because LoadLevel queries the children of
                    // that level. The level of the new buttons is taken from the query result, not
                    // computed here.
                    TouchSelector.LoadLevel(this._niveau, this._touchSelector, this.Name);
                }
                // si l'affichage est par article et que le dernier niveau d'affichage est atteint, on lance l'insertion
                else
                {
                    if (this._touchSelector != null)
                    {
                        // A new line is appended unless the grid's current row is the last line of
                        // LIGNES, the grid has both checked columns, and both cells are empty; in
                        // that case that empty last row is reused. The grid row index is used
                        // directly as a LIGNES row index, so the two must stay aligned.
                        int iLigne;
                        if (this._touchSelector.billingEngine.BillingForm.LinesEditor.Grid.CurrentRow == null || (this._touchSelector.billingEngine.BillingForm.LinesEditor.Grid.CurrentRow.Index != this._touchSelector.billingEngine.LIGNES.Rows.Count - 1 || (!this._touchSelector.billingEngine.BillingForm.LinesEditor.Grid.Columns.Contains(StringPool.GetString(4525)) || (!this._touchSelector.billingEngine.BillingForm.LinesEditor.Grid.Columns.Contains(StringPool.GetString(4546)) || (this._touchSelector.billingEngine.BillingForm.LinesEditor.Grid.CurrentRow.Cells[StringPool.GetString(4525)].Value.ToString() != "" || this._touchSelector.billingEngine.BillingForm.LinesEditor.Grid.CurrentRow.Cells[StringPool.GetString(4546)].Value.ToString() != "")))))
                        {
                            iLigne = this._touchSelector.billingEngine.AppendLine();
                        }
                        else
                        {
                            iLigne = this._touchSelector.billingEngine.BillingForm.LinesEditor.Grid.CurrentRow.Index;
                        }
                        // insertion d'une ligne, si elle a été correctement effectuée, on rajoute son contenu aux objets TouchSelector
                        if (this._touchSelector.billingEngine.InsertItem(this.Name, this._touchSelector.billingEngine.LIGNES.Rows[iLigne]))
                        {
                            // on le fait sur le niveau ARTICLE
                            this._touchSelector.SelectedRow = this._touchSelector.billingEngine.LIGNES.Rows[iLigne];
                            // After a successful insert, the row becomes SelectedRow, which also
                            // recomputes the plus and minus buttons. Grid focus then moves to the
                            // first cell of that line.
                            this._touchSelector.billingEngine.BillingForm.LinesEditor.Grid.CurrentCell = this._touchSelector.billingEngine.BillingForm.LinesEditor.Grid.Rows[iLigne].Cells[0];
                            this._touchSelector.billingEngine.BillingForm.LinesEditor.Grid.Focus();

                            // si l'on valorise automatiquement le champ Quantités alors on fait appel à l'évenement approprié
                            if (Globals.ParamsMap.ContainsKey(StringPool.GetString(860253)))
                            {
                                // Quantity editing opens straight away only when the parameter
                                // exists and equals one specific value.
                                if (Globals.ParamsMap[StringPool.GetString(860253)] == StringPool.GetString(1878))
                                {
                                    this._touchSelector.billingEngine.BillingForm.LinesEditor.EditCurrentQuantity(null, null);
                                }
                            }
                        }
                        // Fires even when InsertItem returned false, handing listeners the target
                        // row either way. The return keeps the TouchList branch below from also
                        // running.
                        this._touchSelector.NotifyItemButtonClick(this, this._touchSelector.billingEngine.LIGNES.Rows[iLigne]);
                        return;
                    }

                    // TouchList owner: the line is chosen and inserted the same way, but the
                    // inserted row goes to the list's dataRow and the list raises its own
                    // after-click event.
                    if (this._touchList != null)
                    {
                        int iLigne;
                        if (this._touchList.billingEngine.BillingForm.LinesEditor.Grid.CurrentRow == null || (this._touchList.billingEngine.BillingForm.LinesEditor.Grid.CurrentRow.Index != this._touchList.billingEngine.LIGNES.Rows.Count - 1 || (!this._touchList.billingEngine.BillingForm.LinesEditor.Grid.Columns.Contains(StringPool.GetString(4525)) || (!this._touchList.billingEngine.BillingForm.LinesEditor.Grid.Columns.Contains(StringPool.GetString(4546)) || (this._touchList.billingEngine.BillingForm.LinesEditor.Grid.CurrentRow.Cells[StringPool.GetString(4525)].Value.ToString() != "" || this._touchList.billingEngine.BillingForm.LinesEditor.Grid.CurrentRow.Cells[StringPool.GetString(4546)].Value.ToString() != "")))))
                        {
                            iLigne = this._touchList.billingEngine.AppendLine();
                        }
                        else
                        {
                            iLigne = this._touchList.billingEngine.BillingForm.LinesEditor.Grid.CurrentRow.Index;
                        }
                        if (this._touchList.billingEngine.InsertItem(this.Name, this._touchList.billingEngine.LIGNES.Rows[iLigne]))
                        {
                            // on le fait sur le niveau ARTICLE
                            this._touchList.dataRow = this._touchList.billingEngine.LIGNES.Rows[iLigne];
                            this._touchList.billingEngine.BillingForm.LinesEditor.Grid.CurrentCell = this._touchList.billingEngine.BillingForm.LinesEditor.Grid.Rows[iLigne].Cells[0];
                            this._touchList.billingEngine.BillingForm.LinesEditor.Grid.Focus();

                            // si l'on valorise automatiquement le champ Quantités alors on fait appel à l'évenement approprié
                            if (Globals.ParamsMap.ContainsKey(StringPool.GetString(860253)))
                            {
                                if (Globals.ParamsMap[StringPool.GetString(860253)] == StringPool.GetString(1878))
                                {
                                    this._touchList.billingEngine.BillingForm.LinesEditor.EditCurrentQuantity(null, null);
                                }
                            }
                        }
                        // Raised whether or not the insert succeeded, with the row that was
                        // targeted.
                        this._touchList.RaiseAfterItemButtonClick(this, this._touchList.billingEngine.LIGNES.Rows[iLigne]);
                    }
                }
            }
        }

        private IFormForMovableControls _form;
        private bool _userMode;
        internal bool afterDone;
        private List<MovableExpression> _expressionsToRefresh;
        private bool _ReadOnly;
        /// <summary>
        /// Taken from the hosting form at construction. Being internal, it is read directly by
        /// ButtonTouchSelector and by the static LoadLevel.
        /// </summary>
        internal BillingEngine billingEngine;
        private DataRow _selectedRow;
        /// <summary>
        /// Level shown just before the control switched to ART. It is written only by the
        /// DrCategoryNiveau setter, and the back button reads it to decide which parent list to
        /// rebuild.
        /// </summary>
        private TouchSelectorNiveau DrCategoryNiveau2;
        private TouchSelectorNiveau _DrCategoryNiveau;
        /// <summary>
        /// When true, LoadLevel adds an extra query for RAYON and FAMILLE levels; SSFAMILLE levels
        /// are unaffected.
        /// </summary>
        private bool _ShowAllItems;
        /// <summary>
        /// Codes of the last RAYON, FAMILLE and SSFAMILLE buttons drilled into. LoadLevel stores
        /// them after a successful fill, and the back button reuses them.
        /// </summary>
        internal string rayonCode;
        internal string familleCode;
        internal string sousFamilleCode;
        private System.ComponentModel.IContainer components;
        private DevComponents.DotNetBar.ButtonX TouchSelectorMoins;
        private DevComponents.DotNetBar.ButtonX TouchSelectorPlus;
        private DevComponents.DotNetBar.ButtonX TouchSelectorBack;
        private DevComponents.DotNetBar.ButtonX TouchSelectorTop;
        /// <summary>
        /// Holds the four navigation buttons followed by the item buttons; only the item buttons
        /// are replaced on each fill.
        /// </summary>
        internal FlowLayoutPanel itemsPanel;

        /// <summary>
        /// A null font keeps the panel's default font; otherwise the font applies to the panel and,
        /// through inheritance, to the buttons added to it.
        /// </summary>
        public TouchSelector(Font font)
        {
            this.billingEngine = ((BillingForm)MovableStatic.Form).BillingEngine;
            this.InitializeComponent();
            this.BorderStyle = BorderStyle.FixedSingle;
            // The stock filter flag is static and starts as Indeterminate. The field check
            // therefore runs only in the first selector constructed, and every later instance
            // reuses that result.
            if (TouchSelector._stockFilterState == CheckState.Indeterminate)
            {
                if (MercatorApi.Api.ZfieldExists(StringPool.GetString(628509), StringPool.GetString(860236)))
                {
                    TouchSelector._stockFilterState = CheckState.Checked;
                } else
                {
                    TouchSelector._stockFilterState = CheckState.Unchecked;
                }

            }
            if (font != null)
            {
                this.itemsPanel.Font = font;
            }
            // Button size comes from two parameters, with defaults of 92 by 55 pixels, matching
            // the designer size. Only the four navigation buttons are resized here;
            // FillTouchSelector copies TouchSelectorTop.Size onto each item button, so all buttons
            // share one size.
            int iButtonWidth = (Globals.ParamsMap.ContainsKey(StringPool.GetString(578676))) ? Api.ValSafeInt(Globals.ParamsMap[StringPool.GetString(578676)]) : 92;
            int iButtonHeight = (Globals.ParamsMap.ContainsKey(StringPool.GetString(578691))) ? Api.ValSafeInt(Globals.ParamsMap[StringPool.GetString(578691)]) : 55;

            this.TouchSelectorTop.Size = new System.Drawing.Size(iButtonWidth, iButtonHeight);
            this.TouchSelectorBack.Size = this.TouchSelectorTop.Size;
            this.TouchSelectorPlus.Size = this.TouchSelectorTop.Size;
            this.TouchSelectorMoins.Size = this.TouchSelectorTop.Size;
        }
        static CheckState _stockFilterState = CheckState.Indeterminate;
        /// <summary>
        /// Static check of the global options string for one flag. It neither reads nor changes
        /// ShowAllItems.
        /// </summary>
        internal static bool CanShowAllItems()
        {
            return Globals.OptionsValue.Contains(StringPool.GetString(578384));
        }

        /// <summary>
        /// The first assignment wins: later assignments are ignored once _form is non-null, and
        /// assigning null while it is still null leaves it null.
        /// </summary>
        public IFormForMovableControls Form
        {
            get
            {
                return this._form;
            }
            set
            {
                if (this._form == null)
                {
                    this._form = value;
                }
            }
        }
        public bool UserMode
        {
            get
            {
                return this._userMode;
            }
            set
            {
                this._userMode = value;
            }
        }
        public bool AfterDone
        {
            get
            {
                return this.afterDone;
            }
            set
            {
                this.afterDone = value;
            }
        }
        public List<MovableExpression> ExpressionsToRefresh
        {
            get
            {
                return _expressionsToRefresh;
            }
            set
            {
                _expressionsToRefresh = value;
            }
        }

        [Description("After reading current record value"), Category("Torlevik"), Browsable(true)]
        public event AfterReadHandler AfterRead;
        /// <summary>
        /// When the engine is read-only, the control becomes read-only and its buttons are not
        /// refilled. AfterRead handlers run between these two steps, before any fill. This method
        /// never sets ReadOnly back to false.
        /// </summary>
        public virtual void OnAfterRead(EventArgs e)
        {
            if (this.billingEngine.ReadOnly)
            {
                this.ReadOnly = true;
            }
            if (this.AfterRead != null)
            {
                this.AfterRead(this, e);
            }
            if (!this.billingEngine.ReadOnly)
            {
                this.Fill_ItemFamilies();
            }
        }
        [Description("After writing current record value"), Category("Torlevik"), Browsable(true)]
        public event AfterWriteHandler AfterWrite;
        /// <summary>
        /// AfterWrite and BeforeWrite are raised only when handlers are attached; the two methods
        /// do nothing else.
        /// </summary>
        public virtual void OnAfterWrite(EventArgs e)
        {
            if (this.AfterWrite != null)
            {
                this.AfterWrite(this, e);
            }
        }
        [Description("Before writing current record value"), Category("Torlevik"), Browsable(true)]
        public event BeforeWriteHandler BeforeWrite;
        public virtual void OnBeforeWrite(EventArgs e)
        {
            if (this.BeforeWrite != null)
            {
                this.BeforeWrite(this, e);
            }
        }
        public event EventHandler ReadOnlyChanged;
        public virtual void OnReadOnlyChanged(EventArgs e)
        {
            if (this.ReadOnlyChanged != null)
            {
                this.ReadOnlyChanged(this, e);
            }
        }
        /// <summary>
        /// ReadOnlyChanged fires only on a real change, so setting the same value twice raises it
        /// once at most.
        /// </summary>
        public bool ReadOnly
        {
            get
            {
                return this._ReadOnly;
            }
            set
            {
                bool _changed = this._ReadOnly != value;
                this._ReadOnly = value;
                if (_changed)
                {
                    OnReadOnlyChanged(new EventArgs());
                }
            }
        }
        /// <summary>
        /// Setting the row recomputes plus and minus together. For example, a non-null row whose
        /// checked column holds text, with ReadOnly false, enables both. A null row, an empty
        /// value, ReadOnly true, or a failing column read disables both. The state is computed only
        /// here.
        /// </summary>
        internal DataRow SelectedRow
        {
            get
            {
                return this._selectedRow;
            }
            set
            {
                this._selectedRow = value;
                try
                {
                    this.TouchSelectorPlus.Enabled = ((this._selectedRow != null) && (!this.ReadOnly && this._selectedRow[StringPool.GetString(4525)].ToString() != ""));
                }
                catch
                {
                    this.TouchSelectorPlus.Enabled = false;
                }
                this.TouchSelectorMoins.Enabled = this.TouchSelectorPlus.Enabled;
            }
        }
        /// <summary>
        /// The setter copies the old level into DrCategoryNiveau2 only on the step from a non-ART
        /// level into ART, so repeated ART fills keep the level shown before the articles. Top and
        /// back are disabled at _none and RAYON and enabled at every deeper level.
        /// </summary>
        private TouchSelectorNiveau DrCategoryNiveau
        {
            get
            {
                return this._DrCategoryNiveau;
            }
            set
            {
                // si l'on passe d'un autre niveau au niveau ARTICLE, on retient le niveau précédent
                if (value == TouchSelectorNiveau.ART && this._DrCategoryNiveau != TouchSelectorNiveau.ART)
                {
                    this.DrCategoryNiveau2 = this._DrCategoryNiveau;
                }
                this._DrCategoryNiveau = value;

                // on active (ou on désactive) le bouton "back" dans la mesure où il y a toujours un niveau avant la catégorie actuelle
                this.TouchSelectorTop.Enabled = (this._DrCategoryNiveau != TouchSelectorNiveau._none && this._DrCategoryNiveau != TouchSelectorNiveau.RAYON);
                this.TouchSelectorBack.Enabled = this.TouchSelectorTop.Enabled;
            }
        }
        public bool ShowAllItems
        {
            get
            {
                return this._ShowAllItems;
            }
            set
            {
                this._ShowAllItems = value;
            }
        }
        /// <summary>
        /// Builds the filter for the top level from the stock filter flag, current user values and
        /// the billing footer, then fills the panel with RAYON buttons. Each optional condition is
        /// joined with one of two connector strings, chosen by whether strWhere already contains a
        /// given token.
        /// </summary>
        private void Fill_ItemFamilies()
        {
            // Signature d'affichage
            SigBase sig = _SigsStatic.SigByModule(_SigEnum.STOCK);
            string strWhere = "";
            if (TouchSelector._stockFilterState == CheckState.Checked)
            {
                strWhere = strWhere + StringPool.GetString(854692);
            }
            if (sig.FieldList.ContainsKey(StringPool.GetString(854731)))
            {
                // User conditions are added only when the signature has the matching field. The
                // first needs a non-empty user value; the second needs a CurrentUser value below
                // 99, read with Convert.ToInt32.
                if (Globals.CurrentUser[StringPool.GetString(571266)].ToString() != "")
                {
                    strWhere = strWhere + (strWhere.Contains(StringPool.GetString(854744)) ? StringPool.GetString(140003) : StringPool.GetString(854755)) + string.Format(StringPool.GetString(854770), Api.UnquoteSql(Globals.CurrentUser[StringPool.GetString(571266)].ToString()));
                }
            }
            if (sig.FieldList.ContainsKey(StringPool.GetString(854986)))
            {
                if (System.Convert.ToInt32(Globals.CurrentUser[StringPool.GetString(24437)]) < 99)
                {
                    strWhere = strWhere + (strWhere.Contains(StringPool.GetString(854744)) ? StringPool.GetString(140003) : StringPool.GetString(854755)) + string.Format(StringPool.GetString(855003), Globals.CurrentUser[StringPool.GetString(24437)]);
                }
            }
            if (sig.FieldList.ContainsKey(StringPool.GetString(628769)))
            {
                strWhere = strWhere + (strWhere.Contains(StringPool.GetString(854744)) ? StringPool.GetString(140003) : StringPool.GetString(854755)) + string.Format(StringPool.GetString(855120), Api.UnquoteSql(this.billingEngine.PIEDS[StringPool.GetString(1892)].ToString()));
            }
            // The template receives the language, a copy of strWhere with one substring replaced,
            // and the unchanged strWhere, so the filter can appear in two forms.
            string strSql = string.Format(StringPool.GetString(855292), Globals.Langue, strWhere.Replace(StringPool.GetString(716892), StringPool.GetString(368463)), strWhere);
            DataSet _ds = MercatorApi.Api.Zselect(Globals.RepDataValue, strSql);
            // A null dataset leaves the panel, the current level and the stored codes as they
            // were.
            if (_ds == null)
                return;
            this.FillTouchSelector(TouchSelectorNiveau.RAYON, _ds.Tables[0]);
        }
        private void FillTouchSelector(TouchSelectorNiveau niveau, DataTable dt)
        {
            FillTouchSelector(niveau, dt, null);
        }
        /// <summary>
        /// Rebuilds the item buttons for one level. When dt is null, nothing is removed or added
        /// and the level stays unchanged; only the layout is suspended and resumed.
        /// </summary>
        private void FillTouchSelector(TouchSelectorNiveau niveau, DataTable dt, DataTable dt2)
        {
            itemsPanel.SuspendLayout();
            if (dt != null)
            {
                // The level is set first, so DrCategoryNiveau2 and the top and back buttons are
                // updated before any button is built.
                this.DrCategoryNiveau = niveau;
                // Controls are copied to an array because removing them while enumerating the live
                // collection would change it mid-loop.
                Control[] controles = new Control[this.itemsPanel.Controls.Count];
                this.itemsPanel.Controls.CopyTo(controles, 0);
                foreach (Control ctl in controles)
                {
                    if (ctl != this.TouchSelectorTop && ctl != this.TouchSelectorBack && ctl != this.TouchSelectorPlus && ctl != this.TouchSelectorMoins)
                    {
                        this.itemsPanel.Controls.Remove(ctl);
                        ButtonTouchSelector oldButton = ctl as ButtonTouchSelector;
                        // The image is read before Dispose and released after it, so bitmaps
                        // loaded by item buttons are freed on each rebuild.
                        Image oldImage = (oldButton != null) ? oldButton.Image : null;
                        ctl.Dispose();
                        if (oldImage != null)
                        {
                            oldImage.Dispose();
                        }
                    }
                }
                // on génère les champs
                int iTabIndex = 4;
                // Tab order continues at 4, after the four navigation buttons (0 to 3). When dt2
                // is given, its rows are appended after dt's and always become ART buttons.
                DataTable[] Tables;
                if (dt2 == null)
                {
                    Tables = new DataTable[] { dt };
                }
                else
                {
                    Tables = new DataTable[] { dt, dt2 };
                }
                foreach (DataTable dtParse in Tables)
                {
                    IEnumerator enum3 = dtParse.Rows.GetEnumerator();
                    try
                    {
                        while (enum3.MoveNext())
                        {
                            DataRow dr = (DataRow)enum3.Current;
                            // Each row needs the code column, which becomes the button Name, and
                            // the caption column. The image column is optional and is passed only
                            // when present; a null cell arrives as DBNull, a non-null object that
                            // is neither string nor byte[].
                            ButtonTouchSelector touchButton = new ButtonTouchSelector(dr[StringPool.GetString(4610)].ToString().TrimEnd(), (dtParse == dt2 ? TouchSelectorNiveau.ART : niveau), this, dr[StringPool.GetString(17453)].ToString().TrimEnd(), (dtParse.Columns.Contains(StringPool.GetString(276787))) ? dr[StringPool.GetString(276787)] : null);
                            touchButton.Size = this.TouchSelectorTop.Size;
                            touchButton.TabIndex = iTabIndex;
                            touchButton.showAllVisible = (dtParse == dt2);
                            iTabIndex++;
                            this.itemsPanel.Controls.Add(touchButton);
                        }
                    }
                    finally
                    {
                        // Manual enumeration with disposal in finally behaves like foreach. An
                        // enumerator that implements IDisposable is released even if a button
                        // constructor throws.
                        IDisposable disposable = enum3 as IDisposable;
                        if (disposable != null)
                        {
                            disposable.Dispose();
                        }
                    }
                }
            }
            // ResumeLayout(true) forces an immediate layout, so the new buttons flow into place.
            this.itemsPanel.ResumeLayout(true);
        }
        private void TouchSelector_Resize(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Goes straight back to the top list of RAYON buttons from any depth.
        /// </summary>
        private void TouchSelectorTop_Click(object sender, EventArgs e)
        {
            this.Fill_ItemFamilies();
        }

        /// <summary>
        /// Rebuilds the parent list from stored codes. Example: rayon R shows families (rayonCode =
        /// R); family F then returns articles, so DrCategoryNiveau2 = FAMILLE. Back then calls
        /// LoadLevel(RAYON, R), showing R's families again. At ART with any other previous level,
        /// nothing happens.
        /// </summary>
        private void TouchSelectorRetour_Click(object sender, EventArgs e)
        {
            // si la categorie est famille, on revient au premier niveau d'affichage.. (les rayons)
            if (this.DrCategoryNiveau == TouchSelectorNiveau.FAMILLE)
            {
                this.Fill_ItemFamilies();
            }
            // si il s'agissait des sous famille, on affiche les familles de nouveau.
            else if (this._DrCategoryNiveau == TouchSelectorNiveau.SSFAMILLE)
            {
                TouchSelector.LoadLevel(TouchSelectorNiveau.RAYON, this, this.rayonCode);
            }
            // si l'on est en affichage des articles et que le niveau précédent est les sous familles, on les réaffiche les sous familles..
            else if (this._DrCategoryNiveau == TouchSelectorNiveau.ART && this.DrCategoryNiveau2 == TouchSelectorNiveau.SSFAMILLE)
            {
                TouchSelector.LoadLevel(TouchSelectorNiveau.FAMILLE, this, this.familleCode);
            }
            // si l'on est en affichage des articles et que le niveau précédent est les familles, on les réaffiche les familles..
            else if (this._DrCategoryNiveau == TouchSelectorNiveau.ART && this.DrCategoryNiveau2 == TouchSelectorNiveau.FAMILLE)
            {
                TouchSelector.LoadLevel(TouchSelectorNiveau.RAYON, this, this.rayonCode);
            }
            // si l'on est en affichage des articles et que le niveau précédent est les rayons, on les réaffiche les rayons..
            else if (this._DrCategoryNiveau == TouchSelectorNiveau.ART && this.DrCategoryNiveau2 == TouchSelectorNiveau.RAYON)
            {
                this.Fill_ItemFamilies();
            }
        }

        /// <summary>
        /// Plus and minus forward to the lines editor with true or false. Both buttons are enabled
        /// only through the SelectedRow setter.
        /// </summary>
        private void TouchSelectorDo_Click(object sender, EventArgs e)
        {
            this.billingEngine.BillingForm.LinesEditor.AdjustCellValue(true);
        }

        private void TouchSelectorStop_Click(object sender, EventArgs e)
        {
            this.billingEngine.BillingForm.LinesEditor.AdjustCellValue(false);
        }

        /// <summary>
        /// Static so that a button can call it with its owner. It queries the children of code sId
        /// at level niveau, fills ts with them, and records sId as the RAYON, FAMILLE or SSFAMILLE
        /// code according to niveau, not according to the level returned. For ART or _none it
        /// returns without querying.
        /// </summary>
        internal static void LoadLevel(TouchSelectorNiveau niveau, TouchSelector ts, string sId)
        {
            SigBase sig = _SigsStatic.SigByModule(_SigEnum.STOCK);
            // The base filter is a fixed fragment, so each optional condition is simply appended
            // with its own format string, unlike the connector logic in Fill_ItemFamilies.
            string strWhere = StringPool.GetString(856000);
            if (sig.FieldList.ContainsKey(StringPool.GetString(628769)))
            {
                strWhere = strWhere + string.Format(StringPool.GetString(856035), Api.UnquoteSql(ts.billingEngine.PIEDS[StringPool.GetString(1892)].ToString()));
            }
            if (sig.FieldList.ContainsKey(StringPool.GetString(854731)))
            {
                if (Globals.CurrentUser[StringPool.GetString(571266)].ToString() != "")
                {
                    strWhere = strWhere + string.Format(StringPool.GetString(856130), Api.UnquoteSql(Globals.CurrentUser[StringPool.GetString(571266)].ToString()));
                }
            }
            if (sig.FieldList.ContainsKey(StringPool.GetString(854986)))
            {
                if (System.Convert.ToInt32(Globals.CurrentUser[StringPool.GetString(24437)]) < 99)
                {
                    strWhere = strWhere + string.Format(StringPool.GetString(856215), Globals.CurrentUser[StringPool.GetString(24437)]);
                }
            }
            if (sig.FieldList.ContainsKey(StringPool.GetString(856256)))
            {
                strWhere = strWhere + StringPool.GetString(856277);
            }

            string strSql;
            if (niveau == TouchSelectorNiveau.RAYON)
            {
                // Every template receives the same optional column fragment as its second argument
                // when the signature has that field, and empty text otherwise.
                strSql = string.Format(StringPool.GetString(856316), Globals.Langue, (sig.FieldList.ContainsKey(StringPool.GetString(578596))) ? StringPool.GetString(578611) : "", strWhere);

                // ShowAllItems replaces a marker substring with an extra query followed by the
                // marker itself, so the marker survives and the result may hold a second table.
                if (ts.ShowAllItems)
                {
                    strSql = strSql.Replace(StringPool.GetString(857826), string.Format(StringPool.GetString(857839), Globals.Langue, (sig.FieldList.ContainsKey(StringPool.GetString(578596))) ? StringPool.GetString(578611) : "", strWhere) + StringPool.GetString(857826));
                }
            }
            else if (niveau == TouchSelectorNiveau.FAMILLE)
            {
                strSql = string.Format(StringPool.GetString(858109), Globals.Langue, (sig.FieldList.ContainsKey(StringPool.GetString(578596))) ? StringPool.GetString(578611) : "", strWhere);

                if (ts.ShowAllItems)
                {
                    strSql = strSql.Replace(StringPool.GetString(857826), string.Format(StringPool.GetString(859639), Globals.Langue, (sig.FieldList.ContainsKey(StringPool.GetString(578596))) ? StringPool.GetString(578611) : "", strWhere) + StringPool.GetString(857826));
                }
            }
            else if (niveau == TouchSelectorNiveau.SSFAMILLE)
            {
                strSql = string.Format(StringPool.GetString(859909), Globals.Langue, (sig.FieldList.ContainsKey(StringPool.GetString(578596))) ? StringPool.GetString(578611) : "", strWhere);
            }
            else
            {
                return;
            }

            // sId is bound as a Char parameter instead of being formatted into the SQL text.
            DataSet _ds = MercatorApi.Api.Zselect(Globals.RepDataValue, strSql, new MercatorApi.MercatorSqlParam(StringPool.GetString(30963), sId, SqlDbType.Char));
            if (_ds == null)
                return;

            // The level of the new buttons comes from a column of the first result row, parsed
            // into TouchSelectorNiveau as a member name or a number. With no such column or no
            // rows, it defaults to ART. Text that is neither a member name nor a number makes
            // Enum.Parse throw.
            TouchSelectorNiveau niveauS = TouchSelectorNiveau.ART;
            if (_ds.Tables[0].Columns.Contains(StringPool.GetString(860165)) && _ds.Tables[0].Rows.Count > 0)
            {
                niveauS = (TouchSelectorNiveau)Enum.Parse(typeof(TouchSelectorNiveau), _ds.Tables[0].Rows[0][StringPool.GetString(860165)].ToString());
            }
            // A second table is shown after the first as ART buttons flagged showAllVisible.
            if (_ds.Tables.Count == 2)
            {
                ts.FillTouchSelector(niveauS, _ds.Tables[0], _ds.Tables[1]);
            }
            else
            {
                ts.FillTouchSelector(niveauS, _ds.Tables[0]);
            }
            // Codes are stored only after the fill, so a null dataset above leaves the stored
            // codes unchanged.
            if (niveau == TouchSelectorNiveau.RAYON)
            {
                ts.rayonCode = sId;
            }
            else if (niveau == TouchSelectorNiveau.FAMILLE)
            {
                ts.familleCode = sId;
            }
            else if (niveau == TouchSelectorNiveau.SSFAMILLE)
            {
                ts.sousFamilleCode = sId;
            }
        }

        public event ButtonTouchAddedEventHandler ButtonTouchAdded;
        /// <summary>
        /// Called from each ButtonTouchSelector constructor that has this selector as owner, before
        /// the button is sized or placed.
        /// </summary>
        internal void RegisterButton(ButtonTouchSelector controlButton)
        {
            if (this.ButtonTouchAdded != null)
            {
                this.ButtonTouchAdded(this, new ButtonTouchAddedEventArgs(controlButton));
            }
        }
        public event AfterItemButtonClickEventHandler AfterItemButtonClick;
        public delegate void AfterItemButtonClickEventHandler(object sender, AfterItemButtonClickEventArgs e);
        /// <summary>
        /// Raised after every ART click handled by this selector, with the LIGNES row that was
        /// targeted.
        /// </summary>
        internal void NotifyItemButtonClick(ButtonTouchSelector controlButton, DataRow drLignes)
        {
            if (this.AfterItemButtonClick != null)
            {
                this.AfterItemButtonClick(this, new AfterItemButtonClickEventArgs(controlButton, drLignes));
            }
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// The four navigation buttons are added first, so they stay at the start of the flow
        /// panel. All start disabled until a level or a selected row enables them, and top, back,
        /// plus and minus are wired to their click handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.itemsPanel = new FlowLayoutPanel();
            this.TouchSelectorTop = new DevComponents.DotNetBar.ButtonX();
            this.TouchSelectorBack = new DevComponents.DotNetBar.ButtonX();
            this.TouchSelectorPlus = new DevComponents.DotNetBar.ButtonX();
            this.TouchSelectorMoins = new DevComponents.DotNetBar.ButtonX();
            this.itemsPanel.SuspendLayout();
            base.SuspendLayout();
            this.itemsPanel.AutoScroll = true;
            this.itemsPanel.Controls.Add(this.TouchSelectorTop);
            this.itemsPanel.Controls.Add(this.TouchSelectorBack);
            this.itemsPanel.Controls.Add(this.TouchSelectorPlus);
            this.itemsPanel.Controls.Add(this.TouchSelectorMoins);
            this.itemsPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.itemsPanel.Location = new System.Drawing.Point(0, 0);
            this.itemsPanel.Name = StringPool.GetString(578646);
            this.itemsPanel.Size = new System.Drawing.Size(0x231, 0x1a0);
            this.itemsPanel.TabIndex = 0;
            this.itemsPanel.Resize += new EventHandler(this.TouchSelector_Resize);
            this.TouchSelectorTop.AccessibleRole = AccessibleRole.PushButton;
            this.TouchSelectorTop.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.TouchSelectorTop.Enabled = false;
            this.TouchSelectorTop.Image = Resources2.touch_top32;
            this.TouchSelectorTop.Location = new System.Drawing.Point(3, 3);
            this.TouchSelectorTop.Name = StringPool.GetString(703785);
            this.TouchSelectorTop.Size = new System.Drawing.Size(0x5c, 0x37);
            this.TouchSelectorTop.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.TouchSelectorTop.TabIndex = 0;
            this.TouchSelectorTop.Click += new EventHandler(this.TouchSelectorTop_Click);
            this.TouchSelectorBack.AccessibleRole = AccessibleRole.PushButton;
            this.TouchSelectorBack.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.TouchSelectorBack.Enabled = false;
            this.TouchSelectorBack.Image = Resources2.touch_back32;
            this.TouchSelectorBack.Location = new System.Drawing.Point(0x65, 3);
            this.TouchSelectorBack.Name = StringPool.GetString(860174);
            this.TouchSelectorBack.Size = new System.Drawing.Size(0x5c, 0x37);
            this.TouchSelectorBack.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.TouchSelectorBack.TabIndex = 1;
            this.TouchSelectorBack.Click += new EventHandler(this.TouchSelectorRetour_Click);
            this.TouchSelectorPlus.AccessibleRole = AccessibleRole.PushButton;
            this.TouchSelectorPlus.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.TouchSelectorPlus.Enabled = false;
            this.TouchSelectorPlus.Image = Resources2.touch_plus32;
            this.TouchSelectorPlus.Location = new System.Drawing.Point(0xc7, 3);
            this.TouchSelectorPlus.Name = StringPool.GetString(860189);
            this.TouchSelectorPlus.Size = new System.Drawing.Size(0x5c, 0x37);
            this.TouchSelectorPlus.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.TouchSelectorPlus.TabIndex = 2;
            this.TouchSelectorPlus.Click += new EventHandler(this.TouchSelectorDo_Click);
            this.TouchSelectorMoins.AccessibleRole = AccessibleRole.PushButton;
            this.TouchSelectorMoins.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.TouchSelectorMoins.Enabled = false;
            this.TouchSelectorMoins.Image = Resources2.touch_minus32;
            this.TouchSelectorMoins.Location = new System.Drawing.Point(0x129, 3);
            this.TouchSelectorMoins.Name = StringPool.GetString(860198);
            this.TouchSelectorMoins.Size = new System.Drawing.Size(0x5c, 0x37);
            this.TouchSelectorMoins.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.TouchSelectorMoins.TabIndex = 3;
            this.TouchSelectorMoins.Click += new EventHandler(this.TouchSelectorStop_Click);
            base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.Controls.Add(this.itemsPanel);
            base.Name = StringPool.GetString(860209);
            base.Size = new System.Drawing.Size(0x231, 0x1a0);
            this.itemsPanel.ResumeLayout(false);
            base.ResumeLayout(false);
        }

        /// <summary>
        /// Explicit IMovableControl members forward to the inherited Control members.
        /// </summary>
        string IMovableControl.Name
        {
            get
            {
                return this.Name;
            }
            set
            {
                Name = value;
            }
        }
        bool IMovableControl.Enabled
        {
            get
            {
                return this.Enabled;
            }
            set
            {
                this.Enabled = value;
            }
        }
        Control IMovableControl.Parent
        {
            get
            {
                return this.Parent;
            }
            set
            {
                this.Parent = value;
            }
        }
        bool IMovableControl.Focus()
        {
            return base.Focus();
        }

        public delegate void AfterReadHandler(object sender, EventArgs e);
        public delegate void AfterWriteHandler(object sender, EventArgs e);
        public delegate void BeforeWriteHandler(object sender, EventArgs e);
        public delegate void ButtonTouchAddedEventHandler(object sender, ButtonTouchAddedEventArgs e);
        /// <summary>
        /// LoadLevel parses these from query data as names or numbers, so they must match what the
        /// queries return. ART is 9, not the next number after SSFAMILLE.
        /// </summary>
        public enum TouchSelectorNiveau
        {
            _none = 0,
            RAYON = 1,
            FAMILLE = 2,
            SSFAMILLE = 3,
            ART = 9
        }

        public class ButtonTouchAddedEventArgs : EventArgs
        {
            private ButtonTouchSelector _buttonTouch;
            public ButtonTouchAddedEventArgs(ButtonTouchSelector buttonTouch)
            {
                this._buttonTouch = buttonTouch;
            }
            public ButtonTouchSelector ButtonTouch
            {
                get { return _buttonTouch; }
            }
        }

        /// <summary>
        /// Carries the clicked ART button and the LIGNES row it targeted; the row is passed even
        /// when the insert failed.
        /// </summary>
        public class AfterItemButtonClickEventArgs : EventArgs
        {
            private ButtonTouchSelector _buttonTouch;
            private DataRow _drLignes;
            public AfterItemButtonClickEventArgs(ButtonTouchSelector buttonTouch, DataRow drLignes)
            {
                this._buttonTouch = buttonTouch;
                this._drLignes = drLignes;
            }
            public ButtonTouchSelector ButtonTouch
            {
                get { return _buttonTouch; }
            }
            public DataRow DrLignes
            {
                get { return _drLignes; }
            }
        }
    }
}
