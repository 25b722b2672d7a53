/*
 * Implements a group box for a form layout editor: child controls can be dropped into it, and its
 * position, size, texts, colours and font are loaded from and saved to a data row. The constructor
 * turns on drop support, builds the property-grid exposer and the context menu, and can defer
 * linking to the property grid. Drag-over and drop accept a ListViewItem whose text names a
 * control type, and creation is left to MovableStatic.DragDrop. AfterDragDrop sets a name and
 * defaults. AfterReadFromCtl calls it first and then overwrites every value from the row, and
 * SaveToCtl writes the same values back as SQL parameters. All explicit IControl and
 * IContainerForMovableControls members forward to the inherited Control members.
 */
using System;
using System.Windows.Forms;
using MercatorApi;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Reflection;
using MercatorConverter;
using RennoRio._BaseClasses;
using System.ComponentModel;
using RennoRio.MovableControls.Tools;
using RennoRio.Interfaces;
using RennoRio.MovableControls.Interfaces;
using StringConverter = MercatorConverter.StringConverter;

namespace RennoRio.MovableControls
{
    /// <summary>
    /// ToolboxItem(false) keeps the class out of the toolbox, and an empty DesignerCategory stops
    /// Visual Studio from opening this file in the designer view.
    /// </summary>
    [ToolboxItem(false), DesignerCategory("")]
    class MovableGroupBoxParam : GroupBox, IMovableControlParam, IControl, IContainerForMovableControls, IMovableControlParamWithTabIndexGrip
    {
        /// <summary>
        /// nameof yields "MovableGroupBoxParam", the same string that OnDragOver rejects and that
        /// SaveToCtl writes as CtlType.
        /// </summary>
        internal const string TYPENAME = nameof(MovableGroupBoxParam);
        #region Fields...
        /// <summary>
        /// Holds the highest TabIndex seen among movable children added to this box. It only grows,
        /// because removing a child never lowers it.
        /// </summary>
        private int _maxTabIndex;
        /// <summary>
        /// Backing store for LastShowTabIndex, kept apart from _maxTabIndex.
        /// </summary>
        private int _lastShowTabIndex;

        /// <summary>
        /// Created only by AfterDragDrop in param mode, so outside that mode it stays null unless
        /// assigned through the MoverResizer property.
        /// </summary>
        internal MoverResizer moverResizer;
        /// <summary>
        /// Built in every constructor and never replaced here except through the Exposer setter.
        /// OnClick and LinkToPropGrid pass it to the property grid in place of the control itself.
        /// </summary>
        internal GroupBoxPropExposer exposer;
        /// <summary>
        /// Created in param mode only when MovableStatic.tabIndexGrips is not null, so it can be
        /// null even in param mode.
        /// </summary>
        internal TabIndexGrip tabIndexGrip;

        /// <summary>
        /// Loaded from and saved to the AfterDone column. Nothing in this class acts on its value.
        /// </summary>
        internal bool afterDone;
        #region Données
        /// <summary>
        /// Round-tripped through the Niveau column unchanged.
        /// </summary>
        internal int Niveau;
        /// <summary>
        /// Loaded from and saved to the DelIfOnlyLabels column; this class only stores it.
        /// </summary>
        internal bool delIfOnlyLabels;
        /// <summary>
        /// Starts as an empty string so that SaveToCtl's Trim has a value on a fresh instance.
        /// SaveToCtl trims it on save but AfterReadFromCtl does not trim it on load.
        /// </summary>
        internal string Dept = "";
        /// <summary>
        /// The four texts TextF, TextN, TextE and TextD are stored separately, and the displayed
        /// Text is derived from them and Globals.Langue through Api.Iif_langue each time they are
        /// set here.
        /// </summary>
        internal string TextF = "";
        internal string TextN = "";
        internal string TextE = "";
        internal string TextD = "";
        #endregion
        #endregion

        #region Constructors
        /// <summary>
        /// Constructeur dans le but de l'afficher dans le designer
        /// </summary>
        public MovableGroupBoxParam()
            : this(false)
        {
        }
        /// <summary>
        /// Constructeur
        /// </summary>
        public MovableGroupBoxParam(bool fromDrop)
            : base()
        {
            // OnDragOver and OnDragDrop run only when AllowDrop is true, so without this line
            // nothing could be dropped into the box.
            AllowDrop = true;
            // The group box itself is never a tab stop, so focus moves between its children rather
            // than landing on the frame.
            TabStop = false;
            // The exposer receives this control and is the object that is put in the property
            // grid, so it must exist before any click or timer tick uses it.
            exposer = new GroupBoxPropExposer(this);
            MovableStatic.AddContextMenu(this);
            // The parameterless constructor passes false, so only instances created for a drop
            // take this branch.
            if (fromDrop)
            {
                // timer_Tick is handed to a TimerOneShot instead of calling LinkToPropGrid during
                // construction. The TimerOneShot instance is not kept in any field.
                new TimerOneShot(new EventHandler(timer_Tick));
            }
        }
        #endregion

        #region Properties...
        /// <summary>
        /// Updated automatically by OnControlAdded and also writable from outside through the
        /// interface.
        /// </summary>
        public int MaxTabIndex
        {
            get { return _maxTabIndex; }
            set { _maxTabIndex = value; }
        }

        public int LastShowTabIndex
        {
            get { return _lastShowTabIndex; }
            set { _lastShowTabIndex = value; }
        }

