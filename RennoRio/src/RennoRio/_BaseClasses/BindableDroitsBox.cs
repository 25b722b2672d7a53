/*
 * Lets a form bind one property of the inherited Droits control to a data column, and drive the
 * control through the IControl interface. Source names the column and BindedProperty names the
 * control property, which starts as Value. CreateBinding adds one two-way binding from either a
 * BindingSource or a DataTable and then enables the control. ClearBinding removes all bindings,
 * blanks Value when that is the bound property, and disables the control. Calls are meant to
 * alternate, because a second binding on the same property is rejected by WinForms. Each IControl
 * member is an explicit implementation that forwards to the inherited member of the same name.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Data;
using System.ComponentModel;
using MercatorApi;
using RennoRio.Interfaces;
using Mercator;

namespace RennoRio._BaseClasses
{
    /// <summary>
    /// ToolboxItem(false) keeps the class out of the Visual Studio toolbox. The Data category and
    /// descriptions on the two properties below group them in the designer's property grid.
    /// </summary>
    [global::System.ComponentModel.ToolboxItem(false)]
    [global::System.ComponentModel.DesignerCategory("")]
    public class BindableDroitsBox : Droits , IBindableControl, IControl
    {
        #region IBindableControls
        /// <summary>
        /// Column name used as the data member of every binding this control creates. It passes
        /// through Api.IsNull before use. Changing it after CreateBinding has no effect on a
        /// binding already added, because the Binding keeps the string it was given.
        /// </summary>
        private string _Source = "";
        /// <summary>
        /// Name of the control property the binding drives; WinForms looks it up by name when the
        /// binding is built. Using nameof keeps it in step if Value is renamed, and ClearBinding
        /// compares against the same nameof to decide whether to blank Value.
        /// </summary>
        private string _BindedProperty = nameof(Value);

        public BindableDroitsBox()
            : base()
        {
        }

        /// <summary>
        /// DefaultValue matches the field initializer, so the designer writes Source into a form's
        /// code only when it has been set to something else.
        /// </summary>
        [global::System.ComponentModel.DefaultValue("")]
        [global::System.ComponentModel.Description("Mercator : field in the bounded DataTable")]
        [global::System.ComponentModel.Category("Data")]
        public string Source
        {
            get
            { return _Source; }
            set
            { _Source = value; }
        }

        /// <summary>
        /// This DefaultValue must stay equal to the nameof(Value) initializer. If the two drift
        /// apart, the designer either treats the real starting value as changed or skips writing a
        /// value that was chosen on purpose. A name that is not a bindable property of this control
        /// makes the binding fail.
        /// </summary>
        [global::System.ComponentModel.Description("Mercator : binded property of this control")]
        [global::System.ComponentModel.DefaultValue("Value")]
        [global::System.ComponentModel.Category("Data")]
        public string BindedProperty
        {
            get
            { return _BindedProperty; }
            set
            { _BindedProperty = value; }
        }

        /// <summary>
        /// Binds through a BindingSource, so the column is read from that source's current item and
        /// the control follows its Position. OnPropertyChanged writes each change of the bound
        /// property back at once instead of waiting for validation. Passing false for
        /// formattingEnabled turns off the automatic formatting the Binding would otherwise apply.
        /// </summary>
        public void CreateBinding(BindingSource bindingSource)
        {
            // A binding is attempted only when the Api.IsNull result differs from an empty string.
            // Enabled is set below whether or not a binding was added.
            if (Api.IsNull(_Source) != "")
            {
                // DataBindings rejects a second binding to the same property with an
                // ArgumentException. A rebind on the same BindedProperty must therefore be
                // preceded by ClearBinding.
                this.DataBindings.Add(_BindedProperty, bindingSource, _Source, false, DataSourceUpdateMode.OnPropertyChanged);
            }
            // The control is enabled even when the check above skipped the binding, so it becomes
            // editable without any data behind it.
            this.Enabled = true;
        }

        /// <summary>
        /// Works like the BindingSource overload but binds the DataTable directly. The current row
        /// then comes from the CurrencyManager that the control's BindingContext keeps for that
        /// table. Controls sharing that BindingContext and table move together, but they do not
        /// follow the Position of a separate BindingSource wrapped around the same table.
        /// </summary>
        public void CreateBinding(DataTable dt)
        {
            if (Api.IsNull(_Source) != "")
            {
                // Built and then added, with the same arguments and the same update mode as the
                // other overload. The duplicate-property rule applies here too.
                Binding BindControl = new Binding(_BindedProperty, dt, _Source, false, DataSourceUpdateMode.OnPropertyChanged);
                this.DataBindings.Add(BindControl);
            }
            this.Enabled = true;
        }

        /// <summary>
        /// Undoes CreateBinding, but removes every binding on the control, including any not added
        /// by CreateBinding. Called with nothing bound, it still blanks Value and disables the
        /// control.
        /// </summary>
        public void ClearBinding()
        {
            // Bindings are cleared before Value is blanked. In the other order, with
            // OnPropertyChanged updating, the empty string could be written into the current row's
            // column.
            this.DataBindings.Clear();

            // Only the default Value property is reset. When BindedProperty names another
            // property, that property keeps its last bound value after the bindings are gone.
            if (_BindedProperty == nameof(Value))
            {
                Value = "";
            }

            // Disabled while unbound, so the user cannot edit the control until CreateBinding runs
            // again and re-enables it.
            this.Enabled = false;
        }
        #endregion

        #region IControl Members

        /// <summary>
        /// Every IControl member from here on is an explicit implementation, reachable only through
        /// an IControl reference. Each calls the inherited member with base., which runs the Droits
        /// or Control implementation and skips any override declared in this class. If this class
        /// overrides one of those members, IControl callers will not see that override unless the
        /// forwarder is changed.
        /// </summary>
        string IControl.AccessibleDefaultActionDescription
        {
            get
            {
                return base.AccessibleDefaultActionDescription;
            }
            set
            {
                base.AccessibleDefaultActionDescription = value;
            }
        }

        string IControl.AccessibleDescription
        {
            get
            {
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
                return base.AccessibleRole;
            }
            set
            {
                base.AccessibleRole = value;
            }
        }

        /// <summary>
        /// Bottom is Top plus Height in the parent's client coordinates and is read-only. Moving
        /// the control goes through Top, Location or SetBounds instead.
        /// </summary>
        int IControl.Bottom
        {
            get { return base.Bottom; }
        }

        /// <summary>
        /// IControl exposes Bounds write-only, so only
        /// assignment is offered here. Callers read the bounds through Location and Size.
        /// </summary>
        Rectangle IControl.Bounds
        {
            set { base.Bounds = value; }
        }

        /// <summary>
        /// CanFocus and CanSelect need the control and its parents to be visible and enabled. Both
        /// therefore turn false after ClearBinding disables the control.
        /// </summary>
        bool IControl.CanFocus
        {
            get { return base.CanFocus; }
        }

        bool IControl.CanSelect
        {
            get { return base.CanSelect; }
        }

        /// <summary>
        /// Setting Capture to true routes mouse input to this control even outside its bounds,
        /// until it is set false or the system takes capture away. MouseCaptureChanged fires when
        /// capture is lost.
        /// </summary>
        bool IControl.Capture
        {
            get
            {
                return base.Capture;
            }
            set
            {
                base.Capture = value;
            }
        }

        /// <summary>
        /// When a control that takes focus has CausesValidation false, the control losing focus
        /// skips its Validating and Validated events.
        /// </summary>
        bool IControl.CausesValidation
        {
            get
            {
                return base.CausesValidation;
            }
            set
            {
                base.CausesValidation = value;
            }
        }

        /// <summary>
        /// ClientRectangle always starts at 0,0 and excludes borders and scroll bars, so it can be
        /// smaller than Size.
        /// </summary>
        Rectangle IControl.ClientRectangle
        {
            get { return base.ClientRectangle; }
        }

        /// <summary>
        /// Setting ClientSize resizes the whole control so that its inner area reaches the given
        /// size.
        /// </summary>
        Size IControl.ClientSize
        {
            get
            {
                return base.ClientSize;
            }
            set
            {
                base.ClientSize = value;
            }
        }

        /// <summary>
        /// CompanyName, ProductName and ProductVersion are read from the version information of the
        /// assembly that defines the control's runtime type.
        /// </summary>
        string IControl.CompanyName
        {
            get { return base.CompanyName; }
        }

        bool IControl.ContainsFocus
        {
            get { return base.ContainsFocus; }
        }

        /// <summary>
        /// This is the live child collection, not a copy. Adding or removing through it changes the
        /// control's children and raises ControlAdded and ControlRemoved.
        /// </summary>
        Control.ControlCollection IControl.Controls
        {
            get { return base.Controls; }
        }

        bool IControl.Created
        {
            get { return base.Created; }
        }

        /// <summary>
        /// IsDisposed stays true once disposal is done, while Disposing is true only during
        /// Dispose. Calls that need a window handle fail once either is set.
        /// </summary>
        bool IControl.IsDisposed
        {
            get { return base.IsDisposed; }
        }

        bool IControl.Disposing
        {
            get { return base.Disposing; }
        }

        /// <summary>
        /// This is the same Enabled that CreateBinding sets to true and ClearBinding sets to false.
        /// Enabling the control through IControl while it is unbound makes it editable with no
        /// binding behind it.
        /// </summary>
        bool IControl.Enabled
        {
            get
            {
                return base.Enabled;
            }
            set
            {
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
                base.Height = value;
            }
        }

        /// <summary>
        /// Invoke and BeginInvoke need a window handle on this control or a parent and throw
        /// InvalidOperationException without one. Checking this first avoids that exception.
        /// </summary>
        bool IControl.IsHandleCreated
        {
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
            get { return base.IsMirrored; }
        }

        /// <summary>
        /// Left and Top are in the parent's client coordinates. Setting either moves the control
        /// and raises LocationChanged and Move.
        /// </summary>
        int IControl.Left
        {
            get
            {
                return base.Left;
            }
            set
            {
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
                base.Location = value;
            }
        }

        /// <summary>
        /// Margin is the space layout containers keep outside the control. Padding, further down,
        /// is the space kept inside it.
        /// </summary>
        Padding IControl.Margin
        {
            get
            {
                return base.Margin;
            }
            set
            {
                base.Margin = value;
            }
        }

        /// <summary>
        /// Name is the key that Controls.Find and the string indexers of a ControlCollection match.
        /// It is unrelated to Source and BindedProperty.
        /// </summary>
        string IControl.Name
        {
            get
            {
                return base.Name;
            }
            set
            {
                base.Name = value;
            }
        }

        /// <summary>
        /// Setting Parent adds the control to the new parent's Controls and removes it from the old
        /// one; null detaches it. A control with no BindingContext of its own inherits its
        /// parent's, so a reparent can move a DataTable binding onto another CurrencyManager.
        /// </summary>
        Control IControl.Parent
        {
            get
            {
                return base.Parent;
            }
            set
            {
                base.Parent = value;
            }
        }

        string IControl.ProductName
        {
            get { return base.ProductName; }
        }

        string IControl.ProductVersion
        {
            get { return base.ProductVersion; }
        }

        /// <summary>
        /// True while the handle is being destroyed and rebuilt, for example after a style change.
        /// HandleDestroyed and HandleCreated fire during that time.
        /// </summary>
        bool IControl.RecreatingHandle
        {
            get { return base.RecreatingHandle; }
        }

        /// <summary>
        /// Region clips painting and hit testing to a non-rectangular shape; null restores the full
        /// rectangle.
        /// </summary>
        Region IControl.Region
        {
            get
            {
                return base.Region;
            }
            set
            {
                base.Region = value;
            }
        }

        /// <summary>
        /// Right is Left plus Width; for example, Left 10 and Width 120 give 130.
        /// </summary>
        int IControl.Right
        {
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
                base.Size = value;
            }
        }

        /// <summary>
        /// TabIndex orders the control among its siblings for the Tab key. TabStop false removes it
        /// from that order but leaves it focusable by click or Focus.
        /// </summary>
        int IControl.TabIndex
        {
            get
            {
                return base.TabIndex;
            }
            set
            {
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

        /// <summary>
        /// Tag is an untyped slot that neither the binding code here nor Control reads. Whatever a
        /// caller stores stays there until it is replaced.
        /// </summary>
        object IControl.Tag
        {
            get
            {
                return base.Tag;
            }
            set
            {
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
                base.Top = value;
            }
        }

        /// <summary>
        /// Walks up the Parent chain to the top-level container. It returns null when the control
        /// is not inside a top-level control.
        /// </summary>
        Control IControl.TopLevelControl
        {
            get { return base.TopLevelControl; }
        }

        /// <summary>
        /// Setting UseWaitCursor to true also shows the wait cursor over child controls.
        /// </summary>
        bool IControl.UseWaitCursor
        {
            get
            {
                return base.UseWaitCursor;
            }
            set
            {
                base.UseWaitCursor = value;
            }
        }

        /// <summary>
        /// Reading Visible returns true only when this control and every parent are visible. It can
        /// therefore read false right after being set true, while the form is still hidden.
        /// </summary>
        bool IControl.Visible
        {
            get
            {
                return base.Visible;
            }
            set
            {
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
                base.Width = value;
            }
        }

        /// <summary>
        /// PreferredSize is the size the control's layout logic asks for. It can differ from Size
        /// when AutoSize is off.
        /// </summary>
        Size IControl.PreferredSize
        {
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
                base.Padding = value;
            }
        }

        /// <summary>
        /// ImeMode sets how the input method editor behaves while the control has focus.
        /// ResetImeMode, further down, returns it to its default.
        /// </summary>
        ImeMode IControl.ImeMode
        {
            get
            {
                return base.ImeMode;
            }
            set
            {
                base.ImeMode = value;
            }
        }

        /// <summary>
        /// Goes to the inherited ResetBindings and not to ClearBinding. Through IControl it
        /// therefore neither blanks Value nor disables the control as ClearBinding does.
        /// </summary>
        void IControl.ResetBindings()
        {
            base.ResetBindings();
        }

        /// <summary>
        /// Queues the delegate on the thread that owns the handle and returns at once. The
        /// IAsyncResult can be passed to EndInvoke to wait for the call and get its result.
        /// </summary>
        IAsyncResult IControl.BeginInvoke(Delegate method)
        {
            return base.BeginInvoke(method);
        }

        void IControl.BringToFront()
        {
            base.BringToFront();
        }

        /// <summary>
        /// True for children at any depth below this control, and false for the control itself.
        /// </summary>
        bool IControl.Contains(Control ctl)
        {
            return base.Contains(ctl);
        }

        /// <summary>
        /// The caller owns the returned Graphics and must dispose it. Anything drawn with it is
        /// lost at the next repaint.
        /// </summary>
        Graphics IControl.CreateGraphics()
        {
            return base.CreateGraphics();
        }

        /// <summary>
        /// Creates the handle, and those of visible children, only when the control is visible.
        /// </summary>
        void IControl.CreateControl()
        {
            base.CreateControl();
        }

        /// <summary>
        /// Blocks until the drag ends and returns the effect the drop target applied.
        /// allowedEffects limits which effects the target may choose.
        /// </summary>
        DragDropEffects IControl.DoDragDrop(object data, DragDropEffects allowedEffects)
        {
            return base.DoDragDrop(data, allowedEffects);
        }

        void IControl.DrawToBitmap(Bitmap bitmap, Rectangle targetBounds)
        {
            base.DrawToBitmap(bitmap, targetBounds);
        }

        /// <summary>
        /// Returns null while the control is not placed on any form.
        /// </summary>
        Form IControl.FindForm()
        {
            return base.FindForm();
        }

        /// <summary>
        /// Returns false when focus could not be taken, for example while ClearBinding has left the
        /// control disabled.
        /// </summary>
        bool IControl.Focus()
        {
            return base.Focus();
        }

        /// <summary>
        /// pt is in this control's client coordinates, and the result is null where there is no
        /// child. GetChildAtPointSkip can exclude invisible, disabled or transparent children.
        /// </summary>
        Control IControl.GetChildAtPoint(Point pt, GetChildAtPointSkip skipValue)
        {
            return base.GetChildAtPoint(pt, skipValue);
        }

        Control IControl.GetChildAtPoint(Point pt)
        {
            return base.GetChildAtPoint(pt);
        }

        IContainerControl IControl.GetContainerControl()
        {
            return base.GetContainerControl();
        }

        /// <summary>
        /// Follows tab order among this control's children, starting after ctl; forward false walks
        /// backwards. It returns null past the last child.
        /// </summary>
        Control IControl.GetNextControl(Control ctl, bool forward)
        {
            return base.GetNextControl(ctl, forward);
        }

        void IControl.Hide()
        {
            base.Hide();
        }

        /// <summary>
        /// The Invalidate overloads only mark an area for repainting; painting happens later, or at
        /// once if Update follows. Regions and rectangles are in client coordinates, and
        /// invalidateChildren also marks child controls.
        /// </summary>
        void IControl.Invalidate(Region region)
        {
            base.Invalidate(region);
        }

        void IControl.Invalidate(Region region, bool invalidateChildren)
        {
            base.Invalidate(region, invalidateChildren);
        }

        void IControl.Invalidate()
        {
            base.Invalidate();
        }

        void IControl.Invalidate(bool invalidateChildren)
        {
            base.Invalidate(invalidateChildren);
        }

        void IControl.Invalidate(Rectangle rc)
        {
            base.Invalidate(rc);
        }

        void IControl.Invalidate(Rectangle rc, bool invalidateChildren)
        {
            base.Invalidate(rc, invalidateChildren);
        }

        /// <summary>
        /// Runs the delegate on the handle's thread and waits for it to finish. Called from that
        /// same thread, it runs inline. Called from a thread the UI thread is itself waiting on, it
        /// deadlocks.
        /// </summary>
        object IControl.Invoke(Delegate method)
        {
            return base.Invoke(method);
        }

        /// <summary>
        /// Runs layout now, unless SuspendLayout is in effect. In that case the layout stays
        /// pending until ResumeLayout.
        /// </summary>
        void IControl.PerformLayout()
        {
            base.PerformLayout();
        }

        void IControl.PerformLayout(Control affectedControl, string affectedProperty)
        {
            base.PerformLayout(affectedControl, affectedProperty);
        }

        /// <summary>
        /// Converts between screen and client coordinates. For example, client point 0,0 maps to
        /// the screen position of the client area's top-left corner.
        /// </summary>
        Point IControl.PointToClient(Point p)
        {
            return base.PointToClient(p);
        }

        Point IControl.PointToScreen(Point p)
        {
            return base.PointToScreen(p);
        }

        Rectangle IControl.RectangleToClient(Rectangle r)
        {
            return base.RectangleToClient(r);
        }

        Rectangle IControl.RectangleToScreen(Rectangle r)
        {
            return base.RectangleToScreen(r);
        }

        /// <summary>
        /// Each SuspendLayout must be matched by a ResumeLayout before layout runs again.
        /// ResumeLayout(false) leaves pending layout unperformed.
        /// </summary>
        void IControl.ResumeLayout()
        {
            base.ResumeLayout();
        }

        void IControl.ResumeLayout(bool performLayout)
        {
            base.ResumeLayout(performLayout);
        }

        /// <summary>
        /// Scales size and location by factor for this control and its children. For example, a
        /// factor of 1.5,1.5 turns a 100x20 control into 150x30.
        /// </summary>
        void IControl.Scale(SizeF factor)
        {
            base.Scale(factor);
        }

        void IControl.Select()
        {
            base.Select();
        }

        /// <summary>
        /// Moves focus among this control's children. tabStopOnly skips TabStop false, nested
        /// includes deeper children, and wrap restarts at the first child after the last. Returns
        /// false when nothing was selected.
        /// </summary>
        bool IControl.SelectNextControl(Control ctl, bool forward, bool tabStopOnly, bool nested, bool wrap)
        {
            return base.SelectNextControl(ctl, forward, tabStopOnly, nested, wrap);
        }

        void IControl.SendToBack()
        {
            base.SendToBack();
        }

        /// <summary>
        /// The BoundsSpecified overload applies only the named parts. For example,
        /// BoundsSpecified.Width changes the width and ignores x, y and height.
        /// </summary>
        void IControl.SetBounds(int x, int y, int width, int height)
        {
            base.SetBounds(x, y, width, height);
        }

        void IControl.SetBounds(int x, int y, int width, int height, BoundsSpecified specified)
        {
            base.SetBounds(x, y, width, height, specified);
        }

        void IControl.Show()
        {
            base.Show();
        }

        /// <summary>
        /// Calls nest: two SuspendLayout calls need two ResumeLayout calls before layout runs.
        /// </summary>
        void IControl.SuspendLayout()
        {
            base.SuspendLayout();
        }

        /// <summary>
        /// Paints any invalidated areas now, instead of waiting for the message loop.
        /// </summary>
        void IControl.Update()
        {
            base.Update();
        }

        void IControl.ResetImeMode()
        {
            base.ResetImeMode();
        }

        /// <summary>
        /// Every event below forwards add and remove to the inherited event. Handlers attached
        /// through IControl therefore sit in the control's own list and can be removed through
        /// either IControl or the class. Removal needs an equal delegate, so an inline lambda
        /// cannot be detached later.
        /// </summary>
        event EventHandler IControl.AutoSizeChanged
        {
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

        /// <summary>
        /// Raised when CreateBinding or ClearBinding actually flips Enabled. Assigning the value
        /// Enabled already holds raises nothing.
        /// </summary>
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

        /// <summary>
        /// DragEnter and DragOver handlers set Effect to accept the data. DragDrop follows only
        /// when AllowDrop is true and the last effect was not None.
        /// </summary>
        event DragEventHandler IControl.DragDrop
        {
            add
            {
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

        /// <summary>
        /// Raised on the control that called DoDragDrop, so the drag cursor can be chosen during
        /// the drag.
        /// </summary>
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

        /// <summary>
        /// HandleCreated and HandleDestroyed fire again whenever the handle is recreated. Setup
        /// placed in these handlers can therefore run more than once.
        /// </summary>
        event EventHandler IControl.HandleCreated
        {
            add
            {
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

        /// <summary>
        /// Handlers draw with the Graphics in the event arguments. That Graphics belongs to the
        /// painting code and must not be disposed by a handler.
        /// </summary>
        event PaintEventHandler IControl.Paint
        {
            add
            {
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

        /// <summary>
        /// Key events arrive in the order KeyDown, KeyPress, KeyUp. Setting Handled in KeyPress
        /// stops the control from processing the character.
        /// </summary>
        event KeyEventHandler IControl.KeyDown
        {
            add
            {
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

        /// <summary>
        /// Delta in MouseWheel is a multiple of 120 for each notch on a standard wheel, positive
        /// away from the user.
        /// </summary>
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

        /// <summary>
        /// Setting Cancel to true keeps focus on the control and suppresses Validated.
        /// </summary>
        event CancelEventHandler IControl.Validating
        {
            add
            {
                base.Validating += value;
            }
            remove
            {
                base.Validating -= value;
            }
        }

        /// <summary>
        /// Raised only after a Validating pass that was not cancelled.
        /// </summary>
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

        /// <summary>
        /// A new parent can bring a different inherited BindingContext, which moves a DataTable
        /// binding onto another current row.
        /// </summary>
        event EventHandler IControl.ParentChanged
        {
            add
            {
                base.ParentChanged += value;
            }
            remove
            {
                base.ParentChanged -= value;
            }
        }

        /// <summary>
        /// Raised when ImeMode changes, including through ResetImeMode.
        /// </summary>
        event EventHandler IControl.ImeModeChanged
        {
            add
            {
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
