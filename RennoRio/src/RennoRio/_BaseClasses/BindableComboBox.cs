/*
 * Extends a combo box base so it can be tied to one named column of a BindingSource or DataTable,
 * and later untied. The column name (Source) and the control property to bind (BindedProperty) are
 * kept as plain strings that are read only when CreateBinding or ClearBinding runs, so they must
 * be set before binding. CreateBinding adds one WinForms binding and enables the control.
 * ClearBinding drops every binding, resets the shown value according to the bound property name
 * and disables the control, so the pair switches Enabled together with the binding. The rest of
 * the class forwards inherited Control members and events through Interfaces.IControl.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using MercatorApi;
using RennoRio.Interfaces;
using Dialogs2;

namespace RennoRio._BaseClasses
{
    /// <summary>
    /// Control « Liable » capable de manipuler des données extérieures sous la forme d'un DataTable
    /// </summary>
    [DesignerCategory("")]
    [ToolboxItem(false)]
    public class BindableComboBox : ComboBoxExReadOnly, IBindableControl, Interfaces.IControl
    {
        #region Fields

        // Field ayant pour but de contenir le nom du champ auquel le contrôle est lié
        private string __source = "";

        // Field ayant pour but de contenir le nom du field que l'on souhaite binder
        private string __bindedProperty = StringTable.StringPool.GetString(1360184);

        #endregion


        #region Constructeur

        /// <summary>
        /// Constructeur par défaut du contrôle « Liable ». Ne sert pas à grand chose mais son existence est nécessaire pour le bon fonctionnement du designer.
        /// </summary>
        public BindableComboBox()
        {

        }


        #endregion
        #region Propriétés

        /// <summary>
        /// Nom du field auquel ce contrôle est lié
        /// </summary>
        [Category("Data")]
        [Description("Mercator : field in the bounded DataTable")]
        [DefaultValue("")]
        public string Source
        {
            // Nothing reads this name except CreateBinding, at the moment it builds the Binding.
            get
            {
                return __source;
            }
            set
            {
                // No check is made on the name. Changing it after CreateBinding does not retarget
                // the binding already added; ClearBinding and a new CreateBinding are needed for
                // that.
                __source = value;
            }
        }

        /// <summary>
        /// Nom du field que l'on souhaite binder
        /// </summary>
        [DefaultValue("SelectedValue")]
        [Description("Mercator : binded property of this control")]
        [Category("Data")]
        public string BindedProperty
        {
            // Read both by CreateBinding, to pick the control property to bind, and by
            // ClearBinding, to pick how the shown value is reset.
            get
            {
                return __bindedProperty;
            }
            set
            {
                // If this changes between CreateBinding and ClearBinding, ClearBinding still
                // removes the old binding but picks its reset branch from the new value.
                __bindedProperty = value;
            }
        }


        #endregion


        #region Méthodes
        /// <summary>
        /// Créée un lien entre le control et le BindingSource passer en paramètres
        /// </summary>
        /// <param name="bindingSource">BindingSource avec lequel on souhaite binder le contrôle.</param>
        public void CreateBinding(BindingSource bindingSource)
        {
            // The binding is made only when Api.IsNull of the column name differs from the empty
            // string. Otherwise the method does nothing at all, and Enabled keeps its current
            // state.
            if (Api.IsNull(__source) != "")
            {
                // DataSourceUpdateMode.OnValidation writes the control's value back to the source
                // column only when the control validates, for example on losing focus, not on
                // every change. Formatting is turned off. DataBindings rejects a second binding on
                // the same control property, so ClearBinding must run before binding again.
                this.DataBindings.Add(__bindedProperty, bindingSource, __source, false, DataSourceUpdateMode.OnValidation);
                // The control is enabled only after a binding succeeds; ClearBinding turns it off
                // again.
                this.Enabled = true;
            }
        }

        /// <summary>
        /// Créée un lien entre le control et le DataTable passer en paramètres
        /// </summary>
        /// <param name="dt">DataTable avec lequel on souhaite binder le contrôle.</param>
        public void CreateBinding(DataTable dt)
        {
            // Binding straight to a DataTable makes the form's BindingContext supply the currency
            // manager for that table. Controls bound to the same table on the same BindingContext
            // therefore follow the same current row.
            if (Api.IsNull(__source) != "")
            {
                // The column name is the data member, so it must match a column of the table, or
                // the binding fails when it is resolved.
                Binding bind = this.DataBindings.Add(__bindedProperty, dt, __source, false, DataSourceUpdateMode.OnValidation);

                // Same enabling rule as the BindingSource overload, so both overloads leave the
                // control in the same state.
                this.Enabled = true;
            }
        }

        /// <summary>
        /// Défait les bindings du contrôle.
        /// </summary>
        public void ClearBinding()
        {
            // Removes every binding on the control, not just the one CreateBinding added.
            this.DataBindings.Clear();

            // The bound property name is compared with pool strings by exact, case-sensitive
            // equality. If no branch matches, all bindings are still cleared and the control is
            // disabled, but the last shown value stays on screen.
            if (__bindedProperty == StringTable.StringPool.GetString(9748))
            {
                // Blanking Text raises TextChanged when the text was not already empty.
                this.Text = "";
            }
            else if (__bindedProperty == StringTable.StringPool.GetString(1360155))
            {
                // Here the reset goes through SelectedValue instead of Text, using a value taken
                // from the string pool.
                this.SelectedValue = StringTable.StringPool.GetString(100433);
            }
            else if (__bindedProperty == StringTable.StringPool.GetString(1360184))
            {
                // This branch matches the pool entry that the bound property name starts with, so
                // a control that keeps its initial BindedProperty gets its Text cleared.
                this.Text = "";
            }

            // Runs on every call, even when nothing was bound, matching the Enabled = true set by
            // CreateBinding.
            this.Enabled = false;
        }


        #endregion

		#region IControl methods
		/// <summary>
		/// Each IControl member is implemented explicitly, so it can be reached only through a
		/// reference typed as Interfaces.IControl. The base. calls bind non-virtually to the
		/// inherited member, so any override declared in a subclass such as PaymentComboBox is
		/// skipped on this path.
		/// </summary>
		String Interfaces.IControl.AccessibleDefaultActionDescription { get => base.AccessibleDefaultActionDescription; set => base.AccessibleDefaultActionDescription = value; }
		String Interfaces.IControl.AccessibleDescription { get => base.AccessibleDescription; set => base.AccessibleDescription = value; }
		String Interfaces.IControl.AccessibleName { get => base.AccessibleName; set => base.AccessibleName = value; }
		AccessibleRole Interfaces.IControl.AccessibleRole { get => base.AccessibleRole; set => base.AccessibleRole = value; }
		/// <summary>
		/// Bottom is derived as Top plus Height: with Top 10 and Height 21 it reads 31. It has no
		/// setter, so moving goes through Top or Location.
		/// </summary>
		Int32 Interfaces.IControl.Bottom => base.Bottom;
		/// <summary>
		/// The interface declares Bounds write-only, so it is implemented here as a
		/// forwarder with no getter.
		/// </summary>
		Rectangle Interfaces.IControl.Bounds
		{
			set { base.Bounds = value; }
		}

		/// <summary>
		/// Both report only the current state (visible, enabled, handle present), and they change
		/// when ClearBinding disables the control.
		/// </summary>
		Boolean Interfaces.IControl.CanFocus => base.CanFocus;
		Boolean Interfaces.IControl.CanSelect => base.CanSelect;
		/// <summary>
		/// Setting Capture to true routes all mouse input to this control until it is released.
		/// </summary>
		Boolean Interfaces.IControl.Capture { get => base.Capture; set => base.Capture = value; }
		Boolean Interfaces.IControl.CausesValidation { get => base.CausesValidation; set => base.CausesValidation = value; }
		Rectangle Interfaces.IControl.ClientRectangle => base.ClientRectangle;
		Size Interfaces.IControl.ClientSize { get => base.ClientSize; set => base.ClientSize = value; }
		String Interfaces.IControl.CompanyName => base.CompanyName;
		Boolean Interfaces.IControl.ContainsFocus => base.ContainsFocus;
		/// <summary>
		/// Returns the live child collection, so changes made through it affect the control
		/// directly.
		/// </summary>
		Control.ControlCollection Interfaces.IControl.Controls => base.Controls;
		Boolean Interfaces.IControl.Created => base.Created;
		Boolean Interfaces.IControl.IsDisposed => base.IsDisposed;
		Boolean Interfaces.IControl.Disposing => base.Disposing;
		/// <summary>
		/// This gives outside code the same switch that CreateBinding and ClearBinding flip, so a
		/// later bind or clear call overrides a value set here.
		/// </summary>
		Boolean Interfaces.IControl.Enabled { get => base.Enabled; set => base.Enabled = value; }
		Boolean Interfaces.IControl.HasChildren => base.HasChildren;
		Int32 Interfaces.IControl.Height { get => base.Height; set => base.Height = value; }
		Boolean Interfaces.IControl.IsHandleCreated => base.IsHandleCreated;
		Boolean Interfaces.IControl.IsAccessible { get => base.IsAccessible; set => base.IsAccessible = value; }
		Boolean Interfaces.IControl.IsMirrored => base.IsMirrored;
		Int32 Interfaces.IControl.Left { get => base.Left; set => base.Left = value; }
		Point Interfaces.IControl.Location { get => base.Location; set => base.Location = value; }
		Padding Interfaces.IControl.Margin { get => base.Margin; set => base.Margin = value; }
		String Interfaces.IControl.Name { get => base.Name; set => base.Name = value; }
		/// <summary>
		/// Assigning a new Parent removes the control from its old parent's Controls and adds it to
		/// the new one's; null detaches it.
		/// </summary>
		Control Interfaces.IControl.Parent { get => base.Parent; set => base.Parent = value; }
		String Interfaces.IControl.ProductName => base.ProductName;
		String Interfaces.IControl.ProductVersion => base.ProductVersion;
		Boolean Interfaces.IControl.RecreatingHandle => base.RecreatingHandle;
		Region Interfaces.IControl.Region { get => base.Region; set => base.Region = value; }
		Int32 Interfaces.IControl.Right => base.Right;
		Size Interfaces.IControl.Size { get => base.Size; set => base.Size = value; }
		/// <summary>
		/// Tab order and tab stop feed GetNextControl and SelectNextControl below.
		/// </summary>
		Int32 Interfaces.IControl.TabIndex { get => base.TabIndex; set => base.TabIndex = value; }
		Boolean Interfaces.IControl.TabStop { get => base.TabStop; set => base.TabStop = value; }
		Object Interfaces.IControl.Tag { get => base.Tag; set => base.Tag = value; }
		Int32 Interfaces.IControl.Top { get => base.Top; set => base.Top = value; }
		Control Interfaces.IControl.TopLevelControl => base.TopLevelControl;
		Boolean Interfaces.IControl.UseWaitCursor { get => base.UseWaitCursor; set => base.UseWaitCursor = value; }
		Boolean Interfaces.IControl.Visible { get => base.Visible; set => base.Visible = value; }
		Int32 Interfaces.IControl.Width { get => base.Width; set => base.Width = value; }
		/// <summary>
		/// Computed by the inherited control on each read; it is not stored here.
		/// </summary>
		Size Interfaces.IControl.PreferredSize => base.PreferredSize;
		Padding Interfaces.IControl.Padding { get => base.Padding; set => base.Padding = value; }
		ImeMode Interfaces.IControl.ImeMode { get => base.ImeMode; set => base.ImeMode = value; }
		/// <summary>
		/// Forwards to the inherited ResetBindings. Unlike ClearBinding, this path does not touch
		/// Text, SelectedValue or Enabled in this class.
		/// </summary>
		void Interfaces.IControl.ResetBindings()
		{
			base.ResetBindings();
		}

		/// <summary>
		/// Queues the delegate onto the thread that owns the control's handle and returns at once.
		/// The handle must already exist.
		/// </summary>
		IAsyncResult Interfaces.IControl.BeginInvoke(Delegate value)
		{
			return base.BeginInvoke(value);
		}
		void Interfaces.IControl.BringToFront()
		{
			base.BringToFront();
		}
		Boolean Interfaces.IControl.Contains(Control value)
		{
			return base.Contains(value);
		}
		/// <summary>
		/// The caller owns the returned Graphics and must dispose it.
		/// </summary>
		Graphics Interfaces.IControl.CreateGraphics()
		{
			return base.CreateGraphics();
		}
		void Interfaces.IControl.CreateControl()
		{
			base.CreateControl();
		}
		DragDropEffects Interfaces.IControl.DoDragDrop(Object value, DragDropEffects allowedEffects)
		{
			return base.DoDragDrop(value, allowedEffects);
		}
		/// <summary>
		/// Renders the control into the given bitmap within the given rectangle.
		/// </summary>
		void Interfaces.IControl.DrawToBitmap(Bitmap value, Rectangle bounds)
		{
			base.DrawToBitmap(value, bounds);
		}
		Form Interfaces.IControl.FindForm()
		{
			return base.FindForm();
		}
		Boolean Interfaces.IControl.Focus()
		{
			return base.Focus();
		}
		/// <summary>
		/// The point is in this control's client coordinates. The skip flags can exclude invisible,
		/// disabled or transparent children.
		/// </summary>
		Control Interfaces.IControl.GetChildAtPoint(Point pt, GetChildAtPointSkip skip)
		{
			return base.GetChildAtPoint(pt, skip);
		}
		Control Interfaces.IControl.GetChildAtPoint(Point pt)
		{
			return base.GetChildAtPoint(pt);
		}
		IContainerControl Interfaces.IControl.GetContainerControl()
		{
			return base.GetContainerControl();
		}
		/// <summary>
		/// Walks the tab order of this control's children, starting after ctl, forward or back.
		/// </summary>
		Control Interfaces.IControl.GetNextControl(Control ctl, Boolean forward)
		{
			return base.GetNextControl(ctl, forward);
		}
		void Interfaces.IControl.Hide()
		{
			base.Hide();
		}
		/// <summary>
		/// All six Invalidate overloads only mark an area for repaint. Painting happens later, or
		/// at once through Update.
		/// </summary>
		void Interfaces.IControl.Invalidate(Region region)
		{
			base.Invalidate(region);
		}
		void Interfaces.IControl.Invalidate(Region region, Boolean invalidateChildren)
		{
			base.Invalidate(region, invalidateChildren);
		}
		void Interfaces.IControl.Invalidate()
		{
			base.Invalidate();
		}
		void Interfaces.IControl.Invalidate(Boolean invalidateChildren)
		{
			base.Invalidate(invalidateChildren);
		}
		void Interfaces.IControl.Invalidate(Rectangle rc)
		{
			base.Invalidate(rc);
		}
		void Interfaces.IControl.Invalidate(Rectangle rc, Boolean invalidateChildren)
		{
			base.Invalidate(rc, invalidateChildren);
		}
		/// <summary>
		/// Runs the delegate on the UI thread and blocks until it returns, so calling it from that
		/// thread while it waits elsewhere can deadlock.
		/// </summary>
		Object Interfaces.IControl.Invoke(Delegate value)
		{
			return base.Invoke(value);
		}
		void Interfaces.IControl.PerformLayout()
		{
			base.PerformLayout();
		}
		/// <summary>
		/// The affected control and property name are passed to layout handlers in the event
		/// arguments.
		/// </summary>
		void Interfaces.IControl.PerformLayout(Control affectedControl, String affectedProperty)
		{
			base.PerformLayout(affectedControl, affectedProperty);
		}
		/// <summary>
		/// Converts between screen and client coordinates. These four methods need a created handle
		/// for the result to reflect the real position.
		/// </summary>
		Point Interfaces.IControl.PointToClient(Point p)
		{
			return base.PointToClient(p);
		}
		Point Interfaces.IControl.PointToScreen(Point p)
		{
			return base.PointToScreen(p);
		}
		Rectangle Interfaces.IControl.RectangleToClient(Rectangle r)
		{
			return base.RectangleToClient(r);
		}
		Rectangle Interfaces.IControl.RectangleToScreen(Rectangle r)
		{
			return base.RectangleToScreen(r);
		}
		/// <summary>
		/// Must pair with an earlier SuspendLayout. The parameterless form applies pending layout,
		/// while ResumeLayout(false) defers it.
		/// </summary>
		void Interfaces.IControl.ResumeLayout()
		{
			base.ResumeLayout();
		}
		void Interfaces.IControl.ResumeLayout(Boolean performLayout)
		{
			base.ResumeLayout(performLayout);
		}
		/// <summary>
		/// Scales both location and size by the ratio: 1.5 turns a width of 100 into 150.
		/// </summary>
		void Interfaces.IControl.Scale(SizeF ratio)
		{
			base.Scale(ratio);
		}
		void Interfaces.IControl.Select()
		{
			base.Select();
		}
		/// <summary>
		/// Moves focus among the children of this control and returns false when no control was
		/// selected.
		/// </summary>
		Boolean Interfaces.IControl.SelectNextControl(Control ctl, Boolean forward, Boolean tabStopOnly, Boolean nested, Boolean wrap)
		{
			return base.SelectNextControl(ctl, forward, tabStopOnly, nested, wrap);
		}
		void Interfaces.IControl.SendToBack()
		{
			base.SendToBack();
		}
		void Interfaces.IControl.SetBounds(Int32 x, Int32 y, Int32 width, Int32 height)
		{
			base.SetBounds(x, y, width, height);
		}
		/// <summary>
		/// Only the parts named in specified are applied; the other arguments are ignored.
		/// </summary>
		void Interfaces.IControl.SetBounds(Int32 x, Int32 y, Int32 width, Int32 height, BoundsSpecified specified)
		{
			base.SetBounds(x, y, width, height, specified);
		}
		void Interfaces.IControl.Show()
		{
			base.Show();
		}
		/// <summary>
		/// Layout stays suspended until a matching ResumeLayout call.
		/// </summary>
		void Interfaces.IControl.SuspendLayout()
		{
			base.SuspendLayout();
		}
		/// <summary>
		/// Paints the areas already invalidated right away, instead of waiting for the message
		/// loop.
		/// </summary>
		void Interfaces.IControl.Update()
		{
			base.Update();
		}
		void Interfaces.IControl.ResetImeMode()
		{
			base.ResetImeMode();
		}
		/// <summary>
		/// Each event accessor adds or removes the handler on the control's own event. A handler
		/// attached through the interface can therefore be removed directly on the control, and the
		/// reverse.
		/// </summary>
		event EventHandler Interfaces.IControl.AutoSizeChanged { add { this.AutoSizeChanged += value; } remove { this.AutoSizeChanged -= value; } }
		event EventHandler Interfaces.IControl.BackColorChanged { add { this.BackColorChanged += value; } remove { this.BackColorChanged -= value; } }
		event EventHandler Interfaces.IControl.BackgroundImageChanged { add { this.BackgroundImageChanged += value; } remove { this.BackgroundImageChanged -= value; } }
		event EventHandler Interfaces.IControl.BackgroundImageLayoutChanged { add { this.BackgroundImageLayoutChanged += value; } remove { this.BackgroundImageLayoutChanged -= value; } }
		event EventHandler Interfaces.IControl.BindingContextChanged { add { this.BindingContextChanged += value; } remove { this.BindingContextChanged -= value; } }
		event EventHandler Interfaces.IControl.CausesValidationChanged { add { this.CausesValidationChanged += value; } remove { this.CausesValidationChanged -= value; } }
		event EventHandler Interfaces.IControl.ClientSizeChanged { add { this.ClientSizeChanged += value; } remove { this.ClientSizeChanged -= value; } }
		event EventHandler Interfaces.IControl.ContextMenuChanged { add { this.ContextMenuChanged += value; } remove { this.ContextMenuChanged -= value; } }
		event EventHandler Interfaces.IControl.ContextMenuStripChanged { add { this.ContextMenuStripChanged += value; } remove { this.ContextMenuStripChanged -= value; } }
		event EventHandler Interfaces.IControl.CursorChanged { add { this.CursorChanged += value; } remove { this.CursorChanged -= value; } }
		event EventHandler Interfaces.IControl.DockChanged { add { this.DockChanged += value; } remove { this.DockChanged -= value; } }
		/// <summary>
		/// Raised when CreateBinding or ClearBinding actually changes Enabled.
		/// </summary>
		event EventHandler Interfaces.IControl.EnabledChanged { add { this.EnabledChanged += value; } remove { this.EnabledChanged -= value; } }
		event EventHandler Interfaces.IControl.FontChanged { add { this.FontChanged += value; } remove { this.FontChanged -= value; } }
		event EventHandler Interfaces.IControl.ForeColorChanged { add { this.ForeColorChanged += value; } remove { this.ForeColorChanged -= value; } }
		event EventHandler Interfaces.IControl.LocationChanged { add { this.LocationChanged += value; } remove { this.LocationChanged -= value; } }
		event EventHandler Interfaces.IControl.MarginChanged { add { this.MarginChanged += value; } remove { this.MarginChanged -= value; } }
		event EventHandler Interfaces.IControl.RegionChanged { add { this.RegionChanged += value; } remove { this.RegionChanged -= value; } }
		event EventHandler Interfaces.IControl.RightToLeftChanged { add { this.RightToLeftChanged += value; } remove { this.RightToLeftChanged -= value; } }
		event EventHandler Interfaces.IControl.SizeChanged { add { this.SizeChanged += value; } remove { this.SizeChanged -= value; } }
		event EventHandler Interfaces.IControl.TabIndexChanged { add { this.TabIndexChanged += value; } remove { this.TabIndexChanged -= value; } }
		event EventHandler Interfaces.IControl.TabStopChanged { add { this.TabStopChanged += value; } remove { this.TabStopChanged -= value; } }
		/// <summary>
		/// ClearBinding can raise this when it blanks Text.
		/// </summary>
		event EventHandler Interfaces.IControl.TextChanged { add { this.TextChanged += value; } remove { this.TextChanged -= value; } }
		event EventHandler Interfaces.IControl.VisibleChanged { add { this.VisibleChanged += value; } remove { this.VisibleChanged -= value; } }
		event EventHandler Interfaces.IControl.Click { add { this.Click += value; } remove { this.Click -= value; } }
		event ControlEventHandler Interfaces.IControl.ControlAdded { add { this.ControlAdded += value; } remove { this.ControlAdded -= value; } }
		event ControlEventHandler Interfaces.IControl.ControlRemoved { add { this.ControlRemoved += value; } remove { this.ControlRemoved -= value; } }
		event DragEventHandler Interfaces.IControl.DragDrop { add { this.DragDrop += value; } remove { this.DragDrop -= value; } }
		event DragEventHandler Interfaces.IControl.DragEnter { add { this.DragEnter += value; } remove { this.DragEnter -= value; } }
		event DragEventHandler Interfaces.IControl.DragOver { add { this.DragOver += value; } remove { this.DragOver -= value; } }
		event EventHandler Interfaces.IControl.DragLeave { add { this.DragLeave += value; } remove { this.DragLeave -= value; } }
		event GiveFeedbackEventHandler Interfaces.IControl.GiveFeedback { add { this.GiveFeedback += value; } remove { this.GiveFeedback -= value; } }
		event EventHandler Interfaces.IControl.HandleCreated { add { this.HandleCreated += value; } remove { this.HandleCreated -= value; } }
		event EventHandler Interfaces.IControl.HandleDestroyed { add { this.HandleDestroyed += value; } remove { this.HandleDestroyed -= value; } }
		event HelpEventHandler Interfaces.IControl.HelpRequested { add { this.HelpRequested += value; } remove { this.HelpRequested -= value; } }
		event InvalidateEventHandler Interfaces.IControl.Invalidated { add { this.Invalidated += value; } remove { this.Invalidated -= value; } }
		event EventHandler Interfaces.IControl.PaddingChanged { add { this.PaddingChanged += value; } remove { this.PaddingChanged -= value; } }
		event PaintEventHandler Interfaces.IControl.Paint { add { this.Paint += value; } remove { this.Paint -= value; } }
		event QueryContinueDragEventHandler Interfaces.IControl.QueryContinueDrag { add { this.QueryContinueDrag += value; } remove { this.QueryContinueDrag -= value; } }
		event QueryAccessibilityHelpEventHandler Interfaces.IControl.QueryAccessibilityHelp { add { this.QueryAccessibilityHelp += value; } remove { this.QueryAccessibilityHelp -= value; } }
		event EventHandler Interfaces.IControl.DoubleClick { add { this.DoubleClick += value; } remove { this.DoubleClick -= value; } }
		event EventHandler Interfaces.IControl.Enter { add { this.Enter += value; } remove { this.Enter -= value; } }
		event EventHandler Interfaces.IControl.GotFocus { add { this.GotFocus += value; } remove { this.GotFocus -= value; } }
		event KeyEventHandler Interfaces.IControl.KeyDown { add { this.KeyDown += value; } remove { this.KeyDown -= value; } }
		event KeyPressEventHandler Interfaces.IControl.KeyPress { add { this.KeyPress += value; } remove { this.KeyPress -= value; } }
		event KeyEventHandler Interfaces.IControl.KeyUp { add { this.KeyUp += value; } remove { this.KeyUp -= value; } }
		event LayoutEventHandler Interfaces.IControl.Layout { add { this.Layout += value; } remove { this.Layout -= value; } }
		event EventHandler Interfaces.IControl.Leave { add { this.Leave += value; } remove { this.Leave -= value; } }
		event EventHandler Interfaces.IControl.LostFocus { add { this.LostFocus += value; } remove { this.LostFocus -= value; } }
		event MouseEventHandler Interfaces.IControl.MouseClick { add { this.MouseClick += value; } remove { this.MouseClick -= value; } }
		event MouseEventHandler Interfaces.IControl.MouseDoubleClick { add { this.MouseDoubleClick += value; } remove { this.MouseDoubleClick -= value; } }
		event EventHandler Interfaces.IControl.MouseCaptureChanged { add { this.MouseCaptureChanged += value; } remove { this.MouseCaptureChanged -= value; } }
		event MouseEventHandler Interfaces.IControl.MouseDown { add { this.MouseDown += value; } remove { this.MouseDown -= value; } }
		event EventHandler Interfaces.IControl.MouseEnter { add { this.MouseEnter += value; } remove { this.MouseEnter -= value; } }
		event EventHandler Interfaces.IControl.MouseLeave { add { this.MouseLeave += value; } remove { this.MouseLeave -= value; } }
		event EventHandler Interfaces.IControl.MouseHover { add { this.MouseHover += value; } remove { this.MouseHover -= value; } }
		event MouseEventHandler Interfaces.IControl.MouseMove { add { this.MouseMove += value; } remove { this.MouseMove -= value; } }
		event MouseEventHandler Interfaces.IControl.MouseUp { add { this.MouseUp += value; } remove { this.MouseUp -= value; } }
		event MouseEventHandler Interfaces.IControl.MouseWheel { add { this.MouseWheel += value; } remove { this.MouseWheel -= value; } }
		event EventHandler Interfaces.IControl.Move { add { this.Move += value; } remove { this.Move -= value; } }
		event EventHandler Interfaces.IControl.Resize { add { this.Resize += value; } remove { this.Resize -= value; } }
		event UICuesEventHandler Interfaces.IControl.ChangeUICues { add { this.ChangeUICues += value; } remove { this.ChangeUICues -= value; } }
		event EventHandler Interfaces.IControl.StyleChanged { add { this.StyleChanged += value; } remove { this.StyleChanged -= value; } }
		event EventHandler Interfaces.IControl.SystemColorsChanged { add { this.SystemColorsChanged += value; } remove { this.SystemColorsChanged -= value; } }
		/// <summary>
		/// The OnValidation binding from CreateBinding pushes the value to the data source during
		/// this same validation step.
		/// </summary>
		event CancelEventHandler Interfaces.IControl.Validating { add { this.Validating += value; } remove { this.Validating -= value; } }
		event EventHandler Interfaces.IControl.Validated { add { this.Validated += value; } remove { this.Validated -= value; } }
		event EventHandler Interfaces.IControl.ParentChanged { add { this.ParentChanged += value; } remove { this.ParentChanged -= value; } }
		/// <summary>
		/// The last forwarder; like the others, it is reachable only through Interfaces.IControl.
		/// </summary>
		event EventHandler Interfaces.IControl.ImeModeChanged { add { this.ImeModeChanged += value; } remove { this.ImeModeChanged -= value; } }

		#endregion IControl methods
	}
}
