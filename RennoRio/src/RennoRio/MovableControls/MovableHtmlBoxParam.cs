/*
 * Provides a design-surface placeholder for an HTML box: it draws a centered embedded icon plus
 * its Source text, and holds the layout and behaviour settings that are loaded from and saved to a
 * control table. A new instance sets its colours, builds its property exposer and context menu,
 * and, when created from a drop, schedules a one-shot timer that links the exposer to the property
 * grid. AfterDragDrop gives it a fresh name and, in parameter mode, a default size and move/resize
 * and tab-index helpers. AfterReadFromCtl runs that first and then overwrites it from a DataRow
 * whose columns match the parameters SaveToCtl writes. The IControl region forwards every
 * interface member to the inherited Control member of the same name.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Data.SqlClient;
using System.Data;
using System.IO;
using System.Reflection;
using RennoRio._BaseClasses;
using RennoRio.MovableControls.Tools;
using RennoRio.MovableControls.Interfaces;

namespace RennoRio.MovableControls
{
    /// <summary>
    /// ToolboxItem(false) keeps this class out of the designer toolbox; instances come from drops
    /// or from stored rows instead.
    /// </summary>
    [DesignerCategory(""), ToolboxItem(false)]
    internal class MovableHtmlBoxParam : MercatorRectangle, IMovableControlParam, IMovableControlParamWithTabIndexGrip
    {
        /// <summary>
        /// nameof yields the class name, so a rename changes this value; the row type SaveToCtl
        /// writes is the separate literal "MovableHtmlBox" and does not follow it.
        /// </summary>
        internal const string TYPENAME = nameof(MovableHtmlBoxParam);
        /// <summary>
        /// Delegates with fromDrop false, so no timer is started and the property grid is not
        /// linked on construction.
        /// </summary>
        public MovableHtmlBoxParam() : this(false)
        {
        }

        /// <summary>
        /// When fromDrop is true, a TimerOneShot is given timer_Tick, which calls
        /// LinkToPropGrid(true); the timer object is not kept in any field of this class.
        /// </summary>
        public MovableHtmlBoxParam(bool fromDrop)
        {
            AllowDrop = false;
            BackColor = SystemColors.Window;
            ForeColor = SystemColors.WindowText;
            BorderColor = Color.FromArgb(179, 199, 225);
            // The exposer is kept in its concrete HtmlBoxPropExposer type so LinkToPropGrid can
            // pass it on, and the public Exposer property returns the same instance.
            exposer = new HtmlBoxPropExposer(this);

            // Registers the shared context menu on this control through MovableStatic.
            MovableStatic.AddContextMenu(this);

            if (fromDrop)
                new TimerOneShot(new EventHandler(timer_Tick));
        }

        /// <summary>
        /// Stays null until AfterDragDrop runs in parameter mode; outside parameter mode no
        /// mover/resizer is created here.
        /// </summary>
        internal MoverResizer moverResizer;
        public MoverResizer MoverResizer
        {
            get { return moverResizer; }
            set { moverResizer = value; }
        }

        internal HtmlBoxPropExposer exposer;
        /// <summary>
        /// The setter casts to HtmlBoxPropExposer, so assigning any other PropExposer type throws
        /// InvalidCastException, while null passes the cast and clears the field.
        /// </summary>
        public PropExposer Exposer
        {
            get { return exposer; }
            set { exposer = (HtmlBoxPropExposer)value; }
        }

        internal TabIndexGrip tabIndexGrip;
        /// <summary>
        /// Set by AfterDragDrop only when in parameter mode and MovableStatic.tabIndexGrips is not
        /// null; otherwise it stays null.
        /// </summary>
        public TabIndexGrip TabIndexGrip
        {
            get { return tabIndexGrip; }
            set { tabIndexGrip = value; }
        }

        internal bool afterDone;
        public bool AfterDone
        {
            get { return afterDone; }
            set { afterDone = value; }
        }

        /// <summary>
        /// Niveau and Niveau2 are plain integers read from and written to columns of the same
        /// names; nothing in this class checks their range.
        /// </summary>
        internal int Niveau; 
        internal int Niveau2; 

        /// <summary>
        /// Tag1 and Tag2 start empty and are stored in their own columns; they are separate from
        /// the inherited Control.Tag object exposed later through IControl.Tag.
        /// </summary>
        internal string _tag1 = "";
        public string Tag1
        {
            get { return _tag1; }
            set { _tag1 = value; }
        }

        internal string _tag2 = "";
        public string Tag2
        {
            get { return _tag2; }
            set { _tag2 = value; }
        }

        /// <summary>
        /// Dept and Dept2 are trimmed when saved but not when loaded, so surrounding spaces read
        /// from a row disappear on the next save.
        /// </summary>
        internal string Dept = "";
        internal string Dept2 = "";

        /// <summary>
        /// Source is both the text painted in the top-left corner and the value saved to the Text
        /// column; it is not the inherited Control.Text.
        /// </summary>
        internal string Source = "";
        /// <summary>
        /// Persisted through the ExecScript column; this class only stores and saves the flag.
        /// </summary>
        internal bool ExecScript;

        /// <summary>
        /// Fired by the one-shot timer started in the constructor; passes true so the shift-key
        /// state is ignored for this automatic link.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            LinkToPropGrid(true);
        }

        /// <summary>
        /// Hands the exposer to MovableStatic.LinkToPropGrid together with the flag; the static
        /// helper decides what the shift key changes.
        /// </summary>
        public void LinkToPropGrid(bool ignoreShiftKey)
        {
            MovableStatic.LinkToPropGrid(ignoreShiftKey, exposer);
        }

        /// <summary>
        /// Lets the base class paint first, so the icon and the text end up drawn on top of
        /// whatever it draws.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // The manifest name must match the embedded resource path exactly; the stream and
            // image are opened and disposed on every paint rather than cached.
            using (Stream s = Assembly.GetExecutingAssembly().GetManifestResourceStream("RennoRio.MovableControls.Icons.websoon.png"))
            {
                // The top-left corner sits 24 pixels left of and above the centre, which centres a
                // 48-pixel image; at the default 160x80 size it lands at (56, 16).
                using (Image image = Image.FromStream(s))
                    e.Graphics.DrawImage(image, new Point(Width / 2 - 24, Height / 2 - 24));
            }

            // DrawString at a point does not wrap, so a long Source runs past the right edge and
            // only explicit line breaks start new lines.
            using (SolidBrush sbr = new SolidBrush(ForeColor)) e.Graphics.DrawString(Source, Font, sbr, 4, 3);
        }

        /// <summary>
        /// Every call replaces Name with a new value from MercatorApi.Api.Ident(); outside
        /// parameter mode that rename is the only change.
        /// </summary>
        public void AfterDragDrop(bool IsParamMode)
        {
            Name = MercatorApi.Api.Ident();
            if (IsParamMode)
            {
                // Default size for a freshly dropped box; AfterReadFromCtl overwrites it
                // afterwards with the stored W and H.
                Size = new Size(160, 80);
                TabIndex = 0;
                // A new MoverResizer is created on each call in parameter mode and replaces any
                // earlier one held in the field.
                moverResizer = new MoverResizer(this);
                if (MovableStatic.tabIndexGrips != null)
                   tabIndexGrip = new TabIndexGrip(this);
            }
        }

        /// <summary>
        /// Calls AfterDragDrop first so the parameter-mode helpers exist, then overwrites the
        /// generated name, default size and tab index with the stored values.
        /// </summary>
        public void AfterReadFromCtl(DataRow dr, bool IsParamMode)
        {
            AfterDragDrop(IsParamMode);
            Name = dr["Nom"].ToString();
            // Convert.ToInt32 throws InvalidCastException on a DBNull column, so X, Y, W, H,
            // TabIndex, Niveau and Niveau2 must all be filled; string columns read through
            // ToString give an empty string for DBNull instead.
            Location = new Point(Convert.ToInt32(dr["X"]), Convert.ToInt32(dr["Y"]));
            Size = new Size(Convert.ToInt32(dr["W"]), Convert.ToInt32(dr["H"]));
            // Parsed with the same converter family that SaveToCtl uses through FromAnchorStyles,
            // so the stored string round-trips.
            Anchor = MercatorConverter.StringConverter.ToAnchorStyles(dr["Arrimage"].ToString());
            TabIndex = Convert.ToInt32(dr["TabIndex"]);

            Niveau = Convert.ToInt32(dr["Niveau"]);
            Niveau2 = Convert.ToInt32(dr["Niveau2"]);
            Dept = dr["Departement"].ToString();
            Dept2 = dr["Departement2"].ToString();
            Source = dr["Text"].ToString();
            // Convert.ToBoolean also throws on DBNull, so ExecScript and AfterDone need values in
            // the row.
            ExecScript = Convert.ToBoolean(dr["ExecScript"]);
            AfterDone = Convert.ToBoolean(dr["AfterDone"]);
            // Going through the Tag1 and Tag2 properties lands in the same fields as direct
            // assignment.
            Tag1 = dr["Tag1"].ToString();
            Tag2 = dr["Tag2"].ToString();
        }

        /// <summary>
        /// Builds one parameter per stored value and hands the command to
        /// MovableStatic.DoSqlCommandSaveToCtl, returning its result; the command is disposed when
        /// that call returns.
        /// </summary>
        public bool SaveToCtl(string Module, string ParentName)
        {
            using (SqlCommand cmd = new SqlCommand())
            {
                // The module name is prefixed with a dot, so a Module of "Clients" is stored as
                // ".Clients".
                SqlParameter paramModule = cmd.Parameters.AddWithValue("@Module", "." + Module);
                // AddWithValue infers each SQL type from the CLR value, so these lines pass ints,
                // strings and bools as they are.
                SqlParameter paramName = cmd.Parameters.AddWithValue("@Nom", Name);
                SqlParameter paramType = cmd.Parameters.AddWithValue("@Type", "MovableHtmlBox");
                SqlParameter paramX = cmd.Parameters.AddWithValue("@X", Location.X);
                SqlParameter paramY = cmd.Parameters.AddWithValue("@Y", Location.Y);
                SqlParameter paramW = cmd.Parameters.AddWithValue("@W", Size.Width);
                SqlParameter paramH = cmd.Parameters.AddWithValue("@H", Size.Height);
                // Anchor is stored as a string so AfterReadFromCtl can turn it back with
                // ToAnchorStyles.
                SqlParameter paramAnchor = cmd.Parameters.AddWithValue("@Arrimage", MercatorConverter.StringConverter.FromAnchorStyles(this.Anchor));
                SqlParameter paramTabIndex = cmd.Parameters.AddWithValue("@TabIndex", TabIndex);
                // ParentName is written here but AfterReadFromCtl never reads it back; the parent
                // comes from elsewhere.
                SqlParameter paramParentName = cmd.Parameters.AddWithValue("@ParentName", ParentName);
                SqlParameter paramNiveau = cmd.Parameters.AddWithValue("@Niveau", Niveau);
                SqlParameter paramNiveau2 = cmd.Parameters.AddWithValue("@Niveau2", Niveau2);
                SqlParameter paramDepartement = cmd.Parameters.AddWithValue("@Departement", Dept.Trim());
                SqlParameter paramDepartement2 = cmd.Parameters.AddWithValue("@Departement2", Dept2.Trim());
                // Source goes to the Text column, the same column AfterReadFromCtl reads into
                // Source.
                SqlParameter paramText = cmd.Parameters.AddWithValue("@Text", Source);
                SqlParameter paramExecScript = cmd.Parameters.AddWithValue("@ExecScript", ExecScript);
                SqlParameter paramAfterDone = cmd.Parameters.AddWithValue("@AfterDone", AfterDone);
                SqlParameter paramTag1 = cmd.Parameters.AddWithValue("@Tag1", Tag1);
                SqlParameter paramTag2 = cmd.Parameters.AddWithValue("@Tag2", Tag2);

                // The command carries only parameters when it is passed on; command text and
                // connection are left to the static helper.
                return MovableStatic.DoSqlCommandSaveToCtl(cmd);
            }
        }

        #region IControl explicite

        /// <summary>
        /// Inside an explicit implementation the unqualified name binds to the inherited Control
        /// member, so each of these accessors forwards rather than calling itself.
        /// </summary>
        string RennoRio.Interfaces.IControl.AccessibleDefaultActionDescription
        {
            get { return AccessibleDefaultActionDescription; }
            set { AccessibleDefaultActionDescription = value; }
        }

        string RennoRio.Interfaces.IControl.AccessibleDescription
        {
            get { return AccessibleDescription; }
            set { AccessibleDescription = value; }
        }

        string RennoRio.Interfaces.IControl.AccessibleName
        {
            get { return AccessibleName; }
            set { AccessibleName = value; }
        }

        AccessibleRole RennoRio.Interfaces.IControl.AccessibleRole
        {
            get { return AccessibleRole; }
            set { AccessibleRole = value; }
        }

        /// <summary>
        /// Bottom is read-only here, as on Control, and equals Top plus Height.
        /// </summary>
        int RennoRio.Interfaces.IControl.Bottom
        {
            get { return Bottom; }
        }

        /// <summary>
        /// The interface exposes Bounds as write-only; callers set position and size together but
        /// must read Location and Size to get them back.
        /// </summary>
        System.Drawing.Rectangle RennoRio.Interfaces.IControl.Bounds
        {
            set { Bounds = value; }
        }

        bool RennoRio.Interfaces.IControl.CanFocus
        {
            get { return CanFocus; }
        }

        bool RennoRio.Interfaces.IControl.CanSelect
        {
            get { return CanSelect; }
        }

        /// <summary>
        /// Setting Capture routes mouse input to this control until it is released.
        /// </summary>
        bool RennoRio.Interfaces.IControl.Capture
        {
            get { return Capture; }
            set { Capture = value; }
        }

        bool RennoRio.Interfaces.IControl.CausesValidation
        {
            get { return CausesValidation; }
            set { CausesValidation = value; }
        }

        Rectangle RennoRio.Interfaces.IControl.ClientRectangle
        {
            get { return ClientRectangle; }
        }

        Size RennoRio.Interfaces.IControl.ClientSize
        {
            get { return ClientSize; }
            set { ClientSize = value; }
        }

        string RennoRio.Interfaces.IControl.CompanyName
        {
            get { return CompanyName; }
        }

        bool RennoRio.Interfaces.IControl.ContainsFocus
        {
            get { return ContainsFocus; }
        }

        /// <summary>
        /// Returns the live child collection, so additions through it change this control directly.
        /// </summary>
        Control.ControlCollection RennoRio.Interfaces.IControl.Controls
        {
            get { return Controls; }
        }

        bool RennoRio.Interfaces.IControl.Created
        {
            get { return Created; }
        }

        /// <summary>
        /// IsDisposed and Disposing let callers holding the interface check lifetime before
        /// touching the control.
        /// </summary>
        bool RennoRio.Interfaces.IControl.IsDisposed
        {
            get { return IsDisposed; }
        }

        bool RennoRio.Interfaces.IControl.Disposing
        {
            get { return Disposing; }
        }

        bool RennoRio.Interfaces.IControl.Enabled
        {
            get { return Enabled; }
            set { Enabled = value; }
        }

        bool RennoRio.Interfaces.IControl.HasChildren
        {
            get { return HasChildren; }
        }

        int RennoRio.Interfaces.IControl.Height
        {
            get { return Height; }
            set { Height = value; }
        }

        bool RennoRio.Interfaces.IControl.IsHandleCreated
        {
            get { return IsHandleCreated; }
        }

        bool RennoRio.Interfaces.IControl.IsAccessible
        {
            get { return IsAccessible; }
            set { IsAccessible = value; }
        }

        bool RennoRio.Interfaces.IControl.IsMirrored
        {
            get { return IsMirrored; }
        }

        int RennoRio.Interfaces.IControl.Left
        {
            get { return Left; }
            set { Left = value; }
        }

        /// <summary>
        /// Location and Size set through the interface are the same values SaveToCtl persists as X,
        /// Y, W and H.
        /// </summary>
        Point RennoRio.Interfaces.IControl.Location
        {
            get { return Location; }
            set { Location = value; }
        }

        Padding RennoRio.Interfaces.IControl.Margin
        {
            get { return Margin; }
            set { Margin = value; }
        }

        string RennoRio.Interfaces.IControl.Name
        {
            get { return Name; }
            set { Name = value; }
        }

        /// <summary>
        /// Setting Parent through the interface moves the control into another container as
        /// assigning Control.Parent does.
        /// </summary>
        Control RennoRio.Interfaces.IControl.Parent
        {
            get { return Parent; }
            set { Parent = value; }
        }

        string RennoRio.Interfaces.IControl.ProductName
        {
            get { return ProductName; }
        }

        string RennoRio.Interfaces.IControl.ProductVersion
        {
            get { return ProductVersion; }
        }

        bool RennoRio.Interfaces.IControl.RecreatingHandle
        {
            get { return RecreatingHandle; }
        }

        Region RennoRio.Interfaces.IControl.Region
        {
            get { return Region; }
            set { Region = value; }
        }

        int RennoRio.Interfaces.IControl.Right
        {
            get { return Right; }
        }

        Size RennoRio.Interfaces.IControl.Size
        {
            get { return Size; }
            set { Size = value; }
        }

        /// <summary>
        /// TabIndex written here is persisted by SaveToCtl and reset to 0 by AfterDragDrop in
        /// parameter mode.
        /// </summary>
        int RennoRio.Interfaces.IControl.TabIndex
        {
            get { return TabIndex; }
            set { TabIndex = value; }
        }

        bool RennoRio.Interfaces.IControl.TabStop
        {
            get { return TabStop; }
            set { TabStop = value; }
        }

        /// <summary>
        /// This is the inherited object Tag, not the string Tag1 or Tag2 that this class persists.
        /// </summary>
        object RennoRio.Interfaces.IControl.Tag
        {
            get { return Tag; }
            set { Tag = value; }
        }

        int RennoRio.Interfaces.IControl.Top
        {
            get { return Top; }
            set { Top = value; }
        }

        Control RennoRio.Interfaces.IControl.TopLevelControl
        {
            get { return TopLevelControl; }
        }

        bool RennoRio.Interfaces.IControl.UseWaitCursor
        {
            get { return UseWaitCursor; }
            set { UseWaitCursor = value; }
        }

        /// <summary>
        /// Hiding through Visible does not remove the control or its saved row.
        /// </summary>
        bool RennoRio.Interfaces.IControl.Visible
        {
            get { return Visible; }
            set { Visible = value; }
        }


        int RennoRio.Interfaces.IControl.Width
        {
            get { return Width; }
            set { Width = value; }
        }

        Size RennoRio.Interfaces.IControl.PreferredSize
        {
            get { return PreferredSize; }
        }

        Padding RennoRio.Interfaces.IControl.Padding
        {
            get { return Padding; }
            set { Padding = value; }
        }

        ImeMode RennoRio.Interfaces.IControl.ImeMode
        {
            get { return ImeMode; }
            set { ImeMode = value; }
        }

        /// <summary>
        /// Forwards to Control.ResetBindings.
        /// </summary>
        void RennoRio.Interfaces.IControl.ResetBindings()
        {
            ResetBindings();
        }
        /// <summary>
        /// BeginInvoke queues the delegate on the thread that owns the control's handle and returns
        /// at once; Invoke below waits for it to finish.
        /// </summary>
        IAsyncResult RennoRio.Interfaces.IControl.BeginInvoke(Delegate method)
        {
            return BeginInvoke(method);
        }

        void RennoRio.Interfaces.IControl.BringToFront()
        {
            BringToFront();
        }

        bool RennoRio.Interfaces.IControl.Contains(Control ctl)
        {
            return Contains(ctl);
        }

        Graphics RennoRio.Interfaces.IControl.CreateGraphics()
        {
            return CreateGraphics();
        }

        void RennoRio.Interfaces.IControl.CreateControl()
        {
            CreateControl();
        }

        /// <summary>
        /// Starts a drag from this control with the given data and returns the effect the drop
        /// target chose.
        /// </summary>
        DragDropEffects RennoRio.Interfaces.IControl.DoDragDrop(object data, DragDropEffects allowedEffects)
        {
            return DoDragDrop(data, allowedEffects);
        }

        /// <summary>
        /// Renders the control, including the icon and text drawn in OnPaint, into the given bitmap
        /// area.
        /// </summary>
        void RennoRio.Interfaces.IControl.DrawToBitmap(Bitmap bitmap, Rectangle targetBounds)
        {
            DrawToBitmap(bitmap, targetBounds);
        }

        Form RennoRio.Interfaces.IControl.FindForm()
        {
            return FindForm();
        }

        bool RennoRio.Interfaces.IControl.Focus()
        {
            return Focus();
        }

        Control RennoRio.Interfaces.IControl.GetChildAtPoint(Point pt, GetChildAtPointSkip skipValue)
        {
            return GetChildAtPoint(pt, skipValue);
        }

        Control RennoRio.Interfaces.IControl.GetChildAtPoint(Point pt)
        {
            return GetChildAtPoint(pt);
        }

        IContainerControl RennoRio.Interfaces.IControl.GetContainerControl()
        {
            return GetContainerControl();
        }

        Control RennoRio.Interfaces.IControl.GetNextControl(Control ctl, bool forward)
        {
            return GetNextControl(ctl, forward);
        }

        void RennoRio.Interfaces.IControl.Hide()
        {
            Hide();
        }

        /// <summary>
        /// The Invalidate overloads mark all of the control or a region or rectangle for repaint,
        /// which later runs OnPaint again and redraws the icon.
        /// </summary>
        void RennoRio.Interfaces.IControl.Invalidate(Region region)
        {
            Invalidate(region);
        }

        void RennoRio.Interfaces.IControl.Invalidate(Region region, bool invalidateChildren)
        {
            Invalidate(region, invalidateChildren);
        }

        void RennoRio.Interfaces.IControl.Invalidate()
        {
            Invalidate();
        }

        void RennoRio.Interfaces.IControl.Invalidate(bool invalidateChildren)
        {
            Invalidate(invalidateChildren);
        }

        void RennoRio.Interfaces.IControl.Invalidate(Rectangle rc)
        {
            Invalidate(rc);
        }

        void RennoRio.Interfaces.IControl.Invalidate(Rectangle rc, bool invalidateChildren)
        {
            Invalidate(rc, invalidateChildren);
        }

        /// <summary>
        /// Invoke blocks the caller until the delegate has run on the control's thread and returns
        /// its result.
        /// </summary>
        object RennoRio.Interfaces.IControl.Invoke(Delegate method)
        {
            return Invoke(method);
        }

        void RennoRio.Interfaces.IControl.PerformLayout()
        {
            PerformLayout();
        }

        void RennoRio.Interfaces.IControl.PerformLayout(Control affectedControl, string affectedProperty)
        {
            PerformLayout(affectedControl, affectedProperty);
        }

        Point RennoRio.Interfaces.IControl.PointToClient(Point p)
        {
            return PointToClient(p);
        }

        Point RennoRio.Interfaces.IControl.PointToScreen(Point p)
        {
            return PointToScreen(p);
        }

        Rectangle RennoRio.Interfaces.IControl.RectangleToClient(Rectangle r)
        {
            return RectangleToClient(r);
        }

        Rectangle RennoRio.Interfaces.IControl.RectangleToScreen(Rectangle r)
        {
            return RectangleToScreen(r);
        }

        /// <summary>
        /// ResumeLayout calls should pair with earlier SuspendLayout calls made through the
        /// interface.
        /// </summary>
        void RennoRio.Interfaces.IControl.ResumeLayout()
        {
            ResumeLayout();
        }

        void RennoRio.Interfaces.IControl.ResumeLayout(bool performLayout)
        {
            ResumeLayout(performLayout);
        }

        void RennoRio.Interfaces.IControl.Scale(SizeF factor)
        {
            Scale(factor);
        }

        void RennoRio.Interfaces.IControl.Select()
        {
            Select();
        }

        bool RennoRio.Interfaces.IControl.SelectNextControl(Control ctl, bool forward, bool tabStopOnly, bool nested, bool wrap)
        {
            return SelectNextControl(ctl, forward, tabStopOnly, nested, wrap);
        }

        void RennoRio.Interfaces.IControl.SendToBack()
        {
            SendToBack();
        }

        /// <summary>
        /// The overload with BoundsSpecified changes only the named parts of the bounds and keeps
        /// the others.
        /// </summary>
        void RennoRio.Interfaces.IControl.SetBounds(int x, int y, int width, int height)
        {
            SetBounds(x, y, width, height);
        }

        void RennoRio.Interfaces.IControl.SetBounds(int x, int y, int width, int height, BoundsSpecified specified)
        {
            SetBounds(x, y, width, height, specified);
        }

        void RennoRio.Interfaces.IControl.Show()
        {
            Show();
        }

        /// <summary>
        /// Layout stays suspended until a matching ResumeLayout is made.
        /// </summary>
        void RennoRio.Interfaces.IControl.SuspendLayout()
        {
            SuspendLayout();
        }

        void RennoRio.Interfaces.IControl.Update()
        {
            Update();
        }

        void RennoRio.Interfaces.IControl.ResetImeMode()
        {
            ResetImeMode();
        }

        /// <summary>
        /// Event accessors forward add and remove to the inherited events, so a handler attached
        /// through the interface fires exactly as if attached directly; removal needs an equal
        /// delegate.
        /// </summary>
        event EventHandler RennoRio.Interfaces.IControl.AutoSizeChanged
        {
            add { AutoSizeChanged += value; }
            remove { AutoSizeChanged -= value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.BackColorChanged
        {
            add { BackColorChanged += value; }
            remove { BackColorChanged -= value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.BackgroundImageChanged
        {
            add { BackgroundImageChanged += value; }
            remove { BackgroundImageChanged -= value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.BackgroundImageLayoutChanged
        {
            add { BackgroundImageLayoutChanged += value; }
            remove { BackgroundImageLayoutChanged -= value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.BindingContextChanged
        {
            add { BindingContextChanged += value; }
            remove { BindingContextChanged -= value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.CausesValidationChanged
        {
            add { CausesValidationChanged += value; }
            remove { CausesValidationChanged -= value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.ClientSizeChanged
        {
            add { ClientSizeChanged += value; }
            remove { ClientSizeChanged -= value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.ContextMenuChanged
        {
            add { ContextMenuChanged += value; }
            remove { ContextMenuChanged -= value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.ContextMenuStripChanged
        {
            add { ContextMenuStripChanged += value; }
            remove { ContextMenuStripChanged -= value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.CursorChanged
        {
            add { CursorChanged += value; }
            remove { CursorChanged -= value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.DockChanged
        {
            add { DockChanged += value; }
            remove { DockChanged -= value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.EnabledChanged
        {
            add { EnabledChanged += value; }
            remove { EnabledChanged -= value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.FontChanged
        {
            add { FontChanged += value; }
            remove { FontChanged -= value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.ForeColorChanged
        {
            add { ForeColorChanged += value; }
            remove { ForeColorChanged -= value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.LocationChanged
        {
            add { LocationChanged += value; }
            remove { LocationChanged -= value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.MarginChanged
        {
            add { MarginChanged += value; }
            remove { MarginChanged -= value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.RegionChanged
        {
            add { RegionChanged += value; }
            remove { RegionChanged -= value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.RightToLeftChanged
        {
            add { RightToLeftChanged += value; }
            remove { RightToLeftChanged -= value; }
        }

        /// <summary>
        /// SizeChanged and Resize also fire when AfterReadFromCtl applies the stored W and H.
        /// </summary>
        event EventHandler RennoRio.Interfaces.IControl.SizeChanged
        {
            add { SizeChanged += value; }
            remove { SizeChanged -= value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.TabIndexChanged
        {
            add { TabIndexChanged += value; }
            remove { TabIndexChanged -= value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.TabStopChanged
        {
            add { TabStopChanged += value; }
            remove { TabStopChanged -= value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.TextChanged
        {
            add { TextChanged += value; }
            remove { TextChanged -= value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.VisibleChanged
        {
            add { VisibleChanged += value; }
            remove { VisibleChanged -= value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.Click
        {
            add { Click += value; }
            remove { Click -= value; }
        }

        event ControlEventHandler RennoRio.Interfaces.IControl.ControlAdded
        {
            add { ControlAdded += value; }
            remove { ControlAdded -= value; }
        }

        event ControlEventHandler RennoRio.Interfaces.IControl.ControlRemoved
        {
            add { ControlRemoved += value; }
            remove { ControlRemoved -= value; }
        }

        /// <summary>
        /// DragDrop handlers attached here need AllowDrop, which the constructor sets to false,
        /// before any drop reaches them.
        /// </summary>
        event DragEventHandler RennoRio.Interfaces.IControl.DragDrop
        {
            add { DragDrop += value; }
            remove { DragDrop -= value; }
        }

        event DragEventHandler RennoRio.Interfaces.IControl.DragEnter
        {
            add { DragEnter += value; }
            remove { DragEnter -= value; }
        }

        event DragEventHandler RennoRio.Interfaces.IControl.DragOver
        {
            add { DragOver += value; }
            remove { DragOver -= value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.DragLeave
        {
            add { DragLeave += value; }
            remove { DragLeave -= value; }
        }

        event GiveFeedbackEventHandler RennoRio.Interfaces.IControl.GiveFeedback
        {
            add { GiveFeedback += value; }
            remove { GiveFeedback -= value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.HandleCreated
        {
            add { HandleCreated += value; }
            remove { HandleCreated -= value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.HandleDestroyed
        {
            add { HandleDestroyed += value; }
            remove { HandleDestroyed -= value; }
        }

        event HelpEventHandler RennoRio.Interfaces.IControl.HelpRequested
        {
            add { HelpRequested += value; }
            remove { HelpRequested -= value; }
        }

        event InvalidateEventHandler RennoRio.Interfaces.IControl.Invalidated
        {
            add { Invalidated += value; }
            remove { Invalidated -= value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.PaddingChanged
        {
            add { PaddingChanged += value; }
            remove { PaddingChanged -= value; }
        }

        /// <summary>
        /// Paint handlers added through the interface join the control's own Paint event.
        /// </summary>
        event PaintEventHandler RennoRio.Interfaces.IControl.Paint
        {
            add { Paint += value; }
            remove { Paint -= value; }
        }

        event QueryContinueDragEventHandler RennoRio.Interfaces.IControl.QueryContinueDrag
        {
            add { QueryContinueDrag += value; }
            remove { QueryContinueDrag -= value; }
        }

        event QueryAccessibilityHelpEventHandler RennoRio.Interfaces.IControl.QueryAccessibilityHelp
        {
            add { QueryAccessibilityHelp += value; }
            remove { QueryAccessibilityHelp -= value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.DoubleClick
        {
            add { DoubleClick += value; }
            remove { DoubleClick -= value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.Enter
        {
            add { Enter += value; }
            remove { Enter -= value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.GotFocus
        {
            add { GotFocus += value; }
            remove { GotFocus -= value; }
        }

        /// <summary>
        /// Key events fire only while this control has focus.
        /// </summary>
        event KeyEventHandler RennoRio.Interfaces.IControl.KeyDown
        {
            add { KeyDown += value; }
            remove { KeyDown -= value; }
        }

        event KeyPressEventHandler RennoRio.Interfaces.IControl.KeyPress
        {
            add { KeyPress += value; }
            remove { KeyPress -= value; }
        }

        event KeyEventHandler RennoRio.Interfaces.IControl.KeyUp
        {
            add { KeyUp += value; }
            remove { KeyUp -= value; }
        }

        event LayoutEventHandler RennoRio.Interfaces.IControl.Layout
        {
            add { Layout += value; }
            remove { Layout -= value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.Leave
        {
            add { Leave += value; }
            remove { Leave -= value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.LostFocus
        {
            add { LostFocus += value; }
            remove { LostFocus -= value; }
        }

        /// <summary>
        /// Mouse handlers attached here sit on the same control as the mover/resizer created in
        /// parameter mode.
        /// </summary>
        event MouseEventHandler RennoRio.Interfaces.IControl.MouseClick
        {
            add { MouseClick += value; }
            remove { MouseClick -= value; }
        }

        event MouseEventHandler RennoRio.Interfaces.IControl.MouseDoubleClick
        {
            add { MouseDoubleClick += value; }
            remove { MouseDoubleClick -= value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.MouseCaptureChanged
        {
            add { MouseCaptureChanged += value; }
            remove { MouseCaptureChanged -= value; }
        }

        event MouseEventHandler RennoRio.Interfaces.IControl.MouseDown
        {
            add { MouseDown += value; }
            remove { MouseDown -= value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.MouseEnter
        {
            add { MouseEnter += value; }
            remove { MouseEnter -= value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.MouseLeave
        {
            add { MouseLeave += value; }
            remove { MouseLeave -= value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.MouseHover
        {
            add { MouseHover += value; }
            remove { MouseHover -= value; }
        }

        event MouseEventHandler RennoRio.Interfaces.IControl.MouseMove
        {
            add { MouseMove += value; }
            remove { MouseMove -= value; }
        }

        event MouseEventHandler RennoRio.Interfaces.IControl.MouseUp
        {
            add { MouseUp += value; }
            remove { MouseUp -= value; }
        }

        event MouseEventHandler RennoRio.Interfaces.IControl.MouseWheel
        {
            add { MouseWheel += value; }
            remove { MouseWheel -= value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.Move
        {
            add { Move += value; }
            remove { Move -= value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.Resize
        {
            add { Resize += value; }
            remove { Resize -= value; }
        }

        event UICuesEventHandler RennoRio.Interfaces.IControl.ChangeUICues
        {
            add { ChangeUICues += value; }
            remove { ChangeUICues -= value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.StyleChanged
        {
            add { StyleChanged += value; }
            remove { StyleChanged -= value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.SystemColorsChanged
        {
            add { SystemColorsChanged += value; }
            remove { SystemColorsChanged -= value; }
        }

        /// <summary>
        /// A Validating handler can set Cancel to true to keep focus on this control.
        /// </summary>
        event CancelEventHandler RennoRio.Interfaces.IControl.Validating
        {
            add { Validating += value; }
            remove { Validating -= value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.Validated
        {
            add { Validated += value; }
            remove { Validated -= value; }
        }

        /// <summary>
        /// ParentChanged fires when the Parent setter above moves the control.
        /// </summary>
        event EventHandler RennoRio.Interfaces.IControl.ParentChanged
        {
            add { ParentChanged += value; }
            remove { ParentChanged -= value; }
        }

        /// <summary>
        /// Forwards to the inherited ImeModeChanged event like the other accessors.
        /// </summary>
        event EventHandler RennoRio.Interfaces.IControl.ImeModeChanged
        {
            add { ImeModeChanged += value; }
            remove { ImeModeChanged -= value; }
        }

        #endregion
    }
}
