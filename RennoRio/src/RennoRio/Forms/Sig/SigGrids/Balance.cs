/*
 * Shows accounting balances for the record currently open in the owning SigForm, as a read-only
 * grid with a panel docked on its right. FillWithData runs a query built from the panel's
 * selection and the record id, and reads optional formatting data from a second result table. It
 * adds columns holding amounts divided by the exchange rate, then builds the visible columns.
 * Three context-menu items act like radio buttons and decide which bound columns and formats the
 * amount columns show. menuItemImport_Clicked switches between them without querying again. The
 * menu items and the cell-formatting hook are created only on a fill where the grid had no data
 * source yet.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using MercatorApi;
using RennoRio.ICustomizers;

namespace RennoRio.Forms.Sig.SigGrids
{
    /// <summary>
    /// Hidden from the designer toolbox, so it is only created in code.
    /// </summary>
    [ToolboxItem(false)]
    public class Balance : MovableControls.MovableGrid, GridPro.IRefreshContent, MovableControls.Interfaces.IReleasableMovableControl
    {
        #region Locals
        /// <summary>
        /// Created on the first fill, because the query needs its ComboBox. Release detaches it and
        /// sets it to null, so the next fill builds a new one.
        /// </summary>
        private BalanceRightPanel _panel;
        /// <summary>
        /// The menu items are created on the first fill and should have exactly one checked.
        /// _PiecesHuma exists only for the GEN module, which is why every use of it checks for
        /// null.
        /// </summary>
        private ToolStripMenuItem _ContHuma;
        private ToolStripMenuItem _ContDev;
        private ToolStripMenuItem _PiecesHuma;
        /// <summary>
        /// Starts from Globals. FillWithData replaces it when the second result table has a row,
        /// and it is then used for Débit and Crédit while _PiecesHuma is checked.
        /// </summary>
        private string _stringFormatCpt = Globals.PictCpta;
        private string _stringFormatCptDev = Globals.PictCptaDC;
        /// <summary>
        /// The decimals come from DEC_EURO. At 2 the pooled prefix gets ".00" appended; at 0 it
        /// gets nothing, so no decimal point appears. Used for *Débit and *Crédit while _ContDev is
        /// checked.
        /// </summary>
        private string _stringFormatCptValMonnaieSaisie = StringTable.StringPool.GetString(806656) + Api.Iif(Globals.DEC_EURO > 0, ".", "") + Api.Replicate("0", Globals.DEC_EURO);
        /// <summary>
        /// Every "9" in CptaBasePict is replaced: by "0.00" when DEC_EURO is 2, or by "0" when it
        /// is 0. The [DB] and [CR] placeholders become the debit and credit signs. Used for the two
        /// balance columns while _ContDev is checked.
        /// </summary>
        private string _stringFormatCptDevValMonnaieSaisie = Globals.CptaBasePict.Replace("9", "0" + Api.Iif(Globals.DEC_EURO <= 0, "", "." + Api.Replicate("0", Globals.DEC_EURO))).Replace("[DB]", Globals.DebitSign).Replace("[CR]", Globals.CreditSign);
        #endregion

        #region ctor & methods

        /// <summary>
        /// Nothing is set up here; the columns, panel, menus and events are created lazily by
        /// FillWithData.
        /// </summary>
        public Balance()
        {
        }
        
        /// <summary>
        /// Returns true only when the accounting module is available and the current user's
        /// MonitoringAccountingBalances flag is true.
        /// </summary>
        internal static bool IsComptaEnabledFor(RennoRio.Sig.SigBase sig)
		{
            if (Globals.MercatorComptaAvailable)
    			return Convert.ToBoolean(Globals.CurrentUser["MonitoringAccountingBalances"]);
            else
                return false;
        }
        /// <summary>
        /// Runs in this order: user check, panel, query, formatting info, derived columns, binding,
        /// column rebuild, layout restore, then one-time menu and event setup. The panel must exist
        /// before the query, and the layout string must be captured before the columns are rebuilt.
        /// </summary>
        public override void FillWithData()
        {
            // A user without the flag causes no query; the grid keeps whatever it showed before.
            if (!Convert.ToBoolean(Globals.CurrentUser["MonitoringAccountingBalances"]))
            {
                return;
            }
            DataTable backupControlData = this.PreFillWithData();

            // The cast throws InvalidCastException if this grid is hosted on any other form type.
            SigForm f = (SigForm)Form;

            // Captured before rebinding so ApplyColumnLayout can restore the user's column layout.
            string oldSaveContextual = _grid.BuildColumnLayoutString();

            #region Add right panel if necessary
            // The ComboBox value goes into the query; when nothing is selected, 0 is passed
            // instead.
            if (_panel == null)
            {
                _panel = new BalanceRightPanel(this);
                _panel.Dock = DockStyle.Right;
                this.Controls.Add(_panel);
            }
            #endregion

            // The pooled template gets five arguments: database name, module, panel selection, the
            // record id and Sig.Module. The record id is read from column Letter1 + "Id",
            // right-padded to 10 characters and passed through UnquoteSql. For example, Letter1
            // "C" reads column "CId".
            string commandText =
            String.Format(StringTable.StringPool.GetString(1691857),
            Globals.DatabaseNameValue,
            f.SigData.Module.ToString(),
            _panel.ComboBox.SelectedValue == null ? 0 : _panel.ComboBox.SelectedValue,
            Api.UnquoteSql(f.DataSourceRow[f.SigData.Letter1 + "Id"].ToString().PadRight(10)),
            f.Sig.Module);

            #region user hack
            // A customizer that implements IStringUpdater may rewrite the SQL just before it runs.
            if (f.Sig.customizer is IStringUpdater)
            {
                commandText = ((IStringUpdater)f.Sig.customizer).StringUpdate(commandText);
            }
            #endregion

            DataSet ds = Api.Zselect(Globals.RepData, commandText);
            // If the query fails or returns no table, nothing is rebound and the previous content
            // stays on screen.
            if (ds == null || ds.Tables.Count < 1) return;

            #region Get formatting infos
            // An empty second table is removed. After that, a check of Tables.Count >= 2 also
            // guarantees that Tables[1].Rows[0] exists, and the later reads of CléObligatoire and
            // ConsultAccountingInCurrency depend on this.
            if (ds.Tables.Count >= 2)
            {
                if (ds.Tables[1].Rows.Count == 0)
                {
                    ds.Tables.RemoveAt(1);
                }
                else
                {
                    // DoubleDigits sets the decimals. At 3, "." + "000" is appended to the pooled
                    // prefix; at 0, nothing is appended. _stringFormatCptDev wraps
                    // _stringFormatCpt twice between pooled pieces and then adds the same
                    // decimals.
                    int numberOfDoubleDigits = Convert.ToInt32(ds.Tables[1].Rows[0]["DoubleDigits"]);

                    this._stringFormatCpt = StringTable.StringPool.GetString(1691984) + (numberOfDoubleDigits > 0 ? "." : "") + Api.Replicate("0", numberOfDoubleDigits);
                    this._stringFormatCptDev = StringTable.StringPool.GetString(1692023) + this._stringFormatCpt + StringTable.StringPool.GetString(1692028) + this._stringFormatCpt + StringTable.StringPool.GetString(1692035) + (numberOfDoubleDigits > 0 ? "." : "") + Api.Replicate("0", numberOfDoubleDigits);
                }
            }
            #endregion

            #region All good... let's go...
			Api.TrimEndDataSet(ds);

			// The last row of table 0 is treated as the total row and relabelled, so table 0 must
			// have at least one row.
			ds.Tables[0].Rows[ds.Tables[0].Rows.Count - 1]["_IntituléCompte"] = _Divers.Iif_langue(Globals.Langue, "TOTAL",
			"TOTAL",
            "TOTAL");

			// Derived columns. The two string columns are filled from ParamsMap and feed the
			// Pièces column. The Double columns hold amounts divided by TAUX_EUR for the _ContDev
			// view.
			DataColumn _0_Clef_Obligatoire = ds.Tables[0].Columns.Add("*Clef_Obligatoire", typeof(String));
			DataColumn _0_Module = ds.Tables[0].Columns.Add("*Module", typeof(String));

			DataColumn _D_Débit = ds.Tables[0].Columns.Add("*Débit", typeof(Double));
			DataColumn _c_Crédit = ds.Tables[0].Columns.Add("*Crédit", typeof(Double));
			ds.Tables[0].Columns.Add(StringTable.StringPool.GetString(1692080), typeof(Double));
			ds.Tables[0].Columns.Add(StringTable.StringPool.GetString(1692099), typeof(Double));

			// Only the GEN module gets CléObligatoire. It is filled from table 1 and feeds Pièces
			// while _PiecesHuma is checked.
			if (f.Sig.Module == RennoRio.Sig._SigEnum.GEN)
			{
				DataColumn _0_CléObligatoire = ds.Tables[0].Columns.Add("CléObligatoire", typeof(String));
			}


            // Every row, the total row included, receives the same ParamsMap values.
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                dr["*Clef_Obligatoire"] = Globals.ParamsMap[StringTable.StringPool.GetString(182119)];
                dr["*Module"] = Globals.ParamsMap[StringTable.StringPool.GetString(568036)];

				if (f.Sig.Module == RennoRio.Sig._SigEnum.GEN)
				{
					if (ds.Tables.Count >= 2)
					{
						dr["CléObligatoire"] = ds.Tables[1].Rows[0]["CléObligatoire"].ToString();
					}
				}
				dr["*Débit"] = Math.Round(Convert.ToDouble(dr["Débit"]) / Globals.TAUX_EUR, Globals.DEC_EURO);
                dr["*Crédit"] = Math.Round(Convert.ToDouble(dr["Crédit"]) / Globals.TAUX_EUR, Globals.DEC_EURO);
                // *Solde is not added here, so it must come from the query. Its converted value
                // goes into the column named by pooled string 1692080.
                dr[StringTable.StringPool.GetString(1692099)] = Math.Round(Convert.ToDouble(dr[StringTable.StringPool.GetString(1692141)]) / Globals.TAUX_EUR, Globals.DEC_EURO);
                dr[StringTable.StringPool.GetString(1692080)] = Math.Round(Convert.ToDouble(dr["*Solde"]) / Globals.TAUX_EUR, Globals.DEC_EURO);
            }


            #region Mise en forme
            // On later fills the item's enabled state is refreshed. Disabling it also unchecks it,
            // so the fallback at the end of this method can select _ContHuma.
            if (_PiecesHuma != null)
            {
                _PiecesHuma.Enabled = (ds.Tables.Count >= 2) && ds.Tables[1].Rows[0]["ConsultAccountingInCurrency"].ToString() != "";
                if (!_PiecesHuma.Enabled) _PiecesHuma.Checked = false;
            }

            // True only before the first binding. It limits menu creation and event wiring to one
            // pass, so the handlers are not attached twice.
            bool needToCreateColumns = this._grid.DataSource == null;

            this._grid.BlockCtrlArrows = true;
            // Off, so only the columns added explicitly below appear, not every column of the
            // table.
            _grid.AutoGenerateColumns = false;

            _grid.AllowRupture = false;
            _grid.DataSource = ds.Tables[0];

            _grid.ReadOnly = true;

            _grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;

            // Columns are re-added on every fill; ApplyColumnLayout below is expected to reconcile
            // them with the saved layout.
            int nCol = _grid.Columns.Add("_IntituléCompte",
                _Divers.Iif_langue(Globals.Langue, "Caption",
                "Αποεπέλεια",
                "Κωδικός"));
            // Label column; grid_CellFormatting right-aligns it on rows whose IsRupt is 254.
            _grid.Columns["_IntituléCompte"].Width = 100; _grid.Columns["_IntituléCompte"].DataPropertyName = "_IntituléCompte";

            // The source and format are picked in a fixed priority: _PiecesHuma if checked, then
            // _ContDev, otherwise the default. The same three-way choice repeats for Crédit,
            // *Solde, the pooled column and Pièces, and is mirrored in menuItemImport_Clicked, so
            // both places must change together.
            nCol = _grid.Columns.Add("Débit",
                Api.Iif_langue(Globals.Langue, 44));
            _grid.Columns["Débit"].Width = 100; 
            if (_PiecesHuma != null && _PiecesHuma.Checked)
            {
                _grid.Columns["Débit"].DataPropertyName = StringTable.StringPool.GetString(1239099);
                _grid.Columns["Débit"].DefaultCellStyle.Format = this._stringFormatCpt;
            }
            else if (_ContDev != null && _ContDev.Checked)
            {
                _grid.Columns["Débit"].DataPropertyName = "*Débit";
                _grid.Columns["Débit"].DefaultCellStyle.Format = this._stringFormatCptValMonnaieSaisie;
            }
            else
            {
                _grid.Columns["Débit"].DataPropertyName = "Débit";
                _grid.Columns["Débit"].DefaultCellStyle.Format = Globals.PictCpta;
            }
            _grid.Columns["Débit"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            nCol = _grid.Columns.Add("Crédit",
                Api.Iif_langue(Globals.Langue, 45));
            _grid.Columns["Crédit"].Width = 100;
            if (_PiecesHuma != null && _PiecesHuma.Checked)
            {
                _grid.Columns["Crédit"].DataPropertyName = StringTable.StringPool.GetString(1239116);
                _grid.Columns["Crédit"].DefaultCellStyle.Format = this._stringFormatCpt;
            }
            else if (_ContDev != null && _ContDev.Checked)
            {
                _grid.Columns["Crédit"].DataPropertyName = "*Crédit";
                _grid.Columns["Crédit"].DefaultCellStyle.Format = this._stringFormatCptValMonnaieSaisie;
            }
            else
            {
                _grid.Columns["Crédit"].DataPropertyName = "Crédit";
                _grid.Columns["Crédit"].DefaultCellStyle.Format = Globals.PictCpta;
            }
            _grid.Columns["Crédit"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            // Balance column. Its _PiecesHuma and _ContDev sources are pooled names or derived
            // columns, and it uses balance-style formats rather than the amount formats.
            nCol = _grid.Columns.Add("*Solde",
                _Divers.Iif_langue(Globals.Langue, "Solde",
                "Υπόλοιπο",
                "Υπόλοιπο"));
            _grid.Columns["*Solde"].Width = 100; 
            if (_PiecesHuma != null && _PiecesHuma.Checked)
            {
                _grid.Columns["*Solde"].DataPropertyName = StringTable.StringPool.GetString(1692167);
                _grid.Columns["*Solde"].DefaultCellStyle.Format = this._stringFormatCptDev;
            }
            else if (_ContDev != null && _ContDev.Checked)
            {
                _grid.Columns["*Solde"].DataPropertyName = StringTable.StringPool.GetString(1692080);
                _grid.Columns["*Solde"].DefaultCellStyle.Format = _stringFormatCptDevValMonnaieSaisie;
            }
            else
            {
                _grid.Columns["*Solde"].DataPropertyName = "*Solde";
                _grid.Columns["*Solde"].DefaultCellStyle.Format = Globals.PictCptaDC;
            }
            _grid.Columns["*Solde"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;

            // The fourth amount column is named and captioned from pooled strings.
            // grid_CellFormatting blanks it on rows whose IsRupt is 254.
            _grid.Columns.Add(StringTable.StringPool.GetString(1692141),
                _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(1692184),
                StringTable.StringPool.GetString(1692203),
                StringTable.StringPool.GetString(1692220)));
            _grid.Columns[StringTable.StringPool.GetString(1692141)].Width = 100;
            if (_PiecesHuma != null && _PiecesHuma.Checked)
            {
                _grid.Columns[StringTable.StringPool.GetString(1692141)].DataPropertyName = StringTable.StringPool.GetString(1692231);
                _grid.Columns[StringTable.StringPool.GetString(1692141)].DefaultCellStyle.Format = this._stringFormatCptDev;
            }
            else if (_ContDev != null && _ContDev.Checked)
            {
                _grid.Columns[StringTable.StringPool.GetString(1692141)].DataPropertyName = StringTable.StringPool.GetString(1692099);
                _grid.Columns[StringTable.StringPool.GetString(1692141)].DefaultCellStyle.Format = _stringFormatCptDevValMonnaieSaisie;
            }
            else
            {
                _grid.Columns[StringTable.StringPool.GetString(1692141)].DataPropertyName = StringTable.StringPool.GetString(1692141);
                _grid.Columns[StringTable.StringPool.GetString(1692141)].DefaultCellStyle.Format = Globals.PictCptaDC;
            }
            _grid.Columns[StringTable.StringPool.GetString(1692141)].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;

            // Gestion des pièces
            nCol = _grid.Columns.Add("Pièces", "");
            // Narrow column with no header. Its source is the CléObligatoire, *Module or
            // *Clef_Obligatoire column, depending on the mode.
            _grid.Columns["Pièces"].Width = 32;

            if (_PiecesHuma != null && _PiecesHuma.Checked)
            {
                _grid.Columns["Pièces"].DataPropertyName = "CléObligatoire";
            }
            else if (_ContDev != null && _ContDev.Checked)
            {
                _grid.Columns["Pièces"].DataPropertyName = "*Module";
            }
            else
            {
                _grid.Columns["Pièces"].DataPropertyName = "*Clef_Obligatoire";
            }

            // ========================= GESTION DES RUPTURES ========================
            nCol = _grid.Columns.Add("IsRupt", "IsRupt");
            // Hidden, but its value is read by grid_CellFormatting for each cell it styles.
            _grid.Columns["IsRupt"].Visible = false;
            _grid.Columns["IsRupt"].DataPropertyName = "IsRupt";

            // Reapplies the layout captured before rebinding, then lets subclasses or listeners
            // adjust the new columns.
            _grid.ApplyColumnLayout(oldSaveContextual);
            this.OnAfterColumnsCreated();
            #endregion

            #region Init events
            if (needToCreateColumns)
            {
                // The preference key is built per module, so each module keeps its own saved grid
                // preferences.
                _grid.PrefUserName = "GridBalance_" + Api.Proper(f.SigData.Module.ToString());
                _grid.CellFormatting += new DataGridViewCellFormattingEventHandler(this.grid_CellFormatting);

                int indMenu = _grid.ContextMenuStripGrid.Items.Add(new ToolStripSeparator());
                _ContHuma = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, "Original currency", 
                    "Συν. νόμισμα", 
                    "Συν. νόμισμα"));
                _ContHuma.Name = "_ContHuma";
                // The default view is checked initially. All three items share one click handler.
                _ContHuma.Checked = true;
                _ContHuma.Click += new EventHandler(menuItemImport_Clicked);
                indMenu = _grid.ContextMenuStripGrid.Items.Add(_ContHuma);

                _ContDev = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, "Current currency", 
                    "Συν. νόμισμα", 
                    "Συν. νόμισμα"));
                _ContDev.Name = "_ContDev";
                _ContDev.Click += new EventHandler(menuItemImport_Clicked);
                _grid.ContextMenuStripGrid.Items.Add(_ContDev);

                if (f.Sig.Module == RennoRio.Sig._SigEnum.GEN)
                {
                    _PiecesHuma = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, "With parts", 
                    "Με τμήματα", 
                    "Με τμήματα"));
                    _PiecesHuma.Name = "_PiecesHuma";
                    // Enabled only when the second table has a row whose
                    // ConsultAccountingInCurrency is non-empty.
                    _PiecesHuma.Enabled = (ds.Tables.Count >= 2) && ds.Tables[1].Rows[0]["ConsultAccountingInCurrency"].ToString() != "";
                    _PiecesHuma.Click += new EventHandler(menuItemImport_Clicked);
                    indMenu = _grid.ContextMenuStripGrid.Items.Add(_PiecesHuma);
                }
            }

            // Falls back to _ContHuma when nothing is checked, or when the checked _PiecesHuma is
            // disabled.
            if (!_ContHuma.Checked && !_ContDev.Checked && !(_PiecesHuma != null && _PiecesHuma.Checked && _PiecesHuma.Enabled))
            {
                _ContHuma.Checked = true;
            }
            #endregion
            #endregion
        }

        /// <summary>
        /// Styles rows whose hidden IsRupt value is 254: the label is right-aligned, Débit and
        /// Crédit are underlined, and the pooled column is shown blank. DBNull values are skipped.
        /// Each block checks that IsRupt exists first, because columns are rebuilt during a fill.
        /// </summary>
        void grid_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (_grid.Columns.Contains("IsRupt"))
            {
                if (_grid.Columns[e.ColumnIndex].Name == "_IntituléCompte")
                {
                    if (_grid.Rows[e.RowIndex].Cells["IsRupt"].Value != System.DBNull.Value)
                    {
                        if (Convert.ToInt32(_grid.Rows[e.RowIndex].Cells["IsRupt"].Value) == 254) e.CellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                    }
                }
            }
            if (_grid.Columns.Contains("IsRupt"))
            {
                if (_grid.Columns[e.ColumnIndex].Name == "Débit" || _grid.Columns[e.ColumnIndex].Name == "Crédit")
                {
                    if (_grid.Rows[e.RowIndex].Cells["IsRupt"].Value != System.DBNull.Value)
                    {
                        // A new underlined Font is created every time one of these cells is
                        // formatted.
                        if (Convert.ToInt32(_grid.Rows[e.RowIndex].Cells["IsRupt"].Value) == 254) e.CellStyle.Font = new Font(e.CellStyle.Font, FontStyle.Underline);
                    }
                }
            }
            if (_grid.Columns.Contains("IsRupt"))
            {
                if (_grid.Columns[e.ColumnIndex].Name == StringTable.StringPool.GetString(1692141))
                {
                    if (_grid.Rows[e.RowIndex].Cells["IsRupt"].Value != System.DBNull.Value)
                    {
                        if (Convert.ToInt32(_grid.Rows[e.RowIndex].Cells["IsRupt"].Value) == 254) e.Value = "";
                    }
                }
            }
        }

        /// <summary>
        /// Change display : original currency / default currency
        /// </summary>
        void menuItemImport_Clicked(object sender, EventArgs e)
        {
            // Clicking the item that is already checked does nothing. Otherwise the clicked item
            // becomes the only checked one, and the columns are re-pointed at columns already in
            // the bound table, without running the query again.
            ToolStripMenuItem receptor = (ToolStripMenuItem)sender;
            if (receptor.Checked) return;

            // Clicking _PiecesHuma is only possible in GEN, where CléObligatoire exists to feed
            // Pièces.
            if (receptor == _PiecesHuma)
            {
                if (_PiecesHuma != null) _PiecesHuma.Checked = true;
                _ContHuma.Checked = false;
                _ContDev.Checked = false;
            }
            else if (receptor == _ContHuma)
            {
                if (_PiecesHuma != null) _PiecesHuma.Checked = false;
                _ContHuma.Checked = true;
                _ContDev.Checked = false;
            }
            else if (receptor == _ContDev)
            {
                if (_PiecesHuma != null) _PiecesHuma.Checked = false;
                _ContHuma.Checked = false;
                _ContDev.Checked = true;
            }
            else
            {
                // Any other sender is ignored, so no column is touched.
                return;
            }

            // Mirrors the three-way choice in FillWithData, with the same sources and formats for
            // each mode.
            if (_PiecesHuma != null && _PiecesHuma.Checked)
            {
				_grid.Columns["Débit"].DataPropertyName = StringTable.StringPool.GetString(1239099);
				_grid.Columns["Débit"].DefaultCellStyle.Format = _stringFormatCpt;
				_grid.Columns["Crédit"].DataPropertyName = StringTable.StringPool.GetString(1239116);
				_grid.Columns["Crédit"].DefaultCellStyle.Format = _stringFormatCpt;
				_grid.Columns["*Solde"].DataPropertyName = StringTable.StringPool.GetString(1692167);
				_grid.Columns["*Solde"].DefaultCellStyle.Format = _stringFormatCptDev;
				_grid.Columns[StringTable.StringPool.GetString(1692141)].DataPropertyName = StringTable.StringPool.GetString(1692231);
				_grid.Columns[StringTable.StringPool.GetString(1692141)].DefaultCellStyle.Format = _stringFormatCptDev;
                _grid.Columns["Pièces"].DataPropertyName = "CléObligatoire";
            }
			else if (_ContDev != null && _ContDev.Checked)
			{
				_grid.Columns["Débit"].DataPropertyName = "*Débit";
				_grid.Columns["Débit"].DefaultCellStyle.Format = _stringFormatCptValMonnaieSaisie;
				_grid.Columns["Crédit"].DataPropertyName = "*Crédit";
				_grid.Columns["Crédit"].DefaultCellStyle.Format = _stringFormatCptValMonnaieSaisie;
				_grid.Columns["*Solde"].DataPropertyName = StringTable.StringPool.GetString(1692080);
				_grid.Columns["*Solde"].DefaultCellStyle.Format = _stringFormatCptDevValMonnaieSaisie;
				_grid.Columns[StringTable.StringPool.GetString(1692141)].DataPropertyName = StringTable.StringPool.GetString(1692099);
				_grid.Columns[StringTable.StringPool.GetString(1692141)].DefaultCellStyle.Format = _stringFormatCptDevValMonnaieSaisie;
				_grid.Columns["Pièces"].DataPropertyName = "*Module";
			}
			else
			{
				_grid.Columns["Débit"].DataPropertyName = "Débit";
				_grid.Columns["Débit"].DefaultCellStyle.Format = Globals.PictCpta;
				_grid.Columns["Crédit"].DataPropertyName = "Crédit";
				_grid.Columns["Crédit"].DefaultCellStyle.Format = Globals.PictCpta;
				_grid.Columns["*Solde"].DataPropertyName = "*Solde";
				_grid.Columns["*Solde"].DefaultCellStyle.Format = Globals.PictCptaDC;
				_grid.Columns[StringTable.StringPool.GetString(1692141)].DataPropertyName = StringTable.StringPool.GetString(1692141);
				_grid.Columns[StringTable.StringPool.GetString(1692141)].DefaultCellStyle.Format = Globals.PictCptaDC;
                _grid.Columns["Pièces"].DataPropertyName = "*Clef_Obligatoire";
            }
        }

        #endregion

        #region IRefreshContent Members
        /// <summary>
        /// Runs the whole query and rebuild again, so panel selection changes and new data both
        /// show up.
        /// </summary>
        public void RefreshContent()
        {
            this.FillWithData();
        }
        #endregion

        #region IDataGridProControl Members

        /// <summary>
        /// The grid is read-only: it never reports changes, and Write returns true without writing,
        /// so saving never fails because of this grid.
        /// </summary>
        public override bool IsModified => false;

        public override bool Write(SqlConnection connection, SqlTransaction transaction)
        {
            return true;
        }

        /// <summary>
        /// Filtering is not offered: FilterPrepare does nothing and Filter returns an empty string.
        /// </summary>
        public override bool Filtrable => false;

        public override void FilterPrepare()
        {
        }

        public override string Filter()
        {
            return "";
        }

        #endregion

        #region IReleasableMovableControl Members

        /// <summary>
        /// Detaches the panel and removes it from the controls, then clears the reference so the
        /// next FillWithData creates a new panel. The null check makes a second call harmless.
        /// </summary>
        public void Release()
        {
            if (this._panel != null)
            {
                _panel.Detach();
                this.Controls.Remove(_panel);
                _panel = null;
            }
        }

        #endregion
    }
}
