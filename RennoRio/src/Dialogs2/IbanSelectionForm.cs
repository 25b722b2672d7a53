/*
 * Shows a checklist of mandate references (RUM) with their payers for one occupant, loaded by a
 * SQL query through MercatorApi. The Load handler fills AccountTable and the list, and tags each
 * list item with its DataRow. OK copies each item's tick into that row's CHECK column, so a caller
 * can read the choices from AccountTable once the dialog closes. A context menu ticks or unticks
 * every item.
 */
using System;

namespace Dialogs2
{
    internal class IbanSelectionForm : RennoRio._BaseClasses.BaseForm2007
    {

        /// <summary>
        /// Null until Load gets a result from the query. Once OK is pressed, each row's CHECK
        /// column holds that row's tick state.
        /// </summary>
        internal System.Data.DataTable AccountTable;

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Hides Form.CancelButton. The designer assigns this button to base.CancelButton, and it
        /// carries DialogResult.Cancel, so Escape closes the dialog without running
        /// _buttonOk_Click.
        /// </summary>
        public new DevComponents.DotNetBar.ButtonX CancelButton;

        public DevComponents.DotNetBar.ButtonX OkButton;

        private DevComponents.DotNetBar.PanelEx _panelEx4;

        private System.Windows.Forms.PictureBox pictureBox1;

        private DevComponents.DotNetBar.Controls.ListViewEx listViewEx1;

        private System.Windows.Forms.ColumnHeader columnHeader1;

        private System.Windows.Forms.ColumnHeader columnHeader2;

        private System.Windows.Forms.ColumnHeader columnHeader3;

