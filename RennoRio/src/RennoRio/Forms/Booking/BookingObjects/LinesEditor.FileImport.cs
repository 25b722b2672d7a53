/*
 * Imports a file into the booking lines grid: it first checks the imported table's columns against
 * the piece type and the grid, then checks each row and copies it into a new line row. It reads
 * the piece type and settings from bookingEngine, the account modules from _SigsStatic, and the
 * user's rights from Globals. Every row problem goes into one text report. If that report ends up
 * with any text, the whole report is opened as a file and no line is added. Otherwise all built
 * rows are added to bookingEngine.LIGNES_C together, and the amounts are updated once at the end.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.ComponentModel;
using System.Windows.Forms;
using MercatorController;
using RennoRio.Sig;
using Serveur;

namespace RennoRio.Forms.Booking.BookingObjects
{
    public partial class LinesEditor : UserControl, RennoRio.MovableControls.Interfaces.IMovableControl, IDisposable, RennoRio.MovableControls.Interfaces.IMovableControlWithEnterStop, RennoRio.MovableControls.Interfaces.IControlWithFocusForEnterStop
    {

        /// <summary>
        /// Click handler for the import action. It returns early on read-only mode, on a cancelled
        /// or failed import, on a column error, or on any row error, so lines are only added when
        /// every check has passed.
        /// </summary>
        private void OnImportClick(object sender, EventArgs e)
        {
            if (bookingEngine.IsReadOnlyMode)
            {
                return;
            }
            // Filled by reference with the format the user imported, which later sets the row
            // number used in messages.
            MercatorImporter.ImporterFormats formatUtilise = 0;
            _Divers.ImportTableWithMercatorImporterRet importation = _Divers.ImportTableWithMercatorImporter(ref formatUtilise);
            if (importation == null)
            {
                return;
            }
            DataTable dtbl = importation.ImportedTable;
            MercatorApi.Api.TrimEndDataTable(dtbl);

            // Analytic pieces get a BCPT_TYPE column set to 1 on every row when the file has none.
            // This is added before the required-column and grid checks, so it is tested against
            // the grid like the file's own columns.
            if (bookingEngine.Type == Serveur.cPiece.TypePieceComptable.pieceAnalytique)
            {
                if (!dtbl.Columns.Contains("BCPT_TYPE"))
                {
                    DataColumn toto = dtbl.Columns.Add("BCPT_TYPE", typeof(Int16));
                    foreach (DataRow dr in dtbl.Rows)
                    {
                        dr["BCPT_TYPE"] = 1;
                    }
                }
            }

            //verifier que les colonnes required y soient
            StringBuilder manquesCol = new StringBuilder();
            // Required columns depend on the piece type: analytic needs account, sign and type;
            // pieceSoc needs account and type; every other type needs account and sign. Whether
            // BCPT_DEBCRE or BCPT_TYPE is in this array later decides which row checks run.
            string[] required;
            if (bookingEngine.Type == Serveur.cPiece.TypePieceComptable.pieceAnalytique)
            {
                required = new string[] { "BCPT_COMPTE", "BCPT_DEBCRE", "BCPT_TYPE" };
            }
            else if (bookingEngine.Type == Serveur.cPiece.TypePieceComptable.pieceSoc)
            {
                required = new string[] { "BCPT_COMPTE", "BCPT_TYPE" };
            }
            else
            {
                required = new string[] { "BCPT_COMPTE", "BCPT_DEBCRE" };
            }

            foreach (string colonne in required)
            {
                if (!dtbl.Columns.Contains(colonne))
                {
                    manquesCol.Append(Environment.NewLine + colonne);
                }
            }

            // A quantity column is only accepted together with BQ_MATIERE, which is reported as
            // missing alongside the required columns.
            if (dtbl.Columns.Contains("QTE"))
            {
                if (!dtbl.Columns.Contains("BQ_MATIERE"))
                {
                    StringBuilder nettoyer = manquesCol.Append(Environment.NewLine + "BQ_MATIERE");
                }
            }

            // Every missing column is listed in one message before the import stops.
            if (manquesCol.Length > 0)
            {
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Les colonnes suivantes sont requises et n'existent pas ", "All of the listed columns are required for import : ", "این موارد وارد نشده") + manquesCol.ToString());
                return;
            }

            // True only when the sequence allows at most one line, updates amounts and the file
            // has QTE. Example: BOOKSEQ_NB_LINES = 1, BOOKSEQ_UPDATE_AMOUNTS true, QTE present
            // gives true; NB_LINES = 2 gives false.
            bool SEQUENC_passageDirecV3 = Convert.ToInt32(bookingEngine.SEQUENC["BOOKSEQ_NB_LINES"]) <= 1 && Convert.ToBoolean(bookingEngine.SEQUENC["BOOKSEQ_UPDATE_AMOUNTS"]) && dtbl.Columns.Contains("QTE");

            // When approval from the client or supplier is disabled and account filtering is on
            // ("1"), the flag above is forced off.
            bool noCptComptaFromCltFour = Convert.ToBoolean(bookingEngine.SEQUENC["FROM_FOUR_APPROV_DISABLED"])
                                          && Globals.ParamsMap["FILTER_ACCOUNTS"] == "1";
            if (noCptComptaFromCltFour)
            {
                SEQUENC_passageDirecV3 = false;
            }

            //tests par ligne
            StringBuilder mauvaisesCol = new StringBuilder();
            // An imported column is allowed only if some grid column that is visible and not
            // read-only has the same DataPropertyName, compared in upper case. Any other column is
            // reported as not allowed.
            foreach (DataColumn dc in dtbl.Columns)
            {
                string upper = dc.ColumnName.ToUpper();
                bool visible = false;
                foreach (DataGridViewColumn col in grid.Columns)
                {
                    if (col.Visible && !col.ReadOnly && col.DataPropertyName.ToUpper() == upper)
                    {
                        visible = true;
                        break;
                    }
                }
                if (!visible)
                {
                    StringBuilder ERROR_ignore = mauvaisesCol.Append(Environment.NewLine + dc.ColumnName);
                }
            }

            // These columns are reported as not allowed even when the grid would accept them,
            // unless their name is already in the list.
            if (dtbl.Columns.Contains("BAUTOMATIQUE"))
            {
                if (!mauvaisesCol.ToString().Contains("BAUTOMATIQUE"))
                    mauvaisesCol.Append("BAUTOMATIQUE");
            }
            if (dtbl.Columns.Contains("BQ_TYPE"))
            {
                if (!mauvaisesCol.ToString().Contains("BQ_TYPE"))
                    mauvaisesCol.Append("BQ_TYPE");
            }

            // For analytic pieces where the flag above is off, control columns in the file add
            // further names to the list of columns that are not allowed.
            if (bookingEngine.Type == Serveur.cPiece.TypePieceComptable.pieceAnalytique && !SEQUENC_passageDirecV3)
            {
                if (dtbl.Columns.Contains("QTE")) { if (!mauvaisesCol.ToString().Contains("BCP_CONTROLE1")) mauvaisesCol.Append("BCP_CONTROLE1"); }
                if (dtbl.Columns.Contains("BC_CONTROLE2")) { if (!mauvaisesCol.ToString().Contains("BCP_CONTROLE2")) mauvaisesCol.Append("BCP_CONTROLE2"); }
                if (dtbl.Columns.Contains("BC_CONTROLE3")) { if (!mauvaisesCol.ToString().Contains("BCP_CONTROLE3")) mauvaisesCol.Append("BCP_CONTROLE3"); }
            }

            // Relies on the enum order: every piece type up to pieceDivers rejects REFERENCE and
            // NUMERO_SERIE through their BRG_ names.
            if (bookingEngine.Type <= cPiece.TypePieceComptable.pieceDivers) { if (dtbl.Columns.Contains("REFERENCE")) { if (!mauvaisesCol.ToString().Contains("BRG_REF")) mauvaisesCol.Append("BRG_REF"); } }
            if (bookingEngine.Type <= cPiece.TypePieceComptable.pieceDivers) { if (dtbl.Columns.Contains("NUMERO_SERIE")) { if (!mauvaisesCol.ToString().Contains("BRG_NUMEROSERIE")) mauvaisesCol.Append("BRG_NUMEROSERIE"); } }

            if (mauvaisesCol.Length > 0)
            {
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Les colonnes suivantes sont interdites dans le fichier à importer", "The followings columns are not allowed in the file to import", "آن قسمت نمایش داده نشده در فایل وارد شده مجاز نیست") + mauvaisesCol.ToString());
                return;
            }

            // The description columns are added after the grid check, so they are never reported
            // as not allowed. They exist only so each row can store the address name looked up
            // below.
            if (dtbl.Columns.Contains("BDELIVERY_ADR"))
            {
                if (!(dtbl.Columns.Contains("BDELIVERY_DE")))
                {
                    DataColumn ERROR_ignore = dtbl.Columns.Add("BDELIVERY_DE", typeof(string));
                }
            }
            if (dtbl.Columns.Contains("BBILLING_ADR"))
            {
                if (!(dtbl.Columns.Contains("BBILLING_DE")))
                    dtbl.Columns.Add("BBILLING_DE", typeof(string));
            }

            // Holds the built rows of every file row. They stay out of LIGNES_C until the whole
            // file has passed.
            List<DataRow> lignesAAjouter = new List<DataRow>();

            // Collects every row message. Any text here at the end cancels the whole import, even
            // a message that did not clear testsOk.
            StringBuilder stopEtLignesCorrigees = new StringBuilder();

            int numligne;
            // Spreadsheet formats start the count at 1, so the first data row is reported as 2.
            // Other formats report it as 1.
            if (formatUtilise == MercatorImporter.ImporterFormats.xls2003 || formatUtilise == MercatorImporter.ImporterFormats.xls2007)
            {
                numligne = 1;
            }
            else
            {
                numligne = 0;
            }

            Progress.ProgressCreate(dtbl.Rows.Count);

            foreach (DataRow dr in dtbl.Rows)
            {
                Progress.ProgressIncrement(1);

                numligne++;
                // testsOk only decides whether the later steps of this row run (account insert,
                // analytic insert, column copy). Cancelling the import is decided by the report.
                bool testsOk = true;
                string compte = dr["BCPT_COMPTE"].ToString();
                double debit = 0;
                // With a sign column, the sign must match DebitSign or CreditSign exactly, and
                // CREDIT and DEBIT, when present, must parse as non-negative numbers. Example:
                // DEBIT "-5" parses but is rejected.
                if (MercatorApi.Api.StringArrayContains(required, "BCPT_DEBCRE"))
                {
                    if (dr["BCPT_DEBCRE"].ToString() != Globals.DebitSign)
                    {
                        if (dr["BCPT_DEBCRE"].ToString() != Globals.CreditSign)
                        {
                            StringBuilder corrections = stopEtLignesCorrigees.AppendLine(numligne + " : BCPT_DEBCRE -> " + _Divers.Iif_langue(Globals.Langue, "Erreur !", "Error !", "ﺍﺷﺘﺒﺎﻩ"));
                            testsOk = false;
                        }
                    }
                    double credit = 0;
                    if (dtbl.Columns.Contains("CREDIT"))
                    {
                        if (!(double.TryParse(dr["CREDIT"].ToString(), out credit)) || credit < 0)
                        {
                            StringBuilder ERROR_ignore1 = stopEtLignesCorrigees.AppendLine(numligne + " : CREDIT -> " + _Divers.Iif_langue(Globals.Langue, "Erreur !", "Error !", "ﺍﺷﺘﺒﺎﻩ"));
                            testsOk = false;
                        }
                    }
                    if (dtbl.Columns.Contains("DEBIT"))
                    {
                        if (!(double.TryParse(dr["DEBIT"].ToString(), out debit)) || debit < 0)
                        {
                            StringBuilder ERROR_ignore2 = stopEtLignesCorrigees.AppendLine(numligne + " : DEBIT -> " + _Divers.Iif_langue(Globals.Langue, "Erreur !", "Error !", "ﺍﺷﺘﺒﺎﻩ"));
                            testsOk = false;
                        }
                    }
                }
                else
                {
                    if (dtbl.Columns.Contains("DEBIT"))
                    {
                        if (!(double.TryParse(dr["DEBIT"].ToString(), out debit)))
                        {
                            StringBuilder ERROR_ignore3 = stopEtLignesCorrigees.AppendLine(numligne + " : DEBIT -> " + _Divers.Iif_langue(Globals.Langue, "Erreur !", "Error !", "ﺍﺷﺘﺒﺎﻩ"));
                            testsOk = false;
                        }
                    }
                }

                SigBase sig;
                // Types 1 and 2 choose the client and supplier modules. Every other value,
                // including an invalid one that was only reported, falls back to the general
                // module.
                if (MercatorApi.Api.StringArrayContains(required, "BCPT_TYPE"))
                {
                    if (dr["BCPT_TYPE"].ToString() != "0") //pas general (0)
                    {
                        if (dr["BCPT_TYPE"].ToString() != "1") //pas client (1)
                        {
                            if (dr["BCPT_TYPE"].ToString() != "2") //pas fournisseur (2)
                            {
                                StringBuilder ERROR_ignore4 = stopEtLignesCorrigees.AppendLine(numligne + " : BCPT_TYPE -> " + _Divers.Iif_langue(Globals.Langue, "Erreur !", "Error !", "ﺍﺷﺘﺒﺎﻩ"));
                            }
                        }
                    }
                    if (dr["BCPT_TYPE"].ToString() == "1")
                    {
                        sig = _SigsStatic.SigByModule(_SigEnum.CLI);
                    }
                    else if (dr["BCPT_TYPE"].ToString() == "2")
                    {
                        sig = _SigsStatic.SigByModule(_SigEnum.FOU);
                    }
                    else
                    {
                        sig = _SigsStatic.SigByModule(_SigEnum.GEN);
                    }
                }
                else
                {
                    sig = _SigsStatic.SigByModule(_SigEnum.GEN);
                }

                // The collective code is taken from the owner form. When it is not empty it limits
                // the account lookup below to a prefix.
                string collectif = sig.GetPiedsCode(OwnerForm);
                // Builds the extra WHERE text of the account count query. Each added condition
                // ends with a space so the next one can follow.
                string selectActif = "";
                if (sig.Module == _SigEnum.GEN)
                {
                    // This must stay the first piece of selectActif, because the table hint has to
                    // come before the WHERE clause it opens.
                    selectActif += "WITH(NOLOCK) WHERE 1=1 ";
                }
                // An active filter is added only when the module's fields include the active flag
                // and the parameter for that module is "1".
                if (sig.FieldList.ContainsKey(sig.Letter1 + "ACTIF"))
                {
                    if (Globals.ParamsMap.ContainsKey("HAS_ACTIF_" + sig.Module.ToString()))
                    {
                        if (Globals.ParamsMap["HAS_ACTIF_" + sig.Module.ToString()] == "1") selectActif += "AND " + sig.Letter1 + "ACTIF=1 ";
                    }
                }
                // A user with a forbidden module value only sees accounts whose own value differs
                // from it. A null account value is treated as empty.
                if (Globals.CurrentUser["INTERDIT_BQ_MODULE"].ToString() != "")
                {
                    if (sig.FieldList.ContainsKey(sig.Letter1 + "INTERDIT_BQ_MODULE"))
                    {
                        selectActif += "AND ('" + MercatorApi.Api.UnquoteSql(Globals.CurrentUser["INTERDIT_BQ_MODULE"].ToString()) + "'<>ISNULL(" + sig.Letter1.ToLower() + "interdit_bq_module,'')) ";
                    }
                }
                // A user level below 99 keeps only accounts with a strictly higher level. Example:
                // at user level 5, an account at 5 is not counted and one at 6 is.
                if (Convert.ToInt32(Globals.CurrentUser["INTERDIT_COMPTA"]) < 99)
                {
                    if (sig.FieldList.ContainsKey(sig.Letter1 + "INTERDIT_COMPTA"))
                    {
                        selectActif += "AND " + sig.Letter1.ToLower() + "interdit_compta>" + Globals.CurrentUser["INTERDIT_COMPTA"].ToString() + " ";
                    }
                }
                // Keeps only accounts whose collective starts with the collective code. The
                // quote-escaped code is followed by the LIKE wildcard.
                if (!string.IsNullOrEmpty(collectif))
                {
                    if (sig.FieldList.ContainsKey(sig.Letter1 + "SIG_COLLECTIF"))
                    {
                        selectActif += string.Format("AND {0}sig_collectif LIKE '{1}%' ", sig.Letter1.ToLower(), MercatorApi.Api.UnquoteSql(collectif));
                    }
                }
                // When the text is empty, which can only happen for modules other than GEN, the
                // account is not checked here at all.
                if (selectActif != "")
                {
                    // For GEN the built text already opens the WHERE clause. For other modules the
                    // first condition starts with "AND ", so a WHERE clause is opened before it.
                    // In both cases the account filter is then joined with AND.
                    string select = string.Format("SELECT COUNT (1) AS NB FROM {0} {2}AND {1}_CMPTE=@compte", sig.Module, sig.Letter1, selectActif.StartsWith("AND ") ? "WHERE 1=1 " + selectActif : selectActif);
                    // The account is passed as a 10-character char parameter.
                    DataSet ds = MercatorApi.Api.Zselect(Globals.RepDataValue, select, new MercatorApi.MercatorSqlParam("compte", compte, System.Data.SqlDbType.Char, 10));
                    // A failed query (null DataSet) and a count of zero are both reported as an
                    // unknown account.
                    if (ds == null || !Convert.ToBoolean(ds.Tables[0].Rows[0]["NB"]))
                    {
                        StringBuilder corrections = stopEtLignesCorrigees.AppendLine(numligne + " : BCPT_COMPTE -> " + _Divers.Iif_langue(Globals.Langue, "Erreur !", "Error !", "ﺍﺷﺘﺒﺎﻩ"));
                    }
                }

                // The first analytic code decides which values of BC_MENTION1C and BC_CONTROLE1
                // are allowed.
                string setAna1 = "";
                if (dtbl.Columns.Contains("BAC1ID"))
                {
                    setAna1 = dr["BAC1ID"].ToString();
                }
                // With a code, BC_MENTION1C must be "0", "1" or "2". Without one it must be
                // exactly "2".
                if (setAna1 != "")
                {
                    if (dtbl.Columns.Contains("BC_MENTION1C"))
                    {
                        if (dr["BC_MENTION1C"].ToString() != "0"
                            && dr["BC_MENTION1C"].ToString() != "1"
                            && dr["BC_MENTION1C"].ToString() != "2") //type de controle ANA
                        {
                            StringBuilder corrections = stopEtLignesCorrigees.AppendLine(numligne + " : BC_MENTION1C -> " + _Divers.Iif_langue(Globals.Langue, "Erreur !", "Error !", "ﺍﺷﺘﺒﺎﻩ"));
                            testsOk = false;
                        }
                    }
                }
                else if (dtbl.Columns.Contains("BC_MENTION1C"))
                {
                    if (dr["BC_MENTION1C"].ToString() != "2")
                    {
                        stopEtLignesCorrigees.AppendLine(numligne + " : BC_MENTION1C -> " + _Divers.Iif_langue(Globals.Langue, "Erreur !", "Error !", "ﺍﺷﺘﺒﺎﻩ"));
                        testsOk = false;
                    }
                }
                // With a code, BC_CONTROLE1 may be "0", "1" or empty. Without one it must be
                // empty.
                if (setAna1 != "")
                {
                    if (dtbl.Columns.Contains("BC_CONTROLE1"))
                    {
                        if (dr["BC_CONTROLE1"].ToString() != "0"
                            && dr["BC_CONTROLE1"].ToString() != "1"
                            && dr["BC_CONTROLE1"].ToString() != "")
                        {
                            StringBuilder corrections = stopEtLignesCorrigees.AppendLine(numligne + " : BC_CONTROLE1 -> " + _Divers.Iif_langue(Globals.Langue, "Erreur !", "Error !", "ﺍﺷﺘﺒﺎﻩ"));
                            testsOk = false;
                        }
                    }
                }
                else if (dtbl.Columns.Contains("BC_CONTROLE1"))
                {
                    if (dr["BC_CONTROLE1"].ToString() != "")
                    {
                        StringBuilder corrections = stopEtLignesCorrigees.AppendLine(numligne + " : BC_CONTROLE1 -> " + _Divers.Iif_langue(Globals.Langue, "Erreur !", "Error !", "ﺍﺷﺘﺒﺎﻩ"));
                        testsOk = false;
                    }
                }
                // The code must exist in the TVACODES table for the current language. On a match
                // the stored BTAX_CODE of the first matching row is written back into the file row
                // before it is copied.
                if (dtbl.Columns.Contains("BAC1ID"))
                {
                    if (dr["BAC1ID"].ToString() != "")
                    {
                        DataRow[] treelines = bookingEngine.TVACODES.Select(string.Format("BTAX_CODE='{0}' AND BTAX_LANGUE='{1}'", MercatorApi.Api.UnquoteSql(dr["BAC1ID"].ToString()), Globals.Langue));
                        if (treelines.Length == 0)
                        {
                            StringBuilder corrections = stopEtLignesCorrigees.AppendLine(numligne + " : BAC1ID -> " + _Divers.Iif_langue(Globals.Langue, "Erreur !", "Error !", "ﺍﺷﺘﺒﺎﻩ"));
                            testsOk = false;
                        }
                        else
                        {
                            dr["BAC1ID"] = treelines[0]["BTAX_CODE"];
                        }
                    }
                }

                // A debit that is non-zero after rounding to five decimals needs an analytic code.
                // Example: 0.000001 rounds to 0 and passes, 0.01 without BAC1ID is reported.
                if (Math.Round(debit, 5) != 0)
                {
                    if (setAna1 == "")
                    {
                        stopEtLignesCorrigees.AppendLine(numligne + " : DEBIT -> " + _Divers.Iif_langue(Globals.Langue, "Erreur !", "Error !", "ﺍﺷﺘﺒﺎﻩ"));
                        testsOk = false;
                    }
                }

                //reecriture des moniker
                if (dtbl.Columns.Contains("BDELIVERY_ADR"))
                {
                    if (dr["BDELIVERY_ADR"].ToString() == "")
                    {
                        dr["BDELIVERY_DE"] = "";
                    }
                    else
                    {
                        string addressName = MercatorController.xFunctions.xNom("BDELIVERY_ADR", dr["BDELIVERY_ADR"].ToString());
                        if (addressName == "")
                        {
                            StringBuilder corrections = stopEtLignesCorrigees.AppendLine(numligne + " : BDELIVERY_ADR -> " + _Divers.Iif_langue(Globals.Langue, "Erreur !", "Error !", "ﺍﺷﺘﺒﺎﻩ"));
                            testsOk = false;
                        }
                        else
                        {
                            dr["BDELIVERY_DE"] = addressName;
                        }
                    }
                }
                if (dtbl.Columns.Contains("BBILLING_ADR"))
                {
                    if (dr["BBILLING_ADR"].ToString() == "")
                    {
                        dr["BBILLING_DE"] = "";
                    }
                    else
                    {
                        string addressName = MercatorController.xFunctions.xNom("BBILLING_ADR", dr["BBILLING_ADR"].ToString());
                        if (addressName == "")
                        {
                            StringBuilder corrections = stopEtLignesCorrigees.AppendLine(numligne + " : BBILLING_ADR -> " + _Divers.Iif_langue(Globals.Langue, "Erreur !", "Error !", "ﺍﺷﺘﺒﺎﻩ"));
                            testsOk = false;
                        }
                        else
                        {
                            dr["BBILLING_DE"] = addressName;
                        }
                    }
                }

                Dictionary<string, object> fldsToInsert;
                // A line row is built for every file row, even a failing one. It only reaches
                // LIGNES_C if the report stays empty.
                DataRow newligne = BuildLineRow(out fldsToInsert);
                lignesAAjouter.Add(newligne);

                // The account is inserted into the new line only when every earlier check of the
                // row passed. An insert failure is reported with the engine's last error.
                if (testsOk)
                {
                    if (!bookingEngine.InsertAccount(sig, compte, newligne))
                    {
                        StringBuilder corrections = stopEtLignesCorrigees.AppendLine(numligne + " : BCPT_COMPTE -> " + bookingEngine.LastError);
                        testsOk = false;
                    }
                }

                if (testsOk)
                {
                    // With the ANA_SIMPLE option, each non-empty column ANA1 to ANA9 is inserted
                    // as the simple analytic value at its index. The loop keeps going after a
                    // failure, so several failures can be reported for one row.
                    if (Globals.OptionsValue.Contains("ANA_SIMPLE"))
                    {
                        for (int x = 1; x <= 9; x++)
                        {
                            if (dtbl.Columns.Contains("ANA" + x))
                            {
                                if (dr["ANA" + x].ToString() != "")
                                {
                                    if (!bookingEngine.InsertAnaSimpl(dr["ANA" + x].ToString(), newligne, x))
                                    {
                                        StringBuilder corrections = stopEtLignesCorrigees.AppendLine(numligne + " : BCPT_COMPTE -> " + bookingEngine.LastError);
                                        testsOk = false;
                                    }
                                }
                            }
                        }
                    }
                }

                if (testsOk)
                {
                    // For pieceSoc, a row with an analytic code must produce a line whose
                    // BISANAANA flag is true.
                    if (bookingEngine.Type == Serveur.cPiece.TypePieceComptable.pieceSoc)
                    {
                        if (setAna1 != "")
                        {
                            if (!Convert.ToBoolean(newligne["BISANAANA"]))
                            {
                                StringBuilder corrections = stopEtLignesCorrigees.AppendLine(numligne + " : BAC1ID -> " + _Divers.Iif_langue(Globals.Langue, "Erreur !", "Error !", "ﺍﺷﺘﺒﺎﻩ"));
                                testsOk = false;
                            }
                        }
                    }

                    // The file's sign is turned into the stored code: the debit sign becomes "1"
                    // and the credit sign "2".
                    if (MercatorApi.Api.StringArrayContains(required, "BCPT_DEBCRE"))
                    {
                        if (dr["BCPT_DEBCRE"].ToString() == Globals.DebitSign)
                        {
                            newligne["BCPT_DEBCRE"] = "1";
                        }
                        else if (dr["BCPT_DEBCRE"].ToString() == Globals.CreditSign)
                        {
                            newligne["BCPT_DEBCRE"] = "2";
                        }
                    }

                    // Copies every column that is not required into the line row by its upper-case
                    // name. ANA columns are skipped because they were handled above. A column the
                    // line row cannot take is reported with the exception message.
                    foreach (DataColumn dc in dtbl.Columns)
                    {
                        string col = dc.ColumnName.ToUpper();
                        if (!MercatorApi.Api.StringArrayContains(required, col))
                        {
                            try
                            {
                                if (!col.StartsWith("ANA"))
                                {
                                    newligne[col] = dr[col];
                                }
                            }
                            catch (Exception err)
                            {
                                StringBuilder corrections = stopEtLignesCorrigees.AppendLine(numligne + " : BCPT_COMPTE -> " + err.Message);
                                testsOk = false;
                            }
                        }
                    }
                }
            }
            // The progress display is closed before any report or grid change.
            Progress.ProgressDestroy();

            // Any message cancels the whole import: the report is shown as a text file and
            // LIGNES_C stays unchanged.
            if (stopEtLignesCorrigees.Length > 0)
            {
                _Divers.OpenTextAsFile(stopEtLignesCorrigees);
                return;
            }

            // Only reached with an empty report, so all rows are added together and the amounts
            // are recalculated once.
            foreach (DataRow dr in lignesAAjouter)
            {
                bookingEngine.LIGNES_C.Rows.Add(dr);
            }
            bookingEngine.UpdateAmounts();
        }

    }
}
