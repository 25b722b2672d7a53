/*
 * A grid control that lists and edits the TarPrest rows of the tariff shown in its SigForm.
 * FillWithData runs a query keyed on the form's Tar_Cod, builds the fixed columns (article code,
 * lookup button, designation combo, net price, up to four discounts, currency, supplier
 * reference), adds any other returned columns through UserDefined, and on the first fill attaches
 * the edit handlers. The cell handlers keep a row identified either by an article code or by a
 * designation, and priced either by price and discounts or by a currency. Write replaces every
 * stored row of the tariff by deleting and re-inserting inside the caller's transaction.
 * FilterPrepare and Filter turn the same grid into a search form that yields an EXISTS clause, and
 * NewRecordSupport re-keys the rows when the parent record gets a new id.
 */
using MercatorApi;
using MercatorController;
using RennoRio.GridPro;
using DevComponents.DotNetBar.Controls;
using RennoRio.MovableControls.Interfaces;
using RennoRio.Sig;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Data.OleDb;
using System.Data.SqlClient;
using RennoRio.MovableControls;
using RennoRio.MovableControls.Tools;

namespace RennoRio.Forms.Sig.SigGrids
{

	/// <summary>
	/// Movable grid bound to the TarPrest table, with support for re-keying rows of a new record
	/// and for an original read-only state that Filter restores.
	/// </summary>
	[ToolboxItem(false)]
    public class TarPrest : RennoRio.MovableControls.MovableGrid, IMovableGridWithNewRecordSupport, RennoRio.MovableControls.Interfaces.IMovableControlReadOnlyReadOnlyOri
	{
		/// <summary>
		/// Set by Grid_CellValueChanged when the article code cell is edited, and read and reset by
		/// Grid_CellValidated, so the article lookup runs only after a real edit and not every time
		/// the cell loses focus.
		/// </summary>
		private bool _modificationInCoursArticle = false;

        public TarPrest() : base()
        {
         
        }


