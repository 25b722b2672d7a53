/*
 * Lets the user choose rows from a grid, group them into numbered notices, and write those notices
 * to the database in one transaction. The constructor binds the given DataTable to the grid and
 * takes the first notice number from that table's first row. SetNumber_Click fills the Number
 * column. Each selected, unforced row with a positive total gets its own number, and all selected
 * rows sharing one Forced value share a single number. The context-menu entries edit the Select
 * and Forced columns of that same DataTable. buttonCreate_Click renumbers, warns about mixed
 * NumIdf groups, inserts one header plus its detail rows per number, and on success closes and
 * refilters the parent SigForm.
 */
using DevComponents.DotNetBar;
using MercatorApi;
using RennoRio.GridPro;
using RennoRio.Forms.Booking;
using RennoRio.Sig;
using RennoRio._BaseClasses;
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;


namespace RennoRio.Forms.Sig
{
	/// <summary>
	/// Dialog that works directly on the DataTable it receives, so the Select, Forced and Number
	/// columns it rewrites are the caller's own rows.
	/// </summary>
	public class SigImmCreateForm : BaseForm
	{
		/// <summary>
		/// First number handed out by SetNumber_Click, and the number the parent form is filtered
		/// on after a successful creation.
		/// </summary>
		private int intNumAppel;

		/// <summary>
		/// Parent form that is refiltered after creation; null is allowed, and then the refilter is
		/// skipped.
		/// </summary>
		private SigForm c_frm;

		private IContainer components;

		private Panel panelButtons;

		private DataGridViewXPro GridProL;

		private ButtonX buttonCreate;

