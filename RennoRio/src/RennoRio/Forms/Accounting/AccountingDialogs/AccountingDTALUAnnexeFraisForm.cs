/*
 * Lets the user edit a caller-supplied DataTable of fee lines through a grid with a label column
 * and two amount columns. The constructor binds the grid straight to that table and builds the
 * columns in code. A split button adds a new row or marks the selected one deleted. The save
 * button sets the flag and closes. Any other close asks for confirmation and, once confirmed,
 * calls RejectChanges, which reverts the table to its last accepted state, so rows that arrive
 * still marked Added are dropped too.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace RennoRio.Forms.Accounting.AccountingDialogs
{
    public class AccountingDTALUAnnexeFraisForm : _BaseClasses.BaseForm, Interfaces.IExternalForm
    {
        // _______ ATTRIBUTS _______

        bool Annuler = false;

        private System.ComponentModel.IContainer components = null;
        private BoutonsPro.BleuPro bleuPro1;
        private BoutonsPro.ButtonXPro buttonXPro3;
        private BoutonsPro.ButtonItemPro buttonItemPro2;
        private BoutonsPro.ButtonItemPro buttonItemPro1;
        private BoutonsPro.ButtonXPro buttonXPro1;
        private BoutonsPro.ButtonXPro buttonXPro2;
        private GridPro.DataGridViewXPro dataGridViewXPro1;

        // _______ INIT _______

        public AccountingDTALUAnnexeFraisForm(DataTable dt)
        {
            // InitializeComponent has to run first, because every later line of the constructor
            // sets properties on the controls it creates.
            InitializeComponent();

            // The minimum size is applied only at run time, so the designer can still resize the
            // form freely.
            if (Globals.DesignModeFlag == false)
            {
                MinimumSize = new System.Drawing.Size(433, 410);
            }

            // textes
            Text = _Divers.Iif_langue(Globals.Langue, "Annexe de frais", "Annex of fees", "Annex of fees");
            
            // Grille
            dataGridViewXPro1.AutoGenerateColumns = false;
            // Overrides the designer value of false, so the grid also offers its own blank row for
            // direct entry besides the add button.
            dataGridViewXPro1.AllowUserToAddRows = true;
            dataGridViewXPro1.AllowFilter = false;
          
            // The grid edits the caller's DataTable directly, so added and removed rows are
            // visible to the caller once the form closes.
            dataGridViewXPro1.DataSource = dt;

            // Columns are built by hand because automatic generation is off. A cell shows data
            // only where its DataPropertyName matches a column name of the bound table, so
            // at_libelle, at_debit and at_credit must exist there.
            DataGridViewTextBoxColumn cln0 = new DataGridViewTextBoxColumn();
            cln0.Name = "at_libelle";
            cln0.HeaderText = _Divers.Iif_langue(Globals.Langue, "Libellé", "Libellé", "Libellé");
            cln0.Width = 150;
            cln0.DataPropertyName = "at_libelle";
            cln0.SortMode = DataGridViewColumnSortMode.NotSortable;   
            dataGridViewXPro1.Columns.Add(cln0);

            // Both amount columns share the accounting display format from Globals and are
            // right-aligned, so debit and credit figures line up.
            GridPro.DataGridViewDoubleTextBoxColumn cln1 = new GridPro.DataGridViewDoubleTextBoxColumn();
            cln1.Name = "at_debit";
            cln1.HeaderText = _Divers.Iif_langue(Globals.Langue, "Débit", "Debit", "Debit");
            cln1.Width = 55;
            cln1.DisplayFormat = Globals.PictCpta;
            cln1.DataPropertyName = "at_debit";
            cln1.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            cln1.SortMode = DataGridViewColumnSortMode.NotSortable;
            // An increment of zero is set on both amount columns.
            cln1.Increment = 0;
            dataGridViewXPro1.Columns.Add(cln1);

            GridPro.DataGridViewDoubleTextBoxColumn cln2 = new GridPro.DataGridViewDoubleTextBoxColumn();
            cln2.Name = "at_credit";
            cln2.HeaderText = _Divers.Iif_langue(Globals.Langue, "Crédit", "Credit", "Credit");
            cln2.Width = 55;
            cln2.DisplayFormat = Globals.PictCpta;
            cln2.DataPropertyName = "at_credit";
            cln2.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            cln2.SortMode = DataGridViewColumnSortMode.NotSortable;
            cln2.Increment = 0;
            dataGridViewXPro1.Columns.Add(cln2);

            // This is called after all three columns are added, so the form is sized from their
            // final widths (150, 55 and 55).
            _Divers.FitFormToGridWidth(this, dataGridViewXPro1);

        }

        // _______ GUI _______
        
        private void AccountingDTALUAnnexeFrais_Form_Resize(object sender, EventArgs e)
        {
            // Keeps the two right-hand buttons anchored to the right edge: at the designer width
            // of 467 this puts cancel near 182 and save near 314.
            buttonXPro2.Left = Width - 285;
            buttonXPro1.Left = Width - 153;
        }

        private void BoutonPlus_Event(object sender, EventArgs e)
        {
            // The cast relies on the DataSource still being the DataTable assigned in the
            // constructor.
            DataTable dt = (DataTable)dataGridViewXPro1.DataSource;
            DataRow dr = dt.NewRow();
            // NewRow only creates a detached row. Adding it gives it the Added state, which is why
            // a confirmed cancel removes it again.
            dt.Rows.Add(dr);
        }

        private void BoutonMoins_Event(object sender, EventArgs e)
        {
            DataTable bs = (DataTable)dataGridViewXPro1.DataSource;

            // With MultiSelect off, the first selected cell is the only one, so its row is the row
            // to remove.
            if (dataGridViewXPro1.SelectedCells != null)
            {
                if (dataGridViewXPro1.SelectedCells.Count > 0)
                {
                    // Guards against a selected cell whose row index has no matching row in the
                    // table's view, such as a new-row placeholder.
                    if (dataGridViewXPro1.SelectedCells[0].RowIndex < bs.DefaultView.Count)
                    {
                        // The row is only marked deleted, through the view the grid shows, so the
                        // caller sees it gone and a confirmed cancel's RejectChanges brings it back.
                        bs.DefaultView[dataGridViewXPro1.SelectedCells[0].RowIndex].Delete();
                    }
                }
            }
        }
        
        private void BoutonAnnuler_Event(object sender, EventArgs e)
        {
            // The edits are reverted in the closing handler, once the close is confirmed.
            Close();
        }

        private void BoutonValider_Event(object sender, EventArgs e)
        {
            // Despite its name, this flag marks a save: it lets Close pass the confirmation prompt
            // in the closing handler while keeping the edits in the shared table.
            Annuler = true;
            Close();
        }

        private void AccountingDTALUAnnexeFrais_Form_Closing(object sender, FormClosingEventArgs e)
        {
            // Any close not started by the save button, including cancel, the title-bar cross and
            // an external Close, asks for confirmation; answering no keeps the form open with its
            // edits.
            if (Annuler == false)
            {
                // A no answer sets Cancel, which aborts the close and leaves the table untouched.
                // A yes answer falls through to the revert below.
                if (!(Dialogs.AnswerYesNo(MercatorApi.Api.Iif_langue(Globals.Langue, 8))))
                {
                    e.Cancel = true;
                }
                else
                {
                    // RejectChanges reverts every row of the caller's table to its last accepted
                    // state, dropping rows added here and restoring rows removed, so a confirmed
                    // close leaves the table as it arrived.
                    ((DataTable)dataGridViewXPro1.DataSource).RejectChanges();
                }
            }
        }

        // ________________ DESIGNER ________________

        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here. The DataTable belongs to the caller
            // and is left alone.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The designer turns off the grid's own add row. The constructor turns it back on, so a
        /// change made here is overridden at run time.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AccountingDTALUAnnexeFraisForm));
            this.bleuPro1 = new BoutonsPro.BleuPro();
            this.buttonXPro1 = new BoutonsPro.ButtonXPro();
            this.buttonXPro2 = new BoutonsPro.ButtonXPro();
            this.buttonXPro3 = new BoutonsPro.ButtonXPro();
            this.buttonItemPro1 = new BoutonsPro.ButtonItemPro();
            this.buttonItemPro2 = new BoutonsPro.ButtonItemPro();
            this.dataGridViewXPro1 = new GridPro.DataGridViewXPro(this.components);
            this.bleuPro1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewXPro1)).BeginInit();
            this.SuspendLayout();
            // 
            // bleuPro1
            // 
            this.bleuPro1.Controls.Add(this.buttonXPro1);
            this.bleuPro1.Controls.Add(this.buttonXPro2);
            this.bleuPro1.Controls.Add(this.buttonXPro3);
            this.bleuPro1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.bleuPro1.Location = new System.Drawing.Point(0, 316);
            this.bleuPro1.MaximumSize = new System.Drawing.Size(0, 0);
            this.bleuPro1.MinimumSize = new System.Drawing.Size(0, 0);
            this.bleuPro1.Name = StringTable.StringPool.GetString(352758);
            this.bleuPro1.PrefUserName = null;
            this.bleuPro1.Size = new System.Drawing.Size(467, 58);
            this.bleuPro1.TabIndex = 1;
            // 
            // buttonXPro1
            // 
            this.buttonXPro1.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonXPro1.Font = new System.Drawing.Font(StringTable.StringPool.GetString(21598), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonXPro1.Image = StringTable.Resources2.saveclose32;
            this.buttonXPro1.Location = new System.Drawing.Point(334, 5);
            this.buttonXPro1.Name = StringTable.StringPool.GetString(352775);
            this.buttonXPro1.Size = new System.Drawing.Size(120, 48);
            this.buttonXPro1.SubItemsExpandWidth = 16;
            this.buttonXPro1.TabIndex = 4;
            this.buttonXPro1.Text = StringTable.StringPool.GetString(352808);
            this.buttonXPro1.TextE = StringTable.StringPool.GetString(352831);
            this.buttonXPro1.TextN = StringTable.StringPool.GetString(352840);
            this.buttonXPro1.Click += new System.EventHandler(this.BoutonValider_Event);
            // 
            // buttonXPro2
            // 
            this.buttonXPro2.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonXPro2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonXPro2.Font = new System.Drawing.Font(StringTable.StringPool.GetString(21598), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonXPro2.Image = StringTable.Resources2.cancelclose32;
            this.buttonXPro2.Location = new System.Drawing.Point(200, 5);
            this.buttonXPro2.Name = StringTable.StringPool.GetString(352855);
            this.buttonXPro2.Size = new System.Drawing.Size(120, 48);
            this.buttonXPro2.SubItemsExpandWidth = 16;
            this.buttonXPro2.TabIndex = 3;
            this.buttonXPro2.Text = StringTable.StringPool.GetString(8831);
            this.buttonXPro2.TextE = StringTable.StringPool.GetString(22144);
            this.buttonXPro2.TextN = StringTable.StringPool.GetString(352888);
            this.buttonXPro2.Click += new System.EventHandler(this.BoutonAnnuler_Event);
            // 
            // buttonXPro3
            // 
            this.buttonXPro3.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonXPro3.Font = new System.Drawing.Font(StringTable.StringPool.GetString(21598), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonXPro3.Image = StringTable.Resources2.wrem32;
            this.buttonXPro3.Location = new System.Drawing.Point(12, 5);
            this.buttonXPro3.Name = StringTable.StringPool.GetString(352907);
            this.buttonXPro3.Size = new System.Drawing.Size(120, 48);
            this.buttonXPro3.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.buttonItemPro1,
            this.buttonItemPro2});
            this.buttonXPro3.SubItemsExpandWidth = 16;
            this.buttonXPro3.TabIndex = 1;
            this.buttonXPro3.Text = StringTable.StringPool.GetString(352940);
            this.buttonXPro3.TextE = StringTable.StringPool.GetString(352971);
            this.buttonXPro3.TextN = StringTable.StringPool.GetString(352988);
            // 
            // buttonItemPro1
            // 
            this.buttonItemPro1.FlatBackColor = System.Drawing.Color.Empty;
            this.buttonItemPro1.FlatDisabledBackColor = System.Drawing.Color.Empty;
            this.buttonItemPro1.GlobalItem = false;
            this.buttonItemPro1.Image = StringTable.Resources2.wrem16;
            this.buttonItemPro1.Image32 = StringTable.Resources2.wrem32;
            this.buttonItemPro1.Name = StringTable.StringPool.GetString(353017);
            this.buttonItemPro1.Text = StringTable.StringPool.GetString(352940);
            this.buttonItemPro1.TextE = StringTable.StringPool.GetString(353062);
            this.buttonItemPro1.TextN = StringTable.StringPool.GetString(353085);
            this.buttonItemPro1.Execute += new BoutonsPro.ButtonItemPro.ExecuteHandler(this.BoutonMoins_Event);
            // 
            // buttonItemPro2
            // 
            this.buttonItemPro2.FlatBackColor = System.Drawing.Color.Empty;
            this.buttonItemPro2.FlatDisabledBackColor = System.Drawing.Color.Empty;
            this.buttonItemPro2.GlobalItem = false;
            this.buttonItemPro2.Image = StringTable.Resources2.wadd16;
            this.buttonItemPro2.Image32 = StringTable.Resources2.wadd32;
            this.buttonItemPro2.Name = StringTable.StringPool.GetString(353114);
            this.buttonItemPro2.Text = StringTable.StringPool.GetString(353153);
            this.buttonItemPro2.TextE = StringTable.StringPool.GetString(352971);
            this.buttonItemPro2.TextN = StringTable.StringPool.GetString(352988);
            this.buttonItemPro2.Execute += new BoutonsPro.ButtonItemPro.ExecuteHandler(this.BoutonPlus_Event);
            // 
            // dataGridViewXPro1
            // 
            this.dataGridViewXPro1.AllowFilter = false;
            this.dataGridViewXPro1.AllowUserToAddRows = false;
            this.dataGridViewXPro1.AllowUserToDeleteRows = false;
            this.dataGridViewXPro1.AllowUserToOrderColumns = true;
            this.dataGridViewXPro1.AutoEnterPressedIgnoredColumns = null;
            this.dataGridViewXPro1.BackgroundColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font(StringTable.StringPool.GetString(21598), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewXPro1.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridViewXPro1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewXPro1.ColumnWhereEnterSimulatesClick = null;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font(StringTable.StringPool.GetString(21598), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewXPro1.DefaultCellStyle = dataGridViewCellStyle2;
            this.dataGridViewXPro1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridViewXPro1.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(215)))), ((int)(((byte)(229)))));
            this.dataGridViewXPro1.Location = new System.Drawing.Point(0, 0);
            this.dataGridViewXPro1.MultiSelect = false;
            this.dataGridViewXPro1.Name = StringTable.StringPool.GetString(318929);
            this.dataGridViewXPro1.PrefUserName = null;
            this.dataGridViewXPro1.Size = new System.Drawing.Size(467, 316);
            this.dataGridViewXPro1.TabIndex = 0;
            // 
            // AccountingDTALUAnnexeFraisForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(467, 374);
            this.Controls.Add(this.dataGridViewXPro1);
            this.Controls.Add(this.bleuPro1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject(StringTable.StringPool.GetString(9451))));
            this.Name = StringTable.StringPool.GetString(353180);
            this.Text = "Annex of fees";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.AccountingDTALUAnnexeFrais_Form_Closing);
            this.Resize += new System.EventHandler(this.AccountingDTALUAnnexeFrais_Form_Resize);
            this.bleuPro1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewXPro1)).EndInit();
            this.ResumeLayout(false);

        }

        // ________________ INTERFACES ________________

        void Interfaces.IExternalForm.Close()
        {
            // This goes through Form.Close, so the closing handler still runs. An external close
            // therefore gets the confirmation prompt and the revert like a cancel.
            Close();
        }

        /// <summary>
        /// This passes straight through to the form's own Name property, so reading or setting it
        /// through the interface changes the control name.
        /// </summary>
        string Interfaces.IExternalForm.Name
        {
            get
            {
                return Name;
            }
            set
            {
                Name = value;
            }
        }
    }
}