        /// <summary>
        /// Loads the rows for the current tariff and rebuilds the grid columns; buttons and event
        /// handlers are created only once, so a later call only rebinds data and columns.
        /// </summary>
        public override void FillWithData()
        {
            PreFillWithData();
            SigForm f = this.Form as SigForm;
            // The tariff code is padded right to 10 characters before being passed through
            // Api.UnquoteSql; for example "T1" becomes "T1" followed by eight spaces, then it is
            // appended as a where clause on Prt_Tar_Cod after the query name.
            string ssql = "MZSig\\TarPrest.sql" + string.Format(" where Prt_Tar_Cod = {0}", Api.UnquoteSql(f.DataSourceRow["Tar_Cod"].ToString().PadRight(10))) + "\r\n";

            // A customizer on the form's Sig that implements IStringUpdater may rewrite the
            // complete SQL text before it is run.
            if (f.Sig.customizer != null) if (f.Sig.customizer is RennoRio.ICustomizers.IStringUpdater) ssql = ((RennoRio.ICustomizers.IStringUpdater)f.Sig.customizer).StringUpdate(ssql);

            
            // Three result tables are used: table 0 holds the tariff rows, table 1 the articles
            // for the designation combo, and table 2 the currencies.
            DataSet ds = Api.Zselect(Globals.RepData, ssql, new List<MercatorApi.MercatorSqlParam>(), true);
            // With no result or fewer than three tables the grid keeps whatever it was showing
            // before.
            if (ds == null || ds.Tables.Count < 3) return;
            Api.TrimEndDataSet(ds);

            // Computed before DataSource is assigned, so it is true only while the grid has never
            // been bound; it gates every one-time subscription below so a refill does not attach
            // handlers twice.
            bool isFirstFill = this._grid.DataSource == null;
            if (isFirstFill) this._grid.DataError += _gridDataError;


            this._grid.BlockCtrlArrows = true;
            this._grid.AllowRupture = false;
            // Turning off automatic generation means only the columns added explicitly below, and
            // the extra ones from UserDefined, are shown.
            this._grid.AutoGenerateColumns = false;
            /// Reconstruction des colonnes de la grille
            _grid.DataSource = ds.Tables[0];
            _grid.ReadOnly = this.ReadOnly;

            //reconstruction colonne code article
            RennoRio.GridPro.DataGridViewUpperCaseTextBoxColumn col_Res_Ppeint_TT2 = new RennoRio.GridPro.DataGridViewUpperCaseTextBoxColumn();
            col_Res_Ppeint_TT2.Name = "Prt_Art_Cod";
            col_Res_Ppeint_TT2.HeaderText = _Divers.Iif_langue(Globals.Langue, "Code", "Code", "Code");
            col_Res_Ppeint_TT2.Width = 90;
            col_Res_Ppeint_TT2.DataPropertyName = "Prt_Art_Cod";
            this._grid.Columns.Add(col_Res_Ppeint_TT2);
            

            // Lookup button whose image is chosen per row in col1_TT2_BeforeCellPaint and whose
            // clicks are handled in _grid_CellSuperClick.
            DataGridViewHidableButtonXColumn col1_TT2 = new DataGridViewHidableButtonXColumn();
            col1_TT2.Name = "_loupe";
            col1_TT2.HeaderText = "";
            col1_TT2.Image = Dialogs2.Resources2._catch;
            col1_TT2.Width = 34;
            col1_TT2.BeforeCellPaint -= col1_TT2_BeforeCellPaint;
            col1_TT2.BeforeCellPaint += new System.EventHandler<BeforeCellPaintEventArgs>(col1_TT2_BeforeCellPaint);
            int indexButton = this._grid.Columns.Add(col1_TT2);


            // combo désignation article
            DataGridViewComboBoxExColumn col = new DataGridViewComboBoxExColumn();
            col.DropDownStyle = ComboBoxStyle.DropDownList;
            col.Name = "Prt_Cod";
            col.HeaderText = _Divers.Iif_langue(Globals.Langue, "Désignation", "Desginacion", "Cross-reference");
            col.DataPropertyName = "Prt_Cod";
            // A copy of the article table is used, so the combo's list is separate from the
            // dataset returned by the query.
            col.DataSource = ds.Tables[1].Copy();
            col.DisplayMember = "_Art_Des";
            col.ValueMember = "Art_Cod";
            col.Width = 200;
            int cbIndex = this._grid.Columns.Add(col);
                        

            // colonne prix net
            RennoRio.GridPro.DataGridViewDoubleTextBoxColumn col_Res_Ppeint_TT6 = new RennoRio.GridPro.DataGridViewDoubleTextBoxColumn();
            col_Res_Ppeint_TT6.Name = "Prt_Pri";
            col_Res_Ppeint_TT6.HeaderText = _Divers.Iif_langue(Globals.Langue, "Prix Net", "Precio Neto", "Net price");
            col_Res_Ppeint_TT6.Width = 85;
            col_Res_Ppeint_TT6.DataPropertyName = "Prt_Pri";
            object decDevise = Globals.DEC_DEV_B;
            // The format follows the number of decimals in Globals.DEC_DEV_B: with 2 it is "#.00",
            // with 0 it is just "#".
            col_Res_Ppeint_TT6.DisplayFormat = "#" + Api.Iif(Convert.ToInt32(decDevise) > 0, ".", "") + Api.Replicate("0", Convert.ToInt32(decDevise));
            col_Res_Ppeint_TT6.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            col_Res_Ppeint_TT6.Increment = 0;
            int prix_decrit = this._grid.Columns.Add(col_Res_Ppeint_TT6);
            
            // colonnes des remises descrites
            // il peut y avoir 4 remises
            for (int i = 0; i <= 3; i++)
            {
                // The first discount column is named Prt_Rem. The loop probes
                // Prt_Rem, Prt_Rem1, Prt_Rem2 and Prt_Rem3.
                string sgt = (i == 0) ? "" : i.ToString();

                // Only the discount columns actually returned in table 0 get a grid column; later
                // code checks Prt_Rem1 to Prt_Rem3 with Contains but writes Prt_Rem directly.
                if (ds.Tables[0].Columns.Contains("Prt_Rem" + sgt))
                {
                    DataGridViewDoubleTextBoxColumn col_rem = new DataGridViewDoubleTextBoxColumn();
                    col_rem.Name = "Prt_Rem" + sgt;
                    col_rem.HeaderText = "Remise" + sgt;
                    col_rem.Width = 55;
                    col_rem.DataPropertyName = "Prt_Rem" + sgt;
                    col_rem.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                    col_rem.DisplayFormat = "#.00";
                    col_rem.Increment = 0;
                    // Discounts are kept between -100 and 100.
                    col_rem.MinValue = -100;
                    col_rem.MaxValue = 100;
                    this._grid.Columns.Add(col_rem);
                }
            }
           
            DataGridViewComboBoxExColumn colmonnaie = new DataGridViewComboBoxExColumn();
            colmonnaie.DropDownStyle = ComboBoxStyle.DropDownList;
            colmonnaie.Name = "Prt_Mnt_Cod";
            colmonnaie.HeaderText = _Divers.Iif_langue(Globals.Langue, "Monnaie", "Moneda", "Currency");
            colmonnaie.DataPropertyName = "Prt_Mnt_Cod";
            colmonnaie.DataSource = ds.Tables[2].Copy();
            colmonnaie.DisplayMember = "_Mnt_Lib";
            colmonnaie.ValueMember = "Mnt_Cod";
            colmonnaie.Width = 120;
            int monnaie = this._grid.Columns.Add(colmonnaie);

            
            // colonne reference fournisseur (lecture seule)
            this._grid.Columns.Add("Prt_Art_Cli", _Divers.Iif_langue(Globals.Langue, "Réf. Fournisseur", "Ref. Proveedor", "Supplier ref."));
            // prise en compte de taille
            this._grid.Columns["Prt_Art_Cli"].Width = 120; 
            // Supplier reference is filled from the article lookup and cannot be typed by the
            // user.
            this._grid.Columns["Prt_Art_Cli"].DataPropertyName = "Prt_Art_Cli";
            this._grid.Columns["Prt_Art_Cli"].ReadOnly = true;
            // on grise colonne ref fournisseur
            this._grid.Columns["Prt_Art_Cli"].DefaultCellStyle.ForeColor = Color.Gray;

            // colonnes supplementaires
            foreach (DataColumn c in ds.Tables[0].Columns)
            {
                // Names are compared in lower case so the exclusion list matches whatever casing
                // the query returns.
                string colname = c.ColumnName.ToString().ToLower();
                // Columns already built above, plus the tariff key and a column named tarprest,
                // are skipped; every other returned column is built by UserDefined.CreateColumn.
                if (colname != "prt_art_cod" && colname != "prt_cod" && colname != "prt_pri" && colname != "prt_art_cli" && colname != "prt_rem" && colname != "prt_rem1" && colname != "prt_rem2" && colname != "prt_rem3" && colname != "prt_mnt_cod" && colname != "prt_tar_cod" && colname != "tarprest")
                {
                    UserDefined.CreateColumn(_grid, c, "");
                }
            }


            // Raised only after both fixed and extra columns exist, so handlers can see the full
            // column set.
            OnAfterColumnsCreated();

            // Marks the freshly loaded rows as unchanged.
            ds.Tables[0].AcceptChanges();
            
            //boutons

            if (this.buttons == null)
            {
                // The dictionary gives new rows their Prt_Tar_Cod; NewRecordSupport updates this
                // entry when the parent record gets a new key.
                Dictionary<string, object> dicoForNewRow = new Dictionary<string, object>();
                dicoForNewRow.Add("Prt_Tar_Cod", f.DataSourceRow["Tar_Cod"]);
                buttons = new RennoRio.MovableControls.Tools.GridButtons(this.Form as SigForm, this, "TarPrest", dicoForNewRow );
                buttons.Dock = DockStyle.Bottom;
                // Insert is hidden; the enabled state is taken from ReadOnly when the buttons are
                // created and is not recomputed on later fills.
                buttons.HideInsert();
                buttons.Enabled = !ReadOnly;
                this.Controls.Add(buttons);
                OnAssociatedPanelCreated(buttons);

                // Grid-level add, delete and delete-all actions reuse the button panel's handlers;
                // delete-all is routed to the same handler as delete.
                _grid.ButtonAddClickHandler = new EventHandler(buttons.buttonXAdd_Click);
                _grid.ButtonDeleteClickHandler = new EventHandler(buttons.buttonXDelete_Click);
                _grid.ButtonDeleteAllClickHandler = new EventHandler(buttons.buttonXDelete_Click);
            }

            // Handlers are attached once, on the first successful fill.
            if (isFirstFill)
            {
                _grid.PrefUserName = "TarPrest";
                _grid.CellSuperClick += new CellSuperClickHandler(_grid_CellSuperClick);

                this._grid.CellValidated += new DataGridViewCellEventHandler(this.Grid_CellValidated);
                this._grid.CellValueChanged += new DataGridViewCellEventHandler(Grid_CellValueChanged);
              
            }


        }

