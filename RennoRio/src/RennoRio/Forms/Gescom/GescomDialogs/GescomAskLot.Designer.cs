namespace RennoRio.Forms.Gescom.GescomDialogs
{
    partial class GescomAskLot
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary><param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur de composants

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.textBoxX2 = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.textBoxX1 = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.textBoxX0 = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.quantityInput = new RennoRio._BaseClasses.DoubleInputReadOnlyPro();
            this.groupBoxEx1 = new System.Windows.Forms.GroupBox();
            this.Optquestion = new System.Windows.Forms.RadioButton();
            this.Opttirage = new System.Windows.Forms.RadioButton();
            this.ChkAll = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.dataGridViewXPro1 = new RennoRio.GridPro.DataGridViewXPro(this.components);
            this.BtnCancel = new DevComponents.DotNetBar.ButtonX();
            this.BtnOk = new DevComponents.DotNetBar.ButtonX();
            this.BtnSuppr = new DevComponents.DotNetBar.ButtonX();
            this.textBoxX3 = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.BtnCopieQteTotale = new DevComponents.DotNetBar.ButtonX();
            this.textBoxWithDoubleValue1 = new GescomAskLot.TextBoxWithDoubleValue();
            this.torlevikLine1 = new RennoRio._BaseClasses.MercatorLine();
            ((System.ComponentModel.ISupportInitialize)(this.quantityInput)).BeginInit();
            this.groupBoxEx1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewXPro1)).BeginInit();
            this.SuspendLayout();
            // 
            // textBoxX2
            // 
            this.textBoxX2.Border.Class = "TextBoxBorder";
            this.textBoxX2.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.textBoxX2.Enabled = false;
            this.textBoxX2.Location = new System.Drawing.Point(427, 17);
            this.textBoxX2.Name = "textBoxX2";
            this.textBoxX2.Size = new System.Drawing.Size(374, 20);
            this.textBoxX2.TabIndex = 3;
            // 
            // textBoxX1
            // 
            this.textBoxX1.Border.Class = "TextBoxBorder";
            this.textBoxX1.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.textBoxX1.Enabled = false;
            this.textBoxX1.Location = new System.Drawing.Point(263, 17);
            this.textBoxX1.Name = "textBoxX1";
            this.textBoxX1.Size = new System.Drawing.Size(158, 20);
            this.textBoxX1.TabIndex = 2;
            // 
            // textBoxX0
            // 
            this.textBoxX0.Border.Class = "TextBoxBorder";
            this.textBoxX0.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.textBoxX0.Enabled = false;
            this.textBoxX0.Location = new System.Drawing.Point(157, 17);
            this.textBoxX0.Name = "textBoxX0";
            this.textBoxX0.Size = new System.Drawing.Size(100, 20);
            this.textBoxX0.TabIndex = 1;
            // 
            // doubleInputGrid
            // 
            this.quantityInput.Border.Class = "TextBoxBorder";
            this.quantityInput.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.quantityInput.Location = new System.Drawing.Point(12, 17);
            this.quantityInput.Name = "doubleInputGrid";
            this.quantityInput.Size = new System.Drawing.Size(124, 20);
            this.quantityInput.TabIndex = 0;
            this.quantityInput.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.quantityInput.Enter += new System.EventHandler(this.doubleInputGrid_Enter);
            this.quantityInput.KeyDown += new System.Windows.Forms.KeyEventHandler(this.doubleInputGrid_KeyDown);
            this.quantityInput.Validated += new System.EventHandler(this.doubleInputGrid_Validated);
            // 
            // groupBoxEx1
            // 
            this.groupBoxEx1.Controls.Add(this.Optquestion);
            this.groupBoxEx1.Controls.Add(this.Opttirage);
            this.groupBoxEx1.Enabled = false;
            this.groupBoxEx1.Location = new System.Drawing.Point(12, 60);
            this.groupBoxEx1.Name = "groupBoxEx1";
            this.groupBoxEx1.Size = new System.Drawing.Size(99, 75);
            this.groupBoxEx1.TabIndex = 6;
            this.groupBoxEx1.TabStop = false;
            // 
            // optquestion
            // 
            this.Optquestion.AutoSize = true;
            this.Optquestion.Location = new System.Drawing.Point(22, 46);
            this.Optquestion.Name = "Optquestion";
            this.Optquestion.Size = new System.Drawing.Size(56, 17);
            this.Optquestion.TabIndex = 1;
            this.Optquestion.Text = "any";
            this.Optquestion.UseVisualStyleBackColor = true;
            // 
            // opttirage
            // 
            this.Opttirage.AutoSize = true;
            this.Opttirage.Checked = true;
            this.Opttirage.Location = new System.Drawing.Point(22, 20);
            this.Opttirage.Name = "Opttirage";
            this.Opttirage.Size = new System.Drawing.Size(52, 17);
            this.Opttirage.TabIndex = 0;
            this.Opttirage.TabStop = true;
            this.Opttirage.Text = "Tirage";
            this.Opttirage.UseVisualStyleBackColor = true;
            this.Opttirage.CheckedChanged += new System.EventHandler(this.OptTirage_CheckedChanged);
            // 
            // ChkAll
            // 
            // 
            // 
            // 
            this.ChkAll.BackgroundStyle.Class = "";
            this.ChkAll.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ChkAll.Location = new System.Drawing.Point(13, 146);
            this.ChkAll.Name = "ChkAll";
            this.ChkAll.Size = new System.Drawing.Size(98, 23);
            this.ChkAll.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.ChkAll.TabIndex = 7;
            this.ChkAll.Text = "qAll";
            this.ChkAll.CheckedChanged += new System.EventHandler(this.ChkAll_CheckedChanged);
            // 
            // dataGridViewXPro1
            // 
            this.dataGridViewXPro1.AllowUserToAddRows = false;
            this.dataGridViewXPro1.AllowUserToDeleteRows = false;
            this.dataGridViewXPro1.AllowUserToOrderColumns = true;
            this.dataGridViewXPro1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGridViewXPro1.AutoEnterPressedIgnoredColumns = null;
            this.dataGridViewXPro1.BackgroundColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewXPro1.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridViewXPro1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewXPro1.ColumnWhereEnterSimulatesClick = null;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewXPro1.DefaultCellStyle = dataGridViewCellStyle2;
            this.dataGridViewXPro1.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(215)))), ((int)(((byte)(229)))));
            this.dataGridViewXPro1.Location = new System.Drawing.Point(157, 65);
            this.dataGridViewXPro1.MultiSelect = false;
            this.dataGridViewXPro1.Name = "dataGridViewXPro1";
            this.dataGridViewXPro1.PrefUserName = null;
            this.dataGridViewXPro1.Size = new System.Drawing.Size(726, 292);
            this.dataGridViewXPro1.TabIndex = 5;
            this.dataGridViewXPro1.EnterPressed += new RennoRio.GridPro.EnterPressedHandler(this.dataGridViewXPro1_EnterPressed);
            this.dataGridViewXPro1.CellEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.DataGrid_CellEnter);
            this.dataGridViewXPro1.CellValidated += new System.Windows.Forms.DataGridViewCellEventHandler(this.DataGrid_CellValidated);
            this.dataGridViewXPro1.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.DataGrid_EditingControlShowing);
            // 
            // BtnCancel
            // 
            this.BtnCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.BtnCancel.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            this.BtnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.BtnCancel.Location = new System.Drawing.Point(409, 376);
            this.BtnCancel.Name = "BtnCancel";
            this.BtnCancel.Size = new System.Drawing.Size(77, 24);
            this.BtnCancel.TabIndex = 10;
            this.BtnCancel.Text = "42099";
            // 
            // BtnOk
            // 
            this.BtnOk.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnOk.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.BtnOk.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            this.BtnOk.Location = new System.Drawing.Point(326, 376);
            this.BtnOk.Name = "BtnOk";
            this.BtnOk.Size = new System.Drawing.Size(77, 24);
            this.BtnOk.TabIndex = 9;
            this.BtnOk.Text = "42063";
            this.BtnOk.Click += new System.EventHandler(this.BtnOk_Click);
            // 
            // BtnSuppr
            // 
            this.BtnSuppr.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnSuppr.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.BtnSuppr.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            this.BtnSuppr.DialogResult = System.Windows.Forms.DialogResult.No;
            this.BtnSuppr.Location = new System.Drawing.Point(492, 376);
            this.BtnSuppr.Name = "BtnSuppr";
            this.BtnSuppr.Size = new System.Drawing.Size(77, 24);
            this.BtnSuppr.TabIndex = 11;
            this.BtnSuppr.Text = "148";
            // 
            // textBoxX3
            // 
            this.textBoxX3.Border.Class = "TextBoxBorder";
            this.textBoxX3.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.textBoxX3.Enabled = false;
            this.textBoxX3.Location = new System.Drawing.Point(807, 17);
            this.textBoxX3.Name = "textBoxX3";
            this.textBoxX3.Size = new System.Drawing.Size(158, 20);
            this.textBoxX3.TabIndex = 4;
            // 
            // buttonX1
            // 
            this.BtnCopieQteTotale.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnCopieQteTotale.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            this.BtnCopieQteTotale.Image = global::Dialogs2.Resources2.wins16;
            this.BtnCopieQteTotale.Location = new System.Drawing.Point(60, 220);
            this.BtnCopieQteTotale.Name = "buttonX1";
            this.BtnCopieQteTotale.Size = new System.Drawing.Size(26, 26);
            this.BtnCopieQteTotale.TabIndex = 8;
            this.BtnCopieQteTotale.Visible = false;
            this.BtnCopieQteTotale.Click += new System.EventHandler(this.BtnCopieQteTotale_Click);
            // 
            // textBoxWithDoubleValue1
            // 
            this.textBoxWithDoubleValue1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.textBoxWithDoubleValue1.Border.Class = "TextBoxBorder";
            this.textBoxWithDoubleValue1.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.textBoxWithDoubleValue1.Enabled = false;
            this.textBoxWithDoubleValue1.Location = new System.Drawing.Point(157, 376);
            this.textBoxWithDoubleValue1.Name = "textBoxWithDoubleValue1";
            this.textBoxWithDoubleValue1.Size = new System.Drawing.Size(100, 20);
            this.textBoxWithDoubleValue1.TabIndex = 12;
            this.textBoxWithDoubleValue1.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // torlevikLine1
            // 
            this.torlevikLine1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.torlevikLine1.BackColor = System.Drawing.SystemColors.Control;
            this.torlevikLine1.Location = new System.Drawing.Point(157, 364);
            this.torlevikLine1.Name = "torlevikLine1";
            this.torlevikLine1.Orientation = RennoRio._BaseClasses.LineOrientation.Horiz;
            this.torlevikLine1.Size = new System.Drawing.Size(100, 10);
            this.torlevikLine1.TabIndex = 13;
            this.torlevikLine1.TabStop = false;
            this.torlevikLine1.Text = "torlevikLine1";
            // 
            // GescomAskLot
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.BtnCancel;
            this.ClientSize = new System.Drawing.Size(901, 406);
            this.Controls.Add(this.torlevikLine1);
            this.Controls.Add(this.textBoxWithDoubleValue1);
            this.Controls.Add(this.BtnCopieQteTotale);
            this.Controls.Add(this.textBoxX3);
            this.Controls.Add(this.BtnSuppr);
            this.Controls.Add(this.BtnCancel);
            this.Controls.Add(this.BtnOk);
            this.Controls.Add(this.dataGridViewXPro1);
            this.Controls.Add(this.ChkAll);
            this.Controls.Add(this.groupBoxEx1);
            this.Controls.Add(this.textBoxX2);
            this.Controls.Add(this.textBoxX1);
            this.Controls.Add(this.textBoxX0);
            this.Controls.Add(this.quantityInput);
            this.DoubleBuffered = true;
            this.MinimizeBox = false;
            this.Name = "GescomAskLot";
            this.ShowIcon = false;
            this.Text = "GescomAskLot";
            this.FullInitialized += new System.EventHandler(this.GescomAskLot_FullInitialized);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.GescomAskLot_FormClosing);
            this.Load += new System.EventHandler(this.GescomAskLot_Load);
            this.Shown += new System.EventHandler(this.GescomAskLot_Shown);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.GescomAskLot_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.quantityInput)).EndInit();
            this.groupBoxEx1.ResumeLayout(false);
            this.groupBoxEx1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewXPro1)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        private DevComponents.DotNetBar.Controls.TextBoxX textBoxX2;
        private DevComponents.DotNetBar.Controls.TextBoxX textBoxX1;
        private DevComponents.DotNetBar.Controls.TextBoxX textBoxX0;
        internal RennoRio._BaseClasses.DoubleInputReadOnlyPro quantityInput;
        private System.Windows.Forms.GroupBox groupBoxEx1;
        private System.Windows.Forms.RadioButton Optquestion;
        private System.Windows.Forms.RadioButton Opttirage;
        private DevComponents.DotNetBar.Controls.CheckBoxX ChkAll;
        private RennoRio.GridPro.DataGridViewXPro dataGridViewXPro1;
        private DevComponents.DotNetBar.Controls.TextBoxX textBoxX3;
        private DevComponents.DotNetBar.ButtonX BtnCopieQteTotale;
        private GescomAskLot.TextBoxWithDoubleValue textBoxWithDoubleValue1;
        private RennoRio._BaseClasses.MercatorLine torlevikLine1;
        private DevComponents.DotNetBar.ButtonX BtnCancel;
        private DevComponents.DotNetBar.ButtonX BtnOk;
        private DevComponents.DotNetBar.ButtonX BtnSuppr;
    }
}
