/*
 * A read-only tree-style combo that binds its SelectedValue to a column of the form's one-row
 * DataTable. It fills its list from the period tables held in Globals, or from an SQL query run
 * through Api.Zselect. PopulateList gets the query from ComboBoxSatic.QueryForList, answers the
 * WD_COULOIRENR, WD_TRONCOURGE and WD_DEPART markers with prepared tables, appends a blank row to
 * query results, and then hands the control to the current customizer. MakeDataBindings populates
 * before binding. When the selection changes, each child combo is refilled with a PARENT parameter
 * taken from it, and the child's column in row 0 is reset. Focus, Enter-key and context-menu
 * handling wrap this, and Release detaches bindings and the menu.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.ComponentModel;
using MercatorApi;
using DevComponents.DotNetBar;

using RennoRio.MovableControls.Interfaces;
using RennoRio._BaseClasses;
using RennoRio.Validators;
using RennoRio.MovableControls.Tools;

namespace RennoRio.MovableControls
{
    /// <summary>
    /// Combo arborescent en lecture seule
    /// </summary>
    [ToolboxItem(false)]
    [DesignerCategory("")]
    public class MovableComboTree : ComboTreeReadOnly, IMovableControlWithSource, IMovableControlReadOnlyReadOnlyOri, IMovableComboBoxOrTree, IMovableControl, IExecScript, IReleasableMovableControl, IMovableControlWithEnterStop, IVirtualComboOrTreeWinformOrPrirotra
    {
        // Properties are accessed to set or get their content.
        // They can be modified by the Windows designer.
        #region Properties

        //------------
        // sqlQuery
        //------------
        public string _sqlQuery;

        /// <summary>
        /// <inheritdoc cref="IMovableComboBoxOrTree.SqlQuery"/>
        /// </summary>
        public string SqlQuery
        {
            get { return _sqlQuery; }
            // Used by doPopulateList only as a fallback when QueryForList returns an empty string.
            // Null and "" both mean no fallback.
            set { _sqlQuery = value; }
        }

        //------------
        // ParentField
        //------------
        internal String _parentField = "";

        /// <summary>
        /// Le champ du parent.
        /// </summary>
        public string ParentField
        {
            get { return _parentField; }
            // The backing field is passed by ref to ComboBoxSatic.QueryForList on every
            // population, so its value can change there. When it is non-empty and no parameters
            // are given, doPopulateList leaves the list as it is, so the control is filled only
            // when its parent's selection changes.
            set { _parentField = value; }
        }

        //------------
        // ChildComboBoxesOrTrees
        //-------------
        internal List<IMovableComboBoxOrTree> _childComboBoxesOrTrees; 

        /// <summary>
        /// <inheritdoc cref="IMovableComboBoxOrTree.ChildComboBoxesOrTrees"/>
        /// </summary>
        public List<IMovableComboBoxOrTree> ChildComboBoxesOrTrees
        {
            // Each entry is repopulated with PARENT set to this control's value whenever the
            // selection changes. Null means nothing depends on this control.
            get { return _childComboBoxesOrTrees; }
            set { _childComboBoxesOrTrees = value; }
        }

        //------------
        // Source
        //-------------
        String _source = "";

        /// <summary>
        /// Le champ de la source.
        /// </summary>
        public string Source
        {
            get { return _source; }

            // Besides naming the bound column, the value drives special cases in doPopulateList,
            // OnVisibleChanged and OnAfterRead. The setter stores it before any other check.
            set { 
                _source = value;
                
                // Only in a booking form, for the WD_COULOIRENR source, whose engine and sequence
                // row exist and whose WD_EMAX flag converts to true, is the control made
                // read-only. The setter never sets ReadOnly back to false.
                if (MovableStatic.Form is Forms.Booking.BookingForm) {
                    if (value == "WD_COULOIRENR") {
                        // ON N'EST PAS EN READONLY A PRIORI MAIS ON DOIT ÊTRE DONNÉS EN READONLY SUR LA SÉQUENCE
                        Forms.Booking.BookingForm f = (Forms.Booking.BookingForm)MovableStatic.Form;
                        if (f.BookingEngine != null) {
                            if (f.BookingEngine.SEQUENC != null) {
                                if (Convert.ToBoolean(f.BookingEngine.SEQUENC["WD_EMAX"])) { // Fait comme en WD
                                    ReadOnly = true;
                                }
                            }
                        }
                    }
                }
            }
        }

        //-------------
        // ExecScript
        //-------------
        bool _execScript;

        /// <summary>
        /// <inheritdoc cref="IExecScript.ExecScript"/>
        /// </summary>
        public bool ExecScript
        {
            get { return _execScript; }
            set { _execScript = value; }
        }

        //-------------
        // Validator
        //-------------
        ControlValidator _validator;

        /// <summary>
        /// Validateur qui contient les validations liées au contrôle.
        /// </summary>
        public ControlValidator Validator
        {
            get { return _validator; }
            set{ _validator = value;}
        }

        //-------------
        // Xtype
        //-------------
        int _xtype = 0;

        /// <summary>
        /// Le type de contrôle issu de la base de données.
        /// Cela correspond à la colonne XTYPE de la table MERCWAB pour un enregistrement donné.
        /// </summary>
        public int Xtype
        {
            get {return _xtype;}
            set { _xtype = value;}
        }

        //-------------
        // ReadOnlyOri
        //-------------
        bool _readOnlyOri;

        /// <summary>
        /// Récupère true si pour cet enregistrement de MERCWAB, 
        /// le contrôle devrait être en ReadOnly, false sinon.
        /// </summary>
        public bool ReadOnlyOri
        {
            get { return _readOnlyOri; }
            set { _readOnlyOri = value; }

        }

        //-------------
        // Niveau2Ori
        //-------------
        Int32 niveau2Ori = 0;

        /// <summary>
        /// Le paramètre Niveau2Ori de MERCWAB pour le contrôle.
        /// </summary>
        public Int32 Niveau2Ori
        {
            get { return niveau2Ori; }
            set { niveau2Ori = value; }
        }

        //-------------
        // Dept2Ori
        //-------------
        String dept2Ori = "";

        /// <summary>
        /// Le paramètre Dept2Ori de MERCWAB pour le contrôle.
        /// </summary>
        public String Dept2Ori
        {
            get { return dept2Ori; }
            set { dept2Ori = value; }
        }


        //-------------
        // Form
        //-------------
        private IFormForMovableControls _form; 

        /// <summary>
        /// Une référence à la form contenant le MovableComboTree.
        /// </summary>
        public IFormForMovableControls Form
        {
            // This per-control form reference is used by focus handling, the parent/child cascade
            // and OnAfterRead. Population and the Source setter use MovableStatic.Form instead.
            get { return _form; }
            set { _form = value; }
        }

        //-------------
        // UserMode
        //-------------
        bool _userMode;

        /// <summary>
        /// <inheritdoc cref="IMovableControl.UserMode"/>
        /// </summary>
        public bool UserMode
        {
            get { return _userMode; }
            set { _userMode = value; }
        }

        //-------------
        // AfterDone
        //-------------
        internal bool afterDone;
        /// <summary>
        /// <inheritdoc cref="IMovableControl.AfterDone"/>
        /// </summary>
        public bool AfterDone{
            get { return afterDone; }
            set { afterDone = value; }
        }

        //-------------
        // ExpressionsToRefresh
        //-------------
        List<MovableExpression> _expressionsToRefresh;

        /// <summary>
        /// <inheritdoc cref="IMovableControl.ExpressionsToRefresh"/>
        /// </summary>
        public List<MovableExpression> ExpressionsToRefresh
        {
            get { return _expressionsToRefresh; }
            set { _expressionsToRefresh = value; }
        }

        //-------------
        // BoundInlineBrowsers
        //-------------
        List<MovableInlineBrowser> _boundInlineBrowsers;

        /// <summary>
        /// <inheritdoc cref="IMovableComboBoxOrTree.BoundInlineBrowsers"/>
        /// </summary>
        public List<MovableInlineBrowser> BoundInlineBrowsers
        {
            get { return _boundInlineBrowsers; }
            set { _boundInlineBrowsers = value; }
        }

        //-------------
        // EnterStop
        //-------------
        bool _enterStop = false;

        /// <summary>
        /// <inheritdoc cref="IMovableControlWithEnterStop.EnterStop"/>
        /// </summary>
        public bool EnterStop
        {
            get { return _enterStop; }
            set { _enterStop = value; }
        }

        //-------------
        // EnterStopDescriptor
        //-------------
        EnterStopDescriptor _enterStopDescriptor;

        /// <summary>
        /// <inheritdoc cref="IMovableControlWithEnterStop.EnterStopDescriptor"/>
        /// </summary>
        public EnterStopDescriptor EnterStopDescriptor
        {
            get { return _enterStopDescriptor; }
            set { _enterStopDescriptor = value; }
        }

        /// <summary>
        /// Instaure les DataBindings par défaut pour le contrôle, 
        /// écrase la propriété de la classe mère
        /// </summary>
        public new bool DoNotUpdateAmbientProperties
        {
            // Hides the base member with new and has no setter, so it reads true only when
            // accessed through this type. A reference typed as the base class still reaches the
            // base implementation.
            get { return true; }
        }

        #endregion


        /// <summary>
        /// Captured in OnEnter; this class writes it but never reads it, and other code in the
        /// assembly can compare it with the value at leave time.
        /// </summary>
        internal object SelectedValueWhenEnter;

        internal DevComponents.DotNetBar.Validator.Highlighter periodRedHighlighter;

        /// <summary>
        /// Windows key-down message id. ProcessCmdKey checks for it so that Return triggers the
        /// enter-stop jump only on key-down messages.
        /// </summary>
        private const int WM_KEYDOWN = 0x0100;

        //-------------------------------------------
        // Constructeur
        public MovableComboTree()
        {
            // The window background with a square TextBoxBorder makes the combo look like the
            // form's text boxes.
            BackColor = System.Drawing.SystemColors.Window;

            BackgroundStyle.Class = "TextBoxBorder";
            BackgroundStyle.CornerType = eCornerType.Square;

            ButtonDropDown.Visible = true;
            Style = eDotNetBarStyle.Metro;

            LicenseKey = "YOUR-DOTNETBAR-LICENSE-KEY";
            FormattingEnabled = true;

            // Rows are selected across their full width and column headers are hidden, so the
            // dropdown reads as a plain list.
            SelectionBoxStyle = DevComponents.AdvTree.eSelectionStyle.FullRowSelect;
            ColumnsVisible = false;

            // Local menu for automatic operations
            ContextMenuStrip = new System.Windows.Forms.ContextMenuStrip
            {
                Items =
                {
                    new System.Windows.Forms.ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, "Copier dans le presse-papier", "Copy to clipboard", "Copy to clipboard"), Dialogs2.Resources2.contextmenu_copy, mi_Copy),
                    new System.Windows.Forms.ToolStripSeparator(),
                    new System.Windows.Forms.ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, "Effacer la saisie", "Erase saisie", "Erase saisie"), Dialogs2.Resources2.contextmenu_clear, mi_Clear)
                }
            };

            // ContextMenuStrip_Opening looks up items by index: 0 is Copy, 1 the separator, 2
            // Clear. Reordering the items above breaks that handler.
            ContextMenuStrip.Opening += ContextMenuStrip_Opening;
        }

        private void ContextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            // Copy is enabled only when the text is non-blank; whitespace-only text counts as
            // empty.
            ContextMenuStrip.Items[0].Enabled = (Text != null) && (Text.Trim() != "");

            // Clear also needs AllowDelete and a string SelectedValue. mi_Clear assigns "", which
            // matches the blank row doPopulateList appends with an empty WD_COULOIRENR.
            ContextMenuStrip.Items[2].Enabled = ((Text != null) && (Text.Trim() != "")) && (AllowDelete) && SelectedValue is string;
        }

        /// <summary>
        /// Gestion du menu d'automatismes - Copie dans le presse-papier
        /// </summary>
        private void mi_Copy(object sender, EventArgs e)
        {
            if (Text != null)
            {
                try
                {
                    // Clipboard.SetDataObject can throw when the clipboard is unavailable. The
                    // empty catch turns that into a silent no-op.
                    System.Windows.Forms.Clipboard.SetDataObject(Text);
                }
                catch { }
            }
        }

        /// <summary>
        /// Gestion du menu d'automatismes - Effacer la zone de saisie
        /// </summary>
        private void mi_Clear(object sender, EventArgs e)
        {
            // Selects the blank row added during population, whose value is "" and label "(Non
            // utilisé)". Through the binding, the bound column then receives an empty string.
            SelectedValue = "";
        }

        /// <summary>
        /// <inheritdoc cref="IMovableControlWithSource.MakeDataBindings(DataTable,DataSourceUpdateMode)"/>
        /// </summary>
        public void MakeDataBindings(DataTable dataSource, DataSourceUpdateMode updateMode)
        {
            // Population comes before the binding, so the row's current value has a list to match
            // when the binding first pushes it into SelectedValue. The caller's update mode
            // decides when edits flow back to the table.
            PopulateList();
            Binding binding = DataBindings.Add("SelectedValue", dataSource, Source, false, updateMode);
        }

        /// <summary>
        /// Quand un MovableComboTree recoit le focus.
        /// </summary>
        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);

            // The highlight rule receives ReadOnly, so read-only and editable controls can be
            // highlighted differently.
            _Divers.ApplyValidationHighlight(this, _form, this.ReadOnly);

            // Snapshot of the value on entry. It is taken after the base handler and the
            // highlight.
            SelectedValueWhenEnter = this.SelectedValue;
        }

        /// <summary>
        /// Quand un MovableComboTree perd le focus.
        /// </summary>
        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);

            // Without a form reference, leaving the control only runs the base handler. Otherwise
            // the highlight is cleared first and then the form is told about the leave.
            if (_form != null)
            {
                // Highlighting 
                _form.Highlighter.SetHighlightColor(this, DevComponents.DotNetBar.Validator.eHighlightColor.None);

                _form.AfterLeaveControl(this);
            }
        }

        // Used for a ComboBox or a ComboTree that depends on a parent.
        /// <summary>
        /// <inheritdoc cref="OnSelectedValueChanged"/>
        /// </summary>
        protected override void OnSelectedValueChanged(EventArgs e)
        {
            base.OnSelectedValueChanged(e);

            // The cascade runs only with children, a parent container, a non-empty Source, a form
            // with movable controls and at least one binding. The binding condition means nothing
            // cascades before MakeDataBindings has run.
            if (_childComboBoxesOrTrees != null)
            {
                if (this.Parent != null)
                {
                    if (this._source != "" && _form != null && _form.MovableControls != null && DataBindings.Count > 0)
                    {
                        foreach (IMovableComboBoxOrTree m in _childComboBoxesOrTrees)
                        {
                            List<MercatorApi.MercatorSqlParam> msp = new List<MercatorApi.MercatorSqlParam>();
                            // A fresh list per child carries PARENT as Char(10), and a null
                            // selection is sent as "". For example, selecting "A1" refills every
                            // child from its query with PARENT = 'A1'.
                            msp.Add(new MercatorApi.MercatorSqlParam("PARENT", this.SelectedValue != null ? this.SelectedValue : "", SqlDbType.Char, 10));

                            // Commits pending edits on the form's current row before any child is
                            // rebound, so this control's new value is written to the table first.
                            Form.BindingContext[Form.DataSource].EndCurrentEdit();
                            // Pour la mise a jour immediate des vues.
                            m.DataBindings.Clear();

                             // Because a parameter list is passed, the _parentField early return
                             // in doPopulateList does not stop the refill.
                             m.PopulateList(_form.Smodule, msp);

                            // Si la DataTable du Form contient la source on assigne une valeur par défaut. 
                            if (Form.DataSource.Columns.Contains(m.Source))
                            {
                                // The child's column in row 0 is reset: "" for string columns, 0
                                // for any other type. This clears a value that may not exist in
                                // the child's new list. Only the first row is touched, so the
                                // form's table is expected to hold one record.
                                if (Form.DataSource.Columns[m.Source].DataType == typeof(String))
                                    Form.DataSource.Rows[0][m.Source] = "";
                                else
                                    Form.DataSource.Rows[0][m.Source] = 0;

                                // ANOMALIE 5066 le 16/10/2009
                                if (m.DataBindings.Count == 0)
                                {
                                    // The binding is restored only if none exists after the Clear
                                    // above. It updates the table on validation.
                                    Binding binding = m.DataBindings.Add("SelectedValue", Form.DataSource, m.Source, false, DataSourceUpdateMode.OnValidation);
                                }
                            }
                        }
                    }
                }
            }
        }

        // Le dataSource des IMovableControl de la liste childComboBoxesOrTrees est actualisé lors du changement de valeur 
        // (OnSelectedValueChanged).C'est la propriété PARENT de la query du source des datasource  des IMovableControl de la liste 
        // childComboBoxesOrTrees qui fait les actualisations.

        /// <summary>
        /// <inheritdoc cref="ProcessCmdKey"/>
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // The Enter-key jump needs an enter-stop descriptor. It is also skipped in a SigForm
            // whose filter button is visible, where Return goes to base processing.
            if (EnterStopDescriptor != null)
            {
                // Anomalie 14453/18363
                if (Form == null || !((Form is Forms.Sig.SigForm) && ((Forms.Sig.SigForm)Form).FilterButton.Visible))
                {
                    if (msg.Msg == WM_KEYDOWN && keyData == Keys.Return)
                    {
                        // Returning true consumes the key only when the descriptor actually moved
                        // focus. Otherwise the key falls through to base.ProcessCmdKey.
                        if (EnterStopDescriptor.FocusNextEnterStop()) // ANOMALIE 5585 le 16/10/2009
                        {
                            return true;
                        }
                    }
                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        #region Peuplement de la combo et des informations associées
        /// <summary>
        /// <inheritdoc cref="IVirtualComboOrTree.PopulateList()"/>
        /// </summary>
        internal void PopulateList()
        {
            // Uses the module of the static current form with no parameters. Controls with a
            // parent field therefore return early and wait for their parent's cascade.
            this.PopulateList(MovableStatic.Form.Smodule, null);
        }

        /// <summary>
        /// <inheritdoc cref="PopulateList(string,List{MercatorApi.MercatorSqlParam})"/>
        /// </summary>
        public void PopulateList(string Smodule, List<MercatorApi.MercatorSqlParam> listParams) // Voir PopulateList(Smodule, null)... dans MovableComboTree
        {
            // The customizer runs after every population, including the marker branches that
            // return early from doPopulateList.
            doPopulateList(Smodule, listParams);

            object customizer = MovableStatic.currentCustomizer();

            if (customizer != null)
            {
                // Only a customizer of the combo-list kind is applied; any other customizer object
                // is ignored here.
                if (customizer is RennoRio.ICustomizers.IComboListCustomizer)
                {
                    ((RennoRio.ICustomizers.IComboListCustomizer)customizer).ComboListCustomize(this);
                }
            }
        }

        private void doPopulateList(string Smodule, List<MercatorApi.MercatorSqlParam> listParams)
        {
            // The result is either SQL text, one of the marker names tested below, or "" when no
            // query is registered for Source.
            string sqlQuery = ComboBoxSatic.QueryForList(Smodule, this.Source, ref _parentField);

            if (sqlQuery == "WD_COULOIRENR")
            {
                // A booking form whose sequence row flags WD_COULOIRE gets a one-row list with
                // value "DEFAULT" and an empty label, and the control is locked read-only.
                if ((MovableStatic.Form is RennoRio.Forms.Booking.BookingForm) && ((Forms.Booking.BookingForm)MovableStatic.Form).BookingEngine != null
                    && Convert.ToBoolean(((Forms.Booking.BookingForm)MovableStatic.Form).BookingEngine.SEQUENC["WD_COULOIRE"])
                    ) // ON DOIT ÊTRE CONDAMNÉ EN LECTURE SÉQUENCE
                {
                    System.Data.DataTable table = new DataTable();
                    DataColumn dataColumnValue = table.Columns.Add("WD_COULOIRENR", typeof(String));
                    DataColumn dataColumnLib = table.Columns.Add("WD_LIBELLE", typeof(String));
                    DataRow drValue = table.Rows.Add(new string[] { "DEFAULT", "" });

                    this.DataSource = table;
                    this.ValueMember = "WD_COULOIRENR";
                    this.DisplayMembers = "WD_LIBELLE";
                    this.ReadOnly = true;
                    return;
                }

                // A billing form whose dataset has WPE_COULOIRE lists a copy of that table. The
                // comment on the Copy call says why the shared table must not be used directly.
                if ((MovableStatic.Form is Forms.Billing.BillingForm) && ((Forms.Billing.BillingForm)MovableStatic.Form).BillingEngine != null
                    && ((Forms.Billing.BillingForm)MovableStatic.Form).BillingEngine.DataSet.Tables.Contains("WPE_COULOIRE")) {
                        DataTable table = ((Forms.Billing.BillingForm)MovableStatic.Form).BillingEngine.DataSet.Tables["WPE_COULOIRE"].Copy(); // SURTOUT PAS LA TABLE DIRECTEMENT CAR BILLING RÉUTILISE ET PROVOQUE DU CONTENU AVEC MANQUE
                        _Divers.InitComboPeriodes(table, null);

                        this.DataSource = table;
                        this.ValueMember = "WD_COULOIRENR";
                        this.DisplayMembers = "WD_LIBELLE";
                        this.GroupingMembers = "WD_DESCRIPTIF";
                        return;
                }

                // Fallback: a copy of the global periods table, passed through InitComboPeriodes
                // only for billing forms. Unlike the booking branch, this path leaves ReadOnly
                // unchanged.
                DataTable table1 = Globals.CptaPeriodesTable.Copy();   // SURTOUT PAS LA TABLE DIRECTEMENT CAR BILLING RÉUTILISE ET PROVOQUE DU CONTENU AVEC MANQUE
                if (MovableStatic.Form is Forms.Billing.BillingForm)
                {
                    _Divers.InitComboPeriodes(table1, null);
                }
                this.DataSource = table1;
                this.ValueMember = "WD_COULOIRENR";
                this.DisplayMembers = "WD_LIBELLE";
                this.GroupingMembers = "WD_DESCRIPTIF";

                return;
            }
            if (sqlQuery == "WD_TRONCOURGE")
            {
                // In a booking form with WD_COULOIRE set in the sequence row, the list is a single
                // empty row and the control becomes read-only.
                if ((MovableStatic.Form is RennoRio.Forms.Booking.BookingForm) && ((Forms.Booking.BookingForm) MovableStatic.Form).BookingEngine != null)
                {
                    if (Convert.ToBoolean(((Forms.Booking.BookingForm)MovableStatic.Form).BookingEngine.SEQUENC["WD_COULOIRE"]))
                    {
                        // Anomalie 13665
                        DataTable table = new DataTable();
                        DataColumn dataColumnValue = table.Columns.Add("WD_COULOIRENR", typeof(String));
                        DataColumn dataColumnLib = table.Columns.Add("WD_LIBELLE", typeof(String));
                        DataRow drValue = table.Rows.Add(new string[] { "", "" });

                        this.DataSource = table;
                        this.ValueMember = "WD_COULOIRENR";
                        this.DisplayMembers = "WD_LIBELLE";
                        this.ReadOnly = true;
                        return;
                    }
                }

                // Otherwise the no-open periods are listed, always passed through
                // InitComboPeriodes and grouped by WD_DESCRIPTIF.
                DataTable table2 = Globals.CptaPeriodesNoOpenTable.Copy();   // SURTOUT PAS LA TABLE DIRECTEMENT CAR BILLING RÉUTILISE ET PROVOQUE DU CONTENU AVEC MANQUE
                _Divers.InitComboPeriodes(table2, null);

                this.DataSource = table2;
                this.ValueMember = "WD_COULOIRENR";
                this.DisplayMembers = "WD_LIBELLE";
                this.GroupingMembers = "WD_DESCRIPTIF";

                return;
            }
            if (sqlQuery == "WD_DEPART")
            {
                // Same table as WD_TRONCOURGE, but the copy is used without InitComboPeriodes.
                DataTable table = Globals.CptaPeriodesNoOpenTable.Copy();
                this.DataSource = table;
                this.ValueMember = "WD_COULOIRENR";
                this.DisplayMembers = "WD_LIBELLE";
                this.GroupingMembers = "WD_DESCRIPTIF";

                return;
            }

            // A child control is filled only with parameters from its parent's cascade, so the
            // parameterless call leaves its list empty.
            if (_parentField != "" && listParams == null)
                return;

            // The query from QueryForList wins. _sqlQuery is used only when that lookup returns
            // "".
            if (sqlQuery == "")
            {
                if (_sqlQuery != "" && _sqlQuery != null)
                    sqlQuery = _sqlQuery;
            }

            if (listParams == null)
            {
                listParams = new List<MercatorApi.MercatorSqlParam>();
                // The PARENT placeholder is detected by a case-sensitive substring test. It is
                // then bound to "", so a parent-dependent query with no parent value gets the
                // empty parent.
                if (sqlQuery.IndexOf("PARENT") > -1)
                {
                    listParams.Add(new MercatorApi.MercatorSqlParam("PARENT", "", System.Data.SqlDbType.Char, 10));
                }
            }

            // An empty query at this point leaves DataSource untouched.
            if (sqlQuery != "")
            {

                DataSet ds = null;
                // The shared static connection is preferred. Without it, the query runs against
                // Globals.RepData.
                if (MovableStatic.dbConn != null)
                    ds = Api.Zselect(MovableStatic.dbConn, sqlQuery, listParams);
                else
                    ds = Api.Zselect(Globals.RepData, sqlQuery, listParams);

                // A null dataset leaves the previous list in place.
                if (ds == null) return;

                // Trims trailing blanks so fixed-width char keys compare with the values stored in
                // the bound row.
                Api.TrimEndDataSet(ds);
                
                
                //-----------------------------------------
                // Ajout d'une ligne vide
                //-----------------------------------------
                DataRow newRow = ds.Tables[0].NewRow(); 

                // Met le contenu des colonnes à "".
                newRow["WD_COULOIRENR"] = "";

                // The blank row always sets WD_COULOIRENR and WD_DESCRIPTIF, so the query result
                // must have those columns. The label is set only when WD_LIBELLE exists.
                if (newRow.Table.Columns.Contains("WD_LIBELLE"))
                { newRow["WD_LIBELLE"] = "(Non utilisé)"; }
                
                newRow["WD_DESCRIPTIF"] = "";
                
                // Ajoute la ligne vide.
                ds.Tables[0].Rows.Add(newRow);
                
                if (this.Source.StartsWith("WD_COULOIRENR"))
                {
                    if (this.Source.Length == 10)
                    {
                        if (Api.IsNumeric(this.Source.Substring(9, 1)))
                        {
                            if (this.DisplayMembers != "WD_LIBELLEABRE") this.DisplayMembers = "WD_LIBELLEABRE";
                            if (this.ValueMember != "WD_COULOIRENR") this.ValueMember = "WD_COULOIRENR";
                            if (this.GroupingMembers != "WD_LIBELLE") this.GroupingMembers = "WD_LIBELLE";
                        }
                    }
                }
                // These two sources show the abbreviated label keyed by WD_COULOIRENR. Each member
                // is assigned only when it differs.
                if (this.Source == "WD_TRONCOURGE" || this.Source == "WTFROM_TRONCOURGE")
                {
                    if (this.DisplayMembers != "WD_LIBELLEABRE") this.DisplayMembers = "WD_LIBELLEABRE";
                    if (this.ValueMember != "WD_COULOIRENR") this.ValueMember = "WD_COULOIRENR";
                }

                // Ici, dans le cas ou le datacolumn est numérique et pour lequel la
                // ligne vide à insérer a une valeur de "" pour chaque cellule,
                // au moment de l'attribution par le dataset de la source
                // (dans le cas d'une DataSource(string,string), ça plante.
                this.DataSource = ds.Tables[0];
            }
        }
        #endregion

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);

            if (this.Source.StartsWith("WD_COULOIRENR"))
            {
                if (this.Source.Length == 10)
                {
                    if (Api.IsNumeric(this.Source.Substring(9, 1)))
                    {
                        if (this.Columns.Count == 2)
                        {
                            if (this.Columns[0].Width.Absolute != 75)
                            {
                                this.Columns[0].Width.Absolute = 75;
                                this.Columns[1].Width.Absolute = 180;
                            }
                        }
                    }
                }

            }
            // For these sources the two columns are sized to 75 and 180. The check on the first
            // column makes this run once, not on every visibility change.
            if (this.Source == "WD_TRONCOURGE" || this.Source == "WTFROM_TRONCOURGE")
            {
                if (this.Columns.Count == 2)
                {
                    if (this.Columns[0].Width.Absolute != 75)
                    {
                        this.Columns[0].Width.Absolute = 75;
                        this.Columns[1].Width.Absolute = 180;
                    }
                }
            }
        }



        #region IMovableComboBoxOrTree Members

        /// <summary>
        /// The explicit interface members forward to the control's own properties, so callers using
        /// the interface see the same state.
        /// </summary>
        object IMovableComboBoxOrTree.SelectedValue
        {
            get { return SelectedValue; }
            set { SelectedValue = value; }
        }

        object IMovableComboBoxOrTree.DataSource
        {
            get
            {
                return DataSource;
            }
            set
            {
                DataSource = value;
            }
        }

        string IMovableComboBoxOrTree.ValueMember
        {
            get { return ValueMember; }
            set { ValueMember = value; }
        }

        string IMovableComboBoxOrTree.DisplayMembers
        {
            get { return DisplayMembers; }
            set { DisplayMembers = value; }
        }

        #endregion

        #region IMovableControl Members

        string IMovableControl.Name
        {
            get
            {
                return this.Name;
            }
            set
            {
                this.Name = value;
            }
        }

        bool IMovableControl.Enabled
        {
            get
            {
                return this.Enabled;
            }
            set
            {
                this.Enabled = value;
            }
        }

        Control IMovableControl.Parent
        {
            get
            {
                return this.Parent;
            }
            set
            {
                this.Parent = value;
            }
        }

        bool IMovableControl.Focus()
        {
            // Focuses through the base control, and the interface caller receives its success
            // result.
            return base.Focus();
        }

        #endregion

        #region IVirtualComboOrTreeWinformOrPrirotra Members

        /// <summary>
        /// This interface goes straight to the base ValueMember and DataSource.
        /// </summary>
        string IVirtualComboOrTreeWinformOrPrirotra.ValueMember
        {
            get
            {
                return base.ValueMember;
            }
            set
            {
                base.ValueMember = value;
            }
        }

        object IVirtualComboOrTreeWinformOrPrirotra.DataSource
        {
            get
            {
                return base.DataSource;
            }
            set
            {
                base.DataSource = value;
            }
        }
        #endregion virtuels


        #region Evenements

        //--------
        // AfterRead
        //--------
        /// <summary>
        /// Se produit après la lecture d'un enregistrement.
        /// </summary>
        [Category("Mercator")]
        [Description("After reading current record value")]
        [Browsable(true)]
        public event AfterReadHandler AfterRead;

        /// <summary>
        /// Same signature as EventHandler: sender and empty event data.
        /// </summary>
        public delegate void AfterReadHandler(object sender, EventArgs e);

        // For the contrtol designer
        /// <summary>
        /// <inheritdoc cref="AfterRead"/>
        /// </summary>
        public virtual void OnAfterRead(System.EventArgs e)
        {
            // Does nothing when the form's table has no column named by Source. Otherwise
            // LastKnownValue is taken from row 0 before any handler runs.
            if (!Form.DataSource.Columns.Contains(this.Source)) return;

            LastKnownValue = Form.DataSource.Rows[0][this.Source];

            // Pour ne pas avoir a rappeler OnSelectedValueChanged
            if (ReadOnly)
            {
                // A read-only control has its selection pushed here from the row, so it shows the
                // record just read.
                this.SelectedValue = Form.DataSource.Rows[0][this.Source];
            }

            // AfterRead is raised last, after LastKnownValue and any read-only selection have been
            // set.
            if (AfterRead != null)
            {
                AfterRead(this, e);
            }
        }

        //--------
        // BeforeWrite
        //--------
        /// <summary>
        /// Se produit avant l'écriture d'un enregistrement.
        /// </summary>
        [Category("Mercator")]
        [Description("Before writing current record value")]
        [Browsable(true)]
        public event BeforeWriteHandler BeforeWrite;

        public delegate void BeforeWriteHandler(object sender, EventArgs e);

        // For the contrtol designer
        /// <summary>
        /// <inheritdoc cref="BeforeWrite"/>
        /// </summary>
        public virtual void OnBeforeWrite(System.EventArgs e)
        {
            // Raised only when a handler is attached. No state is changed here.
            if (BeforeWrite != null)
            {
                BeforeWrite(this, e);
            }
        }


        //--------
        // AfterWrite
        //--------
        /// <summary>
        /// Se produit après l'écriture d'un enregistrement.
        /// </summary>
        [Category("Mercator")]
        [Description("After writing current record value")]
        [Browsable(true)]
        public event AfterWriteHandler AfterWrite;

        public delegate void AfterWriteHandler(object sender, EventArgs e);

        // For the contrtol designer
        /// <summary>
        /// <inheritdoc cref="AfterWrite"/>
        /// </summary>
        public virtual void OnAfterWrite(System.EventArgs e)
        {
            // Same pattern as BeforeWrite: raises AfterWrite only for attached handlers.
            if (AfterWrite != null)
            {
                AfterWrite(this, e);
            }
        }

        #endregion Evenements

        /// <summary>
        /// <inheritdoc cref="IReleasableMovableControl.Release"/>
        /// </summary>
        public void Release()
        {
            // Clearing the bindings drops this control's link to the form's table.
            this.DataBindings.Clear();
            if (this.ContextMenuStrip != null)
            {
                // The handler is detached before the menu is disposed. Setting the menu to null
                // makes a second Release skip this block.
                this.ContextMenuStrip.Opening -= ContextMenuStrip_Opening;
                this.ContextMenuStrip.Dispose();
                this.ContextMenuStrip = null;
            }
        }
    }
}
