/*
 * Exposes the settings of a MovableGridParam to a property grid by wrapping it in a PropExposer
 * subclass whose properties read and write straight through to the wrapped grid. The properties
 * offer two competing ways to define the grid. A non-empty StandardGridId clears SqlQuery, forces
 * Visibility to Always and blanks the four texts, while a non-empty text or a non-Always
 * visibility clears StandardGridId. Each such cross-change is followed by UpdatePropertyValue on
 * the shared MovableStatic.PropertyGrid so the affected row redraws, and the setters involved
 * repaint the grid through Invalidate. CloneExposer copies every setting onto another exposer
 * through these same setters, so the same rules apply there.
 */
using System.Text;
using System.Drawing;
using System.ComponentModel;
using RennoRio.MovableControls.Interfaces;
using RennoRio.MovableControls.Tools;
using System.Drawing.Design;
using System.Windows.Forms;

namespace RennoRio.MovableControls
{
    /// <summary>
    /// Wrapper whose public properties are the entries the property grid shows; the attributes on
    /// each one set its category, description, editor or converter.
    /// </summary>
    class GridPropExposer : PropExposer
    {
        /// <summary>
        /// Typed reference to the wrapped grid, kept alongside the one handed to the base exposer;
        /// every property below dereferences it.
        /// </summary>
        private MovableGridParam control;

        /// <summary>
        /// Chains to the grid constructor with a null grid, so control starts out null.
        /// </summary>
        public GridPropExposer()
            : this(null)
        {
        }

        public GridPropExposer(MovableGridParam grid) : base(grid)
        {
            this.control = grid;
        }

        [MovableControlsCategory("Layout"), Description("Size")]
        public Size Size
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

        [MovableControlsCategory("Layout"), Description("Location")]
        public Point Location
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

        [Description("Anchor"), MovableControlsCategory("Layout"), DefaultValue(typeof(AnchorStyles), "Top, Left")]
        public AnchorStyles Anchor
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

        /// <summary>
        /// The 0 to 99 range exists only in the editor attribute; the setter itself passes any int
        /// through unchanged.
        /// </summary>
        [DevComponents.DotNetBar.PropertyIntegerEditor(0, 99), Description("Niveau Hide"), MovableControlsCategory("Behavior")]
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

        [Description("Niveau Modify"), DevComponents.DotNetBar.PropertyIntegerEditor(0, 99), MovableControlsCategory("Behavior")]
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

        [Description("Department Hide"), MovableControlsCategory("Behavior")]
        public string Dept
        {
            get
            {
                return this.control.Dept;
            }
            set
            {
                // The incoming value goes through IsNull with an empty-string fallback before it
                // is stored; the other string setters here follow the same pattern.
                this.control.Dept = MercatorApi.Api.IsNull(value, "");
            }
        }

        [MovableControlsCategory("Behavior"), Description("Department Modify")]
        public string Dept2
        {
            get
            {
                return this.control.Dept2;
            }
            set
            {
                this.control.Dept2 = MercatorApi.Api.IsNull(value, "");
            }
        }

        [MovableControlsCategory("Behavior"), Description("TabIndex")]
        public int TabIndex
        {
            get
            {
                return this.control.TabIndex;
            }
            set
            {
                this.control.TabIndex = value;

                // Raises the parent's MaxTabIndex to the new value but never lowers it: with
                // MaxTabIndex 5, setting 8 makes it 8, and a later 3 leaves it at 8. A parent that
                // does not implement IContainerForMovableControls is left untouched.
                if (this.control.Parent != null && this.control.Parent is IContainerForMovableControls )
                {
                        IContainerForMovableControls t = this.control.Parent as IContainerForMovableControls;

                        if (value > t.MaxTabIndex)
                        {
                            t.MaxTabIndex = value;
                        }
                }
            }
        }

