/*
 * Loads the tariff rows, a designation length limit and the VAT rate rows in one batched query,
 * binds the tariffs to an editable grid, and saves every change in one SQL transaction. The grid,
 * the three row buttons and the bound control on the second tab all edit the same DataTable, while
 * removed rows that carry an IDENT are remembered in todelete. On save, Maj checks tariff numbers,
 * deletes the queued IDENTs, replaces modified rows with a delete and an insert, inserts added
 * rows, may run an extra update pass, then commits and closes. Closing goes through CheckModif so
 * pending changes trigger a confirmation. An optional customizer object, created by reflection,
 * can rewrite the load SQL and the insert command and hook load and close.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using MercatorApi;
using RennoRio._BaseClasses;
using RennoRio.BoutonsPro;
using RennoRio.GridPro;
using System.Drawing;
using RennoRio.ICustomizers;
using RennoRio.Interfaces;
using RennoRio.Sig;
using RennoRio.Wait;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using Dialogs2;
namespace RennoRio.Forms.Param
{
    public class ParamTariffsForm : BaseForm, IExternalForm
    {
        #region VARIABLES

        /// <summary>
        /// Set to true only after a successful commit, just before Close, so CheckModif returns
        /// false and the closing prompt is skipped.
        /// </summary>
        bool wareClosingAfterClickOnSave = false;
        /// <summary>
        /// TARIF rows shown in the grid; their RowState values decide what CheckModif reports and
        /// what Maj writes.
        /// </summary>
        DataTable dt;
        /// <summary>
        /// TAUXTVA rows; data source of the VAT combo column and lookup table for the rate percent
        /// stored on save.
        /// </summary>
        DataTable tva;
        /// <summary>
        /// IDENT values of rows taken out of dt; Rows.Remove detaches a row, so this list is the
        /// only record of it and Maj deletes these first. Any non-empty IDENT is queued, including
        /// one generated for a row never saved.
        /// </summary>
        List<string> todelete = new List<string>();
        /// <summary>
        /// May be null; every use tests it for one specific interface before calling it.
        /// </summary>
        object Customizer = _Divers.InstanciateObjectWithReflection("", "ParamTariffsFormCustomizer");

        private System.ComponentModel.IContainer components;
        private BleuPro p1og;
        private ButtonXPro linesbtn;
        private ButtonItemPro nItem;
        private ButtonItemPro remergebtn;
        private ButtonXPro bmaj;
        private ButtonXPro bcancel;
        private ButtonItemPro addbtn;
        private TabControlClassic tabControl;
        private TabPage page1;
        private DataGridViewXPro Grid1;
        private TabPage page2;
        private Depots depots;

        #endregion VARIABLES
        #region WINDOWS

        public ParamTariffsForm()
        {
            InitializeComponent();

            if (!Globals.DesignModeFlag)
            {
                this.MinimumSize = new System.Drawing.Size(433, 410);
                TouchControls.AddRange(new Control[] { page1, page2 });
            }

            Text = _Divers.Iif_langue(Globals.Langue, "Tariffs Chart", "Liste des Tarifs", "Tarife TABELLE");
            page1.Text = _Divers.Iif_langue(Globals.Langue, "Tariffs", "Tarifs", "TArifs");
            page2.Text = _Divers.Iif_langue(Globals.Langue, "Selection", "Sélection", "Ausnahmen");

            // The three result sets are read by position below (0 tariffs, 1 length limit, 2 VAT
            // rates), so a customizer rewriting this SQL must keep that order.
            string sql = "SELECT * FROM TARIF;SELECT TARIF1SZ as NB FROM TWINTAR;SELECT * FROM TAUXTVA";
            if (Customizer != null) { if (Customizer is IStringUpdater) { IStringUpdater cu = (IStringUpdater)Customizer; sql = cu.StringUpdate(sql); } }
            DataSet ds = Api.Zselect(Globals.RepData, sql);

            // On a failed load the form stays open with the grid and buttons disabled; dt stays
            // null, and CheckModif returns false because the grid has no data source.
            if (ds == null)
            {
                p1og.Enabled = false;
                Grid.Enabled = false;
                return;
            }

            MercatorApi.Api.TrimEndDataSet(ds);

            this.dt = ds.Tables[0];
            this.tva = ds.Tables[2];

            // Marks the loaded rows Unchanged so only later edits show up as Added or Modified.
            dt.AcceptChanges();

            // Only the columns added below are shown; the hidden IDENT and TARIF_SUBTAXROW columns
            // still have to exist because NewHandler writes those cells by name.
            Grid.AutoGenerateColumns = false;
            Grid.AllowUserToAddRows = true;

            Grid.AllowFilter = false;
            Grid.DataSource = dt;

            DataGridViewIntegerInputColumn cte = new DataGridViewIntegerInputColumn();
            cte.Name = "TARIF_TARIF";
            cte.HeaderText = _Divers.Iif_langue(Globals.Langue, "No", "No", "No");
            cte.Width = 35;
            cte.DataPropertyName = "TARIF_TARIF";
            cte.MinValue = 0;
            cte.MaxValue = 32;
            cte.SortMode = DataGridViewColumnSortMode.NotSortable;
            Grid.Columns.Add(cte);

            DataGridViewTextBoxColumn tarif1 = new DataGridViewTextBoxColumn();
            tarif1.Name = "TARIF1";
            tarif1.HeaderText = _Divers.Iif_langue(Globals.Langue, "Designation", "Désignation", "Designation");
            tarif1.Width = 150;
            tarif1.DataPropertyName = "TARIF1";
            // The limit comes from the NB value in the first row of the second result set, so that
            // set needs at least one row.
            tarif1.MaxInputLength = Convert.ToInt32(ds.Tables[1].Rows[0]["NB"]);
            tarif1.SortMode = DataGridViewColumnSortMode.NotSortable;
            int i1 = Grid.Columns.Add(tarif1);

            // The cell stores the IDENT of a TAUXTVA row and displays that row's TARIF1.
            DataGridViewComboBoxExColumn cte2 = new DataGridViewComboBoxExColumn();
            cte2.DropDownStyle = ComboBoxStyle.DropDownList;
            cte2.Name = "TARIF_TAUXTVA";
            cte2.HeaderText = _Divers.Iif_langue(Globals.Langue, "VAT Group", "Resultat comptable TVA", "Umsatzsteuerergebnis");
            cte2.DataPropertyName = "TARIF_TAUXTVA";
            cte2.DataSource = tva;
            cte2.DisplayMember = "TARIF1";
            cte2.ValueMember = "IDENT";
            cte2.Width = 55;
            cte2.SortMode = DataGridViewColumnSortMode.NotSortable;
            int i2 = Grid.Columns.Add(cte2);

            DataGridViewIntegerInputColumn cte3 = new DataGridViewIntegerInputColumn();
            cte3.Name = "TARIF_COMPTE";
            cte3.HeaderText = _Divers.Iif_langue(Globals.Langue, "Selling Price Account", "Compte de prix de vente", "Compte de prix de vente");
            cte3.Width = 55;
            cte3.DataPropertyName = "TARIF_COMPTE";
            cte3.MinValue = 0;
            cte3.MaxValue = 99;
            cte3.ShowUpDown = true;
            cte3.SortMode = DataGridViewColumnSortMode.NotSortable;
            int i3 = Grid.Columns.Add(cte3);

            DataGridViewIntegerInputColumn cte4 = new DataGridViewIntegerInputColumn();
            cte4.Name = "TARIF_COMPTEACHAT";
            cte4.HeaderText = _Divers.Iif_langue(Globals.Langue, "Selling Price Account", "Compte de prix de vente", "Compte de prix de vente") + " (Agr)";
            cte4.Width = 55;
            cte4.DataPropertyName = "TARIF_COMPTEACHAT";
            cte4.MinValue = 0;
            cte4.MaxValue = 99;
            cte4.ShowUpDown = true;
            cte4.SortMode = DataGridViewColumnSortMode.NotSortable;
            int i4 = Grid.Columns.Add(cte4);

            // Hidden columns keep IDENT and TARIF_SUBTAXROW in the grid rows so handlers can read
            // and set them.
            int i5 = Grid.Columns.Add("IDENT", "IDENT");
            Grid.Columns["IDENT"].DataPropertyName = "IDENT";
            Grid.Columns["IDENT"].Visible = false;

            int i6 = Grid.Columns.Add("TARIF_SUBTAXROW", "TARIF_SUBTAXROW");
            Grid.Columns["TARIF_SUBTAXROW"].DataPropertyName = "TARIF_SUBTAXROW";
            Grid.Columns["TARIF_SUBTAXROW"].Visible = false;

            Grid.DefaultValuesNeeded += new DataGridViewRowEventHandler(NewHandler);
            Grid.CellValueChanged += new DataGridViewCellEventHandler(ValueChanged);
            Grid.RowEnter += new DataGridViewCellEventHandler(RowChanged);

            // The second-tab control edits TARIF_SUBTAXROW of whichever dt row is current in the
            // form's binding context, writing back on validation.
            Binding b1 = depots.DataBindings.Add("Value", dt, "TARIF_SUBTAXROW", false, DataSourceUpdateMode.OnValidation);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            DataGridViewCellStyle headerStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle cellStyle = new DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ParamTariffsForm));
            this.p1og = new BleuPro();
            this.bmaj = new ButtonXPro();
            this.bcancel = new ButtonXPro();
            this.linesbtn = new ButtonXPro();
            this.remergebtn = new ButtonItemPro();
            this.nItem = new ButtonItemPro();
            this.addbtn = new ButtonItemPro();
            this.tabControl = new TabControlClassic();
            this.page1 = new TabPage();
            this.Grid1 = new DataGridViewXPro(this.components);
            this.page2 = new TabPage();
            this.depots = new Depots();
            this.p1og.SuspendLayout();
            this.tabControl.SuspendLayout();
            this.page1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Grid1)).BeginInit();
            this.page2.SuspendLayout();
            this.SuspendLayout();
            // 
            // p1og
            // 
            this.p1og.Controls.Add(this.bmaj);
            this.p1og.Controls.Add(this.bcancel);
            this.p1og.Controls.Add(this.linesbtn);
            this.p1og.Dock = DockStyle.Bottom;
            this.p1og.Location = new Point(0, 316);
            this.p1og.MaximumSize = new Size(0, 0);
            this.p1og.MinimumSize = new Size(0, 0);
            this.p1og.Name = "p1og";
            this.p1og.PrefUserName = null;
            this.p1og.Size = new Size(417, 58);
            this.p1og.TabIndex = 1;
            // 
            // bmaj
            // 
            this.bmaj.AccessibleRole = AccessibleRole.PushButton;
            this.bmaj.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.bmaj.Image = Resources2.saveclose32;
            this.bmaj.Location = new Point(278, 5);
            this.bmaj.Name = "bmaj";
            this.bmaj.Size = new Size(120, 48);
            this.bmaj.SubItemsExpandWidth = 16;
            this.bmaj.TabIndex = 4;
            this.bmaj.Text = "Enregistrer";
            this.bmaj.TextE = "Save";
            this.bmaj.TextN = "Opslaan";
            this.bmaj.Click += new EventHandler(this.Maj);
            // 
            // bcancel
            // 
            this.bcancel.AccessibleRole = AccessibleRole.PushButton;
            this.bcancel.DialogResult = DialogResult.Cancel;
            this.bcancel.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.bcancel.Image = Resources2.cancelclose32;
            this.bcancel.Location = new Point(144, 5);
            this.bcancel.Name = "bcancel";
            this.bcancel.Size = new Size(120, 48);
            this.bcancel.SubItemsExpandWidth = 16;
            this.bcancel.TabIndex = 3;
            this.bcancel.Text = "Annuler";
            this.bcancel.TextE = "Cancel";
            this.bcancel.TextN = "Annuleren";
            this.bcancel.Click += new EventHandler(this.CancelClick);
            // 
            // linesbtn
            // 
            this.linesbtn.AccessibleRole = AccessibleRole.PushButton;
            this.linesbtn.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.linesbtn.Image = Resources2.wrem32;
            this.linesbtn.Location = new Point(12, 5);
            this.linesbtn.Name = "linesbtn";
            this.linesbtn.Size = new Size(120, 48);
            this.linesbtn.SubItems.AddRange(new BaseItem[] { this.remergebtn, this.nItem, this.addbtn });
            this.linesbtn.SubItemsExpandWidth = 16;
            this.linesbtn.TabIndex = 1;
            this.linesbtn.Text = "Supprimer une ligne";
            this.linesbtn.TextE = "Add a row";
            this.linesbtn.TextN = "Regel toevoegen";
            // 
            // remergebtn
            // 
            this.remergebtn.GlobalItem = false;
            this.remergebtn.Image = Resources2.wrem16;
            this.remergebtn.Image32 = Resources2.wrem32;
            this.remergebtn.Name = "remergebtn";
            this.remergebtn.Text = "Supprimer une ligne";
            this.remergebtn.TextE = "Delete a row";
            this.remergebtn.TextN = "Regel verwijderen";
            this.remergebtn.Execute += new ButtonItemPro.ExecuteHandler(this.remergebtn_Execute);
            // 
            // nItem
            // 
            this.nItem.GlobalItem = false;
            this.nItem.Image = Resources2.wadd16;
            this.nItem.Image32 = Resources2.wadd32;
            this.nItem.Name = "nItem";
            this.nItem.Text = "Ajouter une ligne";
            this.nItem.TextE = "Add a row";
            this.nItem.TextN = "Regel toevoegen";
            this.nItem.Execute += new ButtonItemPro.ExecuteHandler(this.nItem_Execute);
            // 
            // addbtn
            // 
            this.addbtn.GlobalItem = false;
            this.addbtn.Image = Resources2.wins16;
            this.addbtn.Image32 = Resources2.wins32;
            this.addbtn.Name = "addbtn";
            this.addbtn.Text = "Insérer une ligne";
            this.addbtn.TextE = "Insert a row";
            this.addbtn.TextN = "Regel invoegen";
            this.addbtn.Execute += new ButtonItemPro.ExecuteHandler(this.addbtn_Execute);
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.page1);
            this.tabControl.Controls.Add(this.page2);
            this.tabControl.Dock = DockStyle.Fill;
            this.tabControl.Location = new Point(0, 0);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new Size(417, 316);
            this.tabControl.TabIndex = 0;
            // 
            // page1
            // 
            this.page1.BackColor = Color.White;
            this.page1.Controls.Add(this.Grid1);
            this.page1.Location = new Point(4, 22);
            this.page1.Name = "page1";
            this.page1.Padding = new Padding(3);
            this.page1.Size = new Size(409, 290);
            this.page1.TabIndex = 0;
            this.page1.Text = "TArifs";
            // 
            // Grid1
            // 
            this.Grid1.AllowFilter = false;
            this.Grid1.AllowUserToAddRows = false;
            this.Grid1.AllowUserToDeleteRows = false;
            this.Grid1.AllowUserToOrderColumns = true;
            this.Grid1.AutoEnterPressedIgnoredColumns = null;
            this.Grid1.BackgroundColor = Color.White;
            headerStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            headerStyle.BackColor = SystemColors.Control;
            headerStyle.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            headerStyle.ForeColor = SystemColors.WindowText;
            headerStyle.SelectionBackColor = SystemColors.Highlight;
            headerStyle.SelectionForeColor = SystemColors.HighlightText;
            headerStyle.WrapMode = DataGridViewTriState.True;
            this.Grid1.ColumnHeadersDefaultCellStyle = headerStyle;
            this.Grid1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.Grid1.ColumnWhereEnterSimulatesClick = null;
            cellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            cellStyle.BackColor = SystemColors.Window;
            cellStyle.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            cellStyle.ForeColor = SystemColors.ControlText;
            cellStyle.SelectionBackColor = SystemColors.Highlight;
            cellStyle.SelectionForeColor = SystemColors.ControlText;
            cellStyle.WrapMode = DataGridViewTriState.False;
            this.Grid1.DefaultCellStyle = cellStyle;
            this.Grid1.Dock = DockStyle.Fill;
            this.Grid1.GridColor = Color.FromArgb(208, 215, 229);
            this.Grid1.Location = new Point(3, 3);
            this.Grid1.MultiSelect = false;
            this.Grid1.Name = "Grid1";
            this.Grid1.PrefUserName = null;
            this.Grid1.Size = new Size(403, 284);
            this.Grid1.TabIndex = 2;
            // 
            // page2
            // 
            this.page2.Controls.Add(this.depots);
            this.page2.Location = new Point(4, 22);
            this.page2.Name = "page2";
            this.page2.Padding = new Padding(3);
            this.page2.Size = new Size(409, 290);
            this.page2.TabIndex = 1;
            this.page2.Text = "page2";
            this.page2.UseVisualStyleBackColor = true;
            // 
            // depots
            // 
            this.depots.BackColor = SystemColors.Control;
            this.depots.Dock = DockStyle.Fill;
            this.depots.Location = new Point(3, 3);
            this.depots.Name = "depots";
            this.depots.Size = new Size(403, 284);
            this.depots.TabIndex = 0;
            this.depots.Value = "";
            // 
            // ParamTariffsForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(417, 374);
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.p1og);
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.Name = "ParamTariffsForm";
            this.Text = "Tarife TABELLE";
            this.FormClosing += new FormClosingEventHandler(this.Fwindow_FormClosing);
            this.FormClosed += new FormClosedEventHandler(this.Fwindow_FormClosed);
            this.Load += new EventHandler(this.FormLoad);
            this.Resize += new EventHandler(this.AddR);
            this.p1og.ResumeLayout(false);
            this.tabControl.ResumeLayout(false);
            this.page1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.Grid1)).EndInit();
            this.page2.ResumeLayout(false);
            this.ResumeLayout(false);
        }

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

        #endregion WINDOW      
        #region METHODS

        public DataGridViewXPro Grid { get { return Grid1; } }

        /// <summary>
        /// Puts the current row's designation in the second tab's caption; header cells and rows
        /// whose IDENT is DBNull are ignored. A null IDENT also stops it unless the sender is a
        /// string, which is how NewHandler calls it, passing the new ident and dt.Rows.Count as the
        /// row index.
        /// </summary>
        void RowChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex > -1)
            {
                if (e.RowIndex > -1)
                {
                    if (Grid.Rows[e.RowIndex].Cells["IDENT"].Value != DBNull.Value)
                    {
                        if (!(sender is string) && Grid.Rows[e.RowIndex].Cells["IDENT"].Value == null) { return; }
                        page2.Text = _Divers.Iif_langue(Globals.Langue, "Selection", "Sélection", "Ausnahmen") + " / " + (Grid.Rows[e.RowIndex].Cells["TARIF1"].Value == null ? "" : Grid.Rows[e.RowIndex].Cells["TARIF1"].Value.ToString().Trim()); 
                    }
                }
            }
        }

        /// <summary>
        /// Refreshes the second tab's caption when the designation cell of a row is edited.
        /// </summary>
        void ValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex > -1)
            {
                if (e.RowIndex > -1)
                {
                    if (Grid.Columns[e.ColumnIndex].Name == "TARIF1")
                    {
                        page2.Text = _Divers.Iif_langue(Globals.Langue, "Selection", "Sélection", "Ausnahmen") + " / " + (Grid.Rows[e.RowIndex].Cells["TARIF1"].Value == null ? "" : Grid.Rows[e.RowIndex].Cells["TARIF1"].Value.ToString().Trim()); 
                    }
                }
            }
        }

        /// <summary>
        /// Returns the highest tariff number, or 0 when Compute yields DBNull. Example: numbers 1,
        /// 2 and 5 give 5, so the next new row gets 6; an empty table gives 0 and the next row gets
        /// 1.
        /// </summary>
        int GetLastOrder()
        {
            object obj = dt.Compute("MAX(TARIF_TARIF)", "");
            if (obj != DBNull.Value) { return Convert.ToInt32(obj); } else { return 0; }
        }

        /// <summary>
        /// Fills the grid's new row with a fresh IDENT, the COMPTE_VENTE parameter as VAT group, an
        /// empty sub-tax value and the next tariff number, then updates the tab caption.
        /// </summary>
        private void NewHandler(object sender, DataGridViewRowEventArgs e)
        {
            string ident = MercatorApi.Api.Ident();
            e.Row.Cells["IDENT"].Value = ident;
            e.Row.Cells["TARIF_TAUXTVA"].Value = Globals.ParamsMap["COMPTE_VENTE"];
            e.Row.Cells["TARIF_SUBTAXROW"].Value = "";
            e.Row.Cells["TARIF_TARIF"].Value = this.GetLastOrder() + 1;
            RowChanged(ident, new DataGridViewCellEventArgs(0, dt.Rows.Count));
        }

        /// <summary>
        /// Keeps the cancel and save buttons at a fixed distance from the right edge; a width of
        /// 433 puts cancel at 148 and save at 280.
        /// </summary>
        private void AddR(object sender, EventArgs e)
        {
            bcancel.Left = Width - 285;
            bmaj.Left = Width - 153;
        }

        /// <summary>
        /// Appends a row with the next tariff number but no IDENT; Maj generates the IDENT when it
        /// saves the row.
        /// </summary>
        private void nItem_Execute(object sender, EventArgs e)
        {
            DataRow row = dt.NewRow();
            row["TARIF_TAUXTVA"] = Globals.ParamsMap["COMPTE_VENTE"];
            row["TARIF_TARIF"] = GetLastOrder() + 1;
            row["TARIF_SUBTAXROW"] = "";
            dt.Rows.Add(row);
        }

        /// <summary>
        /// Inserts a blank row at the selected row's position; an empty table falls back to
        /// appending. No tariff number is set, so Maj refuses to save until one is typed if a
        /// designation is entered. Selecting the grid's new-row line (index equal to dt.Rows.Count)
        /// does nothing.
        /// </summary>
        private void addbtn_Execute(object sender, EventArgs e)
        {
            if (dt.Rows.Count == 0) { nItem_Execute(null, null); return; }
            if (Grid.SelectedCells != null)
            {
                if (Grid.SelectedCells.Count > 0)
                {
                    if (Grid.SelectedCells[0].RowIndex < dt.Rows.Count)
                    {
                        DataRow row = dt.NewRow();
                        row["TARIF_TAUXTVA"] = Globals.ParamsMap["COMPTE_VENTE"];
                        row["TARIF_SUBTAXROW"] = "";
                        dt.Rows.InsertAt(row, Grid.SelectedCells[0].RowIndex);
                    }
                }
            }
        }

        /// <summary>
        /// Removes the selected data row from dt and queues its IDENT for deletion; the grid's
        /// new-row line is ignored.
        /// </summary>
        private void remergebtn_Execute(object sender, EventArgs e)
        {
            if (Grid.SelectedCells != null)
            {
                if (Grid.SelectedCells.Count > 0)
                {
                    if (Grid.SelectedCells[0].RowIndex < dt.Rows.Count)
                    {
                        string one = "";
                        if (dt.Rows[Grid.SelectedCells[0].RowIndex]["IDENT"] != DBNull.Value)
                        {
                            one = dt.Rows[Grid.SelectedCells[0].RowIndex]["IDENT"].ToString();
                        }
                        if (one != "") { todelete.Add(one); }
                        dt.Rows.Remove(dt.Rows[Grid.SelectedCells[0].RowIndex]);
                    }
                }
            }
        }

        /// <summary>
        /// Reports whether anything would be written. Returns false after a successful save, when
        /// the save button is disabled, or when no data was bound; a queued deletion is enough for
        /// true. Otherwise, once the form is fully initialized, it ends the edit in progress
        /// through the CurrencyManager so a half-typed cell counts, then looks for Added or
        /// Modified rows.
        /// </summary>
        private bool CheckModif()
        {
            if (wareClosingAfterClickOnSave || !bmaj.Enabled) { return false; }
            if (Grid.DataSource == null) { return false; }
            if (todelete.Count > 0) { return true; }

            CurrencyManager cm;
            if (fullInitialized) { cm = (CurrencyManager)BindingContext[dt]; cm.EndCurrentEdit(); }
            foreach (DataRow row in dt.Rows)
            {
                if (row.RowState == DataRowState.Added || row.RowState == DataRowState.Modified) { return true; }
            }
            return false;
        }

        private void CancelClick(object sender, EventArgs e)
        {
            this.Close();
        }

        private void Maj(object sender, EventArgs e)
        {
            // Nothing to save: close directly, and CheckModif in FormClosing will not prompt
            // either.
            if (!CheckModif()) { this.Close(); return; }

            // Only rows with a non-blank designation need a tariff number from 1 to 32; 0, 33 or
            // an empty number selects that cell, shows a message and stops before any database
            // work.
            foreach (DataGridViewRow row in Grid.Rows)
            {
                if (row.Cells["TARIF1"].Value != null)
                {
                    if (row.Cells["TARIF1"].Value != DBNull.Value)
                    {
                        if (row.Cells["TARIF1"].Value.ToString().Trim() != "")
                        {
                            if (row.Cells["TARIF_TARIF"].Value == DBNull.Value ||
                                (Convert.ToInt32(row.Cells["TARIF_TARIF"].Value) <= 0 ||
                                 Convert.ToInt32(row.Cells["TARIF_TARIF"].Value) > 32))
                            {
                                row.Cells["TARIF_TARIF"].Selected = true;
                                Dialogs.Stop(
                                  _Divers.Iif_langue(Globals.Langue, "Tariffs from 00 to 32.", "Les tarif vont de 00 à 32.",
                                          "KreTabelle geht von 00 auf 32."));
                                return;
                            }
                        }
                    }
                }
            }



            // When the STOCK module's CheckOpenSigForm returns true, the save stops without
            // writing and the form stays open.
            RennoRio.Sig.SigBase sig = _SigsStatic.SigByModule(_SigEnum.STOCK);
            if (sig.CheckOpenSigForm()) { return; }    
            MercatorSqlConnection dbCnx = new MercatorSqlConnection(Globals.RepDataValue, true);
            if (dbCnx.Connection == null) { return; }
            // One transaction covers the deletions, the inserts and the optional update pass; any
            // failed SqlExec rolls back, closes the connection and returns with the form left
            // open.
            SqlTransaction trWrite = dbCnx.Connection.BeginTransaction();
            try
            {
                // One command is reused for each queued IDENT, so its parameters are cleared after
                // every execution.
                using (SqlCommand cmdSupp = new SqlCommand("DELETE FROM TARIF WHERE IDENT=@IDENT1CLE", dbCnx.Connection, trWrite))
                {
                    foreach (string ident in todelete)
                    {
                        cmdSupp.Parameters.Add("@IDENT1CLE", SqlDbType.Char, 10).Value = ident;
                        Api.ZstoperrorString2 = _Divers.Iif_langue(Globals.Langue, "Delete & Update", "Suppression & Mise à jour de la table", "Delezione & AnzeIgen DES TABLCherS") + ident;
                        if (!Api.SqlExec(cmdSupp)) { Api.SafeRollback(trWrite); dbCnx.Connection.Close(); dbCnx.Connection.Dispose(); return; }
                        cmdSupp.Parameters.Clear();
                    }
                }
                string sql = "INSERT INTO TARIF (IDENT,TARIF1,TARIF_TARIF,TARIF_TAUXTVA,TARIF_TAUX,TARIF_COMPTE,TARIF_COMPTEACHAT,TARIF_SUBTAXROW) " +
                                        "VALUES  (@IDENT1CLE,@TARIF1,@TARIF_TARIF,@TARIF_TAUXTVA,@TARIF_TAUXVA,@TARIF_COMPTE,@TARIF_COMPTECHAT,@TARIF_SUBTAXROW)";
                using (SqlCommand cmdWrite = new SqlCommand(sql, dbCnx.Connection, trWrite))
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        // Rows with a blank designation are neither deleted nor inserted here,
                        // even when they are Modified.
                        if (row["TARIF1"] != DBNull.Value)
                        {
                            if (row["TARIF1"].ToString().Trim() != "")
                            {
                                if (row.RowState == DataRowState.Added || row.RowState == DataRowState.Modified)
                                {
                                    // Rows added with the row buttons have no IDENT yet; the
                                    // generated one is written back into dt.
                                    if (row["IDENT"] == DBNull.Value || row["IDENT"].ToString() == "")
                                    {
                                        row["IDENT"] = Api.Ident();
                                    }
                                    // A modified row is saved as a delete of its original IDENT
                                    // followed by the insert below.
                                    if (row.RowState == DataRowState.Modified)
                                    {
                                        using (SqlCommand cmdDel = new SqlCommand("DELETE FROM TARIF WHERE IDENT=@IDENT1CLE", dbCnx.Connection, trWrite))
                                        {
                                            cmdDel.Parameters.Add("@IDENT1CLE", SqlDbType.Char, 10).Value = row["IDENT", DataRowVersion.Original];
                                            if (!Api.SqlExec(cmdDel)) { Api.SafeRollback(trWrite); dbCnx.Connection.Close(); dbCnx.Connection.Dispose(); return; }
                                        }
                                    }
                                    cmdWrite.Parameters.Add("@IDENT1CLE", SqlDbType.Char, 10).Value = row["IDENT"];
                                    cmdWrite.Parameters.Add("@TARIF1", SqlDbType.Char).Value = row["TARIF1"];
                                    cmdWrite.Parameters.Add("@TARIF_TARIF", SqlDbType.Int).Value = row["TARIF_TARIF"];
                                    cmdWrite.Parameters.Add("@TARIF_TAUXTVA", SqlDbType.Char).Value = row["TARIF_TAUXTVA"];
                                    // The rate percent is looked up where IDENT equals the
                                    // row's TARIF_TAUXTVA value. If there is no match, 0 is
                                    // stored.
                                    DataRow[] dr = this.tva.Select(string.Format("IDENT='{0}'", row["TARIF_TAUXTVA"]));
                                    cmdWrite.Parameters.Add("@TARIF_TAUXVA", SqlDbType.Int).Value = (dr.Length > 0) ? dr[0]["TAUXTVA_PERCENT"] : 0;
                                    // Empty account numbers are stored as 0.
                                    cmdWrite.Parameters.Add("@TARIF_COMPTE", SqlDbType.Int).Value = row["TARIF_COMPTE"] == DBNull.Value ? 0 : row["TARIF_COMPTE"];
                                    cmdWrite.Parameters.Add("@TARIF_COMPTECHAT", SqlDbType.Int).Value = row["TARIF_COMPTEACHAT"] == DBNull.Value ? 0 : row["TARIF_COMPTEACHAT"];
                                    cmdWrite.Parameters.Add("@TARIF_SUBTAXROW", SqlDbType.Char).Value = row["TARIF_SUBTAXROW"];
                                    // The customizer sees the fully parameterized insert just
                                    // before it runs and may change it.
                                    if (Customizer != null) { if (Customizer is ISqlCommandUpdater) { ISqlCommandUpdater cu = (ISqlCommandUpdater)Customizer; cu.SqlCommandUpdate(cmdWrite, this); } }
                                    Api.ZstoperrorString2 = _Divers.Iif_langue(Globals.Langue, "Update", "Mise à jour", "Erneut auf BRINGEN") + row["TARIF1"].ToString();
                                    if (!Api.SqlExec(cmdWrite)) { Api.SafeRollback(trWrite); dbCnx.Connection.Close(); dbCnx.Connection.Dispose(); return; }
                                    cmdWrite.Parameters.Clear();
                                }
                            }
                        }
                    }
                }

                // When the MONAIE_CODE parameter is "F", a second pass sets TARIF_TAUXTVA by
                // tariff number for every row with a designation, not only changed ones, behind a
                // wait window and a progress bar sized to dt.Rows.Count.
                if (Globals.ParamsMap["MONAIE_CODE"] == "F")
                {
                    WaitStatic.WaitWindow(_Divers.Iif_langue(Globals.Langue, "Conversion in progress", "Conversion en cours", "Conversion wird Durchgefuhrt"));
                    Progress.ProgressCreate(dt.Rows.Count);

                    sql = "UPDATE " + Globals.DatabaseNameValue + ".dbo.TARIF SET TARIF_TAUXTVA=@TARIF_TAUXTVA WHERE TARIF_TARIF=@TARIF_TARIF";
                    using (SqlCommand cmdWrite = new SqlCommand(sql, dbCnx.Connection, trWrite))
                    {
                        foreach (DataRow row in dt.Rows)
                        {
                            // Incremented for every row, skipped ones included, so the bar reaches
                            // its full count.
                            Progress.ProgressIncrement(1);
                            if (row["TARIF1"] != DBNull.Value)
                            { 
                                if (row["TARIF1"].ToString().Trim() != "")
                                {
                                    cmdWrite.Parameters.Add("@TARIF_TARIF", SqlDbType.Int).Value = row["TARIF_TARIF"];
                                    cmdWrite.Parameters.Add("@TARIF_TAUXTVA", SqlDbType.Char).Value = row["TARIF_TAUXTVA"];
                                    if (!Api.SqlExec(cmdWrite))
                                    {
                                        Api.SafeRollback(trWrite);
                                        dbCnx.Connection.Close();
                                        dbCnx.Connection.Dispose();
                                        Progress.ProgressDestroy();
                                        return;
                                    }
                                    cmdWrite.Parameters.Clear();
                                }
                            }
                        }
                    }
                    Progress.ProgressDestroy();
                    WaitStatic.WaitClear();
                }

                // Committed only after every delete, insert and update succeeded.
                trWrite.Commit();
                dbCnx.Connection.Close();
                dbCnx.Connection.Dispose();

                // Les guts ont changé
                if (Globals.TunnelInstance != null) { Globals.TunnelInstance.DoCmd("gutsModif", true); }    // garder true

                // Must be set before Close, because FormClosing calls CheckModif and dt still
                // holds Added and Modified rows.
                wareClosingAfterClickOnSave = true;
                this.Close();
            }
            finally
            {
                // Runs on every exit from the try block, including the early returns after a
                // rollback.
                if (trWrite != null) { trWrite.Dispose(); }
            }
        }

        /// <summary>
        /// Asks a yes/no question, message 8 from Api.Iif_langue, when CheckModif finds changes;
        /// answering no cancels the close, whether it came from the cancel button, the title bar or
        /// Maj.
        /// </summary>
        private void Fwindow_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (CheckModif() && !Dialogs.AnswerYesNo(Api.Iif_langue(Globals.Langue, 8)))
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Gives an IFormLoadCustomizer the form once it is loaded.
        /// </summary>
        private void FormLoad(object sender, EventArgs e)
        {
            if (Customizer != null)
            {
                if (Customizer is IFormLoadCustomizer)
                {
                    IFormLoadCustomizer cu = (IFormLoadCustomizer)Customizer;
                    cu.FormLoadCustomize(this);
                }
            }
        }

        /// <summary>
        /// Gives an IFormClosedCustomizer the form after it has closed.
        /// </summary>
        private void Fwindow_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (Customizer != null)
            {
                if (Customizer is IFormClosedCustomizer)
                {
                    IFormClosedCustomizer cu = (IFormClosedCustomizer)Customizer;
                    cu.FormClosedCustomize(this);
                }
            }
        }


        #endregion METHODS

        #region IExternalForm Membres

        /// <summary>
        /// Explicit interface members forward to the form's own Close and Name.
        /// </summary>
        void IExternalForm.Close() { this.Close(); }

        string IExternalForm.Name { get { return this.Name; } set { this.Name = value; } }
        #endregion
    }
}
