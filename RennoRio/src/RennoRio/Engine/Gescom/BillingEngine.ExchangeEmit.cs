/*
 * Packages the current billing document for a third party by writing weighing data, party details
 * and copies of the document tables into one XML file, zipping it, and then either mailing it or
 * leaving it in a folder. ExchangeEmit runs the whole path: it checks the working data and engine
 * state, bulk-loads the document's line codes into a server table, queries the weighings joined to
 * those codes, trims columns, and writes and zips the XML. An optional PDF is rendered from a
 * report and sent with the zip. ExportFileCounter is shared across calls and keeps zip names
 * distinct within the same second.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using MercatorApi;
using RennoRio.Interfaces;
using System.Globalization;
using System.Data.SqlClient;
using MercatorZipper;
using RennoRio.Reporting;
using RennoRio.Sig;

namespace RennoRio.Engine.Gescom
{
    public partial class BillingEngine : IEngineGescom, IEngine, IDisposable, MercatorController.IBillingEngine
    {
        /// <summary>
        /// Mise à disposition du document à un tiers
        /// </summary>
        /// <param name="withDetails">avec détails</param>
        /// <param name="withPdf">avec fichier pdf: envoyer le pdf avec le document</param>
        public void ExchangeEmit(bool withDetails, bool withPdf)
        {
            // Errors are reset first, so lastError and hasError only describe this call; only the
            // two checks below set lastError.
            lastError = null;
            hasError = false;

            // Both the party table (named from the TIERS table name plus typeVa) and the lines
            // table must be loaded, because later steps read them or their copies by name.
            if (WorkingData == null || !WorkingData.Tables.Contains(Tables.TIERS.ToString() + typeVa.ToString())
                || !WorkingData.Tables.Contains(Tables.LIGNES.ToString()))
            {
                lastError = Langue.msg_saisie_car_non_valide;
                return;
            }

            // A closed engine sends nothing; the caller gets a message through lastError.
            if (isClosed)
            {
                lastError = Langue.sect_ajustes_au_calcul;
                return;
            }

            // These exits are silent and leave lastError null. Convert.ToInt32 rounds, so a
            // pre-tax amount of 0.4 also counts as zero and nothing is sent.
            if (Convert.ToInt32(PIEDS[FA_MONTANTHT]) == 0 || Type > 4 || TIERS == null)
            {
                return;
            }

            // The confirmation is only asked on the desktop. A new document (Piece 0) with unsaved
            // changes needs the user's OK, and Cancel stops the send.
            if (!Api.IsWeb)
            {
                if (Piece == 0)
                {
                    if (IsModified)
                    {
                        if (!Dialogs.AnswerOkCancel(_Divers.Iif_langue(Globals.Langue, Langue.msg_data_not_save_send, Langue.msg_toosoon_send, Langue.msg_toosoon_send_fr)))
                        {
                            return;
                        }
                    }
                }
            }

            // mailAlt stays null in the folder mode (xml_rapport_mail_alt set to _true), where no
            // mail is sent. In the other mode a party address is required, and a null result
            // aborts.
            string mailAlt = null;
            if (!Globals.ParamsMap.ContainsKey(Params.xml_rapport_mail_alt)
                || Globals.ParamsMap[Params.xml_rapport_mail_alt] != Langue._true)
            {
                // on récupère le mail du tiers
                mailAlt = signature.getMail(TIERS, PIEDS);
                if (mailAlt == null)
                {
                    return;
                }
            }

            // The stock module's field list supplies the collation of the code column for the bulk
            // copy below.
            SigStock Sig = (SigStock)_SigsStatic.SigByModule(_SigEnum.STOCK);

            // The filter and the distinct flag of ToTable give one row per non-null line code. For
            // example, lines coded A, A, null and B give the two rows A and B.
            DataTable ikps = new DataView(LIGNES, LIGNES_IKS + " IS NOT NULL", "", DataViewRowState.CurrentRows).ToTable(true,
                        new string[] { LIGNES_IKS });

            // The column is renamed so its name matches the IKS_CODE column used by the bulk copy
            // and its collation map.
            ikps.Columns[0].ColumnName = IKS_CODE;

            MercatorSqlConnection connection = new MercatorSqlConnection(Globals.RepDataValue, true);
            try
            {
                // A failed connection ends the call here; the outer finally still disposes it.
                if (connection.Connection == null)
                    return;
                string psbsql = @"SELECT * FROM System WHERE  SYS_Param = 'MercatorAddin'";
                SqlCommand sqlcom = new SqlCommand(psbsql, connection.Connection);
                try
                {
                    // The query against the System table is run as a check before any work. If it
                    // fails the method returns, and the inner finally disposes the command.
                    if (!Api.SqlExec(sqlcom))
                        return;

                    //
                    // on envoie les codes dans une table temporaire
                    //
                    Dictionary<string, string> ColsCollation = new Dictionary<string, string>();
                    ColsCollation.Add(IKS_CODE, Sig.FieldList[Sig.FLD_CODE].Collation);
                    // The code column is sent with the stock code collation, so the later join
                    // against POIDS compares codes under the same collation.
                    if (!Api.BulkDataTable(ikps, IKS_TABLE, connection.Connection, null, ColsCollation))
                        return;

                    //
                    // on récupère les pesées
                    //
                    sqlcom.CommandText = string.Format(@"SELECT mnpds_ikps.IKS_CODE, pds.PDS_STOCK, pds.PDS_LOT,
                            pds.PDS_HUMAIN, pds.PDS_DATESAISIE, pds.PDS_DATECONDITION,
                            pds.PDS_TARE, pds.PDS_BRUT, pds.PDS_NET, pds.PDS_UNITEMESGLOSS,
                            pds.PDS_UNITEMESGPROD, pds.PDS_METHCONDCODE,
                            pds.PDS_RAISONRECOND, pds.PDS_DIVERS
                            FROM mnpds_ikps
                            LEFT JOIN POIDS AS pds ON pds.PDS_IKS = mnpds_ikps.IKS_CODE
                            {0}", withDetails ? "" : " WHERE 1 = 0");

                    // With withDetails false, WHERE 1 = 0 returns no rows but keeps the columns,
                    // so the POIDS table is still written with its schema. The LEFT JOIN keeps
                    // codes that have no weighing, with null weighing fields.
                    DataSet data = Api.Zselect(connection.Connection, sqlcom);

                    if (data == null)
                        return;

                    // data.Tables[0] is the only table at this point, and it is the query result
                    // that becomes POIDS.
                    Api.TrimEndDataTable(data.Tables[0]);

                    // on colle le tout dans un fichier xml.
                    // on doit compléter le DataSet
                    data.DataSetName = "Xchange";

                    // on renomme la table
                    data.Tables[0].TableName = Tables.POIDS;

                    // on supprime les colonnes inutiles
                    foreach (string columnname in new string[] { "UTI_NOM", "UTI_PRENOM", "GED_CODE", "PDS_STKCODE", "PDS_STKLIBELLE", "PDS_STKSUIVLOT",
                                "GMF_CODE", "GMF_LIBELLE", "PDS_GMFCODE", "GLT_TYPEDATE", "PRO_LIBELLE", "PDS_PROCODE", "PDS_STKLIEUCODE" })
                    {
                        // Absent names are skipped, because DataColumnCollection.Remove throws on
                        // a column that is not in the table.
                        if (data.Tables[Tables.POIDS].Columns.Contains(columnname))
                            data.Tables[Tables.POIDS].Columns.Remove(columnname);
                    }

                    // on crée la table du tiers
                    DataTable tierstable = new DataTable("TIERS");

                    DataColumn tiersclc = tierstable.Columns.Add("T_CLE", typeof(string));
                    DataColumn tiersclcm = tierstable.Columns.Add("T_CLEMOIS", typeof(string));
                    DataColumn tiersmail = tierstable.Columns.Add("T_EMAIL", typeof(string));
                    DataColumn tiersname = tierstable.Columns.Add("T_LIBELLE", typeof(string));
                    DataColumn tiersCodeLycee = tierstable.Columns.Add("T_LY_CODEMZG", typeof(string));
                    DataColumn tiersNumero = tierstable.Columns.Add("T_NUMERO", typeof(int));

                    data.Tables.Add(tierstable);

                    // The values fill the six columns in the order they were added, and T_NUMERO
                    // is always 1.
                    DataRow rcv = tierstable.Rows.Add(new object[] { PDS_BAS_CODE, Globals.ParamIdentifMap[T_NUMERO], Globals.NomUtilValue, Globals.ParamIdentifMap[T_LIBELLE], Globals.ParamIdentifMap[TLY_CODEZG], 1 });

                    // Copies are added, so renaming, adding or removing columns below never alters
                    // the engine's own PIEDS and LIGNES tables.
                    data.Tables.Add(PIEDS.Table.Copy());

                    data.Tables.Add(LIGNES.Copy());

                    // Rows[0] requires the party table copy to hold at least one row. Only that
                    // first row receives the two added values.
                    DataColumn piepsIdLycee = data.Tables[Tables.TIERS.ToString() + typeVa].Columns.Add("PDS_LY_CODEMZG", typeof(string));
                    data.Tables[Tables.TIERS.ToString() + typeVa].Rows[0]["PDS_LY_CODEMZG"] = currencyLabel;

                    DataColumn piepsIdEmetteur = data.Tables[Tables.TIERS.ToString() + typeVa].Columns.Add("PDS_ET_CODEMZG", typeof(string));
                    data.Tables[Tables.TIERS.ToString() + typeVa].Rows[0]["PDS_ET_CODEMZG"] = quantityColumn;

                    // Constraints are cleared before the removals, because Remove throws for a
                    // column that belongs to a unique or key constraint.
                    data.Tables[Tables.TIERS.ToString() + typeVa].Constraints.Clear();

                    //
                    // on supprime les colonnes inutiles
                    foreach (string col in new string[]
                    {
                        PIEDS_SECCODE, PIEDS_SECLIBELLE, PIEDS_SERIE, PIEDS_TYPE, PIEDS_VENTE, T_CODE, T_ADR1, T_ADR2, T_ADR3, T_CP, T_BP, T_VILLE, T_PAYS,
                        T_COMPTA, T_COMPTABLOQUE, T_EMAIL, T_TEL, T_FAX, T_SIRET, T_TAUXFRANCO, T_PORTFRANCO,
                        T_TARIFPORTPAYANT, Mois.MAJANNEE, Mois.MAJMOIS, Mois.MAJPREMS, Mois.MAJSTYLE, Mois.MAJTS, Mois.MAJUSER,
                        Mois.MOICLE, MS_OUTBOUNDCROKINOLE, TLY_CODE, LIGNES_CB, LIGNES_DATE,
                        Mois.MAJPREMS, Mois.MAJSTYLE, Mois.MAJTS, Mois.MAJUSER,
                        Mois.MOICLE, MS_OUTBOUNDCROKINOLE, TLY_CODE, LIGNES_CB, LIGNES_DATE,
                        LIGNES_DESIGN, LIGNES_FOURNISSEUR, LIGNES_LIBELLE, LIGNES_LOT, LIGNES_NOLIGNE, LIGNES_UNITEGESCOM, LIGNES_PIECE, LIGNES_POIDS, LIGNES_QTE,
                        T_ADR1 })
                    {
                        // Names that are not present, or that were already removed earlier in the
                        // same list, are skipped by the Contains check.
                        if (data.Tables[Tables.TIERS.ToString() + typeVa].Columns.Contains(col))
                            data.Tables[Tables.TIERS.ToString() + typeVa].Columns.Remove(col);
                    }

                    // The table named from POIDS_PIEDS plus typeVa must be one of the copied
                    // tables, since its constraints and columns are changed by name.
                    data.Tables[Tables.POIDS_PIEDS.ToString() + typeVa].Constraints.Clear();

                    //
                    // on supprime les colonnes inutiles
                    foreach (string col in new string[] { PDS_AUTONUM, PIEDS_ALLSCHEMAVERSION, PIEDS_CALCUL, PIEDS_DATE, PIEDS_DETAIL, PIEDS_DEVISE, PIEDS_LIBRE, PIEDS_MODETRANSPORT, PIEDS_MONTANTHT, PIEDS_MONTANTTTC, PIEDS_MONTANTTVA,
      PIEDS_MONTANTNONTAXE, PIEDS_MONTANTTAXE, PIEDS_REFERENCE, PIEDS_REGLE, PIEDS_ARTICLESREDUCTION, PIEDS_JRL_CODE, PIEDS_PIECE, PIEDS_REGLEMENT })
                    {
                        if (data.Tables[Tables.POIDS_PIEDS.ToString() + typeVa].Columns.Contains(col))
                            data.Tables[Tables.POIDS_PIEDS.ToString() + typeVa].Columns.Remove(col);
                    }

                    string tmpXmlDir;

                    // In folder mode the XML folder is either a server-client root placeholder
                    // plus "xml" (when xml_pdf_dossier_racine is set and Params holds "1") or
                    // "xml" under the data folder.
                    if (Globals.ParamsMap.ContainsKey(Params.xml_rapport_mail_alt)
                        && Globals.ParamsMap[Params.xml_rapport_mail_alt] == Langue._true)
                    {
                        if (Globals.ParamsMap.ContainsKey(Params.xml_pdf_dossier_racine)
                            && Globals.Params[Params.xml_pdf_dossier_racine] == "1")
                            tmpXmlDir = "%" + Api.SqlFilePathRoots.ServerClient.ToString() + "%xml";
                        else
                            tmpXmlDir = Globals.RepData + "xml";
                    }
                    else
                    {
                        // The temp folder path loses its last character here; the zip name below
                        // adds its own backslash.
                        tmpXmlDir = Api.TmpDirectory();
                        tmpXmlDir = tmpXmlDir.Substring(0, tmpXmlDir.Length - 1);
                    }

                    // The call stops if the target folder cannot be ensured, before any file is
                    // written.
                    if (!_Divers.EnsureDirectory(tmpXmlDir))
                        return;

                    // on colle le tout dans un fichier xml.
                    string tmpXmlPath = Api.TmpFilename();

                    // DataSet en fichier xml
                    Api.DataSetToXmlFile(data, tmpXmlPath);

                    // The existence check is the only sign that DataSetToXmlFile succeeded, since
                    // its result is not tested.
                    if (!File.Exists(tmpXmlPath))
                    {
                        Dialogs.Stop(string.Format(Langue.msg_pb_fichier, tmpXmlPath));
                        return;
                    }

                    // The name is the invariant timestamp yyyyMMdd-HHmmss followed by ExportFileCounter
                    // padded to three digits; a count of 7 gives a name ending in "007.zip". This
                    // keeps names distinct within the same second.
                    string zipfilename = tmpXmlDir + @"\" + DateTime.Now.ToString(@"yyyyMMdd-HHmmss", System.Globalization.DateTimeFormatInfo.InvariantInfo)
                        + ExportFileCounter.ToString().PadLeft(3, '0') + @".zip";

                    // The counter is advanced after it is used in the name.
                    ExportFileCounter++;

                    // After 999 is used the counter wraps to 0, so the padded part stays three
                    // digits.
                    if (ExportFileCounter > 999)
                        ExportFileCounter = 0;

                    // on zippe le fichier xml en l'écrasant
                    if (!Zipper.ZipFile(tmpXmlPath, zipfilename, true))
                    {
                        // On a zip failure the user is told, the temporary XML is removed, and
                        // deletion errors are ignored so they do not hide the zip error.
                        Dialogs.Stop(String.Format(Langue.msg_pb_zip_fichier, tmpXmlPath, zipfilename));

                        try { File.Delete(tmpXmlPath); }
                        catch { }

                        return;
                    }

                    // on supprime le fichier xml temporaire
                    try { File.Delete(tmpXmlPath); }
                    catch { }

                    // In folder mode the zip stays where it is, and its path is shown to the user
                    // instead of being mailed.
                    if (Globals.ParamsMap.ContainsKey(Params.xml_rapport_mail_alt)
                        && Globals.ParamsMap[Params.xml_rapport_mail_alt] == Langue._true)
                    {
                        Dialogs.Stop(string.Format(_Divers.Iif_langue(Globals.Langue, Langue.msg_fichier_dest_bordereau,
                                                                  Langue.msg_fichier_dest_bordereau_nederlands,
                                                                  Langue.msg_fichier_dest_bordereau_fr), zipfilename));
                    }
                    else
                    {
                        string tmpMail = null;

                        if (TIERS != null)
                            tmpMail = TIERS[signature.Letter1 + TIERS_MAIL].ToString();

                        string pdfFileName = null;

                        string[] files;

                        if (!withPdf)
                            files = new string[] { zipfilename };
                        else
                        {
                            // on le met en pdf
                            string mcrpath = GetVatCode();

                            if (!string.IsNullOrEmpty(mcrpath))
                            {
                                // The PDF takes the zip file's stem, so the two attachments share
                                // a name, but it is written to the temp folder.
                                pdfFileName = Api.AddBS(Api.TmpDirectory()) + Api.JustStem(zipfilename) + DOT_PDF;

                                List<OutputDescriptor> lods = new List<OutputDescriptor>();
                                lods.Add(new OutputDescriptorExport(ExportReportEnum.PDF, pdfFileName, ExportOpenAfterEnum.No));

                                //
                                //
                                // on prépare les datasets pour l'impression
                                //
                                DataSet ds = PrepareDataSetForPrint();
                                Dictionary<string, object> parameters = PrepareParametersForPrint();

                                // The string returned by GetVatCode is used as the report
                                // definition path. An empty value skips the PDF and only the zip
                                // is sent.
                                ReportingStatic.Reporting.RunReport("", mcrpath, ds, lods, parameters);

                                // If the report produced no file, the PDF is dropped and the zip
                                // goes out alone.
                                if (!File.Exists(pdfFileName))
                                    pdfFileName = null;
                            }

                            if (pdfFileName == null)
                                files = new string[] { zipfilename };
                            else
                                files = new string[] { zipfilename, pdfFileName };
                        }

                        // The add-in route is used only when xml_addr starts with _true and the
                        // ADDIN module is both licensed and a .NET module. Otherwise a plain mail
                        // is sent.
                        if (Globals.Params.ContainsKey(Params.xml_addr)
                            && Globals.Params[Params.xml_addr].StartsWith(Langue._true)
                            && Globals.MercatorOptions.Contains(_Mm.ADDIN)
                            && Globals.Main.IsModuleDotNet(_Mm.ADDIN))
                        {
                            // envoi via le module
                            Globals.Main.CreateAction(signature.Module.ToString(),
                            PIEDS[PDS_BAS_CODE + signature.Module.ToString()].ToString(),
                            files, TIERS[signature.Letter1 + TIERS_MAIL].ToString(),
                            mailAlt, Journal + " " + Piece.ToString(), true);
                        }
                        else
                        {
                            // envoi simple
                            _Divers.SendMail(LANG_DOCUMENT + Journal + " " + Piece.ToString(),
                            TIERS[signature.Letter1 + TIERS_MAIL].ToString(),
                            mailAlt,
                            Journal + " " + Piece.ToString() + ".xml",
                            files);
                        }

                        // on supprime le fichier zip d'export et le pdf
                        foreach (string file in files)
                        {
                            // The zip and PDF are deleted after sending, and a failed delete is
                            // ignored.
                            try { File.Delete(file); }
                            catch { }
                        }
                    }
                }
                finally
                {
                    // These finally blocks also run on each early return inside the try blocks, so
                    // the command and connection are always disposed.
                    if(sqlcom != null)
                        sqlcom.Dispose();
                }
            }
            finally
            {
                if (connection != null)
                    connection.Dispose();
            }
        }
    }
}
