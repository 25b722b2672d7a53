/*
 * Presents a BillingTabItem's settings to the property grid. Each property reads and writes the
 * tab item's fields directly, so edits apply at once. Some setters have side effects: the four
 * language texts each rebuild the displayed caption, and the tab color and page-coloring settings
 * recolor the attached page. FlowDirection also resets Padding and adds or removes a pooled entry
 * in the grid's ignored-property list. The category, default and description attributes control
 * how the grid lists each property.
 */
namespace RennoRio.Forms.Billing.BillingClasses
{
    using DevComponents.DotNetBar;
    using MercatorApi;
    using RennoRio;
    using RennoRio.MovableControls.Interfaces;
    using RennoRio.MovableControls.Tools;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using FlowDirection = RennoRio.FlowDirection;

    internal class BillingTabItemExposer : PropExposer, ITabItemExposer
    {
        private BillingTabItem billingTabItem;

        public BillingTabItemExposer(BillingTabItem _billingTabItem) : base(_billingTabItem)
        {
            this.billingTabItem = _billingTabItem;
        }

        internal override void CloneExposer(PropExposer targetBaseExposer)
        {
            throw new ApplicationException("Inutilisé");
        }

        [MovableControlsCategory("Layout")]
        [DefaultValue(false), Description("Indicates that the page should have the same background color as the tab")]
        public bool PageColoredAsTab
        {
            get
            {
                return this.billingTabItem._pageColoredAsTab;
            }
            set
            {
                this.billingTabItem._pageColoredAsTab = value;
                // Only turning the flag on can pick a tab-derived color; turning it off always
                // restores Globals.FormBackColorValue. With PredefinedColor at Default the page
                // also gets FormBackColorValue, so setting the flag shows no change until a tab
                // color is chosen.
                if (value)
                {
                    if (this.billingTabItem.PredefinedColor == eTabItemColor.Default)
                    {
                        this.billingTabItem.Page.BackColor = Globals.FormBackColorValue;
                    }
                    else
                    {
                        Color color;
                        Color color2;
                        // GetPredefinedColors yields two colors and only the second becomes the
                        // page background, the same rule the TabColor setter uses.
                        TabColorScheme.GetPredefinedColors(this.billingTabItem.PredefinedColor, out color, out color2);
                        this.billingTabItem.Page.BackColor = color2;
                    }
                }
                else
                {
                    this.billingTabItem.Page.BackColor = Globals.FormBackColorValue;
                }
            }
        }

        [MovableControlsCategory("Appearance"), DefaultValue(""), Description("Text FR")]
        public string TextF
        {
            get
            {
                return this.billingTabItem._textF;
            }
            set
            {
                this.billingTabItem._textF = value;
                // The caption is rebuilt from all four stored texts through Api.Iif_langue with
                // Globals.Langue, so setting any one language refreshes Text. The TextN, TextE and
                // TextD setters do the same after storing their own field.
                this.billingTabItem.Text = Api.Iif_langue(Globals.Langue, this.TextD, this.TextE, this.TextN, this.TextF);
            }
        }

        [MovableControlsCategory("Appearance"), Description("Text NL"), DefaultValue("")]
        public string TextN
        {
            get
            {
                return this.billingTabItem._textN;
            }
            set
            {
                this.billingTabItem._textN = value;
                this.billingTabItem.Text = Api.Iif_langue(Globals.Langue, this.TextD, this.TextE, this.TextN, this.TextF);
            }
        }

        [DefaultValue(""), Description("Text EN"), MovableControlsCategory("Appearance")]
        public string TextE
        {
            get
            {
                return this.billingTabItem._textE;
            }
            set
            {
                this.billingTabItem._textE = value;
                this.billingTabItem.Text = Api.Iif_langue(Globals.Langue, this.TextD, this.TextE, this.TextN, this.TextF);
            }
        }

        [MovableControlsCategory("Appearance"), Description("Text DE"), DefaultValue("")]
        public string TextD
        {
            get
            {
                return this.billingTabItem._textD;
            }
            set
            {
                this.billingTabItem._textD = value;
                this.billingTabItem.Text = Api.Iif_langue(Globals.Langue, this.TextD, this.TextE, this.TextN, this.TextF);
            }
        }

        [Description("AutoScroll"), MovableControlsCategory("Layout"), DefaultValue(false)]
        public bool AutoScroll
        {
            get
            {
                return this.billingTabItem._autoScroll;
            }
            set
            {
                // Only the tab item's field is set; this setter does not touch the page.
                this.billingTabItem._autoScroll = value;
            }
        }

