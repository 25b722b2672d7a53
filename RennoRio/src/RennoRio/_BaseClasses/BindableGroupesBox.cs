/*
 * Makes a control derived from Groupes bindable to one column of a data source, and exposes it
 * through the IControl interface. A caller sets Source to a column name, and optionally
 * BindedProperty to the control property that should carry the value. The caller then calls one of
 * the CreateBinding overloads, which adds a single two-way binding and enables the control.
 * ClearBinding reverses this: it drops the bindings, resets Value when the bound property is still
 * the initial one, and disables the control, so Enabled follows whether a binding is in place. The
 * rest of the class is explicit IControl implementation that forwards properties, methods and
 * events to the inherited Control members.
 */
namespace RennoRio._BaseClasses 
{
using System;
using System.Text;
using System.Data;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using MercatorApi;
using Dialogs2;

#region « BindableGroupesBox » BindableGroupesBox
    /// <summary>
    /// ToolboxItem(false) keeps the class from being offered as an item in the designer toolbox.
    /// </summary>
    [System.ComponentModel.ToolboxItem(false), 
    DesignerCategoryAttribute("")]
    public class BindableGroupesBox : Groupes, RennoRio.Interfaces.IBindableControl, RennoRio.Interfaces.IControl
    {
        #region « Variables »
        /// <summary>
        /// Column name in the bound source. Both CreateBinding overloads add a binding only when
        /// Api.IsNull applied to this value yields something other than an empty string.
        /// </summary>
        string _Source = "";
        /// <summary>
        /// Name of this control's property that receives the column value. ClearBinding compares
        /// against the same pooled string to decide whether Value must be reset.
        /// </summary>
        string _BindedProperty = StringPool.GetString(989755);
        #endregion
        #region « Constructors »
        /// <summary>
        /// Adds nothing to the base constructor. The binding fields keep their initializers until
        /// Source and BindedProperty are assigned.
        /// </summary>
        public BindableGroupesBox() : base()
        {
        }
        #endregion


#region « Propriétés »
#region « Source »
        /// <summary>
        /// Only stored here. Changing Source after CreateBinding does not touch the binding already
        /// added, so to switch columns call ClearBinding and then CreateBinding again.
        /// </summary>
        [Category("Data"), 
        DefaultValue(""), 
        System.ComponentModel.DescriptionAttribute("Mercator : field in the bounded DataTable")]
        public string Source
        {
            set
            {
                // No validation is done. Whatever is assigned is handed to Api.IsNull and to
                // DataBindings.Add at binding time.
                _Source = value;
            }
            get
            {
                return _Source;
            }
        }
#endregion
#region « BindedProperty »
        /// <summary>
        /// The DefaultValue attribute only guides the designer's serialization and reset. The
        /// starting value at run time is the pooled string assigned to the field.
        /// </summary>
        [System.ComponentModel.DescriptionAttribute("Mercator : binded property of this control"), 
        DefaultValue("Value"), 
        Category("Data")]
        public string BindedProperty
        {
            set
            {
                // As with Source, a change after CreateBinding leaves the existing binding on the
                // old property. The new name matters only for the next CreateBinding and for the
                // check in ClearBinding.
                _BindedProperty = value;
            }
            get
            {
                return _BindedProperty;
            }
        }
#endregion
#endregion

#region « Public methods »

/// <summary>
/// Binds through a BindingSource, so the control follows that BindingSource's current row and
/// shares its position with other controls bound to it. formattingEnabled false passes values
/// through without formatting or parsing. OnPropertyChanged writes each change of the bound
/// property back to the current row at once, rather than on validation.
/// </summary>
public void CreateBinding(BindingSource bindingSource)
{

    // An empty Api.IsNull result adds nothing and leaves Enabled as it was, so a control disabled
    // by ClearBinding stays disabled.
    if (Api.IsNull(_Source) != "")
    {
        // WinForms rejects a second binding to the same property, so calling CreateBinding twice
        // without ClearBinding in between throws. A Source that does not name a member of the data
        // source is also rejected by the binding with an exception.
        System.Windows.Forms.Binding bi = this.DataBindings.Add(_BindedProperty, bindingSource, _Source, false, DataSourceUpdateMode.OnPropertyChanged);
        // The control is enabled only after the binding exists, so it becomes editable once it has
        // a row to show and write back to.
        Enabled = true;
    }

}

/// <summary>
/// Same as the BindingSource overload, but binds straight to the DataTable. The row position then
/// comes from the CurrencyManager that the form's BindingContext keeps for that table, shared with
/// every control bound to the same table in that context.
/// </summary>
public void CreateBinding(DataTable dt)
{

    // Same guard as the other overload: an empty Api.IsNull result leaves the control unbound and
    // Enabled unchanged.
    if (Api.IsNull(_Source) != "")
    {
        // Two-way, unformatted, and written back on each property change, as in the BindingSource
        // overload. _Source must name a column of dt.
        System.Windows.Forms.Binding bi = this.DataBindings.Add(_BindedProperty, dt, _Source, false, DataSourceUpdateMode.OnPropertyChanged);
        Enabled = true;
    }

}

/// <summary>
/// Undoes CreateBinding. It empties the whole DataBindings collection, not just the binding
/// CreateBinding added, so any other binding placed on this control is dropped as well.
/// </summary>
public void ClearBinding()
{

    // Clearing first detaches the control from the row. The Value reset below therefore cannot be
    // pushed into the data source through the OnPropertyChanged update mode.
    this.DataBindings.Clear();
    // Value is reset only while the bound property is still the initial pooled name. For example,
    // with BindedProperty set to "Text" the test fails, and Value keeps what the last bound row
    // gave it.
    if (_BindedProperty == StringPool.GetString(989755))
    {
        Value = ""; 
    }
    // The control stays disabled until a later CreateBinding passes its guard and sets Enabled
    // back to true.
    Enabled = false;

}
#endregion

