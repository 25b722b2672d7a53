using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Dialogs2;
using RennoRio._BaseClasses;
using RennoRio.BoutonsPro;
using RennoRio.Engine.Gescom;
using RennoRio.Forms.Hist;
using RennoRio.Forms.Inventory.InventoryClasses;
using RennoRio.Forms.Other;
using RennoRio.ICustomizers;
using RennoRio.Interfaces;
using RennoRio.MovableControls;
using RennoRio.MovableControls.Interfaces;
using RennoRio.MovableControls.Tools;
using RennoRio.Validators;

namespace RennoRio.Forms.Inventory
{
    /// <summary>
    /// Stock inventory document window: its tabs and controls come from the user layout (DEFTAB,
    /// module "I" + type), the lines are edited in the inventory lines editor, and the bottom bar
    /// saves, closes, cancels and edits lines. In Param mode the same window edits the layout.
    /// </summary>
    public partial class InventoryForm : BaseForm, IFormForMovableControls, IPrintableForm
    {
        /// <summary>Inventories use the single stock grid of the terminal input instead of the two-grid one.</summary>
        public static bool ForceSingleGridSigStockUstation;

        private readonly InventoryEngine inventoryEngine;
        private readonly int type;
        private readonly string uniqueIdForNextPrev;
        internal readonly InventoryFormMode formMode;
        internal readonly IContainer componentContainer = new Container();
        private DataTable sourceTable;
        private DataTable assembliesTable;
        private Dictionary<string, Control> movableControlsByName = new Dictionary<string, Control>();
        private InventoryObjects.LinesEditor linesEditor;
        private DevComponents.DotNetBar.Validator.Highlighter validationHighlighter;
        private bool endKeyPending;
        internal bool isSaving;

        private RennoRio._BaseClasses.TabStrip pageTabStrip;
        internal BleuPro bottomBar;
        internal ButtonXPro valider;
        internal ButtonItemPro saveCloseItem;
        internal ButtonItemPro saveOnlyItem;
        internal ButtonXPro annuler;
        internal ButtonXPro linesButton;
        private ButtonItemPro addLineItem, insertLineItem, deleteLinesItem, clearLinesItem;

        public InventoryForm(int type, InventoryFormMode mode, InventoryEngine inventoryEngine, string uniqueIdForNextPrev)
            : base("Inventory" + type.ToString())
        {
            this.type = type;
            formMode = mode;
            this.inventoryEngine = inventoryEngine;
            this.uniqueIdForNextPrev = uniqueIdForNextPrev;
            if (inventoryEngine != null)
            {
                inventoryEngine.Form = this;
                sourceTable = inventoryEngine.PIEDS_D.Table;
            }
            InitializeComponent();
            BuildTabs(true);
            KeyPreview = true;
            KeyDown += OnFormKeyDown;
            FormClosing += OnFormClosing;
            FormClosed += OnFormClosed;
            Shown += (s, e) => FocusFirstPage();
        }

        #region Properties

        public InventoryEngine InventoryEngine { get { return inventoryEngine; } }
        public InventoryFormMode Mode { get { return formMode; } }
        public InventoryObjects.LinesEditor LinesEditor { get { return linesEditor; } }
        public string Smodule { get { return "I" + type.ToString(); } }
        public DataTable DataSource { get { return sourceTable; } }
        public DataRow DataSourceRow { get { return sourceTable == null || sourceTable.Rows.Count == 0 ? null : sourceTable.Rows[0]; } }
        public DataTable Assemblies { get { return assembliesTable; } }
        public Dictionary<string, Control> MovableControls { get { return movableControlsByName; } }
        public IContainer Components { get { return componentContainer; } }
        public DevComponents.DotNetBar.TabStrip TabStrip { get { return pageTabStrip; } }
        public DevComponents.DotNetBar.Validator.Highlighter Highlighter { get { return validationHighlighter; } }
        public TouchKeyboardPopup TouchKeyboardPopup { get; set; }
        public bool Saved { get; set; }
        public bool IsParamMode { get { return formMode == InventoryFormMode.Param; } }

