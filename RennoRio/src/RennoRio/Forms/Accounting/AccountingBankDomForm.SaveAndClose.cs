/*
 * Edits and stores bank domiciliation data held in two tables of dataSet: table 0 holds master
 * rows and table 1 holds dated amount rows, both keyed by section and sendetail. OnItemDialogClick
 * adds a row to table 1 from an entry dialog, creating the matching section 2 master row if it is
 * missing. OnSaveButtonClick deletes every stored domiciliation record and rewrites the data in
 * one transaction. HasUnsavedChanges, shared by the save and closing handlers, reports whether any
 * Added or Modified row remains.
 */
#region using

using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

using MercatorApi;
using RennoRio._BaseClasses;
using RennoRio.BoutonsPro;
using RennoRio.Interfaces;

using Dialogs2;

#endregion

namespace RennoRio.Forms.Accounting
{
  public partial class AccountingBankDomForm : BaseForm, IPrintableForm, IStandardPrintableForm
  {
    #region Special Events

    private void OnItemDialogClick(object sender, EventArgs e)
    {
      // With no selected master row, the dialog opens with section 3 and an empty sendetail;
      // otherwise it gets the selected row's values.
      int sect = 3;
      string sendetail = "";
      if (detailGrids.GridMaster.CurrentRow != null)
      {
        sect = Convert.ToInt32(detailGrids.GridMaster.CurrentRow.Cells["section"].Value);
        sendetail = detailGrids.GridMaster.CurrentRow.Cells["sendetail"].Value.ToString();
      }
      using (PaymentEntryForm ff = new PaymentEntryForm(sect, sendetail, dialogCaption))
      {
        DialogResult dr = ff.ShowDialog(Globals.ScreenWindow);
        if (ff.DialogResult != DialogResult.OK)
          return;
        // Only the first comma-separated field of the recipient lookup is kept as typsen; a result
        // with no comma is used whole.
        string sTarget = RecipientLists.GetIbanBicList(ff.BankSearchBox.TargetSig, ff.BankSearchBox.Text);
        string[] parg = sTarget.Split(',');
        string typsen = parg[0];
        DataRow ren;
        // Looks for an existing section 2 master row with the same trimmed sendetail, so a second
        // entry for a recipient reuses its row instead of creating a duplicate.
        DataRow[] renk = dataSet.Tables[0].Select(string.Format("section = {0} and sendetail = '{1}'", 2, Api.UnquoteSql(ff.BankSearchBox.Text.TrimEnd())));
        if (renk.Length == 0)
        {
          ren = dataSet.Tables[0].NewRow();
          ren["ident"] = Api.NewId();
          ren["section"] = 2;
          ren["sendetail"] = ff.BankSearchBox.Text.TrimEnd();
          ren["titre"] = ff.BankSearchBox.LabelText;
          // Account and rate values are copied from the first master row, so table 0 must already
          // hold at least one row.
          ren["banccompte"] = dataSet.Tables[0].Rows[0]["banccompte"];
          ren["banccpt"] = dataSet.Tables[0].Rows[0]["banccpt"];
          ren["intfix"] = 0;
          ren["autotxt"] = true;
          ren["typsen"] = typsen;
          ren["identcpt"] = ff.SelectedRow[Globals.IDENTCPT];
          ren["modereg"] = ff.SelectedRow["modereg"];
          ren["regsolde"] = ff.SelectedRow["regsolde"];
          ren["nbjexch"] = ff.SelectedRow["nbjexch"];
          ren["regrem"] = ff.SelectedRow["regrem"];
          // The dom value is raised to at least 2: a stored 0 gives 2, while 5 stays 5.
          ren["dom"] = Math.Max(2, Convert.ToInt32(ff.SelectedRow["dom"]));
          ren["titre"] = ff.SelectedRow["nom"];
          ren["taux"] = dataSet.Tables[0].Rows[0]["taux"];
          ren["autotxttxt"] = false;
          ren["fraisfac"] = true;
          dataSet.Tables[0].Rows.Add(ren);
        }
        else
          ren = renk[0];
        // The new row is tied to its master only through section 2 and sendetail; its dom is
        // empty.
        DataRow rslot = dataSet.Tables[1].NewRow();
        rslot["section"] = 2;
        rslot["sendetail"] = ff.BankSearchBox.Text.TrimEnd();
        rslot["order_num"] = 0;
        rslot["dom"] = "";
        rslot["WeekCds"] = 0;
        rslot["ident"] = Api.Ident();
        rslot["banccompte"] = dataSet.Tables[0].Rows[0]["banccompte"];
        rslot["banccpt"] = dataSet.Tables[0].Rows[0]["banccpt"];
        rslot["jour"] = DateTime.Today;
        rslot["banc_dat"] = ff.DateInput.Value;
        rslot["intfix"] = ff.AmountInput.Value;
        rslot["autotxt"] = true;
        rslot["memo"] = 0;
        rslot["recu"] = 0;
        rslot["autotxttxt"] = false;
        rslot["taux"] = dataSet.Tables[0].Rows[0]["taux"];
        rslot["devise"] = "";
        rslot["semvar"] = "";
        dataSet.Tables[1].Rows.Add(rslot);
        // After totals are recomputed, the grid row bound to the master row is selected so the new
        // entry is visible.
        RecalculateMasterTotals();
        foreach (DataGridViewRow row in detailGrids.GridMaster.Rows)
        {
          DataRowView rr = (DataRowView)row.DataBoundItem;
          if (rr.Row == ren)
          {
            detailGrids.GridMaster.CurrentCell = row.Cells[0];
            break;
          }
        }
      }
    }

