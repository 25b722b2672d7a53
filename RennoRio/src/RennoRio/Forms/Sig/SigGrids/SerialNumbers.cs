/*
 * Shows product rows whose npm matches the current form's npm and lets the user enter criteria
 * that become a SQL filter. FillWithData runs a two-statement query, binds the first result to the
 * read-only grid, adds the display columns and a hidden serial-number combo column fed by the
 * second result, and creates a hidden button panel once. FilterPrepare empties the bound table and
 * makes the grid editable with the combo shown. Filter restores read-only display mode and turns
 * every entered row into an OR'd clause.
 */
using System;
using RennoRio.ICustomizers;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using RennoRio.GridPro;
using RennoRio.MovableControls;
using RennoRio.MovableControls.Tools;
using MercatorApi;
using System.Data.SqlClient;
using System.Data;
using RennoRio.Sig;

namespace RennoRio.Forms.Sig.SigGrids
{
    [ToolboxItem(false)]
    public class SerialNumbers : MovableGrid,IRefreshContent
    {
        /// <summary>
        /// Détermine si les numéros de série sont imposés
        /// </summary>
        /// <param name="sig"></param>
        /// <returns></returns>
        static internal bool IsSigEnabled(RennoRio.Sig.SigBase sig)
        {
            // True only when the site is not "SFG48", NumSeriesFlag is set and the NBSERIE
            // parameter is exactly "Y"; a missing key also gives false.
            if (Globals.NomSiteValue != "SFG48" && Globals.NumSeriesFlag)
            {
                if (Globals.ParamsMap.ContainsKey("NBSERIE"))
                    return Globals.ParamsMap["NBSERIE"] == "Y";
            }

            return false;
        }


        public SerialNumbers() : base() { }

