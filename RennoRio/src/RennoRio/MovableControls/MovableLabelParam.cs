/*
 * A label that can be placed on a form at run time, edited through a property grid, and saved to
 * and loaded from a SQL-backed table of control rows. The constructor sets fixed defaults and
 * builds the property exposer and context menu. When the label comes from a drop, a TimerOneShot
 * callback links it to the property grid. AfterDragDrop gives it a fresh name and, in parameter
 * mode, default texts in four languages plus a mover/resizer and an optional tab-index grip.
 * AfterReadFromCtl runs AfterDragDrop first and then overwrites its results from a DataRow;
 * SaveToCtl sends the same fields back through a SqlCommand. Most of the class forwards IControl
 * members straight to the base control.
 */
#region

using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using MercatorApi;
using MercatorConverter;
using StringConverter = MercatorConverter.StringConverter;
using RennoRio._BaseClasses;
using RennoRio.Interfaces;
using RennoRio.MovableControls.Interfaces;
using RennoRio.MovableControls.Tools;

#endregion

namespace RennoRio.MovableControls
{
  /// <summary>
  /// ToolboxItem(false) keeps the control out of the designer toolbox, so labels are created in
  /// code or by drop rather than dragged from the toolbox.
  /// </summary>
  [ToolboxItem(false),DesignerCategory("")]
  internal class MovableLabelParam : RennoRio._BaseClasses.LabelX, IMovableControlParam, IMovableControlParamWithTabIndexGrip
  {
    /// <summary>
    /// nameof yields the class name as a constant string, so the value follows a rename of the
    /// class.
    /// </summary>
    internal const string TYPENAME = nameof(MovableLabelParam);
    /// <summary>
    /// Same as passing false: no callback is registered, so the label is not linked to the property
    /// grid on creation.
    /// </summary>
    public MovableLabelParam() : this(false) {}

    /// <summary>
    /// fromDrop is true when the label is made by a drop; only then is the property-grid link
    /// scheduled through TimerOneShot.
    /// </summary>
    public MovableLabelParam(bool fromDrop)
    {
      // Other controls cannot be dropped onto the label.
      AllowDrop = false;
      // With AutoSize off, the 80x14 default below and sizes read from a saved row are kept,
      // rather than being resized to fit the text.
      AutoSize = false;
      BackColor = Color.Transparent;
      BorderType = eBorderType.Bump;
      Size = new Size(80, 14);

      // The exposer must exist before the timer callback runs, because LinkToPropGrid passes it to
      // MovableStatic.
      exposer = new LabelPropExposer(this);

      // The context menu is added in every mode, whether or not the label later gets a
      // mover/resizer.
      MovableStatic.AddContextMenu(this);

      if (fromDrop)
      {
        // The TimerOneShot instance is not kept; only the timer_Tick callback it receives matters
        // here.
        new TimerOneShot(timer_Tick);
      }
    }

    /// <summary>
    /// Stays null until AfterDragDrop runs in parameter mode; outside parameter mode it is never
    /// assigned by this class.
    /// </summary>
    internal MoverResizer moverResizer;
    public MoverResizer MoverResizer
    {
      get { return moverResizer; }
      set { moverResizer = value; }
    }

    /// <summary>
    /// Kept as the concrete LabelPropExposer type; the public setter casts, so assigning a
    /// PropExposer of another type throws InvalidCastException, while null passes.
    /// </summary>
    internal LabelPropExposer exposer;
    public PropExposer Exposer
    {
      get { return exposer; }
      set { exposer = (LabelPropExposer) value; }
    }

    /// <summary>
    /// Created only in parameter mode and only when MovableStatic.tabIndexGrips is non-null, so
    /// callers must allow for null.
    /// </summary>
    internal TabIndexGrip tabIndexGrip;
    public TabIndexGrip TabIndexGrip
    {
      get { return tabIndexGrip; }
      set { tabIndexGrip = value; }
    }

    internal bool afterDone;
    public bool AfterDone
    {
      get { return afterDone; }
      set { afterDone = value; }
    }

