/*
 * Wraps an hour/minute text box so that one of its properties can be data-bound to a named field
 * and driven through the program's control interfaces. A form sets Source (the data field) and
 * BindedProperty (the control property, "Text" unless changed), then calls one of the
 * CreateBinding overloads, which adds a validation-time binding and enables the box. ClearBinding
 * removes every binding, blanks Text when Text was the bound property, and disables the box. Those
 * two string fields are the only state the class adds. The rest are explicit IControl members that
 * forward each property, method and event to the inherited Control member of the same name.
 */
using System.Windows.Forms;
using System.ComponentModel;
using System.Data;

namespace RennoRio._BaseClasses
{
    /// <summary>
    /// ToolboxItem(false) keeps the class out of the designer toolbox, so it is placed by code or
    /// through a derived class rather than dragged onto a form.
    /// </summary>
    [
    DesignerCategoryAttribute(""),
    ToolboxItem(false)
    ]
    public class BindableHourMinTextBox : HourMinTextBox, RennoRio.Interfaces.IBindableControl
    {
        /// <summary>
        /// Name of the data field passed as the dataMember argument of DataBindings.Add. It starts
        /// empty, and no binding is made while the IsNull check in CreateBinding yields an empty
        /// string for it.
        /// </summary>
        private string sourceValue = "";
        /// <summary>
        /// Name of the control property that receives the bound value, passed as the propertyName
        /// argument of DataBindings.Add. ClearBinding compares it with "Text" as an exact,
        /// case-sensitive string match, so only that spelling leads to the text being reset.
        /// </summary>
        private string bindedPropertyValue = "Text";

        /// <summary>
        /// Data-category designer setting; DefaultValue("") lets the designer skip serializing it
        /// while it is unchanged. The setter stores any value unchecked, and a new value affects
        /// only the next CreateBinding call because existing bindings are not rebuilt.
        /// </summary>
        [
        DefaultValue(""),
        Description("Mercator : field in the bounded DataTable"),
        Category("Data")
        ]
        public string Source
        {
            get { return sourceValue; }
            set { sourceValue = value; }
        }

        /// <summary>
        /// Changing this after CreateBinding leaves the existing binding on the old property, while
        /// ClearBinding checks the new value when it decides whether to blank Text.
        /// </summary>
        [
        Description("Mercator : binded property of this control"),
        DefaultValue("Text"),
        Category("Data")
        ]
        public string BindedProperty
        {
            get { return bindedPropertyValue; }
            set { bindedPropertyValue = value; }
        }

        /// <summary>
        /// Binds through a BindingSource, so the value follows that source's current item.
        /// DataSourceUpdateMode.OnValidation writes an edit back only when the control validates,
        /// not on every keystroke, and formattingEnabled false means no format string or format
        /// provider is applied.
        /// </summary>
        public void CreateBinding(BindingSource bindingSource)
        {
            // When the helper's result for Source is empty, no binding is added, but the control
            // is still enabled below, so the box becomes editable with nothing behind it.
            if (MercatorApi.Api.IsNull(sourceValue) != "")
            {
                // DataBindings.Add throws ArgumentException if BindedProperty is already bound on
                // this control or if Source names no member of the data source. Calling
                // CreateBinding twice without ClearBinding in between therefore fails on the
                // second call.
                Binding b = this.DataBindings.Add(bindedPropertyValue, bindingSource, sourceValue, false, DataSourceUpdateMode.OnValidation);
            }
            // Runs on every call, whether or not a binding was added, and is undone by the disable
            // in ClearBinding.
            this.Enabled = true;
        }

        /// <summary>
        /// Works like the BindingSource overload but binds straight to a DataTable. The current row
        /// then comes from the currency manager that the form's BindingContext keeps for that
        /// table, so controls bound to the same table object on the same form move together.
        /// </summary>
        public void CreateBinding(DataTable dt)
        {
            if (MercatorApi.Api.IsNull(sourceValue) != "")
            {
                // The same ArgumentException rules apply here: an already bound property or a
                // Source that is not a column of dt makes the call throw.
                Binding b = this.DataBindings.Add(bindedPropertyValue, dt, sourceValue, false, DataSourceUpdateMode.OnValidation);
            }
            this.Enabled = true;
        }

