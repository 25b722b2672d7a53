/*
 * A modal dialog that shows each item as a checkbox node in a flat tree and returns the item the
 * user picks. The constructor builds the nodes, and the click and Space-key handlers uncheck the
 * other nodes when one is checked. On OK, the checked node's Tag is copied into selectedValue for
 * the caller to read after the dialog closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using DevComponents.AdvTree;
using DevComponents.DotNetBar;
using RennoRio;
using RennoRio._BaseClasses;

namespace Dialogs2
{
	internal class TreeSelectionForm : BaseForm2007
	{
		/// <summary>
		/// Stays empty unless OK is pressed while some node is checked.
		/// </summary>
		internal string selectedValue = "";

		/// <summary>
		/// Each item needs at least two elements: both go into the node text, and item[1] becomes
		/// the Tag returned on OK. Only the first node starts checked, because Nodes.Count is 0
		/// just for it.
		/// </summary>
		public TreeSelectionForm(List<string[]> items)
		{
			InitializeComponent();

			iconPictureBox.Image = _Divers.GetSystemImageQuestion();

			_Divers.ChangeForeColor(messagePanel);

			tree.LicenseKey = StringPool.GetString(22605);

			cancelButton.Text = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(10203), StringPool.GetString(10212), StringPool.GetString(1170745));
			messagePanel.Text = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1682671), StringPool.GetString(1682708), StringPool.GetString(1682755));

			foreach (string[] item in items)
			{
				Node node = new Node(StringPool.GetString(1035289) + EscapeText(item[0]) + StringPool.GetString(1682800) + EscapeText(item[1]) + StringPool.GetString(1682821));
				node.Tag = item[1];
				node.CheckBoxVisible = true;
				node.Expanded = true;
				node.Checked = tree.Nodes.Count == 0;
				node.NodeClick += Node_NodeClick;

				tree.Nodes.Add(node);
			}
		}

		private string EscapeText(string text)
		{
			return text.Replace(StringPool.GetString(578800), StringPool.GetString(1148524));
		}

		private void Node_NodeClick(object sender, EventArgs e)
		{
			Node clickedNode = (Node)sender;

			// Unchecking leaves the other nodes alone, so no node may be checked, and
			// selectedValue then stays empty.
			if (clickedNode.Checked)
			{
				foreach (Node node in tree.Nodes)
				{
					if (node != clickedNode)
						node.Checked = false;
				}
			}
		}

		private void Tree_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Space)
			{
				// Space runs the same uncheck-the-others step as a click.
				if (tree.SelectedNode != null)
					Node_NodeClick(tree.SelectedNode, null);
			}
		}

		private void OkButton_Click(object sender, EventArgs e)
		{
			// There is no break, so if several nodes are checked, the last one in tree order wins.
			foreach (Node checkedNode in tree.Nodes)
			{
				if (checkedNode.Checked) { selectedValue = checkedNode.Tag.ToString(); }
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.messagePanel = new DevComponents.DotNetBar.PanelEx();
			this.iconPictureBox = new System.Windows.Forms.PictureBox();
			this.cancelButton = new DevComponents.DotNetBar.ButtonX();
			this.okButton = new DevComponents.DotNetBar.ButtonX();
			this.tree = new DevComponents.AdvTree.AdvTree();
			this.nodeStyle = new DevComponents.DotNetBar.ElementStyle();
			((System.ComponentModel.ISupportInitialize)(this.iconPictureBox)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.tree)).BeginInit();
			this.SuspendLayout();
			this.messagePanel.AntiAlias = false;
			this.messagePanel.CanvasColor = System.Drawing.SystemColors.Control;
			this.messagePanel.Location = new System.Drawing.Point(55, 19);
			this.messagePanel.Name = StringPool.GetString(22087);
			this.messagePanel.Size = new System.Drawing.Size(258, 36);
			this.messagePanel.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
			this.messagePanel.Style.BorderWidth = 0;
			this.messagePanel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
			this.messagePanel.Style.GradientAngle = 90;
			this.messagePanel.Style.LineAlignment = System.Drawing.StringAlignment.Near;
			this.messagePanel.Style.WordWrap = true;
			this.messagePanel.TabIndex = 0;
			this.iconPictureBox.BackColor = System.Drawing.Color.Transparent;
			this.iconPictureBox.Location = new System.Drawing.Point(12, 12);
			this.iconPictureBox.Name = StringPool.GetString(22106);
			this.iconPictureBox.Size = new System.Drawing.Size(32, 32);
			this.iconPictureBox.TabIndex = 5;
			this.iconPictureBox.TabStop = false;
			this.cancelButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.cancelButton.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(361, 352);
			this.cancelButton.Name = StringPool.GetString(1682619);
			this.cancelButton.Size = new System.Drawing.Size(77, 24);
			this.cancelButton.TabIndex = 3;
			this.cancelButton.Text = StringPool.GetString(1170745);
			this.okButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.okButton.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.Location = new System.Drawing.Point(278, 352);
			this.okButton.Name = StringPool.GetString(8846);
			this.okButton.Size = new System.Drawing.Size(77, 24);
			this.okButton.TabIndex = 2;
			this.okButton.Text = StringPool.GetString(8863);
			this.okButton.Click += new System.EventHandler(this.OkButton_Click);
			this.tree.AccessibleRole = System.Windows.Forms.AccessibleRole.Outline;
			this.tree.AllowDrop = true;
			this.tree.BackColor = System.Drawing.SystemColors.Window;
			this.tree.BackgroundStyle.Class = StringPool.GetString(586908);
			this.tree.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.tree.Location = new System.Drawing.Point(82, 74);
			this.tree.Name = StringPool.GetString(586953);
			this.tree.NodeStyle = this.nodeStyle;
			this.tree.PathSeparator = StringPool.GetString(586950);
			this.tree.Size = new System.Drawing.Size(540, 248);
			this.tree.Styles.Add(this.nodeStyle);
			this.tree.TabIndex = 1;
			this.tree.Text = StringPool.GetString(954700);
			this.tree.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Tree_KeyDown);
			this.nodeStyle.Class = StringPool.GetString(954727);
			this.nodeStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.nodeStyle.Name = StringPool.GetString(954717);
			this.nodeStyle.TextColor = System.Drawing.SystemColors.ControlText;
			this.AcceptButton = this.okButton;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(718, 388);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.messagePanel);
			this.Controls.Add(this.iconPictureBox);
			this.Controls.Add(this.tree);
			this.DoubleBuffered = true;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = StringPool.GetString(1682640);
			((System.ComponentModel.ISupportInitialize)(this.iconPictureBox)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.tree)).EndInit();
			this.ResumeLayout(false);

		}
		private DevComponents.DotNetBar.PanelEx messagePanel;
		private System.Windows.Forms.PictureBox iconPictureBox;
		protected internal ButtonX cancelButton;
		protected internal ButtonX okButton;
		private AdvTree tree;
		private ElementStyle nodeStyle;
		private IContainer components;
	}
}
