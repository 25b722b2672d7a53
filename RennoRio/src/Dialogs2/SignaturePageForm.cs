/*
 * Shows a fixed dialog that lists signalement contexts as checkable tree nodes and returns the one
 * the user picks. The constructor builds one node per list entry, labels it with the rewritten
 * string, tags it with its SigForm and checks only the first. Clicking a node, or pressing Space
 * on the selected one, unchecks all the others when that node is checked, so at most one stays
 * checked. The OK handler then copies the checked node's SigForm into selectedSigForm, which the
 * caller reads after the dialog closes with OK.
 */
using System;
using System.Windows.Forms;
using MercatorApi;
using RennoRio;
using System.Drawing;
using System.Collections.Generic;
using RennoRio.Forms.Sig;
using DevComponents.DotNetBar;
using DevComponents.AdvTree;

namespace Dialogs2
{

	internal class SignaturePageForm : RennoRio._BaseClasses.BaseForm2007
	{

		#region " Code généré par le Concepteur Windows Form "

        public SignaturePageForm(List<KeyValuePair<SigForm, string>> m_List)
		{
            //This call is required by the Windows Form Designer.
            InitializeComponent();

            //Add any initialization after the InitializeComponent() call

            this.PictureBoxWarning.Image = _Divers.GetSystemImageQuestion();
            _Divers.ChangeForeColor(this.PanelExMessage);
            this._AdvTreeContextes.LicenseKey = "YOUR-ADVTREE-LICENSE-KEY";

            CancelButton.Text = Api.Iif_langue(Globals.Langue, 1);
            PanelExMessage.Text = _Divers.Iif_langue(Globals.Langue, "Modifier le contexte du signalement en cours", "Change the current notification context", "更改当前通知上下文");

            foreach (KeyValuePair<SigForm, string> kvp in m_List)
            {
                Node ctx = new Node(ReplacePrefix(kvp.Value));
                ctx.Tag = kvp.Key;
                ctx.CheckBoxVisible = true;
                ctx.Expanded = true;
                // Count is zero only before the first Add, so just the first entry starts checked;
                // an empty list yields no nodes at all.
                ctx.Checked = (this._AdvTreeContextes.Nodes.Count == 0);
                ctx.NodeClick += new EventHandler(ctx_NodeClick);
                this._AdvTreeContextes.Nodes.Add(ctx);
            }
		}

        private string ReplacePrefix(string label)
        {
            // Replaces every occurrence anywhere in the label, so "ContextForm.Date" becomes
            // "Sig.Context.Date".
            return label.Replace("ContextForm.", "Sig.Context.");
        }

        void ctx_NodeClick(object sender, EventArgs e)
        {
            Node n = (Node)sender;
            if (n.Checked)
            {
                foreach (Node ctx in _AdvTreeContextes.Nodes)
                {
                    if (ctx != n)
                        ctx.Checked = false;
                }
            }
        }

        void AdvTreeContextes_KeyDown(object sender, KeyEventArgs e)
        {
            // Passes the selected node as sender so the same single-check rule also applies from
            // the keyboard.
            if (e.KeyCode == Keys.Space)
                if (_AdvTreeContextes.SelectedNode != null)
                    ctx_NodeClick(_AdvTreeContextes.SelectedNode, null);
        }


        private void _ButtonOK_Click(object sender, EventArgs e)
        {
            // If several nodes were checked, the last one in tree order wins; if none is checked,
            // selectedSigForm keeps its previous value.
            foreach (Node ctx in _AdvTreeContextes.Nodes)
            {
                if (ctx.Checked)
                    this.selectedSigForm = (SigForm)ctx.Tag;
            }
        }

        //Form remplace la méthode Dispose pour nettoyer la liste des composants.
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

