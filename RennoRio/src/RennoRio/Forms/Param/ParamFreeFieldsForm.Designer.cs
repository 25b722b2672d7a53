namespace RennoRio.Forms.Param
{
    partial class ParamFreeFieldsForm
    {
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ParamFreeFieldsForm));
            this.bleuPro1 = new RennoRio.BoutonsPro.BleuPro();
            this.btnOk = new RennoRio.BoutonsPro.ButtonXPro();
            this.btnCancel = new RennoRio.BoutonsPro.ButtonXPro();
            this.tabControl1 = new RennoRio._BaseClasses.TabControlClassic();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.advTree1 = new DevComponents.AdvTree.AdvTree();
            this.nodeConnector1 = new DevComponents.AdvTree.NodeConnector();
            this.elementStyle1 = new DevComponents.DotNetBar.ElementStyle();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.advTree1PRO = new DevComponents.AdvTree.AdvTree();
            this.nodeConnector2 = new DevComponents.AdvTree.NodeConnector();
            this.elementStyle2 = new DevComponents.DotNetBar.ElementStyle();
            this.bleuPro1.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.advTree1)).BeginInit();
            this.tabPage2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.advTree1PRO)).BeginInit();
            this.SuspendLayout();
            // 
            // bleuPro1
            // 
            this.bleuPro1.Controls.Add(this.btnOk);
            this.bleuPro1.Controls.Add(this.btnCancel);
            this.bleuPro1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.bleuPro1.Location = new System.Drawing.Point(0, 343);
            this.bleuPro1.MaximumSize = new System.Drawing.Size(0, 0);
            this.bleuPro1.MinimumSize = new System.Drawing.Size(0, 0);
            this.bleuPro1.Name = "bleuPro1";
            this.bleuPro1.PrefUserName = null;
            this.bleuPro1.Size = new System.Drawing.Size(277, 58);
            this.bleuPro1.TabIndex = 1;
            // 
            // btnOk
            // 
            this.btnOk.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnOk.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnOk.Image = global::Dialogs2.Resources2.saveclose32;
            this.btnOk.Location = new System.Drawing.Point(145, 5);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(120, 48);
            this.btnOk.SubItemsExpandWidth = 16;
            this.btnOk.TabIndex = 4;
            this.btnOk.Text = "Enregistrer";
            this.btnOk.TextE = "Save";
            this.btnOk.TextN = "Opslaan";
            this.btnOk.Click += new System.EventHandler(this.btOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnCancel.Image = global::Dialogs2.Resources2.cancelclose32;
            this.btnCancel.Location = new System.Drawing.Point(11, 5);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(120, 48);
            this.btnCancel.SubItemsExpandWidth = 16;
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Annuler";
            this.btnCancel.TextE = "Cancel";
            this.btnCancel.TextN = "Annuleren";
            this.btnCancel.Click += new System.EventHandler(this.btCancel_Click);
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(277, 343);
            this.tabControl1.TabIndex = 0;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.advTree1);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(269, 317);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Devises";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // advTree1
            // 
            this.advTree1.AccessibleRole = System.Windows.Forms.AccessibleRole.Outline;
            this.advTree1.AllowDrop = true;
            this.advTree1.AllowUserToResizeColumns = false;
            this.advTree1.BackColor = System.Drawing.SystemColors.Window;
            this.advTree1.BackgroundStyle.Class = "TreeBorderKey";
            this.advTree1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.advTree1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.advTree1.DragDropEnabled = false;
            this.advTree1.DragDropNodeCopyEnabled = false;
            this.advTree1.Location = new System.Drawing.Point(3, 3);
            this.advTree1.Name = "advTree1";
            this.advTree1.NodesConnector = this.nodeConnector1;
            this.advTree1.NodeStyle = this.elementStyle1;
            this.advTree1.PathSeparator = ";";
            this.advTree1.Size = new System.Drawing.Size(263, 311);
            this.advTree1.Styles.Add(this.elementStyle1);
            this.advTree1.TabIndex = 10;
            this.advTree1.Text = "advTree1";
            this.advTree1.Resize += new System.EventHandler(this.ListForm_Resize);
            // 
            // nodeConnector1
            // 
            this.nodeConnector1.LineColor = System.Drawing.SystemColors.ControlText;
            // 
            // elementStyle1
            // 
            this.elementStyle1.Class = "";
            this.elementStyle1.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.elementStyle1.Name = "elementStyle1";
            this.elementStyle1.TextColor = System.Drawing.SystemColors.ControlText;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.advTree1PRO);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(269, 290);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "TVA Intracommunautaire";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // advTree1PRO
            // 
            this.advTree1PRO.AccessibleRole = System.Windows.Forms.AccessibleRole.Outline;
            this.advTree1PRO.AllowDrop = true;
            this.advTree1PRO.AllowUserToResizeColumns = false;
            this.advTree1PRO.BackColor = System.Drawing.SystemColors.Window;
            this.advTree1PRO.BackgroundStyle.Class = "TreeBorderKey";
            this.advTree1PRO.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.advTree1PRO.Dock = System.Windows.Forms.DockStyle.Fill;
            this.advTree1PRO.DragDropEnabled = false;
            this.advTree1PRO.DragDropNodeCopyEnabled = false;
            this.advTree1PRO.Location = new System.Drawing.Point(3, 3);
            this.advTree1PRO.Name = "advTree1PRO";
            this.advTree1PRO.NodesConnector = this.nodeConnector2;
            this.advTree1PRO.NodeStyle = this.elementStyle2;
            this.advTree1PRO.PathSeparator = ";";
            this.advTree1PRO.Size = new System.Drawing.Size(263, 284);
            this.advTree1PRO.Styles.Add(this.elementStyle2);
            this.advTree1PRO.TabIndex = 10;
            this.advTree1PRO.Text = "advTree1PRO";
            // 
            // nodeConnector2
            // 
            this.nodeConnector2.LineColor = System.Drawing.SystemColors.ControlText;
            // 
            // elementStyle2
            // 
            this.elementStyle2.Class = "";
            this.elementStyle2.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.elementStyle2.Name = "elementStyle2";
            this.elementStyle2.TextColor = System.Drawing.SystemColors.ControlText;
            // 
            // ParamFreeFieldsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(277, 401);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.bleuPro1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "ParamFreeFieldsForm";
            this.Text = "Mercator - intitulés libres";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ListForm_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ListForm_FormClosed);
            this.Load += new System.EventHandler(this.ListForm_Load);
            this.bleuPro1.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.advTree1)).EndInit();
            this.tabPage2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.advTree1PRO)).EndInit();
            this.ResumeLayout(false);
        }

        private RennoRio.BoutonsPro.BleuPro bleuPro1;
        private RennoRio.BoutonsPro.ButtonXPro btnOk;
        private RennoRio.BoutonsPro.ButtonXPro btnCancel;
        private RennoRio._BaseClasses.TabControlClassic tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private DevComponents.AdvTree.AdvTree advTree1;
        private DevComponents.AdvTree.NodeConnector nodeConnector1;
        private DevComponents.DotNetBar.ElementStyle elementStyle1;
        private DevComponents.AdvTree.AdvTree advTree1PRO;
        private DevComponents.AdvTree.NodeConnector nodeConnector2;
        private DevComponents.DotNetBar.ElementStyle elementStyle2;
    }
}
