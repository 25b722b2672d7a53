using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using RennoRio.MovableControls;
using RennoRio.MovableControls.Interfaces;

namespace RennoRio.Forms.Sig.SigObjects
{
public partial class OutputSelector
{

    #region Component Designer generated code

    //Control overrides dispose to clean up the component list.
    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            if (components != null)
            {
                components.Dispose();
            }
        }
        base.Dispose(disposing);
    }

    private IFormForMovableControls _form;
    public IFormForMovableControls Form
    {
        get
        {
            return _form;
        }
        set
        {
            if (_form == null)
            {
                _form = value;
            }
        }
    }

    private bool _userMode;
    public bool UserMode
    {
        get
        {
            return _userMode;
        }
        set
        {
            _userMode = value;
        }
    }

    internal bool afterDone;
    public bool AfterDone
    {
        get
        {
            return afterDone;
        }
        set
        {
            afterDone = value;
        }
    }

    private IContainer components;
    /// <summary>
    /// Required by the Windows Form Designer
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        var dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
        var dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
        this.pnlBottom = new System.Windows.Forms.Panel();
        this.btnRemoveAll = new DevComponents.DotNetBar.ButtonX();
        this.btnRemove = new DevComponents.DotNetBar.ButtonX();
        this.btnAdd = new DevComponents.DotNetBar.ButtonX();
        this.mdgDataGridViewXPlus1 =
            new RennoRio.GridPro.DataGridViewXPro(this.components);
        this.pnlBottom.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)this.mdgDataGridViewXPlus1).BeginInit();
        this.SuspendLayout();
        //
        //pnlBottom
        //
        this.pnlBottom.Controls.Add(this.btnRemoveAll);
        this.pnlBottom.Controls.Add(this.btnRemove);
        this.pnlBottom.Controls.Add(this.btnAdd);
        this.pnlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
        this.pnlBottom.Location = new System.Drawing.Point(0, 243);
        this.pnlBottom.Name = StringTable.StringPool.GetString(24727);
        this.pnlBottom.Size = new System.Drawing.Size(452, 40);
        this.pnlBottom.TabIndex = 0;
        //
        //btnRemoveAll
        //
        this.btnRemoveAll.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
        this.btnRemoveAll.ColorTable = (DevComponents.DotNetBar.eButtonColor)3;
        this.btnRemoveAll.Image = StringTable.Resources2.wdel16;
        this.btnRemoveAll.Location = new System.Drawing.Point(84, 7);
        this.btnRemoveAll.Name = StringTable.StringPool.GetString(576821);
        this.btnRemoveAll.Size = new System.Drawing.Size(26, 26);
        this.btnRemoveAll.TabIndex = 6;
        this.btnRemoveAll.Click += new System.EventHandler(this.btnRemoveAll_Click);
        //
        //btnRemove
        //
        this.btnRemove.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
        this.btnRemove.ColorTable = (DevComponents.DotNetBar.eButtonColor)3;
        this.btnRemove.Image = StringTable.Resources2.wrem16;
        this.btnRemove.Location = new System.Drawing.Point(52, 7);
        this.btnRemove.Name = StringTable.StringPool.GetString(576848);
        this.btnRemove.Size = new System.Drawing.Size(26, 26);
        this.btnRemove.TabIndex = 5;
        this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
        //
        //btnAdd
        //
        this.btnAdd.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
        this.btnAdd.ColorTable = (DevComponents.DotNetBar.eButtonColor)3;
        this.btnAdd.Image = StringTable.Resources2.wins16;
        this.btnAdd.Location = new System.Drawing.Point(20, 7);
        this.btnAdd.Name = StringTable.StringPool.GetString(576875);
        this.btnAdd.Size = new System.Drawing.Size(26, 26);
        this.btnAdd.TabIndex = 4;
        this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
        //
        //mdgDataGridViewXPlus1
        //
        this.mdgDataGridViewXPlus1.AllowUserToAddRows = false;
        this.mdgDataGridViewXPlus1.AllowUserToDeleteRows = false;
        this.mdgDataGridViewXPlus1.AllowUserToOrderColumns = true;
        this.mdgDataGridViewXPlus1.AutoEnterPressedIgnoredColumns = null;
        this.mdgDataGridViewXPlus1.BackgroundColor = System.Drawing.Color.White;
        dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
        dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
        dataGridViewCellStyle1.Font = new System.Drawing.Font(StringTable.StringPool.GetString(21598), 8.25f,
                                                              System.Drawing.FontStyle.Regular,
                                                              System.Drawing.GraphicsUnit.Point, 0);
        dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
        dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
        dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
        dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
        this.mdgDataGridViewXPlus1.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
        this.mdgDataGridViewXPlus1.ColumnHeadersHeightSizeMode =
            System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        this.mdgDataGridViewXPlus1.ColumnWhereEnterSimulatesClick = null;
        dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
        dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
        dataGridViewCellStyle2.Font = new System.Drawing.Font(StringTable.StringPool.GetString(21598), 8.25f,
                                                              System.Drawing.FontStyle.Regular,
                                                              System.Drawing.GraphicsUnit.Point, 0);
        dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
        dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
        dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.ControlText;
        dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
        this.mdgDataGridViewXPlus1.DefaultCellStyle = dataGridViewCellStyle2;
        this.mdgDataGridViewXPlus1.Dock = System.Windows.Forms.DockStyle.Fill;
        this.mdgDataGridViewXPlus1.GridColor = System.Drawing.Color.FromArgb(208, 215, 229);
        this.mdgDataGridViewXPlus1.Location = new System.Drawing.Point(0, 0);
        this.mdgDataGridViewXPlus1.MultiSelect = false;
        this.mdgDataGridViewXPlus1.Name = StringTable.StringPool.GetString(318929);
        this.mdgDataGridViewXPlus1.PrefUserName = null;
        this.mdgDataGridViewXPlus1.RowHeadersVisible = false;
        this.mdgDataGridViewXPlus1.Size = new System.Drawing.Size(452, 243);
        this.mdgDataGridViewXPlus1.TabIndex = 1;
        //
        //OutputSelector
        //
        this.AutoScaleDimensions = new System.Drawing.SizeF(6.0f, 13.0f);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.mdgDataGridViewXPlus1);
        this.Controls.Add(this.pnlBottom);
        this.Name = StringTable.StringPool.GetString(720891);
        this.Size = new System.Drawing.Size(452, 283);
        this.pnlBottom.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)this.mdgDataGridViewXPlus1).EndInit();
        this.ResumeLayout(false);
    }

    string IMovableControl.Name
    {
        get { return Name; }
        set { Name = value; }
    }

    bool IMovableControl.Enabled
    {
        get { return Enabled; }
        set { Enabled = value; }
    }

    Control IMovableControl.Parent
    {
        get { return Parent; }
        set { Parent = value; }
    }

    bool IMovableControl.Focus()
    {
        return Focus();
    }

    private bool _readOnlyOri;

    [DefaultValue(typeof(bool), "False")]
    public bool ReadOnly
    {
        get
        {
            if (mdgDataGridViewXPlus1 != null)
            {
                return mdgDataGridViewXPlus1.ReadOnly;
            }

            return false;
        }

        set
        {
            if (mdgDataGridViewXPlus1 != null)
            {
                mdgDataGridViewXPlus1.ReadOnly = value;
                btnAdd.Enabled = !value;
                btnRemoveAll.Enabled = !value;
                btnRemove.Enabled = !value;
                mnuApplyToAll.Enabled = !value;
            }
        }
    }

    public bool ReadOnlyOri
    {
        get
        {
            return _readOnlyOri;
        }
        set
        {
            _readOnlyOri = value;
        }
    }

    private int _niveau2Ori;
    public int Niveau2Ori
    {
        get
        {
            return _niveau2Ori;
        }
        set
        {
            _niveau2Ori = value;
        }
    }

    private string _dept2Ori = "";
    public string Dept2Ori
    {
        get
        {
            return _dept2Ori;
        }
        set
        {
            _dept2Ori = value;
        }
    }

    private List<MovableExpression> _expressionsToRefresh;
    public List<MovableExpression> ExpressionsToRefresh
    {
        get
        {
            return _expressionsToRefresh;
        }
        set
        {
            _expressionsToRefresh = value;
        }
    }

    public DataTable Dt
    {
        get
        {
            return _dt;
        }
    }

    private System.Windows.Forms.Panel pnlBottom;
    private DevComponents.DotNetBar.ButtonX btnRemoveAll;
    private DevComponents.DotNetBar.ButtonX btnRemove;
    private DevComponents.DotNetBar.ButtonX btnAdd;
    private RennoRio.GridPro.DataGridViewXPro mdgDataGridViewXPlus1;
    #endregion
}
}
