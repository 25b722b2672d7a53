/*
 * Builds pain001 credit-transfer XML files from the rows of virementTable, writing one file for
 * each selected pair of id_f_company and id_f_p_company. It first checks that no output path and
 * BIC pair is fed by two different id_f_company values. It then lets the user choose pairs through
 * the IBAN selection dialog. For each chosen pair it splits the rows into payment blocks by five
 * grouping columns and appends every transfer to a StringBuilder. CreateXmlFile writes the file,
 * and a descriptor is returned for each file it accepts. The progress bar, the final message and
 * Close() are only reached when neither early exit is taken.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Windows.Forms;
using System.IO;
using System.Text;


namespace RennoRio.Forms.Accounting
{
    /// <summary>
    /// 
    /// CONTIENT LES SOUS FONCTIONS DE GENERATION DE VIREMENTS
    /// 
    /// </summary>
    public partial class AccountingBankVirementForm
    {
        //*****************************************
        // Générer les fichiers de virement
        //*****************************************
        private List<RennoRio.Forms.Accounting.AccountingClasses.XmlFileDescriptor> BuildVirementXmlFiles2(bool prBackgroundMode)
        {
            // Collects descriptors of the files that were written. The early exits below return it
            // empty, so an empty list can mean refusal, cancellation or no eligible rows.
            var lst = new List<RennoRio.Forms.Accounting.AccountingClasses.XmlFileDescriptor>();

            #region Récupérer les groupes de virements

            // Maps an uppercased key (Filename + id_f_p_company + "-" + BIC) to the first
            // id_f_company that produced it. Because the key is uppercased, two keys that differ
            // only in letter case count as the same file.
            var dicGroup = new Dictionary<string, string>();

            foreach (DataRow row in this.virementTable.Rows)
            {
                // Looks up the bank settings row for this company in bankDataSet.Tables[1]. Rows
                // with no matching settings row are ignored by the check and add nothing to
                // dicGroup.
                DataRow[] rws = this.bankDataSet.Tables[1].Select(string.Format("id_f_company={0}", MercatorApi.Api.UnquoteSql(row["id_f_company"].ToString())));

                if (rws.Length > 0)
                {
                    // Joins Filename directly to id_f_p_company here, without AddBS. The path
                    // built further down therefore need not equal this key.
                    string grp = rws[0]["filename"].ToString() + row["id_f_p_company"].ToString() + "-" + rws[0]["BIC"].ToString();

                    // A key repeated by the same id_f_company is accepted. Only a different
                    // company on the same key stops the run.
                    if (!dicGroup.ContainsKey(grp.ToUpper()))
                    {
                        dicGroup.Add(grp.ToUpper(), row["id_f_company"].ToString());
                    }
                    else if (dicGroup[grp.ToUpper()] != row["id_f_company"].ToString())
                    {
                        // Replaces only @2 in the message, with the colliding key wrapped in <br>
                        // tags.
                        Dialogs.Stop(_Divers.Iif_langue(Globals.Langue,
                                "A impossible d'enregistrer les nouveaux moyens de payement dans @1 because ce même fichier est alimenté par les sociétés suivantes @2 , ajouter un filter pour restreindre la sélection des sociétés ",
                                "Impossible to create liquidity in @1 <br> thus this file is supplied by @2, add a filter for restrict list of company",
                                "En kunnen de betalingen niet in het bestand @1 registreren omdat dit zelfde bestand wordt gevoed door de volgende bedrijven @2, voeg een filter toe om het bereik van bedrijven te beperken"
                            ).Replace("@2", "<br>" + grp + "<br>"), this);
                        // Returns before the progress bar is created, so no file is written for
                        // any company.
                        return lst;
                    }
                }

            }
            #endregion

            // Sizes the bar to every virement row. It advances once per transfer written, so rows
            // in skipped pairs leave it short of full.
            Progress.ProgressCreate(virementTable.Rows.Count);

            // Produces one row per distinct (id_f_company, id_f_p_company) pair for the selection
            // dialog.
            var distinctValues = new DataView(virementTable).ToTable(true, "id_f_company", "id_f_p_company");

            // Expects the returned table to carry a kvirement flag per pair. A null result is
            // treated as cancellation.
            DataTable distinctValues2 = Dialogs2.IbanSelectDialog.ShowIbanSelection(distinctValues, this);

            if (distinctValues2 == null)
            {
                return lst;
            }

            //Parcourir toutes les lignes des sociétés sélectionnées
            foreach (DataRow row in distinctValues2.Rows)
            {
                // Pairs the user left unticked are passed over without a message.
                if (Convert.ToBoolean(row["kvirement"]))
                {
                    DataRow[] rws = bankDataSet.Tables[1].Select(string.Format("id_f_company={0}", MercatorApi.Api.UnquoteSql(row["id_f_company"].ToString())));

                    if (rws.Length > 0)
                    {

                        // Builds the output path from the Filename folder joined by AddBS, then
                        // id_f_p_company, "-" and the BIC. Each pair therefore writes to a
                        // separate file unless these values repeat.
                        string fileName = MercatorApi.Api.AddBS(rws[0]["Filename"].ToString()) + row["id_f_p_company"].ToString() + "-" + rws[0]["BIC"].ToString();

                        // An existing file is reported and its pair skipped, so nothing already on
                        // disk is overwritten here. The path is appended after the message text.
                        if (File.Exists(fileName))
                        {
                            Dialogs.Stop(_Divers.Iif_langue(Globals.Langue,
                                "Le fichier @1 est déjà utilisé par un autre traitement, veuillez vérifier les paramètres de la moyen de payement des sociétés créditrices",
                                "The file @1 is already in use by another processing, please correct payment means setting of companies with credit balance @1 ",
                                "Het bestand @1 is al in gebruik voor een ander proces, controleer de instellingen van het betalingsmiddel met de te crediteren bedrijven op bestand @1 "
                                ) + fileName + "-", this);
                            continue;
                        }
                        //récupérer les enregistrements Debiteur
                        DataRow[] debits = virementTable.Select(string.Format("id_f_company={0} and id_f_p_company={1}", MercatorApi.Api.UnquoteSql(row["id_f_company"].ToString()), MercatorApi.Api.UnquoteSql(row["id_f_p_company"].ToString())));


                        if (debits.Length > 0)
                        { 
                            // Maps each id_f_repayment to the payment id written for it. It is
                            // handed to CreateXmlFile together with the XML.
                            var bulinifmt = new Dictionary<string, string>();

                            //Créer un pain001 à partir du fichier créditeur
                            var pain001 = new StringBuilder();
                            pain001.AppendLine(StringTable.StringPool.GetString(1009494));
                            pain001.AppendLine(StringTable.StringPool.GetString(1120733));
                            pain001.AppendLine(StringTable.StringPool.GetString(1120973));
                            pain001.AppendLine(StringTable.StringPool.GetString(1081251));
                            // The message id is "CT" plus a new id, cut to 30 characters. A fresh
                            // id is drawn for each file.
                            pain001.AppendLine(StringTable.StringPool.GetString(1081270) + MercatorApi.Api.Left("CT" + MercatorApi.Api.NewId(), 30) + StringTable.StringPool.GetString(1081308));
                            // Stamps the file with the current local date and time, split into
                            // year, month, day, hour, minute and second.
                            pain001.AppendFormat(StringTable.StringPool.GetString(1081325), DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second);
                            // This count is the total number of rows of the pair, across all
                            // payment blocks written below.
                            pain001.AppendFormat(StringTable.StringPool.GetString(1121010), debits.Length);
                            pain001.AppendLine(StringTable.StringPool.GetString(1081597));
                            // Passes AddressLines1 of the settings row through TransfXml with a
                            // 70-character limit. The same text is repeated in every payment
                            // block.
                            pain001.AppendLine(StringTable.StringPool.GetString(1081622) + MercatorApi.Api.TransfXml(rws[0]["AddressLines1"].ToString(), 70) + StringTable.StringPool.GetString(1081637));
                            pain001.AppendLine(StringTable.StringPool.GetString(1081648));
                            pain001.AppendLine(StringTable.StringPool.GetString(1081663));
                            pain001.AppendLine(StringTable.StringPool.GetString(1087324));
                            // Keeps only the digits of the ParamIdentifMap entry.
                            pain001.AppendLine(StringTable.StringPool.GetString(1081715) + MercatorApi.Api.NumOnly(Globals.ParamIdentifMap[StringTable.StringPool.GetString(138563)]) + StringTable.StringPool.GetString(28133));
                            pain001.AppendLine(StringTable.StringPool.GetString(1081736));
                            pain001.AppendLine(StringTable.StringPool.GetString(1087405));
                            pain001.AppendLine(StringTable.StringPool.GetString(1081820));
                            pain001.AppendLine(StringTable.StringPool.GetString(1081845));
                            pain001.AppendLine(StringTable.StringPool.GetString(1081862));
                            pain001.AppendLine(StringTable.StringPool.GetString(1081889));

                            // Copies the pair's rows into an empty clone of virementTable. The
                            // distinct view below then covers only this pair, and virementTable is
                            // left unchanged.
                            DataTable groupTable = virementTable.Clone();
                            foreach (DataRow debit in debits)
                            {
                                groupTable.ImportRow(debit);
                            }
                            DataTable paymentGroups = new DataView(groupTable).ToTable(true,
                                StringTable.StringPool.GetString(1119535),
                                StringTable.StringPool.GetString(33167),
                                "paiementselectif",
                                StringTable.StringPool.GetString(60604),
                                StringTable.StringPool.GetString(1116566));

                            // Numbers blocks from 1. The block id is the trimmed id_f_p_company, a
                            // dot and this index, for example "12.1" then "12.2" for two blocks of
                            // id_f_p_company "12".
                            int groupIndex = 0;
                            foreach (DataRow paymentGroup in paymentGroups.Rows)
                            {
                                groupIndex++;

                                // Re-selects the block's rows from virementTable by the pair plus
                                // the five grouping values. The booleans become pooled literals
                                // and the date goes through DateTimeSelectString, so this filter
                                // must stay in step with the distinct columns above.
                                DataRow[] transfers = virementTable.Select(string.Format(StringTable.StringPool.GetString(1121065),
                                    MercatorApi.Api.UnquoteSql(row["id_f_company"].ToString()),
                                    MercatorApi.Api.UnquoteSql(row["id_f_p_company"].ToString()),
                                    Convert.ToBoolean(paymentGroup[StringTable.StringPool.GetString(1119535)]) ? StringTable.StringPool.GetString(81429) : StringTable.StringPool.GetString(4747),
                                    MercatorApi.Api.UnquoteSql(paymentGroup[StringTable.StringPool.GetString(33167)].ToString()),
                                    Convert.ToBoolean(paymentGroup["paiementselectif"]) ? StringTable.StringPool.GetString(81429) : StringTable.StringPool.GetString(4747),
                                    MercatorApi.Api.DateTimeSelectString(Convert.ToDateTime(paymentGroup[StringTable.StringPool.GetString(60604)])),
                                    paymentGroup[StringTable.StringPool.GetString(1116566)]));

                                pain001.AppendLine(StringTable.StringPool.GetString(1081910));
                                pain001.AppendLine(StringTable.StringPool.GetString(1081929) + row["id_f_p_company"].ToString().Trim() + "." + groupIndex.ToString() + StringTable.StringPool.GetString(1081954));
                                pain001.AppendLine(StringTable.StringPool.GetString(1119461));

                                // The pooled default is kept unless all three tests below pass.
                                // With a single transfer it stays at the default even when the
                                // rest of the conditions hold.
                                string batchBooking = StringTable.StringPool.GetString(1121409);
                                if (Globals.VersionNumber >= 850)
                                {
                                    if (Convert.ToBoolean(rws[0]["Ext_encoding"]))
                                    {
                                        if (transfers.Length > 1)
                                        {
                                            batchBooking = StringTable.StringPool.GetString(1003034);
                                        }
                                    }
                                }
                                // Writes the block's batch-booking value, then the number of
                                // transfers in this block only.
                                pain001.AppendFormat(StringTable.StringPool.GetString(1121327), batchBooking);
                                pain001.AppendFormat(StringTable.StringPool.GetString(1121010), transfers.Length);
                                pain001.AppendLine(StringTable.StringPool.GetString(1082020));

                                // Takes the three-line branch only when the grouping value equals
                                // the ParamsMap entry and the block is not selective. Otherwise
                                // the line chosen depends on the boolean grouping column.
                                if (paymentGroup[StringTable.StringPool.GetString(33167)].ToString() == Globals.ParamsMap[StringTable.StringPool.GetString(67324)]
                                    && !Convert.ToBoolean(paymentGroup["paiementselectif"]))
                                {
                                    pain001.AppendLine(StringTable.StringPool.GetString(1082045));
                                    pain001.AppendLine(StringTable.StringPool.GetString(1082068));
                                    pain001.AppendLine(StringTable.StringPool.GetString(1082103));
                                }
                                else
                                {
                                    pain001.AppendLine(StringTable.StringPool.GetString(1119506) + (Convert.ToBoolean(paymentGroup[StringTable.StringPool.GetString(1119535)]) ? StringTable.StringPool.GetString(1119557) : StringTable.StringPool.GetString(1119548)) + StringTable.StringPool.GetString(1119566));
                                    pain001.AppendLine(StringTable.StringPool.GetString(1119591));
                                }

                                pain001.AppendLine(StringTable.StringPool.GetString(1082263));
                                // Uses the block's date column as the execution date, written from
                                // year, month and day only.
                                DateTime execDate = Convert.ToDateTime(paymentGroup[StringTable.StringPool.GetString(60604)]);
                                pain001.AppendFormat(StringTable.StringPool.GetString(1119648), execDate.Year, execDate.Month, execDate.Day);
                                pain001.AppendLine(StringTable.StringPool.GetString(1119747));
                                pain001.AppendLine(StringTable.StringPool.GetString(1081622) + MercatorApi.Api.TransfXml(rws[0]["AddressLines1"].ToString(), 70) + StringTable.StringPool.GetString(1081637));
                                pain001.AppendLine(StringTable.StringPool.GetString(1119764));
                                pain001.AppendLine(StringTable.StringPool.GetString(1119783));
                                pain001.AppendLine(StringTable.StringPool.GetString(1081648));

                                // Takes the debtor account from id_f_company. When
                                // HasValidCheckDigit accepts it, it is converted with
                                // xIbanFromBban; otherwise it is written as stored.
                                string account = row["id_f_company"].ToString();
                                pain001.AppendLine(StringTable.StringPool.GetString(1082454) + (RennoRio.Validators.ControlValidator.HasValidCheckDigit(account) ? MercatorController.xFunctions.xIbanFromBban(account) : account) + StringTable.StringPool.GetString(1031802));
                                pain001.AppendLine(StringTable.StringPool.GetString(1081845));
                                pain001.AppendLine(StringTable.StringPool.GetString(1119808));
                                pain001.AppendLine(StringTable.StringPool.GetString(1119835));
                                pain001.AppendLine(StringTable.StringPool.GetString(1082525));
                                // Uses the same check-digit test to choose the agent: xBicBe of
                                // the account, or a column of the bank settings row when the test
                                // fails.
                                pain001.AppendLine(StringTable.StringPool.GetString(1082556) + (RennoRio.Validators.ControlValidator.HasValidCheckDigit(account) ? MercatorController.xFunctions.xBicBe(account) : rws[0][StringTable.StringPool.GetString(1087430)].ToString()) + StringTable.StringPool.GetString(1082575));
                                pain001.AppendLine(StringTable.StringPool.GetString(1082588));
                                pain001.AppendLine(StringTable.StringPool.GetString(1119858));

                                // Compares the block's last grouping value with three pooled
                                // strings. Any other value, including empty, falls through to the
                                // final branch.
                                string todo = paymentGroup[StringTable.StringPool.GetString(1116566)].ToString();

                                if (todo == StringTable.StringPool.GetString(1095315))
                                {
                                    pain001.AppendLine(StringTable.StringPool.GetString(1119883));
                                }
                                else if (todo == StringTable.StringPool.GetString(1116290))
                                {
                                    pain001.AppendLine(StringTable.StringPool.GetString(1119930));
                                }
                                else if (todo == StringTable.StringPool.GetString(1116418))
                                {
                                    pain001.AppendLine(StringTable.StringPool.GetString(1119977));
                                }
                                else
                                {
                                    pain001.AppendLine(StringTable.StringPool.GetString(1082646));
                                }

                                //ajouter les enregistrements Créditeurs
                                foreach (DataRow rwd in transfers)
                                {
                                    // Advances the bar once per transfer actually written.
                                    Progress.ProgressIncrement(1);

                                    // Draws a new payment id per transfer, cut to 35 characters.
                                    // It is written into the XML and recorded against
                                    // id_f_repayment.
                                    string payId = MercatorApi.Api.Left("CT" + MercatorApi.Api.NewId(), 35);

                                    pain001.AppendLine(StringTable.StringPool.GetString(1120024));
                                    pain001.AppendLine(StringTable.StringPool.GetString(1082916));
                                    pain001.AppendLine(StringTable.StringPool.GetString(1082937) + payId + StringTable.StringPool.GetString(1082970));
                                    pain001.AppendLine(StringTable.StringPool.GetString(1082997));
                                    pain001.AppendLine(StringTable.StringPool.GetString(1120055));
                                    // Formats the amount from TransferAmont through Transform with
                                    // the "PainAmount" mask. The pooled column value is supplied
                                    // as the first format argument.
                                    pain001.AppendFormat(StringTable.StringPool.GetString(1120072), rwd[StringTable.StringPool.GetString(1072147)], MercatorApi.Api.Transform(Convert.ToDouble(rwd["TransferAmont"]), "PainAmount"));
                                    pain001.AppendLine(StringTable.StringPool.GetString(1120155));
                                    pain001.AppendLine(StringTable.StringPool.GetString(1120174));
                                    pain001.AppendLine(StringTable.StringPool.GetString(1084628));
                                    string iban = "";
                                    // Reads the account from iban when ordrepaiementficeval is
                                    // set, else from IBANFromBBAN. A value that passes the
                                    // check-digit test is then converted with xIbanFromBban.
                                    string cdingd = Convert.ToBoolean(rwd["ordrepaiementficeval"]) ? rwd["iban"].ToString() : rwd["IBANFromBBAN"].ToString();
                                    if (RennoRio.Validators.ControlValidator.HasValidCheckDigit(cdingd))
                                    {
                                        cdingd = MercatorController.xFunctions.xIbanFromBban(cdingd);
                                    }
                                    string M;
                                    string p;
                                    //Préparation du virement versement
                                    if (cdingd.IndexOf(".") > 0)
                                    {
                                        M = cdingd.Substring(cdingd.IndexOf(".") + 1);
                                        p = MercatorApi.Api.Left(cdingd, cdingd.IndexOf(".")).Replace(" ", "").Replace(".", "");
                                        if (M.IndexOf(".") > 0)
                                        {
                                            if (Convert.ToBoolean(rwd["paiementselectif"]))
                                            {
                                                iban = M.Substring(M.IndexOf(".") + 1);
                                                M = MercatorApi.Api.Left(M, M.IndexOf("."));
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // With no usable dot, M is set to eleven zeros and the
                                        // whole text, stripped of spaces and dots, becomes the
                                        // account.
                                        M = MercatorApi.Api.Replicate("0", 11);
                                        p = cdingd.Replace(" ", "").Replace(".", "");
                                    }
                                    // The eleven-zero value marks "no agent", so nothing is
                                    // written for it. Otherwise either a single line with M or a
                                    // nested block carrying M and iban is written.
                                    if (M != MercatorApi.Api.Replicate("0", 11))
                                    {
                                        if (iban == "")
                                        {
                                            pain001.AppendLine(StringTable.StringPool.GetString(1084661) + M + StringTable.StringPool.GetString(1082575));
                                        }
                                        else
                                        {
                                            pain001.AppendLine(StringTable.StringPool.GetString(1120199));
                                            pain001.AppendLine(StringTable.StringPool.GetString(1120228) + M + StringTable.StringPool.GetString(1082575));
                                            pain001.AppendLine(StringTable.StringPool.GetString(1120251));
                                            pain001.AppendLine(StringTable.StringPool.GetString(1083574) + iban + StringTable.StringPool.GetString(28133));
                                            pain001.AppendLine(StringTable.StringPool.GetString(1120290));
                                            pain001.AppendLine(StringTable.StringPool.GetString(1120331));
                                        }
                                    }
                                    pain001.AppendLine(StringTable.StringPool.GetString(1084682));
                                    pain001.AppendLine(StringTable.StringPool.GetString(1120362));
                                    pain001.AppendLine(StringTable.StringPool.GetString(1120389));
                                    pain001.AppendLine(StringTable.StringPool.GetString(1084763) + MercatorApi.Api.TransfXml(rwd[StringTable.StringPool.GetString(1116526)].ToString(), 70) + StringTable.StringPool.GetString(1081637));

                                    string addressLine = rwd[StringTable.StringPool.GetString(1093479)].ToString();
                                    string zipCode = rwd[StringTable.StringPool.GetString(1093496)].ToString();
                                    string city = rwd[StringTable.StringPool.GetString(1093513)].ToString();
                                    // Writes the postal address block only when at least one of
                                    // address, zip code or city is non-empty. Its country value is
                                    // the first two characters of the cleaned account p.
                                    if (addressLine != "" || zipCode != "" || city != "")
                                    {
                                        pain001.AppendLine(StringTable.StringPool.GetString(1120408));
                                        pain001.AppendLine(StringTable.StringPool.GetString(1120485) + MercatorApi.Api.Left(p, 2) + StringTable.StringPool.GetString(1120508));
                                        if (addressLine != "")
                                        {
                                            pain001.AppendLine(StringTable.StringPool.GetString(1120435) + MercatorApi.Api.TransfXml(addressLine, 70) + StringTable.StringPool.GetString(1120464));
                                        }
                                        // Joins zip code and city with a space and trims the
                                        // result. For zip "1000" and an empty city the line is
                                        // "1000"; for both empty it is skipped.
                                        if ((zipCode + " " + city).Trim() != "")
                                        {
                                            pain001.AppendLine(StringTable.StringPool.GetString(1120435) + MercatorApi.Api.TransfXml((zipCode + " " + city).Trim(), 70) + StringTable.StringPool.GetString(1120464));
                                        }
                                        pain001.AppendLine(StringTable.StringPool.GetString(1120523));
                                    }
                                    pain001.AppendLine(StringTable.StringPool.GetString(1120552));
                                    pain001.AppendLine(StringTable.StringPool.GetString(1120573));
                                    pain001.AppendLine(StringTable.StringPool.GetString(1084828));
                                    // Writes the cleaned account p, which is the part before the
                                    // first dot when one was found.
                                    pain001.AppendLine(StringTable.StringPool.GetString(1084845) + p + StringTable.StringPool.GetString(1031802));
                                    pain001.AppendLine(StringTable.StringPool.GetString(1084868));
                                    pain001.AppendLine(StringTable.StringPool.GetString(1120600));

                                    // Joins the four reference columns with spaces. Trimming
                                    // removes only outer blanks, so an empty middle field leaves a
                                    // double space inside.
                                    string cddest = rwd["discriminant"].ToString() + ' ' + rwd["siege"].ToString() + ' ' + rwd["eur"].ToString() + ' ' + rwd["com"].ToString();
                                    string cdicip = cddest.Trim();

                                    bool privateIdWritten = false;
                                    // Non-Belgian, non-selective rows get a fixed identification
                                    // block carrying the digits of vatnumber. The flag then stops
                                    // the reference block below from also being written.
                                    if (Convert.ToBoolean(rwd["KCompteNonBelge"]))
                                    {
                                        if (!Convert.ToBoolean(rwd["paiementselectif"]))
                                        {
                                            pain001.AppendLine(StringTable.StringPool.GetString(1084916));
                                            pain001.AppendLine(StringTable.StringPool.GetString(1084939));
                                            pain001.AppendLine(StringTable.StringPool.GetString(1084960));
                                            pain001.AppendLine(StringTable.StringPool.GetString(1087750));
                                            pain001.AppendLine(StringTable.StringPool.GetString(1087771));
                                            pain001.AppendLine(StringTable.StringPool.GetString(1087808));
                                            pain001.AppendLine(StringTable.StringPool.GetString(1087851));
                                            pain001.AppendLine(StringTable.StringPool.GetString(1085071));
                                            pain001.AppendLine(StringTable.StringPool.GetString(1087890));
                                            pain001.AppendLine(StringTable.StringPool.GetString(1087913) + MercatorApi.Api.NumOnly(rwd["vatnumber"].ToString()) + StringTable.StringPool.GetString(1087936));
                                            pain001.AppendLine(StringTable.StringPool.GetString(1085207));
                                            pain001.AppendLine(StringTable.StringPool.GetString(1085244));
                                            pain001.AppendLine(StringTable.StringPool.GetString(1085267));
                                            privateIdWritten = true;
                                        }
                                    }

                                    if (!privateIdWritten)
                                    {
                                        // Limits the reference to 140 characters through
                                        // TransfXml. An empty result writes no block.
                                        cdicip = MercatorApi.Api.TransfXml(cdicip, 140);
                                        if (cdicip != "")
                                        {
                                            pain001.AppendLine(StringTable.StringPool.GetString(1084916));
                                            pain001.AppendLine(StringTable.StringPool.GetString(1085309) + cdicip + StringTable.StringPool.GetString(1085332));
                                            pain001.AppendLine(StringTable.StringPool.GetString(1085267));
                                        }
                                    }

                                    pain001.AppendLine(StringTable.StringPool.GetString(1120663));
                                    // Dictionary.Add throws if the same id_f_repayment appears
                                    // twice in one file, which aborts the whole run.
                                    bulinifmt.Add(rwd["id_f_repayment"].ToString(), payId);
                                }
                                pain001.AppendLine(StringTable.StringPool.GetString(1085384));
                            }
                            // Closes the document after the last block. A pair whose blocks
                            // yielded no transfers still gets a complete header.
                            pain001.AppendLine(StringTable.StringPool.GetString(1121420));
                            pain001.AppendLine(StringTable.StringPool.GetString(1085442));
                            // Writes the file and checks it against the pain001 schema choice. A
                            // descriptor is added only when CreateXmlFile returns true, and it
                            // carries xIbanFromBban of id_f_company, converted without the
                            // check-digit test used above.
                            if (CreateXmlFile(row["id_f_company"].ToString(), fileName, pain001, bulinifmt, MercatorApi.Api.XsdEnum.pain001))
                            {
                                lst.Add(new AccountingClasses.XmlFileDescriptor(
                                    fileName, MercatorController.xFunctions.xIbanFromBban(row["id_f_company"].ToString()),
                                    AccountingClasses.XmlFileDescriptor.XmlFileFormat.XMLCT));
                            }

                        }
                    }

                }
            }

            // Reached only after the pair loop finishes. The two early returns above do not pass
            // here.
            Progress.ProgressDestroy();

            // The summary message is shown only when not in background mode. The caller still gets
            // the list either way.
            if (!prBackgroundMode)
            {
                Dialogs.Stop(MercatorApi.Api.Iif_langue(Globals.Langue, 25), this);
            }

            // Closes the form in both modes, so the list is returned after the form has closed.
            Close();

            return lst;


        }
    }
}
