/*
 * Lets the user pick bank accounts from a caller's DataTable and hands back the same table with a
 * boolean tick column added. ShowIbanSelection adds that column and either ticks every row and
 * returns at once, or fills a display column, opens this dialog modally and reads the ticks back
 * afterwards. The dialog and its grid edit the caller's rows in place, so nothing is copied
 * between them. The grid is bound during Load and offers tick-all and untick-all items in its
 * context menu. The method returns null when no row ends up ticked.
 */
namespace Dialogs2
{
    using System;
    using System.Data;
    using System.Drawing;
    using System.Text;
    using System.Windows.Forms;
    using System.ComponentModel;
    using System.Drawing.Drawing2D;
    using System.Collections.Generic;
    using DevComponents.DotNetBar.Controls;
    using DevComponents.DotNetBar;
    using MercatorApi;
    using MercatorController;
    using Globals = RennoRio.Globals;
    using RennoRio;
    using RennoRio._BaseClasses;

    /// <summary>
    /// Modal form whose grid is bound to the table passed to its constructor; OK and Cancel set the
    /// DialogResult that ShowIbanSelection tests.
    /// </summary>
    internal class IbanSelectDialog : BaseForm2007
    {

        #region Variables

        /// <summary>
        /// The caller's own table, not a copy: the grid, the menu handler and ShowIbanSelection all
        /// read and write these same rows.
        /// </summary>
        private DataTable table;
        private System.ComponentModel.IContainer components;
        public DevComponents.DotNetBar.ButtonX cancelButton;
        public DevComponents.DotNetBar.ButtonX okButton;
        private DevComponents.DotNetBar.PanelEx messagePanel;
        private System.Windows.Forms.PictureBox iconPictureBox;
        private RennoRio.GridPro.DataGridViewXPro grid;

        #endregion

        #region Constructors

        public IbanSelectDialog(DataTable accounts)
        {
            this.table = accounts;
            // The table is stored before the controls are built, and is only bound to the grid
            // later, in the Load handler.
            this.InitializeComponent();
            messagePanel.Text = _Divers.Iif_langue(Globals.Langue
                , StringPool.GetString(318983), StringPool.GetString(319028), StringPool.GetString(319071));
            iconPictureBox.Image = _Divers.GetSystemImageQuestion();
            _Divers.ChangeForeColor(messagePanel);

            //On applique le bon libellé sur les boutons
            cancelButton.Text = Api.Iif_langue(Globals.Langue, 1);
        }

        #endregion

        #region Events

        private void IbanSelectDialog_Load(object sender, System.EventArgs e)
        {
            //Mise en place de la source des données du grid
            grid.AutoGenerateColumns = false;
            grid.AllowRupture = false;
            grid.AllowFilter = false;
            grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            grid.DataSource = table;

            //Mise en place des colonnes
            int accountColumnIndex = grid.Columns.Add(StringPool.GetString(27826), _Divers.Iif_langue(Globals.Langue, StringPool.GetString(318576), StringPool.GetString(318591), StringPool.GetString(318608)));
            grid.Columns[StringPool.GetString(27826)].Width = 170;
            // The column is named after the account column but shows the derived string column
            // that ShowIbanSelection adds before the dialog is built.
            grid.Columns[StringPool.GetString(27826)].DataPropertyName = StringPool.GetString(318621);
            grid.Columns[StringPool.GetString(27826)].ReadOnly = true;

            int detailColumnIndex = grid.Columns.Add(StringPool.GetString(30407), _Divers.Iif_langue(Globals.Langue, StringPool.GetString(318636), StringPool.GetString(318655), StringPool.GetString(318676)));
            grid.Columns[StringPool.GetString(30407)].Width = 75;
            // Binds to a table column of the same name, so the caller's table must already contain
            // it.
            grid.Columns[StringPool.GetString(30407)].DataPropertyName = StringPool.GetString(30407);
            grid.Columns[StringPool.GetString(30407)].ReadOnly = true;

            CheckBoxColumn selectColumn = new CheckBoxColumn();
            selectColumn.Name = StringPool.GetString(25986);
            selectColumn.HeaderText = "";
            selectColumn.CheckValueChecked = true;
            selectColumn.CheckValueUnchecked = false;
            // Binds to the boolean column added by ShowIbanSelection; the true and false check
            // values above match that column's type.
            selectColumn.DataPropertyName = StringPool.GetString(25986);
            selectColumn.Width = 40;
            selectColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;

            int selectColumnIndex = grid.Columns.Add(selectColumn);

            //Ajout d'un menu "Tout sélectionner", "Tout déselectionner"
            System.Windows.Forms.ToolStripMenuItem selectAllItem = new System.Windows.Forms.ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(318695), StringPool.GetString(318714), StringPool.GetString(318747)));
            selectAllItem.Name = StringPool.GetString(318770);
            selectAllItem.Click += new System.EventHandler(SelectMenuItem_Click);

