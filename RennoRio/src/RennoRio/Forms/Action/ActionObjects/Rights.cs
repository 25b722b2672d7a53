/*
 * Shows up to three rights trees ("for", view and modify) side by side and binds each one to a
 * column of row 0 of the owning ActionForm's data source. The constructor chooses which trees to
 * keep from the RightsTree argument. In Normal form mode it binds the trees, loads their values
 * and fills per-tree caches. In Default mode it only disables them. Trees that are not kept are
 * removed and nulled, so every later access must check for null. ListSelectedUsers and
 * SelectedUsersByTree read the checked nodes and reuse cached results while the bound column value
 * still matches the value recorded at construction.
 */
using System;
using System.Linq;
using System.Text;
using System.Collections.Generic;
using System.Windows.Forms;
using RennoRio.MovableControls.Interfaces;
using System.ComponentModel;
using RennoRio.MovableControls;
using RennoRio.MovableControls.Tools;
using RennoRio._BaseClasses;

namespace RennoRio.Forms.Action.ActionObjects
{
    /// <summary>
    /// Hidden from the designer toolbox; it has no parameterless constructor, so it is created in
    /// code with a RightsTree value.
    /// </summary>
    [ToolboxItem(false)]
    public class Rights : UserControl, IMovableControl, IMovableControlReadOnlyReadOnlyOri
    {
        IFormForMovableControls _form;
        bool _userMode;
        /// <summary>
        /// Stores the AfterDone flag; it is internal, so other code in the assembly can also set it
        /// directly.
        /// </summary>
        internal bool afterDone;
        List<MovableExpression> _expressionsToRefresh;
        bool _ReadOnly = false;
        bool _ReadOnlyOri;
        public delegate void AfterReadHandler(object sender, EventArgs e);
        public delegate void BeforeWriteHandler(object sender, EventArgs e);
        public delegate void AfterWriteHandler(object sender, EventArgs e);
        /// <summary>
        /// Stores Niveau2Ori for IMovableControlReadOnlyReadOnlyOri; nothing in this class reads
        /// it.
        /// </summary>
        int _Niveau2Ori;
        string _Dept2Ori = "";
        /// <summary>
        /// Replaced in the constructor; SingleOrAll exposes it.
        /// </summary>
        RightsTree _RightsTree = RightsTree._all;
        /// <summary>
        /// Column value of the "for" tree when its cache was built; a matching current value means
        /// the cached list and dictionary are still valid.
        /// </summary>
        string _SelectedForNode = "";
        string _SelectedViewNode = "";
        string _SelectedModifyNode = "";
        /// <summary>
        /// Cached result of ListSelectedUsers, returned while the "for" column is unchanged.
        /// </summary>
        string _ListSelectedUsers = "";
        ActionForm _actionForm;

        public enum RightsTree
        {
            UsersFor,
            UsersView,
            UsersModify,
            _all
        }

        /// <summary>
        /// Key is the id cut from a node's DataKeyString, and value is the node text;
        /// SelectedUsersByTree fills it and returns it again while the column is unchanged.
        /// </summary>
        Dictionary<string, string> SelectedUsersFor;
        Dictionary<string, string> SelectedUsersView;
        Dictionary<string, string> SelectedUsersModify;