        /// <summary>True when the document or a writable layout control has unsaved changes.</summary>
        public bool IsModified
        {
            get
            {
                if (inventoryEngine == null || inventoryEngine.ReadOnly || (!valider.Enabled && !isSaving)) return false;
                if (inventoryEngine.IsModified) return true;
                foreach (Control control in movableControlsByName.Values)
                    if (control is IWritableMovableControl && ((IWritableMovableControl)control).IsModified)
                        return true;
                return false;
            }
        }

        #endregion

        #region Layout

        /// <summary>Creates the tabs and layout controls from DEFTAB; firstBuild is false when ClearTabs rebuilds them.</summary>
        private void BuildTabs(bool firstBuild)
        {
            string filter = _Divers.GetDeviceStatus(StringPool.GetString(4744) + Smodule, IsParamMode);
            if (!IsParamMode)
            {
                if (Globals.CurrentUser["DEPT"].ToString() != "")
                    filter += " AND (DEPT IS NULL OR DEPT='" + MercatorApi.Api.UnquoteSql(Globals.CurrentUser["DEPT"].ToString()) + "')";
                if (Convert.ToInt32(Globals.CurrentUser["NIVEAU"]) < 99)
                    filter += " AND NIVEAU <=" + Globals.CurrentUser["NIVEAU"].ToString();
            }
            string sql = "SELECT * FROM DEFTAB WHERE " + filter + " ORDER BY NIVEAU ASC, PAGENUMBER ASC, MODULE ASC, PAGEORDER ASC";
            if (formMode == InventoryFormMode.Normal)
                sql += " SELECT * FROM DEFTAB WHERE MODULE = @aModule ORDER BY NIVEAU ASC, PAGENUMBER ASC, PAGEORDER ASC";
            DataSet layout = MercatorApi.Api.Zselect(Globals.RepDataValue, sql, new MercatorApi.MercatorSqlParam("@aModule", Smodule, SqlDbType.Char));
            if (layout == null) return;
            assembliesTable = formMode == InventoryFormMode.Normal ? layout.Tables[1].Copy() : null;

            SuspendLayout();
            foreach (DataRow dr in layout.Tables[0].Rows)
            {
                IMovableTabPage page;
                if (Globals.MercatorVersion > 869 && !IsParamMode && dr["LAYOUTTYPE"].ToString().TrimEnd() != "")
                    page = new MovablePageFlow(dr["LAYOUTTYPE"].ToString(), MercatorConverter.StringConverter.ToPadding(dr["PADDING"].ToString()));
                else
                    page = new InventoryPage(this, IsParamMode);
                page.SuspendLayout();
                page.Name = "InventoryPage" + dr["TAG"].ToString().Trim();
                page.Size = new Size(Convert.ToInt32(dr["WIDTH"]), Convert.ToInt32(dr["HEIGHT"]));
                Controls.Add((Control)page);
                if (!IsParamMode) TouchControls.Add((Control)page);

                InventoryTabItem tab = new InventoryTabItem(componentContainer, page, formMode);
                tab.Name = "TabInventoryPage" + dr["TAG"].ToString().Trim();
                tab._textF = dr["CAPTION_F"].ToString().Trim();
                tab._textN = dr["CAPTION_N"].ToString().Trim();
                tab._textE = dr["CAPTION_E"].ToString().Trim();
                tab._textD = dr["CAPTION_D"].ToString().Trim();
                tab.Text = MercatorApi.Api.Iif_langue(Globals.Langue, tab._textD, tab._textE, tab._textN, tab._textF);
                tab._niveau = Convert.ToInt32(dr["NIVEAU"]);
                tab._dept = dr["DEPT"].ToString();
                MovableStatic.TabAndPageColor(dr, tab);
                if (Globals.MercatorVersion > 869)
                {
                    tab._padding = MercatorConverter.StringConverter.ToPadding(dr["PADDING"].ToString());
                    tab.setFlowDirection(dr["LAYOUTTYPE"].ToString());
                    tab._autoScroll = Convert.ToBoolean(dr["AUTOSCROLL"]);
                    if (!IsParamMode) page.AutoScroll = tab._autoScroll;
                }
                pageTabStrip.Tabs.Add(tab);
                ((Control)page).Visible = pageTabStrip.Tabs.Count == 1;
                if (pageTabStrip.Tabs.Count == 1) pageTabStrip.SelectedTab = tab;
            }

            if (formMode == InventoryFormMode.Normal)
            {
                bottomBar.PrefUserName = "bleupro_" + Smodule;
                bottomBar.AutomateLayout();
            }
            if (IsParamMode)
            {
                pageTabStrip.CanReorderTabs = true;
                Text = "Inventaire " + type.ToString() + " - " + _Divers.Iif_langue(Globals.Langue, "Mise en page", "Layout", "Layout");
                MovableStatic.BeginParam(this);
            }
            else
            {
                movableControlsByName = new Dictionary<string, Control>();
                MovableStatic.Begin(this);
                validationHighlighter = new DevComponents.DotNetBar.Validator.Highlighter();
                foreach (Control control in movableControlsByName.Values)
                {
                    if (control is InventoryObjects.LinesEditor && linesEditor == null)
                        linesEditor = (InventoryObjects.LinesEditor)control;
                    else if (control is InventoryObjects.LinesEditor)
                        control.Visible = false;
                }
            }

            foreach (InventoryTabItem item in pageTabStrip.Tabs)
            {
                ((Control)item.Page).BringToFront();
                ((Control)item.Page).Dock = DockStyle.Fill;
                item.Page.ResumeLayout(false);
            }
            ResumeLayout(false);

            if (formMode == InventoryFormMode.Normal)
            {
                bool readOnly = inventoryEngine.ReadOnly;
                valider.Enabled = !readOnly;
                linesButton.Enabled = linesEditor != null && !readOnly;
                if (linesEditor != null && readOnly) linesEditor.Grid.ReadOnly = true;
                UpdateTitle();
                if (firstBuild && inventoryEngine.Customizer is IFormLoadCustomizer)
                    ((IFormLoadCustomizer)inventoryEngine.Customizer).FormLoadCustomize(this);
                foreach (Control control in movableControlsByName.Values)
                {
                    IMovableControl movable = (IMovableControl)control;
                    movable.OnAfterRead(EventArgs.Empty);
                    movable.UserMode = true;
                }
                inventoryEngine.RaiseTransfFormLoaded();
            }
            if (!IsParamMode) TouchControls.Add(pageTabStrip);
        }

