using RennoRio.MovableControls;
using System.Windows.Forms;
using System.Drawing;
using RennoRio.ICustomizers;

namespace RennoRio.Forms.Param
{
    partial class ParamGamEnumsForm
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
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur Windows Form

        /// <summary>
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ParamGamEnumsForm));
            this.containerControlProPanelBottom = new RennoRio.BoutonsPro.BleuPro();
            this.btnClose = new RennoRio.BoutonsPro.ButtonXPro();
            this.buttonX3 = new RennoRio.BoutonsPro.ButtonXPro();
            this.btnSave = new RennoRio.BoutonsPro.ButtonXPro();
            this.buttonItemPro1 = new RennoRio.BoutonsPro.ButtonItemPro();
            this.buttonItemPro2 = new RennoRio.BoutonsPro.ButtonItemPro();
            this.buttonItemPro3 = new RennoRio.BoutonsPro.ButtonItemPro();
            this.grid = new RennoRio.GridPro.DataGridViewXPro(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.comboBoxType = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.containerControlProPanelBottom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // containerControlProPanelBottom
            // 
            this.containerControlProPanelBottom.Controls.Add(this.btnSave);
            this.containerControlProPanelBottom.Controls.Add(this.btnClose);
            this.containerControlProPanelBottom.Controls.Add(this.buttonX3);
            this.containerControlProPanelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.containerControlProPanelBottom.Location = new System.Drawing.Point(0, 316);
            this.containerControlProPanelBottom.MaximumSize = new System.Drawing.Size(0, 0);
            this.containerControlProPanelBottom.MinimumSize = new System.Drawing.Size(0, 0);
            this.containerControlProPanelBottom.Name = "containerControlProPanelBottom";
            this.containerControlProPanelBottom.PrefUserName = null;
            this.containerControlProPanelBottom.Size = new System.Drawing.Size(417, 58);
            this.containerControlProPanelBottom.TabIndex = 2;
            // 
            // btnSave
            // 
            this.btnSave.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnSave.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.btnSave.Image = global::Dialogs2.Resources2.saveclose32;
            this.btnSave.Location = new System.Drawing.Point(278, 5);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(120, 48);
            this.btnSave.SubItemsExpandWidth = 16;
            this.btnSave.TabIndex = 4;
            this.btnSave.Text = "sauver";
            this.btnSave.TextE = "Sauver et fermer";
            this.btnSave.TextN = "Sauver et fermer";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnClose
            // 
            this.btnClose.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.btnClose.Image = global::Dialogs2.Resources2.cancelclose32;
            this.btnClose.Location = new System.Drawing.Point(144, 5);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(120, 48);
            this.btnClose.SubItemsExpandWidth = 16;
            this.btnClose.TabIndex = 3;
            this.btnClose.Text = "fermer";
            this.btnClose.TextE = "Fermer";
            this.btnClose.TextN = "Fermer";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // buttonX3
            // 
            this.buttonX3.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonX3.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.buttonX3.Image = global::Dialogs2.Resources2.wrem32;
            this.buttonX3.Location = new System.Drawing.Point(12, 5);
            this.buttonX3.Name = "buttonX3";
            this.buttonX3.Size = new System.Drawing.Size(120, 48);
            this.buttonX3.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.buttonItemPro1,
            this.buttonItemPro2,
            this.buttonItemPro3});
            this.buttonX3.SubItemsExpandWidth = 16;
            this.buttonX3.TabIndex = 1;
            this.buttonX3.Text = "ligne";
            this.buttonX3.TextE = "Ligne";
            this.buttonX3.TextN = "Ligne";
            // 
            // buttonItemPro1
            // 
            this.buttonItemPro1.GlobalItem = false;
            this.buttonItemPro1.Image = global::Dialogs2.Resources2.wrem16;
            this.buttonItemPro1.Image32 = global::Dialogs2.Resources2.wrem32;
            this.buttonItemPro1.Name = "buttonItemPro1";
            this.buttonItemPro1.Text = "ligne";
            this.buttonItemPro1.TextE = "Supprimer la ligne";
            this.buttonItemPro1.TextN = "Supprimer la ligne";
            this.buttonItemPro1.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.buttonItemPro1_Execute);
            // 
            // buttonItemPro2
            // 
            this.buttonItemPro2.GlobalItem = false;
            this.buttonItemPro2.Image = global::Dialogs2.Resources2.wadd16;
            this.buttonItemPro2.Image32 = global::Dialogs2.Resources2.wadd32;
            this.buttonItemPro2.Name = "buttonItemPro2";
            this.buttonItemPro2.Text = "Ajouter une ligne";
            this.buttonItemPro2.TextE = "Ligne";
            this.buttonItemPro2.TextN = "Ligne";
            this.buttonItemPro2.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.buttonItemPro2_Execute);
            // 
            // buttonItemPro3
            // 
            this.buttonItemPro3.GlobalItem = false;
            this.buttonItemPro3.Image = global::Dialogs2.Resources2.wins16;
            this.buttonItemPro3.Image32 = global::Dialogs2.Resources2.wins32;
            this.buttonItemPro3.Name = "buttonItemPro3";
            this.buttonItemPro3.Text = "Insérer une ligne";
            this.buttonItemPro3.TextE = "insérer une ligne";
            this.buttonItemPro3.TextN = "insérer une ligne";
            this.buttonItemPro3.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.buttonItemPro3_Execute);
            // 
            // Grid
            // 
            this.grid.AllowFilter = false;
            this.grid.AllowUserToAddRows = false;
            this.grid.AllowUserToDeleteRows = false;
            this.grid.AllowUserToOrderColumns = true;
            this.grid.AutoEnterPressedIgnoredColumns = null;
            this.grid.BackgroundColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.grid.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.grid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.grid.ColumnWhereEnterSimulatesClick = null;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.grid.DefaultCellStyle = dataGridViewCellStyle2;
            this.grid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grid.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(215)))), ((int)(((byte)(229)))));
            this.grid.Location = new System.Drawing.Point(0, 43);
            this.grid.MultiSelect = false;
            this.grid.Name = "grid";
            this.grid.PrefUserName = null;
            this.grid.Size = new System.Drawing.Size(417, 273);
            this.grid.TabIndex = 1;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.comboBoxType);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(417, 43);
            this.panel1.TabIndex = 0;
            // 
            // comboBoxType
            // 
            this.comboBoxType.DisplayMember = "Text";
            this.comboBoxType.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.comboBoxType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxType.FormattingEnabled = true;
            this.comboBoxType.ItemHeight = 14;
            this.comboBoxType.Location = new System.Drawing.Point(10, 12);
            this.comboBoxType.Name = "ComboBoxType";
            this.comboBoxType.Size = new System.Drawing.Size(181, 20);
            this.comboBoxType.Style = DevComponents.DotNetBar.eDotNetBarStyle.Metro;
            this.comboBoxType.TabIndex = 0;
            // 
            // ParamGamEnumsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(417, 374);
            this.Controls.Add(this.grid);
            this.Controls.Add(this.containerControlProPanelBottom);
            this.Controls.Add(this.panel1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "ParamGamEnumsForm";
            this.Text = "Enumérations";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ParamGamEnumsForm_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ParamGamEnumsForm_FormClosed);
            this.Load += new System.EventHandler(this.ParamGamEnumsForm_Load);
            this.Resize += new System.EventHandler(this.ParamGamEnumsForm_Resize);
            this.containerControlProPanelBottom.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private RennoRio.BoutonsPro.BleuPro containerControlProPanelBottom;
        private RennoRio.BoutonsPro.ButtonXPro buttonX3;
        private RennoRio.BoutonsPro.ButtonItemPro buttonItemPro2;
        private RennoRio.BoutonsPro.ButtonItemPro buttonItemPro1;
        private RennoRio.BoutonsPro.ButtonXPro btnSave;
        private RennoRio.BoutonsPro.ButtonXPro btnClose;
        private RennoRio.GridPro.DataGridViewXPro grid;
        private RennoRio.BoutonsPro.ButtonItemPro buttonItemPro3;
        private System.Windows.Forms.Panel panel1;
        private DevComponents.DotNetBar.Controls.ComboBoxEx comboBoxType;
    }
}