    #region "IControl members"
        /// <summary>
        /// From here on, every IControl member is an explicit implementation that forwards to the
        /// inherited Control member of the same name. Code holding only an IControl reference
        /// therefore gets the control's normal behaviour. Inside an explicit implementation, this.X
        /// resolves to the public inherited member and not back to the interface member, so these
        /// bodies do not call themselves.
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
        
        AccessibleRole RennoRio.Interfaces.IControl.AccessibleRole
        {
            get { return this.AccessibleRole; }
            set { this.AccessibleRole = value; }
        }
        
        /// <summary>
        /// Read-only because Control derives Bottom from Top plus Height. For example, Top 10 and
        /// Height 40 give Bottom 50, so move the control through Top or Height.
        /// </summary>
        int RennoRio.Interfaces.IControl.Bottom
        {
            get { return this.Bottom; }
        }
        
        /// <summary>
        /// The interface only sets Bounds. Reading position and size goes through Location and
        /// Size, or Left, Top, Width and Height.
        /// </summary>
        System.Drawing.Rectangle RennoRio.Interfaces.IControl.Bounds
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
        /// Setting Capture to true routes mouse input to this control until it is set back to false
        /// or another control takes the capture.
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
        
        /// <summary>
        /// ClientRectangle leaves out borders and so can be smaller than Bounds. Writing ClientSize
        /// changes Size by the border amount.
        /// </summary>
        System.Drawing.Rectangle RennoRio.Interfaces.IControl.ClientRectangle
        {
            get { return this.ClientRectangle; }
        }
        
        System.Drawing.Size RennoRio.Interfaces.IControl.ClientSize
        {
            get { return this.ClientSize; }
            set { this.ClientSize = value; }
        }
        
        /// <summary>
        /// CompanyName, ProductName and ProductVersion come from the assembly attributes of the
        /// application containing the control, not from anything set in this class.
        /// </summary>
        string RennoRio.Interfaces.IControl.CompanyName
        {
            get { return this.CompanyName; }
        }
        
