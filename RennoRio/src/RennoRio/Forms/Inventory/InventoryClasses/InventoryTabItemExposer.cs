/*
 * Property-grid facade for an InventoryTabItem: each property reads or writes the tab item
 * directly, so grid edits change the item at once. The four text properties hold per-language
 * captions, and any set recomputes the visible Text from all four through Api.Iif_langue with
 * Globals.Langue. TabColor and PageColoredAsTab together decide the page background. When both
 * apply, the page takes the second color of the tab's predefined scheme; otherwise it takes
 * Globals.FormBackColorValue. FlowDirection also edits the grid's ignored-property list so Padding
 * is hidden while flow is Inactive.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using DevComponents.DotNetBar;
using RennoRio.MovableControls.Tools;
using RennoRio.MovableControls.Interfaces;
using MercatorApi;

namespace RennoRio.Forms.Inventory.InventoryClasses
{
    #region InventoryTabItemExposer

    class InventoryTabItemExposer : PropExposer, ITabItemExposer
    {
        InventoryTabItem inventTabItem;

        public InventoryTabItemExposer(InventoryTabItem _transfTabItem)
            : base(_transfTabItem) { inventTabItem = _transfTabItem; }

        #region PropertyGrid Properties

        [DefaultValue("")]
        [MovableControlsCategory("Appearance"), Description("Text FR")]
        public string TextF
        {
            get { return inventTabItem._textF; }
            // Setting one language rebuilds Text from all four getters in the order D, E, N, F, so
            // the caption always matches the current Globals.Langue whichever text changed.
            set { inventTabItem._textF = value; inventTabItem.Text = Api.Iif_langue(Globals.Langue, TextD, TextE, TextN, TextF); }
        }

        [DefaultValue("")]
        [MovableControlsCategory("Appearance"), Description("Text NL")]
        public string TextN
        {
            get { return inventTabItem._textN; }
            set { inventTabItem._textN = value; inventTabItem.Text = Api.Iif_langue(Globals.Langue, TextD, TextE, TextN, TextF); }
        }

        [DefaultValue("")]
        [MovableControlsCategory("Appearance"), Description("Text EN")]
        public string TextE
        {
            get { return inventTabItem._textE; }
            set { inventTabItem._textE = value; inventTabItem.Text = Api.Iif_langue(Globals.Langue, TextD, TextE, TextN, TextF); }
        }

        [DefaultValue("")]
        [MovableControlsCategory("Appearance"), Description("Text DE")]
        public string TextD
        {
            get { return inventTabItem._textD; }
            set { inventTabItem._textD = value; inventTabItem.Text = Api.Iif_langue(Globals.Langue, TextD, TextE, TextN, TextF); }
        }

        /// <summary>
        /// The 0 to 99 range comes only from the editor attribute; the setter stores any value
        /// unchanged.
        /// </summary>
        [PropertyIntegerEditor(0, 99)]
        [MovableControlsCategory("Behavior"), Description("Niveau Hide")]
        public int Niveau
        {
            get { return inventTabItem._niveau; }
            set { inventTabItem._niveau = value; }
        }

        [MovableControlsCategory("Behavior"), Description("Department Hide")]
        public string Dept
        {
            get { return inventTabItem._dept; }
            set { inventTabItem._dept = value; }
        }

        [MovableControlsCategory("Behavior"), Description("Accounting Rights Required")]
        public bool RequireCompta
        {
            get { return inventTabItem._requireAccounting; }
            set { inventTabItem._requireAccounting = value; }
        }

        [MovableControlsCategory("Behavior"), Description("Gescom Rights Required")]
        public bool RequireTransf
        {
            get { return inventTabItem._requireGescom; }
            set { inventTabItem._requireGescom = value; }
        }

        [DefaultValue(eTabItemColor.Default)]
        [MovableControlsCategory("Layout"), Description("Tab background color")]
        public eTabItemColor TabColor
        {
            // The tab color is the DotNetBar PredefinedColor itself, not a separate field, so
            // reading it reflects any change made elsewhere.
            get { return inventTabItem.PredefinedColor; }
            set
            {
                inventTabItem.PredefinedColor = value;
                // The page is recolored only when PageColoredAsTab is on; otherwise only the tab
                // itself changes color.
                if (inventTabItem._pageColoredAsTab)
                {
                    if (value == eTabItemColor.Default)
                        inventTabItem.Page.BackColor = Globals.FormBackColorValue;
                    else
                    {
                        Color _s, _t;
                        // GetPredefinedColors yields two colors; the page uses the second (_t),
                        // and the first is discarded.
                        TabColorScheme.GetPredefinedColors(value, out _s, out _t);
                        inventTabItem.Page.BackColor = _t;
                    }
                }
            }
        }

        [DefaultValue(false)]
        [MovableControlsCategory("Layout"), Description("Indicates that the page should have the same background color as the tab")]
        public bool PageColoredAsTab
        {
            get { return inventTabItem._pageColoredAsTab; }
            set
            {
                // Turning this off always restores the form default color, whatever the tab color.
                // Turning it on applies the same rule as the TabColor setter.
                inventTabItem._pageColoredAsTab = value;
                if (value)
                {
                    if (inventTabItem.PredefinedColor == eTabItemColor.Default)
                        inventTabItem.Page.BackColor = Globals.FormBackColorValue;
                    else
                    {
                        Color _s, _t;
                        TabColorScheme.GetPredefinedColors(inventTabItem.PredefinedColor, out _s, out _t);
                        inventTabItem.Page.BackColor = _t;
                    }
                }
                else inventTabItem.Page.BackColor = Globals.FormBackColorValue;
            }
        }

        [MovableControlsCategory("Layout"), Description("AutoScroll")]
        [DefaultValue(false)]
        public bool AutoScroll
        {
            get { return inventTabItem._autoScroll; }
            set { inventTabItem._autoScroll = value; }
        }

        [MovableControlsCategory("Layout"), Description("Padding when FlowDirection is used")]
        public Padding Padding
        {
            get { return inventTabItem._padding; }
            set { inventTabItem._padding = value; }
        }

        [DefaultValue(FlowDirection.Inactive)]
        [MovableControlsCategory("Layout"), Description("FlowDirection")]
        public FlowDirection FlowDirection
        {
            get { return inventTabItem.FlowDirection; }
            set
            {
                // With Globals.MercatorVersion below 870, any requested value is replaced by
                // Inactive, and the Padding visibility in the grid is left untouched.
                if (Globals.MercatorVersion < 870)
                    inventTabItem.FlowDirection = FlowDirection.Inactive;
                else
                {
                    inventTabItem.FlowDirection = value;
                    if (value == FlowDirection.Inactive)
                    {
                        // Going Inactive resets the padding to an all-zero Padding through the
                        // property before hiding it.
                        Padding = new Padding();
                        // The contains checks keep "Padding" from being added twice here, and from
                        // being removed when absent in the branch below.
                        if (!Api.StringArrayContains(MovableStatic.PropertyGrid.IgnoredProperties, "Padding"))
                            MovableStatic.PropertyGrid.IgnoredProperties = Api.StringArrayAdd(MovableStatic.PropertyGrid.IgnoredProperties, "Padding");
                    }
                    else
                    {
                        if (Api.StringArrayContains(MovableStatic.PropertyGrid.IgnoredProperties, "Padding"))
                            MovableStatic.PropertyGrid.IgnoredProperties = Api.StringArrayRemove(MovableStatic.PropertyGrid.IgnoredProperties, "Padding");
                    }
                }
            }
        }

        #endregion

        internal override void CloneExposer(PropExposer targetBaseExposer)
        {
            throw new ApplicationException("todo");
        }
    }

    #endregion
}
