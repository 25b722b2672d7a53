/*
 * Adds data binding and two preset input masks to a DotNetBar MaskedTextBoxAdv, and exposes the
 * control's standard Windows Forms surface through the RennoRio IControl interface. A caller sets
 * Source (and BindedProperty if Text is not the target), then calls one of the CreateBinding
 * overloads; the control becomes enabled only when a binding is actually added. ClearBinding
 * reverses this by removing every binding, blanking Text when that was the bound property, and
 * disabling the control. Setting StandardMask to VCS or BeBank creates a validator from
 * RennoRio.Validators and applies a fixed mask the first time either preset is chosen. The
 * IControl region has no logic of its own: each member forwards to the matching member of the base
 * control.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.ComponentModel;
using System.Drawing;



namespace RennoRio._BaseClasses
{
    /// <summary>
	/// The only thing it does is extend the DotNetBar MaskedTextBoxAdv control with data binding capabilities.
	/// </summary>
	/// <remarks>
	/// Not very smart like it should, but the only thing it has is a Source and BindedProperty property
    /// which identifies the datafield, and can be used by a generic grid for certain functions. 
	/// </remarks>
	[DesignerCategory("")]
	[ToolboxItem(false)]
	public class BindableMaskedTextBox : DevComponents.DotNetBar.Controls.MaskedTextBoxAdv, RennoRio.Interfaces.IBindableControl, RennoRio.Interfaces.IControl
	{

        #region Private

        /// <summary>
        /// Backing value for StandardMask. Its default is the first enum member, _none, which
        /// matches the DefaultValue attribute on the property, so the designer has nothing to write
        /// for it until a preset is chosen.
        /// </summary>
        private StandardMaskEnum _StandardMask;
        /// <summary>
        /// Stays null until StandardMask is first set to VCS or BeBank. The setter treats a
        /// non-null value as a sign that a preset is already configured, so only one validator is
        /// ever created per control instance.
        /// </summary>
        private RennoRio.Validators.ControlValidator _ControlValidator = null;

        #endregion

        #region IBindableControl

        /// <summary>
        /// Name of the data member passed to DataBindings.Add. It must be set before CreateBinding
        /// is called, because both overloads read it at call time and changing it later has no
        /// effect on a binding that already exists.
        /// </summary>
        private string _Source = "";
        /// <summary>
        /// Source field in the bindable table
        /// </summary>
        /// <value>Default empty.</value>
        [DefaultValue("")]
        [Category("Data")]
        [Description("Mercator : field in the bounded DataTable")]
        public string Source
        {
            get { return _Source; }
            set { _Source = value;}
        }

        /// <summary>
        /// Name of this control's property that DataBindings.Add binds, resolved by name at binding
        /// time, so it must name a real property of this control. ClearBinding also compares it to
        /// "Text" to decide whether to blank the displayed value, using whatever value it holds at
        /// that moment.
        /// </summary>
        private string _BindedProperty = "Text";
        /// <summary>
        /// The standard datasource of the MaskedTextBoxAdv is .Text, but it is possible that it needs to be
        /// .SelectedValue for controls like combo's etc.
        /// </summary>
        [Description("Mercator : binded property of this control")]
        [Category("Data")]
        [DefaultValue("Text")]
        public string BindedProperty
        {
            get { return _BindedProperty; }
            set { _BindedProperty = value; }
        }

        /// <summary>
        /// Presets for StandardMask. _none is the zero value and is what a new control starts with;
        /// choosing it applies no mask and creates no validator.
        /// </summary>
        public enum StandardMaskEnum
        {
            _none,
            VCS,
            BeBank
        };

        /// <summary>
        /// Applies a standard mask together with the matching validator.
        /// </summary>
        [Description("Mercator : standard mask (VCS only up to now)")]
        [Category("Behavior")]
        [DefaultValue(StandardMaskEnum._none)]
        public StandardMaskEnum StandardMask
        {
            // Returns the last value assigned. The assigned value is stored even when the setter
            // skips configuration because a validator already exists.
            get { return _StandardMask; }
            set
            {
                // VCS preset: a validator from CreateMaskedTextValidator plus a mask of three
                // four-position digit groups separated by literal dots.
                if (value == StandardMaskEnum.VCS)
                {
                    // The null check makes configuration happen only once. If a validator already
                    // exists, for example from an earlier VCS or BeBank assignment, neither the
                    // validator nor Mask is touched and only _StandardMask changes below.
                    if (_ControlValidator == null)
                    {
                        _ControlValidator = RennoRio.Validators.ControlValidator.CreateMaskedTextValidator(this);
                        // The verbatim string keeps the backslashes, so the mask parser receives
                        // the escape sequences and shows the dots as fixed separators rather than
                        // reading them as mask characters.
                        this.Mask = @"9999\.9999\.9999";
                    }
                }
                else if (value == StandardMaskEnum.BeBank)
                {
                    // BeBank preset: a validator from CreateCheckDigitValidator and a mask of
                    // digit groups of three, seven and two positions joined by literal hyphens.
                    if (_ControlValidator == null)
                    {
                        // The validator is created before the mask is set. Both factory methods
                        // receive this control, so the validator is tied to this instance.
                        _ControlValidator = RennoRio.Validators.ControlValidator.CreateCheckDigitValidator(this);
                        this.Mask = "999-9999999-99";
                    }
                }
                // Runs for every value, including _none. Assigning _none leaves any mask and
                // validator from an earlier preset in place.
                _StandardMask = value;
            }
        }
        
        /// <summary>
        /// Create the link with the datasource.
        /// </summary>
        /// <param name="bindingSource"></param>
        /// <remarks>
        /// In the current implementation we need the .Source property which links to the datatable field.
        /// <para>because of the binding the .Text property will be automatically populated with data from the datatable</para>
        /// </remarks>
        public void CreateBinding(BindingSource bindingSource)
        {
            // A binding is only added when MercatorApi.Api.IsNull returns something other than an
            // empty string for _Source. Otherwise nothing changes: no binding is added and Enabled
            // keeps its current value.
            if (MercatorApi.Api.IsNull(_Source) != "")
            {
                Binding oBind;
                // formattingEnabled is false, so values pass without Format/Parse formatting. With
                // OnValidation, an edit is written back to the BindingSource only when the control
                // validates, which normally happens as focus leaves it. Adding a second binding to
                // the same property without ClearBinding first makes DataBindings.Add throw, as
                // does a _Source that the data source does not expose.
                oBind = this.DataBindings.Add(_BindedProperty, bindingSource, _Source, false, DataSourceUpdateMode.OnValidation);
                // Enabling the control only after a successful Add ties Enabled to the binding
                // state: if Add throws, the control keeps its previous Enabled value.
                this.Enabled = true;
            }
        }

        /// <summary>
        /// Same steps as the BindingSource overload, but bound directly to the DataTable. The
        /// current row then comes from the CurrencyManager that the control's BindingContext keeps
        /// for that table, so controls bound to the same table through this overload move together.
        /// </summary>
        public void CreateBinding(DataTable dt)
        {
            // Same guard as the other overload: when the IsNull result for _Source is empty, the
            // control is left unbound and its Enabled state is unchanged.
            if (MercatorApi.Api.IsNull(_Source) != "")
            {
                Binding oBind;
                // Binds _BindedProperty to column _Source of dt. Edits are written back on
                // validation, and formatting is off.
                oBind = this.DataBindings.Add(_BindedProperty, dt, _Source, false, DataSourceUpdateMode.OnValidation);
                this.Enabled = true;
            }
        }

        /// <summary>
        /// Verwijdert de binding met de datasource.
        /// </summary>
        public void ClearBinding()
        {
            // Removes every binding on the control, including any added elsewhere, not only the
            // one from CreateBinding. Doing this before blanking Text means the empty string below
            // cannot be pushed into the former data source.
            this.DataBindings.Clear();
            // Only Text is blanked. If another property was bound, it keeps its last value on
            // screen while the control is disabled.
            if (_BindedProperty == "Text")
                this.Text = "";
            // Mirrors CreateBinding: an unbound control is disabled, and only a later
            // CreateBinding that adds a binding enables it again.
            this.Enabled = false;
        }

        #endregion


        #region IControl

        /// <summary>
        /// The members below are explicit IControl implementations that forward to base. They can
        /// only be reached through an IControl reference, and calling base here gives interface
        /// callers the MaskedTextBoxAdv behavior of each member.
        /// </summary>
        string RennoRio.Interfaces.IControl.AccessibleDefaultActionDescription { get { return base.AccessibleDefaultActionDescription; } set { base.AccessibleDefaultActionDescription = value; } }
        string RennoRio.Interfaces.IControl.AccessibleDescription { get { return base.AccessibleDescription; } set { base.AccessibleDescription = value; } }
        string RennoRio.Interfaces.IControl.AccessibleName { get { return base.AccessibleName; } set { base.AccessibleName = value; } }
        System.Windows.Forms.AccessibleRole RennoRio.Interfaces.IControl.AccessibleRole { get { return base.AccessibleRole; } set { base.AccessibleRole = value; } }
        /// <summary>
        /// Read-only, like Control.Bottom: it is Top plus Height, so callers move the control
        /// through Top or Location instead.
        /// </summary>
        int RennoRio.Interfaces.IControl.Bottom { get { return base.Bottom; } }
        /// <summary>
        /// The interface exposes Bounds as a setter only. It assigns base.Bounds.
        /// </summary>
        System.Drawing.Rectangle RennoRio.Interfaces.IControl.Bounds { set { base.Bounds = value; } }
        bool RennoRio.Interfaces.IControl.CanFocus { get { return base.CanFocus; } }
        bool RennoRio.Interfaces.IControl.CanSelect { get { return base.CanSelect; } }
        bool RennoRio.Interfaces.IControl.Capture { get { return base.Capture; } set { base.Capture = value; } }
        bool RennoRio.Interfaces.IControl.CausesValidation { get { return base.CausesValidation; } set { base.CausesValidation = value; } }
        System.Drawing.Rectangle RennoRio.Interfaces.IControl.ClientRectangle { get { return base.ClientRectangle; } }
        System.Drawing.Size RennoRio.Interfaces.IControl.ClientSize { get { return base.ClientSize; } set { base.ClientSize = value; } }
        /// <summary>
        /// CompanyName, ProductName and ProductVersion are read-only values from the assembly that
        /// contains the control's type, passed through unchanged.
        /// </summary>
        string RennoRio.Interfaces.IControl.CompanyName { get { return base.CompanyName; } }
        bool RennoRio.Interfaces.IControl.ContainsFocus { get { return base.ContainsFocus; } }
        /// <summary>
        /// Returns the control's own child collection, so adding to it through the interface
        /// changes this control's children and raises ControlAdded.
        /// </summary>
        System.Windows.Forms.Control.ControlCollection RennoRio.Interfaces.IControl.Controls { get { return base.Controls; } }
        bool RennoRio.Interfaces.IControl.Created { get { return base.Created; } }
        bool RennoRio.Interfaces.IControl.IsDisposed { get { return base.IsDisposed; } }
        bool RennoRio.Interfaces.IControl.Disposing { get { return base.Disposing; } }
        /// <summary>
        /// This is the same Enabled flag that CreateBinding turns on and ClearBinding turns off, so
        /// a value set here is overwritten by the next call to either method.
        /// </summary>
        bool RennoRio.Interfaces.IControl.Enabled { get { return base.Enabled; } set { base.Enabled = value; } }
        bool RennoRio.Interfaces.IControl.HasChildren { get { return base.HasChildren; } }
        int RennoRio.Interfaces.IControl.Height { get { return base.Height; } set { base.Height = value; } }
        bool RennoRio.Interfaces.IControl.IsHandleCreated { get { return base.IsHandleCreated; } }
        bool RennoRio.Interfaces.IControl.IsAccessible { get { return base.IsAccessible; } set { base.IsAccessible = value; } }
        bool RennoRio.Interfaces.IControl.IsMirrored { get { return base.IsMirrored; } }
        int RennoRio.Interfaces.IControl.Left { get { return base.Left; } set { base.Left = value; } }
        System.Drawing.Point RennoRio.Interfaces.IControl.Location { get { return base.Location; } set { base.Location = value; } }
        System.Windows.Forms.Padding RennoRio.Interfaces.IControl.Margin { get { return base.Margin; } set { base.Margin = value; } }
        /// <summary>
        /// Name is what designer code and lookups in a parent's Controls collection use to find the
        /// control.
        /// </summary>
        string RennoRio.Interfaces.IControl.Name { get { return base.Name; } set { base.Name = value; } }
        /// <summary>
        /// Assigning Parent moves the control into another container's Controls collection.
        /// Assigning null removes it from its current parent.
        /// </summary>
        System.Windows.Forms.Control RennoRio.Interfaces.IControl.Parent { get { return base.Parent; } set { base.Parent = value; } }
        string RennoRio.Interfaces.IControl.ProductName { get { return base.ProductName; } }
        string RennoRio.Interfaces.IControl.ProductVersion { get { return base.ProductVersion; } }
        bool RennoRio.Interfaces.IControl.RecreatingHandle { get { return base.RecreatingHandle; } }
        System.Drawing.Region RennoRio.Interfaces.IControl.Region { get { return base.Region; } set { base.Region = value; } }
        int RennoRio.Interfaces.IControl.Right { get { return base.Right; } }
        System.Drawing.Size RennoRio.Interfaces.IControl.Size { get { return base.Size; } set { base.Size = value; } }
        int RennoRio.Interfaces.IControl.TabIndex { get { return base.TabIndex; } set { base.TabIndex = value; } }
        bool RennoRio.Interfaces.IControl.TabStop { get { return base.TabStop; } set { base.TabStop = value; } }
        /// <summary>
        /// Tag is free storage on the control that this class never reads.
        /// </summary>
        object RennoRio.Interfaces.IControl.Tag { get { return base.Tag; } set { base.Tag = value; } }
        int RennoRio.Interfaces.IControl.Top { get { return base.Top; } set { base.Top = value; } }
        System.Windows.Forms.Control RennoRio.Interfaces.IControl.TopLevelControl { get { return base.TopLevelControl; } }
        bool RennoRio.Interfaces.IControl.UseWaitCursor { get { return base.UseWaitCursor; } set { base.UseWaitCursor = value; } }
        /// <summary>
        /// Hiding the control does not remove its bindings; they keep tracking the current row.
        /// </summary>
        bool RennoRio.Interfaces.IControl.Visible { get { return base.Visible; } set { base.Visible = value; } }
        int RennoRio.Interfaces.IControl.Width { get { return base.Width; } set { base.Width = value; } }
        System.Drawing.Size RennoRio.Interfaces.IControl.PreferredSize { get { return base.PreferredSize; } }
        System.Windows.Forms.Padding RennoRio.Interfaces.IControl.Padding { get { return base.Padding; } set { base.Padding = value; } }
        System.Windows.Forms.ImeMode RennoRio.Interfaces.IControl.ImeMode { get { return base.ImeMode; } set { base.ImeMode = value; } }
        /// <summary>
        /// Forwards to the base ResetBindings.
        /// </summary>
        void RennoRio.Interfaces.IControl.ResetBindings() { base.ResetBindings(); }
        /// <summary>
        /// BeginInvoke and Invoke marshal a delegate to the thread that created the control's
        /// handle. Invoke waits for the delegate to finish, BeginInvoke does not, and both need a
        /// created handle.
        /// </summary>
        System.IAsyncResult RennoRio.Interfaces.IControl.BeginInvoke(System.Delegate method) { return base.BeginInvoke(method); }
        void RennoRio.Interfaces.IControl.BringToFront() { base.BringToFront(); }
        bool RennoRio.Interfaces.IControl.Contains(System.Windows.Forms.Control ctl) { return base.Contains(ctl); }
        /// <summary>
        /// The returned Graphics belongs to the caller, who must dispose it. It draws on the
        /// control's current surface only until the next repaint.
        /// </summary>
        System.Drawing.Graphics RennoRio.Interfaces.IControl.CreateGraphics() { return base.CreateGraphics(); }
        void RennoRio.Interfaces.IControl.CreateControl() { base.CreateControl(); }
        System.Windows.Forms.DragDropEffects RennoRio.Interfaces.IControl.DoDragDrop(object data, System.Windows.Forms.DragDropEffects allowedEffects) { return base.DoDragDrop(data, allowedEffects); }
        /// <summary>
        /// Renders the control into the given Bitmap, clipped to targetBounds.
        /// </summary>
        void RennoRio.Interfaces.IControl.DrawToBitmap(System.Drawing.Bitmap bitmap, System.Drawing.Rectangle targetBounds) { base.DrawToBitmap(bitmap, targetBounds); }
        /// <summary>
        /// Returns null when the control is not placed on a Form.
        /// </summary>
        System.Windows.Forms.Form RennoRio.Interfaces.IControl.FindForm() { return base.FindForm(); }
        bool RennoRio.Interfaces.IControl.Focus() { return base.Focus(); }
        System.Windows.Forms.Control RennoRio.Interfaces.IControl.GetChildAtPoint(System.Drawing.Point pt, System.Windows.Forms.GetChildAtPointSkip skipValue) { return base.GetChildAtPoint(pt, skipValue); }
        System.Windows.Forms.Control RennoRio.Interfaces.IControl.GetChildAtPoint(System.Drawing.Point pt) { return base.GetChildAtPoint(pt); }
        System.Windows.Forms.IContainerControl RennoRio.Interfaces.IControl.GetContainerControl() { return base.GetContainerControl(); }
        System.Windows.Forms.Control RennoRio.Interfaces.IControl.GetNextControl(System.Windows.Forms.Control ctl, bool forward) { return base.GetNextControl(ctl, forward); }
        void RennoRio.Interfaces.IControl.Hide() { base.Hide(); }
        void RennoRio.Interfaces.IControl.Invalidate(System.Drawing.Region region) { base.Invalidate(region); }
        void RennoRio.Interfaces.IControl.Invalidate(System.Drawing.Region region, bool invalidateChildren) { base.Invalidate(region, invalidateChildren); }
        void RennoRio.Interfaces.IControl.Invalidate() { base.Invalidate(); }
        void RennoRio.Interfaces.IControl.Invalidate(bool invalidateChildren) { base.Invalidate(invalidateChildren); }
        void RennoRio.Interfaces.IControl.Invalidate(System.Drawing.Rectangle rc) { base.Invalidate(rc); }
        void RennoRio.Interfaces.IControl.Invalidate(System.Drawing.Rectangle rc, bool invalidateChildren) { base.Invalidate(rc, invalidateChildren); }
        object RennoRio.Interfaces.IControl.Invoke(System.Delegate method) { return base.Invoke(method); }
        void RennoRio.Interfaces.IControl.PerformLayout() { base.PerformLayout(); }
        void RennoRio.Interfaces.IControl.PerformLayout(System.Windows.Forms.Control affectedControl, string affectedProperty) { base.PerformLayout(affectedControl, affectedProperty); }
        System.Drawing.Point RennoRio.Interfaces.IControl.PointToClient(System.Drawing.Point p) { return base.PointToClient(p); }
        System.Drawing.Point RennoRio.Interfaces.IControl.PointToScreen(System.Drawing.Point p) { return base.PointToScreen(p); }
        System.Drawing.Rectangle RennoRio.Interfaces.IControl.RectangleToClient(System.Drawing.Rectangle r) { return base.RectangleToClient(r); }
        System.Drawing.Rectangle RennoRio.Interfaces.IControl.RectangleToScreen(System.Drawing.Rectangle r) { return base.RectangleToScreen(r); }
        /// <summary>
        /// Pairs with SuspendLayout below. Layout logic stays suspended until each suspend has a
        /// matching resume.
        /// </summary>
        void RennoRio.Interfaces.IControl.ResumeLayout() { base.ResumeLayout(); }
        void RennoRio.Interfaces.IControl.ResumeLayout(bool performLayout) { base.ResumeLayout(performLayout); }
        void RennoRio.Interfaces.IControl.Scale(System.Drawing.SizeF ratio) { base.Scale(ratio); }
        void RennoRio.Interfaces.IControl.Select() { base.Select(); }
        bool RennoRio.Interfaces.IControl.SelectNextControl(System.Windows.Forms.Control ctl, bool forward, bool tabStopOnly, bool nested, bool wrap) { return base.SelectNextControl(ctl, forward, tabStopOnly, nested, wrap); }
        void RennoRio.Interfaces.IControl.SendToBack() { base.SendToBack(); }
        /// <summary>
        /// The overload with BoundsSpecified changes only the named parts; the four-argument form
        /// sets all of them.
        /// </summary>
        void RennoRio.Interfaces.IControl.SetBounds(int x, int y, int width, int height) { base.SetBounds(x, y, width, height); }
        void RennoRio.Interfaces.IControl.SetBounds(int x, int y, int width, int height, System.Windows.Forms.BoundsSpecified specified) { base.SetBounds(x, y, width, height, specified); }
        void RennoRio.Interfaces.IControl.Show() { base.Show(); }
        void RennoRio.Interfaces.IControl.SuspendLayout() { base.SuspendLayout(); }
        void RennoRio.Interfaces.IControl.Update() { base.Update(); }
        void RennoRio.Interfaces.IControl.ResetImeMode() { base.ResetImeMode(); }

        /// <summary>
        /// The event blocks below add and remove handlers directly on the base events, so a handler
        /// attached through IControl is the same subscription as one attached to the control itself
        /// and can be removed through either path.
        /// </summary>
        event EventHandler RennoRio.Interfaces.IControl.AutoSizeChanged
        {
            add { base.AutoSizeChanged += value; }
            remove { base.AutoSizeChanged -= value; }
        }
        event EventHandler RennoRio.Interfaces.IControl.BackColorChanged
        {
            add { base.BackColorChanged += value; }
            remove { base.BackColorChanged -= value; }
        }
        event EventHandler RennoRio.Interfaces.IControl.BackgroundImageChanged
        {
            add { base.BackgroundImageChanged += value; }
            remove { base.BackgroundImageChanged -= value; }
        }
        event EventHandler RennoRio.Interfaces.IControl.BackgroundImageLayoutChanged
        {
            add { base.BackgroundImageLayoutChanged += value; }
            remove { base.BackgroundImageLayoutChanged -= value; }
        }
        /// <summary>
        /// Bindings added by CreateBinding find their current row through the control's
        /// BindingContext, normally inherited from the parent form. This event fires when that
        /// context changes, for example when the control is placed on a form.
        /// </summary>
        event EventHandler RennoRio.Interfaces.IControl.BindingContextChanged
        {
            add { base.BindingContextChanged += value; }
            remove { base.BindingContextChanged -= value; }
        }
        event EventHandler RennoRio.Interfaces.IControl.CausesValidationChanged
        {
            add { base.CausesValidationChanged += value; }
            remove { base.CausesValidationChanged -= value; }
        }
        event EventHandler RennoRio.Interfaces.IControl.ClientSizeChanged
        {
            add { base.ClientSizeChanged += value; }
            remove { base.ClientSizeChanged -= value; }
        }
        event EventHandler RennoRio.Interfaces.IControl.ContextMenuChanged
        {
            add { base.ContextMenuChanged += value; }
            remove { base.ContextMenuChanged -= value; }
        }
        event EventHandler RennoRio.Interfaces.IControl.ContextMenuStripChanged
        {
            add { base.ContextMenuStripChanged += value; }
            remove { base.ContextMenuStripChanged -= value; }
        }
        event EventHandler RennoRio.Interfaces.IControl.CursorChanged
        {
            add { base.CursorChanged += value; }
            remove { base.CursorChanged -= value; }
        }
        event EventHandler RennoRio.Interfaces.IControl.DockChanged
        {
            add { base.DockChanged += value; }
            remove { base.DockChanged -= value; }
        }
        /// <summary>
        /// CreateBinding and ClearBinding change Enabled, so handlers here see binding and
        /// unbinding as enabled-state changes, but only when the value actually differs.
        /// </summary>
        event EventHandler RennoRio.Interfaces.IControl.EnabledChanged
        {
            add { base.EnabledChanged += value; }
            remove { base.EnabledChanged -= value; }
        }
        event EventHandler RennoRio.Interfaces.IControl.FontChanged
        {
            add { base.FontChanged += value; }
            remove { base.FontChanged -= value; }
        }
        event EventHandler RennoRio.Interfaces.IControl.ForeColorChanged
        {
            add { base.ForeColorChanged += value; }
            remove { base.ForeColorChanged -= value; }
        }
        event EventHandler RennoRio.Interfaces.IControl.LocationChanged
        {
            add { base.LocationChanged += value; }
            remove { base.LocationChanged -= value; }
        }
        event EventHandler RennoRio.Interfaces.IControl.MarginChanged
        {
            add { base.MarginChanged += value; }
            remove { base.MarginChanged -= value; }
        }
        event EventHandler RennoRio.Interfaces.IControl.RegionChanged
        {
            add { base.RegionChanged += value; }
            remove { base.RegionChanged -= value; }
        }
        event EventHandler RennoRio.Interfaces.IControl.RightToLeftChanged
        {
            add { base.RightToLeftChanged += value; }
            remove { base.RightToLeftChanged -= value; }
        }
        event EventHandler RennoRio.Interfaces.IControl.SizeChanged
        {
            add { base.SizeChanged += value; }
            remove { base.SizeChanged -= value; }
        }
        event EventHandler RennoRio.Interfaces.IControl.TabIndexChanged
        {
            add { base.TabIndexChanged += value; }
            remove { base.TabIndexChanged -= value; }
        }
        event EventHandler RennoRio.Interfaces.IControl.TabStopChanged
        {
            add { base.TabStopChanged += value; }
            remove { base.TabStopChanged -= value; }
        }
        /// <summary>
        /// Raised when a binding pushes a value into Text, when ClearBinding blanks it, and on
        /// every user edit.
        /// </summary>
        event EventHandler RennoRio.Interfaces.IControl.TextChanged
        {
            add { base.TextChanged += value; }
            remove { base.TextChanged -= value; }
        }
        event EventHandler RennoRio.Interfaces.IControl.VisibleChanged
        {
            add { base.VisibleChanged += value; }
            remove { base.VisibleChanged -= value; }
        }
        event EventHandler RennoRio.Interfaces.IControl.Click
        {
            add { base.Click += value; }
            remove { base.Click -= value; }
        }
        event ControlEventHandler RennoRio.Interfaces.IControl.ControlAdded
        {
            add { base.ControlAdded += value; }
            remove { base.ControlAdded -= value; }
        }
        event ControlEventHandler RennoRio.Interfaces.IControl.ControlRemoved
        {
            add { base.ControlRemoved += value; }
            remove { base.ControlRemoved -= value; }
        }
        event DragEventHandler RennoRio.Interfaces.IControl.DragDrop
        {
            add { base.DragDrop += value; }
            remove { base.DragDrop -= value; }
        }
        event DragEventHandler RennoRio.Interfaces.IControl.DragEnter
        {
            add { base.DragEnter += value; }
            remove { base.DragEnter -= value; }
        }
        event DragEventHandler RennoRio.Interfaces.IControl.DragOver
        {
            add { base.DragOver += value; }
            remove { base.DragOver -= value; }
        }
        event EventHandler RennoRio.Interfaces.IControl.DragLeave
        {
            add { base.DragLeave += value; }
            remove { base.DragLeave -= value; }
        }
        event GiveFeedbackEventHandler RennoRio.Interfaces.IControl.GiveFeedback
        {
            add { base.GiveFeedback += value; }
            remove { base.GiveFeedback -= value; }
        }
        event EventHandler RennoRio.Interfaces.IControl.HandleCreated
        {
            add { base.HandleCreated += value; }
            remove { base.HandleCreated -= value; }
        }
        event EventHandler RennoRio.Interfaces.IControl.HandleDestroyed
        {
            add { base.HandleDestroyed += value; }
            remove { base.HandleDestroyed -= value; }
        }
        event HelpEventHandler RennoRio.Interfaces.IControl.HelpRequested
        {
            add { base.HelpRequested += value; }
            remove { base.HelpRequested -= value; }
        }
        /// <summary>
        /// Raised by each Invalidate overload above once part of the control is marked for repaint.
        /// </summary>
        event InvalidateEventHandler RennoRio.Interfaces.IControl.Invalidated
        {
            add { base.Invalidated += value; }
            remove { base.Invalidated -= value; }
        }
        event EventHandler RennoRio.Interfaces.IControl.PaddingChanged
        {
            add { base.PaddingChanged += value; }
            remove { base.PaddingChanged -= value; }
        }
        event PaintEventHandler RennoRio.Interfaces.IControl.Paint
        {
            add { base.Paint += value; }
            remove { base.Paint -= value; }
        }
        event QueryContinueDragEventHandler RennoRio.Interfaces.IControl.QueryContinueDrag
        {
            add { base.QueryContinueDrag += value; }
            remove { base.QueryContinueDrag -= value; }
        }
        event QueryAccessibilityHelpEventHandler RennoRio.Interfaces.IControl.QueryAccessibilityHelp
        {
            add { base.QueryAccessibilityHelp += value; }
            remove { base.QueryAccessibilityHelp -= value; }
        }
        event EventHandler RennoRio.Interfaces.IControl.DoubleClick
        {
            add { base.DoubleClick += value; }
            remove { base.DoubleClick -= value; }
        }
        event EventHandler RennoRio.Interfaces.IControl.Enter
        {
            add { base.Enter += value; }
            remove { base.Enter -= value; }
        }
        event EventHandler RennoRio.Interfaces.IControl.GotFocus
        {
            add { base.GotFocus += value; }
            remove { base.GotFocus -= value; }
        }
        /// <summary>
        /// KeyDown, KeyPress and KeyUp reach handlers in that order for a keystroke.
        /// </summary>
        event KeyEventHandler RennoRio.Interfaces.IControl.KeyDown
        {
            add { base.KeyDown += value; }
            remove { base.KeyDown -= value; }
        }
        event KeyPressEventHandler RennoRio.Interfaces.IControl.KeyPress
        {
            add { base.KeyPress += value; }
            remove { base.KeyPress -= value; }
        }
        event KeyEventHandler RennoRio.Interfaces.IControl.KeyUp
        {
            add { base.KeyUp += value; }
            remove { base.KeyUp -= value; }
        }
        event LayoutEventHandler RennoRio.Interfaces.IControl.Layout
        {
            add { base.Layout += value; }
            remove { base.Layout -= value; }
        }
        event EventHandler RennoRio.Interfaces.IControl.Leave
        {
            add { base.Leave += value; }
            remove { base.Leave -= value; }
        }
        event EventHandler RennoRio.Interfaces.IControl.LostFocus
        {
            add { base.LostFocus += value; }
            remove { base.LostFocus -= value; }
        }
        event MouseEventHandler RennoRio.Interfaces.IControl.MouseClick
        {
            add { base.MouseClick += value; }
            remove { base.MouseClick -= value; }
        }
        event MouseEventHandler RennoRio.Interfaces.IControl.MouseDoubleClick
        {
            add { base.MouseDoubleClick += value; }
            remove { base.MouseDoubleClick -= value; }
        }
        event EventHandler RennoRio.Interfaces.IControl.MouseCaptureChanged
        {
            add { base.MouseCaptureChanged += value; }
            remove { base.MouseCaptureChanged -= value; }
        }
        event MouseEventHandler RennoRio.Interfaces.IControl.MouseDown
        {
            add { base.MouseDown += value; }
            remove { base.MouseDown -= value; }
        }
        event EventHandler RennoRio.Interfaces.IControl.MouseEnter
        {
            add { base.MouseEnter += value; }
            remove { base.MouseEnter -= value; }
        }
        event EventHandler RennoRio.Interfaces.IControl.MouseLeave
        {
            add { base.MouseLeave += value; }
            remove { base.MouseLeave -= value; }
        }
        event EventHandler RennoRio.Interfaces.IControl.MouseHover
        {
            add { base.MouseHover += value; }
            remove { base.MouseHover -= value; }
        }
        event MouseEventHandler RennoRio.Interfaces.IControl.MouseMove
        {
            add { base.MouseMove += value; }
            remove { base.MouseMove -= value; }
        }
        event MouseEventHandler RennoRio.Interfaces.IControl.MouseUp
        {
            add { base.MouseUp += value; }
            remove { base.MouseUp -= value; }
        }
        event MouseEventHandler RennoRio.Interfaces.IControl.MouseWheel
        {
            add { base.MouseWheel += value; }
            remove { base.MouseWheel -= value; }
        }
        event EventHandler RennoRio.Interfaces.IControl.Move
        {
            add { base.Move += value; }
            remove { base.Move -= value; }
        }
        event EventHandler RennoRio.Interfaces.IControl.Resize
        {
            add { base.Resize += value; }
            remove { base.Resize -= value; }
        }
        event UICuesEventHandler RennoRio.Interfaces.IControl.ChangeUICues
        {
            add { base.ChangeUICues += value; }
            remove { base.ChangeUICues -= value; }
        }
        event EventHandler RennoRio.Interfaces.IControl.StyleChanged
        {
            add { base.StyleChanged += value; }
            remove { base.StyleChanged -= value; }
        }
        event EventHandler RennoRio.Interfaces.IControl.SystemColorsChanged
        {
            add { base.SystemColorsChanged += value; }
            remove { base.SystemColorsChanged -= value; }
        }
        /// <summary>
        /// Bindings from CreateBinding use OnValidation, so the value is written to the data source
        /// as part of this same validation step that raises Validating.
        /// </summary>
        event System.ComponentModel.CancelEventHandler RennoRio.Interfaces.IControl.Validating
        {
            add { base.Validating += value; }
            remove { base.Validating -= value; }
        }
        /// <summary>
        /// Raised after Validating completes without being cancelled.
        /// </summary>
        event EventHandler RennoRio.Interfaces.IControl.Validated
        {
            add { base.Validated += value; }
            remove { base.Validated -= value; }
        }
        /// <summary>
        /// Raised when Parent changes, including the move described on the Parent property above.
        /// </summary>
        event EventHandler RennoRio.Interfaces.IControl.ParentChanged
        {
            add { base.ParentChanged += value; }
            remove { base.ParentChanged -= value; }
        }
        event EventHandler RennoRio.Interfaces.IControl.ImeModeChanged
        {
            add { base.ImeModeChanged += value; }
            remove { base.ImeModeChanged -= value; }
        }
        #endregion


	}
}
