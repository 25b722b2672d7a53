/*
 * Shows one record's breakdown lines in an editable grid and saves them back. FillWithData loads a
 * two-table result: the first table feeds the grid and the second gives an attestation status. It
 * then builds the columns and attaches a bottom panel, and hooks grid events only on the first
 * fill. Editing a MONTANT_HT cell triggers RecalculateBalances, which rewrites the derived MONTANT
 * and TVA_RATE values of every row, and flags the parent form. Write later runs, on the caller's
 * connection and transaction, one update for the record and one command for each row without an
 * ACCRACINE.
 */
using RennoRio.GridPro;
using MercatorApi;
using DevComponents.DotNetBar.Controls;
using DevComponents.DotNetBar;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Data;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace RennoRio.Forms.Sig.SigGrids
{
    /// <summary>
    /// Grid control bound to a DataTable whose rows have either an empty ACCRACINE, which makes
    /// them editable and saved by Write, or a filled one, which links them to an existing booking
    /// opened through the button column.
    /// </summary>
    [ToolboxItem(false)]
    public class ImmData : RennoRio.MovableControls.MovableGrid, RennoRio.MovableControls.Interfaces.IMovableControlReadOnlyReadOnlyOri
    {
        /// <summary>
        /// Built on the first FillWithData call and reused on later calls; its Enabled state is
        /// recomputed on every fill.
        /// </summary>
        private ImmDataBottomPanel _BottomPanel;

        /// Constructor
        public ImmData()
            : base()
        {     
        }


        #region FillWithData
        /// Function to load the information in the control
        public override void FillWithData()
        {
            // Must run before the grid is rebound; the rest of the method assumes the base class
            // has prepared the control.
            PreFillWithData();

            SigForm f = (SigForm)this.Form;
            // When MOUVEMENT_FICHE is true the grid becomes read-only and the bottom panel is
            // disabled, whatever this control's own ReadOnly says.
            bool bMouvementFiche = Convert.ToBoolean(f.DataSourceRow["MOUVEMENT_FICHE"]);

            string QuerySelect = NS_SigLib.Sig_qselect.CoordonneesAssuires;

            DataSet dsSelect = Api.Zselect(Globals.RepData, QuerySelect, new MercatorApi.MercatorSqlParam("@ID", f.DataSourceRow["ID"], SqlDbType.Char));

            // The query must return at least two tables: table 0 is the grid source and table 1
            // holds the status row. With fewer tables the method returns early and leaves any
            // previous binding in place.
            if (dsSelect == null || dsSelect.Tables.Count < 2)
                return;

            Api.TrimEndDataSet(dsSelect);

            // Reads the first row of the second table; any value other than 0 keeps the bottom
            // panel disabled further down.
            int AttestationStatus = Convert.ToInt32(dsSelect.Tables[1].Rows[0]["ATTESTATION_STATUS"]);

            // A null DataSource means the grid has never been filled, so one-time event
            // subscriptions are made only then and are not stacked on refills.
            bool bFirstFill = _grid.DataSource == null;
            if (bFirstFill)
            {
                // Having any DataError handler stops the grid from raising its default error
                // dialog for bad cell values.
                _grid.DataError += _grid_DataError;
            }

            _grid.BlockCtrlArrows = true;
            _grid.AllowRupture = false;
            _grid.AutoGenerateColumns = false;
            // AutoGenerateColumns is turned off first so that binding creates no columns of its
            // own and only the columns added below appear.
            _grid.DataSource = dsSelect.Tables[0];
            _grid.ReadOnly = (this.ReadOnly) ? true : bMouvementFiche;

            DataGridViewComboBoxExColumn colAccCptaNum = new DataGridViewComboBoxExColumn();
            colAccCptaNum.DisplayMember = "ACCDET";
            colAccCptaNum.ValueMember = "ACCRACINE";
            
            // Binds the combo to a copy of the shared periods table, so that table is never bound
            // directly to this column.
            colAccCptaNum.DataSource = Globals.PeriodesCptaImm.Copy();
            colAccCptaNum.HeaderText =    _Divers.Iif_langue(Globals.Langue,
                                            "Poste budgétaire",
                                            "Poste budgétaire",
                                            "Budget Line");
            colAccCptaNum.Width = 125;
            colAccCptaNum.DataPropertyName = "POSTE_BUDGETAIRE";
            colAccCptaNum.Name = "POSTE_BUDGETAIRE";

            colAccCptaNum.DropDownStyle = ComboBoxStyle.DropDownList;
            
            // Removing the handler before adding it guarantees a single subscription on this
            // column instance.
            colAccCptaNum.BeforeCellPaint -= colAccCptaNum_BeforeCellPaint;
            colAccCptaNum.BeforeCellPaint += colAccCptaNum_BeforeCellPaint;

            int i1 = _grid.Columns.Add(colAccCptaNum);

            GridPro.DataGridViewDoubleTextBoxColumn colMontant = new GridPro.DataGridViewDoubleTextBoxColumn();
            colMontant.Name = "MONTANT";
            colMontant.HeaderText = _Divers.Iif_langue(Globals.Langue, "Montant", "Montant", "Ammount");
            colMontant.Width = 85;
            colMontant.DisplayFormat = Globals.PictCpta;
            colMontant.DataPropertyName = "MONTANT";
            colMontant.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            // MONTANT is computed by RecalculateBalances, so the user cannot type into it.
            colMontant.ReadOnly = true;
            colMontant.Increment = 0;
            int i2 = _grid.Columns.Add(colMontant);
            _grid.Columns.Add("DIM_1", 
                                _Divers.Iif_langue(Globals.Langue, "Dim 1", "Dim 1", "Dim 1"));
            _grid.Columns["DIM_1"].Width = 40;
            _grid.Columns["DIM_1"].ReadOnly = true;
            _grid.Columns["DIM_1"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            _grid.Columns["DIM_1"].DataPropertyName = "DIM_1";

            GridPro.DataGridViewDoubleTextBoxColumn colMontantHT = new GridPro.DataGridViewDoubleTextBoxColumn();
            colMontantHT.Name = "MONTANT_HT";
            colMontantHT.HeaderText = _Divers.Iif_langue(Globals.Langue, "Montant HT", "Montant HT", "Ammount HT");
            colMontantHT.Width = 85;
            colMontantHT.DisplayFormat = Globals.PictCpta;
            colMontantHT.DataPropertyName = "MONTANT_HT";
            colMontantHT.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            // MONTANT_HT is the only amount column left editable; its changes drive the balance
            // recalculation and flag the form as modified.
            colMontantHT.Increment = 0;
            colMontantHT.BeforeCellPaint -= colMontantHT_BeforeCellPaint;
            colMontantHT.BeforeCellPaint += colMontantHT_BeforeCellPaint;

            _grid.Columns.Add(colMontantHT);

            GridPro.DataGridViewDoubleTextBoxColumn colTauxTva = new GridPro.DataGridViewDoubleTextBoxColumn();
            colTauxTva.Name = "TVA_RATE";
            colTauxTva.HeaderText = _Divers.Iif_langue(Globals.Langue, "TVA (%)", "TVA (%)", "TVA (%)");
            colTauxTva.Width = 85;
            colTauxTva.DisplayFormat = Globals.PictCpta;
            colTauxTva.DataPropertyName = "TVA_RATE";
            colTauxTva.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            colTauxTva.Increment = 0;
            // TVA_RATE holds the running balance written by RecalculateBalances and is therefore
            // not editable.
            colTauxTva.ReadOnly = true;
            _grid.Columns.Add(colTauxTva);

            GridPro.DataGridViewHidableButtonXColumn colBtnBooking = new GridPro.DataGridViewHidableButtonXColumn();
            colBtnBooking.Name = "BOOKING_BUTTON";
            colBtnBooking.HeaderText = "";
            // Button used to open the booking linked to a row; colBtnBooking_BeforeCellPaint
            // enables it only for rows that have an ACCRACINE.
            colBtnBooking.Image = Dialogs2.Resources2._catch;
            colBtnBooking.Width = 34;
            colBtnBooking.BeforeCellPaint -= colBtnBooking_BeforeCellPaint;
            colBtnBooking.BeforeCellPaint += colBtnBooking_BeforeCellPaint;
            int i_ = _grid.Columns.Add(colBtnBooking);


            // The hidden columns below keep the row keys that the booking button and Write read by
            // column name.
            int i3 = _grid.Columns.Add("NOSEQ", "NOSEQ");
            _grid.Columns["NOSEQ"].Visible = false;
            _grid.Columns["NOSEQ"].DataPropertyName = "NOSEQ";

            int i4 = _grid.Columns.Add("NOCPY", "NOCPY");
            _grid.Columns["NOCPY"].Visible = false;
            _grid.Columns["NOCPY"].DataPropertyName = "NOCPY";

            int i5 = _grid.Columns.Add("ACCRACINE", "ACCRACINE");
            _grid.Columns["ACCRACINE"].Visible = false;
            _grid.Columns["ACCRACINE"].DataPropertyName = "ACCRACINE";

            int i6 = _grid.Columns.Add("NOFIL_CLIENTS", "NOFIL_CLIENTS");
            _grid.Columns["NOFIL_CLIENTS"].Visible = false;
            _grid.Columns["NOFIL_CLIENTS"].DataPropertyName = "NOFIL_CLIENTS";

            int i7 = _grid.Columns.Add("CRE_DOS_NUM", "CRE_DOS_NUM");
            _grid.Columns["CRE_DOS_NUM"].Visible = false;
            _grid.Columns["CRE_DOS_NUM"].DataPropertyName = "CRE_DOS_NUM";

            int i9 = _grid.Columns.Add("JOUR", "JOUR");
            _grid.Columns["JOUR"].Visible = false;
            _grid.Columns["JOUR"].DataPropertyName = "JOUR";

            // With Enter-driven navigation, Enter skips the listed columns, and
            // _grid_CellValidated also runs when Enter validates a cell.
            _grid.AutoEnterPressed = true;
            _grid.AutoEnterPressedIgnoredColumns = new DataGridViewColumn[5] { colMontant, _grid.Columns["DIM_1"], _grid.Columns["DIM_1"], colTauxTva, colBtnBooking };
            _grid.CellValidatedForEnterPressed = _grid_CellValidated;

            _grid.lastRowDownHandler = _grid_CurrentRowChanged;

            this.OnAfterColumnsCreated();

            // Marks every loaded row as unchanged, so that only edits made after loading count as
            // row changes.
            dsSelect.Tables[0].AcceptChanges();

            if (_BottomPanel == null)
            {
                _BottomPanel = new ImmDataBottomPanel(f, this);
                _BottomPanel.Dock = DockStyle.Bottom;
                Controls.Add(_BottomPanel);
                userControlToDisableWhenReadOnly = _BottomPanel;
                OnAssociatedPanelCreated(_BottomPanel);
            }

            // The panel is usable only when the control is editable, MOUVEMENT_FICHE is false and
            // the attestation status is 0.
            _BottomPanel.Enabled = (!this.ReadOnly && !bMouvementFiche && AttestationStatus == 0);

            if (bFirstFill)
            {
                _grid.PrefUserName = "ImmData";

                _grid.CellSuperClick += _grid_CellSuperClick;

                _grid.CellValidated += _grid_CellValidated;

                _grid.CellValueChanged += _grid_CellValueChanged;
            }
        }

        /// <summary>
        /// Flags the parent form when a budget line or a pre-tax amount changes; header cells
        /// (index -1) are ignored.
        /// </summary>
        void _grid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex > -1 && e.RowIndex > -1)
            {
                if (((DataGridView)_grid).Columns[e.ColumnIndex].Name == "MONTANT_HT" || ((DataGridView)_grid).Columns[e.ColumnIndex].Name == "POSTE_BUDGETAIRE")
                {
                    MarkFormAsModified();
                }
            }
        }

        /// <summary>
        /// Handles both normal cell validation and Enter validation. For MONTANT_HT it first
        /// commits the row edit so that the DataRow holds the new value, then recomputes the
        /// balances from it.
        /// </summary>
        void _grid_CellValidated(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex > -1 && e.RowIndex > -1)
            {
                if (((DataGridView)_grid).Columns[e.ColumnIndex].Name == "MONTANT_HT")
                {
                    _grid.EndEditCurrentRow();
                    RecalculateBalances();
                }
            }
        }

        /// <summary>
        /// Evaluated for each painted cell: the budget-line combo is enabled only on rows whose
        /// ACCRACINE is an empty string.
        /// </summary>
        void colAccCptaNum_BeforeCellPaint(object sender, BeforeCellPaintEventArgs e)
        {
            DataGridViewComboBoxExColumn col = sender as DataGridViewComboBoxExColumn;
            if (col != null)
            {
                col.Enabled = ((DataGridView)_grid).Rows[e.RowIndex].Cells["ACCRACINE"].Value.ToString() == "";
            }
        }

        /// <summary>
        /// Uses the same rule as the budget-line combo: the pre-tax amount can be edited only while
        /// ACCRACINE is empty.
        /// </summary>
        void colMontantHT_BeforeCellPaint(object sender, BeforeCellPaintEventArgs e)
        {
            GridPro.DataGridViewDoubleTextBoxColumn col = sender as GridPro.DataGridViewDoubleTextBoxColumn;
            if (col != null)
            {
                col.Enabled = ((DataGridView)_grid).Rows[e.RowIndex].Cells["ACCRACINE"].Value.ToString() == "";
            }
        }

        /// <summary>
        /// This is the opposite of the two rules above: the booking button is enabled only on rows
        /// that carry an ACCRACINE.
        /// </summary>
        void colBtnBooking_BeforeCellPaint(object sender, BeforeCellPaintEventArgs e)
        {
            GridPro.DataGridViewHidableButtonXColumn col = sender as GridPro.DataGridViewHidableButtonXColumn;
            if (col != null)
            {
                col.Enabled = ((DataGridView)_grid).Rows[e.RowIndex].Cells["ACCRACINE"].Value.ToString() != "";
            }
        }

        /// <summary>
        /// Opens the booking behind a row when its button is clicked, using the hidden key columns
        /// of that row.
        /// </summary>
        void _grid_CellSuperClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex > -1 && e.RowIndex > -1)
            {
                if (((DataGridView)_grid).Columns[e.ColumnIndex].Name == "BOOKING_BUTTON")
                {
                    if (_Divers.IsModuleSelnora("ECRITURE_SENS_MON"))
                    {
                        // Before ACCRACINE is padded to five characters, the grid's RuptureChar is
                        // stripped from it; JOUR and NOCPY are converted to int and NOFIL_CLIENTS
                        // to long.
                        Globals.MainInstance.ShowBookingExisting(Convert.ToInt32(((DataGridView)_grid).Rows[e.RowIndex].Cells["JOUR"].Value),
                            Convert.ToInt32(((DataGridView)_grid).Rows[e.RowIndex].Cells["NOCPY"].Value),
                            ((DataGridView)_grid).Rows[e.RowIndex].Cells["ACCRACINE"].Value.ToString().Replace(GridPro.DataGridViewXPro.RuptureChar, "").PadRight(5),
                            Convert.ToInt64(((DataGridView)_grid).Rows[e.RowIndex].Cells["NOFIL_CLIENTS"].Value),
                            ((DataGridView)_grid).Rows[e.RowIndex].Cells["CRE_DOS_NUM"].Value.ToString(),
                            null);
                    }
                    else
                    {
                        // In this branch the row keys are formatted into a command string; the
                        // string is sent only when Globals.TunnelInstance exists, otherwise
                        // nothing happens.
                        string Param = string.Format("do form Bki_Cre_Bkm with {0},'{1}',{2},'{3}'",
                                                            ((DataGridView)_grid).Rows[e.RowIndex].Cells["NOCPY"].Value,
                                                            ((DataGridView)_grid).Rows[e.RowIndex].Cells["ACCRACINE"].Value.ToString().PadRight(5),
                                                            ((DataGridView)_grid).Rows[e.RowIndex].Cells["NOFIL_CLIENTS"].Value,
                                                            ((DataGridView)_grid).Rows[e.RowIndex].Cells["CRE_DOS_NUM"].Value);

                        string sCmd = Param;

                        if (Globals.TunnelInstance != null)
                        {
                            _Divers.DoCmdWithOpenVfpForm(sCmd);
                        }
                    }

                }
            }

        }

        /// <summary>
        /// Left empty on purpose: it exists only so that the grid shows no default error dialog.
        /// </summary>
        void _grid_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
        }

        /// <summary>
        /// Recomputes the running balance. It starts from the form's TVA_NT, writes the balance
        /// before each row into MONTANT, and writes the balance after the row into TVA_RATE.
        /// COLONNE 1 adds MONTANT_HT and any other value subtracts it. For example, with TVA_NT 100
        /// and rows (30, COLONNE 2) then (20, COLONNE 1), row 1 gets MONTANT 100 and TVA_RATE 70,
        /// and row 2 gets MONTANT 70 and TVA_RATE 90.
        /// </summary>
        internal void RecalculateBalances()
        {
            double iMontantTotal = 0;
            double iMontantTVA = Convert.ToDouble(Form.DataSource.Rows[0]["TVA_NT"]);

            iMontantTotal = iMontantTVA;

            foreach (DataRow r in ((DataTable)_grid.DataSource).Rows)
            {
                Api.SmartReplace(r, "MONTANT", iMontantTotal, Globals.DEC_DEV_C);

                double rMontant = Convert.ToDouble(r["MONTANT_HT"]);
                int iSens = Convert.ToInt32(r["COLONNE"]);


                // Rows are processed in table order, so reordering the rows changes every later
                // MONTANT and TVA_RATE.
                double iMontantLigne = iMontantTotal + (rMontant * (iSens == 1 ? 1 : -1));

                Api.SmartReplace(r, "TVA_RATE", iMontantLigne, Globals.DEC_DEV_C);

                iMontantTotal = iMontantLigne;

            }
        }

        /// <summary>
        /// Sets RULE_TVA_DIM_1 to 1 on the form's data row. It writes only when the value differs,
        /// so repeated edits do not touch the row again.
        /// </summary>
        internal void MarkFormAsModified()
        {
            SigForm f = (SigForm)this.Form;

            if (Convert.ToInt32(f.DataSourceRow["RULE_TVA_DIM_1"]) != 1)
            {
                f.DataSourceRow["RULE_TVA_DIM_1"] = 1;
            }
        }

        /// <summary>
        /// Reports no modification when the grid was never filled, or when it was filled for a
        /// different record. That record's id is read from the column named by the first character
        /// of Smodule followed by "ID".
        /// </summary>
        public override bool IsModified
        {
            get
            {
                if (_lastIdFilled == null ||
                    (_lastIdFilled != "" && _lastIdFilled != Form.DataSource.Rows[0][this.Form.Smodule.Substring(0, 1) + "ID"].ToString()))
                    return false;

                return GetIsModified();
            }
        }

        /// <summary>
        /// Saves on the connection and transaction supplied by the caller and never commits or
        /// rolls back itself. It returns false, without going on, when the user cancels or any
        /// command fails, and true when there is nothing to save.
        /// </summary>
        public override bool Write(SqlConnection connection, SqlTransaction transaction)
        {
            if (!this.IsModified)
                return true;

            DataTable dt = (DataTable)_grid.DataSource;

            if (dt.Rows.Count > 0)
            {
                // The last row's TVA_RATE is the final running balance; if it does not round to
                // zero at DEC_DEV_C decimals, the user must confirm before anything is written.
                if (Math.Round(Convert.ToDouble(dt.Rows[dt.Rows.Count - 1]["TVA_RATE"]), Globals.DEC_DEV_C) != 0)
                {
                    if (!Dialogs.AnswerOkCancel(_Divers.Iif_langue(Globals.Langue,
                                            "La dernière ligne de la ventilation est utilisée pour atteindre le montant TTC. Cette ligne a une valeur non nulle.\r\nLes mouvements saisis vont être écrasés par le moteur de ventilation au prochain passage en gestion des sinistres.\r\nEtes-vous sûr de vouloir valider la ventilation ?",
                                            "L'ultima linea dell'analisi è utilizzata per raggiungere la quantità in TCC. Questa riga ha un valore non nullo.\nI movimenti inseriti potrebbero essere schiacciati dal sistema di analisi nella prossima conversazione in gestione dei sinistri. Sei sicuro di voler convalidare l'analisi?",
                                            "The last line of analysis is used to reach TCC amount. This line has a value not null.\nThe entered movements could be crushed by the analysis system in the next conversation in damage management. Are you sure you want to validate the analysis?")))
                    {
                        return false;
                    }
                }
            }

            // The record-level command runs once, before any row command, with only the form's ID
            // as parameter.
            using (SqlCommand cmdUpdate = new SqlCommand(NS_SigLib.Sig_qselect.CoordonneesAssuires_Upd))
            {
                cmdUpdate.Connection = connection;
                cmdUpdate.Transaction = transaction;

                cmdUpdate.Parameters.AddWithValue("@ID", Form.DataSource.Rows[0]["ID"]);

                if (!Api.SqlExec(cmdUpdate))
                {
                    return false;
                }
            }

            string sQueryDeleteLine = NS_SigLib.Sig_qselect.CoordonneesAssuires_DelLine;

            foreach (DataRow r in dt.Rows)
            {
                // Only rows without an ACCRACINE are sent; rows linked to a booking are skipped.
                if (r["ACCRACINE"].ToString() != "")
                    continue;

                // Each command receives the row's sequence number, budget line, amounts, DIM_1 and
                // COLONNE; the POSTE_BUDGETAIRE value is passed as @CATEGORIE_DE_POSTE.
                using (SqlCommand cmdDeleteLine = new SqlCommand(sQueryDeleteLine))
                {
                    cmdDeleteLine.Connection = connection;
                    cmdDeleteLine.Transaction = transaction;

                    cmdDeleteLine.Parameters.AddWithValue("@ID", Form.DataSource.Rows[0]["ID"]);
                    cmdDeleteLine.Parameters.AddWithValue("@NOSEQ", r["NOSEQ"]);
                    cmdDeleteLine.Parameters.AddWithValue("@CATEGORIE_DE_POSTE", r["POSTE_BUDGETAIRE"]);
                    cmdDeleteLine.Parameters.AddWithValue("@MONTANT", r["MONTANT"]);
                    cmdDeleteLine.Parameters.AddWithValue("@MONTANT_HT", r["MONTANT_HT"]);
                    cmdDeleteLine.Parameters.AddWithValue("@TVA_RATE", r["TVA_RATE"]);
                    cmdDeleteLine.Parameters.AddWithValue("@DIM_1", r["DIM_1"]);
                    cmdDeleteLine.Parameters.AddWithValue("@COLONNE", r["COLONNE"]);

                    if (!Api.SqlExec(cmdDeleteLine))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        #endregion

        #region Filter handling

        /// <summary>
        /// Filtering is turned off for this grid, so FilterPrepare does nothing and Filter returns
        /// an empty string.
        /// </summary>
        public override bool Filtrable
        {
            get
            {
                return false;
            }
        }

        public override void FilterPrepare()
        {
        }


        public override string Filter()
        {
            return "";
        }

        #endregion

        /// <summary>
        /// Assigned as the grid's lastRowDownHandler in FillWithData; it performs no action.
        /// </summary>
        void _grid_CurrentRowChanged(object sender, EventArgs e)
        {
        }
    }
}
