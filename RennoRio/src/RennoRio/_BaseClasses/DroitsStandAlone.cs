/*
 * Builds and maintains a two-level access-rights tree: a first node for "everyone" or the creator,
 * then one node per user group plus an "outside group" node, each holding its users. The
 * constructor loads groups and active users in one query, and can then drop users whose department
 * is not visible. The Value property turns the tree's check states into a pipe-separated rights
 * string and back, and calls RefreshGroupStates to recompute each group's checked, unchecked or
 * indeterminate state from its users. The IdProprio setter switches the first node between
 * everyone and creator mode and hides groups absent from a user's id_droitsm.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using MercatorApi;
using MercatorController;
using MercatorExtensions;

namespace RennoRio._BaseClasses {
    // ReSharper disable once ClassNeverInstantiated.Global
    public class DroitsStandAlone : IDisposable {
		/// <summary>
		/// Holds only the top-level list: the first node (_nodeAll) followed by the group nodes,
		/// which in turn hold the user nodes.
		/// </summary>
		public class TreeInDroits
        {
            private readonly List<NodeDroits> _nodes;

            public List<NodeDroits> Nodes => _nodes;

            public string TagString { get; set; }

            public TreeInDroits()
            {
                _nodes = new List<NodeDroits>();
            }
        }

        /// <summary>
        /// The tri-state display value, kept apart from the plain Checked bool so a group can show
        /// Indeterminate while its own Checked stays unchanged.
        /// </summary>
        internal enum CheckState
        {
            Checked,
            Unchecked,
            Indeterminate
        }

        /// <summary>
        /// Serves as the everyone/creator node, a group node or a user node; only user nodes get a
        /// non-empty Id_user, and only group nodes have children.
        /// </summary>
        public class NodeDroits
        {
            private string _idUser;
            private string _dept;
            private bool _checked;
            private EventHandler _checkedChanged;
            private CheckState _checkState;
            private EventHandler _checkStateChanged;
            private string _text;
            private string _name;
            private string _dataKeyString;
            private bool _checkBoxVisible;
            private bool _visible;
            private bool _expanded;
            private readonly List<NodeDroits> _nodes;
            
            /// <summary>
            /// Must be set on any node with a non-empty Id_user before it is checked, because the
            /// Checked setter reaches _nodeAll through it.
            /// </summary>
            internal DroitsStandAlone Owner;

            public string Id_user { get => _idUser; set => _idUser = value; }

            public string Dept {
                get => _dept;
                set => _dept = value;
            }

            /// <summary>
            /// Acts only on a real change of value, so setting the same value again fires no events
            /// and leaves the check state untouched.
            /// </summary>
            public bool Checked {
                get => _checked;
                set {
                    if (_checked != value) {
                        _checked = value;
                        SetCheckState(value ? CheckState.Checked : CheckState.Unchecked);
                        _checkedChanged?.Invoke(this, EventArgs.Empty);
                        // Checking a user while _nodeAll is a checked "EVERYONE" node clears
                        // _nodeAll, since "everyone" and an explicit user choice exclude each
                        // other; _nodeAll has no Id_user, so the nested assignment does not
                        // recurse.
                        if (!string.IsNullOrEmpty(Id_user) &&
                            value &&
                            Owner._nodeAll.DataKeyString == "EVERYONE" &&
                            Owner._nodeAll.Checked)
                        {
                            // The state is forced first because the Checked setter below only
                            // updates the state when the bool actually changes.
                            Owner._nodeAll.SetCheckState(CheckState.Unchecked);
                            Owner._nodeAll.Checked = false;
                        }
                    }
                }
            }

            /// <summary>
            /// Adds and removes handlers without a lock: the combined delegate is swapped in with
            /// CompareExchange, and the loop retries if another thread changed the field in
            /// between.
            /// </summary>
            public event EventHandler CheckedChanged {
                add {
                    EventHandler eventHandler = _checkedChanged;
                    EventHandler eventHandler2;
                    do
                    {
                        eventHandler2 = eventHandler;
                        EventHandler value2 = (EventHandler)Delegate.Combine(eventHandler2, value);
                        eventHandler = System.Threading.Interlocked.CompareExchange(ref _checkedChanged, value2, eventHandler2);
                    }
                    while (eventHandler != eventHandler2);
                }
                remove {
                    EventHandler eventHandler = _checkedChanged;
                    EventHandler eventHandler2;
                    do
                    {
                        eventHandler2 = eventHandler;
                        EventHandler value2 = (EventHandler)Delegate.Remove(eventHandler2, value);
                        eventHandler = System.Threading.Interlocked.CompareExchange(ref _checkedChanged, value2, eventHandler2);
                    }
                    while (eventHandler != eventHandler2);
                }
            }

            internal CheckState GetCheckState()
            {
                return _checkState;
            }

            /// <summary>
            /// Raises CheckStateChanged only when the state really changes; group nodes get their
            /// displayed state only through this method, not through Checked.
            /// </summary>
            internal void SetCheckState(CheckState a)
            {
                if (_checkState != a)
                {
                    _checkState = a;
                    _checkStateChanged?.Invoke(this, EventArgs.Empty);
                }
            }

            public event EventHandler CheckStateChanged {
                add {
                    EventHandler eventHandler = _checkStateChanged;
                    EventHandler eventHandler2;
                    do
                    {
                        eventHandler2 = eventHandler;
                        EventHandler value2 = (EventHandler)Delegate.Combine(eventHandler2, value);
                        eventHandler = System.Threading.Interlocked.CompareExchange(ref _checkStateChanged, value2, eventHandler2);
                    }
                    while (eventHandler != eventHandler2);
                }
                remove {
                    EventHandler eventHandler = _checkStateChanged;
                    EventHandler eventHandler2;
                    do
                    {
                        eventHandler2 = eventHandler;
                        EventHandler value2 = (EventHandler)Delegate.Remove(eventHandler2, value);
                        eventHandler = System.Threading.Interlocked.CompareExchange(ref _checkStateChanged, value2, eventHandler2);
                    }
                    while (eventHandler != eventHandler2);
                }
            }

            public string Text { get => _text; set => _text = value; }
            public string Name { get => _name; set => _name = value; }
            public string DataKeyString { get => _dataKeyString; set => _dataKeyString = value; }
            public bool CheckBoxVisible { get => _checkBoxVisible; set => _checkBoxVisible = value; }
            public bool Visible { get => _visible; set => _visible = value; }
            public bool Expanded { get => _expanded; set => _expanded = value; }
            public List<NodeDroits> Nodes => _nodes;

            public NodeDroits()
            {
                _checked = false;
                _checkState = CheckState.Unchecked;
                _visible = true;
                _nodes = new List<NodeDroits>();
            }

            // ReSharper disable once MemberCanBePrivate.Global
            public NodeDroits(string text, string id_user, string dept, DroitsStandAlone parentTree)
            {
                _checked = false;
                _checkState = CheckState.Unchecked;
                _visible = true;
                _nodes = new List<NodeDroits>();
                Text = text;
                Id_user = id_user;
                Dept = dept;
                Owner = parentTree;
            }
            /// <summary>
            /// Yields e.g. "Dupont | U01" for a user node and just the text for a group, or "null"
            /// when Text is unset.
            /// </summary>
            public override string ToString()
            {
                return (Text ?? "null") + (Id_user != null ? " | " + Id_user : "");
            }
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private TreeInDroits _tree;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _allUsersIdInConstructor;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _currentUserId;
        /// <summary>
        /// Empty means "everyone" mode; the Value getter compares it with "" and writes it into
        /// CREATOR_ entries.
        /// </summary>
        private string _idProprio;
        
        // ReSharper disable InconsistentNaming
        internal NodeDroits _nodeAll;
        // ReSharper restore InconsistentNaming

        public TreeInDroits Tree {
            get => _tree;
            internal set => _tree = value;
        }
        /// <summary>
        /// A pipe-joined list of every user id loaded by the constructor, e.g. "A|B|C"; the Value
        /// getter embeds it so the setter can tell which users existed when the string was made.
        /// </summary>
        public string AllUsersIdInConstructor { get => _allUsersIdInConstructor; internal set => _allUsersIdInConstructor = value; }
        public string CurrentUserId { get => _currentUserId; set => _currentUserId = value; }

        // ReSharper disable once UnusedMember.Global
        public string IdProprio
        {
            get
            {
                return _idProprio;
            }
            // Switches _nodeAll between "EVERYONE" and "CREATOR_<id>" and adjusts which top-level
            // nodes are visible; it uses Tree and _nodeAll, so the constructor must have run.
            set
            {
                _idProprio = value;

                // With no owner, every top-level node is made visible again, but only when the
                // current user's id_droitsm is non-empty; otherwise visibility is left as it was.
                if (string.IsNullOrEmpty(_idProprio))
                {
                    _nodeAll.Text = _Divers.Iif_langue(Globals.Langue, "Everyone", "Iedereen", "Tous");
                    _nodeAll.DataKeyString = "EVERYONE";
                    if (Globals.CurrentUser["id_droitsm"].ToString() != "")
                    {
                        foreach (NodeDroits droits in Tree.Nodes)
                        {
                            droits.Visible = true;
                        }
                    }
                }
                else
                {
                    // The current user's own name comes from the cached row; any other id is
                    // passed to xFunctions.xUser.
                    _nodeAll.Text =
                        value == Globals.UserId
                            ? Globals.CurrentUser["nom"].ToString()
                            : xFunctions.xUser(value);
                    _nodeAll.DataKeyString = "CREATOR_" + value;
                    DataRow dr = null;
                    // Without CurrentUserId the logged-in user's row supplies id_droitsm;
                    // otherwise that user's row is read, and a failed or empty query is logged and
                    // leaves dr null.
                    if (CurrentUserId == null)
                    {
                        dr = Globals.CurrentUser;
                    }
                    else
                    {
                        DataSet ds = Api.Zselect(Globals.RepDataValue,
                            "select id_droitsm from USERS where id=@id",
                            new MercatorSqlParam("@id", CurrentUserId, SqlDbType.Char));
                        if (ds == null)
                            Globals.ApiLogDelegate?.Invoke("DroitsStandAlone : select user \"" + CurrentUserId + "\" : " +
                                                                                Api.LastError);
                        else
                        {
                            if (ds.Tables[0].Rows.Count == 0)
                                Globals.ApiLogDelegate?.Invoke("DroitsStandAlone : select user \"" + CurrentUserId +
                                                                                    "\" : not found!");
                            else
                            {
                                Api.TrimEndDataTable(ds.Tables[0]);
                                dr = ds.Tables[0].Rows[0];
                            }
                        }
                    }
                    // An empty id_droitsm or a missing row leaves visibility unchanged.
                    if (dr != null && dr["id_droitsm"].ToString() != "")
                    {
                        foreach (NodeDroits droits in Tree.Nodes)
                        {
                            // A node stays visible only if its key occurs in id_droitsm, e.g.
                            // "GROUP_G1" is shown when id_droitsm contains "GROUP_G1"; this also
                            // applies to _nodeAll's own CREATOR_ key.
                            droits.Visible = dr["id_droitsm"].ToString().Contains(droits.DataKeyString);
                        }
                    }
                }
            }
        }

        public DroitsStandAlone() : this(null)
        {
        }

        /// <summary>
        /// Passing a department removes users whose department is not visible for it; null or empty
        /// keeps every user.
        /// </summary>
        public DroitsStandAlone(string acttemplDept)
        {
            _idProprio = "";
            _nodeAll = new NodeDroits
            {
                Expanded = true,
                CheckBoxVisible = true,
                Name = "nodeAll",
                Text = _Divers.Iif_langue(Globals.Langue, "Everyone", "Iedereen", "Tous"),
                DataKeyString = "EVERYONE",
                Owner = this
            };
            Tree = new TreeInDroits();
            Tree.Nodes.Add(_nodeAll);
            // The first result set lists groups; the second lists active users not starting with
            // "TMPL-", with a sel flag used below to record whether the user was already placed in
            // a group.
            const string Q1 =
                """
                select id,libelle from groupes (NOLOCK) order by libelle 
                select id,nom,cast(0 as bit) as sel,id_groupes,dept from users (NOLOCK) where (id not like 'TMPL-%') and (sommeil = 0) order by nom
                """;
            DataSet ds = Api.Zselect(Globals.RepDataValue, Q1, (List<MercatorSqlParam>)null);
            // When the query fails, the tree keeps only _nodeAll and AllUsersIdInConstructor stays
            // null.
            if (ds == null)
                return;
            Api.TrimEndDataSet(ds);
            // Joins ids in name order, e.g. users A, B and C give "A|B|C".
            AllUsersIdInConstructor = string.Join("|", ds.Tables[1].RowsEnumerable().Select(dr => dr["id"].ToString()).ToArray());
            // A pseudo-group with the marker id "??????????" is appended last, so by the time it
            // is processed every user already placed in a real group has sel set.
            DataRow drOutOfGroupEtSansProprietaire = ds.Tables[0].NewRow();
            drOutOfGroupEtSansProprietaire["id"] = "??????????";
            drOutOfGroupEtSansProprietaire["libelle"] = _Divers.Iif_langue(Globals.Langue, "Outside group", "Zonder groep", "Hors groupe");
            ds.Tables[0].Rows.Add(drOutOfGroupEtSansProprietaire);
            // For each group, its users are copied in as child nodes, so a user in several groups
            // appears several times, each time with its own key.
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                NodeDroits nodegroup = new NodeDroits(dr["libelle"].ToString(), null, null, this);
                nodegroup.CheckBoxVisible = dr["id"].ToString() != "??????????";
                nodegroup.DataKeyString = "GROUP_" + dr["id"].ToString();
                Tree.Nodes.Add(nodegroup);
                // A user belongs to a real group when that group's id occurs anywhere in the
                // user's id_groupes text; the outside group takes only users whose sel is still
                // false.
                foreach (DataRow drU in ds.Tables[1].Rows)
                {
                    // le user a été rattaché à un groupe, donc déjà affiché
                    if (dr["id"].ToString() == "??????????" && Convert.ToBoolean(drU["sel"]))
                        continue;
                    // This is a substring test, not an exact match on a list item.
                    if (dr["id"].ToString() != "??????????" && drU["id_groupes"].ToString().IndexOf(dr["id"].ToString())==-1)
                        continue;
                    NodeDroits nodeuser = new NodeDroits(drU["nom"].ToString(), drU["id"].ToString(), drU["dept"].ToString(),this);
                    nodeuser.CheckBoxVisible = true;
                    nodeuser.DataKeyString = "USER_" + dr["id"].ToString() + "_" + drU["id"].ToString();
                    nodegroup.Nodes.Add(nodeuser);
                    // Marks the user as placed, which keeps them out of the outside group.
                    drU["sel"] = true;
                }
                // The outside group starts expanded, and its own checkbox was hidden above.
                if (dr["id"].ToString() == "??????????")
                    nodegroup.Expanded = true;
            }
            if(!string.IsNullOrEmpty(acttemplDept))
                EliminerGroupsSansDept(acttemplDept);
        }

        /// <summary>
        /// First clears every user when _nodeAll is a checked "EVERYONE" node, then sets each
        /// group's displayed state from its users; groups with no users keep whatever state they
        /// had.
        /// </summary>
        internal void RefreshGroupStates()
        {
            if (_nodeAll.DataKeyString == "EVERYONE" && _nodeAll.Checked)
            {
                foreach (NodeDroits nodeGroup in Tree.Nodes.Where(a => a != _nodeAll))
                {
                    foreach (NodeDroits userNode in nodeGroup.Nodes)
                    {
                        // The state is set explicitly because Checked=false does nothing to it
                        // when the bool is already false.
                        userNode.SetCheckState(CheckState.Unchecked);
                        userNode.Checked = false;
                    }
                }
            }
            foreach (NodeDroits nodeGroup in Tree.Nodes)
            {
                // sert à visuellement montrer checked / indeterminate / unchecked
                if (nodeGroup.Nodes.Count > 0)
                {
                    // Seeding both flags from the first user and ANDing in every user gives
                    // Checked when all are checked, Unchecked when none are, and Indeterminate for
                    // a mix, e.g. two of three checked.
                    bool allGroupChecked = nodeGroup.Nodes[0].Checked;
                    bool allGroupUnchecked = !nodeGroup.Nodes[0].Checked;
                    foreach (NodeDroits nodeUser in nodeGroup.Nodes)
                    {
                        allGroupChecked &= nodeUser.Checked;
                        allGroupUnchecked &= !nodeUser.Checked;
                    }
                    if (allGroupChecked)
                        nodeGroup.SetCheckState(CheckState.Checked);
                    else if (allGroupUnchecked)
                        nodeGroup.SetCheckState(CheckState.Unchecked);
                    else
                        nodeGroup.SetCheckState(CheckState.Indeterminate);
                }
            }
        }

        /// <summary>
        /// Each entry is a key padded to 30 characters, then a flag digit and "|": 1 means granted,
        /// 2 means a partial group, and 0 marks an excluded user.
        /// </summary>
        public string Value {
            get {
                // A checked "everyone" node with no owner is stored as the empty string; the
                // setter reads "" back as everyone.
                if (_nodeAll.GetCheckState() == CheckState.Checked && _idProprio=="")
                    return "";
                // Recomputes group states so that groups follow their users before serialising.
                RefreshGroupStates();
                bool allUsersUsed = false;
                StringBuilder sb = new StringBuilder();
                foreach (NodeDroits nodeGroup in Tree.Nodes)
                {
                    // A checked creator node is written with the current _idProprio, not with the
                    // key stored on the node.
                    if (nodeGroup.Visible && nodeGroup.DataKeyString.StartsWith("CREATOR_") && nodeGroup.GetCheckState() == CheckState.Checked)
                    {
                        // E.g. owner "ABC" gives "CREATOR_ABC" padded to 30 characters followed by
                        // "1|".
                        sb.Append(("CREATOR_" + _idProprio).PadRight(30) + "1|");
                    }
                    else
                    if (nodeGroup.Visible && nodeGroup != _nodeAll && nodeGroup.DataKeyString != "GROUP_??????????" && nodeGroup.GetCheckState() == CheckState.Checked)
                    {
                        sb.Append(nodeGroup.DataKeyString.PadRight(30) + "1|");
                    }
                    else
                    if (nodeGroup.Visible && nodeGroup != _nodeAll && nodeGroup.DataKeyString != "GROUP_??????????" && nodeGroup.GetCheckState() == CheckState.Indeterminate)
                    {
                        // A partial group lists only its unchecked users, e.g. group G1 with B
                        // unchecked gives the G1 entry with flag 2, then "USER_G1_B" padded with
                        // flag 0.
                        sb.Append(nodeGroup.DataKeyString.PadRight(30) + "2|");
                        foreach (NodeDroits nodeUser in nodeGroup.Nodes)
                        {
                            if (nodeUser.GetCheckState() == CheckState.Unchecked)
                                sb.Append(nodeUser.DataKeyString.PadRight(30) + "0|");
                        }
                        // Requests the user-list suffix, which lets the setter leave unchecked any
                        // users added after this string was built.
                        allUsersUsed = true;
                    }
                    else
                    if (nodeGroup.DataKeyString == "GROUP_??????????")
                    {
                        // The outside group has no rights of its own; it is always written with
                        // flag 2, followed by its checked users with flag 1, whether or not it is
                        // visible.
                        sb.Append(nodeGroup.DataKeyString.PadRight(30) + "2|");
                        foreach (NodeDroits nodeUser in nodeGroup.Nodes)
                        {
                            if (nodeUser.GetCheckState() == CheckState.Checked)
                                sb.Append(nodeUser.DataKeyString.PadRight(30) + "1|");
                        }
                    }
                }
                // Unchecked groups, hidden groups and an unchecked "everyone" node contribute
                // nothing.
                if(allUsersUsed)
                    sb.Append("<AllUsers>" + AllUsersIdInConstructor + "</AllUsers>");
                return sb.ToString();
            }
            // Parses a string produced by the getter: it clears every node, applies the entries in
            // order so user entries can override their group, and finally recomputes the group
            // states.
            set {
                // Resets every check and collapses every group except the outside group.
                foreach (NodeDroits nodeGroup in Tree.Nodes)
                {
                    nodeGroup.Checked = false;
                    nodeGroup.Expanded = nodeGroup.DataKeyString=="GROUP_??????????";
                    foreach (NodeDroits nodeUser in nodeGroup.Nodes)
                    {
                        nodeUser.Checked = false;
                    }
                }
                // Null is treated like "", meaning everyone.
                string v = value??"";
                if (v == "")
                    _nodeAll.Checked = true;
                else
                {
                    string allUsersIdExpanded = null;
                    // Removes the <AllUsers> block and wraps the ids in pipes, e.g. "A|B|C"
                    // becomes "|A|B|C|", so that Contains matches whole ids.
                    if (v.Contains("<AllUsers>"))
                    {
                        allUsersIdExpanded = Api.StrExtract(v, "<AllUsers>", "</AllUsers>");
                        v = v.Replace("<AllUsers>" + allUsersIdExpanded + "</AllUsers>", "");
                        allUsersIdExpanded = "|" + allUsersIdExpanded + "|";
                    }
                    
                    // Each entry keeps its padding and flag digit; keys are matched with
                    // StartsWith against node keys, and the flag with EndsWith.
                    _nodeAll.Checked = false;
                    foreach(string ks in v.Split(new[]{'|'}, StringSplitOptions.RemoveEmptyEntries))
                    {
                        // _nodeAll becomes a creator node whose key is the entry without its flag
                        // digit or padding; its text is looked up from the 10 characters after
                        // "CREATOR_".
                        if (ks.StartsWith("CREATOR_") && ks.EndsWith("1"))
                        {
                            _nodeAll.Checked = true;
                            if (ks.Length > 18)
                                _nodeAll.Text = xFunctions.xUser(ks.Substring(8, 10));
                            _nodeAll.DataKeyString = ks.Substring(0, ks.Length - 1).TrimEnd();
                        }
                        else
                        if (ks.StartsWith("GROUP_") && ks.EndsWith("1"))
                        {
                            foreach (NodeDroits nodeGroup in Tree.Nodes)
                            {
                                // The first group whose key prefixes the entry is fully checked
                                // along with all its users, and collapsed unless it is the outside
                                // group.
                                if (ks.StartsWith(nodeGroup.DataKeyString))
                                {
                                    nodeGroup.Checked = true;
                                    if(nodeGroup.DataKeyString != "GROUP_??????????") nodeGroup.Expanded = false;
                                    foreach (NodeDroits nodeUser in nodeGroup.Nodes)
                                        nodeUser.Checked = true;
                                    break;
                                }
                            }
                        }
                        else
                        if (ks.StartsWith("GROUP_") && ks.EndsWith("2"))
                        {
                            foreach (NodeDroits nodeGroup in Tree.Nodes)
                            {
                                // A partial group becomes Indeterminate and expanded; its users
                                // start checked if they were in the saved user list, or all
                                // checked when there was none, and the USER_..._0 entries that
                                // follow then clear the excluded users.
                                if (ks.StartsWith(nodeGroup.DataKeyString) && nodeGroup.DataKeyString != "GROUP_??????????")
                                {
                                    nodeGroup.SetCheckState(CheckState.Indeterminate);
                                    nodeGroup.Expanded = true;
                                    foreach (NodeDroits nodeUser in nodeGroup.Nodes)
                                    {
                                        // With a saved list, a user missing from it was added
                                        // later and stays unchecked.
                                        if(allUsersIdExpanded == null)
                                            nodeUser.Checked = true; // on suppose que tous sont cochés
                                        else
                                            nodeUser.Checked =  allUsersIdExpanded.Contains("|" + nodeUser.Id_user + "|");
                                    }
                                    break;
                                }
                            }
                        }
                        else
                        if (ks.StartsWith("USER_") && ks.EndsWith("0"))
                        {
                            // Only the first user node whose key prefixes the entry is changed;
                            // the same user under another group has a different key.
                            bool found = false;
                            foreach (NodeDroits nodeGroup in Tree.Nodes)
                            {
                                foreach (NodeDroits nodeUser in nodeGroup.Nodes)
                                {
                                    if (ks.StartsWith(nodeUser.DataKeyString))
                                    {
                                        nodeUser.Checked = false;
                                        found = true;
                                        break;
                                    }
                                }
                                if (found)
                                    break;
                            }
                        }
                        else
                        if (ks.StartsWith("USER_") && ks.EndsWith("1"))
                        {
                            bool found = false;
                            foreach (NodeDroits nodeGroup in Tree.Nodes)
                            {
                                foreach (NodeDroits nodeUser in nodeGroup.Nodes)
                                {
                                    if (ks.StartsWith(nodeUser.DataKeyString))
                                    {
                                        nodeUser.Checked = true;
                                        found = true;
                                        break;
                                    }
                                }
                                if (found)
                                    break;
                            }
                        }
                    }
                }
                // Turns the per-user results into each group's Checked, Unchecked or Indeterminate
                // state.
                RefreshGroupStates();
            }
        }

        // retire les utilisateurs dont le département n'est pas visible
        internal void EliminerGroupsSansDept(string acttemplDept)
        {
            // Only user nodes are removed; group nodes stay even when emptied.
            foreach (NodeDroits nodeGroup in Tree.Nodes.Where(n => n.Nodes.Count > 0))
            {
                // The list is copied with ToArray so that users can be removed from the same list
                // during the loop; users with an empty Dept are always kept.
                foreach (NodeDroits node in nodeGroup.Nodes.Where(n => !string.IsNullOrEmpty(n.Dept)).ToArray())
                {
                    if (!General.IsDeptVisible(acttemplDept, node.Dept))
                        nodeGroup.Nodes.Remove(node);
                }
            }
        }

        /// <summary>
        /// Returns names joined by commas, e.g. "Everyone,Dupont", or an empty string when nothing
        /// is checked.
        /// </summary>
        public string ListSelectedUsers()
        {
            List<string> liste = new List<string>();
            // Tree.Nodes[0] is _nodeAll, so its text (everyone or the creator's name) comes first
            // when it is checked.
            if (Tree.Nodes.Count > 0 && Tree.Nodes[0].GetCheckState() == CheckState.Checked)
                liste.Add(Tree.Nodes[0].Text);
            foreach (NodeDroits nodeGroup in Tree.Nodes)
            {
                foreach (NodeDroits nodeUser in nodeGroup.Nodes)
                {
                    // Names are de-duplicated by text, so a user checked under two groups is
                    // listed once.
                    if (nodeUser.GetCheckState() == CheckState.Checked && !liste.Contains(nodeUser.Text))
                        liste.Add(nodeUser.Text);
                }
            }
            return string.Join(",", liste);
        }

        /// <summary>
        /// Only raises Disposing for subscribers; the tree itself holds nothing to release.
        /// </summary>
        public void Dispose()
        {
            Disposing?.Invoke(this, EventArgs.Empty);
        }

        // ReSharper disable once EventNeverSubscribedTo.Global
        public event EventHandler Disposing;
    }
}
