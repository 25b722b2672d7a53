/*
 * Builds the form's layout, a bottom-docked bar holding an amount field and four action buttons
 * above a filling grid area, and wires its click, load, resize and closing handlers.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using RennoRio.GridPro;
using RennoRio.Interfaces;
using RennoRio._BaseClasses;

namespace RennoRio.Forms.Accounting
{
	/// <summary>
	/// Interfaccia di immissione/modifica di una domiciliazione
	/// </summary>
	public partial class AccountingBankDomForm : _BaseClasses.BaseForm, IPrintableForm, IStandardPrintableForm
	{
		/// <summary>
		/// The grid is added before the bar, so the bar docks to the bottom first and the grid
		/// fills the remaining 473 − 58 = 415 pixels.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager b = new System.ComponentModel.ComponentResourceManager(typeof(AccountingBankDomForm));
			blueButton = new RennoRio.BoutonsPro.BleuPro();
			amountLabel = new RennoRio._BaseClasses.TransparentLabel();
			amountInput = new RennoRio._BaseClasses.DoubleInputReadOnlyPro();
			actionButtonFour = new RennoRio.BoutonsPro.ButtonXPro();
			saveButton = new RennoRio.BoutonsPro.ButtonXPro();
			actionButtonTwo = new RennoRio.BoutonsPro.ButtonXPro();
			actionButtonThree = new RennoRio.BoutonsPro.ButtonXPro();
			detailGrids = new RennoRio.GridPro.MasterDetailsGrids();
			blueButton.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)amountInput).BeginInit();
			this.SuspendLayout();
			blueButton.Controls.Add(amountLabel);
			blueButton.Controls.Add(amountInput);
			blueButton.Controls.Add(actionButtonFour);
			blueButton.Controls.Add(saveButton);
			blueButton.Controls.Add(actionButtonTwo);
			blueButton.Controls.Add(actionButtonThree);
			blueButton.Dock = System.Windows.Forms.DockStyle.Bottom;
			blueButton.Location = new System.Drawing.Point(0, 415);
			blueButton.MaximumSize = new System.Drawing.Size(0, 0);
			blueButton.MinimumSize = new System.Drawing.Size(0, 0);
			blueButton.Name = StringTable.StringPool.GetString(352758);
			blueButton.PrefUserName = null;
			blueButton.Size = new System.Drawing.Size(1074, 58);
			blueButton.TabIndex = 2;
			amountLabel.ForeColor = System.Drawing.Color.White;
			amountLabel.Location = new System.Drawing.Point(195, 7);
			amountLabel.Name = StringTable.StringPool.GetString(731282);
			amountLabel.Size = new System.Drawing.Size(51, 13);
			amountLabel.TabIndex = 6;
			amountLabel.TabStop = false;
			amountLabel.Text = StringTable.StringPool.GetString(847211);
			amountInput.Border.Class = StringTable.StringPool.GetString(9106);
			amountInput.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			amountInput.Location = new System.Drawing.Point(162, 26);
			amountInput.Name = StringTable.StringPool.GetString(140156);
			amountInput.Size = new System.Drawing.Size(100, 20);
			amountInput.TabIndex = 4;
			amountInput.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			actionButtonFour.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			actionButtonFour.Font = new Font(StringTable.StringPool.GetString(21598), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			actionButtonFour.Image = StringTable.Resources2.magic32;
			actionButtonFour.Location = new System.Drawing.Point(402, 5);
			actionButtonFour.Name = StringTable.StringPool.GetString(1054500);
			actionButtonFour.Size = new System.Drawing.Size(120, 48);
			actionButtonFour.SubItemsExpandWidth = 16;
			actionButtonFour.TabIndex = 1;
			actionButtonFour.Text = StringTable.StringPool.GetString(913545);
			actionButtonFour.TextE = StringTable.StringPool.GetString(913509);
			actionButtonFour.TextN = StringTable.StringPool.GetString(913526);
			actionButtonFour.Click += GenerateClick;
			saveButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			saveButton.Font = new Font(StringTable.StringPool.GetString(21598), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			saveButton.Image = StringTable.Resources2.saveclose32;
			saveButton.Location = new System.Drawing.Point(827, 5);
			saveButton.Name = StringTable.StringPool.GetString(352775);
			saveButton.Size = new System.Drawing.Size(120, 48);
			saveButton.SubItemsExpandWidth = 16;
			saveButton.TabIndex = 3;
			saveButton.Text = StringTable.StringPool.GetString(352808);
			saveButton.TextE = StringTable.StringPool.GetString(352831);
			saveButton.TextN = StringTable.StringPool.GetString(352840);
			saveButton.Click += OnSaveButtonClick;
			actionButtonTwo.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			actionButtonTwo.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			actionButtonTwo.Font = new Font(StringTable.StringPool.GetString(21598), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			actionButtonTwo.Image = StringTable.Resources2.cancelclose32;
			actionButtonTwo.Location = new System.Drawing.Point(693, 5);
			actionButtonTwo.Name = StringTable.StringPool.GetString(352855);
			actionButtonTwo.Size = new System.Drawing.Size(120, 48);
			actionButtonTwo.SubItemsExpandWidth = 16;
			actionButtonTwo.TabIndex = 2;
			actionButtonTwo.Text = StringTable.StringPool.GetString(8831);
			actionButtonTwo.TextE = StringTable.StringPool.GetString(22144);
			actionButtonTwo.TextN = StringTable.StringPool.GetString(352888);
			actionButtonTwo.Click += OnCloseButtonClick;
			actionButtonThree.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			actionButtonThree.Font = new Font(StringTable.StringPool.GetString(21598), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			actionButtonThree.Image = StringTable.Resources2.wadd32;
			actionButtonThree.Location = new System.Drawing.Point(12, 5);
			actionButtonThree.Name = StringTable.StringPool.GetString(352907);
			actionButtonThree.Size = new System.Drawing.Size(120, 48);
			actionButtonThree.SubItemsExpandWidth = 16;
			actionButtonThree.TabIndex = 0;
			actionButtonThree.Text = StringTable.StringPool.GetString(353153);
			actionButtonThree.TextE = StringTable.StringPool.GetString(352971);
			actionButtonThree.TextN = StringTable.StringPool.GetString(352988);
			actionButtonThree.Click += OnItemDialogClick;
			detailGrids.DataRelation = null;
			detailGrids.Dock = System.Windows.Forms.DockStyle.Fill;
			detailGrids.Location = new System.Drawing.Point(0, 0);
			detailGrids.Name = StringTable.StringPool.GetString(1071903);
			detailGrids.Orientation = System.Windows.Forms.Orientation.Horizontal;
			detailGrids.Size = new System.Drawing.Size(1074, 415);
			detailGrids.TabIndex = 4;
			((System.Windows.Forms.ContainerControl)this).AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			((System.Windows.Forms.ContainerControl)this).AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			((System.Windows.Forms.Form)this).ClientSize = new System.Drawing.Size(1074, 473);
			this.Controls.Add(detailGrids);
			this.Controls.Add(blueButton);
			base.Icon = (System.Drawing.Icon)b.GetObject(StringTable.StringPool.GetString(9451));
			this.Name = StringTable.StringPool.GetString(1071940);
			this.Text = StringTable.StringPool.GetString(555998);
			this.FormClosing += new FormClosingEventHandler(OnFormClosing);
			this.Load += new System.EventHandler(BuildGridColumns);
			this.Resize += new System.EventHandler(OnFormResizeLayoutButtons);
			blueButton.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)amountInput).EndInit();
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Argomenti di <see cref="BeforeGenerateEventHandler"/>
		/// </summary>
		public class BeforeGenerateEventArgs : EventArgs
		{
			public bool CancelGenerate;
		}

		/// <param name="sender">oggetto che genera l'evento</param>
		/// <param name="e">argomenti dell'evento</param>
		public delegate void BeforeGenerateEventHandler(object sender, BeforeGenerateEventArgs e);
	}
}
