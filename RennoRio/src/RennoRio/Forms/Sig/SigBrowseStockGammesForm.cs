/*
 * Shows a stock item in a three-tab dialog: depot availability, prices, and an optional
 * quantity-entry page. The constructor stores the stock row, calling form, depot and price tables
 * and the dataset. Load then builds the pages, choosing the depot for the first page from the user
 * record or the calling billing form, and a price-row index for the second page. Once the pages
 * have loaded from the dataset, the form drops its reference to it. A customizer created by
 * reflection is called at the end of Load and on FormClosed when it implements the matching
 * interface; keys switch tabs, cancel, or confirm quantities.
 */
#region Using Directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Data;

using MercatorApi;
using RennoRio;
using RennoRio._BaseClasses;
using RennoRio.Sig;

using System.Collections.Generic;

using RennoRio.Forms.Sig.SigClasses;
using static RennoRio.Engine.Gescom.Billing;
using RennoRio.Forms.Billing;
using RennoRio.ICustomizers;
using Dialogs2;

#endregion
namespace RennoRio.Forms.Sig
{
  public class SigBrowseStockGammesForm : BaseForm
  {
    private DataRow _dr_Stock;
    private System.Windows.Forms.Form _formContext;
    private DataTable _dt_magasins;
    private DataTable _dt_Prix;
    private DataSet _ds_tab;
    private bool hideQuantitiesPage;
    private RennoRio.Forms.Quamebex.QuamebexClasses.QuamebexBrowseStockGammesPage1 page1;
    private RennoRio.Forms.Quamebex.QuamebexClasses.QuamebexBrowseStockGammesPage2 page2;
    private SigBrowseStockGammesPage3 page3;
    private System.ComponentModel.IContainer components;
    private RennoRio._BaseClasses.TabStrip tabStrip1;
    private PageTabItem tabItem1;
    private PageTabItem tabItem2;
    private PageTabItem tabItem3;
    internal RennoRio._BaseClasses.LabelX stockCodeLabel;
    internal RennoRio._BaseClasses.LabelX stockNameLabel;

    RennoRio.Sig.SigStock _sigStock = (RennoRio.Sig.SigStock)(RennoRio.Sig._SigsStatic.SigByModule(RennoRio.Sig._SigEnum.STOCK));
    /// <summary>
    /// The customizer is built from a type name at field initialization; Load and FormClosed check
    /// it for null and for the needed interface before calling it.
    /// </summary>
    object customizer = _Divers.InstanciateObjectWithReflection(
      "RennoRio.Customizers.CustomerObvaniaLocal.BrowseStockGammes.SigBrowseStockGammesForm",
      "customizer");
    internal Dictionary<string, double> quantities = new Dictionary<string, double>();

    /// <summary>
    /// The arguments are stored before InitializeComponent, but the pages are only built in Load,
    /// so the tables and dataset must still be valid when the form is shown. dr_stock must contain
    /// MAG_LIB and AEM_CODE.
    /// </summary>
    public SigBrowseStockGammesForm(DataRow dr_stock, System.Windows.Forms.Form formContext, DataTable dt_magasins, DataTable dt_prix, DataSet ds_tab, bool hideQuantitiesPage)
      : base("SigBrowseStockGammesForm")
    {
      this._dr_Stock = dr_stock;
      this._formContext = formContext;
      this._dt_magasins = dt_magasins;
      this._dt_Prix = dt_prix;
      this._ds_tab = ds_tab;
      this.hideQuantitiesPage = hideQuantitiesPage;

      // This call is required by the Windows.Forms Designer.
      InitializeComponent();

      if (!Globals.DesignMode)
      {
        this.TouchControls.Add(tabStrip1);
      }

      this.Text = _Divers.Iif_langue(Globals.Langue,
        "Sélection Stock-Gamme"
        , "Stock-Gamma Selectie"
        , "Stock-Range selection");

      stockNameLabel.Text = dr_stock["MAG_LIB"].ToString();
      stockCodeLabel.Text = dr_stock["AEM_CODE"].ToString();
    }

    #region Properties

    public RennoRio.Forms.Quamebex.QuamebexClasses.QuamebexBrowseStockGammesPage1 Page1
    {
      get { return page1; }
    }

