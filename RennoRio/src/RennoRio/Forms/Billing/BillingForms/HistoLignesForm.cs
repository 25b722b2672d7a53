/*
 * Shows a read-only grid bound to a DataTable of history lines that the caller passes in, with the
 * window title built from a designation and a third-party name. Because AutoGenerateColumns is
 * off, the Load handler builds every column by hand and binds each to the DataTable column of the
 * same name. Several of those columns are hidden; they carry per-row values that the formatting
 * and click handlers read by column name. Load then registers sum rupture calculations, attaches
 * the handlers and raises AfterColumnsCreated as its last step. Clicking an isHV button cell opens
 * the existing bill for that row, and closing the form saves the column layout.
 */
#region

using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using MercatorApi;
using RennoRio._BaseClasses;
using RennoRio.GridPro;

#endregion

namespace RennoRio.Forms.Billing.BillingForms
{
    public class HistoLignesForm : BaseForm
    {
        /// <summary>
        /// The form keeps the caller's table reference and binds it in Load, so the table's column
        /// names must match the DataPropertyName values set there (for example _Date, Code, _Lot,
        /// Pda, hvexist, NumBill).
        /// </summary>
        private readonly DataTable _dt;
        private IContainer components;
        private DataGridViewXPro grid;

        /// <summary>
        /// InitializeComponent runs first so the grid exists, and the title is assigned afterwards,
        /// replacing the designer's "HistoLignesForm": a localized prefix, then designatio, then "
        /// - ", then tiers_nom.
        /// </summary>
        public HistoLignesForm(DataTable dt,string designatio, string tiers_nom) : base("History_to_title")
        {
            _dt = dt;
            InitializeComponent();
            Text = _Divers.Iif_langue(Globals.Langue, "%t % designation % name", "%t % p4 % name", "%t % g4 % name") + designatio + " - " + tiers_nom;
        }

        /// <summary>
        /// Returns the grid created in InitializeComponent, which is never null once the
        /// constructor has finished.
        /// </summary>
        public DataGridViewXPro Grid => grid;

