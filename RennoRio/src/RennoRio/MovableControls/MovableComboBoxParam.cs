using System;
using System.IO;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

using MercatorApi;
using MercatorConverter;

using Dialogs2;

namespace RennoRio.MovableControls
{
    /// <summary>
    /// The class is hidden from the toolbox, so it is only created in code: by drag-drop or by the
    /// load path. It implements the movable-parameter interfaces through the fields and properties
    /// below, and IControl through explicit pass-through members. Those IControl members can only
    /// be reached through an IControl reference.
    /// </summary>
    [System.ComponentModel.ToolboxItem(false), System.ComponentModel.DesignerCategory("")]
    class MovableComboBoxParam : _BaseClasses.MercatorRectangle, MovableControls.Interfaces.IMovableControlParam, RennoRio.Interfaces.IControl, MovableControls.Interfaces.IMovableControlParamWithTabIndexGrip, MovableControls.Interfaces.IMovableControlParamWithEnterStop
    {
        /// <summary>
        /// nameof yields the literal "MovableComboBoxParam", so the constant follows a class rename
        /// without a manual edit.
        /// </summary>
        internal const string TYPENAME = nameof(MovableComboBoxParam);
        /// <summary>
        /// Chains with fromDrop false. A control created without arguments therefore never
        /// schedules the deferred property-grid link that a fresh drop gets.
        /// </summary>
        public MovableComboBoxParam()
            : this(false)
        { }

        /// <summary>
        /// Each of these fields is null until AfterDragDrop runs in param mode or a caller assigns
        /// it through the matching property. Code that reads them must allow for null outside param
        /// mode.
        /// </summary>
        internal Tools.MoverResizer moverResizer;
        internal ComboBoxPropExposer exposer;
        internal Tools.TabIndexGrip tabIndexGrip;
        /// <summary>
        /// enterStop and afterDone back the EnterStop and AfterDone properties. Both are loaded
        /// from the row and written back by SaveToCtl.
        /// </summary>
        internal bool enterStop, afterDone;
        internal int Niveau, Niveau2;
        /// <summary>
        /// These start as empty strings rather than null. SaveToCtl can therefore call Trim on Dept
        /// and Dept2, and OnPaint can draw Source, on a control that was never loaded.
        /// </summary>
        internal string Dept = "", Dept2 = "", Source = "", SqlQuery = "";
        /// <summary>
        /// ExecScript is set only by AfterReadFromCtl and is read only by SaveToCtl. Its value goes
        /// to the database unchanged.
        /// </summary>
        internal bool ExecScript;

        /// <summary>
        /// The order of steps matters. The exposer is bound to this instance before the context
        /// menu is added. The property-grid link is deferred to a timer tick rather than done
        /// inline, so it runs after the drop sequence that created the control has returned.
        /// </summary>
        public MovableComboBoxParam(bool fromDrop)
        {
            // With AllowDrop false, WinForms does not raise DragEnter, DragOver or DragDrop on
            // this control, even though the IControl region exposes those events.
            this.AllowDrop = false;

            // The exposer is handed this control at creation, and LinkToPropGrid later passes that
            // same exposer on. The exposer and this control are therefore paired for the control's
            // whole life.
            exposer = new ComboBoxPropExposer(this);
            BackColor = Color.White;
            Tools.MovableStatic.AddContextMenu(this);

            // Only the drop path creates the one-shot timer. Its tick handler calls LinkToPropGrid
            // with ignoreShiftKey true, so the shift-key check is skipped for a freshly dropped
            // control.
            if (fromDrop)
                new _BaseClasses.TimerOneShot(new EventHandler(timer_LinkToPropGrid_Tick));
        }

        /// <summary>
        /// Exposes the moverResizer field so interface callers can replace or clear the helper that
        /// AfterDragDrop creates in param mode.
        /// </summary>
        public Tools.MoverResizer MoverResizer
        {
            get { return moverResizer; }
            set { moverResizer = value; }
        }

        /// <summary>
        /// The setter casts to ComboBoxPropExposer. Assigning any other PropExposer subtype throws
        /// InvalidCastException, and assigning null stores null.
        /// </summary>
        public Tools.PropExposer Exposer
        {
            get { return exposer; }
            set { exposer = (ComboBoxPropExposer)value; }
        }

        /// <summary>
        /// Backs the interface's tab-index grip. AfterDragDrop only fills it when
        /// MovableStatic.tabIndexGrips is non-null at that moment.
        /// </summary>
        public Tools.TabIndexGrip TabIndexGrip
        {
            get { return tabIndexGrip; }
            set { tabIndexGrip = value; }
        }

