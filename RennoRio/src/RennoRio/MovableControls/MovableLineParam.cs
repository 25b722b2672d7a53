/*
 * Builds a line control that can be placed on a form at run time, loaded from a database row and
 * saved back through a parameterised SQL command. A line starts either from a drop, which
 * schedules a one-shot tick that links its LinePropExposer to the property grid, or from a stored
 * row, where AfterReadFromCtl first runs AfterDragDrop and then overwrites the name, geometry,
 * anchor, colour, orientation, thickness and the Niveau, Dept and afterDone values. SaveToCtl
 * writes those same values under the type tag "MovableLine" and hands the command to
 * MovableStatic, so the columns read on load and the parameters written on save must stay in step.
 * The MoverResizer is created only in param mode, and each explicit IControl member forwards its
 * property, method or event subscription to the base control.
 */
using System;
using System.Windows.Forms;
using RennoRio.MovableControls.Tools;
using System.Data.SqlClient;
using System.Data;
using System.ComponentModel;
using System.Drawing;
using RennoRio._BaseClasses;
using RennoRio.Interfaces;
using RennoRio.MovableControls.Interfaces;
using MercatorApi;
using MercatorConverter;
using StringConverter = MercatorConverter.StringConverter;
using System.Drawing.Drawing2D;
namespace RennoRio.MovableControls
{
    /// <summary>
    /// This keeps the class out of the designer and out of the toolbox. Instances are created in
    /// code only.
    /// </summary>
    [DesignerCategory(""), ToolboxItem(false)]
    internal class MovableLineParam : MercatorLine, IMovableControlParam
    {
        /// <summary>
        /// nameof makes this constant follow the class name, so it evaluates to "MovableLineParam",
        /// which is not the same string as the "MovableLine" type tag that SaveToCtl writes into
        /// each row.
        /// </summary>
        internal const string TYPENAME = nameof(MovableLineParam);
        /// <summary>
        /// Stays null until AfterDragDrop runs with param mode on; the MoverResizer property reads
        /// and replaces this same field.
        /// </summary>
        internal MoverResizer moverResizer;
        /// <summary>
        /// Set in the constructor before anything else can use it, so LinkToPropGrid has an exposer
        /// unless the Exposer setter later stores null, because casting null to LinePropExposer
        /// succeeds without throwing.
        /// </summary>
        internal LinePropExposer exposer;
        /// <summary>
        /// This value is persisted in the afterDone column and restored on load.
        /// </summary>
        internal bool afterDone = false;
        /// <summary>
        /// Niveau and Dept are persisted in the niveau and Dept columns. Dept is trimmed when
        /// saved.
        /// </summary>
        internal int Niveau = 0;
        /// <summary>
        /// Starts empty rather than null, and a load keeps it non-null because ToString on a DBNull
        /// column gives an empty string. Assigning null directly would make the Trim call in
        /// SaveToCtl throw NullReferenceException.
        /// </summary>
        internal string Dept = "";
        /// <summary>
        /// The parameterless constructor behaves as a control that was not created by a drop, so no
        /// property-grid timer is started.
        /// </summary>
        public MovableLineParam()
            : this(false)
        {
        }

        /// <summary>
        /// The base MercatorLine constructor runs before this body, so the size, exposer and
        /// context menu set here are applied on top of whatever the base sets up.
        /// </summary>
        public MovableLineParam(bool fromDrop)
            : base()
        {
            // This is the default size for a freshly dropped line. AfterReadFromCtl replaces it
            // with the stored Width and Height.
            this.Size = new Size(160, 80);
            // The exposer is created before the timer is scheduled, so the one-shot tick that
            // hands it to the property grid never finds it null.
            this.exposer = new LinePropExposer(this);
            // Runs for every instance, whether dropped or loaded from a row, unlike the timer
            // below, which only dropped lines get.
            MovableStatic.AddContextMenu(this);
            // Only a control created by a drop schedules a one-shot tick that links it to the
            // property grid, ignoring the Shift key. Controls loaded from stored rows skip this
            // step.
            if (fromDrop)
                new TimerOneShot(new EventHandler(timer_Tick));
        }
        #region IMovableControl Members

        public MoverResizer MoverResizer
        {
            // Returns null outside param mode unless a caller has assigned a resizer through the
            // setter.
            get { return this.moverResizer; }
            // Assigning here skips AfterDragDrop, so a resizer can be attached even when the
            // control was not set up in param mode.
            set { this.moverResizer = value; }
        }

        public PropExposer Exposer
        {
            // Hands back the LinePropExposer typed as its base PropExposer; it is the same object
            // LinkToPropGrid passes on.
            get { return this.exposer; }
            // The setter casts, so assigning a PropExposer that is not a LinePropExposer throws
            // InvalidCastException.
            set { this.exposer = (LinePropExposer)value; }
        }
        /// <summary>
        /// A thin wrapper over the afterDone field, so a write through either name is the value
        /// SaveToCtl stores and AfterReadFromCtl restores.
        /// </summary>
        public bool AfterDone
        {
            get { return this.afterDone; }
            set { this.afterDone = value; }
        }
        /// <summary>
        /// The sender and event arguments are not used; the tick exists only to run the grid link
        /// once, after the constructor has finished.
        /// </summary>
        void timer_Tick(object sender, EventArgs e)
        {
            // Passing true means the state of the Shift key cannot stop a freshly dropped line
            // from being shown in the property grid.
            LinkToPropGrid(true);
        }