        /// <summary>
        /// Plain access to moverResizer; it returns null until AfterDragDrop in param mode or a
        /// caller has set it.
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
        /// Exposes the field as the base PropExposer type for interface callers.
        /// </summary>
        public PropExposer Exposer
        {
            get
            {
                return exposer;
            }
            set
            {
                // The cast throws InvalidCastException if the value is some other PropExposer
                // subtype, while null is accepted and later reaches the property grid calls.
                exposer = (GroupBoxPropExposer)value;
            }
        }
        /// <summary>
        /// Returns null unless a grip was created in AfterDragDrop or assigned here.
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
        /// Wraps afterDone, and both AfterReadFromCtl and SaveToCtl go through this property.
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
        /// Always reports true; there is no setter.
        /// </summary>
        public bool DoNotUpdateAmbientProperties
        {
            get
            {
                return true;
            }
        }
        #endregion

        #region Methodes...
        /// <summary>
        /// Fires through the TimerOneShot set up for dropped instances and links with
        /// ignoreShiftKey true, so the shift-key state does not affect the call.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            this.LinkToPropGrid(true);
        }

        /// <summary>
        /// Tracks the largest TabIndex among added children so that callers can read MaxTabIndex.
        /// For example, adding children with TabIndex 3, then 7, then 5 leaves MaxTabIndex at 7.
        /// </summary>
        protected override void OnControlAdded(ControlEventArgs e)
        {
            // The base call raises ControlAdded first, so subscribers see the old MaxTabIndex.
            base.OnControlAdded(e);
            // Only movable parameter controls count; any other child is ignored.
            if (e.Control is IMovableControlParam)
            {
                // Line controls are skipped, so their TabIndex never raises MaxTabIndex.
                if (!(e.Control is MovableLineParam))
                {
                    IMovableControlParam ctl = (IMovableControlParam)e.Control;
                    // A strict comparison means an equal value changes nothing, and a first child
                    // with TabIndex 0 leaves the starting value of 0 as it is.
                    if (ctl.TabIndex > this.MaxTabIndex)
                    {
                        this.MaxTabIndex = ctl.TabIndex;
                    }
                }
            }
        }
        /// <summary>
        /// Makes this box's exposer the single selected object in the property grid, unless it is
        /// already part of the current selection.
        /// </summary>
        protected override void OnClick(EventArgs e)
        {
            // Click subscribers run here, before the selection is changed.
            base.OnClick(e);
            // The selection list can be null, and in that case the loop is skipped and the box is
            // selected outright.
            if (MovableStatic.PropertyGridSelectedObjects != null)
            {
                foreach (var item in MovableStatic.PropertyGridSelectedObjects)
                {
                    // If the exposer is already selected, the method returns at once so that an
                    // existing multi-selection that includes this box is kept.
                    if (item.Equals(exposer))
                    {
                        return;
                    }
                }
            }
            // Clears the multi-selection before setting the single selected object, so the two
            // MovableStatic properties are updated in that order.
            MovableStatic.PropertyGridSelectedObjects = null;
            MovableStatic.PropertyGridSelectedObject = this.exposer;
        }

        /// <summary>
        /// Decides the drop cursor for items dragged over the box. The override sets Effect after
        /// base.OnDragOver, so it replaces any effect a DragOver subscriber chose.
        /// </summary>
        protected override void OnDragOver(DragEventArgs dreve)
        {
            base.OnDragOver(dreve);
            // Only ListViewItem payloads are considered; files, text and any other data get
            // DragDropEffects.None.
            if (dreve.Data.GetDataPresent(typeof(ListViewItem)))
            {
                ListViewItem lvi = (ListViewItem)dreve.Data.GetData(typeof(ListViewItem));
                // A group box, list view or data grid view cannot be dropped into a group box. Any
                // other item text is allowed as a move, for example a label type name, while
                // "MovableGroupBoxParam" is refused.
                if (lvi.Text != "MovableGroupBoxParam" && lvi.Text != "MovableListViewParam" && lvi.Text != "MovableDataGridViewParam")
                {
                    dreve.Effect = DragDropEffects.Move;
                }
                else
                {
                    dreve.Effect = DragDropEffects.None;
                }
            }
            else
            {
                dreve.Effect = DragDropEffects.None;
            }
        }

        /// <summary>
        /// Runs when the drop is released and hands the item text, this container and the drop
        /// point to MovableStatic.DragDrop, which builds the new control.
        /// </summary>
        protected override void OnDragDrop(DragEventArgs dreve)
        {
            // DragDrop subscribers run before the control is created.
            base.OnDragDrop(dreve);
            // Data that is not a ListViewItem is ignored. The type list from OnDragOver is not
            // checked again here, because a refused item never reaches a drop.
            if (dreve.Data.GetDataPresent(typeof(ListViewItem)))
            {
                ListViewItem lvi = (ListViewItem)dreve.Data.GetData(typeof(ListViewItem));
                // dreve.X and dreve.Y are screen coordinates as supplied by WinForms, and they are
                // passed unchanged.
                MovableStatic.DragDrop(lvi.Text, this, new Point(dreve.X, dreve.Y));
            }
        }
        /// <summary>
        /// Forwards the shift-key flag and this box's exposer, not the control itself, to the
        /// shared property grid logic.
        /// </summary>
        public void LinkToPropGrid(bool ignoreShiftKey)
        {
            MovableStatic.LinkToPropGrid(ignoreShiftKey, this.exposer);
        }

