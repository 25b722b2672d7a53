namespace Dialogs2
{
    partial class RowSetDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private DevComponents.DotNetBar.Controls.SwitchButton SwitchActive;
        private DevComponents.Editors.IntegerInput IntTvaCount;
        private RennoRio.GridPro.DataGridViewXPro GridTva;
        protected internal DevComponents.DotNetBar.ButtonX BtnCancel;
        protected internal DevComponents.DotNetBar.ButtonX BtnOk;
        private System.Data.DataRow dataRow;
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.SwitchActive = new DevComponents.DotNetBar.Controls.SwitchButton();
            this.IntTvaCount = new DevComponents.Editors.IntegerInput();
            this.GridTva = new RennoRio.GridPro.DataGridViewXPro(this.components);
            this.BtnCancel = new DevComponents.DotNetBar.ButtonX();
            this.BtnOk = new DevComponents.DotNetBar.ButtonX();
            ((System.ComponentModel.ISupportInitialize)(this.IntTvaCount)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.GridTva)).BeginInit();
            this.SuspendLayout();
            // 
            // SwitchActive
            // 
            this.SwitchActive.BackgroundStyle.Class = "";
            this.SwitchActive.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.SwitchActive.Font = new System.Drawing.Font("Arial Narrow", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
            this.SwitchActive.Location = new System.Drawing.Point(59, 13);
            this.SwitchActive.Name = "SwitchActive";
            this.SwitchActive.OffBackColor = System.Drawing.Color.White;
            this.SwitchActive.OffText = "Non";
            this.SwitchActive.OnBackColor = System.Drawing.Color.White;
            this.SwitchActive.OnText = "Oui";
            this.SwitchActive.Size = new System.Drawing.Size(57, 18);
            this.SwitchActive.Style = DevComponents.DotNetBar.eDotNetBarStyle.Metro;
            this.SwitchActive.TabIndex = 1;
            // 
            // IntTvaCount
            // 
            this.IntTvaCount.BackgroundStyle.Class = "DateTimeInputBackground";
            this.IntTvaCount.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.IntTvaCount.ButtonFreeText.Shortcut = DevComponents.DotNetBar.eShortcut.F2;
            this.IntTvaCount.Location = new System.Drawing.Point(12, 12);
            this.IntTvaCount.MaxValue = 0;
            this.IntTvaCount.MinValue = 0;
            this.IntTvaCount.Name = "IntTvaCount";
            this.IntTvaCount.ShowUpDown = true;
            this.IntTvaCount.Size = new System.Drawing.Size(40, 20);
            this.IntTvaCount.TabIndex = 0;
            // 
            // GridTva
            // 
            this.GridTva.AllowRupture = false;
            this.GridTva.AllowUserToAddRows = false;
            this.GridTva.AllowUserToDeleteRows = false;
            this.GridTva.AllowUserToOrderColumns = true;
            this.GridTva.BackgroundColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.GridTva.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.GridTva.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.GridTva.DefaultCellStyle = dataGridViewCellStyle2;
            this.GridTva.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(215)))), ((int)(((byte)(229)))));
            this.GridTva.Location = new System.Drawing.Point(12, 50);
            this.GridTva.MultiSelect = false;
            this.GridTva.Name = "GridTva";
            this.GridTva.NoColumnsClear = false;
            this.GridTva.PrefUserName = null;
            this.GridTva.Size = new System.Drawing.Size(302, 320);
            this.GridTva.TabIndex = 2;
            // 
            // BtnCancel
            // 
            this.BtnCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnCancel.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            this.BtnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.BtnCancel.Location = new System.Drawing.Point(165, 390);
            this.BtnCancel.Name = "BtnCancel";
            this.BtnCancel.Size = new System.Drawing.Size(77, 24);
            this.BtnCancel.TabIndex = 4;
            this.BtnCancel.Text = "@Cancel";
            // 
            // BtnOk
            // 
            this.BtnOk.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnOk.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            this.BtnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.BtnOk.Location = new System.Drawing.Point(82, 390);
            this.BtnOk.Name = "BtnOk";
            this.BtnOk.Size = new System.Drawing.Size(77, 24);
            this.BtnOk.TabIndex = 3;
            this.BtnOk.Text = "@OK";
            this.BtnOk.Click += new System.EventHandler(this.BtnOk_Click);
            // 
            // FrmTvaPro
            // 
            this.AcceptButton = this.BtnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.BtnCancel;
            this.ClientSize = new System.Drawing.Size(326, 426);
            this.Controls.Add(this.BtnCancel);
            this.Controls.Add(this.BtnOk);
            this.Controls.Add(this.GridTva);
            this.Controls.Add(this.SwitchActive);
            this.Controls.Add(this.IntTvaCount);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmTvaPro";
            this.ShowIcon = false;
            ((System.ComponentModel.ISupportInitialize)(this.IntTvaCount)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.GridTva)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
