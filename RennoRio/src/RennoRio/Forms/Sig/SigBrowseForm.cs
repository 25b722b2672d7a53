/*
 * A quick-lookup window that shows query results in a read-only grid and lets the user pick one
 * row, whose "Lig" value ends up in selectedKey (empty on cancel). The constructor binds
 * ds.Tables[0] to the grid, sizes the pagination slider from the total in ds.Tables[1], builds the
 * columns and arms a short timer. The first timer tick focuses the grid and selects the default
 * row. Moving the slider calls RefreshContent, and changing the depot or price combo calls
 * Groupe_SelectedIndexChange; both re-run the stored SQL through UpdateGridView. An optional
 * customizer object gets hooks at load, at column creation and at close, each only if it
 * implements the matching interface.
 */
namespace RennoRio.Forms.Sig {
	using System ;
	using System.Data ;
	using System.Drawing ;
	using System.ComponentModel ;
	using System.Windows.Forms ;

	using MercatorApi ;
	using RennoRio;
	using RennoRio.Sig;
	using RennoRio.GridPro;
	using RennoRio.BoutonsPro ;

	//***************************************************************************
	public class SigBrowseForm : _BaseClasses.BaseForm, GridPro.ICreateColumns, GridPro.IRefreshContent {

		private SigBase         m_sig ;
		/// <summary>
		/// Rewritten in place by UpdateGridView, so the page number written into its ROW_NUMBER()
		/// OVER clause carries over to the next refresh.
		/// </summary>
		private string          m_reqSql ;
		/// <summary>
		/// "Lig" value to select on the first timer tick; an empty string means the first row, and
		/// it is cleared after one attempt.
		/// </summary>
		private string          m_idDefaultRow ;
		/// <summary>
		/// Any object; it is only used where it implements one of the ICustomizers interfaces.
		/// </summary>
		private object          m_customizer ;
		private MercatorSqlParam[] m_pp ;
		/// <summary>
		/// Not assigned in this class, yet the module "11" branch of buttonNew_ClickInButton
		/// dereferences it.
		/// </summary>
		internal SigForm        editForm ;
		private SigBrowseSearchType m_searchType ;
		/// <summary>
		/// "Lig" of the depot preselected when FillDepotCombo runs.
		/// </summary>
		private string          m_depot ;

		/// <summary>
		/// One-shot timer that defers default-row selection until after construction.
		/// </summary>
		private Timer m_selectionTimer ;

		/// <summary>
		/// True while AutoSelectTimer_Tick runs, so CreateColumns does not re-arm the timer then.
		/// </summary>
		private bool isChargement = false ;

		/// <summary>
		/// Set once the depot combo is filled; FillPrixCombo uses it to decide where the price
		/// combo sits.
		/// </summary>
		private bool depotChargement = false ;

		private System.ComponentModel.IContainer components = null;

		private BoutonsPro.BleuPro bleuPro1;
		public GridPro.DataGridViewXPro dataGridView;
		private DevComponents.DotNetBar.Controls.Slider sliderPagination;
		public ButtonXPro buttonNew;
		internal DevComponents.DotNetBar.Controls.ComboBoxEx depotComboBox ;
		internal DevComponents.DotNetBar.Controls.ComboBoxEx prixComboBox ;
		/// <summary>
		/// "Lig" of the chosen row; it stays empty if the user cancels or picks nothing.
		/// </summary>
		internal string selectedKey = "" ;