        public IbanSelectionForm()
        {
            InitializeComponent();

            pictureBox1.Image = RennoRio._Divers.GetSystemImageQuestion();

            RennoRio._Divers.ChangeForeColor(_panelEx4);
            _panelEx4.Text = RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, "Supprimer les RUM.", "Delete MRU.", "Eliminar los RUM.");
            CancelButton.Text = MercatorApi.Api.Iif_langue(RennoRio.Globals.Langue, 1);
            // columnHeader3 keeps no caption because that first column only shows each item's
            // checkbox.
            columnHeader2.Text = RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, "RUM", "RUM", "RUM");
            columnHeader1.Text = RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, "Payeur", "Payer", "Payer");

            // Checkboxes must stay on, because _buttonOk_Click and selectAll_Click work through
            // ListViewItem.Checked.
            listViewEx1.BeginUpdate();
            listViewEx1.View = System.Windows.Forms.View.Details;
            listViewEx1.UseCompatibleStateImageBehavior = false;
            listViewEx1.MultiSelect = false;
            listViewEx1.CheckBoxes = true;
            listViewEx1.FullRowSelect = true;
            listViewEx1.GridLines = true;
            listViewEx1.EndUpdate();
            
        }

        private void fUiSelectRum_Load(object sender, EventArgs e)
        {
            int nb;
			if (RennoRio.Globals.ParamsMap["PAR_NOM_D_O"] == "PCOLG")
			{
				nb = 24;
			}
			else
			{
				nb = 34;
			}

            string pFields = string.Format("SELECT MRI_DATE_DE_SIGN, MDO_RUM, MDO_ID, FREQUENCE, ABONNEMENT, HOC_PAYEUR FROM ZENTREPRISE INNER JOIN ZORGANISME PA ON ENT_ID = ORG_ENTID INNER JOIN ZPARAM ON PA.ORG_ID = PAR_ORGID INNER JOIN ZOCCUPANT ON PAR_ID = OCC_PARID INNER JOIN ZHISTOCCUPANT ON OCC_ID = HOC_OCCID INNER JOIN ZTRANSACTION ON OCC_ID = TRA_OCCID INNER JOIN ZMANDAT_RUM ON ENT_MANID = MRI_MANID WHERE OCC_ID = [$OCC_ID] ORDER BY MRI_DATE DESC, HOC_ID DESC", nb);
            var ds = MercatorApi.Api.Zselect(RennoRio.Globals.RepDataValue, pFields);

            // With no result, AccountTable stays null and OK is disabled, so callers must handle a
            // null table.
            if (ds == null)
            {
                listViewEx1.Enabled = false;
                OkButton.Enabled = false;
            }
            else
            {
                // The loop below walks this same table, so each item's Tag is a row of
                // AccountTable and the CHECK values written on OK are visible to the caller.
                AccountTable = ds.Tables[0];
                MercatorApi.Api.TrimEndDataTable(AccountTable);
                // CHECK is added only when it is missing, because adding an existing column name
                // to a DataTable throws.
                if (!AccountTable.Columns.Contains("CHECK")) AccountTable.Columns.Add("CHECK", typeof(bool));

                listViewEx1.BeginUpdate();
                listViewEx1.Items.Clear();

                foreach (System.Data.DataRow _dr in ds.Tables[0].Rows)
                {
                    string _truename;
					if (RennoRio.Globals.ParamsMap["PAR_NOM_D_O"] == "PAR_DO_PASSE_PAR_TIERS")
					{
						_truename = _getPayeurFromRUM(_dr);
					}
					else
					{
						_truename = _dr["HOC_PAYEUR"].ToString();
					}

                    // The first text is empty so the RUM and payer land under columnHeader2 and
                    // columnHeader1, after the checkbox column.
                    System.Windows.Forms.ListViewItem _li = new System.Windows.Forms.ListViewItem(
                        new string[] { "", _dr["MDO_RUM"].ToString(), _truename });
                    // Every mandate starts ticked.
                    _li.Checked = true;
                    _li.Tag = _dr;
                    var _lia = listViewEx1.Items.Add(_li);
                }

                listViewEx1.EndUpdate();

                listViewEx1.ContextMenuStrip = new System.Windows.Forms.ContextMenuStrip();

                var _what = new System.Windows.Forms.ToolStripMenuItem(RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, "Cocher tous", "Tick all", "Marcar tudo"));
                // selectAll_Click picks tick or untick by whether this Name contains "Not". This
                // one does not, so it ticks; "rumIsNotCoched" does, so it unticks. Renaming either
                // item changes its action.
                _what.Name = "rumIsChecked";
                _what.Click += selectAll_Click;

                var _other = new System.Windows.Forms.ToolStripMenuItem(RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, "Décocher tous", "Untick all", "Desmarcar tudo"));
                _other.Name = "rumIsNotCoched";
                _other.Click += selectAll_Click;

                listViewEx1.ContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripMenuItem[] { _what, _other });
            }
        }

        private string _getPayeurFromRUM(System.Data.DataRow _data)
        {
            // When ABONNEMENT is true, the raw HOC_PAYEUR is returned. Convert.ToBoolean throws if
            // ABONNEMENT is DBNull.
            string _return = _data["HOC_PAYEUR"].ToString();

            if (Convert.ToBoolean(_data["ABONNEMENT"]) == false)
            {
				string _rest = "";
				// A value such as "X|Y" is split with StrExtract into _return and _rest. The pipes
				// added at either end give StrExtract a delimiter on both sides.
				if (_return.Contains("|"))
				{
					_rest = MercatorApi.Api.StrExtract(_return + "|", "|", "|");
					_return = MercatorApi.Api.StrExtract("|" + _return, "|", "|");
				}

				if (_return != "")
				{
					// The account number is turned into an IBAN only when its check digit is
					// valid, and _rest is added back after a "|". Otherwise it is returned as is.
					// An empty part falls through and returns "".
					if (RennoRio.Validators.ControlValidator.HasValidCheckDigit(_return))
					{
						return MercatorController.xFunctions.xIbanFromBban(_return, true) + (_rest != "" ? "|" + _rest : "");
					}
					else
					{
						return _return;
					}
				}
            }

            return _return;
        }

        private void selectAll_Click(object sender, EventArgs e)
        {
            var _tsmi = (System.Windows.Forms.ToolStripMenuItem)sender;

            // True for "rumIsChecked" and false for "rumIsNotCoched".
            var _bool = _tsmi.Name.Contains("Not") == false;

            foreach (System.Windows.Forms.ListViewItem _lvi in listViewEx1.Items)
            {
                _lvi.Checked = _bool;
            }
        }

        private void _buttonOk_Click(object sender, EventArgs e)
        {
            // The result stays Cancel unless at least one item is ticked. Every row's CHECK is
            // still written either way.
            var _dialogResult = System.Windows.Forms.DialogResult.Cancel;
            foreach (System.Windows.Forms.ListViewItem _Row in listViewEx1.Items)
            {
                var _dr = (System.Data.DataRow)_Row.Tag;
                _dr["CHECK"] = _Row.Checked;
                if (_Row.Checked == true) _dialogResult = System.Windows.Forms.DialogResult.OK;

            }

            // Setting DialogResult closes a modal form, so with nothing ticked the dialog closes
            // with Cancel.
            DialogResult = _dialogResult;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components is released only on explicit disposal. The base form's cleanup runs in
            // both cases.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.CancelButton = new DevComponents.DotNetBar.ButtonX();
            this.OkButton = new DevComponents.DotNetBar.ButtonX();
            this._panelEx4 = new DevComponents.DotNetBar.PanelEx();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.listViewEx1 = new DevComponents.DotNetBar.Controls.ListViewEx();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // CancelButton
            // 
            this.CancelButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.CancelButton.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            this.CancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelButton.Location = new System.Drawing.Point(293, 336);
            this.CancelButton.Name = "_buttonOk";
            this.CancelButton.Size = new System.Drawing.Size(77, 24);
            this.CancelButton.TabIndex = 3;
            this.CancelButton.Text = "OK";
            // 
            // OkButton
            // 
            this.OkButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.OkButton.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            this.OkButton.Location = new System.Drawing.Point(210, 336);
            this.OkButton.Name = "_buttonCancel";
            this.OkButton.Size = new System.Drawing.Size(77, 24);
            this.OkButton.TabIndex = 2;
            this.OkButton.Text = "MODIFIER";
            this.OkButton.Click += new System.EventHandler(this._buttonOk_Click);
            // 
            // _panelEx4
            // 
            this._panelEx4.AntiAlias = false;
            this._panelEx4.CanvasColor = System.Drawing.SystemColors.Control;
            this._panelEx4.Location = new System.Drawing.Point(55, 19);
            this._panelEx4.Name = "_panelEx4";
            this._panelEx4.Size = new System.Drawing.Size(433, 36);
            this._panelEx4.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this._panelEx4.Style.BorderWidth = 0;
            this._panelEx4.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this._panelEx4.Style.GradientAngle = 90;
            this._panelEx4.Style.LineAlignment = System.Drawing.StringAlignment.Near;
            this._panelEx4.Style.WordWrap = true;
            this._panelEx4.TabIndex = 0;
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox1.Location = new System.Drawing.Point(12, 12);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(32, 32);
            this.pictureBox1.TabIndex = 31;
            this.pictureBox1.TabStop = false;
            // 
            // listViewEx1
            // 
            this.listViewEx1.Border.Class = "ListViewBorder";
            this.listViewEx1.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.listViewEx1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader3,
            this.columnHeader2,
            this.columnHeader1});
            this.listViewEx1.FullRowSelect = true;
            this.listViewEx1.Location = new System.Drawing.Point(89, 61);
            this.listViewEx1.Name = "listViewEx1";
            this.listViewEx1.Size = new System.Drawing.Size(462, 250);
            this.listViewEx1.TabIndex = 1;
            this.listViewEx1.UseCompatibleStateImageBehavior = false;
            this.listViewEx1.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "";
            this.columnHeader3.Width = 20;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "RUM";
            this.columnHeader2.Width = 160;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Payer";
            this.columnHeader1.Width = 250;
            // 
            // IbanSelectionForm
            // 
            this.AcceptButton = this.OkButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            base.CancelButton = this.CancelButton;
            this.ClientSize = new System.Drawing.Size(576, 372);
            this.Controls.Add(this.listViewEx1);
            this.Controls.Add(this.CancelButton);
            this.Controls.Add(this.OkButton);
            this.Controls.Add(this._panelEx4);
            this.Controls.Add(this.pictureBox1);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "fUiSelectRum";
            this.ShowIcon = false;
            this.Load += new System.EventHandler(this.fUiSelectRum_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

    }
}