        /// <summary>
        /// With ignoreShiftKey true, the link is made whatever the state of the Shift key.
        /// </summary>
        public void LinkToPropGrid(bool ignoreShiftKey)
        {
            // Reads the exposer field at call time, so after the Exposer setter has replaced it,
            // the new exposer is the one linked.
            MovableStatic.LinkToPropGrid(ignoreShiftKey, this.exposer);
        }
        /// <summary>
        /// Called directly after a drop, and also as the first step of AfterReadFromCtl when a
        /// stored line is loaded.
        /// </summary>
        public void AfterDragDrop(bool IsParamMode)
        {
            // Every call assigns a fresh value from Api.Ident, so calling this method again
            // renames the control; calling it twice in param mode also replaces the MoverResizer
            // with a new one.
            this.Name = Api.Ident();
            // The MoverResizer is created only in param mode. Outside it the field stays null, and
            // the MoverResizer property returns null.
            if (IsParamMode)
                this.moverResizer = new MoverResizer(this);
        }
        /// <summary>
        /// Expects a row with the columns NameCtl, X, Y, Width, Height, Anchor, niveau, Dept,
        /// LineColor, Orientation, LineSize and afterDone. The DataRow indexer throws
        /// ArgumentException when one of them is absent.
        /// </summary>
        public void AfterReadFromCtl(DataRow dr, bool IsParamMode)
        {
            // This call runs first so that a MoverResizer exists in param mode before the stored
            // geometry is applied. The identifier it assigns to Name is overwritten by NameCtl on
            // the next line, so the generated name never survives a load.
            this.AfterDragDrop(IsParamMode);
            // After this line the control's name is the stored one, which is also the value
            // SaveToCtl writes back as the Name parameter.
            Name = dr["NameCtl"].ToString();
            // There is no rollback: if a later column fails to convert, the values set before it
            // stay. For example, a bad Width leaves the stored X and Y applied while the size
            // stays 160 by 80 from the constructor.
            this.Location = new Point(
                Convert.ToInt32(dr["X"])
                , Convert.ToInt32(dr["Y"])
                );
            // Convert.ToInt32 also accepts numeric strings and wider numeric types, and throws
            // OverflowException for a value outside the Int32 range.
            this.Size = new Size(
                Convert.ToInt32(dr["Width"])
                , Convert.ToInt32(dr["Height"])
                );
            // The anchor text is turned back into flags by the converter paired with
            // FromAnchorStyles in SaveToCtl.
            this.Anchor = StringConverter.ToAnchorStyles(dr["Anchor"].ToString());
            // Read from the lower-case niveau column, the same name SaveToCtl uses for its
            // parameter.
            this.Niveau = Convert.ToInt32(dr["niveau"]);
            this.Dept = dr["Dept"].ToString();
            // LineColor goes through StringConverter.ToColor, which pairs with FromColor on save.
            this.LineColor = StringConverter.ToColor(dr["LineColor"].ToString());
            this.Orientation = LineOrientation.Diag1;
            // An empty or blank Orientation column keeps the Diag1 default set just above. A value
            // that Enum.Parse rejects is swallowed by the empty catch, so it also falls back to
            // Diag1. Enum.Parse is case-sensitive here, so "diag1" is rejected and ends up as
            // Diag1 too. A numeric string such as "7" parses even when no member has that value.
            if (dr["Orientation"].ToString().Trim() != "")
            {
                // The try covers only the parse, so a failure in any other column still propagates
                // to the caller.
                try
                {
                    // The trimmed text lets a stored " Diag1 " parse. Enum.Parse also accepts a
                    // comma-separated list of member names and combines their values into one.
                    this.Orientation = (LineOrientation)Enum.Parse(typeof(LineOrientation), dr["Orientation"].ToString().Trim());
                }
                catch { }
            }
            // Applied after the orientation; a non-numeric value here throws after everything
            // above has already been set.
            this.LineSize = Convert.ToInt32(dr["LineSize"]);
            // Convert.ToBoolean and Convert.ToInt32 throw on a DBNull column, so X, Y, Width,
            // Height, niveau, LineSize and afterDone must be non-null in the row. Text columns
            // read through ToString() turn DBNull into an empty string instead.
            this.AfterDone = Convert.ToBoolean(dr["afterDone"]);
        }
        /// <summary>
        /// Returns exactly what MovableStatic.DoSqlCommandSaveToCtl returns. Any exception that
        /// call throws passes through to the caller, after the using block has disposed the
        /// command.
        /// </summary>
        public bool SaveToCtl(string Module, string ParentName)
        {
            // Declared outside the using block so the result can still be returned once the
            // command has been disposed.
            bool ret;
            using (SqlCommand sqlCommand = new SqlCommand())
            {
                // The module is stored with a leading dot. For example, module "Sales" is written
                // as ".Sales".
                SqlParameter Param1 = sqlCommand.Parameters.AddWithValue("Module", "." + Module);
                // The name is either the NameCtl value from the last load or the identifier from
                // AfterDragDrop, whichever was assigned last.
                SqlParameter Param2 = sqlCommand.Parameters.AddWithValue("Name", this.Name);
                // Every row saved by this class carries the fixed type tag "MovableLine".
                SqlParameter Param3 = sqlCommand.Parameters.AddWithValue("Type", "MovableLine");
                // AddWithValue infers the SQL type from each value, so the int, string and bool
                // values here become Int, NVarChar and Bit parameters. For example, a line at (30,
                // 45) sized 160 by 80 is written as X 30, Y 45, Width 160 and Height 80, and
                // reloads to the same place and size.
                SqlParameter Param4 = sqlCommand.Parameters.AddWithValue("X", this.Location.X);
                SqlParameter Param5 = sqlCommand.Parameters.AddWithValue("Y", this.Location.Y);
                SqlParameter Param6 = sqlCommand.Parameters.AddWithValue("Width", this.Size.Width);
                SqlParameter Param7 = sqlCommand.Parameters.AddWithValue("Height", this.Size.Height);
                // The anchor and colour are written through StringConverter so that they
                // round-trip with ToAnchorStyles and ToColor in AfterReadFromCtl.
                SqlParameter Param8 = sqlCommand.Parameters.AddWithValue("Anchor", StringConverter.FromAnchorStyles(this.Anchor));
                // ParentName is written as given, with no dot prefix like Module and no trimming
                // like Dept.
                SqlParameter Param9 = sqlCommand.Parameters.AddWithValue("Type_Ctl_Parent", ParentName);
                // Niveau round-trips as an int through the niveau column that AfterReadFromCtl
                // reads with Convert.ToInt32.
                SqlParameter Param10 = sqlCommand.Parameters.AddWithValue("niveau", this.Niveau);
                // Dept is trimmed on save but not on read, so a value padded in the database loads
                // with its spaces and loses them on the next save.
                SqlParameter Param11 = sqlCommand.Parameters.AddWithValue("Dept", this.Dept.Trim());
                SqlParameter Param12 = sqlCommand.Parameters.AddWithValue("LineColor", StringConverter.FromColor(this.LineColor));
                // The orientation is stored by member name so that the Enum.Parse in
                // AfterReadFromCtl can read it back. If a member is renamed, rows saved under the
                // old name will load as Diag1.
                SqlParameter Param13 = sqlCommand.Parameters.AddWithValue("Orientation", this.Orientation.ToString());
                // LineSize is written as an int and read back with Convert.ToInt32 on load.
                SqlParameter Param14 = sqlCommand.Parameters.AddWithValue("LineSize", this.LineSize);
                // The bool goes out as the AfterDone parameter and is read back from the afterDone
                // column with Convert.ToBoolean.
                SqlParameter Param15 = sqlCommand.Parameters.AddWithValue("AfterDone", this.AfterDone);



                // The command is built with parameters only. Whether it succeeds is decided by
                // DoSqlCommandSaveToCtl, and its result is returned unchanged. The command is
                // disposed when the using block ends, after that call has returned.
                ret = MovableStatic.DoSqlCommandSaveToCtl(sqlCommand);
            }
            return ret;
        }

