/*
 * Works out the VAT accounting account for the current billing document, builds a print-ready copy
 * of its data with print parameters, and saves the document. The account comes from a
 * type-suffixed column on the client row for sales or the header row for purchases, with a SEQUENC
 * value as fallback, and any value containing '#' or '_' is resolved through a file-selection
 * dialog. Saving runs validation, an optional confirmation, BeforeSave handlers and an amount
 * update before writing. The write uses either the caller's connection and transaction or a
 * transaction of its own. Row state is reset only when actionSave is true, and AfterSave handlers
 * and document descriptors follow.
 */
namespace RennoRio.Engine.Gescom
{
    using MercatorApi;
    using MercatorController;
    using Globals = RennoRio.Globals;
    using MercatorPayTerm;
    using RennoRio;
    using RennoRio.Engine;
    using RennoRio.Forms;
    using RennoRio.Forms.Billing;
    using RennoRio.Interfaces;
    using RennoRio.MovableControls.CommonObjects;
    using RennoRio.Reporting;
    using Microsoft.CSharp.RuntimeBinder;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlClient;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using RennoRio.Engine.Gescom.Tools;

    public partial class BillingEngine : IEngineGescom, IEngine, IDisposable, IBillingEngine
    {
        /// <summary>
        /// For example, a sale with Type 3 reads column "CLI_COMPTATVA_3"; if that column is
        /// missing or holds an empty string, the SEQUENC field SEQ_CPTERECEVOIR is used instead.
        /// </summary>
        internal string GetVatCode()
        {
            string text = null;
            if (this.typeVa == Billing.TypeVAEnum.Sale)
            {
                if (this.Client != null)
                {
                    if (this.Client.Table.Columns.Contains("CLI_COMPTATVA_" + this.Type.ToString()) && (this.Client["CLI_COMPTATVA_" + this.Type.ToString()].ToString() != ""))
                    {
                        text = this.Client["CLI_COMPTATVA_" + this.Type.ToString()].ToString();
                    }
                }
            }
            else if (this.typeVa == Billing.TypeVAEnum.Purchase)
            {
                if (this.Header != null)
                {
                    if (this.Header.Table.Columns.Contains("FOU_COMPTATVA_" + this.Type.ToString()) && (this.Header["FOU_COMPTATVA_" + this.Type.ToString()].ToString() != ""))
                    {
                        text = this.Header["FOU_COMPTATVA_" + this.Type.ToString()].ToString();
                    }
                }
            }
            // The fallback also applies when the client or header row is null, or when typeVa is
            // neither Sale nor Purchase.
            if (text == null)
            {
                text = this.SEQUENC["SEQ_CPTERECEVOIR"].ToString();
            }
            // An empty fallback gives null rather than "", so callers get null whenever no account
            // is configured.
            if (string.IsNullOrEmpty(text))
            {
                return null;
            }
            // Passing 3 for All means the "excompta"/SEQ_COUPLE check in ResolveFilePath does not
            // apply to this call.
            return this.ResolveFilePath(text, 3);
        }

