/*
 * Builds a tabular export of the declaration tree and keeps pairs of numeric inputs on this form
 * mutually exclusive. Four menu handlers share BuildExportTable: they choose whether child detail
 * is included and whether the table goes to the clipboard or to a file. The Refresh handlers
 * enable one pair of inputs only while the opposing pair is zero, and currentAction decides which
 * pairs apply. Each Reset handler zeroes one pair, then refreshes the side that pair had been
 * blocking. Two lookup helpers read the first row of a DataTable that matches a formatted filter.
 */
using System;
using System.Data;
using DevComponents.AdvTree;
using Dialogs2;

namespace RennoRio.Forms.Accounting
{
    public partial class AccoutingTvaDeclForm : _BaseClasses.BaseForm, IPreviousFiduString
    {
        /// <summary>
        /// Without detail, the table gets one row per top-level tree node. With detail, it gets one
        /// row per child of each node, and a node without children still gets one row. The table is
        /// named after the form's title.
        /// </summary>
        DataTable BuildExportTable(bool avecDetail)
        {
            var dt = new DataTable(this.Text);
            dt.Columns.Add(StringPool.GetString(27826), typeof(string));
            // Captions are set by column index right after each Add, so the Add order must stay in
            // step with indexes 0 to 6.
            dt.Columns[0].Caption = columnHeaderCount.Text;
            dt.Columns.Add(StringPool.GetString(23616), typeof(string));
            dt.Columns[1].Caption = columnHeaderPercent.Text;
            dt.Columns.Add(StringPool.GetString(1308332), typeof(double));
            dt.Columns[2].Caption = amountColumn.Text;
            if (avecDetail)
            {
                dt.Columns.Add(StringPool.GetString(23601), typeof(string));
                // Iif_langue chooses one of the three texts according to Globals.Langue. The
                // column keeps its pool-string name as its key.
                dt.Columns[3].Caption = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1308319), StringPool.GetString(1055893), StringPool.GetString(24450));
                dt.Columns.Add(StringPool.GetString(26560), typeof(string));
                dt.Columns[4].Caption = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(972175), StringPool.GetString(972180), StringPool.GetString(972185));
                dt.Columns.Add(StringPool.GetString(60299), typeof(double));
                dt.Columns[5].Caption = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(884842), StringPool.GetString(884855), StringPool.GetString(237001));
                dt.Columns.Add(StringPool.GetString(107768), typeof(string));
                dt.Columns[6].Caption = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(670383), StringPool.GetString(670383), StringPool.GetString(670383));
            }

            // The progress display is sized to the number of top-level nodes, advances once per
            // node and is removed before the table is returned.
            Progress.ProgressCreate(declarationTree.Nodes.Count);
            foreach (DeclarationRowNode node in declarationTree.Nodes)
            {
                Progress.ProgressIncrement(1);
                DataRow dRow = dt.NewRow();
                dRow[StringPool.GetString(27826)] = node.Cells[0].Text;
                dRow[StringPool.GetString(23616)] = node.Cells[1].Text;
                // The amount comes from the node's data row rather than a cell's text, so the
                // double-typed column receives the stored value.
                dRow[StringPool.GetString(1308332)] = node.Row[StringPool.GetString(60299)];
                // Set once any child row has been added. The parent's row was already added
                // together with its first child, so the add at the end of the loop is skipped.
                bool bFullList = false;

                if (avecDetail)
                {
                    // True until the first child row has been added. Until then, the row that
                    // already holds the parent's code, label and amount is reused, so the first
                    // detail shares a row with its parent line.
                    bool fSheetRowWritten = true;
                    // Called with an Expand action for this node before its Nodes are read, so the
                    // detail lists whatever that call places under the node.
                    LoadChildNodes(null, new AdvTreeNodeCancelEventArgs(eTreeAction.Expand, node));
                    foreach (object tn_ in node.Nodes)
                    {
                        Node node_ = (Node)tn_;
                        // After the first child row has been added, each later child gets a fresh
                        // row. Its parent columns are left empty.
                        if (!fSheetRowWritten)
                        {
                            dRow = dt.NewRow();
                        }
                        if (node_ is ChildEntryNode)
                        {
                            ChildEntryNode node2 = (ChildEntryNode)node_;
                            dRow[StringPool.GetString(23601)] = node2.Code;
                            dRow[StringPool.GetString(26560)] = node2.Id;
                            dRow[StringPool.GetString(60299)] = node2.Amount;
                            dRow[StringPool.GetString(107768)] = node2.Description;
                            dt.Rows.Add(dRow);
                            if (fSheetRowWritten)
                            {
                                fSheetRowWritten = false;
                            }
                            bFullList = true;
                        }
                        else
                        {
                            // Any other kind of child contributes only its text, placed in the
                            // code column. The other detail columns stay empty.
                            dRow[StringPool.GetString(23601)] = node_.Text;
                            dt.Rows.Add(dRow);
                            fSheetRowWritten = false;
                            bFullList = true;
                        }
                    }
                }

                // For example, a node with two children yields row 1 with the parent columns and
                // child 1, row 2 with child 2 only, and no third row. A node with no children, or
                // any node in the basic export, is added here as a single row.
                if (!bFullList)
                    dt.Rows.Add(dRow);
            }

            Progress.ProgressDestroy();
            return dt;
        }

        private void CopyBasicTableToClipboard(object sender, EventArgs e)
        {
            _Divers.CopyDataTableToClipBoard(BuildExportTable(false));
        }

        private void CopyFullTableToClipboard(object sender, EventArgs e)
        {
            _Divers.CopyDataTableToClipBoard(BuildExportTable(true));
        }

        private void ExportBasicTableToFile(object sender, EventArgs e)
        {
            _Divers.ExportDataTableToFile((BuildExportTable(false)));
        }

        private void ExportFullTableToFile(object sender, EventArgs e)
        {
            _Divers.ExportDataTableToFile(BuildExportTable(true));
        }

        private void ExpandTreeNodes(object sender, EventArgs e)
        {
            declarationTree.ExpandAll();
        }

        private void CollapseTreeNodes(object sender, EventArgs e)
        {
            declarationTree.CollapseAll();
        }

        void UpdateButtonVisibility()
        {
            // With a BuildVersion of 2014 the button is hidden, and from 2015 it is shown.
            buttonDelete.Visible = BuildVersion >= 2015;
        }

        private void RefreshPrimaryInputs(object sender, EventArgs e)
        {
            // In this mode, the deductible pair can be edited only while both credit values are
            // zero. RefreshSecondaryInputs applies the reverse rule, so only one of the two pairs
            // can hold values.
            if (currentAction == StringPool.GetString(249857))
            {
                deductibleInputB.Enabled = creditInputA.Value == 0 && creditInputB.Value == 0;
                deductibleInputA.Enabled = deductibleInputB.Enabled;
                // Returns early, so the checks for the other modes never run in this mode.
                return;
            }
            if (currentAction == StringPool.GetString(361300))
            {
                netInputA.Enabled = periodNumber.Value == 0 && spinPeriodD.Value == 0;
                firstAmount.Enabled = netInputA.Enabled;
                // The delete button's visibility is updated only when the license flag is set and
                // VersionNumber is at least 860. Otherwise it keeps its current state.
                if (Globals.LicenseFileFlag && Globals.VersionNumber >= 860)
                    UpdateButtonVisibility();
            }
            else if (currentAction == StringPool.GetString(424947))
            {
                otherInputA.Enabled = lastInputA.Value == 0 && lastInputB.Value == 0;
                otherInputB.Enabled = otherInputA.Enabled;
            }
        }

        private void RefreshSecondaryInputs(object sender, EventArgs e)
        {
            if (currentAction == StringPool.GetString(249857))
            {
                // Mirror of RefreshPrimaryInputs: each branch enables the pair that the matching
                // branch there checks for zero.
                creditInputA.Enabled = deductibleInputB.Value == 0 && deductibleInputA.Value == 0;
                creditInputB.Enabled = creditInputA.Enabled;
                return;
            }
            if (currentAction == StringPool.GetString(361300))
            {
                periodNumber.Enabled = netInputA.Value == 0 && firstAmount.Value == 0;
                spinPeriodD.Enabled = periodNumber.Enabled;
                if (Globals.LicenseFileFlag && Globals.VersionNumber >= 860)
                    UpdateButtonVisibility();
            }
            else if (currentAction == StringPool.GetString(424947))
            {
                lastInputA.Enabled = otherInputA.Value == 0 && otherInputB.Value == 0;
                lastInputB.Enabled = lastInputA.Enabled;
            }
        }

        private void ResetCreditInputs(object sender, EventArgs e)
        {
            // Clearing the credit pair lets RefreshPrimaryInputs re-enable the deductible pair
            // when the form is in that mode. The null arguments are not read by the handler.
            creditInputB.Value = creditInputA.Value = 0;
            RefreshPrimaryInputs(null, null);
        }

        private void ResetDeductibleInputs(object sender, EventArgs e)
        {
            deductibleInputA.Value = deductibleInputB.Value = 0;
            RefreshSecondaryInputs(null, null);
        }

        private void ResetTaxInputs(object sender, EventArgs e)
        {
            // Zeroing the period pair allows RefreshPrimaryInputs to re-enable netInputA and
            // firstAmount.
            spinPeriodD.Value = periodNumber.Value = 0;
            RefreshPrimaryInputs(null, null);
        }

        private void ResetNetInputs(object sender, EventArgs e)
        {
            // Zeroing the net pair allows RefreshSecondaryInputs to re-enable periodNumber and
            // spinPeriodD.
            firstAmount.Value = netInputA.Value = 0;
            RefreshSecondaryInputs(null, null);
        }

        private void ResetLastInputs(object sender, EventArgs e)
        {
            // Zeroing the last pair allows RefreshPrimaryInputs to re-enable the other pair, and
            // ResetOtherInputs does the reverse.
            lastInputB.Value = lastInputA.Value = 0;
            RefreshPrimaryInputs(null, null);
        }

        private void ResetOtherInputs(object sender, EventArgs e)
        {
            otherInputB.Value = otherInputA.Value = 0;
            RefreshSecondaryInputs(null, null);
        }

        string BuildDisplayLabel()
        {
            DataRow[] Drow;
            // When the range covers a single period, the label is that period's text from the
            // first matching row. A fallback string is used if no row matches.
            if (periodFrom == periodEnd)
            {
                Drow = Globals.CptaPeriodesTable.Select(
                    String.Format(StringPool.GetString(74262), periodFrom));
                return Drow.Length > 0
                    ? Drow[0][StringPool.GetString(23616)].ToString()
                    : StringPool.GetString(1308349);
            }
            // For a range, the start period's text is looked up first and Drow is reused for the
            // end lookup. If the end period is missing, the start text is still returned with a
            // different suffix.
            string Exercice1 =
                (Drow = Globals.CptaPeriodesTable.Select(
                    String.Format(StringPool.GetString(74262), periodFrom))).Length > 0
                    ? Drow[0][StringPool.GetString(23616)].ToString()
                    : StringPool.GetString(1308349);
            return (Drow = Globals.CptaPeriodesTable.Select(
                    String.Format(StringPool.GetString(74262), periodEnd))).Length > 0
                    ? Exercice1 + StringPool.GetString(9625) + Drow[0][StringPool.GetString(23616)].ToString()
                    : Exercice1 + StringPool.GetString(1308370);
        }

        private double GetAmountByCode(string strChamp)
        {
            var Drow =
                dataSet.Tables[0].Select(
                    String.Format(StringPool.GetString(74262), strChamp));
            // Uses only the first matching row and returns 0 when none matches. The first amount
            // column is preferred, and the second column is used when the first holds DBNull.
            return Drow.Length == 0 ? 0 : Convert.ToDouble(Drow[0][StringPool.GetString(1301905)] != DBNull.Value ? Drow[0][StringPool.GetString(1301905)] : Drow[0][StringPool.GetString(60299)]);
        }
    }
}