		//REMARQUE : la procédure suivante est requise par le Concepteur Windows Form
		//Elle peut être modifiée en utilisant le Concepteur Windows Form.  
		//Ne la modifiez pas en utilisant l'éditeur de code.
		private void InitializeComponent()
		{
            this.PanelExMessage = new DevComponents.DotNetBar.PanelEx();
            this.PictureBoxWarning = new System.Windows.Forms.PictureBox();
            this.CancelButton = new DevComponents.DotNetBar.ButtonX();
            this.OkButton = new DevComponents.DotNetBar.ButtonX();
            this._AdvTreeContextes = new DevComponents.AdvTree.AdvTree();
            this.elementStyle1 = new DevComponents.DotNetBar.ElementStyle();
            ((System.ComponentModel.ISupportInitialize)(this.PictureBoxWarning)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._AdvTreeContextes)).BeginInit();
            this.SuspendLayout();
            // 
            // PanelExMessage
            // 
            this.PanelExMessage.AntiAlias = false;
            this.PanelExMessage.CanvasColor = System.Drawing.SystemColors.Control;
            this.PanelExMessage.Location = new System.Drawing.Point(55, 19);
            this.PanelExMessage.Name = "PanelExMessage";
            this.PanelExMessage.Size = new System.Drawing.Size(258, 36);
            this.PanelExMessage.Style.Border = DevComponents.DotNetBar.eBorderType.None;
            this.PanelExMessage.Style.BorderWidth = 0;
            this.PanelExMessage.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
            this.PanelExMessage.Style.GradientAngle = 90;
            this.PanelExMessage.Style.LineAlignment = System.Drawing.StringAlignment.Near;
            this.PanelExMessage.Style.WordWrap = true;
            this.PanelExMessage.TabIndex = 0;
            // 
            // PictureBoxWarning
            // 
            this.PictureBoxWarning.BackColor = System.Drawing.Color.Transparent;
            this.PictureBoxWarning.Location = new System.Drawing.Point(12, 12);
            this.PictureBoxWarning.Name = "PictureBoxWarning";
            this.PictureBoxWarning.Size = new System.Drawing.Size(32, 32);
            this.PictureBoxWarning.TabIndex = 5;
            this.PictureBoxWarning.TabStop = false;
            // 
            // CancelButton
            // 
            this.CancelButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.CancelButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.CancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelButton.Location = new System.Drawing.Point(223, 352);
            this.CancelButton.Name = "_ButtonCancel";
            this.CancelButton.Size = new System.Drawing.Size(77, 24);
            this.CancelButton.TabIndex = 3;
            this.CancelButton.Text = "button1";
            // 
            // OkButton
            // 
            this.OkButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.OkButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.OkButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.OkButton.Location = new System.Drawing.Point(140, 352);
            this.OkButton.Name = "_ButtonOK";
            this.OkButton.Size = new System.Drawing.Size(77, 24);
            this.OkButton.TabIndex = 2;
            this.OkButton.Text = "button3";
            this.OkButton.Click += new System.EventHandler(this._ButtonOK_Click);
            // 
            // _AdvTreeContextes
            // 
            this._AdvTreeContextes.AccessibleRole = System.Windows.Forms.AccessibleRole.Outline;
            this._AdvTreeContextes.AllowDrop = true;
            this._AdvTreeContextes.BackColor = System.Drawing.SystemColors.Window;
            // 
            // 
            // 
            this._AdvTreeContextes.BackgroundStyle.Class = "TreeBorderKey";
            this._AdvTreeContextes.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this._AdvTreeContextes.Location = new System.Drawing.Point(82, 74);
            this._AdvTreeContextes.Name = "_AdvTreeContextes";
            this._AdvTreeContextes.NodeStyle = this.elementStyle1;
            this._AdvTreeContextes.PathSeparator = ";";
            this._AdvTreeContextes.Size = new System.Drawing.Size(292, 248);
            int styleIndex = this._AdvTreeContextes.Styles.Add(this.elementStyle1);
            this._AdvTreeContextes.TabIndex = 1;
            this._AdvTreeContextes.Text = "advTree1";
            this._AdvTreeContextes.KeyDown += new System.Windows.Forms.KeyEventHandler(this.AdvTreeContextes_KeyDown);
            // 
            // elementStyle1
            // 
            this.elementStyle1.Class = "";
            this.elementStyle1.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.elementStyle1.Name = "elementStyle1";
            this.elementStyle1.TextColor = System.Drawing.SystemColors.ControlText;
            // 
            // SignaturePageForm
            // 
            this.AcceptButton = this.OkButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            base.CancelButton = this.CancelButton;
            this.ClientSize = new System.Drawing.Size(445, 388);
            this.Controls.Add(this.CancelButton);
            this.Controls.Add(this.OkButton);
            this.Controls.Add(this.PanelExMessage);
            this.Controls.Add(this.PictureBoxWarning);
            this.Controls.Add(this._AdvTreeContextes);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ContextForm";
            ((System.ComponentModel.ISupportInitialize)(this.PictureBoxWarning)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._AdvTreeContextes)).EndInit();
            this.ResumeLayout(false);
        }
        internal SigForm selectedSigForm;
		private System.ComponentModel.IContainer components;
		private DevComponents.DotNetBar.PanelEx PanelExMessage;
		private PictureBox PictureBoxWarning;
        /// <summary>
        /// The new modifier hides Form.CancelButton, so InitializeComponent also sets
        /// base.CancelButton to let Escape close the dialog.
        /// </summary>
        protected internal new ButtonX CancelButton;
        protected internal ButtonX OkButton;
        private AdvTree _AdvTreeContextes;
        private ElementStyle elementStyle1;
        #endregion
    }

}
