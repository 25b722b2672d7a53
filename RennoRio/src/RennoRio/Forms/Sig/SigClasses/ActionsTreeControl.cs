/*
 * Shows action rows from a DataTable as a multi-column AdvTree in one of two layouts, Sig or Hist,
 * chosen through TreeMode before InitializeColumns builds the headers. LoadFromQuery keeps the
 * query text and fills the top level, giving each top-level node a placeholder child so it shows
 * an expander. Expanding such a node swaps the placeholder for history rows queried by that row's
 * Action_Number, Fun_Type and Task_Number, and FillNodes adds them too. ReloadPreservingExpanded
 * reruns the kept query and re-expands top-level nodes by Name key. Every row hosts a button that
 * opens its action, and AddingNode lets the host form adjust each node.
 */
using DevComponents.AdvTree;
using DevComponents.DotNetBar;
using MercatorApi;
using RennoRio._BaseClasses;
using RennoRio;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using RennoRio.Sig;
using RennoRio.ICustomizers;
using RennoRio.Forms.Action;
using RennoRio.Forms.Hist;

namespace RennoRio.Forms.Sig.SigClasses
{
    /// <summary>
    /// Keeps the control out of the designer toolbox; forms create it in code.
    /// </summary>
    [ToolboxItem(false)]
    public class ActionsTreeControl : UserControl
    {
        /// <summary>
        /// Query text kept by LoadFromQuery and rerun by ReloadPreservingExpanded; it stays null
        /// until LoadFromQuery has been called.
        /// </summary>
        private string _stringRequest;
        /// <summary>
        /// Holds the table most recently passed to FillNodes, which after an expansion is the child
        /// table, not the top-level one.
        /// </summary>
        private DataTable _dtTree;
        /// <summary>
        /// Strikeout style set on rows that are done; it is created in InitializeColumns, so it is
        /// null before that call.
        /// </summary>
        private ElementStyle _styleDone;
        /// <summary>
        /// Picks the column layout, the cell mapping in FillNodes and the SQL filter and sort order
        /// used on expansion; set it before InitializeColumns.
        /// </summary>
        private ActionsTreeEnum treeType;

        private IContainer components;
        private AdvTree _treeActions;
        private NodeConnector nodeConnector1;
        private ElementStyle elementStyle1;

        public ActionsTreeControl()
        {
            this.InitializeComponent();
            _treeActions.LicenseKey = "DEVCOMPONENTS-LICENSE-KEY-PLACEHOLDER";
        }
        public enum ActionsTreeEnum
        {
            Hist, Sig
        }

        /// <summary>
        /// Tells AddingNode handlers whether a node was added at the top level (Parent) or under an
        /// expanded node (Child).
        /// </summary>
        public enum NodeEnum
        {
            Parent, Child
        }

        /// <summary>
        /// Gives handlers the strikeout style that FillNodes sets on done rows.
        /// </summary>
        public DevComponents.DotNetBar.ElementStyle StyleDone
        {
            get { return _styleDone; }
        }

        public AdvTree Tree
        {
            get { return _treeActions; }
        }

        internal ActionsTreeEnum TreeMode
        {
            get { return treeType; }
            set { treeType = value; }
        }

