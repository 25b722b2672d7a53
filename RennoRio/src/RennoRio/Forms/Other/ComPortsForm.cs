/*
 * A Windows Forms dialog for editing port settings that are kept in Globals.ParamPosMap under one
 * fixed key prefix followed by a number from 1 to 99. Each setting is a comma-separated string: on
 * load FillRow splits each present entry into a row of an in-memory DataTable bound to the grid,
 * and get_CmdPos joins a row back into a string, both for the connection test passed to Pos.Init
 * and for saving. SaveButton_Click runs one SQL transaction that deletes stored entries whose
 * number no longer appears as a row id and writes every row with a nonzero id, and only after
 * commit updates the map. HasChanges, fed by the rowsDeleted and saved flags and by DataTable row
 * states, decides whether closing asks for confirmation.
 */
using DevComponents.DotNetBar.Controls;
using MercatorApi;
using MercatorPos;
using RennoRio.BoutonsPro;
using RennoRio.GridPro;
using RennoRio.Interfaces;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace RennoRio.Forms.Other
{
  public class ComPortsForm : RennoRio._BaseClasses.BaseForm, IExternalForm
  {
    /// <summary>
    /// Built in ComPortsForm_Load with one row per stored entry, bound to the grid, and read by the
    /// connection test and by saving.
    /// </summary>
    private DataTable comPortsTable;
    /// <summary>
    /// Set by DeleteItem_Execute, because DataRowCollection.Remove drops the row entirely, so no
    /// Deleted row state remains for HasChanges to find.
    /// </summary>
    private bool rowsDeleted;
    /// <summary>
    /// Set after a successful save so that the FormClosing raised by the following Close does not
    /// prompt again.
    /// </summary>
    private bool saved;
    private System.ComponentModel.IContainer components = null;
    private RennoRio.BoutonsPro.BleuPro buttonsPanel;
    private RennoRio.BoutonsPro.ButtonXPro saveButton;
    private RennoRio.BoutonsPro.ButtonXPro cancelButton;
    private RennoRio.BoutonsPro.ButtonXPro addButton;
    private RennoRio.BoutonsPro.ButtonItemPro deleteItem;
    private RennoRio.BoutonsPro.ButtonItemPro addRowItem;
    private RennoRio.GridPro.DataGridViewXPro grid;

    public ComPortsForm()
    {
      this.InitializeComponent();

      this.buttonsPanel.AutomateLayout();

      // ---------------------------------------------------------
      // Locutions
      // ---------------------------------------------------------
      this.Text = _Divers.Iif_langue(Globals.Langue, "Port com", "Com port", "Connexions télé Com");
    }

    /// <summary>
    /// Builds the table from the map, then defines the grid columns by hand and wires the grid
    /// events; the columns bind to table columns through DataPropertyName.
    /// </summary>
    private void ComPortsForm_Load(object sender, EventArgs e)
    {
      this.comPortsTable = new DataTable();

      DataColumn dc;
      dc = this.comPortsTable.Columns.Add("c17bfa871651086619d96a521e64eb231", typeof(System.Int32)); // id
      dc = this.comPortsTable.Columns.Add("c25b98b4d2655549d12f0d93a4de607ab", typeof(System.String)); // port
      dc = this.comPortsTable.Columns.Add("cf718e2dae2ccb7a86283b138afd7ddd3", typeof(System.String)); // baud
      dc = this.comPortsTable.Columns.Add("c470ea537a172a1749497edd75f7959d0", typeof(System.String)); // data bits
      dc = this.comPortsTable.Columns.Add("c90159d3f851d4ded405fbdc468f2d396", typeof(System.String)); // parity
      dc = this.comPortsTable.Columns.Add("cfdcfecb8be723fa9011b0f63199c0f70", typeof(System.String)); // stop bits

      // Numbers with no entry are skipped, so stored numbers 1, 4 and 7 give three rows with ids
      // 1, 4 and 7, in ascending order.
      for (int i = 1; i <= 99; i++)
      {
        String key = i.ToString();

        if (Globals.ParamPosMap.ContainsKey("c63eb5183f0b0002e2107118cf6281f97" + key))// Com1 à 99 définis
        {
          DataRow dr = this.comPortsTable.NewRow();
          FillRow(i, Globals.ParamPosMap["c63eb5183f0b0002e2107118cf6281f97" + key], dr);
          this.comPortsTable.Rows.Add(dr);
        }
      }
      // Marks the loaded rows Unchanged; without this every loaded row would stay Added and
      // HasChanges would always report changes.
      this.comPortsTable.AcceptChanges();

      //Configuration de la grille.
      DataGridViewXPro clonegrid = grid;
      clonegrid.AutoGenerateColumns = false;
      // Overrides the designer's false, so the grid shows a new-row placeholder whose defaults
      // come from Grid_DefaultValuesNeeded.
      clonegrid.AllowUserToAddRows = true;
      clonegrid.AllowFilter = false;

      clonegrid.DataSource = this.comPortsTable;

      //----------------------------------------- _ID_
      DataGridViewIntegerInputColumn col_id = new DataGridViewIntegerInputColumn();
      col_id.Name = "c17bfa871651086619d96a521e64eb231";
      col_id.HeaderText = "Id";
      col_id.Width = 40;
      col_id.DataPropertyName = "c17bfa871651086619d96a521e64eb231";
      col_id.MinValue = 0;
      // Ids range from 0 to 99, matching the stored key numbers; 0 is the default for new rows and
      // marks a row that is neither tested nor saved.
      col_id.MaxValue = 99;
      col_id.ShowUpDown = true;
      clonegrid.Columns.Add(col_id);

      //----------------------------------------- _PORT_
      DataGridViewComboBoxExColumn col_port = new DataGridViewComboBoxExColumn();
      col_port.Name = "c25b98b4d2655549d12f0d93a4de607ab";
      col_port.HeaderText = "Port";
      col_port.DataPropertyName = "c25b98b4d2655549d12f0d93a4de607ab";
      // Items are lowercase, matching FillRow's lowering of loaded strings, so a stored "COM3"
      // shows as the item "com3".
      this.FillComboColumn(col_port, "com1,com2,com3,com4,com5,com6,com7,com8,com9,com10,com11,com12,com13,com14,com15,com16,com17,com18,com19,com20,com21,com22,com23,com24,com25,com26,com27,com28,com29,com30,com31,com32,com33,com34,com35,com36,com37,com38,com39,com40,com41,com42,com43,com44,com45,com46,com47,com48,com49,com50,com51,com52,com53,com54,com55,com56,com57,com58,com59,com60,com61,com62,com63,com64,com65,com66,com67,com68,com69,com70,com71,com72,com73,com74,com75,com76,com77,com78,com79,com80,com81,com82,com83,com84,com85,com86,com87,com88,com89,com90,com91,com92,com93,com94,com95,com96,com97,com98,com99,vcom1,vcom2,vcom3,vcom4,vcom5,vcom6,vcom7,vcom8,vcom9,vcom10,vcom11,vcom12,vcom13,vcom14,vcom15,vcom16,vcom17,vcom18,vcom19,vcom20,vcom21,vcom22,vcom23,vcom24,vcom25,vcom26,vcom27,vcom28,vcom29,vcom30,vcom31,vcom32,vcom33,vcom34,vcom35,vcom36,vcom37,vcom38,vcom39,vcom40,vcom41,vcom42,vcom43,vcom44,vcom45,vcom46,vcom47,vcom48,vcom49,vcom50,vcom51,vcom52,vcom53,vcom54,vcom55,vcom56,vcom57,vcom58,vcom59,vcom60,vcom61,vcom62,vcom63,vcom64,vcom65,vcom66,vcom67,vcom68,vcom69,vcom70,vcom71,vcom72,vcom73,vcom74,vcom75,vcom76,vcom77,vcom78,vcom79,vcom80,vcom81,vcom82,vcom83,vcom84,vcom85,vcom86,vcom87,vcom88,vcom89,vcom90,vcom91,vcom92,vcom93,vcom94,vcom95,vcom96,vcom97,vcom98,vcom99");
      col_port.Width = 60;
      int iCol_Port = clonegrid.Columns.Add(col_port);

      //----------------------------------------- _BAUD_
      DataGridViewComboBoxExColumn col_baud = new DataGridViewComboBoxExColumn();
      col_baud.Name = "cf718e2dae2ccb7a86283b138afd7ddd3";
      col_baud.HeaderText = "Baud";
      col_baud.DataPropertyName = "cf718e2dae2ccb7a86283b138afd7ddd3";
      // Items keep the order given here, so the drop-down lists 57600 before 9600.
      this.FillComboColumn(col_baud, "57600,115200,19200,56000,9600");
      col_baud.Width = 60;
      int iCol_Baud = clonegrid.Columns.Add(col_baud);

      //----------------------------------------- _DATA BITS
      DataGridViewComboBoxExColumn col_data = new DataGridViewComboBoxExColumn();
      col_data.Name = "c470ea537a172a1749497edd75f7959d0";
      col_data.HeaderText = "Data bits";
      col_data.DataPropertyName = "c470ea537a172a1749497edd75f7959d0";
      this.FillComboColumn(col_data, "7,8");
      col_data.Width = 60;
      int iCol_Data = clonegrid.Columns.Add(col_data);

      //----------------------------------------- _PARITY
      DataGridViewComboBoxExColumn col_parity = new DataGridViewComboBoxExColumn();
      col_parity.Name = "c90159d3f851d4ded405fbdc468f2d396";
      col_parity.HeaderText = "Parity";
      col_parity.DataPropertyName = "c90159d3f851d4ded405fbdc468f2d396";
      this.FillComboColumn(col_parity, "n,o,e,m,s");
      col_parity.Width = 60;
      clonegrid.Columns.Add(col_parity);

      //----------------------------------------- _STOP BITS
      DataGridViewComboBoxExColumn col_stop = new DataGridViewComboBoxExColumn();
      col_stop.Name = "cfdcfecb8be723fa9011b0f63199c0f70";
      col_stop.HeaderText = "Stop bits";
      col_stop.DataPropertyName = "cfdcfecb8be723fa9011b0f63199c0f70";
      // The cell holds "1" or "2"; get_CmdPos turns this back into the token that is written.
      this.FillComboColumn(col_stop, "1,2");
      col_stop.Width = 80;
      clonegrid.Columns.Add(col_stop);

      // Unbound button column that starts the connection test; its enabled state is recomputed for
      // each cell just before painting.
      DataGridViewHidableButtonXColumn colChk = new DataGridViewHidableButtonXColumn();
      colChk.Name = "c26d4792600e0af114fd37cf3f27d5264";
      colChk.DefaultCellStyle.Font = new Font("Arial", 6);
      colChk.UseColumnTextForButtonValue = true;
      colChk.Text = _Divers.Iif_langue(Globals.Langue, "Connexion", "Connection", "Conexión");
      colChk.Width = 60;
      colChk.HeaderText = "";
      colChk.BeforeCellPaint += new EventHandler<BeforeCellPaintEventArgs>(this.ConnectionColumn_BeforeCellPaint);
      clonegrid.Columns.Add(colChk);

      clonegrid.DefaultValuesNeeded += new DataGridViewRowEventHandler(this.Grid_DefaultValuesNeeded);
      clonegrid.CellSuperClick += new CellSuperClickHandler(this.Grid_CellSuperClick);
      // After an id edit this handler repaints the row's button cell, so the enabled state follows
      // the new id at once.
      clonegrid.CellValidated += new DataGridViewCellEventHandler(this.Grid_CellValidated);
    }

    /// <summary>
    /// Only an edit in the id column triggers the repaint; other columns do not affect whether the
    /// button is enabled.
    /// </summary>
    private void Grid_CellValidated(object sender, DataGridViewCellEventArgs e)
    {
      if (e.RowIndex >= 0 && e.ColumnIndex >= 0)
      {
        if (this.grid.Columns[e.ColumnIndex].Name == "c17bfa871651086619d96a521e64eb231"
          && this.grid.CurrentRow != null)
        {
          // Il s'agit de la colonne "_Id_" et la DataGridView a une ligne en cours
          this.grid.InvalidateCell(this.grid.Columns["c26d4792600e0af114fd37cf3f27d5264"].Index, e.RowIndex);
        }
      }
    }

    /// <summary>
    /// Enabled is set on the column, not the cell, just before each cell paints, so each row's
    /// button is drawn with the state computed for that row.
    /// </summary>
    private void ConnectionColumn_BeforeCellPaint(object sender, BeforeCellPaintEventArgs e)
    {
      DataGridViewHidableButtonXColumn c = sender as DataGridViewHidableButtonXColumn;
      if (c != null)
      {
        if (e.RowIndex < 0)
        {
          if (e.RowIndex < this.comPortsTable.Rows.Count)
          {
            c.Enabled = false;
            return;
          }
        }

        int rowIndex = Api.DataGridViewRowToDataTableRowIndex(this.grid.Rows[e.RowIndex]);

        // Enabled only when the grid row maps to a table row and its id is present and above zero,
        // so a new row with the default id 0 shows a disabled button until the user gives it an
        // id.
        c.Enabled = (rowIndex >= 0 && rowIndex < this.comPortsTable.Rows.Count && this.grid.Rows[e.RowIndex].Cells["c17bfa871651086619d96a521e64eb231"].Value != System.DBNull.Value && Convert.ToInt32(this.grid.Rows[e.RowIndex].Cells["c17bfa871651086619d96a521e64eb231"].Value) > 0);
      }
    }

    /// <summary>
    /// Runs the connection test for the clicked button when its row has a positive id, using the
    /// settings of the table row mapped from the current row.
    /// </summary>
    private void Grid_CellSuperClick(object sender, DataGridViewCellEventArgs e)
    {
      if (e.RowIndex >= 0)
      {
        if (e.ColumnIndex >= 0)
        {
          if (this.grid.Columns[e.ColumnIndex].Name == "c26d4792600e0af114fd37cf3f27d5264" && this.grid.CurrentRow != null)
          {
            if (this.grid.Rows[e.RowIndex].Cells["c17bfa871651086619d96a521e64eb231"].Value != System.DBNull.Value)
            {
              if (Convert.ToInt32(this.grid.Rows[e.RowIndex].Cells["c17bfa871651086619d96a521e64eb231"].Value) > 0)
              {
                int rowIndex = Api.DataGridViewCurrentRowToDataTableRowIndex(this.grid);
                if (rowIndex >= 0)
                {
                  if (rowIndex < this.comPortsTable.Rows.Count)
                  {
                    // Pos.Init receives "Id" plus the id, such as "Id3", and the string from
                    // get_CmdPos; either outcome is reported to the user in a Dialogs.Stop box
                    // naming the id.
                    if (Pos.Init("Id" + this.grid.Rows[e.RowIndex].Cells["c17bfa871651086619d96a521e64eb231"].Value.ToString(), get_CmdPos(this.comPortsTable.Rows[rowIndex])))
                      Dialogs.Stop(String.Format("Connexion à la com {0} réussie.", this.grid.Rows[e.RowIndex].Cells["c17bfa871651086619d96a521e64eb231"].Value));
                    else
                      Dialogs.Stop(String.Format("Connexion à la com {0} impossible, vérifier les paramètres du port et le matériel correspondant ({1}).", this.grid.Rows[e.RowIndex].Cells["c17bfa871651086619d96a521e64eb231"].Value, _Divers.Iif_langue(Globals.Langue, "terminal", "terminal", "terminal")));
                  }
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Used for every combo column despite the parameter name; each comma-separated item becomes a
    /// TorlevikComboItem whose ID and text are the same string, so the cell value stored in the
    /// table is that string itself.
    /// </summary>
    private void FillComboColumn(DevComponents.DotNetBar.Controls.DataGridViewComboBoxExColumn col_port, string strItems)
    {
      List<RennoRio._BaseClasses.TorlevikComboItem> liste = new List<RennoRio._BaseClasses.TorlevikComboItem>();

      string[] coms = strItems.Split(',');
      foreach (string com in coms)
        liste.Add(new RennoRio._BaseClasses.TorlevikComboItem(com, com));

      col_port.ValueMember = "ID";
      col_port.DisplayMember = "Text";
      col_port.DataSource = liste;
      // DropDownList keeps users from typing values that are not in the list.
      col_port.DropDownStyle = ComboBoxStyle.DropDownList;
    }

    /// <summary>
    /// Fills a row from a stored string; an empty or null string falls back to a fixed default
    /// string before parsing.
    /// </summary>
    private void FillRow(Int32 id, string cmd, DataRow row)
    {
      row["c17bfa871651086619d96a521e64eb231"] = id;

      // Lowercasing makes loaded values match the lowercase combo items.
      if (String.IsNullOrEmpty(cmd))
        cmd = "com1,57600,8,n,1,?";
      else
        cmd = cmd.ToLower();

      // Fields are taken by position, and missing trailing fields leave their columns DBNull:
      // "com2,9600" fills only port and baud.
      string[] attrs = cmd.Split(',');

      if (attrs.Length >= 1)
        row["c25b98b4d2655549d12f0d93a4de607ab"] = attrs[0];
      if (attrs.Length >= 2)
        row["cf718e2dae2ccb7a86283b138afd7ddd3"] = attrs[1];
      if (attrs.Length >= 3)
        row["c470ea537a172a1749497edd75f7959d0"] = attrs[2];
      if (attrs.Length >= 4)
        row["c90159d3f851d4ded405fbdc468f2d396"] = attrs[3];
      // The fifth field becomes "2" only when it equals the one token that get_CmdPos writes for a
      // value other than "1"; any other text becomes "1", and fields past the fifth are ignored.
      if (attrs.Length >= 5)
        row["cfdcfecb8be723fa9011b0f63199c0f70"] = ((attrs[4] == "caf3400a08f9cf74d200f70c4d77a98a3") ? "2" : "1");
    }

    /// <summary>
    /// Always emits five comma-separated fields in order port, baud, data bits, parity, stop bits,
    /// with a fixed fallback token for each null or DBNull column, so a partly filled row still
    /// yields a complete string.
    /// </summary>
    private String get_CmdPos(DataRow row)
    {
      StringBuilder sb = new StringBuilder();

      if (row["c25b98b4d2655549d12f0d93a4de607ab"] == null || row["c25b98b4d2655549d12f0d93a4de607ab"] == System.DBNull.Value)
      { sb.Append("c3b221b3cb2c8c27f3625bf2aa0c00598"); }
      else
      { sb.AppendFormat("{0}", row["c25b98b4d2655549d12f0d93a4de607ab"]); }

      if (row["cf718e2dae2ccb7a86283b138afd7ddd3"] == null || row["cf718e2dae2ccb7a86283b138afd7ddd3"] == System.DBNull.Value)
      { sb.Append(",c6b7dfc5cce0358f5015a5caa07b7c90a"); }
      else
      { sb.AppendFormat(",{0}", row["cf718e2dae2ccb7a86283b138afd7ddd3"]); }

      if (row["c470ea537a172a1749497edd75f7959d0"] == null || row["c470ea537a172a1749497edd75f7959d0"] == System.DBNull.Value)
      { sb.Append(",cb8ac44c8d294ad66751dcc54b2c8e456"); }
      else
      { sb.AppendFormat(",{0}", row["c470ea537a172a1749497edd75f7959d0"]); }

      if (row["c90159d3f851d4ded405fbdc468f2d396"] == null || row["c90159d3f851d4ded405fbdc468f2d396"] == System.DBNull.Value)
      { sb.Append(",caf3400a08f9cf74d200f70c4d77a98a3"); }
      else
      { sb.AppendFormat(",{0}", row["c90159d3f851d4ded405fbdc468f2d396"].ToString()); }

      // Stop bits "1" maps to one token and any other value to the token FillRow reads back as
      // "2", so loading and saving round-trip both choices.
      if (row["cfdcfecb8be723fa9011b0f63199c0f70"] == null || row["cfdcfecb8be723fa9011b0f63199c0f70"] == System.DBNull.Value)
      { sb.Append(",c82a7ba1a53a0f8d8808346f2404710c6"); }
      else
      { sb.AppendFormat(",{0}", (row["cfdcfecb8be723fa9011b0f63199c0f70"].ToString() == "1") ? "c82a7ba1a53a0f8d8808346f2404710c6" : "caf3400a08f9cf74d200f70c4d77a98a3"); }

      return sb.ToString();

    }

    /// <summary>
    /// Defaults shown in the grid's new-row placeholder, the same values AddRowItem_Execute uses;
    /// the id "0" keeps the row out of the save until a positive id is entered.
    /// </summary>
    private void Grid_DefaultValuesNeeded(object sender, DataGridViewRowEventArgs e)
    {
      //Valeurs par défaut à l'ajout d'une ligne
      e.Row.Cells["c17bfa871651086619d96a521e64eb231"].Value = "0";
      e.Row.Cells["c25b98b4d2655549d12f0d93a4de607ab"].Value = "com1";
      e.Row.Cells["cf718e2dae2ccb7a86283b138afd7ddd3"].Value = "9600";
      e.Row.Cells["c470ea537a172a1749497edd75f7959d0"].Value = "8";
      e.Row.Cells["c90159d3f851d4ded405fbdc468f2d396"].Value = "n";
      e.Row.Cells["cfdcfecb8be723fa9011b0f63199c0f70"].Value = "1";
    }

    /// <summary>
    /// Adds a defaulted row directly to the table; its Added state makes HasChanges true.
    /// </summary>
    private void AddRowItem_Execute(object sender, EventArgs e)
    {
      DataRow dr = this.comPortsTable.NewRow();
      dr["c17bfa871651086619d96a521e64eb231"] = "0";
      dr["c25b98b4d2655549d12f0d93a4de607ab"] = "com1";
      dr["cf718e2dae2ccb7a86283b138afd7ddd3"] = "9600";
      dr["c470ea537a172a1749497edd75f7959d0"] = "8";
      dr["c90159d3f851d4ded405fbdc468f2d396"] = "n";
      dr["cfdcfecb8be723fa9011b0f63199c0f70"] = "1";
      this.comPortsTable.Rows.Add(dr);
    }

    /// <summary>
    /// Removes the table row behind the first selected cell; the designer sets MultiSelect to
    /// false, so at most one row is selected.
    /// </summary>
    private void DeleteItem_Execute(object sender, EventArgs e)
    {
      DataTable dt = (DataTable)this.grid.DataSource;

      if (this.grid.SelectedCells != null)
      {
        if (this.grid.SelectedCells.Count > 0)
        {
          // Skips a selected grid row whose index is past the table's row count, such as the
          // new-row placeholder.
          if (this.grid.SelectedCells[0].RowIndex < dt.Rows.Count)
          {
            int rowIndex = Api.DataGridViewRowToDataTableRowIndex(this.grid.Rows[this.grid.SelectedCells[0].RowIndex]);
            if (rowIndex >= 0 && rowIndex < dt.Rows.Count)
            {
              this.rowsDeleted = true;
              dt.Rows.Remove(dt.Rows[rowIndex]);
            }
          }
        }
      }
    }

    /// <summary>
    /// Decides whether there is unsaved work: none once saved or while the save button is disabled,
    /// otherwise any removal or any Added or Modified row.
    /// </summary>
    private bool HasChanges()
    {
      if (saved || !saveButton.Enabled) { return false; }

      if (this.rowsDeleted)
      { return true; }

      foreach (DataRow dr in this.comPortsTable.Rows)
      {
        if (dr.RowState == DataRowState.Added || dr.RowState == DataRowState.Modified) { return true; } // Une ligne au moins a été ajoutée ou modifiée
      }
      return false;
    }

    private void CancelButton_Click(object sender, EventArgs e)
    {
      this.Close();
    }

    /// <summary>
    /// Closes without writing when HasChanges is false; on a connection or command failure it
    /// returns with the form still open and the map unchanged.
    /// </summary>
    private void SaveButton_Click(object sender, EventArgs e)
    {
      if (!HasChanges())
      {
        this.Close();
        return;
      }

      // Numbers deleted from the store are collected here and removed from the map only after the
      // transaction commits.
      List<String> removedKeys = new List<String>();

      using (MercatorSqlConnection connection = new MercatorSqlConnection(Globals.RepDataValue, true))
      {
        if (connection.Connection == null) { return; }

        using (SqlTransaction transaction = connection.Connection.BeginTransaction())
        {
          using (SqlCommand command = new SqlCommand("cca11eba4d9525a22e0176fab8ae012ca", connection.Connection, transaction))
          {
            // First pass: each number present in the map but missing from every row id is sent
            // through the first command, for example when the row with id 4 was deleted.
            for (int i = 1; i <= 99; i++)
            {
              String key = i.ToString();

              if (Globals.ParamPosMap.ContainsKey("c63eb5183f0b0002e2107118cf6281f97" + key))// Com1 à 99 définis
              {
                // DataTable.Select filter on the id column, such as the id column name followed by
                // "=4".
                if (this.comPortsTable.Select("c17bfa871651086619d96a521e64eb231=" + key).Length == 0)
                {
                  removedKeys.Add(key);
                  command.Parameters.Add("@c693312eff524b5a235441abd763fcd2b", System.Data.SqlDbType.Char).Value = "c63eb5183f0b0002e2107118cf6281f97" + key;
                  command.Parameters.Add("@cb3e2d4b72f7fc6ba38cbaf7cfb36ab4c", System.Data.SqlDbType.Char).Value = Forms.Param.ParamOptionsForm.ParamPosStem();

                  if (!Api.SqlExec(command)) { Api.SafeRollback(transaction); return; }
                  // Parameters are cleared so the same command object can be reused with fresh
                  // values for the next key.
                  command.Parameters.Clear();
                }
              }
            }

            // Second pass reuses the command with the second text and writes every row whose id is
            // set and nonzero, changed or not.
            command.CommandText = "c687a62b20f5a8f6bd522671c945d1b06";
            foreach (DataRow dr in comPortsTable.Rows)
            {
              if (dr["c17bfa871651086619d96a521e64eb231"] != System.DBNull.Value && Convert.ToInt32(dr["c17bfa871651086619d96a521e64eb231"]) != 0)
              {
                command.Parameters.Add("@c693312eff524b5a235441abd763fcd2b", System.Data.SqlDbType.Char).Value = "c63eb5183f0b0002e2107118cf6281f97" + dr["c17bfa871651086619d96a521e64eb231"].ToString();
                command.Parameters.Add("@cb3e2d4b72f7fc6ba38cbaf7cfb36ab4c", System.Data.SqlDbType.Char).Value = Forms.Param.ParamOptionsForm.ParamPosStem();
                command.Parameters.Add("@c50402facfb7c6162ed3ee3bb34b0a9d3", System.Data.SqlDbType.Char).Value = this.get_CmdPos(dr);

                if (!Api.SqlExec(command)) { Api.SafeRollback(transaction); return; }
                command.Parameters.Clear();
              }
            }
          }
          //Validation de la transaction
          transaction.Commit();
        }
      }

      // The in-memory map is brought in line with what was committed: deleted numbers first, then
      // each written row through UpdateParamPos.
      foreach (String str in removedKeys)
        Globals.ParamPosMap.Remove("c63eb5183f0b0002e2107118cf6281f97" + str);

      foreach (DataRow dr in this.comPortsTable.Rows)
      {
        if (dr["c17bfa871651086619d96a521e64eb231"] != System.DBNull.Value && Convert.ToInt32(dr["c17bfa871651086619d96a521e64eb231"]) != 0)
        {
          Globals.MainInstance.UpdateParamPos("c63eb5183f0b0002e2107118cf6281f97" + dr["c17bfa871651086619d96a521e64eb231"].ToString(), this.get_CmdPos(dr));
        }
      }

      // Prevents the FormClosing prompt that Close would otherwise raise.
      this.saved = true;
      this.Close();
    }

    /// <summary>
    /// Any close, including from the cancel button, asks a yes/no question while HasChanges is
    /// true, and answering no keeps the form open.
    /// </summary>
    private void ComPortsForm_FormClosing(object sender, FormClosingEventArgs e)
    {
      if (HasChanges())
      {
        if (!Dialogs.AnswerYesNo(Api.Iif_langue(Globals.Langue, 8)))
        {
          e.Cancel = true;
        }
      }
    }

    /// <summary>
    /// Disposes the designer's component container, which owns the grid.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Designer layout: the grid is created with user row adding off (Load turns it on), and the
    /// delete and add-row items sit as sub-items of the add button.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
      System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ComPortsForm));
      this.buttonsPanel = new RennoRio.BoutonsPro.BleuPro();
      this.saveButton = new RennoRio.BoutonsPro.ButtonXPro();
      this.cancelButton = new RennoRio.BoutonsPro.ButtonXPro();
      this.addButton = new RennoRio.BoutonsPro.ButtonXPro();
      this.deleteItem = new RennoRio.BoutonsPro.ButtonItemPro();
      this.addRowItem = new RennoRio.BoutonsPro.ButtonItemPro();
      this.grid = new RennoRio.GridPro.DataGridViewXPro(this.components);
      this.buttonsPanel.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
      this.SuspendLayout();
      // 
      // buttonsPanel
      // 
      this.buttonsPanel.Controls.Add(this.saveButton);
      this.buttonsPanel.Controls.Add(this.cancelButton);
      this.buttonsPanel.Controls.Add(this.addButton);
      this.buttonsPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.buttonsPanel.Location = new System.Drawing.Point(0, 195);
      this.buttonsPanel.Name = "c473fd1d01f69f0d91864724466810a8b";
      this.buttonsPanel.PrefUserName = null;
      this.buttonsPanel.Size = new System.Drawing.Size(493, 58);
      this.buttonsPanel.TabIndex = 2;
      // 
      // saveButton
      // 
      this.saveButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
      this.saveButton.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.saveButton.Image = StringTable.Resources2.saveclose32;
      this.saveButton.Location = new System.Drawing.Point(278, 5);
      this.saveButton.Name = "c79a0386f432e170b974a130899090ef4";
      this.saveButton.Size = new System.Drawing.Size(120, 48);
      this.saveButton.SubItemsExpandWidth = 16;
      this.saveButton.TabIndex = 4;
      this.saveButton.Text = "Enregistrer et quitter";
      this.saveButton.TextE = "Save and quit";
      this.saveButton.TextN = "Guardar y salir";
      this.saveButton.Click += new System.EventHandler(this.SaveButton_Click);
      // 
      // cancelButton
      // 
      this.cancelButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
      this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.cancelButton.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.cancelButton.Image = StringTable.Resources2.cancelclose32;
      this.cancelButton.Location = new System.Drawing.Point(144, 5);
      this.cancelButton.Name = "c7e3260aada97dd1feeafa1e99c82d1ef";
      this.cancelButton.Size = new System.Drawing.Size(120, 48);
      this.cancelButton.SubItemsExpandWidth = 16;
      this.cancelButton.TabIndex = 3;
      this.cancelButton.Text = "Annuler";
      this.cancelButton.TextE = "Cancel";
      this.cancelButton.TextN = "Cancelar";
      this.cancelButton.Click += new System.EventHandler(this.CancelButton_Click);
      // 
      // addButton
      // 
      this.addButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
      this.addButton.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.addButton.Image = StringTable.Resources2.wrem32;
      this.addButton.Location = new System.Drawing.Point(12, 5);
      this.addButton.Name = "cb467f74f5375d53367f102332287b51c";
      this.addButton.Size = new System.Drawing.Size(120, 48);
      this.addButton.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.deleteItem,
            this.addRowItem});
      this.addButton.SubItemsExpandWidth = 16;
      this.addButton.TabIndex = 1;
      this.addButton.Text = "Ajouter";
      this.addButton.TextE = "Add";
      this.addButton.TextN = "Añadir";
      // 
      // deleteItem
      // 
      this.deleteItem.GlobalItem = false;
      this.deleteItem.Image = StringTable.Resources2.wrem16;
      this.deleteItem.Image32 = StringTable.Resources2.wrem32;
      this.deleteItem.Name = "cd4c0374794e5149b4f5f239d8de6199d";
      this.deleteItem.Text = "Ajouter";
      this.deleteItem.TextE = "Delete";
      this.deleteItem.TextN = "Suprimir";
      this.deleteItem.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.DeleteItem_Execute);
      // 
      // addRowItem
      // 
      this.addRowItem.GlobalItem = false;
      this.addRowItem.Image = StringTable.Resources2.wadd16;
      this.addRowItem.Image32 = StringTable.Resources2.wadd32;
      this.addRowItem.Name = "c23be9f3faa187fcf36c55c08e7cc5ad2";
      this.addRowItem.Text = "Ajouter une ligne en fin de tableau";
      this.addRowItem.TextE = "Add";
      this.addRowItem.TextN = "Añadir";
      this.addRowItem.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.AddRowItem_Execute);
      // 
      // grid
      // 
      this.grid.AllowFilter = false;
      this.grid.AllowUserToAddRows = false;
      this.grid.AllowUserToDeleteRows = false;
      this.grid.AllowUserToOrderColumns = true;
      this.grid.AutoEnterPressedIgnoredColumns = null;
      this.grid.BackgroundColor = System.Drawing.Color.White;
      dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
      dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
      dataGridViewCellStyle1.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
      dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
      dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
      dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
      this.grid.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
      this.grid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      this.grid.ColumnWhereEnterSimulatesClick = null;
      dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
      dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
      dataGridViewCellStyle2.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
      dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
      dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.ControlText;
      dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
      this.grid.DefaultCellStyle = dataGridViewCellStyle2;
      this.grid.Dock = System.Windows.Forms.DockStyle.Fill;
      this.grid.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(215)))), ((int)(((byte)(229)))));
      this.grid.Location = new System.Drawing.Point(0, 0);
      this.grid.MultiSelect = false;
      this.grid.Name = "cec7523cbaaea25ab4e7183a9bd7227ec";
      this.grid.PrefUserName = null;
      this.grid.Size = new System.Drawing.Size(493, 195);
      this.grid.TabIndex = 3;
      // 
      // ComPortsForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(493, 253);
      this.Controls.Add(this.grid);
      this.Controls.Add(this.buttonsPanel);
      this.DoubleBuffered = true;
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.Name = "c558ac6b8455ca333c7191ac276369834";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = "Connexions télé Com";
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ComPortsForm_FormClosing);
      this.Load += new System.EventHandler(this.ComPortsForm_Load);
      this.buttonsPanel.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
      this.ResumeLayout(false);

    }

    /// <summary>
    /// Explicit interface member that forwards to Form.Close, so FormClosing and its prompt still
    /// run.
    /// </summary>
    void IExternalForm.Close()
    {
      base.Close();
    }
    /// <summary>
    /// Explicit interface property that reads and writes the form's own Name.
    /// </summary>
    string IExternalForm.Name
    {
      get { return base.Name; }
      set { base.Name = value; }
    }
  }
}