        /// <summary>Rebuilds the tabs after the engine changed the document kind (transformation).</summary>
        internal void ClearTabs()
        {
            foreach (InventoryTabItem item in pageTabStrip.Tabs)
            {
                ((Control)item.Page).Dispose();
                componentContainer.Remove(item);
            }
            pageTabStrip.Tabs.Clear();
            linesEditor = null;
            sourceTable = inventoryEngine.PIEDS_D.Table;
            BuildTabs(false);
            FocusFirstPage();
            RefreshAmounts();
        }

        /// <summary>Unless the HIST_UPDATEONGLOOKAT option is set, the title is brought up to date each time the window shows again.</summary>
        internal void SubscribeVisibleChanged()
        {
            if (!Globals.OptionsValue.Contains("HIST_UPDATEONGLOOKAT"))
                VisibleChanged += (s, e) => { if (Visible && formMode == InventoryFormMode.Normal) UpdateTitle(); };
        }

        private void FocusFirstPage()
        {
            if (pageTabStrip.SelectedTab is InventoryTabItem)
                ((InventoryTabItem)pageTabStrip.SelectedTab).Page.FocusFirstControl();
        }

        private void UpdateTitle()
        {
            string user = Globals.CurrentUser["USERNAME"].ToString() != "admin" ? inventoryEngine.UserName + " - " : "";
            string number = inventoryEngine.Piece != 0 ? inventoryEngine.Piece.ToString() : "(" + _Divers.GetNextNumber(inventoryEngine.SEQUENC, Convert.ToDateTime(inventoryEngine.PIEDS_D["DAT"])) + ")";
            Text = user + _Divers.Iif_langue(Globals.Langue, "Inventaire", "Inventory", "Inventur") + " " + inventoryEngine.Text + " " + number
                + " - " + Convert.ToDateTime(inventoryEngine.PIEDS_D["DAT"]).ToShortDateString();
        }

