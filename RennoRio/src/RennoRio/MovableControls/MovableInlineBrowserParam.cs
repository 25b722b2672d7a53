/*
 * Defines a placeholder control for an inline browser parameter on a layout surface. It draws a
 * bordered rectangle with an embedded icon and its Source text. A control is created either by a
 * drop, through the constructor with true and then AfterDragDrop, or by loading a layout row.
 * Loading goes through AfterReadFromCtl, which calls AfterDragDrop first and then overwrites name,
 * bounds, anchor, tab index and the Niveau, Dept, Source and AfterDone fields. SaveToCtl is the
 * reverse path: it packs those same values into SQL parameters for a shared helper. The exposer
 * built in the constructor is what LinkToPropGrid hands to the property grid, and every IControl
 * member in the region below forwards to the inherited control member.
 */
using System;
using RennoRio._BaseClasses;
using System.Windows.Forms;
using RennoRio.Interfaces;
using RennoRio.MovableControls.Tools;
using System.Data.SqlClient;
using RennoRio.MovableControls.Interfaces;
using MercatorApi;
using System.Drawing;
using System.Reflection;
using MercatorConverter;
using System.ComponentModel;
using System.Data;
using System.IO;

namespace RennoRio.MovableControls
{
    /// <summary>
    /// The control is kept out of the designer toolbox and designer categories; it is created only
    /// by drop or by loading a layout.
    /// </summary>
    [DesignerCategory(""), ToolboxItem(false)]
    class MovableInlineBrowserParam : MercatorRectangle, IMovableControlParam, IMovableControlParamWithTabIndexGrip
    {
        /// <summary>
        /// TYPENAME follows the class name through nameof, but SaveToCtl writes the type tag as a
        /// literal string, so a rename would need both kept equal by hand.
        /// </summary>
        internal const string TYPENAME = nameof(MovableInlineBrowserParam);
        /// <summary>
        /// Stays null until AfterDragDrop runs in param mode, so any code reading MoverResizer
        /// outside param mode gets null.
        /// </summary>
        internal MoverResizer moverResizer = null;
        /// <summary>
        /// Set in the constructor on both the drop and the load path, so it is non-null after
        /// construction unless null is later assigned through the Exposer setter; casting null
        /// succeeds and stores null.
        /// </summary>
        internal InlineBrowserPropExposer exposer = null;
        /// <summary>
        /// Stays null unless AfterDragDrop runs in param mode while the shared grip collection
        /// exists.
        /// </summary>
        internal TabIndexGrip tabIndexGrip = null;

        /// <summary>
        /// AfterDone is loaded and saved alongside the layout but has no effect inside this class.
        /// </summary>
        internal bool   afterDone  = false;
        /// <summary>
        /// Niveau is the only one of the two level fields that takes part in loading and saving; it
        /// starts at 0 for a dropped control.
        /// </summary>
        internal int    Niveau     = 0;
        internal int    Niveau2    = 0;
        /// <summary>
        /// Dept starts as an empty string rather than null, so the Trim call in SaveToCtl works on
        /// a control that was dropped and never edited, as long as nothing assigns null to it.
        /// </summary>
        internal string Dept       = "";
        internal string Dept2      = "";
        /// <summary>
        /// Source is both painted by OnPaint and saved by SaveToCtl; with the empty default, a
        /// freshly dropped control shows only its icon.
        /// </summary>
        internal string Source     = "";

        /// <summary>
        /// The parameterless constructor builds the control as if it came from loading rather than
        /// from a drop, so no grid-link timer is started.
        /// </summary>
        public MovableInlineBrowserParam()
            : this(false)
        {
        }

        /// <summary>
        /// Both paths set colours, border, default size, exposer and context menu in the same
        /// order; fromDrop only decides whether the grid-link timer is started at the end.
        /// </summary>
        public MovableInlineBrowserParam(bool fromDrop)
        {
            // The placeholder does not accept drops itself; drops go to its container.
            this.AllowDrop = false;
            // System colours are used rather than fixed ones, so the placeholder follows the
            // user's Windows colour scheme.
            this.BackColor = SystemColors.Window;
            // ForeColor also becomes the brush colour for the Source text in OnPaint, so changing
            // it changes the text colour on the next paint.
            this.ForeColor = SystemColors.WindowText;

            // BorderColor comes from MercatorRectangle. It is not written by SaveToCtl, so every
            // loaded control gets this fixed value again rather than a saved one.
            this.BorderColor = Color.FromArgb(179, 199, 225);
            // Default size for a newly dropped control. A loaded control has its size overwritten
            // from the stored row.
            this.Size        = new Size(160,80);

            // The exposer is created before the context menu is added, so it already exists if a
            // menu action uses it.
            this.exposer = new InlineBrowserPropExposer(this);

            // Every instance gets the shared context menu, whether it was dropped or loaded from a
            // row.
            MovableStatic.AddContextMenu(this);

            if (fromDrop == true)
            {
                // This runs only for a control created by a drop. The one-shot timer defers
                // linking to the property grid until the constructor has returned and the control
                // has been placed. The local variable is never used again; the tick handler does
                // the work.
                TimerOneShot timer = new TimerOneShot(new EventHandler(this.timer_Tick));
            }
        }

