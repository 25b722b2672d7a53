/*
 * A placeholder control that a layout editor can move and resize, standing in for a data grid. It
 * holds the grid's settings (two levels, two departments, SQL query, grid id, table to update,
 * visibility, four text variants), loads them from a DataRow and writes them back as SqlCommand
 * parameters. The constructor builds the property exposer and context menu, and a dropped instance
 * links to the property grid later from a one-shot timer. AfterReadFromCtl calls AfterDragDrop
 * first and then overwrites its generated name with the stored one. Painting draws a light-gray
 * ruled grid with the grid id or the query as a caption. The IControl members forward explicitly
 * to the inherited Control members.
 */
using System;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Data.SqlClient;
using System.Reflection;
using System.Data;
using MercatorConverter;
using MercatorApi;
using RennoRio.MovableControls.Tools;
using RennoRio.MovableControls.Interfaces;
using RennoRio._BaseClasses;
using RennoRio.Interfaces;

namespace RennoRio.MovableControls
{
    /// <summary>
    /// ToolboxItem(false) keeps the class out of the toolbox, and the empty DesignerCategory stops
    /// the IDE from opening the file in the form designer.
    /// </summary>
    [ToolboxItem(false), DesignerCategory("")]//par défaut DesignerCategory("Form") !!!!!!!
    internal class MovableGridParam : MercatorRectangle, IMovableControlParam, IControl, IMovableControlParamWithTabIndexGrip
    {
        /// <summary>
        /// Built with nameof, so the value always matches the class name. SaveToCtl writes the
        /// literal "GridParam" as its type, not this constant.
        /// </summary>
        internal const string TYPENAME = nameof(MovableGridParam);
        /// <summary>
        /// Created only by AfterDragDrop in param mode. Until then, and outside param mode, it
        /// stays null.
        /// </summary>
        internal MoverResizer moverResizer;
        /// <summary>
        /// Set in the constructor, so it is not null after construction unless the Exposer setter
        /// replaces it.
        /// </summary>
        internal GridPropExposer exposer;
        /// <summary>
        /// Created only in param mode, and only when MovableStatic.tabIndexGrips is not null.
        /// Otherwise it stays null.
        /// </summary>
        internal TabIndexGrip tabIndexGrip;
        /// <summary>
        /// Read and written only through the AfterDone property. Nothing in this class changes it.
        /// </summary>
        internal bool afterDone;

        //champs
        internal int Niveau;
        internal int Niveau2;
        /// <summary>
        /// The string fields start as "" rather than null. This keeps the Trim calls in SaveToCtl
        /// and the comparison in OnPaint safe before any row is loaded. A DBNull column read with
        /// ToString also yields "".
        /// </summary>
        internal string Dept = "";
        internal string Dept2 = "";
        /// <summary>
        /// OnPaint shows this text as the caption only when StandardGridId is empty.
        /// </summary>
        internal string SqlQuery = "";
        /// <summary>
        /// When this is not empty, OnPaint shows it as the caption instead of SqlQuery.
        /// </summary>
        internal string StandardGridId = "";
        internal string TableToUpdate = "";
        /// <summary>
        /// Stays at the enum's default value until AfterReadFromCtl matches one of the two manual
        /// states.
        /// </summary>
        internal GridVisibilityEnum Visibility;

        //ctl_           
        internal string TextF = "";
        /// <summary>
        /// The four language variants are passed to Api.Iif_langue to pick Text. They are also
        /// saved, each truncated to its MovableStatic length.
        /// </summary>
        internal string TextN = "";
        internal string TextE = "";
        internal string TextD = "";

        //pour deserialisation
        public MovableGridParam() : this(false) { }

