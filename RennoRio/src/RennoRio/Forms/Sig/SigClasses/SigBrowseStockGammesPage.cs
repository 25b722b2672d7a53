/*
 * Builds a browsing page of up to seven tab strips and a grid, then fills the grid with per-column
 * sums from Report joined to Intitule, one row per Intitule value. The columns come from the
 * Chapitre row of currentRow, and the current tab selections filter the query. Callers set mode
 * and currentRow before calling LoadTabsAndGrid, and any tab change re-runs FillWithData.
 * Activating a filled cell hands its identifier to the parent form and closes it with OK;
 * activating an empty cell can create a new item through addItem in one SQL transaction. In
 * Quantity mode, cells are editable, row totals are delegated to SigBrowseStockGammesPage3, and
 * each tab combination's result is cached in dicoTablesQ.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DevComponents.DotNetBar.Controls;
using RennoRio.GridPro;
using MercatorApi;
using System.Runtime.Versioning;

namespace RennoRio.Forms.Sig.SigClasses
{
    /// <summary>
    /// A UserControl to browse stocks, prices or quantities
    /// </summary>
    [ToolboxItem(false)]
    public class SigBrowseStockGammesPage : UserControl
    {
        /// <summary>
        /// Selects the query filter, the subclass this page is cast to, whether the grid is
        /// editable, and which grid events are wired.
        /// </summary>
        public enum SigBrowseStockGammesEnum { Stock, Price, Quantity };

        /// <summary>
        /// Slot k holds the tab strip built from table k of the tab DataSet. The loops over i =
        /// 3..9 map slot i-3 to database column cass_i, so at most seven tables can be loaded; an
        /// eighth would throw IndexOutOfRangeException.
        /// </summary>
        protected TabControl[] tabControls = new TabControl[7];
        internal DataGridViewXPro mainGrid;
        /// <summary>
        /// Quantity-mode cache from getTabsKey strings to bound DataSets. It is only created in
        /// that mode; other modes never read it because their key is always empty.
        /// </summary>
        protected Dictionary<string, DataSet> dicoTablesQ;

        /// <summary>
        /// Must expose "Chapitre.Idchapitre" and "Style.Idstyle" for FillWithData, and "Idstyle"
        /// and "Idchapitre" for addItem.
        /// </summary>
        internal DataRow currentRow;
        internal SigBrowseStockGammesEnum mode;

        /// <summary>
        /// While Checked is true, rows with no item in any hidden NoSubsegment column are hidden.
        /// Clicking flips this state.
        /// </summary>
        private ToolStripMenuItem _toolStripDispStocksOuQte;
        /// <summary>
        /// When true, activating an empty cell creates an item. In Quantity mode, when false, empty
        /// cells are also made read-only while painting.
        /// </summary>
        protected bool mayAddItems;
        /// <summary>
        /// When true, FillWithData returns at once, so tab changes do not re-query or rebind the
        /// grid.
        /// </summary>
        protected bool ignoreFillWithData;
        private IContainer components;
        /// <summary>
        /// Docked at the bottom by InitializeComponent, so it keeps a 48-pixel strip below the tabs
        /// and grid.
        /// </summary>
        protected Panel gamBottomPanel;

        /// <summary>
        /// The page must be hosted directly in a SigBrowseStockGammesForm; any other parent makes
        /// this cast throw. The form receives the chosen identifier.
        /// </summary>
        protected SigBrowseStockGammesForm sigBrowseStockGammesForm
        {
            get { return ((SigBrowseStockGammesForm)Parent); }
        }

        /// <summary>
        /// Builds one tab strip per table in dsTabCs, then the grid, then does the first fill. A
        /// null dsTabCs gives a grid with no tab filters.
        /// </summary>
        internal void LoadTabsAndGrid(DataSet dsTabCs)
        {
            // Starts at -1 so the first table lands in slot 0. After the loop it equals the last
            // slot used, which sets the grid's TabIndex.
            int i = -1;

            // The cache is recreated on each load, so results from an earlier load are never
            // reused.
            if (mode == SigBrowseStockGammesEnum.Quantity)
                dicoTablesQ = new Dictionary<string, DataSet>();

            if (dsTabCs != null)
            {
                // Each table row becomes one tab. Value is the caption, and Tag becomes the tab
                // Name that FillWithData, getTabsKey and addItem send to the database.
                foreach (DataTable dtTabC in dsTabCs.Tables)
                {
                    ++i;
                    tabControls[i] = new TabControl();
                    tabControls[i].Size = new System.Drawing.Size(200, 20);
                    tabControls[i].Dock = System.Windows.Forms.DockStyle.Top;
                    tabControls[i].Name = "tabControl" + i.ToString();
                    // The first strip gets TabIndex 6 and each later strip one less.
                    tabControls[i].TabIndex = 6 - i;

                    foreach (DataRow drLine in dtTabC.Rows)
                    {
                        TabPage tabPage = new TabPage(drLine["Value"].ToString());
                        tabPage.Name = drLine["Tag"].ToString();
                        tabPage.Padding = new System.Windows.Forms.Padding(3);
                        tabPage.UseVisualStyleBackColor = true;
                        tabControls[i].TabPages.Add(tabPage);
                    }
                    
                    // The handler is attached after the first tab is selected, so building the
                    // tabs cannot trigger FillWithData before mainGrid exists.
                    tabControls[i].SelectedIndex = 0;
                    tabControls[i].SelectedIndexChanged += new EventHandler(tabControl_SelectedIndexChanged);
                    Controls.Add(tabControls[i]);
                    // WinForms docks from the back of the z-order, so bringing each new strip to
                    // the front stacks the strips top-down in table order. The Fill-docked grid,
                    // brought to front last, takes the remaining space.
                    tabControls[i].BringToFront();
                    
                }
            }
            // The grid is built in code rather than the designer, so that it is added after the
            // tab strips.
            mainGrid = new DataGridViewXPro();
            mainGrid.AllowUserToAddRows = false;
            mainGrid.AllowUserToDeleteRows = false;
            mainGrid.AllowUserToOrderColumns = true;
            mainGrid.AutoEnterPressedIgnoredColumns = null;
            mainGrid.BackgroundColor = System.Drawing.Color.White;
            DataGridViewCellStyle dataGridViewCellStyle7 = new DataGridViewCellStyle();
            dataGridViewCellStyle7.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle7.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle7.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle7.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle7.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle7.WrapMode = DataGridViewTriState.True;
            mainGrid.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle7;
            mainGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            mainGrid.ColumnWhereEnterSimulatesClick = null;
            DataGridViewCellStyle dataGridViewCellStyle8 = new DataGridViewCellStyle();
            dataGridViewCellStyle8.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle8.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle8.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle8.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle8.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle8.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle8.WrapMode = DataGridViewTriState.False;
            mainGrid.DefaultCellStyle = dataGridViewCellStyle8;
            mainGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            mainGrid.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(215)))), ((int)(((byte)(229)))));
            mainGrid.Location = new System.Drawing.Point(0, 0);
            mainGrid.MultiSelect = false;
            mainGrid.Name = "_dataGridView";
            mainGrid.PrefUserName = null;
            mainGrid.Size = new System.Drawing.Size(560, 407);
            // With three tab tables i ends at 2, giving TabIndex 3; with no tab DataSet it is 0.
            mainGrid.TabIndex = i + 1;
            // add my datagridview
            Controls.Add(mainGrid);
            mainGrid.BringToFront();

            // This single explicit call produces the first query, because no tab event has fired
            // yet.
            FillWithData();
        }

        /// <summary>
        /// Any change of the selected tab on any strip re-queries. An empty strip or a strip with
        /// no selection is ignored.
        /// </summary>
        void tabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            TabControl tabCToWatch = (TabControl)sender;
            if (tabCToWatch.TabCount == 0)
                return;
            if (tabCToWatch.SelectedTab == null)
                return;

            FillWithData();
        }

        /// <summary>
        /// Resolves the data for the current tab selection: from the Quantity cache, or from two
        /// queries. It then rebinds the grid and rebuilds its columns, but only if the bound table
        /// changed.
        /// </summary>
        protected void FillWithData()
        {
            if (ignoreFillWithData)
            {
                return;
            }

            // One-based counter linking the Chapitre rows to the result aliases cass1..N and to
            // the grid columns cassN and NoSubsegmentN.
            int colcpt = 1;
            DataSet dsBinded;
            DataTable dtBinded;
            // Outside Quantity mode the key is empty, so the && stops before dicoTablesQ, which is
            // null there.
            string tabsKey = getTabsKey();
	        if (tabsKey != "" && dicoTablesQ.ContainsKey(tabsKey))
	        {
                dsBinded = dicoTablesQ[tabsKey];
                // Table 0 holds the sums, and the last table is the Chapitre copy appended at the
                // end of the query path.
                dtBinded = dsBinded.Tables[dsBinded.Tables.Count - 1];
	        }
	        else
	        {
		        string sel = "Select * From Chapitre Where Chapitre.Idchapitre=@idChapitre ";
				
		        DataSet ds = Api.Zselect(Globals.RepData, sel,
			        new MercatorApi.MercatorSqlParam("@idChapitre", currentRow["Chapitre.Idchapitre"], SqlDbType.Char));
		        // A failed query leaves the grid bound to its previous data.
		        if(ds == null)
			        return;
		        Api.TrimEndDataSet(ds);
				
		        StringBuilder sb2 = new StringBuilder();
		        // Slot i-3 filters column cass_i. The loop stops at the first empty slot, because
		        // slots are filled from 0 without gaps. For example, two strips with selected tabs
		        // named A and B add " and cass_3=" and " and cass_4=" followed by each name passed
		        // through Api.UnquoteFox.
		        for(int i = 3; i<=9; i++)
		        {
			        if(tabControls[i - 3] == null)
				        break;
			        if(tabControls[i - 3].TabPages.Count == 0)
				        continue;
			        if(tabControls[i - 3].SelectedTab == null)
				        continue;
			        sb2.Append(" and cass_" + i + "=" + Api.UnquoteFox(tabControls[i - 3].SelectedTab.Name) + " ");
		        }

		        // Each Chapitre row becomes one grid column. The TableName set here is carried by
		        // the copy appended to the result.
		        dtBinded = ds.Tables[0];
		        dtBinded.TableName = "Cassicat";

		        StringBuilder sb1 = new StringBuilder("Select ");
		        string filtreModeBrowsed = null;
		        // These casts require the concrete page to be QuamebexBrowseStockGammesPage1,
		        // QuamebexBrowseStockGammesPage2 or SigBrowseStockGammesPage3 for Stock, Price or
		        // Quantity mode respectively; otherwise they throw InvalidCastException.
		        if(mode == SigBrowseStockGammesEnum.Stock)
		        {
			        filtreModeBrowsed = ((RennoRio.Forms.Quamebex.QuamebexClasses.QuamebexBrowseStockGammesPage1)this).GetDispoValue();
		        }
		        else if(mode == SigBrowseStockGammesEnum.Price)
		        {
			        filtreModeBrowsed = ((RennoRio.Forms.Quamebex.QuamebexClasses.QuamebexBrowseStockGammesPage2)this).GetPrixValue();
		        }
		        else if(mode == SigBrowseStockGammesEnum.Quantity)
		        {
			        filtreModeBrowsed = ((SigBrowseStockGammesPage3)this).GetPageTitle();
		        }

		        // Each Chapitre row adds two select items. The first is a conditional Sum of
		        // Report.Cass where the Intitule column named by the row's Tag equals the mode
		        // filter, aliased cassN. The second is the Tag itself as a literal, aliased
		        // cassExpN. Two rows give cass1, cassExp1, cass2, cassExp2.
		        foreach(DataRow drLigne in dtBinded.Rows)
		        {
			        sb1.Append("Sum(Iif(Intitule." + Api.UnquoteFox(drLigne["Tag"].ToString()) + " = " + filtreModeBrowsed +
				        ", Report.Cass, null)) cass" + colcpt + ",");
			        sb1.Append("'" + Api.UnquoteFox(drLigne["Tag"].ToString()) + "' as cassExp" + colcpt + ",");
					
			        colcpt++;
		        }

		        // Drops the comma left after the last pair of select items.
		        if(sb1[sb1.Length - 1] == ',')
			        sb1.Length--;
		        sb1.Append(" From Report, Intitule Where Report.Idintitule=Intitule.Idintitule" + sb2.ToString() + " "); // The choices made with combo sliders

		        if(mode == SigBrowseStockGammesEnum.Stock)
		        {
			        sb1.Append(" ");
			        string filtresStocks = ((RennoRio.Forms.Quamebex.QuamebexClasses.QuamebexBrowseStockGammesPage1)this).GetDepotsValue();
			        if(filtresStocks != "")
				        sb1.Append(" and " + Api.UnquoteSql(filtresStocks) + " ");
			        sb1.Append(" ");
		        }
		        // Grouping by Intitule gives one grid row per Intitule value.
		        sb1.Append(" Group By Intitule.Intitule");

		        DataSet ds2 = Api.Zselect(Globals.RepDataValue, sb1.ToString(),
			        new MercatorApi.MercatorSqlParam("@idStyle", currentRow["Style.Idstyle"], SqlDbType.Char),
			        new MercatorApi.MercatorSqlParam("@idChapitre", currentRow["Chapitre.Idchapitre"], SqlDbType.Char));
		        if(ds2 == null)
			        return;
		        Api.TrimEndDataSet(ds2);
				
		        // Stock mode totals the row's cassN values into Exp and skips DBNull, which marks
		        // columns with no matching Report rows. For example, cass1=5, cass2 null and
		        // cass3=2 give Exp 7.
		        if(mode == SigBrowseStockGammesEnum.Stock)
		        {
			        foreach(DataRow drGam in ds2.Tables[0].Rows)
			        {
				        colcpt = 1;
				        double sum = 0;
				        foreach(DataRow drLigne in dtBinded.Rows)
				        {
					        if(drGam["cass" + colcpt] != System.DBNull.Value)
						        sum += System.Convert.ToDouble(drGam["cass" + colcpt]);
					        colcpt++;
				        }
				        drGam["Exp"] = sum;
			        }
		        }

		        // Appends the Chapitre rows after the result. Table 1, read for the first column
		        // header, is this copy when the query returns a single table.
		        ds2.Tables.Add(dtBinded.Copy());
				dsBinded = ds2;

		        // This branch runs only when the key is absent, so Add cannot hit a duplicate. An
		        // empty key, for example in Quantity mode with no tab strips, is never cached.
		        if(tabsKey != "")
			        dicoTablesQ.Add(tabsKey, dsBinded);
	        }
	
	        // DataSource is null only on the very first fill, so event handlers and the
	        // context-menu item are added exactly once. Later fills take the else branch.
	        bool ajoutsColSNPROSped = mainGrid.DataSource == null;
	
	        mainGrid.BlockCtrlArrows = true;
	        mainGrid.AutoGenerateColumns = false;

	        mainGrid.AllowRupture = false;
	
	        if(mainGrid.DataSource == dsBinded.Tables[0]) // inutile de refaire pour le même ds
		        return; 
	
	        mainGrid.DataSource = dsBinded.Tables[0];
	        // Only Quantity mode allows editing. Inside that mode, individual columns and cells
	        // are still locked below.
	        mainGrid.ReadOnly = mode != SigBrowseStockGammesEnum.Quantity; 
	        // With AutoGenerateColumns off, only the columns built here show, and they are rebuilt
	        // on every rebind.
	        mainGrid.Columns.Clear();

	        // The header comes from the Value of the first Chapitre row, so at least one Chapitre
	        // row is required.
	        colcpt = mainGrid.Columns.Add("Intitule", dsBinded.Tables[1].Rows[0]["Value"].ToString());
	        // Widths are read from ParamsMap and scaled by 1.25; for example, "80" gives 100
	        // pixels. A missing or non-numeric value throws.
	        mainGrid.Columns["Intitule"].Width = (int) (double.Parse(Globals.ParamsMap["ModesGammes.cdWidthColCol1"]) * 1.25);
	        mainGrid.Columns["Intitule"].DataPropertyName = "Intitule";
	        mainGrid.Columns["Intitule"].ReadOnly = true;

	        colcpt = 1;
	        // Each Chapitre row yields a visible cassN column and a hidden NoSubsegmentN column. A
	        // blank NoSubsegmentN means that cell has no item yet; formatting, painting,
	        // activation and focus all rely on this pairing by numeric suffix.
	        foreach(DataRow drLigne in dtBinded.Rows)
	        {
		        if(mode != SigBrowseStockGammesEnum.Quantity) 
		        {
			        Dialogs2.PanelTextColumn dgvCol = new Dialogs2.PanelTextColumn();
			        dgvCol.Name = "cass" + colcpt;
			        dgvCol.HeaderText = drLigne["Value"].ToString();
			        dgvCol.Width = (int)(double.Parse(Globals.ParamsMap["ModesGammes.cdWidthColCol2"]) * 1.25);
			        dgvCol.DataPropertyName = dgvCol.Name;
			        dgvCol.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
			        dgvCol.DefaultCellStyle.Format = Globals.PictQ;
			        // The Chapitre Tag is kept on the column, and addItem reads it back as the
			        // first attribute of a new item.
			        dgvCol.Tag = drLigne["Tag"].ToString();
			        mainGrid.Columns.Add(dgvCol);
		        }
		        else
		        {
			        SigBrowseStockGammesPage3.TaggedDoubleTextBoxColumn dgvCol2 = new SigBrowseStockGammesPage3.TaggedDoubleTextBoxColumn();
			        dgvCol2.Name = "cass" + colcpt;
			        dgvCol2.HeaderText = drLigne["Value"].ToString();
			        dgvCol2.Width = (int)(double.Parse(Globals.ParamsMap["ModesGammes.cdWidthColCol2"]) * 1.25);
			        dgvCol2.DataPropertyName = dgvCol2.Name;
			        dgvCol2.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
			        dgvCol2.DisplayFormat = Globals.PictQ;
			        dgvCol2.Tag = drLigne["Tag"].ToString();
			        mainGrid.Columns.Add(dgvCol2);
			        // Removing before adding keeps exactly one BeforeCellPaint subscription on the
			        // column.
			        dgvCol2.BeforeCellPaint -= new EventHandler<BeforeCellPaintEventArgs>(dgvCol2_BeforeCellPaint);
			        dgvCol2.BeforeCellPaint += new EventHandler<BeforeCellPaintEventArgs>(dgvCol2_BeforeCellPaint);
		        }

		        DataGridViewTextBoxColumn dgvCol3 = new DataGridViewTextBoxColumn();
		        dgvCol3.Name = "NoSubsegment" + colcpt;
		        dgvCol3.Visible = false;
		        dgvCol3.DataPropertyName = dgvCol3.Name;
		        mainGrid.Columns.Add(dgvCol3);
		        colcpt++;
	        }

	        if (mode == SigBrowseStockGammesEnum.Stock
                || mode == SigBrowseStockGammesEnum.Quantity)
	        {
		        // The Exp column shows the Stock total computed above, or in Quantity mode the row
		        // total kept by SigBrowseStockGammesPage3.
		        mainGrid.Columns.Add("Exp", "Exp");
		        mainGrid.Columns["Exp"].Width = (int) (double.Parse(Globals.ParamsMap["ModesGammes.cdWidthColCol1"]) * 1.25);
		        mainGrid.Columns["Exp"].DataPropertyName = "Exp";
		        mainGrid.Columns["Exp"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
		        mainGrid.Columns["Exp"].DefaultCellStyle.Format = Globals.PictQ;

		        if(mode == SigBrowseStockGammesEnum.Quantity)
		        {
			        mainGrid.Columns["Exp"].DefaultCellStyle.ForeColor = System.Drawing.Color.Gray;
			        mainGrid.Columns["Exp"].ReadOnly = true;

			        // Edits are totalled after each cell validates; the handler is wired once, on
			        // the first fill only.
			        if(ajoutsColSNPROSped)
				        mainGrid.CellValidated += new DataGridViewCellEventHandler(m_grdCateg_CellValidated);
		        }
	        }

            // This hidden value becomes the second attribute passed when addItem creates an item.
            mainGrid.Columns.Add("NoSubsegmentOfCurrentPaquet_SNPROS", "NoSubsegmentOfCurrentPaquet_SNPROS");
	        mainGrid.Columns["NoSubsegmentOfCurrentPaquet_SNPROS"].Visible = false;
	        mainGrid.Columns["NoSubsegmentOfCurrentPaquet_SNPROS"].DataPropertyName = "NoSubsegmentOfCurrentPaquet_SNPROS";

	        mainGrid.OnStandardColumnsCreated();
	
	        if(ajoutsColSNPROSped)
	        {
		        mainGrid.PrefUserName = "";

		        if(mode != SigBrowseStockGammesEnum.Quantity) 
			        mainGrid.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(m_grdCateg_CellFormatting);
		        mainGrid.CellDoubleClick += new DataGridViewCellEventHandler(m_grdCateg_CellDoubleClick);
		        mainGrid.Sorted += new EventHandler(m_grdCateg_Sorted);

		        mainGrid.ContextMenuStripGrid.Items.Add(new ToolStripSeparator());

		        _toolStripDispStocksOuQte = new ToolStripMenuItem(Api.Proper(_Divers.Iif_langue(Globals.Langue, "Show lines where no items were added", "Afficher les lignes o? aucun ?l?ment n'a ?t? saisi", "See all rows")));
		        _toolStripDispStocksOuQte.Click += new EventHandler(_toolStripDispStocksOuQte_Click);
		        mainGrid.ContextMenuStripGrid.Items.Add(_toolStripDispStocksOuQte);

		        if(mode != SigBrowseStockGammesEnum.Quantity)
		        {
			        mainGrid.EnterPressed += new RennoRio.GridPro.EnterPressedHandler(_dataGridView_EnterPressed);
			        mainGrid.SuperKeyDown += new System.Windows.Forms.KeyEventHandler(_dataGridView_SuperKeyDown);
		        }
        		
		        // Only the exact value "YES" schedules timerOneShot_Tick through a TimerOneShot,
		        // which hides empty rows after the first load.
		        if(Globals.ParamsMap.ContainsKey("MODES_BROWSE_STOCKS_PRICES_QUANTITIES"))
		        {
			        if(Globals.ParamsMap["MODES_BROWSE_STOCKS_PRICES_QUANTITIES"] == "YES")
			        {	 
				        new RennoRio._BaseClasses.TimerOneShot(new EventHandler(timerOneShot_Tick));
			        }
		        }	
	        }
	        else
	        {
		        // The new rows must be filtered again. Resetting Checked first makes the click run
		        // its hide pass, and it leaves Checked true.
		        if(_toolStripDispStocksOuQte.Checked)
		        {
			        _toolStripDispStocksOuQte.Checked = false;
			        _toolStripDispStocksOuQte_Click(null, null);
		        }
	        }
	
	        // After the grid is bound and any rows are hidden, the focus moves to the first cell
	        // that holds an item.
	        FocusFirstFilledCell();
        }

        void timerOneShot_Tick(object sender, EventArgs e)
        {
            // Runs the hide pass with the menu item unchecked, leaving empty rows hidden and the
            // item checked.
            _toolStripDispStocksOuQte_Click(null, null);
        }

        /// <summary>
        /// Quantity mode only: each validated edit recomputes its row total in the subclass.
        /// </summary>
        void m_grdCateg_CellValidated(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0)
                return;

            SigBrowseStockGammesPage3 sigBrowStockGamPage3 = (SigBrowseStockGammesPage3)this;
            // The grid row is mapped to its DataTable row index, because sorting can make the two
            // orders differ.
            sigBrowStockGamPage3.ComputeRowTotal(Api.DataGridViewRowToDataTableRowIndex(mainGrid.Rows[e.RowIndex]));

            // so that the col_Db "Exp" get totalized
            if (mainGrid.Columns.Contains("Exp"))
                mainGrid.InvalidateCell(mainGrid.Rows[e.RowIndex].Cells["Exp"]);
        }

        /// <summary>
        /// Outside Quantity mode, the End key acts like a double-click on the current cell.
        /// </summary>
        void _dataGridView_SuperKeyDown(object sender, KeyEventArgs e)
        {
            if (mainGrid.CurrentCell == null)
                return;

            if (e.KeyCode == Keys.End && mode != SigBrowseStockGammesEnum.Quantity)
                m_grdCateg_CellDoubleClick(null, new DataGridViewCellEventArgs(mainGrid.CurrentCell.ColumnIndex, mainGrid.CurrentCell.RowIndex));
        }

        /// <summary>
        /// Outside Quantity mode, Enter acts like a double-click on the current cell.
        /// </summary>
        void _dataGridView_EnterPressed(object sender, RennoRio.GridPro.EnterPressedEventArgs e)
        {
            if (mainGrid.CurrentCell == null)
                return;

            if (mode != SigBrowseStockGammesEnum.Quantity)
                m_grdCateg_CellDoubleClick(null, new DataGridViewCellEventArgs(mainGrid.CurrentCell.ColumnIndex, mainGrid.CurrentCell.RowIndex));
        }

        /// <summary>
        /// Shades cassN cells light gray when their NoSubsegmentN partner is blank and white
        /// otherwise.
        /// </summary>
        void m_grdCateg_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.ColumnIndex > -1 && e.RowIndex > -1)
            {
                if (mainGrid.Columns[e.ColumnIndex].Name.StartsWith("cass"))
                {
                    string cass = mainGrid.Columns[e.ColumnIndex].Name.Replace("cass", "NoSubsegment");
                    if (mainGrid.Rows[e.RowIndex].Cells[cass].Value.ToString().Trim() == "")
                        e.CellStyle.BackColor = System.Drawing.Color.LightGray;
                    else
                        e.CellStyle.BackColor = System.Drawing.Color.White;

                    // In Price mode, the number format follows nbBoxes_SNPROS of the price combo
                    // row at SelectedIndex. For example, 2 gives "#### /##" and 0 gives "#### ".
                    if (mode == SigBrowseStockGammesEnum.Price)
                    {
                        RennoRio.Forms.Quamebex.QuamebexClasses.QuamebexBrowseStockGammesPage2 sigBrPage2 = (RennoRio.Forms.Quamebex.QuamebexClasses.QuamebexBrowseStockGammesPage2)this;

                        if (sigBrPage2.comboBoxPrix.Enabled && sigBrPage2.comboBoxPrix.DataSource != null)
                        {
                            if (sigBrPage2.comboBoxPrix.SelectedValue != null)
                            {
                                System.Data.DataTable dTCbour = (System.Data.DataTable)sigBrPage2.comboBoxPrix.DataSource;
                                int nbBldCom = Convert.ToInt32(dTCbour.Rows[sigBrPage2.comboBoxPrix.SelectedIndex]["nbBoxes_SNPROS"]);
                                e.CellStyle.Format = "#### ";
								e.CellStyle.Format += Api.Iif(nbBldCom > 0, "/", "") + Api.Replicate("#", nbBldCom);
                            }
                        }
                    }
                }
            }
        }
		
        /// <summary>
        /// Quantity-mode painting: blank cells turn gray and white cells are filled. Only when
        /// items may not be added does it also lock the blank cells and unlock the filled ones.
        /// </summary>
        void dgvCol2_BeforeCellPaint(object sender, BeforeCellPaintEventArgs e)
        {
            if (e.ColumnIndex > -1 && e.RowIndex > -1)
            {
                if (mainGrid.Columns[e.ColumnIndex].Name.StartsWith("cass"))
                {
                    DataGridViewDoubleTextBoxCell dgvDblTxtCell = (DataGridViewDoubleTextBoxCell)mainGrid.Rows[e.RowIndex].Cells[e.ColumnIndex];
                    string cass = mainGrid.Columns[e.ColumnIndex].Name.Replace("cass", "NoSubsegment");

                    if (mainGrid.Rows[e.RowIndex].Cells[cass].Value.ToString().Trim() == "")
                    {
                        dgvDblTxtCell.Style.BackColor = System.Drawing.Color.LightGray;
                        if (!mayAddItems)
                            dgvDblTxtCell.ReadOnly = true;
                    }
                    else
                    {
                        dgvDblTxtCell.Style.BackColor = System.Drawing.Color.White;

                        if (!mayAddItems)
                            dgvDblTxtCell.ReadOnly = false;
                    }
                }
            }
        }

        /// <summary>
        /// The shared action for double-click, Enter and End on a cassN cell, keyed on whether its
        /// hidden partner holds an identifier.
        /// </summary>
        void m_grdCateg_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex > -1 && e.RowIndex > -1)
            {
                if (mainGrid.Columns[e.ColumnIndex].Name.StartsWith("cass"))
                {
                    string clColCass = mainGrid.Columns[e.ColumnIndex].Name.Replace("cass", "NoSubsegment");

                    string uid = mainGrid.Rows[e.RowIndex].Cells[clColCass].Value.ToString().Trim();
                    if (uid == "") // add item row
                    {
                        if (mayAddItems)
                        {
                            // A null or empty identifier means creation failed or was refused, and
                            // the grid is left unchanged.
                            string theNewId = addItem(e.ColumnIndex, e.RowIndex);

							if(string.IsNullOrEmpty(theNewId))
								return;

                            if (mode != SigBrowseStockGammesEnum.Quantity)
							{                               
								// The chosen identifier goes to the form as the only key, with
								// double.MinValue as its value. Setting DialogResult on a modally
								// shown form closes it.
								sigBrowseStockGammesForm.quantities = new Dictionary<string, double>();
                                sigBrowseStockGammesForm.quantities.Add(theNewId, double.MinValue);
                                sigBrowseStockGammesForm.DialogResult = DialogResult.OK;
							}
                            else
                            {
                                // Quantity mode keeps the page open. Storing the identifier makes
                                // the cell count as filled, and the repaint makes it white and
                                // editable.
                                mainGrid.Rows[e.RowIndex].Cells[clColCass].Value = theNewId;
                                mainGrid.InvalidateCell(mainGrid.Rows[e.RowIndex].Cells[e.ColumnIndex]);
                            }
                        }
                    }
                    else if (mode != SigBrowseStockGammesEnum.Quantity)
                    {
                        sigBrowseStockGammesForm.quantities = new Dictionary<string, double>();
                        sigBrowseStockGammesForm.quantities.Add(uid, double.MinValue);
                        sigBrowseStockGammesForm.DialogResult = DialogResult.OK;
                    }
                }
            }
        }

        /// <summary>
        /// Sorting can reorder rows, so a hidden state is rebuilt by replaying the click with
        /// Checked reset.
        /// </summary>
        void m_grdCateg_Sorted(object sender, EventArgs e)
        {
            if (_toolStripDispStocksOuQte.Checked)
            {
                _toolStripDispStocksOuQte.Checked = false;
                _toolStripDispStocksOuQte_Click(null, null);
            }
        }

        /// <summary>
        /// Toggles between showing every row and hiding rows whose NoSubsegment columns are all
        /// blank.
        /// </summary>
        void _toolStripDispStocksOuQte_Click(object sender, EventArgs e)
        {
            if (_toolStripDispStocksOuQte.Checked)
            {
                foreach (DataGridViewRow dgvRow in mainGrid.Rows)
                {
                    dgvRow.Visible = true;
                }
            }
            else
            {
                // WinForms cannot hide the row that holds the current cell, so the current cell is
                // cleared first.
                mainGrid.CurrentCell = null;

                foreach (DataGridViewRow dgvRow in mainGrid.Rows)
                {
                    bool bRowIsEmpty = true;

                    foreach (DataGridViewColumn dgvCol in mainGrid.Columns)
                    {
                        if (dgvCol.Name.StartsWith("NoSubsegment"))
                        {
                            if (dgvRow.Cells[dgvCol.Name].Value.ToString().Trim() != "")
                            {
                                bRowIsEmpty = false;
                                break;
                            }
                        }
                    }

                    dgvRow.Visible = !bRowIsEmpty;
                }
            }
            _toolStripDispStocksOuQte.Checked = !_toolStripDispStocksOuQte.Checked;
        }

        /// <summary>
        /// Creates a new item for the clicked cell and returns its identifier. It returns null when
        /// no identifier is obtained, no connection opens or the batch fails.
        /// </summary>
        protected string addItem(int columnIndex, int rowIndex)
        {
            StringBuilder sbIntitule = new StringBuilder(mainGrid.Rows[rowIndex].Cells["Intitule"].Value.ToString());
            sbIntitule.Append("," + mainGrid.Columns[columnIndex].HeaderText);
            for (int i = 3; i <= 9; i++)
            {
                if (tabControls[i - 3] == null)
                    continue;
                if (tabControls[i - 3].TabPages.Count == 0)
                    continue;
                if (tabControls[i - 3].SelectedTab == null)
                    continue;
                sbIntitule.Append("," + tabControls[i - 3].SelectedTab.Text);
            }

            string data;
            // The first attribute is the Chapitre Tag stored on the column. The column is either
            // the PanelTextColumn or the Quantity column type.
            if (mainGrid.Columns[columnIndex] is Dialogs2.PanelTextColumn)
            {
                Dialogs2.PanelTextColumn dtGCol = (Dialogs2.PanelTextColumn)mainGrid.Columns[columnIndex];
                data = dtGCol.Tag.TrimEnd();
            }
            else
            {
                SigBrowseStockGammesPage3.TaggedDoubleTextBoxColumn dtGCol2 = (SigBrowseStockGammesPage3.TaggedDoubleTextBoxColumn)mainGrid.Columns[columnIndex];
                data = dtGCol2.Tag.TrimEnd();
            }

            // Nine slots: [0] the column Tag, [1] the row's hidden
            // NoSubsegmentOfCurrentPaquet_SNPROS value, and [2..8] the selected tab names of
            // strips 0..6.
            string[] attributes = new string[9] {
				data,
				mainGrid.Rows[rowIndex].Cells["NoSubsegmentOfCurrentPaquet_SNPROS"].Value.ToString().TrimEnd(),
				null, null, null, null, null, null, null};

            // Strip i-3 fills slot i-1. Strips that are missing, empty or have no selection leave
            // null, which keeps the parameter out of the batch.
            for (int i = 3; i <= 9; i++)
            {
                if (tabControls[i - 3] != null)
                {
                    if (tabControls[i - 3].TabPages.Count != 0)
                    {
                        if (tabControls[i - 3].SelectedTab != null)
                        {
                            attributes[i - 1] = tabControls[i - 3].SelectedTab.Name;
                            continue;
                        }
                    }
                }
                attributes[i - 1] = null;
            }
            RennoRio.Sig.SigStock sigStock = (RennoRio.Sig.SigStock)RennoRio.Sig._SigsStatic.SigByModule(RennoRio.Sig._SigEnum.STOCK);
            // The new identifier comes from the SigStock module before any SQL runs, so an empty
            // result aborts without touching the database.
            string newId = sigStock.NewId(currentRow["Idstyle"].ToString(), sigStock.customizer, currentRow);
            if (string.IsNullOrEmpty(newId))
                return null;

            // Comma-separated lists of the ArtfouFields and ArtliensFields keys, used as select
            // lists later in the batch.
            StringBuilder sbwFldsStd = new StringBuilder();
            StringBuilder sbwFldsRpt = new StringBuilder();
            if (sigStock.ArtfouFields != null)
            {
                foreach (string fieldName in sigStock.ArtfouFields.Keys)
                {
                    sbwFldsStd.Append((sbwFldsStd.Length > 0 ? "," : "") + fieldName);
                }
            }
            if (sigStock.ArtliensFields != null)
            {
                foreach (string fieldName in sigStock.ArtliensFields.Keys)
                {
                    sbwFldsRpt.Append((sbwFldsRpt.Length > 0 ? "," : "") + fieldName);
                }
            }

            // This suffix is appended to every variable the batch declares.
            string ident = Api.Ident();
            // The whole batch runs in one transaction on a single connection. A connection that
            // fails to open returns null.
            using (MercatorApi.MercatorSqlConnection sqlCnnx = new MercatorApi.MercatorSqlConnection(Globals.RepDataValue, true))
            {
                if (sqlCnnx.Connection == null)
                    return null;
                using (SqlTransaction sqlTrans = sqlCnnx.Connection.BeginTransaction())
                {
                    using (SqlCommand sqlCmd = new SqlCommand("", sqlCnnx.Connection, sqlTrans))
                    {
                        StringBuilder sbTxtExec = new StringBuilder();

                        sbTxtExec.AppendFormat(@"-- Declare variables  
                            Declare {0}
                            Declare @output{1} Char(28)
                            Select  @output{1}=Convert(Char(28), 'To be inserted, a qcmultipatharborescent!')", 
						    sigStock.FieldsListForSelect, ident
						    );

                        if (sigStock.ArtfouFields != null)
                            sbTxtExec.AppendFormat(@", {0}", sbwFldsStd, ident);

                        if (sigStock.ArtliensFields != null)
                            sbTxtExec.AppendFormat(@", {0}", sbwFldsRpt, ident);

                        // @idChapitre carries the chapter of currentRow into the batch.
                        sqlCmd.Parameters.AddWithValue("@idChapitre", currentRow["Idchapitre"]).SqlDbType = SqlDbType.Char;
                        sbTxtExec.AppendFormat(@"
                                -- Keep the connecting idChapitre to 
                                , localIdChapter{0} Char(15) Select @localIdChapter{0} = @idChapitre",
                        ident);
                        sbTxtExec.AppendLine("          'zgsbcqsrdqsurqef qmpatharborescent to be selected rowu' -_7c645dc405f743c28def748391fb0c24_-");
                        sbTxtExec.AppendLine("");
                        sbTxtExec.AppendLine("-- Initialize variables 'qcq-srtyu246j-uo67sdd2' 'the default values' ");
                        sbTxtExec.AppendLine("");
                        sbTxtExec.AppendFormat(@"Select @output{0} = Convert(Char(28), 'Empty Alimentaire 4 pertes')", ident);
                        // @idStyle is the new identifier, so every later Style, Mdcs and Report
                        // statement targets only the new item.
                        sqlCmd.Parameters.AddWithValue("@idStyle", newId).SqlDbType = SqlDbType.Char;

                        // Only a parsed value of 1 to 3 adds an automatic code; anything else
                        // leaves refAutoDigits out of range and skips this block.
                        int refAutoDigits = 0;
                        if (int.TryParse(Globals.ParamsMap["csk_refAutoDigitsOf_AutoId_SNPROS"], out refAutoDigits))
                        {
                            if (refAutoDigits >= 1 && refAutoDigits <= 3)
                            {
                                // A detached row of a copied table is used so that adding the
                                // Cass_AutoId_SNPROS column and filling it never alters
                                // currentRow's table.
                                DataRow dtRowOnOrderGridTryToGrabTheRtcId = currentRow.Table.Copy().NewRow();
                                Api.DataRowMerge(dtRowOnOrderGridTryToGrabTheRtcId, currentRow);

                                if (!dtRowOnOrderGridTryToGrabTheRtcId.Table.Columns.Contains("Cass_AutoId_SNPROS" + refAutoDigits))
                                {
                                    dtRowOnOrderGridTryToGrabTheRtcId.Table.Columns.Add("Cass_AutoId_SNPROS" + refAutoDigits, typeof(string));
                                }

                                dtRowOnOrderGridTryToGrabTheRtcId["Cass_AutoId_SNPROS" + refAutoDigits] = "";
                                // AutoEan fills the blanked column, and its result is sent as
                                // @autoEan.
                                sigStock.AutoEan(dtRowOnOrderGridTryToGrabTheRtcId);
                                sbTxtExec.AppendFormat(@", Cass_AutoId_SNPROS_SNPROS{1}= @autoEan", ident, refAutoDigits);
                                sqlCmd.Parameters.AddWithValue("@autoEan", dtRowOnOrderGridTryToGrabTheRtcId["Cass_AutoId_SNPROS" + refAutoDigits]);
                            }
                        }

                        // Only non-null attributes become @paramN. For example, two tab strips
                        // give @param1 to @param4.
                        for (int i = 1; i <= 9; ++i)
                        {
                            if (attributes[i - 1] != null)
                            {
                                sbTxtExec.AppendFormat(@"
                                        , @localCommodity{1}_{0} = @param{1}", ident, i);
                                sqlCmd.Parameters.AddWithValue("@param" + i.ToString(), attributes[i - 1]).SqlDbType = SqlDbType.Char;
                            }
                        }

                        sbTxtExec.AppendFormat(@" Select {0} From Style Where Idstyle=@idStyle", sigStock.FieldsListForSelect, ident);
					
                        // When the chapter variable is not null, the new item's chapter is written
                        // to Style, Mdcs and Report.
                        sbTxtExec.AppendFormat(@"
                                                    if @localIdChapter{0} is not null Begin
                                                            Update Style set Idchapitre=@localIdChapter{0} Where Idstyle = @idStyle
							                                Update Mdcs set Idchapitre=@localIdChapter{0} Where Idstyle = @idStyle 
                                                            Update Report set Idchapitre=@localIdChapter{0} Where Idstyle = @idStyle
							                            End",     
							    ident);

                        // Each optional field block runs only while the output variable does not
                        // start with 'Empty', and it sets Modifs_1 to '#' on the rows it selects.
                        if (sigStock.ArtfouFields != null)
                        {
                            sbTxtExec.AppendFormat(@"
                                                    if @output{0} not like 'Empty%' Begin", ident);
                            sbTxtExec.AppendFormat(@" Select {0} From Style Where Style.Idstyle = @idStyle Update Style Set Style.Modifs_1 = '#' Where Style.Idstyle = @idStyle", sbwFldsStd, ident);
                            sbTxtExec.AppendFormat(@" End", ident);
                        }

                        if (sigStock.ArtliensFields != null)
                        {
                            sbTxtExec.AppendFormat(@"
                                                    if @output{0} not like 'Empty%' Begin", ident);
                            sbTxtExec.AppendFormat(@" Select {0} From Report Where Idstyle = @idStyle Update Report Set Report.Modifs_1 = '#' Where Idstyle = @idStyle", sbwFldsRpt, ident);
                            sbTxtExec.AppendFormat(@" End", ident);
                        }
                        sqlCmd.CommandText = sbTxtExec.ToString();
                        // On failure the transaction is rolled back and null is returned, so no
                        // partial item stays in the database.
                        if (!Api.SqlExec(sqlCmd))
                        {
                            Api.SafeRollback(sqlTrans);
                    	    return null;
                        }
                    }
				    // The commit happens only after the command succeeded and was disposed; the
				    // identifier is returned only after it.
				    sqlTrans.Commit();
                }
            }
            return newId;
        }

        /// <summary>
        /// Builds the Quantity-mode cache key from the selected tab names of all strips, in slot
        /// order. For example, selections X and Y give "cass_0='X'cass_1='Y'"; every other mode
        /// returns "".
        /// </summary>
        protected string getTabsKey()
        {
            if (mode != SigBrowseStockGammesEnum.Quantity)
                return "";

            StringBuilder sb = new StringBuilder();
            for (int i = 3; i <= 9; i++)
            {
                if (tabControls[i - 3] != null)
                {
                    if (tabControls[i - 3].TabPages.Count != 0)
                    {
                        if (tabControls[i - 3].SelectedTab != null)
                            sb.AppendFormat("cass_{0}='{1}'", i - 3, tabControls[i - 3].SelectedTab.Name);
                    }
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Scans visible rows top-down and columns left to right. It focuses the first cassN cell
        /// whose NoSubsegmentN partner is non-blank, and leaves the focus unchanged when there is
        /// none.
        /// </summary>
        internal void FocusFirstFilledCell()
        {
            foreach (DataGridViewRow dgvr in mainGrid.Rows)
            {
                if (dgvr.Visible)
                {
                    foreach (DataGridViewColumn dgvc in mainGrid.Columns)
                    {
                        if (dgvc.Name.StartsWith("cass"))
                        {
                            DataGridViewCell dgCell = dgvr.Cells[dgvc.Name];
                            string subsegmentColName = dgvc.Name.Replace("cass", "NoSubsegment");
                            if (dgvr.Cells[subsegmentColName].Value.ToString().Trim() != "") // whenever one cell content is not a noSubsegment
                            {
                                mainGrid.Focus();
                                mainGrid.CurrentCell = dgCell;
                                return;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Disposes the designer container when the page is disposed; child controls are disposed
        /// by the base class.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates only the bottom panel and the page size; tabs and grid are added at run time by
        /// LoadTabsAndGrid.
        /// </summary>
        private void InitializeComponent()
        {
            gamBottomPanel = new System.Windows.Forms.Panel();
            SuspendLayout();
            gamBottomPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            gamBottomPanel.Location = new System.Drawing.Point(0, 359);
            gamBottomPanel.Name = "gamBottomPanel";
            gamBottomPanel.Size = new System.Drawing.Size(560, 48);
            gamBottomPanel.TabIndex = 3;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(gamBottomPanel);
            Name = "SigBrowseStockGammesPage";
            Size = new System.Drawing.Size(560, 407);
            ResumeLayout(false);
        }
    }
}
