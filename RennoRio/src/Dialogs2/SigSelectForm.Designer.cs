using System;
using System.Drawing;
using System.Windows.Forms;

namespace Dialogs2
{
    partial class SigSelectForm
    {
        private System.ComponentModel.IContainer components;
        internal new DevComponents.DotNetBar.ButtonX CancelButton;
        private DevComponents.DotNetBar.ButtonX _Ok;
        internal DevComponents.DotNetBar.ButtonX SaveButton;
        internal DevComponents.DotNetBar.ButtonX OpenButton;
        private DevComponents.AdvTree.AdvTree _AdvTree;
        private DevComponents.DotNetBar.ElementStyle elementStyle1;
        private DevComponents.AdvTree.NodeConnector nodeConnector1;
        private DevComponents.DotNetBar.ButtonX _Expand;
        private DevComponents.DotNetBar.ButtonX _Collapse;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.CancelButton = new DevComponents.DotNetBar.ButtonX();
            this._Ok = new DevComponents.DotNetBar.ButtonX();
            this.SaveButton = new DevComponents.DotNetBar.ButtonX();
            this.OpenButton = new DevComponents.DotNetBar.ButtonX();
            this._AdvTree = new DevComponents.AdvTree.AdvTree();
            this.nodeConnector1 = new DevComponents.AdvTree.NodeConnector();
            this.elementStyle1 = new DevComponents.DotNetBar.ElementStyle();
            this._Expand = new DevComponents.DotNetBar.ButtonX();
            this._Collapse = new DevComponents.DotNetBar.ButtonX();
            ((System.ComponentModel.ISupportInitialize)(this._AdvTree)).BeginInit();
            this.SuspendLayout();
            // 
            // CancelButton
            // 
            this.CancelButton.AccessibleRole = AccessibleRole.PushButton;
            this.CancelButton.Anchor = AnchorStyles.Bottom;
            this.CancelButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.CancelButton.DialogResult = DialogResult.Cancel;
            this.CancelButton.Location = new Point(211, 440);
            this.CancelButton.Name = "CancelButton";
            this.CancelButton.Size = new Size(77, 24);
            this.CancelButton.TabIndex = 2;
            this.CancelButton.Text = "Cancel";
            // 
            // _Ok
            // 
            this._Ok.AccessibleRole = AccessibleRole.PushButton;
            this._Ok.Anchor = AnchorStyles.Bottom;
            this._Ok.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this._Ok.Location = new Point(128, 440);
            this._Ok.Name = "_Ok";
            this._Ok.Size = new Size(77, 24);
            this._Ok.TabIndex = 1;
            this._Ok.Text = "OK";
            this._Ok.Click += new EventHandler(this._ok_Click);
            // 
            // SaveButton
            // 
            this.SaveButton.AccessibleRole = AccessibleRole.PushButton;
            this.SaveButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.SaveButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.SaveButton.Image = Resources2.save16;
            this.SaveButton.Location = new Point(383, 441);
            this.SaveButton.Name = "SaveButton";
            this.SaveButton.Size = new Size(23, 23);
            this.SaveButton.TabIndex = 4;
            this.SaveButton.Click += new EventHandler(this._save_Click);
            // 
            // OpenButton
            // 
            this.OpenButton.AccessibleRole = AccessibleRole.PushButton;
            this.OpenButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.OpenButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.OpenButton.Image = Resources2.open16;
            this.OpenButton.Location = new Point(354, 441);
            this.OpenButton.Name = "OpenButton";
            this.OpenButton.Size = new Size(23, 23);
            this.OpenButton.TabIndex = 3;
            this.OpenButton.Click += new EventHandler(this._open_Click);
            // 
            // _AdvTree
            // 
            this._AdvTree.AccessibleRole = AccessibleRole.Outline;
            this._AdvTree.AllowDrop = true;
            this._AdvTree.AllowUserToResizeColumns = false;
            this._AdvTree.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this._AdvTree.BackColor = SystemColors.Window;
            this._AdvTree.BackgroundStyle.Class = "TreeBorderKey";
            this._AdvTree.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this._AdvTree.DragDropEnabled = false;
            this._AdvTree.DragDropNodeCopyEnabled = false;
            this._AdvTree.LicenseKey = "YOUR-DOTNETBAR-LICENSE-KEY";
            this._AdvTree.Location = new Point(8, 14);
            this._AdvTree.Name = "_AdvTree";
            this._AdvTree.NodesConnector = this.nodeConnector1;
            this._AdvTree.NodeStyle = this.elementStyle1;
            this._AdvTree.PathSeparator = ";";
            this._AdvTree.Size = new Size(402, 400);
            this._AdvTree.Styles.Add(this.elementStyle1);
            this._AdvTree.TabIndex = 0;
            this._AdvTree.Text = "_AdvTree";
            // 
            // elementStyle1
            // 
            this.elementStyle1.Class = "";
            this.elementStyle1.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.elementStyle1.Name = "elementStyle1";
            this.elementStyle1.TextColor = SystemColors.ControlText;
            // 
            // _Expand
            // 
            this._Expand.AccessibleRole = AccessibleRole.PushButton;
            this._Expand.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this._Expand.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this._Expand.Location = new Point(12, 440);
            this._Expand.Name = "_Expand";
            this._Expand.Size = new Size(17, 16);
            this._Expand.TabIndex = 5;
            this._Expand.Text = "+";
            this._Expand.Click += new EventHandler(this._expand_Click);
            // 
            // _Collapse
            // 
            this._Collapse.AccessibleRole = AccessibleRole.PushButton;
            this._Collapse.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this._Collapse.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this._Collapse.Location = new Point(35, 440);
            this._Collapse.Name = "_Collapse";
            this._Collapse.Size = new Size(17, 16);
            this._Collapse.TabIndex = 6;
            this._Collapse.Text = "-";
            this._Collapse.Click += new EventHandler(this._collapse_Click);
            // 
            // SigSelectForm
            // 
            this.AcceptButton = this._Ok;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            base.CancelButton = this.CancelButton;
            this.ClientSize = new Size(418, 476);
            this.Controls.Add(this._Collapse);
            this.Controls.Add(this._Expand);
            this.Controls.Add(this._AdvTree);
            this.Controls.Add(this.OpenButton);
            this.Controls.Add(this.SaveButton);
            this.Controls.Add(this.CancelButton);
            this.Controls.Add(this._Ok);
            this.DoubleBuffered = true;
            this.MinimizeBox = false;
            this.MinimumSize = new Size(426, 336);
            this.Name = "SigSelectForm";
            this.ShowIcon = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Activated += new EventHandler(this._SigChoice_Activated);
            ((System.ComponentModel.ISupportInitialize)(this._AdvTree)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
