/*
 * Decides whether a billing line's quantity may be billed against stock, and also exposes
 * print-preview entry points that forward to CanPrint. ValidateLotQuantity returns true early in
 * web mode, for skipped lot lines, when a quantity-limit parameter does not apply, or when the net
 * quantity is not positive. Otherwise it adds promo quantities from LIGNES and LIGNES2 and flips
 * signs for proforma and purchase documents. It then hands lot lines to
 * LotSubEngine.CheckStockAvailable, or queries stock and asks the user to confirm when stock is
 * short.
 */
using System;
using System.Data;
using System.Text;

namespace RennoRio.Engine.Gescom
{
    public partial class BillingEngine: IEngineGescom, RennoRio.Interfaces.IEngine, IDisposable, MercatorController.IBillingEngine
    {
            /// <summary>
            /// Returns true when no check applies or stock covers the line; otherwise returns the
            /// user's OK/Cancel answer. When resetReserved is set, the incoming reservedQuantity is
            /// replaced by zero.
            /// </summary>
            private bool ValidateLotQuantity(bool skipLotLines, double reservedQuantity, double lotQuantity, string label, DataRow row, DataRow sourceRow, bool resetReserved)
            {
                if (MercatorApi.Api.IsWeb)
                {
                    return true;
                }
                // Under option W_EMI, a line with a non-empty N_LOT exits here only when
                // skipLotLines is set; otherwise it continues to the lot-aware checks below.
                if ((Globals.OptionsValue.Contains("W_EMI")))
                {
                    if (LIGNES.Columns.Contains("N_LOT"))
                    {
                        if (row["N_LOT"].ToString() != "")
                        {
                            if (skipLotLines)
                            {
                                return true;
                            }
                        }
                    }
                }
                if (resetReserved)
                {
                    reservedQuantity = 0d;
                }
                // The rate is read only when both DEVISE and TAUX_DEV are in the line field list
                // and sourceRow has the TAUX_TTC column for the current typeVa.
                double exchangeRate = 0d;
                if (billing.FieldListLignes.ContainsKey("DEVISE"))
                {
                    if (billing.FieldListLignes.ContainsKey("TAUX_DEV"))
                    {
                        if (sourceRow.Table.Columns.Contains("TAUX_TTC" + typeVa.ToString()))
                        {
                            exchangeRate = Convert.ToDouble(sourceRow["TAUX_TTC" + typeVa.ToString()]);
                        }
                    }
                }
                // A rate that rounds to zero at five decimals, such as 0.000004, becomes 1, so the
                // later divisions never divide by zero.
                if ((Math.Round(exchangeRate, 5) == 0d))
                {
                    exchangeRate = 1d;
                }
                double promoQuantity = 0d;
                double otherPromoQuantity = 0d;
                // Promo quantities are summed only for lines that are not W_EMI lot lines; lot
                // lines keep both totals at zero.
                if ((!Globals.OptionsValue.Contains("W_EMI")) || (!LIGNES.Columns.Contains("N_LOT")) || (row["N_LOT"].ToString() == ""))
                {
                    // The filter starts with "AND" so it can be appended to the MODE_PROMO
                    // expression below. The article and depot codes pass through UnquoteSql before
                    // being embedded.
                    string filter = string.Format("AND COMMON.CLEAN(PROMO) = '{0}'", MercatorApi.Api.UnquoteSql(row["CODE_ART"].ToString()));
                    if (LIGNES.Columns.Contains("CODE_DEPOT"))
                    {
                        if (row["CODE_DEPOT"].ToString() != "")
                        {
                            filter += string.Format(" AND COMMON.CLEAN(FAM_PROMO) = '{0}'", MercatorApi.Api.UnquoteSql(row["CODE_DEPOT"].ToString()));
                        }
                    }
                    // Sums QTE_ART of rows sharing this row's MODE_PROMO value with an empty
                    // REF_PROMO; two matching rows of 2 and 3 give promoQuantity 5.
                    foreach (DataRow promoRow in LIGNES.Select(string.Format("MODE_PROMO = '{0}' AND COMMON.CLEAN(REF_PROMO) = '' ", row[Resources2.StringTable.GetString(27911)]) + filter))
                    {
                        promoQuantity = (promoQuantity + Convert.ToDouble(promoRow["QTE_ART"]));
                    }
                    if (LIGNES2 is object)
                    {
                        // LIGNES2 counts only when PIEDS2's NAGE is at most 3 with the boutique
                        // module parameter set to "1", otherwise at most 2.
                        if (Convert.ToInt16(PIEDS2[0]["NAGE"]) <= ((Globals.ParamsMap["ADMIN_USE_MODULE_BOUTIQUE"] == "1") ? 3 : 2))
                        {
                            foreach (DataRow otherRow in LIGNES2.Select(filter))
                            {
                                otherPromoQuantity = (otherPromoQuantity + Convert.ToDouble(otherRow["QTE_ART"]));
                            }
                        }
                    }
                }
                double quantity = Convert.ToDouble(row[quantityColumn]);
                // Proforma and purchase documents negate all four quantities so the later
                // comparisons work on positive amounts. For example, a line quantity of -4 is
                // checked as 4.
                if ((TypeVAP == Billing.TypeVAPEnum.Proforma))
                {
                    quantity = (-1 * quantity);
                    reservedQuantity = (-1 * reservedQuantity);
                    promoQuantity = (-1 * promoQuantity);
                    otherPromoQuantity = (-1 * otherPromoQuantity);
                    int maxProformaCredit = MercatorApi.Api.ValSafeInt(Globals.ParamsMap["QTE_MAX_AVOIR_PARFAIT"]);
                    // Each document kind has its own limit parameter. A limit of 0, or a Type
                    // above it, skips the stock check: with QTE_MAX_FACT at 5 and Type at 7, the
                    // method returns true.
                    if (((maxProformaCredit == 0) | (Type > maxProformaCredit)))
                    {
                        return true;
                    }
                }
                else if ((TypeVA == Billing.TypeVAEnum.Purchase))
                {
                    quantity = (-1 * quantity);
                    reservedQuantity = (-1 * reservedQuantity);
                    promoQuantity = (-1 * promoQuantity);
                    otherPromoQuantity = (-1 * otherPromoQuantity);
                    int maxCredit = MercatorApi.Api.ValSafeInt(Globals.ParamsMap["QTE_MAX_AVOIR"]);
                    if (((maxCredit == 0) | (Type > maxCredit)))
                    {
                        return true;
                    }
                }
                else
                {
                    int maxInvoice = MercatorApi.Api.ValSafeInt(Globals.ParamsMap["QTE_MAX_FACT"]);
                    if (((maxInvoice == 0) | (Type > maxInvoice)))
                    {
                        return true;
                    }
                }
                // Quantities are converted by the exchange rate, so 10 at a rate of 2 is checked
                // as 5.
                quantity = (quantity / exchangeRate);
                reservedQuantity = (reservedQuantity / exchangeRate);
                int decimals = Globals.N_DEC_Q;
                // Rounded to N_DEC_Q decimals. A net of zero or less needs no stock: quantity 3
                // with promo -3 returns true.
                if ((Math.Round(quantity + promoQuantity, decimals) <= 0d))
                {
                    return true;
                }
                string depot;
                // The depot is the line's CODE_DEPOT when that column exists and is filled, else
                // the footer's CODE_DEPOT.
                if (Globals.OptionsValue.Contains("W_EMI"))
                {
                    if (LIGNES.Columns.Contains("CODE_DEPOT"))
                    {
                        if (row["CODE_DEPOT"].ToString() != "")
                        {
                            depot = row["CODE_DEPOT"].ToString();
                        }
                        else
                        {
                            depot = PIEDS["CODE_DEPOT"].ToString();
                        }

                    }
                    else
                    {
                        depot = PIEDS["CODE_DEPOT"].ToString();
                    }

                    // sourceRow's N_LOT is tried before the line's own N_LOT, and the lot check's
                    // result is returned as is.
                    if (sourceRow.Table.Columns.Contains("N_LOT"))
                    {
                        if (sourceRow["N_LOT"].ToString() != "")
                        {
                            return LotSubEngine.CheckStockAvailable(label, quantity, sourceRow["QTE_DE"].ToString(), depot, sourceRow["N_LOT"].ToString(), lotQuantity);
                        }
                    }
                    if (LIGNES.Columns.Contains("N_LOT"))
                    {
                        if (row["N_LOT"].ToString() != "")
                        {
                            return LotSubEngine.CheckStockAvailable(label, quantity, sourceRow["QTE_DE"].ToString(), depot, row["N_LOT"].ToString(), lotQuantity);
                        }
                    }
                    // When sourceRow is flagged A_LOT and LotsRequired is set, the method returns
                    // true without the stock query.
                    if ((sourceRow.Table.Columns.Contains("A_LOT")))
                    {
                        if ((Convert.ToBoolean(sourceRow["A_LOT"])))
                        {
                            if (LotsRequired)
                            {
                                return true;
                            }
                        }
                    }
                }
                // Under W_EMI, the query also sums QTE_LOT from LOTS_DOCLIG for the lot number.
                string sql = "SELECT REFERENCES.STOCK, [REFERENCES].LOTS AS A_LOTS";
                if (Globals.OptionsValue.Contains("W_EMI"))
                {
                    sql += ", (SELECT SUM(QTE_LOT) FROM LOTS_DOCLIG WHERE N_LOT = @n_lot) AS TOT_USED_LOT_QTY";
                }
                // @ZF_CODE takes the line's CODE_DEPOT only when CODE_DEPOT is in the line field
                // list and non-empty; otherwise it takes the footer's.
                DataSet stockData = MercatorApi.Api.Zselect(Globals.RepDataValue, sql, new MercatorApi.MercatorSqlParam("@CODE_ART", sourceRow["QTE_DE"], System.Data.SqlDbType.Char, 10), new MercatorApi.MercatorSqlParam("@ZF_CODE", (billing.FieldListLignes.ContainsKey("CODE_DEPOT") && row["CODE_DEPOT"].ToString() != "") ? row["CODE_DEPOT"] : PIEDS["CODE_DEPOT"], System.Data.SqlDbType.Char, 10));
                // A null result or an empty first table lets the line pass.
                if (stockData is object)
                {
                    if ((stockData.Tables[0].Rows.Count > 0))
                    {
                        double usedLotQuantity;
                        // The used lot total is read from the second result table under W_EMI, and
                        // defaults to zero when that table is empty or the option is off.
                        if (Globals.OptionsValue.Contains("W_EMI"))
                        {
                            if ((stockData.Tables[1].Rows.Count > 0))
                            {
                                usedLotQuantity = MercatorApi.Api.ConvertToDouble(stockData.Tables[1].Rows[0]["TOT_USED_LOT_QTY"]);
                            }
                            else
                            {
                                usedLotQuantity = 0d;
                            }
                        }
                        else
                        {
                            usedLotQuantity = 0d;
                        }

                        double stock = Convert.ToDouble(stockData.Tables[0].Rows[0]["STOCK"]);
                        double minimumStock;
                        // The minimum stock STOCK_INI is reserved only with the boutique module;
                        // otherwise all stock is available.
                        if (Globals.ParamsMap["ADMIN_USE_MODULE_BOUTIQUE"] == "1")
                        {
                            minimumStock = Convert.ToDouble(stockData.Tables[0].Rows[0]["STOCK_INI"]);
                        }
                        else
                        {
                            minimumStock = 0d;
                        }

                        // Available stock is the stock, minus the minimum and the used lot
                        // quantity, plus the other document's promo quantity. Example: a quantity
                        // of 8 against stock 10, minimum 2 and used 1 gives 8 > 7, so the user is
                        // asked.
                        if ((!(Math.Round(quantity + promoQuantity, decimals) <= Math.Round(stock - minimumStock - usedLotQuantity + otherPromoQuantity, decimals))))
                        {
                            // The message is chosen by Globals.Langue among French, English and
                            // Spanish, and the line passes only if the user confirms.
                            return Dialogs.AnswerOkCancel(label + "\r\n" + _Divers.Iif_langue(Globals.Langue, "Stock actuel inférieur à la quantité à facturer ou réservée", "Current stock is less than the quantitiy to be billed or reserved", "El stock actual es inferior a la cantidad a facturar o reservar"));
                        }

                        return true;
                    }
                }
                return true;
            }

            /// <summary>
            /// Shows preview content and hides the price option by default.
            /// </summary>
            public bool PrintPrev(PrintPrevEnum printMode)
            {
                return this.CanPrint(printMode, true, false);
            }

            /// <summary>
            /// Passes both flags straight to CanPrint.
            /// </summary>
            public bool PrintPrev(PrintPrevEnum printMode, bool showPreViewContent, bool showPricePUNT0)
            {
                return this.CanPrint(printMode, showPreViewContent, showPricePUNT0);
            }
    }
}
