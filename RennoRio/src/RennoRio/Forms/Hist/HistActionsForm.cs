/*
 * Shows a list of actions in a grid bound to a DataTable and lets the user follow, check, delete
 * or mark them done. The constructor stores the query, module, dialog config and customizer, then
 * builds the columns and the grid's context menu. A click on the button column goes to
 * DoFollowAction, which either opens an action form inside the application or sends a command
 * through the tunnel. Delete and mark-done first commit pending grid edits, then run later from a
 * one-shot timer, ask for confirmation, act on the checked rows and reload through
 * LoadActionsTable with the stored query. The customizer object is tested against several
 * interfaces at load, column creation, query reload and close.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.ComponentModel;
using MercatorApi;
using Dialogs2;

namespace RennoRio.Forms.Hist
{
    public partial class HistActionsForm : RennoRio._BaseClasses.BaseForm, IUniqueGridContent, INextPrevProvider, RennoRio.GridPro.IRefreshContent, RennoRio.GridPro.ICreateColumns
    {
        /// <summary>
        /// Module the grid was opened for. It feeds the title, the grid preference key, the
        /// permission column name, the commands built in DoFollowAction and markActionsDone_action,
        /// and the SQL batch in deleteAction_action.
        /// </summary>
        private RennoRio.Sig._SigEnum mRequested;
        /// <summary>
        /// Optional object with no required type. It is tested with `is` for IFormLoadCustomizer,
        /// IFormGridCustomizer, IFormClosedCustomizer and IStringUpdater. Refresh paths pass null
        /// to LoadActionsTable, so the query rewrite only happens on reloads from onContextConfig.
        /// </summary>
        private object mCustomizer;
        /// <summary>
        /// Only passed on to the HistAskActions dialog in onContextConfig.
        /// </summary>
        private RennoRio.Forms.Sig.SigForm mCurSigForm;
        /// <summary>
        /// Passed by ref to LoadActionsTable. When onContextConfig reloads with the customizer, the
        /// rewritten query is what gets stored here, and later refreshes reuse it without rewriting
        /// it again.
        /// </summary>
        private string mReqSql = "";                // sondage SQL qui a remplis la grille
        /// <summary>
        /// Fresh GUID for each form instance. It is passed to OpenActionForm and placed in the
        /// tunnel command so the opened action can refer back to this grid.
        /// </summary>
        private string mUniqueId = "";
        /// <summary>
        /// Id of the row to focus. CreateColumns consumes it once and then clears it.
        /// </summary>
        private string dataId;
        /// <summary>
        /// A null value here disables the config menu item. The value is replaced only after a
        /// reload in onContextConfig succeeds.
        /// </summary>
        private string mDialogConfig = "";               // la config de la boite de dialogue
        /// <summary>
        /// Evaluated once per form instance. DoFollowAction and onContextConfig call IsModuleSelnora
        /// again on every call, so the checks can differ.
        /// </summary>
        private bool mIsSelnora = _Divers.IsModuleSelnora(StringPool.GetString(139849));
        /// <summary>
        /// Many members are reached through a cast to DataGridView so that the base grid members
        /// are used rather than those of the derived grid class.
        /// </summary>
        public RennoRio.GridPro.DataGridViewXPro dataGridView;
        /// <summary>
        /// Read-only view of mRequested, used when building commands in DoFollowAction.
        /// </summary>
        public RennoRio.Sig._SigEnum Module
        {
            get
            {
                return mRequested;
            }
        }
        /// <summary>
        /// Read-only view of the GUID created in the constructor.
        /// </summary>
        public string UniqueId
        {
            get { return mUniqueId; }
        }
        /// <summary>
        /// The fields must be set before InitializeComponent and CreateColumns run, because
        /// CreateColumns reads dataId and mCustomizer.
        /// </summary>
        public HistActionsForm(System.Data.DataTable dt, RennoRio.Sig._SigEnum module, string dialogConfig, object customizer, string reqSql, RennoRio.Forms.Sig.SigForm sigForm, string id_to_be_selected)
            : base(StringPool.GetString(1653901) + module.ToString())
        {
            mReqSql = reqSql;
            mRequested = module;
            mUniqueId = MercatorApi.Api.GetGuid();
            dataId = id_to_be_selected;
            mDialogConfig = dialogConfig;
            mCustomizer = customizer;
            mCurSigForm = sigForm;
            //
            InitializeComponent();
            ((DataGridView)dataGridView).AutoGenerateColumns = false;
            // Overrides the value false set by the designer.
            dataGridView.AllowRupture = true;
            // AutoGenerateColumns is switched off before the table is bound, so binding creates no
            // columns. CreateColumns then adds the columns explicitly and links them to the table
            // through DataPropertyName.
            dataGridView.DataSource = dt;

            // Must come after DataSource is set, because CreateColumns walks the bound rows to
            // find dataId.
            CreateColumns();

            //
            // rebuilder le menu contextuel
            dataGridView.PrefUserName = StringPool.GetString(1653901) + mRequested.ToString();
            // The separator goes after the items the grid already provides, and the check-all and
            // uncheck-all items follow it.
            int n = dataGridView.ContextMenuStripGrid.Items.Add(new ToolStripSeparator());

            // Both items share onMarkActions, which tells them apart only by Name. If the Name
            // assignments change, onMarkActions must compare against the new name.
            ToolStripMenuItem miDone = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(318695), StringPool.GetString(318714), StringPool.GetString(318747)), null, onMarkActions);
            miDone.Name = StringPool.GetString(318770);
            ToolStripMenuItem miNotDone = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(318793), StringPool.GetString(318816), StringPool.GetString(318849)), null, onMarkActions);
            miNotDone.Name = StringPool.GetString(318876);

            dataGridView.ContextMenuStripGrid.Items.AddRange(new ToolStripMenuItem[] { miDone, miNotDone });
            // Ouvrir la boite de dialogue config
            ToolStripMenuItem miDialogConfig = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(714180), StringPool.GetString(714203), StringPool.GetString(714236)), null, onContextConfig);
            // With a null dialog config the item is shown but disabled.
            miDialogConfig.Enabled = dialogConfig != null;
            // The new item is inserted at the index returned by FindMenuItemIndex for a named
            // existing item, which places it just before that item.
            dataGridView.ContextMenuStripGrid.Items.Insert(_Divers.FindMenuItemIndex(dataGridView.ContextMenuStripGrid, StringPool.GetString(714273)), miDialogConfig);

            // sep
            dataGridView.ContextMenuStripGrid.Items.Add(new ToolStripSeparator());

            // test supp
            bool permissionSuppression = true;
            // The permission column name is a prefix, the first five characters of the module name
            // and a suffix. If the current user's table has no such column, permissionSuppression
            // stays true.
            if (Globals.CurrentUser.Table.Columns.Contains(StringPool.GetString(115922) + MercatorApi.Api.Left(mRequested.ToString(), 5) + StringPool.GetString(117886)))
            {
                permissionSuppression = Convert.ToBoolean(Globals.CurrentUser[StringPool.GetString(115922) + MercatorApi.Api.Left(mRequested.ToString(), 5) + StringPool.GetString(117886)]);
            }

            // supprimer
            ToolStripMenuItem miDelete = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(973945), StringPool.GetString(21531), StringPool.GetString(21499)), null, onDeleteAction);
            // suppression désactivée avant la version 830
            miDelete.Enabled = (Globals.VersionNumber < 830 ? false : permissionSuppression);

            // marquer les actions cochées comme faites
            ToolStripMenuItem miMarkDone = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1653936), StringPool.GetString(1653955), StringPool.GetString(1653980)), null, onMarkActionsDone);
            // Mark-done uses the same permission as delete but is not limited by the version
            // check.
            miMarkDone.Enabled = permissionSuppression;

            dataGridView.ContextMenuStripGrid.Items.AddRange(new ToolStripMenuItem[] { miDelete, miMarkDone });
        }

        #region Control events

        // chargement form
        private void Form_OnLoad(object sender, EventArgs e)
        {
            // Only a customizer that implements IFormLoadCustomizer is called. Any other type is
            // ignored.
            if (mCustomizer != null)
            {        // le form appellant définit une fonction de personnalisation
                if (mCustomizer is RennoRio.ICustomizers.IFormLoadCustomizer)
                {
                    RennoRio.ICustomizers.IFormLoadCustomizer fc = (RennoRio.ICustomizers.IFormLoadCustomizer)mCustomizer;
                    fc.FormLoadCustomize(this);
                }
            }
        }

        /// <summary>
        /// Adds bound columns whose Name equals their DataPropertyName, an unbound button column, a
        /// bound checkbox column and hidden bound columns read by the handlers. Afterwards all
        /// columns except the checkbox are made read-only, the grid is told the standard columns
        /// exist, the customizer may adjust them, the requested row is focused and the title is
        /// rebuilt.
        /// </summary>
        public void CreateColumns()
        {
            DataTable dtColumns = (DataTable)dataGridView.DataSource;
            int idx;
            idx = ((DataGridView)dataGridView).Columns.Add(new RennoRio.GridPro.RupturableDataGridViewTextBoxColumn(StringPool.GetString(714330), _Divers.Iif_langue(Globals.Langue, StringPool.GetString(572000), StringPool.GetString(571991), StringPool.GetString(571984))));
            ((DataGridView)dataGridView).Columns[StringPool.GetString(714330)].Width = 150;
            ((DataGridView)dataGridView).Columns[StringPool.GetString(714330)].DataPropertyName = StringPool.GetString(714330);

            // The date display format depends on Globals.DateMdyFlag. The same choice is made for
            // the second date column below.
            idx = ((DataGridView)dataGridView).Columns.Add(StringPool.GetString(121681), _Divers.Iif_langue(Globals.Langue, StringPool.GetString(236936), StringPool.GetString(573469), StringPool.GetString(573484)));
            ((DataGridView)dataGridView).Columns[StringPool.GetString(121681)].Width = 100;
            ((DataGridView)dataGridView).Columns[StringPool.GetString(121681)].DataPropertyName = StringPool.GetString(121681);
            ((DataGridView)dataGridView).Columns[StringPool.GetString(121681)].DefaultCellStyle.Format = MercatorApi.Api.Iif(Globals.DateMdyFlag, StringPool.GetString(573672), StringPool.GetString(22736));

            idx = ((DataGridView)dataGridView).Columns.Add(new RennoRio.GridPro.RupturableDataGridViewTextBoxColumn(StringPool.GetString(573499), _Divers.Iif_langue(Globals.Langue, StringPool.GetString(573516), StringPool.GetString(573531), StringPool.GetString(573548))));
            ((DataGridView)dataGridView).Columns[StringPool.GetString(573499)].Width = 90;
            ((DataGridView)dataGridView).Columns[StringPool.GetString(573499)].DataPropertyName = StringPool.GetString(573499);

            idx = ((DataGridView)dataGridView).Columns.Add(new RennoRio.GridPro.RupturableDataGridViewTextBoxColumn(StringPool.GetString(573565), _Divers.Iif_langue(Globals.Langue, StringPool.GetString(573576), StringPool.GetString(573587), StringPool.GetString(573608))));
            ((DataGridView)dataGridView).Columns[StringPool.GetString(573565)].Width = 120;
            ((DataGridView)dataGridView).Columns[StringPool.GetString(573565)].DataPropertyName = StringPool.GetString(573565);

            idx = ((DataGridView)dataGridView).Columns.Add(new RennoRio.GridPro.RupturableDataGridViewTextBoxColumn(StringPool.GetString(23616), _Divers.Iif_langue(Globals.Langue, StringPool.GetString(114961), StringPool.GetString(114974), StringPool.GetString(114961))));
            ((DataGridView)dataGridView).Columns[StringPool.GetString(23616)].Width = 200;
            ((DataGridView)dataGridView).Columns[StringPool.GetString(23616)].DataPropertyName = StringPool.GetString(23616);

            // Unbound button column. Clicks on it reach DoFollowAction through CellSuperClick, and
            // Enter on it is treated as a click.
            RennoRio.GridPro.DataGridViewHidableButtonXColumn col = new RennoRio.GridPro.DataGridViewHidableButtonXColumn();
            col.Name = StringPool.GetString(573633);
            col.Image = Resources2._catch;
            ((DataGridView)dataGridView).Columns.Add(col);
            ((DataGridView)dataGridView).Columns[StringPool.GetString(573633)].Width = 34;
            ((DataGridView)dataGridView).Columns[StringPool.GetString(573633)].HeaderText = "";
            //
            dataGridView.ColumnWhereEnterSimulatesClick = col;


            idx = ((DataGridView)dataGridView).Columns.Add(new RennoRio.GridPro.RupturableDataGridViewTextBoxColumn(StringPool.GetString(119808), _Divers.Iif_langue(Globals.Langue, StringPool.GetString(571788), StringPool.GetString(571769), StringPool.GetString(571758))));
            ((DataGridView)dataGridView).Columns[StringPool.GetString(119808)].Width = 200;
            ((DataGridView)dataGridView).Columns[StringPool.GetString(119808)].DataPropertyName = StringPool.GetString(119808);

            // Bound checkbox that holds true or false. It is the only editable column, and its
            // values decide which rows deleteAction_action and markActionsDone_action act on.
            CheckBoxColumn col2 = new CheckBoxColumn();
            col2.Name = StringPool.GetString(909744);
            col2.HeaderText = "";
            col2.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            col2.Width = 25;
            col2.CheckValueChecked = true; col2.CheckValueUnchecked = false;
            col2.DataPropertyName = StringPool.GetString(909744);
            idx = ((DataGridView)dataGridView).Columns.Add(col2);

            idx = ((DataGridView)dataGridView).Columns.Add(StringPool.GetString(118435), _Divers.Iif_langue(Globals.Langue, StringPool.GetString(573642), StringPool.GetString(573659), StringPool.GetString(573642)));
            ((DataGridView)dataGridView).Columns[StringPool.GetString(118435)].Width = 100;
            ((DataGridView)dataGridView).Columns[StringPool.GetString(118435)].DataPropertyName = StringPool.GetString(118435);
            ((DataGridView)dataGridView).Columns[StringPool.GetString(118435)].DefaultCellStyle.Format = MercatorApi.Api.Iif(Globals.DateMdyFlag, StringPool.GetString(573672), StringPool.GetString(22736));

            //
            // colonnes cachées
            idx = ((DataGridView)dataGridView).Columns.Add(StringPool.GetString(117968), "");
            ((DataGridView)dataGridView).Columns[StringPool.GetString(117968)].DataPropertyName = StringPool.GetString(117968);
            ((DataGridView)dataGridView).Columns[StringPool.GetString(117968)].Visible = false;
            // Hidden bound columns keep the row's id, keys, date and action type on each grid row
            // so that the formatting, click and snapshot code can read them.
            idx = ((DataGridView)dataGridView).Columns.Add(StringPool.GetString(4610), "");
            ((DataGridView)dataGridView).Columns[StringPool.GetString(4610)].DataPropertyName = StringPool.GetString(4610);
            ((DataGridView)dataGridView).Columns[StringPool.GetString(4610)].Visible = false;
            idx = ((DataGridView)dataGridView).Columns.Add(StringPool.GetString(114985), "");
            ((DataGridView)dataGridView).Columns[StringPool.GetString(114985)].DataPropertyName = StringPool.GetString(114985);
            ((DataGridView)dataGridView).Columns[StringPool.GetString(114985)].Visible = false;
            idx = ((DataGridView)dataGridView).Columns.Add(StringPool.GetString(114998), "");
            ((DataGridView)dataGridView).Columns[StringPool.GetString(114998)].DataPropertyName = StringPool.GetString(114998);
            ((DataGridView)dataGridView).Columns[StringPool.GetString(114998)].Visible = false;
            idx = ((DataGridView)dataGridView).Columns.Add(StringPool.GetString(121698), "");
            ((DataGridView)dataGridView).Columns[StringPool.GetString(121698)].DataPropertyName = StringPool.GetString(121698);
            ((DataGridView)dataGridView).Columns[StringPool.GetString(121698)].Visible = false;

            // n'editer que la colonne à cocher
            foreach (DataGridViewColumn col3 in ((DataGridView)dataGridView).Columns)
            {
                // Makes every column read-only except the checkbox column, whatever its type.
                col3.ReadOnly = col3.Name != StringPool.GetString(909744);
            }
            //
            // fin personnalisation colonnes standard
            dataGridView.OnStandardColumnsCreated();

            // personnalisation supplémentaire éventuelle.
            if (mCustomizer != null && mCustomizer is RennoRio.ICustomizers.IFormGridCustomizer)
            {      // le form appellant définit une fonction de personnalisation
                RennoRio.ICustomizers.IFormGridCustomizer fc = (RennoRio.ICustomizers.IFormGridCustomizer)mCustomizer;
                // Called after OnStandardColumnsCreated, so the customizer sees the finished
                // standard column set.
                fc.FormGridCustomize(this);
            }
            // Takes the first row whose hidden id cell, as text, equals dataId and moves focus to
            // that row's button cell. If no row matches, the current cell stays where it is.
            if (!string.IsNullOrEmpty(dataId))
            {
                foreach (DataGridViewRow row in ((DataGridView)dataGridView).Rows)
                {
                    if (row.Cells[StringPool.GetString(4610)].Value.ToString() == dataId)
                    {
                        ((DataGridView)dataGridView).CurrentCell = row.Cells[StringPool.GetString(573633)];
                        break;
                    }
                }
                // Cleared so that a later call to CreateColumns does not move the selection again.
                dataId = null;
            }
            // The title set in the constructor's base call is replaced here.
            Text = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(670197), StringPool.GetString(670212), StringPool.GetString(670197));
            // For the enum's zero value only the base title is shown. Any other value appends a
            // separator and the module caption in the current language.
            if (mRequested != 0)
            {
                RennoRio.Sig.SigBase o = RennoRio.Sig._SigsStatic.SigByModule(mRequested);
                Text += StringPool.GetString(5243) + o.Caption[Globals.Langue];
            }
        }
        // mise en forme des cellules
        private void dataGridView_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // Rows whose date cell is DBNull keep the default style in every column.
            if (((DataGridView)dataGridView).Rows[e.RowIndex].Cells[StringPool.GetString(117968)].Value == System.DBNull.Value)
            {
                return;
            }
            FontStyle styleFont = FontStyle.Regular;
            // A date strictly after 1 January 1900 marks the action as done and strikes the row
            // out. A row dated exactly 1900-01-01 stays regular, which matches the not-done test
            // in markActionsDone_action.
            if (Convert.ToDateTime(((DataGridView)dataGridView).Rows[e.RowIndex].Cells[StringPool.GetString(117968)].Value) > new DateTime(1900, 1, 1))
            {
                styleFont |= FontStyle.Strikeout;
            }
            // In Selnora mode one column is italicised on rows whose action type does not start
            // with the prefix that DoFollowAction sends to OpenActionForm.
            if (mIsSelnora)
            {
                if (((DataGridView)dataGridView).Columns[e.ColumnIndex].Name == StringPool.GetString(23616))
                {
                    if (!((DataGridView)dataGridView).Rows[e.RowIndex].Cells[StringPool.GetString(121698)].Value.ToString().StartsWith(StringPool.GetString(118810)))
                    {
                        styleFont |= FontStyle.Italic;
                    }
                }
            }
            // FontStyle.Regular is 0, so a new Font is created only when at least one style flag
            // was added. Otherwise the grid's font is left as it is.
            if (styleFont != 0)
            {
                e.CellStyle.Font = new Font(e.CellStyle.Font, styleFont);
            }
        }

        /// <summary>
        /// Ignores header cells (negative indexes) and every column except the button column.
        /// </summary>
        private void dataGridView_CellSuperClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0)
                return;
            if (e.ColumnIndex < 0)
                return;
            if (((DataGridView)dataGridView).Columns[e.ColumnIndex].Name != StringPool.GetString(573633))
                return;

            DoFollowAction(e.RowIndex);
        }

        /// <summary>
        /// Follows the action on the given row: prefixed types open in-process in Selnora mode, and
        /// the others are sent to the tunnel when one exists. Otherwise nothing happens.
        /// </summary>
        private void DoFollowAction(int rowindex)
        {
            if (rowindex < 0)
                return;
            if (rowindex >= ((DataGridView)dataGridView).Rows.Count)
                return;
            // The type is padded to at least 10 characters, so the prefix test and the command
            // argument use a fixed width.
            string TyAction = ((DataGridView)dataGridView).Rows[rowindex].Cells[StringPool.GetString(121698)].Value.ToString().PadRight(10);

            if (_Divers.IsModuleSelnora(StringPool.GetString(139849)))
            {
                if (TyAction.StartsWith(StringPool.GetString(118810)))
                {
                    // The dataview string joins a prefix, the module and the row id, each padded
                    // to 10, followed by the current query.
                    string dataview = StringPool.GetString(1335802) + Module.ToString().PadRight(10) + ((DataGridView)dataGridView).Rows[rowindex].Cells[StringPool.GetString(4610)].Value.ToString().PadRight(10) + mReqSql;
                    Globals.MainInstance.OpenActionForm(((DataGridView)dataGridView).Rows[rowindex].Cells[StringPool.GetString(4610)].Value.ToString(), Module, ((DataGridView)dataGridView).Rows[rowindex].Cells[StringPool.GetString(114998)].Value.ToString(), mUniqueId, false, dataview);
                    return;
                }
            }

            // When not in Selnora mode, prefixed types fall through to this test and are skipped.
            // Other types also need a tunnel instance.
            if (!TyAction.StartsWith(StringPool.GetString(118810)) && Globals.TunnelInstance != null)
            {

                string arg = "";
                // In the multi-dossier case (base id non-empty and equal to the multi-dossier id)
                // a query-based prefix is added and the close command carries module and id.
                // Otherwise a fixed close command is used.
                if (Globals.IdFiduBaseValue != "" && Globals.IdFiduBaseValue == Globals.MultiDossiersIdValue)
                {
                    arg = StringPool.GetString(1651703) + mReqSql + StringPool.GetString(1336725);
                }
                string closeCmd;
                if (Globals.IdFiduBaseValue != "" && Globals.IdFiduBaseValue == Globals.MultiDossiersIdValue)
                {
                    closeCmd = StringPool.GetString(1651941) + Module.ToString().PadRight(10) + MercatorApi.Api.UnquoteFox(((DataGridView)dataGridView).Rows[rowindex].Cells[StringPool.GetString(4610)].Value.ToString().PadRight(10)) + StringPool.GetString(1651964);
                }
                else
                {
                    closeCmd = StringPool.GetString(368463);
                }
                // Format arguments: {0} id padded to 10, {1} module padded to 10, {2} second key
                // padded and unquoted with UnquoteFox, {3} padded type, {4} close command, {5} the
                // form's GUID.
                string cmd = arg + string.Format(StringPool.GetString(1651822),
                    ((DataGridView)dataGridView).Rows[rowindex].Cells[StringPool.GetString(4610)].Value.ToString().PadRight(10),
                    Module.ToString().PadRight(10),
                    MercatorApi.Api.UnquoteFox(((DataGridView)dataGridView).Rows[rowindex].Cells[StringPool.GetString(114998)].Value.ToString().PadRight(10)),
                    TyAction,
                    closeCmd,
                    mUniqueId);
                // Commands containing the marker string go straight to the tunnel with
                // UseBeginInvoke set. All others go through DoCmdWithOpenVfpForm.
                if (cmd.Contains(StringPool.GetString(1312)))
                {
                    Globals.TunnelInstance.UseBeginInvoke = true;
                    Globals.TunnelInstance.DoCmd(cmd);
                    return;
                }
                _Divers.DoCmdWithOpenVfpForm(cmd);
            }
        }

        // positionner la cellule sur une autre pour valider la saisie en cours
        private void CommitGridEdits()
        {
            // Moves the current cell to a neighbouring row and back so the grid pushes a pending
            // checkbox edit into the DataTable. With one row there is no neighbour, so a copy is
            // added temporarily: rows become 2, focus goes 0→1→0, and the copy is removed. With
            // two or more rows, the last row moves up and back and any other row moves down and
            // back.
            DataTable dt = (DataTable)dataGridView.DataSource;

            DataRow dri = null;
            if (dt.Rows.Count == 1)
            {
                dri = dt.NewRow();
                MercatorApi.Api.DataRowMerge(dri, dt.Rows[0]);
                dt.Rows.Add(dri);
            }
            // CurrentRow must not be null here. On a row at index 0 that is also the last
            // row, nothing moves.
            if (((DataGridView)dataGridView).CurrentRow.Index < ((DataGridView)dataGridView).Rows.Count - 1)
            {
                ((DataGridView)dataGridView).CurrentCell = ((DataGridView)dataGridView).Rows[((DataGridView)dataGridView).CurrentRow.Index + 1].Cells[0];
                ((DataGridView)dataGridView).CurrentCell = ((DataGridView)dataGridView).Rows[((DataGridView)dataGridView).CurrentRow.Index - 1].Cells[0];
            }
            else if (((DataGridView)dataGridView).CurrentRow.Index > 0)
            {
                ((DataGridView)dataGridView).CurrentCell = ((DataGridView)dataGridView).Rows[((DataGridView)dataGridView).CurrentRow.Index - 1].Cells[0];
                ((DataGridView)dataGridView).CurrentCell = ((DataGridView)dataGridView).Rows[((DataGridView)dataGridView).CurrentRow.Index + 1].Cells[0];
            }
            // Removes the temporary copy so the DataTable ends with the rows it started with.
            if (dri != null)
            {
                dt.Rows.Remove(dri);
            }
        }

        // lancement suppression action - attention async: execution différée via déclenchement timer
        private void onDeleteAction(Object sender, System.EventArgs e)
        {
            // The commit must happen before the timer fires so the deferred code sees the latest
            // checkbox values.
            CommitGridEdits();
            // The delete logic then runs from the timer instead of inside the menu click handler.
            new RennoRio._BaseClasses.TimerOneShot(new EventHandler(deleteAction_action));
        }

        // lancement deleteaction differé
        private void deleteAction_action(Object sender, System.EventArgs e)
        {
            // Two confirmations: a general one, then one that gives the number of rows found.
            if (!Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1652005), StringPool.GetString(1652080), StringPool.GetString(1652177))))
            {
                return;
            }

            DataTable dt = (DataTable)dataGridView.DataSource;
            // The rows come from the DataTable through a Select filter, not from what is visible
            // in the grid.
            DataRow[] dr = dt.Select(StringPool.GetString(1652274));
            if (dr.Length == 0)
            {
                // When nothing is selected, message 7 is shown and nothing is deleted.
                Dialogs.Stop(MercatorApi.Api.Iif_langue(Globals.Langue, 7));
                return;
            }
            if (!Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1652291), StringPool.GetString(1652340), StringPool.GetString(1652389)) + dr.Length.ToString() + StringPool.GetString(77761) + _Divers.Iif_langue(Globals.Langue, StringPool.GetString(31294), StringPool.GetString(31315), StringPool.GetString(31342))))
            {
                return;
            }

            StringBuilder sb = new StringBuilder();
            foreach (DataRow dri in dr)
            {
                // One statement per row is appended to a single batch. The id and the second key
                // are escaped with UnquoteSql, and the module enum is formatted as text.
                sb.AppendFormat(StringPool.GetString(1652434), MercatorApi.Api.UnquoteSql(dri[StringPool.GetString(4610)].ToString()), mRequested, MercatorApi.Api.UnquoteSql(dri[StringPool.GetString(114998)].ToString()));
            }
            using (MercatorApi.MercatorSqlConnection oConn = new MercatorApi.MercatorSqlConnection(Globals.RepDataValue, true))
            {
                // If there is no connection the method returns without a message or a refresh.
                if (oConn.Connection == null)
                {
                    return;
                }
                using (SqlTransaction oTran = oConn.Connection.BeginTransaction())
                using (SqlCommand oCmd = new SqlCommand(sb.ToString(), oConn.Connection, oTran))
                {
                    // If SqlExec fails, the transaction is rolled back and the grid is not
                    // refreshed. Only a commit is followed by RefreshContent.
                    if (!MercatorApi.Api.SqlExec(oCmd))
                    {
                        MercatorApi.Api.SafeRollback(oTran);
                        return;
                    }
                    oTran.Commit();
                }
            }

            RefreshContent();
        }

        // lancement marquage des actions faites - execution différée via déclenchement timer
        private void onMarkActionsDone(Object sender, System.EventArgs e)
        {
            // Same pattern as onDeleteAction: commit the edits, then defer the work to a timer.
            CommitGridEdits();
            new RennoRio._BaseClasses.TimerOneShot(new EventHandler(markActionsDone_action));
        }

        // marquage differé des actions cochées
        private void markActionsDone_action(Object sender, System.EventArgs e)
        {
            if (!Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1652590), StringPool.GetString(1652681), StringPool.GetString(1652802))))
            {
                return;
            }

            DataTable dt = (DataTable)dataGridView.DataSource;
            // Candidates are not-done rows, meaning a null date or a date on or before 1900-01-01,
            // that are also checked. A row dated 1900-01-02 counts as done and is skipped even if
            // it is checked.
            DateTime dateLimit = new DateTime(1900, 1, 1);
            List<DataRow> rows = new List<DataRow>();
            foreach (DataRow dri in dt.Rows)
            {
                if (dri[StringPool.GetString(117968)] == DBNull.Value || Convert.ToDateTime(dri[StringPool.GetString(117968)]) <= dateLimit)
                {
                    if (Convert.ToBoolean(dri[StringPool.GetString(909744)]))
                    {
                        rows.Add(dri);
                    }
                }
            }
            if (rows.Count == 0)
            {
                Dialogs.Stop(MercatorApi.Api.Iif_langue(Globals.Langue, 7));
                return;
            }
            if (!Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1652927), StringPool.GetString(1652966), StringPool.GetString(1653007)) + rows.Count.ToString() + StringPool.GetString(77761) + _Divers.Iif_langue(Globals.Langue, StringPool.GetString(31294), StringPool.GetString(31315), StringPool.GetString(31342))))
            {
                return;
            }

            // The progress count equals the candidate count. It advances before each row,
            // including rows that are later skipped.
            Progress.ProgressCreate(rows.Count);
            foreach (DataRow dri in rows)
            {
                Progress.ProgressIncrement(1);
                string tyAction = dri[StringPool.GetString(121698)].ToString();
                // In Selnora mode, prefixed rows are handled by ActionEngine. A missing
                // DataContent skips the row silently. A MarkAsDone failure reports only when an
                // error text exists. After MarkAsDone succeeds, Save is called, and a failed Save
                // reports with a fallback text.
                if (mIsSelnora && tyAction.StartsWith(StringPool.GetString(118810)))
                {
                    using (RennoRio.Engine.Crm.ActionEngine engine = RennoRio.Engine.Crm.ActionEngine.LoadExisting(dri[StringPool.GetString(4610)].ToString(), mRequested, dri[StringPool.GetString(114998)].ToString(), null))
                    {
                        if (engine.DataContent == null)
                        {
                            continue;
                        }
                        if (!engine.MarkAsDone(true))
                        {
                            if (engine.LastErrorText != null)
                            {
                                Dialogs.Stop(StringPool.GetString(1653050) + dri[StringPool.GetString(119808)].ToString() + StringPool.GetString(1653075) + engine.LastErrorText);
                            }
                        }
                        else if (!engine.Save())
                        {
                            Dialogs.Stop(StringPool.GetString(1653082) + dri[StringPool.GetString(119808)].ToString() + StringPool.GetString(1653075) + MercatorApi.Api.IsNull(engine.LastErrorText, StringPool.GetString(119889)));
                        }
                    }
                    // Rows handled by the engine never reach the tunnel branch below.
                    continue;
                }
                if (Globals.TunnelInstance != null && !tyAction.StartsWith(StringPool.GetString(118810)))
                {
                    // Placeholders: {0} id padded, {1} module, {2} second key padded and unquoted
                    // with UnquoteFox, {3} type padded. One command is sent per row.
                    string cmdFormat = StringPool.GetString(1653095)
                        + StringPool.GetString(1653229)
                        + StringPool.GetString(1653395)
                        + StringPool.GetString(1653488)
                        + StringPool.GetString(1653541)
                        + StringPool.GetString(1653610)
                        + StringPool.GetString(1653663)
                        + StringPool.GetString(1653710)
                        + StringPool.GetString(1653743)
                        + StringPool.GetString(1467698);
                    string cmd = string.Format(cmdFormat, dri[StringPool.GetString(4610)].ToString().PadRight(10), mRequested, MercatorApi.Api.UnquoteFox(dri[StringPool.GetString(114998)].ToString().PadRight(10)), tyAction.PadRight(10));
                    Globals.TunnelInstance.DoCmd(cmd);
                }
            }
            Progress.ProgressDestroy();

            // Reloads with the stored query. A null table, for example an empty result after
            // LoadActionsTable has shown its message, closes the form.
            DataTable dtNew = LoadActionsTable(ref mReqSql, null);
            if (dtNew != null)
            {
                bool ok = dataGridView.UpdateContent(dtNew);
                return;
            }
            Close();
        }

        // Ouvrir la boite de dialogue config
        private void onContextConfig(Object sender, System.EventArgs e)
        {
            // This test uses a different module argument from the one behind mIsSelnora. The
            // non-Selnora path asks the tunnel for new criteria and treats one fixed result as a
            // cancel.
            if (!_Divers.IsModuleSelnora(StringPool.GetString(115011)))
            {
                if (Globals.TunnelInstance != null)
                {
                    // The busy flag is raised only around the tunnel evaluation.
                    Globals.Main.SetFoxProThreadBusy(true);
                    string result = Globals.TunnelInstance.EvalString(string.Format(StringPool.GetString(1653772), mRequested, mDialogConfig));
                    Globals.Main.SetFoxProThreadBusy(false);
                    if (result == StringPool.GetString(1653861))
                    {
                        return;
                    }
                    // The new query and the new dialog config are cut from the same result using
                    // two pairs of delimiters.
                    string query = MercatorApi.Api.StrExtract(result, StringPool.GetString(762950), StringPool.GetString(762967));
                    // The customizer is passed, so an IStringUpdater may rewrite the query.
                    // Because the query is passed by ref, the rewritten text is what gets stored
                    // in mReqSql.
                    DataTable dt = LoadActionsTable(ref query, mCustomizer);
                    // If the update fails, the previous config and query are kept.
                    if (!dataGridView.UpdateContent(dt))
                    {
                        return;
                    }
                    mDialogConfig = MercatorApi.Api.StrExtract(result, StringPool.GetString(762986), StringPool.GetString(763003));
                    mReqSql = query;
                }
            }
            else
            {
                // The Selnora path uses the criteria dialog, pre-filled from the stored config.
                // Only an OK result reloads the grid and then stores the new config and query.
                using (RennoRio.Forms.Hist.HistDialogs.HistAskActions dlg = new RennoRio.Forms.Hist.HistDialogs.HistAskActions(mRequested, mCustomizer, mCurSigForm, CheckState.Unchecked))
                {
                    HistDialogHelper.ApplyTagValues(dlg, mDialogConfig);
                    dlg.ShowDialog(Globals.iw);
                    if (dlg.DialogResult == DialogResult.OK)
                    {
                        string query = dlg.query;
                        DataTable dt = LoadActionsTable(ref query, mCustomizer);
                        if (!dataGridView.UpdateContent(dt))
                        {
                            return;
                        }
                        mDialogConfig = HistDialogHelper.CollectText(dlg);
                        mReqSql = query;
                    }
                }
            }
        }

        /// <summary>
        /// Sets the checkbox of every DataTable row to true when the sender is the item named like
        /// miDone, and to false for any other sender.
        /// </summary>
        private void onMarkActions(Object sender, EventArgs e)
        {
            ToolStripMenuItem miSource = (ToolStripMenuItem)sender;
            DataTable dt = (DataTable)dataGridView.DataSource;
            foreach (DataRow dri in dt.Rows)
            {
                dri[StringPool.GetString(909744)] = miSource.Name == StringPool.GetString(318770);
            }
            // Only the current row's checkbox cell is invalidated here.
            if (((DataGridView)dataGridView).CurrentRow != null && ((DataGridView)dataGridView).CurrentRow.Index >= 0)
                ((DataGridView)dataGridView).InvalidateCell(((DataGridView)dataGridView).CurrentRow.Cells[StringPool.GetString(909744)]);
        }

        private void onFormClose(object sender, FormClosedEventArgs e)
        {
            // The column layout is saved before the customizer's close hook is called.
            dataGridView.SaveColumnLayout();
            if (mCustomizer != null && mCustomizer is RennoRio.ICustomizers.IFormClosedCustomizer)
            {        // le form appellant définit une fonction de personnalisation
                RennoRio.ICustomizers.IFormClosedCustomizer fc = (RennoRio.ICustomizers.IFormClosedCustomizer)mCustomizer;
                fc.FormClosedCustomize(this);
            }
        }

        #endregion

        #region Methods

        // next prev sélection
        //
        public string NextPrev(RennoRio.GridPro.NextPrevDir dir, string[] columnNames)
        {
            // Delegates to the grid, which uses the given column names.
            return dataGridView.NextPrev(dir, columnNames);
        }

        // rafraichissement contenu
        public void RefreshContent()
        {
            // No customizer is passed, so the stored query is used unchanged. The result of
            // UpdateContent is not checked.
            DataTable dt = LoadActionsTable(ref mReqSql, null);
            bool ok = dataGridView.UpdateContent(dt);
        }

        /// <summary>
        /// Takes a snapshot keyed by the id and two key columns, reloads, then applies the snapshot
        /// to the new content. If the reload returns null, the form closes.
        /// </summary>
        internal void TakeSnapshotAndRefresh()
        {
            dataGridView.SnapshotTake(new string[] { StringPool.GetString(4610), StringPool.GetString(114985), StringPool.GetString(114998) });
            DataTable dt = LoadActionsTable(ref mReqSql, null);
            if (dt != null)
            {
                bool ok = dataGridView.UpdateContent(dt);
                dataGridView.SnapshotApply();
                return;
            }
            Close();
        }

        /// <summary>
        /// Lets an IStringUpdater customizer rewrite the query, then prefixes it with a fixed part
        /// whose date setting follows DateMdyFlag, and runs it with Zselect. Returns null when the
        /// query fails or returns no rows.
        /// </summary>
        internal static DataTable LoadActionsTable(ref string query, object customizer)
        {
            if (customizer != null)
            {
                if (customizer is RennoRio.ICustomizers.IStringUpdater)
                {    // personnalisation
                    RennoRio.ICustomizers.IStringUpdater updater = (RennoRio.ICustomizers.IStringUpdater)customizer;
                    query = updater.StringUpdate(query);
                }
            }
            DataSet ds = MercatorApi.Api.Zselect(Globals.RepDataValue, StringPool.GetString(937743) + MercatorApi.Api.Iif(Globals.DateMdyFlag, StringPool.GetString(937774), StringPool.GetString(937781)) + StringPool.GetString(5503) + query);
            if (ds == null)
            {
                return null;
            }
            // An empty result shows message 7 and returns null. markActionsDone_action and
            // TakeSnapshotAndRefresh close the form on null.
            if (ds.Tables[0].Rows.Count == 0)
            {
                Dialogs.Stop(MercatorApi.Api.Iif_langue(Globals.Langue, 7));
                return null;
            }
            // Trailing spaces are trimmed from the table's values, except in the one column passed
            // in the exclusion array.
            MercatorApi.Api.TrimEndDataTable(ds.Tables[0], false, new string[] { StringPool.GetString(33219) });
            return ds.Tables[0];
        }
        #endregion
    }    // class actionsform
}