        /// <summary>
        /// fromDrop is true when the control is dropped onto the surface. The parameterless
        /// constructor passes false, so deserialization does not trigger the property-grid link.
        /// </summary>
        public MovableGridParam(bool fromDrop)
        {
            BackColor = Color.White;
            this.Size = new Size(160, 80);
            // The exposer receives this instance, so it must be created after the base control
            // exists. It is created before any timer tick can use it.
            exposer = new GridPropExposer(this);
            MovableStatic.AddContextMenu(this);

            if (fromDrop)
            {
                // The property-grid link is handed to timer_Tick instead of running inside the
                // constructor. The TimerOneShot instance is not stored here.
                new TimerOneShot(timer_Tick);
            }
        }

        /// <summary>
        /// The interface properties expose the internal fields, so the fields and the properties
        /// always hold the same references.
        /// </summary>
        public MoverResizer MoverResizer { get { return moverResizer; } set { moverResizer = value; } }
        /// <summary>
        /// The setter casts to GridPropExposer, so assigning any other PropExposer type throws
        /// InvalidCastException.
        /// </summary>
        public PropExposer Exposer { get { return exposer; } set { exposer = (GridPropExposer)value; } }
        public TabIndexGrip TabIndexGrip { get { return tabIndexGrip; } set { tabIndexGrip = value; } }
        public bool AfterDone { get { return afterDone; } set { afterDone = value; } }

        /// <summary>
        /// Passes true, so the link from a fresh drop does not depend on the Shift key state.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            LinkToPropGrid(true);
        }