        #endregion
        #region IControl Membres

        /// <summary>
        /// The IControl members below are explicit implementations, each forwarding to the same
        /// base Control member with no extra behaviour. Callers reach them only through an IControl
        /// reference.
        /// </summary>
        string IControl.AccessibleDefaultActionDescription
        {
            // Through IControl the getter returns the base value, which stays null until something
            // assigns it.
            get
            {
                return base.AccessibleDefaultActionDescription;
            }
            set
            {
                // Setting it through IControl changes the same property a direct assignment would.
                // It is not among the values SaveToCtl writes, so it does not survive a reload.
                base.AccessibleDefaultActionDescription = value;
            }
        }

        string IControl.AccessibleDescription
        {
            get
            {
                // Like the other accessibility strings, this description is not saved by
                // SaveToCtl, so a reloaded line starts without it.
                return base.AccessibleDescription;
            }
            set
            {
                base.AccessibleDescription = value;
            }
        }

        string IControl.AccessibleName
        {
            get
            {
                // The accessible name is separate from Name; only Name is written to the database.
                return base.AccessibleName;
            }
            set
            {
                base.AccessibleName = value;
            }
        }

        AccessibleRole IControl.AccessibleRole
        {
            get
            {
                // Returns AccessibleRole.Default until a role is assigned.
                return base.AccessibleRole;
            }
            set
            {
                base.AccessibleRole = value;
            }
        }

        System.Windows.Forms.AnchorStyles IControl.Anchor
        {
            get
            {
                // This is the same Anchor that AfterReadFromCtl restores and SaveToCtl writes, so
                // a change made through IControl is stored on the next save.
                return base.Anchor;
            }
            set
            {
                base.Anchor = value;
            }
        }

        int IControl.Bottom
        {
            // Bottom is Top plus Height; a line at Top 20 with Height 80 reports 100.
            get { return base.Bottom; }
        }

        /// <summary>
        /// IControl exposes Bounds as set-only. Reading the bounds through the interface goes
        /// through Location and Size instead.
        /// </summary>
        Rectangle IControl.Bounds
        {
            // Setting Bounds moves and sizes the control in one step. After new Rectangle(10, 20,
            // 160, 80), SaveToCtl writes X 10, Y 20, Width 160 and Height 80.
            set { base.Bounds = value; }
        }

        bool IControl.CanFocus
        {
            get { return base.CanFocus; }
        }

        bool IControl.CanSelect
        {
            get { return base.CanSelect; }
        }

        bool IControl.Capture
        {
            // While capture is on, mouse messages go to this control even when the pointer is
            // outside it.
            get
            {
                return base.Capture;
            }
            set
            {
                base.Capture = value;
            }
        }