        /// <summary>
        /// Gives a new or reloaded box a name and, in param mode, its editing defaults and helper
        /// objects. AfterReadFromCtl calls it before overwriting the values from the data row.
        /// </summary>
        public void AfterDragDrop(bool IsParamMode)
        {
            //--- éviter les milliers de pixels qui seraient inscrit sur le Log
            //--- par le PropertyGrid lors du changement de classe sélectionnée.
            this.AutoSize = false;
            // The name always comes from Api.Ident() here. When loading, AfterReadFromCtl replaces
            // it with the stored CtlName.
            this.Name = Api.Ident();
            // Outside param mode only AutoSize and Name change, so no MoverResizer or TabIndexGrip
            // is created and the default size and texts are not applied.
            if (IsParamMode)
            {
                // A dropped box starts at 160 by 80 pixels with TabIndex 0.
                this.Size = new Size(160, 80);
                this.TabIndex = 0;
                // All four texts get the same default title, so the displayed Text is that title
                // whatever Globals.Langue holds.
                this.TextF = "Titre du regroupement";
                this.TextN = "Titre du regroupement";
                this.TextE = "Titre du regroupement";
                this.TextD = "Titre du regroupement";
                // Text is set only after the four texts, so that Iif_langue reads the new values.
                this.Text = Api.Iif_langue(Globals.Langue, this.TextD, this.TextE, this.TextN, this.TextF);
                // The mover and resizer is attached only in param mode, which lets the user drag
                // and resize the box while editing the layout.
                this.moverResizer = new MoverResizer(this);
                // The grip depends on MovableStatic.tabIndexGrips being set; when it is null,
                // tabIndexGrip stays as it was.
                if (MovableStatic.tabIndexGrips != null)
                {
                    this.tabIndexGrip = new TabIndexGrip(this);
                }
            }
        }
        /// <summary>
        /// Rebuilds a saved box from a row whose columns match the parameters written by SaveToCtl.
        /// A missing column makes the indexer throw, and DBNull in a numeric or boolean column
        /// makes the Convert calls throw.
        /// </summary>
        public void AfterReadFromCtl(DataRow dr, bool IsParamMode)
        {
            // Runs the drop setup first so that the helpers exist in param mode. Every value it
            // sets, such as the name and the 160 by 80 size, is then overwritten below.
            this.AfterDragDrop(IsParamMode);
            // Replaces the name from Api.Ident() with the stored name, so the box keeps its
            // identity between loads.
            this.Name = dr["CtlName"].ToString();
            // Location and Size take their values from four integer columns. Convert.ToInt32 also
            // accepts numeric strings but throws on DBNull.
            this.Location = new Point(Convert.ToInt32(dr["CtlX"]), Convert.ToInt32(dr["CtlY"]));
            this.Size = new Size(Convert.ToInt32(dr["CtlWidth"]), Convert.ToInt32(dr["CtlHeight"]));
            // The anchor and the colours and font below are stored as strings and parsed back by
            // the same StringConverter whose From methods SaveToCtl uses.
            this.Anchor = StringConverter.ToAnchorStyles(dr["CtlAnchor"].ToString());
            this.TabIndex = Convert.ToInt32(dr["CtlTabIndex"]);
            this.Niveau = Convert.ToInt32(dr["Niveau"]);
            this.Dept = dr["CtlDept"].ToString();
            // ToString turns DBNull into an empty string, so a null text column loads as "" rather
            // than failing.
            this.TextF = dr["CtlTextF"].ToString();
            this.TextN = dr["CtlTextN"].ToString();
            this.TextE = dr["CtlTextE"].ToString();
            this.TextD = dr["CtlTextD"].ToString();
            // Text is recomputed once all four texts are loaded, using the same Iif_langue call as
            // AfterDragDrop.
            this.Text = Api.Iif_langue(Globals.Langue, this.TextD, this.TextE, this.TextN, this.TextF);
            this.BackColor = StringConverter.ToColor(dr["CtlBackColor"].ToString());
            this.ForeColor = StringConverter.ToColor(dr["CtlForeColor"].ToString());
            this.Font = StringConverter.ToFont(dr["CtlFont"].ToString());
            // The two flags need values that Convert.ToBoolean can read, such as a bit column or
            // the strings "True" and "False".
            this.delIfOnlyLabels = Convert.ToBoolean(dr["DelIfOnlyLabels"]);
            this.AfterDone = Convert.ToBoolean(dr["AfterDone"]);
        }