        [Description("FlowDirection"), DefaultValue(FlowDirection.Inactive), MovableControlsCategory("Layout")]
        public FlowDirection FlowDirection
        {
            get
            {
                return this.billingTabItem.FlowDirection;
            }
            set
            {
                // Below 870 the requested value is ignored, Inactive is stored and the
                // ignored-property list is left untouched. From 870 on the value is kept as given.
                if (Globals.MercatorVersion < 870)
                {
                    this.billingTabItem.FlowDirection = FlowDirection.Inactive;
                }
                else
                {
                    this.billingTabItem.FlowDirection = value;
                    if (value == FlowDirection.Inactive)
                    {
                        // Going Inactive resets Padding through its own setter to an all-zero
                        // Padding, so a later switch to a flow direction starts with no padding.
                        this.Padding = new System.Windows.Forms.Padding();
                        // The contains check stops the entry from being added twice. This path
                        // reads MovableStatic.PropertyGrid without a null check, so a grid must
                        // exist.
                        if (!Api.StringArrayContains(MovableStatic.PropertyGrid.IgnoredProperties, StringTable.StringPool.GetString(937870)))
                        {
                            MovableStatic.PropertyGrid.IgnoredProperties = Api.StringArrayAdd(MovableStatic.PropertyGrid.IgnoredProperties, StringTable.StringPool.GetString(937870));
                        }
                    }
                    else if (Api.StringArrayContains(MovableStatic.PropertyGrid.IgnoredProperties, StringTable.StringPool.GetString(937870)))
                    {
                        // Any direction other than Inactive takes the pooled entry off the ignored
                        // list again, if it is there.
                        MovableStatic.PropertyGrid.IgnoredProperties = Api.StringArrayRemove(MovableStatic.PropertyGrid.IgnoredProperties, StringTable.StringPool.GetString(937870));
                    }
                }
            }
        }

        /// <summary>
        /// Only stored; setting FlowDirection to Inactive overwrites it with an empty Padding.
        /// </summary>
        [MovableControlsCategory("Layout"), Description("Padding when FlowDirection is used")]
        public System.Windows.Forms.Padding Padding
        {
            get
            {
                return this.billingTabItem._padding;
            }
            set
            {
                this.billingTabItem._padding = value;
            }
        }

        [Description("Tab background color"), DefaultValue(eTabItemColor.Default), MovableControlsCategory("Layout")]
        public eTabItemColor TabColor
        {
            get
            {
                return this.billingTabItem.PredefinedColor;
            }
            set
            {
                // The tab color is stored first. The page is recolored only while PageColoredAsTab
                // is on, using the same Default and second-color rule; with the flag off the page
                // keeps its current color.
                this.billingTabItem.PredefinedColor = value;
                if (this.billingTabItem._pageColoredAsTab)
                {
                    if (value == eTabItemColor.Default)
                    {
                        this.billingTabItem.Page.BackColor = Globals.FormBackColorValue;
                    }
                    else
                    {
                        Color color;
                        Color color2;
                        TabColorScheme.GetPredefinedColors(value, out color, out color2);
                        this.billingTabItem.Page.BackColor = color2;
                    }
                }
            }
        }

        /// <summary>
        /// The editor attribute is given bounds 0 and 0x63 (99), but the setter itself stores any
        /// int unchanged.
        /// </summary>
        [Description("Niveau Hide"), MovableControlsCategory("Behavior"), PropertyIntegerEditor(0, 0x63)]
        public int Niveau
        {
            get
            {
                return this.billingTabItem._niveau;
            }
            set
            {
                this.billingTabItem._niveau = value;
            }
        }

        [MovableControlsCategory("Behavior"), Description("Department Hide")]
        public string Dept
        {
            get
            {
                return this.billingTabItem._dept;
            }
            set
            {
                // Stored as given, null or empty included, with no other effect.
                this.billingTabItem._dept = value;
            }
        }

        /// <summary>
        /// The setter only stores the flag, in a field named differently from the property, and has
        /// no other effect.
        /// </summary>
        [Description("Accounting Rights Required"), MovableControlsCategory("Behavior")]
        public bool RequireCompta
        {
            get
            {
                return this.billingTabItem._requireAccounting;
            }
            set
            {
                this.billingTabItem._requireAccounting = value;
            }
        }

        [Description("Gescom Rights Required"), MovableControlsCategory("Behavior")]
        public bool RequireBilling
        {
            get
            {
                return this.billingTabItem._requireGescom;
            }
            set
            {
                this.billingTabItem._requireGescom = value;
            }
        }
    }
}
