/*
 * Shows one editable amount line inside a tree node, with a caption, a unit label, a numeric input
 * and a clear button, and reports its changes to the owning deposits control. Its constructor
 * fills the amount and caption first, then picks the unit, precision and display format either
 * from the deposits control or from the values passed in. Enter, validation and removal each call
 * back into the deposits control so its selection stays current.
 */
#region

using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using RennoRio;
using DevComponents.AdvTree;
using DevComponents.DotNetBar;
using RennoRio.Forms.Gescom.GescomClasses;

#endregion

namespace Dialogs2
{
	[ToolboxItem(false)]
	internal class CashAmountEditor : UserControl
	{
		internal int LineNumber;

		internal int Precision;

		private Node _node0;

		private GescomCashDepositBankRemittingLignesTouch _depositsControl0;

		/// <summary>
		/// Read once when the control is created; both constructor branches and LoadAmount
		/// overwrite it.
		/// </summary>
		internal string CurrencyFormat = Globals.ParamsMap[Devises.Params.OeLbCogescomDevise];

		private IContainer components;

		private RennoRio._BaseClasses.LabelX LblName;

		internal RennoRio._BaseClasses.DoubleInputReadOnlyPro AmountInput;

		internal RennoRio._BaseClasses.LabelX UnitLabel;

		internal ButtonX ClearButton;

		public CashAmountEditor(GescomCashDepositBankRemittingLignesTouch depositsControl0, Node node0, double total, string dbName, int idMoyenReglement, string sqlText, string textNodeMoyenReglement, string sqlTextValue, int decimals, string displayFormat)
		{
			// These must be stored before SetAmount runs, because SetAmount calls RefreshSelection
			// on the deposits control.
			_depositsControl0 = depositsControl0;
			_node0 = node0;

			InitializeComponent();
			SetAmount(total, dbName);
			SetLineLabel(idMoyenReglement, textNodeMoyenReglement);
			UnitLabel.Visible = true;
			// A null sqlText means the deposits control's defaults are used; any other value takes
			// all four formatting values from the arguments, replacing the display format that
			// SetAmount set.
			if (sqlText == null) {
				CurrencyFormat = Globals.ParamsMap[Devises.Params.OeLbCogescomDevise];
				UnitLabel.Text = Globals.ParamsMap[StringPool.GetString(182119)];
				Precision = depositsControl0.lineCount;
				AmountInput.DisplayFormat = depositsControl0.lineCountText;
			} else {
				CurrencyFormat = sqlText;
				UnitLabel.Text = sqlTextValue;
				AmountInput.DisplayFormat = displayFormat;
				Precision = decimals;
			}
			// Narrows the input and shifts it right so the unit label fits at its left; at the
			// designer width of 31 the input becomes 119 wide and starts at x 56.
			AmountInput.Width = AmountInput.Width - (UnitLabel.Width + 10);
			AmountInput.Left = AmountInput.Left + (UnitLabel.Width + 10);
		}

		internal double AmountValue {
			get { return AmountInput.Value; }
		}

		/// <summary>
		/// Every amount change refreshes the deposits control's selection.
		/// </summary>
		internal void SetAmount(double total, string displayFormat)
		{
			AmountInput.DisplayFormat = displayFormat;
			AmountInput.Value = total;

			_depositsControl0.RefreshSelection();
		}
		internal void SetLineLabel(int idMoyenReglement, string textNodeMoyenreglement)
		{
			LineNumber = idMoyenReglement;
			LblName.Text = textNodeMoyenreglement;
			FocusAmount();
		}

		internal void LoadAmount(string currencyFormat, string unitText, int precision, string displayFormat)
		{
			CurrencyFormat = currencyFormat;
			UnitLabel.Text = unitText;
			Precision = precision;
			AmountInput.DisplayFormat = displayFormat;
			FocusAmount();
		}

		private void GjdRemoveControl_ClickRemoveControl(object sender, EventArgs e)
		{
			// Removing the host node takes this editor out of the tree before the totals are
			// refreshed.
			_node0.TreeControl.Nodes.Remove(_node0);
			_depositsControl0.RefreshSelection();
		}