        /// <summary>
        /// Undoes CreateBinding; either overload can be called again afterwards without the
        /// duplicate-binding exception.
        /// </summary>
        public void ClearBinding()
        {
            // Clear removes every binding on the control, including any added outside this class,
            // not only the one built from Source.
            this.DataBindings.Clear();
            // Only Text is reset. If BindedProperty named another property, that property keeps
            // the last value it received from the data source after unbinding.
            if (bindedPropertyValue == "Text")
            {
                // Done after the bindings are removed, so this empty text cannot be written back
                // to the data source on a later validation.
                this.Text = "";
            }
            // Disabling leaves the user unable to type into a box with no data behind it; the next
            // CreateBinding call enables it again.
            this.Enabled = false;
        }

        #region IControl Members

        /// <summary>
        /// Explicit interface members are reachable only through an IControl reference. Inside
        /// them, this.AccessibleDefaultActionDescription and the like resolve to the public member
        /// inherited from Control, not back to the interface member, so each accessor forwards once
        /// and does not recurse. Any checks or exceptions come from the inherited Control property.
        /// </summary>
        string RennoRio.Interfaces.IControl.AccessibleDefaultActionDescription
        {
            get { return this.AccessibleDefaultActionDescription; }
            set { this.AccessibleDefaultActionDescription = value; }
        }

        string RennoRio.Interfaces.IControl.AccessibleDescription
        {
            get { return this.AccessibleDescription; }
            set { this.AccessibleDescription = value; }
        }

        string RennoRio.Interfaces.IControl.AccessibleName
        {
            get { return this.AccessibleName; }
            set { this.AccessibleName = value; }
        }

        System.Windows.Forms.AccessibleRole RennoRio.Interfaces.IControl.AccessibleRole
        {
            get { return this.AccessibleRole; }
            set { this.AccessibleRole = value; }
        }

        /// <summary>
        /// Read-only through IControl, like Right below; it equals Top plus Height, so moving or
        /// resizing goes through Top, Height, Location, Size or Bounds.
        /// </summary>
        int RennoRio.Interfaces.IControl.Bottom
        {
            get { return this.Bottom; }
        }

        /// <summary>
        /// Only a setter is provided, so Bounds can be assigned through IControl but not read back;
        /// Location and Size together give the same values. Assigning it moves and resizes in one
        /// step.
        /// </summary>
        System.Drawing.Rectangle  RennoRio.Interfaces.IControl.Bounds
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

        /// <summary>
        /// While Capture is true, mouse input goes to this control even when the pointer leaves it.
        /// </summary>
        bool RennoRio.Interfaces.IControl.Capture
        {
            get { return this.Capture; }
            set { this.Capture = value; }
        }

        bool RennoRio.Interfaces.IControl.CausesValidation
        {
            get { return this.CausesValidation; }
            set { this.CausesValidation = value; }
        }

        System.Drawing.Rectangle RennoRio.Interfaces.IControl.ClientRectangle
        {
            get { return this.ClientRectangle; }
        }

        System.Drawing.Size RennoRio.Interfaces.IControl.ClientSize
        {
            get { return this.ClientSize; }
            set { this.ClientSize = value; }
        }

        string RennoRio.Interfaces.IControl.CompanyName
        {
            get { return this.CompanyName; }
        }

        bool RennoRio.Interfaces.IControl.ContainsFocus
        {
            get { return this.ContainsFocus; }
        }

        /// <summary>
        /// Returns the control's own child collection rather than a copy, so adding or removing
        /// through it changes this control's children.
        /// </summary>
        System.Windows.Forms.Control.ControlCollection RennoRio.Interfaces.IControl.Controls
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

        /// <summary>
        /// CreateBinding and ClearBinding also set Enabled, so a value set here lasts only until
        /// the next binding change.
        /// </summary>
        bool RennoRio.Interfaces.IControl.Enabled
        {
            get { return this.Enabled; }
            set { this.Enabled = value; }
        }
        bool RennoRio.Interfaces.IControl.HasChildren
        {
            get { return this.HasChildren; }
        }

        int RennoRio.Interfaces.IControl.Height
        {
            get { return this.Height; }
            set { this.Height = value; }
        }

        bool RennoRio.Interfaces.IControl.IsHandleCreated
        {
            get { return this.IsHandleCreated; }
        }

