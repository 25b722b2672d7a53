/*
 * A DotNetBar ComboTree subclass that a form binds to one column of its data and later unbinds.
 * Enabled follows the binding state: CreateBinding turns it on and ClearBinding turns it off.
 * Source and BindedProperty are read each time CreateBinding runs, so they must be set before the
 * call. A new column or property takes effect only after ClearBinding and a fresh CreateBinding.
 * The IControl section gives code that holds only the interface the inherited Control surface: its
 * properties, methods and events, each passed straight to the base member.
 */
using System;
using System.Data;
using System.Windows.Forms;

using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;

using RennoRio.Forms;

using MercatorApi;

namespace RennoRio._BaseClasses
{
    #region " class Bindable_ComboTree "

    /// <summary>
    /// Designer category and toolbox item are turned off so the control is created in code and not
    /// offered in the designer toolbox. Through the two interfaces, forms can bind, unbind and
    /// handle it like the other bindable controls.
    /// </summary>
    [System.ComponentModel.DesignerCategory("")]
    [System.ComponentModel.ToolboxItem(false)]
    public class BindableComboTree : DevComponents.DotNetBar.Controls.ComboTree, RennoRio.Interfaces.IBindableControl, RennoRio.Interfaces.IControl
    {

        /// <summary>
        /// Does nothing beyond the base constructor. The field initializers leave Source empty and
        /// BindedProperty at "SelectedValue", so a new instance binds nothing until a form assigns
        /// Source.
        /// </summary>
        public BindableComboTree()
            : base()
        {
            
        }

        #region " Properties "

        /// <summary>
        /// An empty Source means CreateBinding binds nothing.
        /// </summary>
        private String _source = "";

        /// <summary>
        /// Setting Source on a control that is already bound leaves the existing binding on the old
        /// column. The new name is read only by the next CreateBinding, which must follow a
        /// ClearBinding.
        /// </summary>
        [System.ComponentModel.DefaultValue("")]
        [System.ComponentModel.Category("Data"),
        System.ComponentModel.Description("Mercator : field in the bounded DataTable" )]
        public String Source
        {
            get { return _source; }
            // The name is stored as given and is not checked here against the data source's
            // columns. A wrong name surfaces only when CreateBinding hands it to DataBindings.Add.
            set { _source = value; }
        }


        /// <summary>
        /// Name of the control property that gets bound. CreateBinding uses it as given, and
        /// ClearBinding only resets the display for "Text" and "SelectedValue".
        /// </summary>
        private String _bindedProperty = "SelectedValue";

        /// <summary>
        /// Changing BindedProperty while bound does not move the live binding. ClearBinding then
        /// picks its Text reset from the new value, not from the property that was actually bound.
        /// </summary>
        [System.ComponentModel.DefaultValue("SelectedValue")]
        [System.ComponentModel.Category("Data"),
        System.ComponentModel.Description("Mercator : binded property of this control" )]
        public String BindedProperty
        {
            get { return _bindedProperty; }
            // ClearBinding compares this string with == on strings, which is ordinal and
            // case-sensitive. A value such as "text" or "selectedvalue" matches neither branch
            // there, so the display is not blanked.
            set { _bindedProperty = value; }
        }
        #endregion


        #region " Methods "

        /// <summary>
        /// Binds BindedProperty to the Source column through the given BindingSource and enables
        /// the control. When the Api.IsNull check on Source gives an empty string, nothing is bound
        /// and Enabled is left as it was. WinForms throws if a second binding targets the same
        /// property, so ClearBinding must run before this is called again.
        /// </summary>
        public void CreateBinding(BindingSource bindingSource)
        {
            // Existe le champ source ?
            if (Api.IsNull(_source) != "")
            {
                // Bind ...
                this.DataBindings.Add(_bindedProperty, bindingSource, _source, false, DataSourceUpdateMode.OnValidation);
                // Enabled only after the binding is added, so the user cannot edit before a source
                // is attached.
                this.Enabled = true;
            }
        }

        /// <summary>
        /// Same as the BindingSource overload, but binds straight to the DataTable. Bindings made
        /// through different data sources do not share a position, so a form should use one
        /// overload consistently for its fields.
        /// </summary>
        public void CreateBinding(DataTable dt)
        {
            // Existe le champ source ?
            if (Api.IsNull(_source) != "")
            {
                // Same rule: adding a binding to an already bound property throws, so unbind
                // first.
                this.DataBindings.Add(_bindedProperty, dt, _source, false, DataSourceUpdateMode.OnValidation);
                // With a DataTable rather than a BindingSource, the current record comes from the
                // form's BindingContext entry for that table. Record navigation must go through
                // that entry, not through a BindingSource Position.
                this.Enabled = true;
            }
        }