        bool IControl.CausesValidation
        {
            get
            {
                return base.CausesValidation;
            }
            set
            {
                // When true, the control takes part in the Validating and Validated sequence when
                // focus leaves it.
                base.CausesValidation = value;
            }
        }

        Rectangle IControl.ClientRectangle
        {
            // The client rectangle always starts at (0, 0), in client coordinates rather than
            // parent coordinates.
            get { return base.ClientRectangle; }
        }

        Size IControl.ClientSize
        {
            get
            {
                return base.ClientSize;
            }
            set
            {
                // Setting the client size changes the overall Size, which is the value SaveToCtl
                // stores as Width and Height.
                base.ClientSize = value;
            }
        }

        string IControl.CompanyName
        {
            // Comes from the assembly metadata of the control's type, not from anything stored in
            // the row.
            get { return base.CompanyName; }
        }

        bool IControl.ContainsFocus
        {
            get { return base.ContainsFocus; }
        }

        Control.ControlCollection IControl.Controls
        {
            // Returns the live child collection, so a control added through it becomes a child of
            // this line.
            get { return base.Controls; }
        }

        bool IControl.Created
        {
            get { return base.Created; }
        }

        bool IControl.IsDisposed
        {
            // Becomes true after Dispose and stays true for the rest of the object's life.
            get { return base.IsDisposed; }
        }

        bool IControl.Disposing
        {
            // True only while disposal is in progress.
            get { return base.Disposing; }
        }

        bool IControl.Enabled
        {
            get
            {
                return base.Enabled;
            }
            set
            {
                // A disabled control stays visible but does not receive user input; Enabled is not
                // saved.
                base.Enabled = value;
            }
        }

        bool IControl.HasChildren
        {
            get { return base.HasChildren; }
        }

        int IControl.Height
        {
            get
            {
                return base.Height;
            }
            set
            {
                // Changing Height alone changes Size.Height, which SaveToCtl writes to the Height
                // column, while Width keeps its value.
                base.Height = value;
            }
        }

        bool IControl.IsHandleCreated
        {
            // BeginInvoke and Invoke through IControl need a created handle, which this reports.
            get { return base.IsHandleCreated; }
        }

        bool IControl.IsAccessible
        {
            get
            {
                return base.IsAccessible;
            }
            set
            {
                base.IsAccessible = value;
            }
        }

        bool IControl.IsMirrored
        {
            // True when the control is laid out right-to-left mirrored.
            get { return base.IsMirrored; }
        }

        int IControl.Left
        {
            get
            {
                return base.Left;
            }
            set
            {
                // Left is Location.X; setting Left to 30 makes SaveToCtl write X 30.
                base.Left = value;
            }
        }

        Point IControl.Location
        {
            get
            {
                return base.Location;
            }
            set
            {
                // The location is relative to the parent's client area and is what SaveToCtl
                // stores as X and Y.
                base.Location = value;
            }
        }

        Padding IControl.Margin
        {
            get
            {
                return base.Margin;
            }
            set
            {
                // The margin only matters to a parent that lays out its children, and it is not
                // saved.
                base.Margin = value;
            }
        }

        string IControl.Name
        {
            get
            {
                return base.Name;
            }
            set
            {
                // Renaming here changes the Name that SaveToCtl writes; on the next load
                // AfterReadFromCtl replaces it with the NameCtl column.
                base.Name = value;
            }
        }

        Control IControl.Parent
        {
            get
            {
                return base.Parent;
            }
            set
            {
                // Assigning a parent adds this line to that parent's Controls, and assigning null
                // removes it. SaveToCtl takes the parent name as an argument rather than reading
                // Parent.
                base.Parent = value;
            }
        }

        string IControl.ProductName
        {
            // Read from assembly metadata, like CompanyName and ProductVersion.
            get { return base.ProductName; }
        }

        string IControl.ProductVersion
        {
            // Also comes from assembly metadata, so every instance of the class reports the same
            // version.
            get { return base.ProductVersion; }
        }

        bool IControl.RecreatingHandle
        {
            // True only while the window handle is being destroyed and created again.
            get { return base.RecreatingHandle; }
        }

        Region IControl.Region
        {
            get
            {
                return base.Region;
            }
            set
            {
                // A null region leaves the control with its plain rectangular shape.
                base.Region = value;
            }
        }

        int IControl.Right
        {
            // Right is Left plus Width; at Left 10 with Width 160, Right is 170.
            get { return base.Right; }
        }

        Size IControl.Size
        {
            get
            {
                return base.Size;
            }
            set
            {
                // The same Size the constructor sets to 160 by 80 and AfterReadFromCtl replaces
                // with the stored Width and Height.
                base.Size = value;
            }
        }

        int IControl.TabIndex
        {
            get
            {
                return base.TabIndex;
            }
            set
            {
                // TabIndex is not written by SaveToCtl, so a reloaded line gets whatever index its
                // parent assigns.
                base.TabIndex = value;
            }
        }

        bool IControl.TabStop
        {
            get
            {
                return base.TabStop;
            }
            set
            {
                base.TabStop = value;
            }
        }

        object IControl.Tag
        {
            get
            {
                return base.Tag;
            }
            set
            {
                // Tag is free for callers and is not written by SaveToCtl.
                base.Tag = value;
            }
        }

