namespace RennoRio.Forms.Param.ParamClasses
{
    partial class ParamUsersBrowser
    {
        private System.ComponentModel.IContainer components;
        private DevComponents.DotNetBar.ButtonX buttonWipe;
        private DevComponents.DotNetBar.ButtonX buttonSupprimer;
        private DevComponents.DotNetBar.ButtonX buttonInserer;
        private RennoRio.GridPro.DataGridViewXPro dataGridViewX1;
        internal System.Windows.Forms.Panel buttonPanel;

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
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.buttonPanel = new System.Windows.Forms.Panel();
            this.buttonWipe = new DevComponents.DotNetBar.ButtonX();
            this.buttonSupprimer = new DevComponents.DotNetBar.ButtonX();
            this.buttonInserer = new DevComponents.DotNetBar.ButtonX();
            this.dataGridViewX1 = new RennoRio.GridPro.DataGridViewXPro(this.components);
            this.buttonPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewX1)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonPanel
            // 
            this.buttonPanel.Controls.Add(this.buttonWipe);
            this.buttonPanel.Controls.Add(this.buttonSupprimer);
            this.buttonPanel.Controls.Add(this.buttonInserer);
            this.buttonPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.buttonPanel.Location = new System.Drawing.Point(0, 260);
            this.buttonPanel.Name = Dialogs2.StringPool.GetString(24727);
            this.buttonPanel.Size = new System.Drawing.Size(386, 52);
            this.buttonPanel.TabIndex = 0;
            // 
            // buttonWipe
            // 
            this.buttonWipe.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonWipe.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.buttonWipe.Image = Dialogs2.Resources2.wdel16;
            this.buttonWipe.Location = new System.Drawing.Point(81, 13);
            this.buttonWipe.Name = Dialogs2.StringPool.GetString(576821);
            this.buttonWipe.Size = new System.Drawing.Size(26, 26);
            this.buttonWipe.TabIndex = 6;
            this.buttonWipe.Click += new System.EventHandler(this.buttonWipe_Click);
            // 
            // buttonSupprimer
            // 
            this.buttonSupprimer.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonSupprimer.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.buttonSupprimer.Image = Dialogs2.Resources2.wrem16;
            this.buttonSupprimer.Location = new System.Drawing.Point(49, 13);
            this.buttonSupprimer.Name = Dialogs2.StringPool.GetString(576848);
            this.buttonSupprimer.Size = new System.Drawing.Size(26, 26);
            this.buttonSupprimer.TabIndex = 5;
            this.buttonSupprimer.Click += new System.EventHandler(this.buttonSupprimer_Click);
            // 
            // buttonInserer
            // 
            this.buttonInserer.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonInserer.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.buttonInserer.Image = Dialogs2.Resources2.wins16;
            this.buttonInserer.Location = new System.Drawing.Point(17, 13);
            this.buttonInserer.Name = Dialogs2.StringPool.GetString(576875);
            this.buttonInserer.Size = new System.Drawing.Size(26, 26);
            this.buttonInserer.TabIndex = 4;
            this.buttonInserer.Click += new System.EventHandler(this.buttonInserer_Click);
            // 
            // dataGridViewX1
            // 
            this.dataGridViewX1.AutoEnterPressedIgnoredColumns = null;
            this.dataGridViewX1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewX1.ColumnWhereEnterSimulatesClick = null;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle1.Font = new System.Drawing.Font(Dialogs2.StringPool.GetString(21598), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewX1.DefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridViewX1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridViewX1.GridColor = System.Drawing.Color.FromArgb(208, 215, 229);
            this.dataGridViewX1.Location = new System.Drawing.Point(0, 0);
            this.dataGridViewX1.Name = Dialogs2.StringPool.GetString(318929);
            this.dataGridViewX1.PrefUserName = null;
            this.dataGridViewX1.Size = new System.Drawing.Size(386, 260);
            this.dataGridViewX1.TabIndex = 1;
            // 
            // ParamUsersBrowser
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.dataGridViewX1);
            this.Controls.Add(this.buttonPanel);
            this.Name = Dialogs2.StringPool.GetString(674062);
            this.Size = new System.Drawing.Size(386, 312);
            this.buttonPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewX1)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