        /// <summary>
        /// Removes every binding on the control, not only the one made by CreateBinding, then
        /// resets the display and disables the control.
        /// </summary>
        public void ClearBinding()
        {
            // Bindings are cleared before Text is reset so that the reset cannot be pushed back
            // into the data source as a user edit.
            this.DataBindings.Clear();

            // On remet a zero le controle
            if (_bindedProperty == "Text")
            {
                // With Text bound, emptying it leaves no stale value from the previous record on
                // screen.
                this.Text = ""; // On vide la zone de Texte
            }
            else if (_bindedProperty == "SelectedValue")
            {
                // This branch blanks only the shown text; SelectedValue is not assigned here. The
                // bindings were already cleared above, so nothing is written back to the old row.
                this.Text = "";
            }

            // Disabled until the next CreateBinding, so nothing can be typed while no source is
            // attached.
            this.Enabled = false;
        }

        #endregion

        #region IControl Membre

        /// <summary>
        /// The IControl members below are explicit interface implementations. They are reachable
        /// only through an IControl reference and each forwards unchanged to the inherited member,
        /// so behaviour matches the base control.
        /// </summary>
        string RennoRio.Interfaces.IControl.AccessibleDefaultActionDescription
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

        /// <summary>
        /// The string is what accessibility clients read as the longer description. Setting it
        /// through IControl or directly on the control changes the same base value.
        /// </summary>
        string RennoRio.Interfaces.IControl.AccessibleDescription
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

        /// <summary>
        /// Gives screen readers a name for the control. It is the same value whether set through
        /// IControl or directly on the control.
        /// </summary>
        string RennoRio.Interfaces.IControl.AccessibleName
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

        /// <summary>
        /// Leaving it at AccessibleRole.Default lets the control report its own role. Any other
        /// value replaces that role for accessibility clients.
        /// </summary>
        AccessibleRole RennoRio.Interfaces.IControl.AccessibleRole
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
        /// Read-only here; Bottom is Top plus Height. For example, Top 10 and Height 21 give Bottom
        /// 31, so moving the bottom edge means changing Top or Height.
        /// </summary>
        int RennoRio.Interfaces.IControl.Bottom
        {
            get { return base.Bottom; }
        }

        /// <summary>
        /// The interface exposes Bounds as write-only, so callers read the position and size
        /// through Location, Size, Left, Top, Right and Bottom.
        /// </summary>
        System.Drawing.Rectangle RennoRio.Interfaces.IControl.Bounds
        {
            // Assigning Bounds has the same effect as SetBounds with all four values, moving and
            // resizing the control in one step.
            set
            {
                base.Bounds = value;
            }
        }

        /// <summary>
        /// CanFocus is false while the control is hidden or disabled. After ClearBinding sets
        /// Enabled to false, this reads false until the next CreateBinding.
        /// </summary>
        bool RennoRio.Interfaces.IControl.CanFocus
        {
            get { return base.CanFocus; }
        }

        /// <summary>
        /// Follows the same rule as CanFocus. An unbound, disabled control cannot be selected, so
        /// Select through the interface has no effect then.
        /// </summary>
        bool RennoRio.Interfaces.IControl.CanSelect
        {
            get { return base.CanSelect; }
        }

        /// <summary>
        /// While true, mouse input is routed to this control even when the pointer is outside its
        /// bounds. Set it back to false to release it.
        /// </summary>
        bool RennoRio.Interfaces.IControl.Capture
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
        /// The bindings use DataSourceUpdateMode.OnValidation. If this is set to false, leaving the
        /// control raises no Validating, and the edited value is not pushed to the data source on
        /// leave.
        /// </summary>
        bool RennoRio.Interfaces.IControl.CausesValidation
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
        /// Read-only and in client coordinates, so the origin is always (0, 0). Its size excludes
        /// the border, unlike Size.
        /// </summary>
        System.Drawing.Rectangle RennoRio.Interfaces.IControl.ClientRectangle
        {
            get { return base.ClientRectangle; }
        }