    /// <summary>
    /// Passes true so the Shift key state is ignored when a freshly dropped label is linked to the
    /// grid.
    /// </summary>
    private void timer_Tick(object sender, EventArgs e)
    {
      LinkToPropGrid(true);
    }

    /// <summary>
    /// Forwards the flag together with this label's exposer; any selection handling lives in
    /// MovableStatic.LinkToPropGrid.
    /// </summary>
    public void LinkToPropGrid(bool ignoreShiftKey)
    {
      MovableStatic.LinkToPropGrid(ignoreShiftKey, exposer);
    }

    /// <summary>
    /// Every call assigns a new name from Api.Ident; AfterReadFromCtl relies on overwriting that
    /// name right after. Outside parameter mode, the name is the only change.
    /// </summary>
    public void AfterDragDrop(bool IsParamMode)
    {
      Name = Api.Ident();
      if(IsParamMode)
      {
        // StringAlignment.Far is also the fallback used by AfterReadFromCtl when the saved
        // alignment is empty, so new and loaded labels share one default.
        TextAlignment = StringAlignment.Far;
        TabIndex = 0;
        TextF = "Etiquette";
        TextN = "Nox Label";
        TextE = "New Label";
        TextD = "Etikett";
        // Text is set from Api.Iif_langue, given Globals.Langue and the four texts in the order D,
        // E, N, F. The same call is repeated after loading so the displayed text follows the
        // loaded values.
        Text = Api.Iif_langue(Globals.Langue,TextD,TextE,TextN,TextF);

        // The mover/resizer is built only here, in parameter mode.
        moverResizer = new MoverResizer(this);

        // A grip is only made when the shared tabIndexGrips collection exists, so labels added
        // outside the tab-order mode get none.
        if (MovableStatic.tabIndexGrips != null)
        {
          tabIndexGrip = new TabIndexGrip(this);
        }
      }
    }

    internal int Niveau = 0;
    internal string Dept = "";
    /// <summary>
    /// The four texts are stored separately and each is truncated to its own MovableStatic length
    /// before saving.
    /// </summary>
    internal string TextF = "";
    internal string TextN = "";
    internal string TextE = "";
    internal string TextD = "";
    /// <summary>
    /// Rebuilds the label from one saved row. Integer and boolean columns go through Convert, which
    /// throws InvalidCastException on DBNull, so those columns must hold values. String columns use
    /// ToString, which turns DBNull into an empty string.
    /// </summary>
    public void AfterReadFromCtl(DataRow dr, bool IsParamMode)
    {
      // Called first so that the mover/resizer and grip exist in parameter mode. Its name,
      // TabIndex 0 and default texts are then replaced by the row values below.
      AfterDragDrop(IsParamMode);
      Name = dr["CtlName"].ToString();
      // Location and Size come from the Left/Top and Width/Height columns, the same values
      // SaveToCtl writes from Location and Size.
      Location = new Point(Convert.ToInt32(dr["Left"]), Convert.ToInt32(dr["Top"]));
      Size = new Size(Convert.ToInt32(dr["Width"]), Convert.ToInt32(dr["Height"]));
      // The anchor string is the format produced by StringConverter.FromAnchorStyles on save.
      Anchor = StringConverter.ToAnchorStyles(dr["CtlAnchor"].ToString());
      // The Ordre column holds the tab index, written back as @p_ordre.
      TabIndex = Convert.ToInt32(dr["Ordre"]);

      Niveau = Convert.ToInt32(dr["niveau"]);
      Dept = dr["dept"].ToString();
      TextF = dr["TextF"].ToString();
      TextN = dr["TextN"].ToString();
      TextE = dr["TextE"].ToString();
      TextD = dr["TextD"].ToString();
      // Text is recomputed from the loaded texts; the default text set by AfterDragDrop does not
      // survive.
      Text = Api.Iif_langue(Globals.Langue,TextD,TextE,TextN,TextF);

      // Color and font strings are the forms written by StringConverter.FromColor and FromFont in
      // SaveToCtl.
      ForeColor = StringConverter.ToColor(dr["ForeClr"].ToString());
      Font = StringConverter.ToFont(dr["ForeFont"].ToString());

      // This local has the same name as the property, so the assignments below need this. to reach
      // the property.
      String TextAlignment = dr["TextAlignment"].ToString();
      // An empty value, including a DBNull column turned into an empty string by ToString, falls
      // back to Far.
      if (TextAlignment == "")
      {
        this.TextAlignment = StringAlignment.Far;
      }
      else
      {
        // Enum.Parse is case-sensitive here and expects a member name such as "Center", which is
        // what SaveToCtl writes. An unknown name throws ArgumentException. For example, a saved
        // "Near" loads as StringAlignment.Near.
        this.TextAlignment = (StringAlignment)Enum.Parse(typeof(StringAlignment), TextAlignment);
      }

      // Assigned through the property, which writes the same field.
      AfterDone = Convert.ToBoolean(dr["AfterDone"]);
    }

