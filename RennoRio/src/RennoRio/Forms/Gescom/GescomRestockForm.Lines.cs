/*
 * Builds purchase lines for a restock run and handles the rows of the restock grid and its
 * printing. SaveRestock first creates the two field tables, then follows each article line down
 * the GetItemSup results through AddChainedLines, which recurses and fills chainedLinesTable with
 * orderable articles and pendingTable with the others. GetPendingQuantity reads chainedLinesTable
 * while it is still being filled. The chained rows are grouped, written to MagRestockItemCalc,
 * turned back into grid lines and merged per article and supplier, and the pending rows are
 * grouped and written to MagRestockItem. The remaining members add, insert, clear and remove grid
 * rows and feed the report.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Collections.Generic;
using System.Data.SqlClient;
using MercatorApi;
using RennoRio.Sig;
using RennoRio.GridPro;
using RennoRio.Reporting;
using RennoRio.Internal;
using RennoRio.Widgets;
using RennoRio.BoutonsPro;
using RennoRio._BaseClasses;
using System.Linq;
using static RennoRio.Forms.Gescom.GescomDialogs.GescomAskRestock;
using RennoRio.Interfaces;


namespace RennoRio.Forms.Gescom
{
	public partial class GescomRestockForm : BaseForm, IPrintableForm, IStandardPrintableForm
	{
		/// <summary>
		/// Returns false as soon as any SQL step fails and true once both tables are written;
		/// chainedLinesTable and pendingTable must be created here, before AddChainedLines runs,
		/// because it adds its rows to them.
		/// </summary>
		private bool SaveRestock(MercatorSqlConnection con)
		{
            chainedLinesTable = new DataTable();

            chainedLinesTable.Columns.Add("IDArt", typeof(string));
            // QteAchat is the requested quantity, QteAchatCtxt the recursion depth, and
            // QteAchatCalc the quantity capped by palstockc less what earlier rows already cover.
            chainedLinesTable.Columns.Add("QteAchat", typeof(float));
            chainedLinesTable.Columns.Add("QteAchatCtxt", typeof(int));
            chainedLinesTable.Columns.Add("QteAchatCalc", typeof(float));

            pendingTable = new DataTable();
            pendingTable.Columns.Add("IDArt", typeof(string));
            pendingTable.Columns.Add("QteAchat", typeof(float));
            pendingTable.Columns.Add("QteAchatCtxt", typeof(int));


            // Only lines with an article start a chain, each at depth 0 with the line's Qte as the
            // base quantity.
            foreach (DataRow DataRow in RestockTable.Select("IDArt <> ''"))
            {
                AddChainedLines(DataRow["IDArt"].ToString(), Convert.ToDouble(DataRow["Qte"]), 0);
            }

            // Rows are grouped by article and depth, summing QteAchatCalc and keeping the first
            // row's QteAchat; for example two depth-1 rows for the same article with 5 and 3
            // become one row with 8.
            bool ItemAdded = false;
            DataTable DtTouseTmp = chainedLinesTable.Clone();
            foreach (DataRow DataRowTouse in chainedLinesTable.Rows)
            {
                DataRow[] DataRowsColl = DtTouseTmp.Select(string.Format("IDArt = {0} AND QteAchatCtxt = {1}", MercatorApi.Api.UnquoteSql(DataRowTouse["IDArt"].ToString()), DataRowTouse["QteAchatCtxt"]));
                if (DataRowsColl.Length == 0)
                {
                    DtTouseTmp.ImportRow(DataRowTouse);
                }
                else
                {
                    DataRowsColl[0]["QteAchatCalc"] = Convert.ToDouble(DataRowsColl[0]["QteAchatCalc"]) + Convert.ToDouble(DataRowTouse["QteAchatCalc"]);
                }
            }
            // The depth grouping has been copied into DtTouseTmp, and chainedLinesTable is no longer
            // needed.
            chainedLinesTable = null;
            SqlCommand cmd = new SqlCommand("", con.Connection);
            //Write the result
            try
            {
                cmd.CommandText = String.Format("if object_id('{0}..MagRestockItemCalc') is not null drop table {0}..MagRestockItemCalc", identity);
                if (!Api.SqlExec(cmd)) return false;



                // The IDArt column gets the collation recorded for IDArt in sigStock, and the same
                // map is reused for the second bulk copy.
                Dictionary<string, string> AlCollate = new Dictionary<string, string>();
                AlCollate.Add("IDArt", sigStock.FieldList["IDArt"].Collation);
                if (!Api.BulkDataTable(DtTouseTmp, "#MagRestockItemCalc", con.Connection, null, AlCollate)) return false;

                cmd.CommandText = String.Format("if object_id('{0}..MagRestockItemCalc') is null " +
                                    "Select * into {0}..MagRestockItemCalc FROM #MagRestockItemCalc", 
                                    identity
                                    );
                // The first returned table is searched below for each grouped article.
                DataSet DsSupDep = Api.Zselect(con.Connection, cmd);
                if (DsSupDep == null) return false;

                Api.TrimEndDataTable(DsSupDep.Tables[0]);

                foreach (DataRow Dr in DtTouseTmp.Rows)
                {
                    // Each matched article gets a new grid line filled by InsertItem from the
                    // matched row.
                    DataRow[] OldDr = DsSupDep.Tables[0].Select(string.Format("IDArt = {0}", MercatorApi.Api.UnquoteSql(Dr["IDArt"].ToString())));
                    if (OldDr.Length != 0)
                    {
                        AddEmptyRow(null, null);
                        InsertItem(RestockTable.Rows[RestockTable.Rows.Count - 1], OldDr[0]);
                        ItemAdded = true;

                        // The new line's depth is one more than the grouped depth, and its Qte is
                        // the requested QteAchat rather than the capped QteAchatCalc.
                        RestockTable.Rows[RestockTable.Rows.Count - 1]["QteAchatCtxt"] = Convert.ToInt32(Dr["QteAchatCtxt"]) + 1;
                        RestockTable.Rows[RestockTable.Rows.Count - 1]["Qte"] = Convert.ToDouble(Dr["QteAchat"]);
                    }
                }
                if (ItemAdded)
                {
                    //Move to Code Fournisseur
                    #region MOVE Article for Suuplier
                    if (Globals.ParamsMap["MethodReapp"] != "Cesar")//Do not use on Cesar
                    {
                        // Lines with the same article and supplier are merged into the first one
                        // met: its Qte becomes the total and the others get empty IDArt and IDSup,
                        // so later passes of this loop skip them. For example three lines with 2,
                        // 3 and 5 leave one line with 10.
                        foreach (DataRow Dr in RestockTable.Rows)
                        {
                            if (Dr["IDArt"].ToString() != "")
                            {
                                if (Dr["IDSup"].ToString() != "")
                                {
                                    double Qte = Convert.ToDouble(Dr["Qte"]);
                                    // Each line that has a supplier has its depth reset to 0.
                                    Dr["QteAchatCtxt"] = 0;

                                    foreach (DataRow DrFind in RestockTable.Select(String.Format("IDArt = {0} AND IDSup = {1}", MercatorApi.Api.UnquoteSql(Dr["IDArt"].ToString()), MercatorApi.Api.UnquoteSql(Dr["IDSup"].ToString()))))
                                    {
                                        if (DrFind != Dr)
                                        {
                                            Qte += Convert.ToDouble(DrFind["Qte"]);
                                            DrFind["IDArt"] = "";
                                            DrFind["IDSup"] = "";
                                        }
                                    }
                                    Dr["Qte"] = Qte;
                                }
                            }
                        }
                        // Removes the blanked duplicates, and also any line already left with both
                        // IDArt and IDSup empty.
                        foreach (DataRow Dr in RestockTable.Select("IDArt = '' AND IDSup = ''"))
                        {
                            RestockTable.Rows.Remove(Dr);
                        }
                    }
                    #endregion
                }

                // Pending rows are grouped by article only, summing QteAchat and keeping the depth
                // of the first row met.
                DataTable DtTouse = pendingTable.Clone();
                foreach (DataRow DataRowTouse in pendingTable.Rows)
                {
                    DataRow[] DataRows = DtTouse.Select(string.Format("IDArt = {0}", MercatorApi.Api.UnquoteSql(DataRowTouse["IDArt"].ToString())));

                    if (DataRows.Length == 0)
                    {
                        DtTouse.ImportRow(DataRowTouse);
                    }
                    else
                    {
                        DataRows[0]["QteAchat"] = Convert.ToDouble(DataRows[0]["QteAchat"]) + Convert.ToDouble(DataRowTouse["QteAchat"]);
                    }
                }
                pendingTable = null;

                //Write the result
                cmd.CommandText = String.Format("if object_id('{0}..MagRestockItem') is not null drop table {0}..MagRestockItem", identity);
                if (!Api.SqlExec(cmd)) return false;

                if (!Api.BulkDataTable(DtTouse, "#MagRestockItem", con.Connection, null, AlCollate)) return false;

                // As with MagRestockItemCalc, the table is dropped first, so this select into
                // creates it again from the temporary copy.
                cmd.CommandText = String.Format("if object_id('{0}..MagRestockItem') is null " +
                                    "Select * into {0}..MagRestockItem FROM #MagRestockItem",
                                    identity
                                    );
                if (!Api.SqlExec(cmd)) return false;
            }
            finally
            {
                cmd.Dispose();
            }
			return true;
		}

		/// <summary>
		/// Ite is the recursion depth; it is stored in each row and caps the chain.
		/// </summary>
		private void AddChainedLines(string LocalIDArt, double LocalQte, int Ite)
		{
            // Runs GetItemSup with the article code and the chosen depot; no result or no rows
            // ends this branch.
            DataSet DsIteDep = Api.Zselect(Globals.RepDataValue, "exec GetItemSup @sup_code, @dep_code",
                                            new MercatorApi.MercatorSqlParam("sup_code", LocalIDArt, SqlDbType.Char),
                                            new MercatorApi.MercatorSqlParam("dep_code", askRestockResult.IdDepotValue, SqlDbType.Char)
                                           );

            if (DsIteDep == null || DsIteDep.Tables[0].Rows.Count == 0)
            {
                return;
            }
            foreach (DataRow DrIteSup in DsIteDep.Tables[0].Rows)
            {
                string IDArt = DrIteSup["art_code"].ToString().TrimEnd();


                // Rows flagged art_cmd go to chainedLinesTable and may recurse; all others go to
                // pendingTable with their quantity uncapped.
                if (Convert.ToBoolean(DrIteSup["art_cmd"]))
                {
                    // For example palstockc 50 with 20 already covered gives 30, and
                    // art_cond_achat 2 with LocalQte 30 gives QteAchat 60, so QteAchatCalc is
                    // min(30, 60) = 30.
                    double TmpQteAchatCalc = Api.Max(Convert.ToDouble(DrIteSup["palstockc"]) - GetPendingQuantity(IDArt), 0);//On deduit les Stock Pendant du Calcul
                    double QteAchat = Convert.ToDouble(DrIteSup["art_cond_achat"]) * LocalQte;
                    double QteAchatCalcc = Api.Min(TmpQteAchatCalc, QteAchat);
                    DataRow Dr = chainedLinesTable.Rows.Add(new object[] { IDArt, QteAchat, Ite, QteAchatCalcc });
                    // Recursion stops at depth 10 or when the quantity rounds to zero at
                    // Globals.N_DEC_Q decimals; the row is added first so deeper calls see it in
                    // GetPendingQuantity.
                    if (Ite < 10 && Math.Round(QteAchat, Globals.N_DEC_Q) != 0) AddChainedLines(IDArt, QteAchat, Ite + 1);
                }
                else
                {
                    pendingTable.Rows.Add(new object[] { IDArt, Convert.ToDouble(DrIteSup["art_cond_achat"]) * LocalQte, Ite });
                }
            }
		}

		private double GetPendingQuantity(string IDArt)
		{
            // This sums only the rows already in chainedLinesTable, so it relies on AddChainedLines
            // adding each row before it recurses.
            return (MercatorApi.Api.ConvertToDouble(chainedLinesTable.Compute("Sum(QteAchatCalc)", string.Format("IDArt = {0}", MercatorApi.Api.UnquoteSql(IDArt)))));
		}

		/// <summary>
		/// Asks a yes/no question in the user's language, picking the French, English or Dutch text
		/// through Iif_langue, and returns the answer.
		/// </summary>
		private bool ConfirmGenerate()
		{
			return Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue,
                                "La création de commande d'achat sera avortée si le fournisseur ne peut pas livrer toutes les quantites",
                                "Order creation have been cancelled if supplier can't delivery entire quantities",
                                "Orderaanmaak zal niet in gevaar want die leverancier kan niet de ganse hoeveelheid leveren")
                            );

		}
		#region Utilities
		/// <summary>
		/// Adds an initialized row to RestockTable and returns it without touching the grid's focus
		/// or current cell.
		/// </summary>
		public DataRow AppendLine()
		{
			DataRow NewRow = RestockTable.NewRow();
			InitializeRow(NewRow);
			RestockTable.Rows.Add(NewRow);
			return NewRow;
		}


		#endregion

		/// <summary>
		/// Unlike AppendLine, this also moves the grid to the first cell of the last row; any
		/// exception from setting the current cell is swallowed.
		/// </summary>
		private void AddEmptyRow(object sender, System.EventArgs e)
		{
			DataRow NewRow = RestockTable.NewRow();
			InitializeRow(NewRow);
			RestockTable.Rows.Add(NewRow);
			itemsGrid.Focus();
			try
			{
				itemsGrid.CurrentCell = itemsGrid.Rows[RestockTable.Rows.Count - 1].Cells[0];
			}
			catch{}
		}
		private void InsertRowAbove(object sender, System.EventArgs e)
		{
			// An empty table just gets one empty row.
			if (RestockTable.Rows.Count == 0)
			{
				AddEmptyRow(null, null);
				return;
			}
			if (itemsGrid.CurrentRow != null)
			{
				// The index check keeps the insert within RestockTable when the grid shows more
				// rows than the table holds.
				if (itemsGrid.CurrentRow.Index < RestockTable.Rows.Count)
				{
					DataRow NewRow = RestockTable.NewRow();
					InitializeRow(NewRow);
					RestockTable.Rows.InsertAt(NewRow, itemsGrid.CurrentRow.Index);
					itemsGrid.Focus();
					itemsGrid.CurrentCell = itemsGrid.Rows[itemsGrid.CurrentRow.Index - 1].Cells[0];
				}
			}
		}
		/// <summary>
		/// After ResetRow, production mode copies the depot code and its label from the first row
		/// of the third dataset table, but only when that depot code is not empty.
		/// </summary>
		private void InitializeRow(DataRow Dr)
		{
			ResetRow(Dr);
			if (isProduction)
			{
				if (dataSet.Tables[2].Rows[0]["dep_code"].ToString() != "")
				{
					Dr["dep_code"] = dataSet.Tables[2].Rows[0]["dep_code"];
					Dr["libm1"] = dataSet.Tables[2].Rows[0]["libm1"];
				}
			}
		}

		/// <summary>
		/// Only the row of the first selected cell is removed, and the form is marked changed even
		/// if nothing was removed.
		/// </summary>
		private void RemoveSelectedRow(object sender, System.EventArgs e)
		{
			if (itemsGrid.SelectedCells != null)
			{
				if (itemsGrid.SelectedCells.Count > 0)
				{
					if (itemsGrid.SelectedCells[0].RowIndex < RestockTable.Rows.Count)
					{
						RestockTable.Rows.Remove(RestockTable.Rows[itemsGrid.SelectedCells[0].RowIndex]);
					}
				}
			}

			hasPendingChanges = true;
		}

		private void ClearAllRows(object sender, System.EventArgs e)
		{
			if (!Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, "Attention le formulaire va être vidé. Etes vous sûr ?", "Attention the form will be emptied. Are you sure ?", "Det formulier zal bevuild worden, bent u zeker ?")))
				return;
			// The current cell is cleared before the rows go, and one empty row is added back
			// afterwards.
			itemsGrid.CurrentCell = null;
			RestockTable.Rows.Clear();
            hasPendingChanges = true;
			AddEmptyRow(null, null);
		}
		public DataSet DataSourceForReport
		{
			get
			{
                // Hands the report a copy of the whole dataset, so changes made by the report do
                // not reach the form's data.
                return dataSet.Copy();
			}
		}


		public Dictionary<string, object> ParametersForReport
		{
			get
			{
                // A new dictionary is built on each read from the form title, its flags, the
                // current file path and values held in askRestockResult.
                return new Dictionary<string, object>
                {
                    {"ReportTitle", Text },
                    {"ClearPrintPrevMode", isProduction },
                    {"ClearPrintMode", isSecondRound},
                    {"_DepartmentCode", currentFilePath },
                    {"DateDeb", askRestockResult.StockMinFlag},
                    {"DateFin", askRestockResult.StockMaxFlag},
                    {"CalcDay", askRestockResult.CommCliFlag},
                    {"CalcCoeffMin", askRestockResult.FieldDateValue},
                    {"CalcCoeffMax", askRestockResult.StartDateValue},
                    {"CalcStockUse", askRestockResult.EndDateValue},
                    {"IDSup", askRestockResult.AllRowMatFlag},
                    {"QteSquare", askRestockResult.IdDepotValue},
                    {"QteAchat", askRestockResult.FilterStockValue},
                    {"QteArt", askRestockResult.FilterFouValue}
                };
			}
		}

		public RennoRio.Reporting.StandardPrintableFormEnum StandardPrintableFormType
		{
			get
			{
				// Tells the reporting code that this form prints as the standard Restock report.
				return StandardPrintableFormEnum.Restock;
			}
		}



		public void PrintPrev(PrintPrevEnum PrintMode)
		{
			// Ends the grid's current edit before the standard report is run from this form.
			itemsGrid.EndEditForFlush(annuler);
			ReportingStatic.RunStandardReportFromForm(this, PrintMode);
		}

		#region BeforeGenerateEvent

        /// <summary>
        /// Subscriptions go straight to the beforeGenerateHandler delegate field.
        /// </summary>
        public event BeforeGenerateEventHandler BeforeGenerate
        {
            add { beforeGenerateHandler += value; }
            remove { beforeGenerateHandler -= value; }
        }
		#endregion
	}
}