        bool RennoRio.Interfaces.IControl.IsAccessible
        {
            get { return this.IsAccessible; }
            set { this.IsAccessible = value; }
        }

        bool RennoRio.Interfaces.IControl.IsMirrored
        {
            get { return this.IsMirrored; }
        }

        int RennoRio.Interfaces.IControl.Left
        {
            get { return this.Left; }
            set { this.Left = value; }
        }

        System.Drawing.Point RennoRio.Interfaces.IControl.Location
        {
            get { return this.Location; }
            set { this.Location = value; }
        }

        System.Windows.Forms.Padding RennoRio.Interfaces.IControl.Margin
        {
            get { return this.Margin; }
            set { this.Margin = value; }
        }

        string RennoRio.Interfaces.IControl.Name
        {
            get { return this.Name; }
            set { this.Name = value; }
        }

        /// <summary>
        /// Setting Parent adds the control to that container's Controls collection and takes it out
        /// of any previous one; null detaches it.
        /// </summary>
        System.Windows.Forms.Control RennoRio.Interfaces.IControl.Parent
        {
            get { return this.Parent; }
            set { this.Parent = value; }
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
            get { return this.Region; }
            set { this.Region = value; }
        }

        int RennoRio.Interfaces.IControl.Right
        {
            get { return this.Right; }
        }

        System.Drawing.Size RennoRio.Interfaces.IControl.Size
        {
            get { return this.Size; }
            set { this.Size = value; }
        }

        int RennoRio.Interfaces.IControl.TabIndex
        {
            get { return this.TabIndex; }
            set { this.TabIndex = value; }
        }

        bool RennoRio.Interfaces.IControl.TabStop
        {
            get { return this.TabStop; }
            set { this.TabStop = value; }
        }

        object RennoRio.Interfaces.IControl.Tag
        {
            get { return this.Tag; }
            set { this.Tag = value; }
        }

        int RennoRio.Interfaces.IControl.Top
        {
            get { return this.Top; }
            set { this.Top = value; }
        }

        System.Windows.Forms.Control RennoRio.Interfaces.IControl.TopLevelControl
        {
            get { return this.TopLevelControl; }
        }

        bool RennoRio.Interfaces.IControl.UseWaitCursor
        {
            get { return this.UseWaitCursor; }
            set { this.UseWaitCursor = value; }
        }

        bool RennoRio.Interfaces.IControl.Visible
        {
            get { return this.Visible; }
            set { this.Visible = value; }
        }

        int RennoRio.Interfaces.IControl.Width
        {
            get { return this.Width; }
            set { this.Width = value; }
        }

        System.Drawing.Size RennoRio.Interfaces.IControl.PreferredSize
        {
            get { return this.PreferredSize; }
        }

        System.Windows.Forms.Padding RennoRio.Interfaces.IControl.Padding
        {
            get { return this.Padding; }
            set { this.Padding = value; }
        }

        System.Windows.Forms.ImeMode RennoRio.Interfaces.IControl.ImeMode
        {
            get { return this.ImeMode; }
            set { this.ImeMode = value; }
        }

        void RennoRio.Interfaces.IControl.ResetBindings()
        {
            this.ResetBindings();
        }

        /// <summary>
        /// BeginInvoke and Invoke run the delegate on the thread that owns the window handle, so
        /// they need a handle on this control or one of its parents, otherwise WinForms throws.
        /// BeginInvoke returns at once with an IAsyncResult, while Invoke waits and returns the
        /// delegate's result.
        /// </summary>
        System.IAsyncResult RennoRio.Interfaces.IControl.BeginInvoke(System.Delegate method)
        {
            return this.BeginInvoke(method);
        }

        void RennoRio.Interfaces.IControl.BringToFront()
        {
            this.BringToFront();
        }

        bool RennoRio.Interfaces.IControl.Contains(System.Windows.Forms.Control ctl)
        {
            return this.Contains(ctl);
        }

        /// <summary>
        /// Uses base rather than this. The class declares no CreateGraphics of its own, so both
        /// reach the same inherited method. The caller owns the returned Graphics and should
        /// dispose it.
        /// </summary>
        System.Drawing.Graphics RennoRio.Interfaces.IControl.CreateGraphics()
        {
            return base.CreateGraphics();
        }