        /// <summary>
        /// The public property and the internal field are the same storage, so code in this
        /// assembly may read or write either and see the same MoverResizer.
        /// </summary>
        public MoverResizer MoverResizer
        {
            get 
            {
                return this.moverResizer; 
            }
            set
            {
                this.moverResizer = value;  
            }
        }

        /// <summary>
        /// The property is typed as the general PropExposer for the interface, while the backing
        /// field keeps the specific InlineBrowserPropExposer type used by the constructor.
        /// </summary>
        public PropExposer Exposer
        {
            get
            {
                return this.exposer; 
            }
            set
            {
                // The setter casts, so assigning any PropExposer that is not an
                // InlineBrowserPropExposer throws InvalidCastException.
                this.exposer = (InlineBrowserPropExposer)value; 
            }
        }

        /// <summary>
        /// Same storage as the tabIndexGrip field; AfterDragDrop writes the field directly, and
        /// callers through the interface see that value here.
        /// </summary>
        public TabIndexGrip TabIndexGrip
        {
            get
            {
                return this.tabIndexGrip; 
            }
            set
            {
                this.tabIndexGrip = value; 
            }
        }

        /// <summary>
        /// AfterReadFromCtl writes this through the property setter and SaveToCtl reads it through
        /// the getter, so both paths go through the same field.
        /// </summary>
        public bool AfterDone
        {
            get
            {
                return this.afterDone;
            }
            set
            {
                this.afterDone = value;
            }
        }

        /// <summary>
        /// Attached only on the fromDrop path in the constructor, so controls created from a layout
        /// row are never linked to the grid by this handler.
        /// </summary>
        void timer_Tick(object sender, EventArgs e)
        {
            // Passes true so that the Shift key state is ignored when a dropped control is
            // selected automatically.
            this.LinkToPropGrid(true);
        }

        /// <summary>
        /// Shows this control's exposer in the property grid. The shared helper decides whether the
        /// Shift key state matters.
        /// </summary>
        public void LinkToPropGrid(bool ignoreShiftKey)
        {
            // Always passes the exposer created in the constructor, unless it has since been
            // replaced through the Exposer setter.
            MovableStatic.LinkToPropGrid(ignoreShiftKey, this.exposer);
        }

        /// <summary>
        /// Base painting runs first so the rectangle and border lie under the icon and the text.
        /// </summary>
        protected override void OnPaint (PaintEventArgs e)
        {
            base.OnPaint(e);

            // The name is the default namespace plus the file name, so it must match the embedded
            // icon resource exactly, or no stream is found.
            string resourceName = "RennoRio.MovableControls.MovableInlineBrowserParam.ico";
            // If the resource name does not match, GetManifestResourceStream returns null and
            // Image.FromStream throws, so every paint would fail. The icon is decoded again on
            // each paint, and both the stream and the image are disposed at the end of it.
            using (Stream s = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName))
            {
                // The icon is centred by offsetting 24 pixels each way, which centres a 48x48
                // image. For the default 160x80 size it is drawn at (56,16). On a control smaller
                // than 48 pixels the offset goes negative and the icon is clipped.
                using (Image icon = Image.FromStream(s))
                {
                    // Integer division rounds odd sizes down. For example, a width of 161 gives
                    // 161/2 = 80, and 80 - 24 = 56, the same x as for width 160.
                    e.Graphics.DrawImage(icon, new Point(this.Width / 2 - 24, this.Height / 2 - 24));
                }
            }

            // A new brush is created and disposed on each paint, so a change to ForeColor is
            // picked up on the next repaint without extra handling.
            using (SolidBrush foreBrush = new SolidBrush(this.ForeColor))
            {
                // Source is drawn at the top-left corner, at (4,3), over the icon. An empty Source
                // draws nothing, so the placeholder then shows only the icon.
                e.Graphics.DrawString(this.Source, this.Font, foreBrush, 4.0f, 3.0f);
            }
        }

        /// <summary>
        /// Called directly after a drop and indirectly by AfterReadFromCtl. IsParamMode decides
        /// whether the design-time helpers are attached; the name is replaced in both modes.
        /// </summary>
        public void AfterDragDrop(bool IsParamMode)
        {
            // Each drop gets a fresh generated name. When loading from the layout table,
            // AfterReadFromCtl replaces it with the stored name.
            this.Name = Api.Ident();

            // The mover/resizer and tab grip are created only in param (design) mode, so outside
            // it the control cannot be moved or resized.
            if (IsParamMode == true)
            {
                // A freshly dropped control starts at tab index 0 and has to be moved in the tab
                // order afterwards; a load replaces this with the stored value.
                this.TabIndex = 0;
                // A new MoverResizer is built on each call, and the field keeps only the latest
                // one.
                this.moverResizer = new MoverResizer(this);

                // A tab grip is added only when the shared grip collection exists, that is, while
                // tab-order editing is active.
                if (MovableStatic.tabIndexGrips != null)
                {
                    // The grip is built for this control only here, so a control created while the
                    // grip collection is null has no grip until code elsewhere sets TabIndexGrip.
                    this.tabIndexGrip = new TabIndexGrip(this); 
                }
            }
        }