		private void GjdAppliqueKeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == (Keys.Return)) {
				// Enter reapplies the typed amount with the line's own format, then makes sure an
				// empty line exists for the next entry.
				SetAmount(AmountInput.Value, AmountInput.DisplayFormat);
				_depositsControl0.EnsureBlankNode();
			}
		}

		internal void FocusAmount()
		{
			AmountInput.Focus();
		}

		private void GjdApplique_Validated(object sender, EventArgs e)
		{
			_depositsControl0.RefreshSelection();
		}

		private void GjdApplique_ValueChanged(object sender, EventArgs e)
		{
			// Any edit, even one not yet validated, raises the deposits control's flag.
			_depositsControl0.showControls = true;
		}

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
			this.ClearButton = new ButtonX();
			this.LblName = new RennoRio._BaseClasses.LabelX();
			this.AmountInput = new RennoRio._BaseClasses.DoubleInputReadOnlyPro();
			this.UnitLabel = new RennoRio._BaseClasses.LabelX();
			((ISupportInitialize)(this.AmountInput)).BeginInit();
			this.SuspendLayout();
			// 
			// ClearButton
			// 
			this.ClearButton.AccessibleRole = AccessibleRole.PushButton;
			this.ClearButton.Anchor = AnchorStyles.Right;
			this.ClearButton.ColorTable = eButtonColor.OrangeWithBackground;
			this.ClearButton.Image = Resources2.contextmenu_clear;
			this.ClearButton.Location = new System.Drawing.Point(201, 15);
			this.ClearButton.Name = StringPool.GetString(587650);
			this.ClearButton.Size = new System.Drawing.Size(30, 30);
			this.ClearButton.Style = eDotNetBarStyle.StyleManagerControlled;
			this.ClearButton.TabIndex = 1;
			this.ClearButton.Click += GjdRemoveControl_ClickRemoveControl;
			// 
			// LblName
			// 
			this.LblName.BackgroundStyle.Class = "";
			this.LblName.BackgroundStyle.CornerType = eCornerType.Square;
			this.LblName.Location = new System.Drawing.Point(13, 6);
			this.LblName.Name = StringPool.GetString(587669);
			this.LblName.Size = new System.Drawing.Size(174, 23);
			this.LblName.TabIndex = 2;
			this.LblName.Text = StringPool.GetString(587669);
			// 
			// AmountInput
			// 
			this.AmountInput.Border.Class = StringPool.GetString(9106);
			this.AmountInput.Border.CornerType = eCornerType.Square;
			this.AmountInput.Location = new System.Drawing.Point(15, 29);
			this.AmountInput.Name = StringPool.GetString(587686);
			this.AmountInput.Size = new System.Drawing.Size(160, 20);
			this.AmountInput.TabIndex = 3;
			this.AmountInput.TextAlign = HorizontalAlignment.Right;
			this.AmountInput.ValueChanged += GjdApplique_ValueChanged;
			this.AmountInput.KeyDown += GjdAppliqueKeyDown;
			this.AmountInput.Validated += GjdApplique_Validated;
			// 
			// UnitLabel
			// 
			this.UnitLabel.BackgroundStyle.Class = "";
			this.UnitLabel.BackgroundStyle.CornerType = eCornerType.Square;
			this.UnitLabel.Location = new System.Drawing.Point(13, 29);
			this.UnitLabel.Name = StringPool.GetString(587721);
			this.UnitLabel.Size = new System.Drawing.Size(31, 20);
			this.UnitLabel.TabIndex = 4;
			this.UnitLabel.Text = StringPool.GetString(361432);
			this.UnitLabel.Visible = false;
			// 
			// CashAmountEditor
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.UnitLabel);
			this.Controls.Add(this.AmountInput);
			this.Controls.Add(this.LblName);
			this.Controls.Add(this.ClearButton);
			this.Name = StringPool.GetString(587738);
			this.Size = new System.Drawing.Size(240, 58);
			((ISupportInitialize)(this.AmountInput)).EndInit();
			this.ResumeLayout(false);
		}
	}
}
