/*
 * Edits a table of reminder definitions in a form with a top panel holding a combo and a name box,
 * plus up to nine level tabs. Each tab holds a ParamRemindersPanel whose inner sub-pages carry
 * bindable controls tied to the same DataTable. The load handler runs one batched select, keeps
 * table 0 as the editable rows and builds the save statement text from tables 1 and 2. New,
 * Duplicate, Delete and the navigation items move the form's CurrencyManager and then copy its
 * position to each visible panel's own manager. Save runs the queued deletes and then one
 * parameterized statement per added or modified row inside a single transaction, and closes the
 * form on success. An optional plug-in object, created by reflection, can rewrite the query,
 * adjust the loaded form, change each update command and react on close.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using MercatorApi;
using RennoRio._BaseClasses;
using RennoRio.BoutonsPro;

namespace RennoRio.Forms.Param
{
	/// <summary>
	/// Exposes itself to outside callers through IExternalForm and takes part in the shared edit
	/// menu through the New, Duplicate and Delete interfaces, whose calls arrive at the public
	/// EditMenu methods below.
	/// </summary>
	public class ParamRemindersForm// externe

		: BaseForm, RennoRio.Interfaces.IExternalForm, RennoRio.Interfaces.IEditMenuNew, RennoRio.Interfaces.IEditMenuDuplicate, RennoRio.Interfaces.IEditMenuDelete, RennoRio.Interfaces.IEditMenuNewDuplicateDelete
	{
		/// <summary>
		/// Becomes true only right before the form closes itself after a commit. From then on
		/// HasChanges returns false, so the closing handler does not ask again.
		/// </summary>
		private bool saved;
		/// <summary>
		/// Set by the load handler and left null if the select fails. The bindings, the
		/// CurrencyManagers taken from BindingContext, GetCurrentRow and the save loop all use this
		/// one instance.
		/// </summary>
		internal DataTable reminderTable;
        /// <summary>
        /// Static, so it is evaluated once when the type is first used and not again for later
        /// instances of the form.
        /// </summary>
        internal static bool selnoraEnabled = Globals.VersionNumber >= 850 && Globals.OptionsValue.Contains(Dialogs2.StringPool.GetString(139849)) && Globals.OptionsValue.Contains(Dialogs2.StringPool.GetString(215610)) && (_Divers.IsModuleSelnora(Dialogs2.StringPool.GetString(139849)) && _Divers.IsModuleSelnora(Dialogs2.StringPool.GetString(60805)));
        private System.ComponentModel.IContainer components;
        private RennoRio.BoutonsPro.BleuPro buttonBar;
        private RennoRio.BoutonsPro.ButtonXPro saveButton;
        private RennoRio.BoutonsPro.ButtonXPro cancelButton;
        private RennoRio.BoutonsPro.ButtonXPro browseButton;
        public RennoRio.BoutonsPro.ButtonXPro naviguer;
        private RennoRio.BoutonsPro.ButtonItemPro firstItem;
        private RennoRio.BoutonsPro.ButtonItemPro previousItem;
        private RennoRio.BoutonsPro.ButtonItemPro nextItem;
        private RennoRio.BoutonsPro.ButtonItemPro lastItem;
        private System.Windows.Forms.Panel topPanel;
        private RennoRio._BaseClasses.LabelX nameLabel;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.TabPage tabPage4;
        private System.Windows.Forms.TabPage tabPage5;
        private System.Windows.Forms.TabPage tabPage6;
        private System.Windows.Forms.TabPage tabPage7;
        private System.Windows.Forms.TabPage tabPage8;
        private System.Windows.Forms.TabPage tabPage9;
        private RennoRio._BaseClasses.BindableComboBox reminderCombo;
        private RennoRio._BaseClasses.BindableTextBox nameTextBox;
        private ParamRemindersPanel remindersPanel1;
        private ParamRemindersPanel remindersPanel2;
        private ParamRemindersPanel remindersPanel3;
        private ParamRemindersPanel remindersPanel4;
        private ParamRemindersPanel remindersPanel5;
        private ParamRemindersPanel remindersPanel6;
        private ParamRemindersPanel remindersPanel7;
        private ParamRemindersPanel remindersPanel8;
        private ParamRemindersPanel remindersPanel9;
        private RennoRio.BoutonsPro.ButtonItemPro browseItem;
        /// <summary>
        /// The pages still in this control after load decide which panels get bindings.
        /// CreateBindings and ClearBindings walk its TabPages rather than the nine fields.
        /// </summary>
        internal RennoRio._BaseClasses.TabControlClassic parameterTabs;
        /// <summary>
        /// Holds ids of definitions that already existed in the database and were removed in this
        /// session. Any entry makes HasChanges report a change, and save deletes them before
        /// running any update.
        /// </summary>
        private List<string> deletedIds = new List<string>();
        /// <summary>
        /// Stays empty until load succeeds. The save loop also searches this text to decide which
        /// columns become parameters.
        /// </summary>
        private string updateSql = "";
        /// <summary>
        /// The customizer may be null; every hook below checks both for null and for the specific
        /// interface, so a plug-in can implement any subset of them.
        /// </summary>
        private object customizer = _Divers.InstanciateObjectWithReflection(Dialogs2.StringPool.GetString(704897), Dialogs2.StringPool.GetString(704908));

		/// <summary>
		/// Design-mode runs skip the minimum size and touch registration but still lay out the
		/// button bar. The caption and the label text each pick one of three strings through
		/// Iif_langue, according to Globals.Langue.
		/// </summary>
		public ParamRemindersForm()
		{
			InitializeComponent();
			if (!Globals.DesignModeFlag)
			{
				this.MinimumSize = new System.Drawing.Size(600, 374);
				TouchControls.Add(topPanel);
			}
			buttonBar.AutomateLayout();
			this.Text = _Divers.Iif_langue(Globals.Langue, Dialogs2.StringPool.GetString(1529596), Dialogs2.StringPool.GetString(1529637), Dialogs2.StringPool.GetString(1529551));
			nameLabel.Text = _Divers.Iif_langue(Globals.Langue, Dialogs2.StringPool.GetString(1529674), Dialogs2.StringPool.GetString(1529693), Dialogs2.StringPool.GetString(704355));
            if (Globals.StyleName == Dialogs2.StringPool.GetString(5658) || Globals.StyleName == Dialogs2.StringPool.GetString(5669)) 
            {
                base.DrawLineBelowCaption = true;
            }
		}

		/// <summary>
		/// Hands the browse button to code that drives the New, Duplicate and Delete menu through
		/// this interface.
		/// </summary>
		public RennoRio.BoutonsPro.ButtonXPro ButtonXProForNewDuplicateDelete
		{
			get
			{
				return browseButton;
			}
		}

        /// <summary>
        /// Everything else in the form depends on this handler having set reminderTable and
        /// updateSql. An early return after a failed select leaves both unset.
        /// </summary>
        private void ParamRemindersForm_Load(object sender, EventArgs e)
        {
            if (topPanel != null)
            {
                topPanel.BackColor = this.BackColor;
            }
            // The result set order matters below: table 0 holds the definitions, tables 1 and 2
            // supply the parts of the save statement, table 3 feeds the combo, table 4 holds a
            // flag for the panels, and table 5 is read only when selnoraEnabled adds its extra
            // query.
            System.Text.StringBuilder sql = new System.Text.StringBuilder();
            sql.AppendLine(Dialogs2.StringPool.GetString(34756) + Globals.HelperInstance[Dialogs2.StringPool.GetString(1526531)] + Dialogs2.StringPool.GetString(1526546));
            sql.AppendLine(Dialogs2.StringPool.GetString(1526607));
            sql.AppendLine(Dialogs2.StringPool.GetString(1526718));
            sql.AppendLine(Dialogs2.StringPool.GetString(1526829));
            sql.AppendLine(Dialogs2.StringPool.GetString(1527005));
            sql.AppendLine(Dialogs2.StringPool.GetString(1527110));
            sql.AppendLine(Dialogs2.StringPool.GetString(1527167));
            sql.AppendLine(Dialogs2.StringPool.GetString(1527110));
            sql.AppendLine(Dialogs2.StringPool.GetString(1527339));
            sql.AppendLine(Dialogs2.StringPool.GetString(1527110));
            sql.AppendLine(Dialogs2.StringPool.GetString(1527511));
            sql.AppendLine(Dialogs2.StringPool.GetString(1527683));
            sql.AppendLine(Dialogs2.StringPool.GetString(1527808));
            sql.AppendLine(Dialogs2.StringPool.GetString(1527863));
            sql.AppendLine(Dialogs2.StringPool.GetString(2123));
            sql.AppendLine(Dialogs2.StringPool.GetString(1527896));
            sql.AppendLine(Dialogs2.StringPool.GetString(1528092));
            sql.AppendLine(Dialogs2.StringPool.GetString(39790));
            sql.AppendLine(Dialogs2.StringPool.GetString(1528183));
            sql.AppendLine(Dialogs2.StringPool.GetString(2278));
            sql.AppendLine(Dialogs2.StringPool.GetString(45122));
            sql.AppendLine(Dialogs2.StringPool.GetString(2123));
            sql.AppendLine(Dialogs2.StringPool.GetString(1528274));
            sql.AppendLine(Dialogs2.StringPool.GetString(1528092));
            sql.AppendLine(Dialogs2.StringPool.GetString(39790));
            sql.AppendLine(Dialogs2.StringPool.GetString(1528183));
            sql.AppendLine(Dialogs2.StringPool.GetString(2278));
            if (selnoraEnabled)
            {
                sql.AppendFormat(Dialogs2.StringPool.GetString(1528359), Globals.Langue);
            }
            List<MercatorApi.MercatorSqlParam> sqlParams = new List<MercatorApi.MercatorSqlParam>();
            // The bit parameter is computed from IsModuleSelnora on every load, apart from the
            // static selnoraEnabled flag that decides whether the extra query is appended.
            sqlParams.Add(new MercatorApi.MercatorSqlParam(Dialogs2.StringPool.GetString(1528573), _Divers.IsModuleSelnora(Dialogs2.StringPool.GetString(115011)), SqlDbType.Bit));
            string query = sql.ToString();
            // The plug-in can rewrite the whole query text, but the table indexes read below still
            // have to match what it returns.
            if (customizer != null && customizer is RennoRio.ICustomizers.IStringUpdater)
            {
                RennoRio.ICustomizers.IStringUpdater stringUpdater = ((RennoRio.ICustomizers.IStringUpdater)customizer);
                query = stringUpdater.StringUpdate(query);
            }
            // A null DataSet is the failure signal checked next. Otherwise the code indexes tables
            // 0 to 4, plus 5 when enabled, without checking how many came back.
            DataSet dataSet = MercatorApi.Api.Zselect(Globals.RepData, query, sqlParams, true);
            // A failed select leaves the form open with the button bar disabled, so nothing can be
            // saved or navigated.
            if (dataSet == null)
            {
                buttonBar.Enabled = false;
                return;
            }
            MercatorApi.Api.TrimEndDataSet(dataSet);
            reminderTable = dataSet.Tables[0];
            // Clearing the key and accepting changes leaves every loaded row Unchanged, so
            // HasChanges and the save loop only see rows edited, added or duplicated after this
            // point.
            reminderTable.PrimaryKey = null;
            reminderTable.AcceptChanges();
            DataTable selnoraTable = null;
            // A blank row goes first so the lookup always starts with an empty choice; Add and
            // InsertAt at 0 give the same result on an empty table.
            if (selnoraEnabled)
            {
                selnoraTable = dataSet.Tables[5];
                DataRow emptyRow = selnoraTable.NewRow();
                emptyRow[Dialogs2.StringPool.GetString(4610)] = "";
                emptyRow[Dialogs2.StringPool.GetString(23616)] = "";
                if (selnoraTable.Rows.Count == 0)
                {
                    selnoraTable.Rows.Add(emptyRow);
                }
                else
                {
                    selnoraTable.Rows.InsertAt(emptyRow, 0);
                }
            }
            // Built once at load and reused for every saved row; the save loop only binds columns
            // whose parameter names appear in this text.
            updateSql = Dialogs2.StringPool.GetString(1528596) + dataSet.Tables[2].Rows[0][Dialogs2.StringPool.GetString(107352)].ToString() + Dialogs2.StringPool.GetString(276630) + dataSet.Tables[1].Rows[0][Dialogs2.StringPool.GetString(107352)].ToString();
            // The combo's list comes from table 3, which is separate from reminderTable. The combo
            // is tied to reminderTable later through CreateBinding.
            reminderCombo.DisplayMember = Dialogs2.StringPool.GetString(23616);
            reminderCombo.ValueMember = Dialogs2.StringPool.GetString(4610);
            reminderCombo.DataSource = dataSet.Tables[3];
            // Pages are removed from the end so the indexes of the remaining pages stay valid.
            // With a configured count of 3, pages 9 down to 4 are removed and 3 remain.
            int pageIndex = 9;
            // The configured value is parsed on every pass and throws if it is not an integer. A
            // count of 9 or more removes nothing, and a count of 0 removes all nine pages.
            while (pageIndex > int.Parse(Globals.ParamsMap[Dialogs2.StringPool.GetString(1515023)]))
            {
                parameterTabs.TabPages.Remove(parameterTabs.TabPages[pageIndex - 1]);
                pageIndex--;
            }
            // The same configured count bounds this loop and SyncPanelPositions, so it must never
            // exceed the number of pages left after the removal above.
            int pageNumber = 1;
            while (pageNumber <= int.Parse(Globals.ParamsMap[Dialogs2.StringPool.GetString(1515023)]))
            {
                // This relies on each page's first control being its ParamRemindersPanel, as
                // InitializeComponent sets up.
                ParamRemindersPanel panel = ((ParamRemindersPanel)(parameterTabs.TabPages[pageNumber - 1].Controls[0]));
                // Each panel gets this form, its 1-based level number, a flag read from the first
                // row of table 4, and selnoraTable, which is null when the extra query is off.
                // Table 4 must return at least one row, or Rows[0] throws.
                panel.InitializePage(this, pageNumber, System.Convert.ToBoolean(dataSet.Tables[4].Rows[0][Dialogs2.StringPool.GetString(1528701)]), selnoraTable);
                pageNumber++;
            }
            // With no definitions there is nothing to bind to, so the controls are unbound and
            // browsing is disabled until a row is created.
            if (reminderTable.Rows.Count > 0)
            {
                CreateBindings();
            }
            else
            {
                ClearBindings();
                browseButton.Enabled = false;
            }
            // The plug-in hook runs last, after bindings exist or have been cleared, so it sees
            // the form in its final loaded state.
            if (customizer != null && customizer is RennoRio.ICustomizers.IFormLoadCustomizer)
            {
                RennoRio.ICustomizers.IFormLoadCustomizer loadCustomizer = ((RennoRio.ICustomizers.IFormLoadCustomizer)customizer);
                loadCustomizer.FormLoadCustomize(this);
            }
        }

        /// <summary>
        /// Puts a blank entry at the top of a lookup table, the same way the load code does for
        /// table 5.
        /// </summary>
        private void AddEmptyRow(DataTable table)
        {
            DataRow row = table.NewRow();
            row[Dialogs2.StringPool.GetString(23601)] = "";
            row[Dialogs2.StringPool.GetString(23616)] = "";
            if (table.Rows.Count == 0)
            {
                table.Rows.Add(row);
            }
            else
            {
                table.Rows.InsertAt(row, 0);
            }
        }

        /// <summary>
        /// A new definition gets an empty id, which marks it as not yet in the database; the real
        /// id is assigned during save.
        /// </summary>
        public void EditMenuNew()
        {
            if (!CanMove())
            {
                return;
            }
            DataRow row = reminderTable.NewRow();
            // The explicit values written after the reset take precedence over whatever the reset
            // puts in those columns.
            MercatorApi.Api.DataRowResetContent(row);
            row[Dialogs2.StringPool.GetString(4610)] = "";
            row[Dialogs2.StringPool.GetString(1528726)] = true;
            // Every one of the nine levels is filled, even when fewer tabs are shown, so hidden
            // levels still save with these defaults.
            for (int level = 1;level <= 9;level++)
            {
                // Column names are a fixed prefix plus the level number, so level 3 writes to the
                // prefix followed by "3". The table must contain these columns for levels 1
                // through 9, or the indexer throws.
                row[Dialogs2.StringPool.GetString(1528741) + level] = 2;
                row[Dialogs2.StringPool.GetString(1528756) + level] = 1;
            }
            reminderTable.Rows.Add(row);
            // The first row needs bindings created because none exist yet; later rows only need
            // the position moved to the new last row.
            if (reminderTable.Rows.Count == 1)
            {
                browseButton.Enabled = true;
                CreateBindings();
            }
            else
            {
                // Adding a row does not move the position by itself. Jumping to Count - 1 shows
                // the new row: with 4 rows before the add, the position becomes 4.
                CurrencyManager manager = (CurrencyManager)this.BindingContext[reminderTable];
                manager.Position = manager.Count - 1;
                SyncPanelPositions(manager);
            }
            UpdateNavigation();
        }

        /// <summary>
        /// The copy keeps every value of the current row but gets a prefixed name and an empty id,
        /// so it is saved as a new definition.
        /// </summary>
        public void EditMenuDuplicate()
        {
            if (reminderTable.Rows.Count == 0)
            {
                return;
            }
            if (!CanMove())
            {
                return;
            }
            CurrencyManager manager = (CurrencyManager)this.BindingContext[reminderTable];
            DataRow row = reminderTable.NewRow();
            // The source is the row at the form's current position, so whatever the user is
            // viewing is what gets copied.
            MercatorApi.Api.DataRowMerge(row, reminderTable.Rows[manager.Position]);
            // A definition named N comes out as the fixed prefix followed by N, so the copy is
            // distinguishable in the browse list.
            row[Dialogs2.StringPool.GetString(17453)] = Dialogs2.StringPool.GetString(703090) + row[Dialogs2.StringPool.GetString(17453)].ToString();
            row[Dialogs2.StringPool.GetString(4610)] = "";
            reminderTable.Rows.Add(row);
            // The copy is always appended at the end. Moving to the last index shows it, and the
            // sync keeps the level tabs on the same row.
            manager.Position = manager.Count - 1;
            SyncPanelPositions(manager);
            UpdateNavigation();
        }

        /// <summary>
        /// Only rows with a non-empty id are queued for deletion; an unsaved row simply disappears
        /// from the table.
        /// </summary>
        public void EditMenuDelete()
        {
            if (reminderTable.Rows.Count == 0)
            {
                return;
            }
            // The prompt text is chosen by language. Answering no leaves the table and deletedIds
            // unchanged.
            if (!Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, Dialogs2.StringPool.GetString(1528773), Dialogs2.StringPool.GetString(1528832), Dialogs2.StringPool.GetString(1528911))))
            {
                return;
            }
            string deletedId = "";
            // With a single row the bindings are cleared first, so no control is left pointing at
            // a removed row.
            if (reminderTable.Rows.Count == 1)
            {
                ClearBindings();
                browseButton.Enabled = false;
                deletedId = reminderTable.Rows[0][Dialogs2.StringPool.GetString(27826)].ToString();
                reminderTable.Rows.RemoveAt(0);
            }
            else
            {
                CurrencyManager manager = (CurrencyManager)this.BindingContext[reminderTable];
                // The index is captured before moving because the removal below must target the
                // row that was shown, not the neighbour. With 3 rows at position 1, the manager
                // moves to 0 and row 1 is removed, leaving 2 rows at a valid position 0.
                int position = manager.Position;
                deletedId = reminderTable.Rows[position][Dialogs2.StringPool.GetString(4610)].ToString();
                // The position is moved to a neighbour before removal so the managers never point
                // past the end of the table; from the first row it moves to the next one, which
                // becomes index 0 after removal.
                if (manager.Position > 0)
                {
                    manager.Position -= 1;
                }
                else
                {
                    manager.Position += 1;
                }
                SyncPanelPositions(manager);
                reminderTable.Rows.RemoveAt(position);
            }
            // An empty id means the row was never saved, so there is nothing to delete in the
            // database.
            if (deletedId != "")
            {
                deletedIds.Add(deletedId);
            }
            UpdateNavigation();
        }

        /// <summary>
        /// Binds the top controls and every bindable control on each level page and its inner tab
        /// pages to the same table.
        /// </summary>
        private void CreateBindings()
        {
            // The same table is bound on the top controls, on the level panels and on their inner
            // sub-panels. Any control implementing IBindableControl takes part; other controls are
            // skipped.
            reminderCombo.CreateBinding(reminderTable);
            nameTextBox.CreateBinding(reminderTable);
            foreach (TabPage page in parameterTabs.TabPages)
            {
                ParamRemindersPanel panel = ((ParamRemindersPanel)(page.Controls[0]));
                foreach (Control control in panel.Controls)
                {
                    if (control is RennoRio.Interfaces.IBindableControl)
                    {
                        ((RennoRio.Interfaces.IBindableControl)control).CreateBinding(reminderTable);
                    }
                }
                // The inner tab control is found by name. If a panel lacked it, the indexer would
                // return null and the following loop would throw.
                TabControl subTabs = ((TabControl)(panel.Controls[Dialogs2.StringPool.GetString(1528984)]));
                foreach (TabPage subPage in subTabs.TabPages)
                {
                    ParamRemindersPanel2 subPanel = ((ParamRemindersPanel2)(subPage.Controls[0]));
                    foreach (Control subControl in subPanel.Controls)
                    {
                        if (subControl is RennoRio.Interfaces.IBindableControl)
                        {
                            ((RennoRio.Interfaces.IBindableControl)subControl).CreateBinding(reminderTable);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors CreateBindings step for step. A control added to one walk must be added to the
        /// other, or it keeps a binding to a row that is gone.
        /// </summary>
        private void ClearBindings()
        {
            reminderCombo.ClearBinding();
            nameTextBox.ClearBinding();
            foreach (TabPage page in parameterTabs.TabPages)
            {
                ParamRemindersPanel panel = ((ParamRemindersPanel)(page.Controls[0]));
                foreach (Control control in panel.Controls)
                {
                    if (control is RennoRio.Interfaces.IBindableControl)
                    {
                        ((RennoRio.Interfaces.IBindableControl)control).ClearBinding();
                    }
                }
                TabControl subTabs = ((TabControl)(panel.Controls[Dialogs2.StringPool.GetString(1528984)]));
                foreach (TabPage subPage in subTabs.TabPages)
                {
                    ParamRemindersPanel2 subPanel = ((ParamRemindersPanel2)(subPage.Controls[0]));
                    foreach (Control subControl in subPanel.Controls)
                    {
                        if (subControl is RennoRio.Interfaces.IBindableControl)
                        {
                            ((RennoRio.Interfaces.IBindableControl)subControl).ClearBinding();
                        }
                    }
                }
            }
        }

        private void browseItem_Execute(object sender, EventArgs e)
        {
            // Pending edits are pushed into the row first so the browse grid shows current values.
            this.BindingContext[reminderTable].EndCurrentEdit();
            // The grid shows a single 200-pixel column bound to the same name column that
            // nameTextBox edits, with a header chosen by language.
            DataGridViewTextBoxColumn column = new System.Windows.Forms.DataGridViewTextBoxColumn();
            column.HeaderText = _Divers.Iif_langue(Globals.Langue, Dialogs2.StringPool.GetString(572000), Dialogs2.StringPool.GetString(571991), Dialogs2.StringPool.GetString(571984));
            column.Width = 200;
            column.DataPropertyName = Dialogs2.StringPool.GetString(17453);
            DataGridViewColumn[] columns = new System.Windows.Forms.DataGridViewColumn[] { column };
            // The grid shares this form's CurrencyManager, so picking a row in it moves the form's
            // position directly.
            BrowseForm browseForm = new BrowseForm((string)null, (CurrencyManager)this.BindingContext[reminderTable], columns);
            try
            {
                // The grid opens as a modal dialog owned by Globals.iw.
                browseForm.ShowDialog(Globals.iw);
                // Only an OK result copies the form's position to the panels and refreshes
                // navigation.
                if (browseForm.DialogResult == DialogResult.OK)
                {
                    CurrencyManager manager = (CurrencyManager)this.BindingContext[reminderTable];
                    SyncPanelPositions(manager);
                    UpdateNavigation();
                }
            }
            finally
            {
                // The dialog is disposed in the finally block, so it is released even if showing
                // it or syncing throws.
                if (browseForm != null)
                    ((System.IDisposable)(browseForm)).Dispose();
            }
        }

        private void firstItem_Execute(object sender, EventArgs e)
        {
            if (!CanMove())
            {
                return;
            }
            CurrencyManager manager = (CurrencyManager)this.BindingContext[reminderTable];
            // On an empty table the position is left alone and the sync copies it unchanged.
            if (manager.Count != 0)
            {
                manager.Position = 0;
            }
            SyncPanelPositions(manager);
            UpdateNavigation();
        }

        private void previousItem_Execute(object sender, EventArgs e)
        {
            if (!CanMove())
            {
                return;
            }
            CurrencyManager manager = (CurrencyManager)this.BindingContext[reminderTable];
            // At the first row nothing moves, but the sync and navigation update still run.
            if (manager.Position > 0)
            {
                manager.Position -= 1;
            }
            SyncPanelPositions(manager);
            UpdateNavigation();
        }

        private void nextItem_Execute(object sender, EventArgs e)
        {
            if (!CanMove())
            {
                return;
            }
            CurrencyManager manager = (CurrencyManager)this.BindingContext[reminderTable];
            // At the last row nothing moves; with 5 rows the highest position is 4.
            if (manager.Position < manager.Count - 1)
            {
                manager.Position += 1;
            }
            SyncPanelPositions(manager);
            UpdateNavigation();
        }

        private void lastItem_Execute(object sender, EventArgs e)
        {
            if (!CanMove())
            {
                return;
            }
            CurrencyManager manager = (CurrencyManager)this.BindingContext[reminderTable];
            if (manager.Count != 0)
            {
                manager.Position = manager.Count - 1;
            }
            SyncPanelPositions(manager);
            UpdateNavigation();
        }

        /// <summary>
        /// Each level panel has its own BindingContext and therefore its own manager; without this
        /// sync the tabs would show a different row than the top controls.
        /// </summary>
        private void SyncPanelPositions(CurrencyManager source)
        {
            int pageNumber = 1;
            // Visible page numbers 1 to count map to tab indexes 0 to count - 1. This relies on
            // the pages above count having been removed at load.
            while (pageNumber <= int.Parse(Globals.ParamsMap[Dialogs2.StringPool.GetString(1515023)]))
            {
                ParamRemindersPanel panel = ((ParamRemindersPanel)(parameterTabs.TabPages[pageNumber - 1].Controls[0]));
                // Asking a panel's BindingContext for reminderTable returns that panel's own
                // manager, not the form's. Assigning Position here is what moves the level tab to
                // the row shown at the top.
                CurrencyManager panelManager = (CurrencyManager)panel.BindingContext[reminderTable];
                panelManager.Position = source.Position;
                pageNumber++;
            }
        }

        /// <summary>
        /// Returns null when the table is empty; otherwise the row at the form's current position.
        /// </summary>
        internal DataRow GetCurrentRow()
        {
            if (reminderTable.Rows.Count == 0)
            {
                return null;
            }
            CurrencyManager manager = (CurrencyManager)this.BindingContext[reminderTable];
            // The table's rows and the manager's list line up by index as long as the table's
            // default view stays unsorted and unfiltered.
            return reminderTable.Rows[manager.Position];
        }

        private void UpdateNavigation()
        {
            CurrencyManager manager = (CurrencyManager)this.BindingContext[reminderTable];
        }

        private bool CanMove()
        {
            CurrencyManager manager = (CurrencyManager)this.BindingContext[reminderTable];
            return true;
        }

        /// <summary>
        /// The saved flag stops a second prompt when the form closes itself after a successful
        /// save.
        /// </summary>
        private bool HasChanges()
        {
            // A disabled save button makes the form report no changes, so closing it never
            // prompts.
            if (saved || !saveButton.Enabled)
            {
                return false;
            }
            // Deletions count as a change even when no remaining row was edited.
            if (deletedIds.Count > 0)
            {
                return true;
            }
            bool changed = false;
            if (reminderTable == null)
            {
                return false;
            }
            // Ends the current edit so a value still being typed changes the RowState checked
            // below.
            this.BindingContext[reminderTable].EndCurrentEdit();
            foreach (DataRow row in reminderTable.Rows)
            {
                // Removed rows are not looked for here because RemoveAt takes them out of the
                // table entirely. Deletions are tracked only through deletedIds.
                if (row.RowState == System.Data.DataRowState.Modified || row.RowState == System.Data.DataRowState.Added)
                {
                    changed = true;
                    break;
                }
            }
            return changed;
        }

        /// <summary>
        /// Answering no to the prompt keeps the form open with all pending changes.
        /// </summary>
        private void ParamRemindersForm_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            if (HasChanges())
            {
                // The question text comes from Iif_langue with code 8. Answering yes lets the
                // close go ahead and drops all pending edits.
                if (!RennoRio.Dialogs.AnswerYesNo(MercatorApi.Api.Iif_langue(Globals.Langue, 8)))
                {
                    e.Cancel = true;
                }
            }
        }

        private void ParamRemindersForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // The closed hook runs whether the form was saved or cancelled.
            if (customizer != null)
            {
                if (customizer is RennoRio.ICustomizers.IFormClosedCustomizer)
                {
                    RennoRio.ICustomizers.IFormClosedCustomizer closedCustomizer = ((RennoRio.ICustomizers.IFormClosedCustomizer)customizer);
                    closedCustomizer.FormClosedCustomize(this);
                }
            }
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            // Close raises FormClosing, so pending changes still trigger the confirmation prompt.
            base.Close();
        }

        /// <summary>
        /// With nothing changed the button just closes the form.
        /// </summary>
        private void saveButton_Click(object sender, EventArgs e)
        {
            if (!CanMove())
            {
                return;
            }
            // HasChanges ends the current edit first, so a value still being typed counts as a
            // change here.
            if (!HasChanges())
            {
                base.Close();
                return;
            }
            MercatorApi.MercatorSqlConnection connection = new MercatorApi.MercatorSqlConnection(Globals.RepDataValue, true);
            // With no connection the method returns without closing, and all pending changes stay
            // in the form.
            if (connection.Connection == null)
            {
                return;
            }
            // Deletes and updates share one transaction, so any failure rolls back all of them and
            // leaves the form open with its changes, ready for another try.
            System.Data.SqlClient.SqlTransaction transaction = connection.Connection.BeginTransaction();
            using (transaction)
            {
                // One delete command with a single parameter is reused for every queued id.
                System.Data.SqlClient.SqlCommand deleteCommand = new System.Data.SqlClient.SqlCommand(Dialogs2.StringPool.GetString(1529019), connection.Connection, transaction);
                using (deleteCommand)
                {
                    foreach (string id in deletedIds)
                    {
                        // The command is reused for each id, so its parameters are cleared after
                        // each run.
                        deleteCommand.Parameters.Add(Dialogs2.StringPool.GetString(30963), System.Data.SqlDbType.Char).Value = id;
                        // A language-chosen text plus the id is stored in ZstoperrorString2 right
                        // before each run, so it always refers to the id being deleted.
                        MercatorApi.Api.ZstoperrorString2 = _Divers.Iif_langue(Globals.Langue, Dialogs2.StringPool.GetString(708850), Dialogs2.StringPool.GetString(708917), Dialogs2.StringPool.GetString(708994)) + id;
                        if (!MercatorApi.Api.SqlExec(deleteCommand))
                        {
                            MercatorApi.Api.SafeRollback(transaction);
                            connection.Connection.Close();
                            connection.Connection.Dispose();
                            return;
                        }
                        deleteCommand.Parameters.Clear();
                    }
                }
                System.Data.SqlClient.SqlCommand updateCommand = new System.Data.SqlClient.SqlCommand(updateSql, connection.Connection, transaction);
                using (updateCommand)
                {
                    // Only Added and Modified rows reach the statement; Unchanged rows loaded at
                    // startup are skipped.
                    foreach (DataRow row in reminderTable.Rows)
                    {
                        if (row.RowState == DataRowState.Added || row.RowState == DataRowState.Modified)
                        {
                            // Parameters are rebuilt from scratch for every row by walking all
                            // table columns.
                            foreach (DataColumn column in reminderTable.Columns)
                            {
                                // A new row gets its id here, before the id parameter is added, so
                                // the statement always receives a non-empty id.
                                if (row[Dialogs2.StringPool.GetString(4610)] == System.DBNull.Value || row[Dialogs2.StringPool.GetString(4610)].ToString() == "")
                                {
                                    row[Dialogs2.StringPool.GetString(4610)] = MercatorApi.Api.Ident();
                                }
                                // The column name is lowercased before comparison. The id column
                                // is always bound under the same parameter name the delete command
                                // uses, whether or not that name is found by the text search
                                // below.
                                if (column.ColumnName.ToLower() == Dialogs2.StringPool.GetString(4610))
                                {
                                    updateCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter(Dialogs2.StringPool.GetString(30963), row[Dialogs2.StringPool.GetString(4610)]));
                                }
                                else
                                {
                                    // Columns whose parameter name does not appear in the
                                    // statement are skipped, so extra columns from the select do
                                    // not cause unknown parameter errors.
                                    if (updateSql.ToUpper().IndexOf(Dialogs2.StringPool.GetString(84286) + column.ColumnName.ToUpper() + Dialogs2.StringPool.GetString(1283)) <= -1 && updateSql.ToUpper().IndexOf(Dialogs2.StringPool.GetString(84286) + column.ColumnName.ToUpper() + Dialogs2.StringPool.GetString(16911)) <= -1)
                                    {
                                        continue;
                                    }
                                    // The parameter takes the column's own casing after the prefix
                                    // and the row's current value, which may be DBNull.
                                    updateCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter(Dialogs2.StringPool.GetString(84286) + column.ColumnName, row[column.ColumnName]));
                                }
                            }
                            // The plug-in sees the command with this row's parameters already
                            // added and may add or change them before it runs.
                            if (customizer != null && customizer is RennoRio.ICustomizers.ISqlCommandUpdater)
                            {
                                RennoRio.ICustomizers.ISqlCommandUpdater commandUpdater = ((RennoRio.ICustomizers.ISqlCommandUpdater)customizer);
                                commandUpdater.SqlCommandUpdate(updateCommand, this);
                            }
                            // The stored text is set per row with the row's name appended, so it
                            // refers to the definition about to be saved.
                            MercatorApi.Api.ZstoperrorString2 = _Divers.Iif_langue(Globals.Langue, Dialogs2.StringPool.GetString(709814), Dialogs2.StringPool.GetString(709875), Dialogs2.StringPool.GetString(709950)) + row[Dialogs2.StringPool.GetString(17453)].ToString();
                            if (!MercatorApi.Api.SqlExec(updateCommand))
                            {
                                MercatorApi.Api.SafeRollback(transaction);
                                connection.Connection.Close();
                                connection.Connection.Dispose();
                                return;
                            }
                            // Clearing after each run keeps one row's values, including any the
                            // plug-in added, from leaking into the next row's command.
                            updateCommand.Parameters.Clear();
                        }
                    }
                    // The commit happens only after every delete and update has succeeded, so the
                    // database sees all of this session's changes at once.
                    transaction.Commit();
                    connection.Connection.Close();
                    connection.Connection.Dispose();
                    // Set before closing so FormClosing treats the form as saved and does not
                    // prompt.
                    saved = true;
                    base.Close();
                }
            }
        }

        /// <summary>
        /// Disposes the designer container only when called from Dispose rather than from a
        /// finalizer, then lets the base form release the rest.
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
        /// Builds all nine level pages unconditionally; the load handler removes the ones beyond
        /// the configured count. It also wires the Load, FormClosing and FormClosed events and the
        /// button and menu item handlers.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ParamRemindersForm));
            parameterTabs = new RennoRio._BaseClasses.TabControlClassic();
            tabPage1 = new System.Windows.Forms.TabPage();
            remindersPanel1 = new RennoRio.Forms.Param.ParamRemindersPanel();
            tabPage2 = new System.Windows.Forms.TabPage();
            remindersPanel2 = new RennoRio.Forms.Param.ParamRemindersPanel();
            tabPage3 = new System.Windows.Forms.TabPage();
            remindersPanel3 = new RennoRio.Forms.Param.ParamRemindersPanel();
            tabPage4 = new System.Windows.Forms.TabPage();
            remindersPanel4 = new RennoRio.Forms.Param.ParamRemindersPanel();
            tabPage5 = new System.Windows.Forms.TabPage();
            remindersPanel5 = new RennoRio.Forms.Param.ParamRemindersPanel();
            tabPage6 = new System.Windows.Forms.TabPage();
            remindersPanel6 = new RennoRio.Forms.Param.ParamRemindersPanel();
            tabPage7 = new System.Windows.Forms.TabPage();
            remindersPanel7 = new RennoRio.Forms.Param.ParamRemindersPanel();
            tabPage8 = new System.Windows.Forms.TabPage();
            remindersPanel8 = new RennoRio.Forms.Param.ParamRemindersPanel();
            tabPage9 = new System.Windows.Forms.TabPage();
            remindersPanel9 = new RennoRio.Forms.Param.ParamRemindersPanel();
            topPanel = new System.Windows.Forms.Panel();
            nameTextBox = new RennoRio._BaseClasses.BindableTextBox();
            reminderCombo = new RennoRio._BaseClasses.BindableComboBox();
            nameLabel = new RennoRio._BaseClasses.LabelX();
            buttonBar = new RennoRio.BoutonsPro.BleuPro();
            saveButton = new RennoRio.BoutonsPro.ButtonXPro();
            cancelButton = new RennoRio.BoutonsPro.ButtonXPro();
            naviguer = new RennoRio.BoutonsPro.ButtonXPro();
            firstItem = new RennoRio.BoutonsPro.ButtonItemPro();
            previousItem = new RennoRio.BoutonsPro.ButtonItemPro();
            nextItem = new RennoRio.BoutonsPro.ButtonItemPro();
            lastItem = new RennoRio.BoutonsPro.ButtonItemPro();
            browseButton = new RennoRio.BoutonsPro.ButtonXPro();
            browseItem = new RennoRio.BoutonsPro.ButtonItemPro();
            parameterTabs.SuspendLayout();
            tabPage1.SuspendLayout();
            tabPage2.SuspendLayout();
            tabPage3.SuspendLayout();
            tabPage4.SuspendLayout();
            tabPage5.SuspendLayout();
            tabPage6.SuspendLayout();
            tabPage7.SuspendLayout();
            tabPage8.SuspendLayout();
            tabPage9.SuspendLayout();
            topPanel.SuspendLayout();
            buttonBar.SuspendLayout();
            this.SuspendLayout();
            parameterTabs.Controls.Add(tabPage1);
            parameterTabs.Controls.Add(tabPage2);
            parameterTabs.Controls.Add(tabPage3);
            parameterTabs.Controls.Add(tabPage4);
            parameterTabs.Controls.Add(tabPage5);
            parameterTabs.Controls.Add(tabPage6);
            parameterTabs.Controls.Add(tabPage7);
            parameterTabs.Controls.Add(tabPage8);
            parameterTabs.Controls.Add(tabPage9);
            parameterTabs.Dock = System.Windows.Forms.DockStyle.Fill;
            parameterTabs.Location = new System.Drawing.Point(0, 41);
            parameterTabs.Name = Dialogs2.StringPool.GetString(713842);
            parameterTabs.SelectedIndex = 0;
            parameterTabs.Size = new System.Drawing.Size(747, 452);
            parameterTabs.TabIndex = (1);
            tabPage1.BackColor = System.Drawing.Color.White;
            tabPage1.Controls.Add(remindersPanel1);
            tabPage1.Location = new System.Drawing.Point(4, 22);
            tabPage1.Name = Dialogs2.StringPool.GetString(876744);
            tabPage1.Size = new System.Drawing.Size(739, 426);
            tabPage1.TabIndex = (0);
            tabPage1.Text = Dialogs2.StringPool.GetString(876744);
            remindersPanel1.BackColor = System.Drawing.Color.Transparent;
            remindersPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            remindersPanel1.Location = new System.Drawing.Point(0, 0);
            remindersPanel1.Name = Dialogs2.StringPool.GetString(1529084);
            remindersPanel1.Size = new System.Drawing.Size(739, 426);
            remindersPanel1.TabIndex = (0);
            tabPage2.Controls.Add(remindersPanel2);
            tabPage2.Location = new System.Drawing.Point(4, 22);
            tabPage2.Name = Dialogs2.StringPool.GetString(877462);
            tabPage2.Size = new System.Drawing.Size(739, 426);
            tabPage2.TabIndex = (1);
            tabPage2.Text = Dialogs2.StringPool.GetString(877462);
            tabPage2.UseVisualStyleBackColor = true;
            remindersPanel2.BackColor = System.Drawing.Color.Transparent;
            remindersPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            remindersPanel2.Location = new System.Drawing.Point(0, 0);
            remindersPanel2.Name = Dialogs2.StringPool.GetString(1529125);
            remindersPanel2.Size = new System.Drawing.Size(739, 426);
            remindersPanel2.TabIndex = (1);
            tabPage3.Controls.Add(remindersPanel3);
            tabPage3.Location = new System.Drawing.Point(4, 22);
            tabPage3.Name = Dialogs2.StringPool.GetString(1205041);
            tabPage3.Size = new System.Drawing.Size(739, 426);
            tabPage3.TabIndex = (2);
            tabPage3.Text = Dialogs2.StringPool.GetString(1205041);
            tabPage3.UseVisualStyleBackColor = true;
            remindersPanel3.BackColor = System.Drawing.Color.Transparent;
            remindersPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
            remindersPanel3.Location = new System.Drawing.Point(0, 0);
            remindersPanel3.Name = Dialogs2.StringPool.GetString(1529166);
            remindersPanel3.Size = new System.Drawing.Size(739, 426);
            remindersPanel3.TabIndex = (1);
            tabPage4.Controls.Add(remindersPanel4);
            tabPage4.Location = new System.Drawing.Point(4, 22);
            tabPage4.Name = Dialogs2.StringPool.GetString(1205088);
            tabPage4.Size = new System.Drawing.Size(739, 426);
            tabPage4.TabIndex = (3);
            tabPage4.Text = Dialogs2.StringPool.GetString(1205088);
            tabPage4.UseVisualStyleBackColor = true;
            remindersPanel4.BackColor = System.Drawing.Color.Transparent;
            remindersPanel4.Dock = System.Windows.Forms.DockStyle.Fill;
            remindersPanel4.Location = new System.Drawing.Point(0, 0);
            remindersPanel4.Name = Dialogs2.StringPool.GetString(1529207);
            remindersPanel4.Size = new System.Drawing.Size(739, 426);
            remindersPanel4.TabIndex = (1);
            tabPage5.Controls.Add(remindersPanel5);
            tabPage5.Location = new System.Drawing.Point(4, 22);
            tabPage5.Name = Dialogs2.StringPool.GetString(1445392);
            tabPage5.Size = new System.Drawing.Size(739, 426);
            tabPage5.TabIndex = (4);
            tabPage5.Text = Dialogs2.StringPool.GetString(1445392);
            tabPage5.UseVisualStyleBackColor = true;
            remindersPanel5.BackColor = System.Drawing.Color.Transparent;
            remindersPanel5.Dock = System.Windows.Forms.DockStyle.Fill;
            remindersPanel5.Location = new System.Drawing.Point(0, 0);
            remindersPanel5.Name = Dialogs2.StringPool.GetString(1529248);
            remindersPanel5.Size = new System.Drawing.Size(739, 426);
            remindersPanel5.TabIndex = (1);
            tabPage6.Controls.Add(remindersPanel6);
            tabPage6.Location = new System.Drawing.Point(4, 22);
            tabPage6.Name = Dialogs2.StringPool.GetString(1445420);
            tabPage6.Size = new System.Drawing.Size(739, 426);
            tabPage6.TabIndex = (5);
            tabPage6.Text = Dialogs2.StringPool.GetString(1445420);
            tabPage6.UseVisualStyleBackColor = true;
            remindersPanel6.BackColor = System.Drawing.Color.Transparent;
            remindersPanel6.Dock = System.Windows.Forms.DockStyle.Fill;
            remindersPanel6.Location = new System.Drawing.Point(0, 0);
            remindersPanel6.Name = Dialogs2.StringPool.GetString(1529289);
            remindersPanel6.Size = new System.Drawing.Size(739, 426);
            remindersPanel6.TabIndex = (1);
            tabPage7.Controls.Add(remindersPanel7);
            tabPage7.Location = new System.Drawing.Point(4, 22);
            tabPage7.Name = Dialogs2.StringPool.GetString(1445448);
            tabPage7.Size = new System.Drawing.Size(739, 426);
            tabPage7.TabIndex = (6);
            tabPage7.Text = Dialogs2.StringPool.GetString(1445448);
            tabPage7.UseVisualStyleBackColor = true;
            remindersPanel7.BackColor = System.Drawing.Color.Transparent;
            remindersPanel7.Dock = System.Windows.Forms.DockStyle.Fill;
            remindersPanel7.Location = new System.Drawing.Point(0, 0);
            remindersPanel7.Name = Dialogs2.StringPool.GetString(1529330);
            remindersPanel7.Size = new System.Drawing.Size(739, 426);
            remindersPanel7.TabIndex = (1);
            tabPage8.Controls.Add(remindersPanel8);
            tabPage8.Location = new System.Drawing.Point(4, 22);
            tabPage8.Name = Dialogs2.StringPool.GetString(1445476);
            tabPage8.Size = new System.Drawing.Size(739, 426);
            tabPage8.TabIndex = (7);
            tabPage8.Text = Dialogs2.StringPool.GetString(1445476);
            tabPage8.UseVisualStyleBackColor = true;
            remindersPanel8.BackColor = System.Drawing.Color.Transparent;
            remindersPanel8.Dock = System.Windows.Forms.DockStyle.Fill;
            remindersPanel8.Location = new System.Drawing.Point(0, 0);
            remindersPanel8.Name = Dialogs2.StringPool.GetString(1529371);
            remindersPanel8.Size = new System.Drawing.Size(739, 426);
            remindersPanel8.TabIndex = (1);
            tabPage9.Controls.Add(remindersPanel9);
            tabPage9.Location = new System.Drawing.Point(4, 22);
            tabPage9.Name = Dialogs2.StringPool.GetString(1445504);
            tabPage9.Size = new System.Drawing.Size(739, 426);
            tabPage9.TabIndex = (8);
            tabPage9.Text = Dialogs2.StringPool.GetString(1445504);
            tabPage9.UseVisualStyleBackColor = true;
            remindersPanel9.BackColor = System.Drawing.Color.Transparent;
            remindersPanel9.Dock = System.Windows.Forms.DockStyle.Fill;
            remindersPanel9.Location = new System.Drawing.Point(0, 0);
            remindersPanel9.Name = Dialogs2.StringPool.GetString(1529412);
            remindersPanel9.Size = new System.Drawing.Size(739, 426);
            remindersPanel9.TabIndex = (1);
            topPanel.Controls.Add(nameTextBox);
            topPanel.Controls.Add(reminderCombo);
            topPanel.Controls.Add(nameLabel);
            topPanel.Dock = System.Windows.Forms.DockStyle.Top;
            topPanel.Location = new System.Drawing.Point(0, 0);
            topPanel.Name = Dialogs2.StringPool.GetString(961568);
            topPanel.Size = new System.Drawing.Size(747, 41);
            topPanel.TabIndex = (0);
            nameTextBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            nameTextBox.Border.Class = Dialogs2.StringPool.GetString(9106);
            nameTextBox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            nameTextBox.Location = new System.Drawing.Point(543, 11);
            nameTextBox.Name = Dialogs2.StringPool.GetString(1529453);
            nameTextBox.Size = new System.Drawing.Size(194, 20);
            nameTextBox.Source = Dialogs2.StringPool.GetString(17453);
            nameTextBox.TabIndex = (2);
            reminderCombo.DisplayMember = Dialogs2.StringPool.GetString(9748);
            reminderCombo.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            reminderCombo.FormattingEnabled = true;
            reminderCombo.ItemHeight = 14;
            reminderCombo.Location = new System.Drawing.Point(12, 12);
            reminderCombo.Name = Dialogs2.StringPool.GetString(1529474);
            reminderCombo.Size = new System.Drawing.Size(194, 20);
            reminderCombo.Source = Dialogs2.StringPool.GetString(874336);
            reminderCombo.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            reminderCombo.TabIndex = (0);
            nameLabel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            nameLabel.BackgroundStyle.Class = Dialogs2.StringPool.GetString(9106);
            nameLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            nameLabel.Location = new System.Drawing.Point(443, 14);
            nameLabel.Name = Dialogs2.StringPool.GetString(1529497);
            nameLabel.Size = new System.Drawing.Size(94, 15);
            nameLabel.TabIndex = (1);
            nameLabel.Text = Dialogs2.StringPool.GetString(704355);
            nameLabel.TextAlignment = System.Drawing.StringAlignment.Far;
            buttonBar.Controls.Add(saveButton);
            buttonBar.Controls.Add(cancelButton);
            buttonBar.Controls.Add(naviguer);
            buttonBar.Controls.Add(browseButton);
            buttonBar.Dock = System.Windows.Forms.DockStyle.Bottom;
            buttonBar.Location = new System.Drawing.Point(0, 493);
            buttonBar.MaximumSize = new System.Drawing.Size(0, 0);
            buttonBar.MinimumSize = new System.Drawing.Size(0, 0);
            buttonBar.Name = Dialogs2.StringPool.GetString(352758);
            buttonBar.PrefUserName = null;
            buttonBar.Size = new System.Drawing.Size(747, 58);
            buttonBar.TabIndex = (2);
            saveButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            saveButton.Font = new System.Drawing.Font(Dialogs2.StringPool.GetString(21598), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            saveButton.Image = (System.Drawing.Image)Dialogs2.Resources2.saveclose32;
            saveButton.Location = new System.Drawing.Point(427, 6);
            saveButton.Name = Dialogs2.StringPool.GetString(675186);
            saveButton.Size = new System.Drawing.Size(120, 48);
            saveButton.SubItemsExpandWidth = 16;
            saveButton.TabIndex = (3);
            saveButton.Text = Dialogs2.StringPool.GetString(352808);
            saveButton.TextE = Dialogs2.StringPool.GetString(352831);
            saveButton.TextN = Dialogs2.StringPool.GetString(352840);
            saveButton.ClickInButton += new RennoRio.BoutonsPro.ButtonXPro.ClickInButtonHandler(saveButton_Click);
            cancelButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            cancelButton.Font = new System.Drawing.Font(Dialogs2.StringPool.GetString(21598), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            cancelButton.Image = (System.Drawing.Image)Dialogs2.Resources2.cancelclose32;
            cancelButton.Location = new System.Drawing.Point(295, 6);
            cancelButton.Name = Dialogs2.StringPool.GetString(352855);
            cancelButton.Size = new System.Drawing.Size(120, 48);
            cancelButton.SubItemsExpandWidth = 16;
            cancelButton.TabIndex = (2);
            cancelButton.Text = Dialogs2.StringPool.GetString(8831);
            cancelButton.TextE = Dialogs2.StringPool.GetString(22144);
            cancelButton.TextN = Dialogs2.StringPool.GetString(352888);
            cancelButton.ClickInButton += new RennoRio.BoutonsPro.ButtonXPro.ClickInButtonHandler(cancelButton_Click);
            naviguer.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            naviguer.Font = new System.Drawing.Font(Dialogs2.StringPool.GetString(21598), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            naviguer.Image = (System.Drawing.Image)Dialogs2.Resources2.go_top32;
            naviguer.Location = new System.Drawing.Point(163, 6);
            naviguer.Name = Dialogs2.StringPool.GetString(703768);
            naviguer.Naviguer = true;
            naviguer.Size = new System.Drawing.Size(120, 48);
            naviguer.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            firstItem,
            previousItem,
            nextItem,
            lastItem});
            naviguer.SubItemsExpandWidth = 16;
            naviguer.TabIndex = (1);
            naviguer.Text = Dialogs2.StringPool.GetString(21768);
            naviguer.TextE = Dialogs2.StringPool.GetString(21893);
            naviguer.TextN = Dialogs2.StringPool.GetString(21916);
            firstItem.GlobalItem = false;
            firstItem.Image = (System.Drawing.Image)Dialogs2.Resources2.go_top16;
            firstItem.Image32 = Dialogs2.Resources2.go_top32;
            firstItem.Name = Dialogs2.StringPool.GetString(703785);
            firstItem.Text = Dialogs2.StringPool.GetString(21768);
            firstItem.TextE = Dialogs2.StringPool.GetString(21797);
            firstItem.TextN = Dialogs2.StringPool.GetString(21822);
            firstItem.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(firstItem_Execute);
            previousItem.GlobalItem = false;
            previousItem.Image = (System.Drawing.Image)Dialogs2.Resources2.go_prev16;
            previousItem.Image32 = Dialogs2.Resources2.go_prev32;
            previousItem.Name = Dialogs2.StringPool.GetString(703798);
            previousItem.Text = Dialogs2.StringPool.GetString(21656);
            previousItem.TextE = Dialogs2.StringPool.GetString(21689);
            previousItem.TextN = Dialogs2.StringPool.GetString(21720);
            previousItem.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(previousItem_Execute);
            nextItem.GlobalItem = false;
            nextItem.Image = (System.Drawing.Image)Dialogs2.Resources2.go_next16;
            nextItem.Image32 = Dialogs2.Resources2.go_next32;
            nextItem.Name = Dialogs2.StringPool.GetString(703813);
            nextItem.Text = Dialogs2.StringPool.GetString(21864);
            nextItem.TextE = Dialogs2.StringPool.GetString(21893);
            nextItem.TextN = Dialogs2.StringPool.GetString(21916);
            nextItem.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(nextItem_Execute);
            lastItem.GlobalItem = false;
            lastItem.Image = (System.Drawing.Image)Dialogs2.Resources2.go_bottom16;
            lastItem.Image32 = Dialogs2.Resources2.go_bottom32;
            lastItem.Name = Dialogs2.StringPool.GetString(703828);
            lastItem.Text = Dialogs2.StringPool.GetString(21968);
            lastItem.TextE = Dialogs2.StringPool.GetString(21997);
            lastItem.TextN = Dialogs2.StringPool.GetString(22020);
            lastItem.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(lastItem_Execute);
            browseButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            browseButton.Font = new System.Drawing.Font(Dialogs2.StringPool.GetString(21598), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            browseButton.Image = (System.Drawing.Image)Dialogs2.Resources2.browser;
            browseButton.Location = new System.Drawing.Point(34, 6);
            browseButton.Name = Dialogs2.StringPool.GetString(961960);
            browseButton.Size = new System.Drawing.Size(120, 48);
            browseButton.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            browseItem});
            browseButton.SubItemsExpandWidth = 16;
            browseButton.TabIndex = (0);
            browseButton.Text = Dialogs2.StringPool.GetString(703874);
            browseButton.TextE = Dialogs2.StringPool.GetString(703887);
            browseButton.TextN = Dialogs2.StringPool.GetString(703900);
            browseItem.GlobalItem = false;
            browseItem.Image = (System.Drawing.Image)Dialogs2.Resources2.browser16;
            browseItem.Image32 = Dialogs2.Resources2.browser;
            browseItem.Name = Dialogs2.StringPool.GetString(1091301);
            browseItem.Text = Dialogs2.StringPool.GetString(703874);
            browseItem.TextE = Dialogs2.StringPool.GetString(703887);
            browseItem.TextN = Dialogs2.StringPool.GetString(703900);
            browseItem.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(browseItem_Execute);
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(747, 551);
            this.Controls.Add(parameterTabs);
            this.Controls.Add(topPanel);
            this.Controls.Add(buttonBar);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject(Dialogs2.StringPool.GetString(9451))));
            this.Name = Dialogs2.StringPool.GetString(1529514);
            this.Text = Dialogs2.StringPool.GetString(1529551);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(ParamRemindersForm_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(ParamRemindersForm_FormClosed);
            this.Load += new System.EventHandler(ParamRemindersForm_Load);
            parameterTabs.ResumeLayout(false);
            tabPage1.ResumeLayout(false);
            tabPage2.ResumeLayout(false);
            tabPage3.ResumeLayout(false);
            tabPage4.ResumeLayout(false);
            tabPage5.ResumeLayout(false);
            tabPage6.ResumeLayout(false);
            tabPage7.ResumeLayout(false);
            tabPage8.ResumeLayout(false);
            tabPage9.ResumeLayout(false);
            topPanel.ResumeLayout(false);
            buttonBar.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Explicit implementation so external callers can close the form through the interface.
        /// </summary>
        void RennoRio.Interfaces.IExternalForm.Close()
        {
            // Goes through the form's normal Close, so the unsaved-changes prompt and the closed
            // hook still apply.
            base.Close();
        }

        /// <summary>
        /// Reads and writes the form's own Name property through the interface.
        /// </summary>
        string RennoRio.Interfaces.IExternalForm.Name
        {
            get
            {
                return this.Name;
            }
            set
            {
                this.Name = value;
            }
        }
	}
}