        /// <summary>
        /// Writes every persisted property into a SqlCommand's parameters and returns the result of
        /// MovableStatic.DoSqlCommandSaveToCtl, which receives the command with parameters only.
        /// ParentName is stored as CtlParentName, a column that AfterReadFromCtl does not read.
        /// </summary>
        public bool SaveToCtl(string Module, string ParentName)
        {
            // The using block disposes the command after DoSqlCommandSaveToCtl returns, so the
            // command must not be kept beyond that call.
            using (SqlCommand com = new SqlCommand())
            {
                // A char plus a string concatenates, so Module "Sales" is sent as ".Sales".
                com.Parameters.AddWithValue("@Module", '.' + Module);
                com.Parameters.AddWithValue("@CtlName", this.Name);
                // Must match TYPENAME and the type name that MovableStatic.DragDrop receives, so
                // that the row can be turned back into this class.
                com.Parameters.AddWithValue("@CtlType", "MovableGroupBoxParam");
                com.Parameters.AddWithValue("@CtlX", this.Location.X);
                com.Parameters.AddWithValue("@CtlY", this.Location.Y);
                com.Parameters.AddWithValue("@CtlWidth", this.Size.Width);
                com.Parameters.AddWithValue("@CtlHeight", this.Size.Height);
                com.Parameters.AddWithValue("@CtlAnchor", StringConverter.FromAnchorStyles(this.Anchor));
                com.Parameters.AddWithValue("@CtlTabIndex", this.TabIndex);
                // The parent is given by the caller, so the same box can be saved under whichever
                // container holds it.
                com.Parameters.AddWithValue("@CtlParentName", ParentName);
                com.Parameters.AddWithValue("@Niveau", this.Niveau);
                // Only the department is trimmed; the texts below are cut to length but not
                // trimmed.
                com.Parameters.AddWithValue("@CtlDept", this.Dept.Trim());
                // Each text is shortened to its MovableStatic length limit, so a title longer than
                // the limit is saved cut off while the in-memory text stays whole until the next
                // load.
                com.Parameters.AddWithValue("@CtlTextF", Api.Truncate(this.TextF, MovableStatic.CtlTextFLength));
                com.Parameters.AddWithValue("@CtlTextN", Api.Truncate(this.TextN, MovableStatic.CtlTextNLength));
                com.Parameters.AddWithValue("@CtlTextE", Api.Truncate(this.TextE, MovableStatic.CtlTextELength));
                com.Parameters.AddWithValue("@CtlTextD", Api.Truncate(this.TextD, MovableStatic.CtlTextDLength));
                com.Parameters.AddWithValue("@CtlBackColor", StringConverter.FromColor(this.BackColor));
                com.Parameters.AddWithValue("@CtlForeColor", StringConverter.FromColor(this.ForeColor));
                com.Parameters.AddWithValue("@CtlFont", StringConverter.FromFont(this.Font));
                // Both flags are passed as booleans, so AddWithValue maps them to a SQL bit.
                com.Parameters.AddWithValue("@DelIfOnlyLabels", this.delIfOnlyLabels);
                com.Parameters.AddWithValue("@AfterDone", this.AfterDone);
                // The boolean returned by DoSqlCommandSaveToCtl is returned unchanged as this
                // method's result.
                return MovableStatic.DoSqlCommandSaveToCtl(com);
            }
        }
        #endregion

        #region IControl Members

        /// <summary>
        /// Every IControl member below is an explicit implementation that reads or writes the
        /// inherited Control member of the same name, so interface callers and direct callers see
        /// the same state.
        /// </summary>
        string IControl.AccessibleDefaultActionDescription
        {
            get
            {
                return AccessibleDefaultActionDescription;
            }
            set
            {
                AccessibleDefaultActionDescription = value;
            }
        }

        string IControl.AccessibleDescription
        {
            get
            {
                return AccessibleDescription;
            }
            set
            {
                AccessibleDescription = value;
            }
        }

        string IControl.AccessibleName
        {
            get
            {
                return AccessibleName;
            }
            set
            {
                AccessibleName = value;
            }
        }

        AccessibleRole IControl.AccessibleRole
        {
            get
            {
                return AccessibleRole;
            }
            set
            {
                AccessibleRole = value;
            }
        }

        /// <summary>
        /// Read-only through the interface, because Bottom is derived from Top plus Height.
        /// </summary>
        int IControl.Bottom
        {
            get { return Bottom; }
        }

        /// <summary>
        /// Set-only through the interface. Assigning Bounds moves and resizes in one step, which
        /// also changes the values read through Location and Size.
        /// </summary>
        Rectangle IControl.Bounds
        {
            set { Bounds = value; }
        }

        bool IControl.CanFocus
        {
            get { return CanFocus; }
        }

        bool IControl.CanSelect
        {
            get { return CanSelect; }
        }

        bool IControl.Capture
        {
            get
            {
                return Capture;
            }
            set
            {
                Capture = value;
            }
        }

        bool IControl.CausesValidation
        {
            get
            {
                return CausesValidation;
            }
            set
            {
                CausesValidation = value;
            }
        }

        /// <summary>
        /// ClientRectangle is the area inside the control's borders; the interface exposes it
        /// read-only.
        /// </summary>
        Rectangle IControl.ClientRectangle
        {
            get { return ClientRectangle; }
        }

        Size IControl.ClientSize
        {
            get
            {
                return ClientSize;
            }
            set
            {
                ClientSize = value;
            }
        }

        string IControl.CompanyName
        {
            get { return CompanyName; }
        }

        bool IControl.ContainsFocus
        {
            get { return ContainsFocus; }
        }

        /// <summary>
        /// The same collection as IContainerForMovableControls.Controls, so a child added through
        /// either one triggers OnControlAdded and may raise MaxTabIndex.
        /// </summary>
        Control.ControlCollection IControl.Controls
        {
            get { return Controls; }
        }

        bool IControl.Created
        {
            get { return Created; }
        }

        bool IControl.IsDisposed
        {
            get { return IsDisposed; }
        }

        bool IControl.Disposing
        {
            get { return Disposing; }
        }

        bool IControl.Enabled
        {
            get
            {
                return Enabled;
            }
            set
            {
                Enabled = value;
            }
        }

        bool IControl.HasChildren
        {
            get { return HasChildren; }
        }

        int IControl.Height
        {
            get
            {
                return Height;
            }
            set
            {
                Height = value;
            }
        }

        bool IControl.IsHandleCreated
        {
            get { return IsHandleCreated; }
        }

        bool IControl.IsAccessible
        {
            get
            {
                return IsAccessible;
            }
            set
            {
                IsAccessible = value;
            }
        }

        bool IControl.IsMirrored
        {
            get { return IsMirrored; }
        }

        int IControl.Left
        {
            get
            {
                return Left;
            }
            set
            {
                Left = value;
            }
        }

