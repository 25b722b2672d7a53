/*
 * Edits, in a grid, the option rows of one module, taken from the first table of the given
 * DataSet, while the second table supplies the option keys and labels for the first column's
 * drop-down. The constructor binds the grid and adds the option column, and Load adds the
 * position, communication-type and per-language label columns. On Ok, one transaction deletes the
 * module's stored rows in SigParaM and reinserts every row that has a non-empty option, numbering
 * them in grid order, then reloads the module's configuration. Closing with unsaved edits asks the
 * user for confirmation first.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using DevComponents.DotNetBar.Controls;
using DevComponents.DotNetBar;
using MercatorApi;
using RennoRio;

using RennoRio.Forms.Sig;
using RennoRio.Sig;
using RennoRio._BaseClasses;
namespace RennoRio.Forms.Sig
{
	public class SigBrowseListesForm : BaseForm
	{
		/// <summary>
		/// Set to true only after a successful save, so FormClosing skips the unsaved-changes
		/// prompt.
		/// </summary>
		bool ok=false;
		SigBase sig;
		/// <summary>
		/// Built in Form1_Load; maps communication codes 0 to 3 to localized titles for the
		/// Communication combo column and for CellFormatting.
		/// </summary>
		System.Data.DataTable dtCorresp;
		/// <summary>
		/// The DataSet's second table; it must have Cle and Libelle columns, and combo_Validated
		/// appends typed-in options to it.
		/// </summary>
		System.Data.DataTable dtOptions;
		#region Designer

		private System.ComponentModel.IContainer components;
		private RennoRio.BoutonsPro.BleuPro panel1;
		private RennoRio.BoutonsPro.ButtonXPro btItem;
		private RennoRio.BoutonsPro.ButtonItemPro btAdd1;
		private RennoRio.BoutonsPro.ButtonItemPro btInsBefore;
		private RennoRio.BoutonsPro.ButtonItemPro btDelete;
		private DevComponents.DotNetBar.Controls.DataGridViewX dataGridView;
		private RennoRio.BoutonsPro.ButtonXPro btOk;
		private RennoRio.BoutonsPro.ButtonXPro btCancel;

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
					components.Dispose();
			}
			base.Dispose(disposing);
		}



		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SigBrowseListesForm));
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
			this.panel1 = new RennoRio.BoutonsPro.BleuPro();
			this.btOk = new RennoRio.BoutonsPro.ButtonXPro();
			this.btCancel = new RennoRio.BoutonsPro.ButtonXPro();
			this.btItem = new RennoRio.BoutonsPro.ButtonXPro();
			this.btAdd1 = new RennoRio.BoutonsPro.ButtonItemPro();
			this.btInsBefore = new RennoRio.BoutonsPro.ButtonItemPro();
			this.btDelete = new RennoRio.BoutonsPro.ButtonItemPro();
			this.dataGridView = new DevComponents.DotNetBar.Controls.DataGridViewX();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel1.BackgroundImage")));
			this.panel1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.panel1.Controls.Add(this.btOk);
			this.panel1.Controls.Add(this.btCancel);
			this.panel1.Controls.Add(this.btItem);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel1.Location = new System.Drawing.Point(0, 506);
			this.panel1.MaximumSize = new System.Drawing.Size(0, 0);
			this.panel1.MinimumSize = new System.Drawing.Size(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.PrefUserName = null;
			this.panel1.Size = new System.Drawing.Size(875, 58);
			this.panel1.TabIndex = 0;
			this.panel1.SizeChanged += new System.EventHandler(this.Panel1_SizeChanged);
			// 
			// btOk
			// 
			this.btOk.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.btOk.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btOk.Image = global::Dialogs2.Resources2.saveclose32;
			this.btOk.Location = new System.Drawing.Point(730, 5);
			this.btOk.Name = "btOk";
			this.btOk.Size = new System.Drawing.Size(120, 48);
			this.btOk.SubItemsExpandWidth = 16;
			this.btOk.TabIndex = 2;
			this.btOk.Text = "btOk";
			this.btOk.TextE = "Ok";
			this.btOk.TextN = "WWenregistrer et fermer";
			this.btOk.Click += new System.EventHandler(this.BtOk_Click);
			// 
			// btCancel
			// 
			this.btCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancel.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btCancel.Image = global::Dialogs2.Resources2.cancelnoclose32;
			this.btCancel.Location = new System.Drawing.Point(588, 5);
			this.btCancel.Name = "btCancel";
			this.btCancel.Size = new System.Drawing.Size(120, 48);
			this.btCancel.SubItemsExpandWidth = 16;
			this.btCancel.TabIndex = 1;
			this.btCancel.Text = "btAnnuler";
			this.btCancel.TextE = "Cancel";
			this.btCancel.TextN = "WWAnnuler toutes les modifications";
			this.btCancel.Click += new System.EventHandler(this.BtCancel_Click);
			// 
			// btItem
			// 
			this.btItem.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.btItem.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btItem.Image = global::Dialogs2.Resources2.wadd32;
			this.btItem.Location = new System.Drawing.Point(27, 5);
			this.btItem.Name = "btItem";
			this.btItem.Size = new System.Drawing.Size(120, 48);
			this.btItem.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.btAdd1,
            this.btInsBefore,
            this.btDelete});
			this.btItem.SubItemsExpandWidth = 16;
			this.btItem.TabIndex = 0;
			this.btItem.Text = "btItemItem";
			this.btItem.TextE = "&Item";
			this.btItem.TextN = "WWActions";
			// 
			// btAdd1
			// 
			this.btAdd1.GlobalItem = false;
			this.btAdd1.Image = global::Dialogs2.Resources2.wadd16;
			this.btAdd1.Image32 = global::Dialogs2.Resources2.wadd32;
			this.btAdd1.Name = "btAdd1";
			this.btAdd1.Text = "btItemItem";
			this.btAdd1.TextE = "&Item";
			this.btAdd1.TextN = "WWActions";
			this.btAdd1.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.BtAdd1_Execute);
			// 
			// btInsBefore
			// 
			this.btInsBefore.GlobalItem = false;
			this.btInsBefore.Image = global::Dialogs2.Resources2.wins16;
			this.btInsBefore.Image32 = global::Dialogs2.Resources2.wins32;
			this.btInsBefore.Name = "btInsBefore";
			this.btInsBefore.Text = "WWInserer avant";
			this.btInsBefore.TextE = "Insert before";
			this.btInsBefore.TextN = "WWInserer avant";
			this.btInsBefore.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.BtInsBefore_Execute);
			// 
			// btDelete
			// 
			this.btDelete.GlobalItem = false;
			this.btDelete.Image = global::Dialogs2.Resources2.wrem16;
			this.btDelete.Image32 = global::Dialogs2.Resources2.wrem32;
			this.btDelete.Name = "btDelete";
			this.btDelete.Text = "btDelete";
			this.btDelete.TextE = "&Delete";
			this.btDelete.TextN = "WWSupprimer";
			this.btDelete.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.BtDelete_Execute);
			// 
			// dataGridView
			// 
			this.dataGridView.BackgroundColor = System.Drawing.Color.White;
			this.dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Window;
			dataGridViewCellStyle1.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
			dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.ControlText;
			dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.dataGridView.DefaultCellStyle = dataGridViewCellStyle1;
			this.dataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dataGridView.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(215)))), ((int)(((byte)(229)))));
			this.dataGridView.Location = new System.Drawing.Point(0, 0);
			this.dataGridView.Name = "dataGridView";
			this.dataGridView.Size = new System.Drawing.Size(875, 506);
			this.dataGridView.TabIndex = 1;
			this.dataGridView.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dataGridView_CellFormatting);
			this.dataGridView.CellValidated += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView_CellValidated);
			this.dataGridView.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dataGridView_DataError);
			this.dataGridView.DefaultValuesNeeded += new System.Windows.Forms.DataGridViewRowEventHandler(this.dataGridView_DefaultValuesNeeded);
			// 
			// SigBrowseListesForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btCancel;
			this.ClientSize = new System.Drawing.Size(875, 564);
			this.Controls.Add(this.dataGridView);
			this.Controls.Add(this.panel1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "SigBrowseListesForm";
			this.Text = "SigBrowseListesForm";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SigBrowseListesForm_FormClosing);
			this.Load += new System.EventHandler(this.Form1_Load);
			this.panel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// ds must hold at least two tables: Tables[0] holds the rows being edited, Tables[1] the
		/// selectable options.
		/// </summary>
		public SigBrowseListesForm(SigBase sig, DataSet ds)
		{
			this.sig=sig;
			this.dtOptions = ds.Tables[1];
			InitializeComponent();
		if (!Globals.DesignModeFlag)
			{
				this.MinimumSize = new Size(800, 600);
			}

			Text = _Divers.Iif_langue(Globals.Langue, "WWConsultation ", "WWConsultation ", "WWConsultation ") + sig.Caption[Globals.Langue];

			// With auto-generation off, only the columns added here and in Form1_Load appear;
			// UserOpt is added first, so it sits at index 0, which
			// dataGridView_EditingControlShowing relies on.
			dataGridView.AutoGenerateColumns = false;
			dataGridView.DataSource = ds.Tables[0];
			dataGridView.MultiSelect = false;

			dataGridView.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
			DataGridViewComboBoxExColumn col1 = new DataGridViewComboBoxExColumn();
			col1.Name = "UserOpt";
			col1.HeaderText = _Divers.Iif_langue(Globals.Langue, "WWOption", "WWOption", "WWOption");
			col1.DataPropertyName = "UserOpt";
			col1.DataSource = this.dtOptions;
			col1.DisplayMember = "Libelle";
			col1.ValueMember = "Cle";
			col1.Width = 300;
			int idx = dataGridView.Columns.Add(col1);

		}

		/// <summary>
		/// Runs after the constructor, so these columns follow UserOpt: position, communication
		/// type, LIBELLE, the current language's label, then the other languages.
		/// </summary>
		private void Form1_Load(object sender, System.EventArgs e)
		{
			// Colonne ordreaff
			DataGridViewIntegerInputColumn col = new DataGridViewIntegerInputColumn();
			col.Name = "ORDREAFF";
			col.HeaderText = _Divers.Iif_langue(Globals.Langue, "WWPosition", "WWPosition", "WWPosition");
			col.Width = 50;
			col.DataPropertyName = "ORDREAFF";
			col.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
			int idx = dataGridView.Columns.Add(col);

			//Table pour les dropDownList
			dtCorresp = new System.Data.DataTable();
			dtCorresp.Columns.Add("Title", typeof(string));
			DataColumn oColumn = dtCorresp.Columns.Add("Value", typeof(int));

			DataRow dr = null;
			// Codes 0 to 3 are the values stored in the Communication column;
			// dataGridView_DefaultValuesNeeded gives new rows code 0.
			dr = dtCorresp.Rows.Add(new object[] {_Divers.Iif_langue(Globals.Langue,"WWaucun","WWaucun","WWaucun"), 0});
			dr = dtCorresp.Rows.Add(new object[] {_Divers.Iif_langue(Globals.Langue,"WWinternepricipal","WWinternepricipal","WWinternepricipal"), 1});
			dr = dtCorresp.Rows.Add(new object[] {_Divers.Iif_langue(Globals.Langue,"WWexterne","WWexterne","WWexterne"),2});
			dr = dtCorresp.Rows.Add(new object[] {_Divers.Iif_langue(Globals.Langue,"WWinternesecondaire","WWinternesecondaire","WWinternesecondaire"),3});

			//col dropDownList communication
			DataGridViewComboBoxExColumn col1 = new DataGridViewComboBoxExColumn();
			col1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			col1.Name = "Communication";
			col1.HeaderText = _Divers.Iif_langue(Globals.Langue,"WWTypeCommunication","WWTypeCommunication","WWTypeCommunication");
			col1.DataPropertyName = "Communication";
			col1.DataSource = this.dtCorresp;
			col1.DisplayMember = "Title";
			col1.ValueMember = "Value";
			col1.Width = 120;
			idx = dataGridView.Columns.Add(col1);

			//libelle
			idx = dataGridView.Columns.Add("LIBELLE", _Divers.Iif_langue(Globals.Langue, "WWLibelle", "WWLibelle", "WWLibelle "));
            dataGridView.Columns["LIBELLE"].Width = 120;
			dataGridView.Columns["LIBELLE"].DataPropertyName = "LIBELLE";

			string Lid;
			Lid = Globals.Langue.ToString();
			// Column name and DataPropertyName are both "LIBELLE_" plus the language enum's
			// ToString, so the bound table needs a column of exactly that name.
			idx = dataGridView.Columns.Add("LIBELLE_" + Lid, _Divers.Iif_langue(Globals.Langue, "WWLibelle", "WWLibelle", "WWLibelle") + " " + Lid);
			dataGridView.Columns["LIBELLE_" + Lid].Width = 120;
			dataGridView.Columns["LIBELLE_" + Lid].DataPropertyName = "LIBELLE_" + Lid;

			foreach (MercatorApi.ApiLangues l in Enum.GetValues(typeof(MercatorApi.ApiLangues)))
			{
				// Skips the current language because its column was already added just above, so
				// every language gets exactly one label column.
				if (l != Globals.Langue)
				{
					Lid = l.ToString();
					idx = dataGridView.Columns.Add("LIBELLE_" + Lid, _Divers.Iif_langue(Globals.Langue, "WWLibelle", "WWLibelle", "WWLibelle") + " " + Lid);
					dataGridView.Columns["LIBELLE_" + Lid].Width = 120;
					dataGridView.Columns["LIBELLE_" + Lid].DataPropertyName = "LIBELLE_" + Lid;
				}
			}
			// interdire le sort, purement cosmétique car sinon le resultat est faux
			foreach (DataGridViewColumn col2 in dataGridView.Columns)
			{
				// The handlers use the grid row index directly as the DataTable row index, so a
				// sorted view would make them edit the wrong rows.
				col2.SortMode = DataGridViewColumnSortMode.NotSortable;
			}

				this.dataGridView.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(this.dataGridView_EditingControlShowing);
		}
		void dataGridView_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
		{
			if (this.dataGridView.CurrentCell!= null)
			{
				// Only the UserOpt combo, at column 0, gets the handler that adds typed-in
				// options.
				if (this.dataGridView.CurrentCell.ColumnIndex == 0)
				{
					DevComponents.DotNetBar.Controls.ComboBoxEx combo = e.Control as DevComponents.DotNetBar.Controls.ComboBoxEx;
					if (combo != null)
					{
						// supprime l'évènt dans le cas ou il est déjà attaché
						combo.Validated -= combo_Validated;
						// ajoute l'evt pour validation et possible insertion dans la table des options
						combo.Validated += combo_Validated;
					}
				}
			}
		}

		/// <summary>
		/// Compares the trimmed text with both the Cle and Libelle of each option. If neither
		/// matches, it adds a row whose key and label are both that text and selects it, so typing
		/// "X" stores "X" as the cell's key.
		/// </summary>
		private void combo_Validated(object sender, EventArgs e)
		{
			ComboBoxEx combo = sender as ComboBoxEx;
			if (combo != null)
			{
				string theText = combo.Text.Trim();
				if (theText == "")
					return;
				bool fPresent = false;
				foreach (DataRow dr in dtOptions.Rows)
				{
					if (dr["Cle"].ToString().Trim() == theText || dr["Libelle"].ToString().Trim() == theText)
					{
						fPresent = true;
						break;
					}
				}
				if (fPresent == false)
				{
					DataRow newRow = dtOptions.NewRow();
					newRow["Libelle"] = theText;
					newRow["Cle"] = theText;
					dtOptions.Rows.Add(newRow);
					combo.SelectedValue = theText;
				}
			}
		}

		/// <summary>
		/// The empty handler keeps the grid from showing its default error dialog when a cell value
		/// fails to convert or commit.
		/// </summary>
		private void dataGridView_DataError(object sender, DataGridViewDataErrorEventArgs e)
		{
		}

		private void BtAdd1_Execute(object sender, System.EventArgs e)
		{
			DataTable dt = (DataTable)dataGridView.DataSource;
			// Appends a blank row at the end of the bound table.
			dt.Rows.Add(dt.NewRow());
		}

		private void BtInsBefore_Execute(object sender, System.EventArgs e)
		{
			if (dataGridView.SelectedCells != null)
			{
				if (dataGridView.SelectedCells.Count > 0)
				{
					DataTable dt = (DataTable)dataGridView.DataSource;
					// When the new-row placeholder is selected, RowIndex equals dt.Rows.Count, so
					// with 3 rows, index 3 is ignored rather than going out of range.
					if (dataGridView.SelectedCells[0].RowIndex < dt.Rows.Count)
					{
						// The new row takes the selected row's position and pushes it down by one.
						dt.Rows.InsertAt(dt.NewRow(), dataGridView.SelectedCells[0].RowIndex);
					}
				}
			}
		}

		private void BtDelete_Execute(object sender, System.EventArgs e)
		{
			if (dataGridView.SelectedCells != null)
			{
				if (dataGridView.SelectedCells.Count > 0)
				{
					DataTable dt = (DataTable)dataGridView.DataSource;
					if (dataGridView.SelectedCells[0].RowIndex < dt.Rows.Count)
					{
						dt.Rows.Remove(dt.Rows[dataGridView.SelectedCells[0].RowIndex]);
					}
				}
			}
		}

		private void BtOk_Click(object sender, System.EventArgs e)
		{
			// If no connection is opened, the method returns without saving and the form stays
			// open.
			MercatorSqlConnection Conn = new MercatorSqlConnection(Globals.RepDataValue, true);
			if (Conn.Connection == null)
			{
				return;
			}

			using (SqlTransaction Tran = Conn.Connection.BeginTransaction())
			{
				// Every stored row of the module (stored with a "##" prefix) is deleted first,
				// then the grid rows are reinserted.
				string query = "DELETE FROM SigParaM WHERE MODULE =@Module";
				using (var cmd = new SqlCommand(query, Conn.Connection))
				{
					cmd.CommandTimeout = Globals.SqlTimeoutSeconds;
					cmd.Parameters.Add("@Module", System.Data.SqlDbType.Char).Value = "##" + sig.Module;
					string[] Fields = new string[] {"IDENT", "USERID", "MODULE", "UserOpt", "ORDREAFF", "UserMode", "Communication", "LIBELLE", "LIBELLE_1", "LIBELLE_2", "LIBELLE_3", "LIBELLE_4"};

					// The count check runs under UPDLOCK and SERIALIZABLE, so a row with the same
					// module, USERID, USEROPT and UserMode is inserted at most once. The loops
					// below append the column list and the matching upper-case parameter names.
					query = "IF (SELECT COUNT(MODULE) FROM SigParaM WITH(UPDLOCK, SERIALIZABLE) WHERE MODULE =@MODULE AND USERID =@USERID AND USEROPT = @USEROPT AND UserMode = @UserMode ) < 1 INSERT INTO SigParaM (";
					foreach (string Field in Fields)
					{
						query = query + Field + ",";
					}
					// Substring drops the trailing comma left by the loop before the list is
					// closed.
					query = query.Substring(0, query.Length - 1) + ") VALUES (";
					foreach (string Field in Fields)
					{
						query = query + " @" + Field.ToUpper() + ",";
					}
					query = query.Substring(0, query.Length - 1) + ")";

					// The delete and all inserts share this command and transaction, so a failure
					// rolls them all back together.
					cmd.Transaction = Tran;
					try
					{
						cmd.ExecuteNonQuery();
						// rang counts only rows that are saved, so rows A, blank, B get USERID 0
						// and 1 in grid order.
						int rang = 0;
						foreach (DataRow DataR in ((DataTable)dataGridView.DataSource).Rows)
						{
							if (DataR["UserOpt"] != DBNull.Value)
							{
								if (DataR["UserOpt"].ToString().Trim() != "")
								{
									cmd.CommandText = query;
									// The delete's parameter is dropped and each row rebinds a
									// full set of parameters.
									cmd.Parameters.Clear();
									foreach (string Field in Fields)
									{
										if (Field == "IDENT")
										{
											cmd.Parameters.Add(new SqlParameter("@IDENT", MercatorApi.Api.Ident()));
										}
										else if (Field == "USERID")
										{
											SqlParameter param = cmd.Parameters.Add(new SqlParameter("@USERID", rang));
										}
										else if (Field == "MODULE")
										{
											SqlParameter param = cmd.Parameters.Add(new SqlParameter("@MODULE", "##" + sig.Module));
										}
										else
										{
											// Every other field is read from the row by name, so
											// Tables[0] must have all the columns listed in
											// Fields.
											SqlParameter param = cmd.Parameters.Add(new SqlParameter("@" + Field.ToUpper(), DataR[Field]));
										}
									}
									int nb = cmd.ExecuteNonQuery();
									rang++;
								}
							}
						}
						Tran.Commit();

						// The reload runs after the commit and before the finally block closes the
						// connection it shares.
						SigBase reloadedSig = _SigsStatic.GetOrCreateSig(this.sig.Module, true, Conn); // recharge les options a partir de la base
						reloadedSig.LoadColumnConfigs(Conn);
					}
					catch (System.Data.SqlClient.SqlException x)
					{
						// On a SQL error the transaction is rolled back and reported; ok stays
						// false and the form stays open, while finally still closes the
						// connection.
						MercatorApi.Api.SafeRollback(Tran);
						MercatorApi.Api.Zstoperror("", cmd, x);
						return;
					}
					finally
					{
						Conn.Connection.Close();
						Conn.Connection.Dispose();
					}

					// ok is set before Close so the FormClosing check does not prompt.
					ok = true;
					this.Close();
				}
			}
		}

		private void BtCancel_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}


		#region reaction dynamique
		private void Panel1_SizeChanged(object sender, System.EventArgs e)
		{
			// Keeps both buttons pinned to the right edge: Cancel 290 pixels and Ok 148 pixels
			// from the panel's right side.
			btCancel.Left = panel1.Width - 290;
			btOk.Left = panel1.Width - 148;
		}
		/// <summary>
		/// Returns true when the grid shows more rows than the table plus the single new-row
		/// placeholder, or when any row is Added or Modified; after a save, or when Ok is disabled,
		/// it returns false.
		/// </summary>
		private bool TG_Modifier()
		{
			if (ok || btOk.Enabled == false)
			{
				return false;
			}
			bool fOk = false;
			DataTable dt = (DataTable)this.dataGridView.DataSource;
			if (dataGridView.Rows.Count > (dt.Rows.Count + 1))

			{
				return true;
			}
			foreach (DataRow DT in dt.Rows)
			{
				if ((DT.RowState == System.Data.DataRowState.Modified || DT.RowState == System.Data.DataRowState.Added))

				{
					fOk = true;
					break;
				}
			}
			return fOk;
		}
		private void SigBrowseListesForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (TG_Modifier())
			{
				// Answering no cancels the close and keeps the edits open.
				if (!Dialogs.AnswerYesNo(MercatorApi.Api.Iif_langue(Globals.Langue, 8)))
					e.Cancel = true;
			}
		}

		private void dataGridView_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
		{
			// Reads the value from the bound row instead of the cell. Null, or the placeholder row
			// past the table's end, counts as code 0.
			DataTable dtLocal = (DataTable)(this.dataGridView.DataSource);
			if (e.RowIndex > -1 && e.ColumnIndex > -1)
			{
				if (dataGridView.Columns[e.ColumnIndex].Name == "Communication")
				{
					int comm = 0;
					if (e.RowIndex < dtLocal.Rows.Count)
					{
						if (dtLocal.Rows[e.RowIndex]["Communication"] != System.DBNull.Value)
						{
							comm = System.Convert.ToInt32(dtLocal.Rows[e.RowIndex]["Communication"]);
						}
					}

					// The title is applied only on exactly one match; for example, code 2 shows
					// the third title, while an unknown code keeps the default formatting.
					DataRow[] fndRows = dtCorresp.Select("Value = " + comm);
					if (fndRows.Length == 1)
					{
						e.Value = fndRows[0]["Title"].ToString();
						e.FormattingApplied = true;
					}
				}
			}
		}

		private void dataGridView_CellValidated(object sender, DataGridViewCellEventArgs e)
		{
			if (e.RowIndex > -1)
			{
				if (e.ColumnIndex > -1)
				{
					// A negative position is stored as its absolute value in the bound row, so -5
					// becomes 5.
					if (dataGridView.Columns[e.ColumnIndex].Name == "ORDREAFF")
					{
						if (dataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex].Value != DBNull.Value)
						{
							int value = System.Convert.ToInt32(dataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex].Value);
							if (value < 0)
							{
								DataTable dt = (DataTable)dataGridView.DataSource;
								dt.Rows[e.RowIndex]["ORDREAFF"] = -value;
							}
						}
					}
				}
			}
		}
		private void dataGridView_DefaultValuesNeeded(object sender, DataGridViewRowEventArgs e)
		{
			// New rows start with communication code 0, the first entry of dtCorresp.
			e.Row.Cells["Communication"].Value = (short)0;
		}
		#endregion
	}
}