    public RennoRio.Forms.Quamebex.QuamebexClasses.QuamebexBrowseStockGammesPage2 Page2
    {
      get { return page2; }
    }

    public SigBrowseStockGammesPage3 Page3
    {
      get { return page3; }
    }

    /// <summary>
    /// Each grid accessor returns null until Load creates its page; Grid3 stays null for good when
    /// hideQuantitiesPage is true.
    /// </summary>
    public RennoRio.GridPro.DataGridViewXPro Grid1
    {
      get
      {
        if (page1 == null)
        {
          return null;
        }
        return page1.mainGrid;
      }
    }

    public RennoRio.GridPro.DataGridViewXPro Grid2
    {
      get
      {
        if (page2 == null)
        {
          return null;
        }
        return page2.mainGrid;
      }
    }

    public RennoRio.GridPro.DataGridViewXPro Grid3
    {
      get
      {
        if (page3 == null)
        {
          return null;
        }
        return page3.mainGrid;
      }
    }

    #endregion

    #region Form event handlers

    /// <summary>
    /// idxDisplayGrid1 uses -1 as "not yet chosen" and is resolved after the billing block; -2, set
    /// for purchase documents, passes unchanged to BindPrix.
    /// </summary>
    private void SigBrowseStockGammesForm_Load(object sender, System.EventArgs e)
    {
      string enabledDepot = Globals.ParamsMap["FENETRE_GAM_DISPO"];
      int idxDisplayGrid1 = -1;
      int nbPID = 0;

      string DPTquantité = Globals.DepotDefCustom;

      if (Globals.CurrentUser["DEPOT_QUANTITE"].ToString() != "")
      {
        // The user's depot replaces the default only when its list does not contain the default
        // depot padded to 10 characters; the first 10 characters are then taken as the depot code.
        if (!Globals.CurrentUser["DEPOT_QUANTITE"].ToString().Contains(Globals.DepotDefCustom.PadRight(10)))
        {
          DPTquantité = Globals.CurrentUser["DEPOT_QUANTITE"].ToString().Substring(0, 10);
        }

      }

      if (this._formContext is RennoRio.Forms.Billing.BillingForm)
      {
        RennoRio.Forms.Billing.BillingForm cb = (BillingForm)this._formContext;

        if (cb.BillingEngine.TypeVA == RennoRio.Engine.Gescom.Billing.TypeVAEnum.Purchase)
        {
          idxDisplayGrid1 = -2;
        }
        else if (Globals.ParamsMap["AFF_DPT_LIGNES"] == "O")
        {
          idxDisplayGrid1 = -1;
        }
        else
        {
          nbPID = cb.BillingEngine.TypeVA == RennoRio.Engine.Gescom.Billing.TypeVAEnum.Purchase ? 0 : System.Convert.ToInt32(cb.BillingEngine.PIEDS["FAA_NBPID"]);
          int triPID = System.Convert.ToInt32(cb.BillingEngine.PIEDS[FacturePiedsPlugin._GenericStatusTagName]);

          // Worked example: two footer entries (nbPID = 2) with status 6 give 2*2+2 = 6; with
          // status below 6 they give 5. With no entries, status 6 gives 2 and a lower status gives
          // 1. Any other combination stays -1.
          if (nbPID > 0 && triPID == 6)
          {
            idxDisplayGrid1 = (nbPID * 2) + 2;
          }
          else if (nbPID > 0 && triPID < 6)
          {
            idxDisplayGrid1 = (nbPID * 2) + 1;
          }
          else if (nbPID == 0 && triPID == 6)
          {
            idxDisplayGrid1 = 2;
          }
          else if (nbPID == 0 && triPID < 6)
          {
            idxDisplayGrid1 = 1;
          }
          else
          {
            idxDisplayGrid1 = -1;
          }

          // The chosen index must leave room for two more rows in the price table: index 5 needs
          // at least 7 rows, otherwise it falls back to -1.
          if (idxDisplayGrid1 + 2 > _dt_Prix.Rows.Count)
          {
            idxDisplayGrid1 = -1;
          }
        }


        // In a billing context the depot always comes from the document. The current line's
        // DPT_DRP is used when that column exists and is non-empty; otherwise the footer's DPT_DRP
        // is used. This overrides the user-based choice made above.
        if (cb.LinesEditor != null)
        {
          if (cb.LinesEditor.Grid.CurrentRow != null)
          {
            if (cb.LinesEditor.Grid.Columns.Contains("DPT_DRP"))
            {
              DPTquantité = cb.LinesEditor.Grid.CurrentRow.Cells["DPT_DRP"].Value.ToString() != "" ? cb.LinesEditor.Grid.CurrentRow.Cells["DPT_DRP"].Value.ToString() : cb.BillingEngine.PIEDS["DPT_DRP"].ToString();
            }
            else
            {
              DPTquantité = cb.BillingEngine.PIEDS["DPT_DRP"].ToString();
            }
          }
          else
          {
            DPTquantité = cb.BillingEngine.PIEDS["DPT_DRP"].ToString();
          }
        }
        else
        {
          DPTquantité = cb.BillingEngine.PIEDS["DPT_DRP"].ToString();
        }
      }

      // An unresolved index becomes 2 when FENETRE_GAM_DISPO is "N", and 1 otherwise.
      if (idxDisplayGrid1 == -1)
      {
        if (enabledDepot == "N")
        {
          idxDisplayGrid1 = 2;
        }
        else
        {
          idxDisplayGrid1 = 1;
        }
      }

      this.SuspendLayout();
      this.DoubleBuffered = true;


      // Ajout des pages d
      page1 = new RennoRio.Forms.Quamebex.QuamebexClasses.QuamebexBrowseStockGammesPage1();
      page1.currentRow = _dr_Stock;
      page1.mode = RennoRio.Forms.Sig.SigClasses.SigBrowseStockGammesPage.SigBrowseStockGammesEnum.Stock;
      this.tabItem1.Page = page1;

      Controls.Add(page1);

      // The depot binding is done before LoadTabsAndGrid, so the grid loads against the selected
      // depot.
      page1.BindDepotsAndDispo(_dt_magasins, DPTquantité);
      page1.LoadTabsAndGrid(this._ds_tab);

      this.tabItem1.Text = _Divers.Iif_langue(Globals.Langue,
        "Stock"
        , "Stock"
        , "Stock");

      page2 = new RennoRio.Forms.Quamebex.QuamebexClasses.QuamebexBrowseStockGammesPage2();
      page2.currentRow = _dr_Stock;
      page2.mode = RennoRio.Forms.Sig.SigClasses.SigBrowseStockGammesPage.SigBrowseStockGammesEnum.Price;
      this.tabItem2.Page = page2;

      // The price binding must precede LoadTabsAndGrid for the same reason; it receives the index
      // or -2 computed above.
      page2.BindPrix(_dt_Prix, idxDisplayGrid1);

      page2.LoadTabsAndGrid(this._ds_tab);
      Controls.Add(page2);

      this.tabItem2.Text = _Divers.Iif_langue(Globals.Langue,
        "Quantité"
        , "Aantal"
        , "Quantity");
      this.tabItem2.AttachedControl = page2;

      if (hideQuantitiesPage)
      {
        // Removing the tab, not just hiding it, means the loop below and the start-page index
        // count only two tabs.
        tabStrip1.Tabs.Remove(tabItem3);
      }
      else
      {
        page3 = new SigBrowseStockGammesPage3();
        page3.currentRow = _dr_Stock;
        page3.mode = RennoRio.Forms.Sig.SigClasses.SigBrowseStockGammesPage.SigBrowseStockGammesEnum.Quantity;
        this.tabItem3.Page = page3;

        page3.LoadTabsAndGrid(this._ds_tab);

        this.Controls.Add(page3);

        this.tabItem3.Text = _Divers.Iif_langue(Globals.Langue,
          "Quantités"
          , "Aantallen"
          , "Quantities");
      }

      // Every page has now loaded from the dataset, so the reference is released here.
      this._ds_tab = null;

      // Each page is docked and brought to front. When AFF_PRIX_INITIAL is "O", every tab is
      // selected in turn; any tab chosen here is replaced by the selection made after the loop.
      foreach (PageTabItem elem_onglet in tabStrip1.Tabs)
      {
        elem_onglet.Page.BringToFront();
        elem_onglet.Page.Dock = DockStyle.Fill;
        elem_onglet.Page.ResumeLayout(false);
        if (Globals.ParamsMap.ContainsKey("AFF_PRIX_INITIAL"))
        {
          if (Globals.ParamsMap["AFF_PRIX_INITIAL"] == "O")
          {
            tabStrip1.SelectedTab = elem_onglet;
          }
        }
      }
      this.ResumeLayout(false);

      // SELECTION DE L'ONGLET OUVERT (Si stocké dans les préférences de l'utilisateur...)
      int IndexOngletDefaut = MercatorApi.Api.ValSafeInt(Globals.ParamsMap["STK_GA_STARTFIRSTPAGE"]);
      // STK_GA_STARTFIRSTPAGE is 1-based. For example, 3 with the quantities page removed exceeds
      // the two remaining tabs, so the first tab is used.
      if ((IndexOngletDefaut > 0) && (IndexOngletDefaut <= tabStrip1.Tabs.Count))
      {
        tabStrip1.SelectedTab = tabStrip1.Tabs[IndexOngletDefaut - 1];
      }
      else
      {
        tabStrip1.SelectedTab = tabItem1;
      }

      // The customizer runs last, so it sees fully built pages and the final tab selection.
      if (customizer != null
        && customizer is IFormLoadCustomizer)
      {
        IFormLoadCustomizer customizer2 = (IFormLoadCustomizer)customizer;
        customizer2.FormLoadCustomize(this);
      }

    }

