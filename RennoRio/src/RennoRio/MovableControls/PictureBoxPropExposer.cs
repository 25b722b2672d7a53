/*
 * Wraps a MovablePictureBoxParam so that a property grid can edit a chosen set of its settings.
 * Each exposed property reads from and writes to the wrapped control directly, and the attributes
 * set its grid category, description, default value or integer editor range. Some setters do more
 * than store the value: they run incoming strings through Api.IsNull with an empty default,
 * repaint the control, or raise the parent container's highest tab index. CloneExposer copies the
 * settings to another exposer through these same setters, so those side effects also happen on the
 * target.
 */
using DevComponents.DotNetBar;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using MercatorApi;
using RennoRio.MovableControls.Tools;
namespace RennoRio.MovableControls
{
    class PictureBoxPropExposer : PropExposer
    {
        /// <summary>
        /// The same object that is handed to the base constructor. It is kept with its concrete
        /// type so the picture-box members can be reached.
        /// </summary>
        MovablePictureBoxParam control;
        public PictureBoxPropExposer(MovablePictureBoxParam picturebox)
            : base(picturebox)
        {
            control = picturebox;
        }

        [DescriptionAttribute("Size")]
        [MovableControlsCategory("Layout")]
        public System.Drawing.Size Size
        {
            get
            {
                return this.control.Size;
            }
            set
            {
                this.control.Size = value;
            }
        }

        [DescriptionAttribute("Location")]
        [MovableControlsCategory("Layout")]
        public System.Drawing.Point Location
        {
            get
            {
                return this.control.Location;
            }
            set
            {
                this.control.Location = value;
            }
        }

        /// <summary>
        /// The DefaultValue matches the WinForms anchor default, so the grid shows Top, Left as
        /// unchanged and can reset to it.
        /// </summary>
        [DefaultValue(typeof(AnchorStyles), "Top, Left")]
        [DescriptionAttribute("Anchor")]
        [MovableControlsCategory("Layout")]
        public System.Windows.Forms.AnchorStyles Anchor
        {
            get
            {
                return this.control.Anchor;
            }
            set
            {
                this.control.Anchor = value;
            }
        }

        [MovableControlsCategory("Data")] 
        [TypeConverter(typeof(PropertyGridFieldNonBoolConverter))]
        public string Source
        {
            get
            {
                return this.control.Source;
            }
            set
            {
                // Invalidate repaints the wrapped control, so a new source shows at once.
                this.control.Source = Api.IsNull(value, ""); ;
                this.control.Invalidate();
            }
        }

        [DefaultValue(StorageEnum.Disk)]
        [MovableControlsCategory("Data")]
        public StorageEnum Storage
        {
            get
            {
                return this.control.Storage;
            }
            set
            {
                this.control.Storage = value;
            }
        }

        /// <summary>
        /// PropertyIntegerEditor limits edits in the grid to the range 0 through 99. Niveau2 below
        /// uses the same range.
        /// </summary>
        [DescriptionAttribute("Niveau Hide")]
        [MovableControlsCategory("Behavior")]
        [PropertyIntegerEditor(0, 99)]
        public int Niveau
        {
            get
            {
                return this.control.Niveau;
            }
            set
            {
                this.control.Niveau = value;
            }
        }

        [DescriptionAttribute("Niveau Modify")]
        [MovableControlsCategory("Behavior")]
        [PropertyIntegerEditor(0, 99)]
        public int Niveau2
        {
            get
            {
                return this.control.Niveau2;
            }
            set
            {
                this.control.Niveau2 = value;
            }
        }

        [DescriptionAttribute("Department Hide")]
        [MovableControlsCategory("Behavior")]
        public string Dept
        {
            get
            {
                return this.control.Dept;
            }
            set
            {
                // Dept and Dept2 pass their values through Api.IsNull with an empty-string
                // default, the same way Source does.
                this.control.Dept = Api.IsNull(value, ""); ;
            }
        }

        [DescriptionAttribute("Department Modify")]
        [MovableControlsCategory("Behavior")]
        public string Dept2
        {
            get
            {
                return this.control.Dept2;
            }
            set
            {
                this.control.Dept2 = Api.IsNull(value, ""); ;
            }
        }

        [DescriptionAttribute("TabIndex")]
        [MovableControlsCategory("Behavior")]
        public int TabIndex
        {
            get
            {
                return this.control.TabIndex;
            }
            set
            {
                this.control.TabIndex = value;
                // Only a parent that implements IContainerForMovableControls is updated, and its
                // MaxTabIndex can only grow. For example, with MaxTabIndex 10, setting 12 raises
                // it to 12, while setting 5 leaves it at 10.
                if (this.control.Parent != null)
                    if (this.control.Parent is Interfaces.IContainerForMovableControls)
                        {
                            Interfaces.IContainerForMovableControls container;
                            container = (RennoRio.MovableControls.Interfaces.IContainerForMovableControls)this.control.Parent;
                            if (value > container.MaxTabIndex)
                                container.MaxTabIndex = value;
                        }
            }
        }       

        /// <summary>
        /// The cast throws InvalidCastException if the target is not a PictureBoxPropExposer. Each
        /// value is written through the target's setter, so the target control is repainted when
        /// Source is set and its container's MaxTabIndex can rise when TabIndex is set.
        /// </summary>
        internal override void CloneExposer(PropExposer targetBaseExposer)
        {            
            PictureBoxPropExposer targetExposer = (PictureBoxPropExposer)targetBaseExposer;            
            targetExposer.Size = Size;
            targetExposer.Location = Location;
            targetExposer.Anchor = Anchor;
            targetExposer.Niveau = Niveau;
            targetExposer.Niveau2 = Niveau2;
            targetExposer.Dept = Dept;
            targetExposer.Dept2 = Dept2;
            targetExposer.Source = Source;
            targetExposer.Storage = Storage;
            targetExposer.TabIndex = TabIndex;
            targetExposer.AfterDone = AfterDone;            
        }        
    }
}
