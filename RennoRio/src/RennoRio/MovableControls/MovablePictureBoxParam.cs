using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Reflection;

using System.Data.SqlClient;

using RennoRio._BaseClasses;
using RennoRio.Interfaces;
using MercatorConverter;
using MercatorApi;

using RennoRio.MovableControls.Tools;
using RennoRio.MovableControls.Interfaces;

namespace RennoRio.MovableControls
{
    /// <summary>
    /// ToolboxItem(false) hides the class from the Visual Studio toolbox, and an empty
    /// DesignerCategory makes the IDE open the file as code rather than in the designer.
    /// </summary>
    [ToolboxItem(false)]
    [DesignerCategory("")]
    class MovablePictureBoxParam : MercatorRectangle, IMovableControlParam, IControl, IMovableControlParamWithTabIndexGrip
    {
        /// <summary>
        /// nameof keeps this constant equal to the class name if the class is renamed.
        /// </summary>
        internal const string TYPENAME = nameof(MovablePictureBoxParam);
        // some declarations
        public MoverResizer MoverResizer
        {
            get { return moverResizer; }
            set { moverResizer = value; }
        }
        public PropExposer Exposer
        {
            get { return exposer; }
            // The setter casts to PictureBoxPropExposer, so assigning any other PropExposer
            // subtype throws InvalidCastException; null passes through unchanged.
            set { exposer = (PictureBoxPropExposer)value; }
        }
        public TabIndexGrip TabIndexGrip
        {
            get { return tabIndexGrip; }
            set { tabIndexGrip = value; }
        }

        /// <summary>
        /// Created in the constructor and bound to this control; LinkToPropGrid hands this object,
        /// not the control itself, to the property grid.
        /// </summary>
        internal PictureBoxPropExposer exposer;

        /// <summary>
        /// Stays null until AfterDragDrop runs in param mode, so code outside param mode must not
        /// expect a mover/resizer.
        /// </summary>
        internal MoverResizer moverResizer;
        /// <summary>
        /// Null unless AfterDragDrop ran in param mode while MovableStatic.tabIndexGrips was
        /// non-null.
        /// </summary>
        internal TabIndexGrip tabIndexGrip;

        internal bool afterDone;
        public bool AfterDone
        {
            get { return afterDone; }
            set { afterDone = value; }
        }

        /// <summary>
        /// Niveau and Niveau2 load from the FromFolder and ToFolder columns and save to the
        /// parameters of the same names.
        /// </summary>
        internal int Niveau = 0;
        internal int Niveau2 = 0;
        /// <summary>
        /// Dept and Dept2 load from FromDept and ToDept untrimmed but are trimmed on save, so " A1
        /// " is written as "A1".
        /// </summary>
        internal string Dept = "";
        internal string Dept2 = "";

        internal string Source = "";

        /// <summary>
        /// Defaults to Sql for new controls; on load, any stored text other than the exact Sql name
        /// becomes Disk.
        /// </summary>
        internal StorageEnum Storage = StorageEnum.Sql;


        // constructor
        public MovablePictureBoxParam() : this(false)
        {
        }

        /// <summary>
        /// The parameterless constructor passes false, so only callers creating the control from a
        /// drop get the property-grid link below.
        /// </summary>
        public MovablePictureBoxParam(bool fromDrop)
        {
            // The control itself does not accept drops, so its DragEnter, DragOver and DragDrop
            // events stay silent unless AllowDrop is turned on later.
            AllowDrop = false;

            BackColor = Color.White;
            ForeColor = Color.FromName("WindowText");
            BorderColor = Color.FromArgb(179, 199, 225);

            // Default size for a freshly dropped control; AfterReadFromCtl replaces it with the
            // stored Width and Height.
            Size = new Size(160, 80);

            // Must be created before the timer below, because the timer's callback passes this
            // exposer to the property grid.
            exposer = new PictureBoxPropExposer(this);

            MovableStatic.AddContextMenu(this);

            // For a dropped control, the property-grid link is made from the one-shot timer's
            // callback rather than directly inside the constructor.
            if (fromDrop)
            {
                TimerOneShot timer;
                timer = new TimerOneShot(timer_Tick);
            }
        }