        /// <summary>
        /// The flag persisted by SaveToCtl under its own parameter and loaded from the row by
        /// AfterReadFromCtl.
        /// </summary>
        public bool EnterStop
        {
            get { return enterStop; }
            set { enterStop = value; }
        }

        /// <summary>
        /// Same round trip as EnterStop. It is read from the row by AfterReadFromCtl and written by
        /// SaveToCtl.
        /// </summary>
        public bool AfterDone
        {
            get { return afterDone; }
            set { afterDone = value; }
        }

        /// <summary>
        /// Timer callback created only by the fromDrop constructor. It forces the link and ignores
        /// the shift key.
        /// </summary>
        void timer_LinkToPropGrid_Tick(object sender, EventArgs e)
        {
            LinkToPropGrid(true);
        }

        /// <summary>
        /// Passes the flag and this control's exposer to MovableStatic, which decides how the
        /// property grid gets linked. The deferred tick always passes true; other callers choose
        /// the value.
        /// </summary>
        public void LinkToPropGrid(bool ignoreShiftKey)
        {
            Tools.MovableStatic.LinkToPropGrid(ignoreShiftKey, exposer);
        }

        /// <summary>
        /// Runs base painting first, including any Paint event handlers. The arrow image and the
        /// Source text are then drawn on top of whatever those handlers drew.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // The resource stream is opened again on every paint, so each repaint pays for one
            // resource read and one image decode.
            Stream imgStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(StringPool.GetString(1786703));
            // The nested usings keep the stream open for as long as the Image exists, which GDI+
            // requires for images built from a stream. The image is disposed first and the stream
            // after it.
            using (imgStream)
            using (Image img = Image.FromStream(imgStream))
                e.Graphics.DrawImage(img, new Point(this.Width - 17, 2 + (this.Height - 20) / 2));

            // The label is Source, not Text, drawn at a fixed (4, 3) offset in the control's Font
            // and ForeColor. The brush is disposed after each draw.
            using (SolidBrush brush = new SolidBrush(ForeColor))
                e.Graphics.DrawString(Source, this.Font, brush, 4, 3);
        }

        /// <summary>
        /// Gives a newly placed control its identity and font. In param mode it also gets a default
        /// size, a tab index of 0 and its helper objects. AfterReadFromCtl calls this first and
        /// then overwrites most of these values.
        /// </summary>
        public void AfterDragDrop(bool IsParamMode)
        {
            // Api.Ident supplies a fresh name for each call. SaveToCtl sends Name as the control's
            // key, so a dropped control is saved under this generated name.
            this.Name = Api.Ident();
            // A new Font object replaces whatever font was inherited, so every dropped control
            // starts at the same face and 8.25 pt size until the user or the stored row changes
            // it.
            this.Font = new Font(StringPool.GetString(21598), 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);

            // Outside param mode no MoverResizer or TabIndexGrip is created, and the fields keep
            // whatever they held before.
            if (IsParamMode)
            {
                // The default 100 by 20 size matches the 20 px height that OnPaint centres the
                // arrow against.
                this.Size = new System.Drawing.Size(100, 20);
                this.TabIndex = 0;
                // The MoverResizer receives this control at construction, so moving and resizing
                // are wired only for param-mode controls.
                this.moverResizer = new RennoRio.MovableControls.Tools.MoverResizer(this);

                // The grip is only built when MovableStatic already holds a tabIndexGrips
                // collection. A control placed while that collection is null gets no grip.
                if (Tools.MovableStatic.tabIndexGrips != null)
                    this.tabIndexGrip = new RennoRio.MovableControls.Tools.TabIndexGrip(this);
            }
        }

