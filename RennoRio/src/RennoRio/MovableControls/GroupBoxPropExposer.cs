/*
 * Exposes selected properties of a MovableGroupBoxParam to a property editor, with each getter and
 * setter forwarding to the wrapped group box. The attributes on each property supply the category,
 * description, default value and, for Niveau, an integer editor range. The four language text
 * setters store their own variant and then rebuild the displayed Text from all four through
 * Api.Iif_langue, chosen by Globals.Langue. The TabIndex setter also raises the parent container's
 * MaxTabIndex. CloneExposer copies every exposed value onto another exposer through that exposer's
 * setters, so those side effects run again on the target.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DevComponents.AdvTree;
using DevComponents.DotNetBar;
using RennoRio.MovableControls.Interfaces;
using RennoRio.MovableControls.Tools;
using MercatorApi;

namespace RennoRio.MovableControls
{
    class GroupBoxPropExposer : PropExposer
    {
        #region ctor
            /// <summary>
            /// The same group box handed to the base constructor, kept with its concrete type so
            /// the properties below can reach MovableGroupBoxParam members without casting.
            /// </summary>
            private MovableGroupBoxParam control;

            /// <summary>
            /// Chains to the other constructor with null, so the base and the field both start
            /// without a group box.
            /// </summary>
            public GroupBoxPropExposer()
                : this(null)
            {
            }

            public GroupBoxPropExposer(MovableGroupBoxParam groupBox)
                : base(groupBox)
            {
                this.control = groupBox;
            }
        #endregion

        #region Implementation
            #region <TextF>
                [DefaultValue("Nouveau")]
                [MovableControlsCategory("Appearance")]
                [Description("Text FR")]
                public String TextF
                {
                    get { return control.TextF; }
                    set
                    {
                        // The new French text is stored first, through Api.IsNull with an
                        // empty-string fallback. The TextF getter used on the next line then reads
                        // the new value.
                        control.TextF = Api.IsNull(value, "");
                        // Text is recomputed from all four variants on every change, so editing
                        // any language refreshes the caption for whichever language Globals.Langue
                        // selects.
                        control.Text =  Api.Iif_langue(Globals.Langue,TextD,TextE,TextN,TextF);
                    }
                }
            #endregion
            #region <Text2>

                [Description("Text NL")]
                [MovableControlsCategory("Appearance")]
                [DefaultValue("Nieuw")]
                public String TextN
                {
                    get { return control.TextN; }
                    set { 
                        // Same store-then-rebuild order as TextF, applied to the Dutch variant.
                        control.TextN = Api.IsNull(value, ""); 
                        control.Text = Api.Iif_langue(Globals.Langue, TextD, TextE, TextN, TextF); 
                    }
                }

            #endregion
            #region <Text3>

                [DefaultValue("New")]
                [Description("Text EN")]
                [MovableControlsCategory("Appearance")]
                public String TextE
                {
                    get { return control.TextE; }
                    set 
                    {
                        // Same store-then-rebuild order, applied to the English variant.
                        control.TextE = Api.IsNull(value, "");
                        control.Text = Api.Iif_langue(Globals.Langue, TextD, TextE, TextN, TextF); 
                    }
                }

            #endregion
            #region <Text4>

                [Description("Text DE")]
                [DefaultValue("Neu")]
                [MovableControlsCategory("Appearance")]
                public String TextD
                {
                    get { return control.TextD; }
                    set 
                    {
                        // Same store-then-rebuild order, applied to the German variant.
                        control.TextD = Api.IsNull(value, "");
                        control.Text = Api.Iif_langue(Globals.Langue, TextD, TextE, TextN, TextF); 
                    }
                }

            #endregion
            #region <Size>

                [MovableControlsCategory("Layout")]
                [Description("Size")]
                public System.Drawing.Size Size
                {
                    get { return control.Size; }
                    set { control.Size = value; }
                }
            #endregion
            #region <Location>

                [Description("Location")]
                [MovableControlsCategory("Layout")]
                public Point Location
                {
                    get { return control.Location; }
                    set { control.Location = value; }
                }
            #endregion
            #region <Anchor>

                [DefaultValue(typeof(System.Windows.Forms.AnchorStyles), "Top, Left")]
                [Description("Anchor")]
                [MovableControlsCategory("Layout")]
                public System.Windows.Forms.AnchorStyles Anchor
                {
                    get { return control.Anchor; }
                    set { control.Anchor = value; }
                }
            #endregion

            #region <ForeColor>

                [Description("ForeColor")]
                [MovableControlsCategory("Appearance")]
                public Color ForeColor
                {
                    get { return control.ForeColor; }
                    set
                    {
                        control.ForeColor = value;
                    }
                }

            #endregion
            #region <BackColor>

                [Description("BackColor")]
                [MovableControlsCategory("Appearance")]
                public Color BackColor
                {
                    get { return control.BackColor; }
                    set { control.BackColor = value; }
                }
            #endregion
            #region <Font>

                [MovableControlsCategory("Appearance")]
                [DefaultValue("Microsoft Sans Serif; 8,25pt")]
                [Description("Font")]
                public Font Font
                {
                    get { return control.Font; }
                    set { control.Font = value; }
                }
            #endregion
            #region <Niveau>
                /// <summary>
                /// PropertyIntegerEditor(0,99) gives the editor its bounds. The setter below
                /// forwards the value unchanged and does not clamp it.
                /// </summary>
                [Description("Niveau Hide")]
                [PropertyIntegerEditor(0,99)]
                [MovableControlsCategory("Behavior")]
                public int Niveau
                {
                    get { return control.Niveau; }
                    set { control.Niveau = value; }
                }
            #endregion
            #region <Department>

                [Description("Department Hide")]
                [MovableControlsCategory("Behavior")]
                public String Dept
                {
                    get { return control.Dept; }
                    // Dept goes through Api.IsNull with an empty-string fallback, the same way as
                    // the text variants.
                    set { control.Dept=Api.IsNull(value,""); }
                }
            #endregion
            #region <TabIndex>

                [MovableControlsCategory("Behavior")]
                [Description("TabIndex")]
                public int TabIndex
                {
                    get { return control.TabIndex; }
                    set
                    {
                        control.TabIndex = value;
                        // The container's MaxTabIndex is only ever raised here. With MaxTabIndex
                        // 5, setting 8 makes it 8, and setting 3 afterwards leaves it at 8. If
                        // there is no parent, or the parent is not an
                        // IContainerForMovableControls, only the group box's own TabIndex changes.
                        if (control.Parent != null)
                            if (control.Parent is IContainerForMovableControls)
                            {
                                IContainerForMovableControls container = (IContainerForMovableControls)control.Parent;
                                if (value > container.MaxTabIndex)
                                    container.MaxTabIndex = value;
                            }
                    }
                }
            #endregion
            #region <delIfOnlyLabels>

            [Description("DelIfOnlyLabels")]
            [DefaultValue(false)]
            [MovableControlsCategory("Layout")]
            public bool DelIfOnlyLabels
            {
                get { return control.delIfOnlyLabels; }
                set { control.delIfOnlyLabels = value; }
            }
            #endregion
        #endregion

        #region CloneExposer
            internal override void CloneExposer(PropExposer targetBaseExposer)
            {
                // The cast throws if the target is not a GroupBoxPropExposer, so callers must pair
                // exposers of the same kind.
                GroupBoxPropExposer tageExposer = (GroupBoxPropExposer)targetBaseExposer;

                // Values are assigned through the target's setters rather than its control fields,
                // so the setter logic (text rebuild, MaxTabIndex update) runs on the target.
                tageExposer.BackColor = this.BackColor;
                tageExposer.Size = this.Size;
                tageExposer.Location = this.Location;
                tageExposer.Anchor = this.Anchor;
                tageExposer.ForeColor = this.ForeColor;
                tageExposer.Font = this.Font;
                tageExposer.Niveau = this.Niveau;
                tageExposer.Dept = this.Dept;

                // Each text assignment rebuilds the target's Text. After TextD is set, all four
                // variants are in place and the caption reflects the current language.
                tageExposer.TextF = this.TextF;
                tageExposer.TextN = this.TextN;
                tageExposer.TextE = this.TextE;
                tageExposer.TextD = this.TextD;

                // Copying TabIndex also raises the MaxTabIndex of the target's parent container if
                // the copied value exceeds it.
                tageExposer.TabIndex = this.TabIndex;
                tageExposer.DelIfOnlyLabels = this.DelIfOnlyLabels;
                // AfterDone is copied as well, so the clone carries the same flag as the source.
                tageExposer.AfterDone = this.AfterDone;

            }
            #endregion

        
    }
}
