/*
 * Computes the VAT total to declare from the rows of the first table in dataSet, sums row amounts
 * by filter, loads detail entries into the declaration tree when a node expands, and flattens that
 * tree into a DataTable for the clipboard or a file. Wherever a row amount is read, VALTVA is used
 * and ORI_VALTVA is the fallback when VALTVA is DBNull. RecalculateBalance sets the shared
 * adjustmentAmount field and updates the TVA row and its tree cell. LoadChildNodes is both an
 * expand handler and a helper that BuildExportTable2 calls with a null sender, and the handlers at
 * the end feed BuildExportTable2 into the export helpers.
 */
#region Using Directives

using Dialogs2;

using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using DevComponents.AdvTree;
using DevComponents.DotNetBar;

using MercatorApi;


using RennoRio;
using RennoRio._BaseClasses;
using RennoRio.Wait;

#endregion

namespace RennoRio.Forms.Accounting
{
    public partial class AccoutingTvaDeclForm : BaseForm, IPreviousFiduString
    {
        #region RecalculateBalance

        /// <summary>
        /// Adds the listed tax-type rows (X is subtracted) and separately adds the listed
        /// credit-type rows, then stores the difference. Example: G1 = 100, X = 20 and VT = 30 give
        /// tvaCompute 80, credit 30 and adjustmentAmount 50.
        /// </summary>
        private void RecalculateBalance()
        {
            double tvaCompute = 0;
            double credit = 0;
            foreach (DataRow drLine in dataSet.Tables[0].Rows) {
                switch (drLine["TYP"].ToString()) {
                    case "G1":
                    case "G2":
                    case "G3":
                    case "G4":
                    case "G5":
                    case "G6":
                    case "G7":
                    case "R2":
                    case "R4":
                    case "8N":
                    case "R6":
                    case "R7":
                    case "X":
                    case "R8":
                        tvaCompute += Convert.ToDouble((drLine["VALTVA"] == DBNull.Value ? drLine["ORI_VALTVA"] : drLine["VALTVA"])) * (drLine["TYP"].ToString() == "X" ? -1 : 1);
                        break;
                }

                switch (drLine["TYP"].ToString()) {
                    case "VT":
                    case "VCE":
                    case "AC":
                    case "AV":
                    case "NC":
                        credit += Convert.ToDouble(drLine["VALTVA"] == DBNull.Value ? drLine["ORI_VALTVA"] : drLine["VALTVA"]);
                        break;
                }
            }

            // adjustmentAmount is a field, so the result stays available to other members of the
            // form after this call.
            adjustmentAmount = tvaCompute - credit;

            // Mise à jour du total TVA à déclarer après le calcul
            declarationTree2.BeginUpdate();
            double tvaDecl = 0;
            // Only the first row with TYP 'TVA' is updated, and at least one such row must exist
            // or rows[0] throws.
            DataRow[] rows = dataSet.Tables[0].Select("TYP = 'TVA'");
            // A difference that rounds to zero units, for example 0.4, leaves tvaDecl at 0.
            if (Math.Round(adjustmentAmount, 0) != 0)
                tvaDecl = adjustmentAmount;
            // When the new total rounds to the same unit as the original, VALTVA is reset to
            // DBNull so the row counts as not overridden. Example: 1234.4 and 1234.0 both round to
            // 1234.
            if (Math.Round(tvaDecl, 0) == Math.Round(Convert.ToDouble(rows[0]["ORI_VALTVA"]), 0))
                Api.SmartReplace(rows[0], "VALTVA", DBNull.Value);
            else
                Api.SmartReplace(rows[0], "VALTVA", tvaDecl);

            // The third cell is blank unless the row holds an override value.
            if (rows[0]["VALTVA"] == DBNull.Value)
                ((Node)rows[0]["NODE"]).Cells[3].Text = "";
            else
                ((Node)rows[0]["NODE"]).Cells[3].Text = Api.Transform(tvaDecl, amountFormat);
            declarationTree2.EndUpdate();
        }

        #endregion

        #region SumMatching

