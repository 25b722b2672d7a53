/*
 * A Windows Forms dialog that lists external file links from stock_charges, leaving out those
 * whose path contains the application registry path, and lets the user import or delete them. Load
 * runs the query once and binds the resulting DataTable to a read-only grid. After an import or a
 * delete, Ls re-runs the same query and refills that table in place. A delete asks for
 * confirmation, then runs inside one transaction. When the row's estreel value is true, it asks
 * twice more and also deletes the matching fichier rows.
 */
using System;
using System.Data;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using MercatorApi;
using RennoRio.Interfaces;
using System.Data.SqlClient;
using RennoRio.GridPro;

using RennoRio._BaseClasses;

namespace RennoRio.Sig.SigDialogs
{
    public class SigExternalFilesManage : BaseForm, IExternalForm
    {

        /// <summary>
        /// The table bound to wGrd1. Ls clears and re-imports its rows rather than replacing it, so
        /// the grid's binding and columns stay intact.
        /// </summary>
        DataTable _grEFile = null;

        #region Private members
        private System.ComponentModel.IContainer components;
        private BoutonsPro.BleuPro wBas1;
        private BoutonsPro.ButtonXPro wBt1;
        private BoutonsPro.ButtonItemPro wBt1_History;
        private BoutonsPro.ButtonItemPro wBt3;
        private GridPro.DataGridViewXPro wGrd1;

        #endregion
        public SigExternalFilesManage()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            wBas1.AutomateLayout();
            this.Text = _Divers.Iif_langue(Globals.Langue, "Gestion des liens externes", "Manage external files", "Gestire i collegamenti esterni");

        }

        #region Handlers privés
        private void SigExternalFilesManage_Load(object sender, System.EventArgs e)
        {
            DataSet ds = Api.Zselect(Globals.RepDataValue, getSQL());

            // When the query fails, the button panel is disabled and _grEFile stays null. This
            // keeps the import and delete handlers, which call Ls on this table, from being
            // reached.
            if (ds == null)
            {
                wBas1.Enabled = false;
                return;
            }

            Api.TrimEndDataTable(ds.Tables[0]);
            _grEFile = ds.Tables[0];

            // Without auto-generation, only the three columns added below appear. The hidden
            // chemin and estreel columns still carry the values the delete handler reads from the
            // current row.
            wGrd1.AutoGenerateColumns = false;
            wGrd1.AllowUserToAddRows = false;

            wGrd1.AllowFilter = false;
            wGrd1.DataSource = _grEFile;
            wGrd1.ReadOnly = true;


            int ColumnIndex;

            ColumnIndex = wGrd1.Columns.Add("nom", _Divers.Iif_langue(Globals.Langue, "Nom du fichier/lien", "Filename/link", "Nomme file/link"));
            wGrd1.Columns["nom"].Width = 400;
            wGrd1.Columns["nom"].DataPropertyName = "nom";

            ColumnIndex = wGrd1.Columns.Add("chemin", "chemin");
            wGrd1.Columns["chemin"].Visible = false;
            wGrd1.Columns["chemin"].DataPropertyName = "chemin";

            ColumnIndex = wGrd1.Columns.Add("estreel", "estreel");
            wGrd1.Columns["estreel"].Visible = false;
            wGrd1.Columns["estreel"].DataPropertyName = "estreel";

        }

        /// <summary>
        /// Reloads the grid after an import or a delete. On a null result it returns and leaves the
        /// current rows as they are.
        /// </summary>
        void Ls()
        {
            DataSet ds = Api.Zselect(Globals.RepDataValue, getSQL());

            if (ds == null)
            {
                return;
            }

            Api.TrimEndDataTable(ds.Tables[0]);
            // The current cell is cleared first, so the grid holds no selection on a row that
            // Rows.Clear is about to remove.
            this.wGrd1.CurrentCell = null;
            _grEFile.Rows.Clear();

            foreach (DataRow r in ds.Tables[0].Rows)
            {
                _grEFile.ImportRow(r);
            }
        }

