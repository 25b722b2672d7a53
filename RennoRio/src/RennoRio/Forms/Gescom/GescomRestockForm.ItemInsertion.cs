/*
 * Fills the rows of a restock grid with article data and manages the grid's row buttons and blank
 * rows. A barcode is looked up with the RESTOCK_SearchArticle procedure, and the row it returns
 * goes to InsertItem. InsertItem copies module fields, queries ART and the depot stock, and raises
 * before and after events, either of which can cancel the insert. Two paint handlers set the open
 * and delete button state for each row from the row's cells. HasPendingChanges reports unsaved
 * rows, and AddRowAfter, ScheduleRowFocus and OnFocusTimerTick add a blank row and move the
 * current cell to it. All of this code shares RestockTable, itemsGrid, sigStock and dataSet.
 */
using System;
using System.Data;
using System.Windows.Forms;
using MercatorApi;
using RennoRio.Sig;
using RennoRio.GridPro;
using DevComponents.DotNetBar.Controls;

namespace RennoRio.Forms.Gescom
{
	//01 --------------------------------------------------------

	public partial class GescomRestockForm : _BaseClasses.BaseForm, Interfaces.IPrintableForm, Interfaces.IStandardPrintableForm
	{
		//02 ----------------------------------------------------

		//autres _________________________________________________________________________________________________________

		/// <summary>
		/// Déclenché au dessin d'une cellule
		/// gère l'image et l'état du bouton d'ouverture selon que l'article est renseigné ou non
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void PaintStockButton(object sender, BeforeCellPaintEventArgs e)
		{
			// Both paint handlers ignore any sender that is not a hidable button column, and each
			// acts on only one column name.
			DataGridViewHidableButtonXColumn col = sender as DataGridViewHidableButtonXColumn;
			if (col == null) return;
			if (col.Name == "c_MagasinOuvrir")
			{
				// A null or whitespace-only barcode shows the zoom image, and the button is
				// enabled only when neither the grid nor the barcode column is read-only. The
				// other branch changes the image only and does not set Enabled.
				if (itemsGrid.Rows[e.RowIndex].Cells["ART_CODEBARRE"].Value == null ||
					itemsGrid.Rows[e.RowIndex].Cells["ART_CODEBARRE"].Value.ToString().Trim() == "")
				{
					col.Image = StringTable.Resources2.zoom;
					col.Enabled = !itemsGrid.ReadOnly && !itemsGrid.Columns["ART_CODEBARRE"].ReadOnly;
				}
				else col.Image = StringTable.Resources2._catch;
			}
		}
		private void UpdateButtonEnabled(object sender, BeforeCellPaintEventArgs e)
		{
			DataGridViewHidableButtonXColumn col = sender as DataGridViewHidableButtonXColumn;
			if (col == null) return;
			if (col.Name == "c_MagasinSupprimer")
			{
				// The delete button is enabled only when ART_REF holds non-blank text.
				col.Enabled = (itemsGrid.Rows[e.RowIndex].Cells["ART_REF"].Value != null &&
					itemsGrid.Rows[e.RowIndex].Cells["ART_REF"].Value.ToString().Trim() != "");
			}
		}

		#region ouverture du stock, recherche et chargement des informations d'un article

