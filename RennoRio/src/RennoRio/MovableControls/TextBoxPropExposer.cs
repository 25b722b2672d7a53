/*
 * Lets a property grid edit a chosen set of a MovableTextBoxParam's settings, grouped by the
 * MovableControlsCategory attributes. Most setters write straight through to the wrapped control,
 * and string setters turn null into an empty string with Api.IsNull. A few setters keep linked
 * settings consistent. Turning Multiline on clears InputMask and EnterStop, and a non-empty
 * InputMask turns Multiline off. Single-line boxes get their height recomputed from the font. When
 * one setter changes another property, MovableStatic.PropertyGrid, if set, is asked to refresh
 * that property. CloneExposer copies every exposed value onto another exposer of the same type.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using RennoRio.MovableControls.Tools;
using RennoRio.MovableControls.Interfaces;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Design;
using DevComponents.DotNetBar.Controls;
using Mercator;
using MercatorApi;

namespace RennoRio.MovableControls
{
    class TextBoxPropExposer:PropExposer
    {
        /// <summary>
        /// Every property reads and writes through this control. The same object is also handed to
        /// the base class as its IMovableControlParam.
        /// </summary>
        private MovableTextBoxParam control;
        public TextBoxPropExposer(MovableTextBoxParam textbox):base((IMovableControlParam) textbox)
        {
            control = textbox;
        }
        [MovableControlsCategory("Data")]
        [Description("Multiline")]
        public bool Multiline
        {
            get
            {
                return control.Multiline;
            }
            set
            {
                control.Multiline = value;
                // Multiline and a non-empty input mask are kept mutually exclusive, and pressing
                // Enter in a multiline box is not used as a stop.
                if (value == true)
                {
                    if (control.moverResizer != null)
                    {
                        // Multiline boxes get the bottom-right grip. Single-line boxes get the
                        // right-edge grip, and their height is fixed by the font below.
                        control.moverResizer.gripstyle = GripStyle.BottomRight;
                    }
                    if (InputMask.Trim() != "")
                    {
                        // This goes through the InputMask setter, which only touches Multiline for
                        // a non-empty mask, so it does not loop back here.
                        InputMask = "";
                        if (MovableStatic.PropertyGrid != null)
                        {
                            // The grid is refreshed explicitly because the change came from
                            // another property's setter.
                            MovableStatic.PropertyGrid.UpdatePropertyValue("InputMask");
                        }
                    }
                    EnterStop = false;
                }
                else
                {
                    if (control.moverResizer != null)
                    {
                        control.moverResizer.gripstyle = GripStyle.Right;
                    }
                    // Switching back to a single line snaps the height to what HeightByFont
                    // measures for the current font.
                    control.Height = HeightByFont();
                }
            }
        }
        [Description("Size")]
        [MovableControlsCategory("Layout")]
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
        [MovableControlsCategory("Layout")]
        [Description("Location")]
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
        [DefaultValue(typeof(AnchorStyles), "Top, Left")]
        [Description("Anchor")]
        [MovableControlsCategory("Layout")]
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
        [DefaultValue("Microsoft Sans Serif; 8,25pt")]
        [Description("Font")]
        [MovableControlsCategory("Appearance")]
        public System.Drawing.Font Font
        {
            get
            {
                return control.Font;
            }
            set
            {
                control.Font = value;
                // The font is assigned first because HeightByFont reads this.Font. A multiline box
                // keeps its user-set height.
                if(this.Multiline == false)
                {
                    control.Height = this.HeightByFont();
                }
            }
        }
        [MovableControlsCategory("Appearance")]
        [Description("ForeColor")]
        public Color ForeColor
        {
            get
            {
                return control.ForeColor;
            }
            set
            {
                control.ForeColor = value;
            }
        }
        [Description("BackColor")]
        [MovableControlsCategory("Appearance")]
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
        [TypeConverter(typeof(PropertyGridFieldNonBoolNonComboConverter))]
        [MovableControlsCategory("Data")]
        public string Source
        {
            get
            {
                return control.Source;
            }
            set
            {
                // The control is invalidated so it repaints with the new source.
                control.Source = Api.IsNull(value, "");
                control.Invalidate();
            }
        }
        [MovableControlsCategory("Data")]
        public string Tag1
        {
            get
            {
                return control.Tag1;
            }
            set
            {
                control.Tag1 = Api.IsNull(value, "");
            }
        }
        [MovableControlsCategory("Data")]
        public string Tag2
        {
            get
            {
                return control.Tag2;
            }
            set
            {
                control.Tag2 = Api.IsNull(value, "");
            }
        }
        [MovableControlsCategory("Data")]
        [TypeConverter(typeof(PropertyGridMaskConverter))]
        public string InputMask
        {
            get
            {
                return control.InputMask;
            }
            set
            {
                control.InputMask = Api.IsNull(value, "");
                // Whitespace-only masks count as no mask. For example, "  " leaves Multiline
                // untouched.
                if (control.InputMask.Trim() != "")
                {
                    if (this.Multiline)
                    {
                        // The Multiline setter with false resets the grip and height but does not
                        // touch InputMask, so the new mask survives.
                        this.Multiline = false;
                        
                        if (MovableStatic.PropertyGrid != null)
                        {
                            MovableStatic.PropertyGrid.UpdatePropertyValue("Multiline");
                        }
                    }
                }
            }
        }
        [Description("Niveau Hide")]
        [MovableControlsCategory("Behavior")]
        [DevComponents.DotNetBar.PropertyIntegerEditor(0,99)]
        public int Niveau
        {
            get
            {
                return control.Niveau;
            }
            set
            {
                control.Niveau = value;
            }
        }
        [Description("Niveau Modify")]
        [DevComponents.DotNetBar.PropertyIntegerEditor(0, 99)]
        [MovableControlsCategory("Behavior")]
        public int Niveau2
        {
            get
            {
                return control.Niveau2;
            }
            set
            {
                control.Niveau2 = value;
            }
        }
        [MovableControlsCategory("Behavior")]
        [Description("Department Hide")]
        public string Dept
        {
            get
            {
                return control.Dept;
            }
            set
            {
                control.Dept = Api.IsNull(value, "");
            }
        }
        [Description("Department Modify")]
        [MovableControlsCategory("Behavior")]
        public string Dept2
        {
            get
            {
                return control.Dept2;
            }
            set
            {
                control.Dept2 = Api.IsNull(value, "");
            }
        }
        [Description("TabIndex")]
        [MovableControlsCategory("Behavior")]
        public int TabIndex
        {
            get
            {
                return control.TabIndex;
            }
            set
            {
                control.TabIndex = value;
                // MaxTabIndex on the parent container is only ever raised here, never lowered. If
                // it is 5, setting 8 raises it to 8, while setting 3 leaves it at 5.
                if (control.Parent != null)
                {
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
        }
        [Description("EnterStop")]
        [DefaultValue(false)]
        [MovableControlsCategory("Behavior")]
        public bool EnterStop
        {
            get
            {
                return control.EnterStop;
            }
            set
            {
                control.EnterStop = value;
            }
        }
        [MovableControlsCategory("Behavior")]
        [Description("ExecScript")]
        public bool ExecScript
        {
            get
            {
                return control.ExecScript;
            }
            set
            {
                control.ExecScript = value;
            }
        }
        /// <summary>
        /// The cast throws InvalidCastException if the target is an exposer for another control
        /// type.
        /// </summary>
        internal override void CloneExposer(PropExposer targetBaseExposer)
        {
            TextBoxPropExposer 
                targetExposer=(TextBoxPropExposer) targetBaseExposer;
            // Multiline is copied first because setting it to true clears the target's InputMask
            // and EnterStop. The later assignments then restore the source's values. A multiline
            // source already has an empty mask, so no conflict is reintroduced.
            targetExposer.Multiline = this.Multiline;
            targetExposer.BackColor = this.BackColor;
            targetExposer.ExecScript = this.ExecScript;
            targetExposer.InputMask = this.InputMask;
            targetExposer.Source = this.Source;
            // Size is copied before Font. For a single-line box, the Font setter then recomputes
            // the height, so the copied height is replaced by the font-based one.
            targetExposer.Size = this.Size;
            targetExposer.Location = this.Location;
            targetExposer.Anchor = this.Anchor;
            targetExposer.ForeColor = this.ForeColor;
            targetExposer.Font = this.Font;
            targetExposer.Niveau = this.Niveau;
            targetExposer.Niveau2 = this.Niveau2;
            targetExposer.Dept = this.Dept;
            targetExposer.Dept2 = this.Dept2;
            targetExposer.TabIndex = this.TabIndex;
            targetExposer.EnterStop = this.EnterStop;
            // AfterDone is inherited from PropExposer and copied along with the text box
            // properties.
            targetExposer.AfterDone = this.AfterDone;
            targetExposer.Tag1 = this.Tag1;
            targetExposer.Tag2 = this.Tag2;
        }
        /// <summary>
        /// Measures the height a TextBoxX with a square border and this font settles on after
        /// SetAutoHeight. The temporary box is briefly added as a child of the control for the
        /// measurement. It is then removed and disposed, so nothing remains in the control's
        /// Controls collection.
        /// </summary>
        private int HeightByFont()
        {
            TextBoxX textbox = new TextBoxX();
            textbox.Border.Class = "TextBoxBorder";
            textbox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            textbox.Font = this.Font;
            control.Controls.Add(textbox);
            textbox.SetAutoHeight();
            int height=textbox.Height;
            control.Controls.Remove(textbox);
            textbox.Dispose();
            return height;
        }
    }
}
