using MercatorApi;
using RennoRio._BaseClasses;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using RennoRio.GridPro;
using RennoRio.BoutonsPro;
using DevComponents.DotNetBar.Controls;
using Dialogs2;
using RennoRio.Forms.Sig.SigGrids;

namespace RennoRio.Quamebex.QuamebexDialogs
{
    public class QuamebexExternalFileBrowse : BaseForm
    {
        private void PartialOnLoad(object sender, EventArgs e)
        {
            ResultGrid.BlockCtrlArrows = true;
            ResultGrid.AllowRupture = false;
            ResultGrid.AutoGenerateColumns = false;
            ResultGrid.DataSource = _dsBinnacle.Tables[0];
            ResultGrid.ReadOnly = true;
            ResultGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            foreach (DataColumn column in _dsBinnacle.Tables[0].Columns)
            {
                DataGridViewColumn newCol;
                if (_dicoExtraTables.ContainsKey(column.ColumnName))
                {
                    DataGridViewComboBoxExColumn dgvCbx = new DataGridViewComboBoxExColumn();
#pragma warning disable CS0618 // Type or member is obsolete
                    dgvCbx.DropDownStyle = ComboBoxStyle.DropDownList;
#pragma warning restore CS0618 // Type or member is obsolete
                    dgvCbx.Name = column.ColumnName;
                    dgvCbx.DataPropertyName = column.ColumnName;
                    dgvCbx.DataSource =
                        _dsExtraTables.Tables[_dicoExtraTables[column.ColumnName]];
                    dgvCbx.DisplayMember =
                        _dsExtraTables.Tables[_dicoExtraTables[column.ColumnName]].Columns[1]
                            .ColumnName;
                    dgvCbx.ValueMember =
                        _dsExtraTables.Tables[_dicoExtraTables[column.ColumnName]].Columns[0]
                            .ColumnName;
                    dgvCbx.Width = column.MaxLength > 0 ? column.MaxLength * 8 : 100;
                    ResultGrid.Columns.Add(dgvCbx);
                    newCol = dgvCbx;
                }
                else
                {
                    newCol = UserDefined.CreateColumn(ResultGrid, column, "");
                }
                newCol.HeaderText =
                    LinkedLookupControl.GetFieldCaption(newCol.DataPropertyName)
                        .Replace(StringPool.GetString(518576), "");
            }
            ResultGrid.OnStandardColumnsCreated();
            ResultGrid.CellDoubleClick += dgvData_CellDoubleClick;
            KeyDown += AssocExternalFileBrowse_KeyDown;
            ResultGrid.KeyUp += AssocExternalFileBrowse_KeyUp;
            // pagination :
            int reqSqlNbRowsByPage = Convert.ToInt32(Globals.ParamsMap[StringPool.GetString(981531)]);
            if (reqSqlNbRowsByPage > 0)
            {
                if (Globals.SqlMajorVersion >= 9)
                {
                    int nbTotalReq = Convert.ToInt32(_dsBinnacle.Tables[1].Rows[0][StringPool.GetString(233806)]);
                    int res = nbTotalReq / reqSqlNbRowsByPage;
                    int div;
                    if (nbTotalReq % reqSqlNbRowsByPage == 0)
                        div = 0;
                    else
                        div = 1;

                    int nbPageMax = res + div;
                    if (nbPageMax > 1)
                    {
                        slider1.Text = nbPage.ToString()+ StringPool.GetString(100433) + nbPageMax.ToString();
                        slider1.Maximum = nbPageMax;
                        slider1.Minimum = 1;
                        slider1.Value = nbPage;
                        slider1.ValueChanged += slider1_ValueChanged;
                    }
                    else
                    {
                        slider1.Visible = false;
                        slider1.Maximum = 1;
                        slider1.Value = 1;
                        slider1.Minimum = 1;

                    }
                }
                else
                {
                    slider1.Visible = false;
                }
            }
            else
            {
                slider1.Visible = false;
            }

            _dsBinnacle = null;
            _dicoExtraTables = null;
            _dsExtraTables = null;
        }

