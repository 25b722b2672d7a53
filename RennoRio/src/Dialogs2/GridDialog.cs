/*
 * Shows the Txt.Temp_historique table from a caller-supplied DataSet in a grid, with one check per
 * row and a button that opens the matching Txt.table rows. The constructor builds the controls and
 * stores the DataSet. _Load, fired by the form's Load event, binds the table and adds every column
 * plus two context-menu items. The menu handler writes c_ok into every row of that same DataSet,
 * so the caller's tables hold the checks once the dialog returns. The button column builds a
 * filtered copy of Txt.table for _Divers.ViewData and leaves the original rows untouched.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using MercatorApi;
using RennoRio;
using RennoRio._BaseClasses;
using RennoRio.GridPro;

namespace Dialogs2
{
    /// <summary>
    /// Dialog listing the special-order validation history held in the Txt.Temp_historique table,
    /// with a check per line and a button that shows the matching rows of the Txt.table table.
    /// </summary>
    internal class GridDialog : BaseForm2007
    {

        /// <summary>
        /// The caller's DataSet is kept by reference, not copied. It must contain both
        /// Txt.Temp_historique and Txt.table, and edits to c_ok land directly in it.
        /// </summary>
        private readonly DataSet dsHistoriqueQuitus;

        private System.ComponentModel.IContainer components;
        public ButtonX BtnCancel;
        public ButtonX BtnOk;
        private PanelEx gdTitre;
        private PictureBox picIcone;
        private DataGridViewXPro dataGridViewXPro1;

        /// <summary>
        /// InitializeComponent has to run before the lines below, because they set properties on
        /// controls it creates. The grid columns are built later, in _Load.
        /// </summary>
        public GridDialog(DataSet dsHistoriqueQuitus)
        {

            //This call is required by the Windows Form Designer.
            InitializeComponent();

            this.dsHistoriqueQuitus = dsHistoriqueQuitus;

            picIcone.Image = _Divers.GetSystemImageQuestion();
            _Divers.ChangeForeColor(gdTitre);
            gdTitre.Text = _Divers.Iif_langue(Globals.Langue, RennoRio.Universal.Ordonnance, "Order", "Ordenanza especial");
            BtnCancel.Text = Api.Iif_langue(Globals.Langue, 1);
        }

        /// <summary>
        /// Attached to the form's Load event at the end of InitializeComponent, so the controls and
        /// the stored DataSet already exist when it runs.
        /// </summary>
        private void _Load(object sender, EventArgs e)
        {
            // Auto-generation is turned off before the data source is bound, so only the columns
            // added below appear and none are built from the table schema.
            dataGridViewXPro1.AutoGenerateColumns = false;
            dataGridViewXPro1.AllowRupture = false;
            dataGridViewXPro1.AllowFilter = false;
            dataGridViewXPro1.SelectionMode = DataGridViewSelectionMode.FullRowSelect;

            // Binding happens before any column is added. Each column added afterwards finds its
            // field through DataPropertyName.
            dataGridViewXPro1.DataSource = dsHistoriqueQuitus.Tables[Txt.Temp_historique];

            // The user, central and local validation columns are added only when the user database
            // type is not DX; the date, check, button and reason columns are always present.
            if (Globals.ParamsMap[Txt.userdbType] != Txt.DX)
            {
                dataGridViewXPro1.Columns.Add("user_code", _Divers.Iif_langue(Globals.Langue, "Code Mercator", "Mercator code", "Mercator code"));
                dataGridViewXPro1.Columns["user_code"].Width = 160;
                dataGridViewXPro1.Columns["user_code"].DataPropertyName = "user_code";
                dataGridViewXPro1.Columns["user_code"].ReadOnly = true;

                var i_centrale = dataGridViewXPro1.Columns.Add("u_debloque", _Divers.Iif_langue(Globals.Langue, RennoRio.Universal.Debloquee, "Central Validation", "Validación Central"));
                dataGridViewXPro1.Columns["u_debloque"].Width = 90;
                dataGridViewXPro1.Columns["u_debloque"].DataPropertyName = "u_debloque";
                dataGridViewXPro1.Columns["u_debloque"].ReadOnly = true;

                var i_local = dataGridViewXPro1.Columns.Add("u_valide_qtt", _Divers.Iif_langue(Globals.Langue, "Validation locale", "Local validation", "Validación Local"));
                dataGridViewXPro1.Columns["u_valide_qtt"].Width = 90;
                dataGridViewXPro1.Columns["u_valide_qtt"].DataPropertyName = "u_valide_qtt";
                dataGridViewXPro1.Columns["u_valide_qtt"].ReadOnly = true;
            }

            var lastIndex = dataGridViewXPro1.Columns.Add("lst_modification", _Divers.Iif_langue(Globals.Langue, "Valide le", "Validated at", "Valide le"));
            dataGridViewXPro1.Columns["lst_modification"].Width = 68;
            dataGridViewXPro1.Columns["lst_modification"].DataPropertyName = "lst_modification";
            // The Api.Iif call picks between a fixed day/month/year pattern and the general
            // date-time pattern, depending on Globals.DateMdyFlag.
            dataGridViewXPro1.Columns["lst_modification"].DefaultCellStyle.Format = Api.Iif(Globals.DateMdyFlag, "dd/MM/yyyy", "G");
            dataGridViewXPro1.Columns["lst_modification"].ReadOnly = true;

            // Checked and unchecked map to the booleans true and false, which are the same values
            // mnuAccepter_Click writes into c_ok.
            var c_check = new CheckBoxColumn();
            c_check.Name = Txt.c_ok;
            c_check.HeaderText = "";
            c_check.CheckValueChecked = true;
            c_check.CheckValueUnchecked = false;
            // Bound to the Txt.c_ok field, so values written to the table rows show up in this
            // column.
            c_check.DataPropertyName = Txt.c_ok;
            c_check.Width = 40;
            c_check.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewXPro1.Columns.Add(c_check);

            // Button column whose clicks reach dataGridViewXPro1_CellSuperClick. That handler
            // recognises the column by its Name "c_visu".
            var c_visu = new DataGridViewHidableButtonXColumn();
            c_visu.Name = "c_visu";
            c_visu.Image = Resources2._catch;
            var ibutton = dataGridViewXPro1.Columns.Add(c_visu);
            dataGridViewXPro1.Columns["c_visu"].Width = 34;
            dataGridViewXPro1.Columns["c_visu"].HeaderText = "";
            // Pressing Enter in a row acts like clicking its detail button.
            dataGridViewXPro1.ColumnWhereEnterSimulatesClick = c_visu;

            // The text shown here is also the key used to select the detail rows when the c_visu
            // button is clicked.
            var iMotif = dataGridViewXPro1.Columns.Add("crypted_filename", _Divers.Iif_langue(Globals.Langue, RennoRio.Universal.Motif, "Reason", "Motivo"));
            dataGridViewXPro1.Columns["crypted_filename"].Width = 500;
            dataGridViewXPro1.Columns["crypted_filename"].DataPropertyName = "crypted_filename";
            dataGridViewXPro1.Columns["crypted_filename"].ReadOnly = true;

            var mnuMotifPopup = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, "Valid", "Validar", "Valider"));
            mnuMotifPopup.Name = "mnuAccepter";
            mnuMotifPopup.Click += mnuAccepter_Click;

            var mnuMotifPopup2 = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, "Unvalid", "Invalidar", "Invalider"));
            mnuMotifPopup2.Name = "mnuRefuser";
            // Both menu items share one handler, which tells them apart by their Name.
            mnuMotifPopup2.Click += mnuAccepter_Click;

            // The separator is appended after whatever items the grid's ContextMenuStripGrid
            // already holds, and the two menu items follow it.
            var rule = dataGridViewXPro1.ContextMenuStripGrid.Items.Add(new ToolStripSeparator());
            dataGridViewXPro1.ContextMenuStripGrid.Items.AddRange(new ToolStripMenuItem[] { mnuMotifPopup, mnuMotifPopup2 });

            dataGridViewXPro1.CellSuperClick += dataGridViewXPro1_CellSuperClick;
        }

        /// <summary>
        /// Header cells report a negative row or column index and are ignored.
        /// </summary>
        private void dataGridViewXPro1_CellSuperClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0)
            {
                if (e.ColumnIndex >= 0)
                {
                    // The column is matched by Name rather than by index. AllowUserToOrderColumns
                    // is true and the non-DX case adds three columns in front, so the button's
                    // position can change.
                    if (dataGridViewXPro1.Columns[e.ColumnIndex].Name == "c_visu")
                    {
                        // Clone copies only the table structure, so the detail view gets the same
                        // columns with no rows.
                        var dt = dsHistoriqueQuitus.Tables[Txt.table].Clone();

                        // The reason text is passed through UnquoteSql before being placed inside
                        // the quoted Select filter, so a quote in the text does not end the
                        // literal.
                        var foundValues = dsHistoriqueQuitus.Tables[Txt.table].Select("crypted_filename='" + Api.UnquoteSql(dataGridViewXPro1.Rows[e.RowIndex].Cells["crypted_filename"].Value.ToString()) + "'");
                        foreach (var foundValue in foundValues)
                        {
                            // ImportRow copies the row values into the cloned table, since a row
                            // cannot belong to two tables.
                            dt.ImportRow(foundValue);
                        }

                        // Example: if two Txt.table rows share the clicked row's crypted_filename,
                        // dt holds those two rows, and a one-table DataSet wrapping dt is what
                        // _Divers.ViewData receives.
                        var clone = new DataSet("odx");
                        clone.Tables.Add(dt);
                        _Divers.ViewData(clone, true);
                    }
                }
            }
        }

        /// <summary>
        /// The cast to ToolStripMenuItem holds because this handler is attached only to the two
        /// menu items built in _Load.
        /// </summary>
        private void mnuAccepter_Click(object sender, EventArgs e)
        {
            var mnuAccepter = (ToolStripMenuItem)sender;

            // The value comes from the menu item's Name, so renaming "mnuAccepter" or "mnuRefuser"
            // changes which value is written.
            var value = mnuAccepter.Name.Contains("mnuAccepter");

            // Every row is changed, not just the selected one; the grid follows through its
            // binding to this table.
            foreach (DataRow r in dsHistoriqueQuitus.Tables[Txt.Temp_historique].Rows)
            {
                r[Txt.c_ok] = value;
            }
        }

        /// <summary>
        /// Disposing the components container also releases the grid, which InitializeComponent
        /// created with this.components.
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
        /// Layout built by the designer. BtnOk and BtnCancel carry DialogResult OK and Cancel and
        /// are set as AcceptButton and CancelButton. When the form is shown with ShowDialog, either
        /// button closes it with its result. The grid is created with the components container, and
        /// the form's Load event is wired to _Load here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            DataGridViewCellStyle headerStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle cellStyle = new DataGridViewCellStyle();
            this.BtnCancel = new ButtonX();
            this.BtnOk = new ButtonX();
            this.gdTitre = new PanelEx();
            this.picIcone = new PictureBox();
            this.dataGridViewXPro1 = new DataGridViewXPro(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.picIcone)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewXPro1)).BeginInit();
            this.SuspendLayout();
            //
            // BtnCancel
            //
            this.BtnCancel.AccessibleRole = AccessibleRole.PushButton;
            this.BtnCancel.ColorTable = eButtonColor.OrangeWithBackground;
            this.BtnCancel.DialogResult = DialogResult.Cancel;
            this.BtnCancel.Location = new Point(355, 336);
            this.BtnCancel.Name = "BtnCancel";
            this.BtnCancel.Size = new Size(77, 24);
            this.BtnCancel.TabIndex = 3;
            this.BtnCancel.Text = "Cancel";
            //
            // BtnOk
            //
            this.BtnOk.AccessibleRole = AccessibleRole.PushButton;
            this.BtnOk.ColorTable = eButtonColor.OrangeWithBackground;
            this.BtnOk.DialogResult = DialogResult.OK;
            this.BtnOk.Location = new Point(272, 336);
            this.BtnOk.Name = "BtnOk";
            this.BtnOk.Size = new Size(77, 24);
            this.BtnOk.TabIndex = 2;
            this.BtnOk.Text = "OK";
            //
            // gdTitre
            //
            this.gdTitre.AntiAlias = false;
            this.gdTitre.CanvasColor = SystemColors.Control;
            this.gdTitre.Location = new Point(55, 19);
            this.gdTitre.Name = "gdTitre";
            this.gdTitre.Size = new Size(433, 36);
            this.gdTitre.Style.Border = eBorderType.SingleLine;
            this.gdTitre.Style.BorderWidth = 0;
            this.gdTitre.Style.ForeColor.ColorSchemePart = eColorSchemePart.PanelText;
            this.gdTitre.Style.GradientAngle = 90;
            this.gdTitre.Style.LineAlignment = StringAlignment.Near;
            this.gdTitre.Style.WordWrap = true;
            this.gdTitre.TabIndex = 0;
            //
            // picIcone
            //
            this.picIcone.BackColor = Color.Transparent;
            this.picIcone.Location = new Point(12, 12);
            this.picIcone.Name = "picIcone";
            this.picIcone.Size = new Size(32, 32);
            this.picIcone.TabIndex = 31;
            this.picIcone.TabStop = false;
            //
            // dataGridViewXPro1
            //
            this.dataGridViewXPro1.AllowUserToAddRows = false;
            this.dataGridViewXPro1.AllowUserToDeleteRows = false;
            this.dataGridViewXPro1.AllowUserToOrderColumns = true;
            this.dataGridViewXPro1.AutoEnterPressedIgnoredColumns = null;
            this.dataGridViewXPro1.BackgroundColor = Color.White;
            headerStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            headerStyle.BackColor = SystemColors.Control;
            headerStyle.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            headerStyle.ForeColor = SystemColors.WindowText;
            headerStyle.SelectionBackColor = SystemColors.Highlight;
            headerStyle.SelectionForeColor = SystemColors.HighlightText;
            headerStyle.WrapMode = DataGridViewTriState.True;
            this.dataGridViewXPro1.ColumnHeadersDefaultCellStyle = headerStyle;
            this.dataGridViewXPro1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewXPro1.ColumnWhereEnterSimulatesClick = null;
            cellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            cellStyle.BackColor = SystemColors.Window;
            cellStyle.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            cellStyle.ForeColor = SystemColors.ControlText;
            cellStyle.SelectionBackColor = SystemColors.Highlight;
            cellStyle.SelectionForeColor = SystemColors.ControlText;
            cellStyle.WrapMode = DataGridViewTriState.False;
            this.dataGridViewXPro1.DefaultCellStyle = cellStyle;
            this.dataGridViewXPro1.GridColor = Color.FromArgb(208, 215, 229);
            this.dataGridViewXPro1.Location = new Point(89, 61);
            this.dataGridViewXPro1.MultiSelect = false;
            this.dataGridViewXPro1.Name = "dataGridViewXPro1";
            this.dataGridViewXPro1.PrefUserName = null;
            this.dataGridViewXPro1.Size = new Size(563, 250);
            this.dataGridViewXPro1.TabIndex = 1;
            //
            // GridDialog
            //
            this.AcceptButton = this.BtnOk;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.BtnCancel;
            this.ClientSize = new Size(680, 372);
            this.Controls.Add(this.dataGridViewXPro1);
            this.Controls.Add(this.BtnCancel);
            this.Controls.Add(this.BtnOk);
            this.Controls.Add(this.gdTitre);
            this.Controls.Add(this.picIcone);
            this.DoubleBuffered = true;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Name = "GridDialog";
            this.ShowIcon = false;
            this.Load += new EventHandler(this._Load);
            ((System.ComponentModel.ISupportInitialize)(this.picIcone)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewXPro1)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
