/*
 * Context-menu handlers for the lines grid. Each reads the grid's current cell or row and either
 * hands the work to Engine (import, group, sort, label run, lot display) or edits LinesTable
 * directly. Each then refreshes read-only columns or totals so the grid matches the new state. The
 * history handler is the longest: it builds a stored-procedure call whose optional arguments
 * depend on the piece, the user and a purchase parameter, and lets a customizer rewrite it. It
 * then shows the result with a unit cost computed per line.
 */
using System.Data;
using System;
using System.Windows.Forms;
using RennoRio;
using RennoRio.Forms;
using MercatorController;
using MercatorApi;

namespace RennoRio.Forms.Billing.BillingObjects
{
	public partial class LinesEditor : System.Windows.Forms.UserControl, RennoRio.MovableControls.Interfaces.IMovableControl, IDisposable, RennoRio.MovableControls.Interfaces.IMovableControlWithEnterStop, RennoRio.MovableControls.Interfaces.IControlWithFocusForEnterStop
	{
		private void ImportPieceFromDialog(object sender, EventArgs e)
		{
			ToolStripMenuItem menu = (ToolStripMenuItem)sender;
			// The menu item's Tag is read as a boolean: true asks for a piece from the opposite
			// side, a purchase when editing a sale and a sale when editing a purchase.
			bool otherSide = Convert.ToBoolean(menu.Tag);
			RennoRio._Dialogs.AskPieceEnum type;
			// Four cases map TypeVA and otherSide to the dialog letter, e.g. Sale with otherSide
			// true gives A; any other TypeVA returns before a dialog is shown.
			if (Engine.TypeVA == RennoRio.Engine.Gescom.Billing.TypeVAEnum.Sale && !otherSide)
				type = _Dialogs.AskPieceEnum.V;
			else if (Engine.TypeVA == RennoRio.Engine.Gescom.Billing.TypeVAEnum.Purchase && !otherSide)
				type = _Dialogs.AskPieceEnum.A;
			else if (Engine.TypeVA == RennoRio.Engine.Gescom.Billing.TypeVAEnum.Sale && otherSide != false)
				type = _Dialogs.AskPieceEnum.A;
			else if (Engine.TypeVA == RennoRio.Engine.Gescom.Billing.TypeVAEnum.Purchase && otherSide != false)
				type = _Dialogs.AskPieceEnum.V;
			else
				return;
			_Dialogs.DialogAskPieceRet dialog = Dialogs.AskPiece(_Divers.Iif_langue(Globals.Langue, "Sélectionnez la provenance des lots", "Select lots source", "Seleccione la proveniente de lotes"), type, Engine.Type, true, true);
			// A null result or a dialog Type of 5 ends the import with nothing changed.
			if (dialog == null || dialog.Type == 5)
				return;
			// The lookup key is the journal padded right to 5 characters followed by the piece
			// number padded left to 10, e.g. journal "VE" and piece 42 give "VE   " then eight
			// spaces and "42".
			string label = MercatorController.xFunctions.xLookUpString("GS_ENTETE" + type.ToString(), "RS_LIBELLE", Convert.ToString(dialog.Journal.PadRight(5)) + dialog.Piece.ToString().PadLeft(10), "DO_DOMAINE=4 AND RS_REF='0000000000'");
			// An empty label means no matching lot header was found, so the user is stopped.
			if (label == string.Empty)
			{
				Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Attention : Il n'existe aucun lot pour cette pièce !", "Warning: There is no lot on this piece !", "Atencion : No hay lotes con este documento !"));
				return;
			}
			int selectedRowIndex;
			DataRow importRow;
			// importRow is null on both branches; only the insertion index differs, -1 when no
			// cell is selected.
			if ((grid.CurrentCell == null))
			{
				selectedRowIndex = -1;
				importRow = null;
			}
			else
			{
				selectedRowIndex = grid.CurrentCell.RowIndex;
				importRow = null;
			}
			// The side passed to the import is derived back from the dialog letter, so A imports
			// as Purchase and V as Sale.
			Globals.EngineBillingVAInstance.BillingImport(Engine, (type == _Dialogs.AskPieceEnum.A ? RennoRio.Engine.Gescom.Billing.TypeVAEnum.Purchase : RennoRio.Engine.Gescom.Billing.TypeVAEnum.Sale), dialog.Type, label, dialog.Journal, dialog.Piece, selectedRowIndex, importRow);
			RefreshReadOnlyColumns();
		}
		
