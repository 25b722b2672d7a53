/*
 * A drop-down control limits its choice to "+" or "-" and exposes that choice as a bool through
 * ValuePlusMinus. PopulateList fills the two entries. Each CreateBinding overload calls it first
 * when no list is set, then hands the binding to the base class. Every selection change raises
 * PropertyChanged for ValuePlusMinus and then ends the current edit of the first data binding, so
 * the chosen value reaches the bound source at once. The IEditableObject members keep a bool
 * snapshot between BeginEdit and CancelEdit, and each IControl member forwards to the inherited
 * Control member of the same name.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using RennoRio.Interfaces;

namespace RennoRio._BaseClasses
{
	/// <summary>
	/// ToolboxItem(false) keeps the control out of the designer Toolbox.
	/// </summary>
	[DesignerCategory("")]
	[ToolboxItem(false)]
	public class BindableComboBoxPlusMinus : BindableComboBox, IBindableControl, IControl, INotifyPropertyChanged, IEditableObject
	{
		/// <summary>
		/// DropDownList blocks free typing, so once the list is populated the text can only be one
		/// of the listed entries.
		/// </summary>
		public BindableComboBoxPlusMinus()
		{
			DropDownStyle = ComboBoxStyle.DropDownList;
		}

		/// <summary>
		/// Reads true only when the selected value's string is exactly "+". Both a missing
		/// selection and "-" read false, so false cannot tell "nothing chosen" apart from "-".
		/// </summary>
		public bool ValuePlusMinus
		{
			get
			{
				// SelectedValue is null before PopulateList has run or while no item is selected.
				// Returning early avoids calling ToString on null.
				if (null == SelectedValue)
				{
					return false;
				}

				return SelectedValue.ToString() == "+";
			}
			set
			{
				// Writes "+" for true and "-" for false, which only matches an entry after
				// PopulateList has set ValueMember and the list. When the index actually changes,
				// this goes through OnSelectedIndexChanged, which notifies listeners and commits
				// the binding.
				SelectedValue = (value) ? "+" : "-";
			}
		}

		/// <summary>
		/// Builds a fresh two-entry list on each call, with the same text shown and stored, and
		/// replaces any earlier DataSource. The "+" entry comes first, at index 0, and "-" second,
		/// at index 1.
		/// </summary>
		public void PopulateList()
		{
			var list = new System.Collections.Generic.List<TorlevikComboItem>();
			list.Add(new TorlevikComboItem("+", "+"));
			list.Add(new TorlevikComboItem("-", "-"));

			// DisplayMember and ValueMember are set before DataSource, so the list is bound with
			// both members already in place. Each entry must expose Name and Value properties for
			// these lookups.
			DisplayMember = "Name";
			ValueMember = "Value";
			DataSource = list;
		}

		/// <summary>
		/// The list must exist before the base binding pushes a bound value into the selection, or
		/// there would be no "+" or "-" entry to match. The null check keeps an already assigned
		/// list instead of rebuilding it.
		/// </summary>
		public void CreateBinding(BindingSource bindingSource)
		{
			if (null == DataSource)
			{
				PopulateList();
			}

			base.CreateBinding(bindingSource);
		}

		/// <summary>
		/// Same order as the BindingSource overload: fill the list only when none is set, then let
		/// the base class bind to the table.
		/// </summary>
		public void CreateBinding(DataTable dt)
		{
			if (null == DataSource)
			{
				PopulateList();
			}

			base.CreateBinding(dt);
		}
		
		/// <summary>
		/// Runs after the base handler, so SelectedIndexChanged subscribers see the new index
		/// before PropertyChanged fires and the edit is committed.
		/// </summary>
		protected override void OnSelectedIndexChanged(EventArgs e)
		{
			base.OnSelectedIndexChanged(e);
			OnPropertyChanged("ValuePlusMinus");
		}


		#region INotifyPropertyChanged
		public event PropertyChangedEventHandler PropertyChanged;
		/// <summary>
		/// Raises the event first and then commits the pending edit. A handler that reads the bound
		/// source during the event still sees the value from before the commit.
		/// </summary>
		protected void OnPropertyChanged(string propertyName)
		{
			// With no subscribers the event field is null, so it is skipped rather than invoked.
			if (null != PropertyChanged)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}

			// The three checks stop the commit for a control that has no binding context, no
			// bindings, or no manager yet. Only the first binding's manager is committed.
			// EndCurrentEdit writes the pending value into the current item of the bound source.
			if (null != BindingContext && DataBindings.Count > 0 && null != DataBindings[0].BindingManagerBase)
			{
				DataBindings[0].BindingManagerBase.EndCurrentEdit();
			}
		}
		#endregion

		#region IEditableObject
		/// <summary>
		/// Snapshots the current bool only on the first call. A second BeginEdit before EndEdit or
		/// CancelEdit leaves the first snapshot in place.
		/// </summary>
		void IEditableObject.BeginEdit()
		{
			if (inTxn == false)
			{
				_Copy = ValuePlusMinus;
				inTxn = true;
			}
		}

		/// <summary>
		/// Restores the snapshot through the ValuePlusMinus setter, which raises the change
		/// notification and commits the binding again. Because the snapshot is a bool, a control
		/// with no selection at BeginEdit stored false and comes back showing "-".
		/// </summary>
		void IEditableObject.CancelEdit()
		{
			if (inTxn == true)
			{
				ValuePlusMinus = _Copy;
				inTxn = false;
			}
		}

		/// <summary>
		/// Keeps the current selection and only clears the snapshot and the transaction flag.
		/// Without a prior BeginEdit, the call does nothing.
		/// </summary>
		void IEditableObject.EndEdit()
		{
			if (inTxn == true)
			{
				_Copy = false;
				inTxn = false;
			}
		}

		/// <summary>
		/// inTxn marks an open edit started by BeginEdit. _Copy holds the ValuePlusMinus value
		/// captured then, and is only meaningful while inTxn is true.
		/// </summary>
		private bool inTxn;
		private bool _Copy;
		#endregion

		#region IControl Explicit Interface
		/// <summary>
		/// Each IControl property below reads or writes the inherited Control member of the same
		/// name, so code that holds this control as IControl gets the same values as direct access.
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
		/// Read-only through the interface, as Control.Bottom is, since it is derived from Top and
		/// Height.
		/// </summary>
		int IControl.Bottom
		{
			get
			{
				return base.Bottom;
			}
		}

		/// <summary>
		/// Write-only through the interface. Setting Bounds moves and resizes the control in one
		/// step.
		/// </summary>
		System.Drawing.Rectangle IControl.Bounds
		{
			set
			{
				base.Bounds = value;
			}
		}

		bool IControl.CanFocus
		{
			get
			{
				return base.CanFocus;
			}
		}

		bool IControl.CanSelect
		{
			get
			{
				return base.CanSelect;
			}
		}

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

		System.Drawing.Rectangle IControl.ClientRectangle
		{
			get
			{
				return base.ClientRectangle;
			}
		}

		System.Drawing.Size IControl.ClientSize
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

		string IControl.CompanyName
		{
			get
			{
				return base.CompanyName;
			}
		}

		bool IControl.ContainsFocus
		{
			get
			{
				return base.ContainsFocus;
			}
		}

		/// <summary>
		/// Returns the control's own child collection, not a copy, so changes made through the
		/// interface affect the control directly.
		/// </summary>
		Control.ControlCollection IControl.Controls
		{
			get
			{
				return base.Controls;
			}
		}

		bool IControl.Created
		{
			get
			{
				return base.Created;
			}
		}

		bool IControl.IsDisposed
		{
			get
			{
				return base.IsDisposed;
			}
		}

		bool IControl.Disposing
		{
			get
			{
				return base.Disposing;
			}
		}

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
			get
			{
				return base.HasChildren;
			}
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
			get
			{
				return base.IsHandleCreated;
			}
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
			get
			{
				return base.IsMirrored;
			}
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

		System.Drawing.Point IControl.Location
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

		System.Windows.Forms.Padding IControl.Margin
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
		/// Setting Parent through the interface moves the control into the new container, as
		/// setting Control.Parent directly does.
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
			get
			{
				return base.ProductName;
			}
		}

		string IControl.ProductVersion
		{
			get
			{
				return base.ProductVersion;
			}
		}

		bool IControl.RecreatingHandle
		{
			get
			{
				return base.RecreatingHandle;
			}
		}

		System.Drawing.Region IControl.Region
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
			get
			{
				return base.Right;
			}
		}

		System.Drawing.Size IControl.Size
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
			get
			{
				return base.TopLevelControl;
			}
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

		System.Drawing.Size IControl.PreferredSize
		{
			get
			{
				return base.PreferredSize;
			}
		}

		System.Windows.Forms.Padding IControl.Padding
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

		System.Windows.Forms.ImeMode IControl.ImeMode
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
		/// Each IControl event below adds and removes handlers on the inherited event of the same
		/// name. A handler attached through the interface fires together with ones attached
		/// directly, and must be removed with the same delegate to detach.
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

		/// <summary>
		/// These events name the base class member explicitly, but they still attach to the same
		/// inherited events as the unqualified ones.
		/// </summary>
		event System.EventHandler IControl.DoubleClick
		{
			add
			{
				base.DoubleClick += value;
			}
			remove
			{
				base.DoubleClick -= value;
			}
		}

		event System.EventHandler IControl.Enter
		{
			add
			{
				base.Enter += value;
			}
			remove
			{
				base.Enter -= value;
			}
		}

		event System.EventHandler IControl.GotFocus
		{
			add
			{
				base.GotFocus += value;
			}
			remove
			{
				base.GotFocus -= value;
			}
		}

		event System.Windows.Forms.KeyEventHandler IControl.KeyDown
		{
			add
			{
				base.KeyDown += value;
			}
			remove
			{
				base.KeyDown -= value;
			}
		}

		event System.Windows.Forms.KeyPressEventHandler IControl.KeyPress
		{
			add
			{
				base.KeyPress += value;
			}
			remove
			{
				base.KeyPress -= value;
			}
		}

		event System.Windows.Forms.KeyEventHandler IControl.KeyUp
		{
			add
			{
				base.KeyUp += value;
			}
			remove
			{
				base.KeyUp -= value;
			}
		}

		event System.Windows.Forms.LayoutEventHandler IControl.Layout
		{
			add
			{
				base.Layout += value;
			}
			remove
			{
				base.Layout -= value;
			}
		}

		event System.EventHandler IControl.Leave
		{
			add
			{
				base.Leave += value;
			}
			remove
			{
				base.Leave -= value;
			}
		}

		event System.EventHandler IControl.LostFocus
		{
			add
			{
				base.LostFocus += value;
			}
			remove
			{
				base.LostFocus -= value;
			}
		}

		event System.Windows.Forms.MouseEventHandler IControl.MouseClick
		{
			add
			{
				base.MouseClick += value;
			}
			remove
			{
				base.MouseClick -= value;
			}
		}

		event System.Windows.Forms.MouseEventHandler IControl.MouseDoubleClick
		{
			add
			{
				base.MouseDoubleClick += value;
			}
			remove
			{
				base.MouseDoubleClick -= value;
			}
		}

		event System.EventHandler IControl.MouseCaptureChanged
		{
			add
			{
				base.MouseCaptureChanged += value;
			}
			remove
			{
				base.MouseCaptureChanged -= value;
			}
		}

		event System.Windows.Forms.MouseEventHandler IControl.MouseDown
		{
			add
			{
				base.MouseDown += value;
			}
			remove
			{
				base.MouseDown -= value;
			}
		}

		event System.EventHandler IControl.MouseEnter
		{
			add
			{
				base.MouseEnter += value;
			}
			remove
			{
				base.MouseEnter -= value;
			}
		}

		event System.EventHandler IControl.MouseLeave
		{
			add
			{
				base.MouseLeave += value;
			}
			remove
			{
				base.MouseLeave -= value;
			}
		}

		event System.EventHandler IControl.MouseHover
		{
			add
			{
				base.MouseHover += value;
			}
			remove
			{
				base.MouseHover -= value;
			}
		}

		event System.Windows.Forms.MouseEventHandler IControl.MouseMove
		{
			add
			{
				base.MouseMove += value;
			}
			remove
			{
				base.MouseMove -= value;
			}
		}

		event System.Windows.Forms.MouseEventHandler IControl.MouseUp
		{
			add
			{
				base.MouseUp += value;
			}
			remove
			{
				base.MouseUp -= value;
			}
		}

		event System.Windows.Forms.MouseEventHandler IControl.MouseWheel
		{
			add
			{
				base.MouseWheel += value;
			}
			remove
			{
				base.MouseWheel -= value;
			}
		}

		event System.EventHandler IControl.Move
		{
			add
			{
				base.Move += value;
			}
			remove
			{
				base.Move -= value;
			}
		}

		event System.EventHandler IControl.Resize
		{
			add
			{
				base.Resize += value;
			}
			remove
			{
				base.Resize -= value;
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
		/// Handlers attached here can set Cancel on the event arguments to stop validation, as with
		/// the inherited Validating event.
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
		/// The last forwarded event, which fires when the inherited ImeMode property changes.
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