		//***********************************************************************
		public SigBrowseForm(SigBase sig, DataSet ds, System.String reqSql, string idDefaultRow, object customizer, 
			MercatorSqlParam[] pp,
			SigBrowseSearchType searchType, int pageInPaging, System.String depot ) : 
		base( "SigBrowser" + sig.Module) {

			m_sig           = sig;
			m_reqSql        = reqSql;
			m_idDefaultRow  = idDefaultRow;
			m_customizer    = customizer ;
			m_pp            = pp ;
			m_searchType    = searchType ;
			m_depot         = depot ;

			InitializeComponent();
			if (!Globals.DesignModeFlag)
			{
				this.MinimumSize = new Size(800, 600);
			}
			// 100 ms interval; the timer is only enabled by CreateColumns.
			m_selectionTimer = new Timer() ;
			m_selectionTimer.Interval = 100 ;
			m_selectionTimer.Tick += new EventHandler(AutoSelectTimer_Tick) ;

			
			// The title prefix depends on the current language, followed by the module caption in
			// that language.
			this.Text = _Divers.Iif_langue( Globals.Langue, "Rapide ", "Quick " , "Rápido" ) + sig.Caption[Globals.Langue];

			//Pagination
			int nbPage = Globals.ParamsMap == null ? 20 : System.Convert.ToInt32(Globals.ParamsMap["utilis_articles_par_page"]);
			// Paging applies only when a positive page size is set and the SQL major version is at
			// least 9; a null ParamsMap gives a page size of 20.
			if (nbPage > 0 && Globals.SqlMajorVersion >= 9)
			{
				// The caller must supply a second table whose first row has ResultatTotal.
				int nbTotal = System.Convert.ToInt32(ds.Tables[1].Rows[0]["ResultatTotal"]);
				// Ceiling division, e.g. 45 rows at 20 per page gives 2 + 1 = 3 pages; 0 rows
				// gives 0 pages and hides the slider.
				int nbPageTotal =  (nbTotal / nbPage) + ((nbTotal % nbPage) == 0 ? 0 : 1);
				if (nbPageTotal > 1)
				{
					sliderPagination.Text = pageInPaging.ToString() + " / " + nbPageTotal.ToString();	
					sliderPagination.Maximum = nbPageTotal;
					sliderPagination.Minimum = 1;
					sliderPagination.Value = pageInPaging;
					// Subscribed only after Value is set, so the initial assignment does not
					// trigger a refresh.
					sliderPagination.ValueChanged += new EventHandler(sliderPagination_ValueChanged);
				}
				else
				{
					sliderPagination.Visible = false;
					// Maximum is set before Value so that the value 1 stays within range.
					sliderPagination.Maximum = 1;
					sliderPagination.Value = 1;
					sliderPagination.Minimum =1;
				}
			}
			else
			{
				// Here the slider keeps its designer value of 0, which UpdateGridView still writes
				// into the query.
				sliderPagination.Visible = false;
			}
	
			dataGridView.AllowRupture = false ;
			// Columns come only from CreateColumns.
			dataGridView.AutoGenerateColumns = false ;
			
			dataGridView.DataSource = ds.Tables[0];

			dataGridView.ReadOnly = true;
			dataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			
			// Must follow the DataSource assignment, because CreateColumns reads the row count of
			// the bound table.
			this.CreateColumns();
			dataGridView.PrefUserName = "SigBrowser" + sig.Module;

			//Gestion droit
			String privilege = sig.Module.ToString() + "_canInsert" ;
			// The privilege column is named after the module; if the user row lacks it, the button
			// is left as it is.
			if (Globals.CurrentUser.Table.Columns.Contains(privilege))
			{
				if (!System.Convert.ToBoolean(Globals.CurrentUser[privilege]))
				{
					buttonNew.Enabled = false;
				}
			}
		}

		//***********************************************************************
		public SigBrowseSearchType SearchType {
			get {
				return m_searchType;
			}
		}

		//***********************************************************************
		//Retour du control de la liste déroulante des prix
		public DevComponents.DotNetBar.Controls.ComboBoxEx ComboBoxExPrix {
			get {
				return this.prixComboBox;
			}
		}

		//***********************************************************************
		//Retour du control de la liste déroulante des dépots
		public DevComponents.DotNetBar.Controls.ComboBoxEx ComboBoxDepots {
			get {
				return this.depotComboBox;
			}
		}

