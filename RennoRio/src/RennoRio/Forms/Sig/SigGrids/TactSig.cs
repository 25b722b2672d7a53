/*
 * Shows and saves the rows of the RELA table that belong to the current SigForm record, keyed by
 * its "tds" value. FillWithData loads the rows with a formatted query and then builds the columns:
 * a module combo, an upper-case code, a lookup button, and a read-only description and quantity.
 * It also attaches the cell handlers. When a code is edited, CellValueChanged raises a flag, and
 * CellValidated then looks the code up in the chosen module and fills the row or clears it. Write
 * deletes every RELA row for the record and re-inserts each row that has both a code and a module,
 * inside the caller's transaction. FilterPrepare and Filter reuse the same grid to build an OR of
 * per-row filter clauses.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using MercatorApi;
using RennoRio.GridPro;
using RennoRio.Sig;
using DevComponents.DotNetBar.Controls;
using RennoRio._BaseClasses;
using RennoRio.MovableControls.Interfaces;
using RennoRio.MovableControls.Tools;
using System.ComponentModel;
using System.Text;
using System.Drawing;
using System.Windows.Forms;

namespace RennoRio.Forms.Sig.SigGrids
{
    /// <summary>
    /// Keeps the control out of the designer toolbox; it is only created in code.
    /// </summary>
    [ToolboxItem(false)]

    public class TactSig : RennoRio.MovableControls.MovableGrid, IMovableGridWithNewRecordSupport, IMovableControlReadOnlyReadOnlyOri
    {
        #region fdc_filling

        public TactSig()
            : base()
        {

        }

        /// <summary>
        /// Can run more than once: the event handlers and the button panel are only created on the
        /// first run, when the grid has no data source yet.
        /// </summary>
        public override void  FillWithData()
        {

            // -----------------------
            // Prepaation des données
            // -----------------------

            PreFillWithData();

            // The hosting form must be a SigForm, because its DataSourceRow and Sig supply the
            // query arguments.
            SigForm frm = (SigForm)Form;

            // The record's tds value is padded to ten characters before it goes into the query
            // text, along with the current language and module.
            string cmd = string.Format(Requetes.tacts, Api.UnquoteSql(frm.DataSourceRow["tds"].ToString().PadRight(10)), Globals.Langue, frm.Sig.Module);

            // A customizer that implements IStringUpdater may rewrite the whole query text before
            // it runs.
            if (frm.Sig.customizer != null)
                if (frm.Sig.customizer is  RennoRio.ICustomizers.IStringUpdater)
                    cmd = ((RennoRio.ICustomizers.IStringUpdater)frm.Sig.customizer).StringUpdate(cmd);

            DataSet ds = Api.Zselect(Globals.RepData, cmd);
            // With no result the grid keeps its previous source and columns, and no handlers or
            // buttons are set up.
            if (ds == null || ds.Tables.Count < 1)
                return;

            Api.TrimEndDataTable(ds.Tables[0], true);
            // --------------
            // Colonnes
            // --------------

            bool isNew = _grid.DataSource == null;

            _grid.BlockCtrlArrows = true;
            _grid.AllowRupture = false;

            // Must be off before the DataSource is assigned; otherwise every table column would
            // also appear in addition to the hand-built ones below.
            _grid.AutoGenerateColumns = false;
            _grid.DataSource = ds.Tables[0];



            List<TorlevikComboItem> items = new List<TorlevikComboItem>();
            // Only modules whose field list has their letter plus "cod" are offered, since a code
            // lookup is run against them later. The item value is the module's enum name, which
            // CellValidated and CellSuperClick parse back with Enum.Parse.
            foreach (SigBase sig in _SigsStatic.Sigs)
            {
                if (sig.FieldList.ContainsKey(sig.Letter1 + "cod"))
                {
                    items.Add(new TorlevikComboItem(sig.Caption[Globals.Langue], sig.Module.ToString()));
                }
            }

            DataGridViewComboBoxExColumn comboboxColumnModule = new DataGridViewComboBoxExColumn();
            comboboxColumnModule.DropDownStyle = ComboBoxStyle.DropDownList;
            comboboxColumnModule.Name = "modulet";
            comboboxColumnModule.HeaderText = "";
            comboboxColumnModule.DataPropertyName = "modulet";
            comboboxColumnModule.DataSource = items;
            comboboxColumnModule.DisplayMember = "display";
            comboboxColumnModule.ValueMember = "value";
            comboboxColumnModule.Width = 100;

            _grid.Columns.Add(comboboxColumnModule);


            DataGridViewUpperCaseTextBoxColumn TextBoxColumnCodtac = new DataGridViewUpperCaseTextBoxColumn();
            TextBoxColumnCodtac.Name = "codtac";
            TextBoxColumnCodtac.HeaderText =
                _Divers.Iif_langue(Globals.Langue, "Cod&tact", "Cod&tact", "Cód&rela.");
            TextBoxColumnCodtac.Width = 90;
            TextBoxColumnCodtac.DataPropertyName = "codtac";
            _grid.Columns.Add(TextBoxColumnCodtac);

            // The icon of this button column is switched per row in mbt_BeforeCellPaint, depending
            // on whether a code is present.
            DataGridViewHidableButtonXColumn mbt = new DataGridViewHidableButtonXColumn();
            mbt.Name = "mbt";
            mbt.HeaderText = "";
            mbt.Image = StringTable.Resources2._catch;
            mbt.Width = 34;
            mbt.BeforeCellPaint -= new EventHandler<BeforeCellPaintEventArgs>(mbt_BeforeCellPaint);
            mbt.BeforeCellPaint += new EventHandler<BeforeCellPaintEventArgs>(mbt_BeforeCellPaint);
            _grid.Columns.Add(mbt);



            // Description and quantity are display-only and grey; FillRowByCodTact fills them from
            // the lookup, and Write leaves them out because their grid columns are read-only.
            _grid.Columns.Add("mtacts", _Divers.Iif_langue(Globals.Langue, "Tact./ Form.", "Dost./ Form.", "Prést./ Form."));
            _grid.Columns["mtacts"].Width = 130;
            _grid.Columns["mtacts"].DataPropertyName = "mtacts";
            _grid.Columns["mtacts"].ReadOnly = true;
            _grid.Columns["mtacts"].DefaultCellStyle.ForeColor = System.Drawing.Color.Gray;
            _grid.Columns.Add("qte",
                _Divers.Iif_langue(Globals.Langue, "Quantité", "Ilość", "Cantidad") +
                "/");
            _grid.Columns["qte"].Width = 80;
            _grid.Columns["qte"].DataPropertyName = "qte";
            _grid.Columns["qte"].ReadOnly = true;
            _grid.Columns["qte"].DefaultCellStyle.ForeColor = System.Drawing.Color.Gray;

            // Calcul des colonnes
            OnAfterColumnsCreated();
            // Evements
            if (isNew)
            {
                // The handlers are attached only when the grid had no data source before, so a
                // repeated fill does not subscribe them twice.
                _grid.PrefUserName = "Code_tactTact";
                _grid.CellEnter += new DataGridViewCellEventHandler(_grid_CellEnter);
                _grid.CellSuperClick += new CellSuperClickHandler(_grid_CellSuperClick);
                _grid.CellValidated += new DataGridViewCellEventHandler(_grid_CellValidated);
                _grid.CellValueChanged += new DataGridViewCellEventHandler(_grid_CellValueChanged);
            }

            // buttons
            if (buttons == null)
            {
                // Default values given to rows inserted through the button panel: the current
                // record's tds and a fixed module value.
                Dictionary<string, object> dico = new Dictionary<string, object>();
                dico.Add("numsig", frm.DataSourceRow["tds"]);
                dico.Add("modulet", "ENTSCCTE");

                // The insert button is hidden, and the panel is enabled only when the control is
                // not read-only.
                buttons = new GridButtons((SigForm)Form, this, "Tact_Row", dico);
                buttons.Dock = DockStyle.Bottom;
                buttons.HideInsert();
                buttons.Enabled = !ReadOnly;
                Controls.Add(buttons);

                OnAssociatedPanelCreated(buttons);
            }
        }

        /// <summary>
        /// Set by CellValueChanged on "codtac" and cleared by CellValidated, so the lookup runs
        /// only after the code was actually changed, not each time the cell is left.
        /// </summary>
        private bool _codeTactOnModify = false;

        /// <summary>
        /// Locks the module combo of a row as soon as that row has a code, so the module cannot be
        /// switched under an existing code.
        /// </summary>
        private void _grid_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex <= -1) return;
            if (e.RowIndex <= -1) return;
            if (_grid.Columns[e.ColumnIndex].Name != "modulet") return;

            if (_grid.Columns.Contains("codtac"))
            {
                string val = _grid.Rows[e.RowIndex].Cells["codtac"].Value.ToString().TrimEnd();
                _grid.Columns[e.ColumnIndex].ReadOnly = ReadOnly || val != "";
            }

        }

        /// <summary>
        /// Returns false for a null row, which is how a failed search reaches CellValidated and
        /// makes it clear the row.
        /// </summary>
        private bool FillRowByCodTact(DataRow row, int rowIndex)
        {
            if (row == null) return false;
            // The column prefix is the first letter of the found table's first column. For
            // example, prefix "a" reads "acod", "ades" and "aqtetar".
            string val = row.Table.Columns[0].ColumnName.Substring(0, 1);

            _grid.Rows[rowIndex].Cells["codtac"].Value = row[val + "cod"]; // ok recordset est venu du module concerné

            // When the prefix matches the first letter of STOCK ("S", compared
            // case-insensitively), the description comes from SigStock's localized text instead of
            // the des column.
            if (val.ToUpper() != _SigEnum.STOCK.ToString()[0].ToString())
                _grid.Rows[rowIndex].Cells["mtacts"].Value = row[val + "des"];
            else
            {
                SigStock s = (SigStock)_SigsStatic.SigByModule(_SigEnum.STOCK);
                _grid.Rows[rowIndex].Cells["mtacts"].Value = s.ResolveLocalizedText(row, Globals.Langue.ToString());
            }
            _grid.Rows[rowIndex].Cells["qte"].Value = row[val + "qtetar"];

            return true;
        }

        /// <summary>
        /// Runs the lookup for an edited code. An empty code, an empty module or a code that is not
        /// found all clear code, description and quantity together.
        /// </summary>
        private void _grid_CellValidated(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex <= -1) return;
            if (e.RowIndex <= -1) return;
            if (_grid.Columns[e.ColumnIndex].Name != "codtac") return;
            if (!_codeTactOnModify) return;

            string val = _grid.Rows[e.RowIndex].Cells["codtac"].Value.ToString().TrimEnd();
            string val2 = _grid.Rows[e.RowIndex].Cells["modulet"].Value.ToString().Trim();
            bool flagRaz = true;
            if (val != "")
            {
                if (val2 != "")
                {
                    // The combo value is an enum name; a value that is not a _SigEnum member makes
                    // Enum.Parse throw.
                    _SigEnum mod = (_SigEnum)Enum.Parse(typeof(_SigEnum), val2);
                    SigBase sig = _SigsStatic.SigByModule(mod);

                    flagRaz = !FillRowByCodTact(sig.Search(val, ""), e.RowIndex);

                }
            }

            if (flagRaz)
            {
                _grid.Rows[e.RowIndex].Cells["codtac"].Value = "";
                _grid.Rows[e.RowIndex].Cells["mtacts"].Value = "";
                _grid.Rows[e.RowIndex].Cells["qte"].Value = "";
            }

            // Repaints the button cell so its icon reflects the new code state.
            _grid.InvalidateCell(_grid.Rows[e.RowIndex].Cells["mbt"]);
            _codeTactOnModify = false;
        }


        private void _grid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex <= -1) return;
            if (e.RowIndex <= -1) return;
            if (_grid.Columns[e.ColumnIndex].Name != "codtac") return;

            _codeTactOnModify = true;
        }

        /// <summary>
        /// Shows the zoom icon while the row has no code and the catch icon once one is set. The
        /// image is set on the column for each cell as it is painted.
        /// </summary>
        private void mbt_BeforeCellPaint(object sender, BeforeCellPaintEventArgs e)
        {
            DataGridViewButtonXColumn button = sender as DataGridViewButtonXColumn;
            if (button != null)
            {
                if (button.Name == "mbt")
                {
                    if (_grid.Rows[e.RowIndex].Cells["codtac"].Value.ToString().Trim() == "") button.Image = StringTable.Resources2.zoom; else button.Image = StringTable.Resources2._catch;
                }
            }
        }

        /// <summary>
        /// With a module chosen, an empty code opens Search2 and fills the row from the pick, but
        /// only if the grid is editable; an existing code opens that record with Show. With no
        /// module, a click does nothing.
        /// </summary>
        private void _grid_CellSuperClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex <= -1) return;
            if (e.RowIndex <= -1) return;
            if (_grid.Columns[e.ColumnIndex].Name != "mbt") return;
           
 
            if (_grid.Columns.Contains("codtac"))
            {
                string module = _grid.Rows[e.RowIndex].Cells["modulet"].Value.ToString().Trim();

                if (module != "")
                {
                    _SigEnum mod = (_SigEnum)Enum.Parse(typeof(_SigEnum), module);
                    SigBase sig = _SigsStatic.SigByModule(mod);
                    string val = _grid.Rows[e.RowIndex].Cells["codtac"].Value.ToString().Trim();

                    if (val == "")
                    {
                        if (!_grid.ReadOnly)
                        {
                            // A null pick leaves the row unchanged, since the false return is
                            // ignored here.
                            FillRowByCodTact(sig.Search2(""), e.RowIndex);
                        }

                    }
                    else
                    {
                        sig.Show(val);
                    }
                }
            }

        }

        #endregion

        #region  fdc_write

        /// <summary>
        /// Reports no change unless the grid was last filled for the record now shown. The record's
        /// id column is the first letter of Smodule plus "num"; a mismatch means the rows belong to
        /// another record.
        /// </summary>
        public override bool IsModified
        {
            get
            {
                if (_lastIdFilled == null) return false;
                if (_lastIdFilled != Form.DataSource.Rows[0][Form.Smodule.Substring(0, 1) + "num"].ToString()) return false;
                return GetIsModified(); // default grid method
            }
        }

        /// <summary>
        /// Returns true without touching the database when nothing changed. Any failed statement
        /// returns false at once, and rolling back is left to the owner of the transaction.
        /// </summary>
        public override bool Write(SqlConnection connection, SqlTransaction transaction)
        {

            if (!IsModified) return true;

            DataTable dt = (DataTable)_grid.DataSource;

            // Clearing Other Registers

            using (SqlCommand cmd = new SqlCommand("DELETE RELA WHERE numsig=@NS"))
            {
                cmd.Connection = connection;
                cmd.Transaction = transaction;
                cmd.Parameters.AddWithValue("NS", Form.DataSource.Rows[0]["tds"]);
                if (!Api.SqlExec(cmd)) return false;
            }
            // Creation base sql command
            string colNamesWords = "@numsig";

            // Builds the column list from writable table columns, leaving out numsig (already
            // first), FILTER_ columns, COL, MTACT, INSERT and any column bound to a read-only grid
            // column. For example, columns numsig, modulet, codtac, mtacts and qte give "@numsig,
            // @modulet, @codtac".
            foreach (DataColumn dc in dt.Columns)
            {
                if (dc.ReadOnly == false)
                    if (dc.ColumnName.ToUpper() != "NUMSIG")
                        if (!dc.ColumnName.ToUpper().StartsWith("FILTER_"))
                            if (dc.ColumnName.ToUpper() != "COL")
                                if (dc.ColumnName.ToUpper() != "MTACT") // MTACT qui viens d'ailleurs
                                    if (dc.ColumnName.ToUpper() != "INSERT")
                                        if (!ColumnGridToDataRow(dc))
                                            colNamesWords += ", @" + dc.ColumnName;
            }

            // Removing the @ signs turns the same list into column names, e.g. INSERT RELA
            // (numsig, modulet, codtac) VALUES (@numsig, @modulet, @codtac).
            string commandString =
                "INSERT RELA (" + colNamesWords.Replace("@", "") +
                ") VALUES (" + colNamesWords + ")";

            // Boucle DataTable
            Api.DataTableForSql(dt);

            // Every row is stamped with the current tds, but rows with an empty code or module are
            // not inserted, so blank lines are dropped on save.
            foreach (DataRow dr in dt.Rows)
            {
                string thiscod = dr["codtac"].ToString().TrimEnd();
                string thismod = dr["modulet"].ToString().TrimEnd();
                dr["numsig"] = Form.DataSource.Rows[0]["tds"];
                if (thiscod != "")
                {
                    if (thismod != "")
                    {

                        using (SqlCommand cmd = new SqlCommand(commandString))
                        {
                            cmd.Connection = connection;
                            cmd.Transaction = transaction;
                            // Parameters are added with the same exclusions as the statement.
                            // numsig is always given one, through the else branch when the first
                            // test skips it.
                            foreach (DataColumn dc in dt.Columns)
                            {
                                string colName = dc.ColumnName.ToUpper();
                                if (!colName.StartsWith("FILTER_")
                                    && colName != "COL"
                                    && colName != "MTACT"
                                    && colName != "INSERT"
                                    && !ColumnGridToDataRow(dc))
                                    cmd.Parameters.AddWithValue("@" + dc.ColumnName, dr[dc]);
                                else if (colName == "NUMSIG")
                                    cmd.Parameters.AddWithValue("@" + dc.ColumnName, dr[dc]);
                            }

                            if (!Api.SqlExec(cmd)) return false;
                        }
                    }
                }
            }


            return true;
        }

        /// <summary>
        /// Returns the ReadOnly flag of the grid column bound to this data column (names compared
        /// case-insensitively), or false when no grid column is bound to it.
        /// </summary>
        private bool ColumnGridToDataRow(DataColumn dt)
        {
            foreach (DataGridViewColumn dgv in _grid.Columns)
                if (dgv.DataPropertyName.ToUpper() == dt.ColumnName.ToUpper())
                    return dgv.ReadOnly;

            return false;
        }

        #endregion

        #region filtering
        public override bool Filtrable { get { return true; } }

        /// <summary>
        /// Switches the grid to filter entry. The table is emptied and AcceptChanges is called so
        /// the removed rows are not kept as pending changes. Then the grid is made editable, with
        /// locking done per column: description, quantity and columns bound to read-only table
        /// columns stay locked.
        /// </summary>
        public override void FilterPrepare()
        {

            if (_grid.DataSource == null) FillWithData();
            if (_grid.DataSource == null) return; // still null -> last security
            DataTable dt = (DataTable)_grid.DataSource;

            if (dt.Rows.Count > 0) dt.Clear();
            dt.AcceptChanges(); // important !!!!
            _grid.ReadOnly = false; // gere par colonne

            foreach (DataGridViewColumn dgvc in _grid.Columns)
                dgvc.ReadOnly = (dgvc.Name == "mtacts" || dgvc.Name == "qte")
                    || (string.IsNullOrEmpty(dgvc.DataPropertyName) ? false : dt.Columns.Contains(dgvc.DataPropertyName) ? dt.Columns[dgvc.DataPropertyName].ReadOnly : false);
        }

        /// <summary>
        /// Restores the grid's original read-only state. Each row becomes one parenthesised group
        /// and the groups are joined with OR; two filled rows give " AND ((r1) OR (r2))". An empty
        /// grid gives "".
        /// </summary>
        public override string Filter()
        {

            if (_grid.DataSource == null) return "";

            _grid.ReadOnly = ReadOnlyOri;
            string finale = "";

            DataTable dt = (DataTable)_grid.DataSource;

            foreach (DataRow dr in dt.Rows)
            {
                StringBuilder sb = new StringBuilder();
                foreach (DataColumn dc in dt.Columns)
                {
                    string colName = dc.ColumnName.ToUpper();

                    if (!dc.ReadOnly)
                        if (!colName.StartsWith("FILTER_"))
                            if (colName != "COL")
                                if (colName != "MBT")
                                    if (colName != "MSDICO")
                                        if (colName != "MTACT")
                                            if (colName != "INSERT")
                                                sb.Append(UserDefined.BuildFilterClause(dr, dc, colName == "MUENUMERO"));
                }

                if (sb.Length != 0)
                {
                    // Drops the first five characters, so every clause from BuildFilterClause is
                    // expected to start with a five-character connector that must not precede the
                    // first clause.
                    sb.Remove(0, 5);
                    finale += (finale == "") ? "" : " OR ";
                    finale += "(" + sb.ToString() + ")";
                }
            }

            if (finale != "")
            {
                finale = " AND (" + finale + ")";
            }

            return finale;

        }


        #endregion

        /// <summary>
        /// Called once a new record has its id. It restamps numsig on every loaded row and records
        /// the id in _lastIdFilled so that IsModified and Write accept these rows. It also updates
        /// the default used for rows added later.
        /// </summary>
        public void NewRecordSupport(string newId)
        {
            if (_grid.DataSource == null) return;
            DataTable dt = (DataTable)_grid.DataSource;
            foreach (DataRow row in dt.Rows)
                row["numsig"] = newId;
            _lastIdFilled = newId;

            if (buttons != null)
            {
                buttons.DicoForNewRow["numsig"] = newId; 
            }
        }
    }
}
