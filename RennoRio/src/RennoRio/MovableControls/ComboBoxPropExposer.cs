/*
 * Exposes a movable combo box's settings to a property grid, with each property reading and
 * writing straight through to the wrapped control and null strings turned into empty ones by
 * Api.IsNull. Source and SqlQuery depend on each other: when ComboBoxSatic.QueryForList returns a
 * non-empty query for the form's module and the current Source, any stored SqlQuery is cleared and
 * reads as empty. Setting Font resizes the control's height by measuring a temporary TextBoxX.
 * CloneExposer copies every exposed value onto another exposer of this type.
 */
using System.ComponentModel;
using System.Drawing;
using DevComponents.DotNetBar;
using MercatorApi;
using RennoRio.MovableControls.Interfaces;
using RennoRio.MovableControls.Tools;
using System.Drawing.Design;
using System.Windows.Forms;
using DevComponents.DotNetBar.Controls;

namespace RennoRio.MovableControls
{
    internal class ComboBoxPropExposer : PropExposer
    {
        /// <summary>
        /// The same combo box handed to the base class, kept here with its concrete type so its
        /// specific members can be reached.
        /// </summary>
        private MovableComboBoxParam control;
        public ComboBoxPropExposer(MovableComboBoxParam combobox)
            : base(combobox)           
        {
            control = combobox;
        }

        [Description("Size")]
        [MovableControlsCategory("Layout")]
        public Size Size
        {
            get { return control.Size; }
            set
            {
                control.Size = value;
            }
        }

        [Description("Location")]
        [MovableControlsCategory("Layout")]
        public Point Location
        {
            get { return control.Location; }
            set { control.Location = value; }
        }

        [DefaultValue(typeof(AnchorStyles), "Top, Left")]
        [Description("Anchor")]
        [MovableControlsCategory("Layout")]
        public AnchorStyles Anchor
        {
            get { return control.Anchor; }
            set
            {
                control.Anchor = value;
            }
        }

