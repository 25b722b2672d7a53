/*
 * Lets the user spread one document line's quantity over the stock lots held in the first table of
 * a caller-supplied DataSet. The constructor stores the table, the stock row, the depot and the
 * engine, and Load builds the grid columns bound to that table. Load then either auto-spreads the
 * quantity (AddMckLine) or switches to the second radio mode, depending on the operation type and
 * the quantity's sign. SyncTotalQ is the single recompute path that every edit, option change and
 * display event funnels into: it decides which rows are visible, zeroes hidden ones, may add a new
 * lot row, totals the quantities and enables OK. OK checks over-allocation, inserts the rows it
 * created into the database in one transaction, and raises the engine's before and after events.
 * FormClosing removes every zero-quantity row from the caller's table.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using MercatorApi;
using RennoRio.Engine.Gescom;
using RennoRio.Sig;
using System.Reflection;
using RennoRio._Dialogs;
using RennoRio.Forms.Billing.BillingClasses;
using RennoRio.Forms.Sig.SigGrids;
using RennoRio.GridPro;
using RennoRio._BaseClasses;
using Dialogs2;
using LotTypeEnumVADI = RennoRio.Engine.Gescom.LotSubEngine.LotTypeEnumVADI;
using QtyChangedMode = RennoRio.Engine.Gescom.LotSubEngine.QtyChangedMode;
using AskLotBeforeOkEventArgs = RennoRio.Engine.Gescom.LotSubEngine.AskLotBeforeOkEventArgs;
using AskLotAfterOkEventArgs = RennoRio.Engine.Gescom.LotSubEngine.AskLotAfterOkEventArgs;

namespace RennoRio.Forms.Gescom.GescomDialogs
{
    public partial class GescomAskLot : BaseForm2007
    {
        /// <summary>
        /// Operation kind; it chooses the column layout, the sign rules for auto-spread, mode
        /// choice and OK checks, and whether the grid is a read-only picker (Inventory).
        /// </summary>
        private LotTypeEnumVADI m_type;

        /// <summary>
        /// Only Tables[0] is used; its rows are edited in place, extended by AddStockLine and
        /// pruned in FormClosing, so the caller sees every change through its own DataSet.
        /// </summary>
        private DataSet m_ds_lot;
        /// <summary>
        /// Its StringPool.GetString(4670) value is shown in textBoxX0, copied into new lot rows and
        /// used as the SQL parameter when looking up the highest existing id on OK;
        /// scatter_memvar_stock_to_artlot also copies its fields into new rows.
        /// </summary>
        private DataRow m_dr_stock;
        /// <summary>
        /// Null when the caller passed the sentinel id compared at construction; AddStockLine then
        /// asks the user for a depot instead of using this one.
        /// </summary>
        private string m_depot;
        private string m_lib_depot;

        /// <summary>
        /// Taken from the engine's FormulaL. When non-null, m_hasQuestion is true: SyncTotalQ
        /// computes each visible row's quantity by invoking it, the quantity box is disabled and OK
        /// is no longer tied to the total.
        /// </summary>
        MethodInfo m_m_setnegative = null;

        /// <summary>
        /// Source of FormulaL and of LotSubEngine, whose events let outside code react to load,
        /// amount updates, quantity changes and OK; it is also cast to TransferEngine or tested for
        /// BillingEngine.
        /// </summary>
        private IEngineGescom m_EngineGescom = null;

        /// <summary>
        /// Shows the formatted total while keeping the raw double in currentValue, which SyncTotalQ
        /// writes directly, so readers of QTotal get the sum without parsing the displayed text.
        /// </summary>
        [System.ComponentModel.ToolboxItem(false)]
        public class TextBoxWithDoubleValue : DevComponents.DotNetBar.Controls.TextBoxX
        {
            internal double currentValue;

            public double Value { get { return currentValue; } }
        }

        /// <summary>
        /// Passed to SettingCustomCellReadOnly subscribers; ReadOnly starts as the negation of the
        /// row's StringPool.GetString(972448) flag, and whatever value a subscriber leaves in it is
        /// applied to the editor or column.
        /// </summary>
        public class SettingCustomCellReadOnlyEventArgs : EventArgs
        {
            private DataGridViewCell m_cell;
            private bool m_readOnly;

            internal SettingCustomCellReadOnlyEventArgs(bool readOnly, DataGridViewCell cell)
            {
                m_cell = cell;
                ReadOnly = readOnly;
            }

            public bool ReadOnly
            {
                get { return m_readOnly; }
                set { m_readOnly = value; }
            }

            public DataGridViewCell Cell { get { return m_cell; } }
        }

        /// <summary>
        /// Value of a quantity cell when it was entered; CellValidated compares against it to
        /// detect a real change and reports it as the old value in RaiseQtyChanged. It holds the
        /// most negative double until the first quantity cell is entered.
        /// </summary>
        private double m_backup_old_q = -1.7976931348623157E+308;
        /// <summary>
        /// Quantity-box value captured on Enter; Validated compares against it at Globals.N_DEC_Q
        /// decimals to decide whether the mode must be renormalized and the quantity spread again.
        /// </summary>
        private double m_backup_before_q = -1.7976931348623157E+308;

        /// <summary>
        /// Set once AddStockLine has added a row; it stops SyncTotalQ from adding another row
        /// automatically each time all rows end up hidden.
        /// </summary>
        private bool m_actived = false;

        /// <summary>
        /// Set when the form starts closing; from then on SyncTotalQ skips the row-visibility pass
        /// and the automatic row creation.
        /// </summary>
        private bool m_supprime = false;

        /// <summary>
        /// Stays empty except for Transfer, where it holds one of the transfer footer values. Empty
        /// versus non-empty in this field and the next selects which sign rules Load, AddMckLine,
        /// NormalizeQ and OK apply.
        /// </summary>
        private string m_c_ebq_col_before_supprime = "";

        /// <summary>
        /// Second transfer footer value; it matters only when the previous field is empty, in which
        /// case Transfer follows the same negative-quantity rules as Receipt.
        /// </summary>
        private string m_c_vadi_col_before_supprime = "";

        /// <summary>
        /// m_dragCell is the cell last entered; m_moveCell is set only when that same cell's value
        /// changes, and CellValidated acts on nothing but m_moveCell, so leaving an untouched cell
        /// triggers no recompute.
        /// </summary>
        private DataGridViewCell m_dragCell;
        private DataGridViewCell m_moveCell;

        /// <summary>
        /// Re-entrancy guard: set while a validation handler runs NormalizeQ, AddMckLine or
        /// SyncTotalQ, so the CellValidated events those changes cause return at once instead of
        /// recomputing again.
        /// </summary>
        private bool m_bClicking = false;

        public delegate void SettingCustomCellReadOnlyEventHandler(object sender, SettingCustomCellReadOnlyEventArgs e);
        /// <summary>
        /// Lets outside code decide whether cells of the user-defined columns (tagged
        /// StringPool.GetString(972435) in Load) may be edited; raised from EditingControlShowing
        /// and BeforeCellPaint.
        /// </summary>
        public event SettingCustomCellReadOnlyEventHandler SettingCustomCellReadOnly;

        /// <summary>
        /// engineGescom is dereferenced at once and must not be null; dr_stock must contain the
        /// columns read into textBoxX0 and textBoxX1. For Transfer the engine must be a
        /// TransferEngine, or the cast below throws InvalidCastException.
        /// </summary>
        public GescomAskLot(LotTypeEnumVADI type, DataSet ds_lot, double q_ori,
                            string id_depot, string lib_depot, DataRow dr_stock, string modele, string unite,
                            bool show_supprimer, bool qReadOnly, IEngineGescom engineGescom)
            : base("GescomAskLot")
        {
            m_type = type;
            m_dr_stock = dr_stock;
            m_ds_lot = ds_lot;
            m_depot = id_depot == StringPool.GetString(298345) ? null : id_depot;
            m_lib_depot = lib_depot;

            // Read before InitializeComponent because m_hasQuestion, which depends on it, decides
            // below whether the quantity box is enabled.
            m_m_setnegative = engineGescom.FormulaL;

            m_EngineGescom = engineGescom;

            // The controls exist only after this call, so every text, position and visibility
            // change below must come after it.
            InitializeComponent();

            // Title is a localized prefix plus the model text; the depot label is appended only
            // when one was given and Globals.MagaCount exceeds 1.
            Text = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(973927), StringPool.GetString(973927), StringPool.GetString(973927)) + modele;
            if (!string.IsNullOrEmpty(lib_depot) && Globals.MagaCount > 1)
                Text += StringPool.GetString(973938) + lib_depot + StringPool.GetString(16911);

            Optquestion.Text = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(913249), StringPool.GetString(913249), StringPool.GetString(913256));
            Opttirage.Text = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(913271), StringPool.GetString(913280), StringPool.GetString(913289));
            BtnCancel.Text = MercatorApi.Api.Iif_langue(Globals.Langue, 1);
            BtnSuppr.Text = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(973945), StringPool.GetString(973958), StringPool.GetString(21499));

            // The quantity box uses the same display format as the grid's quantity column and the
            // total box, so all three show the same number of decimals.
            quantityInput.DisplayFormat = Globals.PictQ;
            quantityInput.Value = q_ori;
            BtnSuppr.Visible = show_supprimer;
            // Hiding the delete button leaves a gap to the right, so OK and Cancel shift right by
            // 40 pixels: from 326 and 409 in the designer to 366 and 449.
            if (!show_supprimer)
            {
                BtnCancel.Left += 40;
                BtnOk.Left += 40;
            }
            textBoxX0.Text = dr_stock[StringPool.GetString(4670)].ToString();
            textBoxX1.Text = dr_stock[StringPool.GetString(20081)].ToString();
            textBoxX2.Text = modele;
            if (!string.IsNullOrEmpty(unite))
                textBoxX3.Text = unite;
            else
                textBoxX3.Visible = false;
            // A formula-driven quantity or a caller-requested read-only quantity both lock the
            // requested-quantity box.
            if (m_hasQuestion || qReadOnly)
                quantityInput.Enabled = false;
            if (type == LotTypeEnumVADI.Transfer)
            {
                // The two footer values are read as text once here; empty strings (not null) are
                // what the comparisons elsewhere test.
                TransferEngine transfer = (TransferEngine) engineGescom;
                m_c_ebq_col_before_supprime = transfer.PIEDS_D[StringPool.GetString(1909)].ToString();
                m_c_vadi_col_before_supprime = transfer.PIEDS_D[StringPool.GetString(1928)].ToString();
            }
            else if (type == LotTypeEnumVADI.Inventory)
            {
                // In Inventory the dialog only picks one lot row, so there is no requested
                // quantity to show.
                quantityInput.Visible = false;
            }
        }

        public LotTypeEnumVADI Type { get { return m_type; } }

        /// <summary>
        /// Live view of the caller's lot table, including rows added here; FormClosing later
        /// removes the zero-quantity ones.
        /// </summary>
        public DataTable ArtLot { get { return m_ds_lot.Tables[0]; } }

        public DataRow Stock { get { return m_dr_stock; } }

        /// <summary>
        /// Exposes the control itself, so subscribers to the engine events can read or change the
        /// requested quantity.
        /// </summary>
        public DoubleInputReadOnlyPro QOri { get { return quantityInput; } }
        public TextBoxWithDoubleValue QTotal { get { return textBoxWithDoubleValue1; } }

        /// <summary>
        /// True only for a BillingEngine whose billingForm is set and whose active lines editor is
        /// Comparison; in that mode OK skips the over-quantity check.
        /// </summary>
        private bool IsInCompareMode
        {
            get
            {
                if (this.m_EngineGescom is BillingEngine)
                {
                    BillingEngine be = (BillingEngine)m_EngineGescom;
                    if (be.billingForm != null)
                    {
                        return be.billingForm.ActiveLinesEditor == BillingFormActiveLinesEditor.Comparison;
                    }
                    else
                        return false;
                }
                else
                    return false;
            }
        }
        private bool m_forceUpdateAmountsWhenCellValidated = false;
        /// <summary>
        /// When true, CellValidated on an editable non-quantity column also recomputes totals, as
        /// it always does when a formula is set.
        /// </summary>
        public bool ForceUpdateAmountsWhenCellValidated
        {
            get
            {
                return m_forceUpdateAmountsWhenCellValidated;
            }
            set
            {
                m_forceUpdateAmountsWhenCellValidated = value;
            }
        }

        public bool CompareMode
        {
            get
            {
                return this.IsInCompareMode;
            }
        }

        /// <summary>
        /// True whenever the engine supplied a FormulaL method; every formula-related branch keys
        /// off this.
        /// </summary>
        private bool m_hasQuestion
        {
            get
            {
                return this.m_m_setnegative != null;
            }
        }

        public IEngineGescom EngineGescom
        {
            get
            {
                return this.m_EngineGescom;
            }
        }

        public DataGridViewXPro Grid
        {
            get
            {
                return this.dataGridViewXPro1;
            }
        }

        /// <summary>
        /// Builds the grid and chooses the initial spread. DataSource is bound before columns are
        /// added and AutoGenerateColumns is off, so only the columns added here appear, each bound
        /// by DataPropertyName.
        /// </summary>
        private void GescomAskLot_Load(object sender, EventArgs e)
        {
            MinimumSize = new System.Drawing.Size(792, 444);
            Opttirage.ForeColor = ChkAll.ForeColor;
            Optquestion.ForeColor = ChkAll.ForeColor;

            // Called with a null sender so only the ChkAll label is set; SyncTotalQ must not run
            // yet because the grid has no columns.
            OptTirage_CheckedChanged(null, null);

            dataGridViewXPro1.BlockCtrlArrows = true;
            dataGridViewXPro1.AllowRupture = false;
            this.dataGridViewXPro1.AutoGenerateColumns = false;
            dataGridViewXPro1.RemoveDbNullBeforeValidated = true;
            dataGridViewXPro1.DataSource = m_ds_lot.Tables[0];
            // Inventory turns the grid into a whole-row picker and hides the mode choice and
            // total, since only one row is chosen; other types get red highlighting of
            // over-allocated rows through CellFormatting.
            if (m_type == LotTypeEnumVADI.Inventory)
            {
                this.dataGridViewXPro1.ReadOnly = true;
                this.dataGridViewXPro1.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
                groupBoxEx1.Visible = false;
                torlevikLine1.Visible = false;
                textBoxWithDoubleValue1.Visible = false;
            }
            else
                dataGridViewXPro1.CellFormatting += new DataGridViewCellFormattingEventHandler(dataGridViewXPro1_CellFormatting);

            if (m_type != LotTypeEnumVADI.Inventory)
            {
                // Editable quantity column bound to StringPool.GetString(210894), the per-row
                // quantity that SyncTotalQ sums and AddMckLine fills; Increment 0 is passed to the
                // custom column.
                GridPro.DataGridViewDoubleTextBoxColumn c_q_ori = new DataGridViewDoubleTextBoxColumn();
                c_q_ori.Name = StringPool.GetString(210894);
                c_q_ori.HeaderText = Api.Iif_langue(Globals.Langue, StringPool.GetString(136332), StringPool.GetString(847179), StringPool.GetString(847174));
                c_q_ori.Width = 90;
                c_q_ori.DisplayFormat = Globals.PictQ;
                c_q_ori.DataPropertyName = StringPool.GetString(210894);
                c_q_ori.Increment = 0;
                c_q_ori.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                int columnIndex = dataGridViewXPro1.Columns.Add(c_q_ori);
            }

            // Read-only column bound to StringPool.GetString(74378); OK writes the newly allocated
            // ids into this field for rows it inserts.
            dataGridViewXPro1.Columns.Add(StringPool.GetString(74378), _Divers.Iif_langue(Globals.Langue, StringPool.GetString(972175), StringPool.GetString(972180), StringPool.GetString(972185)));
            dataGridViewXPro1.Columns[StringPool.GetString(74378)].Width = 65;
            dataGridViewXPro1.Columns[StringPool.GetString(74378)].DataPropertyName = StringPool.GetString(74378);
            dataGridViewXPro1.Columns[StringPool.GetString(74378)].ReadOnly = true;

            // Optional depot-label column, added only when the table has it; AddStockLine fills
            // the same field under the same test.
            if (m_ds_lot.Tables[0].Columns.Contains(StringPool.GetString(972190)))
            {
                dataGridViewXPro1.Columns.Add(StringPool.GetString(972190), _Divers.Iif_langue(Globals.Langue, StringPool.GetString(861448), StringPool.GetString(861467), StringPool.GetString(861478)));
                dataGridViewXPro1.Columns[StringPool.GetString(972190)].Width = 150;
                dataGridViewXPro1.Columns[StringPool.GetString(972190)].DataPropertyName = StringPool.GetString(972190);
                dataGridViewXPro1.Columns[StringPool.GetString(972190)].ReadOnly = true;
            }

            // Named StringPool.GetString(972209) but bound to the StringPool.GetString(214581)
            // data, the quantity AddMckLine and OK treat as available, shown read-only with the
            // quantity format.
            dataGridViewXPro1.Columns.Add(StringPool.GetString(972209), _Divers.Iif_langue(Globals.Langue, StringPool.GetString(811165), StringPool.GetString(916491), StringPool.GetString(811165)));
            dataGridViewXPro1.Columns[StringPool.GetString(972209)].Width = 73;
            dataGridViewXPro1.Columns[StringPool.GetString(972209)].DataPropertyName = StringPool.GetString(214581);
            dataGridViewXPro1.Columns[StringPool.GetString(972209)].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            dataGridViewXPro1.Columns[StringPool.GetString(972209)].DefaultCellStyle.Format = Globals.PictQ;
            dataGridViewXPro1.Columns[StringPool.GetString(972209)].ReadOnly = true;

            // Whatever the parameter says, a column named StringPool.GetString(300221) is always
            // added, visible or hidden, because CellFormatting reads that cell by name on every
            // row; only the visible variant also adds the StringPool.GetString(300288) column.
            if (Globals.ParamsMap.ContainsKey(StringPool.GetString(972220)))
            {
                if (Globals.ParamsMap[StringPool.GetString(972220)] == StringPool.GetString(1878))
                {
                    dataGridViewXPro1.Columns.Add(StringPool.GetString(300288), _Divers.Iif_langue(Globals.Langue, StringPool.GetString(967129), StringPool.GetString(971367), StringPool.GetString(967171)));
                    dataGridViewXPro1.Columns[StringPool.GetString(300288)].Width = 73;
                    dataGridViewXPro1.Columns[StringPool.GetString(300288)].DataPropertyName = StringPool.GetString(300288);
                    dataGridViewXPro1.Columns[StringPool.GetString(300288)].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                    dataGridViewXPro1.Columns[StringPool.GetString(300288)].DefaultCellStyle.Format = Globals.PictQ;
                    dataGridViewXPro1.Columns[StringPool.GetString(300288)].ReadOnly = true;

                    dataGridViewXPro1.Columns.Add(StringPool.GetString(300221), _Divers.Iif_langue(Globals.Langue, StringPool.GetString(971485), StringPool.GetString(971502), StringPool.GetString(971519)));
                    dataGridViewXPro1.Columns[StringPool.GetString(300221)].Width = 73;
                    dataGridViewXPro1.Columns[StringPool.GetString(300221)].DataPropertyName = StringPool.GetString(300221);
                    dataGridViewXPro1.Columns[StringPool.GetString(300221)].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                    dataGridViewXPro1.Columns[StringPool.GetString(300221)].DefaultCellStyle.Format = Globals.PictQ;
                    dataGridViewXPro1.Columns[StringPool.GetString(300221)].ReadOnly = true;
                }
                else
                {
                    dataGridViewXPro1.Columns.Add(StringPool.GetString(300221), StringPool.GetString(300221));
                    dataGridViewXPro1.Columns[StringPool.GetString(300221)].DataPropertyName = StringPool.GetString(300221);
                    dataGridViewXPro1.Columns[StringPool.GetString(300221)].Visible = false;
                }
            }
            else
            {
                dataGridViewXPro1.Columns.Add(StringPool.GetString(300221), StringPool.GetString(300221));
                dataGridViewXPro1.Columns[StringPool.GetString(300221)].DataPropertyName = StringPool.GetString(300221);
                dataGridViewXPro1.Columns[StringPool.GetString(300221)].Visible = false;
            }

            // Extra read-only quantity column, shown only for the two application kinds tested
            // here and when their parameter holds the same value tested above.
            if (Globals.ApplicationKind == MercatorAppl.MFACT || Globals.ApplicationKind == MercatorAppl.MFD)
            {
                if (Globals.ParamsMap.ContainsKey(StringPool.GetString(972241)))
                {
                    if (Globals.ParamsMap[StringPool.GetString(972241)] == StringPool.GetString(1878))
                    {
                        dataGridViewXPro1.Columns.Add(StringPool.GetString(300242), _Divers.Iif_langue(Globals.Langue, StringPool.GetString(885892), StringPool.GetString(885907), StringPool.GetString(885922)));
                        dataGridViewXPro1.Columns[StringPool.GetString(300242)].Width = 73;
                        dataGridViewXPro1.Columns[StringPool.GetString(300242)].DataPropertyName = StringPool.GetString(300242);
                        dataGridViewXPro1.Columns[StringPool.GetString(300242)].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                        dataGridViewXPro1.Columns[StringPool.GetString(300242)].DefaultCellStyle.Format = Globals.PictQ;
                        dataGridViewXPro1.Columns[StringPool.GetString(300242)].ReadOnly = true;
                    }
                }
            }

            // Date column, formatted month-first or day-first according to Globals.DateMdyFlag.
            dataGridViewXPro1.Columns.Add(StringPool.GetString(121681), _Divers.Iif_langue(Globals.Langue, StringPool.GetString(972262), StringPool.GetString(573469), StringPool.GetString(972279)));
            dataGridViewXPro1.Columns[StringPool.GetString(121681)].Width = 68;
            dataGridViewXPro1.Columns[StringPool.GetString(121681)].DataPropertyName = StringPool.GetString(121681);
            dataGridViewXPro1.Columns[StringPool.GetString(121681)].DefaultCellStyle.Format = Api.Iif(Globals.DateMdyFlag, StringPool.GetString(446004), StringPool.GetString(445983));
            dataGridViewXPro1.Columns[StringPool.GetString(121681)].ReadOnly = true;

            // Every remaining table column that is not on this exclusion list and does not start
            // with the StringPool.GetString(902982) prefix becomes a generated column tagged
            // StringPool.GetString(972435); that tag is what EditingControlShowing checks, and
            // check-box columns get the paint hook instead.
            foreach (DataColumn dc in m_ds_lot.Tables[0].Columns)
            {
                string c = dc.ColumnName.ToString().ToUpper();
                if (c != StringPool.GetString(608054))
                    if (c != StringPool.GetString(972296))
                        if (c != StringPool.GetString(972309))
                            if (c != StringPool.GetString(972324))
                                if (c != StringPool.GetString(972345))
                                    if (c != StringPool.GetString(137587) && c != StringPool.GetString(115228))
                                        if (c != StringPool.GetString(818958))
                                            if (c != StringPool.GetString(136351))
                                                if (c != StringPool.GetString(138604))
                                                    if (c != StringPool.GetString(972366) && c != StringPool.GetString(972373))
                                                        if (c != StringPool.GetString(972384))
                                                            if (c != StringPool.GetString(972403))
                                                                if (c != StringPool.GetString(972416))
                                                                    if (!c.StartsWith(StringPool.GetString(902982)))
                                                                    {
                                                                        DataGridViewColumn col = UserDefined.CreateColumn(dataGridViewXPro1, dc, "");
                                                                        col.Tag = StringPool.GetString(972435);
                                                                        if (col is CheckBoxColumn)
                                                                        {
                                                                            CheckBoxColumn dgic = (CheckBoxColumn)col;
                                                                            dgic.BeforeCellPaint += new System.EventHandler<DevComponents.DotNetBar.Controls.BeforeCellPaintEventArgs>(this.dataGridViewDoubleInputPro1_BeforeCellPaint);
                                                                        }
                                                                    }
            }

            // Hidden bound columns: code elsewhere reads these values through grid cells by name
            // (visibility flag in SyncTotalQ, creation flag in the read-only hooks, available
            // quantity in CellFormatting), which fails unless the columns exist.
            dataGridViewXPro1.Columns.Add(StringPool.GetString(4633), StringPool.GetString(4633));
            dataGridViewXPro1.Columns[StringPool.GetString(4633)].Visible = false;
            dataGridViewXPro1.Columns[StringPool.GetString(4633)].DataPropertyName = StringPool.GetString(4633);
            dataGridViewXPro1.Columns.Add(StringPool.GetString(214581), StringPool.GetString(214581));
            dataGridViewXPro1.Columns[StringPool.GetString(214581)].Visible = false;
            dataGridViewXPro1.Columns[StringPool.GetString(214581)].DataPropertyName = StringPool.GetString(214581);
            dataGridViewXPro1.Columns.Add(StringPool.GetString(972448), StringPool.GetString(972448));
            dataGridViewXPro1.Columns[StringPool.GetString(972448)].Visible = false;
            dataGridViewXPro1.Columns[StringPool.GetString(972448)].DataPropertyName = StringPool.GetString(972448);
            dataGridViewXPro1.Columns.Add(StringPool.GetString(972459), StringPool.GetString(972459));
            dataGridViewXPro1.Columns[StringPool.GetString(972459)].Visible = false;
            dataGridViewXPro1.Columns[StringPool.GetString(972459)].DataPropertyName = StringPool.GetString(972459);

            // Hooked after all columns exist, so building the grid does not mark any cell as
            // modified.
            dataGridViewXPro1.CellValueChanged += new DataGridViewCellEventHandler(dataGridViewXPro1_CellValueChanged);

            if (m_type == LotTypeEnumVADI.Inventory)
                dataGridViewXPro1.DoubleClick += new System.EventHandler(this.dataGridViewXPro1_DoubleClick);

            int N_Dec = Globals.N_DEC_Q;

            // Inventory shows every lot so the user can pick any of them.
            if (m_type == LotTypeEnumVADI.Inventory)
            {
                ChkAll.CheckState = CheckState.Checked;
            }
            else
            {
                // Sign and type pick the starting mode. Billing with 5 auto-spreads 5 over the
                // lots and shows the copy button; Billing with -5 switches to the second option.
                // Receipt is the reverse, and Transfer depends on which footer value is set. A
                // quantity that rounds to 0 matches no branch and keeps the designer's default
                // option.
                if (m_type == LotTypeEnumVADI.Billing && Math.Round(quantityInput.Value, N_Dec) > 0)
                {
                    AddMckLine();
                    BtnCopieQteTotale.Visible = true;
                }
                else if (m_type == LotTypeEnumVADI.Billing && Math.Round(quantityInput.Value, N_Dec) < 0)
                {
                    Optquestion.Checked = true;
                }
                else if (m_type == LotTypeEnumVADI.Receipt && Math.Round(quantityInput.Value, N_Dec) < 0)
                {
                    AddMckLine();
                    BtnCopieQteTotale.Visible = true;
                }
                else if (m_type == LotTypeEnumVADI.Receipt && Math.Round(quantityInput.Value, N_Dec) > 0)
                {
                    Optquestion.Checked = true;
                }
                else if (m_type == LotTypeEnumVADI.Transfer && m_c_ebq_col_before_supprime != "" && Math.Round(quantityInput.Value, N_Dec) > 0)
                {
                    AddMckLine();
                    BtnCopieQteTotale.Visible = true;
                }
                else if (m_type == LotTypeEnumVADI.Transfer && m_c_ebq_col_before_supprime != "" && Math.Round(quantityInput.Value, N_Dec) < 0)
                {
                    Optquestion.Checked = true;
                }
                else if (m_type == LotTypeEnumVADI.Transfer && m_c_ebq_col_before_supprime == "" && m_c_vadi_col_before_supprime != "" && Math.Round(quantityInput.Value, N_Dec) < 0)
                {
                    AddMckLine();
                    BtnCopieQteTotale.Visible = true;
                }
                else if (m_type == LotTypeEnumVADI.Transfer && m_c_ebq_col_before_supprime == "" && m_c_vadi_col_before_supprime != "" && Math.Round(quantityInput.Value, N_Dec) > 0)
                {
                    Optquestion.Checked = true;
                }
            }

            // Raised last, so subscribers see the finished grid and the initial spread.
            m_EngineGescom.LotSubEngine.RaiseAskLotLoaded(this);
        }

        private void GescomAskLot_Shown(object sender, EventArgs e)
        {
            // Recomputes visibility and total once the form is displayed, and again when
            // FullInitialized is raised below.
            SyncTotalQ();
        }

        private void GescomAskLot_FullInitialized(object sender, EventArgs e)
        {
            SyncTotalQ();
        }

        private void ChkAll_CheckedChanged(object sender, EventArgs e)
        {
            SyncTotalQ();
        }

        /// <summary>
        /// Relabels ChkAll for the selected mode. Because both radio buttons share one group box,
        /// checking the other option unchecks this one and fires this handler too, so either change
        /// ends in SyncTotalQ when raised as an event.
        /// </summary>
        private void OptTirage_CheckedChanged(object sender, EventArgs e)
        {
            if (Opttirage.Checked)
                ChkAll.Text = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(972478), StringPool.GetString(972499), StringPool.GetString(972518));
            else
                ChkAll.Text = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(972535), StringPool.GetString(972554), StringPool.GetString(972577));

            if (sender != null)
                SyncTotalQ();
        }

        /// <summary>
        /// Greedy spread in the order returned by Select(StringPool.GetString(972598)): each row
        /// with positive availability (available minus already selected) gets min(remaining,
        /// availability). For example 10 over availabilities 4 and 8 gives 4 then 6 and stops. Rows
        /// with no availability, and rows after the remainder reaches zero, keep their previous
        /// quantity. If total availability is short, part of the quantity stays unassigned, so the
        /// sum differs and OK stays disabled.
        /// </summary>
        private void AddMckLine()
        {
            // No automatic spread for Billing with a negative quantity, Receipt with a positive one, or
            // Inventory.
            if ((m_type == LotTypeEnumVADI.Billing && Math.Round(quantityInput.Value, Globals.N_DEC_Q) < 0 ||
                m_type == LotTypeEnumVADI.Receipt && Math.Round(quantityInput.Value, Globals.N_DEC_Q) > 0 ||
                m_type == LotTypeEnumVADI.Inventory))
                return;

            // With a formula, SyncTotalQ sets the quantities, so nothing is spread here.
            if (m_hasQuestion)
                return;

            double oriQ = quantityInput.Value;
            foreach (DataRow dr in m_ds_lot.Tables[0].Select(StringPool.GetString(972598)))
            {
                double SerQ = Api.ConvertToDouble(dr[StringPool.GetString(210894)]);
                double dispoQ = Convert.ToDouble(dr[StringPool.GetString(214581)]) - Convert.ToDouble(dr[StringPool.GetString(300221)]);
                if (Math.Round(dispoQ, Globals.N_DEC_Q) <= 0)
                    continue;

                // Negative-quantity cases work on magnitudes: with oriQ -10 and availability 4 the
                // row gets -4 and oriQ becomes -6.
                if (m_type == LotTypeEnumVADI.Receipt || m_type == LotTypeEnumVADI.Transfer && m_c_ebq_col_before_supprime == "" && m_c_vadi_col_before_supprime != "")
                    dr[StringPool.GetString(210894)] = -Math.Min(-oriQ, dispoQ);
                else
                    dr[StringPool.GetString(210894)] = Math.Min(oriQ, dispoQ);

                oriQ -= Convert.ToDouble(dr[StringPool.GetString(210894)]);

                // Compared at 5 decimals; only rows whose value really changed are reported to the
                // engine, tagged as an automatic spread with the row's table index.
                if (Math.Round(SerQ - Api.ConvertToDouble(dr[StringPool.GetString(210894)]), 5) != 0)
                    m_EngineGescom.LotSubEngine.RaiseQtyChanged(SerQ, Api.ConvertToDouble(dr[StringPool.GetString(210894)]), Api.DataRowIndexInDataTable(dr), dataGridViewXPro1, QtyChangedMode.AutoRepartition);
                if (Math.Round(oriQ, Globals.N_DEC_Q) == 0)
                    return;
            }
        }

        /// <summary>
        /// Appends a new lot row for this stock and returns whether one was added; false for
        /// Inventory or when the user cancels the depot prompt. The row's
        /// StringPool.GetString(972448) flag is set true, which keeps it visible in SyncTotalQ,
        /// makes its generated cells editable by default and marks it for insertion on OK.
        /// </summary>
        private bool AddStockLine()
        {
            if (m_type == LotTypeEnumVADI.Inventory)
                return false;

            string lot;
            string ser;

            // With no fixed depot the user picks one; the chosen row's Id and Lib fill the row's
            // depot field and optional depot label.
            if (String.IsNullOrEmpty(m_depot))
            {
                DialogAskComboRet row = Dialogs.AskDepot(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(972621), StringPool.GetString(972678), StringPool.GetString(972729)), Globals.ParamsMap[StringPool.GetString(752011)], false);
                if (row == null)
                    return false;
                lot = row.Id;
                ser = row.Lib;
            }
            else
            {
                lot = m_depot;
                ser = m_lib_depot;
            }

            // A fixed moment, when set in Globals, replaces today's date, so new rows get the same
            // date as the rest of the session.
            DateTime date;
            if (Globals.MomentFixedValue != DateTime.MinValue)
                date = Globals.MomentFixedValue.Date;
            else
                date = DateTime.Today;

            DataRow newrow = m_ds_lot.Tables[0].NewRow();
            // Resets the new row's content before filling it, so columns not set below start from
            // the reset values.
            Api.DataRowResetContent(newrow, true);
            newrow[StringPool.GetString(4567)] = m_dr_stock[StringPool.GetString(4670)];
            newrow[StringPool.GetString(4633)] = Api.Ident();
            newrow[StringPool.GetString(1892)] = lot;
            if (m_ds_lot.Tables[0].Columns.Contains(StringPool.GetString(972190)))
                newrow[StringPool.GetString(972190)] = ser;
            newrow[StringPool.GetString(972448)] = true;
            newrow[StringPool.GetString(121681)] = date;
            // Stock fields are copied before the row joins the table, so the added row is already
            // complete.
            scatter_memvar_stock_to_artlot(m_dr_stock, new DataRow[] { newrow });
            m_ds_lot.Tables[0].Rows.Add(newrow);
            m_actived = true;
            // Once a row has been added here, the copy button cannot add another.
            BtnCopieQteTotale.Enabled = false;
            return true;
        }

        private void SyncTotalQ()
        {
            SyncTotalQ(false);
        }

        /// <summary>
        /// Recomputes row visibility, quantities and the total, with engine events before and
        /// after. The argument is true only for the recursive call made after an automatic row
        /// creation, which skips the second visibility pass and so cannot add another row.
        /// </summary>
        private void SyncTotalQ(bool bm_CompleteSyncTotalQ)
        {
            EngineGescom.LotSubEngine.RaiseAskLotBeforeUpdateAmounts(this);

            int N_Dec = Globals.N_DEC_Q;

            foreach (DataRow dr in m_ds_lot.Tables[0].Rows)
            {
                // Visibility rules: in the first mode without ChkAll, rows with positive rounded
                // availability or created here; with ChkAll in either mode, every row; in the
                // second mode without ChkAll, only rows created here. Any hidden row's quantity is
                // zeroed, so hidden lots never count toward the total.
                if (Opttirage.Checked && ChkAll.Checked == false)
                    dr[StringPool.GetString(972459)] = (Math.Round(Convert.ToDouble(dr[StringPool.GetString(214581)]), N_Dec) > 0) || Convert.ToBoolean(dr[StringPool.GetString(972448)]);
                else if (Opttirage.Checked && ChkAll.Checked == true)
                    dr[StringPool.GetString(972459)] = true;
                else if (Optquestion.Checked && ChkAll.Checked == true)
                    dr[StringPool.GetString(972459)] = true;
                else if (Optquestion.Checked && ChkAll.Checked == false)
                    dr[StringPool.GetString(972459)] = Convert.ToBoolean(dr[StringPool.GetString(972448)]);

                if (!Convert.ToBoolean(dr[StringPool.GetString(972459)]))
                    dr[StringPool.GetString(210894)] = 0;
            }

            // Hiding the DataGridView's current row throws InvalidOperationException, so the
            // current cell is cleared first whenever that row is about to be hidden.
            if (!this.m_supprime && !bm_CompleteSyncTotalQ)
            {
                int visibleRowsCount = 0;
                foreach (DataGridViewRow row in dataGridViewXPro1.Rows)
                {
                    bool visible = Convert.ToBoolean(row.Cells[StringPool.GetString(972459)].Value);
                    if (this.dataGridViewXPro1.CurrentRow == row && !visible)
                        this.dataGridViewXPro1.CurrentCell = null;
                    row.Visible = visible;
                    if (visible)
                        ++visibleRowsCount;
                }

                // Short-circuit order matters: AddStockLine, which may open the depot prompt, runs
                // only when nothing is visible and no row was added before.
                if (
                  (visibleRowsCount == 0)
                  && (!this.m_actived)
                  && this.AddStockLine()
                  )
                {
                    this.SyncTotalQ(true);
                }
            }

            // A pick in Inventory needs only one existing row; there is no total to balance.
            if (m_type == LotTypeEnumVADI.Inventory)
            {
                BtnOk.Enabled = m_ds_lot.Tables[0].Rows.Count > 0;
                return;
            }

            double newSum = 0;
            foreach (DataRow dr in m_ds_lot.Tables[0].Rows)
            {
                // With a formula, each visible row's quantity is replaced by the result of
                // invoking it statically (null target) with the engine and the row, rounded to
                // Globals.N_DEC_Q, before being summed.
                if (m_hasQuestion)
                    if (Convert.ToBoolean(dr[StringPool.GetString(972459)]))
                        Api.SmartReplace(dr, StringPool.GetString(210894), Convert.ToDouble(m_m_setnegative.Invoke(null, new object[] { m_EngineGescom, dr })), N_Dec);

                newSum += Convert.ToDouble(dr[StringPool.GetString(210894)]);
            }

            // OK requires the total to equal the requested quantity after rounding: with 2
            // decimals a total of 9.999 against 10 leaves -0.001, which rounds to 0, so OK is
            // enabled.
            if (!this.m_hasQuestion)
                BtnOk.Enabled = (Math.Round(newSum - quantityInput.Value, Globals.N_DEC_Q) == 0);

            textBoxWithDoubleValue1.Text = Api.Transform(newSum, Globals.PictQ);
            textBoxWithDoubleValue1.currentValue = newSum;

            EngineGescom.LotSubEngine.RaiseAskLotAfterUpdateAmounts(this);
        }

        /// <summary>
        /// Paints a row's text red in the first mode when its requested quantity exceeds what is
        /// still free (available minus already selected): Billing 5 with 8 available and 4 selected
        /// leaves 4, so it turns red. Receipt applies the same test to the magnitude of a negative
        /// quantity. Every cell of the row is affected, and other types are never colored.
        /// </summary>
        private void dataGridViewXPro1_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.ColumnIndex < 0) return;
            if (e.RowIndex < 0) return;

            int N_Dec = Globals.N_DEC_Q;
            double q_cde = Convert.ToDouble(this.dataGridViewXPro1.Rows[e.RowIndex].Cells[StringPool.GetString(210894)].Value);
            double q_dispo = Convert.ToDouble(this.dataGridViewXPro1.Rows[e.RowIndex].Cells[StringPool.GetString(214581)].Value);
            double q_sel = Convert.ToDouble(this.dataGridViewXPro1.Rows[e.RowIndex].Cells[StringPool.GetString(300221)].Value);
            if (this.m_type == LotTypeEnumVADI.Receipt && this.Opttirage.Checked && (Math.Round(q_cde, N_Dec) < 0 && -Math.Round(q_cde, N_Dec) > Math.Round(q_dispo - q_sel, N_Dec)))
            {
                e.CellStyle.ForeColor = System.Drawing.Color.Red;
                return;
            }
            if (this.m_type != LotTypeEnumVADI.Billing || !this.Opttirage.Checked || (Math.Round(q_cde, N_Dec) <= 0 || Math.Round(q_cde, N_Dec) <= Math.Round(q_dispo - q_sel, N_Dec)))
                return;
            e.CellStyle.ForeColor = System.Drawing.Color.Red;
        }

        /// <summary>
        /// Remembers the quantity held when a quantity cell is entered, and which cell was entered,
        /// for CellValueChanged and CellValidated.
        /// </summary>
        private void DataGrid_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0) return;
            if (e.ColumnIndex < 0) return;

            if (this.dataGridViewXPro1.Columns[e.ColumnIndex].Name == StringPool.GetString(210894))
                m_backup_old_q = Convert.ToDouble(this.dataGridViewXPro1.Rows[e.RowIndex].Cells[e.ColumnIndex].Value);

            if (e.RowIndex < 0) return;
            if (e.ColumnIndex < 0) return;
            m_dragCell = this.dataGridViewXPro1.Rows[e.RowIndex].Cells[e.ColumnIndex];
        }

        /// <summary>
        /// Marks a cell as modified only when it is the cell the user entered; changes to any other
        /// cell are ignored.
        /// </summary>
        private void dataGridViewXPro1_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0) return;
            if (e.ColumnIndex < 0) return;
            if (this.dataGridViewXPro1.Rows[e.RowIndex].Cells[e.ColumnIndex] != this.m_dragCell)
                return;

            m_moveCell = m_dragCell; 
        }
        
        /// <summary>
        /// Copies into each given row every column whose upper-cased name starts with the
        /// StringPool.GetString(211000) prefix, is known to the STOCK sig's field list and has a
        /// matching kind (bool, date, string or numeric). Any exception from a single copy is
        /// swallowed so the other columns still get copied.
        /// </summary>
        public static void scatter_memvar_stock_to_artlot(DataRow dr_stock, DataRow[] artlot)
        {
            SigBase stock_io = _SigsStatic.SigByModule(_SigEnum.STOCK);
            foreach (DataRow row in artlot)
            {
                foreach (DataColumn dc in row.Table.Columns)
                {
                    string c = dc.ColumnName.ToUpper();
                    if (!c.StartsWith(StringPool.GetString(211000)))
                        continue;
                    if (!stock_io.FieldList.ContainsKey(c))
                        continue;
                    if (!(stock_io.FieldList[c].IsBoolean && dc.DataType == typeof(bool) ||
                        stock_io.FieldList[c].IsDatetime && dc.DataType == typeof(DateTime) ||
                        stock_io.FieldList[c].IsString && dc.DataType == typeof(string) ||
                        stock_io.FieldList[c].IsNumeric && Api.TypeIsNumeric(dc.DataType)))
                        continue;
                    try
                    {
                        Api.SmartReplace(row, c, dr_stock[c]);
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Return in the quantity box sends focus to the grid and selects the first visible row,
        /// searching from index 0 because the start index is -1.
        /// </summary>
        private void doubleInputGrid_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                dataGridViewXPro1.Focus();
                MoveToFirstRowFromFirstEmptyRow(-1);
            }
        }

        /// <summary>
        /// In the second mode, Return in the quantity column of the last row commits the edit,
        /// appends a new lot row and moves to that column of whichever row is last afterwards, the
        /// new one if AddStockLine succeeded.
        /// </summary>
        private void dataGridViewXPro1_EnterPressed(object sender, EnterPressedEventArgs e)
        {
            if (m_type != LotTypeEnumVADI.Inventory)
                if (Optquestion.Checked)
                    if (dataGridViewXPro1.CurrentCell != null)
                        if (dataGridViewXPro1.CurrentCell.OwningColumn == dataGridViewXPro1.Columns[StringPool.GetString(210894)])
                            if (dataGridViewXPro1.CurrentRow.Index == dataGridViewXPro1.Rows.Count - 1)
                            {
                                dataGridViewXPro1.EndEditCurrentRow();
                                bool success = AddStockLine();
                                dataGridViewXPro1.CurrentCell = dataGridViewXPro1.Rows[dataGridViewXPro1.Rows.Count - 1].Cells[dataGridViewXPro1.CurrentCell.OwningColumn.Name];
                            }
        }

        /// <summary>
        /// In Inventory, double-clicking a row acts as OK when OK is enabled.
        /// </summary>
        private void dataGridViewXPro1_DoubleClick(object sender, EventArgs e)
        {
            if (this.BtnOk.Enabled)
                this.BtnOk_Click(null, null);
        }

        /// <summary>
        /// For generated columns edited with a text box, the editor is read-only unless the row was
        /// created here; SettingCustomCellReadOnly subscribers may override that before it is
        /// applied.
        /// </summary>
        private void DataGrid_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            if (dataGridViewXPro1.CurrentRow != null)
            {
                if (dataGridViewXPro1.CurrentCell != null)
                {
                    if (dataGridViewXPro1.CurrentCell.OwningColumn != null)
                    {
                        if (dataGridViewXPro1.CurrentCell.OwningColumn.Tag != null)
                        {
                            if (dataGridViewXPro1.CurrentCell.OwningColumn.Tag.ToString() == StringPool.GetString(972435))
                            {
                                if (e.Control is DataGridViewTextBoxEditingControl)
                                {
                                    SettingCustomCellReadOnlyEventArgs readOnlyEvent = new SettingCustomCellReadOnlyEventArgs(!Convert.ToBoolean(dataGridViewXPro1.CurrentRow.Cells[StringPool.GetString(972448)].Value), this.dataGridViewXPro1.CurrentCell);
                                    if (this.SettingCustomCellReadOnly != null)
                                        this.SettingCustomCellReadOnly(this, readOnlyEvent);

                                    ((DataGridViewTextBoxEditingControl)e.Control).ReadOnly = readOnlyEvent.ReadOnly;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Check-box cells have no text editing control to lock, so the same read-only rule is
        /// applied while painting, by setting the whole column's ReadOnly from the painted row.
        /// </summary>
        private void dataGridViewDoubleInputPro1_BeforeCellPaint(object sender, DevComponents.DotNetBar.Controls.BeforeCellPaintEventArgs e)
        {
            int lRowIndex = e.RowIndex;
            int lColIndex = e.ColumnIndex;
            if (lRowIndex > -1 && lColIndex > -1)
            {
                SettingCustomCellReadOnlyEventArgs readOnlyEvent = new SettingCustomCellReadOnlyEventArgs(!Convert.ToBoolean(dataGridViewXPro1.Rows[lRowIndex].Cells[StringPool.GetString(972448)].Value), this.dataGridViewXPro1.Rows[lRowIndex].Cells[lColIndex]);
                if (this.SettingCustomCellReadOnly != null)
                    this.SettingCustomCellReadOnly(this, readOnlyEvent);

                dataGridViewXPro1.Columns[lColIndex].ReadOnly = readOnlyEvent.ReadOnly;
            }
        }

        /// <summary>
        /// Returns whether a visible row was found after currentRowIndex and made current, keeping
        /// the current column, or the quantity column if there is no current cell. The search
        /// covers indices up to Rows.Count - 2: with 3 rows and -1 it tests only rows 0 and 1.
        /// </summary>
        private bool MoveToFirstRowFromFirstEmptyRow(int currentRowIndex)
        {
            string c_colName;
            DataGridViewCell currentCell = dataGridViewXPro1.CurrentCell;
            if (currentCell == null)
                c_colName = StringPool.GetString(210894);
            else
                c_colName = dataGridViewXPro1.Columns[dataGridViewXPro1.CurrentCell.ColumnIndex].Name;

            int firstMatchingRowIndex = currentRowIndex + 1;
            while (firstMatchingRowIndex < dataGridViewXPro1.Rows.Count - 1)
            {
                if (dataGridViewXPro1.Rows[firstMatchingRowIndex].Visible == true)
                    break;
                ++firstMatchingRowIndex;
            }
            if (firstMatchingRowIndex < dataGridViewXPro1.Rows.Count - 1)
            {
                if (dataGridViewXPro1.Rows[firstMatchingRowIndex].Visible == true)
                {
                    dataGridViewXPro1.CurrentCell = dataGridViewXPro1.Rows[firstMatchingRowIndex].Cells[c_colName];
                    return true;
                }
            }
            return false;
        }

        private void BtnCopieQteTotale_Click(object sender, EventArgs e)
        {
            // A new lot row must be added first; if AddStockLine refuses or the user cancels the
            // depot prompt, nothing else happens.
            if (!AddStockLine())
                return;

            if (!ChkAll.Checked) //pas Checked alors il faut auto checker toutes les boites cochées par défaut
            {
                ChkAll.Checked = true;
                return;
            }

            // Reached only when ChkAll was already checked, so setting it would raise no event;
            // the mode and totals are refreshed explicitly.
            NormalizeQ();
            SyncTotalQ();
        }

        /// <summary>
        /// Sets the mode from type, sign and transfer side, counting 0 as non-negative, so Billing
        /// 0 selects the first option. Changing the option fires OptTirage_CheckedChanged, which
        /// resyncs. Inventory, or a Transfer with both footer values empty, matches no case and
        /// throws ApplicationException.
        /// </summary>
        private void NormalizeQ()
        {
            if (m_type == LotTypeEnumVADI.Billing && Math.Round(quantityInput.Value, Globals.N_DEC_Q) >= 0)
            {
                Opttirage.Checked = true;
                return;
            }
            if (m_type == LotTypeEnumVADI.Billing && Math.Round(quantityInput.Value, Globals.N_DEC_Q) < 0)
            {
                Optquestion.Checked = true;
                return;
            }
            if (m_type == LotTypeEnumVADI.Receipt && Math.Round(quantityInput.Value, Globals.N_DEC_Q) >= 0)
            {
                Optquestion.Checked = true;
                return;
            }
            if (m_type == LotTypeEnumVADI.Receipt && Math.Round(quantityInput.Value, Globals.N_DEC_Q) < 0)
            {
                Opttirage.Checked = true;
                return;
            }
            if (m_type == LotTypeEnumVADI.Transfer && Math.Round(quantityInput.Value, Globals.N_DEC_Q) >= 0 && m_c_ebq_col_before_supprime != "")
            {
                Opttirage.Checked = true;
                return;
            }
            if (m_type == LotTypeEnumVADI.Transfer && Math.Round(quantityInput.Value, Globals.N_DEC_Q) >= 0 && m_c_ebq_col_before_supprime == "" && m_c_vadi_col_before_supprime != "")
            {
                Optquestion.Checked = true;
                return;
            }
            if (m_type == LotTypeEnumVADI.Transfer && Math.Round(quantityInput.Value, Globals.N_DEC_Q) < 0 && m_c_ebq_col_before_supprime != "")
            {
                Optquestion.Checked = true;
                return;
            }
            if (m_type == LotTypeEnumVADI.Transfer && Math.Round(quantityInput.Value, Globals.N_DEC_Q) < 0 && m_c_ebq_col_before_supprime == "" && m_c_vadi_col_before_supprime != "")
            {
                Opttirage.Checked = true;
                return;
            }
            throw new ApplicationException(StringPool.GetString(972788));
        }

        private void GescomAskLot_KeyDown(object sender, KeyEventArgs e)
        {
            // End, or Return in Inventory, confirms through OK when it is enabled; focusing the
            // button first moves focus out of any field being edited.
            if (e.KeyCode == Keys.End || (m_type == LotTypeEnumVADI.Inventory && e.KeyCode == Keys.Return))
            {
                if (BtnOk.Enabled)
                {
                    BtnOk.Focus();
                    BtnOk.PerformClick();
                }
            }
        }

        private void doubleInputGrid_Enter(object sender, EventArgs e)
        {
            m_backup_before_q = quantityInput.Value;
        }

        /// <summary>
        /// Only a change visible at Globals.N_DEC_Q decimals renormalizes the mode and, in the
        /// first mode, re-spreads and recomputes. The guard blocks the CellValidated events those
        /// changes cause, and SyncTotalQ runs exactly once on every path.
        /// </summary>
        private void doubleInputGrid_Validated(object sender, EventArgs e)
        {
            bool bIsSyncTotalQ = false;
            if (Math.Round(m_backup_before_q - quantityInput.Value, Globals.N_DEC_Q) != 0)
            {
                m_bClicking = true;
                NormalizeQ();

                if (Opttirage.Checked)
                {
                    AddMckLine();
                    SyncTotalQ();

                    bIsSyncTotalQ = true;
                }
             
                // Updating the baseline means validating again without editing does not spread the
                // quantity a second time.
                m_backup_before_q = quantityInput.Value;

                m_bClicking = false;
            }

            if (!bIsSyncTotalQ)
                SyncTotalQ();
        }

        /// <summary>
        /// Runs on every close, Cancel included, so the caller's table always loses rows whose
        /// quantity rounds to 0. Rows are gathered first and removed afterwards because removing
        /// from Rows while a foreach enumerates it throws InvalidOperationException.
        /// </summary>
        private void GescomAskLot_FormClosing(object sender, FormClosingEventArgs e)
        {
            m_supprime = true;
            List<DataRow> emptyRows = new List<DataRow>();
            foreach (DataRow dr in m_ds_lot.Tables[0].Rows)
            {
                if (Math.Round(Convert.ToDouble(dr[StringPool.GetString(210894)]), Globals.N_DEC_Q) == 0)
                    emptyRows.Add(dr);
            }
            foreach (DataRow dr in emptyRows)
                m_ds_lot.Tables[0].Rows.Remove(dr);
        }

        private void DataGrid_CellValidated(object sender, DataGridViewCellEventArgs e)
        {
            // Acts only on the cell the user entered and changed, and never while another handler
            // holds the guard.
            if (m_bClicking || e.ColumnIndex < 0 || e.RowIndex < 0 || dataGridViewXPro1.Rows[e.RowIndex].Cells[e.ColumnIndex] != m_moveCell)
                return;

            DataGridViewColumn clickedCol = dataGridViewXPro1.Columns[e.ColumnIndex];
            if (clickedCol.Name == StringPool.GetString(210894))
            {
                // For a real change at Globals.N_DEC_Q decimals: recompute, repaint the row so
                // CellFormatting re-checks the red highlight, then report old and new values with
                // the grid row index as an in-grid change.
                if (Math.Round(m_backup_old_q - Convert.ToDouble(dataGridViewXPro1.Rows[e.RowIndex].Cells[e.ColumnIndex].Value), Globals.N_DEC_Q) != 0)
                {
                    m_bClicking = true;
                    SyncTotalQ();
                    dataGridViewXPro1.InvalidateRow(e.RowIndex);
                    m_EngineGescom.LotSubEngine.RaiseQtyChanged(m_backup_old_q, Convert.ToDouble(dataGridViewXPro1.Rows[e.RowIndex].Cells[e.ColumnIndex].Value), e.RowIndex, dataGridViewXPro1, QtyChangedMode.InGrid);
                    m_bClicking = false;
                }
            }
            else if (!clickedCol.ReadOnly)
            {
                // Other editable columns affect totals only through the formula or when forced;
                // EndEditCurrentRow commits the row first so the formula sees the new value.
                if (this.m_hasQuestion || ForceUpdateAmountsWhenCellValidated)
                {
                    m_bClicking = true;
                    dataGridViewXPro1.EndEditCurrentRow();
                    SyncTotalQ();
                    m_bClicking = false;
                }
            }
        }

        private void BtnOk_Click(object sender, EventArgs e)
        {
            // In Inventory, OK without a selected row does nothing; a subscriber to the before-OK
            // event can cancel any confirmation.
            if (m_type == LotTypeEnumVADI.Inventory)
                if (dataGridViewXPro1.CurrentRow == null)
                    return;

            AskLotBeforeOkEventArgs event_before = new AskLotBeforeOkEventArgs(this);
            m_EngineGescom.LotSubEngine.RaiseAskLotBeforeOk(event_before);
            if (event_before.Cancel)
                return;

            if (m_type == LotTypeEnumVADI.Inventory)
            {
                // The grid row index is converted to the table's own row index, since the grid's
                // row order need not match the table's.
                int rowIndex = Api.DataGridViewCurrentRowToDataTableRowIndex(dataGridViewXPro1);
                m_ds_lot.Tables[0].Rows[rowIndex][StringPool.GetString(210894)] = 1; //bien forcer "1"
                this.DialogResult = DialogResult.OK;
                return;
            }
            else
            {
                int N_Dec = Globals.N_DEC_Q;

                int overQty = 0;

                // In the first mode, outside comparison mode, rows asking for more than is still
                // free are counted with the same tests as CellFormatting, plus both transfer
                // sides; any such row needs the user's yes to continue.
                if (this.Opttirage.Checked)
                {
                    if (!this.IsInCompareMode)
                        foreach (DataRow r in this.m_ds_lot.Tables[0].Select(StringPool.GetString(972598)))
                        {
                            double orderedQty = Convert.ToDouble(r[StringPool.GetString(210894)]);
                            double availableQty = Convert.ToDouble(r[StringPool.GetString(214581)]);
                            double alreadySelectedQty = Convert.ToDouble(r[StringPool.GetString(300221)]);
                            if (m_type == LotTypeEnumVADI.Receipt)
                            {
                                if (Math.Round(orderedQty, N_Dec) < 0)
                                    if (Math.Round(-orderedQty, N_Dec) > Math.Round(availableQty - alreadySelectedQty, N_Dec)) //et Q,cde > q,dispo
                                    {
                                        ++overQty;
                                        continue;
                                    }
                            }
                            if (this.m_type == LotTypeEnumVADI.Billing && Math.Round(orderedQty, N_Dec) > 0 && Math.Round(orderedQty, N_Dec) > Math.Round(availableQty - alreadySelectedQty, N_Dec))
                            {
                                ++overQty;
                                continue;
                            }
                            if (this.m_type == LotTypeEnumVADI.Transfer && m_c_ebq_col_before_supprime == "" && m_c_vadi_col_before_supprime != "")
                            {
                                if (Math.Round(orderedQty, N_Dec) < 0 && Math.Round(-orderedQty, N_Dec) > Math.Round(availableQty - alreadySelectedQty, N_Dec))
                                {
                                    ++overQty;
                                    continue;
                                }
                            }
                            if (this.m_type == LotTypeEnumVADI.Transfer && m_c_ebq_col_before_supprime != "" && Math.Round(orderedQty, N_Dec) > 0 && Math.Round(orderedQty, N_Dec) > Math.Round(availableQty - alreadySelectedQty, N_Dec))
                                ++overQty;
                        }

                    if (overQty > 0 && !Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(972831), StringPool.GetString(972944), StringPool.GetString(973078))))
                        return;
                }

                // The counter is reused for rows from Select(StringPool.GetString(973208)) with a
                // non-zero quantity, the rows to insert; their count is shown in the confirmation.
                overQty = 0;
                foreach (DataRow dr1 in this.m_ds_lot.Tables[0].Select(StringPool.GetString(973208)))
                {
                    if (Math.Round(Convert.ToDouble(dr1[StringPool.GetString(210894)]), N_Dec) != 0.0)
                        ++overQty;
                }
                if (overQty > 0)
                {
                    if (!Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(973263), StringPool.GetString(973338), StringPool.GetString(973433)) + StringPool.GetString(16805) + overQty.ToString() + StringPool.GetString(16911)))
                        return;

                    // Highest existing id for this stock, or 0 when the query returns no row; a
                    // null result aborts OK and leaves the dialog open.
                    DataSet dSet = Api.Zselect(Globals.RepDataValue, StringPool.GetString(973536), new MercatorSqlParam(StringPool.GetString(153641), m_dr_stock[StringPool.GetString(4670)], SqlDbType.Char));
                    if (dSet == null)
                        return;
                    int maxIdmck = dSet.Tables[0].Rows.Count == 0 ? 0 : Convert.ToInt32(dSet.Tables[0].Rows[0][StringPool.GetString(973710)]);

                    // One list holds each eligible column name with the
                    // StringPool.GetString(84286) prefix, separated by StringPool.GetString(1283);
                    // the statement uses it unchanged for the parameters and with that prefix
                    // removed for the column names. The per-row parameters below are named the
                    // same way.
                    System.Text.StringBuilder c_column_list = new System.Text.StringBuilder("");

                    foreach (DataColumn dataColumn in m_ds_lot.Tables[0].Columns)
                    {
                        string upper = dataColumn.ColumnName.ToString().ToUpper();
                        if (upper != StringPool.GetString(608054))
                            if (upper != StringPool.GetString(972296))
                                if (upper != StringPool.GetString(972309))
                                    if (upper != StringPool.GetString(972373))
                                        if (upper != StringPool.GetString(972384))
                                            if (upper != StringPool.GetString(972403))
                                                if (upper != StringPool.GetString(972416))
                                                    if (!upper.StartsWith(StringPool.GetString(902982)))
                                                        c_column_list.Append((c_column_list.Length > 0 ? StringPool.GetString(1283) : "") + StringPool.GetString(84286) + upper);
                    }

                    using (MercatorSqlConnection cmd_conn = new MercatorApi.MercatorSqlConnection(Globals.RepDataValue, true))
                    {
                        if (cmd_conn.Connection != null)
                        {
                            using (System.Data.SqlClient.SqlTransaction sqlTrans = cmd_conn.Connection.BeginTransaction())
                            {
                                // Inserts share one connection and transaction; the command is
                                // reused, with its parameters cleared for each row.
                                using (System.Data.SqlClient.SqlCommand c_command = new System.Data.SqlClient.SqlCommand(StringPool.GetString(973725) + c_column_list.ToString().Replace(StringPool.GetString(84286), "") + StringPool.GetString(534525) + c_column_list.ToString() + StringPool.GetString(16911), cmd_conn.Connection, sqlTrans))
                                {
                                    foreach (DataRow dr2 in this.m_ds_lot.Tables[0].Select(StringPool.GetString(973208)))
                                    {
                                        if (Math.Round(Convert.ToDouble(dr2[StringPool.GetString(210894)]), N_Dec) != 0)
                                        {
                                            // Each inserted row takes the next id, and it is
                                            // written into the DataRow before binding so the
                                            // inserted values and the caller's table carry the
                                            // same id.
                                            ++maxIdmck;
                                            dr2[StringPool.GetString(74378)] = maxIdmck;
                                            c_command.Parameters.Clear();
                                            foreach (DataColumn dc in m_ds_lot.Tables[0].Columns)
                                            {
                                                string c = dc.ColumnName.ToString().ToUpper();

                                                if (c != StringPool.GetString(608054))
                                                    if (c != StringPool.GetString(972296))
                                                        if (c != StringPool.GetString(972309))
                                                            if (c != StringPool.GetString(972373))
                                                                if (c != StringPool.GetString(972384))
                                                                    if (c != StringPool.GetString(972403))
                                                                        if (c != StringPool.GetString(972416))
                                                                            if (!c.StartsWith(StringPool.GetString(902982)))
                                                                            {
                                                                                // String values are sent as Char parameters; the
                                                                                // other types use the type AddWithValue infers.
                                                                                if (dc.DataType == typeof(string))
                                                                                    c_command.Parameters.AddWithValue(StringPool.GetString(84286) + c, dr2[dc]).SqlDbType = SqlDbType.Char;
                                                                                else
                                                                                    c_command.Parameters.AddWithValue(StringPool.GetString(84286) + c, dr2[dc]);
                                                                            }
                                            }
                                            // Any failed insert rolls back the whole batch and
                                            // returns with the dialog still open.
                                            if (!Api.SqlExec(c_command))
                                            {
                                                Api.SafeRollback(sqlTrans);
                                                return;
                                            }
                                        }
                                    }
                                }
                                sqlTrans.Commit();
                            }
                        }
                        else
                            return;
                    }
                }

                // Raised after the commit; cancelling here keeps the dialog open.
                AskLotAfterOkEventArgs e_after = new AskLotAfterOkEventArgs(this);
                this.m_EngineGescom.LotSubEngine.RaiseAskLotAfterOk(e_after);
                if (e_after.Cancel)
                    return;
            }
            // BtnOk has no DialogResult of its own, so this assignment is what closes the modal
            // dialog with OK.
            DialogResult = DialogResult.OK;
        }
    }
}
