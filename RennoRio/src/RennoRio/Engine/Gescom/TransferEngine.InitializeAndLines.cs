/*
 * Sets up the transfer-list engine once its document data is available, and provides the line
 * operations used on that list. InitializeEngine registers the engine in the dataset, prepares the
 * tables, and loads up to three customization assemblies from SEQUENC byte columns. It calls one
 * static method from each as a trial and stops with a message on any failure. It then builds the
 * sub-engines, recomputes amounts, wires change handlers, swaps customizer objects and raises the
 * initialized event, which can close the engine again. MainDepot picks a depot code, AppendLine
 * routes to InsertLine, and ClearItem resets a row, both guarded by the same initialization and
 * closed checks.
 */
using MercatorApi;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Reflection;
using RennoRio.ICustomizers;
namespace RennoRio.Engine.Gescom
{
    /// <summary>
    /// Cette classe définit le moteur de l'entité ligne de liste Transfert.
    /// Elle est appelée à chaque fois qu'une liste Transfert s'ouvre.
    /// </summary>
    public partial class TransferEngine :IEngineGescom, Interfaces.IEngine, IDisposable
    {
        /// <summary>
        /// isTransformEngineInAlone skips the column removal, the blank MAGASINS row, AcceptChanges
        /// and the initialized event, and makes the discount block load REF_ARTICLES;
        /// isCommandeEngineInAlone only decides whether IsRefreshPending is set.
        /// </summary>
        internal void InitializeEngine(bool isCommandeEngineInAlone, bool isTransformEngineInAlone)
        {
            engineType = Type;

            // Convert.ToBoolean throws on DBNull rather than returning false, so this column must
            // hold a value.
            bouclage = Convert.ToBoolean(SEQUENC["LSTT_TAUXPRIXDERIVATIFDEVISE"]);

            // The "ENGINE" entry is added or overwritten, so the dataset always points at the
            // engine initialized last.
            if (!DocumentData.ExtendedProperties.ContainsKey("ENGINE"))
            {
                DocumentData.ExtendedProperties.Add("ENGINE", this);
            }
            else
            {
                DocumentData.ExtendedProperties["ENGINE"] = this;
            }

            #region avant le chargement des données
            if (!isTransformEngineInAlone)
            {
                // DOCU_IDENT is taken out of every table of the document and of the auxiliary
                // table before any further loading.
                foreach (System.Data.DataTable dt in DocumentData.Tables)
                    if (dt.Columns.Contains("DOCU_IDENT"))
                        dt.Columns.Remove(dt.Columns["DOCU_IDENT"]);

                if (AuxiliaryTable != null)
                    if (AuxiliaryTable.Columns.Contains("DOCU_IDENT"))
                        AuxiliaryTable.Columns.Remove(AuxiliaryTable.Columns["DOCU_IDENT"]);

                // A new row is appended to MAGASINS and then reset through
                // Api.DataRowResetContent.
                MAGASINS.Rows.Add(MAGASINS.NewRow());
                Api.DataRowResetContent(MAGASINS.Rows[MAGASINS.Rows.Count - 1]);

            }
            #endregion

            #region customization - avant le chargement des données
            // A DBNull cell's ToString() yields an empty string, so this first test already treats
            // a missing code as empty; the class name in LSTT_PREENGINE must also be present.
            if (SEQUENC["LSTT_PREENGINECODE"].ToString() != "")
            {
                if (SEQUENC["LSTT_PREENGINE"] != DBNull.Value)
                {
                    if (SEQUENC["LSTT_PREENGINE"].ToString() != "")
                    {
                        if (SEQUENC["LSTT_PREENGINECODE"] != DBNull.Value)
                        {
                            string moduleName = _Divers.Iif_langue(Globals.Langue, "Module Moteur avant chargement de la liste de transferts :", "Module Engine before loading the transfers list:",
                                "Moteur advthre qrhjnr jfnçrtedus asiidsut:") + "\r\n";
                            byte[] dll = (byte[])SEQUENC["LSTT_PREENGINECODE"];

                            string classe = SEQUENC["LSTT_PREENGINE"].ToString();
                            // An empty assembly image ends initialization here with resultSet
                            // cleared; nothing after this point runs.
                            if (dll.Length == 0)
                            {
                                resultSet = null;
                                StopWithMessage(moduleName + Globals.ERROR_FILENOTFOUND);
                                return;
                            }
                            try
                            {

                                // GetType is called with throwOnError true and ignoreCase false,
                                // so a class name that differs from the one in the assembly, even
                                // in case, raises and lands in the catch. The method is invoked
                                // statically (null target) with this engine and a fresh reset
                                // LIGNES_D row that is never added to the table. Its result must
                                // convert to a double or the call counts as failed.
                                Assembly assembly = System.Reflection.Assembly.Load(dll);
                                Type objectType = assembly.GetType("RennoRio.Customizers." + classe, true, false);
                                CustomAmountMethod = objectType.GetMethod("CreateCustomObject");
                                DataRow newDr = LIGNES_D.NewRow();
                                Api.DataRowResetContent(newDr);
                                object gammeQObj = CustomAmountMethod.Invoke(null, new object[] { this, newDr });
                                double gammeQdouble = Convert.ToDouble(gammeQObj);
                            }
                            catch (Exception ex)
                            {
                                resultSet = null;
                                // Invoke wraps exceptions thrown by the called code in a
                                // TargetInvocationException, so the inner message appended on a
                                // new line carries the custom code's own error.
                                StopWithMessage(moduleName + ex.Message + (ex.InnerException != null ? "\r\n" + ex.InnerException.Message : ""));
                                return;
                            }
                        }
                    }
                }
            }

            // Same trial load as above, written as a single condition: && short-circuits, so the
            // DBNull checks come after the ToString tests and only matter for a non-empty string.
            // The method found is kept in AltLineScriptMethod.
            if (SEQUENC["LSTT_PREENGINEGAMMECODE"].ToString() != "" && SEQUENC["LSTT_PREENGINEGAMME"] != DBNull.Value
                && SEQUENC["LSTT_PREENGINEGAMME"].ToString() != "" && SEQUENC["LSTT_PREENGINEGAMMECODE"] != DBNull.Value)
            {
                string moduleName = _Divers.Iif_langue(Globals.Langue, "Module Moteur Gamme avant chargement de la liste de transferts :", "Module Gamme Engine before loading the transfers list:", "Moteur Gsaqfum advthre  qrhjnr jfnçrtedus asiidsut") + "\r\n";
                byte[] dll = (byte[])SEQUENC["LSTT_PREENGINEGAMMECODE"];

                string classe = SEQUENC["LSTT_PREENGINEGAMME"].ToString();
                if (dll.Length == 0)
                {
                    resultSet = null;
                    StopWithMessage(moduleName + Globals.ERROR_FILENOTFOUND);
                    return;
                }
                try
                {
                    Assembly assembly = System.Reflection.Assembly.Load(dll);
                    Type objectType = assembly.GetType("RennoRio.Customizers." + classe, true, false);
                    AltLineScriptMethod = objectType.GetMethod("GetPrixFromEngine");
                    DataRow newDr = LIGNES_D.NewRow();
                    Api.DataRowResetContent(newDr);
                    object prixObj = AltLineScriptMethod.Invoke(null, new object[] { this, newDr });
                    double prixDouble = Convert.ToDouble(prixObj);
                }
                catch (Exception ex)
                {
                    resultSet = null;
                    StopWithMessage(moduleName + ex.Message + (ex.InnerException != null ? "\r\n" + ex.InnerException.Message : ""));
                    return;
                }
            }

            // Unlike the two blocks above, this one first checks that the LSTT_PREENGINEREMISE
            // column exists before reading it.
            if (SEQUENC["LSTT_PREENGINEREMISECODE"].ToString() != "" && SEQUENC.Table.Columns.Contains("LSTT_PREENGINEREMISE") && SEQUENC["LSTT_PREENGINEREMISE"] != DBNull.Value &&
                SEQUENC["LSTT_PREENGINEREMISE"].ToString() != "" && SEQUENC["LSTT_PREENGINEREMISECODE"] != DBNull.Value)
            {
                string moduleName = _Divers.Iif_langue(Globals.Langue, "Module Moteur Remise avant chargement de la liste de transferts :", "Module Discount Engine before loading the transfers list:", "Moteur Remise advthre  qrhjnr jfnçrtedus asiidsut:") + "\r\n";
                byte[] dll = (byte[])SEQUENC["LSTT_PREENGINEREMISECODE"];

                string classe = SEQUENC["LSTT_PREENGINEREMISE"].ToString();
                if (dll.Length == 0)
                {
                    resultSet = null;
                    StopWithMessage(moduleName + Globals.ERROR_FILENOTFOUND);
                    return;
                }

                // In transform-alone mode the reference table is fetched and added under the name
                // REF_ARTICLES. A copy is added because a DataTable can belong to only one
                // DataSet.
                if (isTransformEngineInAlone)
                {
                    System.Data.DataSet referencesDs = Api.Zselect(Globals.RepDataValue, "zsp_labellistmodels_get_referencesdataset");
                    if (referencesDs != null)
                    {
                        referencesDs.Tables[0].TableName = "REF_ARTICLES";
                        resultSet.Tables.Add(referencesDs.Tables[0].Copy());
                    }
                }
                try
                {
                    Assembly assembly = System.Reflection.Assembly.Load(dll);
                    Type objectType = assembly.GetType("RennoRio.Customizers." + classe, true, false);
                    TableScriptMethod = objectType.GetMethod("GetRemiseDefaultFromEngine");
                    // The trial row comes from REF_ARTICLES rather than LIGNES_D; if that table
                    // was not added, the indexer returns null and the resulting exception is
                    // reported by the catch below.
                    DataRow newDr = resultSet.Tables["REF_ARTICLES"].NewRow();
                    Api.DataRowResetContent(newDr);
                    double remiseObj = Convert.ToDouble(TableScriptMethod.Invoke(null, new object[] { this, newDr }));
                }
                catch (Exception ex)
                {
                    resultSet = null;
                    StopWithMessage(moduleName + ex.Message + (ex.InnerException != null ? "\r\n" + ex.InnerException.Message : ""));
                    return;
                }
            }
            // REF_ARTICLES is removed whether or not the discount block ran, so it never stays in
            // resultSet after initialization.
            if (resultSet.Tables.Contains("REF_ARTICLES"))
            {
                resultSet.Tables.Remove("REF_ARTICLES");
            }

            #endregion
            // The lot sub-engine exists only when the WITHLOTSERIALS option is present, while the
            // serial and range sub-engines are always created.
            if (Globals.OptionsValue.Contains("WITHLOTSERIALS"))
            {
                LotEngine = new LotSubEngine(LotSubEngine.LotTypeEnumVADI.Transfer, this);
            }
            serialEngine = new SerialSubEngine(SerialSubEngine.SerialTypeEnum.Delivery, this);

            GammesEngine = new GammesSubEngine(this);

            // le tableau doit être mis à jour à chaque chargement
            bool somethingModified = UpdateAmounts();

            if (LIGNES_D != null)
            {
                Api.SetDateTimeTo01010001(LIGNES_D);
            }

            if (LIGNES_D != null)
            {
                // Handlers are attached only when the modiqty parameter is "quiet". Removing them
                // first keeps a repeated InitializeEngine from subscribing the same handler twice,
                // which would run it twice per change.
                if (Globals.ParamsMap["modiqty"] == "quiet")
                {
                    LIGNES_D.ColumnChanging -= new DataColumnChangeEventHandler(HandleColumnChanging);
                    LIGNES_D.RowDeleting -= new DataRowChangeEventHandler(HandleRowChanged);
                    LIGNES_D.ColumnChanging += new DataColumnChangeEventHandler(HandleColumnChanging);
                    LIGNES_D.RowDeleting += new DataRowChangeEventHandler(HandleRowChanged);
                }
            }
            // AcceptChanges makes the current values the baseline, so edits made during
            // initialization, such as the MAGASINS row or updated amounts, are not reported as
            // pending changes.
            if (!isTransformEngineInAlone)
            {
                DocumentData.AcceptChanges();
                IsDirty = false;
            }
            if (!isCommandeEngineInAlone)
            {
                IsRefreshPending = true;
            }
            #region customization
            // The previous customizer, if any, is told the engine and its form are closing before
            // it is dropped and a new one is looked up.
            if (Customizer2 != null && Customizer2 is ICustomizers.ITransferEngineClosed)
            {
                ICustomizers.ITransferEngineClosed eng = (ICustomizers.ITransferEngineClosed)Customizer2;
                eng.TransferEngineClosed(this);
            }

            if (Customizer2 != null && Form != null && Customizer2 is ICustomizers.IFormClosedCustomizer)
            {
                ICustomizers.IFormClosedCustomizer edi = (ICustomizers.IFormClosedCustomizer)Customizer2;
                edi.FormClosedCustomize(Form);
            }

            Customizer2 = null;
            // recherche de customizer
            string customizer = SEQUENC["LSTT_ENGINEFORMSCUSTCLASSNAME"].ToString();
            if (customizer != "")
            {
                // A trailing ".CAO" extension is stripped so that only the class name is looked up
                // in RennoRio.Customizers.
                if (customizer.ToUpper().EndsWith(".CAO"))
                {
                    // For example "MyCust.cao" (10 characters) becomes "MyCust"; the upper-casing
                    // makes the extension test case-insensitive.
                    customizer = customizer.Substring(0, customizer.Length - 4);
                }
                // The new customizer is notified of engine creation only if it implements
                // ITransferEngineCreated.
                Customizer2 = _Divers.InstanciateObjectWithReflection(customizer, "RennoRio.Customizers", "Classe de personnalisation non trouvée : RennoRio.Customizers." + customizer);
                if (Customizer2 != null && Customizer2 is ICustomizers.ITransferEngineCreated)
                {
                    ICustomizers.ITransferEngineCreated eng = (ICustomizers.ITransferEngineCreated)Customizer2;
                    eng.TransferEngineCreated(this);
                }
            }
            #endregion
            // A handler that sets Cancel closes the engine and clears resultSet, so the caller
            // sees no result.
            if (!isTransformEngineInAlone && initializedHandler != null)
            {
                InitializedEventArgs initializedArgs = new InitializedEventArgs();
                initializedHandler(this, initializedArgs);
                if (initializedArgs.Cancel)
                {
                    Close();
                    resultSet = null;
                }
            }
        }