        [DefaultValue(GridVisibilityEnum.Always), MovableControlsCategory("Behavior"), Description("Visibility")]
        public GridVisibilityEnum Visibility
        {
            // While a standard grid id is set, this reports Always whatever the control has
            // stored.
            get
            {
                if (StandardGridId != "")
                    return GridVisibilityEnum.Always;

                return this.control.Visibility;
            }
            set
            {
                // Below version 850 any requested value is replaced by Always, and the setter
                // returns before the id logic and Invalidate run.
                if (Globals.VersionNumber < 850)
                {
                    this.control.Visibility = GridVisibilityEnum.Always;
                    return;
                }

                this.control.Visibility = value;

                // A conditional visibility cannot coexist with a standard grid, so the id is
                // cleared and its row refreshed. Assigning Always leaves the id alone, which lets
                // the StandardGridId setter assign Always without looping back here.
                if (value != GridVisibilityEnum.Always)
                {
                    this.StandardGridId = "";

                    MovableStatic.PropertyGrid.UpdatePropertyValue(StringTable.StringPool.GetString(1812132));
                }

                this.control.Invalidate();
            }
        }

        [TypeConverter(typeof(PropertyGridStandardGridId)), MovableControlsCategory("Data")]
        public string StandardGridId
        {
            get
            {
                return this.control.StandardGridId;
            }
            set
            {
                this.control.StandardGridId = value;

                // The check reads back through the getter after storing the value. Each related
                // property is then reset and its row refreshed by name. None of the nested setters
                // loops back: SqlQuery sees the id already set, Visibility receives Always, and
                // the texts receive empty strings, none of which clears the id.
                if (this.StandardGridId != "")
                {
                    // only one way to specify the query
                    this.SqlQuery = "";
                    MovableStatic.PropertyGrid.UpdatePropertyValue(StringTable.StringPool.GetString(1786817));

                    this.Visibility = GridVisibilityEnum.Always;
                    MovableStatic.PropertyGrid.UpdatePropertyValue(StringTable.StringPool.GetString(1395698));

                    this.TextF = "";
                    MovableStatic.PropertyGrid.UpdatePropertyValue(StringTable.StringPool.GetString(1812161));

                    this.TextN = "";
                    MovableStatic.PropertyGrid.UpdatePropertyValue(StringTable.StringPool.GetString(1812172));

                    this.TextE = "";
                    MovableStatic.PropertyGrid.UpdatePropertyValue(StringTable.StringPool.GetString(1812183));

                    this.TextD = "";
                    MovableStatic.PropertyGrid.UpdatePropertyValue(StringTable.StringPool.GetString(1812194));
                }

                this.control.Invalidate();
            }
        }

        [MovableControlsCategory("Data"), Description("SqlQuery"),
        Editor(typeof(PropertyGridSqlEditor), typeof(UITypeEditor))]
        public string SqlQuery
        {
            get
            {
                // Reports an empty query while a standard id is set, hiding whatever query the
                // control still holds.
                if (this.StandardGridId != "")
                    return "";
                
                return this.control.SqlQuery;
            }
            set
            {
                // With a standard id present, the incoming query is discarded, the stored one is
                // blanked, and Visibility is reasserted as Always.
                if (this.StandardGridId != "")
                {
                    // only one way to specify the query
                    this.control.SqlQuery = "";
                    this.Visibility = GridVisibilityEnum.Always;
                }
                else
                    this.control.SqlQuery = MercatorApi.Api.IsNull(value, "");

                this.control.Invalidate();
            }
        }

        [MovableControlsCategory("Data"), Description("TableToUpdate")]
        public string TableToUpdate
        {
            get
            {
                if (this.StandardGridId != "")
                    return "";

                return this.control.TableToUpdate;
            }
            set
            {
                // As with SqlQuery, a standard id blanks the table and discards the incoming name.
                if (this.StandardGridId != "")
                {
                    this.control.TableToUpdate = "";
                }
                else
                    this.control.TableToUpdate = MercatorApi.Api.IsNull(value, "");
            }
        }

        [MovableControlsCategory("Appearance"), Description("Text FR")]
        public string TextF
        {
            get
            {
                return this.control.TextF;
            }
            set
            {
                // Below version 850 both the stored text and the displayed Text are blanked
                // whatever the value, and the setter returns before Invalidate.
                if (Globals.VersionNumber < 850)
                {
                    this.control.TextF = "";
                    this.control.Text = "";
                    return;
                }

                this.control.TextF = MercatorApi.Api.IsNull(value, "");
                // Text is recomputed after storing, so Iif_langue receives the new TextF together
                // with the other three stored texts and Globals.Langue.
                this.control.Text = MercatorApi.Api.Iif_langue(Globals.Langue, this.TextD, this.TextE, this.TextN, this.TextF);
                // Only a non-empty text clears StandardGridId. Empty strings, such as those the
                // StandardGridId setter assigns, leave the id in place, and this is what prevents
                // the two setters from recursing into each other.
                if (!string.IsNullOrEmpty(value))
                {
                    this.StandardGridId = "";
                    MovableStatic.PropertyGrid.UpdatePropertyValue(StringTable.StringPool.GetString(1812132));
                }

                this.control.Invalidate();
            }
        }

