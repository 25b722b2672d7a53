/*
 * Inventory document engine that works on a header row (PIEDS_D) and its line rows (LIGNES_D) held
 * in a working DataSet. Each public line operation first checks that the dataset holds Pieds_d and
 * Lignes_d and that the engine is not closed; if either check fails it sets lastError and returns
 * early rather than throwing. InitializeEngine runs after a document is loaded or reloaded: it
 * binds the engine to the dataset, loads an optional custom assembly, creates the lot, serial and
 * gammes sub-engines, hooks the line-change handlers and swaps in a new customizer. Close releases
 * the document lock and template rows, raises its events, and marks the engine closed for good.
 */
using System;

using System.Collections.Generic;

using System.Text;

using System.Data;

using System.Data.SqlClient;

using System.Windows.Forms;


using System.Reflection;





namespace RennoRio.Engine.Gescom
{
    public partial class InventoryEngine : IDisposable, Interfaces.IEngine, IEngineGescom
    {


        public void Close()
        {
            // Passes no connection or transaction, so the lock and template deletes run on
            // Globals.RepDataValue outside any transaction.
            Close((MercatorApi.MercatorSqlConnection)null, (SqlTransaction)null);
        }

        public void Close(MercatorApi.MercatorSqlConnection connectionToUse, SqlTransaction transacToUse)
        {
            // Close runs once: isClosed is set at the end, so a second call returns at once, and
            // every line operation refused afterwards reports the locked message.
            if (isClosed)
                return;

            // Unlike the line operations, a missing dataset or table only sets lastError here;
            // Close still carries on.
            lastError = null;
            ErrorRaised = false;
            if (WorkingDataSet == null || !(WorkingDataSet.Tables.Contains("Pieds_d") && WorkingDataSet.Tables.Contains("Lignes_d")))
                lastError = StringTable.StringPool.GetString(281404);

            RaiseBeforeClose();


            // Supprimer le blocage
            if (HeaderBindingList != null && !isReadOnly && !isLoaded)
            {
                // The lock row is deleted only when a header exists, the engine is not read-only
                // and isLoaded is false; the row is matched by database, server process id and the
                // document ident.
                using (SqlCommand cmd =
                    new SqlCommand(
                        "DELETE FROM Systeme.dbo.Locks_d WHERE dbname = @db AND server_id = @server AND table_name='Pieds_d' AND ident = @ident;"))
                {
                    // With a caller transaction the delete joins it, so it commits or rolls back
                    // with the caller's work.
                    if (transacToUse != null)
                        cmd.Transaction = transacToUse;

                    // The lock is keyed by the document id prefixed with "L"; it and the database
                    // name are passed as char parameters.
                    cmd.Parameters.AddWithValue("@ident", "L" + HeaderBindingList[0]["id_doc"].ToString()).SqlDbType = SqlDbType.Char;
                    cmd.Parameters.AddWithValue("@server", Globals.SpIdValue);

                    // The @db value is the database name with a pooled string appended.
                    SqlParameter pdb = cmd.Parameters.AddWithValue("@db", Globals.DatabaseNameValue + StringTable.StringPool.GetString(26478));
                    pdb.SqlDbType = SqlDbType.Char;
                    // Without a caller connection the command runs against Globals.RepDataValue.
                    if (connectionToUse == null)
                        MercatorApi.Api.SqlExec(Globals.RepDataValue, cmd);
                    else
                        MercatorApi.Api.SqlExec(connectionToUse, cmd);
                }
            }

            // Template cleanup applies only when the connection mode is MSSQL.
            if (Globals.ParamsMap["CONN_LOC"] == "MSSQL")
            {
                // Only for Type 2 or lower: each line whose STOCKCODE starts with '#' adds one
                // DELETE keyed by its ident, so two such lines give two statements sent in a
                // single batch.
                if (LIGNES_D != null && Type <= 2)
                {
                    StringBuilder sb = new StringBuilder();
                    foreach (DataRow dr in LIGNES_D.Select("STOCKCODE LIKE '#%'"))
                        sb.AppendFormat("DELETE FROM Mercator.dbo.Templates_##_g WHERE ident = '{0}';", MercatorApi.Api.UnquoteSql(dr["ident"].ToString()));


                    // An empty builder means no matching lines, and no command is sent.
                    if (sb.Length > 0)
                    {
                        using (SqlCommand cmd = new SqlCommand(sb.ToString()))
                        {
                            if (transacToUse != null)
                                cmd.Transaction = transacToUse;
                            if (connectionToUse == null)
                                MercatorApi.Api.SqlExec(Globals.RepDataValue, cmd);
                            else
                                MercatorApi.Api.SqlExec(connectionToUse, cmd);
                        }
                    }
                }
            }


            // AfterClose fires after the database cleanup but before Form, the final command and
            // DiversData are released, so handlers can still reach them.
            RaiseAfterClose();

            Form = null;


            if (CommandForFinalTransaction != null)
            {
                CommandForFinalTransaction.Dispose();
                CommandForFinalTransaction = null;
            }

            if (customizer != null && customizer is ICustomizers.IInventoryEngineClosed)
                ((ICustomizers.IInventoryEngineClosed)customizer).InventoryEngineClosed(this);

            DiversData = null;
            // Set last: if an earlier step throws, isClosed stays false and Close can be called
            // again.
            isClosed = true;

        }