        public Rights(RightsTree singleOrAll)
        {

            _RightsTree = singleOrAll;
            // Without an ActionForm, _actionForm stays null, so neither the binding branch nor the
            // disabling branch runs.
            if (MovableStatic.Form is ActionForm)
                _actionForm = (ActionForm)MovableStatic.Form;
            InitializeComponent();
            BackColor = Globals.FormBackColorValue;
            if (_actionForm != null && _actionForm.FormMode == RennoRio.Forms.Action.ActionClasses.ActionFormMode.Normal)
            {
                // pour EDITION création/modification
                if (singleOrAll == RightsTree.UsersFor || singleOrAll == RightsTree._all)
                {
                    // mise à jour des paramètres du composant perso
                    ibfoForUsers.IdProprio = _actionForm.DataSourceRow["idproprio"].ToString();
                    // The binding has to exist before Value is assigned from row 0, so that the
                    // tree shows the stored rights.
                    ibfoForUsers.CreateBinding(_actionForm.DataSource);
                    ibfoForUsers.Value = _actionForm.DataSource.Rows[0][ibfoForUsers.Source].ToString();
                }

                if (singleOrAll == RightsTree.UsersView || singleOrAll == RightsTree._all)
                {
                    bfoForUsersView.CreateBinding(_actionForm.DataSource);
                    bfoForUsersView.Value = _actionForm.DataSource.Rows[0][bfoForUsersView.Source].ToString();
                }

                if (singleOrAll == RightsTree.UsersModify || singleOrAll == RightsTree._all)
                {
                    bfoForUsersModify.CreateBinding(_actionForm.DataSource);
                    bfoForUsersModify.Value = _actionForm.DataSource.Rows[0][bfoForUsersModify.Source].ToString();
                }

                // Must run before _SelectedForNode is set: while that field is still "" the cache
                // check fails unless the column is empty, so the list is built from the tree just
                // loaded.
                _ListSelectedUsers = ListSelectedUsers();

                if (singleOrAll == RightsTree.UsersFor || singleOrAll == RightsTree._all)
                {
                    // SelectedUsersFor is still null here, so this call always builds the
                    // dictionary, and the next line records the value it was built from.
                    SelectedUsersFor = SelectedUsersByTree(RightsTree.UsersFor);
                    _SelectedForNode = _actionForm.DataSource.Rows[0][ibfoForUsers.Source].ToString();
                }

                if (singleOrAll == RightsTree.UsersView || singleOrAll == RightsTree._all)
                {
                    SelectedUsersView = SelectedUsersByTree(RightsTree.UsersView);
                    _SelectedViewNode = _actionForm.DataSource.Rows[0][bfoForUsersView.Source].ToString();
                }

                if (singleOrAll == RightsTree.UsersModify || singleOrAll == RightsTree._all)
                {
                    SelectedUsersModify = SelectedUsersByTree(RightsTree.UsersModify);
                    _SelectedModifyNode = _actionForm.DataSource.Rows[0][bfoForUsersModify.Source].ToString();
                }

                // The engine's read-only state is applied through the ReadOnly setter, which
                // disables every remaining tree.
                if (_actionForm.CurrentEngine.ReadOnly)
                    this.ReadOnly = true;
            }
            else if (_actionForm != null && _actionForm.FormMode == RennoRio.Forms.Action.ActionClasses.ActionFormMode.Default)
            {
                ibfoForUsers.Enabled = false;
                bfoForUsersView.Enabled = false;
                bfoForUsersModify.Enabled = false;
            }

            // The "for" tree already sits in the left column, so this branch only removes the view
            // and modify pairs.
            if (singleOrAll == RightsTree.UsersFor)
            {
                Controls.Remove(mercatorLabelX2);
                mercatorLabelX2 = null;
                Controls.Remove(bfoForUsersView);
                bfoForUsersView = null;
                Controls.Remove(mercatorLabelX3);
                mercatorLabelX3 = null;
                Controls.Remove(bfoForUsersModify);
                bfoForUsersModify = null;
            }
            else if (singleOrAll == RightsTree.UsersView)
            {
                // Moves the view label and tree into the left column (x = 12) before removing the
                // "for" pair that occupied it.
                mercatorLabelX2.Left = mercatorLabelX4.Left;
                bfoForUsersView.Left = ibfoForUsers.Left;
                Controls.Remove(mercatorLabelX4);
                mercatorLabelX4 = null;
                Controls.Remove(ibfoForUsers);
                ibfoForUsers = null;
                Controls.Remove(mercatorLabelX3);
                mercatorLabelX3 = null;
                Controls.Remove(bfoForUsersModify);
                bfoForUsersModify = null;
            }
            else if (singleOrAll == RightsTree.UsersModify)
            {
                mercatorLabelX3.Left = mercatorLabelX4.Left;
                bfoForUsersModify.Left = ibfoForUsers.Left;
                Controls.Remove(mercatorLabelX4);
                mercatorLabelX4 = null;
                Controls.Remove(ibfoForUsers);
                ibfoForUsers = null;
                Controls.Remove(mercatorLabelX2);
                mercatorLabelX2 = null;
                Controls.Remove(bfoForUsersView);
                bfoForUsersView = null;
            }
        }

        #region IEditControl Members