        Point IControl.Location
        {
            get
            {
                return Location;
            }
            set
            {
                Location = value;
            }
        }

        Padding IControl.Margin
        {
            get
            {
                return Margin;
            }
            set
            {
                Margin = value;
            }
        }

        /// <summary>
        /// Changing the name here also changes what SaveToCtl writes as CtlName.
        /// </summary>
        string IControl.Name
        {
            get
            {
                return Name;
            }
            set
            {
                Name = value;
            }
        }

        /// <summary>
        /// Setting Parent through the interface moves the box to another container, and a later
        /// SaveToCtl should then receive the new container's name from the caller.
        /// </summary>
        Control IControl.Parent
        {
            get
            {
                return Parent;
            }
            set
            {
                Parent = value;
            }
        }

        string IControl.ProductName
        {
            get { return ProductName; }
        }

        string IControl.ProductVersion
        {
            get { return ProductVersion; }
        }

        bool IControl.RecreatingHandle
        {
            get { return RecreatingHandle; }
        }

        Region IControl.Region
        {
            get
            {
                return Region;
            }
            set
            {
                Region = value;
            }
        }

        int IControl.Right
        {
            get { return Right; }
        }

        Size IControl.Size
        {
            get
            {
                return Size;
            }
            set
            {
                Size = value;
            }
        }

        /// <summary>
        /// Changing TabIndex here does not update MaxTabIndex on the parent; only OnControlAdded in
        /// this class does that.
        /// </summary>
        int IControl.TabIndex
        {
            get
            {
                return TabIndex;
            }
            set
            {
                TabIndex = value;
            }
        }

        /// <summary>
        /// Returns false unless something changed TabStop after the constructor set it.
        /// </summary>
        bool IControl.TabStop
        {
            get
            {
                return this.TabStop;
            }
            set
            {
                this.TabStop = value;
            }
        }

        object IControl.Tag
        {
            get
            {
                return Tag;
            }
            set
            {
                Tag = value;
            }
        }

        int IControl.Top
        {
            get
            {
                return Top;
            }
            set
            {
                Top = value;
            }
        }

        Control IControl.TopLevelControl
        {
            get { return TopLevelControl; }
        }

        bool IControl.UseWaitCursor
        {
            get
            {
                return UseWaitCursor;
            }
            set
            {
                UseWaitCursor = value;
            }
        }

        bool IControl.Visible
        {
            get
            {
                return Visible;
            }
            set
            {
                Visible = value;
            }
        }

        int IControl.Width
        {
            get
            {
                return Width;
            }
            set
            {
                Width = value;
            }
        }

        Size IControl.PreferredSize
        {
            get { return PreferredSize; }
        }

        Padding IControl.Padding
        {
            get
            {
                return this.Padding;
            }
            set
            {
                this.Padding = value;
            }
        }

        ImeMode IControl.ImeMode
        {
            get
            {
                return this.ImeMode;
            }
            set
            {
                this.ImeMode = value;
            }
        }

        /// <summary>
        /// Calling through this reaches the inherited public member, not this explicit
        /// implementation, because explicit interface members can only be called through an
        /// IControl reference, so these forwards do not recurse.
        /// </summary>
        void IControl.ResetBindings()
        {
            this.ResetBindings();
        }

        /// <summary>
        /// BeginInvoke queues the delegate on the thread that owns the control's handle, so it
        /// needs a created handle.
        /// </summary>
        IAsyncResult IControl.BeginInvoke(Delegate method)
        {
            return this.BeginInvoke(method);
        }

        void IControl.BringToFront()
        {
            this.BringToFront();
        }

        bool IControl.Contains(Control ctl)
        {
            return this.Contains(ctl);
        }

        Graphics IControl.CreateGraphics()
        {
            return this.CreateGraphics();
        }

        void IControl.CreateControl()
        {
            this.CreateControl();
        }

        DragDropEffects IControl.DoDragDrop(object data, DragDropEffects allowedEffects)
        {
            return this.DoDragDrop(data, allowedEffects);
        }

        void IControl.DrawToBitmap(Bitmap bitmap, Rectangle targetBounds)
        {
            this.DrawToBitmap(bitmap, targetBounds);
        }

        Form IControl.FindForm()
        {
            return this.FindForm();
        }

        bool IControl.Focus()
        {
            return this.Focus();
        }

        /// <summary>
        /// Both GetChildAtPoint overloads take client coordinates, while OnDragDrop receives screen
        /// coordinates that need PointToClient first.
        /// </summary>
        Control IControl.GetChildAtPoint(Point pt, GetChildAtPointSkip skipValue)
        {
            return this.GetChildAtPoint(pt, skipValue);
        }

        Control IControl.GetChildAtPoint(Point pt)
        {
            return this.GetChildAtPoint(pt);
        }

        IContainerControl IControl.GetContainerControl()
        {
            return this.GetContainerControl();
        }

        Control IControl.GetNextControl(Control ctl, bool forward)
        {
            return this.GetNextControl(ctl, forward);
        }

        void IControl.Hide()
        {
            this.Hide();
        }

        /// <summary>
        /// Every Invalidate overload forwards with the same arguments, including whether children
        /// are repainted as well.
        /// </summary>
        void IControl.Invalidate(Region region)
        {
            this.Invalidate(region);
        }

        void IControl.Invalidate(Region region, bool invalidateChildren)
        {
            this.Invalidate(region, invalidateChildren);
        }

        void IControl.Invalidate()
        {
            this.Invalidate();
        }

        void IControl.Invalidate(bool invalidateChildren)
        {
            this.Invalidate(invalidateChildren);
        }