        int IControl.Top
        {
            get
            {
                return base.Top;
            }
            set
            {
                // Top is Location.Y, which SaveToCtl stores as Y.
                base.Top = value;
            }
        }

        Control IControl.TopLevelControl
        {
            // Returns null while the line has no top-level ancestor.
            get { return base.TopLevelControl; }
        }

        bool IControl.UseWaitCursor
        {
            get
            {
                return base.UseWaitCursor;
            }
            set
            {
                // When true, the wait cursor is shown over this control and its children.
                base.UseWaitCursor = value;
            }
        }

        bool IControl.Visible
        {
            get
            {
                return base.Visible;
            }
            set
            {
                // Visibility is not among the saved columns, so a line hidden here loads again
                // with the visibility it gets from construction.
                base.Visible = value;
            }
        }

        int IControl.Width
        {
            get
            {
                return base.Width;
            }
            set
            {
                // Changing Width alone changes Size.Width, written to the Width column on save,
                // and leaves Height as it was.
                base.Width = value;
            }
        }

        Size IControl.PreferredSize
        {
            // The size the control would choose for itself; it does not change Size on its own.
            get { return base.PreferredSize; }
        }

        Padding IControl.Padding
        {
            get
            {
                return base.Padding;
            }
            set
            {
                // Padding is the space inside the control's edges; it is not saved.
                base.Padding = value;
            }
        }

        ImeMode IControl.ImeMode
        {
            get
            {
                return base.ImeMode;
            }
            set
            {
                // The input method mode applies while the control has focus.
                base.ImeMode = value;
            }
        }

        void IControl.ResetBindings()
        {
            // Makes every data binding on this control read its value again.
            base.ResetBindings();
        }

        IAsyncResult IControl.BeginInvoke(Delegate method)
        {
            // Queues the delegate on the thread that owns the handle and returns at once; it
            // throws InvalidOperationException when no handle exists yet.
            return base.BeginInvoke(method);
        }

        void IControl.BringToFront()
        {
            // Changes the z-order within the parent so this line is drawn over its siblings.
            base.BringToFront();
        }

        bool IControl.Contains(Control ctl)
        {
            // Returns true when ctl is a child at any depth below this control.
            return base.Contains(ctl);
        }

        Graphics IControl.CreateGraphics()
        {
            // The caller owns the returned Graphics and must dispose it.
            return base.CreateGraphics();
        }

        void IControl.CreateControl()
        {
            // Forces the control and its handle to be created if they do not exist yet.
            base.CreateControl();
        }

        DragDropEffects IControl.DoDragDrop(object data, DragDropEffects allowedEffects)
        {
            // Blocks until the drag operation ends and returns the effect chosen by the drop
            // target.
            return base.DoDragDrop(data, allowedEffects);
        }

        void IControl.DrawToBitmap(Bitmap bitmap, Rectangle targetBounds)
        {
            // Renders the control into the given bitmap at targetBounds.
            base.DrawToBitmap(bitmap, targetBounds);
        }

        Form IControl.FindForm()
        {
            // Returns null while the line is not placed on a form.
            return base.FindForm();
        }

        bool IControl.Focus()
        {
            // Returns false when the control cannot take focus.
            return base.Focus();
        }

        Control IControl.GetChildAtPoint(Point pt, GetChildAtPointSkip skipValue)
        {
            // The point is in client coordinates; the result is null when no child is under it.
            return base.GetChildAtPoint(pt, skipValue);
        }

        Control IControl.GetChildAtPoint(Point pt)
        {
            return base.GetChildAtPoint(pt);
        }

        IContainerControl IControl.GetContainerControl()
        {
            // Walks up the parent chain to the nearest container control.
            return base.GetContainerControl();
        }

        Control IControl.GetNextControl(Control ctl, bool forward)
        {
            // Follows tab order forwards or backwards from ctl among this control's children.
            return base.GetNextControl(ctl, forward);
        }

        void IControl.Hide()
        {
            // Hide has the same effect as setting Visible to false.
            base.Hide();
        }

        void IControl.Invalidate(Region region)
        {
            // Each Invalidate overload only marks an area for repainting; the Paint event runs
            // later, not inside the call.
            base.Invalidate(region);
        }

        void IControl.Invalidate(Region region, bool invalidateChildren)
        {
            // With invalidateChildren true, child controls inside the region are marked for
            // repainting as well.
            base.Invalidate(region, invalidateChildren);
        }

        void IControl.Invalidate()
        {
            // Marks the whole client area for repainting.
            base.Invalidate();
        }

        void IControl.Invalidate(bool invalidateChildren)
        {
            base.Invalidate(invalidateChildren);
        }

        void IControl.Invalidate(Rectangle rc)
        {
            // The rectangle is given in client coordinates.
            base.Invalidate(rc);
        }

        void IControl.Invalidate(Rectangle rc, bool invalidateChildren)
        {
            base.Invalidate(rc, invalidateChildren);
        }

        object IControl.Invoke(Delegate method)
        {
            // Runs the delegate on the thread that owns the handle, waits for it to finish and
            // returns its result.
            return base.Invoke(method);
        }

        void IControl.PerformLayout()
        {
            // Runs layout immediately unless layout is suspended.
            base.PerformLayout();
        }

        void IControl.PerformLayout(Control affectedControl, string affectedProperty)
        {
            base.PerformLayout(affectedControl, affectedProperty);
        }