		//***********************************************************************
		private void SigBrowseForm_Load(object sender, System.EventArgs e) {

			if (m_customizer != null && m_customizer is ICustomizers.IFormLoadCustomizer) {
				ICustomizers.IFormLoadCustomizer customizerObj = (ICustomizers.IFormLoadCustomizer)m_customizer ;
				customizerObj.FormLoadCustomize( this ) ;
			}
		}

		//***********************************************************************
		public void CreateColumns() {

			// Builds the module's columns first, so the grid customizer sees and can alter them.
			Dialogs2.ColumnBuilder.BuildColumns(dataGridView, m_sig) ;

			if (m_customizer != null && m_customizer is ICustomizers.IFormGridCustomizer) {
				ICustomizers.IFormGridCustomizer customizerObj = (ICustomizers.IFormGridCustomizer)m_customizer;
				customizerObj.FormGridCustomize(this);
			}

			// An empty result disables the grid, which also keeps the timer off, so the tick never
			// indexes Rows[0] on an empty grid.
			if (((DataTable)(dataGridView.DataSource)).Rows.Count == 0) {
				dataGridView.Enabled = false;
			}

			if (!isChargement)
			{
				if (dataGridView.Enabled) {
					m_selectionTimer.Enabled = true;
				}
			}
		}

		//***********************************************************************
		//Gère la sélection de l'élément choisi
		private void AutoSelectTimer_Tick(object sender, EventArgs e) {

			// Disabled first so the tick runs only once.
			m_selectionTimer.Enabled = false;
			isChargement = true ;
			bool pbVar = dataGridView.Focus();
			if (m_idDefaultRow == "") {
				dataGridView.Rows[0].Selected = true;
			}
			else {
				bool idFound = false;
				DataTable dataSource = (DataTable)(dataGridView.DataSource);
				int iRowCount = 0;
				// Linear scan comparing "Lig" as strings; the DataTable index found is then used
				// as the grid row index.
				foreach (DataRow dr in dataSource.Rows) {
					if (dr["Lig"].ToString() == m_idDefaultRow) {
						idFound = true;
						break;
					}
					iRowCount++;
				}

				if (idFound) {
					// Any exception while selecting is swallowed and the grid is left as it is.
					try {
						dataGridView.Rows[iRowCount].Selected = true;
						dataGridView.CurrentCell = dataGridView.Rows[iRowCount].Cells[0];
					} catch {
					}
				}

				if (!idFound) {
					// If the default row is not found past page 1, setting Value to 1 fires
					// ValueChanged, which reloads page 1 when that handler is attached.
					if (sliderPagination.Value > 1) {
						sliderPagination.Value = 1;
					}

					dataGridView.Rows[0].Selected = true;
				}

				m_idDefaultRow = "";
			}
			isChargement = false ;
		}

		//***********************************************************************
		//Renvoit les données passées en paramètres, dans la requete SQL passée en paramètres de la grille
		private DataSet UpdateGridView() {
			
			// Replaces the text between "ROW_NUMBER() OVER (" and ")" with the slider value, e.g.
			// OVER (1) with the slider on 3 becomes OVER (3).
			string x = Api.StrExtract(m_reqSql, "ROW_NUMBER() OVER (", ")");            
			m_reqSql = m_reqSql.Replace("ROW_NUMBER() OVER (" + x + ")", "ROW_NUMBER() OVER (" + sliderPagination.Value.ToString() + ")");
			
			// A combo with no selected value puts an empty string into its placeholder.
			string mdepot = depotComboBox.SelectedValue != null ? depotComboBox.SelectedValue.ToString() : "" ;
			string mprix = prixComboBox.SelectedValue != null ? prixComboBox.SelectedValue.ToString() : "" ;
			// The placeholders are replaced on a copy, so m_reqSql keeps %DEPOT%, %PRIX% and
			// %LANGUE% for later refreshes.
			DataSet ds = Api.Zselect(Globals.RepData, m_reqSql.Replace("%DEPOT%", mdepot).Replace("%PRIX%", mprix).Replace("%LANGUE%", Globals.Langue.ToString()), m_pp);
			return ds;
		}

