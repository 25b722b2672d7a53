/*
 * Opens the intracommunity declaration window and builds the data behind its report. ShowStatic
 * works out a two-character code from either the dossier parameters or the VAT number. It reads
 * the matching eintracomm rows in states 1 to 3 and passes them to a new form. BuildReport picks a
 * SQL template by form kind and intracomm type and adapts it by text substitution. After running
 * it, the report either gets a copy of the entries table appended or receives mapped entry rows in
 * its last table.
 */
using System;
using System.Data;
using System.Windows.Forms;
using RennoRio._BaseClasses;
using MercatorApi;
using Dialogs2;

namespace RennoRio.Forms.Accounting
{
    public partial class AccoutingIntracommForm : BaseForm, IPreviousFiduString
    {
        /// <summary>
        /// With no VAT number, both the code and num_tva come from the parameter maps; otherwise
        /// the code is the VAT number's first two characters. A failed validation returns without
        /// opening anything.
        /// </summary>
        public static void ShowStatic(string num_tva, string intracommTypeLS)
        {
            if (!_Divers.ValidateHasRows())
                return;

            string validPeriodeIntracomm;
            if (string.IsNullOrEmpty(num_tva))//Si pas de num tva alors dossier
            {
                validPeriodeIntracomm = Globals.ParamsMap[StringPool.GetString(249840)];
                num_tva = Globals.ParamIdentifMap[StringPool.GetString(138563)];
            }
            else
                validPeriodeIntracomm = Api.Left(num_tva, 2);

            if (!_Divers.ValidateSelection(validPeriodeIntracomm, true))
                return;

            // The type stays _none unless the code matches one specific value; then an empty
            // intracommTypeLS defaults to L, and any other text is parsed by enum name, which
            // throws on an unknown name.
            IntracommType intracommType = IntracommType._none;
            if (validPeriodeIntracomm == StringPool.GetString(361300))
            {
                if (string.IsNullOrEmpty(intracommTypeLS))
                {
                    intracommType = IntracommType.L;
                }
                else
                    intracommType = (IntracommType)Enum.Parse(typeof(IntracommType), intracommTypeLS);
            }

            // A null code is sent as an empty Char(2) parameter; a null result opens no form.
            DataSet dt = Api.Zselect(Globals.RepDataValue, "select aetat from eintracomm where aptva=@aptva and aetat in (1,2,3) order by aptva,aetat",
                    new MercatorSqlParam("@aptva", validPeriodeIntracomm ?? string.Empty, SqlDbType.Char, 2));
            if (dt == null)
                return;

            AccoutingIntracommForm str = new AccoutingIntracommForm(dt, validPeriodeIntracomm, num_tva, intracommType);
            str.Show(Globals.ScreenWindow);
        }

        #region Création modèle Intracomm, méthodes liées

