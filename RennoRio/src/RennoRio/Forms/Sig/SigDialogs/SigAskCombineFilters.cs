/*
 * A dialog that shows filter entries, taken from a menu's sub-items, as checkable tree nodes and
 * lets the user join the checked ones with OR or AND. The constructor sets the localized texts and
 * fills the tree. The OK handler walks the nodes in tree order, builds FilterSummary and picks
 * SelectedEntry. The dialog closes with OK only when at least one node is checked.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using DevComponents.AdvTree;
using DevComponents.DotNetBar;
using DevComponents.Editors;
using RennoRio.BoutonsPro;

namespace RennoRio.Forms.Sig.SigDialogs
{
	public class SigAskCombineFilters : RennoRio._BaseClasses.BaseForm2007
	{
		/// <summary>
		/// Null until OK is clicked. After that it holds each checked entry's display text in
		/// parentheses, joined by the chosen operator.
		/// </summary>
		internal System.Text.StringBuilder FilterSummary;
		/// <summary>
		/// Takes the first checked entry. A later checked entry replaces it while the current entry
		/// has no secondary text and the later one has display text.
		/// </summary>
		internal Dialogs2.FilterEntry SelectedEntry;

		#region Code généré par le Concepteur Windows Forms
		private System.ComponentModel.IContainer components;
		private AdvTree advTree;
		private NodeConnector nodeConnector;
		private ElementStyle elementStyle;
		protected internal ButtonX ButtonCancel;
		protected internal ButtonX ButtonOk;
		private System.Windows.Forms.PictureBox PictureBoxIcon;
		private PanelEx LabelMsg;
		private RadioButton RadioButtonAnd;
		private RadioButton RadioButtonOr;
		
        public SigAskCombineFilters(DevComponents.DotNetBar.SubItemsCollection filtrerSubItems) : base()
        {
        	InitializeComponent();
        	
        	//Icône
			this.PictureBoxIcon.Image = _Divers.GetSystemImageQuestion();
			
        	this.ButtonCancel.Text = MercatorApi.Api.Iif_langue(Globals.Langue, 1);

			_Divers.ChangeForeColor(this.LabelMsg);
			
			this.LabelMsg.Text = MercatorApi.Api.Iif_langue(Globals.Langue, Dialogs2.StringPool.GetString(715867), Dialogs2.StringPool.GetString(715900), Dialogs2.StringPool.GetString(715939));
			this.RadioButtonOr.Text = _Divers.Iif_langue(Globals.Langue, Dialogs2.StringPool.GetString(715984), Dialogs2.StringPool.GetString(715991), Dialogs2.StringPool.GetString(715821));
			this.RadioButtonAnd.Text = _Divers.Iif_langue(Globals.Langue, Dialogs2.StringPool.GetString(715996), Dialogs2.StringPool.GetString(716001), Dialogs2.StringPool.GetString(715787));
			
			//Mise en place de la liste des filtres
			this.advTree.BeginUpdate();
			this.advTree.LicenseKey = Dialogs2.StringPool.GetString(22605);
        	// Items whose Tag is not a FilterEntry are skipped, and nodes are not checked here.
        	foreach (BaseItem bi in filtrerSubItems)
        	{
        		if (bi.Tag is Dialogs2.FilterEntry)
        		{
        			// An item tagged with a FilterEntry must be a ButtonItemPro, or this cast
        			// throws.
        			ButtonItemPro b = (ButtonItemPro)bi;
        			Dialogs2.FilterEntry m = (Dialogs2.FilterEntry)b.Tag;
        			Node n = new Node(); 
					n.CheckBoxVisible = true;
					n.Text = b.Text;
					n.Tag = m;
					this.advTree.Nodes.Add(n);
        		}
        	}
			this.advTree.EndUpdate();
        }

		//Form remplace la méthode Dispose pour nettoyer la liste des composants.
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
				components.Dispose();
			base.Dispose( disposing );
		}
		#region Code généré par le Concepteur Windows Form

		private void InitializeComponent()
		{
			this.advTree = new DevComponents.AdvTree.AdvTree();
			this.nodeConnector = new DevComponents.AdvTree.NodeConnector();
			this.elementStyle = new DevComponents.DotNetBar.ElementStyle();
			this.ButtonCancel = new DevComponents.DotNetBar.ButtonX();
			this.ButtonOk = new DevComponents.DotNetBar.ButtonX();
			this.PictureBoxIcon = new System.Windows.Forms.PictureBox();
			this.LabelMsg = new DevComponents.DotNetBar.PanelEx();
			this.RadioButtonAnd = new System.Windows.Forms.RadioButton();
			this.RadioButtonOr = new System.Windows.Forms.RadioButton();
			((System.ComponentModel.ISupportInitialize)(this.advTree)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.PictureBoxIcon)).BeginInit();
			this.SuspendLayout();
			// 
			// advTree
			// 
			this.advTree.AccessibleRole = System.Windows.Forms.AccessibleRole.Outline;
			this.advTree.AllowUserToResizeColumns = false;
			this.advTree.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.advTree.BackColor = System.Drawing.SystemColors.Window;
			// 
			// 
			// 
			this.advTree.BackgroundStyle.Class = Dialogs2.StringPool.GetString(586908);
			this.advTree.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.advTree.DragDropEnabled = false;
			this.advTree.DragDropNodeCopyEnabled = false;
			this.advTree.Location = new System.Drawing.Point(82, 71);
			this.advTree.Name = Dialogs2.StringPool.GetString(586953);
			this.advTree.NodesConnector = this.nodeConnector;
			this.advTree.NodeStyle = this.elementStyle;
			this.advTree.PathSeparator = Dialogs2.StringPool.GetString(586950);
			this.advTree.Size = new System.Drawing.Size(249, 251);
			this.advTree.Styles.Add(this.elementStyle);
			this.advTree.TabIndex = 1;
			this.advTree.Text = Dialogs2.StringPool.GetString(586953);
			// 
			// nodeConnector
			// 
			this.nodeConnector.LineColor = System.Drawing.SystemColors.ControlText;
			// 
			// elementStyle
			// 
			this.elementStyle.Class = "";
			this.elementStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.elementStyle.Name = Dialogs2.StringPool.GetString(587077);
			this.elementStyle.TextColor = System.Drawing.SystemColors.ControlText;
			// 
			// ButtonCancel
			// 
			this.ButtonCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.ButtonCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.ButtonCancel.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			this.ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.ButtonCancel.Location = new System.Drawing.Point(203, 352);
			this.ButtonCancel.Name = Dialogs2.StringPool.GetString(8806);
			this.ButtonCancel.Size = new System.Drawing.Size(77, 24);
			this.ButtonCancel.TabIndex = 5;
			this.ButtonCancel.Text = Dialogs2.StringPool.GetString(8831);
			// 
			// ButtonOk
			// 
			this.ButtonOk.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.ButtonOk.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.ButtonOk.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			this.ButtonOk.Location = new System.Drawing.Point(120, 352);
			this.ButtonOk.Name = Dialogs2.StringPool.GetString(8846);
			this.ButtonOk.Size = new System.Drawing.Size(77, 24);
			this.ButtonOk.TabIndex = 4;
			this.ButtonOk.Text = Dialogs2.StringPool.GetString(8863);
			this.ButtonOk.Click += new System.EventHandler(this.BtnOkClick);
			// 
			// PictureBoxIcon
			// 
			this.PictureBoxIcon.BackColor = System.Drawing.Color.Transparent;
			this.PictureBoxIcon.Location = new System.Drawing.Point(12, 12);
			this.PictureBoxIcon.Name = Dialogs2.StringPool.GetString(22106);
			this.PictureBoxIcon.Size = new System.Drawing.Size(32, 32);
			this.PictureBoxIcon.TabIndex = 9;
			this.PictureBoxIcon.TabStop = false;
			// 
			// LabelMsg
			// 
			this.LabelMsg.AntiAlias = false;
			this.LabelMsg.CanvasColor = System.Drawing.SystemColors.Control;
			this.LabelMsg.Location = new System.Drawing.Point(55, 19);
			this.LabelMsg.Name = Dialogs2.StringPool.GetString(22087);
			this.LabelMsg.Size = new System.Drawing.Size(258, 36);
			// 
			// 
			// 
			this.LabelMsg.Style.Border = DevComponents.DotNetBar.eBorderType.None;
			this.LabelMsg.Style.BorderWidth = 0;
			this.LabelMsg.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
			this.LabelMsg.Style.GradientAngle = 90;
			this.LabelMsg.Style.LineAlignment = System.Drawing.StringAlignment.Near;
			this.LabelMsg.Style.WordWrap = true;
			this.LabelMsg.TabIndex = 0;
			// 
			// RadioButtonAnd
			// 
			this.RadioButtonAnd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.RadioButtonAnd.AutoSize = true;
			this.RadioButtonAnd.Location = new System.Drawing.Point(63, 355);
			this.RadioButtonAnd.Name = Dialogs2.StringPool.GetString(715760);
			this.RadioButtonAnd.Size = new System.Drawing.Size(41, 17);
			this.RadioButtonAnd.TabIndex = 3;
			this.RadioButtonAnd.Text = Dialogs2.StringPool.GetString(715787);
			this.RadioButtonAnd.UseVisualStyleBackColor = true;
			// 
			// RadioButtonOr
			// 
			this.RadioButtonOr.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.RadioButtonOr.AutoSize = true;
			this.RadioButtonOr.Checked = true;
			this.RadioButtonOr.Location = new System.Drawing.Point(12, 355);
			this.RadioButtonOr.Name = Dialogs2.StringPool.GetString(715792);
			this.RadioButtonOr.Size = new System.Drawing.Size(39, 17);
			this.RadioButtonOr.TabIndex = 2;
			this.RadioButtonOr.TabStop = true;
			this.RadioButtonOr.Text = Dialogs2.StringPool.GetString(715821);
			this.RadioButtonOr.UseVisualStyleBackColor = true;
			// 
			// SigAskCombineFilters
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(399, 388);
			this.Controls.Add(this.RadioButtonAnd);
			this.Controls.Add(this.RadioButtonOr);
			this.Controls.Add(this.LabelMsg);
			this.Controls.Add(this.advTree);
			this.Controls.Add(this.ButtonCancel);
			this.Controls.Add(this.ButtonOk);
			this.Controls.Add(this.PictureBoxIcon);
			this.DoubleBuffered = true;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = Dialogs2.StringPool.GetString(715826);
			((System.ComponentModel.ISupportInitialize)(this.advTree)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.PictureBoxIcon)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
		#endregion
		
		
		
		void BtnOkClick(object sender, EventArgs e)
		{
			this.FilterSummary = new System.Text.StringBuilder();
        	foreach (Node n in this.advTree.Nodes)
        	{
        		if (n.Checked)
        		{
        			Dialogs2.FilterEntry m = (Dialogs2.FilterEntry)n.Tag;
	        		// The operator goes only between entries, never before the first one;
	        		// RadioButtonOr starts checked, so OR is the default.
	        		if (this.FilterSummary.Length > 0)
	        		{
	        			if (this.RadioButtonOr.Checked)
	        				this.FilterSummary.Append(" OR ");
	        			else if (this.FilterSummary.Length > 0 && this.RadioButtonAnd.Checked)
	        				this.FilterSummary.Append(" AND ");
	        		}
		        	// For example, entries A and B with AND give (A) AND (B).
		        	this.FilterSummary.AppendFormat("({0})", m.DisplayText);
		        	if (this.SelectedEntry == null)
		        		this.SelectedEntry = m;
		        	else if (string.IsNullOrEmpty(this.SelectedEntry.SecondaryText))
		        	{
		        		if (!string.IsNullOrEmpty(m.DisplayText))
		        			this.SelectedEntry = m;
		        	}
        		}
        	}
        	// With nothing checked no result is set, so the dialog stays open.
        	if (this.FilterSummary.Length > 0)
        		this.DialogResult = DialogResult.OK;
		}
	}
}
