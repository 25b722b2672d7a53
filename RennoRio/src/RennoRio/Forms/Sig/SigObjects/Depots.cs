/*
 * Shows a checkbox tree of depots, read from the depots table under one root node meaning all
 * depots, and keeps it in step with a semicolon-separated text field of the current SigForm
 * record. After a read, the field's value sets the checks; before a write, the checks are turned
 * back into the field's text. The same checks can build an SQL condition for filtering. An empty
 * field stands for all depots: both the "all" node and a full set of checked depots save as "".
 * Unchecking never cascades; checking the root clears every depot, and checking a depot clears the
 * root.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Data;
using System;
using System.Collections.Generic;
using DevComponents.DotNetBar;
using DevComponents.AdvTree;
using MercatorApi;
using RennoRio.MovableControls;
using RennoRio.MovableControls.Interfaces;
using RennoRio.MovableControls.Tools;
using RennoRio.Forms.Sig;

namespace RennoRio.Forms.Sig.SigObjects
{
    [System.ComponentModel.ToolboxItem(false)]
    public class Depots : System.Windows.Forms.UserControl, IMovableControl, IMovableControlReadOnlyReadOnlyOri , IObjectFiltrable, IReleasableMovableControl , IMovableObjectWithIsModified
    {
        /// <summary>
        /// Set once through the Form property; later assignments are ignored.
        /// </summary>
        IFormForMovableControls co_Form;
        bool cb_UserMode;
        internal bool afterDone;
        private List<MovableExpression> co_ExpressionsToRefresh;
        bool cb_ReadOnly;
        bool cb_ReadOnlyOri;
        int ci_Niveau2Ori;
        SigForm co_SigForm;
        bool mb_ByPass;
        /// <summary>
        /// Only stored and returned through Dept2Ori; no other member reads it.
        /// </summary>
        String cs_Dept2Ori = "";
        /// <summary>
        /// Starts as an empty array so every loop over the depot nodes does nothing if the depot
        /// query returns no data set.
        /// </summary>
        DevComponents.AdvTree.Node[] nodeArray = new DevComponents.AdvTree.Node[0];
        /// <summary>
        /// Name of the record column holding the depot list. It stays "" when the SigForm has no
        /// such column, and then reading, writing, filtering and IsModified all leave the record
        /// alone.
        /// </summary>
        String cs_Depots = "";

        private System.ComponentModel.IContainer components;
        private DevComponents.AdvTree.AdvTree adv_Liste;
        private DevComponents.AdvTree.Node node_Tout;
        private DevComponents.AdvTree.NodeConnector connector1;
        private DevComponents.DotNetBar.ElementStyle elementStyle1;

        public Depots()
        {
            // Runs before InitializeComponent and depends on MovableStatic.Form already being set,
            // so the column name is known before the tree is built.
            if (MovableStatic.Form is SigForm)
            {
                co_SigForm = (SigForm)MovableStatic.Form;
                if (co_SigForm.DataSource.Columns.Contains(co_SigForm.Sig.Letter1 + "_DEPORG"))
                {
                    cs_Depots = co_SigForm.Sig.Letter1 + "_DEPORG";
                }
            }
            InitializeComponent();

            BackColor = Globals.FormBackColorValue;

            node_Tout.Text = _Divers.Iif_langue(Globals.Langue, "All", "Tout", "Alle");


            DataSet lo_Translations = MercatorApi.Api.Zselect(MovableStatic.dbConn, "SELECT  DEP_LIBELLE, ref_dep FROM depots order by dep_libelle");
            // On a null result the constructor stops here: the tree keeps only the root node, and
            // AfterCheck is never subscribed.
            if (lo_Translations == null) return;

            MercatorApi.Api.TrimEndDataTable(lo_Translations.Tables[0]);

            adv_Liste.BeginUpdate();
            // One node per depot row, in label order. Each node's DataKeyString holds the depot
            // key, the value saved to the record and used in filters.
            nodeArray = new DevComponents.AdvTree.Node[lo_Translations.Tables[0].Rows.Count];
            int i = 0;
            foreach (DataRow lrow_Translation in lo_Translations.Tables[0].Rows)
            {
                nodeArray[i] = new DevComponents.AdvTree.Node(lrow_Translation["DEP_LIBELLE"].ToString());
                nodeArray[i].Name = "d_" + lrow_Translation["ref_dep"].ToString();
                nodeArray[i].DataKeyString = lrow_Translation["ref_dep"].ToString();
                nodeArray[i].CheckBoxVisible = true;
                nodeArray[i].CheckState = System.Windows.Forms.CheckState.Unchecked;
                i++;
            }
            connector1.LineWidth = 0;
            node_Tout.Nodes.AddRange(nodeArray);
            node_Tout.Expanded = true;
            node_Tout.ExpandVisibility = eNodeExpandVisibility.Visible;
            adv_Liste.EndUpdate();

            // Subscribed last, so checks made while building the tree are not handled. Release
            // removes this same handler.
            adv_Liste.AfterCheck += new AdvTreeCellEventHandler(Depots_AfterCheck );
        }

        #region IMovableControl Membres

        public RennoRio.MovableControls.Interfaces.IFormForMovableControls Form
        {
            get
            {
                return co_Form;
            }
            set
            {
                if (co_Form == null) co_Form = value;
            }
        }

        public bool UserMode
        {
            get
            {
                return cb_UserMode;
            }
            set { cb_UserMode = value; }
        }

        public bool AfterDone
        {
            get
            {
                return afterDone;
            }
            set
            {
                afterDone = value;
            }
        }

        public List<MovableExpression> ExpressionsToRefresh
        {
            get
            {
                return co_ExpressionsToRefresh;
            }
            set
            {
                co_ExpressionsToRefresh = value;
            }
        }

        [System.ComponentModel.DefaultValue(false)]
        public bool ReadOnly
        {
            get { return cb_ReadOnly; }
            // Disabling the tree stops the user from changing checks. IsModified also reports
            // false while this is set.
            set { cb_ReadOnly = value; adv_Liste.Enabled = !cb_ReadOnly; }
        }
        public bool ReadOnlyOri
        {
            get
            {
                return cb_ReadOnlyOri;
            }
            set
            {
                cb_ReadOnlyOri = value;
            }
        }

        public int Niveau2Ori
        {
            get
            {
                return ci_Niveau2Ori;
            }
            set
            {
                ci_Niveau2Ori = value;
            }
        }
        public string Dept2Ori
        {
            get
            {
                return cs_Dept2Ori;
            }
            set
            {
                cs_Dept2Ori = value;
            }
        }

        #endregion

        private void Depots_AfterCheck(object sender, AdvTreeCellEventArgs e)
        {
            // Setting Checked below can raise AfterCheck again. The flag makes those nested calls
            // return at once, so only the user's change is acted on.
            if (mb_ByPass)
            {
                return;
            }
            mb_ByPass = true;

            // The rule follows the node whose check changed in the event, whether or not it is selected.
            if (e.Cell.Parent != null)
            {
                // e.Cell.Parent is the node whose box changed. When that is the root and it became
                // checked, every depot is unchecked. Unchecking the root changes nothing else.
                if (e.Cell.Parent == node_Tout)
                {
                    if (node_Tout.Checked)
                    {
                        foreach (Node lo_Node in nodeArray)
                        {
                            lo_Node.Checked = false;
                        }
                    }
                }
                else
                {
                    // Checking any single depot clears the root, so the root and a depot are never
                    // left checked by a user action.
                    if (e.Cell.Parent.Checked) node_Tout.Checked = false;
                }
            }

            mb_ByPass = false;
        }

        /// <summary>
        /// An empty list checks "all" alone. Otherwise each depot is checked when its key followed
        /// by ';' occurs in the list as a whole entry. For example, "12;" is not found inside "112;",
        /// so a key never matches as the suffix of a longer key.
        /// </summary>
        private void Refresh_Nodes(String Depots)
        {
            // An empty field means all depots, so the root is checked and no single depot is.
            if (Depots == "")
            {
                foreach (Node lo_Node in nodeArray)
                {
                    lo_Node.Checked = false;
                }
                node_Tout.Checked = true;
                return;
            }

            node_Tout.Checked = false;
            foreach (Node lo_Node in nodeArray)
            {
                lo_Node.Checked = (";" + Depots).IndexOf(";" + lo_Node.DataKeyString + ";") > -1;
            }

        }

        /// <summary>
        /// Builds the list saved to the record, each key followed by ';'. With keys 1, 2 and 3,
        /// checking 1 and 3 gives "1;3;". Checking all three, checking none, or checking the root
        /// gives "", the same value Refresh_Nodes reads as all depots.
        /// </summary>
        private String Receipt_Depots()
        {
            if (node_Tout.Checked) return "";
            String ls_String = "";
            bool lb_AllOneChecked = true;
            foreach (Node lo_Node in nodeArray)
            {
                if (lo_Node.Checked)
                {
                    ls_String += lo_Node.DataKeyString + ";";
                }
                else
                {
                    lb_AllOneChecked = false;
                }
            }
            // Every depot checked (or no depots loaded) collapses to "", so a full selection is
            // saved the same way as the root.
            if (lb_AllOneChecked) ls_String = "";
            return ls_String;
        }

        #region BeforeRead, AfterRead, BeforeWrite, AfterWrite Delegate and Events
        [System.ComponentModel.Browsable(true),
            System.ComponentModel.Category("Torlevik"),
            System.ComponentModel.Description("After reading current record value")]
        public event AfterReadHandler AfterRead;

        public delegate void AfterReadHandler(object sender, System.EventArgs e);

        /// <summary>
        /// The checks are loaded from the record before AfterRead is raised, so subscribers see the
        /// tree already matching the record.
        /// </summary>
        public virtual void OnAfterRead(System.EventArgs e)
        {
            if (cs_Depots != "")
            {
                if (co_SigForm != null)
                {
                    Refresh_Nodes(co_SigForm.DataSourceRow[cs_Depots].ToString());
                }
            }

            if (AfterRead != null)     // If there are some subscribers
                AfterRead(this, e);    // Raise the event
        }

        [System.ComponentModel.Browsable(true),
         System.ComponentModel.Category("Torlevik"),
         System.ComponentModel.Description("Before writing current record value")]
        public event BeforeWriteHandler BeforeWrite;

        public delegate void BeforeWriteHandler(object sender, System.EventArgs e);

        /// <summary>
        /// Subscribers run first, then the checks are written back. The field is assigned only when
        /// the text differs, so an unchanged selection leaves the record field untouched.
        /// </summary>
        public virtual void OnBeforeWrite(System.EventArgs e)
        {
            if (BeforeWrite != null)     // If there are some subscribers
                BeforeWrite(this, e);    // Raise the event

            if (cs_Depots != "")
            {
                if (co_SigForm != null)
                {
                    String ls_Value = Receipt_Depots ();
                    if (ls_Value != co_SigForm.DataSourceRow[cs_Depots].ToString())
                    {
                        co_SigForm.DataSourceRow[cs_Depots] = ls_Value;
                    }
                }
            }
        }

        [System.ComponentModel.Browsable(true),
         System.ComponentModel.Category("Torlevik"),
         System.ComponentModel.Description("After writing current record value")]
        public event AfterWriteHandler AfterWrite;

        public delegate void AfterWriteHandler(object sender, System.EventArgs e);

        public virtual void OnAfterWrite(System.EventArgs e)
        {
            if (AfterWrite != null)     // If there are some subscribers
                AfterWrite(this, e);    // Raise the event
        }

        #endregion

        /// <summary>
        /// Clears every check, including the root, so Filter returns "" until the user picks
        /// something.
        /// </summary>
        public void FilterPrepare()
        {
            node_Tout.Checked = false;
            foreach (Node lo_Node in nodeArray)
            {
                lo_Node.Checked = false;
            }
        }


        /// <summary>
        /// Checking "all" gives a condition on the value '-1'. Otherwise each checked depot must
        /// occur in the stored list as a whole entry. For example, "3;7;" gives
        /// " ';'+X_DEPORG like '%;3;%' and ';'+X_DEPORG like '%;7;%'", which matches "3;5;7;"
        /// but not "13;7;". An empty selection gives no condition.
        /// </summary>
        public string Filter()
        {
            // Stays "" when there is no depot column or nothing is checked.
            String ls_Where = "";

            if (cs_Depots != "")
            {
                // Here the root's check is tested directly. Every depot checked without the root
                // instead yields "" from Receipt_Depots, so no condition is added.
                if (node_Tout.Checked)
                {
                    ls_Where = " " + cs_Depots + "='-1'";
                }
                else
                {
                    if (Receipt_Depots () != "")
                    {
                        // Doubling each single quote keeps a key inside the SQL string literal.
                        // Entries are joined with "and", so a record must contain every checked
                        // depot.
                        foreach (String ls_Depot in Receipt_Depots ().Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                            ls_Where += (ls_Where == "" ? " " : " and ") + "';'+" + cs_Depots + " like '%;" + ls_Depot.Replace("'", "''") + ";%'";
                    }
                }
            }

            return ls_Where;
        }

        #region IReleasableMovableControl Membres

        /// <summary>
        /// Removing a new delegate for the same method and instance detaches the handler added in
        /// the constructor.
        /// </summary>
        public void Release()
        {
            adv_Liste.AfterCheck -= new AdvTreeCellEventHandler(Depots_AfterCheck);
        }

        #endregion

        #region IMovableObjectWithIsModified Membres
        /// <summary>
        /// Compares the list the checks would save with the record's current text, the same test
        /// OnBeforeWrite uses before assigning.
        /// </summary>
        public bool IsModified
        {
            get
            {
                // Read-only controls and SigForms without the depot column never report a change.
                if (cb_ReadOnly || String.IsNullOrEmpty(cs_Depots)) return false;
                String ls_Value = Receipt_Depots ();
                return ls_Value != co_SigForm.DataSourceRow[cs_Depots].ToString();
            }
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the tree with the root node only. The constructor then adds the depot nodes under
        /// it and replaces the root's text with the label for the current language.
        /// </summary>
        private void InitializeComponent()
        {
            this.adv_Liste = new DevComponents.AdvTree.AdvTree();
            this.node_Tout = new DevComponents.AdvTree.Node();
            this.connector1 = new DevComponents.AdvTree.NodeConnector();
            this.elementStyle1 = new DevComponents.DotNetBar.ElementStyle();
            ((System.ComponentModel.ISupportInitialize)(this.adv_Liste)).BeginInit();
            this.SuspendLayout();
            // 
            // adv_Liste
            // 
            this.adv_Liste.AccessibleRole = System.Windows.Forms.AccessibleRole.Outline;
            this.adv_Liste.AllowDrop = true;
            this.adv_Liste.AllowUserToResizeColumns = false;
            this.adv_Liste.BackColor = System.Drawing.SystemColors.Window;
            this.adv_Liste.BackgroundStyle.Class = "TreeBorderKey";
            this.adv_Liste.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.adv_Liste.Dock = System.Windows.Forms.DockStyle.Fill;
            this.adv_Liste.DragDropEnabled = false;
            this.adv_Liste.DragDropNodeCopyEnabled = false;
            this.adv_Liste.LicenseKey = "YOUR-LICENSE-KEY";
            this.adv_Liste.Location = new System.Drawing.Point(0, 0);
            this.adv_Liste.Name = "adv_Liste";
            this.adv_Liste.Nodes.AddRange(new DevComponents.AdvTree.Node[] {
            this.node_Tout});
            this.adv_Liste.NodesConnector = this.connector1;
            this.adv_Liste.NodeStyle = this.elementStyle1;
            this.adv_Liste.PathSeparator = ";";
            this.adv_Liste.Size = new System.Drawing.Size(134, 226);
            this.adv_Liste.Styles.Add(this.elementStyle1);
            this.adv_Liste.TabIndex = 0;
            this.adv_Liste.Text = "adv_Liste";
            // 
            // node_Tout
            // 
            this.node_Tout.CheckBoxVisible = true;
            this.node_Tout.Expanded = true;
            this.node_Tout.Name = "node_Tout";
            this.node_Tout.Text = "Alle";
            // 
            // connector1
            // 
            this.connector1.LineColor = System.Drawing.SystemColors.ControlText;
            // 
            // elementStyle1
            // 
            this.elementStyle1.Class = "";
            this.elementStyle1.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.elementStyle1.Name = "elementStyle1";
            this.elementStyle1.TextColor = System.Drawing.SystemColors.ControlText;
            // 
            // Depots
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.adv_Liste);
            this.Name = "Depots";
            this.Size = new System.Drawing.Size(134, 226);
            ((System.ComponentModel.ISupportInitialize)(this.adv_Liste)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
