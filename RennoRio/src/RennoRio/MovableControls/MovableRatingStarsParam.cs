/*
 * Implements a design-surface control that can be moved and resized and shows an embedded image
 * with its Source text drawn over it. The constructor sets its look and creates its property
 * exposer. When the control comes from a drop, a one-shot timer later links that exposer to the
 * property grid. AfterDragDrop gives the control a fresh name and, in param mode, attaches its
 * mover/resizer and tab-index grip. AfterReadFromCtl runs AfterDragDrop and then overwrites the
 * state from a stored DataRow, while SaveToCtl writes the same fields back as SqlCommand
 * parameters. The IControl region forwards every interface member to the inherited control.
 */
namespace RennoRio.MovableControls
{
    using MercatorApi;
    using RennoRio.Interfaces;
    using RennoRio.MovableControls.Interfaces;
    using RennoRio.MovableControls.Tools;

    using System;
    using System.ComponentModel;
    using System.Data.SqlClient;
    using System.Data.SqlTypes;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.IO;
    using System.Reflection;
    using System.Windows.Forms;
    using System.Resources;

    /// <summary>
    /// ToolboxItem(false) keeps the class out of the Visual Studio toolbox, and the empty
    /// DesignerCategory makes Visual Studio open the file in code view rather than the designer.
    /// </summary>
    [ToolboxItem(false)]
    [DesignerCategory("")]
    internal class MovableRatingStarsParam : _BaseClasses.MercatorRectangle
      , IMovableControlParam
      , IControl
      , IMovableControlParamWithTabIndexGrip
      , IMovableControlParamWithEnterStop
    {
        /// <summary>
        /// nameof keeps this constant equal to the class name, so renaming the class also changes
        /// the constant's value.
        /// </summary>
        internal const string TYPENAME = nameof(MovableRatingStarsParam);
        /// <summary>
        /// Delegates with fromDrop false, so a control built this way never starts the timer that
        /// links it to the property grid.
        /// </summary>
        public MovableRatingStarsParam() : this(false) { }

        /// <summary>
        /// fromDrop chooses whether the property-grid link is made automatically once construction
        /// has finished.
        /// </summary>
        public MovableRatingStarsParam(bool fromDrop) : base()
        {
            // The size is fixed here and is neither read by AfterReadFromCtl nor written by
            // SaveToCtl, so every control, new or loaded, starts at 73 by 22 pixels.
            Size = new Size(73, 22);

            AllowDrop = false;
            BackColor = SystemColors.Window;
            ForeColor = SystemColors.WindowText;
            // The border color is a fixed ARGB value and does not follow system colors, unlike the
            // back and fore colors set just above.
            BorderColor = Color.FromArgb(179, 199, 225);

            // The exposer is built around this instance. The Exposer setter casts to
            // RatingStarsPropExposer, so assigning any other PropExposer subtype throws an
            // InvalidCastException.
            exposer = new RatingStarsPropExposer(this);

            MovableStatic.AddContextMenu(this);

            // The TimerOneShot is not stored in a field. It calls timer_Tick later, so
            // LinkToPropGrid runs after the constructor has returned instead of inside it.
            if (fromDrop)
                new _BaseClasses.TimerOneShot(new EventHandler(timer_Tick));
        }
        /// <summary>
        /// Stays null until AfterDragDrop runs with IsParamMode true. Outside param mode this
        /// control never gets a mover/resizer.
        /// </summary>
        internal MoverResizer moverResizer;
        public MoverResizer MoverResizer { get { return moverResizer; } set { moverResizer = value; } }

        /// <summary>
        /// Backing field for Exposer, typed to the concrete exposer so that code in this class can
        /// reach it without a cast.
        /// </summary>
        internal RatingStarsPropExposer exposer;
        public PropExposer Exposer { get { return exposer; } set { exposer = (RatingStarsPropExposer)value; } }


        /// <summary>
        /// Created only in param mode and only when MovableStatic.tabIndexGrips is not null.
        /// Otherwise it stays null, so callers must check it before use.
        /// </summary>
        internal TabIndexGrip tabIndexGrip;
        public TabIndexGrip TabIndexGrip { get { return tabIndexGrip; } set { tabIndexGrip = value; } }

        /// <summary>
        /// Loaded from its column in AfterReadFromCtl and written back unchanged by SaveToCtl.
        /// </summary>
        internal bool enterStop;
        public bool EnterStop { get { return enterStop; } set { enterStop = value; } }


        /// <summary>
        /// Loaded from its column in AfterReadFromCtl and written back unchanged by SaveToCtl, the
        /// same as EnterStop.
        /// </summary>
        internal bool afterDone;
        public bool AfterDone { get { return afterDone; } set { afterDone = value; } }
      


        /// <summary>
        /// These int fields default to 0, are filled with Convert.ToInt32 on load and are saved as
        /// they are.
        /// </summary>
        internal int Niveau;
        internal int Niveau2;

        /// <summary>
        /// The string fields start empty rather than null, so the Trim calls in SaveToCtl work even
        /// on a control that was never loaded.
        /// </summary>
        internal string Dept = "";
        internal string Dept2 = "";
        /// <summary>
        /// Source is the only field that is also shown on screen, drawn by OnPaint. Unlike Dept and
        /// Dept2, it is saved without trimming.
        /// </summary>
        internal string Source = "";

        /// <summary>
        /// Filled with Convert.ToBoolean on load and passed through unchanged on save.
        /// </summary>
        internal bool ExecScript;


        /// <summary>
        /// Passes true so the property-grid link made after a drop is not affected by the Shift key
        /// state.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            LinkToPropGrid(true);
        }

