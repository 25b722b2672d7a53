/*
 * Fills and drives the two session grids of this form. RefreshDataSession and
 * RefreshDataOtherSessions each run a pooled SQL query against Globals.RepDataValue, trim the
 * result table and rebind their grid with hand-built columns. The other-environments grid is
 * loaded only when its tab is selected. CellFormatting reads hidden columns of each row to style
 * it and to enable or disable the two button cells. CellSuperClick acts on a button only when
 * formatting left it enabled. Both handlers find cells by the column names set here, so a refresh
 * must build the columns before any formatting or click runs.
 */
namespace RennoRio.Forms.Other
{
    using System;
    
    using System.Data;
    using System.Text;
	using System.Data.SqlClient;
	using System.Drawing;
    using System.Management;
	using System.Windows.Forms;
	using RennoRio.GridPro;
	using RennoRio._BaseClasses;
	using RennoRio.Interfaces;
    using MercatorApi;
    using Dialogs2;
    
    public partial class InfoSessionsForm : BaseForm, IExternalForm
    {	
        /// <summary>
        /// Loads the sessions of other environments into dgvOtherEnvSessions. It is called by
        /// tcGeneral_Selecting with null arguments and is also wired as the Click handler of that
        /// grid's Refresh menu item, so it must not use sender or e.
        /// </summary>
        private void RefreshDataOtherSessions(object sender, EventArgs e)
        {
            string MyCmd = StringPool.GetString(1448840);

            // The database name is bound as a parameter. Here it is not given an explicit SQL
            // type, unlike the Char parameter in RefreshDataSession.
            DataSet ds = Api.Zselect(Globals.RepDataValue, MyCmd,
                new MercatorSqlParam(StringPool.GetString(1448521), Globals.DatabaseNameValue));
			// On a null result the grid keeps its previous binding. If this was the first load,
			// DataSource stays null, so selecting the tab again retries the query.
			if (ds == null) return;

            // Trims the values in the table before they are bound, so the grid never shows padded
            // text.
            Api.TrimDataTable(ds.Tables[0]);

            // Auto-generation is turned off before DataSource is set, so binding does not add one
            // column per table field. Columns.Clear then drops the columns left by an earlier
            // refresh. Without it, every refresh would append another full set of seven columns.
            this.dgvOtherEnvSessions.AutoGenerateColumns = false;
            this.dgvOtherEnvSessions.DataSource = ds.Tables[0];
            this.dgvOtherEnvSessions.Columns.Clear();

            int iCol = 0;

            // Each column is added under a name equal to its DataPropertyName, so cells can be
            // looked up by the same key as the table field. The width is given in pixels.
            iCol = this.dgvOtherEnvSessions.Columns.Add("MCPProcessId", "Number");
            this.dgvOtherEnvSessions.Columns[iCol].Width = 40;
            this.dgvOtherEnvSessions.Columns[iCol].DataPropertyName = "MCPProcessId";

            // The remaining six columns take their name, header and bound field from StringPool
            // entries. The name and the DataPropertyName come from the same entry, which keeps
            // them in step.
            iCol = this.dgvOtherEnvSessions.Columns.Add(StringPool.GetString(1450612), StringPool.GetString(1450625));
            this.dgvOtherEnvSessions.Columns[iCol].Width = 120;
            this.dgvOtherEnvSessions.Columns[iCol].DataPropertyName = StringPool.GetString(1450612);

            iCol = this.dgvOtherEnvSessions.Columns.Add(StringPool.GetString(9782), StringPool.GetString(720935));
            this.dgvOtherEnvSessions.Columns[iCol].Width = 30;
            this.dgvOtherEnvSessions.Columns[iCol].DataPropertyName = StringPool.GetString(9782);

            iCol = this.dgvOtherEnvSessions.Columns.Add(StringPool.GetString(561772), StringPool.GetString(721199));
            this.dgvOtherEnvSessions.Columns[iCol].Width = 40;
            this.dgvOtherEnvSessions.Columns[iCol].DataPropertyName = StringPool.GetString(561772);

            iCol = this.dgvOtherEnvSessions.Columns.Add(StringPool.GetString(586599), StringPool.GetString(1450638));
            this.dgvOtherEnvSessions.Columns[iCol].Width = 50;
            this.dgvOtherEnvSessions.Columns[iCol].DataPropertyName = StringPool.GetString(586599);

            iCol = this.dgvOtherEnvSessions.Columns.Add(StringPool.GetString(1450651), StringPool.GetString(1450660));
            this.dgvOtherEnvSessions.Columns[iCol].Width = 180;
            this.dgvOtherEnvSessions.Columns[iCol].DataPropertyName = StringPool.GetString(1450651);

            iCol = this.dgvOtherEnvSessions.Columns.Add(StringPool.GetString(1450671), StringPool.GetString(1450688));
            this.dgvOtherEnvSessions.Columns[iCol].Width = 120;
            this.dgvOtherEnvSessions.Columns[iCol].DataPropertyName = StringPool.GetString(1450671);
        }