        /// <summary>
        /// Rebuilds a control from a stored row. AfterDragDrop runs first to create the helpers and
        /// defaults, and then every persisted value is overwritten, so the generated name, the
        /// default font, the 100 by 20 size and TabIndex 0 never survive a load. A DBNull in a
        /// numeric or boolean column makes Convert throw InvalidCastException. A DBNull in a text
        /// column becomes an empty string.
        /// </summary>
        public void AfterReadFromCtl(DataRow dr, bool IsParamMode)
        {
            AfterDragDrop(IsParamMode);
            // Replaces the name that AfterDragDrop just generated, so the loaded control keeps its
            // stored key and a later SaveToCtl writes to the same name.
            this.Name = dr[StringPool.GetString(270815)].ToString();
            // X and Y come from separate columns and are applied together as one Location. Width
            // and Height are applied together the same way.
            this.Location = new System.Drawing.Point(Convert.ToInt32(dr[StringPool.GetString(975152)])
                                                   , Convert.ToInt32(dr[StringPool.GetString(975161)]));
            this.Size = new System.Drawing.Size(Convert.ToInt32(dr[StringPool.GetString(709803)])
                                              , Convert.ToInt32(dr[StringPool.GetString(709777)]));
            // Anchor is stored as text and converted back by StringConverter, the counterpart of
            // FromAnchorStyles in SaveToCtl.
            this.Anchor = StringConverter.ToAnchorStyles(dr[StringPool.GetString(975168)].ToString());
            this.TabIndex = Convert.ToInt32(dr[StringPool.GetString(975183)]);
            // Niveau and Niveau2 are stored as integers. They are only carried through to
            // SaveToCtl and are not used by painting.
            this.Niveau = Convert.ToInt32(dr[StringPool.GetString(24437)]);
            this.Niveau2 = Convert.ToInt32(dr[StringPool.GetString(68565)]);
            this.Dept = dr[StringPool.GetString(571266)].ToString();
            this.Dept2 = dr[StringPool.GetString(1785133)].ToString();
            // Source feeds both OnPaint and Text, so the loaded control shows its Source right
            // away and raises TextChanged if the value differs.
            this.Source = dr[StringPool.GetString(121614)].ToString();
            this.Text = Source;
            this.SqlQuery = dr[StringPool.GetString(1785064)].ToString();
            // Colours and font are stored as strings and decoded by StringConverter. This stored
            // font replaces the default one set by AfterDragDrop.
            BackColor = StringConverter.ToColor(dr[StringPool.GetString(975200)].ToString());
            ForeColor = StringConverter.ToColor(dr[StringPool.GetString(975221)].ToString());
            Font = StringConverter.ToFont(dr[StringPool.GetString(1785053)].ToString());
            // The three flags are read with Convert.ToBoolean, which accepts a bit column or the
            // strings "True" and "False".
            this.ExecScript = Convert.ToBoolean(dr[StringPool.GetString(1785157)]);
            this.EnterStop = Convert.ToBoolean(dr[StringPool.GetString(1434186)]);
            this.AfterDone = Convert.ToBoolean(dr[StringPool.GetString(975270)]);
        }

        /// <summary>
        /// Writes the current state through one SqlCommand that holds only named parameters.
        /// Executing it and reporting success is left to MovableStatic.DoSqlCommandSaveToCtl, whose
        /// bool result is returned. The command is disposed once that call returns or throws.
        /// </summary>
        public bool SaveToCtl(string Module, string ParentName)
        {
            using (SqlCommand comm = new SqlCommand())
            {
                // Char plus string concatenates, so Module "Sales" is sent as ".Sales". The
                // leading dot is always added, even when Module is empty.
                SqlParameter parModuleName = comm.Parameters.AddWithValue(StringPool.GetString(115690), '.' + Module);
                SqlParameter parCtlName = comm.Parameters.AddWithValue(StringPool.GetString(975289), Name);
                // The control-type parameter takes a fixed pooled string rather than a value from
                // the instance, so every control of this class is saved with the same type value.
                comm.Parameters.AddWithValue(StringPool.GetString(975300), StringPool.GetString(1786800));
                // AddWithValue infers the SQL type from the CLR value: ints become Int, strings
                // NVarChar and bools Bit. The order here has no effect, because parameters are
                // matched by name.
                SqlParameter parX = comm.Parameters.AddWithValue(StringPool.GetString(975315), Location.X);
                comm.Parameters.AddWithValue(StringPool.GetString(975326), Location.Y);
                SqlParameter parW = comm.Parameters.AddWithValue(StringPool.GetString(709790), Size.Width);
                SqlParameter parH = comm.Parameters.AddWithValue(StringPool.GetString(709762), Size.Height);
                SqlParameter parAnchor = comm.Parameters.AddWithValue(StringPool.GetString(975335), StringConverter.FromAnchorStyles(Anchor));
                SqlParameter parTabIndex = comm.Parameters.AddWithValue(StringPool.GetString(975352), TabIndex);
                // ParentName is written as given, so the caller decides which container this
                // control is recorded under.
                comm.Parameters.AddWithValue(StringPool.GetString(975371), ParentName);
                comm.Parameters.AddWithValue(StringPool.GetString(85336), Niveau);
                SqlParameter parType2 = comm.Parameters.AddWithValue(StringPool.GetString(1558216), Niveau2);
                // Dept and Dept2 are trimmed before saving. A value of "  A " is stored as "A", so
                // a save followed by a load drops surrounding spaces.
                SqlParameter parText = comm.Parameters.AddWithValue(StringPool.GetString(975388), Dept.Trim());
                SqlParameter parText2 = comm.Parameters.AddWithValue(StringPool.GetString(1785195), Dept2.Trim());
                // Source and SqlQuery are saved exactly as held, without trimming, so spaces
                // inside a query survive the round trip.
                SqlParameter parText3 = comm.Parameters.AddWithValue(StringPool.GetString(1785208), Source);
                SqlParameter parText4 = comm.Parameters.AddWithValue(StringPool.GetString(1785099), SqlQuery);
                // Colours and font go through the StringConverter From methods, the counterparts
                // of the To methods that AfterReadFromCtl uses.
                comm.Parameters.AddWithValue(StringPool.GetString(975475), StringConverter.FromColor(BackColor));
                comm.Parameters.AddWithValue(StringPool.GetString(975498), StringConverter.FromColor(ForeColor));
                SqlParameter parX1 = comm.Parameters.AddWithValue(StringPool.GetString(1785086), StringConverter.FromFont(Font));
                // The three flags are saved as bools in the same order they are read back in
                // AfterReadFromCtl.
                SqlParameter parChk = comm.Parameters.AddWithValue(StringPool.GetString(1785223), this.ExecScript);
                SqlParameter parChk2 = comm.Parameters.AddWithValue(StringPool.GetString(1785246), this.EnterStop);
                SqlParameter parChk3 = comm.Parameters.AddWithValue(StringPool.GetString(975553), this.AfterDone);

                return Tools.MovableStatic.DoSqlCommandSaveToCtl(comm);
            }
        }