        /// <summary>
        /// Forwards this control's exposer to MovableStatic, which links it to the property grid.
        /// The flag is passed through unchanged.
        /// </summary>
        public void LinkToPropGrid(bool ignoreShiftKey)
        {
            MovableStatic.LinkToPropGrid(ignoreShiftKey, this.exposer);
        }

        /// <summary>
        /// Paints in three layers: the base class first, then the image at (1,1), then the Source
        /// text at (4,3), so the text ends up on top of the image.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // The resource name comes from the string pool. Because both the stream and the image
            // are disposed at the end of each paint, the image is reloaded from the assembly on
            // every repaint.
            using (Stream b = Assembly.GetExecutingAssembly().GetManifestResourceStream(StringTable.StringPool.GetString(1815435)))
            using (Image i = Image.FromStream(b))
                e.Graphics.DrawImage(i, new Point(1, 1));

            // The brush follows ForeColor and the text uses the control's Font, so changing either
            // changes how Source is drawn after the next repaint.
            using (SolidBrush b = new SolidBrush(ForeColor))
                e.Graphics.DrawString(Source, this.Font, b, 4, 3);
        }


        /// <summary>
        /// Always replaces Name with a new identifier from Api.Ident. In param mode it also resets
        /// TabIndex to 0 and attaches the editing helpers. Outside param mode only the name
        /// changes.
        /// </summary>
        public void AfterDragDrop(bool IsParamMode)
        {
            Name = Api.Ident();

            if (IsParamMode)
            {
                TabIndex = 0;
                moverResizer = new MoverResizer(this);

                // The grip depends on shared static state: with no tabIndexGrips collection in
                // MovableStatic, the control is placed without one.
                if (MovableStatic.tabIndexGrips != null)
                    tabIndexGrip = new TabIndexGrip(this);
            }
        }


        /// <summary>
        /// AfterDragDrop must run first. It creates the param-mode helpers but also overwrites Name
        /// and TabIndex, so the stored values are only kept because they are assigned afterwards.
        /// Reversing the order would replace the saved name with a fresh Api.Ident value and reset
        /// TabIndex to 0.
        /// </summary>
        public void AfterReadFromCtl(System.Data.DataRow dr, bool IsParamMode)
        {
            AfterDragDrop(IsParamMode);

            // Replaces the generated name from AfterDragDrop with the stored one.
            this.Name = dr[StringTable.StringPool.GetString(270815)].ToString();
            // X and Y come from two separate columns. A DBNull in either makes Convert.ToInt32
            // throw, so the row must hold numbers there.
            this.Location = new Point(Convert.ToInt32(dr[StringTable.StringPool.GetString(975152)]), Convert.ToInt32(dr[StringTable.StringPool.GetString(975161)]));
            this.TabIndex = Convert.ToInt32(dr[StringTable.StringPool.GetString(975183)]);

            // Like the location columns, these integer and boolean columns go through Convert, so
            // a DBNull value throws instead of falling back to a default.
            this.Niveau = Convert.ToInt32(dr[StringTable.StringPool.GetString(24437)]);
            this.Niveau2 = Convert.ToInt32(dr[StringTable.StringPool.GetString(68565)]);
            // ToString on a DBNull gives an empty string, so missing text columns load as ""
            // rather than failing.
            Dept = dr[StringTable.StringPool.GetString(571266)].ToString();
            Dept2 = dr[StringTable.StringPool.GetString(1785133)].ToString();
            Source = dr[StringTable.StringPool.GetString(121614)].ToString();
            ExecScript = Convert.ToBoolean(dr[StringTable.StringPool.GetString(1785157)]);
            this.EnterStop = Convert.ToBoolean(dr[StringTable.StringPool.GetString(1434186)]);
            this.AfterDone = Convert.ToBoolean(dr[StringTable.StringPool.GetString(975270)]);

            // The anchor is stored as text and parsed by the converter. SaveToCtl writes it with
            // the matching FromAnchorStyles call, so the two must stay a pair.
            this.Anchor = MercatorConverter.StringConverter.ToAnchorStyles(dr[StringTable.StringPool.GetString(975168)].ToString());
        }

        /// <summary>
        /// Builds one parameter for each persisted field and lets
        /// MovableStatic.DoSqlCommandSaveToCtl run the command. Its bool result is returned
        /// unchanged. The command is disposed once that call returns. Size is not among the
        /// parameters.
        /// </summary>
        public bool SaveToCtl(string Module, string ParentName)
        {
            bool b;
            using (SqlCommand c = new SqlCommand())
            {
                // The module name is prefixed with a dot, so a Module of "Sales" is sent as
                // ".Sales".
                c.Parameters.AddWithValue(StringTable.StringPool.GetString(115690), "." + Module);
                SqlParameter a1 = c.Parameters.AddWithValue(StringTable.StringPool.GetString(975289), Name);
                // The type value comes from a fixed pooled string, not from any property, so every
                // instance saves the same type value.
                SqlParameter a2 = c.Parameters.AddWithValue(StringTable.StringPool.GetString(975300), StringTable.StringPool.GetString(1815524));
                SqlParameter a3 = c.Parameters.AddWithValue(StringTable.StringPool.GetString(975315), Location.X);
                SqlParameter a4 = c.Parameters.AddWithValue(StringTable.StringPool.GetString(975326), Location.Y);
                SqlParameter a5 = c.Parameters.AddWithValue(StringTable.StringPool.GetString(975352), this.TabIndex);
                // ParentName comes from the caller, because the control does not read its own
                // Parent here.
                SqlParameter a6 = c.Parameters.AddWithValue(StringTable.StringPool.GetString(975371), ParentName);
                // Niveau and Niveau2 are sent as ints, matching the Convert.ToInt32 reads in
                // AfterReadFromCtl.
                SqlParameter a7 = c.Parameters.AddWithValue(StringTable.StringPool.GetString(85336), this.Niveau);
                c.Parameters.AddWithValue(StringTable.StringPool.GetString(1558216), this.Niveau2);
                // Dept and Dept2 are trimmed before saving, so "  A " is stored as "A" and loads
                // back without its spaces.
                c.Parameters.AddWithValue(StringTable.StringPool.GetString(975388), this.Dept.Trim());
                SqlParameter a8 = c.Parameters.AddWithValue(StringTable.StringPool.GetString(1785195), this.Dept2.Trim());
                // Source is sent untrimmed, so any spaces around it survive the round trip and are
                // drawn by OnPaint.
                SqlParameter a9 = c.Parameters.AddWithValue(StringTable.StringPool.GetString(1785208), this.Source);
                c.Parameters.AddWithValue(StringTable.StringPool.GetString(1785223), this.ExecScript);
                // EnterStop and AfterDone are sent as bools and read back with Convert.ToBoolean.
                SqlParameter a10 = c.Parameters.AddWithValue(StringTable.StringPool.GetString(1785246), this.EnterStop);
                SqlParameter a11 = c.Parameters.AddWithValue(StringTable.StringPool.GetString(975553), this.AfterDone);
                // The anchor is written in the string form that AfterReadFromCtl parses back with
                // ToAnchorStyles.
                c.Parameters.AddWithValue(StringTable.StringPool.GetString(975335), MercatorConverter.StringConverter.FromAnchorStyles(Anchor));
                b = MovableStatic.DoSqlCommandSaveToCtl(c);
            }

            return b;
        }

        #region IControl

        /// <summary>
        /// Each member below is an explicit implementation that forwards to the member of the same
        /// name inherited from the base control. Code that holds an IControl reference therefore
        /// gets exactly the control's own behavior, with nothing added.
        /// </summary>
        string IControl.AccessibleDefaultActionDescription { get { return base.AccessibleDefaultActionDescription; } set { base.AccessibleDefaultActionDescription = value; } }
        string IControl.AccessibleDescription { get { return base.AccessibleDescription; } set { base.AccessibleDescription = value; } }
        string IControl.AccessibleName { get { return base.AccessibleName; } set { base.AccessibleName = value; } }
        AccessibleRole IControl.AccessibleRole { get { return base.AccessibleRole; } set { base.AccessibleRole = value; } }
        int IControl.Bottom { get { return base.Bottom; } }
        /// <summary>
        /// Bounds is exposed only as a setter here. Readers of IControl use Location, Size or the
        /// edge properties instead.
        /// </summary>
        Rectangle IControl.Bounds { set { base.Bounds = value; } }
        bool IControl.CanFocus { get { return base.CanFocus; } }
        bool IControl.CanSelect { get { return base.CanSelect; } }
        bool IControl.Capture { get { return base.Capture; } set { base.Capture = value; } }
        bool IControl.CausesValidation { get { return base.CausesValidation; } set { base.CausesValidation = value; } }
        Rectangle IControl.ClientRectangle { get { return base.ClientRectangle; } }
        Size IControl.ClientSize { get { return base.ClientSize; } set { base.ClientSize = value; } }
        string IControl.CompanyName { get { return base.CompanyName; } }
        bool IControl.ContainsFocus { get { return base.ContainsFocus; } }
        /// <summary>
        /// Returns the base control's live child collection, not a copy, so changes made through
        /// IControl affect the control itself.
        /// </summary>
        Control.ControlCollection IControl.Controls { get { return base.Controls; } }
        bool IControl.Created { get { return base.Created; } }
        bool IControl.IsDisposed { get { return base.IsDisposed; } }
        bool IControl.Disposing { get { return base.Disposing; } }
        bool IControl.Enabled { get { return base.Enabled; } set { base.Enabled = value; } }
        bool IControl.HasChildren { get { return base.HasChildren; } }
        int IControl.Height { get { return base.Height; } set { base.Height = value; } }
        bool IControl.IsHandleCreated { get { return base.IsHandleCreated; } }
        bool IControl.IsAccessible { get { return base.IsAccessible; } set { base.IsAccessible = value; } }
        bool IControl.IsMirrored { get { return base.IsMirrored; } }
        int IControl.Left { get { return base.Left; } set { base.Left = value; } }
        Point IControl.Location { get { return base.Location; } set { base.Location = value; } }
        Padding IControl.Margin { get { return base.Margin; } set { base.Margin = value; } }
        string IControl.Name { get { return base.Name; } set { base.Name = value; } }
        Control IControl.Parent { get { return base.Parent; } set { base.Parent = value; } }
        string IControl.ProductName { get { return base.ProductName; } }
        string IControl.ProductVersion { get { return base.ProductVersion; } }
        bool IControl.RecreatingHandle { get { return base.RecreatingHandle; } }
        Region IControl.Region { get { return base.Region; } set { base.Region = value; } }
        int IControl.Right { get { return base.Right; } }
        Size IControl.Size { get { return base.Size; } set { base.Size = value; } }
        int IControl.TabIndex { get { return base.TabIndex; } set { base.TabIndex = value; } }
        bool IControl.TabStop { get { return base.TabStop; } set { base.TabStop = value; } }
        object IControl.Tag { get { return base.Tag; } set { base.Tag = value; } }
        int IControl.Top { get { return base.Top; } set { base.Top = value; } }
        Control IControl.TopLevelControl { get { return base.TopLevelControl; } }
        bool IControl.UseWaitCursor { get { return base.UseWaitCursor; } set { base.UseWaitCursor = value; } }
        bool IControl.Visible { get { return base.Visible; } set { base.Visible = value; } }
        int IControl.Width { get { return base.Width; } set { base.Width = value; } }
        Size IControl.PreferredSize { get { return base.PreferredSize; } }
        Padding IControl.Padding { get { return base.Padding; } set { base.Padding = value; } }
        ImeMode IControl.ImeMode { get { return base.ImeMode; } set { base.ImeMode = value; } }
        void IControl.ResetBindings() { base.ResetBindings(); }
        /// <summary>
        /// BeginInvoke and Invoke forward to the control's own marshalling, so they run the
        /// delegate on the thread that owns the control's handle.
        /// </summary>
        IAsyncResult IControl.BeginInvoke(Delegate b) { return base.BeginInvoke(b); }
        void IControl.BringToFront() { base.BringToFront(); }
        bool IControl.Contains(Control b) { return base.Contains(b); }
        Graphics IControl.CreateGraphics() { return base.CreateGraphics(); }
        void IControl.CreateControl() { base.CreateControl(); }
        DragDropEffects IControl.DoDragDrop(object b, DragDropEffects c) { return base.DoDragDrop(b, c); }
        void IControl.DrawToBitmap(Bitmap b, Rectangle c) { base.DrawToBitmap(b, c); }
        Form IControl.FindForm() { return base.FindForm(); }
        bool IControl.Focus() { return base.Focus(); }
        /// <summary>
        /// Both GetChildAtPoint overloads forward separately. The skip flags are passed through
        /// unchanged.
        /// </summary>
        Control IControl.GetChildAtPoint(Point b, GetChildAtPointSkip c) { return base.GetChildAtPoint(b, c); }
        Control IControl.GetChildAtPoint(Point b) { return base.GetChildAtPoint(b); }
        IContainerControl IControl.GetContainerControl() { return base.GetContainerControl(); }
        Control IControl.GetNextControl(Control b, bool c) { return base.GetNextControl(b, c); }
        void IControl.Hide() { base.Hide(); }
        /// <summary>
        /// All six Invalidate overloads forward one-to-one to their matching base overloads.
        /// </summary>
        void IControl.Invalidate(Region b) { base.Invalidate(b); }
        void IControl.Invalidate(Region b, bool c) { base.Invalidate(b, c); }
        void IControl.Invalidate() { base.Invalidate(); }
        void IControl.Invalidate(bool b) { base.Invalidate(b); }
        void IControl.Invalidate(Rectangle b) { base.Invalidate(b); }
        void IControl.Invalidate(Rectangle b, bool c) { base.Invalidate(b, c); }
        object IControl.Invoke(Delegate b) { return base.Invoke(b); }
        void IControl.PerformLayout() { base.PerformLayout(); }
        void IControl.PerformLayout(Control b, string c) { base.PerformLayout(b, c); }
        Point IControl.PointToClient(Point b) { return base.PointToClient(b); }
        Point IControl.PointToScreen(Point b) { return base.PointToScreen(b); }
        Rectangle IControl.RectangleToClient(Rectangle b) { return base.RectangleToClient(b); }
        Rectangle IControl.RectangleToScreen(Rectangle b) { return base.RectangleToScreen(b); }
        void IControl.ResumeLayout() { base.ResumeLayout(); }
        void IControl.ResumeLayout(bool b) { base.ResumeLayout(b); }
        void IControl.Scale(SizeF b) { base.Scale(b); }
        void IControl.Select() { base.Select(); }
        /// <summary>
        /// All five SelectNextControl arguments are passed through in the same order.
        /// </summary>
        bool IControl.SelectNextControl(Control b, bool c, bool e, bool f, bool h) { return base.SelectNextControl(b, c, e, f, h); }
        void IControl.SendToBack() { base.SendToBack(); }
        /// <summary>
        /// Both SetBounds overloads forward directly. The BoundsSpecified variant keeps the base
        /// rule of changing only the flagged bounds.
        /// </summary>
        void IControl.SetBounds(int b, int c, int e, int f) { base.SetBounds(b, c, e, f); }
        void IControl.SetBounds(int b, int c, int e, int f, BoundsSpecified h) { base.SetBounds(b, c, e, f, h); }
        void IControl.Show() { base.Show(); }
        void IControl.SuspendLayout() { base.SuspendLayout(); }
        void IControl.Update() { base.Update(); }
        void IControl.ResetImeMode() { base.ResetImeMode(); }
        /// <summary>
        /// Each event forwards its add and remove to the base event. A handler attached through
        /// IControl is the same subscription as one attached on the control, so it can be removed
        /// through either route.
        /// </summary>
        event EventHandler IControl.AutoSizeChanged { add { base.AutoSizeChanged += value; } remove { base.AutoSizeChanged -= value; } }
        event EventHandler IControl.BackColorChanged { add { base.BackColorChanged += value; } remove { base.BackColorChanged -= value; } }
        event EventHandler IControl.BackgroundImageChanged { add { base.BackgroundImageChanged += value; } remove { base.BackgroundImageChanged -= value; } }
        event EventHandler IControl.BackgroundImageLayoutChanged { add { base.BackgroundImageLayoutChanged += value; } remove { base.BackgroundImageLayoutChanged -= value; } }
        event EventHandler IControl.BindingContextChanged { add { base.BindingContextChanged += value; } remove { base.BindingContextChanged -= value; } }
        event EventHandler IControl.CausesValidationChanged { add { base.CausesValidationChanged += value; } remove { base.CausesValidationChanged -= value; } }
        event EventHandler IControl.ClientSizeChanged { add { base.ClientSizeChanged += value; } remove { base.ClientSizeChanged -= value; } }
        event EventHandler IControl.ContextMenuChanged { add { base.ContextMenuChanged += value; } remove { base.ContextMenuChanged -= value; } }
        event EventHandler IControl.ContextMenuStripChanged { add { base.ContextMenuStripChanged += value; } remove { base.ContextMenuStripChanged -= value; } }
        event EventHandler IControl.CursorChanged { add { base.CursorChanged += value; } remove { base.CursorChanged -= value; } }
        event EventHandler IControl.DockChanged { add { base.DockChanged += value; } remove { base.DockChanged -= value; } }
        event EventHandler IControl.EnabledChanged { add { base.EnabledChanged += value; } remove { base.EnabledChanged -= value; } }
        event EventHandler IControl.FontChanged { add { base.FontChanged += value; } remove { base.FontChanged -= value; } }
        event EventHandler IControl.ForeColorChanged { add { base.ForeColorChanged += value; } remove { base.ForeColorChanged -= value; } }
        event EventHandler IControl.LocationChanged { add { base.LocationChanged += value; } remove { base.LocationChanged -= value; } }
        event EventHandler IControl.MarginChanged { add { base.MarginChanged += value; } remove { base.MarginChanged -= value; } }
        event EventHandler IControl.RegionChanged { add { base.RegionChanged += value; } remove { base.RegionChanged -= value; } }
        event EventHandler IControl.RightToLeftChanged { add { base.RightToLeftChanged += value; } remove { base.RightToLeftChanged -= value; } }
        event EventHandler IControl.SizeChanged { add { base.SizeChanged += value; } remove { base.SizeChanged -= value; } }
        event EventHandler IControl.TabIndexChanged { add { base.TabIndexChanged += value; } remove { base.TabIndexChanged -= value; } }
        event EventHandler IControl.TabStopChanged { add { base.TabStopChanged += value; } remove { base.TabStopChanged -= value; } }
        event EventHandler IControl.TextChanged { add { base.TextChanged += value; } remove { base.TextChanged -= value; } }
        event EventHandler IControl.VisibleChanged { add { base.VisibleChanged += value; } remove { base.VisibleChanged -= value; } }
        event EventHandler IControl.Click { add { base.Click += value; } remove { base.Click -= value; } }
        event ControlEventHandler IControl.ControlAdded { add { base.ControlAdded += value; } remove { base.ControlAdded -= value; } }
        event ControlEventHandler IControl.ControlRemoved { add { base.ControlRemoved += value; } remove { base.ControlRemoved -= value; } }
        /// <summary>
        /// The drag events forward too, even though the constructor sets AllowDrop to false. These
        /// handlers fire only if AllowDrop is later turned on.
        /// </summary>
        event DragEventHandler IControl.DragDrop { add { base.DragDrop += value; } remove { base.DragDrop -= value; } }
        event DragEventHandler IControl.DragEnter { add { base.DragEnter += value; } remove { base.DragEnter -= value; } }
        event DragEventHandler IControl.DragOver { add { base.DragOver += value; } remove { base.DragOver -= value; } }
        event EventHandler IControl.DragLeave { add { base.DragLeave += value; } remove { base.DragLeave -= value; } }
        event GiveFeedbackEventHandler IControl.GiveFeedback { add { base.GiveFeedback += value; } remove { base.GiveFeedback -= value; } }
        event EventHandler IControl.HandleCreated { add { base.HandleCreated += value; } remove { base.HandleCreated -= value; } }
        event EventHandler IControl.HandleDestroyed { add { base.HandleDestroyed += value; } remove { base.HandleDestroyed -= value; } }
        event HelpEventHandler IControl.HelpRequested { add { base.HelpRequested += value; } remove { base.HelpRequested -= value; } }
        event InvalidateEventHandler IControl.Invalidated { add { base.Invalidated += value; } remove { base.Invalidated -= value; } }
        event EventHandler IControl.PaddingChanged { add { base.PaddingChanged += value; } remove { base.PaddingChanged -= value; } }
        /// <summary>
        /// Paint handlers attached through IControl run as part of base.OnPaint, which this class
        /// calls before drawing its image and text. Whatever they draw can therefore be painted
        /// over.
        /// </summary>
        event PaintEventHandler IControl.Paint { add { base.Paint += value; } remove { base.Paint -= value; } }
        event QueryContinueDragEventHandler IControl.QueryContinueDrag { add { base.QueryContinueDrag += value; } remove { base.QueryContinueDrag -= value; } }
        event QueryAccessibilityHelpEventHandler IControl.QueryAccessibilityHelp { add { base.QueryAccessibilityHelp += value; } remove { base.QueryAccessibilityHelp -= value; } }
        event EventHandler IControl.DoubleClick { add { base.DoubleClick += value; } remove { base.DoubleClick -= value; } }
        event EventHandler IControl.Enter { add { base.Enter += value; } remove { base.Enter -= value; } }
        event EventHandler IControl.GotFocus { add { base.GotFocus += value; } remove { base.GotFocus -= value; } }
        event KeyEventHandler IControl.KeyDown { add { base.KeyDown += value; } remove { base.KeyDown -= value; } }
        event KeyPressEventHandler IControl.KeyPress { add { base.KeyPress += value; } remove { base.KeyPress -= value; } }
        event KeyEventHandler IControl.KeyUp { add { base.KeyUp += value; } remove { base.KeyUp -= value; } }
        event LayoutEventHandler IControl.Layout { add { base.Layout += value; } remove { base.Layout -= value; } }
        event EventHandler IControl.Leave { add { base.Leave += value; } remove { base.Leave -= value; } }
        event EventHandler IControl.LostFocus { add { base.LostFocus += value; } remove { base.LostFocus -= value; } }
        event MouseEventHandler IControl.MouseClick { add { base.MouseClick += value; } remove { base.MouseClick -= value; } }
        event MouseEventHandler IControl.MouseDoubleClick { add { base.MouseDoubleClick += value; } remove { base.MouseDoubleClick -= value; } }
        event EventHandler IControl.MouseCaptureChanged { add { base.MouseCaptureChanged += value; } remove { base.MouseCaptureChanged -= value; } }
        event MouseEventHandler IControl.MouseDown { add { base.MouseDown += value; } remove { base.MouseDown -= value; } }
        event EventHandler IControl.MouseEnter { add { base.MouseEnter += value; } remove { base.MouseEnter -= value; } }
        event EventHandler IControl.MouseLeave { add { base.MouseLeave += value; } remove { base.MouseLeave -= value; } }
        event EventHandler IControl.MouseHover { add { base.MouseHover += value; } remove { base.MouseHover -= value; } }
        event MouseEventHandler IControl.MouseMove { add { base.MouseMove += value; } remove { base.MouseMove -= value; } }
        event MouseEventHandler IControl.MouseUp { add { base.MouseUp += value; } remove { base.MouseUp -= value; } }
        event MouseEventHandler IControl.MouseWheel { add { base.MouseWheel += value; } remove { base.MouseWheel -= value; } }
        event EventHandler IControl.Move { add { base.Move += value; } remove { base.Move -= value; } }
        event EventHandler IControl.Resize { add { base.Resize += value; } remove { base.Resize -= value; } }
        event UICuesEventHandler IControl.ChangeUICues { add { base.ChangeUICues += value; } remove { base.ChangeUICues -= value; } }
        event EventHandler IControl.StyleChanged { add { base.StyleChanged += value; } remove { base.StyleChanged -= value; } }
        event EventHandler IControl.SystemColorsChanged { add { base.SystemColorsChanged += value; } remove { base.SystemColorsChanged -= value; } }
        /// <summary>
        /// Validating uses the ComponentModel CancelEventHandler, so a handler can cancel
        /// validation exactly as it would on the control.
        /// </summary>
        event System.ComponentModel.CancelEventHandler IControl.Validating { add { base.Validating += value; } remove { base.Validating -= value; } }
        event EventHandler IControl.Validated { add { base.Validated += value; } remove { base.Validated -= value; } }
        event EventHandler IControl.ParentChanged { add { base.ParentChanged += value; } remove { base.ParentChanged -= value; } }
        /// <summary>
        /// ImeModeChanged is the last forwarded event, matching the ImeMode property and
        /// ResetImeMode method forwarded above.
        /// </summary>
        event EventHandler IControl.ImeModeChanged { add { base.ImeModeChanged += value; } remove { base.ImeModeChanged -= value; } }
        #endregion
    }
}
