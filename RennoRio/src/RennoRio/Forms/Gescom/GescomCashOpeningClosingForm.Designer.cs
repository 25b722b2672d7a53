#pragma warning disable 0108

namespace RennoRio.Forms.Gescom
{
    partial class GescomCashOpeningClosingForm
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
            this.FooterPanel = new RennoRio.BoutonsPro.BleuPro();
            this.saveButton = new RennoRio.BoutonsPro.ButtonXPro();
            this.CancelButton = new RennoRio.BoutonsPro.ButtonXPro();
            this.tabStrip = new RennoRio._BaseClasses.TabStrip();
            this.TabPageConvertedMoney = new DevComponents.DotNetBar.TabItem(this.components);
            this.GescomCashDepositBankRemittingPied = new RennoRio.Forms.Gescom.GescomClasses.GescomCashDepositBankRemittingPied();
            this.FooterPanel.SuspendLayout();
            this.SuspendLayout();
            //
            // FooterPanel
            //
            this.FooterPanel.Controls.Add(this.saveButton);
            this.FooterPanel.Controls.Add(this.CancelButton);
            this.FooterPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.FooterPanel.Location = new System.Drawing.Point(0, 394);
            this.FooterPanel.MaximumSize = new System.Drawing.Size(0, 0);
            this.FooterPanel.MinimumSize = new System.Drawing.Size(0, 0);
            this.FooterPanel.Name = "FooterPanel";
            this.FooterPanel.PrefUserName = null;
            this.FooterPanel.Size = new System.Drawing.Size(675, 58);
            this.FooterPanel.TabIndex = 4;
            //
            // saveButton
            //
            this.saveButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.saveButton.Font = new System.Drawing.Font(@"Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.saveButton.Image = global::Dialogs2.Resources2.saveclose32;
            this.saveButton.Location = new System.Drawing.Point(477, 5);
            this.saveButton.Name = "OkButton";
            this.saveButton.Size = new System.Drawing.Size(120, 48);
            this.saveButton.SubItemsExpandWidth = 16;
            this.saveButton.TabIndex = 1;
            this.saveButton.Text = "buttonXPro8";
            this.saveButton.TextE = "&Ok";
            this.saveButton.TextN = "&Ok and Close";
            this.saveButton.Click += new System.EventHandler(this.OkButton_Click);
            //
            // CancelButton
            //
            this.CancelButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.CancelButton.Font = new System.Drawing.Font(@"Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.CancelButton.Image = global::Dialogs2.Resources2.cancelclose32;
            this.CancelButton.Location = new System.Drawing.Point(349, 5);
            this.CancelButton.Name = "CancelButton";
            this.CancelButton.Size = new System.Drawing.Size(120, 48);
            this.CancelButton.SubItemsExpandWidth = 16;
            this.CancelButton.TabIndex = 0;
            this.CancelButton.Text = "buttonXPro7";
            this.CancelButton.TextE = "&Cancel";
            this.CancelButton.TextN = "&Cancel";
            this.CancelButton.Click += new System.EventHandler(this.CancelButton_Click);
            //
            // TabStrip
            //
            this.tabStrip.AutoSelectAttachedControl = true;
            this.tabStrip.CanReorderTabs = false;
            this.tabStrip.CloseButtonVisible = false;
            this.tabStrip.Cursor = System.Windows.Forms.Cursors.Default;
            this.tabStrip.Dock = System.Windows.Forms.DockStyle.Top;
            this.tabStrip.Location = new System.Drawing.Point(0, 0);
            this.tabStrip.Name = "TabStrip";
            this.tabStrip.SelectedTab = this.TabPageConvertedMoney;
            this.tabStrip.SelectedTabFont = new System.Drawing.Font(@"Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.tabStrip.Size = new System.Drawing.Size(675, 24);
            this.tabStrip.Style = DevComponents.DotNetBar.eTabStripStyle.Office2007Dock;
            this.tabStrip.TabAlignment = DevComponents.DotNetBar.eTabStripAlignment.Top;
            this.tabStrip.TabIndex = 0;
            this.tabStrip.TabLayoutType = DevComponents.DotNetBar.eTabLayoutType.FixedWithNavigationBox;
            this.tabStrip.Tabs.Add(this.TabPageConvertedMoney);
            this.TabPageConvertedMoney.AttachedControl = this.GescomCashDepositBankRemittingPied;
            this.TabPageConvertedMoney.Name = "TabPageConvertedMoney";
            this.TabPageConvertedMoney.Text = "Converted Money";
            //
            // GescomCashDepositBankRemittingPied
            //
            this.GescomCashDepositBankRemittingPied.Location = new System.Drawing.Point(34, 89);
            this.GescomCashDepositBankRemittingPied.Name = "GescomCashDepositBankRemittingPied";
            this.GescomCashDepositBankRemittingPied.Size = new System.Drawing.Size(608, 266);
            this.GescomCashDepositBankRemittingPied.TabIndex = 3;
            //
            // GescomCashOpeningClosingForm
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(675, 452);
            this.Controls.Add(this.GescomCashDepositBankRemittingPied);
            this.Controls.Add(this.tabStrip);
            this.Controls.Add(this.FooterPanel);
            this.Name = "GescomCashOpeningClosingForm";
            this.Text = "GescomCashOpeningClosingForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.GescomCashOpeningClosingForm_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.GescomCashOpeningClosingForm_FormClosed);
            this.Load += new System.EventHandler(this.GescomCashOpeningClosingForm_Load);
            this.Resize += new System.EventHandler(this.GescomCashOpeningClosingForm_Resize);
            this.FooterPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        internal RennoRio.BoutonsPro.ButtonXPro saveButton;
        private RennoRio.BoutonsPro.ButtonXPro CancelButton;
        private RennoRio._BaseClasses.TabStrip tabStrip;
        private DevComponents.DotNetBar.TabItem TabPageConvertedMoney;
        private RennoRio.Forms.Gescom.GescomClasses.GescomCashDepositBankRemittingPied GescomCashDepositBankRemittingPied;
        private RennoRio.BoutonsPro.BleuPro FooterPanel;
    }
}
#pragma warning restore 0108