        /// <summary>
        /// Always adds a new row at the end, with no reuse of a blank last line.
        /// </summary>
        public int AppendLine()
        {
            return InsertLine(null, false);
        }

        /// <summary>
        /// With true, a last line whose STOCKCODE and COMMENT are both empty is reused instead of a
        /// new row being added.
        /// </summary>
        public int AppendLine(bool ifLastLineIsNotBlank)
        {
            return InsertLine(null, ifLastLineIsNotBlank);
        }

        /// <summary>
        /// Inserts directly after the given row, or at the end when it is null or the last row.
        /// </summary>
        public int AppendLine(DataRow afterThisRow)
        {
            return InsertLine(afterThisRow, false);
        }

        /// <summary>
        /// Returns the index in LIGNES_D.Rows of the new or reused row, or -1 with lastError set
        /// when a guard fails.
        /// </summary>
        private int InsertLine(DataRow afterThisRow, bool ifLastLineIsNotBlank)
        {
            lastError = null;
            ErrorRaised = false;
            if (WorkingDataSet == null || !(WorkingDataSet.Tables.Contains("Pieds_d") && WorkingDataSet.Tables.Contains("Lignes_d")))
            {
                lastError = StringTable.StringPool.GetString(281404);
                return -1;
            }
            if (isClosed)
            {
                lastError = StringTable.StringPool.GetString(281540);
                return -1;
            }


            RaiseRefreshed();

            // The new row copies ID_DOC, PIECE and TYPE from the header and gets a fresh ident
            // before any placement.
            DataRow dr = LIGNES_D.NewRow();
            MercatorApi.Api.DataRowResetContent(dr);


            dr["id_doc"] = PIEDS_D["ID_DOC"];
            dr["piece"] = PIEDS_D["PIECE"];
            dr["type"] = PIEDS_D["TYPE"];
            dr["ident"] = MercatorApi.Api.Ident();
            int newRowIndex = -1;
            bool mergedIntoLastRow = false;
            // Merge case: the prepared values are merged into the last row, which becomes dr; with
            // 3 rows and a blank last line the result is 2 and the count stays 3.
            if (ifLastLineIsNotBlank && LIGNES_D.Rows.Count > 0)
            {
                if (LIGNES_D.Rows[LIGNES_D.Rows.Count - 1]["STOCKCODE"].ToString() == "")
                {
                    if (LIGNES_D.Rows[LIGNES_D.Rows.Count - 1]["COMMENT"].ToString() == "")
                    {
                        MercatorApi.Api.DataRowMerge(LIGNES_D.Rows[LIGNES_D.Rows.Count - 1], dr);
                        dr = LIGNES_D.Rows[LIGNES_D.Rows.Count - 1];
                        newRowIndex = LIGNES_D.Rows.Count - 1;
                        mergedIntoLastRow = true;
                    }
                }
            }

            if (!mergedIntoLastRow)
            {
                // The null check short-circuits, so the last-row lookup only happens when a row is
                // given. Example: inserting after the row at index 1 puts the new row at 2,
                // returns 2, and later rows shift down by one.
                if (afterThisRow == null || afterThisRow == LIGNES_D.Rows[LIGNES_D.Rows.Count - 1])
                {
                    LIGNES_D.Rows.Add(dr);
                    newRowIndex = LIGNES_D.Rows.Count - 1;
                }
                else
                {
                    int num = MercatorApi.Api.DataRowIndexInDataTable(afterThisRow);
                    LIGNES_D.Rows.InsertAt(dr, num + 1);
                    newRowIndex = num + 1;
                }
            }

            // Raised with the affected row in both the merge and the add cases.
            RaiseAfterAppendLine(dr);
            return newRowIndex;
        }