    /// <summary>
    /// This relies on Load having set SelectedTab to a tab whose Page exists.
    /// </summary>
    private void SigBrowseStockGammesForm_Shown(object sender, System.EventArgs e)
    {
      PageTabItem aux_page = (PageTabItem)tabStrip1.SelectedTab;
      aux_page.Page.FocusFirstFilledCell();
    }

    /// <summary>
    /// Keys.Next and Keys.Prior are Page Down and Page Up. Setting DialogResult on Escape closes
    /// the dialog as cancelled.
    /// </summary>
    private void SigBrowseStockGammesForm_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
    {
      if (e.KeyCode == Keys.Next)
      {
        if (tabStrip1.SelectedTab != null)
        {
          _Divers.TabStripNextTabOnKey(tabStrip1, e);
          return;
        }
      }

      if (e.KeyCode == Keys.Prior)
      {
        if (tabStrip1.SelectedTab != null)
        {
          _Divers.TabStripPreviousTabOnKey(tabStrip1, e);
          return;
        }
      }

      if (e.KeyCode == Keys.Escape)
      {
        this.DialogResult = DialogResult.Cancel;
        return;
      }

      // End acts only on the quantities tab. The OK button takes focus before values are
      // collected, and the key is consumed on every tab.
      if (e.KeyCode == Keys.End)
      {
        if (tabStrip1.SelectedTab == tabItem3)
        {
          page3.buttonOk.Focus();
          page3.CollectValuesAndClose();
        }
        return;
      }
    }

