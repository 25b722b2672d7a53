/*
 * Shows, inside a SigForm, the action events logged against the form's current record by the
 * current user, and lets the user add or delete them. FillWithData builds a query from the form's
 * current row and passes it through an optional customizer. It runs the query and loads the table
 * into the embedded ActionsTreeControl. OnAfterRead triggers that fill when the parent is visible.
 * FillWithData also stores the SigForm link that the create button needs. Deleting goes through
 * the Form property instead, then reloads the tree.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using MercatorApi;
using RennoRio._BaseClasses;
using RennoRio.Forms.Sig.SigClasses;
using RennoRio.MovableControls;
using RennoRio.MovableControls.Interfaces;


namespace RennoRio.Forms.Sig.SigObjects
{

    /// <summary>
    /// Hidden from the designer toolbox. The control is placed in code as a movable control, and
    /// IFillWhenVisible marks it as one that fills its data when shown.
    /// </summary>
    [ToolboxItem(false)]
    public class ActionsTree : UserControl, IMovableControl, IFillWhenVisible
    {

        #region Class specific members

        private IFormForMovableControls _form;
        /// <summary>
        /// Set only by FillWithData when the hosting form is a SigForm. Until then the create
        /// button does nothing.
        /// </summary>
        private SigForm _sigFormLink;
        internal bool afterDone;
        /// <summary>
        /// Ident of the record most recently loaded. It keeps its old value when FillWithData finds
        /// no SigForm.
        /// </summary>
        internal string lastIdFilled;

        /// <summary>
        /// Each tooltip is picked from three pooled strings by Iif_langue according to
        /// Globals.Langue.
        /// </summary>
        public ActionsTree()
        {
            InitializeComponent();
            _panelButtons.BackColor = Globals.FormBackColorValue;
            _treeActions.InitializeColumns();
            _buttonCreateActionLog.Tooltip = _Divers.Iif_langue(Globals.Langue, Dialogs2.StringPool.GetString(576923), Dialogs2.StringPool.GetString(576952), Dialogs2.StringPool.GetString(576997));
            _buttonDeleteActionLog.Tooltip = _Divers.Iif_langue(Globals.Langue, Dialogs2.StringPool.GetString(21518), Dialogs2.StringPool.GetString(577044), Dialogs2.StringPool.GetString(577057));
        }

        /// <summary>
        /// True only when every condition holds. Evaluation stops at the first false one, so the
        /// field-list lookups run only once the version reaches 860 and the module checks pass.
        /// </summary>
        internal static bool CanUseActionsTree()
        {
            return Globals.VersionNumber >= 860 && Globals.OptionsValue.Contains("moduleError") && _Divers.IsModuleSelnora("moduleError") && Globals.EngineCrmInstance.FieldListActions.ContainsKey("SIGACTIONS.STATUT") && Globals.EngineCrmInstance.FieldListActions.ContainsKey("SIGACTIONS.ISEVALUABLE") && Globals.EngineCrmInstance.FieldListActions.ContainsKey("SIGACTIONS.FORECASTSTATE");
        }

        #endregion //Class specific members


        #region Properties

        public IFormForMovableControls Form
        {
            get { return _form; }
            // Write-once: the first non-null value sticks and later assignments are ignored.
            // Assigning null leaves the field open for a later value.
            set { if (_form == null) { _form = value; } }
        }

        public bool UserMode { get; set; }

        public bool AfterDone
        {
            get { return afterDone; }
            set { afterDone = value; }
        }

        public List<MovableExpression> ExpressionsToRefresh { get; set; }

        public ActionsTreeControl ActionsTreeControl => _treeActions;

        #endregion //Properties

        #region Overrides

        [Category("Mercator")]
        [Description("After reading current record value")]
        [Browsable(true)]
        public event AfterReadHandler AfterRead;

        public delegate void AfterReadHandler(object sender, EventArgs e);

        /// <summary>
        /// Reloads only when a parent exists and is visible. AfterRead is raised in every case,
        /// including when no reload happened.
        /// </summary>
        public virtual void OnAfterRead(EventArgs e)
        {
            if (Parent != null)
                if (Parent.Visible)
                    FillWithData();

            if (AfterRead != null)
                AfterRead(this, e);
        }

        [Browsable(true)]
        [Description("Before writing current record value")]
        [Category("Mercator")]
        public event BeforeWriteHandler BeforeWrite;

        public delegate void BeforeWriteHandler(object sender, EventArgs e);

        public virtual void OnBeforeWrite(EventArgs e)
        {
            if (BeforeWrite != null)
                BeforeWrite(this, e);
        }

        [Category("Mercator")]
        [Description("After writing current record value")]
        [Browsable(true)]
        public event AfterWriteHandler AfterWrite;

        public delegate void AfterWriteHandler(object sender, EventArgs e);

        public virtual void OnAfterWrite(EventArgs e)
        {
            if (AfterWrite != null)
                AfterWrite(this, e);
        }

        #endregion //Overrides


        #region Buiding

        public string LastIdFilled
        {
            get { return lastIdFilled; }
        }

        /// <summary>
        /// Does nothing unless the control sits on a SigForm. Also enables or disables both buttons
        /// on each call.
        /// </summary>
        public void FillWithData()
        {
            // We must connect the module with the current record   

            var theForm = FindForm();
            if (theForm is SigForm)
            {
                _sigFormLink = (SigForm) theForm;
                lastIdFilled = _sigFormLink.DataSourceRow[_sigFormLink.Smodule.Substring(0, 1) + "IDENT"].ToString();

                // The read-only flag column is "READONLY" plus the first five characters of the
                // module name plus a pooled suffix. When the flag is true, both buttons are
                // disabled.
                var canEdit = !Convert.ToBoolean(Globals.CurrentUser["READONLY" + Api.Left(_sigFormLink.Sig.Module.ToString(), 5) + Dialogs2.StringPool.GetString(577152)]);
                _buttonCreateActionLog.Enabled = canEdit;
                _buttonDeleteActionLog.Enabled = canEdit;

                // Selects this record's events for the form's data module that were logged by the
                // current user and whose flag is mapped to the Sig module, newest first. The label
                // column is CODE_ plus the lower-cased language name, aliased LIBRE. The ident is
                // padded to 10 characters, so "A12" is sent as "A12" followed by seven spaces.
                // Only the ident and user id go through Api.UnquoteSql.
                var select = string.Format("SELECT ACTIONS.CODE_" + Globals.Langue.ToString().ToLower() +
                                           " AS 'LIBRE', " +
                                           " EVENTS.*" +
                                           " FROM " +
                                           "    EVENTS," +
                                           "    WA_MODULESACTIONS" +
                                           "    INNER JOIN ACTIONS" +
                                           "    ON" +
                                           "       WA_MODULESACTIONS.ACTIONFLAG = ACTIONS.FLAG" +
                                           " WHERE " +
                                           "    EVENTS.IDENT='{0}'" +
                                           "    AND EVENTS.EVFLAG = WA_MODULESACTIONS.ACTIONFLAG" +
                                           "    AND EVENTS.MODULE = '{1}'" +
                                           "    AND EVLOGINAME='{2}'" +
                                           "    AND WA_MODULESACTIONS.MODULE='{3}'" +
                                           " ORDER BY EVDATECREATE DESC",
                                           Api.UnquoteSql(_sigFormLink.DataSourceRow[_sigFormLink.SigData.Letter1 + "IDENT"].ToString().PadRight(10)),
                                           _sigFormLink.SigData.Module,
                                           Api.UnquoteSql(Globals.UserId),
                                           _sigFormLink.Sig.Module);

                // A customizer that implements IStringUpdater may rewrite the SQL. The rewritten
                // text is both executed and handed to the tree with its table.
                object precedingSql = select;
                if (_sigFormLink.Sig.customizer != null && _sigFormLink.Sig.customizer is ICustomizers.IStringUpdater)
                    precedingSql = ((ICustomizers.IStringUpdater)_sigFormLink.Sig.customizer).StringUpdate((string)precedingSql);

                var ds = Api.Zselect(Globals.RepData, (string) precedingSql);

                // Case select error
                if (ds == null || ds.Tables.Count < 1)
                    return;

                // Removes trailing padding from the loaded values before the tree sees them.
                Api.TrimEndDataTable(ds.Tables[0]);
                _treeActions.LoadFromQuery(ds.Tables[0], (string) precedingSql);
            }
        }

        internal void RefreshTree()
        {
            _treeActions.ReloadPreservingExpanded();
        }

        #endregion //Buiding

        #region Events

        /// <summary>
        /// Needs a prior FillWithData. Stops on a blank record ident or when the action chooser
        /// returns null.
        /// </summary>
        private void _buttonCreateActionLog_Click(object sender, EventArgs e)
        {
            if (_sigFormLink == null)
                return;

            var libelle = _sigFormLink.DataSourceRow[_sigFormLink.SigData.Letter1 + "IDENT"].ToString().PadRight(10);
            if (libelle.Trim() == "")
                return;

            var module = Globals.Main.ChooseAction(_sigFormLink.SigData.Module, "EVENTS");
            if (module == null)
                return;

            var form = Globals.Main.OpenActionNew(_sigFormLink.SigData.Module, libelle, module);
        }

        /// <summary>
        /// Uses the Form property cast to SigForm rather than _sigFormLink, so Form must hold the
        /// hosting SigForm.
        /// </summary>
        private void _buttonDelete_Click(object sender, EventArgs e)
        {
            if (_treeActions.Tree.SelectedNode == null)
                return;

            var sigFormLink = (SigForm) _form;
            var dataRowNode = (DataRowNode) _treeActions.Tree.SelectedNode;

            // A node whose parent is not a DataRowNode is top level. It is expanded first so its
            // children exist, and it may be deleted only if it has none.
            if (dataRowNode.Parent is DataRowNode == false)
            {
                dataRowNode.Expand();
                if (dataRowNode.Nodes.Count != 0)
                {
                    RennoRio.Dialogs.Stop(
                        _Divers.Iif_langue(Globals.Langue, "Vous ne pouvez supprimer que la ligne de niveau 2.", "Please delete lines at second level.", "Hier können Sie nur eine Zeile der 2ten Ebene löschen."));
                    return;
                }
            }

            // The value checked here is the current record's ident, not an event id. A blank ident
            // cancels the delete.
            var eventId = sigFormLink.DataSourceRow[sigFormLink.SigData.Letter1 + "IDENT"].ToString().Trim();
            if (eventId == "")
                return;

            // Delete action log
            int answer;
            // Rows with a non-empty LOGIN get a three-button prompt. Answer 3 cancels, 1 deletes
            // the row, and any other answer marks it deleted with the login.
            if (dataRowNode.dataRow.Table.Columns.Contains("LOGIN") && dataRowNode.dataRow["LOGIN"].ToString() != "")
            {
                answer = RennoRio.Dialogs.Answer3Buttons(
                    _Divers.Iif_langue(Globals.Langue, Dialogs2.StringPool.GetString(575562), Dialogs2.StringPool.GetString(575651), Dialogs2.StringPool.GetString(575764)),
                    _Divers.Iif_langue(Globals.Langue, "Oui, supprimer l'action.", "Yes, delete this action", "Ja, die Aktion löschen."),
                    _Divers.Iif_langue(Globals.Langue, "Non.", "No.", "Nein."),
                    Api.Iif_langue(Globals.Langue, 1)
                );
                if (answer == 3)
                    return;
            }
            else
            {
                // Without a login only a yes/no prompt is shown, and yes always leads to the
                // physical DELETE.
                if (!RennoRio.Dialogs.AnswerYesNo(
                        _Divers.Iif_langue(Globals.Langue, "Etes vous sur de vouloir supprimer cette action ?", "Do you want to delete the selected Action anyway ?", "Wollen Sie die angezeigte Aktion trotzdem löschen?")))
                    return;
                answer = 1;
            }

            string select;
            if (answer == 1)
                select = "DELETE FROM EVENTS WHERE IDENT=@IDENT AND EVFLAG=@EVFLAG AND MODULE=@MODULE";
            else
                select = "UPDATE EVENTS SET DELETED='X',DELETEDDATE=GETUTCDATE(),DELETEDID=@LOGIN WHERE IDENT=@IDENT AND EVFLAG=@EVFLAG AND MODULE=@MODULE";

            // If no connection is obtained, the method returns without reloading the tree.
            using (MercatorSqlConnection con = new MercatorSqlConnection(Globals.RepDataValue, true))
            {
                // Connection
                if (con.Connection == null)
                    return;

                using (SqlCommand cmd = new SqlCommand(select, con.Connection))
                {
                    // All parameters are typed Char. IDENT is bound to the raw row value here,
                    // unpadded, unlike the padded literal in the select.
                    cmd.Parameters.AddWithValue("@IDENT", sigFormLink.DataSourceRow[sigFormLink.SigData.Letter1 + "IDENT"]).SqlDbType = SqlDbType.Char;
                    cmd.Parameters.AddWithValue("@MODULE", sigFormLink.SigData.Module).SqlDbType = SqlDbType.Char;

                    // Only the parameters the chosen statement names are added: EVFLAG for both
                    // statements, LOGIN for the UPDATE.
                    cmd.Parameters.AddWithValue("@EVFLAG", dataRowNode.dataRow["EVFLAG"]).SqlDbType = SqlDbType.Char;
                    // Only the UPDATE names @LOGIN, so it is added only on that path.
                    if (answer != 1)
                        cmd.Parameters.AddWithValue("@LOGIN", dataRowNode.dataRow["LOGIN"]).SqlDbType = SqlDbType.Char;

                    // A failed execution leaves the tree as it was.
                    if (!Api.SqlExec(cmd))
                        return;
                }
            }

            // Reloads so the deleted or marked row disappears while expanded branches stay open.
            _treeActions.ReloadPreservingExpanded();
        }

        #endregion

        #region Building

        private IContainer components;
        private Panel _panelButtons;
        private ActionsTreeControl _treeActions;
        private ButtonX _buttonDeleteActionLog;
        private ButtonX _buttonCreateActionLog;

        /// <summary>
        /// Disposes the components container on explicit disposal, then the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// The panel is added after the tree, so it docks to the bottom first and the Fill-docked
        /// tree takes the remaining space.
        /// </summary>
        private void InitializeComponent()
        {
            _panelButtons = new Panel();
            _buttonDeleteActionLog = new ButtonX();
            _buttonCreateActionLog = new ButtonX();
            _treeActions = new ActionsTreeControl();
            _panelButtons.SuspendLayout();
            SuspendLayout();

            // Buttons panel
            _panelButtons.Controls.Add(_buttonDeleteActionLog);
            _panelButtons.Controls.Add(_buttonCreateActionLog);
            _panelButtons.Dock = DockStyle.Bottom;
            _panelButtons.Location = new System.Drawing.Point(0, 323);
            _panelButtons.Name = "_panelButtons";
            _panelButtons.Size = new System.Drawing.Size(452, 40);
            _panelButtons.TabIndex = 1;

            // Delete button
            _buttonDeleteActionLog.AccessibleRole = AccessibleRole.PushButton;
            _buttonDeleteActionLog.ColorTable = eButtonColor.BlueOrb;
            _buttonDeleteActionLog.Image = Dialogs2.Resources2.wrem16;
            _buttonDeleteActionLog.Location = new System.Drawing.Point(46, 7);
            _buttonDeleteActionLog.Name = "_buttonDeleteActionLog";
            _buttonDeleteActionLog.Size = new System.Drawing.Size(26, 26);
            _buttonDeleteActionLog.TabIndex = 5;
            _buttonDeleteActionLog.Click += _buttonDelete_Click;

            // Create button
            _buttonCreateActionLog.AccessibleRole = AccessibleRole.PushButton;
            _buttonCreateActionLog.ColorTable = eButtonColor.BlueOrb;
            _buttonCreateActionLog.Image = Dialogs2.Resources2.wins16;
            _buttonCreateActionLog.Location = new System.Drawing.Point(14, 7);
            _buttonCreateActionLog.Name = "_buttonCreateActionLog";
            _buttonCreateActionLog.Size = new System.Drawing.Size(26, 26);
            _buttonCreateActionLog.TabIndex = 4;
            _buttonCreateActionLog.Click += _buttonCreateActionLog_Click;

            // Actions tree
            _treeActions.Dock = DockStyle.Fill;
            _treeActions.Location = new System.Drawing.Point(0, 0);
            _treeActions.TreeMode = ActionsTreeControl.ActionsTreeEnum.Sig;
            _treeActions.Name = "_treeActions";
            _treeActions.Size = new System.Drawing.Size(452, 323);
            _treeActions.TabIndex = 2;

            // Control
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(_treeActions);
            Controls.Add(_panelButtons);
            Name = "ActionsTree";
            Size = new System.Drawing.Size(452, 363);
            _panelButtons.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion //Building

        #region IMovableControl interface

        /// <summary>
        /// The interface members forward directly to the inherited Control members.
        /// </summary>
        string IMovableControl.Name
        {
            get { return Name; }
            set { Name = value; }
        }

        bool IMovableControl.Enabled
        {
            get { return Enabled; }
            set { Enabled = value; }
        }

        Control IMovableControl.Parent
        {
            get { return Parent; }
            set { Parent = value; }
        }

        bool IMovableControl.Focus()
        {
            return Focus();
        }

        #endregion // IMovableControl interface

    }
}
