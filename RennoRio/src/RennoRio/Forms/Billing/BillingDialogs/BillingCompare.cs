/*
 * Shows the stock rows passed in as a read-only grid and lets the user settle each one against the
 * lines of the owning billing form. Load adds grid columns bound by name to the table, including
 * two per-row button columns, and the two buttons under the grid are kept aligned with those
 * columns. "Valider" only drops a row from the table. "Ignorer", enabled only when the row's
 * Ignore flag is true, first adjusts the billing engine's LIGNES table by adding a line, changing
 * a quantity or removing a line, then commits the edits and drops the row. When the table becomes
 * empty, a message is shown and DialogResult is set to OK, which closes the form when it is shown
 * modally.
 */
namespace RennoRio.Forms.Billing.BillingDialogs
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using DevComponents.DotNetBar;
	using RennoRio._BaseClasses;
	using MercatorApi;
	using RennoRio.Forms.Billing;
	using RennoRio.Forms.Billing.BillingClasses;
	using RennoRio.GridPro;
	using System.Data;
	using Dialogs2;
	
	public class BillingCompare : BaseForm2007
	{
		/// <summary>
		/// Rows still waiting to be settled. Both settle paths remove a row from here through
		/// RemoveStock, and the dialog ends when none remain.
		/// </summary>
		private DataTable dtStocks;
		/// <summary>
		/// Owning billing form. FinStock changes its engine's LIGNES rows and then calls
		/// CommitEdits on it.
		/// </summary>
		private BillingForm oBillingForm;		
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Panel panel2;
		/// <summary>
		/// Hides Form.CancelButton with a button field. InitializeComponent assigns this button to
		/// base.CancelButton, so Escape still triggers it.
		/// </summary>
		internal new DevComponents.DotNetBar.ButtonX CancelButton;
		private DevComponents.DotNetBar.ButtonX buttonXOk;
		private RennoRio.GridPro.DataGridViewXPro dataGridViewXPro1;
		private DevComponents.DotNetBar.ButtonX buttonXValider;
		private DevComponents.DotNetBar.ButtonX buttonXAnnuler;

		/// <summary>
		/// The fields are stored before InitializeComponent because the Load handler it wires up
		/// reads them.
		/// </summary>
		public BillingCompare(DataTable dt, BillingForm billingForm)
		{
			dtStocks = dt;		
			oBillingForm = billingForm;

			this.InitializeComponent();

			// Replaces the text set in InitializeComponent with the text for the current language.
			CancelButton.Text = MercatorApi.Api.Iif_langue(Globals.Langue, 1);
		}

		private void BillingCompare_Load(object sender, System.EventArgs e)
		{
			this.panel2.BackColor = this.BackColor;
			
			// With auto-generation off, only the columns added below appear, and each one is bound
			// through its DataPropertyName.
			this.dataGridViewXPro1.AutoGenerateColumns = false;
			dataGridViewXPro1.AllowRupture = false;
			dataGridViewXPro1.AllowFilter = false;
			this.dataGridViewXPro1.DataSource = dtStocks;
			this.dataGridViewXPro1.ReadOnly = true;
			this.dataGridViewXPro1.AllowUserToOrderColumns = false;

			// The serial column is added only when a lines editor exists and has a pr_numseri
			// column. Its header and width are copied from that column, but it is bound to
			// pr_menuser.
			if (oBillingForm.LinesEditor != null)
			{
				if (oBillingForm.LinesEditor.Grid.Columns.Contains("pr_numseri"))
				{
					int indexMemo = 
						this.dataGridViewXPro1.Columns.Add("pr_menuser", oBillingForm.LinesEditor.Grid.Columns["pr_numseri"].HeaderText);
					this.dataGridViewXPro1.Columns["pr_menuser"].Width = oBillingForm.LinesEditor.Grid.Columns["pr_numseri"].Width;
					dataGridViewXPro1.Columns["pr_menuser"].DataPropertyName = "pr_menuser";
				}
			}

			int indexDesi = 
				this.dataGridViewXPro1.Columns.Add("fk_stocks_designation", _Divers.Iif_langue(Globals.Langue, StringPool.GetString(9685), StringPool.GetString(670392), StringPool.GetString(844750)));
			this.dataGridViewXPro1.Columns["fk_stocks_designation"].Width = 220;
			dataGridViewXPro1.Columns["fk_stocks_designation"].DataPropertyName = "fk_stocks_designation";

			int indexPrix = 
				this.dataGridViewXPro1.Columns.Add("s_prixventeht", _Divers.Iif_langue(Globals.Langue, Globals.ParamsMap[StringPool.GetString(844773)], Globals.ParamsMap[StringPool.GetString(844790)], Globals.ParamsMap[StringPool.GetString(844807)], Globals.ParamsMap[StringPool.GetString(844824)]));
			this.dataGridViewXPro1.Columns["s_prixventeht"].Width = 120;
			dataGridViewXPro1.Columns["s_prixventeht"].DataPropertyName = "s_prixventeht";

			int indexLib = 
				this.dataGridViewXPro1.Columns.Add("pr_codbarr", _Divers.Iif_langue(Globals.Langue, StringPool.GetString(844868), StringPool.GetString(844887), StringPool.GetString(844910)) + (Globals.OptionsValue.Contains(StringPool.GetString(3193)) ? StringPool.GetString(844927) : ""));
			this.dataGridViewXPro1.Columns["pr_codbarr"].Width = 170;
			dataGridViewXPro1.Columns["pr_codbarr"].DataPropertyName = "pr_codbarr";

			int indexQ = 
				this.dataGridViewXPro1.Columns.Add("q_stock", _Divers.Iif_langue(Globals.Langue, StringPool.GetString(844953), StringPool.GetString(844970), StringPool.GetString(844987)));
			this.dataGridViewXPro1.Columns["q_stock"].Width = 80;
			dataGridViewXPro1.Columns["q_stock"].DataPropertyName = "q_stock";
			this.dataGridViewXPro1.Columns["q_stock"].DefaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
			this.dataGridViewXPro1.Columns["q_stock"].DefaultCellStyle.Format = Globals.PictQ;

			// Unbound button column. Its clicks reach dataGridViewXPro1_OnCellSuperClick, which
			// matches the column by its Name.
			DataGridViewHidableButtonXColumn colBtnValider = new DataGridViewHidableButtonXColumn();		
			colBtnValider.Name = "Valider";
			colBtnValider.Image = Resources2.selected;
			int indexGC = this.dataGridViewXPro1.Columns.Add(colBtnValider);
			this.dataGridViewXPro1.Columns["Valider"].Width = 34;
			this.dataGridViewXPro1.Columns["Valider"].HeaderText = "";

			// This column is bound to "designation", which FinStock reads as the stock difference,
			// so it uses the quantity format.
			int indexEcart = 
				this.dataGridViewXPro1.Columns.Add("designation", _Divers.Iif_langue(Globals.Langue, "Ecart de stock", "Stock difference", "Ecart de stock"));
			this.dataGridViewXPro1.Columns["designation"].Width = 80;
			dataGridViewXPro1.Columns["designation"].DataPropertyName = "designation";
			this.dataGridViewXPro1.Columns["designation"].DefaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
			this.dataGridViewXPro1.Columns["designation"].DefaultCellStyle.Format = Globals.PictQ;		

			DataGridViewHidableButtonXColumn colBtnAnnuler = new DataGridViewHidableButtonXColumn();		
			colBtnAnnuler.Name = "Ignorer";
			colBtnAnnuler.Image = Resources2.selected;
			this.dataGridViewXPro1.Columns.Add(colBtnAnnuler);
			this.dataGridViewXPro1.Columns["Ignorer"].Width = 34;
			this.dataGridViewXPro1.Columns["Ignorer"].HeaderText = "";

			// The hidden column is bound to Ignore so that CellFormatting and the click handler
			// can read the flag from the grid row.
			int Ignore = 
				this.dataGridViewXPro1.Columns.Add("Ignore", "Ignore");
			this.dataGridViewXPro1.Columns["Ignore"].Visible = false;
			dataGridViewXPro1.Columns["Ignore"].DataPropertyName = "Ignore";

			// The handlers are attached only after every column exists, because the width handler
			// looks up Valider and Ignorer by name.
			this.dataGridViewXPro1.ColumnWidthChanged +=new DataGridViewColumnEventHandler(dataGridViewXPro1_ColumnWidthChanged);
			dataGridViewXPro1.CellFormatting +=new DataGridViewCellFormattingEventHandler(dataGridViewXPro1_CellFormatting);												
			dataGridViewXPro1.CellSuperClick +=new CellSuperClickHandler(dataGridViewXPro1_OnCellSuperClick);
		}

		/// <summary>
		/// At Shown the layout is final, so the display rectangles give real positions for the
		/// first alignment.
		/// </summary>
		private void BillingCompare_Shown(object sender, System.EventArgs e)
		{	
			dataGridViewXPro1_ColumnWidthChanged(null,null);
		}

		/// <summary>
		/// The panel can resize before Load has added the button columns, and the width handler
		/// would fail without them.
		/// </summary>
		private void panelGrid_SizeChanged(object sender, System.EventArgs e)
		{	
			if (this.dataGridViewXPro1.Columns.Contains("Valider"))
			{
				if (this.dataGridViewXPro1.Columns.Contains("Ignorer"))
				{
					dataGridViewXPro1_ColumnWidthChanged(null,null);
				}
			}
		}
		
		/// <summary>
		/// Reads the header cell rectangle (row -1) of each button column and gives the matching
		/// button below the grid the same X and width. Grid and panel both start at the form's left
		/// edge, so the grid's coordinates can be used as they are. A column scrolled out of view
		/// yields an empty rectangle with X 0, so the button keeps its last position.
		/// </summary>
		private void dataGridViewXPro1_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
		{
			Point p;			

			System.Drawing.Rectangle r = 
				this.dataGridViewXPro1.GetCellDisplayRectangle(	this.dataGridViewXPro1.Columns["Valider"].Index, -1, false);
			p = r.Location;	
		
			if (p.X != 0)
				buttonXValider.Left = p.X;
			buttonXValider.Width = this.dataGridViewXPro1.Columns["Valider"].Width;

			p = this.dataGridViewXPro1.GetCellDisplayRectangle(	this.dataGridViewXPro1.Columns["Ignorer"].Index, -1, false).Location;

			if (p.X != 0)
				buttonXAnnuler.Left = p.X;

			buttonXAnnuler.Width = this.dataGridViewXPro1.Columns["Ignorer"].Width;
		}

		/// <summary>
		/// On each data row, turns off the Ignorer button unless the row's Ignore value is true.
		/// Header rows and cells are excluded by the -1 checks.
		/// </summary>
		private void dataGridViewXPro1_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
		{
			if (e.RowIndex > -1)
			{
				if (e.ColumnIndex > -1)
				{
					if (this.dataGridViewXPro1.Columns[e.ColumnIndex].Name == "Ignorer")
					{
						DataGridViewHidableButtonXCell cell = (DataGridViewHidableButtonXCell)this.dataGridViewXPro1.Rows[e.RowIndex].Cells[e.ColumnIndex];										
						cell.Disable = !System.Convert.ToBoolean(this.dataGridViewXPro1.Rows[e.RowIndex].Cells["Ignore"].Value);							
					}
				}
			}
		}
		
		/// <summary>
		/// The grid row is mapped to its DataTable index with the API helper rather than using
		/// e.RowIndex directly. A click on Ignorer does nothing unless Ignore is true, and FinStock
		/// checks the flag again.
		/// </summary>
		private void dataGridViewXPro1_OnCellSuperClick(object sender, DataGridViewCellEventArgs e)
		{
			if (e.RowIndex > -1)
			{
				if (e.ColumnIndex > -1)
				{
					if (this.dataGridViewXPro1.Columns[e.ColumnIndex].Name == "Valider")
					{
						RemoveStock(dtStocks.Rows[MercatorApi.Api.DataGridViewRowToDataTableRowIndex(this.dataGridViewXPro1.Rows[e.RowIndex])]);
						return
							;
					}

					if (this.dataGridViewXPro1.Columns[e.ColumnIndex].Name == "Ignorer")
					{	
						if (System.Convert.ToBoolean(this.dataGridViewXPro1.Rows[e.RowIndex].Cells["Ignore"].Value))
						{
							FinStock(dtStocks.Rows[MercatorApi.Api.DataGridViewRowToDataTableRowIndex(this.dataGridViewXPro1.Rows[e.RowIndex])]);
						}
					}
				}
			}
		}

		/// <summary>
		/// Clears the current cell before removing the row, so the grid does not keep a current
		/// cell on that row. Removing the last row shows the message and sets OK.
		/// </summary>
		private void RemoveStock(DataRow dr)
		{
			dataGridViewXPro1.CurrentCell = null;

			dtStocks.Rows.Remove(dr);

			if (dtStocks.Rows.Count == 0)
			{
				Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(129565), StringPool.GetString(129636), StringPool.GetString(129729)), this);
				this.DialogResult = System.Windows.Forms.DialogResult.OK;
			}
		}
 
		/// <summary>
		/// Chooses a case by which values are DBNull. If q_stock is null and the difference is set,
		/// the product is fetched and a new billing line with that quantity is added. If only
		/// q_stock is set, the matching line is zeroed or removed. Otherwise the matching lines are
		/// raised or lowered toward the difference. Each early return leaves the row in the grid
		/// without a commit.
		/// </summary>
		private void FinStock(DataRow dr)
		{
			if (System.Convert.ToBoolean(dr["Ignore"]))
			{
				dataGridViewXPro1.CurrentCell = null;

				int n_dec_q = Globals.N_DEC_Q;											
				// The key's "s:" or "o:" prefix selects both the SQL query and the filter that
				// SearchStock builds. Substring(2) removes the prefix, and for "o:" only the first
				// 10 characters are kept.
				string aOrder = dr[StringPool.GetString(129848)].ToString();

				if (dr["q_stock"] == System.DBNull.Value && dr["designation"] != System.DBNull.Value)
				{
					double s_prixventeht = System.Convert.ToDouble(dr["designation"]); 

					string SqlSelect;

					if (aOrder.StartsWith("s:"))
					{
						SqlSelect = string.Format("select s.*, fk_stocks_puhthtv_unite from Stt_PRODUITS p left join stocks s on p.pr_secteurarefaire = s.pr_menuser where s.pr_menuser={0}", MercatorApi.Api.UnquoteSql(aOrder.Substring(2)));
					}
					else if (aOrder.StartsWith("o:"))
					{
						SqlSelect = string.Format("select s.*, fk_stocks_puhthtv_unite from Stt_PRODUITS p left join stocks s on p.pr_secteurarefaire = s.pr_menuser and p.pr_a_serie = s.pr_numseri where p.pr_a_serie={0}", MercatorApi.Api.UnquoteSql(MercatorApi.Api.Left(aOrder.Substring(2), 10)));
					}
					else
					{
						SqlSelect = StringPool.GetString(845359);
					}

					DataSet newDs = MercatorApi.Api.Zselect(Globals.RepDataValue, SqlSelect,

						new MercatorSqlParam("pr_menuser", dr["pr_menuser"], SqlDbType.Char));
	
					// If the lookup yields no dataset or no rows, nothing changes and the stock
					// row stays.
					if (newDs == null)
						return ;
			
					if (newDs.Tables[0].Rows.Count == 0)
					{
						return;
					}

					// The standard editor is made active before a line is appended. AppendLine
					// returns the new row's index in LIGNES, and InsertBillingItem fills that row
					// using the difference as quantity.
					oBillingForm.ActiveEditor = BillingFormActiveLinesEditor.Standard;

					int iD_RowIndex = oBillingForm.BillingEngine.AppendLine();

					if (oBillingForm.BillingEngine.InsertBillingItem(newDs.Tables[0].Rows[0], oBillingForm.BillingEngine.LIGNES.Rows[iD_RowIndex], 
						null, 0, 0, 0, System.Convert.ToDouble(dr["designation"]), true, true, true, false, false, null, null, null))
					{
					}
					else return;
				}
				else if (dr["q_stock"] != System.DBNull.Value && dr["designation"] == System.DBNull.Value)
				{
					System.Data.DataRow[] rows = oBillingForm.BillingEngine.LIGNES.Select
						(SearchStock(aOrder, dr));

					if (rows.Length == 0)
						return;

					// The matching line's quantity is set to 0 when the version is 860 or higher
					// and the parameter is "0". Otherwise the line is removed.
					if (Globals.VersionNumber >= 860 && Globals.ParamsMap[StringPool.GetString(845446)] == "0")
						rows[0][oBillingForm.BillingEngine.quantityColumn] = 0;
					else
						oBillingForm.BillingEngine.LIGNES.Rows.Remove(rows[0]);
				}
				else
				{
					double q_stock = System.Convert.ToDouble(dr["q_stock"]);
					double ecart = System.Convert.ToDouble(dr["designation"]);

					// Both values are rounded to N_DEC_Q decimals so that tiny floating-point gaps
					// do not pick the wrong branch. Example: q_stock 5 and difference 8 raise the
					// first matching line by 3.
					if (System.Math.Round(q_stock, n_dec_q) < System.Math.Round(ecart, n_dec_q))
					{
						System.Data.DataRow[] rows = oBillingForm.BillingEngine.LIGNES.Select
							(SearchStock(aOrder, dr));

						if (rows.Length == 0)
							return;

						rows[0][oBillingForm.BillingEngine.quantityColumn] = System.Convert.ToDouble(rows[0][oBillingForm.BillingEngine.quantityColumn]) + ecart - q_stock;
					}
					else
					{
						// Lowers the matching lines until q_stock - difference has been taken off.
						// Example: 10 - 4 = 6; a first line of 4 drops to 0, leaving 2, and is
						// removed; a next line of 5 becomes 3, leaving 0. Select runs again on
						// each pass because removed lines drop out of its results. If no line is
						// left, the method returns, and the reductions already made stay in
						// LIGNES.
						double remaining = q_stock - ecart;

						while (System.Math.Round(remaining, n_dec_q) > 0d)
						{
							System.Data.DataRow[] rows = oBillingForm.BillingEngine.LIGNES.Select
								(SearchStock(aOrder, dr));

							if (rows.Length == 0)
								return;

							double before = System.Convert.ToDouble(rows[0][oBillingForm.BillingEngine.quantityColumn]);
							rows[0][oBillingForm.BillingEngine.quantityColumn] = System.Math.Max(System.Convert.ToDouble(rows[0][oBillingForm.BillingEngine.quantityColumn]) - remaining, 0d);
							remaining -= before - System.Convert.ToDouble(rows[0][oBillingForm.BillingEngine.quantityColumn]);

							if (System.Math.Round(System.Convert.ToDouble(rows[0][oBillingForm.BillingEngine.quantityColumn]), n_dec_q) == 0d)
								oBillingForm.BillingEngine.LIGNES.Rows.Remove(rows[0]);
						}
					}
				}

				// The edits are committed before the settled row is removed from the grid.
				oBillingForm.CommitEdits();

				RemoveStock(dr);
			}
		}

		/// <summary>
		/// Builds a DataTable.Select filter over LIGNES that matches the line's pr_codbarr against
		/// the stock row's pr_menuser. For "s:" and "o:" keys it also requires that the line's
		/// pr_menuser equal the key without its prefix, and "o:" keys are cut to 10 characters.
		/// </summary>
		private string SearchStock(string order, System.Data.DataRow dr)
		{
			if (order.StartsWith("s:"))
			{
				return string.Format("pr_codbarr = {0} and pr_menuser = {1}", 
					MercatorApi.Api.UnquoteSql(dr["pr_menuser"].ToString()), 
					MercatorApi.Api.UnquoteSql(dr[StringPool.GetString(129848)].ToString().Substring(2)));

			}
			else if (order.StartsWith("o:"))
			{
				return string.Format("pr_codbarr = {0} and pr_menuser = {1}", 
					MercatorApi.Api.UnquoteSql(dr["pr_menuser"].ToString()), 
					MercatorApi.Api.UnquoteSql(MercatorApi.Api.Left(dr[StringPool.GetString(129848)].ToString().Substring(2), 10)));
			}

			if (Globals.OptionsValue.Contains(StringPool.GetString(3193)))
			{
				return string.Format("pr_codbarr = {0}", 
					MercatorApi.Api.UnquoteSql(dr["pr_menuser"].ToString()));
			}

			return string.Format("pr_codbarr = {0}", 
				MercatorApi.Api.UnquoteSql(dr["pr_menuser"].ToString()));
		}

		/// <summary>
		/// After confirmation, removes every row without touching the billing lines. Select()
		/// returns a snapshot, so rows can be removed while looping over it. Removing the last row
		/// triggers the closing message.
		/// </summary>
		private void Valider_Click(object sender, System.EventArgs e)
		{
			if (!Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, "Vous √™tes sur le point de valider l'ensemble des stocks. Voulez-vous continuer?", "You are about to valid all stocks. Do you want to continue?", "Vous √™tes sur le point de valider l'ensemble des stocks. Voulez-vous continuer?"), this))
				return;

			foreach (DataRow dr in dtStocks.Select())
			{
				if (dr.RowState != DataRowState.Deleted)
					this.RemoveStock(dr);
			}
		}

		/// <summary>
		/// After confirmation, runs FinStock on every row. Rows whose Ignore flag is false are
		/// skipped inside FinStock and stay in the grid.
		/// </summary>
		private void Annuler_Click(object sender, System.EventArgs e)
		{
			if (!Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, "Vous √™tes sur le point d'ignorer l'ensemble des stocks. Voulez-vous continuer?", "You are about to cancel all stocks. Do you want to continue?", "Vous √™tes sur le point d'ignorer l'ensemble des stocks. Voulez-vous continuer?"), this))
				return;

			foreach (DataRow dr in dtStocks.Select())
			{
				if (dr.RowState != DataRowState.Deleted)
					this.FinStock(dr);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The bottom panel holds the two bulk buttons, which the width handler repositions at run
		/// time, and the dialog buttons. The grid fills the rest of the form.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
			this.panel2 = new System.Windows.Forms.Panel();
			this.buttonXAnnuler = new DevComponents.DotNetBar.ButtonX();
			this.buttonXValider = new DevComponents.DotNetBar.ButtonX();
			this.CancelButton = new DevComponents.DotNetBar.ButtonX();
			this.buttonXOk = new DevComponents.DotNetBar.ButtonX();
			this.dataGridViewXPro1 = new RennoRio.GridPro.DataGridViewXPro(this.components);
			this.panel2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGridViewXPro1)).BeginInit();
			this.SuspendLayout();
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.buttonXAnnuler);
			this.panel2.Controls.Add(this.buttonXValider);
			this.panel2.Controls.Add(this.CancelButton);
			this.panel2.Controls.Add(this.buttonXOk);
			this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel2.Location = new System.Drawing.Point(0, 340);
			this.panel2.Name = StringPool.GetString(24727);
			this.panel2.Size = new System.Drawing.Size(973, 68);
			this.panel2.TabIndex = 3;
			this.panel2.SizeChanged += new System.EventHandler(this.panelGrid_SizeChanged);
			// 
			// buttonXAnnuler
			// 
			this.buttonXAnnuler.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.buttonXAnnuler.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
			this.buttonXAnnuler.Image = Resources2.selected;
			this.buttonXAnnuler.Location = new System.Drawing.Point(674, 3);
			this.buttonXAnnuler.Name = StringPool.GetString(846521);
			this.buttonXAnnuler.Size = new System.Drawing.Size(41, 23);
			this.buttonXAnnuler.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.buttonXAnnuler.TabIndex = 3;
			this.buttonXAnnuler.Click += new System.EventHandler(this.Annuler_Click);
			// 
			// buttonXValider
			// 
			this.buttonXValider.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.buttonXValider.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
			this.buttonXValider.Image = Resources2.selected;
			this.buttonXValider.Location = new System.Drawing.Point(583, 3);
			this.buttonXValider.Name = StringPool.GetString(846552);
			this.buttonXValider.Size = new System.Drawing.Size(41, 23);
			this.buttonXValider.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.buttonXValider.TabIndex = 2;
			this.buttonXValider.Click += new System.EventHandler(this.Valider_Click);
			// 
			// CancelButton
			// 
			this.CancelButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.CancelButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.CancelButton.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
			this.CancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.CancelButton.Location = new System.Drawing.Point(489, 32);
			this.CancelButton.Name = StringPool.GetString(8806);
			this.CancelButton.Size = new System.Drawing.Size(77, 24);
			this.CancelButton.TabIndex = 1;
			this.CancelButton.Text = StringPool.GetString(8831);
			// 
			// buttonXOk
			// 
			this.buttonXOk.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.buttonXOk.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.buttonXOk.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
			this.buttonXOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonXOk.Enabled = false;
			this.buttonXOk.Location = new System.Drawing.Point(406, 32);
			this.buttonXOk.Name = StringPool.GetString(8846);
			this.buttonXOk.Size = new System.Drawing.Size(77, 24);
			this.buttonXOk.TabIndex = 0;
			this.buttonXOk.Text = StringPool.GetString(8863);
			// 
			// dataGridViewXPro1
			// 
			this.dataGridViewXPro1.AllowUserToAddRows = false;
			this.dataGridViewXPro1.AllowUserToDeleteRows = false;
			this.dataGridViewXPro1.AllowUserToOrderColumns = true;
			this.dataGridViewXPro1.AutoEnterPressedIgnoredColumns = null;
			this.dataGridViewXPro1.BackgroundColor = System.Drawing.Color.White;
			dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
			dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle1.Font = new System.Drawing.Font(StringPool.GetString(21598), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.dataGridViewXPro1.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
			this.dataGridViewXPro1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dataGridViewXPro1.ColumnWhereEnterSimulatesClick = null;
			dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
			dataGridViewCellStyle2.Font = new System.Drawing.Font(StringPool.GetString(21598), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
			dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.ControlText;
			dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.dataGridViewXPro1.DefaultCellStyle = dataGridViewCellStyle2;
			this.dataGridViewXPro1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dataGridViewXPro1.GridColor = System.Drawing.Color.FromArgb(208, 215, 229);
			this.dataGridViewXPro1.Location = new System.Drawing.Point(0, 0);
			this.dataGridViewXPro1.MultiSelect = false;
			this.dataGridViewXPro1.Name = StringPool.GetString(318929);
			this.dataGridViewXPro1.PrefUserName = null;
			this.dataGridViewXPro1.Size = new System.Drawing.Size(973, 340);
			this.dataGridViewXPro1.TabIndex = 4;
			// 
			// BillingCompare
			// 
			this.AcceptButton = this.buttonXOk;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			base.CancelButton = this.CancelButton;
			this.ClientSize = new System.Drawing.Size(973, 408);
			this.Controls.Add(this.dataGridViewXPro1);
			this.Controls.Add(this.panel2);
			this.DoubleBuffered = true;
			this.MinimizeBox = false;
			this.Name = StringPool.GetString(846583);
			this.ShowIcon = false;
			this.Load += new System.EventHandler(this.BillingCompare_Load);
			this.Shown += new System.EventHandler(this.BillingCompare_Shown);
			this.panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dataGridViewXPro1)).EndInit();
			this.ResumeLayout(false);
		}
	}
}
