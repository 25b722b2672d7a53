/*
 * Grid text cell whose value is computed on every read by a compiled formula method that its
 * FormulaColumn holds. ComputeValue maps the grid row to a DataTable row and picks the billing or
 * booking engine of the host form. It then invokes the method with the cell, that engine and the
 * row, writes the result back into the row's DataPropertyName column, and formats it if it is
 * numeric. When FormulaColumn is attached to a grid, it fills every row and subscribes to
 * CellEndEdit, after which it recomputes a row's formula cell each time an edit in that row ends.
 */
using Dialogs2;
using MercatorApi;
using RennoRio._BaseClasses;
using RennoRio.Forms.Billing;
using RennoRio.Forms.Booking;
using System;
using System.Windows.Forms;

namespace RennoRio.GridPro
{
    public class DataGridViewFormulaCell : DataGridViewTextBoxCell
    {
        public DataGridViewFormulaCell()
        {
        }

        /// <summary>
        /// Every read of the cell's value passes through here, so the formula runs again on each
        /// read.
        /// </summary>
        protected override object GetValue(int rowIndex)
        {
            return ComputeValue(rowIndex);
        }

        /// <summary>
        /// Outside a FormulaColumn the stored value is returned. Inside one, a missing expression,
        /// evaluator, grid, DataTable source or form gives an empty string.
        /// </summary>
        internal object ComputeValue(int rowIndex)
        {
            var cll = OwningColumn as FormulaColumn;

            if (cll != null)
            {
                if (string.IsNullOrEmpty(cll.Expression) || cll.Evaluator == null || cll.DataGridView == null || cll.DataGridView.DataSource == null || !(cll.DataGridView.DataSource is System.Data.DataTable))
                    return "";

                var form = cll.DataGridView.FindForm();

                if (form == null)
                    return "";

                var dt = (System.Data.DataTable)cll.DataGridView.DataSource;
                // Grid and table row order can differ, so the row index is translated; an index
                // outside the table's rows gives an empty string.
                var irt = Api.DataGridViewRowToDataTableRowIndex(cll.DataGridView.Rows[rowIndex], dt);

                if (irt > -1 && irt < dt.Rows.Count)
                {
                    // Engine passed to the formula; it stays null on any form other than
                    // BillingForm or BookingForm.
                    object booking = null;

                    if (form is BillingForm)
                        booking = ((BillingForm)form).BillingEngine;
                    else if (form is BookingForm)
                        booking = ((BookingForm)form).BookingEngine;

                    object result = null;

                    try
                    {
                        // Called with a null target, as a static method, with the arguments cell,
                        // engine (possibly null) and DataRow.
                        result = cll.Evaluator.Invoke(null, new[] { this, booking, dt.Rows[irt] });
                    }
                    catch (Exception ex)
                    {
                        string message = string.Format((_Divers.Iif_langue(Globals.Langue, "Sorry, an error occured in custom formula.", "Sorry, an error occured in custom formula.", "Sorry, an error occured in custom formula.\r\r") + "{0} - "), cll.ExpressionText);

                        // Clearing the expression and method sends later reads into the
                        // empty-string early return, so a failing formula shows its error dialog
                        // only once.
                        cll.ExpressionText = null;
                        cll.EvaluatorMethod = null;

                        Dialogs.Stop(message + ex.Message + (ex.InnerException != null ? "\r\nInner: " + ex.InnerException.Message : ""));

                        return "";
                    }

                    // The result is also stored in the bound column through Api.SmartReplace, so
                    // the DataTable holds the computed value too.
                    if (!string.IsNullOrEmpty(cll.DataPropertyName))
                        Api.SmartReplace(dt.Rows[irt], cll.DataPropertyName, result);

                    // Example: a double result of 12.5 with NumericFormat set is converted to
                    // decimal 12.5 and formatted by Api.Transform. A string result, or an empty
                    // format, returns the result unchanged.
                    if (result != null && Api.TypeIsNumeric(result.GetType()) && !string.IsNullOrEmpty(cll.NumericFormat))
                        return Api.Transform(Convert.ToDecimal(result), cll.NumericFormat);
                    else
                        return result;
                }

                return "";
            }
            else
                return base.GetValue(rowIndex);
        }
    }
}

namespace Dialogs2
{
    internal class FormulaColumn : DataGridViewTextBoxColumn
    {
        internal string ExpressionText;
        internal System.Reflection.MethodInfo EvaluatorMethod;
        string _numericFormat = "";

        public FormulaColumn(string expressionText, System.Reflection.MethodInfo evaluatorMethod)
        {
            CellTemplate = new RennoRio.GridPro.DataGridViewFormulaCell();
            this.ExpressionText = expressionText;
            this.EvaluatorMethod = evaluatorMethod;
        }

        public string Expression => ExpressionText;

        public System.Reflection.MethodInfo Evaluator => EvaluatorMethod;

        [System.ComponentModel.Description("Indicates Numeric String Format that is used to format the numeric value entered for display purpose."), System.ComponentModel.DefaultValue("")]
        public string NumericFormat
        {
            get { return _numericFormat; }
            set { _numericFormat = value; }
        }

        /// <summary>
        /// Once attached to a grid, every existing row's formula cell gets its Value from
        /// ComputeValue, and the column starts recomputing a row whenever an edit in that row ends.
        /// </summary>
        protected override void OnDataGridViewChanged()
        {
            base.OnDataGridViewChanged();

            if (DataGridView != null)
            {
                foreach (DataGridViewRow row in DataGridView.Rows)
                {
                    var cell = (RennoRio.GridPro.DataGridViewFormulaCell)row.Cells[Name];
                    cell.Value = cell.ComputeValue(row.Index);
                }

                DataGridView.CellEndEdit += DataGridView_CellEndEdit;
            }
        }

        /// <summary>
        /// Recomputes only the formula cell of the row whose edit just ended, by writing through
        /// cell.Value.
        /// </summary>
        void DataGridView_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            if (DataGridView != null)
            {
                var cell = (RennoRio.GridPro.DataGridViewFormulaCell)DataGridView.Rows[e.RowIndex].Cells[Name];
                cell.Value = cell.ComputeValue(e.RowIndex);
            }
        }
    }
}
