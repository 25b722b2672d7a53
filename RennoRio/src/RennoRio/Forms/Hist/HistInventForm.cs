/*
 * Shows a read-only grid of records loaded from a joined query, and lets the user reload it with a
 * new filter or open one row's record. The constructor receives an already loaded table and the
 * filter text that produced it. CreateColumns then binds fixed columns to the table's field names;
 * some of these columns are hidden but are still read by formatting and row actions. LoadHistTable
 * is the one loader used for every reload: it lets an optional customizer rewrite the filter,
 * appends the filter after WHERE, and returns null when no data set or no rows come back. The
 * filter in initq is reused by both refresh methods, and the dialog replaces it only after a
 * reload succeeds.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using Dialogs2;
using MercatorApi;
using RennoRio;
using RennoRio._BaseClasses;
using RennoRio.Forms.Hist.HistDialogs;
using RennoRio.GridPro;

namespace RennoRio.Forms.Hist
{
    public class HistInventForm : BaseForm
        , IUniqueGridContent
        , INextPrevProvider
        , IRefreshContent
        , ICreateColumns
    {
        /// <summary>
        /// Optional object; each hook point checks separately for one customizer interface, so the
        /// object may implement any subset of them.
        /// </summary>
        private object _customizer;
        private System.ComponentModel.IContainer components;
        public DataGridViewXPro dataGridView;
        /// <summary>
        /// Text used to prefill the filter dialog; it is replaced by the dialog's contents after a
        /// successful reload.
        /// </summary>
        private string _dialogConfig = "";
        /// <summary>
        /// Filter text placed after WHERE by LoadHistTable; it is passed by ref, so any rewrite
        /// made there stays stored here.
        /// </summary>
        private string initq = "";
        /// <summary>
        /// Generated once per form and passed to ShowInventoryExisting with each opened row.
        /// </summary>
        private string _uniqueId = "";

        public HistInventForm(DataTable dt, string dialogConfig, object customizer, string reqSql) :
                    base("HistInvent")
        {
            this.initq = reqSql;
            this._uniqueId = Api.GetGuid();
            this._dialogConfig = dialogConfig;
            this._customizer = customizer;
            // Must run first, because it creates dataGridView, which every following line uses.
            InitializeComponent();

            this.dataGridView.AutoGenerateColumns = false;
            // Overrides the false value set in InitializeComponent.
            this.dataGridView.AllowRupture = true;
            // Set before CreateColumns, which reads DataSource back as a DataTable.
            this.dataGridView.DataSource = dt;

            CreateColumns();

            this.dataGridView.PrefUserName = "HistInvent";

            ToolStripMenuItem mnuSpotlight = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue,
                "Archiver les résultats sélectionnés",
                "Archive selected search results",
                "Archive selected search results")
                );
            mnuSpotlight.Click += new EventHandler(mnuSpotlight_Click);
            // Insert at the index of the "mnu_show_sql" item places the new entry just before it
            // and shifts that item down.
            this.dataGridView.ContextMenuStripGrid.Items.Insert(
                _Divers.FindMenuItemIndex(this.dataGridView.ContextMenuStripGrid, "mnu_show_sql"),
                mnuSpotlight);
        }

        public string UniqueId
        {
            get
            {
                return this._uniqueId;
            }
        }

        private void HistForm_Load(object sender, EventArgs e)
        {
            if (_customizer != null
                && _customizer is RennoRio.ICustomizers.IFormLoadCustomizer)
            {
                RennoRio.ICustomizers.IFormLoadCustomizer cust = (RennoRio.ICustomizers.IFormLoadCustomizer)_customizer;
                cust.FormLoadCustomize(this);
            }
        }

        public void CreateColumns()
        {
            DataTable dt = (DataTable)this.dataGridView.DataSource;

            DataGridViewImageColumn imagecol = new DataGridViewImageColumn();

            // FICHENO and NOM use the rupturable column type; the other columns are plain text
            // columns.
            int c1 = dataGridView.Columns.Add(
                new RupturableDataGridViewTextBoxColumn("FICHENO", _Divers.Iif_langue(Globals.Langue,
                    "Identifiant libre",
                    "Reference",
                    "Reference")));

            this.dataGridView.Columns["FICHENO"].Width = 132;
            this.dataGridView.Columns["FICHENO"].DataPropertyName = "FICHENO";

            // Right-aligned, coloured per row in CellFormatting, and converted to Int64 when a row
            // is opened.
            int c2 = dataGridView.Columns.Add(
                 "MONTANT",
                 _Divers.Iif_langue(Globals.Langue,
                    "N° acteur",
                    "Participant no",
                    "Participant no")
                 );

            this.dataGridView.Columns["MONTANT"].Width = 75;
            this.dataGridView.Columns["MONTANT"].DataPropertyName = "MONTANT";
            this.dataGridView.Columns["MONTANT"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;

            int c3 = dataGridView.Columns.Add(
                "DATE",
                _Divers.Iif_langue(Globals.Langue, "Date", "Date", "Date"));

            this.dataGridView.Columns["DATE"].Width = 68;
            this.dataGridView.Columns["DATE"].DataPropertyName = "DATE";
            // Uses the same DateMdyFlag that picks CONVERT style 101 or 105 in LoadHistTable.
            this.dataGridView.Columns["DATE"].DefaultCellStyle.Format = Api.Iif(
                Globals.DateMdyFlag, "MM/dd/yyyy", "dd/MM/yyyy");


            int c4 = dataGridView.Columns.Add(
                new RupturableDataGridViewTextBoxColumn(
                 "NOM", _Divers.Iif_langue(Globals.Langue, "NOM", "NOM", "NOM"))
            );
            this.dataGridView.Columns["NOM"].Width = 250;
            this.dataGridView.Columns["NOM"].DataPropertyName = "NOM";

            // Unbound button column; a click in it is routed through CellSuperClick to
            // OpenContract.
            DataGridViewHidableButtonXColumn cedit = new DataGridViewHidableButtonXColumn();
            cedit.Name = "catch";
            cedit.Image = Resources2._catch;

            dataGridView.Columns.Add(cedit);

            dataGridView.Columns["catch"].Width = 34;
            dataGridView.Columns["catch"].HeaderText = "";

            // Pressing Enter in this column acts like a click, so the keyboard can also open a
            // row.
            this.dataGridView.ColumnWhereEnterSimulatesClick = cedit;

            // Hidden bound columns keep per-row values readable: CP drives colouring, and NOINT,
            // REFENTRY and NOENR feed OpenContract.
            int cp = dataGridView.Columns.Add("CP", "");
            this.dataGridView.Columns["CP"].DataPropertyName = "CP";
            this.dataGridView.Columns["CP"].Visible = false;

            int cnoint = dataGridView.Columns.Add("NOINT", "");
            this.dataGridView.Columns["NOINT"].DataPropertyName = "NOINT";
            this.dataGridView.Columns["NOINT"].Visible = false;

            int clibel = dataGridView.Columns.Add("LIBEL", "");
            this.dataGridView.Columns["LIBEL"].DataPropertyName = "LIBEL";
            this.dataGridView.Columns["LIBEL"].Visible = false;

            int crefentry = dataGridView.Columns.Add("REFENTRY", "");
            this.dataGridView.Columns["REFENTRY"].DataPropertyName = "REFENTRY";
            this.dataGridView.Columns["REFENTRY"].Visible = false;

            int cnoenr = dataGridView.Columns.Add("NOENR", "");
            this.dataGridView.Columns["NOENR"].DataPropertyName = "NOENR";
            this.dataGridView.Columns["NOENR"].Visible = false;

            // Called after all fixed columns exist and before the grid customizer, so the
            // customizer sees the full column set.
            dataGridView.OnStandardColumnsCreated();

            if (_customizer != null
                && _customizer is RennoRio.ICustomizers.IFormGridCustomizer)
            {
                RennoRio.ICustomizers.IFormGridCustomizer cust =
                    (RennoRio.ICustomizers.IFormGridCustomizer)_customizer;
                cust.FormGridCustomize(this);
            }
            this.Text = _Divers.Iif_langue(Globals.Langue, "Edition de contrats", "Edition de contrats", "Edition de contrats");
        }

        private void dataGridView_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // Rows whose NOINT is DBNull keep the default style.
            if (dataGridView.Rows[e.RowIndex].Cells["NOINT"].Value == DBNull.Value)
            {
                return;
            }
            if (dataGridView.Columns[e.ColumnIndex].Name == "MONTANT")
            {
                // A CP value that converts to true paints the amount green (0,128,0); for example,
                // CP = 1 gives green and CP = 0 gives black.
                bool cp = Convert.ToBoolean(dataGridView.Rows[e.RowIndex].Cells["CP"].Value);
                Color color = Color.Black;
                if (cp)
                {
                    color = Color.FromArgb(0, 128, 0);
                }
                e.CellStyle.ForeColor = color;
            }
        }

        private void dataGridView_CellSuperClick(object sender, DataGridViewCellEventArgs e)
        {
            // Header clicks carry a negative row or column index and are ignored.
            if (e.RowIndex >= 0)
            {
                if (e.ColumnIndex >= 0)
                {
                    if (dataGridView.Columns[e.ColumnIndex].Name == "catch")
                    {
                        OpenContract(e.RowIndex);
                    }
                }
            }
        }


        private void OpenContract(int rowindex)
        {
            if (rowindex >= 0 && rowindex < dataGridView.Rows.Count)
            {
                // Passes NOENR as int, REFENTRY and NOINT as strings, and MONTANT as long,
                // together with this form's id.
                Globals.MainInstance.ShowInventoryExisting(
                    Convert.ToInt32(dataGridView.Rows[rowindex].Cells["NOENR"].Value),
                    dataGridView.Rows[rowindex].Cells["REFENTRY"].Value.ToString(),
                    Convert.ToInt64(dataGridView.Rows[rowindex].Cells["MONTANT"].Value),
                    dataGridView.Rows[rowindex].Cells["NOINT"].Value.ToString(),
                    this._uniqueId
                    );
            }
        }

        private void mnuSpotlight_Click(object sender, EventArgs e)
        {
            // The using block disposes the dialog however it is closed.
            using (HistAskInvent frm = new HistAskInvent(this._customizer))
            {
                HistDialogHelper.ApplyTagValues(frm, _dialogConfig);
                DialogResult dr = frm.ShowDialog(Globals.iw);
                if (frm.DialogResult == DialogResult.OK)
                {
                    string newQueryString = frm.filterText;

                    // The customizer may rewrite newQueryString through ref, so the rewritten text
                    // is what ends up stored in initq.
                    DataTable dt = HistInventForm.LoadHistTable(ref newQueryString,
                        this._customizer);
                    // If the grid rejects the table, the dialog text and the filter keep their
                    // previous values.
                    if (!dataGridView.UpdateContent(dt))
                    {
                        return;
                    }

                    _dialogConfig = HistDialogHelper.CollectText(frm);

                    this.initq = newQueryString;

                }
            }
        }

        private void HistForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // The layout is saved before the customizer hook runs.
            dataGridView.SaveColumnLayout();

            if (_customizer != null)
            {
                if (_customizer is RennoRio.ICustomizers.IFormClosedCustomizer)
                {
                    RennoRio.ICustomizers.IFormClosedCustomizer cust = (RennoRio.ICustomizers.IFormClosedCustomizer)_customizer;
                    cust.FormClosedCustomize(this);
                }
            }
        }

        #region IRefreshContent Membres

        public string NextPrev(NextPrevDir dir, string[] columnNames)
        {
            return dataGridView.NextPrev(dir, columnNames);
        }

        public void RefreshContent()
        {
            // No customizer is passed, so the stored filter is used unchanged; text that came from
            // the dialog was already rewritten once.
            DataTable dt = LoadHistTable(ref this.initq, null);

            bool success = dataGridView.UpdateContent(dt);

        }

        #endregion

        internal void RefreshWithSnapshot()
        {
            // Records the grid state keyed on REFENTRY and MONTANT so it can be reapplied to the
            // reloaded rows.
            dataGridView.SnapshotTake(new string[] { "REFENTRY", "MONTANT" });


            DataTable dt = LoadHistTable(ref this.initq, null);
            if (dt != null)
            {
                bool success = dataGridView.UpdateContent(dt);

                dataGridView.SnapshotApply();
            }
            else
            {
                // A null table means no data set or no rows, so the form closes instead of showing
                // stale data.
                this.Close();
            }
        }

        internal static System.Data.DataTable LoadHistTable(
            ref string defaultwhere,
            object customizer)
        {
            // Lets the customizer replace the filter; the caller's variable receives the new text
            // through ref.
            if (customizer != null
                && customizer is RennoRio.ICustomizers.IStringUpdater)
            {
                RennoRio.ICustomizers.IStringUpdater cust =
                    (RennoRio.ICustomizers.IStringUpdater)customizer;
                defaultwhere = cust.StringUpdate(defaultwhere);
            }

            // CONVERT to varchar(5) keeps only the first five characters of the date: style 101
            // gives mm/dd and style 105 gives dd-mm. The INNER JOIN on B keeps only X rows that
            // have a matching B row. defaultwhere is appended directly after WHERE, so it must be
            // a complete condition.
            System.Data.DataSet ds = Api.Zselect(Globals.RepDataValue,
                    Api.HistInventSelect +
                    Api.Iif(Globals.DateMdyFlag, ",CONVERT(varchar(5),(B.DATEANNIV),101)"
                    , ",CONVERT(varchar(5),(B.DATEANNIV),105)")
                    +
                "," + Globals.BaseInvents + ".X.LIBPIEC FROM (((((" + Globals.BaseInvents +
                ".X LEFT OUTER JOIN " + Globals.BaseContact + ".A A ON (" + Globals.BaseInvents + ".X.NOENR = A" +
                ".NOENR)) LEFT OUTER JOIN " + Globals.BaseContact + ".C C ON (" + Globals.BaseInvents + ".X" +
                ".ORINO = C.NOENR and C.[TYPE]='Client')) LEFT OUTER JOIN " + Globals.BaseContact +
                ".T T ON (" + Globals.BaseInvents + ".X.NOENR = T.NODOS)) LEFT OUTER JOIN " + Globals.BaseContact +
                ".G G ON (G.CODE = A.Z2GENRE) AND (G.LIBELLE LIKE 'OPPORT%')) INNER JOIN " + Globals.BaseContact +
                ".B B ON " + Globals.BaseInvents + ".X.NOENR = B.NOENR WHERE " + defaultwhere
                );
            // Returns null with no message when the query produces no data set.
            if (ds == null)
            {
                return null;
            }
            if (ds.Tables[0].Rows.Count == 0)
            {
                // An empty result shows a stop message, then returns null, so RefreshWithSnapshot
                // closes the form.
                Dialogs.Stop(Api.Iif_langue(Globals.Langue, 7));
                return null;
            }
            else
            {
                System.Data.DataTable dt = ds.Tables[0];
                // The first table goes through TrimEndDataTable and is then returned.
                Api.TrimEndDataTable(ds.Tables[0], false, "DateANNIV");

            }
            return ds.Tables[0];
        }

        protected override void Dispose(bool disposing)
        {
            // Disposes the container created in InitializeComponent, which owns the grid.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the grid and its styles, and wires the formatting, click, load and close handlers
        /// used above.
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
            this.dataGridView.BackgroundColor = Color.White;
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = SystemColors.Control;
            dataGridViewCellStyle1.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
            this.dataGridView.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = SystemColors.Window;
            dataGridViewCellStyle2.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = SystemColors.ControlText;
            dataGridViewCellStyle2.WrapMode = DataGridViewTriState.False;
            this.dataGridView.DefaultCellStyle = dataGridViewCellStyle2;
            this.dataGridView.Dock = DockStyle.Fill;
            this.dataGridView.GridColor = Color.FromArgb(208, 215, 229);
            this.dataGridView.Location = new Point(0, 0);
            this.dataGridView.MultiSelect = false;
            this.dataGridView.Name = "dataGridView";
            this.dataGridView.PrefUserName = null;
            this.dataGridView.ReadOnly = true;
            this.dataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView.Size = new Size(659, 516);
            this.dataGridView.TabIndex = 0;
            this.dataGridView.CellFormatting += new DataGridViewCellFormattingEventHandler(this.dataGridView_CellFormatting);
            this.dataGridView.CellSuperClick += new CellSuperClickHandler(this.dataGridView_CellSuperClick);
            // 
            // HistInventForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(659, 516);
            this.Controls.Add(this.dataGridView);
            this.DoubleBuffered = true;
            this.Name = "HistInventForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "HistInventForm";
            this.Load += new EventHandler(this.HistForm_Load);
            this.FormClosed += new FormClosedEventHandler(this.HistForm_FormClosed);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
