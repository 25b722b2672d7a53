using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;

using System.Drawing;
using System.Data;



using DevComponents.AdvTree;



namespace RennoRio._BaseClasses
{
    [ToolboxItem(false)]
    public class Droits : UserControl, INotifyPropertyChanged, IEditableObject
    {
        public Droits()
        {
            InitializeComponent();

     
            if (Globals.DesignModeFlag)
                return;
            if (!Globals.OptionsValue.Contains("1"))
            {
                tree.Enabled = false;
                return;
            }

            tree.BeginUpdate();
            topNode.Text = _Divers.Iif_langue(Globals.Langue, "Tous", "All", "Alle");
            topNode.DataKeyString = "Generique";

            StringBuilder x = new StringBuilder();
            x.AppendLine("select banque4d_devices, banque4d_devices_description");
            x.AppendLine("from banque4d_devices");
            x.AppendLine("where banque4d_devices.SAV_Fk_Dossier = 1 " + (Globals.VersionNumber < 860 ? "" : "and banque4d_devices.AR_Ref is null") + " "  );

            DataSet tes = MercatorApi.Api.Zselect(Globals.RepDataValue, x.ToString());
            if (tes == null)
                return;
            MercatorApi.Api.TrimEndDataSet(tes);

            DataRow NewRow = tes.Tables[0].NewRow();

            // deux colonnes
            NewRow["banque4d_devices"] = "";
            NewRow["banque4d_devices_description"] = _Divers.Iif_langue(Globals.Langue, "Cabinet de Mémorisation", "Memorization Cabinet", "Speicher Schrank");
            tes.Tables[0].Rows.Add(NewRow);



            foreach (DataRow dr in tes.Tables[0].Rows)
            {
                DroitNode node = new DroitNode(dr["banque4d_devices_description"].ToString())
                {
                    CheckBoxVisible = dr["banque4d_devices"].ToString() != "",
                };
                node.NodeClick += Node_NodeClick;
                node.DataKeyString = "COF" + dr["banque4d_devices"].ToString();

                tree.Nodes.Add(node);


                foreach (DataRow dr2 in tes.Tables[1].Rows)
                {
                    if (dr["banque4d_devices"].ToString() == "" && Convert.ToBoolean(dr2["Defaut"]) == true)
                        continue;

                    if (dr["banque4d_devices"].ToString() == MercatorApi.Api.Replicate("9", 10) || dr2["SAV_Fk_Type_Media"].ToString().IndexOf(dr["banque4d_devices"].ToString()) != -1)
                    {
                        DroitNode subNode = new DroitNode(dr2["SAV_Libelle"].ToString())
                        {
                            CheckBoxVisible = true
                        };

                        subNode.NodeClick += Node_NodeClick;
                        subNode.DataKeyString = "MED" + dr["banque4d_devices"].ToString() + "|" + dr2["banque4d_devices"].ToString();
                        node.Nodes.Add(subNode);

                        // j'ai rajouter ce champ pour eviter de compter deux fois le meme noeud
                        dr2["Defaut"] = true;
                    }
                }


                // si on est dans le noeud "9"
                if (dr["banque4d_devices"].ToString() == MercatorApi.Api.Replicate("9", 10))
                    node.Expanded = true;

            }


            topNode.NodeClick += Node_NodeClick;
            tree.EndUpdate();


            tree.AfterCheck += AdvTree1_AfterCheck;
        }



        [DefaultValue("")]
        public string IdProprio
        {
            get { return m_IdProprio; }
            set
            {
                m_IdProprio = value;

                if (string.IsNullOrEmpty(m_IdProprio))
                {
                    topNode.Text = _Divers.Iif_langue(Globals.Langue, "Tous", "All", "Alle");
                    topNode.DataKeyString = "Generique";

                    if (Globals.CurrentUser["SAV_caroussels_media"].ToString() != "")
                    {
                        foreach (DroitNode node in tree.Nodes)
                        {
                            node.Visible = true;
                            node.isAllowed = true;
                        }
                    }
                }
                else
                {
                    topNode.Text = MercatorController.xFunctions.xUser(value);
                    topNode.DataKeyString = "User|" + value;

                    if (Globals.CurrentUser["SAV_caroussels_media"].ToString() != "")
                    {
                        foreach (DroitNode node in tree.Nodes)
                        {
                            // on va chercher le noeud dans ce qui l'autorise
                            node.isAllowed = Globals.CurrentUser["SAV_caroussels_media"].ToString().Contains(node.DataKeyString);
                            node.Visible = node.isAllowed;
                        }
                    }

                }
            }
        }

