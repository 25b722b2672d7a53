/*
 * Works out the purchase price and discounts for one document line, and opens existing billing
 * documents. GetPricingInfosA first checks the engine state and clears the error fields. It then
 * reads the line's price row through a parameterized query keyed on the line's stock reference, a
 * footer sub-code and the document currency. It builds price, four discounts and a supplier
 * reference from that row. When a parameter allows, it may swap in a quantity-tier price, then
 * folds the header's MA_PERCENT into the first discount. When a chain of module parameters holds,
 * a second query can override those values again. InitExisting checks the program version and
 * options before handing off to OpenEngine, which forwards to CreateDocument.
 */
using MercatorApi;
using RennoRio.Sig;
using RennoRio.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using RennoRio;
using System.Data;


namespace RennoRio.Engine.Gescom
{
    public partial class BillingEngine : IEngineGescom , IEngine, IDisposable, MercatorController.IBillingEngine
    {        
        #region xxx
        /// <summary>
        /// Returns a filled PricingInfosA, or null on failure, with lastError set on every null
        /// path except a null result from the first price query. The order is fixed: base price
        /// row, tier override, MA_PERCENT compounding and rounding, then the optional second-query
        /// override.
        /// </summary>
        public PricingInfosA GetPricingInfosA(System.Data.DataRow dr_lignes)
        {            
            // Clears error state so a message left by a previous call is not reported for this
            // one.
            lastError = null;
            hasError = false;
            // Needs WorkingData to hold both the price table named "TARIF" plus the enum name of
            // typeVa and the "REMISE" table.
            if (this.WorkingData == null || (!this.WorkingData.Tables.Contains("TARIF"+ this.typeVa.ToString()) || !this.WorkingData.Tables.Contains("REMISE")))
            {
                this.lastError = "DataSet incorrect";
                return null;
            }
            // A closed engine produces no pricing.
            if (this.isClosed)
            {
                this.lastError = "Engine existant";
                return null;
            }
            // Only the Purchase type gets past this point; every other type returns null.
            if (typeVa != Billing.TypeVAEnum.Purchase)
            {
                this.lastError = "Uniquement pour un avoir commercial";
                return null;
            }
            // Decimal count used only to round the tier thresholds before they are compared with
            // the quantity.
            int decPu = Globals.N_DEC_Q;
            // These three values become the char(10) parameters of the price query; devise is also
            // compared with the price row's currency to decide on conversion.
            string devise = this.PIEDS[Resources2.StringTable.GetString(33167)].ToString();
            string rubrique_STOCK = dr_lignes[Resources2.StringTable.GetString(4525)].ToString();
            string sousrubrique_STOCK = this.PIEDS[Resources2.StringTable.GetString(83541)].ToString();
            double pri_q;
            // pri_q divides service prices. It is the line's factor only when both the quantity
            // and factor columns exist and the factor, rounded to 5 decimals, is non-zero;
            // otherwise it is 1, which keeps the division at the service branch from being by
            // zero. Example: factor 2.5 and a row price of 100 give a service price of 40.
            if (this.LIGNES.Columns.Contains(_Const.FLD_LI_QTE))//stock
            {
                if (this.LIGNES.Columns.Contains(_Const.FLD_LI_TISSUQTEFACTOR))
                {
                    if ((System.Math.Round(System.Convert.ToDouble(dr_lignes[_Const.FLD_LI_TISSUQTEFACTOR]),5)) != 0)
                        pri_q = System.Convert.ToDouble(dr_lignes[_Const.FLD_LI_TISSUQTEFACTOR]);
                    else
                        pri_q = 1;
                }
                else
                    pri_q = 1;
            }
            else
                pri_q = 1;

            // Quantity comes from the quantity column when the lines table has it, otherwise from
            // the fallback column.
            double QTE;
            if (this.LIGNES.Columns.Contains(_Const.FLD_LI_QTE))//stock
                QTE = System.Convert.ToDouble(dr_lignes[_Const.FLD_LI_QTE]);
            else
                QTE = System.Convert.ToDouble(dr_lignes[Resources2.StringTable.GetString(539)]);
            PricingInfosA ret = new PricingInfosA(true);
            // Looks up the price row for the stock reference, sub-code and currency.
            System.Data.DataSet zr_pr = Api.Zselect(Globals.RepDataValue,
                Resources2.StringTable.GetString(153529) + Globals.DatabaseNameValue + Resources2.StringTable.GetString(153540),
                new MercatorApi.MercatorSqlParam("@ressource", rubrique_STOCK, System.Data.SqlDbType.Char, 10),
                new MercatorApi.MercatorSqlParam("@service", sousrubrique_STOCK, System.Data.SqlDbType.Char, 10),
                new MercatorApi.MercatorSqlParam("@devise", devise, System.Data.SqlDbType.Char, 10)
                );
            // A failed query ends pricing here with lastError still null.
            if (zr_pr == null)
                return null;
            // With no matching row, a blank reset row is added so the reads below still have a row
            // to work on.
            if (zr_pr.Tables[0].Rows.Count == 0)
            {
                zr_pr.Tables[0].Rows.Add(zr_pr.Tables[0].NewRow());
                Api.DataRowResetContent(zr_pr.Tables[0].Rows[0]);
            }
            else
            {
                // Trims trailing padding from the char columns, so the currency comparison below
                // is not thrown off by spaces.
                Api.TrimEndDataTable(zr_pr.Tables[0]);
            }
            // This flag chooses between the product and service price formulas and gates the tier
            // search.
            bool isPRun = System.Convert.ToBoolean(zr_pr.Tables[0].Rows[0]["PR_PRODUIT"]);//True si Produit et False si prestation
            string sousrubrique_TARIF = zr_pr.Tables[0].Rows[0][Resources2.StringTable.GetString(33167)].ToString();

            if (isPRun)//produit
            {
                // Product price: divided by Conversion only when the row's currency differs from
                // the document's. Example: 120 with Conversion 1.2 gives 100.
                ret.prix = System.Convert.ToDouble(zr_pr.Tables[0].Rows[0][Resources2.StringTable.GetString(4661)]) / ((sousrubrique_TARIF != devise) ? this.Conversion : 1);
            }
            else//prestation
            {
                // Service price: same conversion, then also divided by pri_q.
                ret.prix = System.Convert.ToDouble(zr_pr.Tables[0].Rows[0][Resources2.StringTable.GetString(4661)]) / ((sousrubrique_TARIF != devise) ? this.Conversion : 1) / pri_q;
            }

            // The four discounts are copied as stored. Only the first can later be replaced by a
            // tier. Any of them can be replaced by the second query.
            ret.remise = System.Convert.ToDouble(zr_pr.Tables[0].Rows[0][Resources2.StringTable.GetString(122070)]);
            ret.remise2 = System.Convert.ToDouble(zr_pr.Tables[0].Rows[0][Resources2.StringTable.GetString(140167)]);
            ret.remise3 = System.Convert.ToDouble(zr_pr.Tables[0].Rows[0][Resources2.StringTable.GetString(140182)]);
            ret.remise4 = System.Convert.ToDouble(zr_pr.Tables[0].Rows[0][Resources2.StringTable.GetString(140197)]);
            ret.refFou = zr_pr.Tables[0].Rows[0][_Const.FLD_PR_POSITIONNEMENTTARIF].ToString();
            bool isTiered;
            int i_tiers;
            string field;

            // The tier search runs only for products when PARAM_MEMO_COM is "1" and
            // PR_QTEDEGRESSIVE exists as a boolean column.
            if (isPRun)
            {

                if (Globals.ParamsMap[_Const.PARAM_MEMO_COM] == "1")
                {
                    if (zr_pr.Tables[0].Columns.Contains("PR_QTEDEGRESSIVE"))
                    {
                        if (zr_pr.Tables[0].Columns["PR_QTEDEGRESSIVE"].DataType == typeof(System.Boolean))
                        {

                            isTiered = System.Convert.ToBoolean(zr_pr.Tables[0].Rows[0]["PR_QTEDEGRESSIVE"]);
                            // Walks tiers from PR_NBTRANCHES down to 1 and stops at the first
                            // match, so the highest tier that qualifies wins.
                            for (i_tiers = System.Convert.ToInt32(zr_pr.Tables[0].Rows[0]["PR_NBTRANCHES"]); i_tiers >= 1; i_tiers -= 1)
                            {
                                // A tier is used only if its threshold, price and PR_MARGE columns
                                // all exist for that index.
                                field = Resources2.StringTable.GetString(539) + i_tiers.ToString();
                                if (zr_pr.Tables[0].Columns.Contains(field))
                                {
                                    if (zr_pr.Tables[0].Columns.Contains(Resources2.StringTable.GetString(4661) + i_tiers.ToString()))
                                    {
                                        if (zr_pr.Tables[0].Columns.Contains("PR_MARGE" + i_tiers.ToString()))
                                        {
                                            // Zero thresholds are skipped, which also keeps the
                                            // modulo below from taking a zero divisor.
                                            if (System.Math.Round(System.Convert.ToDouble(zr_pr.Tables[0].Rows[0][field]), decPu) != 0)
                                            {
                                                // With the degressive flag set, a non-zero quantity
                                                // must be an exact multiple of the threshold;
                                                // without it, the quantity must reach the threshold.
                                                // Example with thresholds 10 and 50 and quantity 60:
                                                // the plain mode picks tier 2 (60 >= 50); the
                                                // degressive mode rejects tier 2 (60 % 50 = 10) and
                                                // picks tier 1.
                                                if (isTiered ? ((QTE != 0) && ((QTE % System.Math.Round(System.Convert.ToDouble(zr_pr.Tables[0].Rows[0][field]), decPu)) == 0)) : QTE >= System.Math.Round(System.Convert.ToDouble(zr_pr.Tables[0].Rows[0][field]), decPu))
                                                {
                                                    // The tier price takes the same currency conversion
                                                    // as the base price; pri_q does not apply here
                                                    // because only products reach this code.
                                                    ret.prix = System.Convert.ToDouble(zr_pr.Tables[0].Rows[0][Resources2.StringTable.GetString(4661) + i_tiers.ToString()]) / ((sousrubrique_TARIF != devise) ? this.Conversion : 1);
                                                    // The tier's PR_MARGE replaces only the first
                                                    // discount.
                                                    ret.remise = System.Convert.ToDouble(zr_pr.Tables[0].Rows[0]["PR_MARGE" + i_tiers.ToString()]);
                                                    if (isTiered)
                                                    {
                                                        // In degressive mode the matched threshold is also
                                                        // returned as the packing quantity.
                                                        ret.colisage = System.Convert.ToDouble(zr_pr.Tables[0].Rows[0][field]);
                                                    }
                                                    break;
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


            double maPercent;
            // Without a header, MA_PERCENT counts as 0 and the discount keeps its value.
            if (this.Header != null)
            {
                maPercent = System.Convert.ToDouble(this.Header["MA_PERCENT"]);
            }
            else
            {
                maPercent = 0;
            }
            // Compounds the two percentages instead of adding them. Example: discount 10 and
            // MA_PERCENT 5 give 100 - 90 * 95 / 100 = 14.5.
            ret.remise = System.Math.Round(100 - (100 - ret.remise) * (100 - maPercent) / 100, 2);
            // The price is rounded to the engine's unit-price decimal count.
            ret.prix = System.Math.Round(ret.prix, this.NDecPu);
            

            // Check pour savoir si TISSU actif
            if (Globals.VersionNumber >= 850)
            {
                // The override below needs the program version to be at least 850. It also needs
                // the module-active and knitted-product parameters both present and "1", the
                // module check to pass, and a non-empty ProcessingNoteB.
                if (Globals.ParamsMap.ContainsKey(_Const.PARAM_MODULE_ACTIF_TISSU))
                {
                    if (Globals.ParamsMap[_Const.PARAM_MODULE_ACTIF_TISSU] == "1")
                    {
                        if (Globals.ParamsMap.ContainsKey(_Const.PARAM_HAS_PRODUCT_KNITTED))
                        {
                            if (Globals.ParamsMap[_Const.PARAM_HAS_PRODUCT_KNITTED] == "1")
                            {
                                if (_Divers.IsModuleSelnora("TISSU"))
                                {
                                    if (Globals.ProcessingNoteB != "")
                                    {
                                        // Skipped when the footer defines FLD_DO_OKTISSU as a
                                        // boolean field and the footer value is true.
                                        if (!(billing.FieldListPieds.ContainsKey(_Const.FLD_DO_OKTISSU) && billing.FieldListPieds[_Const.FLD_DO_OKTISSU].IsBoolean && System.Convert.ToBoolean(PIEDS[_Const.FLD_DO_OKTISSU])))
                                        {
                                            // Builds the query text from string-table fragments;
                                            // one fragment is added only when a header is present,
                                            // and the last Replace inserts the text of
                                            // ProcessingNoteB.
                                            System.Text.StringBuilder sb_sel = new System.Text.StringBuilder();
                                            sb_sel.Append(Resources2.StringTable.GetString(153882));
                                            if (this.Header != null)
                                                sb_sel.AppendLine(Resources2.StringTable.GetString(156584));
                                            sb_sel.AppendLine(Resources2.StringTable.GetString(166666))
                                                .Replace(Resources2.StringTable.GetString(113273), Resources2.StringTable.GetString(113282))
                                                .Replace(Resources2.StringTable.GetString(5503) + MercatorApi.Api.Replicate(Resources2.StringTable.GetString(113282), 6), Resources2.StringTable.GetString(5503))
                                                .Replace(Resources2.StringTable.GetString(170962), Resources2.StringTable.GetString(34756) + Globals.ProcessingNoteB);
                                            // One extra substitution is made when ProcessingNoteB
                                            // contains a given fragment.
                                            if (Globals.ProcessingNoteB.Contains(Resources2.StringTable.GetString(170979)))
                                                sb_sel.Replace(Resources2.StringTable.GetString(170994), Resources2.StringTable.GetString(171021));

                                            // Three parameters are char(10) values from the footer
                                            // and the line; the document type is passed without an
                                            // explicit SQL type.
                                            System.Collections.Generic.List<MercatorApi.MercatorSqlParam> l_params = new System.Collections.Generic.List<MercatorApi.MercatorSqlParam>();
                                            l_params.Add(new MercatorApi.MercatorSqlParam("@pu_do_piece", PIEDS[Resources2.StringTable.GetString(83541)], System.Data.SqlDbType.Char, 10));
                                            l_params.Add(new MercatorApi.MercatorSqlParam("@pu_ar_ref", dr_lignes[Resources2.StringTable.GetString(4525)], System.Data.SqlDbType.Char, 10));
                                            l_params.Add(new MercatorApi.MercatorSqlParam(Resources2.StringTable.GetString(171083), PIEDS[Resources2.StringTable.GetString(1892)], System.Data.SqlDbType.Char, 10));
                                            l_params.Add(new MercatorApi.MercatorSqlParam("@pu_do_type", PIEDS[_Const.FLD_DO_TYPE]));
                                            // The query can return several rows; only the first
                                            // one is used below.
                                            System.Data.DataSet zr_tis = Api.Zselect(Globals.RepDataValue, sb_sel.ToString(), l_params);// Select en fonction de la ligne, et des vergeTissu. Peut retourner +sieurs valeurs

                                            // Unlike a failure of the first query, this failure
                                            // sets a message, and the price already computed is
                                            // dropped.
                                            if (zr_tis == null)
                                            {
                                                lastError = "Impossible de charger la verge de tissu.";
                                                return null;
                                            }
                                            // With no rows, ret keeps the values computed above.
                                            if (zr_tis.Tables[0].Rows.Count > 0)
                                            {
                                                // Keeps the matched row on the result and flags that
                                                // this override was applied.
                                                ret.bareme = zr_tis.Tables[0].Rows[0];

                                                ret.promoSolde = true;

                                                double prixHt = 0;

                                                // Set when no price comes from this row, so the
                                                // conversion step is skipped and the earlier
                                                // ret.prix is kept before the deduction.
                                                bool no_Z = false;

                                                // _REF_CREA can name a field. If that field exists
                                                // in the stock module's field list (matched in upper
                                                // case), the price is looked up from that field of
                                                // the article matching the line's stock reference.
                                                string fieldNameCodif = zr_tis.Tables[0].Rows[0]["_REF_CREA"].ToString().TrimEnd();// NOM du champ CODIFICATION pour le calcul suivant
                                                if (fieldNameCodif != "" && RennoRio.Sig._SigsStatic.SigByModule(RennoRio.Sig._SigEnum.STOCK).FieldList.ContainsKey(fieldNameCodif.ToUpper()))
                                                {
                                                    prixHt = MercatorController.xFunctions.xLookUpDouble(_Const.TABLE_ARTICLE, _Const.FLD_AR_REF, dr_lignes[Resources2.StringTable.GetString(4525)], fieldNameCodif);// Calcul du prixHt en fonction du champ CODIFICATION de la fiche gescom
                                                }

                                                else
                                                {
                                                    // Otherwise the row's own price column is used,
                                                    // unless it rounds to 0 at 5 decimals.
                                                    if ((System.Math.Round(System.Convert.ToDouble(zr_tis.Tables[0].Rows[0][Resources2.StringTable.GetString(4661)]), 5)) != 0)
                                                        prixHt = System.Convert.ToDouble(zr_tis.Tables[0].Rows[0][Resources2.StringTable.GetString(4661)]);
                                                    else
                                                        no_Z = true;
                                                }

                                                // The @CONSO amount is converted with the same
                                                // Conversion divisor and then subtracted from the
                                                // price.
                                                double dl_conso = System.Convert.ToDouble(zr_tis.Tables[0].Rows[0]["@CONSO"]) / Conversion;

                                                // Rounded to the footer's FLD_DE_NBDECIMALES count.
                                                if (!no_Z)
                                                    ret.prix = System.Math.Round((prixHt / Conversion), System.Convert.ToInt32(this.PIEDS[_Const.FLD_DE_NBDECIMALES]));

                                                // Example: prixHt 50, Conversion 1 and @CONSO 5 give
                                                // 45, rounded to the FLD_LI_NBDECIMALES count read
                                                // from the footer.
                                                ret.prix = System.Math.Round(ret.prix - dl_conso, System.Convert.ToInt32(PIEDS[_Const.FLD_LI_NBDECIMALES]));

                                                // Each discount is replaced only when the row's
                                                // value is non-zero. These values are set after the
                                                // MA_PERCENT step, so they are returned without that
                                                // compounding.
                                                if ((System.Math.Round(System.Convert.ToDouble(zr_tis.Tables[0].Rows[0][Resources2.StringTable.GetString(122070)]), 5)) != 0)
                                                    ret.remise = System.Convert.ToDouble(zr_tis.Tables[0].Rows[0][Resources2.StringTable.GetString(122070)]);

                                                // Discounts 2 to 4 are read only when their columns
                                                // exist; the first discount column is read without
                                                // that check.
                                                if (zr_tis.Tables[0].Columns.Contains(Resources2.StringTable.GetString(140167)))
                                                {
                                                    if ((System.Math.Round(System.Convert.ToDouble(zr_tis.Tables[0].Rows[0][Resources2.StringTable.GetString(140167)]), 5)) != 0)
                                                        ret.remise2 = System.Convert.ToDouble(zr_tis.Tables[0].Rows[0][Resources2.StringTable.GetString(140167)]);
                                                }

                                                if (zr_tis.Tables[0].Columns.Contains(Resources2.StringTable.GetString(140182)))
                                                {
                                                    if ((System.Math.Round(System.Convert.ToDouble(zr_tis.Tables[0].Rows[0][Resources2.StringTable.GetString(140182)]), 5)) != 0)
                                                        ret.remise3 = System.Convert.ToDouble(zr_tis.Tables[0].Rows[0][Resources2.StringTable.GetString(140182)]);
                                                }

                                                if (zr_tis.Tables[0].Columns.Contains(Resources2.StringTable.GetString(140197)))
                                                {
                                                    if ((System.Math.Round(System.Convert.ToDouble(zr_tis.Tables[0].Rows[0][Resources2.StringTable.GetString(140197)]), 5)) != 0)
                                                        ret.remise4 = System.Convert.ToDouble(zr_tis.Tables[0].Rows[0][Resources2.StringTable.GetString(140197)]);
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

            // The result holds whatever the later steps did not override.
            return ret;
        }
        #endregion


        #region constructor...
        /// <summary>
        /// Every path returns an engine. Below version 820, or when the options lack "RECHERCHE",
        /// the engine is a bare one carrying a stop message, and callers must check for that
        /// message before using it.
        /// </summary>
        public static BillingEngine InitExisting(Billing.TypeVAEnum typeVA, int type, string id, string journal, long piece)
        {
            if (Globals.VersionNumber < 820)
            {
                BillingEngine engine = new BillingEngine(typeVA, false, BillingEngine.ContextEnum.Other);
                engine.SetStopMessage(Resources2.StringTable.GetString(171202));
                return engine;
            }
            else if (Globals.OptionsValue.Contains("RECHERCHE") == false)
            {
                BillingEngine engine = new BillingEngine(typeVA, false, BillingEngine.ContextEnum.Other);
                engine.SetStopMessage(Resources2.StringTable.GetString(171258));
                return engine;
            }
            else
            {
                // All checks passed: the document is opened with forceSavePrt false in the Other
                // context.
                return BillingEngine.OpenEngine(typeVA, type, id, journal, piece, false, BillingEngine.ContextEnum.Other);
            }                  
        }

        internal static BillingEngine OpenEngine(Billing.TypeVAEnum typeVA, int type, string id, string journal, long piece, bool forceSavePrt, BillingEngine.ContextEnum context)
        {
            // Forwards every argument to CreateDocument and adds false as the last argument.
            return CreateDocument(typeVA, type, id, journal, piece, forceSavePrt, context, false);
        }
        #endregion
    }
}
