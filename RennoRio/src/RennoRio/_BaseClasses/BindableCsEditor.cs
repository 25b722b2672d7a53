/*
 * Hosts a text editor that is created at run time by reflection and exposes its text as the
 * bindable CsCode property, so a DataTable column can be edited through Windows Forms data
 * binding. Either CreateBinding overload links BindedProperty to the column named by Source and
 * enables the control, and ClearBinding removes every binding and may blank and disable the
 * editor. Editor text changes are reported as PropertyChanged for CsCode. BeginEdit, CancelEdit
 * and EndEdit keep a one-level snapshot of the text for rollback. The long trailing region
 * implements IControl explicitly by forwarding each member and event to the inherited UserControl.
 */
using System;
using System.Data;
using MercatorApi;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.ComponentModel.Design;

namespace RennoRio._BaseClasses {
    /// <summary>
    /// ToolboxItem(false) keeps this control out of the Visual Studio Toolbox. Every IControl
    /// member is implemented explicitly, so those members are reachable only through an IControl
    /// reference, while the plain Control members stay public as usual.
    /// </summary>
    [ToolboxItem(false), DesignerCategory("")]
    public class BindableCsEditor : UserControl, RennoRio.Interfaces.IBindableControl, RennoRio.Interfaces.IControl, INotifyPropertyChanged, IEditableObject {
        #region private members
        /// <summary>
        /// Stays null when the constructor returns early on the design-mode flag or when reflection
        /// yields null, and every use of it below is guarded by a null check.
        /// </summary>
        RennoRio.Interfaces.IEditor editor;
        /// <summary>
        /// Set by both CreateBinding overloads to the table that was bound, and only when a binding
        /// was actually added.
        /// </summary>
        DataTable defaultDataTable;
        #endregion


        /// <summary>
        /// The editor is built only at run time. Nothing is created while the design-mode flag is
        /// set, so the designer shows an empty UserControl and CsCode reads as an empty string.
        /// </summary>
        public BindableCsEditor() {
            if (Globals.DesignModeFlag) return;
            // The assembly file name and the type name are passed as strings, so the editor type
            // is resolved only when this line runs. A null result leaves the control with no child
            // editor.
            object o = _Divers.InstanciateObjectWithReflection("ScintillaEditor.dll", "ScintillaEditor.ScintillaEditor");
            if (o != null) {
                editor = (RennoRio.Interfaces.IEditor)o;
                // Fill docking makes the editor cover the whole user control, so it resizes with
                // it and the fixed location at the origin is only a starting value.
                editor.Dock = DockStyle.Fill;
                editor.Location = new Point(0, 0);
                editor.Name = "editor";
                editor.TabIndex = 0;
                // The double cast through object is needed because IEditor is not statically a
                // Control. The cast compiles, but it throws at run time if the created object is
                // not a Control.
                this.Controls.Add((Control)(object)editor);
                // Only these three editor events are forwarded. TextChanged becomes a
                // PropertyChanged notification, and Enter and Leave become EnterInEditor and
                // LeaveFromEditor.
                editor.TextChanged += editor_TextChanged;
                editor.Enter += editor_Enter;
                editor.Leave += editor_Leave;
            }
        }

        #region Bind proerties

        /// <summary>
        /// Name of the DataTable column to bind. CreateBinding adds no binding when the IsNull
        /// check on this value yields an empty string.
        /// </summary>
        private string _source = "";
        [DefaultValue(""), Description("Mercator : field in the bounded DataTable"), Category("Data")]
        public string Source { get { return _source; } set { _source = value; } }

        /// <summary>
        /// Name of this control's property passed to DataBindings.Add. The default, CsCode, binds
        /// the editor text, and ClearBinding blanks the editor only when this value is exactly
        /// CsCode.
        /// </summary>
        private string _value = "CsCode";
        [DefaultValue("CsCode"), Category("Data"), Description("Mercator : binded property of this control")]
        public string BindedProperty { get { return _value; } set { _value = value; } }