        #endregion

        #region IFormForMovableControls

        public List<Control> FindMovableControlsByType(Type t)
        {
            List<Control> list = new List<Control>();
            foreach (Control control in movableControlsByName.Values)
                if (control.GetType() == t) list.Add(control);
            return list;
        }

        public List<Control> FindMovableControlsBySource(string source)
        {
            List<Control> list = new List<Control>();
            foreach (Control control in movableControlsByName.Values)
                if (control is IMovableControlWithSource && string.Equals(((IMovableControlWithSource)control).Source, source, StringComparison.OrdinalIgnoreCase))
                    list.Add(control);
            return list;
        }

        public void AfterLeaveControl(Control control)
        {
            BindingContext[DataSource].EndCurrentEdit();
            if (control is MovableDoubleBox) RefreshAmounts();
            IMovableControl movable = control as IMovableControl;
            if (movable != null && movable.ExpressionsToRefresh != null)
                foreach (MovableExpression expression in movable.ExpressionsToRefresh)
                    expression.Text = expression.Evaluate();
        }

        /// <summary>End acts as the save-and-close button, after the selected tab has been validated.</summary>
        public void EndKeyAction(KeyEventArgs e)
        {
            if (IsParamMode)
            {
                e.Handled = true;
                MovableStatic.bleuProParam.buttonXProValide.Focus();
                MovableStatic.bleuProParam.buttonXProValide.PerformClickInButton();
                return;
            }
            if (!valider.Enabled || endKeyPending) return;
            e.Handled = true;
            endKeyPending = true;
            bool tabHasErrors = ControlValidator.ValidateSelectedTab(pageTabStrip);
            new TimerOneShot((s, a) =>
            {
                valider.Focus();
                if (!tabHasErrors) valider.PerformClickInButton();
                endKeyPending = false;
            });
        }

        public void PassKeyDown(KeyEventArgs e)
        {
            OnFormKeyDown(this, e);
        }