        /// <summary>
        /// Wired to the wBt3 sub-item. It runs the stock module's import and then reloads the list.
        /// </summary>
        private void wBt1_Execute(object sender, System.EventArgs e)
        {
            // The cast expects SigByModule to hand back a SigStock for STOCK. Any other type
            // throws InvalidCastException.
            SigStock dlg = (SigStock)_SigsStatic.SigByModule(_SigEnum.STOCK);

            dlg.Import(null, true);
            Ls();
        }

        /// <summary>
        /// Wired to the wBt1_History sub-item. With no current row it does nothing.
        /// </summary>
        private void wBt3_Execute(object sender, System.EventArgs e)
        {

            string sql;
            string path;

            if (wGrd1.CurrentRow != null)
            {
                // Substring(10) assumes the stored path carries a 10-character prefix; a shorter
                // value throws ArgumentOutOfRangeException. The stripped path is only shown; the
                // DELETE matches on the stored value.
                path = wGrd1.CurrentRow.Cells["chemin"].Value.ToString().Substring(10);
                if (!Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, "Demandez-vous confirmation", "Please confirm", "La prego confermarlo") + "\r\n\r\n" + "Fichier/lien : " + path))
                {
                    return;
                }

                if (!Dialogs.AnswerOkCancel(string.Format(_Divers.Iif_langue(Globals.Langue, "Cette opération va supprimer le fichier/lien.\r\nConfirmez-vous cette opération ?\r\n\r\n{0}", "This step will delete the file/link.\r\nPlease confirm this operation :\r\n\r\n{0}", "Questo passo eliminerà il nomme/link.\r\nChiedo conferma per eliminarlo :\r\n\r\n{0}"), "Fichier/lien " + path + ".")))
                {
                    return;
                }


                // The WHERE clause matches the full stored chemin value, passed as a parameter
                // rather than the shortened path shown to the user.
                sql = "Delete From stock_charges WHERE Chemin = @chemin";

