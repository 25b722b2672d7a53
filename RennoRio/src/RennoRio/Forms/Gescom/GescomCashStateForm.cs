/*
 * Shows a read-only grid of till amounts for an id chosen in a dialog, and passes the same rows to
 * the standard cash-state report. ShowStatic asks for the id, builds and runs the SQL, patches
 * labels and state codes row by row, then builds the form from the resulting DataSet. The
 * constructor copies the first table for reporting and builds the title from the id and an
 * optional third table, which it then removes. Load binds the first table to hand-built columns
 * with grouped sums and a total. CellFormatting sets per-row decimals on the amount column.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using MercatorController;
using static MercatorController.xFunctions;

using MercatorApi;
using RennoRio.Reporting;
using RennoRio._BaseClasses;
using RennoRio.Interfaces;
using RennoRio.GridPro;
using RennoRio.ICustomizers;
using Dialogs2;

namespace RennoRio.Forms.Gescom
{
    /// <summary>
    /// Besides the grid, the form exposes its data, its parameters and a report type through the
    /// printing interfaces. PrintPrev passes the form itself to the report runner, which reads
    /// those members.
    /// </summary>
    public class GescomCashStateForm : BaseForm, IPrintableForm, IStandardPrintableForm
    {
        /// <summary>
        /// Negative values are selectors rather than real ids. -9 and -8 change the SQL, the title
        /// and the columns, and -1 never reaches the form.
        /// </summary>
        int CashMovementKindId;
        DataSet DS;
        /// <summary>
        /// Taken before Load binds the grid. It holds the labels and state codes already patched by
        /// ShowStatic.
        /// </summary>
        DataTable DataSourceForReportTable;

        /// <summary>
        /// Expects DS.Tables[0] to hold the rows and Tables[1] to exist. A third table, if present,
        /// must have a CashDrawerState value in its first row.
        /// </summary>
        internal GescomCashStateForm(int CashMovementKindId, DataSet DS)
            : base("GescomCashStateForm")
        {
            this.CashMovementKindId = CashMovementKindId;
            this.DS = DS;
            DataSourceForReportTable = DS.Tables[0].Copy();

            // Must run before any control is touched below. It also sets a designer title, which
            // the assignment after it replaces.
            InitializeComponent();

            if (!Globals.DesignModeFlag)
                MinimumSize = new Size(400, 350);

            Text = _Divers.Iif_langue(Globals.Langue, "Caisse ouverte [Fond - Encaisse - Ecart]", "Opened till", "Cierre de caja");

            // The id suffix is added only when the second table has more than one row. For
            // example, id 3 with two rows appends " - THE 3" in English.
            if (CashMovementKindId >= 0)
                if (DS.Tables[1].Rows.Count > 1)
                    Text = Text + " - " + _Divers.Iif_langue(Globals.Langue, "LES", "THE", "LOS/LAS") + " " + CashMovementKindId.ToString();

            if (CashMovementKindId == -9)
                Text = Text + " - " + _Divers.Iif_langue(Globals.Langue, "LES caisses", "THE tills", "LAS cajas");
            else if (CashMovementKindId == -8)
                Text = Text + " - " + _Divers.Iif_langue(Globals.Langue, "LA caisse", "THE till", "LA caja");

            // The state is read first and the table is removed straight after. So only two tables
            // stay in DS, and the report copy taken earlier never contained it.
            if (DS.Tables.Count == 3)
            {
                string CashDrawerState = DS.Tables[2].Rows[0]["CashDrawerState"].ToString();

                DS.Tables.RemoveAt(2);

                if (CashDrawerState == CashDrawerStateEnum.WaitingForDeposit.ToString())
                    Text = Text + " - " + _Divers.Iif_langue(Globals.Langue, "EN ATTENTE D'ENCAISSEMENT", "WAITING FOR DEPOSIT", "ESPERANDO COBRO");
                else if (CashDrawerState == CashDrawerStateEnum.DepositInProgress.ToString())
                    Text = Text + " - " + _Divers.Iif_langue(Globals.Langue, "ENCAISSEMENT EN COURS", "DEPOSIT IN PROGRESS", "COBRO EN PROGRESO");
                else if (CashDrawerState == CashDrawerStateEnum.DepositDone.ToString())
                    Text = Text + " - " + _Divers.Iif_langue(Globals.Langue, "ENCAISSEMENT TERMINE", "DEPOSIT IS OVER", "COBRO TERMINADO");
            }

            // Both buttons are hidden by the designer. They appear only when all three checks
            // pass: version at least 860, a touch screen and the user flag. The panel then grows
            // by 26 and the buttons move up 13.
            if (Globals.VersionNumber >= 860)
            {
                if (Globals.TouchScreen)
                {
                    if (Convert.ToBoolean(Globals.CurrentUser["ShowCritUserPocket"]))
                    {
                        panel1.Height += 26;
                        printButton.Top -= 13;
                        closeButton.Top -= 13;
                        printButton.Visible = true;
                        closeButton.Visible = true;
                    }
                }
            }
        }

        /// <summary>
        /// AutoGenerateColumns is off, so only the columns added here appear. Each one binds by
        /// DataPropertyName to the same-named column of Tables[0].
        /// </summary>
        private void GescomCashStateForm_Load(object sender, EventArgs e)
        {
            panel1.BackColor = Globals.FormBackColorValue;

            string keyColumnName = StringPool.GetString(582873);
            string amountColumnName = StringPool.GetString(457709);
            string baseAmountColumnName = StringPool.GetString(880750);
            string narrowColumnName = StringPool.GetString(142609);
            string decimalsColumnName = StringPool.GetString(70284);

            dataGridViewX1.AutoGenerateColumns = false;
            dataGridViewX1.AllowRupture = true;
            dataGridViewX1.DataSource = DS.Tables[0];
            dataGridViewX1.ReadOnly = true;

            dataGridViewX1.Columns.Add(new RupturableDataGridViewTextBoxColumn(keyColumnName, _Divers.Iif_langue(Globals.Langue, StringPool.GetString(880597), StringPool.GetString(880614), StringPool.GetString(880627))));
            dataGridViewX1.Columns[keyColumnName].Width = 75;
            dataGridViewX1.Columns[keyColumnName].DataPropertyName = keyColumnName;

            dataGridViewX1.Columns.Add("CashMovementKindLibelle", _Divers.Iif_langue(Globals.Langue, StringPool.GetString(880640), StringPool.GetString(880661), StringPool.GetString(880690)));
            dataGridViewX1.Columns["CashMovementKindLibelle"].Width = 130;
            dataGridViewX1.Columns["CashMovementKindLibelle"].DataPropertyName = "CashMovementKindLibelle";

            dataGridViewX1.Columns.Add(amountColumnName, _Divers.Iif_langue(Globals.Langue, StringPool.GetString(880713), StringPool.GetString(880728), StringPool.GetString(880739)));
            dataGridViewX1.Columns[amountColumnName].Width = 75;
            dataGridViewX1.Columns[amountColumnName].DataPropertyName = amountColumnName;
            dataGridViewX1.Columns[amountColumnName].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;

            dataGridViewX1.Columns.Add(baseAmountColumnName, Globals.ParamsMap[StringPool.GetString(182119)]);
            dataGridViewX1.Columns[baseAmountColumnName].Width = 75;
            dataGridViewX1.Columns[baseAmountColumnName].DataPropertyName = baseAmountColumnName;
            dataGridViewX1.Columns[baseAmountColumnName].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            dataGridViewX1.Columns[baseAmountColumnName].DefaultCellStyle.Format = Globals.PictBase;

            // The narrow column is added only for -8. The state column is added only if the query
            // returned it, which ShowStatic's state patch requires under access control.
            if (CashMovementKindId == -8)
            {
                dataGridViewX1.Columns.Add(narrowColumnName, _Divers.Iif_langue(Globals.Langue, StringPool.GetString(586024), StringPool.GetString(586047), StringPool.GetString(586064)));
                dataGridViewX1.Columns[narrowColumnName].Width = 55;
                dataGridViewX1.Columns[narrowColumnName].DataPropertyName = narrowColumnName;
                dataGridViewX1.Columns[narrowColumnName].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;

                if (DS.Tables[0].Columns.Contains("CashDrawerState"))
                {
                    dataGridViewX1.Columns.Add("CashDrawerState", _Divers.Iif_langue(Globals.Langue, StringPool.GetString(586077), StringPool.GetString(586088), StringPool.GetString(586099)));
                    dataGridViewX1.Columns["CashDrawerState"].Width = 75;
                    dataGridViewX1.Columns["CashDrawerState"].DataPropertyName = "CashDrawerState";
                }
            }

            // Hidden, yet required twice: the grouped sums below and CellFormatting both look this
            // column up by name for each row's decimals.
            dataGridViewX1.Columns.Add(decimalsColumnName, decimalsColumnName);
            dataGridViewX1.Columns[decimalsColumnName].Visible = false;
            dataGridViewX1.Columns[decimalsColumnName].DataPropertyName = decimalsColumnName;

            // Both amount columns are summed per change of the key column, using the row's
            // decimals. OnStandardColumnsCreated is called only after every column and calculation
            // is in place.
            dataGridViewX1.RuptureCalculationColumnsList = new List<DataGridViewColumnForRuptureCalculation>();
            dataGridViewX1.RuptureCalculationColumnsList.Add(new DataGridViewColumnForRuptureCalculation(dataGridViewX1.Columns[amountColumnName], RuptureCalculations.Sum, dataGridViewX1.Columns[keyColumnName], dataGridViewX1.Columns[decimalsColumnName]));
            dataGridViewX1.RuptureCalculationColumnsList.Add(new DataGridViewColumnForRuptureCalculation(dataGridViewX1.Columns[baseAmountColumnName], RuptureCalculations.Sum, dataGridViewX1.Columns[keyColumnName], dataGridViewX1.Columns[decimalsColumnName]));
            dataGridViewX1.OnStandardColumnsCreated();

            totalBox.DisplayFormat = Globals.PictBase;
            totalBox.ReadOnly = true;
            // Computed once over all rows with an empty filter. Later reads of totalBox.Value, as
            // in ParametersForReport, return this figure.
            totalBox.Value = Convert.ToDouble(DS.Tables[0].Compute(StringPool.GetString(880767), ""));

            if (Globals.MainInstance.Customizer != null && Globals.MainInstance.Customizer is IFormLoadCustomizer)
                ((IFormLoadCustomizer)Globals.MainInstance.Customizer).FormLoadCustomize(this);
        }

        private void GescomCashStateForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (Globals.MainInstance.Customizer != null && Globals.MainInstance.Customizer is IFormClosedCustomizer)
                ((IFormClosedCustomizer)Globals.MainInstance.Customizer).FormClosedCustomize(this);
        }

        /// <summary>
        /// Affects only the amount column. A row whose decimals cell is DBNull keeps the default
        /// format.
        /// </summary>
        private void dataGridViewX1_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            string decimalsColumnName = StringPool.GetString(70284);

            if (dataGridViewX1.Columns[e.ColumnIndex].Name == StringPool.GetString(457709))
            {
                if (dataGridViewX1.Rows[e.RowIndex].Cells[decimalsColumnName].Value != DBNull.Value)
                {
                    int decimals = Convert.ToInt32(dataGridViewX1.Rows[e.RowIndex].Cells[decimalsColumnName].Value);
                    // The format is a pooled prefix, then a pooled separator only when decimals is
                    // above zero, then a pooled character repeated decimals times. Decimals 2
                    // gives prefix, separator and two characters; decimals 0 gives the prefix
                    // alone.
                    e.CellStyle.Format = StringPool.GetString(4717) + Api.Iif(decimals > 0, StringPool.GetString(4744), "") + Api.Replicate(StringPool.GetString(4747), decimals);
                }
            }
        }

        private void printButton_Click(object sender, EventArgs e)
        {
            PrintPrev(PrintPrevEnum.Print);
        }

        private void closeButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        #region Gestion du printing et de l'enregistrement

        /// <summary>
        /// Each call builds a new DataSet holding a fresh copy of the snapshot, named "DataConn".
        /// The report therefore cannot change the form's data, and repeated prints start from the
        /// same rows.
        /// </summary>
        public DataSet DataSourceForReport
        {
            get
            {
                DataSet objDs = new DataSet();
                objDs.Tables.Add(DataSourceForReportTable.Copy());
                objDs.Tables[0].TableName = "DataConn";
                return objDs;
            }
        }

        /// <summary>
        /// Values are read at call time, so the title includes every suffix the constructor added.
        /// </summary>
        public Dictionary<string, object> ParametersForReport
        {
            get
            {
                return new Dictionary<string,object>
                {
                    {"TotalInitial", totalBox.Value},
                    {"CashMovementKindId", CashMovementKindId},
                    {"FormTitle", this.Text}
                };
            }
        }

        public StandardPrintableFormEnum StandardPrintableFormType
        {
            get { return StandardPrintableFormEnum.CashState; }
        }

        public void PrintPrev(PrintPrevEnum PrintMode)
        {
            ReportingStatic.RunStandardReportFromForm(this, PrintMode);
        }

        /// <summary>
        /// Returns silently when access is forbidden, when the dialog is cancelled or when the
        /// query returns null. An empty result shows a stop message first.
        /// </summary>
        public static void ShowStatic()
        {
            if (Convert.ToBoolean(Globals.CurrentUser["AccessForbidden"]))
                return;

            int CashMovementKindId = Dialogs.AskTir(true);

            if (CashMovementKindId == -1) // l'utilisateur a annule' l'operation
                return;

            string TempSql;

            // All three templates receive the language. Only the single-till one also receives the
            // id.
            if (CashMovementKindId == -9) // toutes les caisses
                TempSql = String.Format(StringPool.GetString(880900), Globals.Langue);
            else if (CashMovementKindId == -8)
                TempSql = String.Format(StringPool.GetString(881816), Globals.Langue);
            else
                TempSql = String.Format(StringPool.GetString(882542), Globals.Langue, CashMovementKindId);

            TempSql = TempSql + StringPool.GetString(883320);

            // With access control, a specific id gets a user filter appended. For -8, a pooled
            // fragment of the SQL is replaced by "1 = 1", so that condition always holds.
            if (Globals.CashAccessControl && CashMovementKindId >= 0)
                TempSql = TempSql + " where u.UserId = " + String.Format(StringPool.GetString(883456), CashMovementKindId);
            else if (Globals.CashAccessControl && CashMovementKindId == -8)
                TempSql = TempSql.Replace(StringPool.GetString(883579), "1 = 1");

            // A customizer gets the last word on the SQL text, after all filters are applied.
            if (Globals.MainInstance.Customizer != null && Globals.MainInstance.Customizer is IStringUpdater)
                TempSql = ((IStringUpdater)Globals.MainInstance.Customizer).StringUpdate(TempSql);

            DataSet ds = Api.Zselect(Globals.RepDataValue, TempSql);

            if (ds == null)
                return;

            if (ds.Tables[0].Rows.Count == 0)
            {
                Dialogs.Stop(Api.Iif_langue(Globals.Langue, 7));
                return;
            }

            // Runs before the loop, so the empty-label and state comparisons below see trimmed
            // values.
            Api.TrimEndDataSet(ds);

            // patch pour eviter l'erreur quand il y a une recette avec description ""
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                // The fallback label is built from the row's own CashMovementKindId, for example
                // "Recette n°12".
                if (dr["CashMovementKindLibelle"].ToString() == "")
                    dr["CashMovementKindLibelle"] = "Recette n°" + dr["CashMovementKindId"].ToString();

                // Only in this case is the state column read. The enum names are swapped for
                // three-letter codes per language, and any other value is left as returned.
                if (Globals.CashAccessControl && CashMovementKindId == -8)
                {
                    string TempChar = dr["CashDrawerState"].ToString();

                    if (TempChar == CashDrawerStateEnum.WaitingForDeposit.ToString())
                        dr["CashDrawerState"] = _Divers.Iif_langue(Globals.Langue, "COP", "COP", "COP");
                    else if (TempChar == CashDrawerStateEnum.DepositInProgress.ToString())
                        dr["CashDrawerState"] = _Divers.Iif_langue(Globals.Langue, "IEC", "CIP", "CCP");
                    else if (TempChar == CashDrawerStateEnum.DepositDone.ToString())
                        dr["CashDrawerState"] = _Divers.Iif_langue(Globals.Langue, "EBT", "DIO", "CYE");
                }
            }

            // Creation de la feuille d'affichage

            GescomCashStateForm frm = new GescomCashStateForm(CashMovementKindId, ds);

            // Shown modeless with Globals.ScreenWindow as owner, so ShowStatic returns at once.
            frm.Show(Globals.ScreenWindow);
        }

        #endregion Gestion du printing et de l'enregistrement
        #region Designer
        private System.ComponentModel.IContainer components = null;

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
        /// The layout is fixed at 413 by 338 client size, with the grid filling the area above a
        /// bottom panel 37 high. Load and FormClosed are wired here, so the customizer hooks run on
        /// each show and close.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GescomCashStateForm));
            this.panel1 = new System.Windows.Forms.Panel();
            this.printButton = new RennoRio.BoutonsPro.ButtonXPro();
            this.closeButton = new RennoRio.BoutonsPro.ButtonXPro();
            this.totalBox = new RennoRio._BaseClasses.DoubleInputReadOnlyPro();
            this.dataGridViewX1 = new RennoRio.GridPro.DataGridViewXPro(this.components);
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.totalBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewX1)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.printButton);
            this.panel1.Controls.Add(this.closeButton);
            this.panel1.Controls.Add(this.totalBox);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 301);
            this.panel1.Name = StringPool.GetString(24727);
            this.panel1.Size = new System.Drawing.Size(413, 37);
            this.panel1.TabIndex = 1;
            // 
            // printButton
            // 
            this.printButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.printButton.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.printButton.Font = new System.Drawing.Font(StringPool.GetString(21598), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.printButton.Image = Resources2.printer32;
            this.printButton.Location = new System.Drawing.Point(-12, 9);
            this.printButton.Name = StringPool.GetString(883850);
            this.printButton.Size = new System.Drawing.Size(120, 48);
            this.printButton.SubItemsExpandWidth = 16;
            this.printButton.TabIndex = 1;
            this.printButton.Text = StringPool.GetString(883861);
            this.printButton.TextE = StringPool.GetString(883878);
            this.printButton.TextN = StringPool.GetString(883889);
            this.printButton.Visible = false;
            this.printButton.Click += new System.EventHandler(this.printButton_Click);
            // 
            // closeButton
            // 
            this.closeButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.closeButton.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.closeButton.Font = new System.Drawing.Font(StringPool.GetString(21598), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.closeButton.Image = Resources2.cancelclose32;
            this.closeButton.Location = new System.Drawing.Point(121, 9);
            this.closeButton.Name = StringPool.GetString(883908);
            this.closeButton.Size = new System.Drawing.Size(120, 48);
            this.closeButton.SubItemsExpandWidth = 16;
            this.closeButton.TabIndex = 2;
            this.closeButton.Text = StringPool.GetString(883919);
            this.closeButton.TextE = StringPool.GetString(582512);
            this.closeButton.TextN = StringPool.GetString(883932);
            this.closeButton.Visible = false;
            this.closeButton.Click += new System.EventHandler(this.closeButton_Click);
            // 
            // totalBox
            // 
            this.totalBox.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.totalBox.Border.Class = StringPool.GetString(9106);
            this.totalBox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.totalBox.Location = new System.Drawing.Point(277, 9);
            this.totalBox.Name = StringPool.GetString(843204);
            this.totalBox.Size = new System.Drawing.Size(124, 20);
            this.totalBox.TabIndex = 3;
            this.totalBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // dataGridViewX1
            // 
            this.dataGridViewX1.AutoEnterPressedIgnoredColumns = null;
            this.dataGridViewX1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewX1.ColumnWhereEnterSimulatesClick = null;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle1.Font = new System.Drawing.Font(StringPool.GetString(21598), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewX1.DefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridViewX1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridViewX1.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(215)))), ((int)(((byte)(229)))));
            this.dataGridViewX1.Location = new System.Drawing.Point(0, 0);
            this.dataGridViewX1.Name = StringPool.GetString(318929);
            this.dataGridViewX1.PrefUserName = null;
            this.dataGridViewX1.Size = new System.Drawing.Size(413, 301);
            this.dataGridViewX1.TabIndex = 0;
            this.dataGridViewX1.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dataGridViewX1_CellFormatting);
            // 
            // GescomCashStateForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(413, 338);
            this.Controls.Add(this.dataGridViewX1);
            this.Controls.Add(this.panel1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject(StringPool.GetString(9451))));
            this.Name = "GescomCashStateForm";
            this.Text = "Cierre de caja";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.GescomCashStateForm_FormClosed);
            this.Load += new System.EventHandler(this.GescomCashStateForm_Load);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.totalBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewX1)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel panel1;
        private RennoRio.GridPro.DataGridViewXPro dataGridViewX1;
        /// <summary>
        /// Besides showing the total, this control is the source of the TotalInitial report
        /// parameter.
        /// </summary>
        internal RennoRio._BaseClasses.DoubleInputReadOnlyPro totalBox;
        internal RennoRio.BoutonsPro.ButtonXPro closeButton;
        internal RennoRio.BoutonsPro.ButtonXPro printButton;
        #endregion Designer
    }
}