        private void Node_NodeClick(object sender, EventArgs e)
        {
            OnPropertyChanged("value");
        }


        private void AdvTree1_AfterCheck(object sender, AdvTreeCellEventArgs e)
        {
            if (setFromCode)
                return;

            setFromCode = true;

            if (e.Cell.Parent != null)
            {
                if (e.Cell.Parent == topNode)
                {
                    if (m_IdProprio == "")
                    {
                        // si topnode est check, on décoche tout le reste
                        if (topNode.Checked)
                        {
                            foreach (Node node in tree.Nodes)
                            {
                                // si ce n'est pas le meme noeud
                                if (node != topNode)
                                {
                                    // on decoche tout
                                    node.Checked = false;
                                    foreach (Node subnode in node.Nodes)
                                        subnode.Checked = false;
                                }

                            }
                        }
                    }
                }
                else
                {
                    // si ce n'est pas topnode on est sur un autre noeud

                    // si il est check on decoche topnode
                    if (e.Cell.Parent.Checked)
                    {
                        topNode.Checked = false;

                        foreach (Node subNode in e.Cell.Parent.Nodes)
                            subNode.Checked = true;
                    }
                }
            }


            UpdateIndeterminate();

            setFromCode = false;
        }


        /// <summary>
        /// Mets a jour le status indeterminate des nodes
        /// </summary>
        private void UpdateIndeterminate()
        {
            foreach (Node node in tree.Nodes)
            {
                if (node.Nodes.Count > 0)
                {
                    bool allChecked = node.Nodes[0].Checked;
                    bool atLeastOneChecked = !node.Nodes[0].Checked;

                    foreach (Node subNode in node.Nodes)
                    {
                        allChecked = allChecked && subNode.Checked;
                        atLeastOneChecked = atLeastOneChecked && !subNode.Checked;
                    }

                    if (allChecked)
                        node.CheckState = CheckState.Checked;
                    else if (atLeastOneChecked)
                        node.CheckState = CheckState.Unchecked;
                    else
                        node.CheckState = CheckState.Indeterminate;
                }
            }
        }

        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);
            // force l'event de prise en compte des modifs
            if (BindingContext != null)
                BindingContext[this].EndCurrentEdit();
        }

        /// <summary>
        /// Découpe la chaine des droits en entrées clef (30 car.) + "|" + suffixe éventuel
        /// </summary>
        private static string[] SplitDroits(string k)
        {
            List<string> parts = new List<string>();
            int i = 0;
            while (i < k.Length)
            {
                int p = k.IndexOf('|', Math.Min(i + 30, k.Length));
                if (p < 0)
                {
                    parts.Add(k.Substring(i));
                    break;
                }
                int end = p + 1;
                if (string.CompareOrdinal(k, end, "TypeExclus", 0, 10) == 0)
                    end += 10;
                else if (string.CompareOrdinal(k, end, "Exclus", 0, 6) == 0)
                    end += 6;
                parts.Add(k.Substring(i, end - i));
                i = end;
            }
            return parts.ToArray();
        }

        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            if (Parent != null)
                BackColor = Parent.BackColor;
        }

        public string Value
        {
            get
            {
                // Global admin
                if (topNode.CheckState == CheckState.Checked)
                    if (m_IdProprio == "")
                        return "";


                StringBuilder rVal = new StringBuilder();


                foreach (DroitNode node in tree.Nodes)
                {
                    if (node.isAllowed && node.DataKeyString.StartsWith("User|"))
                    {
                        if (node.CheckState == CheckState.Checked)
                        {
                            rVal.Append(("User|" + m_IdProprio).PadRight(30) + "|");
                            continue;
                        }
                    }

                    if (node.isAllowed && node != topNode)
                    {
                        if (node.DataKeyString != "Generique")
                        {
                            if (node.CheckState == CheckState.Checked)
                            {
                                rVal.Append(node.DataKeyString.PadRight(30) + "|");

                                // on n'enregistre pas les nodes fils il sont implicites
                                continue;
                            }
                        }
                    }


                    if (node.isAllowed && node != topNode)
                    {
                        if (node.DataKeyString != "Generique")
                        {
                            if (node.CheckState == CheckState.Indeterminate)
                            {
                                rVal.Append(node.DataKeyString.PadRight(30) + "|TypeExclus");
                                foreach (Node subNode in node.Nodes)
                                {
                                    if (subNode.CheckState == CheckState.Unchecked)
                                        rVal.Append(subNode.DataKeyString.PadRight(30) + "|Exclus");
                                }
                                continue;
                            }
                        }
                    }

                    if (node.DataKeyString == "Generique")
                    {
                        rVal.Append(node.DataKeyString.PadRight(30) + "|TypeExclus");
                        foreach (Node subNode in node.Nodes)
                        {
                            if (subNode.CheckState == CheckState.Checked)
                            {
                                rVal.Append(subNode.DataKeyString.PadRight(30) + "|");
                            }
                        }
                    }
                }

                return rVal.ToString();
            }
            set
            {
                setFromCode = true;
                // je commence par tout decocher
                foreach (Node node in tree.Nodes)
                {
                    node.Checked = false;

                    // on rouvre le topnode
                    if (node.DataKeyString == "Generique")
                        node.Expanded = true;
                    else
                        node.Expanded = false;

                    foreach (Node subNode2 in node.Nodes)
                    {
                        subNode2.Checked = false;
                    }

                }

                string k = MercatorApi.Api.IsNull(value, "");

                if (k == "")
                {
                    // vide on met tout
                    topNode.Checked = true;
                }
                else
                {
                    topNode.Checked = false;
                    string[] parts = SplitDroits(k);
                    // on lcoke les clef
                    foreach (string L in parts)
                    {
                        if (L.StartsWith("User|") && L.EndsWith("|"))
                        {
                            topNode.Checked = true;
                        }
                        else
                            if (L.StartsWith("COF") && L.EndsWith("|"))
                        {
                            // on verouille que les clefs
                            foreach (Node node in tree.Nodes)
                            {
                                if (L.StartsWith(node.DataKeyString))
                                {
                                    node.Checked = true;

                                    if (node.DataKeyString != "Generique")
                                        node.Expanded = false;

                                    // on verouille tous ses enfants
                                    foreach (Node subNode in node.Nodes)
                                    {
                                        subNode.Checked = true;
                                    }
                                    break;
                                }
                            }
                        }
                        else
                            if (L.StartsWith("COF") && L.EndsWith("|TypeExclus"))
                        {
                            // on dit que l'on a des cas d'exceptions mais pas la totalitée

                            foreach (Node node in tree.Nodes)
                            {
                                if (L.StartsWith(node.DataKeyString) && node.DataKeyString != "Generique")
                                {
                                    node.CheckState = CheckState.Indeterminate;
                                    node.Expanded = true;
                                    // on verouille tous ses enfants
                                    foreach (Node subNode in node.Nodes)
                                    {
                                        subNode.Checked = true;
                                    }
                                    break;
                                }
                            }
                        }
                        else
                            // des exclus
                            if (L.StartsWith("MED") && L.EndsWith("|Exclus"))
                        {

                            bool pb = false;
                            foreach (Node node2 in tree.Nodes)
                            {
                                foreach (Node subNode in node2.Nodes)
                                {
                                    // on check que le subnode pas le topnode
                                    if (L.StartsWith(subNode.DataKeyString))
                                    {
                                        subNode.Checked = false;
                                        pb = true;
                                        break;
                                    }
                                }
                                // on arreté aussi
                                if (pb)
                                    break;
                            }
                        }

                        else
                            if (L.StartsWith("MED") && L.EndsWith("|"))
                        {
                            bool pb = false;
                            foreach (Node node2 in tree.Nodes)
                            {
                                foreach (Node subNode in node2.Nodes)
                                {
                                    // on check que le subnode pas le topnode
                                    if (L.StartsWith(subNode.DataKeyString))
                                    {
                                        subNode.Checked = true;
                                        pb = true;
                                        break;
                                    }
                                }
                                // on arreté aussi
                                if (pb)
                                    break;
                            }
                        }
                    }
                }
                UpdateIndeterminate();

                setFromCode = false;
            }
        }



        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        void IEditableObject.BeginEdit()
        {
            if (!editing)
            {
                savedValue = Value;
                editing = true;
            }
        }

        void IEditableObject.CancelEdit()
        {
            if (editing)
            {
                Value = savedValue;
                editing = false;
            }
        }

        void IEditableObject.EndEdit()
        {
            if (editing)
            {
                savedValue = "";
                editing = false;
            }
        }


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
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;


        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            tree = new DevComponents.AdvTree.AdvTree();
            topNode = new DroitNode();
            nodeConnector1 = new DevComponents.AdvTree.NodeConnector();
            elementStyle1 = new DevComponents.DotNetBar.ElementStyle();
            ((System.ComponentModel.ISupportInitialize)tree).BeginInit();
            SuspendLayout();
            // 
            // tree
            // 
            tree.AccessibleRole = System.Windows.Forms.AccessibleRole.Outline;
            tree.AllowDrop = true;
            tree.AllowUserToResizeColumns = false;
            tree.BackColor = System.Drawing.SystemColors.Window;
            tree.BackgroundStyle.Class = "TreeBorderKey";
            tree.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            tree.Dock = DockStyle.Fill;
            tree.DragDropEnabled = false;
            tree.DragDropNodeCopyEnabled = false;
            tree.LicenseKey = "YOUR-LICENSE-KEY";
            tree.Location = new Point(0, 0);
            tree.Name = "advTree1";
            tree.Nodes.AddRange(new DevComponents.AdvTree.Node[] { topNode });
            tree.NodesConnector = nodeConnector1;
            tree.NodeStyle = elementStyle1;
            tree.PathSeparator = ";";
            tree.Size = new Size(150, 197);
            tree.Styles.Add(elementStyle1);
            tree.TabIndex = 1;
            tree.Text = "advTree1";
            // 
            // topNode
            // 
            topNode.CheckBoxVisible = true;
            topNode.Expanded = true;
            topNode.Name = "topNode";
            topNode.Text = "Alle";
            // 
            // nodeConnector1
            // 
            nodeConnector1.LineColor = SystemColors.ControlText;
            // 
            // elementStyle1
            // 
            elementStyle1.Class = "";
            elementStyle1.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            elementStyle1.Name = "elementStyle1";
            elementStyle1.TextColor = SystemColors.ControlText;
            // 
            // Droits
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(tree);
            Name = "Droits";
            Size = new Size(150, 197);
            ((System.ComponentModel.ISupportInitialize)tree).EndInit();
            ResumeLayout(false);
        }
        #endregion
        internal DevComponents.AdvTree.AdvTree tree;
        private DevComponents.AdvTree.NodeConnector nodeConnector1;
        private DevComponents.DotNetBar.ElementStyle elementStyle1;


        #region Event Handlers
        private bool setFromCode = false;


        private string m_IdProprio = "";


        #endregion
        private DroitNode topNode;
        #region IEditableObject Members

        private bool editing;
        private string savedValue;

        #endregion


        internal class DroitNode : DevComponents.AdvTree.Node
        {
            internal bool isAllowed = true;

            public DroitNode()
            {
            }

            public DroitNode(string text)
            {
                base.Text = text;
            }
        }

    }
}
