/*
 * Writes direct-debit export files, keeps them only when they pass an optional schema check and
 * the matching payment rows are marked in the database, and also supplies data to the standard
 * report and opens the form. The upload handler checks and saves the grid, then calls
 * GenerateDirectDebitFiles and hands the resulting descriptors to the upload routine. CreateFile
 * raises BeforeCreateFile through the private beforeCreateFileHandler field, writes the text,
 * validates it, then runs the updates in one transaction, and removes or renames the file on
 * failure. ShowStatic loads the rows, fills the idglue column and opens at most one form per
 * historic mode.
 */
using Dialogs2;
using RennoRio;
using RennoRio.Interfaces;
using RennoRio.Reporting;
using RennoRio.Validators;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Text;
using System.Windows.Forms;
using MercatorApi;
using RennoRio.Forms.Accounting.AccountingClasses;
using MercatorController;
using RennoRio.Forms.Accounting.AccountingIsaGo;

namespace RennoRio.Forms.Accounting
{
    public partial class AccountingBankDomicilForm : RennoRio._BaseClasses.BaseForm, IEditMenuNew, IEditMenuDelete, IEditMenuNewDuplicateDelete, IPrintableForm, IStandardPrintableForm
    {
        #region Events

        /// <summary>
        /// Subscribers are stored in beforeCreateFileHandler and called synchronously by CreateFile
        /// before anything is written, so a handler can cancel the whole export of that file.
        /// </summary>
        public event BeforeCreateFileEventHandler BeforeCreateFile
        {
            add
            {
                beforeCreateFileHandler += value;
            }
            remove
            {
                beforeCreateFileHandler -= value;
            }
        }

        #endregion

        #region File creation

        private bool CreateFile(string fileName, string fullPath, StringBuilder mapSepa, Dictionary<string, string> dicIdReglement, StringBuilder sqlIdReglement, Api.XsdEnum xsdEnum)
        {
            #region Beforecreatefile

            if (beforeCreateFileHandler != null)
            {
                var e = new BeforeCreateFileEventArgs(fileName, fullPath, mapSepa, xsdEnum);
                beforeCreateFileHandler(this, e);
                // Cancelling returns before the write, so neither a file nor a database change is
                // left behind.
                if (e.Cancel)
                    return false;
            }

            #endregion

            MercatorApi.Api.StrToFile(mapSepa.ToString(), fullPath);

            // The existence check is the only write-failure test here; the message shows the file
            // name followed by its full path.
            if (!File.Exists(fullPath))
            {
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Impossible de créer le fichier ", "Impossible de créer le fichier ", "Impossible de créer le fichier ") + fileName + _Divers.V2 + fullPath, this);
                return false;
            }

            #region Xsd validation

            // An enum value of zero means no schema check is run.
            if (xsdEnum != 0)
            {
                var xmlValidateRet = Api.XmlValidate(fullPath, xsdEnum);
                if (xmlValidateRet.ListExceptions.Count != 0)
                {
                    StringBuilder errors = new StringBuilder();
                    errors.AppendLine(_Divers.Iif_langue(Globals.Langue, "Impossible de créer le fichier ", "Impossible de créer le fichier ", "Impossible de créer le fichier ") + fileName + " : " + fullPath);
                    errors.AppendLine();
                    foreach (MercatorApi.Api.XmlValidateError e in xmlValidateRet.ListExceptions)
                    {
                        errors.Append(e.Message + " " + _Divers.Iif_langue(Globals.Langue, "line", "line", "line") + " : " + e.LineNumber.ToString() + " " + _Divers.Iif_langue(Globals.Langue, "position", "position", "position") + " : " + e.LinePosition.ToString());
                        // Reference comparison with the last element puts a line break between
                        // entries but none after the final one.
                        if (e != xmlValidateRet.ListExceptions[xmlValidateRet.ListExceptions.Count - 1])
                        {
                            errors.AppendLine();
                        }
                    }

                    // The rejected file is moved to the path ForceExt builds with the .erreur
                    // extension, replacing any earlier one. Delete or move failures are swallowed
                    // so the error dialog still appears.
                    string filenameErreur = Api.ForceExt(fullPath, ".erreur");
                    try
                    {
                        if (File.Exists(filenameErreur))
                        {
                            File.Delete(filenameErreur);
                        }
                        File.Move(fullPath, filenameErreur);
                    }
                    catch
                    {
                    }


                    Dialogs.Stop(errors.ToString(), this);
                    return false;
                }
            }

            #endregion

            #region Update anyway

            // Stays false when no connection opens, which leads to the file being deleted below.
            bool okUpdate = false;

            using (var sqlCnx = new MercatorApi.MercatorSqlConnection(Globals.RepDataValue, true))
            {
                if (sqlCnx.Connection != null)
                {
                    using (var transaction = sqlCnx.Connection.BeginTransaction())
                    {
                        using (var sqlCmd = new SqlCommand("", sqlCnx.Connection, transaction))
                        {
                            okUpdate = true;

                            // Parameters are cleared and re-added for each pair; the first failing
                            // execution stops the loop and leaves okUpdate false.
                            foreach (KeyValuePair<string, string> idreg in dicIdReglement)
                            {
                                sqlCmd.Parameters.Clear();
                                sqlCmd.Parameters.AddWithValue("@id_propose", idreg.Value).SqlDbType = SqlDbType.Char;
                                sqlCmd.Parameters.AddWithValue("@id_reglement", idreg.Key).SqlDbType = SqlDbType.Char;
                                // DateTime.Today carries the current date with a zero time part.
                                sqlCmd.Parameters.AddWithValue("@dt_export", DateTime.Today);
                                if (!MercatorApi.Api.SqlExec(sqlCmd))
                                {
                                    okUpdate = false;
                                    break;
                                }

                            }

                            // The extra statement runs only when every per-pair execution
                            // succeeded, and within the same transaction.
                            if (sqlIdReglement.Length != 0)
                            {
                                if (okUpdate)
                                {
                                    sqlCmd.Parameters.Clear();
                                    sqlCmd.CommandText = sqlIdReglement.ToString();
                                    okUpdate &= MercatorApi.Api.SqlExec(sqlCmd);
                                }
                            }

                            // All updates are committed or rolled back together, so payments are
                            // never partly marked.
                            if (okUpdate)
                            {
                                transaction.Commit();
                            }
                            else
                            {
                                MercatorApi.Api.SafeRollback(transaction);
                            }

                        }
                    }
                    sqlCnx.Connection.Close();
                }
            }


            // Removing the file on a failed update keeps a file from existing without its database
            // marks; delete errors are ignored and false is still returned.
            if (!okUpdate)
            {
                try
                {
                    File.Delete(fullPath);
                }
                catch
                {

                }

                return false;
            }

            #endregion

            return true;
        }