        // IMovableControlParam description

        public void AfterReadFromCtl(DataRow dr, bool IsParamMode)
        {
            // AfterDragDrop must run first. It sets up the mover and tab grip and gives the
            // control a generated name. The stored Name assigned next replaces that generated
            // name, so swapping the order would lose the saved name.
            this.AfterDragDrop(IsParamMode);

            // Every column read here must exist in the row and be non-null. Convert.ToInt32 and
            // Convert.ToBoolean throw on DBNull.
            this.Name     = dr["Name"].ToString();
            // Location is relative to the parent's client area, matching the Location.X and
            // Location.Y values that SaveToCtl writes as LocationX and LocationY.
            this.Location = new Point(Convert.ToInt32(dr["LocationX"]), Convert.ToInt32(dr["LocationY"]));
            // These replace the 160x80 constructor default. For example, a row with Width 300 and
            // Height 120 makes OnPaint draw the icon at (300/2 - 24, 120/2 - 24) = (126, 36).
            this.Size     = new Size (Convert.ToInt32(dr["Width"]), Convert.ToInt32 (dr["Height"]));
            // Anchor is stored as text. This conversion must stay the inverse of FromAnchorStyles
            // used in SaveToCtl.
            this.Anchor   = MercatorConverter.StringConverter.ToAnchorStyles(dr["Anchor"].ToString());
            // This overwrites the TabIndex of 0 that AfterDragDrop set in param mode.
            this.TabIndex = Convert.ToInt32(dr["TabIndex"]);

            // Only Niveau and Dept are loaded from the row. Niveau2 and Dept2 keep their field
            // defaults.
            this.Niveau   = Convert.ToInt32(dr["Niveau"]);
            // ToString on DBNull gives an empty string, so a null Dept or Source column loads as
            // empty text instead of throwing, unlike the numeric and boolean columns.
            this.Dept     = dr["Dept"].ToString();
            // Assigning the Source field does not by itself trigger a repaint; the text appears
            // the next time the control is painted.
            this.Source   = dr["Source"].ToString();
            
            // Convert.ToBoolean accepts a bit column value directly and also parses the strings
            // "True" and "False". The value goes through the AfterDone property setter.
            this.AfterDone = Convert.ToBoolean(dr["AfterDone"]);
        }

        /// <summary>
        /// Writes this control's layout to the table, one parameter per column. The parameter names
        /// must match the SQL the shared helper runs.
        /// </summary>
        public bool SaveToCtl(string Module, string ParentName)
        {
            // The command is disposed as soon as the helper returns, so DoSqlCommandSaveToCtl must
            // finish all use of it before returning.
            using (SqlCommand myCommand = new SqlCommand())
            {
                // Module is saved with a leading dot, so any lookup of this layout must use the
                // same dotted form.
                SqlParameter myParm    = myCommand.Parameters.AddWithValue("@Module",    "." + Module);
                // Name is whatever AfterDragDrop generated or AfterReadFromCtl restored, unless it
                // was changed since. A renamed control is saved under its new name.
                SqlParameter myParm2   = myCommand.Parameters.AddWithValue("@Name",      this.Name);
                // This type tag is the class name. It has to match whatever maps stored rows back
                // to this control type.
                SqlParameter myParm3   = myCommand.Parameters.AddWithValue("@Type",      "MovableInlineBrowserParam");

                // AddWithValue infers the SQL type from the .NET value, so the integer values here
                // go as Int, the strings as NVarChar and AfterDone as Bit.
                SqlParameter myParmX  = myCommand.Parameters.AddWithValue("@LocationX",  this.Location.X);
                // Saved as two separate columns so that AfterReadFromCtl can rebuild the Point
                // from LocationX and LocationY.
                SqlParameter myParmY  = myCommand.Parameters.AddWithValue("@LocationY",  this.Location.Y);

                // Size.Width and Size.Height are read back as the Width and Height columns; both
                // include the border drawn by the base class.
                SqlParameter myParmWidth = myCommand.Parameters.AddWithValue("@Width",  this.Size.Width);
                SqlParameter myParmHeight = myCommand.Parameters.AddWithValue("@Height", this.Size.Height);

                SqlParameter myParm7  = myCommand.Parameters.AddWithValue("@Anchor",     MercatorConverter.StringConverter.FromAnchorStyles(this.Anchor));
                // Stores the current TabIndex, including any order set through the tab grips since
                // the control was dropped or loaded.
                SqlParameter myParm8  = myCommand.Parameters.AddWithValue("@TabIndex",   this.TabIndex);
                // ParentName comes from the caller, not from this.Parent. AfterReadFromCtl never
                // reads a ParentName column, so putting a loaded control back in its parent is up
                // to the code that loads the rows.
                SqlParameter myParm9  = myCommand.Parameters.AddWithValue("@ParentName", ParentName);

                // Only Niveau is saved; Niveau2 is neither written here nor read in
                // AfterReadFromCtl.
                SqlParameter myParm10 = myCommand.Parameters.AddWithValue("@Niveau",   this.Niveau );
                // Dept is trimmed on save but not on load, so a value read back is the trimmed
                // one.
                SqlParameter myParm11 = myCommand.Parameters.AddWithValue("@Dept",     this.Dept.Trim());
                // Source is saved untrimmed, exactly as it is shown in OnPaint.
                SqlParameter myParm12 = myCommand.Parameters.AddWithValue("@Source",   this.Source);

                // Read through the AfterDone property, so the saved value is whatever was last
                // loaded or set, with false for a new drop.
                SqlParameter myParm13 = myCommand.Parameters.AddWithValue("@AfterDone", this.AfterDone);

                // The command is built here without SQL text or a connection.
                // DoSqlCommandSaveToCtl receives it with every parameter filled in, and its result
                // is returned unchanged.
                return MovableStatic.DoSqlCommandSaveToCtl(myCommand);
            }
        }

