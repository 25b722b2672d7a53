/*
 * Wraps an SQL editing control, created at run time by reflection from a type name, in a user
 * control that can be data-bound to one column of a DataTable. The constructor builds the inner
 * editor and hooks its events. CreateBinding then ties the property named by BindedProperty, Sql
 * by default, to the column named by Source, and ClearBinding removes that binding again. Text
 * edits in the inner editor surface as PropertyChanged for Sql, and its Enter and Leave surface as
 * EnterInEditor and LeaveFromEditor. IEditableObject keeps a snapshot of the text for cancelling,
 * and the long IControl block forwards each interface member to the inherited Control member of
 * the same name.
 */
namespace RennoRio._BaseClasses {
	using System;
	using System.ComponentModel;
	using System.Data;
	using System.Drawing;
	using System.IO.Compression;
	using System.Management;
	using System.Security.Cryptography;
	using System.Runtime;
	using System.Windows.Forms;
	using RennoRio.Interfaces;

	/// <summary>
	/// ToolboxItem(false) keeps this control out of the Visual Studio Toolbox, so it is placed and
	/// bound from code.
	/// </summary>
	[ToolboxItem(false)]
	[DesignerCategory("")]
	public class BindableSqlEditor : UserControl, IBindableControl, IControl, INotifyPropertyChanged, IEditableObject {
		/// <summary>
		/// Inner editor; it is null in design mode or when reflection returned nothing, and every
		/// member here that touches it checks for null first.
		/// </summary>
		private IEditor _editor;
		/// <summary>
		/// Table of the last binding that CreateBinding actually added; it stays unchanged when
		/// Source yields no binding.
		/// </summary>
		private DataTable _DataTable;
		/// <summary>
		/// Column name in the bound table; CreateBinding adds a binding only when this, passed
		/// through IsNull, is not empty.
		/// </summary>
		private string sourceField = "";
		/// <summary>
		/// Name of this control's property that CreateBinding hands to DataBindings.Add, which
		/// resolves it by name; ClearBinding only blanks and disables the control while this is
		/// still Sql.
		/// </summary>
		private string bindedProperty = "Sql";




		public BindableSqlEditor(){
			// In design mode no editor is created, so the control stays an empty container and Sql
			// reads as "".
			if (Globals.DesignModeFlag) return;

			// The editor type is resolved from its assembly-qualified name at run time; a null
			// result leaves _editor null and the control without an editor.
			object editor = _Divers.InstanciateObjectWithReflection("MercatorComponents.SqlEditor, MercatorComponents","MercatorComponents.SqlEditor");
			if (editor != null){
				this._editor = (IEditor) editor;
				// Fill docking makes the editor follow every resize of this user control.
				this._editor.Dock = DockStyle.Fill;
				this._editor.Location = new System.Drawing.Point(0, 0);
				// Source still holds its initial value here, because properties can only be
				// assigned after the constructor returns, so the editor gets that same value as
				// its name.
				this._editor.Name = Source;
				this._editor.TabIndex = 0;
				// The cast requires the created object to be a Control as well as an IEditor.
				Controls.Add((Control)this._editor);
				// These handlers link the editor to the outside: text changes become
				// PropertyChanged for Sql, and Enter and Leave are re-raised with this control as
				// the sender.
				this._editor.TextChanged +=new EventHandler(OnEditorTextChanged);
				this._editor.Enter += new EventHandler(_editor_Enter);
				this._editor.Leave += new EventHandler(_editor_Leave);
			}
		}






		#region Propriétés Génériques

		/// <summary>
		/// DefaultValue lets the designer skip serializing Source while it equals "".
		/// </summary>
		[Category("Data")]
		[Description("Mercator : field in the bounded DataTable")]
		[DefaultValue("")]
		public string Source{
			get {return sourceField;}
			set {sourceField = value;}
		}

		/// <summary>
		/// DefaultValue matches the field initializer, so an unchanged Sql binding is not
		/// serialized by the designer.
		/// </summary>
		[Category("Data")]
		[Description("Mercator : binded property of this control")]
		[DefaultValue("Sql")]
		public string BindedProperty{
			get {return bindedProperty;}
			set {bindedProperty = value;}
		}


