/*
 * Holds a generic placeholder control for a movable-control layout whose real kind is named by the
 * ObjectType string, and moves its settings between the control and rows of the ctl table. An
 * instance comes either from a drop, where the constructor passes a one-shot timer a handler that
 * links the control to the property grid, or from AfterReadFromCtl, which runs AfterDragDrop first
 * and then overwrites name, geometry and type-specific settings from a DataRow. SaveToCtl writes
 * the same settings back as SqlCommand parameters, choosing which columns to fill by ObjectType,
 * and for data tables it first compiles the per-column formulas into an assembly. The IControl
 * members only forward to the inherited Control members, so the control can be driven through that
 * interface.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Drawing.Design;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Dialogs2;
using MercatorApi;
using MercatorConverter;
using StringConverter = MercatorConverter.StringConverter;
using RennoRio;
using RennoRio._BaseClasses;
using RennoRio.Forms.Billing;
using RennoRio.Interfaces;
using RennoRio.MovableControls.Interfaces;
using RennoRio.MovableControls.Tools;

namespace RennoRio.MovableControls
{
    /// <summary>
    /// ToolboxItem(false) keeps the class out of the designer toolbox, and the empty
    /// DesignerCategory stops the IDE from opening the file in designer view; instances are created
    /// from code, by a drop or by reading a ctl row.
    /// </summary>
    [ToolboxItem(false)]
    [DesignerCategory("")]
    internal class MovableObjectParam : MercatorRectangle, IMovableControlParam, IMovableControlParamWithTabIndexGrip
    {
        /// <summary>
        /// Type name taken with nameof, so it follows the class name if the class is renamed.
        /// </summary>
        internal const string TYPENAME = nameof(MovableObjectParam);
        /// <summary>
        /// Read from and written to the ExecScript column and not used otherwise here.
        /// </summary>
        internal bool ExecScript;
        /// <summary>
        /// Null until AfterDragDrop runs in param mode; outside param mode it is never created
        /// here.
        /// </summary>
        internal MoverResizer moverResizer;
        /// <summary>
        /// Created in the constructor with this control as owner and passed to
        /// MovableStatic.LinkToPropGrid, so the property grid edits this control through it.
        /// </summary>
        internal ObjectPropExposer exposer;
        /// <summary>
        /// Only created in param mode, and only when MovableStatic.tabIndexGrips is not null.
        /// </summary>
        internal TabIndexGrip tabIndexGrip;
        /// <summary>
        /// Backing field of AfterDone, restored from and saved to the AfterDone column.
        /// </summary>
        internal bool afterDone;

        /// <summary>
        /// Niveau, Niveau2, Source, Dept and Dept2 are carried unchanged between the row and the
        /// control, except that Dept and Dept2 are trimmed when saved.
        /// </summary>
        internal int Niveau;
        internal int Niveau2;
        internal string Source = "";
        internal string Dept = "";
        internal string Dept2 = "";
        /// <summary>
        /// Column definitions for ComboQuery and TableaudeDonnées, parsed from and written to the
        /// FormString column; other object types get an empty list when read, except Paragraph,
        /// Paragraphe and Combobox, which leave it as it was.
        /// </summary>
        internal List<Column> Columns;
        /// <summary>
        /// Combobox entries, stored in FormString as one string joined with '|' and split on '|'
        /// again when read.
        /// </summary>
        internal string[] Items;
        /// <summary>
        /// Decides which columns AfterReadFromCtl reads and SaveToCtl writes, and is drawn as the
        /// caption in OnPaint; empty by default, so a new control shows no caption.
        /// </summary>
        internal string ObjectType = "";
        /// <summary>
        /// Default 22 matches the value AfterReadFromCtl falls back to when Tableau_Spacing is 0.
        /// </summary>
        internal int RowHeight = 22;
        /// <summary>
        /// Persisted in the Obsolete column, and only for paragraph types; every other type saves
        /// false there.
        /// </summary>
        internal bool ShowAllItems;

        /// <summary>
        /// Parameterless form used when the control is not created by a drop, so no property-grid
        /// link is scheduled.
        /// </summary>
        public MovableObjectParam()
            : this(false)
        {
        }

        public MovableObjectParam(bool fromDrop)
        {
            // Default look of a fresh placeholder: white and 160 by 80 pixels, sizes that rows
            // read later overwrite.
            BackColor = Color.White;
            Size = new Size(160, 80);
            // The exposer must exist before the context menu is added and before the timer handler
            // can call LinkToPropGrid, which passes it on.
            exposer = new ObjectPropExposer(this);
            MovableStatic.AddContextMenu(this);
            // Only a dropped control is linked to the property grid; the link goes through the
            // timer handler rather than happening inside the constructor.
            if (fromDrop)
            {
                // The object is not stored in a field; only the timer_Tick handler it receives
                // ties it to this control.
                new TimerOneShot(timer_Tick);
            }
        }

        /// <summary>
        /// The four properties below are plain accessors over the internal fields, giving other
        /// code access through the interfaces.
        /// </summary>
        public MoverResizer MoverResizer
        {
            get { return moverResizer; }
            set { moverResizer = value; }
        }

        public PropExposer Exposer
        {
            get { return exposer; }
            // The explicit cast means only an ObjectPropExposer or null can be assigned; any other
            // PropExposer subtype throws InvalidCastException.
            set { exposer = (ObjectPropExposer) value; }
        }

        public TabIndexGrip TabIndexGrip
        {
            get { return tabIndexGrip; }
            set { tabIndexGrip = value; }
        }

        public bool AfterDone
        {
            get { return afterDone; }
            set { afterDone = value; }
        }

        /// <summary>
        /// Passes true so the link ignores the Shift key, as a drop is not a user click that could
        /// carry a modifier.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            LinkToPropGrid(true);
        }

        #region IMovableControlParam Members

        /// <summary>
        /// Delegates to the shared MovableStatic helper with this control's exposer, which is what
        /// the property grid will display and edit.
        /// </summary>
        public void LinkToPropGrid(bool ignoreShiftKey)
        {
            MovableStatic.LinkToPropGrid(ignoreShiftKey, exposer);
        }

        #endregion

        /// <summary>
        /// Paints the inherited rectangle first, then an icon from the assembly resources and the
        /// ObjectType caption over it.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // The resource stream and image are loaded again on every paint and disposed at the
            // end of each block.
            using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("RennoRio.Resources.MovableObjectParam.png"))
            {
                using (Image image = Image.FromStream(stream))
                {
                    // Offsets of 24 on both axes put a 48-pixel-square image at the centre; with
                    // the default 160 by 80 size the image starts at (56, 16).
                    e.Graphics.DrawImage(image, new Point(Width / 2 - 24, Height / 2 - 24));
                }
            }
            // The caption uses the control's ForeColor and Font, drawn 4 pixels from the left and
            // 3 from the top.
            using (SolidBrush brush = new SolidBrush(ForeColor))
            {
                e.Graphics.DrawString(ObjectType, Font, brush, 4f, 3f);
            }
        }

        #region IControl Members

        #region Properties

        /// <summary>
        /// Each IControl property below reads or writes the inherited Control property of the same
        /// name; Bounds has only a setter and several others only a getter, as the interface
        /// declares them.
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

        string IControl.CompanyName
        {
            get { return CompanyName; }
        }

        bool IControl.ContainsFocus
        {
            get { return ContainsFocus; }
        }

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

        Int32 IControl.Height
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

        #endregion

        #region Functions

        /// <summary>
        /// Each IControl method below calls the inherited Control method with the same arguments
        /// and returns its result unchanged.
        /// </summary>
        void IControl.ResetBindings()
        {
            ResetBindings();
        }

        IAsyncResult IControl.BeginInvoke(Delegate b)
        {
            return BeginInvoke(b);
        }

        void IControl.BringToFront()
        {
            BringToFront();
        }

        bool IControl.Contains(Control b)
        {
            return Contains(b);
        }

        Graphics IControl.CreateGraphics()
        {
            return CreateGraphics();
        }

        void IControl.CreateControl()
        {
            CreateControl();
        }

        DragDropEffects IControl.DoDragDrop(object b, DragDropEffects c)
        {
            return DoDragDrop(b, c);
        }

        void IControl.DrawToBitmap(Bitmap b, Rectangle c)
        {
            DrawToBitmap(b, c);
        }

        Form IControl.FindForm()
        {
            return FindForm();
        }

        bool IControl.Focus()
        {
            return Focus();
        }

        Control IControl.GetChildAtPoint(Point b, GetChildAtPointSkip c)
        {
            return GetChildAtPoint(b, c);
        }

        Control IControl.GetChildAtPoint(Point b)
        {
            return GetChildAtPoint(b);
        }

        IContainerControl IControl.GetContainerControl()
        {
            return GetContainerControl();
        }

        Control IControl.GetNextControl(Control b, bool c)
        {
            return GetNextControl(b, c);
        }

        void IControl.Hide()
        {
            Hide();
        }

        void IControl.Invalidate(Region b)
        {
            Invalidate(b);
        }

        void IControl.Invalidate(Region b, bool c)
        {
            Invalidate(b, c);
        }

        void IControl.Invalidate()
        {
            Invalidate();
        }

        void IControl.Invalidate(bool b)
        {
            Invalidate(b);
        }

        void IControl.Invalidate(Rectangle b)
        {
            Invalidate(b);
        }

        void IControl.Invalidate(Rectangle b, bool c)
        {
            Invalidate(b, c);
        }

        object IControl.Invoke(Delegate b)
        {
            return Invoke(b);
        }

        void IControl.PerformLayout()
        {
            PerformLayout();
        }

        void IControl.PerformLayout(Control b, string c)
        {
            PerformLayout(b, c);
        }

        Point IControl.PointToClient(Point b)
        {
            return PointToClient(b);
        }

        Point IControl.PointToScreen(Point b)
        {
            return PointToScreen(b);
        }

        Rectangle IControl.RectangleToClient(Rectangle b)
        {
            return RectangleToClient(b);
        }

        Rectangle IControl.RectangleToScreen(Rectangle b)
        {
            return RectangleToScreen(b);
        }

        void IControl.ResumeLayout()
        {
            ResumeLayout();
        }

        void IControl.ResumeLayout(bool b)
        {
            ResumeLayout(b);
        }

        void IControl.Scale(SizeF b)
        {
            Scale(b);
        }

        void IControl.Select()
        {
            Select();
        }

        bool IControl.SelectNextControl(Control b, bool c, bool e, bool f, bool h)
        {
            return SelectNextControl(b, c, e, f, h);
        }

        void IControl.SendToBack()
        {
            SendToBack();
        }

        void IControl.SetBounds(int b, int c, int e, int f)
        {
            SetBounds(b, c, e, f);
        }

        void IControl.SetBounds(int b, int c, int e, int f, BoundsSpecified h)
        {
            SetBounds(b, c, e, f, h);
        }

        void IControl.Show()
        {
            Show();
        }

        void IControl.SuspendLayout()
        {
            SuspendLayout();
        }

        void IControl.Update()
        {
            Update();
        }

        void IControl.ResetImeMode()
        {
            ResetImeMode();
        }

        #endregion

        #region Events

        /// <summary>
        /// Each IControl event below adds and removes handlers on the inherited Control event, so
        /// subscribing through the interface is the same as subscribing on the control itself.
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

        event EventHandler IControl.ParentChanged
        {
            add { ParentChanged += value; }
            remove { ParentChanged -= value; }
        }

        event EventHandler IControl.ImeModeChanged
        {
            add { ImeModeChanged += value; }
            remove { ImeModeChanged -= value; }
        }

        #endregion

        #endregion

        #region IMovableControlParam Members

        /// <summary>
        ///   fonction appelée par le drag&drop pour finaliser les settings du contrôle en mode param,
        ///   création de l'instance MoverResizer etc.
        /// </summary>
        public void AfterDragDrop(bool IsParamMode)
        {
            // A fresh identifier from the API; AfterReadFromCtl calls this method first and then
            // replaces it with the stored name.
            Name = MercatorApi.Api.Ident();
            // Outside param mode the mover and tab-index grip are not created, so moverResizer and
            // tabIndexGrip stay null.
            if (IsParamMode)
            {
                moverResizer = new MoverResizer(this);
                // TabIndexGrip is only created while the shared tabIndexGrips collection exists.
                if (MovableStatic.tabIndexGrips != null)
                {
                    tabIndexGrip = new TabIndexGrip(this);
                }
            }
        }

        /// <summary>
        ///   permet de recréer les settings du contrôle à partir d'ue DataRow
        /// </summary>
        public void AfterReadFromCtl(DataRow dr, bool IsParamMode)
        {
            // Runs first so the mover and grip exist before the name, location and size below are
            // set on the control.
            AfterDragDrop(IsParamMode);
            // Overwrites the identifier that AfterDragDrop just generated with the name saved in
            // the row.
            Name = dr["Nom"].ToString();
            Location = new Point(Convert.ToInt32(dr["Location_X"]), Convert.ToInt32(dr["Location_Y"]));
            Size = new Size(Convert.ToInt32(dr["Size_W"]), Convert.ToInt32(dr["Size_H"]));
            // The anchor string is decoded by the same converter whose FromAnchorStyles produces
            // it in SaveToCtl.
            Anchor = StringConverter.ToAnchorStyles(dr["Anchor_Flags"].ToString());
            TabIndex = Convert.ToInt32(dr["T_Order"]);
            Source = dr["Source"].ToString();
            Niveau = Convert.ToInt32(dr["Niveau"]);
            Niveau2 = Convert.ToInt32(dr["Niveau2"]);
            Dept = dr["Dept"].ToString();
            Dept2 = dr["Dept2"].ToString();
            ObjectType = dr["ObjectType"].ToString();
            ExecScript = Convert.ToBoolean(dr["ExecScript"]);

            // Both spellings are read the same way: font, then ShowAllItems from the Obsolete
            // column; SaveToCtl writes them through separate branches.
            if (ObjectType == "Paragraphe" || ObjectType == "Paragraph")
            {
                string font = dr["Font"].ToString();
                // An empty Font column keeps the control's current font instead of trying to parse
                // an empty description.
                if (font != "")
                {
                    Font = StringConverter.ToFont(font);
                }
                ShowAllItems = Convert.ToBoolean(dr["Obsolete"]);
            }
            else
                if (ObjectType == "Combobox")
                {
                    string font = dr["Font"].ToString();
                    if (font != "")
                    {
                        Font = StringConverter.ToFont(font);
                    }
                    // Splits on '|', the separator SaveToCtl uses with FromStringArray.
                    Items = StringConverter.ToStringArray(dr["FormString"].ToString(), '|');
                }
                else
                    if (ObjectType == "ComboQuery" || ObjectType == "TableaudeDonnées")
                    {
                        // Columns come from FormString for both list types; SaveToCtl writes them
                        // back in the ComboQuery and TableaudeDonnées branches.
                        Columns = Column.ListColumnsFromCtl(dr["FormString"].ToString());
                        string font = dr["Font"].ToString();
                        if (font != "")
                        {
                            Font = StringConverter.ToFont(font);
                        }
                        int i = Convert.ToInt32(dr["Tableau_Spacing"]);
                        // A stored spacing of 0 means unset and falls back to 22; for example a
                        // value of 0 gives RowHeight 22, while 30 gives 30.
                        if (i == 0)
                        {
                            RowHeight = 22;
                        }
                        else
                        {
                            RowHeight = i;
                        }
                    }
                    else
                    {
                        // Every other object type starts with an empty, non-null column list.
                        Columns = new List<Column>();
                    }
            // Read last, after all type-specific settings are in place.
            AfterDone = Convert.ToBoolean(dr["AfterDone"]);
        }

        /// <summary>
        ///   enregistre le contrôle dans la table ctl
        /// </summary>
        public bool SaveToCtl(string Module, string ParentName)

        {
            // Only parameters are built here; the command text and execution are left to
            // MovableStatic.DoSqlCommandSaveToCtl, and the using block disposes the command
            // afterwards.
            using (SqlCommand sq = new SqlCommand())
            {
                // The module name is stored with a leading dot; for module X the parameter holds
                // ".X".
                SqlParameter sqModule = sq.Parameters.AddWithValue("@Module", '.' + Module);
                sq.Parameters.AddWithValue("@Nom", Name);
                sq.Parameters.AddWithValue("@ObjectType", "Object");
                SqlParameter sqLocation_X = sq.Parameters.AddWithValue("@Location_X", Location.X);
                SqlParameter sqLocation_Y = sq.Parameters.AddWithValue("@Location_Y", Location.Y);
                SqlParameter sqSize_W = sq.Parameters.AddWithValue("@Size_W", Size.Width);
                sq.Parameters.AddWithValue("@Size_H", Size.Height);
                SqlParameter sqAnchor_Flags = sq.Parameters.AddWithValue("@Anchor_Flags",
                                                                         StringConverter.FromAnchorStyles(Anchor));
                SqlParameter sqT_Order = sq.Parameters.AddWithValue("@T_Order", TabIndex);
                SqlParameter sqParentName = sq.Parameters.AddWithValue("@ParentName", ParentName);
                SqlParameter sqSource = sq.Parameters.AddWithValue("@Source", Source);
                SqlParameter sqNiveau = sq.Parameters.AddWithValue("@Niveau", Niveau);
                SqlParameter sqNiveau2 = sq.Parameters.AddWithValue("@Niveau2", Niveau2);
                // Dept values are trimmed before saving, so leading and trailing spaces entered in
                // the grid are not stored.
                SqlParameter sqDept = sq.Parameters.AddWithValue("@Dept", Dept.Trim());
                SqlParameter sqDept2 = sq.Parameters.AddWithValue("@Dept2", Dept2.Trim());
                SqlParameter sqOTag = sq.Parameters.AddWithValue("@ObjectType", ObjectType);
                sq.Parameters.AddWithValue("@ExecScript", ExecScript);
                // Data tables save columns, font, row height and, when line data is present,
                // compiled column formulas.
                if (ObjectType == "TableaudeDonnées")
                {
                    SqlParameter sqFormString = sq.Parameters.AddWithValue("@FormString",
                                                                           Column.ListColumnsToCtl(Columns));
                    SqlParameter sqFont = sq.Parameters.AddWithValue("@Font", StringConverter.FromFont(Font));
                    sq.Parameters.AddWithValue("@Tableau_Spacing", RowHeight);
                    SqlParameter sqObsolete = sq.Parameters.AddWithValue("@Obsolete", false);

                    // Formula code is only generated when the shared dtLignes table is set;
                    // otherwise no assembly parameters are added.
                    if (MovableStatic.dtLignes != null)
                    {
                        // The script prologue produced from dtLignes is placed at the top of each
                        // generated formula method.
                        DataTableToScriptRet ret = MercatorApi.Api.DataTableToScript(MovableStatic.dtLignes);
                        StringBuilder sbAssemb = new StringBuilder();
                        StringBuilder sbTexte = new StringBuilder();

                        // Only columns with a non-empty Formula get a method; each method name
                        // ends in the Xsha1 of its formula text, so two columns with the same
                        // formula produce the same name.
                        foreach (Column c in Columns)
                        {
                            if (!string.IsNullOrEmpty(c.Formula))
                            {
                                sbAssemb.AppendFormat("private object Column_formula_{0}(DataColumn dc, int indx)" +
                                                      Environment.NewLine,
                                                      Api.Xsha1(c.Formula),
                                                      (MovableStatic.Form is BillingForm
                                                           ? " ref DataRow dr"
                                                           : " bool isAppend"));
                                sbAssemb.AppendLine("{");
                                sbAssemb.AppendLine("   " + ret.ScriptBegin);
                                // A semicolon is appended unless the formula already ends with one
                                // or contains "return"; for example "a + b" becomes "return a +
                                // b;".
                                sbAssemb.AppendLine("   return " + c.Formula +
                                                    ((c.Formula.EndsWith(";") || c.Formula.Contains("return"))
                                                         ? ""
                                                         : ";"));
                                sbAssemb.AppendLine("}");
                                sbAssemb.AppendLine();
                                // The raw formula text is also collected line by line for the
                                // ColCalc column.
                                sbTexte.AppendLine(c.Formula);
                            }
                        }
                        // With no formula columns the builder stays empty, and nothing is compiled
                        // or added for the assembly.
                        if (sbAssemb.Length > 0)
                        {
                            using (StringReader sr = new StringReader(Resources2.class_column_formula))
                            {
                                string s = sr.ReadToEnd();
                                // The generated methods replace the @formula marker in the class
                                // template from the resources.
                                s = s.Replace("@formula", sbAssemb.ToString());

                                string csErr = "";
                                string csMsg = "";
                                byte[] bytes = new byte[0];

                                // The whole class is compiled by the shared syntax check; csErr
                                // and csMsg receive its messages and bytes receives the assembly.
                                if (
                                    !
                                     PropertyGridCsForm.syntaxCheck(s, true, ref csErr, ref csMsg, ref bytes,
                                                                    PropertyGridCsForm.PropertyGridCsFormEnum.Expression,
                                                                    true))
                                {
                                    // A failed check returns false before DoSqlCommandSaveToCtl
                                    // runs, so nothing is saved for this control.
                                    return false;
                                }

                                // The assembly bytes, class message and a script name built from
                                // the shortened module name plus the control name are saved next
                                // to the plain formula text.
                                sq.Parameters.AddWithValue("@cs_assembly", bytes);
                                sq.Parameters.AddWithValue("@cs_class", csMsg);
                                sq.Parameters.AddWithValue("@script", "RennoRio.Host." + MovableStatic.ShortModuleForAssemblies(Module) + Name);
                                SqlParameter sqColCalc = sq.Parameters.AddWithValue("@ColCalc", sbTexte.ToString());
                            }
                        }
                    }
                }
                else if (ObjectType == "ComboQuery" || ObjectType == "Paragraphe")
                {
                    // Only ComboQuery writes columns here; Paragraphe saves an empty FormString
                    // and a spacing of 0.
                    sq.Parameters.AddWithValue("@FormString",
                                               ObjectType == "ComboQuery" ? Column.ListColumnsToCtl(Columns) : "");
                    sq.Parameters.AddWithValue("@Font", StringConverter.FromFont(Font));
                    SqlParameter sqTableau_Spacing = sq.Parameters.AddWithValue("@Tableau_Spacing", 0);
                    // Obsolete carries ShowAllItems only for Paragraphe; ComboQuery always saves
                    // false.
                    SqlParameter sqObsolete = sq.Parameters.AddWithValue("@Obsolete",
                                                                         ObjectType == "Paragraphe" && ShowAllItems);
                }
                else
                    if (ObjectType == "Paragraph")
                    {
                        // Paragraph saves the same values as Paragraphe but adds no
                        // Tableau_Spacing parameter.
                        sq.Parameters.AddWithValue("@FormString", "");
                        sq.Parameters.AddWithValue("@Font", StringConverter.FromFont(Font));
                        SqlParameter sqObsolete = sq.Parameters.AddWithValue("@Obsolete", ShowAllItems);
                    }
                    else
                        if (ObjectType == "Combobox")
                        {
                            sq.Parameters.AddWithValue("@Font", StringConverter.FromFont(Font));
                            // Items are joined with '|', the separator AfterReadFromCtl splits on.
                            SqlParameter sqFormString = sq.Parameters.AddWithValue("@FormString",
                                                                                   StringConverter.FromStringArray(
                                                                                       Items, '|'));
                            sq.Parameters.AddWithValue("@Obsolete", false);
                        }
                        else
                        {
                            // Any other type saves an empty FormString and Obsolete false, with no
                            // Font or Tableau_Spacing parameter.
                            SqlParameter sqFormString = sq.Parameters.AddWithValue("@FormString", "");
                            SqlParameter sqObsolete = sq.Parameters.AddWithValue("@Obsolete", false);
                        }
                // Added in every branch, after the type-specific parameters.
                SqlParameter sqAfterDone = sq.Parameters.AddWithValue("@AfterDone", AfterDone);

                // The result of the shared save helper becomes this method's result; the only
                // other exit is the false return on a failed formula check.
                return MovableStatic.DoSqlCommandSaveToCtl(sq);
            }
        }

        #endregion
    }
}
