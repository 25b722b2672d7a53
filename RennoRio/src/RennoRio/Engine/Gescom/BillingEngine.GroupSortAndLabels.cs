/*
 * Merges the order lines in LIGNES into one row per key, prints item labels from those lines,
 * sorts the lines, and exposes read-only accessors over the engine's state. The public Group(),
 * RunItemLabels and Sort share one guard: WorkingData must contain both the "L"+typeVa table and
 * "LIGNES", and isClosed must be false; otherwise lastError is set and false is returned.
 * Group(string[]) gathers merged rows in a schema clone of LIGNES, rebuilds LIGNES from it, then
 * refreshes totals through UpdateAmounts or BillingForm.CommitEdits. RunItemLabels asks for a
 * label layout through the AskLabel dialog, builds a label script from the lines, lets the
 * customizer rewrite it, and hands it to ReportingTools.RunLabel.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using RennoRio;
using RennoRio.Forms.Billing;
using RennoRio.Interfaces;

namespace RennoRio.Engine.Gescom
{
    public partial class BillingEngine: IEngineGescom,RennoRio.Interfaces.IEngine, IDisposable, MercatorController.IBillingEngine
    {
        /// <summary>
        /// Parameterless entry point: clears the error state, applies the shared guard, then groups
        /// on the default key columns only.
        /// </summary>
        public bool Group()
        {
            lastError = null;
            hasError = false;
            if (WorkingData == null || !WorkingData.Tables.Contains("L" + typeVa.ToString()) || !WorkingData.Tables.Contains("LIGNES"))
            {
                lastError = "Data source failure";
                return false;
            }
            if (isClosed)
            {
                lastError = "Previous error prevent calculation";;
                return false;
            }
            else return Group(null);
        }

        /// <summary>
        /// Runs no guard of its own, so callers must check the data source first. Rows that match
        /// on every key column are collapsed into one, with quantity and amounts summed.
        /// </summary>
        public bool Group(string[] col_filtre_sup)
        {
            int NDecQu = RennoRio.Globals.N_DEC_Q;

            // Clone copies only the schema, so dt starts empty and collects the merged rows. The
            // per-line helper columns are removed from it before any row is added.
            System.Data.DataTable dt = LIGNES.Clone();
            //Suppression de NumLigne
            if (dt.Columns.Contains("NumLigne"))
            {
                dt.Columns.Remove("NumLigne");
            }
            //Suppression de _DateMED
            if (dt.Columns.Contains("_DateMED"))
            {
                dt.Columns.Remove("_DateMED");
            }
            if (dt.Columns.Contains("_PrixArrondi"))
            {
                dt.Columns.Remove("_PrixArrondi");
            }
            if (dt.Columns.Contains("_PrixPUNetGlo"))
            {
                dt.Columns.Remove("_PrixPUNetGlo");
            }
            if (dt.Columns.Contains("~MEMO"))
            {
                dt.Columns.Remove("~MEMO");
            }
            if (dt.Columns.Contains("_Tmp"))
            {
                dt.Columns.Remove("_Tmp");
            }
            // Maps each key column to whether it is numeric. Numeric keys are written unquoted in
            // the filter and the others are quoted. A name in col_filtre_sup that is already a key
            // makes Dictionary.Add throw ArgumentException.
            Dictionary<string, bool> col_filtre = new Dictionary<string, bool>();
            col_filtre.Add("AAAAA", false);
            if (LIGNES.Columns.Contains("RefTypeLig")) col_filtre.Add("RefTypeLig", false);
            if (LIGNES.Columns.Contains("Ligne")) col_filtre.Add("Ligne", false);
            if (LIGNES.Columns.Contains("Uid")) col_filtre.Add("Uid", false);
            if (LIGNES.Columns.Contains("CompUid")) col_filtre.Add("CompUid", false);
            col_filtre.Add("RefOrigDocUid", false);
            // QteFact is a numeric key, so lines with different invoiced quantities never merge.
            col_filtre.Add("QteFact", true);
            col_filtre.Add("~OK", false);

            if (col_filtre_sup != null && col_filtre_sup.Length > 0)
            {
                foreach (string col in col_filtre_sup)
                {
                    if (MercatorApi.Api.TypeIsNumeric(LIGNES.Columns[col].DataType)) col_filtre.Add(col, true);
                    else col_filtre.Add(col, false);
                }
            }

            // Built once as a composite-format template and filled per row by String.Format. With
            // keys AAAAA and QteFact the template is "[AAAAA] = '{0}' AND [QteFact] = {1}". Both
            // loops enumerate the same unchanged dictionary, so the placeholder indices line up
            // with the data slots.
            StringBuilder sel_where = new StringBuilder();

            int i = 0;
            foreach (KeyValuePair<string, bool> item in col_filtre)
            {
                if (sel_where.Length > 0) sel_where.Append(" AND ");
                if (item.Value) sel_where.Append("[" + item.Key + "] = {" + i + "}");
                else sel_where.Append("[" + item.Key + "] = '{" + i + "}'");

                i++;
            }
            foreach (DataRow dr in LIGNES.Rows)
            {
                // Rows with an empty AAAAA are never copied into dt, so they are gone once LIGNES
                // is rebuilt.
                if (dr["AAAAA"].ToString() == string.Empty) continue;
                bool ok=System.Convert.ToBoolean(dr["~OK"]);

                //initialisation du tableau de données de correspondance des colonnes filtre
                object[] data;
                // A row flagged ~OK needs one extra slot for its Status value. That value is
                // written after the loop, at index col_filtre.Count.
                if (ok) { data = new object[col_filtre.Count + 1]; }
                else { data = new object[col_filtre.Count]; }
               
                i = 0;
                foreach (KeyValuePair<string, bool> item in col_filtre)
                {
                    if (item.Value) data[i] = dr[item.Key];
                    else data[i] = MercatorApi.Api.UnquoteSql(dr[item.Key].ToString());
                    i++;
                }
                string sel_where_ext;
                if (ok) 
                {
                    // Status becomes an extra key, so an ~OK row merges only with a row of the
                    // same Status.
                    data[i] = MercatorApi.Api.UnquoteSql(dr["Status"].ToString());
                    sel_where_ext = " AND [Status] = '{" + i + "}'";
                }
                else
                {
                    // When _DenyGrp is set, the filter also requires equal ~MEMO text, so the row
                    // merges only with a row carrying the same memo.
                    if (System.Convert.ToBoolean(dr["_DenyGrp"]))
                    {
                        sel_where_ext = " AND [~MEMO] = '" + MercatorApi.Api.UnquoteSql(dr["~MEMO"].ToString()) + "'";
                    }
                    else
                        sel_where_ext = "";
                }
                // The first matching row absorbs the current one; otherwise a fresh row copies it.
                // Example: two rows for item "X" with quantity 2 and 3 and MontantHT 20 and 30 end
                // up as one row with quantity 5 and MontantHT 50.
                DataRow[] drs = dt.Select(String.Format(sel_where.ToString() + sel_where_ext, data));
                if (drs.Length == 0)
                {
                    DataRow dr2 = dt.NewRow();
                    MercatorApi.Api.DataRowResetContent(dr2);
                    MercatorApi.Api.DataRowMerge(dr2, dr);
                    dt.Rows.Add(dr2);
                }
                else
                {
                    // PrixHT is summed here too, but it is recomputed from MontantHTFVL when
                    // LIGNES is rebuilt.
                    drs[0][quantityColumn] = (System.Convert.ToDouble(drs[0][quantityColumn]) + System.Convert.ToDouble(dr[quantityColumn]));
                    drs[0]["PrixHT"] = (System.Convert.ToDouble(drs[0]["PrixHT"]) + System.Convert.ToDouble(dr["PrixHT"]));
                    drs[0]["MontantHT"] = (System.Convert.ToDouble(drs[0]["MontantHT"]) + System.Convert.ToDouble(dr["MontantHT"]));
                    drs[0]["MontantHTFVL"] = (System.Convert.ToDouble(drs[0]["MontantHTFVL"]) + System.Convert.ToDouble(dr["MontantHTFVL"]));
                }
            }

            // LIGNES is emptied and refilled from the merged rows. SpCode and the line, package
            // and parent identifiers are reset to 0, because a merged row no longer matches a
            // single source line.
            LIGNES.Clear();
            foreach (DataRow dr in dt.Rows)
            {
                DataRow dr2 = LIGNES.NewRow();
                MercatorApi.Api.DataRowResetContent(dr2);
                MercatorApi.Api.DataRowMerge(dr2, dr);
                dr2["SpCode"] = 0;
                if (LIGNES.Columns.Contains("LgUid")) dr2["LgUid"] = 0;
                if (LIGNES.Columns.Contains("PackageUid")) dr2["PackageUid"] = 0;
                if (LIGNES.Columns.Contains("ParentLgUid")) dr2["ParentLgUid"] = 0;
                // Unit price is set to MontantHTFVL divided by quantity, rounded to NDecPu places.
                // The division is skipped when the quantity rounds to zero at NDecQu places, and
                // the summed PrixHT is kept. Example: MontantHTFVL 50 and quantity 4 give 12.5.
                if (System.Math.Round(System.Convert.ToDouble(dr2[quantityColumn]), NDecQu) != 0)
                dr2["PrixHT"] = System.Math.Round((System.Convert.ToDouble(dr2["MontantHTFVL"])/System.Convert.ToDouble(dr2[quantityColumn])), NDecPu);

                LIGNES.Rows.Add(dr2);
            }

            // Totals are refreshed directly when no billing form is attached; otherwise the form
            // commits its pending edits.
            if (BillingForm == null)
            {
                this.UpdateAmounts();
            }
            else
            {
                BillingForm.CommitEdits();
            }
            return true;
        }

        /// <summary>
        /// Prints labels for all lines, not in stock-preparation mode.
        /// </summary>
        public bool ItemsLabels()
        {
            return RunItemLabels(false);
        }

        /// <summary>
        /// Returns false on a guard failure, when there is no label report, or when no layout is
        /// selected. Returns true even when the dialog is cancelled.
        /// </summary>
        internal bool RunItemLabels(bool StocksModePreparation)
        {
            lastError = null;
            hasError = false;
            if (WorkingData == null || !WorkingData.Tables.Contains("L" + typeVa.ToString()) || !WorkingData.Tables.Contains("LIGNES"))
            {
                lastError = "Data source failure";
                return false;
            }
            if (isClosed)
            {
                lastError = "Previous error prevent calculation";
                return false;
            }

            int NDecQu = RennoRio.Globals.N_DEC_Q;

            RennoRio.Sig.SigBase st = RennoRio.Sig._SigsStatic.SigByModule(RennoRio.Sig._SigEnum.STOCK);
            // A numeric ~SHARPLABELS field in the stock signature switches the script to per-item
            // "STOCK:" blocks under PCHARSET 3.
            bool CanDefinedNbLabelByItem = st.FieldList.ContainsKey("~SHARPLABELS") && st.FieldList["~SHARPLABELS"].IsNumeric;

            using (RennoRio.Forms.Reporting.ReportingDialogs.AskLabel f = new RennoRio.Forms.Reporting.ReportingDialogs.AskLabel(st, StocksModePreparation,true,true))
            {

                // Returns before the dialog is shown when AskLabel offers no report rows.
                if (f.ReportTable == null || f.ReportTable.Rows.Count == 0) return false;
                System.Windows.Forms.DialogResult dr = f.ShowDialog(RennoRio.Globals.ScreenWindow);
                // OK and Yes both print; Yes means one quantity from QuantityInput is used for
                // every line. Any other result skips printing, and the method still returns true.
                if (f.DialogResult == System.Windows.Forms.DialogResult.OK || f.DialogResult == System.Windows.Forms.DialogResult.Yes)
                {
                    DataRow ppl = f.GetSelectedRow();
                    if (ppl == null) return false;
                    DataRow[] drs;
                    if (StocksModePreparation == false)
                    {
                        // Lines are taken in NumLigne order so that labels follow the document
                        // order. In preparation mode, lines with _DenyPrp set are left out unless
                        // that would leave none, in which case all lines are used.
                        drs = LIGNES.Select("", "NumLigne");
                    }
                    else if ((drs = LIGNES.Select("(_DenyPrp=False Or _DenyPrp Is Null)", "NumLigne")).Length == 0)
                    {
                        drs = LIGNES.Select("", "NumLigne");
                    }
                    StringBuilder script = new StringBuilder();
                    // The script header is written once, before any line block.
                    script.AppendFormat("PUPDATE {0} SHARP{0}", MercatorApi.Api.ZCollation("PRINT_REFS", "ROUGE"));
                    script.AppendLine("PDATA ACTIVE;");
                    if (CanDefinedNbLabelByItem) script.AppendLine("PCHARSET 3;");
                    int n = 0;
                    foreach (DataRow item in drs)
                    {
                        if (item["AAAAA"].ToString() == string.Empty) continue;
                        else
                        {
                            // Lines whose Qte1Art rounds to zero or less at NDecQu places are
                            // skipped and not counted in n.
                            if (System.Math.Round(System.Convert.ToDouble(item["Qte1Art"]), NDecQu) <= 0) continue;
                            // n is incremented here and again after PCOPY, so the numbers passed
                            // to PCOPY run 1, 3, 5 for the first three printed lines.
                            n++;
                            // Yes with ~SHARPLABELS: each item gets its own STOCK block carrying
                            // the single quantity from the dialog.
                            if (f.DialogResult == System.Windows.Forms.DialogResult.Yes && CanDefinedNbLabelByItem)
                            {
                                script.AppendFormat("STOCK:{0} ", MercatorApi.Api.UnquoteSql(item["AAAAA"].ToString()));
                                script.AppendFormat(" {0:d}", f.QuantityInput.Value);
                                script.AppendLine();
                                script.AppendLine();
                            }
                            else if (f.DialogResult == System.Windows.Forms.DialogResult.Yes && !CanDefinedNbLabelByItem)
                            {
                                script.AppendFormat("{0:d}", f.QuantityInput.Value);
                            }
                            else if (LIGNES.Columns.Contains("QteToLabel"))
                            {
                                script.AppendFormat("{0:d}",item["QteToLabel"]);
                            }
                            else if (!CanDefinedNbLabelByItem)
                            {
                                script.AppendFormat("{0:d}", item["Qte1Art"]);
                            }
                            else
                            {
                                script.AppendLine();
                                script.AppendFormat("STOCK:{0} ", MercatorApi.Api.UnquoteSql(item["AAAAA"].ToString()));
                                script.AppendLine();
                                script.AppendLine();
                                script.AppendLine("PCHARSET 3;");
                                script.AppendLine();
                                script.AppendLine("PDATA ACTIVE;");
                                script.AppendLine();
                                script.AppendFormat(" {0:d}", item["Qte1Art"]);
                            }
                            script.AppendLine();
                            // Every counted line ends with a PCOPY command carrying its AAAAA code
                            // and its running number n.
                            script.AppendFormat("PCOPY,1,{0},\"{1}\",d0;", MercatorApi.Api.UnquoteSql(item["AAAAA"].ToString()), n, MercatorApi.Api.UnquoteSql(item["~MEMO"].ToString()));
                            n++;
                        }
                    }
                    script.Append("PRINT");

                    string script_report2;
                    // A customizer implementing IStringUpdater can rewrite the whole script before
                    // it is printed; otherwise the script is used as built.
                    if (customizer != null && customizer is RennoRio.ICustomizers.IStringUpdater)
                    {
                        script_report2 = ((RennoRio.ICustomizers.IStringUpdater)customizer).StringUpdate(script.ToString());
                    }
                    else 
                        script_report2 = script.ToString(); ;


                    // The last argument is true only when Yes was chosen with a quantity of
                    // exactly 1.
                    RennoRio.Forms.Reporting.ReportingClasses.ReportingTools.RunLabel(ppl, script_report2, (f.DialogResult == System.Windows.Forms.DialogResult.Yes && f.QuantityInput.Value == 1));
                }
            }
            return true;
        }

        /// <summary>
        /// Reorders LIGNES with DataTableSort after the shared guard. On failure the exception
        /// message, plus any inner message, is shown in French or English according to
        /// Globals.Langue, and false is returned without setting lastError.
        /// </summary>
        public bool Sort(string criteria)
        {
            lastError = null;
            hasError = false;
            if (WorkingData == null || !WorkingData.Tables.Contains("L" + typeVa.ToString()) || !WorkingData.Tables.Contains("LIGNES"))
            {
                lastError = "Data source failure";
                return false;
            }
            if (isClosed)
            {
                lastError = "Previous error prevent calculation";
                return false;
            }

            try { 
                MercatorApi.Api.DataTableSort(LIGNES, criteria); 
            }
            catch(System.Exception ex)
            {
                Dialogs.Stop(
                    _Divers.Iif_langue
                    (RennoRio.Globals.Langue,
                    "Le processus de classement a rencontré une erreur",
                    "Sorting process has encountered an error",
                    "")
                    +"\n"
                    + ex.Message + ((ex.InnerException != null) ? "\n"
                    + ex.InnerException.Message : ""));
                return false;
            }
            return true;
        }

        public string LastError
        {
            get { return lastError; }
        }

        public bool Bouclage
        {
            get { return bouclage; }
        }

        public string JournalForBouclage
        {
            get { return journalForBouclage; }
        }

        public int TypeForBouclage
        {
            get { return typeForBouclage; }
        }

        public object Customizer
        {
            get { return customizer; }
        }

        public RennoRio.Forms.Billing.BillingForm BillingForm
        {
            get { return billingForm; }
        }

        public LotSubEngine LotSubEngine
        {
            get { return lotEngine; }
        }

        public SerialSubEngine SerialSubEngine
        {
            get { return SerialEngine; }
        }

        public GammesSubEngine GammesSubEngine
        {
            get { return GammesEngine; }
        }

        public BillingEngine BillingEngineAskingAdvance
        {
            get { return ParentEngine; }
        }

        public BillingEngine BillingEngineAutoInstallment
        {
            get { return SavedInstallment; }
        }

        /// <summary>
        /// Returns the value of the Discount field.
        /// </summary>
        public double VatMossRate
        {
            get { return Discount; }
        }

        public bool IsOriginal
        {
            get { return isOriginal; }
        }

        /// <summary>
        /// Sale documents carry value-type lines; every other document type carries amount-type
        /// lines.
        /// </summary>
        public EngineLignesEnum LignesType 
        {
            get
            {
                if (TypeVA == Gescom.Billing.TypeVAEnum.Sale) return EngineLignesEnum.Value;
                else return EngineLignesEnum.Amount;
            }
        }

        /// <summary>
        /// Tag, TagString and TagDateTime are plain storage slots for callers; nothing in this
        /// class reads them.
        /// </summary>
        public object Tag
        {
            get
            {
                return tagValue;
            }
            set
            {
                tagValue = value;
            }
        }
        public string TagString
        {
            get
            {
                return tagText;
            }
            set
            {
                tagText = value;
            }
        }
        public DateTime TagDateTime
        {
            get
            {
                return tagDateTime;
            }
            set
            {
                tagDateTime = value;
            }
        }
    }

}
