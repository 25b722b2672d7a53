/*
 * Keeps the reminder amounts in step with what the user selects, across a master table of persons
 * (reminderData.Tables[0]) and a detail table (Tables[1]) shown through masterDetailsGrid. Per-row
 * amounts come from the Crm.GetEmployeeRate procedure. Master totals are rebuilt either from the
 * whole detail table (UpdateAmounts) or from the detail rows currently shown in the grid
 * (RecalculateTotals). Menu handlers flip the ccr_checked and invoiced flags and then call one of
 * these. The hasGenerated and isInitialized fields are set to true only while these bulk changes
 * run, and are reset afterwards.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

using MercatorApi;

using RennoRio._BaseClasses;
using RennoRio.Forms.Accounting;

namespace RennoRio.Forms.Accounting
{
  public partial class AccountingRemindersForm : BaseForm
  {
    /// <summary>
    /// Fills the four amount columns of one detail row. A row that fails the checks below gets
    /// zeros. A valid row gets the procedure's totals for the span from d_invoice_date to
    /// d_service_date_to.
    /// </summary>
    private void RecalculateRowAmounts(DataRow row)
    {
      int employeeId = Convert.ToInt32(row["n_id_employee"]);
      double missionRef = Convert.ToDouble(row["n_ref_mission"]);
      DateTime invoiceDate = Convert.ToDateTime(row["d_invoice_date"]);
      DateTime serviceDateTo = Convert.ToDateTime(row["d_service_date_to"]);
      long periodId = Convert.ToInt64(row["n_per_id"]);
      
      // Zeros are written when the employee or mission is not positive, the invoice date is 1
      // January 1900, or the invoice date is not before the service end date.
      if(employeeId <= 0 || missionRef <= 0 || ((invoiceDate == new DateTime(1900, 1, 1)) || (invoiceDate >= serviceDateTo)))
      {
        row["hours_total"] = 0;
        row["total_computed"] = 0;
        row["hours_value"] = 0;
        row["value_computed"] = 0;
      }
      else
      {
        const string procedureName = "Crm.GetEmployeeRate";
        DataSet rates = Api.Zselect(Globals.RepDataValue, procedureName, new MercatorApi.MercatorSqlParam("n_id_employee", employeeId), new MercatorApi.MercatorSqlParam("c_codeCompany", row["c_codeCompany"], System.Data.SqlDbType.Char), new MercatorApi.MercatorSqlParam("dec_dev_c", Globals.DEC_DEV_C), new MercatorApi.MercatorSqlParam("d_before", serviceDateTo), new MercatorApi.MercatorSqlParam("d_after", invoiceDate), new MercatorApi.MercatorSqlParam("c_currency", row["c_currency"]));
        
        if(rates != null)
        {
          // For a negative n_per_id, the amounts are shared evenly among all detail rows that have
          // that period id. For example, three rows with n_per_id -5 and hours_total 12 each get
          // 4.
          int divisor = 1;
          if(periodId < 0)
          {
            divisor = reminderData.Tables[1].Select("n_per_id = " + periodId).Length;
          }
          // c_format gives the number of decimals used when rounding.
          int decimals = Convert.ToInt32(row["c_format"]);
          row["total_computed"] = System.Math.Round((Convert.ToDouble(rates.Tables[0].Rows[0]["hours_total"]) / divisor), decimals);
          row["value_computed"] = System.Math.Round((Convert.ToDouble(rates.Tables[0].Rows[0]["hours_value"]) / divisor), decimals);

          // After this step the hours columns hold the same rounded values as the computed
          // columns.
          row["hours_total"] = row["total_computed"];
          row["hours_value"] = row["value_computed"];
        }
      }
      
      if(masterDetailsGrid.GridDetails.CurrentRow != null)
      {
        masterDetailsGrid.GridDetails.InvalidateRow(masterDetailsGrid.GridDetails.CurrentRow.Index);
      }
    }
    
    private void ToggleAllRows(object sender, System.EventArgs e)
    {
      ToolStripMenuItem menuItem = (ToolStripMenuItem) sender;
      // A menu item whose name contains "0" clears the checks, and any other item sets them.
      bool check = !menuItem.Name.Contains("0");

      hasGenerated = true;
      isInitialized = true;
      
      // Rows are written only when their flag differs, so rows already in the target state are
      // left untouched.
      foreach(DataRow masterRow in reminderData.Tables[0].Rows)
      {
        if(Convert.ToBoolean(masterRow["ccr_checked"]) != check)
        {
          masterRow["ccr_checked"] = check;
        }
      }
      
      foreach(DataRow detailRow in reminderData.Tables[1].Rows)
      {
        if(Convert.ToBoolean(detailRow["ccr_checked"]) != check)
        {
          detailRow["ccr_checked"] = check;
        }
      }

      hasGenerated = false;
      isInitialized = false;
      
      // The master totals are rebuilt after all flags have changed, so unchecked persons end up
      // with zeros.
      UpdateAmounts();
      
      masterDetailsGrid.GridMaster.Invalidate();
    }
    
    /// <summary>
    /// Only the detail rows shown in the grid are changed, and the master totals are not
    /// recalculated here.
    /// </summary>
    private void ToggleGridRows(object sender, System.EventArgs e)
    {
      ToolStripMenuItem menuItem = (ToolStripMenuItem) sender;
      bool check = !menuItem.Name.Contains("0");
      
      foreach(DataGridViewRow gridRow in masterDetailsGrid.GridDetails.Rows)
      {
        if(Convert.ToBoolean(gridRow.Cells["ccr_checked"].Value) != check)
        {
          gridRow.Cells["ccr_checked"].Value = check;
        }
      }
    }

    /// <summary>
    /// Marks the current detail row as invoiced and unchecks it. RecalculateTotals then leaves it
    /// out of the current master's totals.
    /// </summary>
    private void ExcludeCurrentRow(object sender, System.EventArgs e)
    {
      if(masterDetailsGrid.GridDetails.CurrentRow != null)
      {
        if(!Convert.ToBoolean(masterDetailsGrid.GridDetails.CurrentRow.Cells["invoiced"].Value))
        {
          masterDetailsGrid.GridDetails.CurrentRow.Cells["invoiced"].Value = true;
          masterDetailsGrid.GridDetails.CurrentRow.Cells["ccr_checked"].Value = false;

          RecalculateTotals();
          
          masterDetailsGrid.GridDetails.InvalidateRow(masterDetailsGrid.GridDetails.CurrentRow.Index);
        }
      }
    }

    /// <summary>
    /// Reverses ExcludeCurrentRow, so the row counts toward the master totals again.
    /// </summary>
    private void IncludeCurrentRow(object sender, System.EventArgs e)
    {
      if(masterDetailsGrid.GridDetails.CurrentRow != null)
      {
        if(Convert.ToBoolean(masterDetailsGrid.GridDetails.CurrentRow.Cells["invoiced"].Value))
        {
          masterDetailsGrid.GridDetails.CurrentRow.Cells["invoiced"].Value = false;
          masterDetailsGrid.GridDetails.CurrentRow.Cells["ccr_checked"].Value = true;

          RecalculateTotals();

          masterDetailsGrid.GridDetails.InvalidateRow(masterDetailsGrid.GridDetails.CurrentRow.Index);
        }
      }
    }

    /// <summary>
    /// At most one of the two menu items is enabled, chosen by the current row's invoiced flag.
    /// With no current row, both are disabled.
    /// </summary>
    private void UpdateContextMenu(object sender, System.ComponentModel.CancelEventArgs e)
    {
      if(masterDetailsGrid.GridDetails.CurrentRow != null)
      {
        bool invoiced = Convert.ToBoolean(masterDetailsGrid.GridDetails.CurrentRow.Cells["invoiced"].Value);
        masterDetailsGrid.GridDetails.ContextMenuStripGrid.Items["cmdMarkAsInvoicedMenu"].Enabled = !invoiced;
        masterDetailsGrid.GridDetails.ContextMenuStripGrid.Items["cmdMarkAsUnInvoicedMenu"].Enabled = invoiced;
      }
      else
      {
        masterDetailsGrid.GridDetails.ContextMenuStripGrid.Items["cmdMarkAsInvoicedMenu"].Enabled = false;
        masterDetailsGrid.GridDetails.ContextMenuStripGrid.Items["cmdMarkAsUnInvoicedMenu"].Enabled = false;
      }
    }
    
    /// <summary>
    /// Each master row's totals are summed over every detail row with the same c_per_name, whatever
    /// the detail row's own ccr_checked or invoiced flag is. An unchecked master row gets zeros and
    /// employee id 0.
    /// </summary>
    public void UpdateAmounts()
    {
      hasGenerated = true;
      
      foreach(DataRow masterRow in reminderData.Tables[0].Rows)
      {
        // The name goes through Api.UnquoteSql before it is placed inside the quoted Compute
        // filter.
        string personName = Api.UnquoteSql(masterRow["c_per_name"].ToString());
        
        double hoursTotal;
        
        if(!Convert.ToBoolean(masterRow["ccr_checked"]))
        {
          hoursTotal = 0;
        }
        else
        {
          hoursTotal = Api.ConvertToDouble(reminderData.Tables[1].Compute("sum(hours_total)", string.Format("c_per_name = '{0}'", personName)));
        }
        
        Api.SmartReplace(masterRow, "hours_total", hoursTotal);
        
        double totalComputed;
        
        if(!Convert.ToBoolean(masterRow["ccr_checked"]))
        {
          totalComputed = 0;
        }
        else
        {
          totalComputed = Api.ConvertToDouble(reminderData.Tables[1].Compute("sum(total_computed)", string.Format("c_per_name = '{0}'", personName)));
        }
        
        Api.SmartReplace(masterRow, "total_computed", totalComputed);

        double hoursValue;
        
        if(!Convert.ToBoolean(masterRow["ccr_checked"]))
        {
          hoursValue = 0;
        }
        else
        {
          hoursValue = Api.ConvertToDouble(reminderData.Tables[1].Compute("sum(hours_value)", string.Format("c_per_name = '{0}'", personName)));
        }
        
        Api.SmartReplace(masterRow, "hours_value", hoursValue);
        
        double valueComputed;
        
        if(!Convert.ToBoolean(masterRow["ccr_checked"]))
        {
          valueComputed = 0;
        }
        else
        {
          valueComputed = Api.ConvertToDouble(reminderData.Tables[1].Compute("sum(value_computed)", string.Format("c_per_name = '{0}'", personName)));
        }
        
        Api.SmartReplace(masterRow, "value_computed", valueComputed);
        
        int employeeId;
        
        if(!Convert.ToBoolean(masterRow["ccr_checked"]))
        {
          employeeId = 0;
        }
        else
        {
          // The employee id stored on the master row is the maximum n_id_employee over that person's
          // detail rows.
          employeeId = Api.ConvertToInt32(reminderData.Tables[1].Compute("max(n_id_employee)", string.Format("c_per_name = '{0}'", personName)));
        }
        
        Api.SmartReplace(masterRow, "n_id_employee", employeeId);
      }
      
      hasGenerated = false;
    }
    
    /// <summary>
    /// Only grid rows that are checked and not invoiced are counted. For example, if two checked
    /// rows show 5 and 3 hours and the second is invoiced, the master gets 5. The results go into
    /// the grid master's current row, so that row must exist.
    /// </summary>
    private void RecalculateTotals()
    {
      hasGenerated = true;
      
      double hoursTotal = 0;
      double totalComputed = 0;
      double hoursValue = 0;
      double valueComputed = 0;
      int employeeId = 0;
      
      foreach(DataGridViewRow gridRow in masterDetailsGrid.GridDetails.Rows)
      {
        if(Convert.ToBoolean(gridRow.Cells["ccr_checked"].Value))
        {
          if(!Convert.ToBoolean(gridRow.Cells["invoiced"].Value))
          {
            hoursTotal += Convert.ToDouble(gridRow.Cells["hours_total"].Value);
            totalComputed += Convert.ToDouble(gridRow.Cells["total_computed"].Value);
            hoursValue += Convert.ToDouble(gridRow.Cells["hours_value"].Value);
            valueComputed += Convert.ToDouble(gridRow.Cells["value_computed"].Value);
            // The master's employee id becomes the largest id among the counted rows, or 0 if none
            // were counted.
            employeeId = Api.Max(employeeId, Convert.ToInt32(gridRow.Cells["n_id_employee"].Value));
          }
        }
      }
      
      masterDetailsGrid.GridMaster.CurrentRow.Cells["hours_total"].Value = hoursTotal;
      masterDetailsGrid.GridMaster.CurrentRow.Cells["total_computed"].Value = totalComputed;
      masterDetailsGrid.GridMaster.CurrentRow.Cells["hours_value"].Value = hoursValue;
      masterDetailsGrid.GridMaster.CurrentRow.Cells["value_computed"].Value = valueComputed;
      masterDetailsGrid.GridMaster.CurrentRow.Cells["n_id_employee"].Value = employeeId;
      
      hasGenerated = false;
    }
    
    private void LayoutButtons(object sender, System.EventArgs e)
    {
      // The middle button is centred, and the other two are placed at fixed distances from the
      // form's right edge each time this runs.
      centerButton.Left = (Width - centerButton.Width) / 2;
      cancelButton.Left = Width - 285;
      saveButton.Left = Width - 153;
    }

    private bool HasPendingChanges()
    {
      // Once committed, or while saving is disabled, the form never reports pending changes.
      if(committed || !saveButton.Enabled) return false;
      
      // Any open grid edit is ended before the row states are read, so the check sees the latest
      // values.
      masterDetailsGrid.EndCurrentEdit();

      foreach(DataTable table in reminderData.Tables)
      {
        foreach(DataRow row in table.Rows)
        {
          // Only added or modified rows count, and deleted rows are not checked.
          if(row.RowState == DataRowState.Modified || row.RowState == DataRowState.Added)
          {
            return true;
          }
        }
      }
      
      return false;
    }

    private void ConfirmClose(object sender, System.Windows.Forms.FormClosingEventArgs e)
    {
      if(HasPendingChanges())
      {
        // Closing is cancelled only when there are pending changes and the user answers no to the
        // prompt.
        if(!Dialogs.AnswerYesNo(Api.Iif_langue(Globals.Langue, 8)))
        {
          e.Cancel = true;
        }
      }
    }

    private void CloseForm(object sender, System.EventArgs e)
    {
      // Close raises FormClosing, so ConfirmClose's check also applies to this button.
      Close();
    }
  }
}
