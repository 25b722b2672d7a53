/*
 * Shows an editable grid of rows loaded by a single query and writes the user's changes back in
 * one transaction. The constructor runs the query and binds its first table to the grid. It then
 * builds the columns: an integer column, a code column, a combo column that is added only under
 * certain settings, and a hidden identifier column. Deletions are queued in _deletedCodes, while
 * additions and edits are tracked by DataRow state. BeenModified reads both to decide whether to
 * prompt on close. CbSaveClick replays the deletions and then the additions and edits, commits,
 * refreshes Globals.MagaCount and closes the form. An optional customizer object can rewrite the
 * query and each command, and is also called on load and after close.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using Dialogs2;
using MercatorApi;
using RennoRio._BaseClasses;
using RennoRio.BoutonsPro;
using RennoRio.GridPro;
using RennoRio.ICustomizers;
using RennoRio.Interfaces;

namespace RennoRio.Forms.Param
{
	public class ParamWarehousesForm : BaseForm, IExternalForm
	{
		/// <summary>
		/// Set just before the form closes itself after a successful save, so that BeenModified
		/// returns false and FormClosing does not ask for confirmation.
		/// </summary>
		private bool _stayClosed;
		private IContainer components;
		private BleuPro panelButtons;
		private ButtonXPro actions;
		private ButtonItemPro contextMenuInsert;
		private ButtonItemPro cmnuDelete;
		private ButtonXPro save;
		private ButtonXPro cancel;
		private DataGridViewXPro Gridwarehouse;
		private ButtonItemPro cmnuInsert;

		/// <summary>
		/// Holds the hidden identifier values of removed rows that already had one.
		/// DataRowCollection.Remove detaches a row instead of marking it Deleted, so the row state
		/// alone would not record these removals.
		/// </summary>
		private readonly List<string> _deletedCodes = new List<string>();
		/// <summary>
		/// Created by reflection and may be null. Every use first tests whether it implements the
		/// interface needed at that point.
		/// </summary>
		private readonly object customizer = _Divers.InstanciateObjectWithReflection(
			StringPool.GetString(704897), StringPool.GetString(704908));

		/// <summary>
		///     Constructeur.
		/// </summary>
		public ParamWarehousesForm()
		{
			InitializeComponent();

			if (!Globals.DesignModeFlag) MinimumSize = new Size(433, 410);

			Text = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1613734),
			                          StringPool.GetString(1613771), StringPool.GetString(1613705));

			// The customizer may rewrite the query text before it runs.
			var SSQL = StringPool.GetString(1613804);

			if (customizer != null)
				if (customizer is IStringUpdater)
				{
					var updater = (IStringUpdater) customizer;
					SSQL = updater.StringUpdate(SSQL);
				}
			var DsParams = MercatorApi.Api.Zselect(Globals.RepData, SSQL);

			// When the query fails, the buttons and grid are disabled and no columns are built.
			// The DataSource stays null, so BeenModified reports no changes and closing the form
			// does not prompt.
			if (DsParams == null)
			{
				panelButtons.Enabled = false;
				Grid.Enabled = false;

				return;
			}


			MercatorApi.Api.TrimEndDataSet(DsParams);
			// Marks every row Unchanged after the trim, so that only later grid edits appear as
			// Added or Modified to BeenModified and to the save loop.
			DsParams.Tables[0].AcceptChanges();


			// Overrides the designer value, so the grid shows an empty new-row line at the bottom.
			Grid.AutoGenerateColumns = false;
			Grid.AllowUserToAddRows = true;
			Grid.AllowFilter = false;

			Grid.DataSource = DsParams.Tables[0];

			//Build columns
			var ColDectionnaire = new DataGridViewIntegerInputColumn();
			ColDectionnaire.Name = StringPool.GetString(1613380);
			ColDectionnaire.HeaderText = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(972175), StringPool.GetString(972180),
			                                                StringPool.GetString(972185));
			ColDectionnaire.Width = 35;
			ColDectionnaire.DataPropertyName = StringPool.GetString(1613380);
			ColDectionnaire.MinValue = 0;
			ColDectionnaire.MaxValue = 999;
			ColDectionnaire.SortMode = DataGridViewColumnSortMode.NotSortable;
			// Like every column built here, this one is NotSortable, and filtering is off. This
			// keeps grid row indexes equal to DataTable row indexes, which the menu handlers rely
			// on.
			var InxPos = Grid.Columns.Add(ColDectionnaire);

			var ColCode = new DataGridViewTextBoxColumn();
			ColCode.Name = StringPool.GetString(17453);
			ColCode.HeaderText = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(572000), StringPool.GetString(571991),
			                                        StringPool.GetString(571984));
			ColCode.Width = 150;
			ColCode.DataPropertyName = StringPool.GetString(17453);
			// Requires the query to return a second table with at least one row; the code column's
			// input length limit comes from there.
			ColCode.MaxInputLength = Convert.ToInt32(DsParams.Tables[1].Rows[0][StringPool.GetString(270835)]);
			ColCode.SortMode = DataGridViewColumnSortMode.NotSortable;
			var IndxCOde = Grid.Columns.Add(ColCode);


			// The combo column exists only when both conditions hold. Grid_DefaultValuesNeeded and
			// the save loop therefore test Columns.Contains before using it.
			if (Globals.ParamsMap[StringPool.GetString(249840)] == StringPool.GetString(249857))
				if (Globals.OptionsValue.IndexOf(StringPool.GetString(32914)) > -1)
				{
					var LstValues = new List<TorlevikComboItem>();
					// The empty first item is the value Grid_DefaultValuesNeeded assigns to new
					// rows.
					LstValues.Add(new TorlevikComboItem(@"", @""));
					LstValues.Add(new TorlevikComboItem(
					              	_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1614026), StringPool.GetString(1614057),
					              	                   StringPool.GetString(1614084)), StringPool.GetString(81429)));
					LstValues.Add(new TorlevikComboItem(
					              	_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1614115), StringPool.GetString(1614144),
					              	                   StringPool.GetString(1614169)), StringPool.GetString(10191)));
					LstValues.Add(new TorlevikComboItem(
					              	_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1614200), StringPool.GetString(1614247),
					              	                   StringPool.GetString(1614308)), StringPool.GetString(2627)));

					var ColMgAsp = new DataGridViewComboBoxExColumn();
					ColMgAsp.DropDownStyle = ComboBoxStyle.DropDownList;
					ColMgAsp.Name = StringPool.GetString(1360514);
					ColMgAsp.HeaderText = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1614363), StringPool.GetString(1614402),
					                                         StringPool.GetString(1614439));
					ColMgAsp.DataPropertyName = StringPool.GetString(1360514);
					ColMgAsp.DataSource = LstValues;
					ColMgAsp.DisplayMember = StringPool.GetString(9685);
					ColMgAsp.ValueMember = StringPool.GetString(9708);
					ColMgAsp.Width = 180;
					ColMgAsp.SortMode = DataGridViewColumnSortMode.NotSortable;
					var IndxMgasp = Grid.Columns.Add(ColMgAsp);
				}

			// Hidden column bound to the identifier. It is empty for rows that have not been saved
			// yet, and CbSaveClick fills it in.
			var Indx = Grid.Columns.Add(StringPool.GetString(4610), StringPool.GetString(4610));
			Grid.Columns[StringPool.GetString(4610)].DataPropertyName = StringPool.GetString(4610);
			Grid.Columns[StringPool.GetString(4610)].Visible = false;

			Grid.DefaultValuesNeeded += Grid_DefaultValuesNeeded;

			_Divers.FitFormToGridWidth(this, Grid);
		}


		#region Interface

		/// <summary>
		///     Utilisation interne
		/// </summary>
		public DataGridViewXPro Grid
		{
			get { return Gridwarehouse; }
		}

		#endregion

		#region Gestion Evenements Globaux

		/// <summary>
		///     Gestion appel fonction pour initialiser une row a ses valeurs par defaut
		/// </summary>
		private void Grid_DefaultValuesNeeded(object sender, DataGridViewRowEventArgs e)
		{
			// Only rows started on the grid's new-row line reach this handler. Rows added from the
			// menu keep DBNull, which becomes an empty string when ToString is called at save.
			if (Gridwarehouse.Columns.Contains(StringPool.GetString(1360514)))
				e.Row.Cells[StringPool.GetString(1360514)].Value = ""; //On met la premiere valeur par defaut de la combo
		}

		private void ParamWarehousesForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (BeenModified())
				if (!Dialogs.AnswerYesNo(MercatorApi.Api.Iif_langue(Globals.Langue, 8)))
					e.Cancel = true;
		}

		private void ParamWarehousesForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			if (customizer != null)
				if (customizer is IFormClosedCustomizer)
				{
					var updater = (IFormClosedCustomizer) customizer;
					updater.FormClosedCustomize(this);
				}
		}

		private void ParamWarehousesForm_Resize(object sender, EventArgs e)
		{
			// Keeps both buttons at a fixed distance from the right edge. For example, a width of
			// 433 puts cancel at 148 and save at 280.
			cancel.Left = Width - 285;
			save.Left = Width - 153;
		}

		private void CbCancelClick(object sender, EventArgs e)
		{
			Close();
		}

		private void CbSaveClick(object sender, EventArgs e)
		{
			// With nothing to write, the form closes at once without opening a connection.
			if (BeenModified() == false)
			{
				Close(); //Rien a faire
				return;
			}

			// A blank or whitespace-only code stops the save. The offending cell gets focus and no
			// message is shown.
			foreach (DataGridViewRow Row in Grid.Rows)
				if (Row.Cells[StringPool.GetString(17453)].Value != null)
					if (Row.Cells[StringPool.GetString(17453)].Value.ToString().Trim() == "")
					{
						Gridwarehouse.CurrentCell = Row.Cells[StringPool.GetString(17453)];
						Gridwarehouse.Focus();
						return;
					}
			var TableTmp = (DataTable) Gridwarehouse.DataSource;

			var CnnConnection = new MercatorSqlConnection(Globals.RepData);
			if (CnnConnection.Connection == null)
			{
				Dialogs.Stop(CnnConnection.LastError);
				return;
			}
			// Deletions run first, then additions and edits. Any failed statement rolls back
			// everything, closes the connection and returns while leaving the form open.
			using (var CmdSqlTransaction = CnnConnection.Connection.BeginTransaction())
			{
				//Delete
				using (var cmdDelete =
					new SqlCommand(StringPool.GetString(1612841), CnnConnection.Connection, CmdSqlTransaction))
				{
					foreach (var Code in _deletedCodes)
					{
						// The parameter is added again on each pass and cleared after execution,
						// so one command object serves every queued code.
						cmdDelete.Parameters.Add(StringPool.GetString(30963), SqlDbType.Char, 10).Value = Code;
						MercatorApi.Api.ZstoperrorString2 = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(708850),
						                                                       StringPool.GetString(708917),
						                                                       StringPool.GetString(708994)) + Code;
						if (MercatorApi.Api.SqlExec(cmdDelete) == false)
						{
							MercatorApi.Api.SafeRollback(CmdSqlTransaction);
							CnnConnection.Connection.Close();
							CnnConnection.Connection.Dispose();
							return;
						}
						cmdDelete.Parameters.Clear();
					}
				}

				var SUPERSQL = StringPool.GetString(1612908);

				using (var cmdInsert = new SqlCommand(SUPERSQL, CnnConnection.Connection, CmdSqlTransaction))
				{
					// Skips rows whose code is null or blank, as well as unchanged rows. New and
					// edited rows go through the same statement.
					foreach (DataRow RowTmp in TableTmp.Rows)
						if (RowTmp[StringPool.GetString(17453)] != DBNull.Value)
							if (RowTmp[StringPool.GetString(17453)].ToString().Trim() != "")
								if ((RowTmp.RowState == DataRowState.Added) || (RowTmp.RowState == DataRowState.Modified))
								{
									// A missing identifier is generated and written back into the
									// row, so the grid row keeps it after the save.
									if ((RowTmp[StringPool.GetString(4610)] == DBNull.Value) ||
									    (RowTmp[StringPool.GetString(4610)].ToString() == ""))
										RowTmp[StringPool.GetString(4610)] = MercatorApi.Api.Ident();

									cmdInsert.Parameters.Add(StringPool.GetString(30963), SqlDbType.Char, 10).Value =
										RowTmp[StringPool.GetString(4610)];
									cmdInsert.Parameters.Add(StringPool.GetString(741336), SqlDbType.Char).Value =
										RowTmp[StringPool.GetString(17453)];
									// Sends an empty string when the combo column was not built.
									cmdInsert.Parameters.Add(StringPool.GetString(1613348), SqlDbType.Char).Value =
										Gridwarehouse.Columns.Contains(StringPool.GetString(1360514))
											? RowTmp[StringPool.GetString(1360514)].ToString()
											: String.Empty;
									// An empty integer cell is sent as 0.
									cmdInsert.Parameters.Add(StringPool.GetString(1613363), SqlDbType.Int).Value =
										RowTmp[StringPool.GetString(1613380)] == DBNull.Value
											? 0
											: RowTmp[StringPool.GetString(1613380)];

									// Runs once per row, after the parameters are set, so the
									// customizer sees and can change the final command.
									if (customizer != null)
										if (customizer is ISqlCommandUpdater)
										{
											var updater = (ISqlCommandUpdater) customizer;
											updater.SqlCommandUpdate(cmdInsert, this);
										}
									MercatorApi.Api.ZstoperrorString2 = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(709814),
									                                                       StringPool.GetString(709875),
									                                                       StringPool.GetString(709950)) +
									                                    RowTmp[StringPool.GetString(17453)];
									if (MercatorApi.Api.SqlExec(cmdInsert) == false)
									{
										MercatorApi.Api.SafeRollback(CmdSqlTransaction);
										CnnConnection.Connection.Close();
										CnnConnection.Connection.Dispose();
										return;
									}
									cmdInsert.Parameters.Clear();
								}
				}
				CmdSqlTransaction.Commit();


				// Runs on the same connection after the commit and stores the first row's count
				// value in Globals.MagaCount.
				var DsRslt = MercatorApi.Api.Zselect(CnnConnection, StringPool.GetString(1613395));
				if (DsRslt != null)
					Globals.MagaCount =
						Convert.ToInt32(DsRslt.Tables[0].Rows[0][StringPool.GetString(799268)]); //on set le param sans le sauvegarder

				CnnConnection.Connection.Close();
				CnnConnection.Connection.Dispose();


				// Sends the new count as text appended to a pooled command string.
				if (Globals.TunnelInstance != null)
				{
					var Cmd = StringPool.GetString(1613494) + Globals.MagaCount.ToString();
					Globals.TunnelInstance.DoCmd(Cmd, true);
				}


				//on ferme
				_stayClosed = true;
				Close();
			}
		}

		/// <summary>
		/// Returns false once the form is closing itself, when save is disabled, or when there is
		/// no data. Otherwise it returns true if any deletions are queued or any row is Added or
		/// Modified.
		/// </summary>
		private bool BeenModified()
		{
			if ((_stayClosed) || (save.Enabled == false))
				return false;

			if (Grid.DataSource == null)
				return false;

			if (_deletedCodes.Count > 0)
				return true;

			var DtSrc = (DataTable) Grid.DataSource;

			foreach (DataRow Row in DtSrc.Rows)
				if ((Row.RowState == DataRowState.Added) || (Row.RowState == DataRowState.Modified))
					return true;

			return false;
		}

		/// <summary>
		///     Handles the Execute event of the cmnuDelete item.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
		private void CmnuDeleteClick(object sender, EventArgs e)
		{
			// Acts on the first selected cell; MultiSelect is off, so there is at most one. An
			// index equal to the row count points at the grid's new-row line and is ignored.
			var DtSrc = (DataTable) Grid.DataSource;
			if (Grid.SelectedCells != null)
				if (Grid.SelectedCells.Count > 0)
					if (Grid.SelectedCells[0].RowIndex < DtSrc.Rows.Count)
					{
						var strUdpWhere = "";
						if (DtSrc.Rows[Grid.SelectedCells[0].RowIndex][StringPool.GetString(4610)] != DBNull.Value)
							strUdpWhere =
								DtSrc.Rows[Grid.SelectedCells[0].RowIndex][StringPool.GetString(4610)].ToString();

						// The row whose identifier matches a value read from ParamsMap cannot be
						// removed; an error message is shown instead.
						if (strUdpWhere ==
						    Globals.ParamsMap[StringPool.GetString(752011)])
						{
							Dialogs.Stop(Api.Iif_langue(Globals.Langue, 13));
							return;
						}
						// A row never saved has no identifier and is dropped without queuing a
						// delete.
						if (strUdpWhere != "")
							_deletedCodes.Add(strUdpWhere);

						DtSrc.Rows.Remove(DtSrc.Rows[Grid.SelectedCells[0].RowIndex]);
					}
		}

		/// <summary>
		///     Handles the Execute event of the contextMenuInsert item.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
		private void ContextMenuInsertClick(object sender, EventArgs e)
		{
			var DtSrc = (DataTable) Grid.DataSource;
			// Appends a blank row at the end of the table.
			DtSrc.Rows.Add(DtSrc.NewRow());
		}

		/// <summary>
		///     Handles the Execute event of the cmnuInsert item.
		/// </summary>
		private void CmnuInsertClick(object sender, EventArgs e)
		{
			var DtSrc = (DataTable) Grid.DataSource;
			// With an empty table there is no selection to insert before, so the new row is
			// appended instead.
			if (DtSrc.Rows.Count == 0)
			{
				ContextMenuInsertClick(null, null);
				return;
			}

			if (Grid.SelectedCells != null)
				if (Grid.SelectedCells.Count > 0)
					if (Grid.SelectedCells[0].RowIndex < DtSrc.Rows.Count)
						DtSrc.Rows.InsertAt(DtSrc.NewRow(), Grid.SelectedCells[0].RowIndex);
		}

		private void ParamWarehousesForm_Load(object sender, EventArgs e)
		{
			// Lets the customizer adjust the form once it is loaded.
			if (customizer != null)
				if (customizer is IFormLoadCustomizer)
				{
					var updater = (IFormLoadCustomizer) customizer;
					updater.FormLoadCustomize(this);
				}
		}

		#endregion

		#region Windows Form Designer generated code

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
				components.Dispose();
			base.Dispose(disposing);
		}

		/// <summary>
		/// The designer sets AllowUserToAddRows to false here, and the constructor later turns it
		/// back on. The actions button hosts the three menu items whose Execute events go to the
		/// delete and insert handlers.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			var dataGridViewCellStyle1 = new DataGridViewCellStyle();
			var dataGridViewCellStyle2 = new DataGridViewCellStyle();
			var resources = new ComponentResourceManager(typeof (ParamWarehousesForm));
			panelButtons = new BleuPro();
			save = new ButtonXPro();
			cancel = new ButtonXPro();
			actions = new ButtonXPro();
			cmnuDelete = new ButtonItemPro();
			contextMenuInsert = new ButtonItemPro();
			cmnuInsert = new ButtonItemPro();
			Gridwarehouse = new DataGridViewXPro(components);
			panelButtons.SuspendLayout();
			((ISupportInitialize) (Gridwarehouse)).BeginInit();
			SuspendLayout();
			// 
			// panelButtons
			// 
			panelButtons.Controls.Add(save);
			panelButtons.Controls.Add(cancel);
			panelButtons.Controls.Add(actions);
			panelButtons.Dock = DockStyle.Bottom;
			panelButtons.Location = new Point(0, 316);
			panelButtons.MaximumSize = new Size(0, 0);
			panelButtons.MinimumSize = new Size(0, 0);
			panelButtons.Name = StringPool.GetString(352758);
			panelButtons.PrefUserName = null;
			panelButtons.Size = new Size(417, 58);
			panelButtons.TabIndex = 1;
			// 
			// save
			// 
			save.AccessibleRole = AccessibleRole.PushButton;
			save.Font = new Font(StringPool.GetString(21598), 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte) (0)));
			save.Image = Resources2.saveclose32;
			save.Location = new Point(278, 5);
			save.Name = StringPool.GetString(352775);
			save.Size = new Size(120, 48);
			save.SubItemsExpandWidth = 16;
			save.TabIndex = 4;
			save.Text = StringPool.GetString(352808);
			save.TextE = StringPool.GetString(352831);
			save.TextN = StringPool.GetString(352840);
			save.Click += CbSaveClick;
			// 
			// cancel
			// 
			cancel.AccessibleRole = AccessibleRole.PushButton;
			cancel.DialogResult = DialogResult.Cancel;
			cancel.Font = new Font(StringPool.GetString(21598), 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte) (0)));
			cancel.Image = Resources2.cancelclose32;
			cancel.Location = new Point(144, 5);
			cancel.Name = StringPool.GetString(352855);
			cancel.Size = new Size(120, 48);
			cancel.SubItemsExpandWidth = 16;
			cancel.TabIndex = 3;
			cancel.Text = StringPool.GetString(8831);
			cancel.TextE = StringPool.GetString(22144);
			cancel.TextN = StringPool.GetString(352888);
			cancel.Click += CbCancelClick;
			// 
			// actions
			// 
			actions.AccessibleRole = AccessibleRole.PushButton;
			actions.Font = new Font(StringPool.GetString(21598), 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte) (0)));
			actions.Image = Resources2.wrem32;
			actions.Location = new Point(12, 5);
			actions.Name = StringPool.GetString(352907);
			actions.Size = new Size(120, 48);
			actions.SubItems.AddRange(new BaseItem[]
			                          	{
			                          		cmnuDelete,
			                          		contextMenuInsert,
			                          		cmnuInsert
			                          	});
			actions.SubItemsExpandWidth = 16;
			actions.TabIndex = 1;
			actions.Text = StringPool.GetString(352940);
			actions.TextE = StringPool.GetString(352971);
			actions.TextN = StringPool.GetString(352988);
			// 
			// cmnuDelete
			// 
			cmnuDelete.GlobalItem = false;
			cmnuDelete.Image = Resources2.wrem16;
			cmnuDelete.Image32 = Resources2.wrem32;
			cmnuDelete.Name = StringPool.GetString(353017);
			cmnuDelete.Text = StringPool.GetString(352940);
			cmnuDelete.TextE = StringPool.GetString(353062);
			cmnuDelete.TextN = StringPool.GetString(353085);
			cmnuDelete.Execute += CmnuDeleteClick;
			// 
			// contextMenuInsert
			// 
			contextMenuInsert.GlobalItem = false;
			contextMenuInsert.Image = Resources2.wadd16;
			contextMenuInsert.Image32 = Resources2.wadd32;
			contextMenuInsert.Name = StringPool.GetString(353114);
			contextMenuInsert.Text = StringPool.GetString(353153);
			contextMenuInsert.TextE = StringPool.GetString(352971);
			contextMenuInsert.TextN = StringPool.GetString(352988);
			contextMenuInsert.Execute += ContextMenuInsertClick;
			// 
			// cmnuInsert
			// 
			cmnuInsert.GlobalItem = false;
			cmnuInsert.Image = Resources2.wins16;
			cmnuInsert.Image32 = Resources2.wins32;
			cmnuInsert.Name = StringPool.GetString(713720);
			cmnuInsert.Text = StringPool.GetString(713765);
			cmnuInsert.TextE = StringPool.GetString(713792);
			cmnuInsert.TextN = StringPool.GetString(713815);
			cmnuInsert.Execute += CmnuInsertClick;
			// 
			// Gridwarehouse
			// 
			Gridwarehouse.AllowFilter = false;
			Gridwarehouse.AllowUserToAddRows = false;
			Gridwarehouse.AllowUserToDeleteRows = false;
			Gridwarehouse.AllowUserToOrderColumns = true;
			Gridwarehouse.AutoEnterPressedIgnoredColumns = null;
			Gridwarehouse.BackgroundColor = Color.White;
			dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleCenter;
			dataGridViewCellStyle1.BackColor = SystemColors.Control;
			dataGridViewCellStyle1.Font = new Font(StringPool.GetString(21598), 8.25F, FontStyle.Regular, GraphicsUnit.Point,
			                                       ((byte) (0)));
			dataGridViewCellStyle1.ForeColor = SystemColors.WindowText;
			dataGridViewCellStyle1.SelectionBackColor = SystemColors.Highlight;
			dataGridViewCellStyle1.SelectionForeColor = SystemColors.HighlightText;
			dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
			Gridwarehouse.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
			Gridwarehouse.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			Gridwarehouse.ColumnWhereEnterSimulatesClick = null;
			dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle2.BackColor = SystemColors.Window;
			dataGridViewCellStyle2.Font = new Font(StringPool.GetString(21598), 8.25F, FontStyle.Regular, GraphicsUnit.Point,
			                                       ((byte) (0)));
			dataGridViewCellStyle2.ForeColor = SystemColors.ControlText;
			dataGridViewCellStyle2.SelectionBackColor = SystemColors.Highlight;
			dataGridViewCellStyle2.SelectionForeColor = SystemColors.ControlText;
			dataGridViewCellStyle2.WrapMode = DataGridViewTriState.False;
			Gridwarehouse.DefaultCellStyle = dataGridViewCellStyle2;
			Gridwarehouse.Dock = DockStyle.Fill;
			Gridwarehouse.GridColor = Color.FromArgb(208, 215, 229);
			Gridwarehouse.Location = new Point(0, 0);
			Gridwarehouse.MultiSelect = false;
			Gridwarehouse.Name = StringPool.GetString(318929);
			Gridwarehouse.PrefUserName = null;
			Gridwarehouse.Size = new Size(417, 316);
			Gridwarehouse.TabIndex = 0;
			// 
			// ParamWarehousesForm
			// 
			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new Size(417, 374);
			Controls.Add(Gridwarehouse);
			Controls.Add(panelButtons);
			Icon = ((Icon) (resources.GetObject(StringPool.GetString(9451))));
			Name = StringPool.GetString(1613666);
			Text = StringPool.GetString(1613705);
			FormClosing += ParamWarehousesForm_FormClosing;
			FormClosed += ParamWarehousesForm_FormClosed;
			Load += ParamWarehousesForm_Load;
			Resize += ParamWarehousesForm_Resize;
			panelButtons.ResumeLayout(false);
			((ISupportInitialize) (Gridwarehouse)).EndInit();
			ResumeLayout(false);
		}

		#endregion

		#region IExternalForm Members

		/// <summary>
		/// Closes through the normal path, so unsaved changes still trigger the FormClosing prompt.
		/// </summary>
		void IExternalForm.Close()
		{
			Close();
		}

		/// <summary>
		/// Reads and writes the form's own Name.
		/// </summary>
		string IExternalForm.Name
		{
			get { return Name; }
			set { Name = value; }
		}

		#endregion
	}
}
