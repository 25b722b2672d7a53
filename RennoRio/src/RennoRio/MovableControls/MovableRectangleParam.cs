/*
 * Defines a rectangle control for a form editor that can be dropped onto a form, hold other
 * movable controls, show its settings in a shared property grid, and be loaded from and saved to a
 * control table. A new instance is set up in two steps. The constructor enables dropping and
 * builds the property exposer. AfterDragDrop then names it and, in param mode, adds the
 * mover/resizer and tab-index grip. AfterReadFromCtl runs AfterDragDrop first and then overwrites
 * geometry, colours and attachment from a DataRow, and SaveToCtl writes the same fields back as
 * SQL parameters. Selection, grips and saving go through the static MovableStatic state. The
 * IControl and IContainerForMovableControls members forward explicitly to the Control
 * implementation.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
using MercatorApi;
using MercatorConverter;
using RennoRio._BaseClasses;
using RennoRio.Interfaces;
using RennoRio.MovableControls.Interfaces;
using RennoRio.MovableControls.Tools;

namespace RennoRio.MovableControls
{
    /// <summary>
    /// The attributes keep the class out of the designer toolbox and make the designer open it as
    /// plain code rather than as a design surface; the interface members near the end are
    /// implemented explicitly, so they are reached only through an interface-typed reference.
    /// </summary>
    [System.ComponentModel.ToolboxItem(false)]
    [System.ComponentModel.DesignerCategory("")]
    internal class MovableRectangleParam : MercatorRectangle, IMovableControlParam, IControl, IContainerForMovableControls, IMovableControlParamWithTabIndexGrip
    {
        /// <summary>
        /// nameof yields the literal "MovableRectangleParam", so the constant follows the class
        /// name if the class is renamed.
        /// </summary>
        internal const string TYPENAME = nameof(MovableRectangleParam);
        /// <summary>
        /// Stays null unless AfterDragDrop runs with IsParamMode true, so callers outside param
        /// mode must expect null here.
        /// </summary>
        internal MoverResizer moverResizer;
        internal RectanglePropExposer exposer;
        /// <summary>
        /// Created only in param mode and only when MovableStatic.tabIndexGrips is non-null;
        /// otherwise it stays null.
        /// </summary>
        internal TabIndexGrip tabIndexGrip;

        /// <summary>
        /// Round-tripped through the "niveau" column in AfterReadFromCtl and SaveToCtl; nothing
        /// else in this class reads it.
        /// </summary>
        internal int Niveau;
        /// <summary>
        /// Read from and written to the "delifonlylabels" column; this class applies no logic to
        /// it.
        /// </summary>
        internal bool delIfOnlyLabels;
        internal string attachedRectangleId; // c'est l'id du rectangle attaché car on peut avoir pour "elmt" l'id du rectangle, ou de l'input si le rectangle est créé par un composant entete_d.
        internal MovableRectangleParam attachedRectangle;
        internal RectanglesAttach rectanglesAttach;
        /// <summary>
        /// Only meaningful when attachedRectangleId is non-empty; it defaults to Horizontal, the
        /// enum's zero value, and is stored as its first letter.
        /// </summary>
        internal Orientation attachOrientation;

        /// <summary>
        /// Only OnControlAdded raises it; removing a child never lowers it.
        /// </summary>
        private int _maxTabIndex; // l'index de tabulation le plus grand parmi les composants de la fiche à l'exception des lignes
        private int _lastShowTabIndex; // le dernier à être montré des index de tabulation, en les triant par ordre croissant.
        //  (lors du clic sur une issue de grip)

        internal bool afterDone; // indique que c'est la dernière étape du travail d'un clic sur une issue de grip avec tabindex.

        /// <summary>
        /// Same as passing fromDrop false, so no delayed refresh of the property grid is scheduled.
        /// </summary>
        public MovableRectangleParam()
            : this(false)
        { }


        /// <summary>
        /// Starts as an empty string rather than null, so SaveToCtl can call Trim on it even before
        /// AfterReadFromCtl has run.
        /// </summary>
        internal string Dept = "";
        /// <summary>
        /// When fromDrop is true, a one-shot timer calls timer_Tick later, which re-links the
        /// exposer to the property grid after the drop has settled.
        /// </summary>
        public MovableRectangleParam(bool fromDrop)
        {
            // Without AllowDrop, WinForms never raises DragOver or DragDrop, and neither override
            // below would run.
            this.AllowDrop = true;
            // The exposer wraps this control, and it is the object that OnClick and LinkToPropGrid
            // place into the shared property grid.
            this.exposer = new RectanglePropExposer(this);
            MovableStatic.AddContextMenu(this);

            // The timer object is not stored; this instance only supplies the callback.
            if (fromDrop)
                new TimerOneShot(this.timer_Tick);
        }

        #region Interface IMovableControlParam Members

        /// <summary>
        /// Plain pass-through to the moverResizer field, which can be null as noted on that field.
        /// </summary>
        public MoverResizer MoverResizer
        {
            get { return this.moverResizer; }
            set { this.moverResizer = value; }
        }

        /// <summary>
        /// The setter casts, so assigning a PropExposer that is not a RectanglePropExposer throws
        /// InvalidCastException.
        /// </summary>
        public PropExposer Exposer
        {
            get { return this.exposer; }
            set { this.exposer = (RectanglePropExposer)value; }
        }

        public TabIndexGrip TabIndexGrip
        {
            get
            {
                return tabIndexGrip;
            }
            set
            {
                this.tabIndexGrip = value;
            }
        }

        /// <summary>
        /// Backed by _maxTabIndex; OnControlAdded raises it, and outside code can also set it
        /// through IMovableControlParamWithTabIndexGrip.
        /// </summary>
        public int MaxTabIndex
        {
            get
            {
                return this._maxTabIndex;
            }
            set
            {
                this._maxTabIndex = value;
            }
        }

        /// <summary>
        /// Backed by _lastShowTabIndex; this class never changes it, so only callers through the
        /// interface update it.
        /// </summary>
        public int LastShowTabIndex
        {
            get
            {
                return this._lastShowTabIndex;
            }
            set
            {
                this._lastShowTabIndex = value;
            }
        }

        /// <summary>
        /// Shares the afterDone field and is persisted through the "afterdone" column in both load
        /// and save.
        /// </summary>
        public bool AfterDone
        {
            get { return this.afterDone; }
            set { this.afterDone = value; }
        }

        // lorsqu'on drop un composant, propGrid risque d'être vide. On le réaffiche 1/2 seconde plus tard.
        void timer_Tick(object sender, EventArgs e)
        {
            // Forwards true as ignoreShiftKey, together with this rectangle's exposer, to
            // MovableStatic.LinkToPropGrid.
            LinkToPropGrid(true);
        }

        /// <summary>
        /// The base call raises ControlAdded first, so any subscribers see MaxTabIndex before this
        /// child is counted.
        /// </summary>
        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);

            // Only movable children count, and lines are skipped, so a line's tab index never
            // raises MaxTabIndex.
            if (e.Control is IMovableControlParam)
                if (!(e.Control is MovableLineParam))
                {
                    IMovableControlParam imovable = (IMovableControlParam)e.Control;
                    // Keeps a running maximum: children added with TabIndex 3, then 7, then 5
                    // leave MaxTabIndex at 7, and it stays 7 if that child is later removed.
                    if (imovable.TabIndex > this.MaxTabIndex)
                        this.MaxTabIndex = imovable.TabIndex;
                }

        }


        /// <summary>
        /// Makes this rectangle's exposer the single selected object in the property grid, unless
        /// it is already part of a multi-selection.
        /// </summary>
        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);

            // Returning early here keeps a multi-selection that already includes this exposer from
            // collapsing to a single object on click.
            if (MovableStatic.PropertyGridSelectedObjects != null)
                foreach (object obj in MovableStatic.PropertyGridSelectedObjects)
                    if (obj.Equals(this.exposer))
                        return;

            // The multi-selection list is cleared before the single object is set, so the grid is
            // left showing only this exposer.
            MovableStatic.PropertyGridSelectedObjects = null;
            MovableStatic.PropertyGridSelectedObject = this.exposer;
        }

        /// <summary>
        /// Decides the cursor effect for a drag: only ListViewItem payloads can be accepted, and a
        /// few item texts are refused.
        /// </summary>
        protected override void OnDragOver(DragEventArgs e)
        {
            base.OnDragOver(e);

            // The item texts are compared exactly and are case-sensitive, so "Rectangle" with a
            // capital R would be accepted as Move.
            if (e.Data.GetDataPresent(typeof(ListViewItem)))
            {
                ListViewItem lv = (ListViewItem)e.Data.GetData(typeof(ListViewItem));
                if (lv.Text == "(PointerTool)" || lv.Text == "rectangle" || lv.Text == "(Explorer)")
                    e.Effect = DragDropEffects.None; // permet d'indiquer qu' on n'accepte pas certains types de données.
                else
                    e.Effect = DragDropEffects.Move;
                // The return keeps the None assigned below from overwriting the Move set for
                // accepted items; any Effect set by a DragOver subscriber during the base call has
                // already been replaced.
                return;
            }

            // Any payload that is not a ListViewItem, such as files or text, gets no drop effect.
            e.Effect = DragDropEffects.None; // permet d'indiquer qu' on n'accepte pas certains types de données.
        }

        /// <summary>
        /// Passes the dropped item's text, this rectangle as target, and the drop point to
        /// MovableStatic.DragDrop; other payload types are ignored.
        /// </summary>
        protected override void OnDragDrop(DragEventArgs e)
        {
            base.OnDragDrop(e);

            if (e.Data.GetDataPresent(typeof(ListViewItem)))
            {
                ListViewItem lv = (ListViewItem)e.Data.GetData(typeof(ListViewItem));
                // e.X and e.Y are screen coordinates in WinForms DragEventArgs, and they are
                // passed on as received, without conversion here.
                MovableStatic.DragDrop(lv.Text, this, new Point(e.X, e.Y));
            }
        }

        /// <summary>
        /// Sends this rectangle's exposer and the ignoreShiftKey flag to
        /// MovableStatic.LinkToPropGrid; timer_Tick uses this with true.
        /// </summary>
        public void LinkToPropGrid(bool ignoreShiftKey)
        {
            MovableStatic.LinkToPropGrid(ignoreShiftKey, this.exposer);
        }

        /// <summary>
        /// Gives the control a fresh name from Api.Ident() on every call; in param mode it also
        /// sets a default size and creates the editing helpers.
        /// </summary>
        public void AfterDragDrop(bool IsParamMode)
        {
            this.Name = Api.Ident();
            if (IsParamMode)
            {
                // Default size is 160 by 80 pixels; AfterReadFromCtl replaces it with the stored
                // width and height.
                this.Size = new Size(160, 80);

                this.moverResizer = new MoverResizer(this);
                // The grip is attached only when the shared grip list exists, so tabIndexGrip can
                // be null even in param mode.
                if (MovableStatic.tabIndexGrips != null)
                    this.tabIndexGrip = new TabIndexGrip(this);
            }
        }
        #endregion

        /// <summary>
        /// Fills the rectangle from one control-table row; every column read with Convert must hold
        /// a value convertible to the target type, or the conversion throws.
        /// </summary>
        public void AfterReadFromCtl(DataRow dr, bool IsParamMode)
        {
            // This must run first: it creates the mover and grip, and its generated name and
            // 160x80 size are then overwritten by the row's "elmt", position and size; swapping
            // the order would replace the loaded values with defaults.
            this.AfterDragDrop(IsParamMode);

            this.Name = dr["elmt"].ToString();
            this.Location = new Point(Convert.ToInt32(dr["posx"]), Convert.ToInt32(dr["posy"]));
            this.Size = new Size(Convert.ToInt32(dr["largeur"]), Convert.ToInt32(dr["hauteur"]));
            // The anchor is parsed from its stored string form by StringConverter, the inverse of
            // FromAnchorStyles used in SaveToCtl.
            this.Anchor = MercatorConverter.StringConverter.ToAnchorStyles(dr["alignalelement"].ToString());
            this.Niveau = Convert.ToInt32(dr["niveau"]);
            this.TabIndex = Convert.ToInt32(dr["indextabulation"]);
            this.Dept = dr["departementelmt"].ToString();
            // Both colours go through StringConverter.ToColor, matching FromColor on save.
            this.BackColor = StringConverter.ToColor(dr["couleurfond"].ToString());
            this.BorderColor = StringConverter.ToColor(dr["couleurlignes"].ToString());
            this.BorderSize = Convert.ToInt32(dr["epaisseurligne"]);
            // Convert.ToBoolean accepts a bit value or the strings "True"/"False", so either
            // storage form loads.
            this.delIfOnlyLabels = Convert.ToBoolean(dr["delifonlylabels"]);
            this.AfterDone = Convert.ToBoolean(dr["afterdone"]);
            // An empty "rectattachedok" leaves attachOrientation and attachedRectangleId
            // unchanged; a non-empty value has the form letter, semicolon, id, as written by
            // SaveToCtl.
            if (dr["rectattachedok"].ToString() != "")
            {
                // Any value not starting with "H" is read as Vertical, so "V;x" and any other
                // leading letter both give Vertical.
                this.attachOrientation = dr["rectattachedok"].ToString().StartsWith("H")? Orientation.Horizontal:Orientation.Vertical;
                // Substring(2) skips the letter and the separator: "H;abc" yields "abc", and a
                // value shorter than two characters throws ArgumentOutOfRangeException.
                this.attachedRectangleId = dr["rectattachedok"].ToString().Substring(2);
            }
        }

        /// <summary>
        /// Builds one parameter per column read in AfterReadFromCtl, plus "module", "typeelmt" and
        /// "pere", and returns whatever MovableStatic.DoSqlCommandSaveToCtl reports for that
        /// command.
        /// </summary>
        public bool SaveToCtl(string Module, string ParentName)
        {
            bool res;
            // The using block disposes the command once DoSqlCommandSaveToCtl returns, so the
            // helper must finish with it before then.
            using (SqlCommand command = new SqlCommand())
            {
                // The module name is stored with a leading dot, so a Module of "X" is saved as
                // ".X".
                SqlParameter module = command.Parameters.AddWithValue("module", "." + Module);
                SqlParameter elmt = command.Parameters.AddWithValue("elmt", this.Name);
                // The element type is always the literal "rectangle" for this class.
                command.Parameters.AddWithValue("typeelmt", "rectangle");
                SqlParameter posx = command.Parameters.AddWithValue("posx", this.Location.X);
                SqlParameter posy = command.Parameters.AddWithValue("posy", this.Location.Y);
                command.Parameters.AddWithValue("largeur", this.Size.Width);
                SqlParameter hauteur = command.Parameters.AddWithValue("hauteur", this.Size.Height);
                command.Parameters.AddWithValue("alignalelement", MercatorConverter.StringConverter.FromAnchorStyles(this.Anchor));
                command.Parameters.AddWithValue("indextabulation", this.TabIndex);
                // ParentName is stored as "pere"; AfterReadFromCtl does not read it back, since
                // the parent comes from where the control is placed.
                SqlParameter pere = command.Parameters.AddWithValue("pere", ParentName);
                SqlParameter niveau = command.Parameters.AddWithValue("niveau", this.Niveau);
                // Dept is trimmed only on save, so surrounding spaces loaded from
                // "departementelmt" disappear after the next save.
                SqlParameter departementelmt = command.Parameters.AddWithValue("departementelmt", this.Dept.Trim());
                SqlParameter couleurfond = command.Parameters.AddWithValue("couleurfond", MercatorConverter.StringConverter.FromColor(this.BackColor));
                command.Parameters.AddWithValue("couleurlignes", MercatorConverter.StringConverter.FromColor(this.BorderColor));
                command.Parameters.AddWithValue("epaisseurligne", this.BorderSize);
                SqlParameter delifonlylabel = command.Parameters.AddWithValue("delifonlylabels", this.delIfOnlyLabels);
                SqlParameter afterDone = command.Parameters.AddWithValue("afterdone", AfterDone);
                // Mirrors the load format: an attachment is written only when an id is set,
                // otherwise an empty string is stored.
                if (!string.IsNullOrEmpty(this.attachedRectangleId))
                {
                    // Orientation.ToString gives "Horizontal" or "Vertical", so Horizontal with id
                    // "abc" becomes "H;abc", which AfterReadFromCtl splits back into the same two
                    // values.
                    SqlParameter rectattachedok = command.Parameters.AddWithValue("rectattachedok", this.attachOrientation.ToString().Substring(0,1) + ";" + this.attachedRectangleId);
                }
                else
                {
                    // An empty string rather than DBNull is written, which is exactly the value
                    // AfterReadFromCtl tests against with != "".
                    SqlParameter rectattachedok = command.Parameters.AddWithValue("rectattachedok", "");
                }

                // Only parameters are set here, with no command text or connection, so
                // DoSqlCommandSaveToCtl supplies the statement and executes it.
                res = MovableStatic.DoSqlCommandSaveToCtl(command);
            }

            return res;
        }

        #region explicit IControl Members
        /// <summary>
        /// Each IControl member forwards to base, so code holding the control as IControl gets the
        /// standard Control behaviour for that property or method.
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
        /// Only a setter is exposed, so Bounds can be assigned through IControl but not read back
        /// that way.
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

        /// <summary>
        /// Name set through IControl is the same value that SaveToCtl stores as "elmt".
        /// </summary>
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
        /// TabIndex set through IControl is the value OnControlAdded compares in a parent rectangle
        /// and SaveToCtl writes as "indextabulation".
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

        /// <summary>
        /// Interface methods forward to the base Control methods with the same arguments and return
        /// the base result unchanged.
        /// </summary>
        void IControl.ResetBindings()
        {
            base.ResetBindings();
        }

        /// <summary>
        /// BeginInvoke and Invoke run the delegate on the thread that owns the control's window
        /// handle, so the handle must already exist.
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

        /// <summary>
        /// The Graphics returned by CreateGraphics belongs to the caller, who must dispose it.
        /// </summary>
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
        /// All six Invalidate overloads map one-to-one onto the base overloads, so the
        /// invalidateChildren flags behave as in Control.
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

        void IControl.Scale(SizeF ratio)
        {
            base.Scale(ratio);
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
        /// Each event accessor adds or removes the handler on this control's own event, so a
        /// handler subscribed through IControl is the same subscription as one made directly and
        /// can be removed through either path.
        /// </summary>
        event EventHandler IControl.AutoSizeChanged
        {
            add { this.AutoSizeChanged += value; }
            remove { this.AutoSizeChanged -= value; }
        }

        event EventHandler IControl.BackColorChanged
        {
            add { this.BackColorChanged += value; }
            remove { this.BackColorChanged -= value; }
        }

        event EventHandler IControl.BackgroundImageChanged
        {
            add { this.BackgroundImageChanged += value; }
            remove { this.BackgroundImageChanged -= value; }
        }

        event EventHandler IControl.BackgroundImageLayoutChanged
        {
            add { this.BackgroundImageLayoutChanged += value; }
            remove { this.BackgroundImageLayoutChanged -= value; }
        }

        event EventHandler IControl.BindingContextChanged
        {
            add { this.BindingContextChanged += value; }
            remove { this.BindingContextChanged -= value; }
        }

        event EventHandler IControl.CausesValidationChanged
        {
            add { this.CausesValidationChanged += value; }
            remove { this.CausesValidationChanged -= value; }
        }

        event EventHandler IControl.ClientSizeChanged
        {
            add { this.ClientSizeChanged += value; }
            remove { this.ClientSizeChanged -= value; }
        }

        event EventHandler IControl.ContextMenuChanged
        {
            add { this.ContextMenuChanged += value; }
            remove { this.ContextMenuChanged -= value; }
        }

        event EventHandler IControl.ContextMenuStripChanged
        {
            add { this.ContextMenuStripChanged += value; }
            remove { this.ContextMenuStripChanged -= value; }
        }

        event EventHandler IControl.CursorChanged
        {
            add { this.CursorChanged += value; }
            remove { this.CursorChanged -= value; }
        }

        event EventHandler IControl.DockChanged
        {
            add { this.DockChanged += value; }
            remove { this.DockChanged -= value; }
        }

        event EventHandler IControl.EnabledChanged
        {
            add { this.EnabledChanged += value; }
            remove { this.EnabledChanged -= value; }
        }

        event EventHandler IControl.FontChanged
        {
            add { this.FontChanged += value; }
            remove { this.FontChanged -= value; }
        }

        event EventHandler IControl.ForeColorChanged
        {
            add { this.ForeColorChanged += value; }
            remove { this.ForeColorChanged -= value; }
        }

        event EventHandler IControl.LocationChanged
        {
            add { this.LocationChanged += value; }
            remove { this.LocationChanged -= value; }
        }

        event EventHandler IControl.MarginChanged
        {
            add { this.MarginChanged += value; }
            remove { this.MarginChanged -= value; }
        }

        event EventHandler IControl.RegionChanged
        {
            add { this.RegionChanged += value; }
            remove { this.RegionChanged -= value; }
        }

        event EventHandler IControl.RightToLeftChanged
        {
            add { this.RightToLeftChanged += value; }
            remove { this.RightToLeftChanged -= value; }
        }

        event EventHandler IControl.SizeChanged
        {
            add { this.SizeChanged += value; }
            remove { this.SizeChanged -= value; }
        }

        event EventHandler IControl.TabIndexChanged
        {
            add { this.TabIndexChanged += value; }
            remove { this.TabIndexChanged -= value; }
        }

        event EventHandler IControl.TabStopChanged
        {
            add { this.TabStopChanged += value; }
            remove { this.TabStopChanged -= value; }
        }

        event EventHandler IControl.TextChanged
        {
            add { this.TextChanged += value; }
            remove { this.TextChanged -= value; }
        }

        event EventHandler IControl.VisibleChanged
        {
            add { this.VisibleChanged += value; }
            remove { this.VisibleChanged -= value; }
        }

        /// <summary>
        /// Handlers added here run during base.OnClick, before OnClick updates the property grid
        /// selection.
        /// </summary>
        event EventHandler IControl.Click
        {
            add { this.Click += value; }
            remove { this.Click -= value; }
        }

        /// <summary>
        /// Handlers added here run during base.OnControlAdded, before MaxTabIndex is updated for
        /// the new child.
        /// </summary>
        event ControlEventHandler IControl.ControlAdded
        {
            add { this.ControlAdded += value; }
            remove { this.ControlAdded -= value; }
        }

        event ControlEventHandler IControl.ControlRemoved
        {
            add { this.ControlRemoved += value; }
            remove { this.ControlRemoved -= value; }
        }

        /// <summary>
        /// DragDrop handlers run in base.OnDragDrop, before MovableStatic.DragDrop handles the
        /// dropped item.
        /// </summary>
        event DragEventHandler IControl.DragDrop
        {
            add { this.DragDrop += value; }
            remove { this.DragDrop -= value; }
        }

        event DragEventHandler IControl.DragEnter
        {
            add { this.DragEnter += value; }
            remove { this.DragEnter -= value; }
        }

        /// <summary>
        /// DragOver handlers run in base.OnDragOver, and any Effect they set is then overwritten by
        /// OnDragOver's own choice.
        /// </summary>
        event DragEventHandler IControl.DragOver
        {
            add { this.DragOver += value; }
            remove { this.DragOver -= value; }
        }

        event EventHandler IControl.DragLeave
        {
            add { this.DragLeave += value; }
            remove { this.DragLeave -= value; }
        }

        event GiveFeedbackEventHandler IControl.GiveFeedback
        {
            add { this.GiveFeedback += value; }
            remove { this.GiveFeedback -= value; }
        }

        event EventHandler IControl.HandleCreated
        {
            add { this.HandleCreated += value; }
            remove { this.HandleCreated -= value; }
        }

        event EventHandler IControl.HandleDestroyed
        {
            add { this.HandleDestroyed += value; }
            remove { this.HandleDestroyed -= value; }
        }

        event HelpEventHandler IControl.HelpRequested
        {
            add { this.HelpRequested += value; }
            remove { this.HelpRequested -= value; }
        }

        event InvalidateEventHandler IControl.Invalidated
        {
            add { this.Invalidated += value; }
            remove { this.Invalidated -= value; }
        }

        event EventHandler IControl.PaddingChanged
        {
            add { this.PaddingChanged += value; }
            remove { this.PaddingChanged -= value; }
        }

        event PaintEventHandler IControl.Paint
        {
            add { this.Paint += value; }
            remove { this.Paint -= value; }
        }

        event QueryContinueDragEventHandler IControl.QueryContinueDrag
        {
            add { this.QueryContinueDrag += value; }
            remove { this.QueryContinueDrag -= value; }
        }

        event QueryAccessibilityHelpEventHandler IControl.QueryAccessibilityHelp
        {
            add { this.QueryAccessibilityHelp += value; }
            remove { this.QueryAccessibilityHelp -= value; }
        }

        event EventHandler IControl.DoubleClick
        {
            add { this.DoubleClick += value; }
            remove { this.DoubleClick -= value; }
        }

        event EventHandler IControl.Enter
        {
            add { this.Enter += value; }
            remove { this.Enter -= value; }
        }

        event EventHandler IControl.GotFocus
        {
            add { this.GotFocus += value; }
            remove { this.GotFocus -= value; }
        }

        event KeyEventHandler IControl.KeyDown
        {
            add { this.KeyDown += value; }
            remove { this.KeyDown -= value; }
        }

        event KeyPressEventHandler IControl.KeyPress
        {
            add { this.KeyPress += value; }
            remove { this.KeyPress -= value; }
        }

        event KeyEventHandler IControl.KeyUp
        {
            add { this.KeyUp += value; }
            remove { this.KeyUp -= value; }
        }

        event LayoutEventHandler IControl.Layout
        {
            add { this.Layout += value; }
            remove { this.Layout -= value; }
        }

        event EventHandler IControl.Leave
        {
            add { this.Leave += value; }
            remove { this.Leave -= value; }
        }

        event EventHandler IControl.LostFocus
        {
            add { this.LostFocus += value; }
            remove { this.LostFocus -= value; }
        }

        event MouseEventHandler IControl.MouseClick
        {
            add { this.MouseClick += value; }
            remove { this.MouseClick -= value; }
        }

        event MouseEventHandler IControl.MouseDoubleClick
        {
            add { this.MouseDoubleClick += value; }
            remove { this.MouseDoubleClick -= value; }
        }

        event EventHandler IControl.MouseCaptureChanged
        {
            add { this.MouseCaptureChanged += value; }
            remove { this.MouseCaptureChanged -= value; }
        }

        event MouseEventHandler IControl.MouseDown
        {
            add { this.MouseDown += value; }
            remove { this.MouseDown -= value; }
        }

        event EventHandler IControl.MouseEnter
        {
            add { this.MouseEnter += value; }
            remove { this.MouseEnter -= value; }
        }

        event EventHandler IControl.MouseLeave
        {
            add { this.MouseLeave += value; }
            remove { this.MouseLeave -= value; }
        }

        event EventHandler IControl.MouseHover
        {
            add { this.MouseHover += value; }
            remove { this.MouseHover -= value; }
        }

        event MouseEventHandler IControl.MouseMove
        {
            add { this.MouseMove += value; }
            remove { this.MouseMove -= value; }
        }

        event MouseEventHandler IControl.MouseUp
        {
            add { this.MouseUp += value; }
            remove { this.MouseUp -= value; }
        }

        event MouseEventHandler IControl.MouseWheel
        {
            add { this.MouseWheel += value; }
            remove { this.MouseWheel -= value; }
        }

        event EventHandler IControl.Move
        {
            add { this.Move += value; }
            remove { this.Move -= value; }
        }

        event EventHandler IControl.Resize
        {
            add { this.Resize += value; }
            remove { this.Resize -= value; }
        }

        event UICuesEventHandler IControl.ChangeUICues
        {
            add { this.ChangeUICues += value; }
            remove { this.ChangeUICues -= value; }
        }

        event EventHandler IControl.StyleChanged
        {
            add { this.StyleChanged += value; }
            remove { this.StyleChanged -= value; }
        }

        event EventHandler IControl.SystemColorsChanged
        {
            add { this.SystemColorsChanged += value; }
            remove { this.SystemColorsChanged -= value; }
        }

        /// <summary>
        /// Validating uses CancelEventHandler, so subscribers through IControl can cancel
        /// validation the same way as direct subscribers.
        /// </summary>
        event System.ComponentModel.CancelEventHandler IControl.Validating
        {
            add { this.Validating += value; }
            remove { this.Validating -= value; }
        }

        event EventHandler IControl.Validated
        {
            add { this.Validated += value; }
            remove { this.Validated -= value; }
        }

        /// <summary>
        /// ParentChanged also fires when the rectangle is placed into another container, since that
        /// reassigns Parent.
        /// </summary>
        event EventHandler IControl.ParentChanged
        {
            add { this.ParentChanged += value; }
            remove { this.ParentChanged -= value; }
        }

        event EventHandler IControl.ImeModeChanged
        {
            add { this.ImeModeChanged += value; }
            remove { this.ImeModeChanged -= value; }
        }
        #endregion

        #region explicite IContainerForMovableControls

        /// <summary>
        /// These members use this rather than base; this class overrides none of them, so the
        /// result is the same Control behaviour.
        /// </summary>
        Control.ControlCollection IContainerForMovableControls.Controls
        {
            get { return this.Controls; }
        }


        // size est public dans Control, mais on le met quand même ici pour des raisons de symétrie.
        Size IContainerForMovableControls.Size
        {
            get { return this.Size; }
            set { this.Size = value; }
        }


        // name est public dans Control, mais on le met quand même ici pour des raisons de symétrie.
        string IContainerForMovableControls.Name
        {
            get { return this.Name; }
            set { this.Name = value; }
        }

        // PointToClient est public dans Control, mais on le met quand même ici pour des raisons de symétrie.
        Point IContainerForMovableControls.PointToClient(Point p)
        {
            // Converts a screen point to this rectangle's client coordinates; a screen point such
            // as the one OnDragDrop receives needs this before it is used as a child location.
            return this.PointToClient(p);
        }

        #endregion
    }
}