        void RennoRio.Interfaces.IControl.CreateControl()
        {
            this.CreateControl();
        }

        /// <summary>
        /// Starts a drag with data o and allowed effects e. The call blocks until the drag ends and
        /// returns the effect that was actually performed.
        /// </summary>
        System.Windows.Forms.DragDropEffects RennoRio.Interfaces.IControl.DoDragDrop(object o, System.Windows.Forms.DragDropEffects e)
        {
            return this.DoDragDrop(o, e);
        }

        /// <summary>
        /// Renders the control into bitmap o within rectangle e; the bitmap is supplied and kept by
        /// the caller.
        /// </summary>
        void RennoRio.Interfaces.IControl.DrawToBitmap(System.Drawing.Bitmap o, System.Drawing.Rectangle e)
        {
            this.DrawToBitmap(o, e);
        }

        System.Windows.Forms.Form RennoRio.Interfaces.IControl.FindForm()
        {
            return this.FindForm();
        }

        bool RennoRio.Interfaces.IControl.Focus()
        {
            return this.Focus();
        }

        /// <summary>
        /// Point pt is in client coordinates. The skip flags let the lookup ignore invisible,
        /// disabled or transparent children, and the one-argument overload below applies no skip
        /// flags.
        /// </summary>
        Control RennoRio.Interfaces.IControl.GetChildAtPoint(System.Drawing.Point pt, System.Windows.Forms.GetChildAtPointSkip skip)
        {
            return this.GetChildAtPoint(pt, skip);
        }

        Control RennoRio.Interfaces.IControl.GetChildAtPoint(System.Drawing.Point pt)
        {
            return this.GetChildAtPoint(pt);
        }

        System.Windows.Forms.IContainerControl RennoRio.Interfaces.IControl.GetContainerControl()
        {
            return this.GetContainerControl();
        }

        /// <summary>
        /// Walks the tab order from ctl, forward or backward, among this control's descendants, and
        /// returns null when no further control exists.
        /// </summary>
        System.Windows.Forms.Control RennoRio.Interfaces.IControl.GetNextControl(System.Windows.Forms.Control ctl, bool forward)
        {
            return this.GetNextControl(ctl, forward);
        }

        void RennoRio.Interfaces.IControl.Hide()
        {
            this.Hide();
        }

        /// <summary>
        /// The Invalidate overloads mark all or part of the control for repainting, and
        /// invalidateChildren extends that to child controls. The paint itself happens on a later
        /// paint message unless Update is called.
        /// </summary>
        void RennoRio.Interfaces.IControl.Invalidate(System.Drawing.Region region)
        {
            this.Invalidate(region);
        }

        void RennoRio.Interfaces.IControl.Invalidate(System.Drawing.Region region, bool invalidateChildren)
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

        void RennoRio.Interfaces.IControl.Invalidate(System.Drawing.Rectangle rc)
        {
            this.Invalidate(rc);
        }
        void RennoRio.Interfaces.IControl.Invalidate(System.Drawing.Rectangle rc, bool invalidateChildren)
        {
            this.Invalidate(rc, invalidateChildren);
        }

        object RennoRio.Interfaces.IControl.Invoke(System.Delegate method)
        {
            return this.Invoke(method);
        }

        /// <summary>
        /// Forces a layout pass now. The two-argument form below passes the affected control and
        /// property name into the Layout event arguments.
        /// </summary>
        void RennoRio.Interfaces.IControl.PerformLayout()
        {
            this.PerformLayout();
        }

        void RennoRio.Interfaces.IControl.PerformLayout(System.Windows.Forms.Control affectedControl, string affectedProperty)
        {
            this.PerformLayout(affectedControl, affectedProperty);
        }

        System.Drawing.Point RennoRio.Interfaces.IControl.PointToClient(System.Drawing.Point p)
        {
            return this.PointToClient(p);
        }

        System.Drawing.Point RennoRio.Interfaces.IControl.PointToScreen(System.Drawing.Point p)
        {
            return this.PointToScreen(p);
        }

        System.Drawing.Rectangle RennoRio.Interfaces.IControl.RectangleToClient(System.Drawing.Rectangle r)
        {
            return this.RectangleToClient(r);
        }

