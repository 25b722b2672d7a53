/*
 * Exposes a MovableLineParam's layout, appearance and behavior settings as attributed properties
 * for a property editor, with each getter and setter forwarding straight to the wrapped line held
 * in control. The same line is also passed to the PropExposer base. CloneExposer copies these
 * settings onto another exposer through its setters, so the values reach that exposer's own line.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using MercatorApi;
using static RennoRio.Dialogs;
using DevComponents.DotNetBar;
using RennoRio._BaseClasses;
using RennoRio.Components.ValueEditors;
using RennoRio.MovableControls.Interfaces;
using RennoRio.MovableControls.Tools;
using RennoRio.Properties;
using System.Drawing.Design;

namespace RennoRio.MovableControls
{
    internal class LinePropExposer : PropExposer
    {
        /// <summary>
        /// The wrapped line. Every property reads and writes through it, and only the constructor
        /// assigns it.
        /// </summary>
        MovableLineParam control;

        /// <summary>
        /// Chains to the line constructor with null, so control stays null for this instance.
        /// </summary>
        public LinePropExposer() : this(null) { }
        public LinePropExposer(MovableLineParam line) : base(line)
        {
            control = line;
        }

        #region Properties

        [Description("Size")]
        [MovableControlsCategory(Category.Layout)]
        public Size Size
        {
            get { return control.Size; }
            set { control.Size = value; }
        }

        [Description("Location")]
        [MovableControlsCategory(Category.Layout)]
        public Point Location
        {
            get { return control.Location; }
            set { control.Location = value; }
        }

        [Description("Anchor")]
        [MovableControlsCategory(Category.Layout)]
        [DefaultValue(typeof(AnchorStyles), "Top, Left")]
        public AnchorStyles Anchor
        {
            get { return control.Anchor; }
            set { control.Anchor = value; }
        }

        [Description("Orientation")]
        [MovableControlsCategory(Category.Layout)]
        public LineOrientation Orientation
        {
            get { return control.Orientation; }
            set { control.Orientation = value; }
        }

        [MovableControlsCategory(Category.Appearance)]
        [Description("LineColor")]
        public Color LineColor
        {
            get { return control.LineColor; }
            set { control.LineColor = value; }
        }

        [Description("LineSize")]
        [MovableControlsCategory(Category.Appearance)]
        [DefaultValue(typeof(int), "1")]
        public int LineSize
        {
            get { return control.LineSize; }
            set { control.LineSize = value; }
        }

        /// <summary>
        /// The attribute gives the editor a range of 0 to 99; the setter itself passes any int on
        /// unchecked.
        /// </summary>
        [PropertyIntegerEditor(0, 99)]
        [MovableControlsCategory(Category.Behavior)]
        [Description("Niveau Hide")]
        public int Niveau
        {
            get { return control.Niveau; }
            set { control.Niveau = value; }
        }

        [Description("Department Hide")]
        [MovableControlsCategory(Category.Behavior)]
        public string Dept
        {
            get { return control.Dept; }
            // The incoming value goes through Api.IsNull with an empty string as its fallback
            // before reaching the line.
            set { control.Dept = Api.IsNull(value, ""); }
        }

        #endregion

        internal override void CloneExposer(PropExposer targetBaseExposer)
        {
            // The cast requires the target to be a LinePropExposer; any other PropExposer throws
            // InvalidCastException.
            LinePropExposer target = (LinePropExposer)targetBaseExposer;

            target.LineColor = LineColor;
            target.Orientation = Orientation;
            target.LineSize = LineSize;
            target.Location = Location;
            target.Anchor = Anchor;
            target.Niveau = Niveau;
            target.Dept = Dept;
            target.Size = Size;
            // AfterDone comes from the base class and is copied alongside the line settings.
            target.AfterDone = AfterDone;
        }
    }
}
