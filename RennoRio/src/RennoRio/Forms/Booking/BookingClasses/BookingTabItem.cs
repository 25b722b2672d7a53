/*
 * Connects a tab of the booking form to its page and, in Param mode, to an exposer through which
 * the tab's settings are edited in the property grid. BookingTabItem links itself and its page to
 * each other when it is built. On a click it selects itself, then either hands its exposer to the
 * shared MovableStatic property grid (Param mode) or focuses the page's first control.
 * BookingTabItemExposer keeps every edited value in the tab item's own fields, so the tab item
 * holds all the state. Some setters also push a change straight to the tab text, the page color or
 * the grid's ignored properties.
 */
namespace RennoRio.Forms.Booking.BookingClasses
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    using DevComponents.DotNetBar;

    using MercatorApi;
    using RennoRio.MovableControls.Interfaces;
    using RennoRio.MovableControls.Tools;

    using Padding = System.Windows.Forms.Padding;
    using FlowDirection = RennoRio.FlowDirection;

    /// <summary>
    /// Tab item whose click behaviour depends on the booking form mode fixed at construction;
    /// AttachedControl is also exposed through IMovableTabItem as a plain Control.
    /// </summary>
    [DesignerCategory("")]
    public class BookingTabItem : MovableTabItem, IMovableTabItem
    {
        /// <summary>
        /// Only created in Param mode and stays null otherwise, so only Param-mode code paths may
        /// read it.
        /// </summary>
        private BookingTabItemExposer _tabItemExposer;
        /// <summary>
        /// Read-only after construction; it decides both what is built here and what a click does.
        /// </summary>
        private readonly BookingFormMode _mode;

        /// <summary>
        /// The page must be either a BookingPage or a MovablePageFlow, since anything else fails
        /// the cast in the else branch.
        /// </summary>
        public BookingTabItem(IContainer container, IMovableTabPage page, BookingFormMode mode) : base(container)
        {
            _mode = mode;
            _page = page;

            // Gives the page a back-reference to this tab, so the link runs both ways before the
            // page becomes the attached control.
            if (_page is BookingPage)
            {
                ((BookingPage)_page)._tabItem = this;
            }
            else
            {
                ((MovablePageFlow)_page)._tabItem = this;
            }

            AttachedControl = (Control)page;

            // The exposer and the undo/redo lists exist only in Param mode, which keeps the other
            // modes from allocating editing state they never use.
            if (mode == BookingFormMode.Param)
            {
                _tabItemExposer = new BookingTabItemExposer(this);
                _listUndo = new System.Collections.Generic.List<UndoRedoBase>();
                _listRedo = new System.Collections.Generic.List<UndoRedoBase>();
            }

            // Subscribed last, so by the time any click arrives the page link and the
            // mode-specific objects are already in place.
            Click += OnClicked;
        }

        /// <summary>
        /// Selects this tab even when the click came without a selection change, then runs the
        /// mode-specific action.
        /// </summary>
        private void OnClicked(object sender, EventArgs e)
        {
            TabStrip tabStrip = Parent;

            if (tabStrip.SelectedTab != this)
            {
                tabStrip.SelectedTab = this;
            }

            if (_mode == BookingFormMode.Param)
            {
                // Clears any single or multiple selection before the exposer is assigned, but only
                // when a grid exists.
                if (MovableStatic.PropertyGrid != null)
                {
                    MovableStatic.PropertyGridSelectedObject = null;
                    MovableStatic.PropertyGridSelectedObjects = null;
                }

                // Edits made in the grid now go through the exposer into this tab item's fields.
                MovableStatic.PropertyGridSelectedObject = _tabItemExposer;
            }

            // Outside Param mode the click only moves keyboard focus into the page.
            if (_mode != BookingFormMode.Param)
            {
                _page.FocusFirstControl();
            }
        }

        /// <summary>
        /// Explicit interface implementation that returns the inherited AttachedControl, which the
        /// constructor set to the page.
        /// </summary>
        Control IMovableTabItem.AttachedControl
        {
            get { return AttachedControl; }
        }
    }

    /// <summary>
    /// Property-grid facade over one BookingTabItem; every getter and setter reads or writes the
    /// wrapped item, so the exposer keeps no state of its own.
    /// </summary>
    internal class BookingTabItemExposer : PropExposer, ITabItemExposer
    {
        private BookingTabItem _bookingTabItem;

        public BookingTabItemExposer(BookingTabItem bookingTabItem) : base(bookingTabItem)
        {
            _bookingTabItem = bookingTabItem;
        }

        [DefaultValue("")]
        [Description("Text FR")]
        [MovableControlsCategory("Appearance")] 
        public string TextF
        {
            get 
            {
                return _bookingTabItem._textF; 
            }
            set
            {
                // The field is stored first, so the getter call below already sees the new value
                // when the text is recomputed.
                _bookingTabItem._textF = value;

                // Rebuilds the visible tab text from all four language texts using Globals.Langue,
                // so editing any one of them refreshes the label.
                _bookingTabItem.Text = Api.Iif_langue(Globals.Langue, TextD, TextE, TextN, TextF); 
            }
        }

        [DefaultValue("")]
        [Description("Text NL")]
        [MovableControlsCategory("Appearance")]
        public string TextN
        {
            get 
            {
                return _bookingTabItem._textN; 
            }
            set
            {
                _bookingTabItem._textN = value;

                _bookingTabItem.Text = Api.Iif_langue(Globals.Langue, TextD, TextE, TextN, TextF);
            }
        }

        [DefaultValue("")]
        [Description("Text EN")]
        [MovableControlsCategory("Appearance")]
        public string TextE
        {
            get 
            {
                return _bookingTabItem._textE; 
            }
            set
            {
                _bookingTabItem._textE = value;

                _bookingTabItem.Text = Api.Iif_langue(Globals.Langue, TextD, TextE, TextN, TextF);
            }
        }

        [DefaultValue("")]
        [Description("Text DE")]
        [MovableControlsCategory("Appearance")]
        public string TextD
        {
            get 
            {
                return _bookingTabItem._textD; 
            }
            set
            {
                _bookingTabItem._textD = value;

                _bookingTabItem.Text = Api.Iif_langue(Globals.Langue, TextD, TextE, TextN, TextF); 
            }
        }

        /// <summary>
        /// The 0 to 99 range applies only to the grid's editor; the setter itself stores any
        /// integer.
        /// </summary>
        [Description("Niveau Hide")]
        [MovableControlsCategory("Behavior")]
        [global::DevComponents.DotNetBar.PropertyIntegerEditor(0, 99)]
        public int Niveau
        {
             get 
            {
                return _bookingTabItem._niveau; 
            }
             set
            {
                _bookingTabItem._niveau = value;
            }
        }

        [MovableControlsCategory("Behavior")]
        [Description("Department Hide")]
        public string Dept
        {
            get 
            {
                return _bookingTabItem._dept;
            }
            set
            {
                _bookingTabItem._dept = value;
            }
        }

        [Description("Accounting Rights Required")]
        [MovableControlsCategory("Behavior")]
        public bool RequireCompta
        {
            get 
            {
                return _bookingTabItem._requireAccounting;
            }
            set
            {
                _bookingTabItem._requireAccounting = value;
            }
        }

        [Description("Gescom Rights Required")]
        [MovableControlsCategory("Behavior")]
        public bool RequireGescom
        {
            get 
            {
                return _bookingTabItem._requireGescom; 
            }
            set
            {
                _bookingTabItem._requireGescom = value;
            }
        }

        [Description("Tab background color")]
        [MovableControlsCategory("Layout")]
        [DefaultValue(eTabItemColor.Default)]
        public eTabItemColor TabColor
        {
            get
            {
                return _bookingTabItem.PredefinedColor;
            }

            set
            {
                // Page coloring follows only when PageColoredAsTab is on; otherwise only the tab's
                // own color changes.
                _bookingTabItem.PredefinedColor = value;

                if (_bookingTabItem._pageColoredAsTab)
                {
                    if (value == eTabItemColor.Default)
                    {
                        _bookingTabItem.Page.BackColor = Globals.FormBackColorValue;
                    }
                    else
                    {
                        Color backColor, borderColor;
                        // Only the border color is used for the page; the back color output is
                        // discarded.
                        TabColorScheme.GetPredefinedColors(value, out backColor, out borderColor);
                        _bookingTabItem.Page.BackColor = borderColor;
                    }
                }
            }
        }

        [Description("Indicates that the page should have the same background color as the tab")]
        [DefaultValue(false)]
        [MovableControlsCategory("Layout")]
        public bool PageColoredAsTab
        {
            get
            {
                return _bookingTabItem._pageColoredAsTab;
            }

            // Uses the same color rule as TabColor, so both setters must change together; for
            // example, turning this on while the tab color is Default gives the page
            // Globals.FormBackColorValue.
            set 
            {
                _bookingTabItem._pageColoredAsTab = value;

                if (value)
                {
                    if (_bookingTabItem.PredefinedColor == eTabItemColor.Default)
                    {
                        _bookingTabItem.Page.BackColor = Globals.FormBackColorValue;
                    }
                    else
                    {
                        Color backColor, borderColor;
                        TabColorScheme.GetPredefinedColors(_bookingTabItem.PredefinedColor, out backColor, out borderColor);
                        _bookingTabItem.Page.BackColor = borderColor;
                    }
                }
                else
                {
                    // Turning the option off always returns the page to the form's background
                    // color, whatever the tab color is.
                    _bookingTabItem.Page.BackColor = Globals.FormBackColorValue;
                }
            }
        }

        [Description("AutoScroll")]
        [DefaultValue(false)]
        [MovableControlsCategory("Layout")]
        public bool AutoScroll
        {
            get
            {
                return _bookingTabItem._autoScroll;
            }

            set
            {
                _bookingTabItem._autoScroll = value;
            }
        }

        [Description("Padding when FlowDirection is used")]
        [MovableControlsCategory("Layout")]
        public Padding Padding
        {
            get
            {
                return _bookingTabItem._padding;
            }

            set
            {
                _bookingTabItem._padding = value;
            }
        }

        [Description("FlowDirection")]
        [MovableControlsCategory("Layout")]
        [DefaultValue(FlowDirection.Inactive)]
        public FlowDirection FlowDirection
        {
            get
            {
                return _bookingTabItem.FlowDirection;
            }

            set
            {
                // When Globals.MercatorVersion is below 870 the requested value is ignored and the
                // flow is forced to Inactive, which also leaves the grid's ignored properties
                // untouched.
                if (Globals.MercatorVersion < 870)
                {
                    _bookingTabItem.FlowDirection = FlowDirection.Inactive;
                }
                else
                {
                    _bookingTabItem.FlowDirection = value;

                    // Inactive resets padding to zero through this exposer's Padding setter and
                    // hides Padding from the grid; this path expects MovableStatic.PropertyGrid to
                    // be set.
                    if (value == FlowDirection.Inactive)
                    {
                        Padding = new Padding();

                        // The containment check keeps "Padding" from being added twice when
                        // Inactive is set again.
                        if (!Api.StringArrayContains(MovableStatic.PropertyGrid.IgnoredProperties, "Padding"))
                        {
                            MovableStatic.PropertyGrid.IgnoredProperties = Api.StringArrayAdd(MovableStatic.PropertyGrid.IgnoredProperties, "Padding");
                        }
                    }
                    else if (Api.StringArrayContains(MovableStatic.PropertyGrid.IgnoredProperties, "Padding"))
                    {
                        // Any active direction makes Padding editable again by removing it from
                        // the ignored list.
                        MovableStatic.PropertyGrid.IgnoredProperties = Api.StringArrayRemove(MovableStatic.PropertyGrid.IgnoredProperties, "Padding");
                    }
                }
            }
        }

        /// <summary>
        /// Always throws an ApplicationException, so this exposer cannot be copied through the base
        /// class's clone path.
        /// </summary>
        internal override void CloneExposer(PropExposer targetBaseExposer)
        {
            throw new ApplicationException("not used");
        }
    }
}