        /// <summary>
        /// Setting ClientSize resizes the whole control so that the inner area gets the given size.
        /// The outer Size then includes the border on top of that.
        /// </summary>
        System.Drawing.Size RennoRio.Interfaces.IControl.ClientSize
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
        /// Read-only metadata taken from assembly attributes. It has nothing to do with the bound
        /// data.
        /// </summary>
        string RennoRio.Interfaces.IControl.CompanyName
        {
            get { return base.CompanyName; }
        }

        /// <summary>
        /// True when this control or any of its child controls has focus. Focused alone would miss
        /// the case where a child has it.
        /// </summary>
        bool RennoRio.Interfaces.IControl.ContainsFocus
        {
            get { return base.ContainsFocus; }
        }

        /// <summary>
        /// The live child collection of the control, not a copy. Adding or removing through it
        /// changes the control itself.
        /// </summary>
        Control.ControlCollection RennoRio.Interfaces.IControl.Controls
        {
            get { return base.Controls; }
        }

        /// <summary>
        /// False until the window handle exists. Invoke and BeginInvoke below rely on that handle.
        /// </summary>
        bool RennoRio.Interfaces.IControl.Created
        {
            get { return base.Created; }
        }

        /// <summary>
        /// Once true, handle-based calls such as Invoke throw ObjectDisposedException. Callers on
        /// other threads should check it first.
        /// </summary>
        bool RennoRio.Interfaces.IControl.IsDisposed
        {
            get { return base.IsDisposed; }
        }

        /// <summary>
        /// True only while Dispose is running. Handlers can use it to skip work during teardown.
        /// </summary>
        bool RennoRio.Interfaces.IControl.Disposing
        {
            get { return base.Disposing; }
        }

        /// <summary>
        /// The same flag that CreateBinding sets and ClearBinding clears. Setting it true through
        /// the interface while unbound lets the user edit a control with no source attached. The
        /// next CreateBinding or ClearBinding overwrites it.
        /// </summary>
        bool RennoRio.Interfaces.IControl.Enabled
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

        /// <summary>
        /// True when the Controls collection holds at least one child.
        /// </summary>
        bool RennoRio.Interfaces.IControl.HasChildren
        {
            get { return base.HasChildren; }
        }

        /// <summary>
        /// Setting Height raises SizeChanged and Resize, which handlers can subscribe to through
        /// the forwarded events further down.
        /// </summary>
        int RennoRio.Interfaces.IControl.Height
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
        /// Check this before Invoke or BeginInvoke from a worker thread. Both need an existing
        /// handle to marshal onto the UI thread.
        /// </summary>
        bool RennoRio.Interfaces.IControl.IsHandleCreated
        {
            get { return base.IsHandleCreated; }
        }

        /// <summary>
        /// Controls whether the control is visible to accessibility client applications.
        /// </summary>
        bool RennoRio.Interfaces.IControl.IsAccessible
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

        /// <summary>
        /// True when a right-to-left layout mirrors the control's drawing. Coordinates inside the
        /// control are then flipped horizontally.
        /// </summary>
        bool RennoRio.Interfaces.IControl.IsMirrored
        {
            get { return base.IsMirrored; }
        }

        /// <summary>
        /// Left is the same value as Location.X, relative to the parent's client area. Setting it
        /// raises LocationChanged and Move.
        /// </summary>
        int RennoRio.Interfaces.IControl.Left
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

        /// <summary>
        /// Expressed in the parent's client coordinates, so the same point lands elsewhere under a
        /// different parent.
        /// </summary>
        System.Drawing.Point RennoRio.Interfaces.IControl.Location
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
        /// Space kept outside the control by layout containers that honour margins. It does not
        /// change the control's own size.
        /// </summary>
        System.Windows.Forms.Padding RennoRio.Interfaces.IControl.Margin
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
        /// Controls.Find and keyed lookups use this name. DataBindings are keyed by property, not
        /// by control name, so renaming leaves the binding intact.
        /// </summary>
        string RennoRio.Interfaces.IControl.Name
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
        /// Setting Parent moves the control into the new parent's Controls collection. A bound
        /// control normally takes its BindingContext from its parent, so a move can change which
        /// currency manager supplies the current record.
        /// </summary>
        System.Windows.Forms.Control RennoRio.Interfaces.IControl.Parent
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

        /// <summary>
        /// Read-only metadata from assembly attributes, like CompanyName.
        /// </summary>
        string RennoRio.Interfaces.IControl.ProductName
        {
            get { return base.ProductName; }
        }

        /// <summary>
        /// Read-only metadata from assembly attributes, like CompanyName and ProductName.
        /// </summary>
        string RennoRio.Interfaces.IControl.ProductVersion
        {
            get { return base.ProductVersion; }
        }