    /// <summary>
    /// Only fills in the parameters. MovableStatic.DoSqlCommandSaveToCtl supplies the command text
    /// and connection and runs it, and its bool is returned unchanged. The using block disposes the
    /// command as soon as that call returns.
    /// </summary>
    public bool SaveToCtl(string Module, string ParentName)
    {
      using (SqlCommand cmd = new SqlCommand())
      {
        // The module gets a leading dot, so a module "Orders" is stored as ".Orders".
        SqlParameter p_mdle = cmd.Parameters.AddWithValue("@p_mdle", "." + Module);
        SqlParameter p_ctln = cmd.Parameters.AddWithValue("@p_ctln", Name);
        // The control type is written as the literal "Label" for every instance of this class.
        cmd.Parameters.AddWithValue("@p_ctlt", "Label");
        SqlParameter p_left = cmd.Parameters.AddWithValue("@p_left", Location.X);
        SqlParameter p_top = cmd.Parameters.AddWithValue("@p_top", Location.Y);
        SqlParameter p_width = cmd.Parameters.AddWithValue("@p_width", Size.Width);
        SqlParameter p_height = cmd.Parameters.AddWithValue("@p_height", Size.Height);
        // Stored in the string form that StringConverter.ToAnchorStyles reads back.
        SqlParameter p_ctlAnchor = cmd.Parameters.AddWithValue("@p_ctlAnchor", StringConverter.FromAnchorStyles(Anchor));
        // TabIndex goes into the column AfterReadFromCtl reads as Ordre.
        cmd.Parameters.AddWithValue("@p_ordre", TabIndex);
        SqlParameter p_parent = cmd.Parameters.AddWithValue("@p_parent", ParentName);
        cmd.Parameters.AddWithValue("@p_niveau", Niveau);
        // Dept is trimmed on save, so a loaded " A " is written back as "A".
        SqlParameter p_dept = cmd.Parameters.AddWithValue("@p_dept", Dept.Trim());
        // Each language text is passed through Api.Truncate with its own MovableStatic length, so
        // the four columns may have different limits.
        cmd.Parameters.AddWithValue("@p_TextF", Api.Truncate(TextF, MovableStatic.CtlTextFLength));
        SqlParameter p_TextN = cmd.Parameters.AddWithValue("@p_TextN", Api.Truncate(TextN, MovableStatic.CtlTextNLength));
        SqlParameter p_TextE = cmd.Parameters.AddWithValue("@p_TextE", Api.Truncate(TextE, MovableStatic.CtlTextELength));
        SqlParameter p_TextD = cmd.Parameters.AddWithValue("@p_TextD", Api.Truncate(TextD, MovableStatic.CtlTextDLength));
        SqlParameter p_ForeClr = cmd.Parameters.AddWithValue("@p_ForeClr", StringConverter.FromColor(ForeColor));
        SqlParameter p_ForeFont = cmd.Parameters.AddWithValue("@p_ForeFont", StringConverter.FromFont(Font));
        // Enum ToString yields the member name, for example "Far", which AfterReadFromCtl turns
        // back into the enum with Enum.Parse.
        SqlParameter p_TextAlignment = cmd.Parameters.AddWithValue("@p_TextAlignment", TextAlignment.ToString());
        SqlParameter p_AfterDone = cmd.Parameters.AddWithValue("@p_AfterDone", AfterDone);
        return MovableStatic.DoSqlCommandSaveToCtl(cmd);
      }
    }