        void timer_Tick(object sender, EventArgs e)
        {
            // Passes true for ignoreShiftKey; this callback runs only for controls constructed
            // with fromDrop set to true.
            LinkToPropGrid(true);
        }

        /// <summary>
        /// Forwards to MovableStatic with this control's exposer, so the grid edits the exposer
        /// rather than the control directly.
        /// </summary>
        public void LinkToPropGrid(bool ignoreShiftKey)
        {
            MovableStatic.LinkToPropGrid(ignoreShiftKey, exposer);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Base painting runs first, so the icon and text below are drawn on top of whatever it
            // paints.
            base.OnPaint(e);

            // The resource name must match the embedded resource exactly; if none is found,
            // GetManifestResourceStream returns null and Image.FromStream throws. The stream and
            // image are reloaded and disposed on every paint.
            using (var stream =
Assembly.GetExecutingAssembly().GetManifestResourceStream("RennoRio.Resources.RennoRio.Images.Object.Image48.gif"))
            {
                // Offsetting by 24 from the centre centres a 48-pixel-square image; for the
                // default 160x80 control the top-left lands at (80-24, 40-24) = (56, 16).
                using (Image image = Image.FromStream(stream))
                    e.Graphics.DrawImage(image, new Point(Width / 2 - 24, Height / 2 - 24));
            }

            // The brush follows ForeColor and is disposed after each paint; an empty Source draws
            // no text.
            using (SolidBrush aSolidBrush = new SolidBrush(ForeColor))
            {
                e.Graphics.DrawString(Source, Font, aSolidBrush, (float)4, 3);
            }
        }

        #region IMovableControlParam Members

        /// <summary>
        /// Used both after a fresh drop and as the first step of AfterReadFromCtl; the name is
        /// always replaced with the value from Api.Ident().
        /// </summary>
        public void AfterDragDrop(bool IsParamMode)
        {
            // name
            Name = Api.Ident();

            // Outside param mode no mover/resizer or grip is attached and TabIndex keeps its
            // current value.
            if (IsParamMode)
            {
                TabIndex = 0;

                // set mover and resizer
                this.moverResizer = new MoverResizer(this);

                // tabIndexGrip uniquement si demandé
                if (MovableStatic.tabIndexGrips != null)
                    this.tabIndexGrip = new TabIndexGrip(this);
            }

        }

        /// <summary>
        /// Calling AfterDragDrop first attaches the mover/resizer and grip, and the lines below
        /// then overwrite its generated Name and zero TabIndex with the stored values; swapping the
        /// order would lose the stored name and tab index.
        /// </summary>
        public void AfterReadFromCtl(DataRow dr, bool IsParamMode)
        {
            AfterDragDrop(IsParamMode);

            // A missing column throws ArgumentException; a DBNull in a numeric column makes
            // Convert.ToInt32 throw InvalidCastException, while ToString on DBNull yields an empty
            // string.
            Name = dr["Name"].ToString();
            Location = new Point(Convert.ToInt32(dr["Left"]), Convert.ToInt32(dr["Top"]));
            Size = new Size(Convert.ToInt32(dr["Width"]), Convert.ToInt32(dr["Height"]));
            // Anchor is stored as text and parsed back by StringConverter.ToAnchorStyles, the
            // inverse of the FromAnchorStyles call in SaveToCtl.
            Anchor = MercatorConverter.StringConverter.ToAnchorStyles(dr["Anchor"].ToString());

            TabIndex = Convert.ToInt32(dr["TabIndex"]);

            // Folder levels come from FromFolder and ToFolder, the names SaveToCtl writes them
            // under.
            Niveau = Convert.ToInt32(dr["FromFolder"]);
            Niveau2 = Convert.ToInt32(dr["ToFolder"]);
            Dept = dr["FromDept"].ToString();
            Dept2 = dr["ToDept"].ToString();
            // Source is read from a column named Source, although SaveToCtl writes it as
            // @HelpFile.
            Source = dr["Source"].ToString();

            // The comparison is exact and case-sensitive against the enum name: "Sql" gives Sql,
            // while "sql", "Disk" or an empty value all give Disk.
            string stor = dr["StorageEnum"].ToString();
            if (stor == StorageEnum.Sql.ToString())
                Storage = StorageEnum.Sql;
            else
                Storage = StorageEnum.Disk;

            // Convert.ToBoolean accepts a bit/bool value or the strings "True"/"False"; DBNull or
            // other text throws.
            AfterDone = Convert.ToBoolean(dr["AfterDone"]);
        }