                if (Convert.ToBoolean(wGrd1.CurrentRow.Cells["estreel"].Value))
                {
                    if (!Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, "Demandez-vous confirmation", "Please confirm", "La prego confermarlo") + "\r\n\r\n" + "Fichier/lien : " + path))
                    {
                        return;
                    }

                    if (!Dialogs.AnswerOkCancel(string.Format(_Divers.Iif_langue(Globals.Langue, "Cette opération va supprimer le fichier/lien.\r\nConfirmez-vous cette opération ?\r\n\r\n{0}", "This step will delete the file/link.\r\nPlease confirm this operation :\r\n\r\n{0}", "Questo passo eliminerà il nomme/link.\r\nChiedo conferma per eliminarlo :\r\n\r\n{0}"), "Fichier/lien " + path + ".")))
                    {
                        return;
                    }

                    // Prepending puts both statements in one command under one transaction, so the
                    // fichier and stock_charges rows go together or not at all.
                    sql = "Delete From fichier WHERE Chemin = @chemin;" + sql;

                }

                using (MercatorSqlConnection sql_Connection = new MercatorSqlConnection(Globals.RepDataValue, true))
                {
                    // Without a connection the handler returns silently, and nothing is deleted or
                    // reloaded.
                    if (sql_Connection.Connection == null)
                    {
                        return;
                    }
                    using (SqlTransaction wTrans = sql_Connection.Connection.BeginTransaction())
                    {
                        using (SqlCommand sql_Command = new SqlCommand(sql, sql_Connection.Connection, wTrans))
                        {
                            sql_Command.Parameters.AddWithValue("@chemin", wGrd1.CurrentRow.Cells["chemin"].Value.ToString());

                            // On failure the transaction is rolled back and the handler returns
                            // before Ls, so the grid still shows the row.
                            if (!Api.SqlExec(sql_Command))
                            {
                                Api.SafeRollback(wTrans);
                                return;
                            }

                            else
                                wTrans.Commit();
                        }
                    }
                }

                Ls();

            }
        }


        /// <summary>
        /// The registry path is concatenated into a LIKE pattern: a path P yields "not like '%P%'".
        /// The estreel column is always the constant 0 from this query.
        /// </summary>
        private string getSQL()
        {
            return "SELECT nom,chemin,0 as estreel from stock_charges where chemin not like '%" + Globals.APPLICATION_REGISTRY_PATH + "%'";
        }

        #endregion


        #region Windows Form Designer generated code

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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SigExternalFilesManage));
            this.wBas1 = new RennoRio.BoutonsPro.BleuPro();
            this.wBt1 = new RennoRio.BoutonsPro.ButtonXPro();
            this.wBt1_History = new RennoRio.BoutonsPro.ButtonItemPro();
            this.wBt3 = new RennoRio.BoutonsPro.ButtonItemPro();
            this.wGrd1 = new RennoRio.GridPro.DataGridViewXPro(this.components);
            this.wBas1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.wGrd1)).BeginInit();
            this.SuspendLayout();
            // 
            // wBas1
            // 
            this.wBas1.Controls.Add(this.wBt1);
            this.wBas1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.wBas1.Location = new System.Drawing.Point(0, 195);
            this.wBas1.Name = "wBas1";
            this.wBas1.PrefUserName = null;
            this.wBas1.Size = new System.Drawing.Size(449, 58);
            this.wBas1.TabIndex = 2;
            // 
            // wBt1
            // 
            this.wBt1.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.wBt1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.wBt1.Image = Dialogs2.Resources2.wrem32;
            this.wBt1.Location = new System.Drawing.Point(12, 5);
            this.wBt1.Name = "wBt1";
            this.wBt1.Size = new System.Drawing.Size(120, 48);
            this.wBt1.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.wBt3,
            this.wBt1_History});
            this.wBt1.SubItemsExpandWidth = 16;
            this.wBt1.TabIndex = 1;
            this.wBt1.Text = "LIENS";
            this.wBt1.TextE = "LINKS";
            this.wBt1.TextN = "SCHAKELS";
            // 
            // wBt1_History
            // 
            this.wBt1_History.GlobalItem = false;
            this.wBt1_History.Image = Dialogs2.Resources2.wrem16;
            this.wBt1_History.Image32 = Dialogs2.Resources2.wrem32;
            this.wBt1_History.Name = "wBt1_History";
            this.wBt1_History.Text = "LIENS";
            this.wBt1_History.TextE = "LINKS";
            this.wBt1_History.TextN = "LINKS";
            this.wBt1_History.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.wBt3_Execute);
            // 
            // wBt3
            // 
            this.wBt3.GlobalItem = false;
            this.wBt3.Image = Dialogs2.Resources2.wadd16;
            this.wBt3.Image32 = Dialogs2.Resources2.wadd32;
            this.wBt3.Name = "wBt3";
            this.wBt3.Text = "LIENS";
            this.wBt3.TextE = "LINKS";
            this.wBt3.TextN = "LINKS";
            this.wBt3.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.wBt1_Execute);
            // 
            // wGrd1
            // 
            this.wGrd1.AllowFilter = false;
            this.wGrd1.AllowUserToAddRows = false;
            this.wGrd1.AllowUserToDeleteRows = false;
            this.wGrd1.AllowUserToOrderColumns = true;
            this.wGrd1.AutoEnterPressedIgnoredColumns = null;
            this.wGrd1.BackgroundColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.wGrd1.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.wGrd1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.wGrd1.ColumnWhereEnterSimulatesClick = null;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.wGrd1.DefaultCellStyle = dataGridViewCellStyle2;
            this.wGrd1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wGrd1.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(215)))), ((int)(((byte)(229)))));
            this.wGrd1.Location = new System.Drawing.Point(0, 0);
            this.wGrd1.MultiSelect = false;
            this.wGrd1.Name = "wGrd1";
            this.wGrd1.PrefUserName = null;
            this.wGrd1.Size = new System.Drawing.Size(449, 195);
            this.wGrd1.TabIndex = 3;
            // 
            // SigExternalFilesManage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(449, 253);
            this.Controls.Add(this.wGrd1);
            this.Controls.Add(this.wBas1);
            this.DoubleBuffered = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "SigExternalFilesManage";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Gestire i collegamenti esterni";
            this.Load += new System.EventHandler(this.SigExternalFilesManage_Load);
            this.wBas1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.wGrd1)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        #region IExternalForm Members

        /// <summary>
        /// Explicit interface members forward to the Form's own Close and Name.
        /// </summary>
        void IExternalForm.Close()
        {
            this.Close();
        }

        string IExternalForm.Name
        {
            get
            {
                return this.Name;
            }
            set
            {
                this.Name = value;
            }
        }

        #endregion

    }

}
