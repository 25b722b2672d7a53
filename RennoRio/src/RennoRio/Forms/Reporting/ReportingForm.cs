/*
 * Edits the table of report definitions in one window: dt holds every report row, and the form's
 * BindingContext[dt] keeps one row current for the text editors and the two property grids.
 * Form_Load fills dt and saveSql. Navigation, new, duplicate, delete, browse and import move the
 * CurrencyManager and then call RefreshForm, which picks a grid and an editor from the current
 * row. builtSqlAreOk must pass before the form leaves a row or saves, and it compiles code rows
 * through isSavedAndReload. Saving runs SaveWorker_DoWork on an ExclusiveBackgroundWorker: it
 * deletes the queued idents, then writes every row in one transaction. Running a query shows the
 * results in ResultGrid and caches them by ident for the layout designer.
 */
#region Usings

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Dialogs2;
using MercatorApi;
using RennoRio._BaseClasses;
using RennoRio.BoutonsPro;
using RennoRio.Forms.Reporting.ReportingClasses;
using RennoRio.GridPro;
using RennoRio.ICustomizers;
using RennoRio.Interfaces;
using RennoRio.Reporting;
using RennoRio.Sig;
using RennoRio.Wait;
using MercatorZipper;

#endregion

namespace RennoRio.Forms.Reporting
  {
  /// <summary>
  /// Implements the edit-menu interfaces through EditMenuNew, EditMenuDuplicate, EditMenuDelete and
  /// ButtonXProForNewDuplicateDelete, so the same row actions as the form's own buttons are
  /// reachable from outside.
  /// </summary>
  public class ReportingForm : BaseForm, IEditMenuNew, IEditMenuDuplicate, IEditMenuDelete,
      IEditMenuNewDuplicateDelete
    {
    #region declarations

    /// <summary>
    /// Set only after SaveTheTable succeeds in ButtonSaveAndCloseClick, just before Close, so
    /// Form_FormClosing finds no pending edits and closes without asking again.
    /// </summary>
    bool savedAndClosing;
    /// <summary>
    /// Stays null when the load query fails; every CurrencyManager in the form is obtained as
    /// BindingContext[dt], so all editors, grids and navigation share one position.
    /// </summary>
    DataTable dt;
    /// <summary>
    /// Index of the table shown in ResultGrid when it is bound to a multi-table DataSet;
    /// ReportPrint resets it to 0 and GridButtonClick moves it.
    /// </summary>
    int tables;
    /// <summary>
    /// Inserted into the ResultGrid context menu by the constructor; both items share
    /// GridButtonClick, which tells them apart by Name.
    /// </summary>
    ToolStripMenuItem nextTableItem;
    ToolStripMenuItem previousTableItem;
    /// <summary>
    /// When _none, new rows get a default type, imports of any module are accepted and the title
    /// carries no module caption; otherwise the form is tied to that one module.
    /// </summary>
    internal _SigEnum SigModule;
    /// <summary>
    /// Built with both property grids; RefreshForm hands it the current row through Record each
    /// time the row or editor changes.
    /// </summary>
    readonly ReportingExposer exposer;
    /// <summary>
    /// Command text run once for each row of dt by SaveWorker_DoWork; empty until Form_Load reads
    /// it from the second result table.
    /// </summary>
    string saveSql = "";
    /// <summary>
    /// Keyed by report ident; RunReport stores or replaces the result after each successful query
    /// and ReportDesign reads it so the designer can open without running the query again.
    /// </summary>
    internal Dictionary<string, DataSet> DataSetCache = new Dictionary<string, DataSet>();
    /// <summary>
    /// Idents of rows removed with EditMenuDelete since the last successful save; SaveWorker_DoWork
    /// deletes them in the database and then replaces the list with an empty one.
    /// </summary>
    private List<string> suppressedIdents = new List<string>();
    /// <summary>
    /// One editor per ReportingEditorEnum value, added by ShowEditorType the first time that type
    /// is needed and reused afterwards.
    /// </summary>
    readonly Dictionary<ReportingEditorEnum, IEditor> Editors = new Dictionary<ReportingEditorEnum, IEditor>();

    // need to be accesible to external
    internal DataRow CurrentRow
      {
      get
        {
        // Null when no data is loaded or the list is empty; callers that index it directly assume
        // a row exists.
        if (dt == null || BindingContext[dt] == null)
          {
          return null;
          }
        // The manager position is used directly as an index into dt.Rows, which relies on the
        // bound list keeping the table's own row order.
        CurrencyManager mgr = (CurrencyManager)BindingContext[dt];
        if (mgr.Count == 0)
          {
          return null;
          }
        return dt.Rows[mgr.Position];
        }
      }

    /// <summary>
    /// True when the current row's boolean column is false, the same column RefreshForm uses to
    /// show spmEditertest instead of spm; false when there is no current row.
    /// </summary>
    bool isGuiCuRowBuiltIn
      {
      get
        {
        if (CurrentRow == null)
          {
          return false;
          }
        // The column must hold a value; NewRow sets it to true, so blank and new rows count as not
        // built in.
        return !Convert.ToBoolean(CurrentRow[StringPool.GetString(1624139)]);
        }
      }

    /// <summary>
    /// Gives the editor currently visible.
    /// </summary>
    /// <returns> The visible editor, otherwise null </returns>
    internal IEditor VisibleEditor
      {
      get
        {
        // Returns the first visible editor in dictionary order; ShowEditorType keeps at most one
        // editor visible, so there is at most one candidate.
        foreach (IEditor edior in Editors.Values)
          {
          if ((edior).Visible)
            {
            return edior;
            }
          }
        return null;
        }
      }

    /// <summary>
    /// Maps the visible editor back to its enum key, for callers that must know which kind of text
    /// the row holds.
    /// </summary>
    ReportingEditorEnum CurrentEditorType
      {
      get
        {
        foreach (KeyValuePair<ReportingEditorEnum, IEditor> pair in Editors)
          {
          if ((pair.Value).Visible)
            {
            return pair.Key;
            }
          }
        // Throws when no editor is visible, so call it only after ShowEditorType has run.
        throw new ApplicationException(StringPool.GetString(1634915));
        }
      }
    #endregion

    /// <summary>
    /// Builds the controls, hides chosen properties in both grids, titles the window, creates the
    /// exposer, adds the table-switch items to the result grid menu and starts with the result pane
    /// collapsed. The PropertyValueChanging hooks make sure editor text reaches the row before a
    /// grid writes to it.
    /// </summary>
    public ReportingForm(_SigEnum Module) :
      base(StringPool.GetString(1646087))
      {
      SigModule = Module;
      InitializeComponent();
      // The minimum size is applied only at run time, so the designer surface is not constrained
      // by it.
      if (!Globals.DesignModeFlag)
        {
        MinimumSize = new Size(600, 374);
        }
      spmEditertest.Dock = DockStyle.Fill;
      spm.Dock = DockStyle.Fill;
      spmEditertest.IgnoredProperties = new[] {StringPool.GetString(1625071), StringPool.GetString(965551), StringPool.GetString(1625167), StringPool.GetString(1625148)};
      spm.IgnoredProperties = new[] {StringPool.GetString(1624010), StringPool.GetString(1625280), StringPool.GetString(995443)};
      // spm always hides this category; only spmEditertest has it toggled, by RefreshForm.
      spm.IgnoredCategories = new[] {ReportingExposer.FrxToXlsCategory};
      bleuPro.PrefUserName = StringPool.GetString(1646159);
      bleuPro.AutomateLayout();
      Text = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1646192), StringPool.GetString(1646229), StringPool.GetString(1646114));
      // The module caption is appended only when the form is tied to a module, in the current
      // language.
      if (SigModule != _SigEnum._none)
        {
        Text = Text + StringPool.GetString(9625) + _SigsStatic.SigByModule(SigModule).Caption[Globals.Langue];
        }
      exposer = new ReportingExposer(SigModule, this, spmEditertest, spm);
      nextTableItem = new ToolStripMenuItem(
          _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1646274), StringPool.GetString(1646295), StringPool.GetString(1646324)));
      nextTableItem.Name = StringPool.GetString(1637127);
      nextTableItem.Click += new EventHandler(GridButtonClick);
      previousTableItem = new ToolStripMenuItem(
          _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1646353), StringPool.GetString(1646382), StringPool.GetString(1646407)));
      previousTableItem.Name = StringPool.GetString(1646440);
      previousTableItem.Click += new EventHandler(GridButtonClick);
      // Each Insert at index 0 pushes the earlier ones down, so the menu ends up as next item,
      // previous item, separator, then the grid's own items.
      ResultGrid.ContextMenuStripGrid.Items.Insert(0, new ToolStripSeparator());
      ResultGrid.ContextMenuStripGrid.Items.Insert(0, previousTableItem);
      ResultGrid.ContextMenuStripGrid.Items.Insert(0, nextTableItem);
      HideResultGrid();
      spmEditertest.PropertyValueChanging += new DevComponents.DotNetBar.PropertyValueChangingEventHandler(spmEditertest_PropertyValueChanging);
      spm.PropertyValueChanging += new DevComponents.DotNetBar.PropertyValueChangingEventHandler(spm_PropertyValueChanging);
      }

    /// <summary>
    /// Part of IEditMenuNewDuplicateDelete: the search button is the one returned to callers of
    /// this interface.
    /// </summary>
    public ButtonXPro ButtonXProForNewDuplicateDelete
      {
      get
        {
        return butSearch;
        }
      }

    void spmEditertest_PropertyValueChanging(object s, DevComponents.DotNetBar.PropertyValueChangingEventArgs e)
      {
      // Commits the value being edited before the property grid changes the row, so the two edits
      // do not overwrite each other.
      BindingContext[dt].EndCurrentEdit();
      }

    /// <summary>
    /// Same commit as spmEditertest_PropertyValueChanging, for the grid shown on rows whose boolean
    /// column is true.
    /// </summary>
    void spm_PropertyValueChanging(object s, DevComponents.DotNetBar.PropertyValueChangingEventArgs e)
      {
      BindingContext[dt].EndCurrentEdit();
      }

    /// <summary>
    /// Loads the report rows and the save command in one query, then makes sure there is always a
    /// current row before the first RefreshForm. If the query fails, dt stays null and the whole
    /// button bar is disabled.
    /// </summary>
    void Form_Load(object sender, EventArgs e)
      {
      // Under this global flag the SQL formatting item is hidden.
      if (Globals.IsVallavanFlag)
        {
        itemFormatSql.Visible = false;
        }
      StringBuilder rapportSql = new StringBuilder();
      // The module clause is inserted only when the form is tied to a module, and the format
      // placeholders receive the current language and a value from HelperInstance.
      rapportSql.AppendFormat(StringPool.GetString(1634976)
          + (SigModule != _SigEnum._none
          ? StringPool.GetString(1635198) + SigModule.ToString() + StringPool.GetString(1635227)
          : "")
          + StringPool.GetString(2525),
          Globals.Langue, Globals.HelperInstance[StringPool.GetString(758397)]);
      rapportSql.AppendLine(StringPool.GetString(1635232));
      rapportSql.AppendLine(StringPool.GetString(1635736));
      rapportSql.AppendLine(StringPool.GetString(760984));
      // A null DataSet means the query failed; the form then stays open with no data.
      DataSet dataSet = MercatorApi.Api.Zselect(Globals.RepData, rapportSql.ToString(), new List<MercatorApi.MercatorSqlParam>(), true);
      if (dataSet == null)
        {
        bleuPro.Enabled = false;
        return;
        }
      // Tables[0] holds the report rows and Tables[1] the text of the save command.
      dt = dataSet.Tables[0];
      // The column is dropped before binding, so it is neither edited nor sent as a parameter by
      // the save loop, which walks dt.Columns.
      if (dataSet.Tables[0].Columns.Contains(StringPool.GetString(138305)))
        {
        dataSet.Tables[0].Columns.Remove(StringPool.GetString(138305));
        }
      MercatorApi.Api.TrimEndDataTable(dt);
      saveSql = ReadSqlFromTable(dataSet.Tables[1]);
      foreach (DataRow dr in dataSet.Tables[0].Rows)
        {
        // Converts stored text to its editing form; SaveWorker_DoWork reverses this on save.
        dr[StringPool.GetString(713238)] = dr[StringPool.GetString(713238)].ToString().Replace(StringPool.GetString(761373), StringPool.GetString(571275));
        }
      // An empty list gets one blank row so the bindings and editors always have a current row.
      if (dt.Rows.Count == 0)
        {
        DataRow newDr = dt.NewRow();
        // NewRow fills type, caption, ident and defaults, so the blank row is valid for
        // RefreshForm and builtSqlAreOk.
        NewRow(newDr);
        dt.Rows.Add(newDr);
        }
      // Marks the loaded and any blank row as unchanged, so opening and closing the form does not
      // ask to save.
      dt.AcceptChanges();
      // Binds the first row to the grids and creates the editor that matches its text.
      RefreshForm();
      }

    /// <summary>
    /// Requires at least one row in the table; the column read and the suffix come from StringPool.
    /// </summary>
    internal static string ReadSqlFromTable(DataTable table)
      {
      // The save command comes from the first row of the second result table, with a fixed suffix
      // appended.
      return table.Rows[0][StringPool.GetString(1074853)].ToString() + StringPool.GetString(1635787);
      }

    /// <summary>
    /// Asks only when ThereAreSomePendingEdits is true; a No answer cancels the close, and a Yes
    /// closes and discards the unsaved rows.
    /// </summary>
    void Form_FormClosing(object sender, FormClosingEventArgs e)
      {
      if (ThereAreSomePendingEdits())
        {
        if (!Dialogs.AnswerYesNo(MercatorApi.Api.Iif_langue(Globals.Langue, 8)))
          {
          e.Cancel = true;
          }
        }
      }

    /// <summary>
    /// The button bar layout is saved on every close, whether or not the data was saved.
    /// </summary>
    void Form_FormClosed(object sender, FormClosedEventArgs e)
      {
      bleuPro.save_config();
      }

    /// <summary>
    /// Splits the editor pane at half the form height, so a 510-pixel form shows the results below
    /// 255 pixels.
    /// </summary>
    internal void ShowResultGrid()
      {
      spnGrid.SplitterDistance = (Height) / 2;
      spnGrid.Panel2Collapsed = false;
      spnGrid.Panel2.Show();
      }

    internal void HideResultGrid()
      {
      spnGrid.Panel2Collapsed = true;
      spnGrid.Panel2.Hide();
      // Clearing DataSource means each run rebinds ResultGrid from scratch.
      this.ResultGrid.DataSource = null;
      }

    /// <summary>
    /// Editors are created lazily, one per editor type, and kept in Editors; only one is visible at
    /// a time.
    /// </summary>
    private void ShowEditorType(ReportingEditorEnum editorType)
      {
      // A type is created only once; later calls just switch visibility in the else branch.
      if (!Editors.ContainsKey(editorType))
        {
        // Hides the existing editors before a new one is added, so VisibleEditor finds only the
        // new one.
        foreach (IEditor editor in Editors.Values)
          {
          ((Control)editor).Visible = false;
          }
        // Instanciate the editor by reflection to avoid a direct dependency on its assembly
        object editorObject = _Divers.InstanciateObjectWithReflection(
            StringPool.GetString(716677), string.Format(
            StringPool.GetString(1636441),
            editorType));
        // A null from the reflection helper means the editor type could not be created.
        if (editorObject != null)
          {
          IEditor iedior = (IEditor)editorObject;
          iedior.Dock = DockStyle.Top;
          iedior.Location = new System.Drawing.Point(0, 0);
          iedior.Name = StringPool.GetString(1036417);
          iedior.TabIndex = 0;
          iedior.Dock = DockStyle.Fill;
          // Binds the editor text to the report text column with update on validation, so the row
          // changes only when focus leaves the editor or EndCurrentEdit runs.
          Binding bn = iedior.DataBindings.Add(StringPool.GetString(9748), dt, StringPool.GetString(713238), false, DataSourceUpdateMode.OnValidation);
          iedior.AllowDrop = true;
          // Dropped data is filtered by iedior_DragOver.
          iedior.DragOver += new DragEventHandler(iedior_DragOver);
          spnGrid.Panel1.Controls.Add((Control)iedior);
          // Appends a separator and an item that loads the C# template through
          // MenuCsTemplate_Click to the editor's own menu.
          int i = iedior.DefaultMenu.Items.Add(new ToolStripSeparator());
          ToolStripMenuItem t = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1636518), StringPool.GetString(1636518), StringPool.GetString(1636563)));
          t.Name = StringPool.GetString(1636608);
          t.Click += new EventHandler(MenuCsTemplate_Click);
          int i2 = iedior.DefaultMenu.Items.Add(t);
          // An editor is registered only when it was created, so a failed type is tried again on
          // the next call.
          Editors.Add(editorType, iedior);
          }
        else
          {
          // If the editor cannot be created, the whole button bar is disabled instead of leaving
          // the form without an editor.
          bleuPro.Enabled = false;
          }
        }
      else
        {
        // Switching to an existing editor shows exactly the requested one and hides every other.
        foreach (KeyValuePair<ReportingEditorEnum, IEditor> t in Editors)
          {
          t.Value.Visible = (t.Key == editorType);
          }
        }
      // Switching to C# clears this field and sets the flag to true; switching to script does the
      // opposite. The grid is refreshed only when a value really changed.
      if (editorType == ReportingEditorEnum.Cs)
        {
        if (CurrentRow[StringPool.GetString(107768)].ToString() != "" || !Convert.ToBoolean(CurrentRow[StringPool.GetString(758605)]))
          {
          CurrentRow[StringPool.GetString(107768)] = "";
          CurrentRow[StringPool.GetString(758605)] = true;
          spm.RefreshPropertyValues();
          }
        }
      if (editorType == ReportingEditorEnum.Xbase)
        {
        if (CurrentRow[StringPool.GetString(107768)].ToString() != "" || Convert.ToBoolean(CurrentRow[StringPool.GetString(758605)]))
          {
          CurrentRow[StringPool.GetString(107768)] = "";
          CurrentRow[StringPool.GetString(758605)] = false;
          spmEditertest.RefreshPropertyValues();
          }
        }
      }

    /// <summary>
    /// Fills the C# editor with a template read from an embedded resource of this assembly, after
    /// confirmation unless the visible editor is blank. Switching to C# also clears the field and
    /// sets the flag, as ShowEditorType does for that type.
    /// </summary>
    void MenuCsTemplate_Click(object sender, EventArgs e)
      {
      // Overwrites without asking only when the editor holds nothing but whitespace and line
      // breaks.
      if (VisibleEditor.Text.Trim().Replace(StringPool.GetString(1312), "").Replace(StringPool.GetString(1315), "").Replace(StringPool.GetString(113282), "") == ""
          || Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1636637), StringPool.GetString(1636758), StringPool.GetString(1636877))))
        {
        if (CurrentEditorType != ReportingEditorEnum.Cs)
          {
          ShowEditorType(ReportingEditorEnum.Cs);
          }
        // The resource name comes from StringPool and must match an embedded resource, otherwise
        // no stream is available to read.
        using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(StringPool.GetString(1637004)))
          {
          using (StreamReader sr = new StreamReader(stream))
            {
            string content = sr.ReadToEnd();
            ShowEditorType(ReportingEditorEnum.Cs);
            // The template goes into the editor only; with the OnValidation binding it reaches the
            // row when focus leaves the editor or an edit is committed.
            Editors[ReportingEditorEnum.Cs].Text = content;
            }
          }
        }
      }

    void iedior_DragOver(object sender, DragEventArgs e)
      {
      // Rejects every standard clipboard format and allows Copy for any other data, so only custom
      // drag formats can be dropped on the editor.
      if (e.Data.GetDataPresent(DataFormats.Bitmap) ||
          e.Data.GetDataPresent(DataFormats.CommaSeparatedValue) ||
          e.Data.GetDataPresent(DataFormats.Dib) ||
          e.Data.GetDataPresent(DataFormats.Dif) ||
          e.Data.GetDataPresent(DataFormats.EnhancedMetafile) ||
          e.Data.GetDataPresent(DataFormats.FileDrop) ||
          e.Data.GetDataPresent(DataFormats.Html) ||
          e.Data.GetDataPresent(DataFormats.Locale) ||
          e.Data.GetDataPresent(DataFormats.MetafilePict) ||
          e.Data.GetDataPresent(DataFormats.OemText) ||
          e.Data.GetDataPresent(DataFormats.Palette) ||
          e.Data.GetDataPresent(DataFormats.PenData) ||
          e.Data.GetDataPresent(DataFormats.Riff) ||
          e.Data.GetDataPresent(DataFormats.Rtf) ||
          e.Data.GetDataPresent(DataFormats.Serializable) ||
          e.Data.GetDataPresent(DataFormats.StringFormat) ||
          e.Data.GetDataPresent(DataFormats.SymbolicLink) ||
          e.Data.GetDataPresent(DataFormats.Text) ||
          e.Data.GetDataPresent(DataFormats.Tiff) ||
          e.Data.GetDataPresent(DataFormats.UnicodeText) ||
          e.Data.GetDataPresent(DataFormats.WaveAudio))
        {
        e.Effect = DragDropEffects.None;
        return;
        }
      e.Effect = DragDropEffects.Copy;
      }

    /// <summary>
    /// Cycles through the tables of the result DataSet in both directions, wrapping at either end.
    /// With 3 tables, next from index 2 goes to 0 and previous from 0 goes to 2.
    /// </summary>
    void GridButtonClick(object sender, EventArgs e)
      {
      DataSet ds = ResultGrid.DataSource as DataSet;
      ToolStripMenuItem btn = sender as ToolStripMenuItem;
      // The next item is recognised by the Name given to it in the constructor; anything else
      // counts as previous.
      if (btn.Name == StringPool.GetString(1637127))
        {
        tables++;
        if (tables > ds.Tables.Count - 1)
          {
          tables = 0;
          }
        }
      else
        {
        tables--;
        if (tables < 0)
          {
          tables = ds.Tables.Count - 1;
          }
        }
      // The grid switches tables by name inside the same bound DataSet.
      ResultGrid.DataMember = ds.Tables[tables].TableName;
      ResultGrid.Refresh();
      }

    /// <summary>
    /// Validates the current row first, then appends a row filled by NewRow and moves to it. A
    /// fresh ident is assigned once more after NewRow.
    /// </summary>
    public void EditMenuNew()
      {
      if (!builtSqlAreOk())
        {
        return;
        }
      DataRow dr = dt.NewRow();

      NewRow(dr);

      dr[StringPool.GetString(4610)] = MercatorApi.Api.Ident();
      dt.Rows.Add(dr);
      CurrencyManager mgr = (CurrencyManager)BindingContext[dt];
      // The new row is the last one, so moving to Count - 1 selects it.
      mgr.Position = mgr.Count - 1;
      RefreshForm();
      }

    /// <summary>
    /// Copies every value of the current row into a new row, gives it a new ident so rows stay
    /// unique by ident, and prefixes the caption of the current language.
    /// </summary>
    public void EditMenuDuplicate()
      {
      if (CurrentRow == null || !builtSqlAreOk())
        {
        return;
        }
      DataRow dr = dt.NewRow();
      // The copy includes the compiled assembly and hash columns, so a duplicated code row keeps
      // its compile key until its text changes.
      MercatorApi.Api.DataRowMerge(dr, CurrentRow);
      dr[StringPool.GetString(4610)] = MercatorApi.Api.Ident();
      string temp = StringPool.GetString(703090) + dr[StringPool.GetString(1301868) + Globals.Langue].ToString();
      // A MaxLength of 0 is taken as no limit here; otherwise the prefixed caption is cut to fit
      // the column.
      if (dt.Columns[StringPool.GetString(1301868) + Globals.Langue].MaxLength != 0)
        {
        // With a MaxLength of 30 and a prefixed caption of 35 characters, Left keeps the first 30.
        temp = MercatorApi.Api.Left(temp, dt.Columns[StringPool.GetString(1301868) + Globals.Langue].MaxLength);
        }
      dr[StringPool.GetString(1301868) + Globals.Langue] = temp;
      dt.Rows.Add(dr);
      CurrencyManager mgr = (CurrencyManager)BindingContext[dt];
      mgr.Position = mgr.Count - 1;
      RefreshForm();
      }

    /// <summary>
    /// Asks for confirmation, queues the ident for the database delete and removes the row, or
    /// resets it when it is the only one.
    /// </summary>
    public void EditMenuDelete()
      {
      if (CurrentRow == null)
        {
        return;
        }
      if (!Dialogs.AnswerYesNo(
          _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1350910), StringPool.GetString(1350969), StringPool.GetString(1351044))))
        {
        return;
        }
      // The ident is queued for the database delete before the row leaves dt; SaveWorker_DoWork
      // deletes by these idents.
      suppressedIdents.Add(CurrentRow[StringPool.GetString(4610)].ToString());
      // The table never becomes empty: the last row is reset in place instead of removed, so
      // bindings and CurrentRow always have a row.
      if (dt.Rows.Count == 1)
        {
        // The reset gives the row a new ident, so the old ident queued above is deleted on save
        // while the blank row is written as a new report.
        NewRow(CurrentRow);
        }
      else
        {
        CurrencyManager mgr = (CurrencyManager)BindingContext[dt];
        // The position is moved off the row first, then the row is removed by its old index, so
        // the manager never points past the end.
        int temp = mgr.Position;
        // With 3 rows at position 2, the manager moves to 1 and row 2 is removed; at position 0 it
        // moves to 1 and row 0 is removed.
        if (mgr.Position > 0)
          {
          mgr.Position--;
          }
        else
          {
          mgr.Position++;
          }
        dt.Rows.RemoveAt(temp);
        }
      RefreshForm();
      }

    /// <summary>
    /// Turns a row into a blank report: content reset, type from SigModule or a default, caption
    /// looked up from that type, a new ident, two columns set to 1 and the boolean column true,
    /// which makes RefreshForm show spm.
    /// </summary>
    private void NewRow(DataRow dr)
      {
      MercatorApi.Api.DataRowResetContent(dr);
      dr[StringPool.GetString(114985)] = SigModule == _SigEnum._none ? StringPool.GetString(26582) : SigModule.ToString();
      // The caption is derived from the type just set, in the current language.
      dr[StringPool.GetString(1637152)] = _SigsStatic.SigCaptionBySmodule(dr[StringPool.GetString(114985)].ToString(), Globals.Langue);
      dr[StringPool.GetString(4610)] = MercatorApi.Api.Ident();
      dr[StringPool.GetString(9782)] = 1;
      dr[StringPool.GetString(1637167)] = 1;
      dr[StringPool.GetString(1624139)] = true;
      }

    /// <summary>
    /// Makes sure a C# row holds two required markers and a compiled assembly that matches its
    /// text. It returns true when the stored hash already matches or the compile succeeds, and
    /// shows a message or the compiler errors and returns false otherwise.
    /// </summary>
    bool isSavedAndReload()
      {
      string content = CurrentRow[StringPool.GetString(713238)].ToString();
      // Each missing marker gets its own message, built from a language text plus a specific
      // suffix.
      if (!content.Contains(StringPool.GetString(1192111)))
        {
        Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1192164), StringPool.GetString(1192201), StringPool.GetString(1192246))
            + StringPool.GetString(1192287));
        return false;
        }
      if (!content.Contains(StringPool.GetString(1637182)))
        {
        Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1192164), StringPool.GetString(1192201), StringPool.GetString(1192246))
            + StringPool.GetString(1637233));
        return false;
        }
      // The first 36 characters of the lowercased hash act as the compile key; if it matches the
      // stored one the code is not recompiled.
      string texteMd5 = MercatorApi.Api.Xsha1(content).Substring(0, 36).ToLower();
      if (texteMd5 == CurrentRow[StringPool.GetString(716804)].ToString())
        {
        return true;
        }
      // The hash is written into the source before compiling, so the compiled assembly carries the
      // same key that is stored in the row.
      content = content.Replace(StringPool.GetString(1192111), StringPool.GetString(1192540) + texteMd5);
      // The second argument is passed as an empty string.
      MercatorCompiler.MercatorCompilerResult result = MercatorCompiler.MercatorCompiler.CompileToBytes(content, "");

      if (result.IsOk)
        {
        // Hash and assembly bytes are only stored on a successful compile, so a failed build keeps
        // the previous pair.
        CurrentRow[StringPool.GetString(716804)] = texteMd5;
        CurrentRow[StringPool.GetString(716787)] = result.Assembly;
        return true;
        }

      // otherwise we display the result
      object obj = _Divers.InstanciateObjectWithReflection(
          StringPool.GetString(716677), StringPool.GetString(716706));
      if (obj != null)
        {
        IEditorResultsForm f = (IEditorResultsForm)obj;
        f.PassParam(content, result.MsgErrors);
        // Shown modally over the main screen window and disposed right after.
        DialogResult rslt = ((IExternalModalForm)f).ShowDialog(Globals.ScreenWindow);
        f.Dispose();
        }
      return false;
      }

    /// <summary>
    /// Every navigation handler runs builtSqlAreOk first, so a row that fails its checks cannot be
    /// left, then moves the position and calls RefreshForm.
    /// </summary>
    void NavFirst(object sender, EventArgs e)
      {
      if (!builtSqlAreOk())
        {
        return;
        }
      CurrencyManager mgr = (CurrencyManager)BindingContext[dt];
      if (mgr.Count != 0)
        {
        mgr.Position = 0;
        }
      RefreshForm();
      }

    void NavPrev(object sender, EventArgs e)
      {
      if (!builtSqlAreOk())
        {
        return;
        }
      CurrencyManager mgr = (CurrencyManager)BindingContext[dt];
      // At position 0 the position stays and the form is still refreshed.
      if (mgr.Position > 0)
        {
        mgr.Position--;
        }
      RefreshForm();
      }

    void NavNext(object sender, EventArgs e)
      {
      if (!builtSqlAreOk())
        {
        return;
        }
      CurrencyManager mgr = (CurrencyManager)BindingContext[dt];
      // At the last row the position stays, so there is no wrap-around, unlike GridButtonClick.
      if (mgr.Position < mgr.Count - 1)
        {
        mgr.Position++;
        }
      RefreshForm();
      }

    void NavLast(object sender, EventArgs e)
      {
      if (!builtSqlAreOk())
        {
        return;
        }
      CurrencyManager mgr = (CurrencyManager)BindingContext[dt];
      if (mgr.Count != 0)
        {
        mgr.Position = mgr.Count - 1;
        }
      RefreshForm();
      }

    /// <summary>
    /// Re-reads the current row: hides old results, picks the grid, hands the row to the exposer,
    /// toggles the extra category and selects the editor from the text prefix. When the table is
    /// empty nothing past HideResultGrid runs.
    /// </summary>
    private void RefreshForm()
      {
      HideResultGrid();
      CurrencyManager mgr = (CurrencyManager)BindingContext[dt];
      if (mgr.Count != 0)
        {
        // The two property grids are mutually exclusive and are chosen by the same boolean column
        // of the current row.
        spmEditertest.Visible = !Convert.ToBoolean(dt.Rows[mgr.Position][StringPool.GetString(1624139)]);
        spm.Visible = Convert.ToBoolean(dt.Rows[mgr.Position][StringPool.GetString(1624139)]);
        // Record is set before the refresh below, so the visible grid shows the new row's values.
        exposer.Record = dt.Rows[mgr.Position];
        if (spmEditertest.Visible)
          {
          spmEditertest.RefreshPropertyValues();
          }
        else
          {
          spm.RefreshPropertyValues();
          }
        // Convert.ToInt32 needs a numeric value here; NewRow sets this column to 1 for new rows.
        int parmSqlCount = Convert.ToInt32(dt.Rows[mgr.Position][StringPool.GetString(69816)]);
        // The extra category is only shown when this column equals 4; for any other value it stays
        // hidden. RefreshProperties runs only when the setting actually changes.
        if (parmSqlCount != 4)
          {
          if (spmEditertest.IgnoredCategories == null || spmEditertest.IgnoredCategories.Length == 0)
            {
            spmEditertest.IgnoredCategories = new[] {ReportingExposer.FrxToXlsCategory};
            spmEditertest.RefreshProperties();
            }
          }
        else
          {
          if (spmEditertest.IgnoredCategories != null)
            {
            if (spmEditertest.IgnoredCategories.Length > 0)
              {
              spmEditertest.IgnoredCategories = null;
              spmEditertest.RefreshProperties();
              }
            }
          }
        // The text prefix decides the editor: legacy script first, then C#, otherwise SQL.
        if (dt.Rows[mgr.Position][StringPool.GetString(713238)].ToString().StartsWith(StringPool.GetString(1631710)))
          {
          ShowEditorType(ReportingEditorEnum.Xbase);
          return;
          }
        if (dt.Rows[mgr.Position][StringPool.GetString(713238)].ToString().StartsWith(StringPool.GetString(761353)))
          {
          ShowEditorType(ReportingEditorEnum.Cs);
          return;
          }
        ShowEditorType(ReportingEditorEnum.Sql);
        }
      }

    /// <summary>
    /// Runs before any navigation, new row or save; a false return blocks the action and leaves the
    /// current row selected.
    /// </summary>
    private bool builtSqlAreOk()
      {
      string texteSql = CurrentRow[StringPool.GetString(713238)].ToString();
      // A row that is not built in may not hold legacy script text.
      if (!isGuiCuRowBuiltIn)
        {
        if (texteSql.StartsWith(StringPool.GetString(1631710)))
          {
          Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1637294), StringPool.GetString(1637407), StringPool.GetString(1637532)));
          return false;
          }
        }
      // A built-in row may not hold C# text.
      if (isGuiCuRowBuiltIn)
        {
        if (texteSql.StartsWith(StringPool.GetString(761353)))
          {
          Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1637684), StringPool.GetString(1637791), StringPool.GetString(1637910)));
          return false;
          }
        }
      // Code rows must compile before leaving them, so a stored row never holds source without its
      // matching assembly.
      if (!isGuiCuRowBuiltIn)
        {
        if (texteSql.StartsWith(StringPool.GetString(761353)))
          {
          if (!isSavedAndReload())
            {
            return false;
            }
          }
        }
      return true;
      }

    /// <summary>
    /// Used by closing, save, export and import to decide whether to prompt or save; it looks at
    /// RowState and the delete queue, not at values.
    /// </summary>
    private bool ThereAreSomePendingEdits()
      {
      // After a successful save-and-close, or when saving is disabled, closing never prompts.
      if (savedAndClosing || !butSave.Enabled)
        {
        return false;
        }
      // Deletions count as pending even when every remaining row is unchanged, since removed rows
      // leave no trace in dt.
      if (suppressedIdents.Count > 0)
        {
        return true;
        }
      bool modified = false;
      if (dt == null)
        {
        return false;
        }
      // Pushes the value still being edited in a bound control into the row before RowState is
      // checked.
      BindingContext[dt].EndCurrentEdit();
      foreach (DataRow row in dt.Rows)
        {
        // Only Modified and Added count; the blank row from Form_Load was accepted, so it is
        // Unchanged until edited.
        if (row.RowState == DataRowState.Modified || row.RowState == DataRowState.Added)
          {
          modified = true;
          break;
          }
        }
      return modified;
      }

    /// <summary>
    /// Asks for confirmation, opens a connection and runs SaveWorker_DoWork; it returns false on a
    /// No answer, a failed connection or a failed save, without its own error message in the
    /// connection case.
    /// </summary>
    private bool SaveTheTable()
      {
      if (!Dialogs.AnswerYesNo(MercatorApi.Api.Iif_langue(Globals.Langue, 9)))
        {
        return false;
        }
      MercatorApi.MercatorSqlConnection connection = new MercatorApi.MercatorSqlConnection(Globals.RepDataValue, true);
      if (connection.Connection == null)
        {
        return false;
        }
      SaveContext context = new SaveContext(connection);
      // The worker is expected to run to completion before this constructor returns, because
      // context.Succeeded is read right after.
      new ExclusiveBackgroundWorker(context, new DoWorkEventHandler(SaveWorker_DoWork), this);
      if (context.Succeeded)
        {
        // AcceptChanges only after a full commit, so a failed save keeps the rows Added or
        // Modified and ThereAreSomePendingEdits still reports them.
        dt.AcceptChanges();
        }
      return context.Succeeded;
      }

    /// <summary>
    /// Runs on the background worker with the SaveContext from SaveTheTable. It deletes the queued
    /// idents, then executes saveSql once per row in the same transaction and sets Succeeded only
    /// when it reaches the end.
    /// </summary>
    private void SaveWorker_DoWork(object sender, DoWorkEventArgs e)
      {
      SaveContext context = (SaveContext)e.Argument;
      // Deletes and row writes share one transaction, so a failed delete leaves the stored reports
      // untouched and nothing else runs.
      using (SqlTransaction transaction = context.Connection.Connection.BeginTransaction())
        {
        if (suppressedIdents.Count > 0)
          {
          string idents = "";
          foreach (string ident in suppressedIdents)
            {
            // Each ident has its single quotes doubled, so O'K becomes O''K, and the pieces are
            // joined with a StringPool separator after the first one.
            idents = idents + (idents == "" ? "" : StringPool.GetString(578408))
                + string.Format(StringPool.GetString(1638056), ident.Replace("'", "''"));
            }
          // The joined list appears twice in the command text, the second copy with one StringPool
          // string replaced by another.
          using (SqlCommand deleteCommand = new SqlCommand(
              StringPool.GetString(1638077) + idents + StringPool.GetString(1638126)
              + idents.Replace(StringPool.GetString(1638189), StringPool.GetString(1638198)),
              context.Connection.Connection, transaction))
            {
            MercatorApi.Api.ZstoperrorString1 = StringPool.GetString(1638225);
            if (!MercatorApi.Api.SqlExec(deleteCommand))
              {
              // On a failed delete the transaction is rolled back and the connection closed;
              // suppressedIdents is kept, so the next save tries again.
              MercatorApi.Api.SafeRollback(transaction);
              context.Connection.Connection.Close();
              context.Connection.Connection.Dispose();
              context.Succeeded = false;
              return;
              }
            }
          }
        // The same command text is reused for every row of dt, not just changed ones; parameters
        // are rebuilt per row and cleared after each execute.
        using (SqlCommand command = new SqlCommand(saveSql, context.Connection.Connection, transaction))
          {
          command.CommandTimeout = Globals.SqlTimeoutSeconds;
          try
            {
            try
              {
              foreach (DataRow row in dt.Rows)
                {
                foreach (DataColumn column in dt.Columns)
                  {
                  // Column names are compared upper-cased against StringPool constants, and each
                  // of the three special columns is sent under its own parameter name.
                  if (column.ColumnName.ToUpper() == StringPool.GetString(717152))
                    {
                    if (row[StringPool.GetString(717152)] != DBNull.Value)
                      {
                      command.Parameters.Add(new SqlParameter(StringPool.GetString(717133), row[StringPool.GetString(717152)]));
                      }
                    else
                      {
                      // A null in this column is sent as an empty byte array rather than DBNull,
                      // so the column is always written with a non-null value.
                      command.Parameters.Add(new SqlParameter(StringPool.GetString(717133), new byte[0]));
                      }
                    }
                  else if (column.ColumnName.ToUpper() == StringPool.GetString(716895))
                    {
                    // For rows whose text starts with this marker the parameter is forced to an
                    // empty string, whatever the row holds.
                    if (row[StringPool.GetString(139437)].ToString().StartsWith(StringPool.GetString(761353)))
                      {
                      command.Parameters.Add(new SqlParameter(StringPool.GetString(717102), ""));
                      }
                    else
                      {
                      command.Parameters.Add(new SqlParameter(StringPool.GetString(717102), row[StringPool.GetString(716895)]));
                      }
                    }
                  else if (column.ColumnName.ToUpper() == StringPool.GetString(139437))
                    {
                    // Undoes the replacement made on load in Form_Load, so the text goes back to
                    // the database in its stored form.
                    command.Parameters.Add(new SqlParameter(StringPool.GetString(761364),
                        row[StringPool.GetString(139437)].ToString().Replace(StringPool.GetString(571275), StringPool.GetString(761373))));
                    }
                  else
                    {
                    // Every other column maps to a parameter named from the prefix plus the column
                    // name, so the save command must declare one parameter per such column.
                    command.Parameters.Add(new SqlParameter(StringPool.GetString(84286) + column.ColumnName, row[column.ColumnName]));
                    }
                  }
                // One execute per row; clearing the parameters afterwards keeps the next row from
                // adding names that already exist.
                command.ExecuteNonQuery();
                command.Parameters.Clear();
                }
              // The commit runs only after every row executed, so deletes and writes are stored
              // together or not at all.
              transaction.Commit();
              }
            catch (SqlException ex)
              {
              MercatorApi.Api.SafeRollback(transaction);
              // The error report receives the failing command along with the exception.
              MercatorApi.Api.Zstoperror(StringPool.GetString(1638256), command, ex);
              context.Succeeded = false;
              return;
              }
            }
          finally
            {
            // The connection is closed and disposed in every outcome of the row loop, including
            // the rollback path.
            context.Connection.Connection.Close();
            context.Connection.Connection.Dispose();
            }
          // The delete list is only reset after the row loop ends without a SqlException; on
          // failure the idents stay queued for the next save.
          suppressedIdents = new List<string>();
          }
        }
      // Reached only when neither failure branch returned early.
      context.Succeeded = true;
      }

    /// <summary>
    /// Columns for BrowseForm: caption and data-source text at 120 and 250 pixels, plus the boolean
    /// and type columns kept hidden. The boolean column is given a Name so grid_CellFormatting can
    /// read its cells by name.
    /// </summary>
    private DataGridViewColumn[] SpecificGridColumns()
      {
      DataGridViewTextBoxColumn colLib = new DataGridViewTextBoxColumn();
      colLib.HeaderText = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1634848), StringPool.GetString(1634867), StringPool.GetString(1634890));
      colLib.Width = 120;
      colLib.DataPropertyName = StringPool.GetString(1637152);
      DataGridViewTextBoxColumn colDataSource = new DataGridViewTextBoxColumn();
      colDataSource.HeaderText = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(713205), StringPool.GetString(713216), StringPool.GetString(713227));
      colDataSource.Width = 250;
      colDataSource.DataPropertyName = StringPool.GetString(17453);
      DataGridViewCheckBoxColumn datacolumnVis = new DataGridViewCheckBoxColumn();
      datacolumnVis.DataPropertyName = StringPool.GetString(758605);
      datacolumnVis.Name = StringPool.GetString(758605);
      datacolumnVis.Visible = false;
      DataGridViewTextBoxColumn colType = new DataGridViewTextBoxColumn();
      colType.DataPropertyName = StringPool.GetString(114985);
      colType.Visible = false;
      return new DataGridViewColumn[] { colLib, colDataSource, datacolumnVis, colType };
      }

    /// <summary>
    /// Lets the user pick a report in a browse list.
    /// </summary>
    /// <param name="sender"> </param>
    /// <param name="e"> </param>
    private void GridOpenClick(object sender, EventArgs e)
      {
      // Commits the editor text before the manager is handed to BrowseForm, which can move the
      // position.
      BindingContext[dt].EndCurrentEdit();
      using (BrowseForm f = new BrowseForm(null, (CurrencyManager)BindingContext[dt], SpecificGridColumns()))
        {
        // The formatting handler is attached only while the dialog is open and removed afterwards.
        f.grid.CellFormatting += new DataGridViewCellFormattingEventHandler(grid_CellFormatting);
        f.ShowDialog(Globals.iw);
        f.grid.CellFormatting -= new DataGridViewCellFormattingEventHandler(grid_CellFormatting);
        if (f.DialogResult == DialogResult.OK)
          {
          // Refreshes only on OK, because only then is the position assumed to have changed.
          RefreshForm();
          }
        }
      }

    /// <summary>
    /// Opens a picker for this module and, when it returns matching rows, a browse list limited to
    /// them; an OK there refreshes the form on the chosen row.
    /// </summary>
    private void GridImportNew(object sender, EventArgs e)
      {
      BindingContext[dt].EndCurrentEdit();
      using (SignaturePickerForm form = new SignaturePickerForm(dt, SigModule))
        {
        DialogResult rslt = form.ShowDialog(Globals.iw);
        if (form.DialogResult == DialogResult.OK)
          {
          if (form.MatchedRows != null)
            {
            using (BrowseForm f = new BrowseForm(null, (CurrencyManager)BindingContext[dt], SpecificGridColumns(),
                form.MatchedRows))
              {
              DialogResult rslt2 = f.ShowDialog(Globals.iw);
              if (f.DialogResult == DialogResult.OK)
                {
                RefreshForm();
                }
              }
            }
          }
        }
      }

    /// <summary>
    /// Column index 1 is the data-source column when the browse grid keeps the order from
    /// SpecificGridColumns; its text turns italic when the row's hidden boolean is false.
    /// </summary>
    void grid_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
      {
      if (e.RowIndex > -1 && e.ColumnIndex == 1)
        {
        DataGridViewXPro dg = (DataGridViewXPro)sender;
        if (!Convert.ToBoolean(dg.Rows[e.RowIndex].Cells[StringPool.GetString(758605)].Value))
          {
          e.CellStyle.Font = new Font(e.CellStyle.Font, FontStyle.Italic);
          }
        }
      }

    /// <summary>
    /// Opens the layout designer. Built-in rows need an existing file and send a command with the
    /// file, the ident and this window's handle through TunnelInstance. Rows that are not C# get
    /// data from DataSetCache or RunReport, may be blocked by a customizer, and store the layout
    /// EditLayout returns. C# rows do nothing here.
    /// </summary>
    private void ReportDesign(object sender, EventArgs e)
      {
      if (CurrentRow == null)
        {
        return;
        }
      if (isGuiCuRowBuiltIn)
        {
        string fileName = CurrentRow[StringPool.GetString(1045201)].ToString();
        if (fileName == "")
          {
          Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1638301), StringPool.GetString(1638336), StringPool.GetString(1638381)));
          return;
          }
        // The file name is checked both for being set and for existing on disk, each with its own
        // message.
        if (!File.Exists(fileName))
          {
          Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1638434), StringPool.GetString(1638467), StringPool.GetString(1638524)));
          return;
          }
        string command = string.Format(StringPool.GetString(1638563),
            MercatorApi.Api.UnquoteFox(fileName),
            MercatorApi.Api.UnquoteFox(CurrentRow[StringPool.GetString(4610)].ToString()),
            Handle);
        if (Globals.TunnelInstance != null)
          {
          RennoRio.ComInteropSharedThead.Tools.ThreadMainForm.Activate();
          Globals.TunnelInstance.UseBeginInvoke = true;
          Globals.TunnelInstance.DoCmd(command);
          }
        }
      else if (!CurrentRow[StringPool.GetString(713238)].ToString().StartsWith(StringPool.GetString(761353)))
        {
        DataSet dk;
        string ident = CurrentRow[StringPool.GetString(4610)].ToString();
        // The designer reuses the last query result for this ident if there is one, so it only
        // runs the query when nothing is cached.
        if (DataSetCache.ContainsKey(ident))
          {
          dk = DataSetCache[ident];
          }
        else
          {
          dk = RunReport(CurrentRow, true);
          }
        // A cancelled or failed query, or a result with no tables, leaves the designer closed.
        if (dk == null || dk.Tables.Count == 0)
          {
          return;
          }
        object customizer = ReportingTools.GetCustomizer(CurrentRow);
        if (customizer != null && customizer is IReportDesignBlocker)
          {
          if (((IReportDesignBlocker)customizer).ReportDesignBlock(CurrentRow, dk))
            {
            return;
            }
          }
        // The editor is disabled while the layout editor is open, so the report text cannot change
        // under it.
        VisibleEditor.Enabled = false;
        Dictionary<string, object> parameters = null;
        // When the boolean column is set, the designer also receives one named parameter holding
        // the default depot.
        if (Convert.ToBoolean(CurrentRow[StringPool.GetString(1614904)]))
          {
          parameters = new Dictionary<string, object>();
          parameters.Add(StringPool.GetString(1614921), Globals.DepotDefault);
          }
        string rc = ReportingStatic.MainReportingInstance.EditLayout(CurrentRow[StringPool.GetString(1301868) + Globals.Langue].ToString(), CurrentRow[StringPool.GetString(1248249)].ToString(), dk, parameters);
        VisibleEditor.Enabled = true;
        // The row is written, and its grid entry refreshed, only when the layout came back
        // different, so an unchanged layout does not mark the row Modified.
        if (rc != CurrentRow[StringPool.GetString(1248249)].ToString())
          {
          CurrentRow[StringPool.GetString(1248249)] = rc;
          spm.UpdatePropertyValue(StringPool.GetString(1625071));
          }
        }
      }

    /// <summary>
    /// Runs the current report in one of three ways. Built-in rows are copied into a cursor and
    /// started through TunnelInstance. C# rows are compiled when needed and their entry point is
    /// run from the stored bytes. Any other row runs its query and shows the result in ResultGrid.
    /// </summary>
    private void ReportPrint(object sender, EventArgs e)
      {
      if (CurrentRow == null)
        {
        return;
        }
      string s = CurrentRow[StringPool.GetString(713238)].ToString();
      if (isGuiCuRowBuiltIn)
        {
        if (s.StartsWith(StringPool.GetString(1631710)))
          {
          Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1640005), StringPool.GetString(1640082), StringPool.GetString(1640173)));
          return;
          }
        // The current row is copied into a one-row clone of the table and passed out as a cursor,
        // leaving dt unchanged.
        DataTable table = dt.Clone();
        DataRow copy = table.NewRow();
        MercatorApi.Api.DataRowMerge(copy, CurrentRow);
        table.Rows.Add(copy);
        SigBase slsig = _SigsStatic.SigByModule(
            (_SigEnum)Enum.Parse(typeof(_SigEnum), CurrentRow[StringPool.GetString(114985)].ToString()));
        RennoRio.Forms.Sig.SigForm slform = slsig.SelectSigForm(true);
        string filter = "";
        // With no selection form chosen the filter stays empty.
        if (slform != null)
          {
          filter = slform.Filter;
          }
        string pgm = string.Format(StringPool.GetString(1640264),
            CurrentRow[StringPool.GetString(114985)], MercatorApi.Api.UnquoteFox(filter));
        if (Globals.TunnelObject != null)
          {
          string ccxx = StringPool.GetString(1643416);
          Globals.TunnelInstance.DoCmd(ccxx, true);
          bool f = Globals.TunnelObject.DataTableToNewCursor(table, StringPool.GetString(1643632));
          RennoRio.ComInteropSharedThead.Tools.ThreadMainForm.Activate();
          Globals.TunnelInstance.UseBeginInvoke = true;
          Globals.TunnelInstance.DoCmd(pgm);
          }
        }
      else if (s.StartsWith(StringPool.GetString(761353)))
        {
        if (isSavedAndReload())
          {
          // The assembly bytes and the hash key are read after isSavedAndReload, so they are the
          // ones it just stored or confirmed.
          ReportingTools.RunAssemblyEntryPoint(
              (byte[])CurrentRow[StringPool.GetString(716787)], CurrentRow[StringPool.GetString(716804)].ToString());
          }
        }
      else
        {
        DataSet dk = RunReport(CurrentRow, false);
        if (dk == null || dk.Tables.Count == 0)
          {
          return;
          }
        // A single table binds directly. With several, the DataSet binds and the table index
        // restarts at 0 for the next/previous items.
        if (dk.Tables.Count == 1)
          {
          ResultGrid.DataMember = null;
          ResultGrid.DataSource = dk.Tables[0];
          }
        else if (dk.Tables.Count > 1)
          {
          ResultGrid.DataSource = dk;
          ResultGrid.DataMember = dk.Tables[0].TableName;
          tables = 0;
          }
        ShowResultGrid();
        }
      }

    /// <summary>
    /// True when the upper-cased SQL refers to the module or to any of its fields with the
    /// parameter prefix, in which case a selection form must be shown first.
    /// </summary>
    public static bool SigFormNeeded(SigBase sig, string sql)
      {
      if (sql.ToUpper().IndexOf(StringPool.GetString(1627428) + sig.Module.ToString()) > -1)
        {
        return true;
        }
      foreach (string field in sig.FieldList.Keys)
        {
        if (sql.ToUpper().IndexOf(StringPool.GetString(84286) + field.ToUpper()) > -1)
          {
          return true;
          }
        }
      return false;
      }

    /// <summary>
    /// Builds and runs the report query off the UI thread and caches the result by report ident for
    /// the designer. Returns null if the user cancels the selection form or parameters cannot be
    /// built.
    /// </summary>
    internal DataSet RunReport(DataRow dr, bool forDesign)
      {
      // SQL, module and ident are read from CurrentRow while the flag and customizer come from dr;
      // both callers pass CurrentRow, so they agree.
      string sql = CurrentRow[StringPool.GetString(713238)].ToString();
      _SigEnum module = (_SigEnum)Enum.Parse(typeof(_SigEnum), CurrentRow[StringPool.GetString(114985)].ToString());
      SigBase sigObject = _SigsStatic.SigByModule(module);
      RennoRio.Forms.Sig.SigForm sigForm = null;
      if (SigFormNeeded(sigObject, sql))
        {
        // A null form means the user cancelled the selection, so nothing runs.
        sigForm = sigObject.SelectSigForm();
        if (sigForm == null)
          {
          return null;
          }
        }
      // Empty or whitespace-only SQL is replaced by a generated statement, but only when the flag
      // column is set.
      if (sql.Replace(StringPool.GetString(1312), "").Replace(StringPool.GetString(1315), "").Replace(StringPool.GetString(113282), "").Trim() == "")
        {
        if (Convert.ToBoolean(dr[StringPool.GetString(1614904)]))
          {
          // The generated statement receives the module name and its first letter, so a type of
          // Abc passes Abc and A.
          sql = string.Format(StringPool.GetString(1643651),
              dr[StringPool.GetString(114985)].ToString(),
              dr[StringPool.GetString(114985)].ToString().Substring(0, 1));
          }
        }
      // A customizer may rewrite the SQL before parameters are built.
      object customizer = ReportingTools.GetCustomizer(dr);
      if (customizer != null && customizer is IStringUpdater)
        {
        sql = ((IStringUpdater)customizer).StringUpdate(sql);
        }
      string[] statements = new string[] { sql };
      Dictionary<_SigEnum, RennoRio.Forms.Sig.SigForm> sigForms = new Dictionary<_SigEnum, RennoRio.Forms.Sig.SigForm>();
      sigForms.Add(module, sigForm);
      // CreateSqlParameters may rewrite the statement through the ref array, so only statements[0]
      // is executed afterwards.
      List<MercatorApi.MercatorSqlParam> parameters = ReportingTools.CreateSqlParameters(ref statements, new DataRow[] { CurrentRow }, sigForms);
      if (parameters == null)
        {
        return null;
        }
      // The wait window is opened only after every early return, so those paths need no clearing.
      WaitStatic.WaitWindow(MercatorApi.Api.Iif_langue(Globals.Langue, 4));
      QueryContext context = new QueryContext(statements, parameters);
      // As in SaveTheTable, context.Result is read right after the worker is constructed.
      new ExclusiveBackgroundWorker(context, new DoWorkEventHandler(QueryWorker_DoWork), this);
      // Only successful results go into DataSetCache; a failed query leaves any earlier cached
      // result in place.
      if (context.Result != null)
        {
        CustomizerInfo info = new CustomizerInfo(forDesign ? CustomizerInfoEnum.DesignLayout : CustomizerInfoEnum.RunReport);
        // The customizer is told whether the data is for the designer or for a run.
        ReportingTools.FillDataset(context.Result, CurrentRow, customizer, info);
        string ident = CurrentRow[StringPool.GetString(4610)].ToString();
        if (DataSetCache.ContainsKey(ident))
          {
          DataSetCache[ident] = context.Result;
          }
        else
          {
          DataSetCache.Add(ident, context.Result);
          }
        }
      // The wait window is cleared on both paths, after the cache has been updated.
      WaitStatic.WaitClear();
      return context.Result;
      }

    private void QueryWorker_DoWork(object sender, DoWorkEventArgs e)
      {
      QueryContext context = (QueryContext)e.Argument;
      // Only the first statement is executed, against the report database.
      context.Result = MercatorApi.Api.Zselect(Globals.RepData, context.Statements[0], context.Parameters, false);
      }

    /// <summary>
    /// Works only when the SQL editor exists, is visible and holds text. The text goes through a
    /// temporary file to an evaluation through TunnelObject, and three StringPool strings in the
    /// answer are replaced by the parameter prefix used by SigFormNeeded and the save loop.
    /// </summary>
    private void FormatSqlClick(object sender, EventArgs e)
      {
      if (!Editors.ContainsKey(ReportingEditorEnum.Sql) || Editors[ReportingEditorEnum.Sql] == null
          || !Editors[ReportingEditorEnum.Sql].Visible || Editors[ReportingEditorEnum.Sql].Text.Trim() == "")
        {
        return;
        }
      string tmpFile = MercatorApi.Api.TmpFilename();
      MercatorApi.Api.StrToFile(Editors[ReportingEditorEnum.Sql].Text, tmpFile);
      if (Globals.TunnelObject != null)
        {
        // The formatted text is written to both the row and the editor so they stay in step
        // without waiting for validation.
        string formatted = Globals.TunnelObject.EvalString(string.Format(StringPool.GetString(1643732), tmpFile))
            .Replace(StringPool.GetString(1643789), StringPool.GetString(84286))
            .Replace(StringPool.GetString(1643796), StringPool.GetString(84286))
            .Replace(StringPool.GetString(10541), StringPool.GetString(84286));
        CurrentRow[StringPool.GetString(713238)] = formatted;
        Editors[ReportingEditorEnum.Sql].Text = formatted;
        }
      // The temporary file is deleted even when no formatter is available.
      File.Delete(tmpFile);
      }

    /// <summary>
    /// Opens an external form from a file found next to the executing assembly.
    /// </summary>
    private void ButtonKnowMoreClick(object sender, EventArgs e)
      {
      Assembly assembly = Assembly.GetExecutingAssembly();
      string cs = MercatorApi.Api.AddBS(
          MercatorApi.Api.JustPath(assembly.Location)) + StringPool.GetString(802984);
      Globals.Main.ShowExternalForm(
          cs, StringPool.GetString(961500), StringPool.GetString(961549), "");
      }

    /// <summary>
    /// Validates the row, closes directly when nothing is pending, and otherwise closes only after
    /// a successful save; a No to the save question or a failed save keeps the form open.
    /// </summary>
    private void ButtonSaveAndCloseClick(object sender, EventArgs e)
      {
      if (!builtSqlAreOk())
        {
        return;
        }
      if (!ThereAreSomePendingEdits())
        {
        Close();
        return;
        }
      if (SaveTheTable())
        {
        savedAndClosing = true;
        Close();
        }
      }

    private void ButtonSaveClick(object sender, EventArgs e)
      {
      if (!builtSqlAreOk())
        {
        return;
        }
      // Nothing is saved, and no question is asked, when there are no pending edits.
      if (ThereAreSomePendingEdits())
        {
        SaveTheTable();
        }
      }

    private void ButtonCloseClick(object sender, EventArgs e)
      {
      // Form_FormClosing still asks when edits are pending.
      Close();
      }

    /// <summary>
    /// Keeps the form open; after a confirmed question RejectChanges rolls every row back to its
    /// last accepted values and the form is refreshed.
    /// </summary>
    private void ButtonNoCloseClick(object sender, EventArgs e)
      {
      if (ThereAreSomePendingEdits())
        {
        if (Dialogs.AnswerYesNo(MercatorApi.Api.Iif_langue(Globals.Langue, 8)))
          {
          dt.RejectChanges();
          RefreshForm();
          }
        }
      }

    /// <summary>
    /// Exports the current row after saving any pending edits. A built-in row goes to a chosen file
    /// through TunnelInstance and ScatterMemVar. Any other row is written as XML to a temporary
    /// file and zipped to the chosen path, in the single-table, single-row form ReadRowFromZip
    /// reads back.
    /// </summary>
    private void GridSave(object sender, EventArgs e)
      {
      if (!builtSqlAreOk())
        {
        return;
        }
      if (ThereAreSomePendingEdits())
        {
        bool rslt = SaveTheTable();
        }
      // Export and import go on only when nothing is pending, so a refused or failed save stops
      // them.
      if (ThereAreSomePendingEdits())
        {
        return;
        }
      if (isGuiCuRowBuiltIn)
        {
        string frxIdent =
            Dialogs.PutFile(
            StringPool.GetString(1643801),
            _Divers.Iif_langue(Globals.Langue, StringPool.GetString(958750), StringPool.GetString(958783), StringPool.GetString(958822)),
            StringPool.GetString(9177),
            MercatorApi.Api.CleanRep(CurrentRow[StringPool.GetString(1301868) + Globals.Langue].ToString().Trim()),
            Globals.Langue, Globals.MercatorVersion, "");
        // An empty name means the file dialog was cancelled.
        if (frxIdent == "")
          {
          return;
          }
        if (Globals.TunnelInstance != null)
          {
          string command = string.Format(
              StringPool.GetString(1643892),
              MercatorApi.Api.UnquoteFox(frxIdent));
          Globals.TunnelInstance.ScatterMemVar(CurrentRow, "", command);
          }
        }
      else
        {
        string rapIdent =
            Dialogs.PutFile(
            StringPool.GetString(1644552),
            _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1432506), StringPool.GetString(1432541), StringPool.GetString(1432582)),
            Globals.RepData,
            MercatorApi.Api.CleanRep(CurrentRow[StringPool.GetString(1301868) + Globals.Langue].ToString().Trim()),
            Globals.Langue, Globals.MercatorVersion, "");
        if (rapIdent == "")
          {
          return;
          }
        string rapText = MercatorApi.Api.TmpFilename(StringPool.GetString(277268));
        MercatorApi.Api.DataRowToXmlFile(CurrentRow, rapText);
        bool zip = Zipper.ZipFile(rapText, rapIdent);
        // Deleting the temporary XML is best effort; a failure here must not hide the export that
        // already succeeded.
        try
          {
          File.Delete(rapText);
          }
        catch
          {
          }
        }
      }

    /// <summary>
    /// Imports a report file after saving pending edits. One extension is handed to TunnelInstance;
    /// any other file is read by ReadRowFromZip, checked against SigModule, then added as a new row
    /// or merged into the row with the same ident.
    /// </summary>
    private void ImportReportFile(object sender, EventArgs e)
      {
      if (!builtSqlAreOk())
        {
        return;
        }
      if (ThereAreSomePendingEdits())
        {
        bool saved = SaveTheTable();
        }
      if (ThereAreSomePendingEdits())
        {
        return;
        }
      string rapIdent = Dialogs.GetFile(
          StringPool.GetString(1644649),
          _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1644799), StringPool.GetString(1644822), StringPool.GetString(1644851)),
          StringPool.GetString(9177), false, Globals.Langue, Globals.MercatorVersion,
          Globals.RepData);
      if (rapIdent == "")
        {
        return;
        }
      // Files with this extension are handed to the legacy runtime instead of being read as zipped
      // XML.
      if (MercatorApi.Api.JustExt(rapIdent).ToLower() == StringPool.GetString(1644880))
        {
        if (Globals.TunnelInstance != null)
          {
          string cmd = string.Format(
              StringPool.GetString(1644891),
              MercatorApi.Api.UnquoteFox(rapIdent),
              SigModule == _SigEnum._none ? StringPool.GetString(675899) : SigModule.ToString().PadRight(10));
          Globals.TunnelInstance.UseBeginInvoke = true;
          Globals.TunnelInstance.DoCmd(cmd);
          }
        return;
        }
      DataRow dp = ReadRowFromZip(rapIdent);
      if (dp == null)
        {
        return;
        }
      // When the form is tied to a module, an imported report for another module is refused.
      if (SigModule != _SigEnum._none)
        {
        if (dp[StringPool.GetString(114985)].ToString() != SigModule.ToString())
          {
          string msg = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1645139), StringPool.GetString(1645192), StringPool.GetString(1645251))
              + StringPool.GetString(5503)
              + dp[StringPool.GetString(114985)].ToString()
              + StringPool.GetString(1645302) + SigModule.ToString();
          Dialogs.Stop(msg);
          return;
          }
        }
      // Finds rows that already use the imported ident.
      DataRow[] existingDrs = dt.Select(string.Format(StringPool.GetString(72234), dp[StringPool.GetString(4610)]));
      bool adding = true;
      if (existingDrs.Length > 0)
        {
        int rslt = Dialogs.AnswerYesNoCancel(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(761128), StringPool.GetString(761203), StringPool.GetString(761282)));
        // Answer 1 overwrites the existing row, 2 imports as a copy with a new ident, and 3
        // cancels.
        if (rslt == 1)
          {
          adding = false;
          }
        else if (rslt == 2)
          {
          dp[StringPool.GetString(4610)] = MercatorApi.Api.Ident();
          }
        else if (rslt == 3)
          {
          return;
          }
        }
      if (adding)
        {
        // The new row is reset before the merge, so columns absent from the file keep their reset
        // values.
        DataRow rpx = dt.NewRow();
        MercatorApi.Api.DataRowResetContent(rpx);
        MercatorApi.Api.DataRowMerge(rpx, dp);
        dt.Rows.Add(rpx);
        CurrencyManager mgr = (CurrencyManager)BindingContext[dt];
        mgr.Position = mgr.Count - 1;
        }
      else
        {
        MercatorApi.Api.DataRowMerge(existingDrs[0], dp);
        CurrencyManager mgr = (CurrencyManager)BindingContext[dt];
        // The position is found by ident, because the merged row may not be the last one.
        mgr.Position =
            MercatorApi.Api.FindRowInDataTable(dt, StringPool.GetString(4610), existingDrs[0][StringPool.GetString(4610)].ToString());
        }
      RefreshForm();
      // The confirmation names the imported file.
      Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(761422), StringPool.GetString(761422), StringPool.GetString(761422))
          + rapIdent + StringPool.GetString(761443)
          + _Divers.Iif_langue(Globals.Langue, StringPool.GetString(761448), StringPool.GetString(761491), StringPool.GetString(761522)).TrimStart());
      }

    /// <summary>
    /// Reads one report row from a zipped XML file and returns null, after a message in most cases,
    /// when the archive cannot be read, is empty or does not have the expected shape.
    /// </summary>
    internal static DataRow ReadRowFromZip(string filename)
      {
      string data = "";
      try
        {
        data = Unzipper.UnzipToString(filename);
        }
      catch (Exception uzEx)
        {
        // Both the exception message and any inner message are shown after the file name.
        Dialogs.Stop(filename
            + StringPool.GetString(5496)
            + uzEx.Message + (uzEx.InnerException == null
            ? "" : StringPool.GetString(5503) + uzEx.InnerException.Message));
        return null;
        }
      if (data == "")
        {
        Dialogs.Stop(filename + StringPool.GetString(5496)
            + _Divers.Iif_langue(Globals.Langue, StringPool.GetString(525641), StringPool.GetString(525684), StringPool.GetString(15891))
            + StringPool.GetString(1434168));
        return null;
        }
      // A null DataSet returns null with no message from this method.
      DataSet ds = MercatorApi.Api.DataSetFromXmlString(data);

      if (ds == null)
        {
        return null;
        }
      // The archive must hold exactly one table with one row and the key columns, including the
      // caption column for the current language.
      if (ds.Tables.Count != 1 || ds.Tables[0].Rows.Count != 1
          || !ds.Tables[0].Columns.Contains(StringPool.GetString(4610)) || !ds.Tables[0].Columns.Contains(StringPool.GetString(713238))
          || !ds.Tables[0].Columns.Contains(StringPool.GetString(758605)) || !ds.Tables[0].Columns.Contains(StringPool.GetString(114985))
          || !ds.Tables[0].Columns.Contains(StringPool.GetString(1301868) + Globals.Langue))
        {
        Dialogs.Stop(filename + StringPool.GetString(5496)
            + _Divers.Iif_langue(Globals.Langue, StringPool.GetString(525641), StringPool.GetString(525684), StringPool.GetString(15891))
            + StringPool.GetString(1434205));
        return null;
        }
      // The row is taken from the trimmed table.
      MercatorApi.Api.TrimEndDataTable(ds.Tables[0]);
      DataRow dr = ds.Tables[0].Rows[0];
      // A row without an ident is rejected, because rows are matched and deleted by ident.
      if (dr[StringPool.GetString(4610)].ToString() == "")
        {
        Dialogs.Stop(filename + StringPool.GetString(5496)
            + _Divers.Iif_langue(Globals.Langue, StringPool.GetString(525641), StringPool.GetString(525684), StringPool.GetString(15891))
            + StringPool.GetString(1645307));
        return null;
        }
      return dr;
      }

    /// <summary>
    /// Loads one stored report by ident and makes it current, merging into an existing row with the
    /// same ident or adding a new one. A blank ident or a missing report leaves the form unchanged.
    /// </summary>
    internal void LoadRowByName(string ident)
      {
      if (ident.Trim() == "")
        {
        return;
        }
      DataSet ds = MercatorApi.Api.Zselect(Globals.RepData, StringPool.GetString(1645318),
          new MercatorApi.MercatorSqlParam(StringPool.GetString(30963), ident, SqlDbType.Char));
      if (ds == null)
        {
        return;
        }
      if (ds.Tables[0].Rows.Count == 0)
        {
        return;
        }
      // The same ident lookup as in ImportReportFile.
      DataRow[] existingDrs = dt.Select(string.Format(StringPool.GetString(72234), ident));
      if (existingDrs.Length > 0)
        {
        MercatorApi.Api.DataRowMerge(existingDrs[0], ds.Tables[0].Rows[0]);
        CurrencyManager mgr = (CurrencyManager)BindingContext[dt];
        mgr.Position =
            MercatorApi.Api.FindRowInDataTable(dt, StringPool.GetString(4610), existingDrs[0][StringPool.GetString(4610)].ToString());
        }
      else
        {
        DataRow rpx = dt.NewRow();
        MercatorApi.Api.DataRowResetContent(rpx);
        MercatorApi.Api.DataRowMerge(rpx, ds.Tables[0].Rows[0]);
        dt.Rows.Add(rpx);
        CurrencyManager mgr = (CurrencyManager)BindingContext[dt];
        mgr.Position = mgr.Count - 1;
        }
      // A row reloaded from the database is accepted as unchanged, so it does not count as a
      // pending edit.
      dt.AcceptChanges();
      RefreshForm();
      }

    private void spmEditertest_Resize(object sender, EventArgs e)
      {
      // Keeps the property name column at 130 pixels whenever the grid is resized.
      spmEditertest.SetCol0Width(130);
      }

    private void spm_Resize(object sender, EventArgs e)
      {
      spm.SetCol0Width(130);
      }

    private void smallClose_Click(object sender, EventArgs e)
      {
      // The small close image hides the results and unbinds the grid.
      HideResultGrid();
      }

    /// <summary>
    /// Handled with an empty body so that grid data errors raise no default error dialog.
    /// </summary>
    private void grid_DataError(object sender, DataGridViewDataErrorEventArgs e)
      {
      }

    private void grid_DataSourceChanged(object sender, EventArgs e)
      {
      nextTableItem.Enabled = false;
      previousTableItem.Enabled = false;
      // The next and previous items are enabled only for a DataSet with tables; a single bound
      // DataTable leaves them off.
      if (ResultGrid.DataSource != null)
        {
        if (ResultGrid.DataSource is DataSet)
          {
          DataSet ds = (DataSet)ResultGrid.DataSource;
          if (ds.Tables.Count > 0)
            {
            nextTableItem.Enabled = true;
            previousTableItem.Enabled = true;
            }
          }
        }
      }

    /// <summary>
    /// Disposes the designer container of components before the base form.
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

    #region Windows Form Designer generated code

    private IContainer components;
    private BleuPro bleuPro;
    private ButtonXPro butSave;
    private ButtonXPro butCancel;
    private ButtonXPro butExecute;
    public ButtonXPro naviguer;
    private ButtonItemPro itemFirst;
    private ButtonItemPro itemPrev;
    private ButtonItemPro itemNext;
    private ButtonItemPro itemLast;
    private SplitContainer splitMain;
    /// <summary>
    /// Property grid shown for built-in rows, whose boolean column is false.
    /// </summary>
    private TorlevikPropertyGrid spmEditertest;
    public ButtonXPro browser;
    private ButtonXPro butFile;
    private ButtonItemPro itemOpenFile;
    private ButtonItemPro itemSaveFile;
    private ButtonItemPro itemRun;
    private ButtonItemPro itemDesigner;
    /// <summary>
    /// Property grid shown for rows whose boolean column is true, including every new row.
    /// </summary>
    private TorlevikPropertyGrid spm;
    private SplitContainer spnGrid;
    /// <summary>
    /// Read-only grid for query results; DataSourceChanged turns the table-switch items on or off.
    /// </summary>
    internal DataGridViewXPro ResultGrid;
    private SmallClose smallClose;
    private ButtonItemPro itemFormatSql;
    private ButtonItemPro itemHelp;
    private ButtonItemPro itemSaveAndClose;
    private ButtonItemPro itemSave;
    private ButtonItemPro itemCancelAndClose;
    private ButtonItemPro itemCancelNoClose;
    /// <summary>
    /// Returned by ButtonXProForNewDuplicateDelete; its click opens GridImportNew while its item
    /// opens the plain browse list.
    /// </summary>
    private ButtonXPro butSearch;
    private ButtonItemPro itemBrowse;

    /// <summary>
    /// Designer layout and wiring. The save, cancel, navigation, run, designer, format, help, file
    /// and browse items call the matching handlers of this form, and Load, FormClosing and
    /// FormClosed are hooked to the form events above.
    /// </summary>
    private void InitializeComponent()
      {
      this.components = new System.ComponentModel.Container();
      ComponentResourceManager resources = new ComponentResourceManager(typeof(ReportingForm));
      DataGridViewCellStyle columnHeadersStyle = new DataGridViewCellStyle();
      DataGridViewCellStyle defaultCellStyle = new DataGridViewCellStyle();
      this.bleuPro = new BleuPro();
      this.butSave = new ButtonXPro();
      this.itemSave = new ButtonItemPro();
      this.itemSaveAndClose = new ButtonItemPro();
      this.butCancel = new ButtonXPro();
      this.itemCancelAndClose = new ButtonItemPro();
      this.itemCancelNoClose = new ButtonItemPro();
      this.naviguer = new ButtonXPro();
      this.itemFirst = new ButtonItemPro();
      this.itemPrev = new ButtonItemPro();
      this.itemNext = new ButtonItemPro();
      this.itemLast = new ButtonItemPro();
      this.butExecute = new ButtonXPro();
      this.itemRun = new ButtonItemPro();
      this.itemDesigner = new ButtonItemPro();
      this.itemFormatSql = new ButtonItemPro();
      this.itemHelp = new ButtonItemPro();
      this.butFile = new ButtonXPro();
      this.itemOpenFile = new ButtonItemPro();
      this.itemSaveFile = new ButtonItemPro();
      this.butSearch = new ButtonXPro();
      this.itemBrowse = new ButtonItemPro();
      this.browser = new ButtonXPro();
      this.splitMain = new SplitContainer();
      this.spm = new TorlevikPropertyGrid();
      this.spmEditertest = new TorlevikPropertyGrid();
      this.spnGrid = new SplitContainer();
      this.smallClose = new SmallClose();
      this.ResultGrid = new DataGridViewXPro(this.components);
      this.bleuPro.SuspendLayout();
      this.splitMain.Panel1.SuspendLayout();
      this.splitMain.Panel2.SuspendLayout();
      this.splitMain.SuspendLayout();
      ((ISupportInitialize)(this.spm)).BeginInit();
      ((ISupportInitialize)(this.spmEditertest)).BeginInit();
      this.spnGrid.Panel2.SuspendLayout();
      this.spnGrid.SuspendLayout();
      ((ISupportInitialize)(this.smallClose)).BeginInit();
      ((ISupportInitialize)(this.ResultGrid)).BeginInit();
      this.SuspendLayout();
      //
      // bleuPro
      //
      this.bleuPro.Controls.Add(this.butSave);
      this.bleuPro.Controls.Add(this.butCancel);
      this.bleuPro.Controls.Add(this.naviguer);
      this.bleuPro.Controls.Add(this.butExecute);
      this.bleuPro.Controls.Add(this.butFile);
      this.bleuPro.Controls.Add(this.butSearch);
      this.bleuPro.Controls.Add(this.browser);
      this.bleuPro.Dock = DockStyle.Bottom;
      this.bleuPro.Location = new Point(0, 452);
      this.bleuPro.MaximumSize = new Size(0, 0);
      this.bleuPro.MinimumSize = new Size(0, 0);
      this.bleuPro.Name = StringPool.GetString(352758);
      this.bleuPro.PrefUserName = null;
      this.bleuPro.Size = new Size(979, 58);
      this.bleuPro.TabIndex = 2;
      //
      // butSave
      //
      this.butSave.AccessibleRole = AccessibleRole.PushButton;
      this.butSave.Font = new Font(StringPool.GetString(21598), 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
      this.butSave.Image = Resources2.saveonly32;
      this.butSave.Location = new Point(842, 6);
      this.butSave.Name = StringPool.GetString(675186);
      this.butSave.Size = new Size(120, 48);
      this.butSave.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] { this.itemSave, this.itemSaveAndClose });
      this.butSave.SubItemsExpandWidth = 16;
      this.butSave.TabIndex = 6;
      this.butSave.Text = StringPool.GetString(352808);
      this.butSave.TextE = StringPool.GetString(693412);
      this.butSave.TextN = StringPool.GetString(693441);
      //
      // itemSave
      //
      this.itemSave.GlobalItem = false;
      this.itemSave.Image = Resources2.saveonly16;
      this.itemSave.Image32 = Resources2.saveonly32;
      this.itemSave.Name = StringPool.GetString(693478);
      this.itemSave.Text = StringPool.GetString(352808);
      this.itemSave.TextE = StringPool.GetString(352831);
      this.itemSave.TextN = StringPool.GetString(352840);
      this.itemSave.Execute += new ButtonItemPro.ExecuteHandler(this.ButtonSaveClick);
      //
      // itemSaveAndClose
      //
      this.itemSaveAndClose.GlobalItem = false;
      this.itemSaveAndClose.Image = Resources2.saveclose16;
      this.itemSaveAndClose.Image32 = Resources2.saveclose32;
      this.itemSaveAndClose.Name = StringPool.GetString(693330);
      this.itemSaveAndClose.Text = StringPool.GetString(693369);
      this.itemSaveAndClose.TextE = StringPool.GetString(693412);
      this.itemSaveAndClose.TextN = StringPool.GetString(693441);
      this.itemSaveAndClose.Execute += new ButtonItemPro.ExecuteHandler(this.ButtonSaveAndCloseClick);
      //
      // butCancel
      //
      this.butCancel.AccessibleRole = AccessibleRole.PushButton;
      this.butCancel.Font = new Font(StringPool.GetString(21598), 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
      this.butCancel.Image = Resources2.cancelclose32;
      this.butCancel.Location = new Point(709, 6);
      this.butCancel.Name = StringPool.GetString(352855);
      this.butCancel.Size = new Size(120, 48);
      this.butCancel.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] { this.itemCancelAndClose, this.itemCancelNoClose });
      this.butCancel.SubItemsExpandWidth = 16;
      this.butCancel.TabIndex = 5;
      this.butCancel.Text = StringPool.GetString(876069);
      this.butCancel.TextE = StringPool.GetString(876104);
      this.butCancel.TextN = StringPool.GetString(876137);
      //
      // itemCancelAndClose
      //
      this.itemCancelAndClose.GlobalItem = false;
      this.itemCancelAndClose.Image = Resources2.cancelclose16;
      this.itemCancelAndClose.Image32 = Resources2.cancelclose32;
      this.itemCancelAndClose.Name = StringPool.GetString(1645401);
      this.itemCancelAndClose.Text = StringPool.GetString(876069);
      this.itemCancelAndClose.TextE = StringPool.GetString(876104);
      this.itemCancelAndClose.TextN = StringPool.GetString(876137);
      this.itemCancelAndClose.Execute += new ButtonItemPro.ExecuteHandler(this.ButtonCloseClick);
      //
      // itemCancelNoClose
      //
      this.itemCancelNoClose.GlobalItem = false;
      this.itemCancelNoClose.Image = Resources2.cancelnoclose16;
      this.itemCancelNoClose.Image32 = Resources2.cancelnoclose32;
      this.itemCancelNoClose.Name = StringPool.GetString(1645434);
      this.itemCancelNoClose.Text = StringPool.GetString(876228);
      this.itemCancelNoClose.TextE = StringPool.GetString(876279);
      this.itemCancelNoClose.TextN = StringPool.GetString(876320);
      this.itemCancelNoClose.Execute += new ButtonItemPro.ExecuteHandler(this.ButtonNoCloseClick);
      //
      // naviguer
      //
      this.naviguer.AccessibleRole = AccessibleRole.PushButton;
      this.naviguer.Font = new Font(StringPool.GetString(21598), 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
      this.naviguer.Image = Resources2.go_top32;
      this.naviguer.Location = new Point(576, 6);
      this.naviguer.Name = StringPool.GetString(703768);
      this.naviguer.Naviguer = true;
      this.naviguer.Size = new Size(120, 48);
      this.naviguer.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] { this.itemFirst, this.itemPrev, this.itemNext, this.itemLast });
      this.naviguer.SubItemsExpandWidth = 16;
      this.naviguer.TabIndex = 4;
      this.naviguer.Text = StringPool.GetString(21768);
      this.naviguer.TextE = StringPool.GetString(21893);
      this.naviguer.TextN = StringPool.GetString(21916);
      //
      // itemFirst
      //
      this.itemFirst.GlobalItem = false;
      this.itemFirst.Image = Resources2.go_top16;
      this.itemFirst.Image32 = Resources2.go_top32;
      this.itemFirst.Name = StringPool.GetString(703785);
      this.itemFirst.Text = StringPool.GetString(21768);
      this.itemFirst.TextE = StringPool.GetString(21797);
      this.itemFirst.TextN = StringPool.GetString(21822);
      this.itemFirst.Execute += new ButtonItemPro.ExecuteHandler(this.NavFirst);
      //
      // itemPrev
      //
      this.itemPrev.GlobalItem = false;
      this.itemPrev.Image = Resources2.go_prev16;
      this.itemPrev.Image32 = Resources2.go_prev32;
      this.itemPrev.Name = StringPool.GetString(703798);
      this.itemPrev.Text = StringPool.GetString(21656);
      this.itemPrev.TextE = StringPool.GetString(21689);
      this.itemPrev.TextN = StringPool.GetString(21720);
      this.itemPrev.Execute += new ButtonItemPro.ExecuteHandler(this.NavPrev);
      //
      // itemNext
      //
      this.itemNext.GlobalItem = false;
      this.itemNext.Image = Resources2.go_next16;
      this.itemNext.Image32 = Resources2.go_next32;
      this.itemNext.Name = StringPool.GetString(703813);
      this.itemNext.Text = StringPool.GetString(21864);
      this.itemNext.TextE = StringPool.GetString(21893);
      this.itemNext.TextN = StringPool.GetString(21916);
      this.itemNext.Execute += new ButtonItemPro.ExecuteHandler(this.NavNext);
      //
      // itemLast
      //
      this.itemLast.GlobalItem = false;
      this.itemLast.Image = Resources2.go_bottom16;
      this.itemLast.Image32 = Resources2.go_bottom32;
      this.itemLast.Name = StringPool.GetString(703828);
      this.itemLast.Text = StringPool.GetString(21968);
      this.itemLast.TextE = StringPool.GetString(21997);
      this.itemLast.TextN = StringPool.GetString(22020);
      this.itemLast.Execute += new ButtonItemPro.ExecuteHandler(this.NavLast);
      //
      // butExecute
      //
      this.butExecute.AccessibleRole = AccessibleRole.PushButton;
      this.butExecute.Font = new Font(StringPool.GetString(21598), 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
      this.butExecute.Image = Resources2.run32;
      this.butExecute.Location = new Point(442, 6);
      this.butExecute.Name = StringPool.GetString(1645475);
      this.butExecute.Size = new Size(120, 48);
      this.butExecute.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] { this.itemRun, this.itemDesigner, this.itemFormatSql, this.itemHelp });
      this.butExecute.SubItemsExpandWidth = 16;
      this.butExecute.TabIndex = 3;
      this.butExecute.Text = StringPool.GetString(1645508);
      //
      // itemRun
      //
      this.itemRun.GlobalItem = false;
      this.itemRun.Image = Resources2.run16;
      this.itemRun.Image32 = Resources2.run32;
      this.itemRun.Name = StringPool.GetString(1645525);
      this.itemRun.Text = StringPool.GetString(1645508);
      this.itemRun.TextE = StringPool.GetString(1645552);
      this.itemRun.TextN = StringPool.GetString(1645559);
      this.itemRun.Execute += new ButtonItemPro.ExecuteHandler(this.ReportPrint);
      //
      // itemDesigner
      //
      this.itemDesigner.GlobalItem = false;
      this.itemDesigner.Image = Resources2.reportdesigner16;
      this.itemDesigner.Image32 = Resources2.reportdesigner32;
      this.itemDesigner.Name = StringPool.GetString(961705);
      this.itemDesigner.Text = StringPool.GetString(1645578);
      this.itemDesigner.TextE = StringPool.GetString(1645609);
      this.itemDesigner.TextN = StringPool.GetString(1645636);
      this.itemDesigner.Execute += new ButtonItemPro.ExecuteHandler(this.ReportDesign);
      //
      // itemFormatSql
      //
      this.itemFormatSql.GlobalItem = false;
      this.itemFormatSql.Image = Resources2.magic16;
      this.itemFormatSql.Image32 = Resources2.magic32;
      this.itemFormatSql.Name = StringPool.GetString(1645665);
      this.itemFormatSql.Text = StringPool.GetString(1645704);
      this.itemFormatSql.TextE = StringPool.GetString(1645737);
      this.itemFormatSql.TextN = StringPool.GetString(1645768);
      this.itemFormatSql.Execute += new ButtonItemPro.ExecuteHandler(this.FormatSqlClick);
      //
      // itemHelp
      //
      this.itemHelp.GlobalItem = false;
      this.itemHelp.Image = Resources2.datab16;
      this.itemHelp.Image32 = Resources2.datab32;
      this.itemHelp.Name = StringPool.GetString(1645797);
      this.itemHelp.Text = StringPool.GetString(961912);
      this.itemHelp.TextE = StringPool.GetString(961943);
      this.itemHelp.TextN = StringPool.GetString(961943);
      this.itemHelp.Execute += new ButtonItemPro.ExecuteHandler(this.ButtonKnowMoreClick);
      //
      // butFile
      //
      this.butFile.AccessibleRole = AccessibleRole.PushButton;
      this.butFile.Font = new Font(StringPool.GetString(21598), 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
      this.butFile.Image = Resources2.open32;
      this.butFile.Location = new Point(303, 6);
      this.butFile.Name = StringPool.GetString(1231744);
      this.butFile.Size = new Size(120, 48);
      this.butFile.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] { this.itemOpenFile, this.itemSaveFile });
      this.butFile.SubItemsExpandWidth = 16;
      this.butFile.TabIndex = 2;
      this.butFile.Text = StringPool.GetString(1231781);
      this.butFile.TextE = StringPool.GetString(582523);
      this.butFile.TextN = StringPool.GetString(1231794);
      //
      // itemOpenFile
      //
      this.itemOpenFile.GlobalItem = false;
      this.itemOpenFile.Image = Resources2.open16;
      this.itemOpenFile.Image32 = Resources2.open32;
      this.itemOpenFile.Name = StringPool.GetString(1231805);
      this.itemOpenFile.Text = StringPool.GetString(1231781);
      this.itemOpenFile.TextE = StringPool.GetString(582523);
      this.itemOpenFile.TextN = StringPool.GetString(1231834);
      this.itemOpenFile.Execute += new ButtonItemPro.ExecuteHandler(this.ImportReportFile);
      //
      // itemSaveFile
      //
      this.itemSaveFile.GlobalItem = false;
      this.itemSaveFile.Image = Resources2.save16;
      this.itemSaveFile.Image32 = Resources2.save32;
      this.itemSaveFile.Name = StringPool.GetString(1231847);
      this.itemSaveFile.Text = StringPool.GetString(1231876);
      this.itemSaveFile.TextE = StringPool.GetString(352831);
      this.itemSaveFile.TextN = StringPool.GetString(1231899);
      this.itemSaveFile.Execute += new ButtonItemPro.ExecuteHandler(this.GridSave);
      //
      // butSearch
      //
      this.butSearch.AccessibleRole = AccessibleRole.PushButton;
      this.butSearch.Font = new Font(StringPool.GetString(21598), 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
      this.butSearch.Image = Resources2.chercher32;
      this.butSearch.Location = new Point(160, 6);
      this.butSearch.Name = StringPool.GetString(1525193);
      this.butSearch.Size = new Size(120, 48);
      this.butSearch.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] { this.itemBrowse });
      this.butSearch.SubItemsExpandWidth = 16;
      this.butSearch.TabIndex = 1;
      this.butSearch.Text = StringPool.GetString(877639);
      this.butSearch.TextE = StringPool.GetString(877660);
      this.butSearch.TextN = StringPool.GetString(861553);
      this.butSearch.ClickInButton += new ButtonXPro.ClickInButtonHandler(this.GridImportNew);
      //
      // itemBrowse
      //
      this.itemBrowse.GlobalItem = false;
      this.itemBrowse.Image = Resources2.chercher16;
      this.itemBrowse.Image32 = Resources2.chercher32;
      this.itemBrowse.Name = StringPool.GetString(1435621);
      this.itemBrowse.Text = StringPool.GetString(877639);
      this.itemBrowse.TextE = StringPool.GetString(877660);
      this.itemBrowse.TextN = StringPool.GetString(861553);
      this.itemBrowse.Execute += new ButtonItemPro.ExecuteHandler(this.GridOpenClick);
      //
      // browser
      //
      this.browser.AccessibleRole = AccessibleRole.PushButton;
      this.browser.Config = false;
      this.browser.Font = new Font(StringPool.GetString(21598), 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
      this.browser.IgnoreUpdateFromChild = true;
      this.browser.Image = Resources2.browser;
      this.browser.Location = new Point(25, 6);
      this.browser.Name = StringPool.GetString(21296);
      this.browser.Size = new Size(120, 48);
      this.browser.SubItemsExpandWidth = 16;
      this.browser.TabIndex = 0;
      this.browser.Text = StringPool.GetString(703874);
      this.browser.TextE = StringPool.GetString(703887);
      this.browser.TextN = StringPool.GetString(703900);
      this.browser.ClickInButton += new ButtonXPro.ClickInButtonHandler(this.GridOpenClick);
      //
      // splitMain
      //
      this.splitMain.Dock = DockStyle.Fill;
      this.splitMain.Location = new Point(0, 0);
      this.splitMain.Name = StringPool.GetString(1645828);
      this.splitMain.Panel1.Controls.Add(this.spm);
      this.splitMain.Panel1.Controls.Add(this.spmEditertest);
      this.splitMain.Panel2.Controls.Add(this.spnGrid);
      this.splitMain.Size = new Size(979, 452);
      this.splitMain.SplitterDistance = 207;
      this.splitMain.TabIndex = 3;
      //
      // spm
      //
      this.spm.GridLinesColor = Color.WhiteSmoke;
      this.spm.Location = new Point(0, 155);
      this.spm.Name = StringPool.GetString(1645877);
      this.spm.SearchBoxVisible = false;
      this.spm.Size = new Size(217, 142);
      this.spm.TabIndex = 1;
      this.spm.Visible = false;
      this.spm.Resize += new EventHandler(this.spm_Resize);
      //
      // spmEditertest
      //
      this.spmEditertest.GridLinesColor = Color.WhiteSmoke;
      this.spmEditertest.Location = new Point(0, 0);
      this.spmEditertest.Name = StringPool.GetString(1645904);
      this.spmEditertest.SearchBoxVisible = false;
      this.spmEditertest.Size = new Size(217, 142);
      this.spmEditertest.TabIndex = 0;
      this.spmEditertest.Visible = false;
      this.spmEditertest.Resize += new EventHandler(this.spmEditertest_Resize);
      //
      // spnGrid
      //
      this.spnGrid.Dock = DockStyle.Fill;
      this.spnGrid.Location = new Point(0, 0);
      this.spnGrid.Name = StringPool.GetString(1645931);
      this.spnGrid.Orientation = Orientation.Horizontal;
      this.spnGrid.Panel2.Controls.Add(this.smallClose);
      this.spnGrid.Panel2.Controls.Add(this.ResultGrid);
      this.spnGrid.Size = new Size(768, 452);
      this.spnGrid.SplitterDistance = 232;
      this.spnGrid.TabIndex = 0;
      //
      // smallClose
      //
      this.smallClose.BackColor = Color.Transparent;
      this.smallClose.Image = ((Image)(resources.GetObject(StringPool.GetString(1645970))));
      this.smallClose.Location = new Point(10, 4);
      this.smallClose.Name = StringPool.GetString(1646021);
      this.smallClose.Size = new Size(16, 16);
      this.smallClose.SizeMode = PictureBoxSizeMode.AutoSize;
      this.smallClose.TabIndex = 0;
      this.smallClose.TabStop = false;
      this.smallClose.Click += new EventHandler(this.smallClose_Click);
      //
      // ResultGrid
      //
      this.ResultGrid.AllowUserToAddRows = false;
      this.ResultGrid.AllowUserToDeleteRows = false;
      this.ResultGrid.AllowUserToOrderColumns = true;
      this.ResultGrid.AutoEnterPressedIgnoredColumns = null;
      this.ResultGrid.BackgroundColor = Color.White;
      columnHeadersStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
      columnHeadersStyle.BackColor = SystemColors.Control;
      columnHeadersStyle.Font = new Font(StringPool.GetString(21598), 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
      columnHeadersStyle.ForeColor = SystemColors.WindowText;
      columnHeadersStyle.SelectionBackColor = SystemColors.Highlight;
      columnHeadersStyle.SelectionForeColor = SystemColors.HighlightText;
      columnHeadersStyle.WrapMode = DataGridViewTriState.True;
      this.ResultGrid.ColumnHeadersDefaultCellStyle = columnHeadersStyle;
      this.ResultGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      this.ResultGrid.ColumnWhereEnterSimulatesClick = null;
      defaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
      defaultCellStyle.BackColor = SystemColors.Window;
      defaultCellStyle.Font = new Font(StringPool.GetString(21598), 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
      defaultCellStyle.ForeColor = SystemColors.ControlText;
      defaultCellStyle.SelectionBackColor = SystemColors.Highlight;
      defaultCellStyle.SelectionForeColor = SystemColors.ControlText;
      defaultCellStyle.WrapMode = DataGridViewTriState.False;
      this.ResultGrid.DefaultCellStyle = defaultCellStyle;
      this.ResultGrid.Dock = DockStyle.Fill;
      this.ResultGrid.GridColor = Color.FromArgb(208, 215, 229);
      this.ResultGrid.Location = new Point(0, 0);
      this.ResultGrid.MultiSelect = false;
      this.ResultGrid.Name = StringPool.GetString(1646060);
      this.ResultGrid.NoColumnsClear = true;
      this.ResultGrid.PrefUserName = null;
      this.ResultGrid.ReadOnly = true;
      this.ResultGrid.Size = new Size(768, 216);
      this.ResultGrid.TabIndex = 4;
      this.ResultGrid.DataSourceChanged += new EventHandler(this.grid_DataSourceChanged);
      this.ResultGrid.DataError += new DataGridViewDataErrorEventHandler(this.grid_DataError);
      //
      // ReportingForm
      //
      this.AutoScaleDimensions = new SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.ClientSize = new Size(979, 510);
      this.Controls.Add(this.splitMain);
      this.Controls.Add(this.bleuPro);
      this.Icon = ((Icon)(resources.GetObject(StringPool.GetString(9451))));
      this.Name = StringPool.GetString(1646087);
      this.Text = StringPool.GetString(1646114);
      this.FormClosing += new FormClosingEventHandler(this.Form_FormClosing);
      this.FormClosed += new FormClosedEventHandler(this.Form_FormClosed);
      this.Load += new EventHandler(this.Form_Load);
      this.bleuPro.ResumeLayout(false);
      this.splitMain.Panel1.ResumeLayout(false);
      this.splitMain.Panel2.ResumeLayout(false);
      this.splitMain.ResumeLayout(false);
      ((ISupportInitialize)(this.spm)).EndInit();
      ((ISupportInitialize)(this.spmEditertest)).EndInit();
      this.spnGrid.Panel2.ResumeLayout(false);
      this.spnGrid.Panel2.PerformLayout();
      this.spnGrid.ResumeLayout(false);
      ((ISupportInitialize)(this.smallClose)).EndInit();
      ((ISupportInitialize)(this.ResultGrid)).EndInit();
      this.ResumeLayout(false);
      }

    #endregion

    /// <summary>
    /// Carries the connection into the save worker and the outcome back to SaveTheTable.
    /// </summary>
    private class SaveContext
      {
      /// <summary>
      /// Opened by SaveTheTable; SaveWorker_DoWork closes and disposes it.
      /// </summary>
      internal MercatorApi.MercatorSqlConnection Connection;
      /// <summary>
      /// False until the worker reaches its end, so every early return or exception leaves the save
      /// marked as failed.
      /// </summary>
      internal bool Succeeded;

      public SaveContext(MercatorApi.MercatorSqlConnection connection)
        {
        this.Connection = connection;
        }
      }

    /// <summary>
    /// Carries the statements and parameters into the query worker and its DataSet back; Result
    /// stays null when the query fails.
    /// </summary>
    private class QueryContext
      {
      /// <summary>
      /// Only the first entry is executed by QueryWorker_DoWork.
      /// </summary>
      internal string[] Statements;
      internal List<MercatorApi.MercatorSqlParam> Parameters;
      internal DataSet Result;

      public QueryContext(string[] statements, List<MercatorApi.MercatorSqlParam> parameters)
        {
        this.Statements = statements;
        this.Parameters = parameters;
        }
      }
    }
  }
