/*
 * A WinForms side panel that filters a ledger view. It holds a selector bound to a copy of the
 * global exercise table, two period combo trees, two option checkboxes and a clear button. Each
 * user change ends in the parameterless _cbEntities_SelectedValueChanged, which calls the ledger's
 * RefreshContent unless _lock_refresh is set. Bulk updates set the lock first, so events raised
 * along the way don't each refresh, then release it and refresh once. ReleaseData drops the ledger
 * and form references and unbinds the three data sources.
 */
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using RennoRio.Sig;
using RennoRio.Forms.Sig;
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace RennoRio.Forms.Sig.SigGrids
{
    [ToolboxItem(false)]
    public class LedgerRightPanel : UserControl
    {
        Ledger _ledger;
        SigForm _sigForm;
        /// <summary>
        /// While true, the refresh funnel does nothing; it is set around bulk changes to the
        /// controls.
        /// </summary>
        bool _lock_refresh = false;
        private IContainer ComponentContainer;
        internal DevComponents.DotNetBar.Controls.ComboBoxEx ledgerSelector;
        internal DevComponents.DotNetBar.Controls.ComboTree periodTree;
        internal DevComponents.DotNetBar.Controls.ComboTree detailPeriodTree;
        private ButtonX _buttonClear;
        internal RennoRio._BaseClasses.CheckBoxX optionOneCheck;
        internal RennoRio._BaseClasses.CheckBoxX optionTwoCheck;

        /// <summary>
        /// The ledger must be non-null and its Form must be a SigForm, or the cast throws.
        /// InitializeComponent must run before any control is touched. Parent is still null during
        /// construction, so the funnel skips any refresh these bindings trigger.
        /// </summary>
        public LedgerRightPanel(Ledger _ledger)
        {
            this._ledger = _ledger;
            _sigForm = (SigForm)_ledger.Form;
            InitializeComponent();

            this.BackColor = Globals.FormBackColorValue;
            this.ledgerSelector.ValueMember = StringTable.StringPool.GetString(74378);
            this.ledgerSelector.DisplayMember = StringTable.StringPool.GetString(23616);
            this.ledgerSelector.DataSource = Globals.CptaExercicesTable.Copy();
            _Divers.SelectDefaultPeriod(ledgerSelector);
            optionOneCheck.Text = _Divers.Iif_langue(Globals.Langue,
                StringTable.StringPool.GetString(1731460),
                StringTable.StringPool.GetString(1731495),
                StringTable.StringPool.GetString(1731544)
                );
            optionTwoCheck.Text = _Divers.Iif_langue(Globals.Langue,
                StringTable.StringPool.GetString(1731585),
                StringTable.StringPool.GetString(1731612),
                StringTable.StringPool.GetString(1731651)
                );
            _buttonClear.Text = _Divers.Iif_langue(Globals.Langue,
                StringTable.StringPool.GetString(1677076),
                StringTable.StringPool.GetString(1677111),
                StringTable.StringPool.GetString(1677041)
                );
            // ANA and IMM disable option one and the clear button, and GEN takes the enabled state
            // from the form's data row. Any other module leaves the constructed defaults.
            if (_sigForm.SigData.Module == _SigEnum.ANA || _sigForm.SigData.Module == _SigEnum.IMM)
            {
                optionOneCheck.Enabled = false;
                _buttonClear.Enabled = false;
            }
            else if (_sigForm.SigData.Module == _SigEnum.GEN)
            {
                UpdateOptionStates();
            }

            // Each checkbox starts checked exactly when it is enabled.
            this.optionOneCheck.Checked = this.optionOneCheck.Enabled;
            this.optionTwoCheck.Checked = this.optionTwoCheck.Enabled;
        }
        internal void UpdateOptionStates()
        {
            // A DBNull in that column makes Convert.ToBoolean throw.
            bool enableVal = Convert.ToBoolean(_sigForm.DataSourceRow[StringTable.StringPool.GetString(72217)]);
            optionOneCheck.Enabled = enableVal;
            _buttonClear.Enabled = enableVal;
            // Unchecking a disabled option raises CheckedChanged, and with no lock held here that
            // causes a refresh.
            if (optionOneCheck.Checked)
            { if (!optionOneCheck.Enabled) optionOneCheck.Checked = false; }
            if (optionTwoCheck.Checked)
            { if (!optionTwoCheck.Enabled) optionTwoCheck.Checked = false; }
        }
        //---------
        // EVENTS :
        //---------
        private void _cbEntities_SelectedValueChanged(object sender, EventArgs e)
        {
            // A null or zero selection falls through to the unfiltered branch below.
            if (this.ledgerSelector.SelectedValue != null)
            {
                if (Convert.ToInt32(this.ledgerSelector.SelectedValue) != 0)
                {
                    // Locked so that rebinding both trees doesn't refresh once per property
                    // change.
                    _lock_refresh = true;
                    // Filters the global periods by appending the selected value to a
                    // filter-expression prefix.
                    DataTable dtRefInfosFiscales = MercatorApi.Api.DataTableFilter(Globals.CptaPeriodesTable,
                        StringTable.StringPool.GetString(352065) + this.ledgerSelector.SelectedValue.ToString());
                    // The copy is taken before InitComboPeriodes, which receives both tables.
                    DataTable dt = dtRefInfosFiscales.Copy();
                    _Divers.InitComboPeriodes(dtRefInfosFiscales, dt);
                    periodTree.DataSource = dtRefInfosFiscales;
                    periodTree.ValueMember = StringTable.StringPool.GetString(74378);
                    periodTree.DisplayMembers = StringTable.StringPool.GetString(23616);
                    periodTree.GroupingMembers = null;
                    detailPeriodTree.DataSource = dt;
                    detailPeriodTree.ValueMember = StringTable.StringPool.GetString(74378);
                    detailPeriodTree.DisplayMembers = StringTable.StringPool.GetString(23616);
                    detailPeriodTree.GroupingMembers = null;
                    // With more than one row, the first tree takes the first row and the detail
                    // tree takes the second-to-last row of dt. For example, with 13 rows in dt
                    // that is index 11. Otherwise both selections are cleared.
                    if (dtRefInfosFiscales.Rows.Count > 1)
                    {
                        periodTree.SelectedValue = dtRefInfosFiscales.Rows[0][StringTable.StringPool.GetString(74378)].ToString();
                        detailPeriodTree.SelectedValue = dt.Rows[dt.Rows.Count - 2][StringTable.StringPool.GetString(74378)].ToString();
                    }
                    else
                    {
                        periodTree.SelectedValue = "";
                        detailPeriodTree.SelectedValue = "";
                    }
                    // Unlocking before the call lets this single refresh go through.
                    _lock_refresh = false;
                    _cbEntities_SelectedValueChanged();
                    return;
                }
            }
            // Unfiltered branch: fresh copies of every period, with both trees grouped by a
            // grouping member. Unlike the filtered branch, no lock is taken here.
            DataTable dtRefInfosFiscales2 = Globals.CptaPeriodesTable.Copy();
            DataTable dt2 = Globals.CptaPeriodesTable.Copy();
            _Divers.InitComboPeriodes(dtRefInfosFiscales2, dt2);
            periodTree.DataSource = dtRefInfosFiscales2;
            periodTree.ValueMember = StringTable.StringPool.GetString(74378);
            periodTree.DisplayMembers = StringTable.StringPool.GetString(23616);
            periodTree.GroupingMembers = StringTable.StringPool.GetString(352080);
            detailPeriodTree.DataSource = dt2;
            detailPeriodTree.ValueMember = StringTable.StringPool.GetString(74378);
            detailPeriodTree.DisplayMembers = StringTable.StringPool.GetString(23616);
            detailPeriodTree.GroupingMembers = StringTable.StringPool.GetString(352080);
        }
        private void _buttonClear_Click(object sender, EventArgs e)
        {
            // The lock suppresses refreshes from handlers raised by these assignments, so only the
            // final call refreshes.
            _lock_refresh = true;
            this.optionOneCheck.Checked = false;
            this.optionTwoCheck.Checked = false;
            this.ledgerSelector.SelectedValue = 0;
            this.periodTree.SelectedValue = "";
            this.detailPeriodTree.SelectedValue = "";
            _lock_refresh = false;
            _cbEntities_SelectedValueChanged();
        }
        private void _cbEntities_KeyUp(object sender, KeyEventArgs e)
        {
            // Delete or Backspace resets the selector and rebinds both trees to all periods. This
            // runs without the lock, then ends in a refresh.
            if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
            {
                this.ledgerSelector.SelectedValue = 0;
                DataTable dtRefInfosFiscales = Globals.CptaPeriodesTable.Copy();
                DataTable dt = dtRefInfosFiscales.Copy();
                _Divers.InitComboPeriodes(dtRefInfosFiscales, dt);
                periodTree.DataSource = dtRefInfosFiscales;
                detailPeriodTree.DataSource = dt;
                this.periodTree.SelectedValue = "";
                this.detailPeriodTree.SelectedValue = "";
                _cbEntities_SelectedValueChanged();
            }
        }
        /// <summary>
        /// Shared by both period trees; the sender is cast to find which one to clear.
        /// </summary>
        private void _cbPeriodes_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
            {
                ComboTree cb = (ComboTree)sender;
                cb.SelectedValue = "";
                this._cbEntities_SelectedValueChanged();
            }
        }
        /// <summary>
        /// Forwards a change in either period tree to the refresh funnel.
        /// </summary>
        private void _cbPeriodeFrom_SelectedValueChanged(object sender, EventArgs e)
        {
            _cbEntities_SelectedValueChanged();
        }
        /// <summary>
        /// Forwards a change in either option checkbox to the refresh funnel.
        /// </summary>
        private void _ckbxOptions_CheckedChanged(object sender, EventArgs e)
        {
            _cbEntities_SelectedValueChanged();
        }
        private void _cbEntities_SelectedValueChanged()
        {
            // Refreshes only when unlocked, when the panel has a parent, and while the ledger
            // reference is still held. ReleaseData nulls that reference, so later events become
            // no-ops.
            if (!this._lock_refresh)
            {
                if (this.Parent != null && _ledger != null)
                {
                    this._ledger.RefreshContent();
                }
            }
        }
        //---------
        // OTHERS :
        //---------
        internal void ReleaseData()
        {
            // Unbinding the data sources lets the copied tables go without the combos holding
            // them.
            this._ledger = null;
            this._sigForm = null;
            this.ledgerSelector.DataSource = null;
            this.periodTree.DataSource = null;
            this.detailPeriodTree.DataSource = null;
        }
        protected override void Dispose(bool disposing)
        {
            // Disposes the component container only when disposing is true and it exists, then
            // defers to the base control.
            if (disposing && ComponentContainer != null)
            {
                ComponentContainer.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Builds and places the six controls and wires their events. The selector's DisplayMember
        /// set here is replaced in the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            this.ledgerSelector = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.periodTree = new DevComponents.DotNetBar.Controls.ComboTree();
            this.detailPeriodTree = new DevComponents.DotNetBar.Controls.ComboTree();
            this.optionOneCheck = new RennoRio._BaseClasses.CheckBoxX();
            this.optionTwoCheck = new RennoRio._BaseClasses.CheckBoxX();
            this._buttonClear = new ButtonX();
            this.SuspendLayout();
            // 
            // ledgerSelector
            // 
            this.ledgerSelector.DisplayMember = StringTable.StringPool.GetString(9748);
            this.ledgerSelector.DrawMode = DrawMode.OwnerDrawFixed;
            this.ledgerSelector.DropDownStyle = ComboBoxStyle.DropDownList;
            this.ledgerSelector.FormattingEnabled = true;
            this.ledgerSelector.ItemHeight = 14;
            this.ledgerSelector.Location = new Point(5, 56);
            this.ledgerSelector.Name = StringTable.StringPool.GetString(352141);
            this.ledgerSelector.Size = new Size(100, 20);
            this.ledgerSelector.TabIndex = 0;
            this.ledgerSelector.KeyUp += new KeyEventHandler(this._cbEntities_KeyUp);
            this.ledgerSelector.SelectedValueChanged += new EventHandler(this._cbEntities_SelectedValueChanged);
            // 
            // periodTree
            // 
            this.periodTree.BackColor = SystemColors.Window;
            this.periodTree.BackgroundStyle.Class = StringTable.StringPool.GetString(9106);
            this.periodTree.BackgroundStyle.CornerType = eCornerType.Square;
            this.periodTree.ButtonDropDown.Visible = true;
            this.periodTree.ColumnsVisible = false;
            this.periodTree.FormattingEnabled = true;
            this.periodTree.LicenseKey = StringTable.StringPool.GetString(22605);
            this.periodTree.Location = new Point(31, 82);
            this.periodTree.Name = StringTable.StringPool.GetString(352116);
            this.periodTree.Size = new Size(130, 20);
            this.periodTree.TabIndex = 1;
            this.periodTree.KeyUp += new KeyEventHandler(this._cbPeriodes_KeyUp);
            this.periodTree.SelectedValueChanged += new EventHandler(this._cbPeriodeFrom_SelectedValueChanged);
            // 
            // detailPeriodTree
            // 
            this.detailPeriodTree.BackColor = SystemColors.Window;
            this.detailPeriodTree.BackgroundStyle.Class = StringTable.StringPool.GetString(9106);
            this.detailPeriodTree.BackgroundStyle.CornerType = eCornerType.Square;
            this.detailPeriodTree.ButtonDropDown.Visible = true;
            this.detailPeriodTree.ColumnsVisible = false;
            this.detailPeriodTree.FormattingEnabled = true;
            this.detailPeriodTree.LicenseKey = StringTable.StringPool.GetString(22605);
            this.detailPeriodTree.Location = new Point(31, 108);
            this.detailPeriodTree.Name = StringTable.StringPool.GetString(1035655);
            this.detailPeriodTree.Size = new Size(130, 20);
            this.detailPeriodTree.TabIndex = 2;
            this.detailPeriodTree.KeyUp += new KeyEventHandler(this._cbPeriodes_KeyUp);
            this.detailPeriodTree.SelectedValueChanged += new EventHandler(this._cbPeriodeFrom_SelectedValueChanged);
            // 
            // optionOneCheck
            // 
            this.optionOneCheck.BackgroundStyle.Class = "";
            this.optionOneCheck.BackgroundStyle.CornerType = eCornerType.Square;
            this.optionOneCheck.Location = new Point(31, 155);
            this.optionOneCheck.Name = StringTable.StringPool.GetString(1619986);
            this.optionOneCheck.Size = new Size(136, 23);
            this.optionOneCheck.TabIndex = 3;
            this.optionOneCheck.Text = StringTable.StringPool.GetString(1619986);
            this.optionOneCheck.CheckedChanged += new EventHandler(this._ckbxOptions_CheckedChanged);
            // 
            // optionTwoCheck
            // 
            this.optionTwoCheck.BackgroundStyle.Class = "";
            this.optionTwoCheck.BackgroundStyle.CornerType = eCornerType.Square;
            this.optionTwoCheck.Location = new Point(31, 182);
            this.optionTwoCheck.Name = StringTable.StringPool.GetString(1731365);
            this.optionTwoCheck.Size = new Size(136, 23);
            this.optionTwoCheck.TabIndex = 4;
            this.optionTwoCheck.Text = StringTable.StringPool.GetString(1731365);
            this.optionTwoCheck.CheckedChanged += new EventHandler(this._ckbxOptions_CheckedChanged);
            // 
            // _buttonClear
            // 
            this._buttonClear.AccessibleRole = AccessibleRole.PushButton;
            this._buttonClear.ColorTable = eButtonColor.BlueWithBackground;
            this._buttonClear.Location = new Point(22, 232);
            this._buttonClear.Name = StringTable.StringPool.GetString(1731400);
            this._buttonClear.Size = new Size(129, 23);
            this._buttonClear.TabIndex = 5;
            this._buttonClear.Text = StringTable.StringPool.GetString(1677041);
            this._buttonClear.Click += new EventHandler(this._buttonClear_Click);
            // 
            // LedgerRightPanel
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this._buttonClear);
            this.Controls.Add(this.optionTwoCheck);
            this.Controls.Add(this.optionOneCheck);
            this.Controls.Add(this.detailPeriodTree);
            this.Controls.Add(this.periodTree);
            this.Controls.Add(this.ledgerSelector);
            this.Name = StringTable.StringPool.GetString(1731427);
            this.Size = new Size(170, 260);
            this.ResumeLayout(false);
        }
    }
}
