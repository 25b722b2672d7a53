/*
 * Exposes a MovableDetachableParam's editable settings as attributed properties for a property
 * grid, with each getter and setter passing straight through to the wrapped control. The four
 * language text setters store an empty string in place of null, then recompute the control's Text
 * by passing Globals.Langue and all four texts to Api.Iif_langue. The TabIndex setter also raises
 * the MaxTabIndex of a parent that implements IContainerForMovableControls. CloneExposer copies
 * every exposed setting onto another exposer through these same setters, so those side effects
 * repeat on the target.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MercatorApi;

namespace RennoRio.MovableControls
{
    class DetachablePropExposer : MovableControls.Tools.PropExposer
    {
        /// <summary>
        /// Wrapped control that every property reads and writes; it is the same object passed to
        /// the base constructor.
        /// </summary>
        private MovableDetachableParam control;
        public DetachablePropExposer()
            : this(null)
        { }
        public DetachablePropExposer(MovableDetachableParam detachable)
            : base((RennoRio.MovableControls.Interfaces.IMovableControlParam)detachable)
        {
            this.control = detachable;
        }

        /// <summary>
        /// The DefaultValue attributes on these texts let a property grid tell default values from
        /// changed ones; the setters never apply them. Each text setter recomputes Text from all
        /// four current texts, so editing one language refreshes the control's Text and leaves the
        /// other languages as they were.
        /// </summary>
        [Description("Text FR")]
        [MovableControls.Tools.MovableControlsCategory("Appearance")]
        [DefaultValue("Nouveau")]
        public string TextF
        {
            get
            {
                return control.TextF;
            }
            set
            {
                control.TextF = value == null ? "" : value;
                control.Text = Api.Iif_langue(Globals.Langue, TextD, TextE, TextN, TextF);
            }
        }
        [Description("Text NL")]
        [MovableControls.Tools.MovableControlsCategory("Appearance")]
        [DefaultValue("Nieuw")]
        public string TextN { get { return control.TextN; } set { control.TextN = value == null ? "" : value; control.Text = Api.Iif_langue(Globals.Langue, TextD, TextE, TextN, TextF); } }
        [Description("Text EN")]
        [MovableControls.Tools.MovableControlsCategory("Appearance")]
        [DefaultValue("New")]
        public string TextE { get { return control.TextE; } set { control.TextE = value == null ? "" : value; control.Text = Api.Iif_langue(Globals.Langue, TextD, TextE, TextN, TextF); } }
        [Description("Text DE")]
        [MovableControls.Tools.MovableControlsCategory("Appearance")]
        [DefaultValue("Neu")]
        public string TextD { get { return control.TextD; } set { control.TextD = value == null ? "" : value; control.Text = Api.Iif_langue(Globals.Langue, TextD, TextE, TextN, TextF); } }

        [MovableControls.Tools.MovableControlsCategory("Layout")]
        [Description("Size")]
        public Size Size
        {
            get
            {
                return control.Size;
            }
            set
            {
                control.Size = value;
            }
        }
        [Description("Location")]
        [MovableControls.Tools.MovableControlsCategory("Layout")]
        public Point Location
        {
            get
            {
                return control.Location;
            }
            set
            {
                control.Location = value;
            }
        }
        [MovableControls.Tools.MovableControlsCategory("Layout")]
        [DefaultValue(AnchorStyles.Left | AnchorStyles.Top)]
        [Description("Anchor")]
        public AnchorStyles Anchor
        {
            get
            {
                return control.Anchor;
            }
            set
            {
                control.Anchor = value;
            }
        }
        [Description("BorderColor")]
        [MovableControls.Tools.MovableControlsCategory("Appearance")]
        public Color BorderColor
        {
            get
            {
                return control.BorderColor;
            }
            set
            {
                control.BorderColor = value;
            }
        }
        [Description("BackColor")]
        [MovableControls.Tools.MovableControlsCategory("Appearance")]
        public Color BackColor
        {
            get
            {
                return control.BackColor;
            }
            set
            {
                control.BackColor = value;
            }
        }
        [Description("BorderSize")]
        [MovableControls.Tools.MovableControlsCategory("Appearance")]
        [DefaultValue(typeof(int), "1")]
        public int BorderSize
        {
            get
            {
                return control.BorderSize;
            }
            set
            {
                control.BorderSize = value;
            }
        }
        /// <summary>
        /// PropertyIntegerEditor limits input in the grid to 0 through 99, but the setter itself
        /// passes any int through unchanged.
        /// </summary>
        [Description("Niveau Hide")]
        [MovableControls.Tools.MovableControlsCategory("Behavior")]
        [DevComponents.DotNetBar.PropertyIntegerEditor(0, 99)]
        public int Niveau { get { return this.control.Niveau; } set { this.control.Niveau = value; } }
        /// <summary>
        /// Null is stored as an empty string, as with the text properties.
        /// </summary>
        [MovableControls.Tools.MovableControlsCategory("Behavior")]
        [Description("Department Hide")]
        public string Dept { get { return this.control.Dept; } set { this.control.Dept = value == null ? "" : value; } }

        [Description("TabIndex")]
        [MovableControls.Tools.MovableControlsCategory("Behavior")]
        public int TabIndex
        {
            get { return this.control.TabIndex; }
            set
            {
                this.control.TabIndex = value;
                // MaxTabIndex only ever rises here. With MaxTabIndex 5, setting 8 raises it to 8,
                // while setting 3 leaves it at 5. If the control has no parent, or the parent is
                // not such a container, only the control's own TabIndex changes.
                if (control.Parent != null)
                {
                    if (control.Parent is MovableControls.Interfaces.IContainerForMovableControls)
                    {
                        MovableControls.Interfaces.IContainerForMovableControls cont = (MovableControls.Interfaces.IContainerForMovableControls)control.Parent;
                        if (value > cont.MaxTabIndex) cont.MaxTabIndex = value;
                    }
                }
            }
        }
        
        [DefaultValue(false)]
        [MovableControls.Tools.MovableControlsCategory("Layout")]
        [Description("DelIfOnlyLabels")]
        public bool DelIfOnlyLabels { get { return this.control.delIfOnlyLabels; } set { this.control.delIfOnlyLabels = value; } }

        /// <summary>
        /// The cast throws InvalidCastException if the target is a different exposer type. Values
        /// go through the target's setters, so each of the four text assignments recomputes the
        /// target's Text, and the TabIndex assignment can raise the MaxTabIndex of the target's
        /// parent container.
        /// </summary>
        internal override void CloneExposer(MovableControls.Tools.PropExposer targetBaseExposer)
        {
            DetachablePropExposer target = (DetachablePropExposer)targetBaseExposer;
            target.BackColor = this.BackColor;
            target.Size = this.Size;
            target.Location = this.Location;
            target.Anchor = this.Anchor;
            target.BorderSize = this.BorderSize;
            target.BorderColor = this.BorderColor;
            target.Niveau = this.Niveau;
            target.Dept = this.Dept;
            target.TextF = this.TextF;
            target.TextN = this.TextN;
            target.TextE = this.TextE;
            target.TextD = this.TextD;
            target.TabIndex = this.TabIndex;
            target.DelIfOnlyLabels = this.DelIfOnlyLabels;
            // AfterDone is not declared in this class, so it comes from the base exposer and is
            // copied along with the rest.
            target.AfterDone = this.AfterDone;
        }
    }
}
