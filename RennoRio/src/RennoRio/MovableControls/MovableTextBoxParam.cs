using System;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.ComponentModel.Design;
using RennoRio._BaseClasses;
using RennoRio.Interfaces;
using RennoRio.MovableControls.Interfaces;
using RennoRio.MovableControls.Tools;
using System.ComponentModel;

namespace RennoRio.MovableControls
{
    [DesignerCategory("")]
    [ToolboxItem(false)]
    internal class MovableTextBoxParam : MercatorRectangle, IMovableControlParam, IMovableControlParamWithTabIndexGrip, IMovableControlParamWithEnterStop
	{
		internal const string TYPENAME = nameof(MovableTextBoxParam);
        internal MoverResizer moverResizer = null;
        internal TextBoxPropExposer exposer = null;
        internal TabIndexGrip tabIndexGrip = null;
        internal bool enterStop = false;
        internal bool afterDone = false;

        /// <summary>
        /// Niveau and Niveau2 are opaque values loaded from and saved to the columns of the same
        /// names; this class never interprets them.
        /// </summary>
        internal int Niveau;
        internal int Niveau2;
        /// <summary>
        /// Multiline, ExecScript and InputMask are only stored here and round-tripped. The one
        /// effect Multiline has in this class is the choice of grip style.
        /// </summary>
        internal bool Multiline;
        internal bool ExecScript;

        /// <summary>
        /// The parameterless constructor is the load path: no timer is started and nothing is
        /// linked to the property grid.
        /// </summary>
        public MovableTextBoxParam()
            : this(false)
        {
        }
        /// <summary>
        /// The tag and department strings start empty rather than null, so Trim in SaveToCtl is
        /// safe before any load has happened.
        /// </summary>
        internal string _tag1 = "";
        internal string _tag2 = "";
        internal string Dept = "";
        internal string Dept2 = "";
        internal string Source = "";
        internal string InputMask = "";

        public MovableTextBoxParam(bool fromDrop)
        {
            // The placeholder itself is never a drop target; drops land on its container.
            this.AllowDrop = false;
            this.BackColor = SystemColors.Window;
            this.ForeColor = SystemColors.WindowText;
            // The light blue border marks the element as a placeholder against the window-coloured
            // fill.
            this.BorderColor = Color.FromArgb(179, 199, 225);

            exposer = new TextBoxPropExposer(this);
            // The designer context menu is attached for every instance, whether it comes from a
            // drop or from a load.
            MovableStatic.AddContextMenu(this);

            if (fromDrop)
            {
                // The one-shot timer delays the property-grid link until after the drop has
                // finished, so the grid shows this control rather than whatever was selected
                // before. A control built without a drop (the parameterless constructor, used when
                // loading) never links itself.
                new TimerOneShot(timer_Tick);
            }
        }

        public MoverResizer MoverResizer
        {
            get { return moverResizer; }
            set { moverResizer = value; }
        }
        public PropExposer Exposer
        {
            get { return exposer; }
            // The cast throws InvalidCastException for any exposer that is not a
            // TextBoxPropExposer, so the property grid always sees text-box properties for this
            // control.
            set { exposer = (TextBoxPropExposer)value; }
        }
        public TabIndexGrip TabIndexGrip
        {
            get { return tabIndexGrip; }
            set { tabIndexGrip = value; }
        }
        public bool EnterStop
        {
            get { return enterStop; }
            set { enterStop = value; }
        }
        public bool AfterDone
        {
            get { return afterDone; }
            set { afterDone = value; }
        }
        public string Tag1 { get { return _tag1; } set { _tag1 = value; } }
        public string Tag2 { get { return _tag2; } set { _tag2 = value; } }

        void timer_Tick(object sender, EventArgs e)
        {
            this.LinkToPropGrid(true);
        }
        /// <summary>
        /// ignoreShiftKey is passed straight to MovableStatic.LinkToPropGrid. The drop path passes
        /// true so that a held Shift key does not change how the freshly dropped control is linked.
        /// </summary>
        public void LinkToPropGrid(bool ignoreShiftKey)
        {
            MovableStatic.LinkToPropGrid(ignoreShiftKey, exposer);
        }

