/*
 * Writes an inventory document to the database with every statement on the caller's connection and
 * transaction `trans`. It first runs a statement keyed on DocLockIdent and optional per-header
 * statements, gives a new document its base number and lot lock, then splits LIGNES_D into rows
 * bulk-loaded into a uniquely named table and rows sent as XML with the header insert. After that
 * it runs the header and line statements, the update batch, any pending CommandForFinalTransaction
 * and the writable form controls, and finally sets the document lock. Any failing step returns
 * false, usually with a message in lastError.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;

namespace RennoRio.Engine.Gescom
{
    public partial class InventoryEngine : IEngineGescom, RennoRio.Interfaces.IEngine, IDisposable
    {
        /// <summary>
        /// Returns true only when every step succeeds; withFinalization marks the document as no
        /// longer new and allows the final lock statement and the per-header statements for new
        /// documents.
        /// </summary>
        private bool SaveDocument(MercatorApi.MercatorSqlConnection mercatorSqlConnection, SqlTransaction trans, bool withFinalization)
        {
            // Number of decimals used to round Quantite minus QteRetro when deciding whether a
            // line carries a quantity.
            int kDecQ = Globals.N_DEC_Q;
            int kDecDeviseB = Globals.DEC_DEV_B;

            using (SqlCommand command = new SqlCommand("", mercatorSqlConnection.Connection, trans))
            {
                // The first statement is keyed on the document ident and the session's SpIdValue;
                // its parameters are cleared right after so the command can be reused for the next
                // batch.
                command.CommandText = string.Format(Resources2.StringTable.GetString(292238), Globals.DatabaseNameValue + Resources2.StringTable.GetString(26478)) + " where IdDoc= @IdDoc AND Nature = @Nature";
                command.Parameters.AddWithValue("@IDDoc", DocLockIdent).SqlDbType = System.Data.SqlDbType.Char;
                command.Parameters.AddWithValue("@Nature", Globals.SpIdValue);
                if (!MercatorApi.Api.SqlExec(command))
                {
                    lastError = string.IsNullOrEmpty(MercatorApi.Api.GetLastError()) ? "Zéro enregistrement[InventoryEngine.ExecSqlLignes]" : MercatorApi.Api.GetLastError();
                    return false;
                }
                command.Parameters.Clear();
                // With grouping "DF", the batch starts with text built from the collations and a
                // length taken from the line field definitions; otherwise it starts empty and only
                // the per-header statements below are added.
                if (Globals.ParamsMap["groupby"] == "DF")
                {
                    command.CommandText = Resources2.StringTable.GetString(292313) + DiversData.FieldListLignes[Resources2.StringTable.GetString(137587)].Collation + Resources2.StringTable.GetString(218399) + DiversData.FieldListLignes[Resources2.StringTable.GetString(136364)].Length.ToString() + Resources2.StringTable.GetString(218450) + DiversData.FieldListLignes[Resources2.StringTable.GetString(136364)].Collation + Resources2.StringTable.GetString(218473) + DiversData.FieldListLignes[Resources2.StringTable.GetString(138604)].Collation + Resources2.StringTable.GetString(293059);
                }
                else
                {
                    command.CommandText = "";
                }

                if (HeaderBindingList != null)
                {
                    foreach (DataRow planrow in HeaderBindingList)
                    {
                        // One statement is appended per header row, with each value passed through
                        // UnquoteSql because it is placed in the SQL text rather than in a
                        // parameter.
                        command.CommandText += string.Format(Resources2.StringTable.GetString(293327), MercatorApi.Api.UnquoteSql(planrow[Resources2.StringTable.GetString(281121)].ToString()), MercatorApi.Api.UnquoteSql(planrow["IdSinaEntete"].ToString()), MercatorApi.Api.UnquoteSql(planrow["Nature"].ToString()));
                    }
                }
                // When grouping is not "DF" and there are no header rows, the text stays empty and
                // nothing is sent.
                if (command.CommandText != "")
                {
                    if (!MercatorApi.Api.SqlExec(command))
                    {
                        lastError = string.IsNullOrEmpty(MercatorApi.Api.GetLastError()) ? "Erreur insertion des remboursements" : MercatorApi.Api.GetLastError();
                        return false;
                    }
                }
            }

            if (isNewDocument)
            {
                //Id commande
                long baseId;
                // A positive forcedNumber overrides the numbering query; zero or a negative value
                // falls through to reading the next base from the database.
                if (forcedNumber > 0)
                {
                    baseId = forcedNumber;
                }
                else
                {
                    // The WHERE BaseRaz = -1 filter is added only when the IdClientUpper parameter
                    // equals the compared resource string; otherwise the format slot gets an empty
                    // string.
                    String idCQuery = string.Format(Resources2.StringTable.GetString(81315), Globals.DatabaseNameValue + Resources2.StringTable.GetString(26478), Globals.FiscalYearOffset, Globals.ParamsMap["IdClientUpper"] == Resources2.StringTable.GetString(10951) ? "WHERE BaseRaz = -1" : "");
                    using (SqlCommand commande = new SqlCommand(idCQuery, mercatorSqlConnection.Connection, trans))
                    {
                        commande.Parameters.AddWithValue("@Nature", SEQUENC["Nature"]).SqlDbType = System.Data.SqlDbType.Char;
                        commande.Parameters.AddWithValue("@Id", PIEDS_D["IdClient"]);
                        DataSet resultcommand = MercatorApi.Api.Zselect(mercatorSqlConnection.Connection, commande);
                        if (resultcommand == null)
                        {
                            lastError = string.IsNullOrEmpty(MercatorApi.Api.GetLastError()) ? "Erreur 00006023 : Id commande introuvable ou manquant !" : MercatorApi.Api.GetLastError();
                            return false;
                        }
                        else
                        {
                            // The base is read from the Base column of the first row of the first
                            // result table.
                            baseId = Convert.ToInt64(resultcommand.Tables[0].Rows[0]["Base"]);
                        }
                    }
                }
                //Fin Id commande

                String DocIDLocked = DocLockIdent;
                // The new base is kept in savedNumber and becomes the header's IdSinaEntete, which
                // is copied into every line below and later bound as @Base.
                savedNumber = baseId;
                PIEDS_D["IdSinaEntete"] = baseId;
                String DocSourceIDLocked = DocLockIdent;
                //Return false if there's no lock on the document id
                if (LotsRequired)
                {
                    // With lots, the lot lock is taken with the same ident for both arguments, and
                    // the save stops if it cannot be obtained.
                    if (!LotEngine.SetDocLock(DocIDLocked, DocSourceIDLocked, mercatorSqlConnection.Connection, trans))
                    {
                        lastError = string.IsNullOrEmpty(MercatorApi.Api.GetLastError()) ? "Pas de verrou sur certains lots : un lot peut etre en cours de modification " : MercatorApi.Api.GetLastError();
                        return false;
                    }
                }
            }

            // cLigne is one counter shared by both tables, so line numbers run 1, 2, 3… across all
            // rows in LIGNES_D order whichever table a row lands in.
            int cLigne = 1;
            // Both tables are empty clones with LIGNES_D's schema: LlocalDataTable is bulk-loaded,
            // and LigserialDataTable is sent as XML with the header.
            DataTable LlocalDataTable = LIGNES_D.Clone();
            DataTable LigserialDataTable = LIGNES_D.Clone();
            LigserialDataTable.TableName = Resources2.StringTable.GetString(293770);
            foreach (DataRow row in LIGNES_D.Rows)
            {
                // Rows with no article only get a line number and go straight to the XML table,
                // without the header values stamped below.
                if (row["IdArticle"].ToString() == "")
                {
                    LigserialDataTable.ImportRow(row);
                    LigserialDataTable.Rows[LigserialDataTable.Rows.Count - 1]["Ligne"] = cLigne;
                    cLigne++;
                }
                else
                {
                    DataRow resultRow = null;
                    // A line is bulk-loaded only when its rounded remaining quantity is non-zero
                    // and it does not need serials; e.g. Quantite 5 and QteRetro 5 give 0, so the
                    // row goes to the XML table, and with kDecQ = 3, 5.0004 − 5 rounds to 0 as
                    // well.
                    if ((Math.Round(Convert.ToDouble(row["Quantite"]) - Convert.ToDouble(row["QteRetro"]), kDecQ) != 0) && !(SerialsRequired && System.Convert.ToBoolean(row["NeedSerial"])))
                    {
                        LlocalDataTable.ImportRow(row);
                        resultRow = LlocalDataTable.Rows[LlocalDataTable.Rows.Count - 1];
                    }
                    else
                    {
                        LigserialDataTable.ImportRow(row);
                        resultRow = LigserialDataTable.Rows[LigserialDataTable.Rows.Count - 1];
                    }
                    // Every article row, in either table, gets the document's type, the EUR
                    // currency and the header's identifiers, client, price and date.
                    resultRow["Nature"] = Type;
                    resultRow["IdDevise"] = "EUR";
                    resultRow["IdSinaEntete"] = PIEDS_D["IdSinaEntete"];
                    resultRow["IdSinaPied"] = PIEDS_D["IdSinaPied"];
                    resultRow["IdClient"] = PIEDS_D["IdClient"];
                    if (Type == 1)
                    {
                        // For Type 1, bulk-loaded lines get quantity 0; rows in the XML table keep
                        // their quantity.
                        if (resultRow.Table != LigserialDataTable)
                        {
                            resultRow["Quantite"] = 0;
                        }
                    }
                    else
                    {
                        if (resultRow.Table != LigserialDataTable)
                        {
                            // For other types, bulk-loaded lines store the remaining quantity,
                            // unrounded: Quantite 8 with QteRetro 3 stores 5.
                            resultRow["Quantite"] = System.Convert.ToDouble(resultRow["Quantite"]) - System.Convert.ToDouble(resultRow["QteRetro"]);
                        }
                    }
                    resultRow["PrixTTC"] = PIEDS_D["PrixTTC"];
                    resultRow["NumClient"] = Globals.UserIdValue;
                    resultRow["Date"] = PIEDS_D["Date"];
                    resultRow["Ligne"] = cLigne;
                    cLigne++;
                    // QteSerial keeps the original Quantite from LIGNES_D, before the change made
                    // above.
                    resultRow["QteSerial"] = row["Quantite"];
                }
            }
            // These columns are dropped before the bulk load; the two label columns may be absent,
            // hence the Contains checks, while NeedSerial and TypeEntreeCreation are removed
            // without a check.
            LlocalDataTable.Columns.Remove("NeedSerial");
            LlocalDataTable.Columns.Remove("TypeEntreeCreation");
            if (LlocalDataTable.Columns.Contains("TRUC_LIB")) { LlocalDataTable.Columns.Remove("TRUC_LIB"); }
            if (LlocalDataTable.Columns.Contains("CATTRUC_LIB")) { LlocalDataTable.Columns.Remove("CATTRUC_LIB"); }
            MercatorApi.Api.DataTableForSql(LlocalDataTable);
            MercatorApi.Api.DataTableForSql(PIEDS_D.Table);
            // The XML table keeps NeedSerial and loses only TypeEntreeCreation.
            LigserialDataTable.Columns.Remove("TypeEntreeCreation");
            if (SerialsRequired)
            {
                //creation d'un coup de cahce pour rapidité optimisation
                List<string> articles = new List<string>();
                // Builds a distinct list of article ids, in first-seen order, from LIGNES_D rows
                // that need serials, so each article's query is run once.
                foreach (DataRow drarti in LIGNES_D.Select("NeedSerial = true"))
                {
                    if (!articles.Contains(drarti["IdArticle"].ToString()))
                    {
                        articles.Add(drarti["IdArticle"].ToString());
                    }
                }
                foreach (var articleId in articles)
                {
                    //Articles Séries / Lot / SousLot
                    StringBuilder cacheRetro = new StringBuilder();
                    // Each article gets its own batch: two setup statements, one insert into
                    // #NeedSerialCollection per XML-table row of that article pairing its IdSerial
                    // with its IdSousLot, then a final statement filtered on the footer's
                    // IdSinaPied and the article.
                    cacheRetro.AppendFormat(Resources2.StringTable.GetString(293785), DiversData.SerialInfo, DiversData.SerialLotInfo, DiversData.SubLotInfo);
                    cacheRetro.AppendFormat(Resources2.StringTable.GetString(293935), DiversData.SerialInfo, DiversData.SubLotInfo);
                    foreach (DataRow row in LigserialDataTable.Select(string.Format("IdArticle='{0}'", MercatorApi.Api.UnquoteSql(articleId))))
                    {
                        cacheRetro.AppendFormat("INSERT INTO #NeedSerialCollection (IdSerial,IdEmplac) Values ('{0}','{1}')", MercatorApi.Api.UnquoteSql(row["IdSerial"].ToString()), MercatorApi.Api.UnquoteSql(row["IdSousLot"].ToString()));
                    }
                    cacheRetro.AppendFormat(Resources2.StringTable.GetString(294266), Globals.DatabaseNameValue, MercatorApi.Api.UnquoteSql(PIEDS_D["IdSinaPied"].ToString()), MercatorApi.Api.UnquoteSql(articleId));
                    using (SqlCommand cmdseriao = new SqlCommand(cacheRetro.ToString(), mercatorSqlConnection.Connection, trans))
                    {
                        DataSet tempDS = MercatorApi.Api.Zselect(mercatorSqlConnection.Connection, cmdseriao);
                        if (tempDS == null)
                        {
                            lastError = string.IsNullOrEmpty(MercatorApi.Api.GetLastError()) ? "Erreur 00006024 : impossible de récuperer les articles de séries/lots/ssLot en cache" : MercatorApi.Api.GetLastError();
                            return false;
                        }
                        // Each row returned by the batch becomes a new bulk-loaded line: it is
                        // copied from the XML-table row matching the article and serial, or from
                        // the article's first XML-table row when none matches, then given the
                        // returned Quantite and IdSerial and a fresh IdSousLot.
                        foreach (DataRow serialDrowfifo in tempDS.Tables[0].Rows)
                        {
                            DataRow[] rowTemp = LigserialDataTable.Select(string.Format(Resources2.StringTable.GetString(294412), MercatorApi.Api.UnquoteSql(articleId), MercatorApi.Api.UnquoteSql(serialDrowfifo["IdSerial"].ToString())));
                            if (rowTemp.Length == 0)
                            {
                                rowTemp = LigserialDataTable.Select(string.Format("IdArticle='{0}'", MercatorApi.Api.UnquoteSql(articleId)));
                            }
                            DataRow newRowSerial = LlocalDataTable.NewRow();
                            MercatorApi.Api.DataRowMerge(newRowSerial, rowTemp[0]);
                            newRowSerial["Quantite"] = serialDrowfifo["Quantite"];
                            newRowSerial["IdSerial"] = serialDrowfifo["IdSerial"];
                            newRowSerial["IdSousLot"] = MercatorApi.Api.Ident();
                            LlocalDataTable.Rows.Add(newRowSerial);
                        }
                    }
                }
            }
            // The generated ident names the staging table _LIG_<ident> and is reused as the key in
            // the CMNT delete and the later statements that consume the staged lines.
            string dataTableName = MercatorApi.Api.Ident();
            // The bulk load runs even when LlocalDataTable has no rows; the header and line
            // statements below are skipped only when both tables are empty.
            if (!MercatorApi.Api.BulkDataTable(LlocalDataTable, "_LIG_" + dataTableName, mercatorSqlConnection.Connection, trans, "Nature"))
            {
                lastError = string.IsNullOrEmpty(MercatorApi.Api.GetLastError()) ? "Insertion en masse des lignes impossible[InventoryEngine.ExecSqlLignes]" : MercatorApi.Api.GetLastError();
                return false;
            }
            if ((LlocalDataTable.Rows.Count > 0) || (LigserialDataTable.Rows.Count > 0))
            {
                using (SqlCommand creationEntete = new SqlCommand(DiversData.HeaderInsertSql, mercatorSqlConnection.Connection, trans))
                {
                    // One parameter is added per footer column; column names are upper-cased
                    // before being compared with the resource names, and unmatched columns get "@"
                    // plus their name with an inferred SQL type.
                    foreach (DataColumn dc in PIEDS_D.Table.Columns)
                    {
                        string columnName = dc.ColumnName.ToUpper();
                        if (columnName == Resources2.StringTable.GetString(138604))
                        {
                            // This column adds two parameters, its own value as Char plus @XMLDoc
                            // set to DBNull.
                            creationEntete.Parameters.AddWithValue(Resources2.StringTable.GetString(294625), PIEDS_D[Resources2.StringTable.GetString(138604)]).SqlDbType = System.Data.SqlDbType.Char;
                            creationEntete.Parameters.AddWithValue("@XMLDoc", DBNull.Value).SqlDbType = System.Data.SqlDbType.Char;
                        }
                        else if (columnName == Resources2.StringTable.GetString(294667))
                        {
                            // With no XML-table rows, the parameter gets a fixed resource string
                            // instead of serialized XML.
                            if (LigserialDataTable.Rows.Count == 0)
                            {
                                creationEntete.Parameters.AddWithValue(Resources2.StringTable.GetString(294690), Resources2.StringTable.GetString(5243)).SqlDbType = System.Data.SqlDbType.VarChar;
                            }
                            else
                            {
                                creationEntete.Parameters.AddWithValue(Resources2.StringTable.GetString(294690), MercatorApi.Api.DataTableToXmlString(LigserialDataTable)).SqlDbType = System.Data.SqlDbType.VarChar;
                            }
                        }
                        else if (((columnName == Resources2.StringTable.GetString(294715)) || (columnName == Resources2.StringTable.GetString(286789))) || (columnName == Resources2.StringTable.GetString(69911)))
                        {
                            creationEntete.Parameters.AddWithValue("@" + dc.ColumnName, PIEDS_D[dc.ColumnName]).SqlDbType = System.Data.SqlDbType.Char;
                        }
                        else if (columnName == Resources2.StringTable.GetString(138767))
                        {
                            // This column is bound to the current user id, and the footer row is
                            // updated with the same value so that PIEDS_D matches what is written.
                            creationEntete.Parameters.AddWithValue(Resources2.StringTable.GetString(244622), Globals.UserIdValue).SqlDbType = System.Data.SqlDbType.Char;
                            MercatorApi.Api.SmartReplace(PIEDS_D, Resources2.StringTable.GetString(138767), Globals.UserIdValue);
                        }
                        else
                        {
                            SqlParameter tamponparam = creationEntete.Parameters.AddWithValue("@" + dc.ColumnName, PIEDS_D[dc.ColumnName]);
                        }
                    }
                    if (!MercatorApi.Api.SqlExec(creationEntete))
                    {
                        lastError = string.IsNullOrEmpty(MercatorApi.Api.GetLastError()) ? "verif creation entete[InventoryEngine.ExecSqlLignes]" : MercatorApi.Api.GetLastError();
                        return false;
                    }
                    // The header command is reused for the line statements, so its parameters and
                    // text are reset first.
                    creationEntete.Parameters.Clear();
                    creationEntete.CommandText = "";
                    if (LIGNES_D.Columns.Contains("Complement"))
                    {
                        // The CMNT delete is added only when LIGNES_D has a Complement column and
                        // is keyed on the staging ident.
                        creationEntete.CommandText = string.Format("DELETE From CMNT WHERE Nature='{0}'", dataTableName);
                    }
                    // The statement is built from the part of DiversData.DocumentInfo that
                    // StrExtract takes between the "ORDER BY Ligne" and "INSERT INTO" markers,
                    // with the staging ident filled in.
                    creationEntete.CommandText += string.Format(Resources2.StringTable.GetString(294890), MercatorApi.Api.StrExtract(DiversData.DocumentInfo, "ORDER BY Ligne", "INSERT INTO"), dataTableName);
                    if (Globals.ParamsMap["groupby"] != Resources2.StringTable.GetString(10951))
                    {
                        creationEntete.CommandText += string.Format(Resources2.StringTable.GetString(295036), dataTableName);
                    }
                    if (!MercatorApi.Api.SqlExec(creationEntete))
                    {
                        lastError = string.IsNullOrEmpty(MercatorApi.Api.GetLastError()) ? "mise a jours des datatypeolumn[InventoryEngine.ExecSqlLignes]" : MercatorApi.Api.GetLastError();
                        return false;
                    }
                }
            }
            using (SqlCommand UpdateDocIBU = new SqlCommand("", mercatorSqlConnection.Connection, trans))
            {
                StringBuilder queryUpdateDocIBU = new StringBuilder();
                if (Globals.ParamsMap["groupby"] == "DF")
                {
                    // With grouping "DF", a statement whose middle part is chosen by Iif_langue
                    // from three variants for the current language runs first.
                    queryUpdateDocIBU.AppendLine(Resources2.StringTable.GetString(247497) + _Divers.Iif_langue(Globals.Langue, Resources2.StringTable.GetString(247755), Resources2.StringTable.GetString(247929), Resources2.StringTable.GetString(248171)) + Resources2.StringTable.GetString(248377));
                }
                queryUpdateDocIBU.AppendLine(Resources2.StringTable.GetString(295299) + dataTableName);
                UpdateDocIBU.CommandText = queryUpdateDocIBU.ToString();
                if (!MercatorApi.Api.SqlExec(UpdateDocIBU))
                {
                    lastError = string.IsNullOrEmpty(MercatorApi.Api.GetLastError()) ? "Probleme update socket [InventoryEngine.ExecSqlLignes]" : MercatorApi.Api.GetLastError();
                    return false;
                }

                // The pending command is attached to this transaction and gets @IdDoc, @Nature and
                // @Base only when the caller has not already added them, so values supplied by the
                // caller win.
                if (CommandForFinalTransaction != null)
                {
                    CommandForFinalTransaction.Connection = mercatorSqlConnection.Connection;
                    CommandForFinalTransaction.Transaction = trans;
                    if (!CommandForFinalTransaction.Parameters.Contains("@IdDoc"))
                    {
                        CommandForFinalTransaction.Parameters.AddWithValue("@IdDoc", IdDoc).SqlDbType = System.Data.SqlDbType.Char;
                    }
                    if (!CommandForFinalTransaction.Parameters.Contains("@Nature"))
                    {
                        CommandForFinalTransaction.Parameters.AddWithValue("@Nature", Nature).SqlDbType = System.Data.SqlDbType.Char;
                    }
                    if (!CommandForFinalTransaction.Parameters.Contains("@Base"))
                    {
                        // @Base comes from the header's IdSinaEntete, which is the new base number
                        // for a new document.
                        SqlParameter tampon = CommandForFinalTransaction.Parameters.AddWithValue("@Base", Convert.ToInt64(PIEDS_D["IdSinaEntete"]));
                    }
                    if (!MercatorApi.Api.SqlExec(CommandForFinalTransaction))
                    {
                        // On both failure and success the command is detached from the connection
                        // and transaction, then disposed.
                        CommandForFinalTransaction.Transaction = null;
                        CommandForFinalTransaction.Connection = null;
                        CommandForFinalTransaction.Dispose();
                        lastError = string.IsNullOrEmpty(MercatorApi.Api.GetLastError()) ? "mise a jours des règlements impossible (erreur recherche du code sequenceur)" : MercatorApi.Api.GetLastError();
                        return false;
                    }
                    CommandForFinalTransaction.Transaction = null;
                    CommandForFinalTransaction.Connection = null;
                    CommandForFinalTransaction.Dispose();
                }

                // A fresh builder replaces the earlier text, so this update batch does not resend
                // the statements already executed.
                queryUpdateDocIBU = new StringBuilder();
                queryUpdateDocIBU.AppendLine(Resources2.StringTable.GetString(119413));
                UpdateDocIBU.Parameters.AddWithValue("@IDDoc", DocLockIdent).SqlDbType = System.Data.SqlDbType.Char;
                UpdateDocIBU.Parameters.AddWithValue("@Nature", Globals.SpIdValue);
                if (isNewDocument)
                {
                    // For new documents, per-header statements are added only when finalizing,
                    // with a header list present, not read-only and not loaded.
                    if (withFinalization && HeaderBindingList != null && !isReadOnly && !isLoaded)
                    {
                        foreach (DataRow headerRow in HeaderBindingList)
                        {
                            // Each pass appends one statement built from the current header
                            // row, so n header rows give n statements.
                            queryUpdateDocIBU.AppendFormat(Resources2.StringTable.GetString(295418), Globals.DatabaseNameValue + Resources2.StringTable.GetString(26478), MercatorApi.Api.UnquoteSql("EUR" + headerRow[Resources2.StringTable.GetString(281121)].ToString()));
                            queryUpdateDocIBU.AppendLine();
                        }
                    }
                }
                // When the options contain this flag, one statement is added, then one more per
                // header row using the "EUR"-prefixed value.
                if (Globals.OptionsValue.Contains(Resources2.StringTable.GetString(3193)))
                {
                    queryUpdateDocIBU.AppendLine(Resources2.StringTable.GetString(248785));
                    if (HeaderBindingList != null)
                    {
                        foreach (DataRow headerRow in HeaderBindingList)
                        {
                            queryUpdateDocIBU.AppendFormat(Resources2.StringTable.GetString(248868), MercatorApi.Api.UnquoteSql("EUR" + headerRow[Resources2.StringTable.GetString(281121)].ToString()));
                        }
                    }
                }
                UpdateDocIBU.CommandText = queryUpdateDocIBU.ToString();
                // A customizer that implements ISqlCommandUpdater may change the finished command,
                // with the form as context, before it is executed.
                if (customizer != null && customizer is ICustomizers.ISqlCommandUpdater)
                {
                    ICustomizers.ISqlCommandUpdater sqlCommandUpdater = (ICustomizers.ISqlCommandUpdater)customizer;
                    sqlCommandUpdater.SqlCommandUpdate(UpdateDocIBU, Form);
                }
                if (!MercatorApi.Api.SqlExec(UpdateDocIBU))
                {
                    lastError = string.IsNullOrEmpty(MercatorApi.Api.GetLastError()) ? "ExecSqlPied[mise a jours]" : MercatorApi.Api.GetLastError();
                    return false;
                }
            }

            if (Form != null)
            {
                bool caffSave = true;
                // Each writable layout control writes in the same transaction; because of &&, once
                // one returns false the Write calls of later controls are skipped.
                foreach (var affLayoutInjectedControl in Form.MovableControls.Values)
                {
                    if (affLayoutInjectedControl is MovableControls.Interfaces.IWritableMovableControl)
                    {
                        caffSave = caffSave && ((MovableControls.Interfaces.IWritableMovableControl)affLayoutInjectedControl).Write(mercatorSqlConnection.Connection, trans);
                    }
                }
                // A control failure returns false without setting lastError.
                if (!caffSave) { return false; }
            }

            if (withFinalization)
            {
                isNewDocument = false;
            }
            // A executer qu'en fin de transaction ...
            using (SqlCommand sqlcommand = new SqlCommand("", mercatorSqlConnection.Connection, trans))
            {
                // The lock statement runs only when finalizing a document that is not yet locked;
                // IsDocLocked is set only after it succeeds, so a failed attempt is retried on the
                // next finalizing save.
                if (withFinalization && !IsDocLocked)
                {
                    isNewDocument = false;
                    sqlcommand.Parameters.Clear();
                    sqlcommand.CommandText = string.Format(Resources2.StringTable.GetString(285986), Globals.DatabaseNameValue + Resources2.StringTable.GetString(26478));
                    sqlcommand.Parameters.AddWithValue("@IDDoc", DocLockIdent).SqlDbType = System.Data.SqlDbType.Char;
                    sqlcommand.Parameters.AddWithValue("@Nature", Globals.SpIdValue);
                    // This call uses the SqlExec overload that takes the connection wrapper as
                    // well as the command, unlike the earlier single-argument calls.
                    if (!MercatorApi.Api.SqlExec(mercatorSqlConnection, sqlcommand))
                    {
                        lastError = string.IsNullOrEmpty(MercatorApi.Api.GetLastError()) ? string.Format("Problème sur la mise a jours lock et numéro[InventoryEngine.ExecSqlLignes]") : MercatorApi.Api.GetLastError();
                        return false;
                    }
                    IsDocLocked = true;
                }
            }
            return true;
        }
    }
}
