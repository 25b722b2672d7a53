/*
 * Wraps the Depots control from MercatorApi so it can be data-bound by name and driven through the
 * IControl interface. A caller sets Source (the data member or column to bind) and BindedProperty
 * (the control property that receives it, "Value" by default), then calls one of the CreateBinding
 * overloads with a BindingSource or a DataTable. ClearBinding undoes that and disables the
 * control. The two string fields are the only state this class adds, and the binding methods read
 * them at call time, so changing Source or BindedProperty after binding has no effect until
 * ClearBinding and CreateBinding run again. Every IControl member is implemented explicitly and
 * forwards to the inherited member of the same name.
 */
namespace RennoRio._BaseClasses
{
    using System;
    using System.Data;
    using System.Drawing;
    using System.Drawing.Design;
    using System.ComponentModel;
    using System.Windows.Forms;
    using System.Windows.Forms.Design;
    using MercatorApi;
    using RennoRio.Interfaces;
    /// <summary>
    /// ToolboxItem(false) keeps this class out of the designer toolbox. The class takes its visual
    /// behaviour from Depots and adds only the binding plumbing and the IControl forwarding below.
    /// </summary>
    [DesignerCategory(""), ToolboxItem(false)]
    public class BindableDepotBox : Depots, IBindableControl, IControl
    {
        // Methods
        public BindableDepotBox()
        {
        }



        // Properties
        [Description("Mercator : field in the bounded DataTable"), DefaultValue(""), Category("Data")]
		public string Source 
        {
			// Plain pass-through to the backing field. Nothing here re-binds, so a new Source is
			// used only by the next CreateBinding call.
			get {
                return this.source;
			}
			// Accepts any value without checking. The CreateBinding overloads pass it through
			// Api.IsNull and bind only when that result is not an empty string.
			set {
                this.source = value;
			}
		}


		/// <summary>
		/// Names the property of this control that the binding targets, passed as the first
		/// argument of DataBindings.Add. It must be a real bindable property of the control, or Add
		/// throws when CreateBinding runs.
		/// </summary>
		[Category("Data"), Description("Mercator : binded property of this control"), DefaultValue("Value")]
		public string BindedProperty 
        {
		    get 
            {
			    return this.propertyName;
		    }
		    // Changing this after CreateBinding leaves the old binding in place. It also changes
		    // which branch ClearBinding takes, because ClearBinding compares this field with
		    // "Value".
		    set 
            {
			    this.propertyName = value;
		    }
	    }



        // Fields
        private string source = "";
        /// <summary>
        /// Both initial values match the DefaultValue attributes on Source and BindedProperty,
        /// which the designer uses to decide whether to write a property into generated code. Keep
        /// each pair in step, or the designer will serialize or omit values wrongly.
        /// </summary>
        private string propertyName = "Value";

        // IBindableControl Members
        public void CreateBinding(BindingSource bindingSource)
        {
            // Binds only when Api.IsNull(source) yields something other than an empty string.
            // Otherwise nothing is bound and Enabled keeps its current value, so a box left
            // disabled by ClearBinding stays disabled.
            if ((Api.IsNull(this.source)) != "") {
			      // formattingEnabled is false, so values pass through without format or parse
			      // conversion. OnPropertyChanged pushes each change of the bound property to the
			      // data source at once rather than on validation. WinForms rejects a second
			      // binding to the same property, so call ClearBinding before binding again.
			      this.DataBindings.Add( this.propertyName,  bindingSource,  this.source , false , DataSourceUpdateMode.OnPropertyChanged);
			      // Enabled is set only after Add returns, so an exception from Add leaves the
			      // enabled state as it was.
			      this.Enabled = true;
		      }
        }

        /// <summary>
        /// Same steps as the BindingSource overload, but binds straight to a DataTable. Source then
        /// names a column of that table, and current-row tracking comes from the form's
        /// BindingContext for the table rather than from a BindingSource the caller holds.
        /// </summary>
        public void CreateBinding(DataTable dt)
        {
		      if ((Api.IsNull(this.source)) != "") {
			      // With OnPropertyChanged, each change of the bound property is written into the
			      // table's current row immediately.
			      this.DataBindings.Add( this.propertyName,  dt,  this.source , false , DataSourceUpdateMode.OnPropertyChanged);
			      this.Enabled = true;
		      }
        }