        private void AssocExternalFileBrowse_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Return) return;
            if (ResultGrid.CurrentRow == null) return;
            e.Handled = true;
            SelectedRow =
                ((DataTable) ResultGrid.DataSource).Rows[Api.DataGridViewCurrentRowToDataTableRowIndex(ResultGrid)];
        }

        private void AssocExternalFileBrowse_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode !=Keys.Return) return;
            if (SelectedRow == null) return;
            e.Handled = true;
            DialogResult = DialogResult.OK;
        }

        private void dgvData_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (ResultGrid.CurrentRow == null) return;
            SelectedRow =
                ((DataTable) ResultGrid.DataSource).Rows[Api.DataGridViewCurrentRowToDataTableRowIndex(ResultGrid)];
            DialogResult = DialogResult.OK;
        }

        void slider1_ValueChanged(object sender, EventArgs e)
        {
            slider1.Text = slider1.Value.ToString()+StringPool.GetString(100433)+slider1.Maximum.ToString();
            string valLimit = Api.StrExtract(_reqSql, StringPool.GetString(981552), StringPool.GetString(981573));
            _reqSql = _reqSql.Replace(StringPool.GetString(981552) + valLimit + StringPool.GetString(981573),
                                      StringPool.GetString(981552) + slider1.Value.ToString() + StringPool.GetString(981573));
            DataSet dsm = Api.Zselect(Globals.RepDataValue, _reqSql);
            if (dsm != null)
            {
                QuamebexExternalFileBrowse.RemoveHiddenColumns(_pOtherSrvNameColName, dsm);
                Api.TrimEndDataTable(dsm.Tables[0]);
                DataTable dgvDataTable = (DataTable) ResultGrid.DataSource;
                dgvDataTable.Rows.Clear();
                foreach (DataRow row in dsm.Tables[0].Rows)
                    dgvDataTable.ImportRow(row);
            }
        }

        internal static void RemoveHiddenColumns(string searchKey, DataSet ds)
        {
            DataColumnCollection columns = ds.Tables[0].Columns;
            if (searchKey != StringPool.GetString(1989) && columns.Contains(StringPool.GetString(1989)))
                columns.Remove(StringPool.GetString(1989));
            if (columns.Contains(StringPool.GetString(137587)))
                columns.Remove(StringPool.GetString(137587));
            if (columns.Contains(StringPool.GetString(981596)))
                columns.Remove(StringPool.GetString(981596));
            if (columns.Contains(StringPool.GetString(981615)))
                columns.Remove(StringPool.GetString(981615));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QuamebexExternalFileBrowse));
            this.tbMultiSelect = new RennoRio.BoutonsPro.BleuPro();
            this.slider1 = new DevComponents.DotNetBar.Controls.Slider();
            this.ResultGrid = new RennoRio.GridPro.DataGridViewXPro(this.components);
            this.tbMultiSelect.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ResultGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // tbMultiSelect
            // 
            this.tbMultiSelect.Controls.Add(this.slider1);
            this.tbMultiSelect.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.tbMultiSelect.Location = new System.Drawing.Point(0, 583);
            this.tbMultiSelect.Name = "tbMultiSelect";
            this.tbMultiSelect.PrefUserName = null;
            this.tbMultiSelect.Size = new System.Drawing.Size(783, 58);
            this.tbMultiSelect.TabIndex = 1;
            // 
            // slider1
            // 
            this.slider1.BackColor = System.Drawing.Color.Transparent;
            this.slider1.BackgroundStyle.Class = "";
            this.slider1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.slider1.LabelWidth = 60;
            this.slider1.Location = new System.Drawing.Point(12, 12);
            this.slider1.Name = "slider1";
            this.slider1.Size = new System.Drawing.Size(441, 23);
            this.slider1.Style = DevComponents.DotNetBar.eDotNetBarStyle.Metro;
            this.slider1.TabIndex = 0;
            this.slider1.Text = "slider1";
            this.slider1.Value = 0;
            // 
            // ResultGrid
            // 
            this.ResultGrid.AllowUserToAddRows = false;
            this.ResultGrid.AllowUserToDeleteRows = false;
            this.ResultGrid.AllowUserToOrderColumns = true;
            this.ResultGrid.AutoEnterPressedIgnoredColumns = null;
            this.ResultGrid.BackgroundColor = System.Drawing.Color.White;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.ResultGrid.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.ResultGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.ResultGrid.ColumnWhereEnterSimulatesClick = null;
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle4.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle4.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.ResultGrid.DefaultCellStyle = dataGridViewCellStyle4;
            this.ResultGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ResultGrid.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(215)))), ((int)(((byte)(229)))));
            this.ResultGrid.Location = new System.Drawing.Point(0, 0);
            this.ResultGrid.MultiSelect = false;
            this.ResultGrid.Name = "dgvData";
            this.ResultGrid.PrefUserName = null;
            this.ResultGrid.Size = new System.Drawing.Size(783, 583);
            this.ResultGrid.TabIndex = 0;
            // 
            // QuamebexExternalFileBrowse
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(783, 641);
            this.Controls.Add(this.ResultGrid);
            this.Controls.Add(this.tbMultiSelect);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "QuamebexExternalFileBrowse";
            this.Load += new System.EventHandler(this.PartialOnLoad);
            this.tbMultiSelect.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ResultGrid)).EndInit();
            this.ResumeLayout(false);
        }
        public QuamebexExternalFileBrowse(string caption,DataSet ds, string reqSql,Dictionary<string, int> dicoExtraTables, DataSet dsExtraTables, string searchkey)
            : base()
        {
            _dsBinnacle = ds;
            _reqSql = reqSql;
            _dicoExtraTables = dicoExtraTables;
            _dsExtraTables = dsExtraTables;
            _pOtherSrvNameColName = searchkey;
            nbPage = 1;
            InitializeComponent();
            Text = caption;
        }

        private DataSet _dsBinnacle;
        private string _reqSql;
        private Dictionary<string, int> _dicoExtraTables;
        private DataSet _dsExtraTables;
        private string _pOtherSrvNameColName;
        internal DataRow SelectedRow;
        private int nbPage;
        private System.ComponentModel.IContainer components;
        private RennoRio.BoutonsPro.BleuPro tbMultiSelect;
        private DevComponents.DotNetBar.Controls.Slider slider1;
        internal RennoRio.GridPro.DataGridViewXPro ResultGrid;
    }
}