        /// <summary>
        /// True while the window handle is being destroyed and rebuilt. Handle-based calls made
        /// during that time may run against the old handle.
        /// </summary>
        bool RennoRio.Interfaces.IControl.RecreatingHandle
        {
            get { return base.RecreatingHandle; }
        }

        /// <summary>
        /// The region limits both where the control paints and where it receives mouse input. Null
        /// means the full rectangle.
        /// </summary>
        System.Drawing.Region RennoRio.Interfaces.IControl.Region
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
        /// Read-only; Right is Left plus Width. For example, Left 12 and Width 200 give Right 212.
        /// </summary>
        int RennoRio.Interfaces.IControl.Right
        {
            get { return base.Right; }
        }

        /// <summary>
        /// Includes the border, unlike ClientSize. Setting it raises SizeChanged and Resize.
        /// </summary>
        System.Drawing.Size RennoRio.Interfaces.IControl.Size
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
        /// Order within the parent's tab sequence. Ties between siblings fall back to z-order.
        /// </summary>
        int RennoRio.Interfaces.IControl.TabIndex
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

        /// <summary>
        /// When false, Tab skips the control. A mouse click can still focus it if CanFocus allows.
        /// </summary>
        bool RennoRio.Interfaces.IControl.TabStop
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
        /// A free slot for caller data; nothing in this class reads or writes it.
        /// </summary>
        object RennoRio.Interfaces.IControl.Tag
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

        /// <summary>
        /// Top is the same value as Location.Y, relative to the parent's client area.
        /// </summary>
        int RennoRio.Interfaces.IControl.Top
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
        /// Walks up the parent chain to the outermost control. Returns null while the control has
        /// no top-level ancestor.
        /// </summary>
        Control RennoRio.Interfaces.IControl.TopLevelControl
        {
            get { return base.TopLevelControl; }
        }

        /// <summary>
        /// When true, the wait cursor is shown over this control and its children, regardless of
        /// Cursor.
        /// </summary>
        bool RennoRio.Interfaces.IControl.UseWaitCursor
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
        /// Hiding the control makes CanFocus and CanSelect false and raises VisibleChanged. The
        /// data binding itself stays in place.
        /// </summary>
        bool RennoRio.Interfaces.IControl.Visible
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

        /// <summary>
        /// Setting Width raises SizeChanged and Resize; Right follows as Left plus Width.
        /// </summary>
        int RennoRio.Interfaces.IControl.Width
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
        /// The size the control reports it would like under automatic layout. It is read-only and
        /// may differ from the current Size.
        /// </summary>
        System.Drawing.Size RennoRio.Interfaces.IControl.PreferredSize
        {
            get { return base.PreferredSize; }
        }

        /// <summary>
        /// Inner spacing between the control's edge and its content, as opposed to Margin, which
        /// lies outside.
        /// </summary>
        System.Windows.Forms.Padding RennoRio.Interfaces.IControl.Padding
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
        /// Input Method Editor mode for this control. ImeModeChanged below fires when it changes.
        /// </summary>
        System.Windows.Forms.ImeMode RennoRio.Interfaces.IControl.ImeMode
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
        /// Forwards to the base ResetBindings. ClearBinding is the method that removes data
        /// bindings.
        /// </summary>
        void RennoRio.Interfaces.IControl.ResetBindings()
        {
            base.ResetBindings();
        }

        /// <summary>
        /// The call is queued on the control's UI thread, and that thread needs a window handle.
        /// Check IsHandleCreated first when calling from another thread.
        /// </summary>
        IAsyncResult RennoRio.Interfaces.IControl.BeginInvoke(Delegate method)
        {
            return base.BeginInvoke(method);
        }

        /// <summary>
        /// Moves the control to the top of its parent's z-order, so it paints over overlapping
        /// siblings.
        /// </summary>
        void RennoRio.Interfaces.IControl.BringToFront()
        {
            base.BringToFront();
        }

        /// <summary>
        /// True when ctl is a child or deeper descendant of this control. A control is not counted
        /// as containing itself.
        /// </summary>
        bool RennoRio.Interfaces.IControl.Contains(Control ctl)
        {
            return base.Contains(ctl);
        }

        /// <summary>
        /// The returned Graphics wraps a device context. The caller must dispose it, and anything
        /// drawn with it is lost at the next repaint.
        /// </summary>
        System.Drawing.Graphics RennoRio.Interfaces.IControl.CreateGraphics()
        {
            return base.CreateGraphics();
        }