        /// <summary>
        /// Checks the source before binding. The BindingSource must wrap a DataSet, and its
        /// DataMember must name a table in that DataSet. Otherwise an ApplicationException is
        /// thrown and nothing is bound or enabled.
        /// </summary>
        public void CreateBinding(BindingSource bindingSource) {
            if (!(bindingSource.DataSource is DataSet)) {
                throw new ApplicationException("Mercator : datasource specified is not a dataset");
            }
            DataSet ds = (DataSet)bindingSource.DataSource;
            if (!ds.Tables.Contains(bindingSource.DataMember)) {
                throw new ApplicationException(string.Format("Mercator : table name '{0}' specified not found in datasource", bindingSource.DataMember));
            }
            if (MercatorApi.Api.IsNull(_source)!="") {
                // Binds BindedProperty to the Source column without formatting, and with
                // OnValidation, so the column is written only when the control validates, for
                // example on leaving it. A second call adds another binding on the same property,
                // which DataBindings rejects.
                this.DataBindings.Add(_value, bindingSource, _source,
                false, DataSourceUpdateMode.OnValidation);
                this.defaultDataTable =  ds.Tables[bindingSource.DataMember];
            }
            // Runs whether or not a binding was added, so a control with an unset Source is still
            // enabled.
            this.Enabled = true;
        }

        /// <summary>
        /// Binds straight to a DataTable with no checks on the table or column. The rules for
        /// Source, BindedProperty, OnValidation and Enabled are the same as in the BindingSource
        /// overload.
        /// </summary>
        public void CreateBinding(DataTable dt) {
            if (MercatorApi.Api.IsNull(_source) != "") {
                Binding result = this.DataBindings.Add(_value, dt, _source,
                    false, DataSourceUpdateMode.OnValidation);
                this.defaultDataTable = dt;
            }
            this.Enabled = true;
        }

        /// <summary>
        /// Removes every binding on this control, not only the one added by CreateBinding. The
        /// editor is emptied and the control disabled only when the bound property is CsCode, so
        /// with any other BindedProperty the text and Enabled state are left as they are.
        /// </summary>
        public void ClearBinding() {
            this.DataBindings.Clear();
            if (_value == "CsCode") { // clear texteditor
                // Clearing happens after the bindings are removed, so the empty text is not pushed
                // back into the old column.
                CsCode = "";
                this.Enabled = false;
            }
        }
        #endregion

        /// <summary>
        /// Reads and writes the hosted editor's Text. With no editor the getter returns an empty
        /// string and the setter does nothing, so binding and edit snapshots still work, on empty
        /// text.
        /// </summary>
        public string CsCode {
            get { if (editor != null) return editor.Text; else return ""; }
            set { if (editor != null) editor.Text = value; }
        }