        #endregion

        #region Reporting

        /// <summary>
        /// Builds a fresh DataSet from copies of the form's tables, so the glue substitutions and
        /// column removal below never alter the grid's data.
        /// </summary>
        public DataSet DataSourceForReport
        {
            get
            {
                DataSet dataSet = new DataSet();
                dataSet.Tables.Add(this.DomicilTable.Copy());
                // The second table of the form's dataSet field becomes the Cab table.
                dataSet.Tables.Add(this.dataSet.Tables[1].Copy());

                dataSet.Tables[0].TableName = "DirectDebit";
                dataSet.Tables[1].TableName = "Cab";

                // With the glue flag at "1", each DirectDebit account takes its idglue value, and
                // each Cab account with a valid check digit is turned into an IBAN from its BBAN.
                if (Globals.ParamsMap[ExternalRefs.WithGlue] == "1")
                {
                    foreach (DataRow drow in dataSet.Tables[0].Rows)
                    {
                        drow["account"] = drow["idglue"];
                    }

                    foreach (DataRow drow in dataSet.Tables[1].Rows)
                    {
                        if (ControlValidator.HasValidCheckDigit((drow["account"].ToString())))
                        {
                            drow["account"] = MercatorController.xFunctions.xIbanFromBban((drow["account"].ToString()));
                        }
                    }
                }



                // idglue is dropped only after its value was copied, so the report sees just the
                // account column.
                dataSet.Tables[0].Columns.Remove("idglue");
                return dataSet;
            }
        }

        public Dictionary<string, object> ParametersForReport
        {
            get
            {
                // The report receives the historic flag and the window title.
                return new Dictionary<string, object>() { { "forHistoric", this.IsHistoric }, { "FormTitle", this.Text } };
            }
        }

        public StandardPrintableFormEnum StandardPrintableFormType
        {
            get
            {
                return StandardPrintableFormEnum.BankDirectDebits2;
            }
        }

        public void PrintPrev(PrintPrevEnum PrintMode)
        {
           ReportingStatic.RunStandardReportFromForm(this, PrintMode);
        }

        #endregion

        /// <summary>
        /// Does nothing when the grid is empty or fails validation. Pending edits are saved first;
        /// if saving fails, the record state is refreshed and no file is generated.
        /// </summary>
        private void HandleUploadClick(object sender, EventArgs e)
        {
            if (this.DomicilTable.Rows.Count == 0)
                return;

            if (!ValidateData())
                return;

            if (HasPendingChanges())
            {
                if (!SaveData(true))
                {
                    RefreshRecordState();
                    return;
                }
            }

            var xmlFileDescriptor = GenerateDirectDebitFiles(true);

            // Upload runs only when at least one file descriptor was produced.
            if (xmlFileDescriptor.Count > 0)
            {
                RennoRio.Forms.Accounting.AccountingIsaGo.IsaGo.Upload(xmlFileDescriptor);
            }
        }