        /// <summary>
        /// Reverses CreateBinding: removes every binding on the control, not only the one
        /// CreateBinding added, then blanks the value and disables the box.
        /// </summary>
        public void ClearBinding()
        {
            this.DataBindings.Clear();
		      // The value is reset only when the default "Value" property was bound. For any other
		      // BindedProperty, the last bound value stays visible while the control is disabled.
		      // Bindings are cleared first because, with an OnPropertyChanged binding still
		      // attached, blanking Value could be pushed back into the current row.
		      if ( this.propertyName == "Value") {
				      Value = "";
		      }
		      // Stays disabled until a later CreateBinding call actually adds a binding.
		      this.Enabled = false;
        }

        // IControl Members
        string IControl.AccessibleDefaultActionDescription { get { return base.AccessibleDefaultActionDescription; } set { base.AccessibleDefaultActionDescription = value; } }
        /// <summary>
        /// Each IControl member is an explicit implementation, so it is reachable only through an
        /// IControl reference, and its simple name cannot call back into itself. Each one just
        /// calls the inherited member and adds no logic of its own.
        /// </summary>
        string IControl.AccessibleDescription { get { return base.AccessibleDescription; } set { base.AccessibleDescription = value; } }
        string IControl.AccessibleName { get { return base.AccessibleName; } set { base.AccessibleName = value; } }
        AccessibleRole IControl.AccessibleRole { get { return base.AccessibleRole; } set { base.AccessibleRole = value; } }
        /// <summary>
        /// Getter-only members forward reads only. Position and size changes go through Top, Left,
        /// Location, Size or SetBounds.
        /// </summary>
        int IControl.Bottom { get { return base.Bottom; } }
        /// <summary>
        /// Bounds is set-only through IControl. Callers that need the current rectangle must read
        /// Location and Size, or ClientRectangle for the inner area.
        /// </summary>
        Rectangle IControl.Bounds { set { base.Bounds = value; } }
        bool IControl.CanFocus { get { return base.CanFocus; } }
        bool IControl.CanSelect { get { return base.CanSelect; } }
        bool IControl.Capture { get { return base.Capture; } set { base.Capture = value; } }
        bool IControl.CausesValidation { get { return base.CausesValidation; } set { base.CausesValidation = value; } }
        Rectangle IControl.ClientRectangle { get { return base.ClientRectangle; } }
        Size IControl.ClientSize { get { return base.ClientSize; } set { base.ClientSize = value; } }
        string IControl.CompanyName { get { return base.CompanyName; } }
        bool IControl.ContainsFocus { get { return base.ContainsFocus; } }
        /// <summary>
        /// Returns the live child collection, so adding or removing through it changes this control
        /// directly.
        /// </summary>
        Control.ControlCollection IControl.Controls { get { return base.Controls; } }
        bool IControl.Created { get { return base.Created; } }
        bool IControl.IsDisposed { get { return base.IsDisposed; } }
        bool IControl.Disposing { get { return base.Disposing; } }
        /// <summary>
        /// This is the same inherited Enabled property that CreateBinding and ClearBinding set.
        /// External code toggling it through IControl can therefore override the state those
        /// methods chose.
        /// </summary>
        bool IControl.Enabled { get { return base.Enabled; } set { base.Enabled = value; } }
        bool IControl.HasChildren { get { return base.HasChildren; } }
        int IControl.Height { get { return base.Height; } set { base.Height = value; } }
        bool IControl.IsHandleCreated { get { return base.IsHandleCreated; } }
        bool IControl.IsAccessible { get { return base.IsAccessible; } set { base.IsAccessible = value; } }
        bool IControl.IsMirrored { get { return base.IsMirrored; } }
        int IControl.Left { get { return base.Left; } set { base.Left = value; } }
        Point IControl.Location { get { return base.Location; } set { base.Location = value; } }
        Padding IControl.Margin { get { return base.Margin; } set { base.Margin = value; } }
        string IControl.Name { get { return base.Name; } set { base.Name = value; } }
        Control IControl.Parent { get { return base.Parent; } set { base.Parent = value; } }
        string IControl.ProductName { get { return base.ProductName; } }
        string IControl.ProductVersion { get { return base.ProductVersion; } }
        bool IControl.RecreatingHandle { get { return base.RecreatingHandle; } }
        Region IControl.Region { get { return base.Region; } set { base.Region = value; } }
        int IControl.Right { get { return base.Right; } }
        Size IControl.Size { get { return base.Size; } set { base.Size = value; } }
        int IControl.TabIndex { get { return base.TabIndex; } set { base.TabIndex = value; } }
        bool IControl.TabStop { get { return base.TabStop; } set { base.TabStop = value; } }
        object IControl.Tag { get { return base.Tag; } set { base.Tag = value; } }
        int IControl.Top { get { return base.Top; } set { base.Top = value; } }
        Control IControl.TopLevelControl { get { return base.TopLevelControl; } }
        bool IControl.UseWaitCursor { get { return base.UseWaitCursor; } set { base.UseWaitCursor = value; } }
        bool IControl.Visible { get { return base.Visible; } set { base.Visible = value; } }
        int IControl.Width { get { return base.Width; } set { base.Width = value; } }
        Size IControl.PreferredSize { get { return base.PreferredSize; } }
        Padding IControl.Padding { get { return base.Padding; } set { base.Padding = value; } }
        ImeMode IControl.ImeMode { get { return base.ImeMode; } set { base.ImeMode = value; } }
        void IControl.ResetBindings() { base.ResetBindings(); }
        /// <summary>
        /// BeginInvoke and Invoke marshal the delegate onto the thread that owns the control's
        /// handle. WinForms controls should only be touched from that thread, so these are how
        /// worker threads reach any other member here, and the handle must already exist for them
        /// to work.
        /// </summary>
        IAsyncResult IControl.BeginInvoke(Delegate method) { return base.BeginInvoke(method); }
        void IControl.BringToFront() { base.BringToFront(); }
        /// <summary>
        /// Returns true when ctl is a descendant at any depth, not only a direct child.
        /// </summary>
        bool IControl.Contains(Control ctl) { return base.Contains(ctl); }
        /// <summary>
        /// The returned Graphics belongs to the caller, who must dispose it.
        /// </summary>
        Graphics IControl.CreateGraphics() { return base.CreateGraphics(); }
        void IControl.CreateControl() { base.CreateControl(); }
        DragDropEffects IControl.DoDragDrop(object data, DragDropEffects allowedEffects) { return base.DoDragDrop(data, allowedEffects); }
        void IControl.DrawToBitmap(Bitmap bitmap, Rectangle targetBounds) { base.DrawToBitmap(bitmap, targetBounds); }
        Form IControl.FindForm() { return base.FindForm(); }
        /// <summary>
        /// Returns false when the control cannot take focus, for example while it is disabled after
        /// ClearBinding.
        /// </summary>
        bool IControl.Focus() { return base.Focus(); }
        Control IControl.GetChildAtPoint(Point pt, GetChildAtPointSkip skipValue) { return base.GetChildAtPoint(pt, skipValue); }
        Control IControl.GetChildAtPoint(Point pt) { return base.GetChildAtPoint(pt); }
        IContainerControl IControl.GetContainerControl() { return base.GetContainerControl(); }
        Control IControl.GetNextControl(Control ctl, bool forward) { return base.GetNextControl(ctl, forward); }
        void IControl.Hide() { base.Hide(); }
        void IControl.Invalidate(Region region) { base.Invalidate(region); }
        void IControl.Invalidate(Region region, bool invalidateChildren) { base.Invalidate(region, invalidateChildren); }
        void IControl.Invalidate() { base.Invalidate(); }
        void IControl.Invalidate(bool invalidateChildren) { base.Invalidate(invalidateChildren); }
        void IControl.Invalidate(Rectangle rc) { base.Invalidate(rc); }
        void IControl.Invalidate(Rectangle rc, bool invalidateChildren) { base.Invalidate(rc, invalidateChildren); }
        object IControl.Invoke(Delegate method) { return base.Invoke(method); }
        void IControl.PerformLayout() { base.PerformLayout(); }
        void IControl.PerformLayout(Control affectedControl, string affectedProperty) { base.PerformLayout(affectedControl, affectedProperty); }
        Point IControl.PointToClient(Point p) { return base.PointToClient(p); }
        Point IControl.PointToScreen(Point p) { return base.PointToScreen(p); }
        Rectangle IControl.RectangleToClient(Rectangle r) { return base.RectangleToClient(r); }
        Rectangle IControl.RectangleToScreen(Rectangle r) { return base.RectangleToScreen(r); }
        /// <summary>
        /// Each SuspendLayout must be paired with a ResumeLayout. Suspensions nest, so layout stays
        /// suspended until every one has been resumed.
        /// </summary>
        void IControl.ResumeLayout() { base.ResumeLayout(); }
        void IControl.ResumeLayout(bool performLayout) { base.ResumeLayout(performLayout); }
        /// <summary>
        /// Scales location and size by the factor, together with the children. For example, a
        /// 100x20 box scaled by (1.5, 2) becomes 150x40.
        /// </summary>
        void IControl.Scale(SizeF factor) { base.Scale(factor); }
        void IControl.Select() { base.Select(); }
        bool IControl.SelectNextControl(Control ctl, bool forward, bool tabStopOnly, bool nested, bool wrap) { return base.SelectNextControl(ctl, forward, tabStopOnly, nested, wrap); }
        void IControl.SendToBack() { base.SendToBack(); }
        /// <summary>
        /// This overload sets all four bounds. The BoundsSpecified overload below applies only the
        /// named parts: with BoundsSpecified.Width, only the width changes, and x, y and height
        /// keep their current values.
        /// </summary>
        void IControl.SetBounds(int x, int y, int width, int height) { base.SetBounds(x, y, width, height); }
        void IControl.SetBounds(int x, int y, int width, int height, BoundsSpecified specified) { base.SetBounds(x, y, width, height, specified); }
        void IControl.Show() { base.Show(); }
        void IControl.SuspendLayout() { base.SuspendLayout(); }
        void IControl.Update() { base.Update(); }
        void IControl.ResetImeMode() { base.ResetImeMode(); }
        /// <summary>
        /// AutoSizeChanged and TextChanged use the simple event name rather than base. This class
        /// declares neither event, so the name binds to the same inherited event and behaves like
        /// the other forwarders.
        /// </summary>
        event EventHandler    IControl.AutoSizeChanged         { add { AutoSizeChanged += value; } remove { AutoSizeChanged -= value; } }
        event EventHandler    IControl.BackColorChanged        { add { base.BackColorChanged += value;        } remove { base.BackColorChanged -= value;        } }
        event EventHandler    IControl.BackgroundImageChanged  { add { base.BackgroundImageChanged += value;  } remove { base.BackgroundImageChanged -= value;  } }
        event EventHandler    IControl.BackgroundImageLayoutChanged { add { base.BackgroundImageLayoutChanged += value; } remove { base.BackgroundImageLayoutChanged -= value; } }
        event EventHandler    IControl.BindingContextChanged   { add { base.BindingContextChanged += value;   } remove { base.BindingContextChanged -= value;   } }
        event EventHandler    IControl.CausesValidationChanged { add { base.CausesValidationChanged += value; } remove { base.CausesValidationChanged -= value; } }
        event EventHandler    IControl.ClientSizeChanged       { add { base.ClientSizeChanged += value;       } remove { base.ClientSizeChanged -= value;       } }
        event EventHandler    IControl.ContextMenuChanged      { add { base.ContextMenuChanged += value;      } remove { base.ContextMenuChanged -= value;      } }
        event EventHandler    IControl.ContextMenuStripChanged { add { base.ContextMenuStripChanged += value; } remove { base.ContextMenuStripChanged -= value; } }
        event EventHandler    IControl.CursorChanged           { add { base.CursorChanged += value;           } remove { base.CursorChanged -= value;           } }
        event EventHandler    IControl.DockChanged             { add { base.DockChanged += value;             } remove { base.DockChanged -= value;             } }
        event EventHandler    IControl.EnabledChanged          { add { base.EnabledChanged += value;          } remove { base.EnabledChanged -= value;          } }
        event EventHandler    IControl.FontChanged             { add { base.FontChanged += value;             } remove { base.FontChanged -= value;             } }
        event EventHandler    IControl.ForeColorChanged        { add { base.ForeColorChanged += value;        } remove { base.ForeColorChanged -= value;        } }
        event EventHandler    IControl.LocationChanged         { add { base.LocationChanged += value;         } remove { base.LocationChanged -= value;         } }
        event EventHandler    IControl.MarginChanged           { add { base.MarginChanged += value;           } remove { base.MarginChanged -= value;           } }
        event EventHandler    IControl.RegionChanged           { add { base.RegionChanged += value;           } remove { base.RegionChanged -= value;           } }
        event EventHandler    IControl.RightToLeftChanged      { add { base.RightToLeftChanged += value;      } remove { base.RightToLeftChanged -= value;      } }
        event EventHandler    IControl.SizeChanged             { add { base.SizeChanged += value;             } remove { base.SizeChanged -= value;             } }
        event EventHandler    IControl.TabIndexChanged         { add { base.TabIndexChanged += value;         } remove { base.TabIndexChanged -= value;         } }
        event EventHandler    IControl.TabStopChanged          { add { base.TabStopChanged += value;          } remove { base.TabStopChanged -= value;          } }
        /// <summary>
        /// Same simple-name forwarding as AutoSizeChanged, so it resolves to the inherited
        /// TextChanged.
        /// </summary>
        event EventHandler    IControl.TextChanged             { add { TextChanged += value;             } remove { TextChanged -= value;             } }
        event EventHandler    IControl.VisibleChanged          { add { base.VisibleChanged += value;          } remove { base.VisibleChanged -= value;          } }
        event EventHandler    IControl.Click                   { add { base.Click += value;                   } remove { base.Click -= value;                   } }
        /// <summary>
        /// ControlAdded and ControlRemoved report changes to the child collection that
        /// IControl.Controls returns.
        /// </summary>
        event ControlEventHandler IControl.ControlAdded            { add { base.ControlAdded += value;            } remove { base.ControlAdded -= value;            } }
        event ControlEventHandler IControl.ControlRemoved          { add { base.ControlRemoved += value;          } remove { base.ControlRemoved -= value;          } }
        event DragEventHandler    IControl.DragDrop                { add { base.DragDrop += value;                } remove { base.DragDrop -= value;                } }
        event DragEventHandler    IControl.DragEnter               { add { base.DragEnter += value;               } remove { base.DragEnter -= value;               } }
        event DragEventHandler    IControl.DragOver                { add { base.DragOver += value;                } remove { base.DragOver -= value;                } }
        event EventHandler    IControl.DragLeave               { add { base.DragLeave += value;               } remove { base.DragLeave -= value;               } }
        event GiveFeedbackEventHandler IControl.GiveFeedback       { add { base.GiveFeedback += value;            } remove { base.GiveFeedback -= value;            } }
        /// <summary>
        /// Invoke and BeginInvoke can run only after HandleCreated has fired. When the handle is
        /// recreated, HandleDestroyed and HandleCreated fire again, and RecreatingHandle is true in
        /// between.
        /// </summary>
        event EventHandler    IControl.HandleCreated           { add { base.HandleCreated += value;           } remove { base.HandleCreated -= value;           } }
        event EventHandler    IControl.HandleDestroyed         { add { base.HandleDestroyed += value;         } remove { base.HandleDestroyed -= value;         } }
        event HelpEventHandler     IControl.HelpRequested          { add { base.HelpRequested += value;           } remove { base.HelpRequested -= value;           } }
        event InvalidateEventHandler IControl.Invalidated          { add { base.Invalidated += value;             } remove { base.Invalidated -= value;             } }
        event EventHandler    IControl.PaddingChanged          { add { base.PaddingChanged += value;          } remove { base.PaddingChanged -= value;          } }
        event PaintEventHandler    IControl.Paint                  { add { base.Paint += value;                   } remove { base.Paint -= value;                   } }
        event QueryContinueDragEventHandler IControl.QueryContinueDrag { add { base.QueryContinueDrag += value;        } remove { base.QueryContinueDrag -= value;        } }
        event QueryAccessibilityHelpEventHandler IControl.QueryAccessibilityHelp { add { base.QueryAccessibilityHelp += value; } remove { base.QueryAccessibilityHelp -= value; } }
        event EventHandler    IControl.DoubleClick             { add { base.DoubleClick += value;             } remove { base.DoubleClick -= value;             } }
        event EventHandler    IControl.Enter                   { add { base.Enter += value;                   } remove { base.Enter -= value;                   } }
        event EventHandler    IControl.GotFocus                { add { base.GotFocus += value;                } remove { base.GotFocus -= value;                } }
        event KeyEventHandler      IControl.KeyDown                { add { base.KeyDown += value;                 } remove { base.KeyDown -= value;                 } }
        event KeyPressEventHandler IControl.KeyPress               { add { base.KeyPress += value;                } remove { base.KeyPress -= value;                } }
        event KeyEventHandler      IControl.KeyUp                  { add { base.KeyUp += value;                   } remove { base.KeyUp -= value;                   } }
        event LayoutEventHandler   IControl.Layout                 { add { base.Layout += value;                  } remove { base.Layout -= value;                  } }
        event EventHandler    IControl.Leave                   { add { base.Leave += value;                   } remove { base.Leave -= value;                   } }
        event EventHandler    IControl.LostFocus               { add { base.LostFocus += value;               } remove { base.LostFocus -= value;               } }
        event MouseEventHandler    IControl.MouseClick             { add { base.MouseClick += value;              } remove { base.MouseClick -= value;              } }
        event MouseEventHandler    IControl.MouseDoubleClick       { add { base.MouseDoubleClick += value;        } remove { base.MouseDoubleClick -= value;        } }
        event EventHandler    IControl.MouseCaptureChanged     { add { base.MouseCaptureChanged += value;     } remove { base.MouseCaptureChanged -= value;     } }
        event MouseEventHandler    IControl.MouseDown              { add { base.MouseDown += value;               } remove { base.MouseDown -= value;               } }
        event EventHandler    IControl.MouseEnter              { add { base.MouseEnter += value;              } remove { base.MouseEnter -= value;              } }
        event EventHandler    IControl.MouseLeave              { add { base.MouseLeave += value;              } remove { base.MouseLeave -= value;              } }
        event EventHandler    IControl.MouseHover              { add { base.MouseHover += value;              } remove { base.MouseHover -= value;              } }
        event MouseEventHandler    IControl.MouseMove              { add { base.MouseMove += value;               } remove { base.MouseMove -= value;               } }
        event MouseEventHandler    IControl.MouseUp                { add { base.MouseUp += value;                 } remove { base.MouseUp -= value;                 } }
        event MouseEventHandler    IControl.MouseWheel             { add { base.MouseWheel += value;              } remove { base.MouseWheel -= value;              } }
        event EventHandler    IControl.Move                    { add { base.Move += value;                    } remove { base.Move -= value;                    } }
        event EventHandler    IControl.Resize                  { add { base.Resize += value;                  } remove { base.Resize -= value;                  } }
        event UICuesEventHandler   IControl.ChangeUICues           { add { base.ChangeUICues += value;            } remove { base.ChangeUICues -= value;            } }
        event EventHandler    IControl.StyleChanged            { add { base.StyleChanged += value;            } remove { base.StyleChanged -= value;            } }
        event EventHandler    IControl.SystemColorsChanged     { add { base.SystemColorsChanged += value;     } remove { base.SystemColorsChanged -= value;     } }
        /// <summary>
        /// Validating handlers can set Cancel to keep focus here. With OnPropertyChanged the data
        /// source has already been written before validation, so cancelling does not undo the
        /// pushed value.
        /// </summary>
        event System.ComponentModel.CancelEventHandler IControl.Validating { add { base.Validating += value; } remove { base.Validating -= value; } }
        event EventHandler    IControl.Validated               { add { base.Validated += value;               } remove { base.Validated -= value;               } }
        event EventHandler    IControl.ParentChanged           { add { base.ParentChanged += value;           } remove { base.ParentChanged -= value;           } }
        /// <summary>
        /// ImeModeChanged is the last forwarder. Any member later added to IControl needs a
        /// matching explicit forwarder here, or this class stops compiling.
        /// </summary>
        event EventHandler    IControl.ImeModeChanged          { add { base.ImeModeChanged += value;          } remove { base.ImeModeChanged -= value;          } }
    }
}