        System.Drawing.Rectangle RennoRio.Interfaces.IControl.RectangleToScreen(System.Drawing.Rectangle r)
        {
            return this.RectangleToScreen(r);
        }

        /// <summary>
        /// ResumeLayout() behaves like ResumeLayout(true) and applies pending layout. Suspensions
        /// are counted, so each call must match an earlier SuspendLayout.
        /// </summary>
        void RennoRio.Interfaces.IControl.ResumeLayout()
        {
            this.ResumeLayout();
        }

        void RennoRio.Interfaces.IControl.ResumeLayout(bool performLayout)
        {
            this.ResumeLayout(performLayout);
        }

        void RennoRio.Interfaces.IControl.Scale(System.Drawing.SizeF factor)
        {
            this.Scale(factor);
        }

        /// <summary>
        /// Select and the forwards below omit this; unqualified lookup still finds the inherited
        /// Control methods, exactly as the this-qualified forwards above do.
        /// </summary>
        void RennoRio.Interfaces.IControl.Select()
        {
            Select();
        }

        /// <summary>
        /// Moves focus to the next control after ctl. tabStopOnly skips controls whose TabStop is
        /// false, nested includes descendants, and wrap restarts from the first control after the
        /// last one. Returns false when nothing was selected.
        /// </summary>
        bool RennoRio.Interfaces.IControl.SelectNextControl(System.Windows.Forms.Control ctl, bool forward, bool tabStopOnly, bool nested, bool wrap)
        {
            return SelectNextControl(ctl, forward, tabStopOnly, nested, wrap);
        }

        void RennoRio.Interfaces.IControl.SendToBack()
        {
            SendToBack();
        }

        void RennoRio.Interfaces.IControl.SetBounds(int x, int y, int width, int height)
        {
            SetBounds(x, y, width, height);
        }

        /// <summary>
        /// With BoundsSpecified, only the named parts are applied and the other arguments are
        /// ignored; for example, BoundsSpecified.Width changes just the width.
        /// </summary>
        void RennoRio.Interfaces.IControl.SetBounds(int x, int y, int width, int height, System.Windows.Forms.BoundsSpecified specified)
        {
            SetBounds(x, y, width, height, specified);
        }

        void RennoRio.Interfaces.IControl.Show()
        {
            Show();
        }

        /// <summary>
        /// Must be matched by one of the ResumeLayout forwards above, or layout stays suspended and
        /// size or position changes are not laid out.
        /// </summary>
        void RennoRio.Interfaces.IControl.SuspendLayout()
        {
            SuspendLayout();
        }

        /// <summary>
        /// Paints any invalidated area immediately instead of waiting for the message loop.
        /// </summary>
        void RennoRio.Interfaces.IControl.Update()
        {
            Update();
        }

        void RennoRio.Interfaces.IControl.ResetImeMode()
        {
            ResetImeMode();
        }
        #endregion

        #region IControl Events
        /// <summary>
        /// Each accessor adds or removes the handler on the inherited Control event. A handler
        /// subscribed through IControl therefore joins the same list as one subscribed directly,
        /// and either path can remove it given the same delegate instance.
        /// </summary>
        event System.EventHandler RennoRio.Interfaces.IControl.AutoSizeChanged
        {
            add { base.AutoSizeChanged += value; }
            remove { base.AutoSizeChanged -= value; }
        }
        event System.EventHandler RennoRio.Interfaces.IControl.BackColorChanged
        {
            add { base.BackColorChanged += value; }
            remove { base.BackColorChanged -= value; }
        }

        event System.EventHandler RennoRio.Interfaces.IControl.BackgroundImageChanged
        {
            add { base.BackgroundImageChanged += value; }
            remove { base.BackgroundImageChanged -= value; }
        }

        event System.EventHandler RennoRio.Interfaces.IControl.BackgroundImageLayoutChanged
        {
            add { base.BackgroundImageLayoutChanged += value; }
            remove { base.BackgroundImageLayoutChanged -= value; }
        }

        event System.EventHandler RennoRio.Interfaces.IControl.BindingContextChanged
        {
            add { base.BindingContextChanged += value; }
            remove { base.BindingContextChanged -= value; }
        }

