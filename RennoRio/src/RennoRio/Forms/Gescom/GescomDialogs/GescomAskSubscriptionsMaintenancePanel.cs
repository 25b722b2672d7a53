/*
 * Extends the subscription generation panel with a toggled decimal value, a dependent flag, an
 * option flag and a toggled whole-number value. InitializeComponent builds these controls, leaves
 * each toggled input disabled, and wires the two toggles to handlers that enable their inputs.
 * LoadVatTypes runs the base load first and then overrides its period setup, seeds both numeric
 * inputs with 1 and makes all four period pickers clearable.
 */
namespace RennoRio.Forms.Gescom.GescomDialogs
{
	/// <summary>
	/// Subclass of the generation panel that adds value, dependent, option and integer choices and
	/// makes both period pairs optional and clearable.
	/// </summary>
	[System.ComponentModel.ToolboxItem(false)]
	public class GescomAskSubscriptionsMaintenancePanel : GescomAskSubscriptionsGenerationPanel
	{
		System.ComponentModel.IContainer components;
		internal RennoRio._BaseClasses.BindableCheckBox ValueToggleCheckBox;
		internal RennoRio._BaseClasses.DoubleInputReadOnlyPro DoubleValueInput;
		internal RennoRio._BaseClasses.BindableCheckBox DependentCheckBox;
		internal RennoRio._BaseClasses.BindableCheckBox IntegerToggleCheckBox;
		internal RennoRio._BaseClasses.BindableCheckBox OptionCheckBox;
		internal RennoRio._BaseClasses.IntegerInputReadOnlyPro IntegerValueInput;
		
		public GescomAskSubscriptionsMaintenancePanel()
		{
			this.InitializeComponent();
		}
		
		/// <summary>
		/// The base call must come first, since every assignment below overwrites state the base
		/// load may have set; reversing the order would let the base undo them.
		/// </summary>
		internal override void LoadVatTypes(RennoRio.Engine.Gescom.Billing.TypeVAEnum operationType)
		{
			base.LoadVatTypes(operationType);
			// Forces the second period pair on, since this panel relies on both pairs regardless
			// of what the base load decided.
			this.showPeriods2 = true;
			this.monthPeriod2.Visible = true;
			this.DoubleValueInput.Value = 1;
			// An increment of zero turns off stepping, so the value can only be typed in.
			this.DoubleValueInput.Increment = 0;
			this.DoubleValueInput.DisplayFormat = StringTable.StringPool.GetString(700095);
			this.IntegerValueInput.Value = 1;
			// The four pickers get the same label, clear button and extra width, and
			// AllowNullValue lets a cleared picker hold no period.
			this.monthPeriod1.Text = StringTable.StringPool.GetString(10948);
			this.monthPeriod1.ButtonClear.Visible = true;
			// Widens each period picker by 16 pixels to fit the clear button shown just before.
			this.monthPeriod1.Width = this.monthPeriod1.Width + 16;
			this.monthPeriod1.AllowNullValue = true;
			this.weekPeriod1.Text = StringTable.StringPool.GetString(10948);
			this.weekPeriod1.ButtonClear.Visible = true;
			this.weekPeriod1.Width = this.weekPeriod1.Width + 16;
			this.weekPeriod1.AllowNullValue = true;
			this.monthPeriod2.Text = StringTable.StringPool.GetString(10948);
			this.monthPeriod2.ButtonClear.Visible = true;
			this.monthPeriod2.Width = this.monthPeriod2.Width + 16;
			this.monthPeriod2.AllowNullValue = true;
			this.weekPeriod2.Text = StringTable.StringPool.GetString(10948);
			this.weekPeriod2.ButtonClear.Visible = true;
			this.weekPeriod2.Width = this.weekPeriod2.Width + 16;
			this.weekPeriod2.AllowNullValue = true;
		}
		