        public override void FillWithData()
        {
            DataTable dt = PreFillWithData();
            SigForm f = Form as SigForm;
            string filter = _grid.GetColumnsFilter();

            // Both SELECTs run in one batch, giving two result tables. Each stored npm is
            // right-aligned to 30 characters, '_' and '-' become spaces, then all spaces are
            // removed, so "AB-12_3" is compared as "AB123". The ISSUU condition and its {1}
            // argument apply only when the user's FILTRE_ART is not empty.
            string sql = string.Format(@"SELECT npm, design, typenp, designC, design1, design_moins 
	FROM op96..nomp
    LEFT JOIN srt96..produit ON Npm=npmprod 
	WHERE RIGHT(REPLICATE(' ',30)
		 +REPLACE(REPLACE(REPLACE(RIGHT(REPLICATE(' ',30)+ RTRIM(npm),30),'_',' ')
			,'-',' ') ,' ',''),30) LIKE {0} "+  (Globals.CurrentUser["FILTRE_ART"].ToString() != "" ? " AND op96.dbo.ISSUU(npmprod) = {1} " : "") + @"
        
    SELECT serialnumber,name,CONVERT(INT,1) as active
	FROM serialnumber 
	WHERE name = {0}", f.DataSourceRow["npm"].ToString().PadRight(10).UnquoteSql(), Globals.CurrentUser["FILTRE_ART"].ToString().UnquoteSql());

            // A customizer implementing IStringUpdater may rewrite the whole batch before it runs.
            if (f.Sig.customizer != null && f.Sig.customizer is IStringUpdater)
                sql = (f.Sig.customizer as IStringUpdater).StringUpdate(sql);

            DataSet ds = Api.Zselect(Globals.RepData, sql);

            // With fewer than two tables nothing is rebound and the grid keeps its previous state.
            if (ds == null || ds.Tables.Count < 2)
                return;

            Api.TrimEndDataTable(ds.Tables[0], true);

            // Read before DataSource is assigned, so it is true only on the first successful fill.
            bool BuildColumns = _grid.DataSource == null ;

            _grid.BlockCtrlArrows = true;
            _grid.AllowRupture = false;
            _grid.AutoGenerateColumns = false; // force personalized columns
            _grid.DataSource = ds.Tables[0];
            _grid.ReadOnly = true;

            int i = _grid.Columns.Add(
                    columnName: "design1",
                    headerText: _Divers.Iif_langue(Globals.Langue, "Désignation 1", "Omschrijving 1", "Length")
                );
            _grid.Columns["design1"].Width = 230;
            _grid.Columns["design1"].DataPropertyName = "design1";
            
            int j = _grid.Columns.Add(
                    columnName: "designC",
                    headerText: _Divers.Iif_langue(Globals.Langue, "Type", "Type", "Type")
                );
            _grid.Columns["designC"].Width = 150;
            _grid.Columns["designC"].DataPropertyName = "designC";

            // The combo column takes designC's header and width so it can stand in for it during
            // filter entry. Each item shows the serial number's name, and its value is the
            // constant 1 from the "active" column. Copy gives the column its own table, separate
            // from the DataSet.
            GridPro.DataGridViewComboBoxColumn comboBox = new GridPro.DataGridViewComboBoxColumn();
            comboBox.Name = "serialnumber";
            comboBox.HeaderText = _grid.Columns["designC"].HeaderText;
            comboBox.DataPropertyName = "serialnumber";
            comboBox.DataSource = (ds.Tables[1].Copy());
            comboBox.DisplayMember = "name";
            comboBox.ValueMember = "active";
            comboBox.Width = _grid.Columns["designC"].Width;
            comboBox.Visible = false;
            int _lastColumnType = _grid.Columns.Add(comboBox);
            
            _grid.SetColumnsTotalizeBehaviors(filter);

            OnAfterColumnsCreated();

            if (BuildColumns)
            {
                _grid.PrefUserName = "SerialNumbers";
            }

            
            // The panel is built once, with insert hidden, and is shown only between FilterPrepare
            // and Filter.
            if (buttons == null)
            {
                Dictionary<string, object> values = new Dictionary<string, object>();
                buttons = new GridButtons((SigForm)Form, this, "", values);
                buttons.Dock = DockStyle.Bottom;
                buttons.HideInsert();
                buttons.Visible = false;
                this.Controls.Add(buttons);
                OnAssociatedPanelCreated(buttons);
            }


        }


        public void RefreshContent()
        {
            FillWithData();
        }


        /// <summary>
        /// The grid never reports changes and Write stores nothing, so saving the form always
        /// succeeds for this part.
        /// </summary>
        public override bool IsModified
        {
            get { return false; }
        }


        public override bool Write(SqlConnection connection, SqlTransaction transaction)
        {
            return true;
        }

        public override bool Filtrable { get { return true; } }

        public override void FilterPrepare()
        {
            // FillWithData can return without binding, hence the second null check.
            if (_grid.DataSource == null)
                FillWithData();

            if (_grid.DataSource == null)
                return;

            DataTable dt = (_grid.DataSource as DataTable);

            // Clear plus AcceptChanges leaves an empty table with no pending row states, ready for
            // the user's criteria.
            if (dt.Rows.Count > 0)
                dt.Clear();
            dt.AcceptChanges();

            _grid.ReadOnly = false;

            // A column stays read-only only when it is bound to a DataColumn that is itself
            // read-only.
            foreach (DataGridViewColumn col in _grid.Columns)
                col.ReadOnly = !string.IsNullOrEmpty(col.DataPropertyName) && dt.Columns.Contains(col.DataPropertyName) && dt.Columns[col.DataPropertyName].ReadOnly;

            _grid.Columns["designC"].Visible = false;
            _grid.Columns["serialnumber"].Visible = true;

            this.buttons.Visible = true;
        }

        public override string Filter()
        {
            if (_grid.DataSource == null) return "";

            _grid.Columns["designC"].Visible = true;
            _grid.Columns["serialnumber"].Visible = false;
            _grid.ReadOnly = true;

            this.buttons.Visible = false;

            string filter = "";
            DataTable dt = (_grid.DataSource as DataTable);
            // Internal format columns and SUPPRIME are skipped. The first five characters of a
            // row's joined clauses are removed before it is wrapped in parentheses, and rows are
            // joined with OR, so two rows give "(a) OR (b)".
            foreach (DataRow dr in dt.Rows)
            {
                string t = "";
                foreach (DataColumn dc in dt.Columns)
                    if (!dc.ColumnName.ToUpper().StartsWith("FORMAT_INTERNE") && dc.ColumnName.ToUpper() != "SUPPRIME")
                        t += UserDefined.BuildFilterClause(dr, dc);

                if (t != "")
                {
                    t = t.Substring(5, t.Length - 5);
                    filter += (filter == "" ? "" : " OR ") + "(" + t + ")";
                }
            }


            // The fragment starts with the column list and has no SELECT keyword; with no criteria
            // an empty string is returned.
            if (filter != "")
                filter = " op96.dbo.nomen.npm FROM op96.dbo.nomen INNER JOIN srt96.dbo.produit ON op96.dbo.nomen.npm=srt96.dbo.produit.npmprod WHERE " + filter + " ";
            return filter;
        }
    }
}