        Point IControl.PointToClient(Point p)
        {
            // Converts a screen point to client coordinates: if the client area's top-left is at
            // screen (100, 50), the screen point (110, 60) becomes (10, 10).
            return base.PointToClient(p);
        }

        Point IControl.PointToScreen(Point p)
        {
            // The reverse of PointToClient, from client to screen coordinates.
            return base.PointToScreen(p);
        }

        Rectangle IControl.RectangleToClient(Rectangle r)
        {
            // Converts a rectangle from screen to client coordinates, the same way PointToClient
            // converts a point.
            return base.RectangleToClient(r);
        }

        Rectangle IControl.RectangleToScreen(Rectangle r)
        {
            return base.RectangleToScreen(r);
        }

        void IControl.ResumeLayout()
        {
            // Pairs with SuspendLayout; this form also performs any layout that was held back.
            base.ResumeLayout();
        }

        void IControl.ResumeLayout(bool performLayout)
        {
            // With false, the suspend count drops but held-back layout is not run yet.
            base.ResumeLayout(performLayout);
        }

        void IControl.Scale(SizeF factor)
        {
            // Scales the size and, for a control inside a parent, the location; a factor of (2, 2)
            // turns 160 by 80 into 320 by 160, which SaveToCtl then stores.
            base.Scale(factor);
        }

        void IControl.Select()
        {
            // Activates the control if it can be selected.
            base.Select();
        }

        bool IControl.SelectNextControl(Control ctl, bool forward, bool tabStopOnly, bool nested, bool wrap)
        {
            // Moves selection among the children starting after ctl, honouring the tab-stop,
            // nesting and wrap flags.
            return base.SelectNextControl(ctl, forward, tabStopOnly, nested, wrap);
        }

        void IControl.SendToBack()
        {
            base.SendToBack();
        }

        void IControl.SetBounds(int x, int y, int width, int height)
        {
            // Sets location and size together, both of which are saved on the next SaveToCtl.
            base.SetBounds(x, y, width, height);
        }

        void IControl.SetBounds(int x, int y, int width, int height, BoundsSpecified specified)
        {
            // Only the parts named in specified are applied; with BoundsSpecified.Location the
            // size stays as it was.
            base.SetBounds(x, y, width, height, specified);
        }

        void IControl.Show()
        {
            // Show has the same effect as setting Visible to true.
            base.Show();
        }

        void IControl.SuspendLayout()
        {
            // Suspend calls nest, and layout resumes only after each one is matched by a
            // ResumeLayout.
            base.SuspendLayout();
        }

        void IControl.Update()
        {
            // Paints any invalidated areas at once instead of waiting for the message loop.
            base.Update();
        }

        void IControl.ResetImeMode()
        {
            // Returns ImeMode to its default value.
            base.ResetImeMode();
        }

        event EventHandler IControl.AutoSizeChanged
        {
            // Each event accessor pair adds to and removes from the base event, so a handler
            // attached through IControl can be detached either through IControl or directly on the
            // control.
            add
            {
                base.AutoSizeChanged += value;
            }
            remove
            {
                base.AutoSizeChanged -= value;
            }
        }

        event EventHandler IControl.BackColorChanged
        {
            add
            {
                base.BackColorChanged += value;
            }
            remove
            {
                base.BackColorChanged -= value;
            }
        }

        event EventHandler IControl.BackgroundImageChanged
        {
            add
            {
                base.BackgroundImageChanged += value;
            }
            remove
            {
                base.BackgroundImageChanged -= value;
            }
        }

        event EventHandler IControl.BackgroundImageLayoutChanged
        {
            add
            {
                base.BackgroundImageLayoutChanged += value;
            }
            remove
            {
                base.BackgroundImageLayoutChanged -= value;
            }
        }

        event EventHandler IControl.BindingContextChanged
        {
            add
            {
                base.BindingContextChanged += value;
            }
            remove
            {
                base.BindingContextChanged -= value;
            }
        }

        event EventHandler IControl.CausesValidationChanged
        {
            add
            {
                base.CausesValidationChanged += value;
            }
            remove
            {
                base.CausesValidationChanged -= value;
            }
        }

        event EventHandler IControl.ClientSizeChanged
        {
            add
            {
                base.ClientSizeChanged += value;
            }
            remove
            {
                base.ClientSizeChanged -= value;
            }
        }

        event EventHandler IControl.ContextMenuChanged
        {
            add
            {
                // Handlers attached through IControl only see changes made after they subscribe;
                // anything the constructor does, including AddContextMenu, happens before any
                // handler can be attached.
                base.ContextMenuChanged += value;
            }
            remove
            {
                base.ContextMenuChanged -= value;
            }
        }

        event EventHandler IControl.ContextMenuStripChanged
        {
            add
            {
                base.ContextMenuStripChanged += value;
            }
            remove
            {
                base.ContextMenuStripChanged -= value;
            }
        }

        event EventHandler IControl.CursorChanged
        {
            add
            {
                base.CursorChanged += value;
            }
            remove
            {
                base.CursorChanged -= value;
            }
        }

        event EventHandler IControl.DockChanged
        {
            add
            {
                base.DockChanged += value;
            }
            remove
            {
                base.DockChanged -= value;
            }
        }

        event EventHandler IControl.EnabledChanged
        {
            add
            {
                base.EnabledChanged += value;
            }
            remove
            {
                base.EnabledChanged -= value;
            }
        }