        #region IControl Members

        /// <summary>
        /// Each IControl member in this region reaches the inherited Control member of the same
        /// name through this. The interface adds no behaviour and no state of its own.
        /// </summary>
        string RennoRio.Interfaces.IControl.AccessibleDefaultActionDescription
        {
            get
            {
                return this.AccessibleDefaultActionDescription;
            }
            set
            {
                this.AccessibleDefaultActionDescription = value;
            }
        }

        string RennoRio.Interfaces.IControl.AccessibleDescription
        {
            get
            {
                return this.AccessibleDescription;
            }
            set
            {
                this.AccessibleDescription = value;
            }
        }

        string RennoRio.Interfaces.IControl.AccessibleName
        {
            get
            {
                return this.AccessibleName;
            }
            set
            {
                this.AccessibleName = value;
            }
        }

        AccessibleRole RennoRio.Interfaces.IControl.AccessibleRole
        {
            get
            {
                return this.AccessibleRole;
            }
            set
            {
                this.AccessibleRole = value;
            }
        }

        /// <summary>
        /// Bottom and Right are read-only here. They follow from Location and Size, so callers move
        /// the control through Location, Top, Left or SetBounds.
        /// </summary>
        int RennoRio.Interfaces.IControl.Bottom
        {
            get { return this.Bottom; }
        }

        /// <summary>
        /// The interface exposes Bounds write-only. It assigns the full rectangle, so
        /// position and size change in one step.
        /// </summary>
        System.Drawing.Rectangle RennoRio.Interfaces.IControl.Bounds
        {
            set { this.Bounds = value; }
        }

        bool RennoRio.Interfaces.IControl.CanFocus
        {
            get { return this.CanFocus; }
        }

        bool RennoRio.Interfaces.IControl.CanSelect
        {
            get { return this.CanSelect; }
        }

        bool RennoRio.Interfaces.IControl.Capture
        {
            get
            {
                return this.Capture;
            }
            set
            {
                this.Capture = value;
            }
        }

        bool RennoRio.Interfaces.IControl.CausesValidation
        {
            get
            {
                return this.CausesValidation;
            }
            set
            {
                this.CausesValidation = value;
            }
        }

        System.Drawing.Rectangle RennoRio.Interfaces.IControl.ClientRectangle
        {
            get { return this.ClientRectangle; }
        }

        System.Drawing.Size RennoRio.Interfaces.IControl.ClientSize
        {
            get
            {
                return this.ClientSize;
            }
            set
            {
                this.ClientSize = value;
            }
        }

        /// <summary>
        /// CompanyName, ProductName and ProductVersion are read from the assembly that defines the
        /// control.
        /// </summary>
        string RennoRio.Interfaces.IControl.CompanyName
        {
            get { return this.CompanyName; }
        }

        bool RennoRio.Interfaces.IControl.ContainsFocus
        {
            get { return this.ContainsFocus; }
        }

