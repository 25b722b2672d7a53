/*
 * Shows and edits the stock lot rows that belong to the current record of a SigForm, and can
 * switch into a mode where rows typed into the grid become a filter. FillWithData runs a two-table
 * query, binds the first table to the grid, keeps the second as the lookup list of a hidden combo
 * column, builds the columns and wires the GridButtons panel and click handler once. The
 * before-click and after-click handlers add new rows and record deleted lot ids. Write later
 * deletes those ids and then inserts or updates each remaining row on the caller's connection and
 * transaction. FilterPrepare and Filter bracket the filter mode, and the _filtering flag set
 * between them turns off the normal insert, delete and cell-click behaviour.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
using MercatorApi;
using RennoRio.MovableControls.Interfaces;
using RennoRio.MovableControls.Tools;
using RennoRio.Sig;
using RennoRio.Forms.Sig.SigObjects;
using RennoRio.MovableControls;
using RennoRio.GridPro;
using RennoRio.ICustomizers;
using DevComponents.DotNetBar.Controls;
using RennoRio._Dialogs;
using RennoRio.Forms.Gescom.GescomDialogs;

namespace RennoRio.Forms.Sig.SigGrids
{
    /// <summary>
    /// ToolboxItem(false) keeps the control out of the designer toolbox; it is only built in code.
    /// </summary>
    [ToolboxItem(false)]
    public class Lots : 
        MovableGrid, 
        IMovableControlReadOnlyReadOnlyOri
    {
        /// <summary>
        /// True only between FilterPrepare and Filter; while set, both button handlers and the
        /// cell-click handler do nothing, so rows typed in are filter criteria, not lots.
        /// </summary>
        private bool _filtering = false;
        /// <summary>
        /// Second table of the lots query; FillWithData replaces it on each call and hands a copy
        /// of it to the hidden combo column as its list of choices.
        /// </summary>
        private DataTable _lotsall_dt = null;

        //to del lots when regret of users
        private List<string> _deletedIdLotLots = new List<string>();

        public Lots()
        {
        }

        /// <summary>
        /// The sig argument is not read; the result is true only when the Mercator options string
        /// contains the user-defined stock lot parameter and the application kind is one of the two
        /// listed kinds.
        /// </summary>
        internal static bool IsEnabledFor(RennoRio.Sig.SigBase sig)
        {
            return Globals.MercatorOptions.IndexOf(ReDim.Options.PARAM_USERDEFINED_STOCKLOT) > -1
                && (Globals.ApplicationKind == MercatorAppl.MFACT || Globals.ApplicationKind == MercatorAppl.MFD);
        }

        /// <summary>
        /// Resetting the deleted-id list here means any deletions still pending from a previous
        /// record are dropped when the grid is reloaded, so Write never deletes ids taken from
        /// another record.
        /// </summary>
        public override void FillWithData()
        {
            //to del lots when regret of users
            _deletedIdLotLots = new List<string>();

            //Mvt
            DataTable dtMvt = PreFillWithData();
            // Form is cast to SigForm, so this grid only works when hosted on a SigForm; the cast
            // throws otherwise.
            SigForm f = (SigForm)this.Form;

            //Lots
            string sql = ReDim.Lots.SQL_LOTS_SELECT +
               (Globals.ParamsMap.ContainsKey(ReDim.lOTSDISPLAYED4GESCOMDOC) && Globals.ParamsMap[ReDim.lOTSDISPLAYED4GESCOMDOC] != ReDim.YES ? ReDim.Lots.SQL_LOTS_QUANTITY_IN_STOCK : "") +
               ReDim.Lots.SQL_LOTS_FROM;
            // The query is the select part, an optional quantity-in-stock part (added only when
            // the displayed-lots parameter exists and is not YES), then the from part; its format
            // placeholders get the record id padded to ten characters, e.g. "AB12" becomes "AB12"
            // plus six spaces.
            sql = string.Format(sql, Api.UnquoteSql(f.DataSourceRow[ReDim.S_ID].ToString().PadRight(10)));

            // A customizer that implements IStringUpdater may rewrite the final SQL text before it
            // runs; any other customizer leaves it as is.
            if (f.Sig.customizer != null)
            {
                if (f.Sig.customizer is IStringUpdater)
                {
                    sql = ((IStringUpdater)f.Sig.customizer).StringUpdate(sql);
                }
            }

            // No parameters are passed, so every value reaches the query through the string
            // formatted above.
            var dsLotsStock = Api.Zselect(Globals.RepData, sql, new List<MercatorApi.MercatorSqlParam>(), true);

            // With no result or fewer than two tables the method returns before any column or
            // button is built; on a first call _grid.DataSource then stays null, which
            // FilterPrepare checks.
            if (dsLotsStock == null || dsLotsStock.Tables.Count < 2)
            {
                return;
            }

            // Only the grid table goes through TrimEndDataTable; the lookup table in Tables[1] is
            // kept as returned.
            Api.TrimEndDataTable(dsLotsStock.Tables[0], true);

            this._lotsall_dt = dsLotsStock.Tables[1];


            // True only on the very first fill, before any data source was assigned; it limits
            // PrefUserName and the CellSuperClick subscription to one time, so later refills do
            // not attach the handler again.
            bool bCreatingEvents = _grid.DataSource == null;

            _grid.BlockCtrlArrows = true;
            _grid.AllowRupture = false;

            // With column generation off, only the columns added below are shown, and each is tied
            // to the table by its DataPropertyName.
            _grid.AutoGenerateColumns = false;
            _grid.DataSource = dsLotsStock.Tables[0];

            _grid.ReadOnly = this.ReadOnly;

            // The header text depends on the language: French, English, and any other language
            // gets the third text.
            int icol = _grid.Columns.Add(ReDim.Lots.MVT_NUM_PIECE, (Globals.Langue == ReDim._FRANCAIS ? "Q. Dispo." : (Globals.Langue == ReDim._ANGLAIS ? "Q. Avail." : "Q. Verf.")));
            _grid.Columns[ReDim.Lots.MVT_NUM_PIECE].Width = 65;
            _grid.Columns[ReDim.Lots.MVT_NUM_PIECE].DataPropertyName = ReDim.Lots.MVT_NUM_PIECE;
            _grid.Columns[ReDim.Lots.MVT_NUM_PIECE].ReadOnly = true;


            // This button column opens the stock interrogation filtered on the row's lot key;
            // _grid_CellSuperClick finds it by comparing the column Name.
            DataGridViewHidableButtonXColumn _grid_ColDetail = new DataGridViewHidableButtonXColumn();
            _grid_ColDetail.Name = ReDim.Lots.BTN_DETAIL_LOT;
            _grid_ColDetail.DefaultCellStyle.Font = new Font("Verdana", 6);
            _grid_ColDetail.UseColumnTextForButtonValue = true;
            _grid_ColDetail.Text = "...";
            _grid_ColDetail.Width = 34;
            _grid_ColDetail.HeaderText = "";
            _grid.Columns.Add(_grid_ColDetail);


            DataGridViewHidableButtonXColumn col00;
            DataGridViewHidableButtonXColumn colto;

            // The "00" and "to" button columns exist only when OptionsValue contains the AAS
            // option; _grid_CellSuperClick matches these two names literally, so renaming them
            // here means changing them there too.
            if (Globals.OptionsValue.IndexOf(ReDim.Options.AAS) > -1)
            {
                col00 = new DataGridViewHidableButtonXColumn();
                col00.Name = "00";
                col00.DefaultCellStyle.Font = new Font("Verdana", 6);
                col00.UseColumnTextForButtonValue = true;
                col00.Text = "00";
                col00.Width = 34;
                col00.HeaderText = "";
                int nAdd = _grid.Columns.Add(col00);

                colto = new DataGridViewHidableButtonXColumn();
                colto.Name = "to";
                colto.DefaultCellStyle.Font = new Font("Verdana", 6);
                colto.UseColumnTextForButtonValue = true;
                colto.Text = "to";
                colto.Width = 34;
                colto.HeaderText = "";
                int nAdd2 = _grid.Columns.Add(colto);
            }



            //o Def Lib
            icol = _grid.Columns.Add(ReDim.Lots.LBLOGENERIC, (Globals.Langue == ReDim._FRANCAIS ? ReDim.LBL_GEN_LOT_FR : (Globals.Langue == ReDim._ANGLAIS ? ReDim.LBL_GEN_LOT_GB : ReDim.LBL_GEN_LOT_DE)));
            _grid.Columns[ReDim.Lots.LBLOGENERIC].Width = 150;
            _grid.Columns[ReDim.Lots.LBLOGENERIC].DataPropertyName = ReDim.Lots.LBLOGENERIC;
            _grid.Columns[ReDim.Lots.LBLOGENERIC].ReadOnly = true;

            // Hidden combo bound to the same LC_IDPXFRANGE value, showing LBLOGENERICALL from a
            // copy of the lookup table with LC_ID as value; FilterPrepare shows it in place of the
            // read-only label column and Filter swaps them back.
            DevComponents.DotNetBar.Controls.DataGridViewComboBoxExColumn col23 = new DevComponents.DotNetBar.Controls.DataGridViewComboBoxExColumn();
            col23.DropDownStyle = ComboBoxStyle.DropDownList;
            col23.Name = ReDim.Lots.LC_IDPXFRANGE;
            col23.HeaderText = _grid.Columns[ReDim.Lots.LBLOGENERIC].HeaderText; //pour conserver la langue de l'entte
            col23.DataPropertyName = ReDim.Lots.LC_IDPXFRANGE;
            // Copy gives the combo its own table, so later changes to _lotsall_dt do not reach the
            // column's items.
            col23.DataSource = _lotsall_dt.Copy();
            col23.DisplayMember = ReDim.Lots.LBLOGENERICALL;
            col23.ValueMember = ReDim.Lots.LC_ID;
            col23.Width = _grid.Columns[ReDim.Lots.LBLOGENERIC].Width;
            col23.Visible = false;
            int iCol = _grid.Columns.Add(col23);


            icol = _grid.Columns.Add(ReDim.Lots.EDI_PRIX_TTC, (Globals.Langue == ReDim._FRANCAIS ? "P.U. TTC" : Globals.Langue == ReDim._ANGLAIS ? "N/U TTC" : "P.U. TTC"));
            _grid.Columns[ReDim.Lots.EDI_PRIX_TTC].Width = 73;
            _grid.Columns[ReDim.Lots.EDI_PRIX_TTC].DataPropertyName = ReDim.Lots.EDI_PRIX_TTC;
            _grid.Columns[ReDim.Lots.EDI_PRIX_TTC].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            _grid.Columns[ReDim.Lots.EDI_PRIX_TTC].DefaultCellStyle.Format = Globals.PictQ;
            _grid.Columns[ReDim.Lots.EDI_PRIX_TTC].ReadOnly = true;
            //o HT and Remise    
            if (Globals.ParamsMap.ContainsKey(ReDim.SHOWLINESTVAPRHT) && Globals.ParamsMap[ReDim.SHOWLINESTVAPRHT] == ReDim.YES)
            {
                // The column is named EDI_PRIX_HT but bound to the EDI_PRIX_HT_REMISE data column,
                // so lookups by name and by data property differ; it and the discount column exist
                // only when the SHOWLINESTVAPRHT parameter is YES.
                icol = _grid.Columns.Add(ReDim.Lots.EDI_PRIX_HT, (Globals.Langue == ReDim._FRANCAIS ? "P.U. HT" : (Globals.Langue == ReDim._ANGLAIS ? "N/U HT" : "Stck.-E.HT")));
                _grid.Columns[ReDim.Lots.EDI_PRIX_HT].Width = 73;
                _grid.Columns[ReDim.Lots.EDI_PRIX_HT].DataPropertyName = ReDim.Lots.EDI_PRIX_HT_REMISE;
                _grid.Columns[ReDim.Lots.EDI_PRIX_HT].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                _grid.Columns[ReDim.Lots.EDI_PRIX_HT].DefaultCellStyle.Format = Globals.PictQ;
                _grid.Columns[ReDim.Lots.EDI_PRIX_HT].ReadOnly = true;

                icol = _grid.Columns.Add(ReDim.Lots.EDI_TYPEREMISE, (Globals.Langue == ReDim._FRANCAIS ? "Remise" : (Globals.Langue == ReDim._ANGLAIS ? "Disc." : "Rab.")));
                _grid.Columns[ReDim.Lots.EDI_TYPEREMISE].Width = 73;
                _grid.Columns[ReDim.Lots.EDI_TYPEREMISE].DataPropertyName = ReDim.Lots.EDI_TYPEREMISE;
                _grid.Columns[ReDim.Lots.EDI_TYPEREMISE].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                _grid.Columns[ReDim.Lots.EDI_TYPEREMISE].DefaultCellStyle.Format = Globals.PictQ;
                _grid.Columns[ReDim.Lots.EDI_TYPEREMISE].ReadOnly = true;
            }

            // Same application-kind test as IsEnabledFor; the extra column is also gated on the
            // SHOWLINESEXTRA parameter being YES.
            if (Globals.ApplicationKind == MercatorAppl.MFACT || Globals.ApplicationKind == MercatorAppl.MFD)
            {
                if (Globals.ParamsMap.ContainsKey(ReDim.SHOWLINESEXTRA) && Globals.ParamsMap[ReDim.SHOWLINESEXTRA] == ReDim.YES)
                {
                    _grid.Columns.Add(ReDim.Lots.EDI_EXTRA, (Globals.Langue == ReDim._FRANCAIS ? ReDim.LBL_EXTRA_FR : (Globals.Langue == ReDim._ANGLAIS ? ReDim.LBL_EXTRA_GB : ReDim.LBL_EXTRA_DE)));
                    _grid.Columns[ReDim.Lots.EDI_EXTRA].Width = 73;
                    _grid.Columns[ReDim.Lots.EDI_EXTRA].DataPropertyName = ReDim.Lots.EDI_EXTRA;
                    _grid.Columns[ReDim.Lots.EDI_EXTRA].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                    _grid.Columns[ReDim.Lots.EDI_EXTRA].DefaultCellStyle.Format = Globals.PictQ;
                    _grid.Columns[ReDim.Lots.EDI_EXTRA].ReadOnly = true;
                }
            }

            icol = _grid.Columns.Add(ReDim.Lots.DATE_CREAT, (Globals.Langue == ReDim._FRANCAIS ? "Qt." : "Qty."));
            _grid.Columns[ReDim.Lots.DATE_CREAT].Width = 68;
            _grid.Columns[ReDim.Lots.DATE_CREAT].DataPropertyName = ReDim.Lots.DATE_CREAT;
            // The date picture follows DateMdyFlag: month-day-year when set, the default picture
            // otherwise.
            _grid.Columns[ReDim.Lots.DATE_CREAT].DefaultCellStyle.Format = Api.Iif(Globals.DateMdyFlag, ReDim.PICTDATE_MDY, ReDim.PICTDATE);
            _grid.Columns[ReDim.Lots.DATE_CREAT].ReadOnly = true;

            // Every table column not in this exclusion list and not starting with the
            // accounting-base prefix gets a column from UserDefined.CreateColumn; names are
            // upper-cased first, so the case of the query's column names does not matter. Write
            // repeats the same list twice, and all three must stay in step.
            foreach (DataColumn dataColumn in dsLotsStock.Tables[0].Columns)
            {
                string uDataColumName = dataColumn.ColumnName.ToString().ToUpper();

                if (uDataColumName != MercatorTools.TextTools.BQ00_BQTO
                    && uDataColumName != UserDefined.ColumnEcHtRem_UPPERED
                    && uDataColumName != UserDefined.ColumnEDiMtHTBase_UPPERED
                    && uDataColumName != UserDefined.PeUnPrix_UPPERED
                    && uDataColumName != UserDefined.PePrHT_UPPERED
                    && uDataColumName != UserDefined.ColumnLignesStTVAPrHT_UPPERED
                    && uDataColumName != UserDefined.ColumnLignesStTVACodeTaux_UPPERED
                    && uDataColumName != UserDefined.ColumnLignesStBaseTVA_UPPERED
                    && uDataColumName != UserDefined.ColumnLignesStTVAMontant_UPPERED
                    && uDataColumName != UserDefined.ColumnLignesStTVAFlgTaux_UPPERED
                    && uDataColumName != UserDefined.ColumnLignesStTVAFlgPrHT_UPPERED
                    && uDataColumName != UserDefined.ColumnLignesStTVAMtCusFraisPort_UPPERED
                    && uDataColumName != UserDefined.ColumnLignesStTVATauxCusFraisPort_UPPERED
                    && !uDataColumName.StartsWith(UserDefined.ColumEdiBaseComptable_UPPERED)
                    )
                {
                    UserDefined.CreateColumn(_grid, dataColumn, "");
                }
            }

            // Hidden key column; the click handler reads the lot id from it and GridButtons
            // receives its name as the key column.
            int nICODECOLUMN =_grid.Columns.Add(ReDim.PRIMARYKEY, ReDim.PRIMARYKEY);
            _grid.Columns[ReDim.PRIMARYKEY].Visible = false;
            _grid.Columns[ReDim.PRIMARYKEY].DataPropertyName = ReDim.PRIMARYKEY;


            // Called only after every column exists, so handlers of this event see the full column
            // set.
            OnAfterColumnsCreated();


            this._grid.Visible = true;

            // PrefUserName and the click subscription are set only on the first fill, as
            // bCreatingEvents records.
            if (bCreatingEvents)
            {
                _grid.PrefUserName = ReDim.Generic.LOTS_4MVT;

                _grid.CellSuperClick += new CellSuperClickHandler(_grid_CellSuperClick);
            }

            // The button panel is built once and then reused on every refill; the empty dictionary
            // is what GridButtons receives as its always-new values.
            if (buttons == null)
            {
                Dictionary<string, object> dicoAllwaysNew = new Dictionary<string, object>();

                buttons = new GridButtons(
                   (SigForm)this.Form,
                   this,
                   ReDim.PRIMARYKEY,
                   dicoAllwaysNew
               );
                buttons.Dock = DockStyle.Bottom;

                // In normal mode Insert and Delete-all are hidden; FilterPrepare shows Insert and
                // Delete while a filter is being entered.
                buttons.HideInsert();
                buttons.HideDeleteAll();

                buttons.BeforeClickInGridButtons += new GridButtons.BeforeClickInGridButtonsHandler(_buttons_BeforeClickInGridButtons);
                buttons.AfterClickInGridButtons += new GridButtons.AfterClickInGridButtonsHandler(_buttons_AfterClickInGridButtons);

                Controls.Add(buttons);

                OnAssociatedPanelCreated(buttons);
            }

            // The panel is visible only when the form's table has the DOC_FLGACTIONMVHTS column
            // and its value in the current row converts to true; without the column it stays
            // hidden.
            buttons.Visible = (f.DataSource.Columns.Contains(Api.RedimFields.DOC_FLGACTIONMVHTS) ?
                    Convert.ToBoolean(f.DataSourceRow[Api.RedimFields.DOC_FLGACTIONMVHTS])
                    :
                    false
                );
        }

        /// <summary>
        /// Runs in normal mode only and acts only on Insert: the user picks a depot, and cancelling
        /// the dialog (null result) sets DoNotClick so no row is added. Because Dictionary.Add
        /// throws on an existing key, this relies on the after-click handler clearing DicoForNewRow
        /// after each insert.
        /// </summary>
        void _buttons_BeforeClickInGridButtons(object sender, BeforeClickInGridButtonsEventArgs e)
        {
            if (!this._filtering)
            {
                if (e.ClickedButtonX == ButtonsForGrid.Insert)
                {
                    DialogAskComboRet retMvtDepot = Dialogs.AskDepot(Globals.Langue == ReDim._FRANCAIS ? "Choisissez un dpt" : (Globals.Langue == ReDim._ANGLAIS ? "Choose a depot" : "Whlen Sie ein depot"));

                    if (retMvtDepot == null)
                    {
                        e.DoNotClick = true;
                        return;
                    }

                    // Depot id and label are queued in DicoForNewRow for the row being inserted,
                    // under the key and label column names.
                    buttons.DicoForNewRow.Add(ReDim.Lots.LC_IDPXFRANGE, retMvtDepot.Id);
                    buttons.DicoForNewRow.Add(ReDim.Lots.LBLOGENERIC, retMvtDepot.Lib);
                }
            }
        }

        /// <summary>
        /// After an Insert the new row is taken to be the last row of the bound table; it gets the
        /// next piece number, the current time and the stock values scattered from the form's first
        /// data row. After a Delete the removed row's id is kept for Write.
        /// </summary>
        void _buttons_AfterClickInGridButtons(object sender, AfterClickInGridButtonsEventArgs e)
        {
            if (!this._filtering)
            {
                if (e.ClickedButtonX == ButtonsForGrid.Insert)
                {
                    buttons.DicoForNewRow.Clear();

                    DataTable dt = (DataTable)_grid.DataSource;

                    // Next number is MAX + 1 over the whole table: an empty column gives DBNull
                    // and so 1, and a highest value of 7 gives 8.
                    object maxNumPiece = dt.Compute(@"MAX(MVT_NUM_PIECE)", "");
                    dt.Rows[dt.Rows.Count - 1][ReDim.Lots.MVT_NUM_PIECE] = 1 + (maxNumPiece == DBNull.Value ? 0 : Convert.ToInt32(maxNumPiece));
                    dt.Rows[dt.Rows.Count - 1][ReDim.Lots.DATE_CREAT] = DateTime.Now;

                    GescomAskLot.scatter_memvar_stock_to_artlot(this.Form.DataSource.Rows[0], new DataRow[] { dt.Rows[dt.Rows.Count - 1] });
                }
                else if (e.ClickedButtonX == ButtonsForGrid.Delete)
                {
                    //to del lots when regret of users
                    _deletedIdLotLots.Add(e.IdOfDeletedRow);
                }
            }
        }

        /// <summary>
        /// Header cells (index -1) and filter mode are ignored. The detail button brings the stock
        /// interrogation tab forward and filters it on the row's lot key; "00" and "to" open the
        /// traceability window of the stock module.
        /// </summary>
        void _grid_CellSuperClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0)
            {
                if (e.ColumnIndex >= 0)
                {
                    if (!this._filtering)
                    {
                        SigForm frm = (SigForm)this.Form;

                        if (_grid.Columns[e.ColumnIndex].Name == ReDim.Lots.BTN_DETAIL_LOT)
                        {
                            List<Control> listStockInterro = frm.FindMovableControlsByType(typeof(StockInterro));
                            // The interrogation must exist and sit on an IMovableTabPage, because
                            // its tab item is clicked to show it; otherwise a stop message is
                            // shown and nothing else happens.
                            if (listStockInterro.Count == 0 || listStockInterro[0].Parent == null || !(listStockInterro[0].Parent is IMovableTabPage))
                            {
                                Dialogs.Stop("L'interrogation est ferme en cours !");
                                return;
                            }

                            IMovableTabPage imtp = (IMovableTabPage)listStockInterro[0].Parent;
                            imtp.TabItem.PerformClick();
                            StockInterro interro = (StockInterro)listStockInterro[0];
                            interro.ApplyFilter(_grid.Rows[e.RowIndex].Cells[ReDim.PRIMARYKEY].Value.ToString());
                        }
                        else if (_grid.Columns[e.ColumnIndex].Name == "00"
                            || _grid.Columns[e.ColumnIndex].Name == "to"
                            )
                        {
                            // The traceability call passes true for the "to" column and false for
                            // "00", then the lot key, the record id, the piece number as an
                            // integer, the depot and a fixed 0.
                            RennoRio.Sig.SigStock sigStock = (RennoRio.Sig.SigStock)RennoRio.Sig._SigsStatic.SigByModule(RennoRio.Sig._SigEnum.STOCK);
                            sigStock.ShowTracabWindow(_grid.Columns[e.ColumnIndex].Name == "to",
                                _grid.Rows[e.RowIndex].Cells[ReDim.PRIMARYKEY].Value.ToString(),
                                frm.DataSourceRow[ReDim.S_ID].ToString(),
                                Convert.ToInt32(_grid.Rows[e.RowIndex].Cells[ReDim.Lots.MVT_NUM_PIECE].Value),
                                _grid.Rows[e.RowIndex].Cells[ReDim.Generic.MVT_DEPOT].Value.ToString(),
                                0);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reports no change when nothing has been filled yet or when the last fill was for another
        /// record; the id column is the first letter of Smodule plus IDSUFFIX, e.g. a module
        /// starting with "S" reads the column "S" + IDSUFFIX.
        /// </summary>
        public override bool IsModified
        {
            get
            {
                if (_lastIdFilled == null || _lastIdFilled != Form.DataSource.Rows[0][Form.Smodule.Substring(0, 1) + ReDim.IDSUFFIX].ToString())
                {
                    return false;
                }

                return GetIsModified();
            }
        }

        /// <summary>
        /// Returns true at once when nothing changed. It builds an insert parameter list and an
        /// update SET list from the writable, non-excluded columns, deletes the recorded ids, then
        /// inserts Added rows and updates every other row. It stops at the first failing statement
        /// and returns false; commit or rollback of the passed transaction is left to the caller.
        /// </summary>
        public override bool Write(SqlConnection connection, SqlTransaction transaction)
        {
            if (!IsModified)
            {
                return true;
            }

            SigForm frm = (SigForm)this.Form;

            DataTable dtLots = (DataTable)_grid.DataSource;

            string qLots = ReDim.Lots.SQL_LOTS_INSERT_PARAMS;
            string qColumnUpdate = "";

            foreach (DataColumn dc in dtLots.Columns)
            {
                string cUP = dc.ColumnName.ToString().ToUpper();
                if (!dc.ReadOnly && cUP != MercatorTools.TextTools.BQ00_BQTO
                    && cUP != UserDefined.ColumnEcHtRem_UPPERED && cUP != UserDefined.ColumnEDiMtHTBase_UPPERED
                    && cUP != UserDefined.PeUnPrix_UPPERED && cUP != UserDefined.PePrHT_UPPERED
                    && cUP != UserDefined.ColumnLignesStTVAPrHT_UPPERED
                    && cUP != UserDefined.ColumnLignesStTVACodeTaux_UPPERED
                    && cUP != UserDefined.ColumnLignesStBaseTVA_UPPERED
                    && cUP != UserDefined.ColumnLignesStTVAMontant_UPPERED
                    && cUP != UserDefined.ColumnLignesStTVAFlgTaux_UPPERED
                    && cUP != UserDefined.ColumnLignesStTVAFlgPrHT_UPPERED
                    && cUP != UserDefined.ColumnLignesStTVAMtCusFraisPort_UPPERED
                    && cUP != UserDefined.ColumnLignesStTVATauxCusFraisPort_UPPERED
                    && !cUP.StartsWith(UserDefined.ColumEdiBaseComptable_UPPERED)
                    && cUP != Api.RedimFields.CREATEUSER
                    )
                {
                    // Example: writable columns A and B give qColumnUpdate ",A = @A,B = @B" and
                    // append ",@A,@B" to qLots; parameter names equal column names, which the
                    // INSERT text below depends on.
                    qColumnUpdate += @"," + dc.ColumnName + @" = @" + dc.ColumnName;
                    qLots += @",@" + dc.ColumnName;
                }
            }

            // With no writable column nothing is written, not even the pending deletions, and the
            // method still reports success.
            if (qColumnUpdate == "")
            {
                return true;
            }
            // Drops the leading comma, so ",A = @A,B = @B" becomes "A = @A,B = @B".
            qColumnUpdate = qColumnUpdate.Substring(1, qColumnUpdate.Length - 1);

            // The whole table goes through Api.DataTableForSql before any row value is read into a
            // parameter.
            Api.DataTableForSql(dtLots);

            foreach (string IdLotLots in _deletedIdLotLots)
            {
                #region Kill Lot
                // One DELETE per recorded id, keyed on LCK_IDLOT, run before the inserts and
                // updates.
                string _qKill = @"
                     DELETE       
                      FROM           " + Api.n(ReDim.TABLE_GESCOM_STOCK_LOT) + @" 
                      WHERE (LCK_IDLOT = @LCK_IDLOT)
                    ";

                // The finally block disposes the command even when SqlExec fails and the method
                // returns early.
                SqlCommand _cmdKill = new SqlCommand(_qKill);
                try
                {
                    _cmdKill.Connection = connection;
                    _cmdKill.Transaction = transaction;

                    SqlParameter _spLCK_IDLOT = _cmdKill.Parameters.AddWithValue(MercatorApi.MercatorSqlParam.LCK_IDLOT, IdLotLots);

                    if (!Api.SqlExec(_cmdKill))
                    {
                        return false;
                    }
                }
                finally
                {
                    if (_cmdKill != null) ((IDisposable)_cmdKill).Dispose();
                }
                #endregion
            }


            foreach (DataRow drLots in dtLots.Rows)
            {
                string _qUpdateLots;

                if (drLots.RowState == DataRowState.Added)
                {
                    // The column list is qLots with every "@" removed, so each column name must
                    // match its parameter. The LCK_IDLOT parameter name is then replaced by
                    // SQL_LOTS_NEW_IDLOT, so an inserted row's id comes from that SQL text and not
                    // from the row's key value.
                    _qUpdateLots = @"INSERT INTO " + Api.n(ReDim.TABLE_GESCOM_STOCK_LOT) + @" (" + qLots.Replace(@"@", "") + @") VALUES (" + qLots + @")";
                    _qUpdateLots = _qUpdateLots.Replace(MercatorApi.MercatorSqlParam.LCK_IDLOT, ReDim.Lots.SQL_LOTS_NEW_IDLOT);
                    _qUpdateLots = _qUpdateLots.Replace(ReDim.Lots.SQL_LOTS_INSERT_FROM, ReDim.Lots.SQL_LOTS_INSERT_TO);
                }
                else
                {
                    // Every row that is not Added is updated by LCK_IDLOT with all writable
                    // columns, whether or not its values changed.
                    _qUpdateLots = @"UPDATE " + Api.n(ReDim.TABLE_GESCOM_STOCK_LOT) + @" SET " + qColumnUpdate + @" WHERE (LCK_IDLOT = @LCK_IDLOT)";
                }

                SqlCommand _cmdUpdateLots = new SqlCommand(_qUpdateLots);

                try
                {
                    _cmdUpdateLots.Connection = connection;
                    _cmdUpdateLots.Transaction = transaction;

                    // These four parameters are added for both inserts and updates: record id, lot
                    // key, depot and piece number.
                    _cmdUpdateLots.Parameters.AddWithValue(ReDim.kENTREE + ReDim.kSUFFIXDOCUMENT, frm.DataSourceRow[ReDim.S_ID]);
                    SqlParameter _spLCK_IDLOT = _cmdUpdateLots.Parameters.AddWithValue(MercatorApi.MercatorSqlParam.LCK_IDLOT, drLots[ReDim.PRIMARYKEY]);
                    _cmdUpdateLots.Parameters.AddWithValue(ReDim.Lots.PARAM_IDDEPOT, drLots[ReDim.Lots.LC_IDPXFRANGE]);
                    SqlParameter _spNumPiece = _cmdUpdateLots.Parameters.AddWithValue(ReDim.Lots.PARAM_NUMPIECE, drLots[ReDim.Lots.MVT_NUM_PIECE]);

                    // This filter must stay identical to the one that built the statement text, so
                    // each @column in the text has exactly one matching parameter.
                    foreach (DataColumn dc in dtLots.Columns)
                    {
                        string cUP = dc.ColumnName.ToString().ToUpper();
                        if (!dc.ReadOnly && cUP != MercatorTools.TextTools.BQ00_BQTO
                            && cUP != UserDefined.ColumnEcHtRem_UPPERED && cUP != UserDefined.ColumnEDiMtHTBase_UPPERED
                            && cUP != UserDefined.PeUnPrix_UPPERED && cUP != UserDefined.PePrHT_UPPERED
                            && cUP != UserDefined.ColumnLignesStTVAPrHT_UPPERED
                            && cUP != UserDefined.ColumnLignesStTVACodeTaux_UPPERED
                            && cUP != UserDefined.ColumnLignesStBaseTVA_UPPERED
                            && cUP != UserDefined.ColumnLignesStTVAMontant_UPPERED
                            && cUP != UserDefined.ColumnLignesStTVAFlgTaux_UPPERED
                            && cUP != UserDefined.ColumnLignesStTVAFlgPrHT_UPPERED
                            && cUP != UserDefined.ColumnLignesStTVAMtCusFraisPort_UPPERED
                            && cUP != UserDefined.ColumnLignesStTVATauxCusFraisPort_UPPERED
                            && !cUP.StartsWith(UserDefined.ColumEdiBaseComptable_UPPERED)
                            && cUP != Api.RedimFields.CREATEUSER
                            )
                        {
                            _cmdUpdateLots.Parameters.AddWithValue(@"@" + dc.ColumnName, drLots[dc]);
                        }
                    }

                    if (!Api.SqlExec(_cmdUpdateLots))
                    {
                        return false;
                    }
                }
                finally
                {
                    if (_cmdUpdateLots != null) ((IDisposable)_cmdUpdateLots).Dispose();
                }
            }

            return true;
        }

        /// <summary>
        /// Turning this on lets the form call FilterPrepare and Filter on this grid.
        /// </summary>
        public override bool Filtrable
        {
            get { return true; }
        }

        /// <summary>
        /// Fills the grid first if needed; if the query still gave nothing, the grid stays out of
        /// filter mode. Reaching the button calls means FillWithData got past its early return, so
        /// the button panel exists.
        /// </summary>
        public override void FilterPrepare()
        {
            if (_grid.DataSource == null)
            {
                FillWithData();
            }

            if (_grid.DataSource == null)
            {
                return;
            }


            DataTable dt = (DataTable)_grid.DataSource;

            if (dt.Rows.Count > 0)
            {
                // All rows are removed and then accepted, so the grid starts empty with no pending
                // row states and every row typed from now on is a criterion.
                dt.Clear();
            }
            dt.AcceptChanges();

            _grid.ReadOnly = false;

            foreach (DataGridViewColumn dgvc in _grid.Columns)
            {
                // Columns bound to a read-only data column stay read-only, while columns with no
                // data property or with a writable one become editable.
                dgvc.ReadOnly =
                     !String.IsNullOrEmpty(dgvc.DataPropertyName)
                     &&
                     dt.Columns.Contains(dgvc.DataPropertyName)
                     &&
                     dt.Columns[dgvc.DataPropertyName].ReadOnly;
            }

            buttons.ShowInsert();
            buttons.ShowDelete();
            buttons.Visible = true;

            // The text label column is hidden and the depot combo is shown, so a depot can be
            // picked as a criterion.
            _grid.Columns[ReDim.Lots.LBLOGENERIC].Visible = false;
            _grid.Columns[ReDim.Lots.LC_IDPXFRANGE].Visible = true;

            this._filtering = true;
        }

        /// <summary>
        /// Leaves filter mode, restores the grid and buttons as FillWithData left them, and turns
        /// each typed row into one clause group. Returns an empty string when there is no data
        /// source or no row produced a clause.
        /// </summary>
        public override string Filter()
        {

            if (_grid.DataSource == null)
            {
                return "";
            }


            this._filtering = false;

            _grid.ReadOnly = true;

            this.buttons.HideInsert();
            this.buttons.HideDeleteAll();
            SigForm frm = (SigForm)this.Form;
            buttons.Visible = frm.DataSource.Columns.Contains(Api.RedimFields.DOC_FLGACTIONMVHTS) ? Convert.ToBoolean(frm.DataSourceRow[Api.RedimFields.DOC_FLGACTIONMVHTS]) : false;

            _grid.Columns[ReDim.Lots.LBLOGENERIC].Visible = true;
            _grid.Columns[ReDim.Lots.LC_IDPXFRANGE].Visible = false;

            string _q = "";

            DataTable dt = (DataTable)_grid.DataSource;

            foreach (DataRow dr in dt.Rows)
            {
                string q = "";
                foreach (DataColumn dc in dt.Columns)
                {
                    // The accounting-base columns, the VAT amount column and the creating user are
                    // never part of a filter.
                    if (!dc.ColumnName.ToUpper().StartsWith(UserDefined.ColumEdiBaseComptable_UPPERED)
                        &&
                        dc.ColumnName.ToUpper() != UserDefined.ColumnLignesStTVAMontant_UPPERED
                        &&
                        dc.ColumnName.ToUpper() != Api.RedimFields.CREATEUSER)
                    {
                        q += UserDefined.BuildFilterClause(dr, dc);
                    }
                }

                if (q != "")
                {
                    // The first five characters of the joined clauses of the row are dropped.
                    q = q.Substring(5, q.Length - 5);

                    // Traced for two rows with clauses c1 and c2: the first gives "R (c1)", the
                    // second appends " OR (c2)", and the wrapping below then returns "AND *J*R
                    // (c1) OR (c2)*J*".
                    _q += (_q == "" ? "" : @" O")
                        + @"R (" + q + @")";
                }

            }

            if (_q != "")
            {
                _q = "AND *J*"
                + _q + @"*J*";
            }

            return _q;
        }
    }
}