        bool RennoRio.Interfaces.IControl.ContainsFocus
        {
            get { return this.ContainsFocus; }
        }
        
        System.Windows.Forms.Control.ControlCollection RennoRio.Interfaces.IControl.Controls
        {
            get { return this.Controls; }
        }
        
        /// <summary>
        /// Created reports whether the control has been created. IsHandleCreated, further down,
        /// reports whether its window handle exists, which Invoke and BeginInvoke need.
        /// </summary>
        bool RennoRio.Interfaces.IControl.Created
        {
            get { return this.Created; }
        }

        /// <summary>
        /// IsDisposed turns true once disposal has finished. Disposing is true only while disposal
        /// is under way.
        /// </summary>
        bool RennoRio.Interfaces.IControl.IsDisposed
        {
            get { return this.IsDisposed; }
        }
        
        bool RennoRio.Interfaces.IControl.Disposing
        {
            get { return this.Disposing; }
        }
        
        /// <summary>
        /// This is the same flag that CreateBinding and ClearBinding set. A caller can therefore
        /// enable an unbound control or disable a bound one through the interface.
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
        /// Setting Parent adds the control to that parent's Controls collection. Setting null
        /// removes it from its current parent.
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
        
        /// <summary>
        /// Tag is free storage for callers; nothing in this class reads or writes it.
        /// </summary>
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

        /// <summary>
        /// Read-only because layout computes PreferredSize from the control's content and settings.
        /// </summary>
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
        
        /// <summary>
        /// Forwards to the control's own ResetBindings. Within this class, DataBindings is emptied
        /// only by ClearBinding.
        /// </summary>
        void RennoRio.Interfaces.IControl.ResetBindings()
        {
            this.ResetBindings();
        }
        
        /// <summary>
        /// BeginInvoke queues the delegate for the thread that owns the handle and returns at once.
        /// Invoke, further down, waits for the result. Both throw InvalidOperationException while
        /// no handle exists.
        /// </summary>
        System.IAsyncResult RennoRio.Interfaces.IControl.BeginInvoke(System.Delegate method)
        {
            return this.BeginInvoke(method);
        }
        
        void RennoRio.Interfaces.IControl.BringToFront()
        {
            this.BringToFront();
        }
        
        bool RennoRio.Interfaces.IControl.Contains(Control ctl)
        {
            return this.Contains(ctl);
        }
        
        /// <summary>
        /// The caller owns the returned Graphics and has to dispose it.
        /// </summary>
        System.Drawing.Graphics RennoRio.Interfaces.IControl.CreateGraphics()
        {
            return this.CreateGraphics();
        }
        
        void RennoRio.Interfaces.IControl.CreateControl()
        {
            this.CreateControl();
        }
        
        /// <summary>
        /// DoDragDrop blocks until the drag ends, then returns the effect the drop target accepted.
        /// </summary>
        DragDropEffects RennoRio.Interfaces.IControl.DoDragDrop(object data, DragDropEffects allowedEffects)
        {
            return this.DoDragDrop(data, allowedEffects);
        }
        
        void RennoRio.Interfaces.IControl.DrawToBitmap(Bitmap bitmap, Rectangle targetBounds)
        {
            this.DrawToBitmap(bitmap, targetBounds);
        }
        
        /// <summary>
        /// FindForm returns null while the control is not placed on a Form.
        /// </summary>
        Form RennoRio.Interfaces.IControl.FindForm()
        {
            return this.FindForm();
        }
        
        bool RennoRio.Interfaces.IControl.Focus()
        {
            return this.Focus();
        }
        
        /// <summary>
        /// The skip flags let a caller ignore invisible, disabled or transparent children. The
        /// one-argument overload below skips none of them.
        /// </summary>
        Control RennoRio.Interfaces.IControl.GetChildAtPoint(Point pt, GetChildAtPointSkip skipValue)
        {
            return this.GetChildAtPoint(pt, skipValue);
        }
        