        /// <summary>
        /// Returns the live child collection of the underlying control. Adding or removing through
        /// it changes this control directly.
        /// </summary>
        Control.ControlCollection RennoRio.Interfaces.IControl.Controls
        {
            get { return this.Controls; }
        }

        bool RennoRio.Interfaces.IControl.Created
        {
            get { return this.Created; }
        }

        bool RennoRio.Interfaces.IControl.IsDisposed
        {
            get { return this.IsDisposed; }
        }

        bool RennoRio.Interfaces.IControl.Disposing
        {
            get { return this.Disposing; }
        }

        bool RennoRio.Interfaces.IControl.Enabled
        {
            get
            {
                return this.Enabled;
            }
            set
            {
                this.Enabled = value;
            }
        }

        bool RennoRio.Interfaces.IControl.HasChildren
        {
            get { return this.HasChildren; }
        }

        int RennoRio.Interfaces.IControl.Height
        {
            get
            {
                return this.Height;
            }
            set
            {
                this.Height = value;
            }
        }

        bool RennoRio.Interfaces.IControl.IsHandleCreated
        {
            get { return this.IsHandleCreated; }
        }

        bool RennoRio.Interfaces.IControl.IsAccessible
        {
            get
            {
                return this.IsAccessible;
            }
            set
            {
                this.IsAccessible = value;
            }
        }

        bool RennoRio.Interfaces.IControl.IsMirrored
        {
            get { return this.IsMirrored; }
        }

        int RennoRio.Interfaces.IControl.Left
        {
            get
            {
                return this.Left;
            }
            set
            {
                this.Left = value;
            }
        }

        System.Drawing.Point RennoRio.Interfaces.IControl.Location
        {
            get
            {
                return this.Location;
            }
            set
            {
                this.Location = value;
            }
        }

        Padding RennoRio.Interfaces.IControl.Margin
        {
            get
            {
                return this.Margin;
            }
            set
            {
                this.Margin = value;
            }
        }

        /// <summary>
        /// Setting Name through the interface also changes the key that SaveToCtl writes under.
        /// </summary>
        string RennoRio.Interfaces.IControl.Name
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
        /// Setting Parent moves this control to another container, and the ParentChanged handlers
        /// registered below are raised.
        /// </summary>
        Control RennoRio.Interfaces.IControl.Parent
        {
            get
            {
                return this.Parent;
            }
            set
            {
                this.Parent = value;
            }
        }

        string RennoRio.Interfaces.IControl.ProductName
        {
            get { return this.ProductName; }
        }

        string RennoRio.Interfaces.IControl.ProductVersion
        {
            get { return this.ProductVersion; }
        }

        bool RennoRio.Interfaces.IControl.RecreatingHandle
        {
            get { return this.RecreatingHandle; }
        }

        System.Drawing.Region RennoRio.Interfaces.IControl.Region
        {
            get
            {
                return this.Region;
            }
            set
            {
                this.Region = value;
            }
        }

        int RennoRio.Interfaces.IControl.Right
        {
            get { return this.Right; }
        }

        System.Drawing.Size RennoRio.Interfaces.IControl.Size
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
        /// TabIndex is persisted by SaveToCtl and reset to 0 by AfterDragDrop in param mode. A
        /// value set here lasts until the next drop or load.
        /// </summary>
        int RennoRio.Interfaces.IControl.TabIndex
        {
            get
            {
                return this.TabIndex;
            }
            set
            {
                this.TabIndex = value;
            }
        }

        bool RennoRio.Interfaces.IControl.TabStop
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

        object RennoRio.Interfaces.IControl.Tag
        {
            get
            {
                return this.Tag;
            }
            set
            {
                this.Tag = value;
            }
        }

        int RennoRio.Interfaces.IControl.Top
        {
            get
            {
                return this.Top;
            }
            set
            {
                this.Top = value;
            }
        }

        Control RennoRio.Interfaces.IControl.TopLevelControl
        {
            get { return this.TopLevelControl; }
        }

        bool RennoRio.Interfaces.IControl.UseWaitCursor
        {
            get
            {
                return this.UseWaitCursor;
            }
            set
            {
                this.UseWaitCursor = value;
            }
        }

        bool RennoRio.Interfaces.IControl.Visible
        {
            get
            {
                return this.Visible;
            }
            set
            {
                this.Visible = value;
            }
        }

        int RennoRio.Interfaces.IControl.Width
        {
            get
            {
                return this.Width;
            }
            set
            {
                this.Width = value;
            }
        }

        System.Drawing.Size RennoRio.Interfaces.IControl.PreferredSize
        {
            get { return this.PreferredSize; }
        }