        event System.EventHandler RennoRio.Interfaces.IControl.CausesValidationChanged
        {
            add { base.CausesValidationChanged += value; }
            remove { base.CausesValidationChanged -= value; }
        }

        event System.EventHandler RennoRio.Interfaces.IControl.ClientSizeChanged
        {
            add { base.ClientSizeChanged += value; }
            remove { base.ClientSizeChanged -= value; }
        }

        event System.EventHandler RennoRio.Interfaces.IControl.ContextMenuChanged
        {
            add { base.ContextMenuChanged += value; }
            remove { base.ContextMenuChanged -= value; }
        }

        event System.EventHandler RennoRio.Interfaces.IControl.ContextMenuStripChanged
        {
            add { base.ContextMenuStripChanged += value; }
            remove { base.ContextMenuStripChanged -= value; }
        }

        event System.EventHandler RennoRio.Interfaces.IControl.CursorChanged
        {
            add { base.CursorChanged += value; }
            remove { base.CursorChanged -= value; }
        }

        event System.EventHandler RennoRio.Interfaces.IControl.DockChanged
        {
            add { base.DockChanged += value; }
            remove { base.DockChanged -= value; }
        }

        /// <summary>
        /// Also raised by CreateBinding and ClearBinding whenever they actually change Enabled.
        /// </summary>
        event System.EventHandler RennoRio.Interfaces.IControl.EnabledChanged
        {
            add { base.EnabledChanged += value; }
            remove { base.EnabledChanged -= value; }
        }

        event System.EventHandler RennoRio.Interfaces.IControl.FontChanged
        {
            add { base.FontChanged += value; }
            remove { base.FontChanged -= value; }
        }

        event System.EventHandler RennoRio.Interfaces.IControl.ForeColorChanged
        {
            add { base.ForeColorChanged += value; }
            remove { base.ForeColorChanged -= value; }
        }

        event System.EventHandler RennoRio.Interfaces.IControl.LocationChanged
        {
            add { base.LocationChanged += value; }
            remove { base.LocationChanged -= value; }
        }

        event System.EventHandler RennoRio.Interfaces.IControl.MarginChanged
        {
            add { base.MarginChanged += value; }
            remove { base.MarginChanged -= value; }
        }

        event System.EventHandler RennoRio.Interfaces.IControl.RegionChanged
        {
            add { base.RegionChanged += value; }
            remove { base.RegionChanged -= value; }
        }

        event System.EventHandler RennoRio.Interfaces.IControl.RightToLeftChanged
        {
            add { base.RightToLeftChanged += value; }
            remove { base.RightToLeftChanged -= value; }
        }

        event System.EventHandler RennoRio.Interfaces.IControl.SizeChanged
        {
            add { base.SizeChanged += value; }
            remove { base.SizeChanged -= value; }
        }

        event System.EventHandler RennoRio.Interfaces.IControl.TabIndexChanged
        {
            add { base.TabIndexChanged += value; }
            remove { base.TabIndexChanged -= value; }
        }

        event System.EventHandler RennoRio.Interfaces.IControl.TabStopChanged
        {
            add { base.TabStopChanged += value; }
            remove { base.TabStopChanged -= value; }
        }

        /// <summary>
        /// Also raised when ClearBinding blanks Text and when a binding on Text pushes a new value
        /// from the data source.
        /// </summary>
        event System.EventHandler RennoRio.Interfaces.IControl.TextChanged
        {
            add { base.TextChanged += value; }
            remove { base.TextChanged -= value; }
        }

        event System.EventHandler RennoRio.Interfaces.IControl.VisibleChanged
        {
            add { base.VisibleChanged += value; }
            remove { base.VisibleChanged -= value; }
        }

        event System.EventHandler RennoRio.Interfaces.IControl.Click
        {
            add { base.Click += value; }
            remove { base.Click -= value; }
        }

        event System.Windows.Forms.ControlEventHandler RennoRio.Interfaces.IControl.ControlAdded
        {
            add { base.ControlAdded += value; }
            remove { base.ControlAdded -= value; }
        }

        event System.Windows.Forms.ControlEventHandler RennoRio.Interfaces.IControl.ControlRemoved
        {
            add { base.ControlRemoved += value; }
            remove { base.ControlRemoved -= value; }
        }

