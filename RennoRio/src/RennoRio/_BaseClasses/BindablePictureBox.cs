/*
 * A picture box that can be tied to one column of a data source and that also exposes its control
 * surface through the IControl interface. A caller sets Source, the column to read, and optionally
 * BindedProperty, the control property to fill, and then calls one of the two CreateBinding
 * overloads. Each overload adds a single two-way binding and enables the control, or does nothing
 * when the Source check fails. ClearBinding undoes this: it removes every binding, resets Value
 * when the bound property is still the initial one, and disables the control. Every member in the
 * IControl region is an explicit interface member that passes straight through to the inherited
 * WinForms member of the same name, so interface callers and direct callers reach the same state.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
namespace RennoRio._BaseClasses
{
  /// <summary>
  /// ToolboxItem(false) keeps this class out of the designer toolbox.
  /// </summary>
  [ToolboxItem(false), DesignerCategory("")]
  public class BindablePictureBox : MercatorPictureBox, RennoRio.Interfaces.IBindableControl, RennoRio.Interfaces.IControl
  {
    /// <summary>
    /// Starts empty. Both CreateBinding overloads test it through MercatorApi.Api.IsNull and bind
    /// only when that call returns something other than an empty string.
    /// </summary>
    private string _Source = "";
    /// <summary>
    /// Name of the control property that receives the column value, passed as the first argument to
    /// DataBindings.Add. Its initial value comes from the string pool under the same key that
    /// ClearBinding compares against, so ClearBinding can tell whether this is still the initial
    /// property.
    /// </summary>
    private string _BindedProperty = StringTable.StringPool.GetString(989755);
    /// <summary>
    /// Adds no setup of its own; the starting state comes from the field initialisers and the base
    /// constructor.
    /// </summary>
    public BindablePictureBox() : 
            base()
    {
    }

    /// <summary>
    /// Stored without checks. Changing it after CreateBinding has run does not touch the existing
    /// binding, which keeps the column name it was created with until ClearBinding and a new
    /// CreateBinding.
    /// </summary>
    [Category("Data"), 
     DefaultValue(""), 
     Description("Mercator : field in the bounded DataTable")]
    public string Source
    {
      get
      {
        return this._Source;
      }
      set
      {
        this._Source = value;
      }
    }

    /// <summary>
    /// The DefaultValue attribute only affects designer serialisation and property-grid reset. The
    /// real starting value is the pooled string set in the field initialiser, and a change after
    /// CreateBinding affects only the next binding.
    /// </summary>
    [DefaultValue("Value"), 
     Description("Mercator : binded property of this control"), 
     Category("Data")]
    public string BindedProperty
    {
      get
      {
        return this._BindedProperty;
      }
      set
      {
        this._BindedProperty = value;
      }
    }

    /// <summary>
    /// Binding through a BindingSource lets the binding follow that source's current position, so
    /// the picture changes as the user moves between records. formattingEnabled is false, so the
    /// value is passed without format conversion. OnPropertyChanged pushes each change of the bound
    /// property back to the source at once rather than on validation. Enabled is set only when a
    /// binding is added; when the Source check fails the control keeps whatever Enabled state it
    /// had.
    /// </summary>
    public void CreateBinding(System.Windows.Forms.BindingSource bindingSource)
    {
      if (MercatorApi.Api.IsNull(this._Source)!="")
      {
        // DataBindings.Add throws ArgumentException if BindedProperty is already bound, so calling
        // CreateBinding twice needs a ClearBinding between the calls.
        this.DataBindings.Add(this._BindedProperty, bindingSource, this._Source, false, DataSourceUpdateMode.OnPropertyChanged);
        this.Enabled = true;
      }
    }

    /// <summary>
    /// Binds straight to the table, with the same Source check, update mode and enabling as the
    /// BindingSource overload. The currency manager comes from the control's BindingContext, so the
    /// row shown follows other controls on the form that share that context and table.
    /// </summary>
    public void CreateBinding(System.Data.DataTable dt)
    {
      if (MercatorApi.Api.IsNull(this._Source)!="")
      {
        Binding bind = this.DataBindings.Add(this._BindedProperty, dt, this._Source, false, DataSourceUpdateMode.OnPropertyChanged);
        this.Enabled = true;
      }
    }

    /// <summary>
    /// Clears every entry in DataBindings, not only the one CreateBinding added, then resets and
    /// disables the control. This leaves it ready for a new CreateBinding call, possibly against
    /// another source.
    /// </summary>
    public void ClearBinding()
    {
      this.DataBindings.Clear();
      // Value is reset only while BindedProperty still holds the initial pooled name. If it was
      // pointed at another property, that property keeps its last bound value after unbinding.
      if (this._BindedProperty == StringTable.StringPool.GetString(989755))
      {
        // Runs after the Clear, so writing the empty value cannot flow back into the data source
        // through the binding.
        Value = "";
      }
      // Disabled whether or not a binding existed, which pairs with CreateBinding enabling the
      // control only when it binds.
      this.Enabled = false;
    }

    #region IControl Members

    /// <summary>
    /// Each IControl member in this region is an explicit implementation, reachable only through an
    /// IControl reference. Inside it, this.X resolves to the public inherited member rather than to
    /// the interface member, so the pass-through does not recurse.
    /// </summary>
    string RennoRio.Interfaces.IControl.AccessibleDefaultActionDescription
    {
      get
      {
        return this.AccessibleDefaultActionDescription;
      }
      set
      {
        this.AccessibleDefaultActionDescription = value;
      }
    }

    string RennoRio.Interfaces.IControl.AccessibleDescription
    {
      get
      {
        return this.AccessibleDescription;
      }
      set
      {
        this.AccessibleDescription = value;
      }
    }

    string RennoRio.Interfaces.IControl.AccessibleName
    {
      get
      {
        return this.AccessibleName;
      }
      set
      {
        this.AccessibleName = value;
      }
    }

    AccessibleRole RennoRio.Interfaces.IControl.AccessibleRole
    {
      get
      {
        return this.AccessibleRole;
      }
      set
      {
        this.AccessibleRole = value;
      }
    }

    /// <summary>
    /// Read-only, as the inherited Bottom is computed as Top plus Height, e.g. Top 10 and Height 40
    /// give 50.
    /// </summary>
    int RennoRio.Interfaces.IControl.Bottom
    {
      get { return this.Bottom; }
    }

    /// <summary>
    /// Write-only through the interface. Setting it moves and resizes the control in one step,
    /// raising LocationChanged and SizeChanged when those values change.
    /// </summary>
    Rectangle RennoRio.Interfaces.IControl.Bounds
    {
      set
      {
        this.Bounds = value;
      }
    }

    /// <summary>
    /// False while the control is disabled or hidden, so after ClearBinding has disabled it, Focus
    /// returns false.
    /// </summary>
    bool RennoRio.Interfaces.IControl.CanFocus
    {
      get { return this.CanFocus; }
    }

    bool RennoRio.Interfaces.IControl.CanSelect
    {
      get { return this.CanSelect; }
    }

    /// <summary>
    /// While true, the control receives mouse input even after the pointer leaves it; each change
    /// raises MouseCaptureChanged, forwarded below.
    /// </summary>
    bool RennoRio.Interfaces.IControl.Capture
    {
      get
      {
        return this.Capture;
      }
      set
      {
        this.Capture = value;
      }
    }

    /// <summary>
    /// Decides whether moving focus onto this control first validates the control that is losing
    /// focus, raising Validating and Validated there.
    /// </summary>
    bool RennoRio.Interfaces.IControl.CausesValidation
    {
      get
      {
        return this.CausesValidation;
      }
      set
      {
        this.CausesValidation = value;
      }
    }

    Rectangle RennoRio.Interfaces.IControl.ClientRectangle
    {
      get { return this.ClientRectangle; }
    }

    /// <summary>
    /// Excludes the border, so setting it changes Size by the border width on each side when the
    /// picture box has a border.
    /// </summary>
    Size RennoRio.Interfaces.IControl.ClientSize
    {
      get
      {
        return this.ClientSize;
      }
      set
      {
        this.ClientSize = value;
      }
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
    /// Returns the live child collection, so adding or removing through the interface changes the
    /// control itself.
    /// </summary>
    Control.ControlCollection RennoRio.Interfaces.IControl.Controls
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

    /// <summary>
    /// IsDisposed turns true once disposal has finished, while Disposing is true only during it;
    /// forwarded calls on a disposed control can throw ObjectDisposedException.
    /// </summary>
    bool RennoRio.Interfaces.IControl.Disposing
    {
      get { return this.Disposing; }
    }

    /// <summary>
    /// Same flag that CreateBinding sets and ClearBinding clears. A value set here lasts until the
    /// next ClearBinding or successful CreateBinding changes it again.
    /// </summary>
    bool RennoRio.Interfaces.IControl.Enabled
    {
      get
      {
        return this.Enabled;
      }
      set
      {
        this.Enabled = value;
      }
    }

    bool RennoRio.Interfaces.IControl.HasChildren
    {
      get { return this.HasChildren; }
    }

    int RennoRio.Interfaces.IControl.Height
    {
      get
      {
        return this.Height;
      }
      set
      {
        this.Height = value;
      }
    }

    bool RennoRio.Interfaces.IControl.IsHandleCreated
    {
      get { return this.IsHandleCreated; }
    }

    bool RennoRio.Interfaces.IControl.IsAccessible
    {
      get
      {
        return this.IsAccessible;
      }
      set
      {
        this.IsAccessible = value;
      }
    }

    bool RennoRio.Interfaces.IControl.IsMirrored
    {
      get { return this.IsMirrored; }
    }

    int RennoRio.Interfaces.IControl.Left
    {
      get
      {
        return this.Left;
      }
      set
      {
        this.Left = value;
      }
    }

    Point RennoRio.Interfaces.IControl.Location
    {
      get
      {
        return this.Location;
      }
      set
      {
        this.Location = value;
      }
    }

    Padding RennoRio.Interfaces.IControl.Margin
    {
      get
      {
        return this.Margin;
      }
      set
      {
        this.Margin = value;
      }
    }

    string RennoRio.Interfaces.IControl.Name
    {
      get
      {
        return this.Name;
      }
      set
      {
        this.Name = value;
      }
    }

    /// <summary>
    /// Setting it moves the control into the new container's Controls collection; null detaches it
    /// from its current parent.
    /// </summary>
    Control RennoRio.Interfaces.IControl.Parent
    {
      get
      {
        return this.Parent;
      }
      set
      {
        this.Parent = value;
      }
    }

    string RennoRio.Interfaces.IControl.ProductName
    {
      get { return this.ProductName; }
    }

    string RennoRio.Interfaces.IControl.ProductVersion
    {
      get { return this.ProductVersion; }
    }

    /// <summary>
    /// True while the window handle is destroyed and created again, during which HandleDestroyed
    /// and HandleCreated fire one after the other.
    /// </summary>
    bool RennoRio.Interfaces.IControl.RecreatingHandle
    {
      get { return this.RecreatingHandle; }
    }

    Region RennoRio.Interfaces.IControl.Region
    {
      get
      {
        return this.Region;
      }
      set
      {
        this.Region = value;
      }
    }

    int RennoRio.Interfaces.IControl.Right
    {
      get { return this.Right; }
    }

    Size RennoRio.Interfaces.IControl.Size
    {
      get
      {
        return this.Size;
      }
      set
      {
        this.Size = value;
      }
    }

    int RennoRio.Interfaces.IControl.TabIndex
    {
      get
      {
        return this.TabIndex;
      }
      set
      {
        this.TabIndex = value;
      }
    }

    bool RennoRio.Interfaces.IControl.TabStop
    {
      get
      {
        return this.TabStop;
      }
      set
      {
        this.TabStop = value;
      }
    }

    /// <summary>
    /// Free-form storage that neither binding method reads or writes.
    /// </summary>
    object RennoRio.Interfaces.IControl.Tag
    {
      get
      {
        return this.Tag;
      }
      set
      {
        this.Tag = value;
      }
    }

    int RennoRio.Interfaces.IControl.Top
    {
      get
      {
        return this.Top;
      }
      set
      {
        this.Top = value;
      }
    }

    /// <summary>
    /// Walks up the parent chain and is null when the control is not inside a top-level window.
    /// </summary>
    Control RennoRio.Interfaces.IControl.TopLevelControl
    {
      get { return this.TopLevelControl; }
    }

    /// <summary>
    /// Setting it also applies the wait cursor to child controls.
    /// </summary>
    bool RennoRio.Interfaces.IControl.UseWaitCursor
    {
      get
      {
        return this.UseWaitCursor;
      }
      set
      {
        this.UseWaitCursor = value;
      }
    }

    /// <summary>
    /// Reads true only when this control and all its parents are visible, so it can read false
    /// right after being set to true.
    /// </summary>
    bool RennoRio.Interfaces.IControl.Visible
    {
      get
      {
        return this.Visible;
      }
      set
      {
        this.Visible = value;
      }
    }

    int RennoRio.Interfaces.IControl.Width
    {
      get
      {
        return this.Width;
      }
      set
      {
        this.Width = value;
      }
    }

    Size RennoRio.Interfaces.IControl.PreferredSize
    {
      get { return this.PreferredSize; }
    }

    Padding RennoRio.Interfaces.IControl.Padding
    {
      get
      {
        return this.Padding;
      }
      set
      {
        this.Padding = value;
      }
    }

    ImeMode RennoRio.Interfaces.IControl.ImeMode
    {
      get
      {
        return this.ImeMode;
      }
      set
      {
        this.ImeMode = value;
      }
    }

    /// <summary>
    /// Forwards to the inherited member only; unlike ClearBinding it neither resets Value nor
    /// changes Enabled.
    /// </summary>
    void RennoRio.Interfaces.IControl.ResetBindings()
    {
      this.ResetBindings();
    }

    /// <summary>
    /// Queues the delegate to the thread that owns the handle and returns at once. The handle must
    /// exist, otherwise the call throws.
    /// </summary>
    IAsyncResult RennoRio.Interfaces.IControl.BeginInvoke(Delegate method)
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
    /// The returned Graphics belongs to the caller, who must dispose it, and anything drawn with it
    /// is lost at the next repaint.
    /// </summary>
    Graphics RennoRio.Interfaces.IControl.CreateGraphics()
    {
      return this.CreateGraphics();
    }

    void RennoRio.Interfaces.IControl.CreateControl()
    {
      this.CreateControl();
    }

    /// <summary>
    /// Blocks until the drag ends and returns the effect the drop target chose, limited to
    /// allowedEffects. GiveFeedback and QueryContinueDrag fire on this control during the drag.
    /// </summary>
    DragDropEffects RennoRio.Interfaces.IControl.DoDragDrop(object data, DragDropEffects allowedEffects)
    {
      return this.DoDragDrop(data, allowedEffects);
    }

    /// <summary>
    /// targetBounds is in bitmap coordinates; the control's current look is rendered into that area
    /// of the bitmap.
    /// </summary>
    void RennoRio.Interfaces.IControl.DrawToBitmap(Bitmap bitmap, Rectangle targetBounds)
    {
      this.DrawToBitmap(bitmap, targetBounds);
    }

    /// <summary>
    /// Null when the control sits on no form.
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
    /// pt is in this control's client coordinates; the result is null when no child lies at that
    /// point.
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

    Control RennoRio.Interfaces.IControl.GetNextControl(Control ctl, bool forward)
    {
      return this.GetNextControl(ctl, forward);
    }

    void RennoRio.Interfaces.IControl.Hide()
    {
      this.Hide();
    }

    /// <summary>
    /// The Invalidate overloads only mark areas for repainting, which happens later; Update below
    /// forces pending paints to run at once.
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
    /// Runs the delegate on the handle's thread and waits for its result, so it deadlocks if called
    /// from a thread that the UI thread is itself waiting on.
    /// </summary>
    object RennoRio.Interfaces.IControl.Invoke(Delegate method)
    {
      return this.Invoke(method);
    }

    /// <summary>
    /// Layout requested while layout is suspended is deferred until ResumeLayout.
    /// </summary>
    void RennoRio.Interfaces.IControl.PerformLayout()
    {
      this.PerformLayout();
    }

    void RennoRio.Interfaces.IControl.PerformLayout(Control affectedControl, string affectedProperty)
    {
      this.PerformLayout(affectedControl, affectedProperty);
    }

    /// <summary>
    /// Converts a screen point to client coordinates, e.g. screen x 500 on a control whose client
    /// area starts at screen x 300 gives client x 200; PointToScreen reverses this.
    /// </summary>
    Point RennoRio.Interfaces.IControl.PointToClient(Point p)
    {
      return this.PointToClient(p);
    }

    Point RennoRio.Interfaces.IControl.PointToScreen(Point p)
    {
      return this.PointToScreen(p);
    }

    Rectangle RennoRio.Interfaces.IControl.RectangleToClient(Rectangle r)
    {
      return this.RectangleToClient(r);
    }

    Rectangle RennoRio.Interfaces.IControl.RectangleToScreen(Rectangle r)
    {
      return this.RectangleToScreen(r);
    }

    /// <summary>
    /// The parameterless overload and ResumeLayout(true) run any layout deferred since
    /// SuspendLayout, while ResumeLayout(false) only lifts the suspension.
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
    /// Scales size by the ratio, e.g. a 100 by 50 control scaled by (2, 0.5) becomes 200 by 25.
    /// </summary>
    void RennoRio.Interfaces.IControl.Scale(SizeF ratio)
    {
      this.Scale(ratio);
    }

    void RennoRio.Interfaces.IControl.Select()
    {
      this.Select();
    }

    /// <summary>
    /// Searches in tab order starting after ctl; with wrap set, the search restarts at the first
    /// control once it passes the last.
    /// </summary>
    bool RennoRio.Interfaces.IControl.SelectNextControl(Control ctl, bool forward, bool tabStopOnly, bool nested, bool wrap)
    {
      return this.SelectNextControl(ctl, forward, tabStopOnly, nested, wrap);
    }

    void RennoRio.Interfaces.IControl.SendToBack()
    {
      this.SendToBack();
    }

    /// <summary>
    /// The five-argument overload applies only the parts named in specified, e.g.
    /// BoundsSpecified.Location changes x and y and ignores width and height.
    /// </summary>
    void RennoRio.Interfaces.IControl.SetBounds(int x, int y, int width, int height)
    {
      this.SetBounds(x, y, width, height);
    }

    void RennoRio.Interfaces.IControl.SetBounds(int x, int y, int width, int height, BoundsSpecified specified)
    {
      this.SetBounds(x, y, width, height, specified);
    }

    void RennoRio.Interfaces.IControl.Show()
    {
      this.Show();
    }

    /// <summary>
    /// Calls nest, so each one needs a matching ResumeLayout before deferred layout runs again.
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
    /// Returns ImeMode to its default, raising ImeModeChanged when that changes the value.
    /// </summary>
    void RennoRio.Interfaces.IControl.ResetImeMode()
    {
      this.ResetImeMode();
    }

    /// <summary>
    /// Each event accessor from here on attaches to or detaches from the inherited event of the
    /// same name. A handler added through IControl fires exactly when one added directly would, and
    /// removing it needs an equal delegate.
    /// </summary>
    event EventHandler RennoRio.Interfaces.IControl.AutoSizeChanged
    {
      add
      {
        this.AutoSizeChanged += value;
      }
      remove
      {
        this.AutoSizeChanged -= value;
      }
    }

    event EventHandler RennoRio.Interfaces.IControl.BackColorChanged
    {
      add
      {
        this.BackColorChanged += value;
      }
      remove
      {
        this.BackColorChanged -= value;
      }
    }

    event EventHandler RennoRio.Interfaces.IControl.BackgroundImageChanged
    {
      add
      {
        this.BackgroundImageChanged += value;
      }
      remove
      {
        this.BackgroundImageChanged -= value;
      }
    }

    event EventHandler RennoRio.Interfaces.IControl.BackgroundImageLayoutChanged
    {
      add
      {
        this.BackgroundImageLayoutChanged += value;
      }
      remove
      {
        this.BackgroundImageLayoutChanged -= value;
      }
    }

    event EventHandler RennoRio.Interfaces.IControl.BindingContextChanged
    {
      add
      {
        this.BindingContextChanged += value;
      }
      remove
      {
        this.BindingContextChanged -= value;
      }
    }

    event EventHandler RennoRio.Interfaces.IControl.CausesValidationChanged
    {
      add
      {
        this.CausesValidationChanged += value;
      }
      remove
      {
        this.CausesValidationChanged -= value;
      }
    }

    event EventHandler RennoRio.Interfaces.IControl.ClientSizeChanged
    {
      add
      {
        this.ClientSizeChanged += value;
      }
      remove
      {
        this.ClientSizeChanged -= value;
      }
    }

    event EventHandler RennoRio.Interfaces.IControl.ContextMenuChanged
    {
      add
      {
        this.ContextMenuChanged += value;
      }
      remove
      {
        this.ContextMenuChanged -= value;
      }
    }

    event EventHandler RennoRio.Interfaces.IControl.ContextMenuStripChanged
    {
      add
      {
        this.ContextMenuStripChanged += value;
      }
      remove
      {
        this.ContextMenuStripChanged -= value;
      }
    }

    event EventHandler RennoRio.Interfaces.IControl.CursorChanged
    {
      add
      {
        this.CursorChanged += value;
      }
      remove
      {
        this.CursorChanged -= value;
      }
    }

    event EventHandler RennoRio.Interfaces.IControl.DockChanged
    {
      add
      {
        this.DockChanged += value;
      }
      remove
      {
        this.DockChanged -= value;
      }
    }

    /// <summary>
    /// Fires when CreateBinding or ClearBinding actually changes Enabled, so listeners can follow
    /// whether the control is bound.
    /// </summary>
    event EventHandler RennoRio.Interfaces.IControl.EnabledChanged
    {
      add
      {
        this.EnabledChanged += value;
      }
      remove
      {
        this.EnabledChanged -= value;
      }
    }

    event EventHandler RennoRio.Interfaces.IControl.FontChanged
    {
      add
      {
        this.FontChanged += value;
      }
      remove
      {
        this.FontChanged -= value;
      }
    }

    event EventHandler RennoRio.Interfaces.IControl.ForeColorChanged
    {
      add
      {
        this.ForeColorChanged += value;
      }
      remove
      {
        this.ForeColorChanged -= value;
      }
    }

    event EventHandler RennoRio.Interfaces.IControl.LocationChanged
    {
      add
      {
        this.LocationChanged += value;
      }
      remove
      {
        this.LocationChanged -= value;
      }
    }

    event EventHandler RennoRio.Interfaces.IControl.MarginChanged
    {
      add
      {
        this.MarginChanged += value;
      }
      remove
      {
        this.MarginChanged -= value;
      }
    }

    event EventHandler RennoRio.Interfaces.IControl.RegionChanged
    {
      add
      {
        this.RegionChanged += value;
      }
      remove
      {
        this.RegionChanged -= value;
      }
    }

    event EventHandler RennoRio.Interfaces.IControl.RightToLeftChanged
    {
      add
      {
        this.RightToLeftChanged += value;
      }
      remove
      {
        this.RightToLeftChanged -= value;
      }
    }

    event EventHandler RennoRio.Interfaces.IControl.SizeChanged
    {
      add
      {
        this.SizeChanged += value;
      }
      remove
      {
        this.SizeChanged -= value;
      }
    }

    event EventHandler RennoRio.Interfaces.IControl.TabIndexChanged
    {
      add
      {
        this.TabIndexChanged += value;
      }
      remove
      {
        this.TabIndexChanged -= value;
      }
    }

    event EventHandler RennoRio.Interfaces.IControl.TabStopChanged
    {
      add
      {
        this.TabStopChanged += value;
      }
      remove
      {
        this.TabStopChanged -= value;
      }
    }

    event EventHandler RennoRio.Interfaces.IControl.TextChanged
    {
      add
      {
        this.TextChanged += value;
      }
      remove
      {
        this.TextChanged -= value;
      }
    }

    event EventHandler RennoRio.Interfaces.IControl.VisibleChanged
    {
      add
      {
        this.VisibleChanged += value;
      }
      remove
      {
        this.VisibleChanged -= value;
      }
    }

    event EventHandler RennoRio.Interfaces.IControl.Click
    {
      add
      {
        this.Click += value;
      }
      remove
      {
        this.Click -= value;
      }
    }

    event ControlEventHandler RennoRio.Interfaces.IControl.ControlAdded
    {
      add
      {
        this.ControlAdded += value;
      }
      remove
      {
        this.ControlAdded -= value;
      }
    }

    event ControlEventHandler RennoRio.Interfaces.IControl.ControlRemoved
    {
      add
      {
        this.ControlRemoved += value;
      }
      remove
      {
        this.ControlRemoved -= value;
      }
    }

    /// <summary>
    /// The drop-target events fire only when AllowDrop is set on the control.
    /// </summary>
    event DragEventHandler RennoRio.Interfaces.IControl.DragDrop
    {
      add
      {
        this.DragDrop += value;
      }
      remove
      {
        this.DragDrop -= value;
      }
    }

    event DragEventHandler RennoRio.Interfaces.IControl.DragEnter
    {
      add
      {
        this.DragEnter += value;
      }
      remove
      {
        this.DragEnter -= value;
      }
    }

    event DragEventHandler RennoRio.Interfaces.IControl.DragOver
    {
      add
      {
        this.DragOver += value;
      }
      remove
      {
        this.DragOver -= value;
      }
    }

    event EventHandler RennoRio.Interfaces.IControl.DragLeave
    {
      add
      {
        this.DragLeave += value;
      }
      remove
      {
        this.DragLeave -= value;
      }
    }

    event GiveFeedbackEventHandler RennoRio.Interfaces.IControl.GiveFeedback
    {
      add
      {
        this.GiveFeedback += value;
      }
      remove
      {
        this.GiveFeedback -= value;
      }
    }

    /// <summary>
    /// Fires once the window handle exists, the point from which BeginInvoke and Invoke can be
    /// used.
    /// </summary>
    event EventHandler RennoRio.Interfaces.IControl.HandleCreated
    {
      add
      {
        this.HandleCreated += value;
      }
      remove
      {
        this.HandleCreated -= value;
      }
    }

    event EventHandler RennoRio.Interfaces.IControl.HandleDestroyed
    {
      add
      {
        this.HandleDestroyed += value;
      }
      remove
      {
        this.HandleDestroyed -= value;
      }
    }

    event HelpEventHandler RennoRio.Interfaces.IControl.HelpRequested
    {
      add
      {
        this.HelpRequested += value;
      }
      remove
      {
        this.HelpRequested -= value;
      }
    }

    /// <summary>
    /// Fires for each Invalidate call above and carries the rectangle that was marked.
    /// </summary>
    event InvalidateEventHandler RennoRio.Interfaces.IControl.Invalidated
    {
      add
      {
        this.Invalidated += value;
      }
      remove
      {
        this.Invalidated -= value;
      }
    }

    event EventHandler RennoRio.Interfaces.IControl.PaddingChanged
    {
      add
      {
        this.PaddingChanged += value;
      }
      remove
      {
        this.PaddingChanged -= value;
      }
    }

    /// <summary>
    /// Handlers receive a Graphics owned by the paint cycle and must not dispose it.
    /// </summary>
    event PaintEventHandler RennoRio.Interfaces.IControl.Paint
    {
      add
      {
        this.Paint += value;
      }
      remove
      {
        this.Paint -= value;
      }
    }

    event QueryContinueDragEventHandler RennoRio.Interfaces.IControl.QueryContinueDrag
    {
      add
      {
        this.QueryContinueDrag += value;
      }
      remove
      {
        this.QueryContinueDrag -= value;
      }
    }

    event QueryAccessibilityHelpEventHandler RennoRio.Interfaces.IControl.QueryAccessibilityHelp
    {
      add
      {
        this.QueryAccessibilityHelp += value;
      }
      remove
      {
        this.QueryAccessibilityHelp -= value;
      }
    }

    event EventHandler RennoRio.Interfaces.IControl.DoubleClick
    {
      add
      {
        this.DoubleClick += value;
      }
      remove
      {
        this.DoubleClick -= value;
      }
    }

    event EventHandler RennoRio.Interfaces.IControl.Enter
    {
      add
      {
        this.Enter += value;
      }
      remove
      {
        this.Enter -= value;
      }
    }

    event EventHandler RennoRio.Interfaces.IControl.GotFocus
    {
      add
      {
        this.GotFocus += value;
      }
      remove
      {
        this.GotFocus -= value;
      }
    }

    event KeyEventHandler RennoRio.Interfaces.IControl.KeyDown
    {
      add
      {
        this.KeyDown += value;
      }
      remove
      {
        this.KeyDown -= value;
      }
    }

    event KeyPressEventHandler RennoRio.Interfaces.IControl.KeyPress
    {
      add
      {
        this.KeyPress += value;
      }
      remove
      {
        this.KeyPress -= value;
      }
    }

    event KeyEventHandler RennoRio.Interfaces.IControl.KeyUp
    {
      add
      {
        this.KeyUp += value;
      }
      remove
      {
        this.KeyUp -= value;
      }
    }

    /// <summary>
    /// Fires on PerformLayout and when ResumeLayout runs deferred layout.
    /// </summary>
    event LayoutEventHandler RennoRio.Interfaces.IControl.Layout
    {
      add
      {
        this.Layout += value;
      }
      remove
      {
        this.Layout -= value;
      }
    }

    event EventHandler RennoRio.Interfaces.IControl.Leave
    {
      add
      {
        this.Leave += value;
      }
      remove
      {
        this.Leave -= value;
      }
    }

    event EventHandler RennoRio.Interfaces.IControl.LostFocus
    {
      add
      {
        this.LostFocus += value;
      }
      remove
      {
        this.LostFocus -= value;
      }
    }

    event MouseEventHandler RennoRio.Interfaces.IControl.MouseClick
    {
      add
      {
        this.MouseClick += value;
      }
      remove
      {
        this.MouseClick -= value;
      }
    }

    event MouseEventHandler RennoRio.Interfaces.IControl.MouseDoubleClick
    {
      add
      {
        this.MouseDoubleClick += value;
      }
      remove
      {
        this.MouseDoubleClick -= value;
      }
    }

    event EventHandler RennoRio.Interfaces.IControl.MouseCaptureChanged
    {
      add
      {
        this.MouseCaptureChanged += value;
      }
      remove
      {
        this.MouseCaptureChanged -= value;
      }
    }

    event MouseEventHandler RennoRio.Interfaces.IControl.MouseDown
    {
      add
      {
        this.MouseDown += value;
      }
      remove
      {
        this.MouseDown -= value;
      }
    }

    event EventHandler RennoRio.Interfaces.IControl.MouseEnter
    {
      add
      {
        this.MouseEnter += value;
      }
      remove
      {
        this.MouseEnter -= value;
      }
    }

    event EventHandler RennoRio.Interfaces.IControl.MouseLeave
    {
      add
      {
        this.MouseLeave += value;
      }
      remove
      {
        this.MouseLeave -= value;
      }
    }

    event EventHandler RennoRio.Interfaces.IControl.MouseHover
    {
      add
      {
        this.MouseHover += value;
      }
      remove
      {
        this.MouseHover -= value;
      }
    }

    event MouseEventHandler RennoRio.Interfaces.IControl.MouseMove
    {
      add
      {
        this.MouseMove += value;
      }
      remove
      {
        this.MouseMove -= value;
      }
    }

    event MouseEventHandler RennoRio.Interfaces.IControl.MouseUp
    {
      add
      {
        this.MouseUp += value;
      }
      remove
      {
        this.MouseUp -= value;
      }
    }

    event MouseEventHandler RennoRio.Interfaces.IControl.MouseWheel
    {
      add
      {
        this.MouseWheel += value;
      }
      remove
      {
        this.MouseWheel -= value;
      }
    }

    event EventHandler RennoRio.Interfaces.IControl.Move
    {
      add
      {
        this.Move += value;
      }
      remove
      {
        this.Move -= value;
      }
    }

    event EventHandler RennoRio.Interfaces.IControl.Resize
    {
      add
      {
        this.Resize += value;
      }
      remove
      {
        this.Resize -= value;
      }
    }

    event UICuesEventHandler RennoRio.Interfaces.IControl.ChangeUICues
    {
      add
      {
        this.ChangeUICues += value;
      }
      remove
      {
        this.ChangeUICues -= value;
      }
    }

    event EventHandler RennoRio.Interfaces.IControl.StyleChanged
    {
      add
      {
        this.StyleChanged += value;
      }
      remove
      {
        this.StyleChanged -= value;
      }
    }

    event EventHandler RennoRio.Interfaces.IControl.SystemColorsChanged
    {
      add
      {
        this.SystemColorsChanged += value;
      }
      remove
      {
        this.SystemColorsChanged -= value;
      }
    }

    /// <summary>
    /// Setting Cancel in a handler keeps focus on this control and suppresses Validated.
    /// </summary>
    event CancelEventHandler RennoRio.Interfaces.IControl.Validating
    {
      add
      {
        this.Validating += value;
      }
      remove
      {
        this.Validating -= value;
      }
    }

    event EventHandler RennoRio.Interfaces.IControl.Validated
    {
      add
      {
        this.Validated += value;
      }
      remove
      {
        this.Validated -= value;
      }
    }

    /// <summary>
    /// Fires when the Parent setter above, or a change to a parent's Controls collection, moves the
    /// control.
    /// </summary>
    event EventHandler RennoRio.Interfaces.IControl.ParentChanged
    {
      add
      {
        this.ParentChanged += value;
      }
      remove
      {
        this.ParentChanged -= value;
      }
    }

    event EventHandler RennoRio.Interfaces.IControl.ImeModeChanged
    {
      add
      {
        this.ImeModeChanged += value;
      }
      remove
      {
        this.ImeModeChanged -= value;
      }
    }

    #endregion
  }
}