        /// <summary>
        /// Creates the control and its children if the control is visible. Created and
        /// IsHandleCreated report the result.
        /// </summary>
        void RennoRio.Interfaces.IControl.CreateControl()
        {
            base.CreateControl();
        }

        /// <summary>
        /// Blocks until the drag ends and returns the effect the drop target chose, or
        /// DragDropEffects.None if nothing accepted it.
        /// </summary>
        DragDropEffects RennoRio.Interfaces.IControl.DoDragDrop(object data, DragDropEffects allowedEffects)
        {
            return base.DoDragDrop(data, allowedEffects);
        }

        /// <summary>
        /// Renders the control into the given bitmap area. It is useful for previews while the
        /// control is off screen.
        /// </summary>
        void RennoRio.Interfaces.IControl.DrawToBitmap(System.Drawing.Bitmap bitmap, System.Drawing.Rectangle targetBounds)
        {
            base.DrawToBitmap(bitmap, targetBounds);
        }

        /// <summary>
        /// Walks up the parents to the containing Form and returns null when there is none.
        /// </summary>
        Form RennoRio.Interfaces.IControl.FindForm()
        {
            return base.FindForm();
        }

        /// <summary>
        /// Returns false when focus cannot be set, for example while ClearBinding has left the
        /// control disabled.
        /// </summary>
        bool RennoRio.Interfaces.IControl.Focus()
        {
            return base.Focus();
        }

        /// <summary>
        /// The point is in client coordinates. The skip flags can pass over hidden, disabled or
        /// transparent children.
        /// </summary>
        Control RennoRio.Interfaces.IControl.GetChildAtPoint(System.Drawing.Point pt, GetChildAtPointSkip skip)
        {
            return base.GetChildAtPoint(pt, skip);
        }

        /// <summary>
        /// Same as the overload above with no children skipped.
        /// </summary>
        Control RennoRio.Interfaces.IControl.GetChildAtPoint(System.Drawing.Point pt)
        {
            return base.GetChildAtPoint(pt);
        }

        /// <summary>
        /// Returns the nearest ancestor, or this control, that manages focus for its children.
        /// </summary>
        IContainerControl RennoRio.Interfaces.IControl.GetContainerControl()
        {
            return base.GetContainerControl();
        }

        /// <summary>
        /// Finds the next or previous control in tab order relative to ctl. It returns null at the
        /// end of the sequence.
        /// </summary>
        Control RennoRio.Interfaces.IControl.GetNextControl(Control ctl, bool forward)
        {
            return base.GetNextControl(ctl, forward);
        }

        /// <summary>
        /// Sets Visible to false, so VisibleChanged fires. The data binding stays in place.
        /// </summary>
        void RennoRio.Interfaces.IControl.Hide()
        {
            base.Hide();
        }

        /// <summary>
        /// Marks the region for repaint. Painting happens later, when the message queue is
        /// processed, unless Update is called.
        /// </summary>
        void RennoRio.Interfaces.IControl.Invalidate(System.Drawing.Region region)
        {
            base.Invalidate(region);
        }

        /// <summary>
        /// The flag decides whether child controls are repainted as well.
        /// </summary>
        void RennoRio.Interfaces.IControl.Invalidate(System.Drawing.Region region, bool invalidateChildren)
        {
            base.Invalidate(region, invalidateChildren);
        }

        /// <summary>
        /// Marks the whole client area for a later repaint.
        /// </summary>
        void RennoRio.Interfaces.IControl.Invalidate()
        {
            base.Invalidate();
        }

        /// <summary>
        /// Whole client area, with children included when the flag is true.
        /// </summary>
        void RennoRio.Interfaces.IControl.Invalidate(bool invalidateChildren)
        {
            base.Invalidate(invalidateChildren);
        }

        /// <summary>
        /// The rectangle is in client coordinates.
        /// </summary>
        void RennoRio.Interfaces.IControl.Invalidate(System.Drawing.Rectangle rc)
        {
            base.Invalidate(rc);
        }

        void RennoRio.Interfaces.IControl.Invalidate(System.Drawing.Rectangle rc, bool invalidateChildren)
        {
            // Same as the rectangle overload, with children included on request.
            base.Invalidate(rc, invalidateChildren);
        }