		/// <summary>
		/// insertion d'un article à partir d'une ligne de DataTable
		/// </summary>
		/// <param name="dr_sig">ligne de DataTable</param>
		public void InsertItem(DataRow dr_in_dt, DataRow dr_sig)
		{
			// double.MinValue means that no quantity was given, and the overload then writes 1.
			InsertItem(dr_in_dt, dr_sig, double.MinValue);
		}
		public bool InsertItem(DataRow dr_in_dt, DataRow dr_sig, double defaultQ)
		{
			BeforeInsertItemEventArgs ev1 = new BeforeInsertItemEventArgs(dr_sig, dr_in_dt);
			// A cancel here returns false before dr_in_dt is written.
			OnBeforeInsertItem(ev1);
			if (ev1.CancelInsertItem) return false;
			dr_in_dt["ART_REF"] = dr_sig["BarCode"];
			dr_in_dt["ART_DESIGN"] = sigStock.ResolveLocalizedText(dr_sig, Globals.Langue.ToString());
			if (defaultQ == double.MinValue)
			{
				dr_in_dt["RESTOCK_QTE"] = 1;
			}
			else
			{
				dr_in_dt["RESTOCK_QTE"] = defaultQ;
			}
			// A column is copied only when its uppercase name starts with the module prefix,
			// FieldList knows it, and the types agree. For example, a boolean field goes only into
			// a bool column, and a numeric field goes into any numeric column. An exception from
			// one copy is swallowed, so the remaining fields are still copied.
			foreach (DataColumn dc in RestockTable.Columns)
			{
				string cname = dc.ColumnName.ToUpper();
				if (cname.StartsWith(sigStock.Module + "_"))
				{
					if (sigStock.FieldList.ContainsKey(cname))
					{
						if (((sigStock.FieldList[cname].IsBoolean) && (dc.DataType == typeof(bool))) ||
							((sigStock.FieldList[cname].IsDatetime) && (dc.DataType == typeof(DateTime))) ||
							((sigStock.FieldList[cname].IsString) && (dc.DataType == typeof(string))) ||
							((sigStock.FieldList[cname].IsNumeric) && (Api.TypeIsNumeric(dc.DataType))))
						{
							try { Api.SmartReplace(dr_in_dt, cname, dr_sig[cname]); }
							catch { }
						}
					}
				}
			}
			string sel = "";

			// ART_TYPEP is selected when the billing engine's line field list has it; otherwise
			// the constant 'BAS' takes its place.
			if (Globals.EngineBillingAInstance.FieldListLignes.ContainsKey("ART_TYPEP")) sel += ", ART_TYPEP"; else sel += ", 'BAS'";
			sel += " " +
				"from ART " +
				"left outer join F_ARTSTOCK on F_ARTSTOCK.ART_REF = ART.ART_REF " +
				"and F_ARTSTOCK.DEPOT_ID = @DEPOT_ID " +
				"where ART.ART_REF = @ART_REF";
			// The stock join is limited to the depot chosen in askRestockResult.
			DataSet ds = Api.Zselect(Globals.RepDataValue, sel
				, new MercatorSqlParam("@DEPOT_ID", askRestockResult.IdDepotValue, SqlDbType.Char)
				, new MercatorSqlParam("@ART_REF", dr_sig["BarCode"], SqlDbType.Char)
				);
			// A null result returns false, but the reference, design, quantity and module fields
			// written above stay in the row.
			if (ds == null) return false;
			Api.TrimEndDataSet(ds);
			// Three result tables are read. Table 0 gives the article values, and tables 1 and 2
			// give the price and the tariff code, each of which falls back to 0 when its table is
			// empty.
			if (ds.Tables[0].Rows.Count > 0)
			{
				dr_in_dt["ART_CODEBARRE"] = ds.Tables[0].Rows[0]["ART_CODEBARRE"];
				dr_in_dt["ART_EAN"] = ds.Tables[0].Rows[0]["ART_EAN"];
				dr_in_dt["RESTOCK_PRIX"] = ds.Tables[1].Rows.Count == 0 ? 0 : ds.Tables[1].Rows[0]["RESTOCK_PRIX"];
				dr_in_dt["RESTOCK_TARIF_CODE"] = ds.Tables[2].Rows.Count == 0 ? 0 : ds.Tables[2].Rows[0]["RESTOCK_TARIF_CODE"];
				dr_in_dt["TVA_TAUX"] = ds.Tables[0].Rows[0]["TVA_TAUX"];
				dr_in_dt["TARIF_HT"] = ds.Tables[0].Rows[0]["TARIF_HT"];
				dr_in_dt["TARIF_TTC"] = ds.Tables[0].Rows[0]["TARIF_TTC"];
				dr_in_dt["ART_PRIXACH"] = ds.Tables[0].Rows[0]["ART_PRIXACH"];
				dr_in_dt["ART_EMBQTE"] = ds.Tables[0].Rows[0]["ART_EMBQTE"];
				// Packaging quantities 1 to 3 are copied only when the result has the matching
				// column, so a column that is absent keeps its current value.
				for (int i = 1; i <= 3; i++)
				{
					if (ds.Tables[0].Columns.Contains("ART_EMBQTE" + i.ToString()))
					{
						dr_in_dt["ART_EMBQTE" + i.ToString()] = ds.Tables[0].Rows[0]["ART_EMBQTE" + i.ToString()];
					}
				}
				dr_in_dt["ART_TAUXREMISE"] = ds.Tables[0].Rows[0]["ART_TAUXREMISE"];
				// RESTOCK_TYPEP takes the depot minimum stock only when the ART_TYPEP parameter is
				// "BSV".
				if (Globals.ParamsMap["ART_TYPEP"] == "BSV") dr_in_dt["RESTOCK_TYPEP"] = ds.Tables[0].Rows[0]["F_ARTSTOCK_STOCKMIN"];
			}
			else
			{
				// When no article is found, the codes become empty strings, the price becomes 0
				// and the other details become DBNull.
				dr_in_dt["ART_CODEBARRE"] = "";
				dr_in_dt["ART_EAN"] = "";
				dr_in_dt["RESTOCK_PRIX"] = 0;
				dr_in_dt["RESTOCK_TARIF_CODE"] = System.DBNull.Value;
				dr_in_dt["TVA_TAUX"] = System.DBNull.Value;
				dr_in_dt["TARIF_HT"] = System.DBNull.Value;
				dr_in_dt["TARIF_TTC"] = System.DBNull.Value;
				dr_in_dt["ART_PRIXACH"] = System.DBNull.Value;
				dr_in_dt["ART_EMBQTE"] = System.DBNull.Value;
				dr_in_dt["ART_EMBQTE1"] = System.DBNull.Value;
				dr_in_dt["ART_EMBQTE2"] = System.DBNull.Value;
				dr_in_dt["ART_EMBQTE3"] = System.DBNull.Value;
				dr_in_dt["ART_TAUXREMISE"] = System.DBNull.Value;
				dr_in_dt["RESTOCK_TYPEP"] = System.DBNull.Value;
			}
			// In production mode, a row still without a barcode takes the given barcode and EAN
			// from the first row of a dataSet table, provided that barcode is not empty.
			if (isProduction)
			{
				if (dr_in_dt["ART_CODEBARRE"].ToString() == "")
				{
					if (dataSet.Tables[StringTable.StringPool.GetString(131163)].Rows[0]["_givenBarCode"].ToString() != "")
					{
						dr_in_dt["ART_CODEBARRE"] = dataSet.Tables[StringTable.StringPool.GetString(131163)].Rows[0]["_givenBarCode"];
						dr_in_dt["ART_EAN"] = dataSet.Tables[StringTable.StringPool.GetString(131163)].Rows[0]["ART_EAN"];
					}
				}
			}
			// A cancel from the after event returns false, but every value written above stays in
			// the row.
			AfterInsertItemEventArgs ev2 = new AfterInsertItemEventArgs(dr_sig, dr_in_dt);
			OnAfterInsertItem(ev2);
			if (ev2.CancelInsertItem) return false;
			return true;
		}