        void IControl.Invalidate(Rectangle rc)
        {
            this.Invalidate(rc);
        }

        void IControl.Invalidate(Rectangle rc, bool invalidateChildren)
        {
            this.Invalidate(rc, invalidateChildren);
        }

        /// <summary>
        /// Invoke blocks until the delegate has run on the control's UI thread, unlike BeginInvoke
        /// above.
        /// </summary>
        Object IControl.Invoke(Delegate method)
        {
            return this.Invoke(method);
        }

        void IControl.PerformLayout()
        {
            this.PerformLayout();
        }

        void IControl.PerformLayout(Control affectedControl, string affectedProperty)
        {
            this.PerformLayout(affectedControl, affectedProperty);
        }

        /// <summary>
        /// PointToClient here and the IContainerForMovableControls version at the end give the same
        /// result for the same point.
        /// </summary>
        Point IControl.PointToClient(Point p)
        {
            return this.PointToClient(p);
        }

        Point IControl.PointToScreen(Point p)
        {
            return this.PointToScreen(p);
        }

        Rectangle IControl.RectangleToClient(Rectangle r)
        {
            return this.RectangleToClient(r);
        }

        Rectangle IControl.RectangleToScreen(Rectangle r)
        {
            return this.RectangleToScreen(r);
        }

        void IControl.ResumeLayout()
        {
            this.ResumeLayout();
        }

        void IControl.ResumeLayout(bool performLayout)
        {
            this.ResumeLayout(performLayout);
        }

        void IControl.Scale(SizeF factor)
        {
            this.Scale(factor);
        }

        void IControl.Select()
        {
            this.Select();
        }

        bool IControl.SelectNextControl(Control ctl, bool forward, bool tabStopOnly, bool nested, bool wrap)
        {
            return this.SelectNextControl(ctl, forward, tabStopOnly, nested, wrap);
        }

        void IControl.SendToBack()
        {
            this.SendToBack();
        }

        /// <summary>
        /// Both SetBounds overloads change position and size in a single call; the second one
        /// applies only the parts named in BoundsSpecified.
        /// </summary>
        void IControl.SetBounds(int x, int y, int width, int height)
        {
            this.SetBounds(x, y, width, height);
        }

        void IControl.SetBounds(int x, int y, int width, int height, BoundsSpecified specified)
        {
            this.SetBounds(x, y, width, height, specified);
        }
        void IControl.Show()
        {
            this.Show();
        }

        void IControl.SuspendLayout()
        {
            this.SuspendLayout();
        }

        void IControl.Update()
        {
            this.Update();
        }

        void IControl.ResetImeMode()
        {
            this.ResetImeMode();
        }

        /// <summary>
        /// Event accessors add and remove handlers on the inherited events, so a handler attached
        /// through IControl is the same as one attached directly.
        /// </summary>
        event EventHandler IControl.AutoSizeChanged
        {
            add
            {
                this.AutoSizeChanged += value;
            }
            remove
            {
                this.AutoSizeChanged -= value;
            }
        }

        event EventHandler IControl.BackColorChanged
        {
            add
            {
                this.BackColorChanged += value;
            }
            remove
            {
                this.BackColorChanged -= value;
            }
        }

        event EventHandler IControl.BackgroundImageChanged
        {
            add
            {
                this.BackgroundImageChanged += value;
            }
            remove
            {
                this.BackgroundImageChanged -= value;
            }
        }

        event EventHandler IControl.BackgroundImageLayoutChanged
        {
            add
            {
                this.BackgroundImageLayoutChanged += value;
            }
            remove
            {
                this.BackgroundImageLayoutChanged -= value;
            }
        }

        event EventHandler IControl.BindingContextChanged
        {
            add
            {
                this.BindingContextChanged += value;
            }
            remove
            {
                this.BindingContextChanged -= value;
            }
        }

        event EventHandler IControl.CausesValidationChanged
        {
            add
            {
                this.CausesValidationChanged += value;
            }
            remove
            {
                this.CausesValidationChanged -= value;
            }
        }

        event EventHandler IControl.ClientSizeChanged
        {
            add
            {
                this.ClientSizeChanged += value;
            }
            remove
            {
                this.ClientSizeChanged -= value;
            }
        }

        event EventHandler IControl.ContextMenuChanged
        {
            add
            {
                this.ContextMenuChanged += value;
            }
            remove
            {
                this.ContextMenuChanged -= value;
            }
        }

        event EventHandler IControl.ContextMenuStripChanged
        {
            add
            {
                this.ContextMenuStripChanged += value;
            }
            remove
            {
                this.ContextMenuStripChanged -= value;
            }
        }

        event EventHandler IControl.CursorChanged
        {
            add
            {
                this.CursorChanged += value;
            }
            remove
            {
                this.CursorChanged -= value;
            }
        }

        event EventHandler IControl.DockChanged
        {
            add
            {
                this.DockChanged += value;
            }
            remove
            {
                this.DockChanged -= value;
            }
        }

        event EventHandler IControl.EnabledChanged
        {
            add
            {
                this.EnabledChanged += value;
            }
            remove
            {
                this.EnabledChanged -= value;
            }
        }

        event EventHandler IControl.FontChanged
        {
            add
            {
                this.FontChanged += value;
            }
            remove
            {
                this.FontChanged -= value;
            }
        }
        event EventHandler IControl.ForeColorChanged
        {
            add
            {
                this.ForeColorChanged += value;
            }
            remove
            {
                this.ForeColorChanged -= value;
            }
        }

