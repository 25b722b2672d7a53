/*
 * Prints and sends accounting reminders from the master/detail grid, then records them in the
 * database. The grid's data set is rebuilt, and rows flagged DOIT_AJOUTER_ACTION are dropped from
 * its first table. The rest goes to one report per customer category, as a preview or to the
 * printer. When the ADDITIONALDATA option is on, one PDF per customer is also exported, and
 * eligible customers are mailed one at a time. Outside preview, and only if every report succeeded
 * or the user chose to go on, a single SQL transaction writes action history rows and client
 * updates. That transaction uses the reminderData field, not the rebuilt data set. On commit the
 * form closes with committed set.
 */
#region

using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using MercatorApi;
using RennoRio;
using RennoRio.Engine.Crm;
using RennoRio.Forms.Param;
using RennoRio.GridPro;
using RennoRio.Properties;
using RennoRio.Reporting;
using RennoRio.Sig;
using System.Windows.Forms;
using RennoRio._BaseClasses;

#endregion

namespace RennoRio.Forms.Accounting
{
    /// <summary>
    ///     Ecran de relances comptables.
    /// </summary>
    public partial class AccountingRemindersForm : BaseForm
    {
        #region Evenements

        /// <summary>
        /// Click handler for sending. It takes no input from sender or e and reads all of its state
        /// from the grid, the reminderCheckBox preview toggle, and global parameters and options.
        /// </summary>
        private void SendReminders(object sender, EventArgs e)
        {
            // The current cell is saved before BuildReminderDataSet runs and put back afterwards.
            DataGridViewCell currentCell = null;
            // Fixer la cellule courante
            if (masterDetailsGrid.GridMaster.CurrentCell != null)
            {
                currentCell = masterDetailsGrid.GridMaster.CurrentCell;
            }
            // Enregistrer les modifications
            masterDetailsGrid.EndCurrentEdit();
            // isEmail is true only when parameter COMPTARELPARMODELEENCODE exists and equals "2".
            // A missing key gives false without indexing Params. The flag decides whether
            // per-customer files go to the mail or print location of BuildOutputPath, and whether
            // mailed files are copied there.
            var isEmail = Globals.ParamsMap.ContainsKey("COMPTARELPARMODELEENCODE")
                          && Globals.Params["COMPTARELPARMODELEENCODE"] == "2";
            // Recuper le Dataset
            DataSet ds = BuildReminderDataSet(false);
            if (ds == null)
            {
                // Pas de donnees ou annulation
                return;
            }
            // Fixer la cellule courante
            if (currentCell != null)
            {
                masterDetailsGrid.GridMaster.CurrentCell = currentCell;
            }
            // Supprimer les lignes a mettre a jour
            foreach (DataRow dr in ds.Tables[0].Select("DOIT_AJOUTER_ACTION = 1"))
            {
                // Select returns a separate DataRow array, so rows can be removed from the table
                // while that array is being looped over. The same pattern is used for every filter
                // below.
                ds.Tables[0].Rows.Remove(dr);
            }
                // edition global ou global par categorie
            {
                // etat starts true and is ANDed with each category report result. It later gates
                // individual printing, mailing and the database step.
                bool etat = true;
                // Edition globale
                var ds1 = ds.Copy();
                // ds1 drops the rows excluded from the global report. The individual print loop
                // also uses ds1, so those customers get no individual PDF there either, while the
                // mail loop still sees them through ds.
                foreach (DataRow dr in ds1.Tables[0].Select("EXCLUREETATGLOBAL = 1"))
                {
                    ds1.Tables[0].Rows.Remove(dr);
                }
                // Selection des categories de clients
                DataTable categories = new DataView(ds1.Tables[0]).ToTable(true, new[] {"CATEGORIE_CLIENT_LIBELLE"});

                // Boucle sur les categories
                foreach (DataRow categorieDr in categories.Rows)
                {
                    // Each category works on its own copy of ds1, so removing the other categories
                    // never changes ds1. Example: labels "A", "B", "C" give three copies, each
                    // holding one label's rows.
                    DataSet dsCat = ds1.Copy();
                    // Suppression des autres categories
                    foreach (
                        DataRow dr in
                            dsCat.Tables[0].Select(string.Format("CATEGORIE_CLIENT_LIBELLE <> '{0}'",
                                                                 categorieDr["CATEGORIE_CLIENT_LIBELLE"].ToString().Replace("'", "''"))))
                    {
                        // The category label is put between quotes with its quotes doubled.
                        dsCat.Tables[0].Rows.Remove(dr);
                    }

                    // Apercu avant impression ?
                    List<RennoRio.Reporting.OutputDescriptor> vOutputDescriptor = new List<RennoRio.Reporting.OutputDescriptor>();
                    // A checked reminderCheckBox means preview. Every report here then opens a
                    // preview, and the database step at the end is skipped.
                    if (reminderCheckBox.Checked)
                    {
                        vOutputDescriptor.Add(new RennoRio.Reporting.OutputDescriptorPreview());
                    }
                    else
                    {
                        vOutputDescriptor.Add(new RennoRio.Reporting.OutputDescriptorPrint());
                    }

                    // The &= operator always evaluates its right side, so a failing category does
                    // not stop the later ones. Example: if A succeeds, B fails and C succeeds, all
                    // three run and etat ends false.
                    etat &= ReportingStatic.Reporting.RunReport(
                        _Divers.Iif_langue(Globals.Langue, Resources.AccountingReminders,
                                           Resources.ia_Accounting_AccountingReminders,
                                           Resources.es_Accounting_AccountingReminders),
                        categorieDr["CATEGORIE_CLIENT_LIBELLE"].ToString(), dsCat, vOutputDescriptor);
                }

                // After any category failure the user is asked once whether to go on. A Yes answer
                // sets etat back to true, so the individual and database steps still run.
                if (!etat)
                {
                    etat = Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, Resources.ErrorPrintReport,
                                                                  Resources.ia_ErrorPrintReport,
                                                                  Resources.es_ErrorPrintReport)
                                               + "\r\n" + _Divers.Iif_langue(Globals.Langue, Resources.ContinueExport,
                                                                             Resources.ia_ContinueExport,
                                                                             Resources.es_ContinueExport));
                }
                // Edition rappel individuelle
                if (Globals.OptionsValue.Contains("ADDITIONALDATA"))
                {
                    // Individual PDFs are produced only outside preview and only if the global
                    // step succeeded or was confirmed.
                    if (!reminderCheckBox.Checked)
                    {
                        if (etat)
                        {
                            //Boucle print
                            foreach (DataRow row in ds1.Tables[0].Rows)
                            {
                                // Only checked rows of ds1 get an individual PDF. Rows dropped by
                                // EXCLUREETATGLOBAL are not in ds1 and are never visited here.
                                if (Convert.ToBoolean(row["COCHE"]))
                                {
                                    // ds2 is a fresh copy of ds1 cut down to the current
                                    // customer's rows. The report therefore covers that customer
                                    // alone while keeping the other tables of the set.
                                    DataSet ds2 = ds1.Copy();
                                    // The customer code comes from Api.UnquoteSql and is placed
                                    // between quotes in the filter expression.
                                    foreach (
                                        DataRow dr in
                                            ds2.Tables[0].Select(
                                                string.Format("CODE_CLIENT <> '{0}'",
                                                              Api.UnquoteSql(row["CODE_TIERS"].ToString()))))
                                    {
                                        ds2.Tables[0].Rows.Remove(dr);
                                    }
                                    // The per-customer report model comes from this column. An
                                    // empty value falls back to the default localized reminders
                                    // report in the RunReport call below.
                                    string modeleEtat = row["ANNEX, RAPPELS / INDIVIDUEL, IMPRESSION"].ToString();

                                    // The PDF path depends on the customer code, label, model and
                                    // isEmail, and comes from BuildOutputPath.
                                    string fichier = BuildOutputPath(row["CODE_TIERS"].ToString(),
                                                                     row["LIBELLE"].ToString(), modeleEtat, isEmail);
                                    // One PDF export descriptor with no opening afterwards, so a
                                    // batch of customers produces files without opening any of
                                    // them.
                                    List<RennoRio.Reporting.OutputDescriptor> vOutputDescriptor = new List<RennoRio.Reporting.OutputDescriptor>();
                                    vOutputDescriptor.Add(
                                        new RennoRio.Reporting.OutputDescriptorExport(RennoRio.Reporting.ExportReportEnum.PDF, fichier,
                                                                       RennoRio.Reporting.ExportOpenAfterEnum.No));
                                    bool b = ReportingStatic.Reporting.RunReport(
                                        modeleEtat != ""
                                            ? modeleEtat
                                            : _Divers.Iif_langue(Globals.Langue, Resources.AccountingReminders,
                                                                 Resources.ia_Accounting_AccountingReminders,
                                                                 Resources.es_Accounting_AccountingReminders),
                                        row["CATEGORIE_CLIENT_LIBELLE"].ToString(), ds2, vOutputDescriptor);
                                }
                            }
                        }
                    }
                }
                // Envoi email individuel
                if (Globals.OptionsValue.Contains("ADDITIONALDATA"))
                {
                    // Envoi email individuelle
                    if (etat)
                    {
                        // Mails go only to rows of ds, not ds1, that pass every test here.
                        // Example: a row with the individual-email flag at 1, a non-empty address,
                        // MODEL_EMAIL non-empty, GENERATE_PDF at 1 and the three MODELE columns
                        // non-empty qualifies. A row with an empty ADRESSE_MAIL does not.
                        foreach (
                            DataRow row in ds.Tables[0].Select("\"COMMERCIAL, ENVOI EMAIL INDIVIDUEL\" = 1 AND ADRESSE_MAIL <> '' AND MODEL_EMAIL <> '' AND GENERATE_PDF = 1 AND MODELE5 <> '' AND MODELE6 <> '' AND MODELE7 <> ''"))
                        {
                            // As in the print loop, an empty model means the default localized
                            // reminders report.
                            string modeleEtat = row["ANNEX, RAPPELS / INDIVIDUEL, IMPRESSION"].ToString();
                            // The copy starts from ds, so customers excluded from the global
                            // report still get their own mail.
                            DataSet ds2 = ds.Copy();
                            foreach (
                                DataRow dr in
                                    ds2.Tables[0].Select(
                                        string.Format("CODE_CLIENT <> '{0}'",
                                                      Api.UnquoteSql(row["CODE_TIERS"].ToString()))))
                            {
                                ds2.Tables[0].Rows.Remove(dr);
                            }

                            List<RennoRio.Reporting.OutputDescriptor> vOutputDescriptor = new List<RennoRio.Reporting.OutputDescriptor>();
                            // In preview the customer's report is only shown. No file is written
                            // and no mail goes out.
                            if (reminderCheckBox.Checked)
                            {
                                vOutputDescriptor.Add(new RennoRio.Reporting.OutputDescriptorPreview());
                                bool b = ReportingStatic.Reporting.RunReport(
                                    modeleEtat != ""
                                        ? modeleEtat
                                        : _Divers.Iif_langue(Globals.Langue, Resources.AccountingReminders,
                                                             Resources.ia_Accounting_AccountingReminders,
                                                             Resources.es_Accounting_AccountingReminders),
                                    row["CATEGORIE_CLIENT_LIBELLE"].ToString(), ds2, vOutputDescriptor);
                            }
                            else
                            {
                                // Fichier temporaire a supprimer apres envoi
                                bool fichierTemporaire = false;
                                string fichier;
                                // A checked row outside isEmail mode reuses the print location
                                // from BuildOutputPath, and that file stays on disk. Every other
                                // case builds a temporary file name instead.
                                if (Convert.ToBoolean(row["COCHE"]) && !isEmail)
                                {
                                    fichier = BuildOutputPath(row["CODE_TIERS"].ToString(),
                                                              row["LIBELLE"].ToString(), modeleEtat, false);
                                }
                                else
                                {
                                    string prefixe;
                                    // Without a report model, the file name prefix is one of three
                                    // pooled strings picked through _Divers.Iif_langue.
                                    if (modeleEtat == "")
                                    {
                                        prefixe = _Divers.Iif_langue(row["LIBELLE"].ToString(),
                                                                     StringTable.StringPool.GetString(1248793),
                                                                     StringTable.StringPool.GetString(1248812),
                                                                     StringTable.StringPool.GetString(1248837));
                                    }
                                    else
                                    {
                                        // With a model, one pooled substring inside the model name
                                        // is replaced by another pooled string, and that second
                                        // string is added once more at the end.
                                        prefixe = modeleEtat.Replace(StringTable.StringPool.GetString(5243),
                                                                     StringTable.StringPool.GetString(115331))
                                                  + StringTable.StringPool.GetString(115331);
                                    }
                                    // The current time is formatted with InvariantInfo, so the
                                    // file name does not depend on the user's culture settings.
                                    fichier = prefixe + DateTime.Now.ToString(StringTable.StringPool.GetString(139523),
                                                                              DateTimeFormatInfo.InvariantInfo);
                                    // Api.CleanRep is applied to the generated name only. The
                                    // temporary directory and a pooled suffix are then put around
                                    // it.
                                    fichier = Api.TmpDirectory() + Api.CleanRep(fichier) + StringTable.StringPool.GetString(139819);
                                    // Marks the file for deletion by the delete block at the end
                                    // of this row's handling.
                                    fichierTemporaire = true;
                                }
                                vOutputDescriptor.Add(
                                    new RennoRio.Reporting.OutputDescriptorExport(RennoRio.Reporting.ExportReportEnum.PDF, fichier,
                                                                   RennoRio.Reporting.ExportOpenAfterEnum.No));
                                // Exports the customer's PDF to fichier. Whether it worked is
                                // judged below by the file existing, not by this call.
                                bool b = ReportingStatic.Reporting.RunReport(
                                    modeleEtat != ""
                                        ? modeleEtat
                                        : _Divers.Iif_langue(Globals.Langue, Resources.AccountingReminders,
                                                             Resources.ia_Accounting_AccountingReminders,
                                                             Resources.es_Accounting_AccountingReminders),
                                    row["CATEGORIE_CLIENT_LIBELLE"].ToString(), ds2, vOutputDescriptor);
                                // The customer module's SigBase supplies the mail address for the
                                // row.
                                SigBase sig = _SigsStatic.SigByModule(_SigEnum.CLI);
                                // A missing file means the export produced nothing. The else
                                // branch then reports the path to the user and no mail is
                                // attempted.
                                if (File.Exists(fichier))
                                {
                                    // Module additionnel
                                    var mailArgs = new SendingMailEventArgs(row, fichier);
                                    // The optional sendingMailHandler receives the row and the
                                    // file before any sending. It can cancel this customer through
                                    // mailArgs.Cancel.
                                    if (sendingMailHandler != null)
                                    {
                                        sendingMailHandler(this, mailArgs);
                                    }
                                    // A cancelled row skips straight to the next customer with
                                    // continue. None of the sending or copying below runs for it.
                                    if (mailArgs.Cancel)
                                    {
                                        continue;
                                    }
                                    // A null address skips sending and copying for this row, but
                                    // the file existence check has already passed.
                                    string adresseMail = sig.getMail(row);
                                    if (adresseMail != null)
                                    {
                                        string modeleAction = null;
                                        bool envoiDirect = false;
                                        // When selnoraEnabled is set, an action model and a
                                        // direct-send flag may be read from the third table of
                                        // ds2, matched on a value of the row.
                                        if (ParamRemindersForm.selnoraEnabled)
                                        {
                                            // The filter text is a pooled format string filled
                                            // with the row value passed through Api.UnquoteSql.
                                            DataRow[] parametres = ds2.Tables[2].Select(
                                                string.Format(StringTable.StringPool.GetString(72234),
                                                              Api.UnquoteSql(row[StringTable.StringPool.GetString(1246494)].ToString())));
                                            if (parametres.Length > 0)
                                            {
                                                // Only levels 1 to 9 are looked up, because the
                                                // column name is a pooled prefix followed by the
                                                // level digits. Example: level 3 reads the columns
                                                // named prefix plus "3". Level 0 or 10 leaves
                                                // modeleAction null.
                                                if (Convert.ToInt32(row["RELANCE_NIVEAUX"]) >= 1)
                                                {
                                                    if (Convert.ToInt32(row["RELANCE_NIVEAUX"]) <= 9)
                                                    {
                                                        // The two columns for the level give the action
                                                        // model name and whether the action is sent
                                                        // directly.
                                                        modeleAction = parametres[0][StringTable.StringPool.GetString(1248852) + row["RELANCE_NIVEAUX"].ToString()].ToString();
                                                        envoiDirect = Convert.ToBoolean(parametres[0][StringTable.StringPool.GetString(1248871) + row["RELANCE_NIVEAUX"].ToString()]);
                                                    }
                                                }
                                            }
                                        }
                                        // A non-empty action model creates an action in the
                                        // AccountingReminders context with the PDF attached,
                                        // passing the model and the direct flag.
                                        if (!string.IsNullOrEmpty(modeleAction))
                                        {
                                            Globals.Main.CreateActionInContext(StringTable.StringPool.GetString(26582),
                                                                               row[StringTable.StringPool.GetString(136201)].ToString(),
                                                                               new[] {fichier},
                                                                               row[StringTable.StringPool.GetString(151688)].ToString(),
                                                                               adresseMail, modeleEtat, true, null, modeleAction,
                                                                               ActionEngine.ContextEnum.AccountingReminders,
                                                                               envoiDirect);
                                        }
                                        else if (Globals.Params.ContainsKey(StringTable.StringPool.GetString(139828))
                                                 && Globals.Params[StringTable.StringPool.GetString(139828)].StartsWith(StringTable.StringPool.GetString(118810))
                                                 && Globals.MercatorOptions.Contains(StringTable.StringPool.GetString(139849))
                                                 && Globals.Main.IsModuleDotNet(StringTable.StringPool.GetString(139849)))
                                        {
                                            // When a pooled parameter starts with a pooled value
                                            // and a pooled option is both enabled and loaded as a
                                            // module, an action is created without a model and
                                            // with direct sending off.
                                            Globals.Main.CreateActionInContext(StringTable.StringPool.GetString(26582),
                                                                               row[StringTable.StringPool.GetString(136201)].ToString(),
                                                                               new[] {fichier},
                                                                               row[StringTable.StringPool.GetString(151688)].ToString(),
                                                                               adresseMail, modeleEtat, true, null, null,
                                                                               ActionEngine.ContextEnum.AccountingReminders,
                                                                               false);
                                        }
                                        else
                                        {
                                            // With neither action route available, the PDF is
                                            // mailed with _Divers.SendMail, using the report model
                                            // as the first argument and an empty fourth argument.
                                            _Divers.SendMail(modeleEtat, row[StringTable.StringPool.GetString(151688)].ToString(),
                                                             adresseMail, "", new[] {fichier});
                                        }
                                        // Copie du fichier envoye
                                        if (isEmail)
                                        {
                                            // In isEmail mode the sent file is also copied to the
                                            // email location from BuildOutputPath. The copy result
                                            // is not checked.
                                            bool copie = Api.FileCopy(fichier,
                                                                      BuildOutputPath(row["CODE_TIERS"].ToString(),
                                                                                      row["LIBELLE"].ToString(), modeleEtat, true));
                                        }
                                    }
                                }
                                else
                                {
                                    // Tells the user the export file was not found and shows its
                                    // full path.
                                    Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(5122),
                                                                    StringTable.StringPool.GetString(5155),
                                                                    StringTable.StringPool.GetString(5202))
                                                 + StringTable.StringPool.GetString(5243) + fichier
                                                 + StringTable.StringPool.GetString(268));
                                }
                                // Only generated temporary names are deleted. Paths from
                                // BuildOutputPath are kept.
                                if (fichierTemporaire)
                                {
                                    try
                                    {
                                        // A failed delete is swallowed, so a locked temporary file
                                        // never stops the loop over customers.
                                        File.Delete(fichier);
                                    }
                                    catch
                                    {
                                    }
                                }
                            }
                        }
                    }
                }
                // Prise en compte dans la base de donnees
                if (!reminderCheckBox.Checked)
                {
                    if (etat)
                    {
                        // The database step needs no preview, a successful or confirmed global
                        // step, and a Yes from the user.
                        if (Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, Resources.TakeIntoDataBase,
                                                                   Resources.ia_TakeIntoDataBase,
                                                                   Resources.es_TakeIntoDataBase)))
                        {
                            // Ouverture de la connexion
                            using (var connection = new MercatorSqlConnection(Globals.RepDataValue, true))
                            {
                                // Without an open connection the handler returns, and nothing is
                                // written.
                                if (connection.Connection == null)
                                    return;

                                // Transaction
                                using (SqlTransaction transaction = connection.Connection.BeginTransaction())
                                {
                                    //Ajout dans l'historique des actions

                                    // Requete
                                    string query = @"SELECT LASTACTIONID=@@IDENTITY";

                                    // Commande
                                    using (
                                        var command = new SqlCommand(query, connection.Connection, transaction))
                                    {
                                        // The history insert text is assigned only after the first
                                        // statement has run. The same command object and
                                        // transaction are then reused for every row.
                                        const string commandStr = @"INSERT ActionsHist (Dat_Action, Cod_Contact, Cod_Tiers, Cod_Op, Dat_Enreg, Utilisateur) " +
                                                                  @"VALUES (@DateTimeActionField, @Contact, @Code, @Operation, @DateTimeField, @User)";

                                        // Mise a jour de la base de donnees
                                        Progress.ProgressCreate(reminderData.Tables[1].Rows.Count + reminderData.Tables[0].Rows.Count + 1);
                                        // The progress total is one step per history row, one per
                                        // client row, plus one for the first statement. Example: 4
                                        // history rows and 6 client rows give 4 + 6 + 1 = 11
                                        // steps.
                                        Progress.ProgressIncrement(1);
                                        // Any failed statement follows the same pattern: roll back
                                        // through Api.SafeRollback, remove the progress display,
                                        // and return. Nothing then stays committed.
                                        if (!Api.SqlExec(command))
                                        {
                                            Api.SafeRollback(transaction);
                                            Progress.ProgressDestroy();
                                            return;
                                        }
                                        // Requete
                                        command.CommandText = commandStr;

                                        // Parcourir les relances
                                        foreach (DataRow row in reminderData.Tables[1].Rows)
                                        {
                                            // Progress moves on for every row, skipped ones
                                            // included, so the bar reaches the total set above.
                                            Progress.ProgressIncrement(1);
                                            // A history row is written only if it is checked or
                                            // flagged DOIT_AJOUTER_ACTION.
                                            if (!Convert.ToBoolean(row["COCHE"]) && !Convert.ToBoolean(row["DOIT_AJOUTER_ACTION"]))
                                            {
                                                continue;
                                            }
                                            // Rows flagged DOIT_AJOUTER_ACTION get -1 as the
                                            // action date value. Other rows get their
                                            // RELANCE_NIVEAUX.
                                            command.Parameters.AddWithValue("@DateTimeActionField",
                                                                            Convert.ToBoolean(
                                                                                row["DOIT_AJOUTER_ACTION"])
                                                                                ? -1
                                                                                : row["RELANCE_NIVEAUX"]);
                                            // Code, Code_Client and operation are typed explicitly
                                            // as TinyInt and Char. The Date parameter keeps the
                                            // type that AddWithValue infers.
                                            command.Parameters.AddWithValue("@Contact", row["Code"]).SqlDbType = SqlDbType.TinyInt;
                                            command.Parameters.AddWithValue("@Code", row["Code_Client"]).SqlDbType = SqlDbType.Char;
                                            SqlParameter paramDateTimeField = command.Parameters.AddWithValue(
                                                "@DateTimeField", row["Date"]);
                                            command.Parameters.AddWithValue("@Operation", row["operation"]).SqlDbType = SqlDbType.Char;
                                            if (!Api.SqlExec(command))
                                            {
                                                Api.SafeRollback(transaction);
                                                Progress.ProgressDestroy();
                                                return;
                                            }
                                            // Parameters are cleared after each row so that the
                                            // next AddWithValue calls do not add a second
                                            // parameter with the same name.
                                            command.Parameters.Clear();
                                        }

                                        // Parcourir les mises a jour sql
                                        command.CommandText =
                                            @"UPDATE Client SET XTS5 = @XTS5 WHERE COD_CLI = @CodeTiers";
                                        // For each checked client row, XTS5 is set to the row's
                                        // CHAMP_DE_MISE_A_JOUR value, matched on CODE_TIERS.
                                        foreach (DataRow row in reminderData.Tables[0].Rows)
                                        {
                                            Progress.ProgressIncrement(1);
                                            if (Convert.ToBoolean(row["COCHE"]))
                                            {
                                                // The value is passed as AddWithValue infers it.
                                                // Only @CodeTiers is forced to Char.
                                                SqlParameter paramXTS5 = command.Parameters.AddWithValue("@XTS5",
                                                                                                         row[
                                                                                                             "CHAMP_DE_MISE_A_JOUR"
                                                                                                             ]);
                                                command.Parameters.AddWithValue("@CodeTiers", row["CODE_TIERS"]).SqlDbType = SqlDbType.Char;
                                                command.Parameters.AddWithValue("@DateTimeActionField",
                                                                                row["RELANCE_NIVEAUX"]);
                                                // Mise a jour de la base de donnees
                                                if (!Api.SqlExec(command))
                                                {
                                                    Api.SafeRollback(transaction);
                                                    Progress.ProgressDestroy();
                                                    return;
                                                }
                                                // Cleared for the same reason as in the history
                                                // loop. Unchecked rows add nothing, so nothing is
                                                // left behind to clear.
                                                command.Parameters.Clear();
                                            }
                                        }
                                        // Module additionnel
                                        if (afterGenerateHandler != null)
                                        {
                                            // The command is handed over empty but still bound to
                                            // the connection and the open transaction. The
                                            // afterGenerateHandler can then run its own statements
                                            // in the same unit of work.
                                            command.CommandText = "";
                                            command.Parameters.Clear();
                                            // The handler decides the outcome through
                                            // RollBackTransaction.
                                            var args = new AfterGenerateEventArgs(command);
                                            afterGenerateHandler(this, args);
                                            // A requested rollback undoes every insert and update
                                            // above and shows a cancellation message. The form
                                            // then stays open.
                                            if (args.RollBackTransaction)
                                            {
                                                Api.SafeRollback(transaction);
                                                Progress.ProgressDestroy();
                                                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue,
                                                                                Resources.CancelRel,
                                                                                Resources.ia_CancelRel,
                                                                                Resources.es_CancelRel));
                                                return;
                                            }
                                        }

                                        // Validation de la transaction
                                        transaction.Commit();
                                        // After the commit the form is hidden first and then
                                        // closed. committed is set before Close, so code reacting
                                        // to the close sees the reminders as recorded.
                                        Progress.ProgressDestroy();

                                        // Masquer la fenetre
                                        Visible = false;

                                        // Relances validees
                                        committed = true;
                                        Close();

                                        // The closing message comes from Api.Iif_langue with entry
                                        // 14 for the current language.
                                        Dialogs.Stop(Api.Iif_langue(Globals.Langue, 14));
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion
    }
}