        public IFormForMovableControls Form
        {
            // Obligatoire
            set
            {
                // Only the first non-null assignment is kept; later sets are ignored.
                if (_form == null)
                    _form = value;
            }
            get { return _form; }
        }

        public bool UserMode
        {
            // Obligatoire
            set { _userMode = value; }
            get { return _userMode; }
        }

        public bool AfterDone
        {
            set { afterDone = value; }
            get { return afterDone; }
        }

        public List<MovableExpression> ExpressionsToRefresh
        {
            set { _expressionsToRefresh = value; }
            get { return _expressionsToRefresh; }
        }

        [DefaultValue(typeof(bool), "False")]
        public bool ReadOnly
        {
            set
            {
                _ReadOnly = value;
                // The null checks are needed because the constructor nulls the trees that
                // single-tree mode does not use.
                if (ibfoForUsers != null)
                    ibfoForUsers.Enabled = !_ReadOnly;
                if (bfoForUsersView != null)
                    bfoForUsersView.Enabled = !_ReadOnly;
                if (bfoForUsersModify != null)
                    bfoForUsersModify.Enabled = !_ReadOnly;
            }
            get { return _ReadOnly; }
        }

        public bool ReadOnlyOri
        {
            set { _ReadOnlyOri = value; }
            get { return _ReadOnlyOri; }
        }

        public int Niveau2Ori
        {
            set { _Niveau2Ori = value; }
            get { return _Niveau2Ori; }
        }

        public string Dept2Ori
        {
            set { _Dept2Ori = value; }
            get { return _Dept2Ori; }
        }

        public RightsTree SingleOrAll
        {
            get { return _RightsTree; }
        }

        [Category("Mercator"), Browsable(true), Description("After reading current record value")]
        public event AfterReadHandler AfterRead;

        /// <summary>
        /// Raises AfterRead when there are subscribers; the event has no sender other than this
        /// control.
        /// </summary>
        public virtual void OnAfterRead(EventArgs e)
        {
            if (AfterRead != null)
                AfterRead(this, e);
        }

        [Category("Mercator"), Browsable(true), Description("Before writing current record value")]
        public event BeforeWriteHandler BeforeWrite;

        public virtual void OnBeforeWrite(EventArgs e)
        {
            if (BeforeWrite != null)
                BeforeWrite(this, e);

        }

        [Category("Mercator"), Browsable(true), Description("After writing current record value")]
        public event AfterWriteHandler AfterWrite;

        public virtual void OnAfterWrite(EventArgs e)
        {
            if (AfterWrite != null)
                AfterWrite(this, e);
        }

        /// <summary>
        /// Builds a comma-separated list of checked user names from the "for" tree.
        /// </summary>
        public string ListSelectedUsers()
        {
            // Commits pending edits from bound controls into the row, so the comparison below sees
            // the current column value.
            BindingContext[_actionForm.DataSource].EndCurrentEdit();
            if (_SelectedForNode == _actionForm.DataSource.Rows[0][ibfoForUsers.Source].ToString())
                return _ListSelectedUsers;
            List<string> users = new List<string>();
            // Only the first top-level node counts by its own check state; for the other top-level
            // nodes only their children are examined.
            if (ibfoForUsers.tree.Nodes.Count > 0)
                if (ibfoForUsers.tree.Nodes[0].CheckState == CheckState.Checked)
                    users.Add(ibfoForUsers.tree.Nodes[0].Text);
            foreach (Droits.DroitNode node in ibfoForUsers.tree.Nodes)
            {
                foreach (Droits.DroitNode node2 in node.Nodes)
                {
                    if (node2.CheckState == CheckState.Checked)
                    {
                        // Names are compared by text, so a user checked under two groups appears
                        // once.
                        if (!users.Contains(node2.Text))
                            users.Add(node2.Text);
                    }
                }
            }
            if (users.Count == 0)
                return "";
            StringBuilder lstUser = new StringBuilder();
            // i counts the names appended so the separator is left off after the last one:
            // ["A","B"] gives "A, B".
            int i = 1;
            foreach (string u in users)
            {
                lstUser.Append(u);
                if (i < users.Count)
                    lstUser.Append(", ");
                i++;
            }
            return lstUser.ToString();
        }