        /// <summary>
        /// Only flags edits of the article code column in data rows; the lookup itself waits for
        /// validation.
        /// </summary>
        private void Grid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex > -1)
            {
                if (e.RowIndex > -1)
                {
                    if (this._grid.Columns[e.ColumnIndex].Name == "Prt_Art_Cod")
                    {
                       _modificationInCoursArticle = true;
                    }                    
                }
            }
        }

        /// <summary>
        /// Enforces the row rules after a cell is left: article code versus designation, and price
        /// and discounts versus currency.
        /// </summary>
        private void Grid_CellValidated(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex > -1)
            {
                if (e.RowIndex > -1)
                {
                    if (this._grid.Columns[e.ColumnIndex].Name == "Prt_Art_Cod" && _modificationInCoursArticle)
                    {

                        // Trailing spaces are removed, so a code of only spaces counts as empty
                        // and the row is cleared.
                        string sArt_cod = _grid.Rows[e.RowIndex].Cells["Prt_Art_Cod"].Value.ToString().TrimEnd();
                        bool bArtfaux = true;
                        if (sArt_cod != "")
                        {
                            // The code is looked up through the STOCK module; ArticleRemplissage
                            // returns false when no row is found, so bArtfaux stays true and both
                            // code and supplier reference are blanked.
                            RennoRio.Sig.SigBase sigArt = RennoRio.Sig._SigsStatic.SigByModule(RennoRio.Sig._SigEnum.STOCK);
                            bArtfaux = ! ArticleRemplissage(sigArt.Search(sArt_cod, ""), e.RowIndex);
                        }
                        if (bArtfaux)
                        {
                            _grid.Rows[e.RowIndex].Cells["Prt_Art_Cod"].Value = "";
                            _grid.Rows[e.RowIndex].Cells["Prt_Art_Cli"].Value = "";
                         }
                        //on force le redessin de la cellule loupe
                        _grid.InvalidateCell(_grid.Rows[e.RowIndex].Cells["_loupe"]);
                       
                        // Resetting the flag means simply tabbing through the cell later does not
                        // trigger another lookup.
                        _modificationInCoursArticle = false;
                        return;
                    }
                    // Choosing a designation clears the article code and supplier reference, so
                    // the row is identified by one or the other, never both.
                    if (this._grid.Columns[e.ColumnIndex].Name == "Prt_Cod")
                    {
                        if (_grid.Rows[e.RowIndex].Cells["Prt_Cod"].Value.ToString().Trim() != "")
                        {  
                             _grid.Rows[e.RowIndex].Cells["Prt_Art_Cod"].Value = "";
                             _grid.Rows[e.RowIndex].Cells["Prt_Art_Cli"].Value = "";
                            return;
                        }
                    }
                    else
                    {
                        // Editing the price or any discount resets the currency to 0, the value
                        // ArticleRemplissage needs before it fills a price.
                        if (this._grid.Columns[e.ColumnIndex].Name == "Prt_Pri" || this._grid.Columns[e.ColumnIndex].Name.StartsWith("Prt_Rem"))
                        {
                               _grid.Rows[e.RowIndex].Cells["Prt_Mnt_Cod"].Value = 0;
                                return;
                        }
                        else
                        {
                            if (this._grid.Columns[e.ColumnIndex].Name == "Prt_Mnt_Cod")
                            {
                                // A non-zero currency clears the price and every discount present;
                                // for example choosing currency 3 sets Prt_Pri and Prt_Rem to 0
                                // and also Prt_Rem1 to Prt_Rem3 where those columns exist.
                                if (Convert.ToInt16(_grid.Rows[e.RowIndex].Cells["Prt_Mnt_Cod"].Value) != 0)
                                {
                                    _grid.Rows[e.RowIndex].Cells["Prt_Pri"].Value = 0;
                                    _grid.Rows[e.RowIndex].Cells["Prt_Rem"].Value = 0;
                                    if (this._grid.Columns.Contains("Prt_Rem1"))
                                    {
                                        _grid.Rows[e.RowIndex].Cells["Prt_Rem1"].Value = 0;
                                    }
                                    if (this._grid.Columns.Contains("Prt_Rem2"))
                                    {
                                        _grid.Rows[e.RowIndex].Cells["Prt_Rem2"].Value = 0;
                                    }
                                    if (this._grid.Columns.Contains("Prt_Rem3"))
                                    {
                                        _grid.Rows[e.RowIndex].Cells["Prt_Rem3"].Value = 0;
                                    }

                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies an article found by search into a row and returns true, or returns false for a
        /// null row without touching the grid. The designation is cleared to keep the
        /// code/designation rule, and a price is filled only when the row has no currency.
        /// </summary>
        bool ArticleRemplissage(DataRow rArt_data, int ligne)
        {
            if (rArt_data != null)
            {
                _grid.Rows[ligne].Cells["Prt_Art_Cod"].Value = rArt_data["Art_Cod"];
                _grid.Rows[ligne].Cells["Prt_Art_Cli"].Value = rArt_data["Prt_Art_Cli"];
                _grid.Rows[ligne].Cells["Prt_Cod"].Value = "";

                // Price and discounts are only proposed when the currency is 0, matching the rule
                // in Grid_CellValidated that a currency excludes a price.
                if (Convert.ToInt32(_grid.Rows[ligne].Cells["Prt_Mnt_Cod"].Value) == 0)
                {
                    /// Ajout Prix de vente
                    xFunctions.xPvRet retourpv = xFunctions.xPv(rArt_data, 0, 1d);
                    if (retourpv != null)
                    {
                        /// Remplissage du prix
                        _grid.Rows[ligne].Cells["Prt_Pri"].Value = retourpv.PrixHt;
                        // Prt_Rem and Prt_Rem1 both receive the computed discount, while Prt_Rem2
                        // and Prt_Rem3 are set to 0.
                        _grid.Rows[ligne].Cells["Prt_Rem"].Value = retourpv.Remise;

                        ///  REMISES ///
                        if (_grid.Columns.Contains("Prt_Rem1"))
                        {
                            _grid.Rows[ligne].Cells["Prt_Rem1"].Value = retourpv.Remise;
                        }
                        if (_grid.Columns.Contains("Prt_Rem2"))
                        {
                            _grid.Rows[ligne].Cells["Prt_Rem2"].Value = 0;
                        }
                        if (_grid.Columns.Contains("Prt_Rem3"))
                        {
                            _grid.Rows[ligne].Cells["Prt_Rem3"].Value = 0;
                        }
                    }
                   
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Picks the lookup button image row by row before it is painted, since the image is a
        /// column property: zoom when code and designation are both empty, _catch when only the
        /// code is set, imprimevide otherwise.
        /// </summary>
        void col1_TT2_BeforeCellPaint(object sender, DevComponents.DotNetBar.Controls.BeforeCellPaintEventArgs e)
        {
            DevComponents.DotNetBar.Controls.DataGridViewButtonXColumn c = sender as DevComponents.DotNetBar.Controls.DataGridViewButtonXColumn;
            if (c != null)
            {
                if (c.Name == "_loupe")
                {
                    if (_grid.Rows[e.RowIndex].Cells["Prt_Art_Cod"].Value.ToString().Trim() == "")
                    {
                        if (_grid.Rows[e.RowIndex].Cells["Prt_Cod"].Value.ToString().Trim() == "")
                        {
                            c.Image = Dialogs2.Resources2.zoom;
                            return;
                        }
                    }
                    if ( _grid.Rows[e.RowIndex].Cells["Prt_Art_Cod"].Value.ToString().Trim() != "")
                    {
                        if(_grid.Rows[e.RowIndex].Cells["Prt_Cod"].Value.ToString().Trim() == "")
                        {
                            c.Image = Dialogs2.Resources2._catch;
                            return;
                        }
                    }
                    c.Image = Dialogs2.Resources2.imprimevide;
                }
            }
        }



        /// <summary>
        /// Handles clicks on the lookup button using the same three cases as the painting code, so
        /// the icon shows what a click will do.
        /// </summary>
        void _grid_CellSuperClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex > -1)
            {
                if (e.RowIndex > -1)
                {
                    if (this._grid.Columns[e.ColumnIndex].Name == "_loupe")
                    {
                        if (this._grid.Columns.Contains("Prt_Art_Cod"))
                        {
                            if (this._grid.Columns.Contains("Prt_Cod"))
                            {

                                //Si code article libre =>loupe pour recherche
                                RennoRio.Sig.SigBase sigArt = RennoRio.Sig._SigsStatic.SigByModule(RennoRio.Sig._SigEnum.STOCK);

                                if (_grid.Rows[e.RowIndex].Cells["Prt_Art_Cod"].Value.ToString().Trim() == "")
                                {
                                    if (_grid.Rows[e.RowIndex].Cells["Prt_Cod"].Value.ToString().Trim() == "")
                                    {
                                        // Searching is refused on a read-only grid, while opening
                                        // an existing article below is still allowed.
                                        if (this._grid.ReadOnly) return;
                                        // Search2 with an empty string opens an article search,
                                        // and the chosen row, if any, is copied into the clicked
                                        // row.
                                        bool t = ArticleRemplissage(sigArt.Search2(""), e.RowIndex);
                                        return;
                                    }
                                }
                                ///recherche code article actuel.
                                if (_grid.Rows[e.RowIndex].Cells["Prt_Art_Cod"].Value.ToString().Trim() != "")
                                {
                                    if (_grid.Rows[e.RowIndex].Cells["Prt_Cod"].Value.ToString().Trim() == "")
                                    {
                                        // With a code and no designation the click opens that
                                        // article in the STOCK module.
                                        sigArt.Show(_grid.Rows[e.RowIndex].Cells["Prt_Art_Cod"].Value.ToString().Trim());
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Subscribing with an empty body absorbs binding errors, so the grid does not show its
        /// default data-error dialog.
        /// </summary>
        void _gridDataError(object sender, DataGridViewDataErrorEventArgs e)
        {
        
        }

        /// <summary>
        /// Returns false when the grid was not filled for the record now shown in the form.
        /// </summary>
        public override bool IsModified
        {
            get
            {
                // The key column name is built from the first letter of Smodule plus "_cod"; for a
                // module name starting with T the value read is T_cod, which must equal
                // _lastIdFilled.
                if (_lastIdFilled == null || this._lastIdFilled != this.Form.DataSource.Rows[0][this.Form.Smodule.Substring(0, 1) + "_cod"].ToString()) return false;
                // Without the button panel the grid was never set up for editing, so nothing can
                // be modified.
                if (this.buttons == null) return false;
                return GetIsModified();
            }
        }
        
        /// <summary>
        /// Saves by replacing every TarPrest row of the tariff, inside the caller's connection and
        /// transaction; returns false on the first failed command so the caller can stop.
        /// </summary>
        public override bool Write(SqlConnection connection, SqlTransaction transaction)
        {
            if (!IsModified) return true;


            DataTable dt = (DataTable)this._grid.DataSource;

            // il faut d'abord supprimer les enregistrements

            using (SqlCommand cmdDelete = new SqlCommand("Delete from TarPrest where PRT_TAR_COD = @PRT_TAR_COD"))
            {
                cmdDelete.Connection = connection;
                cmdDelete.Transaction = transaction;

                cmdDelete.Parameters.AddWithValue("@PRT_TAR_COD", this.Form.DataSource.Rows[0][this.Form.Smodule.Substring(0, 1) + "_cod"]);
                // All stored rows of the tariff are deleted first, so rows removed from the grid
                // disappear and the remaining rows are written back as new inserts.
                if (!Api.SqlExec(cmdDelete)) return false;
            }


            //definition du sql insert
            string s1 = "";
            // Each column not starting with "_" and not RECORDSTATE or TIMESTAMP becomes a
            // parameter; with Prt_Tar_Cod and Prt_Art_Cod plus _Art_Des, s1 ends up as
            // ",@Prt_Tar_Cod,@Prt_Art_Cod".
            foreach (DataColumn c in dt.Columns)
            {
                if (!c.ColumnName.ToUpper().StartsWith("_"))
                {
                    if (c.ColumnName.ToUpper() != "RECORDSTATE" && c.ColumnName.ToUpper() != "TIMESTAMP")
                    {
                        s1 = s1 + ",@" + c.ColumnName;
                    }
                }
            }
            // Drops the leading comma; stripping the "@" then gives "INSERT
            // Tarprest(Prt_Tar_Cod,Prt_Art_Cod) values (@Prt_Tar_Cod,@Prt_Art_Cod)".
            s1 = s1.Substring(1, s1.Length - 1);
            string s2 = "INSERT Tarprest(" + s1.Replace("@", "") + ") values (" + s1 + ")";


            string sql = s2;

            Api.DataTableForSql(dt);
            foreach (DataRow dr in dt.Rows)
            {
                // Every row is forced onto the form's Tar_Cod before insertion, whatever key it
                // held in the grid.
                dr["Prt_Tar_Cod"] = Form.DataSource.Rows[0]["Tar_Cod"];
       
                using (SqlCommand cmdInsert = new SqlCommand(sql))
                {
                    cmdInsert.Connection = connection;
                    cmdInsert.Transaction = transaction;

                    // Parameters are added with the same column filter used to build the
                    // statement, so names in the SQL and in the command match.
                    foreach (DataColumn c in dt.Columns)
                    {
                        if (!c.ColumnName.ToUpper().StartsWith("_"))
                        {
                            if (c.ColumnName.ToUpper() != "RECORDSTATE" && c.ColumnName.ToUpper() != "TIMESTAMP")
                            {
                                cmdInsert.Parameters.AddWithValue("@" + c.ColumnName, dr[c]);

                            }
                        }
                    }
                    if (!Api.SqlExec(cmdInsert)) return false;
                }
            }

            return true;
        }





        #region IFiltrable

        /// <summary>
        /// pour filtres de recherche
        /// </summary>
        public override bool Filtrable
        {
            // Always reports that the grid can act as a search form.
            get { return true; }
        }

        /// <summary>
        /// Turns the grid into an empty, editable search form, filling it first if it was never
        /// loaded; if loading still leaves no data source nothing else is done.
        /// </summary>
        public override void FilterPrepare()
        {
            if (this._grid.DataSource == null) this.FillWithData();
            if (this._grid.DataSource == null) return;

            DataTable dt = (DataTable)this._grid.DataSource;



            // on vide la table
            if (dt.Rows.Count > 0)
                dt.Clear();
            // enlevons les datatable.changes car des rows peuvent être en modif et y avoir des soucis en requete 

            dt.AcceptChanges();





            // The grid becomes editable even if it was read-only; Filter restores ReadOnlyOri.
            this._grid.ReadOnly = false;
            foreach (DataGridViewColumn col in this._grid.Columns)
            {
                // Only the supplier reference and columns whose bound data column is itself
                // read-only stay locked.
                col.ReadOnly = (col.Name == "Prt_Art_Cli" || (!string.IsNullOrEmpty(col.DataPropertyName) &&  dt.Columns.Contains(col.DataPropertyName) && dt.Columns[col.DataPropertyName].ReadOnly)) ;
            }
        }

        /// <summary>
        /// Builds a where clause from the criteria typed in the rows, or "" when there are none or
        /// the grid was never bound.
        /// </summary>
        public override string Filter()
        {
            if (this._grid.DataSource == null) return "";

            // retablissement du readonly d'origine de la grille
            this._grid.ReadOnly = ReadOnlyOri;


            string filter = "";
            DataTable dt = (DataTable)this._grid.DataSource;
            foreach (DataRow dr in dt.Rows)
            {
                /// il faut inclure les parentheses dans les or et les and, sinon, on a des effets pervers qui imbriquent les criteres dans l'autre.
                StringBuilder r = new StringBuilder();
                foreach (DataColumn c in dt.Columns)
                {
                    string columnToUpper = c.ColumnName.ToUpper();
                    // Read-only data columns and columns starting with "_" are skipped; the switch
                    // also skips RECORDSTATE, RP_OBJ_COD and TIMESTAMP.
                    if (!c.ReadOnly && !columnToUpper.StartsWith("_"))
                        switch (columnToUpper)
                        {
                            case "RECORDSTATE":
                            case "RP_OBJ_COD":
                            case "TIMESTAMP":
                            case "_HISTO":
                                break;
                            default:
                                r.Append(UserDefined.BuildFilterClause(dr, c, columnToUpper == "_TUPLE_T_OBJ_COD")); break;
                        }
                }
                if (r.Length > 0)
                {
                    // Drops the first five characters of the row's combined clauses before they
                    // are wrapped in parentheses.
                    r.Remove(0, 5);
                    // Rows are joined with And; two criteria rows a and b give " (a) And  (b)".
                    filter = filter + (filter == "" ? "" : " And ") + " (" + r + ")";
                }
            }
            // The criteria are tested against TarPrest rows whose Prt_Tar_Cod equals the outer
            // query's TAR_COD, so a tariff matches when at least one of its rows meets them.
            if (filter != "") filter = " EXISTS (Select * from Tarprest where Prt_Tar_Cod = TAR_COD and " + filter + " )";
            return filter;
        }

        #endregion


        #region IMovableGridWithNewRecordSupport membres

       

        /// <summary>
        /// Moves the loaded rows to the id given to a newly created parent record; returns at once
        /// when the grid was never bound.
        /// </summary>
        public void NewRecordSupport(string newId)
        {
            if (this._grid.DataSource == null) return;

            DataTable dt = (DataTable)this._grid.DataSource;
            foreach (DataRow dr in dt.Rows)
            {
                dr["Prt_Tar_Cod"] = newId;
            }
            // Recording the new id keeps IsModified comparing against the parent's new key.
            this._lastIdFilled = newId;

            // New rows added through the buttons also receive the new tariff key.
            if (this.buttons != null) this.buttons.DicoForNewRow["Prt_Tar_Cod"] = newId;
        }

		#endregion

    }
}