        /// <summary>
        /// Uses the line's LIGL_QPIECE as the quantity that decides the depot.
        /// </summary>
        public string MainDepot(System.Data.DataRow dr_ligne)
        {
            return MainDepot(dr_ligne, Convert.ToDouble(dr_ligne["LIGL_QPIECE"]));
        }
        /// <summary>
        /// The footer depot fields drive the choice, and "*" means the depot is taken from the line
        /// itself. With dep1 "A", dep2 "B" and quantity -3 the result is "B"; with quantity 5 it is
        /// "A". With dep1 "" and dep2 "*" it is the line's DOCE_CDEPOT_2, with dep1 "*" the line's
        /// DOCE_CDEPOT_1, and with both empty "".
        /// </summary>
        public string MainDepot(System.Data.DataRow dr_ligne, double defaultQ)
        {
            string dep1 = PIEDS_D["DOCE_CDEPOT_1"].ToString();
            string dep2 = PIEDS_D["DOCE_CDEPOT_2"].ToString();

            // The second depot wins only for a negative quantity other than double.MinValue, and
            // only when both footer depots are filled.
            if (dep1 != "" && dep2 != "" && defaultQ < 0 && defaultQ > double.MinValue)
            {
                if (dep2 == "*")
                {
                    return dr_ligne["DOCE_CDEPOT_2"].ToString();
                }
                else
                {
                    return dep2;
                }
            }
            if (dep1 == "")
            {
                if (dep2 == "*")
                {
                    return dr_ligne["DOCE_CDEPOT_2"].ToString();
                }
            }
            if (dep1 == "*")
            {
                return dr_ligne["DOCE_CDEPOT_1"].ToString();
            }
            if (dep2 != "")
            {
                if (dep1 == "")
                {
                    return dep2;
                }
            }
            if (dep1 != "")
            {
                return dep1;
            }
            return "";
        }
        /// <summary>
        /// Ajoute une ligne vide en fin de la liste de transfert
        /// Retourn l'index de la ligne ajoutée
        /// </summary>
        public int AppendLine()
        {
            // These overloads all go through InsertLine; only the blank-last-line reuse flag and
            // the insertion anchor differ.
            return InsertLine(null, false);
        }
        public int AppendLine(bool ifLastLineIsNotBlank)
        {
            return InsertLine(null, ifLastLineIsNotBlank);
        }
        public int AppendLine(DataRow afterThisRow)
        {
            return InsertLine(afterThisRow, false);
        }
        /// <summary>
        /// Returns the index of the new or reused row, or -1 with lastError set when the document
        /// is not loaded or already closed.
        /// </summary>
        private int InsertLine(DataRow afterThisRow, bool ifLastLineIsNotBlank)
        {
            lastError = null;
            AbortRequested = false;
            if (DocumentData == null || !DocumentData.Tables.Contains("LIGNES_D") || !DocumentData.Tables.Contains("PIEDS_D") )
            {
                lastError = "Liste de transfert non initialisée";
                return -1;
            }

            if (isClosed)
            {
                lastError = "Liste de transfert déja fermée";
                return -1;
            }


            // OnLinesRefreshed is raised before the row is built.
            OnLinesRefreshed();
            // creation de la nouvelle ligne
            DataRow drLigne = LIGNES_D.NewRow();
            // The new row starts reset, then takes the document date and both depot codes from
            // PIEDS_D plus a fresh DOCU_IDENT from Api.Ident.
            Api.DataRowResetContent(drLigne);
            drLigne["DOCE_DDOC"] = PIEDS_D["DOCE_DDOC"];
            drLigne["DOCE_CDEPOT_1"] = PIEDS_D["DOCE_CDEPOT_1"];
            drLigne["DOCE_CDEPOT_2"] = PIEDS_D["DOCE_CDEPOT_2"];
            drLigne["DOCU_IDENT"] = Api.Ident();
            
            int rowIndex = -1;
            bool mergedInLastLine = false;

            // The last row is reused only when both its article code and designation are empty.
            // After Api.DataRowMerge, drLigne points at that existing row, so OnAfterAppendLine
            // receives a row that is already in the table.
            if (ifLastLineIsNotBlank)
            {
                if (LIGNES_D.Rows.Count > 0)
                {
                    if (LIGNES_D.Rows[LIGNES_D.Rows.Count - 1]["LIGL_CART"].ToString() == "")
                    {
                        if (LIGNES_D.Rows[LIGNES_D.Rows.Count - 1]["LIGL_DESIGNATION"].ToString() == "")
                        {
                            Api.DataRowMerge(LIGNES_D.Rows[LIGNES_D.Rows.Count - 1], drLigne);
                            drLigne = LIGNES_D.Rows[LIGNES_D.Rows.Count - 1];
                            rowIndex = LIGNES_D.Rows.Count - 1;
                            mergedInLastLine = true;
                        }
                    }
                }
            }
            if (!mergedInLastLine)
            {
                // A null anchor or the last row as anchor both append at the end.
                if (afterThisRow == null || afterThisRow == LIGNES_D.Rows[LIGNES_D.Rows.Count - 1])
                {
                    LIGNES_D.Rows.Add(drLigne);
                    rowIndex = LIGNES_D.Rows.Count - 1;
                }
                else
                {
                    // For example, an anchor at position 2 puts the new row at 3, and 3 is
                    // returned.
                    int pos = Api.DataRowIndexInDataTable(afterThisRow);
                    LIGNES_D.Rows.InsertAt(drLigne, pos + 1);
                    rowIndex = pos + 1;
                }
            }
            OnAfterAppendLine(drLigne);
            return rowIndex;
        }
        /// <summary>
        /// Uses the same guards as InsertLine, but reports failure only through lastError since it
        /// returns nothing; otherwise the row is cleared by ResetRow.
        /// </summary>
        public void ClearItem(System.Data.DataRow dr_ligne)
        {
            lastError = null;
            AbortRequested = false;
            if (DocumentData == null || !DocumentData.Tables.Contains("LIGNES_D") || !DocumentData.Tables.Contains("PIEDS_D"))
            {
                lastError = "Liste de transfert non initialisée";
                return;
            }

            if (isClosed)
            {
                lastError = "Liste de transfert déja fermée";
                return;
            }
            // efface la ligne en cours
            ResetRow(dr_ligne);
        }

        /// <summary>
        /// Ferme la liste de transfert
        /// </summary>
        public void Close()
        {
            // Closes with both arguments null.
            Close(null, null);
        }
    }
}