        event EventHandler IControl.FontChanged
        {
            add
            {
                base.FontChanged += value;
            }
            remove
            {
                base.FontChanged -= value;
            }
        }

        event EventHandler IControl.ForeColorChanged
        {
            add
            {
                base.ForeColorChanged += value;
            }
            remove
            {
                base.ForeColorChanged -= value;
            }
        }

        event EventHandler IControl.LocationChanged
        {
            add
            {
                // Raised when AfterReadFromCtl assigns the stored location, if the value differs
                // from the current one.
                base.LocationChanged += value;
            }
            remove
            {
                base.LocationChanged -= value;
            }
        }

        event EventHandler IControl.MarginChanged
        {
            add
            {
                base.MarginChanged += value;
            }
            remove
            {
                base.MarginChanged -= value;
            }
        }

        event EventHandler IControl.RegionChanged
        {
            add
            {
                base.RegionChanged += value;
            }
            remove
            {
                base.RegionChanged -= value;
            }
        }

        event EventHandler IControl.RightToLeftChanged
        {
            add
            {
                base.RightToLeftChanged += value;
            }
            remove
            {
                base.RightToLeftChanged -= value;
            }
        }

        event EventHandler IControl.SizeChanged
        {
            add
            {
                // The 160 by 80 size set in the constructor comes before any subscription, but the
                // Size assignment in AfterReadFromCtl can raise this event when the stored size
                // differs.
                base.SizeChanged += value;
            }
            remove
            {
                base.SizeChanged -= value;
            }
        }

        event EventHandler IControl.TabIndexChanged
        {
            add
            {
                base.TabIndexChanged += value;
            }
            remove
            {
                base.TabIndexChanged -= value;
            }
        }

        event EventHandler IControl.TabStopChanged
        {
            add
            {
                base.TabStopChanged += value;
            }
            remove
            {
                base.TabStopChanged -= value;
            }
        }

        event EventHandler IControl.TextChanged
        {
            add
            {
                // Raised when Text changes; Text is not among the saved columns.
                base.TextChanged += value;
            }
            remove
            {
                base.TextChanged -= value;
            }
        }

        event EventHandler IControl.VisibleChanged
        {
            add
            {
                base.VisibleChanged += value;
            }
            remove
            {
                base.VisibleChanged -= value;
            }
        }

        event EventHandler IControl.Click
        {
            add
            {
                base.Click += value;
            }
            remove
            {
                base.Click -= value;
            }
        }

        event ControlEventHandler IControl.ControlAdded
        {
            add
            {
                base.ControlAdded += value;
            }
            remove
            {
                base.ControlAdded -= value;
            }
        }

        event ControlEventHandler IControl.ControlRemoved
        {
            add
            {
                base.ControlRemoved += value;
            }
            remove
            {
                base.ControlRemoved -= value;
            }
        }

        event DragEventHandler IControl.DragDrop
        {
            add
            {
                // Raised only when AllowDrop is true on this control.
                base.DragDrop += value;
            }
            remove
            {
                base.DragDrop -= value;
            }
        }

        event DragEventHandler IControl.DragEnter
        {
            add
            {
                base.DragEnter += value;
            }
            remove
            {
                base.DragEnter -= value;
            }
        }

        event DragEventHandler IControl.DragOver
        {
            add
            {
                base.DragOver += value;
            }
            remove
            {
                base.DragOver -= value;
            }
        }

        event EventHandler IControl.DragLeave
        {
            add
            {
                base.DragLeave += value;
            }
            remove
            {
                base.DragLeave -= value;
            }
        }

        event GiveFeedbackEventHandler IControl.GiveFeedback
        {
            add
            {
                base.GiveFeedback += value;
            }
            remove
            {
                base.GiveFeedback -= value;
            }
        }

        event EventHandler IControl.HandleCreated
        {
            add
            {
                // Raised when the window handle is created, after which Invoke and BeginInvoke can
                // be used.
                base.HandleCreated += value;
            }
            remove
            {
                base.HandleCreated -= value;
            }
        }

        event EventHandler IControl.HandleDestroyed
        {
            add
            {
                base.HandleDestroyed += value;
            }
            remove
            {
                base.HandleDestroyed -= value;
            }
        }

        event HelpEventHandler IControl.HelpRequested
        {
            add
            {
                base.HelpRequested += value;
            }
            remove
            {
                base.HelpRequested -= value;
            }
        }

        event InvalidateEventHandler IControl.Invalidated
        {
            add
            {
                // Raised by each Invalidate overload above, before the control repaints.
                base.Invalidated += value;
            }
            remove
            {
                base.Invalidated -= value;
            }
        }

        event EventHandler IControl.PaddingChanged
        {
            add
            {
                base.PaddingChanged += value;
            }
            remove
            {
                base.PaddingChanged -= value;
            }
        }

        event PaintEventHandler IControl.Paint
        {
            add
            {
                // Handlers draw with the Graphics supplied in the event arguments, which belongs
                // to the paint cycle and is not theirs to dispose.
                base.Paint += value;
            }
            remove
            {
                base.Paint -= value;
            }
        }

        event QueryContinueDragEventHandler IControl.QueryContinueDrag
        {
            add
            {
                base.QueryContinueDrag += value;
            }
            remove
            {
                base.QueryContinueDrag -= value;
            }
        }

