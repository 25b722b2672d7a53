namespace RennoRio.Forms.Param
{
    partial class ParamDevicesForm
    {
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle headerStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle cellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ParamDevicesForm));
            this.btnValidate = new RennoRio.BoutonsPro.BleuPro();
            this.btnOk = new RennoRio.BoutonsPro.ButtonXPro();
            this.btnCancel = new RennoRio.BoutonsPro.ButtonXPro();
            this.btnMenu = new RennoRio.BoutonsPro.ButtonXPro();
            this.ZbuttonItemPro1 = new RennoRio.BoutonsPro.ButtonItemPro();
            this.ZbuttonItemPro2 = new RennoRio.BoutonsPro.ButtonItemPro();
            this.grid = new RennoRio.GridPro.DataGridViewXPro(this.components);
            this.btnValidate.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize) (this.grid)).BeginInit();
            this.SuspendLayout();
            // 
            // btnValidate
            // 
            this.btnValidate.Controls.Add(this.btnOk);
            this.btnValidate.Controls.Add(this.btnCancel);
            this.btnValidate.Controls.Add(this.btnMenu);
            this.btnValidate.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.btnValidate.Location = new System.Drawing.Point(0, 316);
            this.btnValidate.MaximumSize = new System.Drawing.Size(0, 0);
            this.btnValidate.MinimumSize = new System.Drawing.Size(0, 0);
            this.btnValidate.Name = "btnValidate";
            this.btnValidate.PrefUserName = null;
            this.btnValidate.Size = new System.Drawing.Size(727, 58);
            this.btnValidate.TabIndex = 1;
            // 
            // btnOk
            // 
            this.btnOk.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnOk.Font = new System.Drawing.Font("Sylfaen", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
            this.btnOk.Image = ((System.Drawing.Image) (Dialogs2.Resources2.saveclose32));
            this.btnOk.Location = new System.Drawing.Point(599, 5);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(120, 48);
            this.btnOk.SubItemsExpandWidth = 16;
            this.btnOk.TabIndex = 4;
            this.btnOk.Text = "!!VALIDER!!";
            this.btnOk.TextE = "SAVE AND CLOSE";
            this.btnOk.TextN = "SPEICHERN UND SCHLIESSEN";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Font = new System.Drawing.Font("Sylfaen", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
            this.btnCancel.Image = ((System.Drawing.Image) (Dialogs2.Resources2.cancelclose32));
            this.btnCancel.Location = new System.Drawing.Point(465, 5);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(120, 48);
            this.btnCancel.SubItemsExpandWidth = 16;
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "FERMER";
            this.btnCancel.TextE = "Btn close-4013";
            this.btnCancel.TextN = "ΣΒΛΣΣΛΓΛΒΓ";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnMenu
            // 
            this.btnMenu.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnMenu.Font = new System.Drawing.Font("Sylfaen", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
            this.btnMenu.Image = ((System.Drawing.Image) (Dialogs2.Resources2.wrem32));
            this.btnMenu.Location = new System.Drawing.Point(12, 5);
            this.btnMenu.Name = "btnMenu";
            this.btnMenu.Size = new System.Drawing.Size(120, 48);
            this.btnMenu.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.ZbuttonItemPro1,
            this.ZbuttonItemPro2});
            this.btnMenu.SubItemsExpandWidth = 16;
            this.btnMenu.TabIndex = 1;
            this.btnMenu.Text = "!!ACTIONS!!";
            this.btnMenu.TextE = "Action";
            this.btnMenu.TextN = "Handlung";
            // 
            // ZbuttonItemPro1
            // 
            this.ZbuttonItemPro1.FlatBackColor = System.Drawing.Color.Empty;
            this.ZbuttonItemPro1.FlatDisabledBackColor = System.Drawing.Color.Empty;
            this.ZbuttonItemPro1.GlobalItem = false;
            this.ZbuttonItemPro1.Image = ((System.Drawing.Image) (Dialogs2.Resources2.wrem16));
            this.ZbuttonItemPro1.Image32 = Dialogs2.Resources2.wrem32;
            this.ZbuttonItemPro1.Name = "ZbuttonItemPro1";
            this.ZbuttonItemPro1.Text = "!!ACTIONS!!";
            this.ZbuttonItemPro1.TextE = "Action";
            this.ZbuttonItemPro1.TextN = "Handlung";
            this.ZbuttonItemPro1.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.ZbuttonItemPro1_Execute);
            // 
            // ZbuttonItemPro2
            // 
            this.ZbuttonItemPro2.FlatBackColor = System.Drawing.Color.Empty;
            this.ZbuttonItemPro2.FlatDisabledBackColor = System.Drawing.Color.Empty;
            this.ZbuttonItemPro2.GlobalItem = false;
            this.ZbuttonItemPro2.Image = ((System.Drawing.Image) (Dialogs2.Resources2.wadd16));
            this.ZbuttonItemPro2.Image32 = Dialogs2.Resources2.wadd32;
            this.ZbuttonItemPro2.Name = "ZbuttonItemPro2";
            this.ZbuttonItemPro2.Text = "NOUVEAU";
            this.ZbuttonItemPro2.TextE = "NEW";
            this.ZbuttonItemPro2.TextN = "NEU";
            this.ZbuttonItemPro2.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.ZbuttonItemPro2_Execute);
            // 
            // grid
            // 
            this.grid.AllowFilter = false;
            this.grid.AllowUserToAddRows = false;
            this.grid.AllowUserToDeleteRows = false;
            this.grid.AllowUserToOrderColumns = true;
            this.grid.AutoEnterPressedIgnoredColumns = null;
            this.grid.BackgroundColor = System.Drawing.Color.White;
            headerStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            headerStyle.BackColor = System.Drawing.SystemColors.Control;
            headerStyle.Font = new System.Drawing.Font("Sylfaen", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
            headerStyle.ForeColor = System.Drawing.SystemColors.WindowText;
            headerStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            headerStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            headerStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.grid.ColumnHeadersDefaultCellStyle = headerStyle;
            this.grid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.grid.ColumnWhereEnterSimulatesClick = null;
            cellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            cellStyle.BackColor = System.Drawing.SystemColors.Window;
            cellStyle.Font = new System.Drawing.Font("Sylfaen", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
            cellStyle.ForeColor = System.Drawing.SystemColors.ControlText;
            cellStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            cellStyle.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            cellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.grid.DefaultCellStyle = cellStyle;
            this.grid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grid.GridColor = System.Drawing.Color.FromArgb(((int) (((byte) (208)))), ((int) (((byte) (215)))), ((int) (((byte) (229)))));
            this.grid.Location = new System.Drawing.Point(0, 0);
            this.grid.MultiSelect = false;
            this.grid.Name = "Grid";
            this.grid.PrefUserName = null;
            this.grid.Size = new System.Drawing.Size(727, 316);
            this.grid.TabIndex = 0;
            // 
            // ParamDevicesForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(727, 374);
            this.Controls.Add(this.grid);
            this.Controls.Add(this.btnValidate);
            this.Icon = ((System.Drawing.Icon) (resources.GetObject("$this.Icon")));
            this.Name = "ParamDevicesForm";
            this.Text = "!!GESTION DES APPAREILS!!";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Form_FormClosed);
            this.Load += new System.EventHandler(this.Form_Load);
            this.Resize += new System.EventHandler(this.Form_Resize);
            this.btnValidate.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize) (this.grid)).EndInit();
            this.ResumeLayout(false);
        }

        private RennoRio.GridPro.DataGridViewXPro grid;
        private RennoRio.BoutonsPro.BleuPro btnValidate;
        private RennoRio.BoutonsPro.ButtonXPro btnCancel;
        private RennoRio.BoutonsPro.ButtonXPro btnMenu;
        private RennoRio.BoutonsPro.ButtonItemPro ZbuttonItemPro2;
        private RennoRio.BoutonsPro.ButtonItemPro ZbuttonItemPro1;
        private RennoRio.BoutonsPro.ButtonXPro btnOk;
        private System.ComponentModel.IContainer components;
    } // classe
}
