/*
 * Edits the price lines of one record in a grid on a SigForm, stored in the cliprix table and
 * keyed by clino. FillWithData runs one batch that returns the price lines, a prefix list and a
 * cdev list. It then builds the grid's columns and the button panel, and on the first fill it
 * hooks the edit handlers. While the user edits, the CellValueChanged and CellValidated handlers
 * keep some fields exclusive: reference against prefix, and price/discount against currency. They
 * share the _CellPuvChanging flag. Write replaces every stored line for the record inside the
 * caller's transaction. FilterPrepare and Filter reuse the same grid as a query-by-example form.
 */
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using Dialogs2;
using MercatorApi;
using MercatorController;
using RennoRio.GridPro;
using RennoRio.ICustomizers;
using RennoRio.MovableControls;
using RennoRio.MovableControls.Interfaces;
using RennoRio.MovableControls.Tools;
using RennoRio.Sig;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Text;
using System.Windows.Forms;



namespace RennoRio.Forms.Sig.SigGrids
{
    [ToolboxItem(false)]
    public class TarCli : MovableGrid, IMovableGridWithNewRecordSupport, IMovableControlReadOnlyReadOnlyOri
    {
        #region Events & CallBacks ------------------------------------------------------------------------------
        /// <summary>
        /// Set by dataGridView_CellValueChanged when clipref changes, then read and reset by
        /// dataGridView_CellValidated. The article lookup therefore runs only after the reference
        /// was actually edited, not each time the user leaves the cell.
        /// </summary>
        bool _CellPuvChanging = false; 


