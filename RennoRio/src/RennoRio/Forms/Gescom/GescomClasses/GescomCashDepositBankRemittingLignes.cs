/*
 * A Windows Forms control that edits the currency lines of a cash deposit stored in a DataSet.
 * After construction, InitDataEdit must be called once to bind the grid to that DataSet's tables,
 * build its columns and wire the editing events. Choosing an exchange rate copies that rate's
 * lngIdsSource into a hidden row cell, and the amount column's paint handler uses it to add a
 * marker to the amount format. Pressing space in a rated amount cell opens a denominations popup,
 * which is created once and then rebound and reused. _master, _dgvdt and _coupuresPopup carry
 * state between these handlers.
 */
using System;
using System.Data;
using System.ComponentModel;
using System.Text;

using System.Windows.Forms;
using System.Drawing;

using MercatorApi;
using DevComponents.Editors;

namespace RennoRio.Forms.Gescom.GescomClasses
{
    /// <summary>
    /// Hidden from the designer toolbox. It can only work after a host calls InitDataEdit, because
    /// every handler reads _master.
    /// </summary>
    [ToolboxItem(false)]
    public class GescomCashDepositBankRemittingLignes : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// The DataSet passed to InitDataEdit. It is read later by the key and selection handlers,
        /// so it must not be replaced while the grid is live.
        /// </summary>
        DataSet _master;
        /// <summary>
        /// Created on the first space press in an amount cell and reused afterwards, so it keeps
        /// one window for the life of this control.
        /// </summary>
        CoupuresPopup _coupuresPopup;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private RennoRio._BaseClasses.LabelX labelX1;
        internal RennoRio.GridPro.DataGridViewXPro linesGrid;
        private RennoRio._BaseClasses.TorlevikLabelX labelX2;
        internal RennoRio._BaseClasses.BindableIntegerInput countInput;