        event EventHandler IControl.LocationChanged
        {
            add
            {
                this.LocationChanged += value;
            }
            remove
            {
                this.LocationChanged -= value;
            }
        }

        event EventHandler IControl.MarginChanged
        {
            add
            {
                this.MarginChanged += value;
            }
            remove
            {
                this.MarginChanged -= value;
            }
        }

        event EventHandler IControl.RegionChanged
        {
            add
            {
                this.RegionChanged += value;
            }
            remove
            {
                this.RegionChanged -= value;
            }
        }

        event EventHandler IControl.RightToLeftChanged
        {
            add
            {
                this.RightToLeftChanged += value;
            }
            remove
            {
                this.RightToLeftChanged -= value;
            }
        }

        event EventHandler IControl.SizeChanged
        {
            add
            {
                this.SizeChanged += value;
            }
            remove
            {
                this.SizeChanged -= value;
            }
        }

        event EventHandler IControl.TabIndexChanged
        {
            add
            {
                this.TabIndexChanged += value;
            }
            remove
            {
                this.TabIndexChanged -= value;
            }
        }

        event EventHandler IControl.TabStopChanged
        {
            add
            {
                this.TabStopChanged += value;
            }
            remove
            {
                this.TabStopChanged -= value;
            }
        }

        event EventHandler IControl.TextChanged
        {
            add
            {
                this.TextChanged += value;
            }
            remove
            {
                this.TextChanged -= value;
            }
        }

        event EventHandler IControl.VisibleChanged
        {
            add
            {
                this.VisibleChanged += value;
            }
            remove
            {
                this.VisibleChanged -= value;
            }
        }

        /// <summary>
        /// Handlers attached here run inside base.OnClick, before OnClick changes the property grid
        /// selection.
        /// </summary>
        event EventHandler IControl.Click
        {
            add
            {
                this.Click += value;
            }
            remove
            {
                this.Click -= value;
            }
        }

        /// <summary>
        /// ControlAdded handlers run from base.OnControlAdded, before MaxTabIndex is updated for
        /// the new child.
        /// </summary>
        event ControlEventHandler IControl.ControlAdded
        {
            add
            {
                this.ControlAdded += value;
            }
            remove
            {
                this.ControlAdded -= value;
            }
        }

        event ControlEventHandler IControl.ControlRemoved
        {
            add
            {
                this.ControlRemoved += value;
            }
            remove
            {
                this.ControlRemoved -= value;
            }
        }

        /// <summary>
        /// DragDrop handlers run before MovableStatic.DragDrop creates the dropped control.
        /// </summary>
        event DragEventHandler IControl.DragDrop
        {
            add
            {
                this.DragDrop += value;
            }
            remove
            {
                this.DragDrop -= value;
            }
        }

        event DragEventHandler IControl.DragEnter
        {
            add
            {
                this.DragEnter += value;
            }
            remove
            {
                this.DragEnter -= value;
            }
        }

        /// <summary>
        /// A DragOver handler can set Effect, but OnDragOver then replaces it, so the type check in
        /// OnDragOver always decides.
        /// </summary>
        event DragEventHandler IControl.DragOver
        {
            add
            {
                this.DragOver += value;
            }
            remove
            {
                this.DragOver -= value;
            }
        }

        event EventHandler IControl.DragLeave
        {
            add
            {
                this.DragLeave += value;
            }
            remove
            {
                this.DragLeave -= value;
            }
        }

        event GiveFeedbackEventHandler IControl.GiveFeedback
        {
            add
            {
                this.GiveFeedback += value;
            }
            remove
            {
                this.GiveFeedback -= value;
            }
        }

        event EventHandler IControl.HandleCreated
        {
            add
            {
                this.HandleCreated += value;
            }
            remove
            {
                this.HandleCreated -= value;
            }
        }

        event EventHandler IControl.HandleDestroyed
        {
            add
            {
                this.HandleDestroyed += value;
            }
            remove
            {
                this.HandleDestroyed -= value;
            }
        }

        event HelpEventHandler IControl.HelpRequested
        {
            add
            {
                this.HelpRequested += value;
            }
            remove
            {
                this.HelpRequested -= value;
            }
        }

        event InvalidateEventHandler IControl.Invalidated
        {
            add
            {
                this.Invalidated += value;
            }
            remove
            {
                this.Invalidated -= value;
            }
        }

        event EventHandler IControl.PaddingChanged
        {
            add
            {
                this.PaddingChanged += value;
            }
            remove
            {
                this.PaddingChanged -= value;
            }
        }

        event PaintEventHandler IControl.Paint
        {
            add
            {
                this.Paint += value;
            }
            remove
            {
                this.Paint -= value;
            }
        }

        event QueryContinueDragEventHandler IControl.QueryContinueDrag
        {
            add
            {
                this.QueryContinueDrag += value;
            }
            remove
            {
                this.QueryContinueDrag -= value;
            }
        }

        event QueryAccessibilityHelpEventHandler IControl.QueryAccessibilityHelp
        {
            add
            {
                this.QueryAccessibilityHelp += value;
            }
            remove
            {
                this.QueryAccessibilityHelp -= value;
            }
        }

        event EventHandler IControl.DoubleClick
        {
            add
            {
                this.DoubleClick += value;
            }
            remove
            {
                this.DoubleClick -= value;
            }
        }

        event EventHandler IControl.Enter
        {
            add
            {
                this.Enter += value;
            }
            remove
            {
                this.Enter -= value;
            }
        }

        event EventHandler IControl.GotFocus
        {
            add
            {
                this.GotFocus += value;
            }
            remove
            {
                this.GotFocus -= value;
            }
        }