        Control RennoRio.Interfaces.IControl.GetChildAtPoint(Point pt)
        {
            return this.GetChildAtPoint(pt);
        }
        
        IContainerControl RennoRio.Interfaces.IControl.GetContainerControl()
        {
            return this.GetContainerControl();
        }
        
        /// <summary>
        /// GetNextControl walks this control's children in tab order, forward or backward from ctl.
        /// </summary>
        Control RennoRio.Interfaces.IControl.GetNextControl(Control ctl, bool forward)
        {
            return this.GetNextControl(ctl, forward);
        }
        
        void RennoRio.Interfaces.IControl.Hide()
        {
            this.Hide();
        }
        
        /// <summary>
        /// The Invalidate overloads only mark areas for repainting, and Paint follows when the
        /// message loop handles them. Update, further down, forces the pending painting at once.
        /// </summary>
        void RennoRio.Interfaces.IControl.Invalidate(Region region)
        {
            this.Invalidate(region);
        }
        
        void RennoRio.Interfaces.IControl.Invalidate(Region region, bool invalidateChildren)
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
        
        void RennoRio.Interfaces.IControl.Invalidate(Rectangle rc)
        {
            this.Invalidate(rc);
        }
        
        void RennoRio.Interfaces.IControl.Invalidate(Rectangle rc, bool invalidateChildren)
        {
            this.Invalidate(rc, invalidateChildren);
        }
        
        /// <summary>
        /// Invoke blocks the calling thread until the owning thread has run the delegate, then
        /// returns its result.
        /// </summary>
        object RennoRio.Interfaces.IControl.Invoke(System.Delegate method)
        {
            return this.Invoke(method);
        }
        
        void RennoRio.Interfaces.IControl.PerformLayout()
        {
            this.PerformLayout();
        }
        
        /// <summary>
        /// Forces a layout pass and passes affectedControl and affectedProperty to Layout handlers
        /// in the event arguments.
        /// </summary>
        void RennoRio.Interfaces.IControl.PerformLayout(Control affectedControl, string affectedProperty)
        {
            this.PerformLayout(affectedControl, affectedProperty);
        }
        
        /// <summary>
        /// PointToClient and PointToScreen convert between screen and client coordinates. For
        /// example, with the client origin at screen (100, 200), screen point (130, 250) maps to
        /// client (30, 50).
        /// </summary>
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
        /// Each ResumeLayout has to match an earlier SuspendLayout. The no-argument form also runs
        /// pending layout; the bool form runs it only when performLayout is true.
        /// </summary>
        void RennoRio.Interfaces.IControl.ResumeLayout()
        {
            this.ResumeLayout();
        }
        
        void RennoRio.Interfaces.IControl.ResumeLayout(bool performLayout)
        {
            this.ResumeLayout(performLayout);
        }
        
        /// <summary>
        /// Scale applies the factor to the control and its child controls.
        /// </summary>
        void RennoRio.Interfaces.IControl.Scale(SizeF factor)
        {
            this.Scale(factor);
        }
        
        /// <summary>
        /// Calls base.Select() instead of this.Select(), reaching the inherited implementation
        /// directly. This class declares no Select of its own, so the effect matches the other
        /// forwarders.
        /// </summary>
        void RennoRio.Interfaces.IControl.Select()
        {
            base.Select();
        }
        
        /// <summary>
        /// Returns false when no control qualifies. With wrap set, the search continues from the
        /// first control after passing the last one.
        /// </summary>
        bool RennoRio.Interfaces.IControl.SelectNextControl(Control ctl, bool forward, bool tabStopOnly, bool nested, bool wrap)
        {
            return this.SelectNextControl(ctl, forward, tabStopOnly, nested, wrap);
        }
        
        void RennoRio.Interfaces.IControl.SendToBack()
        {
            this.SendToBack();
        }
        
        void RennoRio.Interfaces.IControl.SetBounds(int x, int y, int width, int height)
        {
            this.SetBounds(x, y, width, height);
        }
        