        private DataSet BuildReport()
        {
            string[] listPeriodeDateLS = GetPeriodRange();
            if (listPeriodeDateLS == null)
                return null;

            string code = null;
            if (formKind == StringPool.GetString(249857))
            {
                code = StringPool.GetString(1289457)
                    .Replace(@"'?0'", "_")
                    .Replace("##area##" + Api.Replicate("_", 5), "##area##");
            }
            else if (formKind == StringPool.GetString(361300))
            {
                code = StringPool.GetString(1291431)
                    .Replace(@"'?0'", "_")
                    .Replace("##area##" + Api.Replicate("_", 5), "##area##");

                // The simplified scheme swaps the marker comment and one fragment of the template.
                if (intracommType == IntracommType.S)//schéma simplifié
                {
                    code = code
                        .Replace(@"/* IntracommTypeCalcComplet */", @"/* IntracommTypeCalcSimplifié */")//commentaire code
                        .Replace(StringPool.GetString(1281297), StringPool.GetString(1293491));
                }
                else//schéma intégral
                {
                    // The full scheme runs the template twice, joined by a separator, with one
                    // fragment changed in the second copy.
                    code = code + StringPool.GetString(1835) + code
                        .Replace(StringPool.GetString(1293504), StringPool.GetString(140014));
                }

                // Uses the largest of the three picker values. For example, 2014, 2016 and 2013
                // give 2016, so the substitutions apply. The second substitution covers the
                // fragment the simplified branch already swapped in.
                if (Api.Max(Api.Max(annualYearPicker.Value, firstAmount.Value), periodMonthYearPicker.Value) >= 2015)
                {
                    code = code.Replace(StringPool.GetString(1281297), StringPool.GetString(1281308)); //on decale la réponse de l'année
                    code = code.Replace(StringPool.GetString(1293491), StringPool.GetString(1293513)); //on decale la réponse de l'année
                }
            }

            DataSet dt = Api.Zselect(Globals.RepDataValue, code,
                    new MercatorSqlParam("@tva", listPeriodeDateLS[0], SqlDbType.Char, 6), //cha(6)
                    new MercatorSqlParam("@des_dos", listPeriodeDateLS[1], SqlDbType.Char, 6)); //cha(6)

            if (dt != null)
            {
                Api.TrimEndDataSet(dt);
                DataTable gsCalcEdos;
                // For this form kind the report ends here. A copy of entriesTable is added, so the
                // form's own table is not placed into the report DataSet.
                if (formKind == StringPool.GetString(361300))
                {
                    if (intracommType == IntracommType.L)
                    {
                        dt.Tables[1].TableName = "LU_Q_E_Service";
                    }
                    gsCalcEdos = entriesTable.Copy();
                    gsCalcEdos.TableName = "Edos_Intracomm";
                    dt.Tables.Add(gsCalcEdos);
                    return dt;
                }

                // Entry rows qualify only with a non-empty VAT and code, an amount that is
                // non-zero once rounded to DEC_DEV_C decimals, a period, and a non-zero year. Each
                // one becomes a row in the last result table.
                string colTva = StringPool.GetString(364804);
                string colCode = StringPool.GetString(107768);
                string colAmount = StringPool.GetString(72183);
                string colPeriod = StringPool.GetString(1272837);
                string colYear = StringPool.GetString(1272848);
                string colPeriodKey = StringPool.GetString(70151);

                foreach (DataRow entryLine in entriesTable.Rows)
                {
                    if (entryLine[colTva] != DBNull.Value && !string.IsNullOrEmpty(entryLine[colTva].ToString())
                        && entryLine[colCode] != DBNull.Value && !string.IsNullOrEmpty(entryLine[colCode].ToString())
                        && entryLine[colAmount] != DBNull.Value && Math.Round(Convert.ToDouble(entryLine[colAmount]), Globals.DEC_DEV_C) != 0d
                        && entryLine[colPeriod] != DBNull.Value
                        && entryLine[colYear] != DBNull.Value && Convert.ToInt32(entryLine[colYear]) != 0)
                    {
                        DataRow cNewMappingLine = dt.Tables[dt.Tables.Count - 1].NewRow();
                        cNewMappingLine[colTva] = entryLine[colTva];
                        // The code column is copied only for this form kind.
                        if (formKind == StringPool.GetString(249857))
                        {
                            cNewMappingLine[colCode] = entryLine[colCode];
                        }
                        cNewMappingLine[colAmount] = entryLine[colAmount];
                        short ranPeriode = Convert.ToInt16(entryLine[colPeriod]);
                        // Periods 1 to 4 get a prefix followed by the number; higher periods lose
                        // 4 and are padded to two digits; the year is appended. Period 6 in 2016
                        // gives "022016".
                        cNewMappingLine[colPeriodKey] = (ranPeriode <= 4 ? StringPool.GetString(2627) + ranPeriode.ToString() : (ranPeriode - 4).ToString().PadLeft(2, '0')) + entryLine[colYear].ToString();
                        dt.Tables[dt.Tables.Count - 1].Rows.Add(cNewMappingLine);
                    }
                }
            }
            return dt;
        }
        #endregion

        /// <summary>
        /// The action button is enabled only while the detail tab is selected.
        /// </summary>
        private void UpdateButtonState(object sender, EventArgs e)
        {
            actionButton.Enabled = mainTabs.SelectedTab == detailTab;
        }

        /// <summary>
        /// Releases the designer components container before the base form disposes.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
