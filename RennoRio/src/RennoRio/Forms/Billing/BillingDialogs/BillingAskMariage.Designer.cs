namespace RennoRio.Forms.Billing.BillingDialogs
{
    partial class BillingAskMariage
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            this.panel1 = new System.Windows.Forms.Panel();
            this.textBoxUniqueUsage = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.textBoxMarque = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.textBoxRefUsage = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.QuantityInput = new RennoRio._BaseClasses.DoubleInputReadOnlyPro();
            this.panel2 = new System.Windows.Forms.Panel();
            this.CancelBtn = new DevComponents.DotNetBar.ButtonX();
            this.buttonItem2 = new DevComponents.DotNetBar.ButtonX();
            this.dvg = new RennoRio.GridPro.DataGridViewXPro(this.components);
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.QuantityInput)).BeginInit();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dvg)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.textBoxUniqueUsage);
            this.panel1.Controls.Add(this.textBoxMarque);
            this.panel1.Controls.Add(this.textBoxRefUsage);
            this.panel1.Controls.Add(this.QuantityInput);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(857, 55);
            this.panel1.TabIndex = 0;
            // 
            // textBoxUniqueUsage
            // 
            this.textBoxUniqueUsage.Border.Class = "TextBoxBorder";
            this.textBoxUniqueUsage.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.textBoxUniqueUsage.Enabled = false;
            this.textBoxUniqueUsage.Location = new System.Drawing.Point(431, 19);
            this.textBoxUniqueUsage.Name = "textBoxUniqueUsage";
            this.textBoxUniqueUsage.Size = new System.Drawing.Size(374, 20);
            this.textBoxUniqueUsage.TabIndex = 4;
            // 
            // textBoxMarque
            // 
            this.textBoxMarque.Border.Class = "TextBoxBorder";
            this.textBoxMarque.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.textBoxMarque.Enabled = false;
            this.textBoxMarque.Location = new System.Drawing.Point(267, 19);
            this.textBoxMarque.Name = "textBoxMarque";
            this.textBoxMarque.Size = new System.Drawing.Size(158, 20);
            this.textBoxMarque.TabIndex = 3;
            // 
            // textBoxRefUsage
            // 
            this.textBoxRefUsage.Border.Class = "TextBoxBorder";
            this.textBoxRefUsage.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.textBoxRefUsage.Enabled = false;
            this.textBoxRefUsage.Location = new System.Drawing.Point(161, 19);
            this.textBoxRefUsage.Name = "textBoxRefUsage";
            this.textBoxRefUsage.Size = new System.Drawing.Size(100, 20);
            this.textBoxRefUsage.TabIndex = 2;
            // 
            // QuantityInput
            // 
            this.QuantityInput.Border.Class = "TextBoxBorder";
            this.QuantityInput.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.QuantityInput.Location = new System.Drawing.Point(16, 19);
            this.QuantityInput.Name = "inputNumQ";
            this.QuantityInput.Size = new System.Drawing.Size(124, 20);
            this.QuantityInput.TabIndex = 1;
            this.QuantityInput.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.QuantityInput.Enter += new System.EventHandler(this.inputNumQ_Enter);
            this.QuantityInput.KeyDown += new System.Windows.Forms.KeyEventHandler(this.inputNumQ_KeyDown);
            this.QuantityInput.Validated += new System.EventHandler(this.inputNumQ_Validated);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.CancelBtn);
            this.panel2.Controls.Add(this.buttonItem2);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel2.Location = new System.Drawing.Point(0, 399);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(857, 58);
            this.panel2.TabIndex = 2;
            // 
            // CancelBtn
            // 
            this.CancelBtn.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.CancelBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)));
            this.CancelBtn.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.CancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelBtn.Location = new System.Drawing.Point(431, 17);
            this.CancelBtn.Name = "buttonItem1";
            this.CancelBtn.Size = new System.Drawing.Size(77, 24);
            this.CancelBtn.TabIndex = 1;
            this.CancelBtn.Text = "&ANNULER";
            // 
            // buttonItem2
            // 
            this.buttonItem2.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonItem2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)));
            this.buttonItem2.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.buttonItem2.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonItem2.Location = new System.Drawing.Point(348, 17);
            this.buttonItem2.Name = "buttonItem2";
            this.buttonItem2.Size = new System.Drawing.Size(77, 24);
            this.buttonItem2.TabIndex = 0;
            this.buttonItem2.Text = "&OK";
            this.buttonItem2.Click += new System.EventHandler(this.validateBtn_Click);
            // 
            // dvg
            // 
            this.dvg.AllowUserToAddRows = false;
            this.dvg.AllowUserToDeleteRows = false;
            this.dvg.AllowUserToOrderColumns = true;
            this.dvg.AutoEnterPressedIgnoredColumns = null;
            this.dvg.BackgroundColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dvg.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dvg.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dvg.ColumnWhereEnterSimulatesClick = null;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dvg.DefaultCellStyle = dataGridViewCellStyle2;
            this.dvg.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dvg.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(215)))), ((int)(((byte)(229)))));
            this.dvg.Location = new System.Drawing.Point(0, 55);
            this.dvg.MultiSelect = false;
            this.dvg.Name = "dvg";
            this.dvg.PrefUserName = null;
            this.dvg.Size = new System.Drawing.Size(857, 344);
            this.dvg.TabIndex = 1;
            this.dvg.EnterPressed += new RennoRio.GridPro.EnterPressedHandler(this.dvg_EnterPressed);
            // 
            // BillingAskMariage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.CancelBtn;
            this.ClientSize = new System.Drawing.Size(857, 457);
            this.Controls.Add(this.dvg);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.DoubleBuffered = true;
            this.MinimizeBox = false;
            this.Name = "BillingAskMariage";
            this.ShowIcon = false;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.BillingAskMariage_FormClosed);
            this.Load += new System.EventHandler(this.BillingAskMariage_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.BillingAskMariage_KeyDown);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.QuantityInput)).EndInit();
            this.panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dvg)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        internal DevComponents.DotNetBar.ButtonX CancelBtn;
        private DevComponents.DotNetBar.ButtonX buttonItem2;
        private RennoRio.GridPro.DataGridViewXPro dvg;
        internal RennoRio._BaseClasses.DoubleInputReadOnlyPro QuantityInput;
        private DevComponents.DotNetBar.Controls.TextBoxX textBoxUniqueUsage;
        private DevComponents.DotNetBar.Controls.TextBoxX textBoxMarque;
        private DevComponents.DotNetBar.Controls.TextBoxX textBoxRefUsage;
    }
}