        /// <summary>
        /// Returns nothing, so callers check lastError to learn whether ResetRow ran.
        /// </summary>
        public void ClearItem(DataRow dr_ligne)
        {
            lastError = null;
            ErrorRaised = false;
            if (WorkingDataSet == null || !(WorkingDataSet.Tables.Contains("Pieds_d") && WorkingDataSet.Tables.Contains("Lignes_d")))
            {
                lastError = StringTable.StringPool.GetString(281404);
                return;
            }

            if (isClosed)
            {
                lastError = StringTable.StringPool.GetString(281540);
                return;
            }

            ResetRow(dr_ligne);
        }


        /// <summary>
        /// Groups without asking the user.
        /// </summary>
        public bool Group()
        {
            return Group(false);
        }

        /// <summary>
        /// Merges lines that share a stock code (and Q_ATTRIB when M_LOT is on) by summing Q_TOTAL
        /// into the first row and removing the rest. Returns true when nothing needs grouping or
        /// grouping is done, and false when a guard fails or the user declines.
        /// </summary>
        public bool Group(bool askQuestion)
        {
            lastError = null;
            ErrorRaised = false;
            if (WorkingDataSet == null || !(WorkingDataSet.Tables.Contains("Pieds_d") && WorkingDataSet.Tables.Contains("Lignes_d")))
            {
                lastError = StringTable.StringPool.GetString(281702);
                return false;
            }

            if (isClosed)
            {
                lastError = StringTable.StringPool.GetString(281834);
                return false;
            }

            List<DataRow[]> stockCodeDuplicateRows = new List<DataRow[]>();


            if (Globals.OptionsValue.Contains("M_LOT"))
            {
                // Takes the distinct (STOCKCODE, Q_ATTRIB) pairs among lines with a non-blank
                // trimmed stock code, then selects each pair's rows; only sets with more than one
                // row are kept. Values go through UnquoteSql because they are formatted into the
                // filter text.
                DataTable tTemplateList = new DataView(LIGNES_D, "TRIM(ISNULL(STOCKCODE,'')) <> ''", "", DataViewRowState.CurrentRows).ToTable(true, "STOCKCODE", "Q_ATTRIB");
                foreach (DataRow tRowStockcode in tTemplateList.Rows)
                {
                    DataRow[] grouped = LIGNES_D.Select(string.Format("STOCKCODE = '{0}' AND Q_ATTRIB = '{1}'", MercatorApi.Api.UnquoteSql(tRowStockcode["STOCKCODE"].ToString()), MercatorApi.Api.UnquoteSql(tRowStockcode["Q_ATTRIB"].ToString())));
                    if (grouped.Length > 1)
                        stockCodeDuplicateRows.Add(grouped);
                }
            }
            else
            {
                DataTable tTemplateList = new DataView(LIGNES_D, "TRIM(ISNULL(STOCKCODE,'')) <> ''", "", DataViewRowState.CurrentRows).ToTable(true, "STOCKCODE");
                foreach (DataRow tRowStockcode in tTemplateList.Rows)
                {
                    // Same as above, keyed on stock code alone through a pooled filter format.
                    DataRow[] grouped = LIGNES_D.Select(string.Format(StringTable.StringPool.GetString(282031), MercatorApi.Api.UnquoteSql(tRowStockcode["STOCKCODE"].ToString())));
                    if (grouped.Length > 1)
                        stockCodeDuplicateRows.Add(grouped);
                }
            }

            // No duplicates: returns true without prompting.
            if (stockCodeDuplicateRows.Count == 0)
                return true;

            // The question is asked only outside the web context and when askQuestion is true, in
            // the language picked by Globals.Langue; answering no returns false with the lines
            // left untouched.
            if (!MercatorApi.Api.IsWeb && askQuestion && !Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, "Voulez-vous grouper les lignes ayant le même code article et le même article attribué ?", "Do you want to group the lines having the same item code and the same name?", StringTable.StringPool.GetString(282432))))
                return false;

            int N_DEC_Q = Globals.N_DEC_Q;
            foreach (DataRow[] grouped in stockCodeDuplicateRows)
            {
                // Example: Q_TOTAL values 2.5 and 1.25 with N_DEC_Q = 2 leave 3.75 on the first
                // row, and the second row is removed.
                double thisLineQ = 0;
                foreach (DataRow dr in grouped)
                    thisLineQ += Convert.ToDouble(dr["Q_TOTAL"]);
                grouped[0]["Q_TOTAL"] = Math.Round(Convert.ToDouble(thisLineQ), N_DEC_Q);
                for (int i = 1; i < grouped.Length; i++)
                    LIGNES_D.Rows.Remove(grouped[i]);
            }
            // Amounts are recalculated through the form when one is attached, otherwise directly.
            if (Form != null)
                Form.RefreshAmounts();
            else
                UpdateAmounts();