        /// <summary>
        /// Blocks until the UI thread has run the delegate, and needs a window handle. Calling it
        /// from the UI thread runs the delegate at once.
        /// </summary>
        object RennoRio.Interfaces.IControl.Invoke(Delegate method)
        {
            return base.Invoke(method);
        }

        /// <summary>
        /// Runs layout now, even if layout logic is pending. Inside a SuspendLayout block it has no
        /// effect until ResumeLayout.
        /// </summary>
        void RennoRio.Interfaces.IControl.PerformLayout()
        {
            base.PerformLayout();
        }

        void RennoRio.Interfaces.IControl.PerformLayout(Control affectedControl, string affectedProperty)
        {
            // Passes the changed control and property name to the layout logic so it can react to
            // that change.
            base.PerformLayout(affectedControl, affectedProperty);
        }

        System.Drawing.Point RennoRio.Interfaces.IControl.PointToClient(System.Drawing.Point p)
        {
            // Converts a screen point to client coordinates. If the client origin is at screen
            // (300, 200), screen (305, 205) becomes (5, 5).
            return base.PointToClient(p);
        }

        System.Drawing.Point RennoRio.Interfaces.IControl.PointToScreen(System.Drawing.Point p)
        {
            // The inverse of PointToClient: with the same origin, client (5, 5) becomes screen
            // (305, 205).
            return base.PointToScreen(p);
        }

        System.Drawing.Rectangle RennoRio.Interfaces.IControl.RectangleToClient(System.Drawing.Rectangle r)
        {
            // Same conversion as PointToClient, applied to a rectangle's location; the size is
            // unchanged.
            return base.RectangleToClient(r);
        }

        System.Drawing.Rectangle RennoRio.Interfaces.IControl.RectangleToScreen(System.Drawing.Rectangle r)
        {
            // Same conversion as PointToScreen, applied to a rectangle's location.
            return base.RectangleToScreen(r);
        }

        void RennoRio.Interfaces.IControl.ResumeLayout()
        {
            // Ends a SuspendLayout block and performs any pending layout. Each SuspendLayout needs
            // a matching call.
            base.ResumeLayout();
        }

        void RennoRio.Interfaces.IControl.ResumeLayout(bool performLayout)
        {
            // Passing false resumes layout without running the pending layout pass at once.
            base.ResumeLayout(performLayout);
        }

        void RennoRio.Interfaces.IControl.Scale(System.Drawing.SizeF factor)
        {
            // Multiplies location and size by the factor. For example, SizeF(2, 1) doubles the
            // width and leaves the height.
            base.Scale(factor);
        }

        void RennoRio.Interfaces.IControl.Select()
        {
            // Activates the control. Nothing happens while CanSelect is false, for example after
            // ClearBinding.
            base.Select();
        }

        bool RennoRio.Interfaces.IControl.SelectNextControl(Control ctl, bool forward, bool tabStopOnly, bool nested, bool wrap)
        {
            // Moves focus along the tab order starting from ctl. It returns true when a control
            // was selected; wrap lets the search restart from the first control.
            return base.SelectNextControl(ctl, forward, tabStopOnly, nested, wrap);
        }

        void RennoRio.Interfaces.IControl.SendToBack()
        {
            // Moves the control to the bottom of the parent's z-order, behind overlapping
            // siblings.
            base.SendToBack();
        }

        void RennoRio.Interfaces.IControl.SetBounds(int x, int y, int width, int height)
        {
            // Sets position and size together; it is equivalent to assigning Bounds through the
            // interface.
            base.SetBounds(x, y, width, height);
        }

        void RennoRio.Interfaces.IControl.SetBounds(int x, int y, int width, int height, BoundsSpecified specified)
        {
            // Only the parts named in specified change. For example, SetBounds(0, 0, 200, 0,
            // BoundsSpecified.Width) sets Width to 200 and leaves Location and Height alone.
            base.SetBounds(x, y, width, height, specified);
        }

        void RennoRio.Interfaces.IControl.Show()
        {
            // Sets Visible to true, so VisibleChanged fires.
            base.Show();
        }

        void RennoRio.Interfaces.IControl.SuspendLayout()
        {
            // Postpones layout until the matching ResumeLayout, so several size and position
            // changes cost one layout pass.
            base.SuspendLayout();
        }

        void RennoRio.Interfaces.IControl.Update()
        {
            // Paints any invalidated area now rather than waiting for the message queue, typically
            // right after Invalidate.
            base.Update();
        }

        void RennoRio.Interfaces.IControl.ResetImeMode()
        {
            // Returns ImeMode to its default value.
            base.ResetImeMode();
        }

