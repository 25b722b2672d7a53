/*
 * Saves the record shown in a SigForm to the database for one SigBase module. Write first lets
 * every form control prepare, runs customizer validation and content checks, and asks for
 * confirmation. For a new record it then runs module-specific duplicate checks and gets an id from
 * NewId. It turns every column of the form's source table into parameters of one SqlCommand, which
 * may be extended with TACT and XLEAD SQL fragments, and runs it together with each writable
 * control in a single transaction that is committed only if all succeed. After commit it accepts
 * pending changes, moves or copies linked folders, flags other open forms showing the same record,
 * and pushes the saved row into open booking and billing forms.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Windows.Forms;


using MercatorApi;
using MercatorController;
using MercatorFreedelity;
using MercatorHtml;

using RennoRio.ICustomizers;
using RennoRio.MovableControls.Interfaces;
using RennoRio.MovableControls;
using RennoRio.Forms;
using RennoRio.Forms.Sig;
using RennoRio.Forms.Sig.SigObjects;

namespace RennoRio.Sig
{
    /// <summary>
    /// Fonction de saisie
    /// </summary>
    #region Sig
    public abstract partial class SigBase
    {
        /// <summary>
        /// Enregistrer dans la DB
        /// </summary>
        /// <param name="ignoreConfirm">Pas de confirmation</param>
        /// <returns>true si c'est Ok, false sinon</returns>
        public bool Write(SigForm sigForm, bool ignoreConfirm)
        {
            // RunRandomCheck is called with the current time only when a form is supplied.
            if (sigForm != null)
            {
                _Divers.RunRandomCheck(DateTime.Now);
            }

            // Every control in ControlsByName is cast to IMovableControl, so each one must
            // implement it. OnBeforeWrite runs before IsModified is evaluated, so anything a
            // control changes in the row at this point counts as a modification.
            foreach (Control mc in sigForm.ControlsByName.Values)
            {
                IMovableControl movable = (IMovableControl)mc;
                movable.OnBeforeWrite(new EventArgs());
            }

            // Customizer validation runs only for a modified record and only when the customizer
            // implements IFormValidateCustomizer. A false answer aborts the save with false before
            // the content checks or any dialog.
            bool isModified = IsModified(sigForm);
            if (isModified && customizer != null)
            {
                if (customizer is IFormValidateCustomizer)
                {
                    IFormValidateCustomizer ev = (IFormValidateCustomizer)customizer;
                    if (!ev.FormValidateCustomize(sigForm))
                    {
                        return false;
                    }
                }
            }

            // The module name is captured here and later combined with SIG.Sig into
            // Api.ZstoperrorString1, just before the SQL runs.
            string oldcode = moduleKind.ToString();

            // ContentIsOk runs for modified and unmodified records alike, and failing it returns
            // false with nothing saved.
            if (!ContentIsOk(sigForm))
            {
                return false;
            }

            // res starts true, so an unmodified record that passes the checks skips every block
            // below and returns true without touching the database.
            bool res = true;

            // These flags stay all false unless the form was opened from an XLEAD helper. In that
            // case the whole array is replaced by the dialog's checkedStates, so every XLEAD
            // branch that tests a flag for true is skipped when no dialog was shown.
            bool[] xLeadParams = new bool[5];
            xLeadParams[0] = false;	// Mettre à jour la pièce
            xLeadParams[1] = false; // Mettre à jour les réservations
            xLeadParams[2] = false; // Mettre à jour les alertes
            xLeadParams[3] = false; // Etablir des rotations à partir de la pièce 
            xLeadParams[4] = false; // LIV/FOU

            // newRec decides whether anything is written. With ignoreConfirm a modified record is
            // saved without asking. Otherwise the user is asked: No reloads the record and returns
            // true, which discards the edits without reporting a failure.
            bool newRec = false;
            if (isModified && ignoreConfirm)
            {
                newRec = true;
            }
            else if (isModified)
            {
                if (Dialogs.AnswerYesNo(Api.Iif_langue(Globals.Langue, 9)))
                {
                    newRec = true;
                }
                else
                {
                    sigForm.ReloadRecord();
                    return res;
                }
            }

            if (newRec)
            {
                // For stock articles CheckGammes must accept the current row before either an
                // insert or an update can go ahead.
                if (this.Module == _SigEnum.STOCK)
                {
                    if (!((SigStock)this).CheckGammes(sigForm.DataSourceRow))
                    {
                        return false;
                    }
                }

                // insert records whether the row is new. It selects insertSql rather than keyField
                // as the command text, and after a failed write it causes the id that was just
                // assigned to be cleared.
                bool insert = false;
                // A blank id column, named Letter1 followed by Id, marks a new record. Only then
                // are the duplicate checks run, a new id generated and the creation fields filled.
                if (sigForm.DataSourceRow[Letter1 + "Id"].ToString().Trim() == "")
                {
                    // Each check below needs its parameter key in ParamsMap and the value X in
                    // Params. A missing key or any other value skips the check entirely.
                    if (this.Module == _SigEnum.CLI)
                    {
                        if (Globals.ParamsMap.ContainsKey("CTRLCLICUSTUE"))
                        {
                            if (Globals.Params["CTRLCLICUSTUE"] == "X")
                            {
                                // A non-empty xLookUp result for the entered CustId means a record
                                // with that id already exists. Cancel on the prompt aborts the
                                // save; OK goes on with the insert regardless.
                                if (xFunctions.xLookUp(Module.ToString(), "CustId", sigForm.DataSourceRow["CustId"].ToString(), "CustId").ToString() != "")
                                {
                                    if (!Dialogs.AnswerOkCancel(_Divers.Iif_langue(Globals.Langue, "Ce client est un client utilisateur.",  "This customer is a user client, cancel in order to avoid corruption.", "Este cliente es un cliente usuario, cancelar para evitar corromper.")))
                                    {
                                        return false;
                                    }
                                }
                            }
                        }
                    }

                    if (this.Module == _SigEnum.CLI)
                    {
                        if (Globals.ParamsMap.ContainsKey("CTRLCLISERIAL"))
                        {
                            if (Globals.Params["CTRLCLISERIAL"] == "X")
                            {
                                // A blank serial is not checked. Otherwise a match on CustSerial
                                // in the module's table triggers the "already used" warning, and
                                // Cancel aborts.
                                if (sigForm.DataSourceRow["CustSerial"].ToString().Trim() != "")
                                {
                                    if (xFunctions.xLookUp(Module.ToString(), "CustSerial", sigForm.DataSourceRow["CustSerial"].ToString(), "CustId").ToString() != "")
                                    {
                                        if (!Dialogs.AnswerOkCancel(_Divers.Iif_langue(Globals.Langue, "Ce numéro libre est déjà utilisé.", "This free serial is already used.", "Este numero libre ya se utiliza.")))
                                        {
                                            return false;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    if (this.Module == _SigEnum.FOU)
                    {
                        if (Globals.ParamsMap.ContainsKey("CTRLFOUCUSTUE"))
                        {
                            if (Globals.Params["CTRLFOUCUSTUE"] == "X")
                            {
                                // This is the same existence test for suppliers on SuppId, and it
                                // shows the same warning text as the customer check.
                                if (xFunctions.xLookUp(Module.ToString(), "SuppId", sigForm.DataSourceRow["SuppId"].ToString(), "SuppId").ToString() != "")
                                {
                                    if (!Dialogs.AnswerOkCancel(_Divers.Iif_langue(Globals.Langue, "Ce client est un client utilisateur.",  "This customer is a user client, cancel in order to avoid corruption.", "Este cliente es un cliente usuario, cancelar para evitar corromper.")))
                                    {
                                        return false;
                                    }
                                }
                            }
                        }
                    }

                    if (this.Module == _SigEnum.FOU)
                    {
                        if (Globals.ParamsMap.ContainsKey("CTRLFOUSERIAL"))
                        {
                            if (Globals.Params["CTRLFOUSERIAL"] == "X")
                            {
                                // The supplier serial check mirrors the customer one: a blank
                                // SuppSerial is skipped, and a match found through xLookUp asks
                                // whether to continue.
                                if (sigForm.DataSourceRow["SuppSerial"].ToString().Trim() != "")
                                {
                                    if (xFunctions.xLookUp(Module.ToString(), "SuppSerial", sigForm.DataSourceRow["SuppSerial"].ToString(), "SuppId").ToString() != "")
                                    {
                                        if (!Dialogs.AnswerOkCancel(_Divers.Iif_langue(Globals.Langue, "Ce numéro libre est déjà utilisé.", "This free serial is already used.", "Este numero libre ya se utiliza.")))
                                        {
                                            return false;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    if (this.Module == _SigEnum.STOCK)
                    {
                        if (Globals.ParamsMap.ContainsKey("CTRLARTCUSTUE"))
                        {
                            if (Globals.Params["CTRLARTCUSTUE"] == "X")
                            {
                                // For stock, xLookUp returns the YesNo column of a matching
                                // article. Any non-empty string triggers the warning, so the test
                                // is whether a match exists, not what the flag contains.
                                if (xFunctions.xLookUp(Module.ToString(), "ArtCde", sigForm.DataSourceRow["ArtCde"].ToString(), "YesNo").ToString() != "")
                                {
                                    if (!Dialogs.AnswerOkCancel(_Divers.Iif_langue(Globals.Langue, "Cet article est en famille d'articles utilisateur.",  "This article is in a user family article, cancel in order to avoid corruption.", "Este articulo es un en familia de articulos del usuario, cancelar para evitar corromper.")))
                                    {
                                        return false;
                                    }
                                }
                            }
                        }
                    }

                    if (this.Module == _SigEnum.STOCK)
                    {
                        if (Globals.ParamsMap.ContainsKey("CTRLARTCLAMULTIPLE"))
                        {
                            if (Globals.Params["CTRLARTCLAMULTIPLE"] == "X")
                            {
                                // The class code check runs only when ArtClaCde is not blank, and
                                // it uses the same presence test and warning text as the article
                                // code check.
                                if (sigForm.DataSourceRow["ArtClaCde"].ToString().Trim() != "")
                                {
                                    if (xFunctions.xLookUp(Module.ToString(), "ArtClaCde", sigForm.DataSourceRow["ArtClaCde"].ToString(), "YesNo").ToString() != "")
                                    {
                                        if (!Dialogs.AnswerOkCancel(_Divers.Iif_langue(Globals.Langue, "Cet article est en famille d'articles utilisateur.",  "This article is in a user family article, cancel in order to avoid corruption.", "Este articulo es un en familia de articulos del usuario, cancelar para evitar corromper.")))
                                        {
                                            return false;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    if (this.Module == _SigEnum.STOCK)
                    {
                        if (Globals.ParamsMap.ContainsKey("CTRLARTHSCODE"))
                        {
                            if (Globals.Params["CTRLARTHSCODE"] == "X")
                            {
                                // The HS code check follows the same pattern, skipping a blank
                                // ArtHsCode and showing the shared article warning on a match.
                                if (sigForm.DataSourceRow["ArtHsCode"].ToString().Trim() != "")
                                {
                                    if (xFunctions.xLookUp(Module.ToString(), "ArtHsCode", sigForm.DataSourceRow["ArtHsCode"].ToString(), "YesNo").ToString() != "")
                                    {
                                        if (!Dialogs.AnswerOkCancel(_Divers.Iif_langue(Globals.Langue, "Cet article est en famille d'articles utilisateur.",  "This article is in a user family article, cancel in order to avoid corruption.", "Este articulo es un en familia de articulos del usuario, cancelar para evitar corromper.")))
                                        {
                                            return false;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Here the module test and the key test are combined in one condition, and the
                    // behaviour is the same as in the nested blocks above.
                    if (this.Module == _SigEnum.STOCK && Globals.ParamsMap.ContainsKey("CTRLARTSECTOR"))
                    {
                        if (Globals.Params["CTRLARTSECTOR"] == "X")
                        {
                            if (sigForm.DataSourceRow["ArtSector"].ToString().Trim() != "")
                            {
                                if (xFunctions.xLookUp(Module.ToString(), "ArtSector", sigForm.DataSourceRow["ArtSector"].ToString(), "YesNo").ToString() != "")
                                {
                                    if (!Dialogs.AnswerOkCancel(_Divers.Iif_langue(Globals.Langue, "Cet article est en famille d'articles utilisateur.",  "This article is in a user family article, cancel in order to avoid corruption.", "Este articulo es un en familia de articulos del usuario, cancelar para evitar corromper.")))
                                    {
                                        return false;
                                    }
                                }
                            }
                        }
                    }

                    // NewId receives ArtCde for stock, or the DocCde column for other modules,
                    // read from the first row of SourceTable, along with the customizer and the
                    // current row. An empty result aborts the save with nothing written and the id
                    // column still blank.
                    string id = NewId(moduleKind == _SigEnum.STOCK ? sigForm.SourceTable.Rows[0]["ArtCde"].ToString() : sigForm.SourceTable.Rows[0][Letter1 + "DocCde"].ToString(), customizer, sigForm.DataSourceRow);
                    if (id == "")
                    {
                        return false;
                    }
                    sigForm.DataSourceRow[Letter1 + "Id"] = id;

                    // Creation user and creation date are set only when their columns exist. The
                    // date keeps only the day part of the current time.
                    if (sigForm.DataSource.Columns.Contains(Letter1 + "DocCreaUser"))
                    {
                        sigForm.DataSourceRow[Letter1 + "DocCreaUser"] = Globals.UserIdValue;
                    }

                    if (sigForm.SourceTable.Columns.Contains(Letter1 + "DocCreaDate"))
                    {
                        sigForm.DataSourceRow[Letter1 + "DocCreaDate"] = DateTime.Now.Date;
                    }

                    // For customers and suppliers, XCustMark is overwritten with the new id when
                    // it is blank, or when it is filled but SupNum is longer than two characters
                    // and CompCli is false. Example: XCustMark "A1", SupNum "123" and CompCli
                    // false give XCustMark = id; with SupNum "12" the mark is kept.
                    if (moduleKind == _SigEnum.CLI || moduleKind == _SigEnum.FOU)
                    {
                        string xMark = sigForm.DataSourceRow[Letter1 + "XCustMark"].ToString().Trim();
                        string idFou = sigForm.DataSourceRow[Letter1 + "SupNum"].ToString().Trim();
                        bool compCli = Convert.ToBoolean(sigForm.DataSourceRow[Letter1 + "CompCli"]);
                        if (xMark == "" || (xMark != "" && idFou.Length > 2 && compCli == false))
                        {
                            sigForm.DataSourceRow[Letter1 + "XCustMark"] = id;
                        }
                    }
                    else if (moduleKind == _SigEnum.STOCK)
                    {
                        // For stock, SigStock.AutoEan is applied to the row before it is written.
                        SigStock sigStock = (SigStock)this;
                        sigStock.AutoEan(sigForm.DataSourceRow);
                    }
                    else if (moduleKind == _SigEnum.GEN && Globals.VersionNumber >= 860)
                    {
                        // This runs only for the GEN module from VersionNumber 860 up, when
                        // CALCULERVALORISATIONSTOCK is X and GenLib is blank. GetLuIdBilan is
                        // asked for a value based on the new id. An empty result asks whether to
                        // continue without it, and Cancel aborts; a non-empty result is stored in
                        // GenLib.
                        if (Globals.ParamsMap["CALCULERVALORISATIONSTOCK"] == "X")
                        {
                            if (sigForm.DataSourceRow["GenLib"].ToString().TrimEnd() == "")
                            {
                                string cmp = ((SigGen)this).GetLuIdBilan(id);
                                if (string.IsNullOrEmpty(cmp))
                                {
                                    if (!Dialogs.AnswerOkCancel(string.Format(_Divers.Iif_langue(Globals.Langue,  "Identifiant incorrect pour le compte: {0}, Bilan (Ex. 20, 201, 206...) est obligatoire, continuer ?", "The account: {0}, for balance (e.g. 20, 201, 206 ...) is Mandatory, Continue?", "La cuenta: {0}, para balance (por ejemplo: 20, 201, 206 ...) es obligatorio ¿Continuar?"), id)))
                                    {
                                        return false;
                                    }
                                }
                                if (!string.IsNullOrEmpty(cmp))
                                {
                                    sigForm.DataSourceRow["GenLib"] = cmp;
                                }
                            }
                        }
                    }

                    // Grids that support new records are given the new id before the SQL command
                    // is built and before their own Write runs inside the transaction.
                    foreach (Control mcObj in sigForm.ControlsByName.Values)
                    {
                        if (mcObj is IMovableGridWithNewRecordSupport newRecGrid)
                        {
                            newRecGrid.NewRecordSupport(id);
                        }
                    }

                    insert = true;
                }
                else if (sigForm.IsInitialized)
                {
                    // An existing record whose form has IsInitialized set was saved meanwhile from
                    // another open form; the loop after commit sets this flag. The user must
                    // confirm overwriting it, and No aborts with false.
                    string confirmString = _Divers.Iif_langue(Globals.Langue,
                        "La modification d'origine externe a entraîné une concurrence." 	+ Environment.NewLine +
                        "Voulez-vous vraiment enregistrer la modification faite ?" 			+ Environment.NewLine,
                        "Modification of external origin has resulted in competition." 	+ Environment.NewLine + 
                        "Do you really want to save the modification made?" 				+ Environment.NewLine,
                        "La modificación de origen externo ha resultado en competencia." 	+ Environment.NewLine +
                        "¿Realmente desea guardar la modificación realizada?" 				+ Environment.NewLine);
                    if (!Dialogs.AnswerYesNo(confirmString))
                    {
                        return false;
                    }
                }

                // txtProFolderId stays null unless multi-folder data is loaded and the module has
                // a ProIdCon field. It holds the Original version of that column, the value before
                // this edit, so a change of folder can be detected after commit.
                string txtProFolderId = null;
                
                if (Globals.MultiDossiersTable != null)
                {
                    if (_fieldList.ContainsKey(Letter1 + "ProIdCon"))
                    {
                        txtProFolderId = sigForm.DataSourceRow[Letter1 + "ProIdCon", DataRowVersion.Original].ToString();
                    }
                }

                // Api.DataTableForSql is applied to SourceTable before its columns are turned into
                // command parameters.
                Api.DataTableForSql(sigForm.SourceTable);

                // If no connection is obtained, the method returns false. For an insert, the id
                // and creation fields already set on the row stay in place.
                MercatorSqlConnection sqlConn = new MercatorSqlConnection(Globals.RepDataValue, true);
                if (sqlConn.Connection == null)
                {
                    return false;
                }
                // TimeStamp is set on the row, but the parameter sent for that column is
                // ModifTagCurrent(true) under the name @MODIFTAG, not this value.
                sigForm.SourceTable.Rows[0][Letter1 + "TimeStamp"] = DateTime.Now;

                if (sigForm.SourceTable.Columns.Contains(Letter1 + "DocUpdUser"))
                {
                    sigForm.SourceTable.Rows[0][Letter1 + "DocUpdUser"] = Globals.UserIdValue;
                }

                // When the text SA appears in MercatorOptions, a saved article has
                // ArtToDownloadFromSa reset to false.
                if (this.Module == _SigEnum.STOCK)
                {
                    if (Globals.MercatorOptions.IndexOf("SA") > -1)
                    {
                        sigForm.SourceTable.Rows[0]["ArtToDownloadFromSa"] = false;
                    }
                }

                // With CALCURLARTTYPE set to X and an ArtUrl field present, the stored script runs
                // on the form before the parameters are read. Any value it writes into the row is
                // therefore included in the save.
                if (this.Module == _SigEnum.STOCK)
                {
                    if (Globals.ParamsMap.ContainsKey("CALCURLARTTYPE"))
                    {
                        if (Globals.ParamsMap["CALCURLARTTYPE"] == "X")
                        {
                            if (this.FieldList.ContainsKey(Letter1 + "ArtUrl"))
                            {
                                ScriptCalculator.RunStoredScript(sigForm);
                            }
                        }
                    }
                }

                // For forms opened from an XLEAD helper, SignatureModeDialog is shown before the
                // transaction starts. Its checkedStates replace xLeadParams whatever the dialog
                // result, since dr is not tested.
                if (sigForm.SigHelperInstance != null)
                {
                    if (sigForm.SigHelperInstance.Module == _SigEnum.XLEAD)
                    {
                        using (Dialogs2.SignatureModeDialog f = new Dialogs2.SignatureModeDialog(moduleKind))
                        {
                            DialogResult dr = f.ShowDialog();
                            xLeadParams = f.checkedStates;
                        }
                    }
                }

                // One transaction covers the main command and every writable control, and nothing
                // is committed unless all of them succeed.
                SqlTransaction sqlTran = sqlConn.Connection.BeginTransaction();

                try
                {
                    // The command text is insertSql for a new row and keyField otherwise. Each
                    // column of SourceTable becomes a parameter named @ plus the upper-cased
                    // column name, with its value taken from Rows[0].
                    using (SqlCommand cmd = new SqlCommand(insert ? insertSql : keyField, sqlConn.Connection))
                    {
                        foreach (DataColumn dc in sigForm.SourceTable.Columns)
                        {
                            // Key and lookup-key columns are sent as Char parameters; AddWithValue
                            // would otherwise infer a Unicode type from the string value.
                            if (dc.ColumnName.ToUpper() == (Letter1 + "Id").ToUpper() || dc.ColumnName.ToUpper().StartsWith((Letter1 + "LuId").ToUpper()))
                            {
                                cmd.Parameters.AddWithValue("@" + dc.ColumnName.ToUpper(), sigForm.SourceTable.Rows[0][dc]).SqlDbType = SqlDbType.Char;
                            }
                            else if (dc.ColumnName.ToUpper() == (Letter1 + "TimeStamp").ToUpper())
                            {
                                // The TimeStamp column is not sent as itself;
                                // ModifTagCurrent(true) is bound as @MODIFTAG instead.
                                cmd.Parameters.AddWithValue("@MODIFTAG", ModifTagCurrent(true));
                            }
                            else
                            {
                                // Other columns use AddWithValue, so the SQL type is inferred from
                                // the .NET value, and a DBNull value is sent as SQL NULL.
                                SqlParameter p = cmd.Parameters.AddWithValue("@" + dc.ColumnName.ToUpper(), sigForm.SourceTable.Rows[0][dc]);
                            }
                        }

                        // For TACT forms with details, the SIG.Status5 fragment is appended to the
                        // same batch. It is formatted with the record id, the details module and
                        // the details IdSig, so it commits or rolls back with the record.
                        if (this.Module == _SigEnum.TACT && sigForm.TactSigDetails != null)
                        {
                            cmd.CommandText += string.Format(SIG.Status5, Api.UnquoteSql(sigForm.SourceTable.Rows[0][Letter1 + "Id"].ToString()), sigForm.TactSigDetails.Module, Api.UnquoteSql(sigForm.TactSigDetails.IdSig));
                        }

                        // The XLEAD block appends SQL chosen by the dialog flags: alerts for CLI
                        // or FOU (flag 2), piece handling (flag 0), reservations (flag 1, only
                        // with option E) and rotations (flag 3, only with option A).
                        if (sigForm.SigHelperInstance != null && sigForm.SigHelperInstance.Module == _SigEnum.XLEAD)
                        {
                            if (xLeadParams[2] == true)
                            {
                                if (moduleKind == _SigEnum.CLI)
                                {
                                    // For customers, the alert SQL is SIG.MajAlertesCLI, then
                                    // SIG.CliLivInpiedsV only when Globals.CliLivInPiedsV is true,
                                    // then SIG.MajAlertesCLI2. The combined text is formatted with
                                    // the record id and the helper's IdSig.
                                    cmd.CommandText += string.Format(SIG.MajAlertesCLI + (Globals.CliLivInPiedsV ? SIG.CliLivInpiedsV : "") + SIG.MajAlertesCLI2, Api.UnquoteSql(sigForm.SourceTable.Rows[0][Letter1 + "Id"].ToString()),
                                                                              Api.UnquoteSql(sigForm.SigHelperInstance.IdSig));
                                }
                                else if (moduleKind == _SigEnum.FOU)
                                {
                                    cmd.CommandText += string.Format(SIG.MajAlertesFOU, Api.UnquoteSql(sigForm.SourceTable.Rows[0][Letter1 + "Id"].ToString()),
                                                                              Api.UnquoteSql(sigForm.SigHelperInstance.IdSig));
                                }
                            }

                            // With flag 0 off, only SIG.MajAlertesFOU2 is appended for the helper
                            // id. With it on, the helper's rows are read with SIG.mop in a
                            // separate query, and each ZlK010 folder is moved before the linking
                            // SQL is appended. These moves happen before the command executes and
                            // are not part of the transaction.
                            if (xLeadParams[0] == false)
                            {
                                cmd.CommandText += string.Format(SIG.MajAlertesFOU2, Api.UnquoteSql(sigForm.SigHelperInstance.IdSig));
                            }
                            else
                            {
                                DataSet ds = Api.Zselect(Globals.RepData, SIG.mop, new MercatorSqlParam("@ZZId", sigForm.SigHelperInstance.IdSig));
                                if (ds != null)
                                {
                                    Api.TrimEndDataTable(ds.Tables[0]);
                                    foreach (DataRow dw in ds.Tables[0].Rows)
                                    {
                                        // The base folder is PATHDOCFILES passed through Api.AddBS
                                        // when that parameter is non-empty, and RepDataValue
                                        // otherwise. The same choice is repeated for every folder
                                        // path built in this method.
                                        string source = (Globals.ParamsMap["PATHDOCFILES"] != "" ? Api.AddBS(Globals.ParamsMap["PATHDOCFILES"]) : Globals.RepDataValue) + SIG.mip + Api.CleanRep(dw["ZlK010"].ToString());

                                        string dest = (Globals.ParamsMap["PATHDOCFILES"] != "" ? Api.AddBS(Globals.ParamsMap["PATHDOCFILES"]) : Globals.RepDataValue) + SIG.sto + moduleKind.ToString() + "\\" + Api.CleanRep(dw["ZlK010"].ToString());
                                        bool b = Api.MoveFolder(source, dest);

                                        // From VersionNumber 810, the same ZlK010 folder is also
                                        // moved under SIG.RootData and the Multi root, from the
                                        // SIG.mipRoot area to this module's SIG.stoRoot area.
                                        if (Globals.VersionNumber >= 810)
                                        {
                                            source = SIG.RootData + Api.SqlFilePathRoots.Multi.ToString() + SIG.mipRoot + Api.CleanRep(dw["ZlK010"].ToString());
                                            dest = SIG.RootData + Api.SqlFilePathRoots.Multi.ToString() + SIG.stoRoot + moduleKind.ToString() + "\\" + Api.CleanRep(dw["ZlK010"].ToString());
                                            b = Api.MoveFolder(source, dest);
                                        }
                                    }
                                }

                                // SIG.MajAlertesFOU3 is formatted with the module, the saved
                                // record id and the helper id. SIG.MajAlertesFOU4 follows only
                                // when the CRM engine's FieldListActions contains lop.
                                cmd.CommandText += string.Format(SIG.MajAlertesFOU3, moduleKind,
                                                                          Api.UnquoteSql(sigForm.SourceTable.Rows[0][Letter1 + "Id"].ToString()), Api.UnquoteSql(sigForm.SigHelperInstance.IdSig));

                                if (Globals.EngineCrm.FieldListActions.ContainsKey("lop"))
                                {
                                    cmd.CommandText += string.Format(SIG.MajAlertesFOU4, moduleKind,
                                                                          Api.UnquoteSql(sigForm.SourceTable.Rows[0][Letter1 + "Id"].ToString()), Api.UnquoteSql(sigForm.SigHelperInstance.IdSig));
                                }
                            }

                            // Reservation SQL needs option E in OptionsValue. With flag 1 off,
                            // only the helper id is used through SIG.MajReservationsFOU; with it
                            // on, SIG.MajReservations also receives the module and the saved id.
                            if (Globals.OptionsValue.Contains("E"))
                            {
                                if (xLeadParams[1] == false)
                                {
                                    cmd.CommandText += string.Format(SIG.MajReservationsFOU, Api.UnquoteSql(sigForm.SigHelperInstance.IdSig));
                                }
                                else
                                {
                                    cmd.CommandText += string.Format(SIG.MajReservations, moduleKind.ToString(), Api.UnquoteSql(sigForm.SourceTable.Rows[0][Letter1 + "Id"].ToString()),
                                                                             Api.UnquoteSql(sigForm.SigHelperInstance.IdSig));
                                }
                            }

                            // Rotation SQL is appended only when option A is present and flag 3 is
                            // set.
                            if (Globals.OptionsValue.Contains("A") && xLeadParams[3] == true)
                            {
                                cmd.CommandText += string.Format(SIG.MajRotations, moduleKind.ToString(), Api.UnquoteSql(sigForm.SourceTable.Rows[0][Letter1 + "Id"].ToString()),
                                                                         Api.UnquoteSql(sigForm.SigHelperInstance.IdSig));
                            }

                            if (Convert.ToBoolean(sigForm.SigHelperInstance.Payload))
                            {
                                //si le formulaire d'origine n'est plus affiché on supprime la sélection
                                if (sigForm.SigHelperInstance.Form == null || sigForm.SigHelperInstance.Form.Disposing || !sigForm.SigHelperInstance.Form.Visible)
                                {
                                    // The XLEAD delete statement is appended after a semicolon,
                                    // with SIG.xLeadsCmd replaced so that it targets this helper's
                                    // IdSig. A helper whose form is still visible is handled after
                                    // commit through RecordDelete instead.
                                    SigXlead ev = (SigXlead)_SigsStatic.SigByModule(_SigEnum.XLEAD);
                                    cmd.CommandText += ";" + ev.RecordDeleteReqSql().Replace(SIG.xLeadsCmd, SIG.xLeadsCmd2 + Api.UnquoteSql(sigForm.SigHelperInstance.IdSig) + SIG.xLeadsCmd2);
                                }
                            }
                        }

                        // The command must be attached to the transaction before execution,
                        // because SqlClient refuses to run a command on a connection that has a
                        // pending local transaction unless it is enlisted in it.
                        cmd.Transaction = sqlTran;

                        // The statement is labelled with SIG.Sig followed by the module name
                        // captured at the start of the method.
                        Api.ZstoperrorString1 = SIG.Sig + oldcode;
                        if (!Api.SqlExec(cmd))
                        {
                            res = false;
                        }

                        // Every IWritableMovableControl writes through the same connection and
                        // transaction. Once res is false, the && short-circuits, so later controls
                        // are not asked to write.
                        foreach (Control mc in sigForm.ControlsByName.Values)
                        {
                            if (mc is IWritableMovableControl writableMovable)
                            {
                                res = res && writableMovable.Write(sqlConn.Connection, sqlTran);
                            }
                        }
                    }

                    // Commit happens only when the main command and all control writes succeeded.
                    // Everything in this branch assumes the data is already in the database.
                    if (res)
                    {
                        sqlTran.Commit();

                        // A folder change is detected by comparing the old and new ProIdCon padded
                        // to ten characters, so trailing spaces alone do not count: "AB" and "AB
                        // " both pad to the same ten-character value.
                        if (txtProFolderId != null)
                        {
                            string txtProFolderIdNew = sigForm.DataSourceRow[Letter1 + "ProIdCon"].ToString();
                            //si c'est un changement de dossier
                            if (txtProFolderId.PadRight(10) != txtProFolderIdNew.PadRight(10))
                            {
                                //il faut mettre à jour les dossiers multi
                                string error = MultiStatic.UpdateMultiDossiersSig(Globals.MainDirectory, moduleKind.ToString(), sigForm.SourceTable.Rows[0][Letter1 + "Id"].ToString(),
                                                                                  txtProFolderId, txtProFolderIdNew);
                                // An error other than Api.Return00 is reported after commit, so
                                // the record stays saved even if the multi-folder update failed.
                                if (error != Api.Return00)
                                {
                                    Dialogs.Stop(SIG.ErrorTransfert + error);
                                }
                                else if (txtProFolderIdNew.Trim() != "")
                                {
                                    // When the new folder is not blank, an update built from
                                    // SIG.SigMultiFolder is added for every registered module that
                                    // has a ProIdCon field. For this module the saved record is
                                    // excluded through an Id <> condition. The batch runs through
                                    // Api.SqlExec with RepDataValue, outside the committed
                                    // transaction.
                                    StringBuilder cmdUpdPicture = new StringBuilder();
                                    foreach (SigBase sig in _SigsStatic.SigRegistry)
                                    {
                                        string condId = "";
                                        if (sig == this)
                                        {
                                            condId = string.Format(" AND {0}Id <> '{1}'", Letter1, Api.UnquoteSql(sigForm.SourceTable.Rows[0][Letter1 + "Id"].ToString()));
                                        }
                                        if (sig._fieldList.ContainsKey(sig.Letter1 + "ProIdCon"))
                                        {
                                            cmdUpdPicture.AppendFormat(SIG.SigMultiFolder, sig.moduleKind, sig.Letter1, Api.UnquoteSql(txtProFolderIdNew), condId);
                                        }
                                    }
                                    if (cmdUpdPicture.Length > 0)
                                    {
                                        using (SqlCommand cmd = new SqlCommand(cmdUpdPicture.ToString()))
                                        {
                                            bool b = Api.SqlExec(Globals.RepDataValue, cmd);
                                        }
                                    }
                                }
                            }
                        }

                        // Captions are refreshed from the saved data. Then DataSource, and below
                        // it every grid's DataTable, accept their changes, so their rows are
                        // marked unchanged.
                        DataTable dt = sigForm.DataSource;

                        SetFormCaptions(sigForm, dt);
                        sigForm.DataSource.AcceptChanges();

                        foreach (Control mc in sigForm.MovableControls.Values)
                        {
                            if (mc is MovableGrid)
                            {
                                MovableGrid mg = (MovableGrid)mc;
                                if (mg.Grid != null)
                                {
                                    if (mg.Grid.DataSource != null)
                                    {
                                        ((DataTable)mg.Grid.DataSource).AcceptChanges();
                                    }
                                }
                            }
                        }

                        // AfterSave callbacks run only after commit: first the TACT details
                        // callback, then the helper's callback, each only when it is set.
                        if (this.Module == _SigEnum.TACT && sigForm.TactSigDetails != null)
                        {
                            if (sigForm.TactSigDetails.AfterSave != null)
                            {
                                sigForm.TactSigDetails.AfterSave();
                            }
                        }
                        if (sigForm.SigHelperInstance != null)
                        {
                            if (sigForm.SigHelperInstance.AfterSave != null)
                            {
                                sigForm.SigHelperInstance.AfterSave();
                            }
                        }
                        if (sigForm.SigHelperInstance != null)
                        {
                            if (sigForm.SigHelperInstance.Module == _SigEnum.XLEAD)
                            {
                                // cde is the helper's Payload as a bool. It decides whether lead
                                // folders are moved rather than copied, and whether the
                                // originating container record is deleted.
                                bool cde = Convert.ToBoolean(sigForm.SigHelperInstance.Payload);
                                // With flag 0 set, the rows returned by SIG.GetPiece for the
                                // helper are read through the still-open connection. Each ZlK010
                                // folder is moved from its own ZlModule area under SIG.sto to this
                                // module's area, and from version 810 also under the Multi root.
                                if (xLeadParams[0] == true)
                                {
                                    DataSet ds = Api.Zselect(sqlConn, SIG.GetPiece, new MercatorSqlParam("@ZZId", sigForm.SigHelperInstance.IdSig));
                                    if (ds != null)
                                    {
                                        foreach (DataRow dw in ds.Tables[0].Rows)
                                        {
                                            string source = (Globals.ParamsMap["PATHDOCFILES"] != "" ? Api.AddBS(Globals.ParamsMap["PATHDOCFILES"]) : Globals.RepDataValue) + SIG.sto + dw["ZlModule"].ToString().Trim() + "\\" + Api.CleanRep(dw["ZlK010"].ToString().Trim());

                                            string dest = (Globals.ParamsMap["PATHDOCFILES"] != "" ? Api.AddBS(Globals.ParamsMap["PATHDOCFILES"]) : Globals.RepDataValue) + SIG.sto + moduleKind.ToString() + "\\" + Api.CleanRep(dw["ZlK010"].ToString().Trim());
                                            bool b = Api.MoveFolder(source, dest);

                                            if (Globals.VersionNumber >= 810)
                                            {
                                                source = SIG.RootData + Api.SqlFilePathRoots.Multi.ToString() + SIG.stoRoot + dw["ZlModule"].ToString().Trim() + "\\" + Api.CleanRep(dw["ZlK010"].ToString().Trim());
                                                dest = SIG.RootData + Api.SqlFilePathRoots.Multi.ToString() + SIG.stoRoot + moduleKind.ToString() + "\\" + Api.CleanRep(dw["ZlK010"].ToString().Trim());
                                                Api.MoveFolder(source, dest);
                                            }
                                        }
                                    }
                                }

                                // Flag 4 moves (cde true) or copies the helper's folder under
                                // SIG.xLeads to SIG.stoLeads for this module, named after the
                                // saved record's id. From version 810 the same is done under the
                                // Multi root.
                                if (xLeadParams[4] == true)
                                {
                                    string source = (Globals.ParamsMap["PATHDOCFILES"] != "" ? Api.AddBS(Globals.ParamsMap["PATHDOCFILES"]) : Globals.RepDataValue) + SIG.xLeads + Api.CleanRep(sigForm.SigHelperInstance.IdSig);
                                    string dest = (Globals.ParamsMap["PATHDOCFILES"] != "" ? Api.AddBS(Globals.ParamsMap["PATHDOCFILES"]) : Globals.RepDataValue) + SIG.stoLeads + moduleKind.ToString() + "\\" + Api.CleanRep(sigForm.DataSourceRow[Letter1 + "Id"].ToString().Trim());
                                    if (cde)
                                    {
                                        Api.MoveFolder(source, dest);
                                    }
                                    else
                                    {
                                        Api.CopyFolder(source, dest);
                                    }

                                    if (Globals.VersionNumber >= 810)
                                    {
                                        source = SIG.RootData + Api.SqlFilePathRoots.Multi.ToString() + SIG.xLeadsRoot + Api.CleanRep(sigForm.SigHelperInstance.IdSig);
                                        dest = SIG.RootData + Api.SqlFilePathRoots.Multi.ToString() + "\\" + moduleKind.ToString() + "\\" + Api.CleanRep(sigForm.DataSourceRow[Letter1 + "Id"].ToString().Trim());
                                        if (cde)
                                        {
                                            Api.MoveFolder(source, dest);
                                        }
                                        else
                                        {
                                            Api.CopyFolder(source, dest);
                                        }
                                    }
                                }

                                // When cde is true and the originating form still exists, is not
                                // disposing and is visible, its Sig deletes that form's record,
                                // passing true as the second argument.
                                if (cde)
                                {
                                    //il faut vérifier si on doit supprimer l'éventuel conteneur actif
                                    if (sigForm.SigHelperInstance.Form != null)
                                    {
                                        if (!(sigForm.SigHelperInstance.Form.Disposing) && (sigForm.SigHelperInstance.Form.Visible))
                                        {
                                            sigForm.SigHelperInstance.Form.Sig.RecordDelete(sigForm.SigHelperInstance.Form, true);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // On failure the transaction is rolled back through Api.SafeRollback and
                        // an error is shown. For an insert the id column is cleared, so the next
                        // attempt is again treated as new and gets a fresh id from NewId.
                        Api.SafeRollback(sqlTran);
                        Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Une erreur à l'enregistrement s'est produite, veuillez relancer l'opération en appuyant sur l'icône disquette.",
                                                                        "An error while saving this file. Please try it again by clicking the \"write on disk\" icon.",
                                                                        "Se produjo un error al grabar este expediente. Por favor, recomience la operación pulsando el icono de disquete "));
                        if (insert)
                        {
                            sigForm.DataSourceRow[Letter1 + "Id"] = "";
                        }
                    }

                    // The connection is closed and disposed inside an empty catch, so a failure
                    // here leaves res unchanged.
                    try
                    {
                        sqlConn.Connection.Close();
                        sqlConn.Connection.Dispose();
                    }
                    catch { }
                }
                finally
                {
                    // The transaction is disposed whether the try block completed or threw.
                    if (sqlTran != null)
                    {
                        sqlTran.Dispose();
                    }
                }

                // After a successful save of a CustomerRecord flagged IsNew, the customer is
                // confirmed through the Freedelity client, using the distant API key and URL from
                // ParamsMap. A failure only shows lastError and does not change the returned
                // result.
                if (res)
                {
                    if (sigForm.CustomerRecord != null)
                    {
                        //si c'est un nouvel enregistrement, il faut envoyer le contact à F-Reedelity
                        if (sigForm.CustomerRecord.IsNew == true)
                        {
                            using (Freedelity mrq = new Freedelity(Globals.ParamsMap["Freedelity_ApikeyDistant"], Globals.ParamsMap["Freedelity_ApiUrl"], null))
                            {
                                if (!mrq.ConfirmCustomer(sigForm.CustomerRecord, Freedelity.langue.french, true))
                                {
                                    Dialogs.Stop("Echec de la création du client sur F-Reedelity: " + mrq.lastError);
                                }
                            }
                        }
                    }
                }

                // This runs only for updates, not inserts. SourceTable accepts its changes and
                // this form's IsInitialized is cleared. Every other open SigForm of the same
                // module showing the same id gets IsInitialized set, which makes its next save ask
                // for confirmation in the existing-record branch.
                if (res && !insert)
                {
                    sigForm.SourceTable.AcceptChanges();
                    sigForm.IsInitialized = false;
                    foreach (Form f in Application.OpenForms) //Pour que les autres ouvertures avertissent de la modification externe
                    {
                        if (f is SigForm)
                        {
                            SigForm sigForm2 = (SigForm)f;
                            // Forms are told apart by Name, so the form doing the save is skipped.
                            if (sigForm.Name != sigForm2.Name)
                            {
                                if (sigForm.Sig.Module == sigForm2.Sig.Module)
                                {
                                    if (sigForm.DataSourceRow[sigForm.Sig.Letter1 + "Id"].ToString() == sigForm2.DataSourceRow[sigForm2.Sig.Letter1 + "Id"].ToString())
                                    {
                                        sigForm2.IsInitialized = true; //On informe de la modification externe
                                    }
                                }
                            }
                        }
                    }
                }

                // OnAfterWrite runs on every control, but only after a successful save. An
                // exception from one control is shown with the control's name and the module
                // caption in the current language, and the loop continues with the next control.
                if (res)
                {
                    foreach (Control tcc in sigForm.ControlsByName.Values)
                    {
                        Control mc = (Control)tcc;
                        IMovableControl movable = (IMovableControl)mc;
                        try
                        {
                            movable.OnAfterWrite(new EventArgs());
                        }
                        catch (Exception excep)
                        {
                            Dialogs.ShowException(string.Format(SIG.WriteError, movable.Name, Caption[Globals.Langue]), excep);
                        }
                    }

                    // Booking synchronisation runs only when the BookingEngine module is active
                    // and the form holds exactly one row.
                    if (_Divers.IsModuleSelnora("BookingEngine"))
                    {
                        if (sigForm.DataSource.Rows.Count == 1)
                        {
                            if (moduleKind == _SigEnum.CLI || moduleKind == _SigEnum.FOU)
                            {
                                //Met à jour le lien entre le module selnora et le sig (client ou fournisseur)
                                foreach (Form f in Application.OpenForms)
                                {
                                    if (f is RennoRio.Forms.Booking.BookingForm)
                                    {
                                        RennoRio.Forms.Booking.BookingForm bookForm = (RennoRio.Forms.Booking.BookingForm)f;
                                        if (bookForm.BookingEngine != null)
                                        {
                                            // An open booking form of type 1 with a CLI save, or
                                            // type 2 with a FOU save, whose customer or supplier
                                            // row has the same id after TrimEnd receives the saved
                                            // row through ApplyCustomerSupplier. Example: a saved
                                            // CustId "C01  " matches a CustomerRow "C01".
                                            int type = bookForm.BookingEngine.Type; //1 -> CLI, 2 -> FOU
                                            if (moduleKind == _SigEnum.CLI && type == 1)
                                            {
                                                if (bookForm.BookingEngine.CustomerRow != null)
                                                {
                                                    if (bookForm.BookingEngine.CustomerRow["CustId"].ToString().TrimEnd() ==
                                                    sigForm.DataSourceRow["CustId"].ToString().TrimEnd())
                                                    {
                                                        Boolean dummy = bookForm.BookingEngine.ApplyCustomerSupplier(sigForm.DataSourceRow);
                                                    }
                                                }
                                            }
                                            if (moduleKind == _SigEnum.FOU && type == 2)
                                            {
                                                if (bookForm.BookingEngine.SupplierRow != null)
                                                {
                                                    if (bookForm.BookingEngine.SupplierRow["SuppId"].ToString().TrimEnd() ==
                                                    sigForm.DataSourceRow["SuppId"].ToString().TrimEnd())
                                                    {
                                                        Boolean dummy = bookForm.BookingEngine.ApplyCustomerSupplier(sigForm.DataSourceRow);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Billing synchronisation has the same preconditions as the booking one: the
                    // BillingEngine module is active, the form holds one row, and the module is
                    // CLI or FOU.
                    if (_Divers.IsModuleSelnora("BillingEngine"))
                    {
                        if (sigForm.DataSource.Rows.Count == 1) //on ne traîte le changement de fiche que si sigForm est en cours d'enregistrement d'un seul client/fournisseur
                        {
                            if (moduleKind == _SigEnum.CLI || moduleKind == _SigEnum.FOU)
                            {
                                //Met à jour le lien entre le module selnora et le sig (client ou fournisseur)
                                foreach (Form f in Application.OpenForms)
                                {
                                    if (f is RennoRio.Forms.Billing.BillingForm)
                                    {
                                        RennoRio.Forms.Billing.BillingForm billForm = (RennoRio.Forms.Billing.BillingForm)f;
                                        if (billForm.BillingEngine != null)
                                        {
                                            // isModify is read before any merge below, and it
                                            // decides afterwards whether the billing data may
                                            // accept the merged values.
                                            Boolean isModify = billForm.IsModified; //Un changement de fiche ne doit pas modifier la dataTable
                                            Boolean isRowUpdate = false;

                                            // For CLI, the Client row and the CLI_LIV row are
                                            // checked independently, so a customer used in both
                                            // gets both rows merged. Labels are refreshed with
                                            // XXDivises1 for customers and XXDivises2 for
                                            // suppliers.
                                            if (moduleKind == _SigEnum.CLI)
                                            {
                                                if (billForm.BillingEngine.Client != null)
                                                {
                                                    if (billForm.BillingEngine.Client["CustId"].ToString().TrimEnd() ==
                                                    sigForm.DataSourceRow["CustId"].ToString().TrimEnd())
                                                    {
                                                        Api.DataRowMerge(billForm.BillingEngine.Client, sigForm.DataSourceRow);
                                                        isRowUpdate = true;
                                                        SetLabelTexts(billForm, "CLI", sigForm.DataSourceRow["XXDivises1"].ToString());
                                                    }
                                                }
                                            }
                                            if (moduleKind == _SigEnum.CLI)
                                            {
                                                if (billForm.BillingEngine.CLI_LIV != null)
                                                {
                                                    if (billForm.BillingEngine.CLI_LIV["CustId"].ToString().TrimEnd() ==
                                                    sigForm.DataSourceRow["CustId"].ToString().TrimEnd())
                                                    {
                                                        Api.DataRowMerge(billForm.BillingEngine.CLI_LIV, sigForm.DataSourceRow);
                                                        isRowUpdate = true;
                                                        SetLabelTexts(billForm, "CLILIV", sigForm.DataSourceRow["XXDivises1"].ToString());
                                                    }
                                                }
                                            }
                                            
                                            // For FOU, only the billing Header row is compared on
                                            // SuppId and merged.
                                            if (moduleKind == _SigEnum.FOU)
                                            {
                                                if (billForm.BillingEngine.Header != null)
                                                {
                                                    if (billForm.BillingEngine.Header["SuppId"].ToString().TrimEnd() ==
                                                    sigForm.DataSourceRow["SuppId"].ToString().TrimEnd())
                                                    {
                                                        Api.DataRowMerge(billForm.BillingEngine.Header, sigForm.DataSourceRow);
                                                        isRowUpdate = true;
                                                        SetLabelTexts(billForm, "FOU", sigForm.DataSourceRow["XXDivises2"].ToString());
                                                    }
                                                }
                                            }

                                            // When the billing form already had its own unsaved
                                            // edits, the merged values stay pending along with
                                            // them instead of being accepted.
                                            if (isRowUpdate && !isModify)
                                            {
                                                //au moins une ligne modifiée on sauve le changement dans la DataTable si celle ci 
                                                //n'a pas été modifiée autrement - comme si on change une fiche dans selnora de facturation 
                                                //et que l'on lance la modif à partir des boutons client/fournisseur
                                                billForm.BillingEngine.DataSet.AcceptChanges(); 
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Returns true when nothing was modified, when the user declined to save, or when the
            // save committed. Returns false on any validation cancel or write failure.
            return res;
        }
    }
    #endregion
}
