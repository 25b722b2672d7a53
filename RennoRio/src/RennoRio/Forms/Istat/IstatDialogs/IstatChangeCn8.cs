/*
 * Replaces CN8 codes on the LIGNEF and LIGNEA tables: each grid row pairs an old code with its
 * replacement, typed in or imported from a spreadsheet, and each code is checked against the STOCK
 * catalogue, whose label fills the read-only column beside it. CellEnter and CellValidated share
 * _lastText so that a lookup runs only when a code cell has changed. On OK, rows that are
 * incomplete, unresolved or duplicated are dropped. Finir then asks for confirmation, bulk-loads
 * the pairs into a work table and, in one transaction, updates LIGNEF (sales), LIGNEA (purchases)
 * or both, then drops that table.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using MercatorApi;
using RennoRio.Sig;
using RennoRio._BaseClasses;
using RennoRio.GridPro;
using RennoRio.Validators;

namespace RennoRio.Forms.Istat.IstatDialogs
{
    public class IstatChangeCn8 : BaseForm2007
    {
        /// <summary>
        /// Backing table of the grid, with one row per old/new pair and the label of each code; the
        /// import, the OK handler and Finir all edit it in place.
        /// </summary>
        DataTable _tXLS;
        /// <summary>
        /// Cell text captured by CellEnter and compared by CellValidated; it is shared by every
        /// code column and left unchanged when the entered cell holds DBNull.
        /// </summary>
        string _lastText;
        private System.ComponentModel.IContainer components;
        private DevComponents.DotNetBar.ButtonX buttonX1;
        private DevComponents.DotNetBar.ButtonX buttonX2;
        internal DataGridViewXPro gridChanges;
        private DevComponents.DotNetBar.ButtonX buttonX3;
        public RadioButton radioButtonAchats;
        public RadioButton radioButtonVentes;
        public RadioButton radioButtonLesDeux;
        private LabelX labelX1;

        public IstatChangeCn8()
        {
            InitializeComponent();

            Text = _Divers.Iif_langue(Globals.Langue, "Changement codes NC8","Change NC8 codes","Change NC8 codes");
            radioButtonVentes.Text = _Divers.Iif_langue(Globals.Langue, "Ventes","Sales","Verkauf");
            radioButtonAchats.Text = _Divers.Iif_langue(Globals.Langue, "Achats","Purchases","Kauf");
            radioButtonLesDeux.Text = _Divers.Iif_langue(Globals.Langue, "Les deux","Both","Beide");

            radioButtonVentes.ForeColor = labelX1.ForeColor;
            radioButtonAchats.ForeColor = labelX1.ForeColor;
            radioButtonLesDeux.ForeColor = labelX1.ForeColor;

            // Only MFACT and MFD allow purchases or both; every other application kind stays on
            // the designer default, sales only, with the other two choices disabled.
            if (Globals.ApplicationKind == MercatorAppl.MFACT || Globals.ApplicationKind == MercatorAppl.MFD)
                radioButtonLesDeux.Checked = true;
            else
            {
                radioButtonAchats.Enabled = false;
                radioButtonLesDeux.Enabled = false;
            }

            // Column order matters: the import adds rows positionally as old, old label, new, new
            // label.
            _tXLS = new DataTable("oldnew");

            DataColumn col = _tXLS.Columns.Add("NC8old", typeof(string));
            _tXLS.Columns.Add("NC8oldlibelle", typeof(string));
            _tXLS.Columns.Add("NC8new", typeof(string));
            DataColumn col2 = _tXLS.Columns.Add("NC8newlibelle", typeof(string));

            // AutoGenerateColumns is off, so the four columns below are bound by DataPropertyName;
            // the designer leaves adding rows off and it is switched on here.
            gridChanges.AllowRupture = false;
            gridChanges.AllowFilter = false;
            gridChanges.AutoGenerateColumns = false;
            gridChanges.AllowUserToAddRows = true;
            gridChanges.DataSource = _tXLS;
            gridChanges.RemoveDbNullBeforeValidated = true;
            gridChanges.ColumnsSortable = false;
            gridChanges.IgnoreAutoDim = true;
            gridChanges.DelKeyClearCell = true;
            gridChanges.ScrollBars = ScrollBars.Vertical;

            int idx = gridChanges.Columns.Add("NC8old", _Divers.Iif_langue(Globals.Langue, "Ancien CN8", "Previous NC8", "AltKN8"));
            gridChanges.Columns["NC8old"].Width = 70;
            gridChanges.Columns["NC8old"].DataPropertyName = "NC8old";

            // Label columns have empty headers and are read-only; only the lookups in
            // CellValidated and the import fill them.
            idx = gridChanges.Columns.Add("NC8oldlibelle", "");
            gridChanges.Columns["NC8oldlibelle"].Width = 250;
            gridChanges.Columns["NC8oldlibelle"].DataPropertyName = "NC8oldlibelle";
            gridChanges.Columns["NC8oldlibelle"].ReadOnly = true;
            gridChanges.Columns["NC8oldlibelle"].DefaultCellStyle.ForeColor = System.Drawing.Color.DarkGray;

            idx = gridChanges.Columns.Add("NC8new", _Divers.Iif_langue(Globals.Langue, "Code issu remplacement", "CN8 replacement", "Ersatz NC8"));
            gridChanges.Columns["NC8new"].Width = 70;
            gridChanges.Columns["NC8new"].DataPropertyName = "NC8new";

            idx = gridChanges.Columns.Add("NC8newlibelle", "");
            gridChanges.Columns["NC8newlibelle"].Width = 250;
            gridChanges.Columns["NC8newlibelle"].DataPropertyName = "NC8newlibelle";
            gridChanges.Columns["NC8newlibelle"].ReadOnly = true;
            gridChanges.Columns["NC8newlibelle"].DefaultCellStyle.ForeColor = System.Drawing.Color.DarkGray;

            // CellEnter must run before CellValidated for the same cell, since the latter compares
            // against the text saved on entry.
            gridChanges.CellEnter += new DataGridViewCellEventHandler(gridChanges_CellEnter);
            gridChanges.CellValidated += new DataGridViewCellEventHandler(gridChanges_CellValidated);
            gridChanges.DataError += new DataGridViewDataErrorEventHandler(gridChanges_DataError);
            gridChanges.OnStandardColumnsCreated();
        }

        #region Kit 

        /// <summary>
        /// Resolves a typed code to a catalogue entry in the current language and returns false
        /// when none is chosen. Empty and "0000-0000" are accepted at once with an empty label and
        /// no query. With one match, the code is replaced by the stored form; with several, the
        /// user picks one in FormSeekBrowse and closing it without a result returns false.
        /// </summary>
        bool SeekCN8(ref string code, out string lib)
        {
            lib = "";

            if (code == "" || code == "0000-0000")
                return true;

            // Language is built into the text while the code goes in as a parameter; only rows
            // with UTILISE = 1 count.
            DataSet ds = Api.Zselect(Globals.RepData, string.Format("SELECT CN8, LIBELLENC8 FROM STOCK WHERE [UTILISE] = 1 AND [LANGUE] = '{0}' AND CN8=@CN8 ORDER BY CN8", Globals.Langue),
                new MercatorSqlParam("CN8", code));

            if (ds == null)
                return false;

            // Trailing spaces are trimmed before the values are copied, so the code written back
            // into the grid carries no padding.
            Api.TrimEndDataTable(ds.Tables[0]);
            if (ds.Tables[0].Rows.Count == 0)
                return false;
            else if (ds.Tables[0].Rows.Count == 1)
            {
                code = ds.Tables[0].Rows[0]["CN8"].ToString();
                lib = ds.Tables[0].Rows[0]["LIBELLENC8"].ToString();

                return true;
            }
            else
            {
                DataGridViewTextBoxColumn col1 = new DataGridViewTextBoxColumn();
                col1.Width = 80;
                col1.HeaderText = _Divers.Iif_langue(Globals.Langue, "Code", "Code", "Code");
                col1.DataPropertyName = "CN8";
                col1.Name = "CN8";

                DataGridViewTextBoxColumn col2 = new DataGridViewTextBoxColumn();
                col2.Width = 760;
                col2.HeaderText = _Divers.Iif_langue(Globals.Langue, "Nomenclature NC8", "NC8 nomenclature", "NC8 Nomenklatura");
                col2.DataPropertyName = "LIBELLENC8";
                col2.Name = "LIBELLENC8";

                using (FormSeekBrowse brw = new FormSeekBrowse(ds.Tables[0], col1, col2))
                {
                    DialogResult ret = brw.ShowDialog(Globals.ScreenWindow);

                    if (brw.result != null)
                    {
                        code = brw.result.Code;
                        lib = brw.result.Lib;

                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Because a handler is attached, the grid does not show its default error dialog, and this
        /// empty body leaves binding errors without any notice.
        /// </summary>
        void gridChanges_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {

        }

        void gridChanges_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            // Remembers the value on entry to a "new"- or "old"-suffixed column, so that CellValidated can
            // skip the lookup when nothing changed.
            if (e.ColumnIndex > -1)
                if (e.RowIndex > -1)
                    if (gridChanges.Columns[e.ColumnIndex].Name.EndsWith("new") || gridChanges.Columns[e.ColumnIndex].Name.EndsWith("old"))
                        if (gridChanges.Rows[e.RowIndex].Cells[e.ColumnIndex].Value != DBNull.Value)
                            _lastText = gridChanges.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString();
        }

        /// <summary>
        /// Runs only for columns whose name ends in "new" or "old" and only when the text differs from the
        /// value on entry. This avoids a catalogue query, and possibly a browse dialog, every time
        /// focus leaves a cell.
        /// </summary>
        void gridChanges_CellValidated(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex > -1)
                if (e.RowIndex > -1)
                    if (gridChanges.Columns[e.ColumnIndex].Name.EndsWith("new") || gridChanges.Columns[e.ColumnIndex].Name.EndsWith("old"))
                        if (gridChanges.Rows[e.RowIndex].Cells[e.ColumnIndex].Value != DBNull.Value)
                            if (_lastText != gridChanges.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString())
                            {

                                // The column name prefixes the label column: "NC8old" gives
                                // "NC8oldlibelle" and "NC8new" gives "NC8newlibelle".
                                string colname = gridChanges.Columns[e.ColumnIndex].Name;
                                string old = gridChanges.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString().Trim();
                                // Eight raw digits get the dash the catalogue uses: "12345678"
                                // becomes "1234-5678"; any other length is searched as typed.
                                if (old.Length == 8)
                                    old = old.Insert(4, "-");

                                string neww;
                                if (SeekCN8(ref old, out neww))
                                {
                                    gridChanges.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = old;
                                    gridChanges.Rows[e.RowIndex].Cells[colname + "libelle"].Value = neww;
                                }
                                else
                                {
                                    // An unresolved or cancelled code clears both cells, so the OK
                                    // handler later discards the row as incomplete.
                                    gridChanges.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = "";
                                    gridChanges.Rows[e.RowIndex].Cells[colname + "libelle"].Value = "";
                                }

                                gridChanges.InvalidateRow(e.RowIndex);
                            }
        }

        /// <summary>
        /// Imports old/new pairs from a spreadsheet through MercatorImporter, using only its first
        /// two columns by position, and does nothing when the import is cancelled or has fewer than
        /// two columns.
        /// </summary>
        void buttonX3_Click(object sender, EventArgs e)
        {
            MercatorImporter.ImporterFormats formOut = MercatorImporter.ImporterFormats.Excel;
            _Divers.ImportTableWithMercatorImporterRet ret = _Divers.ImportTableWithMercatorImporter(ref formOut);

            if (ret == null)
                return;

            if (ret.ImportedTable.Columns.Count < 2)
            {
                return;
            }

            // The new-row placeholder is turned off while rows are removed and added, then turned
            // back on at the end.
            gridChanges.AllowUserToAddRows = false;

            // Rows still missing a code or a label are removed first, so the import adds to
            // complete rows and replaces half-filled ones.
            List<DataRow> toDel = new List<DataRow>();
            foreach (DataRow r in _tXLS.Rows)
                if ((r["NC8old"] == DBNull.Value || r["NC8old"].ToString() == "") ||
                    (r["NC8oldlibelle"] == DBNull.Value || r["NC8oldlibelle"].ToString() == "") ||
                    (r["NC8new"] == DBNull.Value || r["NC8new"].ToString() == "") ||
                    (r["NC8newlibelle"] == DBNull.Value || r["NC8newlibelle"].ToString() == ""))
                    toDel.Add(r);

            foreach (DataRow r in toDel)
                _tXLS.Rows.Remove(r);

            foreach (DataRow r in ret.ImportedTable.Rows)
            {
                // Quotes are stripped and eight-digit codes are dashed as in CellValidated, e.g.
                // "\"87032210\"" becomes "8703-2210".
                string nc8old = r[0].ToString().Trim().Replace("\"", "");
                string nc8new = r[1].ToString().Trim().Replace("\"", "");
                if (nc8old.Length == 8)
                    nc8old =nc8old.Insert(4, "-");

                if (nc8new.Length == 8)
                    nc8new = nc8new.Insert(4, "-");

                // "--" marks a code not found in the catalogue; the OK handler treats such rows as
                // invalid and drops them.
                string nolib = "--";
                string nclib = "--";

                // Both labels come from one batched query that returns two result sets, Tables[0]
                // for the old code and Tables[1] for the new.
                DataSet ds = Api.Zselect(Globals.RepData, string.Format("SELECT LIBELLENC8 FROM STOCK WHERE [UTILISE] = 1 AND [LANGUE] = '{0}' AND CN8=@CN8 ORDER BY CN8; SELECT LIBELLENC8 FROM STOCK WHERE [UTILISE] = 1 AND [LANGUE] = @LANGUE AND CN8=@CN8_ ORDER BY CN8", Globals.Langue),
                    new MercatorSqlParam("CN8", nc8old, SqlDbType.Char),
                    new MercatorSqlParam("CN8_", nc8new, SqlDbType.Char),
                    new MercatorSqlParam("LANGUE", Globals.Langue, SqlDbType.Char));

                if (ds != null)
                {
                    if (ds.Tables[0].Rows.Count > 0)
                        nolib = ds.Tables[0].Rows[0][0].ToString().TrimEnd();
                    if (ds.Tables[1].Rows.Count > 0)
                        nclib = ds.Tables[1].Rows[0][0].ToString().TrimEnd();
                }

                DataRow row = _tXLS.Rows.Add(nc8old, nolib, nc8new, nclib);
            }

            gridChanges.AllowUserToAddRows = true;
        }

        /// <summary>
        /// Drops every row whose codes or labels are empty or "--", keeps only the first row for
        /// each old code, then hands over to Finir.
        /// </summary>
        void buttonX2_Click(object sender, EventArgs e)
        {
            gridChanges.AllowUserToAddRows = false;

            List<DataRow> toDel = new List<DataRow>();
            foreach (DataRow r in _tXLS.Rows)
                if (r["NC8old"] != DBNull.Value && r["NC8old"].ToString() != "" && r["NC8oldlibelle"] != DBNull.Value && r["NC8oldlibelle"].ToString() != "" && r["NC8oldlibelle"].ToString() != "--" &&
                    r["NC8new"] != DBNull.Value && r["NC8new"].ToString() != "" && r["NC8newlibelle"] != DBNull.Value && r["NC8newlibelle"].ToString() != "" && r["NC8newlibelle"].ToString() != "--")
                {
                    // For each valid row, every other row with the same old code is queued for
                    // deletion and its old code is overwritten with Api.Ident(). With A (1234-5678
                    // to X) followed by B (1234-5678 to Y), A's pass removes B, and on B's own
                    // pass its code no longer matches A's, so A wins.
                    foreach (DataRow r2 in _tXLS.Rows)
                        if (r2 != r)
                        {
                            if (r["NC8old"].ToString() == r2["NC8old"].ToString())
                            {
                                if (!toDel.Contains(r2))
                                {
                                    r2["NC8old"] = Api.Ident();
                                    toDel.Add(r2);
                                }
                            }
                        }
                }
                else
                    toDel.Add(r);

            foreach (DataRow r in toDel)
                _tXLS.Rows.Remove(r);

            // Finir is deferred through TimerOneShot rather than called from within this click
            // handler.
            new TimerOneShot(Finir);
        }

        /// <summary>
        /// Performs the update after the user confirms; on an empty table, a refusal or a failed
        /// step, it re-enables row entry and leaves the dialog open.
        /// </summary>
        void Finir(object sender, EventArgs e)
        {
            if (_tXLS.Rows.Count == 0)
            {            
                gridChanges.AllowUserToAddRows = true;
                return;
            }

            if ((_tXLS.Rows.Count == 1 && !Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, "Il y a 1 lignes je change les ancien cn8 par les nouveaux ?", "There are 1 rows, I change the old cn8 by the new ?", "Es gibt 1 Zeilen, ändere ich die alte CN8 durch die neuen?")))
                || (_tXLS.Rows.Count > 1 && !Dialogs.AnswerYesNo(string.Format(_Divers.Iif_langue(Globals.Langue, "Il y a {0} lignes je change les ancien cn8 par les nouveaux ?", "There are {0} lines, I change the old cn8 by the new ?", "Es gibt {0} Linien, ändere ich die alte cn8 durch die neuen?"), _tXLS.Rows.Count))))
            {
                gridChanges.AllowUserToAddRows = true;
                return;
            }

            // Only rows with both codes are copied, and the label columns are removed so the
            // bulk-loaded table holds just NC8old and NC8new.
            DataTable t = _tXLS.Clone();
            foreach (DataRow r in _tXLS.Rows)
                if (r["NC8old"] != DBNull.Value && r["NC8new"] != DBNull.Value)
                    t.ImportRow(r);

            t.TableName = "oldnew";
            t.Columns.Remove("NC8oldlibelle");
            t.Columns.Remove("NC8newlibelle");

            // Both work-table columns get the collation of the STOCK CN8 field, and that table is
            // then joined on CN8 in LIGNEF and LIGNEA.
            SigBase s = _SigsStatic.SigByModule(_SigEnum.STOCK);
            Dictionary<string, string> collations = new Dictionary<string, string>();
            collations.Add("NC8old", s.FieldList["CN8"].Collation);
            collations.Add("NC8new", s.FieldList["CN8"].Collation);

            int nbUpd = 0;

            using (MercatorSqlConnection cnx = new MercatorSqlConnection(Globals.RepDataValue, true))
            {
                if (cnx.Connection != null)
                {
                    // The bulk load, the updates and the DROP TABLE run in one transaction, so a
                    // failure at any step rolls all of them back, the work table included.
                    using (SqlTransaction trans = cnx.Connection.BeginTransaction())
                    {
                        if (!Api.BulkDataTable(t, "IstatChangeCn8", cnx.Connection, trans, collations, false))
                        {
                            Api.SafeRollback(trans);
                            gridChanges.AllowUserToAddRows = true;
                            return;
                        }

                        string sql1 = "";
                        // Sales updates LIGNEF and purchases updates LIGNEA, while both runs both
                        // statements; the WHERE clause skips lines already holding the new code.
                        if (radioButtonLesDeux.Checked || radioButtonVentes.Checked)
                            sql1 = @"
UPDATE LIGNEF SET LIGNEF.CN8=IstatChangeCn8.NC8new
FROM IstatChangeCn8 
INNER JOIN LIGNEF ON LIGNEF.CN8=IstatChangeCn8.NC8old 
WHERE LIGNEF.CN8<>IstatChangeCn8.NC8new
";
                        if (radioButtonLesDeux.Checked || radioButtonAchats.Checked)
                            sql1 += @"
UPDATE LIGNEA SET LIGNEA.CN8=IstatChangeCn8.NC8new
FROM IstatChangeCn8 
INNER JOIN LIGNEA ON LIGNEA.CN8=IstatChangeCn8.NC8old 
WHERE LIGNEA.CN8<>IstatChangeCn8.NC8new
";
                        sql1 += @"DROP TABLE IstatChangeCn8";

                        using (SqlCommand cmd = new SqlCommand(sql1, cnx.Connection, trans))
                        {
                            // nbUpd receives the count reported by Api.SqlExec for the whole batch
                            // and appears in the closing message.
                            if (!Api.SqlExec(cmd, ref nbUpd))
                            {
                                Api.SafeRollback(trans);
                                gridChanges.AllowUserToAddRows = true;
                                return;       
                            }
                        }

                        trans.Commit();
                    }
                }
                else
                    return;
            }

            Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Traitement effectué.", "Processing done.", "Verarbeitung abgeschlossen.") + nbUpd.ToString() + " lignes modifiées.");
            // Setting DialogResult closes the modal dialog with OK once the commit has succeeded.
            DialogResult = DialogResult.OK;
        }

        #endregion

        #region Code généré par le Concepteur Windows Form
        
        /// <summary>
        /// Designer-generated disposal of the component container before the base form is disposed.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Designer-built layout: buttonX1 cancels through its DialogResult, buttonX2 runs the OK
        /// handler, buttonX3 runs the import, and labelX1 stays hidden but lends its colour to the
        /// radio buttons.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            this.buttonX1 = new DevComponents.DotNetBar.ButtonX();
            this.buttonX2 = new DevComponents.DotNetBar.ButtonX();
            this.gridChanges = new RennoRio.GridPro.DataGridViewXPro(this.components);
            this.buttonX3 = new DevComponents.DotNetBar.ButtonX();
            this.radioButtonAchats = new System.Windows.Forms.RadioButton();
            this.radioButtonVentes = new System.Windows.Forms.RadioButton();
            this.radioButtonLesDeux = new System.Windows.Forms.RadioButton();
            this.labelX1 = new RennoRio._BaseClasses.LabelX();
            ((System.ComponentModel.ISupportInitialize)(this.gridChanges)).BeginInit();
            this.SuspendLayout();
            // buttonX1
            this.buttonX1.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonX1.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.buttonX1.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            this.buttonX1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonX1.Location = new System.Drawing.Point(373, 332);
            this.buttonX1.Name = "buttonX1";
            this.buttonX1.Size = new System.Drawing.Size(77, 24);
            this.buttonX1.TabIndex = 5;
            this.buttonX1.Text = "[@Cancel]";
            // buttonX2
            this.buttonX2.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonX2.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.buttonX2.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            this.buttonX2.Location = new System.Drawing.Point(290, 332);
            this.buttonX2.Name = "buttonX2";
            this.buttonX2.Size = new System.Drawing.Size(77, 24);
            this.buttonX2.TabIndex = 4;
            this.buttonX2.Text = "[@Ok]";
            this.buttonX2.Click += new System.EventHandler(this.buttonX2_Click);
            // gridChanges
            this.gridChanges.AllowUserToAddRows = false;
            this.gridChanges.AllowUserToDeleteRows = false;
            this.gridChanges.AllowUserToOrderColumns = true;
            this.gridChanges.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gridChanges.AutoEnterPressedIgnoredColumns = null;
            this.gridChanges.BackgroundColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.gridChanges.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.gridChanges.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridChanges.ColumnWhereEnterSimulatesClick = null;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.gridChanges.DefaultCellStyle = dataGridViewCellStyle2;
            this.gridChanges.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(215)))), ((int)(((byte)(229)))));
            this.gridChanges.Location = new System.Drawing.Point(12, 12);
            this.gridChanges.MultiSelect = false;
            this.gridChanges.Name = "dataGridViewXPro1";
            this.gridChanges.PrefUserName = null;
            this.gridChanges.Size = new System.Drawing.Size(718, 301);
            this.gridChanges.TabIndex = 0;
            // buttonX3
            this.buttonX3.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonX3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonX3.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            this.buttonX3.Image = global::Dialogs2.Resources2.open16;
            this.buttonX3.Location = new System.Drawing.Point(704, 332);
            this.buttonX3.Name = "buttonX3";
            this.buttonX3.Size = new System.Drawing.Size(26, 26);
            this.buttonX3.TabIndex = 7;
            this.buttonX3.Click += new System.EventHandler(this.buttonX3_Click);
            // radioButtonAchats
            this.radioButtonAchats.AutoSize = true;
            this.radioButtonAchats.Location = new System.Drawing.Point(94, 332);
            this.radioButtonAchats.Name = "radioButtonAchats";
            this.radioButtonAchats.Size = new System.Drawing.Size(58, 17);
            this.radioButtonAchats.TabIndex = 2;
            this.radioButtonAchats.Text = "Achats";
            this.radioButtonAchats.UseVisualStyleBackColor = true;
            // radioButtonVentes
            this.radioButtonVentes.AutoSize = true;
            this.radioButtonVentes.Checked = true;
            this.radioButtonVentes.Location = new System.Drawing.Point(12, 332);
            this.radioButtonVentes.Name = "radioButtonVentes";
            this.radioButtonVentes.Size = new System.Drawing.Size(58, 17);
            this.radioButtonVentes.TabIndex = 1;
            this.radioButtonVentes.TabStop = true;
            this.radioButtonVentes.Text = "Ventes";
            this.radioButtonVentes.UseVisualStyleBackColor = true;
            // radioButtonLesDeux
            this.radioButtonLesDeux.AutoSize = true;
            this.radioButtonLesDeux.Location = new System.Drawing.Point(172, 332);
            this.radioButtonLesDeux.Name = "radioButtonLesDeux";
            this.radioButtonLesDeux.Size = new System.Drawing.Size(68, 17);
            this.radioButtonLesDeux.TabIndex = 3;
            this.radioButtonLesDeux.Text = "Les deux";
            this.radioButtonLesDeux.UseVisualStyleBackColor = true;
            // labelX1
            this.labelX1.BackgroundStyle.Class = "";
            this.labelX1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX1.Location = new System.Drawing.Point(572, 335);
            this.labelX1.Name = "labelX1";
            this.labelX1.Size = new System.Drawing.Size(106, 23);
            this.labelX1.TabIndex = 6;
            this.labelX1.Text = "Fichier attendu : CSV";
            this.labelX1.TextAlignment = System.Drawing.StringAlignment.Far;
            this.labelX1.Visible = false;
            // IstatChangeCn8
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(745, 368);
            this.Controls.Add(this.labelX1);
            this.Controls.Add(this.radioButtonLesDeux);
            this.Controls.Add(this.radioButtonAchats);
            this.Controls.Add(this.radioButtonVentes);
            this.Controls.Add(this.buttonX3);
            this.Controls.Add(this.gridChanges);
            this.Controls.Add(this.buttonX1);
            this.Controls.Add(this.buttonX2);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "IstatChangeCn8";
            this.Text = "[@Changement codes NC8]";
            ((System.ComponentModel.ISupportInitialize)(this.gridChanges)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
