/*
 * Builds the session information form and handles its context-menu actions. Load fills the
 * current-session grid, adds Refresh, Send and Chat menu items, and removes the all-environments
 * tab on SQL Azure. Sending a message is routed by Globals.IsMajuroFlag. One path writes a
 * recipient list to a temporary file and starts an external messenger process. The other opens an
 * MMailForm. Both paths find the sender's own row by MCPLoginId and choose recipients with the
 * same filter, but they disagree on MCProot.
 */
namespace RennoRio.Forms.Other
{
    /// <summary>Informational form displaying Mercator sessions loged on current system.</summary>
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Text;
    using System.Diagnostics;
    using System.IO;
    using System.Drawing;
    using System.Windows.Forms;
    using RennoRio._BaseClasses;
    using RennoRio.Interfaces;
    using MercatorApi;
    using RennoRio.GridPro;
    using System.Data.SqlClient;
    using System.Globalization;

    public partial class InfoSessionsForm : BaseForm, IExternalForm
    {
        /// <summary>
        /// Button cells in the send and chat columns stay disabled unless the matching field is
        /// positive. _myChatSession is also added to a row's process id to form the chat target.
        /// </summary>
        private int _myMsgSession = 0, _myChatSession = 0;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private TabControlClassic tcGeneral;
        private TabPage tpSessions;
        private TabPage tpSessionsOtherEnvironments;
        /// <summary>
        /// The custom grid type provides ContextMenuStripGrid and the CellSuperClick event that
        /// this form uses.
        /// </summary>
        private DataGridViewXPro dgvSessions;
        private DataGridViewXPro dgvOtherEnvSessions;

