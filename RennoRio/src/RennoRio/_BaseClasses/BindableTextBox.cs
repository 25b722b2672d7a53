/*
 * A WinForms text box that binds one of its own properties to a column of a DataTable and can
 * carry a bank-account or plain-text validator. Set Source and BindedProperty before calling
 * either CreateBinding overload; changing them later does not rebind. CreateBinding adds the
 * binding, copies a positive column MaxLength onto the box and enables it, and ClearBinding undoes
 * the binding, blanking and disabling the box when Text was the bound property. StandardValidator
 * swaps the ControlValidator held in _validator. The long explicit IControl region forwards every
 * member to the inherited control, so calls made through the interface act on this same instance.
 */
#region Using directives
using DevComponents.DotNetBar.Controls;
using MercatorApi;
using RennoRio.Interfaces;
using RennoRio.Validators;
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
#endregion

namespace RennoRio._BaseClasses
{
  /// <summary>
  /// Kept out of the designer Toolbox. The empty designer category stops the IDE from opening this
  /// class in a visual designer.
  /// </summary>
  [ToolboxItem(false)]
  [DesignerCategory("")]
  public class BindableTextBox : TextBoxX, IBindableControl, IControl
  {
    /// <summary>
    /// Validator currently attached to this box, created by the StandardValidator setter. It starts
    /// as null, and the setter releases the previous one before replacing it.
    /// </summary>
    private ControlValidator _validator = null;
    /// <summary>
    /// Starts at the enum's first member, _none, which is the same value the StandardValidator
    /// property declares as its default.
    /// </summary>
    private StandardValidatorEnum _standardValidator;
    /// <summary>
    /// Name of the column to bind; a column of the table that CreateBinding receives is expected.
    /// </summary>
    private string _source = "";
    /// <summary>
    /// Name of the control property that receives the column value. It starts as "Text", and
    /// ClearBinding only blanks and disables the box when it still holds that exact string.
    /// </summary>
    private string _bindedProperty = "Text";

    /// <summary>
    /// Does no setup of its own, so a new box binds Text, has no Source and carries no validator
    /// until those properties are set.
    /// </summary>
    public BindableTextBox()
    {
    }

    /// <summary>
    /// Designer-visible column name. It is read only when CreateBinding runs, so setting it after
    /// binding has no effect on the existing binding.
    /// </summary>
    [Description("Mercator : field in the bounded DataTable")]
    [DefaultValue("")]
    [Category("Data")]
    public string Source
    {
      get
      {
        return _source;
      }
      set
      {
        _source = value;
      }
    }

    /// <summary>
    /// Control property to bind, such as "Text". The name is passed straight to DataBindings.Add,
    /// so it must name a bindable property of this control.
    /// </summary>
    [Description("Mercator : binded property of this control")]
    [Category("Data")]
    [DefaultValue("Text")]
    public string BindedProperty
    {
      get
      {
        return _bindedProperty;
      }
      set
      {
        _bindedProperty = value;
      }
    }

    /// <summary>
    /// Binds through a BindingSource whose DataSource must be a DataSet and whose DataMember names
    /// one of its tables. The binding goes through the BindingSource, so the box follows that
    /// source's current row.
    /// </summary>
    public void CreateBinding(BindingSource bindingSource)
    {
      // Rejects any other kind of data source with an ApplicationException before anything is
      // bound.
      if (!(bindingSource.DataSource is DataSet))
      {
        throw new ApplicationException("Le BindingSource doit être lié à un DataSet");
      }
      DataSet ds = (DataSet)bindingSource.DataSource;
      // The DataTableCollection indexer returns null for an unknown table name instead of
      // throwing. The Contains check below is what reports a missing table.
      DataTable dt = ds.Tables[bindingSource.DataMember];

      // Example: with DataMember "Customers" and no table of that name in the DataSet, this throws
      // and the box stays as it was.
      if (!ds.Tables.Contains(bindingSource.DataMember))
      {
        throw new ApplicationException(string.Format("Cet objet ne supporte pas la source {0}.", bindingSource.DataMember));
      }

      // A binding is added only when Api.IsNull(_source) returns a non-empty string. Otherwise the
      // method skips straight to enabling the box.
      if (Api.IsNull(_source) != "")
      {
        // formattingEnabled is false, and OnValidation means the edited value is written back to
        // the row when the control validates, typically as focus leaves it.
        Binding myBinding = this.DataBindings.Add(_bindedProperty, bindingSource, _source, false, DataSourceUpdateMode.OnValidation);
        // DataColumn.MaxLength defaults to -1, meaning no limit, so only a positive length is
        // copied. Example: a column with MaxLength 34 limits typing to 34 characters, while a -1
        // column leaves the box's own MaxLength unchanged.
        if (dt.Columns[_source].MaxLength > 0)
        {
          MaxLength = dt.Columns[_source].MaxLength;
        }
      }
      // Enables the box whether or not a binding was added. This pairs with ClearBinding, which
      // disables it.
      this.Enabled = true;
    }