        private void OnFormKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Next && pageTabStrip.Tabs.Count > 1 && pageTabStrip.SelectedTab != null)
                MovableStatic.InterceptPageDown(this, e);
            else if (e.KeyCode == Keys.Prior && pageTabStrip.SelectedTab != null)
                MovableStatic.InterceptPageUp(this, e);
            else if (e.KeyCode == Keys.End && e.Modifiers == Keys.None)
                EndKeyAction(e);
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (IsParamMode && MovableStatic.ProcessCmdKey(keyData)) return true;
            return base.ProcessCmdKey(ref msg, keyData);
        }

        #endregion

        #region Amounts, saving, closing

        /// <summary>Recomputes the document amounts from the lines.</summary>
        internal void RefreshAmounts()
        {
            if (inventoryEngine == null || sourceTable == null) return;
            BindingContext[DataSource].EndCurrentEdit();
            inventoryEngine.UpdateAmounts();
        }

        private bool SaveDocument()
        {
            foreach (Control control in movableControlsByName.Values)
            {
                IMovableControl movable = (IMovableControl)control;
                movable.OnBeforeWrite(EventArgs.Empty);
                movable.UserMode = false;
            }
            bool saved = inventoryEngine.Save();
            foreach (Control control in movableControlsByName.Values)
            {
                IMovableControl movable = (IMovableControl)control;
                if (saved) movable.OnAfterWrite(EventArgs.Empty);
                movable.UserMode = true;
            }
            if (!saved && !string.IsNullOrEmpty(inventoryEngine.LastError)) Dialogs.Stop(inventoryEngine.LastError);
            return saved;
        }

        private void RunSaving(System.Action save)
        {
            isSaving = true;
            Enabled = false;
            try
            {
                save();
            }
            finally
            {
                Enabled = true;
                isSaving = false;
            }
        }

        internal void SaveAndClose(object sender, EventArgs e)
        {
            RunSaving(() =>
            {
                if (linesEditor != null) linesEditor.Grid.EndEditForFlush(valider);
                if (IsModified && !SaveDocument()) return;
                Saved = true;
                Close();
            });
        }

        internal void SaveAndKeepOpen(object sender, EventArgs e)
        {
            RunSaving(() =>
            {
                if (linesEditor != null) linesEditor.Grid.EndEditForFlush(valider);
                if (IsModified && SaveDocument()) UpdateTitle();
            });
        }

        private void OnCloseClick(object sender, EventArgs e)
        {
            Close();
        }

        private void OnCancelChanges(object sender, EventArgs e)
        {
            if (!IsModified || !Dialogs.AnswerYesNo(MercatorApi.Api.Iif_langue(Globals.Langue, 8))) return;
            inventoryEngine.DataSet.RejectChanges();
            foreach (Control control in movableControlsByName.Values)
                ((IMovableControl)control).OnAfterRead(EventArgs.Empty);
        }

        private void OnFormClosing(object sender, FormClosingEventArgs e)
        {
            bool changed = IsParamMode ? MovableStatic.Modif : IsModified;
            if (changed && !Saved && !Dialogs.AnswerYesNo(MercatorApi.Api.Iif_langue(Globals.Langue, 8)))
                e.Cancel = true;
        }

        private void OnFormClosed(object sender, FormClosedEventArgs e)
        {
            if (IsParamMode)
            {
                MovableStatic.EndParam();
                return;
            }
            bottomBar.save_config();
            if (inventoryEngine == null) return;
            if (inventoryEngine.Customizer is IFormClosedCustomizer)
                ((IFormClosedCustomizer)inventoryEngine.Customizer).FormClosedCustomize(this);
            inventoryEngine.Close();
        }

        /// <summary>Reloads the open inventory lists after a save, so they show the new state.</summary>
        internal void RefreshOpenForms()
        {
            foreach (Form form in new List<Form>(System.Linq.Enumerable.Cast<Form>(Application.OpenForms)))
                if (form.Visible && !form.IsDisposed && form is HistInventForm)
                    ((HistInventForm)form).RefreshContent();
        }

        /// <summary>
        /// Stock of each article in each depot at the date: the sum of its stock movement lines dated
        /// up to it, for the articles the signature filter keeps (every article when empty). The
        /// date is read from the parameter that the reset binds to the command.
        /// </summary>
        internal static string BuildInventorySql(DateTime date, string sigFilter)
        {
            return string.Format("SELECT ID_DEPOT, ID_ART, SUM(Q) AS Q FROM LIGNES_D WHERE DATE <= {0} AND ID_ART IN (SELECT S_ID FROM STOCK{1}) GROUP BY ID_DEPOT, ID_ART",
                StringTable.StringPool.GetString(94209), sigFilter == "" ? "" : " WHERE " + sigFilter);
        }

        public void PrintPrev(PrintPrevEnum printMode)
        {
            if (formMode != InventoryFormMode.Normal || printMode == PrintPrevEnum.Variable || printMode == PrintPrevEnum.eInvoice) return;
            if (linesEditor != null) linesEditor.Grid.EndEditForFlush(annuler);
            inventoryEngine.PrintPrev(printMode);
        }

        private void OnSelectedTabChanged(object sender, DevComponents.DotNetBar.TabStripTabChangedEventArgs e)
        {
            if (linesEditor != null && inventoryEngine != null)
                linesButton.Enabled = MovableStatic.ParentTabItem(linesEditor) == (object)e.NewTab && !inventoryEngine.ReadOnly && linesEditor.Enabled;
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing) componentContainer.Dispose();
            base.Dispose(disposing);
        }

        private ButtonItemPro NewItem(string name, string textF, string textE, string textN, Image image16, Image image32, ButtonItemPro.ExecuteHandler execute)
        {
            ButtonItemPro item = new ButtonItemPro { GlobalItem = false, Name = name, Text = textF, TextE = textE, TextN = textN, Image = image16, Image32 = image32 };
            item.Execute += execute;
            return item;
        }

        private ButtonXPro NewButton(string name, string textF, string textE, string textN, Image image, int x, params ButtonItemPro[] items)
        {
            ButtonXPro button = new ButtonXPro
            {
                AccessibleRole = AccessibleRole.PushButton,
                Font = new Font("Segoe UI", 8.25F),
                Image = image,
                Location = new Point(x, 5),
                Name = name,
                Size = new Size(120, 48),
                SubItemsExpandWidth = 16,
                Text = textF,
                TextE = textE,
                TextN = textN,
            };
            button.SubItems.AddRange(items);
            return button;
        }

        private void InitializeComponent()
        {
            pageTabStrip = new RennoRio._BaseClasses.TabStrip
            {
                AutoSelectAttachedControl = true,
                CloseButtonVisible = false,
                Dock = DockStyle.Top,
                Name = "theTabStrip",
                Size = new Size(849, 38),
                Style = DevComponents.DotNetBar.eTabStripStyle.Office2007Dock,
                TabAlignment = DevComponents.DotNetBar.eTabStripAlignment.Left,
                TabLayoutType = DevComponents.DotNetBar.eTabLayoutType.FixedWithNavigationBox,
            };
            pageTabStrip.SelectedTabChanged += OnSelectedTabChanged;

            saveCloseItem = NewItem("itemSave", "Enregistrer\r\n& Fermer", "Save\r\n& Exit", "Bewaren \r\n& Sluiten", Resources2.saveclose16, Resources2.saveclose32, SaveAndClose);
            saveOnlyItem = NewItem("itemAdd", "Enregistrer", "Save", "Bewaren ", Resources2.saveonly16, Resources2.saveonly32, SaveAndKeepOpen);
            valider = NewButton("valider", "Enregistrer\r\n& Fermer", "Save\r\n& Exit", "Bewaren \r\n& Sluiten", Resources2.saveclose32, 673, saveCloseItem, saveOnlyItem);
            annuler = NewButton("annuler", "Fermer ", "Exit", "Sluiten", Resources2.cancelclose32, 544,
                NewItem("itemAnnuler", "Fermer ", "Exit", "Sluiten", Resources2.cancelclose16, Resources2.cancelclose32, OnCloseClick),
                NewItem("itemCancelNoClose", "Annuler les modifications", "Undo modifications", "Veranderingen ongedaan maken", Resources2.cancelnoclose16, Resources2.cancelnoclose32, OnCancelChanges));
            addLineItem = NewItem("addLine", "Ajouter une ligne", "Add a line", "Lijn toevoegen", Resources2.wadd16, Resources2.wadd32, (s, e) => linesEditor?.AddLine(s, e));
            insertLineItem = NewItem("insertLine", "Insérer une ligne", "Insert a line", "Lijn invoegen", Resources2.wins16, Resources2.wins32, (s, e) => linesEditor?.InsertLine(s, e));
            deleteLinesItem = NewItem("deleteLines", "Supprimer les lignes sélectionnées", "Delete the selected lines", "Geselecteerde lijnen verwijderen", Resources2.wrem16, Resources2.wrem32, (s, e) => linesEditor?.RemoveSelectedLines(s, e));
            clearLinesItem = NewItem("clearLines", "Supprimer toutes les lignes", "Delete all lines", "Alle lijnen verwijderen", Resources2.wdel16, Resources2.wdel32, (s, e) => linesEditor?.DeleteLines(s, e));
            linesButton = NewButton("lignes", "Lignes", "Lines", "Lijnen", Resources2.wadd32, 12, addLineItem, insertLineItem, deleteLinesItem, clearLinesItem);
            linesButton.Enabled = false;

            bottomBar = new BleuPro { Dock = DockStyle.Bottom, Name = "bleuPro", PrefUserName = null, Size = new Size(849, 58) };
            bottomBar.Controls.Add(valider);
            bottomBar.Controls.Add(annuler);
            bottomBar.Controls.Add(linesButton);

            ClientSize = new Size(849, 524);
            Controls.Add(pageTabStrip);
            Controls.Add(bottomBar);
            Name = "InventoryForm";
        }
    }
}
