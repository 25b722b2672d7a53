/*
 * Shows a question dialog that lists each plan's table->layer rows from a DataTable and lets the
 * user keep one row per plan; on Ok the checked rows get cpln_use_plan set to true. Load builds
 * the tree before hooking the check handlers, and the two flags let AfterCheck clear siblings past
 * BeforeCheck's veto.
 */
using System;
using System.Data;
using System.Windows.Forms;
using DevComponents.AdvTree;

namespace RennoRio.Sig.SigDialogs
{
    public partial class SigAskChangePlanDoubl : _BaseClasses.BaseForm2007
    {
        private DataTable dataTable;
        /// <summary>
        /// While true, AdvTree_BeforeCheck lets every change through, so AfterCheck can clear
        /// checks the veto would otherwise cancel.
        /// </summary>
        private bool suppressBeforeCheck;
        /// <summary>
        /// Stops AdvTree_AfterCheck from re-entering while it unchecks siblings, since each of
        /// those unchecks can raise AfterCheck again.
        /// </summary>
        private bool updatingChecks;
        public SigAskChangePlanDoubl(DataTable dt)
        {
            dataTable = dt;
            InitializeComponent();
            pictureBoxIcon.Image = _Divers.GetSystemImageQuestion();
            _Divers.ChangeForeColor(panelMessage);
            panelMessage.Text = _Divers.Iif_langue(Globals.Langue, "By changing the plan, you could have features conflicting with layers rules.\r\n{0} anomalies will be created.\r\n\r\nDo you want to continue?", "En changeant le plan, vous pouvez avoir des entités qui ne respecte pas les\r\nrègles des couches. Les entités vont être mise en anomalie.\r\nL'opération créera {0} anomalies.\r\n\r\nVoulez-vous continuer?", "Mer de mezhdu planes, vy mozhete imet'obekty, kotoryye ne sootvetstvuyut pravilam sloya.\r\nL'opération créera {0} anomalies.\r\n\r\nVy khotite, chtoby prodolzhit'?");
            ButtonCancel.Text = MercatorApi.Api.Iif_langue(Globals.Langue, 1);
        }
        private void SigAskChangePlanDoubl_Load(object sender, EventArgs e)
        {
            advTree.BeginUpdate();
            string previousPlan = null;
            DevComponents.AdvTree.Node planNode = null;
            bool firstOfPlan = false;
            // A new plan node starts whenever the plan name differs from the previous row's, so
            // rows must come sorted by uplan_lib; plans A, B, A give three nodes.
            foreach (DataRow row in dataTable.Rows)
            {
                string planName = row["uplan_lib"].ToString();
                if (planName != previousPlan)
                {
                    planNode = new DevComponents.AdvTree.Node(planName);
                    advTree.Nodes.Add(planNode);
                    previousPlan = planName;
                    firstOfPlan = true;
                }
                _BaseClasses.DataRowNode rowNode = new _BaseClasses.DataRowNode(row["cpln_table"].ToString() + "->" + row["ulay_lib"].ToString(), row);
                rowNode.CheckBoxVisible = true;
                // Checks the first row of each plan, so every plan starts with one selection.
                if (firstOfPlan)
                {
                    firstOfPlan = false;
                    rowNode.CheckState = CheckState.Checked;
                }
                planNode.Nodes.Add(rowNode);
            }
            advTree.EndUpdate();
            advTree.ExpandAll();
            // Attached only after filling so the initial checks above are neither vetoed nor
            // processed.
            advTree.BeforeCheck += AdvTree_BeforeCheck;
            advTree.AfterCheck += AdvTree_AfterCheck;
        }
        private void AdvTree_BeforeCheck(object sender, AdvTreeCellBeforeCheckEventArgs e)
        {
            if (suppressBeforeCheck)
            {
                return;
            }
            // Cancels clearing a checked box, so the user changes a plan's choice by checking
            // another row.
            if (e.Cell.Checked && e.NewCheckState != CheckState.Checked)
            {
                e.Cancel = true;
            }
        }
        private void AdvTree_AfterCheck(object sender, AdvTreeCellEventArgs e)
        {
            if (updatingChecks)
            {
                return;
            }
            updatingChecks = true;
            suppressBeforeCheck = true;
            // Cell.Parent is the row node and its Parent the plan node, so only rows of the same
            // plan get cleared.
            foreach (DevComponents.AdvTree.Node node in e.Cell.Parent.Parent.Nodes)
            {
                if ((object)node != (object)e.Cell.Parent)
                {
                    node.CheckState = CheckState.Unchecked;
                }
            }
            updatingChecks = false;
            suppressBeforeCheck = false;
        }
        private void ButtonOk_Click(object sender, EventArgs e)
        {
            foreach (DevComponents.AdvTree.Node planNode in advTree.Nodes)
            {
                foreach (_BaseClasses.DataRowNode rowNode in planNode.Nodes)
                {
                    if (rowNode.CheckState == CheckState.Checked)
                    {
                        // Unchecked rows are not written and keep their current cpln_use_plan.
                        rowNode.dataRow["cpln_use_plan"] = true;
                    }
                }
            }
        }
    }
}
