/*
 * Puts a master grid and a details grid in the two panels of a docked SplitContainer and links
 * them through one DataRelation. Assigning DataRelation builds two BindingSources: the master one
 * reads the relation's parent table, and the details one is chained to the master by relation
 * name. EndCurrentEdit commits pending edits on both sources, so DataRelation must be assigned
 * before it is called.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace RennoRio.GridPro
{
    /// <summary>
    /// Contrôle réunissant deux DataGridViewXPro (maître / détail).
    /// </summary>
    public class MasterDetailsGrids : UserControl
    {
        /// <summary>
        /// Null until the DataRelation property sets it, which can happen only once.
        /// </summary>
        DataRelation dataRelation;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private DataGridViewXPro dataGridMaster;
        private DataGridViewXPro dataGridDetails;

        public MasterDetailsGrids()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Orientation pouvant être soit horizontale soit verticale.
        /// </summary>
        public Orientation Orientation
        {
            get
            {
                return this.splitContainer1.Orientation;
            }
            set
            {
                // Horizontal, the value set in InitializeComponent, stacks the master grid above
                // the details grid; Vertical places them side by side.
                this.splitContainer1.Orientation = value;
            }
        }

        /// <summary>
        /// Grille maître.
        /// </summary>
        public DataGridViewXPro GridMaster
        {
            get
            {
                return this.dataGridMaster;
            }
        }

        /// <summary>
        /// Grille détail.
        /// </summary>
        public DataGridViewXPro GridDetails
        {
            get
            {
                return this.dataGridDetails;
            }
        }

        /// <summary>
        /// Relation de table déterminant les données à afficher.
        /// </summary>
        public DataRelation DataRelation
        {
            get
            {
                return this.dataRelation;
            }
            set
            {
                // Assigning the same relation again, or null while none is set, does nothing; any
                // other assignment after the first throws, so the grids are bound only once.
                if (this.dataRelation != value)
                {
                    if (this.dataRelation != null)
                        throw new ApplicationException("Can not reassign DataRelation.");
                    this.dataRelation = value;
                    BindingSource masterBindingSource = new BindingSource();
                    BindingSource detailsBindingSource = new BindingSource();

                    masterBindingSource.DataSource = this.dataRelation.DataSet;
                    masterBindingSource.DataMember = this.dataRelation.ParentTable.TableName;
                    detailsBindingSource.DataSource = masterBindingSource;
                    // Chaining to masterBindingSource through the relation name makes the details
                    // grid list only the child rows of the master's current row.
                    detailsBindingSource.DataMember = this.dataRelation.RelationName;

                    this.dataGridMaster.DataSource = masterBindingSource;
                    this.dataGridDetails.DataSource = detailsBindingSource;
                }
            }
        }

        /// <summary>
        /// Force le controle à valider les changements en cours
        /// </summary>
        public void EndCurrentEdit()
        {
            // Before DataRelation is assigned, DataSource is null, so the casts yield null and
            // EndEdit throws NullReferenceException.
            BindingSource mBindingSource = ((BindingSource)this.dataGridMaster.DataSource);
            mBindingSource.EndEdit();
            BindingSource dBindingSource = ((BindingSource)this.dataGridDetails.DataSource);
            dBindingSource.EndEdit();

            // Each source is suspended and resumed after its edits are ended, master first and
            // then details.
            mBindingSource.SuspendBinding();
            mBindingSource.ResumeBinding();
            dBindingSource.SuspendBinding();
            dBindingSource.ResumeBinding();
        }

        #region ControlsGenerated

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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle masterHeaderStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle masterCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle detailsHeaderStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle detailsCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.dataGridMaster = new DataGridViewXPro(this.components);
            this.dataGridDetails = new DataGridViewXPro(this.components);
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridMaster)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridDetails)).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainer1.Panel1.Controls.Add(this.dataGridMaster);
            this.splitContainer1.Panel2.Controls.Add(this.dataGridDetails);
            this.splitContainer1.Size = new System.Drawing.Size(625, 508);
            this.splitContainer1.SplitterDistance = 249;
            this.splitContainer1.TabIndex = 0;
            // 
            // dataGridMaster
            // 
            this.dataGridMaster.AllowUserToAddRows = false;
            this.dataGridMaster.AllowUserToDeleteRows = false;
            this.dataGridMaster.AllowUserToOrderColumns = true;
            this.dataGridMaster.AutoEnterPressedIgnoredColumns = null;
            this.dataGridMaster.BackgroundColor = System.Drawing.Color.White;
            masterHeaderStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            masterHeaderStyle.BackColor = System.Drawing.SystemColors.Control;
            masterHeaderStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            masterHeaderStyle.ForeColor = System.Drawing.SystemColors.WindowText;
            masterHeaderStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            masterHeaderStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            masterHeaderStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridMaster.ColumnHeadersDefaultCellStyle = masterHeaderStyle;
            this.dataGridMaster.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridMaster.ColumnWhereEnterSimulatesClick = null;
            masterCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            masterCellStyle.BackColor = System.Drawing.SystemColors.Window;
            masterCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            masterCellStyle.ForeColor = System.Drawing.SystemColors.ControlText;
            masterCellStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            masterCellStyle.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            masterCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridMaster.DefaultCellStyle = masterCellStyle;
            this.dataGridMaster.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridMaster.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(215)))), ((int)(((byte)(229)))));
            this.dataGridMaster.Location = new System.Drawing.Point(0, 0);
            this.dataGridMaster.MultiSelect = false;
            this.dataGridMaster.Name = "dataGridMaster";
            this.dataGridMaster.PrefUserName = null;
            this.dataGridMaster.Size = new System.Drawing.Size(625, 249);
            this.dataGridMaster.TabIndex = 0;
            // 
            // dataGridDetails
            // 
            this.dataGridDetails.AllowUserToAddRows = false;
            this.dataGridDetails.AllowUserToDeleteRows = false;
            this.dataGridDetails.AllowUserToOrderColumns = true;
            this.dataGridDetails.AutoEnterPressedIgnoredColumns = null;
            this.dataGridDetails.BackgroundColor = System.Drawing.Color.White;
            detailsHeaderStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            detailsHeaderStyle.BackColor = System.Drawing.SystemColors.Control;
            detailsHeaderStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            detailsHeaderStyle.ForeColor = System.Drawing.SystemColors.WindowText;
            detailsHeaderStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            detailsHeaderStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            detailsHeaderStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridDetails.ColumnHeadersDefaultCellStyle = detailsHeaderStyle;
            this.dataGridDetails.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridDetails.ColumnWhereEnterSimulatesClick = null;
            detailsCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            detailsCellStyle.BackColor = System.Drawing.SystemColors.Window;
            detailsCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            detailsCellStyle.ForeColor = System.Drawing.SystemColors.ControlText;
            detailsCellStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            detailsCellStyle.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            detailsCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridDetails.DefaultCellStyle = detailsCellStyle;
            this.dataGridDetails.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridDetails.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(215)))), ((int)(((byte)(229)))));
            this.dataGridDetails.Location = new System.Drawing.Point(0, 0);
            this.dataGridDetails.MultiSelect = false;
            this.dataGridDetails.Name = "dataGridDetails";
            this.dataGridDetails.PrefUserName = null;
            this.dataGridDetails.Size = new System.Drawing.Size(625, 255);
            this.dataGridDetails.TabIndex = 0;
            // 
            // MasterDetailsGrids
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Name = "MasterDetailsGrids";
            this.Size = new System.Drawing.Size(625, 508);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridMaster)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridDetails)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
