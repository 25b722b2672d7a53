/*
 * A panel control that queries the current record's documents and lists them in a grid. A left
 * panel holds four type check boxes, a depot combo and a date range. The button builds a SQL query
 * from those filters and the host form's DOSSIER, rebuilds the grid columns and shows the grid. A
 * button column in the grid starts a billing screen for the clicked row. The date range is kept in
 * static fields, so every instance in the process starts from the last range chosen.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using MercatorApi;
using MercatorController;
using RennoRio;
using RennoRio.MovableControls;
using RennoRio.Interfaces;
using RennoRio.GridPro;
using RennoRio.MovableControls.Interfaces;
using RennoRio.ICustomizers;
using RennoRio._BaseClasses;
using CheckBoxX = DevComponents.DotNetBar.Controls.CheckBoxX;
using DevComponents.DotNetBar.Controls;
using DevComponents.DotNetBar;
using RennoRio.MovableControls.Tools;
using Dialogs2;

namespace RennoRio.Forms.Sig.SigObjects
{
    [System.ComponentModel.ToolboxItem(false)]
    public class PrestInterro : System.Windows.Forms.UserControl, IMovableControl, INextPrevProvider, IControlWithGridPrefUserSave
	{
		#region MovableControl

        /// <summary>
        /// Last start date picked in any instance. DateTime.MinValue means none has been picked
        /// yet, so the constructor keeps its own default.
        /// </summary>
        private static DateTime dtMinFrom = DateTime.MinValue;
        /// <summary>
        /// Same as dtMinFrom, for the end date.
        /// </summary>
        private static DateTime dtMinTo = DateTime.MinValue;


		/// <summary>
		/// Host form. Button1_Click casts it to SigForm and reads its DataSourceRow.
		/// </summary>
		private IFormForMovableControls oForm;
		public IFormForMovableControls Form
		{
			get { return this.oForm; }
			// Set only once. Later assignments are ignored while a form is held.
			set { if (this.oForm == null) this.oForm = value; }
		}

		private bool bIsUserModeObject;
		public bool UserMode
		{
			get { return this.bIsUserModeObject; }
			set { this.bIsUserModeObject = value; }
		}

        /// <summary>
        /// Internal, so code in the same assembly can set it without the property.
        /// </summary>
        internal bool afterDone;
		public bool AfterDone
		{
			get { return this.afterDone; }
			set { this.afterDone = value; }
		}

		private List<MovableExpression> lExpressionsList;
		public List<MovableExpression> ExpressionsToRefresh
		{
			get { return this.lExpressionsList; }
			set { this.lExpressionsList = value; }
		}

		#endregion MovableControl

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel panel1;
        internal MercatorDateTimeInput endDateInput;
        internal MercatorDateTimeInput startDateInput;
        private DevComponents.DotNetBar.ButtonX buttonx1;
        private DevComponents.DotNetBar.Controls.ComboBoxEx comboDepot;
        private DataGridViewXPro grid;
        /// <summary>
        /// Fixed at four slots, filled by the constructor. Button1_Click turns each checked slot
        /// into a document type FA1 to FA4, using the box's Tag.
        /// </summary>
        private DevComponents.DotNetBar.Controls.CheckBoxX[] checkBox = new DevComponents.DotNetBar.Controls.CheckBoxX[4];

        public CheckBoxX[] CheckBoxes
        {
            get { return this.checkBox; }
        }

        public DataGridViewXPro Grid
        {
            get { return this.grid; }
        }

        public ComboBoxEx ComboDepot
        {
            get { return this.comboDepot; }
        }

        public MercatorDateTimeInput DateTimeInput1
        {
            get { return this.startDateInput; }
        }

        public MercatorDateTimeInput DateTimeInpu2
        {
            get { return this.endDateInput; }
        }

        
        /// <summary>
        /// Builds the check boxes and depot list, sets the date defaults, and adds the panel's
        /// context menu. Everything the query needs must exist before button1_Click runs.
        /// </summary>
        public PrestInterro()
        {
            InitializeComponent();
            panel1.BackColor = Globals.FormBackColorValue;

            // Four boxes, stacked 20 px apart from y = 6, so at 6, 26, 46 and 66. Tags are 1 to 4.
            for (int i = 0; i <= 3; i++)
            {
                this.checkBox[i] = new DevComponents.DotNetBar.Controls.CheckBoxX();
                this.checkBox[i].BackgroundStyle.Class = "";
                this.checkBox[i].Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
                this.checkBox[i].BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
                checkBox[i].Name = "checkBox" + i;
                checkBox[i].Text = xFunctions.xLibTypeDoc("FA", i + 1, Globals.Langue);
                // A box starts checked only when the INTERRO_COCHEE parameter exists and equals
                // "T".
                checkBox[i].Checked = Globals.ParamsMap.ContainsKey("INTERRO_COCHEE") && Globals.ParamsMap["INTERRO_COCHEE"] == "T";
                // The CurrentUser value is passed through Convert.ToBoolean, so a missing or
                // non-boolean value throws here.
                checkBox[i].Enabled = Convert.ToBoolean(Globals.CurrentUser["MODÉRATEUR"]);
                checkBox[i].Location = new Point(3, i * 20 + 6);
                checkBox[i].Size = new Size(110, 20);
                checkBox[i].TabIndex = i;
                checkBox[i].Tag = i + 1;
                this.panel1.Controls.Add(checkBox[i]);
            }

			// The dossier filter is added only when the user's DOSSIER value is not empty.
			string select = "Z1 " + (Globals.CurrentUser["DOSSIER"].ToString() != "" ? "WHERE " + Globals.CurrentUser["DOSSIER"].ToString() + " = maindos.dossier" : "") + " ORDER BY [DEPOT]";
			DataSet ds = Api.Zselect(MovableStatic.dbConn, select);
			if (ds != null)
			{
				if (ds.Tables.Count == 1)
				{
					Api.TrimEndDataTable(ds.Tables[0]);
					// Adds a row with an empty DEPOT for all depots and selects it. Button1_Click
					// adds no depot filter when the selected value is "".
					DataRow dr = ds.Tables[0].NewRow();
					dr["DEPOT"] = "";
					dr["SIGLE"] = _Divers.Iif_langue(Globals.Langue, "ALL DEPOTS", "ALL DEPOTS", "TOUS DEPOTS");
					ds.Tables[0].Rows.Add(dr);
					this.comboDepot.DataSource = ds.Tables[0];
					this.comboDepot.DisplayMember = "SIGLE";
					this.comboDepot.ValueMember = "DEPOT";
					this.comboDepot.SelectedValue = "";
					// Two rows means one real depot plus the added row. The combo is then hidden,
					// and both date inputs move down 28 px into its place.
					if (ds.Tables[0].Rows.Count == 2)
					{
						this.comboDepot.Visible = false;
						this.startDateInput.Top += 28;
						this.endDateInput.Top += 28;
					}
				}
			}

            if (Globals.DateMDY)
            {
                startDateInput.CustomFormat = "d";
                endDateInput.CustomFormat = "d";
            }
            // Start default is 1900-01-01, unless FROM_DATE holds text. If that text does not
            // parse, TryParse leaves DateTime.MinValue in dMinFrom.
            DateTime dMinFrom = new DateTime(1900,1,1);
            
            if (Globals.ParamsMap.ContainsKey("FROM_DATE"))
            {
                if (Globals.ParamsMap["FROM_DATE"] != "")
                {
                    DateTime.TryParse(Globals.ParamsMap["FROM_DATE"], out dMinFrom);
                }
            }
            startDateInput.Value = dMinFrom;
            endDateInput.Value = new DateTime(2999,12,31);
            // A date remembered from an earlier instance overrides the defaults above.
            if (dtMinFrom != DateTime.MinValue)
            {
                startDateInput.Value = dtMinFrom;
            }
            if (dtMinTo != DateTime.MinValue)
            {
                endDateInput.Value = dtMinTo;
            }
            // The handlers are attached after the defaults are set, so the statics store only
            // later changes made by the user or GetDates.
            startDateInput.ValueChanged += delegate
            {
                dtMinFrom = startDateInput.Value;
            };
            endDateInput.ValueChanged += delegate
            {
                dtMinTo = endDateInput.Value;
            };
            this.buttonx1.Text = _Divers.Iif_langue(Globals.Langue, "reverse choices", "invert selections", "Inverser les sélections");
		
			this.panel1.ContextMenu = new ContextMenu();
			// The first item checks all four boxes. The second unchecks all of them.
			this.panel1.ContextMenu.MenuItems.Add(new OwnerDrawMenuItem(_Divers.Iif_langue(Globals.Langue, "Check types", "check invoices", "Incrémenter type factures"), delegate
			{
				maj(true);
			}));
			int kk = this.panel1.ContextMenu.MenuItems.Add(new OwnerDrawMenuItem(_Divers.Iif_langue(Globals.Langue, "Check all", "debit notes", "Incrémenter type débit"), delegate
			{
				maj(false);
			}));
                this.panel1.ContextMenu.MenuItems.Add(new OwnerDrawMenuItem("-"));
			// Opens the date dialog through GetDates to replace both bounds.
			this.panel1.ContextMenu.MenuItems.Add(new OwnerDrawMenuItem(_Divers.Iif_langue(Globals.Langue, "Bkp all", "Bkp all existing documents", "Incrémenter tous les existants"), delegate
			{
				GetDates();
			}));
            // When hosted in VFP, the panel's back color is set again from a one-shot timer.
            if (Globals.HostedInVfpFlag)
            {
                new TimerOneShot(delegate
                {
                    this.panel1.BackColor = Globals.FormBackColorValue;
                });
            }
		}

        /// <summary>
        /// Returns false when ApplicationKind holds its default value. Otherwise it returns the
        /// user's USER_RIGHT value, converted with Convert.ToBoolean.
        /// </summary>
        internal static bool IsCurrentUserAllowed()
        {
            if (Globals.ApplicationKind != default(MercatorAppl))
            {
                return Convert.ToBoolean(Globals.CurrentUser["USER_RIGHT"]);
            }
            return false;
        }

        /// <summary>
        /// A null result, such as a cancelled dialog, leaves both dates unchanged. Otherwise
        /// dates[0] becomes the start and dates[1] the end, and the ValueChanged handlers store
        /// them.
        /// </summary>
        private void GetDates()
        {
            DateTime[] dates = Dialogs.AskDates(_Divers.Iif_langue(Globals.Langue, "Bkp all", "Bkp all existing documents", "Incrémenter tous les existants"));
            if (dates != null)
            {
                startDateInput.Value = dates[0];
                endDateInput.Value = dates[1];
            }
        }

        /// <summary>
        /// The null check guards slots the constructor has not filled yet.
        /// </summary>
        private void maj(bool check)
        {
            foreach (CheckBoxX cb in this.checkBox)
            {
                if (cb != null)
                {
                    cb.Checked = check;
                }
            }
        }

		[System.ComponentModel.Description("After reading current record value")]
		[System.ComponentModel.Category("Mercator")]
		[System.ComponentModel.Browsable(true)]
		public event AfterReadHandler AfterRead;
		[System.ComponentModel.Description("Before writing current record value")]
		[System.ComponentModel.Category("Mercator")]
		[System.ComponentModel.Browsable(true)]
		public event BeforeWriteHandler BeforeWrite;
		[System.ComponentModel.Category("Mercator")]
		[System.ComponentModel.Browsable(true)]
		[System.ComponentModel.Description("After writing current record value")]
		public event AfterWriteHandler AfterWrite;

		public delegate void AfterReadHandler(object sender, EventArgs e);
		/// <summary>
		/// Hides the grid on each read, so results built for an earlier record are not left on
		/// screen until the query runs again.
		/// </summary>
		public virtual void OnAfterRead(EventArgs e)
		{
            this.Grid.Visible = false;
			if (AfterRead != null)
			{
				AfterRead(this, e);
			}
		}

		public delegate void BeforeWriteHandler(object sender, EventArgs e);
		public virtual void OnBeforeWrite(EventArgs e)
		{
			if (BeforeWrite != null)
			{
				BeforeWrite(this, e);
			}
		}
        public delegate void AfterWriteHandler(object sender, EventArgs e);
		public virtual void OnAfterWrite(EventArgs e)
		{
			if (AfterWrite != null)
			{
				AfterWrite(this, e);
			}
		}


		/// <summary>
		/// Runs the document query and rebuilds the grid. Nothing happens if the record has no
		/// DOSSIER. The grid is hidden if no box is checked or the query returns no table.
		/// </summary>
		private void button1_Click(object sender, EventArgs args)
		{
			SigForm sig = (SigForm)Form;
            if (sig.DataSourceRow["DOSSIER"].ToString().Trim() == "")
            {
                return;
            }

            String typdocs = "";

			// Only boxes that are both visible and checked count. For example, boxes 1 and 3
			// checked give typdocs "FA1','FA3", which becomes IN ('FA1','FA3').
			for (int i = 0; i <= 3; i++)
			{
				if (this.checkBox[i] != null)
				{
					if (this.checkBox[i].Visible)
					{
						if (this.checkBox[i].Checked)
						{
							typdocs = typdocs + Api.Iif(typdocs != "", "','", "") + "FA" + this.checkBox[i].Tag.ToString();
						}
					}
				}
			}
			String typs = null;
			if (typdocs != "")
			{
				// The filter tail adds the currency condition. It adds the depot condition only
				// when a depot is selected, and the dossier condition only when the user's DOSSIER
				// is set. It ends with the type list and the ordering.
				typs = " AND DOCUMENTS.DEVISE =@DEVISE " + Api.Iif(comboDepot.SelectedValue.ToString() != "", "AND MAINDOS.DEPOT = @DEPOT", "") + Api.Iif(Globals.CurrentUser["DOSSIER"].ToString() != "", " AND " + Globals.CurrentUser["DOSSIER"].ToString() + " = MAINDOS.DOSSIER", "") + " AND DOCUMENTS.typdoc IN ('" + typdocs + "') ORDER BY DOCUMENTS.CHRONOLOGIE";
			}

			// The DOC column comes from CHRONOLOGIE when DateMdyFlag is set, and from DATEDOC
			// otherwise. TYP joins DOC_TYP and REFCA. FILE joins DOSSIER and NUMDOS.
			String select = "SELECT DOCUMENTS.ID," + Api.Iif(Globals.DateMdyFlag, "DOCUMENTS.CHRONOLOGIE", "DATEDOC") + " AS DOC, DOCUMENTS.DOC_TYP + ' ' + DOCUMENTS.REFCA AS TYP, MAINDOS.DOSSIER+ ' ' +CAST(MAINDOS.NUMDOS AS CHAR) AS [FILE],DOCUMENTS.HT as B,DOCUMENTS.HT_D AS B_D FROM DOCUMENTS,MAINDOS WHERE DOCUMENTS.DOSSIER = @DOSSIER AND MAINDOS.DOSSIER = DOCUMENTS.DOSSIER AND DATEDOC BETWEEN @FROM AND @TO";
            // With no type selected, the query would return no type filter, so the grid is hidden
            // instead.
            if (typs == null)
            {
                this.Grid.Visible = false;
                return;
            }
            select = select + typs;

			// Parameters are matched by name in the SQL text. DEPOT is always passed, even when
			// the depot condition was left out.
			MercatorSqlParam[] param = new MercatorSqlParam[6];
			param[0] = new MercatorSqlParam("DOSSIER", sig.DataSourceRow["DOSSIER"], System.Data.SqlDbType.Char);
			param[1] = new MercatorSqlParam("FROM", this.startDateInput.Value, System.Data.SqlDbType.DateTime);
			param[2] = new MercatorSqlParam("TO", this.endDateInput.Value, System.Data.SqlDbType.DateTime);
			param[3] = new MercatorSqlParam("LANGUE", Globals.Langue, System.Data.SqlDbType.Char);
			param[4] = new MercatorSqlParam("DEC_DEV_B", Globals.DEC_DEV_B, System.Data.SqlDbType.Int);
			param[5] = new MercatorSqlParam("DEPOT", comboDepot.SelectedValue, System.Data.SqlDbType.Char);
			select = select + ";";
			// A customizer that implements IStringUpdater may rewrite the final SQL before it
			// runs.
			if (sig.Sig.customizer != null)
			{
				if (sig.Sig.customizer is IStringUpdater)
				{
					select = ((IStringUpdater)(sig.Sig.customizer)).StringUpdate(select);
				}
			}
			DataSet ds = Api.Zselect(Globals.RepData, select, param);
            // A null result or an empty DataSet hides the grid and leaves the previous columns in
            // place.
            if (ds == null || ds.Tables.Count == 0)
            {
                this.Grid.Visible = false;
                return;
            }
            Api.TrimEndDataTable(ds.Tables[0]);
            // Off, so only the columns defined below appear, each bound through DataPropertyName.
            this.Grid.AutoGenerateColumns = false; 
			// Read before DataSource is assigned. The handlers below are attached only on the
			// first successful load, so repeated clicks do not stack duplicate handlers.
			bool bFirstTime = this.Grid.DataSource == null;
			this.Grid.DataSource = ds.Tables[0];
			// Columns are cleared and rebuilt on every run, so the layout always matches the list
			// below.
			this.Grid.Columns.Clear();
			int ic = this.Grid.Columns.Add(new RupturableDataGridViewTextBoxColumn("DOC", _Divers.Iif_langue(Globals.Langue, "Doc Date", "Date doc", "Date doc")));
			this.Grid.Columns[ic].Width = 50;
			this.Grid.Columns[ic].DataPropertyName = "DOC";

				int j = this.Grid.Columns.Add("TYP", _Divers.Iif_langue(Globals.Langue, "Document ", "Document ", "Document ", "Document "));
				this.Grid.Columns[j].Width = 75;
				this.Grid.Columns[j].DataPropertyName = "TYP";

				int k = this.Grid.Columns.Add("FILE", _Divers.Iif_langue(Globals.Langue, "File ", "File", "File "));
				this.Grid.Columns[k].Width = 68;
				this.Grid.Columns[k].DataPropertyName = "FILE";

            this.Grid.Columns["FILE"].DefaultCellStyle.Format = Api.Iif(Globals.DateMdyFlag, "d", "dd/MM/yy");
			int jj = this.Grid.Columns.Add(new RupturableDataGridViewTextBoxColumn("B", _Divers.Iif_langue(Globals.Langue, "Original currency", "Ori Currency", "Ori Curr")));
			this.Grid.Columns[jj].Width = 85;
			this.Grid.Columns[jj].DataPropertyName = "B";
            int aa = this.Grid.Columns.Add("B_D", _Divers.Iif_langue(Globals.Langue, "Billing Currency", "Bil Curr", "Billing Currency"));
				this.Grid.Columns[aa].Width = 60;
				this.Grid.Columns[aa].DataPropertyName = "B_D";
                this.Grid.Columns["B_D"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
			this.Grid.Columns["B_D"].DefaultCellStyle.Format = Globals.PictQ;
			this.Grid.Columns.Add("DEBIT", _Divers.Iif_langue(Globals.Langue, "Debit", "Debit", "Débit"));
				this.Grid.Columns["DEBIT"].Width = 80;
				this.Grid.Columns["DEBIT"].DataPropertyName = "DEBIT";
                this.Grid.Columns["DEBIT"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            this.Grid.Columns.Add("CREDIT", _Divers.Iif_langue(Globals.Langue, "Credit", "Credit", "Credit"));
                this.Grid.Columns["CREDIT"].Width = 90;
				this.Grid.Columns["CREDIT"].DataPropertyName = "CREDIT";
				this.Grid.Columns["CREDIT"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
			int kk = this.Grid.Columns.Add(new RupturableDataGridViewTextBoxColumn("RUPL", ""));
			this.Grid.Columns["RUPL"].Width = 32;
			this.Grid.Columns["RUPL"].DataPropertyName = "RUPL";

			DataGridViewHidableButtonXColumn btn = new DataGridViewHidableButtonXColumn();
            btn.Name = "Btn";
            btn.HeaderText = "";
            btn.Image = Resources2._catch;
			btn.Width = 34;
			this.Grid.Columns.Add(btn);

			this.Grid.Columns.Add(new RupturableDataGridViewTextBoxColumn("B_", _Divers.Iif_langue(Globals.Langue, "document B", "document B", "document B")));
				this.Grid.Columns["B_"].Width = 65;
				this.Grid.Columns["B_"].DataPropertyName = "B_";

				// The header comes from the B_<language> parameter, or stays empty when that
				// parameter is missing.
				int fff = this.Grid.Columns.Add(new RupturableDataGridViewTextBoxColumn("B2", Globals.ParamsMap.ContainsKey("B_" + Globals.Langue.ToString()) ? Globals.ParamsMap["B_" + Globals.Langue.ToString()] : ""));

				this.Grid.Columns["B2"].Width = 95;
				this.Grid.Columns["B2"].DataPropertyName = "B2";
				// The hidden columns below carry row data. The CellFormatting and CellSuperClick
				// handlers read them by name.
				int j3 = this.Grid.Columns.Add("DEPOT", "DEPOT");
				this.Grid.Columns["DEPOT"].Visible = false;
					this.Grid.Columns["DEPOT"].DataPropertyName = "DEPOT";
				int jk = this.Grid.Columns.Add("CODE", "CODE");
				this.Grid.Columns["CODE"].Visible = false;
					this.Grid.Columns["CODE"].DataPropertyName = "CODE";
				int kl = this.Grid.Columns.Add("ID_LIG", "ID_LIG");
				this.Grid.Columns["ID_LIG"].Visible = false;
					this.Grid.Columns["ID_LIG"].DataPropertyName = "ID_LIG";
				int lm = this.Grid.Columns.Add("ID_CODE", "ID_CODE");
				this.Grid.Columns["ID_CODE"].Visible = false;
					this.Grid.Columns["ID_CODE"].DataPropertyName = "ID_CODE";
				int ln = this.Grid.Columns.Add("LIGNE", "LIGNE");
				this.Grid.Columns["LIGNE"].Visible = false;
					this.Grid.Columns["LIGNE"].DataPropertyName = "LIGNE";
				int m = this.Grid.Columns.Add("ID", "ID");
				this.Grid.Columns["ID"].Visible = false;
					this.Grid.Columns["ID"].DataPropertyName = "ID";

            // Replaced on each run. CREDIT is summed, with RUPL and ID_LIG also passed, and B_D is
            // summed.
            this.Grid.RuptureCalculationColumnsList = new List<DataGridViewColumnForRuptureCalculation>();
            this.Grid.RuptureCalculationColumnsList.Add(new DataGridViewColumnForRuptureCalculation(this.Grid.Columns["CREDIT"], RuptureCalculations.Sum, this.Grid.Columns["RUPL"], this.Grid.Columns["ID_LIG"]));
            this.Grid.RuptureCalculationColumnsList.Add(new DataGridViewColumnForRuptureCalculation(this.Grid.Columns["B_D"], RuptureCalculations.Sum));

            if (bFirstTime)
            {
                Grid.PrefUserName = "GridInterro";
                // Sets each row's number format from that row's ID_LIG value (for CREDIT) or
                // ID_CODE value (for DEBIT). Rows where that cell is DBNull keep the column's
                // format.
                this.Grid.CellFormatting += delegate(object s, DataGridViewCellFormattingEventArgs e)
                {
                    if (this.Grid.Columns[e.ColumnIndex].Name == "CREDIT")
                    {
                        if (this.Grid.Rows[e.RowIndex].Cells["ID_LIG"].Value != DBNull.Value)
                        {
                            int ID_LIG = Convert.ToInt32(this.Grid.Rows[e.RowIndex].Cells["ID_LIG"].Value);
                            // "#,##" gets a trailing 0 only when the count is positive, then
                            // Api.Replicate of ".0" by the same count.
                            e.CellStyle.Format = "#,##" + Api.Iif(ID_LIG > 0, "0", "") + Api.Replicate(".0", ID_LIG);
                        }
                    }
                    if (this.Grid.Columns[e.ColumnIndex].Name == "DEBIT")
                    {
                        if (this.Grid.Rows[e.RowIndex].Cells["ID_CODE"].Value != DBNull.Value)
                        {
                            int ID_CODE = Convert.ToInt32(this.Grid.Rows[e.RowIndex].Cells["ID_CODE"].Value);
                            e.CellStyle.Format = "#,##" + Api.Iif(ID_CODE > 0, "0", "") + Api.Replicate(".0", ID_CODE);
                        }
                    }
                };
                // Reacts only to clicks on a real cell of the "Btn" column, and only when DEPOT,
                // DOC, TYP and CODE are all non-null.
                this.Grid.CellSuperClick += delegate(object s, DataGridViewCellEventArgs e)
                {
                    if (e.RowIndex > -1)
                    {
                        if (e.ColumnIndex > -1)
                        {
                            if (this.Grid.Columns[e.ColumnIndex].Name == "Btn")
                            {
                                if (this.Grid.Rows[e.RowIndex].Cells["DEPOT"].Value != DBNull.Value)
                                {
                                    if (this.Grid.Rows[e.RowIndex].Cells["DOC"].Value != DBNull.Value)
                                    {
                                        if (this.Grid.Rows[e.RowIndex].Cells["TYP"].Value != DBNull.Value)
                                        {
                                            if (this.Grid.Rows[e.RowIndex].Cells["CODE"].Value != DBNull.Value)
                                            {
                                                // When _Divers.IsModuleSelnora("B") is true, the row
                                                // goes straight to the main window. The VFP command
                                                // below is then skipped.
                                                if (_Divers.IsModuleSelnora("B"))
                                                {
                                                    Main main = Globals.MainInstance;
                                                    string b = this.Grid.Rows[e.RowIndex].Cells["ID"].Value.ToString();
                                                    int id = Convert.ToInt32(this.Grid.Rows[e.RowIndex].Cells["LIGNE"].Value);
                                                    string code = this.Grid.Rows[e.RowIndex].Cells["DEPOT"].Value.ToString();
                                                    // DOC loses the grid's RuptureChar, then is padded
                                                    // to 5 characters. TYP goes through Convert.ToInt64,
                                                    // and LIGNE through Convert.ToInt32, so values that
                                                    // are not numeric throw here.
                                                    string typ = this.Grid.Rows[e.RowIndex].Cells["DOC"].Value.ToString().Replace(DataGridViewXPro.RuptureChar, "").PadRight(5);
                                                    long ligne = Convert.ToInt64(this.Grid.Rows[e.RowIndex].Cells["TYP"].Value);
                                                    string docAchat = this.Grid.Rows[e.RowIndex].Cells["CODE"].Value.ToString();
                                                    // Callback name built as "ModuleSelnora <form
                                                    // name>.<control name>.AfterBillingForm".
                                                    string backCallback = "ModuleSelnora " + oForm.Name + "." + this.Name + ".AfterBillingForm";
                                                    main.ShowBillingExisting(b, id, code, typ, ligne, docAchat, backCallback);
                                                    return;
                                                }
                                                // Otherwise a CaptBillingExistingBL call is
                                                // formatted with DEPOT padded to 10, DOC cleaned and
                                                // padded to 5, then TYP, CODE and the same callback,
                                                // and run through the open VFP form.
                                                string s1 = "COVConnectionEx.axCOVConnection.executeFunction(\"CaptBillingExistingBL [BI,{0},{1}, ,{2},{3},{4}]\")";
                                                string result = string.Format(s1,
                                                    this.Grid.Rows[e.RowIndex].Cells["DEPOT"].Value.ToString().PadRight(10),
                                                    this.Grid.Rows[e.RowIndex].Cells["DOC"].Value.ToString().Replace(DataGridViewXPro.RuptureChar, "").PadRight(5),
                                                    this.Grid.Rows[e.RowIndex].Cells["TYP"].Value,
                                                    this.Grid.Rows[e.RowIndex].Cells["CODE"].Value,
                                                    "ModuleSelnora " + oForm.Name + "." + this.Name + ".AfterBillingForm");

                                                _Divers.DoCmdWithOpenVfpForm(result);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                };
            }
            // Raised after all columns exist, both on the first load and on reloads.
            OnColumnsCreated(this.Grid);
            this.Grid.Visible = true;

		}
		/// <summary>
		/// Moves through the grid using "ID" as the key column. Returns "" when there is no grid.
		/// </summary>
		public string NextPrev(NextPrevDir dir, string[] columnNames)
		{
			if (this.Grid != null)
			{
				return this.Grid.NextPrev(dir, columnNames, "ID");
			}
			else
			{
				return "";
			}
		}
		/// <summary>
		/// Saves the grid's column layout. The grid was given the "GridInterro" preference name on
		/// its first load.
		/// </summary>
		public void DoPrefUserSave()
		{
			if (this.Grid != null)
			{
				this.Grid.SaveColumnLayout();
			}
		}

		public delegate void AfterColumnsCreatedHandler(object sender, System.EventArgs e);
		[System.ComponentModel.Category("Mercator")]
		[System.ComponentModel.Description("After all columns have been created")]
		[System.ComponentModel.Browsable(true)]
		public event AfterColumnsCreatedHandler AfterColumnsCreated;
		/// <summary>
		/// Subscribers receive the grid as sender. The grid's own OnStandardColumnsCreated hook
		/// runs after them.
		/// </summary>
		internal virtual void OnColumnsCreated(DataGridViewXPro grid)
		{
			if (this.AfterColumnsCreated != null)
			{
				this.AfterColumnsCreated(grid, new EventArgs());
			}
            grid.OnStandardColumnsCreated();
		}

        /// <summary>
        /// Disposes the designer container. Child controls are disposed by base.Dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The panel is docked left at 139 px, the grid fills the rest and starts
        /// hidden and read-only with single full-row selection, and the button's Click runs
        /// button1_Click.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.panel1 = new System.Windows.Forms.Panel();
            this.endDateInput = new RennoRio._BaseClasses.MercatorDateTimeInput();
            this.startDateInput = new RennoRio._BaseClasses.MercatorDateTimeInput();
            this.buttonx1 = new DevComponents.DotNetBar.ButtonX();
            this.comboDepot = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.grid = new RennoRio.GridPro.DataGridViewXPro(this.components);
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.endDateInput)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.startDateInput)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.endDateInput);
            this.panel1.Controls.Add(this.startDateInput);
            this.panel1.Controls.Add(this.buttonx1);
            this.panel1.Controls.Add(this.comboDepot);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(139, 375);
            this.panel1.TabIndex = 0;
            // 
            // endDateInput
            // 
            this.endDateInput.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.endDateInput.AutoAdvance = true;
            this.endDateInput.BackgroundStyle.Class = "DateTimeInputBackground";
            this.endDateInput.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.endDateInput.ButtonDropDown.Visible = true;
            this.endDateInput.CustomFormat = "dd/MM/yy";
            this.endDateInput.Format = DevComponents.Editors.eDateTimePickerFormat.Custom;
            this.endDateInput.IsPopupCalendarOpen = false;
            this.endDateInput.Location = new System.Drawing.Point(19, 286);
            this.endDateInput.MonthCalendar.AnnuallyMarkedDates = new System.DateTime[0];
            this.endDateInput.MonthCalendar.BackgroundStyle.BackColor = System.Drawing.SystemColors.Window;
            this.endDateInput.MonthCalendar.BackgroundStyle.Class = "";
            this.endDateInput.MonthCalendar.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.endDateInput.MonthCalendar.CommandsBackgroundStyle.Class = "";
            this.endDateInput.MonthCalendar.CommandsBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.endDateInput.MonthCalendar.DisplayMonth = new System.DateTime(2010, 10, 1, 0, 0, 0, 0);
            this.endDateInput.MonthCalendar.FirstDayOfWeek = System.DayOfWeek.Monday;
            this.endDateInput.MonthCalendar.MarkedDates = new System.DateTime[0];
            this.endDateInput.MonthCalendar.MonthlyMarkedDates = new System.DateTime[0];
            this.endDateInput.MonthCalendar.NavigationBackgroundStyle.Class = "";
            this.endDateInput.MonthCalendar.NavigationBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.endDateInput.MonthCalendar.WeeklyMarkedDays = new System.DayOfWeek[0];
            this.endDateInput.Name = "endDateInput";
            this.endDateInput.Size = new System.Drawing.Size(101, 20);
            this.endDateInput.TabIndex = 18;
            // 
            // startDateInput
            // 
            this.startDateInput.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.startDateInput.AutoAdvance = true;
            this.startDateInput.BackgroundStyle.Class = "DateTimeInputBackground";
            this.startDateInput.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.startDateInput.ButtonDropDown.Visible = true;
            this.startDateInput.CustomFormat = "dd/MM/yy";
            this.startDateInput.Format = DevComponents.Editors.eDateTimePickerFormat.Custom;
            this.startDateInput.IsPopupCalendarOpen = false;
            this.startDateInput.Location = new System.Drawing.Point(19, 260);
            this.startDateInput.MonthCalendar.AnnuallyMarkedDates = new System.DateTime[0];
            this.startDateInput.MonthCalendar.BackgroundStyle.BackColor = System.Drawing.SystemColors.Window;
            this.startDateInput.MonthCalendar.BackgroundStyle.Class = "";
            this.startDateInput.MonthCalendar.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.startDateInput.MonthCalendar.CommandsBackgroundStyle.Class = "";
            this.startDateInput.MonthCalendar.CommandsBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.startDateInput.MonthCalendar.DisplayMonth = new System.DateTime(2010, 10, 1, 0, 0, 0, 0);
            this.startDateInput.MonthCalendar.FirstDayOfWeek = System.DayOfWeek.Monday;
            this.startDateInput.MonthCalendar.MarkedDates = new System.DateTime[0];
            this.startDateInput.MonthCalendar.MonthlyMarkedDates = new System.DateTime[0];
            this.startDateInput.MonthCalendar.NavigationBackgroundStyle.Class = "";
            this.startDateInput.MonthCalendar.NavigationBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.startDateInput.MonthCalendar.WeeklyMarkedDays = new System.DayOfWeek[0];
            this.startDateInput.Name = "startDateInput";
            this.startDateInput.Size = new System.Drawing.Size(101, 20);
            this.startDateInput.TabIndex = 17;
            // 
            // buttonx1
            // 
            this.buttonx1.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonx1.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.buttonx1.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.buttonx1.Location = new System.Drawing.Point(32, 342);
            this.buttonx1.Name = "buttonx1";
            this.buttonx1.Size = new System.Drawing.Size(75, 23);
            this.buttonx1.TabIndex = 20;
            this.buttonx1.Text = "Inverser les sélections";
            this.buttonx1.Click += new System.EventHandler(this.button1_Click);
            // 
            // comboDepot
            // 
            this.comboDepot.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.comboDepot.DisplayMember = "Text";
            this.comboDepot.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.comboDepot.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboDepot.FormattingEnabled = true;
            this.comboDepot.ItemHeight = 14;
            this.comboDepot.Location = new System.Drawing.Point(9, 314);
            this.comboDepot.Name = "comboDepot";
            this.comboDepot.Size = new System.Drawing.Size(121, 20);
            this.comboDepot.Style = DevComponents.DotNetBar.eDotNetBarStyle.Metro;
            this.comboDepot.TabIndex = 19;
            // 
            // grid
            // 
            this.grid.AllowRupture = true;
            this.grid.AllowUserToAddRows = false;
            this.grid.AllowUserToDeleteRows = false;
            this.grid.AllowUserToOrderColumns = true;
            this.grid.AutoEnterPressedIgnoredColumns = null;
            this.grid.BackgroundColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.grid.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.grid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.grid.ColumnWhereEnterSimulatesClick = null;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.grid.DefaultCellStyle = dataGridViewCellStyle2;
            this.grid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grid.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(215)))), ((int)(((byte)(229)))));
            this.grid.Location = new System.Drawing.Point(139, 0);
            this.grid.MultiSelect = false;
            this.grid.Name = "grid";
            this.grid.PrefUserName = null;
            this.grid.ReadOnly = true;
            this.grid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.grid.Size = new System.Drawing.Size(773, 375);
            this.grid.TabIndex = 1;
            this.grid.Visible = false;
            // 
            // PrestInterro
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grid);
            this.Controls.Add(this.panel1);
            this.Name = "PrestInterro";
            this.Size = new System.Drawing.Size(912, 375);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.endDateInput)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.startDateInput)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
            this.ResumeLayout(false);
        }

	}
}