        Padding RennoRio.Interfaces.IControl.Padding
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

        ImeMode RennoRio.Interfaces.IControl.ImeMode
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
        /// Passes straight to the base ResetBindings, which acts on whatever data bindings the
        /// underlying control holds.
        /// </summary>
        void RennoRio.Interfaces.IControl.ResetBindings()
        {
            this.ResetBindings();
        }

        /// <summary>
        /// BeginInvoke and Invoke run the delegate on the thread that owns the control's handle.
        /// Before a handle exists WinForms throws InvalidOperationException, and IsHandleCreated
        /// reports whether one has been made yet.
        /// </summary>
        IAsyncResult RennoRio.Interfaces.IControl.BeginInvoke(Delegate method)
        {
            return this.BeginInvoke(method);
        }

        void RennoRio.Interfaces.IControl.BringToFront()
        {
            this.BringToFront();
        }

        bool RennoRio.Interfaces.IControl.Contains(Control ctl)
        {
            return this.Contains(ctl);
        }

        /// <summary>
        /// The returned Graphics belongs to the caller, who must dispose it.
        /// </summary>
        Graphics RennoRio.Interfaces.IControl.CreateGraphics()
        {
            return this.CreateGraphics();
        }

        void RennoRio.Interfaces.IControl.CreateControl()
        {
            this.CreateControl();
        }

        DragDropEffects RennoRio.Interfaces.IControl.DoDragDrop(object data, DragDropEffects allowedEffects)
        {
            return this.DoDragDrop(data, allowedEffects);
        }

        /// <summary>
        /// DrawToBitmap repaints through OnPaint, so the bitmap includes the resource arrow and the
        /// Source text.
        /// </summary>
        void RennoRio.Interfaces.IControl.DrawToBitmap(Bitmap bitmap, Rectangle targetBounds)
        {
            this.DrawToBitmap(bitmap, targetBounds);
        }

        Form RennoRio.Interfaces.IControl.FindForm()
        {
            return this.FindForm();
        }

        bool RennoRio.Interfaces.IControl.Focus()
        {
            return this.Focus();
        }

        Control RennoRio.Interfaces.IControl.GetChildAtPoint(Point pt, GetChildAtPointSkip skipValue)
        {
            return this.GetChildAtPoint(pt, skipValue);
        }

        Control RennoRio.Interfaces.IControl.GetChildAtPoint(Point pt)
        {
            return this.GetChildAtPoint(pt);
        }

        IContainerControl RennoRio.Interfaces.IControl.GetContainerControl()
        {
            return this.GetContainerControl();
        }

        Control RennoRio.Interfaces.IControl.GetNextControl(Control ctl, bool forward)
        {
            return this.GetNextControl(ctl, forward);
        }

        void RennoRio.Interfaces.IControl.Hide()
        {
            this.Hide();
        }

        /// <summary>
        /// Every Invalidate overload ends in a repaint that loads the arrow resource again.
        /// </summary>
        void RennoRio.Interfaces.IControl.Invalidate(Region region)
        {
            this.Invalidate(region);
        }

        void RennoRio.Interfaces.IControl.Invalidate(Region region, bool invalidateChildren)
        {
            this.Invalidate(region, invalidateChildren);
        }

        void RennoRio.Interfaces.IControl.Invalidate()
        {
            this.Invalidate();
        }

        void RennoRio.Interfaces.IControl.Invalidate(bool invalidateChildren)
        {
            this.Invalidate(invalidateChildren);
        }

        void RennoRio.Interfaces.IControl.Invalidate(Rectangle rc)
        {
            this.Invalidate(rc);
        }

        void RennoRio.Interfaces.IControl.Invalidate(Rectangle rc, bool invalidateChildren)
        {
            this.Invalidate(rc, invalidateChildren);
        }

        object RennoRio.Interfaces.IControl.Invoke(Delegate method)
        {
            return this.Invoke(method);
        }

        void RennoRio.Interfaces.IControl.PerformLayout()
        {
            this.PerformLayout();
        }

        void RennoRio.Interfaces.IControl.PerformLayout(Control affectedControl, string affectedProperty)
        {
            this.PerformLayout(affectedControl, affectedProperty);
        }

        Point RennoRio.Interfaces.IControl.PointToClient(Point p)
        {
            return this.PointToClient(p);
        }

        Point RennoRio.Interfaces.IControl.PointToScreen(Point p)
        {
            return this.PointToScreen(p);
        }

