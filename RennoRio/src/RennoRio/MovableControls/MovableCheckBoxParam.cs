/*
 * A checkbox that serves as a parameter control: it can be dropped onto a layout, moved, resized,
 * reordered, and saved to a database table. The constructor applies a read-only, square-cornered
 * Metro look and creates the property exposer. When the control comes from a drop, it also starts
 * a one-shot timer that later links that exposer to the property grid. AfterDragDrop assigns a
 * generated name and a default font, and in parameter mode adds default captions, the
 * mover/resizer, the context menu and an optional tab-index grip. AfterReadFromCtl runs that same
 * setup and then overwrites it from a DataRow. SaveToCtl writes the same fields back as SQL
 * parameters.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Resources;
using System.Reflection;
using System.Drawing;
using System.Data;
using MercatorApi;
using MercatorConverter;
using RennoRio._BaseClasses;
using RennoRio.MovableControls.Tools;
using RennoRio.Interfaces;
using RennoRio.MovableControls.Interfaces;

namespace RennoRio.MovableControls
{
    /// <summary>
    /// ToolboxItem(false) keeps this class out of the designer toolbox; instances are only created
    /// in code, either by the drop path or by the load path.
    /// </summary>
    [ToolboxItem(false)]
    [DesignerCategory("")]
    class MovableCheckBoxParam : CheckBoxXReadOnly, IMovableControlParam, IMovableControlParamWithTabIndexGrip, IMovableControlParamWithEnterStop
    {
        /// <summary>
        /// nameof turns the class name into a string at compile time, so TYPENAME stays equal to
        /// "MovableCheckBoxParam" even if the class is renamed.
        /// </summary>
        internal const string TYPENAME = nameof(MovableCheckBoxParam);
        //constructor
        public MovableCheckBoxParam() : this(false) { }
        /// <summary>
        /// The parameterless overload passes fromDrop false, so only controls built by a drop get
        /// the delayed property-grid link. Controls rebuilt from stored rows skip it.
        /// </summary>
        public MovableCheckBoxParam(Boolean fromDrop)
        {
            //form parameters
            AllowDrop = false;

            //control parameters
            AutoSize = true;
            // DevComponents DotNetBar styling: the background style class is cleared and then
            // given Metro styling with square corners, so every instance looks the same whatever
            // the surrounding form uses.
            BackgroundStyle.Class = "";
            Style = DevComponents.DotNetBar.eDotNetBarStyle.Metro;
            BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // The control starts read-only, and nothing in this class sets ReadOnly back to false.
            ReadOnly = true;

            //parent exposer
            exposer = new CheckBoxPropExposer(this);

            //event assignment
            if (fromDrop)
            {
                // The timer object is not stored in a field. Its only visible effect is that
                // timer_Tick calls LinkToPropGrid(true) once it fires, after the constructor has
                // returned.
                new TimerOneShot(timer_Tick);
            }
        }

        // propriétés
        internal MoverResizer moverResizer;
        /// <summary>
        /// Only AfterDragDrop assigns this, and only in parameter mode; outside that mode it stays
        /// null unless a caller sets it.
        /// </summary>
        public MoverResizer MoverResizer
        {
            get { return moverResizer; }
            set { moverResizer = value; }
        }
        
        internal CheckBoxPropExposer exposer;
        /// <summary>
        /// The setter casts to CheckBoxPropExposer. Passing any other PropExposer subtype throws
        /// InvalidCastException, while null passes the cast and clears the field.
        /// </summary>
        public PropExposer Exposer
        {
            get { return exposer; }
            set { exposer = (CheckBoxPropExposer)value; }
        }
        
        //propriétés spécifiques parametre
        internal TabIndexGrip tabIndexGrip;
        /// <summary>
        /// Set only when AfterDragDrop runs in parameter mode and MovableStatic.tabIndexGrips is
        /// non-null at that moment; otherwise it stays null.
        /// </summary>
        public TabIndexGrip TabIndexGrip
        {
            get { return tabIndexGrip; }
            set { tabIndexGrip = value; }
        }

        internal bool enterStop = false;
        public bool EnterStop
        {
            get { return enterStop; }
            set { enterStop = value; }
        }

        internal bool afterDone = false;
        public bool AfterDone
        {
            get { return afterDone; }
            set { afterDone = value; }
        }

        /// <summary>
        /// These fields round-trip through columns of the same row. Dept and Dept2 are trimmed on
        /// save but not on load, so " A1 " is read back as "A1". The four texts are passed through
        /// Api.Truncate on save, while Source is stored as is.
        /// </summary>
        internal int Niveau = 0;
        internal int Niveau2 = 0;
        internal string Dept = "";
        internal string Dept2 = "";
        internal string Source = "";
        internal string TextF = "";
        internal string TextN = "";
        internal string TextE = "";
        internal string TextD = "";
        internal bool ExecScript = false;

        //evenements
        private void timer_Tick(object sender, EventArgs e)
        {
            // Passing true asks MovableStatic to ignore the Shift key for this automatic link,
            // since it fires from a timer and not from a user click.
            LinkToPropGrid(true);
        }
        /// <summary>
        /// Delegates to MovableStatic, handing over this control's exposer rather than the control
        /// itself, so the property grid works through the exposer.
        /// </summary>
        public void LinkToPropGrid(Boolean ignoreShiftKey)
        {
            MovableStatic.LinkToPropGrid(ignoreShiftKey, exposer);
        }

        //après drag
        public void AfterDragDrop(Boolean IsParamMode)
        {
            // Api.Ident supplies a fresh name for a newly dropped control. When called from
            // AfterReadFromCtl, this name is replaced straight away by the stored one.
            Name = Api.Ident();
            // Default font: Calibri 8.25 pt regular, measured in points, with GDI character set 0.
            // A loaded control replaces it with the font from its row.
            Font = new Font("Calibri", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));

            // Outside parameter mode only the name and font are set: no captions, mover, context
            // menu or grip are attached.
            if (IsParamMode)
            {
                // A new drop starts at tab index 0. On load, the "Ordre" column overwrites this
                // value afterwards.
                TabIndex = 0;
                TextF = "CB";
                TextN = "Case à cocher";
                TextE = "Checkbox";
                TextD = "Standardvalidierungsfeld";
                // Api.Iif_langue picks one of the four captions from Globals.Langue. The argument
                // order is D, E, N, F, and the load path uses the same order.
                Text = Api.Iif_langue(Globals.Langue, TextD, TextE, TextN, TextF);
                // If the chosen caption is empty, the control falls back to "Param" so it never
                // appears without text right after a drop.
                if (Text == "") { Text = "Param"; }

                // The mover/resizer, context menu and grip are attached only in parameter mode,
                // after the caption is set.
                moverResizer = new MoverResizer(this);
                MovableStatic.AddContextMenu(this);
                // The grip is created only when the shared grip collection exists, so a control
                // dropped while grips are not shown gets no grip of its own.
                if (MovableStatic.tabIndexGrips != null)
                {
                    tabIndexGrip = new TabIndexGrip(this);
                }
            }
        }

        //après lecture
        public void AfterReadFromCtl(DataRow dr, Boolean IsParamMode)
        {
            //actions post-drop
            AfterDragDrop(IsParamMode);

            // AfterDragDrop has already run, so this overwrites its generated name, tab index and
            // captions. There is no "Param" fallback here: if all four stored captions are empty,
            // Text ends up empty.
            Name = dr["Nom"].ToString();
            // Convert.ToInt32 throws InvalidCastException on DBNull. PosX, PosY, Ordre, Niveau and
            // Niveau2 must therefore be non-null, and a missing column makes the DataRow indexer
            // throw ArgumentException.
            Location = new Point(Convert.ToInt32(dr["PosX"]), Convert.ToInt32(dr["PosY"]));
            TabIndex = Convert.ToInt32(dr["Ordre"]);
            Niveau = Convert.ToInt32(dr["Niveau"]);
            Niveau2 = Convert.ToInt32(dr["Niveau2"]);
            Dept = dr["Dept"].ToString();
            Dept2 = dr["Dept2"].ToString();
            Source = dr["Source"].ToString();
            TextF = dr["TextF"].ToString();
            TextN = dr["TextN"].ToString();
            TextE = dr["TextE"].ToString();
            TextD = dr["TextD"].ToString();
            // Same language choice as in AfterDragDrop, applied to the stored captions.
            Text = Api.Iif_langue(Globals.Langue, TextD, TextE, TextN, TextF);
            string CB = dr["CB"].ToString();
            // An empty "CB" value leaves TextColor as it was before the load. SaveToCtl, however,
            // always writes the current color.
            if (CB != "") { TextColor = MercatorConverter.StringConverter.ToColor(CB); }
            // Unlike the color, the font is always replaced by whatever StringConverter.ToFont
            // returns for the "Font" column.
            Font = MercatorConverter.StringConverter.ToFont(dr["Font"].ToString());
            // Convert.ToBoolean accepts a bit value or the strings "True" and "False". DBNull, or
            // any other string, throws.
            ExecScript = Convert.ToBoolean(dr["ExecScript"]);
            EnterStop = Convert.ToBoolean(dr["EnterStop"]);
            AfterDone = Convert.ToBoolean(dr["AfterDone"]);
            Anchor = MercatorConverter.StringConverter.ToAnchorStyles(dr["Anchor"].ToString());
        }

        //sauvegarde dans la base
        public Boolean SaveToCtl(String Module, String ParentName)
        {
            // The command is only filled with parameters here. MovableStatic.DoSqlCommandSaveToCtl
            // receives it and decides the result, and the using block disposes the command once
            // that result has been returned.
            using (SqlCommand c = new SqlCommand())
            {
                // The module gets a leading dot, so module "Orders" is stored as ".Orders".
                SqlParameter pm = c.Parameters.AddWithValue("@Mod", "." + Module);
                SqlParameter pNm = c.Parameters.AddWithValue("@Nm", Name);
                // The fixed type code "CB" marks this row as a checkbox control.
                SqlParameter pCt = c.Parameters.AddWithValue("@Ct", "CB");
                // Location and TabIndex are stored as the values that AfterReadFromCtl reads back
                // from PosX, PosY and Ordre.
                SqlParameter pPX = c.Parameters.AddWithValue("@PX", Location.X);
                SqlParameter pPY = c.Parameters.AddWithValue("@PY", Location.Y);
                SqlParameter pOr = c.Parameters.AddWithValue("@Or", TabIndex);
                SqlParameter pPN = c.Parameters.AddWithValue("@PN", ParentName);
                SqlParameter pNv = c.Parameters.AddWithValue("@Nv", Niveau);
                SqlParameter pN2 = c.Parameters.AddWithValue("@N2", Niveau2);
                // Trimming happens only on save, so stored department codes carry no surrounding
                // spaces.
                SqlParameter pD1 = c.Parameters.AddWithValue("@D1", Dept.Trim());
                SqlParameter pD2 = c.Parameters.AddWithValue("@D2", Dept2.Trim());
                SqlParameter pSc = c.Parameters.AddWithValue("@Sc", Source);
                // Each caption goes through Api.Truncate with its own MovableStatic length, one
                // per text column.
                SqlParameter pTF = c.Parameters.AddWithValue("@TF", Api.Truncate(TextF, MovableStatic.CtlTextFLength));
                SqlParameter pTN = c.Parameters.AddWithValue("@TN", Api.Truncate(TextN, MovableStatic.CtlTextNLength));
                SqlParameter pTE = c.Parameters.AddWithValue("@TE", Api.Truncate(TextE, MovableStatic.CtlTextELength));
                SqlParameter pTD = c.Parameters.AddWithValue("@TD", Api.Truncate(TextD, MovableStatic.CtlTextDLength));
                // The color and the font are written with the From* converters and read back with
                // the matching To* converters, so the two formats must stay paired.
                SqlParameter pCB = c.Parameters.AddWithValue("@CB", MercatorConverter.StringConverter.FromColor(TextColor));
                SqlParameter pFo = c.Parameters.AddWithValue("@Fo", MercatorConverter.StringConverter.FromFont(Font));
                // AddWithValue infers the SQL type from the value, so these bool fields are sent
                // as bit parameters.
                SqlParameter pES = c.Parameters.AddWithValue("@ES", ExecScript);
                SqlParameter pEn = c.Parameters.AddWithValue("@En", EnterStop);
                SqlParameter pAD = c.Parameters.AddWithValue("@AD", AfterDone);
                SqlParameter pAn = c.Parameters.AddWithValue("@An", MercatorConverter.StringConverter.FromAnchorStyles(Anchor));
                // The boolean returned by MovableStatic is passed straight to the caller as the
                // outcome of the save.
                return MovableStatic.DoSqlCommandSaveToCtl(c);
            }
        }


        #region "IControl"

        /// <summary>
        /// Each IControl member below is an explicit implementation, reachable only through an
        /// IControl reference. Calling through base skips any override of the same member declared
        /// in a class derived from this one.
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
        Int32 IControl.Bottom
        {
            get { return base.Bottom; }
        }
        /// <summary>
        /// The interface offers only a setter for Bounds, no getter.
        /// </summary>
        Rectangle IControl.Bounds
        {
            // Setting Bounds moves and resizes the control in one step, and the base raises
            // LocationChanged or SizeChanged when those values actually change.
            set { base.Bounds = value; }
        }
        Boolean IControl.CanFocus
        {
            get { return base.CanFocus; }
        }
        Boolean IControl.CanSelect
        {
            get { return base.CanSelect; }
        }
        Boolean IControl.Capture
        {
            get { return base.Capture; }
            set { base.Capture = value; }
        }
        Boolean IControl.CausesValidation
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
        /// CompanyName, ProductName and ProductVersion are read by the base control from attributes
        /// of the assembly that contains the control's type.
        /// </summary>
        String IControl.CompanyName
        {
            get { return base.CompanyName; }
        }
        Boolean IControl.ContainsFocus
        {
            get { return base.ContainsFocus; }
        }
        Control.ControlCollection IControl.Controls
        {
            get { return base.Controls; }
        }
        Boolean IControl.Created
        {
            get { return base.Created; }
        }
        /// <summary>
        /// IsDisposed and Disposing let interface callers avoid using the control after or during
        /// disposal.
        /// </summary>
        Boolean IControl.IsDisposed
        {
            get { return base.IsDisposed; }
        }
        Boolean IControl.Disposing
        {
            get { return base.Disposing; }
        }
        Boolean IControl.Enabled
        {
            get { return base.Enabled; }
            set { base.Enabled = value; }
        }
        Boolean IControl.HasChildren
        {
            get { return base.HasChildren; }
        }
        Int32 IControl.Height
        {
            get { return base.Height; }
            set { base.Height = value; }
        }
        Boolean IControl.IsHandleCreated
        {
            get { return base.IsHandleCreated; }
        }
        Boolean IControl.IsAccessible
        {
            get { return base.IsAccessible; }
            set { base.IsAccessible = value; }
        }
        Boolean IControl.IsMirrored
        {
            get { return base.IsMirrored; }
        }
        Int32 IControl.Left
        {
            get { return base.Left; }
            set { base.Left = value; }
        }
        /// <summary>
        /// This is the position that SaveToCtl stores as PosX/PosY and that AfterReadFromCtl
        /// restores.
        /// </summary>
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
        String IControl.Name
        {
            get { return base.Name; }
            set { base.Name = value; }
        }
        /// <summary>
        /// Setting Parent adds the control to the new parent's Controls collection and removes it
        /// from the old one.
        /// </summary>
        Control IControl.Parent
        {
            get { return base.Parent; }
            set { base.Parent = value; }
        }
        String IControl.ProductName
        {
            get { return base.ProductName; }
        }
        String IControl.ProductVersion
        {
            get { return base.ProductVersion; }
        }
        Boolean IControl.RecreatingHandle
        {
            get { return base.RecreatingHandle; }
        }
        Region IControl.Region
        {
            get { return base.Region; }
            set { base.Region = value; }
        }
        Int32 IControl.Right
        {
            get { return base.Right; }
        }
        Size IControl.Size
        {
            get { return base.Size; }
            set { base.Size = value; }
        }
        Int32 IControl.TabIndex
        {
            get { return base.TabIndex; }
            set { base.TabIndex = value; }
        }
        Boolean IControl.TabStop
        {
            get { return base.TabStop; }
            set { base.TabStop = value; }
        }
        Object IControl.Tag
        {
            get { return base.Tag; }
            set { base.Tag = value; }
        }
        Int32 IControl.Top
        {
            get { return base.Top; }
            set { base.Top = value; }
        }
        Control IControl.TopLevelControl
        {
            get { return base.TopLevelControl; }
        }
        Boolean IControl.UseWaitCursor
        {
            get { return base.UseWaitCursor; }
            set { base.UseWaitCursor = value; }
        }
        Boolean IControl.Visible
        {
            get { return base.Visible; }
            set { base.Visible = value; }
        }
        Int32 IControl.Width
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
        /// BeginInvoke and Invoke run the delegate on the thread that owns the control's handle, so
        /// the handle must already exist.
        /// </summary>
        IAsyncResult IControl.BeginInvoke(Delegate b)
        {
            return base.BeginInvoke(b);
        }
        void IControl.BringToFront()
        {
            base.BringToFront();
        }
        Boolean IControl.Contains(Control b)
        {
            return base.Contains(b);
        }
        /// <summary>
        /// The Graphics object returned here belongs to the caller, who must dispose it.
        /// </summary>
        Graphics IControl.CreateGraphics()
        {
            return base.CreateGraphics();
        }
        void IControl.CreateControl()
        {
            base.CreateControl();
        }
        DragDropEffects IControl.DoDragDrop(Object b, DragDropEffects c)
        {
            return base.DoDragDrop(b, c);
        }
        /// <summary>
        /// DrawToBitmap renders the control into the given bitmap within the rectangle, without it
        /// being shown on screen.
        /// </summary>
        void IControl.DrawToBitmap(Bitmap b, Rectangle c)
        {
            base.DrawToBitmap(b, c);
        }
        Form IControl.FindForm()
        {
            return base.FindForm();
        }
        Boolean IControl.Focus()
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
        Control IControl.GetNextControl(Control b, Boolean c)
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
        void IControl.Invalidate(Region b, Boolean c)
        {
            base.Invalidate(b, c);
        }
        void IControl.Invalidate()
        {
            base.Invalidate();
        }
        void IControl.Invalidate(Boolean b)
        {
            base.Invalidate(b);
        }
        void IControl.Invalidate(Rectangle b)
        {
            base.Invalidate(b);
        }
        void IControl.Invalidate(Rectangle b, Boolean c)
        {
            base.Invalidate(b, c);
        }
        Object IControl.Invoke(Delegate b)
        {
            return base.Invoke(b);
        }
        void IControl.PerformLayout()
        {
            base.PerformLayout();
        }
        void IControl.PerformLayout(Control b, String c)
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
        /// <summary>
        /// ResumeLayout pairs with the SuspendLayout forwarder below; each suspend needs a matching
        /// resume before layout runs again.
        /// </summary>
        void IControl.ResumeLayout()
        {
            base.ResumeLayout();
        }
        void IControl.ResumeLayout(Boolean b)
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
        Boolean IControl.SelectNextControl(Control b, Boolean c, Boolean e, Boolean f, Boolean h)
        {
            return base.SelectNextControl(b, c, e, f, h);
        }
        void IControl.SendToBack()
        {
            base.SendToBack();
        }
        void IControl.SetBounds(Int32 b, Int32 c, Int32 e, Int32 f)
        {
            base.SetBounds(b, c, e, f);
        }
        void IControl.SetBounds(Int32 b, Int32 c, Int32 e, Int32 f, BoundsSpecified h)
        {
            base.SetBounds(b, c, e, f, h);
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
        /// The event forwarders add and remove handlers on the base events. A handler attached
        /// through IControl is therefore the same subscription as one attached directly, and can be
        /// removed either way.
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
        /// <summary>
        /// This fires when AfterReadFromCtl assigns Location, and whenever the mover changes the
        /// control's position.
        /// </summary>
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
        /// This fires when AfterDragDrop or AfterReadFromCtl assigns Text from the selected
        /// caption.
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
        /// <summary>
        /// A handler can set Cancel on the event arguments to keep focus on the control during
        /// validation.
        /// </summary>
        event CancelEventHandler IControl.Validating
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
            // This is the last forwarder; it exposes ImeModeChanged for the ImeMode property
            // forwarded above.
            remove { base.ImeModeChanged -= value; }
        }

        #endregion //I_Control
    }
}