        /// <summary>
        /// Rebuilds dgvSessions from a fresh query. It runs on form load, from the Refresh menu
        /// item and after a successful chat command. The columns made here, including the hidden
        /// ones, are what CellFormatting, CellSuperClick and the send methods read by name.
        /// </summary>
        private void RefreshDataSession(object sender, System.EventArgs e)
        {
            string MyCmd = StringPool.GetString(1447229);
            // The middle of the query depends on the server kind. One pooled fragment is used on
            // SQL Azure and another elsewhere, and both follow the same leading fragment.
            if (!Globals.IsSqlAzureFlag)
            {
                MyCmd += StringPool.GetString(1447330);
            }
            else
            {
                MyCmd += StringPool.GetString(1447670);
            }
            // The query is completed by joining a fragment, the value that Globals.HelperInstance
            // returns for a pooled key, and a closing fragment. That value becomes part of the SQL
            // text itself, not a parameter.
            MyCmd = string.Concat(MyCmd, StringPool.GetString(34756), Globals.HelperInstance[StringPool.GetString(1447970)], StringPool.GetString(1447987));

            // The database name is sent as a Char parameter whose length is the name's own length.
            // For example, a 6-character name gives Char(6), so it is never padded or cut.
            DataSet ds = Api.Zselect(Globals.RepDataValue, MyCmd,
                new MercatorSqlParam(StringPool.GetString(1448521), Globals.DatabaseNameValue, SqlDbType.Char, Globals.DatabaseNameValue.Length));
			// A null DataSet leaves the grid as it was, with its old columns and rows.
			if (ds == null) return;

			Api.TrimDataTable(ds.Tables[0]);

			this.dgvSessions.AutoGenerateColumns = false;
            this.dgvSessions.DataSource = ds.Tables[0];
            this.dgvSessions.Columns.Clear();

            int iCol = 0;
            
            // A single variable serves both button columns, but a new column object is created for
            // each. Adding the same instance twice would fail.
            DataGridViewHidableButtonXColumn buttonMessager;

            // Col 1
            iCol = ((DataGridView)this.dgvSessions).Columns.Add("MCPProcessId", "Number");
            ((DataGridView)this.dgvSessions).Columns[iCol].Width = 40;
			((DataGridView)this.dgvSessions).Columns[iCol].DataPropertyName = "MCPProcessId";

            // Col 2
            iCol = ((DataGridView)this.dgvSessions).Columns.Add("MCPDisplayName", 
                _Divers.Iif_langue(Globals.Langue,"Full Name","Full Name","Nom complet"));
                
            ((DataGridView)this.dgvSessions).Columns[iCol].Width = 120;
            
			((DataGridView)this.dgvSessions).Columns[iCol].DataPropertyName = "MCPDisplayName";

            // Col 3
            iCol = ((DataGridView)this.dgvSessions).Columns.Add("MCPLoginId", 
                _Divers.Iif_langue(Globals.Langue,"User Name","User Name","Identifiant"));

            ((DataGridView)this.dgvSessions).Columns[iCol].Width = 170;
            
			((DataGridView)this.dgvSessions).Columns[iCol].DataPropertyName = "MCPLoginId";

            // Col 4
            iCol = ((DataGridView)this.dgvSessions).Columns.Add("MCPLoginMessage", "Message");
            ((DataGridView)this.dgvSessions).Columns[iCol].Width = 90;

            ((DataGridView)this.dgvSessions).Columns[iCol].DataPropertyName = "MCPLoginMessage";

            // Col 5
            iCol = ((DataGridView)this.dgvSessions).Columns.Add("MCPStartDate", "");
            ((DataGridView)this.dgvSessions).Columns[iCol].Width = 105;

            ((DataGridView)this.dgvSessions).Columns[iCol].DataPropertyName = "MCPStartDate";
            
			// Col 6 send message
            buttonMessager = new DataGridViewHidableButtonXColumn();
            // CellFormatting and CellSuperClick recognise this column by this exact name. Renaming
            // it here alone would leave the button permanently active and unhandled.
            buttonMessager.Name = "dgvColBtn_SendMessage";
            buttonMessager.Image = Resources2.mail;
            buttonMessager.Width = 34;
            buttonMessager.HeaderText = "";
            iCol = ((DataGridView)this.dgvSessions).Columns.Add(buttonMessager);
            
            // Col 7 Chat with
            buttonMessager = new DataGridViewHidableButtonXColumn();
            // This is the chat button column. It is matched by name in the same way as the send
            // column.
            buttonMessager.Name = "dgvColBtn_ChatWith";
            buttonMessager.Image = Resources2.mailnotify;
            buttonMessager.Width = 34;
            buttonMessager.HeaderText = "";
            iCol = ((DataGridView)this.dgvSessions).Columns.Add(buttonMessager);
            
            // Col started
            iCol = ((DataGridView)this.dgvSessions).Columns.Add("MCPstarted", "MCPstarted");
            ((DataGridView)this.dgvSessions).Columns[iCol].Visible = false;
			((DataGridView)this.dgvSessions).Columns[iCol].DataPropertyName = "MCPstarted";

            // Col Computer name
            iCol = ((DataGridView)this.dgvSessions).Columns.Add("MCPIpAddress", "MCPIpAddress");
            ((DataGridView)this.dgvSessions).Columns[iCol].Visible = false;
            ((DataGridView)this.dgvSessions).Columns[iCol].DataPropertyName = "MCPIpAddress";

            // Col Environment name
            iCol = ((DataGridView)this.dgvSessions).Columns.Add("MCPenvironment", "MCPenvironment");
            ((DataGridView)this.dgvSessions).Columns[iCol].Visible = false;
            ((DataGridView)this.dgvSessions).Columns[iCol].DataPropertyName = "MCPenvironment";            

            // Col 8 ADMIN
            iCol = ((DataGridView)this.dgvSessions).Columns.Add("MCProot", "MCProot");
            ((DataGridView)this.dgvSessions).Columns[iCol].Visible = false;
			((DataGridView)this.dgvSessions).Columns[iCol].DataPropertyName = "MCProot";
        }
        