    /// <summary>
    /// Shared by all three tabs. The tab is selected only if needed, then focus moves into its
    /// page.
    /// </summary>
    private void tabItem_Click(object sender, System.EventArgs e)
    {
      PageTabItem aux_tabItem = (PageTabItem)sender;
      if (tabStrip1.SelectedTab != aux_tabItem)
        tabStrip1.SelectedTab = aux_tabItem;

      aux_tabItem.Page.FocusFirstFilledCell();
    }

    private void SigBrowseStockGammesForm_FormClosed(object sender, FormClosedEventArgs e)
    {
      if (customizer != null
        && customizer is IFormClosedCustomizer)
      {
        IFormClosedCustomizer customizer2 = (IFormClosedCustomizer)customizer;
        customizer2.FormClosedCustomize(this);
      }

    }

    #endregion

    #region Windows Form Designer generated code

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// The designer's initial selection of tabItem3 and its fixed texts are replaced in the
    /// constructor and Load by language-dependent texts and the configured start tab.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SigBrowseStockGammesForm));
      this.tabStrip1 = new RennoRio._BaseClasses.TabStrip();
      this.stockCodeLabel = new RennoRio._BaseClasses.LabelX();
      this.stockNameLabel = new RennoRio._BaseClasses.LabelX();
      this.tabItem3 = new PageTabItem(this.components);
      this.tabItem1 = new PageTabItem(this.components);
      this.tabItem2 = new PageTabItem(this.components);
      this.tabStrip1.SuspendLayout();
      this.SuspendLayout();
      // 
      // tabStrip1
      // 
      this.tabStrip1.AutoSelectAttachedControl = true;
      this.tabStrip1.CanReorderTabs = false;
      this.tabStrip1.CloseButtonVisible = false;
      this.tabStrip1.Controls.Add(this.stockCodeLabel);
      this.tabStrip1.Controls.Add(this.stockNameLabel);
      this.tabStrip1.Cursor = System.Windows.Forms.Cursors.Default;
      this.tabStrip1.Dock = System.Windows.Forms.DockStyle.Top;
      this.tabStrip1.Location = new System.Drawing.Point(0, 0);
      this.tabStrip1.Name = "tabStrip1";
      this.tabStrip1.SelectedTab = this.tabItem3;
      this.tabStrip1.SelectedTabFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.tabStrip1.Size = new System.Drawing.Size(598, 57);
      this.tabStrip1.Style = DevComponents.DotNetBar.eTabStripStyle.Office2007Dock;
      this.tabStrip1.TabAlignment = DevComponents.DotNetBar.eTabStripAlignment.Left;
      this.tabStrip1.TabIndex = 1;
      this.tabStrip1.TabLayoutType = DevComponents.DotNetBar.eTabLayoutType.FixedWithNavigationBox;
      this.tabStrip1.Tabs.Add(this.tabItem1);
      this.tabStrip1.Tabs.Add(this.tabItem2);
      this.tabStrip1.Tabs.Add(this.tabItem3);
      // 
      // stockCodeLabel
      // 
      this.stockCodeLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.stockCodeLabel.BackColor = System.Drawing.Color.Transparent;
      this.stockCodeLabel.BackgroundStyle.Class = "";
      this.stockCodeLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
      this.stockCodeLabel.Location = new System.Drawing.Point(439, 8);
      this.stockCodeLabel.Name = "stockCodeLabel";
      this.stockCodeLabel.Size = new System.Drawing.Size(142, 23);
      this.stockCodeLabel.TabIndex = 4;
      this.stockCodeLabel.Text = "stockCodeLabel";
      this.stockCodeLabel.TextAlignment = System.Drawing.StringAlignment.Far;
      // 
      // stockNameLabel
      // 
      this.stockNameLabel.AutoSize = true;
      this.stockNameLabel.BackColor = System.Drawing.Color.Transparent;
      this.stockNameLabel.BackgroundStyle.Class = "";
      this.stockNameLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
      this.stockNameLabel.Location = new System.Drawing.Point(12, 8);
      this.stockNameLabel.Name = "stockNameLabel";
      this.stockNameLabel.Size = new System.Drawing.Size(60, 15);
      this.stockNameLabel.TabIndex = 3;
      this.stockNameLabel.Text = "stockNameLabel";
      this.stockNameLabel.UseMnemonic = false;
      // 
      // tabItem3
      // 
      this.tabItem3.Name = "tabItem3";
      this.tabItem3.Text = "Quantities";
      this.tabItem3.Click += new System.EventHandler(this.tabItem_Click);
      // 
      // tabItem1
      // 
      this.tabItem1.Name = "tabItem1";
      this.tabItem1.Text = "Stock";
      this.tabItem1.Click += new System.EventHandler(this.tabItem_Click);
      // 
      // tabItem2
      // 
      this.tabItem2.Name = "tabItem2";
      this.tabItem2.Text = "Quantity";
      this.tabItem2.Click += new System.EventHandler(this.tabItem_Click);
      // 
      // SigBrowseStockGammesForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(598, 396);
      this.Controls.Add(this.tabStrip1);
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.Name = "SigBrowseStockGammesForm";
      this.Text = "Stock-Range selection";
      this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.SigBrowseStockGammesForm_FormClosed);
      this.Load += new System.EventHandler(this.SigBrowseStockGammesForm_Load);
      this.Shown += new System.EventHandler(this.SigBrowseStockGammesForm_Shown);
      this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.SigBrowseStockGammesForm_KeyDown);
      this.tabStrip1.ResumeLayout(false);
      this.tabStrip1.PerformLayout();
      this.ResumeLayout(false);
    }

    #endregion

  }//class
}//namespace
