/*
 * Exposes a MovableRectangleParam to a property grid for design-time editing. Each property reads
 * from and writes straight to the wrapped rectangle, so grid edits apply to it at once. The
 * attributes set the grid category, description, default value and editor. CloneExposer copies
 * every exposed value onto another exposer's rectangle.
 */
namespace RennoRio.MovableControls
{
    using System;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Drawing;
    using System.Drawing.Design;
    using System.Windows.Forms;
    using RennoRio.MovableControls.Interfaces;
    using RennoRio.MovableControls.Tools;
    using RennoRio.Properties;
    using MercatorApi;
    using DevComponents.DotNetBar;
    /// <summary>
    /// Object to expose MovableRectangle properties to Property Grid interface for DesignTime edit
    /// </summary>
    class RectanglePropExposer : PropExposer
    {
        #region Instance Fields
        /// <summary>
        /// The exposed rectangle
        /// </summary>
        private MovableRectangleParam control;
        #endregion
        #region Initialization
        /// <summary>
        /// Create a new RectanglePropExposer without rectangle
        /// </summary>
        public RectanglePropExposer() : this(null)
        {
        }
        /// <summary>
        /// Create a new RectanglePropExposer 
        /// </summary>
        /// <param name="rectangle"></param>
        public RectanglePropExposer(MovableRectangleParam rectangle)
            : base(rectangle)
        {
            // The same rectangle also goes to the base class; this typed copy is what every
            // accessor dereferences, so properties must not be read or written while it is null.
            control = rectangle;
        }
        #endregion
        #region Public Accessors
        [MovableControlsCategory("Layout")]
        [Description("Size")]
        public Size Size
        {
            set { control.Size = value; }
            get { return control.Size; }
        }
        [MovableControlsCategory("Layout")]
        [Description("Location")]
        public Point Location
        {
            set { control.Location = value; }
            get { return control.Location; }
        }
        /// <summary>
        /// The grid shows values other than Top, Left in bold, and Reset returns the property to
        /// Top, Left.
        /// </summary>
        [MovableControlsCategory("Layout")]
        [Description("Anchor")]
        [DefaultValue(typeof(AnchorStyles), "Top, Left")]
        public AnchorStyles Anchor
        {
            set { control.Anchor = value; }
            get { return control.Anchor; }
        }
        [MovableControlsCategory("Appearance")]
        [Description("BorderColor")]
        public Color BorderColor
        {
            set { control.BorderColor = value; }
            get { return control.BorderColor; }
        }
        [MovableControlsCategory("Appearance")]
        [Description("BackColor")]
        public Color BackColor
        {
            set { control.BackColor = value; }
            get { return control.BackColor; }
        }
        /// <summary>
        /// With a default of 1, only other border widths show in bold in the grid.
        /// </summary>
        [MovableControlsCategory("Appearance")]
        [Description("BorderSize")]
        [DefaultValue(typeof(int), "1")]
        public int BorderSize
        {
            set { control.BorderSize = value; }
            get { return control.BorderSize; }
        }
        /// <summary>
        /// The editor attribute is given the range 0 to 99; the setter itself stores any int
        /// without clamping.
        /// </summary>
        [MovableControlsCategory("Behavior")]
        [Description("Niveau Hide")]
        [PropertyIntegerEditor(0, 99)]
        public int Niveau
        {
            set { control.Niveau = value; }
            get { return control.Niveau; }
        }
        [MovableControlsCategory("Behavior")]
        [Description("Department Hide")]
        public string Dept
        {
            // The incoming text goes through MercatorApi.Api.IsNull with an empty-string fallback
            // before it is stored.
            set { control.Dept = MercatorApi.Api.IsNull(value, ""); }
            get { return control.Dept; }
        }
        [MovableControlsCategory("Behavior")]
        [Description("TabIndex")]
        public int TabIndex
        {
            set
            {
                control.TabIndex = value;
                // The container's maximum is only raised, never lowered: with MaxTabIndex 5,
                // setting 8 makes it 8, and a later 3 leaves it at 8.
                if (control.Parent != null)
                {
                    // A parent that does not implement IContainerForMovableControls leaves only
                    // the rectangle's own TabIndex changed.
                    if (control.Parent is IContainerForMovableControls)
                    {
                        IContainerForMovableControls container = (IContainerForMovableControls)control.Parent;
                        if (value > container.MaxTabIndex)
                        {
                            container.MaxTabIndex = value;
                        }
                    }
                }
            }
            get { return control.TabIndex; }
        }
        [MovableControlsCategory("Layout")]
        [DefaultValue(false)]
        [Description("DelIfOnlyLabels")]
        public bool DelIfOnlyLabels
        {
            // Maps to the rectangle's delIfOnlyLabels field rather than to a property.
            set { control.delIfOnlyLabels = value; }
            get { return control.delIfOnlyLabels; }
        }
        #endregion
        #region PropExposer Overriden methods
        /// <summary>
        /// The cast throws InvalidCastException unless the target is a RectanglePropExposer. Values
        /// are copied through the target's setters, so its rectangle changes directly and the
        /// TabIndex setter can also raise its container's MaxTabIndex.
        /// </summary>
        internal override void CloneExposer(PropExposer targetBaseExposer)
        {
            RectanglePropExposer ex = (RectanglePropExposer)targetBaseExposer;
            ex.BackColor=this.BackColor;
            ex.Size = this.Size;
            ex.Location=this.Location;
            ex.Anchor=this.Anchor;
            ex.BorderSize = this.BorderSize;
            ex.BorderColor = this.BorderColor;
            ex.Niveau = this.Niveau;
            ex.Dept = this.Dept;
            ex.TabIndex = this.TabIndex;
            ex.DelIfOnlyLabels = this.DelIfOnlyLabels;
            // AfterDone is not declared here, so it is copied from the base exposer along with the
            // rectangle values.
            ex.AfterDone = this.AfterDone;
        }
        #endregion
    }
}