    private bool HasUnsavedChanges()
    {
      if (isInitialized || !saveButton.Enabled)
        return false;
      // Termine le row en cours d'edition
      detailGrids.EndCurrentEdit();
      // Every table is scanned, and the first Added or Modified row ends the scan; Deleted rows do
      // not count.
      foreach (DataTable t in dataSet.Tables)
      {
        foreach (DataRow dr in t.Rows)
        {
          if (dr.RowState == DataRowState.Modified || dr.RowState == DataRowState.Added)
          {
            return true;
          }
        }
      }
      return false;
    }

    private void OnFormClosing(object sender, FormClosingEventArgs e)
    {
      if (HasUnsavedChanges())
      {
        // A No answer cancels the close and keeps the edits; Yes closes without saving.
        if (!Dialogs.AnswerYesNo(Api.Iif_langue(Globals.Langue, 8)))
          e.Cancel = true;
      }
    }

    private void OnCloseButtonClick(object sender, EventArgs e)
    {
      this.Close();
    }

    private void OnSaveButtonClick(object sender, EventArgs e)
    {
      // With nothing to save, the button only closes the form.
      if (!HasUnsavedChanges())
        this.Close();
      else
      {
        MercatorSqlConnection SqlConnection = new MercatorSqlConnection(Globals.RepDataValue, true);
        // If no connection could be opened, nothing is written and the form stays open.
        if (SqlConnection.Connection == null)
          return;

        // TransTypSql -> BeginTrans
        using (SqlTransaction SqlTrans = SqlConnection.Connection.BeginTransaction())
        {
          // Suppression des operations dans domiciliation
          string sql = "DELETE FROM domiciliation";
          using (SqlCommand SqlCmd = new SqlCommand(sql, SqlConnection.Connection, SqlTrans))
          {
            if (!Api.SqlExec(SqlCmd))
            {
              Api.SafeRollback(SqlTrans);
              SqlConnection.Connection.Close();
              SqlConnection.Connection.Dispose();
              return;
            }
            // bankReference runs once per row of tables 0 and 1, with one parameter per column
            // named by the lowercased column name.
            SqlCmd.CommandText = bankReference;
            for (int i = 0; i <= 1; i++)
            {
              DataTable t = dataSet.Tables[i];
              foreach (DataRow dr in t.Rows)
              {
                foreach (DataColumn dc in t.Columns)
                {
                  SqlParameter param = SqlCmd.Parameters.Add(new SqlParameter("@" + dc.ColumnName.ToLower(), dr[dc.ColumnName]));
                }
                if (!Api.SqlExec(SqlCmd))
                {
                  Api.SafeRollback(SqlTrans);
                  SqlConnection.Connection.Close();
                  SqlConnection.Connection.Dispose();
                  return;
                }
                // Parameters are cleared so the next row does not add a second parameter with the
                // same name.
                SqlCmd.Parameters.Clear();
              }
            }

            SqlCmd.CommandText = "INSERT INTO domiciliation VALUES (@section, @sendetail, @order_num, @dom, @WeekCds, @ident, @banccompte, @banccpt, @jour, @banc_dat, @intfix, @autotxt, @memo, @recu, @devise, @fraisfac, @autotxttxt, @semvar)";
            // Only rows of table 1 with a non-empty dom are inserted, so a row added by
            // OnItemDialogClick is skipped unless its dom is filled in later.
            foreach (DataRow dr in dataSet.Tables[1].Select("Not dom Is Null  and Len(dom)>0"))
            {
              // Each parameter takes the row's column of the same name, as in the loop above.
              foreach (DataColumn dc in dataSet.Tables[1].Columns)
                SqlCmd.Parameters.AddWithValue("@" + dc.ColumnName, dr[dc]);
              if (!Api.SqlExec(SqlCmd))
              {
                Api.SafeRollback(SqlTrans);
                SqlConnection.Connection.Close();
                SqlConnection.Connection.Dispose();
                return;
              }
              SqlCmd.Parameters.Clear();
            }
          }

          // TransTypSql -> CommitTrans
          SqlTrans.Commit();
          SqlConnection.Connection.Close();
          SqlConnection.Connection.Dispose();
          // Marks the data as saved so OnFormClosing lets the form close without asking.
          isInitialized = true;
          // Closing runs OnFormClosing, which now finds no unsaved changes and does not prompt.
          this.Close();
        }
      }
    }


    #endregion
  }

}