    #region IControl
    /// <summary>
    /// Each IControl member below is implemented explicitly and is reachable only through an
    /// IControl reference. Each one calls base., which goes straight to the inherited
    /// LabelX/Control member.
    /// </summary>
    string IControl.AccessibleDefaultActionDescription
    {
      get { return base.AccessibleDefaultActionDescription; }
      set { base.AccessibleDefaultActionDescription = value; }
    }

    string IControl.AccessibleDescription
    {
      get { return base.AccessibleDescription; }
      set { base.AccessibleDescription = value; }
    }

    string IControl.AccessibleName
    {
      get { return base.AccessibleName; }
      set { base.AccessibleName = value; }
    }

    AccessibleRole IControl.AccessibleRole
    {
      get { return base.AccessibleRole; }
      set { base.AccessibleRole = value; }
    }

    int IControl.Bottom
    {
      get { return base.Bottom; }
    }

    /// <summary>
    /// Only a setter is exposed, so Bounds can be written but not read through IControl.
    /// </summary>
    Rectangle IControl.Bounds
    {
      // Setting Bounds moves and resizes the label at once, firing the base control's
      // LocationChanged and SizeChanged as it would directly.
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

    bool IControl.Capture
    {
      get { return base.Capture; }
      set { base.Capture = value; }
    }

    bool IControl.CausesValidation
    {
      get { return base.CausesValidation; }
      set { base.CausesValidation = value; }
    }

    Rectangle IControl.ClientRectangle
    {
      get { return base.ClientRectangle; }
    }

    Size IControl.ClientSize
    {
      get { return base.ClientSize; }
      set { base.ClientSize = value; }
    }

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

    bool IControl.Enabled
    {
      get { return base.Enabled; }
      set { base.Enabled = value; }
    }

    bool IControl.HasChildren
    {
      get { return base.HasChildren; }
    }

    int IControl.Height
    {
      get { return base.Height; }
      set { base.Height = value; }
    }

    bool IControl.IsHandleCreated
    {
      get { return base.IsHandleCreated; }
    }

    bool IControl.IsAccessible
    {
      get { return base.IsAccessible; }
      set { base.IsAccessible = value; }
    }

    bool IControl.IsMirrored
    {
      get { return base.IsMirrored; }
    }

    int IControl.Left
    {
      get { return base.Left; }
      set { base.Left = value; }
    }

    Point IControl.Location
    {
      get { return base.Location; }
      set { base.Location = value; }
    }

    Padding IControl.Margin
    {
      get { return base.Margin; }
      set { base.Margin = value; }
    }

    string IControl.Name
    {
      get { return base.Name; }
      set { base.Name = value; }
    }

    Control IControl.Parent
    {
      get { return base.Parent; }
      set { base.Parent = value; }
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
      get { return base.Region; }
      set { base.Region = value; }
    }

    int IControl.Right
    {
      get { return base.Right; }
    }

    Size IControl.Size
    {
      get { return base.Size; }
      set { base.Size = value; }
    }

    /// <summary>
    /// Writes the same TabIndex that SaveToCtl stores and AfterReadFromCtl restores from Ordre.
    /// </summary>
    int IControl.TabIndex
    {
      get { return base.TabIndex; }
      set { base.TabIndex = value; }
    }

    bool IControl.TabStop
    {
      get { return base.TabStop; }
      set { base.TabStop = value; }
    }

    object IControl.Tag
    {
      get { return base.Tag; }
      set { base.Tag = value; }
    }

    int IControl.Top
    {
      get { return base.Top; }
      set { base.Top = value; }
    }

    Control IControl.TopLevelControl
    {
      get { return base.TopLevelControl; }
    }

    bool IControl.UseWaitCursor
    {
      get { return base.UseWaitCursor; }
      set { base.UseWaitCursor = value; }
    }

    bool IControl.Visible
    {
      get { return base.Visible; }
      set { base.Visible = value; }
    }

    int IControl.Width
    {
      get { return base.Width; }
      set { base.Width = value; }
    }

    /// <summary>
    /// The event accessors add and remove handlers on the base control's events, so handlers
    /// attached through IControl fire exactly as if they were attached to the label directly.
    /// </summary>
    event EventHandler IControl.AutoSizeChanged
    {
      add { base.AutoSizeChanged += value; }
      remove { base.AutoSizeChanged -= value; }
    }

    event EventHandler IControl.BackColorChanged
    {
      add { base.BackColorChanged += value; }
      remove { base.BackColorChanged -= value; }
    }

    event EventHandler IControl.BackgroundImageChanged
    {
      add { base.BackgroundImageChanged += value; }
      remove { base.BackgroundImageChanged -= value; }
    }

    event EventHandler IControl.BackgroundImageLayoutChanged
    {
      add { base.BackgroundImageLayoutChanged += value; }
      remove { base.BackgroundImageLayoutChanged -= value; }
    }

    event EventHandler IControl.BindingContextChanged
    {
      add { base.BindingContextChanged += value; }
      remove { base.BindingContextChanged -= value; }
    }

    event EventHandler IControl.CausesValidationChanged
    {
      add { base.CausesValidationChanged += value; }
      remove { base.CausesValidationChanged -= value; }
    }

    event EventHandler IControl.ClientSizeChanged
    {
      add { base.ClientSizeChanged += value; }
      remove { base.ClientSizeChanged -= value; }
    }

    event EventHandler IControl.ContextMenuChanged
    {
      add { base.ContextMenuChanged += value; }
      remove { base.ContextMenuChanged -= value; }
    }

    event EventHandler IControl.ContextMenuStripChanged
    {
      add { base.ContextMenuStripChanged += value; }
      remove { base.ContextMenuStripChanged -= value; }
    }

    event EventHandler IControl.CursorChanged
    {
      add { base.CursorChanged += value; }
      remove { base.CursorChanged -= value; }
    }

    event EventHandler IControl.DockChanged
    {
      add { base.DockChanged += value; }
      remove { base.DockChanged -= value; }
    }

    event EventHandler IControl.EnabledChanged
    {
      add { base.EnabledChanged += value; }
      remove { base.EnabledChanged -= value; }
    }

    event EventHandler IControl.FontChanged
    {
      add { base.FontChanged += value; }
      remove { base.FontChanged -= value; }
    }

    event EventHandler IControl.ForeColorChanged
    {
      add { base.ForeColorChanged += value; }
      remove { base.ForeColorChanged -= value; }
    }

    event EventHandler IControl.LocationChanged
    {
      add { base.LocationChanged += value; }
      remove { base.LocationChanged -= value; }
    }

    event EventHandler IControl.MarginChanged
    {
      add { base.MarginChanged += value; }
      remove { base.MarginChanged -= value; }
    }

    event EventHandler IControl.RegionChanged
    {
      add { base.RegionChanged += value; }
      remove { base.RegionChanged -= value; }
    }

    event EventHandler IControl.RightToLeftChanged
    {
      add { base.RightToLeftChanged += value; }
      remove { base.RightToLeftChanged -= value; }
    }

    event EventHandler IControl.SizeChanged
    {
      add { base.SizeChanged += value; }
      remove { base.SizeChanged -= value; }
    }

    event EventHandler IControl.TabIndexChanged
    {
      add { base.TabIndexChanged += value; }
      remove { base.TabIndexChanged -= value; }
    }

    event EventHandler IControl.TabStopChanged
    {
      add { base.TabStopChanged += value; }
      remove { base.TabStopChanged -= value; }
    }

    /// <summary>
    /// TextChanged fires whenever Text is reassigned, including the language-based assignments in
    /// AfterDragDrop and AfterReadFromCtl.
    /// </summary>
    event EventHandler IControl.TextChanged
    {
      add { base.TextChanged += value; }
      remove { base.TextChanged -= value; }
    }

    event EventHandler IControl.VisibleChanged
    {
      add { base.VisibleChanged += value; }
      remove { base.VisibleChanged -= value; }
    }

    event EventHandler IControl.Click
    {
      add { base.Click += value; }
      remove { base.Click -= value; }
    }

    event ControlEventHandler IControl.ControlAdded
    {
      add { base.ControlAdded += value; }
      remove { base.ControlAdded -= value; }
    }

    event ControlEventHandler IControl.ControlRemoved
    {
      add { base.ControlRemoved += value; }
      remove { base.ControlRemoved -= value; }
    }

    event DragEventHandler IControl.DragDrop
    {
      add { base.DragDrop += value; }
      remove { base.DragDrop -= value; }
    }

    event DragEventHandler IControl.DragEnter
    {
      add { base.DragEnter += value; }
      remove { base.DragEnter -= value; }
    }

    event DragEventHandler IControl.DragOver
    {
      add { base.DragOver += value; }
      remove { base.DragOver -= value; }
    }

    event EventHandler IControl.DragLeave
    {
      add { base.DragLeave += value; }
      remove { base.DragLeave -= value; }
    }

    event GiveFeedbackEventHandler IControl.GiveFeedback
    {
      add { base.GiveFeedback += value; }
      remove { base.GiveFeedback -= value; }
    }

    event EventHandler IControl.HandleCreated
    {
      add { base.HandleCreated += value; }
      remove { base.HandleCreated -= value; }
    }

    event EventHandler IControl.HandleDestroyed
    {
      add { base.HandleDestroyed += value; }
      remove { base.HandleDestroyed -= value; }
    }

    event HelpEventHandler IControl.HelpRequested
    {
      add { base.HelpRequested += value; }
      remove { base.HelpRequested -= value; }
    }

    event InvalidateEventHandler IControl.Invalidated
    {
      add { base.Invalidated += value; }
      remove { base.Invalidated -= value; }
    }

    event EventHandler IControl.PaddingChanged
    {
      add { base.PaddingChanged += value; }
      remove { base.PaddingChanged -= value; }
    }

    event PaintEventHandler IControl.Paint
    {
      add { base.Paint += value; }
      remove { base.Paint -= value; }
    }

    event QueryContinueDragEventHandler IControl.QueryContinueDrag
    {
      add { base.QueryContinueDrag += value; }
      remove { base.QueryContinueDrag -= value; }
    }

    event QueryAccessibilityHelpEventHandler IControl.QueryAccessibilityHelp
    {
      add { base.QueryAccessibilityHelp += value; }
      remove { base.QueryAccessibilityHelp -= value; }
    }

    event EventHandler IControl.DoubleClick
    {
      add { base.DoubleClick += value; }
      remove { base.DoubleClick -= value; }
    }

    event EventHandler IControl.Enter
    {
      add { base.Enter += value; }
      remove { base.Enter -= value; }
    }

    event EventHandler IControl.GotFocus
    {
      add { base.GotFocus += value; }
      remove { base.GotFocus -= value; }
    }

    event KeyEventHandler IControl.KeyDown
    {
      add { base.KeyDown += value; }
      remove { base.KeyDown -= value; }
    }

    event KeyPressEventHandler IControl.KeyPress
    {
      add { base.KeyPress += value; }
      remove { base.KeyPress -= value; }
    }

    event KeyEventHandler IControl.KeyUp
    {
      add { base.KeyUp += value; }
      remove { base.KeyUp -= value; }
    }

    event LayoutEventHandler IControl.Layout
    {
      add { base.Layout += value; }
      remove { base.Layout -= value; }
    }

    event EventHandler IControl.Leave
    {
      add { base.Leave += value; }
      remove { base.Leave -= value; }
    }

    event EventHandler IControl.LostFocus
    {
      add { base.LostFocus += value; }
      remove { base.LostFocus -= value; }
    }

    event MouseEventHandler IControl.MouseClick
    {
      add { base.MouseClick += value; }
      remove { base.MouseClick -= value; }
    }

    event MouseEventHandler IControl.MouseDoubleClick
    {
      add { base.MouseDoubleClick += value; }
      remove { base.MouseDoubleClick -= value; }
    }

    event EventHandler IControl.MouseCaptureChanged
    {
      add { base.MouseCaptureChanged += value; }
      remove { base.MouseCaptureChanged -= value; }
    }

    event MouseEventHandler IControl.MouseDown
    {
      add { base.MouseDown += value; }
      remove { base.MouseDown -= value; }
    }

    event EventHandler IControl.MouseEnter
    {
      add { base.MouseEnter += value; }
      remove { base.MouseEnter -= value; }
    }

    event EventHandler IControl.MouseLeave
    {
      add { base.MouseLeave += value; }
      remove { base.MouseLeave -= value; }
    }

    event EventHandler IControl.MouseHover
    {
      add { base.MouseHover += value; }
      remove { base.MouseHover -= value; }
    }

    event MouseEventHandler IControl.MouseMove
    {
      add { base.MouseMove += value; }
      remove { base.MouseMove -= value; }
    }

    event MouseEventHandler IControl.MouseUp
    {
      add { base.MouseUp += value; }
      remove { base.MouseUp -= value; }
    }

    event MouseEventHandler IControl.MouseWheel
    {
      add { base.MouseWheel += value; }
      remove { base.MouseWheel -= value; }
    }

    event EventHandler IControl.Move
    {
      add { base.Move += value; }
      remove { base.Move -= value; }
    }

    event EventHandler IControl.Resize
    {
      add { base.Resize += value; }
      remove { base.Resize -= value; }
    }

    event UICuesEventHandler IControl.ChangeUICues
    {
      add { base.ChangeUICues += value; }
      remove { base.ChangeUICues -= value; }
    }

    event EventHandler IControl.StyleChanged
    {
      add { base.StyleChanged += value; }
      remove { base.StyleChanged -= value; }
    }

    event EventHandler IControl.SystemColorsChanged
    {
      add { base.SystemColorsChanged += value; }
      remove { base.SystemColorsChanged -= value; }
    }

    event System.ComponentModel.CancelEventHandler IControl.Validating
    {
      add { base.Validating += value; }
      remove { base.Validating -= value; }
    }

    event EventHandler IControl.Validated
    {
      add { base.Validated += value; }
      remove { base.Validated -= value; }
    }

    event EventHandler IControl.ParentChanged
    {
      add { base.ParentChanged += value; }
      remove { base.ParentChanged -= value; }
    }

    event EventHandler IControl.ImeModeChanged
    {
      add { base.ImeModeChanged += value; }
      remove { base.ImeModeChanged -= value; }
    }

    Size IControl.PreferredSize
    {
      get { return base.PreferredSize; }
    }

    Padding IControl.Padding
    {
      get { return base.Padding; }
      set { base.Padding = value; }
    }

    ImeMode IControl.ImeMode
    {
      get { return base.ImeMode; }
      set { base.ImeMode = value; }
    }

    void IControl.ResetBindings()
    {
      base.ResetBindings();
    }

    /// <summary>
    /// BeginInvoke and Invoke marshal the delegate onto the thread that owns the control handle,
    /// asynchronously and synchronously respectively.
    /// </summary>
    IAsyncResult IControl.BeginInvoke(Delegate b)
    {
      return base.BeginInvoke(b);
    }

    void IControl.BringToFront()
    {
      base.BringToFront();
    }

    bool IControl.Contains(Control b)
    {
      return base.Contains(b);
    }

    /// <summary>
    /// The Graphics returned belongs to the caller, who must dispose it.
    /// </summary>
    Graphics IControl.CreateGraphics()
    {
      return base.CreateGraphics();
    }

    void IControl.CreateControl()
    {
      base.CreateControl();
    }

    DragDropEffects IControl.DoDragDrop(object b, DragDropEffects c)
    {
      return base.DoDragDrop(b, c);
    }

    void IControl.DrawToBitmap(Bitmap b, Rectangle c)
    {
      base.DrawToBitmap(b, c);
    }

    /// <summary>
    /// FindForm returns null while the label is not placed on a form.
    /// </summary>
    Form IControl.FindForm()
    {
      return base.FindForm();
    }

    bool IControl.Focus()
    {
      return base.Focus();
    }

    Control IControl.GetChildAtPoint(Point b, GetChildAtPointSkip c)
    {
      return base.GetChildAtPoint(b, c);
    }

    Control IControl.GetChildAtPoint(Point b)
    {
      return base.GetChildAtPoint(b);
    }

    IContainerControl IControl.GetContainerControl()
    {
      return base.GetContainerControl();
    }

    Control IControl.GetNextControl(Control b, bool c)
    {
      return base.GetNextControl(b, c);
    }

    void IControl.Hide()
    {
      base.Hide();
    }

    void IControl.Invalidate(Region b)
    {
      base.Invalidate(b);
    }

    void IControl.Invalidate(Region b, bool c)
    {
      base.Invalidate(b, c);
    }

    void IControl.Invalidate()
    {
      base.Invalidate();
    }

    void IControl.Invalidate(bool b)
    {
      base.Invalidate(b);
    }

    void IControl.Invalidate(Rectangle b)
    {
      base.Invalidate(b);
    }

    void IControl.Invalidate(Rectangle b, bool c)
    {
      base.Invalidate(b, c);
    }

    object IControl.Invoke(Delegate b)
    {
      return base.Invoke(b);
    }

    void IControl.PerformLayout()
    {
      base.PerformLayout();
    }

    void IControl.PerformLayout(Control b, string c)
    {
      base.PerformLayout(b, c);
    }

    Point IControl.PointToClient(Point b)
    {
      return base.PointToClient(b);
    }

    Point IControl.PointToScreen(Point b)
    {
      return base.PointToScreen(b);
    }

    Rectangle IControl.RectangleToClient(Rectangle b)
    {
      return base.RectangleToClient(b);
    }

    Rectangle IControl.RectangleToScreen(Rectangle b)
    {
      return base.RectangleToScreen(b);
    }

    void IControl.ResumeLayout()
    {
      base.ResumeLayout();
    }

    void IControl.ResumeLayout(bool b)
    {
      base.ResumeLayout(b);
    }

    void IControl.Scale(SizeF b)
    {
      base.Scale(b);
    }

    void IControl.Select()
    {
      base.Select();
    }

    /// <summary>
    /// The five arguments follow the parameter order of Control.SelectNextControl: start control,
    /// forward, tab-stop-only, nested, wrap.
    /// </summary>
    bool IControl.SelectNextControl(Control b, bool c, bool e, bool f, bool h)
    {
      return base.SelectNextControl(b, c, e, f, h);
    }

    void IControl.SendToBack()
    {
      base.SendToBack();
    }

    /// <summary>
    /// SetBounds sets location and size in one call; the overload below limits the change to the
    /// parts named by BoundsSpecified.
    /// </summary>
    void IControl.SetBounds(int b, int c, int e, int f)
    {
      base.SetBounds(b, c, e, f);
    }

    void IControl.SetBounds(int b, int c, int e, int f, BoundsSpecified h)
    {
      base.SetBounds(b, c, e, f, h);
    }

    void IControl.Show()
    {
      base.Show();
    }

    /// <summary>
    /// SuspendLayout must be matched by one of the ResumeLayout calls above, or layout for this
    /// control stays suspended.
    /// </summary>
    void IControl.SuspendLayout()
    {
      base.SuspendLayout();
    }

    void IControl.Update()
    {
      base.Update();
    }

    /// <summary>
    /// Forwards to the base control like the other members; it has no behaviour specific to this
    /// label.
    /// </summary>
    void IControl.ResetImeMode()
    {
      base.ResetImeMode();
    }
    #endregion
  }
}
