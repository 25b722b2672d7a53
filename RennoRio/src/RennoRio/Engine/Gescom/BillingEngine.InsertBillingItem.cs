/*
 * Fills one billing line row from an article row and can expand it into further lines, all in a
 * single partial-class method of BillingEngine. It first checks the working tables, the stock
 * signature and LIGNES, then raises OnBeforeInsertItem. It copies prices, discounts, accounts and
 * options into the line and may open dialogs for confirmation, serials, lots, provider time,
 * measurement criteria and vouchers. It then recomputes amounts and raises OnAfterInsertItem.
 * Last, it can append child lines from a final query, and for serials, lots and those child lines
 * it calls itself again, sharing SelectedIndex, currentRow, Designation and lastError with the
 * caller.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using MercatorFreedelity;
using MercatorController;
using RennoRio.Forms.Billing.BillingDialogs;
using RennoRio.Forms;
using RennoRio.Sig;
using RennoRio.Sig.SigClasses;
using MercatorHtml;
using MercatorTunnel;
using RennoRio.Engine.Gescom.Tools;
using RennoRio.Interfaces;
using MercatorApi;

namespace RennoRio.Engine.Gescom
{
	public partial class BillingEngine : IEngineGescom, RennoRio.Interfaces.IEngine, IDisposable, MercatorController.IBillingEngine
	{
		/// <summary>
		/// Returns true when the line is filled, and false after most refusals, usually after
		/// ResetLine on dr_BillingLine and sometimes with lastError set. Recursive calls pass one
		/// of nAcompte, nAvoir or nReliquat above zero, and code below treats any of them being
		/// non-zero as a nested call. dForcedQ uses double.MinValue to mean no forced quantity, and
		/// beventargsForUpdateMode can replace it with its own ForcedQ.
		/// </summary>
		internal bool InsertBillingItem(DataRow dr, DataRow dr_BillingLine, string sModuleExpected, int nAcompte, int nAvoir, int nReliquat, double dForcedQ, bool bForcedTotals, bool bDontDoApplyPricingInfos, bool functionAsUpdateItem, bool dontCheckFinalTest, bool dontCheckComment, DataRow drOrigin, SerialDescriptor serialDescriptorForUpdate, RennoRio.Sig.SigClasses.BeforeSearchEventArgs beventargsForUpdateMode)
		{
			// Cleared on every call, so a value left here comes only from the early cancel path
			// below.
			Designation = null;
			// SelectedIndex is reset only for a top-level insert with no origin row and no serial.
			// Nested calls keep the index of the line they append after.
			if (nAcompte == 0)
			{
				if ((nAvoir == 0) && (nReliquat == 0) && (drOrigin == null) && (serialDescriptorForUpdate == null))
				{
					// on considère à ce stade que l'on est pas en mode modify
					SelectedIndex = -1;
				}
			}

			// Decimal counts for quantities and prices, used in every Math.Round and SmartReplace
			// below.
			int rndQ = Globals.N_DEC_Q;
			int rndP = Globals.N_DEC_P;

			// Number of decimals taken from the footer row and used to round the price divided by
			// Conversion further down.
			int iLen_Artic = Convert.ToInt32(PIEDS[StringTable.StringPool.GetString(142592)]);

			// lastError and hasError are cleared so that a failure seen after this call belongs to
			// this insert only.
			lastError = null;

			hasError = false;

			// Both tables must exist in WorkingData. One of them is keyed by typeVa, so sale and
			// purchase documents look for different table names.
			if ((WorkingData == null) || (!WorkingData.Tables.Contains(StringTable.StringPool.GetString(122198) + typeVa.ToString()))
				||
			    (!WorkingData.Tables.Contains(StringTable.StringPool.GetString(26678))))
			{
				lastError = StringTable.StringPool.GetString(209065);
				return false;
			}
			// The stock signature s supplies the field lists that most of the column copies below
			// check before they write.
			Sig.SigStock s = (Sig.SigStock)_SigsStatic.SigByModule(_SigEnum.STOCK);
			if (s == null)
			{
				lastError = StringTable.StringPool.GetString(70384);
				return false;
			}
			if (LIGNES == null)
			{
				lastError = StringTable.StringPool.GetString(209178);
				return false;
			}

			// A quantity forced through the update event args wins. Otherwise the scale weight is
			// read only when the option is on, the balance is enabled, and both the article flag
			// and the sequence flag exist and are true.
			if (beventargsForUpdateMode != null && beventargsForUpdateMode.ForcedQ != double.MinValue)
			{
				dForcedQ = beventargsForUpdateMode.ForcedQ;
			}
			else if (dr != null && Globals.OptionsValue.Contains(StringTable.StringPool.GetString(209253)))
			{
				if (Globals.Balance != null)
				{
					if (Globals.Balance.Enabled)
					{
						if (dr.Table.Columns.Contains(StringTable.StringPool.GetString(209260)))
						{
							if (Convert.ToBoolean(dr[StringTable.StringPool.GetString(209260)]))
							{
								if (SEQUENC.Table.Columns.Contains(StringTable.StringPool.GetString(209271)))
								{
									if (Convert.ToBoolean(SEQUENC[StringTable.StringPool.GetString(209271)]))
									{
										// The weight is rounded to the quantity decimals, so a
										// reading of 1.23456 with rndQ 3 gives 1.235.
										dForcedQ = Math.Round(Globals.Balance.GetWeight(), rndQ);
									}
								}
							}
						}
					}
				}
			}

			BeforeInsertItemEventArgs cancel = null;
			if (dr != null)
			{
				// Handlers receive every input and can cancel. A cancel is turned into a null
				// article so that it shares the refusal path below.
				cancel = new BeforeInsertItemEventArgs(dr, dr_BillingLine, sModuleExpected,
										   nAcompte, nAvoir, nReliquat,
										   dForcedQ, bForcedTotals, bDontDoApplyPricingInfos,
										   dontCheckFinalTest, dontCheckComment, drOrigin, serialDescriptorForUpdate);
				OnBeforeInsertItem(cancel);
				if (cancel.CancelInsertItem)
				{
					dr = null;
				}
			}
			if (dr == null)
			{
				// Designation is read before ResetLine, so it keeps the text the line had before
				// it was cleared.
				Designation = dr_BillingLine[StringTable.StringPool.GetString(4525)].ToString();
				ResetLine(dr_BillingLine);
				lastError = StringTable.StringPool.GetString(209278);
				return false;
			}

			// Captured before any column is overwritten, so the lot check near the end gets the
			// value the line had on entry.
			double dDbl_Art_CONVERSION = Convert.ToDouble(dr_BillingLine[StringTable.StringPool.GetString(539)]);
			// The prefix depends on sale or purchase and picks which TIERS column supplies the
			// name below.
			string sSymb_ARTIC = typeVa == Billing.TypeVAEnum.Sale ? StringTable.StringPool.GetString(29574) : StringTable.StringPool.GetString(10194);

			string name = null;
			// name comes from the first non-empty source: the footer field, then the TIERS column,
			// then the global parameter. It feeds text resolution and the final SQL.
			if (billing.FieldListPieds.ContainsKey(StringTable.StringPool.GetString(209428))
			     && PIEDS[StringTable.StringPool.GetString(209428)].ToString() != "")
			{
				name = PIEDS[StringTable.StringPool.GetString(209428)].ToString();
			}
			else if (TIERS != null && TIERS[sSymb_ARTIC + StringTable.StringPool.GetString(209441)].ToString() != "")
			{
				name = TIERS[sSymb_ARTIC + StringTable.StringPool.GetString(209441)].ToString();
			}
			else
			{
				name = Globals.ParamsMap[StringTable.StringPool.GetString(27538)];
			}

			// The confirmation question is asked only on the desktop with a billing form.
			// Answering cancel resets the line and returns false without setting lastError.
			if ((!Api.IsWeb) && (billingForm != null))
			{
				if (s.FieldList.ContainsKey(StringTable.StringPool.GetString(209456)))
				{
					if (s.FieldList[StringTable.StringPool.GetString(209456)].IsString)
					{
						if (dr[StringTable.StringPool.GetString(209475)].ToString() != "")
						{
							if (!Dialogs.AnswerOkCancel(dr[StringTable.StringPool.GetString(209475)].ToString(), Globals.StyleName, Globals.Langue.ToString(), dr[StringTable.StringPool.GetString(4670)].ToString().TrimEnd() + StringTable.StringPool.GetString(30448) + dr[StringTable.StringPool.GetString(20081)].ToString().TrimEnd(), true))
							{
								ResetLine(dr_BillingLine);
								return false;
							}
						}
					}
				}
			}

			// The resolved text is stored on the line and also passed on to serial and lot
			// selection.
			string sCodeForSerialOrLotSelection = s.ResolveLocalizedText(dr, name);
			Api.SmartReplace(dr_BillingLine, StringTable.StringPool.GetString(209494), false);

			Api.SmartReplace(dr_BillingLine, StringTable.StringPool.GetString(4525), dr[StringTable.StringPool.GetString(4670)].ToString().TrimEnd());
			Api.SmartReplace(dr_BillingLine, StringTable.StringPool.GetString(4546), sCodeForSerialOrLotSelection);

			// The discount is taken from the first non-zero source in this order: the engine
			// Discount for a sale client, the client column, the header column for purchases, and
			// finally the article column. All are rounded to 2 decimals.
			if (typeVa == Billing.TypeVAEnum.Sale && Client != null && Math.Round(Discount, 2) > 0)
			{
				Api.SmartReplace(dr_BillingLine, StringTable.StringPool.GetString(122053), Discount, 2);
			}
			else if (typeVa == Billing.TypeVAEnum.Sale && Client != null
			         && Client.Table.Columns.Contains(StringTable.StringPool.GetString(209511))
			         && Math.Round(Convert.ToDouble(Client[StringTable.StringPool.GetString(209511)]), 2) != 0)
			{
				Api.SmartReplace(dr_BillingLine, StringTable.StringPool.GetString(122053), Convert.ToDouble(Client[StringTable.StringPool.GetString(209511)]), 2);
			}
			else if (typeVa == Billing.TypeVAEnum.Purchase && Header != null
			         && Header.Table.Columns.Contains(StringTable.StringPool.GetString(209532))
			         && Math.Round(Convert.ToDouble(Header[StringTable.StringPool.GetString(209532)]), 2) != 0)
			{
				Api.SmartReplace(dr_BillingLine, StringTable.StringPool.GetString(122053), Convert.ToDouble(Header[StringTable.StringPool.GetString(209532)]), 2);
			}
			else
			{
				Api.SmartReplace(dr_BillingLine, StringTable.StringPool.GetString(122053), Convert.ToDouble(dr[StringTable.StringPool.GetString(184038)]), 2);
			}

			// Each optional copy below writes only when the line field list, and often the stock
			// field list or article table, has the column with the expected kind.
			if (billing.FieldListLignes.ContainsKey(StringTable.StringPool.GetString(209553)))
			{
				if (dr.Table.Columns.Contains(StringTable.StringPool.GetString(209570)))
				{
					Api.SmartReplace(dr_BillingLine, StringTable.StringPool.GetString(150612), dr[StringTable.StringPool.GetString(209570)]);
				}
			}

			if (billing.FieldListLignes.ContainsKey(StringTable.StringPool.GetString(209591)))
			{
				if (dr.Table.Columns.Contains(StringTable.StringPool.GetString(209602) + typeVa.ToString()))
				{
					Api.SmartReplace(dr_BillingLine, StringTable.StringPool.GetString(209619), dr[StringTable.StringPool.GetString(209602) + typeVa.ToString()].ToString());
				}
			}

			if (billing.FieldListLignes.ContainsKey(StringTable.StringPool.GetString(148812)))
			{
				if (billing.FieldListLignes[StringTable.StringPool.GetString(148812)].IsNumeric)
				{
					if (dr.Table.Columns.Contains(StringTable.StringPool.GetString(209630) + typeVa.ToString()))
					{
						Api.SmartReplace(dr_BillingLine, StringTable.StringPool.GetString(153516), Convert.ToDouble(dr[StringTable.StringPool.GetString(209630) + typeVa.ToString()]), 5);
					}

					// A coefficient that rounds to zero is forced to 1, because this same column
					// is the divisor when the conversion value is recomputed from the quantity
					// below.
					if (Math.Round(Convert.ToDouble(dr_BillingLine[StringTable.StringPool.GetString(153516)]), 5) == 0)
					{
						Api.SmartReplace(dr_BillingLine, StringTable.StringPool.GetString(153516), 1d, 5);
					}
				}
			}

			if (billing.FieldListLignes.ContainsKey(StringTable.StringPool.GetString(209649)))
			{
				if (billing.FieldListLignes[StringTable.StringPool.GetString(209649)].IsNumeric)
				{
					if (s.FieldList.ContainsKey(StringTable.StringPool.GetString(209666)))
					{
						if (s.FieldList[StringTable.StringPool.GetString(209666)].IsNumeric)
						{
							// Both price copies are rounded to rndP decimals.
							Api.SmartReplace(dr_BillingLine, StringTable.StringPool.GetString(209687), Convert.ToDouble(dr[StringTable.StringPool.GetString(209704)]), rndP);
						}
					}
				}
			}

			if (billing.FieldListLignes.ContainsKey(StringTable.StringPool.GetString(209725)))
			{
				if (billing.FieldListLignes[StringTable.StringPool.GetString(209725)].IsNumeric)
				{
					if (s.FieldList.ContainsKey(StringTable.StringPool.GetString(209744)))
					{
						if (s.FieldList[StringTable.StringPool.GetString(209744)].IsNumeric)
						{
							Api.SmartReplace(dr_BillingLine, StringTable.StringPool.GetString(209765), Convert.ToDouble(dr[StringTable.StringPool.GetString(209784)]), rndP);
						}
					}
				}
			}

			bool bExp;
			if (s.FieldList.ContainsKey(StringTable.StringPool.GetString(209805)))
			{
				if (s.FieldList[StringTable.StringPool.GetString(209805)].IsNumeric)
				{
					if (billing.FieldListLignes.ContainsKey(StringTable.StringPool.GetString(209818)))
					{
						if (billing.FieldListLignes[StringTable.StringPool.GetString(209818)].IsNumeric)
						{
							// bExp is true only when TIERS has a boolean column for the signature
							// letter set to true. In that case the converted price is not written.
							if (TIERS != null
							    && SigCliFou.FieldList.ContainsKey(signature.Letter1 + StringTable.StringPool.GetString(209827))
							    && SigCliFou.FieldList[signature.Letter1 + StringTable.StringPool.GetString(209827)].IsBoolean)
							{
								bExp = Convert.ToBoolean(TIERS[signature.Letter1 + StringTable.StringPool.GetString(209827)]);
							}
							else
							{
								bExp = false;
							}

							if (!bExp)
							{
								// Example: an article value of 10 with Conversion 4 and iLen_Artic
								// 2 writes 2.50.
								Api.SmartReplace(dr_BillingLine, StringTable.StringPool.GetString(209844), Math.Round(Convert.ToDouble(dr[StringTable.StringPool.GetString(209853)]) / Conversion, iLen_Artic), iLen_Artic);
							}
						}
					}
				}
			}

			if (billing.FieldListLignes.ContainsKey(StringTable.StringPool.GetString(209866)))
			{
				if (billing.FieldListLignes[StringTable.StringPool.GetString(209866)].IsBoolean)
				{
					if (s.FieldList.ContainsKey(StringTable.StringPool.GetString(209883)))
					{
						if (s.FieldList[StringTable.StringPool.GetString(209883)].IsBoolean)
						{
							Api.SmartReplace(dr_BillingLine, StringTable.StringPool.GetString(209904), dr[StringTable.StringPool.GetString(209921)]);
						}
					}
				}
			}

			string symbol;
			// The account column is filled only when the line field list has it as a string for
			// this typeVa.
			if (billing.FieldListLignes.ContainsKey(StringTable.StringPool.GetString(27813) + typeVa.ToString()))
			{
				if (billing.FieldListLignes[StringTable.StringPool.GetString(27813) + typeVa.ToString()].IsString)
				{
					string sSymb_TIERS = typeVa == Billing.TypeVAEnum.Sale ? StringTable.StringPool.GetString(29574) : StringTable.StringPool.GetString(10194);

					// The parameter key is built from the sale or purchase prefix and typeVa. If
					// the key is absent, the fallback pool value is used.
					if (Globals.ParamsMap.ContainsKey(StringTable.StringPool.GetString(209942) + sSymb_TIERS + StringTable.StringPool.GetString(209951) + typeVa.ToString()))
					{
						symbol = Globals.ParamsMap[StringTable.StringPool.GetString(209942) + sSymb_TIERS + StringTable.StringPool.GetString(209951) + typeVa.ToString()];
					}
					else
					{
						symbol = StringTable.StringPool.GetString(10951);
					}

					// The article account is used when there is no TIERS, when TIERS lacks the
					// column, or when symbol equals pool string 1878. Otherwise the TIERS account
					// is used.
					if (TIERS == null || !TIERS.Table.Columns.Contains(signature.Letter1 + StringTable.StringPool.GetString(209960) + typeVa.ToString()) || symbol == StringTable.StringPool.GetString(1878))
					{
						Api.SmartReplace(dr_BillingLine, StringTable.StringPool.GetString(27826) + typeVa.ToString(), dr[StringTable.StringPool.GetString(209975) + typeVa.ToString()]);
					}
					else
					{
						Api.SmartReplace(dr_BillingLine, StringTable.StringPool.GetString(27826) + typeVa.ToString(), TIERS[signature.Letter1 + StringTable.StringPool.GetString(209960) + typeVa.ToString()]);
					}
					// The account label is looked up only when an account was set and the grid
					// shows the label column, either through the accounting lookup or through the
					// external table.
					if ((dr_BillingLine[StringTable.StringPool.GetString(27826) + typeVa.ToString()].ToString() != "")
					    && (billingForm != null))
					{
						if (billingForm.LinesEditor != null)
						{
							if (((DataGridView)billingForm.LinesEditor.Grid).Columns.Contains(StringTable.StringPool.GetString(180770) + typeVa.ToString()))
							{
								if (Globals.MercatorComptaAvailable)
								{
									Api.SmartReplace(dr_BillingLine, StringTable.StringPool.GetString(180770) + typeVa.ToString(), xFunctions.xNom(StringTable.StringPool.GetString(104453), dr_BillingLine[StringTable.StringPool.GetString(27826) + typeVa.ToString()].ToString()));
								}
								else if (Globals.ExternalGenTable != null)
								{
									Api.SmartReplace(dr_BillingLine, StringTable.StringPool.GetString(180770) + typeVa.ToString(), xFunctions.xLookupLocalString(Globals.ExternalGenTable, string.Format(StringTable.StringPool.GetString(180749), Api.UnquoteSql(dr_BillingLine[StringTable.StringPool.GetString(27826) + typeVa.ToString()].ToString())), StringTable.StringPool.GetString(23616)));
								}
							}
						}
					}
				}
			}

			// With the option on, a non-empty TIERS value is written into the line column. An
			// empty one leaves the line as it was.
			if (Globals.OptionsValue.Contains(StringTable.StringPool.GetString(58306)))
			{
				if (dr_BillingLine.Table.Columns.Contains(StringTable.StringPool.GetString(139967)))
				{
					if (TIERS != null)
					{
						if (TIERS.Table.Columns.Contains(signature.Letter1 + StringTable.StringPool.GetString(209992)))
						{
							if (TIERS[signature.Letter1 + StringTable.StringPool.GetString(209992)].ToString() != "")
							{
								Api.SmartReplace(dr_BillingLine, StringTable.StringPool.GetString(139967), TIERS[signature.Letter1 + StringTable.StringPool.GetString(209992)]);
							}
						}
					}
				}
			}

			Api.SmartReplace(dr_BillingLine, StringTable.StringPool.GetString(122083), dr[StringTable.StringPool.GetString(210009)]);
			Api.SmartReplace(dr_BillingLine, StringTable.StringPool.GetString(140034), dr[StringTable.StringPool.GetString(136396)]);

			if (billing.FieldListLignes.ContainsKey(StringTable.StringPool.GetString(210030)))
			{
				if (billing.FieldListLignes[StringTable.StringPool.GetString(210030)].IsNumeric)
				{
					// These two quantity columns start at zero on each insert.
					Api.SmartReplace(dr_BillingLine, StringTable.StringPool.GetString(140145), 0d, rndQ);
				}
			}

			if (billing.FieldListLignes.ContainsKey(StringTable.StringPool.GetString(210041)))
			{
				if (billing.FieldListLignes[StringTable.StringPool.GetString(210041)].IsNumeric)
				{
					Api.SmartReplace(dr_BillingLine, StringTable.StringPool.GetString(140136), 0d, rndQ);
				}
			}

			// Only top-level inserts set the quantity here. Nested calls keep the quantity that
			// their caller or the serial and lot loops wrote.
			double dInitialP = 1;

			if ((nAcompte == 0) && (nAvoir == 0) && (nReliquat == 0))
			{
				if (dForcedQ != double.MinValue)
				{
					Api.SmartReplace(dr_BillingLine, quantityColumn, (object)dForcedQ);
				}
				else
				{
					dInitialP = 1;
					// If the per-typeVa parameter does not parse as a number, dInitialP stays 1.
					if (!double.TryParse(Globals.ParamsMap[StringTable.StringPool.GetString(210050) + typeVa.ToString()], out dInitialP))
					{
						dInitialP = 1;
					}
					// The sequence flag flips the sign. For example, a parameter of 2 with the
					// flag true gives -2.
					Api.SmartReplace(dr_BillingLine, quantityColumn, (object)(dInitialP * (Convert.ToBoolean(SEQUENC[StringTable.StringPool.GetString(26513)]) ? -1 : 1)));
				}
			}

			if (!dontCheckComment)
			{
				if (dr.Table.Columns.Contains(StringTable.StringPool.GetString(210063) + typeVa.ToString()))
				{
					if (billing.FieldListLignes.ContainsKey(StringTable.StringPool.GetString(210082)))
					{
						// The lookup that can override the multiple runs only for the two
						// application kinds, when the parameter equals pool string 1878 and
						// sModuleExpected is set.
						if (Globals.ApplicationKind == MercatorAppl.MFD || Globals.ApplicationKind == MercatorAppl.MFACT)
						{
							if (Globals.ParamsMap[StringTable.StringPool.GetString(210099)] == StringTable.StringPool.GetString(1878) && sModuleExpected != null)
							{
								DataSet dsMultiple;
								// Purchase documents query by article and a footer value. Other
								// documents query by article and module.
								if (TypeVAP == Billing.TypeVAPEnum.Purchase)
								{
									dsMultiple = Api.Zselect(Globals.RepDataValue, StringTable.StringPool.GetString(210120),
										new MercatorApi.MercatorSqlParam(StringTable.StringPool.GetString(182468), dr[StringTable.StringPool.GetString(4670)], System.Data.SqlDbType.Char, 10),
										new MercatorApi.MercatorSqlParam(StringTable.StringPool.GetString(85160), PIEDS[StringTable.StringPool.GetString(78922)], System.Data.SqlDbType.Char, 10));
								}
								else
								{
									dsMultiple = Api.Zselect(Globals.RepDataValue, StringTable.StringPool.GetString(210296),
										new MercatorApi.MercatorSqlParam(StringTable.StringPool.GetString(182468), dr[StringTable.StringPool.GetString(4670)], System.Data.SqlDbType.Char, 10),
										new MercatorApi.MercatorSqlParam(StringTable.StringPool.GetString(2516), sModuleExpected, System.Data.SqlDbType.Char));
								}
								if (dsMultiple != null)
								{
									if (dsMultiple.Tables[0].Rows.Count > 0)
									{
										// A positive result is written back into the article row
										// dr itself, so later reads of that column in this call
										// see it.
										if (Math.Round(Convert.ToDouble(dsMultiple.Tables[0].Rows[0][StringTable.StringPool.GetString(210468) + typeVa.ToString()]), rndQ) > 0)
										{
											dr[StringTable.StringPool.GetString(210063) + typeVa.ToString()] = dsMultiple.Tables[0].Rows[0][StringTable.StringPool.GetString(210468) + typeVa.ToString()];
										}
									}
								}
							}
						}

						// The multiple is copied to the line on every run of this branch, even
						// when it is zero.
						double dMultiple = Convert.ToDouble(dr[StringTable.StringPool.GetString(210063) + typeVa.ToString()]);
						Api.SmartReplace(dr_BillingLine, StringTable.StringPool.GetString(151472), dMultiple, rndQ);
						// A non-zero multiple rounds the quantity through RoundToMultiple, unless
						// the flag column is true. If the result rounds to 0, the quantity becomes
						// one multiple carrying the sequence sign.
						if (Math.Round(dMultiple, rndQ) != 0)
						{
							if (!Convert.ToBoolean(dr_BillingLine[StringTable.StringPool.GetString(140088)]))
							{
								Api.SmartReplace(dr_BillingLine, quantityColumn, RoundToMultiple(Convert.ToDouble(dr_BillingLine[quantityColumn]), dMultiple), rndQ);
								if (Math.Round(Convert.ToDouble(dr_BillingLine[quantityColumn]), rndQ) == 0)
								{
									Api.SmartReplace(dr_BillingLine, quantityColumn, dMultiple * (Convert.ToBoolean(SEQUENC[StringTable.StringPool.GetString(26513)]) ? -1 : 1), rndQ);
								}
							}
						}
					}
				}
			}

			// When the quantity column is this one, the conversion column is set to quantity
			// divided by coefficient. Example: 12 / 4 = 3, rounded to rndQ.
			if (quantityColumn == StringTable.StringPool.GetString(148825))
			{
				Api.SmartReplace(dr_BillingLine, StringTable.StringPool.GetString(539), Math.Round(Convert.ToDouble(dr_BillingLine[StringTable.StringPool.GetString(148825)]) / Convert.ToDouble(dr_BillingLine[StringTable.StringPool.GetString(153516)]), rndQ), rndQ);
			}
			// This flag column is copied from the article after the multiple step above has read
			// it.
			Api.SmartReplace(dr_BillingLine, StringTable.StringPool.GetString(140088), dr[StringTable.StringPool.GetString(210483)]);
			// The serial column is cleared first, so only the serial loop below can fill it.
			Api.SmartReplace(dr_BillingLine, StringTable.StringPool.GetString(15270), "");

			bool bSerialsHandled = false;
			// An article with a serial value and a quantity of exactly ±1 forces pricing on.
			if (dr.Table.Columns.Contains(StringTable.StringPool.GetString(15270)))
			{
				if (!string.IsNullOrEmpty(dr[StringTable.StringPool.GetString(15270)].ToString()))
				{
					if (Math.Abs(Math.Round(Convert.ToDouble(dr_BillingLine[quantityColumn]), rndQ)) == 1)
					{
						bDontDoApplyPricingInfos = false;
					}
				}
			}
			// Nested calls whose quantity is not ±1 skip pricing and serial handling.
			if (nAcompte > 0 || nAvoir > 0 || nReliquat > 0)
			{
				if (Math.Abs(Math.Round(Convert.ToDouble(dr_BillingLine[quantityColumn]), rndQ)) != 1)
				{
					bDontDoApplyPricingInfos = true;
				}
			}

			if (!bDontDoApplyPricingInfos && !Api.IsWeb)
			{
				// Serial handling needs SerialsRequired, the article flag, and a line that is not
				// marked by column 150612 (a line without that column counts as not marked).
				if (SerialsRequired)
				{
					if (Convert.ToBoolean(dr[StringTable.StringPool.GetString(210483)]))
					{
						if (dr_BillingLine.Table.Columns.Contains(StringTable.StringPool.GetString(150612)) ? !Convert.ToBoolean(dr_BillingLine[StringTable.StringPool.GetString(150612)]) : true)
						{
							// The quantity collapses to its sign, with zero giving -1. Each serial
							// then becomes its own line of one unit.
							double dSign = Math.Round(Convert.ToDouble(dr_BillingLine[quantityColumn]), rndQ) > 0 ? 1 : -1;
							Api.SmartReplace(dr_BillingLine, quantityColumn, dSign, rndQ);
							if (quantityColumn == StringTable.StringPool.GetString(148825))
							{
								Api.SmartReplace(dr_BillingLine, StringTable.StringPool.GetString(539), dSign, rndQ);
								Api.SmartReplace(dr_BillingLine, StringTable.StringPool.GetString(153516), 1d, rndQ);
							}
							bSerialsHandled = true;

							List<SerialDescriptor> serials = null;
							// A serial passed in by a parent call is used as is, so nested calls
							// never prompt again.
							if (serialDescriptorForUpdate != null)
							{
								serials = new List<SerialDescriptor>();
								serials.Add(serialDescriptorForUpdate);
							}
							else if (billingForm != null)
							{
								string sJournal;
								// The line journal is used when present and non-empty. Otherwise
								// the footer journal is used.
								if (!dr_BillingLine.Table.Columns.Contains(StringTable.StringPool.GetString(1892)) || dr_BillingLine[StringTable.StringPool.GetString(1892)].ToString() == "")
								{
									sJournal = PIEDS[StringTable.StringPool.GetString(1892)].ToString();
								}
								else
								{
									sJournal = dr_BillingLine[StringTable.StringPool.GetString(1892)].ToString();
								}
								serials = SerialEngine.BuildSerialDescriptors(dr_BillingLine, sCodeForSerialOrLotSelection, dr, sJournal, nAcompte == 0 && nAvoir == 0 && nReliquat == 0, false);
							}
							// A null list, for example when there is no form, refuses the line.
							// Serial and lot selection get the same treatment.
							if (serials == null)
							{
								ResetLine(dr_BillingLine);
								return false;
							}

							// The first serial stays on this line. Each later serial gets a new
							// line appended after currentRow and filled by a recursive call.
							bool bFirstSerial = true;
							foreach (SerialDescriptor serial in serials)
							{
								if (bFirstSerial)
								{
									bFirstSerial = false;
									dr_BillingLine[StringTable.StringPool.GetString(15270)] = serial.NumSerie;
									// The quantity is +1 for an outward serial on a sale or an
									// inward serial on a purchase, and -1 otherwise.
									if (serial.Outward && billing.DocumentType == Billing.TypeVAEnum.Sale || !serial.Outward && billing.DocumentType == Billing.TypeVAEnum.Purchase)
									{
										dr_BillingLine[quantityColumn] = 1;
									}
									else
									{
										dr_BillingLine[quantityColumn] = -1;
									}
									currentRow = dr_BillingLine;
								}
								else
								{
									// The new row is merged from currentRow except for pool column
									// 94101, then given the serial identifier before the recursive
									// call.
									int iSerialIndex = AppendLine(currentRow);
									Api.DataRowMerge(dr_BillingLine.Table.Rows[iSerialIndex], currentRow, false, new string[] { StringTable.StringPool.GetString(94101) });
									dr_BillingLine.Table.Rows[iSerialIndex][StringTable.StringPool.GetString(27911)] = serial.Identifier;
									// The recursive call passes the conversion value as forced
									// quantity and the serial as descriptor, and leaves drOrigin
									// null.
									if (!InsertBillingItem(dr, dr_BillingLine.Table.Rows[iSerialIndex], null, nAcompte, nAvoir, nReliquat, Convert.ToDouble(dr_BillingLine[StringTable.StringPool.GetString(539)]), false, false, false, false, false, null, serial, null))
									{
										// A failed child row is removed, so the table holds only
										// lines that were inserted.
										dr_BillingLine.Table.Rows.Remove(dr_BillingLine.Table.Rows[iSerialIndex]);
									}
									else
									{
										if (Convert.ToBoolean(dr_BillingLine.Table.Rows[iSerialIndex][StringTable.StringPool.GetString(210498)]))
										{
											ResetVatColumns(dr_BillingLine.Table.Rows[iSerialIndex]);
										}
										// A successful child moves SelectedIndex and currentRow
										// forward, so the next serial is appended after it and the
										// lines stay in order.
										if (iSerialIndex > SelectedIndex)
										{
											SelectedIndex = iSerialIndex;
											currentRow = dr_BillingLine.Table.Rows[iSerialIndex];
										}
									}
								}
							}
						}
					}
				}
			}

			bool bProviderTimeAsked = false;
			// The provider-time dialog is only for top-level, interactive desktop inserts without
			// serials, when the option and the sequence flag are on.
			if (nAcompte <= 0 && nAvoir <= 0 && nReliquat <= 0)
			{
				if (!IsContextAutomaticProcedure() && !bSerialsHandled && !Api.IsWeb && Globals.OptionsValue.Contains(StringTable.StringPool.GetString(179126)))
				{
					if (Convert.ToBoolean(SEQUENC[StringTable.StringPool.GetString(184247)]))
					{
						if (Globals.ParamsMap.ContainsKey(StringTable.StringPool.GetString(184262)))
						{
							// If the parameter equals pool string 184283, any Type up to 2
							// matches. Otherwise Type must equal the parameter read as an integer.
							if (Globals.ParamsMap[StringTable.StringPool.GetString(184262)] == StringTable.StringPool.GetString(184283) ? Type <= 2 : Type == Api.ValSafeInt(Globals.ParamsMap[StringTable.StringPool.GetString(184262)]))
							{
								if (s.FieldList.ContainsKey(StringTable.StringPool.GetString(210511))
								    && LIGNES.Columns.Contains(StringTable.StringPool.GetString(210526))
								    && LIGNES.Columns.Contains(StringTable.StringPool.GetString(210543))
								    && LIGNES.Columns.Contains(StringTable.StringPool.GetString(210560)))
								{
									// Cancelling the dialog resets the line. OK marks the time as
									// asked, which skips the measurement dialog.
									if (Convert.ToBoolean(dr[StringTable.StringPool.GetString(210577)]))
									{
										BillingAskProviderTime f = new BillingAskProviderTime(this, dr, dr_BillingLine);
										try
										{
											f.ShowDialog(Globals.ScreenWindow);
											if (f.DialogResult != DialogResult.OK)
											{
												ResetLine(dr_BillingLine);
												return false;
											}
										}
										finally
										{
											if (f != null)
											{
												f.Dispose();
											}
										}
										bProviderTimeAsked = true;
									}
								}
							}
						}
					}
				}
			}

			if (!bProviderTimeAsked)
			{
				// Nested calls reach the measurement dialog only when the parameter is present and
				// differs from pool string 10951. A missing key counts as that value.
				if ((nAcompte <= 0 && nAvoir <= 0 && nReliquat <= 0) || !(((Globals.ParamsMap.ContainsKey(StringTable.StringPool.GetString(210592)) ? Globals.ParamsMap[StringTable.StringPool.GetString(210592)] : StringTable.StringPool.GetString(10951)) == StringTable.StringPool.GetString(10951))))
				{
					if (!IsContextAutomaticProcedure() && !bSerialsHandled && !Api.IsWeb)
					{
						// Every one of these stock fields must exist with the stated kind before
						// the dialog is considered.
						if (s.FieldList.ContainsKey(StringTable.StringPool.GetString(210611)) && s.FieldList[StringTable.StringPool.GetString(210611)].IsString
						    && s.FieldList.ContainsKey(StringTable.StringPool.GetString(210628)) && s.FieldList[StringTable.StringPool.GetString(210628)].IsString
						    && s.FieldList.ContainsKey(StringTable.StringPool.GetString(210645)) && s.FieldList[StringTable.StringPool.GetString(210645)].IsString
						    && s.FieldList.ContainsKey(StringTable.StringPool.GetString(210662)) && s.FieldList[StringTable.StringPool.GetString(210662)].IsBoolean
						    && s.FieldList.ContainsKey(StringTable.StringPool.GetString(210681)) && s.FieldList[StringTable.StringPool.GetString(210681)].IsBoolean
						    && s.FieldList.ContainsKey(StringTable.StringPool.GetString(210700)) && s.FieldList[StringTable.StringPool.GetString(210700)].IsBoolean
						    && s.FieldList.ContainsKey(StringTable.StringPool.GetString(210719)) && s.FieldList[StringTable.StringPool.GetString(210719)].IsNumeric
						    && s.FieldList.ContainsKey(StringTable.StringPool.GetString(210738)) && s.FieldList[StringTable.StringPool.GetString(210738)].IsNumeric
						    && s.FieldList.ContainsKey(StringTable.StringPool.GetString(210757)) && s.FieldList[StringTable.StringPool.GetString(210757)].IsNumeric
						    && s.FieldList.ContainsKey(StringTable.StringPool.GetString(210776)) && s.FieldList[StringTable.StringPool.GetString(210776)].IsNumeric
						    && s.FieldList.ContainsKey(StringTable.StringPool.GetString(210793)) && s.FieldList[StringTable.StringPool.GetString(210793)].IsNumeric
						    && s.FieldList.ContainsKey(StringTable.StringPool.GetString(210810)) && s.FieldList[StringTable.StringPool.GetString(210810)].IsString
						    && s.FieldList.ContainsKey(StringTable.StringPool.GetString(210831) + typeVa.ToString()) && s.FieldList[StringTable.StringPool.GetString(210831) + typeVa.ToString()].IsString)
						{
							// The dialog opens only when the typeVa-specific value equals the
							// general one and that value is not empty.
							if (dr[StringTable.StringPool.GetString(210831) + typeVa.ToString()].ToString() == dr[StringTable.StringPool.GetString(210810)].ToString())
							{
								if (dr[StringTable.StringPool.GetString(210810)].ToString() != "")
								{
									BillingAskMeasurementCriteria f = new BillingAskMeasurementCriteria(this, dr, dr_BillingLine);
									try
									{
										f.ShowDialog(Globals.ScreenWindow);
										if (f.DialogResult != DialogResult.OK)
										{
											ResetLine(dr_BillingLine);
											return false;
										}
									}
									finally
									{
										if (f != null)
										{
											f.Dispose();
										}
									}
								}
							}
						}
					}
				}
			}

			// Lots apply when LotsRequired is set. For a Proforma of Type 2, only nested calls
			// ask.
			bool bAskLotsAnswered = LotsRequired;

			if (bAskLotsAnswered)
			{
				if (TypeVAP == Billing.TypeVAPEnum.Proforma && Type == 2)
				{
					bAskLotsAnswered = (nAcompte != 0 || nAvoir != 0 || nReliquat != 0);
				}
			}

			if (!bForcedTotals && (!Api.IsWeb))
			{
				if (bAskLotsAnswered)
				{
					if (s.FieldList.ContainsKey(StringTable.StringPool.GetString(210848)))
					{
						if (Convert.ToBoolean(dr[StringTable.StringPool.GetString(210859)]))
						{
							if (dr_BillingLine.Table.Columns.Contains(StringTable.StringPool.GetString(150612)) ? !Convert.ToBoolean(dr_BillingLine[StringTable.StringPool.GetString(150612)]) : true)
							{
								// Lots are selected when the sequence flag is off, or when the
								// article has a non-empty value in column 4633.
								if (!Convert.ToBoolean(SEQUENC[StringTable.StringPool.GetString(210870)]) || (dr.Table.Columns.Contains(StringTable.StringPool.GetString(4633)) && dr[StringTable.StringPool.GetString(4633)].ToString() != ""))
								{
									bool test = (nAcompte != 0 || nAvoir != 0 || nReliquat != 0);
									// A null data set means selection failed or was refused, so
									// the line is reset.
									DataSet dsLotsAndOthers = lotEngine.SelectLots(dr_BillingLine, dr, drOrigin, PIEDS[StringTable.StringPool.GetString(1892)].ToString(), sCodeForSerialOrLotSelection, test, Type);
									if (dsLotsAndOthers == null)
									{
										ResetLine(dr_BillingLine);
										return false;
									}

									// The first lot row fills this line and sets the line quantity
									// to the lot quantity. Each further lot gets an appended line
									// and a recursive call with that lot row as drOrigin.
									bool bFirstLineIteration = true;
									foreach (DataRow toadd4 in dsLotsAndOthers.Tables[0].Rows)
									{
										if (bFirstLineIteration)
										{
											bFirstLineIteration = false;
											LotSubEngine.CopyMatchingColumns(dsLotsAndOthers, dr_BillingLine, toadd4);
											if (dr_BillingLine.Table.Columns.Contains(StringTable.StringPool.GetString(210885)))
											{
												dr_BillingLine[StringTable.StringPool.GetString(210885)] = true;
											}
											dr_BillingLine[quantityColumn] = toadd4[StringTable.StringPool.GetString(210894)];
											currentRow = dr_BillingLine;
										}
										else
										{
											int iLotIndex = AppendLine(currentRow);
											Api.DataRowMerge(dr_BillingLine.Table.Rows[iLotIndex], currentRow, false, new string[] { StringTable.StringPool.GetString(94101) });
											// The lot quantity is passed as the forced quantity of
											// the child.
											if (!InsertBillingItem(dr, dr_BillingLine.Table.Rows[iLotIndex], null, nAcompte, nAvoir, nReliquat, Convert.ToDouble(toadd4[StringTable.StringPool.GetString(210894)]), false, false, false, false, false, toadd4, null, null))
											{
												dr_BillingLine.Table.Rows.Remove(dr_BillingLine.Table.Rows[iLotIndex]);
											}
											else
											{
												if (Convert.ToBoolean(dr_BillingLine.Table.Rows[iLotIndex][StringTable.StringPool.GetString(210498)]))
												{
													ResetVatColumns(dr_BillingLine.Table.Rows[iLotIndex]);
												}
												if (iLotIndex > SelectedIndex)
												{
													SelectedIndex = iLotIndex;
													currentRow = dr_BillingLine.Table.Rows[iLotIndex];
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}

			// The lot and quantity check runs unless the caller asked to skip it. On failure the
			// line is reset and lastError is set.
			if (!dontCheckFinalTest)
			{
				if (!ValidateLotQuantity(true, dDbl_Art_CONVERSION, dDbl_Art_CONVERSION, sCodeForSerialOrLotSelection, dr_BillingLine, dr, nAcompte > 0 || nAvoir > 0 || nReliquat > 0))
				{
					ResetLine(dr_BillingLine);
					lastError = StringTable.StringPool.GetString(210907);
					return false;
				}
			}

			// The coefficient column is set to 1 when the line field list has the listed field.
			if (billing.FieldListLignes.ContainsKey(StringTable.StringPool.GetString(210966)))
			{
				Api.SmartReplace(dr_BillingLine, StringTable.StringPool.GetString(210983), 1d, 5);
			}
			// Each line column with the pool prefix is copied from the article only when both
			// field lists give it the same kind. Any error from SmartReplace is ignored, so one
			// bad column does not stop the insert.
			foreach (DataColumn toadd3 in dr_BillingLine.Table.Columns)
			{
				string sCol = toadd3.ColumnName.ToUpper();

				if (sCol.StartsWith(StringTable.StringPool.GetString(211000)))
				{
					if (s.FieldList.ContainsKey(sCol))
					{
						if ((s.FieldList[sCol].IsBoolean && billing.FieldListLignes[sCol].IsBoolean)
						    || (s.FieldList[sCol].IsDatetime && billing.FieldListLignes[sCol].IsDatetime)
						    || (s.FieldList[sCol].IsString && billing.FieldListLignes[sCol].IsString)
						    || (s.FieldList[sCol].IsNumeric && billing.FieldListLignes[sCol].IsNumeric))
						{
							try
							{
								Api.SmartReplace(dr_BillingLine, sCol, dr[sCol]);
							}
							catch{}
						}
					}
				}
			}

			// Pricing uses values forced by the update args when they are given. Otherwise it runs
			// only when flag 210498 is false. That flag is set on child lines created without
			// dealer pricing.
			PricingInfosV pricingInfosV = null;
			PricingInfosA pricingInfosA = null;
			if (typeVa == Billing.TypeVAEnum.Sale && beventargsForUpdateMode != null && beventargsForUpdateMode.ForcedPricingInfosV != null)
			{
				pricingInfosV = ApplyPricingInfosVTo(dr_BillingLine, beventargsForUpdateMode.ForcedPricingInfosV, dr);
			}
			else if (typeVa == Billing.TypeVAEnum.Sale && !Convert.ToBoolean(dr_BillingLine[StringTable.StringPool.GetString(210498)]))
			{
				pricingInfosV = ApplyPricingInfosVTo(dr_BillingLine, null, dr);
			}
			else if (typeVa == Billing.TypeVAEnum.Purchase && beventargsForUpdateMode != null && beventargsForUpdateMode.ForcedPricingInfosA != null)
			{
				pricingInfosA = ApplyPricingInfosATo(dr_BillingLine, beventargsForUpdateMode.ForcedPricingInfosA);
			}
			else if (typeVa == Billing.TypeVAEnum.Purchase)
			{
				if (!Convert.ToBoolean(dr_BillingLine[StringTable.StringPool.GetString(210498)]))
				{
					pricingInfosA = ApplyPricingInfosA(dr_BillingLine);
				}
			}

			// The voucher prompt runs only when that feature is available, the sequence flag is
			// set, the insert is interactive, and the article code equals the configured non-empty
			// parameter.
			if (Globals.IsFreedelityAvailable)
			{
				if (SEQUENC.Table.Columns.Contains(StringTable.StringPool.GetString(148947)))
				{
					if (Convert.ToBoolean(SEQUENC[StringTable.StringPool.GetString(148947)]))
					{
						if (!(IsContextAutomaticProcedure()))
						{
							if (Globals.ParamsMap.ContainsKey(StringTable.StringPool.GetString(211005)))
							{
								if (!(string.IsNullOrEmpty(Globals.ParamsMap[StringTable.StringPool.GetString(211005)])))
								{
									if (dr[StringTable.StringPool.GetString(1989)].ToString().TrimEnd() == Globals.ParamsMap[StringTable.StringPool.GetString(211005)].TrimEnd())
									{
										long valint = Dialogs.AskInt64(StringTable.StringPool.GetString(211022), 0L);
										// A value of 0 or below skips the lookup and leaves the
										// line as it is.
										if (valint > 0)
										{
											Freedelity freedelity = new Freedelity(Globals.ParamsMap[StringTable.StringPool.GetString(211063)], Globals.ParamsMap[StringTable.StringPool.GetString(211080)], SEQUENC[StringTable.StringPool.GetString(211101)].ToString());
											try
											{
												retFreedelityVoucher val = freedelity.GetVoucherById(valint);
												// A valid voucher turns the line into one unit of -1
												// carrying the voucher value and id. A null or
												// invalid voucher shows a message, resets the line
												// and returns false.
												if ((val != null) && val.Isvalid)
												{
													dr_BillingLine[quantityColumn] = -1;
													dr_BillingLine[StringTable.StringPool.GetString(4628)] = val.Valeur;
													dr_BillingLine[StringTable.StringPool.GetString(211122)] = val.Id;
												}
												else
												{
													if (val == null)
													{
														Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(211147), StringTable.StringPool.GetString(211252), StringTable.StringPool.GetString(211361)) + StringTable.StringPool.GetString(5503) + freedelity.lastError);
													}
													else
													{
														Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(211525), StringTable.StringPool.GetString(211572), StringTable.StringPool.GetString(211619)));
													}
													ResetLine(dr_BillingLine);
													lastError = StringTable.StringPool.GetString(211462);
													return false;
												}
											}
											finally
											{
												// The client is disposed on both paths, including
												// the early return.
												if (freedelity != null)
												{
													freedelity.Dispose();
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}

			// A line belonging to the comparison table recomputes only the comparison footer. Any
			// other line updates the document amounts.
			if (dr_BillingLine.Table == LIGNES_COMPARE)
			{
				RecomputeDocumentRow(PIEDS_COMPARE, dr_BillingLine.Table);
			}
			else
			{
				UpdateAmounts();
			}
			AfterInsertItemEventArgs ev = new AfterInsertItemEventArgs(dr, dr_BillingLine,
			                                                   pricingInfosV, pricingInfosA, sModuleExpected,
			                                                   nAcompte, nAvoir, nReliquat, dForcedQ, bForcedTotals, bDontDoApplyPricingInfos, dontCheckFinalTest, dontCheckComment, null, null);
			OnAfterInsertItem(ev);
			// An after-insert cancel comes after amounts were updated, and the line is then reset.
			if (ev.CancelInsertItem)
			{
				ResetLine(dr_BillingLine);
				lastError = StringTable.StringPool.GetString(211670);
				return false;
			}

			// A nested insert into a Proforma is treated as an update, so it never opens the final
			// child-line expansion below.
			if (TypeVAP == Billing.TypeVAPEnum.Proforma)
			{
				if (nAcompte > 0 || nAvoir > 0 || nReliquat > 0)
				{
					functionAsUpdateItem = true;
				}
			}

			if (!functionAsUpdateItem)
			{
				// The expansion runs only when the sale or purchase parameter equals pool string
				// 1878, and for Proforma only when Type is at most 3.
				if (Globals.ParamsMap[typeVa == Billing.TypeVAEnum.Sale ? StringTable.StringPool.GetString(211774) : StringTable.StringPool.GetString(211753)] == StringTable.StringPool.GetString(1878))
				{
					if (TypeVAP != Billing.TypeVAPEnum.Proforma || Type <= 3)
					{
						bool bIsF5Mode = TypeVAP == Billing.TypeVAPEnum.Proforma;
						// dP is the parent conversion value. It is sent to the query and
						// multiplies the first table's child quantities.
						double dP = Convert.ToDouble(dr_BillingLine[StringTable.StringPool.GetString(539)]);
						string sTableName;
						if (bIsF5Mode)
						{
							sTableName = StringTable.StringPool.GetString(211795);
						}
						else if (typeVa == Billing.TypeVAEnum.Purchase)
						{
							sTableName = StringTable.StringPool.GetString(211822);
						}
						else
						{
							sTableName = StringTable.StringPool.GetString(211847);
						}

						// The query text is built from the table name, name, an extra fragment
						// used only for Proforma, and the stock field list. The values themselves
						// go in as parameters.
						string sSQL = string.Format(StringTable.StringPool.GetString(211872),
						                            sTableName, name, bIsF5Mode ? StringTable.StringPool.GetString(100433) : "", s.FieldsListForSelectRtrimNoBytes);

						DataSet dsFinal = Api.Zselect(Globals.RepDataValue, sSQL,
									new MercatorApi.MercatorSqlParam(StringTable.StringPool.GetString(153641), dr[StringTable.StringPool.GetString(4670)], System.Data.SqlDbType.Char, 10),
									new MercatorApi.MercatorSqlParam(StringTable.StringPool.GetString(213604), (object)dP),
									new MercatorApi.MercatorSqlParam(StringTable.StringPool.GetString(129548), (object)rndQ));
						if (dsFinal != null)
						{
							MercatorApi.Api.TrimEndDataSet(dsFinal);
							// A top-level insert clears currentRow so that later appends are
							// placed using SelectedIndex.
							if (nAcompte == 0 && nAvoir == 0 && nReliquat == 0)
							{
								currentRow = null;
							}

							bool bFirstPriceLineIsGoingToBeSet = false;
							double dPrevCoef = 1;
							// Three result tables are walked on the desktop, indexed 0, 1 and 2.
							// On the web only table 0 is walked.
							for (int nIdx = 0; nIdx <= (!Api.IsWeb ? 2 : 0); nIdx++)
							{
								// Each property that is set is written onto the parent line on
								// each pass. DefaultRowIndex uses int.MinValue to mean unset.
								if (Comment != null)
								{
									dr_BillingLine[StringTable.StringPool.GetString(139967)] = Comment;
								}
								if (Memo != null)
								{
									dr_BillingLine[StringTable.StringPool.GetString(213623)] = Memo;
								}
								if (BankCode != null)
								{
									dr_BillingLine[StringTable.StringPool.GetString(139948)] = BankCode;
								}
								if (Currency != null)
								{
									dr_BillingLine[StringTable.StringPool.GetString(213640)] = Currency;
								}
								if (DefaultRowIndex != int.MinValue)
								{
									dr_BillingLine[StringTable.StringPool.GetString(139225)] = DefaultRowIndex;
								}

								// The counter matching this table caps the nesting: once it
								// exceeds 10, this table adds nothing. For example, nAvoir 11
								// skips table 1.
								if ((nIdx == 0 ? nAcompte : (nIdx == 1 ? nAvoir : nReliquat)) <= 10)
								{
									// Tables 1 and 2 open a quantity dialog before their rows are
									// appended. Table 0 is appended directly.
									if (nIdx >= 1)
									{
										if (dsFinal.Tables[nIdx].Rows.Count > 0)
										{
											double dCostFinal;
											// A non-zero typeVa cost column becomes dCostFinal for
											// tables 1 and 2. Table 1 rows are scaled by it, so a
											// cost of 2 turns a row value of 3 into 6.
											if ((nIdx == 1 || nIdx == 2)
											    && dr.Table.Columns.Contains(StringTable.StringPool.GetString(209630) + typeVa.ToString())
											    && Math.Round(Convert.ToDouble(dr[StringTable.StringPool.GetString(209630) + typeVa.ToString()]), 5) != 0)
											{
												dCostFinal = Convert.ToDouble(dr[StringTable.StringPool.GetString(209630) + typeVa.ToString()]);
												if (nIdx == 1)
												{
													foreach (DataRow toadd2 in dsFinal.Tables[nIdx].Rows)
													{
														toadd2[StringTable.StringPool.GetString(539)] = Math.Round(Convert.ToDouble(toadd2[StringTable.StringPool.GetString(539)]) * dCostFinal, rndQ);
													}
												}
											}
											else
											{
												dCostFinal = 1;
											}

											// Table 2 rows are scaled by the ratio from an earlier
											// answer. For example, a quantity changed from 4 to 6
											// gives 1.5.
											if (nIdx == 2 && dPrevCoef != 1)
											{
												foreach (DataRow toadd1 in dsFinal.Tables[nIdx].Rows)
												{
													toadd1[StringTable.StringPool.GetString(539)] = Math.Round(Convert.ToDouble(toadd1[StringTable.StringPool.GetString(539)]) * dPrevCoef, rndQ);
												}
											}

											// The dialog starts from dP times dCostFinal. The
											// table 2 flag and the first-price flag change how it
											// behaves.
											BillingAskMariage f = new BillingAskMariage(dP * dCostFinal, sCodeForSerialOrLotSelection, dr, dsFinal.Tables[nIdx], this, nIdx == 2, bFirstPriceLineIsGoingToBeSet);
											try
											{
												f.ShowDialog(Globals.ScreenWindow);
												if (f.DialogResult == DialogResult.OK)
												{
													if (nIdx == 1)
													{
														bFirstPriceLineIsGoingToBeSet = true;
													}
													// The answer is divided back by dCostFinal. For
													// example, an input of 10 with cost 2 gives dP 5,
													// and the line then stores 5 * 2 = 10.
													dP = f.QuantityInput.Value / dCostFinal;
													double dolderP = Convert.ToDouble(dr_BillingLine[StringTable.StringPool.GetString(539)]);
													if (Math.Round(dP - dolderP, rndQ) != 0)
													{
														bool b;
														// b decides whether pricing is applied again. Sales
														// depend on one parameter, purchases on another, and
														// any other type never reprices.
														if (typeVa == Billing.TypeVAEnum.Sale && Globals.ParamsMap[StringTable.StringPool.GetString(213657)] == StringTable.StringPool.GetString(1878))
														{
															b = true;
														}
														else if (typeVa == Billing.TypeVAEnum.Purchase)
														{
															b = (Globals.ParamsMap[StringTable.StringPool.GetString(153733)] == StringTable.StringPool.GetString(1878));
														}
														else
														{
															b = false;
														}

														// dolderP can be zero; the ratio then stays 1, and
														// the rounded non-zero check below keeps
														// UpdateQuantities from being called.
														dPrevCoef = Math.Round(dolderP, rndQ) != 0 ? dP / dolderP : 1;

														// Once table 0 children have set the parent flag, a
														// change goes through UpdateQuantities with the
														// ratio so that the children follow. Otherwise only
														// the parent quantity is overwritten.
														if (dr_BillingLine.Table.Columns.Contains(StringTable.StringPool.GetString(151489))
														    && dr_BillingLine.Table.Columns.Contains(StringTable.StringPool.GetString(151504))
														    && dr_BillingLine.Table.Columns.Contains(StringTable.StringPool.GetString(213676))
														    && Math.Round(dolderP, rndQ) != 0
														    && Convert.ToBoolean(dr_BillingLine[StringTable.StringPool.GetString(151489)]))
														{
															UpdateQuantities(dr_BillingLine, b, dPrevCoef, true);
														}
														else
														{
															dr_BillingLine[quantityColumn] = dP * dCostFinal;
															if (b)
															{
																ApplyPricingInfos(dr_BillingLine);
															}
														}
													}
												}
											}
											finally
											{
												if (f != null)
												{
													f.Dispose();
												}
											}
										}
									}

									// Each row adds a child line unless its quantity rounds to 0.
									// Table 0 quantities are multiplied by dP, so a row value of 2
									// with dP 3 gives 6.
									foreach (DataRow toadd in dsFinal.Tables[nIdx].Rows)
									{
										double dNewP = Convert.ToDouble(toadd[StringTable.StringPool.GetString(539)]) * (nIdx == 0 ? dP : 1);
										if (Math.Round(dNewP, rndQ) != 0)
										{
											// The child is appended after the selected line, or
											// after the parent when none is selected.
											// SelectedIndex then moves to it, and iPreviousIndex
											// is kept so a failure can restore it.
											int iNewIndex = AppendLine(SelectedIndex == -1 ? dr_BillingLine : dr_BillingLine.Table.Rows[SelectedIndex]);
											int iPreviousIndex = SelectedIndex;
											SelectedIndex = iNewIndex;
											dr_BillingLine.Table.Rows[iNewIndex][quantityColumn] = Math.Round(dNewP, rndQ);
											bool useDealer = Convert.ToBoolean(toadd[StringTable.StringPool.GetString(213689)]);
											// Children without dealer pricing are flagged. That
											// flag stops their own pricing in the recursive call,
											// and their VAT columns are reset afterwards.
											dr_BillingLine.Table.Rows[iNewIndex][StringTable.StringPool.GetString(210498)] = !useDealer;
											if ((nIdx == 0 || nIdx == 2))
											{
												if (dr_BillingLine.Table.Columns.Contains(StringTable.StringPool.GetString(151489)))
												{
													// Children from tables 0 and 2 set the flag on the
													// parent line and are linked to it by the parent
													// identifier and their base value. Table 1 children
													// use a different link column.
													Api.SmartReplace(dr_BillingLine, StringTable.StringPool.GetString(151489), true);
												}
												if (dr_BillingLine.Table.Columns.Contains(StringTable.StringPool.GetString(151504)))
												{
													dr_BillingLine.Table.Rows[iNewIndex][StringTable.StringPool.GetString(151504)] = dr_BillingLine[StringTable.StringPool.GetString(27911)].ToString();
												}
												if (dr_BillingLine.Table.Columns.Contains(StringTable.StringPool.GetString(213676)))
												{
													dr_BillingLine.Table.Rows[iNewIndex][StringTable.StringPool.GetString(213676)]
														=
														toadd[StringTable.StringPool.GetString(539)];
												}
											}
											else if (nIdx == 1)
											{
												if (dr_BillingLine.Table.Columns.Contains(StringTable.StringPool.GetString(213694)))
												{
													dr_BillingLine.Table.Rows[iNewIndex][StringTable.StringPool.GetString(213694)]
														=
														dr_BillingLine[StringTable.StringPool.GetString(27911)].ToString();
												}
											}

											// The child recurses with the counter for its table
											// raised by one and no forced quantity. The comment
											// check is skipped for Proforma.
											if (!(InsertBillingItem(toadd, dr_BillingLine.Table.Rows[iNewIndex], null, nAcompte + (nIdx == 0 ? 1 : 0), nAvoir + (nIdx == 1 ? 1 : 0), nReliquat + (nIdx == 2 ? 1 : 0),
								double.MinValue,
								false, false, false, false, TypeVAP == Billing.TypeVAPEnum.Proforma, null, null, null)))
											{
												dr_BillingLine.Table.Rows.Remove(dr_BillingLine.Table.Rows[iNewIndex]);
												SelectedIndex = iPreviousIndex;

												// A failed child is removed and skipped. For tables
												// 0 and 2 with the parameter equal to pool string
												// 1878, all children linked to the parent are
												// removed, the parent is reset, and the whole insert
												// fails.
												if ((nIdx != 0 && nIdx != 2) || !(Globals.ParamsMap[StringTable.StringPool.GetString(213715)] == StringTable.StringPool.GetString(1878)))
												{
													continue;
												}
												List<DataRow> v6 = new List<DataRow>();
												CollectChildLines(v6, dr_BillingLine[StringTable.StringPool.GetString(27911)].ToString());
												ResetLine(dr_BillingLine);
												foreach (DataRow tovalidate2 in v6)
												{
													dr_BillingLine.Table.Rows.Remove(tovalidate2);
												}
												SelectedIndex = -1;
												currentRow = null;
												return false;
											}
											if (!useDealer)
											{
												ResetVatColumns(dr_BillingLine.Table.Rows[iNewIndex]);
											}
										}
									}
								}
							}
						}
					}
				}
			}

			// Reaching here means the line was kept, even if some child lines were skipped.
			return true;
		}
	}
}