        event System.Windows.Forms.DragEventHandler RennoRio.Interfaces.IControl.DragDrop
        {
            add { base.DragDrop += value; }
            remove { base.DragDrop -= value; }
        }

        event System.Windows.Forms.DragEventHandler RennoRio.Interfaces.IControl.DragEnter
        {
            add { base.DragEnter += value; }
            remove { base.DragEnter -= value; }
        }

        event System.Windows.Forms.DragEventHandler RennoRio.Interfaces.IControl.DragOver
        {
            add { base.DragOver += value; }
            remove { base.DragOver -= value; }
        }

        event System.EventHandler RennoRio.Interfaces.IControl.DragLeave
        {
            add { base.DragLeave += value; }
            remove { base.DragLeave -= value; }
        }

        event System.Windows.Forms.GiveFeedbackEventHandler RennoRio.Interfaces.IControl.GiveFeedback
        {
            add { base.GiveFeedback += value; }
            remove { base.GiveFeedback -= value; }
        }

        event System.EventHandler RennoRio.Interfaces.IControl.HandleCreated
        {
            add { base.HandleCreated += value; }
            remove { base.HandleCreated -= value; }
        }

        event System.EventHandler RennoRio.Interfaces.IControl.HandleDestroyed
        {
            add { base.HandleDestroyed += value; }
            remove { base.HandleDestroyed -= value; }
        }

        event System.Windows.Forms.HelpEventHandler RennoRio.Interfaces.IControl.HelpRequested
        {
            add { base.HelpRequested += value; }
            remove { base.HelpRequested -= value; }
        }

        event System.Windows.Forms.InvalidateEventHandler RennoRio.Interfaces.IControl.Invalidated
        {
            add { base.Invalidated += value; }
            remove { base.Invalidated -= value; }
        }

        event System.EventHandler RennoRio.Interfaces.IControl.PaddingChanged
        {
            add { base.PaddingChanged += value; }
            remove { base.PaddingChanged -= value; }
        }

        event System.Windows.Forms.PaintEventHandler RennoRio.Interfaces.IControl.Paint
        {
            add { base.Paint += value; }
            remove { base.Paint -= value; }
        }

        event System.Windows.Forms.QueryContinueDragEventHandler RennoRio.Interfaces.IControl.QueryContinueDrag
        {
            add { base.QueryContinueDrag += value; }
            remove { base.QueryContinueDrag -= value; }
        }

        event System.Windows.Forms.QueryAccessibilityHelpEventHandler RennoRio.Interfaces.IControl.QueryAccessibilityHelp
        {
            add { base.QueryAccessibilityHelp += value; }
            remove { base.QueryAccessibilityHelp -= value; }
        }

        event System.EventHandler RennoRio.Interfaces.IControl.DoubleClick
    {
            add { base.DoubleClick += value; }
            remove { base.DoubleClick -= value; }
        }

        event System.EventHandler RennoRio.Interfaces.IControl.Enter
        {
            add { base.Enter += value; }
            remove { base.Enter -= value; }
        }

        event System.EventHandler RennoRio.Interfaces.IControl.GotFocus
        {
            add { base.GotFocus += value; }
            remove { base.GotFocus -= value; }
        }

        event System.Windows.Forms.KeyEventHandler RennoRio.Interfaces.IControl.KeyDown
        {
            add { base.KeyDown += value; }
            remove { base.KeyDown -= value; }
        }

        event System.Windows.Forms.KeyPressEventHandler RennoRio.Interfaces.IControl.KeyPress
        {
            add { base.KeyPress += value; }
            remove { base.KeyPress -= value; }
        }

        event System.Windows.Forms.KeyEventHandler RennoRio.Interfaces.IControl.KeyUp
        {
            add { base.KeyUp += value; }
            remove { base.KeyUp -= value; }
        }

        event System.Windows.Forms.LayoutEventHandler RennoRio.Interfaces.IControl.Layout
        {
            add { base.Layout += value; }
            remove { base.Layout -= value; }
        }

        event System.EventHandler RennoRio.Interfaces.IControl.Leave
        {
            add { base.Leave += value; }
            remove { base.Leave -= value; }
        }

        event System.EventHandler RennoRio.Interfaces.IControl.LostFocus
        {
            add { base.LostFocus += value; }
            remove { base.LostFocus -= value; }
        }

