/*
 * Builds a checkable, reorderable list of export fields for one Sig module and returns the SQL
 * expressions the user ticks. The constructor queries field metadata with the module as a
 * parameter and turns each row's type code and primary-key flag into an icon. It then adds one
 * tree node per row, plus nodes supplied by the module's Sig through its exporting-fields event,
 * keeping FieldsTable with one row per node so nodes can later be rebuilt by their text. OK copies
 * the checked nodes' expressions into CheckedExpressions in tree order, and Cancel sets it to
 * null. From version 860, save and load write and restore the node order and checked state in a
 * text file.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Reflection;
using System.Text;
using System.Windows.Forms;

using DevComponents.AdvTree;
using DevComponents.DotNetBar;

using MercatorApi;
using RennoRio;
using RennoRio.Forms.Sig.SigClasses;
using RennoRio.Sig;

namespace Dialogs2 {
    #region Summary
    /// <summary>
    /// Selection of Sig export fields
    /// </summary>
    #endregion
    internal class FieldExportForm : RennoRio._BaseClasses.BaseForm2007 {

        #region Objects
#pragma warning disable
        /// <summary>
        /// Set once by the constructor; the save and load handlers use its first letter for the
        /// file root name and its name for the file header.
        /// </summary>
        private RennoRio.Sig._SigEnum sigModule;
        /// <summary>
        /// Assigned only by the OK and Cancel handlers: null after Cancel, otherwise the SqlExpr of
        /// each checked node in the tree's current order.
        /// </summary>
        internal List<string> CheckedExpressions;
        /// <summary>
        /// Field rows after the type and primary-key columns are replaced by an icon column,
        /// including the added STOCK row and the Sig-supplied rows; LoadButton_Click looks nodes up
        /// here by text.
        /// </summary>
        internal DataTable FieldsTable;

        private System.ComponentModel.IContainer components;

        private DevComponents.DotNetBar.PanelEx messagePanel;
        private System.Windows.Forms.PictureBox questionPicture;
        protected internal DevComponents.DotNetBar.ButtonX CancelBtn;
        protected internal DevComponents.DotNetBar.ButtonX OkBtn;
        private DevComponents.AdvTree.AdvTree fieldsTree;
        private DevComponents.AdvTree.NodeConnector nodeConnector;
        private DevComponents.DotNetBar.ElementStyle elementStyle;
        private System.Windows.Forms.Button checkAllButton;
        private DevComponents.DotNetBar.ButtonX saveButton;
        private DevComponents.DotNetBar.ButtonX loadButton;
        private System.Windows.Forms.PictureBox infoPicture;
#pragma warning restore
        #endregion

        #region Construction / Destruction

        public FieldExportForm(RennoRio.Sig._SigEnum module) {

            sigModule = module;

            InitializeComponent();

            ImageList il = null;

            Assembly a = null;
            try {
                // The image list comes from an assembly next to the executing one; if loading
                // fails, a message is shown and the tree keeps a null ImageList.
                a = Assembly.LoadFile(Api.AddBS(Api.JustPath(Assembly.GetExecutingAssembly().Location)) + "MercatorImageList.dll");
            } catch (Exception ex) {
                Dialogs.Stop(StringPool.GetString(1677570) + ex.Message);
            }
            if (a != null) {
                Type t = a.GetType(StringPool.GetString(1677623));
                // Calls the member through reflection with no target and no arguments, so it must
                // be static.
                il = (ImageList)t.InvokeMember(StringPool.GetString(1677668), BindingFlags.InvokeMethod, null, null, new object[] { });
            }

            // Both exits from the constructor, the early return at 103 and the end at 183, call
            // EndUpdate to match this BeginUpdate.
            fieldsTree.BeginUpdate();
            fieldsTree.LicenseKey = StringPool.GetString(22605);
            fieldsTree.ImageList = il;

            questionPicture.Image = _Divers.GetSystemImageQuestion();
            _Divers.ChangeForeColor(messagePanel);

            CancelBtn.Text = Api.Iif_langue(Globals.Langue, 1);
            messagePanel.Text = Api.Iif_langue(Globals.Langue,
                StringPool.GetString(1677705),
                StringPool.GetString(1677736),
                StringPool.GetString(1677775));

            // The query is built from fragments: STOCK and IMM each append one fragment, STOCK and
            // ANA append another from version 860, and the closing fragment always goes last.
            string sql1 = StringPool.GetString(1677818);
            if (module == RennoRio.Sig._SigEnum.STOCK) {
                sql1 += StringPool.GetString(1678434);
            } else if (module == RennoRio.Sig._SigEnum.IMM) {
                sql1 += StringPool.GetString(1679062);
            }
            if (module == RennoRio.Sig._SigEnum.STOCK && Globals.VersionNumber >= 860) {
                sql1 += StringPool.GetString(1679696);
            }
            if (module == RennoRio.Sig._SigEnum.ANA && Globals.VersionNumber >= 860) {
                sql1 += StringPool.GetString(1680318);
            }
            sql1 += StringPool.GetString(1680958);

            DataSet ds = Api.Zselect(Globals.RepData, sql1,
                new MercatorSqlParam(
                    StringPool.GetString(1682218), module,
                    SqlDbType.Char
                )
            );
            // When the query returns nothing, FieldsTable stays null and OK, load and save are
            // disabled, so only Cancel can close the form and CheckedExpressions can only end up
            // null.
            if (ds == null) {
                fieldsTree.EndUpdate();
                OkBtn.Enabled = false;
                loadButton.Enabled = false;
                saveButton.Enabled = false;
                return;
            }

            FieldsTable = ds.Tables[0];

            Api.TrimEndDataTable(FieldsTable);

            // The icon column is added before the loop so that each row can be given its icon in
            // place.
            DataColumn dc = FieldsTable.Columns.Add(
                StringPool.GetString(1677275), typeof(ExportFieldNodeIconEnum)
            );
            foreach (DataRow dr in FieldsTable.Rows) {
                ExportFieldNodeIconEnum icon = ExportFieldNodeIconEnum._none;
                // Only the string and integer groups have primary-key variants; other groups
                // ignore the flag, and unknown codes fall through to Bytes. For example, type 56
                // with the flag true gives PkInt, type 104 gives Boolean and type 200 gives Bytes.
                int type = Convert.ToInt32(dr[StringPool.GetString(270824)]);
                bool isprimarykey = Convert.ToBoolean(dr[StringPool.GetString(1682231)]);
                bool isstring = type == 35 || type == 99 || type == 167 || type == 175 || type == 231 || type == 239 || type == 241;
                bool isint = type == 48 || type == 52 || type == 56 || type == 127;

                if (isstring) {
                    icon = isprimarykey ? ExportFieldNodeIconEnum.PkString : ExportFieldNodeIconEnum.String;
                } else if (isint) {
                    icon = isprimarykey ? ExportFieldNodeIconEnum.PkInt : ExportFieldNodeIconEnum.Int;
                } else if (type == 58 || type == 61) {
                    icon = ExportFieldNodeIconEnum.DateTime;
                } else if (type == 59 || type == 60 || type == 62 || type == 122) {
                    icon = ExportFieldNodeIconEnum.Float;
                } else if (type == 106 || type == 108) {
                    icon = ExportFieldNodeIconEnum.Decimal;
                } else if (type == 104) {
                    icon = ExportFieldNodeIconEnum.Boolean;
                } else {
                    icon = ExportFieldNodeIconEnum.Bytes;
                }
                dr[StringPool.GetString(1677275)] = icon;
            }

            // The flag and type columns are dropped once the icons are computed, since AddNode and
            // later lookups only need the text, expression and icon columns.
            FieldsTable.Columns.Remove(StringPool.GetString(1682231));
            FieldsTable.Columns.Remove(StringPool.GetString(270824));

            DataRow drNew = null;
            int si = -1;
            // For STOCK, a row with the matching first column and upper-cased text gets a
            // synthetic Float row whose node is added just before that row's node. The synthetic
            // row's expression is a fixed prefix plus the localized label with one substring
            // replaced.
            foreach (DataRow dr in FieldsTable.Rows) {
                if (module == RennoRio.Sig._SigEnum.STOCK) {
                    if (dr[StringPool.GetString(829850)].ToString() == StringPool.GetString(818958)) {
                        if (dr[StringPool.GetString(276798)].ToString().ToUpper() == StringPool.GetString(1682236)) {

                            drNew = FieldsTable.NewRow();
                            drNew[StringPool.GetString(829850)] = StringPool.GetString(818958);
                            drNew[StringPool.GetString(276798)] = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(967129), StringPool.GetString(967148), StringPool.GetString(967171));
                            drNew[StringPool.GetString(1677260)] = StringPool.GetString(1682259) + _Divers.Iif_langue(Globals.Langue, StringPool.GetString(967129), StringPool.GetString(967148), StringPool.GetString(967171)).Replace(StringPool.GetString(1682312), StringPool.GetString(725518));
                            drNew[StringPool.GetString(1677275)] = ExportFieldNodeIconEnum.Float;

                            AddNode(drNew);

                            // Remembers where the matching row sits so the synthetic row can be
                            // placed in the same position in FieldsTable.
                            si = Api.DataRowIndexInDataTable(dr);
                        }
                    }
                }

                Node node = AddNode(dr);
            }
            // The insert waits until the loop ends because changing Rows inside the foreach would
            // throw; InsertAt(si) puts the row ahead of the matched one, just as its node is in
            // the tree.
            if (drNew != null) { FieldsTable.Rows.InsertAt(drNew, si); }

            SigBase sig = _SigsStatic.SigByModule(module);

            SigBase.ExportingFieldsEventArgs arg = new SigBase.ExportingFieldsEventArgs();
            sig.RaiseExportingFields(arg);
            // Each node supplied by the Sig goes into the tree and gets a matching FieldsTable
            // row, so a later load can find it by text; these rows leave the first column unset.
            foreach (ExportFieldNode node in arg.NodesToAdd) {
                fieldsTree.Nodes.Add(node);
                DataRow dr = FieldsTable.NewRow();
                dr[StringPool.GetString(276798)] = node.Text;
                dr[StringPool.GetString(1677260)] = node.SqlExpr;
                dr[StringPool.GetString(1677275)] = node.Icon;
                FieldsTable.Rows.Add(dr);
            }

            fieldsTree.EndUpdate();

            // From version 860 the form becomes resizable, nodes can be dragged to reorder them,
            // and save, load and the info tooltip are shown.
            if (Globals.VersionNumber >= 860) {
                loadButton.Visible = true;
                loadButton.Tooltip = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1682315), StringPool.GetString(1682358), StringPool.GetString(1682397));
                saveButton.Visible = true;
                saveButton.Tooltip = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1682464), StringPool.GetString(1682507), StringPool.GetString(1682548));
                FormBorderStyle = FormBorderStyle.Sizable;
                fieldsTree.DragDropEnabled = true;
                fieldsTree.NodeDragFeedback += new TreeDragFeedbackEventHander(FieldsTree_NodeDragFeedback);
                infoPicture.Visible = true;
                ToolTip tt = new ToolTip();
                tt.SetToolTip(infoPicture, _Divers.Iif_langue(Globals.Langue, StringPool.GetString(693830), StringPool.GetString(693966), StringPool.GetString(694122)));
            }
        }
        #endregion

        #region Other functions

        private Node AddNode(System.Data.DataRow dr) {
            ExportFieldNode node = new ExportFieldNode(dr[StringPool.GetString(276798)].ToString(), dr[StringPool.GetString(1677260)].ToString(), (ExportFieldNodeIconEnum)dr[StringPool.GetString(1677275)]);
            int ai = fieldsTree.Nodes.Add(node);
            return node;
        }
        #endregion

        #region Events
        /// <summary>
        /// A drop onto a node becomes an insert at that node's index at the top level, so the list
        /// stays flat; a drop without a parent passes through unchanged.
        /// </summary>
        private void FieldsTree_NodeDragFeedback(object sender, TreeDragFeedbackEventArgs e) {
            if (e.ParentNode != null) {
                e.InsertPosition = e.ParentNode.Index;
                e.ParentNode = null;
            }
        }

        private void CheckAllButton_Click(object sender, EventArgs e) {
            // Each click sets every node's check from the current caption and then switches the
            // caption between empty and the pooled string, so successive clicks do opposite
            // things.
            foreach (Node nd in fieldsTree.Nodes) { nd.Checked = checkAllButton.Text == StringPool.GetString(113909); }
            checkAllButton.Text = checkAllButton.Text == "" ? StringPool.GetString(113909) : "";
        }

        private void CancelBtn_Click(object sender, EventArgs e) {
            // Null tells the caller the selection was cancelled; the dialog result itself comes
            // from the designer's DialogResult.Cancel.
            CheckedExpressions = null;
        }

        private void OkBtn_Click(object sender, EventArgs e) {
            CheckedExpressions = new List<string>();
            // Reads the nodes in their displayed order, so dragging nodes changes the order of the
            // expressions; every node added by this form is an ExportFieldNode, so the cast holds.
            foreach (ExportFieldNode node in fieldsTree.Nodes) {
                if (node.Checked) {
                    CheckedExpressions.Add(node.SqlExpr);
                }
            }
        }

        private void SaveButton_Click(object sender, EventArgs e) {
            // The root name is a pooled prefix plus the first letter of the module's name, e.g.
            // STOCK gives the prefix followed by "S".
            string rootname = StringPool.GetString(1677284) + sigModule.ToString().Substring(0, 1);
            string filename;

            // On the desktop an empty name from the save dialog means the user gave up, and
            // nothing is written; under VirtualUI a temp file is written and then offered as a
            // download.
            if (Globals.VirtualUI == null) {
                filename = Dialogs.PutSqlFile(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1265951), StringPool.GetString(1265984), StringPool.GetString(1266021)).Replace(StringPool.GetString(9659), rootname.ToUpper()), Api.SqlFilePathRoots.EtatsSig, rootname);
                if (filename == "") { return; }
            } else {
                filename = Api.TmpFilename(rootname);
            }
            // The file holds a header naming the module, then one formatted line per node with its
            // text and 1 or 0 for checked, in tree order; LoadButton_Click parses this layout.
            StringBuilder sb = new StringBuilder(StringPool.GetString(1677291) + sigModule);
            foreach (ExportFieldNode node in fieldsTree.Nodes) {
                sb.AppendFormat(StringPool.GetString(1677316), node.Text, node.Checked ? 1 : 0);
            }
            Api.StrToFile(sb.ToString(), filename);
            if (Globals.VirtualUI != null) { Globals.VirtualUI.DownloadFile(filename, Api.JustFName(filename), StringPool.GetString(1633108)); }
        }

        private void LoadButton_Click(object sender, EventArgs e) {
            string rootname = StringPool.GetString(1677284) + sigModule.ToString().Substring(0, 1);
            string filename = Dialogs.GetSqlFile(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1265951), StringPool.GetString(1265984), StringPool.GetString(1266021)).Replace(StringPool.GetString(9659), rootname.ToUpper()), Api.SqlFilePathRoots.EtatsSig, new string[] { StringPool.GetString(25154) + rootname });
            if (filename == "") { return; }
            string s = Api.FileToStr(filename);
            // The file is refused with a message unless it starts with this module's header and
            // ends with the closing marker, so a file saved for another module is not applied.
            if (!s.StartsWith(StringPool.GetString(1677291) + sigModule + StringPool.GetString(1677383)) || !s.EndsWith(StringPool.GetString(1677406))) {
                string qw = StringPool.GetString(15361) + Api.JustFName(filename) + StringPool.GetString(15364) + _Divers.Iif_langue(Globals.Langue, StringPool.GetString(15371), StringPool.GetString(15406), StringPool.GetString(15441)) + StringPool.GetString(268);
                Dialogs.Stop(qw);
                return;
            }
            fieldsTree.BeginUpdate();
            // Nodes whose text is missing from the file are unchecked and set aside, then appended
            // after the loaded ones, so they are kept but end up unticked at the bottom.
            List<ExportFieldNode> le = new List<ExportFieldNode>();
            foreach (ExportFieldNode node in fieldsTree.Nodes) {
                if (!s.Contains(string.Format(StringPool.GetString(1677413), node.Text))) {
                    node.Checked = false;
                    le.Add(node);
                }
            }
            fieldsTree.Nodes.Clear();

            int i = 1;
            // Takes the i-th entry (counting from 1) between the entry markers; the loop stops
            // when the extraction returns an empty string.
            string ss = Api.StrExtract(s, StringPool.GetString(1677434), StringPool.GetString(1677406), i);
            while (ss != "") {
                // The entry's first quoted value, once unquoted, selects the FieldsTable row;
                // entries with no row are skipped, and only the first match gets a fresh node.
                DataRow[] drs = FieldsTable.Select(string.Format(StringPool.GetString(1677447), Api.UnquoteSql(Api.StrExtract(
                    ss, StringPool.GetString(15361), StringPool.GetString(15361)))));
                if (drs.Length > 0) {
                    Node node = AddNode(drs[0]);
                    // The node is checked when the third delimited piece of the entry equals the
                    // pooled string.
                    node.Checked = Api.StrExtract(ss, StringPool.GetString(15361), StringPool.GetString(15361), 3) == StringPool.GetString(81429);
                }
                i++;
                ss = Api.StrExtract(s, StringPool.GetString(1677434), StringPool.GetString(1677406), i);
            }

            if (le.Count > 0) { fieldsTree.Nodes.AddRange(le.ToArray()); }

            fieldsTree.EndUpdate();
        }
        #endregion

        #region Stuff
        #region Summary
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        #endregion
        protected override void Dispose(bool disposing) {
            // Disposes the designer container only on an explicit Dispose, not from the finalizer
            // path.
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Summary
        /// <summary>
        /// Required method for Designer support - do not modify the contents of this method with the code editor;
        /// </summary>
        #endregion
        private void InitializeComponent()
        {
            this.messagePanel = new DevComponents.DotNetBar.PanelEx();
            this.questionPicture = new System.Windows.Forms.PictureBox();
            this.CancelBtn = new DevComponents.DotNetBar.ButtonX();
            this.OkBtn = new DevComponents.DotNetBar.ButtonX();
            this.fieldsTree = new DevComponents.AdvTree.AdvTree();
            this.nodeConnector = new DevComponents.AdvTree.NodeConnector();
            this.elementStyle = new DevComponents.DotNetBar.ElementStyle();
            this.checkAllButton = new System.Windows.Forms.Button();
            this.saveButton = new DevComponents.DotNetBar.ButtonX();
            this.loadButton = new DevComponents.DotNetBar.ButtonX();
            this.infoPicture = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.questionPicture)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fieldsTree)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.infoPicture)).BeginInit();
            this.SuspendLayout();
            // 
            // messagePanel
            // 
            this.messagePanel.AntiAlias = false;
            this.messagePanel.CanvasColor = System.Drawing.SystemColors.Control;
            this.messagePanel.Location = new System.Drawing.Point(55, 19);
            this.messagePanel.Name = StringPool.GetString(22087);
            this.messagePanel.Size = new System.Drawing.Size(258, 36);
            this.messagePanel.Style.Border = DevComponents.DotNetBar.eBorderType.None;
            this.messagePanel.Style.BorderWidth = 0;
            this.messagePanel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.messagePanel.Style.GradientAngle = 90;
            this.messagePanel.Style.LineAlignment = System.Drawing.StringAlignment.Near;
            this.messagePanel.Style.WordWrap = true;
            this.messagePanel.TabIndex = 6;
            // 
            // questionPicture
            // 
            this.questionPicture.BackColor = System.Drawing.Color.Transparent;
            this.questionPicture.Location = new System.Drawing.Point(12, 12);
            this.questionPicture.Name = StringPool.GetString(22106);
            this.questionPicture.Size = new System.Drawing.Size(32, 32);
            this.questionPicture.TabIndex = 5;
            this.questionPicture.TabStop = false;
            // 
            // CancelBtn
            // 
            this.CancelBtn.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.CancelBtn.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.CancelBtn.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.CancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelBtn.Location = new System.Drawing.Point(175, 352);
            this.CancelBtn.Name = StringPool.GetString(8806);
            this.CancelBtn.Size = new System.Drawing.Size(77, 24);
            this.CancelBtn.TabIndex = 3;
            this.CancelBtn.Text = "&Cancel";
            this.CancelBtn.Click += new System.EventHandler(this.CancelBtn_Click);
            // 
            // OkBtn
            // 
            this.OkBtn.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.OkBtn.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.OkBtn.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.OkBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.OkBtn.Location = new System.Drawing.Point(92, 352);
            this.OkBtn.Name = StringPool.GetString(8846);
            this.OkBtn.Size = new System.Drawing.Size(77, 24);
            this.OkBtn.TabIndex = 2;
            this.OkBtn.Text = "&Ok";
            this.OkBtn.Click += new System.EventHandler(this.OkBtn_Click);
            // 
            // fieldsTree
            // 
            this.fieldsTree.AccessibleRole = System.Windows.Forms.AccessibleRole.Outline;
            this.fieldsTree.AllowDrop = true;
            this.fieldsTree.AllowUserToResizeColumns = false;
            this.fieldsTree.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.fieldsTree.BackColor = System.Drawing.SystemColors.Window;
            // 
            // 
            // 
            this.fieldsTree.BackgroundStyle.Class = "TreeBorderKey";
            this.fieldsTree.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.fieldsTree.DragDropEnabled = false;
            this.fieldsTree.DragDropNodeCopyEnabled = false;
            this.fieldsTree.Location = new System.Drawing.Point(82, 71);
            this.fieldsTree.Name = StringPool.GetString(586953);
            this.fieldsTree.NodesConnector = this.nodeConnector;
            this.fieldsTree.NodeStyle = this.elementStyle;
            this.fieldsTree.PathSeparator = ";";
            this.fieldsTree.Size = new System.Drawing.Size(193, 251);
            this.fieldsTree.Styles.Add(this.elementStyle);
            this.fieldsTree.TabIndex = 0;
            this.fieldsTree.Text = StringPool.GetString(586953);
            // 
            // nodeConnector
            // 
            this.nodeConnector.LineColor = System.Drawing.SystemColors.ControlText;
            // 
            // elementStyle
            // 
            this.elementStyle.Class = "";
            this.elementStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.elementStyle.Name = "ElementStyle252";
            this.elementStyle.TextColor = System.Drawing.SystemColors.ControlText;
            // 
            // checkAllButton
            // 
            this.checkAllButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.checkAllButton.Location = new System.Drawing.Point(282, 303);
            this.checkAllButton.Name = StringPool.GetString(1677468);
            this.checkAllButton.Size = new System.Drawing.Size(20, 20);
            this.checkAllButton.TabIndex = 1;
            this.checkAllButton.UseVisualStyleBackColor = true;
            this.checkAllButton.Click += new System.EventHandler(this.CheckAllButton_Click);
            // 
            // saveButton
            // 
            this.saveButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.saveButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.saveButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.saveButton.Image = Resources2.save16;
            this.saveButton.Location = new System.Drawing.Point(277, 352);
            this.saveButton.Name = StringPool.GetString(1677497);
            this.saveButton.Size = new System.Drawing.Size(24, 24);
            this.saveButton.TabIndex = 4;
            this.saveButton.Visible = false;
            this.saveButton.Click += new System.EventHandler(this.SaveButton_Click);
            // 
            // loadButton
            // 
            this.loadButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.loadButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.loadButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.loadButton.Image = Resources2.open16;
            this.loadButton.Location = new System.Drawing.Point(307, 352);
            this.loadButton.Name = StringPool.GetString(1677518);
            this.loadButton.Size = new System.Drawing.Size(24, 24);
            this.loadButton.TabIndex = 5;
            this.loadButton.Visible = false;
            this.loadButton.Click += new System.EventHandler(this.LoadButton_Click);
            // 
            // infoPicture
            // 
            this.infoPicture.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.infoPicture.BackColor = System.Drawing.Color.Transparent;
            this.infoPicture.Image = Resources2.info16;
            this.infoPicture.Location = new System.Drawing.Point(34, 356);
            this.infoPicture.Name = StringPool.GetString(693301);
            this.infoPicture.Size = new System.Drawing.Size(16, 16);
            this.infoPicture.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.infoPicture.TabIndex = 13;
            this.infoPicture.TabStop = false;
            this.infoPicture.Visible = false;
            // 
            // FSigFieldChooser
            // 
            this.AcceptButton = this.OkBtn;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.CancelBtn;
            this.ClientSize = new System.Drawing.Size(343, 388);
            this.Controls.Add(this.infoPicture);
            this.Controls.Add(this.loadButton);
            this.Controls.Add(this.saveButton);
            this.Controls.Add(this.checkAllButton);
            this.Controls.Add(this.fieldsTree);
            this.Controls.Add(this.CancelBtn);
            this.Controls.Add(this.OkBtn);
            this.Controls.Add(this.messagePanel);
            this.Controls.Add(this.questionPicture);
            this.DoubleBuffered = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FSigFieldChooser";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.questionPicture)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fieldsTree)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.infoPicture)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

    }
}