        /// <summary>
        /// Adds headers in display order: Sig gets User then the five shared columns and Workflow
        /// (7 columns), Hist gets Step and User first (8 columns). FillNodes fills cell i for
        /// column i, so the two must change together. Every call appends more columns and replaces
        /// the context menu.
        /// </summary>
        internal void InitializeColumns()
        {
            _styleDone = new ElementStyle();
            // Same face and size, with strikeout added, marks a finished action.
            _styleDone.Font = new Font("Tahoma", 8.25F, (FontStyle.Strikeout), GraphicsUnit.Point, ((byte)(0)));
            if (treeType == ActionsTreeEnum.Sig)
            {
                DevComponents.AdvTree.ColumnHeader columnUser = new DevComponents.AdvTree.ColumnHeader(_Divers.Iif_langue(Globals.Langue, "User", "Utilisateur", "Gebruiker"));
                columnUser.SortingEnabled = false;
                columnUser.Width.Absolute = 115;
                _treeActions.Columns.Add(columnUser);
            }
            else
            {
                DevComponents.AdvTree.ColumnHeader columnTask = new DevComponents.AdvTree.ColumnHeader(_Divers.Iif_langue(Globals.Langue, "Step", "Etape", "Staat"));
                columnTask.SortingEnabled = false;
                columnTask.Width.Absolute = 175;
                int _colTask = _treeActions.Columns.Add(columnTask);

                DevComponents.AdvTree.ColumnHeader columnUser = new DevComponents.AdvTree.ColumnHeader(_Divers.Iif_langue(Globals.Langue, "User", "Utilisateur", "Gebruiker"));
                columnUser.SortingEnabled = false;
                columnUser.Width.Absolute = 90;
                _treeActions.Columns.Add(columnUser);
            }

            DevComponents.AdvTree.ColumnHeader columnDateCre = new DevComponents.AdvTree.ColumnHeader(_Divers.Iif_langue(Globals.Langue, "Creation Date", "Date Création", "Creatie Datum"));
            columnDateCre.SortingEnabled = false;
            columnDateCre.Width.Absolute = 90;
            int _colDateCre = _treeActions.Columns.Add(columnDateCre);

            DevComponents.AdvTree.ColumnHeader columnDateDwn = new DevComponents.AdvTree.ColumnHeader(_Divers.Iif_langue(Globals.Langue, "Start Date", "Date Commencement", "Startdatum"));
            columnDateDwn.SortingEnabled = false;
            columnDateDwn.Width.Absolute = 120;
            int _colDateDwn = _treeActions.Columns.Add(columnDateDwn);

            DevComponents.AdvTree.ColumnHeader columnDateFin = new DevComponents.AdvTree.ColumnHeader(_Divers.Iif_langue(Globals.Langue, "End Date", "Date de Fin", "End Date"));
            columnDateFin.SortingEnabled = false;
            columnDateFin.Width.Absolute = 120;
            int _colDateFin = _treeActions.Columns.Add(columnDateFin);

            // Narrow column with no caption that hosts each row's RowActionButton.
            DevComponents.AdvTree.ColumnHeader columnAction = new DevComponents.AdvTree.ColumnHeader();
            columnAction.SortingEnabled = false;
            columnAction.Width.Absolute = 34;
            int _colAction = _treeActions.Columns.Add(columnAction);

            DevComponents.AdvTree.ColumnHeader columnComment = new DevComponents.AdvTree.ColumnHeader(_Divers.Iif_langue(Globals.Langue, "Comments", "Commentaires", "Commentaren"));
            columnComment.SortingEnabled = false;
            columnComment.Width.Absolute = 200;
            int _colComment = _treeActions.Columns.Add(columnComment);


            DevComponents.AdvTree.ColumnHeader columnWork = new DevComponents.AdvTree.ColumnHeader(_Divers.Iif_langue(Globals.Langue, "Workflow", "Workflow", "Workflow"));
            columnWork.SortingEnabled = false;
            columnWork.Width.Absolute = 100;
            int _colWork = _treeActions.Columns.Add(columnWork);

            // Création du menu
            MenuItem ExpandAll =
               new MenuItem(_Divers.Iif_langue(Globals.Langue, "Expand All", "Agrandir tout", "Alles uitbreiden"),
                    new EventHandler(ExpandAll_Click));

            MenuItem CollapseAll =
                new MenuItem(_Divers.Iif_langue(Globals.Langue, "Reduce All", "Reduire tout", "Alles samenvouwen"),
                    new EventHandler(CollapseAll_Click));

            MenuItem Refresh =
               new MenuItem(_Divers.Iif_langue(Globals.Langue, "Refresh display", "Mise à jour affichage", "Vernieuw scherm"),
                   new EventHandler(Refresh_Click));

            MenuItem Listing =
              new MenuItem(_Divers.Iif_langue
              (Globals.Langue, "General overview", "Récapitulatif général", "Algemeen overzicht"), new EventHandler(Listing_Click));
            // Only visible in Hist mode, since Listing_Click casts the host form to
            // HistParentActionsForm.
            Listing.Visible = treeType == ActionsTreeEnum.Hist;

            // A MenuItem with text "-" is drawn as a separator line.
            _treeActions.ContextMenu = new ContextMenu(new MenuItem[] { ExpandAll, CollapseAll, new MenuItem("-"), Listing, Refresh });

        }