            return true;
        }


        /// <summary>
        /// Below version 820, or without the M_INVENTORY option, returns an engine that holds only
        /// a message instead of throwing; otherwise opens the document with false and
        /// ContextEnum.Other.
        /// </summary>
        public static InventoryEngine InitExisting(int type, string id_doc, long piece)
        {
            if (Globals.VersionNumber < 820)
            {
                InventoryEngine engine = new InventoryEngine(false, ContextEnum.Other);
                engine.SetMessage(StringTable.StringPool.GetString(171202));
                return engine;
            }

            if (!Globals.OptionsValue.Contains("M_INVENTORY"))
            {
                InventoryEngine engine = new InventoryEngine(false, ContextEnum.Other);
                engine.SetMessage(StringTable.StringPool.GetString(171258));
                return engine;
            }

            return OpenDocument(type, id_doc, piece, false, ContextEnum.Other);
        }



        #region "Other"


        /// <summary>
        /// With isReload set, it skips RowState cleanup, the blank MAGASINS row, AcceptChanges and
        /// the initialized handler.
        /// </summary>
        internal void InitializeEngine(bool allowEdit, bool isReload)
        {

            cachedType = Type;
            bouclageFlag = Convert.ToBoolean(SEQUENC[StringTable.StringPool.GetString(70114)]);

            // Stored under the "InventoryEngine" key, replacing any earlier value, so code holding
            // the dataset can reach its current engine.
            if (!WorkingDataSet.ExtendedProperties.ContainsKey("InventoryEngine"))
                WorkingDataSet.ExtendedProperties.Add("InventoryEngine", this);
            else
                WorkingDataSet.ExtendedProperties["InventoryEngine"] = this;

            if (!isReload)
            {

                foreach (DataTable dt in WorkingDataSet.Tables)
                {
                    // on purge les attributs
                    if (dt.Columns.Contains("RowState"))
                        dt.Columns.Remove(dt.Columns["RowState"]);
                }

                if (LineItemsCopy != null)
                {
                    if (LineItemsCopy.Columns.Contains("RowState"))
                        LineItemsCopy.Columns.Remove(LineItemsCopy.Columns["RowState"]);
                }


                // A blank store row is added only on the first initialization.
                MAGASINS.Rows.Add(MAGASINS.NewRow());
            }

            // The custom assembly is checked only when NOCUSTOMIZE is non-empty and CUSTOMCLASS is
            // set. An empty DLL, or a failure to load or invoke it, clears dataSet, sets a message
            // and stops here, so no sub-engines, handlers or customizer are set up.
            if (SEQUENC["NOCUSTOMIZE"].ToString() != "" && SEQUENC["CUSTOMCLASS"] != DBNull.Value)
            {
                if (SEQUENC["CUSTOMCLASS"].ToString() != "")
                {

                    if (SEQUENC["CUSTOMDLL"] != DBNull.Value)
                    {
                        string errPre = _Divers.Iif_langue(Globals.Langue, "Erreur lors du chargement de l'écran personnalisé (fonctionnalités abandonnées : ", "Error with customizer (changes canceled : ", "Fehler während der Ladung von benutzerdefinierte Bildschirm (-Features im Stich gelassen: ") + Environment.NewLine;

                        byte[] CUSTOMDLL = (byte[])SEQUENC["CUSTOMDLL"];
                        string CUSTOMCLASS = SEQUENC["CUSTOMCLASS"].ToString();
                        if (CUSTOMDLL.Length == 0)
                        {
                            dataSet = null;
                            SetMessage(errPre + "La DLL n'a pas été trouvée dans la base de donnée");
                            return;
                        }
                        try
                        {
                            // The assembly is loaded from the stored bytes and the type looked up
                            // case-sensitively under MercatorGescom.MyForms, throwing if it is
                            // absent. CommitScriptToCreateLine is invoked with a null target, so
                            // it must be static, and is called once with this engine and a blank
                            // line row; RowCalculator keeps the method.
                            System.Reflection.Assembly ass = System.Reflection.Assembly.Load(CUSTOMDLL);
                            System.Type ct = ass.GetType("MercatorGescom.MyForms." + CUSTOMCLASS, true, false);
                            RowCalculator = ct.GetMethod("CommitScriptToCreateLine");
                            DataRow dr = LIGNES_D.NewRow();
                            MercatorApi.Api.DataRowResetContent(dr);
                            double Q = Convert.ToDouble(RowCalculator.Invoke(null, new object[] { this, dr }));
                        }
                        catch (Exception ex)
                        {
                            dataSet = null;
                            SetMessage(errPre + ex.Message + (ex.InnerException != null ? Environment.NewLine + ex.InnerException.Message : ""));
                            return;
                        }
                    }
                }

            }


            // The lot sub-engine exists only with M_LOT; the serial and gammes sub-engines are
            // always created.
            if (Globals.OptionsValue.Contains("M_LOT"))
                LotEngine = new LotSubEngine(Engine.Gescom.LotSubEngine.LotTypeEnumVADI.Inventory, this);

            SerialEngine = new SerialSubEngine(Engine.Gescom.SerialSubEngine.SerialTypeEnum.Inventory, this);

            gammesEngine = new GammesSubEngine((IEngineGescom)this);

            // Calcul des montants de la ligne en cours,
            bool amountsUpdated = UpdateAmounts();


            if (LIGNES_D != null)
                MercatorApi.Api.SetDateTimeTo01010001(LIGNES_D);

            // modification de colonne...
            if (LIGNES_D != null && Globals.ParamsMap["CONN_LOC"] == "MSSQL")
            {
                // Removing before adding keeps exactly one subscription each when InitializeEngine
                // runs again on a reload.
                LIGNES_D.ColumnChanging -= this.OnColumnChanged;
                LIGNES_D.RowDeleting -= this.OnRowChanged;
                LIGNES_D.ColumnChanging += this.OnColumnChanged;
                LIGNES_D.RowDeleting += this.OnRowChanged;
            }

            if (!isReload)
            {
                // On first load the loaded rows are marked unchanged and hasDeletedRows is reset,
                // so later edits are measured from this state.
                WorkingDataSet.AcceptChanges();
                hasDeletedRows = false;
            }

            if (!allowEdit)
                LinesReadOnly = true;

            // Any previous customizer is notified of the engine and form closing, then dropped
            // before a new one is created.
            if (customizer != null && customizer is RennoRio.ICustomizers.IInventoryEngineClosed)
            {
                ICustomizers.IInventoryEngineClosed cust = (ICustomizers.IInventoryEngineClosed)customizer;
                cust.InventoryEngineClosed(this);
            }

            if (customizer != null && Form != null && customizer is ICustomizers.IFormClosedCustomizer)
            {
                ICustomizers.IFormClosedCustomizer cust = (ICustomizers.IFormClosedCustomizer)customizer;
                cust.FormClosedCustomize(Form);
            }
            customizer = null;



            string CUSTOMCLASS2 = SEQUENC["CUSTOMCLASS"].ToString();

            if (CUSTOMCLASS2 != "")
            {
                // A class name ending in ".VB" has those three characters removed before it is
                // instantiated.
                if (CUSTOMCLASS2.ToUpper().EndsWith(".VB"))
                    CUSTOMCLASS2 = CUSTOMCLASS2.Substring(0, CUSTOMCLASS2.Length - 3);

                // A new customizer is created from MercatorGescom.MyForms on every initialization,
                // reloads included, and is notified through IInventoryEngineCreated when it
                // implements it.
                customizer = _Divers.InstanciateObjectWithReflection(CUSTOMCLASS2, "MercatorGescom.MyForms", "InventoryEngine(" + CUSTOMCLASS2);
                if (customizer != null && customizer is ICustomizers.IInventoryEngineCreated)
                {
                    ICustomizers.IInventoryEngineCreated cust = (ICustomizers.IInventoryEngineCreated)customizer;
                    cust.InventoryEngineCreated(this);
                }
            }




            // A handler that sets Cancel makes the engine close itself and clear dataSet.
            if (!isReload && initializedHandler != null)
            {
                InitializedEventArgs e = new InitializedEventArgs();
                initializedHandler(this, e);
                if (e.Cancel)
                {
                    Close();
                    dataSet = null;
                    return;
                }
            }

        }

        #endregion







        /// <summary>
        /// Uses the line's Q_TOTAL as the default quantity.
        /// </summary>
        public string MainDepot(DataRow dr_ligne)
        {
            return MainDepot(dr_ligne, Convert.ToDouble(dr_ligne["Q_TOTAL"]));
        }


        /// <summary>
        /// Ignores the line and the quantity and returns the header's DEPOT.
        /// </summary>
        public string MainDepot(DataRow dr_ligne, double defaultQ)
        {
            return PIEDS_D["DEPOT"].ToString();
        }

    }

}
