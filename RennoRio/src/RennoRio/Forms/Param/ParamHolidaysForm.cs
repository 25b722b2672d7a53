/*
 * Edits the list of non-working dates stored in pt_holidays. When the holidays flag is clear and
 * the version number is at least 850, the constructor first builds one SQL script, starting from
 * the ParamHolidaysForm_TruncSql resource and adding fixed and Easter-based dates. It runs that
 * script in a transaction and then sets the flag. It then loads the rows through a select that an
 * optional customizer may rewrite, and binds them to the grid through two hand-built columns. Add
 * and delete work on the bound DataTable. OK rejects duplicate dates, writes the table and an edit
 * stamp in one transaction, publishes it to Globals.HolidaysTable and closes; closing with unsaved
 * edits asks for confirmation.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using MercatorApi;
using RennoRio.ICustomizers;
using System.Text;
using System.Data.SqlClient;
using System.Collections.Generic;

namespace RennoRio.Forms.Param
{
  /// <summary>
  /// Form that also implements IExternalForm, so it can be opened through that interface as well as
  /// directly.
  /// </summary>
  public class ParamHolidaysForm :_BaseClasses.BaseForm, Interfaces.IExternalForm
  {
    /// <summary>
    /// Set only after a successful save, so DataHasChanged reports false and FormClosing does not
    /// prompt again.
    /// </summary>
    bool mClosingAccepted;
    /// <summary>
    /// Needed because Rows.Remove takes a row out of the table entirely instead of marking it
    /// Deleted, so RowState alone cannot show that a row was removed.
    /// </summary>
    bool mItemDeleted;

    private System.ComponentModel.IContainer components = null;
    private RennoRio.BoutonsPro.BleuPro bleuPro;
    private RennoRio.BoutonsPro.ButtonXPro btnItems;
    private RennoRio.BoutonsPro.ButtonItemPro btnAddItem;
    private RennoRio.BoutonsPro.ButtonItemPro btnDelItem;
    private RennoRio.BoutonsPro.ButtonXPro btnOk;
    private RennoRio.BoutonsPro.ButtonXPro btnCancel;
    private RennoRio.GridPro.DataGridViewXPro grid;

    /// <summary>
    /// Optional extension object created by reflection from the CUSTOMIZER_ASSEMBLY and
    /// CUSTOMIZER_CLASS settings. It may be null, and each hook below runs only if it implements
    /// the matching interface.
    /// </summary>
    object mCustomizerObject = _Divers.InstanciateObjectWithReflection("CUSTOMIZER_ASSEMBLY", "CUSTOMIZER_CLASS");

    public ParamHolidaysForm()
      : base()
    {

      InitializeComponent();

      if (!Globals.DesignModeFlag)
      {
        MinimumSize = new Size(433, 410);
      }

      this.Text = _Divers.Iif_langue(Globals.Langue, "Holidays", "Non travaillé", "Non travaillé");

      StringBuilder vSbSql;
      string vLibConge;

      // Seeding runs only while the flag is clear. Setting the flag after a successful commit
      // makes later openings skip it while the flag stays set.
      if (!Globals.HolidaysTableFlag)
      {
        if (Globals.VersionNumber >= 850)
        {

          vSbSql = new StringBuilder();

          // Flattens the resource script onto one line by turning newlines into spaces before the
          // inserts are appended.
          vSbSql.AppendLine(Properties.Resources.ParamHolidaysForm_TruncSql.Replace("\n", " ").Replace(" " + Api.Replicate(" ", 6), " "));

          vLibConge = Globals.ParamsMap["ParamDefault_hol"];

          // Covers every year from two years back through 2040 inclusive. In 2025 that is 2023 to
          // 2040, 18 years, each with five common dates plus one (France) or two (Belgique,
          // Suisse) country dates.
          for (int i = System.DateTime.Now.Year - 2; i <= 2040; i++)
          {

            vSbSql.AppendFormat("insert into pt_holidays (date, libelle) values ({0}, '1er Janvier')\n", Api.DateTimeSqlString(new DateTime(i, 1, 1)));
            vSbSql.AppendFormat("insert into pt_holidays (date, libelle) values ({0}, '{1}')\n", Api.DateTimeSqlString(new DateTime(i, 12, 25)), Api.Iif_langue(Globals.LangueDef, "Noel", "Christmas", "Weihnachten"));
            vSbSql.AppendFormat("insert into pt_holidays (date, libelle) values ({0}, '{1}')\n", Api.DateTimeSqlString(new DateTime(i, 11, 1)), Api.Iif_langue(Globals.LangueDef, "Toussaint", "Toussaint", "Toussaint"));
            vSbSql.AppendFormat("insert into pt_holidays (date, libelle) values ({0}, '1er Mai')\n", Api.DateTimeSqlString(new DateTime(i, 5, 1)));
            vSbSql.AppendFormat("insert into pt_holidays (date, libelle) values ({0}, '15 Aout')\n", Api.DateTimeSqlString(new DateTime(i, 8, 15)));

            if (vLibConge == "France")
            {
              vSbSql.AppendFormat("insert into pt_holidays (date, libelle) values ({0}, '{1}')\n", Api.DateTimeSqlString(new DateTime(i, 7, 14)), Api.Iif_langue(Globals.LangueDef, "Fete Nationale", "Bastille day", "Jahrestag der Unterzeichnung"));
            }
            else if (vLibConge == "Belgique")
            {
              vSbSql.AppendFormat("insert into pt_holidays (date, libelle) values ({0}, '{1}')\n", Api.DateTimeSqlString(new DateTime(i, 6, 23)), Api.Iif_langue(Globals.LangueDef, "Fête de la Communauté Française", "Arrival ", "Antunterzeichnung"));
              vSbSql.AppendFormat("insert into pt_holidays (date, libelle) values ({0}, '26 Décembre')\n", Api.DateTimeSqlString(new DateTime(i, 12, 26)));
            }
            else if (vLibConge == "Suisse")
            {
              vSbSql.AppendFormat("insert into pt_holidays (date, libelle) values ({0}, '8 Mai')\n", Api.DateTimeSqlString(new DateTime(i, 5, 8)));
              vSbSql.AppendFormat("insert into pt_holidays (date, libelle) values ({0}, '{1}')\n", Api.DateTimeSqlString(new DateTime(i, 8, 1)), Api.Iif_langue(Globals.LangueDef, "Suisse - Fête nationale", "Suisse - National holiday", "Suisse - Nationalfeiertag"));
            }
          }

          // Fixed table of dates used as the Easter base; entries older than two years back are
          // skipped below. Years after 2040 get no movable dates.
          DateTime[] vFetesMobiles = 
          {
                new DateTime(2012, 4, 8) , 
                new DateTime(2013, 3, 31) ,
                new DateTime(2014, 4, 20) ,
                new DateTime(2015, 4, 5) ,
                new DateTime(2016, 3, 27) ,
                new DateTime(2017, 4, 16) ,
                new DateTime(2018, 4, 1) ,
                new DateTime(2019, 4, 21) ,
                new DateTime(2020, 4, 12) ,
                new DateTime(2021, 4, 4) ,
                new DateTime(2022, 4, 17) ,
                new DateTime(2023, 4, 9) ,
                new DateTime(2024, 3, 31) ,
                new DateTime(2025, 4, 20) ,
                new DateTime(2026, 4, 5) ,
                new DateTime(2027, 3, 28) ,
                new DateTime(2028, 4, 16) ,
                new DateTime(2029, 4, 1) ,
                new DateTime(2030, 4, 21) ,
                new DateTime(2031, 4, 13) ,
                new DateTime(2032, 3, 28) ,
                new DateTime(2033, 4, 17) ,
                new DateTime(2034, 4, 9) ,
                new DateTime(2035, 3, 25) , 
                new DateTime(2036, 4, 13) , 
                new DateTime(2037, 4, 5) , 
                new DateTime(2038, 4, 25) , 
                new DateTime(2039, 4, 10) , 
                new DateTime(2040, 4, 1) , 
            };

          foreach (DateTime vDate in vFetesMobiles)
          {
            if (vDate.Year >= System.DateTime.Now.Year - 2)
            {
              vSbSql.AppendFormat("insert into pt_holidays (date, libelle) values ({0}, '{1}')\n", Api.DateTimeSqlString(vDate), Api.Iif_langue(Globals.LangueDef, "Pâques", "Easter", "Ostern"));
              // Offsets from the base date give the other movable days. For the 2025 entry, 20
              // April plus 39 days is 29 May and plus 50 days is 9 June.
              vSbSql.AppendFormat("insert into pt_holidays (date, libelle) values ({0}, '{1}')\n", Api.DateTimeSqlString(vDate.AddDays(39)), Api.Iif_langue(Globals.LangueDef, "Ascension", "Ascension", "Ascension"));
              vSbSql.AppendFormat("insert into pt_holidays (date, libelle) values ({0}, '{1}')\n", Api.DateTimeSqlString(vDate.AddDays(50)), Api.Iif_langue(Globals.LangueDef, "Pentecôte", "Pentecost", "Pfingsten"));
            }
          }

          using (MercatorSqlConnection vMsc = new MercatorSqlConnection(Globals.RepDataValue, true))
          {
            // Without a connection the form stays open but read-only, and the constructor returns
            // before any grid columns are built.
            if (vMsc.Connection == null)
            {
              bleuPro.Enabled = false;
              Grid.Enabled = false;
              return;
            }

            using (SqlTransaction vTrans = vMsc.Connection.BeginTransaction())
            {

              using (SqlCommand vCmd = new SqlCommand(vSbSql.ToString(), vMsc.Connection, vTrans))
              {

                // The whole script succeeds or is rolled back as one unit, so the flag stays clear
                // on failure and the next opening tries again.
                if (!Api.SqlExec(vCmd))
                {
                  Api.SafeRollback(vTrans);
                  bleuPro.Enabled = false;
                  Grid.Enabled = false;
                  return;
                }

                Api.SafeCommit(vTrans);

                Globals.HolidaysTableFlag = true;

              }
            }
          }
        }
      }
      string vSql = Properties.Resources.ParamHolidaysForm_SelectHoliday;

      // A customizer implementing IStringUpdater can replace the select text before it runs.
      if (mCustomizerObject != null && mCustomizerObject is IStringUpdater)
      {
        IStringUpdater vIsu = (IStringUpdater)mCustomizerObject;
        vSql = vIsu.StringUpdate(vSql);
      }

      DataSet vDs = Api.Zselect(Globals.RepData, vSql);

      // Editing is disabled when the load fails or the version is below 850. This check also
      // covers versions that skipped seeding.
      if (vDs == null || Globals.VersionNumber < 850)
      {
        bleuPro.Enabled = false;
        Grid.Enabled = false;
        return;
      }

      Api.TrimEndDataSet(vDs);
      // Marks every loaded row Unchanged, so DataHasChanged counts only rows the user adds or
      // edits afterwards.
      vDs.Tables[0].AcceptChanges();

      // Only the two columns added below are shown; they bind by DataPropertyName to the date and
      // libelle fields of the result. This also overrides the designer's AllowUserToAddRows =
      // false.
      Grid.AutoGenerateColumns = false;
      Grid.AllowUserToAddRows = true;
      Grid.AllowFilter = false;
      Grid.DataSource = vDs.Tables[0];

      DevComponents.DotNetBar.Controls.DataGridViewDateTimeInputColumn vGvdtcDate = new DevComponents.DotNetBar.Controls.DataGridViewDateTimeInputColumn();
      vGvdtcDate.Name = "date";
      vGvdtcDate.Format = DevComponents.Editors.eDateTimePickerFormat.Short;
      vGvdtcDate.MinDate = new DateTime(1900, 1, 1);
      vGvdtcDate.HeaderText = _Divers.Iif_langue(Globals.Langue, "Date", "Date", "Date");
      vGvdtcDate.Width = 91;
      vGvdtcDate.DataPropertyName = "date";
      vGvdtcDate.ButtonDropDown.Visible = true;
      vGvdtcDate.AutoAdvance = true;
      vGvdtcDate.SortMode = DataGridViewColumnSortMode.NotSortable;
      int vDateIdx = Grid.Columns.Add(vGvdtcDate);

      DataGridViewTextBoxColumn vDgvtbcLibelle = new DataGridViewTextBoxColumn();
      vDgvtbcLibelle.Name = "libelle";
      vDgvtbcLibelle.HeaderText = _Divers.Iif_langue(Globals.Langue, "Libellé", "Label", "Bezeichnung");
      vDgvtbcLibelle.Width = 250;
      vDgvtbcLibelle.DataPropertyName = "libelle";
      vDgvtbcLibelle.MaxInputLength = 50;
      vDgvtbcLibelle.SortMode = DataGridViewColumnSortMode.NotSortable;
      int vLibelleIdx = Grid.Columns.Add(vDgvtbcLibelle);
    }

    public RennoRio.GridPro.DataGridViewXPro Grid
    {
      get { return grid; }
    }

    /// <summary>
    /// Keeps the buttons at a fixed distance from the right edge. The offsets differ by 132, which
    /// is the 120-pixel button width plus a 12-pixel gap.
    /// </summary>
    private void ParamHolidaysForm_Resize(object sender, EventArgs e)
    {
      btnCancel.Left = Width - 285;
      btnOk.Left = Width - 153;
    }

    private void btnAddItem_Execute(object sender, EventArgs e)
    {
      DataTable vDataTable = (DataTable)grid.DataSource;
      // The new row starts with a null date. The OK duplicate check skips such rows.
      vDataTable.Rows.Add(vDataTable.NewRow());
    }

    private void btnDelItem_Execute(object sender, EventArgs e)
    {
      DataTable vDataTable = (DataTable)grid.DataSource;

      if (grid.SelectedCells != null)
      {
        if (grid.SelectedCells.Count > 0)
        {
          // The grid's new-row placeholder has an index equal to Rows.Count and has no DataTable
          // row, so it is not removed.
          if (grid.SelectedCells[0].RowIndex < vDataTable.Rows.Count)
          {
            mItemDeleted = true;
            vDataTable.Rows.Remove(vDataTable.Rows[grid.SelectedCells[0].RowIndex]);
          }
        }
      }
    }

    private bool DataHasChanged()
    {
      // After a save, or when OK is disabled, nothing counts as pending, so closing never prompts.
      if (mClosingAccepted || !btnOk.Enabled)
      {
        return false;
      }

      if (grid.DataSource == null)
      {
        return false;
      }

      if (mItemDeleted)
      {
        return true;
      }

      DataTable vDtSource = (DataTable)grid.DataSource;
      foreach (DataRow vDrRow in vDtSource.Rows)
      {
        if (vDrRow.RowState == DataRowState.Added || vDrRow.RowState == DataRowState.Modified)
        {
          return true;
        }
      }

      return false;
    }

    private void btnCancel_Click(object sender, EventArgs e)
    {
      this.Close();
    }

    private void btnOk_Click(object sender, EventArgs e)
    {

      if (!DataHasChanged())
      {
        this.Close();
        return;
      }

      DataTable vDtSource = (DataTable)grid.DataSource;
      int vNumLine = 0;
      // Checks each dated row against the whole table. On the first date that matches more than
      // one row, the user is warned, the cursor moves to a grid row and the save stops. vNumLine
      // counts only rows that have a date.
      foreach (DataRow vDrRow in vDtSource.Rows)
      {
        if (vDrRow["date"] != DBNull.Value)
        {
          DataRow[] vDrRows = vDtSource.Select(string.Format("date = {0}", Api.DateTimeSelectString(Convert.ToDateTime(vDrRow["date"]))));
          if (vDrRows.Length > 1)
          {
            Dialogs.Stop(Convert.ToDateTime(vDrRow["date"]).ToShortDateString() + _Divers.Iif_langue(Globals.Langue, " is a Duplicate Value !", " ist ein Duplikat Wert !", " est en double !"));
            grid.CurrentCell = grid.Rows[vNumLine].Cells[0];
            return;
          }

          vNumLine++;
        }
      }

      using (MercatorSqlConnection vMsc = new MercatorSqlConnection(Globals.RepDataValue, true))
      {
        if (vMsc.Connection == null) return;

        using (SqlTransaction vTrans = vMsc.Connection.BeginTransaction())
        {
          // The grid table is written first; if that fails, the transaction is rolled back and the
          // form stays open with its edits intact.
          if (!Api.BulkDataTable(vDtSource, "pt_holidays", vMsc.Connection, vTrans, "false"))
          {
            Api.SafeRollback(vTrans);
            return;
          }

          // Records the time and the login of the edit on pt_parametrearticle within the same
          // transaction as the holiday rows.
          String vSql = "Update dbo.pt_parametrearticle set prt_date_edit = getdate(), prt_heure_edit = right(convert(nvarchar(30),getdate(),113),12), prt_login_edit = @UserSgbd";

          using (SqlCommand vCmd = new SqlCommand(vSql, vMsc.Connection, vTrans))
          {

            // A customizer implementing ISqlCommandUpdater receives the command and the form
            // before the command runs.
            if (mCustomizerObject != null && mCustomizerObject is ISqlCommandUpdater)
            {
              ISqlCommandUpdater vIsu = (ISqlCommandUpdater)mCustomizerObject;
              vIsu.SqlCommandUpdate(vCmd, this);
            }

            if (!Api.SqlExec(vCmd))
            {
              Api.SafeRollback(vTrans);
              return;
            }
          }

          vTrans.Commit();
        }
      }

      // The shared table is the same DataTable that the grid shows, with its libelle column
      // removed; the form closes right after.
      Globals.HolidaysTable = vDtSource;
      Globals.HolidaysTable.Columns.Remove("libelle");

      mClosingAccepted = true;
      Close();
    }

    private void ParamHolidaysForm_FormClosing(object sender, FormClosingEventArgs e)
    {
      if (this.DataHasChanged())
      {
        // Answering no cancels the close, so the form stays open with its edits.
        if (!Dialogs.AnswerYesNo(Api.Iif_langue(Globals.Langue, MercatorDefs.DialogMessage.SaveChanges)))
        {
          e.Cancel = true;
        }
      }
    }

    #region "Customizer manager"

    /// <summary>
    /// Gives a customizer implementing IFormLoadCustomizer access to the fully built form once it
    /// loads.
    /// </summary>
    private void ParamHolidaysForm_Load(object sender, EventArgs e)
    {
      if (mCustomizerObject != null && mCustomizerObject is IFormLoadCustomizer)
      {
        IFormLoadCustomizer vFlc = (IFormLoadCustomizer)mCustomizerObject;
        vFlc.FormLoadCustomize(this);
      }
    }

    /// <summary>
    /// Runs after the form has closed, whether the user saved or cancelled.
    /// </summary>
    private void ParamHolidaysForm_FormClosed(object sender, FormClosedEventArgs e)
    {
      if (mCustomizerObject != null)
      {
        if (mCustomizerObject is IFormClosedCustomizer)
        {
          IFormClosedCustomizer vFcc = (IFormClosedCustomizer)mCustomizerObject;
          vFcc.FormClosedCustomize(this);
        }
      }
    }

    #endregion

    #region "Designer"

    /// <summary>
    /// Disposes the designer component container along with the form.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Designer layout: the button panel docked at the bottom, with OK and Cancel plus a drop-down
    /// holding the delete and add items, and the grid filling the rest.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.Windows.Forms.DataGridViewCellStyle vHeaderStyle = new System.Windows.Forms.DataGridViewCellStyle();
      System.Windows.Forms.DataGridViewCellStyle vCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ParamHolidaysForm));
      this.bleuPro = new RennoRio.BoutonsPro.BleuPro();
      this.btnOk = new RennoRio.BoutonsPro.ButtonXPro();
      this.btnCancel = new RennoRio.BoutonsPro.ButtonXPro();
      this.btnItems = new RennoRio.BoutonsPro.ButtonXPro();
      this.btnDelItem = new RennoRio.BoutonsPro.ButtonItemPro();
      this.btnAddItem = new RennoRio.BoutonsPro.ButtonItemPro();
      this.grid = new RennoRio.GridPro.DataGridViewXPro(this.components);
      this.bleuPro.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
      this.SuspendLayout();
      // 
      // bleuPro
      // 
      this.bleuPro.Controls.Add(this.btnOk);
      this.bleuPro.Controls.Add(this.btnCancel);
      this.bleuPro.Controls.Add(this.btnItems);
      this.bleuPro.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.bleuPro.Location = new System.Drawing.Point(0, 316);
      this.bleuPro.MaximumSize = new System.Drawing.Size(0, 0);
      this.bleuPro.MinimumSize = new System.Drawing.Size(0, 0);
      this.bleuPro.Name = "bleuPro";
      this.bleuPro.PrefUserName = null;
      this.bleuPro.Size = new System.Drawing.Size(417, 58);
      this.bleuPro.TabIndex = 1;
      // 
      // btnOk
      // 
      this.btnOk.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
      this.btnOk.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.btnOk.Image = (System.Drawing.Image)Dialogs2.Resources2.saveclose32;
      this.btnOk.Location = new System.Drawing.Point(278, 5);
      this.btnOk.Name = "btnOk";
      this.btnOk.Size = new System.Drawing.Size(120, 48);
      this.btnOk.SubItemsExpandWidth = 16;
      this.btnOk.TabIndex = 4;
      this.btnOk.Text = "Enregistrer";
      this.btnOk.TextE = "Save";
      this.btnOk.TextN = "Opslaan";
      this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
      // 
      // btnCancel
      // 
      this.btnCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
      this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.btnCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.btnCancel.Image = (System.Drawing.Image)Dialogs2.Resources2.cancelclose32;
      this.btnCancel.Location = new System.Drawing.Point(144, 5);
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.Size = new System.Drawing.Size(120, 48);
      this.btnCancel.SubItemsExpandWidth = 16;
      this.btnCancel.TabIndex = 3;
      this.btnCancel.Text = "Annuler";
      this.btnCancel.TextE = "Cancel";
      this.btnCancel.TextN = "Annuleren";
      this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
      // 
      // btnItems
      // 
      this.btnItems.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
      this.btnItems.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.btnItems.Image = (System.Drawing.Image)Dialogs2.Resources2.wrem32;
      this.btnItems.Location = new System.Drawing.Point(12, 5);
      this.btnItems.Name = "btnItems";
      this.btnItems.Size = new System.Drawing.Size(120, 48);
      this.btnItems.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.btnDelItem,
            this.btnAddItem});
      this.btnItems.SubItemsExpandWidth = 16;
      this.btnItems.TabIndex = 1;
      this.btnItems.Text = "Supprimer";
      this.btnItems.TextE = "Add";
      this.btnItems.TextN = "Toevoegen";
      // 
      // btnDelItem
      // 
      this.btnDelItem.FlatBackColor = System.Drawing.Color.Empty;
      this.btnDelItem.FlatDisabledBackColor = System.Drawing.Color.Empty;
      this.btnDelItem.GlobalItem = false;
      this.btnDelItem.Image = (System.Drawing.Image)Dialogs2.Resources2.wrem16;
      this.btnDelItem.Image32 = Dialogs2.Resources2.wrem32;
      this.btnDelItem.Name = "btnDelItem";
      this.btnDelItem.Text = "Supprimer";
      this.btnDelItem.TextE = "Delete";
      this.btnDelItem.TextN = "Verwijderen";
      this.btnDelItem.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.btnDelItem_Execute);
      // 
      // btnAddItem
      // 
      this.btnAddItem.FlatBackColor = System.Drawing.Color.Empty;
      this.btnAddItem.FlatDisabledBackColor = System.Drawing.Color.Empty;
      this.btnAddItem.GlobalItem = false;
      this.btnAddItem.Image = (System.Drawing.Image)Dialogs2.Resources2.wadd16;
      this.btnAddItem.Image32 = Dialogs2.Resources2.wadd32;
      this.btnAddItem.Name = "btnAddItem";
      this.btnAddItem.Text = "Ajouter";
      this.btnAddItem.TextE = "Add";
      this.btnAddItem.TextN = "Toevoegen";
      this.btnAddItem.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.btnAddItem_Execute);
      // 
      // grid
      // 
      this.grid.AllowFilter = false;
      this.grid.AllowUserToAddRows = false;
      this.grid.AllowUserToDeleteRows = false;
      this.grid.AllowUserToOrderColumns = true;
      this.grid.AutoEnterPressedIgnoredColumns = null;
      this.grid.BackgroundColor = System.Drawing.Color.White;
      vHeaderStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
      vHeaderStyle.BackColor = System.Drawing.SystemColors.Control;
      vHeaderStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      vHeaderStyle.ForeColor = System.Drawing.SystemColors.WindowText;
      vHeaderStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
      vHeaderStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
      vHeaderStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
      this.grid.ColumnHeadersDefaultCellStyle = vHeaderStyle;
      this.grid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      this.grid.ColumnWhereEnterSimulatesClick = null;
      vCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
      vCellStyle.BackColor = System.Drawing.SystemColors.Window;
      vCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      vCellStyle.ForeColor = System.Drawing.SystemColors.ControlText;
      vCellStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
      vCellStyle.SelectionForeColor = System.Drawing.SystemColors.ControlText;
      vCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
      this.grid.DefaultCellStyle = vCellStyle;
      this.grid.Dock = System.Windows.Forms.DockStyle.Fill;
      this.grid.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(215)))), ((int)(((byte)(229)))));
      this.grid.Location = new System.Drawing.Point(0, 0);
      this.grid.MultiSelect = false;
      this.grid.Name = "grid";
      this.grid.PrefUserName = null;
      this.grid.Size = new System.Drawing.Size(417, 316);
      this.grid.TabIndex = 0;
      // 
      // ParamHolidaysForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(417, 374);
      this.Controls.Add(this.grid);
      this.Controls.Add(this.bleuPro);
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.Name = "ParamHolidaysForm";
      this.Text = "Non travaillé";
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ParamHolidaysForm_FormClosing);
      this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ParamHolidaysForm_FormClosed);
      this.Load += new System.EventHandler(this.ParamHolidaysForm_Load);
      this.Resize += new System.EventHandler(this.ParamHolidaysForm_Resize);
      this.bleuPro.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
      this.ResumeLayout(false);
    }

    #endregion
  }
}