        /// <summary>
        /// Formatage des cellules du datagrid
        /// </summary>
        /// <remarks>
        /// Permet de styliser les cellules du datagrid pour indiquer les sessions arrêtées, sa propre session et l'état des boutons
        /// </remarks>
        private void dgvXPro1_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // Header cells (index -1) are skipped. Every other cell, data or button, goes through
            // the row checks below.
            if (e.RowIndex > -1)
            {
                if (e.ColumnIndex > -1)
                {
                    // These three reads assume the hidden MCPstarted, MCPDisplayName and
                    // MCPIpAddress columns exist on every row. A DBNull in MCPstarted would make
                    // Convert.ToBoolean throw.
                    bool bStarted = Convert.ToBoolean(((DataGridView)this.dgvSessions).Rows[e.RowIndex].Cells["MCPstarted"].Value);
                    // The display name is also tested below: "_" or a leading "-" disables both
                    // buttons for the row.
                    string bMsg = ((DataGridView)this.dgvSessions).Rows[e.RowIndex].Cells["MCPDisplayName"].Value.ToString();
                    string bMyEnv = ((DataGridView)this.dgvSessions).Rows[e.RowIndex].Cells["MCPIpAddress"].Value.ToString();

                    // Sessions stopées
                    if (bStarted)
                    {
                        // A new Font is built from the current cell font, so size and family stay
                        // the same and only the strikeout is added. It applies to every cell of a
                        // row whose MCPstarted is true.
                        e.CellStyle.Font = new Font(e.CellStyle.Font, FontStyle.Strikeout);
                    }

                    // Me signaler sa propre session
                    if (bMyEnv == Globals.SessionIdValue)
                    {
                        // A row whose MCPIpAddress equals Globals.SessionIdValue is painted red.
                        // The same test later disables both buttons on that row.
                        e.CellStyle.ForeColor = Color.Red;
                    }

                    // Colonne bouton 'mail'
                    if (((DataGridView)this.dgvSessions).Columns[e.ColumnIndex].Name == "dgvColBtn_SendMessage")
                    {
                        // The cast assumes this column holds DataGridViewHidableButtonXCell cells,
                        // which holds because RefreshDataSession adds it as a
                        // DataGridViewHidableButtonXColumn.
                        DataGridViewHidableButtonXCell myCell = (DataGridViewHidableButtonXCell)
                            ((DataGridView)this.dgvSessions).Rows[e.RowIndex].Cells[e.ColumnIndex];

                        // The send button is enabled only if every check passes. _myMsgSession
                        // must be positive, the row must not be started, the name must not be "_"
                        // or start with "-", and the row must not be the own session. In addition,
                        // Globals.IsMajuroFlag must equal the row's MCProot. Any failed check sets
                        // Disable to true.
                        if (this._myMsgSession > 0)
                        {
                            if (!bStarted)
                            {
                                if (bMsg != "_")
                                {
                                    if (!bMsg.StartsWith("-"))
                                    {
                                        if (bMyEnv != Globals.SessionIdValue)
                                        {
                                            // The root check allows, for example, a caller with
                                            // IsMajuroFlag false to message only rows with MCProot
                                            // false.
                                            if (!(Globals.IsMajuroFlag == Convert.ToBoolean(((DataGridView)this.dgvSessions).Rows[e.RowIndex].Cells["MCProot"].Value)))
                                                myCell.Disable = true;
                                            else
                                                myCell.Disable = false;
                                        }
                                        else
                                        {
                                            myCell.Disable = true;
                                        }
                                    }
                                    else
                                    {
                                        myCell.Disable = true;
                                    }
                                }
                                else
                                {
                                    myCell.Disable = true;
                                }
                            }
                            else
                            {
                                myCell.Disable = true;
                            }
                        }
                        else
                        {
                            myCell.Disable = true;
                        }
                        // Returns because this cell's column is already handled, so the
                        // chat-column test below is not needed.
                        return;
                    }

                    // Colonne bouton 'mailnotify'
                    if (((DataGridView)this.dgvSessions).Columns[e.ColumnIndex].Name == "dgvColBtn_ChatWith")
                    {
                        DataGridViewHidableButtonXCell myCell = (DataGridViewHidableButtonXCell)
                            ((DataGridView)this.dgvSessions).Rows[e.RowIndex].Cells[e.ColumnIndex];

                        // The chat button follows the same chain as the send button but uses
                        // _myChatSession and has no MCProot check.
                        if (this._myChatSession > 0)
                        {
                            if (!bStarted)
                            {
                                if (bMsg != "_")
                                {
                                    if (!bMsg.StartsWith("-"))
                                    {
                                        if (bMyEnv != Globals.SessionIdValue)
                                        {
                                            myCell.Disable = false;
                                        }
                                        else
                                        {
                                            myCell.Disable = true;
                                        }
                                    }
                                    else
                                    {
                                        myCell.Disable = true;
                                    }
                                }
                                else
                                {
                                    myCell.Disable = true;
                                }
                            }
                            else
                            {
                                myCell.Disable = true;
                            }
                        }
                        else
                        {
                            myCell.Disable = true;
                        }
                    }
                }
            }
        }
       