        /// <summary>
        /// The caller runs the query and passes its result; the text is kept so a refresh can run
        /// it again.
        /// </summary>
        internal void LoadFromQuery(DataTable dtTree, string stringRequest)
        {
            _stringRequest = stringRequest;
            FillNodes(dtTree, null);
        }

        /// <summary>
        /// With a null collection the tree is cleared and rows become top-level nodes; otherwise
        /// rows are added to the given collection, which is an expanded node's children.
        /// BeginUpdate/EndUpdate keep the tree from repainting for each row.
        /// </summary>
        internal void FillNodes(DataTable dtTree, NodeCollection parentNodeCollection)
        {
            _dtTree = dtTree;

            _treeActions.BeginUpdate();
            _treeActions.AllowDrop = false;
            if (parentNodeCollection == null)
            {
                _treeActions.Nodes.Clear();
            }
            foreach (DataRow drAction in dtTree.Rows)
            {
                DataRowNode nodActions = new DataRowNode(drAction);

                // Key built from three fields, each padded to 10 characters: Action_Number "42"
                // gives "42" plus 8 spaces, and so on, 30 characters in all. Longer values are not
                // cut. ReloadPreservingExpanded compares this key across reloads.
                nodActions.Name = nodActions.dataRow["Action_Number"].ToString().PadRight(10)
                    + nodActions.dataRow["Fun_Type"].ToString().PadRight(10)
                    + nodActions.dataRow["Task_Number"].ToString().PadRight(10);

                // The node's own text is Cells[0], so seven more cells give indexes 0 to 7; Hist
                // uses all eight and Sig uses seven.
                _Divers.AddCellsToNode(nodActions, 7);

                if (treeType == ActionsTreeEnum.Sig)
                {
                    // Convert.ToDateTime throws on a DBNull in Date_Cre, Date_Mod or Date_Done, so
                    // these columns must hold dates.
                    nodActions.Cells[0].Text = Convert.ToDateTime(drAction["Date_Cre"]).ToShortDateString();
                    nodActions.Cells[1].Text = drAction["Step_Name"].ToString();
                    nodActions.Cells[2].Text = drAction["User_Name"].ToString();
                    nodActions.Cells[3].Text = drAction["Com_Doss"].ToString();

                    RowActionButton btnMenu = new RowActionButton(drAction);
                    nodActions.Cells[4].HostedControl = btnMenu;

                    nodActions.Cells[5].Text = drAction["Wstat_Name"].ToString();
                    // Date_Mod is shown as short date followed by short time.
                    nodActions.Cells[6].Text = Convert.ToDateTime(drAction["Date_Mod"]).ToShortDateString() + " " + Convert.ToDateTime(drAction["Date_Mod"]).ToShortTimeString();
                }
                else
                {
                    nodActions.Cells[0].Text = drAction["Function_Name"].ToString();
                    nodActions.Cells[1].Text = Convert.ToDateTime(drAction["Date_Cre"]).ToShortDateString();
                    nodActions.Cells[2].Text = drAction["Step_Name"].ToString();
                    nodActions.Cells[3].Text = drAction["User_Name"].ToString();
                    nodActions.Cells[4].Text = drAction["Com_Doss"].ToString();

                    RowActionButton btnMenu = new RowActionButton(drAction);
                    nodActions.Cells[5].HostedControl = btnMenu;

                    nodActions.Cells[6].Text = drAction["Wstat_Name"].ToString();
                    nodActions.Cells[7].Text = Convert.ToDateTime(drAction["Date_Mod"]).ToShortDateString() + " " + Convert.ToDateTime(drAction["Date_Mod"]).ToShortTimeString();
                }

                // Only top-level nodes get the placeholder, so child nodes show no expander and
                // never trigger a further query.
                if (parentNodeCollection == null)
                {
                    // Création du noeud fantôme pour forcer l'affichage de +
                    DevComponents.AdvTree.Node _nodeChildDummy = new DevComponents.AdvTree.Node();
                    nodActions.Nodes.Add(_nodeChildDummy);

                    _treeActions.Nodes.Add(nodActions);
                }
                else
                {
                    parentNodeCollection.Add(nodActions);
                }
              
                // 1900-01-01 means not done; any other Date_Done gets the strikeout style.
                if (Convert.ToDateTime(drAction["Date_Done"]) != new DateTime(1900, 1, 1))
                {
                    nodActions.Style = _styleDone;
                }

                // Raised after the node is in the tree and styled, so a handler can override the
                // text or the style.
                if (AddingNode != null)
                {
                    AddingNode(this, new AddingNodeEventArgs(nodActions, parentNodeCollection == null ? NodeEnum.Parent : NodeEnum.Child));
                }

            }
            _treeActions.EndUpdate();
        }

