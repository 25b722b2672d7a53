/*
 * A browse page variant that gathers non-zero quantities from every "Q:" grid column into the
 * owning form's quantities dictionary, keyed by the text of the matching item column. When several
 * table keys exist, it switches the tab controls to each combination in turn, refills the grid and
 * collects again, so results pile up across combinations. The OK button starts this collection,
 * and its outcome sets the form's DialogResult. ComputeRowTotal keeps the "q" column equal to the
 * sum of a row's "Q:" columns.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

using DevComponents.DotNetBar;
using MercatorApi;
using RennoRio;
using RennoRio.GridPro;

namespace RennoRio.Forms.Sig.SigClasses
{
    [ToolboxItem(false)]
    public class SigBrowseStockGammesPage3 : SigBrowseStockGammesPage
    {
        private System.ComponentModel.IContainer components = null;
        protected internal ButtonX buttonCancel;
        protected internal ButtonX buttonOk;

        public SigBrowseStockGammesPage3()
        {
            InitializeComponent();
        }

        public ButtonX ButtonCancel
        {
            get { return buttonCancel; }
        }

        public ButtonX ButtonOk
        {
            get { return buttonOk; }
        }

        /// <summary>
        /// Returns the same prefix that marks quantity columns in DoFillStockListObject and
        /// ComputeRowTotal.
        /// </summary>
        internal string GetPageTitle()
        {
            return "Q:";
        }

        /// <summary>
        /// Fills the dialog's quantities from the "Q:" columns, then sets the dialog result to
        /// OK only when at least one non-zero quantity was collected, otherwise to Cancel.
        /// </summary>
        internal void CollectValuesAndClose()
        {
            // A fresh dictionary is created on each call, so quantities from an earlier collection
            // are dropped.
            sigBrowseStockGammesForm.quantities = new Dictionary<string, double>();
            // With no keys, or just one, the grid as it stands is scanned once; otherwise each
            // key's tab selection is applied and the grid is scanned after every refill.
            if (dicoTablesQ == null || dicoTablesQ.Count <= 1)
                DoFillStockListObject();
            else
            {
                foreach (string selectCmd in dicoTablesQ.Keys)
                {
                    SetColorAndValue(selectCmd);
                    DoFillStockListObject();
                }
            }

            if (sigBrowseStockGammesForm.quantities.Count > 0)
                sigBrowseStockGammesForm.DialogResult = DialogResult.OK;
            else
                sigBrowseStockGammesForm.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Scans every cell of every "Q:" column and pairs it with the column named without the
        /// prefix: "Q:Red" pairs with "Red". A blank item cell may be filled by addItem before its
        /// quantity is recorded.
        /// </summary>
        private void DoFillStockListObject()
        {
            foreach (DataGridViewRow dataGridRow in mainGrid.Rows)
            {
                foreach (DataGridViewColumn column in mainGrid.Columns)
                {
                    if (column.Name.StartsWith("Q:"))
                    {
                        DataGridViewDoubleTextBoxCell cellQuantity = (DataGridViewDoubleTextBoxCell)dataGridRow.Cells[column.Name];

                        // The quantity is rounded to Globals.N_DEC_Q decimals before the zero
                        // test: with 2 decimals, 0.004 rounds to 0 and is skipped.
                        if (Math.Round(Convert.ToDouble(cellQuantity.Value), Globals.N_DEC_Q) == 0)
                            continue;

                        string columnName = column.Name.Replace("Q:", "");
                        // addItem is only tried when item creation is allowed; a null or empty
                        // result leaves the cell blank, so that quantity is not recorded.
                        if(dataGridRow.Cells[columnName].Value.ToString().Trim() == "" && mayAddItems)
                        {
                            string result = addItem(column.Index, dataGridRow.Index);
                            if (!string.IsNullOrEmpty(result))
                            {
                                dataGridRow.Cells[columnName].Value = result;
                                mainGrid.InvalidateCell(cellQuantity);
                            }
                        }    

                        // Dictionary.Add throws ArgumentException if the same item text is reached
                        // twice, whether across rows, columns or key combinations.
                        if(dataGridRow.Cells[columnName].Value.ToString().Trim() != "")    
                            sigBrowseStockGammesForm.quantities.Add(dataGridRow.Cells[columnName].Value.ToString(), Convert.ToDouble(cellQuantity.Value));
                    }
                }

            }

        }

        /// <summary>
        /// A double column that also carries a table name string.
        /// </summary>
        internal class TaggedDoubleTextBoxColumn : RennoRio.GridPro.DataGridViewDoubleTextBoxColumn
        {
            internal string ColumnTableName;
            /// <summary>Hides the base Tag with a string field, as PanelTextColumn does.</summary>
            internal new string Tag;

            public TaggedDoubleTextBoxColumn()
            {
            }
        }

        /// <summary>
        /// Reads each "&lt;index .../&gt;" fragment from keys by occurrence number, starting at 1,
        /// and selects the tab named by tabName in the tab control indexed by iTabControl. The loop
        /// ends when no further fragment is found. int.Parse throws if iTabControl is not an
        /// integer.
        /// </summary>
        private void SetColorAndValue(string keys)
        {
            // The flag stays raised while the tabs are switched and is lowered before the single
            // explicit FillWithData call that follows.
            ignoreFillWithData = true;

            int  iAddedItem = 1;
            while (true)
            {
                string key = Api.StrExtract(keys, "<index", "/>", iAddedItem);
                if (key == "")
                    break;
                int tabPageIndex = int.Parse(Api.StrExtract(key, "iTabControl='", "'"));
                string tabPageName = Api.StrExtract(key, "tabName='", "'");
                tabControls[tabPageIndex].SelectedTab = tabControls[tabPageIndex].TabPages[tabPageName];
                iAddedItem++;
            }
            ignoreFillWithData = false;

            FillWithData();
        }

        /// <summary>
        /// Sums every "Q:" column of one DataTable row into its "q" column: Q:A = 2 and Q:B = 3
        /// give q = 5. rowIndex indexes the table's rows, not the grid's.
        /// </summary>
        internal void ComputeRowTotal(int rowIndex)
        {
            DataTable dataTable = (DataTable)mainGrid.DataSource;
            DataRow dataRow = dataTable.Rows[rowIndex];

            double dHorizontalTotal = 0;
            foreach(DataColumn dataCol in dataTable.Columns)
            {
                if (dataCol.ColumnName.StartsWith("Q:"))
                    dHorizontalTotal += Api.ConvertToDouble(dataRow[dataCol]);
            }

            dataRow["q"] = dHorizontalTotal;
        }

        #region Event Callbacks

        /// <summary>
        /// Click handler for the OK button, wired in InitializeComponent.
        /// </summary>
        void ApplyToolStripButtonClicked(object sender, EventArgs e)
        {
            CollectValuesAndClose();
           
            sigBrowseStockGammesForm.DialogResult = DialogResult.OK;
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Adds OK and Cancel to the inherited bottom panel. Cancel closes through its own
        /// DialogResult. OK runs ApplyToolStripButtonClicked. Layout is suspended for both
        /// containers during setup and resumed afterwards.
        /// </summary>
        private void InitializeComponent()
        {
            this.buttonCancel = new ButtonX();
            this.buttonOk = new ButtonX();
            this.gamBottomPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // gamBottomPanel
            // 
            this.gamBottomPanel.Controls.Add(this.buttonCancel);
            this.gamBottomPanel.Controls.Add(this.buttonOk);
            // 
            // buttonCancel
            // 
            this.buttonCancel.AccessibleRole = AccessibleRole.PushButton;
            this.buttonCancel.Anchor = AnchorStyles.Top;
            this.buttonCancel.ColorTable = eButtonColor.BlueWithBackground;
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Location = new Point(283, 12);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new Size(77, 24);
            this.buttonCancel.TabIndex = 4;
            this.buttonCancel.Text = "Cancel";
            // 
            // buttonOk
            // 
            this.buttonOk.AccessibleRole = AccessibleRole.PushButton;
            this.buttonOk.Anchor = AnchorStyles.Top;
            this.buttonOk.ColorTable = eButtonColor.BlueWithBackground;
            this.buttonOk.Location = new Point(200, 12);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new Size(77, 24);
            this.buttonOk.TabIndex = 3;
            this.buttonOk.Text = "OK";
            this.buttonOk.Click += new EventHandler(this.ApplyToolStripButtonClicked);
            // 
            // SigBrowseStockGammesPage3
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Name = "SigBrowseStockGammesPage3";
            this.gamBottomPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
