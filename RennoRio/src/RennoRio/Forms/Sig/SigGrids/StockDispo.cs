/*
 * Shows, for the record open in a SigForm, a grid of available stock per article and depot, and
 * builds search filters from that grid. FillWithData reads the form's TotalStk flag and passes it
 * to BuildGrid. BuildGrid assembles and runs a SELECT, binds the first result table and recreates
 * the columns, then hooks the cell events once. Write saves edited LienRef and QteSupp values back
 * to GrilleSDisponible. In search mode, FilterPrepare swaps the data for a single blank criteria
 * row that the user edits. Filter then turns that row, and the depot and operator combos that
 * FilterPrepare added, into a SQL condition string.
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
using MercatorController;
using RennoRio.Forms.Sig.SigClasses;
using RennoRio.GridPro;
using RennoRio.ICustomizers;
using RennoRio.MovableControls;
using RennoRio.MovableControls.Interfaces;
using RennoRio._BaseClasses;
using DevComponents.DotNetBar.Controls;

namespace RennoRio.Forms.Sig.SigGrids
{
    /// <summary>
    /// The attribute keeps this grid out of the Visual Studio toolbox; forms create it in code.
    /// </summary>
    [ToolboxItem(false)]
    public class StockDispo : MovableGrid, IRefreshContent, IMovableControlReadOnlyReadOnlyOri
    {
        /// <summary>
        /// Selects which SQL form Filter builds. It is true only after FilterPrepare has added the
        /// depot and operator combo columns. Filter may set it back to false when nothing but the
        /// numeric stock columns holds a criterion.
        /// </summary>
        private bool _resultIsFiltreActif;
        /// <summary>
        /// Depot list loaded from EmplacementDepot on the first FilterPrepare. It is kept for the
        /// grid's lifetime, so later searches run no new query for it.
        /// </summary>
        private DataTable _cmbEmplacementDt;
        /// <summary>
        /// Operator choices for the comparison combo, built once. Strings_ope looks up the selected
        /// ShortNumber (1 to 5) in this list to get the operator text placed in the SQL.
        /// </summary>
        private List<TorlevikComboItem> _cmbPEuroVente;

        public StockDispo()
        {
        }

        /// <summary>
        /// Refreshing and reloading both come through here. The TotalStk field of the form's
        /// current row chooses between the total-stock query and the plain per-depot query.
        /// </summary>
        public override void FillWithData()
        {
            var f = (SigForm)Form;
            BuildGrid(Convert.ToBoolean(f.DataSourceRow["TotalStk"]));
        }

        internal void BuildGrid(bool totStk)
        {
            // The PrRef of the first row returned here is padded to 10 characters and inserted
            // into the query text. Without a row, that indexing throws.
            DataTable dt = PreFillWithData();

            var f = (SigForm)Form;
            // The user's column layout is captured before the columns are rebuilt and is reapplied
            // after them by ApplyColumnLayout.
            String cols = _grid.BuildColumnLayoutString();

            String sel = "";
            {
                
                // With totStk, TotGrp is selected first. ArRef, Refart and the summed Counter are
                // always selected.
                sel = string.Format(@"SELECT "
                    + (totStk ? "TotGrp," : "")
                    + " ArRef,Refart,SUM(Counter) AS Counter{0},","");
                

                if (totStk)
                {
                    // The total-stock branch adds the price columns. The PuCMUP subquery is
                    // filtered by the user's purchaser only when the user has an AchRef and
                    // AchOption is not "1". Otherwise the stored SnapPuCMUP value is used.
                    sel += string.Format(StringTable.StringPool.GetString(1732277), MercatorApi.Api.UnquoteSql(dt.Rows[0]["PrRef"].ToString().PadRight(10)));

                    if (Globals.CurrentUser["AchRef"].ToString() != "" && Globals.Params["AchOption"] != "1")
                    {
                        sel = sel + " WHERE AchRef = " + MercatorApi.Api.UnquoteSql(Globals.CurrentUser["AchRef"].ToString()) + ") AS PuCMUP,";
                    }
                    else
                    {
                        sel = sel + "SnapPuCMUP AS PuCMUP,";
                    }

                    sel = string.Concat(sel,
                        StringTable.StringPool.GetString(1732410),
                        _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(136340), StringTable.StringPool.GetString(898075), StringTable.StringPool.GetString(136340)),
                        StringTable.StringPool.GetString(1732658),
                        Globals.ParamsMap.ContainsKey(StringTable.StringPool.GetString(1732890)) && Globals.ParamsMap[StringTable.StringPool.GetString(1732890)] == "1"
                            ? StringTable.StringPool.GetString(936102)
                            : StringTable.StringPool.GetString(1732911),
                        StringTable.StringPool.GetString(1732920));
                }
                else
                {
                    // Without total stock, QteStk is averaged per group, but a row whose Counter
                    // is 0 adds 0 to that average rather than its stored stock.
                    sel += "AVG(CASE WHEN Counter = 0 THEN 0 ELSE QteStk END) AS QteStk,";
                }

                // With the EDINA option, the query must return a second table. BuildGrid reads
                // ShowTDoc from it further down when choosing headers.
                if (Globals.OptionsValue.Contains("EDINA"))
                {
                    sel += string.Format(StringTable.StringPool.GetString(1733137), MercatorApi.Api.UnquoteSql(dt.Rows[0]["PrRef"].ToString().PadRight(10)));
                }

                sel += StringTable.StringPool.GetString(1733481);
            }

            // A customizer that implements IStringUpdater receives the finished SQL and may return
            // a changed statement. It runs just before execution.
            if (f.Sig.Customizer != null)
            {
                if (f.Sig.Customizer is IStringUpdater)
                {
                    sel = ((IStringUpdater)f.Sig.Customizer).StringUpdate(sel);
                }
            }



            DataSet ds = Api.Zselect(Globals.RepData, sel);
            // When the query fails or returns no table, the method returns early. The grid keeps
            // its previous source and columns, and the handlers are not attached.
            if (ds == null || ds.Tables.Count < 1)
                return;

       
            Api.TrimEndDataTable(ds.Tables[0], true);

            // A null DataSource here means this is the first build. The flag is true only then, so
            // the event handlers further down are attached once and not again on each refresh.
            bool colAllreadyExist = (_grid.DataSource == null);
            _grid.BlockCtrlArrows = true;
            // AutoGenerateColumns is off, so only the columns created below appear. Each one is
            // bound through its DataPropertyName.
            _grid.AutoGenerateColumns = false;
            _grid.DataSource = ds.Tables[0];
            _grid.ReadOnly = ReadOnly;

            // Cree les colonnes
            int colIdx = _grid.Columns.Add("Refart", _Divers.Iif_langue(Globals.Langue, "Code Article.", "Article Code.", "貨號："));
            // The Refart width comes from a global parameter parsed as an integer. A missing or
            // non-numeric value throws here.
            _grid.Columns["Refart"].Width = Int32.Parse(Globals.Params["DefaultLargCodeArticle"]);
            _grid.Columns["Refart"].DataPropertyName = "Refart";
            _grid.Columns["Refart"].ReadOnly = true;


            // These headers line up by index with colNames below, eight entries each. Index 0 is
            // Counter and index 7 is DateCourtVariant. Any change to one array needs the same
            // change to the other.
            String[] headerTexts = {
                                    _Divers.Iif_langue(Globals.Langue, "Code", "Short", "代碼"),   
                                     _Divers.Iif_langue(Globals.Langue, "Prix", "Price", "Prix")
                                    , _Divers.Iif_langue(Globals.Langue, "Dispo", "Stock", "庫存"), _Divers.Iif_langue(Globals.Langue, "Code/Date", "Short/Date", "代碼/日期")
                                     , _Divers.Iif_langue(Globals.Langue, "Commandé", "Ordered", "預訂")
                                     , _Divers.Iif_langue(Globals.Langue, "Temp. achat court", "Short Prch Time", "短斷期")
                                     , _Divers.Iif_langue(Globals.Langue, "Temp. achat long", "Long Prch Time", "長斷期")
                                     , _Divers.Iif_langue(Globals.Langue, "Date Max", "MaxDate", "最終日期")
                                };

            if (Globals.OptionsValue.Contains("EDINA"))
            {
                // When the second result table sets ShowTDoc, the headers for DelaiCA, DelaiCL and
                // nj (indexes 5 to 7) are replaced by document-type labels 1 to 3.
                if (Convert.ToBoolean(ds.Tables[1].Rows[0]["ShowTDoc"]))
                {
                    headerTexts[5] = xFunctions.xLibTypeDoc("TDOC", 1, Globals.Langue);
                    headerTexts[6] = xFunctions.xLibTypeDoc("TDOC", 2, Globals.Langue);
                    headerTexts[7] = xFunctions.xLibTypeDoc("TDOC", 3, Globals.Langue);
                }
            }
            String[] colNames = { "Counter", "Counterstk", "DateCourt"
                                      , "CmdeEncCli", "DelaiCA", "DelaiCL", "nj"
                                      , "DateCourtVariant"
                                };

            int i = 0;
            foreach (String colName in colNames)
            {
                // The stock columns are numeric, right-aligned and always read-only. Increment 0
                // is set on each one.
                var newcol = new GridPro.DataGridViewDoubleTextBoxColumn();
                newcol.Name = colName;
                newcol.HeaderText = headerTexts[i];
                newcol.Width = Int32.Parse(Globals.Params["DefaultLargColRepDisponible"]);
                newcol.DisplayFormat = Globals.PictQ;
                newcol.DataPropertyName = colName;
                newcol.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                newcol.ReadOnly = true;
                newcol.Increment = 0;
                colIdx = _grid.Columns.Add(newcol);
                i++;
            }

            // LienRef and QteSupp are the only columns that Write saves. Unlike the stock columns,
            // they follow the control's ReadOnly flag, so they are editable in edit mode.
            headerTexts = new String[] { "LienRef", "Qté supp." };
            colNames = new[] { "LienRef", "QteSupp" };

            i = 0;
            foreach (string colName in colNames)
            {
                var newcol = new GridPro.DataGridViewDoubleTextBoxColumn();
                newcol.Name = colName;
                newcol.HeaderText = headerTexts[i];
                newcol.Width = Int32.Parse(Globals.Params["DefaultLargColRepDisponible"]);
                newcol.DisplayFormat = Globals.PictQ;
                newcol.DataPropertyName = colName;
                newcol.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                newcol.ReadOnly = ReadOnly;
                newcol.Increment = 0;
                colIdx = _grid.Columns.Add(newcol);

                i++;
            }



            // ArRef is hidden but required. The cell handlers and Write use it to tell article
            // rows from rows with a blank ArRef.
            colIdx = _grid.Columns.Add("ArRef", "ArRef");
            _grid.Columns["ArRef"].DataPropertyName = "ArRef";
            _grid.Columns["ArRef"].Visible = false;

            _grid.ApplyColumnLayout(cols);

            // Subscribers are notified after every column exists and the saved layout has been
            // applied.
            OnAfterColumnsCreated();
           
            if (colAllreadyExist)
            {
              // PrefUserName and the three handlers are set only on the first build, so rebuilding
              // does not attach each handler twice.
              _grid.PrefUserName = "RepDispo";
                _grid.CellFormatting += new DataGridViewCellFormattingEventHandler(_grid_CellFormatting);
                _grid.CellEnter += new DataGridViewCellEventHandler(_grid_CellEnter);
                _grid.CellValidated += new DataGridViewCellEventHandler(_grid_CellValidated);
            }

            // Opening in search mode replaces the loaded rows with the criteria row prepared by
            // FilterPrepare.
            if (f.FormMode == SigFormMode.Search)
            {
                FilterPrepare();
            }

        }

        /// <summary>
        /// After a LienRef or QteSupp cell is validated, the first table row with a non-empty
        /// Refart receives the SUM of that column over all rows. For example, QteSupp values 2, 3
        /// and 5 put 10 in that row. Nothing happens when the grid has one row or fewer.
        /// </summary>
        void _grid_CellValidated(object sender, DataGridViewCellEventArgs e)
        {
            if(e.ColumnIndex > -1)
            {
                if (_grid.Columns[e.ColumnIndex].Name == "LienRef" || _grid.Columns[e.ColumnIndex].Name == "QteSupp")
                {
                    if (_grid.Rows[e.RowIndex].Cells["ArRef"].Value == DBNull.Value || _grid.Rows[e.RowIndex].Cells["ArRef"].Value.ToString() != "")
                    {
                        if (_grid.RowCount > 1)
                        {
                            var tCrosstab = (DataTable)_grid.DataSource;
                            var rows = tCrosstab.Select(_grid.Columns["Refart"].Name + "<>''");
                            // If no row has a non-empty Refart, there is nowhere to put the sum,
                            // so the method returns.
                            if (rows.Length == 0)
                                return;

                            rows[0][_grid.Columns[e.ColumnIndex].Name] = tCrosstab.Compute("SUM("
                                                                                        + _grid.Columns[e.ColumnIndex].Name + ")", "");
                        }
                    }
                }
            }
        }
        /// <summary>
        /// LienRef and QteSupp are switched per row by changing the whole column's ReadOnly each
        /// time a cell is entered. Rows whose ArRef is non-null but blank become read-only. Any
        /// other row restores the control's ReadOnly value.
        /// </summary>
        void _grid_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex > -1)
            {
                if (_grid.Columns[e.ColumnIndex].Name == "LienRef" || _grid.Columns[e.ColumnIndex].Name == "QteSupp")
                {
                    if (_grid.RowCount > 1)
                    {
                        if (_grid.Rows[e.RowIndex].Cells["ArRef"].Value != DBNull.Value)
                        {
                            if (_grid.Rows[e.RowIndex].Cells["ArRef"].Value.ToString().TrimEnd() == "")
                            {
                                // Returning here leaves the column locked until a cell in an
                                // article row is entered again.
                                _grid.Columns[e.ColumnIndex].ReadOnly = true;
                                return;
                            }
                        }
                    }
                    _grid.Columns[e.ColumnIndex].ReadOnly = ReadOnly;
                }
            }
        }

        /// <summary>
        /// Styles only the Refart cell, and only when the grid has more than one row and an ArRef
        /// column.
        /// </summary>
        private void _grid_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (_grid.RowCount > 1)
            {
                if (_grid.Columns.Contains("ArRef"))
                {
                    if (_grid.Columns[e.ColumnIndex].Name == "Refart")
                    {
                        if (_grid.Rows[e.RowIndex].Cells["ArRef"].Value != DBNull.Value)
                        {
                            // A row with a blank, non-null ArRef has its Refart text aligned to
                            // the right.
                            if (_grid.Rows[e.RowIndex].Cells["ArRef"].Value.ToString().TrimEnd() == "")
                            {
                                e.CellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                            }
                        }
                    }
                }
                
                if (_grid.Columns.Contains("ArRef"))
                {
                    if (_grid.Columns[e.ColumnIndex].Name == "Refart")
                    {
                        if (_grid.Rows[e.RowIndex].Cells["ArRef"].Value != DBNull.Value)
                        {
                            // The Refart of a row whose trimmed ArRef equals the ArBlocNote
                            // parameter is drawn in bold.
                            if (_grid.Rows[e.RowIndex].Cells["ArRef"].Value.ToString().TrimEnd() == Globals.Params["ArBlocNote"])
                            {
                                e.CellStyle.Font = new Font(e.CellStyle.Font, FontStyle.Bold);
                            }
                        }
                    }
                }
                
            }
        }

        #region IRefreshContent Members

        public void RefreshContent()
        {
            // A refresh reruns the whole query and rebuilds the columns through FillWithData.
            FillWithData();
        }

        #endregion

        #region MovableGrid

        public override bool IsModified
        {
            get
            {
                // The grid counts as unmodified when it was never filled or has no data source. It
                // also counts as unmodified when the last filled id differs from the current
                // record's PrRef. The PrRef column name is formed from the first letter of Smodule
                // plus "PrRef". Only a grid still showing the current record asks GetIsModified.
                if (_lastIdFilled == null || _lastIdFilled != Form.DataSource.Rows[0][Form.Smodule.Substring(0, 1) + "PrRef"].ToString() || _grid.DataSource == null)
                    return false;
                var tb = (DataTable)_grid.DataSource;
                return GetIsModified();
            }
        }

        public override bool Write(SqlConnection connection, SqlTransaction transaction)
        {
            // Nothing is written when IsModified is false, and the call still reports success.
            if (!IsModified)
                return true;

            // One parameterised UPDATE is reused per changed row. It matches on ArRef and on
            // _lastIdFilled as PrRef, and it sets only LienRef and QteSupp.
            String sql = @"UPDATE GrilleSDisponible
                                SET LienRef =@Lien1
                                    , QteSupp =@QteSuppLien1
                                WHERE ArRef = @ArRefLien1
                                    AND PrRef = @PrRef";
            var dt = (DataTable)_grid.DataSource;
            foreach (DataRow dr in dt.Rows)
            {
                // Rows with an empty ArRef are skipped. Only modified article rows reach the
                // UPDATE.
                if (dr["ArRef"].ToString() == "")
                    continue;

                if(dr.RowState == DataRowState.Modified)
                {
                    using (var command = new SqlCommand(sql))
                    {
                        command.Connection = connection;
                        command.Transaction = transaction;
                        command.Parameters.AddWithValue("@Lien1", dr["LienRef"]);
                        command.Parameters.AddWithValue("@QteSuppLien1", dr["QteSupp"]);
                        // ArRef and PrRef are sent as SQL char parameters, so they compare as
                        // fixed-length character values.
                        command.Parameters.AddWithValue("@ArRefLien1", dr["ArRef"]).SqlDbType = SqlDbType.Char;
                        command.Parameters.AddWithValue("@PrRef", _lastIdFilled).SqlDbType = SqlDbType.Char;

                        var cf = (SigForm)Form;
                        // A customizer that implements ISqlCommandUpdater can change the command,
                        // for example its text or parameters, before it runs.
                        if (cf.Sig.Customizer != null && cf.Sig.Customizer is ISqlCommandUpdater)
                        {
                            var i = (ISqlCommandUpdater)(cf.Sig.Customizer);
                            i.SqlCommandUpdate(command, cf);
                        }

                        // The first failed UPDATE stops the loop and returns false. Rows already
                        // updated stay in the caller's transaction, and the caller decides whether
                        // to commit.
                        if (!MercatorApi.Api.SqlExec(command))
                            return false;
                    }
                }
            }
            return true;
        }
        #endregion

        #region Filtrable

        /// <summary>
        /// The grid always offers itself as a search criterion.
        /// </summary>
        public override bool Filtrable
        {
            get
            { return true; }
        }

        /// <summary>
        /// Replaces the grid content with one criteria row for a search. The flag is reset first,
        /// so Filter uses the simple numeric form unless the combos below are added.
        /// </summary>
        public override void FilterPrepare()
        {
            _resultIsFiltreActif = false;
                
            // The grid is filled on demand. If it still has no source after that, there is nothing
            // to prepare.
            if (_grid.DataSource == null)
                FillWithData();
            
            if (_grid.DataSource == null)
                return;
            
            var tb = (DataTable)_grid.DataSource;
            if (tb.Rows.Count > 0)
                tb.Clear();
            
            // The criteria row starts from Api.DataRowResetContent with Refart set to the default
            // depot name. AcceptChanges marks it Unchanged, so Filter returns an empty string
            // until the user edits it.
            DataRow newrow = tb.NewRow();
            Api.DataRowResetContent(newrow);
            newrow["Refart"] = Globals.DepotDefaultName;
            
            tb.Rows.Add(newrow);
            tb.AcceptChanges();
            _grid.ReadOnly = false;
            
            foreach (DataGridViewColumn col in _grid.Columns)
            {
                // Every grid column becomes editable except a Refart column that is bound to a
                // read-only table column.
                if (col.Name != "Refart" || String.IsNullOrEmpty(col.DataPropertyName) || !tb.Columns.Contains(col.DataPropertyName) || !tb.Columns[col.DataPropertyName].ReadOnly)
                {
                    col.ReadOnly = false;
                }
            }

            // The depot and operator combos are added only for version 860 or later on a SQL
            // database. On other setups, the flag stays false.
            if (Globals.VersionNumber >= 860 && Globals.TypeDbValue == TypeDbEnum.SQL)
            {

                if (_cmbEmplacementDt == null)
                {
                    DataSet ds = Api.Zselect(Globals.RepDataValue, "SELECT * FROM EmplacementDepot");
                    if (ds != null)
                    {
                        _cmbEmplacementDt = ds.Tables[0];
                        Api.TrimEndDataTable(_cmbEmplacementDt);
                    }
                }
                if (_cmbEmplacementDt != null)
                {
                    // The depot combo has no DataPropertyName, so it is not bound to the table.
                    // Filter reads its cell value directly. It takes Refart's place and width, and
                    // Refart is hidden.
                    var conditionnements = new DataGridViewComboBoxExColumn();
                    conditionnements.Name = "ConditionnementVariantPlus";
                    conditionnements.HeaderText = _grid.Columns["Refart"].HeaderText;
                    conditionnements.Width = _grid.Columns["Refart"].Width;
                    conditionnements.DropDownStyle = ComboBoxStyle.DropDownList;
                    conditionnements.DisplayMember = "Refart";
                    conditionnements.ValueMember = "ArRef";
                    conditionnements.DataSource = _cmbEmplacementDt;
                    _grid.Columns.Insert(_grid.Columns["Refart"].Index, conditionnements);
                    _grid.Rows[0].Cells["ConditionnementVariantPlus"].Value = Globals.DepotDefault;
                    _grid.Columns["Refart"].Visible = false;

                    // With the depot combo present, Filter builds the subquery form that filters
                    // on the chosen depot.
                    _resultIsFiltreActif = true;

                    // The comparison operators are stored as text with ShortNumber codes 1 to 5.
                    // Strings_ope maps the selected code back to its text.
                    if (_cmbPEuroVente == null)
                    {
                        _cmbPEuroVente = new List<TorlevikComboItem>();
                        _cmbPEuroVente.Add(new TorlevikComboItem("=", (short)1));
                        _cmbPEuroVente.Add(new TorlevikComboItem(">", (short)2));
                        _cmbPEuroVente.Add(new TorlevikComboItem("<", (short)3));
                        _cmbPEuroVente.Add(new TorlevikComboItem("≥", (short)4));
                        _cmbPEuroVente.Add(new TorlevikComboItem("≤", (short)5));
                    }

                    var cmbPulv = new DataGridViewComboBoxExColumn();
                    cmbPulv.Name = "ConditionnementVariantMoins";
                    cmbPulv.HeaderText = "";
                    cmbPulv.Width = 45;
                    cmbPulv.DropDownStyle = ComboBoxStyle.DropDownList;
                    cmbPulv.DisplayMember = "Description";
                    cmbPulv.ValueMember = "ShortNumber";
                    cmbPulv.DataSource = _cmbPEuroVente;
                    cmbPulv.ToolTipText = _Divers.Iif_langue(Globals.Langue, "Opérateur de comparaison sélectionné dans la liste déroulante.\n" +
                        "Pour modifier la valeur de l'opérateur faire un double-clic gauche dans la liste déroulante puis faire dérouler la liste en cliquant sur la flèche.",
                        "Operator for comparison selected in the drop-down list.\n" +
                        "To change the value of the operator double left-click in the the drop-down and roll it by clicking the arrow key.",
                        "Opérateur de comparaison sélectionné dans la liste déroulante.\n" +
                        "Pour modifier la valeur de l'opérateur faire un double-clic gauche dans la liste déroulante puis faire dérouler la liste en cliquant sur la flèche.");
                    // The operator combo goes just before Counter when that column exists, and at
                    // the end of the grid otherwise.
                    if (_grid.Columns.Contains("Counter"))
                    {
                        _grid.Columns.Insert(_grid.Columns["Counter"].Index, cmbPulv);
                    }
                    else
                    {
                        _grid.Columns.Add(cmbPulv);
                    }


                    // The operator starts at code 4, which is "≥" in the list above.
                    _grid.Rows[0].Cells["ConditionnementVariantMoins"].Value = (short)4;
                }
            }
       }

        /// <summary>
        /// Returns the SQL condition for the criteria row. The result is empty when there is no
        /// data, no row, or a row the user has not edited since FilterPrepare.
        /// </summary>
        public override String Filter()
        {
            if (_grid.DataSource == null)
                return "";

            var tb = (DataTable)_grid.DataSource;
            if (tb.Rows.Count == 0)
                return "";

            if (tb.Rows[0].RowState == DataRowState.Unchanged)
                return "";

              // These ten columns are tested against zero in the simple form. They pair by index
              // with cViews, which supplies the expression written into the SQL for each one.
              String[] cForZero = new String[] { "Counter"
                                                    , "Counterstk"
                                                    , "DateCourt"
                                                    , "CmdeEncCli"
                                                    , "DelaiCA"
                                                    , "DelaiCL"
                                                    , "nj"
                                                    , "DateCourtVariant"
                                                    , "LienRef"
                                                    , "QteSupp"
                                                     };

              String[] cViews = new String[]{StringTable.StringPool.GetString(1734365),
                                                   StringTable.StringPool.GetString(861115),
                                                   StringTable.StringPool.GetString(1734396),
                                                   StringTable.StringPool.GetString(1734409),
                                                   StringTable.StringPool.GetString(1734422),
                                                   StringTable.StringPool.GetString(1734409),
                                                   StringTable.StringPool.GetString(1734422),
                                                   StringTable.StringPool.GetString(1734435),
                                                   StringTable.StringPool.GetString(1683445),
                                                   StringTable.StringPool.GetString(1683466)
                                                    };

            // The combo form is dropped when the default depot is selected and no visible bound
            // column outside cForZero holds a value. The simpler numeric filter then covers the
            // search.
            if (_resultIsFiltreActif == true)
            {
                bool ctrlVal = true;
                foreach (DataGridViewColumn col in _grid.Columns)
                {
                    if (col.Visible)
                    {
                        if (!String.IsNullOrEmpty(col.DataPropertyName))
                        {
                            if (tb.Columns.Contains(col.DataPropertyName))
                            {
                                if (!Api.StringArrayContains(cForZero, col.DataPropertyName.ToLower()))
                                {
                                    if (!Api.Empty(tb.Rows[0][col.DataPropertyName]))
                                    {
                                        ctrlVal = false;
                                        break;
                                    }

                                }
                            }
                        }
                    }
                }

                if (_grid.Rows[0].Cells["ConditionnementVariantPlus"].Value.ToString() == Globals.DepotDefault)
                {
                    if (ctrlVal)
                    {
                        _resultIsFiltreActif = false;
                    }
                }
            }

            // Simple form: each of the ten columns with a non-zero value adds "<expression>
            // <operator> <value> And ". For example, Counter 5 with code 4 gives the first cViews
            // expression, then "≥ 5 And ". Columns left at 0 add nothing.
            if (!_resultIsFiltreActif)
            {
                var sb = new StringBuilder();

                int idx = 0;
                foreach (string s in cForZero)
                {
                    double d = (Convert.ToDouble(tb.Rows[0][s]));
                    if (d != 0)
                    {
                        sb.AppendFormat(@"{0} {1} {2} And ", cViews[idx], Strings_ope(), d);
                    }
                    idx++;
                }

                return sb.ToString();
            }

            var s2 = new StringBuilder(@" ");

            // Combo form: articles are limited to the refart values found in GrilleSdisponible for
            // the PrRef chosen in the depot combo. The conditions below are added inside that
            // subquery.
            s2.AppendFormat(@" RefArt IN (SELECT refart From GrilleSdisponible WHERE prref = {0} And " + " ",
                MercatorApi.Api.UnquoteSql(_grid.Rows[0].Cells["ConditionnementVariantPlus"].Value.ToString()));

            foreach (DataGridViewColumn col in _grid.Columns)
            {
                if (col.Visible)
                {
                    if (!String.IsNullOrEmpty(col.DataPropertyName))
                    {
                        if (tb.Columns.Contains(col.DataPropertyName))
                        {
                            if (!Api.Empty(tb.Rows[0][col.DataPropertyName]))
                            {
                                String s = tb.Rows[0][col.DataPropertyName].ToString();

                                // A Boolean column, when set, requires the column to be non-null
                                // and greater than 0.
                                if (tb.Columns[col.DataPropertyName].DataType == typeof(Boolean))
                                {
                                    s2.AppendFormat(@"{0} not  null and {0} > 0 And ", col.DataPropertyName);
                                }
                                else if (tb.Columns[col.DataPropertyName].DataType == typeof(DateTime))
                                {
                                    s2.AppendFormat(@"{0} {1} And ", col.DataPropertyName,
                                        Api.DateTimeSqlString(Convert.ToDateTime(tb.Rows[0][col.DataPropertyName])));
                                }
                                else if (Api.TypeIsNumeric(tb.Columns[col.DataPropertyName].DataType))
                                {
                                    s2.AppendFormat(@"{0} {1} {2} And ", col.DataPropertyName,
                                         Strings_ope(), tb.Rows[0][col.DataPropertyName]);
                                }
                                else
                                {
                                    if (col is DataGridViewComboBoxExColumn)
                                    {
                                        if (Api.TypeIsNumeric(tb.Columns[col.DataPropertyName].DataType))
                                        {
                                            s2.AppendFormat(@"{0} {1} And ", col.DataPropertyName,
                                                  tb.Rows[0][col.DataPropertyName]);
                                            continue;
                                        }
                                    }

                                    // Text rules: a combo value matches anywhere in the column.
                                    // Text starting with ">" means greater or equal to the rest of
                                    // the text. "a...b" means between a and b. Any other text is a
                                    // prefix match.
                                    if (col is DataGridViewComboBoxExColumn)
                                    {
                                        s2.AppendFormat(@"{0} like '%{1}%' And ", col.DataPropertyName,
                                                Api.UnquoteSql(tb.Rows[0][col.DataPropertyName].ToString()));
                                    }
                                    else if (s.StartsWith(">"))
                                    {
                                        s2.AppendFormat(@"{0} >= {1} And ", col.DataPropertyName,
                                                        Api.UnquoteSql(s.Substring(1)));
                                    }
                                    else if (s.Contains("..."))
                                    {
                                        // The range is split around the first "...". For "A...M",
                                        // the index is 1, s1 is "A", and s3 is the 1 character
                                        // after it, "M".
                                        String s1 = s.Substring(0, s.IndexOf("..."));
                                        String s3 = s.Substring(s.IndexOf("...") + 3, 
                                            s.Length - s.IndexOf("...") - 3);

                                        s2.AppendFormat(@"{0} between {1} And {2} And ", col.DataPropertyName,
                                                        Api.UnquoteSql(s1), Api.UnquoteSql(s3));
                                    }
                                    else
                                    {
                                        s2.AppendFormat(@"{0} like '{1}%' And ", col.DataPropertyName,
                                                        Api.UnquoteSql(s));
                                    }
                                }


                            }
                        }
                    }
                }
            }

            // "1 = 1" absorbs the trailing "And" of the last condition. The subquery is closed
            // with GROUP BY ArRef, and a fixed PrRef value is required on the outer query.
            s2.Append(@" 1 = 1 GROUP BY ArRef) AND PrRef = '9999999999' ");

            return s2.ToString();

        }

        /// <summary>
        /// Returns the operator text for the code selected in the operator combo, such as "&lt;"
        /// for code 3. "≥" is returned when the version is below 860, when the combo is absent, or
        /// when no item matches the code.
        /// </summary>
        private string Strings_ope()
        {
            if (Globals.VersionNumber >= 860)
            {
                if (_grid.Columns.Contains("ConditionnementVariantMoins"))
                {
                    var v = Convert.ToInt16(_grid.Rows[0].Cells["ConditionnementVariantMoins"].Value);
                    foreach (var item in _cmbPEuroVente)
                    {
                        if (item.ShortNumber == v)
                        {
                            return item.Description;
                        }
                    }
                }
            }
            else
            {
                return "≥";
            }
            return "≥";
        }
        #endregion
    }
}
