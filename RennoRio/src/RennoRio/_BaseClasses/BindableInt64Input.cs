/*
 * A 64-bit integer input control that can be tied at run time to one column of a BindingSource or
 * DataTable, and that also exposes its WinForms control surface through IControl. Source names the
 * data column and BindedProperty names the property of this control that receives it.
 * CreateBinding adds the data binding and enables the control. ClearBinding removes every binding,
 * zeroes Value when Value was the bound property, and disables the control. Set Source and
 * BindedProperty before CreateBinding, and call ClearBinding before binding the same property
 * again. The IControl region forwards each member to the base control, so an IControl reference
 * works on the same instance state.
 */
using System;
using System.Data;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RennoRio.Interfaces;
using MercatorApi;

namespace RennoRio._BaseClasses
{
    /// <summary>
    /// Support des textboxs.
    /// </summary>
    [ToolboxItem(false), DesignerCategory("")]
    public class BindableInt64Input : Integer64InputReadOnlyPro, IBindableControl, IControl
    {

        /// <summary>
        /// Column name read by both CreateBinding overloads; an empty name means CreateBinding adds
        /// no binding and only enables the control.
        /// </summary>
        private string _source = "";
        /// <summary>
        /// Name of this control's property that DataBindings.Add targets; it defaults to "Value",
        /// the one case ClearBinding resets to zero.
        /// </summary>
        private string _bindedProperty = "Value";

        /// <summary>
        /// Both fields keep their initializers, so a new control targets "Value" and has no column
        /// until Source is set.
        /// </summary>
        public BindableInt64Input()
            : base()
        {

        }

        /// <summary>
        /// Champ du DataTable lié au BindingSource
        /// </summary>
        [Description("Mercator : field in the bounded DataTable"), DefaultValue(""), Category("Data")]
        public string Source
        {
            // Read by the designer and by callers; CreateBinding reads the backing field directly.
            get
            {
                return (_source);
            }
            // Changing the column after CreateBinding has no effect on an existing binding;
            // ClearBinding and then CreateBinding are needed to switch columns.
            set
            {
                _source = value;
            }
        }

        /// <summary>
        /// Propriété du controle qui est liée a la datasource
        /// </summary>
        [Description("Mercator : binded property of this control"), DefaultValue("Value"), Category("Data")]
        public string BindedProperty
        {
            // Its DefaultValue attribute matches the field initializer, so the designer treats
            // "Value" as unchanged and does not serialize it.
            get
            {
                return (_bindedProperty);
            }
            // The new name takes effect only at the next CreateBinding, and it also decides
            // whether ClearBinding zeroes Value.
            set
            {
                _bindedProperty = value;
            }
        }

        /// <summary>
        /// Réalise le binding de la donnée avec le BindingSource
        /// </summary>
        public void CreateBinding(BindingSource bindingSource)
        {
            // The binding is added only when Api.IsNull yields a non-empty string for the column
            // name; otherwise the control is still enabled below but shows no data.
            if (Api.IsNull(_source) != "")
            {
                // Formatting is off, so no Format or Parse conversion runs between the column and
                // the property. OnValidation writes the edited value back to the current row only
                // when the control validates. Example: with Source "Qty" and the default property,
                // Value shows Qty of the BindingSource's current row and follows it as Position
                // moves. Adding a second binding for the same property throws ArgumentException.
                Binding b = DataBindings.Add(_bindedProperty, bindingSource, _source, false, DataSourceUpdateMode.OnValidation);
            }
            // Runs even when no binding was added, so the enabled state does not show whether data
            // is bound.
            this.Enabled = true;
        }

        /// <summary>
        /// Réalise le binding de la donnée avec le DataTable
        /// </summary>
        public void CreateBinding(DataTable dt)
        {
            // Same guard as the BindingSource overload: no binding unless Api.IsNull gives a
            // non-empty column name.
            if (Api.IsNull(_source) != "")
            {
                // With a DataTable as data source, the row shown comes from the CurrencyManager
                // that the control's BindingContext holds for that table. Other controls bound to
                // the same table in the same context therefore share the current row. The
                // write-back rules are the same as for the BindingSource overload.
                Binding b = DataBindings.Add(_bindedProperty, dt, _source, false, DataSourceUpdateMode.OnValidation);
            }
            // Enabled unconditionally, as in the BindingSource overload.
            this.Enabled = true;
        }

        /// <summary>
        /// Supprime le binding pour ce controle
        /// </summary>
        public void ClearBinding()
        {
            // Removes all bindings on the control, including any added outside CreateBinding. This
            // is what lets CreateBinding run again without a duplicate-property error.
            this.DataBindings.Clear();
            // The reset applies only when Value was the bound property; for any other property the
            // last bound value stays on screen.
            if (_bindedProperty == "Value")
            {
                // Zero serves as the cleared state, so a later read of Value cannot tell a real
                // zero from an unbound control.
                this.Value = 0;
            }
            // Pairs with the Enabled = true in CreateBinding, so only a bound (or bind-attempted)
            // control accepts input.
            this.Enabled = false;
        }

