/*
 * Shows a yes/no parameter as an on/off switch in a parameter tree row, and CurrentValue reports
 * it as one of two pooled strings. The constructor accepts either the pooled string used for on or
 * the localized on text, then sets valueKind from the result. For two particular ids it links the
 * switch to a sibling row. Turning the Dependent row on forces the Required row on, and turning
 * the Required row off forces the Dependent row off, so Dependent on always implies Required on.
 */
using DevComponents.AdvTree;
using DevComponents.DotNetBar.Controls;
using MercatorApi;
using MercatorController;
using Globals = RennoRio.Globals;
using RennoRio;
using RennoRio._BaseClasses;
using RennoRio.Forms;
using RennoRio.Forms.Param;
using RennoRio.Forms.Param.ParamClasses;
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace Dialogs2
{
	[ToolboxItem(false)]
	internal class SwitchParamNode : ParamOptionsBaseNode
	{
		private IContainer components;

		private SwitchButton switchButton;

		internal override string CurrentValue
		{
			get
			{
				if (!this.switchButton.Value)
				{
					return StringPool.GetString(10951);
				}
				return StringPool.GetString(1878);
			}
		}

		public SwitchParamNode() : this(null, "", "", "", StringPool.GetString(10951), false)
		{
		}

		public SwitchParamNode(Node treeNode, string id, string caption, string description, string value, bool readOnly) : base(treeNode, id, caption, description, value)
		{
			this.InitializeComponent();
			this.switchButton.Enabled = !readOnly;
			this.switchButton.OnText = Api.Iif_langue(Globals.Langue, 2);
			this.switchButton.OffText = Api.Iif_langue(Globals.Langue, 3);
			SwitchButton button = this.switchButton;
			string text = value.ToUpper();
			bool isOn;
			// Both comparisons upper-case the stored value, and the second also upper-cases the
			// localized text, so case does not matter. Anything matching neither, including an
			// empty string, loads as off.
			if (!(text == StringPool.GetString(1878)))
			{
				isOn = (value.ToUpper() == Api.Iif_langue(Globals.Langue, 2).ToUpper());
			}
			else
			{
				isOn = true;
			}
			button.Value = isOn;
			// valueKind records the loaded state in the same two pooled strings that CurrentValue
			// returns.
			this.valueKind = (this.switchButton.Value ? StringPool.GetString(1878) : StringPool.GetString(10951));
			if (id == StringPool.GetString(153831))
			{
				this.switchButton.ValueChanged += this.DependentSwitch_ValueChanged;
			}
			else
			{
				if (id == StringPool.GetString(153810))
				{
					this.switchButton.ValueChanged += this.RequiredSwitch_ValueChanged;
				}
			}
		}

		private void DependentSwitch_ValueChanged(object sender, EventArgs e)
		{
			if (this.switchButton.Value)
			{
				// Only rows under the same parent node are scanned, and the scan stops at the
				// first switch row whose itemId is the Required id.
				IEnumerator enumerator = this.node.Parent.Nodes.GetEnumerator();
				try
				{
					while (enumerator.MoveNext())
					{
						Node node = (Node)enumerator.Current;
						if (node.HostedControl is SwitchParamNode)
						{
							SwitchParamNode switchParamNode = (SwitchParamNode)node.HostedControl;
							if (switchParamNode.itemId == StringPool.GetString(153810))
							{
								if (switchParamNode.switchButton.Value)
								{
									break;
								}
								// If this assignment raises that row's ValueChanged, its handler
								// only reacts to turning off, so the change does not bounce back
								// here.
								switchParamNode.switchButton.Value = true;
								break;
							}
						}
					}
				}
				finally
				{
					// The enumerator is disposed when it implements IDisposable, whether the loop
					// breaks early or runs to the end.
					IDisposable disposable = enumerator as IDisposable;
					if (disposable != null)
					{
						disposable.Dispose();
					}
				}
			}
		}

		private void RequiredSwitch_ValueChanged(object sender, EventArgs e)
		{
			// Mirror of DependentSwitch_ValueChanged: only turning this switch off matters, and it
			// forces the Dependent row off.
			if (!this.switchButton.Value)
			{
				IEnumerator enumerator = this.node.Parent.Nodes.GetEnumerator();
				try
				{
					while (enumerator.MoveNext())
					{
						Node node = (Node)enumerator.Current;
						if (node.HostedControl is SwitchParamNode)
						{
							SwitchParamNode switchParamNode = (SwitchParamNode)node.HostedControl;
							if (switchParamNode.itemId == StringPool.GetString(153831))
							{
								if (!switchParamNode.switchButton.Value)
								{
									break;
								}
								// The Dependent row's own handler only acts on turning on, so this
								// assignment cannot start a loop between the two rows.
								switchParamNode.switchButton.Value = false;
								break;
							}
						}
					}
				}
				finally
				{
					IDisposable disposable = enumerator as IDisposable;
					if (disposable != null)
					{
						disposable.Dispose();
					}
				}
			}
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
			// Nothing is stored here, since CurrentValue reads switchButton.Value directly.
			this.switchButton.Focus();
		}

		private void InitializeComponent()
		{
			this.switchButton = new SwitchButton();
			base.SuspendLayout();
			this.switchButton.BackgroundStyle.Class = "";
			this.switchButton.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.switchButton.Location = new System.Drawing.Point(250, 2);
			this.switchButton.Name = StringPool.GetString(841200);
			this.switchButton.Size = new System.Drawing.Size(66, 20);
			this.switchButton.Style = DevComponents.DotNetBar.eDotNetBarStyle.Metro;
			this.switchButton.TabIndex = 1;
			base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			base.Controls.Add(this.switchButton);
			base.Name = StringPool.GetString(1471059);
			base.Controls.SetChildIndex(this.switchButton, 0);
			base.ResumeLayout(false);
		}
	}
}
