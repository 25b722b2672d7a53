/*
 * TryInsertItem fills an inventory line row from an article row, or rejects the article and clears
 * the line. It first checks the engine state and raises a before-insert event that can cancel. It
 * then copies the article's code, text, amounts and flag, splits serial-tracked articles into one
 * row per serial by calling itself, and picks a lot either from the article row or through
 * LotEngine. Last, it sets the quantity, copies the prefixed fields whose kinds agree, recomputes
 * amounts and raises an after-insert event that can still cancel. Every rejection after the engine
 * checks goes through ResetRow, which clears the line but keeps its identifying values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Data;
using Microsoft.Win32;
using MercatorApi;
using System.Data.OleDb;
using RennoRio.Sig;

namespace RennoRio.Engine.Gescom
{
	public partial class InventoryEngine : IEngineGescom
	{
		//----------------------------------------------------------------------------------
		internal bool TryInsertItem(DataRow Ligne_Article, DataRow Ligne_Inventaire, 
			string Fonction, double Qte, bool AskAdmin, bool PasDeSigLot, DataRow rowlot, bool StockReservatIgnore, RennoRio.Engine.Gescom.Tools.SerialDescriptor Serial)
		{
			// Only a top-level call, with neither a lot row nor a serial descriptor, resets
			// lineIndex. The recursive calls from the serial loop pass a descriptor, so they keep
			// the index the loop uses to track the highest appended row.
			if ( rowlot == null )
                if (Serial == null)
                    lineIndex = -1;

			// Decimal counts given to SmartReplace: Dcm for the quantity and amount column, DcmDev
			// for the three values copied from the article further down.
			int Dcm = Globals.N_DEC_Q;
			int DcmDev = Globals.DEC_DEV_B;
			// Cleared at entry so lastError describes only this call; a failure that sets no
			// message leaves it null.
			lastError = null;
			ErrorRaised = false;

			// These engine-state checks return false without calling ResetRow, so the line keeps
			// its content. Only the later rejections clear it.
			if ( this.WorkingDataSet == null || !this.WorkingDataSet.Tables.Contains(Resources2.StringTable.GetString(267708)) )
			{
				lastError = Resources2.StringTable.GetString(286901);
				return false;
			}
			// The stock sig is needed later for its FieldList and for localized article text, so
			// its absence is a failure too.
			SigStock Sig = (SigStock)_SigsStatic.SigByModule(_SigEnum.STOCK);
			if ( Sig == null )
			{
				lastError = Resources2.StringTable.GetString(70384);
				return false;
			}
			
			if ( LIGNES_D == null )
			{
				lastError = Resources2.StringTable.GetString(287004);
				return false;
			}

			// A handler can veto by setting CancelInsertItem. The article is then nulled, so a
			// veto takes the same path as an unknown article.
			BeforeInsertItemEventArgs ee;
			if ( Ligne_Article != null )
			{
				ee = new BeforeInsertItemEventArgs(Ligne_Article, Ligne_Inventaire);
				RaiseBeforeInsertItem(ee);
				if (ee.CancelInsertItem)
					Ligne_Article = null;
			}
			
			if (Ligne_Article == null)
			{
				ResetRow(Ligne_Inventaire);

				lastError = Resources2.StringTable.GetString(209278);
				return false;
			}
			// No line can be filled while this PIEDS_D value is DBNull or empty. Iif_langue picks
			// one of three messages by Globals.Langue, and a dialog is only shown on desktop with
			// a form.
			if ( this.PIEDS_D[Resources2.StringTable.GetString(1892)] == DBNull.Value || string.IsNullOrEmpty(this.PIEDS_D[Resources2.StringTable.GetString(1892)].ToString()) )
			{
                lastError = _Divers.Iif_langue(Globals.Langue, Resources2.StringTable.GetString(287087), Resources2.StringTable.GetString(287128), Resources2.StringTable.GetString(287159));  
				if ( !MercatorApi.Api.IsWeb && Form != null )
				{
					Dialogs.Stop(lastError);
				}
				return false;
			}
			if (!Convert.ToBoolean(Ligne_Article[Resources2.StringTable.GetString(287200)]))
			{
				// The handler is given Qte unless it is 0 or double.MinValue. In that case the
				// row's quantity is used, read before ResetRow clears it. For example, Qte 0 and
				// row quantity 5 give the handler 5.
				double Qtt = (Qte == 0 || Qte == double.MinValue) ? Convert.ToDouble(Ligne_Inventaire[Resources2.StringTable.GetString(539)]) : Qte;
				ResetRow(Ligne_Inventaire);

				lastError = _Divers.Iif_langue(Globals.Langue, Resources2.StringTable.GetString(287215), Resources2.StringTable.GetString(287286), Resources2.StringTable.GetString(287369));
				if ( notManagedInStockRejectItemHandler != null )
				{
					NotManagedInStockRejectItemEventArgs e = new NotManagedInStockRejectItemEventArgs(Ligne_Article, Ligne_Inventaire, Qtt);
					notManagedInStockRejectItemHandler(this, e );
					// HideMessageBox only suppresses the dialog; the article is rejected either
					// way.
					if ( e.HideMessageBox )
						return false;
				}
				if ( !MercatorApi.Api.IsWeb && Form != null )
				{
					Dialogs.Stop(lastError);
				}
				return false;
			}
			if ( Convert.ToBoolean(Ligne_Article[Resources2.StringTable.GetString(210483)]) )
			{
				// An article with this flag set is refused when the global parameter holds the
				// given value and the engine Type is positive.
				if ( Globals.ParamsMap[Resources2.StringTable.GetString(2608)] == Resources2.StringTable.GetString(2627) && Type > 0 )
				{
					ResetRow(Ligne_Inventaire);
					lastError = _Divers.Iif_langue(Globals.Langue, Resources2.StringTable.GetString(287444), Resources2.StringTable.GetString(287596), Resources2.StringTable.GetString(287772));
					if ( !MercatorApi.Api.IsWeb && Form != null )
					{
						Dialogs.Stop(lastError);
					}
					return false;
				}
            }
			// ------------------------------------------------------------------------------------------------------
			// ok, l'article est connu
			double QteInitiale = Convert.ToDouble(Ligne_Inventaire[Resources2.StringTable.GetString(539)]);
			// The article text comes from its own column when the article table has one, otherwise
			// Sig resolves it for the current language.
			string libart;
			if ( Ligne_Article.Table.Columns.Contains(Resources2.StringTable.GetString(287954)) )
				libart = Ligne_Article[Resources2.StringTable.GetString(287954)].ToString();
			else
				libart = Sig.ResolveLocalizedText(Ligne_Article, Globals.Langue.ToString());
			// Appliquer l'article et ses stats
			MercatorApi.Api.SmartReplace(Ligne_Inventaire, Resources2.StringTable.GetString(4567), Ligne_Article[Resources2.StringTable.GetString(4670)].ToString().TrimEnd());
			MercatorApi.Api.SmartReplace(Ligne_Inventaire, Resources2.StringTable.GetString(4546), libart);
			// The amount column comes from the article row if present, otherwise from QueryAmount
			// with no lot; the lot branches below may query it again.
			if ( Ligne_Article.Table.Columns.Contains(Resources2.StringTable.GetString(214581)) )
				MercatorApi.Api.SmartReplace(Ligne_Inventaire, Resources2.StringTable.GetString(214581), System.Convert.ToDouble(Ligne_Article[Resources2.StringTable.GetString(214581)]), Dcm);
			else
				MercatorApi.Api.SmartReplace(Ligne_Inventaire, Resources2.StringTable.GetString(214581), QueryAmount(Ligne_Article[Resources2.StringTable.GetString(4670)].ToString().TrimEnd(), null), Dcm);
			MercatorApi.Api.SmartReplace(Ligne_Inventaire, Resources2.StringTable.GetString(287967), System.Convert.ToDouble(Ligne_Article[Resources2.StringTable.GetString(287974)]), DcmDev);
			MercatorApi.Api.SmartReplace(Ligne_Inventaire, Resources2.StringTable.GetString(287985), System.Convert.ToDouble(Ligne_Article[Resources2.StringTable.GetString(251673)]), DcmDev);
			MercatorApi.Api.SmartReplace(Ligne_Inventaire, Resources2.StringTable.GetString(287994), System.Convert.ToDouble(Ligne_Article[Resources2.StringTable.GetString(251686)]), DcmDev);
			MercatorApi.Api.SmartReplace(Ligne_Inventaire, Resources2.StringTable.GetString(140088), Ligne_Article[Resources2.StringTable.GetString(210483)]);

			// Set when the quantity has been forced to one unit, so the final quantity step can
			// leave it alone.
			bool serialLine = false;
			if ( !StockReservatIgnore && !MercatorApi.Api.IsWeb )
			{
				if ( this.SerialsRequired )
				{
					if ( Convert.ToBoolean(Ligne_Article[Resources2.StringTable.GetString(210483)]) )
					{
						// Keeps only the sign of the rounded quantity: 3 gives 1, -2 gives -1, and
						// 0 also gives -1.
						double Q = Math.Round(System.Convert.ToDouble(Ligne_Inventaire[Resources2.StringTable.GetString(539)]), Dcm) > 0 ? 1 : -1;
						MercatorApi.Api.SmartReplace(Ligne_Inventaire, Resources2.StringTable.GetString(539), Q, Dcm);
						serialLine = true;

						List<Tools.SerialDescriptor> SerialData = null;

                        // A descriptor passed in (the recursive case) is the only serial.
                        // Otherwise the form builds the list, and with neither the list stays null
                        // and the line is rejected.
                        if (Serial != null)
                        {
                            SerialData = new List<Tools.SerialDescriptor>();
                            SerialData.Add(Serial);
                        }
                        else if (Form != null)
						{
							string dep = MainDepot(Ligne_Inventaire);
							SerialData = SerialEngine.BuildSerialDescriptors(Ligne_Inventaire, libart, Ligne_Article, dep, true, false);
						}
						if ( SerialData == null )
						{
							ResetRow(Ligne_Inventaire);
							return false;
						}
						// The first descriptor writes its serial onto this row. Each further
						// descriptor copies currentRow into a newly appended row and inserts it
						// recursively.
						bool first = true;
						foreach (Tools.SerialDescriptor l in SerialData)
						{
							if (first)
							{
								first = false;
								Ligne_Inventaire[Resources2.StringTable.GetString(15270)] = l.NumSerie;
								this.currentRow = Ligne_Inventaire;
							}
                            else // d'autres lignes à ajouter...
                            {
                                // The merge skips one named column, and the new row then gets the
                                // descriptor's Identifier before the recursive call.
                                int i2 = AppendLine(this.currentRow);
                                MercatorApi.Api.DataRowMerge(Ligne_Inventaire.Table.Rows[i2], this.currentRow, false, new string[] { Resources2.StringTable.GetString(33219) });
                                Ligne_Inventaire.Table.Rows[i2][Resources2.StringTable.GetString(4610)] = l.Identifier;
                                // The recursive call passes Qte as this row's ±1 quantity, so that
                                // call writes ±1 as well. Because it also gets a descriptor, it
                                // neither asks the form for serials nor resets lineIndex.
                                if (!TryInsertItem(Ligne_Article, Ligne_Inventaire.Table.Rows[i2], null, Convert.ToDouble(Ligne_Inventaire[Resources2.StringTable.GetString(539)]), false, false, null, false, l))
                                {
                                    // A row whose recursive insert failed is removed again, so
                                    // only accepted serials stay in the table.
                                    Ligne_Inventaire.Table.Rows.Remove(Ligne_Inventaire.Table.Rows[i2]);
                                }
                                else
                                {
                                    // A later row becomes currentRow, so the next appended row is
                                    // merged from the most recent accepted one.
                                    if (i2 > lineIndex)
                                    {
                                        this.lineIndex = i2;
                                        this.currentRow = Ligne_Inventaire.Table.Rows[i2];
                                    }
								}
							}
						}
					}
				}
			}
			// Lots...
			bool lotFromArticle = false;
			// A non-empty lot value already on the article row is copied as is, and the lot
			// selection below is skipped.
			if (!PasDeSigLot)
            {
				if (this.LotsRequired)
				{
					if (Sig.FieldList.ContainsKey(Resources2.StringTable.GetString(210848)))
					{
						if (Convert.ToBoolean(Ligne_Article[Resources2.StringTable.GetString(210859)]))
						{
							if (Ligne_Article.Table.Columns.Contains(Resources2.StringTable.GetString(4633)))
							{
								if (Ligne_Article[Resources2.StringTable.GetString(4633)].ToString() != "")
								{
									Ligne_Inventaire[Resources2.StringTable.GetString(4633)] = Ligne_Article[Resources2.StringTable.GetString(4633)];
									Ligne_Inventaire[Resources2.StringTable.GetString(4646)] = Ligne_Article[Resources2.StringTable.GetString(4646)];

									// Without an amount column on the article, the amount is
									// queried again for this specific lot.
									if (!Ligne_Article.Table.Columns.Contains(Resources2.StringTable.GetString(214581)))
									{
										MercatorApi.Api.SmartReplace(Ligne_Inventaire, Resources2.StringTable.GetString(214581), QueryAmount(
											Ligne_Article[Resources2.StringTable.GetString(4670)].ToString().TrimEnd(), Ligne_Article[Resources2.StringTable.GetString(4633)].ToString()), Dcm);
									}
									lotFromArticle = true;
								}
							}
						}
					}
				}
			}

            // Without a lot from the article, the desktop path asks LotEngine to select one,
            // unless the SEQUENC flag is set.
            if (!lotFromArticle && !PasDeSigLot && !MercatorApi.Api.IsWeb)
                if (this.LotsRequired)
                    if (Sig.FieldList.ContainsKey(Resources2.StringTable.GetString(210848)))
                        if (Convert.ToBoolean(Ligne_Article[Resources2.StringTable.GetString(210859)]))
                            if (!Convert.ToBoolean(SEQUENC[Resources2.StringTable.GetString(210870)]))
                            {
                                bool StockReserve = false;
                                DataSet Dts = this.LotEngine.SelectLots(
                                    Ligne_Inventaire, Ligne_Article, rowlot, null, libart, StockReserve, 0);
                                // A null result from SelectLots rejects the line.
                                if (Dts == null)
                                {
                                    ResetRow(Ligne_Inventaire);
                                    return false;
                                }
                                // Only lot rows matching this filter count; with none, the line is
                                // rejected.
                                DataRow[] RowsZZZ = Dts.Tables[0].Select(Resources2.StringTable.GetString(288011));
                                if (RowsZZZ.Length == 0)
                                {
                                    ResetRow(Ligne_Inventaire);
                                    return false;
                                }
                                // The first matching row's columns are copied onto the line, and
                                // the marker column is set only if the line table has it.
                                this.LotSubEngine.CopyMatchingColumns(Dts, Ligne_Inventaire, RowsZZZ[0]);
                                if (Ligne_Inventaire.Table.Columns.Contains(Resources2.StringTable.GetString(210885)))
                                    Ligne_Inventaire[Resources2.StringTable.GetString(210885)] = true;

                                // When the PIEDS_D date differs from today, the amount is queried
                                // again for the chosen lot.
                                if (Convert.ToDateTime(PIEDS_D[Resources2.StringTable.GetString(33195)]) != DateTime.Today)
                                {
                                    MercatorApi.Api.SmartReplace(Ligne_Inventaire, Resources2.StringTable.GetString(214581), QueryAmount(Ligne_Article[Resources2.StringTable.GetString(4670)].ToString().TrimEnd(),
                                        RowsZZZ[0][Resources2.StringTable.GetString(4633)].ToString()), Dcm);
                                }
                                // This column is built from two fields of the chosen lot row
                                // joined by a fixed separator string.
                                Ligne_Inventaire[Resources2.StringTable.GetString(4646)] = RowsZZZ[0][Resources2.StringTable.GetString(74378)].ToString() + Resources2.StringTable.GetString(5496) + RowsZZZ[0][Resources2.StringTable.GetString(23616)].ToString();

                                this.currentRow = Ligne_Inventaire;
                            }

			// Qte == double.MinValue means "use the amount column filled above". Any other value,
			// 0 included, is written as the quantity. A serial line keeps its one unit unless the
			// value given is plus or minus one.
			if (!serialLine || Qte == 1 || Qte == -1)
			MercatorApi.Api.SmartReplace(Ligne_Inventaire, Resources2.StringTable.GetString(539),
              Qte == double.MinValue ? Convert.ToDouble(Ligne_Inventaire[Resources2.StringTable.GetString(214581)]) : Qte, Dcm);

            // Impacter les champs F2_ de la ligne Ligne_Inventaire
            foreach ( DataColumn c in Ligne_Inventaire.Table.Columns)
			{
				// A column is copied only when its upper-cased name has the prefix, Sig knows it,
				// and both field lists give it the same kind. A failing copy is skipped so the
				// other fields still go through.
				string f = c.ColumnName.ToUpper();
				if ( f.StartsWith(Resources2.StringTable.GetString(211000)) && Sig.FieldList.ContainsKey(f) )
				{
					if (
						Sig.FieldList[f].IsBoolean && this.DiversData.FieldListLignes[f].IsBoolean ||
						Sig.FieldList[f].IsDatetime && this.DiversData.FieldListLignes[f].IsDatetime ||
						Sig.FieldList[f].IsString && this.DiversData.FieldListLignes[f].IsString ||
						Sig.FieldList[f].IsNumeric && this.DiversData.FieldListLignes[f].IsNumeric)
					{
						try { MercatorApi.Api.SmartReplace(Ligne_Inventaire, f, Ligne_Article[f]); }
						catch {}
					}
				}
			}
			// Amounts are recomputed after every field is set, before the after-insert event.
			UpdateAmounts();

			AfterInsertItemEventArgs r = new AfterInsertItemEventArgs(Ligne_Article, Ligne_Inventaire);
			RaiseAfterInsertItem(r);
			// A veto here clears this line only; rows already appended by the serial loop stay in
			// the table.
			if (r.CancelInsertItem)
			{
				ResetRow(Ligne_Inventaire);
				lastError = Resources2.StringTable.GetString(211670);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Clears the row but keeps the value of the column saved first and restores three values
		/// from PIEDS_D, so a rejected line stays attached to its context. A grid with read-only
		/// columns is also asked to reset the row.
		/// </summary>
		private void ResetRow(DataRow Ligne_Inventaire)
		{
			string artcode = Ligne_Inventaire[Resources2.StringTable.GetString(4610)].ToString();
			MercatorApi.Api.DataRowResetContent(Ligne_Inventaire);
			Ligne_Inventaire[Resources2.StringTable.GetString(281121)] = PIEDS_D[Resources2.StringTable.GetString(281121)];
			Ligne_Inventaire[Resources2.StringTable.GetString(281134)] = PIEDS_D[Resources2.StringTable.GetString(281134)];
			Ligne_Inventaire[Resources2.StringTable.GetString(26560)] = PIEDS_D[Resources2.StringTable.GetString(26560)];
			Ligne_Inventaire[Resources2.StringTable.GetString(4610)] = artcode;
			if (Form != null)
			  if (Form.LinesEditor != null)
				 if (Form.LinesEditor.hasReadOnlyColumns)
				 {
					MovableControls.CommonObjects.LinesEditorReadOnlyColumnStatic.reset_ligne(Form.LinesEditor.Grid, Ligne_Inventaire);
				 }
		}
	}
}
