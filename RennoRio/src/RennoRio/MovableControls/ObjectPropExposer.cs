/*
 * Exposes the settings of a MovableObjectParam to a property grid. Each property reads and writes
 * straight through to the wrapped control, and its attributes supply the category, description,
 * default and editor. Setting ObjectType also edits the shared
 * MovableStatic.PropertyGrid.IgnoredProperties array, so the grid shows Items, ColumnHeight,
 * ShowAllItems, Transparent, CircleColor and SizeMode only for the object types that use them; it
 * can also seed default columns. CloneExposer copies values onto another exposer through these
 * setters, so the same side effects run for the target.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Design;
using RennoRio.MovableControls.Interfaces;
using RennoRio.MovableControls.Tools;
using MercatorApi;
using RennoRio.Forms.Booking;
using System.ComponentModel;
using System.Windows.Forms;
using DevComponents.DotNetBar;

namespace RennoRio.MovableControls
{
    partial class ObjectPropExposer : PropExposer
    {
        /// <summary>
        /// The same object handed to the base constructor; every property below reads and writes
        /// this instance rather than keeping its own state.
        /// </summary>
        private MovableObjectParam control;

        /// <summary>
        /// Chains to the main constructor with no object, so control starts out null.
        /// </summary>
        public ObjectPropExposer() : this(null) { }

        public ObjectPropExposer(MovableObjectParam _object)
            : base(_object)
        {
            control = _object;
        }

        [MovableControlsCategory("Layout"), Description("Size")]
        public new Size Size
        {
            get { return control.Size; }
            set { control.Size = value; }
        }

        [Description("Location"), MovableControlsCategory("Layout")]
        public new Point Location
        {
            get { return control.Location; }
            set { control.Location = value; }
        }

        /// <summary>
        /// The grid editor is given the bounds 14 and 99, and the grid treats 22 as the default
        /// value.
        /// </summary>
        [Description("RowHeight"), PropertyIntegerEditor(14, 99), MovableControlsCategory("Layout"), DefaultValue(22)]
        public int RowHeight
        {
            get { return control.RowHeight; }
            set { control.RowHeight = value; }
        }

        [MovableControlsCategory("Layout"), Description("Font"), DefaultValue("Microsoft Sans Serif; 8,25pt")]
        public new Font Font
        {
            get { return control.Font; }
            set { control.Font = value; }
        }

        [DefaultValue(AnchorStyles.Left | AnchorStyles.Top), Description("Anchor"), MovableControlsCategory("Layout")]
        public new AnchorStyles Anchor
        {
            get { return control.Anchor; }
            set { control.Anchor = value; }
        }

        [MovableControlsCategory("Layout"), System.ComponentModel.TypeConverter(typeof(PropertyGridSourceRightsConverter))]
        public string SingleTree
        {
            get { return control.Source; }
            // Empty input goes through IsNull("") before it reaches the control; the converter
            // supplies the choices the grid offers.
            set { control.Source = value.IsNull(""); }
        }

        [Description("Niveau Hide"), PropertyIntegerEditor(0, 99), MovableControlsCategory("Behavior")]
        public int Niveau
        {
            get { return control.Niveau; }
            set { control.Niveau = value; }
        }

        [MovableControlsCategory("Behavior"), Description("Niveau Modify"), PropertyIntegerEditor(0, 99)]
        public int Niveau2
        {
            get { return control.Niveau2; }
            set { control.Niveau2 = value; }
        }

        [MovableControlsCategory("Behavior"), Description("Department Hide")]
        public string Dept
        {
            get { return control.Dept; }
            set { control.Dept = value.IsNull(""); }
        }

        [Description("Department Modify"), MovableControlsCategory("Behavior")]
        public string Dept2
        {
            get { return control.Dept2; }
            set { control.Dept2 = value.IsNull(""); }
        }

        [MovableControlsCategory("Behavior"), TypeConverter(typeof(PropertyGridObjects))]
        public string ObjectType
        {
            get { return control.ObjectType; }
            set
            {
                // The control is updated and repainted first, so the visibility rules below work
                // against the new type.
                control.ObjectType = value;

                control.Invalidate();

                // Items stays hidden for every type except the movableComboBox type; it is added
                // to the ignore list only if it is not already there.
                if (value != movableComboBox.GetType().ToString())
                {
                    if (!MovableStatic.PropertyGrid.IgnoredProperties.StringArrayContains("Items"))
                        MovableStatic.PropertyGrid.IgnoredProperties = MovableStatic.PropertyGrid.IgnoredProperties.StringArrayAdd("Items");
                }
                else if (value == movableComboBox.GetType().ToString())
                {
                    // This block runs only when switching to a combo box while Items is still
                    // hidden. It makes sure the control has a column list and fills an empty one
                    // with defaults before Items is shown.
                    if (MovableStatic.PropertyGrid.IgnoredProperties.StringArrayContains("Items"))
                    {
                        if (control.Columns == null) control.Columns = new List<Column>();
                        // The defaults depend on whether the current form is a BookingForm and on
                        // the first character of its Smodule, converted with ValSafeInt.
                        if (control.Columns.Count == 0) control.Columns =
                            Column.DefaultColumns(MovableStatic.Form is BookingForm, MovableStatic.Form.Smodule.Substring(0, 1).ValSafeInt());

                        MovableStatic.PropertyGrid.IgnoredProperties = MovableStatic.PropertyGrid.IgnoredProperties.StringArrayRemove("Items");
                    }
                }

                // ObjectType here already equals value because of the assignment above.
                // ColumnHeight and ShowAllItems stay visible only for the two combo box types.
                if (value != movableComboBox.GetType().ToString() && ObjectType != movableComboBoxX.GetType().ToString())
                {
                    if (!MovableStatic.PropertyGrid.IgnoredProperties.StringArrayContains("ColumnHeight"))
                        MovableStatic.PropertyGrid.IgnoredProperties = MovableStatic.PropertyGrid.IgnoredProperties.StringArrayAdd("ColumnHeight");

                    if (!MovableStatic.PropertyGrid.IgnoredProperties.StringArrayContains("ShowAllItems"))
                        MovableStatic.PropertyGrid.IgnoredProperties = MovableStatic.PropertyGrid.IgnoredProperties.StringArrayAdd("ShowAllItems");
                }
                else
                {
                    if (MovableStatic.PropertyGrid.IgnoredProperties.StringArrayContains("ColumnHeight"))
                        MovableStatic.PropertyGrid.IgnoredProperties = MovableStatic.PropertyGrid.IgnoredProperties.StringArrayRemove("ColumnHeight");

                    if (MovableStatic.PropertyGrid.IgnoredProperties.StringArrayContains("ShowAllItems"))
                        MovableStatic.PropertyGrid.IgnoredProperties = MovableStatic.PropertyGrid.IgnoredProperties.StringArrayRemove("ShowAllItems");
                }

                // Transparent is shown only when Globals.VersionNumber is at least 850 and the
                // type is the mercuryRadioButton type. For example, a version of 849 hides it
                // whatever the type.
                if (Globals.VersionNumber < 850 || value != mercuryRadioButton.GetType().ToString())
                    MovableStatic.PropertyGrid.IgnoredProperties = MovableStatic.PropertyGrid.IgnoredProperties.StringArrayAdd("Transparent");
                else if (MovableStatic.PropertyGrid.IgnoredProperties.StringArrayContains("Transparent"))
                    MovableStatic.PropertyGrid.IgnoredProperties = MovableStatic.PropertyGrid.IgnoredProperties.StringArrayRemove("Transparent");

                // CircleColor follows the same pattern, with the threshold 860 and the
                // simpleProgressBar type.
                if (Globals.VersionNumber < 860 || value != simpleProgressBar.GetType().ToString())
                    MovableStatic.PropertyGrid.IgnoredProperties = MovableStatic.PropertyGrid.IgnoredProperties.StringArrayAdd("CircleColor");
                else if (MovableStatic.PropertyGrid.IgnoredProperties.StringArrayContains("CircleColor"))
                    MovableStatic.PropertyGrid.IgnoredProperties = MovableStatic.PropertyGrid.IgnoredProperties.StringArrayRemove("CircleColor");

                // SizeMode is shown only for the pictureBox type.
                if (value != pictureBox.GetType().ToString())
                    MovableStatic.PropertyGrid.IgnoredProperties = MovableStatic.PropertyGrid.IgnoredProperties.StringArrayAdd("SizeMode");
                else if (MovableStatic.PropertyGrid.IgnoredProperties.StringArrayContains("SizeMode"))
                    MovableStatic.PropertyGrid.IgnoredProperties = MovableStatic.PropertyGrid.IgnoredProperties.StringArrayRemove("SizeMode");
            }
        }

        [MovableControlsCategory("Behavior"), Description("TabIndex")]
        public new int TabIndex
        {
            get { return control.TabIndex; }
            set
            {
                control.TabIndex = value;
                // Only a parent that implements IContainerForMovableControls tracks a maximum tab
                // index; any other parent is left untouched.
                if (control.Parent != null) 
                    if (control.Parent as IContainerForMovableControls != null)
                {
                    IContainerForMovableControls parent = (IContainerForMovableControls)control.Parent;
                    // The maximum only grows. With MaxTabIndex 5, setting 7 raises it to 7, while
                    // setting 3 leaves it at 5.
                    if (value > parent.MaxTabIndex)
                        parent.MaxTabIndex = value;
                }
            }
        }

        [Description("ExecScript"), MovableControlsCategory("Behavior")]
        public new bool ExecScript
        {
            get { return control.ExecScript; }
            set { control.ExecScript = value; }
        }

        [Description("Columns"), Editor(typeof(ColumnsCollectionEditor), typeof(UITypeEditor)), MovableControlsCategory("Layout")]
        public List<Column> Columns
        {
            get
            {
                // For a combo box with no stored columns, the getter returns freshly built
                // defaults without saving them to the control.
                if (ObjectType == movableComboBox.GetType().ToString())
                {
                    if (control.Columns.Count == 0)
                    {
                        return Column.DefaultColumns(MovableStatic.Form is BookingForm,
                            MovableStatic.Form.Smodule.Substring(0, 1).ValSafeInt());
                    }
                }
                return control.Columns;
            }
            set { control.Columns = value; }
        }

        [MovableControlsCategory("Layout")]
        public string[] Items
        {
            get { return control.Items; }
            set { control.Items = value; }
        }

        [MovableControlsCategory("Layout")]
        public bool ShowAllItems
        {
            get { return control.ShowAllItems; }
            set { control.ShowAllItems = value; }
        }

        /// <summary>
        /// The caller must pass an ObjectPropExposer, or the cast throws. Each value goes through
        /// the target's setters, so ObjectType updates the grid's ignore list and TabIndex can
        /// raise the target parent's MaxTabIndex.
        /// </summary>
        internal override void CloneExposer(PropExposer targetBaseExposer)
        {
            ObjectPropExposer c = (ObjectPropExposer)targetBaseExposer;

            c.Size = this.Size;
            c.Location = this.Location;
            c.Anchor = this.Anchor;
            c.Niveau = this.Niveau;
            c.Niveau2 = this.Niveau2;
            c.Dept = this.Dept;
            c.Dept2 = this.Dept2;
            c.ExecScript = this.ExecScript;
            c.ObjectType = this.ObjectType;
            c.TabIndex = this.TabIndex;
            c.Font = this.Font;
            c.RowHeight = this.RowHeight;
            c.Items = this.Items;
            c.ShowAllItems = this.ShowAllItems;

            // The target gets its own List, so adding or removing columns on one exposer does not
            // change the other's list. If the getter returned defaults, those defaults are stored
            // on the target.
            if (Columns != null)
                c.Columns = new List<Column>(this.Columns);

            // AfterDone is copied last, after all other values have been set.
            c.AfterDone = this.AfterDone;
        }
    }
}