        /// <summary>
        /// Returns the checked users of one tree as id-to-text pairs, rebuilt only when the tree's
        /// column value has changed since its cache was filled.
        /// </summary>
        public Dictionary<string, string> SelectedUsersByTree(RightsTree tree)
        {
            BindingContext[_actionForm.DataSource].EndCurrentEdit();
            // Each cache counts only when it is non-null and its recorded column value matches the
            // current one.
            if (tree == RightsTree.UsersFor)
                if (SelectedUsersFor != null && _SelectedForNode == _actionForm.DataSource.Rows[0][ibfoForUsers.Source].ToString())
                    return SelectedUsersFor;
            if (tree == RightsTree.UsersView)
                if (SelectedUsersView != null && _SelectedViewNode == _actionForm.DataSource.Rows[0][bfoForUsersView.Source].ToString())
                    return SelectedUsersView;
            if (tree == RightsTree.UsersModify)
                if (SelectedUsersModify != null && _SelectedModifyNode == _actionForm.DataSource.Rows[0][bfoForUsersModify.Source].ToString())
                    return SelectedUsersModify;

            // Any value other than UsersView or UsersModify, including _all, reads the "for" tree.
            var selectedTree = tree == RightsTree.UsersView ? bfoForUsersView.tree
                : tree == RightsTree.UsersModify ? bfoForUsersModify.tree
                : ibfoForUsers.tree;

            Dictionary<string, string> lstUsers = new Dictionary<string, string>();
            // Only second-level nodes are examined; top-level nodes themselves are never added.
            foreach (DevComponents.AdvTree.Node node in selectedTree.Nodes)
            {
                foreach (DevComponents.AdvTree.Node node2 in node.Nodes)
                {
                    if (node2.CheckState == CheckState.Checked)
                    {
                        if (node2.DataKeyString.StartsWith("Utilisateurs@"))
                        {
                            // Keys of 17 characters or fewer are skipped; otherwise the first 16
                            // characters are dropped, so a 20-character key yields a 4-character
                            // id. When ids repeat, the first node's text wins.
                            if (node2.DataKeyString.Length > 17)
                            {
                                if (!lstUsers.ContainsKey(node2.DataKeyString.Substring(16)))
                                    lstUsers.Add(node2.DataKeyString.Substring(16), node2.Text);
                            }
                        }
                    }
                }
            }
            return lstUsers;
        }

        /// <summary>
        /// Disposes the designer component container; child controls are disposed by the base
        /// class.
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

        #endregion IEditControl Members

        #region Code généré par le Concepteur de composants

        /// <summary> 
        /// Variable nécessaire au concepteur.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private RennoRio._BaseClasses.TorlevikLabelX mercatorLabelX3;
        private RennoRio._BaseClasses.BindableDroitsBox bfoForUsersModify;
        private RennoRio._BaseClasses.TorlevikLabelX mercatorLabelX2;
        private RennoRio._BaseClasses.BindableDroitsBox bfoForUsersView;
        private RennoRio._BaseClasses.TorlevikLabelX mercatorLabelX4;
        private RennoRio._BaseClasses.BindableDroitsBox ibfoForUsers;


