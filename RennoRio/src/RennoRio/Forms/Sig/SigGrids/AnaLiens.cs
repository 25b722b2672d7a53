/*
 * Shows, edits and saves the analytic-code links of the record open in a SigForm, with a running
 * total of their amounts. FillWithData loads the rows, builds the columns and, on the first call,
 * creates the bottom button panel and the total box. An edited code cell is flagged in
 * Grid_CellValueChanged, then looked up in the ANA module by Grid_CellValidated, which fills in
 * the label and a zero amount, or clears the row when the code is not found. Write refuses to save
 * unless the total box shows the expected text; otherwise it deletes the record's links and
 * reinserts every non-blank row inside the caller's transaction. FilterPrepare and Filter switch
 * the grid into a mode where it collects search criteria and turn those rows into filter text.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Text;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;

using MercatorApi;

using RennoRio.MovableControls;
using RennoRio.MovableControls.Interfaces;
using RennoRio.Sig;
using RennoRio.GridPro;
using RennoRio.MovableControls.Tools;

using RennoRio.Forms.Sig;

using Dialogs2;

namespace RennoRio.Forms.Sig.SigGrids
{
	/// <summary>
	/// Hidden from the designer toolbox. The grid also takes part in new-record support, and its
	/// original read-only state is restored after filtering.
	/// </summary>
	[ToolboxItem(false)]
    public class AnaLiens : MovableGrid, IMovableGridWithNewRecordSupport, IMovableControlReadOnlyReadOnlyOri
    {
        /// <summary>
        /// Created only once, when FillWithData first builds the button panel. UpdateTotal, Write
        /// and the filter methods read this box, so they rely on FillWithData having run first.
        /// </summary>
        private TextBoxX textBoxImportant;
        /// <summary>
        /// True from FilterPrepare until Filter. While it is set, code searches are not restricted
        /// by the current record, and amount edits do not recompute the total.
        /// </summary>
        private bool filter_mode = false;
        /// <summary>
        /// Set by Grid_CellValueChanged when a code cell changes, then consumed and reset by
        /// Grid_CellValidated. A code is therefore looked up only after its value has actually
        /// changed, not each time the cell loses focus.
        /// </summary>
        private bool refresh_text_montant = false;
        private int default_decimal_digits = Globals.DEC_DEV_B;

        #region Constructor

        // Constructor.
        public AnaLiens()
        {
        }

        #endregion

        #region (Re)initialisation

        // Fills the control with its data as set by its properties.
        public override void FillWithData()
        {
            DataTable c_dt = PreFillWithData();

            // Assumes the hosting form is a SigForm, so any other form throws an
            // InvalidCastException here.
            SigForm sig_form = (SigForm)Form;

            // The form's id is right-padded to 10 characters before it goes through Api.UnquoteSql
            // into the where format. For example, "AB12" becomes "AB12" followed by six spaces.
            string stm = _Divers.AnaLiensSelectStart + string.Format(_Divers.AnaLiensWhereFormat, Api.UnquoteSql(sig_form.DataSourceRow[_Divers.FormIdColumn].ToString().PadRight(10))) + _Divers.AnaLiensSelectEnd;
            if (sig_form.Sig.customizer != null)
            {
                // A customizer that implements IStringUpdater can rewrite the whole select
                // statement before it is run.
                if (sig_form.Sig.customizer is ICustomizers.IStringUpdater)
                {
                    stm = ((ICustomizers.IStringUpdater)sig_form.Sig.customizer).StringUpdate(stm);
                }
            }
            DataSet ds = Api.Zselect(Globals.RepData, stm, new List<MercatorApi.MercatorSqlParam>(), true);

            // If no table comes back, the grid keeps its previous content and the total is not
            // refreshed.
            if (ds == null || ds.Tables.Count < 1) return;

            Api.TrimEndDataSet(ds);

            // The grid has no data source only on the first fill, so DataError and the cell
            // handlers are attached once and a refill does not subscribe them again.
            bool b_changed = (_grid.DataSource == null);
            if (b_changed)
            {
                _grid.DataError += new DataGridViewDataErrorEventHandler(Grid_DataError);
            }

            _grid.BlockCtrlArrows = true;
            _grid.AllowRupture = false;

            // With automatic generation off, only the columns added below appear in the grid.
            _grid.AutoGenerateColumns = false;
            _grid.DataSource = ds.Tables[0];
            this._grid.ReadOnly = base.ReadOnly;

            //create new columns
            GridPro.DataGridViewUpperCaseTextBoxColumn gc_lib = new GridPro.DataGridViewUpperCaseTextBoxColumn();
            gc_lib.Name = _Divers.AnaCodeColumn;
            gc_lib.HeaderText = _Divers.AnaCodeHeader;
            gc_lib.Width = 90;
            gc_lib.DataPropertyName = _Divers.AnaCodeColumn;
            int grid_lib_index = _grid.Columns.Add(gc_lib);

            GridPro.DataGridViewHidableButtonXColumn btn_zoom_cpt = new GridPro.DataGridViewHidableButtonXColumn();
            btn_zoom_cpt.Name = _Divers.ZoomColumn;
            btn_zoom_cpt.HeaderText = "";
            btn_zoom_cpt.Image = Resources2._catch;
            btn_zoom_cpt.Width = 34;
            int grid_btn_zoom_index = _grid.Columns.Add(btn_zoom_cpt);
            // Removing the handler before adding it keeps a single subscription on this column
            // object.
            btn_zoom_cpt.BeforeCellPaint -= new EventHandler<BeforeCellPaintEventArgs>(ZoomColumn_BeforeCellPaint);
            btn_zoom_cpt.BeforeCellPaint += new EventHandler<BeforeCellPaintEventArgs>(ZoomColumn_BeforeCellPaint);


            // The header of the label column is chosen by Globals.Langue from three language
            // variants.
            int grid_cpt_lib_index = _grid.Columns.Add(_Divers.AnaLabelColumn, _Divers.Iif_langue(Globals.Langue, _Divers.AnaLabelHeader1, _Divers.AnaLabelHeader2, _Divers.AnaLabelHeader3));
            this._grid.Columns[_Divers.AnaLabelColumn].Width = 200;
            this._grid.Columns[_Divers.AnaLabelColumn].DataPropertyName = _Divers.AnaLabelColumn;
            this._grid.Columns[_Divers.AnaLabelColumn].ReadOnly = true;
            this._grid.Columns[_Divers.AnaLabelColumn].DefaultCellStyle.ForeColor = Color.Gray;

            DataGridViewDoubleTextBoxColumn gc_montant = new DataGridViewDoubleTextBoxColumn();
            gc_montant.Name = _Divers.AmountColumn;
            gc_montant.HeaderText = _Divers.AmountHeader;
            gc_montant.Width = 60;
            gc_montant.DisplayFormat = _Divers.AmountDisplayFormat;
            gc_montant.DataPropertyName = _Divers.AmountColumn;
            gc_montant.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            gc_montant.Increment = 0.0;
            int grid_montant_index = _grid.Columns.Add(gc_montant);

            // Each data column except the six fixed ones gets a column from
            // UserDefined.CreateColumn. The names are compared in lowercase, so a fixed name only
            // matches if its constant is lowercase.
            foreach (DataColumn dc in ds.Tables[0].Columns)
            {
                string str = dc.ColumnName.ToString().ToLower();
                if (str == _Divers.LinkIdColumn || str == _Divers.AnaCodeColumn || str == _Divers.AmountColumn || str == _Divers.OrderColumn || str == _Divers.SequenceColumn || str == _Divers.AnaLabelColumn)
                {
                    continue;
                }

                DataGridViewColumn gc = UserDefined.CreateColumn(_grid, dc, "");
            }

            OnAfterColumnsCreated();
            
            // Marks the loaded rows as unchanged, so later change tracking starts from the loaded
            // state.
            ds.Tables[0].AcceptChanges();
            
            // The panel, its total box and the grid's button shortcuts are set up only on the
            // first fill.
            if (buttons == null)
            {
                this._grid.PrefUserName = _Divers.GridPrefName;

                Dictionary<string, object> dico_for_boutons = new Dictionary<string, object>();
                // New rows added through the panel get their link id set to the current form id.
                dico_for_boutons.Add(_Divers.LinkIdColumn, sig_form.DataSourceRow[_Divers.FormIdColumn]);

                buttons = new GridButtons((SigForm)Form, this, _Divers.OrderColumn, dico_for_boutons);

                buttons.AfterClickInGridButtons += new GridButtons.AfterClickInGridButtonsHandler(Buttons_AfterClickInGridButtons);

                buttons.Dock = DockStyle.Bottom;
                buttons.Enabled = !this.ReadOnly;

                this.Controls.Add(buttons);

                this.textBoxImportant = new TextBoxX();
                this.textBoxImportant.Border.Class = _Divers.TextBoxBorderClass;
                this.textBoxImportant.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
                this.textBoxImportant.Location = new System.Drawing.Point(456, 9);
                this.textBoxImportant.Name = _Divers.TotalTextBoxName;
                this.textBoxImportant.Size = new System.Drawing.Size(123, 20);
                this.textBoxImportant.TabIndex = 6;
                this.textBoxImportant.TextAlign = HorizontalAlignment.Right;
                this.textBoxImportant.Enabled = false;
                buttons.Controls.Add(this.textBoxImportant);

                OnAssociatedPanelCreated(buttons);

                _grid.ButtonAddClickHandler = new EventHandler(buttons.buttonXAdd_Click);
                _grid.ButtonDeleteClickHandler = new EventHandler(buttons.buttonXDelete_Click);
                _grid.ButtonInsertClickHandler = new EventHandler(buttons.buttonXInsert_Click);
                // Delete-all is routed to the same handler as a single delete.
                _grid.ButtonDeleteAllClickHandler = new EventHandler(buttons.buttonXDelete_Click);
            }

            if (b_changed)
            {
                _grid.CellSuperClick += new RennoRio.GridPro.CellSuperClickHandler(Grid_CellSuperClick);
                _grid.CellValidated += new DataGridViewCellEventHandler(Grid_CellValidated);
                _grid.CellValueChanged += new DataGridViewCellEventHandler(Grid_CellValueChanged);
            }

            // The total is computed from the freshly loaded rows.
            UpdateTotal();
        }

        private void Buttons_AfterClickInGridButtons(object sender, AfterClickInGridButtonsEventArgs e)
        {
            // Only the two delete buttons change the sum here; code and amount edits refresh it
            // through Grid_CellValidated.
            if (e.ClickedButtonX == ButtonsForGrid.Delete || e.ClickedButtonX == ButtonsForGrid.DeleteAll)
            {
                UpdateTotal();
            }
        }

        /// <summary>
        /// Copies the found code and label into the given grid row and resets its amount to 0,
        /// returning true. A null row leaves the grid unchanged and returns false, which lets
        /// callers decide whether to clear the row.
        /// </summary>
        private bool FillRowFromAna(DataRow dr_, int ligne_cur_)
        {
            if (dr_ != null)
            {
                _grid.Rows[ligne_cur_].Cells[_Divers.AnaCodeColumn].Value = dr_[_Divers.AnaIdField];
                _grid.Rows[ligne_cur_].Cells[_Divers.AmountColumn].Value = 0;
                _grid.Rows[ligne_cur_].Cells[_Divers.AnaLabelColumn].Value = dr_[_Divers.AnaLabelColumn];
                return true;
            }
            return false;
        }

        private void Grid_CellValidated(object sender, DataGridViewCellEventArgs e)
        {
            if ((e.ColumnIndex > -1) && (e.RowIndex > -1))
            {
                if (_grid.Columns[e.ColumnIndex].Name == _Divers.AnaCodeColumn)
                {

                    if (refresh_text_montant)
                    {
                        // Calling TrimEnd with an empty char array trims trailing whitespace, so a
                        // code of only spaces counts as blank.
                        string si_compte = (_grid.Rows[e.RowIndex].Cells[_Divers.AnaCodeColumn].Value).ToString().TrimEnd(new char[0]);

                        bool exec_search = true;

                        // A blank code skips the search, and exec_search stays true, so the row is
                        // cleared.
                        if (si_compte != "")
                        {
                            SigBase sig_compte = _SigsStatic.SigByModule(_SigEnum.ANA);

                            string stm = "";

                            // Outside filter mode, the search is restricted by the record's
                            // analytic id and filter fields. In filter mode stm stays empty, so
                            // any code can be entered as a criterion.
                            if (!filter_mode)
                            {
                                stm = string.Format(_Divers.AnaSearchFilterFormat, Api.UnquoteSql(Form.DataSource.Rows[0][_Divers.AnaIdField].ToString()), Api.UnquoteSql(Form.DataSource.Rows[0][_Divers.FormFilterField].ToString()));
                            }

                            // exec_search becomes true only when the search finds nothing, and
                            // that triggers clearing the row below.
                            exec_search = !FillRowFromAna(sig_compte.Search(si_compte, stm), e.RowIndex);
                        }

                        if (exec_search)
                        {
                            _grid.Rows[e.RowIndex].Cells[_Divers.AnaCodeColumn].Value = "";

                            _grid.Rows[e.RowIndex].Cells[_Divers.AnaLabelColumn].Value = "";

                            _grid.Rows[e.RowIndex].Cells[_Divers.AmountColumn].Value = 0;
                        }

                        UpdateTotal();

                        // Repaints the zoom cell so its image follows the new code: the zoom image
                        // when the code is blank, the catch image otherwise.
                        _grid.InvalidateCell(_grid.Rows[e.RowIndex].Cells[_Divers.ZoomColumn]);

                        refresh_text_montant = false;
                    }

                }

                if (_grid.Columns[e.ColumnIndex].Name == _Divers.AmountColumn)
                {
                    // In filter mode the total box shows the filter text instead of a sum, so it
                    // is left alone.
                    if (!filter_mode)
                    {
                        UpdateTotal();
                    }
                }

            }
        }

        private void Grid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex > -1)
            {
                if (e.RowIndex > -1)
                {
                    // Only raises the flag; the lookup waits for validation, so it does not run on
                    // every keystroke.
                    if (_grid.Columns[e.ColumnIndex].Name == _Divers.AnaCodeColumn)
                    {
                        refresh_text_montant = true;
                    }
                }
                return;
            }
        }

        /// <summary>
        /// The image is a property of the whole column, so it is reset just before each cell is
        /// painted. A blank code shows the zoom image and any other code shows the catch image.
        /// </summary>
        private void ZoomColumn_BeforeCellPaint(object sender, BeforeCellPaintEventArgs e)
        {
            DataGridViewButtonXColumn current_btn_column = sender as DataGridViewButtonXColumn;
            if (current_btn_column != null)
            {
                if (current_btn_column.Name == _Divers.ZoomColumn)
                {
                    // Change the image of 'zoom' button with a condition
                    if (_grid.Rows[e.RowIndex].Cells[_Divers.AnaCodeColumn].Value.ToString().Trim() == "")
                        current_btn_column.Image = Resources2.zoom;
                    else
                        current_btn_column.Image = Resources2._catch;
                }
            }
        }

        /// <summary>
        /// A click on the zoom button opens a search dialog when the code is blank and the grid is
        /// editable, and fills the row with the chosen code. When the row already has a code, the
        /// click shows that code's record instead.
        /// </summary>
        private void Grid_CellSuperClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex > -1)
            {
                if (e.RowIndex > -1)
                {
                    if (_grid.Columns[e.ColumnIndex].Name == _Divers.ZoomColumn) // la colonne est le zoom
                    {
                        if (_grid.Columns.Contains(_Divers.AnaCodeColumn))
                        {
                            SigBase sig_compte = _SigsStatic.SigByModule(_SigEnum.ANA);

                            if (_grid.Rows[e.RowIndex].Cells[_Divers.AnaCodeColumn].Value.ToString().Trim() == "")
                            {
                                if (!_grid.ReadOnly)
                                {
                                    string stm = "";

                                    if (!filter_mode)
                                    {
                                        stm = string.Format(_Divers.AnaSearchFilterFormat, Api.UnquoteSql(Form.DataSource.Rows[0][_Divers.AnaIdField].ToString()), Api.UnquoteSql(Form.DataSource.Rows[0][_Divers.FormFilterField].ToString()));
                                    }

                                    // A cancelled search returns null, and FillRowFromAna then
                                    // leaves the row untouched.
                                    bool exec_search = FillRowFromAna(sig_compte.Search2(stm), e.RowIndex);
                                }
                            }
                            else
                            {
                                sig_compte.Show(_grid.Rows[e.RowIndex].Cells[_Divers.AnaCodeColumn].Value.ToString().Trim());
                            }
                        }
                    }
                }
            }
        }

        private void UpdateTotal()
        {
            double montant = 0.0;
            DataTable dt_source = (DataTable)_grid.DataSource;

            foreach (DataRow dr in dt_source.Rows)
            {
                if (dr.RowState == DataRowState.Deleted)
                    continue;
                montant += Convert.ToDouble(dr[_Divers.AmountColumn]);
            }

            this.textBoxImportant.Text = montant.ToString(_Divers.TotalFormat);
        }

        /// <summary>
        /// With a handler attached, the grid does not show its default error dialog for bad cell
        /// values.
        /// </summary>
        private void Grid_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // nothing to do
        }

        #endregion

        #region Write interface

        public override bool IsModified
        {

            get
            {
                // Reports no change when nothing has been filled yet, or when the grid still holds
                // another record's id, so stale rows are never written for a different record.
                if (this._lastIdFilled == null || this._lastIdFilled != Form.DataSource.Rows[0][_Divers.FormIdColumn].ToString())
                {
                    return false;
                }

                return this.GetIsModified();

            }
        }


        // Writes the control's data back to the database
        public override bool Write(SqlConnection connection, SqlTransaction transaction)
        {
            // An unmodified grid succeeds without touching the database.
            if (!this.IsModified)
            {
                return true;
            }

            // The trimmed total text must equal the expected text exactly. Otherwise a stop
            // message is shown and false is returned before any statement runs.
            if (this.textBoxImportant.Text.Trim() != _Divers.ExpectedTotalText)
            {
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue,
                    _Divers.TotalErrorMessage1,
                    _Divers.TotalErrorMessage2,
                    _Divers.TotalErrorMessage3));

                return false;
            }

            DataTable dtTmp = ((DataTable)_grid.DataSource);

            // Every existing link of the record is deleted first, so the inserts below replace the
            // whole set within the caller's transaction.
            using (SqlCommand cmd = new SqlCommand(_Divers.DeleteLinksStatement))
            {
                cmd.Connection = connection;
                cmd.Transaction = transaction;

                SqlParameter p1 = cmd.Parameters.AddWithValue(_Divers.IdParameterName, Form.DataSource.Rows[0][_Divers.FormIdColumn]);
                if (!Api.SqlExec(cmd)) return false;
            }

            string db_col_list = "";

            // Keeps writable columns whose uppercase name neither starts with the excluded prefix
            // nor equals either excluded name. Each kept name is appended after the separator.
            foreach (DataColumn c in dtTmp.Columns)
            {
                if (!c.ReadOnly)
                    if (!c.ColumnName.ToUpper().StartsWith(_Divers.ExcludedColumnPrefix))
                        if (c.ColumnName.ToUpper() != _Divers.ExcludedColumn1)
                            if (c.ColumnName.ToUpper() != _Divers.ExcludedColumn2)
                                db_col_list += _Divers.ColumnSeparator + c.ColumnName;
            }

            // Drops the first character, the leading separator. At least one column must qualify,
            // because Substring(1, -1) throws on an empty list.
            db_col_list = db_col_list.Substring(1, db_col_list.Length - 1);

            // The same list is used twice: once with every ParameterPrefix removed for the column
            // part, and once unchanged for the values part.
            string stm = _Divers.InsertLinksStart + db_col_list.Replace(_Divers.ParameterPrefix, "") + _Divers.InsertLinksValues + db_col_list + _Divers.StatementEnd;

            string param_seq_paren = stm;

            Api.DataTableForSql(dtTmp);

            // Kept rows are renumbered from 1 in table order. For example, rows A, blank, deleted
            // and B are written with sequences 1 and 2.
            int seq = 1;
            foreach (DataRow dr in dtTmp.Rows)
            {
                if (dr.RowState == DataRowState.Deleted)
                    continue;
                if (dr[_Divers.AnaCodeColumn].ToString().Trim() == "")
                    continue;

                // The link id and the sequence are written back into the row itself, so the table
                // ends up holding the values that were inserted.
                dr[_Divers.LinkIdColumn] = Form.DataSource.Rows[0][_Divers.FormIdColumn];
                dr[_Divers.SequenceColumn] = seq;

                seq++;

                using (SqlCommand cmd = new SqlCommand(param_seq_paren))
                {
                    cmd.Connection = connection;
                    cmd.Transaction = transaction;

                    // Adds one parameter per non-excluded column, named ParameterPrefix plus the
                    // column name and holding the row's value.
                    foreach (DataColumn c in dtTmp.Columns)
                    {
                        if (!c.ColumnName.ToUpper().StartsWith(_Divers.ExcludedColumnPrefix))
                            if (c.ColumnName.ToUpper() != _Divers.ExcludedColumn1)
                                if (c.ColumnName.ToUpper() != _Divers.ExcludedColumn2)
                                    cmd.Parameters.AddWithValue(_Divers.ParameterPrefix + c.ColumnName, dr[c]);
                    }

                    // The first failing insert returns false at once. Nothing is committed or
                    // rolled back here; the transaction belongs to the caller.
                    if (!Api.SqlExec(cmd)) return false;
                }
            }

            return true;
        }

        #endregion

        #region Filtre

        public override bool Filtrable
        {
            get
            {
                return true;
            }
        }

        public override void FilterPrepare()
        {
            // Loads the grid first if it has never been filled, so the columns exist to type
            // criteria into.
            if (_grid.DataSource == null)
            {
                FillWithData();
            }
            if (((DataTable)_grid.DataSource) == null)
            {
                return;
            }

            DataTable dt_source = ((DataTable)_grid.DataSource);

            // Empties the table and accepts the change, leaving blank rows for criteria rather
            // than deleted rows.
            if (dt_source.Rows.Count > 0)
            {
                dt_source.Clear();
            }
            dt_source.AcceptChanges();

            this._grid.ReadOnly = false;

            foreach (DataGridViewColumn c in _grid.Columns)
            {
                // During filtering, only the label column and data-bound columns whose DataColumn
                // is read-only stay locked. Unbound columns, and columns missing from the table,
                // become editable.
                c.ReadOnly = (c.Name == _Divers.AnaLabelColumn || (!string.IsNullOrEmpty(c.DataPropertyName) && (dt_source.Columns.Contains(c.DataPropertyName) ? dt_source.Columns[c.DataPropertyName].ReadOnly : false)));
            }

            // New criteria rows get no preset link id.
            buttons.DicoForNewRow = new Dictionary<string, object>();

            this.textBoxImportant.Text = _Divers.FilterTotalText;
            this.filter_mode = true;
        }

        public override string Filter()
        {
            // Filter mode ends here, even when there is no table and an empty string is returned.
            this.filter_mode = false;

            if (((DataTable)_grid.DataSource) == null)
            {
                return "";
            }

            this._grid.ReadOnly = this.ReadOnlyOri;

            string s = "";
            DataTable dt_source = ((DataTable)_grid.DataSource);

            // Each row yields one group of clauses from the columns that are not excluded. The
            // first five characters of the combined text are removed, and rows without clauses add
            // nothing.
            foreach (DataRow dr in dt_source.Rows)
            {
                StringBuilder s1 = new StringBuilder();
                foreach (DataColumn dc in dt_source.Columns)
                {
                    string dcName_ = dc.ColumnName.ToUpper();
                    if (!dcName_.StartsWith(_Divers.ExcludedColumnPrefix))
                        if (dcName_ != _Divers.ExcludedColumn1)
                            if (dcName_ != _Divers.FilterExcludedColumn1)
                                if (dcName_ != _Divers.ExcludedColumn2 && dcName_ != _Divers.FilterExcludedColumn2)
                                {
                                    s1.Append(UserDefined.BuildFilterClause(dr, dc, dcName_ == _Divers.BooleanColumn));
                                }
                }
                if (s1.Length != 0)
                {
                    s1.Remove(0, 5);
                    // Groups are joined with FilterSeparator. For example, two rows give
                    // FilterClauseStart, row 1, StatementEnd, FilterSeparator, FilterClauseStart,
                    // row 2, StatementEnd.
                    s += (s == "" ? "" : _Divers.FilterSeparator) + _Divers.FilterClauseStart + s1.ToString() + _Divers.StatementEnd;
                }
            }

            // The outer FilterStart and FilterEnd are added only when at least one row produced
            // clauses; otherwise an empty string is returned.
            if (s != "")
            {
                s = _Divers.FilterStart +
                    s +
                    _Divers.FilterEnd;
            }

            buttons.DicoForNewRow = new Dictionary<string, object>();
            // New rows then get the form's id preset under the code column key.
            buttons.DicoForNewRow.Add(_Divers.AnaCodeColumn, ((SigForm)Form).DataSource.Rows[0][_Divers.FormIdColumn]);

            return s;
        }
        #endregion

        #region _New_Support

        /// <summary>
        /// Called when the record gets a new id. Every row is relinked to that id, and it is stored
        /// as the last filled id so IsModified compares against it. New panel rows then inherit the
        /// id as well.
        /// </summary>
        public void NewRecordSupport(string newId)
        {
            if (_grid.DataSource == null) return;
            DataTable dt_source = ((DataTable)_grid.DataSource);

            foreach (DataRow dr in dt_source.Rows)
            {
                dr[_Divers.LinkIdColumn] = newId;
            }
            _lastIdFilled = newId;

            if (buttons != null)
                buttons.DicoForNewRow[_Divers.LinkIdColumn] = newId;
        }
        #endregion

    }
}
