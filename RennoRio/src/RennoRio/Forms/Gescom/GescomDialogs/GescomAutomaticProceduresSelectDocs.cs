/*
 * Shows a caller-supplied DataTable of documents in a grid with a tick column, running totals, and
 * a button on each row that opens that document. The Load handler builds every column by hand and
 * attaches the formatting, click and value-change handlers. timerUpdateInfo recomputes the HT and
 * TTC totals from the ticked rows after each tick change. On OK the rows are split into
 * checkedRows and uncheckedRows, and the unticked ones are inserted into UPDATE_TEMP under the
 * caller's identifier together with text from Dialogs2.StringPool, all as one batch on the
 * caller's command. If the batch returns rows, the matching grid rows are highlighted and the
 * dialog stays open; otherwise it closes with OK.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace RennoRio.Forms.Gescom.GescomDialogs
{
    /// <summary>
    /// Dialog that lists candidate documents for an automatic procedure. The user ticks the
    /// documents to keep, and on OK the unticked ones are written to UPDATE_TEMP under _temp_ident.
    /// Any rows the batch returns are highlighted as rejected, and the dialog stays open.
    /// </summary>
    public class GescomAutomaticProceduresSelectDocs : _BaseClasses.BaseForm2007, Dialogs2.IUniqueGridContent, Dialogs2.INextPrevProvider, RennoRio.GridPro.IRefreshContent
    {
        /// <summary>
        /// Generated once per instance, exposed through UniqueId and passed to the document viewer
        /// opened from a row.
        /// </summary>
        private readonly string _uniqueId = MercatorApi.Api.GetGuid();
        private AutomaticProceduresEnum _automaticProceduresEnum;
        private RennoRio.Engine.Gescom.Billing.TypeVAEnum _typeVA;
        private DataTable _dt;
        /// <summary>
        /// The caller's command, whose Connection runs the batch on OK; its CommandText and
        /// parameters are replaced there, so the caller gets it back changed.
        /// </summary>
        private SqlCommand _cmd;
        /// <summary>
        /// Key under which unticked rows go into UPDATE_TEMP; it is escaped with UnquoteSql,
        /// inlined in the batch text and also passed into the pooled statement formats.
        /// </summary>
        private string _temp_ident;
        /// <summary>
        /// When true, ButtonOk_Click leaves the two pooled statements guarded by this flag out of
        /// the batch.
        /// </summary>
        private bool _fromLegacy;
        /// <summary>
        /// These lists are filled only when OK is clicked and are rebuilt on each click. They hold
        /// rows of _dt itself.
        /// </summary>
        internal List<DataRow> checkedRows;
        /// <summary>
        /// Holds the rows whose CHECKED value converts to false, and only these feed the
        /// UPDATE_TEMP insert.
        /// </summary>
        internal List<DataRow> uncheckedRows;

        private IContainer components;
        private Panel _panelButtons;
        private RennoRio.GridPro.DataGridViewXPro _grid;
        public DevComponents.DotNetBar.ButtonX ButtonCancel;
        public DevComponents.DotNetBar.ButtonX ButtonOk;
        private _BaseClasses.DoubleInputReadOnly _doubleInputTotalSelectedTTC;
        private _BaseClasses.LabelX _labelTotalSelectedTTC;
        private _BaseClasses.DoubleInputReadOnly _doubleInputTotalSelectedHT;
        private _BaseClasses.LabelX _labelTotalSelectedHT;

        /// <summary>
        /// The base form key is built from the procedure and the type, for example a procedure name
        /// followed by V for sales.
        /// </summary>
        public GescomAutomaticProceduresSelectDocs(AutomaticProceduresEnum automaticProceduresEnum, RennoRio.Engine.Gescom.Billing.TypeVAEnum typeVA,
            string caption, DataTable dt, SqlCommand cmd, string temp_ident, bool fromLegacy)
            : base(automaticProceduresEnum.ToString() + typeVA.ToString())
        {
            _automaticProceduresEnum = automaticProceduresEnum;
            _typeVA = typeVA;
            _dt = dt;
            _cmd = cmd;
            _temp_ident = temp_ident;
            _fromLegacy = fromLegacy;
            // The controls only exist after this call, so the size and caption below must follow
            // it; setting Text afterwards replaces the pooled title that the designer code
            // assigns.
            InitializeComponent();

            // The minimum size is skipped at design time so the designer can resize the form
            // freely.
            if (!Globals.DesignModeFlag)
                this.MinimumSize = new Size(770, 400);
            this.Text = caption;
        }

        public string UniqueId { get { return _uniqueId; } }

        public RennoRio.GridPro.DataGridViewXPro Grid { get { return _grid; } }

        private void GescomAutomaticProceduresSelectDocs_Load(object sender, EventArgs e)
        {
            _panelButtons.BackColor = this.BackColor;
            ButtonCancel.Text = MercatorApi.Api.Iif_langue(Globals.Langue, 1);
            // Each total label is a localized word, then " : ", then the ParamsMap entry keyed by
            // a pooled string, then a pooled suffix, replacing the designer text.
            _labelTotalSelectedHT.Text = _Divers.Iif_langue(Globals.Langue, "Total HT", "Net total", "Total líq.") + " : " + Globals.ParamsMap[Dialogs2.StringPool.GetString(182119)] + Dialogs2.StringPool.GetString(518576);
            _labelTotalSelectedTTC.Text = _Divers.Iif_langue(Globals.Langue, "Total TTC", "Total", "Total") + " : " + Globals.ParamsMap[Dialogs2.StringPool.GetString(182119)] + Dialogs2.StringPool.GetString(518576);
            _doubleInputTotalSelectedHT.DisplayFormat = Globals.PictBase;
            _doubleInputTotalSelectedTTC.DisplayFormat = Globals.PictBase;

            // With auto-generation off, only the columns added below appear, each tied to a field
            // of _dt by DataPropertyName, and any other field of _dt stays out of the grid.
            _grid.AutoGenerateColumns = false;
            _grid.AllowRupture = false;
            _grid.AllowFilter = false;
            _grid.DataSource = _dt;

            // The header says sale or purchase depending on _typeVA, while the cell values come
            // from the ENUM_DISPLAY field.
            _grid.Columns.Add("ENUM_DISPLAY", _typeVA == RennoRio.Engine.Gescom.Billing.TypeVAEnum.Sale ? _Divers.Iif_langue(Globals.Langue, "Vente", "Sales", "Vendas") : _Divers.Iif_langue(Globals.Langue, "Achat", "Purchase", "Compra"));
            _grid.Columns["ENUM_DISPLAY"].Width = 132;
            _grid.Columns["ENUM_DISPLAY"].DataPropertyName = "ENUM_DISPLAY";

            _grid.Columns.Add("DATE_PIECE", _Divers.Iif_langue(Globals.Langue, "Date pièce", "Date pièce", "Data documento"));
            _grid.Columns["DATE_PIECE"].Width = 75;
            _grid.Columns["DATE_PIECE"].DataPropertyName = "DATE_PIECE";
            _grid.Columns["DATE_PIECE"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;

            _grid.Columns.Add("NUMERO_PIECE", _Divers.Iif_langue(Globals.Langue, "N° pièce", "No. doc", "N° pièce"));
            _grid.Columns["NUMERO_PIECE"].Width = 68;
            _grid.Columns["NUMERO_PIECE"].DataPropertyName = "NUMERO_PIECE";
            // Example: with DateMdyFlag set, "d8" pads a whole number to eight digits, so 42 shows
            // as 00000042; otherwise "N0" shows 1234 with a group separator and no decimals.
            _grid.Columns["NUMERO_PIECE"].DefaultCellStyle.Format = MercatorApi.Api.Iif(Globals.DateMdyFlag, "d8", "N0");

            _grid.Columns.Add("ABR_TIERS", _Divers.Iif_langue(Globals.Langue, "Abrégé client", "Abrégé client", "Cliente abrev."));
            _grid.Columns["ABR_TIERS"].Width = 149;
            _grid.Columns["ABR_TIERS"].DataPropertyName = "ABR_TIERS";

            _grid.Columns.Add("TOTAL_HT", _Divers.Iif_langue(Globals.Langue, "Total HT", "Net total", "Total líq."));
            _grid.Columns["TOTAL_HT"].Width = 73;
            // The column is named TOTAL_HT but shows the TOTAL_HT_ field; CellFormatting matches
            // on the name, while timerUpdateInfo sums the TOTAL_HT field of _dt.
            _grid.Columns["TOTAL_HT"].DataPropertyName = "TOTAL_HT_";
            _grid.Columns["TOTAL_HT"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;

            _grid.Columns.Add("TOTAL_TTC", _Divers.Iif_langue(Globals.Langue, "Total TTC", "Total", "Total"));
            _grid.Columns["TOTAL_TTC"].Width = 73;
            _grid.Columns["TOTAL_TTC"].DataPropertyName = "TOTAL_TTC_";
            _grid.Columns["TOTAL_TTC"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;

            _grid.Columns.Add("BUTTON_SHOW", "");
            _grid.Columns["BUTTON_SHOW"].Width = 32;
            _grid.Columns["BUTTON_SHOW"].DataPropertyName = "BUTTON_SHOW";

            RennoRio.GridPro.DataGridViewHidableButtonXColumn colViewAsDocument = new RennoRio.GridPro.DataGridViewHidableButtonXColumn();
            colViewAsDocument.Name = "BoutonAffichageAsDocument";
            colViewAsDocument.Image = Dialogs2.Resources2._catch;
            _grid.Columns.Add(colViewAsDocument);
            _grid.Columns["BoutonAffichageAsDocument"].Width = 34;
            _grid.Columns["BoutonAffichageAsDocument"].HeaderText = "";
            _grid.ColumnWhereEnterSimulatesClick = colViewAsDocument;

            // The tick column writes true or false into the CHECKED field of _dt, which
            // ButtonOk_Click and timerUpdateInfo read back with Convert.ToBoolean.
            Dialogs2.CheckBoxColumn colChecked = new Dialogs2.CheckBoxColumn();
            colChecked.Name = "CHECKED";
            colChecked.HeaderText = "";
            colChecked.CheckValueChecked = true;
            colChecked.CheckValueUnchecked = false;
            colChecked.DataPropertyName = "CHECKED";
            colChecked.Width = 40;
            colChecked.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            _grid.Columns.Add(colChecked);

            // These hidden columns keep row values reachable from grid rows: PIECE, DOCUMENT and
            // FILE_TYPE feed the viewer, and SEL_ID_GENERATED and HIGHLIGHT feed CellFormatting.
            _grid.Columns.Add("PIECE", "");
            _grid.Columns["PIECE"].DataPropertyName = "PIECE";
            _grid.Columns["PIECE"].Visible = false;
            _grid.Columns.Add("DOCUMENT", "");
            _grid.Columns["DOCUMENT"].DataPropertyName = "DOCUMENT";
            _grid.Columns["DOCUMENT"].Visible = false;
            _grid.Columns.Add("FILE_TYPE", "");
            _grid.Columns["FILE_TYPE"].DataPropertyName = "FILE_TYPE";
            _grid.Columns["FILE_TYPE"].Visible = false;
            _grid.Columns.Add("EDITSOLD_DONE", "");
            _grid.Columns["EDITSOLD_DONE"].DataPropertyName = "EDITSOLD_DONE";
            _grid.Columns["EDITSOLD_DONE"].Visible = false;
            _grid.Columns.Add("SEL_ID_GENERATED", "");
            _grid.Columns["SEL_ID_GENERATED"].DataPropertyName = "SEL_ID_GENERATED";
            _grid.Columns["SEL_ID_GENERATED"].Visible = false;
            _grid.Columns.Add("HIGHLIGHT", "");
            _grid.Columns["HIGHLIGHT"].DataPropertyName = "HIGHLIGHT";
            _grid.Columns["HIGHLIGHT"].Visible = false;

            // Only the tick column and the view button stay editable, and every other column is
            // read-only.
            foreach (DataGridViewColumn col in _grid.Columns)
            {
                if (col != colChecked)
                {
                    if (col != colViewAsDocument)
                        col.ReadOnly = true;
                }
            }

            // Called only after every column exists and the read-only flags are set.
            _grid.OnStandardColumnsCreated();

            // The handlers are attached after the columns are built, because they look columns up
            // by name.
            _grid.CellFormatting += _grid_CellFormatting;
            _grid.CellSuperClick += _grid_CellSuperClick;
            _grid.CellValueChanged += _grid_CellValueChanged;

            // Both menu items share one click handler, which tells them apart only by Name.
            var tsmi1 = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, "Tout cocher", "Check all", "Marcar tudo"));
            tsmi1.Name = "CheckAllOrNot";
            tsmi1.Click += _cmCheckAllOrNot_Click;

            var tsmi2 = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, "Tout décocher", "Deselect all", "Desmarcar tudo"));
            tsmi2.Name = "CheckAllOrNotOU";
            tsmi2.Click += _cmCheckAllOrNot_Click;

            _grid.ContextMenuStripGrid.Items.Add(new ToolStripSeparator());
            _grid.ContextMenuStripGrid.Items.AddRange(new ToolStripMenuItem[] { tsmi1, tsmi2 });

            // The customizer receives the form once its columns and menu items exist, but before
            // PrefUserName is set.
            if (Globals.MainInstance.Customizer != null && Globals.MainInstance.Customizer is ICustomizers.IDialogLoadCustomizer)
            {
                ICustomizers.IDialogLoadCustomizer dialogLoadCustomizer = (ICustomizers.IDialogLoadCustomizer)Globals.MainInstance.Customizer;
                dialogLoadCustomizer.DialogLoadCustomize(this);
            }

            // The layout key combines the procedure and the sales/purchase type, so each
            // combination keeps its own column layout. That layout is saved on close.
            _grid.PrefUserName = "GAPSD" + _automaticProceduresEnum.ToString() + _typeVA.ToString();
            // Fills the totals from the CHECKED values _dt holds when the dialog opens.
            timerUpdateInfo();
        }

        private void _grid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Header cells report an index of -1 and are ignored, so only real tick changes
            // refresh the totals.
            if (e.RowIndex > -1)
                if (e.ColumnIndex > -1)
                    if (_grid.Columns[e.ColumnIndex].Name == "CHECKED")
                        timerUpdateInfo();
        }

        /// <summary>
        /// Opens the clicked row's document for viewing; clicks on header cells or on any other
        /// column do nothing.
        /// </summary>
        private void _grid_CellSuperClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0)
                if (e.ColumnIndex >= 0)
                    if (_grid.Columns[e.ColumnIndex].Name == "BoutonAffichageAsDocument")
                    {
                        // FILE_TYPE and DATE_PIECE must convert to numbers, and PIECE and DOCUMENT
                        // must be non-null, for the viewer to open.
                        var form = Globals.MainInstance.ShowBillingExistingCore(_typeVA, Convert.ToInt32(_grid.Rows[e.RowIndex].Cells["FILE_TYPE"].Value), _grid.Rows[e.RowIndex].Cells["PIECE"].Value.ToString(), _grid.Rows[e.RowIndex].Cells["DOCUMENT"].Value.ToString(), Convert.ToInt64(_grid.Rows[e.RowIndex].Cells["DATE_PIECE"].Value), null, _uniqueId, true, true, true);
                        // The viewer is shown modally on Globals.ScreenWindow, and a null form
                        // shows nothing.
                        if (form != null)
                            form.ShowDialog(Globals.ScreenWindow);
                    }
        }

        /// <summary>
        /// Runs for every painted cell, so the HIGHLIGHT value of each row must convert to bool,
        /// and every total cell repeats the SEL_ID_GENERATED lookup.
        /// </summary>
        private void _grid_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (_grid.Columns[e.ColumnIndex].Name == "TOTAL_HT" || _grid.Columns[e.ColumnIndex].Name == "TOTAL_TTC")
            {
                // The SEL_ID_GENERATED value sets the format used for the two total columns of
                // this row, and a null value keeps the default format.
                if (_grid.Rows[e.RowIndex].Cells["SEL_ID_GENERATED"].Value != DBNull.Value)
                {
                    var len = Convert.ToInt32(_grid.Rows[e.RowIndex].Cells["SEL_ID_GENERATED"].Value);
                    // Example: len 2 gives "'N'" + "','" + Replicate("0", 2), while len 0 drops
                    // the "','" part and passes 0 to Replicate.
                    e.CellStyle.Format = "'N'" + MercatorApi.Api.Iif(len > 0, "','", "") + MercatorApi.Api.Replicate("0", len);
                }
            }
            // A flagged row overrides the colours of every one of its cells, not just the totals.
            if (Convert.ToBoolean(_grid.Rows[e.RowIndex].Cells["HIGHLIGHT"].Value))
            {
                e.CellStyle.BackColor = Color.LightCoral;
                e.CellStyle.ForeColor = Color.DarkRed;
            }
        }

        private void _cmCheckAllOrNot_Click(object sender, EventArgs e)
        {
            var toolStripMenuItem = (ToolStripMenuItem)sender;
            // Items whose name contains "OU" untick every row and all others tick every row, so
            // the names set below decide the behaviour.
            var lInc = !toolStripMenuItem.Name.Contains("OU");
            foreach (DataRow dataRow in _dt.Rows)
                dataRow["CHECKED"] = lInc;
            // The DataTable is written directly here, so the totals are recomputed explicitly
            // instead of relying on the grid's cell events.
            timerUpdateInfo();
        }

        /// <summary>
        /// Implements INextPrevProvider by handing the same direction and column names to the grid.
        /// </summary>
        public string NextPrev(RennoRio.GridPro.NextPrevDir dir, string[] columnNames)
        {
            return _grid.NextPrev(dir, columnNames);
        }

        public void RefreshContent()
        {
        }

        private void ButtonOk_Click(object sender, EventArgs e)
        {
            // Commits a pending checkbox edit, so the loop below reads the final value from the
            // DataTable.
            _grid.EndEditForFlush(ButtonOk);
            // New lists on every click, so a retry replaces the previous split instead of adding
            // to it.
            checkedRows = new List<DataRow>();
            uncheckedRows = new List<DataRow>();
            foreach (DataRow dataRow in _dt.Rows)
            {
                // Old highlights are cleared first, so after a retry only the latest rejections
                // are shown.
                dataRow["HIGHLIGHT"] = false;
                bool lInc = System.Convert.ToBoolean(dataRow["CHECKED"]);
                if (lInc)
                    checkedRows.Add(dataRow);
                else
                    uncheckedRows.Add(dataRow);
            }

            // Repaints so the cleared highlights disappear before any message box appears.
            _grid.Invalidate();

            // An empty selection is refused and nothing is sent to the database.
            if (checkedRows.Count == 0)
            {
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Le nombre de ligne à continuer dans la liste est nul.", "The number of remaining lines on the list is NULL.", "El número de líneas en la lista es NULO."));
                return;
            }

            #region update SEL_TABLE_

            // The batch built here goes out as one command text: the optional insert, an optional
            // pooled text, the pooled text formatted with _temp_ident, and then another optional
            // pooled text.
            var sb = new System.Text.StringBuilder();
            // les lignes non cochées
            if (checkedRows.Count < _dt.Rows.Count)
            {
                // Reached only when at least one row is unticked, so with every row ticked no
                // insert is built.
                sb.Append(@"insert into UPDATE_TEMP (TEMP_IDENT, TEMPLINE, TEXTE, NENTIER1) ");
                // TEMPLINE is numbered by row_number over the DATE_PIECE value, so line numbers
                // follow date order rather than grid order. Because the selects are joined with
                // union rather than union all, identical unticked rows collapse into one line.
                sb.Append(@"select '" + MercatorApi.Api.UnquoteSql(_temp_ident) + @"', row_number() over (order by hidden) as hidden, hidden2, hidden3 from (");
                // Example: two unticked rows with DATE_PIECE 5 and 3 get TEMPLINE 1 for the row
                // with 3 and TEMPLINE 2 for the row with 5.
                var first = true;
                foreach (DataRow dataRow in uncheckedRows)
                {
                    if (!first)
                        sb.Append(" union ");
                    // The first select names the columns hidden2, hidden3 and hidden, which the
                    // outer select reads; the later selects line up with it by position.
                    first = false;
                    // Column mapping: DOCUMENT goes to TEXTE, PIECE to NENTIER1, and DATE_PIECE
                    // drives the ordering. DATE_PIECE is inlined without quotes, so it must hold a
                    // numeric value.
                    sb.AppendFormat("select N'{1}' as hidden2, N'{0}' as hidden3, {2} as hidden", MercatorApi.Api.UnquoteSql(dataRow["PIECE"].ToString()), MercatorApi.Api.UnquoteSql(dataRow["DOCUMENT"].ToString()), dataRow["DATE_PIECE"]);
                }
                // SQL Server needs an alias on a derived table, here _T, for the outer select to
                // run.
                sb.AppendLine(") _T");
            }

            // Legacy callers skip both of these extra statements, and the one between them is sent
            // in both cases.
            if (!_fromLegacy)
                sb.AppendLine(Dialogs2.StringPool.GetString(910049));

            sb.AppendFormat(Dialogs2.StringPool.GetString(910070), MercatorApi.Api.UnquoteSql(_temp_ident));

            if (!_fromLegacy)
                sb.AppendFormat(Dialogs2.StringPool.GetString(910518), MercatorApi.Api.UnquoteSql(_temp_ident), Globals.SpIdValue);

            _cmd.CommandText = sb.ToString();
            _cmd.Parameters.Clear();
            // Every value is inlined in the text, so the parameters are cleared and stale ones
            // from the caller's command are not sent.
            var ds = MercatorApi.Api.Zselect(_cmd.Connection, _cmd);
            // A null result leaves the dialog open and not accepted.
            if (ds == null)
                return;
            // Any returned row counts as a rejected document. The dialog stays open so the user
            // can untick those documents and retry.
            if (ds.Tables[0].Rows.Count > 0)
            {
                // The returned table goes through TrimEndDataTable before its PIECE and DOCUMENT
                // values are matched against _dt.
                MercatorApi.Api.TrimEndDataTable(ds.Tables[0]);
                foreach (DataRow dataRowToReplaceByError in ds.Tables[0].Rows)
                {
                    // Only the first matching row is flagged, and returned rows with no match in
                    // _dt are ignored.
                    var selectedRows = _dt.Select(string.Format("PIECE = '{0}' and DOCUMENT = '{1}' and DATE_PIECE = {2}", MercatorApi.Api.UnquoteSql(dataRowToReplaceByError["PIECE"].ToString()), MercatorApi.Api.UnquoteSql(dataRowToReplaceByError["DOCUMENT"].ToString()), dataRowToReplaceByError["DATE_PIECE"]));
                    // Example filter: PIECE = 'A1' and DOCUMENT = 'B2' and DATE_PIECE = 5, with
                    // PIECE and DOCUMENT compared as quoted strings and DATE_PIECE as an unquoted
                    // literal, so each returned row needs all three columns.
                    if (selectedRows.Length > 0)
                        selectedRows[0]["HIGHLIGHT"] = true;
                }
                // Repaints so the new highlights show before the message box.
                _grid.Invalidate();

                // The return after the message leaves DialogResult unset, so the dialog stays open
                // with the highlighted rows.
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Certaines lignes n'ont pas été intégrées.", "Some lines have not been inserted.", "Algumas linhas não foram inseridos."));
                return;
            }

            #endregion

            // Reached only when the batch returns an empty first table; ButtonOk has no
            // DialogResult of its own, so this assignment is what closes the modal dialog with OK.
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Runs after both OK and Cancel, saving the column layout under the PrefUserName set in
        /// Load before the closed customizer sees the form.
        /// </summary>
        private void GescomAutomaticProceduresSelectDocs_FormClosed(object sender, FormClosedEventArgs e)
        {
            _grid.SaveColumnLayout();
            if (Globals.MainInstance.Customizer != null && Globals.MainInstance.Customizer is ICustomizers.IDialogClosedCustomizer)
            {
                ICustomizers.IDialogClosedCustomizer dialogClosedCustomizer = (ICustomizers.IDialogClosedCustomizer)Globals.MainInstance.Customizer;
                dialogClosedCustomizer.DialogClosedCustomize(this);
            }
        }

        /// <summary>
        /// Sums the hidden TOTAL_HT and TOTAL_TTC source columns of the ticked rows, not the
        /// displayed TOTAL_HT_ and TOTAL_TTC_ ones. Every row needs a numeric CHECKED value and
        /// numeric totals.
        /// </summary>
        private void timerUpdateInfo()
        {
            // Rows whose CHECKED is false are skipped, so with nothing ticked both totals show 0.
            double dHT = 0;
            double dTTC = 0;
            foreach (DataRow dataRow in _dt.Rows)
                if (System.Convert.ToBoolean(dataRow["CHECKED"]))
                {
                    dHT += System.Convert.ToDouble(dataRow["TOTAL_HT"]);
                    dTTC += System.Convert.ToDouble(dataRow["TOTAL_TTC"]);
                }
            _doubleInputTotalSelectedHT.Value = dHT;
            _doubleInputTotalSelectedTTC.Value = dTTC;
        }

        /// <summary>
        /// components is created in InitializeComponent, and the null check covers disposal before
        /// that call.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// AcceptButton sends Enter to ButtonOk_Click, while Escape or the cancel button closes
        /// with Cancel without running any statement; the grid fills the area above the
        /// bottom-docked button panel.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            DataGridViewCellStyle gridDefaultCellStyle = new DataGridViewCellStyle();
            this._panelButtons = new Panel();
            this._doubleInputTotalSelectedTTC = new _BaseClasses.DoubleInputReadOnly();
            this._labelTotalSelectedTTC = new _BaseClasses.LabelX();
            this._doubleInputTotalSelectedHT = new _BaseClasses.DoubleInputReadOnly();
            this._labelTotalSelectedHT = new _BaseClasses.LabelX();
            this.ButtonCancel = new DevComponents.DotNetBar.ButtonX();
            this.ButtonOk = new DevComponents.DotNetBar.ButtonX();
            this._grid = new RennoRio.GridPro.DataGridViewXPro(this.components);
            this._panelButtons.SuspendLayout();
            ((ISupportInitialize)this._doubleInputTotalSelectedTTC).BeginInit();
            ((ISupportInitialize)this._doubleInputTotalSelectedHT).BeginInit();
            ((ISupportInitialize)this._grid).BeginInit();
            this.SuspendLayout();
            // 
            // _panelButtons
            // 
            this._panelButtons.Controls.Add(this._doubleInputTotalSelectedTTC);
            this._panelButtons.Controls.Add(this._labelTotalSelectedTTC);
            this._panelButtons.Controls.Add(this._doubleInputTotalSelectedHT);
            this._panelButtons.Controls.Add(this._labelTotalSelectedHT);
            this._panelButtons.Controls.Add(this.ButtonCancel);
            this._panelButtons.Controls.Add(this.ButtonOk);
            this._panelButtons.Dock = DockStyle.Bottom;
            this._panelButtons.Location = new Point(0, 470);
            this._panelButtons.Name = Dialogs2.StringPool.GetString(24727);
            this._panelButtons.Size = new Size(737, 52);
            this._panelButtons.TabIndex = 0;
            // 
            // _doubleInputTotalSelectedTTC
            // 
            this._doubleInputTotalSelectedTTC.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this._doubleInputTotalSelectedTTC.BackgroundStyle.Class = Dialogs2.StringPool.GetString(9244);
            this._doubleInputTotalSelectedTTC.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this._doubleInputTotalSelectedTTC.ButtonFreeText.Shortcut = DevComponents.DotNetBar.eShortcut.F2;
            this._doubleInputTotalSelectedTTC.Increment = 0d;
            this._doubleInputTotalSelectedTTC.IsInputReadOnly = true;
            this._doubleInputTotalSelectedTTC.Location = new Point(610, 28);
            this._doubleInputTotalSelectedTTC.Name = Dialogs2.StringPool.GetString(912136);
            this._doubleInputTotalSelectedTTC.ReadOnly = true;
            this._doubleInputTotalSelectedTTC.Size = new Size(114, 20);
            this._doubleInputTotalSelectedTTC.TabIndex = 22;
            this._doubleInputTotalSelectedTTC.TabStop = false;
            // 
            // _labelTotalSelectedTTC
            // 
            this._labelTotalSelectedTTC.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this._labelTotalSelectedTTC.BackgroundStyle.Class = "";
            this._labelTotalSelectedTTC.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this._labelTotalSelectedTTC.Location = new Point(470, 26);
            this._labelTotalSelectedTTC.Name = Dialogs2.StringPool.GetString(912149);
            this._labelTotalSelectedTTC.Size = new Size(134, 23);
            this._labelTotalSelectedTTC.TabIndex = 21;
            this._labelTotalSelectedTTC.Text = Dialogs2.StringPool.GetString(912170);
            this._labelTotalSelectedTTC.TextAlignment = StringAlignment.Far;
            // 
            // _doubleInputTotalSelectedHT
            // 
            this._doubleInputTotalSelectedHT.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this._doubleInputTotalSelectedHT.BackgroundStyle.Class = Dialogs2.StringPool.GetString(9244);
            this._doubleInputTotalSelectedHT.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this._doubleInputTotalSelectedHT.ButtonFreeText.Shortcut = DevComponents.DotNetBar.eShortcut.F2;
            this._doubleInputTotalSelectedHT.Increment = 0d;
            this._doubleInputTotalSelectedHT.IsInputReadOnly = true;
            this._doubleInputTotalSelectedHT.Location = new Point(610, 5);
            this._doubleInputTotalSelectedHT.Name = Dialogs2.StringPool.GetString(912199);
            this._doubleInputTotalSelectedHT.ReadOnly = true;
            this._doubleInputTotalSelectedHT.Size = new Size(114, 20);
            this._doubleInputTotalSelectedHT.TabIndex = 20;
            this._doubleInputTotalSelectedHT.TabStop = false;
            // 
            // _labelTotalSelectedHT
            // 
            this._labelTotalSelectedHT.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this._labelTotalSelectedHT.BackgroundStyle.Class = "";
            this._labelTotalSelectedHT.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this._labelTotalSelectedHT.Location = new Point(470, 3);
            this._labelTotalSelectedHT.Name = Dialogs2.StringPool.GetString(912212);
            this._labelTotalSelectedHT.Size = new Size(134, 23);
            this._labelTotalSelectedHT.TabIndex = 19;
            this._labelTotalSelectedHT.Text = Dialogs2.StringPool.GetString(912233);
            this._labelTotalSelectedHT.TextAlignment = StringAlignment.Far;
            // 
            // ButtonCancel
            // 
            this.ButtonCancel.AccessibleRole = AccessibleRole.PushButton;
            this.ButtonCancel.Anchor = AnchorStyles.Bottom;
            this.ButtonCancel.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.ButtonCancel.DialogResult = DialogResult.Cancel;
            this.ButtonCancel.Location = new Point(371, 18);
            this.ButtonCancel.Name = Dialogs2.StringPool.GetString(8806);
            this.ButtonCancel.Size = new Size(77, 24);
            this.ButtonCancel.TabIndex = 18;
            this.ButtonCancel.Text = Dialogs2.StringPool.GetString(8831);
            // 
            // ButtonOk
            // 
            this.ButtonOk.AccessibleRole = AccessibleRole.PushButton;
            this.ButtonOk.Anchor = AnchorStyles.Bottom;
            this.ButtonOk.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.ButtonOk.Location = new Point(288, 18);
            this.ButtonOk.Name = Dialogs2.StringPool.GetString(8846);
            this.ButtonOk.Size = new Size(77, 24);
            this.ButtonOk.TabIndex = 17;
            this.ButtonOk.Text = Dialogs2.StringPool.GetString(8863);
            this.ButtonOk.Click += new EventHandler(this.ButtonOk_Click);
            // 
            // _grid
            // 
            this._grid.AutoEnterPressedIgnoredColumns = null;
            this._grid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this._grid.ColumnWhereEnterSimulatesClick = null;
            gridDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            gridDefaultCellStyle.BackColor = SystemColors.Window;
            gridDefaultCellStyle.Font = new Font(Dialogs2.StringPool.GetString(21598), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            gridDefaultCellStyle.ForeColor = SystemColors.ControlText;
            gridDefaultCellStyle.SelectionBackColor = SystemColors.Highlight;
            gridDefaultCellStyle.SelectionForeColor = SystemColors.ControlText;
            gridDefaultCellStyle.WrapMode = DataGridViewTriState.False;
            this._grid.DefaultCellStyle = gridDefaultCellStyle;
            this._grid.Dock = DockStyle.Fill;
            this._grid.GridColor = Color.FromArgb(208, 215, 229);
            this._grid.Location = new Point(0, 0);
            this._grid.Name = Dialogs2.StringPool.GetString(318929);
            this._grid.PrefUserName = null;
            this._grid.Size = new Size(737, 470);
            this._grid.TabIndex = 1;
            // 
            // GescomAutomaticProceduresSelectDocs
            // 
            this.AcceptButton = this.ButtonOk;
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.ButtonCancel;
            this.ClientSize = new Size(737, 522);
            this.Controls.Add(this._grid);
            this.Controls.Add(this._panelButtons);
            this.DoubleBuffered = true;
            this.Name = Dialogs2.StringPool.GetString(912262);
            this.ShowIcon = false;
            this.Text = Dialogs2.StringPool.GetString(912262);
            this.FormClosed += new FormClosedEventHandler(this.GescomAutomaticProceduresSelectDocs_FormClosed);
            this.Load += new EventHandler(this.GescomAutomaticProceduresSelectDocs_Load);
            this._panelButtons.ResumeLayout(false);
            ((ISupportInitialize)this._doubleInputTotalSelectedTTC).EndInit();
            ((ISupportInitialize)this._doubleInputTotalSelectedHT).EndInit();
            ((ISupportInitialize)this._grid).EndInit();
            this.ResumeLayout(false);
        }
    }
}
