/*
 * Wraps a MovableCheckBoxParam and exposes a selected set of its settings as attributed
 * properties, grouped by MovableControlsCategory, for editing in a property grid. Each getter
 * reads from the wrapped control and each setter writes straight back to it, so the exposer holds
 * no state of its own. The four language-text setters also recompute the control's displayed Text
 * from all four values and Globals.Langue. CloneExposer copies every property defined here, plus
 * the base AfterDone, onto another exposer of the same type through its setters, so the target
 * gets the same side effects.
 */
using RennoRio.MovableControls.Tools;

namespace RennoRio.MovableControls
{
    class CheckBoxPropExposer : PropExposer
    {
        /// <summary>
        /// Kept with its concrete type so checkbox-specific members such as TextF, Source and
        /// Niveau are reachable; the base constructor receives the same object.
        /// </summary>
        MovableCheckBoxParam control;

        public CheckBoxPropExposer(MovableCheckBoxParam checkbox) : base(checkbox) 
        {
            control = checkbox;
        }

        [System.ComponentModel.DefaultValue("Nouveau")]
        [System.ComponentModel.Description("Text FR")]
        [MovableControlsCategory("Appearance")]
        public string TextF
        {
            get
            { return control.TextF; }
            set 
            {
                // The new text is stored before Text is rebuilt, because the next line reads TextF
                // back from the control; reversing the two lines would display the old value.
                control.TextF = MercatorApi.Api.IsNull(value, "");
                // Passes the current language and all four texts to Iif_langue, so editing a
                // language other than the active one still refreshes Text with the same result.
                control.Text = MercatorApi.Api.Iif_langue(Globals.Langue, TextD, TextE, TextN, TextF);
            }
        }

        [System.ComponentModel.Description("Text NL")]
        [System.ComponentModel.DefaultValue("Nieuw")]
        [MovableControlsCategory("Appearance")]
        public string TextN
        {
            get
            { return control.TextN; }
            set
            {
                control.TextN = MercatorApi.Api.IsNull(value, "");
                control.Text = MercatorApi.Api.Iif_langue(Globals.Langue, TextD, TextE, TextN, TextF);
            }
        }

        [System.ComponentModel.Description("Text EN")]
        [System.ComponentModel.DefaultValue("New")]
        [MovableControlsCategory("Appearance")]
        public string TextE
        {
            get
            { return control.TextE; }
            set
            {
                control.TextE = MercatorApi.Api.IsNull(value, "");
                control.Text = MercatorApi.Api.Iif_langue(Globals.Langue, TextD, TextE, TextN, TextF);
            }
        }

        [System.ComponentModel.Description("Text DE")]
        [System.ComponentModel.DefaultValue("Neu")]
        [MovableControlsCategory("Appearance")]
        public string TextD
        {
            get
            { return control.TextD; }
            set
            {
                control.TextD = MercatorApi.Api.IsNull(value, "");
                control.Text = MercatorApi.Api.Iif_langue(Globals.Langue, TextD, TextE, TextN, TextF);
            }
        }

        /// <summary>
        /// Control coordinate relative to parent's
        /// </summary>
        [System.ComponentModel.Description("Location")]
        [MovableControlsCategory("Layout")]
        public System.Drawing.Point Location
        {
            get { return control.Location; }
            set { control.Location = value; }
        }

        [System.ComponentModel.Description("Anchor")]
        [MovableControlsCategory("Layout")]
        [System.ComponentModel.DefaultValue(System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Top)]
        public System.Windows.Forms.AnchorStyles Anchor
        {
            get { return control.Anchor; }
            set { control.Anchor = value; }
        }

        [System.ComponentModel.Description("Font")]
        [MovableControlsCategory("Appearance")]
        [System.ComponentModel.DefaultValue("Microsoft Sans Serif; 8,25pt")]
        public System.Drawing.Font Font
        {
            get { return control.Font; }
            set { control.Font = value; }
        }

        /// <summary>
        /// Maps to the control's TextColor property rather than its ForeColor.
        /// </summary>
        [System.ComponentModel.Description("ForeColor")]
        [MovableControlsCategory("Appearance")]
        public System.Drawing.Color ForeColor
        {
            get { return control.TextColor; }
            set { control.TextColor = value;
            // Forces a repaint so the new colour appears without waiting for another redraw.
            control.Invalidate();
            }
        }

