/*
 * Hosts a bounded up-down integer editor as one row of a parameter tree, and CurrentValue reads
 * the editor directly. The constructor parses the stored text, applies the bounds and readOnly,
 * and ApplyChanges only moves focus to the editor.
 */
using DevComponents.AdvTree;
using DevComponents.Editors;
using MercatorApi;
using MercatorController;
using RennoRio._BaseClasses;
using RennoRio.Forms;
using RennoRio.Forms.Param;
using RennoRio.Forms.Param.ParamClasses;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace Dialogs2
{
	[ToolboxItem(false)]
	internal class IntegerParamNode : ParamOptionsBaseNode
	{
		private IContainer components;

		private IntegerInput integerInput;

		internal override string CurrentValue
		{
			get
			{
				// When valueKind is empty, zero counts as unset: a stored empty string loads as 0
				// and is written back as an empty string, while 7 still returns "7".
				if (this.valueKind == "")
				{
					if (this.integerInput.Value == 0)
					{
						return "";
					}
				}
				return this.integerInput.Value.ToString();
			}
		}

		public IntegerParamNode() : this(null, "", "", "", 0, 0, StringPool.GetString(4747), false)
		{
		}

		public IntegerParamNode(Node treeNode, string id, string caption, string description, int minValue, int maxValue, string value, bool readOnly) : base(treeNode, id, caption, description, value)
		{
			this.InitializeComponent();
			this.integerInput.Enabled = !readOnly;
			// Text that does not parse, such as an empty string, leaves num at 0, so the row
			// starts at zero, or at the nearer bound when zero lies outside them.
			int num = 0;
			bool flag = int.TryParse(value, out num);
			// The bounds are set before the value, so a stored "500" with a maximum of 100 starts
			// at 100.
			this.integerInput.MinValue = minValue;
			this.integerInput.MaxValue = maxValue;
			this.integerInput.Value = num;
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
			// Nothing is copied here, since CurrentValue reads the control each time it is asked.
			this.integerInput.Focus();
		}

		/// <summary>
		/// The editor sits at x 250, like the editors of the other node types, so every row's
		/// editor shares one column.
		/// </summary>
		private void InitializeComponent()
		{
			this.integerInput = new IntegerInput();
			((ISupportInitialize)this.integerInput).BeginInit();
			base.SuspendLayout();
			this.integerInput.BackgroundStyle.Class = StringPool.GetString(9244);
			this.integerInput.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.integerInput.ButtonFreeText.Shortcut = DevComponents.DotNetBar.eShortcut.F2;
			this.integerInput.Location = new System.Drawing.Point(250, 2);
			this.integerInput.Name = StringPool.GetString(1470981);
			this.integerInput.ShowUpDown = true;
			this.integerInput.Size = new System.Drawing.Size(88, 20);
			this.integerInput.TabIndex = 1;
			base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			base.Controls.Add(this.integerInput);
			base.Name = StringPool.GetString(1471006);
			base.Controls.SetChildIndex(this.integerInput, 0);
			((ISupportInitialize)this.integerInput).EndInit();
			base.ResumeLayout(false);
		}
	}
}