        /// <summary>
        /// Only the parts named in specified are applied. For example, BoundsSpecified.Width
        /// changes the width and keeps x, y and height as they were.
        /// </summary>
        void RennoRio.Interfaces.IControl.SetBounds(int x, int y, int width, int height, BoundsSpecified specified)
        {
            this.SetBounds(x, y, width, height, specified);
        }
        
        void RennoRio.Interfaces.IControl.Show()
        {
            this.Show();
        }
        
        /// <summary>
        /// Layout stays suspended until a matching ResumeLayout. Nested SuspendLayout calls need
        /// the same number of ResumeLayout calls.
        /// </summary>
        void RennoRio.Interfaces.IControl.SuspendLayout()
        {
            this.SuspendLayout();
        }
        
        void RennoRio.Interfaces.IControl.Update()
        {
            this.Update();
        }
        
        /// <summary>
        /// Restores ImeMode to its default; ImeModeChanged at the end of the class reports such
        /// changes.
        /// </summary>
        void RennoRio.Interfaces.IControl.ResetImeMode()
        {
            this.ResetImeMode();
        }
        
        /// <summary>
        /// Every IControl event below forwards add and remove to the inherited event of the same
        /// name. A handler added through the interface therefore sits on the control's own
        /// invocation list, and can be removed either through the interface or on the control
        /// directly.
        /// </summary>
        event System.EventHandler RennoRio.Interfaces.IControl.AutoSizeChanged
        {
            add {this.AutoSizeChanged += value;}
            remove {this.AutoSizeChanged -= value;}
        }
        
        event System.EventHandler RennoRio.Interfaces.IControl.BackColorChanged
        {
            add {this.BackColorChanged += value;}
            remove {this.BackColorChanged -= value;}
        }
        
        event System.EventHandler RennoRio.Interfaces.IControl.BackgroundImageChanged
        {
            add {this.BackgroundImageChanged += value;}
            remove {this.BackgroundImageChanged -= value;}
        }
        
        event System.EventHandler RennoRio.Interfaces.IControl.BackgroundImageLayoutChanged
        {
            add {this.BackgroundImageLayoutChanged += value;}
            remove {this.BackgroundImageLayoutChanged -= value;}
        }
        
        event System.EventHandler RennoRio.Interfaces.IControl.BindingContextChanged
        {
            add {this.BindingContextChanged += value;}
            remove {this.BindingContextChanged -= value;}
        }
        
        event System.EventHandler RennoRio.Interfaces.IControl.CausesValidationChanged
        {
            add {this.CausesValidationChanged += value;}
            remove {this.CausesValidationChanged -= value;}
        }
        
        event System.EventHandler RennoRio.Interfaces.IControl.ClientSizeChanged
        {
            add {this.ClientSizeChanged += value;}
            remove {this.ClientSizeChanged -= value;}
        }
        
        event System.EventHandler RennoRio.Interfaces.IControl.ContextMenuChanged
        {
            add {this.ContextMenuChanged += value;}
            remove {this.ContextMenuChanged -= value;}
        }
        
        event System.EventHandler RennoRio.Interfaces.IControl.ContextMenuStripChanged
        {
            add {this.ContextMenuStripChanged += value;}
            remove {this.ContextMenuStripChanged -= value;}
        }
        
        event System.EventHandler RennoRio.Interfaces.IControl.CursorChanged
        {
            add {this.CursorChanged += value;}
            remove {this.CursorChanged -= value;}
        }
        
        event System.EventHandler RennoRio.Interfaces.IControl.DockChanged
        {
            add {this.DockChanged += value;}
            remove {this.DockChanged -= value;}
        }
        
        /// <summary>
        /// EnabledChanged is raised when CreateBinding or ClearBinding actually change the Enabled
        /// state. Assigning the value it already has raises nothing.
        /// </summary>
        event System.EventHandler RennoRio.Interfaces.IControl.EnabledChanged
        {
            add {this.EnabledChanged += value;}
            remove {this.EnabledChanged -= value;}
        }
        