        /// <summary>
        /// Clean up resources
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only managed components are released when disposing is true. The base dispose then
            // runs in every case.
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Conception et code généré par Forms Designer
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InfoSessionsForm));
            this.tcGeneral = new RennoRio._BaseClasses.TabControlClassic();
            this.tpSessions = new System.Windows.Forms.TabPage();
            this.dgvSessions = new RennoRio.GridPro.DataGridViewXPro(this.components);
            this.tpSessionsOtherEnvironments = new System.Windows.Forms.TabPage();
            this.dgvOtherEnvSessions = new RennoRio.GridPro.DataGridViewXPro(this.components);
            this.tcGeneral.SuspendLayout();
            this.tpSessions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvSessions)).BeginInit();
            this.tpSessionsOtherEnvironments.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvOtherEnvSessions)).BeginInit();
            this.SuspendLayout();
            // tcGeneral
            this.tcGeneral.Controls.Add(this.tpSessions);
            this.tcGeneral.Controls.Add(this.tpSessionsOtherEnvironments);
            this.tcGeneral.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tcGeneral.Location = new System.Drawing.Point(0, 0);
            this.tcGeneral.Name = "tcGeneral";
            this.tcGeneral.SelectedIndex = 0;
            this.tcGeneral.Size = new System.Drawing.Size(663, 474);
            this.tcGeneral.TabIndex = 0;
            this.tcGeneral.Selecting += new System.Windows.Forms.TabControlCancelEventHandler(this.tcGeneral_Selecting);
            // tpSessions
            this.tpSessions.Controls.Add(this.dgvSessions);
            this.tpSessions.Location = new System.Drawing.Point(4, 22);
            this.tpSessions.Name = "tpSessions";
            this.tpSessions.Padding = new System.Windows.Forms.Padding(3);
            this.tpSessions.Size = new System.Drawing.Size(655, 448);
            this.tpSessions.TabIndex = 0;
            this.tpSessions.Text = "Current environment";
            this.tpSessions.UseVisualStyleBackColor = true;
            // dgvSessions
            this.dgvSessions.AllowFilter = false;
            this.dgvSessions.AllowRupture = false;
            this.dgvSessions.AllowUserToAddRows = false;
            this.dgvSessions.AllowUserToDeleteRows = false;
            this.dgvSessions.AllowUserToOrderColumns = true;
            this.dgvSessions.BackgroundColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvSessions.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvSessions.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvSessions.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgvSessions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvSessions.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(215)))), ((int)(((byte)(229)))));
            this.dgvSessions.Location = new System.Drawing.Point(3, 3);
            this.dgvSessions.MultiSelect = false;
            this.dgvSessions.Name = "dgvSessions";
            this.dgvSessions.NoColumnsClear = false;
            this.dgvSessions.PrefUserName = null;
            this.dgvSessions.ReadOnly = true;
            this.dgvSessions.Size = new System.Drawing.Size(649, 442);
            this.dgvSessions.TabIndex = 0;
            this.dgvSessions.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dgvXPro1_CellFormatting);
            this.dgvSessions.CellSuperClick += new RennoRio.GridPro.CellSuperClickHandler(this.dgvXPro1_CellSuperClick);
            // tpSessionsOtherEnvironments
            this.tpSessionsOtherEnvironments.Controls.Add(this.dgvOtherEnvSessions);
            this.tpSessionsOtherEnvironments.Location = new System.Drawing.Point(4, 22);
            this.tpSessionsOtherEnvironments.Name = "tpSessionsOtherEnvironments";
            this.tpSessionsOtherEnvironments.Padding = new System.Windows.Forms.Padding(3);
            this.tpSessionsOtherEnvironments.Size = new System.Drawing.Size(655, 448);
            this.tpSessionsOtherEnvironments.TabIndex = 1;
            this.tpSessionsOtherEnvironments.Text = "All environments";
            this.tpSessionsOtherEnvironments.UseVisualStyleBackColor = true;
            // dgvOtherEnvSessions
            this.dgvOtherEnvSessions.AllowFilter = false;
            this.dgvOtherEnvSessions.AllowRupture = false;
            this.dgvOtherEnvSessions.AllowUserToAddRows = false;
            this.dgvOtherEnvSessions.AllowUserToDeleteRows = false;
            this.dgvOtherEnvSessions.AllowUserToOrderColumns = true;
            this.dgvOtherEnvSessions.BackgroundColor = System.Drawing.Color.White;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvOtherEnvSessions.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dgvOtherEnvSessions.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle4.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle4.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvOtherEnvSessions.DefaultCellStyle = dataGridViewCellStyle4;
            this.dgvOtherEnvSessions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvOtherEnvSessions.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(215)))), ((int)(((byte)(229)))));
            this.dgvOtherEnvSessions.Location = new System.Drawing.Point(3, 3);
            this.dgvOtherEnvSessions.MultiSelect = false;
            this.dgvOtherEnvSessions.Name = "dgvOtherEnvSessions";
            this.dgvOtherEnvSessions.NoColumnsClear = false;
            this.dgvOtherEnvSessions.PrefUserName = null;
            this.dgvOtherEnvSessions.ReadOnly = true;
            this.dgvOtherEnvSessions.Size = new System.Drawing.Size(649, 442);
            this.dgvOtherEnvSessions.TabIndex = 1;
            // InfoSessionsForm
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(663, 474);
            this.Controls.Add(this.tcGeneral);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "InfoSessionsForm";
            this.Text = "Informal window";
            this.Load += new System.EventHandler(this.InfoSessionsForm_Load);
            this.tcGeneral.ResumeLayout(false);
            this.tpSessions.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvSessions)).EndInit();
            this.tpSessionsOtherEnvironments.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvOtherEnvSessions)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        #region Form_Events
        /// <summary>
        /// Fills the current-session grid before the menu items are added, so the first view has
        /// data.
        /// </summary>
        private void InfoSessionsForm_Load(object sender, System.EventArgs e)
        {
            if (Globals.IsMajuroFlag)
            {
                bool ret = _Divers.DoesAdminRightForStopSessions();
            }

            // Null arguments are passed because RefreshDataSession never reads them. The same
            // method is also attached directly as a Click handler below.
            RefreshDataSession(null, null);

            ToolStripMenuItem myNewItem;
            // Items are appended after the grid's existing context menu entries, with a separator
            // first.
            dgvSessions.ContextMenuStripGrid.Items.Add(new ToolStripSeparator());
            
            // Refresh
            myNewItem = new System.Windows.Forms.ToolStripMenuItem(
                            _Divers.Iif_langue(Globals.Langue, "Refresh", "Refresh", "Refresh"));
            myNewItem.Name = "&Refresh";
            myNewItem.Click += new System.EventHandler(RefreshDataSession);
            dgvSessions.ContextMenuStripGrid.Items.Add(myNewItem);
            
            dgvSessions.ContextMenuStripGrid.Items.Add(new ToolStripSeparator());
            
            // Send Message
            myNewItem = new System.Windows.Forms.ToolStripMenuItem(
                            _Divers.Iif_langue(Globals.Langue, "Send a new message", "Send a new message", "Send a new message"));
            myNewItem.Name = "&Send";
            myNewItem.Click += new System.EventHandler(Btn_SendMsg_Click);
            dgvSessions.ContextMenuStripGrid.Items.Add(myNewItem);

            dgvSessions.ContextMenuStripGrid.Items.Add(new ToolStripSeparator());

            myNewItem = new System.Windows.Forms.ToolStripMenuItem(
                            _Divers.Iif_langue(Globals.Langue,
                                "Chat with selected user",
                                "Chat with selected user",
                                "Chat with selected user"));

            myNewItem.Name = "&Chat";
            // The Chat menu item runs the chat command, not the per-row chat button. That button
            // is handled in CellSuperClick.
            myNewItem.Click += new System.EventHandler(RunSessionCommand_Click);
            dgvSessions.ContextMenuStripGrid.Items.Add(myNewItem);
            // The other-environments grid gets its own separator and Refresh item, which reloads
            // through RefreshDataOtherSessions.
            dgvOtherEnvSessions.ContextMenuStripGrid.Items.Add(new ToolStripSeparator());

            // Other environments
            myNewItem = new System.Windows.Forms.ToolStripMenuItem(
                            _Divers.Iif_langue(Globals.Langue, "Refresh", "Refresh", "Refresh"));

            myNewItem.Name = "&Refresh";
            myNewItem.Click += new System.EventHandler(RefreshDataOtherSessions);
            dgvOtherEnvSessions.ContextMenuStripGrid.Items.Add(myNewItem);

            // Remove tab other sessions
            if (Globals.IsSqlAzureFlag)
            {
                // On SQL Azure the tab is removed from the control. After that,
                // tcGeneral_Selecting and this grid's Refresh item are not reached through the
                // tab.
                this.tcGeneral.TabPages.Remove(this.tpSessionsOtherEnvironments);
            }
        }

        /// <summary>
        /// The menu variant passes true, so every eligible row becomes a recipient, not just the
        /// current one.
        /// </summary>
        private void Btn_SendMsg_Click(object sender, System.EventArgs e)
        {
            SendMessageToSelectedUser(true);
        }
        
        private void RunSessionCommand_Click(object sender, System.EventArgs e)
        {
            // The batch drops any earlier copy of the temp table, recreates it with one row of two
            // text columns, then sets xmmchat to '1'.
            string sqlCmd1 = @"
IF OBJECT_ID('tempdb.dbo.#MERCATORTMP_CNX_CHAT','u') IS NOT NULL
     DROP TABLE #MERCATORTMP_CNX_CHAT;

SELECT 
    '0' AS [xmmchat], 
    '1' AS [xmmchatstatus]
INTO #MERCATORTMP_CNX_CHAT;
    
UPDATE #MERCATORTMP_CNX_CHAT SET xmmchat='1';
";

            using (SqlCommand myCmd1 = new SqlCommand(sqlCmd1))
            {
                // The grid is refreshed only when Api.SqlExec reports success.
                if (Api.SqlExec(Globals.RepData, myCmd1))
                {
                    RefreshDataSession(null, null);
                }
            }
        }

        private void SendMessageToSelectedUser(bool bAllRows)
        {
            // Globals.IsMajuroFlag picks the mail form; in every other case the external messenger
            // is used.
            if (Globals.IsMajuroFlag)
            {
                SendMessageWithMailForm(bAllRows);
                return;
            }

            SendMessageWithMessenger(bAllRows);
        }

        /// <summary>
        /// Writes a message file with these lines: the sender, a timestamp, one line per recipient
        /// and two blank lines. It then starts the messenger executable with language, sender, file
        /// path and Globals.RepDataValue, each quoted except the language.
        /// </summary>
        private void SendMessageWithMessenger(bool bAllRows)
        {
            // var selected users
            DataTable dt = (DataTable)dgvSessions.DataSource;

            // Finds the caller's own row by comparing MCPLoginId with Globals.SessionIdValue,
            // which goes through Api.UnquoteSql before it is placed in the quoted filter.
            DataRow[] aRows = dt.Select(String.Format("MCPLoginId='{0}'", 
                Api.UnquoteSql(Globals.SessionIdValue)));

            // If the own row is missing, the method returns quietly, with no file and no process.
            if (aRows.Length == 0)
            {
                return;
            }

            string sTarget = (Api.CleanRep(aRows[0]["MCPDisplayName"].ToString()) + "\\" + 
                Api.CleanRep(aRows[0]["MCPenvironment"].ToString()));

            StringBuilder sb = new StringBuilder();
            sb.AppendLine(sTarget);
            // The invariant culture fixes the format regardless of regional settings, for example
            // 05/03/2024 14:07:09.
            sb.AppendLine(DateTime.Now.ToString(@"dd/MM/yyyy HH:mm:ss", System.Globalization.DateTimeFormatInfo.InvariantInfo));

            // In all-rows mode a row is added only if MCProot is false, MCPstarted is false, the
            // name is neither "_" nor "MER", and MCPIpAddress is not Globals.SessionIdValue.
            if (bAllRows)
            {
                bool mySelected = false;
                foreach (DataRow rw in dt.Rows)
                {
                    // Only other, active, non-root sessions with a regular name
                    if (!Convert.ToBoolean(rw["MCProot"]))
                    {
                        string sRootName = rw["MCPDisplayName"].ToString();
                        if (!Convert.ToBoolean(rw["MCPstarted"]))
                        {
                            if (sRootName != "_")
                            {
                                if (sRootName != "MER")
                                {
                                    if (rw["MCPIpAddress"].ToString() != Globals.SessionIdValue)
                                    {
                                        sb.AppendLine(Api.CleanRep(rw["MCPDisplayName"].ToString()) + "\\" + 
                                            Api.CleanRep(rw["MCPenvironment"].ToString()));
                                        
                                        mySelected = true;
                                    }
                                }
                            }
                        }
                    }
                }

                // If no row passed the filter, the method returns before anything is written.
                if (!mySelected)
                    return;
            }
            else
            {
                // Single mode takes the grid's CurrentRow, so a current row must exist.
                sb.AppendLine(Api.CleanRep(((DataGridView)this.dgvSessions).CurrentRow
                    .Cells["MCPDisplayName"].Value.ToString()) + "\\" + 
                    Api.CleanRep(((DataGridView)this.dgvSessions).CurrentRow
                    .Cells["MCPenvironment"].Value.ToString()));
            }

            sb.AppendLine("");
            sb.AppendLine("");

            // The file is written in full before the process starts, so the messenger can read its
            // path at once.
            string fileMessages = Api.TmpFilename();
            Api.StrToFile(sb.ToString(), fileMessages);

            // If the executable is missing, the temp file is still written, but nothing is
            // launched and no error is shown.
            if (File.Exists(Globals.MainDirectory + @"\MercatorMsgNet.exe"))
            {
                Process prcinstall = new Process();
                prcinstall.StartInfo = new ProcessStartInfo(Globals.MainDirectory + @"\MercatorMsgNet.exe",
                    Globals.Langue.ToString() + @" """ + sTarget + @""" """ +
                    fileMessages + @""" """ + Globals.RepDataValue + @"""");

                prcinstall.StartInfo.WorkingDirectory = Globals.MainDirectory;
                // Must be true for the Exited event to fire.
                prcinstall.EnableRaisingEvents = true;

                prcinstall.Exited += new EventHandler(_Divers.OnViewerProcessExited);
                bool ret = prcinstall.Start();
            }
        }

        /// <summary>
        /// Opens a mail form addressed to the chosen sessions. The sender is taken from the own row
        /// as in the messenger path, but here the values are not passed through Api.CleanRep.
        /// </summary>
        private void SendMessageWithMailForm(bool bAllRows)
        {
            DataTable dt = (DataTable)dgvSessions.DataSource;

            DataRow[] aRows = dt.Select(String.Format("MCPLoginId='{0}'", 
                Api.UnquoteSql(Globals.SessionIdValue)));

            if (aRows.Length == 0)
            {
                return;
            }

            string sSender = aRows[0]["MCPDisplayName"].ToString() + "\\" + 
                aRows[0]["MCPenvironment"].ToString();

            List<string> targets = new List<string>();

            if (bAllRows)
            {
                bool mySelected = false;
                foreach (DataRow rw in dt.Rows)
                {
                    // Unlike the messenger path, all-rows mode here keeps only rows whose MCProot
                    // is true. The other checks are the same.
                    if (Convert.ToBoolean(rw["MCProot"]))
                    {
                        string sRootName = rw["MCPDisplayName"].ToString();
                        if (!Convert.ToBoolean(rw["MCPstarted"]))
                        {
                            if (sRootName != "_")
                            {
                                if (sRootName != "MER")
                                {
                                    if (rw["MCPIpAddress"].ToString() != Globals.SessionIdValue)
                                    {
                                        targets.Add(rw["MCPDisplayName"].ToString() + "\\" + 
                                            rw["MCPenvironment"].ToString());

                                        mySelected = true;
                                    }
                                }
                            }
                        }
                    }
                }

                // If no row qualifies, no mail form is opened.
                if (!mySelected)
                    return;
            }
            else
            {
                // Single mode uses the current row as the one target, for example "User1\ENV".
                targets.Add(((DataGridView)this.dgvSessions).CurrentRow
                    .Cells["MCPDisplayName"].Value.ToString() + "\\" + 
                    ((DataGridView)this.dgvSessions).CurrentRow
                    .Cells["MCPenvironment"].Value.ToString());
            }

            // The form gets the sender, the target array and empty or minimum values for the other
            // arguments. It is shown modeless, owned by Globals.ScreenWindow.
            MMailForm mailForm = new MMailForm(sSender, null, targets.ToArray(), "", DateTime.MinValue);
            mailForm.Show(Globals.ScreenWindow);
        }

        #endregion
    }
}
