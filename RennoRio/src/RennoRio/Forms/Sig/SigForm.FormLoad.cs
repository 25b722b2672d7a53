/*
 * Builds a record form for one module when the form first loads, using the current mode and the
 * current user's rights. One batched query reads the tab layout, the field definitions and, in
 * some modes, rights flags, filter definitions and stored documents. It reads the resulting tables
 * by position, removing two of them partway through so that later indexes shift. Each tab row
 * becomes a page plus a SigTabItem. The movable controls are then built, change handlers are wired
 * for certain modules, and optional customizer and preset values are applied last.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using System.IO;
using System.Reflection;
using RennoRio.Sig;
using System.Drawing;
using RennoRio.MovableControls;
using RennoRio.Forms.Sig.SigClasses;
using RennoRio._BaseClasses;
using DevComponents.DotNetBar;
using RennoRio.MovableControls.Tools;
using RennoRio.MovableControls.Interfaces;
using MercatorApi;
using MercatorTunnel;
using RennoRio.BarcodeTerm;
using MercatorHtml;
using MercatorConverter;
using StringConverter = MercatorConverter.StringConverter;
using DevComponents.DotNetBar.Validator;
using RennoRio.BoutonsPro;
using RennoRio.Interfaces;
using RennoRio.ICustomizers;
using System.Management;
using Microsoft.Win32;
using System.ComponentModel;
using Dialogs2;

namespace RennoRio.Forms.Sig
{
    public partial class SigForm : BaseForm, IFormForMovableControls
            , IEditMenuNew, IEditMenuDuplicate, IEditMenuDelete, IEditMenuNewDuplicateDelete
    {
        /// <summary>
        /// Runs the full setup once, however many times Load fires. Pages, menu items and event
        /// handlers are added here with no duplicate check, so a second pass would double them.
        /// Many steps below are gated on FormMode, so each mode takes a different subset of them.
        /// </summary>
        private void HandleFormLoad(object sender, EventArgs e)
        {
            // isFormReady is set before any work is done, so even a load that stops early at the
            // null dataset or at CanOpenForm will not run again.
            if (isFormReady)
            {
                return;
            }
            isFormReady = true;
            Text = Sig.Caption[Globals.Langue];
            FilterButton.Text = _Divers.Iif_langue
                (Globals.Langue, "Outils", "Tools", "Extras");

            // The user-based tab filters are added only outside Param mode, so the layout editor
            // sees every tab.
            string whereClause = _Divers.GetDeviceStatus("Module='" + Sig.Module, FormMode == SigFormMode.Param);
            if (FormMode != SigFormMode.Param)
            {
                // Single quotes in the department are doubled because the value is pasted into the
                // SQL text. Tabs with no department stay visible to everyone.
                if (Globals.CurrentUser["DEPT"].ToString() != "")
                    whereClause += " AND (DEPT IS NULL OR DEPT='' OR DEPT='" + Globals.CurrentUser["DEPT"].ToString().Replace("'", "''") + "')";
                // A level of 99 or more sees every tab. For example, a user at level 50 gets
                // "NIVEAU IS NULL OR NIVEAU<=50".
                if (Convert.ToInt32(Globals.CurrentUser["NIVEAU"]) < 99)
                    whereClause += " AND (NIVEAU IS NULL OR NIVEAU<=" + Globals.CurrentUser["NIVEAU"].ToString() + ")";
                if (!Convert.ToBoolean(Globals.CurrentUser["USE_COMPANY_LIST"]))
                    whereClause += " AND flag_compta=1 ";
                if (!Convert.ToBoolean(Globals.CurrentUser["USE_GESCOM_LIST"]))
                    whereClause += " AND flag_gescom=1 ";
            }
            // SET TEXTSIZE limits each returned text or large value column to 10000 bytes. Table 0
            // holds the tab rows and table 1 holds the field rows for the module, ordered so the
            // controls come out in a stable order.
            string sql =
                @" SET TEXTSIZE 10000
                SELECT * 
                FROM specif_sig WHERE " + whereClause + @";
                SET TEXTSIZE 10000                
                SELECT * 
                FROM sig WHERE Module=@Module
                           order by seq,dept,niveau,captiond,ngroup_np,nbtn
                  ";
            // In Normal and Search mode two constant one-row selects follow, giving tables 2 and
            // 3. canInsert and canDelete are always false here, and the eID and Freedelity flags
            // just mirror the globals.
            if (FormMode == SigFormMode.Normal || FormMode == SigFormMode.Search)
            {
                sql += @"
                  SET TEXTSIZE 10000                    
                  Select 
                    cast(0 as bit) as [canInsert]
                    , cast(0 as bit) as [canEdit]
                ";
                if (Globals.IsEidAvailable)
                {
                    sql += @"
                    , cast(1 as bit) as [withEid]
                ";
                }
                else
                {
                    sql += @"
                    , cast(0 as bit) as [withEid]
                ";
                }
                if (Globals.IsEidAvailable && Globals.IsFreedelityAvailable)
                {
                    sql += @"
                  Select 
                    cast(0 as bit) as [canDelete]
                    , cast(1 as bit) as [withFreedelity]
                ";
                }
                else
                {
                    sql += @"
                  Select 
                    cast(0 as bit) as [canDelete]
                    , cast(0 as bit) as [withFreedelity]
                ";
                }
            }
            // The filter definitions come back as table 4, because tables 2 and 3 exist in Normal
            // mode. From version 860, the zoom flag limits them to rows with FLAG_B=1.
            if (Globals.VersionNumber >= 850 && FormMode == SigFormMode.Normal && Globals.SigFiltersFlag)
            {
                string filterCondition = "";
                if (Globals.VersionNumber >= 860 && Globals.SigFiltersZoomFlag)
                {
                    filterCondition = " AND FLAG_B=1";
                }
                sql += string.Format(@"
                  SET TEXTSIZE 10000                    
                  Select *
                  FROM SIG_FILTERS 
                  WHERE MODULE=@Module{0}
                  ORDER BY CAPTIOND ", filterCondition);
            }
            if (Globals.VersionNumber >= 860 && FormMode == SigFormMode.Normal)
            {
                sql += string.Format(@"
                  SET TEXTSIZE 10000                    
                  Select *
                  FROM FILES 
                  WHERE ESPACE='SIG' AND CLEF='TAB' AND SEQ='{0}' " +
                  " ORDER BY STEM ", SigData.Letter1);
            }
            // @Module is the only bound parameter. Every other value is already part of the SQL
            // text.
            DataSet ds = Api.Zselect(Globals.RepDataValue, sql,
                new MercatorSqlParam("@Module", Sig.Module, SqlDbType.Char));
            // If the query returns no dataset the form stays empty, and because isFormReady is
            // already set, load will not retry.
            if (ds == null)
            {
                return;
            }
            // The trim runs while the filters are still table 4, before the two flag tables are
            // removed.
            if (Globals.VersionNumber >= 850 && FormMode == SigFormMode.Normal && Globals.SigFiltersFlag)
            {
                MercatorApi.Api.TrimEndDataTable(ds.Tables[4]);
            }
            if (FormMode == SigFormMode.Default)
            {
                ActionItemJ.Visible = false;
                ActionItemR.Visible = false;
            }
            else if (FormMode == SigFormMode.Normal || FormMode == SigFormMode.Search)
            {
                // canInsert is selected as a constant 0, so as written ActionItemJ ends up hidden.
                // The branch still numbers J just before the divers submenu's last item.
                if (Convert.ToBoolean(ds.Tables[2].Rows[0]["CANINSERT"]))
                {
                    ActionItemJ.Cmd = this.divers.SubItems.Count - 1;
                }
                else
                {
                    ActionItemJ.Visible = false;
                }
                ds.Tables.RemoveAt(2);

                if (Convert.ToBoolean(ds.Tables[2].Rows[0]["CANDELETE"]))
                {
                    // When both actions stay visible, J keeps Count-1 and R takes Count, so the
                    // two commands stay next to each other.
                    if (ActionItemJ.Visible == true)
                    {
                        ActionItemJ.Cmd = this.divers.SubItems.Count - 1;
                    }
                    ActionItemR.Cmd = this.divers.SubItems.Count;
                }
                else
                {
                    ActionItemR.Visible = false;
                }
                ds.Tables.RemoveAt(2);

                // The field rows are copied so AssembliesTable stays usable apart from the
                // dataset. This happens only in Normal and Search mode.
                AssembliesTable = ds.Tables[1].Copy();
            }
            // Layout is held off while the pages are built. Each page also suspends its own
            // layout, and both are resumed at 348–354.
            SuspendLayout();
            DoubleBuffered = true;
            if (FormMode == SigFormMode.Param)
            {
                BlueTheme.Visible = false;
            }
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                IMovableTabPage page;
                // Flow pages are used only from version 870, outside Param mode, and only when the
                // row gives a DIRECTION. A blank DIRECTION or the layout editor falls back to a
                // SigPage.
                if (Globals.MercatorVersion < 870
                    || FormMode == SigFormMode.Param || dr["DIRECTION"].ToString().TrimEnd() == "")
                    page = new SigPage(this, FormMode == SigFormMode.Param);
                else
                    page = new MovablePageFlow(dr["DIRECTION"].ToString(),
                        StringConverter.ToPadding(dr["PADDING"].ToString()));
                page.SuspendLayout();
                // The location is temporary, because every page is docked to Fill at 351.
                page.Location = new System.Drawing.Point(10, 100);
                page.Name = "tppage" + dr["NTAB"].ToString().Trim();
                // TABWIDTH and TABHEIGHT must be convertible to Int32, otherwise the load throws
                // here.
                page.Size = new System.Drawing.Size(Convert.ToInt32(dr["TABWIDTH"]),
                    Convert.ToInt32(dr["TABHEIGHT"]));
                Controls.Add(page as Control);
                if (FormMode != SigFormMode.Param)
                {
                    TouchControls.Add(page as Control);
                }
                SigTabItem tp = new SigTabItem(ComponentContainer, page, FormMode);
                tp.Name = "tabp" + dr["NTAB"].ToString().Trim();
                // All four captions are kept so the tab can be retitled. The visible text is
                // picked by Globals.Langue from the D, E, N and F variants, in that order.
                tp._textF = dr["captionf"].ToString().Trim();
                tp._textN = dr["captionn"].ToString().Trim();
                tp._textE = dr["captione"].ToString().Trim();
                tp._textD = dr["captiond"].ToString().Trim();
                tp.Text = MercatorApi.Api.Iif_langue(Globals.Langue
                    , tp._textD, tp._textE, tp._textN, tp._textF);

                // Level, department and the two flags are stored on the tab so it can be checked
                // against the user later. A flag counts as set only when its trimmed text is
                // exactly "1".
                tp._niveau = Convert.ToInt32(dr["NIVEAU"]);
                tp._dept = dr["DEPT"].ToString();

                tp._requireAccounting = dr["flag_compta"].ToString().Trim() == "1";
                tp._requireGescom = dr["flag_gescom"].ToString().Trim() == "1";
                MovableStatic.TabAndPageColor(dr, tp);
                if (Globals.MercatorVersion >= 870)
                {
                    tp._padding=MercatorConverter.StringConverter.ToPadding(dr["PADDING"].ToString());
                    tp.setFlowDirection(dr["DIRECTION"].ToString());
                    tp._autoScroll = Convert.ToBoolean(dr["AUTOSCROLL"]);
                    // In Param mode the scroll setting is stored on the tab but not applied to the
                    // page, so the editor keeps its own scrolling.
                    if (FormMode != SigFormMode.Param)
                    {
                        page.AutoScroll=tp._autoScroll;
                    }
                }
                MainTabStrip.Tabs.Add(tp);
                // Only the first tab added is selected and shown, and every later page starts
                // hidden. SelectedTabChanged is not yet subscribed, so this selection raises no
                // handler.
                if (MainTabStrip.Tabs.Count == 1)
                {
                    MainTabStrip.SelectedTab = tp;
                    page.Visible = true;
                }
                else
                {
                    page.Visible = false;
                }
            }
            if (FormMode == SigFormMode.Normal)
            {
                // The saved layout preference is keyed per module, so each module keeps its own
                // tab arrangement.
                BlueTheme.PrefUserName = "TabIndex" + Sig.Module.ToString();
                BlueTheme.AutomateLayout();
                
                if (Globals.Langue != ApiLangues.F && !browser.IsTextVisible)
                {
                    browser.SetText(_Divers.Iif_langue(Globals.Langue, browser.TextE, browser.TextN, browser.Text));
                }
                // The filter rows are now table 2 after the two removals. Each becomes a numbered
                // item, barcodeterm1 onward, under ActionItemH, and only the first starts a group.
                // The FilterEntry in Tag carries the row to OnFilterMenuItemClick.
                if (Globals.VersionNumber >= 850 && FormMode == SigFormMode.Normal && Globals.SigFiltersFlag)
                {
                    int i = 1;
                    foreach (DataRow dr in ds.Tables[2].Rows)
                    {
                        ButtonItemPro pro;
                        pro = new ButtonItemPro();
                        pro.Name = "barcodeterm" + i.ToString();
                        pro.Text = dr["CAPTIOND"].ToString();
                        if (i == 1)
                        {
                            pro.BeginGroup = true;
                        }
                        pro.Tag = new FilterEntry(pro.Text, dr);
                        ((BaseItem)ActionItemH).SubItems.Add(pro);
                        pro.Execute += new ButtonItemPro.ExecuteHandler(OnFilterMenuItemClick);
                        ++i;
                    }
                    if (Globals.VersionNumber >= 860)
                    {
                        // The combined scans item appears only when there are at least two filters
                        // to combine.
                        if (ds.Tables[2].Rows.Count >= 2)
                        {
                            ButtonItemPro pro;
                            pro = new ButtonItemPro();
                            pro.Text = _Divers.Iif_langue(Globals.Langue,
                                "Afficher les scans...","Display scanned codes...", "Scans anzeigen...");
                            pro.BeginGroup = true;
                            ((BaseItem)ActionItemH).SubItems.Add(pro);
                            pro.Execute += new ButtonItemPro.ExecuteHandler(OnCombineFiltersClick);
                        }
                    }
                }
                if (Globals.VersionNumber >= 860)
                {
                    // A document gets a menu item only when its SETTINGS text starts with the
                    // offln prefix for this module and ends with "*1*". Others are skipped. The
                    // whole text is kept in Tag for OnDocumentTagClick.
                    foreach (DataRow dr in ds.Tables[ds.Tables.Count-1].Rows)
                    {
                        ButtonItemPro BipOffln;
                        BipOffln = new ButtonItemPro();
                        BipOffln.Text = MercatorApi.Api.JustStem(dr["STEM"].ToString());
                        string bodyBip=MercatorApi.Api.BytesToString((byte[])dr["SETTINGS"]);
                        if (bodyBip.StartsWith("offln" + SigData.Module + "*"))
                        {
                            if (bodyBip.EndsWith("*1*"))
                            {
                                BipOffln.Tag = bodyBip;
                                if (Globals.IsVirtualTouchDevice)
                                {
                                    BipOffln.Image = Resources2.empty32;
                                }
                                ((BaseItem)CurrentUserLockItem).SubItems.Add(BipOffln);
                                BipOffln.Execute += new ButtonItemPro.ExecuteHandler(OnDocumentTagClick);
                            }
                        }
                    }
                }
            }

            // In Default mode the record can refuse to open. The load then stops before the
            // controls are built and before InitializeNewRecord runs.
            if (FormMode == SigFormMode.Default && !SigData.CanOpenForm(this))
            {
                return;
            }
            // Search mode adds a button bar docked at the bottom. Enter maps to its OK button only
            // when no preset values were passed in.
            if (FormMode == SigFormMode.Search)
            {
                ExtraHelperInstance = new SigButtonsForm(this);
                ExtraHelperInstance.Dock = DockStyle.Bottom;
                ExtraHelperInstance.Location = new System.Drawing.Point(0, 506);
                ExtraHelperInstance.Name = "acceptBarFind";
                ExtraHelperInstance.PrefUserName = null;
                ExtraHelperInstance.Size = new System.Drawing.Size(784, 58);
                ExtraHelperInstance.TabIndex = 0;
                this.Controls.Add(ExtraHelperInstance);
                if (extraParameters == null)
                {
                    AcceptButton = ExtraHelperInstance.OkButton;
                }
            }
            // les onglets
            if (FormMode != SigFormMode.Param)
            {
                // The name map is created empty before MovableStatic.Begin. Later it is read by
                // the touch registration at 543.
                ControlsByName = new Dictionary<string, Control>();
                MovableStatic.Begin(this);
            }
            if (FormMode == SigFormMode.Param)
            {
                StatusLabel.Visible = false;
                TitleLabel.Visible = false;
                SubtitleLabel.Visible = false;
                MainTabStrip.CanReorderTabs = true;
                // Param mode hides the status and title labels and lets tabs be reordered, then
                // builds the controls in editing form instead.
                bool b = MovableStatic.BeginParam(this);
            }
            if (FormMode != SigFormMode.Param)
            {
                validationHighlighter = new Highlighter();
                validationHighlighter.LicenseKey ="YOUR-DOTNETBAR-LICENSE-KEY";
            }
            // A user table column named after the module plus "_OF", for example CLI_OF for the
            // CLI module, can turn off validation and the hide item. Where that column is absent
            // nothing changes.
            if (FormMode == SigFormMode.Normal)
            {
                string column = SigData.Module.ToString() + "_OF";
                if (Globals.CurrentUser.Table.Columns.Contains(column))
                {
                    if (!Convert.ToBoolean(Globals.CurrentUser[column]))
                    {
                        valider.Enabled=false;
                        CurrentUserHideItem.Enabled = false;
                    }
                }
            }
            // Each page is resumed with false so no layout runs yet. The single form-level resume
            // that follows lays everything out once, with every page docked to Fill.
            foreach (SigTabItem tabItem in MainTabStrip.Tabs)
            {
                tabItem.Page.BringToFront();
                tabItem.Page.Dock = DockStyle.Fill;
                tabItem.Page.ResumeLayout(false);
            }
            ResumeLayout(false);

            // For the IMM module, changes to these fields reach OnMovableControlChanged. Each
            // control subscribes to the change event that matches its type, and any other control
            // type is left unsubscribed.
            if (FormMode == SigFormMode.Normal && SigData.Module == _SigEnum.IMM)
            {
                string[] fm= new string[] {"FM_CHERDATE" , "FM_LIVDATE" , "FM_ECHEANCE"
                    , "FM_MTFRANCO" , "FM_MONTANTTAXE1" , "FM_MONTANTTAXE2"
                    , "FM_NBKGS" , "FM_DATETARIF" , "FM_DATECONTROLETARIF"
                };
                foreach (string s in fm)
                {
                    List<Control> ctrls=FindMovableControlsBySource(s);
                    foreach (Control c in ctrls)
                    {
                        if (c is MovableDoubleBox)
                        {
                            (c as MovableDoubleBox).ValueChanged += new EventHandler(OnMovableControlChanged);
                        }
                        else if (c is MovableIntegerBox)
                        {
                            (c as MovableIntegerBox).ValueChanged += new EventHandler(OnMovableControlChanged);
                        }
                        else if (c is MovableDateTimeBox)
                        {
                            (c as MovableDateTimeBox).ValueChanged += new EventHandler(OnMovableControlChanged);
                        }
                        else if (c is MovableComboBox)
                        {
                            (c as MovableComboBox).SelectedValueChanged += new EventHandler(OnMovableControlChanged);
                        }
                        else if (c is MovableCheckBox)
                        {
                            (c as MovableCheckBox).CheckedChanged += new EventHandler(OnMovableControlChanged);
                        }
                    }
                }
            }

            if (FormMode == SigFormMode.Normal)
            {
                // With the MODIFAPPELLATIONS option, name combos for CLI, FOU and GEN get
                // ApplyComboDateUpdate. Only combo boxes bound to that source are wired.
                if (SigData.Module == _SigEnum.CLI || SigData.Module == _SigEnum.FOU || SigData.Module == _SigEnum.GEN)
                {
                    if (Globals.OptionsValue.Contains("MODIFAPPELLATIONS"))
                    {
                        List<Control> ctrls = FindMovableControlsBySource(SigData.Letter1 + "NOM");
                        foreach (Control c in ctrls)
                        {
                            if (c is MovableComboBox)
                            {
                                (c as MovableComboBox).SelectedValueChanged += new EventHandler(ApplyComboDateUpdate);
                            }
                        }
                    }
                }
                if (SigData.Module == _SigEnum.CLI)
                {
                    if (Globals.OptionsValue.Contains("MODIFAPPELLATIONS"))
                    {
                        List<Control> ctrls = FindMovableControlsBySource("FL_CLIINTICOD");
                        foreach (Control c in ctrls)
                        {
                            if (c is MovableComboBox)
                            {
                                (c as MovableComboBox).SelectedValueChanged += new EventHandler(ApplyComboDateOnly);
                            }
                        }
                    }
                }
            }
            // The currency combo of the STOCK module refreshes its related values in every mode
            // except Param.
            if (FormMode == SigFormMode.Normal || FormMode == SigFormMode.Search || FormMode == SigFormMode.Default)
            {
                if (SigData.Module == _SigEnum.STOCK)
                {
                    List<Control> ctrls = FindMovableControlsBySource("FB_NUMDEVISE");
                    foreach (Control c in ctrls)
                    {
                        if (c is MovableComboBox)
                        {
                            (c as MovableComboBox).SelectedValueChanged += new EventHandler(RefreshComboRelatedValues);
                        }
                    }
                }
            }
            if (FormMode == SigFormMode.Normal)
            {
                // Ctrl+R, Ctrl+L, Ctrl+I, Ctrl+D and Ctrl+E are added to keysNotToBeForwardedToVfp
                // so the form keeps them in Normal mode.
                keysNotToBeForwardedToVfp.Add(Keys.R | Keys.Control);
                keysNotToBeForwardedToVfp.Add(Keys.L | Keys.Control);
                keysNotToBeForwardedToVfp.Add(Keys.I | Keys.Control);
                keysNotToBeForwardedToVfp.Add(Keys.D | Keys.Control);
                keysNotToBeForwardedToVfp.Add(Keys.E | Keys.Control);

                if (Globals.VersionNumber >= 850)
                {
                    if (SigData.Module == _SigEnum.STOCK)
                    {
                        // The barcode reference button is added only when at least one barcode
                        // terminal is configured. It is inserted at position 2 of ActionItemH,
                        // ahead of later items, and the placeholder in its text is filled with an
                        // empty string.
                        if (Globals.BarcodeTerms.Count > 0)
                        {
                            ButtonItemPro reference=new ButtonItemPro();
                            reference.Image = Resources2.filterpda16;
                            reference.Name = "barcode_FB_REF";
                            ((BaseItem)ActionItemH).SubItems.Insert(2, reference);
                            BarcodeTerm.BarcodeTerm.ConfigureBarcodeTermButton(reference
                                , new DelegateVoidBarcodeTerm(FilterFromBarcode), true);
                            reference.Text = string.Format(_Divers.Iif_langue(Globals.Langue
                                        , "Saisir {0} depuis un lecteur de codebarres (TP ou PAF)"
                                        , "Scan {0} from barcode reader (TP or PAF)"
                                        , "{0} aus dem Strichcodeleser (TP oder PAF) scannen"), "").TrimEnd();
                        }
                    }
                }
                    
            }
            
            // A new record is prepared only in Default mode, before the settings button images are
            // set.
            if (FormMode == SigFormMode.Default)
            {
                SigData.InitializeNewRecord(this);
            }
            if (FormMode == SigFormMode.Default)
            {
                if (SourceTable.Columns.Contains(SigData.Letter1 + "SETTINGS"))
                {
                    if (SourceTable.Columns.Contains(SigData.Letter1 + "EXTERNAL_CLASSFILE"))
                    {
                        List<Control> ctrls = FindMovableControlsBySource(SigData.Letter1 + "SETTINGS");
                        foreach (Control c in ctrls)
                        {
                            if (c is MovableTextBox)
                            {
                                Stream s;
                                // The resource name ends up as settings16.bmp.png when
                                // EXTERNAL_CLASSFILE is false and custsets16.bmp.png when it is
                                // true.
                                s = Assembly.GetExecutingAssembly().GetManifestResourceStream(
                                    "RennoRio.Forms.Sig.SigImages."
                                    + MercatorApi.Api.Iif(!Convert.ToBoolean(DataSourceRow[SigData.Letter1 + "EXTERNAL_CLASSFILE"])
                                    , "settings16.bmp", "custsets16.bmp")
                                    + ".png");
                                try
                                {
                                    // Image.FromStream needs its stream for the image's whole
                                    // life. Copying it into a new Bitmap lets both the image and
                                    // the stream be disposed here.
                                    using (System.Drawing.Image img = System.Drawing.Image.FromStream(s))
                                    {
                                        (c as MovableTextBox).ButtonCustom.Image = new Bitmap(img);
                                    }
                                }
                                finally
                                {
                                    if (s!=null)
                                    {
                                        s.Dispose();
                                    }
                                }
                            }
                        }
                    }
                }
            }
            if (FormMode != SigFormMode.Param)
            {
                // The module customizer runs after all built-in setup, so it can change the
                // controls, but before preset values are written into the row.
                if (SigData.customizer != null && SigData.customizer is IFormLoadCustomizer)
                {
                    IFormLoadCustomizer custom = SigData.customizer as IFormLoadCustomizer;
                    custom.FormLoadCustomize(this);
                }
            }
            // A new record is started through the button bar. Each preset whose key is a column of
            // SourceTable is then copied into it. The key compared against the letter-plus-ID name
            // is upper-cased first, so the ID column is skipped whatever its case.
            if (extraParameters != null)
            {
                ExtraHelperInstance.OnAddClick(null, null);
                foreach (KeyValuePair<string, object> pair in extraParameters)
                {
                    if (pair.Key.ToUpper() != SigData.Letter1 + "ID")
                    {
                        if (SourceTable.Columns.Contains(pair.Key))
                        {
                            DataSourceRow[pair.Key] = pair.Value;
                        }
                    }
                }
            }
            // The tab change handler is attached only now, so selecting the first tab during setup
            // did not trigger it.
            if (FormMode == SigFormMode.Normal || FormMode == SigFormMode.Default)
            {
                this.MainTabStrip.SelectedTabChanged += new DevComponents.DotNetBar.TabStrip.SelectedTabChangedEventHandler(OnSelectedTabChanged);
            }
            // In Search mode the first tab of TabStrip, when there is one, is clicked so it goes
            // through the same path as a user click.
            if (FormMode == SigFormMode.Search)
            {
                if (this.TabStrip.Tabs.Count > 0)
                {
                    SigTabItem tabItem = (SigTabItem)TabStrip.Tabs[0];
                    tabItem.PerformClick();
                }
            }
            // Along with the pages added at 194, the tab strip and every rectangle and group box
            // in the name map are added to TouchControls.
            if (FormMode != SigFormMode.Param)
            {
                TouchControls.Add(MainTabStrip);
                foreach (Control ctrl in ControlsByName.Values)
                {
                    if (ctrl is MovableRectangle || ctrl is MovableGroupBox)
                    {
                        TouchControls.Add(ctrl);
                    }
                }
            }
        }
    }
}