        [MovableControlsCategory("Appearance"), Description("Text NL")]
        public string TextN
        {
            get
            {
                return this.control.TextN;
            }
            set
            {
                if (Globals.VersionNumber < 850)
                {
                    this.control.TextN = "";
                    this.control.Text = "";
                    return;
                }

                // Same flow as TextF: store the value, recompute Text from all four texts, and
                // clear any standard id when the value is non-empty.
                this.control.TextN = MercatorApi.Api.IsNull(value, "");
                this.control.Text = MercatorApi.Api.Iif_langue(Globals.Langue, this.TextD, this.TextE, this.TextN, this.TextF);
                if (!string.IsNullOrEmpty(value))
                {
                    this.StandardGridId = "";
                    MovableStatic.PropertyGrid.UpdatePropertyValue(StringTable.StringPool.GetString(1812132));
                }

                this.control.Invalidate();
            }
        }

        [Description("Text EN"), MovableControlsCategory("Appearance")]
        public string TextE
        {
            get
            {
                return this.control.TextE;
            }
            set
            {
                if (Globals.VersionNumber < 850)
                {
                    this.control.TextE = "";
                    this.control.Text = "";
                    return;
                }

                // Same flow as TextF, applied to the English text.
                this.control.TextE = MercatorApi.Api.IsNull(value, "");
                this.control.Text = MercatorApi.Api.Iif_langue(Globals.Langue, this.TextD, this.TextE, this.TextN, this.TextF);
                if (!string.IsNullOrEmpty(value))
                {
                    this.StandardGridId = "";
                    MovableStatic.PropertyGrid.UpdatePropertyValue(StringTable.StringPool.GetString(1812132));
                }

                this.control.Invalidate();
            }
        }

        [Description("Text DE"), MovableControlsCategory("Appearance")]
        public string TextD
        {
            get
            {
                return this.control.TextD;
            }
            set
            {
                if (Globals.VersionNumber < 850)
                {
                    this.control.TextD = "";
                    this.control.Text = "";
                    return;
                }

                // Same flow as TextF, applied to the German text.
                this.control.TextD = MercatorApi.Api.IsNull(value, "");
                this.control.Text = MercatorApi.Api.Iif_langue(Globals.Langue, this.TextD, this.TextE, this.TextN, this.TextF);
                if (!string.IsNullOrEmpty(value))
                {
                    this.StandardGridId = "";
                    MovableStatic.PropertyGrid.UpdatePropertyValue(StringTable.StringPool.GetString(1812132));
                }

                this.control.Invalidate();
            }
        }

        internal override void CloneExposer(PropExposer targetBaseExposer)
        {
            // The cast throws InvalidCastException if the target is not a GridPropExposer.
            GridPropExposer targetExposer = (GridPropExposer)targetBaseExposer;
            targetExposer.Size = this.Size;
            targetExposer.Location = this.Location;
            targetExposer.Anchor = this.Anchor;
            // SqlQuery is copied before StandardGridId. When the source has an id, its getter
            // hands over an empty query, and the id setter then blanks the target's query again
            // anyway.
            targetExposer.SqlQuery = this.SqlQuery;
            targetExposer.StandardGridId = this.StandardGridId;
            targetExposer.Niveau = this.Niveau;
            targetExposer.Niveau2 = this.Niveau2;
            targetExposer.Dept = this.Dept;
            targetExposer.Dept2 = this.Dept2;
            targetExposer.TableToUpdate = this.TableToUpdate;
            targetExposer.TabIndex = this.TabIndex;
            targetExposer.AfterDone = this.AfterDone;

            // Visibility and the texts are copied after the id, so their setters run against the
            // target's final id. With an id, the source reports Always and its texts were blanked
            // when the id was set, so the id survives. Without one, a non-Always visibility or a
            // non-empty text is applied normally.
            targetExposer.Visibility = this.Visibility;
            targetExposer.TextF = this.TextF;
            targetExposer.TextN = this.TextN;
            targetExposer.TextE = this.TextE;
            targetExposer.TextD = this.TextD;
        }
    }
}
