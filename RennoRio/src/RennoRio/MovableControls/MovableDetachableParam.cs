/*
 * Implements a movable container control for a designer surface: it can be dropped onto a form,
 * loaded from a data row, saved through SQL parameters and edited in a property grid through its
 * exposer. The constructor creates the DetachablePropExposer and the context menu; when the
 * control comes from a drop, it also hands a TimerOneShot a callback that links the exposer to the
 * property grid. AfterDragDrop assigns a name and, in param mode, a default size, default texts, a
 * MoverResizer and an optional TabIndexGrip; AfterReadFromCtl runs it first and then overwrites
 * the values from a Ctl row, whose columns SaveToCtl writes back. List-view items dragged onto the
 * control are filtered and passed to MovableStatic.DragDrop, and each added child can raise
 * MaxTabIndex. The IControl and IContainerForMovableControls sections forward each interface
 * member to the matching inherited Control member.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;

using MercatorApi;
using MercatorConverter;

using RennoRio.Interfaces;
using RennoRio.MovableControls.Interfaces;
using RennoRio.MovableControls.Tools;
using RennoRio._BaseClasses;

namespace RennoRio.MovableControls
{
    /// <summary>
    /// An empty DesignerCategory stops Visual Studio from opening this file in the forms designer,
    /// and ToolboxItem(false) keeps the class out of the toolbox, so instances only appear through
    /// code such as a drop or a load.
    /// </summary>
    [System.ComponentModel.DesignerCategory("")]
    [System.ComponentModel.ToolboxItem(false)]
    class MovableDetachableParam : MercatorRectangle, IMovableControlParam, IControl, IContainerForMovableControls, MovableControls.Interfaces.IMovableControlParamWithTabIndexGrip
    {
        /// <summary>
        /// nameof yields the literal class name "MovableDetachableParam", so renaming the class
        /// also changes this value.
        /// </summary>
        internal const string TYPENAME = nameof(MovableDetachableParam);
        /// <summary>
        /// Stays null unless AfterDragDrop runs in param mode or the MoverResizer property is
        /// assigned, so any code reading it must allow for null.
        /// </summary>
        internal MoverResizer moverResizer;

        /// <summary>
        /// Created in the constructor with this control as its owner; it is the object placed in
        /// the property grid, not the control itself.
        /// </summary>
        internal DetachablePropExposer exposer;

        /// <summary>
        /// Only created when MovableStatic.tabIndexGrips is non-null at the time AfterDragDrop runs
        /// in param mode; otherwise it stays null.
        /// </summary>
        internal TabIndexGrip tabIndexGrip;

        internal int Niveau = 0;

        /// <summary>
        /// Saved with surrounding whitespace trimmed but not truncated, unlike the four text fields
        /// below.
        /// </summary>
        internal string Dept = "";
        /// <summary>
        /// TextF, TextN, TextE and TextD round-trip through the CtlTextF, CtlTextN, CtlTextE and
        /// CtlTextD columns, and each is cut to its MovableStatic length limit on save.
        /// </summary>
        internal string TextF = "";
        internal string TextN = "";
        internal string TextE = "";
        internal string TextD = "";

        /// <summary>
        /// Persisted through the CtlDelIfOnlyLabels column; this class only stores and saves it.
        /// </summary>
        internal bool delIfOnlyLabels;

        /// <summary>
        /// Holds the highest TabIndex seen among qualifying child controls; see OnControlAdded for
        /// how it is raised.
        /// </summary>
        private int _maxTabIndex;
        /// <summary>
        /// Only read and written through LastShowTabIndex; this class itself does not change it.
        /// </summary>
        private int _lastShowTabIndex;

        /// <summary>
        /// Behaves like a control that was not created by a drop, so no one-shot property-grid link
        /// is scheduled.
        /// </summary>
        public MovableDetachableParam()
            : this(false)
        {
        }

        /// <summary>
        /// fromDrop tells whether the control is created by a drag-and-drop; only then is the
        /// delayed property-grid link set up.
        /// </summary>
        public MovableDetachableParam(bool fromDrop)
        {
            // Without AllowDrop, WinForms would not raise DragOver or DragDrop on this control,
            // and the two overrides below would never run.
            AllowDrop = true;

            // The exposer must exist before anything else runs, because OnClick, LinkToPropGrid
            // and timer_Tick all pass it on.
            this.exposer = new DetachablePropExposer(this);
            MovableStatic.AddContextMenu(this);

            if (fromDrop)
            {
                // The TimerOneShot is given timer_Tick as its callback; the object is not stored,
                // so it is never cancelled from here.
                new TimerOneShot(timer_Tick);
            }
        }

        /// <summary>
        /// Exposes the moverResizer field for the IMovableControlParam contract; assigning null
        /// detaches it.
        /// </summary>
        public MoverResizer MoverResizer
        {
            get { return this.moverResizer; }
            set { this.moverResizer = value; }
        }

        /// <summary>
        /// The setter casts to DetachablePropExposer, so assigning any other PropExposer type
        /// throws InvalidCastException, while null is accepted.
        /// </summary>
        public PropExposer Exposer
        {
            get { return this.exposer; }
            set { this.exposer = (DetachablePropExposer)value; }
        }

        /// <summary>
        /// Plain access to the tabIndexGrip field, which may be null when no grips were active
        /// during AfterDragDrop.
        /// </summary>
        public TabIndexGrip TabIndexGrip
        {
            get { return this.tabIndexGrip;}
            set {this.tabIndexGrip = value;}
        }

        /// <summary>
        /// Writable from outside, so callers can reset it; OnControlAdded only ever raises it.
        /// </summary>
        public int MaxTabIndex
        {
            get { return this._maxTabIndex; }
            set { this._maxTabIndex = value; }
        }


        /// <summary>
        /// Stored for callers that implement tab-index display; nothing in this class reads it.
        /// </summary>
        public int LastShowTabIndex
        {
            get { return this._lastShowTabIndex; }
            set { this._lastShowTabIndex = value; }
        }



        internal bool afterDone;

        public bool AfterDone
        {
            get { return this.afterDone; }
            set { this.afterDone = value; }
        }


        /// <summary>
        /// Callback given to the TimerOneShot in the constructor; it passes true, so LinkToPropGrid
        /// ignores the Shift key state when it selects the new control.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            LinkToPropGrid(true);
        }

        /// <summary>
        /// base.OnControlAdded raises the ControlAdded event first, so handlers subscribed to that
        /// event see MaxTabIndex before this child has been counted.
        /// </summary>
        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);

            //IF Control is IMovableControlParam && ControlNotMovableLineParam
            if ((e.Control as IMovableControlParam) != null && (e.Control as MovableLineParam) == null)
            {
                // Line controls are left out, so their tab indexes never raise MaxTabIndex. For
                // example, adding params with TabIndex 3, 7 and then 5 leaves MaxTabIndex at 7; a
                // MovableLineParam with TabIndex 9 would leave it at 7.
                IMovableControlParam lastIMovableControlParam = (IMovableControlParam)e.Control;
                // The value only rises here; removing a child does not lower it through this
                // method.
                if (lastIMovableControlParam.TabIndex > MaxTabIndex) MaxTabIndex = lastIMovableControlParam.TabIndex;
            }
        }

        /// <summary>
        /// base.OnClick raises Click before the selection changes, so Click handlers still see the
        /// previous property-grid selection.
        /// </summary>
        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);

            // If the exposer is already part of a multi-selection, the click returns early and
            // keeps that group intact instead of collapsing it to this one control.
            if(MovableStatic.PropertyGridSelectedObjects != null)
                foreach (object obj in MovableStatic.PropertyGridSelectedObjects)
                    if (obj.Equals(exposer)) return;

            // The multi-selection is cleared first so that the single selected object set next
            // replaces it rather than being combined with it.
            MovableStatic.PropertyGridSelectedObjects = null;

            MovableStatic.PropertyGridSelectedObject = exposer;
        }

        /// <summary>
        /// base.OnDragOver runs first and raises DragOver, so whatever effect a DragOver handler
        /// sets is overwritten by the logic below.
        /// </summary>
        protected override void OnDragOver(DragEventArgs e)
        {
            base.OnDragOver(e);

            // Only ListViewItem payloads are considered; files, text or any other drag data always
            // get DragDropEffects.None.
            if (e.Data.GetDataPresent(typeof(ListViewItem)))
            {
                ListViewItem lvi = (ListViewItem)e.Data.GetData(typeof(ListViewItem));

                // Items whose text is "-", "Label" or "Param" are refused, so those entries cannot
                // be dropped into this container; every other list-view item is accepted as a
                // Move.
                if (lvi.Text == "-" || lvi.Text == "Label" || lvi.Text == "Param")
                    e.Effect = DragDropEffects.None;
                else
                    e.Effect = DragDropEffects.Move;
            }
            else
                e.Effect = DragDropEffects.None;
        }

        /// <summary>
        /// WinForms only raises DragDrop when the last DragOver left an effect other than None, so
        /// refused item texts normally never reach this method.
        /// </summary>
        protected override void OnDragDrop(DragEventArgs e)
        {
            base.OnDragDrop(e);

            if (e.Data.GetDataPresent(typeof(ListViewItem)))
            {
                ListViewItem lvi = (ListViewItem)e.Data.GetData(typeof(ListViewItem));

                // DragEventArgs X and Y are screen coordinates, so MovableStatic.DragDrop receives
                // a screen point and this control as the target container, which can map it with
                // PointToClient.
                MovableStatic.DragDrop(lvi.Text, this, new Point(e.X, e.Y));
            }
        }

        /// <summary>
        /// Delegates to the shared MovableStatic.LinkToPropGrid with this control's exposer;
        /// ignoreShiftKey is passed through unchanged.
        /// </summary>
        public void LinkToPropGrid(bool ignoreShiftKey)
        {
            MovableStatic.LinkToPropGrid(ignoreShiftKey, exposer);
        }

        /// <summary>
        /// Called after a drop and, through AfterReadFromCtl, after a load. Outside param mode only
        /// the name is set, and the mover, grip, size and texts are left as they are.
        /// </summary>
        public void AfterDragDrop(bool IsParamMode)
        {
            // Api.Ident supplies the control name; when loading, AfterReadFromCtl replaces it with
            // the stored CtlName.
            Name = Api.Ident();

            if (IsParamMode)
            {
                // Default size for a newly dropped param in pixels: 160 wide and 80 high.
                Size = new Size(160, 80);

                // Default text values for a new param; TextN starts empty, and the other three
                // receive fixed placeholder strings.
                TextF = "CtlName";
                TextN = "";
                TextE = "(Výběr je ignorován)";
                TextD = "(Není-li výraz, je ignorován)";

                // A new MoverResizer is created on every param-mode call, so calling this method
                // twice replaces the earlier instance.
                this.moverResizer = new MoverResizer(this);

                // A grip is created only while MovableStatic.tabIndexGrips is non-null; otherwise
                // tabIndexGrip keeps its previous value.
                if (MovableStatic.tabIndexGrips != null) tabIndexGrip = new TabIndexGrip(this);
            }
        }

        /// <summary>
        /// dr must contain every Ctl column read below, or the indexer throws ArgumentException.
        /// Convert.ToInt32 and Convert.ToBoolean throw InvalidCastException on DBNull, while
        /// ToString on DBNull returns an empty string.
        /// </summary>
        public void AfterReadFromCtl(DataRow dr, bool IsParamMode)
        {
            // AfterDragDrop must run first: it creates the mover-resizer and grip and sets
            // defaults, which the loaded values then overwrite. In the reverse order the 160 x 80
            // size and default texts would replace the stored ones.
            AfterDragDrop(IsParamMode);

            Name = dr["CtlName"].ToString();
            // CtlX and CtlY are in the parent's client coordinates, for example 12 and 40 place
            // the control 12 pixels right and 40 pixels down from the parent's client origin.
            Location = new Point(Convert.ToInt32(dr["CtlX"]), Convert.ToInt32(dr["CtlY"]));
            Size = new Size(Convert.ToInt32(dr["CtlWidth"]), Convert.ToInt32(dr["CtlHeight"]));
            // The anchor is stored as a string and parsed back by StringConverter, mirroring
            // FromAnchorStyles in SaveToCtl.
            Anchor = StringConverter.ToAnchorStyles(dr["CtlAnchor"].ToString()); 
            Niveau = Convert.ToInt32(dr["CtlLevel"]);
            // Setting TabIndex here does not change MaxTabIndex, which only tracks this control's
            // own children.
            TabIndex = Convert.ToInt32(dr["CtlTabIndex"]);
            Dept = dr["CtlDept"].ToString();
            TextF = dr["CtlTextF"].ToString();
            TextN = dr["CtlTextN"].ToString();
            TextE = dr["CtlTextE"].ToString();
            TextD = dr["CtlTextD"].ToString();
            // Colours are stored as strings and converted with StringConverter.ToColor, the
            // inverse of FromColor used on save.
            BackColor = StringConverter.ToColor(dr["CtlBackColor"].ToString());
            BorderColor = StringConverter.ToColor(dr["CtlBorderColor"].ToString());
            BorderSize = Convert.ToInt32(dr["CtlBorderWidth"]);
            delIfOnlyLabels = Convert.ToBoolean(dr["CtlDelIfOnlyLabels"]);
            // Goes through the AfterDone property, which writes the afterDone field.
            AfterDone = Convert.ToBoolean(dr["CtlAfterDone"]);
         }
    
        /// <summary>
        /// Fills a SqlCommand with one parameter per stored column and leaves execution and the
        /// returned success flag to MovableStatic.DoSqlCommandSaveToCtl. The command is disposed
        /// when that helper returns, so the helper must not keep it.
        /// </summary>
        public bool SaveToCtl(string Module, string ParentName)
        {
            using (SqlCommand command = new SqlCommand())
            {
                // A char plus a string concatenates to a string, so a Module of "Orders" is stored
                // as ".Orders".
                command.Parameters.AddWithValue("@CtlModule", '.' + Module);
                SqlParameter p1 = command.Parameters.AddWithValue("@CtlName", Name.ToString());
                // The type is always written as "Param", whatever mode the control was created in.
                command.Parameters.AddWithValue("@CtlType", "Param");

                SqlParameter p2 = command.Parameters.AddWithValue("@CtlX", Location.X);
                SqlParameter p3 = command.Parameters.AddWithValue("@CtlY", Location.Y);
                SqlParameter p4 = command.Parameters.AddWithValue("@CtlWidth", Size.Width);
                SqlParameter p5 = command.Parameters.AddWithValue("@CtlHeight", Size.Height);

                // Anchor is written as text through StringConverter so AfterReadFromCtl can read
                // it back with ToAnchorStyles.
                SqlParameter p6 = command.Parameters.AddWithValue("@CtlAnchor", StringConverter.FromAnchorStyles(Anchor));
                command.Parameters.AddWithValue("@CtlTabIndex", TabIndex);
                // ParentName is supplied by the caller and is not read back by AfterReadFromCtl.
                SqlParameter p7 = command.Parameters.AddWithValue("@CtlParentName", ParentName);
                SqlParameter p8 = command.Parameters.AddWithValue("@CtlLevel", Niveau);
                SqlParameter p9 = command.Parameters.AddWithValue("@CtlDept", Dept.Trim());
                // Each text is cut to its own MovableStatic length limit before saving, so longer
                // values lose their tail rather than overflow the column.
                command.Parameters.AddWithValue("@CtlTextF", Api.Truncate(TextF, MovableStatic.CtlTextFLength));
                SqlParameter p10 = command.Parameters.AddWithValue("@CtlTextN", Api.Truncate(TextN, MovableStatic.CtlTextNLength));
                command.Parameters.AddWithValue("@CtlTextE", Api.Truncate(TextE, MovableStatic.CtlTextELength));
                SqlParameter p11 = command.Parameters.AddWithValue("@CtlTextD", Api.Truncate(TextD, MovableStatic.CtlTextDLength));

                // Both colours go through StringConverter.FromColor, matching the ToColor calls in
                // AfterReadFromCtl.
                SqlParameter p12 = command.Parameters.AddWithValue("@CtlBackColor", StringConverter.FromColor(BackColor));
                SqlParameter p13 = command.Parameters.AddWithValue("@CtlBorderColor", StringConverter.FromColor(BorderColor));
                command.Parameters.AddWithValue("@CtlBorderWidth", BorderSize);

                // AddWithValue infers the SQL type from the .NET value, so these two booleans are
                // sent as bit parameters.
                SqlParameter p14 = command.Parameters.AddWithValue("@CtlDelIfOnlyLabels", delIfOnlyLabels);
                command.Parameters.AddWithValue("@CtlAfterDone", AfterDone);

                return MovableStatic.DoSqlCommandSaveToCtl(command);
            }
        }

        #region IControl
        /// <summary>
        /// From here on, each IControl member is an explicit interface implementation that forwards
        /// to the inherited Control member of the same name. Callers holding an IControl reference
        /// therefore act on this control without seeing its concrete type.
        /// </summary>
        string IControl.AccessibleDefaultActionDescription
        {
            get { return AccessibleDefaultActionDescription; }
            set { AccessibleDefaultActionDescription = value; }
        }

        string IControl.AccessibleDescription
        {
            get { return AccessibleDescription; }
            set { AccessibleDescription = value; }
        }

        string IControl.AccessibleName
        {
            get { return AccessibleName; }
            set { AccessibleName = value; }
        }

        AccessibleRole IControl.AccessibleRole
        {
            get { return AccessibleRole; }
            set { AccessibleRole = value; }
        }

        int IControl.Bottom
        {
            get { return Bottom; }
        }

        /// <summary>
        /// Only a setter is provided, so Bounds can be assigned through IControl but not read
        /// through it.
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
            get { return Capture; }
            set { Capture = value; }
        }

        bool IControl.CausesValidation
        {
            get { return CausesValidation; }
            set { CausesValidation = value; }
        }

        Rectangle IControl.ClientRectangle
        {
            get { return ClientRectangle; }
        }

        Size IControl.ClientSize
        {
            get { return ClientSize; }
            set { ClientSize = value; }
        }

        /// <summary>
        /// CompanyName, ProductName and ProductVersion are read-only values that Control takes from
        /// the attributes of the assembly containing the control's type.
        /// </summary>
        string IControl.CompanyName
        {
            get { return CompanyName; }
        }

        bool IControl.ContainsFocus
        {
            get { return ContainsFocus; }
        }

        /// <summary>
        /// Gives IControl callers the live child collection, so adding to it runs OnControlAdded
        /// and can raise MaxTabIndex.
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
            get { return Enabled; }
            set { Enabled = value; }
        }

        bool IControl.HasChildren
        {
            get { return HasChildren; }
        }

        int IControl.Height
        {
            get { return Height; }
            set { Height = value; }
        }

        bool IControl.IsHandleCreated
        {
            get { return IsHandleCreated; }
        }

        bool IControl.IsAccessible
        {
            get { return IsAccessible; }
            set { IsAccessible = value; }
        }

        bool IControl.IsMirrored
        {
            get { return IsMirrored; }
        }

        int IControl.Left
        {
            get { return Left; }
            set { Left = value; }
        }

        Point IControl.Location
        {
            get { return Location; }
            set { Location = value; }
        }

        Padding IControl.Margin
        {
            get { return Margin; }
            set { Margin = value; }
        }

        string IControl.Name
        {
            get { return Name; }
            set { Name = value; }
        }

        /// <summary>
        /// Assigning Parent through the interface moves the control into the new parent's Controls
        /// collection; null removes it from its current parent.
        /// </summary>
        Control IControl.Parent
        {
            get { return Parent; }
            set { Parent = value; }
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
            get { return Region; }
            set { Region = value; }
        }

        int IControl.Right
        {
            get { return Right; }
        }

        Size IControl.Size
        {
            get { return Size; }
            set { Size = value; }
        }

        int IControl.TabIndex
        {
            get { return TabIndex; }
            set { TabIndex = value; }
        }

        bool IControl.TabStop
        {
            get { return TabStop; }
            set { TabStop = value; }
        }

        object IControl.Tag
        {
            get { return Tag; }
            set { Tag = value; }
        }

        int IControl.Top
        {
            get { return Top; }
            set { Top = value; }
        }

        Control IControl.TopLevelControl
        {
            get { return TopLevelControl; }
        }

        bool IControl.UseWaitCursor
        {
            get { return UseWaitCursor; }
            set { UseWaitCursor = value; }
        }

        bool IControl.Visible
        {
            get { return Visible; }
            set { Visible = value; }
        }

        int IControl.Width
        {
            get { return Width; }
            set { Width = value; }
        }

        Size IControl.PreferredSize
        {
            get { return PreferredSize; }
        }

        Padding IControl.Padding
        {
            get { return Padding; }
            set { Padding = value; }
        }
        #endregion

        #region ImeMode property
        ImeMode IControl.ImeMode
        {
            get { return ImeMode; }
            set { ImeMode = value; }
        }
        #endregion

        #region ResetBindings method
        /// <summary>
        /// Forwards to Control.ResetBindings, which refreshes data bindings on this control.
        /// </summary>
        void IControl.ResetBindings()
        {
            ResetBindings();
        }
        #endregion

        #region BeginInvoke method
        /// <summary>
        /// BeginInvoke queues the delegate on the thread that owns the control's handle and returns
        /// at once, unlike Invoke further below, which waits for the result.
        /// </summary>
        IAsyncResult IControl.BeginInvoke(Delegate method)
        {
            return BeginInvoke(method);
        }
        #endregion

        #region BringToFront method
        void IControl.BringToFront()
        {
            BringToFront();
        }
        #endregion

        #region Contains method
        /// <summary>
        /// Contains is true for any descendant of this control, not only for direct children.
        /// </summary>
        bool IControl.Contains(Control ctl)
        {
            return Contains(ctl);
        }
        #endregion

        #region CreateGraphics method
        Graphics IControl.CreateGraphics()
        {
            return CreateGraphics();
        }
        #endregion

        #region CreateControl method
        void IControl.CreateControl()
        {
            CreateControl();
        }
        #endregion

        #region DoDragDrop method
        /// <summary>
        /// Starts a drag with this control as the source and returns the effect chosen by the drop
        /// target once the drag ends.
        /// </summary>
        DragDropEffects IControl.DoDragDrop(object data, DragDropEffects allowedEffects)
        {
            return DoDragDrop(data, allowedEffects);
        }
        #endregion

        #region DrawToBitmap method
        void IControl.DrawToBitmap(Bitmap bitmap, Rectangle targetBounds)
        {
            DrawToBitmap(bitmap, targetBounds);
        }
        #endregion

        #region FindForm method
        Form IControl.FindForm()
        {
            return FindForm();
        }
        #endregion

        #region Focus method
        bool IControl.Focus()
        {
            return Focus();
        }
        #endregion

        #region GetChildAtPoint method
        /// <summary>
        /// Both GetChildAtPoint overloads take a point in this control's client coordinates; the
        /// skip flags let hidden, disabled or transparent children be passed over.
        /// </summary>
        Control IControl.GetChildAtPoint(Point pt, GetChildAtPointSkip skip)
        {
            return GetChildAtPoint(pt, skip);
        }
        #endregion

        #region GetChildAtPoint method
        Control IControl.GetChildAtPoint(Point pt)
        {
            return GetChildAtPoint(pt);
        }
        #endregion

        #region GetContainerControl method
        IContainerControl IControl.GetContainerControl()
        {
            return GetContainerControl();
        }
        #endregion

        #region GetNextControl method
        Control IControl.GetNextControl(Control ctl, bool forward)
        {
            return GetNextControl(ctl, forward);
        }
        #endregion

        #region Hide method
        void IControl.Hide()
        {
            Hide();
        }
        #endregion

        #region Invalidate method
        /// <summary>
        /// The six Invalidate overloads mark all or part of the control for repainting; those with
        /// invalidateChildren also repaint child controls when it is true.
        /// </summary>
        void IControl.Invalidate(Region region)
        {
            Invalidate(region);
        }

        void IControl.Invalidate(Region region, bool invalidateChildren)
        {
            Invalidate(region, invalidateChildren);
        }

        void IControl.Invalidate()
        {
            Invalidate();
        }

        void IControl.Invalidate(bool invalidateChildren)
        {
            Invalidate(invalidateChildren);
        }

        void IControl.Invalidate(Rectangle rc)
        {
            Invalidate(rc);
        }

        void IControl.Invalidate(Rectangle rc, bool invalidateChildren)
        {
            Invalidate(rc, invalidateChildren);
        }
        #endregion

        #region Invoke method
        /// <summary>
        /// Invoke runs the delegate on the control's thread and blocks until it finishes, returning
        /// the delegate's result.
        /// </summary>
        object IControl.Invoke(Delegate method)
        {
            return Invoke(method);
        }
        #endregion

        #region PerformLayout method
        void IControl.PerformLayout()
        {
            PerformLayout();
        }
        #endregion

        #region PerformLayout method
        void IControl.PerformLayout(Control affectedControl, string affectedProperty)
        {
            PerformLayout(affectedControl, affectedProperty);
        }
        #endregion

        #region PointToClient method
        /// <summary>
        /// Converts a screen point to client coordinates; PointToScreen below does the reverse.
        /// </summary>
        Point IControl.PointToClient(Point p)
        {
            return PointToClient(p);
        }
        #endregion

        #region PointToScreen method
        Point IControl.PointToScreen(Point p)
        {
            return PointToScreen(p);
        }
        #endregion

        #region RectangleToClient method
        Rectangle IControl.RectangleToClient(Rectangle r)
        {
            return RectangleToClient(r);
        }
        #endregion

        #region RectangleToScreen method
        Rectangle IControl.RectangleToScreen(Rectangle r)
        {
            return RectangleToScreen(r);
        }
        #endregion

        #region ResumeLayout method
        /// <summary>
        /// ResumeLayout without an argument also performs pending layout; the bool overload lets
        /// callers skip it.
        /// </summary>
        void IControl.ResumeLayout()
        {
            ResumeLayout();
        }

        void IControl.ResumeLayout(bool performLayout)
        {
            ResumeLayout(performLayout);
        }
        #endregion

        #region Scale method
        /// <summary>
        /// Scale multiplies location and size by the factor, for example 1.5 turns a 160 x 80
        /// control into 240 x 120.
        /// </summary>
        void IControl.Scale(SizeF factor)
        {
            Scale(factor);
        }
        #endregion

        #region Select method
        void IControl.Select()
        {
            Select();
        }
        #endregion

        #region SelectNextControl method
        /// <summary>
        /// Forwards the full tab-navigation search, with ctl as the starting point and the flags
        /// controlling direction, nesting and wrap-around.
        /// </summary>
        bool IControl.SelectNextControl(Control ctl, bool forward, bool nested, bool wrap, bool overflow)
        {
            return SelectNextControl(ctl, forward, nested, wrap, overflow);
        }
        #endregion

        #region SendToBack method
        void IControl.SendToBack()
        {
            SendToBack();
        }
        #endregion

        #region SetBounds method
        /// <summary>
        /// The overload with BoundsSpecified changes only the named parts of the bounds and leaves
        /// the others as they are.
        /// </summary>
        void IControl.SetBounds(Int32 x, Int32 y, Int32 width, Int32 height)
        {
            SetBounds(x, y, width, height);
        }

        void IControl.SetBounds(Int32 x, Int32 y, Int32 width, Int32 height, BoundsSpecified specified)
        {
            SetBounds(x, y, width, height, specified);
        }
        #endregion

        #region Show method
        void IControl.Show()
        {
            Show();
        }
        #endregion

        #region SuspendLayout method
        /// <summary>
        /// SuspendLayout calls should be paired with a ResumeLayout call, or layout stays
        /// suspended.
        /// </summary>
        void IControl.SuspendLayout()
        {
            SuspendLayout();
        }
        #endregion

        #region Update method
        void IControl.Update()
        {
            Update();
        }
        #endregion

        #region ResetImeMode method
        void IControl.ResetImeMode()
        {
            ResetImeMode();
        }
        #endregion

        #region AutoSizeChanged event
        /// <summary>
        /// From here on, every IControl event forwards add and remove to the control's own event,
        /// so handlers attached through the interface are raised by the normal Control events.
        /// </summary>
        event EventHandler IControl.AutoSizeChanged
        {
            add { AutoSizeChanged += value; }
            remove { AutoSizeChanged -= value; }
        }
        #endregion

        #region BackColorChanged event
        event EventHandler IControl.BackColorChanged
        {
            add { BackColorChanged += value; }
            remove { BackColorChanged -= value; }
        }
        #endregion

        #region BackgroundImageChanged event
        event EventHandler IControl.BackgroundImageChanged
        {
            add { BackgroundImageChanged += value; }
            remove { BackgroundImageChanged -= value; }
        }
        #endregion

        #region BackgroundImageLayoutChanged event
        event EventHandler IControl.BackgroundImageLayoutChanged
        {
            add { BackgroundImageLayoutChanged += value; }
            remove { BackgroundImageLayoutChanged -= value; }
        }
        #endregion

        #region BindingContextChanged event
        event EventHandler IControl.BindingContextChanged
        {
            add { BindingContextChanged += value; }
            remove { BindingContextChanged -= value; }
        }
        #endregion

        #region CausesValidationChanged event
        event EventHandler IControl.CausesValidationChanged
        {
            add { CausesValidationChanged += value; }
            remove { CausesValidationChanged -= value; }
        }
        #endregion

        #region ClientSizeChanged event
        event EventHandler IControl.ClientSizeChanged
        {
            add { ClientSizeChanged += value; }
            remove { ClientSizeChanged -= value; }
        }
        #endregion

        #region ContextMenuChanged event
        event EventHandler IControl.ContextMenuChanged
        {
            add { ContextMenuChanged += value; }
            remove { ContextMenuChanged -= value; }
        }
        #endregion

        #region ContextMenuStripChanged event
        event EventHandler IControl.ContextMenuStripChanged
        {
            add { ContextMenuStripChanged += value; }
            remove { ContextMenuStripChanged -= value; }
        }
        #endregion

        #region CursorChanged event
        event EventHandler IControl.CursorChanged
        {
            add { CursorChanged += value; }
            remove { CursorChanged -= value; }
        }
        #endregion


        #region DockChanged event
        event EventHandler IControl.DockChanged
        {
            add { DockChanged += value; }
            remove { DockChanged -= value; }
        }
        #endregion

        #region EnabledChanged event
        event EventHandler IControl.EnabledChanged
        {
            add { EnabledChanged += value; }
            remove { EnabledChanged -= value; }
        }
        #endregion

        #region FontChanged event
        event EventHandler IControl.FontChanged
        {
            add { FontChanged += value; }
            remove { FontChanged -= value; }
        }
        #endregion

        #region ForeColorChanged event
        event EventHandler IControl.ForeColorChanged
        {
            add { ForeColorChanged += value; }
            remove { ForeColorChanged -= value; }
        }
        #endregion

        #region LocationChanged event
        event EventHandler IControl.LocationChanged
        {
            add { LocationChanged += value; }
            remove { LocationChanged -= value; }
        }
        #endregion

        #region MarginChanged event
        event EventHandler IControl.MarginChanged
        {
            add { MarginChanged += value; }
            remove { MarginChanged -= value; }
        }
        #endregion

        #region RegionChanged event
        event EventHandler IControl.RegionChanged
        {
            add { RegionChanged += value; }
            remove { RegionChanged -= value; }
        }
        #endregion

        #region RightToLeftChanged event
        event EventHandler IControl.RightToLeftChanged
        {
            add { RightToLeftChanged += value; }
            remove { RightToLeftChanged -= value; }
        }
        #endregion

        #region SizeChanged event
        event EventHandler IControl.SizeChanged
        {
            add { SizeChanged += value; }
            remove { SizeChanged -= value; }
        }
        #endregion

        #region TabIndexChanged event
        event EventHandler IControl.TabIndexChanged
        {
            add { TabIndexChanged += value; }
            remove { TabIndexChanged -= value; }
        }
        #endregion

        #region TabStopChanged event
        event EventHandler IControl.TabStopChanged
        {
            add { TabStopChanged += value; }
            remove { TabStopChanged -= value; }
        }
        #endregion

        #region TextChanged event
        /// <summary>
        /// Handlers for TextChanged fire on changes to the control's Text, not on changes to TextF,
        /// TextN, TextE or TextD.
        /// </summary>
        event EventHandler IControl.TextChanged
        {
            add { TextChanged += value; }
            remove { TextChanged -= value; }
        }
        #endregion

        #region VisibleChanged event
        event EventHandler IControl.VisibleChanged
        {
            add { VisibleChanged += value; }
            remove { VisibleChanged -= value; }
        }
        #endregion

        #region Click event
        /// <summary>
        /// Click handlers attached here run inside base.OnClick, before OnClick updates the
        /// property-grid selection.
        /// </summary>
        event EventHandler IControl.Click
        {
            add { Click += value; }
            remove { Click -= value; }
        }
        #endregion

        #region ControlAdded event
        /// <summary>
        /// ControlAdded handlers run from base.OnControlAdded, so they fire before MaxTabIndex is
        /// raised for the new child.
        /// </summary>
        event ControlEventHandler IControl.ControlAdded
        {
            add { ControlAdded += value; }
            remove { ControlAdded -= value; }
        }
        #endregion

        #region ControlRemoved event
        event ControlEventHandler IControl.ControlRemoved
        {
            add { ControlRemoved += value; }
            remove { ControlRemoved -= value; }
        }
        #endregion

        #region DragDrop event
        /// <summary>
        /// DragDrop handlers attached here run before the item is passed to MovableStatic.DragDrop,
        /// because OnDragDrop calls the base method first.
        /// </summary>
        event DragEventHandler IControl.DragDrop
        {
            add { DragDrop += value; }
            remove { DragDrop -= value; }
        }
        #endregion

        #region DragEnter event
        event DragEventHandler IControl.DragEnter
        {
            add { DragEnter += value; }
            remove { DragEnter -= value; }
        }
        #endregion

        #region DragOver event
        /// <summary>
        /// DragOver handlers run before OnDragOver sets the effect, so any effect they set is
        /// overwritten.
        /// </summary>
        event DragEventHandler IControl.DragOver
        {
            add { DragOver += value; }
            remove { DragOver -= value; }
        }
        #endregion

        #region DragLeave event
        event EventHandler IControl.DragLeave
        {
            add { DragLeave += value; }
            remove { DragLeave -= value; }
        }
        #endregion

        #region GiveFeedback event
        event GiveFeedbackEventHandler IControl.GiveFeedback
        {
            add { GiveFeedback += value; }
            remove { GiveFeedback -= value; }
        }
        #endregion

        #region HandleCreated event
        event EventHandler IControl.HandleCreated
        {
            add { HandleCreated += value; }
            remove { HandleCreated -= value; }
        }
        #endregion

        #region HandleDestroyed event
        event EventHandler IControl.HandleDestroyed
        {
            add { HandleDestroyed += value; }
            remove { HandleDestroyed -= value; }
        }
        #endregion

        #region HelpRequested event
        event HelpEventHandler IControl.HelpRequested
        {
            add { HelpRequested += value; }
            remove { HelpRequested -= value; }
        }
        #endregion

        #region Invalidated event
        event InvalidateEventHandler IControl.Invalidated
        {
            add { Invalidated += value; }
            remove { Invalidated -= value; }
        }
        #endregion

        #region PaddingChanged event
        event EventHandler IControl.PaddingChanged
        {
            add { PaddingChanged += value; }
            remove { PaddingChanged -= value; }
        }
        #endregion

        #region Paint event
        event PaintEventHandler IControl.Paint
        {
            add { Paint += value; }
            remove { Paint -= value; }
        }
        #endregion

        #region QueryContinueDrag event
        event QueryContinueDragEventHandler IControl.QueryContinueDrag
        {
            add { QueryContinueDrag += value; }
            remove { QueryContinueDrag -= value; }
        }
        #endregion

        #region QueryAccessibilityHelp event
        event QueryAccessibilityHelpEventHandler IControl.QueryAccessibilityHelp
        {
            add { QueryAccessibilityHelp += value; }
            remove { QueryAccessibilityHelp -= value; }
        }
        #endregion

        #region DoubleClick event
        event EventHandler IControl.DoubleClick
        {
            add { DoubleClick += value; }
            remove { DoubleClick -= value; }
        }
        #endregion

        #region Enter event
        event EventHandler IControl.Enter
        {
            add { Enter += value; }
            remove { Enter -= value; }
        }
        #endregion

        #region GotFocus event
        event EventHandler IControl.GotFocus
        {
            add { GotFocus += value; }
            remove { GotFocus -= value; }
        }
        #endregion

        #region KeyDown event
        event KeyEventHandler IControl.KeyDown
        {
            add { KeyDown += value; }
            remove { KeyDown -= value; }
        }
        #endregion

        #region KeyPress event
        event KeyPressEventHandler IControl.KeyPress
        {
            add { KeyPress += value; }
            remove { KeyPress -= value; }
        }
        #endregion

        #region KeyUp event
        event KeyEventHandler IControl.KeyUp
        {
            add { KeyUp += value; }
            remove { KeyUp -= value; }
        }
        #endregion

        #region Layout event
        event LayoutEventHandler IControl.Layout
        {
            add { Layout += value; }
            remove { Layout -= value; }
        }
        #endregion

        #region Leave event
        event EventHandler IControl.Leave
        {
            add { Leave += value; }
            remove { Leave -= value; }
        }
        #endregion

        #region LostFocus event
        event EventHandler IControl.LostFocus
        {
            add { LostFocus += value; }
            remove { LostFocus -= value; }
        }
        #endregion

        #region MouseClick event
        event MouseEventHandler IControl.MouseClick
        {
            add { MouseClick += value; }
            remove { MouseClick -= value; }
        }
        #endregion

        #region MouseDoubleClick event
        event MouseEventHandler IControl.MouseDoubleClick
        {
            add { MouseDoubleClick += value; }
            remove { MouseDoubleClick -= value; }
        }
        #endregion

        #region MouseCaptureChanged event
        event EventHandler IControl.MouseCaptureChanged
        {
            add { MouseCaptureChanged += value; }
            remove { MouseCaptureChanged -= value; }
        }
        #endregion

        #region MouseDown event
        event MouseEventHandler IControl.MouseDown
        {
            add { MouseDown += value; }
            remove { MouseDown -= value; }
        }
        #endregion

        #region MouseEnter event
        event EventHandler IControl.MouseEnter
        {
            add { MouseEnter += value; }
            remove { MouseEnter -= value; }
        }
        #endregion

        #region MouseLeave event
        event EventHandler IControl.MouseLeave
        {
            add { MouseLeave += value; }
            remove { MouseLeave -= value; }
        }
        #endregion

        #region MouseHover event
        event EventHandler IControl.MouseHover
        {
            add { MouseHover += value; }
            remove { MouseHover -= value; }
        }
        #endregion

        #region MouseMove event
        event MouseEventHandler IControl.MouseMove
        {
            add { MouseMove += value; }
            remove { MouseMove -= value; }
        }
        #endregion

        #region MouseUp event
        event MouseEventHandler IControl.MouseUp
        {
            add { MouseUp += value; }
            remove { MouseUp -= value;  }
        }
        #endregion

        #region MouseWheel event
        event MouseEventHandler IControl.MouseWheel
        {
            add { MouseWheel += value; }
            remove { MouseWheel -= value; }
        }
        #endregion

        #region Move event
        event EventHandler IControl.Move
        {
            add { Move += value; }
            remove { Move -= value; }
        }
        #endregion

        #region Resize event
        event EventHandler IControl.Resize
        {
            add { Resize += value; }
            remove { Resize -= value; }
        }
        #endregion

        #region ChangeUICues event
        event UICuesEventHandler IControl.ChangeUICues
        {
            add { ChangeUICues += value; }
            remove { ChangeUICues -= value; }
        }
        #endregion

        #region StyleChanged event
        event EventHandler IControl.StyleChanged
        {
            add { StyleChanged += value; }
            remove { StyleChanged -= value; }
        }
        #endregion

        #region SystemColorsChanged event
        event EventHandler IControl.SystemColorsChanged
        {
            add { SystemColorsChanged += value; }
            remove { SystemColorsChanged -= value; }
        }
        #endregion

        #region Validating event
        event System.ComponentModel.CancelEventHandler IControl.Validating
        {
            add { Validating += value; }
            remove { Validating -= value; }
        }
        #endregion

        #region Validated event
        event EventHandler IControl.Validated
        {
            add { Validated += value; }
            remove { Validated -= value; }
        }
        #endregion

        #region ParentChanged event
        event EventHandler IControl.ParentChanged
        {
            add { ParentChanged += value; }
            remove { ParentChanged -= value; }
        }
        #endregion

        #region ImeModeChanged event
        event EventHandler IControl.ImeModeChanged
        {
            add { ImeModeChanged += value; }
            remove { ImeModeChanged -= value; }
        }
        #endregion

        #region IContainerForMovableControls
        /// <summary>
        /// These members let drop and placement code treat this control as a container: it can read
        /// the children, size and name and map screen points into it.
        /// </summary>
        Control.ControlCollection IContainerForMovableControls.Controls
        {
            get { return Controls; }
        }

        Size IContainerForMovableControls.Size
        {
            get { return Size; }
            set { Size = value; }
        }

        string IContainerForMovableControls.Name
        {
            get { return Name; }
            set { Name = value; }
        }

        /// <summary>
        /// For a drop at screen point (500, 300) on this control when its client origin is at
        /// screen (420, 250), this returns (80, 50).
        /// </summary>
        Point IContainerForMovableControls.PointToClient(Point p)
        {
            return PointToClient(p);
        }
        #endregion
    }
}