		public SigImmCreateForm(DataTable dt, SigForm sigForm) : base("SigImmCreateForm")
		{
			c_frm = sigForm;
			// Needs at least one row in dt, and its Number must convert to int. For example, a
			// first-row Number of 41 makes numbering start at 42.
			intNumAppel = Convert.ToInt32(dt.Rows[0]["Number"]) + 1;
			// Designer setup runs first, so the settings below override it, such as MultiSelect
			// (false there, true here) and the form Text.
			InitializeComponent();
			Text = _Divers.Iif_langue(Globals.Langue, "Création d'Avis a imprimer", "Sending Advice for Print ", "Boletín a Imprimir");
			
			//Apparence
			if (!Globals.DesignMode) TouchControls.Add(panelButtons);
			panelButtons.BackColor = Globals.FormBackColorValue;
			buttonCreate.Text = _Divers.Iif_langue(Globals.Langue, "Créer les avis", "Create Advices", "Crear boletines");
			//Design de la grille
			GridProL.AllowRupture = false;
			GridProL.AutoGenerateColumns = false;
			GridProL.DataSource = dt;
			GridProL.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			GridProL.MultiSelect = true;
			
			Dialogs2.CheckBoxColumn select = new Dialogs2.CheckBoxColumn();
			select.Name = "Select";
			select.HeaderText = "";
			select.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
			select.Width = 25;
			select.CheckValueChecked = true;
			select.CheckValueUnchecked = false;
			select.DataPropertyName = "Select";
			int indSelect = GridProL.Columns.Add(select);
			
			int indImm = GridProL.Columns.Add("DateImm", _Divers.Iif_langue(Globals.Langue, "IMMAT.", "IMMAT.", "Nr Matric."));
			GridProL.Columns["DateImm"].Width = 68;
			GridProL.Columns["DateImm"].DataPropertyName = "DateImm";
			// Both patterns format DateImm as digit groups 00.00.00/0000; they differ only in
			// whether the slash is escaped.
			GridProL.Columns["DateImm"].DefaultCellStyle.Format = Api.Iif(Globals.DateMdyFlag, "00\\.00\\.00\\/0000", "00\\.00\\.00/0000");
			GridProL.Columns["DateImm"].ReadOnly = true;
			
			int indExp = GridProL.Columns.Add("CodExp", _Divers.Iif_langue(Globals.Langue, "EXPED.", "SHIP.", "REM."));
			GridProL.Columns["CodExp"].Width = 75;
			GridProL.Columns["CodExp"].DataPropertyName = "CodExp";
			GridProL.Columns["CodExp"].ReadOnly = true;
			
			int indStc = GridProL.Columns.Add("NumStc", _Divers.Iif_langue(Globals.Langue, "STC", "STC", "Nr"));
			GridProL.Columns["NumStc"].Width = 75;
			GridProL.Columns["NumStc"].DataPropertyName = "NumStc";
			GridProL.Columns["NumStc"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
			GridProL.Columns["NumStc"].ReadOnly = true;
			
			DataGridViewHidableButtonXColumn buttonCol = new DataGridViewHidableButtonXColumn();
			buttonCol.Name = "Btn";
			buttonCol.Image = Dialogs2.Resources2._catch;

			GridProL.Columns.Add(buttonCol);
			GridProL.Columns["Btn"].Width = 34;
			GridProL.Columns["Btn"].HeaderText = "";

			int indIdf = GridProL.Columns.Add("NumIdf", _Divers.Iif_langue(Globals.Langue, "N° Idf.", "Id. No.", "N° Id"));
			GridProL.Columns["NumIdf"].Width = 85;
			GridProL.Columns["NumIdf"].DataPropertyName = "NumIdf";
			GridProL.Columns["NumIdf"].ReadOnly = true;
			
			int indAdr = GridProL.Columns.Add("Adr1", _Divers.Iif_langue(Globals.Langue, "Adresse", "Address", "Dirección"));
			GridProL.Columns["Adr1"].Width = 185;
			GridProL.Columns["Adr1"].DataPropertyName = "Adr1";
			GridProL.Columns["Adr1"].ReadOnly = true;

			int indCaptio = GridProL.Columns.Add("CaptIO", _Divers.Iif_langue(Globals.Langue, "Utilisateur", "User", "Usuario"));
			GridProL.Columns["CaptIO"].Width = 160;
			GridProL.Columns["CaptIO"].DataPropertyName = "CaptIO";
			GridProL.Columns["CaptIO"].ReadOnly = true;
			
			int indTot = GridProL.Columns.Add("MntTot", _Divers.Iif_langue(Globals.Langue, "TOTAL", "TOTAL", "TOTAL"));
			GridProL.Columns["MntTot"].Width = 73;
			GridProL.Columns["MntTot"].DataPropertyName = "MntTot";
			GridProL.Columns["MntTot"].DefaultCellStyle.Format = Globals.PictCpta;
			GridProL.Columns["MntTot"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
			GridProL.Columns["MntTot"].ReadOnly = true;
			
			int indMnt = GridProL.Columns.Add("Mnt", _Divers.Iif_langue(Globals.Langue, "SOLDE", "BALANCE", "BALANCE"));
			GridProL.Columns["Mnt"].Width = 85;
			GridProL.Columns["Mnt"].DataPropertyName = "Mnt";
			GridProL.Columns["Mnt"].ReadOnly = true;

			int indNum = GridProL.Columns.Add("Number", _Divers.Iif_langue(Globals.Langue, "Avis N°", "Sign No.", "Boletín Nº"));
			GridProL.Columns["Number"].Width = 60;
			GridProL.Columns["Number"].DataPropertyName = "Number";
			GridProL.Columns["Number"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
			GridProL.Columns["Number"].ReadOnly = true;
			
			// Hidden key column: NumImm, CodExp and NumStc together let SetUser_Click and the
			// detail button find a row.
			int indSel = GridProL.Columns.Add("NumImm", "NumImm");
			GridProL.Columns["NumImm"].DataPropertyName = "NumImm";
			GridProL.Columns["NumImm"].Visible = false;

			GridProL.CellSuperClick += new CellSuperClickHandler(GridPro_CellSuperClick);
			GridProL.ContextMenuStripGrid.Items[5].Visible = false;
			GridProL.ContextMenuStripGrid.Items[6].Visible = false;
			int indSepSel = GridProL.ContextMenuStripGrid.Items.Add(new ToolStripSeparator());
			ToolStripMenuItem itemSelect = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, "Tout sélectionner", "Select all", "Seleccionar"));
			itemSelect.Name = "selectAll";
			itemSelect.Click += new EventHandler(SelectColumn_Click);
			ToolStripMenuItem itemUnselect = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, "Tout dé-sélectionner", "Unselect all", "Deseleccionar"));
			itemUnselect.Name = "unselectAll";
			itemUnselect.Click += new EventHandler(SelectColumn_Click);
			GridProL.ContextMenuStripGrid.Items.AddRange(new ToolStripMenuItem[]{itemSelect,itemUnselect});
			int indSepUsr = GridProL.ContextMenuStripGrid.Items.Add(new ToolStripSeparator());
			ToolStripMenuItem itemSetUser = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, "Forcer le nom de l'utilisateur", "Force the name of the user", "Forzar el nombre del usuario"));
			itemSetUser.Name = "SetUser";
			itemSetUser.Click += new EventHandler(SetUser_Click);
			ToolStripMenuItem itemUnsetUser = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, "Annuler le nom forcé de l'utilisateur", "Cancel the forced name of the user", "Anular el nombre forzado del usuario"));
			itemUnsetUser.Name = "UnsetUser";
			itemUnsetUser.Click += new EventHandler(SetUser_Click);
			GridProL.ContextMenuStripGrid.Items.AddRange(new ToolStripMenuItem[]{itemSetUser,itemUnsetUser});
			int indSepNum = GridProL.ContextMenuStripGrid.Items.Add(new ToolStripSeparator());
			ToolStripMenuItem itemSetNumber = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, "Renuméroter les avis", "Renumber the advices", "Renumerar los boletines"));
			itemSetNumber.Name = "SetNumber";
			itemSetNumber.Click += new EventHandler(SetNumber_Click);
			int indSetNum = GridProL.ContextMenuStripGrid.Items.Add(itemSetNumber);
			
			GridProL.ContextMenuStripGrid.Opening += GridPropMenu_Opening;

			// Initial numbering, so the Number column is already filled when the form opens.
			SetNumber_Click(null, null);
		}

		private void GridPropMenu_Opening(object sender, CancelEventArgs e)
		{
			ToolStripItem itemSelect = GridProL.ContextMenuStripGrid.Items["SetUser"];
			// The force-user entries need more than one selected row; with one or none they are
			// disabled.
			itemSelect.Enabled = GridProL.SelectedRows != null && GridProL.SelectedRows.Count > 1;
			GridProL.ContextMenuStripGrid.Items["UnsetUser"].Enabled = GridProL.ContextMenuStripGrid.Items["SetUser"].Enabled;
		}
		
		private void SelectColumn_Click(object sender, EventArgs e)
		{
			ToolStripMenuItem item = (ToolStripMenuItem)sender;
			DataTable dt = (DataTable)GridProL.DataSource;
			foreach (DataRow dr in dt.Rows){
				// Touches every row of the table, not just the selected ones. Number is not
				// recalculated here, but buttonCreate_Click renumbers before it creates anything.
				dr["Select"] = item.Name == "selectAll" ? true : false;
			}
			if (GridProL.CurrentRow != null)
				if (GridProL.CurrentRow.Index >= 0)
					GridProL.InvalidateCell(GridProL.CurrentRow.Cells["Select"]);
		}
		
		private void SetUser_Click(object sender, EventArgs e)
		{
			ToolStripMenuItem item = (ToolStripMenuItem)sender;
			DataTable dt = (DataTable)GridProL.DataSource;
			string val;
			// SetUser stores the value of Api.Ident() in Forced. UnsetUser stores an empty string,
			// which SetNumber_Click treats as "not forced".
			if (item.Name == "SetUser") val = Api.Ident();
			else val = "";
			foreach (DataGridViewRow dgr in GridProL.SelectedRows)
			{
				// The filter matches on NumImm, CodExp and NumStc; only CodExp is quoted, so the
				// other two are used as numeric literals. The code then takes the first match, so
				// each selected grid row must have a row in the table.
				DataRow[] newrow = dt.Select(String.Format("NumImm={0} AND CodExp='{1}' AND NumStc={2}", dgr.Cells["NumImm"].Value
					, dgr.Cells["CodExp"].Value
					, dgr.Cells["NumStc"].Value
				));
				newrow[0]["Forced"] = val;
			}
			// Renumbers at once, so rows that now share a Forced value also share one notice
			// number.
			SetNumber_Click(null, null);
		}

		private void SetNumber_Click(object sender, EventArgs e)
		{
			// Counting restarts from intNumAppel on every call, so the same selection always gives
			// the same numbers. Example with start 11: A (unforced, total 100) gets 11; B and D
			// (both forced "X") get 12; C (unforced, total 0) stays 0.
			int intNumber = intNumAppel;
			DataTable dt = (DataTable)GridProL.DataSource;

			foreach (DataRow r1 in dt.Rows)
			{
				// Resetting first means unselected rows end at 0. It also lets the Number == 0
				// test below spot forced groups that have not been numbered yet.
				r1["Number"] = 0;
			}

			foreach (DataRow r1 in dt.Rows)
			{
				if (Convert.ToBoolean(r1["Select"]))
				{
					if (r1["Forced"].ToString() == "")
					{
						// Unforced rows with a total of zero or less keep 0 and get no notice.
						if (Convert.ToDouble(r1["MntTot"]) > 0)
						{
							r1["Number"] = intNumber;
							intNumber += 1;

						}
					}
					else
					{
						if (r1["Forced"].ToString() != "")
						{
							// The first row of a forced group numbers every selected row with the
							// same Forced value, whatever its total. The group's later rows then
							// see a non-zero Number and are skipped, so the counter moves by one
							// per group.
							if (Convert.ToInt32(r1["Number"]) == 0)
							{
								string strForced = r1["Forced"].ToString();
								foreach (DataRow r2 in dt.Rows)
								{
									if (Convert.ToBoolean(r2["Select"]))
									{
										if (r2["Forced"].ToString() == strForced)
										{
											r2["Number"] = intNumber;
										}
									}
								}
								intNumber += 1;
							}
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Gestion du clic sur les boutons dans la Grille
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void GridPro_CellSuperClick(object sender, DataGridViewCellEventArgs e)
		{
			// Negative indexes come from header clicks; they are ignored.
			if (e.RowIndex >= 0 && e.ColumnIndex >= 0)
			{
				if (GridProL.Columns[e.ColumnIndex].Name == "Btn") // Bouton "Detail"
				{
					if (_Divers.IsModuleSelnora(_Divers.AppCpta))
					{
						// For the Selnora module the detail form opens directly. CodExp has the
						// rupture character stripped and is padded to 5 characters in both
						// branches.
						BookingDetailsForm.ShowStatic(Convert.ToInt32(GridProL.Rows[e.RowIndex].Cells["NumImm"].Value), GridProL.Rows[e.RowIndex].Cells["CodExp"].Value.ToString().Replace(DataGridViewXPro.RuptureChar, "").PadRight(5), Convert.ToInt64(GridProL.Rows[e.RowIndex].Cells["NumStc"].Value));
						return;
					}
					else
					{
						string csCmd = String.Format("NUMIMM {0} AND EXP '{1}' AND STC {2}", GridProL.Rows[e.RowIndex].Cells["NumImm"].Value, GridProL.Rows[e.RowIndex].Cells["CodExp"].Value.ToString().Replace(DataGridViewXPro.RuptureChar, "").PadRight(5), GridProL.Rows[e.RowIndex].Cells["NumStc"].Value);
						// Outside Selnora the detail request goes as a text command through the
						// tunnel, and only when a tunnel instance exists.
						if (Globals.TunnelInstance != null) Globals.TunnelInstance.DoCmdAsync(csCmd);
					}

				}		
			}
		}

		private void buttonCreate_Click(object sender, EventArgs e)
		{
			// Renumbers so the Numbers used below match the current Select and Forced values.
			SetNumber_Click(null, null);//Au cas ou

			// Each distinct Number value in the grid becomes one notice, together with its detail
			// rows. Number 0 marks rows that received no notice number, so it does not become a notice.
			DataTable dtGridToCreate = MercatorApi.Api.DataTableSelectDistinct("Distinct", (DataTable)GridProL.DataSource, "Number", "Number<>0"); ;
			
			string numbers = "";
			
			foreach (DataRow drGridToCreate in dtGridToCreate.Rows)
			{
				// Counts the distinct NumIdf values inside one notice number. More than one is
				// what the warning calls several ships, and the number is added to the list as
				// "-12-15" and so on.
				int doublon = MercatorApi.Api.DataTableCountDistinct((DataTable)GridProL.DataSource, "NumIdf", String.Format("Number={0}", drGridToCreate["Number"]));
				if (doublon > 1)
				{
					numbers = numbers + "-" + drGridToCreate["Number"].ToString();
				}
			}

			if (numbers != "")
			{
				// Cancel stops the process before any database work; OK goes on with the mixed
				// groups unchanged.
				if (!Dialogs.AnswerOkCancel(_Divers.Iif_langue(Globals.Langue, "Attention ! Certains NUMéros d'appels sont utilisés pour plusieurs navires. Cela ne devrait \r\n pas être le cas. \r\nVoici les NUMéros d'avis en anomalie : ", "Careful ! Certain NUMBER of Notice is used for several ships. It should not have to be \r\n the case.These NUMBER of notice concerned : ", "Atención: Ciertos NUMEROS de anuncio se utilizan por varios barcos. Eso no debería ser \r\n el caso. Los NUMEROS de Anuncio implicados: ") + numbers + "\r\n\r\n"))
				{
					return;
				}
			}

			var srv = new MercatorApi.MercatorSqlConnection(Globals.RepDataValue, true);
			// Without a connection, nothing is written and the form stays open.
			if (srv.Connection == null) return;

			SigImm sigm = (SigImm)_SigsStatic.SigByModule(_SigEnum.IMM);

			// The rows of SIGINSERT supply the columns of dtInsertTable, and those columns become
			// the parameters of each header insert.
			DataSet dsInsert = MercatorApi.Api.Zselect(srv, "SELECT * FROM SIGINSERT");

			// If the query gives no data, the connection is closed here, because the normal close
			// further down is never reached.
			if (dsInsert == null)
			{
				srv.Connection.Close();
				srv.Connection.Dispose();
				return;
			}

			// Stays true only if every notice batch runs without a SqlException; it decides both
			// the commit and whether the form closes.
			bool monresultat = true;

			DataTable dtInsertTable = dsInsert.Tables[0];

			// Both SIGINSERT deletes and all notice batches run in this one transaction, so a
			// rollback undoes all of them.
			SqlTransaction sqlTrans = srv.Connection.BeginTransaction();
			try
			{
				SqlCommand cmd = new SqlCommand("", srv.Connection);
				try
				{
					cmd.CommandTimeout = Globals.SqlTimeoutSeconds;
					cmd.Transaction = sqlTrans;

					cmd.CommandText = "DELETE FROM SIGINSERT";
					// If clearing the staging table fails, the failure is ignored.
					try { int n = cmd.ExecuteNonQuery(); }
					catch { }

					// One progress step per notice number.
					Progress.ProgressCreate(dtGridToCreate.Rows.Count);
					foreach (DataRow drGridToCreate in dtGridToCreate.Rows)
					{
						
						Progress.ProgressIncrement(1);

						// Resetting the command text drops the detail inserts added in the
						// previous pass.
						cmd.CommandText = sigm.ReqSqlInsert;

						DataRow[] drNeedCreate = ((DataTable)GridProL.DataSource).Select(String.Format("Number={0}", drGridToCreate["Number"]));

						#region sig insert
						// The lines below write to Rows[0], so this call must leave a row at index
						// 0.
						sigm.FillNewRecord(dtInsertTable, false);
						// With an empty CaptIO, a label is built from the group's first row:
						// NumIdf "N7", the first 10 characters of DateImm, CodExp "AB" and NumStc
						// 3 give "N7-<10 chars>-AB-3".
						if (drNeedCreate[0]["CaptIO"].ToString() == "") dtInsertTable.Rows[0]["CaptIO"] = drNeedCreate[0]["NumIdf"].ToString() + "-" + drNeedCreate[0]["DateImm"].ToString().Substring(0, 10) + "-" + drNeedCreate[0]["CodExp"].ToString() + "-" + drNeedCreate[0]["NumStc"].ToString();
						else dtInsertTable.Rows[0]["CaptIO"] = drNeedCreate[0]["CaptIO"];
						dtInsertTable.Rows[0]["Num"] = drNeedCreate[0]["Number"];
						dtInsertTable.Rows[0]["DateCapt"] = DateTime.Now.Date;
						dtInsertTable.Rows[0]["LUser"] = Globals.ParamsMap["lUserID"];
						dtInsertTable.Rows[0]["InvFlag"] = drNeedCreate[0]["NumIdf"];
						// The header total is the sum over every row with this number; for
						// example, rows of 100 and 50 give 150.
						double dnMnt = Convert.ToDouble(((DataTable)GridProL.DataSource).Compute("Sum(MntTot)", string.Format("Number={0}", drGridToCreate["Number"])));
						dtInsertTable.Rows[0]["MntTot"] = dnMnt;
						dtInsertTable.Rows[0]["NumImm"] = drNeedCreate[0]["DateImm"];
						dtInsertTable.Rows[0]["CodExp"] = drNeedCreate[0]["NumImm"];

						foreach (DataColumn dc in dtInsertTable.Columns)
						{
							// Parameter names are "@" plus the upper-cased column name, so
							// ReqSqlInsert has to use those names.
							cmd.Parameters.AddWithValue("@" + dc.ColumnName.ToUpper(), dtInsertTable.Rows[0][dc]);
						}
						#endregion

						cmd.CommandText += ";\r\n";

						int idxNeed = 0;
						foreach (DataRow drNeed in drNeedCreate)
						{
							// One detail insert per grid row in the group. The suffix 0, 1, 2 and
							// so on keeps parameter names unique inside the single batch; three
							// rows give @FSNA_NUMBER0 to @FSNA_NUMBER2.
							cmd.CommandText += String.Format(@";INSERT INTO fsignotice_air (fsignoticeair_number,fsignoticeair_numimm,fsignoticeair_codexp,fsignoticeair_numstc,fsignoticeair_mntpartial)
											VALUES (@FSNA_NUMBER{0}, @FSNA_NUMIMM{0}, @FSNA_CODEXP{0}, @FSNA_NUMSTC{0}, @FSNA_MNT{0})", idxNeed);
							cmd.Parameters.AddWithValue("@FSNA_NUMBER" + idxNeed, drNeed["Number"].ToString().Trim());
							cmd.Parameters.AddWithValue("@FSNA_NUMIMM" + idxNeed, drNeed["NumImm"]);
							cmd.Parameters.AddWithValue("@FSNA_CODEXP" + idxNeed, drNeed["CodExp"]);
							cmd.Parameters.AddWithValue("@FSNA_NUMSTC" + idxNeed, drNeed["NumStc"]);
							// Each detail row keeps its own MntTot as the partial amount, while
							// the header holds the group sum.
							cmd.Parameters.AddWithValue("@FSNA_MNT" + idxNeed, drNeed["MntTot"]);
							idxNeed++;
						}
						
						try
						{
							// The header and its details go to the server in one call. When that
							// fails, the error is reported and the loop moves on to the remaining
							// numbers, but no commit happens later.
							int n = cmd.ExecuteNonQuery();
						}
						catch (SqlException ex)
						{
							MercatorApi.Api.Zstoperror((drGridToCreate["Number"]).ToString(), cmd, ex);
							monresultat = false;
						}
					
						// The next pass adds the same parameter names again, so the old ones must
						// be removed first.
						cmd.Parameters.Clear();
					}
					Progress.ProgressDestroy();

					// Empties the staging table again inside the transaction; failures are
					// ignored.
					cmd.CommandText = "DELETE FROM SIGINSERT";
					try { int n = cmd.ExecuteNonQuery(); }
					catch { }

				}
				finally
				{
					if (cmd != null) ((IDisposable)cmd).Dispose();
				}


				
				// Commits only if every batch succeeded; any failure rolls back all notices,
				// including those that succeeded.
				if (monresultat) sqlTrans.Commit();
				else
				{
					MercatorApi.Api.SafeRollback(sqlTrans);
					RennoRio.Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "La transaction a été annulée suite à une erreur", "Transaction was canceled following an error", "La transacción se ha cancelado después de un error"));
				}
			}
			finally
			{
				if (sqlTrans != null) ((IDisposable)sqlTrans).Dispose();
			}

			try { srv.Connection.Close(); srv.Connection.Dispose(); }
			catch { }

			// The form closes only after a commit; after a rollback it stays open with the user's
			// choices.
			if (monresultat == true)
			{
				this.Close();
				if (c_frm != null)
				{
					// Filters the parent on the start number, which is the number the first
					// numbered row receives.
					c_frm.FilterCriteria = String.Format("SignoticeNum = '{0}'", (intNumAppel));
					sigm.FilterExpression(c_frm, c_frm.FilterCriteria);
				}
				this.Dispose();
			}
		}

		/// <summary>
		/// Frees the designer components before the base class cleans up.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null)) components.Dispose();
			base.Dispose(disposing);
		}
		
		/// <summary>
		/// Designer layout: the grid fills the form above a button panel docked at the bottom. The
		/// constructor later overrides some of these values.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
			DataGridViewCellStyle dataGridViewCellStyle4 = new DataGridViewCellStyle();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SigImmCreateForm));
			this.panelButtons = new System.Windows.Forms.Panel();
			this.GridProL = new RennoRio.GridPro.DataGridViewXPro(this.components);
			this.buttonCreate = new DevComponents.DotNetBar.ButtonX();
			this.panelButtons.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.GridProL)).BeginInit();
			this.SuspendLayout();
			
			// panelButtons
			this.panelButtons.Controls.Add(this.buttonCreate);
			this.panelButtons.Dock = DockStyle.Bottom;
			this.panelButtons.Location = new System.Drawing.Point(0, 400);
			this.panelButtons.Name = "panelButtons";
			this.panelButtons.Size = new System.Drawing.Size(913, 43);
			this.panelButtons.TabIndex = 1;
			
			// GridProL
			this.GridProL.AllowRupture=false;
			this.GridProL.AllowUserToAddRows = false;
			this.GridProL.AllowUserToDeleteRows = false;
			this.GridProL.AllowUserToOrderColumns = true;
			this.GridProL.BackgroundColor = System.Drawing.Color.White;
			dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleCenter;
			dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle3.WrapMode = DataGridViewTriState.True;
			this.GridProL.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle3;
			this.GridProL.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			dataGridViewCellStyle4.Alignment = DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle4.BackColor = System.Drawing.SystemColors.Window;
			dataGridViewCellStyle4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle4.ForeColor = System.Drawing.SystemColors.ControlText;
			dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.ControlText;
			dataGridViewCellStyle4.WrapMode = DataGridViewTriState.False;
			this.GridProL.DefaultCellStyle = dataGridViewCellStyle4;
			this.GridProL.Dock = DockStyle.Fill;
			this.GridProL.GridColor = System.Drawing.Color.FromArgb(208, 215, 229);
			this.GridProL.Location = new System.Drawing.Point(0, 0);
			this.GridProL.MultiSelect = false;
			this.GridProL.Name = "GridProL";
			this.GridProL.NoColumnsClear = false;
			this.GridProL.PrefUserName = null;
			this.GridProL.Size = new System.Drawing.Size(913, 400);
			this.GridProL.TabIndex = 0;
			
			// buttonCreate
			this.buttonCreate.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.buttonCreate.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom);
			this.buttonCreate.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueOrb;
			this.buttonCreate.Location = new System.Drawing.Point(353, 11);
			this.buttonCreate.Name = "buttonCreate";
			this.buttonCreate.Size = new System.Drawing.Size(205, 23);
			this.buttonCreate.Style = DevComponents.DotNetBar.eDotNetBarStyle.OfficeXP;
			this.buttonCreate.TabIndex = 0;
			this.buttonCreate.Text = "Créer les avis";
			this.buttonCreate.Click += new EventHandler(this.buttonCreate_Click);
			
			// SigImmCreateForm
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(913, 443);
			this.Controls.Add(this.GridProL);
			this.Controls.Add(this.panelButtons);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "SigImmCreateForm";
			this.Text = "Création d\'Avis a imprimer";
			this.panelButtons.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.GridProL)).EndInit();
			this.ResumeLayout(false);
		}

	}
}