        /// <summary>
        /// Somme des montants TVA des lignes répondant au filtre
        /// </summary>
        /// <param name="typlist">filtre</param>
        /// <returns></returns>
        private double SumMatching(string typlist)
        {
            // Each slash becomes a quote, comma, quote, so a quoted value list such as 'G1/G2'
            // becomes 'G1','G2' before the filter runs.
            typlist = typlist.Replace("/", "','");
            double sum = 0;
            // The string is a DataTable.Select filter expression, and Select throws if the
            // expression is not valid.
            DataRow[] rows = dataSet.Tables[0].Select(typlist);
            foreach (DataRow tmpRow in rows) {
                sum += Convert.ToDouble((tmpRow["VALTVA"] == DBNull.Value ? tmpRow["ORI_VALTVA"] : tmpRow["VALTVA"]));
            }
            return sum;
        }

        #endregion

        #region SumMatchingRaw

        /// <summary>
        /// Somme des montants TVA des lignes répondant au filtre
        /// </summary>
        /// <param name="typlist">filtre</param>
        /// <returns></returns>
        private double SumMatchingRaw(string typlist)
        {
            // Unlike SumMatching, this passes the filter to Select without changing it.
            double sum = 0;
            DataRow[] rows = dataSet.Tables[0].Select(typlist);
            foreach (DataRow tmpRow in rows) {
                sum += Convert.ToDouble((tmpRow["VALTVA"] == DBNull.Value ? tmpRow["ORI_VALTVA"] : tmpRow["VALTVA"]));
            }
            return sum;
        }

        #endregion

        #region SumMatchingNormalized

        /// <summary>
        /// Somme des montants TVA des lignes répondant au filtre
        /// </summary>
        /// <param name="typlist">filtre</param>
        /// <returns></returns>
        private double SumMatchingNormalized(string typlist)
        {
            // Every occurrence of the text NULL is replaced by TYP, including where it is part of
            // a longer word.
            typlist = typlist.Replace("NULL", "TYP");
            double sum = 0;
            DataRow[] rows = dataSet.Tables[0].Select(typlist);
            foreach (DataRow tmpRow in rows) {
                sum += Convert.ToDouble(tmpRow["VALTVA"] == DBNull.Value ? tmpRow["ORI_VALTVA"] : tmpRow["VALTVA"]);
            }
            return sum;
        }

        #endregion

        #region LoadChildNodes

