/*
 * Lets a user edit budget amounts per account code and section for one fiscal exercise of one top
 * project, then saves them to the database in a single transaction. The constructor picks the code
 * source `_Sig` and its search filter from the plan number. Load builds `_DataTableDest`, binds it
 * to the grid, and builds `_Sections` from the period table filtered on the exercise plus one
 * blank row. Rows come from typing, the search button, a database import or a file import. Each
 * path fills a row through `CopyPacCharacteristicInAnAnalyticalCoding`, which sets title, bold
 * flag, sign and a looked-up amount. `_DataChanged`, `_DataSaved` and the row states decide
 * whether closing or re-importing asks for confirmation.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using MercatorApi;
using MercatorController;
using MercatorImporter;
using RennoRio.Sig;
using RennoRio;
using RennoRio.BoutonsPro;
using RennoRio.GridPro;
using RennoRio._BaseClasses;
using RennoRio.Interfaces;
using Dialogs2;

namespace RennoRio.Forms.Accounting
{
    /// <summary>
    /// Accounting budget detail to import in database in one exercice
    /// </summary>
    public class AccountingBudgetForm : BaseForm, IFileMenuExport, IFileMenuImport 
    {
        /// <summary>
        /// Top project key passed through from the constructor. It is the last argument of every
        /// amount lookup and the first format argument of the import and save queries.
        /// </summary>
        private string _TopProject;
        /// <summary>
        /// Plan number. Zero selects the general module with no search filter; any other value
        /// selects the analytic module filtered on `PLAA`. It also decides which `NumPlan` clause
        /// the import and save queries keep.
        /// </summary>
        private int _NumPlan;
        /// <summary>
        /// Exercise number. It filters `_Sections` and is left-padded to 3 characters when building
        /// section keys, the bold-row lookup key and the save query.
        /// </summary>
        private int _NumExercice;
        /// <summary>
        /// Grid data source, created in Load with columns `PLCLE`, `LIAA`, `LIBELLE`, `PLPM1`,
        /// `PLCLE_BOLD` and `PLSIGNE`. Every edit, import and save works on this table.
        /// </summary>
        private DataTable  _DataTableDest;
        /// <summary>
        /// Code source chosen by the constructor. Its `Letter1` prefix names the columns read from
        /// a found record, and its `Module` is part of the lookup table name `"LIAA" + Module`.
        /// </summary>
        private SigBase  _Sig;
        /// <summary>
        /// Filter passed to every `_Sig` search: empty for plan 0, otherwise `"PLAA= n "` for plan
        /// n.
        /// </summary>
        private string _SearchFilter;
        /// <summary>
        /// Section list for the `LIAA` combo. It holds the periods of `_NumExercice` followed by
        /// one reset row, so an empty section value still has an entry.
        /// </summary>
        private DataTable _Sections;
        /// <summary>
        /// Needed because rows taken out with `Rows.Remove` or `Rows.Clear` leave no row state
        /// behind for `_ExitHasChanges` to find.
        /// </summary>
        private bool _DataChanged;  // For new or deleted rows
        /// <summary>
        /// Set only after a successful commit. It makes `_ExitHasChanges` return false so the close
        /// that follows the save is not questioned.
        /// </summary>
        private bool _DataSaved;    // For cancel and confirm button in case of Exit after changes      
        // Essential for solving problem with "ENTER" key
        private DataGridViewColumn _LastColumnValidatedInCaseOfAnEnterKey;
        
        private System.ComponentModel.IContainer components = null;
        private BleuPro panel1;
        private ButtonXPro btValider;
        private ButtonXPro btAnnuler;
        /// <summary>
        /// Menu button whose sub-items are the database import, zero-all, export and file import
        /// actions, wired in `InitializeComponent`.
        /// </summary>
        private ButtonXPro buttonX3;
        /// <summary>
        /// Menu button whose sub-items remove, insert, add and clear grid rows.
        /// </summary>
        private ButtonXPro buttonX2;
        #region context menu
        private ButtonItemPro btRemove;
        private ButtonItemPro btInsert;
        private ButtonItemPro btAjouter;
        private ButtonItemPro btClear;
        #endregion
        /// <summary>
        /// Grid bound to `_DataTableDest`. Its columns are created in Load, not here, because
        /// `AutoGenerateColumns` is turned off.
        /// </summary>
        private DataGridViewXPro grid;
        private ButtonItemPro btImportMercator;
        private ButtonItemPro btZero;
        private ButtonItemPro btExports;
        private ButtonItemPro btImport;
        // For EditingControlShowing
        private object _ValueBackupForSpaceKey = DBNull.Value;

        #region Build and Destroy

        /// <summary>
        /// `champ` becomes the top project and `lib_ex` is appended to the window title.
        /// `InitializeComponent` runs first, so the title set here replaces the one it assigns.
        /// </summary>
        public AccountingBudgetForm(string champ, int num_plan, int num_ex,string lib_ex)
        {
            _TopProject           = champ;
            _NumPlan              = num_plan;
            _NumExercice          = num_ex;
            InitializeComponent();
            // The minimum size is applied only at run time so the designer can lay the form out
            // freely.
            if (!Globals.DesignModeFlag)
            {
                MinimumSize      = new Size(600, 400);
            }
            Text = _Divers.Iif_langue(Globals.Langue, "Analytical", "Analytical", "Analytische") + " " + lib_ex;
            
            // Plan 0 returns early with the general module and an empty filter. Every other plan
            // falls through to the analytic module with a `PLAA` filter; for example plan 3 gives
            // `"PLAA= 3 "`.
            if (num_plan == 0)
            {
                _Sig     = _SigsStatic.SigByModule(_SigEnum.GEN);
                _SearchFilter  = "";   
                return;
            }
            _Sig  = _SigsStatic.SigByModule(_SigEnum.ANA);
            _SearchFilter = "PLAA= " + num_plan + " ";
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Entry point. After `ValidateHasRows` passes, it asks for the column, plan slot and
        /// exercise through a selection dialog and opens the form only on OK. The column value
        /// becomes the top project, the slot value becomes the plan, and the table value and text
        /// become the exercise number and its title.
        /// </summary>
        public static void ShowStatic()
        {
            if (!_Divers.ValidateHasRows()) { return; }
            using (ColumnSelectionDialog dialog = new ColumnSelectionDialog())
            {
                dialog.ShowDialog(Globals.iw);
                if (dialog.DialogResult != DialogResult.OK) { return; }
                AccountingBudgetForm form = new AccountingBudgetForm(dialog.columnComboBox.SelectedValue.ToString(),
                                                                     Convert.ToInt32(dialog.slotComboBox.SelectedValue),
                                                                     Convert.ToInt32(dialog.tableComboBox.SelectedValue),
                                                                     dialog.tableComboBox.Text);
                // The form is shown modeless and owned by the main window. The `using` block
                // disposes only the dialog, after its selections have been read.
                form.Show(Globals.ScreenWindow);
            }
        }
        #endregion

        #region Events
        private void AccountingBudget_Load(object sender, EventArgs e)
        {            
            // Builds the edit table, the grid columns, the section list and the grid event hooks.
            // Everything here depends on the controls that `InitializeComponent` created.
            _DataTableDest = new DataTable();

            DataColumn champ   = _DataTableDest.Columns.Add("PLCLE", typeof(string));
            DataColumn section = _DataTableDest.Columns.Add("LIAA", typeof(string));
            DataColumn titre   = _DataTableDest.Columns.Add("LIBELLE", typeof(string));
            
            DataColumn montant = _DataTableDest.Columns.Add("PLPM1", typeof(double));
            DataColumn bold    = _DataTableDest.Columns.Add("PLCLE_BOLD", typeof(bool));            
            DataColumn signe   = _DataTableDest.Columns.Add("PLSIGNE", typeof(string));          

            // Starts with one reset row so the grid always has a row to type in. `AcceptChanges`
            // marks it Unchanged, so an untouched form is not reported as changed on close.
            DataRow nouveau = _DataTableDest.NewRow();
            Api.DataRowResetContent(nouveau);
            _DataTableDest.Rows.Add(nouveau);
            _DataTableDest.AcceptChanges();

            // Automatic column generation is off, so only the columns added below appear. Hidden
            // columns are still needed to carry the bold flag and the sign.
            grid.AllowRupture = false;
            grid.AllowFilter = false;
            grid.AutoGenerateColumns = false;
            grid.AllowUserToAddRows = false;
            grid.DataSource = _DataTableDest;
            grid.RemoveDbNullBeforeValidated = true;
            grid.ColumnsSortable = false;
            grid.IgnoreAutoDim  = true;

            DataGridViewUpperCaseTextBoxColumn plcle = new DataGridViewUpperCaseTextBoxColumn();
            plcle.Name = "PLCLE";
            plcle.HeaderText = Api.Iif_langue(Globals.Langue, "Analytical code", "Code analytique", "Analytical code");
            plcle.Width = 90;
            plcle.DataPropertyName = "PLCLE";
            grid.Columns.Add(plcle);
            
            // Search button column. Its image is switched per row by `search_BeforeCellPaint`, and
            // clicks on it are handled in `grid_CellSuperClick`.
            DataGridViewHidableButtonXColumn __search = new DataGridViewHidableButtonXColumn();
            __search.Name = "...";
            __search.HeaderText = String.Empty;
            __search.Image = Resources2._catch;
            __search.Width = 34;
            int rupture = grid.Columns.Add(__search);
            // Removing the handler before adding it keeps a single subscription if Load runs more
            // than once.
            __search.BeforeCellPaint -= new EventHandler<DevComponents.DotNetBar.Controls.BeforeCellPaintEventArgs>(search_BeforeCellPaint);
            __search.BeforeCellPaint += new EventHandler<DevComponents.DotNetBar.Controls.BeforeCellPaintEventArgs>(search_BeforeCellPaint);

            // The title is filled only from the code lookup, so the column is read-only and grey.
            int libelle           = grid.Columns.Add("LIBELLE", Api.Iif_langue(Globals.Langue, "Title", "Libellé titre", "Title"));
            grid.Columns["LIBELLE"].Width    = 200;            
            grid.Columns["LIBELLE"].DataPropertyName = "LIBELLE";              
            grid.Columns["LIBELLE"].ReadOnly = true;
            grid.Columns["LIBELLE"].DefaultCellStyle.ForeColor = System.Drawing.Color.Gray;

            
           // `Clone` copies only the structure, so the rows for `PACLE` equal to the exercise are
           // imported one by one.
           _Sections = Globals.CptaPeriodesNoOpenTable.Clone();

           foreach (DataRow dr in Globals.CptaPeriodesNoOpenTable.Select(String.Format("PACLE = {0}", _NumExercice)))
           {
               _Sections.ImportRow(dr);
           }

        
           // The reset row is added last. `NextMoreLeft` relies on this order: stepping past the
           // final period lands on it.
           DataRow nouvelle_ss = _Sections.NewRow();
           Api.DataRowResetContent(nouvelle_ss);
           _Sections.Rows.Add(nouvelle_ss);

           // The combo shows `Code` but stores `Valeur` in `LIAA`. That stored value is appended
           // to the padded code to build the amount lookup key.
           DevComponents.DotNetBar.Controls.DataGridViewComboBoxExColumn list = new DevComponents.DotNetBar.Controls.DataGridViewComboBoxExColumn();
           list.Name = "LIAA";
           list.HeaderText = Api.Iif_langue(Globals.Langue, "Section", "Section", "Section");
           list.DataPropertyName = "LIAA";
           list.DisplayMember = "Code";
           list.ValueMember = "Valeur";
           list.DataSource = _Sections;
           list.Width = 130;
           list.DropDownStyle = ComboBoxStyle.DropDownList;
            
           grid.Columns.Add(list);

           // Amount column, formatted with the accounting picture. An increment of 0 stops the
           // column from stepping the value.
           DataGridViewDoubleTextBoxColumn val = new DataGridViewDoubleTextBoxColumn();
           val.Name = "PLPM1";
           val.HeaderText = Api.Iif_langue(Globals.Langue, "Amount", "Valeur", "Wert");
           val.Width = 85;
           val.DisplayFormat = Globals.PictCpta;
           val.DataPropertyName = "PLPM1";
           val.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
           val.Increment = 0;
           int idxAddedElement0 = grid.Columns.Add(val);
           
            // Hidden bold flag. `grid_RowPostPaint` reads it to lock the section cell, and
            // `btValider_Click` uses rows through it indirectly via the amount sign.
            int idxAddedElement1 = grid.Columns.Add("PLCLE_BOLD"  ,"PLCLE_BOLD");
            grid.Columns["PLCLE_BOLD"].Visible = false;
            grid.Columns["PLCLE_BOLD"].DataPropertyName = "PLCLE_BOLD";

            // Hidden sign. "A" negates the looked-up amount on display, and the save multiplies by
            // the same sign again.
            int idxAddedElement3 = grid.Columns.Add("PLSIGNE","PLSIGNE");
            grid.Columns["PLSIGNE"].Visible = false;
            grid.Columns["PLSIGNE"].DataPropertyName = "PLSIGNE";

            grid.CellSuperClick             += new CellSuperClickHandler(grid_CellSuperClick);
            grid.CellValidated              += new DataGridViewCellEventHandler(grid_CellValidated);
            // The enter-key path calls the overload whose arguments carry `BlockEnterStop`, so a
            // failed code lookup can keep focus on the code cell.
            this.grid.CellValidatedForEnterPressed = new DataGridViewXPro.DataGridViewCellEventHandlerForEnterStop(this.grid_CellValidated);

            
            // `CellValueChanged` records the edited column. `grid_CellValidated` acts only when
            // the validated column matches that record.
            grid.CellValueChanged           += new DataGridViewCellEventHandler(grid_CellChanged);
            grid.RowPostPaint               += new DataGridViewRowPostPaintEventHandler(grid_RowPostPaint);
        
            grid.EditingControlShowing      +=new DataGridViewEditingControlShowingEventHandler(grid_EditingControlShowing);
            // Grid key hooks routed to the same add, insert, delete and clear methods that the row
            // menu uses.
            grid.lastRowDownHandler          = new EventHandler(AddRow);
            grid.ctrlMouseKeyHandler         = new EventHandler(InsertRow);
            grid.ctrlBackspaceHandler        = new EventHandler(DeleteRow);
            grid.ctrlYHandler                = new EventHandler(ClearAllRows);
            grid.AutoEnterPressed = true;
            // Automatic moving on Enter skips the search button and the read-only title column.
            grid.AutoEnterPressedIgnoredColumns = new DataGridViewColumn[] { __search, grid.Columns["LIBELLE"] };
            grid.OnStandardColumnsCreated();
            panel1.AutomateLayout(); // After all buttons creation
        }

        /// <summary>
        /// Closing with unsaved changes asks for confirmation; a No answer cancels the close.
        /// </summary>
        private void Budget_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (_ExitHasChanges())
            {
                if (!Dialogs.AnswerYesNo(Api.Iif_langue(Globals.Langue, 8)))
                {
                    e.Cancel    = true;
                }
            }            
        }

        /// <summary>
        /// Returns false once saved, or when the save button is disabled, since nothing could be
        /// saved then. It checks `_DataChanged` before scanning for Added or Modified rows.
        /// </summary>
        private bool _ExitHasChanges()
        {
            if (_DataSaved || !btValider.Enabled) { return false; }
            if (_DataChanged) { return true; } // First check because it avoids the loop
            foreach (DataRow row in _DataTableDest.Rows)
            {
                if (row.RowState == DataRowState.Added || row.RowState == DataRowState.Modified) { return true;} 
            }
            return false;
        }
       
        /// <summary>
        /// Runs after each row paints. Rows flagged bold get a read-only section cell, matching
        /// `CopyPacCharacteristicInAnAnalyticalCoding`, which clears the section for bold rows.
        /// </summary>
        private void grid_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            DataGridViewCell cbc = grid.Rows[e.RowIndex].Cells["LIAA"];
            cbc.ReadOnly = Convert.ToBoolean(grid.Rows[e.RowIndex].Cells["PLCLE_BOLD"].Value);
        }

        /// <summary>
        /// The button image tells the user what a click will do. It shows `zoom` when the code is
        /// empty, meaning a click opens a search, and `_catch` when a code is present, meaning a
        /// click shows that record.
        /// </summary>
        void search_BeforeCellPaint(object sender, DevComponents.DotNetBar.Controls.BeforeCellPaintEventArgs e)
        {
            DataGridViewHidableButtonXColumn c = sender as DataGridViewHidableButtonXColumn;
            if (c != null)
            {
                if (c.Name == "...")
                {
                    if (grid.Rows[e.RowIndex].Cells["PLCLE"].Value == null || grid.Rows[e.RowIndex].Cells["PLCLE"].Value.ToString().Trim() == "")
                    {
                        c.Image = Resources2.zoom;
                    }
                    else
                    {
                        c.Image = Resources2._catch;
                    }
                }
            }            
        }
       
        /// <summary>
        /// Handles clicks on the search button column only. Clicks on headers and row headers,
        /// where the index is -1, are ignored.
        /// </summary>
        private void grid_CellSuperClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex > -1)
            {
                if (e.RowIndex > -1)
                {
                    if (grid.Columns[e.ColumnIndex].Name == "...")
                    {
                        if (grid.Columns.Contains("PLCLE"))
                        {
                            // An empty code opens `Search2` with the plan filter. A hit fills the
                            // row; no hit resets it.
                            if (grid.Rows[e.RowIndex].Cells["PLCLE"].Value.ToString().Trim() == "")
                            {
                                DataRow rPack1 = _Sig.Search2(_SearchFilter);
                                DataRow rInCell = _DataTableDest.Rows[e.RowIndex];
                                if (rPack1 != null)
                                {
                                    CopyPacCharacteristicInAnAnalyticalCoding(rInCell, rPack1);
                                }
                                else
                                {
                                    SetEmptyAnalyticalCoding(rInCell);
                                }
                                // The row is repainted so the button image and the section lock
                                // follow the new values.
                                grid.InvalidateRow(e.RowIndex);
                                return;
                            }
                            else
                            {
                                // With a code present, the button shows the existing record
                                // instead of searching.
                                _Sig.Show(grid.Rows[e.RowIndex].Cells["PLCLE"].Value.ToString().Trim());
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Wraps a plain validation event in enter-pressed arguments so both paths share one
        /// handler. Any `BlockEnterStop` set on this temporary object is discarded.
        /// </summary>
        private void grid_CellValidated(object sender, DataGridViewCellEventArgs e)
        {
            this.grid_CellValidated(sender, new RennoRio.GridPro.DataGridViewCellEventArgsForEnterPressed(e.ColumnIndex, e.RowIndex));
        }
        /// <summary>
        /// Looks up the code only when the code cell was changed since the last validation, so
        /// tabbing through an unchanged cell does nothing. A code ending in `*` with a numeric
        /// prefix is an amount shortcut for the row above.
        /// </summary>
        private void grid_CellValidated(object sender, RennoRio.GridPro.DataGridViewCellEventArgsForEnterPressed e)
        {
            if (e.ColumnIndex > -1)
            {
                if (e.RowIndex > -1)
                {
                    if (grid.Columns[e.ColumnIndex].Name == "PLCLE")
                    {
                        if (_LastColumnValidatedInCaseOfAnEnterKey == grid.Columns[e.ColumnIndex])
                        {
                            string champ = grid.Rows[e.RowIndex].Cells["PLCLE"].Value.ToString().TrimEnd();
                            // Specific for accelerator character
                            if (champ.EndsWith("*"))
                            {
                                double d;
                                // Shortcut example: typing `150*` in row 3 writes 150 into the
                                // amount of row 2. If the current row is the first row, or the
                                // prefix is not numeric, the text falls through and is looked up
                                // as an ordinary code.
                                if (champ.Length > 1)
                                {
                                    if (Api.IsNumericOrDot(champ.Substring(0, champ.Length - 1).Trim()))
                                    {
                                        if (e.RowIndex > 0)
                                        {
                                            if (grid.Columns.Contains("PLPM1"))
                                            {
                                                if (double.TryParse(champ.Substring(0, champ.Length - 1).Trim(), out d))
                                                {
                                                    // The amount of the row above is held in the backup
                                                    // field during the nested validation, and the
                                                    // field's previous content is restored afterwards.
                                                    object o = _ValueBackupForSpaceKey;
                                                    _ValueBackupForSpaceKey = grid.Rows[e.RowIndex - 1].Cells["PLPM1"].Value;
                                                    grid.Rows[e.RowIndex - 1].Cells["PLPM1"].Value = d;
                                                    _LastColumnValidatedInCaseOfAnEnterKey = grid.Columns["PLPM1"];
                                                    // This nested validation is for the amount cell, so
                                                    // its only effect is to clear the last-changed
                                                    // marker.
                                                    grid_CellValidated(sender, new DataGridViewCellEventArgs(grid.Columns["PLPM1"].Index, e.RowIndex - 1));
                                                    _ValueBackupForSpaceKey = o;
                                                    // The code cell of the current row is set to the
                                                    // restored backup value, so the shortcut text does
                                                    // not stay as a code.
                                                    grid.Rows[e.RowIndex].Cells["PLCLE"].Value = _ValueBackupForSpaceKey;
                                                    e.BlockEnterStop = true; // So that the focus stays on PLCLE cell
                                                    return;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            DataRow rInCell = _DataTableDest.Rows[e.RowIndex];
                            if (champ != "")
                            {
                                // `Search` receives the typed code, the plan filter and this form.
                                // A null result resets the row and keeps focus on the code cell.
                                DataRow rPack1 = _Sig.Search(champ, _SearchFilter, this);
                                if (rPack1 == null)
                                {
                                    e.BlockEnterStop = true; // So that the focus stays on PLCLE cell
                                    SetEmptyAnalyticalCoding(rInCell);
                                }
                                else
                                {
                                    CopyPacCharacteristicInAnAnalyticalCoding(rInCell, rPack1);
                                }
                            }
                            else
                            {
                                // An emptied code also resets title, section, bold flag and
                                // amount, so no stale amount stays on the row.
                                SetEmptyAnalyticalCoding(rInCell);
                            }
                            grid.InvalidateRow(e.RowIndex);
                        }
                    }
                }
            }
            // Cleared on every validation, so the next validation acts only after a fresh change.
            _LastColumnValidatedInCaseOfAnEnterKey = null; // On sort
        }

        /// <summary>
        /// Records which column was last edited. `grid_CellValidated` compares against this to
        /// decide whether a code lookup is needed.
        /// </summary>
        private void grid_CellChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex > -1)
            {
                if (e.RowIndex > -1)
                {
                    _LastColumnValidatedInCaseOfAnEnterKey = grid.Columns[e.ColumnIndex];
                }                
            }
        }
        #endregion Events


        #region Appearece grid
        /// <summary>
        /// Editing controls are reused between cells, so each handler is removed before being added
        /// to keep one subscription per control. The section combo gets the amount refresh; the
        /// code text box gets the space-key handler.
        /// </summary>
        private void grid_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            if (e.Control is DevComponents.DotNetBar.Controls.ComboBoxEx)
            {
                if (grid.Columns[grid.CurrentCell.ColumnIndex].Name == "LIAA")
                {
                    DevComponents.DotNetBar.Controls.ComboBoxEx c = (DevComponents.DotNetBar.Controls.ComboBoxEx)e.Control;
                    c.SelectedValueChanged -= new EventHandler(me_SelectedValueChanged);
                    c.SelectedValueChanged += new EventHandler(me_SelectedValueChanged);
                    return;
                }
            }
            if (e.Control is TextBox)
            {
                if (grid.Columns[grid.CurrentCell.ColumnIndex].Name == "PLCLE")
                {
                    TextBox c = (TextBox)e.Control;
                    c.KeyPress -= new KeyPressEventHandler(me_KeyPress);
                    c.KeyPress += new KeyPressEventHandler(me_KeyPress);   
                }
            }
        }
        /// <summary>
        /// A space in the code cell of any row except the first copies the code of the row above
        /// instead of inserting a space, then sends TAB so focus leaves the cell.
        /// </summary>
        private void me_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == ' ')
            {
                if (grid.CurrentRow != null)
                {
                    if (grid.CurrentRow.Index > 0)
                    {
                        e.Handled = true;
                        grid.Rows[grid.CurrentRow.Index].Cells["PLCLE"].Value = grid.Rows[grid.CurrentRow.Index - 1].Cells["PLCLE"].Value;
                        System.Windows.Forms.SendKeys.Send("{TAB}");
                    }
                }
            }
        }
        /// <summary>
        /// When the section changes, the amount is looked up again. The key is the code padded to
        /// 10 characters followed by the selected section value. Sign "A" negates the result, and
        /// it is rounded to `DEC_DEV_C` decimals.
        /// </summary>
        private void me_SelectedValueChanged(object sender, EventArgs e)
        {
            DevComponents.DotNetBar.Controls.ComboBoxEx c = (DevComponents.DotNetBar.Controls.ComboBoxEx)sender;
            string asso_type     = grid.Rows[grid.CurrentRow.Index].Cells["PLSIGNE"].Value.ToString();
            string code          = grid.Rows[grid.CurrentRow.Index].Cells["PLCLE"].Value.ToString();
            DataGridViewCell gc1 = grid.Rows[grid.CurrentRow.Index].Cells["PLPM1"];
            gc1.Value            = Math.Round((asso_type == "A" ? -1 : 1) *
                                             xFunctions.xLookUpDouble("Amount", "LIAA" + _Sig.Module.ToString(), code.PadRight(10) + c.SelectedValue.ToString(), _TopProject), Globals.DEC_DEV_C);

        }
        #endregion Appearece grid


        #region SetEmptyRow & SetPasRow3
        /// <summary>
        /// Resets the displayed fields and the amount to 0. `PLSIGNE` is left unchanged.
        /// </summary>
        private void SetEmptyAnalyticalCoding(DataRow rInCell)
        {
            Api.SmartReplace(rInCell,"PLCLE" ,"");
            Api.SmartReplace(rInCell,"LIBELLE" , "");           
            Api.SmartReplace(rInCell,"LIAA", "");
            Api.SmartReplace(rInCell,"PLCLE_BOLD", false);
            Api.SmartReplace(rInCell,"PLPM1" , 0);
        }
        /// <summary>
        /// Fills a row from a found record, using columns named by the `_Sig.Letter1` prefix. The
        /// title uses the language-specific column when it exists and is not empty; otherwise it
        /// uses the base title column. The bold flag is false when the record has no bold column.
        /// </summary>
        private void CopyPacCharacteristicInAnAnalyticalCoding(DataRow rInCell, DataRow rInPac)
        {
            string code         = rInPac[_Sig.Letter1 + "CLE"].ToString();
            Api.SmartReplace(rInCell, "PLCLE", code);
            Api.SmartReplace(rInCell, "LIBELLE", rInPac.Table.Columns.Contains(_Sig.Letter1 + "LEA" + Globals.Langue) && rInPac[_Sig.Letter1 + "LEA" + Globals.Langue].ToString()!="" ? rInPac[_Sig.Letter1 + "LEA" + Globals.Langue] : rInPac[_Sig.Letter1 + "LEA"]);
            bool bold = rInPac.Table.Columns.Contains(_Sig.Letter1 + "BLD") ? Convert.ToBoolean(rInPac[_Sig.Letter1 + "BLD"]) : false;
            Api.SmartReplace(rInCell, "PLCLE_BOLD", bold);            
            string section           = rInCell["LIAA"].ToString();
            // The sign comes from `CPASSO` for the general module only; analytic codes are always
            // treated as "A".
            string asso_type         = _Sig.Module == _SigEnum.GEN ? rInPac["CPASSO"].ToString() : "A";
            Api.SmartReplace(rInCell, "PLSIGNE", asso_type);
            // Bold rows have no section, and the amount is looked up at exercise level. Example:
            // code "60", exercise 5 gives the key "60" padded to 10, then "  5", then one space.
            if (bold)
            {
                Api.SmartReplace(rInCell, "LIAA", "");
                Api.SmartReplace(rInCell, "PLPM1", Math.Round((asso_type == "A" ? -1 : 1) *
                             xFunctions.xLookUpDouble("Amount", "LIAA" + _Sig.Module.ToString(), code.PadRight(10) + _NumExercice.ToString().PadLeft(3) + " ", _TopProject), Globals.DEC_DEV_C));
                return;
            }
            // A section already present on the row is kept, and its amount is looked up with key
            // code padded to 10 plus the section.
            if (section != "")
            {
                Api.SmartReplace(rInCell, "PLPM1", Math.Round((asso_type == "A" ? -1 : 1) *
                             xFunctions.xLookUpDouble("Amount", "LIAA" + _Sig.Module.ToString(), code.PadRight(10) + section, _TopProject), Globals.DEC_DEV_C));
                return;
            }
            // With no section yet, `NextMoreLeft` proposes one. The amount is then looked up for
            // that section.
            section = NextMoreLeft(rInCell, code);
            Api.SmartReplace(rInCell, "LIAA", section);
            Api.SmartReplace(rInCell, "PLPM1", Math.Round((asso_type == "A" ? -1 : 1) *
                         xFunctions.xLookUpDouble("Amount", "LIAA" + _Sig.Module.ToString(), code.PadRight(10) + section, _TopProject), Globals.DEC_DEV_C));
        }

        /// <summary>
        /// Proposes a section for a new row. When the row above has the same code and a section, it
        /// returns the section that follows that one in `_Sections`. Otherwise it returns the first
        /// entry, which is the first period, or the reset row when the exercise has no periods.
        /// </summary>
        private string NextMoreLeft(DataRow rInCell, string code)
        {
            int idx = Api.DataRowIndexInDataTable(rInCell);
            if (idx <= 0
                || _DataTableDest.Rows[idx - 1]["LIAA"].ToString() == ""
                || _DataTableDest.Rows[idx - 1]["PLCLE"].ToString() != code)
            {
                return _Sections.Rows[0]["Valeur"].ToString();
            }
            // The previous row's stored value is matched against the `Code` column. No match falls
            // back to the first entry.
            DataRow[] tr = _Sections.Select(String.Format("Code='{0}'", _DataTableDest.Rows[idx - 1]["LIAA"]));
            if (tr.Length == 0)
            {
                return _Sections.Rows[0]["Valeur"].ToString();
            }
            int i = Api.DataRowIndexInDataTable(tr[0]);
            // Example: the previous section is at index 2 of 5 entries, so index 3 is returned.
            // When the previous entry is the last one, the same value is returned again.
            if (i + 1 < _Sections.Rows.Count)
            {
                return _Sections.Rows[i + 1]["Valeur"].ToString();
            }
            return _Sections.Rows[i]["Valeur"].ToString();
        }

        #endregion


        /// <summary>
        /// Replaces the grid content with rows read from the database. Unsaved changes are
        /// confirmed first.
        /// </summary>
        private void btImportMercator_Click(object sender, EventArgs e)
        {
            // S'il y a des changements, demander une confirmation
            if (_ExitHasChanges())
            {
                if (!Dialogs.AnswerYesNo(Api.Iif_langue(Globals.Langue, 8)))
                {
                    return;
                }
            }
            // The current cell is cleared before the rows are removed, so the grid does not keep a
            // current cell on a row that disappears.
            grid.CurrentCell = null;
            _DataTableDest.Rows.Clear();
            // The parent-row query is built from pooled text, the plan number when there is one,
            // and the `_Sig` selection filter joined with " AND " when that filter is not empty.
            string sfilter = _Sig.SelectFilter();

            string s;
            if (_NumPlan == 0)
            {
                s = StringPool.GetString(1150200) + (sfilter != "" ? " AND " + sfilter : "") + StringPool.GetString(1150540);
            }
            else
            {
                s = StringPool.GetString(1150569) + _NumPlan.ToString() + " " + (sfilter != "" ? " AND " + sfilter : "") + StringPool.GetString(1150755);    
            }

            // The connection is created outside the `try` block; the `finally` block disposes it
            // on every exit, including the early returns.
            MercatorSqlConnection oConnection = new MercatorSqlConnection(Globals.RepDataValue, true);
            try
            {
                if (oConnection.Connection == null) { return; }
                
                DataSet dsPack1 = Api.Zselect(oConnection, s); 
                if (dsPack1 == null) { return; }                     
                Api.TrimEndDataTable(dsPack1.Tables[0]); // Trim string in case of blank spaces

                // The link query template is adjusted by pooled string replacements and then
                // formatted with the top project and the exercise. The bold template takes the
                // exercise padded to 3 characters.
                string selectLinkNotBold = String.Format(StringPool.GetString(1150784).Replace(StringPool.GetString(113273), StringPool.GetString(113282)).Replace(StringPool.GetString(5503) + Api.Replicate(StringPool.GetString(113282), 5), StringPool.GetString(5503)),
                                                     _TopProject,
                                                     _NumExercice);

                string selectLinkBold = String.Format(StringPool.GetString(1151704).Replace(StringPool.GetString(113273), StringPool.GetString(113282)).Replace(StringPool.GetString(5503) + Api.Replicate(StringPool.GetString(113282), 5), StringPool.GetString(5503)),
                                                      _TopProject,
                                                      _NumExercice.ToString().PadLeft(3));


                // The templates carry a plan-0 clause, which is swapped for pooled text when a
                // plan is in use. `btValider_Click` performs the reverse replacement on its own
                // query.
                if (_NumPlan > 0)
                {
                    selectLinkNotBold = selectLinkNotBold.Replace("and NumPlan = 0", StringPool.GetString(72461));
                    selectLinkBold    = selectLinkBold.Replace("and NumPlan = 0", StringPool.GetString(72461));
                }
                Progress.ProgressCreate(dsPack1.Tables[0].Rows.Count);
                foreach (DataRow rowPack1 in dsPack1.Tables[0].Rows)
                {
                    Progress.ProgressIncrement(1);                    
                    string assoc_type;
                    // For plan 0, the sign comes from the parent row when that value is not empty.
                    // In every other case it is "A".
                    if ( _NumPlan == 0 && rowPack1["PLSIGNE"].ToString() != "")
                    {
                        assoc_type = rowPack1["PLSIGNE"].ToString();
                    }
                    else
                    {
                        assoc_type = "A";                        
                    }
                    // One query per parent row. The bold flag picks the template, and the code,
                    // title, sign and bold flag are passed as parameters.
                    DataSet dsLien = Api.Zselect(oConnection,
                                                        Convert.ToBoolean(rowPack1["PLCLE_BOLD"]) ? selectLinkBold : selectLinkNotBold,
                                                        new MercatorSqlParam("@parent", rowPack1["PLCLE"], SqlDbType.Char),
                                                        new MercatorSqlParam("@Category", rowPack1["LIBELLE"], SqlDbType.Char),
                                                        new MercatorSqlParam("@TypeAsso", assoc_type, SqlDbType.Char),
                                                        new MercatorSqlParam("@bold", rowPack1["PLCLE_BOLD"]));
                    // A failed link query stops the loop. Rows imported so far stay in the grid.
                    if (dsLien == null) { break; }
                                      
                    Api.TrimEndDataTable(dsLien.Tables[0]);
                    foreach (DataRow rowLink1 in dsLien.Tables[0].Rows)
                    {
                        // `ImportRow` matches columns by name, so only the result columns that
                        // share names with `_DataTableDest` are copied.
                        _DataTableDest.ImportRow(rowLink1);
                    }
                }
                Progress.ProgressDestroy();
            } 
            finally
            {
                if (oConnection != null)
                {
                    oConnection.Dispose();
                }
            }
        }

        /// <summary>
        /// After confirmation, sets every amount to 0. The rows become Modified, which
        /// `_ExitHasChanges` then detects.
        /// </summary>
        private void btZero_Click(object sender, EventArgs e)
        {
            if (!Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1152501), StringPool.GetString(1152566), StringPool.GetString(1152647))))
            {
                return;
            }
            foreach (DataRow r in _DataTableDest.Rows)
            {
                r["PLPM1"] = 0;
            }
        }

        /// <summary>
        /// Appends a reset row and moves to its first cell. Any exception from moving the current
        /// cell is ignored; the row stays added.
        /// </summary>
        internal void AddRow(object sender, System.EventArgs e)
        {
            DataRow r = _DataTableDest.NewRow();
            Api.DataRowResetContent(r);
            _DataTableDest.Rows.Add(r);
            grid.Focus();
            try
            {
                grid.CurrentCell = grid.Rows[_DataTableDest.Rows.Count - 1].Cells[0];
            }
            catch
            {
            }
        }
        /// <summary>
        /// On an empty table this only adds a row. Otherwise it inserts a reset row at the current
        /// row's index, then moves to the first cell one row above whatever row is current after
        /// the insert.
        /// </summary>
        internal void InsertRow(object sender, System.EventArgs e)
        {
            if (_DataTableDest.Rows.Count == 0) { AddRow(null,null); return;}
            if (grid.CurrentRow != null)
            {
                if (grid.CurrentRow.Index < _DataTableDest.Rows.Count)
                {
                    DataRow r = _DataTableDest.NewRow();
                    Api.DataRowResetContent(r);                         
                    _DataTableDest.Rows.InsertAt(r, grid.CurrentRow.Index);
                    grid.Focus();
                    grid.CurrentCell = grid.Rows[grid.CurrentRow.Index - 1].Cells[0];
                }
            }
        }
        /// <summary>
        /// Removes the row of the first selected cell when that index is inside the table.
        /// `_DataChanged` is set even when nothing was removed.
        /// </summary>
        internal void DeleteRow(object sender, System.EventArgs e)
        {
            if (grid.SelectedCells != null) 
            {
                if (grid.SelectedCells.Count > 0)
                {
                    if (grid.SelectedCells[0].RowIndex < _DataTableDest.Rows.Count)
                    {
                        _DataTableDest.Rows.Remove(_DataTableDest.Rows[grid.SelectedCells[0].RowIndex]);
                    }
                }
            }
            _DataChanged = true;
        }

        /// <summary>
        /// After confirmation, empties the table, marks it changed and adds one reset row so the
        /// grid is never left without an input row.
        /// </summary>
        internal void ClearAllRows(object sender, System.EventArgs e)
        {
            if (!Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(673889), "Supprimer toutes les lignes de la feuille.", "Delete all lines of the sheet.")))
            {
                return;
            }
            grid.CurrentCell = null;
            _DataTableDest.Rows.Clear();     
            _DataChanged = true;
            AddRow(null, null); 
        }

        private void btExports_Click(object sender, EventArgs e)
        {
            FileMenuExport(); 
        }
        /// <summary>
        /// Writes code, title, section number and amount to a file through the shared exporter. The
        /// section number is the last 3 characters of `LIAA`, or 0 when empty; for example `"  5
        /// 12"` becomes 12. Amounts are exported as displayed, with the sign already applied.
        /// Renaming `_DataTableDest` here also changes the name of the grid's own table.
        /// </summary>
        public void FileMenuExport()
        {           
            DataTable data = new DataTable();
            _DataTableDest.TableName = "tmpTable";

            data.Columns.Add("PLCLE"  , typeof(string)); //code
            DataColumn libelle  = data.Columns.Add("LIBELLE", typeof(string));
            DataColumn assoc    = data.Columns.Add("Section", typeof(int));
            DataColumn solde    = data.Columns.Add("PLPM1" , typeof(decimal));
            
            foreach (DataRow r in _DataTableDest.Rows)
            {
                data.Rows.Add(new object[] { 
                    r["PLCLE"], 
                    r["LIBELLE"],
                    r["LIAA"].ToString() != "" ?  Int32.Parse(Api.Right(r["LIAA"].ToString(),3).Trim()) : 0,
                    Math.Round(Convert.ToDouble(r["PLPM1"]),Globals.DEC_DEV_C) 
                });
            }
            _Divers.ExportDataTableToFile(data);
        }

        /// <summary>
        /// Appends rows from a file only if every row is valid; any error shows the error list and
        /// imports nothing. The importer may change `fmt`, which is passed by reference.
        /// </summary>
        public void FileMenuImport()
        {
            ImporterFormats fmt = ImporterFormats.XrafUtf8;
            _Divers.ImportTableWithMercatorImporterRet o = _Divers.ImportTableWithMercatorImporter(ref fmt);
            if (o == null) { return; }
            DataTable t = o.ImportedTable;

            Api.TrimEndDataTable(t); // Trim string in case of blank spaces

            StringBuilder colinnames_erreurs = new StringBuilder();
            // Every file column must be one of the four accepted names, compared in upper case.
            // Any other column stops the import with a list of the offending names.
            foreach (DataColumn c in t.Columns)
            {
                string name = c.ColumnName.ToUpper();
                if (name != "PLCLE"
                    && name != StringPool.GetString(85823)
                    && name != "SECTION"
                    && name != StringPool.GetString(85648))
                {
                    colinnames_erreurs.Append("\n" + c.ColumnName);
                }
            }
            if (colinnames_erreurs.Length > 0) 
            { 
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue,
                                                      StringPool.GetString(1152764),
                                                      "Erreur - Les entêtes de colonnes suivants n'ont pas été trouvés dans le fichier de données : ",
                                                      "Error - The following column names are missing in the file : ") + colinnames_erreurs.ToString());
                return; 
            }
            StringBuilder colinnames_oblig = new StringBuilder();
            // The code and section columns are mandatory.
            foreach (string oblig in new string[] { "PLCLE", "SECTION" })
            {
                if (!t.Columns.Contains(oblig))
                {
                    colinnames_oblig.Append("\n" + oblig);
                }
            }
            if (colinnames_oblig.Length > 0) 
            { 
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue,
                                                      StringPool.GetString(1152927),
                                                      "Erreur - Les entêtes de colonnes suivants ne sont pas trouvés dans le fichier de données : ",
                                                      "Error - The following mandatory column names are mising in the file : ") + colinnames_oblig.ToString());
                return; 
            }
            DataTable data = _DataTableDest.Clone();
            
            StringBuilder errors = new StringBuilder();
            // `j` is the reported line number. It starts at 1 for Excel formats so the header row
            // is counted, and it is incremented before each row, so the first data row reports 2
            // for Excel and 1 otherwise.
            int j = (fmt==ImporterFormats.XlsOpenXml || fmt==ImporterFormats.XlsBiff) ? 1 : 0; // 1 for Excel, Zero for other files
            
            Progress.ProgressCreate(t.Rows.Count);
            foreach (DataRow r in t.Rows)
            {
                Progress.ProgressIncrement(1);
                
                j++;
                bool blazz = true;
                string Code = r["PLCLE"].ToString();

                MercatorSqlParam par = new MercatorSqlParam("@Code", Code, SqlDbType.Char);
                // The code is checked against the database table of the current module, with the
                // code passed as a `Char` parameter.
                string query = StringPool.GetString(716006) + _Sig.Module.ToString() + StringPool.GetString(772349) + _Sig.Letter1.ToLower() + StringPool.GetString(1153072);
                DataSet dsCode = Api.Zselect(Globals.RepDataValue, query, par);
                if (dsCode == null || dsCode.Tables[0].Rows.Count == 0)
                {
                    errors.AppendLine(j.ToString() + " --> " + _Divers.Iif_langue(Globals.Langue,
                                                                                     StringPool.GetString(1153106),
                                                                                     "Code inconnu dans la base de donnée pour l'entrée ",
                                                                                     "Unknown code in the database for entry ") + Code + "\r\n");
                    blazz = false;
                }

                string num = "";
                int sect = 0;
                if (t.Columns.Contains("Section"))
                {
                    try
                    { sect = Convert.ToInt32(r["Section"]); }
                    catch (Exception ex)
                    {
                        errors.AppendLine(j.ToString() + " --> Invalid Section Number  " + ex.Message);
                        blazz = false;
                    }
                }

                // A section of 0 or less leaves the section empty. A positive section must exist
                // in `_Sections`. Example: exercise 5 and section 2 give the key `"  5  2"`.
                if (sect > 0)
                {
                    DataRow[] tr = _Sections.Select(String.Format("Code='{0}'", _NumExercice.ToString().PadLeft(3) + sect.ToString().PadLeft(3)));
                    if (tr.Length == 0)
                    {
                        errors.AppendLine(j.ToString() + " --> Unknown Account Type " + _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1153283), StringPool.GetString(1153304), StringPool.GetString(1153343)));
                        blazz = false;                    
                    }
                    num = _NumExercice.ToString().PadLeft(3) + sect.ToString().PadLeft(3);
                }
                double solde = 0;
                try
                {
                    solde = Convert.ToDouble(r["PLPM1"]);
                }
                catch (Exception ex)
                {
                    errors.AppendLine(j.ToString() + " --> Wrong Amount " + ex.Message);
                    blazz = false;
                }

                // `CopyPacCharacteristicInAnAnalyticalCoding` fills the title, bold flag and sign.
                // The amount and section it computes are then overwritten with the file values, so
                // a file section of 0 always gives an empty section.
                if (blazz)
                {
                    DataRow rnew = data.NewRow();
                    CopyPacCharacteristicInAnAnalyticalCoding(rnew, dsCode.Tables[0].Rows[0]);
                    rnew["PLPM1"] = solde;
                    rnew["LIAA"] = num;
                    data.Rows.Add(rnew);
                }

            }
            Progress.ProgressDestroy();
            if (errors.Length > 0)
            {
                _Divers.OpenTextAsFile(errors);
                return;
            }
            else
            {
                // Valid rows are appended after the existing rows; the grid is not cleared first.
                foreach (DataRow r in data.Rows)
                {
                    _DataTableDest.ImportRow(r);
                }
            }
            
        }
        
        private void btImport_Click(object sender, EventArgs e)
        {
            FileMenuImport();
        }
    
        /// <summary>
        /// Closing raises `FormClosing`, which asks for confirmation when there are unsaved
        /// changes.
        /// </summary>
        private void btCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        /// <summary>
        /// Saves every row that has a code, in one transaction.
        /// </summary>
        private void btValider_Click(object sender, EventArgs e)
        {
            // When any row matches the pooled filter, the section cell of the first such row gets
            // focus and nothing is saved.
            DataRow[] tr = _DataTableDest.Select(StringPool.GetString(1153395));
            if (tr.Length > 0)
            {
                grid.CurrentCell = grid.Rows[Api.DataRowIndexInDataTable(tr[0])].Cells["LIAA"];
                grid.Focus();
                return;
            }
            if (!Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue,
                                                               StringPool.GetString(1153486),
                                                               StringPool.GetString(1153527),
                                                               StringPool.GetString(1153590)))) { return; }

            string query = String.Format(StringPool.GetString(1153633).Replace(StringPool.GetString(113273), StringPool.GetString(113282)).Replace(StringPool.GetString(5503) + Api.Replicate(StringPool.GetString(113282), 5), StringPool.GetString(5503)),
                                         _NumExercice.ToString().PadLeft(3),
                                         _TopProject,
                                         _NumPlan);
            // For plan 0, the pooled plan clause in the save query is replaced by `"and NumPlan =
            // 0"`, the reverse of the import replacement.
            if (_NumPlan == 0)
            {
                query = query.Replace(StringPool.GetString(72461), "and NumPlan = 0");
            }

            bool error = false;
            using (MercatorSqlConnection oConnection = new MercatorSqlConnection(Globals.RepDataValue, true))
            {
                if (oConnection.Connection == null) { return; }

                // One command is reused for every row, with its parameters cleared each time,
                // inside a single transaction.
                using (SqlTransaction trans = oConnection.Connection.BeginTransaction())
                {
                    using (SqlCommand cmd = new SqlCommand(query, oConnection.Connection, trans))
                    {
                        Progress.ProgressCreate(_DataTableDest.Rows.Count);
                        foreach (DataRow dr in _DataTableDest.Rows)
                        {
                            Progress.ProgressIncrement(1);
                            if (dr["PLCLE"].ToString() != "")
                            {
                                cmd.Parameters.Clear();
                                cmd.Parameters.AddWithValue("@parent", dr["PLCLE"]).SqlDbType = SqlDbType.Char;
                                // An empty section is saved as the exercise padded to 3 characters
                                // plus a space, the same key shape used for bold-row lookups.
                                cmd.Parameters.AddWithValue(StringPool.GetString(108798), dr["LIAA"].ToString() == "" ? _NumExercice.ToString().PadLeft(3) + " " : dr["LIAA"].ToString()).SqlDbType = SqlDbType.Char;
                                // The displayed amount is multiplied by the sign again. Example: a
                                // looked-up 100 with sign "A" is shown as -100 and saved as 100.
                                cmd.Parameters.AddWithValue(StringPool.GetString(85226), Math.Round(Convert.ToDouble(dr["PLPM1"]) * (dr["PLSIGNE"].ToString() == "A" ? -1 : 1), Globals.DEC_DEV_C));
                                // The first failed statement stops the loop, and the transaction
                                // is rolled back, so no rows are kept.
                                if (!MercatorApi.Api.SqlExec(cmd))
                                {
                                    error = true;
                                    break;
                                }
                            }
                        }
                        Progress.ProgressDestroy();
                        if (!error)
                        {
                            // After the commit, `_DataSaved` stops the close from asking for
                            // confirmation.
                            trans.Commit();
                            _DataSaved = true;
                            this.Close();
                        }
                        else
                        {
                            MercatorApi.Api.SafeRollback(trans);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates the bottom panel with the save, cancel and two menu buttons, and the grid
        /// filling the rest of the form. It wires each button and menu item to its handler, and
        /// wires Load and `FormClosing`, so the grid columns and section list are built only when
        /// the form is first shown. The title assigned here is replaced by the constructor, and the
        /// ignored-columns setting left null here is filled in Load.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            DataGridViewCellStyle headerStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle cellStyle = new DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AccountingBudgetForm));
            this.panel1 = new BleuPro();
            this.btValider = new ButtonXPro();
            this.btAnnuler = new ButtonXPro();
            this.buttonX3 = new ButtonXPro();
            this.btImportMercator = new ButtonItemPro();
            this.btZero = new ButtonItemPro();
            this.btExports = new ButtonItemPro();
            this.btImport = new ButtonItemPro();
            this.buttonX2 = new ButtonXPro();
            this.btRemove = new ButtonItemPro();
            this.btInsert = new ButtonItemPro();
            this.btAjouter = new ButtonItemPro();
            this.btClear = new ButtonItemPro();
            this.grid = new DataGridViewXPro(this.components);
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btValider);
            this.panel1.Controls.Add(this.btAnnuler);
            this.panel1.Controls.Add(this.buttonX3);
            this.panel1.Controls.Add(this.buttonX2);
            this.panel1.Dock = DockStyle.Bottom;
            this.panel1.Location = new Point(0, 412);
            this.panel1.MaximumSize = new Size(0, 0);
            this.panel1.MinimumSize = new Size(0, 0);
            this.panel1.Name = StringPool.GetString(352758);
            this.panel1.PrefUserName = null;
            this.panel1.Size = new Size(617, 58);
            this.panel1.TabIndex = 1;
            // 
            // btValider
            // 
            this.btValider.AccessibleRole = AccessibleRole.PushButton;
            this.btValider.Font = new Font(StringPool.GetString(21598), 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.btValider.Image = Resources2.saveclose32;
            this.btValider.Location = new Point(463, 5);
            this.btValider.Name = StringPool.GetString(352775);
            this.btValider.Size = new Size(120, 48);
            this.btValider.SubItemsExpandWidth = 16;
            this.btValider.TabIndex = 3;
            this.btValider.Text = StringPool.GetString(352808);
            this.btValider.TextE = StringPool.GetString(352831);
            this.btValider.TextN = StringPool.GetString(352840);
            this.btValider.Click += new EventHandler(this.btValider_Click);
            // 
            // btAnnuler
            // 
            this.btAnnuler.AccessibleRole = AccessibleRole.PushButton;
            this.btAnnuler.Font = new Font(StringPool.GetString(21598), 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.btAnnuler.Image = Resources2.cancelclose32;
            this.btAnnuler.Location = new Point(335, 5);
            this.btAnnuler.Name = StringPool.GetString(352855);
            this.btAnnuler.Size = new Size(120, 48);
            this.btAnnuler.SubItemsExpandWidth = 16;
            this.btAnnuler.TabIndex = 2;
            this.btAnnuler.Text = StringPool.GetString(8831);
            this.btAnnuler.TextE = StringPool.GetString(22144);
            this.btAnnuler.TextN = StringPool.GetString(352888);
            this.btAnnuler.Click += new EventHandler(this.btCancel_Click);
            // 
            // buttonX3
            // 
            this.buttonX3.AccessibleRole = AccessibleRole.PushButton;
            this.buttonX3.Font = new Font(StringPool.GetString(21598), 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.buttonX3.Image = Resources2.magic32;
            this.buttonX3.Location = new Point(143, 5);
            this.buttonX3.Name = StringPool.GetString(1154517);
            this.buttonX3.Size = new Size(120, 48);
            this.buttonX3.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.btImportMercator,
            this.btZero,
            this.btExports,
            this.btImport});
            this.buttonX3.SubItemsExpandWidth = 16;
            this.buttonX3.TabIndex = 1;
            this.buttonX3.Text = StringPool.GetString(1154548);
            this.buttonX3.TextE = StringPool.GetString(1154585);
            this.buttonX3.TextN = StringPool.GetString(1154620);
            // 
            // btImportMercator
            // 
            this.btImportMercator.GlobalItem = false;
            this.btImportMercator.Image = Resources2.magic16;
            this.btImportMercator.Image32 = Resources2.magic32;
            this.btImportMercator.Name = StringPool.GetString(1154667);
            this.btImportMercator.Text = StringPool.GetString(1154548);
            this.btImportMercator.TextE = StringPool.GetString(1154585);
            this.btImportMercator.TextN = StringPool.GetString(1154620);
            this.btImportMercator.Execute += new ButtonItemPro.ExecuteHandler(this.btImportMercator_Click);
            // 
            // btZero
            // 
            this.btZero.GlobalItem = false;
            this.btZero.Image = Resources2.poubelle16;
            this.btZero.Image32 = Resources2.poubelle32;
            this.btZero.Name = StringPool.GetString(1154698);
            this.btZero.Text = StringPool.GetString(1154725);
            this.btZero.TextE = StringPool.GetString(1154752);
            this.btZero.TextN = StringPool.GetString(1154779);
            this.btZero.Execute += new ButtonItemPro.ExecuteHandler(this.btZero_Click);
            // 
            // btExports
            // 
            this.btExports.BeginGroup = true;
            this.btExports.GlobalItem = false;
            this.btExports.Image = Resources2.export16;
            this.btExports.Image32 = Resources2.export32;
            this.btExports.Name = StringPool.GetString(1154806);
            this.btExports.Text = StringPool.GetString(725224);
            this.btExports.TextE = StringPool.GetString(725190);
            this.btExports.TextN = StringPool.GetString(725203);
            this.btExports.Execute += new ButtonItemPro.ExecuteHandler(this.btExports_Click);
            // 
            // btImport
            // 
            this.btImport.GlobalItem = false;
            this.btImport.Image = Resources2.import16;
            this.btImport.Image32 = Resources2.import32;
            this.btImport.Name = StringPool.GetString(1154839);
            this.btImport.Text = StringPool.GetString(725275);
            this.btImport.TextE = StringPool.GetString(725241);
            this.btImport.TextN = StringPool.GetString(725254);
            this.btImport.Execute += new ButtonItemPro.ExecuteHandler(this.btImport_Click);
            // 
            // buttonX2
            // 
            this.buttonX2.AccessibleRole = AccessibleRole.PushButton;
            this.buttonX2.Font = new Font(StringPool.GetString(21598), 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.buttonX2.Image = Resources2.wrem32;
            this.buttonX2.Location = new Point(14, 5);
            this.buttonX2.Name = StringPool.GetString(352907);
            this.buttonX2.Size = new Size(120, 48);
            this.buttonX2.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.btRemove,
            this.btInsert,
            this.btAjouter,
            this.btClear});
            this.buttonX2.SubItemsExpandWidth = 16;
            this.buttonX2.TabIndex = 0;
            this.buttonX2.Text = StringPool.GetString(352940);
            this.buttonX2.TextE = StringPool.GetString(352971);
            this.buttonX2.TextN = StringPool.GetString(352988);
            // 
            // btRemove
            // 
            this.btRemove.GlobalItem = false;
            this.btRemove.Image = Resources2.wrem16;
            this.btRemove.Image32 = Resources2.wrem32;
            this.btRemove.Name = StringPool.GetString(353017);
            this.btRemove.Text = StringPool.GetString(352940);
            this.btRemove.TextE = StringPool.GetString(353062);
            this.btRemove.TextN = StringPool.GetString(353085);
            this.btRemove.Execute += new ButtonItemPro.ExecuteHandler(this.DeleteRow);
            // 
            // btInsert
            // 
            this.btInsert.GlobalItem = false;
            this.btInsert.Image = Resources2.wins16;
            this.btInsert.Image32 = Resources2.wins32;
            this.btInsert.Name = StringPool.GetString(713720);
            this.btInsert.Text = StringPool.GetString(713765);
            this.btInsert.TextE = StringPool.GetString(713792);
            this.btInsert.TextN = StringPool.GetString(713815);
            this.btInsert.Execute += new ButtonItemPro.ExecuteHandler(this.InsertRow);
            // 
            // btAjouter
            // 
            this.btAjouter.GlobalItem = false;
            this.btAjouter.Image = Resources2.wadd16;
            this.btAjouter.Image32 = Resources2.wadd32;
            this.btAjouter.Name = StringPool.GetString(353114);
            this.btAjouter.Text = StringPool.GetString(353153);
            this.btAjouter.TextE = StringPool.GetString(352971);
            this.btAjouter.TextN = StringPool.GetString(352988);
            this.btAjouter.Execute += new ButtonItemPro.ExecuteHandler(this.AddRow);
            // 
            // btClear
            // 
            this.btClear.GlobalItem = false;
            this.btClear.Image = Resources2.wdel16;
            this.btClear.Image32 = Resources2.wdel32;
            this.btClear.Name = StringPool.GetString(880208);
            this.btClear.Text = StringPool.GetString(876592);
            this.btClear.TextE = StringPool.GetString(876647);
            this.btClear.TextN = StringPool.GetString(876680);
            this.btClear.Execute += new ButtonItemPro.ExecuteHandler(this.ClearAllRows);
            // 
            // grid
            // 
            this.grid.AllowUserToAddRows = false;
            this.grid.AllowUserToDeleteRows = false;
            this.grid.AllowUserToOrderColumns = true;
            this.grid.AutoEnterPressedIgnoredColumns = null;
            this.grid.BackgroundColor = Color.White;
            headerStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            headerStyle.BackColor = SystemColors.Control;
            headerStyle.Font = new Font(StringPool.GetString(21598), 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            headerStyle.ForeColor = SystemColors.WindowText;
            headerStyle.SelectionBackColor = SystemColors.Highlight;
            headerStyle.SelectionForeColor = SystemColors.HighlightText;
            headerStyle.WrapMode = DataGridViewTriState.True;
            this.grid.ColumnHeadersDefaultCellStyle = headerStyle;
            this.grid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.grid.ColumnWhereEnterSimulatesClick = null;
            cellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            cellStyle.BackColor = SystemColors.Window;
            cellStyle.Font = new Font(StringPool.GetString(21598), 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            cellStyle.ForeColor = SystemColors.ControlText;
            cellStyle.SelectionBackColor = SystemColors.Highlight;
            cellStyle.SelectionForeColor = SystemColors.ControlText;
            cellStyle.WrapMode = DataGridViewTriState.False;
            this.grid.DefaultCellStyle = cellStyle;
            this.grid.Dock = DockStyle.Fill;
            this.grid.GridColor = Color.FromArgb(208, 215, 229);
            this.grid.Location = new Point(0, 0);
            this.grid.MultiSelect = false;
            this.grid.Name = StringPool.GetString(318929);
            this.grid.PrefUserName = null;
            this.grid.Size = new Size(617, 412);
            this.grid.TabIndex = 0;
            // 
            // AccountingBudgetForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(617, 470);
            this.Controls.Add(this.grid);
            this.Controls.Add(this.panel1);
            this.Icon = ((Icon)(resources.GetObject(StringPool.GetString(9451))));
            this.Name = StringPool.GetString(1154872);
            this.Text = "Analytische";
            this.FormClosing += new FormClosingEventHandler(this.Budget_FormClosing);
            this.Load += new EventHandler(this.AccountingBudget_Load);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