		//***********************************************************************
		//Actualisation de la grille de résultat
		public void RefreshContent() {
			DataSet ds = UpdateGridView();
			// A null result leaves the grid unchanged.
			if (ds == null) return;
			bool pbVar = dataGridView.UpdateContent(ds.Tables[0]);
		}

		//***********************************************************************
		//Modification du nombre de résultat affiché par page (Pagination)
		private void sliderPagination_ValueChanged(object sender, EventArgs e)
		{
			sliderPagination.Text = sliderPagination.Value.ToString() + " / " + sliderPagination.Maximum.ToString();
			this.RefreshContent();
		}

		//***********************************************************************
		private void SigBrowseForm_KeyUp(object sender, KeyEventArgs e) {

		}

		private void dataGridView_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
		{
			// Assumes every result has an ObsoleteDepot column; rows flagged true are struck
			// through.
			if (dataGridView.Rows[e.RowIndex].Cells["ObsoleteDepot"].Value != DBNull.Value)
			{
				if (Convert.ToBoolean(dataGridView.Rows[e.RowIndex].Cells["ObsoleteDepot"].Value))
				{
					e.CellStyle.Font = new Font(e.CellStyle.Font, FontStyle.Strikeout);
				}
			}

			//modifie le format du stock selon prix de vente
			if (dataGridView.Columns[e.ColumnIndex].Name == "STOCK")
			{
				if (m_sig.Module == RennoRio.Sig._SigEnum.STOCK)
				{
					if (prixComboBox.Visible)
					{
						if (prixComboBox.DataSource != null)
						{
							if (prixComboBox.SelectedValue != null)
							{
								DataTable dt = (DataTable)prixComboBox.DataSource;
								// Decimales comes from the price row at SelectedIndex, e.g. 2
								// gives "#,0.00" and 0 gives "#,0".
								Int32 val = Convert.ToInt32(dt.Rows[prixComboBox.SelectedIndex]["Decimales"]);
								e.CellStyle.Format = "#,0" + Api.Iif(val > 0, ".", "") + Api.Replicate("0", val);
							}
						}
					}
				}
			}
		}

		//***********************************************************************
		//Selection d'un article en cliquant dans le tableau / la grille
		private void dataGridView_DoubleClick(object sender, EventArgs e) {
			if (dataGridView.CurrentRow!=null)
			{
				selectedKey = dataGridView.CurrentRow.Cells["Lig"].Value.ToString();
				Close();
			}
		}

		//***********************************************************************
		//Gère l'appui sur les différentes touches
		private void dataGridView_KeyDown(object sender, KeyEventArgs e) {

			//Entrée : Selection d'un enregistrement pressée
			if (e.KeyCode == Keys.Return) {
				// Enter only records the key here; dataGridView_KeyUp closes the form when the key
				// is released.
				if (dataGridView.CurrentRow != null) {
					e.Handled = true;
					selectedKey = dataGridView.CurrentRow.Cells["Lig"].Value.ToString();					
					return;
				}
			}
			
			//Alt + N : Création d'un nouvel enregistrement si le bouton est visible et actif
			if (e.KeyCode == Keys.N) {
				if (e.Alt)
				{
				// Alt+N acts only when the New button is both visible and enabled.
				if (buttonNew.Visible && buttonNew.Enabled) {
					buttonNew_ClickInButton(null, null);
				return;
			}
				}
			}
			
			//Gestion du Annuler pour quitter la fenêtre
			if (e.KeyCode == Keys.Escape) {
				// Escape cancels by clearing selectedKey before closing.
				e.Handled = true;
				selectedKey = "";
				Close();
			}
		}

