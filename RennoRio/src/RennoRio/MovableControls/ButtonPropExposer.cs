/*
 * Wraps a MovableButtonParam so a property grid can edit a chosen set of its settings, grouped by
 * MovableControlsCategory and described by attributes. Every property reads and writes straight
 * through to the wrapped button, so the grid shows live state and edits take effect at once. Each
 * of the four language text setters stores its value and then recomputes the button's displayed
 * Text. The TabIndex setter can also raise the parent container's MaxTabIndex. CloneExposer copies
 * every exposed value onto another exposer through these same setters, so those side effects also
 * run on the target.
 */
using System.ComponentModel;
using System.Drawing;

using RennoRio.MovableControls.Tools;
using RennoRio.MovableControls.Interfaces;
using RennoRio.MovableControls;
using System.Windows.Forms;
using MercatorApi;
using System.Drawing.Design;

namespace RennoRio.MovableControls
{
    class ButtonPropExposer : PropExposer
    {
        /// <summary>
        /// Same object handed to the base constructor, kept here with its concrete type so typed
        /// members such as TextF, Niveau and Code are reachable.
        /// </summary>
        private MovableButtonParam control;

        public ButtonPropExposer(MovableButtonParam button)
            : base(button)
        {
            control = button;
        }

        [MovableControlsCategory("Appearance")]
        [DefaultValue("Nouveau")]
        [Description("Text FR")]
        public string TextF
        {
            get
            {
                return control.TextF;
            }
            set
            {
                control.TextF = Api.IsNull(value, "");
                // Runs after the store above, so the getters passed here already return the new
                // value; Api.Iif_langue chooses among the four texts using Globals.Langue. The
                // same two steps repeat in the other three language setters.
                control.Text = Api.Iif_langue(Globals.Langue, TextD, TextE, TextN, TextF);
            }
        }

        [DefaultValue("Nieuw")]
        [Description("Text NL")]
        [MovableControlsCategory("Appearance")]
        public string TextN
        {
            get
            {
                return control.TextN;
            }
            set
            {
                control.TextN = Api.IsNull(value, "");
                control.Text = Api.Iif_langue(Globals.Langue, TextD, TextE, TextN, TextF);
            }
        }

        [MovableControlsCategory("Appearance")]
        [DefaultValue("New")]
        [Description("Text EN")]
        public string TextE
        {
            get
            {
                return control.TextE;
            }
            set
            {
                control.TextE = Api.IsNull(value, "");
                control.Text = Api.Iif_langue(Globals.Langue, TextD, TextE, TextN, TextF);
            }
        }

        [DefaultValue("Neu")]
        [Description("Text DE")]
        [MovableControlsCategory("Appearance")]
        public string TextD
        {
            get
            {
                return control.TextD;
            }
            set
            {
                control.TextD = Api.IsNull(value, "");
                control.Text = Api.Iif_langue(Globals.Langue, TextD, TextE, TextN, TextF);
            }
        }


        [MovableControlsCategory("Appearance")]
        [Description("Font")]
        [DefaultValue("Microsoft Sans Serif; 8,25pt")]
        public Font Font
        {
            get { return control.Font; }
            set
            {
                control.Font = value;
            }
        }

        [MovableControlsCategory("Layout")]
        [Description("Size")]
        public Size Size
        {
            get { return control.Size; }
            set { control.Size = value; }
        }

        [Description("Location")]
        [MovableControlsCategory("Layout")]
        public Point Location
        {
            get { return control.Location; }
            set { control.Location = value; }
        }

        [Description("Anchor")]
        [MovableControlsCategory("Layout")]
        [DefaultValue(typeof(AnchorStyles), "Top, Left")]
        public AnchorStyles Anchor
        {
            get { return control.Anchor; }
            set { control.Anchor = value; }
        }

        [Description("ForeColor")]
        [MovableControlsCategory("Appearance")]
        public Color ForeColor
        {
            get { return control.ForeColor; }
            set { control.ForeColor = value; }
        }

        [Description("BackColor")]
        [MovableControlsCategory("Appearance")]
        public Color BackColor
        {
            get { return control.BackColor; }
            set { control.BackColor = value; }
        }

        /// <summary>
        /// The integer editor offers 0 to 99 in the grid, but the setter stores any int it
        /// receives, so code that writes Niveau directly is not held to that range.
        /// </summary>
        [Description("Niveau Hide")]
        [MovableControlsCategory("Behavior")]
        [DevComponents.DotNetBar.PropertyIntegerEditor(0, 99)]
        public int Niveau
        {
            get { return control.Niveau; }
            set { control.Niveau = (value); }
        }

        [Description("Department Hide")]
        [MovableControlsCategory("Behavior")]
        public string Dept
        {
            get { return control.Dept; }
            set { control.Dept = Api.IsNull(value, ""); }
        }

        [Description("TabIndex")]
        [MovableControlsCategory("Behavior")]
        public int TabIndex
        {
            get { return control.TabIndex; }
            set
            {
                control.TabIndex = value;
                // MaxTabIndex only grows: with MaxTabIndex 5, setting 8 raises it to 8, while
                // setting 3 afterwards leaves it at 8. Nothing is updated when the button has no
                // parent or its parent is not an IContainerForMovableControls.
                if (control.Parent != null)
                {
                    if (control.Parent is IContainerForMovableControls)
                    {
                        IContainerForMovableControls p = (IContainerForMovableControls)control.Parent;
                        if (value > p.MaxTabIndex) p.MaxTabIndex = value;
                    }
                }

            }
        }

        [MovableControlsCategory("Behavior")]
        [Description("Code")]
        [Editor(typeof(PropertyGridCsEditor), typeof(UITypeEditor))]
        public string Code
        {
            get { return control.Code; }
            set { control.Code = Api.IsNull(value, ""); }
        }

        internal override void CloneExposer(PropExposer targetBaseExposer)
        {
            // Throws InvalidCastException if the target is not a ButtonPropExposer. Values go
            // through the target's setters, so each text assignment recomputes the target button's
            // Text, and the TabIndex assignment can raise the target parent's MaxTabIndex; after
            // the last text line all four texts are in place for that recomputation.
            ButtonPropExposer exposer = (ButtonPropExposer)targetBaseExposer;
            exposer.BackColor = this.BackColor;
            exposer.TextF = this.TextF;
            exposer.TextN = this.TextN;
            exposer.TextE = this.TextE;
            exposer.TextD = this.TextD;
            exposer.Size = this.Size;
            exposer.Location = this.Location;
            exposer.Anchor = this.Anchor;
            exposer.ForeColor = this.ForeColor;
            exposer.Font = this.Font;
            exposer.Niveau = this.Niveau;
            exposer.Dept = this.Dept;
            exposer.Code = this.Code;
            exposer.TabIndex = this.TabIndex;
            exposer.AfterDone = this.AfterDone;
        }
    }
}
