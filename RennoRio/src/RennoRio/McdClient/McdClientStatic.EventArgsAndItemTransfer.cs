/*
 * Declares the delegates and argument classes for the before/after import and export events, and
 * runs one keyed transfer from an Mcd query into SQL Server. RunMcdTransfer sends the query
 * through the connector and shifts its dates to the local UTC offset. It then bulk-loads each
 * result table into a "tmp_" table inside one transaction and rewrites identifier placeholders in
 * the import script before running it. It commits on success and rolls back on a SQL failure. Each
 * outcome is reported either through the background worker or by setting the item's Value
 * directly, and MatchesSig decides which keys get entry-date tracking.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MercatorApi;
using RennoRio.McdClient.McdClientClasses;
using Q = MercatorApi.Api;
using RennoRio;
using RennoRio.ICustomizers;
using RennoRio.Sig;
using RennoRio._BaseClasses;
using System.Data.SqlClient;
using System.Data;

namespace RennoRio.McdClient
{
    // -------------------------------------
    public partial class McdClientStatic
    {

        /// <summary>
        /// Evenement invoqué avant l'export d'un fichier. 
        /// </summary> 
        public delegate void BeforeExportEventHandler(BeforeExportEventArgs e);

        /// <summary>
        /// Evenement invoqué avant l'import d'un fichier. 
        /// </summary> 
        public delegate void BeforeImportEventHandler(BeforeImportEventArgs e);

        /// <summary>
        /// Evenement invoqué après l'export d'un fichier
        /// </summary> 
        public delegate void AfterExportEventHandler(AfterExportEventArgs e);

        /// <summary>
        /// Evenement invoqué après l'import d'un fichier
        /// </summary> 
        public delegate void AfterImportEventHandler(AfterImportEventArgs e);

        /// <summary>
        /// Classe de base des arguments des évènements d'import-export. 
        /// </summary>
        public abstract class AfterImportExportEventArgs : EventArgs
        {
            /// <summary>
            /// Holds the same dictionary instance the raiser passed in, since assigning a reference
            /// type copies the reference, so handlers that change it change the caller's data.
            /// </summary>
            private Dictionary<McdBaseDicoKeyEnum, McdItemDescriptor> itemsByKey;
            /// <summary>
            /// Shared error log; handlers can append to it and the raiser sees the text.
            /// </summary>
            private StringBuilder errorLog;

            /// <summary>
            /// Constructeur. 
            /// </summary>
            /// <param name="dicoBase">Un objet Dictionary[McdBaseDicoKeyEnum, McdItemDescriptor] importé ou à exporter.</param>
            /// <param name="sbErr">Erreurs éventuelles.</param>
            public AfterImportExportEventArgs(Dictionary<McdBaseDicoKeyEnum, McdItemDescriptor> dicoBase, StringBuilder sbErr)
            {
                itemsByKey = dicoBase;
                errorLog = sbErr;
            }

            /// <summary>
            /// Objet de type Dictionary[McdBaseDicoKeyEnum, McdItemDescriptor] importé ou à exporter.
            /// </summary>
            public Dictionary<McdBaseDicoKeyEnum, McdItemDescriptor> DicoBase 
            { get { return itemsByKey; } }

            /// <summary>
            /// Erreurs éventuelles.
            /// </summary>
            public StringBuilder SbErr 
            { get { return errorLog; } }
        }

        /// <summary>
        /// Arguments de l'évènement "BeforeExport" 
        /// </summary>
        public class BeforeExportEventArgs : AfterImportExportEventArgs
        {
            /// <summary>
            /// Propriété Cancel. Si true à la fin du handler, l'export n'aura pas lieu.
            /// </summary>
            public bool Cancel;
            /// <summary>
            /// Constructeur.
            /// </summary>
            /// <param name="dicoBase">Un objet Dictionary[McdBaseDicoKeyEnum, McdItemDescriptor] importé ou à exporter</param>
            /// <param name="sbErr">Erreurs éventuelles.</param>
            public BeforeExportEventArgs(Dictionary<McdBaseDicoKeyEnum, McdItemDescriptor> dicoBase, StringBuilder sbErr)
                : base(dicoBase, sbErr)
            { }
        }

        /// <summary>
        /// Arguments de l'évènement "AfterExport" 
        /// </summary>
        public class AfterExportEventArgs : AfterImportExportEventArgs
        {
            /// <summary>
            /// Constructeur.
            /// </summary>
            /// <param name="dicoBase">Un objet Dictionary[McdBaseDicoKeyEnum, McdItemDescriptor] à importer ou exporté.</param>
            /// <param name="sbErr">Erreurs éventuelles.</param>
            public AfterExportEventArgs(Dictionary<McdBaseDicoKeyEnum, McdItemDescriptor> dicoBase, StringBuilder sbErr)
                : base(dicoBase, sbErr)
            { }
        }

        /// <summary>
        /// Arguments de l'évènement "BeforeImport" 
        /// </summary>
        public class BeforeImportEventArgs : AfterImportExportEventArgs
        {
            /// <summary>
            /// Propriété Cancel. Si true à la fin du handler, l'import n'aura pas lieu.
            /// </summary>
            public bool Cancel;
            /// <summary>
            /// Constructeur.
            /// </summary>
            /// <param name="dicoBase">Un objet Dictionary[McdBaseDicoKeyEnum, McdItemDescriptor] importé ou à exporter.</param>
            /// <param name="sbErr">Erreurs éventuelles.</param>
            public BeforeImportEventArgs(Dictionary<McdBaseDicoKeyEnum, McdItemDescriptor> dicoBase, StringBuilder sbErr)
                : base(dicoBase, sbErr)
            { }
        }

        /// <summary>
        /// Arguments de l'évènement "AfterImport" 
        /// </summary>
        public class AfterImportEventArgs : AfterImportExportEventArgs
        {
            /// <summary>
            /// Constructeur.
            /// </summary>
            /// <param name="dicoBase">Un objet Dictionary[McdBaseDicoKeyEnum, McdItemDescriptor] à importer ou exporté.</param>
            /// <param name="sbErr">Erreurs éventuelles.</param>
            public AfterImportEventArgs(Dictionary<McdBaseDicoKeyEnum, McdItemDescriptor> dicoBase, StringBuilder sbErr)
                : base(dicoBase, sbErr)
            { }
        }


        /// <summary>
        /// Returns true only when the Mcd query, every bulk load and the import script all succeed.
        /// Precondition: the query result must hold at least as many data tables as tableNames, in
        /// the same order, because tables are matched by position. Every failure path either calls
        /// worker.ReportProgress(1, {item, Error}) or, with no worker, sets item.Value to Error.
        /// Success does the same with Ok.
        /// </summary>
        private static bool RunMcdTransfer(McdBaseDicoKeyEnum key, string[] tableNames, McdItemDescriptor item, StringBuilder sbErr, ExclusiveBackgroundWorker worker, McdConnector connector, MercatorSqlConnection sqlConnection, string mcdQuery, string sqlImport)
        {
            if (Globals.ConsoleModeFlag)
                Console.WriteLine(DateTime.Now.ToString("HH:mm:ss,fff") + " DoBaseImport — "
                             + key);

            bool result = true;

            mcdQuery = mcdQuery
                + " /*McdP†*/ " + key.ToString()
                + " /*†McdP*/";


            // The customizer can rewrite the query text only if it implements IStringUpdater; any
            // other customizer, or none, leaves the query unchanged.
            if (Globals.MainInstance.Customizer != null)
            {
                if (Globals.MainInstance.Customizer is IStringUpdater)
                {

                    IStringUpdater instance = (IStringUpdater)Globals.MainInstance.Customizer;
                    mcdQuery = instance.StringUpdate(mcdQuery);
                }
            }
            // A null DataSet means the connector failed and has already written to sbErr. No SQL
            // work is attempted and the method returns false.
            DataSet dsResult = connector.McdExec(key, mcdQuery, sbErr);

            if (dsResult == null)
            {
                if (worker != null)
                    worker.ReportProgress(1, new object[] { item, McdItemDescriptor.McdItemValueEnum.Error });
                else
                    item.Value = McdItemDescriptor.McdItemValueEnum.Error;
                return false;
            }

            #region retraiter l'offset horaire pour chaque DataTable

            // Zero offset by default, so dates are passed through with no shift when the result
            // has no TimeZoneOffsets table.
            var offset = new TimeSpan(0);

            if (dsResult.Tables.Contains("TimeZoneOffsets"))
            {

                TimeSpan FixedTimeZoneOffset = TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now);

                // The offset is the local UTC offset minus the source offset read from the first
                // cell, which must hold a TimeSpan. With local +02:00 and source +01:00, the
                // offset is +01:00.
                var changeTimeZoneBySpan =  FixedTimeZoneOffset - ((TimeSpan)dsResult.Tables["TimeZoneOffsets"].Rows[0][0]);
                offset = changeTimeZoneBySpan;

                // Removed so that only data tables remain and are matched by position with
                // tableNames; otherwise it would occupy an index in the bulk-load loop.
                dsResult.Tables.Remove("TimeZoneOffsets");
            }

            #endregion

            // RecordIndex becomes the row count of the first table. With no tables at all it keeps
            // its previous value.
            if (dsResult.Tables.Count > 0)
                item.RecordIndex = dsResult.Tables[0].Rows.Count;


            // Entry-date tracking applies only to keys named "bIEcritures" followed by the Module
            // of a registered Sig.
            if (MatchesSig(key, "Ecritures"))
            {
                #region "Tatouer" les dates d'entrées à l'import

                if (dsResult.Tables[0].Rows.Count > 0)
                {
                    // Takes the single character at position 5 of the key name. It is used both to
                    // build the aggregate expression, suffix + "MaxEntree" + suffix, and to name
                    // the counter "TatDateEntree" + suffix.
                    string tatSuffix = key.ToString().Substring(5, 1);
                    object maxEntree
                        = dsResult.Tables[0].Compute(string.Format("{0}MaxEntree{0}", tatSuffix), "");

                    // The aggregate result is converted to Int64 before it is stored in ItemCounts
                    // under the suffixed name.
                    ItemCounts.Add("TatDateEntree" + tatSuffix, MercatorApi.Api.ConvertToInt64(maxEntree));
                }
                #endregion
            }

            // The connection must exist and be open before a transaction can start; each check
            // logs the key with its own marker and returns false.
            if (sqlConnection.Connection == null)
            {
                sbErr.AppendLine(key + "/*† 2264 † 1*/");
                if (worker != null)
                    worker.ReportProgress(1, new object[] { item, McdItemDescriptor.McdItemValueEnum.Error });
                else
                    item.Value = McdItemDescriptor.McdItemValueEnum.Error;
                return false;
            }

            if (sqlConnection.Connection.State != ConnectionState.Open)
            {
                // The log line carries the connection state in lower case, for example "closed".
                sbErr.AppendLine(key + "/*† 3879 † " + sqlConnection.Connection.State.ToString().ToLower());
                if (worker != null)
                    worker.ReportProgress(1, new object[] { item, McdItemDescriptor.McdItemValueEnum.Error });
                else
                    item.Value = McdItemDescriptor.McdItemValueEnum.Error;
                return false;
            }


            // Every bulk load and the import script run in this single transaction on the same
            // connection, so they commit or roll back together.
            using (SqlTransaction transaction = sqlConnection.Connection.BeginTransaction())
            {
                using (SqlCommand cmd = new SqlCommand("", sqlConnection.Connection, transaction))
                {                    
                    Int32 tableIndex = 0;
                    foreach (var tableName in tableNames)
                    {

                        // The offset is applied to each table just before it is loaded, and only
                        // to tables named in tableNames.
                        MercatorApi.Api.ApplyDateTimeOffsetToDataTable(dsResult.Tables[tableIndex], offset);

                        // Table i is loaded into "tmp_" + tableNames[i]. A failed load returns at
                        // once, and the uncommitted transaction is rolled back when the using
                        // block disposes it.
                        if (!MercatorApi.Api.BulkDataTable(dsResult.Tables[tableIndex], "tmp_" + tableName, sqlConnection.Connection, transaction, tableName))
                        {
                            sbErr.AppendLine(key + "/*† 2264 † " + tableName + " † 2 " + MercatorApi.Api.GetLastError());
                            if (worker != null)
                                worker.ReportProgress(1, new object[] { item, McdItemDescriptor.McdItemValueEnum.Error });
                            else
                                item.Value = McdItemDescriptor.McdItemValueEnum.Error;
                            return false;
                        }
                        tableIndex++;
                    }

                    // Un StringBuilder pour construire l'ensemble des instructions "SELECT" 
                    // qui évaluent les identifiants de l'import
                    StringBuilder sbSelect = new StringBuilder();
                    foreach (string pNomColonne in new string[] { "IdCompte", "IdLettrage", "IdAuxiliaire" })
                    {
                        foreach (string targetTable in tableNames)
                        {
                            if (sqlImport.Contains("tmp_" + pNomColonne + "::OBJECT_ID"
                                    + " /*†*/ " + targetTable + " /*†*/ "))
                            {

                                // Each SELECT returns the column name and, as XML under a Rows
                                // root with one Row element per row, the CeMcdInno rows whose
                                // TABLE_NAME is the target table. The SELECTs are concatenated
                                // into one batch.
                                sbSelect.AppendFormat(string.Format(
 @"/*McdInno*/ SELECT N'{0}' as colename
                            , (SELECT TABLE_NAME, IdConstraint, TABLE_SCHEMA, CONSTRAINT_SCHEMA, CONSTRAINT_NAME, [Definition]
                                FROM TorlevikCoreDb.dbo.CeMcdInno
                                WHERE TABLE_NAME = N'{1}'
                                FOR XML PATH(N'Row'), ROOT( 'Rows' )
                                ) as tabledef", pNomColonne, targetTable));
                            }
                        }
                    }


                    // With no placeholders found, no lookup is run and the import script is used
                    // unchanged.
                    if (sbSelect.Length > 0)
                    {
                        cmd.CommandText = sbSelect.ToString();
                        DataSet dsIds = MercatorApi.Api.Zselect(
                                sqlConnection.Connection, cmd);

                        // A failed lookup sets sqlImport to null, so the import and the commit are
                        // skipped. The transaction is then rolled back on dispose and the method
                        // returns false.
                        if (dsIds == null)
                        {
                            sbErr.AppendLine(key + "/*† 2270 †*/ " + MercatorApi.Api.GetLastError());
                            if (worker != null)
                                worker.ReportProgress(1, new object[] { item, McdItemDescriptor.McdItemValueEnum.Error });
                            else
                                item.Value = McdItemDescriptor.McdItemValueEnum.Error;
                            sqlImport = null; // On s'arrête là
                            result = false;
                        }
                        else
                        {
                            // Each result table comes from one SELECT. Tables with no rows leave
                            // the script unchanged.
                            foreach (DataTable dtIds in dsIds.Tables)
                            {
                                if (dtIds.Rows.Count > 0)
                                {
                                    // Every occurrence of "tmp_" + trimmed column name + "_" is
                                    // replaced with the second column's value plus "_". For
                                    // example, "tmp_IdCompte_" becomes that value followed by "_".
                                    sqlImport = sqlImport.Replace("tmp_" + dtIds.Rows[0][0].ToString().TrimEnd() + "_"
                                        , "" + dtIds.Rows[0][1] + "_");
                                }
                            }
                        }
                    }


                    if (sqlImport != null)
                    {


                        // The import script gets the same key tag and customizer pass as the Mcd
                        // query, applied after placeholder replacement.
                        sqlImport = sqlImport + " /*McdP†*/ " + key.ToString() + " /*†McdP*/";
                        if (Globals.MainInstance.Customizer != null
                            && Globals.MainInstance.Customizer is IStringUpdater)
                        {
                            IStringUpdater instance = (IStringUpdater)Globals.MainInstance.Customizer;
                            sqlImport = instance.StringUpdate(sqlImport);
                        }
                        cmd.CommandText = sqlImport;

                        // On failure, sbError starts with the last API error text and may gain
                        // foreign-key detail before it is logged.
                        if (!MercatorApi.Api.SqlExec(cmd))
                        {
                            StringBuilder sbError = new StringBuilder(Q.GetLastError());
                            // Only SQL error 547 triggers the constraint lookup; other errors go
                            // straight to the log.
                            if (Q.LastSqlErrorNo == 547)  // Foreign Key Constraint 
                            {
                                // The constraint name is read first between double quotes. If that
                                // does not give a name starting with "FK_Mcd_", it is read again
                                // between single quotes after "Foreign Key Constraint".
                                string sForeignKeyConstraintName = Q.StrExtract(sbError.ToString(), "constraint \"", "\"");

                                if (!sForeignKeyConstraintName.StartsWith("FK_Mcd_"))
                                    sForeignKeyConstraintName = Q.StrExtract(sbError.ToString(), "Foreign Key Constraint '", "'");

                                // Constraint details are looked up only for constraints prefixed
                                // "FK_Mcd_".
                                if (sForeignKeyConstraintName.StartsWith("FK_Mcd_"))
                                {
                                    cmd.CommandText = "SELECT N'/*McdC†*/ DELETE FROM '+ N'[' + dbo.SqlNoSchema(PARENT_OBJECT_NAME) + N'].[' + dbo.SqlNoDot(OBJECT_NAME(referenced_object_id)) + N'] WHERE [' + dbo.SqlNoSchema(PARENT_OBJECT_NAME) + N'].[' + dbo.SqlNoDot(COL_NAME(parent_object_id, parent_column_id)) + N'] = ' + N'' + @Valeur"
                                    + " FROM sys.foreign_key_columns"
                                    + " WHERE OBJECT_NAME(constraint_object_id) = @ForeignKeyConstraintName "
                                    + "";
                                    // The parameter stays attached to cmd for the rest of the
                                    // method, because the same command object is reused.
                                    cmd.Parameters.AddWithValue("@ForeignKeyConstraintName", sForeignKeyConstraintName).SqlDbType = SqlDbType.Char;
                                    DataSet dsForeignKey = MercatorApi.Api.Zselect(sqlConnection.Connection, cmd);
                                    // Detail is added only if the lookup returns at least one row.
                                    // Each row is written as a block built from its FK_Mcd_Error,
                                    // Valeur, FK_Contrainte, FK_OBJECT_NAME and FK_COL_NAME
                                    // fields.
                                    if (dsForeignKey != null)
                                    {
                                        if (dsForeignKey.Tables.Count > 0)
                                            if (dsForeignKey.Tables[0].Rows.Count > 0)
                                            {
                                                sbError.AppendLine();
                                                foreach (DataRow fk in dsForeignKey.Tables[0].Rows)
                                                {
                                                    sbError.AppendFormat("MS T-SQL ERROR 547 - COMMANDE PREALABLE OBLIGATOIRE :const{0}\r\n Valeur de la clé étrangère incorrecte :const{1}\r\n Nom de la contrainte     :const{2}\r\n table           :const{3}\r\n colonne         :const{4}\r\n \r\n",
                                                        fk["FK_Mcd_Error"], fk["Valeur"], fk["FK_Contrainte"], fk["FK_OBJECT_NAME"], fk["FK_COL_NAME"]);
                                                }
                                            }
                                    }

                                }
                            }


                            #region Si l'import SQL échoue, une erreur. "Rollback" de sécurité
                            // The log entry holds the key, the error text and the full import
                            // script that was run, so the failing statement can be inspected.
                            sbErr.AppendLine(key + "/*† 2271 †*/ "
                                + sbError.ToString()
                                + "/*†2272†*/if (sqlImport != null) { " + sqlImport + "; }  ");
                            #endregion

                            // The rollback happens before the Error status is reported, so
                            // observers never see an error while the transaction is still open.
                            MercatorApi.Api.SafeRollback(transaction);
                            if (worker != null)
                                worker.ReportProgress(1, new object[] { item, McdItemDescriptor.McdItemValueEnum.Error });
                            else
                                item.Value = McdItemDescriptor.McdItemValueEnum.Error;
                            result = false;
                        }
                        else
                        {
                            // The commit happens before the Ok status is reported.
                            MercatorApi.Api.SafeCommit(transaction);
                            if (worker != null)
                                worker.ReportProgress(1, new object[] { item, McdItemDescriptor.McdItemValueEnum.Ok });
                            else
                                item.Value = McdItemDescriptor.McdItemValueEnum.Ok;
                        }


                    }
                }
            }


            return result;

        }

        /// <summary>
        /// Returns true only when the key's name equals "bI" + prefix + the Module of some
        /// registered SigBase. The StartsWith test rejects non-matching keys without scanning the
        /// registry.
        /// </summary>
        private static bool MatchesSig(McdBaseDicoKeyEnum key, string prefix)
        {
            string keyName = key.ToString();
            if (!keyName.StartsWith("bI" + prefix))
                return false;
            foreach (SigBase sig in _SigsStatic.SigRegistry)
            {
                if (keyName == "bI" + prefix + sig.Module)
                    return true;
            }
            return false;
        }
    }
}
