/*
 * Edits a code that refers to a record of the module chosen by sigModule, with a label beside the
 * text box showing that record's description. Typed text is looked up when the box is left or
 * Return is pressed. The zoom button instead shows the named record, or opens a search limited by
 * filter when the box is empty. Both paths replace the text with the found code and the label with
 * its description, and the label's text picks the button image. With no module the row is a
 * disabled, empty box.
 */
using DevComponents.AdvTree;
using DevComponents.DotNetBar.Controls;
using MercatorController;
using Globals = RennoRio.Globals;
using RennoRio;
using Sig = RennoRio.Sig;
using RennoRio._BaseClasses;
using TextBoxX = RennoRio._BaseClasses.TextBoxX;
using RennoRio.Forms.Param;
using RennoRio.Forms.Param.ParamClasses;
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace Dialogs2
{
	[ToolboxItem(false)]
	internal class SigParamNode : ParamOptionsBaseNode
	{
		private Sig.SigBase sig;

		private string filter;

		private bool modified;

		private IContainer components;

		private TextBoxX textBox;

		private LabelX label;

		internal override string CurrentValue
		{
			get
			{
				return this.textBox.Text.Trim();
			}
		}

		public SigParamNode() : this(null, Sig._SigEnum._none, "", "", "", "", "", false)
		{
		}

		public SigParamNode(Node treeNode, Sig._SigEnum sigModule, string searchFilter, string id, string caption, string description, string value, bool readOnly) : base(treeNode, id, caption, description, value)
		{
			this.sig = Sig._SigsStatic.SigByModule(sigModule);
			this.filter = searchFilter;
			this.InitializeComponent();
			// Handlers are attached only after this check, so each handler below can use sig
			// without testing it for null.
			if (this.sig == null)
			{
				this.textBox.Enabled = false;
				this.label.Text = "";
				return;
			}
			this.textBox.CharacterCasing = CharacterCasing.Upper;
			this.textBox.ButtonCustom.Visible = true;
			this.textBox.ButtonCustom.Shortcut = (DevComponents.DotNetBar.eShortcut)(Keys.Control | Keys.Enter);
			this.textBox.ButtonCustom.Enabled = _Divers.IsModuleSelnora(StringPool.GetString(115011));
			this.textBox.ButtonCustom.Image = Resources2.zoom;
			this.textBox.ButtonCustomClick += this.TextBox_ButtonCustomClick;
			this.textBox.KeyDown += this.TextBox_KeyDown;
			this.textBox.Leave += this.TextBox_Leave;
			// This is subscribed before label.Text is set below, so the button image already
			// matches the initial description.
			this.label.TextChanged += this.Label_TextChanged;
			this.label.Click += this.label_Click;
			this.textBox.Text = value;
			if (value == "")
			{
				this.label.Text = "";
				return;
			}
			// Stock codes are described through xDesign, and other modules go through
			// xLookUpString with the module name and two column names built from Letter1.
			if (this.sig.Module == Sig._SigEnum.STOCK)
			{
				this.label.Text = xFunctions.xDesign(value);
				return;
			}
			this.label.Text = xFunctions.xLookUpString(this.sig.Module.ToString(), this.sig.Letter1 + StringPool.GetString(716470), value, this.sig.Letter1 + StringPool.GetString(119699));
		}

		private void TextBox_KeyDown(object sender, KeyEventArgs e)
		{
			// Return and Tab leave modified unchanged, and any other key, even one that edits
			// nothing, marks the text for lookup on Leave.
			if (e.KeyCode != Keys.Return)
			{
				if (e.KeyCode != Keys.Tab)
				{
					this.modified = true;
				}
			}
			if (e.KeyCode == Keys.Return)
			{
				// Return runs the lookup at once, and because that clears modified, a Leave that
				// follows does no second search.
				this.TextBox_Leave(sender, null);
			}
		}

		private void TextBox_Leave(object sender, EventArgs e)
		{
			if (this.modified)
			{
				this.modified = false;
				DataRow dataRow = null;
				// Blank text skips the search, so emptying the box also empties the label.
				if (this.textBox.Text.Trim() != "")
				{
					// The handle passed belongs to the control six Parent levels above this node.
					dataRow = this.sig.SearchInSelnoraOrLegacy(this.textBox.Text.Trim(), this.filter, this.Parent.Parent.Parent.Parent.Parent.Parent.Handle);
				}
				if (dataRow == null)
				{
					this.textBox.Text = "";
					this.label.Text = "";
					return;
				}
				this.textBox.Text = dataRow[this.sig.Letter1 + StringPool.GetString(71963)].ToString();
				// For stock with a positive NrGamTyp, the description comes from xDesign on the
				// found code rather than from a column of the row.
				if (this.sig.Module == Sig._SigEnum.STOCK && Globals.NrGamTyp > 0)
				{
					this.label.Text = xFunctions.xDesign(this.textBox.Text);
					return;
				}
				if (this.sig.Module == Sig._SigEnum.STOCK)
				{
					this.label.Text = dataRow[StringPool.GetString(4593)].ToString();
					return;
				}
				this.label.Text = dataRow[this.sig.Letter1 + StringPool.GetString(71985)].ToString();
			}
		}

		private void TextBox_ButtonCustomClick(object sender, EventArgs e)
		{
			// Non-empty text opens the record it names. Only an empty box starts a search, and a
			// null row from that search leaves both controls as they were.
			if (this.textBox.Text.Trim() != "")
			{
				this.sig.Show(this.textBox.Text.Trim());
				return;
			}
			DataRow dataRow = this.sig.Search2(this.filter);
			if (dataRow != null)
			{
				this.textBox.Text = dataRow[this.sig.Letter1 + StringPool.GetString(71963)].ToString();
				if (this.sig.Module == Sig._SigEnum.STOCK && Globals.NrGamTyp > 0)
				{
					this.label.Text = xFunctions.xDesign(this.textBox.Text);
					return;
				}
				if (this.sig.Module == Sig._SigEnum.STOCK)
				{
					this.label.Text = dataRow[StringPool.GetString(4593)].ToString();
					return;
				}
				this.label.Text = dataRow[this.sig.Letter1 + StringPool.GetString(71985)].ToString();
			}
		}

		private void Label_TextChanged(object sender, EventArgs e)
		{
			// An empty label, as after a failed lookup, brings back the zoom image, and any
			// description switches it to the other image.
			if (this.label.Text != "")
			{
				this.textBox.ButtonCustom.Image = Resources2._catch;
				return;
			}
			this.textBox.ButtonCustom.Image = Resources2.zoom;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (this.components != null)
				{
					this.components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		internal override void ApplyChanges()
		{
			this.textBox.Focus();
		}

		private void InitializeComponent()
		{
			this.textBox = new TextBoxX();
			this.label = new LabelX();
			base.SuspendLayout();
			this.textBox.Border.Class = StringPool.GetString(9106);
			this.textBox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.textBox.Location = new System.Drawing.Point(250, 2);
			this.textBox.Name = StringPool.GetString(914271);
			this.textBox.Size = new System.Drawing.Size(88, 20);
			this.textBox.TabIndex = 1;
			this.label.Anchor = (AnchorStyles.Right | AnchorStyles.Left | AnchorStyles.Top);
			this.label.BackgroundStyle.Class = "";
			this.label.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.label.Location = new System.Drawing.Point(344, 2);
			this.label.Name = StringPool.GetString(1470773);
			this.label.Size = new System.Drawing.Size(153, 20);
			this.label.TabIndex = 2;
			this.label.Text = StringPool.GetString(571984);
			this.label.UseMnemonic = false;
			base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			base.Controls.Add(this.label);
			base.Controls.Add(this.textBox);
			base.Name = StringPool.GetString(1471104);
			base.Controls.SetChildIndex(this.textBox, 0);
			base.Controls.SetChildIndex(this.label, 0);
			base.ResumeLayout(false);
		}
	}
}
