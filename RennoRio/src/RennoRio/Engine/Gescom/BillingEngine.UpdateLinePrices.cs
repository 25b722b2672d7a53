/*
 * Recomputes each article's cost price and weighted purchase price from the lines of the current
 * document. It reads the articles' current figures with a query assembled from pooled fragments,
 * then walks the document lines: LIGNES normally, or LIGNES2 when bAvoir is true. For each line it
 * queues one parameterized statement on a batched command that runs inside the caller's
 * transaction. SumPreviousSameCode and SumFollowingSameCode add the quantities of other lines with
 * the same article code, so repeated codes in one document build on each other. After the batch, a
 * script step over the tagged rows may run, and any failure sets lastError and returns false.
 */
using System;
using System.Data;
using MercatorApi;
using System.Text;
using System.Data.SqlClient;
using RennoRio.Sig;

namespace RennoRio.Engine.Gescom
{
    public partial class BillingEngine : IEngineGescom, MercatorController.IBillingEngine
    {
        #region Méthodes privées

        /// <summary>
        /// Returns true when every step succeeds and false with lastError set otherwise.
        /// pbInsertOnly only changes the shape of the initial query. bAvoir selects LIGNES2, credit
        /// pricing and an extra format argument.
        /// </summary>
        private bool UpdateLinePrices(bool bAvoir, string sTableName, MercatorSqlConnection sqlConn, System.Data.SqlClient.SqlTransaction transaction, SigStock oStockRegularisation, bool pbInsertOnly)
        {
            int nDecQ = Globals.N_DEC_Q;
            string sSql;
            // In both branches the query's middle fragment depends on a key in
            // oStockRegularisation.FieldList. Placeholder {0} receives a pooled token only when
            // bAvoir is true, and {1} receives sTableName.
            if (!pbInsertOnly)
            {
                sSql = string.Format(StringTable.StringPool.GetString(250445) + (oStockRegularisation.FieldList.ContainsKey(StringTable.StringPool.GetString(250540)) ? StringTable.StringPool.GetString(250588) : StringTable.StringPool.GetString(250557)) + StringTable.StringPool.GetString(250619), bAvoir ? StringTable.StringPool.GetString(10191) : "", sTableName);
            }
            else
            {
                // In insert-only mode the same first fragment is followed by a second one, which
                // repeats the same key test but drops the alternative fragment when the key is
                // absent.
                string sToken1 = StringTable.StringPool.GetString(250445) + (oStockRegularisation.FieldList.ContainsKey(StringTable.StringPool.GetString(250540)) ? StringTable.StringPool.GetString(250588) : StringTable.StringPool.GetString(250557));
                string sToken2 = StringTable.StringPool.GetString(250865) + (oStockRegularisation.FieldList.ContainsKey(StringTable.StringPool.GetString(250540)) ? StringTable.StringPool.GetString(250588) : "") + StringTable.StringPool.GetString(2525);
                sSql = string.Format(sToken1 + sToken2, bAvoir ? StringTable.StringPool.GetString(10191) : "", sTableName);
            }
            using (Api.MultipleSqlCommand oSqlMultCmd = new Api.MultipleSqlCommand(sqlConn.Connection, transaction))
            {
                using (SqlCommand oCommand = new SqlCommand(sSql, sqlConn.Connection, transaction))
                {
                    System.Data.DataSet oDS = Api.Zselect(sqlConn.Connection, oCommand);
                    // A null DataSet from the select is treated as failure, and a fixed message is
                    // used when the API reports no error text.
                    if (oDS == null)
                    {
                        this.lastError = String.IsNullOrEmpty(Api.GetLastError()) ? "Erreur pendant l'insertion du document" : Api.GetLastError();
                        return false;
                    }
                    Api.TrimEndDataTable(oDS.Tables[0]);
                    // The tag number is shared by every queued statement through @IdDocument and
                    // is later used to filter the script step. It stays 0 when no "regularisable"
                    // field exists.
                    long lIdDocument = 0;
                    if (oStockRegularisation.FieldList.ContainsKey("regularisable"))
                    {
                        lIdDocument = oStockRegularisation.GetNextTagNumber();
                    }
                    bool bDoSexe = false;
                    foreach (DataRow oDRArticle in (bAvoir ? LIGNES2.Rows : LIGNES.Rows))
                    {
                        // Lines without an article code, or whose quantity rounds to zero at nDecQ
                        // decimals, are skipped. For example, with nDecQ = 2, a quantity of 0.004
                        // is skipped.
                        if (oDRArticle["CODE_ART"].ToString() == "")
                        {
                            continue;
                        }
                        if (Math.Round(Convert.ToDouble(oDRArticle["qte_cde"]), nDecQ) == 0)
                        {
                            continue;
                        }
                        // find the doc
                        DataRow[] odrADoc = oDS.Tables[0].Select(string.Format("code ='{0}'", Api.UnquoteSql(oDRArticle["CODE_ART"].ToString())));
                        // Lines whose code matches no row of the query result are skipped. The
                        // code is passed through UnquoteSql before being embedded in the Select
                        // filter.
                        if (odrADoc.Length == 0)
                        {
                            continue;
                        }
                        // A rate taken from "cours" applies only when quantityColumn equals the
                        // pooled value. A rate that rounds to zero at 5 decimals falls back to 1,
                        // so the price below is not zeroed.
                        double dConv = 1;
                        if (this.quantityColumn == StringTable.StringPool.GetString(148825))
                        {
                            dConv = Convert.ToDouble(oDRArticle["cours"]);
                        }
                        if (Math.Round(dConv,5) == 0)
                        {
                            dConv = 1;
                        }
                        double dQ = Convert.ToDouble(oDRArticle["qte_cde"]);
                        double dQ1;
                        // dQ1 is the article's quantity before this line. For a normal document it
                        // is Qte_achat plus earlier same-code lines. For example, Qte_achat 10
                        // with earlier lines of 3 and 2 gives 15. For a credit note it is
                        // Qte_achat minus later same-code lines in LIGNES2.
                        if (!bAvoir)
                        {
                            dQ1 = Convert.ToDouble(odrADoc[0]["Qte_achat"]) + this.SumPreviousSameCode(oDRArticle);
                        }
                        else
                        {
                            dQ1 = Convert.ToDouble(odrADoc[0]["Qte_achat"]) - this.SumFollowingSameCode(oDRArticle);
                        }
                        // A negative base quantity is clamped to 0, so it cannot invert the
                        // weighted averages.
                        if (Math.Round(dQ1, nDecQ) < 0.0d)
                        {
                            dQ1 = 0;
                        }

                        // The same SqlCommand is reused for every line, so its parameters are
                        // cleared and its text is rebuilt each time before it is added to the
                        // batch.
                        oCommand.Parameters.Clear();
                        System.Text.StringBuilder oSB = new System.Text.StringBuilder(StringTable.StringPool.GetString(251497));
                        if (oStockRegularisation.FieldList.ContainsKey("regularisable"))
                        {
                            oSB.Append(",regularisable");
                        }
                        double dPR;
                        // With the parameter set, the unit price is Conversion × PR × rate × (100
                        // − discount)/100, further reduced by remise2 to remise4 when those
                        // columns exist. For example, 1 × 100 × 1 × 0.90 × 0.95 = 85.5.
                        if (Globals.ParamsMap.ContainsKey(StringTable.StringPool.GetString(251611)) && Globals.ParamsMap[StringTable.StringPool.GetString(251611)] == StringTable.StringPool.GetString(136335))
                        {
                            dPR = this.Conversion * Convert.ToDouble(oDRArticle["PR"]) * dConv * ((100.0d - Convert.ToDouble(oDRArticle[StringTable.StringPool.GetString(122070)])) / 100.0d);
                            if (LIGNES.Columns.Contains("remise2"))
                            {
                                dPR = dPR * ((100.0d - Convert.ToDouble(oDRArticle["REMISE2"])) / 100.0d);
                            }
                            if (LIGNES.Columns.Contains("remise3"))
                            {
                                dPR = dPR * ((100.0d - Convert.ToDouble(oDRArticle["REMISE3"])) / 100.0d);
                            }
                            if (LIGNES.Columns.Contains("remise4"))
                            {
                                dPR = dPR * ((100.0d - Convert.ToDouble(oDRArticle["REMISE4"])) / 100.0d);
                            }
                        }
                        else
                        {
                            // Otherwise the unit price is the line total mpaht divided by qte_cde,
                            // times Conversion. For example, 200 / 4 = 50. The zero-quantity skip
                            // above keeps the divisor non-zero.
                            dPR = this.Conversion * Convert.ToDouble(oDRArticle["mpaht"]) / Convert.ToDouble(oDRArticle["qte_cde"]);
                        }
                        if (!bAvoir)
                        {
                            oSB.Append(",QTE_ACHAT");
                            // Only non-credit lines get the QTE_ACHAT column, and its parameter
                            // carries dPR rounded to DEC_DEV_B decimals.
                            oCommand.Parameters.AddWithValue("@QuantiteAchat", Math.Round(dPR, Globals.DEC_DEV_B));
                        }
                        // QTECDE_BASE is spread over the line quantity and added to the unit price
                        // in the weighted purchase price, as QTECDE_BASE × Conversion / dQ.
                        double dQCdeBase = Convert.ToDouble(oDRArticle["QTECDE_BASE"]);
                        bool bCanChange = true;
                        double dPrixRevientUnitaireNouveau;
                        double dPrixAchatPondere;
                        // Prices are recomputed only when the ABSENTER column is missing or false
                        // for this line.
                        if (!LIGNES.Columns.Contains("ABSENTER") || (LIGNES.Columns.Contains("ABSENTER") && Convert.ToBoolean(oDRArticle["ABSENTER"]) == false))
                        {
                            if (!bAvoir)
                            {
                                // If the combined quantity rounds to zero or below, the new cost
                                // is just this line's price. Otherwise it is the weighted average.
                                // For example, stock 5 at 10 plus 5 at 16 gives (50 + 80) / 10 =
                                // 13.
                                if (Math.Round(dQ1 + dQ, nDecQ) <= 0.0d)
                                {
                                    dPrixRevientUnitaireNouveau = dPR;
                                    dPrixAchatPondere = dPR + dQCdeBase * this.Conversion / (Math.Round(dQ, nDecQ) == 0.0d ? 1 : dQ);
                                }
                                else
                                {
                                    dPrixRevientUnitaireNouveau = (Convert.ToDouble(odrADoc[0]["Prix_revient"]) * dQ1 + dPR * dQ) / (dQ1 + dQ);
                                    dPrixAchatPondere = (Convert.ToDouble(odrADoc[0]["Prix_achat_pondere"]) * dQ1 + (dPR + dQCdeBase * this.Conversion / (Math.Round(dQ, nDecQ) == 0.0d ? 1 : dQ)) * dQ) / (dQ1 + dQ);
                                }
                            }
                            else
                            {
                                // A credit note removes dQ units at dPR from a stock of dQ1 + dQ.
                                // Continuing the example, (13 × 10 − 16 × 5) / 5 = 10. When dQ1
                                // rounds to zero or below, no price columns are written.
                                if (Math.Round(dQ1, nDecQ) <= 0.0d)
                                {
                                    bCanChange = false;
                                    dPrixRevientUnitaireNouveau = 0;
                                    dPrixAchatPondere = 0;
                                }
                                else
                                {
                                    dPrixRevientUnitaireNouveau = (Convert.ToDouble(odrADoc[0]["Prix_revient"]) * (dQ1 + dQ) + (-dPR) * dQ) / dQ1;
                                    dPrixAchatPondere = (Convert.ToDouble(odrADoc[0]["Prix_achat_pondere"]) * (dQ1 + dQ) + (-dPR - dQCdeBase * this.Conversion / (Math.Round(dQ, nDecQ) == 0.0d ? 1 : dQ)) * dQ) / dQ1;
                                }
                            }
                            if (bCanChange)
                            {
                                // The rounded results are also written back into the cached query
                                // row, so a later line with the same code starts from the updated
                                // prices. This matches the quantity chaining done by the Sum
                                // helpers.
                                oSB.Append(",prix_revient,prix_achat_pondere");
                                SqlParameter oSqlProp1 = oCommand.Parameters.AddWithValue("@PrixRevient", Math.Round(dPrixRevientUnitaireNouveau, Globals.DEC_DEV_B));
                                SqlParameter oSqlProp2 = oCommand.Parameters.AddWithValue("@PrixAchatPondere", Math.Round(dPrixAchatPondere, Globals.DEC_DEV_B));
                                odrADoc[0]["Prix_revient"] = Math.Round(dPrixRevientUnitaireNouveau, Globals.DEC_DEV_B);
                                odrADoc[0]["Prix_achat_pondere"] = Math.Round(dPrixAchatPondere, Globals.DEC_DEV_B);
                            }
                        }
                        if (!bAvoir)
                        {
                            // The cae_regle column is added only for non-credit documents and only
                            // when the "calcauto" field is a datetime.
                            if (oStockRegularisation.FieldList.ContainsKey("calcauto"))
                            {
                                if (oStockRegularisation.FieldList["calcauto"].IsDatetime)
                                {
                                    oSB.Append(",cae_regle");
                                }
                            }
                        }
                        oSB.AppendLine(") SELECT @NumVte AS NUM_DOC");
                        // The article code is sent with SqlDbType Char.
                        oCommand.Parameters.AddWithValue("@CODE", oDRArticle["CODE_ART"]).SqlDbType = SqlDbType.Char;
                        if (bAvoir == false)
                        {
                            // Auto-calculation statements are appended only for non-credit
                            // documents, in MFACT or MFD applications, when "autocalcul" is "OUI".
                            if ((Globals.ApplicationKind == MercatorAppl.MFACT || Globals.ApplicationKind == MercatorAppl.MFD))
                            {
                                if (Globals.ParamsMap["autocalcul"] == "OUI")
                                {
                                    string sAutoCalcul = "";
                                    // For each K from 2 to 4, a term and its @ADU parameter are
                                    // added only when ArtfouFields has DUK and LIGNES has the
                                    // matching discount column. If only K = 2 qualifies,
                                    // sAutoCalcul holds a single term, which is inserted into two
                                    // statements below.
                                    for (int nK = 2; nK <= 4; nK++)
                                    {
                                        string sK = nK + "";
                                        if (oStockRegularisation.ArtfouFields.ContainsKey("DU" + sK))
                                        {
                                            if (this.LIGNES.Columns.Contains(StringTable.StringPool.GetString(122070) + sK))
                                            {
                                                sAutoCalcul += ",@DU" + sK + " +0convert(int,@AV)*@ADU" + sK;
                                                SqlParameter oSqlPropK = oCommand.Parameters.AddWithValue("@ADU" + sK, oDRArticle[StringTable.StringPool.GetString(122070) + sK]);
                                            }
                                        }
                                    }
                                    oSB.AppendLine();
                                    oSB.AppendLine(StringTable.StringPool.GetString(251977));
                                    oSB.AppendLine(StringTable.StringPool.GetString(252040));
                                    oSB.AppendLine(StringTable.StringPool.GetString(252097));
                                    oSB.AppendLine(StringTable.StringPool.GetString(252170));
                                    oSB.AppendLine(StringTable.StringPool.GetString(2123));
                                    oSB.AppendLine(StringTable.StringPool.GetString(252340));
                                    oSB.AppendLine(StringTable.StringPool.GetString(252540));
                                    oSB.AppendLine(StringTable.StringPool.GetString(252732));
                                    oSB.AppendLine(StringTable.StringPool.GetString(252791) + sAutoCalcul + StringTable.StringPool.GetString(252929));
                                    oSB.AppendLine(StringTable.StringPool.GetString(39790));
                                    oSB.AppendLine(StringTable.StringPool.GetString(253018) + sAutoCalcul + StringTable.StringPool.GetString(252929));
                                    oSB.AppendLine(StringTable.StringPool.GetString(2278));
                                    oCommand.Parameters.AddWithValue(StringTable.StringPool.GetString(253208), oDRArticle["PR"]);
                                    oCommand.Parameters.AddWithValue(StringTable.StringPool.GetString(253215), oDRArticle[StringTable.StringPool.GetString(122070)]);
                                }
                            }
                        }
                        // The rebuilt text is assigned before the command is added to the batch,
                        // so each queued entry reflects this line's columns.
                        oCommand.CommandText = oSB.ToString();
                        oSqlMultCmd.Add(oCommand);
                        // bDoSexe becomes true as soon as any matched article row has a non-empty
                        // SEXE value.
                        bDoSexe |= !String.IsNullOrEmpty(odrADoc[0]["SEXE"].ToString());
                    }
                    oSqlMultCmd.ExtraReplace = new string[] { StringTable.StringPool.GetString(253247), StringTable.StringPool.GetString(253276), StringTable.StringPool.GetString(253299) };
                    {
                        // The document type and date from PIEDS are sent as Char parameters, and
                        // @CONVERSIONVALUE, @Today, @IdDocument and @CreationDate are supplied
                        // alongside them for the batch.
                        SqlParameter oSqlDocType = new SqlParameter("@DocType", PIEDS["DOC_COURANT"]);
                        oSqlDocType.SqlDbType = SqlDbType.Char;
                        SqlParameter oSqlDocDate = new SqlParameter("@DateDoc", PIEDS["DATE_FACT"]);
                        oSqlDocDate.SqlDbType = SqlDbType.Char;


                        oSqlMultCmd.ExtraParameters = new SqlParameter[]
                        {
                            new SqlParameter("@CONVERSIONVALUE",this.Conversion),
                            new SqlParameter("@Today",DateTime.Today),
                            new SqlParameter("@IdDocument",lIdDocument),
                            oSqlDocType,oSqlDocDate,
                            new SqlParameter("@CreationDate",PIEDS["CREATION_DATE"])
                        };
                        oSqlMultCmd.ExecTreshold = 250;
                        // A failed batch sets lastError, using a fixed message when the API
                        // reports no error text.
                        if (!oSqlMultCmd.Execute())
                        {
                            this.lastError = String.IsNullOrEmpty(Api.GetLastError()) ? "Erreur pendant l'enregistrement du vidage " : Api.GetLastError();
                            return false;
                        }
                    }

                    // The script step runs only when the pooled parameter is "OUI" and some
                    // article had a SEXE value. It inserts the SEXE values of family '1' articles
                    // tagged with @IdDocument into TMP_1. For credit notes, "-" is placed before
                    // the cast.
                    if (Globals.ParamsMap[StringTable.StringPool.GetString(253450)] == "OUI")
                    {
                        if (bDoSexe)
                        {
                            int dummy = 0;
                            if (!oStockRegularisation.ScriptsApplyToSomeRecords(string.Format("INSERT INTO TMP_1 select {0} cast({1}.SEXE AS nvarchar(255)) AS sexe FROM {1} INNER JOIN MA_ART ON {1}.CODE = MA_ART.CODE WHERE MA_ART.FAMILLE = '1' and {1}.sexe is not null AND IDDocument = @IdDocument",(bAvoir ? "-" : ""),sTableName),sqlConn,transaction,false,false,ref dummy))
                            {
                                this.lastError = "Erreur pendant la mise à jour GLMC";
                                return false;
                            }
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Sums qte_cde of the LIGNES rows that come before pdrRow and share its code, stopping at
        /// pdrRow by reference. For example, rows A(2), B(1), A(3) followed by the current A give
        /// 5. If pdrRow is not in LIGNES, every same-code row is summed.
        /// </summary>
        private double SumPreviousSameCode(DataRow pdrRow)
        {
            double lRet = 0;
            string sCodeArticle = pdrRow["CODE_ART"].ToString();
            foreach (DataRow dr in this.LIGNES.Rows)
            {
                if (dr == pdrRow)
                {
                    break;
                }
                if (dr["CODE_ART"].ToString() == sCodeArticle)
                {
                    lRet += Convert.ToDouble(dr["qte_cde"]);
                }
            }
            return lRet;
        }

        /// <summary>
        /// Sums qte_cde of the LIGNES2 rows that come after pdrRow and share its code. For example,
        /// the current A followed by A(4), B and A(1) gives 5. If pdrRow is not in LIGNES2, the
        /// result is 0.
        /// </summary>
        private double SumFollowingSameCode(DataRow pdrRow)
        {
            double lRet = 0;
            string sCodeArticle = pdrRow["CODE_ART"].ToString();
            bool bBeforeSeen = false;
            foreach (DataRow dr in this.LIGNES2.Rows)
            {
                if (dr == pdrRow)
                {
                    // Rows before pdrRow are ignored, and pdrRow itself only sets the flag, so its
                    // own quantity is never counted.
                    bBeforeSeen = true;
                }
                else
                    if (bBeforeSeen == true)
                    {
                        if (dr["CODE_ART"].ToString() == sCodeArticle)
                        {
                            lRet += Convert.ToDouble(dr["qte_cde"]);
                        }
                    }
            }
            return lRet;
        }

        #endregion
    }
}
