/*
 * Integer input box that binds one of its own properties, by name, to a named column of a
 * BindingSource or DataTable, and exposes the whole control through IControl. Callers first set
 * Source (the column) and BindedProperty (the control property), then call one of the
 * CreateBinding overloads. ClearBinding undoes this: it drops every binding, may reset Value to 0,
 * and disables the box. Both CreateBinding overloads and ClearBinding read the two string fields,
 * so changing them between calls changes what is bound or reset. The rest of the class implements
 * IControl explicitly, with each member forwarding to the inherited member of the same name, so
 * code that holds only an IControl reference can drive the box.
 */
using System;
using System.Data;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.Editors;
using MercatorApi;
using RennoRio.Interfaces;

namespace RennoRio._BaseClasses
{
    /// <summary>
    /// ToolboxItem(false) keeps the control out of the designer toolbox, so instances are created
    /// in code rather than dropped onto forms.
    /// </summary>
    [ToolboxItem(false), DesignerCategory("")]
    public class BindableIntegerInput : IntegerInput, IBindableControl, IControl
    {
        #region field
        /// <summary>
        /// Column name in the bound data source, read and written through Source; it starts as an
        /// empty string until a caller assigns it.
        /// </summary>
        private string _fieldName = "";
        /// <summary>
        /// Name of the control property to bind, read and written through BindedProperty.
        /// ClearBinding compares it against a string fetched by this same pool call to decide
        /// whether to reset Value, so a field left at its initial value and one set elsewhere are
        /// cleared differently.
        /// </summary>
        private string _bindedProperty = StringTable.StringPool.GetString(989755);
        #endregion

        #region constructor
        /// <summary>
        /// Only the increment step is changed here; every other setting keeps the IntegerInput
        /// default.
        /// </summary>
        public BindableIntegerInput() : base()
        {
            // A zero step means any increment or decrement by the step adds 0, so the value does
            // not move that way.
            this.Increment = 0;
        }
        #endregion

        #region properties

        /// <summary>
        /// DefaultValue lets the property grid treat an empty Source as unchanged, and Category
        /// files it under Data.
        /// </summary>
        [DefaultValue(""), Category("Data")]
        [Description("Mercator : field in the bounded DataTable")]
        public string Source
        {
            get { return _fieldName; }
            set { _fieldName = value; }
        }

        /// <summary>
        /// DefaultValue only affects designer display and serialization; the value actually used at
        /// run time is whatever the field initializer fetched.
        /// </summary>
        [DefaultValue("Value"), Category("Data")]
        [Description("Mercator : binded property of this control")]
        public string BindedProperty
        {
            get { return _bindedProperty; }
            set { _bindedProperty = value; }
        }
        #endregion
        #region method

        /// <summary>
        /// Binds BindedProperty to the Source column of a BindingSource and enables the box.
        /// Calling it twice without ClearBinding in between asks WinForms to bind the same property
        /// twice, which the DataBindings collection rejects with an exception.
        /// </summary>
        public void CreateBinding(BindingSource bindingSource)
        {
            // The binding is added only when Api.IsNull returns something other than an empty
            // string for the field name. Otherwise nothing happens, and Enabled keeps its current
            // state, so a box disabled by ClearBinding stays disabled.
            if (Api.IsNull(_fieldName) != "")
            {
                // Formatting is turned off, and OnValidation means the control's value is written
                // back to the column only when the control validates, not on every keystroke or
                // spin.
                Binding _binding = this.DataBindings.Add(_bindedProperty, bindingSource, _fieldName, false, DataSourceUpdateMode.OnValidation);
                // Enabling happens after the binding exists, so the user cannot edit the box while
                // it is still unbound.
                this.Enabled = true;
            }
        }

        /// <summary>
        /// Same as the BindingSource overload, but binds straight to the DataTable. The same
        /// double-binding rule applies.
        /// </summary>
        public void CreateBinding(DataTable dt)
        {
            if (Api.IsNull(_fieldName) != "")
            {
                // Uses the same update mode and formatting setting as the BindingSource overload,
                // so both paths write back only on validation.
                Binding _binding = this.DataBindings.Add(_bindedProperty, dt, _fieldName, false, DataSourceUpdateMode.OnValidation);
                this.Enabled = true;
            }
        }

