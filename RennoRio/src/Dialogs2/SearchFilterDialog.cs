using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Windows.Forms;
using RennoRio._BaseClasses;
using MercatorApi;

namespace Dialogs2
{
    internal class SearchFilterDialog : BaseForm2007
    {
        private DataTable _dtTransfert;
        private DataTable _dtAffiliation;

        internal DataRow[] MatchedRows;

        public SearchFilterDialog(DataTable dtTransfert, DataTable dtAffiliation)
        {
            this._dtTransfert = dtTransfert;
            this._dtAffiliation = dtAffiliation.Copy();

            InitializeComponent();

            cmdMakeAFilterClose.Text = MercatorApi.Api.Iif_langue(RennoRio.Globals.Langue, 1);
            pctIcon.Image = RennoRio._Divers.GetSystemImage(MessageBoxIcon.Question);
            paMakeAFilter.Text = RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, StringPool.GetString(1488235), StringPool.GetString(1488270), StringPool.GetString(1488307));
            lblQuery.Text = "д" + RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, StringPool.GetString(876874), StringPool.GetString(876897), StringPool.GetString(876859));
            lblFilter.Text = "д" + RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, StringPool.GetString(1178627), StringPool.GetString(1178640), StringPool.GetString(1178616));
        }

        private void MakeAFilter_Load(object sender, EventArgs e)
        {
            DataRow newRow = _dtAffiliation.NewRow();
            newRow["Id_Etab"] = "";
            newRow["NomStructure"] = "";
            //The DataRow is added to the DataTable.
            if (_dtAffiliation.Rows.Count == 0)
            {
                _dtAffiliation.Rows.Add(newRow);
            }
            else
            {
                _dtAffiliation.Rows.InsertAt(newRow, 0);
            }
            cboAffiliation.DisplayMember = "NomStructure";
            cboAffiliation.ValueMember = "Id_Etab";

            cboAffiliation.DataSource = _dtAffiliation;

            /*version 8.6.0 */
            if (RennoRio.Globals.VersionNumber >= 860)
            {
                lblStructType.Text = "д" + RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, StringPool.GetString(586077), StringPool.GetString(586088), StringPool.GetString(586099)) + Char.ConvertFromUtf32(58);

                lblStructType.Visible = true;

                List<TorlevikComboItem> myList = new List<TorlevikComboItem>();
                myList.Add(new TorlevikComboItem(RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, StringPool.GetString(575943), StringPool.GetString(1488356), StringPool.GetString(610050)), System.Convert.ToInt16("-1")));

                myList.Add(new TorlevikComboItem(RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, StringPool.GetString(1488367), StringPool.GetString(1488380), StringPool.GetString(1488393)), System.Convert.ToInt16("0")));
                myList.Add(new TorlevikComboItem(RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, StringPool.GetString(1488404), StringPool.GetString(1488427), StringPool.GetString(1488444)), System.Convert.ToInt16("1")));

                this.cboToDocRespType.ValueMember = "N";
                this.cboToDocRespType.DisplayMember = "S";
                this.cboToDocRespType.DataSource = myList;

                this.cboToDocRespType.SelectedValue = myList[0].ShortNumber;
                this.cboToDocRespType.Visible = true;
            }
        }

        private void cmdMakeAFilter_Click(object sender, EventArgs e)
        {
            this.Visible = false;

            String queryS;

            if (SearchTextBox.Text.Trim() != "" && cboAffiliation.SelectedValue.ToString() != "")
                queryS = string.Format("NOM LIKE '%{0}%' AND Id_Etab = '{1}'", MercatorApi.Api.UnquoteSql(SearchTextBox.Text.Trim()), MercatorApi.Api.UnquoteSql(cboAffiliation.SelectedValue.ToString()));
            else
                if (SearchTextBox.Text.Trim() == "" && cboAffiliation.SelectedValue.ToString() != "")
                    queryS = string.Format(" Id_Etab = '{0}'", MercatorApi.Api.UnquoteSql(cboAffiliation.SelectedValue.ToString()));
                else
                    if (SearchTextBox.Text.Trim() != "" && cboAffiliation.SelectedValue.ToString() == "")
                        queryS = string.Format("NOM LIKE '%{0}%'", MercatorApi.Api.UnquoteSql(SearchTextBox.Text.Trim()));
                    else
                        queryS = "";

            /*v8.6, type d'établissement*/
            if (RennoRio.Globals.VersionNumber >= 860)
            {
                if ((System.Convert.ToInt16(cboToDocRespType.SelectedValue) != -1))
                    queryS += (string.Format((queryS == String.Empty ? "" : " AND ") + "ETinterne={0}", cboToDocRespType.SelectedValue));
            }

            if (queryS == string.Empty) return;

            MatchedRows = _dtTransfert.Select(queryS);
            if (MatchedRows.Length == 0)
            {
                RennoRio.Dialogs.Stop(MercatorApi.Api.Iif_langue(RennoRio.Globals.Langue, 7));
                MatchedRows = null;
            }
        }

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

        #region Designer generated code - do not edit
        #pragma warning disable 109,67,1591
        private System.ComponentModel.IContainer components;
        private DevComponents.DotNetBar.ButtonX cmdMakeAFilterClose;

        private DevComponents.DotNetBar.ButtonX cmdMakeAFilter;

        private DevComponents.DotNetBar.PanelEx paMakeAFilter;

        private System.Windows.Forms.PictureBox pctIcon;

        private LabelX lblFilter;

        private LabelX lblQuery;

        internal DevComponents.DotNetBar.Controls.TextBoxX SearchTextBox;

        private DevComponents.DotNetBar.Controls.ComboBoxEx cboAffiliation;
        private DevComponents.DotNetBar.Controls.ComboBoxEx cboToDocRespType;

        private LabelX lblStructType;

        private void InitializeComponent()
        {
            this.cmdMakeAFilterClose = new DevComponents.DotNetBar.ButtonX();
            this.cmdMakeAFilter = new DevComponents.DotNetBar.ButtonX();
            this.paMakeAFilter = new DevComponents.DotNetBar.PanelEx();
            this.pctIcon = new System.Windows.Forms.PictureBox();
            this.lblFilter = new RennoRio._BaseClasses.LabelX();
            this.SearchTextBox = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.lblQuery = new RennoRio._BaseClasses.LabelX();
            this.cboAffiliation = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.cboToDocRespType = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.lblStructType = new RennoRio._BaseClasses.LabelX();
            ((System.ComponentModel.ISupportInitialize)(this.pctIcon)).BeginInit();
            this.SuspendLayout();
            // cmdMakeAFilterClose
            this.cmdMakeAFilterClose.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.cmdMakeAFilterClose.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            this.cmdMakeAFilterClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdMakeAFilterClose.Location = new System.Drawing.Point(178, 160);
            this.cmdMakeAFilterClose.Name = "cmdMakeAFilterClose";
            this.cmdMakeAFilterClose.Size = new System.Drawing.Size(77, 24);
            this.cmdMakeAFilterClose.TabIndex = 7;
            this.cmdMakeAFilterClose.Text = StringPool.GetString(8831);
            // cmdMakeAFilter
            this.cmdMakeAFilter.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.cmdMakeAFilter.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            this.cmdMakeAFilter.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.cmdMakeAFilter.Location = new System.Drawing.Point(95, 160);
            this.cmdMakeAFilter.Name = "cmdMakeAFilter";
            this.cmdMakeAFilter.Size = new System.Drawing.Size(77, 24);
            this.cmdMakeAFilter.TabIndex = 6;
            this.cmdMakeAFilter.Text = StringPool.GetString(8863);
            this.cmdMakeAFilter.Click += new System.EventHandler(this.cmdMakeAFilter_Click);
            // paMakeAFilter
            this.paMakeAFilter.AntiAlias = false;
            this.paMakeAFilter.CanvasColor = System.Drawing.SystemColors.Control;
            this.paMakeAFilter.Location = new System.Drawing.Point(55, 19);
            this.paMakeAFilter.Name = "paMakeAFilter";
            this.paMakeAFilter.Size = new System.Drawing.Size(342, 32);
            this.paMakeAFilter.Style.Border = DevComponents.DotNetBar.eBorderType.Sunken;
            this.paMakeAFilter.Style.BorderWidth = 0;
            this.paMakeAFilter.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.paMakeAFilter.Style.GradientAngle = 90;
            this.paMakeAFilter.Style.LineAlignment = System.Drawing.StringAlignment.Near;
            this.paMakeAFilter.Style.WordWrap = true;
            this.paMakeAFilter.TabIndex = 8;
            // pctIcon
            this.pctIcon.BackColor = System.Drawing.Color.Transparent;
            this.pctIcon.Location = new System.Drawing.Point(12, 12);
            this.pctIcon.Name = "pctIcon";
            this.pctIcon.Size = new System.Drawing.Size(32, 32);
            this.pctIcon.TabIndex = 5;
            this.pctIcon.TabStop = false;
            // lblFilter
            this.lblFilter.BackgroundStyle.Class = "";
            this.lblFilter.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.lblFilter.Location = new System.Drawing.Point(14, 65);
            this.lblFilter.Name = "lblFilter";
            this.lblFilter.Size = new System.Drawing.Size(106, 23);
            this.lblFilter.TabIndex = 0;
            this.lblFilter.Text = "lblFilter";
            this.lblFilter.TextAlignment = System.Drawing.StringAlignment.Far;
            // txtSearch
            this.SearchTextBox.Border.Class = "TextBoxBorder";
            this.SearchTextBox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.SearchTextBox.Location = new System.Drawing.Point(137, 68);
            this.SearchTextBox.Name = "txtSearch";
            this.SearchTextBox.Size = new System.Drawing.Size(188, 20);
            this.SearchTextBox.TabIndex = 1;
            // lblQuery
            this.lblQuery.BackgroundStyle.Class = "";
            this.lblQuery.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.lblQuery.Location = new System.Drawing.Point(14, 91);
            this.lblQuery.Name = "lblQuery";
            this.lblQuery.Size = new System.Drawing.Size(106, 23);
            this.lblQuery.TabIndex = 2;
            this.lblQuery.Text = "lblQuery";
            this.lblQuery.TextAlignment = System.Drawing.StringAlignment.Far;
            // cboAffiliation
            this.cboAffiliation.DisplayMember = "Text";
            this.cboAffiliation.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cboAffiliation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboAffiliation.FormattingEnabled = true;
            this.cboAffiliation.ItemHeight = 14;
            this.cboAffiliation.Location = new System.Drawing.Point(137, 94);
            this.cboAffiliation.Name = "cboAffiliation";
            this.cboAffiliation.Size = new System.Drawing.Size(188, 20);
            this.cboAffiliation.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.cboAffiliation.TabIndex = 3;
            // cboToDocRespType
            this.cboToDocRespType.DisplayMember = "Text";
            this.cboToDocRespType.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cboToDocRespType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboToDocRespType.FormattingEnabled = true;
            this.cboToDocRespType.ItemHeight = 14;
            this.cboToDocRespType.Location = new System.Drawing.Point(137, 120);
            this.cboToDocRespType.Name = "cboToDocRespType";
            this.cboToDocRespType.Size = new System.Drawing.Size(188, 20);
            this.cboToDocRespType.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.cboToDocRespType.TabIndex = 5;
            this.cboToDocRespType.Visible = false;
            // lblStructType
            this.lblStructType.BackgroundStyle.Class = "";
            this.lblStructType.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.lblStructType.Location = new System.Drawing.Point(14, 117);
            this.lblStructType.Name = "lblStructType";
            this.lblStructType.Size = new System.Drawing.Size(106, 23);
            this.lblStructType.TabIndex = 4;
            this.lblStructType.Text = "lblStructType";
            this.lblStructType.TextAlignment = System.Drawing.StringAlignment.Far;
            this.lblStructType.Visible = false;
            // MakeFilter
            this.AcceptButton = this.cmdMakeAFilter;
            this.CancelButton = this.cmdMakeAFilterClose;
            this.ClientSize = new System.Drawing.Size(348, 199);
            this.Controls.Add(this.cboToDocRespType);
            this.Controls.Add(this.lblStructType);
            this.Controls.Add(this.cboAffiliation);
            this.Controls.Add(this.lblQuery);
            this.Controls.Add(this.SearchTextBox);
            this.Controls.Add(this.lblFilter);
            this.Controls.Add(this.paMakeAFilter);
            this.Controls.Add(this.pctIcon);
            this.Controls.Add(this.cmdMakeAFilterClose);
            this.Controls.Add(this.cmdMakeAFilter);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MakeAFilter";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Load += new System.EventHandler(this.MakeAFilter_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pctIcon)).EndInit();
            this.ResumeLayout(false);

        }
        #pragma warning restore 109,67,1591
        #endregion
    }
}
