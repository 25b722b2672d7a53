/*
 * Recomputes a billing document in place: it renumbers the lines in scope, derives each line's
 * unit value and amount, then accumulates totals, per-rate bases and taxes, charges, and converted
 * and euro amounts onto the header row. There are two calculation paths. The default path adds tax
 * on top of line amounts, while TYPE_V 6 extracts tax from amounts that already include it and
 * pushes the rounding remainder onto the largest tax slot. Before and after events bracket the
 * work, and two optional hooks can replace the built-in unit value and amount formulas. When the
 * main header is processed, the form's line grids and the lot and serial engines are refreshed,
 * and a change in the header total resets payment confirmation.
 */
using System;
using System.Data;
using System.Windows.Forms;

using System.Management;

using MercatorApi;
using MercatorController;
using MercatorHtml;
using RennoRio.Interfaces;
using System.Linq;
using static RennoRio.Dialogs;


namespace RennoRio.Engine.Gescom
{
	public partial class BillingEngine: IEngineGescom, IEngine, IDisposable, IBillingEngine
	{
		// --------------------------------------------------------------------
		internal bool RecomputeDocumentRow(DataRow PIED, DataTable LIGNE)
		{
			// The method returns true on every path, so the result never shows whether work was
			// done. In read-only mode no row, event or grid is touched.
			if (isReadOnly) return true;

			// Update the comparison DataTable
			if (PIED == PIEDS_COMPARE) Api.DataRowMerge(PIEDS_COMPARE, PIEDS);

			// SUBSTRAC and BASES define the scope for the rest of the method. BASES is the ordered
			// set of rows walked by every per-line loop. SUBSTRAC is a filter prefix joined to
			// further conditions for Compute and the per-rate views; it is empty when the whole
			// table is in scope.
			string SUBSTRAC;
			DataRow[] BASES;
			// For the secondary line table, only rows whose three key columns equal the header's
			// belong to this document. Two keys are compared as text and one as Int64, and
			// numbering and totals are restricted to those rows.
			if (LIGNE == LIGNES2)
			{
				int SEQ = 1;
				foreach (DataRow RECORD in LIGNE.Rows)
				{
					if (RECORD[Resources2.StringTable.GetString(4610)].ToString() == PIED[Resources2.StringTable.GetString(4610)].ToString())
						if (RECORD[Resources2.StringTable.GetString(23601)].ToString() == PIED[Resources2.StringTable.GetString(23601)].ToString())
							if (Convert.ToInt64(RECORD[Resources2.StringTable.GetString(26560)]) == Convert.ToInt64(PIED[Resources2.StringTable.GetString(26560)]))
							{
								// Matching rows are renumbered 1..n in table order, and
								// non-matching rows keep their value. Example: with rows A, B, C
								// where only B belongs to another header, A gets 1, C gets 2 and B
								// is untouched.
								Api.SmartReplace(RECORD, Resources2.StringTable.GetString(102271), SEQ);
								SEQ++;
							}
				}
				// The key values are inserted into the filter expression after passing through
				// Api.UnquoteSql, and the numeric key is inserted as it is.
				SUBSTRAC = string.Format(Resources2.StringTable.GetString(233713),
					Api.UnquoteSql(PIED[Resources2.StringTable.GetString(4610)].ToString()),
					Api.UnquoteSql(PIED[Resources2.StringTable.GetString(23601)].ToString()),
					PIED[Resources2.StringTable.GetString(26560)]);
				// Select sorts by the sequence column just rewritten, so BASES follows the
				// numbering from the loop above.
				BASES = LIGNE.Select(SUBSTRAC, Resources2.StringTable.GetString(102271));
				// The suffix is appended after Select so that SUBSTRAC can be prefixed to the
				// extra conditions used later in Compute and the DataView filters.
				SUBSTRAC += Resources2.StringTable.GetString(140003);
			}
			else
			{
				int SEQ = 1;
				foreach (DataRow RECORD in LIGNE.Rows)
				{
					// The main line table is treated as belonging wholly to the header, so every
					// row is renumbered from 1 in table order.
					Api.SmartReplace(RECORD, Resources2.StringTable.GetString(102271), SEQ);
					SEQ++;
				}
				SUBSTRAC = "";
				// An empty filter with a sort selects every row, ordered by the fresh numbering.
				BASES = LIGNE.Select("", Resources2.StringTable.GetString(102271));
			}
			// Taken before any recomputation so that the end of the method can tell whether the
			// header total changed.
			double OLD_TOTAL = Convert.ToDouble(PIED[Resources2.StringTable.GetString(26526)]);

			// The flag given to listeners is true only when both the main header and the main line
			// table are being recomputed.
			RaiseBeforeUpdateAmounts(PIED, LIGNE, PIED == PIEDS && LIGNE == LIGNES);

			int DEC_Q = Globals.N_DEC_Q;
			int PIECE_TYPE = Convert.ToInt32(PIED[Resources2.StringTable.GetString(9782)]);
			// NDEC is the header's own rounding precision for amounts. DEC_Q is the global
			// precision used for unit values and TOTAL_DEVISE.
			int NDEC = Convert.ToInt32(PIED[Resources2.StringTable.GetString(26571)]);
			int TYPE_V = Convert.ToInt32(PIED[Resources2.StringTable.GetString(26779)]);

			// The main header uses the engine's Conversion value. Any other header row supplies
			// its own rate from a column.
			double CONV = PIED == PIEDS ? Conversion : Convert.ToDouble(PIED[Resources2.StringTable.GetString(29513)]);

			// Verification Type V
			if (TYPE_V < 0 || TYPE_V > (typeVa == Billing.TypeVAEnum.Sale ? 6 : 5))
			{
				// TYPE_V is accepted from 0 to 6 for sales and from 0 to 5 otherwise; anything
				// else is forced to 1, both locally and in the row. Example: a purchase header
				// holding 6 is rewritten to 1 and takes the default path.
				TYPE_V = 1;
				PIED[Resources2.StringTable.GetString(26779)] = 1;
			}
			if (TYPE_V == 6)
			{
				// In mode 6 these three header fields are reset to zero before any computation.
				// The mode-6 path never rebuilds them from the lines.
				Api.SmartReplace(PIED, Resources2.StringTable.GetString(122015), 0d, NDEC);
				Api.SmartReplace(PIED, Resources2.StringTable.GetString(113996), 0d, NDEC);
				Api.SmartReplace(PIED, Resources2.StringTable.GetString(114015), 0d, NDEC);
			}

			// Prix unitaires
			if (quantityColumn == Resources2.StringTable.GetString(148825))
			{
				// Unit values are derived by division only when quantityColumn is this particular
				// column. Rows whose divisor rounds to zero at five decimals keep their current
				// unit value. Example: 12.5 divided by 5 gives 2.5, rounded to DEC_Q.
				foreach (DataRow Row in BASES)
				{
					if (Math.Round(Convert.ToDouble(Row[Resources2.StringTable.GetString(153516)]), 5) != 0)
						Api.SmartReplace(Row, Resources2.StringTable.GetString(539),
							Math.Round(Convert.ToDouble(Row[Resources2.StringTable.GetString(148825)]) / Convert.ToDouble(Row[Resources2.StringTable.GetString(153516)]), DEC_Q), DEC_Q);
				}
			}
			else if (CallInsertLigneMethod != null)
			{
				foreach (DataRow Row in BASES)
					Api.SmartReplace(Row, Resources2.StringTable.GetString(539),
						Convert.ToDouble(CallInsertLigneMethod.Invoke(null, new object[] { this, Row })), DEC_Q);
			}

			// Aggregated before the amount loop, so it reads line values as they stand here. It is
			// only written to the header near the end, rounded to DEC_Q.
			double TOTAL_DEVISE = Api.ConvertToDouble(LIGNE.Compute(Resources2.StringTable.GetString(265091), SUBSTRAC + Resources2.StringTable.GetString(265104)));

			// SAME_DETAIL needs Type above 1 and the same field registered for both headers and
			// lines. It acts only when the main line table is processed, and it then copies the
			// value from PIEDS, not from PIED.
			bool SAME_DETAIL = Type > 1 &&
				billing.FieldListPieds.ContainsKey(Resources2.StringTable.GetString(121846)) &&
				billing.FieldListLignes.ContainsKey(Resources2.StringTable.GetString(121846));

			// Calcul des montants
			foreach (DataRow Row in BASES)
			{
				// Rows with this flag set are skipped here. Their amount is later filled from the
				// running CUMUL_KIT total instead of quantity and price.
				if (!Convert.ToBoolean(Row[Resources2.StringTable.GetString(209494)]))
				{
					// Without an update hook the built-in cascade formula is used. With a hook,
					// its converted result replaces the amount entirely and the discount columns
					// are not read.
					if (CallUpdateLigneMethod == null)
					{
						// Remise cascade
						double R1 = 1, R2 = 1, R3 = 1;
						// Each optional cascade factor defaults to 1 when its column is missing.
						// The presence check is made on LIGNES even when LIGNE is the secondary
						// table.
						if (LIGNES.Columns.Contains(Resources2.StringTable.GetString(140167))) R1 = (100 - Convert.ToDouble(Row[Resources2.StringTable.GetString(140167)])) / 100;
						if (LIGNES.Columns.Contains(Resources2.StringTable.GetString(140182))) R2 = (100 - Convert.ToDouble(Row[Resources2.StringTable.GetString(140182)])) / 100;
						if (LIGNES.Columns.Contains(Resources2.StringTable.GetString(140197))) R3 = (100 - Convert.ToDouble(Row[Resources2.StringTable.GetString(140197)])) / 100;

						// amount = quantity × price × (1 − d/100) × R1 × R2 × R3, rounded to NDEC.
						// Example: quantity 2, price 50, d 10 and R1 from 5 give 2 × 50 × 0.9 ×
						// 0.95 = 85.5.
						Api.SmartReplace(Row, Resources2.StringTable.GetString(140156), Math.Round(Convert.ToDouble(Row[quantityColumn]) *
							Convert.ToDouble(Row[Resources2.StringTable.GetString(4628)]) * ((100 - Convert.ToDouble(Row[Resources2.StringTable.GetString(122070)])) / 100) * R1 * R2 * R3, NDEC), NDEC);
					}
					else
						Api.SmartReplace(Row, Resources2.StringTable.GetString(140156),
							Convert.ToDouble(CallUpdateLigneMethod.Invoke(null, new object[] { this, Row })), NDEC);
				}

				if (SAME_DETAIL && LIGNE == LIGNES)
					Api.SmartReplace(Row, Resources2.StringTable.GetString(121825), PIEDS[Resources2.StringTable.GetString(121825)]);
			}

			// Totaux
			double TOTAL_LIGNES = 0;
			// CUMUL_KIT accumulates plain line amounts between flagged rows. NB_LIGNES counts
			// plain lines, and NB_ARTICLES counts only those with a non-empty value in the column
			// checked below.
			double CUMUL_KIT = 0;
			double TOTAL_REMISABLE = 0;
			int NB_LIGNES = 0;
			int NB_ARTICLES = 0;

			if (TYPE_V != 6)
			{
				// Totals are accumulated in BASES order, which matters for flagged rows: each one
				// receives whatever CUMUL_KIT holds when it is reached.
				foreach (DataRow Row in BASES)
				{
					if (Convert.ToBoolean(Row[Resources2.StringTable.GetString(209494)]))
					{
						Api.SmartReplace(Row, Resources2.StringTable.GetString(140156), CUMUL_KIT, NDEC);
						if (Globals.ParamsMap[Resources2.StringTable.GetString(265135)] != Resources2.StringTable.GetString(1878))
							CUMUL_KIT = 0;
					}
					else
					{
						// TOTAL_LIGNES includes every plain line. TOTAL_REMISABLE leaves out rows
						// whose flag below is true, and the same flag also keeps a row out of the
						// PORT reduction in the tax loop.
						TOTAL_LIGNES += Convert.ToDouble(Row[Resources2.StringTable.GetString(140156)]);
						if (!Convert.ToBoolean(Row[Resources2.StringTable.GetString(122083)]))
							TOTAL_REMISABLE += Convert.ToDouble(Row[Resources2.StringTable.GetString(140156)]);
						CUMUL_KIT += Convert.ToDouble(Row[Resources2.StringTable.GetString(140156)]);
						NB_LIGNES++;
						if (Row[Resources2.StringTable.GetString(4525)].ToString() != "")
							NB_ARTICLES++;

						// Converted net line amount: the amount reduced by the header percentage,
						// times CONV, rounded to DEC_DEV_B. Example: amount 200, percentage 5 and
						// CONV 1.1 give 0.95 × 200 × 1.1 = 209.
						Api.SmartReplace(Row, Resources2.StringTable.GetString(265156),
							Math.Round((100 - Convert.ToDouble(PIED[Resources2.StringTable.GetString(121994)])) / 100 * Convert.ToDouble(Row[Resources2.StringTable.GetString(140156)]) * CONV, Globals.DEC_DEV_B), Globals.DEC_DEV_B);

						// The second converted column is only maintained for sales. For purchases,
						// and for TYPE_V 0, it is not written on this path.
						if (typeVa == Billing.TypeVAEnum.Sale)
						{
							// Mode 1 adds the line's rate as a percentage on top of the converted
							// net amount. Example: 209 at rate 20 gives 250.8. When the charges
							// field exists, the row's charge product is added before rounding,
							// taken without CONV.
							if (TYPE_V == 1)
							{
								if (!billing.FieldListLignes.ContainsKey(Resources2.StringTable.GetString(209818)))
									Api.SmartReplace(Row, Resources2.StringTable.GetString(234074),
										Math.Round((100 - Convert.ToDouble(PIED[Resources2.StringTable.GetString(121994)])) / 100 * Convert.ToDouble(Row[Resources2.StringTable.GetString(140156)]) * CONV *
											(1 + Convert.ToDouble(Row[Resources2.StringTable.GetString(122053)]) / 100), Globals.DEC_DEV_B), Globals.DEC_DEV_B);
								else
									Api.SmartReplace(Row, Resources2.StringTable.GetString(234074),
										Math.Round(Convert.ToDouble(Row[Resources2.StringTable.GetString(539)]) * Convert.ToDouble(Row[Resources2.StringTable.GetString(209844)]) +
											(100 - Convert.ToDouble(PIED[Resources2.StringTable.GetString(121994)])) / 100 * Convert.ToDouble(Row[Resources2.StringTable.GetString(140156)]) * CONV *
											(1 + Convert.ToDouble(Row[Resources2.StringTable.GetString(122053)]) / 100), Globals.DEC_DEV_B), Globals.DEC_DEV_B);
							}
							else if (TYPE_V > 1)
							{
								// Modes 2 to 5 store the converted net amount without the rate,
								// plus the charge product without CONV when the charges field
								// exists.
								if (!billing.FieldListLignes.ContainsKey(Resources2.StringTable.GetString(209818)))
									Api.SmartReplace(Row, Resources2.StringTable.GetString(234074),
										Convert.ToDouble(Row[Resources2.StringTable.GetString(265156)]), Globals.DEC_DEV_B);
								else
									Api.SmartReplace(Row, Resources2.StringTable.GetString(234074),
										Math.Round(Convert.ToDouble(Row[Resources2.StringTable.GetString(539)]) * Convert.ToDouble(Row[Resources2.StringTable.GetString(209844)]) +
											Convert.ToDouble(Row[Resources2.StringTable.GetString(265156)]), Globals.DEC_DEV_B), Globals.DEC_DEV_B);
							}
						}
					}
				}

				// Calcul total des frais
				double CHARGES = 0;
				// Charges are summed over every row in BASES, flagged rows included, with each
				// product rounded to NDEC before adding. Without the charges field, both values
				// stay 0.
				double CHARGES_CONV = 0;
				if (billing.FieldListLignes.ContainsKey(Resources2.StringTable.GetString(209818)))
				{
					foreach (DataRow Row in BASES)
						CHARGES += Math.Round(Convert.ToDouble(Row[Resources2.StringTable.GetString(539)]) * Convert.ToDouble(Row[Resources2.StringTable.GetString(209844)]), NDEC);
					CHARGES_CONV = Math.Round(CHARGES * CONV, Globals.DEC_DEV_B);
				}

				// Calcul des TVA
				DataView ARTICLE = new DataView(LIGNE, SUBSTRAC + Resources2.StringTable.GetString(265177), Resources2.StringTable.GetString(122053), DataViewRowState.CurrentRows);
				// The view filters with SUBSTRAC plus its own condition and is sorted by rate.
				// ToTable with distinct set then yields one row per rate in ascending order, and
				// each row becomes a bucket for its accumulated base.
				DataTable CUMUL = ARTICLE.ToTable(true, Resources2.StringTable.GetString(122053));
				CUMUL.Columns.Add(Resources2.StringTable.GetString(265244), typeof(double));
				foreach (DataRow TVA in CUMUL.Rows)
				{
					TVA[Resources2.StringTable.GetString(265244)] = 0;
					// Rows are matched to a bucket through Api.DataTableSelectDouble, with 2 as
					// its precision argument and the same filter as the view.
					foreach (DataRow ART in Api.DataTableSelectDouble(LIGNE, Resources2.StringTable.GetString(122053), Convert.ToDouble(TVA[Resources2.StringTable.GetString(122053)]), 2, SUBSTRAC + Resources2.StringTable.GetString(265177)))
					{
						double PORT;
						// PORT is the share of a line kept in the base. It is 100 minus the
						// header's percentage when the row is not excluded and either the
						// parameter differs from the compared value or the header flag is set;
						// otherwise it is 100.
						if (!Convert.ToBoolean(ART[Resources2.StringTable.GetString(122083)]) &&
							(Globals.ParamsMap[Resources2.StringTable.GetString(113869)] != Resources2.StringTable.GetString(10951) || Convert.ToBoolean(PIED[Resources2.StringTable.GetString(151914)])))
							PORT = 100 - Convert.ToDouble(PIED[Resources2.StringTable.GetString(122015)]);
						else
							PORT = 100;

						// base += amount × PORT × (100 − header percentage) / 10000. Example:
						// amount 100, PORT 98 and percentage 5 give 100 × 98 × 95 / 10000 = 93.1.
						TVA[Resources2.StringTable.GetString(265244)] = Convert.ToDouble(TVA[Resources2.StringTable.GetString(265244)]) +
							Convert.ToDouble(ART[Resources2.StringTable.GetString(140156)]) * PORT * (100 - Convert.ToDouble(PIED[Resources2.StringTable.GetString(121994)])) / 10000;
					}
				}

				double TOTAL_HT = 0;
				double TOTAL_TVA = 0;
				// The header has nine rate slots, filled in ascending rate order. A tenth or later
				// distinct rate gets no slot and adds nothing to TOTAL_HT. Unused slots are
				// written as zero, which clears values from an earlier recompute.
				for (int C = 1; C <= 9; C++)
				{
					DataRow LA_TVA = null;
					if (C <= CUMUL.Rows.Count) LA_TVA = CUMUL.Rows[C - 1];

					// TYPE_V 2 and 3, and 4 for sales, write empty slots and no tax. They still
					// add each unrounded base to TOTAL_HT, so TOTAL_TVA stays 0.
					if (TYPE_V != 2 && TYPE_V != 3 && (typeVa != Billing.TypeVAEnum.Sale || TYPE_V != 4))
					{
						// Each slot's base is rounded to NDEC and its rate to 2 decimals; the tax
						// is computed from the unrounded base. Example: base 93.1 at rate 20 gives
						// tax 18.62.
						Api.SmartReplace(PIED, Resources2.StringTable.GetString(265253) + C.ToString(), LA_TVA == null ? 0d : Math.Round(Convert.ToDouble(LA_TVA[Resources2.StringTable.GetString(265244)]), NDEC), NDEC);
						Api.SmartReplace(PIED, Resources2.StringTable.GetString(265272) + C.ToString(), LA_TVA == null ? 0d : Math.Round(Convert.ToDouble(LA_TVA[Resources2.StringTable.GetString(122053)]), 2), 2);
						Api.SmartReplace(PIED, Resources2.StringTable.GetString(265291) + C.ToString(), LA_TVA == null ? 0d : Math.Round(Convert.ToDouble(LA_TVA[Resources2.StringTable.GetString(265244)]) * Convert.ToDouble(LA_TVA[Resources2.StringTable.GetString(122053)]) / 100, NDEC), NDEC);
						// Totals are read back from the header after writing, so they sum the
						// rounded slot values rather than the raw buckets.
						TOTAL_HT += Convert.ToDouble(PIED[Resources2.StringTable.GetString(265253) + C.ToString()]);
						TOTAL_TVA += Convert.ToDouble(PIED[Resources2.StringTable.GetString(265291) + C.ToString()]);
					}
					else
					{
						Api.SmartReplace(PIED, Resources2.StringTable.GetString(265253) + C.ToString(), 0d, NDEC);
						Api.SmartReplace(PIED, Resources2.StringTable.GetString(265272) + C.ToString(), 0d, 2);
						Api.SmartReplace(PIED, Resources2.StringTable.GetString(265291) + C.ToString(), 0d, NDEC);
						if (LA_TVA != null)
							TOTAL_HT += Convert.ToDouble(LA_TVA[Resources2.StringTable.GetString(265244)]);
					}
				}

				Api.SmartReplace(PIED, Resources2.StringTable.GetString(62059), Math.Round(TOTAL_HT, NDEC), NDEC);
				Api.SmartReplace(PIED, Resources2.StringTable.GetString(113912), Math.Round(TOTAL_TVA, NDEC), NDEC);
				// For sales in mode 5 and purchases in modes 4 and 5, the header total is the base
				// total alone. Every other combination adds tax and charges.
				if ((typeVa == Billing.TypeVAEnum.Sale && TYPE_V == 5) ||
					(typeVa == Billing.TypeVAEnum.Purchase && (TYPE_V == 4 || TYPE_V == 5)))
					Api.SmartReplace(PIED, Resources2.StringTable.GetString(26526), Math.Round(TOTAL_HT, NDEC), NDEC);
				else
					Api.SmartReplace(PIED, Resources2.StringTable.GetString(26526), Math.Round(TOTAL_HT + TOTAL_TVA + CHARGES, NDEC), NDEC);

				// TOTAL_LIGNES times the header percentage. Example: 1000 at 5 gives 50.
				Api.SmartReplace(PIED, Resources2.StringTable.GetString(265308), Math.Round(TOTAL_LIGNES * Convert.ToDouble(PIED[Resources2.StringTable.GetString(121994)]) / 100, NDEC), NDEC);
				// Built from the discountable lines after the header percentage, times the
				// percentage used for PORT. Example: 1000 with 5 and 2 gives 1000 × 95 × 2 / 10000
				// = 19.
				Api.SmartReplace(PIED, Resources2.StringTable.GetString(114015), Math.Round(TOTAL_REMISABLE * (100 - Convert.ToDouble(PIED[Resources2.StringTable.GetString(121994)])) * Convert.ToDouble(PIED[Resources2.StringTable.GetString(122015)]) / 10000, NDEC), NDEC);
				// The converted and plain charge totals are only written when their fields are
				// registered for headers.
				if (billing.FieldListPieds.ContainsKey(Resources2.StringTable.GetString(265329)))
					Api.SmartReplace(PIED, Resources2.StringTable.GetString(265350), Math.Round(CHARGES_CONV, Globals.DEC_DEV_B), Globals.DEC_DEV_B);
				if (billing.FieldListPieds.ContainsKey(Resources2.StringTable.GetString(265371)))
					Api.SmartReplace(PIED, Resources2.StringTable.GetString(265392), Math.Round(CHARGES, NDEC), NDEC);

				// When the header flag is off and the parameter differs from the compared value,
				// the amount computed from TOTAL_REMISABLE is added back to the base total and the
				// header total, both already written above.
				if (!Convert.ToBoolean(PIED[Resources2.StringTable.GetString(151914)]) &&
					Globals.ParamsMap[Resources2.StringTable.GetString(113869)] != Resources2.StringTable.GetString(10951))
				{
					Api.SmartReplace(PIED, Resources2.StringTable.GetString(62059), Math.Round(Convert.ToDouble(PIED[Resources2.StringTable.GetString(62059)]) + Convert.ToDouble(PIED[Resources2.StringTable.GetString(114015)]), NDEC), NDEC);
					Api.SmartReplace(PIED, Resources2.StringTable.GetString(26526), Math.Round(Convert.ToDouble(PIED[Resources2.StringTable.GetString(26526)]) + Convert.ToDouble(PIED[Resources2.StringTable.GetString(114015)]), NDEC), NDEC);
				}

				// For piece type 1, this balance is the header total, plus the installment field
				// when AutoInstallmentAvaible, minus a field this method only recomputes further
				// down, so that field still holds its value from before this call.
				if (PIECE_TYPE == 1)
				{
					double ACOMPTE = 0;
					if (AutoInstallmentAvaible)
						ACOMPTE = Convert.ToDouble(PIED[Resources2.StringTable.GetString(121952)]);
					Api.SmartReplace(PIED, Resources2.StringTable.GetString(135946),
						Math.Round(ACOMPTE + Convert.ToDouble(PIED[Resources2.StringTable.GetString(26526)]) - Convert.ToDouble(PIED[Resources2.StringTable.GetString(219573)]), NDEC), NDEC);
				}
			}
			else
			{
				// Mode 6 path: line amounts already include tax. Bases are extracted by dividing
				// by 1 + rate/100, and tax is the remainder.
				double TOTAL_TTC = 0;
				foreach (DataRow Row in BASES)
				{
					if (Convert.ToBoolean(Row[Resources2.StringTable.GetString(209494)]))
					{
						// Flagged rows get the same running-total handling as in the default path.
						Api.SmartReplace(Row, Resources2.StringTable.GetString(140156), CUMUL_KIT, NDEC);
						if (Globals.ParamsMap[Resources2.StringTable.GetString(265135)] != Resources2.StringTable.GetString(1878))
							CUMUL_KIT = 0;
					}
					else
					{
						double MONTANT = Convert.ToDouble(Row[Resources2.StringTable.GetString(140156)]);
						// Amounts pass through Api.ArrPsy with the two parameter values only when
						// CONV rounds to exactly 1 at seven decimals. The possibly adjusted amount
						// is written back to the row before it is totalled.
						if (Math.Round(CONV, 7) == 1)
							MONTANT = Api.ArrPsy(MONTANT, Globals.ParamsMap[Resources2.StringTable.GetString(265413)], Globals.ParamsMap[Resources2.StringTable.GetString(265424)]);
						Api.SmartReplace(Row, Resources2.StringTable.GetString(140156), MONTANT, NDEC);
						TOTAL_LIGNES += MONTANT;
						CUMUL_KIT += MONTANT;
						TOTAL_TTC += MONTANT;
						NB_LIGNES++;
						if (Row[Resources2.StringTable.GetString(4525)].ToString() != "")
							NB_ARTICLES++;

						// Converted net line amount without tax. Example: 120 at rate 20, with
						// percentage 0 and CONV 1, gives 100.
						Api.SmartReplace(Row, Resources2.StringTable.GetString(265156),
							Math.Round((100 - Convert.ToDouble(PIED[Resources2.StringTable.GetString(121994)])) / 100 *
								(Convert.ToDouble(Row[Resources2.StringTable.GetString(140156)]) / (1 + Convert.ToDouble(Row[Resources2.StringTable.GetString(122053)]) / 100)) * CONV, Globals.DEC_DEV_B), Globals.DEC_DEV_B);

						// The second converted column keeps the tax-inclusive amount here, plus
						// the charge product without CONV when the charges field exists.
						if (!billing.FieldListLignes.ContainsKey(Resources2.StringTable.GetString(209818)))
							Api.SmartReplace(Row, Resources2.StringTable.GetString(234074),
								Math.Round((100 - Convert.ToDouble(PIED[Resources2.StringTable.GetString(121994)])) / 100 * Convert.ToDouble(Row[Resources2.StringTable.GetString(140156)]) * CONV, Globals.DEC_DEV_B), Globals.DEC_DEV_B);
						else
							Api.SmartReplace(Row, Resources2.StringTable.GetString(234074),
								Math.Round(Convert.ToDouble(Row[Resources2.StringTable.GetString(539)]) * Convert.ToDouble(Row[Resources2.StringTable.GetString(209844)]) +
									(100 - Convert.ToDouble(PIED[Resources2.StringTable.GetString(121994)])) / 100 * Convert.ToDouble(Row[Resources2.StringTable.GetString(140156)]) * CONV, Globals.DEC_DEV_B), Globals.DEC_DEV_B);
					}
				}
				// TOTAL_TTC becomes the inclusive total after the header percentage, rounded once
				// on the sum rather than per line.
				TOTAL_TTC = Math.Round(TOTAL_TTC * (100 - Convert.ToDouble(PIED[Resources2.StringTable.GetString(121994)])) / 100, NDEC);

				// Calcul total des frais
				double CHARGES = 0;
				double CHARGES_CONV = 0;
				if (billing.FieldListLignes.ContainsKey(Resources2.StringTable.GetString(209818)))
				{
					foreach (DataRow Row in BASES)
						CHARGES += Math.Round(Convert.ToDouble(Row[Resources2.StringTable.GetString(539)]) * Convert.ToDouble(Row[Resources2.StringTable.GetString(209844)]), NDEC);
					CHARGES_CONV = Math.Round(CHARGES * CONV, Globals.DEC_DEV_B);
				}

				// Calcul des TVA
				double TOTAL_HT = 0;
				// Per-rate buckets are built as in the default path but without PORT.
				DataView ARTICLE = new DataView(LIGNE, SUBSTRAC + Resources2.StringTable.GetString(265177), Resources2.StringTable.GetString(122053), DataViewRowState.CurrentRows);
				DataTable CUMUL = ARTICLE.ToTable(true, Resources2.StringTable.GetString(122053));
				CUMUL.Columns.Add(Resources2.StringTable.GetString(265244), typeof(double));
				foreach (DataRow TVA in CUMUL.Rows)
				{
					TVA[Resources2.StringTable.GetString(265244)] = 0;
					foreach (DataRow ART in Api.DataTableSelectDouble(LIGNE, Resources2.StringTable.GetString(122053), Convert.ToDouble(TVA[Resources2.StringTable.GetString(122053)]), 2, SUBSTRAC + Resources2.StringTable.GetString(265177)))
					{
						// base += amount × (1 − percentage/100) × 100 / (100 + rate). Example: 120
						// at rate 20 with percentage 0 gives 100.
						TVA[Resources2.StringTable.GetString(265244)] = Convert.ToDouble(TVA[Resources2.StringTable.GetString(265244)]) +
							Convert.ToDouble(ART[Resources2.StringTable.GetString(140156)]) * ((100 - Convert.ToDouble(PIED[Resources2.StringTable.GetString(121994)])) / 100) *
							100 / (100 + Convert.ToDouble(ART[Resources2.StringTable.GetString(122053)]));
					}
					// TOTAL_HT sums each bucket rounded to NDEC. Unlike the default path, it
					// includes any rate beyond the ninth.
					TOTAL_HT += Math.Round(Convert.ToDouble(TVA[Resources2.StringTable.GetString(265244)]), NDEC);
				}

				// MAX_C tracks the slot with the largest absolute tax. Ties keep the earlier slot,
				// and when no slot has tax it stays 1.
				int MAX_C = 1;
				double MAX_TVA = 0;
				for (int C = 1; C <= 9; C++)
				{
					DataRow LA_TVA = null;
					if (C <= CUMUL.Rows.Count) LA_TVA = CUMUL.Rows[C - 1];

					Api.SmartReplace(PIED, Resources2.StringTable.GetString(265253) + C.ToString(), LA_TVA == null ? 0d : Math.Round(Convert.ToDouble(LA_TVA[Resources2.StringTable.GetString(265244)]), NDEC), NDEC);
					Api.SmartReplace(PIED, Resources2.StringTable.GetString(265272) + C.ToString(), LA_TVA == null ? 0d : Math.Round(Convert.ToDouble(LA_TVA[Resources2.StringTable.GetString(122053)]), 2), 2);
					Api.SmartReplace(PIED, Resources2.StringTable.GetString(265291) + C.ToString(), LA_TVA == null ? 0d : Math.Round(Convert.ToDouble(LA_TVA[Resources2.StringTable.GetString(265244)]) * Convert.ToDouble(LA_TVA[Resources2.StringTable.GetString(122053)]) / 100, NDEC), NDEC);
					if (Math.Abs(Convert.ToDouble(PIED[Resources2.StringTable.GetString(265291) + C.ToString()])) > MAX_TVA)
					{
						MAX_C = C;
						MAX_TVA = Math.Abs(Convert.ToDouble(PIED[Resources2.StringTable.GetString(265291) + C.ToString()]));
					}
				}

				Api.SmartReplace(PIED, Resources2.StringTable.GetString(62059), TOTAL_HT, NDEC);
				// Tax is TOTAL_TTC minus TOTAL_HT, so base plus tax equals the inclusive total
				// exactly, whatever the per-slot rounding.
				Api.SmartReplace(PIED, Resources2.StringTable.GetString(113912), TOTAL_TTC - TOTAL_HT, NDEC);

				// Ecart d'arrondi reporte sur le taux le plus important
				double ECART = Convert.ToDouble(PIED[Resources2.StringTable.GetString(113912)]) -
					Convert.ToDouble(PIED[Resources2.StringTable.GetString(265441)]) -
					Convert.ToDouble(PIED[Resources2.StringTable.GetString(265460)]) -
					Convert.ToDouble(PIED[Resources2.StringTable.GetString(265479)]) -
					Convert.ToDouble(PIED[Resources2.StringTable.GetString(265498)]) -
					Convert.ToDouble(PIED[Resources2.StringTable.GetString(265517)]) -
					Convert.ToDouble(PIED[Resources2.StringTable.GetString(265536)]) -
					Convert.ToDouble(PIED[Resources2.StringTable.GetString(265555)]) -
					Convert.ToDouble(PIED[Resources2.StringTable.GetString(265574)]) -
					Convert.ToDouble(PIED[Resources2.StringTable.GetString(265593)]);
				// ECART is the header tax minus the nine header fields subtracted above. A
				// remainder that is nonzero at NDEC is added to slot MAX_C. Example: if those
				// fields sum to 20.00 and the header tax is 20.01, then 0.01 goes to that slot.
				if (Math.Round(ECART, NDEC) != 0)
					Api.SmartReplace(PIED, Resources2.StringTable.GetString(265291) + MAX_C.ToString(),
						Math.Round(Convert.ToDouble(PIED[Resources2.StringTable.GetString(265291) + MAX_C.ToString()]) + ECART, NDEC), NDEC);

				// Here charges are added in every case, unlike the default path where some modes
				// leave them out.
				Api.SmartReplace(PIED, Resources2.StringTable.GetString(26526), Math.Round(Convert.ToDouble(PIED[Resources2.StringTable.GetString(62059)]) + Convert.ToDouble(PIED[Resources2.StringTable.GetString(113912)]) + CHARGES, NDEC), NDEC);
				Api.SmartReplace(PIED, Resources2.StringTable.GetString(265308), Math.Round(TOTAL_LIGNES * Convert.ToDouble(PIED[Resources2.StringTable.GetString(121994)]) / 100, NDEC), NDEC);
				// On the mode-6 path this amount is always zero, so its converted counterpart
				// below is zero too.
				Api.SmartReplace(PIED, Resources2.StringTable.GetString(114015), 0d, NDEC);
				if (billing.FieldListPieds.ContainsKey(Resources2.StringTable.GetString(265329)))
					Api.SmartReplace(PIED, Resources2.StringTable.GetString(265350), Math.Round(CHARGES_CONV, Globals.DEC_DEV_B), Globals.DEC_DEV_B);
				if (billing.FieldListPieds.ContainsKey(Resources2.StringTable.GetString(265371)))
					Api.SmartReplace(PIED, Resources2.StringTable.GetString(265392), Math.Round(CHARGES, NDEC), NDEC);

				if (PIECE_TYPE == 1)
				{
					double ACOMPTE = 0;
					if (AutoInstallmentAvaible)
						ACOMPTE = Convert.ToDouble(PIED[Resources2.StringTable.GetString(121952)]);
					// The balance adds CHARGES explicitly to TOTAL_TTC, because TOTAL_TTC excludes
					// them. The subtracted field again holds its value from before this call.
					Api.SmartReplace(PIED, Resources2.StringTable.GetString(135946),
						Math.Round(ACOMPTE + TOTAL_TTC - Convert.ToDouble(PIED[Resources2.StringTable.GetString(219573)]) + CHARGES, NDEC), NDEC);
				}
			}

			// Montants convertis
			Api.SmartReplace(PIED, Resources2.StringTable.GetString(265612), Math.Round(TOTAL_DEVISE, DEC_Q), DEC_Q);
			// These converted amounts come after both paths because they read the final header
			// values.
			Api.SmartReplace(PIED, Resources2.StringTable.GetString(113933), Math.Round(Convert.ToDouble(PIED[Resources2.StringTable.GetString(62059)]) * CONV, Globals.DEC_DEV_B), Globals.DEC_DEV_B);
			Api.SmartReplace(PIED, Resources2.StringTable.GetString(113975), Math.Round(Convert.ToDouble(PIED[Resources2.StringTable.GetString(26526)]) * CONV, Globals.DEC_DEV_B), Globals.DEC_DEV_B);
			Api.SmartReplace(PIED, Resources2.StringTable.GetString(113954), Math.Round(Convert.ToDouble(PIED[Resources2.StringTable.GetString(113912)]) * CONV, Globals.DEC_DEV_B), Globals.DEC_DEV_B);
			Api.SmartReplace(PIED, Resources2.StringTable.GetString(113996), Math.Round(Convert.ToDouble(PIED[Resources2.StringTable.GetString(114015)]) * CONV, Globals.DEC_DEV_B), Globals.DEC_DEV_B);
			Api.SmartReplace(PIED, Resources2.StringTable.GetString(265623), Math.Round(Convert.ToDouble(PIED[Resources2.StringTable.GetString(265308)]) * CONV, Globals.DEC_DEV_B), Globals.DEC_DEV_B);
			Api.SmartReplace(PIED, Resources2.StringTable.GetString(135933), Math.Round(Convert.ToDouble(PIED[Resources2.StringTable.GetString(135946)]) * CONV, Globals.DEC_DEV_B), Globals.DEC_DEV_B);

			// One field is rebuilt from another divided by CONV, which is skipped when CONV rounds
			// to zero. The checks below may then zero either field for piece types other than 3.
			if (PIED.Table.Columns.Contains(Resources2.StringTable.GetString(135884)) && PIED.Table.Columns.Contains(Resources2.StringTable.GetString(135854)) && Math.Round(CONV, 7) != 0)
				Api.SmartReplace(PIED, Resources2.StringTable.GetString(135854), Math.Round(Convert.ToDouble(PIED[Resources2.StringTable.GetString(135884)]) / CONV, Globals.DEC_DEV_B), Globals.DEC_DEV_B);

			// For piece types other than 3, the amount is zeroed before its converted counterpart
			// is derived, so that counterpart is zero too.
			if (billing.FieldListPieds.ContainsKey(Resources2.StringTable.GetString(220513)) &&
				billing.FieldListPieds.ContainsKey(Resources2.StringTable.GetString(217692)))
			{
				if (PIECE_TYPE != 3)
					Api.SmartReplace(PIED, Resources2.StringTable.GetString(257969), 0d, NDEC);
				Api.SmartReplace(PIED, Resources2.StringTable.GetString(258349), Math.Round(Convert.ToDouble(PIED[Resources2.StringTable.GetString(257969)]) * CONV, Globals.DEC_DEV_B), Globals.DEC_DEV_B);
			}
			if (billing.FieldListPieds.ContainsKey(Resources2.StringTable.GetString(135839)) && PIECE_TYPE != 3)
				Api.SmartReplace(PIED, Resources2.StringTable.GetString(135854), 0d, NDEC);
			if (billing.FieldListPieds.ContainsKey(Resources2.StringTable.GetString(135869)) && PIECE_TYPE != 3)
				Api.SmartReplace(PIED, Resources2.StringTable.GetString(135884), 0d, Globals.DEC_DEV_B);

			// Skipped when CONV rounds to zero at seven decimals, which leaves the previous value.
			// The piece type 1 balances above read this field before this update.
			if (Math.Round(CONV, 7) != 0)
				Api.SmartReplace(PIED, Resources2.StringTable.GetString(219573), Math.Round(Convert.ToDouble(PIED[Resources2.StringTable.GetString(258328)]) / CONV, NDEC), NDEC);

			// For piece type 1, a date before 1900-01-01 counts as unset. It is filled from
			// another header date shifted by a TIERS value whose column name starts with
			// signature.Letter1, and it stays unset when TIERS is null.
			if (PIECE_TYPE == 1 &&
				Convert.ToDateTime(PIED[Resources2.StringTable.GetString(60604)]) < new DateTime(1900, 1, 1) && TIERS != null)
				Api.SmartReplace(PIED, Resources2.StringTable.GetString(60604),
					Api.AddDate(Convert.ToDateTime(PIED[Resources2.StringTable.GetString(33195)]), TIERS[signature.Letter1 + Resources2.StringTable.GetString(151856)].ToString()));

			// Both counts come from whichever path ran, and both exclude flagged rows.
			Api.SmartReplace(PIED, Resources2.StringTable.GetString(219537), NB_LIGNES);
			Api.SmartReplace(PIED, Resources2.StringTable.GetString(137244), NB_ARTICLES);

			// Runs only when the option is set and both header fields are non-empty. SENS is
			// switched to match the sign of the converted total, but only from the opposite value
			// or from empty. Example: a total of −50 with the non-negative value stored switches
			// it.
			if (Globals.OptionsValue.Contains(Resources2.StringTable.GetString(32914)) &&
				PIED[Resources2.StringTable.GetString(33242)].ToString() != "" &&
				PIED[Resources2.StringTable.GetString(33231)].ToString() != "")
			{
				double TOTAL_CONV = Math.Round(Convert.ToDouble(PIED[Resources2.StringTable.GetString(113975)]), Globals.DEC_DEV_B);
				string SENS = PIED[Resources2.StringTable.GetString(249825)].ToString();
				if (TOTAL_CONV >= 0 && (SENS == Resources2.StringTable.GetString(265644) || SENS == ""))
					Api.SmartReplace(PIED, Resources2.StringTable.GetString(249825), Resources2.StringTable.GetString(265649));
				else if (TOTAL_CONV < 0 && (SENS == Resources2.StringTable.GetString(265649) || SENS == ""))
					Api.SmartReplace(PIED, Resources2.StringTable.GetString(249825), Resources2.StringTable.GetString(265644));
			}

			// Montants en euro
			if (PIED == PIEDS)
			{
				// Euro amounts are only kept for the main header. Each divides a header value by
				// TAUX_EUR and rounds to DEC_EURO, and a rate that rounds to zero writes zeros
				// instead.
				if (Math.Round(Globals.TAUX_EUR, 7) != 0)
				{
					Api.SmartReplace(PIED, Resources2.StringTable.GetString(148878), Math.Round(Convert.ToDouble(PIED[Resources2.StringTable.GetString(150263)]) / Globals.TAUX_EUR, Globals.DEC_EURO), Globals.DEC_EURO);
					Api.SmartReplace(PIED, Resources2.StringTable.GetString(148901), Math.Round(Convert.ToDouble(PIED[Resources2.StringTable.GetString(150284)]) / Globals.TAUX_EUR, Globals.DEC_EURO), Globals.DEC_EURO);
					Api.SmartReplace(PIED, Resources2.StringTable.GetString(148924), Math.Round(Convert.ToDouble(PIED[Resources2.StringTable.GetString(84219)]) / Globals.TAUX_EUR, Globals.DEC_EURO), Globals.DEC_EURO);
				}
				else
				{
					Api.SmartReplace(PIED, Resources2.StringTable.GetString(148878), 0d, Globals.DEC_EURO);
					Api.SmartReplace(PIED, Resources2.StringTable.GetString(148901), 0d, Globals.DEC_EURO);
					Api.SmartReplace(PIED, Resources2.StringTable.GetString(148924), 0d, Globals.DEC_EURO);
				}
			}

			// Affichage des lignes
			int MODE = Convert.ToInt32(SEQUENC[Resources2.StringTable.GetString(265654)]);
			// For modes 2 to 4, when the grid has the column: an active column filter leads to
			// SetColumnsTotalizeBehaviors being called with an empty value, and without a filter
			// every hidden row is made visible again.
			if (PIED == PIEDS && billingForm != null && billingForm.LinesEditor != null &&
				billingForm.LinesEditor.Grid.Columns.Contains(Resources2.StringTable.GetString(151504)) && MODE >= 2 && MODE <= 4)
			{
				if (billingForm.LinesEditor.Grid.GetColumnsFilter() != "")
					billingForm.LinesEditor.Grid.SetColumnsTotalizeBehaviors("");
				else
					foreach (DataGridViewRow GRID_ROW in billingForm.LinesEditor.Grid.Rows)
						if (!GRID_ROW.Visible) GRID_ROW.Visible = true;
			}
			// The same refresh is applied to the comparison editor, only when the comparison
			// header was recomputed.
			if (PIED == PIEDS_COMPARE && billingForm != null && billingForm.Comparison != null && billingForm.Comparison.LinesEditor != null &&
				billingForm.Comparison.LinesEditor.Grid.Columns.Contains(Resources2.StringTable.GetString(151504)) && MODE >= 2 && MODE <= 4)
			{
				if (billingForm.Comparison.LinesEditor.Grid.GetColumnsFilter() != "")
					billingForm.Comparison.LinesEditor.Grid.SetColumnsTotalizeBehaviors("");
				else
					foreach (DataGridViewRow GRID_ROW in billingForm.Comparison.LinesEditor.Grid.Rows)
						if (!GRID_ROW.Visible) GRID_ROW.Visible = true;
			}

			// Lots et numeros de serie
			if (LotsRequired && PIED == PIEDS)
			{
				// UpdateLotAmounts receives the main lines and header key, the secondary lines,
				// and the first secondary header's key and piece type; when there is no secondary
				// header it gets null and 0 instead.
				lotEngine.HasLots = LIGNES.Select(Resources2.StringTable.GetString(265665)).Length > 0;
				lotEngine.UpdateLotAmounts(LIGNES, PIEDS[Resources2.StringTable.GetString(1892)].ToString(), LIGNES2,
					PIEDS2 == null || PIEDS2.Count <= 0 ? null : PIEDS2[0][Resources2.StringTable.GetString(1892)].ToString(),
					Type, PIEDS2 != null && PIEDS2.Count > 0 ? Convert.ToInt32(PIEDS2[0][Resources2.StringTable.GetString(9782)]) : 0);
			}
			else if (lotEngine != null && PIED == PIEDS)
				lotEngine.HasLots = false;

			// Serials are refreshed the same way. Nothing changes for headers other than the main
			// one.
			if (SerialsRequired && PIED == PIEDS)
				SerialEngine.HasSerials = LIGNES.Select(Resources2.StringTable.GetString(152811)).Length > 0;
			else if (SerialEngine != null && PIED == PIEDS)
				SerialEngine.HasSerials = false;

			// Raised only after every row and header value, including converted, euro and lot
			// amounts, has been written, with the same flag as the before event.
			RaiseAfterUpdateAmounts(PIED, LIGNE, PIED == PIEDS && LIGNE == LIGNES);

			// Checked after the after event, so changes made by its handlers count. Example: with
			// NDEC 2, an old total of 100.00 and a new one of 100.004 leave confirmation
			// unchanged, while 100.01 clears it.
			if (billingForm != null &&
				Math.Round(OLD_TOTAL - Convert.ToDouble(PIED[Resources2.StringTable.GetString(26526)]), NDEC) != 0 &&
				PIED == PIEDS)
				billingForm.PaymentsConfirmed = false;

			return true;
		}
	}
}
