/*
 * Shows a read-only grid of prices or of depot stock for the current record of a SigForm, with up
 * to seven rows of category tabs above it and a panel of combo boxes below. FillWithData does all
 * the work. On its first call it builds the tab strips and the panel. When the record's SIG_REG_ID
 * changes, it reloads the tab pages and combo lists, then queries the column definitions and the
 * matrix data and recreates every grid column. A tab change, a combo change or RefreshContent runs
 * FillWithData again. Double-clicking a cell shows the linked record or, for an empty cell,
 * duplicates the current record with the selected categories.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using DevComponents.DotNetBar.Controls;
using MercatorApi;
using RennoRio._BaseClasses;
using RennoRio.GridPro;
using RennoRio.MovableControls;
using RennoRio.Sig;

namespace RennoRio.Forms.Sig.SigGrids
{
  /// <summary>
  /// Kept out of the designer toolbox. The grid is read-only, so the save, modified and filter
  /// overrides at the end return fixed values.
  /// </summary>
  [ToolboxItem(false)]
  public class PriceDepotGrid : MovableGrid, IRefreshContent
  {
    /// <summary>
    /// Chooses stock or price behaviour. Stock uses the first two combos (depot and amount kind)
    /// and adds a TOTAL column. Prices uses only the third combo (tariff) and takes its decimal
    /// count for cell formatting.
    /// </summary>
    internal GridGamEnum Mode;
    /// <summary>
    /// Created on the first FillWithData call and reused afterwards. The two combo properties
    /// return null until then.
    /// </summary>
    private GamBottomPanel _BottomPanel;
    /// <summary>
    /// Seven tab strips for category levels 3 to 9, stored at index level minus 3, so level 3 sits
    /// at index 0 and level 9 at index 6.
    /// </summary>
    private TabControl[] _CategoriesTabControl;
    /// <summary>
    /// SIG_REG_ID seen on the last completed rebuild. Tab pages and combo lists are reloaded only
    /// when it changes or is blank.
    /// </summary>
    private string _PreviousRegId;
    /// <summary>
    /// Created on the first data binding. Checked true means that rows with no linked record in any
    /// column are currently hidden.
    /// </summary>
    ToolStripMenuItem _ShowAllMenu;

    /// <summary>Return true if exist todisplay</summary>
    internal static bool HasRequiredFields(SigBase sig)
    {
      // True only when at least one gam type exists and the record's field list holds all four
      // pooled field names. Any missing name gives false.
      if (Globals.GamTypCount > 0)
      {
        if (sig.FieldList.ContainsKey(StringTable.StringPool.GetString(1695517)))
          if (sig.FieldList.ContainsKey(StringTable.StringPool.GetString(1695538)))
            if (sig.FieldList.ContainsKey(StringTable.StringPool.GetString(1695559)))
              return sig.FieldList.ContainsKey(StringTable.StringPool.GetString(1695578));
      }
      return false;
    }

    /// <summary>Combo Prix</summary>
    public ComboBoxEx ComboBoxExPrix { get { return _BottomPanel == null ? null : _BottomPanel.ThirdCombo; } }

    /// <summary>Combo Depots</summary>
    public ComboBoxEx ComboBoxDepots { get { return _BottomPanel == null ? null : _BottomPanel.FirstCombo; } }

    /// <summary>Fill with data</summary>
    public override void FillWithData()
    {
      DataTable dataSource = PreFillWithData();
      SigForm sigForm = (SigForm)Form;
      // The tab strips are built once; later calls keep the controls and only replace their pages.
      if (_CategoriesTabControl == null)
      {
        _CategoriesTabControl = new TabControl[7];
        for (int level = 3; level <= 9; level++)
        {
          _CategoriesTabControl[level - 3] = new TabControl();
          _CategoriesTabControl[level - 3].Size = new System.Drawing.Size(698, 20);
          _CategoriesTabControl[level - 3].Dock = DockStyle.Top;
          _CategoriesTabControl[level - 3].Name = "TabCategorie" + level.ToString();
          // TabIndex runs backwards: level 3 gets 6 and level 9 gets 0.
          _CategoriesTabControl[level - 3].TabIndex = 9 - level;
          _CategoriesTabControl[level - 3].SelectedIndexChanged += TabControl1_SelectedIndexChanged;
          Controls.Add(_CategoriesTabControl[level - 3]);
          _CategoriesTabControl[level - 3].BringToFront();
        }
        // Brought in front of all seven strips so that, in WinForms docking order, the grid is
        // laid out after the top-docked strips.
        _grid.BringToFront();
      }

      bool flag = false;
      if (_BottomPanel == null)
      {
        // On crée le panel...
        _BottomPanel = new GamBottomPanel(sigForm, this);
        // Marks that the panel was created during this call, so OnAssociatedPanelCreated is raised
        // once, at the very end.
        flag = true;
        _BottomPanel.Dock = DockStyle.Bottom;
        Controls.Add(_BottomPanel);
        // In Stock mode the tariff combo is hidden. The second combo lists amount kinds with
        // values 1 to 5, plus 7, 8 and 9 when the application kind is MFACT or MFD.
        if (Mode == GridGamEnum.Stock)
        {
          _BottomPanel.ThirdCombo.Visible = false;
          List<TorlevikComboItem> dataSource1 = new List<TorlevikComboItem>();
          dataSource1.Add(new TorlevikComboItem(_Divers.Iif_langue(Globals.Langue, "MONTANT_PORT_SEUL", "MONTANT_PORT_SEUL", "MONTANT_PORT_SEUL"), "1"));
          dataSource1.Add(new TorlevikComboItem(_Divers.Iif_langue(Globals.Langue, "MONTANT_LOYER_SEUL", "MONTANT_LOYER_SEUL", "MONTANT_LOYER_SEUL"), "2"));
          dataSource1.Add(new TorlevikComboItem(_Divers.Iif_langue(Globals.Langue, "MONTANT_COMMISSIONS_SEUL", "MONTANT_COMMISSIONS_SEUL", "MONTANT_COMMISSIONS_SEUL"), "3"));
          dataSource1.Add(new TorlevikComboItem(_Divers.Iif_langue(Globals.Langue, "MONTANT_TAXES_SEUL", "MONTANT_TAXES_SEUL", "MONTANT_TAXES_SEUL"), "4"));
          dataSource1.Add(new TorlevikComboItem(_Divers.Iif_langue(Globals.Langue, "MONTANT_EXCEDENTS_SEUL", "MONTANT_EXCEDENTS_SEUL", "MONTANT_EXCEDENTS_SEUL"), "5"));
          if (Globals.ApplicationKind == MercatorAppl.MFACT || Globals.ApplicationKind == MercatorAppl.MFD)
          {
            dataSource1.Add(new TorlevikComboItem(_Divers.Iif_langue(Globals.Langue, "MONTANT_A_FACTURER", "MONTANT_A_FACTURER", "MONTANT_A_FACTURER"), "7"));
            dataSource1.Add(new TorlevikComboItem(_Divers.Iif_langue(Globals.Langue, "MONTANT_D_A", "MONTANT_D_A", "MONTANT_D_A"), "8"));
            dataSource1.Add(new TorlevikComboItem(_Divers.Iif_langue(Globals.Langue, "MONTANT_S_A", "MONTANT_S_A", "MONTANT_S_A"), "9"));
          }
          _BottomPanel.SecondCombo.DisplayMember = "DISPLAY";
          _BottomPanel.SecondCombo.ValueMember = "VALUE";
          _BottomPanel.SecondCombo.DataSource = dataSource1;
        }
        else
        {
          // In Prices mode only the third combo shows, moved to the first combo's position.
          _BottomPanel.FirstCombo.Visible = false;
          _BottomPanel.SecondCombo.Visible = false;
          _BottomPanel.ThirdCombo.Left = _BottomPanel.FirstCombo.Left;
        }
      }

      StringBuilder stringBuilder1 = new StringBuilder();
      string str1 = sigForm.DataSourceRow["SIG_REG_ID"].ToString().Trim();
      // Reload when the record id is blank or differs from the last one. Otherwise the existing
      // tabs and their selections are kept, so a tab change does not reset them.
      if (str1 == "" || _PreviousRegId != str1)
      {
        for (int index = 3; index <= 9; ++index)
        {
          _CategoriesTabControl[index - 3].Visible = false;
          _CategoriesTabControl[index - 3].TabPages.Clear();
          // A level gets a query only when both its SIG_CODE_GAMME and SIG_CATEGORIE_GAMME fields
          // exist and the category is non-blank. The constant NIVEAU column tags each result table
          // with its level.
          if (sigForm.Sig.FieldList.ContainsKey("SIG_CODE_GAMME" + index.ToString()) && sigForm.Sig.FieldList.ContainsKey("SIG_CATEGORIE_GAMME" + index.ToString()) && sigForm.DataSourceRow["SIG_CATEGORIE_GAMME" + index.ToString()].ToString().Trim() != "")
            stringBuilder1.AppendFormat("; SELECT {0} NIVEAU, * FROM SIG_GAM WHERE SIG_GAMME_ID = '{1}' AND SIG_GAM_CATEGORIE = 0 ORDER BY SIG_GAM_ID ", index, Api.UnquoteFox(sigForm.DataSourceRow["SIG_CATEGORIE_GAMME" + index.ToString()].ToString()));
        }
        // At most one combo list is loaded, and only while that combo is unbound: depots for
        // Stock, tariffs for Prices. Its table comes last in the returned set, which the binding
        // code below relies on.
        if (Mode == GridGamEnum.Stock && _BottomPanel.FirstCombo.DataSource == null)
          stringBuilder1.Append("; SELECT DEP_CODE, '" + (Globals.CurrentUser["UTILISATEUR_LIER_DEPOT"].ToString() == "" || Globals.Params["DEP_DEFAUT"] == "0" ? "" : "*" + Api.UnquoteFox(Globals.CurrentUser["UTILISATEUR_LIER_DEPOT"].ToString()) + "*") + "' + DEP_DESIGNATION DISPLAY FROM SIG_DEP WHERE '1' = '1' ORDER BY 2 ");
        else if (Mode == GridGamEnum.Prices && _BottomPanel.ThirdCombo.DataSource == null)
          stringBuilder1.AppendFormat("SELECT TAR_CODE, TAR_DECIMAL FROM SIG_TARIF WHERE TAR_CODE LIKE '_{0}{1}%' ORDER BY CASE WHEN SUBSTRING(TAR_CODE, 4, 1) = '*' THEN '2' ELSE CASE WHEN TAR_DEFAUT = '*' THEN '1' ELSE TAR_CODE END END", Globals.Langue, Globals.ParamsMap["UTILISATEUR_EXPORTATION_EXE"] == "0" ? "G" : "J");
        DataSet prices = null;
        if (stringBuilder1.ToString() != "")
        {
          prices = Api.Zselect(Globals.RepData, stringBuilder1.ToString());
          // A failed query returns before _PreviousRegId is updated, so the next fill tries the
          // reload again.
          if (prices == null)
            return;
          foreach (DataTable table in prices.Tables)
          {
            // Only category tables carry NIVEAU, and its first row gives the level: NIVEAU 5 fills
            // the strip at index 2. Each page is titled by SIG_GAM_NOM and named by SIG_GAM_ID,
            // and that name is later used as the category id.
            if (table.Columns.Contains("NIVEAU") && table.Rows.Count != 0)
            {
              int index1 = Convert.ToInt32(table.Rows[0]["NIVEAU"]);
              foreach (DataRow row in table.Rows)
              {
                TabPage tabPage = new TabPage(row["SIG_GAM_NOM"].ToString());
                tabPage.Name = row["SIG_GAM_ID"].ToString();
                tabPage.Padding = new Padding(3);
                tabPage.UseVisualStyleBackColor = true;
                _CategoriesTabControl[index1 - 3].TabPages.Add(tabPage);
              }
              // The strips stay hidden for a blank record id, even though their pages are loaded.
              _CategoriesTabControl[index1 - 3].Visible = str1 != "";
            }
          }
        }

        if (Mode == GridGamEnum.Stock && _BottomPanel.FirstCombo.DataSource == null)
        {
          // Appends an "all depots" row with an empty DEP_CODE; selecting it drops the depot
          // filter from the data query.
          DataRow row = prices.Tables[prices.Tables.Count - 1].NewRow();
          row["DEP_CODE"] = "";
          row["DISPLAY"] = _Divers.Iif_langue(Globals.Langue, " <Tous>", " <Tous les dépôts>", " <All depots>");
          prices.Tables[prices.Tables.Count - 1].Rows.Add(row);
          _BottomPanel.FirstCombo.DisplayMember = "DISPLAY";
          _BottomPanel.FirstCombo.ValueMember = "DEP_CODE";
          _BottomPanel.FirstCombo.DataSource = prices.Tables[prices.Tables.Count - 1];
          _BottomPanel.FirstCombo.SelectedIndex = Api.FindRowInDataTable(prices.Tables[prices.Tables.Count - 1], "DEP_CODE", Globals.DepotDefCustom);
          // Shown only with more than two rows, that is, at least two real depots besides the
          // added row.
          _BottomPanel.FirstCombo.Visible = prices.Tables[prices.Tables.Count - 1].Rows.Count > 2;
        }
        else if (Mode == GridGamEnum.Prices && _BottomPanel.ThirdCombo.DataSource == null)
        {
          _BottomPanel.ThirdCombo.DisplayMember = "TAR_CODE";
          _BottomPanel.ThirdCombo.ValueMember = "TAR_CODE";
          _BottomPanel.ThirdCombo.DataSource = prices.Tables[prices.Tables.Count - 1];
          // Picks the third tariff in the sort order above when UTILISATEUR_EXPORTATION_EXE is
          // "0", and the second otherwise.
          _BottomPanel.ThirdCombo.SelectedIndex = Globals.ParamsMap["UTILISATEUR_EXPORTATION_EXE"] == "0" ? 2 : 1;
        }
      }
      _PreviousRegId = str1;

      // Columns are rebuilt on every fill because their number follows the column definitions
      // returned for the record's SIG_FOU_ID.
      if (_grid.Columns.Count > 0)
        _grid.Columns.Clear();
      if (Mode == GridGamEnum.Stock)
      {
        // Handlers are detached and the combos disabled before rebinding. This stops selection
        // changes made during the rebuild from starting FillWithData again; the handler also
        // ignores disabled combos.
        _BottomPanel.FirstCombo.SelectedIndexChanged -= new EventHandler(CommonComboBoxSelectedIndexChanged);
        _BottomPanel.SecondCombo.SelectedIndexChanged -= new EventHandler(CommonComboBoxSelectedIndexChanged);
      }
      else
        _BottomPanel.ThirdCombo.SelectedIndexChanged -= new EventHandler(CommonComboBoxSelectedIndexChanged);
      _BottomPanel.FirstCombo.Enabled = false;
      _BottomPanel.SecondCombo.Enabled = false;
      _BottomPanel.ThirdCombo.Enabled = false;
      // With a blank dimension id, SIG_FOU_ID or SIG_UNI_ID, the method stops here. The grid is
      // left without columns and the combos stay disabled and detached until a later fill gets
      // through.
      if (sigForm.DataSourceRow["SIG_DIM1_ID"].ToString().Trim() == "" || sigForm.DataSourceRow["SIG_DIM2_ID"].ToString().Trim() == "" || (sigForm.DataSourceRow["SIG_FOU_ID"].ToString().Trim() == "" || sigForm.DataSourceRow["SIG_UNI_ID"].ToString().Trim() == ""))
        return;
      // Each returned row defines one price column. Its 1-based position n ties it to the data
      // columns SIG_GAM_GIN_COLn and SIG_GAM_GIN_ID_COLn.
      DataSet zselect = Api.Zselect(Globals.RepData, "EXEC SIG_PRIX_COLONNE_CREER @SIG_FOU_ID", new MercatorSqlParam("@SIG_FOU_ID", sigForm.DataSourceRow["SIG_FOU_ID"], SqlDbType.Char));
      if (zselect == null)
        return;
      Api.TrimEndDataSet(zselect);
      StringBuilder stringBuilder2 = new StringBuilder();
      for (int level = 3; level <= 9; ++level)
      {
        // Adds one sub-select per level whose strip has a selected tab, filtering PRX_PRIX by that
        // tab's name.
        if (_CategoriesTabControl[level - 3].TabPages.Count != 0 && _CategoriesTabControl[level - 3].SelectedTab != null)
          stringBuilder2.Append("; SELECT GAM_" + level.ToString() + "_ID FROM PRX_PRIX WHERE SIG_GAM_CATEGORIE_ID = '" + Api.UnquoteFox(_CategoriesTabControl[level - 3].SelectedTab.Name) + "' ");
      }
      DataTable dataTable = zselect.Tables[0];
      stringBuilder1 = new StringBuilder("DECLARE @PRX_ID INT; ");
      // Column position counter. The loops over dataTable here, in the TOTAL sum and in the column
      // creation all walk it in the same order, so position n means the same column in each.
      int PRX_ID = 1;
      foreach (DataRow row in dataTable.Rows)
      {
        // Stock uses the chosen amount kind, or "<<TOUS>>" when none is selected. Prices uses the
        // tariff code, or "BASE".
        string str2 = Mode == GridGamEnum.Stock ? (_BottomPanel.SecondCombo.SelectedValue == null ? "<<TOUS>>" : _BottomPanel.SecondCombo.SelectedValue.ToString()) : (_BottomPanel.ThirdCombo.SelectedValue == null ? "BASE" : _BottomPanel.ThirdCombo.SelectedValue.ToString());
        // For column n, reads the column named after its libellé plus "_ID" (a libellé "PV" gives
        // [PV_ID]) into @PRX_ID. It then records the libellé with n in #SIG_GAM_PRIX_LIB.
        stringBuilder1.Append(" SELECT @PRX_ID = " + QuoteIdentifier(row["SIG_PRX_COLONNE_LIBELLE"].ToString() + "_ID") + " FROM SIG_PRX_COLONNE WHERE SIG_PRX_COLONNE_ID = '" + Api.UnquoteFox(str2) + "' AND SIG_PRX_COLONNE_PRIX" + PRX_ID.ToString() + " ");
        StringBuilder stringBuilder7 = stringBuilder1;
        string str4 = "; INSERT INTO #SIG_GAM_PRIX_LIB ( SIG_PRX_COLONNE_LIBELLE, SIG_PRX_COLONNE_ID ) VALUES ('" + Api.UnquoteFox(row["SIG_PRX_COLONNE_LIBELLE"].ToString()) + "', " + PRX_ID.ToString() + ") ";
        stringBuilder7.Append(str4);
        ++PRX_ID;
      }
      // The level sub-selects are wrapped in a derived table aliased XX.
      stringBuilder1.Append("; SELECT * FROM ( ").Append(stringBuilder2.ToString()).Append(" )  XX");
      if (Mode == GridGamEnum.Stock)
      {
        // Stock rows are kept only when character 57 of PRX_CONDITION is '1', then narrowed to the
        // chosen depot unless the "all" row is selected. ORDER BY 8 sorts on the eighth column.
        stringBuilder1.Append(" WHERE SUBSTRING(PRX_CONDITION, 57, 1) = '1' ");
        if (_BottomPanel.FirstCombo.SelectedValue != null && _BottomPanel.FirstCombo.SelectedValue.ToString() != "")
          stringBuilder1.Append(" AND DEP_CODE  = '" + Api.UnquoteFox(_BottomPanel.FirstCombo.SelectedValue.ToString()) + "' ");
        stringBuilder1.Append(" ORDER BY 8 ");
      }
      // This second result table supplies the header text of the title column.
      stringBuilder1.Append(" SELECT * FROM SIG_GAM_PRIX ORDER BY SIG_PRX_COLONNE_ID ");
      DataSet MercatorDataSource = Api.Zselect(Globals.RepData, stringBuilder1.ToString(), new MercatorSqlParam("@SIG_DIM1_ID", sigForm.DataSourceRow["SIG_DIM1_ID"], SqlDbType.Char), new MercatorSqlParam("@SIG_DIM2_ID", sigForm.DataSourceRow["SIG_DIM2_ID"], SqlDbType.Char));
      if (MercatorDataSource == null)
        return;
      Api.TrimEndDataSet(MercatorDataSource);

      if (Mode == GridGamEnum.Stock)
      {
        // TOTAL is the sum of SIG_GAM_GIN_COL1 to n over the defined columns, skipping nulls:
        // values 2, null and 5 give 7.
        foreach (DataRow row in MercatorDataSource.Tables[0].Rows)
        {
          PRX_ID = 1;
          double num = 0.0;
          foreach (DataRow row2 in dataTable.Rows)
          {
            if (row["SIG_GAM_GIN_COL" + PRX_ID.ToString()] != DBNull.Value)
              num += Convert.ToDouble(row["SIG_GAM_GIN_COL" + PRX_ID.ToString()]);
            PRX_ID++;
          }
          row["TOTAL"] = num;
        }
      }

      // True only on the first binding, when the grid event handlers and the context menu item are
      // set up.
      bool flag1 = _grid.DataSource == null;
      _grid.BlockCtrlArrows = true;
      _grid.AutoGenerateColumns = false;
      _grid.AllowRupture = false;
      _grid.DataSource = MercatorDataSource.Tables[0];
      _grid.ReadOnly = true;
      _grid.Columns.Add("SIG_GAM_GIN_TITRE", MercatorDataSource.Tables[1].Rows[0]["SIG_PRX_COLONNE_LIBELLE"].ToString());
      // Widths are parameter strings scaled by 1.25, so a COL_WIDTH_Titre of "100" gives 125
      // pixels; a non-numeric value makes double.Parse throw.
      _grid.Columns["SIG_GAM_GIN_TITRE"].Width = (int)((double.Parse(Globals.ParamsMap["COL_WIDTH_Titre"]) * 1.25));
      _grid.Columns["SIG_GAM_GIN_TITRE"].DataPropertyName = "SIG_GAM_GIN_TITRE";
      PRX_ID = 1;
      foreach (DataRow row in dataTable.Rows)
      {
        // Each defined column yields a visible value column and a hidden id column. The Tag keeps
        // the libellé, which a duplicate copies into SIG_CATEGORIE_GAMME1.
        Dialogs2.PanelTextColumn gamGridColumn = new Dialogs2.PanelTextColumn();
        gamGridColumn.Name = "SIG_GAM_GIN_COL" + PRX_ID.ToString();
        gamGridColumn.HeaderText = row["SIG_GAM_NOM"].ToString();
        gamGridColumn.Width = (int)((double.Parse(Globals.ParamsMap["COL_WIDTH_Prix"]) * 1.25));
        gamGridColumn.DataPropertyName = gamGridColumn.Name;
        gamGridColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
        gamGridColumn.DefaultCellStyle.Format = Globals.PictQ;
        gamGridColumn.Tag = row["SIG_PRX_COLONNE_LIBELLE"].ToString();
        _grid.Columns.Add(gamGridColumn);
        DataGridViewTextBoxColumn textBoxColumn = new DataGridViewTextBoxColumn();
        textBoxColumn.Name = "SIG_GAM_GIN_ID_COL" + PRX_ID.ToString();
        textBoxColumn.Visible = false;
        textBoxColumn.DataPropertyName = textBoxColumn.Name;
        _grid.Columns.Add(textBoxColumn);
        ++PRX_ID;
      }
      if (Mode == GridGamEnum.Stock)
      {
        _grid.Columns.Add("TOTAL", "TOTAL");
        _grid.Columns["TOTAL"].Width = (int)((double.Parse(Globals.ParamsMap["COL_WIDTH_Titre"]) * 1.25));
        _grid.Columns["TOTAL"].DataPropertyName = "TOTAL";
        _grid.Columns["TOTAL"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
        _grid.Columns["TOTAL"].DefaultCellStyle.Format = Globals.PictQ;
      }
      // Hidden row id, which a duplicate copies into SIG_CATEGORIE_GAMME2.
      _grid.Columns.Add("SIG_GAM_GIN_ID", "SIG_GAM_GIN_ID");
      _grid.Columns["SIG_GAM_GIN_ID"].Visible = false;
      _grid.Columns["SIG_GAM_GIN_ID"].DataPropertyName = "SIG_GAM_GIN_ID";
      OnAfterColumnsCreated();
      if (flag1)
      {
        _grid.PrefUserName = "";
        _grid.CellFormatting += new DataGridViewCellFormattingEventHandler(_grid_CellFormatting);
        _grid.CellDoubleClick += new DataGridViewCellEventHandler(_grid_CellDoubleClick);
        _grid.Sorted += new EventHandler(_grid_Sorted);
        _grid.ContextMenuStripGrid.Items.Add(new ToolStripSeparator());
        _ShowAllMenu = new ToolStripMenuItem(Api.Proper(_Divers.Iif_langue(Globals.Langue, "Montrer tout", "Show all rows", "Montrer tout")));
        _ShowAllMenu.Click += CommonShowAll;
        _grid.ContextMenuStripGrid.Items.Add(_ShowAllMenu);
        // When the pooled parameter is "1", rows without links are hidden on the first load.
        if (Globals.ParamsMap.ContainsKey(StringTable.StringPool.GetString(967295)) && Globals.ParamsMap[StringTable.StringPool.GetString(967295)] == "1")
          CommonShowAll(null, null);
      }
      else if (_ShowAllMenu.Checked)
      {
        _ShowAllMenu.Checked = false;
        CommonShowAll(null, null);
      }
      _BottomPanel.FirstCombo.Enabled = true;
      _BottomPanel.SecondCombo.Enabled = true;
      _BottomPanel.ThirdCombo.Enabled = true;
      if (Mode == GridGamEnum.Stock)
      {
        _BottomPanel.FirstCombo.SelectedIndexChanged += new EventHandler(CommonComboBoxSelectedIndexChanged);
        _BottomPanel.SecondCombo.SelectedIndexChanged += new EventHandler(CommonComboBoxSelectedIndexChanged);
      }
      else
        _BottomPanel.ThirdCombo.SelectedIndexChanged += new EventHandler(CommonComboBoxSelectedIndexChanged);
      if (!flag)
        return;
      OnAssociatedPanelCreated(_BottomPanel);
    }

    private static string QuoteIdentifier(string name)
    {
      // Wraps the name in brackets and doubles each closing bracket, so "A]B" becomes "[A]]B]".
      return "[" + name.Replace("]", "]]") + "]";
    }

    /// <summary>
    /// Toggles between two states. When checked, every row is shown and the item is unchecked.
    /// Otherwise, rows whose SIG_GAM_GIN_ID_COL cells are all blank are hidden and the item is
    /// checked.
    /// </summary>
    private void CommonShowAll(object sender, EventArgs e)
    {
      if (_ShowAllMenu.Checked)
      {
        foreach (DataGridViewRow row in _grid.Rows)
          row.Visible = true;
      }
      else
      {
        // The current cell is cleared first because DataGridView refuses to hide the row that
        // holds it.
        _grid.CurrentCell = null;
        foreach (DataGridViewRow row in _grid.Rows)
        {
          bool flag = true;
          foreach (DataGridViewColumn column in _grid.Columns)
          {
            if (column.Name.StartsWith("SIG_GAM_GIN_ID_COL") && row.Cells[column.Name].Value.ToString().Trim() != "")
            {
              flag = false;
              break;
            }
          }
          row.Visible = !flag;
        }
      }
      _ShowAllMenu.Checked = !_ShowAllMenu.Checked;
    }

    private void CommonComboBoxSelectedIndexChanged(object sender, EventArgs e)
    {
      ComboBoxEx comboBoxEx = (ComboBoxEx)sender;
      // Skips changes raised while FillWithData keeps the combos disabled.
      if (!comboBoxEx.Enabled)
        return;
      FillWithData();
    }

    private void TabControl1_SelectedIndexChanged(object sender, EventArgs e)
    {
      TabControl tabControl = (TabControl)sender;
      // Skips events raised while pages are cleared or when no tab is selected.
      if (tabControl.TabCount == 0 || tabControl.SelectedTab == null)
        return;
      FillWithData();
    }

    ///<summary>_grid_CellFormatting</summary>
    ///<param name="sender">env.</param>
    ///<param name="e">DataGridViewCellFormattingEventArgs</param>
    private void _grid_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
    {
      // Only value cells are styled; header cells (index -1) and other columns are skipped.
      if (e.ColumnIndex <= -1 || e.RowIndex <= -1 || !_grid.Columns[e.ColumnIndex].Name.StartsWith("SIG_GAM_GIN_COL"))
        return;
      string index = _grid.Columns[e.ColumnIndex].Name.Replace("SIG_GAM_GIN_COL", "SIG_GAM_GIN_ID_COL");
      // White when the matching hidden id links to a record, light grey when it is blank.
      e.CellStyle.BackColor = !(_grid.Rows[e.RowIndex].Cells[index].Value.ToString().Trim() == "") ? Color.White : Color.LightGray;
      if (Mode != GridGamEnum.Prices || !_BottomPanel.ThirdCombo.Enabled || _BottomPanel.ThirdCombo.DataSource == null || _BottomPanel.ThirdCombo.SelectedValue == null)
        return;
      // The selected tariff's TAR_DECIMAL sets the format: 2 gives "c.00" and 0 gives "c".
      int aIntLowPrecision = Convert.ToInt32(((DataTable)_BottomPanel.ThirdCombo.DataSource).Rows[_BottomPanel.ThirdCombo.SelectedIndex]["TAR_DECIMAL"]);
      e.CellStyle.Format = "c" + Api.Iif(aIntLowPrecision > 0, ".", "") + Api.Replicate("0", aIntLowPrecision);
    }

    ///<summary>_grid_CellDoubleClick</summary>
    ///<param name="sender">env.</param>
    ///<param name="e">DataGridViewCellEventArgs</param>
    private void _grid_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
    {
      if (e.ColumnIndex <= -1 || e.RowIndex <= -1 || !_grid.Columns[e.ColumnIndex].Name.StartsWith("SIG_GAM_GIN_COL"))
        return;
      SigForm form = (SigForm)Form;
      // The current record must be written first; if Write fails, the double-click does nothing.
      if (!form.Sig.Write(form))
        return;
      string index = _grid.Columns[e.ColumnIndex].Name.Replace("SIG_GAM_GIN_COL", "SIG_GAM_GIN_ID_COL");
      string str = _grid.Rows[e.RowIndex].Cells[index].Value.ToString().Trim();
      if (str == "")
      {
        // A blank id leads to a duplicate, but only when the validate button is enabled and the
        // user answers yes.
        if (!form.valider.Enabled || !Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, "Choix d'une gamme nulle", "Choice of zero gam", "Choix d'une gamme nulle")))
          return;
        Dialogs2.PanelTextColumn gamGridColumn = (Dialogs2.PanelTextColumn)_grid.Columns[e.ColumnIndex];
        // Slot 0 holds the column Tag and slot 1 the row's SIG_GAM_GIN_ID. Slots 2 to 8 hold the
        // selected tab names of levels 3 to 9, and a null slot leaves its field as duplicated.
        string[] strArray = new string[9]
        {
          gamGridColumn.Tag.TrimEnd(new char[0]),
          _grid.Rows[e.RowIndex].Cells["SIG_GAM_GIN_ID"].Value.ToString().TrimEnd(new char[0]),
          null,
          null,
          null,
          null,
          null,
          null,
          null
        };
        for (int index1 = 3; index1 <= 9; ++index1)
        {
          if (_CategoriesTabControl[index1 - 3].TabPages.Count != 0 && _CategoriesTabControl[index1 - 3].SelectedTab != null)
            strArray[index1 - 1] = _CategoriesTabControl[index1 - 3].SelectedTab.Name;
          else
            strArray[index1 - 1] = null;
        }
        form.Sig.RecordDuplicate(form);
        // Slot k-1 goes to SIG_CATEGORIE_GAMMEk, so the level 3 tab name lands in
        // SIG_CATEGORIE_GAMME3.
        for (int index1 = 1; index1 <= 9; ++index1)
        {
          if (strArray[index1 - 1] != null)
            form.DataSourceRow["SIG_CATEGORIE_GAMME" + index1.ToString()] = strArray[index1 - 1];
        }
        int result = 0;
        // A non-numeric value leaves 0 and nothing is cleared. Values 1 to 3 blank
        // SIG_NIVEAU_PRIX_DERNIER1 to 3.
        int.TryParse(Globals.ParamsMap["SIG_NIVEAU_PRIX_DERNIER"], out result);
        if (result >= 1 && result <= 3)
          form.DataSourceRow["SIG_NIVEAU_PRIX_DERNIER" + result] = "";
        // Returns the form to its first tab to show the duplicated record.
        form.TabStrip.Tabs[0].PerformClick();
      }
      else
      {
        // Clicking a cell that links to the record already shown does nothing; any other id is
        // passed to Sig.Show.
        if (!(str != form.DataSourceRow["SIG_REG_ID"].ToString()))
          return;
        form.Sig.Show(_grid.Rows[e.RowIndex].Cells[index].Value.ToString().Trim());
      }
    }

    /// <summary>Tri du Grid</summary>
    ///<param name="sender">Env</param>
    ///<param name="e">EventArgs</param>
    private void _grid_Sorted(object sender, EventArgs e)
    {
      // After a sort, an active hiding is applied again to the reordered rows by unchecking and
      // running CommonShowAll.
      if (!_ShowAllMenu.Checked)
        return;
      _ShowAllMenu.Checked = false;
      CommonShowAll(null, null);
    }

    /// <summary>IRefreshContent.RefreshContent</summary>
    public void RefreshContent()
    {
      // Reruns the whole fill, reloading categories and combo lists only if the record id changed.
      FillWithData();
    }

    /// <summary>Modified</summary>
    public override bool IsModified { get { return false; } }

    /// <summary>Saving</summary>
    public override bool Write(SqlConnection connection, SqlTransaction transaction) { return true; }

    /// <summary>Possible to filter</summary>
    public override bool Filtrable { get { return false; } }

    /// <summary>Preparation to filter...</summary>
    public override void FilterPrepare() { }

    /// <summary>Filter</summary>
    public override string Filter() { return ""; }
  }
}