        event System.Windows.Forms.MouseEventHandler RennoRio.Interfaces.IControl.MouseClick
        {
            add { base.MouseClick += value; }
            remove { base.MouseClick -= value; }
        }

        event System.Windows.Forms.MouseEventHandler RennoRio.Interfaces.IControl.MouseDoubleClick
        {
            add { base.MouseDoubleClick += value; }
            remove { base.MouseDoubleClick -= value; }
        }

        event System.EventHandler RennoRio.Interfaces.IControl.MouseCaptureChanged
        {
            add { base.MouseCaptureChanged += value; }
            remove { base.MouseCaptureChanged -= value; }
        }

        event System.Windows.Forms.MouseEventHandler RennoRio.Interfaces.IControl.MouseDown
        {
            add { base.MouseDown += value; }
            remove { base.MouseDown -= value; }
        }

        event System.EventHandler RennoRio.Interfaces.IControl.MouseEnter
        {
            add { base.MouseEnter += value; }
            remove { base.MouseEnter -= value; }
        }

        event System.EventHandler RennoRio.Interfaces.IControl.MouseLeave
        {
            add { base.MouseLeave += value; }
            remove { base.MouseLeave -= value; }
        }

        event System.EventHandler RennoRio.Interfaces.IControl.MouseHover
        {
            add { base.MouseHover += value; }
            remove { base.MouseHover -= value; }
        }

        event System.Windows.Forms.MouseEventHandler RennoRio.Interfaces.IControl.MouseMove
        {
            add { base.MouseMove += value; }
            remove { base.MouseMove -= value; }
        }

        event System.Windows.Forms.MouseEventHandler RennoRio.Interfaces.IControl.MouseUp
        {
            add { base.MouseUp += value; }
            remove { base.MouseUp -= value; }
        }

        event System.Windows.Forms.MouseEventHandler RennoRio.Interfaces.IControl.MouseWheel
        {
            add { base.MouseWheel += value; }
            remove { base.MouseWheel -= value; }
        }

        event System.EventHandler RennoRio.Interfaces.IControl.Move
        {
            add { base.Move += value; }
            remove { base.Move -= value; }
        }

        event System.EventHandler RennoRio.Interfaces.IControl.Resize
        {
            add { base.Resize += value; }
            remove { base.Resize -= value; }
        }

        event System.Windows.Forms.UICuesEventHandler RennoRio.Interfaces.IControl.ChangeUICues
        {
            add { base.ChangeUICues += value; }
            remove { base.ChangeUICues -= value; }
        }

        event System.EventHandler RennoRio.Interfaces.IControl.StyleChanged
        {
            add { base.StyleChanged += value; }
            remove { base.StyleChanged -= value; }
        }

        event System.EventHandler RennoRio.Interfaces.IControl.SystemColorsChanged
        {
            add { base.SystemColorsChanged += value; }
            remove { base.SystemColorsChanged -= value; }
        }

        /// <summary>
        /// Validating is the validation step in which bindings created with OnValidation write the
        /// value back. A handler that sets Cancel keeps focus in the box.
        /// </summary>
        event System.ComponentModel.CancelEventHandler RennoRio.Interfaces.IControl.Validating
        {
            add { base.Validating += value; }
            remove { base.Validating -= value; }
        }

        /// <summary>
        /// Raised only after Validating completes without Cancel being set.
        /// </summary>
        event System.EventHandler RennoRio.Interfaces.IControl.Validated
        {
            add { base.Validated += value; }
            remove { base.Validated -= value; }
        }
        /// <summary>
        /// Raised when the Parent setter above moves the control into another container or detaches
        /// it.
        /// </summary>
        event System.EventHandler RennoRio.Interfaces.IControl.ParentChanged
        {
            add { base.ParentChanged += value; }
            remove { base.ParentChanged -= value; }
        }

        /// <summary>
        /// Last of the forwarded events. Any event added to IControl needs a matching add/remove
        /// pair in this region, or the class no longer compiles against the interface.
        /// </summary>
        event System.EventHandler RennoRio.Interfaces.IControl.ImeModeChanged
        {
            add { base.ImeModeChanged += value; }
            remove { base.ImeModeChanged -= value; }
        }
        #endregion
    }
}