        /// <summary>
        /// The custom converter supplies the values the grid offers for Source; the setter repaints
        /// because the shown value may depend on it.
        /// </summary>
        [System.ComponentModel.TypeConverter(typeof(PropertyGridFieldBoolConverter))]
        [MovableControlsCategory("Data")]
        public string Source
        {
            get { return control.Source; }
            set { control.Source = MercatorApi.Api.IsNull(value, ""); control.Invalidate(); }
        }

        // Niveau Hide
        [System.ComponentModel.Description("Niveau Hide")]
        [DevComponents.DotNetBar.PropertyIntegerEditor(0, 99)]
        [MovableControlsCategory("Behavior")]
        public int Niveau
        {
            get { return control.Niveau; }
            set { control.Niveau = value; }
        }

        [MovableControlsCategory("Behavior")]
        [System.ComponentModel.Description("Niveau Modify")]
        [DevComponents.DotNetBar.PropertyIntegerEditor(0, 99)]
        public int Niveau2
        {
            get { return control.Niveau2; }
            set { control.Niveau2 = value; }
        }

        /// <summary>
        /// The Hide and Modify pairs are plain pass-throughs; only the string ones route their
        /// value through IsNull before storing it.
        /// </summary>
        [System.ComponentModel.Description("Department Hide")]
        [MovableControlsCategory("Behavior")]
        public string Dept
        {
            get { return control.Dept; }
            set { control.Dept = MercatorApi.Api.IsNull(value, ""); }
        }

        [MovableControlsCategory("Behavior")]
        [System.ComponentModel.Description("Department Modify")]
        public string Dept2
        {
            get { return control.Dept2; }
            set { control.Dept2 = MercatorApi.Api.IsNull(value, ""); }
        }

        [System.ComponentModel.Description("TabIndex")]
        [MovableControlsCategory("Behavior")]
        public int TabIndex
        {
            get
            {
                return this.control.TabIndex;
            }
            set
            {
                control.TabIndex = value;
                // When the parent implements the movable-control container interface, its
                // MaxTabIndex only ever grows. For example, with MaxTabIndex at 5, setting 8
                // raises it to 8, while setting 3 leaves it at 5. An unparented control only
                // stores the value.
                if (control.Parent != null)
                {
                    if (control.Parent is RennoRio.MovableControls.Interfaces.IContainerForMovableControls)
                    {
                        RennoRio.MovableControls.Interfaces.IContainerForMovableControls container = (RennoRio.MovableControls.Interfaces.IContainerForMovableControls)control.Parent;
                        if (value > container.MaxTabIndex)
                            container.MaxTabIndex = value;
                    }
                }
            }
        }

        [System.ComponentModel.Description("ExecScript")]
        [MovableControlsCategory("Behavior")]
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

        [System.ComponentModel.Description("EnterStop")]
        [System.ComponentModel.DefaultValue(false)]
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

        /// <summary>
        /// The cast throws InvalidCastException if the target is a different PropExposer subclass.
        /// Going through the target's setters rather than its fields makes the copy rebuild Text,
        /// repaint, and update the target parent's MaxTabIndex.
        /// </summary>
        internal override void CloneExposer(PropExposer targetBaseExposer)
        {
            CheckBoxPropExposer targetExposer = (CheckBoxPropExposer)targetBaseExposer;
            targetExposer.TextF = TextF;
            targetExposer.TextN = TextN;
            targetExposer.TextE = TextE;
            targetExposer.TextD = TextD;
            targetExposer.Location = Location;
            targetExposer.Anchor = Anchor;
            targetExposer.ForeColor = ForeColor;
            targetExposer.Font = Font;
            targetExposer.Niveau = Niveau;
            targetExposer.Niveau2 = Niveau2;
            targetExposer.Dept = Dept;
            targetExposer.Dept2 = Dept2;
            targetExposer.ExecScript = ExecScript;
            targetExposer.Source = Source;
            // Because this goes through the target's setter, a target already placed in a
            // container also raises that container's MaxTabIndex to this value.
            targetExposer.TabIndex = TabIndex;
            targetExposer.EnterStop = EnterStop;
            // AfterDone comes from the base class and is copied last, after all the
            // checkbox-specific values.
            targetExposer.AfterDone = AfterDone;
        }
    }
}