        #region IControl members

        // IControl Members

        string RennoRio.Interfaces.IControl.AccessibleDefaultActionDescription
        {
            // These explicit implementations are visible only through an IControl reference. Each
            // one forwards to the inherited Control member, so calling through the interface
            // behaves exactly like calling on the control itself.
            get { return base.AccessibleDefaultActionDescription; }
            set { base.AccessibleDefaultActionDescription = value; }
        }

        string RennoRio.Interfaces.IControl.AccessibleDescription
        {
            get { return base.AccessibleDescription; }
            set { base.AccessibleDescription = value; }
        }

        string RennoRio.Interfaces.IControl.AccessibleName
        {
            get { return base.AccessibleName; }
            set { base.AccessibleName = value; }
        }

        AccessibleRole RennoRio.Interfaces.IControl.AccessibleRole
        {
            get { return base.AccessibleRole; }
            set { base.AccessibleRole = value; }
        }

        /// <summary>
        /// Bottom is read-only here as in Control; it equals Top plus Height, so it changes when
        /// the stored Height or LocationY is loaded.
        /// </summary>
        int RennoRio.Interfaces.IControl.Bottom
        {
            get { return base.Bottom; }
        }

        /// <summary>
        /// Event accessors attach handlers straight to the base event. A handler added through the
        /// interface can therefore be removed either through the interface or on the control.
        /// </summary>
        event EventHandler RennoRio.Interfaces.IControl.AutoSizeChanged
        {
            add { base.AutoSizeChanged += value; }
            remove { base.AutoSizeChanged -= value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.BackColorChanged
        {
            add { base.BackColorChanged += value; }
            remove { base.BackColorChanged -= value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.BackgroundImageChanged
        {
            add { base.BackgroundImageChanged += value; }
            remove { base.BackgroundImageChanged -= value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.BackgroundImageLayoutChanged
        {
            add { base.BackgroundImageLayoutChanged += value; }
            remove { base.BackgroundImageLayoutChanged -= value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.BindingContextChanged
        {
            add { base.BindingContextChanged += value; }
            remove { base.BindingContextChanged -= value; }
        }

        /// <summary>
        /// The interface exposes Bounds write-only; the setter forwards to
        /// base.Bounds.
        /// </summary>
        Rectangle RennoRio.Interfaces.IControl.Bounds
        {
            set { base.Bounds = value; }
        }

        bool RennoRio.Interfaces.IControl.CanFocus
        {
            get { return base.CanFocus; }
        }

        bool RennoRio.Interfaces.IControl.CanSelect
        {
            get { return base.CanSelect; }
        }

        bool RennoRio.Interfaces.IControl.Capture
        {
            get { return base.Capture; }
            set { base.Capture = value; }
        }

        bool RennoRio.Interfaces.IControl.CausesValidation
        {
            get { return base.CausesValidation; }
            set { base.CausesValidation = value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.CausesValidationChanged
        {
            add { base.CausesValidationChanged += value; }
            remove { base.CausesValidationChanged -= value; }
        }

        Rectangle RennoRio.Interfaces.IControl.ClientRectangle
        {
            get { return base.ClientRectangle; }
        }

        Size RennoRio.Interfaces.IControl.ClientSize
        {
            get { return base.ClientSize; }
            set { base.ClientSize = value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.ClientSizeChanged
        {
            add { base.ClientSizeChanged += value; }
            remove { base.ClientSizeChanged -= value; }
        }

        /// <summary>
        /// CompanyName, ProductName and ProductVersion are read-only and come from the assembly's
        /// metadata, not from the layout row.
        /// </summary>
        string  RennoRio.Interfaces.IControl.CompanyName
        {
            get { return base.CompanyName; }
        }

        bool RennoRio.Interfaces.IControl.ContainsFocus
        {
            get { return base.ContainsFocus; }
        }

        /// <summary>
        /// Returns the control's live child collection; changes through it affect the control
        /// directly.
        /// </summary>
        Control.ControlCollection  RennoRio.Interfaces.IControl.Controls
        {
            get { return base.Controls; }
        }

        event EventHandler RennoRio.Interfaces.IControl.ContextMenuChanged
        {
            add { base.ContextMenuChanged += value; }
            remove { base.ContextMenuChanged -= value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.ContextMenuStripChanged
        {
            add { base.ContextMenuStripChanged += value; }
            remove { base.ContextMenuStripChanged -= value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.CursorChanged
        {
            add { base.CursorChanged += value; }
            remove { base.CursorChanged -= value; }
        }

        event ControlEventHandler RennoRio.Interfaces.IControl.ControlAdded
        {
            add { base.ControlAdded += value; }
            remove { base.ControlAdded -= value; }
        }

        event ControlEventHandler RennoRio.Interfaces.IControl.ControlRemoved
        {
            add { base.ControlRemoved += value; }
            remove { base.ControlRemoved -= value; }
        }

        bool RennoRio.Interfaces.IControl.Created
        {
            get { return base.Created; }
        }

        /// <summary>
        /// Lets a caller holding only the interface check for disposal before using a control that
        /// may have been removed from the surface.
        /// </summary>
        bool RennoRio.Interfaces.IControl.IsDisposed
        {
            get { return base.IsDisposed; }
        }

        bool RennoRio.Interfaces.IControl.Disposing
        {
            get { return base.Disposing; }
        }

        /// <summary>
        /// AllowDrop is set to false in the constructor, so the drag events below are not raised on
        /// this control while it stays false.
        /// </summary>
        event DragEventHandler RennoRio.Interfaces.IControl.DragDrop
        {
            add { base.DragDrop += value; }
            remove { base.DragDrop -= value; }
        }

        event DragEventHandler RennoRio.Interfaces.IControl.DragEnter
        {
            add { base.DragEnter += value; }
            remove { base.DragEnter -= value; }
        }

        event DragEventHandler RennoRio.Interfaces.IControl.DragOver
        {
            add { base.DragOver += value; }
            remove { base.DragOver -= value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.DragLeave
        {
            add { base.DragLeave += value; }
            remove { base.DragLeave -= value; }
        }

        event GiveFeedbackEventHandler RennoRio.Interfaces.IControl.GiveFeedback
        {
            add { base.GiveFeedback += value; }
            remove { base.GiveFeedback -= value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.DockChanged
        {
            add { base.DockChanged += value; }
            remove { base.DockChanged -= value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.EnabledChanged
        {
            add { base.EnabledChanged += value; }
            remove { base.EnabledChanged -= value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.FontChanged
        {
            add { base.FontChanged += value; }
            remove { base.FontChanged -= value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.ForeColorChanged
        {
            add { base.ForeColorChanged += value; }
            remove { base.ForeColorChanged -= value; }
        }

        /// <summary>
        /// Enabled is not part of the saved layout, so a value set through the interface does not
        /// outlast a save and reload.
        /// </summary>
        bool RennoRio.Interfaces.IControl.Enabled
        {
            get { return base.Enabled; }
            set { base.Enabled = value; }
        }

        bool RennoRio.Interfaces.IControl.HasChildren
        {
            get { return base.HasChildren; }
        }

        /// <summary>
        /// Writing Height through the interface changes the value that SaveToCtl stores next and
        /// moves the icon centre that OnPaint computes.
        /// </summary>
        int RennoRio.Interfaces.IControl.Height
        {
            get { return base.Height; }
            set { base.Height = value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.HandleCreated
        {
            add { base.HandleCreated += value; }
            remove { base.HandleCreated -= value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.HandleDestroyed
        {
            add { base.HandleDestroyed += value; }
            remove { base.HandleDestroyed -= value; }
        }

        event HelpEventHandler RennoRio.Interfaces.IControl.HelpRequested
        {
            add { base.HelpRequested += value; }
            remove { base.HelpRequested -= value; }
        }

        event InvalidateEventHandler RennoRio.Interfaces.IControl.Invalidated
        {
            add { base.Invalidated += value; }
            remove { base.Invalidated -= value; }
        }

        bool RennoRio.Interfaces.IControl.IsHandleCreated
        {
            get { return base.IsHandleCreated; }
        }

        bool RennoRio.Interfaces.IControl.IsAccessible
        {
            get { return base.IsAccessible; }
            set { base.IsAccessible = value; }
        }

        bool RennoRio.Interfaces.IControl.IsMirrored
        {
            get { return base.IsMirrored; }
        }

        int RennoRio.Interfaces.IControl.Left
        {
            get { return base.Left; }
            set { base.Left = value; }
        }

        event LayoutEventHandler RennoRio.Interfaces.IControl.Layout
        {
            add { base.Layout += value; }
            remove { base.Layout -= value; }
        }

        /// <summary>
        /// Same property that AfterReadFromCtl sets from LocationX and LocationY, so moves made
        /// through the interface are what gets saved.
        /// </summary>
        Point RennoRio.Interfaces.IControl.Location
        {
            get { return base.Location; }
            set { base.Location = value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.LocationChanged
        {
            add { base.LocationChanged += value; }
            remove { base.LocationChanged -= value; }
        }

        Padding RennoRio.Interfaces.IControl.Margin
        {
            get { return base.Margin; }
            set { base.Margin = value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.MarginChanged
        {
            add { base.MarginChanged += value; }
            remove { base.MarginChanged -= value; }
        }

        string RennoRio.Interfaces.IControl.Name
        {
            get { return base.Name; }
            set { base.Name = value; }
        }

        Control RennoRio.Interfaces.IControl.Parent
        {
            get { return base.Parent; }
            set { base.Parent = value; }
        }

        string RennoRio.Interfaces.IControl.ProductName
        {
            get { return base.ProductName; }
        }

        string RennoRio.Interfaces.IControl.ProductVersion
        {
            get { return base.ProductVersion; }
        }

        bool RennoRio.Interfaces.IControl.RecreatingHandle
        {
            get { return base.RecreatingHandle; }
        }

        event EventHandler RennoRio.Interfaces.IControl.RegionChanged
        {
            add { base.RegionChanged += value; }
            remove { base.RegionChanged -= value; }
        }

        Region RennoRio.Interfaces.IControl.Region
        {
            get { return base.Region; }
            set { base.Region = value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.RightToLeftChanged
        {
            add { base.RightToLeftChanged += value; }
            remove { base.RightToLeftChanged -= value; }
        }

        int RennoRio.Interfaces.IControl.Right
        {
            get { return base.Right; }
        }

        /// <summary>
        /// Size set here replaces the constructor's 160x80 default and is what SaveToCtl writes as
        /// Width and Height.
        /// </summary>
        Size RennoRio.Interfaces.IControl.Size
        {
            get { return base.Size; }
            set { base.Size = value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.SizeChanged
        {
            add { base.SizeChanged += value; }
            remove { base.SizeChanged -= value; }
        }

        /// <summary>
        /// TabIndex written through the interface is what SaveToCtl stores and AfterReadFromCtl
        /// restores.
        /// </summary>
        int RennoRio.Interfaces.IControl.TabIndex
        {
            get { return base.TabIndex; }
            set { base.TabIndex = value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.TabIndexChanged
        {
            add { base.TabIndexChanged += value; }
            remove { base.TabIndexChanged -= value; }
        }

        bool RennoRio.Interfaces.IControl.TabStop
        {
            get { return base.TabStop; }
            set { base.TabStop = value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.TabStopChanged
        {
            add { base.TabStopChanged += value; }
            remove { base.TabStopChanged -= value; }
        }

        object RennoRio.Interfaces.IControl.Tag
        {
            get { return base.Tag; }
            set { base.Tag = value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.TextChanged
        {
            add { base.TextChanged += value; }
            remove { base.TextChanged -= value; }
        }

        int RennoRio.Interfaces.IControl.Top
        {
            get { return base.Top; }
            set { base.Top = value; }
        }

        Control RennoRio.Interfaces.IControl.TopLevelControl
        {
            get { return base.TopLevelControl; }
        }

        event UICuesEventHandler RennoRio.Interfaces.IControl.ChangeUICues
        {
            add { base.ChangeUICues += value; }
            remove { base.ChangeUICues -= value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.StyleChanged
        {
            add { base.StyleChanged += value; }
            remove { base.StyleChanged -= value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.SystemColorsChanged
        {
            add { base.SystemColorsChanged += value; }
            remove { base.SystemColorsChanged -= value; }
        }

        bool RennoRio.Interfaces.IControl.UseWaitCursor
        {
            get { return base.UseWaitCursor; }
            set { base.UseWaitCursor = value; }
        }

        /// <summary>
        /// Visible is not saved to the layout table, so a hidden control is shown again after a
        /// reload unless code elsewhere hides it.
        /// </summary>
        bool RennoRio.Interfaces.IControl.Visible
        {
            get { return base.Visible; }
            set { base.Visible = value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.VisibleChanged
        {
            add { base.VisibleChanged += value; }
            remove { base.VisibleChanged -= value; }
        }

        int RennoRio.Interfaces.IControl.Width
        {
            get { return base.Width; }
            set { base.Width = value; }
        }

        Size RennoRio.Interfaces.IControl.PreferredSize
        {
            get { return base.PreferredSize; }
        }

        Padding RennoRio.Interfaces.IControl.Padding
        {
            get { return base.Padding; }
            set { base.Padding = value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.PaddingChanged
        {
            add { base.PaddingChanged += value; }
            remove { base.PaddingChanged -= value; }
        }

        ImeMode RennoRio.Interfaces.IControl.ImeMode
        {
            get { return base.ImeMode; }
            set { base.ImeMode = value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.ImeModeChanged
        {
            add { base.ImeModeChanged += value; }
            remove { base.ImeModeChanged -= value; }
        }

        void RennoRio.Interfaces.IControl.ResetBindings()
        {
            base.ResetBindings();
        }

        IAsyncResult RennoRio.Interfaces.IControl.BeginInvoke(Delegate b)
        {
            // BeginInvoke queues the delegate on the control's UI thread and returns at once; the
            // control's handle must already exist.
            return  base.BeginInvoke(b);
        }

        void RennoRio.Interfaces.IControl.BringToFront()
        {
            base.BringToFront();
        }

        bool RennoRio.Interfaces.IControl.Contains(Control b)
        {
            return  base.Contains(b);
        }

        /// <summary>
        /// CreateGraphics returns a new Graphics object that the caller owns and has to dispose.
        /// </summary>
        Graphics RennoRio.Interfaces.IControl.CreateGraphics()
        {
            return  base.CreateGraphics();
        }

        void RennoRio.Interfaces.IControl.CreateControl()
        {
            base.CreateControl();
        }

        DragDropEffects RennoRio.Interfaces.IControl.DoDragDrop(Object b, DragDropEffects c)
        {
            return  base.DoDragDrop(b, c);
        }

        /// <summary>
        /// DrawToBitmap renders the control through its painting path, so the bitmap includes
        /// whatever OnPaint draws.
        /// </summary>
        void RennoRio.Interfaces.IControl.DrawToBitmap(Bitmap b, Rectangle c)
        {
            base.DrawToBitmap(b, c);
        }

        Form RennoRio.Interfaces.IControl.FindForm()
        {
            return  base.FindForm();
        }

        bool RennoRio.Interfaces.IControl.Focus()
        {
            return  base.Focus();
        }

        /// <summary>
        /// Key events only reach this control when it has focus, which depends on CanFocus and
        /// CanSelect above.
        /// </summary>
        event KeyEventHandler RennoRio.Interfaces.IControl.KeyDown
        {
            add { base.KeyDown += value; }
            remove { base.KeyDown -= value; }
        }

        event KeyPressEventHandler RennoRio.Interfaces.IControl.KeyPress
        {
            add { base.KeyPress += value; }
            remove { base.KeyPress -= value; }
        }

        event KeyEventHandler RennoRio.Interfaces.IControl.KeyUp
        {
            add { base.KeyUp += value; }
            remove { base.KeyUp -= value; }
        }

        Control RennoRio.Interfaces.IControl.GetChildAtPoint(Point b, GetChildAtPointSkip c)
        {
            return  base.GetChildAtPoint(b, c);
        }
        
        /// <summary>
        /// This class adds no child controls itself, so any child found here was added through
        /// Controls by other code.
        /// </summary>
        Control RennoRio.Interfaces.IControl.GetChildAtPoint(Point b)
        {
            return  base.GetChildAtPoint(b);
        }

        IContainerControl RennoRio.Interfaces.IControl.GetContainerControl()
        {
            return  base.GetContainerControl();
        }

        Control RennoRio.Interfaces.IControl.GetNextControl(Control b, bool c)
        {
            return  base.GetNextControl(b, c);
        }

        /// <summary>
        /// Click and the other mouse events are raised on the control itself. Handlers added here
        /// run alongside any handlers the context menu or the mover attaches directly.
        /// </summary>
        event EventHandler RennoRio.Interfaces.IControl.Click
        {
            add { base.Click += value; }
            remove { base.Click -= value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.DoubleClick
        {
            add { base.DoubleClick += value; }
            remove { base.DoubleClick -= value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.Enter
        {
            add { base.Enter += value; }
            remove { base.Enter -= value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.GotFocus
        {
            add { base.GotFocus += value; }
            remove { base.GotFocus -= value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.Leave
        {
            add { base.Leave += value; }
            remove { base.Leave -= value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.LostFocus
        {
            add { base.LostFocus += value; }
            remove { base.LostFocus -= value; }
        }

        event MouseEventHandler RennoRio.Interfaces.IControl.MouseClick
        {
            add { base.MouseClick += value; }
            remove { base.MouseClick -= value; }
        }

        event MouseEventHandler RennoRio.Interfaces.IControl.MouseDoubleClick
        {
            add { base.MouseDoubleClick += value; }
            remove { base.MouseDoubleClick -= value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.MouseCaptureChanged
        {
            add { base.MouseCaptureChanged += value; }
            remove { base.MouseCaptureChanged -= value; }
        }

        event MouseEventHandler RennoRio.Interfaces.IControl.MouseDown
        {
            add { base.MouseDown += value; }
            remove { base.MouseDown -= value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.MouseEnter
        {
            add { base.MouseEnter += value; }
            remove { base.MouseEnter -= value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.MouseLeave
        {
            add { base.MouseLeave += value; }
            remove { base.MouseLeave -= value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.MouseHover
        {
            add { base.MouseHover += value; }
            remove { base.MouseHover -= value; }
        }

        event MouseEventHandler RennoRio.Interfaces.IControl.MouseMove
        {
            add { base.MouseMove += value; }
            remove { base.MouseMove -= value; }
        }

        event MouseEventHandler RennoRio.Interfaces.IControl.MouseUp
        {
            add { base.MouseUp += value; }
            remove { base.MouseUp -= value; }
        }

        event MouseEventHandler RennoRio.Interfaces.IControl.MouseWheel
        {
            add { base.MouseWheel += value; }
            remove { base.MouseWheel -= value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.Move
        {
            add { base.Move += value; }
            remove { base.Move -= value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.Resize
        {
            add { base.Resize += value; }
            remove { base.Resize -= value; }
        }

        void RennoRio.Interfaces.IControl.Hide()
        {
            base.Hide();
        }

        void RennoRio.Interfaces.IControl.Invalidate(Region b)
        {
            base.Invalidate(b);
        }

        void RennoRio.Interfaces.IControl.Invalidate(Region b, bool c)
        {
            base.Invalidate(b, c);
        }

        /// <summary>
        /// After changing Source or another painted field in code, calling this schedules OnPaint
        /// so the new text is drawn.
        /// </summary>
        void RennoRio.Interfaces.IControl.Invalidate()
        {
            base.Invalidate();
        }

        void RennoRio.Interfaces.IControl.Invalidate(bool b)
        {
            base.Invalidate(b);
        }

        void RennoRio.Interfaces.IControl.Invalidate(Rectangle b)
        {
            base.Invalidate(b);
        }

        void RennoRio.Interfaces.IControl.Invalidate(Rectangle b, bool c)
        {
            base.Invalidate(b, c);
        }

        Object RennoRio.Interfaces.IControl.Invoke(Delegate b)
        {
            // Invoke runs the delegate on the UI thread and blocks the caller until it returns;
            // calling it from the UI thread runs the delegate directly.
            return  base.Invoke(b);
        }

        event PaintEventHandler RennoRio.Interfaces.IControl.Paint
        {
            add { base.Paint += value; }
            remove { base.Paint -= value; }
        }

        event QueryContinueDragEventHandler RennoRio.Interfaces.IControl.QueryContinueDrag
        {
            add { base.QueryContinueDrag += value; }
            remove { base.QueryContinueDrag -= value; }
        }

        event QueryAccessibilityHelpEventHandler RennoRio.Interfaces.IControl.QueryAccessibilityHelp
        {
            add { base.QueryAccessibilityHelp += value; }
            remove { base.QueryAccessibilityHelp -= value; }
        }

        /// <summary>
        /// PerformLayout forces a layout pass; paired with SuspendLayout and ResumeLayout below, it
        /// lets callers batch several bound changes.
        /// </summary>
        void RennoRio.Interfaces.IControl.PerformLayout()
        {
            base.PerformLayout();
        }

        void RennoRio.Interfaces.IControl.PerformLayout(Control b, string c)
        {
            base.PerformLayout(b, c);
        }

        Point RennoRio.Interfaces.IControl.PointToClient(Point b)
        {
            return  base.PointToClient(b);
        }

        Point RennoRio.Interfaces.IControl.PointToScreen(Point b)
        {
            return  base.PointToScreen(b);
        }

        Rectangle RennoRio.Interfaces.IControl.RectangleToClient(Rectangle b)
        {
            return  base.RectangleToClient(b);
        }

        Rectangle RennoRio.Interfaces.IControl.RectangleToScreen(Rectangle b)
        {
            return  base.RectangleToScreen(b);
        }

        void RennoRio.Interfaces.IControl.ResetImeMode()
        {
            base.ResetImeMode();
        }

        /// <summary>
        /// Must follow a matching SuspendLayout call; the bool overload below decides whether a
        /// pending layout runs immediately.
        /// </summary>
        void RennoRio.Interfaces.IControl.ResumeLayout()
        {
            base.ResumeLayout();
        }

        void RennoRio.Interfaces.IControl.ResumeLayout(bool b)
        {
            base.ResumeLayout(b);
        }

        /// <summary>
        /// Scale multiplies location and size by the factor, and the scaled values are what
        /// SaveToCtl writes on the next save.
        /// </summary>
        void RennoRio.Interfaces.IControl.Scale(SizeF b)
        {
            base.Scale(b);
        }

        void RennoRio.Interfaces.IControl.Select()
        {
            base.Select();
        }

        /// <summary>
        /// The arguments keep the order of Control.SelectNextControl, so callers pass them exactly
        /// as they would to the base method.
        /// </summary>
        bool RennoRio.Interfaces.IControl.SelectNextControl(Control b, bool c, bool e, bool f, bool h)
        {
            return  base.SelectNextControl(b, c, e, f, h);
        }

        void RennoRio.Interfaces.IControl.SendToBack()
        {
            base.SendToBack();
        }

        /// <summary>
        /// The four integers are x, y, width and height in the order Control.SetBounds takes them;
        /// the overload below can limit which of them apply.
        /// </summary>
        void RennoRio.Interfaces.IControl.SetBounds(int b, int c, int e, int f)
        {
            base.SetBounds(b, c, e, f);
        }

        void RennoRio.Interfaces.IControl.SetBounds(int b, int c, int e, int f, BoundsSpecified h)
        {
            base.SetBounds(b, c, e, f, h);
        }

        void RennoRio.Interfaces.IControl.Show()
        {
            base.Show();
        }

        /// <summary>
        /// Each SuspendLayout needs a later ResumeLayout, or layout stays suspended for this
        /// control.
        /// </summary>
        void RennoRio.Interfaces.IControl.SuspendLayout()
        {
            base.SuspendLayout();
        }

        void RennoRio.Interfaces.IControl.Update()
        {
            base.Update();
        }

        /// <summary>
        /// A Validating handler can set Cancel to keep focus on this control; Validated below is
        /// raised only when validation was not cancelled.
        /// </summary>
        event CancelEventHandler RennoRio.Interfaces.IControl.Validating
        {
            add { base.Validating += value; }
            remove { base.Validating -= value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.Validated
        {
            add { base.Validated += value; }
            remove { base.Validated -= value; }
        }

        /// <summary>
        /// ParentChanged fires when the control is added to or removed from a container, for
        /// example when a loaded control is placed on the surface.
        /// </summary>
        event EventHandler RennoRio.Interfaces.IControl.ParentChanged
        {
            add { base.ParentChanged += value; }
            remove { base.ParentChanged -= value; }
        }

        #endregion IControl members
    }
}