		/// <summary>
		/// A null result, no matching article or a cancelled insert each reset the captured row
		/// with ResetRow and return false, so a failed scan leaves no partial data.
		/// </summary>
		private bool TryInsertItemByCode(string _strBarCode, DataRow drCapturee, double qdefaut, bool dialoguerSiEchec)
		{
			DataSet _ds = Api.Zselect(Globals.RepDataValue, "RESTOCK_SearchArticle",
				new MercatorSqlParam("@BarCode", _strBarCode, SqlDbType.Char));
			if ((_ds == null) || (_ds.Tables[0].Rows.Count == 0))
			{
				ResetRow(drCapturee);
				return false;
			}
			// Trailing spaces are trimmed before InsertItem copies the source values.
			Api.TrimEndDataTable(_ds.Tables[0]);
			if (!InsertItem(drCapturee, _ds.Tables[0].Rows[0], qdefaut))
			{
				ResetRow(drCapturee);
				return false;
			}
			return true;
		}

		/// <summary>
		/// sert à mettre à jour les informations d'un article quand on a récupéré les nouvelles dans la base
		/// </summary>
		/// <param name="_drToFill">ligne à mettre à jour</param>
		/// <param name="_dr_in_dt">ligne contenant de nouvelles informations</param>
		private void FillItemDetails(DataRow _drToFill, DataRow _dr_in_dt)
		{
			// The two codes are written before the query runs, so they stay in place even when the
			// query returns null.
			Api.SmartReplace(_drToFill, "ART_CODEBARRE", _dr_in_dt["BarCode"]);
			Api.SmartReplace(_drToFill, "ART_EAN", _dr_in_dt["ART_EAN"]);

			DataSet _ds = Api.Zselect(Globals.RepDataValue,
			"SELECT " +
				"ART_CODEBARRE, " +
				"ART_EAN, " +
				"TVA_TAUX, " +
				"TARIF_HT, " +
				"TARIF_TTC, " +
				"ART_PRIXACH, " +
				"ART_EMBQTE0, " +
				"ART_EMBQTE1, " +
				"ART_EMBQTE2, " +
				"ART_EMBQTE3, " +
				"ART_TAUXREMISE, " +
				"ART_TYPEP" +
				" from ART_ART where ART_REF = @BarCode"
			, new MercatorSqlParam("@ART_REF", _drToFill["ART_REF"], SqlDbType.Char)
			, new MercatorSqlParam("@BarCode", _dr_in_dt["BarCode"], SqlDbType.Char));

			if (_ds == null) return;

			Api.TrimEndDataTable(_ds.Tables[0]);
			// The same mapping as in InsertItem is used here, except that the base packaging
			// quantity comes from ART_EMBQTE0.
			if (_ds.Tables[0].Rows.Count > 0)
			{
				Api.TrimEndDataTable(_ds.Tables[0]);
				_drToFill["TVA_TAUX"] = _ds.Tables[0].Rows[0]["TVA_TAUX"];
				_drToFill["TARIF_HT"] = _ds.Tables[0].Rows[0]["TARIF_HT"];
				_drToFill["TARIF_TTC"] = _ds.Tables[0].Rows[0]["TARIF_TTC"];
				_drToFill["ART_PRIXACH"] = _ds.Tables[0].Rows[0]["ART_PRIXACH"];
				_drToFill["ART_EMBQTE"] = _ds.Tables[0].Rows[0]["ART_EMBQTE0"];
				for (int i = 1; i <= 3; i++)
				{
					if (_ds.Tables[0].Columns.Contains("ART_EMBQTE" + i.ToString()))
					{
						_drToFill["ART_EMBQTE" + i.ToString()] = _ds.Tables[0].Rows[0]["ART_EMBQTE" + i.ToString()];
					}
				}
				_drToFill["ART_TAUXREMISE"] = _ds.Tables[0].Rows[0]["ART_TAUXREMISE"];
				if (Globals.ParamsMap["ART_TYPEP"] == "BSV") _drToFill["RESTOCK_TYPEP"] = _ds.Tables[0].Rows[0]["F_ARTSTOCK_STOCKMIN"];
			}
			else
			{
				_drToFill["TVA_TAUX"] = System.DBNull.Value;
				_drToFill["TARIF_HT"] = System.DBNull.Value;
				_drToFill["TARIF_TTC"] = System.DBNull.Value;
				_drToFill["ART_PRIXACH"] = System.DBNull.Value;
				_drToFill["ART_EMBQTE"] = System.DBNull.Value;
				_drToFill["ART_EMBQTE1"] = System.DBNull.Value;
				_drToFill["ART_EMBQTE2"] = System.DBNull.Value;
				_drToFill["ART_EMBQTE3"] = System.DBNull.Value;
				_drToFill["ART_TAUXREMISE"] = System.DBNull.Value;
				// On an empty result, RESTOCK_TYPEP is cleared only under the "BSV" parameter,
				// matching the condition used when it is filled.
				if (Globals.ParamsMap["ART_TYPEP"] == "BSV") _drToFill["RESTOCK_TYPEP"] = System.DBNull.Value;
			}
		}

