/*
 * Edits the rows of one table of a DataSet through a tree and tabbed, data-bound editors. The
 * constructor stores the datasets, sets localized titles, loads a code template from an embedded
 * resource and adds nine filter panels to the general tab. LoadTree then adds a node column to the
 * table and groups its rows under header nodes, each row hosting an inline field editor. It binds
 * the tab controls to the same table and accepts changes. Selecting a row node moves the table's
 * CurrencyManager, so the bound controls show that row; closing asks for confirmation when
 * HasPendingChanges reports edits.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using itf = RennoRio.Interfaces;
using DevComponents.DotNetBar;
using DevComponents.AdvTree;
using RennoRio._BaseClasses;
using Dialogs2;

namespace RennoRio.Forms.Accounting
{
    public partial class AccountingDtaluForm : BaseForm
    {
        private string XmlFilePath;
        private DataSet dataSet;
        private DataSet lookupDataSet;
        private string vatNumber;
        private bool IsSaved;
        private string DefaultCodeTrue;
        private string DefaultCodeFalse;
        private int ReportYear;
        private string balanceType;
        private System.ComponentModel.IContainer components;
        private BoutonsPro.BleuPro bluePanel;
        private SplitContainer mainSplitter;
        private TabControlClassic MainTabs;
        private TabPage GeneralTab;
        private TabPage ValueTab;
        private BoutonsPro.ButtonXPro printButton;
        private BoutonsPro.ButtonXPro SaveButton;
        private BoutonsPro.ButtonXPro closeButton;
        private TabPage ScriptTab;
        private TabPage ExtraTab;
        private BindableTextBox descriptionBox;
        private AdvTree accountTree;
        private NodeConnector nodeConnector;
        private ElementStyle nodeStyle;
        private BindableSqlEditor sqlEditor;
        private BindableCsEditor CodeEditor;
        private BoutonsPro.ButtonXPro CompileButton;
        private BoutonsPro.ButtonXPro cancelButton;
        private CheckBox EditLayoutCheck;
        private BoutonsPro.ButtonItemPro fileMenuItem;
        private BoutonsPro.ButtonItemPro editMenuItem;
        private BoutonsPro.ButtonItemPro viewMenuItem;
        private BoutonsPro.ButtonItemPro helpMenuItem;

        private Color headerColor = Color.FromArgb(255, 226, 140);
        /// <summary>
        /// When the 3D theme is on, the gradient end is a lightened copy of the header color;
        /// otherwise both ends match and the header looks flat.
        /// </summary>
        private Color headerGradientColor = Globals.Theme3DEnabled ? _Divers.LightenColor(Color.FromArgb(255, 226, 140), 0.33) : Color.FromArgb(255, 226, 140);

        public AccountingDtaluForm (string fichier, DataSet ds, DataSet ds2, string num_tva):
        base(StringPool.GetString(1205159))
        {
            XmlFilePath = fichier;
            dataSet = ds;
            lookupDataSet = ds2;
            vatNumber = num_tva;

            InitializeComponent();
            // Touch support is registered only at run time, not in the designer.
            if (!Globals.DesignMode)
                TouchControls.AddRange(new Control[] {
                    GeneralTab, ValueTab, ScriptTab, ExtraTab });

            // The suffix is added only when the value in the first row of that table is greater
            // than zero; an empty table makes Rows[0] throw.
            Text =
                _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1188937), StringPool.GetString(1188972), StringPool.GetString(1189019)) +
                (Convert.ToInt32(ds.Tables[StringPool.GetString(1187480)].Rows[0][StringPool.GetString(1187493)]) > 0 ?
                StringPool.GetString(5243) + ds.Tables[StringPool.GetString(1187480)].Rows[0][StringPool.GetString(1187493)].ToString()
                : "");
            GeneralTab.Text = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1205178), StringPool.GetString(1205215), StringPool.GetString(1204970));
            ValueTab.Text = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(989755), StringPool.GetString(1205254), StringPool.GetString(1205001));
            ScriptTab.Text = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1205267), StringPool.GetString(1205290), StringPool.GetString(1205058));
            ExtraTab.Text = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1205311), StringPool.GetString(1205311), StringPool.GetString(1205105));

            // If the resource name isn't found, GetManifestResourceStream returns null and the
            // StreamReader constructor throws.
            using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(StringPool.GetString(1205322)))
                using (StreamReader reader = new StreamReader(stream))
                    DefaultCodeTrue = reader.ReadToEnd();

            // The second template is the first with one string replaced by another, so both share
            // the same resource text.
            DefaultCodeFalse = DefaultCodeTrue.Replace(StringPool.GetString(1191918), StringPool.GetString(1191905));

            int nbr = 9;
            for (int n = 1; n <= nbr; n++)
            {
                BindableFilterPanel v = new BindableFilterPanel(n, dataSet.Tables[StringPool.GetString(1187373)], ds2);
                v.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                v.BindedProperty = "";
                // Panels stack down the tab with a 10-pixel gap: for n = 3 and a panel height of
                // 20, y = 6 + 2 * (20 + 10) = 66.
                v.Location = new System.Drawing.Point(6, (6) + ((n - (1)) * (v.Height + (10))));
                v.Name = StringPool.GetString(1205409) + n.ToString();
                v.Source = "";
                // Tab order follows the stacking order, starting at 0.
                v.TabIndex = n - (1);
                GeneralTab.Controls.Add(v);
            }

            bluePanel.AutomateLayout();
            // The layout-editing check box appears only when that key is present in the parameter
            // map.
            EditLayoutCheck.Visible = Globals.ParamsMap.ContainsKey(StringPool.GetString(767199));
        }

        /// <summary>Cette method remplie la Merator tree avec les données de l'analyse</summary>
        private void LoadTree (object sender, EventArgs e)
        {
            DevComponents.DotNetBar.ElementStyle s1;
            s1 = new DevComponents.DotNetBar.ElementStyle();
            s1.BackColor = headerColor;
            s1.BackColor2 = headerGradientColor;
            s1.Font = new Font(StringPool.GetString(21598), 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            // Each row gets a RowNode-typed column; adding a column whose name already exists
            // throws, so this runs once per table.
            dataSet.Tables[StringPool.GetString(1187373)].Columns.Add(StringPool.GetString(991496), typeof(RowNode));

            // The group key starts as null, so the first row always opens a header node and nd is
            // set before any row node is added to it.
            String c = null;
            Node nd = null;
            String n;
            int ri = 0;
            accountTree.BeginUpdate();
            accountTree.AllowDrop = false;
            foreach (DataRow r in dataSet.Tables[StringPool.GetString(1187373)].Rows)
            {
                n = r[StringPool.GetString(1171294)].ToString();
                // Only consecutive rows with an equal key share a header: keys A, A, B, A give
                // three headers, A, B and a second A.
                if (!n.Equals(c))
                {
                    nd = new Node(n);
                    nd.Style = s1;
                    c = n;
                    accountTree.Nodes.Add(nd);
                }

                // ri counts rows in table order and is handed to both the node and its editor as
                // the row index.
                var item = new RowNode(r, ri);
                var field = new RowFieldEditor(dataSet.Tables[StringPool.GetString(1187373)],
                    ri, Convert.ToBoolean(r[StringPool.GetString(1187386)]),
                    r[StringPool.GetString(74378)].ToString(), r[StringPool.GetString(23616)].ToString(),
                    Convert.ToDouble(r[StringPool.GetString(1172461)]),
                    r[StringPool.GetString(1172440)].ToString(),
                    r[StringPool.GetString(12650)].ToString());

                item.HostedControl = field;
                var nbb = nd.Nodes.Add(item);
                ri += 1;
            }
            accountTree.ExpandAll();
            accountTree.EndUpdate();
            // The handler is attached only after the tree is filled, so building it doesn't move
            // the binding position; the assignment below does fire it.
            accountTree.SelectedIndexChanged += OnTreeSelectionChanged;
            // Reads the first row's node back from the added column to select it; an empty table
            // makes Rows[0] throw.
            accountTree.SelectedNode = (RowNode)dataSet.Tables[StringPool.GetString(1187373)].Rows[0][StringPool.GetString(991496)];
            accountTree.Select();

            var mi = new MenuItem(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1187403),
                StringPool.GetString(1187428),
                StringPool.GetString(1187453)), SearchAccount);

            var mi2 = new MenuItem(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(714014), StringPool.GetString(714035), StringPool.GetString(714070)), ExpandTree);
            var mi3 = new MenuItem(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(714095), StringPool.GetString(714120), StringPool.GetString(714155)), CollapseTree);

            // Builds a context menu of four items: account search, a second item, expand and
            // collapse.
            accountTree.ContextMenu = new ContextMenu(new [] { mi, new MenuItem(StringPool.GetString(100433)), mi2, mi3 });

            BindControls();
            // After binding, all row states are reset to unchanged, so only edits made later count
            // as changes.
            dataSet.AcceptChanges();
        }

        /// <summary>Close the form, asking the user before it if something need to be saved</summary><remarks>Ferme la fenêtre, en demandant à l'utilisateur au préalable si quelque chose doit être sauvegardé</remarks>
        private void OnFormClosing (object sender, FormClosingEventArgs e)
        {
            if ((HasPendingChanges()))
            {
                // Declining the confirmation cancels the close and keeps the form open.
                if (!Dialogs.AnswerYesNo(MercatorApi.Api.Iif_langue(Globals.Langue, MercatorApi.Api.Messages.ConfirmCloseWithoutSaving)))
                {
                    e.Cancel = true;
                }
            }
        }

        private void OnTreeSelectionChanged (object sender, EventArgs e)
        {
            if ((accountTree.SelectedNode != null))
            {
                // Header nodes aren't RowNode, so selecting one leaves the binding position where
                // it was.
                if ((accountTree.SelectedNode is RowNode))
                {
                    RowNode nb = (RowNode)accountTree.SelectedNode;
                    // The manager is looked up for the same table object used by CreateBinding, so
                    // setting Position updates every control bound to that table.
                    CurrencyManager cm = (CurrencyManager)BindingContext[(dataSet.Tables[StringPool.GetString(1187373)])];
                    cm.Position = nb.Index;
                }
            }
        }

        /// <summary>Creates databinding between ds and UI components</summary>
        private void BindControls ()
        {
            // Only direct children of each tab page are checked; controls nested deeper inside
            // other containers aren't bound here.
            foreach (TabPage pg in MainTabs.TabPages)
            {
                foreach (Control c in pg.Controls)
                {
                    if (c is itf.IBindableControl)
                    {
                        ((itf.IBindableControl)c).CreateBinding(dataSet.Tables[StringPool.GetString(1187373)]);
                    }
                }
            }
        }
    }
}
