/*
 * Shows a caller-supplied DataTable in a read-only, full-row-select grid with an OK button docked
 * below it. The constructor binds the table with column auto-generation turned off. The Load
 * handler then adds each column, mapped to the table by DataPropertyName, and registers a Sum over
 * Qte that carries the Unit and PrefUser columns. A CellFormatting handler, attached last, sets
 * each Qte cell's decimal count from the same row's hidden PrefUser value.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using RennoRio._BaseClasses;
using MercatorApi;
using System.Xml.Serialization;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using DevComponents.DotNetBar.Rendering;
using RennoRio.GridPro;
using RennoRio;

namespace Dialogs2
{
	/// <summary>
	/// Column layout and formatting happen in the Load handler, so the grid has no columns between
	/// construction and the first Load.
	/// </summary>
	class RuptureGridForm : BaseForm
	{
		/// <summary>
		/// AutoGenerateColumns is cleared before DataSource is set, so binding the table creates no
		/// columns of its own. Only the columns added in the Load handler appear.
		/// </summary>
		public RuptureGridForm(DataTable table)
		{
		//
		// Requis pour la prise en charge du Concepteur Windows Forms
		//
			InitializeComponent();
		
			// panel1 is added to TouchControls only outside design mode.
			if (!(Globals.DesignModeFlag))
			{
				TouchControls.Add(panel1);
			}
		
			panel1.BackColor = Globals.FormBackColorValue;
		
			dataGridViewProgressAccomplished.AutoGenerateColumns = false;
		
			dataGridViewProgressAccomplished.AllowRupture = true;
		
			dataGridViewProgressAccomplished.DataSource = table;
		
			dataGridViewProgressAccomplished.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
		
			Text = _Divers.Iif_langue(Globals.Langue, "Saisie de date", "Date Entry", "Date Entry");
		}
		
		/// <summary>
		/// Columns are added here, after the constructor has already bound the table. Pos and Ref
		/// use RupturableDataGridViewTextBoxColumn, while the other columns are plain text or
		/// checkbox columns.
		/// </summary>
		void RuptureGridForm_Load(object sender, EventArgs e)
		{
		
			dataGridViewProgressAccomplished.Columns.Add(new RupturableDataGridViewTextBoxColumn("Pos", _Divers.Iif_langue(Globals.Langue, "Pos.", "Pos", "Pos")));
			dataGridViewProgressAccomplished.Columns["Pos"].Width = 64;
			dataGridViewProgressAccomplished.Columns["Pos"].DataPropertyName = "Pos";
		
			dataGridViewProgressAccomplished.Columns.Add("Num", _Divers.Iif_langue(Globals.Langue, "Cde N°", "Cde N°", "Order No."));
			dataGridViewProgressAccomplished.Columns["Num"].Width = 75;
			dataGridViewProgressAccomplished.Columns["Num"].DataPropertyName = "Num";
			dataGridViewProgressAccomplished.Columns["Num"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
		
			dataGridViewProgressAccomplished.Columns.Add("Dte", _Divers.Iif_langue(Globals.Langue, "Date", "Date", "Date"));
			dataGridViewProgressAccomplished.Columns["Dte"].Width = 68;
			dataGridViewProgressAccomplished.Columns["Dte"].DataPropertyName = "Dte";
			dataGridViewProgressAccomplished.Columns["Dte"].DefaultCellStyle.Format = Api.Iif(Globals.DateMdyFlag, "dd.MM.yyyy", "dd/MM/yyyy");
		
			int colNumIndex2 = dataGridViewProgressAccomplished.Columns.Add("NumCde", _Divers.Iif_langue(Globals.Langue, "Cde N°", "Order No.", "Order No."));
			dataGridViewProgressAccomplished.Columns["NumCde"].Width = 68;
			dataGridViewProgressAccomplished.Columns["NumCde"].DataPropertyName = "NumCde";
			dataGridViewProgressAccomplished.Columns["NumCde"].DefaultCellStyle.Format = Api.Iif(Globals.DateMdyFlag, "dd.MM.yyyy", "dd/MM/yyyy");
		
			int colNumIndex3 = dataGridViewProgressAccomplished.Columns.Add(new RupturableDataGridViewTextBoxColumn("Ref", _Divers.Iif_langue(Globals.Langue, "Reference", "Reference", "Reference")));
			dataGridViewProgressAccomplished.Columns["Ref"].Width = 149;
			dataGridViewProgressAccomplished.Columns["Ref"].DataPropertyName = "Ref";
		
			int colNumIndex4 = dataGridViewProgressAccomplished.Columns.Add("Qte", _Divers.Iif_langue(Globals.Langue, "Qté", "Qty", "Qty"));
			dataGridViewProgressAccomplished.Columns["Qte"].Width = 93;
			dataGridViewProgressAccomplished.Columns["Qte"].DataPropertyName = "Qte";
			dataGridViewProgressAccomplished.Columns["Qte"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
		
			int colNumIndex5 = dataGridViewProgressAccomplished.Columns.Add("Unit", "");
			dataGridViewProgressAccomplished.Columns["Unit"].Width = 32;
			dataGridViewProgressAccomplished.Columns["Unit"].DataPropertyName = "Unit";
		
			// The InvoiceCheck column is added only when both flags are false. Otherwise the form
			// narrows by 25, the width that column would have taken.
			if (!(Globals.MercatorComptaAvailable) && !(Globals.IsMajuroFlag))
			{
				DataGridViewCheckBoxXColumn cbx = new DataGridViewCheckBoxXColumn();
				cbx.Name = "InvoiceCheck";
				cbx.HeaderText = "";
				cbx.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
				cbx.Width = 25;
				cbx.CheckValueChecked = true;
				cbx.CheckValueUnchecked = false;
				cbx.DataPropertyName = "InvoiceCheck";
				cbx.ReadOnly = true;
				dataGridViewProgressAccomplished.Columns.Add(cbx);
			}
			else
			{
				Width -= 25;
			}
		
			// PrefUser stays hidden but must exist, because the formatting handler reads it by
			// name and the Qte calculation below is given it.
			dataGridViewProgressAccomplished.Columns.Add("PrefUser", "");
			dataGridViewProgressAccomplished.Columns["PrefUser"].DataPropertyName = "PrefUser";
			dataGridViewProgressAccomplished.Columns["PrefUser"].Visible = false;
		
			dataGridViewProgressAccomplished.RuptureCalculationColumnsList = new List<DataGridViewColumnForRuptureCalculation>();
		
			// Qte is registered for Sum, with Unit and PrefUser passed alongside it for the
			// calculation.
			dataGridViewProgressAccomplished.RuptureCalculationColumnsList.Add(new DataGridViewColumnForRuptureCalculation(dataGridViewProgressAccomplished.Columns["Qte"], RuptureCalculations.Sum, dataGridViewProgressAccomplished.Columns["Unit"], dataGridViewProgressAccomplished.Columns["PrefUser"]));
		
			// The handler is attached only after the PrefUser column is added, because it indexes
			// Cells["PrefUser"] for every Qte cell it formats.
			dataGridViewProgressAccomplished.CellFormatting += dataGridViewProgressAccomplished_CellFormatting;
		}
		
		/// <summary>
		/// Only Qte cells are changed. Every other column keeps the format set in the Load handler.
		/// </summary>
		void dataGridViewProgressAccomplished_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
		{
			if (dataGridViewProgressAccomplished.Columns[e.ColumnIndex].Name == "Qte")
			{
				if (!Convert.IsDBNull(dataGridViewProgressAccomplished.Rows[e.RowIndex].Cells["PrefUser"].Value))
				{
					// A negative PrefUser gives the bare format "N", which uses the current
					// culture's default number of decimal digits.
					int pu = Convert.ToInt32(dataGridViewProgressAccomplished.Rows[e.RowIndex].Cells["PrefUser"].Value);
					// Builds a number format whose decimal count comes from the row's PrefUser
					// value, e.g. PrefUser 3 gives "N3", and PrefUser 0
					// gives "N0". A null PrefUser keeps the column's default format.
					e.CellStyle.Format = "N" + Api.Iif(pu >= 0, pu.ToString(), "");
				}
			}
		}

		/// <summary>
		/// Nettoyage des ressources utilisées.
		/// </summary>
		protected override void Dispose(bool disposing )
		{
			// Only when disposing is true are the container's components disposed, and the grid is
			// among them. The base class is always called afterwards.
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}
		
		/// <summary>
		/// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
		/// le contenu de cette méthode avec l'éditeur de code.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RuptureGridForm));
			this.dataGridViewProgressAccomplished = new RennoRio.GridPro.DataGridViewXPro(this.components);
			this.panel1 = new System.Windows.Forms.Panel();
			this.buttonXOK = new DevComponents.DotNetBar.ButtonX();
			((System.ComponentModel.ISupportInitialize)(this.dataGridViewProgressAccomplished)).BeginInit();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// dataGridViewProgressAccomplished
			// 
			this.dataGridViewProgressAccomplished.AllowUserToAddRows = false;
			this.dataGridViewProgressAccomplished.AllowUserToDeleteRows = false;
			this.dataGridViewProgressAccomplished.AllowUserToOrderColumns = true;
			this.dataGridViewProgressAccomplished.AutoEnterPressedIgnoredColumns = null;
			this.dataGridViewProgressAccomplished.BackgroundColor = System.Drawing.Color.White;
			dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
			dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.dataGridViewProgressAccomplished.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
			this.dataGridViewProgressAccomplished.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dataGridViewProgressAccomplished.ColumnWhereEnterSimulatesClick = null;
			dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
			dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
			dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.ControlText;
			dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.dataGridViewProgressAccomplished.DefaultCellStyle = dataGridViewCellStyle2;
			this.dataGridViewProgressAccomplished.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dataGridViewProgressAccomplished.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(215)))), ((int)(((byte)(229)))));
			this.dataGridViewProgressAccomplished.Location = new System.Drawing.Point(0, 0);
			this.dataGridViewProgressAccomplished.MultiSelect = false;
			this.dataGridViewProgressAccomplished.Name = "dataGridViewProgressAccomplished";
			this.dataGridViewProgressAccomplished.PrefUserName = null;
			this.dataGridViewProgressAccomplished.ReadOnly = true;
			this.dataGridViewProgressAccomplished.Size = new System.Drawing.Size(674, 290);
			this.dataGridViewProgressAccomplished.TabIndex = 0;
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.buttonXOK);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel1.Location = new System.Drawing.Point(0, 290);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(674, 45);
			this.panel1.TabIndex = 1;
			// 
			// buttonXOK
			// 
			this.buttonXOK.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.buttonXOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)));
			this.buttonXOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonXOK.Location = new System.Drawing.Point(303, 10);
			this.buttonXOK.Name = "buttonXOK";
			this.buttonXOK.Size = new System.Drawing.Size(75, 23);
			this.buttonXOK.TabIndex = 2;
			this.buttonXOK.Text = "buttonXOK";
			// 
			// frmProgressAccomplished
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(674, 335);
			this.Controls.Add(this.dataGridViewProgressAccomplished);
			this.Controls.Add(this.panel1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "frmProgressAccomplished";
			this.Text = "Date Entry";
			this.Load += new System.EventHandler(this.RuptureGridForm_Load);
			((System.ComponentModel.ISupportInitialize)(this.dataGridViewProgressAccomplished)).EndInit();
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		/// <summary>
		/// DialogResult is OK, so clicking the button closes the form when it is shown modally.
		/// </summary>
		private DevComponents.DotNetBar.ButtonX buttonXOK;
		private RennoRio.GridPro.DataGridViewXPro dataGridViewProgressAccomplished;
		private System.Windows.Forms.Panel panel1;
		/// <summary>
		/// Created in InitializeComponent and handed to the grid's constructor, then disposed in
		/// Dispose(bool).
		/// </summary>
		private System.ComponentModel.IContainer components;
	}
}