        /// <summary>
        /// Keeps dependent cells consistent once a cell passes validation. For the same edit,
        /// CellValueChanged has already run, so _CellPuvChanging is set by the time a changed
        /// clipref arrives here.
        /// </summary>
        private void dataGridView_CellValidated(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex > -1)
            {
                if (e.RowIndex > -1)
                {
                    if (((DataGridView)_grid).Columns[e.ColumnIndex].Name == "clipref" && _CellPuvChanging)
                    {
                        string reference = ((DataGridView)_grid).Rows[e.RowIndex].Cells["clipref"].Value.ToString().TrimEnd();

                        bool changeOK = true;

                        // An empty reference skips the lookup, and changeOK stays true, so both
                        // clipref and clidesign end up blank.
                        if (reference != "")
                        {
                            SigBase fr = _SigsStatic.SigByModule(_SigEnum.STOCK);

                            DataRow dr = fr.Search(reference, "");

                            // TrtNewArticle returns true only when the stock search found a row,
                            // so changeOK becomes false and the filled cells are kept. If the
                            // typed reference matches nothing, the null row makes changeOK true
                            // and the reference is wiped.
                            changeOK = !TrtNewArticle(dr, e.RowIndex);

                        }

                        if (changeOK)
                        {
                            ((DataGridView)_grid).Rows[e.RowIndex].Cells["clipref"].Value = "";
                            ((DataGridView)_grid).Rows[e.RowIndex].Cells["clidesign"].Value = "";
                        }
                        ((DataGridView)_grid).InvalidateCell(((DataGridView)_grid).Rows[e.RowIndex].Cells["Column1"]);



                        _CellPuvChanging = false;
                    }
                    else if (((DataGridView)_grid).Columns[e.ColumnIndex].Name == "cliprv")
                    {
                        // Choosing a non-empty prefix clears the reference and description, so a
                        // line holds either a reference or a prefix.
                        if (((DataGridView)_grid).Rows[e.RowIndex].Cells["cliprv"].Value.ToString().Trim() != "")
                        {
                            ((DataGridView)_grid).Rows[e.RowIndex].Cells["clipref"].Value = "";
                            ((DataGridView)_grid).Rows[e.RowIndex].Cells["clidesign"].Value = "";
                        }
                    }
                    else if (((DataGridView)_grid).Columns[e.ColumnIndex].Name == "clipu" || ((DataGridView)_grid).Columns[e.ColumnIndex].Name.StartsWith("cliremise"))
                    {
                        string modi = ((DataGridView)_grid).Columns[e.ColumnIndex].Name;
                        // Any nonzero unit price or discount resets the currency to 0. A zero
                        // value leaves the currency as it is.
                        if (Convert.ToDouble(((DataGridView)_grid).Rows[e.RowIndex].Cells[modi].Value) != 0)
                        {
                            ((DataGridView)_grid).Rows[e.RowIndex].Cells["clicdev"].Value = 0;
                        }
                    }
                    else if (((DataGridView)_grid).Columns[e.ColumnIndex].Name == "clicdev")
                    {
                        // The reverse rule: a nonzero currency zeroes the price and every discount
                        // column. cliremise1 to cliremise3 are checked with Contains first,
                        // because FillWithData only adds discount columns that the result set
                        // returns.
                        if (Convert.ToInt16(((DataGridView)_grid).Rows[e.RowIndex].Cells["clicdev"].Value) != 0)
                        {
                            ((DataGridView)_grid).Rows[e.RowIndex].Cells["clipu"].Value = 0;
                            ((DataGridView)_grid).Rows[e.RowIndex].Cells["cliremise"].Value = 0;
                            if (((DataGridView)_grid).Columns.Contains("cliremise1")) ((DataGridView)_grid).Rows[e.RowIndex].Cells["cliremise1"].Value = 0;
                            if (((DataGridView)_grid).Columns.Contains("cliremise2")) ((DataGridView)_grid).Rows[e.RowIndex].Cells["cliremise2"].Value = 0;
                            if (((DataGridView)_grid).Columns.Contains("cliremise3")) ((DataGridView)_grid).Rows[e.RowIndex].Cells["cliremise3"].Value = 0;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Copies a stock article row into grid row ndx and returns whether dr was non-null. It is
        /// called after a typed reference (CellValidated) and after a picker search
        /// (buttonRef_ButtonClick). A null row changes nothing.
        /// </summary>
        bool TrtNewArticle(DataRow dr, int ndx)
        {
            if (dr != null)
            {
                ((DataGridView)_grid).Rows[ndx].Cells["clipref"].Value = dr[Style.keyFieldName];

                // When the article row has a non-empty arcodebarre and a non-empty ardesi, the
                // description comes from xDesign on the article key. Otherwise it comes from the
                // row's own clidesign column.
                if (dr.Table.Columns.Contains("arcodebarre") && dr["arcodebarre"].ToString() != "" && dr.Table.Columns.Contains("ardesi") && dr["ardesi"].ToString() != "")
                {
                    ((DataGridView)_grid).Rows[ndx].Cells["clidesign"].Value = MercatorController.xFunctions.xDesign(dr[Style.keyFieldName].ToString());
                }
                else
                {
                    ((DataGridView)_grid).Rows[ndx].Cells["clidesign"].Value = dr["clidesign"];
                }

                ((DataGridView)_grid).Rows[ndx].Cells["cliprv"].Value = "";



                // Prices are filled in only when the currency is 0. With a currency set, the
                // existing price and discounts stay untouched.
                if (Convert.ToInt32(((DataGridView)_grid).Rows[ndx].Cells["clicdev"].Value) == 0)
                {
                    MercatorController.xFunctions.xPvRet xPv = MercatorController.xFunctions.xPv(dr, 0, 1);
                    if (xPv != null)
                    {
                        ((DataGridView)_grid).Rows[ndx].Cells["clipu"].Value = Convert.ToInt32(((SigForm)Form).DataSource.Rows[0]["cltl"]) != 6 ? xPv.PrixHt : xPv.PrixTi;

                        ((DataGridView)_grid).Rows[ndx].Cells["cliremise"].Value = xPv.Remise;

                        // cliremise1 receives the same discount as cliremise, while cliremise2 and
                        // cliremise3 are reset to 0, each only if the column exists.
                        if (((DataGridView)_grid).Columns.Contains("cliremise1"))
                            ((DataGridView)_grid).Rows[ndx].Cells["cliremise1"].Value = xPv.Remise;
                        if (((DataGridView)_grid).Columns.Contains("cliremise2"))
                            ((DataGridView)_grid).Rows[ndx].Cells["cliremise2"].Value = 0;
                        if (((DataGridView)_grid).Columns.Contains("cliremise3"))
                            ((DataGridView)_grid).Rows[ndx].Cells["cliremise3"].Value = 0;
                    }

                }
                return true;

            }

            return false;
        }

        
        /// <summary>
        /// Only raises the flag; the lookup itself waits for CellValidated.
        /// </summary>
        private void dataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex > -1)
            {
                if (e.RowIndex > -1)
                {
                    if (((DataGridView)_grid).Columns[e.ColumnIndex].Name == "clipref")
                    {
                        _CellPuvChanging = true;
                    }
                }
            }
        }
        

        /// <summary>
        /// The button column has a single Image property, so it is rewritten before each cell
        /// paints. Empty reference and prefix show zoom; a reference without a prefix shows _catch;
        /// any other case shows imprimevide. These three states match the actions in
        /// buttonRef_ButtonClick.
        /// </summary>
        private void dgv_BeforeCellPaint(object sender, BeforeCellPaintEventArgs e)
        {
            if (sender is DataGridViewButtonXColumn)
            {
                var b = sender as DataGridViewButtonXColumn;

                if (b.Name == "Column1")
                {
                    if (((DataGridView)_grid).Rows[e.RowIndex].Cells["clipref"].Value.ToString().Trim() == "")
                    {
                        if (((DataGridView)_grid).Rows[e.RowIndex].Cells["cliprv"].Value.ToString().Trim() == "")
                        {
                            b.Image = Resources2.zoom;
                            return;
                        }
                    }

                    if (((DataGridView)_grid).Rows[e.RowIndex].Cells["clipref"].Value.ToString().Trim() != "")
                    {
                        if (((DataGridView)_grid).Rows[e.RowIndex].Cells["cliprv"].Value.ToString().Trim() == "")
                        {
                            b.Image = Resources2._catch;
                            return;
                        }
                    }
                    b.Image = Resources2.imprimevide;
                    return;
                }

            }
        }

        private void buttonRef_ButtonClick(object sender, DataGridViewCellEventArgs ev)
        {
            if (ev.ColumnIndex > -1)
            {
                if (ev.RowIndex > -1)
                {
                    if (((DataGridView)_grid).Columns[ev.ColumnIndex].Name == "Column1")
                    {

                        // Both columns must exist, because every branch below reads them by name.
                        if (((DataGridView)_grid).Columns.Contains("clipref") && ((DataGridView)_grid).Columns.Contains("cliprv"))
                        {
                            SigBase fr = _SigsStatic.SigByModule(_SigEnum.STOCK);

                            if (((DataGridView)_grid).Rows[ev.RowIndex].Cells["clipref"].Value.ToString().Trim() == "")
                            {
                                if (((DataGridView)_grid).Rows[ev.RowIndex].Cells["cliprv"].Value.ToString().Trim() == "")
                                {
                                    // A read-only grid blocks picking a new article, but the view
                                    // branch below stays available.
                                    if (((DataGridView)_grid).ReadOnly == true) return;
                                    // Search2 with an empty string returns a row or null. A null
                                    // leaves the row unchanged, because TrtNewArticle ignores it.
                                    bool changeOK = TrtNewArticle(fr.Search2(""), ev.RowIndex);
                                    return;
                                }
                            }

                            if (((DataGridView)_grid).Rows[ev.RowIndex].Cells["clipref"].Value.ToString().Trim() != "")
                            {
                                if (((DataGridView)_grid).Rows[ev.RowIndex].Cells["cliprv"].Value.ToString().Trim() == "")
                                {
                                    // With a reference and no prefix, the click opens the article
                                    // in the stock module. When a prefix is set, the click does
                                    // nothing.
                                    fr.Show(((DataGridView)_grid).Rows[ev.RowIndex].Cells["clipref"].Value.ToString().Trim());
                                }
                            }
                        }
                    }
                };
            }
        }

        
    #endregion Events & CallBacks

#region Overrides ----------------------------------------------------------------------------------------
public TarCli() : base()
{
    
}

/// <summary>
/// True only when the site name is not "GCA", the current user's "puv" flag is true, and the
/// application kind is not MCPTA.
/// </summary>
internal static bool IsEditAllowed(SigBase f)
{
    return (Globals.NomSiteValue != "GCA" && Convert.ToBoolean(Globals.CurrentUser["puv"]) == true && Globals.ApplicationKind != MercatorAppl.MCPTA) ;
}

        /// <summary>
        /// Loads the price lines, builds the columns in display order, adds the generic columns,
        /// then creates the button panel once. Because it can run again (for example from
        /// FilterPrepare), event hookups are guarded by the first-fill check.
        /// </summary>
        public override void FillWithData()
        {
            DataTable ctable = PreFillWithData();

            SigForm f = (SigForm)Form;
        
            // cdevlib is built as clicdev, a '|' and a label: cdevlib when Globals.Langue is 2 or
            // more, cdevGB otherwise. The clihno key is padded to 10 characters before comparison.
            // The cast type depends on the SQL version: with SqlMajorVersion 8, prefno becomes
            // nvarchar(4000) and cdevno varchar(8000); from 9 on, both are nvarchar(max).
            string sql = "SELECT clino, clipref, clidesign, cliprv, clipu, cliremise, clicdev, clifcmt1, clirang, Iif(" + Globals.Langue.ToString() +
                ">=2,clicdev+'|'+cdevlib,clicdev+'|'+cdevGB) AS cdevlib, isnull(cli_crem,0) as cli_crem From cliprix left outer join cdev on cdev.cdevno = cliprix.clicdev " +
                string.Format("where clino = '{0}' Order by clirang ", Api.UnquoteSql(f.DataSourceRow["clihno"].ToString().PadRight(10))) +
                string.Format("; SELECT CAST(prefno AS {0}) AS ValueMember, pref FROM prefix ; SELECT CAST(cdevno AS {1}) AS ValueMember, cdevlib FROM cdev ",
                    Globals.SqlMajorVersion >= 9 ? "nvarchar(max)" : "nvarchar(4000)",
                    Globals.SqlMajorVersion < 9 ? "varchar(8000)" : "nvarchar(max)") +
                "Order by cdevno";
            if (f.Sig.customizer != null)
            {
                // A customizer implementing IStringUpdater may rewrite the whole batch. It must
                // still return three result sets, or the fill stops below.
                if (f.Sig.customizer is IStringUpdater)
                {
                    sql = ((IStringUpdater)f.Sig.customizer).StringUpdate(sql);
                }
            }
            DataSet ds = Api.Zselect(Globals.RepData, sql, new List<MercatorSqlParam>(), true);

            // With fewer than three tables, the method returns before binding anything, leaving
            // the grid as it was.
            if (ds == null || ds.Tables.Count < 3)
            {
                return;
            }

            Api.TrimEndDataSet(ds);

            // Read before DataSource is assigned, so the handlers below attach only on the first
            // fill and are not doubled on refills.
            bool firstime = _grid.DataSource == null;
            if (firstime)
            {
                ((DataGridView)_grid).DataError += new DataGridViewDataErrorEventHandler(OnDataError);
            }

            _grid.BlockCtrlArrows = true;
            _grid.AllowRupture = false;
            ((DataGridView)_grid).AutoGenerateColumns = false;

            // AutoGenerateColumns was turned off first, so binding shows only the columns added
            // explicitly below.
            _grid.DataSource = ds.Tables[0];
            ((DataGridView)_grid).ReadOnly = ReadOnly;

            #region REF COLUMN
            // ref column ----------------------------------
            var caw = new DataGridViewUpperCaseTextBoxColumn();
            caw.Name = "clipref";
            caw.HeaderText = _Divers.Iif_langue(Globals.Langue, "Référence", "Reference", "Reference");
            caw.Width = 90;
            caw.DataPropertyName = "clipref";
            int ndx = _grid.Columns.Add(caw);
            #endregion
            #region RELOAD COLUMN
            var isqf = new DataGridViewHidableButtonXColumn();
            isqf.Name = "Column1";
            isqf.HeaderText = "";

                // Only a starting value; dgv_BeforeCellPaint replaces it for each row.
                isqf.Image = Resources2._catch;        
            isqf.Width = 34;
            
            // Removing before adding keeps a single subscription to the paint handler.
            isqf.BeforeCellPaint -= new EventHandler<BeforeCellPaintEventArgs>(this.dgv_BeforeCellPaint);
            isqf.BeforeCellPaint += new EventHandler<BeforeCellPaintEventArgs>(this.dgv_BeforeCellPaint);
            int ndx2 = _grid.Columns.Add(isqf);
            #endregion            

            #region PREF COLUMN
            var cayii22 = new DataGridViewComboBoxExColumn();
            cayii22.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cayii22.Name = "cliprv";
            cayii22.HeaderText = _Divers.Iif_langue(Globals.Langue, "Prefix Ref", "Ref Prefix", "Prefix Ref");
            cayii22.DataPropertyName = "cliprv";
            // The combo gets its own copy of the prefix table, independent of the DataSet.
            cayii22.DataSource = ds.Tables[1].Copy();
            cayii22.DisplayMember = "pref";
            cayii22.ValueMember = "ValueMember";
            cayii22.Width = 200;
            int ndy = _grid.Columns.Add(cayii22);
            #endregion
            
            #region PU COLUMN
            var puColumn = new DataGridViewDoubleTextBoxColumn();
            puColumn.Name = "clipu";
            puColumn.HeaderText = _Divers.Iif_langue(Globals.Langue, "Prix U.", "Unit Price", "Stückpreis");
            puColumn.Width = 85;
            puColumn.DataPropertyName = "clipu";
            puColumn.Increment = 0;

            // The number of decimals comes from cdevdec of the form's currency. For example, odec
            // 2 gives "####0.##" and odec 0 gives "####0". When the lookup returns null, the
            // default format is kept.
            object odec = MercatorController.xFunctions.xLookUp("cdev", "cdevno", f.DataSourceRow["clicdev"].ToString(), "cdevdec");
            
            if (odec != null)
            {
                puColumn.DisplayFormat = "####0" + (Convert.ToInt32(odec) > 0 ? "." : "") + Api.Replicate("#", Convert.ToInt32(odec));
            }

            puColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            int ndx1 = _grid.Columns.Add(puColumn);
            #endregion

            #region REMISE COLUMNS

                // i = 1 maps to cliremise, and 2 to 4 map to cliremise2 to cliremise4. Each is
                // added only if the result set contains it, and each is limited to -100..100. The
                // base query returns only cliremise, so the others appear only when a customizer
                // selects them.
                for (int i = 1; i <= 4; i++)
                {
                    string col = i == 1 ? "" : i.ToString();
                    if (ds.Tables[0].Columns.Contains("cliremise" + col))
                    {
                        var r1Column = new DataGridViewDoubleTextBoxColumn();
                        r1Column.Name = "cliremise" + col;
                        r1Column.HeaderText = "Remise " + col;
                        r1Column.Width = 55;
                        r1Column.DataPropertyName = "cliremise" + col;

                        r1Column.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                        r1Column.DisplayFormat = "+0.00;-0.00";
                        r1Column.Increment = 0;
                        r1Column.MinValue = -100;
                        r1Column.MaxValue = 100;
                        int ndx8 = _grid.Columns.Add(r1Column);
                    }
                }
            #endregion REMISE COLUMNS

            #region CDEV COLUMN
            var dayii22 = new DataGridViewComboBoxExColumn();
            dayii22.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            dayii22.Name = "clicdev";
            dayii22.HeaderText = _Divers.Iif_langue(Globals.Langue, "Devise", "Currency", "Währung");
            dayii22.DataPropertyName = "clicdev";
            dayii22.DataSource = ds.Tables[2].Copy();
            dayii22.DisplayMember = "cdevlib";
            dayii22.ValueMember = "ValueMember";
            dayii22.Width = 120;
            int ndz = _grid.Columns.Add(dayii22);

            #endregion CDEV COLUMN

            #region DESIGN COLUMN + 

            // The description is read-only and grayed, because it is filled only by the article
            // lookup.
            int ndx3 = _grid.Columns.Add("clidesign", _Divers.Iif_langue(Globals.Langue, "Désignation", "Description", "Beschreibung"));
            _grid.Columns["clidesign"].Width = 120;
            _grid.Columns["clidesign"].DataPropertyName = "clidesign";
            _grid.Columns["clidesign"].ReadOnly = true;
            _grid.Columns["clidesign"].DefaultCellStyle.ForeColor = System.Drawing.Color.Gray;




            int ndx5 = _grid.Columns.Add("clifcmt1", _Divers.Iif_langue(Globals.Langue, "Descriptif 1", "Descriptive 1", "Beschreibung 1"));
				_grid.Columns["clifcmt1"].Width = 120;
            _grid.Columns["clifcmt1"].DataPropertyName = "clifcmt1";
  #endregion DESIGN COLUMN

            #region Generics Columns
            // Every result column not handled above gets a generic column from
            // UserDefined.CreateColumn. From the base query, this includes clirang, cdevlib and
            // cli_crem.
            foreach (DataColumn dc in ds.Tables[0].Columns)
            {
                string col = dc.ColumnName.ToString().ToLower();
                if (col == "clino")
                {
                    continue;
                }
                if (col == "clipref")
                {
                    continue;
                }
                if (col == "cliprv")
                {
                    continue;
                }
                if (col == "clipu")
                {
                    continue;
                }
                if (col == "cliremise")
                {
                    continue;
                }
                if (col == "cliremise1")
                {
                    continue;
                }
                if (col == "cliremise2")
                {
                    continue;
                }
                if (col == "cliremise3")
                {
                    continue;
                }
                if (col == "clifcmt1")
                {
                    continue;
                }
                if (col == "clidesign")
                {
                    continue;
                }
                if (col == "clicdev")
                {
                    continue;
                }
                if (col == "cliprix")
                {
                    continue;
                }
                UserDefined.CreateColumn(_grid, dc, "");
            }
            #endregion

            OnAfterColumnsCreated();

            // Marks the loaded rows unchanged, so that later edits are what GetIsModified detects.
            ds.Tables[0].AcceptChanges();

            // The panel is created once. Its dictionary pre-seeds clino of new rows with the
            // form's clihno. Insert is hidden, and the panel is disabled when the control is
            // ReadOnly.
            if (buttons == null)
            {
                var dico = new Dictionary<string, object>();
                dico.Add("clino", f.DataSourceRow["clihno"]);
                buttons = new GridButtons((SigForm)Form, this, "cliprix", dico);
                buttons.Dock = System.Windows.Forms.DockStyle.Bottom;
                buttons.HideInsert();
                buttons.Enabled = !ReadOnly;
                Controls.Add(buttons);

                OnAssociatedPanelCreated(buttons);

                // Routes the grid's add/delete shortcuts to the panel. Delete-all reuses the
                // single-delete handler.
                _grid.ButtonAddClickHandler = buttons.buttonXAdd_Click;
                _grid.ButtonDeleteClickHandler = buttons.buttonXDelete_Click;
                _grid.ButtonDeleteAllClickHandler = buttons.buttonXDelete_Click;
            }

            // Les evenements spécifiques pour le controle de saisie CLik&Play
            if (firstime)
            {
                // CellSuperClick routes clicks to buttonRef_ButtonClick.
                _grid.PrefUserName = "TarCli";
                _grid.CellSuperClick += new CellSuperClickHandler(buttonRef_ButtonClick);
                ((DataGridView)_grid).CellValidated += new DataGridViewCellEventHandler(dataGridView_CellValidated);
                ((DataGridView)_grid).CellValueChanged += new DataGridViewCellEventHandler(dataGridView_CellValueChanged);
            }
        }

        

       
    /// <summary>
    /// Because a handler is attached, DataGridView does not show its default error dialog for bad
    /// cell values.
    /// </summary>
    private void OnDataError(object sender, DataGridViewDataErrorEventArgs e)
    {

    }
  
    /// <summary>
    /// False when the grid was filled for a different record than the form now shows, or when no
    /// panel exists. The id column name is the first letter of Smodule plus "no"; for example, an
    /// Smodule starting with "c" reads "cno".
    /// </summary>
    public override bool IsModified
    {
        get
        {
            if ((_lastIdFilled == null) || (_lastIdFilled != Form.DataSource.Rows[0][Form.Smodule.Substring(0, 1) + "no"].ToString()))
            {
                return false;
            }
            if (buttons == null)
            {
                return false;
            }

            return GetIsModified();
        }
    }

    /// <summary>
    /// Replaces every stored line for the record: one DELETE, then one INSERT per remaining row,
    /// all on the caller's connection and transaction. It returns true without touching the
    /// database when nothing changed. A failed command returns false at once, and later rows are
    /// not written.
    /// </summary>
    public override bool Write(SqlConnection connection, SqlTransaction transaction)
    {
        if (!IsModified)
        {
            return true;
        }

        DataTable dt = (DataTable)_grid.DataSource;

        // Delete from DB

        using (SqlCommand command = new SqlCommand("DELETE FROM cliprix WHERE clino = @ID"))
        {
            command.Connection = connection;
            command.Transaction = transaction;
            command.Parameters.AddWithValue("@ID", Form.DataSource.Rows[0][Form.Smodule.Substring(0, 1) + "no"]);
            if (!Api.SqlExec(command))
            {
                return false;
            }
        }

        // Create dynamic insert query

        string cols = "";
        // Builds the column list, skipping read-only columns, columns starting with CGA_, CLIMDAT
        // and CLIMUTI. For columns clino, clipref and cliprv, cols becomes " @clino, @clipref,
        // @cliprv" after the leading comma is cut. The INSERT then lists the same names without
        // '@'.
        foreach (DataColumn col in dt.Columns)
        {
            if (col.ReadOnly == true) continue;
            if (col.ColumnName.ToUpper().StartsWith("CGA_")) continue;
            if (col.ColumnName.ToUpper() == "CLIMDAT") continue;
            if (col.ColumnName.ToUpper() == "CLIMUTI") continue;
            cols += ", @" + col.ColumnName;
        }
        cols = cols.Substring(1, cols.Length - 1);

        string queryD = "INSERT INTO cliprix (" + cols.Replace("@", "") + ") VALUES (";

        string queryF = queryD + cols + ")";

        string query = queryF;

        // Dirty hack for not dealing with sqlDbType (date, decimal, etc.)
        Api.DataTableForSql(dt);

        foreach (DataRow r in dt.Rows)
        {

                // Rows deleted in the grid are skipped; their stored copies were already removed
                // by the DELETE.
                if (r.RowState == DataRowState.Deleted) continue;

                // Each row is stamped with the form's clihno before insertion, so rows added under
                // an older id are saved under the current one.
                r["clino"] = Form.DataSource.Rows[0]["clihno"];

                using (SqlCommand command = new SqlCommand(query))
                {
                    command.Connection = connection;
                    command.Transaction = transaction;

                    // Parameters are supplied for every column except the three skipped names, so
                    // each name in the INSERT has a value.
                    foreach (DataColumn col in dt.Columns)
                    {
                        if (col.ColumnName.ToUpper().StartsWith("CGA_")) continue;
                        if (col.ColumnName.ToUpper() == "CLIMDAT") continue;
                        if (col.ColumnName.ToUpper() == "CLIMUTI") continue;
                        command.Parameters.AddWithValue("@" + col.ColumnName, r[col]);

                    }

                    if (!Api.SqlExec(command))
                    {
                        return false;
                    }
                }
        }


        return true;
    }
    #endregion

 

    #region IMovableGrid methods
    public override bool Filtrable
    {
        get
        {
            return true;
        }
    }

    /// <summary>
    /// Fills the grid if needed, then empties it to act as a blank criteria form. clidesign stays
    /// read-only, unbound columns such as the button are editable, and bound columns follow their
    /// DataColumn's ReadOnly setting.
    /// </summary>
    public override void FilterPrepare()
    {
        if (_grid.DataSource == null)
        {
            // Not filled yet
            FillWithData();
        }

        if (_grid.DataSource == null)
        {
            return;
        }

        DataTable dt = (DataTable)_grid.DataSource;

        if (dt.Rows.Count > 0)
        {
            dt.Clear();
            
        }
        dt.AcceptChanges();

        ((DataGridView)_grid).ReadOnly = false;

        foreach (DataGridViewColumn c in ((DataGridView)_grid).Columns)
        {
            c.ReadOnly = (c.Name == "clidesign") ? true : string.IsNullOrEmpty(c.DataPropertyName) ? false : dt.Columns.Contains(c.DataPropertyName) ? dt.Columns[c.DataPropertyName].ReadOnly : false;
        }

    }

    /// <summary>
    /// Restores the original read-only state and turns each criteria row into one clause. Columns
    /// starting with CGA_, and CLIMDAT, CLITFEU, CLIMUTI and CLI_CREM, are ignored. CLIPREF gets
    /// its own handling flag.
    /// </summary>
    public override string Filter()
    {
        if (_grid.DataSource == null)
        {
            // Not filled yet
            return "";
        }

        ((DataGridView)_grid).ReadOnly = ReadOnlyOri;

        string filterCondition = "";

        DataTable dt = (DataTable)_grid.DataSource;
    
        foreach (DataRow r in dt.Rows)
        {

            // For every row, loop through columns to check for filtering val

            StringBuilder sb = new StringBuilder();

            foreach (DataColumn c in dt.Columns)
            {
                string col = c.ColumnName.ToUpper();
                if (col.StartsWith("CGA_")) continue;
                if (col == "CLIMDAT") continue;
                if (col == "CLITFEU") continue;
                if (col == "CLIMUTI") continue;
                if (col == "CLI_CREM") continue;
                {
                    sb.Append(UserDefined.BuildFilterClause(r, c, col == "CLIPREF"));
                }
            }
                
            if (sb.Length != 0)
            {
                // Removes the first five characters of each row's combined text before it is
                // wrapped in parentheses.
                sb.Remove(0, 5);

                // Rows are joined with OR. Two rows give " AND ((row1) OR (row2))", and no usable
                // rows give an empty string.
                filterCondition += (filterCondition == "" ? "" : " OR ") + "(" + sb.ToString() + ")";
            }
        }

        if (filterCondition != "")
        {
            filterCondition = " AND (" + filterCondition + ")";
        }

        return filterCondition;

    }

#endregion
   

    #region IMovableGridWithNewRecordSupport

    /// <summary>
    /// Runs once the record gets a new id. It rewrites clino on every row and updates
    /// _lastIdFilled, so IsModified compares against the new id. It also updates the panel
    /// dictionary, so rows added later carry the new id too.
    /// </summary>
    public void NewRecordSupport(string newId)
    {
        if (_grid.DataSource == null) { return; }

        DataTable dt = (DataTable)_grid.DataSource;

        foreach (DataRow r in dt.Rows)
        {
            r["clino"] = newId;
        }

        _lastIdFilled = newId;
    
        if (buttons != null)
        {
            buttons.DicoForNewRow["clino"] = newId;
        }
    }

    #endregion
}
}
