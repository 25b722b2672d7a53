/*
 * Shows booking rows from a DataTable in a grid and works in one of two modes chosen by
 * from_ecriture. In picker mode it shows OK and Cancel, selects whole rows, and copies the chosen
 * row into the result fields through HistEtatList_DoubleClick. The caller then reads those fields
 * after the dialog closes. In browse mode it adds an explorer button column and per-group sums,
 * and opens the clicked booking. RefreshContent reruns the stored query and parameters to reload
 * the grid in place.
 */
using MercatorApi;
using RennoRio.GridPro;
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using System.Collections.Generic;
using Dialogs2;


namespace RennoRio.Forms.Hist
{
    public class HistSearchBooking : _BaseClasses.BaseForm, IUniqueGridContent, INextPrevProvider, IRefreshContent
    {


        #region Declaration
        //Composant de la fenetre
        public DevComponents.DotNetBar.ButtonX ButtonCancel;
        public DevComponents.DotNetBar.ButtonX ButtonOk;

        /// <summary>
        /// Owns the designer-created components, including the grid, and is disposed in Dispose.
        /// </summary>
        private IContainer components;

        private DataGridViewXPro DataGridResultat;
        private System.Windows.Forms.Panel panelButton;

        internal bool hasConfirmedSelection;

        /// <summary>
        /// Set once per form from Api.GetGuid; UniqueId exposes it, and the explorer click passes
        /// it along with each booking it opens.
        /// </summary>
        private string _uniqueId = "";

        /// <summary>
        /// The query and its parameters are kept only so RefreshContent can rerun them later.
        /// </summary>
        string _reqSql = "";
        private List<MercatorApi.MercatorSqlParam> _sqlParams;


        #endregion

    #region Result field
    /// <summary>
    /// Result fields are written only by HistEtatList_DoubleClick, and only when exactly one row is
    /// selected; otherwise they keep their earlier values.
    /// </summary>
    internal int selectedId = 0;

    internal string selectionSummary = "";

    internal string selectedCode = "";

    internal string selectedReference = "";

    internal string selectedLabel = "";

    internal double selectedAmount = 0;

    internal long selectedNumber = 0;

    internal decimal selectedTotal = 0;

