/*
 * Builds the statement window: a top panel, a grid, read-only bound fields and a bottom button
 * that runs ImportCodaLines.
 */
namespace RennoRio.Forms.Accounting
{
    partial class AccountingBankCodaForm
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AccountingBankCodaForm));
            this.bleuProButton = new RennoRio.BoutonsPro.BleuPro();
            this.buttonXPro = new RennoRio.BoutonsPro.ButtonXPro();
            this.mainPanel = new System.Windows.Forms.Panel();
            this.creditTextBox = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.descriptionLabel = new RennoRio._BaseClasses.TorlevikLabelX();
            this.debitTextBox = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.currencyLabel = new RennoRio._BaseClasses.TorlevikLabelX();
            this.accountComboBox = new RennoRio._BaseClasses.ComboBoxExReadOnly();
            this.secondaryPanel = new System.Windows.Forms.Panel();
            this.accountCodeBox = new RennoRio._BaseClasses.BindableTextBox();
            this.descriptionBox = new RennoRio._BaseClasses.BindableTextBox();
            this.amountBox = new RennoRio._BaseClasses.BindableTextBox();
            this.dateBox = new RennoRio._BaseClasses.BindableTextBox();
            this.dateLabel = new RennoRio._BaseClasses.TorlevikLabelX();
            this.referenceBox = new RennoRio._BaseClasses.BindableTextBox();
            this.referenceLabel = new RennoRio._BaseClasses.TorlevikLabelX();
            this.balanceBox = new RennoRio._BaseClasses.BindableTextBox();
            this.amountLabel = new RennoRio._BaseClasses.TorlevikLabelX();
            this.currencyBox = new RennoRio._BaseClasses.BindableTextBox();
            this.balanceLabel = new RennoRio._BaseClasses.TorlevikLabelX();
            this.bankGrid = new RennoRio.GridPro.DataGridViewXPro(this.components);
            this.bleuProButton.SuspendLayout();
            this.mainPanel.SuspendLayout();
            this.secondaryPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bankGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // bleuProButton
            // 
            this.bleuProButton.Controls.Add(this.buttonXPro);
            this.bleuProButton.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.bleuProButton.Location = new System.Drawing.Point(0, 480);
            this.bleuProButton.Name = "blueHeaderPanel";
            this.bleuProButton.PrefUserName = null;
            this.bleuProButton.Size = new System.Drawing.Size(891, 58);
            this.bleuProButton.TabIndex = 3;
            // 
            // buttonXPro
            // 
            this.buttonXPro.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonXPro.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonXPro.Image = global::Dialogs2.Resources2.magic32;
            this.buttonXPro.Location = new System.Drawing.Point(383, 5);
            this.buttonXPro.Name = "buttonX_Valider";
            this.buttonXPro.Size = new System.Drawing.Size(120, 48);
            this.buttonXPro.SubItemsExpandWidth = 16;
            this.buttonXPro.TabIndex = 0;
            this.buttonXPro.Text = "Valider";
            this.buttonXPro.TextE = "";
            this.buttonXPro.TextN = "";
            this.buttonXPro.Click += new System.EventHandler(this.ImportCodaLines);
            // 
            // mainPanel
            // 
            this.mainPanel.Controls.Add(this.creditTextBox);
            this.mainPanel.Controls.Add(this.descriptionLabel);
            this.mainPanel.Controls.Add(this.debitTextBox);
            this.mainPanel.Controls.Add(this.currencyLabel);
            this.mainPanel.Controls.Add(this.accountComboBox);
            this.mainPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.mainPanel.Location = new System.Drawing.Point(0, 0);
            this.mainPanel.Name = "panelInfos";
            this.mainPanel.Size = new System.Drawing.Size(891, 39);
            this.mainPanel.TabIndex = 0;
            // 
            // creditTextBox
            // 
            this.creditTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.creditTextBox.Border.Class = "TextBoxBorder";
            this.creditTextBox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.creditTextBox.Location = new System.Drawing.Point(765, 12);
            this.creditTextBox.Name = "textBoxX_Solde";
            this.creditTextBox.ReadOnly = true;
            this.creditTextBox.Size = new System.Drawing.Size(114, 20);
            this.creditTextBox.TabIndex = 4;
            this.creditTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // descriptionLabel
            // 
            this.descriptionLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.descriptionLabel.BackgroundStyle.Class = "";
            this.descriptionLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.descriptionLabel.Location = new System.Drawing.Point(623, 9);
            this.descriptionLabel.Name = "mercatorLabelX_SoldeIni";
            this.descriptionLabel.Size = new System.Drawing.Size(132, 23);
            this.descriptionLabel.TabIndex = 3;
            this.descriptionLabel.Text = "Solde";
            this.descriptionLabel.Text0 = "";
            this.descriptionLabel.TextAlignment = System.Drawing.StringAlignment.Far;
            this.descriptionLabel.TextE = "";
            this.descriptionLabel.TextN = "";
            // 
            // debitTextBox
            // 
            this.debitTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.debitTextBox.Border.Class = "TextBoxBorder";
            this.debitTextBox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.debitTextBox.Location = new System.Drawing.Point(503, 12);
            this.debitTextBox.Name = "textBoxX_Date";
            this.debitTextBox.ReadOnly = true;
            this.debitTextBox.Size = new System.Drawing.Size(114, 20);
            this.debitTextBox.TabIndex = 2;
            this.debitTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // currencyLabel
            // 
            this.currencyLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.currencyLabel.BackgroundStyle.Class = "";
            this.currencyLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.currencyLabel.Location = new System.Drawing.Point(372, 9);
            this.currencyLabel.Name = "mercatorLabelX_Operation";
            this.currencyLabel.Size = new System.Drawing.Size(121, 23);
            this.currencyLabel.TabIndex = 1;
            this.currencyLabel.Text = "Date opération";
            this.currencyLabel.Text0 = "";
            this.currencyLabel.TextAlignment = System.Drawing.StringAlignment.Far;
            this.currencyLabel.TextE = "";
            this.currencyLabel.TextN = "";
            // 
            // accountComboBox
            // 
            this.accountComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.accountComboBox.DisplayMember = "Text";
            this.accountComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.accountComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.accountComboBox.FormattingEnabled = true;
            this.accountComboBox.ItemHeight = 14;
            this.accountComboBox.Location = new System.Drawing.Point(30, 10);
            this.accountComboBox.Name = "comboBoxEx_Mouv";
            this.accountComboBox.Size = new System.Drawing.Size(333, 20);
            this.accountComboBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.Metro;
            this.accountComboBox.TabIndex = 0;
            // 
            // secondaryPanel
            // 
            this.secondaryPanel.Controls.Add(this.accountCodeBox);
            this.secondaryPanel.Controls.Add(this.descriptionBox);
            this.secondaryPanel.Controls.Add(this.amountBox);
            this.secondaryPanel.Controls.Add(this.dateBox);
            this.secondaryPanel.Controls.Add(this.dateLabel);
            this.secondaryPanel.Controls.Add(this.referenceBox);
            this.secondaryPanel.Controls.Add(this.referenceLabel);
            this.secondaryPanel.Controls.Add(this.balanceBox);
            this.secondaryPanel.Controls.Add(this.amountLabel);
            this.secondaryPanel.Controls.Add(this.currencyBox);
            this.secondaryPanel.Controls.Add(this.balanceLabel);
            this.secondaryPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.secondaryPanel.Location = new System.Drawing.Point(0, 334);
            this.secondaryPanel.Name = "panelInfosBancaires";
            this.secondaryPanel.Size = new System.Drawing.Size(891, 146);
            this.secondaryPanel.TabIndex = 2;
            // 
            // accountCodeBox
            // 
            this.accountCodeBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.accountCodeBox.Border.Class = "TextBoxBorder";
            this.accountCodeBox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.accountCodeBox.Location = new System.Drawing.Point(398, 78);
            this.accountCodeBox.Multiline = true;
            this.accountCodeBox.Name = "bindableTextBoxX_BankInfos";
            this.accountCodeBox.ReadOnly = true;
            this.accountCodeBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.accountCodeBox.Size = new System.Drawing.Size(465, 59);
            this.accountCodeBox.Source = "Bank.BankDiaogAdress";
            this.accountCodeBox.TabIndex = 10;
            // 
            // descriptionBox
            // 
            this.descriptionBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.descriptionBox.Border.Class = "TextBoxBorder";
            this.descriptionBox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.descriptionBox.Location = new System.Drawing.Point(398, 13);
            this.descriptionBox.Multiline = true;
            this.descriptionBox.Name = "bindableTextBoxX_CompanyInfos";
            this.descriptionBox.ReadOnly = true;
            this.descriptionBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.descriptionBox.Size = new System.Drawing.Size(465, 59);
            this.descriptionBox.Source = "Phone.AccountCalendar.BankDiaogAdress";
            this.descriptionBox.TabIndex = 9;
            // 
            // amountBox
            // 
            // 
            // 
            // 
            this.amountBox.Border.Class = "TextBoxBorder";
            this.amountBox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.amountBox.Location = new System.Drawing.Point(93, 117);
            this.amountBox.Name = "bindableTextBoxX_Name";
            this.amountBox.ReadOnly = true;
            this.amountBox.Size = new System.Drawing.Size(270, 20);
            this.amountBox.Source = "Phone.AutoCompleteList.ListName.Name";
            this.amountBox.TabIndex = 8;
            // 
            // dateBox
            // 
            // 
            // 
            // 
            this.dateBox.Border.Class = "TextBoxBorder";
            this.dateBox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.dateBox.Location = new System.Drawing.Point(93, 91);
            this.dateBox.Name = "bindableTextBoxX_AccountNumberOtherBank";
            this.dateBox.ReadOnly = true;
            this.dateBox.Size = new System.Drawing.Size(270, 20);
            this.dateBox.Source = "AccountNumber";
            this.dateBox.TabIndex = 7;
            // 
            // dateLabel
            // 
            // 
            // 
            // 
            this.dateLabel.BackgroundStyle.Class = "";
            this.dateLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.dateLabel.Location = new System.Drawing.Point(10, 88);
            this.dateLabel.Name = "mercatorLabelX_AccountNumberOtherBank";
            this.dateLabel.Size = new System.Drawing.Size(77, 23);
            this.dateLabel.TabIndex = 6;
            this.dateLabel.Text = "No. de compte";
            this.dateLabel.Text0 = "";
            this.dateLabel.TextAlignment = System.Drawing.StringAlignment.Far;
            this.dateLabel.TextE = "";
            this.dateLabel.TextN = "";
            // 
            // referenceBox
            // 
            // 
            // 
            // 
            this.referenceBox.Border.Class = "TextBoxBorder";
            this.referenceBox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.referenceBox.Location = new System.Drawing.Point(93, 65);
            this.referenceBox.Name = "bindableTextBoxX_Bank";
            this.referenceBox.ReadOnly = true;
            this.referenceBox.Size = new System.Drawing.Size(270, 20);
            this.referenceBox.Source = "Account.Bank.Name";
            this.referenceBox.TabIndex = 5;
            // 
            // referenceLabel
            // 
            // 
            // 
            // 
            this.referenceLabel.BackgroundStyle.Class = "";
            this.referenceLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.referenceLabel.Location = new System.Drawing.Point(10, 62);
            this.referenceLabel.Name = "mercatorLabelX_Bank";
            this.referenceLabel.Size = new System.Drawing.Size(77, 23);
            this.referenceLabel.TabIndex = 4;
            this.referenceLabel.Text = "Banque";
            this.referenceLabel.Text0 = "";
            this.referenceLabel.TextAlignment = System.Drawing.StringAlignment.Far;
            this.referenceLabel.TextE = "";
            this.referenceLabel.TextN = "";
            // 
            // balanceBox
            // 
            // 
            // 
            // 
            this.balanceBox.Border.Class = "TextBoxBorder";
            this.balanceBox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.balanceBox.Location = new System.Drawing.Point(93, 39);
            this.balanceBox.Name = "bindableTextBoxX_AccountNumberCompany";
            this.balanceBox.ReadOnly = true;
            this.balanceBox.Size = new System.Drawing.Size(270, 20);
            this.balanceBox.Source = "Account.AccountNo";
            this.balanceBox.TabIndex = 3;
            // 
            // amountLabel
            // 
            // 
            // 
            // 
            this.amountLabel.BackgroundStyle.Class = "";
            this.amountLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.amountLabel.Location = new System.Drawing.Point(10, 36);
            this.amountLabel.Name = "mercatorLabelX_AccountNumberCompany";
            this.amountLabel.Size = new System.Drawing.Size(77, 23);
            this.amountLabel.TabIndex = 2;
            this.amountLabel.Text = "No. de compte";
            this.amountLabel.Text0 = "";
            this.amountLabel.TextAlignment = System.Drawing.StringAlignment.Far;
            this.amountLabel.TextE = "";
            this.amountLabel.TextN = "";
            // 
            // currencyBox
            // 
            // 
            // 
            // 
            this.currencyBox.Border.Class = "TextBoxBorder";
            this.currencyBox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.currencyBox.Location = new System.Drawing.Point(93, 13);
            this.currencyBox.Name = "bindableTextBoxX_Company";
            this.currencyBox.ReadOnly = true;
            this.currencyBox.Size = new System.Drawing.Size(270, 20);
            this.currencyBox.Source = "CompanyNames";
            this.currencyBox.TabIndex = 1;
            // 
            // balanceLabel
            // 
            // 
            // 
            // 
            this.balanceLabel.BackgroundStyle.Class = "";
            this.balanceLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.balanceLabel.Location = new System.Drawing.Point(10, 10);
            this.balanceLabel.Name = "mercatorLabelX_Company";
            this.balanceLabel.Size = new System.Drawing.Size(77, 23);
            this.balanceLabel.TabIndex = 0;
            this.balanceLabel.Text = "Société";
            this.balanceLabel.Text0 = "";
            this.balanceLabel.TextAlignment = System.Drawing.StringAlignment.Far;
            this.balanceLabel.TextE = "";
            this.balanceLabel.TextN = "";
            // 
            // bankGrid
            // 
            this.bankGrid.AllowUserToAddRows = false;
            this.bankGrid.AllowUserToDeleteRows = false;
            this.bankGrid.AllowUserToOrderColumns = true;
            this.bankGrid.AutoEnterPressedIgnoredColumns = null;
            this.bankGrid.BackgroundColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.bankGrid.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.bankGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.bankGrid.ColumnWhereEnterSimulatesClick = null;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.bankGrid.DefaultCellStyle = dataGridViewCellStyle2;
            this.bankGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bankGrid.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(215)))), ((int)(((byte)(229)))));
            this.bankGrid.Location = new System.Drawing.Point(0, 39);
            this.bankGrid.MultiSelect = false;
            this.bankGrid.Name = "dataGridViewXPro_DetailCoda";
            this.bankGrid.PrefUserName = null;
            this.bankGrid.Size = new System.Drawing.Size(891, 295);
            this.bankGrid.TabIndex = 1;
            // 
            // AccountingBankCodaForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(891, 538);
            this.Controls.Add(this.bankGrid);
            this.Controls.Add(this.secondaryPanel);
            this.Controls.Add(this.mainPanel);
            this.Controls.Add(this.bleuProButton);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "AccountingBankCodaForm";
            this.Text = "Détail du relevé de compte";
            this.Load += new System.EventHandler(this.InitializeGridColumns);
            this.Resize += new System.EventHandler(this.OnResizeCenterButton);
            this.bleuProButton.ResumeLayout(false);
            this.mainPanel.ResumeLayout(false);
            this.secondaryPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.bankGrid)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
