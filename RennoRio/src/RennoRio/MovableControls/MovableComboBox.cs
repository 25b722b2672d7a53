/*
 * Shows a combo box whose selected value is bound to the column named by Source in row 0 of its
 * form's DataSource table. MakeDataBindings fills the list through PopulateList, then binds
 * SelectedValue to that column. In user mode, a new selection refills each child combo or tree
 * with the value as @id_parent and resets the child's column. OnAfterRead pushes the row value
 * into read-only controls. Several steps restore an Unchanged RowState when only this control's
 * own syncing touched the row.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using MercatorApi;
using RennoRio.MovableControls.Interfaces;
using RennoRio.MovableControls.Tools;
using RennoRio.Validators;

namespace RennoRio.MovableControls
{
    /// <summary>
    /// The hosting form reaches this control through its interfaces and sets Form before the event
    /// handlers below run, since most of them read Form or _form without a null check.
    /// </summary>
    [DesignerCategory(""), ToolboxItem(false)]
    public class MovableComboBox : _BaseClasses.ComboBoxExReadOnly, IMovableControlWithSource, IMovableControlReadOnlyReadOnlyOri, IMovableComboBoxOrTree, IExecScript, IReleasableMovableControl, IMovableControlWithEnterStop, IVirtualComboOrTreeWinformOrPrirotra
    {
        public string _sqlQuery;

        internal string _parentField = "";

        /// <summary>
        /// Dependent combos or trees that OnSelectedValueChanged refills; while this is null the
        /// cascade is skipped.
        /// </summary>
        internal List<IMovableComboBoxOrTree> _childComboBoxesOrTrees;

        bool _execScript;

        private String _source = "";

        ControlValidator _validator;

        int _xtype;

        bool _readOnlyOri;
        int niveau2Ori;
        string dept2Ori = "";

        IFormForMovableControls _form;

        bool _userMode;

        internal bool afterDone;

        List<MovableExpression> _expressionsToRefresh;

        List<MovableInlineBrowser> _boundInlineBrowsers;

        bool _enterStop = false;
        /// <summary>
        /// A non-null descriptor lets ProcessCmdKey turn Return into a jump to the next enter-stop.
        /// </summary>
        EnterStopDescriptor _enterStopDescriptor = null;

        #region constructeurs

        public MovableComboBox()
            : base()
        {
            // The list is owner-drawn at a fixed height, and DropDownList blocks free typing, so
            // only list items can be selected.
            DrawMode = DrawMode.OwnerDrawFixed;
            FormattingEnabled = true;
            this.ItemHeight = 14;
            Style = DevComponents.DotNetBar.eDotNetBarStyle.Metro;
            DropDownStyle = ComboBoxStyle.DropDownList;

            // ContextMenu_Popup and the Source setter address these items by position: index 0 is
            // Copy, 1 is the separator and 2 is Clear.
            ContextMenu = new ContextMenu(
                  new MenuItem[]{
                      new Dialogs2.OwnerDrawMenuItem( _Divers.Iif_langue(Globals.Langue,"","Copier","Copiar"), mi_Copy, Dialogs2.Resources2.contextmenu_copy),
                      new Dialogs2.OwnerDrawMenuItem("-"),
                  new Dialogs2.OwnerDrawMenuItem( _Divers.Iif_langue(Globals.Langue,"Effacer","Effacer","Apagar"), mi_Clear, Dialogs2.Resources2.contextmenu_clear)}
                  );

            // This handler is detached again in Release.
            ContextMenu.Popup += new System.EventHandler(ContextMenu_Popup);

        }

        #endregion

        #region Properties

        public string SqlQuery
        {
            get { return _sqlQuery; }
            set { _sqlQuery = value; }
        }

        public string ParentField
        {
            get { return _parentField; }
            set { _parentField = value; }
        }

        public List<IMovableComboBoxOrTree> ChildComboBoxesOrTrees
        {
            get { return _childComboBoxesOrTrees; }
            set { _childComboBoxesOrTrees = value; }
        }

        public string Source
        {
            set
            {
                _source = value;

                // The value "console" disables the control.
                if (value == "console")
                    Enabled = false;

                // When Source is set to "ccu" and the version number is at least 860, a separator
                // and a lookup item are appended at indices 3 and 4. Each such assignment appends
                // another pair.
                if (value == "ccu" && Globals.VersionNumber >= 860)
                {
                    // add new menu items
                    ContextMenu.MenuItems.Add(new Dialogs2.OwnerDrawMenuItem("-"));
                    ContextMenu.MenuItems.Add(new Dialogs2.OwnerDrawMenuItem(_Divers.Iif_langue(Globals.Langue, "Deviser avec ce bilan", "To estimate with this unit", "Estimar com esta unidade"), mi_FindValue));
                }
            }
            get { return _source; }
        }

        public bool ExecScript
        {
            set { _execScript = value; }
            get { return _execScript; }
        }

        public ControlValidator Validator
        {
            set { _validator = value; }
            get { return _validator; }
        }

        public int Xtype
        {
            set { _xtype = value; }
            get { return _xtype; }
        }

        public bool ReadOnlyOri
        {
            set { _readOnlyOri = value; }
            get { return _readOnlyOri; }
        }

        public int Niveau2Ori
        {
            set { niveau2Ori = value; }
            get { return this.niveau2Ori; }
        }

        public string Dept2Ori
        {
            set { dept2Ori = value; }
            get { return this.dept2Ori; }
        }

        public IFormForMovableControls Form
        {
            set { _form = value; }
            get { return _form; }
        }

        public bool UserMode
        {
            set { _userMode = value; }
            get { return _userMode; }
        }

        public bool AfterDone
        {
            set { afterDone = value; }
            get { return afterDone; }
        }

        public List<MovableExpression> ExpressionsToRefresh
        {
            set { _expressionsToRefresh = value; }
            get { return _expressionsToRefresh; }
        }

        public List<MovableInlineBrowser> BoundInlineBrowsers
        {
            set { _boundInlineBrowsers = value; }
            get { return _boundInlineBrowsers; }
        }

        public bool EnterStop
        {
            set { _enterStop = value; }
            get { return _enterStop; }
        }

        public EnterStopDescriptor EnterStopDescriptor
        {
            set { _enterStopDescriptor = value; }
            get { return _enterStopDescriptor; }
        }

        public bool DoNotUpdateAmbientProperties { get { return true; } }

        #endregion

        #region ContextMenu

        void MovableComboBox_ReadOnlyChanged(object sender, EventArgs e)
        {
        }

        void ContextMenu_Popup(object sender, EventArgs e)
        {
            // Copy is enabled only when the text is not blank.
            ContextMenu.MenuItems[0].Enabled = Text != null && Text.Trim() != "";

            MenuItem mnuClear = ContextMenu.MenuItems[2];

            // Clear also needs AllowDelete and a string SelectedValue, because mi_Clear assigns an
            // empty string.
            mnuClear.Enabled = (Text != null && Text.Trim() != "" && AllowDelete == true && SelectedValue is string);

            if (Source == "ccu" && Globals.VersionNumber >= 860)
            {
                // Index 4 exists only after the Source setter appended its two items to the
                // constructor's three. The lookup stays disabled until row 0 has a non-blank
                // id_bilan.
                MenuItem mnuFindValue = ContextMenu.MenuItems[4];
                mnuFindValue.Enabled = Form.DataSource.Rows[0]["id_bilan"].ToString().TrimEnd() != "";
            }
        }

        /// <summary>
        /// Copies the displayed text, not the underlying value. Clipboard failures are swallowed so
        /// that the menu never throws.
        /// </summary>
        private void mi_Copy(object sender, EventArgs e)
        {
            if (Text != null)
            {
                try
                {
                    Clipboard.SetDataObject(Text);
                }
                catch
                {
                }
            }
        }

        private void mi_Clear(object sender, EventArgs e)
        {
            SelectedValue = "";
        }

        /// <summary>
        /// Checks id_bilan again, since it may have changed after the popup enabled the item. The
        /// GEN module's Sig maps the id. An empty result shows message 7 and leaves the selection
        /// alone; otherwise the result becomes the selected value.
        /// </summary>
        private void mi_FindValue(object sender, EventArgs e)
        {
            if (Form.DataSource.Rows[0]["id_bilan"].ToString().TrimEnd() == "")
                return;

            RennoRio.Sig.SigGen Sig = (RennoRio.Sig.SigGen)RennoRio.Sig._SigsStatic.SigByModule(RennoRio.Sig._SigEnum.GEN);
            string sResult = Sig.GetLuIdBilan(Form.DataSource.Rows[0]["id_bilan"].ToString());

            if (string.IsNullOrEmpty(sResult))
            {
                Dialogs.Stop(Api.Iif_langue(Globals.Langue, 7));
                return;
            }
            else
                SelectedValue = sResult;
        }

        #endregion

        #region Methodes

        /// <summary>
        /// Fills the list first so that the bound value can find a matching item. The binding
        /// always uses OnValidation, whatever updateMode is passed, and the column named by Source
        /// must exist in dataSource.
        /// </summary>
        public void MakeDataBindings(DataTable dataSource, DataSourceUpdateMode updateMode)
        {
            PopulateList();
            Binding x = base.DataBindings.Add("SelectedValue", dataSource, Source, false, DataSourceUpdateMode.OnValidation);
        }

        #endregion

        #region events

        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);

            #region Highlight control

            // The highlight depends on ReadOnly and the form's validation state, and it is cleared
            // again in OnLeave.
            _Divers.ApplyValidationHighlight(this, _form, ReadOnly);

            #endregion

            // Records the value held at entry; this class does not read it again.
            SelectedValueWhenEnter = base.SelectedValue;

        }

        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);

            #region Clear Highlight control

            // Clears the highlight before AfterLeaveControl runs, so _form must be set whenever
            // focus leaves the control.
            _form.Highlighter.SetHighlightColor(this, DevComponents.DotNetBar.Validator.eHighlightColor.None);

            #endregion

            _form.AfterLeaveControl(this);

        }

        internal object SelectedValueWhenEnter;


        /// <summary>
        /// Re-entry guard for OnSelectedValueChanged. Any change raised while the cascade edits
        /// bound data is dropped entirely, including the base event.
        /// </summary>
        bool ignore_OnSelectedValueChange = false;

        protected override void OnSelectedValueChanged(EventArgs e)
        {
            if (ignore_OnSelectedValueChange)
                return;

            ignore_OnSelectedValueChange = true;
            {
                base.OnSelectedValueChanged(e);

                #region Refresh child combo boxes

                if (_childComboBoxesOrTrees != null)
                    if (Parent != null && Source != "" && _form != null)
                        if (_form.MovableControls != null)
                            if (UserMode)
                            {
                                // Commits any pending edit into row 0 before its RowState is read.
                                Form.BindingContext[Form.DataSource].EndCurrentEdit();

                                // True when the row was already Modified before the cascade started.
                                bool wasModified = Form.DataSource.Rows[0].RowState == DataRowState.Modified;

                                foreach (IMovableComboBoxOrTree childCobo in _childComboBoxesOrTrees)
                                {
                                    List<MercatorSqlParam> lSqlParams = new List<MercatorSqlParam>();
                                    // Passes the selected value as a char(10) parameter, or ""
                                    // when nothing is selected.
                                    lSqlParams.Add(new MercatorSqlParam("@id_parent", base.SelectedValue != null ? base.SelectedValue : "", SqlDbType.Char, 10));

                                    // Removes the child's binding before refilling so that the old
                                    // binding does not react to the new list. The binding is added
                                    // back after the column reset below.
                                    childCobo.DataBindings.Clear();
                                    childCobo.PopulateList(_form.Smodule, lSqlParams);

                                    if (Form.DataSource.Columns.Contains(childCobo.Source))
                                    {
                                        // Resets the child's column to "" for string columns or to
                                        // 0 otherwise. Example: the parent changes to "A1" and the
                                        // child's column is a string, so row 0 of that column
                                        // becomes "" and the child shows no selection.
                                        if (Form.DataSource.Columns[childCobo.Source].DataType == typeof(string))
                                            Form.DataSource.Rows[0][childCobo.Source] = "";
                                        else
                                            Form.DataSource.Rows[0][childCobo.Source] = 0;

                                        if (childCobo.DataBindings.Count == 0)
                                        {
                                            Binding bind2 = childCobo.DataBindings.Add("SelectedValue", Form.DataSource, childCobo.Source, false, DataSourceUpdateMode.OnValidation);
                                        }
                                    }
                                }

                                // If the row was clean before the cascade, the resets above are
                                // the only changes, so AcceptChanges returns it to Unchanged.
                                // AcceptChanges acts on the whole table, not just row 0.
                                if (!wasModified)
                                {
                                    if (Form.DataSource.Rows[0].RowState == DataRowState.Modified)
                                    {
                                        Form.DataSource.AcceptChanges();
                                    }
                                }
                            }

                #endregion

                // Shows the deb_ex type warning once per control instance, because the flag is set
                // only after the dialog is shown.
                if (!i_deb_ex_warning_done)
                {
                    if (Source == "deb_ex")
                        if (Form != null)
                            if (Form.DataSource.Columns["deb_ex"].DataType != typeof(Int16))
                            {
                                Dialogs.Stop("Sorry  maintenance : deb_ex not smallint");
                                i_deb_ex_warning_done = true;
                            }
                }

                if (!i_deb_ex2_warning_done)
                {
                    if (Source == "deb_ex2")
                        if (Form != null)
                            if (Form.DataSource.Columns["deb_ex2"].DataType != typeof(Int16))
                            {
                                Dialogs.Stop("Sorry  maintenance : deb_ex2 not smallint");
                                i_deb_ex2_warning_done = true;
                            }
                }


            }
            ignore_OnSelectedValueChange = false;
        }

        bool i_deb_ex_warning_done = false;
        bool i_deb_ex2_warning_done = false;
        #region enter stop / return

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Return becomes an enter-stop jump only with a descriptor and when the host is not a
            // SigForm whose FilterButton is visible. If FocusNextEnterStop returns false, the key
            // falls through to the base handler.
            if (EnterStopDescriptor != null)
                if (Form == null || !(Form is RennoRio.Forms.Sig.SigForm) || ((RennoRio.Forms.Sig.SigForm)Form).FilterButton.Visible == false)
                    if (msg.Msg == 256 && keyData == System.Windows.Forms.Keys.Return)
                        if (EnterStopDescriptor.FocusNextEnterStop())
                            return true;

            return base.ProcessCmdKey(ref msg, keyData);
        }

        #endregion

        #endregion

        #region populate

        internal void PopulateList()
        {
            // Fills the list from the current static form's Smodule with no parameters, unlike the
            // child refill, which passes @id_parent.
            PopulateList(MovableStatic.Form.Smodule, null);
        }

        public void PopulateList(string Smodule, List<MercatorSqlParam> listParams)
        {
            // Optional hooks run around the fill: the pre-customizer before DoPopulateList and the
            // customizer after it. A null customizer skips both.
            object customizer = MovableStatic.currentCustomizer();

            if (customizer != null &&
                customizer is ICustomizers.IComboListPreCustomizer)
            {
                (customizer as ICustomizers.IComboListPreCustomizer).ComboListPreCustomize(this);
            }

            ComboBoxSatic.DoPopulateList(this, Smodule, listParams);

            if (customizer != null &&
                customizer is ICustomizers.IComboListCustomizer)
            {
                (customizer as ICustomizers.IComboListCustomizer).ComboListCustomize(this);
            }
        }
        #endregion

        #region events

        public delegate void AfterReadHandler(object sender, EventArgs e);

        [Category("Torlevik"), Description("After reading current record value"), Browsable(true)]
        public event AfterReadHandler AfterRead;
        public virtual void OnAfterRead(EventArgs e)
        {
            // A Source that is not a column of the table ends the call early, so AfterRead is not
            // raised.
            if (!Form.DataSource.Columns.Contains(Source))
                return;

            cachedValue = Form.DataSource.Rows[0][Source];

            // Only read-only controls are pushed from the row here. Equals compares boxed values,
            // so Int16 5 equals Int16 5, but Int32 5 against Int16 5 triggers a reassignment.
            if (ReadOnly)
                if (SelectedValue == null || !SelectedValue.Equals(Form.DataSource.Rows[0][Source]))
                {
                    // If the row was Unchanged before the assignment, AcceptChanges undoes any
                    // state change the binding causes.
                    bool notModified = Form.DataSource.Rows[0].RowState == DataRowState.Unchanged;

                    SelectedValue = Form.DataSource.Rows[0][Source];

                    if (notModified)
                        Form.DataSource.AcceptChanges();
                }

            if (AfterRead != null)
                AfterRead(this, e);
        }

        public delegate void BeforeWriteHandler(object sender, EventArgs e);

        [Category("Torlevik"), Description("Before writing current record value"), Browsable(true)]
        public event BeforeWriteHandler BeforeWrite;
        public virtual void OnBeforeWrite(EventArgs e)
        {
            if (BeforeWrite != null)
                BeforeWrite(this, e);
        }

        public delegate void AfterWriteHandler(object sender, EventArgs e);

        [Category("Torlevik"), Description("After writing current record value"), Browsable(true)]
        public event AfterWriteHandler AfterWrite;
        public virtual void OnAfterWrite(EventArgs e)
        {
            if (AfterWrite != null)
                AfterWrite(this, e);
        }
        /// <summary>
        /// Removes the bindings, the popup handler and the menu. A second call finds ContextMenu
        /// null and only clears the bindings again.
        /// </summary>
        public void Release()
        {
            this.DataBindings.Clear();
            if (ContextMenu != null)
            {
                ContextMenu.Popup -= new System.EventHandler(ContextMenu_Popup);
                ContextMenu.Dispose();
                ContextMenu = null;
            }
        }

        #endregion
    }
}