        /// <summary>
        /// Only builds the parameter set; no command text or connection is assigned here before the
        /// command is passed on, and the bool result comes straight from DoSqlCommandSaveToCtl.
        /// </summary>
        public bool SaveToCtl(string Module, string ParentName)
        {
            using (SqlCommand aCommand = new SqlCommand())
            {
                SqlParameter param;

                // The module name is prefixed with a dot, so a module "Orders" is saved as
                // ".Orders".
                param = aCommand.Parameters.AddWithValue("@Identifiant", "." + Module);
                param = aCommand.Parameters.AddWithValue("@ObjectName", Name);
                // Every control of this class is saved with the fixed object type "PictureBox".
                param = aCommand.Parameters.AddWithValue("@ObjectType", "PictureBox");

                param = aCommand.Parameters.AddWithValue("@Left", Location.X);
                param = aCommand.Parameters.AddWithValue("@Top", Location.Y);

                param = aCommand.Parameters.AddWithValue("@Width", Size.Width);
                param = aCommand.Parameters.AddWithValue("@Height", Size.Height);

                // Anchor is written as text through FromAnchorStyles so AfterReadFromCtl can parse
                // it back with ToAnchorStyles.
                param = aCommand.Parameters.AddWithValue("@Anchor", MercatorConverter.StringConverter.FromAnchorStyles(Anchor));

                // Most parameter names mirror the columns AfterReadFromCtl reads; Name goes out as
                // @ObjectName, and @Parent and @Identifiant are written but not read back there.
                aCommand.Parameters.AddWithValue("@TabIndex", TabIndex);
                param = aCommand.Parameters.AddWithValue("@Parent", ParentName);
                aCommand.Parameters.AddWithValue("@FromFolder", Niveau);
                param = aCommand.Parameters.AddWithValue("@ToFolder", Niveau2);
                // Departments are trimmed only here, on save.
                param = aCommand.Parameters.AddWithValue("@FromDept", Dept.Trim());
                param = aCommand.Parameters.AddWithValue("@ToDept", Dept2.Trim());
                // Source is written under @HelpFile and read back from the Source column.
                aCommand.Parameters.AddWithValue("@HelpFile", Source);

                // The enum name written here is exactly what the string comparison in
                // AfterReadFromCtl checks for.
                param = aCommand.Parameters.AddWithValue("@StorageEnum", Storage.ToString());
                param = aCommand.Parameters.AddWithValue("@AfterDone", AfterDone);

                // The using block disposes the command once DoSqlCommandSaveToCtl returns, so the
                // command must not be kept beyond that call.
                return MovableStatic.DoSqlCommandSaveToCtl(aCommand);
            }
        }

        #endregion

        #region IControl
        // Explicit implementation of IControl

