/*
 * Nested helper types for the declaration form: plain holders for base, tax and total amounts,
 * tree nodes that tie an entry to a DataRow or carry a child entry's code, id, amount and
 * description, a small fixed-size button tagged with index, code and id, and a numeric editor for
 * one row amount. The editor keeps a user amount in one row column and compares it with a
 * reference amount in another. A DBNull user amount shows as hidden. A value equal to the
 * reference drops back to hidden. Each change ends by calling the owner's callback.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;
using RennoRio._BaseClasses;

namespace RennoRio.Forms.Accounting
{
	public partial class AccoutingTvaDeclForm : BaseForm, Dialogs2.IPreviousFiduString
	{
		internal class TvaAmounts
		{
			internal double Base;

			internal double Tva;

			internal double Total;

			public TvaAmounts(double baseAmount, double tvaAmount, double totalAmount)
			{
				this.Base = baseAmount;
				this.Tva = tvaAmount;
				this.Total = totalAmount;
			}
		}

		internal class DeclarationRowNode : DevComponents.AdvTree.Node
		{
			internal DataRow Row;

			internal string Label;

			public DeclarationRowNode(DataRow row)
			{
				this.Row = row;
				// The node is written into a column of its own row, so the row and the node each
				// point at the other; the row's table must have that column.
				row[Dialogs2.StringPool.GetString(991496)] = this;
			}
		}

		internal class ChildEntryNode : DevComponents.AdvTree.Node
		{
			internal string Code;

			internal long Id;

			internal double Amount;

			internal string Description;

			public ChildEntryNode(string code, long id, double amount, string description)
			{
				this.Code = code;
				this.Id = id;
				this.Amount = amount;
				this.Description = description;
			}
		}

		private class ActionButton : DevComponents.DotNetBar.ButtonX
		{
			internal int Index;

			internal string Code;

			internal long Id;

			public ActionButton(int index, string code, long id)
			{
				this.Index = index;
				this.Code = code;
				this.Id = id;
				this.AccessibleRole = AccessibleRole.PushButton;
				this.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
				this.Image = Dialogs2.Resources2._catch;
				this.Location = new Point(1074, 464);
				base.Size = new Size(30, 18);
				this.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			}
		}

		internal class AmountEditorCell : RennoRio._BaseClasses.DoubleInputReadOnlyPro
		{
			private DataRow row;

			private RennoRio.Delegates.GenericDelegateVoidNoParam onChanged;

			public AmountEditorCell(DataRow row, string amountFormat, RennoRio.Delegates.GenericDelegateVoidNoParam onChanged)
			{
				base.Border.Class = Dialogs2.StringPool.GetString(9106);
				base.Border.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
				base.ButtonCustom.Visible = true;
				base.ButtonCustom.Shortcut = (DevComponents.DotNetBar.eShortcut)131085;
				base.ButtonCustom.Image = Dialogs2.Resources2.tinyclose;
				base.DisplayFormat = amountFormat;
				base.Size = new Size(148, 20);
				base.TextAlign = HorizontalAlignment.Right;
				this.row = row;
				this.onChanged = onChanged;
				// The handler is attached before HideValue is set, so a change event raised by
				// that assignment already reaches it.
				base.HideValueChanged += new RennoRio._BaseClasses.DoubleInputReadOnlyPro.HideValueChangedEventHandler(this.HandleHideValueChanged);
				// Starts hidden when the row has no user amount, and loads Value only when one is
				// present.
				base.HideValue = row[Dialogs2.StringPool.GetString(1301905)] == (object)DBNull.Value;
				if (row[Dialogs2.StringPool.GetString(1301905)] != (object)DBNull.Value)
				{
					base.Value = Convert.ToDouble(row[Dialogs2.StringPool.GetString(1301905)]);
				}
				this.BackColor = Color.White;
			}

			protected override void Dispose(bool disposing)
			{
				base.Dispose(disposing);
				base.HideValueChanged -= new RennoRio._BaseClasses.DoubleInputReadOnlyPro.HideValueChangedEventHandler(this.HandleHideValueChanged);
			}

			private void HandleHideValueChanged(object sender, RennoRio._BaseClasses.DoubleInputReadOnlyPro.HideValueChangedEventArgs e)
			{
				base.ButtonCustom.Enabled = !e.Hidden;
				base.ReadOnly = e.Hidden;
				if (e.Hidden)
				{
					// Hiding zeroes the shown value and clears the user amount in the row, so the
					// row falls back to the reference amount.
					base.Value = 0.0;
					MercatorApi.Api.SmartReplace(this.row, Dialogs2.StringPool.GetString(1301905), DBNull.Value);
				}
			}

			protected override void OnEnter(EventArgs e)
			{
				base.OnEnter(e);
				if (this.HideValue)
				{
					base.HideValue = false;
					base.Value = Convert.ToDouble(this.row[Dialogs2.StringPool.GetString(60299)]);
				}
			}

			protected override void OnKeyDown(KeyEventArgs e)
			{
				base.OnKeyDown(e);
				if (e.KeyCode == Keys.Return)
				{
					bool flag = base.Parent.Focus();
				}
			}

			protected override void OnValidated(EventArgs e)
			{
				base.OnValidated(e);
				if (this.HideValue)
				{
					return;
				}
				// Both sides are rounded to Globals.DEC_DEV_C decimals before comparing; with 2
				// decimals, 10.004 against 10.001 gives 10.00 on both sides, so the edit counts as
				// no change and the cell is hidden again.
				if (Math.Round(Convert.ToDouble(this.row[Dialogs2.StringPool.GetString(60299)]), Globals.DEC_DEV_C) == Math.Round(base.Value, Globals.DEC_DEV_C))
				{
					this.HideValue = true;
				}
				else
				{
					this.row[Dialogs2.StringPool.GetString(1301905)] = base.Value;
				}
				// Runs whether the edit was dropped or stored, so the owner can recompute after
				// either outcome.
				this.onChanged();
			}

			protected override void OnButtonCustomClick(EventArgs e)
			{
				base.OnButtonCustomClick(e);
				// The custom button clears the user amount, moves focus to the parent and runs the
				// callback through Invoke.
				this.HideValue = true;
				bool flag = base.Parent.Focus();
				object result = base.Invoke(this.onChanged);
			}
		}
	}
}
