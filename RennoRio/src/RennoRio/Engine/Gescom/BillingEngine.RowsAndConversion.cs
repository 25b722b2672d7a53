/*
 * Part of the billing engine that keeps document line rows consistent. Change handlers copy a
 * line's EG_PARENT into F_DOCLIGNE.DL_TYPEREGL for the matching DL_ID. Helpers move line discounts
 * and fees into another amount column and zero them. Quantity changes scale from a parent line
 * onto every line whose DL_ID starts with the parent's id. Conversion rates come from the header
 * parity, inverted when IsSimplified is set, with a line's own parity taking over for document
 * types above 2. The remaining methods test footer totals, choose depots, regenerate line ids
 * while relinking EG_PARENT, and dump the dataset to XML, mostly working on the shared header row
 * PIEDS and the line tables LIGNES and LIGNES2.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.IO;
using MercatorApi;

using System.Data.SqlClient;

namespace RennoRio.Engine.Gescom
{
    public partial class BillingEngine : IEngineGescom, Interfaces.IEngine, IDisposable, MercatorController.IBillingEngine
    {
        #region Events Handlers

        /// <summary>
        /// Reacts only for Type 0 to 2 and only to DL_FRAIS or DL_REMISELIGNEVALEUR changes on rows
        /// whose EG_PARENT is neither DBNull nor empty; any null argument or missing proposed value
        /// makes it do nothing.
        /// </summary>
        private void OnColumnChanged(object sender, DataColumnChangeEventArgs e)
        {
            if (e == null || e.Row == null || e.Column == null  ||  e.ProposedValue == null || Type > 2)
            {
                return;
            }
            if (e.Column.ColumnName.ToUpper() == "DL_FRAIS")
            {
                if (e.Row["EG_PARENT"] != System.DBNull.Value)
                {
                    if (e.Row["EG_PARENT"].ToString() != "")
                    {
                        // For DL_FRAIS the proposed value is compared with the row's DL_ID, and
                        // the database write happens only when they differ.
                        if (e.Row["DL_ID"].ToString() != e.ProposedValue.ToString())
                            UpdateRowInDatabase(e.Row);
                    }
                }
            }

            if (e.Column.ColumnName.ToUpper() == "DL_REMISELIGNEVALEUR")
            {
                if (e.Row["EG_PARENT"] != System.DBNull.Value)
                {
                    if (e.Row["EG_PARENT"].ToString() != "")
                    {
                        // For DL_REMISELIGNEVALEUR the proposed value is compared with EG_PARENT
                        // instead; equal values skip the write.
                        if (e.Row["EG_PARENT"].ToString() != e.ProposedValue.ToString())
                            UpdateRowInDatabase(e.Row);
                    }
                }
            }
        }

        /// <summary>
        /// Any row change for Type 0 to 2 triggers the database write when EG_PARENT holds a
        /// non-empty value; there is no per-column test here.
        /// </summary>
        private void OnRowChanged(object sender, DataRowChangeEventArgs e)
        {
            if (Type <= 2)
            {
                if (e.Row["EG_PARENT"] != System.DBNull.Value)
                {
                    if (e.Row["EG_PARENT"].ToString() != "")
                    {
                        UpdateRowInDatabase(e.Row);
                    }
                }
            }
        }

        /// <summary>
        /// Writes the row's EG_PARENT into DL_TYPEREGL of the F_DOCLIGNE record with the same
        /// DL_ID, through Api.SqlExec on the Globals.RepDataValue connection.
        /// </summary>
        private void UpdateRowInDatabase(DataRow dr)
        {
            SqlCommand cmd = new SqlCommand("UPDATE F_DOCLIGNE SET DL_TYPEREGL = @DL_TYPEREGL WHERE DL_ID = @DL_ID");
            try
            {
                // Both values go in as Char parameters rather than being concatenated into the SQL
                // text.
                cmd.Parameters.AddWithValue("@DL_ID", dr["DL_ID"]).SqlDbType = System.Data.SqlDbType.Char;
                cmd.Parameters.AddWithValue("@DL_TYPEREGL", dr["EG_PARENT"]).SqlDbType = System.Data.SqlDbType.Char;
                bool ok;
                ok = Api.SqlExec(Globals.RepDataValue, cmd);
            }
            finally
            {
                // The finally block disposes the command even when adding parameters or executing
                // throws.
                if (cmd != null)
                {
                    cmd.Dispose();
                }
            }
        }

        /// <summary>
        /// Mémorise le message d'erreur, vide les données de travail et affiche le message hors web
        /// </summary>
        /// <param name="smsg">Message d'erreur</param>
        private void SetStopMessage(string smsg)
        {
            lastError = smsg;
            // Clearing WorkingData means callers must not use the working data after a stop; the
            // message stays available in lastError.
            WorkingData = null;
            // In web mode no dialog is shown, so lastError is the only trace of the message.
            if (!Api.IsWeb)
            {
                Dialogs.Stop(smsg);
            }

        }

        #endregion Events Handlers

        #region DivDoc Methods

        /// <summary>
        /// Imputation des remises de lignes dans le prix unitaire
        /// </summary>
        private void CopyAmountsAndZero()
        {
            // Runs only when LIGNES has both the unit price and line-discount columns; LIGNES2,
            // when present, is expected to have DL_REMISELIGNEVALEUR too.
            if (LIGNES.Columns.Contains("DL_PRIXUNITAIRE"))
            {
                if (LIGNES.Columns.Contains("DL_REMISELIGNEVALEUR"))
                {
                    // Each row with a non-zero line discount gets that discount copied into the
                    // column named by the string table, then the discount is set to 0. Running it
                    // again finds no rows to change.
                    foreach (DataRow p in LIGNES.Select("DL_REMISELIGNEVALEUR <> '0.000000'"))
                    {
                        p[Resources2.StringTable.GetString(539)] = p["DL_REMISELIGNEVALEUR"];
                        p["DL_REMISELIGNEVALEUR"] = 0;
                    }
                    if (LIGNES2 != null)
                    {
                        foreach (DataRow p in LIGNES2.Select("DL_REMISELIGNEVALEUR <> '0.000000'"))
                        {
                            p[Resources2.StringTable.GetString(539)] = p["DL_REMISELIGNEVALEUR"];
                            p["DL_REMISELIGNEVALEUR"] = 0;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Imputation des frais
        /// </summary>
        private void ResetPendingVat()
        {
            // First pass: for proforma documents of Type 2 or 3, every non-zero DL_FRAIS in LIGNES
            // is moved into the string-table column and reset to 0.
            if (TypeVAP == Billing.TypeVAPEnum.Proforma)
            {
                if (Type == 2 || Type == 3)  // DEVIS ou COMMANDE CLIENT
                {
                    if (LIGNES.Columns.Contains("DL_FRAIS"))
                    {
                        foreach (DataRow p in LIGNES.Select("DL_FRAIS <> '0.000000'"))
                        {
                            p[Resources2.StringTable.GetString(539)] = p["DL_FRAIS"];
                            p["DL_FRAIS"] = 0;
                        }
                    }
                }
            }

            // Second pass treats LIGNES2 the same way, but the type test uses DO_TYPE from the
            // first PIEDS2 row instead of Type, so the two tables can differ in type.
            if (TypeVAP == Billing.TypeVAPEnum.Proforma)
            {
                if (PIEDS2 != null)
                {
                    if (PIEDS2.Count > 0)
                    {
                        if (LIGNES2 != null)
                        {
                            if (LIGNES2.Columns.Contains("DL_FRAIS"))
                            {
                                int DO_TYPE_PIEDS2;
                                // Convert.ToInt32 throws if that DO_TYPE is DBNull.
                                DO_TYPE_PIEDS2 = Convert.ToInt32(PIEDS2[0]["DO_TYPE"]);
                                if (DO_TYPE_PIEDS2 == 2 || DO_TYPE_PIEDS2 == 3)  // DEVIS ou COMMANDE CLIENT
                                {
                                    foreach (DataRow p in LIGNES2.Select("DL_FRAIS <> '0.000000'"))
                                    {
                                        p[Resources2.StringTable.GetString(539)] = p["DL_FRAIS"];
                                        p["DL_FRAIS"] = 0;
                                    }
                                }
                            }
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Renvoit une description du document pour les messages d'erreur.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Builds a multi-line description: VA type and quantity column first, then one fixed
            // label per set flag, then the optional string and numeric settings. Anything empty or
            // zero is left out.
            StringBuilder text = new StringBuilder();
            text.Append("Type VA : " + typeVa.ToString() + "\n");
            text.Append("Champ de quantité livrée : " + quantityColumn + "\n");

            if (isReadOnly)
            {
                text.Append(" Check_PrixConstant");
            }
            if (isNew)
            {
                text.Append(" Check_PrixMagique");
            }
            if (IsSimplified)
            {
                text.Append(" DealIsExact");
            }
            if (bouclage)
            {
                text.Append(" Check_PrixMoinsCher");
            }
            if (createdForExistingBilling)
            {
                text.Append(" CentraleCheckMoinsCher");
            }

            if (!string.IsNullOrEmpty(journalForBouclage))
            {
                text.Append("StockFilter = \"" + journalForBouclage + "\"  /!\\ However KEYFACT \n");
            }
            if (!string.IsNullOrEmpty(currencyLabel))
            {
                text.Append("stockSort = \"" + currencyLabel + "\" \n");
            }
            if (typeForBouclage != 0)
            {
                text.Append("_RecalculRemises = " + typeForBouclage.ToString() + "\n");
            }

            return text.ToString();
        }

        /// <summary>
        /// Génère un fichier contenant le dataset du document
        /// </summary>
        /// <param name="fileName"></param>
        public void DataSetToXmlFile(string fileName)
        {
            DataSet dsCopy;

            // Extra tables are added only when LineRows has rows; otherwise the live dataSet
            // itself is written, not a copy.
            if (LineRows != null)
            {
                if (LineRows.Count > 0)
                {
                    dsCopy = dataSet.Copy();

                    // RemarkLC takes the schema of the table that owns the first LineRows row, and
                    // every LineRows row is imported into it. This assumes all rows share that
                    // schema.
                    var dtRemarkLC = LineRows[0].Table.Clone();
                    dtRemarkLC.TableName = "RemarkLC";

                    foreach (DataRow row in LineRows)
                        dtRemarkLC.ImportRow(row);

                    dsCopy.Tables.Add(dtRemarkLC);

                    // The copy of LIGNES2 is added as ModeDelivery, so the output holds the
                    // document tables plus these two extras.
                    var dtModeDelivery = LIGNES2.Copy();
                    dtModeDelivery.TableName = "ModeDelivery";

                    dsCopy.Tables.Add(dtModeDelivery);
                }
                else dsCopy = dataSet;
            }
            else dsCopy = dataSet;

            StreamWriter sw = new StreamWriter(fileName, false, System.Text.Encoding.Default);
            // The schema is written along with the data, so the file can be read back with the
            // same columns and types; the existing file is overwritten.
            dsCopy.WriteXml(sw, XmlWriteMode.WriteSchema);
            sw.Close();
            sw.Dispose();
        }

        internal void AddUniqueConstraint()
        {
            // The constraint goes on LIGNES only when a table named F_DOCLIGNE plus the TypeVA
            // suffix exists. Adding it throws if LIGNES already holds duplicate DL_ID values or a
            // constraint with the same name.
            if (dataSet.Tables.Contains("F_DOCLIGNE" + TypeVA.ToString()))
            {
                var uniqueLink = new UniqueConstraint(
                    "DOC_DL_ID",
                    LIGNES.Columns["DL_ID"]);

                LIGNES.Constraints.Add(uniqueLink);
            }
        }

        /// <summary>
        /// Taux de conversion du document
        /// </summary>
        internal double ConversionInput
        {
            // Returns the effective rate from Conversion, so a value written by the setter reads
            // back unchanged. Example with IsSimplified: setting 1.25 stores 0.8, and the getter
            // returns 1 / 0.8 = 1.25.
            get
            {
                return Conversion;
            }
            set
            {
                if (!IsSimplified) // DP
                {
                    PIEDS[MercatorApi.DataBase.F_DOCENTETE.DO_Parity] = value;
                }
                else // DP TTC
                {
                    // A value that rounds to zero at 10 decimals cannot be inverted, so the stored
                    // parity becomes 1.
                    if (Math.Round(value, 10) != 0)
                    {
                        PIEDS[MercatorApi.DataBase.F_DOCENTETE.DO_Parity] = 1 / value;
                    }
                    else PIEDS[MercatorApi.DataBase.F_DOCENTETE.DO_Parity] = 1;
                }
            }
        }

        /// <summary>
        /// TX_SITE  ou 1/TX_SITE
        /// </summary>
        public double Conversion
        {
            get
            {
                // A missing header row, or a parity that rounds to zero at 10 decimals, gives a
                // neutral rate of 1. Otherwise the parity is returned as stored, or inverted when
                // IsSimplified is set (parity 0.8 gives 1.25).
                if ((PIEDS == null) || Math.Round(Convert.ToDouble(PIEDS[MercatorApi.DataBase.F_DOCENTETE.DO_Parity]), 10) == 0)
                    return 1;

                if (!IsSimplified) // DP
                {
                    return Convert.ToDouble(PIEDS[MercatorApi.DataBase.F_DOCENTETE.DO_Parity]);
                }
                else // DP TTC
                {
                    return 1 / Convert.ToDouble(PIEDS[MercatorApi.DataBase.F_DOCENTETE.DO_Parity]);
                }

            }
        }

        public double GetConversion(DataRow drLignesC)
        {
            int DO_Type = Convert.ToInt32(PIEDS[DataBase.F_DOCENTETE.DO_Type]);

            // The line's parity is used only for document types above 2, when the line field list
            // contains DL_Parity and a line row is given; every other case falls back to the
            // header-based Conversion.
            if (LIGNES != null && drLignesC != null && DO_Type > 2 && billing.FieldListLignes.ContainsKey(DataBase.F_DOCLIGNE.DL_Parity))
            {
                // The value is read from the line through the header's parity column name and
                // inverted for IsSimplified in the same way as Conversion. Zero or negative values
                // fall back to the header rate.
                double DL_Parity = Convert.ToDouble(drLignesC[DataBase.F_DOCENTETE.DO_Parity]);
                if (Math.Round(DL_Parity, 10) > 0 && !IsSimplified)
                {
                    return DL_Parity;
                }
                else if (Math.Round(DL_Parity, 10) > 0 && IsSimplified)
                {
                    return 1 / DL_Parity;
                }
                else
                {
                    return Conversion;
                }
            }
            else
            {
                return Conversion;
            }
        }

        public double GetConversion(int rowIndex)
        {
            int DO_Type = Convert.ToInt32(PIEDS[DataBase.F_DOCENTETE.DO_Type]);

            // Same rule as the DataRow overload, but the line is looked up by index in LIGNES,
            // checked against 0 to Rows.Count - 1, and the field list comes from
            // Globals.EngineCpta instead of billing.
            if (LIGNES != null && DO_Type > 2 && Globals.EngineCpta.FieldListLignes.ContainsKey(DataBase.F_DOCLIGNE.DL_Parity) && rowIndex >= 0 && rowIndex < LIGNES.Rows.Count)
            {
                double DL_Parity = Convert.ToDouble(LIGNES.Rows[rowIndex][DataBase.F_DOCENTETE.DO_Parity]);
                if (Math.Round(DL_Parity, 10) > 0 && !IsSimplified)
                {
                    return DL_Parity;
                }
                else if (Math.Round(DL_Parity, 10) > 0 && IsSimplified)
                {
                    return 1 / DL_Parity;
                }
                else
                {
                    return Conversion;
                }
            }
            else
            {
                return Conversion;
            }
        }

        /// <summary>
        /// depot principal
        /// </summary>
        /// <returns></returns>
        internal string GetParameterValue()
        {
            // Returns a column name, not a depot value. Without an alias value the default is
            // "DO_Depot". Sales use the MainDepot parameter and other VA types use MainDepotStock,
            // each falling back to "DO_Depot" when absent.
            if (string.IsNullOrEmpty(Globals.AccountingAliasValue))
            {
                return "DO_Depot";
            }
            IDictionary<string, string> parameters = _Divers.ParamsToDico(Globals.AccountingAliasValue);
            if (typeVa == Billing.TypeVAEnum.Sale)
            {
                return parameters.ContainsKey("MainDepot") ? parameters["MainDepot"] : "DO_Depot";
            }
            else
            {
                return parameters.ContainsKey("MainDepotStock") ? parameters["MainDepotStock"] : "DO_Depot";
            }
        }

        /// <summary>
        /// Indique si l'un des montants du pied de document est non nul
        /// </summary>
        /// <returns></returns>
        internal bool HasNonRoundedAmounts()
        {
            return HasNonRoundedAmounts(PIEDS);
        }

        /// <summary>
        /// Indique si l'un des montants du pied de document est non nul
        /// </summary>
        /// <param name="dr"></param>
        /// <returns></returns>
        private bool HasNonRoundedAmounts(DataRow dr)
        {
            // Each listed footer field is rounded to NDec decimals before the zero test. With NDec
            // = 2, a value of 0.004 counts as zero and 0.006 does not.
            int nDec = NDec;
            bool allZero = true;
            string[] fields = new string[]
            {
                Resources2.StringTable.GetString(151250),
                Resources2.StringTable.GetString(151271),
                Resources2.StringTable.GetString(151292),
                Resources2.StringTable.GetString(151313),
                Resources2.StringTable.GetString(151334),
                Resources2.StringTable.GetString(151355),
                Resources2.StringTable.GetString(151376),
                Resources2.StringTable.GetString(151397),
                Resources2.StringTable.GetString(151418),
                Resources2.StringTable.GetString(135789)
            };
            // For Type 3 one more field is tested, but only when the footer field list contains
            // it.
            if (Type == 3)
            {
                if (billing.FieldListPieds.ContainsKey(Resources2.StringTable.GetString(135839)))
                {
                    fields = Api.StringArrayAdd(fields, Resources2.StringTable.GetString(135839));
                }
            }
            foreach (string field in fields)
            {
                allZero &= Math.Round(Convert.ToDouble(dr[field]), nDec) == 0;
            }
            return !allZero;
        }

        /// <summary>
        /// Change Qté des lignes des expressions dérivées en fonction de la qté de la ligne initiale et recalcule les montants
        /// </summary>
        /// <param name="dr_ligne_parent"></param>
        /// <param name="change_prix"></param>
        /// <param name="q_new"></param>
        /// <param name="q_previous"></param>
        public void ChangeQLiens(DataRow dr_ligne_parent, bool change_prix, double q_new, double q_previous)
        {
            // The parent is first set back to the old quantity so that multiplying by the ratio
            // gives the new one. Example: new 6, previous 4 gives ratio 1.5 and 4 × 1.5 = 6. With
            // a previous quantity of 0 no ratio exists, so only the parent takes the new quantity.
            if (q_previous == 0)
            {
                // Derived lines are not touched in this case; only the parent's quantity and, if
                // asked, its pricing change.
                dr_ligne_parent[quantityColumn] = q_new;
                if (change_prix)
                {
                    ApplyPricingInfos(dr_ligne_parent);
                }
                return;
            }
            dr_ligne_parent[quantityColumn] = q_previous;
            // With updateParent set, UpdateQuantities scales the restored parent as well. Example:
            // previous 4, new 6, ratio 1.5; the parent goes back to 4 and then to 6, and a child
            // of 8 becomes 12.
            UpdateQuantities(dr_ligne_parent, change_prix, q_new/q_previous, true);
        }

        /// <summary>
        /// Change Qté des lignes des expressions dérivées en fonction de la qté de la ligne initiale et recalcule les montants
        /// </summary>
        /// <param name="dr_ligne_parent"></param>
        /// <param name="change_prix"></param>
        /// <param name="ratio"></param>
        /// <param name="updateParent"></param>
        internal void UpdateQuantities(DataRow dr_ligne_parent, bool change_prix, double ratio, bool updateParent)
        {
            if (dr_ligne_parent == null)
            {
                return;
            }
            int nDecQ = Globals.N_DEC_Q;

            if (updateParent)
            {
                // Quantities are rounded to Globals.N_DEC_Q decimals after scaling, so repeated
                // ratios can drift by rounding.
                dr_ligne_parent[quantityColumn] = Math.Round(Convert.ToDouble(dr_ligne_parent[quantityColumn]) * ratio, nDecQ);
                if (change_prix)
                {
                    ApplyPricingInfos(dr_ligne_parent);
                }
            }

            // Child lines are found by DL_ID prefix: the range from the parent id up to the id
            // followed by 'z' catches ids that start with it. The parent's own id is excluded
            // from the range.
            foreach (DataRow dr_ligne in dr_ligne_parent.Table.Select(String.Format("DL_ID > '{0}' AND DL_ID < '{0}z'", Api.UnquoteSql(dr_ligne_parent["DL_ID"].ToString()))))
            {
                dr_ligne[quantityColumn] = Math.Round(Convert.ToDouble(dr_ligne[quantityColumn]) * ratio, nDecQ);

                // When DL_MONTANTHT is non-zero at N_DEC_Q decimals and EG_PRIX_CONSTANT is false,
                // the scaled quantity is replaced by RoundToMultiple of the quantity and
                // DL_MONTANTHT.
                if (Math.Round(Convert.ToDouble(dr_ligne["DL_MONTANTHT"]), nDecQ) != 0)
                {
                    if (!Convert.ToBoolean(dr_ligne["EG_PRIX_CONSTANT"]))
                    {
                        dr_ligne[quantityColumn] = RoundToMultiple(Convert.ToDouble(dr_ligne[quantityColumn]), Convert.ToDouble(dr_ligne["DL_MONTANTHT"]));
                    }
                }

                if (change_prix)
                {
                    ApplyPricingInfos(dr_ligne);
                }

                // Lines flagged EG_GRAND_LIVRE recurse with updateParent false, so the line just
                // scaled here is not multiplied a second time.
                if (Convert.ToBoolean(dr_ligne["EG_GRAND_LIVRE"]))
                {
                    UpdateQuantities(dr_ligne, change_prix, ratio, false);
                }
            }
        }

        /// <summary>
        /// Indique si un total HT par taux de TVA est non nul
        /// </summary>
        /// <returns></returns>
        internal bool HasAnyNonZeroValue()
        {
            bool result = false;
            // Checks the footer columns DO_TotalHT1 to DO_TotalHT9, rounded to 5 decimals, first
            // in the header row and then in every PIEDS2 row. It returns true at the first
            // non-zero total and false when all are zero.
            for (int i = 1; i <= 9; i++)
            {
                string indice = i.ToString();
                result |= (Math.Round(Convert.ToDouble(PIEDS[DataBase.F_DOCENTETE.DO_TotalHT + indice]), 5) != 0);
                if (result)
                {
                    return true; // la plupart des factures sont en TVA 1 seulement
                }
                if (this.PIEDS2 != null)
                {
                    foreach (DataRow drPIEDS2 in this.PIEDS2)
                    {
                        result |= (Math.Round(Convert.ToDouble(drPIEDS2[DataBase.F_DOCENTETE.DO_TotalHT + indice]), 5) != 0);
                    }
                }
                if (result)
                {
                    return true; // la plupart des factures sont en TVA 1 seulement
                }
            }
            return result;

        }

        /// <summary>
        /// Depot principal de la ligne
        /// </summary>
        /// <param name="dr_ligne"></param>
        /// <returns></returns>
        public string MainDepot(DataRow dr_ligne)
        {
            // The line's own depot wins only when the line field list contains DL_Depot and the
            // line value is non-empty; otherwise the header depot is returned.
            if (billing.FieldListLignes.ContainsKey(DataBase.F_DOCLIGNE.DL_Depot) && dr_ligne[DataBase.F_DOCENTETE.DO_Depot].ToString() != "")
            {
                return dr_ligne[DataBase.F_DOCENTETE.DO_Depot].ToString();
            }

            return PIEDS[DataBase.F_DOCENTETE.DO_Depot].ToString();
        }

        /// <summary>
        /// Remplace l'identificateur d'un document
        /// </summary>
        /// <param name="dtLignes"></param>
        public void replace_dl_id(DataTable dtLignes)
        {
            string ident;
            string id2;
            // Each line gets a fresh id from Api.Ident(). Lines whose DL_ID is in the range from
            // the old id up to the old id plus 'z' then get that new id as EG_PARENT.
            foreach (DataRow dr_ligne in dtLignes.Rows)
            {
                ident = dr_ligne["DL_ID"].ToString();
                id2 = Api.Ident();
                dr_ligne["DL_ID"] = id2;
                // The row's DL_ID is replaced before this Select, so the row itself matches only
                // if its new id happens to sort inside the old range. Unlike UpdateQuantities, the
                // lower bound here is inclusive.
                foreach (DataRow dr_ligne_d in dr_ligne.Table.Select(String.Format("DL_ID >= N'{0}' AND DL_ID < N'{0}z'", Api.UnquoteSql(ident))))
                {
                    dr_ligne_d["EG_PARENT"] = id2;
                }
            }
        }

        /// <summary>
        /// Remplace l'identificateur d'un document
        /// </summary>
        /// <param name="drLigne"></param>
        /// <param name="drLigneDoc"></param>
        public void replace_dl_id(DataRow drLigne, DataRow[] drLigneDoc)
        {
            string ident;
            string id2;
            // Unlike the table overload, this one relinks by exact EG_PARENT equality with the old
            // id, and only within the given array rather than by DL_ID prefix in the whole table.
            ident = drLigne["DL_ID"].ToString();
            id2 = Api.Ident();
            drLigne["DL_ID"] = id2;
            foreach (DataRow dr_ligne_d in drLigneDoc)
            {
                if (dr_ligne_d["EG_PARENT"].ToString()==ident  )
                {
                    dr_ligne_d["EG_PARENT"] = id2;
                }
            }
        }

        #endregion DivDoc Methods
    }
}