        [Description("Font")]
        [MovableControlsCategory("Appearance")]
        [DefaultValue("Microsoft Sans Serif; 8,25pt")]
        public Font Font
        {
            get { return control.Font; }
            set
            {
                control.Font = value;
                // The height is recalculated after every font change, so it replaces any height
                // set earlier through Size.
                control.Height = HeightByFont();
            }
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
        
        [TypeConverter(typeof(PropertyGridFieldNonBoolConverter))]
        [MovableControlsCategory("Data")]
        public string Source
        {
            get { return control.Source; }
            set
            {
                control.Source = Api.IsNull(value, "");
                // The control's Text shows the source name, read back through the getter so it
                // carries the null-to-empty conversion.
                control.Text = this.Source;
                // A source that has its own list query makes custom SQL meaningless, so SqlQuery
                // is cleared and the grid row is refreshed to show the empty value.
                if (ComboBoxSatic.QueryForList(MovableStatic.Form.Smodule, this.Source) != "")
                {
                    SqlQuery = "";
                    MovableStatic.PropertyGrid.UpdatePropertyValue("SqlQuery");
                }
                // Forces a repaint so the new Text appears on the design surface.
                control.Invalidate();
            }
        }
        
        /// <summary>
        /// The grid editor limits input to the range 0 to 99.
        /// </summary>
        [DevComponents.DotNetBar.PropertyIntegerEditor(0, 99)]
        [MovableControlsCategory("Behavior")]
        [Description("Niveau Hide")]
        public int Niveau
        {
            get { return control.Niveau; }
            set { control.Niveau = value; }
        }
        
        [Description("Niveau Modify")]
        [MovableControlsCategory("Behavior")]
        [DevComponents.DotNetBar.PropertyIntegerEditor(0, 99)]
        public int Niveau2
        {
            get { return control.Niveau2; }
            set { control.Niveau2 = value; }
        }

        [MovableControlsCategory("Behavior")]
        [Description("Department Hide")]
        public string Dept
        {
            get { return control.Dept; }
            set { control.Dept = Api.IsNull(value, ""); }
        }

        [MovableControlsCategory("Behavior")]
        [Description("Department Modify")]
        public string Dept2
        {
            get { return control.Dept2; }
            set { control.Dept2 = Api.IsNull(value, ""); }
        }

        [Description("TabIndex")]
        [MovableControlsCategory("Behavior")]
        public int TabIndex
        {
            get { return control.TabIndex; }
            set
            {
                control.TabIndex = value;
                // The container's MaxTabIndex only ever grows. For example, with a maximum of 5,
                // setting 8 raises it to 8, but setting 3 afterwards leaves it at 8.
                if (control.Parent != null)
                {
                    if (control.Parent is IContainerForMovableControls)
                    {
                        IContainerForMovableControls mcc = (IContainerForMovableControls)control.Parent;
                        if (value > mcc.MaxTabIndex) mcc.MaxTabIndex = value;
                    }
                }
            }
        }

        [Description("ExecScript")]
        [MovableControlsCategory("Behavior")]
        public bool ExecScript
        {
            get { return control.ExecScript; }
            set { control.ExecScript = value; }
        }

        [DefaultValue(false)]
        [MovableControlsCategory("Behavior")]
        [Description("EnterStop")]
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

        [MovableControlsCategory("Data")]
        [Description("SqlQuery")]
        [Editor(typeof(PropertyGridSqlEditor), typeof(UITypeEditor))]
        public string SqlQuery
        {
            get
            {
                // While the current Source has a list query, the getter returns empty even if the
                // control still holds SQL text.
                if (ComboBoxSatic.QueryForList(MovableStatic.Form.Smodule, this.Source) != "")
                {
                    return "";
                }
                return control.SqlQuery;
            }
            set
            {
                // In that same case a new value is discarded and the control's SqlQuery is forced
                // to empty.
                if (ComboBoxSatic.QueryForList(MovableStatic.Form.Smodule, this.Source) != "")
                {
                    control.SqlQuery = "";
                    return;
                }
                control.SqlQuery = Api.IsNull(value, "");
            }
        }

        internal override void CloneExposer(PropExposer targetBaseExposer)
        {
            // The cast throws if the target is a different kind of exposer.
            ComboBoxPropExposer targetExposer = (ComboBoxPropExposer)targetBaseExposer;
            targetExposer.BackColor = this.BackColor;
            targetExposer.ExecScript = this.ExecScript;
            // Source is copied before SqlQuery, so the SqlQuery setter checks against the target's
            // new Source.
            targetExposer.Source = this.Source;
            targetExposer.Size = this.Size;
            targetExposer.Location = this.Location;
            targetExposer.Anchor = this.Anchor;
            targetExposer.ForeColor = this.ForeColor;
            // Font is copied after Size, so the final height comes from HeightByFont and not from
            // the copied Size.
            targetExposer.Font = this.Font;
            targetExposer.Niveau = this.Niveau;
            targetExposer.Niveau2 = this.Niveau2;
            targetExposer.Dept = this.Dept;
            targetExposer.Dept2 = this.Dept2;
            targetExposer.SqlQuery = this.SqlQuery;
            targetExposer.TabIndex = this.TabIndex;
            targetExposer.EnterStop = this.EnterStop;
            // AfterDone belongs to the base exposer and is copied along with the rest.
            targetExposer.AfterDone = this.AfterDone;
        }

        /// <summary>
        /// Measures the height a square-bordered TextBoxX takes with the current font. The probe is
        /// briefly parented to the combo box while SetAutoHeight runs, then removed and disposed,
        /// so no extra child stays behind.
        /// </summary>
        int HeightByFont()
        {
            TextBoxX x = new TextBoxX();
            x.Border.Class = "TextBoxBorder";
            x.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            x.Font = this.Font;
            control.Controls.Add(x);
            x.SetAutoHeight();
            int Height = x.Height;
            control.Controls.Remove(x);
            x.Dispose();

            return Height;
        }
    }
}