        /// <summary>
        /// Node.Label holds the query text for Api.Zselect. It is cleared after a load, so a later
        /// expand or export does not query again.
        /// </summary>
        private void LoadChildNodes(object sender, AdvTreeNodeCancelEventArgs e)
        {
            if (!(e.Node is DeclarationRowNode))
                return;
            DeclarationRowNode node = (DeclarationRowNode)e.Node;
            if (node.Label != null) {
                // A null sender means the call comes from the export, which has its own progress
                // display, so no wait window is opened.
                if (sender != null)
                    WaitStatic.WaitWindow(Api.Iif_langue(Globals.Langue, 4));
                DataSet ds = Api.Zselect(Globals.RepDataValue, node.Label);
                // If the query fails, the expansion is cancelled and Label is kept, so the next
                // expand tries again.
                if (ds == null) {
                    WaitStatic.WaitClear();
                    e.Cancel = true;
                    return;
                }
                node.Label = null;
                Api.TrimEndDataTable(ds.Tables[0]);
                // The second color is lightened from the first and used as BackColor2, which gives
                // detail rows a two-tone background.
                Color bgcolor = 
                    _Divers.LightenColor(
                       Color.FromArgb(255, 226, 140), 
                       0.18
                    );
                Color bgcolor2 = 
                        _Divers.LightenColor(
                            bgcolor, 
                            0.33
                        );

                declarationTree2.BeginUpdate();
                node.Nodes.Clear();
                int n = 0;
                foreach (DataRow row in ds.Tables[0].Rows) {
                    n++;
                    // Rows past MaxDisplayedRows are not shown. A summary node is added with the
                    // remaining count instead. Example: MaxDisplayedRows 500 and 520 rows give n =
                    // 501 and a count of 520 − 501 + 1 = 20.
                    if (n > MaxDisplayedRows) {
                        Node nodex = new Node(_Divers.Iif_langue(
                                                    Globals.Langue,
                                                    "*** lignes affichées sur ",
                                                    "*** lines displayed on ",
                                                    "*** lignes  afgebeeld op "
                                               )
                                               + " *** " + Convert.ToString(ds.Tables[0].Rows.Count - n + 1) + " ***"
                                     );
                        int rien = node.Nodes.Add(nodex);
                        break;
                    }
                    // BuildExportTable2 reads these values back through Code, Id, Amount and
                    // Description.
                    ChildEntryNode nodeDetail = new ChildEntryNode(
                                                                row["TYPID"].ToString(),
                                                                Convert.ToInt64(row["ORI_GTA"]),
                                                                Convert.ToDouble(row["ORI_VALTVA"]),
                                                                row["GTA"].ToString()
                                                            );
                    // Five cells are created so that Cells[1] to Cells[4] can be used below.
                    _Divers.AddCellsToNode(nodeDetail, 5);
                    nodeDetail.Style = new ElementStyle();
                    nodeDetail.Style.BackColor = bgcolor;
                    nodeDetail.Style.BackColor2 = bgcolor2;
                    nodeDetail.Cells[1].Text = row["TYPID"].ToString() + "/" + row["ORI_GTA"].ToString();
                    nodeDetail.Cells[2].Text = Api.Transform(Convert.ToDouble(row["ORI_VALTVA"]), Globals.PictCpta);
                    nodeDetail.Cells[2].StyleNormal = new ElementStyle();
                    nodeDetail.Cells[2].StyleNormal.TextAlignment = eStyleTextAlignment.Far;
                    nodeDetail.Cells[3].Text = row["GTA"].ToString() + Api.Space(10) + "...";
                    nodeDetail.Cells[3].StyleNormal = new ElementStyle();
                    nodeDetail.Cells[3].StyleNormal.TextAlignment = eStyleTextAlignment.Far;

                    // Each detail line gets a button that holds its TYPID_DET, TYPID and ORI_GTA,
                    // and HandleShowBookingClick handles the click.
                    ActionButton btn = new ActionButton(Convert.ToInt32(row["TYPID_DET"]), row["TYPID"].ToString(), Convert.ToInt64(row["ORI_GTA"]));
                    btn.Click += HandleShowBookingClick;
                    nodeDetail.Cells[4].HostedControl = btn;

                    node.Nodes.Add(nodeDetail);
                }
                declarationTree2.EndUpdate();
                if (sender != null)
                    WaitStatic.WaitClear();
            }
        }

        #endregion

        #region BuildExportTable2