        event System.EventHandler RennoRio.Interfaces.IControl.FontChanged
        {
            add {this.FontChanged += value;}
            remove {this.FontChanged -= value;}
        }
        
        event System.EventHandler RennoRio.Interfaces.IControl.ForeColorChanged
        {
            add {this.ForeColorChanged += value;}
            remove {this.ForeColorChanged -= value;}
        }
        
        event System.EventHandler RennoRio.Interfaces.IControl.LocationChanged
        {
            add {this.LocationChanged += value;}
            remove {this.LocationChanged -= value;}
        }
        
        event System.EventHandler RennoRio.Interfaces.IControl.MarginChanged
        {
            add {this.MarginChanged += value;}
            remove {this.MarginChanged -= value;}
        }
        
        event System.EventHandler RennoRio.Interfaces.IControl.RegionChanged
        {
            add {this.RegionChanged += value;}
            remove {this.RegionChanged -= value;}
        }
        
        event System.EventHandler RennoRio.Interfaces.IControl.RightToLeftChanged
        {
            add {this.RightToLeftChanged += value;}
            remove {this.RightToLeftChanged -= value;}
        }
        
        event System.EventHandler RennoRio.Interfaces.IControl.SizeChanged
        {
            add {this.SizeChanged += value;}
            remove {this.SizeChanged -= value;}
        }
        
        event System.EventHandler RennoRio.Interfaces.IControl.TabIndexChanged
        {
            add {this.TabIndexChanged += value;}
            remove {this.TabIndexChanged -= value;}
        }
        
        event System.EventHandler RennoRio.Interfaces.IControl.TabStopChanged
        {
            add {this.TabStopChanged += value;}
            remove {this.TabStopChanged -= value;}
        }
        
        event System.EventHandler RennoRio.Interfaces.IControl.TextChanged
        {
            add {this.TextChanged += value;}
            remove {this.TextChanged -= value;}
        }
        
        event System.EventHandler RennoRio.Interfaces.IControl.VisibleChanged
        {
            add {this.VisibleChanged += value;}
            remove {this.VisibleChanged -= value;}
        }
        
        event System.EventHandler RennoRio.Interfaces.IControl.Click
        {
            add {this.Click += value;}
            remove {this.Click -= value;}
        }
        
        event System.Windows.Forms.ControlEventHandler RennoRio.Interfaces.IControl.ControlAdded
        {
            add {this.ControlAdded += value;}
            remove {this.ControlAdded -= value;}
        }
        
        event System.Windows.Forms.ControlEventHandler RennoRio.Interfaces.IControl.ControlRemoved
        {
            add {this.ControlRemoved += value;}
            remove {this.ControlRemoved -= value;}
        }
        
        /// <summary>
        /// DragDrop, DragEnter and DragOver, below, are raised only while AllowDrop is true on the
        /// control.
        /// </summary>
        event System.Windows.Forms.DragEventHandler RennoRio.Interfaces.IControl.DragDrop
        {
            add {this.DragDrop += value;}
            remove {this.DragDrop -= value;}
        }
        
        event System.Windows.Forms.DragEventHandler RennoRio.Interfaces.IControl.DragEnter
        {
            add {this.DragEnter += value;}
            remove {this.DragEnter -= value;}
        }
        
        event System.Windows.Forms.DragEventHandler RennoRio.Interfaces.IControl.DragOver
        {
            add {this.DragOver += value;}
            remove {this.DragOver -= value;}
        }
        
        event System.EventHandler RennoRio.Interfaces.IControl.DragLeave
        {
            add {this.DragLeave += value;}
            remove {this.DragLeave -= value;}
        }
        
        event System.Windows.Forms.GiveFeedbackEventHandler RennoRio.Interfaces.IControl.GiveFeedback
        {
            add {this.GiveFeedback += value;}
            remove {this.GiveFeedback -= value;}
        }
        