        private void Form1_Load(object sender, EventArgs e)
        {
            // Setting this before DataSource stops binding from creating a column for every table
            // column; only the columns added below appear.
            grid.AutoGenerateColumns = false;
            grid.DataSource = _dt;
            int colDate = grid.Columns.Add(new RupturableDataGridViewTextBoxColumn("_Date", ""));
            grid.Columns["_Date"].Width = 15;
            grid.Columns["_Date"].DataPropertyName = "_Date";

            int colRow = grid.Columns.Add(new RupturableDataGridViewTextBoxColumn("Code", _Divers.Iif_langue(Globals.Langue, "%p5 code_maj", "oe", "oe")));
            grid.Columns["Code"].Width = 50;
            grid.Columns["Code"].DataPropertyName = "Code";

            int colLot = grid.Columns.Add("_Lot", _Divers.Iif_langue(Globals.Langue, "%p5 item_number", "oe", "oe", "%l nummer"));
            grid.Columns["_Lot"].Width = 75;
            grid.Columns["_Lot"].DataPropertyName = "_Lot";

            int colQ = grid.Columns.Add("Q", _Divers.Iif_langue(Globals.Langue, "%q & item & maj", "%p5 qte_maj", "%q & item & maj"));
            grid.Columns["Q"].Width = 68;
            grid.Columns["Q"].DataPropertyName = "Q";
            grid.Columns["Q"].DefaultCellStyle.Format = Api.Iif(Globals.DateMdyFlag, "N", "N");

            int colUnite = grid.Columns.Add("_Unite", _Divers.Iif_langue(Globals.Langue, "%u & nit & maj", "%u ni f maj", "%u & nit & maj"));
            grid.Columns["_Unite"].Width = 60;
            grid.Columns["_Unite"].DataPropertyName = "_Unite";
            grid.Columns["_Unite"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            grid.Columns["_Unite"].DefaultCellStyle.Format = Globals.PictQ;

            int colSKDE = grid.Columns.Add("Skde", _Divers.Iif_langue(Globals.Langue, "%st & aging & maj", "%l a ge", "%l ager"));
            grid.Columns["Skde"].Width = 80;
            grid.Columns["Skde"].DataPropertyName = "Skde";
            grid.Columns["Skde"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;

            int colShkd = grid.Columns.Add("Shkd", _Divers.Iif_langue(Globals.Langue, "%u fract & maj", "%g r ivo .", "%u fract & maj"));
            grid.Columns["Shkd"].Width = 90;
            grid.Columns["Shkd"].DataPropertyName = "Shkd";
            grid.Columns["Shkd"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;

            int colQUSD = grid.Columns.Add(new RupturableDataGridViewTextBoxColumn("QUSD", ""));
            grid.Columns["QUSD"].Width = 32;
            grid.Columns["QUSD"].DataPropertyName = "QUSD";

            // This button column has no DataPropertyName, so it is unbound; Grid_CellSuperClick
            // finds its clicks by the name "isHV".
            var isHV = new DataGridViewHidableButtonXColumn();
            isHV.Name = "isHV";
            isHV.HeaderText = "";
            isHV.Image = Dialogs2.Resources2._catch;
            isHV.Width = 34;
            int colpso = grid.Columns.Add(isHV);

            int colBtva = grid.Columns.Add("Btva", _Divers.Iif_langue(Globals.Langue, "%h t & billing incl & must", "%t tc ren c p calul co", "taux t tc c ddm"));
            grid.Columns["Btva"].Width = 80;
            grid.Columns["Btva"].DataPropertyName = "Btva";
            grid.Columns["Btva"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            grid.Columns["Btva"].DefaultCellStyle.Format = Globals.PictBase;

            int colunitte = grid.Columns.Add("Unite_TTC", _Divers.Iif_langue(Globals.Langue, "%p us & incl & maj", "%l t de c pr ac co", "%p us & incl & maj"));
            grid.Columns["Unite_TTC"].Width = 90;
            grid.Columns["Unite_TTC"].DataPropertyName = "Unite_TTC";
            grid.Columns["Unite_TTC"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            grid.Columns["Unite_TTC"].DefaultCellStyle.Format = Globals.PictBase;

            int colttc = grid.Columns.Add(new RupturableDataGridViewTextBoxColumn("Ttc", _Divers.Iif_langue(Globals.Langue, "TTC", "TTC", "TTC")));
            grid.Columns["Ttc"].Width = 90;
            grid.Columns["Ttc"].DataPropertyName = "Ttc";

            // Existe, Gls, Pda, hvexist and NumBill are hidden but still bound, so each row keeps
            // the values that the click and formatting handlers read.
            int colExiste = grid.Columns.Add("Existe", "Existe");
            grid.Columns["Existe"].Visible = false;
            grid.Columns["Existe"].DataPropertyName = "Existe";

            int colGls = grid.Columns.Add("Gls", "Gls");
            grid.Columns["Gls"].Visible = false;
            grid.Columns["Gls"].DataPropertyName = "Gls";

            int colpda = grid.Columns.Add("Pda", "Pda");
            grid.Columns["Pda"].Visible = false;
            grid.Columns["Pda"].DataPropertyName = "Pda";

            int colhvexist = grid.Columns.Add("hvexist", "hvexist");
            grid.Columns["hvexist"].Visible = false;
            grid.Columns["hvexist"].DataPropertyName = "hvexist";

            int colnumbill = grid.Columns.Add("NumBill", "NumBill");
            grid.Columns["NumBill"].Visible = false;
            grid.Columns["NumBill"].DataPropertyName = "NumBill";

            // Both entries sum a column: Shkd, with the QUSD and Pda columns also passed in, and
            // _Unite.
            grid.RuptureCalculationColumnsList = new System.Collections.Generic.List
                <DataGridViewColumnForRuptureCalculation>
            {
                new DataGridViewColumnForRuptureCalculation(grid.Columns["Shkd"], RuptureCalculations.Sum, grid.Columns["QUSD"], grid.Columns["Pda"]),
                new DataGridViewColumnForRuptureCalculation(grid.Columns["_Unite"], RuptureCalculations.Sum)
            };

            // Replaces the null that InitializeComponent sets, before SaveColumnLayout is called
            // when the form closes.
            grid.PrefUserName = "histolignes";
            // The handlers are attached only after the columns exist, because both look up columns
            // by name.
            grid.CellFormatting += Grid_CellFormatting;
            grid.CellSuperClick += Grid_CellSuperClick;


            // Raised last, so subscribers see the full set of columns and the rupture list already
            // in place.
            RaiseAfterColumnsCreated(grid);
        }

        private void Form1_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Stores the current column layout, including any reordering the user did, since
            // AllowUserToOrderColumns is on.
            grid.SaveColumnLayout();
        }

        private void Grid_CellSuperClick(object sender, DataGridViewCellEventArgs e)
        {
            // The nested checks require a real cell (header clicks report -1) in the isHV column
            // and a non-DBNull value in all six cells read below; otherwise the click does
            // nothing, so the Convert calls never receive DBNull.
            if (e.RowIndex > -1)
                if (e.ColumnIndex > -1)
                    if (grid.Columns[e.ColumnIndex].Name == "isHV")
                        if (grid.Rows[e.RowIndex].Cells["NumBill"].Value != DBNull.Value)
                            if (grid.Rows[e.RowIndex].Cells["_Date"].Value != DBNull.Value)
                                if (grid.Rows[e.RowIndex].Cells["Existe"].Value != DBNull.Value)
                                    if (grid.Rows[e.RowIndex].Cells["Code"].Value != DBNull.Value)
                                        if (grid.Rows[e.RowIndex].Cells["_Lot"].Value != DBNull.Value)
                                            if (grid.Rows[e.RowIndex].Cells["Gls"].Value != DBNull.Value)
                                            {
                                                // Code has the grid's RuptureChar removed and is
                                                // then right-padded to five characters, for example
                                                // "AB" becomes "AB   ". PadRight never shortens, so
                                                // a longer code passes through whole. NumBill is
                                                // converted to int, _Lot to long, and the final
                                                // argument is null.
                                                Globals.MainInstance.ShowBillingExisting(grid.Rows[e.RowIndex].Cells["_Date"].Value.ToString(), Convert.ToInt32(grid.Rows[e.RowIndex].Cells["NumBill"].Value),
                                                    grid.Rows[e.RowIndex].Cells["Existe"].Value.ToString() , grid.Rows[e.RowIndex].Cells["Code"].Value.ToString().Replace(DataGridViewXPro.RuptureChar, "").PadRight(5),
                                                                                     Convert.ToInt64(grid.Rows[e.RowIndex].Cells["_Lot"].Value),
                                                                                     grid.Rows[e.RowIndex].Cells["Gls"].Value.ToString(),null);
                                            }
        }

        /// <summary>
        /// Sets a per-row number format for two columns. When the controlling hidden cell is
        /// DBNull, the column's default format stays in effect.
        /// </summary>
        private void Grid_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // Shkd takes its decimal count from the row's Pda value, so rows in the same column
            // can show different precision.
            if (grid.Columns[e.ColumnIndex].Name == "Shkd")
                if (grid.Rows[e.RowIndex].Cells["Pda"].Value!=DBNull.Value)
                {
                    int i = Convert.ToInt32(grid.Rows[e.RowIndex].Cells["Pda"].Value);
                    // The row's Pda value is the number of decimals; for example Pda 3 gives
                    // "0.000" and Pda 0 gives "0" with no decimal point.
                    e.CellStyle.Format = "0" + Api.Iif(i > 0, ".", "") + Api.Replicate("0", i);
                }

            // Skde follows the same rule, driven by hvexist; for example hvexist 2 gives "0.00".
            if (grid.Columns[e.ColumnIndex].Name == "Skde")
                if (grid.Rows[e.RowIndex].Cells["hvexist"].Value != DBNull.Value)
                {
                    int i = Convert.ToInt32(grid.Rows[e.RowIndex].Cells["hvexist"].Value);
                    e.CellStyle.Format = "0" + Api.Iif(i > 0, ".", "") + Api.Replicate("0", i);
                }
        }

        /// <summary>
        /// Subscribers are invoked first, then grid.OnStandardColumnsCreated. The method is
        /// virtual, so a derived form can change the order or add steps.
        /// </summary>
        internal virtual void RaiseAfterColumnsCreated(DataGridViewXPro grid)
        {
            AfterColumnsCreated?.Invoke(grid, new EventArgs());
            grid.OnStandardColumnsCreated();
        }

        [Description("After all columns have been created")]
        [Browsable(true)]
        [Category("Mercator")]
        public event AfterColumnsCreatedHandler AfterColumnsCreated;
        public delegate void AfterColumnsCreatedHandler(object sender, EventArgs e);

        /// <summary>
        /// components is the container passed to the grid's constructor; disposing it runs only on
        /// an explicit dispose, not from a finalizer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: a single grid docked to fill the form, with no adding or deleting of
        /// rows, single selection, reorderable columns and wrapping headers. Load and FormClosed
        /// are wired here, so columns are built when the form first loads, not in the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            var headerStyle = new DataGridViewCellStyle();
            var cellStyle = new DataGridViewCellStyle();
            grid = new DataGridViewXPro(components);
            ((ISupportInitialize)grid).BeginInit();
            SuspendLayout();
            grid.AllowUserToAddRows = false;
            grid.AllowUserToDeleteRows = false;
            grid.AllowUserToOrderColumns = true;
            grid.AutoEnterPressedIgnoredColumns = null;
            grid.BackgroundColor = Color.White;
            headerStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            headerStyle.BackColor = SystemColors.Control;
            headerStyle.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            headerStyle.ForeColor = SystemColors.WindowText;
            headerStyle.SelectionBackColor = SystemColors.Highlight;
            headerStyle.SelectionForeColor = SystemColors.HighlightText;
            headerStyle.WrapMode = DataGridViewTriState.True;
            grid.ColumnHeadersDefaultCellStyle = headerStyle;
            grid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            grid.ColumnWhereEnterSimulatesClick = null;
            cellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            cellStyle.BackColor = SystemColors.Window;
            cellStyle.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            cellStyle.ForeColor = SystemColors.ControlText;
            cellStyle.SelectionBackColor = SystemColors.Highlight;
            cellStyle.SelectionForeColor = SystemColors.ControlText;
            cellStyle.WrapMode = DataGridViewTriState.False;
            grid.DefaultCellStyle = cellStyle;
            grid.Dock = DockStyle.Fill;
            grid.GridColor = Color.FromArgb(208, 215, 229);
            grid.Location = new Point(0, 0);
            grid.MultiSelect = false;
            grid.Name = "grid";
            grid.PrefUserName = null;
            grid.Size = new Size(724, 395);
            grid.TabIndex = 0;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(724, 395);
            Controls.Add(grid);
            Name = "HistoLignesForm";
            ShowIcon = false;
            Text = "HistoLignesForm";
            FormClosed += Form1_FormClosed;
            Load += Form1_Load;
            ((ISupportInitialize)grid).EndInit();
            ResumeLayout(false);
        }
    }
}
