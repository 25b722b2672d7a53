/*
 * Builds the report tree in the constructor. Each registered module that passes the module filter
 * and the user's access flags gets a root node holding its reports from docs_attachments; each
 * report is a checkable node with a ColumnDescriptor2 and an icon chosen by report type. A second
 * query, a union over five classification columns, adds report nodes again under category paths
 * that GetNode builds or reuses. Every node created is also added to _atnNodes, which the event
 * handlers treat as a flat list. A failed query disables OK and the tree.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using DevComponents.AdvTree;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using System.Drawing;
using MercatorApi;
using RennoRio;
using RennoRio.Sig;

namespace Dialogs2
{
    partial class SigSelectForm
    {
        #region atn nodes
        /// <summary>
        /// Every module, category and report node in creation order; the tree holds the hierarchy.
        /// GetNode finds categories here by Name, and the handlers scan it for checked reports.
        /// </summary>
        private List<Node> _atnNodes = new List<Node>();
        #endregion atn nodes

        /// <summary>
        /// _SigEnum._none shows every allowed module; any other value limits the tree to that
        /// module and sets ModuleKey.
        /// </summary>
        public SigSelectForm(_SigEnum module)
        {
            _module = module;
            InitializeComponent();

            _AdvTree.LicenseKey = "YOUR-DOTNETBAR-LICENSE-KEY";

            // Fixed icon positions: 0 folder, 1 report, 2 label, 3 doc, 4 to 6 charts, 7 excel.
            // Module images are appended later, so each module node takes the index that was last
            // when its image was added.
            _AdvTree.BeginUpdate();
            _AdvTree.ImageList = new ImageList();
            _AdvTree.ImageList.ImageSize = new Size(16, 16);
            _AdvTree.ImageList.ColorDepth = ColorDepth.Depth24Bit;
            _AdvTree.ImageList.Images.Add(Resources2.folder16);
            _AdvTree.ImageList.Images.Add(Resources2.report);
            _AdvTree.ImageList.Images.Add(Resources2.label);
            _AdvTree.ImageList.Images.Add(Resources2.doc);
            _AdvTree.ImageList.Images.Add(Resources2.chart1);
            _AdvTree.ImageList.Images.Add(Resources2.chart2);
            _AdvTree.ImageList.Images.Add(Resources2.chart3);
            _AdvTree.ImageList.Images.Add(Resources2.excel);

            DataSet ds;
            foreach (SigBase sig in _SigsStatic.SigRegistry)
            {
                // A specific module skips every other registry entry.
                if (module != _SigEnum._none)
                {
                    if (module != sig.Module)
                        continue;
                }

                // si pas d'access, on zar
                string colname = Api.Left(sig.Module.ToString(), 5) + "_";
                // The access column is the first five characters of the module name plus "_", e.g.
                // "STOCK_". A false value hides the module; if the user row lacks the column, the
                // module is shown.
                if (Globals.CurrentUserRow.Table.Columns.Contains(colname))
                    if (!Convert.ToBoolean(Globals.CurrentUserRow[colname]))
                        continue;

                // Without showall, the GEN, ANA and IMM modules are hidden when
                // MercatorComptaAvailable is set.
                if (!Convert.ToBoolean(Globals.CurrentUserRow["showall"]))
                {
                    if (Globals.MercatorComptaAvailable)
                    {
                        // zap des modules de compta
                        if (sig.Module == _SigEnum.GEN
                            || sig.Module == _SigEnum.ANA
                            || sig.Module == _SigEnum.IMM)
                            continue;
                    }

                }
                // Without showcrm, the STOCK module is hidden.
                if (!Convert.ToBoolean(Globals.CurrentUserRow["showcrm"]))
                {
                    // zap mercator stock
                    if (sig.Module == _SigEnum.STOCK) continue;
                }

                // add img to imglist
                _AdvTree.ImageList.Images.Add(sig.Image16);

                // {0} picks the caption column for the current language and {1} the module. A user
                // lg below 99 limits rows to atn_disp = 1, a non-empty ct_iso adds
                // timestamp_blocked = 0, and IsMajuroFlag excludes the AROBAS package.
                string reqSel = "Select atn_name, atn_caption_{0} as name, filename, atn_disp, atn_report_type, atn_report_subtype from docs_attachments inner join sys_user_group on sig_group = atn_pck where atn_type = 'REPT' and sig_user = @sig_user"
                    + (Convert.ToInt32(Globals.CurrentUser["lg"]) < 99 ? " and atn_disp = 1" : "")
                    + (Globals.CurrentUser["ct_iso"].ToString() != "" ? " and timestamp_blocked = 0" : "")
                    + " and atn_pck = '{1}'"
                    + (Globals.IsMajuroFlag ? " and atn_pck <> 'AROBAS'" : "")
                    + " order by atn_order";
                string sel = string.Format(reqSel, Globals.Langue, sig.Module);
                ds = Api.Zselect(Globals.RepData, sel
                    , new MercatorSqlParam("sig_user", Globals.CurrentUser[0], SqlDbType.Int)
                    , new MercatorSqlParam("sig_lg", Globals.CurrentUser["codelg"], SqlDbType.Char));

                // Stops building at the first failed query; modules after this one are not added.
                if (ds == null)
                {
                    _Ok.Enabled = false;
                    _AdvTree.Enabled = false;
                    return;
                }
                Api.TrimEndDataTable(ds.Tables[0]);

                // Module nodes have no DataKey and no checkbox. Their Name is the module name, so
                // GetNode reuses this node for a classification path equal to that name.
                Node nodeSig = new Node(sig.Caption[Globals.Langue]);
                nodeSig.ImageIndex = _AdvTree.ImageList.Images.Count - 1;
                nodeSig.Name = sig.Module.ToString();
                int count = _AdvTree.Nodes.Add(nodeSig);
                _atnNodes.Add(nodeSig);
				foreach (DataRow dr in ds.Tables[0].Rows)
				{
					{
						Node node = new Node(dr["name"].ToString());
						node.CheckBoxVisible = true;
                        node.Name = Api.Ident();

						// The handlers later read Code, Visible, Caption and Width from this
						// descriptor.
						node.DataKey = new ColumnDescriptor2(dr["atn_name"], dr["atn_disp"], dr["filename"], dr["atn_report_type"]);
						// Reports whose atn_disp is false are shown in italics.
						if (!Convert.ToBoolean(dr["atn_disp"]))
						{
							node.Style = new ElementStyle();
							node.Style.Font = new Font("Segoe UI", 8.25F, FontStyle.Italic, GraphicsUnit.Point, 0);
						}
                        

						int type = Convert.ToInt32(dr["atn_report_type"]);
                        string file = dr["filename"].ToString().Trim();
						
                        int subtype = Convert.ToInt32(dr["atn_report_subtype"]);

                        // The first matching branch sets the icon; a row that matches none keeps
                        // the default image. Example: type 3 with subtype 2 gets index 5.
                        if (type == 1 && Api.JustExt(file).ToUpper() == "FENDEVAN.PCL")
                        {
                            node.ImageIndex = 1;
                        }
                        else
                        if (type == 1 && Api.JustExt(file).ToUpper() == "FENDEVAN.LBL")
                        {
                            node.ImageIndex = 2;
                        }
                        else
                        if (type == 2)
                            node.ImageIndex = 3;
                        else
                        if (type == 3 && subtype == 1)  // tableau
                            node.ImageIndex = 4;
                        else
                        if (type == 3 && subtype == 2)  // graph histo
                            node.ImageIndex = 5;
                        else
                        if (type == 3 && subtype == 3)  // graph camembert
                            node.ImageIndex = 6;
                        else
                        if (type == 4)
                            node.ImageIndex = 7;
						int count2 = nodeSig.Nodes.Add(node);
                        _atnNodes.Add(node);
					}
				}
            }

            #region groupes d'états autres
            
            // Extra conditions added to every union branch below, applying the same showall and
            // showcrm rules as the module loop but to sig_group.
            string selOther = "";
            if (!Convert.ToBoolean(Globals.CurrentUserRow["showall"]))
            {
                if (Globals.MercatorComptaAvailable)
                {
                    // zap des modules de compta
                    selOther += " and sig_group <> 'GEN' and sig_group <> 'ANA' and sig_group <> 'IMM' ";
                }

            }
            if (!Convert.ToBoolean(Globals.CurrentUserRow["showcrm"]))
            {
                // zap mercator stock
                selOther += " and sig_group <> 'STOCK' ";
            }

            // Modules whose access column is false are excluded too; the Contains test avoids
            // repeating a condition that is already present.
            foreach (SigBase sig in _SigsStatic.SigRegistry)
            {
                string colname = Api.Left(sig.Module.ToString(), 5) + "_";
                if (Globals.CurrentUserRow.Table.Columns.Contains(colname))
                {
                    if (!Convert.ToBoolean(Globals.CurrentUserRow[colname]))
                    {
                        if (!selOther.Contains(string.Format(" and sig_group <> '{0}'", sig.Module)))
                            selOther += string.Format(" and sig_group <> '{0}'", sig.Module);
                    }

                }

            }


            // Five SELECTs, one for each classification column i from 1 to 5, joined by union; for
            // i = 2 they read atn_classement2 and atn_classement2_caption. A report filed under
            // two classifications gives two rows with different clsm values and appears twice.
            StringBuilder sb = new StringBuilder();
            for (int i = 1; i <= 5; i++)
            {
                sb.AppendFormat("Select atn_name, atn_caption_{0} as name, filename, atn_disp, atn_report_type, atn_report_subtype, atn_classement{1} as clsm, atn_classement{1}_caption as clsm_caption from docs_attachments inner join sys_user_group on sig_group = atn_pck where atn_type = 'REPT' and sig_user = @sig_user"
                    + (Convert.ToInt32(Globals.CurrentUser["lg"]) < 99 ? " and atn_disp = 1" : "")
                    + (Globals.CurrentUser["ct_iso"].ToString() != "" ? " and timestamp_blocked = 0" : "")
                    + " and atn_classement{1} <> ''", Globals.Langue, i);
                sb.Append(selOther);
                if (i != 5)
                    sb.Append(" union ");
            }

            ds = Api.Zselect(Globals.RepData, sb.ToString()
                , new MercatorSqlParam("sig_user", Globals.CurrentUser[0], SqlDbType.Int)
                , new MercatorSqlParam("sig_lg", Globals.CurrentUser["codelg"], SqlDbType.Char));

            if (ds == null)
            {
                _Ok.Enabled = false;
                _AdvTree.Enabled = false;
                return;
            }
            Api.TrimEndDataTable(ds.Tables[0]);

            // Sorting by clsm keeps reports with the same category path together.
            Api.DataTableSort(ds.Tables[0], "clsm");
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                {
                    // GetNode returns the deepest node of the path and creates any missing levels;
                    // a null return skips the row.
                    Node node = GetNode(dr["clsm"].ToString(), dr["clsm_caption"].ToString());

                    if (node != null)
                    {
                        Node node1 = new Node(dr["name"].ToString());
                        node1.CheckBoxVisible = true;
                        node1.Name = Api.Ident();

                        node1.DataKey = new ColumnDescriptor2(dr["atn_name"], dr["atn_disp"], dr["filename"], dr["atn_report_type"]);
                        if (!Convert.ToBoolean(dr["atn_disp"]))
                        {
                            node1.Style = new ElementStyle();
                            node1.Style.Font = new Font("Segoe UI", 8.25F, FontStyle.Italic, GraphicsUnit.Point, 0);
                        }


                        int type = Convert.ToInt32(dr["atn_report_type"]);
                        string file = dr["filename"].ToString().Trim();
                        
                        int subtype = Convert.ToInt32(dr["atn_report_subtype"]);

                        if (type == 1 && Api.JustExt(file).ToUpper() == "FENDEVAN.PCL")
                        {
                            node1.ImageIndex = 1;
                        }
                        else
                        if (type == 1 && Api.JustExt(file).ToUpper() == "FENDEVAN.LBL")
                        {
                            node1.ImageIndex = 2;
                        }
                        else
                        if (type == 2)
                            node1.ImageIndex = 3;
                        else
                        if (type == 3 && subtype == 1)  // tableau
                            node1.ImageIndex = 4;
                        else
                        if (type == 3 && subtype == 2)  // graph histo
                            node1.ImageIndex = 5;
                        else
                        if (type == 3 && subtype == 3)  // graph camembert
                            node1.ImageIndex = 6;
                        else
                        if (type == 4)
                            node1.ImageIndex = 7;
                        int count2 = node.Nodes.Add(node1);
                        _atnNodes.Add(node1);
                    }
                }
            }

            // Closes the single BeginUpdate batch opened before both loops.
            _AdvTree.EndUpdate();

            // select first node 
            if (_AdvTree.Nodes.Count > 0)
            {
                // The first root becomes the current node; with no roots at all, OK is disabled.
                _AdvTree.SelectedNode = _AdvTree.Nodes[0];
            }
            else
                _Ok.Enabled = false;

            CancelButton.Text = Api.Iif_langue(Globals.Langue, 1);
            this.ResumeLayout(false);
            #endregion
        }

        /// <summary>
        /// Second 10-character field of a saved file: spaces for _none, otherwise the module name
        /// padded to 10. Longer names are not cut.
        /// </summary>
        private string ModuleKey
        {
            get
            {
                if (_module == _SigEnum._none)
                    return new string(' ', 10);
                return _module.ToString().PadRight(10);
            }
        }

        /// <summary>
        /// Renvoi un groupe d'etat depuis l'arbre (creation si besoin)
        /// </summary>
        private Node GetNode(string pck, string streport)
        {
            // Collapses repeated backslashes in both paths, then strips one leading and one
            // trailing backslash, so \A\\B\ becomes A\B.
            while (pck.IndexOf("\\\\") > -1)
                pck = pck.Replace("\\\\", "\\");

            while (streport.IndexOf("\\\\") > -1)
                streport = streport.Replace("\\\\", "\\");

            if (streport.StartsWith("\\"))
                streport = streport.Substring(1, streport.Length - 1);

            if (pck.StartsWith("\\"))
                pck = pck.Substring(1, pck.Length - 1);

            if (streport.EndsWith("\\"))
                streport = streport.Substring(0, streport.Length - 1);

            if (pck.EndsWith("\\"))
                pck = pck.Substring(0, pck.Length - 1);

            // select existing node
            foreach (Node node1 in _atnNodes)
            {
                // A node already named with the whole path is returned as it is.
                if (node1.Name == pck)
                {
                    return node1;
                }
            }

            // build new categ
            string[] clsms = pck.Split(new char[] { '\\' }, StringSplitOptions.RemoveEmptyEntries);

            // The caption path gives the text of each level by position. Levels without a caption
            // segment use their own path segment as text.
            string[] txts = streport.Split(new char[] { '\\' }, StringSplitOptions.RemoveEmptyEntries);
            // parent grows into the path so far. Each level reuses a node whose Name equals that
            // path or creates one under prev. Example: path A\B with caption Sales\Q1 gives a root
            // named A with text Sales and a child named A\B with text Q1.
            string parent = "";
            int pos = 0;
            Node prev = null;
            Node node = null; // the last one
            foreach (string categ in clsms)
            {

                Node scnode = null;
                node = new Node(pos < txts.Length ? txts[pos] : categ);

                if (parent == "")
                {
                    // The last matching node in the list wins.
                    foreach (Node node1 in _atnNodes)
                    {
                        if (node1.Name == categ)
                        {
                            scnode = node1;
                        }
                    }
                    // Only root category levels get the folder icon.
                    node.ImageIndex = 0;
                    node.Name = categ;
                    parent = categ;
                    if (scnode == null)
                        _AdvTree.Nodes.Add(node);
                }
                else
                {
                    parent = parent + "\\" + categ;
                    foreach (Node node1 in _atnNodes)
                    {
                        if (node1.Name == parent)
                        {
                            scnode = node1;
                        }
                    }
                    node.Name = parent;
                    if (scnode == null)
                        prev.Nodes.Add(node);
                }
                // A new level becomes the parent for the next level and is recorded; an existing
                // level is used as the parent instead, and the node just built is left out of the
                // tree.
                if (scnode == null)
                {
                    prev = node;
                    _atnNodes.Add(node);
                }
                else
                    prev = scnode;


                pos++;
            }
            // The deepest level of the path, created during this call.
            return node;
        }

        /// <summary>
        /// Moves keyboard focus to the tree whenever the form is activated.
        /// </summary>
        void _SigChoice_Activated(object sender, EventArgs e)
        {
            bool b;
            b = _AdvTree.Focus();
        }

    }

}
