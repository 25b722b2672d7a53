/*
 * Shows archive transfer history rows in a read-only grid and lets the user open the selected
 * transfer. The constructor binds a DataTable to the grid and builds fixed columns; hidden columns
 * carry the keys that the button click needs. QueryData runs a fixed SELECT list followed by a
 * caller-supplied FROM tail; that tail is kept in reqSql so refreshes can run it again. An
 * optional customizer object is tested against several interfaces at load, column creation, query
 * and close time, and only the hooks it implements are called. uniqueMercId is generated once per
 * form and sent with every transfer-open request.
 */
namespace RennoRio.Forms.Hist
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Windows.Forms;
    using Dialogs2;
    using MercatorApi;
    using RennoRio;
    using RennoRio.Forms.Hist.HistDialogs;
    using RennoRio.ICustomizers;
    using RennoRio.Forms.Transfer;
    using RennoRio._BaseClasses;
    using RennoRio.GridPro;

    public class HistTransfForm : BaseForm, IUniqueGridContent, INextPrevProvider, IRefreshContent, ICreateColumns
    {
        public HistTransfForm(System.Data.DataTable dt, string dialogConfig, object customizer, string reqSql) : base("HistTransfForm")
        {
            // reqSql holds everything after "FROM", so RefreshContent and ReloadWithSnapshot can
            // run the same query again without the dialog.
            this.reqSql = reqSql;
            uniqueMercId = Api.GetGuid();
            prefDialog = dialogConfig;
            _customizer = customizer;
            this.InitializeComponent();
            // Turned off before DataSource is assigned, so the grid shows only the columns
            // CreateColumns adds, not one per table column.
            this.dataGridView.AutoGenerateColumns = false;
            // Set after InitializeComponent, which sets AllowRupture to false; moving this line
            // above that call would leave grouping disabled.
            this.dataGridView.AllowRupture = true;
            this.dataGridView.DataSource = dt;
            this.CreateColumns();
            this.dataGridView.PrefUserName = "HistTransfForm";
            ToolStripMenuItem tsmi = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, "Demander un transfert du fichier archive", "Ask an archive file transfer", "Voir se renseigner les 102 musées belges sur le transfert d'un fichier archive"));
            tsmi.Click += this.AskToolStripMenuItem_Click;
            // The new item goes at the index of the "Copy" item, which pushes "Copy" down one
            // place, so the transfer request appears just above it.
            this.dataGridView.ContextMenuStripGrid.Items.Insert(_Divers.FindMenuItemIndex(this.dataGridView.ContextMenuStripGrid, "Copy"), tsmi);
        }

        /// <summary>
        /// Runs on Load, after the constructor has built the columns, so a load customizer can rely
        /// on the finished grid.
        /// </summary>
        private void HistTransfForm_Load(object sender, EventArgs e)
        {
            if (this._customizer != null)
            {
                if (this._customizer is IFormLoadCustomizer)
                {
                    IFormLoadCustomizer fc = (IFormLoadCustomizer)this._customizer;
                    fc.FormLoadCustomize(this);
                }
            }
        }

        /// <summary>
        /// Also runs the grid customizer, so it must be called only after the DataSource is set and
        /// only once, or columns with the same names would be added again.
        /// </summary>
        public void CreateColumns()
        {
            this.dataGridView.Columns.Add(new RupturableDataGridViewTextBoxColumn("date_mvt", _Divers.Iif_langue(Globals.Langue, "date mvt", "date mvt", "date mvt")));
            this.dataGridView.Columns["date_mvt"].Width = 132;
            this.dataGridView.Columns["date_mvt"].DataPropertyName = "date_mvt";

            this.dataGridView.Columns.Add("date_mvt_par_sec", _Divers.Iif_langue(Globals.Langue, "date_mvt_par <", "date_mvt_par <", "date_mvt_par <"));
            this.dataGridView.Columns["date_mvt_par_sec"].Width = 75;
            this.dataGridView.Columns["date_mvt_par_sec"].DataPropertyName = "date_mvt_par_sec";
            this.dataGridView.Columns["date_mvt_par_sec"].DefaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;

            // The format depends on DateMdyFlag: date only ("dd/MM/yyyy") when the flag is set,
            // otherwise date with time.
            int iCol2 = this.dataGridView.Columns.Add("transferts", _Divers.Iif_langue(Globals.Langue, "è transferts", "è transferts", "è transferts"));
            this.dataGridView.Columns["transferts"].Width = 68;
            this.dataGridView.Columns["transferts"].DataPropertyName = "transferts";
            this.dataGridView.Columns["transferts"].DefaultCellStyle.Format = Api.Iif(Globals.DateMdyFlag, "dd/MM/yyyy", "dd/MM/yyyy HH:mm:ss");

            int iCol3 = this.dataGridView.Columns.Add(new RupturableDataGridViewTextBoxColumn("chemin_arc", _Divers.Iif_langue(Globals.Langue, "chemin de l'archive", "chemin de l'archive", "chemin de l'archive")));
            this.dataGridView.Columns["chemin_arc"].Width = 250;
            this.dataGridView.Columns["chemin_arc"].DataPropertyName = "chemin_arc";

            // Pressing this per-row button is the only way to open a transfer:
            // dataGridView_CellSuperClick checks for the column name "btn".
            DataGridViewHidableButtonXColumn colBtn = new DataGridViewHidableButtonXColumn();
            colBtn.Name = "btn";
            colBtn.Image = Resources2._catch;
            this.dataGridView.Columns.Add(colBtn);
            this.dataGridView.Columns["btn"].Width = 34;
            this.dataGridView.Columns["btn"].HeaderText = "";
            this.dataGridView.ColumnWhereEnterSimulatesClick = colBtn;

            // The hidden columns below hold the keys read by name in dataGridView_RowClick and
            // dataGridView_CellFormatting; renaming them breaks those lookups.
            int iColId_mvt = this.dataGridView.Columns.Add("id_mvt", "");
            this.dataGridView.Columns["id_mvt"].DataPropertyName = "id_mvt";
            this.dataGridView.Columns["id_mvt"].Visible = false;

            int iColId_mvt_arc = this.dataGridView.Columns.Add("id_mvt_arc", "");
            this.dataGridView.Columns["id_mvt_arc"].DataPropertyName = "id_mvt_arc";
            this.dataGridView.Columns["id_mvt_arc"].Visible = false;

            this.dataGridView.Columns.Add("date_mvt_arc", "");
            this.dataGridView.Columns["date_mvt_arc"].DataPropertyName = "date_mvt_arc";
            this.dataGridView.Columns["date_mvt_arc"].Visible = false;

            this.dataGridView.Columns.Add("ind_trans_depl", "");
            this.dataGridView.Columns["ind_trans_depl"].DataPropertyName = "ind_trans_depl";
            this.dataGridView.Columns["ind_trans_depl"].Visible = false;

            int iCol17 = this.dataGridView.Columns.Add("nordre", "");
            this.dataGridView.Columns["nordre"].DataPropertyName = "nordre";
            this.dataGridView.Columns["nordre"].Visible = false;

            // Called after every standard column exists and before the customizer runs, so a
            // customizer sees and can change the complete column set.
            this.dataGridView.OnStandardColumnsCreated();

            if (this._customizer != null)
            {
                if (this._customizer is IFormGridCustomizer)
                {
                    IFormGridCustomizer fc = (IFormGridCustomizer)this._customizer;
                    fc.FormGridCustomize(this);
                }
            }

            this.Text = _Divers.Iif_langue(Globals.Langue, "Archivage", "", "");
        }

        private void dataGridView_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // Rows with no archive id keep the default style for every cell.
            if (this.dataGridView.Rows[e.RowIndex].Cells["id_mvt_arc"].Value == DBNull.Value)
                return;

            if (this.dataGridView.Columns[e.ColumnIndex].Name == "date_mvt_par_sec")
            {
                bool ind_trans_depl = Convert.ToBoolean(this.dataGridView.Rows[e.RowIndex].Cells["id_mvt"].Value);
                Color cl = Color.Black;
                if (ind_trans_depl)
                    cl = System.Drawing.Color.FromArgb(0, 128, 0);
                e.CellStyle.ForeColor = cl;
            }
        }

        /// <summary>
        /// Header and row-header clicks arrive with negative indexes and are ignored; only clicks
        /// in the "btn" column open a transfer.
        /// </summary>
        private void dataGridView_CellSuperClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0)
            {
                if (e.ColumnIndex >= 0)
                {
                    if (this.dataGridView.Columns[e.ColumnIndex].Name == "btn")
                    {
                        dataGridView_RowClick(e.RowIndex);
                    }
                }
            }
        }

        /// <summary>
        /// Checks irow against both bounds so a stale index cannot throw. When module "10" is
        /// active, the transfer opens in-process and the method returns at once, so the tunnel
        /// command is never also sent. Otherwise, if a tunnel exists, the id and the archive date
        /// are right-padded to 10 characters (for example id "42" becomes "42" plus eight spaces)
        /// and passed to open_vfp_form.
        /// </summary>
        private void dataGridView_RowClick(int irow)
        {

            if (irow >= 0)
            {
                if (irow < this.dataGridView.Rows.Count)
                {
                    if (_Divers.IsModuleSelnora("10"))
                    {
                        TransferForm frm = Globals.MainInstance.OpenTransferExisting(Convert.ToInt32(this.dataGridView.Rows[irow].Cells["nordre"].Value), this.dataGridView.Rows[irow].Cells["ind_trans_depl"].Value.ToString(), Convert.ToInt64(this.dataGridView.Rows[irow].Cells["date_mvt_par_sec"].Value), this.dataGridView.Rows[irow].Cells["id_mvt_arc"].Value.ToString(), uniqueMercId);
                        return;
                    }

                    if (Globals.TunnelInstance != null)
                    {
                        string ss = string.Format("SELECT open_vfp_form(\"ShowTransfer\", \"afterlog,{0},1, {1},{2},{3}\", 1, 300, 300)", this.dataGridView.Rows[irow].Cells["id_mvt_arc"].Value.ToString().PadRight(10), this.dataGridView.Rows[irow].Cells["date_mvt_arc"].Value.ToString().PadRight(10), this.dataGridView.Rows[irow].Cells["date_mvt_par_sec"].Value, this.uniqueMercId);
                        _Divers.DoCmdWithOpenVfpForm(ss);
                    }
                }
            }
        }


        private void AskToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The dialog is filled from prefDialog, so it reopens with the values from the last
            // successful request.
            using (HistAskTransf hnp = new HistAskTransf(_customizer))
            {
                HistDialogHelper.ApplyTagValues((Form)hnp, this.prefDialog);
                hnp.ShowDialog(Globals.iw);
                if (hnp.DialogResult == DialogResult.OK)
                {
                    string vsQry = hnp.queryText;
                    // vsQry is passed by ref, so after this call it holds the text as changed by
                    // any IStringUpdater customizer.
                    DataTable dt = HistTransfForm.QueryData(ref vsQry, _customizer);
                    // If the grid rejects the new table (UpdateContent returns false), the old
                    // query and dialog text are kept, so a refresh still shows the previous
                    // result.
                    if (!this.dataGridView.UpdateContent(dt))
                        return;
                    this.prefDialog = HistDialogHelper.CollectText((Form)hnp);
                    this.reqSql = vsQry;
                }
            }
        }

        /// <summary>
        /// Saves the column layout first, then issues a DELETE on the recorded cursor through the
        /// tunnel only when a name is set, and finally runs the close customizer.
        /// </summary>
        private void ThisFormClosed(object sender, FormClosedEventArgs e)
        {
            this.dataGridView.SaveColumnLayout();
            if (Globals.TunnelInstance != null)
            {
                if (this.cursorName != "")
                {
                    string ss = "";
                    ss += "DELETE FROM ";
                    ss += "\r\n";
                    ss += "    [{0}]";
                    Globals.TunnelInstance.DoCmd(string.Format(ss, this.cursorName));
                }
            }


            if (this._customizer != null)
            {
                if (this._customizer is IFormClosedCustomizer)
                {
                    IFormClosedCustomizer fc = (IFormClosedCustomizer)this._customizer;
                    fc.FormClosedCustomize(this);
                }
            }
        }

        /// <summary>
        /// Exposes the per-form GUID made in the constructor; the same value is sent to the
        /// transfer openers.
        /// </summary>
        public string UniqueId
        {
            get { return this.uniqueMercId; }
        }


        private bool Cursor_create_v01()
        {
            if (this.cursorName == "" || !Globals.TunnelInstance.EvalBool("used(\"" + this.cursorName + "\")"))
            {
                DataTable newSourceTable = ((DataTable)this.dataGridView.DataSource).Copy();
                if (this.dataGridView.ActiveRupture != null)
                {
                    List<DataRow> deletions = new List<DataRow>();
                    foreach (DataRow row in newSourceTable.Rows)
                    {
                        if (row["img"] != null)
                        {
                            if (((Bitmap)(row["img"])).Tag != null)
                            {
                                if (((Bitmap)(row["img"])).Tag.ToString() != "isnull")
                                {
                                    deletions.Add(row);
                                    continue;
                                }
                            }
                        }
                        row[this.dataGridView.ActiveRupture.DataPropertyName] =
                            row[this.dataGridView.ActiveRupture.DataPropertyName].ToString().Replace(DataGridViewXPro.RuptureChar, "");
                    }

                    foreach (DataRow row in deletions)
                    {
                        newSourceTable.Rows.Remove(row);
                    }
                }

                newSourceTable.Columns.Remove("img");

                this.cursorName = "sv_cursor_" + Api.Ident().ToLower();
                if (!Globals.TunnelInstance.DataTableToNewCursor(newSourceTable, this.cursorName))
                {
                    newSourceTable.Dispose();
                    this.cursorName = "";
                    return false;
                }
                newSourceTable.Dispose();

                Globals.TunnelInstance.DoCmd(string.Format("copy to c:\\temp\\curs_amez.dbf as cursoradapter({0})", this.cursorName), true);
                return true;
            }
            return true;
        }

        public string NextPrev(NextPrevDir dir, string[] columnNames)
        {
            return this.dataGridView.NextPrev(dir, columnNames);
        }

        #region IRefreshContent Members

        /// <summary>
        /// Clears cursorName, then runs the stored query again. It passes a null customizer because
        /// reqSql already holds the customizer-updated text. The UpdateContent result is ignored.
        /// </summary>
        public void RefreshContent()
        {
            this.cursorName = "";
            DataTable dt = QueryData(ref this.reqSql, null);

            bool bRes = this.dataGridView.UpdateContent(dt);
        }

        /// <summary>
        /// Takes a snapshot keyed on ind_trans_depl and date_mvt_par_sec, reloads, then reapplies
        /// the snapshot to the new rows. If the query returns null (a failed select or no rows),
        /// the form closes instead.
        /// </summary>
        internal void ReloadWithSnapshot()
        {
            this.cursorName = "";

            this.dataGridView.SnapshotTake(new string[] { "ind_trans_depl", "date_mvt_par_sec" });

            DataTable dt = QueryData(ref this.reqSql, null);
            if (dt != null)
            {
                bool bRes = this.dataGridView.UpdateContent(dt);
                this.dataGridView.SnapshotApply();
            }
            else
            {
                this.Close();
            }
        }

        /// <summary>
        /// Returns null in two cases: when the select fails, and when it finds no rows (a stop
        /// message is shown first in that case). Callers must treat null as "nothing to show".
        /// </summary>
        internal static DataTable QueryData(ref string vsQry, object _customizer)
        {
            if (_customizer != null)
            {
                if (_customizer is IStringUpdater)
                {
                    IStringUpdater iu = (IStringUpdater)_customizer;
                    vsQry = iu.StringUpdate(vsQry);
                }
            }

            // The column list is fixed, and vsQry is appended straight after "FROM ", so it must
            // supply the tables, joins and any filter. date_mvt adds the heuremvt time offset to
            // dtmvt.
            DataSet ds = Api.Zselect(
                    Globals.RepDataValue,
                    "SELECT (dtmvt + (mvt.heuremvt - {ts '0000-01-00 0:0:0'})) AS date_mvt, " + (Globals.DateMdyFlag ? "" : "DATETIME(dtmvt, mvt.heuremvt)") + " AS transferts,\r\n" +
                    "    archives.chpath || '\\' || docuarc.cnom AS chemin_arc, id_mvt_arc, dtmvt, ind_trans_depl, mvt.nordre\r\n" +
                    "    FROM " + vsQry
                    );


            if (ds == null)
            {
                return null;
            }

            if (ds.Tables[0].Rows.Count == 0)
            {
                Dialogs.Stop(Api.Iif_langue(Globals.Langue, 7));
                return null;
            }

            Api.TrimEndDataTable(ds.Tables[0], false, "mvt_arc");

            return ds.Tables[0];
        }

        #endregion

        #region Windows Form definition
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Runs inside the constructor before the settings that follow it there, which override
        /// AllowRupture and PrefUserName. The grid's cell-formatting and click handlers and the
        /// form's Load and FormClosed handlers are attached here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            this.dataGridView = new DataGridViewXPro(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGridView
            // 
            this.dataGridView.ReadOnly = true;
            this.dataGridView.AllowRupture = false;
            this.dataGridView.AllowUserToAddRows = false;
            this.dataGridView.AllowUserToDeleteRows = false;
            this.dataGridView.AllowUserToOrderColumns = true;
            this.dataGridView.BackgroundColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
            this.dataGridView.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = SystemColors.ControlText;
            dataGridViewCellStyle2.WrapMode = DataGridViewTriState.False;
            this.dataGridView.DefaultCellStyle = dataGridViewCellStyle2;
            this.dataGridView.Dock = DockStyle.Fill;
            this.dataGridView.GridColor = System.Drawing.Color.FromArgb(208, 215, 229);
            this.dataGridView.Location = new System.Drawing.Point(0, 0);
            this.dataGridView.MultiSelect = false;
            this.dataGridView.Name = "dataGridView";
            this.dataGridView.PrefUserName = null;
            this.dataGridView.ReadOnly = true;
            this.dataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView.Size = new System.Drawing.Size(659, 516);
            this.dataGridView.TabIndex = 0;
            this.dataGridView.CellFormatting += new DataGridViewCellFormattingEventHandler(this.dataGridView_CellFormatting);
            this.dataGridView.CellSuperClick += new CellSuperClickHandler(dataGridView_CellSuperClick);
            // 
            // HistTransfForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(659, 516);
            this.Controls.Add(this.dataGridView);
            this.DoubleBuffered = true;
            this.Name = "HistTransfForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Hist";
            this.Load += new EventHandler(this.HistTransfForm_Load);
            this.FormClosed += new FormClosedEventHandler(this.ThisFormClosed);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        public DataGridViewXPro dataGridView;
        /// <summary>
        /// Any object; it is only ever cast to the customizer interfaces it implements, and null
        /// disables every hook.
        /// </summary>
        private object _customizer;
        /// <summary>
        /// Text collected from the request dialog; it is replaced only after a successful reload.
        /// </summary>
        private string prefDialog = "";
        /// <summary>
        /// An empty string means no cursor is recorded; refresh and reload reset it to empty.
        /// </summary>
        internal string cursorName = "";

        private string reqSql = "";
        string uniqueMercId = "";
    }
}