		private void GroupLines(object sender, EventArgs e)
		{
			// Drops the current cell before Engine.Group changes the lines, so the grid holds no
			// position in a row that moves; the returned flag is not used.
			grid.CurrentCell = null;
			bool grouped = Engine.Group();
			RefreshReadOnlyColumns();
		}
		
		private void SortByGridColumn(object sender, EventArgs e)
		{
			if ((grid.CurrentCell != null))
			{
				// Columns with no DataPropertyName are not bound to a field, so nothing is sorted
				// for them.
				if (! string.IsNullOrEmpty(grid.Columns[grid.CurrentCell.ColumnIndex].DataPropertyName))
				{
					// The property name is read before CurrentCell is cleared, since
					// grid.CurrentCell is null afterwards.
					string propertyName = grid.Columns[grid.CurrentCell.ColumnIndex].DataPropertyName;
					grid.CurrentCell = null;
					Engine.Sort(propertyName);
					RefreshReadOnlyColumns();
				}
			}
		}
		
		private void ApplyValueToRows(object sender, EventArgs e)
		{
			ToolStripMenuItem menu = (ToolStripMenuItem)sender;
			string format;
			// The input format follows the DL_QTE column's display format when that column exists,
			// otherwise "D" plus DEC_DEV_B.
			if ((grid.Columns.Contains("DL_QTE")))
				format = ((RennoRio.GridPro.DataGridViewDoubleTextBoxColumn)grid.Columns["DL_QTE"]).DisplayFormat;
			else
				format = "D" + Globals.DEC_DEV_B.ToString();
			string message = _Divers.Iif_langue(Globals.Langue, "Saisissez la quantité à répartir pour ce bouton", "Specify quantity to spread for button", "Indique la cantidad a repartir para el boton");
			// Tag holds a suffix appended to "DL_QTE"; an empty tag targets DL_QTE itself. The
			// replacement only alters the French text, the only one containing "ce bouton".
			if (menu.Tag.ToString() != "")
				message = message.Replace("ce bouton", "le bouton " + menu.Tag.ToString());
			double value = Dialogs.AskDouble(message, 0, format);
			// Double.MinValue is treated as a cancelled dialog.
			if (value == System.Double.MinValue)
				return;
			// Rows with DL_POINTLIVRE above 0 get the value; if there are none, every row does.
			DataRow[] rows = LinesTable.Select("DL_POINTLIVRE > 0");
			if (rows.Length == 0)
				rows = LinesTable.Select();
			double oldValue;
			foreach (DataRow dataRow in rows)
			{
				oldValue = Convert.ToDouble(dataRow["DL_QTE" + menu.Tag.ToString()]);
				dataRow["DL_QTE" + menu.Tag.ToString()] = value;
				// Each change is reported with its old and new value and the row's position in
				// LinesTable.
				Engine.RaiseAllowanceChanged(oldValue, value, LinesTable.Rows.IndexOf(dataRow), grid);
			}
			// Totals are recomputed once, after all rows are written.
			RefreshTotals();
		}
		
		private void CheckLinesOption(object sender, EventArgs e)
		{
			// The returned flag is not used.
			bool done = Engine.RunItemLabels(true);
		}
		
