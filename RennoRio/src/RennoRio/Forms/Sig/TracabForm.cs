/*
 * Shows a caller-supplied DataTable in a read-only grid, next to a left-hand panel of checkboxes
 * that hide or show rows by their typeDoc code and number. The constructor does all the wiring
 * once InitializeComponent has created the panel and grid: it builds the title from its arguments,
 * creates the checkboxes, adds the bound columns (visible and hidden), and attaches formatting and
 * click handlers as anonymous delegates. Clicks on the button columns read the clicked row's
 * hidden cells. Depending on the row, they call one of Globals.MainInstance's Show...Existing
 * methods, send a formatted command through _Divers.DoCmdWithOpenVfpForm, or open a new window
 * through the STOCK SigStock. The same table, kept in dtTracab, also feeds the printing members,
 * which route output by a module check.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using MercatorApi;
using RennoRio._BaseClasses;
using RennoRio.GridPro;
using RennoRio.Reporting;
using RennoRio.Interfaces;
using RennoRio.Forms.Sig;
using RennoRio.Sig;
using MercatorController;

namespace RennoRio.Forms.Sig
{
    /// <summary>
    /// Read-only grid window built entirely in its constructor. The checkbox handler, the anonymous
    /// grid handlers and the printing members all read the columns added there by name, so a
    /// renamed or removed column breaks them.
    /// </summary>
    public class TracabForm : BaseForm, IPrintableForm, IStandardPrintableForm
    {
        /// <summary>
        /// Stores the constructor's forward flag. The constructor itself branches on its parameter,
        /// not on this field.
        /// </summary>
        internal bool Forward;
        /// <summary>
        /// Stores the constructor's id_lot argument as given.
        /// </summary>
        internal string LotId;

        /// <summary>
        /// The table bound to the grid. PrintPrev also sends it to the tunnel, and
        /// DataSourceForReport exposes its DataSet.
        /// </summary>
        private DataTable dtTracab;
        /// <summary>
        /// Article code from the constructor. It is forwarded to SigStock.ShowTracabWindow when one
        /// of the two text-button columns is clicked.
        /// </summary>
        private string article;

        /// <summary>
        /// Designer container that owns the grid. Dispose releases it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Left-docked panel that holds all the filter checkboxes. They are created in code, not in
        /// the designer.
        /// </summary>
        private Panel panelChecks;
        /// <summary>
        /// Main grid. It is bound to dtTracab, and its columns are defined in the constructor
        /// rather than generated.
        /// </summary>
        private DataGridViewXPro gridTracab;

        /// <summary>
        /// Builds the whole window from the caller's data. The dt columns must match every
        /// DataPropertyName used below, and lib must not be null because TrimEnd is called on it.
        /// The forward flag selects the title text and which of two checkbox name/label sets is
        /// used for the first group.
        /// </summary>
        public TracabForm(string id_lot, bool forward, DataTable dt, string art, int num, string lib)
            : base(StringTable.StringPool.GetString(1784761))
        {

            Forward = forward;
            LotId = id_lot;
            dtTracab = dt;
            article = art;

            // InitializeComponent creates panelChecks and gridTracab. Every later line that
            // touches them, starting with the TouchControls registration, would hit a null
            // reference if this call moved down.
            InitializeComponent();

            if (!Globals.DesignMode)
                TouchControls.Add(panelChecks);

            // The forward flag picks one of two title texts. Each one goes through
            // _Divers.Iif_langue together with Globals.Langue.
            if (forward)
            {
                Text = _Divers.Iif_langue(Globals.Langue,
                   StringTable.StringPool.GetString(1784784),
                   StringTable.StringPool.GetString(1784784),
                   StringTable.StringPool.GetString(1784803));
            }
            else
            {
                Text = _Divers.Iif_langue(Globals.Langue,
                   StringTable.StringPool.GetString(1784838),
                   StringTable.StringPool.GetString(1784838),
                   StringTable.StringPool.GetString(1784855));
            }

            // Appends xFunctions.xDesign(art), a separator, a label, num, and lib wrapped in two
            // pool strings. The lib part is added only when lib still has text after trailing
            // spaces are trimmed, so a blank or all-space lib adds nothing.
            Text += xFunctions.xDesign(art) + StringTable.StringPool.GetString(1784888) + _Divers.Iif_langue(Globals.Langue,
                   StringTable.StringPool.GetString(1784899),
                   StringTable.StringPool.GetString(1784906),
                   StringTable.StringPool.GetString(1784913)) + num.ToString() + (lib.TrimEnd() != "" ? StringTable.StringPool.GetString(16805) + lib.TrimEnd() + StringTable.StringPool.GetString(16911) : "");
            // Gives the checkbox panel the form's background colour so the created checkboxes
            // blend in.
            if (panelChecks != null)
                panelChecks.BackColor = BackColor;
            if (forward)
            {
                // Creates two checkboxes, or three when the ParamsMap entry equals the compared
                // pool string. Each is named prefix + i; EventCheckBox later reads the last
                // character of that name as the number and the one before it as the typeDoc code.
                // The scheme only works while i is a single digit.
                for (int i = 1; i <= 2 + (Globals.ParamsMap[StringTable.StringPool.GetString(972220)] == StringTable.StringPool.GetString(1878) ? 1 : 0); i++)
                {
                    CheckBoxX a = new CheckBoxX();
                    a.BackgroundStyle.Class = "";
                    a.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
                    a.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
                    a.Name = StringTable.StringPool.GetString(1761516) + i;
                    // The label comes from xFunctions.xLibTypeDoc, using the same type string and
                    // index i that the name encodes.
                    a.Text = xFunctions.xLibTypeDoc(StringTable.StringPool.GetString(113909), i, Globals.Langue);
                    // Every checkbox starts checked, matching the grid, where all rows start
                    // visible.
                    a.Checked = true;

                    // Rows are spaced 20 pixels apart from y = 6, so i = 1, 2 and 3 land at 6, 26
                    // and 46. The second group starts at 86, which leaves room for the third box.
                    a.Location = new Point(3, (i - 1) * 20 + 6);
                    a.Size = new System.Drawing.Size(110, 20);

                    a.TabIndex = i;
                    // All checkboxes share EventCheckBox, which tells them apart only by Name.
                    a.CheckedChangedEx += new DevComponents.DotNetBar.Controls.CheckBoxXChangeEventHandler(this.EventCheckBox);

                    panelChecks.Controls.Add(a);
                }
            }
            else
            {
                // Backward variant of the first group. It uses a different ParamsMap key to decide
                // between two and three boxes, and a different name prefix and label type, but the
                // same layout and naming-by-index scheme.
                for (int i = 1; i <= 2 + (Globals.ParamsMap[StringTable.StringPool.GetString(972241)] == StringTable.StringPool.GetString(1878) ? 1 : 0); i++)
                {
                    CheckBoxX a = new CheckBoxX();
                    a.BackgroundStyle.Class = "";
                    a.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
                    a.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
                    a.Name = StringTable.StringPool.GetString(1784920) + i;
                    a.Text = xFunctions.xLibTypeDoc(StringTable.StringPool.GetString(12802), i, Globals.Langue);
                    a.Checked = true;

                    a.Location = new Point(3, (i - 1) * 20 + 6);
                    a.Size = new System.Drawing.Size(110, 20);

                    a.TabIndex = i;
                    a.CheckedChangedEx += new DevComponents.DotNetBar.Controls.CheckBoxXChangeEventHandler(this.EventCheckBox);

                    panelChecks.Controls.Add(a);
                }
            }

            // Second group, always exactly two boxes, built with the same name + index pattern so
            // EventCheckBox can decode them.
            for (int i = 1; i <= 2; i++)
            {
                CheckBoxX a = new CheckBoxX();
                a.BackgroundStyle.Class = "";
                a.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
                a.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
                a.Name = StringTable.StringPool.GetString(1784939) + i;
                a.Text = xFunctions.xLibTypeDoc(StringTable.StringPool.GetString(23982), i, Globals.Langue);
                a.Checked = true;

                // Placed at y = 86 and 106, below the first group's maximum of three rows.
                a.Location = new Point(3, (i - 1) * 20 + 86);
                a.Size = new System.Drawing.Size(110, 20);

                // Tab indices 4 and 5 follow the first group's 1 to 3.
                a.TabIndex = i + 3;
                a.CheckedChangedEx += new DevComponents.DotNetBar.Controls.CheckBoxXChangeEventHandler(this.EventCheckBox);

                panelChecks.Controls.Add(a);
            }

            // Single box with a fixed name and no index. EventCheckBox recognises it by its full
            // name and treats it as number 0 with its own typeDoc code.
            CheckBoxX b = new CheckBoxX();
            b.BackgroundStyle.Class = "";
            b.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            b.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            b.Name = StringTable.StringPool.GetString(1779111);
            b.Text = _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(1779130),
                StringTable.StringPool.GetString(1779157), StringTable.StringPool.GetString(1779174));
            b.Checked = true;

            // Placed at y = 146, below the second group's boxes at 86 and 106.
            b.Location = new Point(3, 146);
            b.Size = new System.Drawing.Size(110, 20);

            b.TabIndex = 6;
            b.CheckedChangedEx += new DevComponents.DotNetBar.Controls.CheckBoxXChangeEventHandler(this.EventCheckBox);

            panelChecks.Controls.Add(b);

            // With AutoGenerateColumns off, only the columns added below appear. Each is bound to
            // dt by its DataPropertyName. AllowFilter false here overrides the designer's true.
            gridTracab.AutoGenerateColumns = false;
            gridTracab.AllowRupture = false;
            gridTracab.AllowFilter = false;
            gridTracab.DataSource = dt;

            // The typeDoc column. EventCheckBox, the click handler and ShowBillingExisting all
            // compare or pass its value.
            int col = gridTracab.Columns.Add(new RupturableDataGridViewTextBoxColumn(StringTable.StringPool.GetString(114985), ""));
            gridTracab.Columns[StringTable.StringPool.GetString(114985)].Width = 15;
            gridTracab.Columns[StringTable.StringPool.GetString(114985)].DataPropertyName = StringTable.StringPool.GetString(114985);

            // Rupturable column, whose values the click handler strips of
            // DataGridViewXPro.RuptureChar before use.
            col = gridTracab.Columns.Add(new RupturableDataGridViewTextBoxColumn(StringTable.StringPool.GetString(23601),
                _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(847130),
                StringTable.StringPool.GetString(694330),
                StringTable.StringPool.GetString(694330))));
            gridTracab.Columns[StringTable.StringPool.GetString(23601)].Width = 50;
            gridTracab.Columns[StringTable.StringPool.GetString(23601)].DataPropertyName = StringTable.StringPool.GetString(23601);

            col = gridTracab.Columns.Add(StringTable.StringPool.GetString(26560),
                _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(847145),
                StringTable.StringPool.GetString(847154),
                StringTable.StringPool.GetString(847154),
                StringTable.StringPool.GetString(847163)));
            gridTracab.Columns[StringTable.StringPool.GetString(26560)].Width = 75;
            gridTracab.Columns[StringTable.StringPool.GetString(26560)].DataPropertyName = StringTable.StringPool.GetString(26560);

            col = gridTracab.Columns.Add(StringTable.StringPool.GetString(33195),
                _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(235054),
                StringTable.StringPool.GetString(707964),
                StringTable.StringPool.GetString(235054)));
            gridTracab.Columns[StringTable.StringPool.GetString(33195)].Width = 68;
            gridTracab.Columns[StringTable.StringPool.GetString(33195)].DataPropertyName = StringTable.StringPool.GetString(33195);
            // Date display format is one of two pool strings, chosen by Globals.DateMdyFlag.
            gridTracab.Columns[StringTable.StringPool.GetString(33195)].DefaultCellStyle.Format = Api.Iif(Globals.DateMdyFlag, StringTable.StringPool.GetString(446004), StringTable.StringPool.GetString(445983));

            col = gridTracab.Columns.Add(new RupturableDataGridViewTextBoxColumn(StringTable.StringPool.GetString(1397917),
                _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(1761392),
                StringTable.StringPool.GetString(1761409),
                StringTable.StringPool.GetString(1397884))));
            gridTracab.Columns[StringTable.StringPool.GetString(1397917)].Width = 85;
            gridTracab.Columns[StringTable.StringPool.GetString(1397917)].DataPropertyName = StringTable.StringPool.GetString(1397917);

            col = gridTracab.Columns.Add(StringTable.StringPool.GetString(539),
                _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(847174),
                StringTable.StringPool.GetString(847179),
                StringTable.StringPool.GetString(847174)));
            gridTracab.Columns[StringTable.StringPool.GetString(539)].Width = 60;
            gridTracab.Columns[StringTable.StringPool.GetString(539)].DataPropertyName = StringTable.StringPool.GetString(539);
            gridTracab.Columns[StringTable.StringPool.GetString(539)].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            // Right-aligned and formatted with Globals.PictQ.
            gridTracab.Columns[StringTable.StringPool.GetString(539)].DefaultCellStyle.Format = Globals.PictQ;

            // One of the two columns whose display format CellFormatting sets per row.
            col = gridTracab.Columns.Add(StringTable.StringPool.GetString(4628),
                _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(847184),
                StringTable.StringPool.GetString(847193),
                StringTable.StringPool.GetString(847202)));
            gridTracab.Columns[StringTable.StringPool.GetString(4628)].Width = 80;
            gridTracab.Columns[StringTable.StringPool.GetString(4628)].DataPropertyName = StringTable.StringPool.GetString(4628);
            gridTracab.Columns[StringTable.StringPool.GetString(4628)].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;

            // The other column whose format CellFormatting rewrites from the row's hidden decimals
            // count.
            col = gridTracab.Columns.Add(StringTable.StringPool.GetString(140156), _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(847211),
                StringTable.StringPool.GetString(847222), StringTable.StringPool.GetString(847211)));
            gridTracab.Columns[StringTable.StringPool.GetString(140156)].Width = 90;
            gridTracab.Columns[StringTable.StringPool.GetString(140156)].DataPropertyName = StringTable.StringPool.GetString(140156);
            gridTracab.Columns[StringTable.StringPool.GetString(140156)].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;

            col = gridTracab.Columns.Add(new RupturableDataGridViewTextBoxColumn(StringTable.StringPool.GetString(734175), ""));
            gridTracab.Columns[StringTable.StringPool.GetString(734175)].Width = 32;
            gridTracab.Columns[StringTable.StringPool.GetString(734175)].DataPropertyName = StringTable.StringPool.GetString(734175);

            // Image button column. Its clicks are handled by the first branch of CellSuperClick.
            DataGridViewHidableButtonXColumn dgvBtn = new DataGridViewHidableButtonXColumn();
            dgvBtn.Name = StringTable.StringPool.GetString(573633);
            dgvBtn.HeaderText = "";
            dgvBtn.Image = StringTable.Resources2._catch;
            dgvBtn.Width = 34;

            col = gridTracab.Columns.Add(dgvBtn);

            col = gridTracab.Columns.Add(StringTable.StringPool.GetString(287954), _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(860310),
                StringTable.StringPool.GetString(860319), StringTable.StringPool.GetString(860334)));
            gridTracab.Columns[StringTable.StringPool.GetString(287954)].Width = 150;
            gridTracab.Columns[StringTable.StringPool.GetString(287954)].DataPropertyName = StringTable.StringPool.GetString(287954);

            col = gridTracab.Columns.Add(StringTable.StringPool.GetString(1778254), _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(1778269),
                StringTable.StringPool.GetString(1778282), StringTable.StringPool.GetString(1778295)));
            gridTracab.Columns[StringTable.StringPool.GetString(1778254)].Width = 65;
            gridTracab.Columns[StringTable.StringPool.GetString(1778254)].DataPropertyName = StringTable.StringPool.GetString(1778254);
            gridTracab.Columns[StringTable.StringPool.GetString(1778254)].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;

            col = gridTracab.Columns.Add(StringTable.StringPool.GetString(1778308), _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(1778323),
                StringTable.StringPool.GetString(1778344), StringTable.StringPool.GetString(1778367)));
            gridTracab.Columns[StringTable.StringPool.GetString(1778308)].Width = 90;
            gridTracab.Columns[StringTable.StringPool.GetString(1778308)].DataPropertyName = StringTable.StringPool.GetString(1778308);

            col = gridTracab.Columns.Add(StringTable.StringPool.GetString(972190),
                _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(861448),
                StringTable.StringPool.GetString(861467), StringTable.StringPool.GetString(861478)));
            gridTracab.Columns[StringTable.StringPool.GetString(972190)].Width = 100;
            gridTracab.Columns[StringTable.StringPool.GetString(972190)].DataPropertyName = StringTable.StringPool.GetString(972190);

            col = gridTracab.Columns.Add(StringTable.StringPool.GetString(847235),
                _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(847260),
                StringTable.StringPool.GetString(847283), StringTable.StringPool.GetString(847306)));
            gridTracab.Columns[StringTable.StringPool.GetString(847235)].Width = 80;
            gridTracab.Columns[StringTable.StringPool.GetString(847235)].DataPropertyName = StringTable.StringPool.GetString(847235);
            gridTracab.Columns[StringTable.StringPool.GetString(847235)].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            // Formatted with Globals.PictBase, as is the next column.
            gridTracab.Columns[StringTable.StringPool.GetString(847235)].DefaultCellStyle.Format = Globals.PictBase;

            col = gridTracab.Columns.Add(StringTable.StringPool.GetString(265156),
                _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(847325),
                    StringTable.StringPool.GetString(847344), StringTable.StringPool.GetString(847325)));
            gridTracab.Columns[StringTable.StringPool.GetString(265156)].Width = 90;
            gridTracab.Columns[StringTable.StringPool.GetString(265156)].DataPropertyName = StringTable.StringPool.GetString(265156);
            gridTracab.Columns[StringTable.StringPool.GetString(265156)].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            gridTracab.Columns[StringTable.StringPool.GetString(265156)].DefaultCellStyle.Format = Globals.PictBase;

            // Text button column, the first of the two that open a new window through
            // SigStock.ShowTracabWindow.
            DataGridViewHidableButtonXColumn dgvBtn2 = new DataGridViewHidableButtonXColumn();

            dgvBtn2.Name = StringTable.StringPool.GetString(1699332);
            dgvBtn2.DefaultCellStyle.Font = new System.Drawing.Font(StringTable.StringPool.GetString(710522), 6F);
            dgvBtn2.UseColumnTextForButtonValue = true;
            dgvBtn2.Text = StringTable.StringPool.GetString(1699347);
            dgvBtn2.Width = 34;
            dgvBtn2.HeaderText = "";

            col = gridTracab.Columns.Add(dgvBtn2);

            // Second text button column. Clicking it passes true as ShowTracabWindow's first
            // argument; the previous column passes false.
            DataGridViewHidableButtonXColumn dgvBtn3 = new DataGridViewHidableButtonXColumn();

            dgvBtn3.Name = StringTable.StringPool.GetString(1699356);
            dgvBtn3.DefaultCellStyle.Font = new System.Drawing.Font(StringTable.StringPool.GetString(710522), 6F);
            dgvBtn3.UseColumnTextForButtonValue = true;
            dgvBtn3.Text = StringTable.StringPool.GetString(1699371);
            dgvBtn3.Width = 34;
            dgvBtn3.HeaderText = "";

            col = gridTracab.Columns.Add(dgvBtn3);

            col = gridTracab.Columns.Add(StringTable.StringPool.GetString(24437),
                _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(1624907),
                StringTable.StringPool.GetString(1624894),
                StringTable.StringPool.GetString(1624894)));
            gridTracab.Columns[StringTable.StringPool.GetString(24437)].Width = 50;
            gridTracab.Columns[StringTable.StringPool.GetString(24437)].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            gridTracab.Columns[StringTable.StringPool.GetString(24437)].DataPropertyName = StringTable.StringPool.GetString(24437);

            // Hidden columns from here to the end of the list. They stay bound so the handlers can
            // read their values by column name; removing one breaks the click, formatting or
            // filter logic.
            col = gridTracab.Columns.Add(StringTable.StringPool.GetString(4610), StringTable.StringPool.GetString(4610));
            gridTracab.Columns[StringTable.StringPool.GetString(4610)].Visible = false;
            gridTracab.Columns[StringTable.StringPool.GetString(4610)].DataPropertyName = StringTable.StringPool.GetString(4610);

            col = gridTracab.Columns.Add(StringTable.StringPool.GetString(4633), StringTable.StringPool.GetString(4633));
            gridTracab.Columns[StringTable.StringPool.GetString(4633)].Visible = false;
            gridTracab.Columns[StringTable.StringPool.GetString(4633)].DataPropertyName = StringTable.StringPool.GetString(4633);

            col = gridTracab.Columns.Add(StringTable.StringPool.GetString(27911), StringTable.StringPool.GetString(27911));
            gridTracab.Columns[StringTable.StringPool.GetString(27911)].Visible = false;
            gridTracab.Columns[StringTable.StringPool.GetString(27911)].DataPropertyName = StringTable.StringPool.GetString(27911);

            col = gridTracab.Columns.Add(StringTable.StringPool.GetString(26571), StringTable.StringPool.GetString(26571));
            gridTracab.Columns[StringTable.StringPool.GetString(26571)].Visible = false;
            gridTracab.Columns[StringTable.StringPool.GetString(26571)].DataPropertyName = StringTable.StringPool.GetString(26571);

            col = gridTracab.Columns.Add(StringTable.StringPool.GetString(281134), StringTable.StringPool.GetString(281134));
            gridTracab.Columns[StringTable.StringPool.GetString(281134)].Visible = false;
            gridTracab.Columns[StringTable.StringPool.GetString(281134)].DataPropertyName = StringTable.StringPool.GetString(281134);

            col = gridTracab.Columns.Add(StringTable.StringPool.GetString(9782), StringTable.StringPool.GetString(9782));
            gridTracab.Columns[StringTable.StringPool.GetString(9782)].Visible = false;
            gridTracab.Columns[StringTable.StringPool.GetString(9782)].DataPropertyName = StringTable.StringPool.GetString(9782);

            // Sets the display format per row for the two amount-like columns.
            gridTracab.CellFormatting += delegate (object sender, DataGridViewCellFormattingEventArgs e)
            {
                if (gridTracab.Columns[e.ColumnIndex].Name == StringTable.StringPool.GetString(140156) || gridTracab.Columns[e.ColumnIndex].Name == StringTable.StringPool.GetString(4628))
                {
                    if (gridTracab.Rows[e.RowIndex].Cells[StringTable.StringPool.GetString(26571)].Value != System.DBNull.Value)
                    {
                        int nbr = Convert.ToInt32(gridTracab.Rows[e.RowIndex].Cells[StringTable.StringPool.GetString(26571)].Value);
                        // The format is a fixed prefix, then a separator only when nbr > 0, then
                        // nbr copies of one pool string. So nbr = 0 gives just the prefix, and nbr
                        // = 2 gives prefix + separator + two copies. A DBNull count leaves the
                        // column's default format in place.
                        e.CellStyle.Format = StringTable.StringPool.GetString(4717) + Api.Iif(nbr > 0, StringTable.StringPool.GetString(4744), "") + Api.Replicate(StringTable.StringPool.GetString(4747), nbr);
                    }
                }
            };

            // Click handler for the three button columns. Header clicks (negative row or column
            // index) are ignored.
            gridTracab.CellSuperClick += delegate (object sender, DataGridViewCellEventArgs e)
            {
                if (e.RowIndex > -1)
                {
                    if (e.ColumnIndex > -1)
                    {
                        if (gridTracab.Columns[e.ColumnIndex].Name == StringTable.StringPool.GetString(573633))
                        {
                            // The image button acts only when six cells of the row are all
                            // non-DBNull. If any is missing, the click falls through to the
                            // text-button check below, which does not match this column, so
                            // nothing happens.
                            if (gridTracab.Rows[e.RowIndex].Cells[StringTable.StringPool.GetString(281134)].Value != System.DBNull.Value)
                            {
                                if (gridTracab.Rows[e.RowIndex].Cells[StringTable.StringPool.GetString(114985)].Value != System.DBNull.Value)
                                {
                                    if (gridTracab.Rows[e.RowIndex].Cells[StringTable.StringPool.GetString(4610)].Value != System.DBNull.Value)
                                    {
                                        if (gridTracab.Rows[e.RowIndex].Cells[StringTable.StringPool.GetString(23601)].Value != System.DBNull.Value)
                                        {
                                            if (gridTracab.Rows[e.RowIndex].Cells[StringTable.StringPool.GetString(26560)].Value != System.DBNull.Value)
                                            {
                                                if (gridTracab.Rows[e.RowIndex].Cells[StringTable.StringPool.GetString(27911)].Value != System.DBNull.Value)
                                                {
                                                    // First route: with this module active and a typeDoc
                                                    // other than the compared code, open the row through
                                                    // ShowBillingExisting and stop.
                                                    if (_Divers.IsModuleSelnora(StringTable.StringPool.GetString(811452)))
                                                    {
                                                        if (gridTracab.Rows[e.RowIndex].Cells[StringTable.StringPool.GetString(114985)].Value.ToString() != StringTable.StringPool.GetString(30349))
                                                        {
                                                            Globals.MainInstance.ShowBillingExisting(gridTracab.Rows[e.RowIndex].Cells[StringTable.StringPool.GetString(114985)].Value.ToString(),
                                                            Convert.ToInt32(gridTracab.Rows[e.RowIndex].Cells[StringTable.StringPool.GetString(9782)].Value),
                                                            gridTracab.Rows[e.RowIndex].Cells[StringTable.StringPool.GetString(4610)].Value.ToString(),
                                                            gridTracab.Rows[e.RowIndex].Cells[StringTable.StringPool.GetString(23601)].Value.ToString().Replace(DataGridViewXPro.RuptureChar, "").PadRight(5),
                                                            Convert.ToInt64(gridTracab.Rows[e.RowIndex].Cells[StringTable.StringPool.GetString(26560)].Value),
                                                            gridTracab.Rows[e.RowIndex].Cells[StringTable.StringPool.GetString(27911)].Value.ToString()
                                                            );
                                                            return;
                                                        }
                                                    }
                                                    // Second route: with this module active and the
                                                    // typeDoc equal to the compared code, one specific
                                                    // value in the rupturable column selects
                                                    // ShowInventoryExisting; any other value selects
                                                    // ShowTransferExisting.
                                                    if (_Divers.IsModuleSelnora(StringTable.StringPool.GetString(153850)))
                                                    {
                                                        if (gridTracab.Rows[e.RowIndex].Cells[StringTable.StringPool.GetString(114985)].Value.ToString() == StringTable.StringPool.GetString(30349))
                                                        {
                                                            if (gridTracab.Rows[e.RowIndex].Cells[StringTable.StringPool.GetString(23601)].Value.ToString() == StringTable.StringPool.GetString(281211))
                                                            {
                                                                Globals.MainInstance.ShowInventoryExisting(Convert.ToInt32(gridTracab.Rows[e.RowIndex].Cells[StringTable.StringPool.GetString(9782)].Value),
                                                                gridTracab.Rows[e.RowIndex].Cells[StringTable.StringPool.GetString(4610)].Value.ToString(),
                                                                Convert.ToInt64(gridTracab.Rows[e.RowIndex].Cells[StringTable.StringPool.GetString(26560)].Value),
                                                                gridTracab.Rows[e.RowIndex].Cells[StringTable.StringPool.GetString(27911)].Value.ToString());
                                                            }
                                                            else
                                                            {
                                                                Globals.MainInstance.ShowTransferExisting(Convert.ToInt32(gridTracab.Rows[e.RowIndex].Cells[StringTable.StringPool.GetString(9782)].Value),
                                                                gridTracab.Rows[e.RowIndex].Cells[StringTable.StringPool.GetString(4610)].Value.ToString(),
                                                                Convert.ToInt64(gridTracab.Rows[e.RowIndex].Cells[StringTable.StringPool.GetString(26560)].Value),
                                                                gridTracab.Rows[e.RowIndex].Cells[StringTable.StringPool.GetString(27911)].Value.ToString());
                                                            }
                                                            return;
                                                        }
                                                    }
                                                    // Fallback, reached when neither module route
                                                    // applied. For example, the first module is active
                                                    // but the typeDoc equals the compared code, and the
                                                    // second module is inactive. A command string is
                                                    // built from one of two templates, chosen by the
                                                    // typeDoc.
                                                    string m;
                                                    if (gridTracab.Rows[e.RowIndex].Cells[StringTable.StringPool.GetString(114985)].Value.ToString() != StringTable.StringPool.GetString(30349))
                                                        m = String.Format(StringTable.StringPool.GetString(1783728),
                                                            gridTracab.Rows[e.RowIndex].Cells[StringTable.StringPool.GetString(4610)].Value.ToString().PadRight(10),
                                                            gridTracab.Rows[e.RowIndex].Cells[StringTable.StringPool.GetString(23601)].Value.ToString().Replace(DataGridViewXPro.RuptureChar, "").PadRight(5),
                                                            gridTracab.Rows[e.RowIndex].Cells[StringTable.StringPool.GetString(26560)].Value,
                                                            gridTracab.Rows[e.RowIndex].Cells[StringTable.StringPool.GetString(27911)].Value
                                                            );
                                                    else
                                                        m = String.Format(StringTable.StringPool.GetString(1720536),
                                                            gridTracab.Rows[e.RowIndex].Cells[StringTable.StringPool.GetString(4610)].Value.ToString().PadRight(10),
                                                            gridTracab.Rows[e.RowIndex].Cells[StringTable.StringPool.GetString(23601)].Value.ToString().Replace(DataGridViewXPro.RuptureChar, "").PadRight(5),
                                                            gridTracab.Rows[e.RowIndex].Cells[StringTable.StringPool.GetString(26560)].Value,
                                                            gridTracab.Rows[e.RowIndex].Cells[StringTable.StringPool.GetString(27911)].Value
                                                            );
                                                    // The formatted command is handed to
                                                    // _Divers.DoCmdWithOpenVfpForm. The return keeps
                                                    // control from reaching the text-button check.
                                                    _Divers.DoCmdWithOpenVfpForm(m);
                                                    return;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // Either text button opens a window for the clicked row through the STOCK
                        // entry from _SigsStatic. These cells are read without DBNull checks.
                        if (gridTracab.Columns[e.ColumnIndex].Name == StringTable.StringPool.GetString(1699332) || (gridTracab.Columns[e.ColumnIndex].Name == StringTable.StringPool.GetString(1699356)))
                        {
                            // The cast throws InvalidCastException if SigByModule returns
                            // something other than a SigStock.
                            SigStock f = (SigStock)(_SigsStatic.SigByModule(_SigEnum.STOCK));
                            f.ShowTracabWindow(
                                gridTracab.Columns[e.ColumnIndex].Name == StringTable.StringPool.GetString(1699356),
                                gridTracab.Rows[e.RowIndex].Cells[StringTable.StringPool.GetString(4633)].Value.ToString(),
                                article,
                                Convert.ToInt32(gridTracab.Rows[e.RowIndex].Cells[StringTable.StringPool.GetString(1778254)].Value),
                                gridTracab.Rows[e.RowIndex].Cells[StringTable.StringPool.GetString(1778308)].Value.ToString(),
                                Convert.ToInt32(gridTracab.Rows[e.RowIndex].Cells[StringTable.StringPool.GetString(24437)].Value)
                                );
                        }
                    }
                }
            };

        }

        /// <summary>
        /// Shared handler for every filter checkbox. It decodes the sender's name into a typeDoc
        /// code and a number, then hides or shows the matching rows. Only rows are toggled; the
        /// other checkboxes are not consulted, so rows matched by two boxes follow whichever
        /// changed last.
        /// </summary>
        private void EventCheckBox(object sender, DevComponents.DotNetBar.Controls.CheckBoxXChangeEventArgs e)
        {
            int num = 0;
            string typeDoc = "";
            CheckBoxX chk = (CheckBoxX)sender;
            if (chk.Name == StringTable.StringPool.GetString(1779111))
            {
                typeDoc = StringTable.StringPool.GetString(30349);
            }
            else
            {
                // Decodes names built as prefix + index. For example, a name ending in "X3" gives
                // num = 3 and typeDoc "X". This relies on the index being one digit and on the
                // prefix ending with the type character.
                num = int.Parse(chk.Name.Substring(chk.Name.Length - 1, 1));
                typeDoc = chk.Name.Substring(chk.Name.Length - 2, 1);
            }

            // e.NewChecked carries the box's new state, so unchecked hides rows and checked shows
            // them.
            if (!e.NewChecked.Checked)
            {
                // Clears the current cell first. A DataGridView refuses to hide the row that holds
                // the current cell, which would otherwise throw when that row matches.
                gridTracab.CurrentCell = null;
                foreach (DataGridViewRow row in gridTracab.Rows)
                {
                    // Number 0, from the fixed-name box, matches every row with that typeDoc,
                    // whatever its number.
                    if (num == 0 && row.Cells[StringTable.StringPool.GetString(114985)].Value.ToString() == typeDoc)
                    {
                        row.Visible = false;
                        continue;
                    }
                    // Indexed boxes match only rows whose typeDoc and hidden number column both
                    // agree. With num = 2, a row of the same type but number 1 stays as it is.
                    if (num > 0 && row.Cells[StringTable.StringPool.GetString(114985)].Value.ToString() == typeDoc)
                    {
                        if (Convert.ToInt32(row.Cells[StringTable.StringPool.GetString(9782)].Value) == num)
                            row.Visible = false;
                    }
                }
            }
            else
            {
                // Same matching as the hide branch. No current cell reset is needed because making
                // rows visible is always allowed.
                foreach (DataGridViewRow row in gridTracab.Rows)
                {
                    if (num == 0 && row.Cells[StringTable.StringPool.GetString(114985)].Value.ToString() == typeDoc)
                    {
                        row.Visible = true;
                        continue;
                    }
                    if (num > 0 && row.Cells[StringTable.StringPool.GetString(114985)].Value.ToString() == typeDoc)
                    {
                        if (Convert.ToInt32(row.Cells[StringTable.StringPool.GetString(9782)].Value) == num)
                            row.Visible = true;
                    }
                }
            }
        }

        #region IPrintableForm Members

        /// <summary>
        /// Report data is the DataSet that holds dtTracab. This is null when the table was not
        /// added to a DataSet.
        /// </summary>
        public DataSet DataSourceForReport
        {
            get { return dtTracab.DataSet; }
        }

        /// <summary>
        /// Returns null: no extra report parameters are supplied.
        /// </summary>
        public Dictionary<string, object> ParametersForReport
        {
            get { return null; }
        }

        #endregion

        #region IStandardPrintableForm Members

        /// <summary>
        /// Identifies this form to the reporting code as the Tracab standard report.
        /// </summary>
        public StandardPrintableFormEnum StandardPrintableFormType
        {
            get
            {
                return StandardPrintableFormEnum.Tracab;
            }
        }

        #endregion

        #region PrintPrev Members

        /// <summary>
        /// Routes printing by module. When the module checked here is inactive and a tunnel exists,
        /// the table is pushed through the tunnel. When the module is active, the standard report
        /// runner is used. When the module is inactive and there is no tunnel, nothing happens.
        /// </summary>
        public void PrintPrev(PrintPrevEnum PrintMode)
        {
            if (!_Divers.IsModuleSelnora(StringTable.StringPool.GetString(23985)) && Globals.TunnelInstance != null)
            {
                // The tunnel path supports only Preview and Print; any other mode returns without
                // output.
                if (PrintMode != PrintPrevEnum.Preview && PrintMode != PrintPrevEnum.Print)
                    return;

                // The table must first be copied into a tunnel cursor under a fixed name; the
                // command below is sent only if that copy succeeds.
                if (!Globals.TunnelInstance.DataTableToNewCursor(dtTracab, StringTable.StringPool.GetString(1783805)))
                    return;

                // The command embeds the window title after Api.UnquoteFox and one of two pool
                // strings chosen by Preview versus Print.
                string a = String.Format(StringTable.StringPool.GetString(1783826), Api.UnquoteFox(Text), (PrintMode == PrintPrevEnum.Preview ? StringTable.StringPool.GetString(1784721) : StringTable.StringPool.GetString(1784662)));
                Globals.TunnelInstance.DoCmd(a, true);
                return;
            }
            // With the module active, ReportingStatic gets the whole form. It can then use
            // DataSourceForReport, ParametersForReport and StandardPrintableFormType.
            if (_Divers.IsModuleSelnora(StringTable.StringPool.GetString(23985)))
            {
                ReportingStatic.RunStandardReportFromForm(this, PrintMode);
            }
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Disposes the designer container, and with it the grid that was created into it, before
        /// the base cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the panel and grid. The grid is added before the panel, so the panel, added
        /// last, docks first and takes the left 131 pixels, and the grid fills the rest. Several
        /// grid settings here, such as AllowFilter, are overridden later in the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            DataGridViewCellStyle headerCellStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle defaultCellStyle = new DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TracabForm));
            panelChecks = new Panel();
            gridTracab = new DataGridViewXPro(components);
            ((System.ComponentModel.ISupportInitialize)(gridTracab)).BeginInit();
            SuspendLayout();
            // 
            // panelChecks
            // 
            panelChecks.Dock = DockStyle.Left;
            panelChecks.Location = new Point(0, 0);
            panelChecks.Name = StringTable.StringPool.GetString(1359988);
            panelChecks.Size = new System.Drawing.Size(131, 551);
            panelChecks.TabIndex = 0;
            // 
            // gridTracab
            // 
            gridTracab.AllowFilter = true;
            gridTracab.AllowRupture = false;
            gridTracab.AllowUserToAddRows = false;
            gridTracab.AllowUserToDeleteRows = false;
            gridTracab.AllowUserToOrderColumns = true;
            gridTracab.BackgroundColor = Color.White;
            headerCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            headerCellStyle.BackColor = SystemColors.Control;
            headerCellStyle.Font = new System.Drawing.Font(StringTable.StringPool.GetString(21598), 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            headerCellStyle.ForeColor = SystemColors.WindowText;
            headerCellStyle.SelectionBackColor = SystemColors.Highlight;
            headerCellStyle.SelectionForeColor = SystemColors.HighlightText;
            headerCellStyle.WrapMode = DataGridViewTriState.True;
            gridTracab.ColumnHeadersDefaultCellStyle = headerCellStyle;
            gridTracab.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            defaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            defaultCellStyle.BackColor = SystemColors.Window;
            defaultCellStyle.Font = new System.Drawing.Font(StringTable.StringPool.GetString(21598), 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            defaultCellStyle.ForeColor = SystemColors.ControlText;
            defaultCellStyle.SelectionBackColor = SystemColors.Highlight;
            defaultCellStyle.SelectionForeColor = SystemColors.ControlText;
            defaultCellStyle.WrapMode = DataGridViewTriState.False;
            gridTracab.DefaultCellStyle = defaultCellStyle;
            gridTracab.Dock = DockStyle.Fill;
            gridTracab.GridColor = Color.FromArgb(208, 215, 229);
            gridTracab.Location = new Point(131, 0);
            gridTracab.MultiSelect = false;
            gridTracab.Name = StringTable.StringPool.GetString(1445348);
            gridTracab.NoColumnsClear = false;
            gridTracab.PrefUserName = null;
            gridTracab.ReadOnly = true;
            gridTracab.Size = new System.Drawing.Size(571, 551);
            gridTracab.TabIndex = 1;
            // 
            // TracabForm
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(702, 551);
            Controls.Add(gridTracab);
            Controls.Add(panelChecks);
            Icon = ((Icon)(resources.GetObject(StringTable.StringPool.GetString(9451))));
            Name = StringTable.StringPool.GetString(1784740);
            Text = StringTable.StringPool.GetString(1784740);
            ((System.ComponentModel.ISupportInitialize)(gridTracab)).EndInit();
            ResumeLayout(false);
        }

        #endregion
    }
}