        Rectangle RennoRio.Interfaces.IControl.RectangleToClient(Rectangle r)
        {
            return this.RectangleToClient(r);
        }

        Rectangle RennoRio.Interfaces.IControl.RectangleToScreen(Rectangle r)
        {
            return this.RectangleToScreen(r);
        }

        /// <summary>
        /// The ResumeLayout overloads pair with SuspendLayout below. A suspend without a matching
        /// resume leaves layout held back.
        /// </summary>
        void RennoRio.Interfaces.IControl.ResumeLayout()
        {
            this.ResumeLayout();
        }

        void RennoRio.Interfaces.IControl.ResumeLayout(bool performLayout)
        {
            this.ResumeLayout(performLayout);
        }

        void RennoRio.Interfaces.IControl.Scale(System.Drawing.SizeF ratio)
        {
            this.Scale(ratio);
        }

        void RennoRio.Interfaces.IControl.Select()
        {
            this.Select();
        }

        bool RennoRio.Interfaces.IControl.SelectNextControl(Control ctl, bool forward, bool tabStopOnly, bool nested, bool wrap)
        {
            return this.SelectNextControl(ctl, forward, tabStopOnly, nested, wrap);
        }

        void RennoRio.Interfaces.IControl.SendToBack()
        {
            this.SendToBack();
        }

        /// <summary>
        /// The overload without BoundsSpecified sets all four values. The other overload only
        /// applies the parts that its flags name.
        /// </summary>
        void RennoRio.Interfaces.IControl.SetBounds(int x, int y, int width, int height)
        {
            this.SetBounds(x, y, width, height);
        }

        void RennoRio.Interfaces.IControl.SetBounds(int x, int y, int width, int height, BoundsSpecified specified)
        {
            this.SetBounds(x, y, width, height, specified);
        }

        void RennoRio.Interfaces.IControl.Show()
        {
            this.Show();
        }

        void RennoRio.Interfaces.IControl.SuspendLayout()
        {
            this.SuspendLayout();
        }

        void RennoRio.Interfaces.IControl.Update()
        {
            this.Update();
        }

        void RennoRio.Interfaces.IControl.ResetImeMode()
        {
            this.ResetImeMode();
        }

        /// <summary>
        /// Each event accessor adds the caller's delegate directly to the inherited event. Removing
        /// a handler needs the same delegate that was added.
        /// </summary>
        event EventHandler RennoRio.Interfaces.IControl.AutoSizeChanged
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

        /// <summary>
        /// BackColor is first set in the constructor, before any handler can subscribe. Later
        /// changes from AfterReadFromCtl do raise this event.
        /// </summary>
        event EventHandler RennoRio.Interfaces.IControl.BackColorChanged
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

        event EventHandler RennoRio.Interfaces.IControl.BackgroundImageChanged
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

        event EventHandler RennoRio.Interfaces.IControl.BackgroundImageLayoutChanged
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

        event EventHandler RennoRio.Interfaces.IControl.BindingContextChanged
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

        event EventHandler RennoRio.Interfaces.IControl.CausesValidationChanged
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

        event EventHandler RennoRio.Interfaces.IControl.ClientSizeChanged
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

        event EventHandler RennoRio.Interfaces.IControl.ContextMenuChanged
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

        event EventHandler RennoRio.Interfaces.IControl.ContextMenuStripChanged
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

        event EventHandler RennoRio.Interfaces.IControl.CursorChanged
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

        event EventHandler RennoRio.Interfaces.IControl.DockChanged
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

        event EventHandler RennoRio.Interfaces.IControl.EnabledChanged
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

        /// <summary>
        /// AfterDragDrop and AfterReadFromCtl both assign Font, so a load can raise this event
        /// twice for one control.
        /// </summary>
        event EventHandler RennoRio.Interfaces.IControl.FontChanged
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

        event EventHandler RennoRio.Interfaces.IControl.ForeColorChanged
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

        event EventHandler RennoRio.Interfaces.IControl.LocationChanged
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

        event EventHandler RennoRio.Interfaces.IControl.MarginChanged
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

        event EventHandler RennoRio.Interfaces.IControl.RegionChanged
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

        event EventHandler RennoRio.Interfaces.IControl.RightToLeftChanged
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

        /// <summary>
        /// SizeChanged and LocationChanged fire during AfterReadFromCtl as the stored geometry is
        /// applied.
        /// </summary>
        event EventHandler RennoRio.Interfaces.IControl.SizeChanged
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

        event EventHandler RennoRio.Interfaces.IControl.TabIndexChanged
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

        event EventHandler RennoRio.Interfaces.IControl.TabStopChanged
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

