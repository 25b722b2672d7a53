/*
 * Builds a localised query and runs it to fill the action editor. Table 0 becomes the edited
 * actions table. Tables 2 and 3 give the title, table 4 gives column length limits, and table 1
 * feeds the group tree. Several combo boxes are filled from comma-separated localised lists or
 * from fixed code lists. The shared dataTable and the form's CurrencyManager link the load step to
 * EditMenuNew and EditMenuDuplicate. Those methods append rows with a generated key and move the
 * current position onto the new row.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Dialogs2;
using RennoRio._BaseClasses;
using RennoRio.Interfaces;
using RennoRio.MovableControls.Tools;

namespace RennoRio.Forms.Param
{
  public partial class ParamActionsForm : BaseForm, IExternalForm, IDisposable, IEditMenuNew, IEditMenuDuplicate, IEditMenuDelete, IEditMenuNewDuplicateDelete
  {
    private void ParamActionsForm_Load(
      object sender,
      EventArgs e)
    {
      if (this.colorPanel != null)
        this.colorPanel.BackColor = Globals.FormBackColorValue;
      // The query text is a format string filled with the current language, two language-chosen
      // values and a HelperInstance entry.
      string str = string.Format(StringPool.GetString(1428402), Globals.Langue, _Divers.Iif_langue(Globals.Langue, StringPool.GetString(539678), StringPool.GetString(539689), StringPool.GetString(539706)), _Divers.Iif_langue(Globals.Langue, StringPool.GetString(539719), StringPool.GetString(539738), StringPool.GetString(539755)), Globals.HelperInstance[StringPool.GetString(114697)]);
      string query = str;
      // The customizer may rewrite the query before it is sent. Its version is the one that runs.
      if (this.customizer is RennoRio.ICustomizers.IStringUpdater)
        query = ((RennoRio.ICustomizers.IStringUpdater) this.customizer).StringUpdate(query);
      DataSet ds = MercatorApi.Api.Zselect(Globals.RepData, query);
      // If no dataset comes back, only the action button is disabled. No combo is filled, nothing
      // is bound, and the FormLoadCustomize hook is skipped.
      if (ds == null)
      {
        this.actionButton.Enabled = false;
      }
      else
      {
        MercatorApi.Api.TrimEndDataSet(ds);
        // Reads Rows[0] of tables 3 and 2, so each must hold at least one row or an
        // IndexOutOfRangeException is thrown.
        this.titleText = StringPool.GetString(1429990) + ds.Tables[3].Rows[0][StringPool.GetString(107352)].ToString() + StringPool.GetString(276630) + ds.Tables[2].Rows[0][StringPool.GetString(107352)].ToString();
        this.dataTable = ds.Tables[0];
        // Clearing constraints drops any unique or primary keys, so rows added later by New or
        // Duplicate are not rejected on Rows.Add.
        this.dataTable.Constraints.Clear();
        // MaxLength comes from the single row of table 4. Assigning a longer string to these
        // columns then throws, which caps what bound editors can store.
        this.dataTable.Columns[StringPool.GetString(360823)].MaxLength = Convert.ToInt32(ds.Tables[4].Rows[0][StringPool.GetString(1430097)]);
        this.dataTable.Columns[StringPool.GetString(1430116)].MaxLength = Convert.ToInt32(ds.Tables[4].Rows[0][StringPool.GetString(1430127)]);
        this.dataTable.Columns[StringPool.GetString(1430146)].MaxLength = Convert.ToInt32(ds.Tables[4].Rows[0][StringPool.GetString(1430157)]);
        this.dataTable.Columns[StringPool.GetString(1430176)].MaxLength = Convert.ToInt32(ds.Tables[4].Rows[0][StringPool.GetString(1430187)]);
        this.dataTable.Columns[StringPool.GetString(114910)].MaxLength = Convert.ToInt32(ds.Tables[4].Rows[0][StringPool.GetString(1430206)]);
        // Accepting here marks the loaded rows Unchanged, so later edits and added rows stand
        // apart from the loaded data.
        this.dataTable.AcceptChanges();
        List<TorlevikComboItem> mercatorComboItemList1 = new List<TorlevikComboItem>();
        // The first entry carries an empty value, which leaves a "none" choice ahead of the module
        // entries.
        mercatorComboItemList1.Add(new TorlevikComboItem(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1430235), StringPool.GetString(1430246), StringPool.GetString(1430261)), ""));
        IEnumerator enumerator = Enum.GetValues(typeof (RennoRio.Sig._SigEnum)).GetEnumerator();
        try
        {
          while (enumerator.MoveNext())
          {
            RennoRio.Sig._SigEnum current = (RennoRio.Sig._SigEnum) enumerator.Current;
            // Only enum members for which SigByModule returns an object are listed. The stored
            // value is the member name, not its number.
            RennoRio.Sig.SigBase sigByModule = RennoRio.Sig._SigsStatic.SigByModule(current);
            if (sigByModule != null)
              mercatorComboItemList1.Add(new TorlevikComboItem(sigByModule.Caption[Globals.Langue], current.ToString()));
          }
        }
        finally
        {
          // The enumerator is disposed only when it implements IDisposable.
          IDisposable disposable = enumerator as IDisposable;
          if (disposable != null)
            disposable.Dispose();
        }
        this.firstComboBox.ValueMember = StringPool.GetString(9708);
        this.firstComboBox.DisplayMember = StringPool.GetString(9685);
        this.firstComboBox.DataSource = mercatorComboItemList1;
        string str1 = MercatorApi.Api.Iif_langue(Globals.Langue, StringPool.GetString(1430274), StringPool.GetString(1430321), StringPool.GetString(1430358));
        List<TorlevikComboItem> mercatorComboItemList2 = new List<TorlevikComboItem>();
        int num1 = 1;
        // Values are 1-based by position in the localised list. For a list "a,b,c" the values are
        // 1, 2 and 3, so every language's list must keep the same order and count.
        foreach (string str2 in str1.Split(','))
        {
          mercatorComboItemList2.Add(new TorlevikComboItem(str2, (short) num1));
          ++num1;
        }
        this.listCombo.ValueMember = StringPool.GetString(10197);
        this.listCombo.DisplayMember = StringPool.GetString(9685);
        this.listCombo.DataSource = mercatorComboItemList2;
        // InsertEmptyRow fills only the first two columns. The next line also blanks the grouping
        // column of that new top row.
        this.InsertEmptyRow(ds.Tables[1]);
        ds.Tables[1].Rows[0][StringPool.GetString(1430403)] = "";
        this.groupTree.ValueMember = StringPool.GetString(23601);
        this.groupTree.DisplayMembers = StringPool.GetString(507949);
        this.groupTree.GroupingMembers = StringPool.GetString(1430403);
        this.groupTree.DataSource = ds.Tables[1];
        this.groupTree.AdvTree.Columns[0].Width.Absolute = 75;
        // The second column takes the remaining width less 30. For a tree 400 wide, that is 400 -
        // 75 - 30 = 295.
        this.groupTree.AdvTree.Columns[1].Width.Absolute = this.groupTree.Width - this.groupTree.AdvTree.Columns[0].Width.Absolute - 30;
        this.groupTree.AdvTree.Columns[0].Text = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(694317), StringPool.GetString(1055893), StringPool.GetString(24450));
        this.groupTree.AdvTree.Columns[1].Text = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(353372), StringPool.GetString(670392), StringPool.GetString(353387));
        // The tree is enabled only when IsModuleSelnora returns true for the given module code.
        this.groupTree.Enabled = _Divers.IsModuleSelnora(StringPool.GetString(811452));
        this.layoutFileBox.DialogPrompt = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(216497), StringPool.GetString(1430424), StringPool.GetString(216529));
        this.layoutFileBox.ButtonCustom2.Visible = true;
        this.layoutFileBox.ButtonCustom2.Image = (Image) Resources2.tinyreportdesigner;
        this.layoutFileBox.Storage = BindableTextBoxFile.StorageEnum.Ask;
        // The second custom button on the file box runs EditLayout.
        this.layoutFileBox.ButtonCustom2Click += new EventHandler(this.EditLayout);
        string str3 = MercatorApi.Api.Iif_langue(Globals.Langue, StringPool.GetString(1430451), StringPool.GetString(1430500), StringPool.GetString(1430555));
        List<TorlevikComboItem> mercatorComboItemList3 = new List<TorlevikComboItem>();
        int num2 = 1;
        foreach (string str4 in str3.Split(','))
        {
          mercatorComboItemList3.Add(new TorlevikComboItem(str4, (short) num2));
          ++num2;
        }
        this.fourthComboBox.ValueMember = StringPool.GetString(10197);
        this.fourthComboBox.DisplayMember = StringPool.GetString(9685);
        this.fourthComboBox.DataSource = mercatorComboItemList3;
        string str5 = MercatorApi.Api.Iif_langue(Globals.Langue, StringPool.GetString(1430612), StringPool.GetString(1430669), StringPool.GetString(1430740));
        List<TorlevikComboItem> mercatorComboItemList4 = new List<TorlevikComboItem>();
        int num3 = 1;
        foreach (string str2 in str5.Split(','))
        {
          mercatorComboItemList4.Add(new TorlevikComboItem(str2, (short) num3));
          ++num3;
        }
        this.kindCombo.ValueMember = StringPool.GetString(10197);
        this.kindCombo.DisplayMember = StringPool.GetString(9685);
        this.kindCombo.DataSource = mercatorComboItemList4;
        List<TorlevikComboItem> mercatorComboItemList5 = new List<TorlevikComboItem>();
        // The first entry has empty text and value, so nothing is selected by default. Each later
        // entry pairs a localised caption with a fixed code.
        mercatorComboItemList5.Add(new TorlevikComboItem("", ""));
        mercatorComboItemList5.Add(new TorlevikComboItem(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1430809), StringPool.GetString(1430830), StringPool.GetString(1272302)), StringPool.GetString(1430855)));
        mercatorComboItemList5.Add(new TorlevikComboItem(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1272481), StringPool.GetString(1272532), StringPool.GetString(1272605)), StringPool.GetString(1430876)));
        mercatorComboItemList5.Add(new TorlevikComboItem(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1272333), StringPool.GetString(1272378), StringPool.GetString(1272427)), StringPool.GetString(1430897)));
        mercatorComboItemList5.Add(new TorlevikComboItem(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1430918), StringPool.GetString(1430959), StringPool.GetString(1431004)), StringPool.GetString(1431047)));
        mercatorComboItemList5.Add(new TorlevikComboItem(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1431068), StringPool.GetString(1431105), StringPool.GetString(1431146)), StringPool.GetString(1431183)));
        mercatorComboItemList5.Add(new TorlevikComboItem(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1213040), StringPool.GetString(1213101), StringPool.GetString(1213174)), StringPool.GetString(1431204)));
        mercatorComboItemList5.Add(new TorlevikComboItem(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1174065), StringPool.GetString(1337052), StringPool.GetString(1337052)), StringPool.GetString(1431225)));
        mercatorComboItemList5.Add(new TorlevikComboItem(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1431238), StringPool.GetString(1431249), StringPool.GetString(1167180)), StringPool.GetString(1336761)));
        this.seventhComboBox.ValueMember = StringPool.GetString(9708);
        this.seventhComboBox.DisplayMember = StringPool.GetString(9685);
        this.seventhComboBox.DataSource = mercatorComboItemList5;
        // The choice combo works on a copy, so its blank top row never enters the edited table.
        // Rows added afterwards by New or Duplicate do not appear in this copy.
        DataTable dataTable = this.dataTable.Copy();
        DataRow row = dataTable.NewRow();
        MercatorApi.Api.DataRowResetContent(row);
        // Only the display column for the current language is blanked, since that is the column
        // the combo shows.
        row[StringPool.GetString(114952) + Globals.Langue] = "";
        if (dataTable.Rows.Count == 0)
          dataTable.Rows.Add(row);
        else
          dataTable.Rows.InsertAt(row, 0);
        this.choiceComboBox.DisplayMember = StringPool.GetString(114952) + Globals.Langue;
        this.choiceComboBox.ValueMember = StringPool.GetString(4610);
        this.choiceComboBox.DataSource = dataTable;
        // Below this version number, the colour picker and its label are hidden.
        if (Globals.VersionNumber < 860)
        {
          this.colorPicker.Visible = false;
          this.colorLabel.Visible = false;
        }
        ToolTip toolTip = new ToolTip();
        toolTip.SetToolTip((Control) this.browseButton, _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1431262), StringPool.GetString(1431283), StringPool.GetString(1431302)));
        // Binding needs at least one row. An empty table clears the bindings and disables
        // newButton instead.
        if (this.dataTable.Rows.Count > 0)
        {
          this.BindControls();
          this.RefreshCurrentRow();
        }
        else
        {
          this.ClearBindings();
          this.newButton.Enabled = false;
        }
        // The customizer hook runs last, so it sees fully bound controls and filled combos.
        if (this.customizer is RennoRio.ICustomizers.IFormLoadCustomizer)
          ((RennoRio.ICustomizers.IFormLoadCustomizer) this.customizer).FormLoadCustomize(this);
      }
    }

    /// <summary>
    /// Adds a blank entry at the top of a lookup table. The table needs at least two columns, and
    /// both hold text.
    /// </summary>
    private void InsertEmptyRow(DataTable table)
    {
      // InsertAt(…, 0) places the row first. Add covers the empty table, and the result is the
      // same single row.
      DataRow row = table.NewRow();
      row[table.Columns[0]] = "";
      row[table.Columns[1]] = "";
      if (table.Rows.Count == 0)
        table.Rows.Add(row);
      else
        table.Rows.InsertAt(row, 0);
    }

    /// <summary>
    /// Appends a new action row with defaults and makes it current. Nothing happens unless
    /// HasCurrentRow returns true.
    /// </summary>
    public void EditMenuNew()
    {
      if (!this.HasCurrentRow())
        return;
      DataRow row = this.dataTable.NewRow();
      MercatorApi.Api.DataRowResetContent(row);
      // The key is a fixed prefix plus the last 7 characters of Ident(). The key column has no
      // unique constraint after load, so uniqueness depends on Ident().
      row[StringPool.GetString(4610)] = StringPool.GetString(118810) + MercatorApi.Api.Right(MercatorApi.Api.Ident(), 7);
      row[StringPool.GetString(121783)] = 1;
      row[StringPool.GetString(119650)] = 1;
      row[StringPool.GetString(114931)] = 1;
      row[StringPool.GetString(119755)] = true;
      // The row joins the shared table that is bound through the form's BindingContext.
      this.dataTable.Rows.Add(row);
      // When this is the first row, the controls were never bound at load, so newButton is
      // re-enabled and binding is set up now.
      if (this.dataTable.Rows.Count == 1)
      {
        this.newButton.Enabled = true;
        this.BindControls();
        this.RefreshCurrentRow();
      }
      else
      {
        CurrencyManager currencyManager = (CurrencyManager) this.BindingContext[this.dataTable];
        // Moving to Count - 1 makes the appended row current, because Rows.Add places it last.
        currencyManager.Position = currencyManager.Count - 1;
      }
      this.RefreshCurrentRow();
    }

    /// <summary>
    /// Copies the current row into a new row with a fresh key and makes the copy current.
    /// </summary>
    public void EditMenuDuplicate()
    {
      if (this.dataTable.Rows.Count == 0 || !this.HasCurrentRow())
        return;
      CurrencyManager currencyManager = (CurrencyManager) this.BindingContext[this.dataTable];
      // The source key is read before the copy is made, because it is passed to duplicateCtl
      // afterwards.
      string s = this.dataTable.Rows[currencyManager.Position][StringPool.GetString(4610)].ToString();
      DataRow row = this.dataTable.NewRow();
      // The CurrencyManager position indexes dataTable.Rows directly. That matches the shown row
      // only while the bound list keeps table row order.
      MercatorApi.Api.DataRowMerge(row, this.dataTable.Rows[currencyManager.Position]);
      // After the merge, the copied key is replaced with a new generated one, so the two rows
      // differ at least in key.
      row[StringPool.GetString(4610)] = StringPool.GetString(118810) + MercatorApi.Api.Right(MercatorApi.Api.Ident(), 7);
      this.dataTable.Rows.Add(row);
      if (this.dataTable.Rows.Count == 1)
      {
        this.newButton.Enabled = true;
        this.BindControls();
        this.RefreshCurrentRow();
      }
      else
        currencyManager.Position = currencyManager.Count - 1;
      this.RefreshCurrentRow();
      // Called last, once the new key exists, with the old key, a fixed string and the new key, so
      // that related data can be copied from the source action to the new one.
      MovableStatic.duplicateCtl(s, StringPool.GetString(995060), row[StringPool.GetString(4610)].ToString(), null, null);
    }
  }
}