        /// <summary>
        /// Each event accessor below attaches the handler to the base event, or detaches it. A
        /// handler added through IControl therefore fires just like one added directly, and must be
        /// removed the same way to release it.
        /// </summary>
        event EventHandler RennoRio.Interfaces.IControl.AutoSizeChanged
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

        event EventHandler RennoRio.Interfaces.IControl.BackColorChanged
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

        event EventHandler RennoRio.Interfaces.IControl.BackgroundImageChanged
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

        event EventHandler RennoRio.Interfaces.IControl.BackgroundImageLayoutChanged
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

        /// <summary>
        /// Fires when the control's BindingContext changes, for example after a new Parent. The
        /// existing binding then follows the new context.
        /// </summary>
        event EventHandler RennoRio.Interfaces.IControl.BindingContextChanged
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

        event EventHandler RennoRio.Interfaces.IControl.CausesValidationChanged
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

        event EventHandler RennoRio.Interfaces.IControl.ClientSizeChanged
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

        event EventHandler RennoRio.Interfaces.IControl.ContextMenuChanged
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

        event EventHandler RennoRio.Interfaces.IControl.ContextMenuStripChanged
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

        event EventHandler RennoRio.Interfaces.IControl.CursorChanged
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

        event EventHandler RennoRio.Interfaces.IControl.DockChanged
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
        /// Fires when CreateBinding or ClearBinding actually changes Enabled. Calling ClearBinding
        /// twice raises it only the first time.
        /// </summary>
        event EventHandler RennoRio.Interfaces.IControl.EnabledChanged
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

        event EventHandler RennoRio.Interfaces.IControl.FontChanged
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

        event EventHandler RennoRio.Interfaces.IControl.ForeColorChanged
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

        event EventHandler RennoRio.Interfaces.IControl.LocationChanged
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

        event EventHandler RennoRio.Interfaces.IControl.MarginChanged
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

        event EventHandler RennoRio.Interfaces.IControl.RegionChanged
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

        event EventHandler RennoRio.Interfaces.IControl.RightToLeftChanged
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

        event EventHandler RennoRio.Interfaces.IControl.SizeChanged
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

        event EventHandler RennoRio.Interfaces.IControl.TabIndexChanged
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

        event EventHandler RennoRio.Interfaces.IControl.TabStopChanged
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

        /// <summary>
        /// Fires when ClearBinding blanks Text, but only if the text was not already empty.
        /// </summary>
        event EventHandler RennoRio.Interfaces.IControl.TextChanged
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

        event EventHandler RennoRio.Interfaces.IControl.VisibleChanged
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

        event EventHandler RennoRio.Interfaces.IControl.Click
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

        event ControlEventHandler RennoRio.Interfaces.IControl.ControlAdded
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

        event ControlEventHandler RennoRio.Interfaces.IControl.ControlRemoved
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
        /// Like the other drag target events, DragDrop fires only when the control's AllowDrop is
        /// true.
        /// </summary>
        event DragEventHandler RennoRio.Interfaces.IControl.DragDrop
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

        /// <summary>
        /// Raised when a drag first enters the control. The handler sets the allowed effect, which
        /// decides whether DragOver and DragDrop follow.
        /// </summary>
        event DragEventHandler RennoRio.Interfaces.IControl.DragEnter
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

        event DragEventHandler RennoRio.Interfaces.IControl.DragOver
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

        event EventHandler RennoRio.Interfaces.IControl.DragLeave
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
        /// Raised on the control that started a drag with DoDragDrop. It lets that control change
        /// the cursor while the drag runs.
        /// </summary>
        event GiveFeedbackEventHandler RennoRio.Interfaces.IControl.GiveFeedback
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
        /// A place to start work that needs the handle, such as Invoke, without polling
        /// IsHandleCreated.
        /// </summary>
        event EventHandler RennoRio.Interfaces.IControl.HandleCreated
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

        /// <summary>
        /// After this fires, Invoke and BeginInvoke can no longer marshal through the old handle.
        /// </summary>
        event EventHandler RennoRio.Interfaces.IControl.HandleDestroyed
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

        /// <summary>
        /// Raised when the user asks for help on the control, for example with F1.
        /// </summary>
        event HelpEventHandler RennoRio.Interfaces.IControl.HelpRequested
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

        /// <summary>
        /// Raised by each Invalidate call above, before the actual repaint.
        /// </summary>
        event InvalidateEventHandler RennoRio.Interfaces.IControl.Invalidated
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