        /// <summary> 
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas 
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            mercatorLabelX4 = new RennoRio._BaseClasses.TorlevikLabelX();
            ibfoForUsers = new RennoRio._BaseClasses.BindableDroitsBox();
            mercatorLabelX3 = new RennoRio._BaseClasses.TorlevikLabelX();
            bfoForUsersModify = new RennoRio._BaseClasses.BindableDroitsBox();
            mercatorLabelX2 = new RennoRio._BaseClasses.TorlevikLabelX();
            bfoForUsersView = new RennoRio._BaseClasses.BindableDroitsBox();
            SuspendLayout();
            // 
            // mercatorLabelX4
            // 
            mercatorLabelX2.BackgroundStyle.Class = "";
            mercatorLabelX2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            mercatorLabelX4.Location = new System.Drawing.Point(12, 5);
            mercatorLabelX4.Name = "mercatorLabelX4";
            mercatorLabelX4.Size = new System.Drawing.Size(262, 23);
            mercatorLabelX4.TabIndex = 0;
            mercatorLabelX4.Text = "pour Utilisateurs";
            mercatorLabelX4.Text0 = "";
            mercatorLabelX4.TextAlignment = System.Drawing.StringAlignment.Center;
            mercatorLabelX4.TextE = "пользователей";
            mercatorLabelX4.TextN = "pour utilisateurs";
            // 
            // ibfoForUsers
            // 
            ibfoForUsers.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            ibfoForUsers.BackColor = System.Drawing.SystemColors.Control;
            ibfoForUsers.Location = new System.Drawing.Point(12, 34);
            ibfoForUsers.Name = "ibfoForUsers";
            ibfoForUsers.Size = new System.Drawing.Size(262, 297);
            ibfoForUsers.Source = "idrightsfor";
            ibfoForUsers.TabIndex = 1;
            ibfoForUsers.Value = "";
            // 
            // mercatorLabelX2
            // 
            mercatorLabelX2.BackgroundStyle.Class = "";
            mercatorLabelX2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            mercatorLabelX2.Location = new System.Drawing.Point(288, 5);
            mercatorLabelX2.Name = "mercatorLabelX2";
            mercatorLabelX2.Size = new System.Drawing.Size(262, 23);
            mercatorLabelX2.TabIndex = 2;
            mercatorLabelX2.Text = "de consultation des données";
            mercatorLabelX2.Text0 = "";
            mercatorLabelX2.TextAlignment = System.Drawing.StringAlignment.Center;
            mercatorLabelX2.TextE = "данных";
            mercatorLabelX2.TextN = "des données";
            // 
            // bfoForUsersView
            // 
            bfoForUsersView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            bfoForUsersView.BackColor = System.Drawing.SystemColors.Control;
            bfoForUsersView.Location = new System.Drawing.Point(288, 34);
            bfoForUsersView.Name = "bfoForUsersView";
            bfoForUsersView.Size = new System.Drawing.Size(262, 297);
            bfoForUsersView.Source = "iddroitsview";
            bfoForUsersView.TabIndex = 3;
            bfoForUsersView.Value = "";
            // 
            // mercatorLabelX3
            // 
            mercatorLabelX3.BackgroundStyle.Class = "";
            mercatorLabelX3.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            mercatorLabelX3.Location = new System.Drawing.Point(565, 5);
            mercatorLabelX3.Name = "mercatorLabelX3";
            mercatorLabelX3.Size = new System.Drawing.Size(262, 23);
            mercatorLabelX3.TabIndex = 4;
            mercatorLabelX3.Text = "de modification des données";
            mercatorLabelX3.Text0 = "";
            mercatorLabelX3.TextAlignment = System.Drawing.StringAlignment.Center;
            mercatorLabelX3.TextE = "изменять данные";
            mercatorLabelX3.TextN = "de modification des données";
            // 
            // bfoForUsersModify
            // 
            bfoForUsersModify.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            bfoForUsersModify.BackColor = System.Drawing.SystemColors.Control;
            bfoForUsersModify.Location = new System.Drawing.Point(565, 34);
            bfoForUsersModify.Name = "bfoForUsersModify";
            bfoForUsersModify.Size = new System.Drawing.Size(262, 297);
            bfoForUsersModify.Source = "iddroitsmodify";
            bfoForUsersModify.TabIndex = 5;
            bfoForUsersModify.Value = "";
            // 
            // Rights
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(mercatorLabelX4);
            Controls.Add(ibfoForUsers);
            Controls.Add(mercatorLabelX3);
            Controls.Add(bfoForUsersModify);
            Controls.Add(mercatorLabelX2);
            Controls.Add(bfoForUsersView);
            Name = "Rights";
            Size = new System.Drawing.Size(841, 342);
            ResumeLayout(false);

        }
        #endregion Code généré par le Concepteur de composants

        #region IMovableControl Members

        /// <summary>
        /// Explicit IMovableControl members forward to the matching Control members, so code using
        /// the interface acts on this control directly.
        /// </summary>
        string IMovableControl.Name
        {
            get { return this.Name; }
            set { this.Name = value; }
        }

        bool IMovableControl.Enabled
        {
            get { return this.Enabled; }
            set { this.Enabled = value; }
        }

        Control IMovableControl.Parent
        {
            get { return this.Parent; }
            set { this.Parent = value; }
        }

        #endregion

        #region IMovableControl Members


        /// <summary>
        /// Returns the result of Control.Focus, which is false when the control cannot take focus.
        /// </summary>
        bool IMovableControl.Focus()
        {
            return this.Focus();
        }

        #endregion
    }
}