        /// <summary>
        /// A value without '#' or '_' is returned unchanged. Any other value is resolved through a
        /// dialog. When All is 1, "" is returned unless the "excompta" option is set and SEQ_COUPLE
        /// is true.
        /// </summary>
        internal string ResolveFilePath(string acc, int All)
        {
            if (!acc.Contains("#") && !acc.Contains("_"))
            {
                return acc;
            }
            if (All == 1)
            {
                if (!Globals.OptionsValue.Contains("excompta") || !Convert.ToBoolean(this.SEQUENC["SEQ_COUPLE"]))
                {
                    return "";
                }
            }
            // Values recognised by Api.IsPathForSqlFileView are resolved against the data path
            // roots. All other values go through the mask search below.
            if (Api.IsPathForSqlFileView(acc))
            {
                return Dialogs.GetSqlFile(_Divers.Iif_langue(Globals.Langue, "Fichier de fonctions SQL à utiliser pour le calcul des comptes comptables", "Functions SQl file to use for the calculation of the accounting accounts", "用于计算会计科目的SQL函数文件"), Api.SqlFilePathRoots.DataPath, new string[] { acc });
            }
            string[] strArray;
            string[] strArray2;
            // When the components folder exists, the same mask is searched both in the main
            // directory and there. The two arrays are paired by index, so they must keep the same
            // length.
            if (Directory.Exists(Globals.RepDataValue + @"Components.MercatorComponents\"))
            {
                strArray = new string[] { Globals.MainDirectory, Globals.RepDataValue + @"Components.MercatorComponents\" };
                strArray2 = new string[] { acc, acc };
            }
            else
            {
                strArray = new string[] { Globals.MainDirectory };
                strArray2 = new string[] { acc };
            }
            return Dialogs.GetFileFromMask(_Divers.Iif_langue(Globals.Langue, "Fichier de fonctions SQL à utiliser pour le calcul des comptes comptables", "Functions SQl file to use for the calculation of the accounting accounts", "用于计算会计科目的SQL函数文件"), strArray, strArray2);
        }

        public DataSet PrepareDataSetForPrint()
        {
            return this.BuildPrintDataSet(false);
        }

        /// <summary>
        /// All removals act on a copy, so the engine's live dataSet keeps its helper tables for
        /// editing.
        /// </summary>
        internal DataSet BuildPrintDataSet(bool withEmptyDataTables = false)
        {
            DataSet set = this.dataSet.Copy();
            if (set.Tables.Contains("lignesaffaire"))
            {
                set.Tables.Remove("lignesaffaire");
            }
            if (set.Tables.Contains("lignesvendeur"))
            {
                set.Tables.Remove("lignesvendeur");
            }
            if (set.Tables.Contains("lignesrepres"))
            {
                set.Tables.Remove("lignesrepres");
            }
            if (set.Tables.Contains("lignesbud"))
            {
                set.Tables.Remove("lignesbud");
            }
            // Each configured pay term may have its own schedule table, named from its Lib plus
            // "_echeances".
            foreach (PayTerm term in Globals.PayTerms)
            {
                string tablename = term.Lib + "_echeances";
                if (set.Tables.Contains(tablename))
                {
                    set.Tables.Remove(tablename);
                }
            }
            // The enum is formatted by name, so a sale removes "LIGNES_Sale_CompMarginRate".
            if (set.Tables.Contains(string.Format("LIGNES_{0}_CompMarginRate", this.typeVa)))
            {
                set.Tables.Remove(string.Format("LIGNES_{0}_CompMarginRate", this.typeVa));
            }
            if (set.Tables.Contains(string.Format("LIGNES_{0}_CRCalcLines", this.typeVa)))
            {
                set.Tables.Remove(string.Format("LIGNES_{0}_CRCalcLines", this.typeVa));
            }
            // For an original document, these customer columns are dropped from the footer table of
            // the copy before printing.
            if (this.isOriginal)
            {
                // The footer table name follows the same pattern, for example "PIEDS_Sale" for a
                // sale.
                DataTable table = set.Tables["PIEDS_" + this.typeVa.ToString()];
                string[] strArray = new string[] { "CLI_VENDEUR", "CLI_ACTIVITE", "CLI_REPRESENTANT", "CLI_DRAPEAU" };
                foreach (string str2 in strArray)
                {
                    if (table.Columns.Contains(str2))
                    {
                        table.Columns.Remove(str2);
                    }
                }
            }
            if ((this.billingForm != null) && (this.billingForm.LinesEditor != null))
            {
                if (this.billingForm.LinesEditor.canInsert)
                {
                    // Read-only grid columns are copied into the lines table only when an editor
                    // is attached and allows inserts.
                    LinesEditorReadOnlyColumnStatic.addColumnsToDataTable(set.Tables["LIGNES_" + this.typeVa.ToString()], this, this.billingForm.LinesEditor.Grid);
                }
            }
            // With withEmptyDataTables true, filling is skipped. PrepareDataSetForPrint passes
            // false, so its result is always filled.
            if (!withEmptyDataTables)
            {
                ReportingStatic.FillDataset(set, Resources2.StringTable.GetString(150342) + this.typeVa.ToString());
            }
            return set;
        }

        /// <summary>
        /// The keys other than "CASH_CASH" are resource strings. The cash value is computed from
        /// the footer row.
        /// </summary>
        public Dictionary<string, object> PrepareParametersForPrint()
        {
            return new Dictionary<string, object> { 
                { 
                    "CASH_CASH",
                    xFunctions.xCash(this.PIEDS)
                },
                { 
                    Resources2.StringTable.GetString(216759),
                    this.currencyLabel
                },
                { 
                    Resources2.StringTable.GetString(216772),
                    this.quantityColumn
                }
             };
        }

        /// <summary>
        /// actionSave is true only when no billing form is attached to the engine.
        /// </summary>
        public bool Save()
        {
            return this.SaveCore(this.billingForm == null, null, null);
        }

        /// <summary>
        /// The caller owns this connection and transaction: the save path neither commits nor rolls
        /// them back.
        /// </summary>
        public bool Save(MercatorSqlConnection connectionToUse, SqlTransaction transacToUse)
        {
            return this.SaveCore(this.billingForm == null, connectionToUse, transacToUse);
        }

        /// <summary>
        /// The error message is discarded. Only the success flag reaches the caller.
        /// </summary>
        internal bool SaveCore(bool actionSave, MercatorSqlConnection connectionToUse, SqlTransaction transaction)
        {
            string str;
            return this.SaveCoreWithError(this.billingForm == null, connectionToUse, transaction, out str);
        }

        internal bool SaveCoreWithError(bool actionSave, MercatorSqlConnection connectionToUse, SqlTransaction transaction, out string errorMessage)
        {
            errorMessage = null;
            // On a failed validation the form is re-enabled and IsSaving is cleared, so the user
            // can correct the document and retry.
            if (!this.Validate())
            {
                if (this.billingForm != null)
                {
                    this.billingForm.Enabled = true;
                    this.billingForm.IsSaving = false;
                }
                return false;
            }
            // This check applies only to sales edited in a form whose client row has
            // CLI_OUTRACTAVE set to true. Declining sets lastError to "cancel check".
            if (((this.billingForm != null) && (this.typeVa == Billing.TypeVAEnum.Sale)) && this.Client.Table.Columns.Contains("CLI_OUTRACTAVE"))
            {
                if (Convert.ToBoolean(this.Client["CLI_OUTRACTAVE"]))
                {
                    string textMessage = string.Format(_Divers.Iif_langue(Globals.Langue, "Le client {0} est en dehors du RACTAVE.\n", "...", Resources2.StringTable.GetString(31223)), this.Client["CLI_COMPTE"]) + ((this.Client["CLI_NOM"].ToString() != "") ? (" \"" + this.Client["CLI_NOM"].ToString()) : "") + " \"" + _Divers.Iif_langue(Globals.Langue, @"""\n Est-ce que vous voulez confirmer l'enregistrement de la facture ?", "...", "...");
                    if (!Dialogs.AnswerYesNo(textMessage))
                    {
                        this.lastError = "cancel check";
                        return false;
                    }
                }
            }
            // A handler can cancel the save by setting CancelSave. Nothing has been written to the
            // database at that point.
            BeforeSaveEventArgs ev = new BeforeSaveEventArgs(actionSave);
            this.RaiseBeforeSave(ev);
            if (ev.CancelSave)
            {
                return false;
            }
            bool flag = this.UpdateAmounts();
            string numPieceUtilise = null;
            // For a new document (Piece 0) that needs lots, the lock identifier is captured before
            // writing. After the save it is passed with the then-current DocLockIdent to
            // SetDocLock.
            if (this.Piece == 0L)
            {
                if (this.LotsRequired)
                {
                    numPieceUtilise = this.DocLockIdent;
                }
            }
            bool applyTracabilityChanges = false;
            // The caller's objects are used only when both are non-null. Otherwise a new
            // connection on Globals.RepDataValue is opened.
            if ((connectionToUse != null) && (transaction != null))
            {
                if (!this.SaveTheBillInDb(connectionToUse, transaction, actionSave, out applyTracabilityChanges, out errorMessage))
                {
                    return false;
                }
            }
            else
            {
                using (MercatorSqlConnection connection = new MercatorSqlConnection(Globals.RepDataValue))
                {
                    if (connection.Connection == null)
                    {
                        this.lastError = "ERROR_CONNECTION";
                        this.hasError = false;
                        return false;
                    }
                    // This transaction is committed only when SaveTheBillInDb succeeds. On failure
                    // it is rolled back and the lines are reset. It is disposed in either case.
                    SqlTransaction transaction2 = connection.Connection.BeginTransaction();
                    try
                    {
                        if (!this.SaveTheBillInDb(connection, transaction2, actionSave, out applyTracabilityChanges, out errorMessage))
                        {
                            Api.SafeRollback(transaction2);
                            this.ResetLines();
                            return false;
                        }
                        transaction2.Commit();
                    }
                    finally
                    {
                        if (transaction2 != null)
                        {
                            ((IDisposable)transaction2).Dispose();
                        }
                    }
                }
            }
            // Only after an actual save are the rows rebuilt, LL_QTEFACT copied into
            // LIGNES_OLD_LL_QTE (except for Type 5), and changes accepted, so that the next save
            // sees only later edits. The document is then left neither editable nor locked.
            if (actionSave)
            {
                if (numPieceUtilise != null)
                {
                    this.lotEngine.SetDocLock(numPieceUtilise, this.DocLockIdent, null, null);
                }
                this.LineRows = null;
                InitializeRows(this, this.PIEDS.Table, this.LIGNES);
                if (this.Type != 5)
                {
                    foreach (DataRow row in this.LIGNES.Rows)
                    {
                        row["LIGNES_OLD_LL_QTE"] = row["LL_QTEFACT"];
                    }
                }
                Api.SetDateTimeTo01010001(this.LIGNES);
                this.DataSet.AcceptChanges();
                this.IsEditable = false;
                this.IsLocked = false;
            }
            try
            {
                // At this point the data is already committed, so script exceptions are shown to
                // the user but do not turn the result into false.
                this.RaiseAfterSave();
            }
            catch (Exception exception)
            {
                Dialogs.ShowException("Exception en executant des scripts utilisateur : ", exception);
            }
            this.billing.PrintBillingDoc = new BillingDocDescriptor(this.typeVa, this.Type, this.Id, this.Journal, this.Piece);
            if (Globals.TunnelInstance != null)
            {
                // For example, a sale with Id "ABC", Journal "VEN" and Piece 42 builds "ABC"
                // padded to 10 characters, "VEN" padded to 5, and "42" left-padded to 10. The
                // result is wrapped as sale,"…",0 after UnquoteFox.
                string parameters = string.Format("{0},\"{1}\",0", this.typeVa.ToString().ToLower(), Api.UnquoteFox(this.Id.PadRight(10) + this.Journal.PadRight(5) + this.Piece.ToString().PadLeft(10)));
                Globals.TunnelInstance.UseBeginInvoke = true;
                Globals.TunnelInstance.DoCmd(parameters);
            }
            this.billing.LastBillingDoc = new BillingDocDescriptor(this.typeVa, this.Type, this.Id, this.Journal, this.Piece);
            if (this.billingForm != null)
            {
                // The form is refreshed only when a form is attached, after the descriptors have
                // been updated.
                this.billingForm.RefreshAfterDelete();
            }
            return true;
        }
    }
}