            System.Windows.Forms.ToolStripMenuItem deselectAllItem = new System.Windows.Forms.ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(318793), StringPool.GetString(318816), StringPool.GetString(318849)));
            deselectAllItem.Name = StringPool.GetString(318876);
            deselectAllItem.Click += new System.EventHandler(SelectMenuItem_Click);

            grid.ContextMenuStripGrid.Items.Add(new System.Windows.Forms.ToolStripSeparator());
            grid.ContextMenuStripGrid.Items.AddRange(new System.Windows.Forms.ToolStripMenuItem[] {selectAllItem, deselectAllItem});
        }

        private void SelectMenuItem_Click(object sender, System.EventArgs e)
        {
            //Gère les événement des menus "TOUT SÉLECTIONNÉ" / "DESÉLÉCTIONNÉ"
            System.Windows.Forms.ToolStripMenuItem csms = (System.Windows.Forms.ToolStripMenuItem)sender;

            // Both menu items share this handler: an item whose name contains the substring
            // unticks every row, and the other ticks them. The values go into the DataTable, and
            // the bound grid shows them.
            bool val = !csms.Name.Contains(StringPool.GetString(318903));
            foreach (DataRow row in table.Rows)
            {
                row[StringPool.GetString(25986)] = val;
            }
        }

        #endregion

        #region Member Functions

        internal static DataTable ShowIbanSelection(DataTable accounts, Form owner)
        {
            // Columns.Add throws on a duplicate name, so the table must not already have a column
            // by this name.
            System.Data.DataColumn checkColumn = accounts.Columns.Add(StringPool.GetString(25986), typeof(bool));

            // Short-circuit order matters: if the key is missing, the indexer is never reached. On
            // this path no dialog is shown and every row comes back ticked.
            if (Globals.VersionNumber < 850 || (!Globals.ParamsMap.ContainsKey(StringPool.GetString(318908)) || Globals.ParamsMap[StringPool.GetString(318908)] != StringPool.GetString(1878)))
            {
                foreach (System.Data.DataRow row in accounts.Rows)
                {
                    row[StringPool.GetString(25986)] = true;
                }

                return accounts;
            }

            // Display-only column, dropped again before the table is returned.
            System.Data.DataColumn ibanColumn = accounts.Columns.Add(StringPool.GetString(318621), typeof(string));

            //On met les valeurs par défaut
            foreach (System.Data.DataRow row in accounts.Rows)
            {
                // In the dialog path rows start unticked, so the user must choose.
                row[StringPool.GetString(25986)] = false;

                if (RennoRio.Globals.ParamsMap[StringPool.GetString(249840)] == StringPool.GetString(249857))
                { 
                    // Account text that passes HasValidCheckDigit is shown as converted by
                    // xIbanFromBban. Any other text is shown unchanged.
                    if (RennoRio.Validators.ControlValidator.HasValidCheckDigit(row[StringPool.GetString(27826)].ToString()))
                        row[StringPool.GetString(318621)] = xFunctions.xIbanFromBban(row[StringPool.GetString(27826)].ToString());
                    else
                        row[StringPool.GetString(318621)] = row[StringPool.GetString(27826)];
                }
                else
                {
                    row[StringPool.GetString(318621)] = row[StringPool.GetString(27826)];
                }
            }


            using (IbanSelectDialog dialog = new IbanSelectDialog(accounts))
            {
                // Any result but OK, whether from the Cancel button, Escape through CancelButton
                // or closing the window, clears every tick, so the null return below follows.
                if (dialog.ShowDialog(owner) != System.Windows.Forms.DialogResult.OK)
                {
                    foreach (System.Data.DataRow row in accounts.Rows)
                    {
                        row[StringPool.GetString(25986)] = false;
                    }
                }

                bool anySelected = false;

                // Every row was given a value above, so no cell is DBNull here. An empty table
                // leaves the flag false.
                foreach (System.Data.DataRow row in accounts.Rows)
                    anySelected |= System.Convert.ToBoolean(row[StringPool.GetString(25986)]);

                if (anySelected == false) return null;
            }

            // The caller gets its original columns plus the tick column.
            accounts.Columns.Remove(StringPool.GetString(318621));

            return accounts;
        }

        protected override void Dispose(bool disposing)
        {
            // Frees the designer container that owns the grid; the base class then disposes the
            // form.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        //Mise en place du design
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle headerCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle defaultCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            this.cancelButton = new DevComponents.DotNetBar.ButtonX();
            this.okButton = new DevComponents.DotNetBar.ButtonX();
            this.messagePanel = new DevComponents.DotNetBar.PanelEx();
            this.iconPictureBox = new System.Windows.Forms.PictureBox();
            this.grid = new RennoRio.GridPro.DataGridViewXPro(this.components);
            ((System.ComponentModel.ISupportInitialize) (this.iconPictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize) (this.grid)).BeginInit();
            this.SuspendLayout();
            this.cancelButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.cancelButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.cancelButton.ColorTable = DevComponents.DotNetBar.eButtonColor.Flat;
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(231, 384);
            this.cancelButton.Name = StringPool.GetString(8806);
            this.cancelButton.Size = new System.Drawing.Size(77, 24);
            this.cancelButton.TabIndex = 30;
            this.cancelButton.Text = StringPool.GetString(8831);
            this.okButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.okButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.okButton.ColorTable = DevComponents.DotNetBar.eButtonColor.Flat;
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(148, 384);
            this.okButton.Name = StringPool.GetString(8846);
            this.okButton.Size = new System.Drawing.Size(77, 24);
            this.okButton.TabIndex = 29;
            this.okButton.Text = StringPool.GetString(8863);
            this.messagePanel.AntiAlias = false;
            this.messagePanel.CanvasColor = System.Drawing.SystemColors.Control;
            this.messagePanel.Location = new System.Drawing.Point(55, 19);
            this.messagePanel.Name = StringPool.GetString(22087);
            this.messagePanel.Size = new System.Drawing.Size(388, 36);
            this.messagePanel.Style.Border = DevComponents.DotNetBar.eBorderType.None;
            this.messagePanel.Style.BorderWidth = 0;
            this.messagePanel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.messagePanel.Style.GradientAngle = 90;
            this.messagePanel.Style.LineAlignment = System.Drawing.StringAlignment.Near;
            this.messagePanel.Style.WordWrap = true;
            this.messagePanel.TabIndex = 28;
            this.iconPictureBox.BackColor = System.Drawing.Color.Transparent;
            this.iconPictureBox.Location = new System.Drawing.Point(12, 12);
            this.iconPictureBox.Name = StringPool.GetString(22106);
            this.iconPictureBox.Size = new System.Drawing.Size(32, 32);
            this.iconPictureBox.TabIndex = 31;
            this.iconPictureBox.TabStop = false;
            this.grid.AllowUserToAddRows = false;
            this.grid.AllowUserToDeleteRows = false;
            this.grid.AllowUserToOrderColumns = true;
            this.grid.Anchor = (System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
            this.grid.AutoEnterPressedIgnoredColumns = null;
            this.grid.BackgroundColor = System.Drawing.Color.White;
            headerCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            headerCellStyle.BackColor = System.Drawing.SystemColors.Control;
            headerCellStyle.Font = new System.Drawing.Font(StringPool.GetString(21598), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
            headerCellStyle.ForeColor = System.Drawing.SystemColors.WindowText;
            headerCellStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            headerCellStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            headerCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.grid.ColumnHeadersDefaultCellStyle = headerCellStyle;
            this.grid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.grid.ColumnWhereEnterSimulatesClick = null;
            defaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            defaultCellStyle.BackColor = System.Drawing.SystemColors.Window;
            defaultCellStyle.Font = new System.Drawing.Font(StringPool.GetString(21598), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
            defaultCellStyle.ForeColor = System.Drawing.SystemColors.ControlText;
            defaultCellStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            defaultCellStyle.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            defaultCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.grid.DefaultCellStyle = defaultCellStyle;
            this.grid.GridColor = System.Drawing.Color.FromArgb(((int) (((byte) (208)))), ((int) (((byte) (215)))), ((int) (((byte) (229)))));
            this.grid.Location = new System.Drawing.Point(55, 82);
            this.grid.MultiSelect = false;
            this.grid.Name = StringPool.GetString(318929);
            this.grid.PrefUserName = null;
            this.grid.Size = new System.Drawing.Size(363, 250);
            this.grid.TabIndex = 32;
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(457, 420);
            this.Controls.Add(this.grid);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.messagePanel);
            this.Controls.Add(this.iconPictureBox);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = StringPool.GetString(318938);
            this.ShowIcon = false;
            this.Load += new System.EventHandler(this.IbanSelectDialog_Load);
            ((System.ComponentModel.ISupportInitialize) (this.iconPictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize) (this.grid)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
