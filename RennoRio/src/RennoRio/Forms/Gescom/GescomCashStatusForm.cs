/*
 * Shows, for one day, a tree of cashiers from a cash-status query, each with its drawer state as
 * display text. ShowStatic picks the day, runs the query and converts each State value with
 * CashDrawerStateToString. It opens the form modelessly, or stops when there is no result or no
 * rows. On load, each row becomes a top-level node with one placeholder child. The BeforeExpand
 * handler can replace such a placeholder with rows from a second query named by the placeholder's
 * text. Optional customizer hooks run at load and at close.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.AdvTree;
using DevComponents.DotNetBar;
using MercatorApi;
using MercatorController;
using RennoRio._BaseClasses;
using RennoRio.ICustomizers;
using RennoRio.Wait;

namespace RennoRio.Forms.Gescom
{
    /// <summary>
    /// Summary description for GescomCashStatusForm.
    /// </summary>
    public class GescomCashStatusForm : BaseForm
    {
        /// <summary>
        /// Query rows built by ShowStatic: table 0 has UserCode and State columns, and State
        /// already holds display text.
        /// </summary>
        private DataSet _dsCashStatus;
        /// <summary>
        /// Day shown in the title, and passed as the date parameter when a node's children are
        /// loaded.
        /// </summary>
        private DateTime _dateDebut;
        private DevComponents.AdvTree.AdvTree advTree1;
        private DevComponents.AdvTree.ColumnHeader columnHeader1;
        private DevComponents.AdvTree.ColumnHeader columnHeader2;
        private DevComponents.AdvTree.NodeConnector nodeConnector1;
        private DevComponents.DotNetBar.ElementStyle elementStyle1;
        private System.ComponentModel.IContainer components;


        /// <summary>
        /// Constructor.
        /// </summary>
        internal GescomCashStatusForm(DataSet dsCashStatus, DateTime dateDebut)
            : base("GescomCashStatusForm")
        {
            _dsCashStatus = dsCashStatus;
            _dateDebut = dateDebut;

            // Creates the designer controls, which must exist before the title, the minimum size
            // or the tree license are set below.
            InitializeComponent();

            if (!Globals.DesignModeFlag)
            {
                MinimumSize = new Size(320, 320);
            }

            // The title is the localized label, " / ", then the day as a short date in the current
            // culture.
            Text = _Divers.Iif_langue(Globals.Langue, "Etat de la Caisse", "Cash Status", "État de la Caisse") + " / " + dateDebut.ToShortDateString();
            advTree1.LicenseKey = "YOUR-ADVTREE-LICENSE-KEY";

            HideLicenceMetro = true;
        }

        /// <summary>
        /// Fills the tree between BeginUpdate and EndUpdate so it redraws once. Each cashier gets a
        /// parent node with a single child, which gives the parent an expand sign before any
        /// children are loaded.
        /// </summary>
        private void FormLoad(object sender, EventArgs e)
        {
            advTree1.BeginUpdate();
            // Overrides the designer's AllowDrop = true.
            advTree1.AllowDrop = false;
            advTree1.Columns[0].Text = _Divers.Iif_langue(Globals.Langue, "Code Utilisateur", "Code User", "Utilisateur");
            advTree1.Columns[1].Text = _Divers.Iif_langue(Globals.Langue, "Etat", "State", "MOU");

            foreach (DataRow drCashier in _dsCashStatus.Tables[0].Rows)
            {
                Node node = new Node(drCashier["UserCode"].ToString());
                node.Cells.Add(new Cell());
                node.Cells[1].Text = drCashier["State"].ToString();
                advTree1.Nodes.Add(node);

                Node node2 = new Node("Caisses");
                node.Nodes.Add(node2);
            }
            advTree1.SelectionFocusAware = false; // tjrs pas de sélection pour voir les couleurs bien
            advTree1.EndUpdate();

            // Hooked here rather than in the designer, once the parent nodes exist.
            advTree1.BeforeExpand += advTreDepart_BeforeExpand;

            // The customizer sees the fully built form last, so it can change the headers or
            // nodes.
            if (Globals.MainInstance.Customizer != null)
            {
                if (Globals.MainInstance.Customizer is IFormLoadCustomizer)
                {
                    var c = (IFormLoadCustomizer)Globals.MainInstance.Customizer;
                    c.FormLoadCustomize(this);
                }
            }
        }

        void advTreDepart_BeforeExpand(object sender, AdvTreeNodeCancelEventArgs e)
        {
            // Loads only when the node has exactly one child whose text starts with "-". The
            // loaded rows have empty text, and zero rows leave no child, so a node that has loaded
            // does not load again.
            if (e.Node.Nodes.Count == 1)
                if (e.Node.Nodes[0].Text.StartsWith("-"))
                {
                    Wait.WaitStatic.WaitWindow(Api.Iif_langue(Globals.Langue, 4));
                    DateTime dateDebut = new DateTime(1900, 1, 1);
                    // A missing or unparsable DateTimeStart setting falls back to 1 Jan 1900.
                    // TryParse clears the out value on failure, hence the reassignment.
                    if (!DateTime.TryParse(Globals.ParamsMap["DateTimeStart"], out dateDebut))
                        dateDebut = new DateTime(1900, 1, 1);
                    // The placeholder's text is used as the statement name. The node's first cell
                    // is read as an integer through ValSafeInt and passed as CashboxID.
                    DataSet dsRes = Api.Zselect(Globals.RepDataValue, e.Node.Nodes[0].Text, new MercatorSqlParam("DateTimeStart", dateDebut), new MercatorSqlParam("date", _dateDebut), new MercatorSqlParam("CashboxID", Api.ValSafeInt(e.Node.Cells[0].Text)));
                    // On failure the wait window is closed and the expansion cancelled, so the
                    // placeholder stays and a later expand tries again.
                    if (dsRes == null)
                    {
                        Wait.WaitStatic.WaitClear();
                        e.Cancel = true;
                        return;
                    }

                    advTree1.BeginUpdate();
                    // The placeholder is removed first. Each result row then adds a child whose
                    // first cell is empty and whose second cell holds the short start date, a
                    // space, and the translated state.
                    e.Node.Nodes.Clear();
                    foreach (DataRow dr in dsRes.Tables[0].Rows)
                    {
                        Node node3 = new Node();
                        node3.Cells.Add(new Cell());
                        node3.Cells[1].Text = Convert.ToDateTime(dr["DateTimeStart"]).ToShortDateString() + " " + CashDrawerStateToString(dr["ToStateID"].ToString().TrimEnd());
                        e.Node.Nodes.Add(node3);
                    }
                    advTree1.EndUpdate();
                    Wait.WaitStatic.WaitClear();
                }
        }

        /// <summary>
        /// Gives an optional customizer the form as it closes.
        /// </summary>
        void GescomCashStatusForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (Globals.MainInstance.Customizer != null)
            {
                if (Globals.MainInstance.Customizer is IFormClosedCustomizer)
                {
                    var c = (IFormClosedCustomizer)Globals.MainInstance.Customizer;
                    c.FormClosedCustomize(this);
                }
            }
        }

        /// <summary>
        /// Entry point that runs the query for one day and opens the form with its result.
        /// </summary>
        public static void ShowStatic()
        {
            //Cas des anciennes gestions commerciales avant 8.60
            if (Globals.VersionNumber < 860)
            {
                return;
            }

            DateTime dateDebut;

            // A fixed moment, when set, replaces today, and only its date part is kept.
            if (Globals.MomentFixedValue != DateTime.MinValue)
                dateDebut = Globals.MomentFixedValue.Date;
            else
                dateDebut = DateTime.Today;

            string cSqlStatement = "mercator_EtatCaisses_Select";
            // A customizer may rename the statement before it runs.
            if (Globals.MainInstance.Customizer != null && Globals.MainInstance.Customizer is IStringUpdater)
            {
                cSqlStatement = ((IStringUpdater)Globals.MainInstance.Customizer).StringUpdate(cSqlStatement);
            }
            DataSet dsRes = Api.Zselect(Globals.RepDataValue, cSqlStatement, new MercatorSqlParam("date", dateDebut));
            // A null result ends without a message. An empty table shows a stop message instead of
            // an empty window.
            if (dsRes == null)
            {
                return;
            }
            else if (dsRes.Tables[0].Rows.Count == 0)
            {
                Dialogs.Stop(Api.Iif_langue(Globals.Langue, 7));
                return;
            }
            // States are translated once here, so FormLoad copies them as they are. Codes other
            // than the two known ones become empty text.
            foreach (DataRow dr in dsRes.Tables[0].Rows)
            {
                dr["State"] = CashDrawerStateToString(dr["State"].ToString().TrimEnd());
            }
            GescomCashStatusForm f = new GescomCashStatusForm(dsRes, dateDebut);
            f.Show(Globals.ScreenWindow);
        }


        /// ----------------------------------------------------------------------------
        /// <summary>
        /// Convert a drawer state to string.
        /// </summary>
        /// <param name="cState">A drawer state ID</param>
        /// <returns>The translated state ID</returns>
        /// ----------------------------------------------------------------------------
        private static string CashDrawerStateToString(string cState)
        {
            // Compares the trimmed state code with the enum member names. The Opened case gives
            // empty text for the third language.
            if (cState == xFunctions.CashDrawerStateEnum.CashDrawerOpened.ToString())
                return _Divers.Iif_langue(Globals.Langue, "Ouverte", "Ouverte", "");
            else if (cState == xFunctions.CashDrawerStateEnum.CashDrawerClosedNoSales.ToString())
                return _Divers.Iif_langue(Globals.Langue, "Fermée sans ventes", "Closed and no sales", "PTG");
            else
                return "";
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Designer components are released only on explicit disposal, not from a finalizer.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            // The base form still runs its own cleanup on both paths.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GescomCashStatusForm));
            this.advTree1 = new DevComponents.AdvTree.AdvTree();
            this.columnHeader1 = new DevComponents.AdvTree.ColumnHeader();
            this.columnHeader2 = new DevComponents.AdvTree.ColumnHeader();
            this.nodeConnector1 = new DevComponents.AdvTree.NodeConnector();
            this.elementStyle1 = new DevComponents.DotNetBar.ElementStyle();
            ((System.ComponentModel.ISupportInitialize)(this.advTree1)).BeginInit();
            this.SuspendLayout();
            // 
            // advTree1
            // 
            this.advTree1.AccessibleRole = System.Windows.Forms.AccessibleRole.Outline;
            this.advTree1.AllowDrop = true;
            this.advTree1.BackColor = System.Drawing.SystemColors.Window;
            // 
            // 
            // 
            this.advTree1.BackgroundStyle.Class = "TreeBorderKey";
            this.advTree1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.advTree1.Columns.Add(this.columnHeader1);
            this.advTree1.Columns.Add(this.columnHeader2);
            this.advTree1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.advTree1.Location = new System.Drawing.Point(0, 0);
            this.advTree1.Name = "advTreeCashState";
            this.advTree1.NodesConnector = this.nodeConnector1;
            this.advTree1.NodeStyle = this.elementStyle1;
            this.advTree1.PathSeparator = ";";
            this.advTree1.Size = new System.Drawing.Size(304, 307);
            this.advTree1.Styles.Add(this.elementStyle1);
            this.advTree1.TabIndex = 3;
            this.advTree1.Text = "advTree1";
            // 
            // columnHeader1
            // 
            this.columnHeader1.Name = "columnHeader1";
            this.columnHeader1.SortingEnabled = false;
            this.columnHeader1.Text = "Utilisateur";
            this.columnHeader1.Width.Absolute = 75;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Name = "columnHeader2";
            this.columnHeader2.SortingEnabled = false;
            this.columnHeader2.Text = "Caisses et Etats";
            this.columnHeader2.Width.Absolute = 190;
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
            // GescomCashStatusForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(304, 307);
            this.Controls.Add(this.advTree1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "GescomCashStatusForm";
            this.Text = "État de la Caisse";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.GescomCashStatusForm_FormClosed);
            this.Load += new System.EventHandler(this.FormLoad);
            ((System.ComponentModel.ISupportInitialize)(this.advTree1)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
