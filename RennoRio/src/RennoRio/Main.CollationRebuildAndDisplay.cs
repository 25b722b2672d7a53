/*
 * Gives the main class several services for its host. It finds the browser configured for a URL,
 * and it reports field names, collations and lengths for a local table from whichever registry or
 * engine describes it. It rebuilds a VAT-rate table in the background, then forces the application
 * to restart. It scrolls a welcome message on a point-of-sale customer display from a timer. It
 * opens a Sig form behind a re-entrance flag. The VAT rebuild runs confirmation, then a worker
 * that hashes rows, bulk-copies them to a temp table, prunes, inserts and commits.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using RennoRio.Engine.Gescom;
using RennoRio.Forms.Sig;
using MercatorApi;
using MercatorController;
using MercatorPos;
using RennoRio._BaseClasses;
using RennoRio.Sig;

namespace RennoRio
{

    #region IMainRennoRio
    public partial class Main : IMainRennoRio, IDisposable
    {
        #region BrowserForThisUrl
        /// <summary>
        /// Returns the browser to use for the given url, or null.
        /// </summary>
        /// Parameters :
        /// url : current url to check
        public string BrowserForThisUrl(string url)
        {
            // With no pending items there is nothing to match, so null is returned without
            // touching url.
            if (Globals.PendingItems == null) return null;
            // Items are scanned in list order and the first substring hit wins. A url that
            // contains fragments from two items gets the earlier item's browser.
            foreach (var specificBrowser in Globals.PendingItems)
            {
                // Items without an extras list are skipped rather than failing. string.Contains is
                // ordinal and case-sensitive, so "Example.com" does not match "example.com".
                if (specificBrowser.extras != null)
                    foreach (string urlToSearch in specificBrowser.extras)
                    {
                        if (url.Contains(urlToSearch))
                            return specificBrowser.secondary;
                    }
            }
            return null;
        }
        #endregion

        #region InfoCollationLength
        /// <summary>
        /// Return collations and length of local table fields.
        /// </summary>
        /// Parameters :
        /// table, name of local (client) table
        public DataTable InfoCollationLength(string table)
        {
            // Upper-casing lets callers pass any case. Every comparison below is then against this
            // upper-cased string, both sig.Module.ToString() and the ModuleNamesEnum names.
            table = table.ToUpper();
            // The Sig registry is searched before the fixed module names, so a registered Sig
            // whose module text equals one of those names would shadow the engine lookup below.
            foreach (var sig in _SigsStatic.SigRegistry)
            {
                if (sig.Module.ToString() == table)
                {
                    // Each matching source yields a fresh three-column table with one row per
                    // field, in the enumeration order of its field dictionary.
                    var res = CreateFieldTable();
                    foreach (KeyValuePair<string, Sig.Tools.FieldDescriptor> keyValuePair in sig.FieldList)
                    {
                        KeyValuePair<string, Sig.Tools.FieldDescriptor> @var = keyValuePair;
                        res.Rows.Add(@var.Key, @var.Value.Collation, @var.Value.Length);
                    }
                    return res;
                }
            }
            // Each block below maps one module name to one engine and one field list. The sales
            // engine serves both the header and line tables, and likewise for purchases,
            // accounting and miscellaneous. If the engine for a name is null, control falls
            // through and the method ends with null.
            if (table == ModuleNamesEnum.ModuleTablePieds.ToString())
            {
                if (Globals.EngineBillingV != null)
                {
                    DataTable res = CreateFieldTable();
                    Dictionary<string, Engine.Gescom.Tools.FieldDescriptor>.Enumerator enumerator3 = Globals.EngineBillingV.FieldListPieds.GetEnumerator();
                    while (enumerator3.MoveNext())
                    {
                        KeyValuePair<string, Engine.Gescom.Tools.FieldDescriptor> var2 = enumerator3.Current;
                        KeyValuePair<string, Engine.Gescom.Tools.FieldDescriptor> var = var2;
                        res.Rows.Add(var.Key, var.Value.Collation, var.Value.Length);
                    }
                    return res;
                }
            }
            if (table == ModuleNamesEnum.ModuleTablePiedsA.ToString())
            {
                if (Globals.EngineBillingA != null)
                {
                    DataTable res = CreateFieldTable();
                    Dictionary<string, Engine.Gescom.Tools.FieldDescriptor>.Enumerator enumerator3 = Globals.EngineBillingA.FieldListPieds.GetEnumerator();
                    while (enumerator3.MoveNext())
                    {
                        KeyValuePair<string, Engine.Gescom.Tools.FieldDescriptor> var2 = enumerator3.Current;
                        KeyValuePair<string, Engine.Gescom.Tools.FieldDescriptor> var = var2;
                        res.Rows.Add(var.Key, var.Value.Collation, var.Value.Length);
                    }
                    return res;
                }
            }
            if (table == ModuleNamesEnum.ModuleTableAcc.ToString())
            {
                if (Globals.EngineCpta != null)
                {
                    DataTable res = CreateFieldTable();
                    // The accounting engine uses its own FieldDescriptor type. Only Key, Collation
                    // and Length are read, so every source fills the same columns.
                    foreach (KeyValuePair<string, Engine.Cpta.Tools.FieldDescriptor> cpta in Globals.EngineCpta.FieldListPieds)
                    {
                        KeyValuePair<string, Engine.Cpta.Tools.FieldDescriptor> var = cpta;
                        res.Rows.Add(var.Key, var.Value.Collation, var.Value.Length);
                    }
                    return res;
                }
            }
            if (table == ModuleNamesEnum.ModuleTableDiv.ToString())
            {
                if (Globals.EngineDiverse != null)
                {
                    DataTable res = CreateFieldTable();
                    foreach (KeyValuePair<string, Engine.Gescom.Tools.FieldDescriptor> div in Globals.EngineDiverse.FieldListPieds)
                    {
                        KeyValuePair<string, Engine.Gescom.Tools.FieldDescriptor> var = div;
                        res.Rows.Add(var.Key, var.Value.Collation, var.Value.Length);
                    }
                    return res;
                }
            }
            if (table == ModuleNamesEnum.ModuleTableLignes.ToString())
            {
                if (Globals.EngineBillingV != null)
                {
                    DataTable res = CreateFieldTable();
                    Dictionary<string, Engine.Gescom.Tools.FieldDescriptor>.Enumerator enumerator3 = Globals.EngineBillingV.FieldListLignes.GetEnumerator();
                    while (enumerator3.MoveNext())
                    {
                        KeyValuePair<string, Engine.Gescom.Tools.FieldDescriptor> var2 = enumerator3.Current;
                        KeyValuePair<string, Engine.Gescom.Tools.FieldDescriptor> var = var2;
                        res.Rows.Add(var.Key, var.Value.Collation, var.Value.Length);
                    }
                    return res;
                }
            }
            if (table == ModuleNamesEnum.ModuleTableLignesA.ToString())
            {
                if (Globals.EngineBillingA != null)
                {
                    DataTable res = CreateFieldTable();
                    Dictionary<string, Engine.Gescom.Tools.FieldDescriptor>.Enumerator enumerator3 = Globals.EngineBillingA.FieldListLignes.GetEnumerator();
                    while (enumerator3.MoveNext())
                    {
                        KeyValuePair<string, Engine.Gescom.Tools.FieldDescriptor> var2 = enumerator3.Current;
                        KeyValuePair<string, Engine.Gescom.Tools.FieldDescriptor> var = var2;
                        res.Rows.Add(var.Key, var.Value.Collation, var.Value.Length);
                    }
                    return res;
                }
            }
            if (table == ModuleNamesEnum.ModuleTableAccLignes.ToString())
            {
                if (Globals.EngineCpta != null)
                {
                    DataTable res = CreateFieldTable();
                    foreach (KeyValuePair<string, Engine.Cpta.Tools.FieldDescriptor> cpta in Globals.EngineCpta.FieldListLignes)
                    {
                        KeyValuePair<string, Engine.Cpta.Tools.FieldDescriptor> var = cpta;
                        res.Rows.Add(var.Key, var.Value.Collation, var.Value.Length);
                    }
                    return res;
                }
            }
            if (table == ModuleNamesEnum.ModuleTableDivLignes.ToString())
            {
                if (Globals.EngineDiverse != null)
                {
                    DataTable res = CreateFieldTable();
                    foreach (KeyValuePair<string, Engine.Gescom.Tools.FieldDescriptor> divLignes in Globals.EngineDiverse.FieldListLignes)
                    {
                        KeyValuePair<string, Engine.Gescom.Tools.FieldDescriptor> var = divLignes;
                        res.Rows.Add(var.Key, var.Value.Collation, var.Value.Length);
                    }
                    return res;
                }
            }
            if (table == ModuleNamesEnum.ModuleTableActions.ToString())
            {
                if (Globals.EngineCrm != null)
                {
                    DataTable res = CreateFieldTable();
                    // The CRM engine is only consulted for the actions table. It exposes
                    // FieldListActions instead of header and line lists.
                    foreach (KeyValuePair<string, Engine.Crm.Tools.FieldDescriptor> action in Globals.EngineCrm.FieldListActions)
                    {
                        KeyValuePair<string, Engine.Crm.Tools.FieldDescriptor> var = action;
                        res.Rows.Add(var.Key, var.Value.Collation, var.Value.Length);
                    }
                    return res;
                }
            }
            // Reached when no Sig matches and no module name matches with a loaded engine. Callers
            // must handle null instead of an empty table.
            return null;
        }

        /// <summary>
        /// Create a new datatable to fill by InfoCollationLength code
        /// </summary>
        private DataTable CreateFieldTable()
        {
            // Column order matters: rows are added positionally as (key, collation, length), so
            // reordering these columns would misplace values.
            var dt = new DataTable("");

            DataColumn dc = dt.Columns.Add("Field", typeof(string));
            DataColumn dc2 = dt.Columns.Add("Collation", typeof(string));
            // ReSharper disable once UnusedVariable
            DataColumn dc3 = dt.Columns.Add("Length", typeof(int));
            return dt;
        }
        #endregion

        #region RebulkVA

        /// <summary>
        /// Only the sales-lines or purchase-lines module names select an engine. Any other value,
        /// or an unloaded engine, returns silently before the access check or the prompt.
        /// </summary>
        private void RunBillingRebuild(string tva)
        {
            Engine.Gescom.Billing billing = null;
            if (tva == ModuleNamesEnum.ModuleTableLignes.ToString())
                billing = Globals.EngineBillingV;
            if (tva == ModuleNamesEnum.ModuleTableLignesA.ToString())
                billing = Globals.EngineBillingA;
            if (billing == null) return;
            if (!_Divers.CheckAccess()) return;
            if (!Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue,
                    "The table of VAT rates will be rebuilt, this operation is destructive !!! Do you want to continue ? Rebulking the vat table will cause the application to be closed !",
                    "L'enregistrement des taux de TVA va être reconstruit, cette opération est destructrice !!! Souhaitez-vous continuer ? Attention, en cas d'exécution, l'application sera forcée de se fermer !",
                    "All'vat zal opnieuw worden opgebouwd, deze handeling is destructief!!! Wenst u verder te gaan ?  Let op: wanneer deze operatie voltooid is zal de applicatie geforceerd moeten worden afgesloten !"))) return;

            // The outcome is read from TagBool and TagString right after the worker is created,
            // with tva passed as the argument that RebuildBillingTable reads from e.Argument.
            var backgroundWorker = new ExclusiveBackgroundWorker(tva, RebuildBillingTable);
            if (backgroundWorker.TagBool)
            {
                // After a successful rebuild the user is told to restart, the hosting tunnel (when
                // present) is sent a command naming this VAT table, and the application is forced
                // to restart.
                Dialogs.Stop(Api.Iif_langue(Globals.Langue, IifLangueEnum.ProcessingSuccessfulRestart));
                if (Globals.TunnelInstance != null)
                {
                    string commandFox = $"oProgramme.VersionEncoursDeTraitement(.f., 'VATRATES{tva}')";
                    Globals.TunnelInstance.DoCmd(commandFox, true);
                }
                _Divers.ForceRestart();
            }
            else
            {
                // RebuildBillingTable only sets TagString when the connection cannot be opened.
                // Other failures leave it empty, and then no message is shown here.
                if (!string.IsNullOrEmpty(backgroundWorker.TagString))
                    Dialogs.Stop(backgroundWorker.TagString);
            }


        }

        private void RebuildBillingTable(object sender, DoWorkEventArgs e)
        {
            var worker = (ExclusiveBackgroundWorker)sender;
            string tva = e.Argument.ToString();

            // Each rebuild opens its own connection to the data repository, and it is disposed
            // when the using block ends.
            using (var sqlCnx = new MercatorSqlConnection(Globals.RepDataValue))
            {
                if (sqlCnx.Connection == null)
                {
                    worker.TagString = sqlCnx.LastError;
                    return;
                }

                // The table named by tva is read in full outside the transaction. It is both the
                // source of the rows and the destination of the final insert.
                DataSet ds = Api.Zselect(sqlCnx, "SELECT * FROM " + tva);
                if (ds == null)
                {
                    worker.TagBool = false;
                    return;
                }
                // The table name is used to build the temp table name #TMP_TVA_RATES_{tva}, which
                // the SQL below refers to directly.
                ds.Tables[0].TableName = $"TVA_RATES_{tva}";
                // HASHCODE is only added when rows exist. An empty read therefore bulk-copies a
                // table without that column, the delete removes nothing, and the insert is
                // skipped.
                if (ds.Tables[0].Rows.Count > 0)
                {
                    DataColumn newColumn = ds.Tables[0].Columns.Add("HASHCODE", typeof(string));
                    foreach (DataRow tvaRow in ds.Tables[0].Rows)
                    {
                        // The hash includes the VAT direction, so identical rate rows hash
                        // differently for the sales table (Sale) and the purchase table
                        // (Purchase).
                        tvaRow["HASHCODE"] = ComputeRowHash(tvaRow, tva == ModuleNamesEnum.ModuleTableLignes.ToString() ? Billing.TypeVAEnum.Sale : Billing.TypeVAEnum.Purchase);
                    }
                }
                using (SqlTransaction transaction = sqlCnx.Connection.BeginTransaction())
                {
                    // If the bulk copy reports failure, nothing else runs: TagBool is left
                    // unchanged and the transaction is neither committed nor explicitly rolled
                    // back here.
                    if (Api.BulkDataTable(ds.Tables[0], "#TMP_" + ds.Tables[0].TableName, sqlCnx.Connection, transaction, $"TVA_RATES_{tva}"))
                    {
                        using (SqlCommand sqlCommand = new SqlCommand("", sqlCnx.Connection, transaction))
                        {
                            // Temp rows are dropped when their COM value is shared by a
                            // destination row whose HASHCODE appears among the temp hashes. What
                            // remains is what the next statement inserts.
                            sqlCommand.CommandText =
                                string.Format(
                                    "DELETE FROM #TMP_TVA_RATES_{0} WHERE COM IN (SELECT COM FROM {0} WHERE HASHCODE IN (SELECT HASHCODE FROM #TMP_TVA_RATES_{0}))",
                                    tva);

                            // A failed delete rolls back the transaction, so nothing bulk-copied
                            // or deleted is kept.
                            if (!Api.SqlExec(sqlCommand))
                            {
                                transaction.SafeRollback();
                                worker.TagBool = false;
                                return;
                            }

                            if (ds.Tables[0].Rows.Count > 0)
                            {
                                // The insert lists fourteen columns by position, and HASHCODE is
                                // last. The destination table must accept them in this order.
                                sqlCommand.CommandText = string.Format(
                                    "INSERT INTO {0} SELECT COM,CODE,LIBELLE,TAUXTVA,COMPTECGENERAL,COMPTES,NBMOISPAIEMENTAT,NBMOISPAIEMENTACQ,MASQUE,AUTOMATIQUE,PAYSTVA,CODETVAMESSAGE,BASE,HASHCODE FROM #TMP_TVA_RATES_{0}",
                                    tva);
                                if (!Api.SqlExec(sqlCommand))
                                {
                                    transaction.SafeRollback();
                                    worker.TagBool = false;
                                    return;
                                }
                            }
                            // Commit happens only after both statements succeed, or after the
                            // delete alone when there were no rows. Success is then reported
                            // through TagBool.
                            transaction.SafeCommit();
                            worker.TagBool = true;
                        }
                    }
                }
            }
        }


        internal string ComputeRowHash(DataRow dr, Billing.TypeVAEnum type)
        {
            // The key is TAUXTVA as text, then the truncated absolute value of BASE times 100
            // (padded to 26 then trimmed, so no padding survives), then PAYSTVA right-padded to
            // 10, then "|" and the enum name. For example, TAUXTVA reading "21", BASE 12.345 and
            // PAYSTVA "BE" with Sale give "211234BE        |Sale". Because of Abs, BASE 5 and -5
            // hash alike.
            string concat = dr["TAUXTVA"] + string.Format("{0,26}", Math.Truncate(Math.Abs(Convert.ToDouble(dr["BASE"]) * 100d))).Trim() + dr["PAYSTVA"].ToString().PadRight(10) + "|" + type;
            // The concatenated key is hashed with Api.Xsha1, and the result is stored in the
            // HASHCODE column.
            return Api.Xsha1(concat);
        }
        #endregion

        #region Pole Position
        public void SetFoxProThreadBusy(bool b)
        {
            // This only sets the shared global flag. Other code that reads Globals.ProcessingFlag
            // decides what "busy" means.
            Globals.ProcessingFlag = b;
        }

        private void OnDisplayTick(object sender, EventArgs e)
        {
            // Each frame begins with the evaluated welcome-message parameter. The scrolling window
            // and one window-width of spaces are appended after it.
            string result = Pos.Evaluate(Globals.ParamPosMap["AfficheurParamMessageAccueil"]);
            // The cursor runs over displayText, which is the message repeated 20 times. This keeps
            // Substring in range while displayOffset stays below the message length. For example,
            // with a 10-character message and a width of 20, displayText has 220 characters and
            // the furthest start is 9.
            result += displayText.Substring(displayOffset, displayWidth) + Api.Replicate(" ", displayWidth);
            // The offset advances one character per tick and wraps at the raw message length. This
            // is checked against the parameter, not the converted and repeated displayText.
            displayOffset++;
            if (displayOffset >= Globals.ParamPosMap["AfficheurParamMessageAccueil"].Length)
                displayOffset = 0;

            // A port value containing "A.P.V." at least twice routes the frame to a plugin instead
            // of the serial display.
            if (Api.Occurs("A.P.V.", Globals.ParamPosMap["AfficheurParamPort"]) >= 2)
                _Divers.InvokePlugin(result);
            else
            {
                // The port is opened, written and closed on every tick, so no connection is held
                // between frames. If Start fails, the frame is dropped silently.
                if (Pos.Start(Globals.ParamPosMap["AfficheurParamPort"]))
                {
                    // ReSharper disable once UnusedVariable
                    bool sent = Pos.Send(result);
                    Pos.Stop();
                }
            }
        }

        public void PosDisplayTimerInit()
        {
            // The display is only set up when both the port and the welcome message are present
            // and non-empty. Otherwise no timer is created.
            if (!Globals.ParamPosMap.ContainsKey("AfficheurParamPort") ||
                Globals.ParamPosMap["AfficheurParamPort"] == "" ||
                !Globals.ParamPosMap.ContainsKey("AfficheurParamMessageAccueil") ||
                Globals.ParamPosMap["AfficheurParamMessageAccueil"] == "")
                return;
            // A width that does not parse, or is zero, also stops setup. Substring in
            // OnDisplayTick takes this many characters per frame.
            if (!int.TryParse(Globals.ParamPosMap["AfficheurParamCaractereParLigne"], out displayWidth) ||
                displayWidth == 0) return;

            // The message is converted to OEM, and a trailing space separates repetitions. It is
            // then repeated 20 times so the moving window always has text after the offset.
            displayText = Api.AnsiToOem(Globals.ParamPosMap["AfficheurParamMessageAccueil"]) + " ";
            displayText = Api.Replicate(displayText, 20);

            // The timer ticks every 2000 ms. It is created disabled and only enabled once the
            // handler is attached, so no tick can fire without OnDisplayTick.
            Globals.TimerInstance = new Timer
            {
                Enabled = false,
                Interval = 2000
            };
            Globals.TimerInstance.Tick += OnDisplayTick;
            Globals.TimerInstance.Enabled = true;

        }
        #endregion

        #region Sig

        public bool MayWeOpenASig()
        {
            // Opening is refused while another ShowSig call is in progress or while a movable form
            // is already shown.
            return !(formOpening || MovableControls.Tools.MovableStatic.Form != null);
        }

        public void ShowSig(string sModule, string id)
        {
            // formOpening guards against re-entrance, for example a second call arriving while the
            // form is loading. Such a call returns at once.
            if (formOpening) return;
            formOpening = true;

            // ReSharper disable once RedundantCheckBeforeAssignment
            if (Cursor.Current != Cursors.WaitCursor)
                Cursor.Current = Cursors.WaitCursor;
            // An existing movable form blocks opening, and the cursor and flag are restored before
            // leaving.
            if (MovableControls.Tools.MovableStatic.Form != null)
            {
                Cursor.Current = Cursors.Default;
                formOpening = false;
                return;
            }
            // Show as modal (wait for close)
            if (Globals.HostedInVfpFlag)
            {
                // When hosted in VFP, LoadSigForm is marshalled through Invoke onto the shared
                // main-form thread. That call waits for it to finish before continuing.
                OpenSigFormHandler d = LoadSigForm;
                ComInteropSharedThead.Tools.ThreadMainForm.Invoke(d, new object[] { sModule, id });
            }
            else
            {
                // ReSharper disable once UnusedVariable
                SigForm sigForm = LoadSigForm(sModule, id);
            }
            // ReSharper disable once RedundantCheckBeforeAssignment
            if (Cursor.Current != Cursors.Default)
                Cursor.Current = Cursors.Default;
            // There is no try/finally, so an exception from LoadSigForm leaves formOpening true
            // and later calls return immediately.
            formOpening = false;
        }
        #endregion
    }
    #endregion
}