        event EventHandler RennoRio.Interfaces.IControl.PaddingChanged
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
        /// Raised when the control repaints. Drawing done here survives repaints, unlike drawing
        /// through CreateGraphics.
        /// </summary>
        event PaintEventHandler RennoRio.Interfaces.IControl.Paint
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

        /// <summary>
        /// Raised on the drag source during a drag. The handler can cancel the drag or let it go
        /// on.
        /// </summary>
        event QueryContinueDragEventHandler RennoRio.Interfaces.IControl.QueryContinueDrag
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

        event QueryAccessibilityHelpEventHandler RennoRio.Interfaces.IControl.QueryAccessibilityHelp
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

        event EventHandler RennoRio.Interfaces.IControl.DoubleClick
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

        /// <summary>
        /// Enter fires when focus arrives, before GotFocus. On the way out, Leave comes before
        /// Validating.
        /// </summary>
        event EventHandler RennoRio.Interfaces.IControl.Enter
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

        event EventHandler RennoRio.Interfaces.IControl.GotFocus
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
        /// Fires before KeyPress and KeyUp for the same key.
        /// </summary>
        event KeyEventHandler RennoRio.Interfaces.IControl.KeyDown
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

        event KeyPressEventHandler RennoRio.Interfaces.IControl.KeyPress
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

        event KeyEventHandler RennoRio.Interfaces.IControl.KeyUp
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

        event LayoutEventHandler RennoRio.Interfaces.IControl.Layout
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

        /// <summary>
        /// Fires before Validating and Validated when focus moves to a control whose
        /// CausesValidation is true.
        /// </summary>
        event EventHandler RennoRio.Interfaces.IControl.Leave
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

        event EventHandler RennoRio.Interfaces.IControl.LostFocus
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

        /// <summary>
        /// Fires after MouseDown and MouseUp for the same button.
        /// </summary>
        event MouseEventHandler RennoRio.Interfaces.IControl.MouseClick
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

        event MouseEventHandler RennoRio.Interfaces.IControl.MouseDoubleClick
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

        event EventHandler RennoRio.Interfaces.IControl.MouseCaptureChanged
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

        /// <summary>
        /// Starts the MouseDown, MouseUp, Click sequence; mouse capture is usually taken here.
        /// </summary>
        event MouseEventHandler RennoRio.Interfaces.IControl.MouseDown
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

        event EventHandler RennoRio.Interfaces.IControl.MouseEnter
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

        event EventHandler RennoRio.Interfaces.IControl.MouseLeave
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

        event EventHandler RennoRio.Interfaces.IControl.MouseHover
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

        event MouseEventHandler RennoRio.Interfaces.IControl.MouseMove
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

        event MouseEventHandler RennoRio.Interfaces.IControl.MouseUp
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
        /// Goes to the control that has focus, not necessarily the one under the pointer.
        /// </summary>
        event MouseEventHandler RennoRio.Interfaces.IControl.MouseWheel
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

        /// <summary>
        /// Fires along with LocationChanged whenever Left, Top, Location or Bounds moves the
        /// control.
        /// </summary>
        event EventHandler RennoRio.Interfaces.IControl.Move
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

        /// <summary>
        /// Fires along with SizeChanged for changes made through Width, Height, Size, ClientSize,
        /// Bounds or SetBounds.
        /// </summary>
        event EventHandler RennoRio.Interfaces.IControl.Resize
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

        event UICuesEventHandler RennoRio.Interfaces.IControl.ChangeUICues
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

        event EventHandler RennoRio.Interfaces.IControl.StyleChanged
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

        event EventHandler RennoRio.Interfaces.IControl.SystemColorsChanged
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
        /// Validating fires before an OnValidation binding writes back. A handler that cancels it
        /// keeps the value out of the data source.
        /// </summary>
        event System.ComponentModel.CancelEventHandler RennoRio.Interfaces.IControl.Validating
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
        /// Fires after Validating completes without being cancelled.
        /// </summary>
        event EventHandler RennoRio.Interfaces.IControl.Validated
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
        /// Fires when Parent changes. A binding may then take its current record from the new
        /// parent's context.
        /// </summary>
        event EventHandler RennoRio.Interfaces.IControl.ParentChanged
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
        /// Fires when ImeMode changes, including a change made by ResetImeMode.
        /// </summary>
        event EventHandler RennoRio.Interfaces.IControl.ImeModeChanged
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
    #endregion

}