		/// <summary>
		/// Handles clicks on the two button columns. It relies on the Disable flag that
		/// CellFormatting last set on the clicked cell.
		/// </summary>
		private void dgvXPro1_CellSuperClick(object sender, DataGridViewCellEventArgs e)
		{
            if (e.RowIndex > -1)
            {
                if (e.ColumnIndex > -1)
                {
                    if (((DataGridView)this.dgvSessions).Columns[e.ColumnIndex].Name == "dgvColBtn_SendMessage")
                    {
                        DataGridViewHidableButtonXCell myCell = (DataGridViewHidableButtonXCell)
                            ((DataGridView)this.dgvSessions).Rows[e.RowIndex].Cells[e.ColumnIndex];

                        // A single-cell send uses false, so only the clicked row is addressed.
                        // SendMessageToSelectedUser reads dgvSessions.CurrentRow, not e.RowIndex.
                        if (!myCell.Disable)
                        {
                            SendMessageToSelectedUser(false);
                        }
                    }
                    else if (((DataGridView)this.dgvSessions).Columns[e.ColumnIndex].Name == "dgvColBtn_ChatWith")
                    {
						DataGridViewHidableButtonXCell myCell = (DataGridViewHidableButtonXCell)
                            ((DataGridView)this.dgvSessions).Rows[e.RowIndex].Cells[e.ColumnIndex];
                        
                        if (!myCell.Disable)
                        {
                            // The memo dialog opens with an empty default text.
                            string messageBody = Dialogs.AskMemo(
                                _Divers.Iif_langue(Globals.Langue, "Message to send", "Message to send", "Message à envoyer"), "");
                            
                            // If Api.IsNull gives an empty string, nothing is sent. This covers an
                            // empty or cancelled memo.
                            if (Api.IsNull(messageBody) == "") return;

                            // The target is the row's MCPLoginMessage, a backslash, then
                            // _myChatSession plus the row's MCPProcessId as a number. For example,
                            // with _myChatSession 1000 and process id 52, the target ends in
                            // "\1052".
                            string target = ((DataGridView)this.dgvSessions).Rows[e.RowIndex].Cells["MCPLoginMessage"].Value.ToString() + "\\" + 
                                Convert.ToString(_myChatSession + Convert.ToInt32(((DataGridView)this.dgvSessions).Rows[e.RowIndex].Cells["MCPProcessId"].Value));
                            
                            // The body starts with a newline, then "display name\machine name @
                            // environment value / message", then a newline and the indentation
                            // spaces kept by the verbatim string. Only the end of the user's text
                            // is trimmed.
                            string sBody = @"
" + Globals.CurrentUser["MCPDisplayName"].ToString() + "\\" +
System.Environment.MachineName + " @ " +
Api.GetEnv(@"MERCATOR_ETABLISSEMENT") + @" / " + (messageBody.TrimEnd()) + @"
                            ";
                            
                            // The reply is a string. Any error text sits between the two pooled
                            // markers.
                            string mySendInfo = Roaming.SendImmediateRequest(target, sBody);
                            // Takes the text between the two markers. An empty result counts as
                            // success and shows no dialog.
                            string myError = Api.StrExtract(mySendInfo, StringPool.GetString(836943), StringPool.GetString(836954));

                            if (myError != "")
                            {
                                Dialogs.Stop(myError);
                            }
                        }
                    }
                }
            }
		}

        #region TabTag Selecting
        
        /// <summary>
        /// Loads the other-environments grid only on the first selection of its tab, when
        /// DataSource is still null. Later selections keep the loaded data until the user picks
        /// Refresh.
        /// </summary>
        private void tcGeneral_Selecting(object sender, TabControlCancelEventArgs e)
        {
            if (e.TabPage == this.tpSessionsOtherEnvironments)
            {
                if (this.dgvOtherEnvSessions.DataSource == null)
                {
                    RefreshDataOtherSessions(null, null);
                }
            }
        }
        #endregion

        #region IExternalForm

        /// <summary>
        /// Explicit implementation that passes the interface call to Form.Close.
        /// </summary>
        void IExternalForm.Close()
        {
            this.Close();
        }

        /// <summary>
        /// Maps the interface's Name to the form's Control.Name.
        /// </summary>
        string IExternalForm.Name
        {
            get { return this.Name; }
            set { this.Name = value; }
        }

        #endregion
    }
}