        /// <summary>
        /// Loads children on first expansion only. The placeholder is the one child that is not a
        /// DataRowNode, and once it is replaced every child is a DataRowNode, so expanding again
        /// runs no query. A node whose history has one row keeps it, since that child is a
        /// DataRowNode.
        /// </summary>
        private void _treeActions_BeforeExpand(object sender, DevComponents.AdvTree.AdvTreeNodeCancelEventArgs e)
        {
            if (e.Node.Nodes.Count == 1)
            {
                if (!(e.Node.Nodes[0] is DataRowNode))
                {
                    e.Node.Nodes.Clear();

                    DataRow drHist = ((DataRowNode)e.Node).dataRow;

                    // The three key values go in as parameters; language and user are formatted
                    // into the text. In Hist mode rows must have Wf_Status 'OK' or have "-" plus
                    // their Fun_Type found in @Sig_List.
                    string sql =
                        string.Format(@"SELECT * FROM _HIST_ACTIONS WHERE _HIST_ACTIONS.Action_Number= @Action_Number and
                        _HIST_ACTIONS.Task_Number= @Task_Number and _HIST_ACTIONS.Fun_Type= @Fun_Type and Lang = '{1}'
                        and _HIST_ACTIONS.User_Number like '{0}' {2}",
                                       Globals.UserId, Globals.Langue.ToString().ToLower(),
                                       treeType == ActionsTreeEnum.Sig ? "" : "and (_HIST_ACTIONS.Wf_Status = 'OK' or charindex('-'+_HIST_ACTIONS.Fun_Type, @Sig_List) >  0) ");

                    // FindForm is cast to the mode's host form, so a Sig tree must sit on a
                    // SigForm and a Hist tree on a HistParentActionsForm. Any IStringUpdater
                    // customizer on that form gets the full SQL, ORDER BY included, and may
                    // rewrite it.
                    if (treeType == ActionsTreeEnum.Sig)
                    {
                        SigForm sigForm = (SigForm)this.FindForm();
                        sql += string.Format(@" order by Due_Date, INX1 + INX2 + INX3", sigForm.SigData.Module);
                        if (sigForm.Sig.customizer != null)
                        {
                            if (sigForm.Sig.customizer is IStringUpdater)
                            {
                                sql = ((IStringUpdater)sigForm.Sig.customizer).StringUpdate(sql);
                            }
                        }
                    }
                    else if (treeType == ActionsTreeEnum.Hist)
                    {
                        HistParentActionsForm histForm = (HistParentActionsForm)this.FindForm();

                        sql += string.Format(@" order by Step_Number, Num_Sort_Comp, Task_Number, Date_Cre", histForm.Module);

                        if (histForm.formCustomizer != null)
                            if (histForm.formCustomizer is IStringUpdater)
                            {
                                sql = ((IStringUpdater)histForm.formCustomizer).StringUpdate(sql);
                            }
                    }

                    // Runs against Globals.RepDataValue with the node's three key values as Char
                    // parameters.
                    DataSet dsHist =
                        Api.Zselect(Globals.RepDataValue, sql, new MercatorApi.MercatorSqlParam("@Action_Number", drHist["Action_Number"], SqlDbType.Char),
                            new MercatorApi.MercatorSqlParam("@Fun_Type", drHist["Fun_Type"], SqlDbType.Char),
                            new MercatorApi.MercatorSqlParam("@Task_Number", drHist["Task_Number"], SqlDbType.Char));

                    // The placeholder is already cleared, so on no result the node is left with no
                    // children and no expander.
                    if (dsHist == null || dsHist.Tables.Count < 1) return;

                    Api.TrimEndDataTable(dsHist.Tables[0]);
                    // Passing the node's collection makes FillNodes append without clearing and
                    // raise AddingNode with NodeEnum.Child.
                    FillNodes(dsHist.Tables[0], e.Node.Nodes);
                }
            }
        }

