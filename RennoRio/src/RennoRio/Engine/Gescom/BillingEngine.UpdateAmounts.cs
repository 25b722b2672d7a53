/*
 * Reprices document lines and recomputes document amounts. RecalculateLineTaxes reloads the
 * article details for each line flagged LIREMRETA = 1 and feeds them back through
 * InsertBillingItem at the line's current quantity. UpdateAmounts first checks that the working
 * data is ready and the engine is still open, then hands PIEDS and LIGNES to RecomputeDocumentRow.
 */
using System;
using System.Data;
using System.Linq;
using RennoRio.Interfaces;
using MercatorApi;
using MercatorController;

namespace RennoRio.Engine.Gescom
{
    public partial class BillingEngine : IEngineGescom, IEngine, IDisposable, IBillingEngine
    {
        /// <summary>
        /// Rows are chosen by the DataTable filter expression, so only lines whose LIREMRETA equals
        /// 1 are reprocessed; the boolean from InsertBillingItem is not checked.
        /// </summary>
        private void RecalculateLineTaxes()
        {
            DataRow[] dataRows = LIGNES.Select("LIREMRETA = 1");
            foreach (DataRow dataRow in dataRows)
            {
                // The line's existing quantity is captured first and passed as the forced
                // quantity, so repricing keeps it.
                double forcecamt = Convert.ToDouble(dataRow[quantityColumn]);
                DataSet ds;
                // The retailer-aware procedure is used only when the options contain "R" and the
                // line has a non-empty ARART, which is sent as @CCTI; every other case queries by
                // ARCO alone.
                if (Globals.OptionsValue.Contains("R"))
                {
                    if (dataRow["ARART"].ToString() != "")
                    {
                        ds = Api.Zselect(Globals.RepDataValue, "asp_get_article_detail_cc_with_retailer",
                            new MercatorSqlParam("@ARCO", dataRow["ARCO"], SqlDbType.Char),
                            new MercatorSqlParam("@CCTI", dataRow["ARART"], SqlDbType.Char));
                    }
                    else
                    {
                        ds = Api.Zselect(Globals.RepDataValue, "asp_get_article_detail",
                            new MercatorSqlParam("@ARCO", dataRow["ARCO"], SqlDbType.Char));
                    }
                }
                else
                {
                    ds = Api.Zselect(Globals.RepDataValue, "asp_get_article_detail",
                        new MercatorSqlParam("@ARCO", dataRow["ARCO"], SqlDbType.Char));
                }


                // A line whose article lookup returns no row is skipped and left as it was.
                if (ds == null || ds.Tables[0].Rows.Count == 0) continue;
                Api.TrimEndDataTable(ds.Tables[0]);
                    bool success = InsertBillingItem(
                        ds.Tables[0].Rows[0],
                        dataRow,
                        null,       
                        0,          
                        0,          
                        0,          
                        forcecamt,  
                        false,      
                        false,      
                        false,      
                        true,       
                        false,      
                        null,       
                        null,       
                        null        
                    );
            }
        }
        
        public bool UpdateAmounts()
        {
            // Error state is cleared so a failure from an earlier call does not carry over.
            lastError = null;
            hasError = false;
            // The price table name is built from typeVa, so both it and CPARAM must be present for
            // the current document type.
            if (WorkingData == null || !WorkingData.Tables.Contains("IPROVA" + typeVa) ||
                !WorkingData.Tables.Contains("CPARAM"))
            {
                lastError =
                    "Le module de récupération des tarifs n 'est pas prêt pour le calcul des montants (Table IPROVA et CPARAM)";
                return false;
            }

            // Once the engine is closed, the call is refused rather than recomputing amounts.
            if (isClosed)
            {
                lastError =
                    "Le module de récupération des tarifs est occupé pour le calcul des montants (Table IPROVA et CPARAM)";
                return false;
            }

            // The result is whatever RecomputeDocumentRow reports.
            return RecomputeDocumentRow(PIEDS,LIGNES);
        }
    }
    
}
