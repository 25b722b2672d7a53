/*
 * Saves a tva declaration to disk. The email box is checked first and output folders are made sure
 * of, then both file paths are built from the period inputs. The declaration text is built from
 * the rows of dataSet.Tables[0] and written out, and when mossEnabled is set a second per-country
 * file is written from BuildEntriesByCountry. A temporary copy of the declaration is then zipped
 * beside it and the result is reported. The path-building order matters: intraEecContent must
 * embed the short period name before newFile is overwritten with its full path.
 */
using System;
using System.Data;
using MercatorController;
using System.IO;
using MercatorApi;
using MercatorZipper;
using MercatorTunnel;
using System.Text;
using Dialogs2;

namespace RennoRio.Forms.Accounting
{
    public partial class AccoutingTvaDeclForm
    {
        private void SaveTvaDeclaration()
        {
            #region Définition du fichier
            // Trim makes a box holding only spaces count as empty. The save stops before anything
            // is written, and the main tab is brought forward with focus on the box so the user
            // can fill it in.
            if (emailTextBox.Text.Trim() == "")
            {
                tabControl.SelectedTab = tabPageMain;
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1267171)
                  , StringPool.GetString(1283275)
                  , StringPool.GetString(1267261)
                  ) + StringPool.GetString(268));
                emailTextBox.Focus();
                return;
            }

            // This parameter test recurs throughout. When it holds, the paths built below do not
            // start from Globals.RepDataValue, so no folder is ensured here. A false return from
            // EnsureDirectory ends the save without a further message from this method.
            if (!(Globals.ParamsMap.ContainsKey(StringPool.GetString(1192595)) && Globals.Params[StringPool.GetString(1192595)] == StringPool.GetString(139437)))
            {
                if (!_Divers.EnsureDirectory(Globals.RepDataValue + StringPool.GetString(1294759)))
                {
                    return;
                }
            }

            // The second folder is only needed for the per-country file, which is written only
            // when mossEnabled is set.
            if (mossEnabled)
            {
                if (!(Globals.ParamsMap.ContainsKey(StringPool.GetString(1192595)) && Globals.Params[StringPool.GetString(1192595)] == StringPool.GetString(139437)))
                {
                    if (!_Divers.EnsureDirectory(Globals.RepDataValue + StringPool.GetString(1321566)))
                    {
                        return;
                    }
                }
            }

            // Base name from the period. If creditInputA is above 0, it is creditInputB, a
            // separator, then creditInputA padded to two digits, so B=7 and A=3 give "7",
            // separator, "03". Otherwise it is deductibleInputA then deductibleInputB, unpadded
            // and in the opposite order.
            var newFile = creditInputA.Value > 0
                        ? creditInputB.Value + StringPool.GetString(115331) + creditInputA.Value.ToString().PadLeft(2, '0')
                        : deductibleInputA.Value + StringPool.GetString(115331) + deductibleInputB.Value;

            // Null means no per-country file. The checks before its write and in the final message
            // rely on this.
            string intraEecContent = null;
            if (mossEnabled)
            {
                if (Globals.ParamsMap.ContainsKey(StringPool.GetString(1192595)) && Globals.Params[StringPool.GetString(1192595)] == StringPool.GetString(139437))
                {
                    // Built here because it embeds the short period name that newFile still holds
                    // until it is reassigned below.
                    intraEecContent = StringPool.GetString(1321581)
                                    + _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1269131), StringPool.GetString(1269146), StringPool.GetString(1269157))
                                    + newFile
                                    + StringPool.GetString(115331)
                                    + DateTime.Now.ToString(StringPool.GetString(139523), System.Globalization.DateTimeFormatInfo.InvariantInfo)
                                    + StringPool.GetString(361271);
                }
                else
                {
                    intraEecContent = Globals.RepDataValue
                                    + StringPool.GetString(1321616)
                                    + _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1269131), StringPool.GetString(1269146), StringPool.GetString(1269157))
                                    + newFile
                                    + StringPool.GetString(115331)
                                    + DateTime.Now.ToString(StringPool.GetString(139523), System.Globalization.DateTimeFormatInfo.InvariantInfo)
                                    + StringPool.GetString(361271);
                }
            }

            // newFile becomes a full path: a parameter-dependent prefix, a language-dependent part
            // chosen by Iif_langue from Globals.Langue, the period name, a separator, the current
            // time in invariant format, then a suffix.
            if (Globals.ParamsMap.ContainsKey(StringPool.GetString(1192595)) && Globals.Params[StringPool.GetString(1192595)] == StringPool.GetString(139437))
            {
                newFile = StringPool.GetString(1323551)
                        + _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1269131), StringPool.GetString(1269146), StringPool.GetString(1269157))
                        + newFile
                        + StringPool.GetString(115331)
                        + DateTime.Now.ToString(StringPool.GetString(139523), System.Globalization.DateTimeFormatInfo.InvariantInfo)
                        + StringPool.GetString(361271);
            }
            else
            {
                newFile = Globals.RepDataValue
                        + StringPool.GetString(1323588)
                        + _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1269131), StringPool.GetString(1269146), StringPool.GetString(1269157))
                        + newFile
                        + StringPool.GetString(115331)
                        + DateTime.Now.ToString(StringPool.GetString(139523), System.Globalization.DateTimeFormatInfo.InvariantInfo)
                        + StringPool.GetString(361271);
            }
            #endregion
            #region Fabrication du fichier de déclaration TVA
            // Lines land in the file in exactly the order of these AppendLine calls.
            StringBuilder e = new StringBuilder();
            e.AppendLine(StringPool.GetString(1269168));
            e.AppendLine(StringPool.GetString(1323607));
            e.AppendLine(StringPool.GetString(1323893));
            e.AppendLine(StringPool.GetString(1283869));
            // NumOnly reduces tvaNumber to its digits. The identity values below are uppercased
            // before passing through TransfXml.
            e.AppendLine(StringPool.GetString(1283904) + MercatorApi.Api.NumOnly(tvaNumber) + StringPool.GetString(1283933));
            e.AppendLine(StringPool.GetString(1283958) + MercatorApi.Api.TransfXml(Globals.ParamsMap[StringPool.GetString(741130)].ToUpper()) + StringPool.GetString(1269771));
            e.AppendLine(StringPool.GetString(1283977) + MercatorApi.Api.TransfXml(Globals.ParamIdentifMap[StringPool.GetString(361385)].ToUpper()) + StringPool.GetString(1269807));
            e.AppendLine(StringPool.GetString(1284000) + MercatorApi.Api.TransfXml(Globals.ParamIdentifMap[StringPool.GetString(361400)].ToUpper()) + StringPool.GetString(1269851));
            e.AppendLine(StringPool.GetString(1284027) + MercatorApi.Api.TransfXml(Globals.ParamIdentifMap[StringPool.GetString(361413)].ToUpper()) + StringPool.GetString(1269891));
            e.AppendLine(StringPool.GetString(1284046) + currentAction + StringPool.GetString(1269937));
            e.AppendLine(StringPool.GetString(1284079) + emailTextBox.Text.Trim() + StringPool.GetString(1269999));
            e.AppendLine(StringPool.GetString(1284114));
            e.AppendLine(StringPool.GetString(1284151));
            // This branch matches the choice made for the file name. The credit branch writes A
            // then B; the deductible branch writes B then A behind a different first prefix.
            if (creditInputA.Value > 0)
            {
                e.AppendLine(StringPool.GetString(1284180) + creditInputA.Value + StringPool.GetString(1265730));
                e.AppendLine(StringPool.GetString(1284209) + creditInputB.Value + StringPool.GetString(1265684));
            }
            else
            {
                e.AppendLine(StringPool.GetString(1284236) + deductibleInputB.Value + StringPool.GetString(1265634));
                e.AppendLine(StringPool.GetString(1284209) + deductibleInputA.Value + StringPool.GetString(1265684));
            }

            e.AppendLine(StringPool.GetString(1284269));
            e.AppendLine(StringPool.GetString(1323974));

            // Becomes true as soon as any row passes the zero-balance filter, including rows later
            // skipped by the adjustment checks.
            bool nohome = false;
            // Rows come from a copy of the table, filtered by a pooled expression and sorted by
            // the account column.
            DataTable tmpDataTable = dataSet.Tables[0].Copy();
            double salesAmount     = 0;
            double purchasesAmount = 0;
            foreach (DataRow r in tmpDataTable.Select(StringPool.GetString(1312346), StringPool.GetString(74378)))
            {
                string accNumber     = r[StringPool.GetString(74378)].ToString();
                // Balance comes from the first amount column, or from the second when the first is
                // DBNull.
                double balance       = Convert.ToDouble(r[StringPool.GetString(1301905)] != DBNull.Value ? r[StringPool.GetString(1301905)] : r[StringPool.GetString(60299)]);

                // Sales and purchases balances are captured before the zero filter, so they are
                // known even for rows that are not written.
                if (accNumber == StringPool.GetString(1127527)) { salesAmount = balance; } else if (accNumber == StringPool.GetString(1301888)) { purchasesAmount = balance; }

                // A rounded zero balance is skipped, so 0.004 rounds to 0 and is dropped. The one
                // exception is when creditInputA is 12 and the account is the one specific pooled
                // account.
                if (Math.Round(balance, 2) == 0) { if (creditInputA.Value != 12) { continue; } else if (!(accNumber == StringPool.GetString(1309751))) { continue; } }
                nohome = true;
                // A positive rounded adjustmentAmount drops the purchases row and a negative one
                // drops the sales row. At zero, both rows are written.
                if (accNumber == StringPool.GetString(1301888) && Math.Round(adjustmentAmount, 2) > 0) { continue; }
                if (accNumber == StringPool.GetString(1127527) && Math.Round(adjustmentAmount, 2) < 0) { continue; }
                // A leading pooled prefix is cut from the account number. The balance is formatted
                // with amountFormat and then has two pooled replacements applied.
                e.AppendFormat(StringPool.GetString(1323999)
                    , accNumber.StartsWith(StringPool.GetString(4747)) ? accNumber.Substring(1) : accNumber
                    , MercatorApi.Api.Transform(balance, amountFormat).Replace(StringPool.GetString(1283), StringPool.GetString(4744)).Replace(StringPool.GetString(5243), "")); }
            // && binds tighter than ||, so the extra line is added when no row passed the filter,
            // or when sales and purchases both round to zero.
            if (!nohome || Math.Round(salesAmount, 2) == 0 && Math.Round(purchasesAmount, 2) == 0) {
                e.AppendLine(StringPool.GetString(1324102)); }

            e.AppendLine(StringPool.GetString(1324199));
            // Each checkbox maps to one of two pooled values.
            e.AppendLine(StringPool.GetString(1324226) + (checkBoxMoss.Checked ? StringPool.GetString(1324279) : StringPool.GetString(986047)) + StringPool.GetString(1324286));
            e.AppendLine(StringPool.GetString(1324337) + (checkBoxDraft.Checked ? StringPool.GetString(1324279) : StringPool.GetString(986047))
                       + StringPool.GetString(1324378) + (checkBoxSigned.Checked ? StringPool.GetString(1324279) : StringPool.GetString(986047))
                       + StringPool.GetString(1324409));
            e.AppendLine(StringPool.GetString(1324416));
            e.AppendLine(StringPool.GetString(1270316));
            // The write is verified with FileExists. On failure the path is shown, and neither the
            // per-country file nor the zip is produced.
            Api.StrToFile(e.ToString(), newFile);

            if (!Api.FileExists(newFile))
            {
                Dialogs.Stop(string.Format(StringPool.GetString(762085), newFile));
                return;
            }
            #endregion
            #region Fabrication du fichier par pays
            if (intraEecContent != null)
            {
                e = new StringBuilder();
                e.AppendLine(StringPool.GetString(1269168));
                e.AppendLine(StringPool.GetString(1324461));
                e.AppendLine(StringPool.GetString(1324875));
                e.AppendLine(StringPool.GetString(1324958));
                e.AppendLine(StringPool.GetString(1324993) + MercatorApi.Api.NumOnly(tvaNumber) + StringPool.GetString(1325058));
                e.AppendLine(StringPool.GetString(1325091));
                e.AppendLine(StringPool.GetString(1284151));
                if (creditInputA.Value > 0)
                {
                    e.AppendLine(StringPool.GetString(1325128) + creditInputB.Value + StringPool.GetString(1325155));
                    // (creditInputA.Value - 1) / 3 + 1 groups values in threes. With integer
                    // values, 1–3 give 1, 4–6 give 2 and 12 gives 4. The deductible branch writes
                    // its inputs as they are.
                    e.AppendLine(StringPool.GetString(1325178) + Convert.ToString((creditInputA.Value - 1) / 3 + 1) + StringPool.GetString(1325211));
                }
                else
                {
                    e.AppendLine(StringPool.GetString(1325128) + deductibleInputA.Value + StringPool.GetString(1325155));
                    e.AppendLine(StringPool.GetString(1325178) + deductibleInputB.Value + StringPool.GetString(1325211));
                }
                e.AppendLine(StringPool.GetString(1284269));

                // Each country group opens a section keyed by pair.Key. Operation numbering and
                // both totals restart at 1 and 0 for every country.
                foreach (var pair in BuildEntriesByCountry())
                {
                    e.AppendFormat(StringPool.GetString(1325240), 1);
                    e.AppendFormat(StringPool.GetString(1325343), pair.Key);
                    int count = 1;
                    double totTva = 0;
                    double totTotal = 0;
                    foreach (var op in pair.Value)
                    {
                        e.AppendFormat(StringPool.GetString(1325485), count);
                        // The rate label depends on xVatRateIsStandard for the country, the
                        // operation base and declarationDate. The base uses its own pooled format,
                        // separate from the amount format.
                        e.AppendFormat(StringPool.GetString(1325590)
                            , MercatorController.xFunctions.xVatRateIsStandard(pair.Key, op.Base, declarationDate) ? StringPool.GetString(1322813) : StringPool.GetString(1322798)
                            , Api.Transform(op.Base, StringPool.GetString(1322710)));
                        e.AppendFormat(StringPool.GetString(1325703), Api.Transform(op.Total, StringPool.GetString(1083101)));
                        e.AppendFormat(StringPool.GetString(1325816), Api.Transform(op.Tva, StringPool.GetString(1083101)));
                        // Each operation line shows Tva plus Total. The section totals accumulate
                        // Tva and Total separately and add them only in the last figure.
                        e.AppendFormat(StringPool.GetString(1325946), Api.Transform(op.Tva + op.Total, StringPool.GetString(1083101)));
                        e.AppendLine(StringPool.GetString(1326067));
                        count++;
                        totTva += op.Tva;
                        totTotal += op.Total;
                    }
                    e.AppendFormat(StringPool.GetString(1326126), Api.Transform(totTva, StringPool.GetString(1083101)));
                    e.AppendFormat(StringPool.GetString(1326278), Api.Transform(totTotal, StringPool.GetString(1083101)));
                    e.AppendFormat(StringPool.GetString(1326414), Api.Transform(totTva + totTotal, StringPool.GetString(1083101)));
                    e.AppendLine(StringPool.GetString(1326558));
                }
                e.AppendLine(StringPool.GetString(1326615));
                e.AppendLine(StringPool.GetString(1326662));
                // Same write-then-verify step as the main file. A failure here also stops before
                // zipping.
                Api.StrToFile(e.ToString(), intraEecContent);

                if (!Api.FileExists(intraEecContent))
                {
                    Dialogs.Stop(string.Format(StringPool.GetString(762085), intraEecContent));
                    return;
                }
            }
            #endregion

            // Any leftover copy under the fixed temp name is deleted first so the copy starts
            // clean. A false return or an exception ends the save before zipping, and only the
            // exception path shows a message.
            bool failed = false;
            try
            {
                if (File.Exists(Api.TmpDirectory() + StringPool.GetString(1326709))) { File.Delete(Api.TmpDirectory() + StringPool.GetString(1326709)); }
                failed = !Api.FileCopy(newFile, Api.TmpDirectory() + StringPool.GetString(1326709));
            }
            catch (Exception x) { failed = true; Dialogs.Stop(Api.TmpDirectory() + StringPool.GetString(1326732) + x.Message); }
            if (failed)
            {
                return;
            }
            // The zip is placed in newFile's folder. Its success only changes the wording of the
            // final message.
            bool zipped = Zipper.ZipFile(Api.TmpDirectory() + StringPool.GetString(1326709), Api.AddBS(Api.JustPath(newFile)) + StringPool.GetString(1326761), true);

            // The temporary copy is removed whether or not zipping worked, and errors from the
            // delete are ignored.
            try { File.Delete(Api.TmpDirectory() + StringPool.GetString(1326709)); } catch { }
            // The message holds language-specific text and the declaration path, plus a zip note
            // when zipped and the per-country path when that file exists.
            string aff = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1270359),
                StringPool.GetString(1270432),
                StringPool.GetString(1270503)) + StringPool.GetString(5503) + newFile + (zipped ? StringPool.GetString(1326784) : "")
                             + (intraEecContent != null ? StringPool.GetString(1323302) + intraEecContent : "");
            Dialogs.Stop(aff);
            _Divers.OpenWebPageOnce(false);
            #region Open form 'declarations de TVA'
            // Runs only after the user has dismissed the message and the web page step has
            // finished.
            MultiStatic.ProcessFiduAction(this, FiduActionTypes.DECLAR_TVA);
            #endregion
        }
    }
}