        #region interface IControl
        /// <summary>
        /// Each member below is an explicit interface implementation that calls the base member. It
        /// is reachable only through an IControl reference and reads or writes the same underlying
        /// control state.
        /// </summary>
        string IControl.AccessibleDefaultActionDescription { get { return base.AccessibleDefaultActionDescription; } set { base.AccessibleDefaultActionDescription = value; } }
        string IControl.AccessibleDescription { get { return base.AccessibleDescription; } set { base.AccessibleDescription = value; } }
        string IControl.AccessibleName { get { return base.AccessibleName; } set { base.AccessibleName = value; } }
        AccessibleRole IControl.AccessibleRole { get { return base.AccessibleRole; } set { base.AccessibleRole = value; } }
        int IControl.Bottom { get { return base.Bottom; } }
        /// <summary>
        /// Set-only through the interface; callers holding IControl can move and resize the control
        /// but must read geometry through Location, Size or the edge properties.
        /// </summary>
        Rectangle IControl.Bounds { set { base.Bounds = value; } }
        bool IControl.CanFocus { get { return base.CanFocus; } }
        bool IControl.CanSelect { get { return base.CanSelect; } }
        bool IControl.Capture { get { return base.Capture; } set { base.Capture = value; } }
        bool IControl.CausesValidation { get { return base.CausesValidation; } set { base.CausesValidation = value; } }
        Rectangle IControl.ClientRectangle { get { return base.ClientRectangle; } }
        Size IControl.ClientSize { get { return base.ClientSize; } set { base.ClientSize = value; } }
        /// <summary>
        /// CompanyName, ProductName and ProductVersion come from the assembly that contains the
        /// control's type, not from the caller.
        /// </summary>
        string IControl.CompanyName { get { return base.CompanyName; } }
        bool IControl.ContainsFocus { get { return base.ContainsFocus; } }
        System.Windows.Forms.Control.ControlCollection IControl.Controls { get { return base.Controls; } }
        bool IControl.Created { get { return base.Created; } }
        bool IControl.IsDisposed { get { return base.IsDisposed; } }
        bool IControl.Disposing { get { return base.Disposing; } }
        /// <summary>
        /// This is the same flag that CreateBinding and ClearBinding toggle, so setting it through
        /// IControl can be overridden by the next bind or clear.
        /// </summary>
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
        System.Windows.Forms.Control IControl.Parent { get { return base.Parent; } set { base.Parent = value; } }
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
        System.Windows.Forms.Control IControl.TopLevelControl { get { return base.TopLevelControl; } }
        bool IControl.UseWaitCursor { get { return base.UseWaitCursor; } set { base.UseWaitCursor = value; } }
        bool IControl.Visible { get { return base.Visible; } set { base.Visible = value; } }
        int IControl.Width { get { return base.Width; } set { base.Width = value; } }
        Size IControl.PreferredSize { get { return base.PreferredSize; } }
        Padding IControl.Padding { get { return base.Padding; } set { base.Padding = value; } }
        ImeMode IControl.ImeMode { get { return base.ImeMode; } set { base.ImeMode = value; } }
        /// <summary>
        /// Forwards to the base ResetBindings on this control; it does not touch the Source or
        /// BindedProperty values.
        /// </summary>
        void IControl.ResetBindings() { base.ResetBindings(); }
        /// <summary>
        /// BeginInvoke and Invoke marshal the delegate to the thread that owns the control's
        /// handle, so interface callers on worker threads can reach it safely.
        /// </summary>
        IAsyncResult IControl.BeginInvoke(Delegate value) { return (base.BeginInvoke(value)); }
        void IControl.BringToFront() { base.BringToFront(); }
        bool IControl.Contains(System.Windows.Forms.Control value) { return (base.Contains(value)); }
        System.Drawing.Graphics IControl.CreateGraphics() { return (base.CreateGraphics()); }
        void IControl.CreateControl() { base.CreateControl(); }
        DragDropEffects IControl.DoDragDrop(object data, DragDropEffects allowedEffects)
        {
            // Starts a drag from this control and returns the effect the drop target reported.
            return (base.DoDragDrop(data, allowedEffects));
        }
        void IControl.DrawToBitmap(System.Drawing.Bitmap bitmap, Rectangle targetBounds) { base.DrawToBitmap(bitmap, targetBounds); }
        Form IControl.FindForm() { return (base.FindForm()); }
        bool IControl.Focus() { return (base.Focus()); }
        System.Windows.Forms.Control IControl.GetChildAtPoint(Point pt, GetChildAtPointSkip skipValue)
        {
            // The skip flags let callers ignore invisible, disabled or transparent children when
            // hit-testing.
            return (base.GetChildAtPoint(pt, skipValue));
        }
        System.Windows.Forms.Control IControl.GetChildAtPoint(Point pt) { return (base.GetChildAtPoint(pt)); }
        IContainerControl IControl.GetContainerControl() { return (base.GetContainerControl()); }
        /// <summary>
        /// Walks the tab order of this control's children from ctl, forward or backward.
        /// </summary>
        System.Windows.Forms.Control IControl.GetNextControl(System.Windows.Forms.Control ctl, bool forward) { return (base.GetNextControl(ctl, forward)); }
        void IControl.Hide() { base.Hide(); }
        void IControl.Invalidate(Region region) { base.Invalidate(region); }
        void IControl.Invalidate(Region region, bool invalidateChildren) { base.Invalidate(region, invalidateChildren); }
        void IControl.Invalidate() { base.Invalidate(); }
        void IControl.Invalidate(bool invalidateChildren) { base.Invalidate(invalidateChildren); }
        void IControl.Invalidate(Rectangle rc) { base.Invalidate(rc); }
        void IControl.Invalidate(Rectangle rc, bool invalidateChildren) { base.Invalidate(rc, invalidateChildren); }
        object IControl.Invoke(Delegate method) { return (base.Invoke(method)); }
        void IControl.PerformLayout() { base.PerformLayout(); }
        /// <summary>
        /// Passing the affected control and property name lets layout handlers limit their work to
        /// that change.
        /// </summary>
        void IControl.PerformLayout(System.Windows.Forms.Control affectedControl, string affectedProperty) { base.PerformLayout(affectedControl, affectedProperty); }
        Point IControl.PointToClient(Point p) { return (base.PointToClient(p)); }
        Point IControl.PointToScreen(Point p) { return (base.PointToScreen(p)); }
        Rectangle IControl.RectangleToClient(Rectangle r) { return (base.RectangleToClient(r)); }
        Rectangle IControl.RectangleToScreen(Rectangle r) { return (base.RectangleToScreen(r)); }
        /// <summary>
        /// ResumeLayout balances an earlier SuspendLayout made through the same interface. The
        /// parameterless form also performs any pending layout.
        /// </summary>
        void IControl.ResumeLayout() { base.ResumeLayout(); }
        void IControl.ResumeLayout(bool performLayout) { base.ResumeLayout(performLayout); }
        void IControl.Scale(System.Drawing.SizeF ratio) { base.Scale(ratio); }
        void IControl.Select() { base.Select(); }
        /// <summary>
        /// Moves focus among the children in tab order; the flags control tab-stop filtering,
        /// nesting and wrap-around.
        /// </summary>
        bool IControl.SelectNextControl(System.Windows.Forms.Control ctl, bool forward, bool tabStopOnly, bool nested, bool wrap) { return (base.SelectNextControl(ctl, forward, tabStopOnly, nested, wrap)); }
        void IControl.SendToBack() { base.SendToBack(); }
        void IControl.SetBounds(int x, int y, int width, int height) { base.SetBounds(x, y, width, height); }
        /// <summary>
        /// The BoundsSpecified argument limits which of the four values are applied.
        /// </summary>
        void IControl.SetBounds(int x, int y, int width, int height, BoundsSpecified specified) { base.SetBounds(x, y, width, height, specified); }
        void IControl.Show() { base.Show(); }
        void IControl.SuspendLayout() { base.SuspendLayout(); }
        void IControl.Update() { base.Update(); }
        void IControl.ResetImeMode() { base.ResetImeMode(); }
        /// <summary>
        /// Each event accessor adds or removes the handler on this control's own event, so a
        /// handler attached through IControl fires exactly as if it were attached directly.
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
        /// <summary>
        /// Raised whenever CreateBinding or ClearBinding changes Enabled, which gives interface
        /// users a way to notice binding changes.
        /// </summary>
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
        /// <summary>
        /// Handlers here see text changes of the control, including those caused by bound data.
        /// </summary>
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
        /// <summary>
        /// Invalidated is raised after the Invalidate overloads above mark a region for repaint.
        /// </summary>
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
        /// Validating runs before the OnValidation write-back used by CreateBinding. Cancelling it
        /// keeps the edited value out of the data source and keeps focus in the control.
        /// </summary>
        event CancelEventHandler IControl.Validating { add { this.Validating += value; } remove { this.Validating -= value; } }
        /// <summary>
        /// Validated follows a successful Validating, after the bound value has been pushed to the
        /// data source.
        /// </summary>
        event EventHandler IControl.Validated { add { this.Validated += value; } remove { this.Validated -= value; } }
        event EventHandler IControl.ParentChanged { add { this.ParentChanged += value; } remove { this.ParentChanged -= value; } }
        event EventHandler IControl.ImeModeChanged { add { this.ImeModeChanged += value; } remove { this.ImeModeChanged -= value; } }
        #endregion

    }


}
