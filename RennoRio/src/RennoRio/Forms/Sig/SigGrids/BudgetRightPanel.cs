/*
 * Side panel for a budget grid that offers a period picker and a checkbox bound to a field of the
 * owning form's record. Changing the selected period asks the owning Budget to reload its data,
 * unless the panel has no parent or Detach has cleared the Budget reference. The checkbox writes
 * back to the record on validation. When the Budget is read-only, the checkbox is disabled and
 * bound one-way instead.
 */
namespace RennoRio.Forms.Sig.SigGrids {
	[System.ComponentModel.ToolboxItem (false)]
	public class BudgetRightPanel : System.Windows.Forms.UserControl {
		private Budget budget; 
		private System.ComponentModel.IContainer components; 
		internal DevComponents.DotNetBar.Controls.ComboBoxEx ItemCombo; 
		internal RennoRio._BaseClasses.CheckBoxX FlagCheckBox; 
		public BudgetRightPanel (Budget _budget) { 
			budget = _budget; 
			// This runs first so the controls exist; the DisplayMember and Text it sets are
			// replaced just below.
			InitializeComponent (); 
			BackColor = Globals.FormBackColorValue; 
			ItemCombo.ValueMember = Dialogs2.StringPool.GetString (74378); 
			ItemCombo.DisplayMember = Dialogs2.StringPool.GetString (23616); 
			// The combo is bound to a separate copy of the shared table. Assigning it fires
			// SelectedValueChanged, which the Parent check ignores while the panel is being
			// constructed.
			ItemCombo.DataSource = Globals.CptaExercicesTable.Copy (); 
			RennoRio._Divers.SelectDefaultPeriod (ItemCombo); 
			FlagCheckBox.Text = RennoRio._Divers.Iif_langue (Globals.Langue, Dialogs2.StringPool.GetString (1693376), Dialogs2.StringPool.GetString (1693413), Dialogs2.StringPool.GetString (1693316)); 
			SigForm form = (SigForm)budget.Form; 
			if (budget.ReadOnly) { 
				// DataSourceUpdateMode.Never keeps the disabled checkbox from pushing changes into
				// the record.
				System.Windows.Forms.Binding readOnlyBinding = FlagCheckBox.DataBindings.Add (Dialogs2.StringPool.GetString (1693440), form.DataSource, form.Sig.Letter1 + Dialogs2.StringPool.GetString (1692444), false, System.Windows.Forms.DataSourceUpdateMode.Never); 
				FlagCheckBox.Enabled = false; 
				return; 
			} 
			// OnValidation pushes the checked state into the record column when the checkbox is
			// validated.
			System.Windows.Forms.Binding binding = FlagCheckBox.DataBindings.Add (Dialogs2.StringPool.GetString (1693440), form.DataSource, form.Sig.Letter1 + Dialogs2.StringPool.GetString (1692444), false, System.Windows.Forms.DataSourceUpdateMode.OnValidation); 
		} 
		private void ItemCombo_SelectedValueChanged (object sender, System.EventArgs e) { 
			// Parent is null until the panel is added to a container, so selections made during
			// construction do not trigger a reload.
			if (Parent != null) { 
				if (budget != null) { 
					budget.FillWithData (); 
				} 
			} 
		} 
		/// <summary>
		/// Clears the Budget so that later selection changes do nothing, and unbinds the copied
		/// table from the combo.
		/// </summary>
		internal void Detach () {
			budget = null; 
			ItemCombo.DataSource = null; 
		} 
		protected override void Dispose (bool disposing) { 
			if (disposing && components != null) { 
				components.Dispose (); 
			}
			base.Dispose (disposing); 
		} 
		#region Code généré par le Concepteur Composants		
		private void InitializeComponent () {
			ItemCombo = new DevComponents.DotNetBar.Controls.ComboBoxEx();
			FlagCheckBox = new RennoRio._BaseClasses.CheckBoxX();
			SuspendLayout();
			ItemCombo.DisplayMember = Dialogs2.StringPool.GetString (9748);
			ItemCombo.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			ItemCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			ItemCombo.FormattingEnabled = true;
			ItemCombo.ItemHeight = 14;
			ItemCombo.Location = new System.Drawing.Point(5, 56);
			ItemCombo.Name = Dialogs2.StringPool.GetString (352141);
			ItemCombo.Size = new System.Drawing.Size(100, 20);
			ItemCombo.TabIndex = 0;
			ItemCombo.SelectedValueChanged += new System.EventHandler(ItemCombo_SelectedValueChanged);
			FlagCheckBox.BackgroundStyle.Class = "";
			FlagCheckBox.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			FlagCheckBox.Location = new System.Drawing.Point(5, 103);
			FlagCheckBox.Name = Dialogs2.StringPool.GetString (1693287);
			FlagCheckBox.Size = new System.Drawing.Size(100, 23);
			FlagCheckBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			FlagCheckBox.TabIndex = 1;
			FlagCheckBox.Text = Dialogs2.StringPool.GetString (1693316);
			AutoScaleDimensions = new System.Drawing.SizeF(6.0F, 13.0F);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			Controls.Add(FlagCheckBox);
			Controls.Add(ItemCombo);
			Name = Dialogs2.StringPool.GetString (1693343);
			Size = new System.Drawing.Size(110, 150);
			ResumeLayout(false);
		}	
		#endregion
	} 
}