        /// <summary>
        /// All linking logic is in MovableStatic. This method only supplies this control's exposer
        /// and the flag.
        /// </summary>
        public void LinkToPropGrid(bool ignoreShiftKey)
        {
            MovableStatic.LinkToPropGrid(ignoreShiftKey, exposer);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // The base paint runs first, so the ruled lines and caption are drawn on top of the
            // base painting.
            base.OnPaint(e);


            // The using block disposes the pen even if drawing throws.
            using (Pen pen = new Pen(Color.LightGray, 1))//de la doc: en cas d'exception apres new Pen, Dispose() sera appele automatiquement
            {
                int y;
                // Draws horizontal rules every 25 pixels, stopping before Height. For the default
                // height of 80, lines fall at y = 25, 50 and 75.
                for (y = 25; y < Height; y=y+25)
                {
                    e.Graphics.DrawLine(pen, 0, y, Width, y);
                }

                #region select Case
                // The switch value is the constant 1, so only case 1 ever runs.
                switch (1)
                {
                    case 1:
                        // Draws vertical rules every 80 pixels, stopping before Width. For the
                        // default width of 160, one line is drawn at x = 80.
                        int x = 80;
                        while (x < Width)
                        {
                            e.Graphics.DrawLine(pen, x, 0, x, Height);
                            x = x + 80;
                        }
                        break;
                }
                #endregion
            }

            using (SolidBrush brush = new SolidBrush(ForeColor))
            {//si Width ou Height<=0, on a "erreur GDI+ générique"
                // The last argument is the GDI character set, given as 0.
                using (Font font = new Font("Arial", 8.25f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0))))
                {
                    // The caption is clipped to a rectangle inset 4 pixels horizontally and 3
                    // vertically. For a 160x80 control the rectangle is (4, 3, 152, 74).
                    e.Graphics.DrawString(StandardGridId != "" ? StandardGridId : SqlQuery,
                                            font, brush, new Rectangle(4, 3, Width - 8, Height - 6));
                }
            }
        }
        /// <summary>
        /// Gives the control a fresh name from Api.Ident(). In param mode it also attaches the
        /// mover/resizer and, if tab-index grips are active, a TabIndexGrip.
        /// </summary>
        public void AfterDragDrop(bool IsParamMode)
        {
            this.Name = Api.Ident();

            // Outside param mode no mover or grip is created, so both fields keep their earlier
            // values, which are null on a new instance.
            if (IsParamMode)
            {
                moverResizer = new MoverResizer(this);

                if (MovableStatic.tabIndexGrips != null)
                {
                    tabIndexGrip = new TabIndexGrip(this);
                }
            }
        }

        /// <summary>
        /// Rebuilds the control from a stored row. Each column name read here must exist in the
        /// row, or the DataRow indexer throws ArgumentException. A DBNull in a numeric column makes
        /// Convert.ToInt32 throw InvalidCastException.
        /// </summary>
        public void AfterReadFromCtl(DataRow dr, bool IsParamMode)
        {
            // Runs first, so the mover and grip are attached before the geometry is set. The name
            // it generates is replaced just below by the stored Ident.
            AfterDragDrop(IsParamMode);

            this.Name = dr["Ident"].ToString();
            this.Location = new System.Drawing.Point(System.Convert.ToInt32(dr["Gx"]), System.Convert.ToInt32(dr["Gy"]));
            this.Size = new System.Drawing.Size(System.Convert.ToInt32(dr["Width"]), System.Convert.ToInt32(dr["Height"]));
            // Parses the same anchor text that SaveToCtl writes with FromAnchorStyles.
            this.Anchor = MercatorConverter.StringConverter.ToAnchorStyles(dr["Ancres"].ToString());
            this.TabIndex = System.Convert.ToInt32(dr["TabIndex"]);

            this.Niveau = System.Convert.ToInt32(dr["Niveau"]);
            this.Niveau2 = System.Convert.ToInt32(dr["Niveau2"]);
            this.Dept = dr["Dept"].ToString();
            this.Dept2 = dr["Dept2"].ToString();
            this.StandardGridId = dr["StandardGridId"].ToString();
            this.SqlQuery = dr["SqlQuery"].ToString();
            this.TableToUpdate = dr["TableToUpdate"].ToString();

            // The texts and visibility are read only when Globals.VersionNumber is at least 850.
            // SaveToCtl checks the same threshold.
            if (Globals.VersionNumber >= 850)            
            {
                // If TextF is empty, none of the four texts, Text, or Visibility are read, so they
                // keep their current values.
                if (dr["TextF"].ToString() != "")
                {
                    this.TextF = dr["TextF"].ToString();
                    this.TextN = dr["TextN"].ToString();
                    this.TextE = dr["TextE"].ToString();
                    this.TextD = dr["TextD"].ToString();
                    // Text is chosen from the four variants according to Globals.Langue.
                    // Api.Iif_langue receives them in the order D, E, N, F.
                    this.Text = Api.Iif_langue(Globals.Langue, TextD, TextE, TextN, TextF);
                
                    // The stored value is compared with the enum name passed through the same
                    // Api.Left(...,10) that SaveToCtl uses, so a value written there matches here.
                    if (dr["Visibility"].ToString() == Api.Left(GridVisibilityEnum.ManualHidden.ToString(), 10))
                    {
                        this.Visibility = GridVisibilityEnum.ManualHidden;
                        // The returns only end the method, since nothing follows these checks.
                        return;
                    }
                    // If neither manual state matches, Visibility keeps its previous value.
                    if (dr["Visibility"].ToString() == Api.Left(GridVisibilityEnum.ManualShown.ToString(), 10))
                    {
                        this.Visibility = GridVisibilityEnum.ManualShown;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Fills a parameter set and hands the command to MovableStatic.DoSqlCommandSaveToCtl,
        /// returning its result. No command text is set in this method. The using block disposes
        /// the command after the call returns or throws.
        /// </summary>
        public bool SaveToCtl(String Module, String ParentName)
        {
            using (SqlCommand cmd = new SqlCommand())
            {
                // A char is concatenated with the string, so a Module of "ABC" is sent as ".ABC".
                cmd.Parameters.AddWithValue("@Module", '.' + Module);
                cmd.Parameters.AddWithValue("@Name", Name);
                // The type is written as the literal "GridParam".
                cmd.Parameters.AddWithValue("@Type", "GridParam");
                cmd.Parameters.AddWithValue("@Gx", Location.X);
                cmd.Parameters.AddWithValue("@Gy", Location.Y);
                cmd.Parameters.AddWithValue("@Width", Size.Width);
                cmd.Parameters.AddWithValue("@Height", Size.Height);
                cmd.Parameters.AddWithValue("@Ancres", MercatorConverter.StringConverter.FromAnchorStyles(Anchor));
                cmd.Parameters.AddWithValue("@TabIndex", TabIndex);
                cmd.Parameters.AddWithValue("@ParentName", ParentName);

                cmd.Parameters.AddWithValue("@Niveau", Niveau);
                cmd.Parameters.AddWithValue("@Niveau2", Niveau2);
                // Both department values are trimmed when saved but not when loaded.
                cmd.Parameters.AddWithValue("@Dept", Dept.Trim());
                cmd.Parameters.AddWithValue("@Dept2", Dept2.Trim());
                cmd.Parameters.AddWithValue("@StandardGridId", StandardGridId);
                cmd.Parameters.AddWithValue("@SqlQuery", SqlQuery);
                cmd.Parameters.AddWithValue("@TableToUpdate", TableToUpdate);

                // Uses the same 850 threshold as AfterReadFromCtl, so a control saved here is read
                // back the same way.
                if (Globals.VersionNumber >= 850)
                {
                    // The enum name is passed through Api.Left(...,10), the form AfterReadFromCtl
                    // compares against.
                    cmd.Parameters.AddWithValue("@Visibility", Api.Left(Visibility.ToString(), 10));//Nom d'enumeration
                    // Each text is cut to its MovableStatic length, so a longer value is stored
                    // shortened and reloads in that form.
                    cmd.Parameters.AddWithValue("@TextF", Api.Truncate(TextF, MovableStatic.CtlTextFLength));
                    cmd.Parameters.AddWithValue("@TextN", Api.Truncate(TextN, MovableStatic.CtlTextNLength));
                    cmd.Parameters.AddWithValue("@TextE", Api.Truncate(TextE, MovableStatic.CtlTextELength));
                    cmd.Parameters.AddWithValue("@TextD", Api.Truncate(TextD, MovableStatic.CtlTextDLength));
                }
                else
                {
                    // Below the threshold the row gets "Always" and empty texts, whatever this
                    // control currently holds.
                    cmd.Parameters.AddWithValue("@Visibility", GridVisibilityEnum.Always.ToString());
                    cmd.Parameters.AddWithValue("@TextF", "");
                    cmd.Parameters.AddWithValue("@TextN", "");
                    cmd.Parameters.AddWithValue("@TextE", "");
                    cmd.Parameters.AddWithValue("@TextD", "");
                }
                // The result from MovableStatic is returned unchanged.
                return MovableStatic.DoSqlCommandSaveToCtl(cmd);
            }
        }

        #region IControl Membres
        /// <summary>
        /// Each IControl member is implemented explicitly and forwards to the inherited Control
        /// member of the same name. They are reachable only through an IControl reference and
        /// behave the same as calling the control directly.
        /// </summary>
        string IControl.AccessibleDefaultActionDescription { get { return this.AccessibleDefaultActionDescription; } set { this.AccessibleDefaultActionDescription=value; } }
        string IControl.AccessibleDescription { get { return this.AccessibleDescription; } set { this.AccessibleDescription=value; } }
        string IControl.AccessibleName { get { return this.AccessibleName; } set { this.AccessibleName=value; } }
        AccessibleRole IControl.AccessibleRole { get { return this.AccessibleRole; } set { this.AccessibleRole=value; } }
        int IControl.Bottom { get { return this.Bottom; } }
        /// <summary>
        /// Through the interface, Bounds can only be set, not read.
        /// </summary>
        Rectangle IControl.Bounds { set { this.Bounds = value; } }
        bool IControl.CanFocus { get { return this.CanFocus; } }
        bool IControl.CanSelect { get { return this.CanSelect; } }
        bool IControl.Capture { get { return this.Capture; } set { this.Capture=value; } }
        bool IControl.CausesValidation { get { return this.CausesValidation; } set { this.CausesValidation=value; } }
        Rectangle IControl.ClientRectangle { get { return this.ClientRectangle; } }
        Size IControl.ClientSize { get { return this.ClientSize; } set { this.ClientSize=value; } }
        string IControl.CompanyName { get { return this.CompanyName; } }
        bool IControl.ContainsFocus { get { return this.ContainsFocus; } }
        Control.ControlCollection IControl.Controls { get { return this.Controls; } }
        bool IControl.Created { get { return this.Created; } }
        bool IControl.IsDisposed { get { return this.IsDisposed; } }
        bool IControl.Disposing { get { return this.Disposing; } }
        bool IControl.Enabled { get { return this.Enabled; } set { this.Enabled=value; } }
        bool IControl.HasChildren { get { return this.HasChildren; } }
        int IControl.Height { get { return this.Height; } set { this.Height=value; } }
        bool IControl.IsHandleCreated { get { return this.IsHandleCreated; } }
        bool IControl.IsAccessible { get { return this.IsAccessible; } set { this.IsAccessible=value; } }
        bool IControl.IsMirrored { get { return this.IsMirrored; } }
        int IControl.Left { get { return this.Left; } set { this.Left=value; } }
        Point IControl.Location { get { return this.Location; } set { this.Location=value; } }
        Padding IControl.Margin { get { return this.Margin; } set { this.Margin=value; } }
        string IControl.Name { get { return this.Name; } set { this.Name=value; } }
        Control IControl.Parent { get { return this.Parent; } set { this.Parent=value; } }
        string IControl.ProductName { get { return this.ProductName; } }
        string IControl.ProductVersion { get { return this.ProductVersion; } }
        bool IControl.RecreatingHandle { get { return this.RecreatingHandle; } }
        Region IControl.Region { get { return this.Region; } set { this.Region=value; } }
        int IControl.Right { get { return this.Right; } }
        Size IControl.Size { get { return this.Size; } set { this.Size=value; } }
        int IControl.TabIndex { get { return this.TabIndex; } set { this.TabIndex=value; } }
        bool IControl.TabStop { get { return this.TabStop; } set { this.TabStop=value; } }
        object IControl.Tag { get { return this.Tag; } set { this.Tag=value; } }
        int IControl.Top { get { return this.Top; } set { this.Top=value; } }
        Control IControl.TopLevelControl { get { return this.TopLevelControl; } }
        bool IControl.UseWaitCursor { get { return this.UseWaitCursor; } set { this.UseWaitCursor=value; } }
        bool IControl.Visible { get { return this.Visible; } set { this.Visible=value; } }
        int IControl.Width { get { return this.Width; } set { this.Width=value; } }
        Size IControl.PreferredSize { get { return this.PreferredSize; } }
        Padding IControl.Padding { get { return this.Padding; } set { this.Padding=value; } }
        ImeMode IControl.ImeMode { get { return this.ImeMode; } set { this.ImeMode=value; } }
        void IControl.ResetBindings() { this.ResetBindings(); }
        /// <summary>
        /// BeginInvoke and Invoke forward to Control, which runs the delegate on the thread that
        /// owns this control's handle.
        /// </summary>
        IAsyncResult IControl.BeginInvoke(Delegate d) { return this.BeginInvoke(d); }
        void IControl.BringToFront() { this.BringToFront(); }
        bool IControl.Contains(Control ctl) { return this.Contains(ctl); }
        /// <summary>
        /// The Graphics returned comes from the control, so the caller must dispose it.
        /// </summary>
        Graphics IControl.CreateGraphics() { return this.CreateGraphics(); }
        void IControl.CreateControl() { this.CreateControl(); }
        DragDropEffects IControl.DoDragDrop(object data, DragDropEffects allowedEffects) { return this.DoDragDrop(data, allowedEffects); }
        void IControl.DrawToBitmap(Bitmap bitmap, Rectangle targetBounds) { this.DrawToBitmap(bitmap, targetBounds); }
        Form IControl.FindForm() { return this.FindForm(); }
        bool IControl.Focus() { return this.Focus(); }
        Control IControl.GetChildAtPoint(Point pt, GetChildAtPointSkip skipValue) { return this.GetChildAtPoint(pt, skipValue); }
        Control IControl.GetChildAtPoint(Point pt) { return this.GetChildAtPoint(pt); }
        IContainerControl IControl.GetContainerControl() { return this.GetContainerControl(); }
        Control IControl.GetNextControl(Control ctl, bool forward) { return this.GetNextControl(ctl, forward); }
        void IControl.Hide() { this.Hide(); }
        void IControl.Invalidate(Region region) { this.Invalidate(region); }
        void IControl.Invalidate(Region region, bool invalidateChildren) { this.Invalidate(region, invalidateChildren); }
        void IControl.Invalidate() { this.Invalidate(); }
        void IControl.Invalidate(bool invalidateChildren) { this.Invalidate(invalidateChildren); }
        void IControl.Invalidate(Rectangle rc) { this.Invalidate(rc); }
        void IControl.Invalidate(Rectangle rc, bool invalidateChildren) { this.Invalidate(rc, invalidateChildren); }
        object IControl.Invoke(Delegate method) { return this.Invoke(method); }
        void IControl.PerformLayout() { this.PerformLayout(); }
        void IControl.PerformLayout(Control affectedControl, string affectedProperty) { this.PerformLayout(affectedControl, affectedProperty); }
        Point IControl.PointToClient(Point p) { return this.PointToClient(p); }
        Point IControl.PointToScreen(Point p) { return this.PointToScreen(p); }
        Rectangle IControl.RectangleToClient(Rectangle r) { return this.RectangleToClient(r); }
        Rectangle IControl.RectangleToScreen(Rectangle r) { return this.RectangleToScreen(r); }
        void IControl.ResumeLayout() { this.ResumeLayout(); }
        void IControl.ResumeLayout(bool performLayout) { this.ResumeLayout(performLayout); }
        void IControl.Scale(SizeF factor) { this.Scale(factor); }
        void IControl.Select() { this.Select(); }
        bool IControl.SelectNextControl(Control ctl, bool forward, bool tabStopOnly, bool nested, bool wrap) { return this.SelectNextControl(ctl, forward, tabStopOnly, nested, wrap); }
        void IControl.SendToBack() { this.SendToBack(); }
        void IControl.SetBounds(int x, int y, int width, int height) { this.SetBounds(x, y, width, height); }
        void IControl.SetBounds(int x, int y, int width, int height, BoundsSpecified specified) { this.SetBounds(x, y, width, height, specified); }
        void IControl.Show() { this.Show(); }
        void IControl.SuspendLayout() { this.SuspendLayout(); }
        void IControl.Update() { this.Update(); }
        void IControl.ResetImeMode() { this.ResetImeMode(); }

        /// <summary>
        /// Adding or removing a handler through the interface attaches it to this control's own
        /// event. A removal takes effect only with the same delegate that was added.
        /// </summary>
        event EventHandler IControl.AutoSizeChanged { add { this.AutoSizeChanged += value; } remove { this.AutoSizeChanged -= value; } }
        event EventHandler IControl.BackColorChanged { add { this.BackColorChanged += value; } remove { this.BackColorChanged -= value; } }
        event EventHandler IControl.BackgroundImageChanged { add { this.BackgroundImageChanged += value; } remove { this.BackgroundImageChanged -= value; } }
        event EventHandler IControl.BackgroundImageLayoutChanged { add { this.BackgroundImageLayoutChanged += value; } remove { this.BackgroundImageLayoutChanged -= value; } }
        event EventHandler IControl.BindingContextChanged { add { this.BindingContextChanged += value; } remove { this.BindingContextChanged -= value; } }
        event EventHandler IControl.CausesValidationChanged { add { this.CausesValidationChanged += value; } remove { this.CausesValidationChanged -= value; } }
        event EventHandler IControl.ClientSizeChanged { add { this.ClientSizeChanged += value; } remove { this.ClientSizeChanged -= value; } }
        event EventHandler IControl.ContextMenuChanged { add { this.ContextMenuChanged += value; } remove { this.ContextMenuChanged -= value; } }
        event EventHandler IControl.ContextMenuStripChanged { add { this.ContextMenuStripChanged += value; } remove { this.ContextMenuStripChanged -= value; } }
        event EventHandler IControl.CursorChanged { add { this.CursorChanged += value; } remove { this.CursorChanged -= value; } }
        event EventHandler IControl.DockChanged { add { this.DockChanged += value; } remove { this.DockChanged -= value; } }
        event EventHandler IControl.EnabledChanged { add { this.EnabledChanged += value; } remove { this.EnabledChanged -= value; } }
        event EventHandler IControl.FontChanged { add { this.FontChanged += value; } remove { this.FontChanged -= value; } }
        event EventHandler IControl.ForeColorChanged { add { this.ForeColorChanged += value; } remove { this.ForeColorChanged -= value; } }
        event EventHandler IControl.LocationChanged { add { this.LocationChanged += value; } remove { this.LocationChanged -= value; } }
        event EventHandler IControl.MarginChanged { add { this.MarginChanged += value; } remove { this.MarginChanged -= value; } }
        event EventHandler IControl.RegionChanged { add { this.RegionChanged += value; } remove { this.RegionChanged -= value; } }
        event EventHandler IControl.RightToLeftChanged { add { this.RightToLeftChanged += value; } remove { this.RightToLeftChanged -= value; } }
        event EventHandler IControl.SizeChanged { add { this.SizeChanged += value; } remove { this.SizeChanged -= value; } }
        event EventHandler IControl.TabIndexChanged { add { this.TabIndexChanged += value; } remove { this.TabIndexChanged -= value; } }
        event EventHandler IControl.TabStopChanged { add { this.TabStopChanged += value; } remove { this.TabStopChanged -= value; } }
        event EventHandler IControl.TextChanged { add { this.TextChanged += value; } remove { this.TextChanged -= value; } }
        event EventHandler IControl.VisibleChanged { add { this.VisibleChanged += value; } remove { this.VisibleChanged -= value; } }
        event EventHandler IControl.Click { add { this.Click += value; } remove { this.Click -= value; } }
        event ControlEventHandler IControl.ControlAdded { add { this.ControlAdded += value; } remove { this.ControlAdded -= value; } }
        event ControlEventHandler IControl.ControlRemoved { add { this.ControlRemoved += value; } remove { this.ControlRemoved -= value; } }
        event DragEventHandler IControl.DragDrop { add { this.DragDrop += value; } remove { this.DragDrop -= value; } }
        event DragEventHandler IControl.DragEnter { add { this.DragEnter += value; } remove { this.DragEnter -= value; } }
        event DragEventHandler IControl.DragOver { add { this.DragOver += value; } remove { this.DragOver -= value; } }
        event EventHandler IControl.DragLeave { add { this.DragLeave += value; } remove { this.DragLeave -= value; } }
        event GiveFeedbackEventHandler IControl.GiveFeedback { add { this.GiveFeedback += value; } remove { this.GiveFeedback -= value; } }
        event EventHandler IControl.HandleCreated { add { this.HandleCreated += value; } remove { this.HandleCreated -= value; } }
        event EventHandler IControl.HandleDestroyed { add { this.HandleDestroyed += value; } remove { this.HandleDestroyed -= value; } }
        event HelpEventHandler IControl.HelpRequested { add { this.HelpRequested += value; } remove { this.HelpRequested -= value; } }
        event InvalidateEventHandler IControl.Invalidated { add { this.Invalidated += value; } remove { this.Invalidated -= value; } }
        event EventHandler IControl.PaddingChanged { add { this.PaddingChanged += value; } remove { this.PaddingChanged -= value; } }
        event PaintEventHandler IControl.Paint { add { this.Paint += value; } remove { this.Paint -= value; } }
        event QueryContinueDragEventHandler IControl.QueryContinueDrag { add { this.QueryContinueDrag += value; } remove { this.QueryContinueDrag -= value; } }
        event QueryAccessibilityHelpEventHandler IControl.QueryAccessibilityHelp { add { this.QueryAccessibilityHelp += value; } remove { this.QueryAccessibilityHelp -= value; } }
        event EventHandler IControl.DoubleClick { add { this.DoubleClick += value; } remove { this.DoubleClick -= value; } }
        event EventHandler IControl.Enter { add { this.Enter += value; } remove { this.Enter -= value; } }
        event EventHandler IControl.GotFocus { add { this.GotFocus += value; } remove { this.GotFocus -= value; } }
        event KeyEventHandler IControl.KeyDown { add { this.KeyDown += value; } remove { this.KeyDown -= value; } }
        event KeyPressEventHandler IControl.KeyPress { add { this.KeyPress += value; } remove { this.KeyPress -= value; } }
        event KeyEventHandler IControl.KeyUp { add { this.KeyUp += value; } remove { this.KeyUp -= value; } }
        event LayoutEventHandler IControl.Layout { add { this.Layout += value; } remove { this.Layout -= value; } }
        event EventHandler IControl.Leave { add { this.Leave += value; } remove { this.Leave -= value; } }
        event EventHandler IControl.LostFocus { add { this.LostFocus += value; } remove { this.LostFocus -= value; } }
        event MouseEventHandler IControl.MouseClick { add { this.MouseClick += value; } remove { this.MouseClick -= value; } }
        event MouseEventHandler IControl.MouseDoubleClick { add { this.MouseDoubleClick += value; } remove { this.MouseDoubleClick -= value; } }
        event EventHandler IControl.MouseCaptureChanged { add { this.MouseCaptureChanged += value; } remove { this.MouseCaptureChanged -= value; } }
        event MouseEventHandler IControl.MouseDown { add { this.MouseDown += value; } remove { this.MouseDown -= value; } }
        event EventHandler IControl.MouseEnter { add { this.MouseEnter += value; } remove { this.MouseEnter -= value; } }
        event EventHandler IControl.MouseLeave { add { this.MouseLeave += value; } remove { this.MouseLeave -= value; } }
        event EventHandler IControl.MouseHover { add { this.MouseHover += value; } remove { this.MouseHover -= value; } }
        event MouseEventHandler IControl.MouseMove { add { this.MouseMove += value; } remove { this.MouseMove -= value; } }
        event MouseEventHandler IControl.MouseUp { add { this.MouseUp += value; } remove { this.MouseUp -= value; } }
        event MouseEventHandler IControl.MouseWheel { add { this.MouseWheel += value; } remove { this.MouseWheel -= value; } }
        event EventHandler IControl.Move { add { this.Move += value; } remove { this.Move -= value; } }
        event EventHandler IControl.Resize { add { this.Resize += value; } remove { this.Resize -= value; } }
        event UICuesEventHandler IControl.ChangeUICues { add { this.ChangeUICues += value; } remove { this.ChangeUICues -= value; } }
        event EventHandler IControl.StyleChanged { add { this.StyleChanged += value; } remove { this.StyleChanged -= value; } }
        event EventHandler IControl.SystemColorsChanged { add { this.SystemColorsChanged += value; } remove { this.SystemColorsChanged -= value; } }
        /// <summary>
        /// Validating handlers can set Cancel on their CancelEventArgs to stop validation, exactly
        /// as when subscribed on the control directly.
        /// </summary>
        event CancelEventHandler IControl.Validating { add { this.Validating += value; } remove { this.Validating -= value; } }
        event EventHandler IControl.Validated { add { this.Validated += value; } remove { this.Validated -= value; } }
        event EventHandler IControl.ParentChanged { add { this.ParentChanged += value; } remove { this.ParentChanged -= value; } }
        event EventHandler IControl.ImeModeChanged { add { this.ImeModeChanged += value; } remove { this.ImeModeChanged -= value; } }
        #endregion
    }
}
