/*
 * A button for an editable layout surface that can be created from a drop or loaded from a stored
 * row, then moved, resized and given a tab order in parameter mode. It keeps four language
 * variants of its caption and optional C# handler code, and writes its layout and texts through a
 * SQL command. The expected call order is: construction, then AfterDragDrop or AfterReadFromCtl
 * (which runs AfterDragDrop first and then overwrites its defaults from a DataRow), then
 * SaveToCtl, which syntax-checks any code before writing. Double-clicking opens a code editor
 * whose accepted text becomes Code. The explicit IControl region forwards every member to the
 * inherited Control member of the same name.
 */
using MercatorConverter;
using RennoRio.MovableControls.Tools;
using System.Data;
using System.Data.SqlClient;
using Dialogs2;

namespace RennoRio.MovableControls
{
  /// <summary>
  /// ToolboxItem(false) keeps the class out of the Windows Forms designer toolbox, so instances are
  /// created by the surrounding code rather than picked from the toolbox.
  /// </summary>
  [System.ComponentModel.DesignerCategory("")]
  [System.ComponentModel.ToolboxItem(false)]
  internal class MovableButtonParam : DoubleClickButton
    , Interfaces.IMovableControlParam, RennoRio.Interfaces.IControl, Interfaces.IMovableControlParamWithTabIndexGrip
  {
    /// <summary>
    /// nameof yields the literal class name "MovableButtonParam" at compile time, so renaming the
    /// class also changes this value.
    /// </summary>
    internal const string TYPENAME = nameof(MovableButtonParam);
    /// <summary>
    /// Created in AfterDragDrop only when IsParamMode is true, or assigned through the MoverResizer
    /// property. OnSuperDoubleClick writes its allowMove and allowResize flags, so it must be set
    /// before a double-click reaches that override.
    /// </summary>
    internal MoverResizer moverResizer;
    /// <summary>
    /// Created in the constructor and passed to MovableStatic.LinkToPropGrid, so it exists for the
    /// whole life of the button. The Exposer property setter casts any value assigned back to
    /// ButtonPropExposer.
    /// </summary>
    internal ButtonPropExposer exposer;
    /// <summary>
    /// Created in AfterDragDrop only in parameter mode and only when MovableStatic.tabIndexGrips is
    /// not null; otherwise it stays null unless the TabIndexGrip property sets it.
    /// </summary>
    internal TabIndexGrip tabIndexGrip;
    /// <summary>
    /// Read from a stored row in AfterReadFromCtl and written back as a parameter in SaveToCtl;
    /// nothing else in this class reads it.
    /// </summary>
    internal bool afterDone;
    /// <summary>
    /// Loaded from the row with Convert.ToInt32 and saved unchanged; it keeps its default of 0 for
    /// a button that was dropped rather than read.
    /// </summary>
    internal int Niveau;
    /// <summary>
    /// The parameterless constructor passes false, so no deferred property-grid link is scheduled
    /// for buttons built this way.
    /// </summary>
    public MovableButtonParam() : this(false) { }
    /// <summary>
    /// All six strings start as "" rather than null, which matters because SaveToCtl calls
    /// Dept.Trim() and compares Code with "". TextD, TextE, TextN and TextF hold the four caption
    /// variants; Text shows one of them, chosen by Globals.Langue.
    /// </summary>
    internal string Dept = "", TextF = "", TextN = "", TextE = "", TextD = "", Code = "";
    /// <summary>
    /// When fromDrop is true, linking to the property grid is deferred to a timer callback instead
    /// of happening inside the constructor.
    /// </summary>
    public MovableButtonParam(bool fromDrop): base() 
    {
      // The button does not accept drops itself.
      AllowDrop = false;
      BackColor = System.Drawing.Color.Transparent;
      // Pooled family name at 8.25 points, regular style, measured in points, with GDI character
      // set 0.
      Font = new System.Drawing.Font(StringPool.GetString(21598), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      // Default size 120 by 23 pixels; AfterReadFromCtl replaces it with the stored width and
      // height.
      Size = new System.Drawing.Size(120, 23);
      // Built before AddContextMenu and before the timer, so any later use of exposer, including
      // timer_Tick, sees a non-null value.
      exposer = new ButtonPropExposer(this);
      // Attaches the shared context menu handled by MovableStatic to this button.
      MovableStatic.AddContextMenu(this);
      if(fromDrop)
      {
        // The TimerOneShot is not stored in a field. Its constructor receives timer_Tick, which
        // calls LinkToPropGrid(true) when the timer raises it.
        new RennoRio._BaseClasses.TimerOneShot(new System.EventHandler(timer_Tick));
      }
    }
    public MoverResizer MoverResizer
    {
      get { return moverResizer; } set { moverResizer = value; }
    }
    /// <summary>
    /// The setter casts to ButtonPropExposer: a different PropExposer subtype throws
    /// InvalidCastException, while null passes and leaves exposer null.
    /// </summary>
    public PropExposer Exposer { get { return exposer; } set { exposer = (ButtonPropExposer)value; } }
    public TabIndexGrip TabIndexGrip
    {
      get { return tabIndexGrip; } set { tabIndexGrip = value; }
    }
    public bool AfterDone
    {
      get { return afterDone; } set { afterDone = value; }
    }
    /// <summary>
    /// Handler for the timer created by a drop construction; passing true makes the link ignore the
    /// Shift key state.
    /// </summary>
    private void timer_Tick(object sender, System.EventArgs e)
    {
      LinkToPropGrid(true);
    }
    /// <summary>
    /// Delegates to MovableStatic.LinkToPropGrid with this button's exposer, so the shared property
    /// grid shows this button's exposed properties.
    /// </summary>
    public void LinkToPropGrid(bool ignoreShiftKey)
    {
      MovableStatic.LinkToPropGrid(ignoreShiftKey, exposer);
    }
    /// <summary>
    /// Gives the button a fresh name from MercatorApi.Api.Ident, and in parameter mode also sets
    /// tab index 0, default captions and the editing helpers. Outside parameter mode only Name
    /// changes, and moverResizer and tabIndexGrip stay as they were.
    /// </summary>
    public void AfterDragDrop(bool IsParamMode)
    {
      Name = MercatorApi.Api.Ident();
      if(IsParamMode)
      {
        TabIndex = 0;
        // Each language slot gets its own pooled default caption. These are overwritten when
        // AfterReadFromCtl loads stored values.
        TextF = StringPool.GetString(25178);
        TextN = StringPool.GetString(571288);
        TextE = StringPool.GetString(571281);
        TextD = StringPool.GetString(572029);
        // The arguments are passed in the order TextD, TextE, TextN, TextF, and Globals.Langue
        // decides which of them becomes the visible caption.
        Text = MercatorApi.Api.Iif_langue(Globals.Langue, TextD, TextE, TextN,
          TextF);
        // The helper that lets the button be dragged and resized; it is only created in parameter
        // mode.
        moverResizer = new MoverResizer(this);
        // A grip is only attached when the shared grip collection exists, so tab-order grips
        // appear only while that mode is active.
        if(MovableStatic.tabIndexGrips != null)
        {
          tabIndexGrip = new TabIndexGrip(this);
        }
      }
    }
    /// <summary>
    /// Runs AfterDragDrop first so that the helpers exist and defaults are set, then overwrites
    /// Name, geometry, texts and styling from the row. Reversing the order would let AfterDragDrop
    /// replace the stored name with a new identifier and the stored captions with defaults. A
    /// DataRow indexer with an unknown column name throws ArgumentException. Convert.ToInt32 and
    /// Convert.ToBoolean throw on DBNull, while ToString on DBNull gives "".
    /// </summary>
    public void AfterReadFromCtl(DataRow dr, bool IsParamMode)
    {
      AfterDragDrop(IsParamMode);
      Name = dr[StringPool.GetString(270815)].ToString();
      // Location is built from two integer columns, X and then Y; for example 40 and 12 place the
      // button at (40, 12) within its parent.
      Location = new System.Drawing.Point(System.Convert.ToInt32(dr[StringPool.GetString(975152)]), System.Convert.ToInt32(dr[StringPool.GetString(975161)]));
      Size = new System.Drawing.Size(System.Convert.ToInt32(dr[StringPool.GetString(709803)]), System.Convert.ToInt32(dr[StringPool.GetString(709777)]));
      // The anchor is kept as text and parsed back through StringConverter, the reverse of
      // FromAnchorStyles used in SaveToCtl.
      Anchor = StringConverter.ToAnchorStyles(dr[StringPool.GetString(975168)].ToString());
      TabIndex = System.Convert.ToInt32(dr[StringPool.GetString(975183)]);
      Niveau = System.Convert.ToInt32(dr[StringPool.GetString(24437)]);
      Dept = dr[StringPool.GetString(571266)].ToString();
      TextF = dr[StringPool.GetString(939927)].ToString();
      TextN = dr[StringPool.GetString(939944)].ToString();
      TextE = dr[StringPool.GetString(939961)].ToString();
      TextD = dr[StringPool.GetString(939978)].ToString();
      // The caption is recomputed from the stored texts with the same argument order as in
      // AfterDragDrop, so the current Globals.Langue picks the variant.
      Text = MercatorApi.Api.Iif_langue(Globals.Langue, TextD, TextE, TextN,
        TextF);
      // Colors and font are stored as strings and rebuilt by StringConverter; SaveToCtl writes
      // them with the matching From methods.
      BackColor = StringConverter.ToColor(dr[StringPool.GetString(975200)].ToString());
      ForeColor = StringConverter.ToColor(dr[StringPool.GetString(975221)].ToString());
      Font = StringConverter.ToFont(dr[StringPool.GetString(1785053)].ToString());
      // Code is stored as raw source; SaveToCtl compiles it again before each write.
      Code = dr[StringPool.GetString(1785064)].ToString();
      AfterDone = System.Convert.ToBoolean(dr[StringPool.GetString(975270)]);
    }
    /// <summary>
    /// Adds one parameter per persisted property and hands the command to
    /// MovableStatic.DoSqlCommandSaveToCtl, which supplies the rest and whose result is returned.
    /// The command is disposed when the using block ends, on success and on an early return alike.
    /// </summary>
    public bool SaveToCtl(string Module, string ParentName)
    {
      using(SqlCommand cmd = new SqlCommand())
      {
        // A char plus a string concatenates, so a Module of "ABC" is sent as ".ABC".
        cmd.Parameters.AddWithValue(StringPool.GetString(115690), '.' + Module);
        cmd.Parameters.AddWithValue(StringPool.GetString(975289), Name);
        // A fixed pooled value is sent in this slot, the same for every button of this class.
        cmd.Parameters.AddWithValue(StringPool.GetString(975300), StringPool.GetString(1785073));
        cmd.Parameters.AddWithValue(StringPool.GetString(975315), Location.X);
        cmd.Parameters.AddWithValue(StringPool.GetString(975326), Location.Y);
        cmd.Parameters.AddWithValue(StringPool.GetString(709790), Size.Width);
        cmd.Parameters.AddWithValue(StringPool.GetString(709762), Size.Height);
        cmd.Parameters.AddWithValue(StringPool.GetString(975335), StringConverter.FromAnchorStyles(Anchor));
        cmd.Parameters.AddWithValue(StringPool.GetString(975352), TabIndex);
        cmd.Parameters.AddWithValue(StringPool.GetString(975371), ParentName);
        cmd.Parameters.AddWithValue(StringPool.GetString(85336), Niveau);
        // Dept is trimmed before saving, so "  A1 " is stored as "A1"; the in-memory field keeps
        // its spaces.
        cmd.Parameters.AddWithValue(StringPool.GetString(975388), Dept.Trim());
        cmd.Parameters.AddWithValue(StringPool.GetString(975399), TextF);
        cmd.Parameters.AddWithValue(StringPool.GetString(975418), TextN);
        cmd.Parameters.AddWithValue(StringPool.GetString(975437), TextE);
        cmd.Parameters.AddWithValue(StringPool.GetString(975456), TextD);
        cmd.Parameters.AddWithValue(StringPool.GetString(975475), StringConverter.FromColor(BackColor));
        cmd.Parameters.AddWithValue(StringPool.GetString(975498), StringConverter.FromColor(ForeColor));
        cmd.Parameters.AddWithValue(StringPool.GetString(1785086), StringConverter.FromFont(Font));
        cmd.Parameters.AddWithValue(StringPool.GetString(1785099), Code);
        cmd.Parameters.AddWithValue(StringPool.GetString(975553), AfterDone);
        // The three code parameters are only added when Code is not exactly "". Whitespace-only
        // code still goes through the syntax check here, although OnSuperDoubleClick treats it as
        // empty.
        if(Code != "")
        {
          string errors = "", code = "";
          // Passed by ref so syntaxCheck can replace it; the empty array is only the starting
          // value.
          byte[] pdb = new byte[0];
          // On failure SaveToCtl returns false before executing anything, so nothing is written
          // for a button whose code does not compile. The errors string filled by the check is not
          // used here.
          if(!PropertyGridCsForm.syntaxCheck(Code, true, ref errors, ref code, ref pdb,
            PropertyGridCsForm.PropertyGridCsFormEnum.Button, false))
          {
            return false;
          }
          // The bytes and the processed code come back from syntaxCheck through the ref arguments,
          // not from Code.
          cmd.Parameters.AddWithValue(StringPool.GetString(1434066), pdb);
          cmd.Parameters.AddWithValue(StringPool.GetString(1434055), code);
          // The value joins a pooled prefix, the shortened module name and this button's Name; two
          // buttons in the same module therefore differ only in the Name part.
          cmd.Parameters.AddWithValue(StringPool.GetString(1785110), StringPool.GetString(1433282) + MovableStatic.ShortModuleForAssemblies(Module) +
              Name);
        }
        return MovableStatic.DoSqlCommandSaveToCtl(cmd);
      }
    }
    /// <summary>
    /// Opens the code editor for this button after the base double-click handling has run. Moving
    /// and resizing are switched off first so the gesture cannot also drag the button, and this
    /// method does not turn them back on.
    /// </summary>
    protected override void OnSuperDoubleClick(System.EventArgs e)
    {
      base.OnSuperDoubleClick(e);
      moverResizer.allowMove = false;
      moverResizer.allowResize = false;
      // Trim means code made only of spaces or line breaks counts as empty, and the editor opens
      // on the template instead.
      string s = Code.Trim();
      if(s == "")
      {
        // The template comes from the class_button_code resource and is read whole with a
        // StringReader.
        using(System.IO.StringReader sr = new System.IO.StringReader(Resources2.class_button_code))
          s = sr.ReadToEnd();
      }
      // A shared static flag set before the editor form is created, so other code reading
      // MovableStatic.editorIsLoading can tell the editor is starting. This method never clears
      // it.
      MovableStatic.editorIsLoading = true;
      using(PropertyGridCsForm f = new PropertyGridCsForm(PropertyGridCsForm.PropertyGridCsFormEnum.
        Button))
      {
        f.Value = s;
        // The dialog is modal and owned by Globals.iw. Only OK copies the editor text back into
        // Code and refreshes the shared property grid; any other result leaves Code as it was, so
        // an unaccepted template is never stored.
        if(f.ShowDialog(Globals.iw) == System.Windows.Forms.DialogResult.OK)
        {
          Code = f.Value;
          MovableStatic.PropertyGrid.RefreshPropertyValues();
        }
      }
    }
    #region explicit
    /// <summary>
    /// The explicit IControl implementation starts here. Each member is reachable only through an
    /// IControl reference and forwards to the inherited Control member, so callers using the
    /// interface get exactly the standard Windows Forms behaviour.
    /// </summary>
    string RennoRio.Interfaces.IControl.AccessibleDefaultActionDescription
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

    string RennoRio.Interfaces.IControl.AccessibleDescription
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

    string RennoRio.Interfaces.IControl.AccessibleName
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

    System.Windows.Forms.AccessibleRole RennoRio.Interfaces.IControl.AccessibleRole
    {
      get
      {
        return AccessibleRole;
      }
      set
      {
        AccessibleRole = value;
      }
    }

    /// <summary>
    /// Bottom, like Right further down, is read-only through the interface because Control computes
    /// it from Top and Height.
    /// </summary>
    int RennoRio.Interfaces.IControl.Bottom
    {
      get
      {
        return Bottom;
      }
    }

    /// <summary>
    /// Bounds is write-only through this interface: callers can set the bounds rectangle here but
    /// must read Location and Size to get it back.
    /// </summary>
    System.Drawing.Rectangle RennoRio.Interfaces.IControl.Bounds
    {
      set
      {
        Bounds = value;
      }
    }

    bool RennoRio.Interfaces.IControl.CanFocus
    {
      get
      {
        return CanFocus;
      }
    }

    bool RennoRio.Interfaces.IControl.CanSelect
    {
      get
      {
        return CanSelect;
      }
    }

    bool RennoRio.Interfaces.IControl.Capture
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

    bool RennoRio.Interfaces.IControl.CausesValidation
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

    System.Drawing.Rectangle RennoRio.Interfaces.IControl.ClientRectangle
    {
      get
      {
        return ClientRectangle;
      }
    }

    System.Drawing.Size RennoRio.Interfaces.IControl.ClientSize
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
    /// CompanyName, ProductName and ProductVersion come from the assembly attributes that Control
    /// reads, not from any field of this class.
    /// </summary>
    string RennoRio.Interfaces.IControl.CompanyName
    {
      get
      {
        return CompanyName;
      }
    }

    bool RennoRio.Interfaces.IControl.ContainsFocus
    {
      get
      {
        return ContainsFocus;
      }
    }

    /// <summary>
    /// Returns the live child collection, so adding or removing through it changes the button
    /// itself.
    /// </summary>
    System.Windows.Forms.Control.ControlCollection RennoRio.Interfaces.IControl.Controls
    {
      get
      {
        return Controls;
      }
    }

    bool RennoRio.Interfaces.IControl.Created
    {
      get
      {
        return Created;
      }
    }

    /// <summary>
    /// IsDisposed and Disposing let interface callers check the lifetime state before touching the
    /// control.
    /// </summary>
    bool RennoRio.Interfaces.IControl.IsDisposed
    {
      get
      {
        return IsDisposed;
      }
    }

    bool RennoRio.Interfaces.IControl.Disposing
    {
      get
      {
        return Disposing;
      }
    }

    bool RennoRio.Interfaces.IControl.Enabled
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

    bool RennoRio.Interfaces.IControl.HasChildren
    {
      get
      {
        return HasChildren;
      }
    }

    int RennoRio.Interfaces.IControl.Height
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

    bool RennoRio.Interfaces.IControl.IsHandleCreated
    {
      get
      {
        return IsHandleCreated;
      }
    }

    bool RennoRio.Interfaces.IControl.IsAccessible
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

    bool RennoRio.Interfaces.IControl.IsMirrored
    {
      get
      {
        return IsMirrored;
      }
    }

    int RennoRio.Interfaces.IControl.Left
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

    System.Drawing.Point RennoRio.Interfaces.IControl.Location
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

    System.Windows.Forms.Padding RennoRio.Interfaces.IControl.Margin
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

    /// <summary>
    /// Renaming through the interface also changes the Name that SaveToCtl writes.
    /// </summary>
    string RennoRio.Interfaces.IControl.Name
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
    /// Setting Parent through the interface moves the button to another container, just as setting
    /// Control.Parent would.
    /// </summary>
    System.Windows.Forms.Control RennoRio.Interfaces.IControl.Parent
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

    /// <summary>
    /// Read-only, like CompanyName above.
    /// </summary>
    string RennoRio.Interfaces.IControl.ProductName
    {
      get
      {
        return ProductName;
      }
    }

    string RennoRio.Interfaces.IControl.ProductVersion
    {
      get
      {
        return ProductVersion;
      }
    }

    bool RennoRio.Interfaces.IControl.RecreatingHandle
    {
      get
      {
        return RecreatingHandle;
      }
    }

    System.Drawing.Region RennoRio.Interfaces.IControl.Region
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

    int RennoRio.Interfaces.IControl.Right
    {
      get
      {
        return Right;
      }
    }

    System.Drawing.Size RennoRio.Interfaces.IControl.Size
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

    /// <summary>
    /// Writes here go to the same TabIndex that AfterReadFromCtl loads and SaveToCtl stores.
    /// </summary>
    int RennoRio.Interfaces.IControl.TabIndex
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

    bool RennoRio.Interfaces.IControl.TabStop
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

    object RennoRio.Interfaces.IControl.Tag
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

    int RennoRio.Interfaces.IControl.Top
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

    System.Windows.Forms.Control RennoRio.Interfaces.IControl.TopLevelControl
    {
      get
      {
        return TopLevelControl;
      }
    }

    bool RennoRio.Interfaces.IControl.UseWaitCursor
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

    bool RennoRio.Interfaces.IControl.Visible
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

    int RennoRio.Interfaces.IControl.Width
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

    System.Drawing.Size RennoRio.Interfaces.IControl.PreferredSize
    {
      get
      {
        return PreferredSize;
      }
    }

    System.Windows.Forms.Padding RennoRio.Interfaces.IControl.Padding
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

    System.Windows.Forms.ImeMode RennoRio.Interfaces.IControl.ImeMode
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

    /// <summary>
    /// Method forwards begin here; each simply calls the inherited Control method with the same
    /// arguments and returns its result.
    /// </summary>
    void RennoRio.Interfaces.IControl.ResetBindings()
    {
      ResetBindings();
    }

    /// <summary>
    /// BeginInvoke and Invoke run the delegate on the thread that owns the control handle, as
    /// Control does; Invoke waits for the delegate to finish and BeginInvoke does not.
    /// </summary>
    System.IAsyncResult RennoRio.Interfaces.IControl.BeginInvoke(System.Delegate method)
    {
      return BeginInvoke(method);
    }

    void RennoRio.Interfaces.IControl.BringToFront()
    {
      BringToFront();
    }

    bool RennoRio.Interfaces.IControl.Contains(System.Windows.Forms.Control control)
    {
      return Contains(control);
    }

    /// <summary>
    /// The caller owns the returned Graphics and has to dispose it.
    /// </summary>
    System.Drawing.Graphics RennoRio.Interfaces.IControl.CreateGraphics()
    {
      return CreateGraphics();
    }

    void RennoRio.Interfaces.IControl.CreateControl()
    {
      CreateControl();
    }

    System.Windows.Forms.DragDropEffects RennoRio.Interfaces.IControl.DoDragDrop(object data, System.Windows.Forms.DragDropEffects allowedEffects)
    {
      return DoDragDrop(data, allowedEffects);
    }

    void RennoRio.Interfaces.IControl.DrawToBitmap(System.Drawing.Bitmap bitmap, System.Drawing.Rectangle targetBounds)
    {
      DrawToBitmap(bitmap, targetBounds);
    }

    System.Windows.Forms.Form RennoRio.Interfaces.IControl.FindForm()
    {
      return FindForm();
    }

    bool RennoRio.Interfaces.IControl.Focus()
    {
      return Focus();
    }

    System.Windows.Forms.Control RennoRio.Interfaces.IControl.GetChildAtPoint(System.Drawing.Point pt, System.Windows.Forms.GetChildAtPointSkip skipValue)
    {
      return GetChildAtPoint(pt, skipValue);
    }

    /// <summary>
    /// Without a skip argument, the base overload applies its default filtering.
    /// </summary>
    System.Windows.Forms.Control RennoRio.Interfaces.IControl.GetChildAtPoint(System.Drawing.Point pt)
    {
      return GetChildAtPoint(pt);
    }

    System.Windows.Forms.IContainerControl RennoRio.Interfaces.IControl.GetContainerControl()
    {
      return GetContainerControl();
    }

    System.Windows.Forms.Control RennoRio.Interfaces.IControl.GetNextControl(System.Windows.Forms.Control ctl, bool forward)
    {
      return GetNextControl(ctl, forward);
    }

    void RennoRio.Interfaces.IControl.Hide()
    {
      Hide();
    }

    /// <summary>
    /// Each Invalidate overload marks a different area for repaint: a region, a rectangle or the
    /// whole control, with or without the children.
    /// </summary>
    void RennoRio.Interfaces.IControl.Invalidate(System.Drawing.Region region)
    {
      Invalidate(region);
    }

    void RennoRio.Interfaces.IControl.Invalidate(System.Drawing.Region region, bool invalidateChildren)
    {
      Invalidate(region, invalidateChildren);
    }

    void RennoRio.Interfaces.IControl.Invalidate()
    {
      Invalidate();
    }

    void RennoRio.Interfaces.IControl.Invalidate(bool invalidateChildren)
    {
      Invalidate(invalidateChildren);
    }

    void RennoRio.Interfaces.IControl.Invalidate(System.Drawing.Rectangle rc)
    {
      Invalidate(rc);
    }

    void RennoRio.Interfaces.IControl.Invalidate(System.Drawing.Rectangle rc, bool invalidateChildren)
    {
      Invalidate(rc, invalidateChildren);
    }

    object RennoRio.Interfaces.IControl.Invoke(System.Delegate method)
    {
      return Invoke(method);
    }

    void RennoRio.Interfaces.IControl.PerformLayout()
    {
      PerformLayout();
    }

    void RennoRio.Interfaces.IControl.PerformLayout(System.Windows.Forms.Control affectedControl, string affectedProperty)
    {
      PerformLayout(affectedControl, affectedProperty);
    }

    System.Drawing.Point RennoRio.Interfaces.IControl.PointToClient(System.Drawing.Point p)
    {
      return PointToClient(p);
    }

    System.Drawing.Point RennoRio.Interfaces.IControl.PointToScreen(System.Drawing.Point p)
    {
      return PointToScreen(p);
    }

    System.Drawing.Rectangle RennoRio.Interfaces.IControl.RectangleToClient(System.Drawing.Rectangle r)
    {
      return RectangleToClient(r);
    }

    System.Drawing.Rectangle RennoRio.Interfaces.IControl.RectangleToScreen(System.Drawing.Rectangle r)
    {
      return RectangleToScreen(r);
    }

    /// <summary>
    /// ResumeLayout and SuspendLayout pair as they do on Control; a suspend through the interface
    /// needs a matching resume.
    /// </summary>
    void RennoRio.Interfaces.IControl.ResumeLayout()
    {
      ResumeLayout();
    }

    void RennoRio.Interfaces.IControl.ResumeLayout(bool performLayout)
    {
      ResumeLayout(performLayout);
    }

    void RennoRio.Interfaces.IControl.Scale(System.Drawing.SizeF factor)
    {
      Scale(factor);
    }

    void RennoRio.Interfaces.IControl.Select()
    {
      Select();
    }

    bool RennoRio.Interfaces.IControl.SelectNextControl(System.Windows.Forms.Control ctl, bool forward, bool tabStopOnly, bool nested, bool wrap)
    {
      return SelectNextControl(ctl, forward, tabStopOnly, nested, wrap);
    }

    void RennoRio.Interfaces.IControl.SendToBack()
    {
      SendToBack();
    }

    /// <summary>
    /// The overload without BoundsSpecified sets all four values; the other overload lets the
    /// caller choose which ones apply.
    /// </summary>
    void RennoRio.Interfaces.IControl.SetBounds(int x, int y, int width, int height)
    {
      SetBounds(x, y, width, height);
    }

    void RennoRio.Interfaces.IControl.SetBounds(int x, int y, int width, int height, System.Windows.Forms.BoundsSpecified specified)
    {
      SetBounds(x, y, width, height, specified);
    }

    void RennoRio.Interfaces.IControl.Show()
    {
      Show();
    }

    void RennoRio.Interfaces.IControl.SuspendLayout()
    {
      SuspendLayout();
    }

    void RennoRio.Interfaces.IControl.Update()
    {
      Update();
    }

    void RennoRio.Interfaces.IControl.ResetImeMode()
    {
      ResetImeMode();
    }

    /// <summary>
    /// Event forwards begin here. Each add and remove attaches the handler directly to the
    /// inherited Control event, so a handler added through IControl can be removed through the
    /// control itself and the other way round.
    /// </summary>
    event System.EventHandler RennoRio.Interfaces.IControl.AutoSizeChanged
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

    event System.EventHandler RennoRio.Interfaces.IControl.BackColorChanged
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

    event System.EventHandler RennoRio.Interfaces.IControl.BackgroundImageChanged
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

    event System.EventHandler RennoRio.Interfaces.IControl.BackgroundImageLayoutChanged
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

    event System.EventHandler RennoRio.Interfaces.IControl.BindingContextChanged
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

    event System.EventHandler RennoRio.Interfaces.IControl.CausesValidationChanged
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

    event System.EventHandler RennoRio.Interfaces.IControl.ClientSizeChanged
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

    event System.EventHandler RennoRio.Interfaces.IControl.ContextMenuChanged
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

    event System.EventHandler RennoRio.Interfaces.IControl.ContextMenuStripChanged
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

    event System.EventHandler RennoRio.Interfaces.IControl.CursorChanged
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

    event System.EventHandler RennoRio.Interfaces.IControl.DockChanged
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

    event System.EventHandler RennoRio.Interfaces.IControl.EnabledChanged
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

    event System.EventHandler RennoRio.Interfaces.IControl.FontChanged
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

    event System.EventHandler RennoRio.Interfaces.IControl.ForeColorChanged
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

    event System.EventHandler RennoRio.Interfaces.IControl.LocationChanged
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

    event System.EventHandler RennoRio.Interfaces.IControl.MarginChanged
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

    event System.EventHandler RennoRio.Interfaces.IControl.RegionChanged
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

    event System.EventHandler RennoRio.Interfaces.IControl.RightToLeftChanged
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

    event System.EventHandler RennoRio.Interfaces.IControl.SizeChanged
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

    event System.EventHandler RennoRio.Interfaces.IControl.TabIndexChanged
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

    event System.EventHandler RennoRio.Interfaces.IControl.TabStopChanged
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

    event System.EventHandler RennoRio.Interfaces.IControl.TextChanged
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

    event System.EventHandler RennoRio.Interfaces.IControl.VisibleChanged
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

    /// <summary>
    /// Click subscribers added through the interface are attached to the same Click event the base
    /// button raises.
    /// </summary>
    event System.EventHandler RennoRio.Interfaces.IControl.Click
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

    event System.Windows.Forms.ControlEventHandler RennoRio.Interfaces.IControl.ControlAdded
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

    event System.Windows.Forms.ControlEventHandler RennoRio.Interfaces.IControl.ControlRemoved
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
    /// Drag events are forwarded even though the constructor sets AllowDrop to false.
    /// </summary>
    event System.Windows.Forms.DragEventHandler RennoRio.Interfaces.IControl.DragDrop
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

    event System.Windows.Forms.DragEventHandler RennoRio.Interfaces.IControl.DragEnter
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

    event System.Windows.Forms.DragEventHandler RennoRio.Interfaces.IControl.DragOver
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

    event System.EventHandler RennoRio.Interfaces.IControl.DragLeave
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

    event System.Windows.Forms.GiveFeedbackEventHandler RennoRio.Interfaces.IControl.GiveFeedback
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

    event System.EventHandler RennoRio.Interfaces.IControl.HandleCreated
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

    event System.EventHandler RennoRio.Interfaces.IControl.HandleDestroyed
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

    event System.Windows.Forms.HelpEventHandler RennoRio.Interfaces.IControl.HelpRequested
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

    event System.Windows.Forms.InvalidateEventHandler RennoRio.Interfaces.IControl.Invalidated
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

    event System.EventHandler RennoRio.Interfaces.IControl.PaddingChanged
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

    event System.Windows.Forms.PaintEventHandler RennoRio.Interfaces.IControl.Paint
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

    event System.Windows.Forms.QueryContinueDragEventHandler RennoRio.Interfaces.IControl.QueryContinueDrag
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

    event System.Windows.Forms.QueryAccessibilityHelpEventHandler RennoRio.Interfaces.IControl.QueryAccessibilityHelp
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

    /// <summary>
    /// This forwards the standard Control DoubleClick event; the editor is opened by the
    /// OnSuperDoubleClick override.
    /// </summary>
    event System.EventHandler RennoRio.Interfaces.IControl.DoubleClick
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

    event System.EventHandler RennoRio.Interfaces.IControl.Enter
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

    event System.EventHandler RennoRio.Interfaces.IControl.GotFocus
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

    event System.Windows.Forms.KeyEventHandler RennoRio.Interfaces.IControl.KeyDown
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

    event System.Windows.Forms.KeyPressEventHandler RennoRio.Interfaces.IControl.KeyPress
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

    event System.Windows.Forms.KeyEventHandler RennoRio.Interfaces.IControl.KeyUp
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

    event System.Windows.Forms.LayoutEventHandler RennoRio.Interfaces.IControl.Layout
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

    event System.EventHandler RennoRio.Interfaces.IControl.Leave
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

    event System.EventHandler RennoRio.Interfaces.IControl.LostFocus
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
    /// Mouse event handlers attach to the button's own events. Mouse input reaching the button
    /// while it is on the layout surface will also reach these subscribers.
    /// </summary>
    event System.Windows.Forms.MouseEventHandler RennoRio.Interfaces.IControl.MouseClick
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

    event System.Windows.Forms.MouseEventHandler RennoRio.Interfaces.IControl.MouseDoubleClick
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

    event System.EventHandler RennoRio.Interfaces.IControl.MouseCaptureChanged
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

    event System.Windows.Forms.MouseEventHandler RennoRio.Interfaces.IControl.MouseDown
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

    event System.EventHandler RennoRio.Interfaces.IControl.MouseEnter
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

    event System.EventHandler RennoRio.Interfaces.IControl.MouseLeave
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

    event System.EventHandler RennoRio.Interfaces.IControl.MouseHover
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

    event System.Windows.Forms.MouseEventHandler RennoRio.Interfaces.IControl.MouseMove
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

    event System.Windows.Forms.MouseEventHandler RennoRio.Interfaces.IControl.MouseUp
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

    event System.Windows.Forms.MouseEventHandler RennoRio.Interfaces.IControl.MouseWheel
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

    event System.EventHandler RennoRio.Interfaces.IControl.Move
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

    event System.EventHandler RennoRio.Interfaces.IControl.Resize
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

    event System.Windows.Forms.UICuesEventHandler RennoRio.Interfaces.IControl.ChangeUICues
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

    event System.EventHandler RennoRio.Interfaces.IControl.StyleChanged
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

    event System.EventHandler RennoRio.Interfaces.IControl.SystemColorsChanged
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
    /// Validating uses a CancelEventHandler, so a subscriber can set Cancel to keep the focus on
    /// the button.
    /// </summary>
    event System.ComponentModel.CancelEventHandler RennoRio.Interfaces.IControl.Validating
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

    event System.EventHandler RennoRio.Interfaces.IControl.Validated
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

    event System.EventHandler RennoRio.Interfaces.IControl.ParentChanged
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
    /// Last forwarded event; the region ends here.
    /// </summary>
    event System.EventHandler RennoRio.Interfaces.IControl.ImeModeChanged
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
