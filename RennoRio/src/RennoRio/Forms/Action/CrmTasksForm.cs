/*
 * Shows CRM tasks for one user or a chosen set of users in a multi-column tree, with a context
 * menu to add, delete and filter tasks, and hands the loaded dataset and filter values to a
 * standard report. On Load the form reads the user list, the saved column and product-library
 * preferences and, from version 860, the loader users. It then builds the tree headers from the
 * column definitions and calls ReadTasks. LoadTasks builds one SQL query from the selected users,
 * the column definitions and the filter fields, and rebuilds every node from the result. The
 * filter fields are shared state: the menu handlers set them, LoadTasks reads them, and
 * ParametersForReport reports them. A refresh timer, started after full initialisation, reloads
 * the tree and keeps expanded nodes open.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
using System.Text;
using System.Collections.Generic;
using RennoRio.Sig;
using MercatorApi;

using RennoRio.Forms.Action.ActionClasses;
using RennoRio.Interfaces;
using RennoRio.ICustomizers;
using System.Collections;

namespace RennoRio.Forms.Action
{
    /// <summary>
    /// The printable-form members return tasksDataSet and the current filter fields, so a report
    /// always reflects the last successful load together with the filters in force at print time.
    /// </summary>
    public class CrmTasksForm : _BaseClasses.BaseForm, IExternalForm, IPrintableForm, IStandardPrintableForm
    {
        #region Attributes
        #region Structs
        /// <summary>
        /// Small transparent picture box that holds a 16x16 icon. It is hosted in the private,
        /// remind and done cells of a task node.
        /// </summary>
        internal class IconPictureBox : PictureBox
        {
            public IconPictureBox(Image image)
            {
                Image = image;
                Size = new Size(16, 16);
                BackColor = Color.Transparent;
            }
        }

        /// <summary>
        /// Tree node bound to one TASKS row. A task node and its contents child are both built from
        /// the same DataRow, so editing the row through either one affects both.
        /// </summary>
        internal class TaskNode : _BaseClasses.DataRowNode
        {
            /// <summary>
            /// True only for the child that shows the contents text. Delete and double-click use
            /// this flag to reach the parent task.
            /// </summary>
            internal bool isChild;
            public TaskNode(DataRow row, bool child) : base(row)
            {
                isChild = child;
            }
        }
        #endregion
        #region Quadruets
        /// <summary>
        /// Done-state filter read by LoadTasks. OnlyDone keeps rows whose done value is later than
        /// the threshold used in the SQL, OnlyNotDone keeps rows at or before it, and none adds no
        /// condition.
        /// </summary>
        public enum FilterDone
        {
            none = 0, OnlyDone = 1, OnlyNotDone = 2
        }
        #endregion
        #region Atts
        /// <summary>
        /// User code put back into the combo when the multi-user dialog is cancelled. It is updated
        /// after each accepted change.
        /// </summary>
        string previousSelectedUser;
        /// <summary>
        /// Column definitions parsed from the saved TASKS preference or taken from the defaults.
        /// Load and LoadTasks walk this same list in the same order, which keeps headers and cells
        /// aligned.
        /// </summary>
        List<TasksColumn> columns;
        /// <summary>
        /// Number of columns visible to the current user, counted once at load. The cell count of
        /// every node is derived from it.
        /// </summary>
        int visibleColumnCount;
        /// <summary>
        /// Expression selected as the productlib column. When it is empty, LoadTasks falls back to
        /// productLibDefault on the ub alias.
        /// </summary>
        string productLibExpression;
        /// <summary>
        /// True while the combo handler runs, so the SelectedValue change the handler makes itself
        /// on cancel is ignored.
        /// </summary>
        bool updatingUser = false;
        #endregion
        #region NonDefaultProperties
        /// <summary>
        /// Done filter. It defaults to none here, but Load sets it to OnlyNotDone before the first
        /// read.
        /// </summary>
        FilterDone filterDone;
        /// <summary>
        /// Result of the last successful task query. DataSourceForReport returns it as well.
        /// </summary>
        DataSet tasksDataSet;
        /// <summary>
        /// Delivery range. MinValue and MaxValue mean unset, and LoadTasks adds a condition only
        /// for a bound that differs from them.
        /// </summary>
        DateTime deliveryFrom = DateTime.MinValue;
        DateTime deliveryTo = DateTime.MaxValue;
        /// <summary>
        /// Activity range. It uses the same unset convention as the delivery range but is compared
        /// as full date-times.
        /// </summary>
        DateTime activityFrom = DateTime.MinValue;
        DateTime activityTo = DateTime.MaxValue;
        /// <summary>
        /// Ids returned by the contact dialog. They are kept only to preset that dialog next time
        /// and to pass to the report.
        /// </summary>
        string contactFrom = null;
        string contactTo = null;
        /// <summary>
        /// Text filters. Null or empty means no condition is added.
        /// </summary>
        string customerLibFilter = null;
        string contactFilter = null;
        string priorityFilter = null;
        #endregion
        #region DataTables
        /// <summary>
        /// Combo source: one row per task user, the show-all sentinel and any loader rows. Each row
        /// has a choise flag that the multi-user selection reads.
        /// </summary>
        DataTable usersTable;
        #endregion
        #region Styles
        /// <summary>
        /// Cell styles for pim and actChoise columns. The one used depends on whether statussig
        /// starts with @.
        /// </summary>
        DevComponents.DotNetBar.ElementStyle boldStyle;
        DevComponents.DotNetBar.ElementStyle boldItalicStyle;
        DevComponents.DotNetBar.ElementStyle italicStyle;
        #endregion
        #region Other
        /// <summary>
        /// Column name on ub used for productlib when no saved expression exists.
        /// </summary>
        string productLibDefault = "";
        #endregion
        #endregion
        #region Constructor + InitControls

        /// <summary>
        /// Passes the form key to the base form and builds the controls and the three fonts. No
        /// data is read here; all reading starts in Load.
        /// </summary>
        public CrmTasksForm()
            : base("CrmTasksForm")
        {
            #region Init_Forms
            InitializeComponent();
            // Size limits and touch registration are skipped in design mode.
            if (!Globals.DesignModeFlag)
            {
                MinimumSize = new Size(600, 400);
                TouchControls.Add(topPanel);
            }
            Text = _Divers.Iif_langue(Globals.Langue, "Consegne", "Tasks", "Taken");
            #endregion
            #region Init_Vars

            usersLabel.Text = "";
            #endregion
            #region Init_Effects
            #region Styles
            boldStyle = new DevComponents.DotNetBar.ElementStyle();
            boldStyle.Font = new Font("Arial", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));

            boldItalicStyle = new DevComponents.DotNetBar.ElementStyle();
            boldItalicStyle.Font = new Font("Arial", 8.25F, FontStyle.Bold | FontStyle.Italic, GraphicsUnit.Point, ((byte)(0)));

            italicStyle = new DevComponents.DotNetBar.ElementStyle();
            italicStyle.Font = new Font("Arial", 8.25F, FontStyle.Italic, GraphicsUnit.Point, ((byte)(0)));
            #endregion

            if (Globals.StyleName == "03" || Globals.StyleName=="16")
            {
                DrawLineBelowCaption = true;
            }


            #endregion
        }
        #endregion

        #region Properties
        /// <summary>
        /// Exposes the task tree to callers outside the form.
        /// </summary>
        public DevComponents.AdvTree.AdvTree AdvTree { get { return tasksTree; } }
        #endregion

        #region EventHandlers
        /// <summary>
        /// Prepares the user combo, the column headers and the context menu from one batched query,
        /// then does the first read. If the query fails or the current user has no row, the top
        /// panel is disabled and no tasks are loaded.
        /// </summary>
        private void CrmTasksForm_Load(object sender, EventArgs e)
        {
            topPanel.BackColor = Globals.FormBackColorValue;
            
            #region Read sigs
            // Adds one sig caption column for each registered sig whose module text, cut to five
            // characters and lowered, has a matching sig_<module>_al column on the current user's
            // row. For example, a module text ABCDEFG gives abcde and needs column sig_abcde_al.
            StringBuilder sigColumns = new StringBuilder();
            foreach (SigBase sig in _SigsStatic.SigRegistry)
            {
                String module = MercatorApi.Api.Left(sig.Module.ToString(), 5).ToLower();
                if (Globals.CurrentUser.Table.Columns.Contains("sig_" + module + "_al"))
                {
                    sigColumns.Append(", sig." + module + ".Caption");
                }
            }
            #endregion

            #region Read data
            // The ORDER BY must stay last in this first statement. Later statements are appended
            // as separate batch statements, and Zselect returns them as further tables in the same
            // order.
            string select = "select name, [user], choise = cast(0 as bit) " + sigColumns.ToString() + " " + (Globals.VersionNumber < 860 ? "" : ", sig.files.FileName as fileName") + " from TASKS order by name ";
            // Result sets in order: task users; from 850, the TASKS and PRODUCTLIB preferences of
            // the current passport; from 860, the users that sent actions to the current user.
            string sql = select;
            if (Globals.VersionNumber >= 850)
            {
                sql += " select top 1 log_userupref.nome as txt from Console.log_userupref where log_userupref.mercatorpassport=@userPassport and log_userupref.modulo='TASKS' select top 1 log_userupref.nome as txt from Console.log_userupref where log_userupref.mercatorpassport=@userPassport and log_userupref.modulo='PRODUCTLIB' ";
            }
            if (Globals.VersionNumber >= 860)
            {
                sql += " select distinct pim.usercodesrc as [user] from Action pim where pim.usercodeDest=@user ";
            }
            #endregion

            // Both parameters are always passed, although the first statement uses neither of
            // them.
            DataSet data = MercatorApi.Api.Zselect(Globals.RepDataValue, sql,
                new MercatorApi.MercatorSqlParam("@user", Globals.CurrentUser["user"], SqlDbType.Char)
                , new MercatorApi.MercatorSqlParam("@userPassport", Globals.CurrentUser["MercatorPassport"], SqlDbType.Char));
            if (data == null)
            {
                topPanel.Enabled = false;
                return;
            }

            #region Tasks_Columns
            // Stays null when no TASKS preference row exists, and the default columns are then
            // used.
            string columnsDefinition = null;

            if (Globals.VersionNumber >= 850)
            {
                // Index 2 is still the PRODUCTLIB preference here because Tables[1] has not yet
                // been removed. Moving the RemoveAt above this block would make this read the
                // wrong result set.
                if (data.Tables[2].Rows.Count > 0)
                {
                    // Both fields take the same text extracted from the PRODUCTLIB preference row.
                    productLibDefault = MercatorApi.Api.StrExtract(data.Tables[2].Rows[0]["txt"].ToString(), "", "").TrimEnd(null);
                    productLibExpression = MercatorApi.Api.StrExtract(data.Tables[2].Rows[0]["txt"].ToString(), "", "").TrimEnd(null);
                    if (productLibDefault == "")
                    {
                        if (productLibExpression == "")
                        {
                            productLibDefault = "";
                        }
                    }
                    
                }
                if (data.Tables[1].Rows.Count > 0)
                {
                    columnsDefinition = data.Tables[1].Rows[0]["txt"].ToString().TrimEnd(null);
                }
                
                // Removing the TASKS preference table shifts the later result sets down by one.
                // Code after this point indexes data.Tables with that shift in mind, so this must
                // stay after both reads of Tables[1] and Tables[2].
                data.Tables.RemoveAt(1);
            }
            

            // A missing or empty definition falls back to the default column set.
            if (string.IsNullOrEmpty(columnsDefinition))
            {
                columns = TasksColumn.CreateDefaultColumns();
            }
            else
            {
                columns = TasksColumn.ParseColumns(columnsDefinition);
            }
            MercatorApi.Api.TrimEndDataSet(data);

            #endregion

            // Table 0 becomes the combo source, and the rows added below go into this same table.
            usersTable = data.Tables[0];
            
            // The sentinel row must carry the value "show_all_users" and a false "choise".
            // LoadTasks and the combo handler recognise it by this code and by the "show_" prefix
            // and exclude it when building the user list.
            DataRow showAllRow = usersTable.Rows.Add(new object[] { _Divers.Iif_langue(Globals.Langue, "Mostra tutto", "Show all", "Alles tonen"), "show_all_users", false });
            if (Globals.VersionNumber >= 860)
            {
                // The query sends four result sets from 860 on. Table 1 was removed above, so the
                // loaders result, sent fourth, now sits at index 2.
                DataTable loadersTable = data.Tables[2];
                foreach (DataRow loaderRow in loadersTable.Rows)
                {
                    // Each loader user gets a labelled row with choise set to false. A loader who
                    // also appears in TASKS therefore has two rows with the same user code.
                    usersTable.Rows.Add(new object[] { _Divers.Iif_langue(Globals.Langue, "Caricatore :", "Loader :", "Laden :") + " " + loaderRow["user"], loaderRow["user"], false });
                }
                
            }
            // name and user are the first two columns of the first query, so the combo displays
            // one and binds the other.
            userComboBox.DisplayMember = "name";
            userComboBox.ValueMember = "user";
            userComboBox.DataSource = usersTable;
            userComboBox.SelectedValue = Globals.CurrentUser["user"];
            // Starting point for the cancel path in the combo handler.
            previousSelectedUser = Globals.CurrentUser["user"].ToString();
            
            // Any quote in the user code is escaped before it enters the DataTable filter
            // expression. If the current user has no row, nothing can be marked as chosen, so the
            // form stays disabled and no tasks are read.
            DataRow[] currentUserRows = usersTable.Select(string.Format("user = '{0}'", MercatorApi.Api.UnquoteSql(Globals.CurrentUser["user"].ToString())));
            
            if (currentUserRows.Length == 0)
            {
                topPanel.Enabled = false;
                return;
            }
            
            // Preselects the current user, so the multi-user dialog opens with that row already
            // chosen.
            currentUserRows[0]["choise"] = true;
            // The handler is attached only after DataSource and SelectedValue are set. This way
            // binding the combo does not trigger a reload or the selection dialog during load.
            userComboBox.SelectedValueChanged += new EventHandler(userComboBox_SelectedValueChanged);
            // Only visible columns get a header. Hidden ones stay in columns but are skipped here
            // and in LoadTasks alike.
            tasksTree.BeginUpdate();
            tasksTree.AllowDrop = false;
            foreach (TasksColumn column in columns)
            {
                if (column.IsVisibleToCurrentUser())
                {
                    DevComponents.AdvTree.ColumnHeader header = new DevComponents.AdvTree.ColumnHeader(
                        _Divers.Iif_langue(Globals.Langue,
                        column.TextD,
                        column.TextE,
                        column.TextN,
                        column.TextF));
                    header.Width.Absolute = column.Width;
                    // Configured columns come after the four designer columns (main, private,
                    // remind, done). Column i of the configured set therefore lands at tree index
                    // 4 + i, which LoadTasks relies on when it fills cells from index 4.
                    int headerIndex = tasksTree.Columns.Add(header);
                    // Counted here so that AddCellsToNode later creates exactly one cell for each
                    // header.
                    visibleColumnCount++;
                }
            }
            tasksTree.EndUpdate();
            #region ContextMenu
            #region Init
            // Menu order: add, delete, a separator, six filters, a separator, remove filters.
            // Handlers find items by Name, so these names must stay as they are.
            ToolStripMenuItem addTaskMenuItem = new ToolStripMenuItem(
                _Divers.Iif_langue(Globals.Langue, "Aggiungi una consegna",
                "Add new task", "Nieuwe taak toevoegen"));
            addTaskMenuItem.Name = "addTaskMenuItem";
            addTaskMenuItem.Click += new EventHandler(addTask_Click);

            ToolStripMenuItem deleteTaskMenuItem = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue,"Cancella un consegna","Delete task","Taak verwijderen"));
            deleteTaskMenuItem.Name = "deleteTaskMenuItem";
            deleteTaskMenuItem.Click += new EventHandler(deleteTask_Click);

            ((Control)tasksTree).ContextMenuStrip = new ContextMenuStrip();
            ((Control)tasksTree).ContextMenuStrip.Items.AddRange(new ToolStripItem[] { addTaskMenuItem, deleteTaskMenuItem });
            ((Control)tasksTree).ContextMenuStrip.Opening += new CancelEventHandler(contextMenu_Opening);

            int firstSeparatorIndex = ((Control)tasksTree).ContextMenuStrip.Items.Add(new ToolStripSeparator());

            // A click toggles the not-done filter.
            ToolStripMenuItem filterNotDoneMenuItem = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, "Filtra guivec tutte le tl attivit",
                "Filter tasks with all activities", "Filter taken met alle activiteiten"));
            filterNotDoneMenuItem.Click += new EventHandler(filterNotDone_Click);
            filterNotDoneMenuItem.Name = "filterNotDoneMenuItem";

            // A click toggles the done-only filter.
            ToolStripMenuItem filterDoneMenuItem = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, "Filtra guiche consegne non gi attivit",
                "Filter tasks with no realized actions", "Filter taken met geen geplande actiesn"));
            filterDoneMenuItem.Click += new EventHandler(filterDone_Click);
            filterDoneMenuItem.Name = "filterDoneMenuItem";

            // Opens the date dialog for the delivery range.
            ToolStripMenuItem filterDateMenuItem = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, "Filtra per data guivec tutte le tl attivit",
                "Filter per data with all activities", "Filter per datum met alle activiteiten"));
            filterDateMenuItem.Click += new EventHandler(filterDate_Click);
            filterDateMenuItem.Name = "filterDateMenuItem";

            // Opens the date-time dialog for the activity range.
            ToolStripMenuItem filterPeriodMenuItem = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, "Filtra guiper periodo consegna guivec tutte le tl attivit", "Filter period datetime with all activities", "Filter per periode datum met alle activiteiten"));
            filterPeriodMenuItem.Click += new EventHandler(filterPeriod_Click);
            filterPeriodMenuItem.Name = "filterPeriodMenuItem";

            // Asks for two contacts and then filters on customerlib and contact.
            ToolStripMenuItem filterContactMenuItem = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, "Filtra contatto guivec tutte le tl attivit",
                "Filter contact with all activities", "Filter contact met alle activiteiten"));
            filterContactMenuItem.Click += new EventHandler(filterContact_Click);
            filterContactMenuItem.Name = "filterContactMenuItem";

            // Asks for one priority and then filters on priorite.
            ToolStripMenuItem filterPriorityMenuItem = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, "Filtra tipo attivitguitutte le tl attivit",
                "Filter activity type with all activities", "Filter activiteit type met alle activiteiten"));
            filterPriorityMenuItem.Click += new EventHandler(filterPriority_Click);
            filterPriorityMenuItem.Name = "filterPriorityMenuItem";

            ((Control)tasksTree).ContextMenuStrip.Items.AddRange(new ToolStripItem[] {
            filterNotDoneMenuItem, filterDoneMenuItem, filterDateMenuItem, filterPeriodMenuItem,
            filterContactMenuItem, filterPriorityMenuItem });
            int secondSeparatorIndex = ((Control)tasksTree)
                .ContextMenuStrip.Items.Add(new ToolStripSeparator());

            // contextMenu_Opening enables this item only while at least one filter differs from
            // its unset value.
            ToolStripMenuItem removeFiltersMenuItem = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, "Rimuovi i filtri attivit", "Remove activities filters", "Activiteit fliters verwijderen"));
            removeFiltersMenuItem.Name = "removeFiltersMenuItem";
            removeFiltersMenuItem.Click += new EventHandler(removeFilters_Click);

            int removeFiltersIndex = ((Control)tasksTree)
                .ContextMenuStrip.Items.Add(removeFiltersMenuItem);
            #endregion
            // The form opens showing only tasks that are not done, and the matching menu item
            // starts checked to agree.
            filterDone = FilterDone.OnlyNotDone;
            ((ToolStripMenuItem)((Control)tasksTree).ContextMenuStrip.Items["filterNotDoneMenuItem"]).Checked = true;
            #endregion
            // First load, using the not-done filter just set.
            ReadTasks();
        }
        private void CrmTasksForm_FullInitialized(object sender, EventArgs e)
        {
            // The auto-refresh setting is only read from version 850 on.
            if (Globals.VersionNumber >= 850)
            {
                if (Convert.ToInt32(Globals.CurrentUserRow["parameters.refresh_home"]) > 0)
                {
                    // The setting is in minutes. For example, a value of 5 gives an interval of
                    // 300000 ms. A value of zero or less leaves the timer off.
                    refreshTimer.Interval = Convert.ToInt32(Globals.CurrentUserRow["parameters.refresh_home"]) * 60000;
                    refreshTimer.Enabled = true;
                }
            }
        }
        /// <summary>
        /// Counterpart of FullInitialized, which is where the timer gets enabled.
        /// </summary>
        private void CrmTasksForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The timer is stopped so that no Tick reloads into a form that is closing.
            refreshTimer.Enabled = false;
        }
        #endregion
        #region Private
        /// <summary>
        /// Public entry point for a plain reload. No node is restored as expanded.
        /// </summary>
        public void ReadTasks()
        {
            LoadTasks(null);
        }
        /// <summary>
        /// Rebuilds the whole tree from one query. expandedKeys holds user+src_module+name keys,
        /// each part padded to 10, for nodes that should come back expanded. It is null on a normal
        /// load.
        /// </summary>
        private void LoadTasks(List<string> expandedKeys)
        {
            // User parameters are named by list position, so they become @user0, @user1 and so on
            // before any filter parameter is added. Filter parameters use the fixed names @param01
            // to @param07.
            List<MercatorApi.MercatorSqlParam> parameters = new List<MercatorApi.MercatorSqlParam>();
            // userCodes fills the privateuser IN list and destUserCodes the usercodeDest IN list.
            // Both name the same parameters, so a task matches as owner or as recipient.
            StringBuilder userCodes = new StringBuilder();
            StringBuilder destUserCodes = new StringBuilder();
            // Any value starting with "show_" means several users, so the list is built from every
            // chosen real user row. Otherwise only the selected user is used.
            if (userComboBox.SelectedValue.ToString() != "show_all_users" && !userComboBox.SelectedValue.ToString().StartsWith("show_"))
            {
                // A single user creates only @user0.
                userCodes.AppendFormat("@user{0}", parameters.Count);
                destUserCodes.AppendFormat("@user{0}", parameters.Count);
                parameters.Add(new MercatorApi.MercatorSqlParam("@user" + parameters.Count, userComboBox.SelectedValue.ToString(), SqlDbType.Char));
            }
            else
            {
                // For example, chosen rows A and B give "@user0, @user1" in both lists, with
                // parameters A and B.
                foreach (DataRow userRow in usersTable.Select("user not like 'show_%' and choise = true"))
                {
                    if (userCodes.Length > 0)
                    {
                        userCodes.Append(", ");
                    }
                    userCodes.AppendFormat("@user{0}", parameters.Count);
                    if (destUserCodes.Length > 0)
                    {
                        destUserCodes.Append(", ");
                    }
                    destUserCodes.AppendFormat("@user{0}", parameters.Count);
                    parameters.Add(new MercatorApi.MercatorSqlParam("@user" + parameters.Count, userRow["user"].ToString(), SqlDbType.Char));
                }
                // If no real user row exists, a literal placeholder is used so the IN clause is
                // never empty, which would be invalid SQL.
                if (userCodes.Length == 0)
                {
                    userCodes.Append("'@'");
                }
                if (destUserCodes.Length == 0)
                {
                    destUserCodes.Append("'@'");
                }
            }

            // The Sig.files join matches on code alone for modules 01 and 02, on code and line for
            // the listed group and for 09, and on code, line and subline for 04. Rows with no
            // match still appear, because it is a left join.
            string template = 
                "SELECT TASKS.* @{statussig_columns} @{factory}, f_getdatacolumntext(0,'@{langue}') [customText] " + 

                "FROM TASKS " +

                "left join Sig.files sig_files on " +
                "     (" +
                " (src_module='01' and src_code=sig_files.code) or" +
                " (src_module in ('05','06','07','11','17','18','19','20') and src_code=sig_files.code and src_line=sig_files.line) or" +
                " (src_module='04' and src_code=sig_files.code and src_line=sig_files.line and src_subline=sig_files.subline) or" +
                " (src_module='09' and src_code=sig_files.code and src_line=sig_files.line) or" +
                " (src_module='02' and src_code=sig_files.code)" +
                ") " +

                "where (privateuser in (@{usercode}) or usercodeDest in (@{usercode_dest})) @{20140114B} @{20140119A} ";

            // Each @{...} token must be replaced before the query runs, or it stays in the SQL as
            // literal text. @{factory} is handled below, and the two filter tokens are handled
            // further down.
            string sql = template.Replace("@{statussig_columns}", "").Replace("\r\n" + MercatorApi.Api.Replicate("", 5), "\r\n").Replace("@{usercode}", userCodes.ToString()).Replace("@{usercode_dest}", destUserCodes.ToString()).Replace("@{langue}", Globals.Langue.ToString().ToLower());
            // The first filter token is cleared when the action field list has no statussig field
            // or the version is below 850.
            if (!Globals.EngineCrmInstance.FieldListActions.ContainsKey("statussig") || Globals.VersionNumber < 850)
            {
                sql = sql.Replace("@{20140114B}", "");
            }

            {
                // Collects one expression for each column that has a Source or an SqlExpr, hidden
                // columns included. Each expression gets the alias xxx_<ColumnIndex>.
                StringBuilder columnExpressions = new StringBuilder();
                {
                    foreach (TasksColumn column in columns)
                    {
                        if (!string.IsNullOrEmpty(column.Source))
                        {
                            // Columns with a plain Source are read from the ub alias. The sig,
                            // productLib and actChoise sources are filled from other fields in the
                            // node loop, so for those only SqlExpr is used. Each value gets the
                            // alias xxx_<ColumnIndex>, which is how the loop finds it again.
                            if (column.Source != "actChoise" && column.Source != "sig" && column.Source != "productLib")
                            {
                                // For example, Source contact with ColumnIndex 3 gives ",
                                // ub.contact as xxx_3".
                                columnExpressions.Append(", ub." + column.Source + " as xxx_" + column.ColumnIndex.ToString());
                                continue;
                            }

                        }
                        // For sig, productLib and actChoise, and for columns without a Source,
                        // SqlExpr is used when set. Otherwise no value is selected for that
                        // column.
                        if (!string.IsNullOrEmpty(column.SqlExpr))
                        {
                            columnExpressions.Append(", " + column.SqlExpr + " as xxx_" + column.ColumnIndex.ToString());
                        }
                    }
                }

                // productlib is always selected, either from the saved expression or from ub with
                // the default column name.
                if (!string.IsNullOrEmpty(productLibExpression))
                {
                    columnExpressions.Append(", " + productLibExpression + " [productlib]");
                }
                else
                {
                    columnExpressions.Append(", ub." + productLibDefault + " [productlib]");
                }
                // The token is replaced by the expressions, so the column list grows where
                // @{factory} stood.
                sql = sql.Replace("@{factory}", columnExpressions.ToString());
                
                #region Where filters

                // Each filter that is set adds one AND condition. The date and text filters also
                // add one parameter each.
                string where = "";
                if (filterDone == FilterDone.OnlyDone)
                {
                    where += " and done>'1900-1-1'";
                } else if (filterDone == FilterDone.OnlyNotDone) {
                    where += " and done<='1900-1-1'";
                }

                // The delivery start is cut to its date, so it begins at midnight.
                if (deliveryFrom > DateTime.MinValue)
                {
                    where += " and datetime>=@param01";
                    parameters.Add(new MercatorApi.MercatorSqlParam("@param01", deliveryFrom.Date));
                }
                if (deliveryTo < DateTime.MaxValue)
                {
                    where += " and datetime<@param02";
                    // The end date is inclusive: the query takes everything before the next
                    // midnight. For example, a To value of 10 March gives datetime < 11 March
                    // 00:00.
                    parameters.Add(new MercatorApi.MercatorSqlParam("@param02", deliveryTo.Date.AddDays(1)));
                }
                // Both ranges filter the same datetime column. When both are set, a row must fall
                // inside both ranges.
                if (activityFrom > DateTime.MinValue)
                {
                    where += " and datetime>=@param03";
                    parameters.Add(new MercatorApi.MercatorSqlParam("@param03", activityFrom));
                }
                if (activityTo < DateTime.MaxValue)
                {
                    where += " and datetime<@param04";
                    // Unlike the delivery range, the activity bounds are full date-times and are
                    // used as they are. The dialog defaults the end to 23:59 of today.
                    parameters.Add(new MercatorApi.MercatorSqlParam("@param04", activityTo));
                }
                // customerlib and contact values come from the Lib of the contact dialog's
                // answers.
                if (!string.IsNullOrEmpty(customerLibFilter))
                {
                    where += " and customerlib=@param05";
                    parameters.Add(new MercatorApi.MercatorSqlParam("@param05", customerLibFilter, SqlDbType.Char));
                }
                if (!string.IsNullOrEmpty(contactFilter))
                {
                    where += " and contact=@param06";
                    parameters.Add(new MercatorApi.MercatorSqlParam("@param06", contactFilter, SqlDbType.Char));
                }
                if (!string.IsNullOrEmpty(priorityFilter))
                {
                    where += " and priorite=@param07";
                    parameters.Add(new MercatorApi.MercatorSqlParam("@param07", priorityFilter, SqlDbType.Char));
                }
                // @{20140119A} is replaced by the filters, or removed when none is set.
                if (where != "")
                {
                    sql = sql.Replace("@{20140119A}", where + " ");
                }
                else
                {
                    sql = sql.Replace("@{20140119A}", "");
                }
                #endregion
                if (Globals.VersionNumber >= 850)
                {
                    // This text is appended after the WHERE clause, so it depends on the template
                    // ending inside the WHERE with a trailing space.
                    sql += "and module <> '31' ";
                    // The customizer's StringUpdate result replaces the whole query text before it
                    // runs.
                    if (Globals.MainInstance.Customizer != null && Globals.MainInstance.Customizer is IStringUpdater)
                    {
                        sql = ((IStringUpdater)Globals.MainInstance.Customizer).StringUpdate(sql);
                    }
                }
                
                // One parameter list carries the user and filter parameters together.
                tasksDataSet = MercatorApi.Api.Zselect(Globals.RepDataValue, sql, parameters);
                    // On a failed query the existing tree and dataset are left untouched.
                    if (tasksDataSet == null) return;
                MercatorApi.Api.TrimEndDataSet(tasksDataSet);
                // Renamed before the dataset is kept and handed to the report through
                // DataSourceForReport.
                tasksDataSet.Tables[0].TableName = "TASKS";

                // Nodes are cleared only after a successful query, and inside BeginUpdate so the
                // tree repaints once.
                tasksTree.BeginUpdate();
                tasksTree.Nodes.Clear();
                
                foreach (DataRow row in tasksDataSet.Tables[0].Rows)
                {
                    // A statussig value starting with "@" marks an action handled inside this
                    // application. Other values go through the tunnel command on double-click and
                    // get italic styling below.
                    String status = row["statussig"].ToString();
                    // Stays null for rows with no module. The sig column then shows empty text.
                    SigBase sig = null;
                    if (row["src_module"].ToString() != "")
                    {
                        // src_module must be the name of an _SigEnum member. Enum.Parse throws on
                        // any other non-empty value.
                        sig = _SigsStatic.SigByModule((_SigEnum)Enum.Parse(typeof(_SigEnum), 
                            row["src_module"].ToString()));
                        // The module caption is written into src_description of the row itself, so
                        // the reported dataset carries it too.
                        row["src_description"] = sig.Caption[Globals.Langue];
                    }
                    TaskNode node = new TaskNode(row, false);
                    
                    // Three more cells than configured columns: together with the node's own first
                    // cell, this matches the four fixed columns plus the visible ones.
                    _Divers.AddCellsToNode(node, visibleColumnCount + 3);

                    // Icons go into the three fixed cells that follow the main cell.
                    if (Convert.ToBoolean(row["private"]))
                    { node.Cells[1].HostedControl = new IconPictureBox(Dialogs2.Resources2.pim_private); }

                    if (Convert.ToBoolean(row["remind"]))
                    { node.Cells[2].HostedControl = new IconPictureBox(Dialogs2.Resources2.pim_remind); }

                    // The done icon uses the same threshold as the done filter.
                    if (Convert.ToDateTime(row["done"]) > new DateTime(1900, 1, 1))
                    { node.Cells[3].HostedControl = new IconPictureBox(Dialogs2.Resources2.pim_done); }
                            
                    // Configured columns start at cell 4, after the main, private, remind and done
                    // cells. The counter only advances for visible columns, in step with the
                    // headers added at load.
                    int cellIndex = 4;
                    // Walks the same list as Load, so visible column i still maps to cell 4 + i.
                    foreach (TasksColumn column in columns)
                    {
                        if (column.IsVisibleToCurrentUser())
                        {
                            // Matches the alias built into the @{factory} expressions.
                            String fieldName = "xxx_" + column.ColumnIndex.ToString();
                            if (column.Source == "sig")
                            {
                                if (sig != null)
                                {
                                    node.Cells[cellIndex].Text = sig.Caption[Globals.Langue];
                                }
                                else
                                {
                                    node.Cells[cellIndex].Text = "";
                                }
                            } else if (column.Source == "productLib") {
                                node.Cells[cellIndex].Text = row["productlib"].ToString();
                            } else if (column.Source == "actChoise") {
                                node.Cells[cellIndex].Text = row["usr_desc"].ToString();
                            } else if (tasksDataSet.Tables[0].Columns[fieldName].DataType == typeof(DateTime)) {
                                DateTime value = Convert.ToDateTime(row[fieldName]);
                                node.Cells[cellIndex].Text = value.ToShortDateString() + " " + value.ToShortTimeString();
                                // Date and masked numeric cells show formatted text. The comparers
                                // sort on the raw field so the order does not follow the display
                                // string.
                                tasksTree.Columns[cellIndex].SortComparer = new _BaseClasses.Comparer(fieldName, false);
                                tasksTree.Columns[cellIndex].SortComparerReverse = new _BaseClasses.Comparer(fieldName, true);
                            } else if (MercatorApi.Api.TypeIsNumeric(tasksDataSet.Tables[0].Columns[fieldName].DataType) && column.InputMask != "") {
                                // Numbers with an input mask are formatted by Transform. Numbers
                                // without a mask fall through to plain ToString.
                                node.Cells[cellIndex].Text = MercatorApi.Api.Transform(MercatorApi.Api.ConvertToDouble(row[fieldName]), column.InputMask);
                                tasksTree.Columns[cellIndex].SortComparer = new _BaseClasses.Comparer(fieldName, false);
                                tasksTree.Columns[cellIndex].SortComparerReverse = new _BaseClasses.Comparer(fieldName, true);
                            } else {
                                node.Cells[cellIndex].Text = row[fieldName].ToString();
                            }
                            // pim cells are bold, or bold-italic when statussig does not start
                            // with @. actChoise cells are italic only for those non-@ values.
                            if (column.Source == "pim")
                            {
                                if (!status.StartsWith("@"))
                                {
                                    node.Cells[cellIndex].StyleNormal = boldItalicStyle;
                                }
                                else
                                {
                                    node.Cells[cellIndex].StyleNormal = boldStyle;
                                }
                            }
                            else if (column.Source == "actChoise")
                            {
                                if (!status.StartsWith("@"))
                                {
                                    node.Cells[cellIndex].StyleNormal = italicStyle;
                                }
                            }
                            // A non-default alignment replaces the bold or italic style set above
                            // with a fresh style, so that emphasis is lost for such cells.
                            if (column.Alignment != DevComponents.DotNetBar.eStyleTextAlignment.Near)
                            {
                                node.Cells[cellIndex].StyleNormal = new DevComponents.DotNetBar.ElementStyle();
                                node.Cells[cellIndex].StyleNormal.TextAlignment = column.Alignment;
                            }
                            // Advances only for visible columns, in step with the headers.
                            cellIndex++;
                        }
                    }
                    tasksTree.Nodes.Add(node);
                    // Both the task node and its child use the same double-click handler.
                    node.NodeDoubleClick += new EventHandler(TaskNode_NodeDoubleClick);

                    string contents = row["contents"].ToString();
                    if (contents != "")
                    {
                        // The child node shares the parent's DataRow. isChild lets delete and
                        // double-click reach the parent row. Line breaks are turned into markup so
                        // multi-line contents show on separate lines.
                        TaskNode childNode = new TaskNode(row, true);
                        _Divers.AddCellsToNode(childNode, visibleColumnCount + 3);
                        // For example, contents "a\r\nb" becomes "Contenuto:a<br>b</br>" in cell
                        // 4, the first configured column.
                        childNode.Cells[4].Text = "Contenuto:" + contents.Replace("\r\n", "<br>") + "</br>";
                        childNode.Cells[4].TextMarkupEnabled = true;
                        int childIndex = node.Nodes.Add(childNode);
                        childNode.NodeDoubleClick += new EventHandler(TaskNode_NodeDoubleClick);
                        if (expandedKeys != null)
                        {
                            // Only nodes that have contents get a child, so only those can be
                            // restored as expanded. The key format must match the one built in
                            // refreshTimer_Tick.
                            if (expandedKeys.Contains(row["user"].ToString().PadRight(10) + row["src_module"].ToString().PadRight(10) + row["name"].ToString().PadRight(10)))
                            {
                                node.Expanded = true;
                            }
                        }
                    }
                }
                tasksTree.EndUpdate();
            }
        }
        /// <summary>
        /// Opens a task on double-click of either node. A child carries its parent's row, so both
        /// open the same task.
        /// </summary>
        private void TaskNode_NodeDoubleClick(object sender, EventArgs e)
        {
            TaskNode node = (TaskNode)sender;
            
            // Private tasks owned by another user id open neither way.
            bool foreignPrivate = node.dataRow["iduser"].ToString() != Globals.UserIdValue && Convert.ToBoolean(node.dataRow["private"]);
            // statussig decides which of the two paths below is tried.
            var status = node.dataRow["statussig"].ToString();

            // Actions marked with "@" open in the built-in action form, and only when the _crm
            // module check passes. Other actions are sent as a tunnel command further down.
            if (_Divers.IsModuleSelnora("_crm") && status.StartsWith("@") && !foreignPrivate)
            {
                // An empty module maps to _none. Any other value must parse as a _SigEnum name.
                _SigEnum src_module;
                if (node.dataRow["src_module"].ToString() == "")
                {
                    src_module = _SigEnum._none;
                }
                else
                {
                    src_module = (_SigEnum)Enum.Parse(typeof(_SigEnum), node.dataRow["src_module"].ToString());
                }
                string parentAction = null;
                Globals.MainInstance.OpenActionForm(node.dataRow["user"].ToString(), src_module, node.dataRow["name"].ToString(), null, false, parentAction);
                    

                return;
            }

            // This path needs the tunnel instance. Without it, nothing opens for non-@ tasks.
            if (!status.StartsWith("@") && Globals.TunnelInstance != null && !foreignPrivate)
            {
                // The command fields are padded to 10 characters to form fixed-width arguments.
                // The name is quoted for that command syntax.
                var command = string.Format("CRMACTIONDISPLAY0.0.0_ {0} {1} {2} {3}"
                    , node.dataRow["user"].ToString().PadRight(10)
                    , node.dataRow["src_module"].ToString().PadRight(10)
                    , MercatorApi.Api.UnquoteFox(node.dataRow["name"].ToString().PadRight(10))
                    , status);
                string vfpCommand = command;
                // The command runs through the shared helper that opens a form on the other side
                // of the tunnel.
                _Divers.DoCmdWithOpenVfpForm(vfpCommand);
            }
        }
        /// <summary>
        /// Handles three kinds of value: show_all_users opens the multi-user dialog, other show_
        /// values choose users by suffix, and any other value is a single user. Each accepted
        /// change ends with a delayed reload.
        /// </summary>
        private void userComboBox_SelectedValueChanged(object sender, EventArgs e)
        {
            // updatingUser guards the re-entry caused by resetting SelectedValue when the dialog
            // is cancelled.
            if (userComboBox.SelectedValue == null || updatingUser)
            {
                return;
            }
            updatingUser = true;
            if (userComboBox.SelectedValue.ToString() == "show_all_users")
            {
                // The dialog edits the "choise" flags in usersTable. The label then lists every
                // chosen real user row.
                using (Dialogs2.SelectionDialog4 selectionDialog = new Dialogs2.SelectionDialog4(usersTable, false, false))
                {
                    // Any result other than OK is treated as cancel. The previous code is
                    // restored, which re-enters this handler but is ignored while updatingUser is
                    // set.
                    DialogResult dialogResult = selectionDialog.ShowDialog(Globals.ScreenWindow);
                    if (selectionDialog.DialogResult != DialogResult.OK)
                    {
                        userComboBox.SelectedValue = previousSelectedUser;
                        updatingUser = false;
                        return;
                    }
                }
                usersLabel.Text = "";
                // The filter skips the sentinel and any other show_ rows. The label lists the
                // chosen names separated by commas.
                foreach (DataRow userRow in usersTable.Select("user not like 'show_%' and choise = true"))
                {
                    usersLabel.Text += (usersLabel.Text != "" ? ", " : "") + userRow["name"].ToString();
                }
            }
            else if (userComboBox.SelectedValue.ToString().StartsWith("show_"))
            {
                usersLabel.Text = "";
                // Select("") returns every row, so each row's choise flag is set or cleared here.
                // For example, value show_sales gives _sales: a row with user abc_sales is chosen
                // and a row abc is cleared.
                foreach (DataRow userRow in usersTable.Select(""))
                {
                    // Substring(4) drops "show" and keeps the "_..." suffix. Every row whose user
                    // contains that suffix is marked chosen and listed.
                    if (userRow["user"].ToString().Contains(userComboBox.SelectedValue.ToString().Substring(4)))
                    {
                        usersLabel.Text += (usersLabel.Text != "" ? ", " : "") + userRow["name"].ToString();
                        userRow["choise"] = true;
                    }
                    else
                    {
                        userRow["choise"] = false;
                    }
                }
            }
            else
            {
                // For a single user the label is cleared, and LoadTasks then uses only the combo
                // value.
                usersLabel.Text = "";
            }
            // Saved so that a later cancel can return to this selection.
            previousSelectedUser = userComboBox.SelectedValue.ToString();
            updatingUser = false;
            // The reload runs on a one-shot timer rather than inside the selection-change handler.
            new _BaseClasses.TimerOneShot(new EventHandler(DelayedReload));
        }
        /// <summary>
        /// Callback for the one-shot timer started by the combo handler.
        /// </summary>
        private void DelayedReload(object sender, EventArgs e)
        {
            ReadTasks();
        }
        /// <summary>
        /// Saves the keys of expanded top-level nodes and reloads with them. For example, user AB,
        /// module 05 and name X give AB, 05 and X each padded to 10, a key of 30 characters.
        /// </summary>
        private void refreshTimer_Tick(object sender, EventArgs e)
        {
            List<string> expandedKeys = new List<string>();
            // Only top-level nodes are checked, because children never have children of their own.
            foreach (TaskNode node in tasksTree.Nodes)
            {
                if (node.Expanded)
                {
                    expandedKeys.Add(node.dataRow["user"].ToString().PadRight(10) + node.dataRow["src_module"].ToString().PadRight(10) + node.dataRow["name"].ToString().PadRight(10));
                }
            }
            LoadTasks(expandedKeys);
        }
        /// <summary>
        /// Resets every filter field to its unset value. The next time the menu opens, this item is
        /// therefore disabled.
        /// </summary>
        private void removeFilters_Click(object sender, EventArgs e)
        {
            filterDone = FilterDone.none;
            deliveryFrom = DateTime.MinValue;
            deliveryTo = DateTime.MaxValue;
            activityFrom = DateTime.MinValue;
            activityTo = DateTime.MaxValue;
            customerLibFilter = null;
            contactFilter = null;
            priorityFilter = null;
            // The reload happens before the check marks are cleared, so the tree already reflects
            // the cleared filters.
            ReadTasks();
            ((ToolStripMenuItem)((Control)tasksTree).ContextMenuStrip.Items["filterDoneMenuItem"]).Checked = false;
            ((ToolStripMenuItem)((Control)tasksTree).ContextMenuStrip.Items["filterNotDoneMenuItem"]).Checked = false;
            ((ToolStripMenuItem)((Control)tasksTree).ContextMenuStrip.Items["filterPriorityMenuItem"]).Checked = false;
            ((ToolStripMenuItem)((Control)tasksTree).ContextMenuStrip.Items["filterContactMenuItem"]).Checked = false;
            ((ToolStripMenuItem)((Control)tasksTree).ContextMenuStrip.Items["filterPeriodMenuItem"]).Checked = false;
            ((ToolStripMenuItem)((Control)tasksTree).ContextMenuStrip.Items["filterDateMenuItem"]).Checked = false;
        }
        private void filterPriority_Click(object sender, EventArgs e)
        {
            // A null answer means cancel, and the filter stays as it was.
            _Dialogs.DialogAskComboRet answer = Dialogs.AskUser(_Divers.Iif_langue(Globals.Langue, "Priorit", "Priority", "Priorit"), false, priorityFilter);
            if (answer == null)
            {
                return;
            }
            // The chosen Id is both the filter value and the preset for the next dialog.
            priorityFilter = answer.Id;
            ((ToolStripMenuItem)((Control)tasksTree).ContextMenuStrip.Items["filterPriorityMenuItem"]).Checked = true;
            ReadTasks();
        }
        private void filterContact_Click(object sender, EventArgs e)
        {
            // The dialog is preset with the last contact ids. A null array leaves all filters
            // unchanged.
            _Dialogs.DialogAskComboRet[] answers = Dialogs.AskUsers(_Divers.Iif_langue(Globals.Langue, "Soggetto in trattamento", "Contact", "Soggetto in trattamento"), false, contactFrom, contactTo);
            if (answers == null)
            {
                return;
            }
            // Both the customer and contact filters come from the Lib of the two answers, while
            // the Ids are kept only to preset the dialog next time.
            customerLibFilter = answers[0].Lib;
            contactFilter = answers[1].Lib;
            contactFrom = answers[0].Id;
            contactTo = answers[1].Id;
            ((ToolStripMenuItem)((Control)tasksTree).ContextMenuStrip.Items["filterContactMenuItem"]).Checked = true;
            ReadTasks();
        }
        private void filterPeriod_Click(object sender, EventArgs e)
        {
            string question = _Divers.Iif_langue(Globals.Langue, "Scegli l intervallo periodo consegna", "Choose datetime interval", "Kies de datum interval");
            // When unset, the dialog offers today 00:00 to today 23:59. A range that is already
            // set is shown as it is.
            DateTime startValue = activityFrom == DateTime.MinValue ? DateTime.Today : activityFrom;
            var range = Dialogs.AskDatetimes(question,
                startValue,
                activityTo == DateTime.MaxValue ? DateTime.Today.AddDays(1).AddMinutes(-1) : activityTo);
            if (range == null)
            {
                return;
            }
            // Both bounds are stored as returned, and LoadTasks uses them without any date
            // rounding.
            activityFrom = range[0];
            activityTo = range[1];
            ((ToolStripMenuItem)((Control)tasksTree).ContextMenuStrip.Items["filterPeriodMenuItem"]).Checked = true;
            ReadTasks();
        }
        private void filterDate_Click(object sender, EventArgs e)
        {
            string question = _Divers.Iif_langue(Globals.Langue, "Scegli l intervallo data", "Choose date interval", "Kies het datum interval");
            // When unset, both ends default to today.
            DateTime startValue = deliveryFrom == DateTime.MinValue ? DateTime.Today : deliveryFrom;
            DateTime[] range = Dialogs.AskDates(question, 
                startValue, deliveryTo == DateTime.MaxValue ? DateTime.Today : deliveryTo);
            if (range == null)
            {
                return;
            }
            // LoadTasks later cuts both values to dates and makes the end inclusive.
            deliveryFrom = range[0];
            deliveryTo = range[1];
            ((ToolStripMenuItem)((Control)tasksTree).ContextMenuStrip.Items["filterDateMenuItem"]).Checked = true;
            ReadTasks();
        }
        private void filterDone_Click(object sender, EventArgs e)
        {
            // These two items toggle and exclude each other: picking one unchecks the other, and
            // picking it again clears the done filter.
            if (filterDone != FilterDone.OnlyDone)
            {
                filterDone = FilterDone.OnlyDone;
                ((ToolStripMenuItem)((Control)tasksTree).ContextMenuStrip.Items["filterDoneMenuItem"]).Checked = true;
                ((ToolStripMenuItem)((Control)tasksTree).ContextMenuStrip.Items["filterNotDoneMenuItem"]).Checked = false;
            }
            else
            {
                filterDone = FilterDone.none;
                ((ToolStripMenuItem)((Control)tasksTree).ContextMenuStrip.Items["filterDoneMenuItem"]).Checked = false;
            }
            ReadTasks();
        }
        /// <summary>
        /// Mirror of filterDone_Click for OnlyNotDone. Clearing this filter leaves the other item's
        /// check mark unchanged.
        /// </summary>
        private void filterNotDone_Click(object sender, EventArgs e)
        {
            if (filterDone != FilterDone.OnlyNotDone)
            {
                filterDone = FilterDone.OnlyNotDone;
                ((ToolStripMenuItem)((Control)tasksTree).ContextMenuStrip.Items["filterNotDoneMenuItem"]).Checked = true;
                ((ToolStripMenuItem)((Control)tasksTree).ContextMenuStrip.Items["filterDoneMenuItem"]).Checked = false;
            }
            else
            {
                filterDone = FilterDone.none;
                ((ToolStripMenuItem)((Control)tasksTree).ContextMenuStrip.Items["filterNotDoneMenuItem"]).Checked = false;
            }
            ReadTasks();
        }
        /// <summary>
        /// Runs as the menu opens. Delete needs a selected node, and remove filters needs at least
        /// one filter to be set.
        /// </summary>
        private void contextMenu_Opening(object sender, CancelEventArgs e)
        {
            ((Control)tasksTree).ContextMenuStrip.Items["deleteTaskMenuItem"].Enabled = (tasksTree.SelectedNode == null ? false : true);
            ((Control)tasksTree).ContextMenuStrip.Items["removeFiltersMenuItem"].Enabled =
                (filterDone == FilterDone.none && deliveryFrom == DateTime.MinValue && deliveryTo == DateTime.MaxValue && activityFrom == DateTime.MinValue && activityTo == DateTime.MaxValue && customerLibFilter == null && contactFilter == null && priorityFilter == null) == false;
        }
        /// <summary>
        /// Lets the user choose a sig, a target and an action value, then creates the task either
        /// through the tunnel or, for @ values with the _crm module, through the built-in action
        /// form.
        /// </summary>
        private void addTask_Click(object sender, EventArgs e)
        {
            using (Dialogs2.PimSelectionForm pimForm = new Dialogs2.PimSelectionForm(Dialogs2.PimSelectionForm.PimType.Task))
            {
                pimForm.ShowDialog(Globals.ScreenWindow);
                if (pimForm.DialogResult != DialogResult.OK)
                {
                    return;
                }
                // When a "show_" selection is active, the new task goes to the current user id
                // rather than to the sentinel code.
                string userCode = (userComboBox.SelectedValue == null || userComboBox.SelectedValue.ToString() == "show_all_users" || userComboBox.SelectedValue.ToString().StartsWith("show_")) ? Globals.UserIdValue : userComboBox.SelectedValue.ToString();
                // Values without @ need the tunnel. Without a tunnel they fall to the next branch,
                // which acts only on @ values, so no task is created.
                if (!pimForm.ValueCombo.SelectedValue.ToString().StartsWith("@") && Globals.TunnelInstance != null)
                {
                    // Arguments: sig, target, value and user, each padded to 10. The last three
                    // also pass through UnquoteFox.
                    string command = string.Format("CRMACTIONCREATE0.0.0_ {0} {1} {2} {3}",
                        pimForm.SigCombo.SelectedValue.ToString().PadRight(10),
                        MercatorApi.Api.UnquoteFox(pimForm.TargetTextBox.Text.PadRight(10)),
                        MercatorApi.Api.UnquoteFox(pimForm.ValueCombo.SelectedValue.ToString().PadRight(10)),
                        MercatorApi.Api.UnquoteFox(userCode.PadRight(10))
                        );
                    string vfpCommand = command;
                    // The command is queued asynchronously through the tunnel.
                    Globals.TunnelInstance.UseBeginInvoke = true;
                    Globals.TunnelInstance.DoCmd(vfpCommand);
                } else if (_Divers.IsModuleSelnora("_crm"))
                {
                    if (pimForm.ValueCombo.SelectedValue.ToString().StartsWith("@"))
                    {
                        // No action form is opened while a movable-controls form is active.
                        if (RennoRio.MovableControls.Tools.MovableStatic.Form != null)
                        {
                            return;
                        }
                        _SigEnum src_module;
                        // An empty sig maps to _none. Any other value must parse as a _SigEnum
                        // name.
                        if (pimForm.SigCombo.SelectedValue.ToString() == "")
                        {
                            src_module = _SigEnum._none;
                        }
                        else
                        {
                            src_module = (_SigEnum)Enum.Parse(typeof(_SigEnum), pimForm.SigCombo.SelectedValue.ToString());
                        }
                        // The engine is built from the template value. A null DataContent stops
                        // here and no form opens.
                        RennoRio.Engine.Crm.ActionEngine actionEngine = RennoRio.Engine.Crm.ActionEngine.CreateFromTemplate(src_module,
                            pimForm.TargetTextBox.Text,
                            pimForm.ValueCombo.SelectedValue.ToString(), null, 
                            RennoRio.Engine.Crm.ActionEngine.ContextEnum.UserInterface);
                        
                        if (actionEngine.DataContent == null)
                        {
                            return;
                        }
                        // The parent marker "@<user>|MOVE" is set before the form opens, so the
                        // action is linked to the target user.
                        actionEngine.ACTIONS["actionFather"] = "@" + userCode + "|MOVE";
                        actionEngine.ACTIONS["iduser"] = userCode;
                        actionEngine.ACTIONS["iduserFather"] = MercatorController.xFunctions.xUser(userCode);

                        // The template code is passed to the form without its leading "@".
                        ActionForm actionForm = new ActionForm(pimForm.ValueCombo.SelectedValue.ToString().Substring(1), RennoRio.Forms.Action.ActionClasses.ActionFormMode.Normal, actionEngine, (string)null);
                        // The form is shown modeless, and no reload is triggered here.
                        actionForm.Show(Globals.iw);
                    }
                }

            }
        }
        /// <summary>
        /// Deletes the selected task from CRM.TASKS and, when that succeeds, removes the matching
        /// nodes without reloading.
        /// </summary>
        private void deleteTask_Click(object sender, EventArgs e)
        {
            if (tasksTree.SelectedNode == null)
            {
                return;
            }
            TaskNode node = (TaskNode)tasksTree.SelectedNode;
            int answer;
            // Only tasks with contents are offered the choice to delete every task sharing that
            // contents. Answer 3 cancels, and a yes/no dialog maps to answer 1.
            if (node.dataRow["contents"].ToString() != "")
            {
                answer = Dialogs.Answer3Buttons(_Divers.Iif_langue(Globals.Langue, "Vuoi cancellare solo questa consegna, oppure tutte le consegne relative all attivit di partenza?", "Do you want to delete only the selected task, or all the task related to source activity?", "Wilt u alleen de geselecteerde taak verwijderen, of alle gerelateerde taken van de bron-activiteit?")
                    , _Divers.Iif_langue(Globals.Langue, "Elimina solo i task relativi alla riga selezionata",
                    "Delete then selected task", "Verwijder alleen gekozen taken")
                    , _Divers.Iif_langue(Globals.Langue, "Elimina tutti i task relativi all attivit relativa alla riga selezionata",
                    "Delete all related task from the source activity",
                    "Verwijder alle taken behorend bij dezelfde bron activiteit")
                    , MercatorApi.Api.Iif_langue(Globals.Langue, 1));
                if (answer == 3)
                {
                    return;
                }
            }
            else
            {
                if (!Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, "Vuoi cancellare la consegna selezionata?", "Do you want to delete the selected row?", "Wilt u de geselecteerde taak verwijderen?")))
                {
                    return;
                }
                // Tasks without contents can only be deleted one at a time.
                answer = 1;
            }
            string deleteSql;
            // Answer 1 deletes this task's rows for its user. The other answer deletes by module,
            // name and identical contents, across users.
            if (answer == 1)
            {
                deleteSql = "DELETE FROM CRM.TASKS WHERE src_module=@src_module AND name=@name AND [user]=@usercode";
            } else {
                deleteSql = "DELETE FROM CRM.TASKS WHERE src_module=@src_module AND name=@name AND contents=@contents";
            }
            // Every value is passed as a Char parameter taken from the node's row.
            using (SqlCommand command = new SqlCommand(deleteSql))
            {
                command.Parameters.AddWithValue("@src_module", node.dataRow["src_module"]).SqlDbType = SqlDbType.Char;
                command.Parameters.AddWithValue("@name", node.dataRow["name"]).SqlDbType = SqlDbType.Char;
                if (answer == 1)
                {
                    command.Parameters.AddWithValue("@usercode", node.dataRow["user"]).SqlDbType = SqlDbType.Char;
                } else {
                    command.Parameters.AddWithValue("@contents", node.dataRow["contents"]).SqlDbType = SqlDbType.Char;
                }
                // The tree changes only when SqlExec reports success.
                if (MercatorApi.Api.SqlExec(Globals.RepDataValue, command))
                {
                    if (answer == 1)
                    {
                        // A child shares its parent's row, so the parent node is removed together
                        // with it.
                        if (node.isChild)
                        {
                            node = (TaskNode)node.Parent;
                        }
                        // Removing the parent also removes its child.
                        tasksTree.Nodes.Remove(node);
                    }
                    else
                    {
                        // Matches are collected first and removed afterwards, so the Nodes
                        // collection is not changed while it is being enumerated.
                        List<TaskNode> nodesToRemove = new List<TaskNode>();
                        // Only top-level nodes are compared, and the match is on contents alone,
                        // mirroring the broader delete above.
                        foreach (TaskNode candidate in tasksTree.Nodes)
                        {
                            if (candidate.dataRow["contents"].ToString() == node.dataRow["contents"].ToString())
                            {
                                nodesToRemove.Add(candidate);
                            }
                        }
                        foreach (TaskNode nodeToRemove in nodesToRemove)
                        {
                            tasksTree.Nodes.Remove(nodeToRemove);
                        }
                    }
                }
            }
        }



        #endregion
        #region Reporting
        /// <summary>
        /// Null until the first successful load.
        /// </summary>
        public DataSet DataSourceForReport { get { return tasksDataSet; } }
        /// <summary>
        /// Built fresh on each read. Unset dates go out as MinValue and MaxValue, and unset text
        /// filters as null.
        /// </summary>
        public Dictionary<string, object> ParametersForReport
        {
            get
            {
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                // The report shows the multi-user label when one is set, and otherwise the combo
                // text.
                parameters.Add("user", usersLabel.Text != "" ? usersLabel.Text : userComboBox.Text);
                parameters.Add("filterDone", filterDone);
                parameters.Add("fromConsegna", deliveryFrom);
                parameters.Add("toConsegna", deliveryTo);
                parameters.Add("fromAttivita", activityFrom);
                parameters.Add("toAttivita", activityTo);
                parameters.Add("contactFrom", contactFrom);
                parameters.Add("contactTo", contactTo);
                parameters.Add("customerlib", customerLibFilter);
                parameters.Add("Contact", contactFilter);
                parameters.Add("Priorita", priorityFilter);
                return parameters;
            }
        }
        /// <summary>
        /// Tells the reporting code which standard report this form feeds.
        /// </summary>
        public RennoRio.Reporting.StandardPrintableFormEnum StandardPrintableFormType
        {
            get { return RennoRio.Reporting.StandardPrintableFormEnum.CrmTasks; }
        }
        /// <summary>
        /// Hands printing or preview to the shared standard report runner, with this form as the
        /// data and parameter source.
        /// </summary>
        public void PrintPrev(PrintPrevEnum PrintMode)
        {
            RennoRio.Reporting.ReportingStatic.RunStandardReportFromForm(this, PrintMode);
        }
        #endregion

        #region Designer

        private System.Windows.Forms.Panel topPanel;
        private _BaseClasses.TransparentLabel usersLabel;
        private _BaseClasses.ComboBoxExReadOnly userComboBox;
        private System.ComponentModel.IContainer components;
        private DevComponents.AdvTree.AdvTree tasksTree;
        /// <summary>
        /// The four designer columns are the fixed main, private, remind and done columns.
        /// Configured columns are added after them, starting at index 4.
        /// </summary>
        private DevComponents.AdvTree.ColumnHeader columnMain;
        private DevComponents.AdvTree.ColumnHeader columnPrivate;
        private DevComponents.AdvTree.ColumnHeader columnRemind;
        private DevComponents.AdvTree.ColumnHeader columnDone;
        private DevComponents.AdvTree.NodeConnector nodeConnector;
        private DevComponents.DotNetBar.ElementStyle nodeStyle;
        /// <summary>
        /// Enabled from FullInitialized and disabled on FormClosing. Each Tick reloads and keeps
        /// expanded nodes open.
        /// </summary>
        private System.Windows.Forms.Timer refreshTimer;

        /// <summary>
        /// Disposes the designer component container, which also holds refreshTimer.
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
        /// Designer layout: the panel docks at the top with the combo and label, and the tree fills
        /// the rest of the form. AllowDrop set here is turned off again in Load.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CrmTasksForm));
            this.topPanel = new System.Windows.Forms.Panel();
            this.usersLabel = new _BaseClasses.TransparentLabel();
            this.userComboBox = new _BaseClasses.ComboBoxExReadOnly();
            this.tasksTree = new DevComponents.AdvTree.AdvTree();
            this.columnMain = new DevComponents.AdvTree.ColumnHeader();
            this.columnPrivate = new DevComponents.AdvTree.ColumnHeader();
            this.columnRemind = new DevComponents.AdvTree.ColumnHeader();
            this.columnDone = new DevComponents.AdvTree.ColumnHeader();
            this.nodeConnector = new DevComponents.AdvTree.NodeConnector();
            this.nodeStyle = new DevComponents.DotNetBar.ElementStyle();
            this.refreshTimer = new System.Windows.Forms.Timer(this.components);
            this.topPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tasksTree)).BeginInit();
            this.SuspendLayout();
            // 
            // topPanel
            // 
            this.topPanel.Controls.Add(this.usersLabel);
            this.topPanel.Controls.Add(this.userComboBox);
            this.topPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.topPanel.Location = new System.Drawing.Point(0, 0);
            this.topPanel.Name = "topPanel";
            this.topPanel.Size = new System.Drawing.Size(758, 54);
            this.topPanel.TabIndex = 1;
            // 
            // usersLabel
            // 
            this.usersLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.usersLabel.Location = new System.Drawing.Point(354, 16);
            this.usersLabel.Name = "usersLabel";
            this.usersLabel.Size = new System.Drawing.Size(190, 17);
            this.usersLabel.TabIndex = 3;
            this.usersLabel.TabStop = false;
            this.usersLabel.Text = "";
            // 
            // userComboBox
            // 
            this.userComboBox.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.userComboBox.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.userComboBox.DisplayMember = "txt";
            this.userComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.userComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.userComboBox.FormattingEnabled = true;
            this.userComboBox.ItemHeight = 14;
            this.userComboBox.Location = new System.Drawing.Point(202, 13);
            this.userComboBox.Name = "userComboBox";
            this.userComboBox.Size = new System.Drawing.Size(146, 20);
            this.userComboBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.userComboBox.TabIndex = 1;
            // 
            // tasksTree
            // 
            this.tasksTree.AccessibleRole = System.Windows.Forms.AccessibleRole.Outline;
            this.tasksTree.AllowDrop = true;
            this.tasksTree.BackColor = System.Drawing.SystemColors.Window;
            // 
            // 
            // 
            this.tasksTree.BackgroundStyle.Class = "TreeBorderKey";
            this.tasksTree.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // 
            // 
            this.tasksTree.Columns.Add(this.columnMain);
            this.tasksTree.Columns.Add(this.columnPrivate);
            this.tasksTree.Columns.Add(this.columnRemind);
            this.tasksTree.Columns.Add(this.columnDone);
            this.tasksTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tasksTree.LicenseKey = "F962CEC7-CD8F-4911-A9E9-CAB39962FC1F";
            this.tasksTree.Location = new System.Drawing.Point(0, 54);
            this.tasksTree.Name = "tasksTree";
            this.tasksTree.NodesConnector = this.nodeConnector;
            this.tasksTree.NodeStyle = this.nodeStyle;
            this.tasksTree.PathSeparator = ";";
            this.tasksTree.Size = new System.Drawing.Size(758, 417);
            this.tasksTree.Styles.Add(this.nodeStyle);
            this.tasksTree.TabIndex = 2;
            this.tasksTree.Text = "advTree1";
            // 
            // columnMain
            // 
            this.columnMain.Name = "columnMain";
            this.columnMain.Width.Absolute = 40;
            // 
            // columnPrivate
            // 
            this.columnPrivate.Name = "columnPrivate";
            this.columnPrivate.Width.Absolute = 20;
            // 
            // columnRemind
            // 
            this.columnRemind.Name = "columnRemind";
            this.columnRemind.Width.Absolute = 20;
            // 
            // columnDone
            // 
            this.columnDone.Name = "columnDone";
            this.columnDone.Width.Absolute = 20;
            // 
            // nodeConnector
            // 
            this.nodeConnector.LineColor = System.Drawing.SystemColors.ControlText;
            // 
            // nodeStyle
            // 
            this.nodeStyle.Class = "";
            this.nodeStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.nodeStyle.Name = "nodeStyle";
            this.nodeStyle.TextColor = System.Drawing.SystemColors.ControlText;
            // 
            // refreshTimer
            // 
            this.refreshTimer.Tick += new System.EventHandler(this.refreshTimer_Tick);
            // 
            // CrmTasksForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(758, 471);
            this.Controls.Add(this.tasksTree);
            this.Controls.Add(this.topPanel);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "CrmTasksForm";
            this.Text = "Taken";
            this.FullInitialized += new System.EventHandler(this.CrmTasksForm_FullInitialized);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.CrmTasksForm_FormClosing);
            this.Load += new System.EventHandler(this.CrmTasksForm_Load);
            this.topPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tasksTree)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion Designer

        #region Explicit

        /// <summary>
        /// The explicit IExternalForm.Close forwards to the form's own Close.
        /// </summary>
        void IExternalForm.Close()
        {
            this.Close();
        }

        /// <summary>
        /// Name maps straight to the base control name.
        /// </summary>
        string IExternalForm.Name
        {
            get
            {
                return base.Name;
            }
            set
            {
                base.Name = value;
            }
        }

        #endregion
    }
}
