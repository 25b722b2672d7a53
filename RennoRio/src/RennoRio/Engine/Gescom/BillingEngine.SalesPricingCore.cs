/*
 * Works out the selling price, discount rates and packing quantity for one document line, and
 * returns them as a PricingInfosV, or null with lastError set. It first checks the engine state.
 * One batched query then loads the stock row, some per-client values and a row of feature flags.
 * xPv gives a base tariff price, which is converted into the document currency. After that, up to
 * three other price sources may replace the price and the discounts, tried in a set order:
 * LoadPriceRow, a tarprest row, then a bareme row. Finally the tariff and client discounts are
 * combined according to a parameter, and the resulting unit price is stored.
 */
using System;
using System.Data;
using System.Windows.Forms;

using MercatorApi;
using MercatorTunnel;
using MercatorController;

using RennoRio;
using RennoRio.Interfaces;
using RennoRio.Sig;
using System.Collections.Generic;
using System.Windows.Forms.Design;
using System.Text;
using System.Data.SqlClient;

namespace RennoRio.Engine.Gescom
{
	public partial class BillingEngine : IEngineGescom, IEngine, IDisposable, IBillingEngine
	{
		/// <summary>
		/// Reads PIEDS, Client, SEQUENC, LIGNES, Conversion and WorkingData. A null return means
		/// failure. Most failures set lastError here; a null from LoadPriceRow is passed straight
		/// on without setting it in this method.
		/// </summary>
		internal BillingEngine.PricingInfosV GetPricingInfos(DataRow ligne, DataRow stockRow)
		{
			// Clears the error fields at entry, so lastError afterwards reflects only this call.
			lastError = null;
			hasError = false;
			// Both WorkingData tables must exist: one whose name is a resource string followed by
			// typeVa, and one fixed table. Otherwise the method stops before any query is run.
			if (WorkingData == null || !WorkingData.Tables.Contains(Resources2.StringTable.GetString(122198) + typeVa.ToString()) || !WorkingData.Tables.Contains(Resources2.StringTable.GetString(26678)))
			{
				lastError = Resources2.StringTable.GetString(122211);
				return null;
			}
			if (isClosed)
			{
				lastError = Resources2.StringTable.GetString(122338);
				return null;
			}
			// Only typeVa 0 is priced; any other value returns null with its own message.
			if (typeVa != 0)
			{
				lastError = Resources2.StringTable.GetString(182166);
				return null;
			}
			BillingEngine.PricingInfosV PricingInfos = new BillingEngine.PricingInfosV(true);
			List<MercatorSqlParam> listParms = new List<MercatorSqlParam>();
			StringBuilder stringBuilder = new StringBuilder();
			SigBase sig = _SigsStatic.SigByModule(_SigEnum.STOCK);
			// Without a caller-supplied stockRow, the batch starts by selecting the stock fields
			// from the database. With one, a different first statement is used, and the caller's
			// row is merged into table 0 further down.
			if (stockRow == null)
			{
				stringBuilder.AppendLine(Resources2.StringTable.GetString(34756) + sig.FieldsListForSelectRtrimNoBytes + Resources2.StringTable.GetString(182308));
			}
			else
			{
				stringBuilder.AppendLine(Resources2.StringTable.GetString(182387));
			}
			listParms.Add(new MercatorSqlParam(Resources2.StringTable.GetString(182468), ligne[Resources2.StringTable.GetString(4525)], SqlDbType.Char, 10));
			// The client part of the batch and its four parameters are added only when a client
			// row is loaded; otherwise one alternative statement takes their place. Either way,
			// the later code indexes three result tables.
			if (Client != null && Client.Table.Rows.Count > 0)
			{
				stringBuilder.AppendLine(Resources2.StringTable.GetString(182479));
				stringBuilder.AppendLine(Resources2.StringTable.GetString(182609));
				stringBuilder.AppendLine(Resources2.StringTable.GetString(182759));
				stringBuilder.AppendLine(Resources2.StringTable.GetString(182909));
				stringBuilder.AppendLine(Resources2.StringTable.GetString(183059));
				listParms.Add(new MercatorSqlParam(Resources2.StringTable.GetString(183349), Client[Resources2.StringTable.GetString(183364)], SqlDbType.Char));
				listParms.Add(new MercatorSqlParam(Resources2.StringTable.GetString(183377), Client[Resources2.StringTable.GetString(183392)], SqlDbType.Char));
				listParms.Add(new MercatorSqlParam(Resources2.StringTable.GetString(183405), Client[Resources2.StringTable.GetString(183420)], SqlDbType.Char));
				listParms.Add(new MercatorSqlParam(Resources2.StringTable.GetString(183433), Client[Resources2.StringTable.GetString(183452)], SqlDbType.Char, 10));
			}
			else
			{
				stringBuilder.AppendLine(Resources2.StringTable.GetString(183469));
			}
			stringBuilder.AppendLine(Resources2.StringTable.GetString(183572));
			// A null DataSet from Zselect is treated as a query failure.
			DataSet dataSet = Api.Zselect(Globals.RepDataValue, stringBuilder.ToString(), listParms);
			if (dataSet == null)
			{
				lastError = Resources2.StringTable.GetString(183862);
				return null;
			}
			// The names are fixed here because later code reads table 0 as the stock row, table 1
			// for exchange and bareme values, and table 2 as a row of boolean flags.
			dataSet.Tables[0].TableName = Resources2.StringTable.GetString(138199);
			dataSet.Tables[1].TableName = Resources2.StringTable.GetString(183921);
			dataSet.Tables[2].TableName = Resources2.StringTable.GetString(183934);
			// When the table is empty, the new row becomes Rows[0]. It is reset and then filled
			// from stockRow, so the rest of the method reads it like a fetched row.
			if (stockRow != null)
			{
				dataSet.Tables[0].Rows.Add(dataSet.Tables[0].NewRow());
				Api.DataRowResetContent(dataSet.Tables[0].Rows[0]);
				Api.DataRowMerge(dataSet.Tables[0].Rows[0], stockRow);
			}
			// No stock row means the article could not be priced; the message is formatted with
			// the line's article value.
			if (dataSet.Tables[0].Rows.Count == 0)
			{
				lastError = string.Format(Resources2.StringTable.GetString(183947), ligne[Resources2.StringTable.GetString(4525)]);
				return null;
			}
			int nDecQ = Globals.N_DEC_Q;
			double colisage = 1.0;
			// The absolute value is used, so a line with quantity -5 is priced like one with 5. An
			// alternative quantity column is taken instead only when LIGNES has both columns and
			// the parameter exists and differs from the compared string.
			double quantity = Math.Abs(Convert.ToDouble(ligne[Resources2.StringTable.GetString(539)]));
			if (LIGNES.Columns.Contains(Resources2.StringTable.GetString(148825)) && LIGNES.Columns.Contains(Resources2.StringTable.GetString(153516)) && Globals.ParamsMap.ContainsKey(Resources2.StringTable.GetString(184006)) && Globals.ParamsMap[Resources2.StringTable.GetString(184006)] != Resources2.StringTable.GetString(138199))
			{
				quantity = Math.Abs(Convert.ToDouble(ligne[Resources2.StringTable.GetString(148825)]));
			}
			int tarifNumber;
			// The line's own tariff number is used only when that field exists, is numeric, is not
			// DBNull and is greater than 0. For example, 0 or DBNull falls back to the PIEDS
			// tariff number.
			if (billing.FieldListLignes.ContainsKey(Resources2.StringTable.GetString(184027)) && billing.FieldListLignes[Resources2.StringTable.GetString(184027)].IsNumeric && ligne[Resources2.StringTable.GetString(139225)] != DBNull.Value && Convert.ToInt32(ligne[Resources2.StringTable.GetString(139225)]) > 0)
			{
				tarifNumber = Convert.ToInt32(ligne[Resources2.StringTable.GetString(139225)]);
			}
			else
			{
				tarifNumber = Convert.ToInt32(PIEDS[Resources2.StringTable.GetString(139225)]);
			}
			// A priceMode of 6 selects prixTi throughout; any other value selects prixHt.
			int priceMode = Convert.ToInt32(PIEDS[Resources2.StringTable.GetString(26779)]);
			double prixHt = 0.0;
			double prixTi = 0.0;
			string devise = Globals.ParamsMap[Resources2.StringTable.GetString(67324)];
			int decDevB = Globals.DEC_DEV_B;
			double tarifPercentDº = 0.0;
			double remisePercentD_2 = 0.0;
			double remisePercentD_3 = 0.0;
			double remisePercentD_4 = 0.0;
			double discountAmount = 0.0;
			bool utilPrixBase = false;
			string docDevise = PIEDS[Resources2.StringTable.GetString(33167)].ToString();
			double conversion = Convert.ToDouble(Conversion);
			// These stock-row values are passed on as query parameters and LoadPriceRow arguments.
			// sERENTETE_COU is also used as a percentage rate for bareme prices.
			string sERENTETE_DEV = dataSet.Tables[0].Rows[0][Resources2.StringTable.GetString(4670)].ToString();
			double sERENTETE_COU = Convert.ToDouble(dataSet.Tables[0].Rows[0][Resources2.StringTable.GetString(184038)]);
			string dEV_MP = dataSet.Tables[0].Rows[0][Resources2.StringTable.GetString(20081)].ToString();
			string cOU_MP = dataSet.Tables[0].Rows[0][Resources2.StringTable.GetString(184059)].ToString();
			string iNC_MP = dataSet.Tables[0].Rows[0][Resources2.StringTable.GetString(184080)].ToString();
			string cOE_MP = dataSet.Tables[0].Rows[0][Resources2.StringTable.GetString(184101)].ToString();
			string cOF_MP = dataSet.Tables[0].Rows[0][Resources2.StringTable.GetString(184122)].ToString();
			string cOP_MP = dataSet.Tables[0].Rows[0][Resources2.StringTable.GetString(184135)].ToString();
			string cOT_MP = dataSet.Tables[0].Rows[0][Resources2.StringTable.GetString(184148)].ToString();
			// xPv receives the stock row, tariff number and quantity. Its result supplies the
			// price pair, discount, tariff currency, base-price flag and packing quantity that
			// later sources may overwrite.
			MercatorController.xFunctions.xPvRet xPvRet = MercatorController.xFunctions.xPv(dataSet.Tables[0].Rows[0], tarifNumber, quantity);
			if (xPvRet == null)
			{
				lastError = MercatorController.xFunctions.LastErrorXPv;
				return null;
			}
			prixHt = xPvRet.PrixHt;
			prixTi = xPvRet.PrixTi;
			tarifPercentDº = xPvRet.Remise;
			devise = xPvRet.DevT;
			utilPrixBase = xPvRet.UtilPrixbase;
			colisage = xPvRet.Colisage;

			double cours = MercatorController.xFunctions.xCours(devise);
			string deviseTarif = devise;
			double prixUnit;
			// Same currency: the price is kept as is. Conversion that rounds to 0 at 7 decimals is
			// set to 1, so later divisions by it are not by zero. Otherwise, for example, prixHt
			// 10, cours 2 and conversion 4 give 10 * 2 / 4 = 5.
			if (docDevise == deviseTarif)
			{
				prixUnit = ((priceMode != 6) ? prixHt : prixTi);
			}
			else if (Math.Round(conversion, 7) == 0.0)
			{
				conversion = 1.0;
				prixUnit = ((priceMode != 6) ? prixHt : prixTi);
			}
			else
			{
				prixUnit = ((priceMode != 6) ? prixHt : prixTi) * cours / conversion;
			}
			bool specialPriceFound = false;
			bool useTarifRemise = false;
			string strWhere = "";
			DataRow priceRow = null;
			// This call runs before tarprest and bareme only when the parameter equals the
			// compared value. The branch at the end uses the opposite test, so at most one of the
			// two calls runs. LoadPriceRow may rewrite any of the ref values.
			if (Globals.ParamsMap[Resources2.StringTable.GetString(184161)] == Resources2.StringTable.GetString(184176) && Convert.ToBoolean(dataSet.Tables[2].Rows[0][Resources2.StringTable.GetString(184189)]) && Client != null)
			{
				priceRow = this.LoadPriceRow(PricingInfos, dataSet, priceMode, quantity, ligne, cOF_MP, cOP_MP, cOT_MP, cOE_MP, iNC_MP, cOU_MP, ref conversion, ref docDevise, ref cours, ref deviseTarif, ref strWhere, ref prixHt, ref prixTi, ref prixUnit, ref tarifPercentDº, ref remisePercentD_2, ref remisePercentD_3, ref remisePercentD_4, ref useTarifRemise, ref devise, ref colisage, ref specialPriceFound, ref utilPrixBase);
				if (priceRow == null)
				{
					return null;
				}
			}
			bool tarprestFound = false;
			// The tarprest lookup needs no earlier special price, the table 2 flag, non-null
			// PIEDS, Client and SEQUENC, and the SEQUENC flag. It also needs the parameter: if the
			// parameter equals the compared string, Type must be 2 or less; otherwise Type must
			// equal the parameter parsed by ValSafeInt.
			if (!specialPriceFound && Convert.ToBoolean(dataSet.Tables[2].Rows[0][Resources2.StringTable.GetString(184216)]) && PIEDS != null && Client != null && SEQUENC != null && Convert.ToBoolean(SEQUENC[Resources2.StringTable.GetString(184247)]) && Globals.ParamsMap.ContainsKey(Resources2.StringTable.GetString(184262)) && ((Globals.ParamsMap[Resources2.StringTable.GetString(184262)] == Resources2.StringTable.GetString(184283)) ? (this.Type <= 2) : (this.Type == Api.ValSafeInt(Globals.ParamsMap[Resources2.StringTable.GetString(184262)]))))
			{
				// The rate now comes from table 1 and the tariff currency from the client row,
				// replacing the values derived from xPv.
				cours = Convert.ToDouble(dataSet.Tables[1].Rows[0][Resources2.StringTable.GetString(184290)]);
				deviseTarif = Client[Resources2.StringTable.GetString(183452)].ToString();
				// The resource SQL gets two rewrites: one string is replaced throughout, then a
				// prefix followed by six copies of the replacement collapses back to the prefix.
				// Bareme SQL gets the same treatment.
				string sql = Resources2.StringTable.GetString(184317).Replace(Resources2.StringTable.GetString(113273), Resources2.StringTable.GetString(113282)).Replace(Resources2.StringTable.GetString(5503) + Api.Replicate(Resources2.StringTable.GetString(113282), 6), Resources2.StringTable.GetString(5503));
				DataSet tarprestSet = Api.Zselect(Globals.RepDataValue, sql, new MercatorSqlParam(Resources2.StringTable.GetString(189171), PIEDS[Resources2.StringTable.GetString(189192)], SqlDbType.Char, 10), new MercatorSqlParam(Resources2.StringTable.GetString(171068), ligne[Resources2.StringTable.GetString(4525)], SqlDbType.Char, 10), new MercatorSqlParam(Resources2.StringTable.GetString(189211), cOE_MP, SqlDbType.Char), new MercatorSqlParam(Resources2.StringTable.GetString(189224), iNC_MP, SqlDbType.Char), new MercatorSqlParam(Resources2.StringTable.GetString(189241), cOU_MP, SqlDbType.Char), new MercatorSqlParam(Resources2.StringTable.GetString(189260), cOF_MP, SqlDbType.Char), new MercatorSqlParam(Resources2.StringTable.GetString(189271), cOP_MP, SqlDbType.Char), new MercatorSqlParam(Resources2.StringTable.GetString(189282), cOT_MP, SqlDbType.Char));
				if (tarprestSet == null)
				{
					lastError = Resources2.StringTable.GetString(189293);
					return null;
				}
				// Only the first tarprest row is used, and it is also returned to the caller.
				if (tarprestSet.Tables[0].Rows.Count > 0)
				{
					PricingInfos.tarprest = tarprestSet.Tables[0].Rows[0];
					// Tariff number 0 means the row carries its own price and discounts. A price
					// that rounds to 0 at 5 decimals leaves prixUnit unchanged. Discounts 2 to 4
					// are read only if their columns exist.
					if (Convert.ToInt32(tarprestSet.Tables[0].Rows[0][Resources2.StringTable.GetString(139225)]) == 0)
					{
						if (Math.Round(Convert.ToDouble(tarprestSet.Tables[0].Rows[0][Resources2.StringTable.GetString(4661)]), 5) != 0.0)
						{
							prixUnit = Convert.ToDouble(tarprestSet.Tables[0].Rows[0][Resources2.StringTable.GetString(4661)]) * ((!(docDevise == deviseTarif)) ? (cours / conversion) : 1.0);
						}
						tarifPercentDº = Convert.ToDouble(tarprestSet.Tables[0].Rows[0][Resources2.StringTable.GetString(122070)]);
						if (tarprestSet.Tables[0].Columns.Contains(Resources2.StringTable.GetString(140167)))
						{
							remisePercentD_2 = Convert.ToDouble(tarprestSet.Tables[0].Rows[0][Resources2.StringTable.GetString(140167)]);
						}
						if (tarprestSet.Tables[0].Columns.Contains(Resources2.StringTable.GetString(140182)))
						{
							remisePercentD_3 = Convert.ToDouble(tarprestSet.Tables[0].Rows[0][Resources2.StringTable.GetString(140182)]);
						}
						if (tarprestSet.Tables[0].Columns.Contains(Resources2.StringTable.GetString(140197)))
						{
							remisePercentD_4 = Convert.ToDouble(tarprestSet.Tables[0].Rows[0][Resources2.StringTable.GetString(140197)]);
						}
					}
					else
					{
						// A non-zero tariff number reprices through xPv with that number and
						// repeats the same currency rules as the base price.
						MercatorController.xFunctions.xPvRet tarprestPv = MercatorController.xFunctions.xPv(dataSet.Tables[0].Rows[0], Convert.ToInt32(tarprestSet.Tables[0].Rows[0][Resources2.StringTable.GetString(139225)]), quantity);
						if (tarprestPv == null)
						{
							lastError = MercatorController.xFunctions.LastErrorXPv;
							return null;
						}
						prixHt = tarprestPv.PrixHt;
						prixTi = tarprestPv.PrixTi;
						tarifPercentDº = tarprestPv.Remise;
						devise = tarprestPv.DevT;
						utilPrixBase = tarprestPv.UtilPrixbase;
						colisage = tarprestPv.Colisage;
						cours = MercatorController.xFunctions.xCours(devise);
						deviseTarif = devise;
						if (docDevise == deviseTarif)
						{
							prixUnit = ((priceMode != 6) ? prixHt : prixTi);
						}
						else if (Math.Round(conversion, 7) == 0.0)
						{
							conversion = 1.0;
							prixUnit = ((priceMode != 6) ? prixHt : prixTi);
						}
						else
						{
							prixUnit = ((priceMode != 6) ? prixHt : prixTi) * cours / conversion;
						}
					}
					// This is set even when the row kept the earlier price, so bareme and the
					// later LoadPriceRow call are skipped.
					tarprestFound = true;
				}
			}
			bool baremeFound = false;
			bool baremeNoPrice = false;
			if (!specialPriceFound && !tarprestFound)
			{
				// Bareme is tried only when no earlier source matched and the table 2 flag is set.
				// It is skipped from version 850 when the PIEDS field exists, is boolean and is
				// true.
				if (Convert.ToBoolean(dataSet.Tables[2].Rows[0][Resources2.StringTable.GetString(189338)]))
				{
					if (Globals.VersionNumber < 850 || !billing.FieldListPieds.ContainsKey(Resources2.StringTable.GetString(153863)) || (!billing.FieldListPieds[Resources2.StringTable.GetString(153863)].IsBoolean || !Convert.ToBoolean(PIEDS[Resources2.StringTable.GetString(153863)])))
					{
						// The rate is forced to 1, so a bareme price in another currency is
						// divided by conversion only.
						cours = 1.0;
						StringBuilder baremeSql = new StringBuilder();
						baremeSql.Append(Resources2.StringTable.GetString(189367));
						if (Client != null)
						{
							baremeSql.AppendLine(Resources2.StringTable.GetString(189414));
						}
						baremeSql.AppendLine(Resources2.StringTable.GetString(199512)).Replace(Resources2.StringTable.GetString(113273), Resources2.StringTable.GetString(113282)).Replace(Resources2.StringTable.GetString(5503) + Api.Replicate(Resources2.StringTable.GetString(113282), 6), Resources2.StringTable.GetString(5503)).Replace(Resources2.StringTable.GetString(170962), Resources2.StringTable.GetString(34756) + Globals.ProcessingNoteA);
						// A further rewrite of the bareme SQL applies when ProcessingNoteA
						// contains the compared string.
						if (Globals.ProcessingNoteA.Contains(Resources2.StringTable.GetString(170979)))
						{
							baremeSql.Replace(Resources2.StringTable.GetString(170994), Resources2.StringTable.GetString(171021));
						}
						List<MercatorSqlParam> baremeParms = new List<MercatorSqlParam>();
						baremeParms.Add(new MercatorSqlParam(Resources2.StringTable.GetString(85145), PIEDS[Resources2.StringTable.GetString(83528)], SqlDbType.Char, 10));
						baremeParms.Add(new MercatorSqlParam(Resources2.StringTable.GetString(171068), ligne[Resources2.StringTable.GetString(4525)], SqlDbType.Char, 10));
						baremeParms.Add(new MercatorSqlParam(Resources2.StringTable.GetString(171083), PIEDS[Resources2.StringTable.GetString(1892)], SqlDbType.Char, 10));
						baremeParms.Add(new MercatorSqlParam(Resources2.StringTable.GetString(189211), cOE_MP, SqlDbType.Char));
						baremeParms.Add(new MercatorSqlParam(Resources2.StringTable.GetString(189224), iNC_MP, SqlDbType.Char));
						baremeParms.Add(new MercatorSqlParam(Resources2.StringTable.GetString(189241), cOU_MP, SqlDbType.Char));
						baremeParms.Add(new MercatorSqlParam(Resources2.StringTable.GetString(189260), cOF_MP, SqlDbType.Char));
						baremeParms.Add(new MercatorSqlParam(Resources2.StringTable.GetString(189271), cOP_MP, SqlDbType.Char));
						baremeParms.Add(new MercatorSqlParam(Resources2.StringTable.GetString(189282), cOT_MP, SqlDbType.Char));
						baremeParms.Add(new MercatorSqlParam(Resources2.StringTable.GetString(203750), dataSet.Tables[1].Rows[0][Resources2.StringTable.GetString(203769)], SqlDbType.Char));
						baremeParms.Add(new MercatorSqlParam(Resources2.StringTable.GetString(203786), dataSet.Tables[1].Rows[0][Resources2.StringTable.GetString(203805)], SqlDbType.Char));
						baremeParms.Add(new MercatorSqlParam(Resources2.StringTable.GetString(203822), dataSet.Tables[1].Rows[0][Resources2.StringTable.GetString(203841)], SqlDbType.Char));
						baremeParms.Add(new MercatorSqlParam(Resources2.StringTable.GetString(94209), PIEDS[Resources2.StringTable.GetString(33195)]));
						baremeParms.Add(new MercatorSqlParam(Resources2.StringTable.GetString(203858), PIEDS[Resources2.StringTable.GetString(139225)]));
						// Fourteen parameters are bound: document, line, stock-row and table 1
						// values, plus two PIEDS values.
						DataSet baremeSet = Api.Zselect(Globals.RepDataValue, baremeSql.ToString(), baremeParms);
						if (baremeSet == null)
						{
							lastError = Resources2.StringTable.GetString(203871);
							return null;
						}
						if (baremeSet.Tables[0].Rows.Count > 0)
						{
							PricingInfos.bareme = baremeSet.Tables[0].Rows[0];
							// The bareme row may name a stock-row column to take the price from.
							// If the name is blank or the column is absent, the row's own non-zero
							// price is used. If that is 0 too, baremeNoPrice is set and prixUnit
							// keeps its earlier value.
							string baremeColumn = baremeSet.Tables[0].Rows[0][Resources2.StringTable.GetString(171147)].ToString().TrimEnd(new char[0]);
							if (baremeColumn != "" && dataSet.Tables[0].Columns.Contains(baremeColumn))
							{
								prixUnit = Convert.ToDouble(dataSet.Tables[0].Rows[0][baremeColumn]) * ((!(docDevise == deviseTarif)) ? (cours / conversion) : 1.0);
							}
							else if (Math.Round(Convert.ToDouble(baremeSet.Tables[0].Rows[0][Resources2.StringTable.GetString(4661)]), 5) != 0.0)
							{
								prixUnit = Convert.ToDouble(baremeSet.Tables[0].Rows[0][Resources2.StringTable.GetString(4661)]) * ((!(docDevise == deviseTarif)) ? (cours / conversion) : 1.0);
							}
							else
							{
								baremeNoPrice = true;
							}
							tarifPercentDº = Convert.ToDouble(baremeSet.Tables[0].Rows[0][Resources2.StringTable.GetString(122070)]);
							// From version 850, discounts 2 to 4 are taken only when their columns
							// exist and are non-zero, so a zero leaves any earlier value.
							if (Globals.VersionNumber >= 850)
							{
								if (baremeSet.Tables[0].Columns.Contains(Resources2.StringTable.GetString(140167)) && Math.Round(Convert.ToDouble(baremeSet.Tables[0].Rows[0][Resources2.StringTable.GetString(140167)]), 5) != 0.0)
								{
									remisePercentD_2 = Convert.ToDouble(baremeSet.Tables[0].Rows[0][Resources2.StringTable.GetString(140167)]);
								}
								if (baremeSet.Tables[0].Columns.Contains(Resources2.StringTable.GetString(140182)) && Math.Round(Convert.ToDouble(baremeSet.Tables[0].Rows[0][Resources2.StringTable.GetString(140182)]), 5) != 0.0)
								{
									remisePercentD_3 = Convert.ToDouble(baremeSet.Tables[0].Rows[0][Resources2.StringTable.GetString(140182)]);
								}
								if (baremeSet.Tables[0].Columns.Contains(Resources2.StringTable.GetString(140197)) && Math.Round(Convert.ToDouble(baremeSet.Tables[0].Rows[0][Resources2.StringTable.GetString(140197)]), 5) != 0.0)
								{
									remisePercentD_4 = Convert.ToDouble(baremeSet.Tables[0].Rows[0][Resources2.StringTable.GetString(140197)]);
								}
							}
							// This fixed amount is subtracted from the final price, not applied as
							// a percentage.
							discountAmount = Convert.ToDouble(baremeSet.Tables[0].Rows[0][Resources2.StringTable.GetString(171164)]);
							baremeFound = true;
						}
						if (baremeFound)
						{
							// A bareme price is converted by the stock rate, and rounded to the
							// PIEDS decimals, when the parameter matches the mode. With a rate of
							// 21, 100 becomes 121 in mode 6, or 100 / 1.21 = 82.64… for modes
							// below 6. A bareme without a price is not touched.
							if (priceMode == 6)
							{
								if (Globals.ParamsMap[Resources2.StringTable.GetString(203914)] == Resources2.StringTable.GetString(203931) && !baremeNoPrice)
								{
									prixUnit = Math.Round(prixUnit * (1.0 + sERENTETE_COU / 100.0), Convert.ToInt32(PIEDS[Resources2.StringTable.GetString(142592)]));
								}
							}
							if (priceMode < 6)
							{
								if (Globals.ParamsMap[Resources2.StringTable.GetString(203914)] == Resources2.StringTable.GetString(203936) && !baremeNoPrice)
								{
									prixUnit = Math.Round(prixUnit / (1.0 + sERENTETE_COU / 100.0), Convert.ToInt32(PIEDS[Resources2.StringTable.GetString(142592)]));
								}
							}
						}
						// The amount is converted only when conversion is non-zero. For example, 3
						// with cours 1 and conversion 2, in differing currencies, becomes 1.5.
						if (Math.Round(conversion, 7) != 0.0)
						{
							discountAmount = Math.Round(discountAmount * ((!(docDevise == deviseTarif)) ? (cours / conversion) : 1.0), Convert.ToInt32(PIEDS[Resources2.StringTable.GetString(142592)]));
						}
					}
				}
			}
			// This is the second placement of LoadPriceRow, used when the parameter differs from
			// the compared value and neither tarprest nor bareme matched.
			if (Globals.ParamsMap[Resources2.StringTable.GetString(184161)] != Resources2.StringTable.GetString(184176) && !baremeFound && !tarprestFound && Convert.ToBoolean(dataSet.Tables[2].Rows[0][Resources2.StringTable.GetString(184189)]) && Client != null)
			{
				priceRow = this.LoadPriceRow(PricingInfos, dataSet, priceMode, quantity, ligne, cOF_MP, cOP_MP, cOT_MP, cOE_MP, iNC_MP, cOU_MP, ref conversion, ref docDevise, ref cours, ref deviseTarif, ref strWhere, ref prixHt, ref prixTi, ref prixUnit, ref tarifPercentDº, ref remisePercentD_2, ref remisePercentD_3, ref remisePercentD_4, ref useTarifRemise, ref devise, ref colisage, ref specialPriceFound, ref utilPrixBase);
				if (priceRow == null)
				{
					return null;
				}
			}
			double remiseClient;
			// The client discount is dropped when the parameter matches and a bareme was found.
			// With no client row it is also 0.
			if (Globals.ParamsMap[Resources2.StringTable.GetString(203941)] == Resources2.StringTable.GetString(10951) && baremeFound)
			{
				remiseClient = 0.0;
			}
			else if (Client != null)
			{
				remiseClient = Convert.ToDouble(Client[Resources2.StringTable.GetString(203960)]);
			}
			else
			{
				remiseClient = 0.0;
			}
			// A special price whose own discount rounds to 0 also drops the client discount, but
			// only under this pair of parameter values.
			if (specialPriceFound && Math.Round(Convert.ToDouble(priceRow[Resources2.StringTable.GetString(122070)]), 5) == 0.0 && Globals.ParamsMap[Resources2.StringTable.GetString(203979)] == Resources2.StringTable.GetString(203996) && Globals.ParamsMap[Resources2.StringTable.GetString(204003)] == Resources2.StringTable.GetString(1878))
			{
				remiseClient = 0.0;
			}
			// In this mode, a non-zero client discount always wins; when it is 0, the tariff
			// discount is used, so useTarifRemise changes nothing here.
			if (Globals.ParamsMap[Resources2.StringTable.GetString(203979)] == Resources2.StringTable.GetString(26582) && Math.Round(remiseClient, 5) != 0.0)
			{
				PricingInfos.remise = remiseClient;
			}
			else if (Globals.ParamsMap[Resources2.StringTable.GetString(203979)] == Resources2.StringTable.GetString(26582) && (Math.Round(remiseClient, 5) == 0.0 || useTarifRemise))
			{
				PricingInfos.remise = tarifPercentDº;
			}
			else if (Globals.ParamsMap[Resources2.StringTable.GetString(203979)] == Resources2.StringTable.GetString(203996) && (Math.Round(tarifPercentDº, 5) != 0.0 || useTarifRemise))
			{
				PricingInfos.remise = tarifPercentDº;
			}
			else if (Globals.ParamsMap[Resources2.StringTable.GetString(203979)] == Resources2.StringTable.GetString(203996) && Math.Round(tarifPercentDº, 5) == 0.0)
			{
				PricingInfos.remise = remiseClient;
			}
			else
			{
				// Any other mode compounds both rates. For example, tariff 10 and client 5 give
				// 100 - 90 * 95 / 100 = 14.5.
				PricingInfos.remise = Math.Round(100.0 - (100.0 - tarifPercentDº) * (100.0 - remiseClient) / 100.0, 2);
			}
			PricingInfos.remise2 = remisePercentD_2;
			PricingInfos.remise3 = remisePercentD_3;
			PricingInfos.remise4 = remisePercentD_4;
			// promoSolde reports only whether a bareme row was applied. refCli is whatever
			// LoadPriceRow left in strWhere, or an empty string.
			PricingInfos.promoSolde = baremeFound;
			PricingInfos.colisage = colisage;
			PricingInfos.refCli = strWhere;
			// The fixed bareme amount is subtracted, then the result is rounded to the PIEDS
			// decimals. For example, 12.34 - 1.5 gives 10.84 at 2 decimals.
			PricingInfos.prix = Math.Round(prixUnit - discountAmount, Convert.ToInt32(PIEDS[Resources2.StringTable.GetString(171185)]));
			return PricingInfos;
		}
	}
}