        public GescomCashDepositBankRemittingLignes()
        {
            InitializeComponent();


            // The field initializer has already set -1, so a missing parameter leaves the
            // denomination popup open to every currency.
            if (Globals.ParamsMap.ContainsKey("lngFolToUsuIds"))
            {
                _lngFolToUsuIds = Api.ValSafeInt(Globals.ParamsMap["lngFolToUsuIds"]);
            }
        }
        /// <summary>
        /// When above zero, only a row whose monIds equals this value can open the denomination
        /// popup.
        /// </summary>
        int _lngFolToUsuIds = -1;
        private void GescomCashDepositBankRemittingLignes_BackColorChanged(object sender, System.EventArgs e)
        {
            // The split panels do not follow the control's colour on their own, so each change is
            // copied to both of them.
            splitContainer1.Panel1.BackColor = this.BackColor;
            splitContainer1.Panel2.BackColor = this.BackColor;
        }
        /// <summary>
        /// Binds the grid and the count input to the master DataSet and builds the grid columns in
        /// code, because AutoGenerateColumns is off. The four handlers are handed to the grid's
        /// shortcut hooks without being called here. CanEditMontantBON only controls whether the
        /// count label and input are visible; the binding is made either way.
        /// </summary>
        internal void InitDataEdit(DataSet master, EventHandler onCloseFormWithChanges, EventHandler onInsert, EventHandler onDelete, EventHandler onUpdate, bool CanEditMontantBON)
        {
            _master = master;
            StringBuilder txt = new StringBuilder();
            // Joins every line label into the header caption. For example, rows labelled EUR and
            // USD give "EUR -USD", and an empty table leaves the caption blank.
            foreach (DataRow r in master.Tables[MercatorStrings.Tables.Cash.Deposits.CashDepositBankRemittingLigne].Rows)
            {
                txt.Append((txt.Length > 0 ? " -" : "") + r[MercatorStrings.Tables.Cash.Deposits.CashDepositBankRemittingLigne_cdb_Libelle].ToString());
            }
            labelX1.Text = txt.ToString();

            linesGrid.AllowRupture = false;
            linesGrid.AllowFilter = false;
            linesGrid.AutoGenerateColumns = false;
            linesGrid.AllowUserToAddRows = false;
            linesGrid.DataSource = master.Tables[MercatorStrings.Tables.Cash.Deposits.CashDepositBankRemittingLigneMonnaie];
            linesGrid.RemoveDbNullBeforeValidated = true;
            linesGrid.ColumnsSortable = false;
            linesGrid.IgnoreAutoDim = true;

            #region colonnes

            DevComponents.DotNetBar.Controls.DataGridViewComboBoxExColumn dataGridViewComboBoxExColumnMonnaie = new DevComponents.DotNetBar.Controls.DataGridViewComboBoxExColumn();
            dataGridViewComboBoxExColumnMonnaie.Name = "monIds";
            dataGridViewComboBoxExColumnMonnaie.HeaderText = Api.Iif_langue(Globals.Langue, "Currency", "Monnaie", "Moneda");
            dataGridViewComboBoxExColumnMonnaie.DataPropertyName = "monIds";
            dataGridViewComboBoxExColumnMonnaie.DisplayMember = MercatorStrings.Tables.Cash.Deposits.CashDepositBankRemittingLigne_cdb_Libelle;
            dataGridViewComboBoxExColumnMonnaie.ValueMember = "monIds";
            // The currency list reads from a copy of the line table. Rows added to that table
            // later will not appear in the dropdown.
            dataGridViewComboBoxExColumnMonnaie.DataSource = master.Tables[MercatorStrings.Tables.Cash.Deposits.CashDepositBankRemittingLigne].Copy();
            dataGridViewComboBoxExColumnMonnaie.Width = 180;
            dataGridViewComboBoxExColumnMonnaie.DropDownStyle = ComboBoxStyle.DropDownList;
            int idx = linesGrid.Columns.Add(dataGridViewComboBoxExColumnMonnaie);


            RennoRio.GridPro.DataGridViewDoubleTextBoxColumn dataGridViewDoubleTextBoxColumn1 = new RennoRio.GridPro.DataGridViewDoubleTextBoxColumn();
            dataGridViewDoubleTextBoxColumn1.Name = "xMontant";
            dataGridViewDoubleTextBoxColumn1.HeaderText = Api.Iif_langue(Globals.Langue, "Amount", "Montant", "Importe");
            dataGridViewDoubleTextBoxColumn1.Width = 85;
            dataGridViewDoubleTextBoxColumn1.DisplayFormat = Globals.PictCpta;
            dataGridViewDoubleTextBoxColumn1.DataPropertyName = "xMontant";
            dataGridViewDoubleTextBoxColumn1.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            dataGridViewDoubleTextBoxColumn1.Increment = 0;
            // Runs before each amount cell is painted, so the column format can change from row to
            // row.
            dataGridViewDoubleTextBoxColumn1.BeforeCellPaint += new EventHandler<DevComponents.DotNetBar.Controls.BeforeCellPaintEventArgs>(dataGridViewDoubleTextBoxColumn1_BeforeCellPaint);
            dataGridViewDoubleTextBoxColumn1.ToolTipText = _Divers.Iif_langue(Globals.Langue,
                        "This field accepts a mathematical expression, must begin with the symbol =" + Environment.NewLine + "Then a question mark ? is displayed enter or space to display a popup window of denomination bank notes and coins",
                        "Cette cellule accepte une expression mathématique, doit commencer par le symbole =" + Environment.NewLine + "Puis un point d'interrogation ? s'affiche saisir entrée ou espace pour afficher une fenêtre contextuelle de comptabilisation de billets et de pièces",
                        "Posible formula matemática que comienza con = " + Environment.NewLine + "Si queremos desglosar el efectivo pulse la tecla espacio se mostrará un menú contabilizador de monedas y billetes");




            // Space is refused as an amount character. This event is how a space press reaches the
            // denomination popup.
            dataGridViewDoubleTextBoxColumn1.KeyPressedRefused += new GridPro.KeyPressedRefusedHandler(dataGridViewDoubleTextBoxColumn1_KeyPressedRefused);
            int idx2 = linesGrid.Columns.Add(dataGridViewDoubleTextBoxColumn1);



            DevComponents.DotNetBar.Controls.DataGridViewComboBoxExColumn dataGridViewComboBoxExColumnParites = new DevComponents.DotNetBar.Controls.DataGridViewComboBoxExColumn();
            dataGridViewComboBoxExColumnParites.Name = "pacIds";
            dataGridViewComboBoxExColumnParites.HeaderText = _Divers.Iif_langue(Globals.Langue, "Exchange rate", "Parité", "Paridad");
            dataGridViewComboBoxExColumnParites.DataPropertyName = "pacIds";
            dataGridViewComboBoxExColumnParites.DisplayMember = "xNum";
            dataGridViewComboBoxExColumnParites.ValueMember = "pacIds";
            // The exchange rate list displays xNum and stores pacIds, taken from a copy of the rate
            // table.
            dataGridViewComboBoxExColumnParites.DataSource = master.Tables[MercatorStrings.Tables.Cash.Deposits.CashDepositBankRemittingParite].Copy();
            dataGridViewComboBoxExColumnParites.Width = 70;
            dataGridViewComboBoxExColumnParites.DropDownStyle = ComboBoxStyle.DropDownList;
            int idx3 = linesGrid.Columns.Add(dataGridViewComboBoxExColumnParites);


            // The hidden lngIdsSource cell carries the selected rate's source count. It feeds the
            // amount format and is rewritten by combo_SelectedValueChanged.
            int idxLig = linesGrid.Columns.Add("lngIdsSource", "lngIdsSource");
            linesGrid.Columns["lngIdsSource"].Visible = false;
            linesGrid.Columns["lngIdsSource"].DataPropertyName = "lngIdsSource";

            // The hidden lngIds column is added only when the bound table has that column.
            if (master.Tables[MercatorStrings.Tables.Cash.Deposits.CashDepositBankRemittingLigneMonnaie].Columns.Contains(MercatorStrings.Tables.Cash.Deposits.CashDepositBankRemittingLigneMonnaie_lngIds))
            {
                int idxCol = linesGrid.Columns.Add(MercatorStrings.Tables.Cash.Deposits.CashDepositBankRemittingLigneMonnaie_lngIds, MercatorStrings.Tables.Cash.Deposits.CashDepositBankRemittingLigneMonnaie_lngIds);
                linesGrid.Columns[MercatorStrings.Tables.Cash.Deposits.CashDepositBankRemittingLigneMonnaie_lngIds].Visible = false;
                linesGrid.Columns[MercatorStrings.Tables.Cash.Deposits.CashDepositBankRemittingLigneMonnaie_lngIds].DataPropertyName = MercatorStrings.Tables.Cash.Deposits.CashDepositBankRemittingLigneMonnaie_lngIds;
            }
            #endregion colonnes
            linesGrid.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(linesGrid_EditingControlShowing);
            linesGrid.lastRowDownHandler = onCloseFormWithChanges;
            linesGrid.ctrlMouseKeyHandler = onInsert;
            linesGrid.ctrlBackspaceHandler = onDelete;
            linesGrid.ctrlYHandler = onUpdate;
            linesGrid.AutoEnterPressed = true;
            // Automatic Enter handling skips the rate combo and the hidden source column.
            linesGrid.AutoEnterPressedIgnoredColumns = new DataGridViewColumn[] { dataGridViewComboBoxExColumnParites, linesGrid.Columns["lngIdsSource"] };
            // Called after all the columns exist, so the grid sees the complete column set.
            linesGrid.OnStandardColumnsCreated();

            labelX2.Visible = CanEditMontantBON;
            countInput.Visible = CanEditMontantBON;
            countInput.CreateBinding(master.Tables[MercatorStrings.Tables.Cash.Deposits.CashDepositBankRemittingLigne]);
            countInput.Increment = 1;
            countInput.MinValue = 0;
        }

