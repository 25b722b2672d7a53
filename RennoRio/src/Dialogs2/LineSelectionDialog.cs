/*
 * Checks which documents tied to the current billing client are locked and asks the user how to go
 * on. ResolveDocumentLock runs a lock-check procedure and a read of its temporary table in one SQL
 * batch. It then drops every row that matches a document already open in a billing form of this
 * process. If rows remain, it shows this dialog with them and writes the user's choice into the
 * engine's PIEDS row as DocLockIdent and CanReactive. The dialog binds the table to its grid in
 * Load and formats two numeric columns by each row's type.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using MercatorApi;
using RennoRio;
using RennoRio.Engine.Gescom;
using RennoRio.GridPro;

namespace Dialogs2
{
    internal class LineSelectionDialog : RennoRio._BaseClasses.BaseForm2007
    {
        #region Variables
        /// <summary>
        /// Table of lock rows handed in by the constructor; it is bound to the grid only when the
        /// form loads.
        /// </summary>
        private DataTable _oDocs;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Hides Form.CancelButton with a public field; InitializeComponent sets base.CancelButton
        /// separately so that Escape still maps to this button.
        /// </summary>
        public new DevComponents.DotNetBar.ButtonX CancelButton;
        public DevComponents.DotNetBar.ButtonX YesButton;
        private DevComponents.DotNetBar.PanelEx _panel;
        private System.Windows.Forms.PictureBox _pcbWang;
        public DevComponents.DotNetBar.ButtonX NoButton;
        /// <summary>
        /// Grid that shows the rows; after ShowDialog returns, ResolveDocumentLock reads its
        /// CurrentRow to get the chosen document.
        /// </summary>
        private RennoRio.GridPro.DataGridViewXPro _grdDocLock;
        #endregion

        #region Constructor
        /// <summary>
        /// The table is stored before InitializeComponent runs, but binding waits for Load; the
        /// button captions come from Api.Iif_langue by the codes 2, 3 and 1.
        /// </summary>
        public LineSelectionDialog(DataTable oDocs)
        {
            _oDocs = oDocs;
            InitializeComponent();
            _pcbWang.Image = RennoRio._Divers.GetSystemImageQuestion();
            RennoRio._Divers.ChangeForeColor(_panel);
            _panel.Text = RennoRio._Divers.Iif_langue(Globals.Langue, "Les documents suivants ne sont pas actuellement disponibles à la modification", "The following documents are not available for modification", "空配置箱");
            YesButton.Text = Api.Iif_langue(Globals.Langue, 2);
            NoButton.Text = Api.Iif_langue(Globals.Langue, 3);
            CancelButton.Text = Api.Iif_langue(Globals.Langue, 1);
        }
        #endregion

        #region Evennements système
        private void LineSelectionDialog_Load(Object oSender, EventArgs eArgs)
        {
            // With auto-generation off, only the columns added below appear; any other column of
            // the table stays unshown.
            _grdDocLock.AutoGenerateColumns = false;
            _grdDocLock.AllowRupture = false;
            _grdDocLock.AllowFilter = false;
            _grdDocLock.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            _grdDocLock.DataSource = _oDocs;

            _grdDocLock.Columns.Add("Serie", RennoRio._Divers.Iif_langue(Globals.Langue, "N° Doc.", "Document No.", "Document No."));
            _grdDocLock.Columns["Serie"].Width = 50;
            _grdDocLock.Columns["Serie"].DataPropertyName = "Serie";
            _grdDocLock.Columns.Add("NumBill", RennoRio._Divers.Iif_langue(Globals.Langue, "Série", "Série", "Módulo"));
            _grdDocLock.Columns["NumBill"].Width = 75;
            _grdDocLock.Columns["NumBill"].DataPropertyName = "NumBill";
            _grdDocLock.Columns["NumBill"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            _grdDocLock.Columns.Add("DateBill", RennoRio._Divers.Iif_langue(Globals.Langue, "Date", "Date", "Date"));
            _grdDocLock.Columns["DateBill"].Width = 68;
            _grdDocLock.Columns["DateBill"].DataPropertyName = "DateBill";
            // Api.Iif picks the "D" or "d" date pattern from DateMdyFlag.
            _grdDocLock.Columns["DateBill"].DefaultCellStyle.Format = Api.Iif(Globals.DateMdyFlag, "D", "d");
            _grdDocLock.Columns.Add("NameHoster", RennoRio._Divers.Iif_langue(Globals.Langue, "Utilisateur", "Utilisateur", "Username"));
            _grdDocLock.Columns["NameHoster"].Width = 149;
            _grdDocLock.Columns["NameHoster"].DataPropertyName = "NameHoster";
            _grdDocLock.Columns.Add("BillingTypeLib_vhExp", RennoRio._Divers.Iif_langue(Globals.Langue, "Exp", "Exp.Dolar%", "Exp"));
            _grdDocLock.Columns["BillingTypeLib_vhExp"].Width = 73;
            _grdDocLock.Columns["BillingTypeLib_vhExp"].DataPropertyName = "BillingTypeLib_vhExp";
            _grdDocLock.Columns["BillingTypeLib_vhExp"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            _grdDocLock.Columns.Add("BillingTypeLib_vhNumberSeparations", RennoRio._Divers.Iif_langue(Globals.Langue, "Nb tirage","Threads" , "División D√ça"));
            _grdDocLock.Columns["BillingTypeLib_vhNumberSeparations"].Width = 73;
            _grdDocLock.Columns["BillingTypeLib_vhNumberSeparations"].DataPropertyName = "BillingTypeLib_vhNumberSeparations";
            _grdDocLock.Columns["BillingTypeLib_vhNumberSeparations"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            _grdDocLock.Columns.Add("", "");
            _grdDocLock.Columns[""].Width = 32;
            _grdDocLock.Columns[""].DataPropertyName = "TodoLock"; 
            // CodeHoster and BillingTypeLib_vhTypeBill are bound but hidden: the Yes branch reads
            // CodeHoster, and the cell formatter reads the type.
            _grdDocLock.Columns.Add("CodeHoster", "");
            _grdDocLock.Columns["CodeHoster"].DataPropertyName = "CodeHoster";
            _grdDocLock.Columns["CodeHoster"].Visible = false;
            _grdDocLock.Columns.Add("BillingTypeLib_vhTypeBill", "");
            _grdDocLock.Columns["BillingTypeLib_vhTypeBill"].DataPropertyName = "BillingTypeLib_vhTypeBill";
            _grdDocLock.Columns["BillingTypeLib_vhTypeBill"].Visible = false;
            _grdDocLock.CellFormatting += new DataGridViewCellFormattingEventHandler(_grdDocLock_CellFormatting);
        }
        #region Fromatage de cellule
        /// <summary>
        /// Attached at the end of Load, so it only formats cells of the columns added there.
        /// </summary>
        private void _grdDocLock_CellFormatting(object oSender, DataGridViewCellFormattingEventArgs eArgs)
        {
            // Only the two numeric columns get a format that depends on the row; all other cells
            // keep their column format.
            if (_grdDocLock.Columns[eArgs.ColumnIndex].Name == "BillingTypeLib_vhExp" || _grdDocLock.Columns[eArgs.ColumnIndex].Name == "BillingTypeLib_vhNumberSeparations")
            {
                if (_grdDocLock.Rows[eArgs.RowIndex].Cells["BillingTypeLib_vhTypeBill"].Value != DBNull.Value)
                {
                    int iType = Convert.ToInt32(_grdDocLock.Rows[eArgs.RowIndex].Cells["BillingTypeLib_vhTypeBill"].Value);
                    // Builds the format from the row type, e.g. type 0 gives "N0" and type 2 gives
                    // "#,##0;-#,##0;#,##0;#,##0". A DBNull type leaves the default format.
                    eArgs.CellStyle.Format = Api.Iif(iType > 0, "#,##0;-#,##0", "N0") + Api.Replicate(";#,##0", iType);
                }
            }    
        }
        #endregion
        #endregion

        #region Method
        #region ResolveDocumentLock
        /// <summary>
        /// Returns true when no other lock stands in the way or when the user picks Yes or No;
        /// returns false on a failed query, a refused current document, Cancel, or no selected row.
        /// </summary>
        internal static Boolean ResolveDocumentLock(RennoRio.Engine.Gescom.BillingEngine oBillingEngine)
        {
            // Single quotes are doubled inside the literals. The user name is added only when it
            // is non-empty, and the comma before the client IP only when both are present.
            String strSQL = "EXEC #P_LockDocVerif " 
                          + (Globals.CurrentUser["NameUser"].ToString() != "" ? "'" + Globals.CurrentUser["NameUser"].ToString().Replace("'", "''") + "'": "")
                          + (Globals.ParamsMap["IpClient"] != "" ? (Globals.CurrentUser["NameUser"].ToString() != "" ? "," : "") + "'" + (Globals.ParamsMap["IpClient"] + "").Replace("'", "''") + "'": "");
            // AppendSuffix changes strSQL by reference, and only for engines with TypeVA 0.
            if (oBillingEngine.TypeVA == 0)
            {
                RennoRio.Forms.Param.ParamSequencesForm.AppendSuffix(ref strSQL);
            }
            if (oBillingEngine.AutoInstallmentAvaible)
            {
                strSQL += ", 1";
            }

            // The procedure call and the SELECT run as one batch, so the temporary table is read
            // in the same call, sorted by LineId.
            strSQL += " SELECT * FROM #TMP_LOCK_DOC ORDER BY LineId";
            DataSet dstTest;

            dstTest = Api.Zselect(Globals.RepDataValue, strSQL,
                                    new MercatorSqlParam("@Idn", oBillingEngine.PIEDS["IDClient"].ToString(), SqlDbType.Char));
            // A null DataSet ends the check with false, and no dialog is shown.
            if (dstTest == null)
                return false;  
            Api.TrimDataTable(dstTest.Tables[0]);
            //Retire ceux trouvés dans le documents en cours
            foreach (DataRow dr in dstTest.Tables[0].Rows)
            {
                // Builds the same identity an open billing form keeps, e.g. Nbr "7", Serie "A",
                // NumBill "123" gives "7" plus 9 spaces, "A" plus 4 spaces, then 7 spaces and
                // "123", 25 characters in all.
                String IDDoc = dr["Nbr"].ToString().PadRight(10) + dr["Serie"].ToString().PadRight(5) + dr["NumBill"].ToString().PadLeft(10);
                foreach(Form frmCourant in System.Windows.Forms.Application.OpenForms) 
                {
                    if (frmCourant is RennoRio.Forms.Billing.BillingForm)
                    {
                        RennoRio.Forms.Billing.BillingForm frmBilling = (RennoRio.Forms.Billing.BillingForm)frmCourant;
                        // Only open billing forms in Mode 0 whose engine has TypeVA 0 can clear a
                        // row; the first match marks it and stops the inner loop.
                        if (frmBilling.Mode == 0)
                        {
                            if (frmBilling.BillingEngine.TypeVA == 0) 
                            {
                                if (frmBilling.BillingEngine.DocLockIdent == IDDoc)
                                {
                                    dr["TodoLock"] = false;
                                    break;
                                }
                            }                           
                        }
                    }
                }
            }

            foreach( DataRow dr in dstTest.Tables[0].Select("TodoLock=false"))
            {
                dstTest.Tables[0].Rows.Remove(dr);
            }

            if (dstTest.Tables[0].Rows.Count == 0)
            {
                return true;
            }
            else
            {
                // DocLockIdent is read as 1 character for Exp, 5 for Serie and 10 for NumBill,
                // e.g. "E" + "A    " + "       123"; a value shorter than 16 skips this check and
                // goes straight to the dialog.
                String strDoc = oBillingEngine.PIEDS["DocLockIdent"].ToString();
                if (strDoc.Length >= 16)
                {
                    String strExp   = strDoc.Substring(0, 1);
                    String strSerie = strDoc.Substring(1, 5);
                    String strNum   = strDoc.Substring(6,10);

                    System.Data.DataRow[] Exist = dstTest.Tables[0].Select(string.Format("BillingTypeLib_vhExp='{0}' and Serie='{1}' and NumBill='{2}'", strExp, Api.UnquoteSql(strSerie), strNum));
                    // If the current document is not among the remaining rows, the user gets a
                    // stop message and the method returns false without showing the dialog.
                    if (Exist.Length == 0)
                    {
                        RennoRio.Dialogs.Stop(RennoRio._Divers.Iif_langue(Globals.Langue, "Vous ne pouvez pas modifier le document en cours", "You can not change the current document", "萨拉·奥克剂量产品塔戈斯的诺斯产品"));
                        return false;
                    }

                }
                //Demande si on peut continuer avec d'autres documents
                using (LineSelectionDialog fDlg = new LineSelectionDialog(dstTest.Tables[0]))
                {
                    fDlg.ShowDialog(Globals.ScreenWindow);
                   
                    // Cancel comes from the Cancel button, from Escape, or from closing the
                    // window.
                    if (fDlg.DialogResult == System.Windows.Forms.DialogResult.Cancel || fDlg._grdDocLock.CurrentRow == null)
                    {
                        return false;
                    }

                    if (fDlg.DialogResult == System.Windows.Forms.DialogResult.Yes)
                    {
                        // Builds the new DocLockIdent from CodeHoster, Serie padded to 5, NumBill
                        // padded to 10, and then "2"; e.g. "X", "A", "123" gives "X" + "A    " + "
                        // 123" + "2".
                        Api.SmartReplace(oBillingEngine.PIEDS, "DocLockIdent", ((fDlg._grdDocLock.CurrentRow.Cells["CodeHoster"].Value.ToString() + fDlg._grdDocLock.CurrentRow.Cells["Serie"].Value.ToString().PadRight(5) + fDlg._grdDocLock.CurrentRow.Cells["NumBill"].Value.ToString().PadLeft(10)) + "2"));
                        Api.SmartReplace(oBillingEngine.PIEDS, "CanReactive", (int)1);
                        return true;
                    }

                    // No clears DocLockIdent and sets CanReactive to 0, but still returns true.
                    if (fDlg.DialogResult == System.Windows.Forms.DialogResult.No)
                    {
                        Api.SmartReplace(oBillingEngine.PIEDS, "DocLockIdent", "");
                        Api.SmartReplace(oBillingEngine.PIEDS, "CanReactive", (int)0);
                        return true;
                    }
                }
            }
            // Reached only if the dialog ends with a result other than Yes, No or Cancel.
            return false;
        }
        #endregion

        #region Dispose
        /// <summary>
        /// Releases the components container that InitializeComponent creates and hands to the
        /// grid.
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
        #endregion

        #region InitializeComponent
        /// <summary>
        /// Each button's DialogResult is what ShowDialog returns; AcceptButton makes Enter choose
        /// Yes.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle oHeaderStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle oCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            CancelButton = new DevComponents.DotNetBar.ButtonX();
            YesButton = new DevComponents.DotNetBar.ButtonX();
            _panel = new DevComponents.DotNetBar.PanelEx();
            _pcbWang = new System.Windows.Forms.PictureBox();
            _grdDocLock = new RennoRio.GridPro.DataGridViewXPro(components);
            NoButton = new DevComponents.DotNetBar.ButtonX();
            ((System.ComponentModel.ISupportInitialize)_pcbWang).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_grdDocLock).BeginInit();
            SuspendLayout();
            // 
            // CancelButton
            // 
            CancelButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            CancelButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            CancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            CancelButton.Location = new System.Drawing.Point(425, 336);
            CancelButton.Name = "CancelButton";
            CancelButton.Size = new System.Drawing.Size(77, 24);
            CancelButton.TabIndex = 4;
            CancelButton.Text = "Cancel";
            // 
            // YesButton
            // 
            YesButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            YesButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            YesButton.DialogResult = System.Windows.Forms.DialogResult.Yes;
            YesButton.Location = new System.Drawing.Point(259, 336);
            YesButton.Name = "YesButton";
            YesButton.Size = new System.Drawing.Size(77, 24);
            YesButton.TabIndex = 2;
            YesButton.Text = "Yes";
            // 
            // _panel
            // 
            _panel.AntiAlias = false;
            _panel.CanvasColor = System.Drawing.SystemColors.Control;
            _panel.Location = new System.Drawing.Point(55, 19);
            _panel.Name = "_panel";
            _panel.Size = new System.Drawing.Size(433, 36);
            _panel.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            _panel.Style.BorderWidth = 0;
            _panel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            _panel.Style.GradientAngle = 90;
            _panel.Style.LineAlignment = System.Drawing.StringAlignment.Near;
            _panel.Style.WordWrap = true;
            _panel.TabIndex = 0;
            // 
            // _pcbWang
            // 
            _pcbWang.BackColor = System.Drawing.Color.Transparent;
            _pcbWang.Location = new System.Drawing.Point(12, 12);
            _pcbWang.Name = "_pcbWang";
            _pcbWang.Size = new System.Drawing.Size(32, 32);
            _pcbWang.TabIndex = 31;
            _pcbWang.TabStop = false;
            // 
            // _grdDocLock
            // 
            _grdDocLock.AllowUserToAddRows = false;
            _grdDocLock.AllowUserToDeleteRows = false;
            _grdDocLock.AllowUserToOrderColumns = true;
            _grdDocLock.AutoEnterPressedIgnoredColumns = null;
            _grdDocLock.BackgroundColor = System.Drawing.Color.White;
            oHeaderStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            oHeaderStyle.BackColor = System.Drawing.SystemColors.Control;
            oHeaderStyle.Font = new System.Drawing.Font("Tahoma", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0);
            oHeaderStyle.ForeColor = System.Drawing.SystemColors.WindowText;
            oHeaderStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            oHeaderStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            oHeaderStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            _grdDocLock.ColumnHeadersDefaultCellStyle = oHeaderStyle;
            _grdDocLock.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            _grdDocLock.ColumnWhereEnterSimulatesClick = null;
            oCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            oCellStyle.BackColor = System.Drawing.SystemColors.Window;
            oCellStyle.Font = new System.Drawing.Font("Tahoma", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0);
            oCellStyle.ForeColor = System.Drawing.SystemColors.ControlText;
            oCellStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            oCellStyle.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            oCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            _grdDocLock.DefaultCellStyle = oCellStyle;
            _grdDocLock.GridColor = System.Drawing.Color.FromArgb(208, 215, 229);
            _grdDocLock.Location = new System.Drawing.Point(89, 61);
            _grdDocLock.MultiSelect = false;
            _grdDocLock.Name = "_grdDocLock";
            _grdDocLock.PrefUserName = null;
            _grdDocLock.Size = new System.Drawing.Size(617, 250);
            _grdDocLock.TabIndex = 1;
            // 
            // NoButton
            // 
            NoButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            NoButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            NoButton.DialogResult = System.Windows.Forms.DialogResult.No;
            NoButton.Location = new System.Drawing.Point(342, 336);
            NoButton.Name = "NoButton";
            NoButton.Size = new System.Drawing.Size(77, 24);
            NoButton.TabIndex = 3;
            NoButton.Text = "No";
            // 
            // LineSelectionDialog
            // 
            AcceptButton = YesButton;
            AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            base.CancelButton = CancelButton;
            ClientSize = new System.Drawing.Size(745, 372);
            Controls.Add(NoButton);
            Controls.Add(_grdDocLock);
            Controls.Add(CancelButton);
            Controls.Add(YesButton);
            Controls.Add(_panel);
            Controls.Add(_pcbWang);
            DoubleBuffered = true;
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            Name = "LineSelectionDialog";
            ShowIcon = false;
            Load += new System.EventHandler(LineSelectionDialog_Load);
            ((System.ComponentModel.ISupportInitialize)_pcbWang).EndInit();
            ((System.ComponentModel.ISupportInitialize)_grdDocLock).EndInit();
            ResumeLayout(false);
        }
        #endregion

#endregion
    }
}
