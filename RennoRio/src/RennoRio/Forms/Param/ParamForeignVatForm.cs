/*
 * Loads a one-column table of codes into an editable grid, lets the user add and remove rows, and
 * on save checks every code before running a first command and then one parameterized command per
 * non-null row inside a single SQL transaction. A customizer object created by reflection may
 * alter the select SQL and each command, and may act at load and close. The fields clicSaveDone,
 * setupIsDone and rowWasDeleted link the handlers. recordIsModified reads them to decide whether
 * closing asks for confirmation. A committed save sets both save flags, so Form_Closed then forces
 * a restart.
 */
namespace RennoRio.Forms.Param
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Data;
	using System.Data.SqlClient;
	using MercatorApi;
	using RennoRio.BoutonsPro;
	using RennoRio.GridPro;
	using RennoRio.ICustomizers;

	public class ParamForeignVatForm : _BaseClasses.BaseForm, Interfaces.IExternalForm
	{
		#region Fields

		/// <summary>
		/// Set only after a committed save. It makes recordIsModified return false, so the Close
		/// that follows does not prompt.
		/// </summary>
		bool clicSaveDone = false;
		bool setupIsDone = false;
		/// <summary>
		/// Rows.Remove takes a row out of the DataTable instead of marking it Deleted, so RowState
		/// cannot reveal a deletion. This flag records it instead.
		/// </summary>
		bool rowWasDeleted = false;

		System.ComponentModel.IContainer components;
		BleuPro cBlueInfo;
		ButtonXPro cbRows;
		ButtonItemPro cbAddRow;
		ButtonItemPro cbDeleteRow;
		ButtonXPro cEscapeSave;
		ButtonXPro cEscape;
		DataGridViewXPro grid_vat;

		/// <summary>
		/// May be null. Every use checks for null and for one specific interface, so a customizer
		/// can implement any subset of them.
		/// </summary>
		object objCustomizer = _Divers.InstanciateObjectWithReflection(StringTable.StringPool.GetString(704897), StringTable.StringPool.GetString(704908));

		#endregion

		#region Constructor

		public ParamForeignVatForm()
		{
			this.InitializeComponent();

			if (!Globals.DesignModeFlag)
				MinimumSize = new Size(433, 410);
			Text = _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(1490410), StringTable.StringPool.GetString(1490443), StringTable.StringPool.GetString(1490371));

			string sql = StringTable.StringPool.GetString(1490488);

			// Customize SQL
			if (objCustomizer != null && objCustomizer is IStringUpdater)
			{
				IStringUpdater customizerSql = (IStringUpdater) objCustomizer;
				sql = customizerSql.StringUpdate(sql);
			}

			// Execute
			DataSet ds = Api.Zselect(Globals.RepData, sql);
			// With no data, disabling cBlueInfo also makes cEscapeSave report Enabled false.
			// recordIsModified then returns false, and the grid gets no data source and no column.
			if (ds == null)
			{
				cBlueInfo.Enabled = false;
				grid_vat.Enabled = false;
				return;
			}
			Api.TrimEndDataSet(ds);
			// Trimming can mark rows Modified. AcceptChanges resets them, so recordIsModified sees
			// only the user's edits.
			ds.Tables[0].AcceptChanges();

			// Grid		
			grid_vat.AutoGenerateColumns = false;
			// Overrides the designer's false. The placeholder new-row line is not part of the
			// DataTable.
			grid_vat.AllowUserToAddRows = true;
			grid_vat.AllowFilter = false;
			grid_vat.DataSource = ds.Tables[0];
			// Because AutoGenerateColumns is off, this is the only grid column. Sorting and
			// filtering are off, so grid row indexes stay equal to DataTable row indexes, which
			// the delete and validation code rely on.
			DataGridViewUpperCaseTextBoxColumn c2 = new DataGridViewUpperCaseTextBoxColumn();
				c2.Name = StringTable.StringPool.GetString(1450);
				c2.HeaderText = _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(1212379), StringTable.StringPool.GetString(1212392), StringTable.StringPool.GetString(1212405));
				c2.Width = 350;
				c2.DataPropertyName = StringTable.StringPool.GetString(1450);
				c2.MaxInputLength = 50;
				c2.SortMode = DataGridViewColumnSortMode.NotSortable;
			int i2 = grid_vat.Columns.Add(c2);
		}

		#endregion

		#region Properties
		public DataGridViewXPro Grid { get { return grid_vat; } }
		#endregion

		#region Methods

		#region Event Handlers

		void mBoutonsBasResize(object sender, EventArgs e)
		{
			// Keeps the buttons a fixed distance from the right edge. At width 433, Save sits at
			// 280 and Cancel at 148.
			cEscapeSave.Left = Width - 153;
			cEscape.Left = Width - 285;
		}

		void cbAddRow_Execute(object sender, EventArgs e)
		{
			DataTable dt = (DataTable) grid_vat.DataSource;
			// The new row holds DBNull and has state Added, so recordIsModified reports a change.
			// Save skips rows whose value is null.
			dt.Rows.Add (dt.NewRow());
		}

		void cbDeleteRow_Execute(object sender, EventArgs e)
		{
			DataTable dt = (DataTable) grid_vat.DataSource;
			if (grid_vat.SelectedCells != null)
				if (grid_vat.SelectedCells.Count > 0)
					if (grid_vat.SelectedCells [0].RowIndex < dt.Rows.Count)
					{
						rowWasDeleted = true;
						dt.Rows.Remove (dt.Rows [grid_vat.SelectedCells [0].RowIndex]);
					}
		}

		/// <summary>
		/// Returns false once a save has been committed or saving is disabled. Otherwise it returns
		/// true for any deletion, or for any row in state Added or Modified.
		/// </summary>
		bool recordIsModified()
		{
			if (clicSaveDone || !cEscapeSave.Enabled)
				return false;

			if (grid_vat.DataSource == null)
				return false;

			if (rowWasDeleted)
				return true;

			DataTable dt = (DataTable) grid_vat.DataSource;
			foreach (DataRow row in dt.Rows)
				if (row.RowState == DataRowState.Added || row.RowState == DataRowState.Modified)
					return true;

			return false;
		}

		// End
		void cEscape_Click(object sender, EventArgs e)
		{
			Close();
		}

		void cEscapeSave_Click(object sender, EventArgs e)
		{
			// With nothing changed, it closes at once. Form_Closing then finds no change and does
			// not prompt.
			if (!recordIsModified())
			{
				Close();
				return;
			}

			/////////////////////
			// Get Display Rows
			/////////////////////
			DataTable dt = (DataTable) grid_vat.DataSource;

			//////////////////////////
			// Control + Strip Blancs
			//////////////////////////
			int nrRow = 0;
			// nrRow counts null rows too, so it stays usable as a grid row index.
			foreach (DataRow row in dt.Rows)
			{
				if (row[StringTable.StringPool.GetString(1450)] != DBNull.Value)
				{
					string code = row[StringTable.StringPool.GetString(1450)].ToString().Trim();
					// The code is passed by ref and may be rewritten. A code that fails the check
					// or starts with the configured prefix stops the save and moves the cursor to
					// its row. Codes checked before that stay trimmed in the table.
					if (!Validators.ControlValidator.CheckVatNo (ref code) || code.StartsWith (Globals.ParamsMap [StringTable.StringPool.GetString(249840)]))
					{
						Dialogs.Stop(code + StringTable.StringPool.GetString(5496) + _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(1489965), StringTable.StringPool.GetString(1490002), StringTable.StringPool.GetString(988410)));
						grid_vat.CurrentCell = grid_vat.Rows [nrRow].Cells [0];
						return;
					}
					row[StringTable.StringPool.GetString(1450)] = code;
				}
				nrRow++;
			}

			//////////////////////
			// Load Transaction
			//////////////////////
			MercatorApi.MercatorSqlConnection torlevikSqlConnection = new MercatorApi.MercatorSqlConnection(Globals.RepDataValue, true);
			// With no connection, the form stays open with its edits.
			if (torlevikSqlConnection.Connection == null)
				return;

			using (SqlTransaction transaction = torlevikSqlConnection.Connection.BeginTransaction())
			{
				using (SqlCommand command1	= new SqlCommand(StringTable.StringPool.GetString(1490065), torlevikSqlConnection.Connection, transaction))
				{
					// Customize
					if (objCustomizer != null && objCustomizer is ISqlCommandUpdater)
					{
						ISqlCommandUpdater customizer = (ISqlCommandUpdater) objCustomizer;
						customizer.SqlCommandUpdate(command1, this);
					}

					// If the first command fails, nothing is committed and the form stays open.
					if (!Api.SqlExec(command1))
					{
						Api.SafeRollback(transaction);
						torlevikSqlConnection.Connection.Close();
						torlevikSqlConnection.Connection.Dispose();
						return;
					}
				}

				string zinsert2		= StringTable.StringPool.GetString(1490170);
				using (SqlCommand zcommand2 = new SqlCommand(zinsert2, torlevikSqlConnection.Connection, transaction))
				{
					/////////////////////
					// Insert records
					/////////////////////
					foreach (DataRow row3 in dt.Rows)
						if (row3[StringTable.StringPool.GetString(1450)] != DBNull.Value)
						{
							// Adds params
							zcommand2.Parameters.Add(StringTable.StringPool.GetString(1844), SqlDbType.Char).Value = row3 [StringTable.StringPool.GetString(1450)];

							// Customize
							if (objCustomizer != null && objCustomizer is ISqlCommandUpdater)
							{
								ISqlCommandUpdater customizer = (ISqlCommandUpdater) objCustomizer;
								customizer.SqlCommandUpdate(zcommand2, this);
							}

							Api.ZstoperrorString2 = _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(709814), StringTable.StringPool.GetString(709875), StringTable.StringPool.GetString(709950)) +  row3 [StringTable.StringPool.GetString(1450)].ToString();

							// A failure rolls back the first command and every earlier row
							// together.
							if (!Api.SqlExec(zcommand2))
							{
								Api.SafeRollback(transaction);
								torlevikSqlConnection.Connection.Close();
								torlevikSqlConnection.Connection.Dispose();
								return;
							}
							zcommand2.Parameters.Clear();
						}
				}

				transaction.Commit();
				torlevikSqlConnection.Connection.Close();
				torlevikSqlConnection.Connection.Dispose();

				// Both flags must be set for Form_Closed to restart.
				clicSaveDone = true;
				setupIsDone = true;

				Close();
			}
		}

		void Form_Closing(object sender, FormClosingEventArgs e)
		{
			// Declining the question cancels the close. This covers both buttons and the window's
			// own close box.
			if (recordIsModified())
				if (!Dialogs.AnswerYesNo(Api.Iif_langue(Globals.Langue, 8)))
					e.Cancel = true;
		}

		void Form_Load(object sender, EventArgs e)
		{
			// Customize Form At Load
			if (objCustomizer != null)
				if (objCustomizer is IFormLoadCustomizer)
				{
					IFormLoadCustomizer customizer = (IFormLoadCustomizer) objCustomizer;
					customizer.FormLoadCustomize(this);
				}
		}

		void Form_Closed(object sender, FormClosedEventArgs e)
		{
			// Customize Form At Close
			if (objCustomizer != null)
				if (objCustomizer is IFormClosedCustomizer)
				{
					IFormClosedCustomizer customizer = (IFormClosedCustomizer) objCustomizer;
					customizer.FormClosedCustomize(this);
				}

			// The restart happens only after a committed save. The form is hidden first.
			if (setupIsDone && clicSaveDone)
			{
				Visible = false;
				_Divers.ForceRestart();
			}
		}

		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
					components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout. The constructor later overrides AllowUserToAddRows and Text.
		/// </summary>
		void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
			DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ParamForeignVatForm));
			this.cBlueInfo = new BleuPro();
			this.cEscapeSave = new ButtonXPro();
			this.cEscape = new ButtonXPro();
			this.cbRows = new ButtonXPro();
			this.cbDeleteRow = new ButtonItemPro();
			this.cbAddRow = new ButtonItemPro();
			this.grid_vat = new DataGridViewXPro(this.components);
			this.cBlueInfo.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.grid_vat)).BeginInit();
			this.SuspendLayout();
			//
			// cBlueInfo
			//
			this.cBlueInfo.Controls.Add(this.cEscapeSave);
			this.cBlueInfo.Controls.Add(this.cEscape);
			this.cBlueInfo.Controls.Add(this.cbRows);
			this.cBlueInfo.Dock = DockStyle.Bottom;
			this.cBlueInfo.Location = new Point(0, 316);
			this.cBlueInfo.MaximumSize = new Size(0, 0);
			this.cBlueInfo.MinimumSize = new Size(0, 0);
			this.cBlueInfo.Name = StringTable.StringPool.GetString(352758);
			this.cBlueInfo.PrefUserName = null;
			this.cBlueInfo.Size = new Size(417, 58);
			this.cBlueInfo.TabIndex = 1;
			//
			// cEscapeSave
			//
			this.cEscapeSave.AccessibleRole = AccessibleRole.PushButton;
			this.cEscapeSave.Font = new Font(StringTable.StringPool.GetString(21598), 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.cEscapeSave.Image = StringTable.Resources2.saveclose32;
			this.cEscapeSave.Location = new Point(278, 5);
			this.cEscapeSave.Name = StringTable.StringPool.GetString(352775);
			this.cEscapeSave.Size = new Size(120, 48);
			this.cEscapeSave.SubItemsExpandWidth = 16;
			this.cEscapeSave.TabIndex = 4;
			this.cEscapeSave.Text = StringTable.StringPool.GetString(352808);
			this.cEscapeSave.TextE = StringTable.StringPool.GetString(352831);
			this.cEscapeSave.TextN = StringTable.StringPool.GetString(352840);
			this.cEscapeSave.Click += new EventHandler(this.cEscapeSave_Click);
			//
			// cEscape
			//
			this.cEscape.AccessibleRole = AccessibleRole.PushButton;
			this.cEscape.DialogResult = DialogResult.Cancel;
			this.cEscape.Font = new Font(StringTable.StringPool.GetString(21598), 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.cEscape.Image = StringTable.Resources2.cancelclose32;
			this.cEscape.Location = new Point(144, 5);
			this.cEscape.Name = StringTable.StringPool.GetString(352855);
			this.cEscape.Size = new Size(120, 48);
			this.cEscape.SubItemsExpandWidth = 16;
			this.cEscape.TabIndex = 3;
			this.cEscape.Text = StringTable.StringPool.GetString(8831);
			this.cEscape.TextE = StringTable.StringPool.GetString(22144);
			this.cEscape.TextN = StringTable.StringPool.GetString(352888);
			this.cEscape.Click += new EventHandler(this.cEscape_Click);
			//
			// cbRows
			//
			this.cbRows.AccessibleRole = AccessibleRole.PushButton;
			this.cbRows.Font = new Font(StringTable.StringPool.GetString(21598), 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.cbRows.Image = StringTable.Resources2.wrem32;
			this.cbRows.Location = new Point(12, 5);
			this.cbRows.Name = StringTable.StringPool.GetString(352907);
			this.cbRows.Size = new Size(120, 48);
			this.cbRows.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
				this.cbDeleteRow,
				this.cbAddRow});
			this.cbRows.SubItemsExpandWidth = 16;
			this.cbRows.TabIndex = 1;
			this.cbRows.Text = StringTable.StringPool.GetString(352940);
			this.cbRows.TextE = StringTable.StringPool.GetString(352971);
			this.cbRows.TextN = StringTable.StringPool.GetString(352988);
			//
			// cbDeleteRow
			//
			this.cbDeleteRow.GlobalItem = false;
			this.cbDeleteRow.Image = StringTable.Resources2.wrem16;
			this.cbDeleteRow.Image32 = StringTable.Resources2.wrem32;
			this.cbDeleteRow.Name = StringTable.StringPool.GetString(353017);
			this.cbDeleteRow.Text = StringTable.StringPool.GetString(352940);
			this.cbDeleteRow.TextE = StringTable.StringPool.GetString(353062);
			this.cbDeleteRow.TextN = StringTable.StringPool.GetString(353085);
			this.cbDeleteRow.Execute += new ButtonItemPro.ExecuteHandler(this.cbDeleteRow_Execute);
			//
			// cbAddRow
			//
			this.cbAddRow.GlobalItem = false;
			this.cbAddRow.Image = StringTable.Resources2.wadd16;
			this.cbAddRow.Image32 = StringTable.Resources2.wadd32;
			this.cbAddRow.Name = StringTable.StringPool.GetString(353114);
			this.cbAddRow.Text = StringTable.StringPool.GetString(353153);
			this.cbAddRow.TextE = StringTable.StringPool.GetString(352971);
			this.cbAddRow.TextN = StringTable.StringPool.GetString(352988);
			this.cbAddRow.Execute += new ButtonItemPro.ExecuteHandler(this.cbAddRow_Execute);
			//
			// grid_vat
			//
			this.grid_vat.AllowFilter = false;
			this.grid_vat.AllowUserToAddRows = false;
			this.grid_vat.AllowUserToDeleteRows = false;
			this.grid_vat.AllowUserToOrderColumns = true;
			this.grid_vat.AutoEnterPressedIgnoredColumns = null;
			this.grid_vat.BackgroundColor = Color.White;
			dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleCenter;
			dataGridViewCellStyle1.BackColor = SystemColors.Control;
			dataGridViewCellStyle1.Font = new Font(StringTable.StringPool.GetString(21598), 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
			dataGridViewCellStyle1.ForeColor = SystemColors.WindowText;
			dataGridViewCellStyle1.SelectionBackColor = SystemColors.Highlight;
			dataGridViewCellStyle1.SelectionForeColor = SystemColors.HighlightText;
			dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
			this.grid_vat.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
			this.grid_vat.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.grid_vat.ColumnWhereEnterSimulatesClick = null;
			dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle2.BackColor = SystemColors.Window;
			dataGridViewCellStyle2.Font = new Font(StringTable.StringPool.GetString(21598), 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
			dataGridViewCellStyle2.ForeColor = SystemColors.ControlText;
			dataGridViewCellStyle2.SelectionBackColor = SystemColors.Highlight;
			dataGridViewCellStyle2.SelectionForeColor = SystemColors.ControlText;
			dataGridViewCellStyle2.WrapMode = DataGridViewTriState.False;
			this.grid_vat.DefaultCellStyle = dataGridViewCellStyle2;
			this.grid_vat.Dock = DockStyle.Fill;
			this.grid_vat.GridColor = Color.FromArgb(208, 215, 229);
			this.grid_vat.Location = new Point(0, 0);
			this.grid_vat.MultiSelect = false;
			this.grid_vat.Name = StringTable.StringPool.GetString(318929);
			this.grid_vat.PrefUserName = null;
			this.grid_vat.Size = new Size(417, 316);
			this.grid_vat.TabIndex = 0;
			//
			// ParamForeignVatForm
			//
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(417, 374);
			this.Controls.Add(this.grid_vat);
			this.Controls.Add(this.cBlueInfo);
			this.Icon = (Icon)resources.GetObject(StringTable.StringPool.GetString(9451));
			this.Name = StringTable.StringPool.GetString(1490332);
			this.Text = StringTable.StringPool.GetString(1490371);
			this.FormClosing += new FormClosingEventHandler(this.Form_Closing);
			this.FormClosed += new FormClosedEventHandler(this.Form_Closed);
			this.Load += new EventHandler(this.Form_Load);
			this.Resize += new EventHandler(this.mBoutonsBasResize);
			this.cBlueInfo.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.grid_vat)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion
	}
}