        /// <summary>
        /// Builds one row for each declaration line under every top-level node. With lines_wanted,
        /// four detail columns are added and one row is written for each detail entry.
        /// </summary>
        private DataTable BuildExportTable2(bool lines_wanted)
        {
            // Choix du titre
            DataTable dt = new DataTable(Text);

            DataColumn clm0 = dt.Columns.Add("TYP", typeof(string)); dt.Columns[0].Caption = columnHeaderName.Text;
            DataColumn clm1 = dt.Columns.Add("TYPCOL", typeof(string)); dt.Columns[1].Caption = columnHeaderCode.Text;
            DataColumn clm2 = dt.Columns.Add("ORI_TOTAL", typeof(decimal)); dt.Columns[2].Caption = baseAmountColumn.Text;
            DataColumn clm3 = dt.Columns.Add("VALTVA", typeof(decimal)); dt.Columns[3].Caption = columnHeaderTotal.Text;

            if (lines_wanted) {
                dt.Columns.Add("TYPID", typeof(string)); dt.Columns[4].Caption = _Divers.Iif_langue(Globals.Langue, "N°", "N°", "Nr.");
                DataColumn clm5 = dt.Columns.Add("ORI_GTA", typeof(string)); dt.Columns[5].Caption = _Divers.Iif_langue(Globals.Langue, "GTA", "VAT", "BTW");
                DataColumn clm6 = dt.Columns.Add("ORI_VALTVA", typeof(decimal)); dt.Columns[6].Caption = _Divers.Iif_langue(Globals.Langue, "Total TTC", "Total IVAC", "Total ALB");
                DataColumn clm7 = dt.Columns.Add("GTA", typeof(string)); dt.Columns[7].Caption = _Divers.Iif_langue(Globals.Langue, "GTA", "GTA", "GTA");
            }
            // Progress counts top-level nodes only, not declaration lines.
            Progress.ProgressCreate(declarationTree2.Nodes.Count);

            foreach (Node nodeLpEcr in declarationTree2.Nodes) {
                Progress.ProgressIncrement(1);
                // foreach casts every child to DeclarationRowNode, so a child of any other type
                // throws InvalidCastException.
                foreach (DeclarationRowNode nodeLigEcr in nodeLpEcr.Nodes) {
                    DataRow dr = dt.NewRow();

                    dr["TYP"] = nodeLigEcr.Cells[0].Text;
                    dr["TYPCOL"]
                                = nodeLigEcr.Cells[1].Text;
                    dr["ORI_TOTAL"] = Math.Round(Convert.ToDecimal(nodeLigEcr.Row["ORI_VALTVA"]), Globals.DEC_DEV_C);
                    // An unset VALTVA is exported as 0. The sum methods fall back to ORI_VALTVA
                    // instead.
                    dr["VALTVA"] = (nodeLigEcr.Row["VALTVA"] == DBNull.Value ? 0 : Math.Round(Convert.ToDecimal(nodeLigEcr.Row["VALTVA"]), Globals.DEC_DEV_C));

                    bool done = false;
                    if (lines_wanted) {
                        bool first = true;
                        // This forces the detail load with a null sender. Nodes that are already
                        // loaded have a null Label and are not queried again.
                        LoadChildNodes(null, new AdvTreeNodeCancelEventArgs(eTreeAction.Expand, nodeLigEcr));
                        // The first detail fills the declaration row itself, and each later detail
                        // gets a new row holding only the detail columns. Example: three details
                        // give three rows, and only the first has TYP, TYPCOL and totals.
                        foreach (Node nodeDetail in nodeLigEcr.Nodes) {
                            if (!first)
                                dr = dt.NewRow();
                            if (nodeDetail is ChildEntryNode) {
                                ChildEntryNode detail = (ChildEntryNode)nodeDetail;
                                dr["TYPID"] = detail.Code;
                                dr["ORI_GTA"] = detail.Id;
                                dr["GTA"] = detail.Description;
                                dr["ORI_VALTVA"] = Math.Round(Convert.ToDecimal(detail.Amount), Globals.DEC_DEV_C);

                                dt.Rows.Add(dr);

                                if (first) {
                                    first = false;
                                }
                                done = true;
                            }
                            else {
                                // The overflow summary node has no entry data, so its text goes in
                                // the TYPID column.
                                dr["TYPID"] = nodeDetail.Text;
                                dt.Rows.Add(dr);
                                done = true;
                            }
                        }
                    }
                    // A declaration line with no details is still exported as a single row.
                    if (!done) {
                        dt.Rows.Add(dr);
                    }
                }
            }
            Progress.ProgressDestroy();
            return dt;
        }

        #endregion

        #region Events

        private void CopyBasicToClipboard(object sender, EventArgs e)
        {
            // Summary export with the four declaration columns only.
            _Divers.CopyDataTableToClipBoard(BuildExportTable2(false));
        }

        private void CopyDetailedToClipboard(object sender, EventArgs e)
        {
            // Detailed export. This can run one query for each declaration line that has not been
            // expanded yet.
            _Divers.CopyDataTableToClipBoard(BuildExportTable2(true));
        }

        private void ExportBasic(object sender, EventArgs e)
        {
            // Same summary table as the clipboard copy, written to a file.
            _Divers.ExportDataTableToFile(BuildExportTable2(false));
        }

        private void ExportDetailed(object sender, EventArgs e)
        {
            // Same detailed table, written to a file.
            _Divers.ExportDataTableToFile(BuildExportTable2(true));
        }

        private void ExpandAllNodes(object sender, EventArgs e)
        {
            // Expanding all nodes triggers LoadChildNodes for each unloaded declaration line.
            declarationTree2.ExpandAll();
        }

        private void CollapseAllNodes(object sender, EventArgs e)
        {
            declarationTree2.CollapseAll();
        }

        #endregion
    }
}