    /// <summary>
    /// Same steps as the BindingSource overload but bound straight to the table, with no DataSet or
    /// table-name checks.
    /// </summary>
    public void CreateBinding(DataTable dt)
    {
      if (Api.IsNull(_source) != "")
      {
        // Bound directly to the DataTable, so row position comes from the BindingContext of the
        // form rather than from a BindingSource. Values are written back on validation, as in the
        // other overload.
        Binding myBinding = this.DataBindings.Add(_bindedProperty, dt, _source, false, DataSourceUpdateMode.OnValidation);
        if (dt.Columns[_source].MaxLength > 0)
        {
          // Same MaxLength rule as above: only a positive column length is applied.
          MaxLength = dt.Columns[_source].MaxLength;
        }
      }
      // As in the other overload, the box is enabled even when Source is unset.
      this.Enabled = true;
    }

    /// <summary>
    /// Undoes CreateBinding: it removes all bindings and resets the box only when the bound
    /// property is Text.
    /// </summary>
    public void ClearBinding()
    {
      // Removes every binding in DataBindings, including any not added by CreateBinding.
      this.DataBindings.Clear();
      // When another property was bound, the box keeps its current text and enabled state. Only a
      // Text-bound box is emptied and disabled.
      if (_bindedProperty == "Text")
      {
        this.Text = "";
        this.Enabled = false;
      }
    }

    /// <summary>
    /// Choice of validator attached by the StandardValidator setter. _none is the default member
    /// and creates nothing.
    /// </summary>
    public enum StandardValidatorEnum
    {
      _none, IbanBic, NonSepa
    }

    /// <summary>
    /// Setting IbanBic or NonSepa builds the matching ControlValidator for this box. Assigning the
    /// value it already holds does nothing.
    /// </summary>
    [Description("Mercator : standard validator")]
    [DefaultValue(StandardValidatorEnum._none)]
    [Category("Behavior")]
    public StandardValidatorEnum StandardValidator
    {
      get
      {
        return _standardValidator;
      }
      set
      {
        // The inequality check keeps repeated assignments, for example from designer code, from
        // rebuilding an identical validator.
        if (value == StandardValidatorEnum.IbanBic && _standardValidator != value)
        {
          // The old validator is released before the new one is created, so two validators are not
          // left attached to this box.
          if (_validator != null)
            _validator.Release();
          // Example: switching from NonSepa to IbanBic releases the text-box validator, then
          // attaches the bank-account validator created here.
          _validator = ControlValidator.CreateBankAccountValidator(this);
        }
        else if (value == StandardValidatorEnum.NonSepa && _standardValidator != value)
        {
          if (_validator != null)
            _validator.Release();
          // The text-box validator is created for NonSepa, following the same release-then-create
          // order as the IbanBic branch.
          _validator = ControlValidator.CreateTextBoxValidator(this);
        }
        // The new value is recorded only after any validator swap, so the comparisons above see
        // the previous setting.
        _standardValidator = value;
      }
    }

    #region IControl members hidden in interface

    /// <summary>
    /// Each member of this region is an explicit IControl implementation that forwards to the same
    /// member on the inherited control. A caller holding only an IControl reference reads and
    /// changes this box's real state.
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
    /// Read-only through the interface, returning the lower edge computed by the base control from
    /// its top and height.
    /// </summary>
    int IControl.Bottom
    {
      get { return base.Bottom; }
    }

    /// <summary>
    /// The interface exposes only a setter here, so callers can move and resize the box through
    /// Bounds but must read position through Location, Size and the edge properties.
    /// </summary>
    Rectangle IControl.Bounds
    {
      set { base.Bounds = value; }
    }

    bool IControl.CanFocus
    {
      get { return base.CanFocus; }
    }

    bool IControl.CanSelect
    {
      get { return base.CanSelect; }
    }

    /// <summary>
    /// Mouse capture is passed through unchanged; setting it true routes mouse input to this box
    /// until released.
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
    /// Forwarded unchanged, so the box takes part in the same WinForms validation sequence that the
    /// OnValidation bindings rely on to write values back.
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

    Rectangle IControl.ClientRectangle
    {
      get { return base.ClientRectangle; }
    }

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
    /// Assembly information is exposed as read-only strings, taken from the base control like the
    /// ProductName and ProductVersion members below.
    /// </summary>
    string IControl.CompanyName
    {
      get { return base.CompanyName; }
    }

    bool IControl.ContainsFocus
    {
      get { return base.ContainsFocus; }
    }

    Control.ControlCollection IControl.Controls
    {
      get { return base.Controls; }
    }

    bool IControl.Created
    {
      get { return base.Created; }
    }