		private void ValueToggleCheckBox_CheckedChangedEx(object sender, DevComponents.DotNetBar.Controls.CheckBoxXChangeEventArgs e)
		{
			// The dependent box follows the value toggle, and it is unchecked when disabled so
			// that it never stays checked while unavailable.
			this.DoubleValueInput.Enabled = e.NewChecked.Checked;
			this.DependentCheckBox.Enabled = e.NewChecked.Checked;
			// Example: unchecking the toggle while the dependent box is checked disables both
			// inputs and clears the box; checking the toggle again re-enables it but leaves it
			// unchecked.
			if (!this.DependentCheckBox.Enabled)
			{
				if (this.DependentCheckBox.Checked)
				{
					this.DependentCheckBox.Checked = false;
				}
			}
		}
		
		private void IntegerToggleCheckBox_CheckedChangedEx(object sender, DevComponents.DotNetBar.Controls.CheckBoxXChangeEventArgs e)
		{
			// The integer input is usable only while its toggle is checked, and starts disabled to
			// match.
			this.IntegerValueInput.Enabled = e.NewChecked.Checked;
		}
		
		/// <summary>
		/// Releases the components container only on explicit disposal, then lets the base dispose
		/// the rest.
		/// </summary>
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
		
		/// <summary>
		/// Both numeric inputs and the dependent box start disabled, matching the unchecked
		/// toggles. Each SetChildIndex(…, 0) moves its control to the front, so the last one called
		/// ends up frontmost.
		/// </summary>
		private void InitializeComponent()
		{
			this.ValueToggleCheckBox = new RennoRio._BaseClasses.BindableCheckBox();
			this.DoubleValueInput = new RennoRio._BaseClasses.DoubleInputReadOnlyPro();
			this.DependentCheckBox = new RennoRio._BaseClasses.BindableCheckBox();
			this.OptionCheckBox = new RennoRio._BaseClasses.BindableCheckBox();
			this.IntegerToggleCheckBox = new RennoRio._BaseClasses.BindableCheckBox();
			this.IntegerValueInput = new RennoRio._BaseClasses.IntegerInputReadOnlyPro();
			((System.ComponentModel.ISupportInitialize)(this.DoubleValueInput)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.IntegerValueInput)).BeginInit();
			this.SuspendLayout();
			//ValueToggleCheckBox
			//
			this.ValueToggleCheckBox.BackgroundStyle.Class = "";
			this.ValueToggleCheckBox.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.ValueToggleCheckBox.Location = new System.Drawing.Point(27, 111);
			this.ValueToggleCheckBox.Name = StringTable.StringPool.GetString(700114);
			this.ValueToggleCheckBox.Size = new System.Drawing.Size(96, 23);
			this.ValueToggleCheckBox.Style = ((DevComponents.DotNetBar.eDotNetBarStyle)(8));
			this.ValueToggleCheckBox.TabIndex = 7;
			this.ValueToggleCheckBox.Text = StringTable.StringPool.GetString(700155);
			this.ValueToggleCheckBox.TextE = StringTable.StringPool.GetString(700182);
			this.ValueToggleCheckBox.TextN = StringTable.StringPool.GetString(700209);
			this.ValueToggleCheckBox.CheckedChangedEx += new DevComponents.DotNetBar.Controls.CheckBoxXChangeEventHandler(this.ValueToggleCheckBox_CheckedChangedEx);
			//
			//DoubleValueInput
			//
			this.DoubleValueInput.Border.Class = StringTable.StringPool.GetString(9106);
			this.DoubleValueInput.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.DoubleValueInput.Enabled = false;
			this.DoubleValueInput.Location = new System.Drawing.Point(126, 114);
			this.DoubleValueInput.Name = StringTable.StringPool.GetString(700242);
			this.DoubleValueInput.Size = new System.Drawing.Size(72, 20);
			this.DoubleValueInput.TabIndex = 8;
			this.DoubleValueInput.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			//
			//DependentCheckBox
			//
			this.DependentCheckBox.BackgroundStyle.Class = "";
			this.DependentCheckBox.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.DependentCheckBox.Enabled = false;
			this.DependentCheckBox.Location = new System.Drawing.Point(216, 114);
			this.DependentCheckBox.Name = StringTable.StringPool.GetString(700275);
			this.DependentCheckBox.Size = new System.Drawing.Size(127, 23);
			this.DependentCheckBox.Style = ((DevComponents.DotNetBar.eDotNetBarStyle)(8));
			this.DependentCheckBox.TabIndex = 9;
			this.DependentCheckBox.Text = StringTable.StringPool.GetString(700312);
			this.DependentCheckBox.TextE = StringTable.StringPool.GetString(700355);
			this.DependentCheckBox.TextN = StringTable.StringPool.GetString(700378);
			//
			//OptionCheckBox
			//
			this.OptionCheckBox.BackgroundStyle.Class = "";
			this.OptionCheckBox.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.OptionCheckBox.Location = new System.Drawing.Point(27, 140);
			this.OptionCheckBox.Name = StringTable.StringPool.GetString(700411);
			this.OptionCheckBox.Size = new System.Drawing.Size(202, 23);
			this.OptionCheckBox.Style = ((DevComponents.DotNetBar.eDotNetBarStyle)(8));
			this.OptionCheckBox.TabIndex = 10;
			this.OptionCheckBox.Text = StringTable.StringPool.GetString(700464);
			this.OptionCheckBox.TextE = StringTable.StringPool.GetString(700511);
			this.OptionCheckBox.TextN = StringTable.StringPool.GetString(700550);
			//
			//IntegerToggleCheckBox
			//
			this.IntegerToggleCheckBox.BackgroundStyle.Class = "";
			this.IntegerToggleCheckBox.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.IntegerToggleCheckBox.Location = new System.Drawing.Point(27, 169);
			this.IntegerToggleCheckBox.Name = StringTable.StringPool.GetString(700611);
			this.IntegerToggleCheckBox.Size = new System.Drawing.Size(96, 23);
			this.IntegerToggleCheckBox.Style = ((DevComponents.DotNetBar.eDotNetBarStyle)(8));
			this.IntegerToggleCheckBox.TabIndex = 11;
			this.IntegerToggleCheckBox.Text = StringTable.StringPool.GetString(700638);
			this.IntegerToggleCheckBox.TextE = StringTable.StringPool.GetString(700659);
			this.IntegerToggleCheckBox.TextN = StringTable.StringPool.GetString(700670);
			this.IntegerToggleCheckBox.CheckedChangedEx += new DevComponents.DotNetBar.Controls.CheckBoxXChangeEventHandler(this.IntegerToggleCheckBox_CheckedChangedEx);
			//
			//IntegerValueInput
			//
			this.IntegerValueInput.Border.Class = StringTable.StringPool.GetString(9106);
			this.IntegerValueInput.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.IntegerValueInput.Enabled = false;
			this.IntegerValueInput.Location = new System.Drawing.Point(126, 172);
			this.IntegerValueInput.Name = StringTable.StringPool.GetString(700689);
			this.IntegerValueInput.Size = new System.Drawing.Size(72, 20);
			this.IntegerValueInput.TabIndex = 12;
			this.IntegerValueInput.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			//
			//GescomAskSubscriptionsMaintenancePanel
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.IntegerToggleCheckBox);
			this.Controls.Add(this.OptionCheckBox);
			this.Controls.Add(this.DependentCheckBox);
			this.Controls.Add(this.ValueToggleCheckBox);
			this.Controls.Add(this.DoubleValueInput);
			this.Controls.Add(this.IntegerValueInput);
			this.Name = StringTable.StringPool.GetString(700728);
			this.Size = new System.Drawing.Size(369, 204);
			this.Controls.SetChildIndex(this.IntegerValueInput, 0);
			this.Controls.SetChildIndex(this.DoubleValueInput, 0);
			this.Controls.SetChildIndex(this.ValueToggleCheckBox, 0);
			this.Controls.SetChildIndex(this.DependentCheckBox, 0);
			this.Controls.SetChildIndex(this.OptionCheckBox, 0);
			this.Controls.SetChildIndex(this.IntegerToggleCheckBox, 0);
			((System.ComponentModel.ISupportInitialize)(this.DoubleValueInput)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.IntegerValueInput)).EndInit();
			this.ResumeLayout(false);
		}
	}
}