        /// <summary>
        /// At design time the placeholder shows its data source in place of real input text. The
        /// offset of 4,3 keeps the text clear of the border that MercatorRectangle draws.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            //
            // write the source with the control's font and forecolor in the upper left corner
            //
            using (SolidBrush brush = new SolidBrush(ForeColor))
            {
                // An empty Source draws nothing, leaving only the bordered rectangle.
                e.Graphics.DrawString(this.Source, Font, brush, 4, 3);
            }
        }
        public void AfterDragDrop(bool IsParamMode)
        {
            // A fresh identifier is taken on every call, including from AfterReadFromCtl, where
            // the stored OBJ_Nom overwrites it straight away.
            Name = MercatorApi.Api.Ident();
            // 8.25 points is the usual Windows Forms default size; the explicit GdiCharSet of 0 is
            // ANSI_CHARSET.
            Font = new Font("Arial", 8.25f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));

            // Outside param mode no mover-resizer or tab index grip is created, so those fields
            // stay null. Every later use of them has to check for null first.
            if (IsParamMode)
            {
                Size = new Size(100, 20);
                TabIndex = 0;
                this.moverResizer = new MoverResizer(this);
                this.moverResizer.gripstyle = GripStyle.Right;
                //
                // if needed, add a tab index grip to this control
                //
                if (MovableStatic.tabIndexGrips != null)
                    tabIndexGrip = new TabIndexGrip(this);
            }
        }
        public void AfterReadFromCtl(System.Data.DataRow dr, bool IsParamMode)
        {
            // AfterDragDrop runs first so the grip, the mover-resizer and the default font exist;
            // every value it sets (name, font, size, tab index) is then overwritten from the row.
            // The gripstyle it sets to Right is only widened to BottomRight further down, once
            // Multiline is known.
            this.AfterDragDrop(IsParamMode);

            this.Name = dr["OBJ_Nom"].ToString();
            // Convert.ToInt32 throws on DBNull, so the geometry and tab-index columns must never
            // be null. Location and Size are assigned here directly, replacing the 100 x 20
            // default that AfterDragDrop set.
            Location = new Point(Convert.ToInt32(dr["OBJ_X"]), Convert.ToInt32(dr["OBJ_Y"]));
            Size = new Size(Convert.ToInt32(dr["OBJ_W"]), Convert.ToInt32(dr["OBJ_H"]));
            Anchor = MercatorConverter.StringConverter.ToAnchorStyles(dr["OBJ_Anchor"].ToString());
            TabIndex = Convert.ToInt32(dr["OBJ_TabIndex"]);
            this.Niveau = Convert.ToInt32(dr["Niveau"]);
            this.Niveau2 = Convert.ToInt32(dr["Niveau2"]);
            this.Dept = dr["Dept"].ToString();
            this.Dept2 = dr["Dept2"].ToString();
            this.Source = dr["Source"].ToString();
            this.BackColor = MercatorConverter.StringConverter.ToColor(dr["BackColor"].ToString());
            this.ForeColor = MercatorConverter.StringConverter.ToColor(dr["ForeColor"].ToString());
            this.Font = MercatorConverter.StringConverter.ToFont(dr["PoliceCarac"].ToString());

            // Convert.ToBoolean throws on DBNull and on text it cannot parse, so these columns
            // have to hold real boolean or bit values. Every other read in this method likewise
            // expects the column to exist; a missing column throws an ArgumentException.
            this.Multiline = Convert.ToBoolean(dr["Multiline"]);
            this.ExecScript = Convert.ToBoolean(dr["ExecScript"]);
            this.EnterStop = Convert.ToBoolean(dr["StopFormulaireApresEnter"]);
            this.InputMask = dr["InputMask"].ToString();
            this.AfterDone = Convert.ToBoolean(dr["AfterDone"]);

            // OBJ_TAG maps to Tag1 and OBJ_TAG1 maps to Tag2; the column suffix runs one behind
            // the property suffix. SaveToCtl keeps the same pairing, so a round trip loses
            // nothing.
            this.Tag1 = dr["OBJ_TAG"].ToString();
            this.Tag2 = dr["OBJ_TAG1"].ToString();

            // A multiline box needs vertical resizing, so it gets the bottom-right grip. This has
            // to run after Multiline is read, and only when a mover-resizer exists, which is the
            // case only in param mode.
            if (this.Multiline && this.moverResizer != null)
                this.moverResizer.gripstyle = GripStyle.BottomRight;
        }
        public bool SaveToCtl(string Module, string ParentName)
        {
            //
            // save properties to the database
            //
            using (SqlCommand com = new SqlCommand())
            {
                // The module is stored with a leading dot, so a module of "Sales" is saved as
                // ".Sales". Any reader of OBJ_Module has to expect that prefix.
                SqlParameter p_Module = com.Parameters.AddWithValue("@OBJ_Module", "." + Module);
                com.Parameters.AddWithValue("@OBJ_Nom", Name);
                SqlParameter p_OBJ_Type = com.Parameters.AddWithValue("@OBJ_Type", MovableControlNames.MovableTextBoxParam);
                SqlParameter p_OBJ_X = com.Parameters.AddWithValue("@OBJ_X", Location.X);
                com.Parameters.AddWithValue("@OBJ_Y", Location.Y);
                SqlParameter p_OBJ_W = com.Parameters.AddWithValue("@OBJ_W", Size.Width);
                SqlParameter p_OBJ_H = com.Parameters.AddWithValue("@OBJ_H", Size.Height);
                SqlParameter p_OBJ_Anchor = com.Parameters.AddWithValue("@OBJ_Anchor", MercatorConverter.StringConverter.FromAnchorStyles(Anchor));
                com.Parameters.AddWithValue("@OBJ_TabIndex", TabIndex);
                com.Parameters.AddWithValue("@OBJ_Parent", ParentName);
                SqlParameter p_Niveau = com.Parameters.AddWithValue("@Niveau", Niveau);
                SqlParameter p_Niveau2 = com.Parameters.AddWithValue("@Niveau2", Niveau2);
                // Dept and Dept2 are trimmed on save but not on load, so a value read as "A1  "
                // comes back as "A1" after a save and reload. Any comparison against the stored
                // value has to allow for the trimmed form.
                com.Parameters.AddWithValue("@Dept", Dept.Trim());
                SqlParameter p_Dept2 = com.Parameters.AddWithValue("@Dept2", Dept2.Trim());
                // Source is saved as it stands, with no trimming, because OnPaint draws it exactly
                // as held.
                SqlParameter p_Source = com.Parameters.AddWithValue("@Source", Source);
                com.Parameters.AddWithValue("@BackColor", MercatorConverter.StringConverter.FromColor(BackColor));
                SqlParameter p_ForeColor                    = com.Parameters.AddWithValue("@ForeColor", MercatorConverter.StringConverter.FromColor(ForeColor));
                SqlParameter p_Font                         = com.Parameters.AddWithValue("@PoliceCarac", MercatorConverter.StringConverter.FromFont(Font));
                // The parameter names must match the SQL that MovableStatic.DoSqlCommandSaveToCtl
                // attaches to this command. The load side reads the column "Multiline" while this
                // parameter is spelled "@MultiLine", so renaming either side has to keep that SQL
                // in step.
                SqlParameter p_Multiline                    = com.Parameters.AddWithValue("@MultiLine", Multiline);
                SqlParameter p_InputMask                    = com.Parameters.AddWithValue("@InputMask", InputMask);              
                SqlParameter p_ExecScript                   = com.Parameters.AddWithValue("@ExecScript", ExecScript);
                com.Parameters.AddWithValue("@StopFormulaireApresEnter", EnterStop);
                SqlParameter p_AfterDone                    = com.Parameters.AddWithValue("@AfterDone", AfterDone);
                SqlParameter p_Tag1                         = com.Parameters.AddWithValue("@OBJ_TAG", Tag1);
                com.Parameters.AddWithValue("@OBJ_TAG1", Tag2);

                // This method only fills in the parameters; the command text, the connection and
                // the execution all belong to DoSqlCommandSaveToCtl, and its result is returned
                // unchanged. Disposing the command on leaving the using block is safe because the
                // call has already finished by then.
                return MovableStatic.DoSqlCommandSaveToCtl(com);
            }
        }

        #region // explicit implementation //

		/// <summary>
		/// Everything below forwards the IControl surface to the inherited Control members, so the
		/// designer can treat every movable control through one interface. Each member must keep
		/// calling the base member rather than the interface member; otherwise it would recurse
		/// into itself.
		/// </summary>
		string IControl.AccessibleDefaultActionDescription
		{
			set
			{
				AccessibleDefaultActionDescription = value;
			}
			get
			{
				return AccessibleDefaultActionDescription;
			}
		}

		string IControl.AccessibleDescription
		{
			set
			{
				AccessibleDescription = value;
			}
			get
			{
				return AccessibleDescription;
			}
		}

		string IControl.AccessibleName
		{
			set
			{
				AccessibleName = value;
			}
			get
			{
				return AccessibleName;
			}
		}

		AccessibleRole IControl.AccessibleRole
		{
			set
			{
				AccessibleRole = value;
			}
			get
			{
				return AccessibleRole;
			}
		}

		int IControl.Bottom
		{
			get
			{
				return Bottom;
			}
		}

		/// <summary>
		/// Bounds is set-only through the interface; callers read position and size through
		/// Location and Size instead.
		/// </summary>
		Rectangle IControl.Bounds
		{
			set
			{
				Bounds = value;
			}
		}

		bool IControl.CanFocus
		{
			get
			{
				return CanFocus;
			}
		}

		bool IControl.CanSelect
		{
			get
			{
				return CanSelect;
			}
		}

		bool IControl.Capture
		{
			set
			{
				Capture = value;
			}
			get
			{
				return Capture;
			}
		}

		bool IControl.CausesValidation
		{
			set
			{
				CausesValidation = value;
			}
			get
			{
				return CausesValidation;
			}
		}

		Rectangle IControl.ClientRectangle
		{
			get
			{
				return ClientRectangle;
			}
		}

		Size IControl.ClientSize
		{
			set
			{
				ClientSize = value;
			}
			get
			{
				return ClientSize;
			}
		}

		string IControl.CompanyName
		{
			get
			{
				return CompanyName;
			}
		}

		bool IControl.ContainsFocus
		{
			get
			{
				return ContainsFocus;
			}
		}

		Control.ControlCollection IControl.Controls
		{
			get
			{
				return Controls;
			}
		}

		bool IControl.Created
		{
			get
			{
				return Created;
			}
		}

		bool IControl.IsDisposed
		{
			get
			{
				return IsDisposed;
			}
		}

		bool IControl.Disposing
		{
			get
			{
				return Disposing;
			}
		}

		bool IControl.Enabled
		{
			set
			{
				Enabled = value;
			}
			get
			{
				return Enabled;
			}
		}

		bool IControl.HasChildren
		{
			get
			{
				return HasChildren;
			}
		}

		int IControl.Height
		{
			set
			{
				Height = value;
			}
			get
			{
				return Height;
			}
		}

		bool IControl.IsHandleCreated
		{
			get
			{
				return IsHandleCreated;
			}
		}

		bool IControl.IsAccessible
		{
			set
			{
				IsAccessible = value;
			}
			get
			{
				return IsAccessible;
			}
		}

		bool IControl.IsMirrored
		{
			get
			{
				return IsMirrored;
			}
		}

		int IControl.Left
		{
			set
			{
				Left = value;
			}
			get
			{
				return Left;
			}
		}

		Point IControl.Location
		{
			set
			{
				Location = value;
			}
			get
			{
				return Location;
			}
		}

		Padding IControl.Margin
		{
			set
			{
				Margin = value;
			}
			get
			{
				return Margin;
			}
		}

		string IControl.Name
		{
			set
			{
				Name = value;
			}
			get
			{
				return Name;
			}
		}

		System.Windows.Forms.Control IControl.Parent
		{
			set
			{
				Parent = value;
			}
			get
			{
				return Parent;
			}
		}

		string IControl.ProductName
		{
			get
			{
				return ProductName;
			}
		}

		string IControl.ProductVersion
		{
			get
			{
				return ProductVersion;
			}
		}

		bool IControl.RecreatingHandle
		{
			get
			{
				return RecreatingHandle;
			}
		}

		Region IControl.Region
		{
			set
			{
				Region = value;
			}
			get
			{
				return Region;
			}
		}

		int IControl.Right
		{
			get
			{
				return Right;
			}
		}

		Size IControl.Size
		{
			set
			{
				Size = value;
			}
			get
			{
				return Size;
			}
		}

		int IControl.TabIndex
		{
			set
			{
				TabIndex = value;
			}
			get
			{
				return TabIndex;
			}
		}

		bool IControl.TabStop
		{
			set
			{
				TabStop = value;
			}
			get
			{
				return TabStop;
			}
		}

		object IControl.Tag
		{
			set
			{
				Tag = value;
			}
			get
			{
				return Tag;
			}
		}

		int IControl.Top
		{
			set
			{
				Top = value;
			}
			get
			{
				return Top;
			}
		}

		System.Windows.Forms.Control IControl.TopLevelControl
		{
			get
			{
				return TopLevelControl;
			}
		}

		bool IControl.UseWaitCursor
		{
			set
			{
				UseWaitCursor = value;
			}
			get
			{
				return UseWaitCursor;
			}
		}

		bool IControl.Visible
		{
			set
			{
				Visible = value;
			}
			get
			{
				return Visible;
			}
		}

		int IControl.Width
		{
			set
			{
				Width = value;
			}
			get
			{
				return Width;
			}
		}

		/// <summary>
		/// Retrieves the size of a rectangular area into which a control can be fitted.
		/// This is defined in the .NET Framework.
		/// </summary>

		Size IControl.PreferredSize
		{
			get
			{
				return PreferredSize;
			}
		}

		/// <summary>
		/// Gets or sets the padding within the control. This is defined in the .NET Framework.
		/// </summary>

		Padding IControl.Padding
		{
			set
			{
				Padding = value;
			}
			get
			{
				return Padding;
			}
		}

		/// <summary>
		/// Gets or sets the IME (Input Method Editor) mode of the control.
		/// This one is defined in the .NET Framework.
		/// </summary>
		ImeMode IControl.ImeMode
		{
			set
			{
				ImeMode = value;
			}
			get
			{
				return ImeMode;
			}
		}

		#region // all the methods //

		/// <summary>
		/// This resets any data bindings for the control.
		/// This is defined in the .NET Framework.
		/// </summary>
		void IControl.ResetBindings()
		{
			ResetBindings();
		}

		/// <summary>
		/// Executes the specified delegate asynchronously on the thread that the control's underlying handle was created on.
		/// This is defined in the .NET Framework.
		/// </summary>
		IAsyncResult IControl.BeginInvoke(Delegate method)
		{
			return BeginInvoke(method);
		}

		/// <summary>
		/// Brings the control to the front of the z-order.
		/// </summary>
		void IControl.BringToFront()
		{
			BringToFront();
		}

		/// <summary>
		/// Retrieves a value indicating whether the specified control is a child of the control.
		/// </summary>
		bool IControl.Contains(System.Windows.Forms.Control control)
		{
			return Contains(control);
		}

		/// <summary>
		/// Creates the Graphics object for the control. This is defined in the .NET Framework.
		/// </summary>
		Graphics IControl.CreateGraphics()
		{
			return CreateGraphics();
		}

		/// <summary>
		/// Forces the creation of the control, including the creation of the handle and any
		/// child controls. This is defined in the .NET Framework.
		/// </summary>
		void IControl.CreateControl()
		{
			CreateControl();
		}

		/// <summary>
		/// Begins a drag-and-drop operation. This is defined in the .NET Framework.
		/// </summary>
		DragDropEffects IControl.DoDragDrop(object data, DragDropEffects allowedEffects)
		{
			return DoDragDrop(data, allowedEffects);
		}

		/// <summary>
		/// Renders the control to the specified bitmap. This is defined in the .NET Framework.
		/// </summary>
		void IControl.DrawToBitmap(Bitmap bitmap, Rectangle targetBounds)
		{
			DrawToBitmap(bitmap, targetBounds);
		}

		/// <summary>
		/// Retrieves the form that the control is on. This is defined in the .NET Framework.
		/// </summary>
		Form IControl.FindForm()
		{
			return FindForm();
		}

		/// <summary>
		/// Sets input focus to the control. This is defined in the .NET Framework.
		/// </summary>
		bool IControl.Focus()
		{
			return Focus();
		}

		/// <summary>
		/// Gets the child control at the specified coordinates.
		/// This is defined in the .NET Framework.
		/// </summary>
		System.Windows.Forms.Control IControl.GetChildAtPoint(Point pt, GetChildAtPointSkip skip)
		{
			return GetChildAtPoint(pt, skip);
		}

		/// <summary>
		/// This overload lets the base GetChildAtPoint apply its own default skip behaviour.
		/// </summary>
		System.Windows.Forms.Control IControl.GetChildAtPoint(Point pt)
		{
			return GetChildAtPoint(pt);
		}

		/// <summary>
		/// Returns the next container control up the control's chain of parent controls.
		/// This is defined in the .NET Framework.
		/// </summary>
		IContainerControl IControl.GetContainerControl()
		{
			return GetContainerControl();
		}

		/// <summary>
		/// Retrieves the next control forward or back in the tab order of child controls.
		/// This is defined in the .NET Framework.
		/// </summary>
		System.Windows.Forms.Control IControl.GetNextControl(System.Windows.Forms.Control ctl, bool forward)
		{
			return GetNextControl(ctl, forward);
		}

		/// <summary>
		/// Conceals the control from the user. This is defined in the .NET Framework.
		/// </summary>
		void IControl.Hide()
		{
			Hide();
		}

		/// <summary>
		/// Invalidates the control so that it is redrawn. This is defined in the .NET Framework.
		/// </summary>
		void IControl.Invalidate(Region region)
		{
			Invalidate(region);
		}

		/// <summary>
		/// Invalidates the control so that it is redrawn. This is defined in the .NET Framework.
		/// </summary>
		void IControl.Invalidate(Region region, bool invalidateChildren)
		{
			Invalidate(region, invalidateChildren);
		}

		/// <summary>
		/// Invalidates the control so that it is redrawn. This is defined in the .NET Framework.
		/// </summary>
		void IControl.Invalidate()
		{
			Invalidate();
		}

		/// <summary>
		/// Invalidates the control so that it is redrawn. This is defined in the .NET Framework.
		/// </summary>
		void IControl.Invalidate(bool invalidateChildren)
		{
			Invalidate(invalidateChildren);
		}

		/// <summary>
		/// Invalidates the control so that it is redrawn. This is defined in the .NET Framework.
		/// </summary>
		void IControl.Invalidate(Rectangle rect)
		{
			Invalidate(rect);

		}

		/// <summary>
		/// Invalidates the control so that it is redrawn. This is defined in the .NET Framework.
		/// </summary>
		void IControl.Invalidate(Rectangle rect, bool invalidateChildren)
		{
			Invalidate(rect, invalidateChildren);
		}

		/// <summary>
		/// Executes the specified delegate on the thread that the control's underlying handle was created on.
		/// This is defined in the .NET Framework.
		/// </summary>
		object IControl.Invoke(Delegate method)
		{
			return Invoke(method);
		}

		/// <summary>
		/// Forces the control to apply layout logic to all its child controls, if any.
		/// This is defined in the .NET Framework.
		/// </summary>
		void IControl.PerformLayout()
		{
			PerformLayout();
		}

		/// <summary>
		/// Forces the control to apply layout logic to all its child controls, if any.
		/// This is defined in the .NET Framework.
		/// </summary>
		void IControl.PerformLayout(System.Windows.Forms.Control control, string affectedProperty)
		{
			PerformLayout(control, affectedProperty);
		}

		/// <summary>
		/// Converts the specified screen coordinates to client coordinates; that is, coordinates relative to
		/// the upper-left corner of the control. This is defined in the .NET Framework.
		/// </summary>
		Point IControl.PointToClient(Point point)
		{
			return PointToClient(point);
		}

		/// <summary>
		/// Converts the specified client coordinates to screen coordinates; that is, coordinates that are relative 
		/// to the upper-left corner of the screen. This is defined in the .NET Framework.
		/// </summary>
		Point IControl.PointToScreen(Point point)
		{
			return PointToScreen(point);
		}

		/// <summary>
		/// Converts the specified screen coordinate bounding rectangle to client coordinates; that is, a bounding
		/// rectangle relative to the upper-left corner of the control. This is defined in the .NET Framework.
		/// </summary>
		Rectangle IControl.RectangleToClient(Rectangle rect)
		{
			return RectangleToClient(rect);
		}

		/// <summary>
		/// Converts the specified client coordinate bounding rectangle to screen coordinates; that is, a bounding
		/// rectangle relative to the upper-left corner of the screen. This is defined in the .NET Framework.
		/// </summary>
		Rectangle IControl.RectangleToScreen(Rectangle rect)
		{
			return RectangleToScreen(rect);
		}

		/// <summary>
		/// Resumes usual layout logic. This is defined in the .NET Framework.
		/// </summary>
		void IControl.ResumeLayout()
		{
			ResumeLayout();
		}

		/// <summary>
		/// Resumes usual layout logic, optionally forcing an immediate layout of pending layout requests.
		/// This is defined in the .NET Framework.
		/// </summary>
		void IControl.ResumeLayout(bool performLayout)
		{
			ResumeLayout(performLayout);
		}

		/// <summary>
		/// Scales the control and any child controls by the specified scaling factor.
		/// This is defined in the .NET Framework.
		/// </summary>
		void IControl.Scale(SizeF factor)
		{
			Scale(factor);
		}

		/// <summary>
		/// Activates the control. This is defined in the .NET Framework.
		/// </summary>
		void IControl.Select()
		{
			Select();
		}

		/// <summary>
		/// Selects the next available control and makes it the active control.
		/// This is defined in the .NET Framework.
		/// </summary>
		bool IControl.SelectNextControl(System.Windows.Forms.Control ctl, bool forward, bool nested, bool wrap, bool verify)
		{
			return SelectNextControl(ctl, forward, nested, wrap, verify);
		}

		/// <summary>
		/// Sends the control to the back of the z-order. This is defined in the .NET Framework.
		/// </summary>
		void IControl.SendToBack()
		{
			SendToBack();
		}

		/// <summary>
		/// Sets the bounds of the control to the specified location and size.
		/// This is defined in the .NET Framework.
		/// </summary>
		void IControl.SetBounds(int x, int y, int width, int height)
		{
			SetBounds(x, y, width, height);
		}

		/// <summary>
		/// Sets the bounds, but only for the told dimensions. Otherwise will use the old ones.
		/// This is defined in the .NET Framework.
		/// </summary>
		void IControl.SetBounds(int x, int y, int width, int height, BoundsSpecified specified)
		{
			SetBounds(x, y, width, height, specified);
		}

		/// <summary>
		/// Displays the control to the user. This is defined in the .NET Framework.
		/// </summary>
		void IControl.Show()
		{
			Show();
		}

		/// <summary>
		/// Temporarily suspends the layout logic for the control, until ResumeLayout().
		/// This is defined in the .NET Framework.
		/// </summary>
		void IControl.SuspendLayout()
		{
			SuspendLayout();
		}

		/// <summary>
		/// Causes the control to redraw the invalidated regions within its client area.
		/// This is defined in the .NET Framework.
		/// </summary>
		void IControl.Update()
		{
			Update();
		}

		/// <summary>
		/// Resets the ImeMode property to its default value.
		/// This is defined in the .NET Framework.
		/// </summary>
		void IControl.ResetImeMode()
		{
			ResetImeMode();
		}

		#endregion // all the methods //

		#region // all the events //

		/// <summary>
		/// Raised when the value of the AutoSize property changes. This is defined in the .NET Framework.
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

		/// <summary>
		/// Raised when the value of the BackColor property changes.
		/// This is defined in the .NET Framework.
		/// </summary>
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

		/// <summary>
		/// Raised when the value of the BackgroundImage property changes.
		/// This is defined in the .NET Framework.
		/// </summary>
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

		/// <summary>
		/// Raised when the value of the BackgroundImageLayout property changes.
		/// This is defined in the .NET Framework.
		/// </summary>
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

		/// <summary>
		/// Occurs when the control has changed its binding context. This is defined in the .NET Framework.
		/// </summary>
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

		/// <summary>
		/// Raised when the value of the CausesValidation property changes.
		/// This is defined in the .NET Framework.
		/// </summary>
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

		/// <summary>
		/// Raised when the value of the ClientSize property changes.
		/// This is defined in the .NET Framework.
		/// </summary>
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

		/// <summary>
		/// Raised when the value of the ContextMenu property changes.
		/// This is defined in the .NET Framework.
		/// </summary>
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

		/// <summary>
		/// This forwards ContextMenuStripChanged the same way as ContextMenuChanged above.
		/// </summary>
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

		/// <summary>
		/// Raised when the value of the Cursor property changes. This is defined in the .NET Framework.
		/// </summary>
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

		/// <summary>
		/// Raised when the value of the Dock property changes. This is defined in the .NET Framework.
		/// </summary>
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

		/// <summary>
		/// Raised when the value of the Enabled property changes.
		/// This is defined in the .NET Framework.
		/// </summary>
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

		/// <summary>
		/// Raised when the value of the Font property changes.
		/// This is defined in the .NET Framework.
		/// </summary>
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

		/// <summary>
		/// Raised when the value of the ForeColor property changes.
		/// This is defined in the .NET Framework.
		/// </summary>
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

		/// <summary>
		/// Raised when the value of the Location property changes.
		/// This is defined in the .NET Framework.
		/// </summary>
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

		/// <summary>
		/// Raised when the value of the Margin property changes.
		/// This is defined in the .NET Framework.
		/// </summary>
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

		/// <summary>
		/// Raised when the value of the Region property changes.
		/// This is defined in the .NET Framework.
		/// </summary>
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

		/// <summary>
		/// Raised when the value of the RightToLeft property has changed.
		/// This is defined in the .NET Framework.
		/// </summary>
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

		/// <summary>
		/// Raised when the control is resized.
		/// This is defined in the .NET Framework.
		/// </summary>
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

		/// <summary>
		/// Raised when the value of the TabIndex property changes.
		/// This is defined in the .NET Framework.
		/// </summary>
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

		/// <summary>
		/// Raised when the value of the TabStop property changes.
		/// This is defined in the .NET Framework.
		/// </summary>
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
		/// Raised when the value of the Text property changes.
		/// This is defined in the .NET Framework.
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

		/// <summary>
		/// Raised when the value of the Visible property changes.
		/// This is defined in the .NET Framework.
		/// </summary>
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
		/// <summary>
		/// Occurs when the control is clicked. This is defined in the .NET Framework.
		/// </summary>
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

		/// <summary>
		/// ControlAdded and ControlRemoved fire only if children are added; this placeholder adds
		/// none of its own.
		/// </summary>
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

		/// <summary>
		/// The drag events are forwarded even though AllowDrop is false, so handlers attached here
		/// receive no drops unless AllowDrop is switched on later.
		/// </summary>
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

		#endregion // all the events //

		#endregion // explicit implementation //
	}
}
