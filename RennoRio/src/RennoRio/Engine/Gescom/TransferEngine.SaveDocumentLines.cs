/*
 * Saves a document's lines and header inside a transaction the caller supplies, and returns false
 * at the first failed step with the reason left in lastError. It first clears earlier lot rows and
 * runs one procedure per bound row. It then gives a new document its number, either forced or the
 * next free one, and sets the lot lock if lots are needed. Each row of LIGNES_D either goes to a
 * side table that is sent as XML with the header, or is expanded into one or two supplier rows
 * that are bulk-copied into a temporary table. Stock updates, the header insert, line procedures,
 * an optional caller command, follow-up batches and movable-control writes then run in that order
 * against the same connection and transaction. A definitive write also marks the document as no
 * longer new and flags its steps once.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Text;
using System.Windows.Forms;
using MercatorApi;
using Dialogs2;

namespace RennoRio.Engine.Gescom
{
    public partial class TransferEngine : IEngineGescom, RennoRio.Interfaces.IEngine, IDisposable
    {
        /// <summary>
        /// Returns true only when every step has run. On false, lastError holds the Api error text,
        /// or a fixed message when that text is empty. Nothing here commits or rolls back
        /// PpoTRANSACTION; the caller decides that from the result.
        /// </summary>
        private bool SaveDocumentLines(MercatorSqlConnection PM_CONNEXION, SqlTransaction PpoTRANSACTION, bool PB_ECRITURE_DEFINITIVE)
        {
            // Decimal places used at the zero-quantity test, so a quantity that rounds to zero at
            // this precision counts as empty.
            int NIV_DEC_Q = Globals.N_DEC_Q;
            int NIV_DEC_B = Globals.DEC_DEV_B;

            // Set to true only when the secondary line table is bulk-copied (see the PIEDS_D2
            // branch). It then adds an extra statement to the follow-up batch.
            bool W_VALIDATION_RSE = false;
            using (SqlCommand GoCMD = new SqlCommand("", PM_CONNEXION.Connection, PpoTRANSACTION))
            {
                // Both POSTE_DEVIS conditions must hold, so rows are removed only when the current
                // header POSTE_DEVIS is empty or "0" and the row has an empty PIED_D, within this
                // lock identifier and key.
                GoCMD.CommandText = string.Format("DELETE {0}LOT WHERE CODE_DEVIS=@CODE_DEVIS AND POSTE_DEVIS=@POSTE_DEVIS", Globals.DatabaseNameValue + StringPool.GetString(26478)) + " AND POSTE_DEVIS IN ('', '0') AND PIED_D='' AND [CLEF]=@CLEF";
                GoCMD.Parameters.AddWithValue("@CODE_DEVIS", DocLockIdent).SqlDbType = SqlDbType.Char;
                GoCMD.Parameters.AddWithValue("@POSTE_DEVIS", PIEDS_D["POSTE_DEVIS"]);
                GoCMD.Parameters.AddWithValue("@CLEF", SEQUENC["CLEF"]).SqlDbType = SqlDbType.Char;
                // Session parameter. Its name comes from StringPool and its value is
                // Globals.SpIdValue; the same pair is added to the later batches.
                SqlParameter oPar = GoCMD.Parameters.AddWithValue(StringPool.GetString(26502), Globals.SpIdValue);
                if (!Api.SqlExec(GoCMD))
                {
                    lastError = (String.IsNullOrEmpty(Api.GetLastError()) ? "Impossible d'effacer les lots du devis" : Api.GetLastError());
                    return false;
                }
                // Cleared because the next batch puts its values straight into the command text
                // instead of binding parameters.
                GoCMD.Parameters.Clear();
                if (Globals.ParamsMap[@"ACTIX_PARTNER"] == @"1")
                {
                    // In partner mode the batch starts with a statement built from pooled
                    // fragments and from the collation and length of line fields in
                    // ExtraData.FieldListLignes, so the generated text matches those column
                    // definitions.
                    GoCMD.CommandText = StringPool.GetString(292313) + ExtraData.FieldListLignes[StringPool.GetString(137587)].Collation + StringPool.GetString(218399) + ExtraData.FieldListLignes[StringPool.GetString(136364)].Length.ToString() + StringPool.GetString(218450) + ExtraData.FieldListLignes[StringPool.GetString(136364)].Collation + StringPool.GetString(218473) + ExtraData.FieldListLignes[StringPool.GetString(138604)].Collation + StringPool.GetString(293059);
                }
                else
                {
                    GoCMD.CommandText = "";
                }
                // Appends one EXEC per bound row. The procedure name is the row's CODE_DEVIS
                // joined to a pooled column value, and POSTE_DEVIS is passed as its argument.
                if (BoundRows != null)
                {
                    foreach (DataRow dr in BoundRows)
                    {
                        GoCMD.CommandText += Environment.NewLine + string.Format(@"EXEC {0}{2} {1};", dr["CODE_DEVIS"], dr["POSTE_DEVIS"], dr[StringPool.GetString(9782)]);
                    }
                }
                // No round trip is made when neither partner mode nor any bound row produced text.
                if (GoCMD.CommandText != "")
                {
                    if (!Api.SqlExec(GoCMD))
                    {
                        lastError = (String.IsNullOrEmpty(Api.GetLastError()) ? "Impossible d'effacer les enregistrements du devis" : Api.GetLastError());
                        return false;
                    }
                }
            }

            long lngLoAT_POSTE;
            // Only new documents get a number here. Existing ones keep the POSTE_DEVIS already in
            // the header.
            if (isNew)
            {
                // A positive forced number overrides the lookup. Zero or a negative value falls
                // back to the query.
                if (forcedNumberValue > 0)
                {
                    lngLoAT_POSTE = forcedNumberValue;
                }
                else
                {
                    // Next number is MAX(LOT_D)+1 for this key and CODE, or 1 when none exist
                    // (isnull gives 0). Example: existing 7 and 12 give 13. The CODE comparison is
                    // built from FiscalYearOffset and a pooled suffix chosen by
                    // GESTION_LOTS_TERTIAIRE being "2". The query runs inside the transaction.
                    String strSQL = string.Format("SELECT isnull(MAX(LOT_D),0)+1 AS LOT_D FROM {0}LOT WHERE [CLEF]=@CLEF AND CODE={1}{2}", 
                    Globals.DatabaseNameValue + StringPool.GetString(26478), Globals.FiscalYearOffset, Globals.ParamsMap[@"GESTION_LOTS_TERTIAIRE"] == @"2" ? StringPool.GetString(4747) : StringPool.GetString(81429));
                    SqlCommand GoCMD = new SqlCommand(strSQL, PM_CONNEXION.Connection, PpoTRANSACTION);
                    try
                    {
                        GoCMD.Parameters.AddWithValue("@CLEF", SEQUENC["CLEF"]).SqlDbType = SqlDbType.Char;
                        SqlParameter oPar = GoCMD.Parameters.AddWithValue("@CODE", PIEDS_D["CODE"]);
                        DataSet rs = Api.Zselect(PM_CONNEXION.Connection, GoCMD);
                        if (rs == null)
                        {
                            lastError = (String.IsNullOrEmpty(Api.GetLastError()) ? "Erreur lors de la récupération du prochain lot devis" : Api.GetLastError());
                            return false;
                        }
                        // An aggregate without GROUP BY always returns exactly one row, so reading
                        // row 0 is valid.
                        lngLoAT_POSTE = Convert.ToInt64(rs.Tables[0].Rows[0]["LOT_D"]);
                    }
                    finally
                    {
                        if (GoCMD != null)
                            GoCMD.Dispose();
                    }
                }
                string strCCET_DEVIS = DocLockIdent;
                // Written back to the header so the supplier rows, the final command's number
                // parameter and later saves all use the same value.
                savedNumberValue = lngLoAT_POSTE;
                PIEDS_D["POSTE_DEVIS"] = lngLoAT_POSTE;
                string strNUTS_NUMERO = DocLockIdent;
                // The lock is set only when lots are required. DocLockIdent is passed as both
                // identifiers.
                if (LotsRequired)
                {
                    if (!LotEngine.SetDocLock(strCCET_DEVIS, strNUTS_NUMERO, PM_CONNEXION.Connection, PpoTRANSACTION))
                    {
                        lastError = (String.IsNullOrEmpty(Api.GetLastError()) ? "Erreur lors de l'initialisation des lots devis" : Api.GetLastError());
                        return false;
                    }
                }
            }

            // Holds SQL text, not a count. It stays null unless LotsRequired, and is only run
            // under the same condition.
            String noMarkedLots = null;
            if (LotsRequired)
            {
                // Two lists are taken from ExtraData.LotInfo: the NUTS_NUMERO values and a second
                // field from the same entries, used in the origin subquery.
                String strListeNutsNumero = Api.StrExtract(ExtraData.LotInfo, StringPool.GetString(140014), "NUTS_NUMERO");
                String strListeCodesFournisseur = Api.StrExtract(ExtraData.LotInfo, StringPool.GetString(140014), "NUTS_NUMERO", 2);
                // Sets ORIGINE from a matching row of the same document, position and PIED_D whose
                // NUTS_NUMERO is in the extracted list, and clears FOURNISSEUR. The supplier list
                // is rewritten by chained replacements so its names become SQL parameters such as
                // @CODE_FOURNISSEUR2, bound later in the loop.
                String strCCT_STATUT = @"
UPDATE d_LOT_AT
SET ORIGINE = (SELECT LOT FROM d_LOT_AT O WHERE d_LOT_AT.CODE_DEVIS = O.CODE_DEVIS AND d_LOT_AT.POSTE_DEVIS = O.POSTE_DEVIS AND d_LOT_AT.PIED_D = O.PIED_D AND O.NUTS_NUMERO IN ("
+ strListeNutsNumero + StringPool.GetString(315756) + strListeCodesFournisseur.Replace("@", StringPool.GetString(315795)).Replace(StringPool.GetString(315800), StringPool.GetString(315817)).Replace(StringPool.GetString(315834), "@CODE_FOURNISSEUR2").Replace(StringPool.GetString(315855), StringPool.GetString(4747)).Replace(StringPool.GetString(315870), StringPool.GetString(4747)).Replace(StringPool.GetString(315895), StringPool.GetString(4747)) + @")),
FOURNISSEUR = NULL
WHERE CODE_DEVIS=@CODE_DEVIS AND NUTS_NUMERO=@NUTS_NUMERO
";
                noMarkedLots = strCCT_STATUT;
            }

            // One counter is shared by the side table and the supplier rows, so NOLIGNE keeps
            // going across both. Example: a line with both suppliers takes 1 and 2, and a
            // following blank line takes 3.
            int noLigne = 1;
            // Clone copies the schema only. Both tables start empty with LIGNES_D's columns.
            DataTable tabColUpdLignesD = LIGNES_D.Clone();
            DataTable tabNonAT_LigneD = LIGNES_D.Clone();
            tabNonAT_LigneD.TableName = "NonAT_LigneD";
            foreach (DataRow doLigne in LIGNES_D.Rows)
            {
                // Lines with no article, or whose quantity rounds to zero, go to the side table.
                // Example: with 3 decimals, 0.0004 rounds to 0 and is set aside.
                if (doLigne["CODEARTICLE"].ToString() == "" || Math.Round(Convert.ToDouble(doLigne["QTECDE"]), NIV_DEC_Q) == 0)
                {
                    tabNonAT_LigneD.ImportRow(doLigne);
                    tabNonAT_LigneD.Rows[tabNonAT_LigneD.Rows.Count - 1]["NOLIGNE"] = noLigne++;
                    continue;
                }

                string strAlterCODEFOURNISSEUR1, strAlterCODEFOURNISSEUR2;
                // The text "NULL" in the header means "no header supplier", so each line keeps its
                // own code. Any other header value overrides every line.
                if (PIEDS_D["CODE_FOURNISSEUR1"].ToString() == "NULL")
                {
                    strAlterCODEFOURNISSEUR1 = doLigne["CODE_FOURNISSEUR1"].ToString();
                }
                else
                {
                    strAlterCODEFOURNISSEUR1 = PIEDS_D["CODE_FOURNISSEUR1"].ToString();
                }
                if (PIEDS_D["CODE_FOURNISSEUR2"].ToString() == "NULL")
                {
                    strAlterCODEFOURNISSEUR2 = doLigne["CODE_FOURNISSEUR2"].ToString();
                }
                else
                {
                    strAlterCODEFOURNISSEUR2 = PIEDS_D["CODE_FOURNISSEUR2"].ToString();
                }

                // Links the two rows made from one line. It is set by the first-supplier row and
                // copied into the second row only when the first row exists.
                string newGuid = null;
                if (strAlterCODEFOURNISSEUR1 != "")
                {
                    // ImportRow copies all the line's values. The assignments below then replace
                    // the ones that differ for the first supplier.
                    tabColUpdLignesD.ImportRow(doLigne);
                    DataRow drInstanceToUpdate = tabColUpdLignesD.Rows[tabColUpdLignesD.Rows.Count - 1];
                    drInstanceToUpdate[StringPool.GetString(9782)] = Type;
                    newGuid = Api.Ident();
                    drInstanceToUpdate["ORIGINE"] = newGuid;
                    drInstanceToUpdate["TABLE"] = "d_LIGNE_DEV";
                    drInstanceToUpdate["POSTE_DEVIS"] = PIEDS_D["POSTE_DEVIS"];
                    drInstanceToUpdate[StringPool.GetString(1892)] = strAlterCODEFOURNISSEUR1;
                    drInstanceToUpdate["CODE"] = PIEDS_D["CODE"];
                    // For Type 3 the quantity is zeroed and the unit cleared. Otherwise the
                    // quantity is negated, e.g. QTECDE 5 becomes -5. The sale price is negated in
                    // both cases.
                    if (Type == 3)
                    {
                        drInstanceToUpdate["QTECDE"] = 0;
                        drInstanceToUpdate["UNITE_D"] = "";
                    }
                    else
                    {
                        drInstanceToUpdate["QTECDE"] = -Convert.ToDouble(doLigne["QTECDE"]);
                    }
                    drInstanceToUpdate["PXVENTE"] = -Convert.ToDouble(doLigne["PXVENTE"]);
                    drInstanceToUpdate["DATE_CREAT"] = PIEDS_D["DATE_CREAT"];
                    drInstanceToUpdate["UTIL_CREAT"] = Globals.UserIdValue;
                    drInstanceToUpdate["DERNIERPA"] = PIEDS_D["DERNIERPA"];
                    // Header supplier codes replace the line's own only when the header has a real
                    // value, not the "NULL" text.
                    if (PIEDS_D["CODE_FOURNISSEUR1"].ToString() != "NULL")
                    {
                        drInstanceToUpdate["CODE_FOURNISSEUR1"] = PIEDS_D["CODE_FOURNISSEUR1"];
                    }
                    if (PIEDS_D["CODE_FOURNISSEUR2"].ToString() != "NULL")
                    {
                        drInstanceToUpdate["CODE_FOURNISSEUR2"] = PIEDS_D["CODE_FOURNISSEUR2"];
                    }
                    drInstanceToUpdate["NOLIGNE"] = noLigne++;
                    // LIGNE keeps the original signed quantity, while QTECDE may be zeroed or
                    // negated above.
                    drInstanceToUpdate["LIGNE"] = doLigne["QTECDE"];
                }
                // The second-supplier row keeps the line's price and, below Type 2, its quantity.
                // It also gets DEL_TS=1, which the first row does not.
                if (strAlterCODEFOURNISSEUR2 != "")
                {
                    tabColUpdLignesD.ImportRow(doLigne);
                    DataRow drInstanceToUpdate = tabColUpdLignesD.Rows[tabColUpdLignesD.Rows.Count - 1];
                    if (newGuid != null) drInstanceToUpdate[StringPool.GetString(316074)] = newGuid;
                    drInstanceToUpdate[StringPool.GetString(9782)] = Type;
                    newGuid = Api.Ident();
                    drInstanceToUpdate["TABLE"] = "d_LIGNE_DEV";
                    drInstanceToUpdate["POSTE_DEVIS"] = PIEDS_D["POSTE_DEVIS"];
                    drInstanceToUpdate[StringPool.GetString(1892)] = strAlterCODEFOURNISSEUR2;
                    drInstanceToUpdate["CODE"] = PIEDS_D["CODE"];
                    // From Type 2 upward the second row carries no quantity or unit. The first row
                    // zeroes them only for Type 3.
                    if (Type >= 2)
                    {
                        drInstanceToUpdate["QTECDE"] = 0;
                        drInstanceToUpdate["UNITE_D"] = "";
                    }
                    drInstanceToUpdate["DATE_CREAT"] = PIEDS_D["DATE_CREAT"];
                    drInstanceToUpdate["UTIL_CREAT"] = Globals.UserIdValue;
                    drInstanceToUpdate["DERNIERPA"] = PIEDS_D["DERNIERPA"];
                    if (PIEDS_D["CODE_FOURNISSEUR1"].ToString() != "NULL")
                    {
                        drInstanceToUpdate["CODE_FOURNISSEUR1"] = PIEDS_D["CODE_FOURNISSEUR1"];
                    }
                    if (PIEDS_D["CODE_FOURNISSEUR2"].ToString() != "NULL")
                    {
                        drInstanceToUpdate["CODE_FOURNISSEUR2"] = PIEDS_D["CODE_FOURNISSEUR2"];
                    }
                    drInstanceToUpdate["NOLIGNE"] = noLigne++;
                    drInstanceToUpdate["DEL_TS"] = 1;
                    drInstanceToUpdate["LIGNE"] = doLigne["QTECDE"];
                }

                if (LotsRequired)
                {
                    // The origin-lot lookup runs only when both suppliers are present and the line
                    // has a CHRONOLOT2.
                    if (strAlterCODEFOURNISSEUR1 != "" && strAlterCODEFOURNISSEUR2 != "")
                    {
                        if (doLigne["CHRONOLOT2"].ToString() != "")
                        {
                            SqlCommand GoCMD = new SqlCommand(noMarkedLots, PM_CONNEXION.Connection, PpoTRANSACTION);
                            try
                            {
                                GoCMD.Parameters.AddWithValue("@CODE_DEVIS", DocLockIdent).SqlDbType = SqlDbType.Char;
                                GoCMD.Parameters.AddWithValue("@NUTS_NUMERO", doLigne["CHRONOLOT2"]).SqlDbType = SqlDbType.Char;
                                GoCMD.Parameters.AddWithValue("@CODE_FOURNISSEUR1", strAlterCODEFOURNISSEUR1).SqlDbType = SqlDbType.Char;
                                GoCMD.Parameters.AddWithValue("@CODE_FOURNISSEUR2", strAlterCODEFOURNISSEUR2).SqlDbType = SqlDbType.Char;
                                GoCMD.Parameters.AddWithValue("@CODEARTICLE", doLigne["CODEARTICLE"]).SqlDbType = SqlDbType.Char;
                                DataSet rs = Api.Zselect(PM_CONNEXION.Connection, GoCMD);
                                if (rs == null)
                                {
                                    lastError = (String.IsNullOrEmpty(Api.GetLastError()) ? "Erreur lors de la mise à jour du numéro de lot d'origine" : Api.GetLastError());
                                    return false;
                                }
                                // The last row added is the second-supplier row from this line. It
                                // takes the returned CHRONOLOT2, and its previous value is first
                                // kept in CHRONOLOT_ORIGINE when that column exists.
                                if (rs.Tables[0].Rows.Count > 0)
                                {
                                    if (tabColUpdLignesD.Columns.Contains("CHRONOLOT_ORIGINE"))
                                    {
                                        tabColUpdLignesD.Rows[tabColUpdLignesD.Rows.Count - 1]["CHRONOLOT_ORIGINE"] = tabColUpdLignesD.Rows[tabColUpdLignesD.Rows.Count - 1]["CHRONOLOT2"];
                                    }
                                    tabColUpdLignesD.Rows[tabColUpdLignesD.Rows.Count - 1]["CHRONOLOT2"] = rs.Tables[0].Rows[0]["CHRONOLOT2"];
                                }
                            }
                            finally
                            {
                                if (GoCMD != null)
                                    GoCMD.Dispose();
                            }
                        }
                    }
                }
            }
            // DataColumnCollection.Remove throws when the column is absent, so LIGNES_D must have
            // these two columns. The two label columns below are removed only if present.
            tabColUpdLignesD.Columns.Remove("XX_SUPPRIME");
            tabColUpdLignesD.Columns.Remove("XX_PARTAT");

            if (tabColUpdLignesD.Columns.Contains("Libellé famille"))
            {
                tabColUpdLignesD.Columns.Remove("Libellé famille");
            }
            if (tabColUpdLignesD.Columns.Contains("Libellé s/famille"))
            {
                tabColUpdLignesD.Columns.Remove("Libellé s/famille");
            }

            Api.DataTableForSql(tabColUpdLignesD);
            Api.DataTableForSql(PIEDS_D.Table);

            // A fresh identifier names this call's temporary tables. The same suffix is passed to
            // the stock updates and the later procedures, so they all work on this call's rows.
            String strDEVISTempTableName = Api.Ident();
            if (!Api.BulkDataTable(tabColUpdLignesD, StringPool.GetString(294513) + strDEVISTempTableName, PM_CONNEXION.Connection, PpoTRANSACTION, StringPool.GetString(267723)))
            {
                lastError = (String.IsNullOrEmpty(Api.GetLastError()) ? "Impossible de créer la table temporaire des lignes du devis" : Api.GetLastError());
                return false;
            }
            
            // The stock branch is skipped when the pooled parameter equals "2".
            if (Globals.ParamsMap[StringPool.GetString(316224)] != @"2")
            {
                RennoRio.Sig.SigStock S =
                (RennoRio.Sig.SigStock)RennoRio.Sig._SigsStatic.SigByModule(RennoRio.Sig._SigEnum.STOCK);
            
            
            bool fournisseur1EquipeFournisseur2 = false;
            // The secondary document is handled only when both its tables exist, it has a header
            // row, its first supplier is empty and its second is not. Its lines are then
            // bulk-copied under the same suffix and stock is updated with the first argument set
            // to true.
            if (LIGNES_D2 != null && PIEDS_D2 != null)
            {
                if (PIEDS_D2.Count > 0)
                {
                    if (PIEDS_D2[0][@"CODE_FOURNISSEUR1"].ToString() == "")
                        {
                            if (PIEDS_D2[0][@"CODE_FOURNISSEUR2"].ToString() != "")
                            {
                                if (!Api.BulkDataTable(LIGNES_D2, StringPool.GetString(316243) + strDEVISTempTableName, PM_CONNEXION.Connection, PpoTRANSACTION, StringPool.GetString(267723)))
                                {
                                    lastError = (String.IsNullOrEmpty(Api.GetLastError()) ? "Impossible de créer la table temporaire des lignes autres que AT du devis" : Api.GetLastError());
                                    return false;
                                }
                                W_VALIDATION_RSE = true;
                                if (!UpdateStockQuantities(true, strDEVISTempTableName, PM_CONNEXION, PpoTRANSACTION, S, isNew))
                                    return false;
                                fournisseur1EquipeFournisseur2 = true;
                            }
                        }
                    }
                }

                // The same supplier test on the main header triggers the non-secondary stock
                // update. Its last argument is true only when the secondary update ran and the
                // document is new.
                if (PIEDS_D[@"CODE_FOURNISSEUR1"].ToString() == "")
                {
                    if (PIEDS_D[@"CODE_FOURNISSEUR2"].ToString() != "")
                    {
                        if (!UpdateStockQuantities(false, strDEVISTempTableName, PM_CONNEXION, PpoTRANSACTION, S, fournisseur1EquipeFournisseur2 && isNew))
                            return false;
                    }
                }
            }
            
            // The header insert and line procedures run only when at least one supplier row was
            // built. Otherwise only the later batches run.
            if (tabColUpdLignesD.Rows.Count > 0)
            {
                SqlCommand GoCMD = new SqlCommand(ExtraData.HeaderInsertSql, PM_CONNEXION.Connection, PpoTRANSACTION);
                try
                {
                    // One parameter per header column, named "@" plus the column name. Every
                    // parameter that ExtraData.HeaderInsertSql refers to must therefore come from
                    // a PIEDS_D column.
                    foreach (DataColumn co in PIEDS_D.Table.Columns)
                    {
                        String strColumnName = co.ColumnName.ToUpper();
                        if (strColumnName == StringPool.GetString(285126) || strColumnName == StringPool.GetString(285107))
                        {
                            // Empty text or the "NULL" text becomes a database NULL for these two
                            // columns.
                            if (PIEDS_D[co.ColumnName].ToString() == "" || PIEDS_D[co.ColumnName].ToString() == "NULL")
                            {
                                GoCMD.Parameters.AddWithValue("@" + co.ColumnName, DBNull.Value).SqlDbType = SqlDbType.Char;
                            }
                            else
                            {
                                GoCMD.Parameters.AddWithValue("@" + co.ColumnName, PIEDS_D[co.ColumnName]).SqlDbType = SqlDbType.Char;
                            }
                        }
                        else if (strColumnName == @"ALLPIED_D")
                        {
                            // ALLPIED_D carries the set-aside lines as XML. With none, a fixed
                            // empty NewDataSet document is sent instead.
                            if (tabNonAT_LigneD.Rows.Count == 0)
                            {
                                GoCMD.Parameters.AddWithValue("@ALLPIED_D", "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\" ?>\r\n<NewDataSet />").SqlDbType = SqlDbType.VarChar ;
                            }
                            else
                            {
                                GoCMD.Parameters.AddWithValue("@ALLPIED_D", Api.DataTableToXmlString(tabNonAT_LigneD)).SqlDbType = SqlDbType.VarChar; 
                            }
                        }
                        else
                        if (strColumnName == @"PIED_D" || strColumnName == StringPool.GetString(286789) || strColumnName == StringPool.GetString(69911))
                        {
                            GoCMD.Parameters.AddWithValue("@" + co.ColumnName, PIEDS_D[co.ColumnName]).SqlDbType = SqlDbType.Char;
                        }
                        else
                        if (strColumnName == StringPool.GetString(138767))
                        {
                            // The creator column is always the current user, whatever the header
                            // held. It is also written back into PIEDS_D.
                            GoCMD.Parameters.AddWithValue("@UTIL_CREAT", Globals.UserIdValue).SqlDbType = SqlDbType.Char;
                            Api.SmartReplace(PIEDS_D, StringPool.GetString(138767), Globals.UserIdValue);
                        }
                        else
                        {
                            // The SQL type of every other column is inferred by AddWithValue from
                            // the value's .NET type.
                            SqlParameter oPar = GoCMD.Parameters.AddWithValue("@" + co.ColumnName, PIEDS_D[co.ColumnName]);
                        }
                    }
                    if (!Api.SqlExec(GoCMD))
                    {
                        lastError = (String.IsNullOrEmpty(Api.GetLastError()) ? "Impossible de créer l'entête du devis" : Api.GetLastError());
                        return false;
                    }
                    // Cleared so the header parameters don't carry over into the line procedures
                    // built next.
                    GoCMD.Parameters.Clear();
                    GoCMD.CommandText = "";
                    // The price procedure runs only when the line schema has CHRONOLOT2. The text
                    // built below is appended to it, so both go in one command.
                    if (LIGNES_D.Columns.Contains("CHRONOLOT2"))
                    {
                        GoCMD.CommandText = string.Format(@"EXEC {0}log_AT_RAPPEL_PA_DEVIS '@CODE_DEVIS', 'Cop'", strDEVISTempTableName);
                    }
                    // The 'PEP' variant is used only in partner mode, when serials exist and both
                    // header suppliers are set. Otherwise 'ART' is used. The procedure prefix is
                    // the NUTS_NUMERO entry of ExtraData.DocumentInfo.
                    if (Globals.ParamsMap[@"ACTIX_PARTNER"] == @"1" && serialEngine.HasSerials)
                    {
                        if ( PIEDS_D[@"CODE_FOURNISSEUR1"].ToString() != "" && PIEDS_D[@"CODE_FOURNISSEUR2"].ToString() != "")
                        {
                            GoCMD.CommandText += string.Format(@"EXEC {0}log_AT_RAPPEL_COMPATINFO_DEVIS '@CODE_DEVIS', 'PEP' {1}", Api.StrExtract(ExtraData.DocumentInfo, StringPool.GetString(140014), "NUTS_NUMERO"), strDEVISTempTableName);
                        }
                        else
                        {
                            GoCMD.CommandText += string.Format(@"EXEC {0}log_AT_RAPPEL_COMPATINFO_DEVIS '@CODE_DEVIS', 'ART'", Api.StrExtract(ExtraData.DocumentInfo, StringPool.GetString(140014), "NUTS_NUMERO"), strDEVISTempTableName);
                        }
                    }
                    else
                    {
                        GoCMD.CommandText += string.Format(@"EXEC {0}log_AT_RAPPEL_COMPATINFO_DEVIS '@CODE_DEVIS', 'ART'", Api.StrExtract(ExtraData.DocumentInfo, StringPool.GetString(140014), "NUTS_NUMERO"), strDEVISTempTableName);
                    }
                    if (!Api.SqlExec(GoCMD))
                    {
                        lastError = (String.IsNullOrEmpty(Api.GetLastError()) ? "Impossible de créer les lignes de commande" : Api.GetLastError());
                        return false;
                    }
                }
                finally
                {
                    if (GoCMD != null)
                        GoCMD.Dispose();
                }
            }

            using (SqlCommand GoCMD = new SqlCommand("", PM_CONNEXION.Connection, PpoTRANSACTION))
            {
                // Builds a multi-statement batch: an optional language statement (FRA, ENG or ESP
                // from Globals.Langue), the statement for this temp table, and the validation
                // statement when the secondary lines were copied.
                StringBuilder Pss_Exec = new StringBuilder();
                if (Globals.ParamsMap[@"ACTIX_PARTNER"] == @"1")
                {
                    Pss_Exec.AppendLine(StringPool.GetString(247497) + _Divers.Iif_langue(Globals.Langue, "FRA", "ENG", "ESP") + @"'");
                }
                Pss_Exec.AppendLine(StringPool.GetString(295299) + strDEVISTempTableName);
                if (W_VALIDATION_RSE)
                {
                    Pss_Exec.AppendLine(StringPool.GetString(295350) + strDEVISTempTableName);
                }
                GoCMD.CommandText = Pss_Exec.ToString();
                if (!Api.SqlExec(GoCMD))
                {
                    lastError = (String.IsNullOrEmpty(Api.GetLastError()) ? StringPool.GetString(248584) : Api.GetLastError());
                    return false;
                }
                // A command prepared by the caller is bound to this connection and transaction.
                // The three parameters are added only when missing, so values the caller set are
                // kept. It is detached and disposed whether it succeeds or fails.
                if (CommandForFinalTransaction != null)
                {
                    CommandForFinalTransaction.Connection = PM_CONNEXION.Connection;
                    CommandForFinalTransaction.Transaction = PpoTRANSACTION;
                    if (!CommandForFinalTransaction.Parameters.Contains(StringPool.GetString(285092)))
                    {
                        CommandForFinalTransaction.Parameters.AddWithValue(StringPool.GetString(285092), IdDoc).SqlDbType = SqlDbType.Char;
                    }
                    if (!CommandForFinalTransaction.Parameters.Contains(StringPool.GetString(295403)))
                    {
                        CommandForFinalTransaction.Parameters.AddWithValue(StringPool.GetString(295403), Nature).SqlDbType = SqlDbType.Char;
                    }
                    if (!CommandForFinalTransaction.Parameters.Contains(StringPool.GetString(58963)))
                    {
                        CommandForFinalTransaction.Parameters.AddWithValue(StringPool.GetString(58963), Convert.ToInt64(PIEDS_D["POSTE_DEVIS"]));
                    }
                    if (!Api.SqlExec(CommandForFinalTransaction))
                    {
                        CommandForFinalTransaction.Transaction = null;
                        CommandForFinalTransaction.Connection = null;
                        CommandForFinalTransaction.Dispose();
                        lastError = (String.IsNullOrEmpty(Api.GetLastError()) ? StringPool.GetString(113494) : Api.GetLastError());
                        return false;
                    }
                    CommandForFinalTransaction.Transaction = null;
                    CommandForFinalTransaction.Connection = null;
                    CommandForFinalTransaction.Dispose();
                }

                // A new builder starts the batch for this step, which opens with a pooled
                // statement and binds the lock identifier and session parameters.
                Pss_Exec = new StringBuilder();
                Pss_Exec.AppendLine(StringPool.GetString(119413));
                GoCMD.Parameters.AddWithValue("@CODE_DEVIS", DocLockIdent).SqlDbType = SqlDbType.Char;
                SqlParameter oPar = GoCMD.Parameters.AddWithValue(StringPool.GetString(26502), Globals.SpIdValue);
                if (isNew)
                {
                    // For a new document written definitively, one statement is added per bound
                    // row, provided the form is not read-only and saving is not skipped.
                    if (PB_ECRITURE_DEFINITIVE && BoundRows != null && !IsReadOnly && !SkipSave)
                    {
                        foreach (DataRow dr in BoundRows)
                        {
                            Pss_Exec.AppendFormat(StringPool.GetString(295418), Globals.DatabaseNameValue + StringPool.GetString(26478), "d_LIGNE_DEV" + dr["CODE_DEVIS"].ToString());
                            Pss_Exec.AppendLine();
                        }
                    }
                }
                // With this option, log_at_trt_aval runs and then one statement per bound row.
                if (Globals.OptionsValue.Contains(@"PTER_FAIT_UNE_PAGE"))
                {
                    Pss_Exec.AppendLine(@"EXEC log_at_trt_aval");
                    if (BoundRows != null)
                    {
                        foreach (DataRow dr in BoundRows)
                        {
                            Pss_Exec.AppendFormat(StringPool.GetString(248868), "d_LIGNE_DEV" + dr["CODE_DEVIS"].ToString());
                        }
                    }
                }

                GoCMD.CommandText = Pss_Exec.ToString();

                // A customizer implementing ISqlCommandUpdater may change the batch text or
                // parameters before it runs.
                if (Customizer2 != null && Customizer2 is RennoRio.ICustomizers.ISqlCommandUpdater)
                {
                    RennoRio.ICustomizers.ISqlCommandUpdater m = (RennoRio.ICustomizers.ISqlCommandUpdater)Customizer2;
                    m.SqlCommandUpdate(GoCMD, Form);
                }
                if (!Api.SqlExec(GoCMD))
                {
                    lastError = (String.IsNullOrEmpty(Api.GetLastError()) ? "Impossible de mettre à jour les lots" : Api.GetLastError());
                    return false;
                }
            }
            // Each writable movable control writes in the same transaction. Because of the &&
            // short-circuit, after the first failure the remaining controls' Write is not called.
            if (Form != null)
            {
                bool isWriteSuccessful = true;
                foreach (Control sousCtrl in Form.MovableControls.Values)
                {
                    if (sousCtrl is RennoRio.MovableControls.Interfaces.IWritableMovableControl)
                    {
                        isWriteSuccessful = isWriteSuccessful && (sousCtrl as RennoRio.MovableControls.Interfaces.IWritableMovableControl).Write(
                        PM_CONNEXION.Connection, PpoTRANSACTION);
                    }
                }
                if (!isWriteSuccessful)
                {
                    return false;
                }
            }

            // After a definitive write the document is no longer new, so the next save skips
            // numbering and lock setup.
            if (PB_ECRITURE_DEFINITIVE)
            {
                isNew = false;
            }
            using (SqlCommand GoCMD = new SqlCommand("", PM_CONNEXION.Connection, PpoTRANSACTION))
            {
                // Steps are flagged DEL_TS=2 only on the first definitive write. documentLocked
                // then prevents the update from running again.
                if (PB_ECRITURE_DEFINITIVE && !documentLocked)
                {
                    isNew = false;
                    GoCMD.Parameters.Clear();
                    GoCMD.CommandText = string.Format(@"UPDATE {0}d_ETAPE SET DEL_TS=2 WHERE CODE_DEVIS=@CODE_DEVIS", Globals.DatabaseNameValue + StringPool.GetString(26478));
                    GoCMD.Parameters.AddWithValue("@CODE_DEVIS", DocLockIdent).SqlDbType = SqlDbType.Char;
                    SqlParameter oPar = GoCMD.Parameters.AddWithValue(StringPool.GetString(26502), Globals.SpIdValue);
                    if (!Api.SqlExec(PM_CONNEXION, GoCMD))
                    {
                        lastError = (String.IsNullOrEmpty(Api.GetLastError()) ? string.Format(StringPool.GetString(295501), new object[0]) : Api.GetLastError());
                        return false;
                    }
                    documentLocked = true;
                }
            }


            return true;
        }
    }
}
