namespace RennoRio.Forms.Sig.SigObjects
{
    partial class CliFidel
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur de composants

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this._ButtonXSync = new DevComponents.DotNetBar.ButtonX();
            this._ButtonXPrintA4 = new DevComponents.DotNetBar.ButtonX();
            this._ButtonXPrintOnPos = new DevComponents.DotNetBar.ButtonX();
            this._TextBoxXTotal = new DevComponents.DotNetBar.Controls.TextBoxX();
            this._Grid = new RennoRio.GridPro.DataGridViewXPro(this.components);
            ((System.ComponentModel.ISupportInitialize)(this._Grid)).BeginInit();
            this.SuspendLayout();
            // 
            // _ButtonXSync
            // 
            this._ButtonXSync.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this._ButtonXSync.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this._ButtonXSync.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this._ButtonXSync.Image = global::Dialogs2.Resources2.refresh16;
            this._ButtonXSync.Location = new System.Drawing.Point(17, 248);
            this._ButtonXSync.Name = "_ButtonXSync";
            this._ButtonXSync.Size = new System.Drawing.Size(26, 26);
            this._ButtonXSync.TabIndex = 1;
            this._ButtonXSync.Click += new System.EventHandler(this.ImageButtonXSync_Click);
            // 
            // _ButtonXPrintA4
            // 
            this._ButtonXPrintA4.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this._ButtonXPrintA4.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this._ButtonXPrintA4.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this._ButtonXPrintA4.Image = global::Dialogs2.Resources2.printer16;
            this._ButtonXPrintA4.Location = new System.Drawing.Point(49, 248);
            this._ButtonXPrintA4.Name = "_ButtonXPrintA4";
            this._ButtonXPrintA4.Size = new System.Drawing.Size(26, 26);
            this._ButtonXPrintA4.TabIndex = 2;
            this._ButtonXPrintA4.Click += new System.EventHandler(this.ImageButtonXPrintA4_Click);
            // 
            // _ButtonXPrintOnPos
            // 
            this._ButtonXPrintOnPos.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this._ButtonXPrintOnPos.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this._ButtonXPrintOnPos.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this._ButtonXPrintOnPos.Image = global::Dialogs2.Resources2.printerarchives16;
            this._ButtonXPrintOnPos.Location = new System.Drawing.Point(81, 248);
            this._ButtonXPrintOnPos.Name = "_ButtonXPrintOnPos";
            this._ButtonXPrintOnPos.Size = new System.Drawing.Size(26, 26);
            this._ButtonXPrintOnPos.TabIndex = 3;
            this._ButtonXPrintOnPos.Click += new System.EventHandler(this.ImageButtonXPrintOnPos_Click);
            // 
            // _TextBoxXTotal
            // 
            this._TextBoxXTotal.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this._TextBoxXTotal.Border.Class = "TextBoxBorder";
            this._TextBoxXTotal.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this._TextBoxXTotal.Location = new System.Drawing.Point(185, 251);
            this._TextBoxXTotal.Name = "_TextBoxXTotal";
            this._TextBoxXTotal.ReadOnly = true;
            this._TextBoxXTotal.Size = new System.Drawing.Size(111, 20);
            this._TextBoxXTotal.TabIndex = 4;
            this._TextBoxXTotal.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // _Grid
            // 
            this._Grid.AllowRupture = false;
            this._Grid.AllowUserToAddRows = false;
            this._Grid.AllowUserToDeleteRows = false;
            this._Grid.AllowUserToOrderColumns = true;
            this._Grid.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom;
            this._Grid.BackgroundColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this._Grid.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this._Grid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this._Grid.DefaultCellStyle = dataGridViewCellStyle2;
            this._Grid.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(215)))), ((int)(((byte)(229)))));
            this._Grid.Location = new System.Drawing.Point(17, 3);
            this._Grid.MultiSelect = false;
            this._Grid.Name = "_Grid";
            this._Grid.PrefUserName = null;
            this._Grid.RowHeadersVisible = false;
            this._Grid.Size = new System.Drawing.Size(279, 239);
            this._Grid.TabIndex = 0;
            // 
            // CliFidel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._TextBoxXTotal);
            this.Controls.Add(this._ButtonXPrintOnPos);
            this.Controls.Add(this._ButtonXPrintA4);
            this.Controls.Add(this._ButtonXSync);
            this.Controls.Add(this._Grid);
            this.Name = "CliFidel";
            this.Size = new System.Drawing.Size(320, 280);
            ((System.ComponentModel.ISupportInitialize)(this._Grid)).EndInit();
            this.ResumeLayout(false);

        }

        private DevComponents.DotNetBar.ButtonX _ButtonXSync;
        private DevComponents.DotNetBar.ButtonX _ButtonXPrintA4;
        private DevComponents.DotNetBar.ButtonX _ButtonXPrintOnPos;
        private DevComponents.DotNetBar.Controls.TextBoxX _TextBoxXTotal;

        #endregion
        private RennoRio.GridPro.DataGridViewXPro _Grid;

        public delegate void AfterReadHandler(object sender, System.EventArgs e);
        public delegate void BeforeWriteHandler(object sender, System.EventArgs e);
        public delegate void AfterWriteHandler(object sender, System.EventArgs e);
    }
}
