/*
 * Shows a DataTable in a read-only, full-row-select grid that has only the two columns the caller
 * passes, and lets the user pick one row. Return, a double click, or a single click on a
 * large-resolution touch screen each build a FormSeekBrowseRet from the current row's first two
 * cells and its source DataRow, store it in result and close the form. Escape closes without
 * setting result. The form's width follows the column widths, and its height follows the main
 * window.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using RennoRio;
using RennoRio.GridPro;
using MercatorApi;
using MercatorWM;

namespace RennoRio.Validators
{
	/// <summary>
	/// Modal lookup over a two-column grid; closing without a choice leaves result null, so callers
	/// must check it.
	/// </summary>
	public class FormSeekBrowse : RennoRio._BaseClasses.BaseForm
	{
		/// <summary>
		/// Stays null until a row is chosen, so the caller can tell a choice from a cancel.
		/// </summary>
		internal FormSeekBrowseRet result = null;
		private DataTable dt;
		private System.ComponentModel.IContainer components;
		private RennoRio.GridPro.DataGridViewXPro DGVDT;

		/// <summary>
		/// The first two columns must hold the code and the label, because the choice reads
		/// Cells[0] and Cells[1].
		/// </summary>
		public FormSeekBrowse(DataTable dt, DataGridViewColumn column1, DataGridViewColumn column2)
		{
			this.dt = dt;
			InitializeComponent();

			DGVDT.AutoGenerateColumns = false;

			// Touch screens with the large-resolution option get bigger rows and select on a
			// single click; otherwise a double click selects.
			if (Globals.VersionNumber >= 860)
			{
				if (Globals.TouchScreen && Convert.ToBoolean(Globals.CurrentUser["US_SHOW_LARGE_RESOLUTION_FORM"]))
				{
					DGVDT.Font = new Font(DGVDT.Font.FontFamily, (float)14.25);
					DGVDT.RowTemplate.Height = 50;
					DGVDT.MouseClick += new System.Windows.Forms.MouseEventHandler(DGVDT_MouseClick);
				}
				else
					DGVDT.DoubleClick += new System.EventHandler(this.DGVDT_DoubleClick);
			}
			else
				DGVDT.DoubleClick += new System.EventHandler(this.DGVDT_DoubleClick);

			DGVDT.DataSource = dt;
			// Columns are added after the data source is set, with automatic columns disabled, so
			// only these two appear.
			DGVDT.Columns.AddRange(new DataGridViewColumn[] { column1, column2 });
			// Width allows about 85 pixels beyond both columns for borders and the scroll bar.
			Width = column1.Width + column2.Width + 85;

            if (Globals.ScreenHandle != IntPtr.Zero)
            {
                // Only reached when a main window handle is known; otherwise the designer size of
                // 510 by 553 is kept.
                Rectangle window = WMdll.GetWindowRectangle(Globals.ScreenHandle);
                // Height follows the main window, 100 pixels shorter, then the form is centred on
                // it.
                Height = window.Height - 100;
                _Divers.CenterFormOnScreen(this, WMdll.GetWindowRectangle(Globals.ScreenHandle), false);
            }
		}

		void DGVDT_KeyDown(object sender, KeyEventArgs k)
		{
            if (k.KeyCode == Keys.Return)
			{
				if (DGVDT.CurrentRow != null)
				{
					// Marks Return as handled so the grid does not also move to the next row.
					k.Handled = true;

					// Cells[0] and Cells[1] are indexed by column index, not display position, so
					// columns the user reorders still give code then label; a DBNull cell gives an
					// empty string.
					this.result =
						new FormSeekBrowseRet(DGVDT.CurrentRow.Cells[0].Value.ToString(),
											  DGVDT.CurrentRow.Cells[1].Value.ToString(),
                                              dt.Rows[Api.DataGridViewCurrentRowToDataTableRowIndex(DGVDT)]);
					this.Close();
				}
			}
		}

		/// <summary>
		/// Only wired in touch mode, where one tap must pick the row.
		/// </summary>
		private void DGVDT_MouseClick(object sender, MouseEventArgs e)
		{
			// Passes null event args, which the double-click handler never reads.
			DGVDT_DoubleClick(sender, null);
		}

		/// <summary>
		/// Without a current row (for example an empty table), nothing is stored and the form stays
		/// open.
		/// </summary>
		void DGVDT_DoubleClick(object sender, EventArgs e)
		{
			if (DGVDT.CurrentRow != null)
			{
				this.result =
					new FormSeekBrowseRet(DGVDT.CurrentRow.Cells[0].Value.ToString(),
										  DGVDT.CurrentRow.Cells[1].Value.ToString(),
                                          dt.Rows[Api.DataGridViewCurrentRowToDataTableRowIndex(DGVDT)]);
				this.Close();
			}
		}

		/// <summary>
		/// Escape leaves result null, which callers treat as no choice.
		/// </summary>
		void FormSeekBrowse_KeyPress(object sender, KeyPressEventArgs k)
		{
			if (k.KeyChar == (char)Keys.Escape)
			{
				this.Close();
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
					components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Code généré par le Concepteur Windows Form
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
			this.DGVDT = new RennoRio.GridPro.DataGridViewXPro(this.components);
			((System.ComponentModel.ISupportInitialize)(this.DGVDT)).BeginInit();
			this.SuspendLayout();
			// DGVDT
			this.DGVDT.AllowUserToAddRows = false;
			this.DGVDT.AllowUserToDeleteRows = false;
			this.DGVDT.AllowUserToOrderColumns = true;
			this.DGVDT.BackgroundColor = System.Drawing.Color.White;
			dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
			dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle1.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.DGVDT.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
			this.DGVDT.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
			dataGridViewCellStyle2.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
			dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.ControlText;
			dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.DGVDT.DefaultCellStyle = dataGridViewCellStyle2;
			this.DGVDT.Dock = System.Windows.Forms.DockStyle.Fill;
			this.DGVDT.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(215)))), ((int)(((byte)(229)))));
			this.DGVDT.Location = new System.Drawing.Point(0, 0);
			this.DGVDT.MultiSelect = false;
			this.DGVDT.Name = "DGVDT";
			this.DGVDT.PrefUserName = null;
			this.DGVDT.ReadOnly = true;
			this.DGVDT.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.DGVDT.Size = new System.Drawing.Size(510, 553);
			this.DGVDT.TabIndex = 0;
			this.DGVDT.KeyDown += new System.Windows.Forms.KeyEventHandler(this.DGVDT_KeyDown);
			// FormSeekBrowse
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(510, 553);
			this.Controls.Add(this.DGVDT);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormSeekBrowse";
			this.ShowIcon = false;
			this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.FormSeekBrowse_KeyPress);
			((System.ComponentModel.ISupportInitialize)(this.DGVDT)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}

	/// <summary>
	/// Read-only carrier of the chosen code, label and full record; the record lets callers read
	/// columns beyond the two shown.
	/// </summary>
	public class FormSeekBrowseRet
	{
		private string code;
		private string lib;
		private DataRow record;

		public FormSeekBrowseRet(string code, string lib, DataRow record)
		{
			this.code = code;
			this.lib = lib;
			this.record = record;
		}

		public string Code
		{
			get{ return code;}
		}

		public string Lib
		{
			get{ return lib;}
		}

		public DataRow Record
		{
			get { return record; }
		}
	}
}
