/*
 * Shows a modal list with one checkbox item for each row of a caller-supplied DataTable, labelled
 * with that row's "Annee" value, and on Valider writes each item's ticked state into the same
 * row's "Supprimable" column. The constructor keeps the table and sets the localized texts, while
 * the Load handler fills the list and adds a context menu to tick or untick everything. The caller
 * reads the choices from its own table after the dialog returns OK. The table must have both
 * "Annee" and "Supprimable" columns.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using RennoRio;
using RennoRio._BaseClasses;
using MercatorApi;



//---------------------------------------------------------
namespace Dialogs2
{
	//---------------------------------------------------------
	internal class RowSelectionDialog : BaseForm2007
	{
		//-----------------------------------------
		DataTable dataTable;
		private System.ComponentModel.IContainer components;
		private PanelEx panelEx;
		private System.Windows.Forms.PictureBox pictureBox;
		private DevComponents.DotNetBar.ButtonX buttonCancel;
		private DevComponents.DotNetBar.ButtonX buttonValidate;
		DevComponents.DotNetBar.Controls.ListViewEx listViewEx;



		//-----------------------------------------
		public RowSelectionDialog( DataTable table )
		{
			// Only the reference is kept here, and the rows are read in the Load handler, so rows
			// added before the dialog is shown still appear.
			dataTable = table;
			InitializeComponent();

			//---
			buttonCancel.Text = Api.Iif_langue( Globals.Langue, 1 );

			pictureBox.Image = _Divers.GetSystemImage( MessageBoxIcon.Question );
			panelEx.Text = _Divers.Iif_langue( Globals.Langue, "Veuillez sélectionner ci-dessous les années incluses dans l'opération que vous envisagez d'effectuer.", "Please select below the years included in the operation you are considering performing.", "Por favor, seleccione a continuación, los años incluidos en la operación que estás a punto de realizar.");
		}



		//-----------------------------------------
		void RowSelectionDialog_Load( object sender, EventArgs e )
		{
			// BeginUpdate/EndUpdate stop the list from repainting after every added year.
			listViewEx.BeginUpdate();


			listViewEx.View = View.Details;
			listViewEx.UseCompatibleStateImageBehavior = false;
			listViewEx.CheckBoxes = true;
			listViewEx.MultiSelect = false;
			listViewEx.FullRowSelect = true;
			listViewEx.GridLines = true;
			listViewEx.HeaderStyle = ColumnHeaderStyle.None;
			// The header is hidden, so this single column is only a container for the year text;
			// taking 18 off the list width leaves room for the vertical scrollbar.
			ColumnHeader columnHeader = listViewEx.Columns.Add( @"X", listViewEx.Width - 18, HorizontalAlignment.Left );

			// New items start unticked whatever "Supprimable" already holds, so a confirmed dialog
			// sets every untouched row to false.
			foreach ( DataRow row in dataTable.Rows )
			{
				// Each row needs an "Annee" column; a DBNull year shows as an empty item instead
				// of throwing.
				ListViewItem item = new ListViewItem( row[ @"Annee" ].ToString() );
				// buttonValidate_Click reads this reference back to know which row to update.
				item.Tag = row;
				var addedItem = listViewEx.Items.Add( item );
			}

			listViewEx.EndUpdate();

			// A new menu is built on each Load, and both entries share one handler that tells them
			// apart by Name.
			listViewEx.ContextMenuStrip = new ContextMenuStrip();
			var checkAllItem = new ToolStripMenuItem( _Divers.Iif_langue( Globals.Langue, "Cocher tout", "Check all", "Marque todo" ) );
			checkAllItem.Name = @"1";
			checkAllItem.Click += CheckMenuItem_Click;
			var uncheckAllItem = new ToolStripMenuItem( _Divers.Iif_langue( Globals.Langue, "Tout décocher", "Uncheck all", "Desmarcar todo" ) );
			uncheckAllItem.Name = @"0";
			uncheckAllItem.Click += CheckMenuItem_Click;
			listViewEx.ContextMenuStrip.Items.AddRange( new ToolStripMenuItem[] { checkAllItem, uncheckAllItem } );
		}



		//-----------------------------------------
		void CheckMenuItem_Click( object sender, EventArgs e )
		{
			// The sender is always one of the two menu items wired in the Load handler.
			ToolStripMenuItem menuItem = sender as ToolStripMenuItem;
			// The menu item names "1" and "0" decide the action: a name containing "0" unticks
			// every row and any other name ticks them all.
			var check = !menuItem.Name.Contains( @"0" );

			foreach ( ListViewItem item in listViewEx.Items )
			{
				item.Checked = check;
			}
		}



		//-----------------------------------------
		void buttonValidate_Click( object sender, EventArgs e )
		{
			foreach ( ListViewItem item in listViewEx.Items )
			{
				// Every item was created in the Load handler with a DataRow in its Tag, so this
				// cast finds a row.
				DataRow row = item.Tag as DataRow;
				// Writes the ticked state into the same DataRow object stored in the Tag when the
				// list was filled, so the caller's table shows the result directly; there is no
				// copy to merge back.
				row[ @"Supprimable" ] = item.Checked;
			}

			// Setting DialogResult closes the modal dialog, so rows are only written back on
			// confirm; Cancel leaves the table as it was.
			DialogResult = DialogResult.OK;
		}



		//-----------------------------------------
		protected override void Dispose( bool disposing )
		{
			// The base class still disposes the controls added to the form.
			if ( disposing && ( this.components != null ) )
			{
				this.components.Dispose();
			}
			base.Dispose( disposing );
		}



		//-----------------------------------------
		private void InitializeComponent()
		{
			panelEx = new DevComponents.DotNetBar.PanelEx();
			this.pictureBox = new System.Windows.Forms.PictureBox();
			this.buttonCancel = new DevComponents.DotNetBar.ButtonX();
			this.buttonValidate = new DevComponents.DotNetBar.ButtonX();
			this.listViewEx = new DevComponents.DotNetBar.Controls.ListViewEx();
			( ( System.ComponentModel.ISupportInitialize )( this.pictureBox ) ).BeginInit();
			this.SuspendLayout();
			// panelEx
			panelEx.AntiAlias = false;
			panelEx.CanvasColor = System.Drawing.SystemColors.Control;
			panelEx.Location = new System.Drawing.Point(55, 19);
			panelEx.Name = "panelEx";
			panelEx.Size = new System.Drawing.Size(342, 32);
			panelEx.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
			panelEx.Style.BorderWidth = 0;
			panelEx.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
			panelEx.Style.GradientAngle = 90;
			panelEx.Style.LineAlignment = System.Drawing.StringAlignment.Near;
			panelEx.Style.WordWrap = true;
			panelEx.TabIndex = 0;
			// pictureBox
			this.pictureBox.BackColor = System.Drawing.Color.Transparent;
			this.pictureBox.Location = new System.Drawing.Point(12, 12);
			this.pictureBox.Name = "PictureBox";
			this.pictureBox.Size = new System.Drawing.Size(32, 32);
			this.pictureBox.TabIndex = 9;
			this.pictureBox.TabStop = false;
			// buttonCancel
			this.buttonCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.buttonCancel.ColorTable = DevComponents.DotNetBar.eButtonColor.Flat;
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(182, 280);
			this.buttonCancel.Name = "ButtonX2";
			this.buttonCancel.Size = new System.Drawing.Size(77, 24);
			this.buttonCancel.TabIndex = 3;
			this.buttonCancel.Text = "Annuler";
			// buttonValidate
			this.buttonValidate.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.buttonValidate.ColorTable = DevComponents.DotNetBar.eButtonColor.Flat;
			this.buttonValidate.Location = new System.Drawing.Point(99, 280);
			this.buttonValidate.Name = "ButtonX3";
			this.buttonValidate.Size = new System.Drawing.Size(77, 24);
			this.buttonValidate.TabIndex = 2;
			this.buttonValidate.Text = "Valider";
			this.buttonValidate.Click += new System.EventHandler(this.buttonValidate_Click);
			// listViewEx
			this.listViewEx.Border.Class = "ListViewBorder";
			this.listViewEx.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.listViewEx.Location = new System.Drawing.Point(99, 70);
			this.listViewEx.Name = "ListViewEx1";
			this.listViewEx.Size = new System.Drawing.Size(236, 188);
			this.listViewEx.TabIndex = 10;
			this.listViewEx.UseCompatibleStateImageBehavior = false;
			// RowSelectionDialog
			this.AcceptButton = this.buttonValidate;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(357, 316);
			this.Controls.Add(this.listViewEx);
			this.Controls.Add(panelEx);
			this.Controls.Add(this.pictureBox);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonValidate);
			this.DoubleBuffered = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "f";
			this.ShowIcon = false;
			this.Load += new System.EventHandler(this.RowSelectionDialog_Load);
			( ( System.ComponentModel.ISupportInitialize )( this.pictureBox ) ).EndInit();
			this.ResumeLayout(false);

		}
	}
}