        event QueryAccessibilityHelpEventHandler IControl.QueryAccessibilityHelp
        {
            add
            {
                base.QueryAccessibilityHelp += value;
            }
            remove
            {
                base.QueryAccessibilityHelp -= value;
            }
        }

        event EventHandler IControl.DoubleClick
        {
            add
            {
                base.DoubleClick += value;
            }
            remove
            {
                base.DoubleClick -= value;
            }
        }

        event EventHandler IControl.Enter
        {
            add
            {
                base.Enter += value;
            }
            remove
            {
                base.Enter -= value;
            }
        }

        event EventHandler IControl.GotFocus
        {
            add
            {
                base.GotFocus += value;
            }
            remove
            {
                base.GotFocus -= value;
            }
        }

        event KeyEventHandler IControl.KeyDown
        {
            add
            {
                // Raised only while the control has focus.
                base.KeyDown += value;
            }
            remove
            {
                base.KeyDown -= value;
            }
        }

        event KeyPressEventHandler IControl.KeyPress
        {
            add
            {
                base.KeyPress += value;
            }
            remove
            {
                base.KeyPress -= value;
            }
        }

        event KeyEventHandler IControl.KeyUp
        {
            add
            {
                base.KeyUp += value;
            }
            remove
            {
                base.KeyUp -= value;
            }
        }

        event LayoutEventHandler IControl.Layout
        {
            add
            {
                base.Layout += value;
            }
            remove
            {
                base.Layout -= value;
            }
        }

        event EventHandler IControl.Leave
        {
            add
            {
                base.Leave += value;
            }
            remove
            {
                base.Leave -= value;
            }
        }

        event EventHandler IControl.LostFocus
        {
            add
            {
                base.LostFocus += value;
            }
            remove
            {
                base.LostFocus -= value;
            }
        }

        event MouseEventHandler IControl.MouseClick
        {
            add
            {
                base.MouseClick += value;
            }
            remove
            {
                base.MouseClick -= value;
            }
        }

        event MouseEventHandler IControl.MouseDoubleClick
        {
            add
            {
                base.MouseDoubleClick += value;
            }
            remove
            {
                base.MouseDoubleClick -= value;
            }
        }

        event EventHandler IControl.MouseCaptureChanged
        {
            add
            {
                base.MouseCaptureChanged += value;
            }
            remove
            {
                base.MouseCaptureChanged -= value;
            }
        }

        event MouseEventHandler IControl.MouseDown
        {
            add
            {
                // The same base event that any direct subscriber receives, since the accessors
                // forward to the base.
                base.MouseDown += value;
            }
            remove
            {
                base.MouseDown -= value;
            }
        }

        event EventHandler IControl.MouseEnter
        {
            add
            {
                base.MouseEnter += value;
            }
            remove
            {
                base.MouseEnter -= value;
            }
        }

        event EventHandler IControl.MouseLeave
        {
            add
            {
                base.MouseLeave += value;
            }
            remove
            {
                base.MouseLeave -= value;
            }
        }

        event EventHandler IControl.MouseHover
        {
            add
            {
                base.MouseHover += value;
            }
            remove
            {
                base.MouseHover -= value;
            }
        }

        event MouseEventHandler IControl.MouseMove
        {
            add
            {
                base.MouseMove += value;
            }
            remove
            {
                base.MouseMove -= value;
            }
        }

        event MouseEventHandler IControl.MouseUp
        {
            add
            {
                base.MouseUp += value;
            }
            remove
            {
                base.MouseUp -= value;
            }
        }

        event MouseEventHandler IControl.MouseWheel
        {
            add
            {
                base.MouseWheel += value;
            }
            remove
            {
                base.MouseWheel -= value;
            }
        }

        event EventHandler IControl.Move
        {
            add
            {
                base.Move += value;
            }
            remove
            {
                base.Move -= value;
            }
        }

        event EventHandler IControl.Resize
        {
            add
            {
                base.Resize += value;
            }
            remove
            {
                base.Resize -= value;
            }
        }

        event UICuesEventHandler IControl.ChangeUICues
        {
            add
            {
                base.ChangeUICues += value;
            }
            remove
            {
                base.ChangeUICues -= value;
            }
        }

        event EventHandler IControl.StyleChanged
        {
            add
            {
                base.StyleChanged += value;
            }
            remove
            {
                base.StyleChanged -= value;
            }
        }

        event EventHandler IControl.SystemColorsChanged
        {
            add
            {
                base.SystemColorsChanged += value;
            }
            remove
            {
                base.SystemColorsChanged -= value;
            }
        }

        event CancelEventHandler IControl.Validating
        {
            add
            {
                // Setting Cancel to true in a handler keeps focus on the control.
                base.Validating += value;
            }
            remove
            {
                base.Validating -= value;
            }
        }

        event EventHandler IControl.Validated
        {
            add
            {
                base.Validated += value;
            }
            remove
            {
                base.Validated -= value;
            }
        }

        event EventHandler IControl.ParentChanged
        {
            add
            {
                // Raised when Parent is assigned through the setter above, including when it is
                // set to null.
                base.ParentChanged += value;
            }
            remove
            {
                base.ParentChanged -= value;
            }
        }

        event EventHandler IControl.ImeModeChanged
        {
            add
            {
                // Raised when ImeMode changes, including through ResetImeMode.
                base.ImeModeChanged += value;
            }
            remove
            {
                base.ImeModeChanged -= value;
            }
        }

        #endregion

    }
}