    bool IControl.IsDisposed
    {
      get { return base.IsDisposed; }
    }

    bool IControl.Disposing
    {
      get { return base.Disposing; }
    }

    /// <summary>
    /// This is the same Enabled state that CreateBinding turns on and ClearBinding turns off, so
    /// interface callers see and can override those changes.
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
    /// Reads and writes the designer name of the control, not the Source column name.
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
    /// Setting Parent through the interface moves this box into another container, exactly as
    /// setting the base property would.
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

    bool IControl.RecreatingHandle
    {
      get { return base.RecreatingHandle; }
    }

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

    Control IControl.TopLevelControl
    {
      get { return base.TopLevelControl; }
    }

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
    /// Forwards to the base ResetBindings, which is separate from ClearBinding: it neither removes
    /// the DataBindings nor disables the box.
    /// </summary>
    void IControl.ResetBindings()
    {
      base.ResetBindings();
    }

    /// <summary>
    /// BeginInvoke and Invoke further down run the delegate on the thread that owns this control's
    /// handle, so worker code holding an IControl can update the box.
    /// </summary>
    IAsyncResult IControl.BeginInvoke(Delegate method)
    {
      return base.BeginInvoke(method);
    }

    void IControl.BringToFront()
    {
      base.BringToFront();
    }

    bool IControl.Contains(Control ctl)
    {
      return base.Contains(ctl);
    }

    Graphics IControl.CreateGraphics()
    {
      return base.CreateGraphics();
    }

    void IControl.CreateControl()
    {
      base.CreateControl();
    }

    DragDropEffects IControl.DoDragDrop(object data, DragDropEffects allowedEffects)
    {
      return base.DoDragDrop(data, allowedEffects);
    }

    void IControl.DrawToBitmap(Bitmap bitmap, Rectangle targetBounds)
    {
      base.DrawToBitmap(bitmap, targetBounds);
    }

    Form IControl.FindForm()
    {
      return base.FindForm();
    }

    bool IControl.Focus()
    {
      return base.Focus();
    }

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

    Control IControl.GetNextControl(Control ctl, bool forward)
    {
      return base.GetNextControl(ctl, forward);
    }

    void IControl.Hide()
    {
      base.Hide();
    }

    /// <summary>
    /// All six Invalidate overloads map one-to-one onto the base overloads with the same arguments,
    /// requesting a repaint of the given region, rectangle or whole control.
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

    void IControl.Invalidate(Rectangle rect)
    {
      base.Invalidate(rect);
    }

    void IControl.Invalidate(Rectangle rect, bool invalidateChildren)
    {
      base.Invalidate(rect, invalidateChildren);
    }

    /// <summary>
    /// Unlike BeginInvoke above, this call waits for the delegate to finish and returns its result.
    /// </summary>
    object IControl.Invoke(Delegate method)
    {
      return base.Invoke(method);
    }

    void IControl.PerformLayout()
    {
      base.PerformLayout();
    }

    void IControl.PerformLayout(Control affectedControl, string affectedProperty)
    {
      base.PerformLayout(affectedControl, affectedProperty);
    }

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
    /// Pairs with SuspendLayout below; both forward to the base, so calls made through the
    /// interface nest with calls made directly on the control.
    /// </summary>
    void IControl.ResumeLayout()
    {
      base.ResumeLayout();
    }

    void IControl.ResumeLayout(bool performLayout)
    {
      base.ResumeLayout(performLayout);
    }

    void IControl.Scale(SizeF factor)
    {
      base.Scale(factor);
    }

    void IControl.Select()
    {
      base.Select();
    }

    bool IControl.SelectNextControl(Control ctl, bool forward, bool tabStopOnly, bool nested, bool wrap)
    {
      return base.SelectNextControl(ctl, forward, tabStopOnly, nested, wrap);
    }

    void IControl.SendToBack()
    {
      base.SendToBack();
    }

    /// <summary>
    /// Both SetBounds overloads forward unchanged; the BoundsSpecified form updates only the parts
    /// named by that flag.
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

    void IControl.SuspendLayout()
    {
      base.SuspendLayout();
    }

    void IControl.Update()
    {
      base.Update();
    }

    void IControl.ResetImeMode()
    {
      base.ResetImeMode();
    }

    /// <summary>
    /// Every event accessor in the rest of this region adds or removes the handler on the inherited
    /// event of the same name. A handler attached through IControl can therefore be removed either
    /// through the interface or directly on the control.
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
    /// Raised by the base text box when its text changes, including changes pushed in from a bound
    /// column and the blanking done by ClearBinding.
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
    /// The OnValidation bindings write their values back while the control validates. Handlers
    /// added here join that same Validating event, and setting Cancel keeps focus on the box.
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
    /// Last forwarded event. A new IControl member would need its own forwarding member like these
    /// before this class compiles.
    /// </summary>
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

    #endregion

  }
}
