/*
 * Works with the open data-sheet forms of this entity's module and runs per-record scripts over
 * its rows in SQL Server. The form helpers scan Application.OpenForms for SigForm instances of the
 * same module in Normal mode, and either close them or return one, with a picker dialog when
 * several are open. ApplyDeviceScripts asks for several confirmations, then fetches a script from
 * the database and runs it through ExecuteSqlForRows on its own connection, once for each matching
 * row of the period table. ScriptsApplyToSomeRecords rewrites a request to target a name built
 * from Api.Ident() and reads its rows back, in batches of 1000 when there are many. It passes each
 * row to a HandleData method loaded from an assembly stored in the row, then batches an UPDATE for
 * every row that method changed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using MercatorApi;
using MercatorController;
using RennoRio.Forms.Sig;
using RennoRio.MovableControls.Tools;
using RennoRio.Forms.Sig.SigClasses;

namespace RennoRio.Sig
{
    public abstract partial class SigBase
    {
        /// <summary>	
        /// Permet de fermer les fiches d'une entité (en mode Codification) précise
        /// </summary> 
        public bool CloseAllSigForms()
        {
            // Forms are gathered first and closed afterwards, because closing a form while
            // enumerating Application.OpenForms would change the collection during the loop.
            List<Form> _openSigFormsToClose = new List<Form>();

            foreach (Form op in Application.OpenForms)
            {
                if (op is SigForm)
                {
                    var _sigForm = ((SigForm)op);
                    // Only forms of this entity's module in Normal mode are closed; forms in any
                    // other mode stay open.
                    if (_sigForm.SigData.Module == moduleKind)
                    {
                        if (_sigForm.Mode == SigFormMode.Normal)
                        {
                            _openSigFormsToClose.Add(op);
                        }
                    }
                }
            }

            foreach (var _formToClose in _openSigFormsToClose)
            {
                // The form is brought to the front before closing so that any prompt it raises
                // while closing is visible to the user.
                _formToClose.BringToFront();
                _formToClose.Close();
            }

            // A second scan checks whether a matching form survived Close, for example because it
            // cancelled its own closing; in that case the method reports false.
            foreach (Form op in Application.OpenForms)
            {
                if (op is SigForm)
                {
                    var _sigForm = ((SigForm)op);
                    if (_sigForm.SigData.Module == moduleKind)
                    {
                        if (_sigForm.Mode == SigFormMode.Normal)
                        {
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        public SigForm SelectSigForm()
        {
            // The parameterless overload shows the "no sheet open" message and never opens a new
            // form.
            return SelectSigForm(false, false);
        }

        public SigForm SelectSigForm(bool ignore_noSigFormOpen)
        {
            return SelectSigForm(ignore_noSigFormOpen, false);
        }

        public SigForm SelectSigForm(bool ignore_noSigFormOpen, bool openNewFormIfNone)
        {
            // Each candidate form is paired with a label shown in the picker dialog when more than
            // one form matches.
            List<KeyValuePair<SigForm, string>> _appendedItems = new List<KeyValuePair<SigForm, string>>();
            
            foreach (Form _form in Application.OpenForms)
            {
                if ((_form is SigForm))
                {
                    SigForm _sigForm = ((SigForm)_form);
                    if (_sigForm.SigData.Module == moduleKind)
                    {
                        if (_sigForm.Mode == SigFormMode.Normal)
                        {
                            // The label joins two columns of the form's row, named from the first
                            // letter of the module; for STOCK this gives "S_NOM | _NOM_M", and for
                            // other modules it is the first letter followed by _NOM and _NOMA.
                            KeyValuePair<SigForm, string> _appendedItem = 
                                new KeyValuePair<SigForm, string>(_sigForm, 
                                                                  _sigForm.DataSourceRow[moduleKind.ToString().Substring(0, 1) + "_NOM"] +
                                                                  " | " +
                                                                  _sigForm.DataSourceRow[moduleKind == _SigEnum.STOCK ? "_NOM_M" : (moduleKind.ToString().Substring(0, 1) + "_NOMA")]);

                            _appendedItems.Add(_appendedItem);
                        }
                    }
                }
            }

            if (_appendedItems.Count == 0)
            {
                // When no form is open and the caller asked for one, rows of the module's V_ view
                // are read, filtered by the department clause and sorted by DefaultTri, and the
                // result of Read is returned instead of an open form.
                if (openNewFormIfNone == true)
                {
                    var _whereClause = "";
                    // The where clause starts empty, and the WHERE keyword is added only if
                    // AddDeptNiveauInWhereClause filled it.
                    this.AddDeptNiveauInWhereClause(ref _whereClause);

                    var sql = "SELECT" +
                                  this.FieldsListForSelectRtrim +
                              " FROM V_" + moduleKind.ToString() + " (nolock) " +
                                  (_whereClause == "" ? "" : " WHERE " + _whereClause) + 
                              " order by " + 
                                  this.DefaultTri;

                    var _dss = Api.Zselect(Globals.RepDataValue, sql);
                    // A null dataset is treated as a failed query, and the caller gets null.
                    if (_dss == null)
                        return null;
                    return Read(_dss.Tables[0]);
                }
            }

            // Reached with no open form when openNewFormIfNone is false, because the branch above
            // returns whenever it runs.
            if (_appendedItems.Count == 0)
            {
                // The message is shown unless the caller asked to stay silent; null is returned in
                // both cases.
                if (ignore_noSigFormOpen != true)
                {
                    Dialogs.Stop(string.Format(_Divers.Iif_langue(Globals.Langue, "Il n'y a aucune fiche ouverte", "There is no data sheet currently opened", "Es ist kein Datenzettel geöffnet"), _SigsStatic.SigByModule(moduleKind).Caption[Globals.Langue]));
                }
                return null;
            }

            if (_appendedItems.Count == 1)
            {
                // A single match is returned directly without showing the picker.
                return (_appendedItems[0]).Key;
            }

            // With two or more matches the user chooses in a modal dialog; closing it with
            // anything other than OK returns null.
            using (Dialogs2.SignaturePageForm m = new Dialogs2.SignaturePageForm(_appendedItems))
            {
                if (m.ShowDialog(Globals.iw) == DialogResult.OK)
                {
                    return m.selectedSigForm;
                }
            }
            return null;
        }

        internal void ApplyDeviceScripts()
        {
            // Each of the three confirmations and the device prompt can end the operation before
            // any connection is opened.
            if (!Dialogs.AnswerYesNo(string.Format(_Divers.Iif_langue(Globals.Langue, "Si vous vous apprêtez à calculer la somme des mouvements pour tous les enregistrements ", "You are going to compute the sum of transactions for every record in ", "Sie sind dabei, für alle Datensätze die Summe der Bewegungen zu errechnen "), Caption[Globals.Langue])))
                return;

            if (!Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, "Il est grandement conseillé d'être le seul utilisateur de l'application (pour l'instant) sur la session ouverte. Continuer ?", "It's greatly advised to be the only user of the TorlevikApp (currently) in the current session. Continue ?", "Es ist erheblich anzuraten, daß der Benutzer der einzige Benutzer der Anwendung (derzeit) in der geöffneten Sitzung ist. Fortfahren ?")))
                return;

            if (!Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, "L'opération pourra être longue selon le nombre d'éléments. Il vous est conseillé de procéder à une analyse / blocage (selon le type de base de données, menu Outils/Base de données) des tables concernées : fiches, mouvements et/ou pièces. Continuer ?", "The operation could last depending on the quantity of data. It's advised to analyze and protect (depending on the type of database, menu Tools/Database) the concerned tables : master data, transactions or reports. Continue ?", "Die Operation könnte je nach Anzahl der Daten dauern. Es wird empfohlen, die entsprechenden Tabellen zu analysieren und zu schützen (je nach Art der Datenbank, Menü Extras / Datenbank): Stammdaten, Transaktionen oder Berichte. Fahren Sie fort?")))
                return;
            
            if (!MovableStatic.askDevice(moduleKind.ToString(), true))
                return;

            // A dedicated connection is opened for this run and closed on each exit path below
            // once it exists.
            MercatorSqlConnection torlevikSqlConnection = new MercatorSqlConnection(Globals.RepDataValue, true);

            if (torlevikSqlConnection.Connection == null)
            {
                // A connection object without a live Connection is abandoned, and nothing is run.
                torlevikSqlConnection = null;
                return;
            }

            // The device status text returned by GetDeviceStatus is inserted into the column name
            // that is selected.
            string _requestIdSigsForFixStocks = "SELECT f" + _Divers.GetDeviceStatus("", true) + "_idstockcalc FROM V_ (nolock) ";

            // The module name is passed as the parameter "m" of type Char.
            DataSet _dsIdsSigsForFixStocks = Api.Zselect(torlevikSqlConnection, _requestIdSigsForFixStocks, new MercatorSqlParam("m", moduleKind.ToString(), SqlDbType.Char));

            if (_dsIdsSigsForFixStocks == null)
            {
                torlevikSqlConnection.Connection.Close();
                torlevikSqlConnection.Connection.Dispose();
                return;
            }

            // The script to run comes from the SQL_Script_modif column of the first returned row;
            // its "SELECT " is turned into "SELECT TOP 0 " and the token "dim_3@f" into "0@f"
            // before execution.
            _requestIdSigsForFixStocks = _dsIdsSigsForFixStocks.Tables[0].Rows[0]["SQL_Script_modif"].ToString().Replace("SELECT ", "SELECT TOP 0 ")
                .Replace("dim_3@f", "0@f");

            // The script runs once per matching row of the table returned by LoadPeriodTable.
            ExecuteSqlForRows(_requestIdSigsForFixStocks, torlevikSqlConnection, _Divers.LoadPeriodTable());
            torlevikSqlConnection.Connection.Close();
            torlevikSqlConnection.Connection.Dispose();

            // A final message is shown after the connection is closed, whether or not each row's
            // execution succeeded.
            Dialogs.Stop(Api.Iif_langue(Globals.Langue, 14));
        }

        /// <summary>
        /// Runs one SQL command repeatedly, binding every column of the current row of idSigsTable
        /// as a parameter named "@" plus the column name.
        /// </summary>
        private void ExecuteSqlForRows(string sqlCode, MercatorSqlConnection torlevikSqlConnection, DataTable idSigsTable)
        {
            // The "@n_schema" token is removed from the script, and the single command is reused
            // for every row.
            using (var _cmdGetIdStockInTemp = new SqlCommand(sqlCode.Replace("@n_schema", ""), torlevikSqlConnection.Connection))
            {
                foreach (DataRow idrow in idSigsTable.Rows)
                {
                    // Only rows whose f_fieldName equals "F" followed by the module name are
                    // executed; all other rows are ignored.
                    if (idrow["f_fieldName"].ToString() == ("F" + moduleKind.ToString()))
                    {
                        string idField = idrow["fieldName"].ToString().Trim();

                        // A row with a non-empty fieldName that is not a key of _fieldList is
                        // skipped, while a row with an empty fieldName is still executed.
                        if (idField != "" && !_fieldList.ContainsKey(idField))
                        {
                            continue;
                        }

                        foreach (DataColumn _idsCol in idSigsTable.Columns)
                        {
                            _cmdGetIdStockInTemp.Parameters.AddWithValue("@" + _idsCol.ColumnName, idrow[_idsCol]);
                        }

                        // The first failed execution stops the loop, so later rows are not run.
                        if (!Api.SqlExec(_cmdGetIdStockInTemp))
                            break;

                        // Parameters are cleared after each row because the next row adds the same
                        // names again, and duplicate parameter names would make the command
                        // invalid.
                        _cmdGetIdStockInTemp.Parameters.Clear();
                    }
                }
            }
        }

        public bool ScriptsApplyToSomeRecords(string reqSql, MercatorSqlConnection torlevikSqlConnection, SqlTransaction transac, bool showProgressBar, bool countRecords, ref int n_record)
        {
            // Forwards to the SqlConnection overload using the connection wrapped by the
            // MercatorSqlConnection.
            return ScriptsApplyToSomeRecords(reqSql, torlevikSqlConnection.Connection, transac, showProgressBar, countRecords, ref n_record);
        }

        /// <summary>
        /// Returns true when every batch of updates ran; n_record is only incremented and never
        /// reset, so it accumulates across calls that pass the same variable.
        /// </summary>
        public bool ScriptsApplyToSomeRecords(string reqSql, SqlConnection sqlConnection, SqlTransaction transac, bool showProgressBar, bool countRecords, ref int n_record)
        {
            using (var _cmdSigs = new SqlCommand("", sqlConnection, transac))
            {
                // t is built from a fresh identifier and names the row set that the batch reads
                // below query as V_ followed by t.
                string t = "Fix" + Api.Ident();
                if (Globals.SqlMajorVersion < 11)
                {
                    // Before SQL Server major version 11, the "@n_table" token is replaced by a
                    // marker that contains the module's lower-case first letter.
                    reqSql = reqSql.Replace("@n_table", string.Format(" ###Fix_Module_{0}###fix_@id_device ", Letter1.ToLower()));
                }

                // References to the module's V_ view, in upper or lower case, are redirected to a
                // marker followed by t and the view name, and the same marker with t is appended
                // at the end.
                reqSql = reqSql.Replace("V_" + Module.ToString(), " ###Fix_id_device### " + t + "_V_" + Module.ToString())
                               .Replace("V_" + Module.ToString().ToLower(), " ###Fix_id_device### " + t + "_V_" + Module.ToString());

                reqSql = reqSql + " ###Fix_id_device###" + t;

                string _xLookUpString_technicalField = MercatorController.xFunctions.xLookUpString(
                        "SQL_TechnicalField",
                        "NIV_ID",
                        moduleKind.ToString() + "_1Z",
                        "").TrimEnd();

                // If a technical field is configured for the module's _1Z level, the literal text
                // "fie.@field_name=@c" is replaced by a comparison of "@field_name+'.importance'"
                // with that value.
                if (_xLookUpString_technicalField != "")
                {
                    reqSql = reqSql.Replace(

                        string.Format("fie.@field_name=@c", moduleKind.ToString().ToLower()),

                        string.Format("@field_name+'.importance'='{0}'", _xLookUpString_technicalField)
                    );
                }
                _cmdSigs.CommandText = reqSql;
                DataSet dsSigs = Api.Zselect(sqlConnection, _cmdSigs);
                if (dsSigs == null)
                {
                    return false;
                }

                // The first query must return a count in column N of its first row; that count
                // sizes the progress bar and chooses between reading in one pass or in batches.
                int n0 = Convert.ToInt32(dsSigs.Tables[0].Rows[0]["N"]);

                if (showProgressBar == true)
                {
                    Progress.ProgressCreate(n0);
                }

                // Batches of 1000 rows are used only when there are more than 1000 rows and the
                // server major version is at least 9. For example, with n0 = 2500 the loop runs
                // for ii = 1, 2 and 3 and reads from offsets 0, 1000 and 2000.
                bool multiple1000 = n0 > 1000 && !(Globals.SqlMajorVersion < 9);
                bool hasException = false;
                string assemblyName = null;
                System.Reflection.Assembly assemblyForSqlCLR = null;
                System.Type typeSqlStoredProcedure = null;
                int ii = 0;
                do
                {
                    ii++;
                    // Without batching, the whole set is read once with update locks, whatever the
                    // server version.
                    if (multiple1000 == false && Globals.SqlMajorVersion < 11)
                    {
                        _cmdSigs.CommandText = string.Format("SELECT * FROM V_{0} WITH(UPDLOCK)", t);
                    }
                    else if (multiple1000 == false && Globals.SqlMajorVersion >= 11)
                    {
                        _cmdSigs.CommandText = string.Format("SELECT * FROM V_{0} WITH(UPDLOCK)", t);
                    }
                    else if (Globals.SqlMajorVersion >= 11)
                    {
                        // From version 11 on, batching uses OFFSET/FETCH ordered by f_id, so each
                        // batch needs a stable f_id order.
                        _cmdSigs.CommandText = string.Format("SELECT * FROM V_{0} WITH(UPDLOCK) ORDER BY f_id OFFSET @i_n1000 ROWS FETCH NEXT @i_1000 ROWS ONLY;", t);
                        _cmdSigs.Parameters.Clear();
                        SqlParameter _param = _cmdSigs.Parameters.AddWithValue("i_1000", 1000);
                        // On version 11 and above, i_n1000 receives the number of rows already
                        // read and is used as the offset.
                        SqlParameter _param1 = _cmdSigs.Parameters.AddWithValue("i_n1000", (ii - 1) * 1000);
                    }
                    else
                    {
                        // Before version 11, a batch is the first 1000 rows by f_id that are not
                        // among the first (ii - 1) * 1000 f_id values.
                        _cmdSigs.CommandText = string.Format("SELECT TOP (@i_1000) * FROM V_{0} WITH(UPDLOCK) WHERE f_id NOT IN (SELECT TOP (@i_n1000) f_id FROM V_{0} ORDER BY f_id) ORDER BY f_id;", t);
                        _cmdSigs.Parameters.Clear();
                        SqlParameter _param2 = _cmdSigs.Parameters.AddWithValue("i_1000", 1000);
                        SqlParameter _param3 = _cmdSigs.Parameters.AddWithValue("i_n1000", (ii - 1) * 1000);
                    }

                    // If any batch read fails, the progress bar is removed and false is returned;
                    // updates from earlier batches have already been sent.
                    dsSigs = Api.Zselect(sqlConnection, _cmdSigs);
                    if (dsSigs == null)
                    {
                        if (showProgressBar == true)
                        {
                            Progress.ProgressDestroy();
                        }
                        return false;
                    }

                    Api.TrimEndDataSet(dsSigs);
                    // AcceptChanges marks every row as unchanged, so that only rows later edited
                    // by HandleData show the Modified state checked below.
                    dsSigs.Tables[0].AcceptChanges();

                    using (var mSC = new Api.MultipleSqlCommand(sqlConnection, transac))
                    {
                        // Parameter names are kept as written, because each name already carries
                        // the row number suffix.
                        mSC.IncrementNameOfParameters = false;

                        if (keyField.Contains("--AZUREOPTION:ALWAYSTEMPTABLE"))
                        {
                            int idx = keyField.IndexOf("--AZUREOPTION:ALWAYSTEMPTABLE");
                            // When keyField holds this marker, the start of keyField ending just
                            // past the marker is used as the TopScript of the batch.
                            mSC.TopScript = Api.Left(keyField, idx + 31);
                        }

                        // row_ numbers only the modified rows of this batch and makes their
                        // parameter names unique within the batch.
                        int row_ = 1;

                        foreach (DataRow sigsSelectRow in dsSigs.Tables[0].Rows)
                        {
                            if (showProgressBar == true)
                            {
                                Progress.ProgressIncrement(1);
                            }

                            // The assembly is loaded again only when the row names a different
                            // assembly than the previous row; consecutive rows with the same name
                            // reuse the loaded type.
                            if (assemblyName != sigsSelectRow[Letter1 + "_ASSEMBLY_MANAGED_NAME"].ToString())
                            {
                                assemblyForSqlCLR = null;
                                typeSqlStoredProcedure = null;

                                // A row without assembly bytes, or with an empty array, is skipped
                                // entirely. Because assemblyName is left unchanged, the next row
                                // with that name tries to load it again.
                                if (sigsSelectRow["_ASSEMBLY_MANAGED"] == DBNull.Value)
                                    continue;

                                byte[] assemblyBinaryFile = (byte[])sigsSelectRow["_ASSEMBLY_MANAGED"];

                                string assemblyType = sigsSelectRow["_ASSEMBLY_MANAGED_TYPE"].ToString();

                                if (assemblyBinaryFile.Length == 0)
                                    continue;

                                assemblyName = sigsSelectRow[Letter1 + "_ASSEMBLY_MANAGED_NAME"].ToString();

                                try
                                {
                                    // The assembly is loaded from the bytes stored in the row, and
                                    // the type StoredProcedures. followed by the row's type name
                                    // must exist, or an exception is raised.
                                    assemblyForSqlCLR = System.Reflection.Assembly.Load(assemblyBinaryFile);
                                    typeSqlStoredProcedure = assemblyForSqlCLR.GetType("StoredProcedures." + assemblyType, true, false);
                                }
                                catch (Exception ex)
                                {
                                    Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Echec du Test (CLR MANAGED)", "Test (CLR MANAGED) failure : ", "Scheitern des Tests (CLR MANAGED)") + "\t" +
                                                 ex.Message + (ex.InnerException != null ? "\t" + ex.InnerException.Message : ""));
                                    // On a load failure the message is shown and the row is
                                    // skipped. The cached type stays null, so later rows with the
                                    // same name are not run either.
                                    continue;
                                }
                            }

                            if (assemblyForSqlCLR != null && typeSqlStoredProcedure != null)
                            {
                                try
                                {
                                    MethodInfo method = typeSqlStoredProcedure.GetMethod("HandleData");
                                    // The static HandleData method receives the DataRow itself,
                                    // and any edits it makes to the row decide whether an UPDATE
                                    // is produced.
                                    var result = method.Invoke(null, new object[] { sigsSelectRow });
                                }
                                catch (Exception ex)
                                {
                                    Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Echec du Test (CLR UNMANAGED)", "Test (CLR  UNMANAGED) failure : ", "Scheitern des Tests (CLR UNMANAGED)") + "\t" +
                                                 ex.Message + (ex.InnerException != null ? "\t" + ex.InnerException.Message : ""));
                                    // A failure inside HandleData skips only this row; processing
                                    // continues with the next one.
                                    continue;
                                }
                            }
                            
                            // Only rows changed since AcceptChanges are written back, and only
                            // those are counted in n_record.
                            if (sigsSelectRow.RowState == DataRowState.Modified)
                            {
                                if (countRecords == true)
                                {
                                    n_record++;
                                }

                                if (dsSigs.Tables[0].Columns.Contains(Letter1 + "_CTJ"))
                                {
                                    // The row's _CTJ value is set to today in memory, while the
                                    // UPDATE sets that column with GETDATE() on the server.
                                    sigsSelectRow[Letter1 + "_CTJ"] = DateTime.Today;
                                }

                                var _requestModifySig = new StringBuilder();

                                _requestModifySig.AppendFormat("UPDATE {0} SET", moduleKind);

                                // SET clauses are built from the column list: _CTJ becomes
                                // GETDATE(), and every other column starting with the module
                                // letter and _F becomes a parameter.
                                foreach (DataColumn fieldNameColumn in dsSigs.Tables[0].Columns)
                                {
                                    if (fieldNameColumn.ColumnName.ToUpper() == Letter1 + "_CTJ")
                                    {
                                        _requestModifySig.AppendFormat(" {0}=GETDATE(),", fieldNameColumn.ColumnName.ToLower());
                                    }
                                    else if (fieldNameColumn.ColumnName.ToUpper().StartsWith(Letter1 + "_F"))
                                    {
                                        if (fieldNameColumn.ColumnName.ToUpper() != Letter1 + "_F0" && fieldNameColumn.ColumnName.ToUpper() != Letter1 + "_FATHER")
                                        {
                                            // Every _F column except _F0 and _FATHER is updated. Parameters
                                            // carry the row number as a suffix, for example
                                            // @x_f2_3 for column X_F2 on the third modified row.
                                            _requestModifySig.AppendFormat(" {0}=@{0}_{1},", fieldNameColumn.ColumnName.ToLower(), row_);
                                        }
                                    }
                                }

                                // Removes the trailing comma left after the last SET clause.
                                _requestModifySig.Length -= 1;

                                // The WHERE parameter carries the row number like the SET
                                // parameters and binds the _F0 parameter added below.
                                _requestModifySig.AppendFormat(" WHERE {0}_f0=@{0}_f0_{1}", Letter1.ToLower(), row_);

                                // Each row gets its own command with its row-suffixed parameters,
                                // and the commands are collected into the batch so they run
                                // together.
                                using (var _cmdModifySig = new SqlCommand(_requestModifySig.ToString(), sqlConnection))
                                {
                                    if (transac != null)
                                    {
                                        _cmdModifySig.Transaction = transac;
                                    }
                                    _cmdModifySig.Parameters.Clear();
                                    // Parameters are added for every _F column except _FATHER;
                                    // unlike the SET list, this includes _F0, which the WHERE
                                    // clause needs.
                                    foreach (DataColumn fieldNameColumn in dsSigs.Tables[0].Columns)
                                    {
                                        if (fieldNameColumn.ColumnName.ToUpper().StartsWith(Letter1 + "_F"))
                                        {
                                            if (fieldNameColumn.ColumnName.ToUpper() != Letter1 + "_FATHER")
                                            {
                                                SqlParameter _param = _cmdModifySig.Parameters.AddWithValue("@" + fieldNameColumn.ColumnName.ToLower() + "_" + row_.ToString(), sigsSelectRow[fieldNameColumn]);
                                            }
                                        }
                                    }

                                    mSC.Add(_cmdModifySig);
                                }
                                row_++;
                            }
                        }

                        // When keyField contains this marker, the batch gets an extra parameter
                        // with that name, valued by ModifTagCurrent(true).
                        if (keyField.Contains("--ApiMultipleSqlCommandParam"))
                        {
                            mSC.ExtraParameters = new SqlParameter[] { new SqlParameter("--ApiMultipleSqlCommandParam", ModifTagCurrent(true)) };
                        }

                        // The whole batch of updates runs at once, and a failure ends the paging
                        // loop so that no further batch is read.
                        if (!mSC.Execute())
                        {
                            hasException = true;
                        }
                    }
                }
                while (multiple1000 == true && hasException == false && n0 > ii * 1000);

                // The progress bar is removed after the last batch, whether it succeeded or
                // failed.
                if (showProgressBar == true)
                {
                    Progress.ProgressDestroy();
                }

                return !hasException;
            }
        }
    }
}
