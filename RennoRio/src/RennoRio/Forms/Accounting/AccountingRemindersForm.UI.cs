/*
 * Lays out the reminders form, with a grid filling the area above a bottom-docked 58-high button
 * panel, and connects the buttons, load, resize and closing events to the form's handlers.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;

namespace RennoRio.Forms.Accounting
{
	public partial class AccountingRemindersForm : RennoRio._BaseClasses.BaseForm
	{
		/// <summary>
		/// Despite its type, this is the bottom-docked container that holds the detail checkbox and
		/// all three buttons.
		/// </summary>
		private RennoRio.BoutonsPro.BleuPro blueButton;
		private RennoRio.BoutonsPro.ButtonXPro centerButton;
		private RennoRio.BoutonsPro.ButtonXPro saveButton;
		private RennoRio.BoutonsPro.ButtonXPro cancelButton;
		private RennoRio._BaseClasses.CheckBoxX reminderCheckBox;
		/// <summary>
		/// Added to Controls before the panel, so the panel docks first and this Fill-docked grid
		/// takes only the space left above it.
		/// </summary>
		private RennoRio.GridPro.MasterDetailsGrids masterDetailsGrid;
		
		/// <summary>
		/// The grid fills whatever the bottom-docked button panel leaves, so the form's 500 height
		/// gives the grid 442 above the 58-high panel.
		/// </summary>
		private void InitializeComponent() 
		{ 
			System.ComponentModel.ComponentResourceManager resources = new
			System.ComponentModel.ComponentResourceManager(typeof(AccountingRemindersForm));
			this.blueButton = new RennoRio.BoutonsPro.BleuPro();
			this.reminderCheckBox = new RennoRio._BaseClasses.CheckBoxX();
			this.centerButton = new RennoRio.BoutonsPro.ButtonXPro();
			this.saveButton = new RennoRio.BoutonsPro.ButtonXPro();
			this.cancelButton = new RennoRio.BoutonsPro.ButtonXPro();
			this.masterDetailsGrid = new RennoRio.GridPro.MasterDetailsGrids();
			this.blueButton.SuspendLayout();
			this.SuspendLayout();

			// 
			// blueButton
			// 
			this.blueButton.Controls.Add(this.reminderCheckBox);
			this.blueButton.Controls.Add(this.centerButton);
			this.blueButton.Controls.Add(this.saveButton);
			this.blueButton.Controls.Add(this.cancelButton);
			this.blueButton.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.blueButton.Location = new System.Drawing.Point(0, 442);
			this.blueButton.MaximumSize = new System.Drawing.Size(0, 0);
			this.blueButton.MinimumSize = new System.Drawing.Size(0, 0);
			this.blueButton.Name = "panel_buttons";
			this.blueButton.PrefUserName = null;
			this.blueButton.Size = new System.Drawing.Size(963, 58);
			this.blueButton.TabIndex = 3;

			// 
			// reminderCheckBox
			// 
			this.reminderCheckBox.BackColor = System.Drawing.Color.Transparent;
			this.reminderCheckBox.BackgroundStyle.Class = "";
			this.reminderCheckBox.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.reminderCheckBox.Location = new System.Drawing.Point(23, 18);
			this.reminderCheckBox.Name = "checkbox_detail";
			this.reminderCheckBox.Size = new System.Drawing.Size(100, 23);
			this.reminderCheckBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.reminderCheckBox.TabIndex = 4;
			this.reminderCheckBox.Text = "Montrer le détail";
			this.reminderCheckBox.TextColor = System.Drawing.Color.White;
			// 
			// centerButton
			// 
			this.centerButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.centerButton.Font = new System.Drawing.Font("Comic Sans MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.centerButton.Image = Dialogs2.Resources2.magic32;
			this.centerButton.Location = new System.Drawing.Point(436, 5);
			this.centerButton.Name = "buttonx_generate";
			this.centerButton.Size = new System.Drawing.Size(120, 48);
			this.centerButton.SubItemsExpandWidth = 16;
			this.centerButton.TabIndex = 1;
			this.centerButton.Text = "Générer les rappels";
			this.centerButton.TextE = "Generate Reminders";
			this.centerButton.TextN = "Générer les rappels";
			this.centerButton.Click += new System.EventHandler(this.SendReminders);

			// 
			// saveButton
			// 
			this.saveButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.saveButton.Font = new System.Drawing.Font("Comic Sans MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.saveButton.Image = Dialogs2.Resources2.saveclose32;
			this.saveButton.Location = new System.Drawing.Point(827, 5);
			this.saveButton.Name = "buttonx_save_close";
			this.saveButton.Size = new System.Drawing.Size(120, 48);
			this.saveButton.SubItemsExpandWidth = 16;
			this.saveButton.TabIndex = 3;
			this.saveButton.Text = "Sauver et\r\nFermer";
			this.saveButton.TextE = "Save and\r\nClose";
			this.saveButton.TextN = "Sauver et\r\nFermer";
			this.saveButton.Click += new System.EventHandler(this.SaveClicked);
			// 
			// cancelButton
			// 
			this.cancelButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Font = new System.Drawing.Font("Comic Sans MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.cancelButton.Image = Dialogs2.Resources2.cancelclose32;
			this.cancelButton.Location = new System.Drawing.Point(693, 5);
			this.cancelButton.Name = "buttonx_cancel_close";
			this.cancelButton.Size = new System.Drawing.Size(120, 48);
			this.cancelButton.SubItemsExpandWidth = 16;
			this.cancelButton.TabIndex = 2;
			this.cancelButton.Text = "Fermer";
			this.cancelButton.TextE = "Close";
			this.cancelButton.TextN = "Fermer";
			this.cancelButton.Click += new System.EventHandler(this.CloseForm);
			// 
			// masterDetailsGrid
			// 
			this.masterDetailsGrid.DataRelation = null;
			this.masterDetailsGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.masterDetailsGrid.Location = new System.Drawing.Point(0, 0);
			this.masterDetailsGrid.Name = "master_details";
			this.masterDetailsGrid.Orientation = System.Windows.Forms.Orientation.Horizontal;
			this.masterDetailsGrid.Size = new System.Drawing.Size(963, 442);
			this.masterDetailsGrid.TabIndex = 4;
			// 
			// AccountingRemindersForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6, 13);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(963, 500);
			this.Controls.Add(this.masterDetailsGrid);
			this.Controls.Add(this.blueButton);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("Gestion_Programme")));
			this.Name = "AccountingRemindersForm";
			this.Text = "Rappels";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ConfirmClose);
			this.Load += new System.EventHandler(this.BuildGrids);
			this.Resize += new System.EventHandler(this.LayoutButtons);
			this.blueButton.ResumeLayout(false);
			this.ResumeLayout(false);

		}
	}
}
