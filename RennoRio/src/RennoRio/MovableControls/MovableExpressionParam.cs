/*
 * Provides a design-surface control that draws a caption inside a bordered rectangle and carries
 * an expression's code along with its layout, style and refresh settings. A new instance gets
 * default colours, font and size, and a property exposer. When it is created from a drop, it hands
 * itself to the property grid by way of a one-shot timer. AfterDragDrop gives it a name and, in
 * param mode, move/resize and tab-order grips. AfterReadFromCtl replays AfterDragDrop and then
 * overwrites the state from a stored row, and SaveToCtl writes the same columns back through SQL
 * parameters after syntax-checking any code. Double-clicking opens the expression editor on Code.
 * The IControl region passes each interface member straight to the base control.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using MercatorApi;
using MercatorConverter;
using RennoRio._BaseClasses;
using RennoRio.Interfaces;
using RennoRio.MovableControls.Tools;
using RennoRio.MovableControls.Interfaces;
using System.IO;
using System.Reflection;
using StringConverter = MercatorConverter.StringConverter;

namespace RennoRio.MovableControls
{
    /// <summary>
    /// ToolboxItem(false) keeps the class out of the Visual Studio toolbox, so instances come from
    /// the constructors below, called from code.
    /// </summary>
    [DesignerCategory("")]
    [ToolboxItem(false)]
    class MovableExpressionParam : MercatorRectangle
                                  , IMovableControlParam
                                  , IMovableControlParamWithTabIndexGrip
    {
        /// <summary>
        /// nameof yields "MovableExpressionParam", so the constant follows a rename of the class.
        /// SaveToCtl writes its type tag as a literal string rather than through this constant.
        /// </summary>
        internal const string TYPENAME = nameof(MovableExpressionParam);
      /// <summary>
      /// Assigned only by AfterDragDrop when IsParamMode is true; in other cases it stays null,
      /// which is why AfterReadFromCtl tests it before use.
      /// </summary>
      internal MoverResizer moverResizer       ;
      internal ExpressionPropExposer exposer   ;
      /// <summary>
      /// Created only in param mode and only when MovableStatic.tabIndexGrips is not null at that
      /// moment.
      /// </summary>
      internal TabIndexGrip tabIndexGrip       ;

      internal bool afterDone                  ;
      /// <summary>
      /// Saved trimmed, so leading or trailing spaces read back from CTL_DEPT are dropped on the
      /// next save.
      /// </summary>
      internal string Dept        = ""         ;
      /// <summary>
      /// Expression code edited in the double-click dialog. It is stored in CTL_CAP and, when
      /// non-empty, syntax-checked and stored again as bytes in SaveToCtl.
      /// </summary>
      internal string Code        = ""         ;
      internal int Niveau                      ;
      /// <summary>
      /// Stored in CTL_EXP. Nothing else in this class reads it.
      /// </summary>
      internal string Source      = ""         ;
      /// <summary>
      /// The text drawn by OnPaint. It is stored in CTL_TEXT and set to "Param" by AfterDragDrop in
      /// param mode.
      /// </summary>
      internal string Caption     = ""         ;
      /// <summary>
      /// Read from CTL_CLS. When true, it switches the grip to BottomRight. OnPaint draws the
      /// caption the same way either way.
      /// </summary>
      internal bool Multiline                  ;
      /// <summary>
      /// Kept as a single '|'-joined string in CTL_CTLTYP. It is null until AfterReadFromCtl fills
      /// it.
      /// </summary>
      internal string[] RefreshedBy            ;
      /// <summary>
      /// Defaults to Left, the enum's zero value. It is saved by name and parsed back by name.
      /// </summary>
      internal HorizontalAlignment TextAlign ;

      /// <summary>
      /// The parameterless form counts as not dropped, so no timer is started.
      /// </summary>
      public MovableExpressionParam()          : this(false){}
      public MovableExpressionParam(bool fromDrop)
      {
      AllowDrop              = false           ;
      BackColor              = SystemColors.Window;
      ForeColor              = SystemColors.WindowText;
      // Border colour used until a subclass or caller changes it. AfterReadFromCtl restores back
      // and fore colours, but not the border.
      BorderColor            = Color.FromArgb(179,199,225);
      Font                   = new Font(ST.Standard_TextFont,8.25F,FontStyle.Regular,GraphicsUnit.Point,((byte)(0)));
      // Starting size for a dropped control. AfterReadFromCtl replaces it with CTL_WID × CTL_HGT.
      Size                   = new Size(100,20);
      // The exposer is built here, before the timer below, so LinkToPropGrid always has a non-null
      // exposer to pass on.
      exposer                = new ExpressionPropExposer(this);

      MovableStatic.AddContextMenu(this)       ;
      
      // For a dropped control, LinkToPropGrid(true) is not called directly. Instead, timer_Tick is
      // handed to a TimerOneShot. The timer object is not kept in a field.
      if (fromDrop) new TimerOneShot(new EventHandler(timer_Tick));
      }

      public MoverResizer   MoverResizer  { get {return moverResizer ;} set {moverResizer = value         ;} }
      /// <summary>
      /// The setter casts to ExpressionPropExposer. Assigning any other PropExposer subtype throws
      /// InvalidCastException.
      /// </summary>
      public PropExposer    Exposer       { get {return exposer      ;} set {exposer      = (ExpressionPropExposer)value      ;} }
      public TabIndexGrip   TabIndexGrip  { get {return tabIndexGrip ;} set {tabIndexGrip = value         ;} }
      public bool           AfterDone     { get {return afterDone    ;} set {afterDone    = value         ;} }

      /// <summary>
      /// Passes true, so the grid link made after a drop does not depend on the Shift key.
      /// </summary>
      private void timer_Tick(object sender, EventArgs e){LinkToPropGrid(true);}
      /// <summary>
      /// Hands this control's exposer to MovableStatic, which does the actual grid linking.
      /// </summary>
      public void LinkToPropGrid(bool ignoreShiftKey){MovableStatic.LinkToPropGrid(ignoreShiftKey,exposer);}

      protected override void OnPaint(PaintEventArgs e)
      {
      // The base paints the rectangle and border first, so the caption drawn next lands on top of
      // it.
      base.OnPaint(e);
      
      // A new brush in ForeColor is made and disposed on each paint. Caption is drawn at a fixed
      // 4,3 offset in Font, and TextAlign is not applied.
      using (SolidBrush brush = new SolidBrush(ForeColor))
            e.Graphics.DrawString(Caption, Font, brush, 4f, 3F);       
      } 
      
      /// <summary>
      /// Outside param mode, only Name is set, and no grips exist. In param mode, TabIndex and
      /// Caption are reset and the grips are attached.
      /// </summary>
      public void AfterDragDrop(bool IsParamMode)
      {
      // Gives a freshly dropped control a generated name. AfterReadFromCtl overwrites it with the
      // stored CTL_ITEM right after.
      Name                   = Api.Ident();

      if (IsParamMode)
         {
         TabIndex            = 0;
         Caption             = "Param";
         moverResizer        = new MoverResizer(this);               
         // A Right grip is the single-line default. AfterReadFromCtl changes it to BottomRight for
         // multiline controls.
         moverResizer.gripstyle = GripStyle.Right;
         if (MovableStatic.tabIndexGrips != null)
             tabIndexGrip = new TabIndexGrip(this);
         }
      }    

      /// <summary>
      /// Order matters: AfterDragDrop runs first so the grips exist, then every stored column
      /// overwrites the defaults it set, including Name, TabIndex and Caption. A DBNull in any
      /// numeric or boolean column makes Convert throw InvalidCastException.
      /// </summary>
      public void AfterReadFromCtl(DataRow dr, bool IsParamMode)
      {
      AfterDragDrop(IsParamMode)                                          ;
      Name                   = dr["CTL_ITEM"           ].ToString()       ;
      // Location is built from CTL_X and CTL_Y. For example, 12 and 40 place the control at
      // (12,40) in its parent.
      Location               = new Point
                             ( Convert.ToInt32(dr["CTL_X"   ]),Convert.ToInt32(dr["CTL_Y"     ]))                ;
      Size                   = new Size
                             ( Convert.ToInt32(dr["CTL_WID" ]),Convert.ToInt32(dr["CTL_HGT"   ]))                ;
      Anchor                 = StringConverter.ToAnchorStyles(dr["CTL_ANC" ].ToString());
      TabIndex               = Convert.ToInt32(dr["CTL_SEQ"            ])  ;
      // The CTL_XLY column carries Niveau. Several columns do not match their field names: CTL_CAP
      // holds Code, CTL_TEXT holds Caption, CTL_CLS holds Multiline, and CTL_CTLTYP holds
      // RefreshedBy.
      Niveau                 = Convert.ToInt32(dr["CTL_XLY"            ])  ;
      Dept                   = dr["CTL_DEPT"           ].ToString()       ;
      Source                 = dr["CTL_EXP"            ].ToString()       ;
      BackColor              = StringConverter.ToColor(dr["CTL_BACK"   ].ToString());
      ForeColor              = StringConverter.ToColor(dr["CTL_FORE"   ].ToString());
      Font                   = StringConverter.ToFont (dr["CTL_FONT"   ].ToString());
      // Splits on '|', mirroring FromStringArray in SaveToCtl. For example, "A|B" would give {
      // "A", "B" } if the converter splits plainly.
      RefreshedBy            = StringConverter.ToStringArray(dr["CTL_CTLTYP"].ToString(),'|');
      Code                   = dr["CTL_CAP"            ].ToString()       ;
      Caption                = dr["CTL_TEXT"           ].ToString()       ;
      Multiline              = Convert.ToBoolean(dr["CTL_CLS"])           ;
      if (Multiline)
         if (moverResizer    != null) moverResizer.gripstyle = GripStyle.BottomRight;
      string s               = dr["CTL_TEXTALIGN"      ].ToString()       ;
      // An empty column falls back to Left. Otherwise the name is parsed: "Center" gives
      // HorizontalAlignment.Center, and an unknown name throws ArgumentException.
      if (s == "") TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
      else         TextAlign = (System.Windows.Forms.HorizontalAlignment)Enum.Parse(typeof(System.Windows.Forms.HorizontalAlignment),s)   ;
      AfterDone              = Convert.ToBoolean(dr["CTL_CHANGE"       ])  ;
      }    

     /// <summary>
     /// Fills a command with one parameter per stored column, mirroring AfterReadFromCtl. If Code
     /// is non-empty and fails the syntax check, it returns false before any database call.
     /// Otherwise it returns whatever MovableStatic.DoSqlCommandSaveToCtl reports.
     /// </summary>
     public bool SaveToCtl(string Module, string ParentName)
     {
     bool success                                                      ;
     using (SqlCommand sqlCommand = new SqlCommand())
     {
     SqlParameter sqlParam        ;
     // The module is prefixed with a dot. For example, Module "Sales" is stored as ".Sales".
     sqlParam     = sqlCommand.Parameters.AddWithValue("@P_SOURCE"   ,'.'+Module );
     sqlParam     = sqlCommand.Parameters.AddWithValue("@P_ITEM"     ,Name  );
     // This type tag is what the stored row carries to identify the control kind.
     sqlParam     = sqlCommand.Parameters.AddWithValue("@P_CTYPE"    ,"C:MovableExpressionParam");
     sqlParam     = sqlCommand.Parameters.AddWithValue("@P_CTL_X"    ,Location.X);
     sqlParam     = sqlCommand.Parameters.AddWithValue("@P_CTL_Y"    ,Location.Y);
     sqlParam     = sqlCommand.Parameters.AddWithValue("@P_CTL_WID"  ,Size.Width);
     sqlParam     = sqlCommand.Parameters.AddWithValue("@P_CTL_HGT"  ,Size.Height);
     // The string counterpart of StringConverter.ToAnchorStyles used when reading.
     sqlParam     = sqlCommand.Parameters.AddWithValue("@P_CTL_ANC"  ,StringConverter.FromAnchorStyles(Anchor));
     sqlParam     = sqlCommand.Parameters.AddWithValue("@P_CTL_SEQ"  ,TabIndex);
     sqlParam     = sqlCommand.Parameters.AddWithValue("@P_CTL_PAR"  ,ParentName);
     sqlParam     = sqlCommand.Parameters.AddWithValue("@P_CTL_XLY"  ,Niveau);
     sqlParam     = sqlCommand.Parameters.AddWithValue("@P_CTL_DEPT" ,Dept.Trim());
     sqlParam     = sqlCommand.Parameters.AddWithValue("@P_CTL_EXP"  ,Source);
     sqlParam     = sqlCommand.Parameters.AddWithValue("@P_CTL_BACK" ,StringConverter.FromColor(BackColor));
     sqlParam     = sqlCommand.Parameters.AddWithValue("@P_CTL_FORE" ,StringConverter.FromColor(ForeColor));
     sqlParam     = sqlCommand.Parameters.AddWithValue("@P_CTL_FONT" ,StringConverter.FromFont(Font));
     sqlParam     = sqlCommand.Parameters.AddWithValue("@P_CTL_CLS"  ,Multiline);
     sqlParam     = sqlCommand.Parameters.AddWithValue("@P_CTL_TEXT" ,Caption);
     // If RefreshedBy was never read and is still null, the converter receives null here.
     sqlParam     = sqlCommand.Parameters.AddWithValue("@P_CTL_CTLTYP",StringConverter.FromStringArray(RefreshedBy,'|'));
     sqlParam     = sqlCommand.Parameters.AddWithValue("@P_CTL_CAP"  ,Code);
     // Saved by enum name, for example "Right", which is what the Enum.Parse in AfterReadFromCtl
     // expects.
     sqlParam     = sqlCommand.Parameters.AddWithValue("@P_CTL_TEXTALIGN",TextAlign.ToString());
     sqlParam     = sqlCommand.Parameters.AddWithValue("@P_CTL_CHANGE",AfterDone);
       
     // The code parameters are added only for non-empty Code. With empty Code, @P_CTL_COD,
     // @P_CTL_PARA and @P_CTL_VBA are left off the command entirely.
     if (Code != "")
        {
        // syntaxCheck fills these through ref. Only MsgPara and encrTxt are passed on to the
        // command.
        string MsgSemi = "";string MsgPara = "";
        byte[] encrTxt                               = new byte[0];
        // A failed check ends the save here, so nothing is written for this control and the caller
        // gets false.
        if (!PropertyGridCsForm.syntaxCheck(Code,true,ref MsgSemi,ref MsgPara,ref encrTxt,PropertyGridCsForm.PropertyGridCsFormEnum.Expression,false)) 
           return false;
                   
        sqlParam     = sqlCommand.Parameters.AddWithValue("@P_CTL_COD",encrTxt);
        sqlParam     = sqlCommand.Parameters.AddWithValue("@P_CTL_PARA" ,MsgPara);
        // The name is "asm." followed by the short module name and the control name. For example,
        // if ShortModuleForAssemblies returned "Sal" and Name were "X1", the value would be
        // "asm.SalX1".
        sqlParam     = sqlCommand.Parameters.AddWithValue("@P_CTL_VBA" ,"asm."+MovableStatic.ShortModuleForAssemblies(Module)+Name);
        }
     // The using block disposes the command after this call, whatever it returns.
     success                                         = MovableStatic.DoSqlCommandSaveToCtl(sqlCommand);
     }
     return success;
     }


    #region MovableControl members 

    /// <summary>
    /// Opens the expression editor on Code. Move and resize are switched off on the MoverResizer
    /// first and are not switched back on in this method. The method dereferences moverResizer
    /// without a test, so it relies on param-mode construction.
    /// </summary>
    protected override void OnDoubleClick(EventArgs e)
    {
    base.OnDoubleClick(e);
    moverResizer.allowMove   = false;
    moverResizer.allowResize = false;

    // Trim makes whitespace-only code count as empty, so the editor then starts from the
    // class_expression_code resource template.
    string message           = Code.Trim();
    if (message == "")
       using (StringReader sr = new StringReader(Dialogs2.Resources2.class_expression_code))
       message = sr.ReadToEnd();

    // Set to true before the dialog is constructed. This method does not reset it.
    MovableStatic.editorIsLoading = true;
    using (PropertyGridCsForm dlg = new PropertyGridCsForm(PropertyGridCsForm.PropertyGridCsFormEnum.Expression))
    {
    dlg.Value    = message;  
    // The dialog is modal over Globals.iw. Only OK copies the edited text into Code and refreshes
    // the grid. Cancel leaves Code as it was. If OK is pressed on the unedited template, the
    // template itself becomes Code.
    if (dlg.ShowDialog(Globals.iw) == DialogResult.OK)
       {
       Code      = dlg.Value;      
       MovableStatic.PropertyGrid.RefreshPropertyValues();
       }
    }
    }
    #endregion  


    #region IControl Members

    /// <summary>
    /// Each IControl member below is an explicit implementation that calls the same member on the
    /// base control. Using the control through the interface therefore behaves exactly like using
    /// it directly.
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
    /// Only a setter is forwarded, so IControl.Bounds can be assigned but not read through the
    /// interface.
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

    /// <summary>
    /// Control reports the company name from the assembly that contains the application, not a
    /// per-control value.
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

    /// <summary>
    /// Assigning Parent moves the control into the new container's Controls collection; null
    /// detaches it.
    /// </summary>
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
    /// BeginInvoke and Invoke marshal the delegate onto the thread that owns the control's handle,
    /// so a handle must exist.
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

    void IControl.Invalidate(Region region)
    {
        base.Invalidate(region);
    }

    void IControl.Invalidate(Region region, bool invalidateChildren)
    {
        base.Invalidate(region, invalidateChildren);
    }

    /// <summary>
    /// All six Invalidate overloads forward unchanged. Each only queues a repaint, which later
    /// reaches OnPaint above.
    /// </summary>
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
    /// The four-argument form sets all bounds; the five-argument form applies only the parts named
    /// in specified.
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
    /// The add and remove accessors pass the handler to the base event. A handler added through
    /// IControl can be removed either way.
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

    /// <summary>
    /// The constructor sets AllowDrop to false, so the drag events here do not fire unless
    /// AllowDrop is changed later.
    /// </summary>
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

    /// <summary>
    /// Handlers added here run when the OnDoubleClick override calls base.OnDoubleClick, which
    /// happens before the editor opens.
    /// </summary>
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

    /// <summary>
    /// A Validating handler can set Cancel on its CancelEventArgs to keep focus on the control.
    /// </summary>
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

    /// <summary>
    /// The last forwarded member.
    /// </summary>
    event EventHandler IControl.ImeModeChanged
    {
        add { base.ImeModeChanged += value; }
        remove { base.ImeModeChanged -= value; }
    }

    #endregion
    }
}