		//***********************************************************************
		//Valide l'article selectionné si l'utilisateur appuie sur la touche Entrée
		private void dataGridView_KeyUp(object sender, KeyEventArgs e) {

			//Entrée : Selection d'un enregistrement pressé dans le Tableau / Grille
			if (e.KeyCode == Keys.Return) {
				// Closes only if a key was recorded on KeyDown.
				if (selectedKey!="") {
					e.Handled = true;
					Close();
				}
			}
		}

		//***********************************************************************
		internal void FillDepotCombo(DataTable dt) {
			depotComboBox.DataSource = dt;
			depotComboBox.DisplayMember = "Depot";
			depotComboBox.ValueMember = "Lig";

			// Preselects the row whose "Lig" matches m_depot.
			depotComboBox.SelectedIndex = Api.FindRowInDataTable(dt ,"Lig", m_depot);
			depotComboBox.Visible = true;
			depotChargement = true;
			// Attached after the preselection, so filling the combo does not start a query.
			depotComboBox.SelectedIndexChanged += new EventHandler(Groupe_SelectedIndexChange);

		}

		//***********************************************************************
		private void Groupe_SelectedIndexChange(object sender, EventArgs e)
		{
			DataSet ds = UpdateGridView();
			if (ds == null) return;

			//remplace les valeurs de la grille ayant les mêmes valeurs
			DataTable dt = (DataTable)(dataGridView.DataSource);

			// Merges refreshed rows into the bound table by "Lig"; rows absent from the grid are
			// ignored, and grid rows not returned stay as they were.
			foreach (DataRow row in ds.Tables[0].Rows)
			{
				// The "Lig" value passes through UnquoteSql before it goes into the quoted Select
				// filter.
				DataRow[] dr = dt.Select(string.Format("[Lig] = '{0}'", Api.UnquoteSql(row["Lig"].ToString())));
				if (dr.Length > 0)
				{
					Api.DataRowMerge(dr[0], row);
				}
			}

		}

		//***********************************************************************
		internal void FillPrixCombo(DataTable dt, int indexValeur) {
			prixComboBox.DataSource = dt;
			prixComboBox.DisplayMember = "Designation";
			prixComboBox.ValueMember = "Lig";

			// An index outside the rows keeps the combo's default selection.
			if (indexValeur >= 0) {
				if (indexValeur < dt.Rows.Count) {
					prixComboBox.SelectedIndex = indexValeur;
				}
			}
			prixComboBox.Visible = true;
			prixComboBox.SelectedIndexChanged += new EventHandler(Groupe_SelectedIndexChange);

			// If FillDepotCombo has not run before this, the price combo moves up into the depot
			// combo's slot; the call order matters.
			if (!depotChargement) {
				prixComboBox.Top = 15;
			}
		}

		//***********************************************************************
		//Création d'un nouvel enregistrement dans la base de donnée.
		private void buttonNew_ClickInButton(object sender, EventArgs e) {

			// The browser closes before either creation path starts.
			Close();

			// Outside module "11", creation is handed off as a command string through
			// TunnelObject, and selectedKey stays empty.
			if (!_Divers.IsModuleSelnora("11")) {
				selectedKey = "";
				if (Globals.TunnelObject != null)
					Globals.TunnelObject.DoCmd(string.Format("(RennoRio.Sig.Sig.Init(RennoRio.Sig._SigEnum.{0}, 1, 0)).CreateFiche()", m_sig.Module));
			} else {
				Visible = false;
				editForm.ExtraHelperInstance.EnterNewRecordMode();
				// The save-and-close button of the edit form is routed to buttonNewComplet_Push.
				editForm.ExtraHelperInstance.SaveCloseButton.Click += new EventHandler(buttonNewComplet_Push);

				DialogResult dr = editForm.ShowDialog(Globals.iw);

				if (editForm.DialogResult == DialogResult.OK) {
					// The new key is read from the column named after Letter1 followed by
					// "CP_Compte".
					selectedKey = editForm.DataSourceRow[editForm.SigData.Letter1 + "CP_Compte"].ToString();
				}
			}
		}