        event KeyEventHandler IControl.KeyDown
        {
            add
            {
                this.KeyDown += value;
            }
            remove
            {
                this.KeyDown -= value;
            }
        }

        event KeyPressEventHandler IControl.KeyPress
        {
            add
            {
                this.KeyPress += value;
            }
            remove
            {
                this.KeyPress -= value;
            }
        }

        event KeyEventHandler IControl.KeyUp
        {
            add
            {
                this.KeyUp += value;
            }
            remove
            {
                this.KeyUp -= value;
            }
        }

        event LayoutEventHandler IControl.Layout
        {
            add
            {
                this.Layout += value;
            }
            remove
            {
                this.Layout -= value;
            }
        }

        event EventHandler IControl.Leave
        {
            add
            {
                this.Leave += value;
            }
            remove
            {
                this.Leave -= value;
            }
        }

        event EventHandler IControl.LostFocus
        {
            add
            {
                this.LostFocus += value;
            }
            remove
            {
                this.LostFocus -= value;
            }
        }

        event MouseEventHandler IControl.MouseClick
        {
            add
            {
                this.MouseClick += value;
            }
            remove
            {
                this.MouseClick -= value;
            }
        }

        event MouseEventHandler IControl.MouseDoubleClick
        {
            add
            {
                this.MouseDoubleClick += value;
            }
            remove
            {
                this.MouseDoubleClick -= value;
            }
        }

        event EventHandler IControl.MouseCaptureChanged
        {
            add
            {
                this.MouseCaptureChanged += value;
            }
            remove
            {
                this.MouseCaptureChanged -= value;
            }
        }

        event MouseEventHandler IControl.MouseDown
        {
            add
            {
                this.MouseDown += value;
            }
            remove
            {
                this.MouseDown -= value;
            }
        }

        event EventHandler IControl.MouseEnter
        {
            add
            {
                this.MouseEnter += value;
            }
            remove
            {
                this.MouseEnter -= value;
            }
        }

        event EventHandler IControl.MouseLeave
        {
            add
            {
                this.MouseLeave += value;
            }
            remove
            {
                this.MouseLeave -= value;
            }
        }

        event EventHandler IControl.MouseHover
        {
            add
            {
                this.MouseHover += value;
            }
            remove
            {
                this.MouseHover -= value;
            }
        }

        event MouseEventHandler IControl.MouseMove
        {
            add
            {
                this.MouseMove += value;
            }
            remove
            {
                this.MouseMove -= value;
            }
        }

        event MouseEventHandler IControl.MouseUp
        {
            add
            {
                this.MouseUp += value;
            }
            remove
            {
                this.MouseUp -= value;
            }
        }

        event MouseEventHandler IControl.MouseWheel
        {
            add
            {
                this.MouseWheel += value;
            }
            remove
            {
                this.MouseWheel -= value;
            }
        }

        event EventHandler IControl.Move
        {
            add
            {
                this.Move += value;
            }
            remove
            {
                this.Move -= value;
            }
        }

        event EventHandler IControl.Resize
        {
            add
            {
                this.Resize += value;
            }
            remove
            {
                this.Resize -= value;
            }
        }

        event UICuesEventHandler IControl.ChangeUICues
        {
            add
            {
                this.ChangeUICues += value;
            }
            remove
            {
                this.ChangeUICues -= value;
            }
        }

        event EventHandler IControl.StyleChanged
        {
            add
            {
                this.StyleChanged += value;
            }
            remove
            {
                this.StyleChanged -= value;
            }
        }

        event EventHandler IControl.SystemColorsChanged
        {
            add
            {
                this.SystemColorsChanged += value;
            }
            remove
            {
                this.SystemColorsChanged -= value;
            }
        }

        event System.ComponentModel.CancelEventHandler IControl.Validating
        {
            add
            {
                this.Validating += value;
            }
            remove
            {
                this.Validating -= value;
            }
        }

        event EventHandler IControl.Validated
        {
            add
            {
                this.Validated += value;
            }
            remove
            {
                this.Validated -= value;
            }
        }

        event EventHandler IControl.ParentChanged
        {
            add
            {
                this.ParentChanged += value;
            }
            remove
            {
                this.ParentChanged -= value;
            }
        }

        event EventHandler IControl.ImeModeChanged
        {
            add
            {
                this.ImeModeChanged += value;
            }
            remove
            {
                this.ImeModeChanged -= value;
            }
        }
        #endregion

        #region IContainerFormMovableControls Members

        /// <summary>
        /// Gives container callers the same child collection as IControl.Controls.
        /// </summary>
        Control.ControlCollection IContainerForMovableControls.Controls
        {
            get { return this.Controls; }
        }
        /// <summary>
        /// Resizing through this interface changes the same Size that SaveToCtl writes as CtlWidth
        /// and CtlHeight.
        /// </summary>
        Size IContainerForMovableControls.Size
        {
            get
            {
                return this.Size;
            }
            set
            {
                this.Size = value;
            }
        }
        /// <summary>
        /// The same Name as IControl.Name and the value that SaveToCtl stores as CtlName.
        /// </summary>
        string IContainerForMovableControls.Name
        {
            get
            {
                return this.Name;
            }
            set
            {
                this.Name = value;
            }
        }
        /// <summary>
        /// Converts a screen point into this box's client coordinates, for example a drop point
        /// from OnDragDrop.
        /// </summary>
        Point IContainerForMovableControls.PointToClient(Point p)
        {
            return this.PointToClient(p);
        }

        #endregion
    }
}