    #endregion
        /// <summary>
        /// Chains to the main constructor with an empty parameter list, so RefreshContent can still
        /// pass a non-null list to Api.Zselect.
        /// </summary>
        public HistSearchBooking(DataTable dt, string reqSql, bool from_ecriture) : this(dt, reqSql, from_ecriture, new  List<MercatorApi.MercatorSqlParam> ())
        {
        }
        public HistSearchBooking(DataTable dt, string reqSql, bool from_ecriture, List<MercatorApi.MercatorSqlParam>  lp) : base("HistSearchBooking")
        {
            _uniqueId = MercatorApi.Api.GetGuid();

            _reqSql = reqSql;
            _sqlParams = lp;

            InitializeComponent();




            // Touch support is registered only at run time, not in the designer.
            if ( !Globals.DesignMode )
                TouchControls.Add(panelButton);


            // The OK/Cancel panel appears only in picker mode; browse mode uses the explorer
            // button instead.
            panelButton.Visible = from_ecriture;

            this.Text = _Divers.Iif_langue(Globals.Langue, "Selection de l'écriture", "Select the booking", "Seleccionar el asiento");

            panelButton.BackColor = Globals.FormBackColorValue;
            ButtonCancel.Text = MercatorApi.Api.Iif_langue(Globals.Langue, 1); //cancel

            // With auto-generation off, only the columns added below appear, so every field a
            // handler reads by name must be added here, even if hidden.
            DataGridResultat.AutoGenerateColumns = false;

            //Definition des parametres du datagrid

            DataGridResultat.AllowRupture = !from_ecriture;

            DataGridResultat.DataSource = dt;

            // The column name and DataPropertyName are both zjou__, so handlers can read the cell
            // by that name.
            DataGridResultat.Columns.Add(new RupturableDataGridViewTextBoxColumn("zjou__", _Divers.Iif_langue(Globals.Langue, StringPool.GetString(847130), StringPool.GetString(694330), StringPool.GetString(694330))));
            DataGridResultat.Columns["zjou__"].Width = 64;
            DataGridResultat.Columns["zjou__"].DataPropertyName = "zjou__";

            DataGridResultat.Columns.Add("znumero", _Divers.Iif_langue(Globals.Langue, StringPool.GetString(847154), StringPool.GetString(847154), StringPool.GetString(847163)));
            DataGridResultat.Columns["znumero"].Width = 75;
            DataGridResultat.Columns["znumero"].DataPropertyName = "znumero";
            DataGridResultat.Columns["znumero"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;

            //bouton explorer
            if ( !from_ecriture )
            {
                // The explorer column exists only in browse mode. Pressing Enter on it acts as a
                // click, which raises CellSuperClick.
                var cmdExplorerCol = new DataGridViewHidableButtonXColumn ();

                cmdExplorerCol.Name = "cmdExplorerCol";
                cmdExplorerCol.Image = Resources2._catch;

                DataGridResultat.Columns.Add(cmdExplorerCol);
                DataGridResultat.Columns["cmdExplorerCol"].Width = 34;
                DataGridResultat.Columns["cmdExplorerCol"].HeaderText = "";
                DataGridResultat.ColumnWhereEnterSimulatesClick = cmdExplorerCol;
            }

            DataGridResultat.Columns.Add(new RupturableDataGridViewTextBoxColumn(StringPool.GetString(27826), _Divers.Iif_langue(Globals.Langue, StringPool.GetString(318576), StringPool.GetString(318591), StringPool.GetString(318608))));
            DataGridResultat.Columns[StringPool.GetString(27826)].Width = 85;
            DataGridResultat.Columns[StringPool.GetString(27826)].DataPropertyName = StringPool.GetString(27826);

            DataGridResultat.Columns.Add(new RupturableDataGridViewTextBoxColumn(StringPool.GetString(71970), _Divers.Iif_langue(Globals.Langue, StringPool.GetString(353372), StringPool.GetString(670392), StringPool.GetString(353387))));
            DataGridResultat.Columns[StringPool.GetString(71970)].Width = 165;
            DataGridResultat.Columns[StringPool.GetString(71970)].DataPropertyName = StringPool.GetString(71970);

            DataGridResultat.Columns.Add(StringPool.GetString(33195), _Divers.Iif_langue(Globals.Langue, StringPool.GetString(235054), StringPool.GetString(707964), StringPool.GetString(235054)));
            DataGridResultat.Columns[StringPool.GetString(33195)].Width = 68;
            DataGridResultat.Columns[StringPool.GetString(33195)].DataPropertyName = StringPool.GetString(33195);
            DataGridResultat.Columns[StringPool.GetString(33195)].DefaultCellStyle.Format = Api.Iif(Globals.DateMdyFlag, StringPool.GetString(446004), StringPool.GetString(445983));

            DataGridResultat.Columns.Add(new RupturableDataGridViewTextBoxColumn(StringPool.GetString(589662), _Divers.Iif_langue(Globals.Langue, StringPool.GetString(707975), StringPool.GetString(707990), StringPool.GetString(708011))));
            DataGridResultat.Columns[StringPool.GetString(589662)].Width = 165;
            // This column's name and its DataPropertyName come from two different pool strings, so
            // it is named one way and bound to another field.
            DataGridResultat.Columns[StringPool.GetString(589662)].DataPropertyName = StringPool.GetString(30386);

            DataGridResultat.Columns.Add("zif1", Api.Iif_langue(Globals.Langue, 44));
            DataGridResultat.Columns["zif1"].Width = 73;
            DataGridResultat.Columns["zif1"].DataPropertyName = "zif1";
            DataGridResultat.Columns["zif1"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;

            DataGridResultat.Columns.Add("zif2", Api.Iif_langue(Globals.Langue, 45));
            DataGridResultat.Columns["zif2"].Width = 73;
            DataGridResultat.Columns["zif2"].DataPropertyName = "zif2";
            DataGridResultat.Columns["zif2"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;

            // This column has an empty header. The browse-mode sums below also pass it as one of
            // their arguments.
            DataGridResultat.Columns.Add(StringPool.GetString(360879), "");
            DataGridResultat.Columns[StringPool.GetString(360879)].Width = 32;
            DataGridResultat.Columns[StringPool.GetString(360879)].DataPropertyName = StringPool.GetString(360879);

            //Colonne cachés d'info
            DataGridResultat.Columns.Add("zjol", "");
            // The hidden columns from here down hold data the handlers need but the user does not
            // see. zjol is read by CellFormatting and the sums, cle1, zcpt and zlib by the
            // explorer click, and the pooled ones by HistEtatList_DoubleClick.
            DataGridResultat.Columns["zjol"].DataPropertyName = "zjol";
            DataGridResultat.Columns["zjol"].Visible = false;

            DataGridResultat.Columns.Add("cle1", "");
            DataGridResultat.Columns["cle1"].DataPropertyName = "cle1";
            DataGridResultat.Columns["cle1"].Visible = false;

            DataGridResultat.Columns.Add("zlib", "");
            DataGridResultat.Columns["zlib"].DataPropertyName = "zlib";
            DataGridResultat.Columns["zlib"].Visible = false;

            DataGridResultat.Columns.Add(StringPool.GetString(30352), "");
            DataGridResultat.Columns[StringPool.GetString(30352)].DataPropertyName = StringPool.GetString(30352);
            DataGridResultat.Columns[StringPool.GetString(30352)].Visible = false;

            DataGridResultat.Columns.Add(StringPool.GetString(60286), "");
            DataGridResultat.Columns[StringPool.GetString(60286)].DataPropertyName = StringPool.GetString(60286);
            DataGridResultat.Columns[StringPool.GetString(60286)].Visible = false;

            DataGridResultat.Columns.Add(StringPool.GetString(29513), "");
            DataGridResultat.Columns[StringPool.GetString(29513)].DataPropertyName = StringPool.GetString(29513);
            DataGridResultat.Columns[StringPool.GetString(29513)].Visible = false;

            DataGridResultat.Columns.Add("zcpt", "");
            DataGridResultat.Columns["zcpt"].DataPropertyName = "zcpt";
            DataGridResultat.Columns["zcpt"].Visible = false;

            if ( !from_ecriture )
            {
                // Browse mode only: zif1 and zif2 are summed per group, with the empty-header
                // column and zjol passed as the extra arguments.
                DataGridResultat.RuptureCalculationColumnsList = new List<DataGridViewColumnForRuptureCalculation>();
                DataGridResultat.RuptureCalculationColumnsList.Add(new DataGridViewColumnForRuptureCalculation(DataGridResultat.Columns["zif1"], RuptureCalculations.Sum, DataGridResultat.Columns[StringPool.GetString(360879)], DataGridResultat.Columns["zjol"]));
                DataGridResultat.RuptureCalculationColumnsList.Add(new DataGridViewColumnForRuptureCalculation(DataGridResultat.Columns["zif2"], RuptureCalculations.Sum, DataGridResultat.Columns[StringPool.GetString(360879)], DataGridResultat.Columns["zjol"]));

            }
            else
            {
                // HistEtatList_DoubleClick reads SelectedRows, so picker mode needs whole-row
                // selection. MultiSelect is false, so at most one row can be selected.
                DataGridResultat.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
                DataGridResultat.DoubleClick += dataGridResultatDoubleClick;
                AcceptButton = ButtonOk;
                CancelButton = ButtonCancel;
                // KeyPreview lets the form's KeyDown see Enter before the grid handles it.
                KeyPreview = true;
                KeyDown += HistSearchBooking_KeyDown;
            }

            //Evenement
            if ( !from_ecriture )
                DataGridResultat.CellSuperClick += DataGridResultat_CellSuperClick;

            DataGridResultat.CellFormatting += DataGridResultat_CellFormatting;
            DataGridResultat.DataError += DataGridResultat_DataError;

            // Called after every column has been added, so the grid sees the full column set.
            DataGridResultat.OnStandardColumnsCreated();
        }

        public string UniqueId
        {
            get
            {
                return _uniqueId;
            }
        }

        /// <summary>
        /// An attached handler stops the grid from showing its default error dialog. Since this one
        /// is empty, data errors are simply ignored.
        /// </summary>
        void DataGridResultat_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
        }

        /// <summary>
        /// Sets the display format of the zif1 and zif2 cells from that row's zjol value, which
        /// gives the number of decimal places. For example, x = 2 gives "#" + "." + two zeros, and
        /// x = 0 gives "#" with no dot. Rows where zjol is DBNull keep the column's default format.
        /// </summary>
        private void DataGridResultat_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if ( DataGridResultat.Columns[e.ColumnIndex].Name == "zif1" || DataGridResultat.Columns[e.ColumnIndex].Name == "zif2" )
            {
                if ( DataGridResultat.Rows[e.RowIndex].Cells["zjol"].Value != DBNull.Value )
                {
                    int x = Convert.ToInt32(DataGridResultat.Rows[e.RowIndex].Cells["zjol"].Value);
                    e.CellStyle.Format = "#" + Api.Iif(x > 0, ".", "") + Api.Replicate("0", x);
                }
            }
        }

        /// <summary>
        /// A row or column index of -1 means a header was clicked, so both indexes are checked
        /// before any cell is read.
        /// </summary>
        void DataGridResultat_CellSuperClick(object sender, DataGridViewCellEventArgs e)
        {
            if ( e.RowIndex >= 0 )
            {

                if ( e.ColumnIndex >= 0 )
                {


                    //Bouton Explorer
                    if ( DataGridResultat.Columns[e.ColumnIndex].Name == "cmdExplorerCol" )
                    {
                        // Rows without a cle1 value open nothing.
                        if ( DataGridResultat.Rows[e.RowIndex].Cells["cle1"].Value != DBNull.Value )



                            if (_Divers.IsModuleSelnora("BOOKINGFORM") )
                            {

                                // Opens the booking inside the application when the module check
                                // passes; otherwise a command string goes through
                                // DoCmdWithOpenVfpForm. Either way, zjou__ has RuptureChar removed
                                // and is padded to five characters, so "AB" is sent as "AB   ".
                                Globals.MainInstance.ShowBookingExisting(
                                    Convert.ToInt32(DataGridResultat.Rows[e.RowIndex].Cells["zcpt"].Value),
                                    Convert.ToInt32(DataGridResultat.Rows[e.RowIndex].Cells["cle1"].Value),
                                    DataGridResultat.Rows[e.RowIndex].Cells["zjou__"].Value.ToString().Replace(DataGridViewXPro.RuptureChar, "").PadRight(5),
                                    Convert.ToInt64(DataGridResultat.Rows[e.RowIndex].Cells["znumero"].Value),
                                    DataGridResultat.Rows[e.RowIndex].Cells["zlib"].Value.ToString(),
                                    _uniqueId
                                    );
                            }
                            else
                            {
                                // The template comes from the string pool and is filled with cle1,
                                // the cleaned zjou__, znumero, zlib and the form's unique id, in
                                // that order.
                                string cmd = string.Format(StringPool.GetString(1621405), DataGridResultat.Rows[e.RowIndex].Cells["cle1"].Value, DataGridResultat.Rows[e.RowIndex].Cells["zjou__"].Value.ToString().Replace(DataGridViewXPro.RuptureChar, "").PadRight(5), DataGridResultat.Rows[e.RowIndex].Cells["znumero"].Value, DataGridResultat.Rows[e.RowIndex].Cells["zlib"].Value, _uniqueId
                                );

                                _Divers.DoCmdWithOpenVfpForm(cmd);
                            }

                    }
                }
            }
        }



        /// <summary>
        /// Fills the result fields first, then closes with OK only if selectionSummary is
        /// non-empty. Because selectionSummary is never cleared, a value left from an earlier fill
        /// also allows the close.
        /// </summary>
        private void dataGridResultatDoubleClick(object sender, EventArgs e)
        {
             HistEtatList_DoubleClick(null, null);
            if ( this.selectionSummary != "" )
            {
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }

        /// <summary>
        /// Enter fills the result fields from the current row and then closes with OK, without
        /// checking selectionSummary.
        /// </summary>
        private void HistSearchBooking_KeyDown(object sender, KeyEventArgs e)
        {
            if ( e.KeyCode == Keys.Enter )
            {
                HistEtatList_DoubleClick(null, null);
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }
        /// <summary>
        /// Shared by double-click, Enter and the OK button's Click, which is wired in
        /// InitializeComponent. The OK button's DialogResult closes the form after this handler
        /// runs. It acts only when exactly one row is selected.
        /// </summary>
        private void HistEtatList_DoubleClick(object sender, EventArgs e)
        {
            if ( DataGridResultat.SelectedRows != null )
            {
                if ( DataGridResultat.SelectedRows.Count == 1 )
                {

                    // Joins pooled text pieces with seven cell values. Commas in the two amount
                    // cells become dots, so 12,5 appears as 12.5 whatever the culture.
                    selectionSummary = StringPool.GetString(1621498) + DataGridResultat.SelectedRows[0].Cells[StringPool.GetString(30352)].Value.ToString() + StringPool.GetString(1621521) + DataGridResultat.SelectedRows[0].Cells[StringPool.GetString(27826)].Value.ToString() + StringPool.GetString(1621562) + DataGridResultat.SelectedRows[0].Cells[StringPool.GetString(60286)].Value.ToString().Replace(",", ".") + StringPool.GetString(1621597) + DataGridResultat.SelectedRows[0].Cells["zjou__"].Value.ToString() + StringPool.GetString(1621634) + DataGridResultat.SelectedRows[0].Cells["znumero"].Value.ToString() + StringPool.GetString(1621669) + DataGridResultat.SelectedRows[0].Cells["zlib"].Value.ToString() + StringPool.GetString(1621700) + DataGridResultat.SelectedRows[0].Cells[StringPool.GetString(29513)].Value.ToString().Replace(",", ".") + StringPool.GetString(1621741);

                    // These conversions need non-null cells. Convert throws on DBNull, and so does
                    // ToString, on a null Value.
                    selectedId = System.Convert.ToInt32(DataGridResultat.SelectedRows[0].Cells[StringPool.GetString(30352)].Value);
                    selectedCode = DataGridResultat.SelectedRows[0].Cells[StringPool.GetString(27826)].Value.ToString();
                    selectedAmount = System.Convert.ToDouble(DataGridResultat.SelectedRows[0].Cells[StringPool.GetString(60286)].Value);
                    selectedReference = DataGridResultat.SelectedRows[0].Cells["zjou__"].Value.ToString();
                    selectedNumber = System.Convert.ToInt64(DataGridResultat.SelectedRows[0].Cells["znumero"].Value);
                    selectedLabel = DataGridResultat.SelectedRows[0].Cells["zlib"].Value.ToString();
                    selectedTotal = System.Convert.ToDecimal(DataGridResultat.SelectedRows[0].Cells[StringPool.GetString(29513)].Value);
                }


            }
        }

        /// <summary>
        /// Forwards next/previous navigation to the grid, which uses the given column names.
        /// </summary>
        public string NextPrev(NextPrevDir dir, string[] columnNames)
        {
            return DataGridResultat.NextPrev(dir, columnNames);
        }

        /// <summary>
        /// Reruns the saved query with the saved parameters. If Api.Zselect returns null, the grid
        /// is left unchanged.
        /// </summary>
        public void RefreshContent()
        {



            var ds = Api.Zselect(Globals.RepDataValue, _reqSql, _sqlParams);
            if ( ds != null )
            {

                // The first table is passed to Api.TrimEndDataTable and then to
                // UpdateContentWithouChangingDataSource, so the columns built in the constructor
                // stay in place.
                Api.TrimEndDataTable(ds.Tables[0]);
                DataGridResultat.UpdateContentWithouChangingDataSource(ds.Tables[0]);
            }
        }



        #region Windows Form Designer generated code

        /// <summary>
        /// Disposes the designer container when disposing is true; base.Dispose runs in both cases.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if ( disposing )
            {
                if ( components != null )
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The grid settings here (AllowRupture true, MultiSelect false, ReadOnly) run first, and
        /// the constructor then sets AllowRupture again from from_ecriture. ButtonOk's Click is
        /// wired to HistEtatList_DoubleClick here.
        /// </summary>
        void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            this.DataGridResultat = new RennoRio.GridPro.DataGridViewXPro(this.components);
            this.panelButton = new System.Windows.Forms.Panel();
            this.ButtonCancel = new DevComponents.DotNetBar.ButtonX();
            this.ButtonOk = new DevComponents.DotNetBar.ButtonX();
            ((System.ComponentModel.ISupportInitialize)(this.DataGridResultat)).BeginInit();
            this.panelButton.SuspendLayout();
            this.SuspendLayout();
            // 
            // DataGridResultat
            // 
            this.DataGridResultat.AllowFilter = true;
            this.DataGridResultat.AllowRupture = true;
            this.DataGridResultat.AllowUserToAddRows = false;
            this.DataGridResultat.AllowUserToDeleteRows = false;
            this.DataGridResultat.AllowUserToOrderColumns = true;
            this.DataGridResultat.BackgroundColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.DataGridResultat.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.DataGridResultat.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.DataGridResultat.DefaultCellStyle = dataGridViewCellStyle2;
            this.DataGridResultat.Dock = System.Windows.Forms.DockStyle.Fill;
            this.DataGridResultat.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(215)))), ((int)(((byte)(229)))));
            this.DataGridResultat.Location = new System.Drawing.Point(0, 0);
            this.DataGridResultat.MultiSelect = false;
            this.DataGridResultat.Name = "DataGridResultat";
            this.DataGridResultat.NoColumnsClear = false;
            this.DataGridResultat.PrefUserName = null;
            this.DataGridResultat.ReadOnly = true;
            this.DataGridResultat.Size = new System.Drawing.Size(747, 450);
            this.DataGridResultat.TabIndex = 2;
            // 
            // panelButton
            // 
            this.panelButton.Controls.Add(this.ButtonCancel);
            this.panelButton.Controls.Add(this.ButtonOk);
            this.panelButton.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelButton.Location = new System.Drawing.Point(0, 450);
            this.panelButton.Name = "panelButton";
            this.panelButton.Size = new System.Drawing.Size(747, 43);
            this.panelButton.TabIndex = 3;
            // 
            // ButtonCancel
            // 
            this.ButtonCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.ButtonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)));
            this.ButtonCancel.ColorTable = DevComponents.DotNetBar.eButtonColor.Orange;
            this.ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.ButtonCancel.Location = new System.Drawing.Point(376, 9);
            this.ButtonCancel.Name = "ButtonCancel";
            this.ButtonCancel.Size = new System.Drawing.Size(77, 24);
            this.ButtonCancel.TabIndex = 29;
            this.ButtonCancel.Text = "&Annuler";
            // 
            // ButtonOk
            // 
            this.ButtonOk.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.ButtonOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)));
            this.ButtonOk.ColorTable = DevComponents.DotNetBar.eButtonColor.Orange;
            this.ButtonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.ButtonOk.Location = new System.Drawing.Point(293, 9);
            this.ButtonOk.Name = "ButtonOk";
            this.ButtonOk.Size = new System.Drawing.Size(77, 24);
            this.ButtonOk.TabIndex = 28;
            this.ButtonOk.Text = "&Ok";
            this.ButtonOk.Click += new System.EventHandler(this.HistEtatList_DoubleClick);
            // 
            // HistSearchBooking
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(747, 493);
            this.Controls.Add(this.DataGridResultat);
            this.Controls.Add(this.panelButton);
            this.Name = "HistSearchBooking";
            this.ShowIcon = false;
            this.Text = "HistSearchBooking";
            ((System.ComponentModel.ISupportInitialize)(this.DataGridResultat)).EndInit();
            this.panelButton.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }}