        /// <summary>
        /// Rewrites the shared column format just before each amount cell paints. With lngIdsSource
        /// 2, the format becomes "###,##0.00+**", so 1234.5 shows as "1,234.50+**". With 0, the
        /// format stays "###,##0.00".
        /// </summary>
        void dataGridViewDoubleTextBoxColumn1_BeforeCellPaint(object sender, DevComponents.DotNetBar.Controls.BeforeCellPaintEventArgs e)
        {
            RennoRio.GridPro.DataGridViewDoubleTextBoxColumn col = sender as RennoRio.GridPro.DataGridViewDoubleTextBoxColumn;
            if (col != null)
            {
                if (col.Name == "xMontant")
                {
                    int lngIdsSource = System.Convert.ToInt32(linesGrid.Rows[e.RowIndex].Cells["lngIdsSource"].Value);
                    col.DisplayFormat = "###,##0.00" + Api.Iif(lngIdsSource > 0, "+", "") + Api.Replicate("*", lngIdsSource);
                }
            }
        }
        /// <summary>
        /// The amount editing control last shown. It both gates the popup and positions it.
        /// </summary>
        RennoRio.GridPro.DataGridViewDoubleTextBoxEditingControl _dgvdt = null;
        /// <summary>
        /// The grid reuses its editing controls, so each handler is removed before it is added.
        /// This keeps at most one subscription of each handler per control instance. Which handler
        /// is attached depends on the current cell's column, and every other column gets none.
        /// </summary>
        void linesGrid_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            if (e.Control is DevComponents.DotNetBar.Controls.ComboBoxEx)
            {
                if (linesGrid.Columns[linesGrid.CurrentCell.ColumnIndex].Name == "pacIds")
                {
                    DevComponents.DotNetBar.Controls.ComboBoxEx combo =
                        (DevComponents.DotNetBar.Controls.ComboBoxEx)e.Control;
                    combo.SelectedValueChanged -= new EventHandler(combo_SelectedValueChanged);
                    combo.SelectedValueChanged += new EventHandler(combo_SelectedValueChanged);
                    return;
                }
            }
            if (e.Control is DevComponents.DotNetBar.Controls.ComboBoxEx)
            {
                if (linesGrid.Columns[linesGrid.CurrentCell.ColumnIndex].Name == "monIds")
                {
                    DevComponents.DotNetBar.Controls.ComboBoxEx combo =
                        (DevComponents.DotNetBar.Controls.ComboBoxEx)e.Control;
                    combo.KeyDown -= new KeyEventHandler(Combo_KeyDown);
                    combo.KeyDown += new KeyEventHandler(Combo_KeyDown);
                    return;
                }
            }
            if (e.Control is RennoRio.GridPro.DataGridViewDoubleTextBoxEditingControl)
            {
                if (linesGrid.Columns[linesGrid.CurrentCell.ColumnIndex].Name == "xMontant")
                {
                    _dgvdt = (RennoRio.GridPro.DataGridViewDoubleTextBoxEditingControl)e.Control;
                }
            }

        }
        /// <summary>
        /// Keyboard shortcuts in the currency combo. Delete or Backspace sets the value to an Int16
        /// zero. Any other key is reduced to the last character of its key name and matched against
        /// the first letter of each line label.
        /// </summary>
        void Combo_KeyDown(object sender, KeyEventArgs e)
        {
            DevComponents.DotNetBar.Controls.ComboBoxEx combo =
                (DevComponents.DotNetBar.Controls.ComboBoxEx)sender;
            if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
            {
                e.Handled = true;
                combo.SelectedValue = (Int16)0;
                return;
            }
            string szKey = e.KeyCode.ToString().ToUpper();
            // Turns multi-character key names into a single character. For example, Keys.D5
            // becomes "D5" and then "5".
            if (szKey.Length > 1)
                szKey = Api.Right(szKey, 1).ToUpper();
            // The loop does not stop at a match. When several labels share a first letter, the
            // last matching row is selected. After a match, focus jumps to the amount cell of the
            // same row.
            foreach (DataRow r in _master.Tables[MercatorStrings.Tables.Cash.Deposits.CashDepositBankRemittingLigne].Rows)
            {
                if (Api.Left(r[MercatorStrings.Tables.Cash.Deposits.CashDepositBankRemittingLigne_cdb_Libelle].ToString(), 1).ToUpper() == szKey)
                {
                    e.Handled = true;
                    combo.SelectedValue = r["monIds"];
                    linesGrid.CurrentCell =
                        linesGrid.CurrentRow.Cells["xMontant"];
                }
            }
        }
        /// <summary>
        /// Looks up the selected rate in the rate table and takes its lngIdsSource, or 0 when
        /// nothing is selected or no row matches. The row is written to and repainted only when
        /// that value differs from what the row already holds.
        /// </summary>
        void combo_SelectedValueChanged(object sender, EventArgs e)
        {
            DevComponents.DotNetBar.Controls.ComboBoxEx combo =
                (DevComponents.DotNetBar.Controls.ComboBoxEx)sender;

            int lngIdsSource = 0;
            if (combo.SelectedValue != null)
            {
                DataRow[] rows =
                    _master.Tables[MercatorStrings.Tables.Cash.Deposits.CashDepositBankRemittingParite]
                           .Select(string.Format("pacIds={0}",
                                    Api.UnquoteSql(combo.SelectedValue.ToString())));
                if (rows.Length > 0)
                {
                    lngIdsSource = System.Convert.ToInt32(rows[0]["lngIdsSource"]);
                }
            }
            if (lngIdsSource != Api.ConvertToInt32(linesGrid.Rows[linesGrid.CurrentRow.Index]
                              .Cells["lngIdsSource"].Value))
            {
                linesGrid.Rows[linesGrid.CurrentRow.Index]
                              .Cells["lngIdsSource"].Value = lngIdsSource;
                // Repainting the amount cell makes BeforeCellPaint apply the new source marker at
                // once.
                linesGrid.InvalidateCell(linesGrid.CurrentRow.Index,
                   linesGrid.Columns["xMontant"].Index);
            }
        }

        /// <summary>
        /// Opens the denomination popup on space. This needs a current cell, a chosen rate, and an
        /// amount editor that has already been shown. When _lngFolToUsuIds is set, the row's
        /// currency must also equal it.
        /// </summary>
        void dataGridViewDoubleTextBoxColumn1_KeyPressedRefused(object sender, GridPro.KeyPressedRefusedEventArgs e)
        {
            if (e.KeyChar == ' ')
            {
                if (linesGrid.CurrentCell != null)
                {
                    if (linesGrid.CurrentRow.Cells["pacIds"].Value != null)
                    {
                        if (linesGrid.CurrentRow.Cells["pacIds"].Value != System.DBNull.Value)
                        {
                            if (_dgvdt != null)
                            {
                                if (_lngFolToUsuIds <= 0 ||
                                    (linesGrid.CurrentRow.Cells["monIds"].Value != null &&
                                     System.Convert.ToInt32(linesGrid.CurrentRow.Cells["monIds"].Value) == _lngFolToUsuIds))
                                {
                                    DataRow[] rows = _master.Tables[MercatorStrings.Tables.Cash.Deposits.CashDepositBankRemittingParite].Select(
                                        string.Format("pacIds={0}",
                                        Api.UnquoteSql(linesGrid.CurrentRow.Cells["pacIds"].Value.ToString())));
                                    if (rows.Length > 0)
                                    {
                                        RennoRio.GridPro.DataGridViewDoubleTextBoxCell cell =
                                            (RennoRio.GridPro.DataGridViewDoubleTextBoxCell)linesGrid.CurrentCell;
                                        // The first call builds the popup from the rate row and
                                        // the amount cell. Later calls rebind it to the data row
                                        // behind the current grid row, found through the
                                        // grid-to-table index mapping.
                                        if (_coupuresPopup == null)
                                        {
                                            _coupuresPopup = new CoupuresPopup(
                                                  rows[0][MercatorStrings.Tables.Cash.Deposits.CashDepositBankRemittingLigneMonnaie_lngIds].ToString(), rows[0]["xNum"].ToString(), System.Convert.ToInt32(rows[0]["lngIdsSource"]), cell);
                                        }
                                        else
                                        {
                                            _coupuresPopup.BindCoupures(_master.Tables[MercatorStrings.Tables.Cash.Deposits.CashDepositBankRemittingLigneMonnaie].Rows[Api.DataGridViewCurrentRowToDataTableRowIndex(linesGrid)], rows[0][MercatorStrings.Tables.Cash.Deposits.CashDepositBankRemittingLigneMonnaie_lngIds].ToString(), rows[0]["xNum"].ToString(), System.Convert.ToInt32(rows[0]["lngIdsSource"]), cell);
                                        }
                                        // The popup is placed next to the amount editor each time.
                                        // It is shown owned by the main screen window if hidden,
                                        // or brought forward if already open.
                                        _coupuresPopup.PositionNearControl(_dgvdt);
                                        if (!_coupuresPopup.Visible)
                                            _coupuresPopup.Show(Globals.ScreenWindow);
                                        else
                                            _coupuresPopup.BringToFront();
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        private void labelX1_SizeChanged(object sender, System.EventArgs e)
        {
            // Keeps the count label 50 pixels below the currency caption, however many lines the
            // caption wraps. The input sits 1 pixel higher so the two line up.
            labelX2.Top = labelX1.Top + labelX1.Height + 50;
            countInput.Top = labelX2.Top - 1;
        }
        private void labelX2_SizeChanged(object sender, System.EventArgs e)
        {
            // Offsets Left by the width gained over the designed 54 pixels. For example, a width
            // of 70 moves the label 16 pixels left, so its right edge stays at 101, in front of
            // the count input at 108.
            labelX2.Left -= labelX2.Width - 54;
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

        /// <summary>
        /// The count input's Source names cdb_Nombre, and CreateBinding in InitDataEdit applies it
        /// to the line table. The SizeChanged handlers are attached only after the labels' size and
        /// text are set, so this initial layout does not shift them.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.linesGrid = new RennoRio.GridPro.DataGridViewXPro(this.components);
            this.labelX2 = new RennoRio._BaseClasses.TorlevikLabelX();
            this.countInput = new RennoRio._BaseClasses.BindableIntegerInput();
            this.labelX1 = new RennoRio._BaseClasses.LabelX();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.linesGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.countInput)).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.linesGrid);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.labelX2);
            this.splitContainer1.Panel2.Controls.Add(this.countInput);
            this.splitContainer1.Panel2.Controls.Add(this.labelX1);
            this.splitContainer1.Size = new System.Drawing.Size(617, 377);
            this.splitContainer1.SplitterDistance = 408;
            this.splitContainer1.TabIndex = 0;
            // 
            // linesGrid
            // 
            this.linesGrid.AutoEnterPressedIgnoredColumns = null;
            this.linesGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.linesGrid.ColumnWhereEnterSimulatesClick = null;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.linesGrid.DefaultCellStyle = dataGridViewCellStyle1;
            this.linesGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.linesGrid.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(215)))), ((int)(((byte)(229)))));
            this.linesGrid.Location = new System.Drawing.Point(0, 0);
            this.linesGrid.Name = "linesGrid";
            this.linesGrid.PrefUserName = null;
            this.linesGrid.Size = new System.Drawing.Size(408, 377);
            this.linesGrid.TabIndex = 0;
            // 
            // labelX2
            // 
            this.labelX2.AutoSize = true;
            this.labelX2.BackgroundStyle.Class = "";
            this.labelX2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX2.Location = new System.Drawing.Point(47, 170);
            this.labelX2.Name = "labelX2";
            this.labelX2.Size = new System.Drawing.Size(54, 15);
            this.labelX2.TabIndex = 1;
            this.labelX2.Text = "Nombre :";
            this.labelX2.Text0 = "";
            this.labelX2.TextAlignment = System.Drawing.StringAlignment.Far;
            this.labelX2.TextE = "Count:";
            this.labelX2.TextN = "Aantal:";
            this.labelX2.SizeChanged += new System.EventHandler(this.labelX2_SizeChanged);
            // 
            // countInput
            // 
            this.countInput.BackgroundStyle.Class = "DateTimeInputBackground";
            this.countInput.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.countInput.ButtonFreeText.Shortcut = DevComponents.DotNetBar.eShortcut.F2;
            this.countInput.Increment = 0;
            this.countInput.Location = new System.Drawing.Point(108, 169);
            this.countInput.Name = "countInput";
            this.countInput.ShowUpDown = true;
            this.countInput.Size = new System.Drawing.Size(60, 20);
            this.countInput.Source = "cdb_Nombre";
            this.countInput.TabIndex = 2;
            // 
            // labelX1
            // 
            this.labelX1.AutoSize = true;
            this.labelX1.BackgroundStyle.Class = "";
            this.labelX1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX1.Location = new System.Drawing.Point(17, 16);
            this.labelX1.Name = "labelX1";
            this.labelX1.Size = new System.Drawing.Size(62, 15);
            this.labelX1.TabIndex = 0;
            this.labelX1.Text = "labelX1";
            this.labelX1.SizeChanged += new System.EventHandler(this.labelX1_SizeChanged);
            // 
            // GescomCashDepositBankRemittingLignes
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Name = "GescomCashDepositBankRemittingLignes";
            this.Size = new System.Drawing.Size(617, 377);
            this.BackColorChanged += new System.EventHandler(this.GescomCashDepositBankRemittingLignes_BackColorChanged);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.linesGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.countInput)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
