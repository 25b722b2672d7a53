/*
 * Loads rows through a query built from pooled strings and shows them in an editable grid, with
 * one extra text column for each ApiLangues value the query returns, then saves the edits in one
 * SQL transaction. The query returns two tables: the first holds the rows, the second a single row
 * of maximum lengths that limit input in each column. Adding and removing rows change the bound
 * DataTable directly, and the keys of removed rows wait in a list until save. Save runs those
 * deletes first, then one write per added or modified row, refreshes a global count, commits,
 * closes the form and reloads matching combo boxes on open SigForm windows. An optional customizer
 * created by reflection can rewrite the query, adjust each command and hook load and close.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using MercatorApi;
using RennoRio.BoutonsPro;
using RennoRio.GridPro;
using RennoRio.Forms.Sig;
using RennoRio.Interfaces;
using RennoRio.ICustomizers;
using RennoRio._BaseClasses;
using Dialogs2;

namespace RennoRio.Forms.Param
{
	public class ParamGamTypesForm : BaseForm, IExternalForm
    {
		/// <summary>
		/// Set only after a successful commit, so IsModified returns false and FormClosing does not
		/// ask for confirmation.
		/// </summary>
		private bool _bClose;
		/// <summary>
		/// Keys of removed rows that had a stored key; they are sent as deletes at save, before any
		/// row is written.
		/// </summary>
		private List<string> _sToDelete = new List<string>();

        /// <summary>
        /// May be null; each hook checks which customizer interface it implements before calling
        /// it.
        /// </summary>
        private object _customizer = _Divers.InstanciateObjectWithReflection(StringPool.GetString(704897), StringPool.GetString(704908));

		private System.ComponentModel.IContainer components;
		private BleuPro _bleuPro;
		private ButtonXPro _btnLignes;
		private ButtonItemPro _btnAjouter;
		private ButtonItemPro _btnSupprimer;
		private ButtonXPro _btnValModif;
		private ButtonXPro _btnAnnuler;
		private DataGridViewXPro _grdVue;

		public ParamGamTypesForm()
		{
            InitializeComponent();

			if (!Globals.DesignModeFlag) this.MinimumSize = new Size(433, 410);
			this.Text =_Divers.Iif_langue(Globals.Langue,StringPool.GetString(1493125),StringPool.GetString(1493166),StringPool.GetString(1493088));

			StringBuilder sQuery = new StringBuilder(StringPool.GetString(1493203) );
							sQuery.Append(StringPool.GetString(1493276));

			// One formatted fragment per enum value, so the selected language columns follow the
			// ApiLangues values.
			foreach (ApiLangues l in Enum.GetValues(typeof(ApiLangues)))
				sQuery.AppendFormat(StringPool.GetString(1493369), l);
			
			string sSql = sQuery.ToString();
            if (_customizer != null && _customizer is IStringUpdater)
            {
                IStringUpdater oStringUpdater = (IStringUpdater)_customizer;
                sSql = oStringUpdater.StringUpdate(sSql);
            }
            DataSet ds = Api.Zselect(Globals.RepData, sSql);

            // On a failed query the grid gets no columns and both grid and button bar are
            // disabled.
            if (ds == null)
			{
				_bleuPro.Enabled = false;
				_grdVue.Enabled = false;
				return;
			}
            // Trimming edits cells, so AcceptChanges resets every row to Unchanged; otherwise
            // IsModified would report loaded rows as modified.
            Api.TrimEndDataSet(ds);
			ds.Tables[0].AcceptChanges();

			_grdVue.AutoGenerateColumns = false;
			_grdVue.AllowUserToAddRows = true;
            _grdVue.AllowFilter = false;
			_grdVue.DataSource = ds.Tables[0];

			DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn();
			column.Name = StringPool.GetString(17453);
			column.HeaderText = _Divers.Iif_langue(Globals.Langue,StringPool.GetString(572000),StringPool.GetString(571991),StringPool.GetString(571984));
			column.Width = 350;
			column.DataPropertyName = StringPool.GetString(23616);
			// Input length comes from the first row of the second table.
			column.MaxInputLength = Convert.ToInt32(ds.Tables[1].Rows[0][StringPool.GetString(270835)]);
			column.SortMode = DataGridViewColumnSortMode.NotSortable;
			_grdVue.Columns.Add(column);

			// A language column is added only if the query returned it; save uses the same test,
			// so grid, command text and parameters agree.
			foreach (ApiLangues l in Enum.GetValues(typeof(ApiLangues)))
				if (ds.Tables[0].Columns.Contains(StringPool.GetString(114952) + l.ToString()))
				{
					column = new DataGridViewTextBoxColumn();
					column.Name = StringPool.GetString(114952) + l.ToString();
					column.HeaderText = _Divers.Iif_langue(Globals.Langue,StringPool.GetString(572000),StringPool.GetString(571991),StringPool.GetString(571984)) + StringPool.GetString(5243) + l.ToString();
					column.Width = 150;
					column.DataPropertyName = StringPool.GetString(114952) + l.ToString();
					column.MaxInputLength = Convert.ToInt32(ds.Tables[1].Rows[0][StringPool.GetString(1486588) + l.ToString()]);
					column.SortMode = DataGridViewColumnSortMode.NotSortable;
					int positionJoker = _grdVue.Columns.Add(column);
				}

			// Hidden column bound to the key field, used by removal and save.
			_grdVue.Columns.Add(StringPool.GetString(4610), StringPool.GetString(4610));
			_grdVue.Columns[StringPool.GetString(4610)].DataPropertyName = StringPool.GetString(4610);
			_grdVue.Columns[StringPool.GetString(4610)].Visible = false;
		}

        string IExternalForm.Name
        {
            get { return this.Name; }
            set { this.Name = value; }
        }

        void IExternalForm.Close()
        {
            this.Close();
        }

		public DataGridViewXPro Grid
		{
			get { return _grdVue; }
		}

		private void form_Resize(object sender, EventArgs e)
		{
            // Buttons are kept at a fixed distance from the right edge: at width 433, cancel sits
            // at 148 and save at 280.
            _btnAnnuler.Left = this.Width - 285;
			_btnValModif.Left = this.Width - 153;
		}

        private void _btnAjouter_Execute(object sender, EventArgs e)
        {
            DataTable dt = (DataTable)_grdVue.DataSource;
            // The new row is in Added state, so IsModified counts it.
            dt.Rows.Add(dt.NewRow());
        }

        private void _btnSupprimer_Execute(object sender, EventArgs e)
        {
			DataTable dt = (DataTable)_grdVue.DataSource;

			// The row index must be below the table's row count, which excludes the grid's empty
			// new-row line. Grid and table indexes match only because every column is NotSortable.
			if (_grdVue.SelectedCells != null
				&& _grdVue.SelectedCells.Count > 0
				&& _grdVue.SelectedCells[0].RowIndex < dt.Rows.Count)
					{
						string sCode = "";
						if ((dt.Rows[_grdVue.SelectedCells[0].RowIndex][StringPool.GetString(4610)]) != DBNull.Value)
							sCode = dt.Rows[_grdVue.SelectedCells[0].RowIndex][StringPool.GetString(4610)].ToString();
						// A row without a key has no stored counterpart, so nothing is queued for
						// deletion.
						if (sCode != "") _sToDelete.Add(sCode);
						// Remove drops the row instead of marking it Deleted, so IsModified sees
						// the removal only through _sToDelete.
						dt.Rows.Remove(dt.Rows[_grdVue.SelectedCells[0].RowIndex]);
					}
		}

		private bool IsModified
		{
			get
			{
                if (_bClose || !_btnValModif.Enabled)
                    return false;

                if (_grdVue.DataSource == null)
                    return false;

                if (_sToDelete.Count > 0)
                    return true;

                DataTable dt = (DataTable)_grdVue.DataSource;
                foreach (DataRow dr in dt.Rows)
                    if (dr.RowState == DataRowState.Added || dr.RowState == DataRowState.Modified)
                        return true;


                return false;
            }
        }

		private void _btnAnnuler_Execute(object sender, EventArgs e)
		{
			this.Close();
		}

        private void _btnValModif_Execute(object sender, EventArgs e)
        {
			// Nothing to save: the form closes without opening a connection.
			if (!IsModified)
			{
				this.Close();
				return;
			}

			DataTable dt = (DataTable)_grdVue.DataSource;
			MercatorSqlConnection oMercatorSqlConnection = new MercatorSqlConnection(Globals.RepDataValue, true);
			// Without a connection the form stays open with the edits intact.
			if (oMercatorSqlConnection.Connection == null)
				return;
			using (SqlTransaction oSqlTransaction = oMercatorSqlConnection.Connection.BeginTransaction())
			{
				// One command serves every delete; its parameters are cleared after each so the
				// next key is bound fresh.
				using (SqlCommand cmd = new SqlCommand(StringPool.GetString(1492127), oMercatorSqlConnection.Connection, oSqlTransaction))
					foreach(string sCode in _sToDelete)
					{
						cmd.Parameters.Add(StringPool.GetString(30963), SqlDbType.Char, 10).Value = sCode;
						if (_customizer != null && _customizer is ISqlCommandUpdater)
						{
							ISqlCommandUpdater oISqlCommandUpdater = (ISqlCommandUpdater)_customizer;
							oISqlCommandUpdater.SqlCommandUpdate(cmd, this);
						}
						Api.ZstoperrorString2 = _Divers.Iif_langue(Globals.Langue,StringPool.GetString(708850),StringPool.GetString(708917),StringPool.GetString(708994));
						// Any failure rolls back the whole transaction and returns with the form
						// still open.
						if (!Api.SqlExec(cmd))
						{
							Api.SafeRollback(oSqlTransaction);
							oMercatorSqlConnection.Connection.Close();
							oMercatorSqlConnection.Connection.Dispose();
							return;
						}
						cmd.Parameters.Clear();
					}
				
				// For each language column present, three markers in the template are replaced.
				// The second and third replacements put their marker back at the end, so with two
				// languages each of these markers ends up with two language fragments before it.
				StringBuilder sUpd = new StringBuilder(StringPool.GetString(1492271));
				
				foreach (ApiLangues l in Enum.GetValues(typeof(ApiLangues)))
					if (dt.Columns.Contains(StringPool.GetString(114952) + l.ToString()))
					    {
					        sUpd = sUpd.Replace(StringPool.GetString(1492571), StringPool.GetString(1492588) + l.ToString() + StringPool.GetString(1491159) + l.ToString());
					        sUpd = sUpd.Replace(StringPool.GetString(1492615), StringPool.GetString(1491148) + l.ToString() + StringPool.GetString(1492615));
						    sUpd = sUpd.Replace(StringPool.GetString(1492626), StringPool.GetString(1491212) + l.ToString() + StringPool.GetString(1492626));
					    }
				
				using (SqlCommand cmd = new SqlCommand(sUpd.ToString(), oMercatorSqlConnection.Connection, oSqlTransaction))
				{
					// Rows whose first text column is null or blank are skipped even if edited, as
					// are unchanged rows.
					foreach (DataRow dr in dt.Rows)
						if (dr[StringPool.GetString(23616)] != DBNull.Value)
							if (dr[StringPool.GetString(23616)].ToString().Trim() != "")
								if (dr.RowState == DataRowState.Added || dr.RowState == DataRowState.Modified)
								{
									// A row without a key gets a new Api.Ident() value, written
									// back into the row before binding.
									if (dr[StringPool.GetString(4610)] == DBNull.Value
											|| dr[StringPool.GetString(4610)].ToString() == "")
											dr[StringPool.GetString(4610)] = Api.Ident();
									cmd.Parameters.Add(StringPool.GetString(30963), SqlDbType.Char, 10).Value = dr[StringPool.GetString(4610)];
									cmd.Parameters.Add(StringPool.GetString(307059), SqlDbType.Char).Value = dr[StringPool.GetString(23616)];
	                                foreach (ApiLangues l in Enum.GetValues(typeof(ApiLangues)))
	                                    if (dt.Columns.Contains(StringPool.GetString(114952) + l.ToString()))
	                                        cmd.Parameters.Add(StringPool.GetString(1491255) + l.ToString(), SqlDbType.Char).Value = dr[StringPool.GetString(114952) + l.ToString()] == DBNull.Value ? "" : dr[StringPool.GetString(114952) + l.ToString()].ToString();
									if (_customizer != null && _customizer is ISqlCommandUpdater)
									{
										ISqlCommandUpdater oISqlCommandUpdater = (ISqlCommandUpdater)_customizer;
										oISqlCommandUpdater.SqlCommandUpdate(cmd, this);
									}
									Api.ZstoperrorString2 =_Divers.Iif_langue(Globals.Langue,StringPool.GetString(709814),StringPool.GetString(709875),StringPool.GetString(709950)) + dr[StringPool.GetString(23616)].ToString();
									if (!Api.SqlExec(cmd))
									{
										Api.SafeRollback(oSqlTransaction);
										oMercatorSqlConnection.Connection.Close();
										oMercatorSqlConnection.Connection.Dispose();
										return;
									}
									cmd.Parameters.Clear();
								}
				}

				// The count is read inside the same transaction, so it includes the rows just
				// written; a failed read rolls everything back.
				using (SqlCommand cmd = new SqlCommand(StringPool.GetString(790331), oMercatorSqlConnection.Connection, oSqlTransaction))
				{
					DataSet ds = Api.Zselect(oMercatorSqlConnection.Connection, cmd);
					if (ds == null)
					{
						Api.SafeRollback(oSqlTransaction);
						oMercatorSqlConnection.Connection.Close();
						oMercatorSqlConnection.Connection.Dispose();
						return;
					}
					Globals.GamTypCount = Convert.ToInt32(ds.Tables[0].Rows[0][StringPool.GetString(799283)]);
				}
				
				oSqlTransaction.Commit();
				oMercatorSqlConnection.Connection.Close();
				oMercatorSqlConnection.Connection.Dispose();
				
			    // The refresh command is sent only when a tunnel instance exists.
			    if(Globals.TunnelInstance != null)
			    {
			        String szRaf = StringPool.GetString(1492639);
			        Globals.TunnelInstance.DoCmd(szRaf, true);
			    }
						
				// Must be set before Close so FormClosing does not prompt.
				_bClose = true;
				this.Close();

				// Only stock-module SigForm windows in Normal mode with the filter button hidden
				// reload their combo boxes for sources 1 to 9, keeping the selected value or using
				// an empty string when none was selected.
				foreach (Form f in System.Windows.Forms.Application.OpenForms)
					if (f is SigForm)
					{
						SigForm oSigForm = (SigForm)f;
						// The modified state is captured before reloading; if the reload alone
						// makes the form look modified, AcceptChanges clears it.
						bool bIsModified = oSigForm.SigData.IsModified(oSigForm);
						if (oSigForm.Sig.Module == RennoRio.Sig._SigEnum.STOCK)
							if (oSigForm.Mode == RennoRio.Forms.Sig.SigClasses.SigFormMode.Normal)
								if (!oSigForm.FilterButton.Visible)
									for (int cpt = 1; cpt <= 9; cpt++)
									{
										List<Control> oControls = oSigForm.FindMovableControlsBySource(StringPool.GetString(979146) + cpt.ToString());
										foreach (Control oControl in oControls)
											if (oControl is MovableControls.MovableComboBox)
											{
												MovableControls.MovableComboBox cmb = (MovableControls.MovableComboBox)oControl;
												object oValueKey = cmb.SelectedValue;
												cmb.PopulateList(oSigForm.Sig.Module.ToString(), null);
												cmb.SelectedValue = (oValueKey == null) ? "" : oValueKey;
											}
									}
						if (oSigForm.SigData.IsModified(oSigForm) && !bIsModified)
							oSigForm.DataSource.AcceptChanges();
					}
			}
        }

		private void form_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Answering no to the pooled-language prompt cancels the close; nothing is asked after
			// a save or when there are no changes.
			if (IsModified)
				if (!Dialogs.AnswerYesNo(MercatorApi.Api.Iif_langue(Globals.Langue, 8)))
					e.Cancel = true;
		}
        private void form_Load(object sender, EventArgs e)
        {
            if (_customizer != null)
                if (_customizer is IFormLoadCustomizer)
                {
                    IFormLoadCustomizer oIFormLoadCustomizer = (IFormLoadCustomizer)_customizer;
                    oIFormLoadCustomizer.FormLoadCustomize(this);
                }
        }

        private void form_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (_customizer != null)
                if (_customizer is IFormClosedCustomizer)
                {
                    IFormClosedCustomizer oIFormClosedCustomizer = (IFormClosedCustomizer)_customizer;
                    oIFormClosedCustomizer.FormClosedCustomize(this);
                }
        }

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The grid fills the form above a button bar docked at the bottom. The add and delete
		/// items are sub-items of the lines button. The constructor later turns AllowUserToAddRows
		/// back on.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ParamGamTypesForm));
			this._bleuPro = new RennoRio.BoutonsPro.BleuPro();
			this._btnValModif = new RennoRio.BoutonsPro.ButtonXPro();
			this._btnAnnuler = new RennoRio.BoutonsPro.ButtonXPro();
			this._btnLignes = new RennoRio.BoutonsPro.ButtonXPro();
			this._btnSupprimer = new RennoRio.BoutonsPro.ButtonItemPro();
			this._btnAjouter = new RennoRio.BoutonsPro.ButtonItemPro();
			this._grdVue = new RennoRio.GridPro.DataGridViewXPro(this.components);
			this._bleuPro.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._grdVue)).BeginInit();
			this.SuspendLayout();
			// 
			// _bleuPro
			// 
			this._bleuPro.Controls.Add(this._btnValModif);
			this._bleuPro.Controls.Add(this._btnAnnuler);
			this._bleuPro.Controls.Add(this._btnLignes);
			this._bleuPro.Dock = System.Windows.Forms.DockStyle.Bottom;
			this._bleuPro.Location = new System.Drawing.Point(0, 316);
			this._bleuPro.MaximumSize = new System.Drawing.Size(0, 0);
			this._bleuPro.MinimumSize = new System.Drawing.Size(0, 0);
			this._bleuPro.Name = StringPool.GetString(352758);
			this._bleuPro.PrefUserName = null;
			this._bleuPro.Size = new System.Drawing.Size(417, 58);
			this._bleuPro.TabIndex = 1;
			// 
			// _btnValModif
			// 
			this._btnValModif.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this._btnValModif.Font = new System.Drawing.Font(StringPool.GetString(21598), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._btnValModif.Image = ((System.Drawing.Image)(Resources2.saveclose32));
			this._btnValModif.Location = new System.Drawing.Point(278, 5);
			this._btnValModif.Name = StringPool.GetString(352775);
			this._btnValModif.Size = new System.Drawing.Size(120, 48);
			this._btnValModif.SubItemsExpandWidth = 16;
			this._btnValModif.TabIndex = 4;
			this._btnValModif.Text = StringPool.GetString(352808);
			this._btnValModif.TextE = StringPool.GetString(352831);
			this._btnValModif.TextN = StringPool.GetString(352840);
			this._btnValModif.Click += new System.EventHandler(this._btnValModif_Execute);
			// 
			// _btnAnnuler
			// 
			this._btnAnnuler.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this._btnAnnuler.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this._btnAnnuler.Font = new System.Drawing.Font(StringPool.GetString(21598), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._btnAnnuler.Image = ((System.Drawing.Image)(Resources2.cancelclose32));
			this._btnAnnuler.Location = new System.Drawing.Point(144, 5);
			this._btnAnnuler.Name = StringPool.GetString(352855);
			this._btnAnnuler.Size = new System.Drawing.Size(120, 48);
			this._btnAnnuler.SubItemsExpandWidth = 16;
			this._btnAnnuler.TabIndex = 3;
			this._btnAnnuler.Text = StringPool.GetString(8831);
			this._btnAnnuler.TextE = StringPool.GetString(22144);
			this._btnAnnuler.TextN = StringPool.GetString(352888);
			this._btnAnnuler.Click += new System.EventHandler(this._btnAnnuler_Execute);
			// 
			// _btnLignes
			// 
			this._btnLignes.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this._btnLignes.Font = new System.Drawing.Font(StringPool.GetString(21598), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._btnLignes.Image = ((System.Drawing.Image)(Resources2.wrem32));
			this._btnLignes.Location = new System.Drawing.Point(12, 5);
			this._btnLignes.Name = StringPool.GetString(352907);
			this._btnLignes.Size = new System.Drawing.Size(120, 48);
			this._btnLignes.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
			this._btnSupprimer,
			this._btnAjouter});
			this._btnLignes.SubItemsExpandWidth = 16;
			this._btnLignes.TabIndex = 1;
			this._btnLignes.Text = StringPool.GetString(352940);
			this._btnLignes.TextE = StringPool.GetString(352971);
			this._btnLignes.TextN = StringPool.GetString(352988);
			// 
			// _btnSupprimer
			// 
			this._btnSupprimer.GlobalItem = false;
			this._btnSupprimer.Image = ((System.Drawing.Image)(Resources2.wrem16));
			this._btnSupprimer.Image32 = Resources2.wrem32;
			this._btnSupprimer.Name = StringPool.GetString(353017);
			this._btnSupprimer.Text = StringPool.GetString(352940);
			this._btnSupprimer.TextE = StringPool.GetString(353062);
			this._btnSupprimer.TextN = StringPool.GetString(353085);
			this._btnSupprimer.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this._btnSupprimer_Execute);
			// 
			// _btnAjouter
			// 
			this._btnAjouter.GlobalItem = false;
			this._btnAjouter.Image = ((System.Drawing.Image)(Resources2.wadd16));
			this._btnAjouter.Image32 = Resources2.wadd32;
			this._btnAjouter.Name = StringPool.GetString(353114);
			this._btnAjouter.Text = StringPool.GetString(353153);
			this._btnAjouter.TextE = StringPool.GetString(352971);
			this._btnAjouter.TextN = StringPool.GetString(352988);
			this._btnAjouter.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this._btnAjouter_Execute);
			// 
			// _grdVue
			// 
			this._grdVue.AllowFilter = false;
			this._grdVue.AllowUserToAddRows = false;
			this._grdVue.AllowUserToDeleteRows = false;
			this._grdVue.AllowUserToOrderColumns = true;
			this._grdVue.AutoEnterPressedIgnoredColumns = null;
			this._grdVue.BackgroundColor = System.Drawing.Color.White;
			dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
			dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle1.Font = new System.Drawing.Font(StringPool.GetString(21598), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this._grdVue.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
			this._grdVue.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this._grdVue.ColumnWhereEnterSimulatesClick = null;
			dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
			dataGridViewCellStyle2.Font = new System.Drawing.Font(StringPool.GetString(21598), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
			dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.ControlText;
			dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this._grdVue.DefaultCellStyle = dataGridViewCellStyle2;
			this._grdVue.Dock = System.Windows.Forms.DockStyle.Fill;
			this._grdVue.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(215)))), ((int)(((byte)(229)))));
			this._grdVue.Location = new System.Drawing.Point(0, 0);
			this._grdVue.MultiSelect = false;
			this._grdVue.Name = StringPool.GetString(318929);
			this._grdVue.PrefUserName = null;
			this._grdVue.Size = new System.Drawing.Size(417, 316);
			this._grdVue.TabIndex = 0;
			// 
			// ParamGamTypesForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(417, 374);
			this.Controls.Add(this._grdVue);
			this.Controls.Add(this._bleuPro);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject(StringPool.GetString(9451))));
			this.Name = StringPool.GetString(1493053);
			this.Text = StringPool.GetString(1493088);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.form_FormClosing);
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.form_FormClosed);
			this.Load += new System.EventHandler(this.form_Load);
			this.Resize += new System.EventHandler(this.form_Resize);
			this._bleuPro.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this._grdVue)).EndInit();
			this.ResumeLayout(false);
		}
    }
}
