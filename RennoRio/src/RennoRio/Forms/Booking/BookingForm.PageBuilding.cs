/*
 * Builds the booking form's tab pages when the form loads, from a database query of the configured
 * pages. Outside Param mode the query is narrowed by the current user's department, priority and
 * sales or purchase rights. If no page rows come back, one insert per row of an ident table seeds
 * them, and the query is run again. Each row becomes a page paired with a tab item. In Normal mode
 * the code then walks the movable-control registry to set folders and attach handlers, applies
 * read-only or matching locks, runs any load customizer and puts every control into user mode;
 * Param mode instead enables tab reordering and sets up editing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Reflection;
using System.Collections;
using System.Linq;

using Dialogs2;
using MercatorApi;
using RennoRio._BaseClasses;
using RennoRio.GridPro;
using RennoRio.MovableControls;
using RennoRio.MovableControls.Interfaces;
using RennoRio.MovableControls.Tools;
using RennoRio.Interfaces;
using MercatorConverter;
using RennoRio.Forms.Booking.BookingClasses;
using RennoRio.Forms.Booking.BookingObjects;
using RennoRio.Engine.Cpta;
using RennoRio.ICustomizers;
using DevComponents.DotNetBar.Validator;

namespace RennoRio.Forms.Booking
{
    public partial class BookingForm : BaseForm, IFormForMovableControls, IEditMenuDelete, IEditMenuNewDuplicateDelete, Interfaces.IExchangeEmit
    {
        /// <summary>
        /// Runs as an event handler in a fixed order: fetch the page rows, seed them if there are
        /// none, build pages and tabs, then wire and lock controls. A failed query returns early,
        /// before any page is created.
        /// </summary>
        private void BuildPagesOnLoad(object sender, EventArgs e)
        {
            // The base filter comes from _Divers, flagged for Param mode; the user-based
            // conditions below are added only outside Param mode.
            string sql = _Divers.GetDeviceStatus(StringPool.GetString(4744) + moduleName, formMode == BookingFormMode.Param);
            if (formMode != BookingFormMode.Param)
            {
                // The department filter applies only when the user has a department; single quotes
                // are doubled so the value stays one SQL literal, for example ab'c becomes ab''c.
                if (Globals.CurrentUser["T_DEPT"].ToString() != "") sql += " and dept = '" + Globals.CurrentUser["T_DEPT"].ToString().Replace("'", "''") + "'";
                // Users with priority 99 or above see every page; below that a page's prio must
                // not exceed the user's, so a user at 50 sees pages at 40 and 50 but not 60.
                if (Convert.ToInt32(Globals.CurrentUser["USERPRIO"]) < 99) sql += " and prio <= " + Globals.CurrentUser["USERPRIO"].ToString() + StringPool.GetString(16911);
                // A user without the sales right or without the purchase right only gets pages
                // that do not require that right.
                if (!Convert.ToBoolean(Globals.CurrentUser["T_ESTSAIS"])) sql += " and requireSales = 0";
                if (!Convert.ToBoolean(Globals.CurrentUser["T_ESTACH"])) sql += " and requireBuy = 0";
            }

            // The filter is wrapped into the full query; in Normal mode an extra part is appended,
            // which gives the second result table read below.
            string sqlQuery = StringPool.GetString(939085) + sql + StringPool.GetString(939609);
            if (formMode == BookingFormMode.Normal)
                sqlQuery += StringPool.GetString(939644);

            // In Normal mode the query returns a second result set, and it is copied into
            // assembliesTable below. A null result ends the load with no pages built.
            DataSet SQL = Api.Zselect(Globals.RepDataValue, sqlQuery, new MercatorSqlParam("@FD", moduleName, SqlDbType.Char));
            if (SQL == null)
                return;

            if (formMode == BookingFormMode.Normal)
                assembliesTable = SQL.Tables[1].Copy();

            if (SQL.Tables[0].Rows.Count == 0)
            {
                // The second constructor argument is true; if no underlying connection is
                // available, the load stops with no pages.
                using (MercatorSqlConnection conn = new MercatorSqlConnection(Globals.RepDataValue, true))
                {
                    if (conn.Connection == null)
                        return;
                    SQL = Api.Zselect(conn, StringPool.GetString(940093));
                    if (SQL == null)
                        return;
                    // The insert statement text is taken from the first row of this query, and its
                    // table names are rewritten in the order shown before use.
                    string sqlInsertIntoColorPages = SQL.Tables[0].Rows[0][StringPool.GetString(940200)].ToString().Replace("TABS", "PAGES").Replace("SEQUENC", "SEQUENCE").
                        Replace("TABCOLORS", "PAGECOLORS");
                    // Each row of this table is one page to insert, and its columns supply the
                    // statement's parameters.
                    DataTable tabsnumber = _Divers.LoadIdentTable(moduleName);
                    using (SqlCommand command = new SqlCommand(sqlInsertIntoColorPages))
                    {
                        command.Connection = conn.Connection;
                        command.CommandTimeout = Globals.SqlTimeoutSeconds;
                        // One command is reused for every row; the parameters are cleared after
                        // each execution so the next row binds fresh values.
                        foreach (DataRow row in tabsnumber.Rows)
                        {
                            string[] listpieds = GetStringKeys();
                            string source = row["Source"].ToString().Trim();
                            // A row with an empty Source is always inserted; a row with a
                            // non-empty Source is inserted only if that source is a key of
                            // FieldListPieds or appears in the key list.
                            if (source != "")
                            {
                                if (!Globals.EngineCptaInstance.FieldListPieds.ContainsKey(source))
                                {
                                    if (!Api.StringArrayContains(listpieds, source)) continue;
                                }
                            }

                            // Every column is bound as @ColumnName, so the statement must use
                            // exactly these parameter names.
                            foreach (DataColumn _col in tabsnumber.Columns)
                            {
                                SqlParameter param = command.Parameters.AddWithValue("@" + _col.ColumnName, row[_col]);
                            }
                            Api.ZstoperrorString1 = "manage Bookig initiate tabs and pages";
                            // The first failed insert ends the loop and skips the remaining rows;
                            // the page query below still runs on whatever was inserted.
                            if (!Api.SqlExec(command))
                                break;
                            command.Parameters.Clear();
                        }
                    }
                    // The same query is rerun on the same connection to read the seeded rows;
                    // assembliesTable keeps the copy taken from the first query.
                    SQL = Api.Zselect(conn, sqlQuery, new MercatorSqlParam("@FD", moduleName, SqlDbType.Char));
                    if (SQL == null)
                        return;
                }
            }
            // Form layout stays suspended until every page is docked; each page is resumed
            // separately in the final tab loop.
            this.SuspendLayout();
            this.DoubleBuffered = true;

            if (formMode == BookingFormMode.Param)
            {
                bleuButton.Visible = false;
                // The icon resource is chosen by the first character of moduleName; for a
                // moduleName starting with 3 it reads RennoRio.Images.Colors.3-Torlevik.ico.
                Icon = new Icon(Assembly.GetExecutingAssembly().GetManifestResourceStream(String.Format("RennoRio.Images.Colors.{0}-Torlevik.ico", moduleName.Substring(0, 1))));
            }
            foreach (DataRow row in SQL.Tables[0].Rows)
            {
                IMovableTabPage page;
                // A plain BookingPage is used for versions below 870, in Param mode or when the
                // row has no flow; otherwise a flow page is built from the row's flow and padding.
                if (Globals.MercatorVersion < 870 || formMode == BookingFormMode.Param || row["flow"].ToString().TrimEnd() == "")
                    page = new BookingPage(this, formMode == BookingFormMode.Param);
                else
                    page = new MovablePageFlow(row["flow"].ToString(), row["padding"].ToString().ToPadding());
                page.SuspendLayout();

                // This placement is temporary, because each page is docked to fill the form near
                // the end of the load.
                page.Location = new Point(10, 100);
                // The page and its tab share the COLD suffix, which pairs them by name.
                page.Name = "TorlevikPage" + row["COLD"].ToString().Trim();
                page.Size = new Size(Convert.ToInt32(row["WID"]), Convert.ToInt32(row["HEI"]));

                Controls.Add((Control)page);

                if (formMode != BookingFormMode.Param)
                    TouchControls.Add((Control)page);
                BookingTabItem tab = new BookingTabItem(components, page, formMode);
                tab.Name = "TorlevikTab" + row["COLD"].ToString().Trim();
                tab._textF = row["TEXTF"].ToString().Trim();
                tab._textN = row["TEXTN"].ToString().Trim();
                tab._textE = row["TEXTE"].ToString().Trim();
                tab._textD = row["TEXTD"].ToString().Trim();
                // The caption is picked from the four language texts according to the current
                // language.
                tab.Text = Api.Iif_langue(Globals.Langue, tab._textD, tab._textE, tab._textN, tab._textF);
                tab._niveau = Convert.ToInt32(row["USERPRIO"]);
                tab._dept = row["T_DEPT"].ToString();
                // A value of O marks the page as requiring accounting or commercial management.
                tab._requireAccounting = row["USECPTA"].ToString().Trim() == "O";
                tab._requireGescom = row["USEGESCOM"].ToString().Trim() == "O";
                MovableStatic.TabAndPageColor(row, tab);
                // Padding, flow and autoscroll columns are read only for version 870 and later;
                // autoscroll is copied to the page only outside Param mode.
                if (Globals.MercatorVersion >= 870)
                {
                    tab._padding = row["padding"].ToString().ToPadding();
                    tab.setFlowDirection(row["flow"].ToString());
                    tab._autoScroll = Convert.ToBoolean(row["autoscroll"]);

                    if (formMode != BookingFormMode.Param)
                        page.AutoScroll = tab._autoScroll;
                }
                int w = pageTabs.Tabs.Add(tab);
                // The first tab added becomes selected and its page visible; every later page
                // starts hidden.
                if (pageTabs.Tabs.Count == 1)
                {
                    pageTabs.SelectedTab = tab;
                    page.Visible = true;
                }
                else
                    page.Visible = false;
            }
            if (formMode == BookingFormMode.Normal)
            {
                // The layout preference key is TABSDEFAULT followed by Smodule and is set before
                // AutomateLayout runs.
                bleuButton.PrefUserName = "TABSDEFAULT" + Smodule;
                bleuButton.AutomateLayout();
            }

            if (formMode != BookingFormMode.Param)
            {
                // A new registry is created just before MovableStatic.Begin; the control loops
                // further down read it and run only outside Param mode.
                movableControlRegistry = new Dictionary<string, Control>();
                MovableStatic.Begin(this);
            }

            if (formMode == BookingFormMode.Param)
            {
                pageTabs.CanReorderTabs = true;
                // The title joins a document-type label for the module's first digit with the rest
                // of moduleName; int.Parse needs that first character to be a digit.
                Text = MercatorController.xFunctions.xLibTypeDoc("X005", int.Parse(moduleName.Substring(0, 1)), Globals.Langue) + " --> Edit Colors" + moduleName.Substring(1) + StringPool.GetString(16911);
                MovableStatic.BeginParam(this);
            }

            if (formMode != BookingFormMode.Param)
            {
                highlighter = new Highlighter();
                highlighter.LicenseKey = "YOUR-HIGHLIGHTER-LICENSE-KEY";
            }

            if (formMode == BookingFormMode.Normal)
            {
                foreach (Control control in movableControlRegistry.Values)
                {
                    if (control is MovableFileView)
                    {
                        MovableFileView fileView = (MovableFileView)control;
                        // The base folder is the configured parameter when present and non-empty,
                        // otherwise Globals.RepData; AddBS supplies the trailing separator before
                        // the data-source values are appended.
                        fileViewInitialDirectory = Api.AddBS(Api.Iif(Globals.Params.ContainsKey(StringPool.GetString(115705)) && Globals.Params[StringPool.GetString(115705)] != "", Globals.Params[StringPool.GetString(115705)], Globals.RepData))
                            + StringPool.GetString(1344886) + DataSourceRow[StringPool.GetString(23601)].ToString().TrimEnd()
                            + StringPool.GetString(24849) + DataSourceRow["COLD"].ToString().TrimEnd();
                        fileView.SetCurrentFolder(fileViewInitialDirectory);
                    }
                    else if (control is MovableSqlFileView)
                    {
                        MovableSqlFileView sqlFileView = (MovableSqlFileView)control;
                        // The SQL file view folder starts from the Booking root and is followed by
                        // the same two data-source values.
                        sqlFileViewInitialDirectory = StringPool.GetString(24846) + Api.SqlFilePathRoots.Booking.ToString()
                            + StringPool.GetString(24849) + DataSourceRow[StringPool.GetString(23601)].ToString().TrimEnd()
                            + StringPool.GetString(24849) + DataSourceRow["COLD"].ToString().TrimEnd();
                        sqlFileView.SetCurrentFolder(sqlFileViewInitialDirectory);
                    }
                    else if (control is LinesEditor && linesEditor != null)
                    {
                        control.Visible = false;
                    }
                    else if (control is LinesEditor && linesEditor == null)
                    {
                        linesEditor = (LinesEditor)control;
                        // The action button and anaistatliee are enabled only when the lines
                        // editor sits on the first tab.
                        actionButtonX.Enabled = linesEditor.OwnerTabItem == pageTabs.Tabs[0];
                        anaistatliee.Enabled = actionButtonX.Enabled;
                        editMenuItem.Execute += linesEditor.AddLine;
                        viewMenuItem.Execute += linesEditor.InsertLine;
                        addLineButton.Execute += linesEditor.RemoveLine;
                        closeMenuItem.Execute += linesEditor.DeleteAllLines;
                    }
                    else if (control is MovableDateTimeBox)
                    {
                        MovableDateTimeBox dateBox = (MovableDateTimeBox)control;
                        if (dateBox.Source == StringPool.GetString(94200))
                            dateBox.Validated += OnDateBoxLeave;
                    }
                    else if (control is MovableTextBox)
                    {
                        MovableTextBox textBox = (MovableTextBox)control;
                        // Because && binds tighter than ||, account validation is attached to
                        // C_COMPTE for Type 1 and to F_COMPTE for Type 2.
                        if (Type == 1 && textBox.Source == "C_COMPTE" || Type == 2 && textBox.Source == "F_COMPTE")
                        {
                            textBox.Validating += OnTextBoxValidating;
                            textBox.ButtonCustomClicked += OnTextBoxValidated;
                            if (Globals.HostedInVfpFlag)
                                textBox.labelTargetSig.UpdateContent(bookingEngine.PIEDS_C[textBox.Source].ToString());
                        }
                        // The sequence type is read for every text box; text propagation to lines
                        // is attached to one source only when that type is 2, 4 or 5.
                        int sequencType = Convert.ToInt32(bookingEngine.SEQUENC[StringPool.GetString(30371)]);
                        if (textBox.Source == StringPool.GetString(69911) && (sequencType == 2 || sequencType == 4 || sequencType == 5))
                            textBox.Validated += PropagateTextToLines;
                    }
                    else if (control is MovableDoubleBox)
                    {
                        MovableDoubleBox doubleBox = (MovableDoubleBox)control;
                        // The field that triggers a refresh depends on Type: one source for types
                        // up to 2, another for type 3.
                        if (Type <= 2 && doubleBox.Source == StringPool.GetString(62139))
                            doubleBox.Validated += OnRefreshRequested;
                        else if (Type == 3 && doubleBox.Source == StringPool.GetString(25919))
                            doubleBox.Validated += OnRefreshRequested;
                    }
                    else if (control is MovableComboTree)
                    {
                        MovableComboTree comboTree = (MovableComboTree)control;
                        if (comboTree.Source == StringPool.GetString(142897))
                        {
                            comboTree.LostFocus += OnComboTreeLeave;
                            // Highlight updates are attached only when the engine is editable and
                            // its Type is between 1 and 4.
                            if (!bookingEngine.ReadOnly && bookingEngine.Type >= 1 && bookingEngine.Type <= 4)
                                comboTree.SelectedValueChanged += UpdateComboTreeHighlight;
                        }
                        else if (comboTree.Source == StringPool.GetString(33641))
                        {
                            comboTree.LostFocus += MarkLinesDirtyOnComboChange;
                            if (!bookingEngine.ReadOnly && bookingEngine.Type >= 1 && bookingEngine.Type <= 4)
                                comboTree.SelectedValueChanged += UpdateComboTreeHighlight;
                        }
                    }
                    else if (control is MovableComboBox)
                    {
                        MovableComboBox comboBox = (MovableComboBox)control;
                        if (comboBox.Source == "COMPTECOMPTABLE")
                            comboBox.SelectedValueChangedAfterValidated += OnComboSelectedValueChanged;
                        else if (comboBox.Source == "COMPTETIERS")
                            comboBox.SelectedValueChangedAfterValidated += OnComboBoxValidated;
                    }
                }
            }

            // Each page is brought to the front, docked to fill the form and resumed, and the form
            // layout is resumed afterwards.
            foreach (BookingTabItem tab in pageTabs.Tabs)
            {
                tab.Page.BringToFront();
                tab.Page.Dock = DockStyle.Fill;
                tab.Page.ResumeLayout(false);
            }
            this.ResumeLayout(false);

            if (Mode == BookingFormMode.Normal)
            {
                Icon = new Icon(Assembly.GetExecutingAssembly().GetManifestResourceStream(String.Format("RennoRio.Images.Colors.{0}-Torlevik.ico", Type)));
                UpdateCaption();
                // The up-down control is shown only when a current key exists.
                updown.Visible = !string.IsNullOrEmpty(currentKey);
            }

            if (Mode == BookingFormMode.Normal && linesEditor != null)
            {
                // VAT codes are reloaded first, then the account handler is called once with null
                // arguments to apply the current account state.
                linesEditor.ReloadVatCodes(true);
                OnComboSelectedValueChanged(null, null);
                if (linesEditor.GridGen.Columns.Contains("debit"))
                {
                    if (linesEditor.GridGen.Columns["debit"] is GridPro.DataGridViewDoubleTextBoxColumn)
                        ((GridPro.DataGridViewDoubleTextBoxColumn)linesEditor.GridGen.Columns["debit"]).AutoRoundValuesWhenDisplayFormatChanges = true;
                }

            }

            if (formMode == BookingFormMode.Normal)
            {
                // A VAT-on-cash block disables the action button, whatever the lock checks below
                // decide.
                if (bookingEngine.blockVatCash) actionButtonX.Enabled = false;
                // Read-only mode locks validation, actions and the grid. It takes precedence over
                // the matching-block field locks and the regime-change subscription that follow.
                if (bookingEngine.IsReadOnlyMode)
                {
                    valider.Enabled = false;
                    actionButtonX.Enabled = false;
                    if (linesEditor != null)
                        linesEditor.GridGen.ReadOnly = true;
                }
                else if (bookingEngine.blockModifHeaderMatching)
                {
                    string[] sources = new string[] { "COMPTETIERS", "C_COMPTE1", "COMPTECOMPTABLE" };
                    // When matching blocks the header, the third-party and account fields become
                    // read-only. The type-specific account is added: C_COMPTE for type 1 and
                    // F_COMPTE for type 2.
                    if (bookingEngine.Type == 1) sources = Api.StringArrayAdd(sources, "C_COMPTE");
                    else if (bookingEngine.Type == 2) sources = Api.StringArrayAdd(sources, "F_COMPTE");
                    foreach (string source in sources)
                    {
                        IEnumerable<Control> l = FindMovableControlsBySource(source);
                        foreach (Control ctrl in l)
                        {
                            ((IMovableControlReadOnlyReadOnlyOri)ctrl).ReadOnly = true;
                        }
                    }
                }
                else if (bookingEngine.Type <= 2)
                    bookingEngine.RegimeChangedByCustomerSupplier += OnRegimeChangedByCustomerSupplier;

                // The validate button is configured only under the multi-user lock flag and when
                // the parameter is a positive integer, so 2 configures it and 0 does not.
                if (bookingEngine.MultiUserLockFlag)
                {
                    if (Globals.ParamsMap.ContainsKey("CondCmsLigneTiersAutomatic"))
                    {
                        if (Globals.ParamsMap["CondCmsLigneTiersAutomatic"] != "")
                        {
                            if (int.Parse(Globals.ParamsMap["CondCmsLigneTiersAutomatic"]) > 0)
                                ConfigureValidateButton();
                        }
                    }
                }

                // Without line data anaistatliee is disabled; otherwise the analysis and emit
                // commands depend on licensed options, and emit is also disabled for Type above 2.
                if (bookingEngine.LIGNES_C == null)
                    anaistatliee.Enabled = false;
                else
                {
                    if (!Globals.OptionsValue.Contains("Books.BookPayesS i Anals"))
                        anaButton.Enabled = false;
                    if (!Globals.OptionsValue.Contains("Books.Stats Charges/Immob.") || bookingEngine.Type > 2)
                        emitMenuItem.Enabled = false;
                }

                // The customizer runs after all locks and handlers are set, so it sees and can
                // change the final state.
                if (bookingEngine.CustomizerObject != null && bookingEngine.CustomizerObject is IFormLoadCustomizer)
                {
                    IFormLoadCustomizer customizer = (IFormLoadCustomizer)bookingEngine.CustomizerObject;
                    customizer.FormLoadCustomize(this);
                }

                // The loaded event is raised after customization and before the controls switch to
                // user mode.
                bookingEngine.RaiseBookingFormLoaded();

                // Each registered control gets OnAfterRead before UserMode is turned on.
                foreach (Control control in movableControlRegistry.Values)
                {
                    IMovableControl iscript = (IMovableControl)control;
                    iscript.OnAfterRead(new EventArgs());
                    iscript.UserMode = true;
                }

                // When dates are locked, prefUserName is cleared.
                if (Convert.ToBoolean(bookingEngine.SEQUENC["LOCKDATES"]))
                    prefUserName = null;
            }

            if (formMode != BookingFormMode.Param)
            {
                // Touch handling covers the tab strip and the registered rectangles and group
                // boxes, in addition to the pages added earlier.
                TouchControls.Add(pageTabs);
                foreach (Control movableControl in movableControlRegistry.Values)
                {
                    if (movableControl is MovableRectangle || movableControl is MovableGroupBox)
                        TouchControls.Add(movableControl);
                }
            }
        }
    }
}
