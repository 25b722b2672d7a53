/*
 * Writes one exercise's accounting entries to a pipe-separated flat file in the French FEC layout,
 * under an FEC folder of the connection directory. It checks the environment and the SIREN number,
 * asks for the exercise and confirms if that exercise is not closed, then picks a file name whose
 * numeric extension increments on each run. Entries come from the zp_qry_Ecriture query and each
 * row becomes one line, with amounts split into Debit and Credit and currency columns filled only
 * for rows in a non-normal mode.
 */
using MercatorApi;
using RennoRio.Wait;
using System;
using System.Data;
using System.IO;
using System.Text;

namespace RennoRio.Forms.Accounting.AccountingProcedures
{
    public static partial class Procedures
    {
        #region Imports

        /// <summary>
        /// Export un fichier plat des écritures comptables suivant modèle FR
        /// </summary>
        public static void ExportFrFec()
        {
            // Below this version the method returns silently, with no message and no file.
            if (Globals.MercatorVersion < 830)
            {
                return;
            }

            if (!_Divers.EnsureDirectory(Globals.ConnectionKey + @"\FEC"))
                return;

            // The same cleanup (dots, tabs, carriage returns removed) is repeated when building
            // the file name, so passing this check guarantees the Substring(0, 9) there has nine
            // characters.
            if (!Globals.ParamIdentifMap.ContainsKey("SIREN") ||
                Globals.ParamIdentifMap["SIREN"].Replace(".", "").Replace("\t", "").Replace("\r", "").Length < 9)
            {
                Dialogs.Stop("Veuillez renseigner le champ SIREN dans les options du dossier : " + _Divers.Iif_langue(Globals.Langue, "Syren déclaré invalide", "Number of the company Siren is wrong", "Syren déclaré invalide") + ".");
                return;
            }

            RennoRio._Dialogs.DialogAskComboRet ex = Dialogs.AskExercice(_Divers.Iif_langue(Globals.Langue, "Pour quel exercice ?", "For what fiscal year ?", "Für welches Geschäftsjahr?"));
            if (ex == null)
            {
                return;
            }

            // Only the first matching row is used, and only for its start date, which goes into
            // the file name.
            DataRow[] rws = Globals.CptaExercicesTable.Select("NumExercice=" + ex.NumericId);
            if (rws.Length == 0)
            {
                Dialogs.Stop("Exercice non existant");
                return;
            }
            DateTime ddebut = Convert.ToDateTime(rws[0]["DateDebutEx"]);

            // Reads the Cloture flag of the chosen exercise; an open exercise can still be
            // exported if the user answers yes.
            if (!MercatorController.xFunctions.xLookUpBool("cptexercice", "Cloture", ex.NumericId, "NumExercice"))
            {
                if (!Dialogs.AnswerYesNo(string.Format(_Divers.Iif_langue(Globals.Langue, "Clôture de l'exercice {0} non est pas effectuée !!!\nvoulez vous quand même ?","Clotura do has not been concluded. Do you want continue the entry transfer ?","Abschluss der Buchhaltung noch aus.\nTrotzdem fortfahren?"),"'"+ex.Lib+"'")+
                                           "\n"+_Divers.Iif_langue(Globals.Langue, "(peut prendre plus de 2 minutes suivant le nombre d'écritures" ,"it may takes more than 2 minutes","es kann länger als 2 minuten dauern")))
                {
                    return;
                }
            }

            // For example, cleaned SIREN 123456789 and start date 1 Jan 2024 give
            // 123456789FEC20240101.
            string nomfich = Globals.ParamIdentifMap["SIREN"].Replace(".", "").Replace("\t", "").Replace("\r", "").Substring(0, 9) + "FEC" + ddebut.ToString("yyyyMMdd", System.Globalization.DateTimeFormatInfo.InvariantInfo);
            int nOccurence = 0;
            string[] fil = Api.GetFiles(Globals.ConnectionKey + @"\FEC\", nomfich + ".*");
            if (fil.Length > 0)
            {
                // The extension of the last returned file is read as the run number; a non-numeric
                // extension makes TryParse leave 0, so the next file gets extension 1.
                bool o = int.TryParse(Api.JustExt(fil[fil.Length - 1]).Replace(".", ""), out nOccurence);
            }
            // With existing files .1 and .2, the last gives 2 and the new file ends in .3.
            nomfich = Globals.ConnectionKey + @"\FEC\" + nomfich + "." + (nOccurence + 1).ToString();

            string requete = "zp_qry_Ecriture";

            WaitStatic.WaitWindow(_Divers.Iif_langue(Globals.Langue, "Récupération des données en cours ...", "Waiting data collection in progress ...",
                                                "Warte auf den Empfang der Daten ..."));

            // The exercise number is sent as a TinyInt parameter.
            DataSet ds = Api.Zselect(Globals.ConnectionKey, requete, new MercatorSqlParam("Exercice", ex.NumericId, SqlDbType.TinyInt));

            // No file has been created yet, so a null result leaves nothing on disk.
            if (ds == null)
            {
                WaitStatic.WaitClear();
                return;
            }
            // Trimming trailing spaces here keeps padded text out of the pipe-separated columns.
            Api.TrimEndDataSet(ds);
            WaitStatic.WaitClear();

            // Sized to the row count and advanced once per row in the loop.
            Progress.ProgressCreate(ds.Tables[0].Rows.Count);

            string t_datenormale = Globals.ParamsMap["DateNormale"];
            // Opened in overwrite mode with the system default encoding; the using block closes
            // the file before the progress bar is removed and the message is shown.
            using (TextWriter tx = new StreamWriter(nomfich, false, Encoding.Default))
            {
                // The column order of this header must match the placeholders of the per-row
                // format below.
                tx.WriteLine("JournalCode|JournalLib|EcritureNum|EcritureDate|CompteNum|CompteLib|CompAuxNum|CompAuxLib|PieceRef|PieceDate|EcritureLib|Debit|Credit|EcritureLet|DateLet|ValidDate|Montantdevise|Idevise");

                foreach (DataRow rw in ds.Tables[0].Rows)
                {
                    Progress.ProgressIncrement(1);

                    DateTime dt = Convert.ToDateTime(rw["Jour"]);
                    string t_date = dt.ToString("yyyyMMdd", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                    double t_montant = Convert.ToDouble(rw["Montant"]);
                    long t_codeanal = Convert.ToInt64(rw["CodeAna"]);
                    // The absolute code fills EcritureLet, left blank when it is zero or not below
                    // 9999999999.
                    if (t_codeanal < 0) t_codeanal = -t_codeanal;
                    string t_devisrpp = null;
                    // Only rows whose ModeDevis differs from the DateNormale parameter get a
                    // currency picture; otherwise Montantdevise and Idevise stay blank.
                    if (rw["ModeDevis"].ToString() != t_datenormale)
                    {
                        // Decimal 2 gives the picture 999999999999.00, and Decimal 0 gives
                        // 999999999999 with no dot.
                        t_devisrpp = "999999999999" + (Convert.ToInt32(rw["Decimal"]) > 0 ? "." : "") + Api.Replicate("0", Convert.ToInt32(rw["Decimal"]));
                    }
                    // Placeholder order differs from argument order: {12}|{11} puts the positive
                    // amount in the Debit column and the negative one in Credit. The header names
                    // stay fixed; reordering either side changes which values land under them.
                    tx.WriteLine(string.Format("{0}|{1}|{2}|{3}|{4}|{5}|{6}|{7}|{8}|{9}|{10}|{12}|{11}|{13}|{14}|{15}|{16}|{17}",
                       rw["CodeJournal"],
                       rw["LibJournal"],
                       rw["EcrNum"],
                       t_date,
                       rw["CptNum"],
                       rw["CptLib"],
                       rw["Caux"] == DBNull.Value ? "" : rw["Caux"],
                       rw["Laux"] == DBNull.Value ? "" : rw["Laux"],
                       "",
                       "",
                       rw["EcrLib"],
                       Math.Round(t_montant, 2) < 0 ? Api.Transform(-t_montant, Globals.PictCpta).Replace("\t", "").Replace(".", ",") : "0,00",
                       Math.Round(t_montant, 2) > 0 ? Api.Transform(t_montant, Globals.PictCpta).Replace("\t", "").Replace(".", ",") : "0,00",
                       t_codeanal < 9999999999 && t_codeanal != 0 ? t_codeanal.ToString() : "",
                       "",
                       t_date,
                       t_devisrpp == null ? "" : Api.Transform(Math.Abs(Convert.ToDouble(rw["Devis"])), t_devisrpp).Replace(".", ","),
                       t_devisrpp == null ? "" : rw["CodeDevis"].ToString()
                       ));
                }
            }

            Progress.ProgressDestroy();
            // The full path of the new file is shown so the user can find it.
            Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Le transfert des écritures est terminé.\nFichier : ", "The entry transfer is ended.\nFile : ", "Die Datenübertragung endet.\nDatei : ") + "\n" + nomfich);
        }
        #endregion Imports
    }
}