        /// <summary>
        /// Records the Name keys of expanded top-level nodes, reruns the kept query, rebuilds the
        /// top level and expands nodes whose key matches. Only the top level is checked, and a null
        /// result leaves the tree as it was.
        /// </summary>
        internal void ReloadPreservingExpanded()
        {
            List<string> Nodes = new List<string>();
            // Every top-level node comes from FillNodes as a DataRowNode, so this cast holds.
            foreach (DataRowNode _node in _treeActions.Nodes)
            {
                if (_node.Expanded) Nodes.Add(_node.Name);
            }

            DataSet dsHist = Api.Zselect(Globals.RepDataValue, _stringRequest);
            if (dsHist == null) return;

            Api.TrimEndDataTable(dsHist.Tables[0]);
            FillNodes(dsHist.Tables[0], null);

            foreach (DataRowNode _node in _treeActions.Nodes)
            {
                if (Nodes.Contains(_node.Name))
                {
                    _node.Expand();
                }
            }

        }

        private void ExpandAll_Click(object sender, EventArgs e)
        {
            _treeActions.ExpandAll();
        }

        private void CollapseAll_Click(object sender, EventArgs e)
        {
            _treeActions.CollapseAll();
        }

        /// <summary>
        /// Needs LoadFromQuery to have run first, because it reruns the kept query text.
        /// </summary>
        private void Refresh_Click(object sender, EventArgs e)
        {
            ReloadPreservingExpanded();
        }
        private void Listing_Click(object sender, EventArgs e)
        {
            ((HistParentActionsForm)(this.FindForm())).ShowActionsDialog();
        }

        /// <summary>
        /// Passes the new node, its level and its Task_Number to AddingNode handlers.
        /// </summary>
        public class AddingNodeEventArgs : EventArgs
        {
            RennoRio._BaseClasses.DataRowNode _node;
            NodeEnum _nodeType;
            internal AddingNodeEventArgs(RennoRio._BaseClasses.DataRowNode node, NodeEnum nodeType)
            {
                _node = node;
                _nodeType = nodeType;
            }
            public RennoRio._BaseClasses.DataRowNode Node
            {
                get { return _node; }
            }
            public NodeEnum NodeType
            {
                get { return _nodeType; }
            }
            /// <summary>
            /// Task_Number of the node's row, as text.
            /// </summary>
            public string Id
            {
                get { return _node.dataRow["Task_Number"].ToString(); }
            }
        }

        public delegate void AddingNodeEventHandler(object sender, AddingNodeEventArgs e);