        /// <summary>
        /// Reverses CreateBinding. The box ends up disabled and unbound whatever state it was in
        /// before.
        /// </summary>
        public void ClearBinding()
        {
            // Clears every binding in DataBindings, not only the one CreateBinding added, so
            // bindings attached elsewhere are lost as well.
            this.DataBindings.Clear();
            // Only when the bound property still equals the pooled string from the field
            // initializer is the displayed value zeroed. If BindedProperty was changed, the last
            // bound value stays visible.
            if (_bindedProperty == StringTable.StringPool.GetString(989755))
            {
                // Runs after Clear, so setting 0 here cannot flow back into the previous data row.
                Value = 0;
            }
            // Disabling happens in every case; only a later CreateBinding call with a usable field
            // name enables the box again.
            this.Enabled = false;
        }
        #endregion

        #region IControl
        /// <summary>
        /// Inside each explicit IControl member, the unqualified name binds to the inherited
        /// Control member, not back to the interface member, so these bodies forward rather than
        /// recurse.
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

        /// <summary>
        /// The getter reads the base-class member explicitly, while the setter assigns through the
        /// unqualified name.
        /// </summary>
        AccessibleRole IControl.AccessibleRole
        {
            get
            {
                return base.AccessibleRole;
            }
            set
            {
                AccessibleRole = value;
            }
        }

        /// <summary>
        /// Read-only through the interface. Bottom is Top plus Height, e.g. Top 10 and Height 20
        /// give 30, and it changes only by moving or resizing.
        /// </summary>
        int IControl.Bottom
        {
            get { return Bottom; }
        }

        /// <summary>
        /// The interface exposes only a setter here. Assigning Bounds moves and resizes in one
        /// step, so Left, Top, Width, Height, Bottom and Right all change together.
        /// </summary>
        Rectangle IControl.Bounds
        {
            set
            {
                Bounds = value;
            }
        }

        bool IControl.CanFocus
        {
            get
            {
                return CanFocus;
            }
        }

        bool IControl.CanSelect
        {
            get
            {
                return CanSelect;
            }
        }

        /// <summary>
        /// Setting Capture to true routes mouse input to this control even when the pointer leaves
        /// it, until it is released.
        /// </summary>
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

        /// <summary>
        /// Bindings created here write back on validation, so this flag affects when the bound
        /// column actually receives the edited number.
        /// </summary>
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