        /// <summary>
        /// HandleCreated and HandleDestroyed can fire more than once during the control's life when
        /// its handle is recreated, which RecreatingHandle reports while it happens.
        /// </summary>
        event System.EventHandler RennoRio.Interfaces.IControl.HandleCreated
        {
            add {this.HandleCreated += value;}
            remove {this.HandleCreated -= value;}
        }
        
        event System.EventHandler RennoRio.Interfaces.IControl.HandleDestroyed
        {
            add {this.HandleDestroyed += value;}
            remove {this.HandleDestroyed -= value;}
        }
        
        event System.Windows.Forms.HelpEventHandler RennoRio.Interfaces.IControl.HelpRequested
        {
            add {this.HelpRequested += value;}
            remove {this.HelpRequested -= value;}
        }
        
        event System.Windows.Forms.InvalidateEventHandler RennoRio.Interfaces.IControl.Invalidated
        {
            add {this.Invalidated += value;}
            remove {this.Invalidated -= value;}
        }
        
        event System.EventHandler RennoRio.Interfaces.IControl.PaddingChanged
        {
            add {this.PaddingChanged += value;}
            remove {this.PaddingChanged -= value;}
        }
        
        /// <summary>
        /// Paint handlers receive a Graphics that belongs to the event arguments and must not
        /// dispose it.
        /// </summary>
        event System.Windows.Forms.PaintEventHandler RennoRio.Interfaces.IControl.Paint
        {
            add {this.Paint += value;}
            remove {this.Paint -= value;}
        }
        
        event System.Windows.Forms.QueryContinueDragEventHandler RennoRio.Interfaces.IControl.QueryContinueDrag
        {
            add {this.QueryContinueDrag += value;}
            remove {this.QueryContinueDrag -= value;}
        }
        
        event QueryAccessibilityHelpEventHandler RennoRio.Interfaces.IControl.QueryAccessibilityHelp
        {
            add {this.QueryAccessibilityHelp += value;}
            remove {this.QueryAccessibilityHelp -= value;}
        }
        
        event System.EventHandler RennoRio.Interfaces.IControl.DoubleClick
        {
            add {this.DoubleClick += value;}
            remove {this.DoubleClick -= value;}
        }
        
        event System.EventHandler RennoRio.Interfaces.IControl.Enter
        {
            add {this.Enter += value;}
            remove {this.Enter -= value;}
        }
        
        event System.EventHandler RennoRio.Interfaces.IControl.GotFocus
        {
            add {this.GotFocus += value;}
            remove {this.GotFocus -= value;}
        }
        
        /// <summary>
        /// For a character key, KeyDown, KeyPress and KeyUp are raised in that order. KeyPress is
        /// not raised for non-character keys such as arrows.
        /// </summary>
        event System.Windows.Forms.KeyEventHandler RennoRio.Interfaces.IControl.KeyDown
        {
            add {this.KeyDown += value;}
            remove {this.KeyDown -= value;}
        }
        
        event System.Windows.Forms.KeyPressEventHandler RennoRio.Interfaces.IControl.KeyPress
        {
            add {this.KeyPress += value;}
            remove {this.KeyPress -= value;}
        }
        
        event System.Windows.Forms.KeyEventHandler RennoRio.Interfaces.IControl.KeyUp
        {
            add {this.KeyUp += value;}
            remove {this.KeyUp -= value;}
        }
        
        event System.Windows.Forms.LayoutEventHandler RennoRio.Interfaces.IControl.Layout
        {
            add {this.Layout += value;}
            remove {this.Layout -= value;}
        }
        
        event System.EventHandler RennoRio.Interfaces.IControl.Leave
        {
            add {this.Leave += value;}
            remove {this.Leave -= value;}
        }
        
        event System.EventHandler RennoRio.Interfaces.IControl.LostFocus
        {
            add {this.LostFocus += value;}
            remove {this.LostFocus -= value;}
        }
        