        /// <summary>
        /// A plain End key, with no Shift, Ctrl or Alt, acts as a click on the confirm button, but
        /// only while that button is enabled.
        /// </summary>
        private void HandleEndKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.End)
            {
                if (e.Modifiers == Keys.None)
                {
                    if (this.confirmButton.Enabled)
                    {
                        this.confirmButton.PerformClickInButton();
                    }
                }
            }
        }

        #region Create form for DirectDebits

        /// <summary>
        /// Only one form per mode is kept: an open form with the same IsHistoric value is brought
        /// to the front and no query runs.
        /// </summary>
        public static void ShowStatic(bool forHistoric)
        {

            #region Only once

            foreach (Form frm in Application.OpenForms)
            {
                if (frm is AccountingBankDomicilForm)
                {
                    if (((AccountingBankDomicilForm)frm).IsHistoric == forHistoric)
                    {
                        frm.BringToFront();
                        return;
                    }
                }
            }

            #endregion

            // The text assembled here is what Zselect receives as its query, together with the
            // date parameters.
            var sbTxt = new StringBuilder();

            if (!forHistoric)
            {
                if (Globals.ParamsMap[ExternalRefs.WithGlue] != "1")
                {
                    sbTxt.AppendLine("<!>ATTENTION</!> : IMPORTANT");
                    sbTxt.AppendLine("Le fichier généré est au format officiel.");
                }
            }

            if (forHistoric)
            {
                sbTxt.AppendLine("margin-top: 24px;color:grey;\">" + Globals.HelperInstance["PrintTitleHistoric"] + "</div>");
            }
            else
            {
                sbTxt.AppendLine("margin-top: 24px;color:grey;\">" + Globals.HelperInstance["PrintTitleHistoric"] + "</div>");
            }

            sbTxt.AppendLine();


            sbTxt.AppendLine("<p style=\"margin-top:4px;margin-left:4px;font-size:12pt;font-weight:bold;color:red;\">" + (Globals.ParamsMap[ExternalRefs.WithGlue] == "1" ? "NE PAS DIFFUSER - FICHIERS UTILISES POUR L'INTERFACE BANCAIRE" : "NE PAS DIFFUSER - FICHIERS UTILISES POUR L'INTERFACE BANCAIRE AloneyWall"));
            sbTxt.AppendLine("</p>");

            sbTxt.AppendLine("</html>");

            if (Globals.ParamsMap[ExternalRefs.WithGlue] == "1")
            {
                sbTxt.Replace("color:red;", "color:grey;");
            }

            sbTxt.AppendLine();
            sbTxt.AppendLine("select @content as content");

            // 1: QUERY

            var parameters = new List<MercatorSqlParam>();

            // Historic mode asks for a period that defaults to the last 30 days up to today; a
            // null answer, the cancel case, aborts without opening a form.
            if (forHistoric)
            {
                DateTime[] dates = Dialogs.AskDates(_Divers.Iif_langue(Globals.Langue, "Affichage des exportations pour la période du : ", "Affichage des exportations pour la période du : ", "Affichage des exportations pour la période du : "), DateTime.Today.AddDays(-30), DateTime.Today);
                if (dates == null)
                    return;

                parameters.Add(new MercatorSqlParam("@D1", dates[0]));
                parameters.Add(new MercatorSqlParam("@D2", dates[1]));
            }

            DataSet dataSet = MercatorApi.Api.Zselect(Globals.RepDataValue, sbTxt.ToString(), parameters, true);

            if (dataSet == null)
                return;

            // An empty historic result only shows a message, while the current mode opens the form
            // even with no rows.
            if (forHistoric)
            {
                if (dataSet.Tables[0].Rows.Count == 0)
                {
                    Dialogs.Stop(MercatorApi.Api.Iif_langue(Globals.Langue, 7));
                    return;
                }
            }

            MercatorApi.Api.TrimEndDataSet(dataSet);

            // Constraints are cleared and idglue is widened to 254 characters so the column can
            // hold the converted account values written next.
            dataSet.Tables[0].Constraints.Clear();
            dataSet.Tables[0].Columns["idglue"].MaxLength = 254;

            // With the glue flag at "1" and a valid check digit, idglue receives the IBAN built
            // from the account; otherwise the loop falls through and copies the account unchanged.
            foreach (DataRow drow in dataSet.Tables[0].Rows)
            {
                if (Globals.ParamsMap[ExternalRefs.WithGlue] == "1")
                {
                    if (RennoRio.Validators.ControlValidator.HasValidCheckDigit(drow["account"].ToString()))
                    {
                        drow["idglue"] =
                            MercatorController.xFunctions.xIbanFromBban(
                                drow["account"].ToString());
                        continue;
                    }
                }

                drow["idglue"] = drow["account"];
            }

            // Marks every row unchanged, so the filled idglue values are not counted as user
            // edits.
            dataSet.AcceptChanges();

            #region Form Generate

            // The new form is shown with Globals.ScreenWindow as its owner.
            var frmDynamic2 = new AccountingBankDomicilForm(forHistoric, dataSet);
            frmDynamic2.Show(Globals.ScreenWindow);
            #endregion
        }

        #endregion

        #region Dispose

        /// <summary>
        /// Releases the designer components container only on an explicit dispose, then lets the
        /// base form finish.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}
