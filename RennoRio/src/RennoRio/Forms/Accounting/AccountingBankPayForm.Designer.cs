namespace RennoRio.Forms.Accounting
{
    partial class AccountingBankPayForm
    {
        private RennoRio.BoutonsPro.BleuPro blueButton;
        private RennoRio.BoutonsPro.ButtonXPro exportButton;
        private RennoRio.BoutonsPro.ButtonXPro cancelButton;
        private RennoRio.BoutonsPro.ButtonXPro addButton;
        private RennoRio.BoutonsPro.ButtonXPro saveButton;
        private RennoRio._BaseClasses.DoubleInputReadOnlyPro totalAmount;
        private RennoRio._BaseClasses.TransparentLabel captionLabel;
        private GridPro.MasterDetailsGrids detailGrids;

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AccountingBankPayForm));
            blueButton = new RennoRio.BoutonsPro.BleuPro();
            captionLabel = new RennoRio._BaseClasses.TransparentLabel();
            totalAmount = new RennoRio._BaseClasses.DoubleInputReadOnlyPro();
            exportButton = new RennoRio.BoutonsPro.ButtonXPro();
            saveButton = new RennoRio.BoutonsPro.ButtonXPro();
            cancelButton = new RennoRio.BoutonsPro.ButtonXPro();
            addButton = new RennoRio.BoutonsPro.ButtonXPro();
            detailGrids = new RennoRio.GridPro.MasterDetailsGrids();
            blueButton.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.totalAmount)).BeginInit();
            this.SuspendLayout();
            // 
            // blueButton
            // 
            blueButton.Controls.Add(captionLabel);
            blueButton.Controls.Add(totalAmount);
            blueButton.Controls.Add(exportButton);
            blueButton.Controls.Add(saveButton);
            blueButton.Controls.Add(cancelButton);
            blueButton.Controls.Add(addButton);
            blueButton.Dock = System.Windows.Forms.DockStyle.Bottom;
            blueButton.Location = new System.Drawing.Point(0, 415);
            blueButton.MaximumSize = new System.Drawing.Size(0, 0);
            blueButton.MinimumSize = new System.Drawing.Size(0, 0);
            blueButton.Name = "bleuPro";
            blueButton.PrefUserName = null;
            blueButton.Size = new System.Drawing.Size(1074, 58);
            blueButton.TabIndex = 2;
            // 
            // captionLabel
            // 
            captionLabel.ForeColor = System.Drawing.Color.White;
            captionLabel.Location = new System.Drawing.Point(195, 7);
            captionLabel.Name = "transparentLabel1";
            captionLabel.Size = new System.Drawing.Size(51, 13);
            captionLabel.TabIndex = 6;
            captionLabel.TabStop = false;
            captionLabel.Text = "Totali";
            // 
            // totalAmount
            // 
            this.totalAmount.Border.Class = "DoubleInputProTextBoxBorder";
            this.totalAmount.Border.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.totalAmount.Location = new System.Drawing.Point(162, 26);
            this.totalAmount.Name = "_iptTotal";
            this.totalAmount.Size = new System.Drawing.Size(100, 20);
            this.totalAmount.TabIndex = 4;
            this.totalAmount.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // exportButton
            // 
            this.exportButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.exportButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.exportButton.Image = global::Dialogs2.Resources2.magic32;
            this.exportButton.Location = new System.Drawing.Point(402, 5);
            this.exportButton.Name = "btnColapse";
            this.exportButton.Size = new System.Drawing.Size(120, 48);
            this.exportButton.SubItemsExpandWidth = 16;
            this.exportButton.TabIndex = 1;
            this.exportButton.Text = "&Colapse";
            this.exportButton.TextE = "E";
            this.exportButton.TextN = "C";
            this.exportButton.Click += new System.EventHandler(this.GeneratePayments);
            // 
            // saveButton
            // 
            this.saveButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.saveButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.saveButton.Image = global::Dialogs2.Resources2.saveclose32;
            this.saveButton.Location = new System.Drawing.Point(827, 5);
            this.saveButton.Name = "btnSaveClose";
            this.saveButton.Size = new System.Drawing.Size(120, 48);
            this.saveButton.SubItemsExpandWidth = 16;
            this.saveButton.TabIndex = 3;
            this.saveButton.Text = "&Save and Close";
            this.saveButton.TextE = "S";
            this.saveButton.TextN = "A";
            this.saveButton.Click += new System.EventHandler(this.OnSaveClick);
            // 
            // cancelButton
            // 
            this.cancelButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cancelButton.Image = global::Dialogs2.Resources2.cancelclose32;
            this.cancelButton.Location = new System.Drawing.Point(693, 5);
            this.cancelButton.Name = "btnCancelClose";
            this.cancelButton.Size = new System.Drawing.Size(120, 48);
            this.cancelButton.SubItemsExpandWidth = 16;
            this.cancelButton.TabIndex = 2;
            this.cancelButton.Text = "C&ancel and Close";
            this.cancelButton.TextE = "Ca";
            this.cancelButton.TextN = "nc";
            this.cancelButton.Click += new System.EventHandler(this.OnCloseClick);
            // 
            // addButton
            // 
            this.addButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.addButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.addButton.Image = global::Dialogs2.Resources2.wadd32;
            this.addButton.Location = new System.Drawing.Point(12, 5);
            this.addButton.Name = "btnAdd";
            this.addButton.Size = new System.Drawing.Size(120, 48);
            this.addButton.SubItemsExpandWidth = 16;
            this.addButton.TabIndex = 0;
            this.addButton.Text = "&Add &Payment Line";
            this.addButton.TextE = "AP";
            this.addButton.TextN = "AP";
            this.addButton.Click += new System.EventHandler(this.OnAddItemClick);
            // 
            // detailGrids
            // 
            this.detailGrids.DataRelation = null;
            this.detailGrids.Dock = System.Windows.Forms.DockStyle.Fill;
            this.detailGrids.Location = new System.Drawing.Point(0, 0);
            this.detailGrids.Name = "masterDetailsGrids1";
            this.detailGrids.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.detailGrids.Size = new System.Drawing.Size(1074, 415);
            this.detailGrids.TabIndex = 3;
            // 
            // AccountingBankPayForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1074, 473);
            this.Controls.Add(detailGrids);
            this.Controls.Add(blueButton);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "AccountingBankPayForm";
            this.Text = "Multiple Payments";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnFormClosingConfirm);
            this.Load += new System.EventHandler(this.InitializeGrids);
            this.Resize += new System.EventHandler(this.LayoutButtons);
            blueButton.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.totalAmount)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
