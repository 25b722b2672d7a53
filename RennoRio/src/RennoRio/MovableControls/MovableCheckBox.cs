/*
 * A data-bound checkbox for movable-control forms that adds read, write and focus hooks on top of
 * the read-only-capable CheckBoxXReadOnly. MakeDataBindings binds its Checked value to the
 * DataTable column named by Source, and Release removes that binding again. The first OnAfterRead
 * call can install extra CheckedChangedEx handlers for the S_DISPO and G_RECONC columns on a
 * SigForm in mode 0; these push the new state into StockDispo grids or the ledger's right panel.
 * Entering and leaving the control drive the form's validation highlighter, and the Enter key can
 * jump to the next enter stop.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using RennoRio.MovableControls.Interfaces;
using RennoRio.Validators;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using RennoRio._BaseClasses;
using RennoRio.MovableControls.Tools;
using RennoRio.Forms.Sig;
using RennoRio.Forms.Sig.SigGrids;

namespace RennoRio.MovableControls
{
    [DesignerCategory("")]
    [ToolboxItem(false)]
    public class MovableCheckBox : CheckBoxXReadOnly, IMovableControlWithSource, IMovableControl, IDisposable, IMovableControlReadOnlyReadOnlyOri, IExecScript, IReleasableMovableControl, IMovableControlWithEnterStop
    {
        #region Event AfterRead
        public delegate void AfterReadHandler(object sender, EventArgs e);
        [Category("Mercator")]
        [Browsable(true)]
        [Description("After reading current record value")]
        public event AfterReadHandler AfterRead;
        /// <summary>
        /// Raises AfterRead first, then does the one-time handler setup.
        /// CheckedChangedEventsInstalled is set even when no branch matched. If the first call
        /// happens while Form is not a SigForm in mode 0, later calls in mode 0 never add the
        /// handlers. The flag also keeps repeated reads from attaching a handler twice.
        /// </summary>
        public virtual void OnAfterRead(EventArgs e)
        {
            if (AfterRead != null) AfterRead(this, e);

            #region CheckedChangedEx
            if (!CheckedChangedEventsInstalled)
            {
                if (Source == "S_DISPO" && (Form is SigForm) && (int)((SigForm)Form).FormMode == 0)
                {
                    this.CheckedChangedEx += new CheckBoxXChangeEventHandler(S_DISPO_CheckedChangedEx);
                }
                else if (Source == "G_RECONC")
                {
                    if (Form is SigForm && (int)((SigForm)Form).FormMode == 0) this.CheckedChangedEx += new CheckBoxXChangeEventHandler(G_RECONC_CheckedChangedEx);
                }
                CheckedChangedEventsInstalled = true;
            }
            #endregion


        }
        #endregion

        #region Event BeforeWrite
        public delegate void BeforeWriteHandler(object sender, EventArgs e);
        [Category("Mercator")]
        [Browsable(true)]
        [Description("Before writing current record value")]
        public event BeforeWriteHandler BeforeWrite;
        public virtual void OnBeforeWrite(EventArgs e)
        {
            if (BeforeWrite != null) BeforeWrite(this, e);
        }
        #endregion

        #region Event AfterWrite
        public delegate void AfterWriteHandler(object sender, EventArgs e);
        [Category("Mercator")]
        [Browsable(true)]
        [Description("After writing current record value")]
        public event AfterWriteHandler AfterWrite;
        public virtual void OnAfterWrite(EventArgs e)
        {
            if (AfterWrite != null) AfterWrite(this, e);
        }
        #endregion

        string _source = "";
        public string Source
        {
            get { return _source; }
            set
            {
                _source = value;
                // Giving the control the G_RECONC column makes it read-only; switching Source to
                // another value later does not clear ReadOnly.
                if (value == "G_RECONC") ReadOnly = true;
            }
        }

        bool _execScript;
        public bool ExecScript
        {
            get { return _execScript; }
            set { _execScript = value; }
        }

        ControlValidator _validator;
        public ControlValidator Validator
        {
            get { return _validator; }
            set { _validator = value; }
        }

        int _xtype;
        public int Xtype
        {
            get { return _xtype; }
            set { _xtype = value; }
        }

        bool _readOnlyOri = false;
        public bool ReadOnlyOri
        {
            get { return _readOnlyOri; }
            set { _readOnlyOri = value; }
        }

        int niveau2Ori = 0;
        public int Niveau2Ori
        {
            get { return niveau2Ori; }
            set { niveau2Ori = value; }
        }

        string dept2Ori = "";
        public string Dept2Ori
        {
            get { return dept2Ori; }
            set { dept2Ori = value; }
        }

        IFormForMovableControls _form;
        public IFormForMovableControls Form
        {
            get { return _form; }
            set { _form = value; }
        }

        /// <summary>
        /// TRUE => User Mode, FALSE => Design mode
        /// </summary>
        bool _userMode;
        public bool UserMode
        {
            get { return _userMode; }
            set { _userMode = value; }
        }

        internal bool afterDone;
        public bool AfterDone
        {
            get { return afterDone; }
            set { afterDone = value; }
        }

        List<MovableExpression> _expressionsToRefresh;
        public List<MovableExpression> ExpressionsToRefresh
        {
            get { return _expressionsToRefresh; }
            set { _expressionsToRefresh = value; }
        }

        List<MovableInlineBrowser> _boundInlineBrowsers;
        public List<MovableInlineBrowser> BoundInlineBrowsers
        {
            get { return _boundInlineBrowsers; }
            set { _boundInlineBrowsers = value; }
        }

        bool _enterStop;
        public bool EnterStop
        {
            get { return _enterStop; }
            set { _enterStop = value; }
        }

        EnterStopDescriptor _enterStopDescriptor;
        public EnterStopDescriptor EnterStopDescriptor
        {
            get { return _enterStopDescriptor; }
            set { _enterStopDescriptor = value; }
        }

        /// <summary>
        /// The BackColor from Globals is only a starting value: the one-time ParentChanged handler
        /// replaces it with the parent's BackColor once the control is placed.
        /// </summary>
        public MovableCheckBox()
        {
            this.AutoSize = true;
            base.BackgroundStyle.Class = "";
            this.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.BackColor = Globals.FormBackColorValue;
            this.ParentChanged += new EventHandler(MovableCheckBox_ParentChanged);
        }

        void MovableCheckBox_ParentChanged(object sender, EventArgs e)
        {
            if (this.Parent != null)
            {
                // Unsubscribes on the first non-null parent, so moving the control to another
                // parent later does not copy colours or resize again; removing a freshly created
                // delegate works because delegates compare by target and method.
                this.ParentChanged -= new EventHandler(MovableCheckBox_ParentChanged);
                BackColor = this.Parent.BackColor;
                // A checkbox with no caption drops AutoSize and gets a fixed 20 by 15 size
                // instead.
                if (Text == "")
                {
                    this.AutoSize = false;
                    this.Size = new System.Drawing.Size(20, 15);
                }
            }
        }

        public void MakeDataBindings(DataTable dataSource, DataSourceUpdateMode updateMode)
        {
            // Binds Checked to the column whose name is Source, with formatting disabled;
            // updateMode decides whether edits go back to the row on validation, on every property
            // change, or never.
            this.DataBindings.Add("Checked", dataSource, Source, false, updateMode);
        }

        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
            _Divers.ApplyValidationHighlight(this, Form, ReadOnly);
        }

        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);
            // Form is used here without a null check, so it must be set before focus can leave the
            // control; the highlight is cleared before AfterLeaveControl runs.
            Form.Highlighter.SetHighlightColor(this, DevComponents.DotNetBar.Validator.eHighlightColor.None);
            Form.AfterLeaveControl(this);
        }

        bool CheckedChangedEventsInstalled = false;

        /// <summary>
        /// Acts only in user mode, so toggling in design mode rebuilds nothing; in user mode every
        /// StockDispo on the form is rebuilt with the new checked state.
        /// </summary>
        void S_DISPO_CheckedChangedEx(object sender, CheckBoxXChangeEventArgs e)
        {
            if (UserMode)
            {
                foreach (Control c in ((SigForm)Form).FindMovableControlsByType(typeof(StockDispo)))
                {
                    StockDispo stockDispo = (StockDispo)c;
                    stockDispo.BuildGrid(e.NewChecked.Checked);
                }
            }
        }

        void G_RECONC_CheckedChangedEx(object sender, CheckBoxXChangeEventArgs e)
        {
            if (UserMode)
            {
                foreach (Control c in ((SigForm)Form).FindMovableControlsByType(typeof(Ledger)))
                {
                    Ledger ledger = (Ledger)c;
                    // Ledgers without a right panel are skipped. For each ledger that has one, the
                    // new state is first written to the form's current row, so the row already
                    // holds it when UpdateOptionStates runs.
                    if (ledger.rightPanel != null)
                    {

                        ((SigForm)Form).DataSourceRow["G_RECONC"] = e.NewChecked.Checked;
                        ledger.rightPanel.UpdateOptionStates();

                    }
                }
            }
        }

        #region IRelease Membres

        public void Release()
        {
            // Clearing the bindings detaches Checked from the DataTable, so later changes to the
            // control or the row no longer flow between them.
            this.DataBindings.Clear();
        }

        #endregion

        #region IMovableControl Membres

        /// <summary>
        /// These explicit members map the interface straight onto the inherited Control members.
        /// </summary>
        string IMovableControl.Name
        {
            get { return this.Name; }
            set { this.Name = value; }
        }

        bool IMovableControl.Enabled
        {
            get { return this.Enabled; }
            set { this.Enabled = value; }
        }

        System.Windows.Forms.Control IMovableControl.Parent
        {
            get { return this.Parent; }
            set { this.Parent = value; }
        }

        bool IMovableControl.Focus()
        {
            return this.Focus();
        }

        #endregion

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // 0x100 is the Windows WM_KEYDOWN message. Enter is captured only when an
            // EnterStopDescriptor exists and the form is not a SigForm showing its filter button.
            // If FocusNextEnterStop reports success the key is consumed; otherwise it falls
            // through to the base handling.
            if (EnterStopDescriptor != null)
            {
                if (Form == null || !(Form is SigForm) || !((SigForm)Form).FilterButton.Visible)
                {
                    if (msg.Msg == (int)0x100 && keyData == System.Windows.Forms.Keys.Enter)
                    {
                        if (EnterStopDescriptor.FocusNextEnterStop())
                        {
                            return true;
                        }
                    }
                }
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }


    }
}