		/// <summary>
		/// Binds against a BindingSource whose DataSource is a DataSet and whose DataMember names
		/// the table holding the Source column.
		/// </summary>
		public void CreateBinding(BindingSource bindingSource) {
			// Both checks run before Source is examined, so an unsuitable binding source throws
			// even when no column is set.
			if (!(bindingSource.DataSource is DataSet))
				throw(new ApplicationException(Langue.msg_BindingSourceErrorMustBeBoundedToTable));
			DataSet ds = (DataSet) bindingSource.DataSource;
			if (!ds.Tables.Contains(bindingSource.DataMember))
				throw(new ApplicationException(string.Format(Langue.msg_ChampMustBeBoundedToTable,bindingSource.DataMember)));

			if (MercatorApi.Api.IsNull(this.sourceField) != ""){
				// With formattingEnabled false and OnValidation, the raw Sql string is written to
				// the column only when the control validates, usually when focus leaves it, and
				// not on each keystroke.
				Binding b = this.DataBindings.Add(bindedProperty, bindingSource, sourceField, false, DataSourceUpdateMode.OnValidation);
				_DataTable = ds.Tables[bindingSource.DataMember];
				}

			// Enabled is set even when no binding was added, so a control with no Source still
			// becomes editable.
			this.Enabled = true;
		}

		/// <summary>
		/// Same as the BindingSource overload, but with no DataSet or table checks; dt itself is
		/// the data source.
		/// </summary>
		public void CreateBinding(DataTable dt) {
			if (MercatorApi.Api.IsNull(this.sourceField) != ""){
				Binding b = this.DataBindings.Add(bindedProperty, dt, sourceField, false, DataSourceUpdateMode.OnValidation);
				_DataTable = dt;
			}
			this.Enabled = true;
		}

		/// <summary>
		/// Removes every binding on the control, including any added outside CreateBinding.
		/// </summary>
		public void ClearBinding() {
			this.DataBindings.Clear();
			// Bindings are cleared first, so blanking Sql here no longer reaches the former data
			// row.
			if (bindedProperty == "Sql"){
				Sql = "";
				this.Enabled = false;
			}
		}
		#endregion //Propriétés Génériques


		#region Propriétés

		/// <summary>
		/// Bindable text of the control: reads and writes go straight to the inner editor; with no
		/// editor the getter returns "" and the setter does nothing.
		/// </summary>
		public string Sql {
			get {return (_editor == null ? "": _editor.Text);}
			set {if(_editor != null) this._editor.Text = value;}
		}

		#endregion //Propriétés


