/*
 * Shows a two-tab system information window for the application's database, files and session. The
 * Load handler fills the first tree under five designer-made heading nodes. It draws on the wpname
 * table, mercator.udl or mercator.ini, queries through Globals.TunnelInstance, file version
 * resources, VirtualUI browser details and a WMI query for the operating system. Globals flags
 * decide which entries appear and which headings are removed. The second tab stays empty until it
 * is first selected; then LoadConfigurationTab reads each sys.configurations setting and value
 * into a two-column tree.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Management;
using System.Windows.Forms;
using DevComponents.AdvTree;
using DevComponents.DotNetBar;
using MercatorApi;
using MercatorIni;
using RennoRio._BaseClasses;
using RennoRio.Wait;

namespace RennoRio.Forms.Other
{
    /// <summary>
    /// The form is exposed to external callers through IExternalForm, whose members are implemented
    /// explicitly at the end of the class.
    /// </summary>
    public class InfoSysForm : BaseForm, Interfaces.IExternalForm
    {
        /// <summary>
        /// Designer container released in Dispose.
        /// </summary>
        private IContainer components;
        private TabControlClassic tabControl1;
        private TabPage tabVersions;
        private TabPage tabConfig;
        /// <summary>
        /// Tree for the first tab; its root order is fixed in InitializeComponent as node1, node5,
        /// node6, node2, node3, and the Load handler hangs child entries under these existing
        /// nodes.
        /// </summary>
        private AdvTree AdvTree1;
        private NodeConnector NodeConnector1;
        private ElementStyle ElementStyle1;
        /// <summary>
        /// Tree for the configuration tab; the designer gives it columns but no nodes, which is
        /// what lets the Selecting handler treat an empty tree as not yet loaded.
        /// </summary>
        private AdvTree AdvTree2;
        private NodeConnector NodeConnector2;
        private ElementStyle ElementStyle2;
        /// <summary>
        /// node1 receives the database entries, node5 the runtime and file versions, node6 the size
        /// and Updb entries, node2 the database and operating system summary, and node3 the browser
        /// session entries.
        /// </summary>
        private Node node1;
        private Node node5;
        private Node node6;
        private DevComponents.AdvTree.ColumnHeader Cl;
        private DevComponents.AdvTree.ColumnHeader Va;
        private Node node2;
        private Node node3;

        /// <summary>
        /// Captions are set after InitializeComponent so they replace the designer placeholders.
        /// </summary>
        public InfoSysForm()
            : base("Forms_Infosys")
        {
            InitializeComponent();
            // Iif_langue picks one of the three supplied strings according to Globals.Langue.
            Text = _Divers.Iif_langue(Globals.Langue, "Informations système", "System informations", "Infos de sistema");
            tabConfig.Text = _Divers.Iif_langue(Globals.Langue, "Configuration", "Configuration", "Configuration");
            Cl.Text = _Divers.Iif_langue(Globals.Langue, "Variable", "Variable", "Variabile");
            Va.Text = _Divers.Iif_langue(Globals.Langue, "Valeur", "Value", "Valorile");
            // Set after InitializeComponent so it overrides the designer width of 150 for the
            // value column.
            AdvTree2.Columns[1].Width.Absolute = 70;
        }

        /// <summary>
        /// Runs once when the form loads and fills the tree in a single BeginUpdate/EndUpdate pass;
        /// the Index values returned by Nodes.Add are not used afterwards.
        /// </summary>
        private void InfoSysForm_Load(object sender, EventArgs e)
        {
            // Only the first row of wpname is read; an empty table would make Rows[0] throw, while
            // a null DataSet leaves the whole tree unpopulated.
            DataSet ds = Api.Zselect(Globals.RepData, "select * from wpname");
            if (ds == null) return;

            AdvTree1.BeginUpdate();
            AdvTree1.AllowDrop = false;
            AdvTree1.LicenseKey = "YOUR-DOTNETBAR-LICENSE-KEY";

            // Line breaks are replaced with spaces so the database name stays on a single tree
            // line.
            Node driver = new Node(" " + _Divers.Iif_langue(Globals.Langue, "Base de données", "Database", "Base de données") + 
                " " + ds.Tables[0].Rows[0]["name"].ToString().Replace("Turbo", "Cobalt").Replace("Scrooge", "Atlante").Replace("\n", " ").Replace("\r", " "));
            int n = node1.Nodes.Add(driver);

            // Shows the configured database name value next to the tunnel driver label.
            driver = new Node("Tunnel driver " + Globals.DatabaseNameValue);
            node1.Nodes.Add(driver);

            // The udl file is read in every case but is consulted only when the flag is not set.
            string udl = Api.FileToStr(Globals.RepDataValue + "\\mercator.udl");
            string serv;

            // Without the flag the server comes from the DATA SOURCE entry of mercator.udl; with
            // it, mercator.ini decides, and an empty path falls back to dynamic server discovery.
            if (!Globals.IsMajuroFlag)
                serv = Api.StrExtract(udl, "DATA SOURCE=", ";").Trim();
            else
            {
                IniFile ini = new IniFile(Globals.RepDataValue + "\\mercator.ini");
                string dbpath = ini.IniReadValue("DATABASE", "path").Trim();
                if (dbpath == "") 
                {
                    serv = MercatorSqlConnection.GetDynamicSqlServer(MercatorSqlConnection.DynamicSqlServerContext.DriverOnly, Globals.RepDataValue, out dbpath);
                    // When discovery returns no server, the path it produced through the out
                    // parameter is shown instead, so the node is never built from null.
                    if (serv == null) serv = dbpath;
                }
                else
                {
                    // The server address comes from the same first wpname row that supplied the
                    // database name.
                    serv = ds.Tables[0].Rows[0]["Dbadresse"].ToString();
                    if (Globals.IsSqlAzureFlag)
                        serv += " (sauvegarde locale)";
                }
            }

            // Every branch above assigns serv, so this node is always added.
            driver = new Node("Serveur base de données " + serv);
            int n2 = node1.Nodes.Add(driver);

            if (!Globals.IsMajuroFlag)
            {
                // SQL Server version and size are queried only when a tunnel instance exists;
                // otherwise the label is followed by an empty string.
                driver = new Node("Version SQL serveur " + 
                    (Globals.TunnelInstance == null ? "" : Globals.TunnelInstance.EvalString("SELECT @@version").
                    Replace("Turbo", "Cobalt").Replace("Scrooge", "Atlante").Replace("\n", " ").Replace("\r", " ")));
                int n3 = node1.Nodes.Add(driver);
            }
            node1.Expanded = true;

            // Environment.Version is the common language runtime version, for example
            // 4.0.30319.42000 under .NET Framework 4.x, which does not start with "2.0." and so
            // skips the next block.
            driver = new Node("Version .NET utilisée " + Environment.Version.ToString());
            int n4 = node5.Nodes.Add(driver);

            // The Framework 3 check applies only on a 2.0 runtime, where Environment.Version
            // starts with "2.0."; later runtimes skip this node.
            if (Environment.Version.ToString().StartsWith("2.0."))
            {
                // Api.Iif_langue is given message number 2 when Framework 3 is installed and 3
                // otherwise; the same pair is reused for the tablet test below.
                driver = new Node("Version FrameWork 3 " + 
                    Api.Iif_langue(Globals.Langue, Api.IsFrameWork3Installed() ? 2 : 3));
                int n5 = node5.Nodes.Add(driver);
            }

            // Fichier.exe is always looked up in MainDirectory, whereas the files in the list
            // below prefer PathOnCValue.
            driver = new Node("Fichier FICHIER.EXE " +
                GetFileVersion(Globals.MainDirectory + "Fichier.exe"));
            int n6 = node5.Nodes.Add(driver);
            string element;
            // Each name in the list becomes one child of node5 in this order.
            string[] filelist = new string[] { "Fichier.ocx", "ResWeb.dll", "MercatorTunnel.dll", "RennoRio.dll", "MercatorComponents.dll", "WinInspector.dll", "LogicNP.FileView.dll" };
            foreach (string s in filelist)
            {
                element = s;
                if (Globals.IsMajuroFlag)
                {
                    // Fichier.ocx is left out of the version list when the flag is set.
                    if (element == "Fichier.ocx")
                        continue;
                }
                // PathOnCValue is used when non-empty, otherwise MainDirectory. The directory is
                // joined to the file name without a separator, so it is expected to end with one.
                // A missing file shows just the label, because GetFileVersion returns "".
                driver = new Node(" " + element + " version " +
                   GetFileVersion((Globals.PathOnCValue == "" ? Globals.MainDirectory : Globals.PathOnCValue) + element));
                int n7 = node5.Nodes.Add(driver);
            }

            // This test reads Globals.IsMajuro, a different member from the IsMajuroFlag used
            // elsewhere in this method.
            if (Globals.IsMajuro)
            {
                // IntPtr.Size is 8 in a 64-bit process and 4 in a 32-bit one.
                driver = new Node("Drone " + (IntPtr.Size == 8 ? "64 bits " : "32 bits de la version Wepweb 11 à installer dans le répertoire de l'application"));
                int n8 = node5.Nodes.Add(driver);
            }

            node5.Expanded = true;

            if (!Globals.IsMajuroFlag)
            {
                // Both database size and Updb.exe entries are added only in the non-flag case; the
                // Updb path follows the same PathOnCValue-or-MainDirectory rule as the file list.
                driver = new Node("Taille base de données " + 
                    (Globals.TunnelInstance == null ? "" : Globals.TunnelInstance.EvalString("exec sp_spaceused")));
                int n9 = node6.Nodes.Add(driver);
                driver = new Node("Fichier Updb.exe " + 
                    GetFileVersion( (Globals.PathOnCValue == "" ? Globals.MainDirectory : Globals.PathOnCValue) + "Updb.exe"));
                node6.Nodes.Add(driver);
                node6.Expanded = true;
            }
            else
            {
                // Removing the designer node hides the whole size section rather than leaving an
                // empty heading.
                AdvTree1.Nodes.Remove(node6);
            }

            if (Globals.VirtualUI == null)
            {
                // The browser-session section applies only when VirtualUI is present; otherwise
                // its node is removed.
                AdvTree1.Nodes.Remove(node3);
            }
            else
            {
                // Every remaining node3 entry reads from the same VirtualUI instance, so they all
                // describe the current browser session.
                driver = new Node("Navigateur : " + Globals.VirtualUI.BrowserInfo.UserAgent);
                int n10 = node3.Nodes.Add(driver);
                driver = new Node("Résolution écran " + Globals.VirtualUI.LongResolution(Globals.VirtualUI.BrowserInfo.ScreenResolution));
                int n11 = node3.Nodes.Add(driver);
                // Screen, browser and view sizes are each formatted as width x height, for example
                // "Taille écran 1920 x 1080".
                driver = new Node(string.Format("Taille écran {0} x {1}", Globals.VirtualUI.BrowserInfo.ScreenWidth, Globals.VirtualUI.BrowserInfo.ScreenHeight));
                int n12 = node3.Nodes.Add(driver);
                driver = new Node(string.Format("Taille navigateur {0} x {1}", Globals.VirtualUI.BrowserInfo.BrowserWidth, Globals.VirtualUI.BrowserInfo.BrowserHeight));
                int n13 = node3.Nodes.Add(driver);
                driver = new Node(string.Format("Taille viewWidth {0} x {1}", Globals.VirtualUI.BrowserInfo.ViewWidth, Globals.VirtualUI.BrowserInfo.ViewHeight));
                int n14 = node3.Nodes.Add(driver);
                // The full-screen suffix is appended only when ViewPort.IsFullScreen is true.
                driver = new Node(string.Format("Taille virtuelle : {0} x {1}{2}", Globals.VirtualUI.ViewPort.Width, Globals.VirtualUI.ViewPort.Height, Globals.VirtualUI.ViewPort.IsFullScreen ? " (plein écran)" : ""));
                node3.Nodes.Add(driver);
                driver = new Node("Orientation : " + Api.Proper(Globals.VirtualUI.BrowserInfo.Orientation.ToString()));
                node3.Nodes.Add(driver);
                driver = new Node("Adresse IP : " + Globals.VirtualUI.BrowserInfo.IPAddress);
                node3.Nodes.Add(driver);
                driver = new Node("Utilisateur URL (champ 'user') : " + Globals.VirtualUI.BrowserInfo.Username);
                node3.Nodes.Add(driver);
                driver = new Node("GUID session navigateur : " + Globals.VirtualUI.CookieId);
                int n15 = node3.Nodes.Add(driver);
                node3.Expanded = true;
            }

            // Despite its label, the value appended here is GetDrivers' operating system caption.
            driver = new Node(" " + _Divers.Iif_langue(Globals.Langue, "Base de données", "Database", "Base de données") + " " + GetDrivers());
            int n16 = node2.Nodes.Add(driver);

            // The tablet test selects message number 2 when true and 3 otherwise.
            driver = new Node(" " + _Divers.Iif_langue(Globals.Langue, "Operating System", "Operating System", "Operating System") + " " + 
                (Api.IsTablet() ? Api.Iif_langue(Globals.Langue, 2) : Api.Iif_langue(Globals.Langue, 3)));
            int n17 = node2.Nodes.Add(driver);
            node2.Expanded = true;

            // BeginUpdate and EndUpdate bracket all additions so the tree redraws once.
            AdvTree1.EndUpdate();
        }

        /// <summary>
        /// Returns an empty string for a missing file so callers can concatenate the result
        /// directly.
        /// </summary>
        private string GetFileVersion(string namefile)
        {
            // Checking existence first keeps FileVersionInfo.GetVersionInfo from throwing
            // FileNotFoundException for an absent file.
            if (!File.Exists(namefile)) return "";
            FileVersionInfo fi = FileVersionInfo.GetVersionInfo(namefile);
            return fi.FileVersion.ToString();
        }

        /// <summary>
        /// Returns the WMI caption of the first Win32_OperatingSystem instance; any WMI failure or
        /// an empty caption falls back to Environment.OSVersion.
        /// </summary>
        private string GetDrivers()
        {
            string os = null;
            try
            {
                ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT * FROM Win32_OperatingSystem");

                foreach (ManagementObject queryObj in searcher.Get())
                {
                    // A missing Caption makes ToString throw inside the try, which the empty catch
                    // absorbs, so os stays null and the fallback is used.
                    os = queryObj["Caption"].ToString();
                    break;
                }
            }
            catch { }
            return string.IsNullOrEmpty(os) ? System.Environment.OSVersion.ToString() : os;
        }

        /// <summary>
        /// Fills the configuration tab in two phases: every query runs while the connection is
        /// open, then the tree is built from memory. Any early return leaves AdvTree2 empty, so the
        /// Selecting handler will call this method again.
        /// </summary>
        private void LoadConfigurationTab()
        {
            string sql = "Select name from sys.configurations order by name";
            DataSet ds = null;
            string valeur;
            Node node;
            using (MercatorSqlConnection conn = new MercatorSqlConnection(Globals.RepDataValue, true))
            {
                // A connection object without an underlying connection means nothing can be
                // queried; the tab is left empty.
                if (conn.Connection == null)
                    return;

                // The connection is disposed at the end of the using block, so every per-row
                // lookup must finish inside it; the tree is filled afterwards from the
                // already-loaded DataSet.
                ds = Api.Zselect(conn, sql);
                if (ds == null) return;
                // The added column is untyped (object) so it can hold whatever type the value
                // column of sys.configurations returns.
                ds.Tables[0].Columns.Add("value", typeof(object));

                foreach (DataRow row1 in ds.Tables[0].Rows)
                {
                    // Single quotes in the setting name are doubled because the name is
                    // concatenated into the SQL text.
                    DataSet ds1 = Api.Zselect(conn, "Select * from sys.configurations Where name = '" + row1["name"].ToString().Replace("'", "''") + "'");
                    if (ds1 == null) return;
                    
                    // The "value" column exists only because the outer query selects name alone,
                    // so each row is filled by a second per-name query; a null result here
                    // abandons the whole tab before the wait window or tree is touched.
                    row1["value"] = ds1.Tables[0].Rows[0]["value"];
                }

            }

            // Message number 4 is shown in the wait window while the tree is built and cleared
            // once EndUpdate has run.
            WaitStatic.WaitWindow(Api.Iif_langue(Globals.Langue, 4));

            AdvTree2.BeginUpdate();
            AdvTree2.AllowDrop = false;
            AdvTree2.LicenseKey = "YOUR-DOTNETBAR-LICENSE-KEY";

            foreach (DataRow row1 in ds.Tables[0].Rows)
            {
                // Names are trimmed at the end only, values at both ends.
                valeur = row1["name"].ToString().TrimEnd();

                node = new Node(valeur);
                // The value becomes the second cell, under the Va column, beside the name in the
                // node's own text.
                int n = node.Cells.Add(new Cell(row1["value"].ToString().Trim()));

                int i = AdvTree2.Nodes.Add(node);
            }
            AdvTree2.EndUpdate();

            WaitStatic.WaitClear();
        }

        /// <summary>
        /// Selecting fires before the tab changes, so the configuration tree is filled before the
        /// page is first drawn.
        /// </summary>
        private void tabControl1_Selecting(object sender, TabControlCancelEventArgs e)
        {
            // The configuration tab is filled lazily on first selection; an empty tree is the
            // signal that it has not been loaded yet, so a load that returned early will be
            // retried on the next visit.
            if (e.TabPage == tabConfig)
            {
                if (AdvTree2.Nodes.Count == 0)
                    LoadConfigurationTab();
            }
        }

        #region Code généré par le Concepteur Windows Form

        /// <summary>
        /// Disposes the designer container before the base form.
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

        /// <summary>
        /// Designer layout; the column captions and the configuration tab caption set here are
        /// replaced in the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InfoSysForm));
            this.tabControl1 = new RennoRio._BaseClasses.TabControlClassic();
            this.tabVersions = new System.Windows.Forms.TabPage();
            this.AdvTree1 = new DevComponents.AdvTree.AdvTree();
            this.node1 = new DevComponents.AdvTree.Node();
            this.node5 = new DevComponents.AdvTree.Node();
            this.node6 = new DevComponents.AdvTree.Node();
            this.node2 = new DevComponents.AdvTree.Node();
            this.node3 = new DevComponents.AdvTree.Node();
            this.NodeConnector1 = new DevComponents.AdvTree.NodeConnector();
            this.ElementStyle1 = new DevComponents.DotNetBar.ElementStyle();
            this.tabConfig = new System.Windows.Forms.TabPage();
            this.AdvTree2 = new DevComponents.AdvTree.AdvTree();
            this.Cl = new DevComponents.AdvTree.ColumnHeader();
            this.Va = new DevComponents.AdvTree.ColumnHeader();
            this.NodeConnector2 = new DevComponents.AdvTree.NodeConnector();
            this.ElementStyle2 = new DevComponents.DotNetBar.ElementStyle();
            this.tabControl1.SuspendLayout();
            this.tabVersions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.AdvTree1)).BeginInit();
            this.tabConfig.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.AdvTree2)).BeginInit();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabVersions);
            this.tabControl1.Controls.Add(this.tabConfig);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(459, 498);
            this.tabControl1.TabIndex = 0;
            this.tabControl1.Selecting += new System.Windows.Forms.TabControlCancelEventHandler(this.tabControl1_Selecting);
            // 
            // tabVersions
            // 
            this.tabVersions.Controls.Add(this.AdvTree1);
            this.tabVersions.Location = new System.Drawing.Point(4, 22);
            this.tabVersions.Name = "tabVersions";
            this.tabVersions.Padding = new System.Windows.Forms.Padding(3);
            this.tabVersions.Size = new System.Drawing.Size(451, 472);
            this.tabVersions.TabIndex = 0;
            this.tabVersions.Text = "tabPage1";
            this.tabVersions.UseVisualStyleBackColor = true;
            // 
            // AdvTree1
            // 
            this.AdvTree1.AccessibleRole = System.Windows.Forms.AccessibleRole.Outline;
            this.AdvTree1.AllowDrop = true;
            this.AdvTree1.BackColor = System.Drawing.SystemColors.Window;
            this.AdvTree1.BackgroundStyle.Class = "TreeBorderKey";
            this.AdvTree1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.AdvTree1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.AdvTree1.Location = new System.Drawing.Point(3, 3);
            this.AdvTree1.Name = "AdvTree1";
            this.AdvTree1.Nodes.AddRange(new DevComponents.AdvTree.Node[] {
            this.node1,
            this.node5,
            this.node6,
            this.node2,
            this.node3});
            this.AdvTree1.NodesConnector = this.NodeConnector1;
            this.AdvTree1.NodeStyle = this.ElementStyle1;
            this.AdvTree1.PathSeparator = ";";
            this.AdvTree1.Size = new System.Drawing.Size(445, 466);
            this.AdvTree1.Styles.Add(this.ElementStyle1);
            this.AdvTree1.TabIndex = 0;
            this.AdvTree1.Text = "advTree1";
            // 
            // node1
            // 
            this.node1.Image = ((System.Drawing.Image)(resources.GetObject("node1.Image")));
            this.node1.Name = "node1";
            this.node1.Text = "node1";
            // 
            // node5
            // 
            this.node5.Image = ((System.Drawing.Image)(resources.GetObject("node5.Image")));
            this.node5.Name = "node5";
            this.node5.Text = "node5";
            // 
            // node6
            // 
            this.node6.Image = ((System.Drawing.Image)(resources.GetObject("node6.Image")));
            this.node6.Name = "node6";
            this.node6.Text = "node6";
            // 
            // node2
            // 
            this.node2.Image = ((System.Drawing.Image)(resources.GetObject("node2.Image")));
            this.node2.Name = "node2";
            this.node2.Text = "node2";
            // 
            // node3
            // 
            this.node3.Image = ((System.Drawing.Image)(resources.GetObject("node3.Image")));
            this.node3.Name = "node3";
            this.node3.Text = "node3";
            this.NodeConnector1.LineColor = System.Drawing.SystemColors.ControlText;
            // 
            // ElementStyle1
            // 
            this.ElementStyle1.Class = "";
            this.ElementStyle1.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ElementStyle1.Name = "ElementStyle1";
            this.ElementStyle1.TextColor = System.Drawing.SystemColors.ControlText;
            // 
            // tabConfig
            // 
            this.tabConfig.Controls.Add(this.AdvTree2);
            this.tabConfig.Location = new System.Drawing.Point(4, 22);
            this.tabConfig.Name = "tabConfig";
            this.tabConfig.Padding = new System.Windows.Forms.Padding(3);
            this.tabConfig.Size = new System.Drawing.Size(451, 472);
            this.tabConfig.TabIndex = 1;
            this.tabConfig.Text = "tabPage2";
            this.tabConfig.UseVisualStyleBackColor = true;
            // 
            // AdvTree2
            // 
            this.AdvTree2.AccessibleRole = System.Windows.Forms.AccessibleRole.Outline;
            this.AdvTree2.AllowDrop = true;
            this.AdvTree2.BackColor = System.Drawing.SystemColors.Window;
            this.AdvTree2.BackgroundStyle.Class = "TreeBorderKey";
            this.AdvTree2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.AdvTree2.Columns.Add(this.Cl);
            this.AdvTree2.Columns.Add(this.Va);
            this.AdvTree2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.AdvTree2.Location = new System.Drawing.Point(3, 3);
            this.AdvTree2.Name = "AdvTree2";
            this.AdvTree2.NodesConnector = this.NodeConnector2;
            this.AdvTree2.NodeStyle = this.ElementStyle2;
            this.AdvTree2.PathSeparator = ";";
            this.AdvTree2.Size = new System.Drawing.Size(445, 466);
            this.AdvTree2.Styles.Add(this.ElementStyle2);
            this.AdvTree2.TabIndex = 1;
            this.AdvTree2.Text = "advTree2";
            // 
            // Cl
            // 
            this.Cl.Editable = false;
            this.Cl.Name = "Cl";
            this.Cl.Text = "Param";
            this.Cl.Width.Absolute = 150;
            // 
            // Va
            // 
            this.Va.Editable = false;
            this.Va.Name = "Va";
            this.Va.Text = "aaaaaathe value";
            this.Va.Width.Absolute = 150;
            this.NodeConnector2.LineColor = System.Drawing.SystemColors.ControlText;
            // 
            // ElementStyle2
            // 
            this.ElementStyle2.Class = "";
            this.ElementStyle2.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ElementStyle2.Name = "ElementStyle2";
            this.ElementStyle2.TextColor = System.Drawing.SystemColors.ControlText;
            // 
            // InfoSysForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(459, 498);
            this.Controls.Add(this.tabControl1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "InfoSysForm";
            this.Text = "InfoSysForm";
            this.Load += new System.EventHandler(this.InfoSysForm_Load);
            this.tabControl1.ResumeLayout(false);
            this.tabVersions.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.AdvTree1)).EndInit();
            this.tabConfig.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.AdvTree2)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        #region IExternalForm Members

        /// <summary>
        /// Inside this explicit implementation, this.Close() binds to Form.Close, not back to the
        /// interface member, so the call does not recurse.
        /// </summary>
        void Interfaces.IExternalForm.Close()
        {
            this.Close();
        }

        /// <summary>
        /// The interface name is the form's Control.Name, read and written through base.
        /// </summary>
        string Interfaces.IExternalForm.Name
        {
            get { return base.Name; }
            set { base.Name = value; }
        }
        #endregion
    }
}