        /// <summary>
        /// Raised once per row FillNodes adds, top-level and child alike.
        /// </summary>
        public event AddingNodeEventHandler AddingNode;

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
        /// Builds the tree filled to the control and hooks BeforeExpand, which does the lazy
        /// loading.
        /// </summary>
        private void InitializeComponent()
        {
            this._treeActions = new DevComponents.AdvTree.AdvTree();
            this.nodeConnector1 = new DevComponents.AdvTree.NodeConnector();
            this.elementStyle1 = new DevComponents.DotNetBar.ElementStyle();
            ((System.ComponentModel.ISupportInitialize)(this._treeActions)).BeginInit();
            this.SuspendLayout();
            // 
            // _treeActions
            // 
            this._treeActions.AccessibleRole = System.Windows.Forms.AccessibleRole.Outline;
            this._treeActions.BackColor = System.Drawing.SystemColors.Window;
            this._treeActions.BackgroundStyle.Class = "TreeBorderKey";
            this._treeActions.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this._treeActions.Dock = System.Windows.Forms.DockStyle.Fill;
            this._treeActions.LicenseKey = "DEVCOMPONENTS-LICENSE-KEY-PLACEHOLDER";
            this._treeActions.Location = new System.Drawing.Point(0, 0);
            this._treeActions.Name = "_treeActions";
            this._treeActions.NodesConnector = this.nodeConnector1;
            this._treeActions.NodeStyle = this.elementStyle1;
            this._treeActions.PathSeparator = ";";
            this._treeActions.Size = new System.Drawing.Size(320, 284);
            this._treeActions.Styles.Add(this.elementStyle1);
            this._treeActions.TabIndex = 2;
            this._treeActions.Text = "_treeActions";
            this._treeActions.BeforeExpand += new DevComponents.AdvTree.AdvTreeNodeCancelEventHandler(this._treeActions_BeforeExpand);
            // 
            // nodeConnector1
            // 
            this.nodeConnector1.LineColor = System.Drawing.SystemColors.ControlText;
            // 
            // elementStyle1
            // 
            this.elementStyle1.Class = "";
            this.elementStyle1.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.elementStyle1.Name = "elementStyle1";
            this.elementStyle1.TextColor = System.Drawing.SystemColors.ControlText;
            // 
            // ActionsTreeControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._treeActions);
            this.Name = "ActionsTreeControl";
            this.Size = new System.Drawing.Size(320, 284);
            ((System.ComponentModel.ISupportInitialize)(this._treeActions)).EndInit();
            this.ResumeLayout(false);
        }

        #region bouton d'actions


        /// <summary>
        /// Button placed in each row's action cell; it keeps that row so a click knows which action
        /// to open.
        /// </summary>
        private class RowActionButton : DevComponents.DotNetBar.ButtonX
        {
            DataRow _drAction;
            public RowActionButton(DataRow drAction)
            {
                _drAction = drAction;

                this.AccessibleRole = AccessibleRole.PushButton;
                this.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
                this.Image = global::Dialogs2.Resources2._catch;
                this.Location = new Point(1074, 464);
                this.Size = new Size(30, 18);
                this.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            }

            /// <summary>
            /// base.OnClick runs first so Click subscribers run before the form opens.
            /// </summary>
            protected override void OnClick(EventArgs e)
            {
                base.OnClick(e);
                _SigEnum sigEnum;
                // An empty Fun_Type maps to _SigEnum._none; any other value must match a member
                // name exactly, or Enum.Parse throws ArgumentException.
                if (_drAction["Fun_Type"].ToString() == "")
                {
                    sigEnum = _SigEnum._none;
                }
                else
                {
                    sigEnum = (_SigEnum)Enum.Parse(typeof(_SigEnum), _drAction["Fun_Type"].ToString());
                }

                // Opens the action by its Action_Number and Task_Number through the main instance.
                ActionForm actionForm = Globals.MainInstance.OpenActionForm(_drAction["Action_Number"].ToString(), sigEnum,
                     _drAction["Task_Number"].ToString(), null, false, null);
            }

        }

        #endregion
    }
}