        Rectangle IControl.ClientRectangle
        {
            get
            {
                return ClientRectangle;
            }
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

        /// <summary>
        /// CompanyName and ProductName come from the assembly that defines the control's type, not
        /// from the data it shows.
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
        /// Child collection of this box. Adding to it raises the ControlAdded event forwarded
        /// further down.
        /// </summary>
        Control.ControlCollection IControl.Controls
        {
            get { return Controls; }
        }

        bool IControl.Created
        {
            get { return Created; }
        }

        /// <summary>
        /// IsDisposed becomes true once disposal has finished; Disposing is true only while
        /// disposal is still in progress.
        /// </summary>
        bool IControl.IsDisposed
        {
            get { return IsDisposed; }
        }

        bool IControl.Disposing
        {
            get { return Disposing; }
        }

        /// <summary>
        /// CreateBinding and ClearBinding also write Enabled, so a value set through the interface
        /// can be overwritten by a later call to either of them.
        /// </summary>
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
            get
            {
                return HasChildren;
            }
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

        /// <summary>
        /// False until a window handle exists. BeginInvoke and Invoke below need a handle on this
        /// control or on one of its parents.
        /// </summary>
        bool IControl.IsHandleCreated
        {
            get
            {
                return IsHandleCreated;
            }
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
            get
            {
                return IsMirrored;
            }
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
        /// Setting Parent moves the box into that container's Controls collection; setting null
        /// detaches it from its current parent.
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
            get
            {
                return ProductName;
            }
        }

        string IControl.ProductVersion
        {
            get
            {
                return ProductVersion;
            }
        }

        /// <summary>
        /// True while the window handle is being destroyed and created again, during which
        /// HandleDestroyed and HandleCreated fire in turn.
        /// </summary>
        bool IControl.RecreatingHandle
        {
            get
            {
                return RecreatingHandle;
            }
        }

        /// <summary>
        /// Setting a Region limits both painting and hit-testing to that shape. Assigning null
        /// returns to the plain rectangle.
        /// </summary>
        System.Drawing.Region IControl.Region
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

        System.Drawing.Size IControl.Size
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

        bool IControl.TabStop
        {
            get
            {
                return TabStop;
            }
            set
            {
                TabStop = value;
            }
        }

        /// <summary>
        /// Tag holds any object the caller likes; the control itself never reads it.
        /// </summary>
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

        /// <summary>
        /// Walks up the parent chain to the outermost control. It returns null when the box has no
        /// parent.
        /// </summary>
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

        /// <summary>
        /// This only forwards to the inherited ResetBindings; it does not remove the bindings made
        /// by CreateBinding. ClearBinding does that.
        /// </summary>
        void IControl.ResetBindings()
        {
            ResetBindings();
        }

        /// <summary>
        /// Queues the delegate to run on the thread that owns the handle and returns at once. The
        /// IAsyncResult can be passed to EndInvoke to wait for the result.
        /// </summary>
        IAsyncResult IControl.BeginInvoke(Delegate method)
        {
            return BeginInvoke(method);
        }

        void IControl.BringToFront()
        {
            BringToFront();
        }

        /// <summary>
        /// True when ctl is a child of this box at any depth, not only a direct child.
        /// </summary>
        bool IControl.Contains(Control ctl)
        {
            return Contains(ctl);
        }

        /// <summary>
        /// The caller owns the returned Graphics and must dispose it. Anything drawn with it is
        /// lost at the next repaint.
        /// </summary>
        Graphics IControl.CreateGraphics()
        {
            return CreateGraphics();
        }

        void IControl.CreateControl()
        {
            CreateControl();
        }

        /// <summary>
        /// Blocks until the user drops or cancels, then returns the effect that was actually
        /// applied.
        /// </summary>
        DragDropEffects IControl.DoDragDrop(object data, DragDropEffects allowedEffects)
        {
            return DoDragDrop(data, allowedEffects);
        }

        /// <summary>
        /// Renders the control into the caller's bitmap inside targetBounds. The caller keeps
        /// ownership of the bitmap.
        /// </summary>
        void IControl.DrawToBitmap(Bitmap bitmap, Rectangle targetBounds)
        {
            DrawToBitmap(bitmap, targetBounds);
        }

        /// <summary>
        /// Returns null when the box is not placed on a form, directly or through containers.
        /// </summary>
        Form IControl.FindForm()
        {
            return FindForm();
        }

        /// <summary>
        /// Returns false when the control cannot take focus, e.g. while ClearBinding has left it
        /// disabled.
        /// </summary>
        bool IControl.Focus()
        {
            return Focus();
        }

        /// <summary>
        /// pt is in client coordinates. The result is null when no child lies at that point, and
        /// skipValue can exclude hidden, disabled or transparent children.
        /// </summary>
        Control IControl.GetChildAtPoint(Point pt, GetChildAtPointSkip skipValue)
        {
            return GetChildAtPoint(pt, skipValue);
        }

        Control IControl.GetChildAtPoint(Point pt)
        {
            return GetChildAtPoint(pt);
        }

        IContainerControl IControl.GetContainerControl()
        {
            return GetContainerControl();
        }

        /// <summary>
        /// Follows tab order from ctl, forward or backward, among this control's children.
        /// </summary>
        Control IControl.GetNextControl(Control ctl, bool forward)
        {
            return GetNextControl(ctl, forward);
        }

        void IControl.Hide()
        {
            Hide();
        }

        /// <summary>
        /// The Invalidate overloads only mark an area as needing repaint. The Paint event fires
        /// later, and the bool versions also mark child controls when true.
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

        /// <summary>
        /// Unlike BeginInvoke, this blocks the calling thread until the delegate has run on the UI
        /// thread and returns its result.
        /// </summary>
        object IControl.Invoke(Delegate method)
        {
            return Invoke(method);
        }

        /// <summary>
        /// Layout can be deferred by a SuspendLayout call; PerformLayout forces it to run now, and
        /// the two-argument form names what changed.
        /// </summary>
        void IControl.PerformLayout()
        {
            PerformLayout();
        }

        void IControl.PerformLayout(Control affectedControl, string affectedProperty)
        {
            PerformLayout(affectedControl, affectedProperty);
        }

        /// <summary>
        /// The point conversions below shift by the control's screen position. For a box whose
        /// client origin is at screen (100, 50), screen (110, 60) becomes client (10, 10).
        /// </summary>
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
        /// Each ResumeLayout should match an earlier SuspendLayout call; the bool form controls
        /// whether pending layout runs right away.
        /// </summary>
        void IControl.ResumeLayout()
        {
            ResumeLayout();
        }

        void IControl.ResumeLayout(bool performLayout)
        {
            ResumeLayout(performLayout);
        }

        /// <summary>
        /// Multiplies size and location by the ratio, e.g. (2, 2) doubles the width and height.
        /// </summary>
        void IControl.Scale(SizeF ratio)
        {
            Scale(ratio);
        }

        void IControl.Select()
        {
            Select();
        }

        /// <summary>
        /// Returns true when a control was actually activated. wrap lets the search continue from
        /// the first control after the last one.
        /// </summary>
        bool IControl.SelectNextControl(Control ctl, bool forward, bool tabStopOnly, bool nested, bool wrap)
        {
            return SelectNextControl(ctl, forward, tabStopOnly, nested, wrap);
        }

        void IControl.SendToBack()
        {
            SendToBack();
        }

        void IControl.SetBounds(int x, int y, int width, int height)
        {
            SetBounds(x, y, width, height);
        }

        /// <summary>
        /// Only the parts named in specified are applied. For example, BoundsSpecified.Width
        /// changes the width and ignores x, y and height.
        /// </summary>
        void IControl.SetBounds(int x, int y, int width, int height, BoundsSpecified specified)
        {
            SetBounds(x, y, width, height, specified);
        }

        void IControl.Show()
        {
            Show();
        }

        /// <summary>
        /// Raises the suspend count; layout work waits until ResumeLayout brings it back down.
        /// </summary>
        void IControl.SuspendLayout()
        {
            SuspendLayout();
        }

        void IControl.Update()
        {
            Update();
        }

        /// <summary>
        /// Each event accessor adds or removes the handler on the inherited event itself, so
        /// handlers attached through IControl or directly share one list. A handler has to be
        /// removed with the same delegate instance it was added with, through either route.
        /// </summary>
        event EventHandler IControl.AutoSizeChanged
        {
            add
            {
                AutoSizeChanged += value;
            }

            remove
            {
                AutoSizeChanged -= value;
            }
        }

        event EventHandler IControl.BackColorChanged
        {
            add
            {
                BackColorChanged += value;
            }

            remove
            {
                BackColorChanged -= value;
            }
        }

        event EventHandler IControl.BackgroundImageChanged
        {
            add
            {
                BackgroundImageChanged += value;
            }

            remove
            {
                BackgroundImageChanged -= value;
            }
        }

        event EventHandler IControl.BackgroundImageLayoutChanged
        {
            add
            {
                BackgroundImageLayoutChanged += value;
            }

            remove
            {
                BackgroundImageLayoutChanged -= value;
            }
        }

        event EventHandler IControl.BindingContextChanged
        {
            add
            {
                BindingContextChanged += value;
            }

            remove
            {
                BindingContextChanged -= value;
            }
        }

        event EventHandler IControl.CausesValidationChanged
        {
            add
            {
                CausesValidationChanged += value;
            }

            remove
            {
                CausesValidationChanged -= value;
            }
        }

        event EventHandler IControl.ClientSizeChanged
        {
            add
            {
                ClientSizeChanged += value;
            }

            remove
            {
                ClientSizeChanged -= value;
            }
        }

        event EventHandler IControl.ContextMenuChanged
        {
            add
            {
                ContextMenuChanged += value;
            }

            remove
            {
                ContextMenuChanged -= value;
            }
        }

        event EventHandler IControl.ContextMenuStripChanged
        {
            add
            {
                ContextMenuStripChanged += value;
            }

            remove
            {
                ContextMenuStripChanged -= value;
            }
        }

        event EventHandler IControl.CursorChanged
        {
            add
            {
                CursorChanged += value;
            }

            remove
            {
                CursorChanged -= value;
            }
        }

        event EventHandler IControl.DockChanged
        {
            add
            {
                DockChanged += value;
            }

            remove
            {
                DockChanged -= value;
            }
        }

        /// <summary>
        /// Fires when CreateBinding or ClearBinding toggles Enabled, as well as on direct changes.
        /// </summary>
        event EventHandler IControl.EnabledChanged
        {
            add
            {
                EnabledChanged += value;
            }

            remove
            {
                EnabledChanged -= value;
            }
        }

        event EventHandler IControl.FontChanged
        {
            add
            {
                FontChanged += value;
            }

            remove
            {
                FontChanged -= value;
            }
        }

        event EventHandler IControl.ForeColorChanged
        {
            add
            {
                ForeColorChanged += value;
            }

            remove
            {
                ForeColorChanged -= value;
            }
        }

        event EventHandler IControl.LocationChanged
        {
            add
            {
                LocationChanged += value;
            }

            remove
            {
                LocationChanged -= value;
            }
        }

        event EventHandler IControl.MarginChanged
        {
            add
            {
                MarginChanged += value;
            }

            remove
            {
                MarginChanged -= value;
            }
        }

        event EventHandler IControl.RegionChanged
        {
            add
            {
                RegionChanged += value;
            }

            remove
            {
                RegionChanged -= value;
            }
        }

        event EventHandler IControl.RightToLeftChanged
        {
            add
            {
                RightToLeftChanged += value;
            }

            remove
            {
                RightToLeftChanged -= value;
            }
        }

        event EventHandler IControl.SizeChanged
        {
            add
            {
                SizeChanged += value;
            }

            remove
            {
                SizeChanged -= value;
            }
        }

        event EventHandler IControl.TabIndexChanged
        {
            add
            {
                TabIndexChanged += value;
            }

            remove
            {
                TabIndexChanged -= value;
            }
        }

        event EventHandler IControl.TabStopChanged
        {
            add
            {
                TabStopChanged += value;
            }

            remove
            {
                TabStopChanged -= value;
            }
        }

        /// <summary>
        /// Tracks the control's Text. Whether it fires on spin or typing depends on IntegerInput,
        /// not on this class.
        /// </summary>
        event EventHandler IControl.TextChanged
        {
            add
            {
                TextChanged += value;
            }

            remove
            {
                TextChanged -= value;
            }
        }

        event EventHandler IControl.VisibleChanged
        {
            add
            {
                VisibleChanged += value;
            }

            remove
            {
                VisibleChanged -= value;
            }
        }

        event EventHandler IControl.Click
        {
            add
            {
                Click += value;
            }

            remove
            {
                Click -= value;
            }
        }

        /// <summary>
        /// Fires for additions to the Controls collection returned above; ControlRemoved fires for
        /// removals.
        /// </summary>
        event ControlEventHandler IControl.ControlAdded
        {
            add
            {
                ControlAdded += value;
            }

            remove
            {
                ControlAdded -= value;
            }
        }

        event ControlEventHandler IControl.ControlRemoved
        {
            add
            {
                ControlRemoved += value;
            }

            remove
            {
                ControlRemoved -= value;
            }
        }

        /// <summary>
        /// The three drag events receive DragEventArgs, and only a drop permitted by the Effect set
        /// during DragEnter or DragOver reaches DragDrop.
        /// </summary>
        event DragEventHandler IControl.DragDrop
        {
            add
            {
                DragDrop += value;
            }

            remove
            {
                DragDrop -= value;
            }
        }

        event DragEventHandler IControl.DragEnter
        {
            add
            {
                DragEnter += value;
            }

            remove
            {
                DragEnter -= value;
            }
        }

        event DragEventHandler IControl.DragOver
        {
            add
            {
                DragOver += value;
            }

            remove
            {
                DragOver -= value;
            }
        }

        event EventHandler IControl.DragLeave
        {
            add
            {
                DragLeave += value;
            }

            remove
            {
                DragLeave -= value;
            }
        }

        /// <summary>
        /// Raised on the drag source during DoDragDrop, so handlers can change the cursor.
        /// </summary>
        event GiveFeedbackEventHandler IControl.GiveFeedback
        {
            add
            {
                GiveFeedback += value;
            }

            remove
            {
                GiveFeedback -= value;
            }
        }

        /// <summary>
        /// This can fire more than once over the control's lifetime when the handle is recreated;
        /// the RecreatingHandle member above reports that phase.
        /// </summary>
        event EventHandler IControl.HandleCreated
        {
            add
            {
                HandleCreated += value;
            }

            remove
            {
                HandleCreated -= value;
            }
        }

        event EventHandler IControl.HandleDestroyed
        {
            add
            {
                HandleDestroyed += value;
            }

            remove
            {
                HandleDestroyed -= value;
            }
        }

        event HelpEventHandler IControl.HelpRequested
        {
            add
            {
                HelpRequested += value;
            }

            remove
            {
                HelpRequested -= value;
            }
        }

        /// <summary>
        /// Raised by the Invalidate overloads above, before the matching Paint event.
        /// </summary>
        event InvalidateEventHandler IControl.Invalidated
        {
            add
            {
                Invalidated += value;
            }

            remove
            {
                Invalidated -= value;
            }
        }

        event EventHandler IControl.PaddingChanged
        {
            add
            {
                PaddingChanged += value;
            }

            remove
            {
                PaddingChanged -= value;
            }
        }

        /// <summary>
        /// The Graphics in PaintEventArgs belongs to the framework and must not be disposed by
        /// handlers, unlike the one returned by CreateGraphics.
        /// </summary>
        event PaintEventHandler IControl.Paint
        {
            add
            {
                Paint += value;
            }

            remove
            {
                Paint -= value;
            }
        }

        event QueryContinueDragEventHandler IControl.QueryContinueDrag
        {
            add
            {
                QueryContinueDrag += value;
            }

            remove
            {
                QueryContinueDrag -= value;
            }
        }

        event QueryAccessibilityHelpEventHandler IControl.QueryAccessibilityHelp
        {
            add
            {
                QueryAccessibilityHelp += value;
            }

            remove
            {
                QueryAccessibilityHelp -= value;
            }
        }

        event EventHandler IControl.DoubleClick
        {
            add
            {
                DoubleClick += value;
            }

            remove
            {
                DoubleClick -= value;
            }
        }

        event EventHandler IControl.Enter
        {
            add
            {
                Enter += value;
            }

            remove
            {
                Enter -= value;
            }
        }

        event EventHandler IControl.GotFocus
        {
            add
            {
                GotFocus += value;
            }

            remove
            {
                GotFocus -= value;
            }
        }

        /// <summary>
        /// KeyDown and KeyUp report keys; KeyPress handlers can set Handled to stop a character
        /// from reaching the input box.
        /// </summary>
        event KeyEventHandler IControl.KeyDown
        {
            add
            {
                KeyDown += value;
            }

            remove
            {
                KeyDown -= value;
            }
        }

        event KeyPressEventHandler IControl.KeyPress
        {
            add
            {
                KeyPress += value;
            }

            remove
            {
                KeyPress -= value;
            }
        }

        event KeyEventHandler IControl.KeyUp
        {
            add
            {
                KeyUp += value;
            }

            remove
            {
                KeyUp -= value;
            }
        }

        event LayoutEventHandler IControl.Layout
        {
            add
            {
                Layout += value;
            }

            remove
            {
                Layout -= value;
            }
        }

        event EventHandler IControl.Leave
        {
            add
            {
                Leave += value;
            }

            remove
            {
                Leave -= value;
            }
        }

        event EventHandler IControl.LostFocus
        {
            add
            {
                LostFocus += value;
            }

            remove
            {
                LostFocus -= value;
            }
        }

        /// <summary>
        /// MouseClick and the other mouse events report positions in client coordinates.
        /// </summary>
        event MouseEventHandler IControl.MouseClick
        {
            add
            {
                MouseClick += value;
            }

            remove
            {
                MouseClick -= value;
            }
        }

        event MouseEventHandler IControl.MouseDoubleClick
        {
            add
            {
                MouseDoubleClick += value;
            }

            remove
            {
                MouseDoubleClick -= value;
            }
        }

        event EventHandler IControl.MouseCaptureChanged
        {
            add
            {
                MouseCaptureChanged += value;
            }

            remove
            {
                MouseCaptureChanged -= value;
            }
        }

        event MouseEventHandler IControl.MouseDown
        {
            add
            {
                MouseDown += value;
            }

            remove
            {
                MouseDown -= value;
            }
        }

        event EventHandler IControl.MouseEnter
        {
            add
            {
                MouseEnter += value;
            }

            remove
            {
                MouseEnter -= value;
            }
        }

        event EventHandler IControl.MouseLeave
        {
            add
            {
                MouseLeave += value;
            }

            remove
            {
                MouseLeave -= value;
            }
        }

        event EventHandler IControl.MouseHover
        {
            add
            {
                MouseHover += value;
            }

            remove
            {
                MouseHover -= value;
            }
        }

        event MouseEventHandler IControl.MouseMove
        {
            add
            {
                MouseMove += value;
            }

            remove
            {
                MouseMove -= value;
            }
        }

        event MouseEventHandler IControl.MouseUp
        {
            add
            {
                MouseUp += value;
            }

            remove
            {
                MouseUp -= value;
            }
        }

        event MouseEventHandler IControl.MouseWheel
        {
            add
            {
                MouseWheel += value;
            }

            remove
            {
                MouseWheel -= value;
            }
        }

        event EventHandler IControl.Move
        {
            add
            {
                Move += value;
            }

            remove
            {
                Move -= value;
            }
        }

        event EventHandler IControl.Resize
        {
            add
            {
                Resize += value;
            }

            remove
            {
                Resize -= value;
            }
        }

        event UICuesEventHandler IControl.ChangeUICues
        {
            add
            {
                ChangeUICues += value;
            }

            remove
            {
                ChangeUICues -= value;
            }
        }

        event EventHandler IControl.StyleChanged
        {
            add
            {
                StyleChanged += value;
            }

            remove
            {
                StyleChanged -= value;
            }
        }

        event EventHandler IControl.SystemColorsChanged
        {
            add
            {
                SystemColorsChanged += value;
            }

            remove
            {
                SystemColorsChanged -= value;
            }
        }

        /// <summary>
        /// Bindings created by CreateBinding write to the data source during validation, so
        /// handlers on this event take part in the same pass. Setting Cancel keeps focus in the
        /// box.
        /// </summary>
        event CancelEventHandler IControl.Validating
        {
            add
            {
                Validating += value;
            }

            remove
            {
                Validating -= value;
            }
        }

        /// <summary>
        /// Raised after validation succeeds, by which point an OnValidation binding has already had
        /// its chance to write the value back.
        /// </summary>
        event EventHandler IControl.Validated
        {
            add
            {
                Validated += value;
            }

            remove
            {
                Validated -= value;
            }
        }

        event EventHandler IControl.ParentChanged
        {
            add
            {
                ParentChanged += value;
            }

            remove
            {
                ParentChanged -= value;
            }
        }

        /// <summary>
        /// Returns ImeMode to its default; ImeModeChanged below reports the change.
        /// </summary>
        void IControl.ResetImeMode()
        {
            ResetImeMode();
        }

        event EventHandler IControl.ImeModeChanged
        {
            add
            {
                ImeModeChanged += value;
            }

            remove
            {
                ImeModeChanged -= value;
            }
        }

        /// <summary>
        /// Read-only through the interface: the size the control's layout logic prefers for its
        /// current content.
        /// </summary>
        Size IControl.PreferredSize
        {
            get { return PreferredSize; }
        }

        Padding IControl.Padding
        {
            get
            {
                return Padding;
            }
            set
            {
                Padding = value;
            }
        }

        /// <summary>
        /// Input method editor mode for text entry, read and written straight through to the
        /// inherited property.
        /// </summary>
        ImeMode IControl.ImeMode
        {
            get
            {
                return ImeMode;
            }
            set
            {
                ImeMode = value;
            }
        }
        #endregion
    }
}