        event System.Windows.Forms.MouseEventHandler RennoRio.Interfaces.IControl.MouseClick
        {
            add {this.MouseClick += value;}
            remove {this.MouseClick -= value;}
        }
        
        event System.Windows.Forms.MouseEventHandler RennoRio.Interfaces.IControl.MouseDoubleClick
        {
            add {this.MouseDoubleClick += value;}
            remove {this.MouseDoubleClick -= value;}
        }
        
        event System.EventHandler RennoRio.Interfaces.IControl.MouseCaptureChanged
        {
            add {this.MouseCaptureChanged += value;}
            remove {this.MouseCaptureChanged -= value;}
        }
        
        event System.Windows.Forms.MouseEventHandler RennoRio.Interfaces.IControl.MouseDown
        {
            add {this.MouseDown += value;}
            remove {this.MouseDown -= value;}
        }
        
        event System.EventHandler RennoRio.Interfaces.IControl.MouseEnter
        {
            add {this.MouseEnter += value;}
            remove {this.MouseEnter -= value;}
        }
        
        event System.EventHandler RennoRio.Interfaces.IControl.MouseLeave
        {
            add {this.MouseLeave += value;}
            remove {this.MouseLeave -= value;}
        }
        
        event System.EventHandler RennoRio.Interfaces.IControl.MouseHover
        {
            add {this.MouseHover += value;}
            remove {this.MouseHover -= value;}
        }
        
        event System.Windows.Forms.MouseEventHandler RennoRio.Interfaces.IControl.MouseMove
        {
            add {this.MouseMove += value;}
            remove {this.MouseMove -= value;}
        }
        
        event System.Windows.Forms.MouseEventHandler RennoRio.Interfaces.IControl.MouseUp
        {
            add {this.MouseUp += value;}
            remove {this.MouseUp -= value;}
        }
        
        event System.Windows.Forms.MouseEventHandler RennoRio.Interfaces.IControl.MouseWheel
        {
            add {this.MouseWheel += value;}
            remove {this.MouseWheel -= value;}
        }
        
        event System.EventHandler RennoRio.Interfaces.IControl.Move
        {
            add {this.Move += value;}
            remove {this.Move -= value;}
        }
        
        event System.EventHandler RennoRio.Interfaces.IControl.Resize
        {
            add {this.Resize += value;}
            remove {this.Resize -= value;}
        }
        
        event UICuesEventHandler RennoRio.Interfaces.IControl.ChangeUICues
        {
            add {this.ChangeUICues += value;}
            remove {this.ChangeUICues -= value;}
        }
        
        event System.EventHandler RennoRio.Interfaces.IControl.StyleChanged
        {
            add {this.StyleChanged += value;}
            remove {this.StyleChanged -= value;}
        }
        
        event System.EventHandler RennoRio.Interfaces.IControl.SystemColorsChanged
        {
            add {this.SystemColorsChanged += value;}
            remove {this.SystemColorsChanged -= value;}
        }
        
        /// <summary>
        /// Setting Cancel in a Validating handler keeps focus on this control and suppresses
        /// Validated. Validation runs only when CausesValidation allows it.
        /// </summary>
        event System.ComponentModel.CancelEventHandler RennoRio.Interfaces.IControl.Validating
        {
            add {this.Validating += value;}
            remove {this.Validating -= value;}
        }
        
        event System.EventHandler RennoRio.Interfaces.IControl.Validated
        {
            add {this.Validated += value;}
            remove {this.Validated -= value;}
        }
        
        /// <summary>
        /// ParentChanged fires when the control is added to or removed from a container, including
        /// through the Parent setter above.
        /// </summary>
        event System.EventHandler RennoRio.Interfaces.IControl.ParentChanged
        {
            add {this.ParentChanged += value;}
            remove {this.ParentChanged -= value;}
        }
        
        event System.EventHandler RennoRio.Interfaces.IControl.ImeModeChanged
        {
            add {this.ImeModeChanged += value;}
            remove {this.ImeModeChanged -= value;}
        }
    #endregion
}
#endregion
}