		#region Dispose
		/// <summary>
		/// Detaches the Enter and Leave handlers from the editor before base.Dispose runs.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (this._editor != null){
				this._editor.Enter -= new EventHandler(_editor_Enter);
				this._editor.Leave -= new EventHandler(_editor_Leave);
			}
			base.Dispose(disposing);
		}
		#endregion //Dispose


		#region Events
		/// <summary>
		/// Raised with this control as the sender, rather than the inner editor, whenever focus
		/// enters the editor.
		/// </summary>
		public event EventHandler EnterInEditor;
		void _editor_Enter(object sender, EventArgs e){
			if (EnterInEditor != null) EnterInEditor(this,new EventArgs());
		}

		/// <summary>
		/// Counterpart of EnterInEditor, raised when focus leaves the inner editor.
		/// </summary>
		public event EventHandler LeaveFromEditor;
		void _editor_Leave(object sender, EventArgs e){
			if (LeaveFromEditor != null) LeaveFromEditor(this,new EventArgs());
		}

		/// <summary>
		/// Turns each text change of the editor into PropertyChanged for Sql, the property that
		/// CreateBinding binds by default.
		/// </summary>
		void OnEditorTextChanged(object sender, EventArgs e) {
			OnPropertyChanged("Sql");
		}

		#endregion //Events




		#region INotifyPropertyChanged Members

		public event PropertyChangedEventHandler PropertyChanged;
		/// <summary>
		/// Raises PropertyChanged with this control as the sender; nothing happens when no handler
		/// is attached.
		/// </summary>
		protected void OnPropertyChanged(string propertyName) {
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}
	
		#endregion //INotifyPropertyChanged Members




		#region IEditableObject

		/// <summary>
		/// Text captured by BeginEdit and restored by CancelEdit; _editing tells whether a snapshot
		/// is active.
		/// </summary>
		string saveState;
		bool _editing;

		/// <summary>
		/// Only the first BeginEdit takes a snapshot, and later calls keep it. Example: text A,
		/// BeginEdit, type B, BeginEdit again, CancelEdit gives back A.
		/// </summary>
		void IEditableObject.BeginEdit() {
			if (!_editing){
				saveState = Sql;
				_editing = true;
			}
		}

		/// <summary>
		/// Writes the snapshot back through Sql to the editor; without an active edit the call does
		/// nothing.
		/// </summary>
		void IEditableObject.CancelEdit() {
			if (_editing){
				Sql = saveState;
				_editing = false;
			}
		}

		/// <summary>
		/// Keeps the current text and drops the snapshot, so a later CancelEdit without a new
		/// BeginEdit does nothing.
		/// </summary>
		void IEditableObject.EndEdit() {
			if (_editing){
				saveState = "";
				_editing = false;
			}
		}
		#endregion //IEditableObject





		#region Implementation of IControl et & IBindableControl

		/// <summary>
		/// Explicit IControl implementation: each member from here on forwards to the inherited
		/// Control member of the same name, so callers holding an IControl act on this wrapper and
		/// not on the inner editor.
		/// </summary>
		string IControl.AccessibleDefaultActionDescription {
			get { return AccessibleDefaultActionDescription; }
			set { AccessibleDefaultActionDescription = value; }
		}

		string IControl.AccessibleDescription {
			get { return AccessibleDescription; }
			set { AccessibleDescription = value; }
		}

		string IControl.AccessibleName {
			get { return AccessibleName; }
			set { AccessibleName = value; }
		}

		AccessibleRole IControl.AccessibleRole {
			get { return AccessibleRole; }
			set { AccessibleRole = value; }
		}


		int IControl.Bottom {
			get { return Bottom; }
		}

		/// <summary>
		/// Only a setter is implemented, so bounds can be assigned but not read through IControl.
		/// </summary>
		Rectangle IControl.Bounds {
			set { Bounds = value; }
		}

		bool IControl.CanFocus {
			get { return CanFocus; }
		}

		bool IControl.CanSelect {
			get { return CanSelect; }
		}

		bool IControl.Capture {
			get { return Capture; }
			set { Capture = value; }
		}

		bool IControl.CausesValidation {
			get { return CausesValidation; }
			set { CausesValidation = value; }
		}

		Rectangle IControl.ClientRectangle {
			get { return ClientRectangle; }
		}

		Size IControl.ClientSize {
			get { return ClientSize; }
			set { ClientSize = value; }
		}

		/// <summary>
		/// As on any Control, CompanyName, ProductName and ProductVersion come from the attributes
		/// of the assembly that defines this control's class.
		/// </summary>
		string IControl.CompanyName {
			get { return CompanyName; }
		}

		bool IControl.ContainsFocus {
			get { return ContainsFocus; }
		}

		/// <summary>
		/// Returns this user control's child collection, which holds the inner editor when one was
		/// created.
		/// </summary>
		Control.ControlCollection IControl.Controls {
			get { return Controls; }
		}

		bool IControl.Created {
			get { return Created; }
		}

		bool IControl.IsDisposed {
			get { return IsDisposed; }
		}

		bool IControl.Disposing {
			get { return Disposing; }
		}

		bool IControl.Enabled {
			get { return Enabled; }
			set { Enabled = value; }
		}

		bool IControl.HasChildren {
			get { return HasChildren; }
		}

		int IControl.Height {
			get { return Height; }
			set { Height = value; }
		}

		bool IControl.IsHandleCreated {
			get { return IsHandleCreated; }
		}

		bool IControl.IsAccessible {
			get { return IsAccessible; }
			set { IsAccessible = value; }
		}

		bool IControl.IsMirrored {
			get { return IsMirrored; }
		}

		int IControl.Left {
			get { return Left; }
			set { Left = value; }
		}

		Point IControl.Location {
			get { return Location; }
			set { Location = value; }
		}

		Padding IControl.Margin {
			get { return Margin; }
			set { Margin = value; }
		}

		string IControl.Name {
			get { return Name; }
			set { Name = value; }
		}

		Control IControl.Parent {
			get { return Parent; }
			set { Parent = value; }
		}

		string IControl.ProductName {
			get { return ProductName; }
		}

		string IControl.ProductVersion {
			get { return ProductVersion; }
		}

		bool IControl.RecreatingHandle {
			get { return RecreatingHandle; }
		}

		Region IControl.Region {
			get { return Region; }
			set { Region = value; }
		}

		int IControl.Right {
			get { return Right; }
		}

		Size IControl.Size {
			get { return Size; }
			set { Size = value; }
		}

		int IControl.TabIndex {
			get { return TabIndex; }
			set { TabIndex = value; }
		}

		bool IControl.TabStop {
			get { return TabStop; }
			set { TabStop = value; }
		}

		object IControl.Tag {
			get { return Tag; }
			set { Tag = value; }
		}

		int IControl.Top {
			get { return Top; }
			set { Top = value; }
		}

		Control IControl.TopLevelControl {
			get { return TopLevelControl; }
		}

		bool IControl.UseWaitCursor {
			get { return UseWaitCursor; }
			set { UseWaitCursor = value; }
		}

		bool IControl.Visible {
			get { return Visible; }
			set { Visible = value; }
		}

		int IControl.Width {
			get { return Width; }
			set { Width = value; }
		}

		Size IControl.PreferredSize {
			get { return PreferredSize; }
		}

		Padding IControl.Padding {
			get { return Padding; }
			set { Padding = value; }
		}

		ImeMode IControl.ImeMode {
			get { return ImeMode; }
			set { ImeMode = value; }
		}

		void IControl.ResetBindings() {
			ResetBindings();
		}

		/// <summary>
		/// Each event accessor from here on adds or removes the handler on the inherited event of
		/// the same name, so subscribing through IControl and subscribing directly give the same
		/// subscription.
		/// </summary>
		event EventHandler IControl.AutoSizeChanged {
			add { AutoSizeChanged += value; }
			remove { AutoSizeChanged -= value; }
		}

		event EventHandler IControl.BackColorChanged {
			add { BackColorChanged += value; }
			remove { BackColorChanged -= value; }
		}

		event EventHandler IControl.BackgroundImageChanged {
			add { BackgroundImageChanged += value; }
			remove { BackgroundImageChanged -= value; }
		}

		event EventHandler IControl.BackgroundImageLayoutChanged {
			add { BackgroundImageLayoutChanged += value; }
			remove { BackgroundImageLayoutChanged -= value; }
		}

		event EventHandler IControl.BindingContextChanged {
			add { BindingContextChanged += value; }
			remove { BindingContextChanged -= value; }
		}

		event EventHandler IControl.CausesValidationChanged {
			add { CausesValidationChanged += value; }
			remove { CausesValidationChanged -= value; }
		}

		event EventHandler IControl.ClientSizeChanged {
			add { ClientSizeChanged += value; }
			remove { ClientSizeChanged -= value; }
		}

		event EventHandler IControl.ContextMenuChanged {
			add { ContextMenuChanged += value; }
			remove { ContextMenuChanged -= value; }
		}

		event EventHandler IControl.ContextMenuStripChanged {
			add { ContextMenuStripChanged += value; }
			remove { ContextMenuStripChanged -= value; }
		}

		event EventHandler IControl.CursorChanged {
			add { CursorChanged += value; }
			remove { CursorChanged -= value; }
		}

		event EventHandler IControl.DockChanged {
			add { DockChanged += value; }
			remove { DockChanged -= value; }
		}

		event EventHandler IControl.EnabledChanged {
			add { EnabledChanged += value; }
			remove { EnabledChanged -= value; }
		}

		event EventHandler IControl.FontChanged {
			add { FontChanged += value; }
			remove { FontChanged -= value; }
		}

		event EventHandler IControl.ForeColorChanged {
			add { ForeColorChanged += value; }
			remove { ForeColorChanged -= value; }
		}

		event EventHandler IControl.LocationChanged {
			add { LocationChanged += value; }
			remove { LocationChanged -= value; }
		}

		event EventHandler IControl.MarginChanged {
			add { MarginChanged += value; }
			remove { MarginChanged -= value; }
		}

		event EventHandler IControl.RegionChanged {
			add { RegionChanged += value; }
			remove { RegionChanged -= value; }
		}

		event EventHandler IControl.RightToLeftChanged {
			add { RightToLeftChanged += value; }
			remove { RightToLeftChanged -= value; }
		}

		event EventHandler IControl.SizeChanged {
			add { SizeChanged += value; }
			remove { SizeChanged -= value; }
		}

		event EventHandler IControl.TabIndexChanged {
			add { TabIndexChanged += value; }
			remove { TabIndexChanged -= value; }
		}

		event EventHandler IControl.TabStopChanged {
			add { TabStopChanged += value; }
			remove { TabStopChanged -= value; }
		}

		/// <summary>
		/// This is the user control's own TextChanged; the shown code reports editor text changes
		/// through PropertyChanged for Sql instead.
		/// </summary>
		event EventHandler IControl.TextChanged {
			add { TextChanged += value; }
			remove { TextChanged -= value; }
		}

		event EventHandler IControl.VisibleChanged {
			add { VisibleChanged += value; }
			remove { VisibleChanged -= value; }
		}

		event EventHandler IControl.Click {
			add { Click += value; }
			remove { Click -= value; }
		}

		event ControlEventHandler IControl.ControlAdded {
			add { ControlAdded += value; }
			remove { ControlAdded -= value; }
		}

		event ControlEventHandler IControl.ControlRemoved {
			add { ControlRemoved += value; }
			remove { ControlRemoved -= value; }
		}

		event DragEventHandler IControl.DragDrop {
			add { DragDrop += value; }
			remove { DragDrop -= value; }
		}

		event DragEventHandler IControl.DragEnter {
			add { DragEnter += value; }
			remove { DragEnter -= value; }
		}

		event DragEventHandler IControl.DragOver {
			add { DragOver += value; }
			remove { DragOver -= value; }
		}

		event EventHandler IControl.DragLeave {
			add { DragLeave += value; }
			remove { DragLeave -= value; }
		}

		event GiveFeedbackEventHandler IControl.GiveFeedback {
			add { GiveFeedback += value; }
			remove { GiveFeedback -= value; }
		}

		event EventHandler IControl.HandleCreated {
			add { HandleCreated += value; }
			remove { HandleCreated -= value; }
		}

		event EventHandler IControl.HandleDestroyed {
			add { HandleDestroyed += value; }
			remove { HandleDestroyed -= value; }
		}

		event HelpEventHandler IControl.HelpRequested {
			add { HelpRequested += value; }
			remove { HelpRequested -= value; }
		}

		event InvalidateEventHandler IControl.Invalidated {
			add { Invalidated += value; }
			remove { Invalidated -= value; }
		}

		event EventHandler IControl.PaddingChanged {
			add { PaddingChanged += value; }
			remove { PaddingChanged -= value; }
		}

		event PaintEventHandler IControl.Paint {
			add { Paint += value; }
			remove { Paint -= value; }
		}

		event QueryContinueDragEventHandler IControl.QueryContinueDrag {
			add { QueryContinueDrag += value; }
			remove { QueryContinueDrag -= value; }
		}

		event QueryAccessibilityHelpEventHandler IControl.QueryAccessibilityHelp {
			add { QueryAccessibilityHelp += value; }
			remove { QueryAccessibilityHelp -= value; }
		}

		event EventHandler IControl.DoubleClick {
			add { DoubleClick += value; }
			remove { DoubleClick -= value; }
		}

		/// <summary>
		/// Enter and Leave here are this wrapper's own focus events, separate from EnterInEditor
		/// and LeaveFromEditor, which report focus changes of the inner editor.
		/// </summary>
		event EventHandler IControl.Enter {
			add { Enter += value; }
			remove { Enter -= value; }
		}

		event EventHandler IControl.GotFocus {
			add { GotFocus += value; }
			remove { GotFocus -= value; }
		}

		event KeyEventHandler IControl.KeyDown {
			add { KeyDown += value; }
			remove { KeyDown -= value; }
		}

		event KeyPressEventHandler IControl.KeyPress {
			add { KeyPress += value; }
			remove { KeyPress -= value; }
		}

		event KeyEventHandler IControl.KeyUp {
			add { KeyUp += value; }
			remove { KeyUp -= value; }
		}

		event LayoutEventHandler IControl.Layout {
			add { Layout += value; }
			remove { Layout -= value; }
		}

		event EventHandler IControl.Leave {
			add { Leave += value; }
			remove { Leave -= value; }
		}

		event EventHandler IControl.LostFocus {
			add { LostFocus += value; }
			remove { LostFocus -= value; }
		}

		event MouseEventHandler IControl.MouseClick {
			add { MouseClick += value; }
			remove { MouseClick -= value; }
		}

		event MouseEventHandler IControl.MouseDoubleClick {
			add { MouseDoubleClick += value; }
			remove { MouseDoubleClick -= value; }
		}

		event EventHandler IControl.MouseCaptureChanged {
			add { MouseCaptureChanged += value; }
			remove { MouseCaptureChanged -= value; }
		}

		event MouseEventHandler IControl.MouseDown {
			add { MouseDown += value; }
			remove { MouseDown -= value; }
		}

		event EventHandler IControl.MouseEnter {
			add { MouseEnter += value; }
			remove { MouseEnter -= value; }
		}

		event EventHandler IControl.MouseLeave {
			add { MouseLeave += value; }
			remove { MouseLeave -= value; }
		}

		event EventHandler IControl.MouseHover {
			add { MouseHover += value; }
			remove { MouseHover -= value; }
		}

		event MouseEventHandler IControl.MouseMove {
			add { MouseMove += value; }
			remove { MouseMove -= value; }
		}

		event MouseEventHandler IControl.MouseUp {
			add { MouseUp += value; }
			remove { MouseUp -= value; }
		}

		event MouseEventHandler IControl.MouseWheel {
			add { MouseWheel += value; }
			remove { MouseWheel -= value; }
		}

		event EventHandler IControl.Move {
			add { Move += value; }
			remove { Move -= value; }
		}

		event EventHandler IControl.Resize {
			add { Resize += value; }
			remove { Resize -= value; }
		}

		event UICuesEventHandler IControl.ChangeUICues {
			add { ChangeUICues += value; }
			remove { ChangeUICues -= value; }
		}

		event EventHandler IControl.StyleChanged {
			add { StyleChanged += value; }
			remove { StyleChanged -= value; }
		}

		event EventHandler IControl.SystemColorsChanged {
			add { SystemColorsChanged += value; }
			remove { SystemColorsChanged -= value; }
		}

		/// <summary>
		/// These are this control's own validation events, part of the same validation step that
		/// writes bound values back when the mode is OnValidation.
		/// </summary>
		event CancelEventHandler IControl.Validating {
			add { Validating += value; }
			remove { Validating -= value; }
		}

		event EventHandler IControl.Validated {
			add { Validated += value; }
			remove { Validated -= value; }
		}

		event EventHandler IControl.ParentChanged {
			add { ParentChanged += value; }
			remove { ParentChanged -= value; }
		}

		event EventHandler IControl.ImeModeChanged {
			add { ImeModeChanged += value; }
			remove { ImeModeChanged -= value; }
		}

		/// <summary>
		/// BeginInvoke and Invoke run the delegate on the thread that owns this control's handle,
		/// asynchronously and synchronously respectively.
		/// </summary>
		IAsyncResult IControl.BeginInvoke(Delegate method) {
			return BeginInvoke(method);
		}

		void IControl.BringToFront() {
			BringToFront();
		}

		bool IControl.Contains(Control ctl) {
			return Contains(ctl);
		}

		Graphics IControl.CreateGraphics() {
			return CreateGraphics();
		}

		void IControl.CreateControl() {
			CreateControl();
		}

		DragDropEffects IControl.DoDragDrop(object data, DragDropEffects effect) {
			return DoDragDrop(data, effect);
		}

		void IControl.DrawToBitmap(Bitmap bitmap, Rectangle ctl) {
			DrawToBitmap(bitmap, ctl);
		}

		Form IControl.FindForm() {
			return FindForm();
		}

		/// <summary>
		/// Returns whether this control received input focus.
		/// </summary>
		bool IControl.Focus() {
			return Focus();
		}

		Control IControl.GetChildAtPoint(Point pt, GetChildAtPointSkip skipValue) {
			return GetChildAtPoint(pt, skipValue);
		}

		Control IControl.GetChildAtPoint(Point pt) {
			return GetChildAtPoint(pt);
		}

		IContainerControl IControl.GetContainerControl() {
			return GetContainerControl();
		}

		Control IControl.GetNextControl(Control ctl, bool forward) {
			return GetNextControl(ctl, forward);
		}

		void IControl.Hide() {
			Hide();
		}

		/// <summary>
		/// All Invalidate overloads map one to one onto Control.Invalidate; the invalidateChildren
		/// flag controls whether child controls, such as the editor, are repainted too.
		/// </summary>
		void IControl.Invalidate(Region region) {
			Invalidate(region);
		}

		void IControl.Invalidate(Region region, bool invalidateChildren) {
			Invalidate(region, invalidateChildren);
		}

		void IControl.Invalidate() {
			Invalidate();
		}

		void IControl.Invalidate(bool invalidateChildren) {
			Invalidate(invalidateChildren);
		}

		void IControl.Invalidate(Rectangle rc) {
			Invalidate(rc);
		}

		void IControl.Invalidate(Rectangle rc, bool invalidateChildren) {
			Invalidate(rc, invalidateChildren);
		}

		object IControl.Invoke(Delegate method) {
			return Invoke(method);
		}

		void IControl.PerformLayout() {
			PerformLayout();
		}

		void IControl.PerformLayout(Control affectedControl, string affectedProperty) {
			PerformLayout(affectedControl, affectedProperty);
		}

		Point IControl.PointToClient(Point p) {
			return PointToClient(p);
		}

		Point IControl.PointToScreen(Point p) {
			return PointToScreen(p);
		}

		Rectangle IControl.RectangleToClient(Rectangle r) {
			return RectangleToClient(r);
		}

		Rectangle IControl.RectangleToScreen(Rectangle r) {
			return RectangleToScreen(r);
		}

		/// <summary>
		/// SuspendLayout and ResumeLayout pair as on any Control; ResumeLayout(false) resumes
		/// without laying out at once.
		/// </summary>
		void IControl.ResumeLayout() {
			ResumeLayout();
		}

		void IControl.ResumeLayout(bool performLayout) {
			ResumeLayout(performLayout);
		}

		/// <summary>
		/// Scales this control and its children by the given ratio.
		/// </summary>
		void IControl.Scale(SizeF ratio) {
			Scale(ratio);
		}

		void IControl.Select() {
			Select();
		}

		bool IControl.SelectNextControl(Control ctl, bool forward, bool tabStopOnly, bool nested, bool wrap) {
			return SelectNextControl(ctl, forward, tabStopOnly, nested, wrap);
		}

		void IControl.SendToBack() {
			SendToBack();
		}

		void IControl.SetBounds(int x, int y, int width, int height) {
			SetBounds(x, y, width, height);
		}

		void IControl.SetBounds(int x, int y, int width, int height, BoundsSpecified specified) {
			SetBounds(x, y, width, height, specified);
		}

		void IControl.Show() {
			Show();
		}

		void IControl.SuspendLayout() {
			SuspendLayout();
		}

		/// <summary>
		/// Forces an immediate repaint of any invalidated area of this control.
		/// </summary>
		void IControl.Update() {
			Update();
		}

		/// <summary>
		/// Returns ImeMode to its default value, as on any Control.
		/// </summary>
		void IControl.ResetImeMode() {
			ResetImeMode();
		}

		#endregion //Implementation of IControl & IBindableControl

	}
}