        /// <summary>
        /// AfterReadFromCtl assigns Text from Source, but painting uses Source, so changing Text
        /// here has no effect on what is drawn.
        /// </summary>
        event EventHandler RennoRio.Interfaces.IControl.TextChanged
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

        event EventHandler RennoRio.Interfaces.IControl.VisibleChanged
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

        event EventHandler RennoRio.Interfaces.IControl.Click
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

        event ControlEventHandler RennoRio.Interfaces.IControl.ControlAdded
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

        event ControlEventHandler RennoRio.Interfaces.IControl.ControlRemoved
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
        /// Because the constructor sets AllowDrop to false, handlers added to DragDrop, DragEnter
        /// and DragOver receive nothing unless AllowDrop is changed later.
        /// </summary>
        event DragEventHandler RennoRio.Interfaces.IControl.DragDrop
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

        event DragEventHandler RennoRio.Interfaces.IControl.DragEnter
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

        event DragEventHandler RennoRio.Interfaces.IControl.DragOver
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

        event EventHandler RennoRio.Interfaces.IControl.DragLeave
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

        event GiveFeedbackEventHandler RennoRio.Interfaces.IControl.GiveFeedback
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

        event EventHandler RennoRio.Interfaces.IControl.HandleCreated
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

        event EventHandler RennoRio.Interfaces.IControl.HandleDestroyed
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

        event HelpEventHandler RennoRio.Interfaces.IControl.HelpRequested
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

        event InvalidateEventHandler RennoRio.Interfaces.IControl.Invalidated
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

        event EventHandler RennoRio.Interfaces.IControl.PaddingChanged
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

        /// <summary>
        /// Paint handlers run inside base.OnPaint, before this class draws the arrow and the Source
        /// text over them.
        /// </summary>
        event PaintEventHandler RennoRio.Interfaces.IControl.Paint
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

        event QueryContinueDragEventHandler RennoRio.Interfaces.IControl.QueryContinueDrag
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

        event QueryAccessibilityHelpEventHandler RennoRio.Interfaces.IControl.QueryAccessibilityHelp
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

        event EventHandler RennoRio.Interfaces.IControl.DoubleClick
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

        event EventHandler RennoRio.Interfaces.IControl.Enter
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

        event EventHandler RennoRio.Interfaces.IControl.GotFocus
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

        event KeyEventHandler RennoRio.Interfaces.IControl.KeyDown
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

        event KeyPressEventHandler RennoRio.Interfaces.IControl.KeyPress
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

        event KeyEventHandler RennoRio.Interfaces.IControl.KeyUp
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

        event LayoutEventHandler RennoRio.Interfaces.IControl.Layout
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

        event EventHandler RennoRio.Interfaces.IControl.Leave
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

        event EventHandler RennoRio.Interfaces.IControl.LostFocus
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

        event MouseEventHandler RennoRio.Interfaces.IControl.MouseClick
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

        event MouseEventHandler RennoRio.Interfaces.IControl.MouseDoubleClick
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

        event EventHandler RennoRio.Interfaces.IControl.MouseCaptureChanged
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

        event MouseEventHandler RennoRio.Interfaces.IControl.MouseDown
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

        event EventHandler RennoRio.Interfaces.IControl.MouseEnter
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

        event EventHandler RennoRio.Interfaces.IControl.MouseLeave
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

        event EventHandler RennoRio.Interfaces.IControl.MouseHover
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

        event MouseEventHandler RennoRio.Interfaces.IControl.MouseMove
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

        event MouseEventHandler RennoRio.Interfaces.IControl.MouseUp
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

        event MouseEventHandler RennoRio.Interfaces.IControl.MouseWheel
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

        event EventHandler RennoRio.Interfaces.IControl.Move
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

        event EventHandler RennoRio.Interfaces.IControl.Resize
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

        event UICuesEventHandler RennoRio.Interfaces.IControl.ChangeUICues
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

        event EventHandler RennoRio.Interfaces.IControl.StyleChanged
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

        event EventHandler RennoRio.Interfaces.IControl.SystemColorsChanged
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

        event System.ComponentModel.CancelEventHandler RennoRio.Interfaces.IControl.Validating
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

        event EventHandler RennoRio.Interfaces.IControl.Validated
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

        event EventHandler RennoRio.Interfaces.IControl.ParentChanged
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

        /// <summary>
        /// ImeModeChanged is the last pass-through event. Like the others, its handlers are kept
        /// only by the inherited Control event.
        /// </summary>
        event EventHandler RennoRio.Interfaces.IControl.ImeModeChanged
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
    }
}