        /// <summary>
        /// Detaches the Enter and Leave handlers from the editor before the base class disposes the
        /// child controls.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (editor != null) {
                editor.Enter -= editor_Enter;
                editor.Leave -= editor_Leave;
            }
            base.Dispose(disposing);
        }

        // custom event
        public event EventHandler EnterInEditor;
        /// <summary>
        /// Re-raises the editor's Enter with this control as sender and fresh EventArgs, so
        /// subscribers see the user control rather than the inner editor.
        /// </summary>
        void editor_Enter(object sender, EventArgs e) {
            if (EnterInEditor != null) EnterInEditor(this, new EventArgs());
        }
        public event EventHandler LeaveFromEditor;
        /// <summary>
        /// Same forwarding as editor_Enter, for the editor's Leave event.
        /// </summary>
        void editor_Leave(object sender, EventArgs e) {
            if (LeaveFromEditor != null) LeaveFromEditor(this, new EventArgs());
        }

        // binding event
        void editor_TextChanged(object sender, EventArgs e) {
            // The editor's TextChanged is turned into a PropertyChanged for CsCode, so listeners
            // on this control learn that the bound text changed.
            OnPropertyChanged("CsCode");
        }
        #region IEditableObject Members

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged only when it has subscribers, with the given property name as the
        /// event argument.
        /// </summary>
        protected void OnPropertyChanged(string propertyName) {
            if (PropertyChanged != null) {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Text captured by BeginEdit and restored by CancelEdit. It is valid only while editing is
        /// true.
        /// </summary>
        private string snapshot;
        /// <summary>
        /// Guards against nested edits, so only the first BeginEdit of an edit takes a snapshot.
        /// </summary>
        private bool editing;

        /// <summary>
        /// Repeated BeginEdit calls keep the first snapshot. For example, with text "a", BeginEdit
        /// stores "a". If the user types "ab" and BeginEdit is called again, the snapshot stays
        /// "a", and CancelEdit then restores "a".
        /// </summary>
        void IEditableObject.BeginEdit() {
            if (!editing) {
                snapshot = CsCode;
                editing = true;
            }
        }
        /// <summary>
        /// Writes the snapshot back through CsCode and ends the edit. The call does nothing when no
        /// edit is open, so a CancelEdit with no BeginEdit never overwrites the text.
        /// </summary>
        void IEditableObject.CancelEdit() {
            if (editing) {
                CsCode = snapshot;
                editing = false;
            }
        }
        /// <summary>
        /// Commits by dropping the snapshot and leaving the current text in place. A later
        /// CancelEdit is ignored until a new BeginEdit.
        /// </summary>
        void IEditableObject.EndEdit() {
            if (editing) {
                snapshot = "";
                editing = false;
            }
        }

        #endregion

        #region Ibindablecontrol member : copy each method to call them in the XXXeditor class
        /// <summary>
        /// Each property in this region returns or sets the inherited Control property of the same
        /// name, so reading or writing it through IControl has exactly the Control behaviour.
        /// </summary>
        string RennoRio.Interfaces.IControl.AccessibleDefaultActionDescription {
            get {
                return this.AccessibleDefaultActionDescription;
            }
            set {
                this.AccessibleDefaultActionDescription = value;
            }
        }

        string RennoRio.Interfaces.IControl.AccessibleDescription {
            get {
                return this.AccessibleDescription;
            }
            set {
                this.AccessibleDescription = value;
            }
        }

        string RennoRio.Interfaces.IControl.AccessibleName {
            get {
                return this.AccessibleName;
            }
            set {
                this.AccessibleName = value;
            }
        }

        System.Windows.Forms.AccessibleRole RennoRio.Interfaces.IControl.AccessibleRole {
            get {
                return this.AccessibleRole;
            }
            set {
                this.AccessibleRole = value;
            }
        }

        /// <summary>
        /// Read-only through IControl because only a getter is declared. Bottom is computed by
        /// Control from Top plus Height.
        /// </summary>
        int RennoRio.Interfaces.IControl.Bottom {
            get { return this.Bottom; }
        }

        /// <summary>
        /// Write-only through IControl. Setting Bounds moves and resizes this control in a single
        /// step.
        /// </summary>
        System.Drawing.Rectangle RennoRio.Interfaces.IControl.Bounds {
            set { this.Bounds = value; }
        }

        bool RennoRio.Interfaces.IControl.CanFocus {
            get { return this.CanFocus; }
        }

        bool RennoRio.Interfaces.IControl.CanSelect {
            get { return this.CanSelect; }
        }

        /// <summary>
        /// Setting Capture to true makes this control receive mouse input even when the pointer is
        /// outside it.
        /// </summary>
        bool RennoRio.Interfaces.IControl.Capture {
            get {
                return this.Capture;
            }
            set {
                this.Capture = value;
            }
        }

        /// <summary>
        /// Determines whether leaving this control raises Validating and Validated. The
        /// OnValidation bindings created above write their value back only through that validation
        /// step.
        /// </summary>
        bool RennoRio.Interfaces.IControl.CausesValidation {
            get {
                return this.CausesValidation;
            }
            set {
                this.CausesValidation = value;
            }
        }

        System.Drawing.Rectangle RennoRio.Interfaces.IControl.ClientRectangle {
            get { return this.ClientRectangle; }
        }

        System.Drawing.Size RennoRio.Interfaces.IControl.ClientSize {
            get {
                return this.ClientSize;
            }
            set {
                this.ClientSize = value;
            }
        }

        string RennoRio.Interfaces.IControl.CompanyName {
            get { return this.CompanyName; }
        }

        bool RennoRio.Interfaces.IControl.ContainsFocus {
            get { return this.ContainsFocus; }
        }

        /// <summary>
        /// Returns the live child collection, which holds the reflected editor once the constructor
        /// has added it, so changes made through IControl affect this control directly.
        /// </summary>
        System.Windows.Forms.Control.ControlCollection RennoRio.Interfaces.IControl.Controls {
            get { return this.Controls; }
        }

        bool RennoRio.Interfaces.IControl.Created {
            get { return this.Created; }
        }

        /// <summary>
        /// IsDisposed and Disposing let IControl callers check whether this control is disposed or
        /// being disposed before they touch the editor.
        /// </summary>
        bool RennoRio.Interfaces.IControl.IsDisposed {
            get { return this.IsDisposed; }
        }

        bool RennoRio.Interfaces.IControl.Disposing {
            get { return this.Disposing; }
        }

        /// <summary>
        /// The same Enabled that CreateBinding sets to true and ClearBinding may set to false, so a
        /// write here can be overridden by the next binding call.
        /// </summary>
        bool RennoRio.Interfaces.IControl.Enabled {
            get {
                return this.Enabled;
            }
            set {
                this.Enabled = value;
            }
        }

        bool RennoRio.Interfaces.IControl.HasChildren {
            get { return this.HasChildren; }
        }

        int RennoRio.Interfaces.IControl.Height {
            get {
                return this.Height;
            }
            set {
                this.Height = value;
            }
        }

        /// <summary>
        /// False until the window handle exists. The Invoke and BeginInvoke forwarders below need a
        /// handle to marshal calls.
        /// </summary>
        bool RennoRio.Interfaces.IControl.IsHandleCreated {
            get { return this.IsHandleCreated; }
        }

        bool RennoRio.Interfaces.IControl.IsAccessible {
            get {
                return this.IsAccessible;
            }
            set {
                this.IsAccessible = value;
            }
        }

        bool RennoRio.Interfaces.IControl.IsMirrored {
            get { return this.IsMirrored; }
        }

        int RennoRio.Interfaces.IControl.Left {
            get {
                return this.Left;
            }
            set {
                this.Left = value;
            }
        }

        System.Drawing.Point RennoRio.Interfaces.IControl.Location {
            get {
                return this.Location;
            }
            set {
                this.Location = value;
            }
        }

        System.Windows.Forms.Padding RennoRio.Interfaces.IControl.Margin {
            get {
                return this.Margin;
            }
            set {
                this.Margin = value;
            }
        }

        string RennoRio.Interfaces.IControl.Name {
            get {
                return this.Name;
            }
            set {
                this.Name = value;
            }
        }

        /// <summary>
        /// Setting Parent moves this control into another container's control collection, and null
        /// detaches it.
        /// </summary>
        System.Windows.Forms.Control RennoRio.Interfaces.IControl.Parent {
            get {
                return this.Parent;
            }
            set {
                this.Parent = value;
            }
        }

        string RennoRio.Interfaces.IControl.ProductName {
            get { return this.ProductName; }
        }

        string RennoRio.Interfaces.IControl.ProductVersion {
            get { return this.ProductVersion; }
        }

        bool RennoRio.Interfaces.IControl.RecreatingHandle {
            get { return this.RecreatingHandle; }
        }

        /// <summary>
        /// The Region reference is passed through as is, in both directions.
        /// </summary>
        System.Drawing.Region RennoRio.Interfaces.IControl.Region {
            get {
                return this.Region;
            }
            set {
                this.Region = value;
            }
        }

        int RennoRio.Interfaces.IControl.Right {
            get { return this.Right; }
        }

        System.Drawing.Size RennoRio.Interfaces.IControl.Size {
            get {
                return this.Size;
            }
            set {
                this.Size = value;
            }
        }

        /// <summary>
        /// This is the TabIndex of the user control itself. The inner editor's own TabIndex is set
        /// to 0 in the constructor.
        /// </summary>
        int RennoRio.Interfaces.IControl.TabIndex {
            get {
                return this.TabIndex;
            }
            set {
                this.TabIndex = value;
            }
        }

        bool RennoRio.Interfaces.IControl.TabStop {
            get {
                return this.TabStop;
            }
            set {
                this.TabStop = value;
            }
        }

        /// <summary>
        /// Holds any object through IControl. It is not used by the binding code in this class.
        /// </summary>
        object RennoRio.Interfaces.IControl.Tag {
            get {
                return this.Tag;
            }
            set {
                this.Tag = value;
            }
        }

        int RennoRio.Interfaces.IControl.Top {
            get {
                return this.Top;
            }
            set {
                this.Top = value;
            }
        }

        /// <summary>
        /// Returns the top-level window that contains this control, or null while the control is
        /// not on one.
        /// </summary>
        System.Windows.Forms.Control RennoRio.Interfaces.IControl.TopLevelControl {
            get { return this.TopLevelControl; }
        }

        bool RennoRio.Interfaces.IControl.UseWaitCursor {
            get {
                return this.UseWaitCursor;
            }
            set {
                this.UseWaitCursor = value;
            }
        }

        /// <summary>
        /// Visible also reads false while a parent is hidden, even when this control's own setting
        /// is true, following Control.
        /// </summary>
        bool RennoRio.Interfaces.IControl.Visible {
            get {
                return this.Visible;
            }
            set {
                this.Visible = value;
            }
        }

        int RennoRio.Interfaces.IControl.Width {
            get {
                return this.Width;
            }
            set {
                this.Width = value;
            }
        }

        /// <summary>
        /// Read-only. The value comes from the Control layout calculation and is not stored here.
        /// </summary>
        System.Drawing.Size RennoRio.Interfaces.IControl.PreferredSize {
            get { return this.PreferredSize; }
        }

        System.Windows.Forms.Padding RennoRio.Interfaces.IControl.Padding {
            get {
                return this.Padding;
            }
            set {
                this.Padding = value;
            }
        }

        System.Windows.Forms.ImeMode RennoRio.Interfaces.IControl.ImeMode {
            get {
                return this.ImeMode;
            }
            set {
                this.ImeMode = value;
            }
        }

        /// <summary>
        /// Each method in this region calls the inherited Control method with the same arguments
        /// and returns its result. ResetBindings is Control's own member and differs from
        /// ClearBinding.
        /// </summary>
        void RennoRio.Interfaces.IControl.ResetBindings() {
            this.ResetBindings();
        }


        /// <summary>
        /// BeginInvoke queues the delegate onto this control's UI thread and returns at once.
        /// Invoke, below, waits for it to finish.
        /// </summary>
        IAsyncResult RennoRio.Interfaces.IControl.BeginInvoke(System.Delegate value) {
            return this.BeginInvoke(value);
        }

        void RennoRio.Interfaces.IControl.BringToFront() {
            this.BringToFront();
        }

        bool RennoRio.Interfaces.IControl.Contains(System.Windows.Forms.Control value) {
            return this.Contains(value);
        }

        Graphics RennoRio.Interfaces.IControl.CreateGraphics() {
            return this.CreateGraphics();
        }

        void RennoRio.Interfaces.IControl.CreateControl() {
            this.CreateControl();
        }

        /// <summary>
        /// Starts a drag-and-drop operation from this control and returns the effect the drop
        /// target chose.
        /// </summary>
        DragDropEffects RennoRio.Interfaces.IControl.DoDragDrop(object data, DragDropEffects allowedEffects) {
            return this.DoDragDrop(data, allowedEffects);
        }

        void RennoRio.Interfaces.IControl.DrawToBitmap(Bitmap bitmap, Rectangle targetBounds) {
            this.DrawToBitmap(bitmap, targetBounds);
        }

        /// <summary>
        /// Returns the form that contains this control, or null when it is not hosted on one.
        /// </summary>
        Form RennoRio.Interfaces.IControl.FindForm() {
            return this.FindForm();
        }

        /// <summary>
        /// Focus on the user control may move focus into the inner editor, which then raises the
        /// editor's Enter and so EnterInEditor.
        /// </summary>
        bool RennoRio.Interfaces.IControl.Focus() {
            return this.Focus();
        }

        Control RennoRio.Interfaces.IControl.GetChildAtPoint(Point pt, GetChildAtPointSkip skip) {
            return this.GetChildAtPoint(pt, skip);
        }

        Control RennoRio.Interfaces.IControl.GetChildAtPoint(Point pt) {
            return this.GetChildAtPoint(pt);
        }

        IContainerControl RennoRio.Interfaces.IControl.GetContainerControl() {
            return this.GetContainerControl();
        }

        Control RennoRio.Interfaces.IControl.GetNextControl(Control ctl, bool forward) {
            return this.GetNextControl(ctl, forward);
        }

        void RennoRio.Interfaces.IControl.Hide() {
            this.Hide();
        }

        /// <summary>
        /// The six Invalidate overloads map one to one onto Control's overloads, covering a region,
        /// a rectangle or the whole control, with or without its children.
        /// </summary>
        void RennoRio.Interfaces.IControl.Invalidate(Region region) {
            this.Invalidate(region);
        }

        void RennoRio.Interfaces.IControl.Invalidate(Region region, bool invalidateChildren) {
            this.Invalidate(region, invalidateChildren);
        }

        void RennoRio.Interfaces.IControl.Invalidate() {
            this.Invalidate();
        }

        void RennoRio.Interfaces.IControl.Invalidate(bool invalidateChildren) {
            this.Invalidate(invalidateChildren);
        }

        void RennoRio.Interfaces.IControl.Invalidate(Rectangle rc) {
            this.Invalidate(rc);
        }

        void RennoRio.Interfaces.IControl.Invalidate(Rectangle rc, bool invalidateChildren) {
            this.Invalidate(rc, invalidateChildren);
        }

        /// <summary>
        /// Runs the delegate synchronously on the UI thread and returns its result.
        /// </summary>
        object RennoRio.Interfaces.IControl.Invoke(Delegate method) {
            return this.Invoke(method);
        }

        void RennoRio.Interfaces.IControl.PerformLayout() {
            this.PerformLayout();
        }

        /// <summary>
        /// Passes the affected control and property name through to the layout logic.
        /// </summary>
        void RennoRio.Interfaces.IControl.PerformLayout(Control affectedControl, string affectedProperty) {
            this.PerformLayout(affectedControl, affectedProperty);
        }

        Point RennoRio.Interfaces.IControl.PointToClient(Point p) {
            return this.PointToClient(p);
        }

        Point RennoRio.Interfaces.IControl.PointToScreen(Point p) {
            return this.PointToScreen(p);
        }

        Rectangle RennoRio.Interfaces.IControl.RectangleToClient(Rectangle r) {
            return this.RectangleToClient(r);
        }

        Rectangle RennoRio.Interfaces.IControl.RectangleToScreen(Rectangle r) {
            return this.RectangleToScreen(r);
        }

        /// <summary>
        /// ResumeLayout is meant to pair with SuspendLayout below, in the usual Control order of
        /// suspend, change, resume.
        /// </summary>
        void RennoRio.Interfaces.IControl.ResumeLayout() {
            this.ResumeLayout();
        }

        void RennoRio.Interfaces.IControl.ResumeLayout(bool value) {
            this.ResumeLayout(value);
        }

        void RennoRio.Interfaces.IControl.Scale(SizeF factor) {
            this.Scale(factor);
        }

        void RennoRio.Interfaces.IControl.Select() {
            this.Select();
        }
        /// <summary>
        /// Moves focus among this control's children, with the same arguments as
        /// Control.SelectNextControl.
        /// </summary>
        bool RennoRio.Interfaces.IControl.SelectNextControl(Control ctl, bool forward, bool tabStopOnly, bool nested, bool wrap) {
            return this.SelectNextControl(ctl, forward, tabStopOnly, nested, wrap);
        }

        void RennoRio.Interfaces.IControl.SendToBack() {
            this.SendToBack();
        }

        void RennoRio.Interfaces.IControl.SetBounds(int x, int y, int width, int height) {
            this.SetBounds(x, y, width, height);
        }

        /// <summary>
        /// The BoundsSpecified argument limits which of x, y, width and height are applied.
        /// </summary>
        void RennoRio.Interfaces.IControl.SetBounds(int x, int y, int width, int height, BoundsSpecified specified) {
            this.SetBounds(x, y, width, height, specified);
        }

        void RennoRio.Interfaces.IControl.Show() {
            this.Show();
        }

        void RennoRio.Interfaces.IControl.SuspendLayout() {
            this.SuspendLayout();
        }

        void RennoRio.Interfaces.IControl.Update() {
            this.Update();
        }

        void RennoRio.Interfaces.IControl.ResetImeMode() {
            this.ResetImeMode();
        }

        /// <summary>
        /// Each event in this region adds or removes the handler on the inherited Control event of
        /// the same name. A subscription made through IControl is therefore the same as one made on
        /// the control directly, and it is raised by Control itself.
        /// </summary>
        event System.EventHandler RennoRio.Interfaces.IControl.AutoSizeChanged {
            add { AutoSizeChanged += value; }
            remove { AutoSizeChanged -= value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.BackColorChanged {
            add { this.BackColorChanged += value; }
            remove { this.BackColorChanged -= value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.BackgroundImageChanged {
            add { this.BackgroundImageChanged += value; }
            remove { this.BackgroundImageChanged -= value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.BackgroundImageLayoutChanged {
            add { this.BackgroundImageLayoutChanged += value; }
            remove { this.BackgroundImageLayoutChanged -= value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.BindingContextChanged {
            add { this.BindingContextChanged += value; }
            remove { this.BindingContextChanged -= value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.CausesValidationChanged {
            add { this.CausesValidationChanged += value; }
            remove { this.CausesValidationChanged -= value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.ClientSizeChanged {
            add { this.ClientSizeChanged += value; }
            remove { this.ClientSizeChanged -= value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.ContextMenuChanged {
            add { this.ContextMenuChanged += value; }
            remove { this.ContextMenuChanged -= value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.ContextMenuStripChanged {
            add { this.ContextMenuStripChanged += value; }
            remove { this.ContextMenuStripChanged -= value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.CursorChanged {
            add { this.CursorChanged += value; }
            remove { this.CursorChanged -= value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.DockChanged {
            add { this.DockChanged += value; }
            remove { this.DockChanged -= value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.EnabledChanged {
            add { this.EnabledChanged += value; }
            remove { this.EnabledChanged -= value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.FontChanged {
            add { this.FontChanged += value; }
            remove { this.FontChanged -= value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.ForeColorChanged {
            add { this.ForeColorChanged += value; }
            remove { this.ForeColorChanged -= value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.LocationChanged {
            add { this.LocationChanged += value; }
            remove { this.LocationChanged -= value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.MarginChanged {
            add { this.MarginChanged += value; }
            remove { this.MarginChanged -= value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.RegionChanged {
            add { this.RegionChanged += value; }
            remove { this.RegionChanged -= value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.RightToLeftChanged {
            add { this.RightToLeftChanged += value; }
            remove { this.RightToLeftChanged -= value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.SizeChanged {
            add { this.SizeChanged += value; }
            remove { this.SizeChanged -= value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.TabIndexChanged {
            add { this.TabIndexChanged += value; }
            remove { this.TabIndexChanged -= value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.TabStopChanged {
            add { this.TabStopChanged += value; }
            remove { this.TabStopChanged -= value; }
        }

        /// <summary>
        /// This is the user control's own TextChanged, not the editor's. Changes to the editor text
        /// are reported through PropertyChanged for CsCode instead.
        /// </summary>
        event EventHandler RennoRio.Interfaces.IControl.TextChanged {
            add { this.TextChanged += value; }
            remove { this.TextChanged -= value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.VisibleChanged {
            add { this.VisibleChanged += value; }
            remove { this.VisibleChanged -= value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.Click {
            add { this.Click += value; }
            remove { this.Click -= value; }
        }

        event ControlEventHandler RennoRio.Interfaces.IControl.ControlAdded {
            add { this.ControlAdded += value; }
            remove { this.ControlAdded -= value; }
        }

        event ControlEventHandler RennoRio.Interfaces.IControl.ControlRemoved {
            add { this.ControlRemoved += value; }
            remove { this.ControlRemoved -= value; }
        }

        event DragEventHandler RennoRio.Interfaces.IControl.DragDrop {
            add { this.DragDrop += value; }
            remove { this.DragDrop -= value; }
        }

        event DragEventHandler RennoRio.Interfaces.IControl.DragEnter {
            add { this.DragEnter += value; }
            remove { this.DragEnter -= value; }
        }

        event DragEventHandler RennoRio.Interfaces.IControl.DragOver {
            add { this.DragOver += value; }
            remove { this.DragOver -= value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.DragLeave {
            add { this.DragLeave += value; }
            remove { this.DragLeave -= value; }
        }

        event GiveFeedbackEventHandler RennoRio.Interfaces.IControl.GiveFeedback {
            add { this.GiveFeedback += value; }
            remove { this.GiveFeedback -= value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.HandleCreated {
            add { this.HandleCreated += value; }
            remove { this.HandleCreated -= value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.HandleDestroyed {
            add { this.HandleDestroyed += value; }
            remove { this.HandleDestroyed -= value; }
        }

        event HelpEventHandler RennoRio.Interfaces.IControl.HelpRequested {
            add { this.HelpRequested += value; }
            remove { this.HelpRequested -= value; }
        }

        event InvalidateEventHandler RennoRio.Interfaces.IControl.Invalidated {
            add { this.Invalidated += value; }
            remove { this.Invalidated -= value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.PaddingChanged {
            add { this.PaddingChanged += value; }
            remove { this.PaddingChanged -= value; }
        }

        event PaintEventHandler RennoRio.Interfaces.IControl.Paint {
            add { this.Paint += value; }
            remove { this.Paint -= value; }
        }

        event QueryContinueDragEventHandler RennoRio.Interfaces.IControl.QueryContinueDrag {
            add { this.QueryContinueDrag += value; }
            remove { this.QueryContinueDrag -= value; }
        }

        event QueryAccessibilityHelpEventHandler RennoRio.Interfaces.IControl.QueryAccessibilityHelp {
            add { this.QueryAccessibilityHelp += value; }
            remove { this.QueryAccessibilityHelp -= value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.DoubleClick {
            add { this.DoubleClick += value; }
            remove { this.DoubleClick -= value; }
        }

        /// <summary>
        /// Enter and Leave here belong to the user control. The editor's Enter and Leave are
        /// exposed separately as EnterInEditor and LeaveFromEditor.
        /// </summary>
        event EventHandler RennoRio.Interfaces.IControl.Enter {
            add { this.Enter += value; }
            remove { this.Enter -= value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.GotFocus {
            add { this.GotFocus += value; }
            remove { this.GotFocus -= value; }
        }

        event KeyEventHandler RennoRio.Interfaces.IControl.KeyDown {
            add { this.KeyDown += value; }
            remove { this.KeyDown -= value; }
        }

        event KeyPressEventHandler RennoRio.Interfaces.IControl.KeyPress {
            add { this.KeyPress += value; }
            remove { this.KeyPress -= value; }
        }

        event KeyEventHandler RennoRio.Interfaces.IControl.KeyUp {
            add { this.KeyUp += value; }
            remove { this.KeyUp -= value; }
        }

        event LayoutEventHandler RennoRio.Interfaces.IControl.Layout {
            add { this.Layout += value; }
            remove { this.Layout -= value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.Leave {
            add { this.Leave += value; }
            remove { this.Leave -= value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.LostFocus {
            add { this.LostFocus += value; }
            remove { this.LostFocus -= value; }
        }

		/// <summary>
		/// The mouse events belong to the user control surface. Because the editor fills the
		/// control, most mouse input goes to the editor, and these events see it only when Control
		/// raises them for this control.
		/// </summary>
		event MouseEventHandler RennoRio.Interfaces.IControl.MouseClick {
			add { this.MouseClick += value; }
			remove { this.MouseClick -= value; }
		}

		event MouseEventHandler RennoRio.Interfaces.IControl.MouseDoubleClick {
			add { this.MouseDoubleClick += value; }
			remove { this.MouseDoubleClick -= value; }
		}

		event EventHandler RennoRio.Interfaces.IControl.MouseCaptureChanged {
			add { this.MouseCaptureChanged += value; }
			remove { this.MouseCaptureChanged -= value; }
		}

        event MouseEventHandler RennoRio.Interfaces.IControl.MouseDown {
            add { this.MouseDown += value; }
            remove { this.MouseDown -= value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.MouseEnter {
            add { this.MouseEnter += value; }
            remove { this.MouseEnter -= value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.MouseLeave {
            add { this.MouseLeave += value; }
            remove { this.MouseLeave -= value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.MouseHover {
            add { this.MouseHover += value; }
            remove { this.MouseHover -= value; }
        }

        event MouseEventHandler RennoRio.Interfaces.IControl.MouseMove {
            add { this.MouseMove += value; }
            remove { this.MouseMove -= value; }
        }

        event MouseEventHandler RennoRio.Interfaces.IControl.MouseUp {
            add { this.MouseUp += value; }
            remove { this.MouseUp -= value; }
        }

        event MouseEventHandler RennoRio.Interfaces.IControl.MouseWheel {
            add { this.MouseWheel += value; }
            remove { this.MouseWheel -= value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.Move {
            add { this.Move += value; }
            remove { this.Move -= value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.Resize {
            add { this.Resize += value; }
            remove { this.Resize -= value; }
        }

        event UICuesEventHandler RennoRio.Interfaces.IControl.ChangeUICues {
            add { this.ChangeUICues += value; }
            remove { this.ChangeUICues -= value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.StyleChanged {
            add { this.StyleChanged += value; }
            remove { this.StyleChanged -= value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.SystemColorsChanged {
            add { this.SystemColorsChanged += value; }
            remove { this.SystemColorsChanged -= value; }
        }

        /// <summary>
        /// Validating can be cancelled by a handler. Validated follows a successful Validating, and
        /// the OnValidation bindings write to the column at that point.
        /// </summary>
        event CancelEventHandler RennoRio.Interfaces.IControl.Validating {
            add { this.Validating += value; }
            remove { this.Validating -= value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.Validated {
            add { this.Validated += value; }
            remove { this.Validated -= value; }
        }

        event EventHandler RennoRio.Interfaces.IControl.ParentChanged {
            add { this.ParentChanged += value; }
            remove { this.ParentChanged -= value; }
        }

        /// <summary>
        /// Last of the forwarded events. Together with the members above it, this completes the
        /// IControl surface the class declares.
        /// </summary>
        event EventHandler RennoRio.Interfaces.IControl.ImeModeChanged {
            add { this.ImeModeChanged += value; }
            remove { this.ImeModeChanged -= value; }
        }

        #endregion
    }
}