		#endregion
		#region vérification de lignes modifiées
		private bool HasPendingChanges()
		{
			// A locked form or a disabled magic control reports no pending changes, whatever the
			// rows hold.
			if (isLocked) return false;
			if (!magic.Enabled) return false;
			else
			{
				if (hasPendingChanges) return true;
				foreach (DataRow dr in RestockTable.Rows)
				{
					// Only Added and Modified rows count, so Deleted and Unchanged rows are
					// skipped.
					if (dr.RowState != DataRowState.Added && dr.RowState != DataRowState.Modified) continue;
					return true; //il y a au moins une ligne neuve ou modifiee
				}
			}
			return false; //aucune ligne neuve ou modifiee
		}

		private void DoNothing()
		{
		}

		#endregion
		#region ajout d'une nouvelle ligne, validation d'une demande de scan

		/// <summary>
		/// fonction interne à la classe pour ajouter une nouvelle ligne à une grid et dataTable data
		/// </summary>
		/// <param name="drAfter">null pour une ligne vide, sinon ajoute à la suite de cette ligne</param>
		/// <returns>index de la ligne dans la grid inséré</returns>
		internal int AddRowAfter(DataRow drAfter)
		{
			DataRow drNew = RestockTable.NewRow();
			// The row is reset before it is inserted, so it enters the table holding ResetRow's
			// defaults.
			ResetRow(drNew);
			int idxN;
			// The row is appended when drAfter is null or is the last row; otherwise it is
			// inserted just after drAfter. For example, with five rows and drAfter at index 2, the
			// new row goes to index 3 and 3 is returned.
			if (drAfter == null || drAfter == RestockTable.Rows[RestockTable.Rows.Count - 1])
			{
				RestockTable.Rows.Add(drNew);
				idxN = RestockTable.Rows.Count - 1;
			}
			else
			{
				int idxOld = Api.DataRowIndexInDataTable(drAfter);
				RestockTable.Rows.InsertAt(drNew, idxOld + 1);
				idxN = idxOld + 1;
			}
			return idxN;
		}

		internal void ScheduleRowFocus(int idx)
		{
			// The row index travels as the timer's Tag, and OnFocusTimerTick reads it back.
			RennoRio._BaseClasses.TimerOneShot tos = new RennoRio._BaseClasses.TimerOneShot(OnFocusTimerTick, idx);
		}

		private void OnFocusTimerTick(object sender, EventArgs e)
		{
			RennoRio._BaseClasses.TimerOneShot t = (RennoRio._BaseClasses.TimerOneShot)sender;
			int idx = Convert.ToInt32(t.Tag);
			// The returned table index is used directly as the grid row index, which relies on the
			// grid keeping the table's row order.
			int r = AddRowAfter(RestockTable.Rows[idx]);
			itemsGrid.CurrentCell = itemsGrid.Rows[r].Cells[0];
		}

		private void ImportBarcodeItems(BarcodeTerm.BarcodeTerm barCode)
		{
			// The barcode terminal object does the import itself and receives this form.
			barCode.ProcessImportItems(this);
		}

#endregion
	}
}