		internal void ShowPieceHistory(object sender, EventArgs e)
		{
			// History requires a number in PIEDS (GP_NUMEROFACTURE for sales, GP_NUMEROSOUCHE
			// otherwise), a current row and a non-empty DL_DESIGN.
			if (Engine.PIEDS[Engine.TypeVA == RennoRio.Engine.Gescom.Billing.TypeVAEnum.Sale ? "GP_NUMEROFACTURE" : "GP_NUMEROSOUCHE" ].ToString() != string.Empty)
			{
				if ((grid.CurrentRow != null))
				{
					if (grid.Columns.Contains("DL_DESIGN"))
					{
						if (grid.CurrentRow.Cells["DL_DESIGN"].Value.ToString() != string.Empty)
						{
							// 1900-01-01 means no date; only a PARAMETREACHAT that parses to a
							// later date adds @DATE. A failed parse leaves fromDate at
							// DateTime.MinValue, which also omits it.
							DateTime fromDate = new DateTime(1900, 1, 1);
							if (Globals.ParamsMap.ContainsKey("PARAMETREACHAT"))
							{
								if (Globals.ParamsMap["PARAMETREACHAT"] != "")
								{
									bool parsed = DateTime.TryParse(Globals.ParamsMap["PARAMETREACHAT"], out fromDate);
								}
							}
							string typeLetter = Engine.TypeVA == RennoRio.Engine.Gescom.Billing.TypeVAEnum.Purchase ? "A" : "V";
							// @CODEARTICLE is named only when Engine.Piece is non-zero, and @REP
							// only when the user has a US_REP value.
							string format = "EXEC PROC_DOCUMENTMECAO1 @IDENT = '" + typeLetter + "', @PIECES = @PIECES, @NUMERO = @NUMERO, @NUMERO2 = @NUMERO2, @NUMERO3 = @NUMERO3"
								+ (Engine.Piece != 0L ? ", @CODEARTICLE = @CODEARTICLE" : "")
								+ ", @ARTICLE2 = @ARTICLE2, @ARTICLE3 = @ARTICLE3"
								+ (fromDate > new DateTime(1900, 1, 1) ? ", @DATE = @DATE" : "")
								+ (Globals.CurrentUser["US_REP"].ToString() != "" ? ", @REP = @REP" : "")
								+ ", @TYPE = '" + typeLetter + "'";
							string formatSql = format;
							// For purchases this removes the two remainder column pairs and swaps
							// GP_NUMEROFACTURE for GP_NUMEROSOUCHE wherever they occur in the
							// text.
							if (Engine.TypeVA == RennoRio.Engine.Gescom.Billing.TypeVAEnum.Purchase)
								formatSql = formatSql.Replace(", GP_RELIQUATACHAT, GP_RELIQUATVENTE", "").Replace(", GP_MONTANTACHTERRELIQ, GP_MONTANTVENTTERRELIQ", "").Replace("GP_NUMEROFACTURE", "GP_NUMEROSOUCHE");
							if (Engine.Customizer != null)
							{
								// A customizer rewrites the command only if it implements
								// IStringUpdater.
								if (Engine.Customizer is RennoRio.ICustomizers.IStringUpdater)
									formatSql = ((RennoRio.ICustomizers.IStringUpdater)Engine.Customizer).StringUpdate(formatSql);
							}
							
							// @ARTICLE2 is GP_SOUCHE of the first PIEDS2 row, or 0 when PIEDS2 is
							// null or empty.
							DataSet ds = MercatorApi.Api.Zselect(Globals.RepDataValue, formatSql, 
							new MercatorApi.MercatorSqlParam("@PIECES", grid.CurrentRow.Cells["DL_DESIGN"].Value, SqlDbType.Char), 
							new MercatorApi.MercatorSqlParam("@NUMERO", Engine.PIEDS[Engine.TypeVA == RennoRio.Engine.Gescom.Billing.TypeVAEnum.Sale ? "GP_NUMEROFACTURE" : "GP_NUMEROSOUCHE" ], SqlDbType.Char), 
							new MercatorApi.MercatorSqlParam("@DATE", fromDate), 
							new MercatorApi.MercatorSqlParam("@NUMERO2", Engine.Id, SqlDbType.Char), 
							new MercatorApi.MercatorSqlParam("@NUMERO3", Engine.Journal, SqlDbType.Char), 
							new MercatorApi.MercatorSqlParam("@CODEARTICLE", Engine.Piece), 
							new MercatorApi.MercatorSqlParam("@ARTICLE2", ((Engine.PIEDS2 == null) ? 0 : ((Engine.PIEDS2.Count > 0) ? Engine.PIEDS2[0]["GP_SOUCHE"] : 0))), 
							new MercatorApi.MercatorSqlParam("@ARTICLE3", Engine.PIEDS["GP_NUMLIAISONPIED"], SqlDbType.Char),
							new MercatorApi.MercatorSqlParam("@REP", Globals.CurrentUser["US_REP"].ToString())
							);
							if ((ds == null))
								return;
							// A null result returns silently; an empty table shows message 7
							// first.
							if (ds.Tables[0].Rows.Count == 0)
							{
								Dialogs.Stop(MercatorApi.Api.Iif_langue(Globals.Langue, 7));
								return;
							}

							MercatorApi.Api.TrimEndDataTable(ds.Tables[0]);
							ds.Tables[0].Columns.Add("PUMP_REVIENT", typeof(System.Double));
							DataRow dr;
							System.Double qte;
							System.Double pump;
							foreach (DataRow dr2 in ds.Tables[0].Rows) {
								dr = (DataRow)dr2;
								qte = System.Convert.ToDouble(dr["DL_QTE"]);
								pump = System.Convert.ToDouble(dr["PUMP"]);
								// Unit cost is PUMP / DL_QTE rounded to DEC_DEV_B, e.g. 25 / 4
								// with 2 decimals gives 6.25. A zero quantity gives 0 instead of
								// dividing.
								if (qte == 0.0)
								{
									dr["PUMP_REVIENT"] = 0;
								}
								else
								{
									dr["PUMP_REVIENT"] = System.Math.Round(pump / qte, Globals.DEC_DEV_B);
								}
								// With ";20;" in OptionsValue, a REMISE line with GP_SOUCHE 2 or
								// 3, an empty DL_REMISE and a true BRISTOMHT shows REMDIRMONTANT
								// as DL_QTE. PUMP_REVIENT has already been computed from the
								// original quantity.
								if (Globals.OptionsValue.IndexOf(";20;") > -1)
								{
									if (dr["DL_REGIMETAXE"].ToString() == "REMISE")
									{
										if ((System.Convert.ToInt32(dr["GP_SOUCHE"]) == 3) || (System.Convert.ToInt32(dr["GP_SOUCHE"]) == 2))
										{
											if (dr["DL_REMISE"].ToString() == "")
											{
												if (System.Convert.ToBoolean(dr["BRISTOMHT"]))
												{
													dr["DL_QTE"] = dr["REMDIRMONTANT"];
												}
											}
										}
									}
								}
							}
							// The window gets the result table, the item design and the tiers code
							// read from the column named by SigCliFou.Letter1 plus "_TIERS".
							RennoRio.Forms.Billing.BillingForms.HistoLignesForm histo = new RennoRio.Forms.Billing.BillingForms.HistoLignesForm(((DataSet)ds).Tables[0], xFunctions.xDesign(grid.CurrentRow.Cells["DL_DESIGN"].Value.ToString()), Engine.TIERS[Engine.SigCliFou.Letter1 + "_TIERS"].ToString());
							histo.Show(Globals.ScreenWindow);
						}
					}
				}
			}
		}
		
		private void ShowLotDetails(object sender, EventArgs e)
		{
			if ((grid.CurrentRow != null))
			{
				// The grid row index is used directly as the LinesTable row index, and lot details
				// open only when CBARCODE is non-empty.
				if ((LinesTable.Rows[grid.CurrentRow.Index]["CBARCODE"].ToString() != string.Empty)) 
					Engine.lotEngine.ShowLot(LinesTable.Rows[grid.CurrentRow.Index]["DL_DESIGN"].ToString(), LinesTable.Rows[grid.CurrentRow.Index]["CBARCODE"].ToString());
			}
		}
	}
}