        string IControl.AccessibleDefaultActionDescription
        {
            // Each explicit IControl member forwards to the same-named member inherited from
            // Control, so code holding only an IControl reads and changes the real control state;
            // none of these members adds logic.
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
        /// <summary>
        /// Read-only through the interface: Bottom is Top plus Height and cannot be set directly.
        /// </summary>
        int IControl.Bottom
        {
            get { return Bottom; }
        }
        /// <summary>
        /// Bounds is write-only through this interface; callers read position and size through
        /// Location and Size instead.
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
        /// CompanyName, ProductName and ProductVersion come from the attributes of the assembly
        /// containing the control, not from saved layout data.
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
        /// Returns the live child collection, so changes made through it affect the control at
        /// once.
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
        /// Setting Parent moves the control into another container's Controls collection.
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
        ImeMode IControl.ImeMode
        {
            get { return ImeMode; }
            set { ImeMode = value; }
        }
		/// <summary>
		/// Forwards directly to the inherited ResetBindings.
		/// </summary>
		void IControl.ResetBindings()
		{
			ResetBindings();
		}
		
        /// <summary>
        /// BeginInvoke and Invoke marshal the delegate to the thread that owns the control's window
        /// handle, which must already exist.
        /// </summary>
        IAsyncResult IControl.BeginInvoke(Delegate method)
        {
            return BeginInvoke(method);
        }
        void IControl.BringToFront()
        {
            BringToFront();
        }
        bool IControl.Contains(Control ctl)
        {
            return Contains(ctl);
        }
        /// <summary>
        /// The returned Graphics belongs to the caller, who must dispose it.
        /// </summary>
        Graphics IControl.CreateGraphics()
        {
            return CreateGraphics();
        }
        void IControl.CreateControl()
        {
            CreateControl();
        }
        DragDropEffects IControl.DoDragDrop(object data, DragDropEffects allowedEffects)
        {
            return DoDragDrop(data, allowedEffects);
        }
        void IControl.DrawToBitmap(Bitmap bitmap, Rectangle targetBounds)
        {
            DrawToBitmap(bitmap, targetBounds);
        }
        Form IControl.FindForm()
        {
            return FindForm();
        }
        bool IControl.Focus()
        {
            return Focus();
        }
        Control IControl.GetChildAtPoint(Point pt, GetChildAtPointSkip skip)
        {
            return GetChildAtPoint(pt, skip);
        }
        /// <summary>
        /// This overload uses the default skip behaviour of the inherited GetChildAtPoint.
        /// </summary>
        Control IControl.GetChildAtPoint(Point pt)
        {
            return GetChildAtPoint(pt);
        }
        IContainerControl IControl.GetContainerControl()
        {
            return GetContainerControl();
        }
        Control IControl.GetNextControl(Control ctl, bool forward)
        {
            return GetNextControl(ctl, forward);
        }
        void IControl.Hide()
        {
            Hide();
        }
        /// <summary>
        /// All Invalidate overloads only queue a repaint; the resulting paint runs the OnPaint
        /// override above, reloading the icon resource.
        /// </summary>
        void IControl.Invalidate(Region region)
        {
            Invalidate(region);
        }
        void IControl.Invalidate(Region region, Boolean invalidateChildren)
        {
            Invalidate(region, invalidateChildren);
        }
        void IControl.Invalidate()
        {
            Invalidate();
        }
        void IControl.Invalidate(Boolean invalidateChildren)
        {
            Invalidate(invalidateChildren);
        }
        void IControl.Invalidate(Rectangle r)
        {
            Invalidate(r);
        }
        void IControl.Invalidate(Rectangle r, Boolean invalidateChildren)
        {
            Invalidate(r, invalidateChildren);
        }
        object IControl.Invoke(Delegate method)
        {
            return Invoke(method);
        }
        void IControl.PerformLayout()
        {
            PerformLayout();
        }
        void IControl.PerformLayout(Control affectedControl, string affectedProperty)
        {
            PerformLayout(affectedControl, affectedProperty);
        }
        Point IControl.PointToClient(Point p)
        {
            return PointToClient(p);
        }
        Point IControl.PointToScreen(Point p)
        {
            return PointToScreen(p);
        }
        Rectangle IControl.RectangleToClient(Rectangle r)
        {
            return RectangleToClient(r);
        }
        Rectangle IControl.RectangleToScreen(Rectangle r)
        {
            return RectangleToScreen(r);
        }
        /// <summary>
        /// ResumeLayout pairs with the SuspendLayout forwarded below; the overload taking false
        /// resumes without forcing a layout pass.
        /// </summary>
        void IControl.ResumeLayout()
        {
            ResumeLayout();
        }
        void IControl.ResumeLayout(Boolean performLayout)
        {
            ResumeLayout(performLayout);
        }
        void IControl.Scale(SizeF ratio)
        {
            Scale(ratio);
        }
        void IControl.Select()
        {
            Select();
        }
        bool IControl.SelectNextControl(Control ctl, bool forward, bool tabStopOnly,
            bool nested, bool wrap)
        {
            return SelectNextControl(ctl, forward, tabStopOnly, nested, wrap);
        }
        void IControl.SendToBack()
        {
            SendToBack();
        }
        /// <summary>
        /// The five-argument overload changes only the bounds named by the BoundsSpecified flags.
        /// </summary>
        void IControl.SetBounds(int x, int y, int width, int height)
        {
            SetBounds(x, y, width, height);
        }
        void IControl.SetBounds(int x, int y, int w, int h, BoundsSpecified b)
        {
            SetBounds(x, y, w, h, b);
        }

        void IControl.Show()
        {
            Show();
        }
        void IControl.SuspendLayout()
        {
            SuspendLayout();
        }
        /// <summary>
        /// Update paints any already-invalidated area immediately instead of waiting for the
        /// message queue.
        /// </summary>
        void IControl.Update()
        {
            Update();
        }
        void IControl.ResetImeMode()
        {
            ResetImeMode();
        }
        /// <summary>
        /// Event accessors attach handlers to the base Control events, so a handler added through
        /// IControl can be removed either through IControl or directly on the control.
        /// </summary>
        event EventHandler IControl.AutoSizeChanged
        {
            add { AutoSizeChanged += value; }
            remove { AutoSizeChanged -= value; }
        }
        event EventHandler IControl.BackColorChanged
        {
            add { BackColorChanged += value; }
            remove { BackColorChanged -= value; }
        }
        event EventHandler IControl.BackgroundImageChanged
        {
            add { BackgroundImageChanged += value; }
            remove { BackgroundImageChanged -= value; }
        }
        event EventHandler IControl.BackgroundImageLayoutChanged
        {
            add { BackgroundImageLayoutChanged += value; }
            remove { BackgroundImageLayoutChanged -= value; }
        }
        event EventHandler IControl.BindingContextChanged
        {
            add { BindingContextChanged += value; }
            remove { BindingContextChanged -= value; }
        }
        event EventHandler IControl.CausesValidationChanged
        {
            add { CausesValidationChanged += value; }
            remove { CausesValidationChanged -= value; }
        }
        event EventHandler IControl.ClientSizeChanged
        {
            add { ClientSizeChanged += value; }
            remove { ClientSizeChanged -= value; }
        }
        event EventHandler IControl.ContextMenuChanged
        {
            add { ContextMenuChanged += value; }
            remove { ContextMenuChanged -= value; }
        }
        event EventHandler IControl.ContextMenuStripChanged
        {
            add { ContextMenuStripChanged += value; }
            remove { ContextMenuStripChanged -= value; }
        }
        event EventHandler IControl.CursorChanged
        {
            add { CursorChanged += value; }
            remove { CursorChanged -= value; }
        }
        event EventHandler IControl.DockChanged
        {
            add { DockChanged += value; }
            remove { DockChanged -= value; }
        }
        event EventHandler IControl.EnabledChanged
        {
            add { EnabledChanged += value; }
            remove { EnabledChanged -= value; }
        }
        event EventHandler IControl.FontChanged
        {
            add { FontChanged += value; }
            remove { FontChanged -= value; }
        }
        event EventHandler IControl.ForeColorChanged
        {
            add { ForeColorChanged += value; }
            remove { ForeColorChanged -= value; }
        }
        event EventHandler IControl.LocationChanged
        {
            add { LocationChanged += value; }
            remove { LocationChanged -= value; }
        }
        event EventHandler IControl.MarginChanged
        {
            add { MarginChanged += value; }
            remove { MarginChanged -= value; }
        }
        event EventHandler IControl.RegionChanged
        {
            add { RegionChanged += value; }
            remove { RegionChanged -= value; }
        }
        event EventHandler IControl.RightToLeftChanged
        {
            add { RightToLeftChanged += value; }
            remove { RightToLeftChanged -= value; }
        }
        event EventHandler IControl.SizeChanged
        {
            add { SizeChanged += value; }
            remove { SizeChanged -= value; }
        }
        event EventHandler IControl.TabIndexChanged
        {
            add { TabIndexChanged += value; }
            remove { TabIndexChanged -= value; }
        }
        event EventHandler IControl.TabStopChanged
        {
            add { TabStopChanged += value; }
            remove { TabStopChanged -= value; }
        }
        event EventHandler IControl.TextChanged
        {
            add { TextChanged += value; }
            remove { TextChanged -= value; }
        }
        event EventHandler IControl.VisibleChanged
        {
            add { VisibleChanged += value; }
            remove { VisibleChanged -= value; }
        }
        event EventHandler IControl.Click
        {
            add { Click += value; }
            remove { Click -= value; }
        }
        event ControlEventHandler IControl.ControlAdded
        {
            add { ControlAdded += value; }
            remove { ControlAdded -= value; }
        }
        event ControlEventHandler IControl.ControlRemoved
        {
            add { ControlRemoved += value; }
            remove { ControlRemoved -= value; }
        }
        /// <summary>
        /// Because the constructor sets AllowDrop to false, handlers on DragDrop, DragEnter and
        /// DragOver are not raised for drops onto this control unless AllowDrop is changed.
        /// </summary>
        event DragEventHandler IControl.DragDrop
        {
            add { DragDrop += value; }
            remove { DragDrop -= value; }
        }
        event DragEventHandler IControl.DragEnter
        {
            add { DragEnter += value; }
            remove { DragEnter -= value; }
        }
        event DragEventHandler IControl.DragOver
        {
            add { DragOver += value; }
            remove { DragOver -= value; }
        }
        event EventHandler IControl.DragLeave
        {
            add { DragLeave += value; }
            remove { DragLeave -= value; }
        }
        event GiveFeedbackEventHandler IControl.GiveFeedback
        {
            add { GiveFeedback += value; }
            remove { GiveFeedback -= value; }
        }
        event EventHandler IControl.HandleCreated
        {
            add { HandleCreated += value; }
            remove { HandleCreated -= value; }
        }
        event EventHandler IControl.HandleDestroyed
        {
            add { HandleDestroyed += value; }
            remove { HandleDestroyed -= value; }
        }
        event HelpEventHandler IControl.HelpRequested
        {
            add { HelpRequested += value; }
            remove { HelpRequested -= value; }
        }
        event InvalidateEventHandler IControl.Invalidated
        {
            add { Invalidated += value; }
            remove { Invalidated -= value; }
        }
        event EventHandler IControl.PaddingChanged
        {
            add { PaddingChanged += value; }
            remove { PaddingChanged -= value; }
        }
        /// <summary>
        /// Handlers on Paint are attached to the same base event that OnPaint above relies on; no
        /// extra drawing is added here.
        /// </summary>
        event PaintEventHandler IControl.Paint
        {
            add { Paint += value; }
            remove { Paint -= value; }
        }
        event QueryContinueDragEventHandler IControl.QueryContinueDrag
        {
            add { QueryContinueDrag += value; }
            remove { QueryContinueDrag -= value; }
        }
        event QueryAccessibilityHelpEventHandler IControl.QueryAccessibilityHelp
        {
            add { QueryAccessibilityHelp += value; }
            remove { QueryAccessibilityHelp -= value; }
        }
        event EventHandler IControl.DoubleClick
        {
            add { DoubleClick += value; }
            remove { DoubleClick -= value; }
        }
        event EventHandler IControl.Enter
        {
            add { Enter += value; }
            remove { Enter -= value; }
        }
        event EventHandler IControl.GotFocus
        {
            add { GotFocus += value; }
            remove { GotFocus -= value; }
        }
        event KeyEventHandler IControl.KeyDown
        {
            add { KeyDown += value; }
            remove { KeyDown -= value; }
        }
        event KeyPressEventHandler IControl.KeyPress
        {
            add { KeyPress += value; }
            remove { KeyPress -= value; }
        }
        event KeyEventHandler IControl.KeyUp
        {
            add { KeyUp += value; }
            remove { KeyUp -= value; }
        }
        event LayoutEventHandler IControl.Layout
        {
            add { Layout += value; }
            remove { Layout -= value; }
        }
        event EventHandler IControl.Leave
        {
            add { Leave += value; }
            remove { Leave -= value; }
        }
        event EventHandler IControl.LostFocus
        {
            add { LostFocus += value; }
            remove { LostFocus -= value; }
        }
        event MouseEventHandler IControl.MouseClick
        {
            add { MouseClick += value; }
            remove { MouseClick -= value; }
        }
        event MouseEventHandler IControl.MouseDoubleClick
        {
            add { MouseDoubleClick += value; }
            remove { MouseDoubleClick -= value; }
        }
        event EventHandler IControl.MouseCaptureChanged
        {
            add { MouseCaptureChanged += value; }
            remove { MouseCaptureChanged -= value; }
        }
        event MouseEventHandler IControl.MouseDown
        {
            add { MouseDown += value; }
            remove { MouseDown -= value; }
        }
        event EventHandler IControl.MouseEnter
        {
            add { MouseEnter += value; }
            remove { MouseEnter -= value; }
        }
        event EventHandler IControl.MouseLeave
        {
            add { MouseLeave += value; }
            remove { MouseLeave -= value; }

        }
        event EventHandler IControl.MouseHover
        {
            add { MouseHover += value; }
            remove { MouseHover -= value; }
        }
        event MouseEventHandler IControl.MouseMove
        {
            add { MouseMove += value; }
            remove { MouseMove -= value; }
        }
        event MouseEventHandler IControl.MouseUp
        {
            add { MouseUp += value; }
            remove { MouseUp -= value; }
        }
        event MouseEventHandler IControl.MouseWheel
        {
            add { MouseWheel += value; }
            remove { MouseWheel -= value; }
        }
        event EventHandler IControl.Move
        {
            add { Move += value; }
            remove { Move -= value; }
        }
        event EventHandler IControl.Resize
        {
            add { Resize += value; }
            remove { Resize -= value; }
        }
        event UICuesEventHandler IControl.ChangeUICues
        {
            add { ChangeUICues += value; }
            remove { ChangeUICues -= value; }
        }
        event EventHandler IControl.StyleChanged
        {
            add { StyleChanged += value; }
            remove { StyleChanged -= value; }
        }
        event EventHandler IControl.SystemColorsChanged
        {
            add { SystemColorsChanged += value; }
            remove { SystemColorsChanged -= value; }
        }
        /// <summary>
        /// A Validating handler that sets Cancel keeps focus on the control, blocking the Validated
        /// event below.
        /// </summary>
        event CancelEventHandler IControl.Validating
        {
            add { Validating += value; }
            remove { Validating -= value; }
        }
        event EventHandler IControl.Validated
        {
            add { Validated += value; }
            remove { Validated -= value; }
        }
        /// <summary>
        /// ParentChanged is raised when the Parent setter above moves the control to another
        /// container.
        /// </summary>
        event EventHandler IControl.ParentChanged
        {
            add { ParentChanged += value; }
            remove { ParentChanged -= value; }
        }
        /// <summary>
        /// ImeModeChanged follows changes made through the ImeMode property or ResetImeMode
        /// forwarded above.
        /// </summary>
        event EventHandler IControl.ImeModeChanged
        {
            add { ImeModeChanged += value; }
            remove { ImeModeChanged -= value; }
        }
        #endregion

    }
}