		private void buttonNewComplet_Push(object sender, EventArgs e) {
			// The edit form closes with OK only when Write succeeds; otherwise it stays open.
			if (editForm.SigData.Write(editForm, true)){
				editForm.DialogResult = DialogResult.OK;
				editForm.Close();
			}
		}

		//***********************************************************************
		private void Form_Resize(object sender, EventArgs e) {
			// Keeps the New button 138 px from the right edge of the bottom panel.
			buttonNew.Left = bleuPro1.Width - 138;
		}

		//***********************************************************************
		private void SigBrowseForm_FormClosed(object sender, FormClosedEventArgs e) {
			// Saves the user's column layout under the PrefUserName set in the constructor.
			dataGridView.SaveColumnLayout();

			if (m_customizer != null) {
				if (m_customizer is ICustomizers.IFormClosedCustomizer) {
					ICustomizers.IFormClosedCustomizer customizerObj = (ICustomizers.IFormClosedCustomizer)m_customizer;
					customizerObj.FormClosedCustomize(this);
				}
			}
		}

		//***********************************************************************
		protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		//***********************************************************************
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.Windows.Forms.DataGridViewCellStyle headerCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle defaultCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SigBrowseForm));
			this.bleuPro1 = new RennoRio.BoutonsPro.BleuPro();
			this.buttonNew = new RennoRio.BoutonsPro.ButtonXPro();
			this.prixComboBox = new DevComponents.DotNetBar.Controls.ComboBoxEx();
			this.depotComboBox = new DevComponents.DotNetBar.Controls.ComboBoxEx();
			this.sliderPagination = new DevComponents.DotNetBar.Controls.Slider();
			this.dataGridView = new RennoRio.GridPro.DataGridViewXPro(this.components);
			this.bleuPro1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
			this.SuspendLayout();
			// 
			// bleuPro1
			// 
			this.bleuPro1.Controls.Add(this.buttonNew);
			this.bleuPro1.Controls.Add(this.prixComboBox);
			this.bleuPro1.Controls.Add(this.depotComboBox);
			this.bleuPro1.Controls.Add(this.sliderPagination);
			this.bleuPro1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.bleuPro1.Location = new System.Drawing.Point(0, 506);
			this.bleuPro1.MaximumSize = new System.Drawing.Size(0, 0);
			this.bleuPro1.MinimumSize = new System.Drawing.Size(0, 0);
			this.bleuPro1.Name = "bleuPro1";
			this.bleuPro1.PrefUserName = null;
			this.bleuPro1.Size = new System.Drawing.Size(784, 58);
			this.bleuPro1.TabIndex = 0;
			this.bleuPro1.Resize += new System.EventHandler(this.Form_Resize);
			// 
			// buttonNew
			// 
			this.buttonNew.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.buttonNew.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.buttonNew.Image = Dialogs2.Resources2.wadd32;
			this.buttonNew.Location = new System.Drawing.Point(646, 4);
			this.buttonNew.Name = "buttonNew";
			this.buttonNew.Size = new System.Drawing.Size(120, 48);
			this.buttonNew.SubItemsExpandWidth = 16;
			this.buttonNew.TabIndex = 3;
			this.buttonNew.Text = "Nouveau";
			this.buttonNew.TextE = "New";
			this.buttonNew.TextN = "Nieuw";
			this.buttonNew.Visible = false;
			this.buttonNew.ClickInButton += new RennoRio.BoutonsPro.ButtonXPro.ClickInButtonHandler(this.buttonNew_ClickInButton);
			// 
			// prixComboBox
			// 
			this.prixComboBox.DisplayMember = "Text";
			this.prixComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.prixComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.prixComboBox.FormattingEnabled = true;
			this.prixComboBox.ItemHeight = 14;
			this.prixComboBox.Location = new System.Drawing.Point(468, 31);
			this.prixComboBox.Name = "prixComboBox";
			this.prixComboBox.Size = new System.Drawing.Size(160, 20);
			this.prixComboBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.prixComboBox.TabIndex = 2;
			this.prixComboBox.Visible = false;
			// 
			// depotComboBox
			// 
			this.depotComboBox.DisplayMember = "Text";
			this.depotComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.depotComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.depotComboBox.FormattingEnabled = true;
			this.depotComboBox.ItemHeight = 14;
			this.depotComboBox.Location = new System.Drawing.Point(468, 6);
			this.depotComboBox.MaxDropDownItems = 99;
			this.depotComboBox.Name = "depotComboBox";
			this.depotComboBox.Size = new System.Drawing.Size(160, 20);
			this.depotComboBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.depotComboBox.TabIndex = 1;
			this.depotComboBox.Visible = false;
			// 
			// sliderPagination
			// 
			this.sliderPagination.BackColor = System.Drawing.Color.Transparent;
			this.sliderPagination.BackgroundStyle.Class = "";
			this.sliderPagination.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.sliderPagination.LabelWidth = 60;
			this.sliderPagination.Location = new System.Drawing.Point(12, 12);
			this.sliderPagination.Name = "sliderPagination";
			this.sliderPagination.Size = new System.Drawing.Size(441, 23);
			this.sliderPagination.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.sliderPagination.TabIndex = 0;
			this.sliderPagination.Text = "";
			this.sliderPagination.Value = 0;
			// 
			// dataGridView
			// 
			this.dataGridView.AllowUserToAddRows = false;
			this.dataGridView.AllowUserToDeleteRows = false;
			this.dataGridView.AllowUserToOrderColumns = true;
			this.dataGridView.AutoEnterPressedIgnoredColumns = null;
			this.dataGridView.BackgroundColor = System.Drawing.Color.White;
			headerCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
			headerCellStyle.BackColor = System.Drawing.SystemColors.Control;
			headerCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			headerCellStyle.ForeColor = System.Drawing.SystemColors.WindowText;
			headerCellStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			headerCellStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			headerCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.dataGridView.ColumnHeadersDefaultCellStyle = headerCellStyle;
			this.dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dataGridView.ColumnWhereEnterSimulatesClick = null;
			defaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			defaultCellStyle.BackColor = System.Drawing.SystemColors.Window;
			defaultCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			defaultCellStyle.ForeColor = System.Drawing.SystemColors.ControlText;
			defaultCellStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			defaultCellStyle.SelectionForeColor = System.Drawing.SystemColors.ControlText;
			defaultCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.dataGridView.DefaultCellStyle = defaultCellStyle;
			this.dataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dataGridView.GridColor = System.Drawing.Color.FromArgb(208, 215, 229);
			this.dataGridView.Location = new System.Drawing.Point(0, 0);
			this.dataGridView.MultiSelect = false;
			this.dataGridView.Name = "dataGridView";
			this.dataGridView.PrefUserName = null;
			this.dataGridView.ReadOnly = true;
			this.dataGridView.Size = new System.Drawing.Size(784, 506);
			this.dataGridView.TabIndex = 1;
			this.dataGridView.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dataGridView_CellFormatting);
			this.dataGridView.DoubleClick += new System.EventHandler(this.dataGridView_DoubleClick);
			this.dataGridView.KeyUp += new System.Windows.Forms.KeyEventHandler(this.dataGridView_KeyUp);
			// 
			// SigBrowseForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(784, 564);
			this.Controls.Add(this.dataGridView);
			this.Controls.Add(this.bleuPro1);
			this.ForceLicenceTooltipIfModal = true;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "SigBrowseForm";
			this.Text = "SigBrowseForm";
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.SigBrowseForm_FormClosed);
			this.Load += new System.EventHandler(this.SigBrowseForm_Load);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dataGridView_KeyDown);
			this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.SigBrowseForm_KeyUp);
			this.bleuPro1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
			this.ResumeLayout(false);
		}
	}
}
