/*
 * Edits one row of identification parameters kept in the shared map Globals.ParamIdentifMap and
 * writes it back. At load, the map becomes a one-row table and missing columns are added empty.
 * Every bindable control on each tab is then bound to that table, and the row is reset to
 * Unchanged, so only later edits leave it Modified. Saving runs one SQL update, copies every
 * column back into the map, refreshes the main window and closes. Closing with unsaved edits asks
 * for confirmation, and optional customizers receive the form after load and after close.
 */
#region

using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
using RennoRio._BaseClasses;
using RennoRio.BoutonsPro;
using RennoRio.ICustomizers;
using RennoRio.Interfaces;
using Dialogs2;

#endregion

namespace RennoRio.Forms.Param
{
    public class ParamIdentifForm : BaseForm, Interfaces.IExternalForm
    {
        #region Private fields

        /// <summary>
        /// Set true only after a successful save, just before Close. IsChanged then returns false,
        /// so the closing prompt is skipped.
        /// </summary>
        private bool _valid;
        /// <summary>
        /// The single-row table built at load. Controls bind to it, and ValiderClick both
        /// serializes it and copies it back into the shared map.
        /// </summary>
        private DataTable _table;
        private bool _newClient = false;
        /// <summary>
        /// When true, load adds the two extra columns before any binding happens. Columns already
        /// present are left alone.
        /// </summary>
        private bool _isWareHouse = false;
        /// <summary>
        /// Tested with "is" at load and at close. It may implement the load customizer interface,
        /// the close one, both or neither, and it is ignored when null.
        /// </summary>
        private object _customizers;

        #endregion

        #region Designer fields

        /// <summary>
        /// Disposed in Dispose only when it is not null.
        /// </summary>
        private IContainer components;
        private BleuPro panelButtons;
        private ButtonXPro buttonOk;
        private ButtonXPro buttonCancel;
        private TabControlClassic TabControlParam;
        private TabPage tabPageIdentif;
        private TorlevikLabelX labelRow15;
        private BindableTextBox textBoxRow15;
        private TorlevikLabelX labelRow14;
        private BindableTextBox textBoxRow14;
        private TorlevikLabelX labelRow13;
        private BindableTextBox textBoxRow13;
        private TorlevikLabelX labelRow12;
        private BindableTextBox textBoxRow12;
        private TorlevikLabelX labelRow10;
        private TorlevikLabelX labelRow09;
        private BindableTextBox textBoxRow10;
        private BindableTextBox textBoxRow09;
        private BindableTextBox textBoxRow08b;
        private BindableTextBox textBoxRow08;
        private TorlevikLabelX labelRow08;
        private TorlevikLabelX labelRow06;
        private BindableTextBox textBoxRow06;
        private TorlevikLabelX labelRow05;
        private BindableTextBox textBoxRow05;
        private BindableTextBoxCity textBoxCity;
        private BindableTextBoxZip textBoxZip;
        private TorlevikLabelX labelRow04;
        private BindableTextBox textBoxRow03;
        private BindableTextBox textBoxRow02;
        private TorlevikLabelX labelRow02;
        private BindableTextBox textBoxRow01;
        private TorlevikLabelX labelRow01;
        private TabPage tabPageNotes;
        private BindableTextBox textBoxNotes;
        private TorlevikLabelX labelRow18;
        private BindableTextBox textBoxRow18;
        private TorlevikLabelX labelRow17;
        private BindableTextBox textBoxRow17;
        private TorlevikLabelX labelRow19;
        private BindableTextBox textBoxRow19;
        private BindableTextBox textBoxRow04b;
        private BindableTextBox textBoxRow02b;
        private TorlevikLabelX labelRow07;
        private BindableTextBoxMail textBoxMail;
        private TorlevikLabelX labelRow11;
        private BindableTextBox textBoxRow11;
        private TorlevikLabelX labelRow20;
        private BindableTextBox textBoxRow20;
        private TorlevikLabelX labelRow16;
        private BindableTextBox textBoxRow16;
        private BindableTextBox textBoxRow21b;
        private TorlevikLabelX labelRow21;
        private BindableTextBox textBoxRow21;

        #endregion

        #region Constructor

        /// <summary>
        /// Only builds the controls. The table and its bindings are created later, in the Load
        /// handler.
        /// </summary>
        public ParamIdentifForm()
        {
            InitializeComponent();
        }

        #endregion

         /// <summary>
         /// Loads the parameters into a table that must hold exactly one row. Every later step
         /// reads Rows[0] and relies on this.
         /// </summary>
         void ParamIdentifForm_Load(object sender, EventArgs e)
        {
            // The result may be null or have any number of rows. The check below handles both
            // before Rows[0] is touched.
            _table = MercatorApi.Api.DataTableFromDico(Globals.ParamIdentifMap, "AV");

            // With no row or several rows there is nothing to bind or save, so the buttons are
            // disabled. This also makes IsChanged return false, since buttonOk is inside that
            // panel.
            if (_table == null || _table.Rows.Count != 1)
            {
                panelButtons.Enabled = false; // On désactive les boutons au cas où il y aurait un problème au niveau du client
                return;
            }

            // Warehouse mode needs these two columns even if the map lacks them. They start empty
            // so the binding below has a value to show.
            if (_isWareHouse)
            {
                // Each name is added only if it is absent, so a value already coming from the map
                // is kept.
                string[] _inputs = "N2CLIC,N2CLRG".Split(',');

                foreach (string input in _inputs)
                {
                    if (!_table.Columns.Contains(input))
                    {
                        DataColumn col = _table.Columns.Add(input, typeof(string));
                        _table.Rows[0][input] = string.Empty;
                    }
                }
            }
            {
                {
                    {
                        // Any control whose Source has no column gets an empty string column
                        // first, so CreateBinding never meets a missing column. This is also why
                        // the Source names read by ValiderClick (CabMd, ObsMd, AllMd, TexpMd,
                        // AdrTvrs, Telephone, Fax, Cel) always exist.
                        foreach (TabPage page in TabControlParam.TabPages) // Cycle sur les onglets du TabControl
                        {
                            // Only direct children of each tab page are scanned. A bindable
                            // control placed inside another container on a page would not be
                            // bound.
                            foreach (Control control in page.Controls) // Cycle sur les contrôles de l'onglet courant
                            {
                                if (control is IBindableControl)
                                {
                                    IBindableControl input = (IBindableControl)control;

                                    if (!_table.Columns.Contains(input.Source))
                                    {
                                        // The column is added under the upper-case name.
                                        // DataColumnCollection lookups ignore case when there is
                                        // no exact match, so Source "Fax" still finds column
                                        // "FAX", here and in ValiderClick.
                                        _table.Columns.Add(input.Source.ToUpper(), typeof(string));
                                        _table.Rows[0][input.Source.ToUpper()] = string.Empty;
                                    }

                                    // Called for every bindable control, whether its column came
                                    // from the map or was just added.
                                    input.CreateBinding(_table); // On crée les binding source pour les contrôles concernés
                                }
                            }
                        }
                        // Added columns and empty values would leave the row marked Modified.
                        // Accepting here resets it to Unchanged, so only user edits make IsChanged
                        // true.
                        _table.AcceptChanges();
                        // Runs after AcceptChanges, so any value the customizer writes into the
                        // row leaves it Modified and counts as an edit.
                        if (_customizers != null && _customizers is IFormLoadCustomizer)
                        {
                            var customizer = (IFormLoadCustomizer)_customizers;
                            customizer.FormLoadCustomize(this);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reports unsaved user edits. It is false once a save has succeeded (_valid) and while the
        /// buttons are disabled, so no prompt appears in those cases.
        /// </summary>
        private bool IsChanged()
        {
            if (_valid || !buttonOk.Enabled) { return false; }
            // Guards the Rows[0] access below. It is the same condition that disabled the buttons
            // at load.
            if (_table == null || _table.Rows.Count != 1) { return false; }

            // A value typed into the focused control may not have reached the row yet. Ending the
            // edit pushes it through before RowState is checked.
            BindingContext[_table].EndCurrentEdit(); // On force que tous les champs modifiés des contrôles liés soient pris en compte dans la source de donnée
            // Only the Modified state counts as a change. Any other RowState reports no change.
            return _table.Rows[0].RowState == DataRowState.Modified;
        }

        /// <summary>
        /// With unsaved edits, the user is asked to confirm. A "no" cancels the close and keeps the
        /// edits.
        /// </summary>
        void ParamIdentifForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (IsChanged())
            {
                // The prompt text is chosen for the current language. Answering yes lets the close
                // go ahead, and the edits are dropped.
                if (!Dialogs.AnswerYesNo(MercatorApi.Api.Iif_langue(Globals.Langue, 8)))
                {
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Runs once a close has gone through, whether after a save or a cancel. It hands the form
        /// to a close customizer if one is set.
        /// </summary>
        private void ParamIdentifForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (_customizers != null)
            {
                if (_customizers is IFormClosedCustomizer)
                {
                    var customizer = (IFormClosedCustomizer)_customizers;
                    customizer.FormClosedCustomize(this);
                }
            }
        }

        /// <summary>
        /// Cancel goes through Close, so FormClosing still prompts when there are unsaved edits.
        /// </summary>
        void RetourClick(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// With nothing changed, OK behaves like Cancel and nothing is written.
        /// </summary>
        void ValiderClick(object sender, EventArgs e)
        {
            // IsChanged also ends the current edit. The focused control's value is therefore
            // already in the row before the parameters are read.
            if (!IsChanged()) { Close(); return; }

            // @P1 always receives the whole table serialized as XML. The eight separate columns
            // are written only when _newClient is false.
            string cmd = "update F3_CLIPOT" + "_CLI, F3_CLIPOT" + "_FNR, F3_CLIPOT" + "_SAT set " + "N3" + "CODAX = @P1";

            if (!_newClient)
            {
                cmd += ", " + "N3CABQ = @P2" + ", " + "N3OBSMD = @P3" + ", " + "N3ALLMD = @P4" + ", " + "N3TEXPMD = @P5" + ", " + "N3ADRVRS = @P6" + ", " + "N3TELPON = @P7" + ", " + "N3TELFAX = @P8" + ", " + "N3TELCEL = @P9";
            }

            // The command is created without a connection. SqlExec receives it together with
            // Globals.RepDataValue, and the using block disposes it afterwards.
            using (var command = new SqlCommand(cmd))
            {
                // The XML covers the whole table, including the columns that were added empty at
                // load.
                SqlParameter param1 = command.Parameters.Add(new SqlParameter("@P1", MercatorApi.Api.DataTableToXmlString(_table)));

                if (!_newClient)
                {
                    // These reads depend on the load step having created the columns. Name case
                    // does not matter, as with the upper-case columns added there.
                    SqlParameter param2 = command.Parameters.Add(new SqlParameter("@P2", _table.Rows[0]["CabMd"]));
                    SqlParameter param3 = command.Parameters.Add(new SqlParameter("@P3", _table.Rows[0]["ObsMd"]));
                    SqlParameter param4 = command.Parameters.Add(new SqlParameter("@P4", _table.Rows[0]["AllMd"]));
                    SqlParameter param5 = command.Parameters.Add(new SqlParameter("@P5", _table.Rows[0]["TexpMd"]));
                    SqlParameter param6 = command.Parameters.Add(new SqlParameter("@P6", _table.Rows[0]["AdrTvrs"]));
                    command.Parameters.Add(new SqlParameter("@P7", _table.Rows[0]["Telephone"]));
                    SqlParameter param8 = command.Parameters.Add(new SqlParameter("@P8", _table.Rows[0]["Fax"]));
                    SqlParameter param9 = command.Parameters.Add(new SqlParameter("@P9", _table.Rows[0]["Cel"]));
                }

                // If execution fails, the method returns before the shared map, the main window
                // and _valid change. The form stays open and the edits remain.
                if (!MercatorApi.Api.SqlExec(Globals.RepDataValue, command)) { return; }
            }

            // The row is copied to the hosting layer only when a tunnel instance exists and the
            // host flag is set.
            if (Globals.TunnelInstance != null && Globals.HostedInVfpFlag)
            {
                Globals.TunnelInstance.ScatterMemVar(_table.Rows[0], string.Empty, "PARAM");
            }

            // Every column is copied back into the shared map under its upper-case name, including
            // columns added at load. An existing key is overwritten, and a missing key is added.
            foreach (DataColumn col in _table.Columns)
            {
                // For a null field, ToString on DBNull gives an empty string, so the map receives
                // "" rather than null.
                string colValue = _table.Rows[0][col.ColumnName].ToString();

                // Keys are upper-cased both for the lookup and for the insert. For example, column
                // "Fax" updates the map key "FAX".
                if (Globals.ParamIdentifMap.ContainsKey(col.ColumnName.ToUpper()))
                {
                    Globals.ParamIdentifMap[col.ColumnName.ToUpper()] = colValue;
                }
                else
                {
                    Globals.ParamIdentifMap.Add(col.ColumnName.ToUpper(), colValue);
                }
            }

            // Called after the map is updated, so the main window refresh sees the new values.
            Globals.Main.RefreshDisplay();
            // Set before Close so that FormClosing sees no pending change and does not prompt
            // after a successful save.
            _valid = true;
            Close();
        }

        /// <summary>
        /// Keeps both buttons pinned to the right edge. For example, at Width 499 OK sits at 346
        /// and Cancel at 214: 132 px apart, which is a 120 px button plus a 12 px gap.
        /// </summary>
        void ParamIdentifForm_Resize(object sender, EventArgs e)
        {
            buttonCancel.Left = Width - 285;
            buttonOk.Left = Width - 153;
        }

        /// <summary>
        /// Releases the component container before the base form's own cleanup.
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
        /// Builds the Identif and Notes tabs and the bottom button panel, suspending layout while
        /// controls are added. Each bindable text box gets a Source naming the column it binds to
        /// at load, and the zip and city boxes are linked to each other. OK and Cancel are wired to
        /// ValiderClick and RetourClick. The form's Load, Resize, FormClosing and FormClosed events
        /// are hooked at the end.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ParamIdentifForm));
            panelButtons = new BleuPro();
            buttonOk = new ButtonXPro();
            buttonCancel = new ButtonXPro();
            TabControlParam = new TabControlClassic();
            tabPageIdentif = new TabPage();
            textBoxRow21b = new BindableTextBox();
            labelRow21 = new TorlevikLabelX();
            textBoxRow21 = new BindableTextBox();
            labelRow16 = new TorlevikLabelX();
            textBoxRow16 = new BindableTextBox();
            labelRow11 = new TorlevikLabelX();
            textBoxRow11 = new BindableTextBox();
            labelRow20 = new TorlevikLabelX();
            textBoxRow20 = new BindableTextBox();
            labelRow07 = new TorlevikLabelX();
            textBoxMail = new BindableTextBoxMail();
            textBoxRow04b = new BindableTextBox();
            textBoxRow02b = new BindableTextBox();
            labelRow19 = new TorlevikLabelX();
            textBoxRow19 = new BindableTextBox();
            labelRow18 = new TorlevikLabelX();
            textBoxRow18 = new BindableTextBox();
            labelRow17 = new TorlevikLabelX();
            textBoxRow17 = new BindableTextBox();
            labelRow15 = new TorlevikLabelX();
            textBoxRow15 = new BindableTextBox();
            labelRow14 = new TorlevikLabelX();
            textBoxRow14 = new BindableTextBox();
            labelRow13 = new TorlevikLabelX();
            textBoxRow13 = new BindableTextBox();
            labelRow12 = new TorlevikLabelX();
            textBoxRow12 = new BindableTextBox();
            labelRow10 = new TorlevikLabelX();
            labelRow09 = new TorlevikLabelX();
            textBoxRow10 = new BindableTextBox();
            textBoxRow09 = new BindableTextBox();
            textBoxRow08b = new BindableTextBox();
            textBoxRow08 = new BindableTextBox();
            labelRow08 = new TorlevikLabelX();
            labelRow06 = new TorlevikLabelX();
            textBoxRow06 = new BindableTextBox();
            labelRow05 = new TorlevikLabelX();
            textBoxRow05 = new BindableTextBox();
            textBoxCity = new BindableTextBoxCity();
            textBoxZip = new BindableTextBoxZip();
            labelRow04 = new TorlevikLabelX();
            textBoxRow03 = new BindableTextBox();
            textBoxRow02 = new BindableTextBox();
            labelRow02 = new TorlevikLabelX();
            textBoxRow01 = new BindableTextBox();
            labelRow01 = new TorlevikLabelX();
            tabPageNotes = new TabPage();
            textBoxNotes = new BindableTextBox();
            panelButtons.SuspendLayout();
            TabControlParam.SuspendLayout();
            tabPageIdentif.SuspendLayout();
            tabPageNotes.SuspendLayout();
            SuspendLayout();
            // 
            // panelButtons
            // 
            panelButtons.Controls.Add(buttonOk);
            panelButtons.Controls.Add(buttonCancel);
            panelButtons.Dock = DockStyle.Bottom;
            panelButtons.Location = new Point(0, 528);
            panelButtons.MaximumSize = new Size(0, 0);
            panelButtons.MinimumSize = new Size(0, 0);
            panelButtons.Name = StringPool.GetString(352758);
            panelButtons.PrefUserName = null;
            panelButtons.Size = new Size(499, 58);
            panelButtons.TabIndex = 1;
            // 
            // buttonOk
            // 
            buttonOk.AccessibleRole = AccessibleRole.PushButton;
            buttonOk.Font = new Font(StringPool.GetString(21598), 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            buttonOk.Image = Resources2.saveclose32;
            buttonOk.Location = new Point(297, 6);
            buttonOk.Name = StringPool.GetString(675186);
            buttonOk.Size = new Size(120, 48);
            buttonOk.SubItemsExpandWidth = 16;
            buttonOk.TabIndex = 3;
            buttonOk.Text = StringPool.GetString(352808);
            buttonOk.TextE = StringPool.GetString(352831);
            buttonOk.TextN = StringPool.GetString(352840);
            buttonOk.ClickInButton += new ButtonXPro.ClickInButtonHandler(ValiderClick);
            // 
            // buttonCancel
            // 
            buttonCancel.AccessibleRole = AccessibleRole.PushButton;
            buttonCancel.Font = new Font(StringPool.GetString(21598), 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            buttonCancel.Image = Resources2.cancelclose32;
            buttonCancel.Location = new Point(165, 6);
            buttonCancel.Name = StringPool.GetString(352855);
            buttonCancel.Size = new Size(120, 48);
            buttonCancel.SubItemsExpandWidth = 16;
            buttonCancel.TabIndex = 2;
            buttonCancel.Text = StringPool.GetString(8831);
            buttonCancel.TextE = StringPool.GetString(22144);
            buttonCancel.TextN = StringPool.GetString(352888);
            buttonCancel.ClickInButton += new ButtonXPro.ClickInButtonHandler(RetourClick);
            // 
            // TabControlParam
            // 
            TabControlParam.Controls.Add(tabPageIdentif);
            TabControlParam.Controls.Add(tabPageNotes);
            TabControlParam.Dock = DockStyle.Fill;
            TabControlParam.Location = new Point(0, 0);
            TabControlParam.Name = StringPool.GetString(713842);
            TabControlParam.SelectedIndex = 0;
            TabControlParam.Size = new Size(499, 528);
            TabControlParam.TabIndex = 0;
            // 
            // tabPageIdentif
            // 
            tabPageIdentif.AutoScroll = true;
            tabPageIdentif.BackColor = Color.White;
            tabPageIdentif.Controls.Add(textBoxRow21b);
            tabPageIdentif.Controls.Add(labelRow21);
            tabPageIdentif.Controls.Add(textBoxRow21);
            tabPageIdentif.Controls.Add(labelRow16);
            tabPageIdentif.Controls.Add(textBoxRow16);
            tabPageIdentif.Controls.Add(labelRow11);
            tabPageIdentif.Controls.Add(textBoxRow11);
            tabPageIdentif.Controls.Add(labelRow20);
            tabPageIdentif.Controls.Add(textBoxRow20);
            tabPageIdentif.Controls.Add(labelRow07);
            tabPageIdentif.Controls.Add(textBoxMail);
            tabPageIdentif.Controls.Add(textBoxRow04b);
            tabPageIdentif.Controls.Add(textBoxRow02b);
            tabPageIdentif.Controls.Add(labelRow19);
            tabPageIdentif.Controls.Add(textBoxRow19);
            tabPageIdentif.Controls.Add(labelRow18);
            tabPageIdentif.Controls.Add(textBoxRow18);
            tabPageIdentif.Controls.Add(labelRow17);
            tabPageIdentif.Controls.Add(textBoxRow17);
            tabPageIdentif.Controls.Add(labelRow15);
            tabPageIdentif.Controls.Add(textBoxRow15);
            tabPageIdentif.Controls.Add(labelRow14);
            tabPageIdentif.Controls.Add(textBoxRow14);
            tabPageIdentif.Controls.Add(labelRow13);
            tabPageIdentif.Controls.Add(textBoxRow13);
            tabPageIdentif.Controls.Add(labelRow12);
            tabPageIdentif.Controls.Add(textBoxRow12);
            tabPageIdentif.Controls.Add(labelRow10);
            tabPageIdentif.Controls.Add(labelRow09);
            tabPageIdentif.Controls.Add(textBoxRow10);
            tabPageIdentif.Controls.Add(textBoxRow09);
            tabPageIdentif.Controls.Add(textBoxRow08b);
            tabPageIdentif.Controls.Add(textBoxRow08);
            tabPageIdentif.Controls.Add(labelRow08);
            tabPageIdentif.Controls.Add(labelRow06);
            tabPageIdentif.Controls.Add(textBoxRow06);
            tabPageIdentif.Controls.Add(labelRow05);
            tabPageIdentif.Controls.Add(textBoxRow05);
            tabPageIdentif.Controls.Add(textBoxCity);
            tabPageIdentif.Controls.Add(textBoxZip);
            tabPageIdentif.Controls.Add(labelRow04);
            tabPageIdentif.Controls.Add(textBoxRow03);
            tabPageIdentif.Controls.Add(textBoxRow02);
            tabPageIdentif.Controls.Add(labelRow02);
            tabPageIdentif.Controls.Add(textBoxRow01);
            tabPageIdentif.Controls.Add(labelRow01);
            tabPageIdentif.Location = new Point(4, 22);
            tabPageIdentif.Name = StringPool.GetString(876744);
            tabPageIdentif.Padding = new Padding(3);
            tabPageIdentif.Size = new Size(491, 502);
            tabPageIdentif.TabIndex = 0;
            tabPageIdentif.Text = StringPool.GetString(962014);
            // 
            // textBoxRow21b
            // 
            textBoxRow21b.Border.Class = StringPool.GetString(9106);
            textBoxRow21b.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            textBoxRow21b.Location = new Point(252, 578);
            textBoxRow21b.Name = StringPool.GetString(1497517);
            textBoxRow21b.Size = new Size(183, 20);
            textBoxRow21b.Source = StringPool.GetString(1497560);
            textBoxRow21b.TabIndex = 45;
            // 
            // labelRow21
            // 
            labelRow21.BackgroundStyle.Class = "";
            labelRow21.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            labelRow21.Location = new Point(6, 575);
            labelRow21.Name = StringPool.GetString(1497595);
            labelRow21.Size = new Size(102, 23);
            labelRow21.TabIndex = 43;
            labelRow21.Text = StringPool.GetString(1497632);
            labelRow21.Text0 = "";
            labelRow21.TextAlignment = StringAlignment.Far;
            labelRow21.TextE = StringPool.GetString(1497632);
            labelRow21.TextN = StringPool.GetString(1497632);
            // 
            // textBoxRow21
            // 
            textBoxRow21.Border.Class = StringPool.GetString(9106);
            textBoxRow21.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            textBoxRow21.Location = new Point(117, 578);
            textBoxRow21.Name = StringPool.GetString(1497661);
            textBoxRow21.Size = new Size(128, 20);
            textBoxRow21.Source = StringPool.GetString(1497706);
            textBoxRow21.TabIndex = 44;
            // 
            // labelRow16
            // 
            labelRow16.BackgroundStyle.Class = "";
            labelRow16.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            labelRow16.Location = new Point(6, 434);
            labelRow16.Name = StringPool.GetString(1334038);
            labelRow16.Size = new Size(102, 23);
            labelRow16.TabIndex = 33;
            labelRow16.Text = StringPool.GetString(1497743);
            labelRow16.Text0 = "";
            labelRow16.TextAlignment = StringAlignment.Far;
            labelRow16.TextE = StringPool.GetString(1497766);
            labelRow16.TextN = StringPool.GetString(1497791);
            // 
            // textBoxRow16
            // 
            textBoxRow16.Border.Class = StringPool.GetString(9106);
            textBoxRow16.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            textBoxRow16.Location = new Point(117, 437);
            textBoxRow16.Name = StringPool.GetString(966499);
            textBoxRow16.Size = new Size(317, 20);
            textBoxRow16.Source = StringPool.GetString(138484);
            textBoxRow16.TabIndex = 34;
            // 
            // labelRow11
            // 
            labelRow11.BackgroundStyle.Class = "";
            labelRow11.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            labelRow11.Location = new Point(6, 289);
            labelRow11.Name = StringPool.GetString(1497816);
            labelRow11.Size = new Size(102, 23);
            labelRow11.TabIndex = 23;
            labelRow11.Text = StringPool.GetString(1148619);
            labelRow11.Text0 = "";
            labelRow11.TextAlignment = StringAlignment.Far;
            labelRow11.TextE = StringPool.GetString(1148561);
            labelRow11.TextN = StringPool.GetString(1148588);
            // 
            // textBoxRow11
            // 
            textBoxRow11.Border.Class = StringPool.GetString(9106);
            textBoxRow11.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            textBoxRow11.CharacterCasing = CharacterCasing.Upper;
            textBoxRow11.Location = new Point(117, 292);
            textBoxRow11.Name = StringPool.GetString(1497837);
            textBoxRow11.Size = new Size(205, 20);
            textBoxRow11.Source = StringPool.GetString(809224);
            textBoxRow11.TabIndex = 24;
            // 
            // labelRow20
            // 
            labelRow20.BackgroundStyle.Class = "";
            labelRow20.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            labelRow20.Location = new Point(6, 548);
            labelRow20.Name = StringPool.GetString(1497862);
            labelRow20.Size = new Size(102, 23);
            labelRow20.TabIndex = 41;
            labelRow20.Text = StringPool.GetString(1149049);
            labelRow20.Text0 = "";
            labelRow20.TextAlignment = StringAlignment.Far;
            labelRow20.TextE = StringPool.GetString(1149049);
            labelRow20.TextN = StringPool.GetString(1149049);
            // 
            // textBoxRow20
            // 
            textBoxRow20.Border.Class = StringPool.GetString(9106);
            textBoxRow20.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            textBoxRow20.CharacterCasing = CharacterCasing.Upper;
            textBoxRow20.Location = new Point(117, 551);
            textBoxRow20.Name = StringPool.GetString(1497889);
            textBoxRow20.Size = new Size(205, 20);
            textBoxRow20.Source = StringPool.GetString(1497920);
            textBoxRow20.TabIndex = 42;
            // 
            // labelRow07
            // 
            labelRow07.BackgroundStyle.Class = "";
            labelRow07.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            labelRow07.Location = new Point(6, 175);
            labelRow07.Name = StringPool.GetString(704538);
            labelRow07.Size = new Size(102, 23);
            labelRow07.TabIndex = 14;
            labelRow07.Text = StringPool.GetString(1497943);
            labelRow07.Text0 = "";
            labelRow07.TextAlignment = StringAlignment.Far;
            labelRow07.TextE = StringPool.GetString(1497943);
            labelRow07.TextN = StringPool.GetString(1497943);
            // 
            // textBoxMail
            // 
            textBoxMail.Border.Class = StringPool.GetString(9106);
            textBoxMail.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            textBoxMail.ButtonCustom.Image = ((Image)(resources.GetObject(StringPool.GetString(1497958))));
            textBoxMail.ButtonCustom.Shortcut = (DevComponents.DotNetBar.eShortcut)(Keys.Control | Keys.Enter);
            textBoxMail.ButtonCustom.Visible = true;
            textBoxMail.Location = new Point(117, 178);
            textBoxMail.Name = StringPool.GetString(885246);
            textBoxMail.NameForMailControl = null;
            textBoxMail.Size = new Size(317, 20);
            textBoxMail.Source = StringPool.GetString(1498029);
            textBoxMail.TabIndex = 15;
            // 
            // textBoxRow04b
            // 
            textBoxRow04b.Border.Class = StringPool.GetString(9106);
            textBoxRow04b.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            textBoxRow04b.CharacterCasing = CharacterCasing.Upper;
            textBoxRow04b.Location = new Point(394, 90);
            textBoxRow04b.Name = StringPool.GetString(1498046);
            textBoxRow04b.Size = new Size(41, 20);
            textBoxRow04b.Source = StringPool.GetString(1498085);
            textBoxRow04b.TabIndex = 9;
            // 
            // textBoxRow02b
            // 
            textBoxRow02b.Border.Class = StringPool.GetString(9106);
            textBoxRow02b.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            textBoxRow02b.Location = new Point(394, 38);
            textBoxRow02b.Name = StringPool.GetString(1498108);
            textBoxRow02b.Size = new Size(40, 20);
            textBoxRow02b.Source = StringPool.GetString(1498139);
            textBoxRow02b.TabIndex = 4;
            // 
            // labelRow19
            // 
            labelRow19.BackgroundStyle.Class = "";
            labelRow19.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            labelRow19.Location = new Point(6, 522);
            labelRow19.Name = StringPool.GetString(1498154);
            labelRow19.Size = new Size(102, 23);
            labelRow19.TabIndex = 39;
            labelRow19.Text = StringPool.GetString(1498181);
            labelRow19.Text0 = "";
            labelRow19.TextAlignment = StringAlignment.Far;
            labelRow19.TextE = StringPool.GetString(1498181);
            labelRow19.TextN = StringPool.GetString(1498181);
            // 
            // textBoxRow19
            // 
            textBoxRow19.Border.Class = StringPool.GetString(9106);
            textBoxRow19.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            textBoxRow19.CharacterCasing = CharacterCasing.Upper;
            textBoxRow19.Location = new Point(117, 525);
            textBoxRow19.Name = StringPool.GetString(1498200);
            textBoxRow19.Size = new Size(205, 20);
            textBoxRow19.Source = StringPool.GetString(1498231);
            textBoxRow19.TabIndex = 40;
            // 
            // labelRow18
            // 
            labelRow18.BackgroundStyle.Class = "";
            labelRow18.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            labelRow18.Location = new Point(6, 496);
            labelRow18.Name = StringPool.GetString(1498254);
            labelRow18.Size = new Size(102, 23);
            labelRow18.TabIndex = 37;
            labelRow18.Text = StringPool.GetString(1498285);
            labelRow18.Text0 = "";
            labelRow18.TextAlignment = StringAlignment.Far;
            labelRow18.TextE = StringPool.GetString(1498320);
            labelRow18.TextN = StringPool.GetString(1498320);
            // 
            // textBoxRow18
            // 
            textBoxRow18.Border.Class = StringPool.GetString(9106);
            textBoxRow18.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            textBoxRow18.CharacterCasing = CharacterCasing.Upper;
            textBoxRow18.Location = new Point(117, 499);
            textBoxRow18.Name = StringPool.GetString(1498355);
            textBoxRow18.Size = new Size(205, 20);
            textBoxRow18.Source = StringPool.GetString(1498390);
            textBoxRow18.TabIndex = 38;
            // 
            // labelRow17
            // 
            labelRow17.BackgroundStyle.Class = "";
            labelRow17.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            labelRow17.Location = new Point(6, 470);
            labelRow17.Name = StringPool.GetString(1498417);
            labelRow17.Size = new Size(102, 23);
            labelRow17.TabIndex = 35;
            labelRow17.Text = StringPool.GetString(1498446);
            labelRow17.Text0 = "";
            labelRow17.TextAlignment = StringAlignment.Far;
            labelRow17.TextE = StringPool.GetString(1498485);
            labelRow17.TextN = StringPool.GetString(1498518);
            // 
            // textBoxRow17
            // 
            textBoxRow17.Border.Class = StringPool.GetString(9106);
            textBoxRow17.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            textBoxRow17.CharacterCasing = CharacterCasing.Upper;
            textBoxRow17.Location = new Point(117, 473);
            textBoxRow17.Name = StringPool.GetString(1498557);
            textBoxRow17.Size = new Size(205, 20);
            textBoxRow17.Source = StringPool.GetString(1498590);
            textBoxRow17.TabIndex = 36;
            // 
            // labelRow15
            // 
            labelRow15.BackgroundStyle.Class = "";
            labelRow15.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            labelRow15.Location = new Point(6, 400);
            labelRow15.Name = StringPool.GetString(8868);
            labelRow15.Size = new Size(102, 23);
            labelRow15.TabIndex = 31;
            labelRow15.Text = StringPool.GetString(1498615);
            labelRow15.Text0 = "";
            labelRow15.TextAlignment = StringAlignment.Far;
            labelRow15.TextE = StringPool.GetString(1498615);
            labelRow15.TextN = StringPool.GetString(1498615);
            // 
            // textBoxRow15
            // 
            textBoxRow15.Border.Class = StringPool.GetString(9106);
            textBoxRow15.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            textBoxRow15.Location = new Point(117, 403);
            textBoxRow15.Name = StringPool.GetString(1498632);
            textBoxRow15.Size = new Size(317, 20);
            textBoxRow15.Source = StringPool.GetString(1498667);
            textBoxRow15.TabIndex = 32;
            // 
            // labelRow14
            // 
            labelRow14.BackgroundStyle.Class = "";
            labelRow14.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            labelRow14.Location = new Point(6, 374);
            labelRow14.Name = StringPool.GetString(963083);
            labelRow14.Size = new Size(102, 23);
            labelRow14.TabIndex = 29;
            labelRow14.Text = StringPool.GetString(1498684);
            labelRow14.Text0 = "";
            labelRow14.TextAlignment = StringAlignment.Far;
            labelRow14.TextE = StringPool.GetString(1498684);
            labelRow14.TextN = StringPool.GetString(1498684);
            // 
            // textBoxRow14
            // 
            textBoxRow14.Border.Class = StringPool.GetString(9106);
            textBoxRow14.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            textBoxRow14.Location = new Point(117, 377);
            textBoxRow14.Name = StringPool.GetString(1498701);
            textBoxRow14.Size = new Size(317, 20);
            textBoxRow14.Source = StringPool.GetString(1498736);
            textBoxRow14.TabIndex = 30;
            // 
            // labelRow13
            // 
            labelRow13.BackgroundStyle.Class = "";
            labelRow13.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            labelRow13.Location = new Point(6, 348);
            labelRow13.Name = StringPool.GetString(963212);
            labelRow13.Size = new Size(102, 23);
            labelRow13.TabIndex = 27;
            labelRow13.Text = StringPool.GetString(1498753);
            labelRow13.Text0 = "";
            labelRow13.TextAlignment = StringAlignment.Far;
            labelRow13.TextE = StringPool.GetString(1498753);
            labelRow13.TextN = StringPool.GetString(1498753);
            // 
            // textBoxRow13
            // 
            textBoxRow13.Border.Class = StringPool.GetString(9106);
            textBoxRow13.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            textBoxRow13.Location = new Point(117, 351);
            textBoxRow13.Name = StringPool.GetString(965969);
            textBoxRow13.Size = new Size(317, 20);
            textBoxRow13.Source = StringPool.GetString(1498770);
            textBoxRow13.TabIndex = 28;
            // 
            // labelRow12
            // 
            labelRow12.BackgroundStyle.Class = "";
            labelRow12.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            labelRow12.Location = new Point(6, 322);
            labelRow12.Name = StringPool.GetString(1092149);
            labelRow12.Size = new Size(102, 23);
            labelRow12.TabIndex = 25;
            labelRow12.Text = StringPool.GetString(1498787);
            labelRow12.Text0 = "";
            labelRow12.TextAlignment = StringAlignment.Far;
            labelRow12.TextE = StringPool.GetString(1498806);
            labelRow12.TextN = StringPool.GetString(1498787);
            // 
            // textBoxRow12
            // 
            textBoxRow12.Border.Class = StringPool.GetString(9106);
            textBoxRow12.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            textBoxRow12.Location = new Point(117, 325);
            textBoxRow12.Name = StringPool.GetString(965879);
            textBoxRow12.Size = new Size(317, 20);
            textBoxRow12.Source = StringPool.GetString(1498825);
            textBoxRow12.TabIndex = 26;
            // 
            // labelRow10
            // 
            labelRow10.BackgroundStyle.Class = "";
            labelRow10.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            labelRow10.Location = new Point(6, 262);
            labelRow10.Name = StringPool.GetString(885489);
            labelRow10.Size = new Size(102, 23);
            labelRow10.TabIndex = 21;
            labelRow10.Text = StringPool.GetString(1498842);
            labelRow10.Text0 = "";
            labelRow10.TextAlignment = StringAlignment.Far;
            labelRow10.TextE = StringPool.GetString(1148821);
            labelRow10.TextN = StringPool.GetString(1498857);
            // 
            // labelRow09
            // 
            labelRow09.BackgroundStyle.Class = "";
            labelRow09.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            labelRow09.Location = new Point(6, 236);
            labelRow09.Name = StringPool.GetString(704718);
            labelRow09.Size = new Size(102, 23);
            labelRow09.TabIndex = 19;
            labelRow09.Text = StringPool.GetString(1498872);
            labelRow09.Text0 = "";
            labelRow09.TextAlignment = StringAlignment.Far;
            labelRow09.TextE = StringPool.GetString(1498891);
            labelRow09.TextN = StringPool.GetString(1498891);
            // 
            // textBoxRow10
            // 
            textBoxRow10.Border.Class = StringPool.GetString(9106);
            textBoxRow10.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            textBoxRow10.Location = new Point(117, 265);
            textBoxRow10.Name = StringPool.GetString(965789);
            textBoxRow10.Size = new Size(317, 20);
            textBoxRow10.Source = StringPool.GetString(1498906);
            textBoxRow10.TabIndex = 22;
            // 
            // textBoxRow09
            // 
            textBoxRow09.Border.Class = StringPool.GetString(9106);
            textBoxRow09.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            textBoxRow09.Location = new Point(117, 239);
            textBoxRow09.Name = StringPool.GetString(966235);
            textBoxRow09.Size = new Size(317, 20);
            textBoxRow09.Source = StringPool.GetString(1498919);
            textBoxRow09.TabIndex = 20;
            // 
            // textBoxRow08b
            // 
            textBoxRow08b.Border.Class = StringPool.GetString(9106);
            textBoxRow08b.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            textBoxRow08b.Location = new Point(251, 213);
            textBoxRow08b.Name = StringPool.GetString(1498940);
            textBoxRow08b.Size = new Size(183, 20);
            textBoxRow08b.Source = "Telephone";
            textBoxRow08b.TabIndex = 18;
            // 
            // textBoxRow08
            // 
            textBoxRow08.Border.Class = StringPool.GetString(9106);
            textBoxRow08.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            textBoxRow08.Location = new Point(117, 213);
            textBoxRow08.Name = StringPool.GetString(1498961);
            textBoxRow08.Size = new Size(128, 20);
            textBoxRow08.Source = StringPool.GetString(1498986);
            textBoxRow08.TabIndex = 17;
            // 
            // labelRow08
            // 
            labelRow08.BackgroundStyle.Class = "";
            labelRow08.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            labelRow08.Location = new Point(6, 210);
            labelRow08.Name = StringPool.GetString(1499005);
            labelRow08.Size = new Size(102, 23);
            labelRow08.TabIndex = 16;
            labelRow08.Text = StringPool.GetString(1148894);
            labelRow08.Text0 = "";
            labelRow08.TextAlignment = StringAlignment.Far;
            labelRow08.TextE = StringPool.GetString(1499042);
            labelRow08.TextN = StringPool.GetString(1499061);
            // 
            // labelRow06
            // 
            labelRow06.BackgroundStyle.Class = "";
            labelRow06.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            labelRow06.Location = new Point(6, 149);
            labelRow06.Name = StringPool.GetString(12517);
            labelRow06.Size = new Size(102, 23);
            labelRow06.TabIndex = 12;
            labelRow06.Text = StringPool.GetString(1499082);
            labelRow06.Text0 = "";
            labelRow06.TextAlignment = StringAlignment.Far;
            labelRow06.TextE = StringPool.GetString(1499097);
            labelRow06.TextN = StringPool.GetString(1499082);
            // 
            // textBoxRow06
            // 
            textBoxRow06.Border.Class = StringPool.GetString(9106);
            textBoxRow06.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            textBoxRow06.Location = new Point(117, 152);
            textBoxRow06.Name = StringPool.GetString(966323);
            textBoxRow06.Size = new Size(317, 20);
            textBoxRow06.Source = "Cel";
            textBoxRow06.TabIndex = 13;
            // 
            // labelRow05
            // 
            labelRow05.BackgroundStyle.Class = "";
            labelRow05.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            labelRow05.Location = new Point(6, 123);
            labelRow05.Name = StringPool.GetString(12353);
            labelRow05.Size = new Size(102, 23);
            labelRow05.TabIndex = 10;
            labelRow05.Text = StringPool.GetString(1499122);
            labelRow05.Text0 = "";
            labelRow05.TextAlignment = StringAlignment.Far;
            labelRow05.TextE = StringPool.GetString(1499137);
            labelRow05.TextN = StringPool.GetString(1499154);
            // 
            // textBoxRow05
            // 
            textBoxRow05.Border.Class = StringPool.GetString(9106);
            textBoxRow05.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            textBoxRow05.Location = new Point(117, 126);
            textBoxRow05.Name = StringPool.GetString(966411);
            textBoxRow05.Size = new Size(317, 20);
            textBoxRow05.Source = "Fax";
            textBoxRow05.TabIndex = 11;
            // 
            // textBoxCity
            // 
            textBoxCity.Border.Class = StringPool.GetString(9106);
            textBoxCity.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            textBoxCity.Location = new Point(207, 90);
            textBoxCity.Name = StringPool.GetString(1499169);
            textBoxCity.Size = new Size(181, 20);
            textBoxCity.Source = "AdrTvrs";
            textBoxCity.TabIndex = 8;
            textBoxCity.ZipControl = textBoxZip;
            // 
            // textBoxZip
            // 
            textBoxZip.Border.Class = StringPool.GetString(9106);
            textBoxZip.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            textBoxZip.CityControl = textBoxCity;
            textBoxZip.Location = new Point(117, 90);
            textBoxZip.Name = StringPool.GetString(1435268);
            textBoxZip.Size = new Size(84, 20);
            textBoxZip.Source = "TexpMd";
            textBoxZip.TabIndex = 7;
            // 
            // labelRow04
            // 
            labelRow04.BackgroundStyle.Class = "";
            labelRow04.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            labelRow04.Location = new Point(6, 87);
            labelRow04.Name = StringPool.GetString(9387);
            labelRow04.Size = new Size(102, 23);
            labelRow04.TabIndex = 6;
            labelRow04.Text = StringPool.GetString(1499204);
            labelRow04.Text0 = "";
            labelRow04.TextAlignment = StringAlignment.Far;
            labelRow04.TextE = StringPool.GetString(1499221);
            labelRow04.TextN = StringPool.GetString(1499236);
            // 
            // textBoxRow03
            // 
            textBoxRow03.Border.Class = StringPool.GetString(9106);
            textBoxRow03.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            textBoxRow03.Location = new Point(117, 64);
            textBoxRow03.Name = StringPool.GetString(1055014);
            textBoxRow03.Size = new Size(317, 20);
            textBoxRow03.Source = "AllMd";
            textBoxRow03.TabIndex = 5;
            // 
            // textBoxRow02
            // 
            textBoxRow02.Border.Class = StringPool.GetString(9106);
            textBoxRow02.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            textBoxRow02.Location = new Point(117, 38);
            textBoxRow02.Name = StringPool.GetString(1499251);
            textBoxRow02.Size = new Size(271, 20);
            textBoxRow02.Source = "ObsMd";
            textBoxRow02.TabIndex = 3;
            // 
            // labelRow02
            // 
            labelRow02.BackgroundStyle.Class = "";
            labelRow02.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            labelRow02.Location = new Point(6, 35);
            labelRow02.Name = StringPool.GetString(9022);
            labelRow02.Size = new Size(102, 23);
            labelRow02.TabIndex = 2;
            labelRow02.Text = StringPool.GetString(1499282);
            labelRow02.Text0 = "";
            labelRow02.TextAlignment = StringAlignment.Far;
            labelRow02.TextE = StringPool.GetString(1499303);
            labelRow02.TextN = StringPool.GetString(1499324);
            // 
            // textBoxRow01
            // 
            textBoxRow01.Border.Class = StringPool.GetString(9106);
            textBoxRow01.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            textBoxRow01.Location = new Point(117, 12);
            textBoxRow01.Name = StringPool.GetString(1055124);
            textBoxRow01.Size = new Size(317, 20);
            textBoxRow01.Source = "CabMd";
            textBoxRow01.TabIndex = 1;
            // 
            // labelRow01
            // 
            labelRow01.BackgroundStyle.Class = "";
            labelRow01.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            labelRow01.Location = new Point(6, 9);
            labelRow01.Name = StringPool.GetString(8926);
            labelRow01.Size = new Size(102, 23);
            labelRow01.TabIndex = 0;
            labelRow01.Text = StringPool.GetString(1499341);
            labelRow01.Text0 = "";
            labelRow01.TextAlignment = StringAlignment.Far;
            labelRow01.TextE = StringPool.GetString(1499354);
            labelRow01.TextN = StringPool.GetString(1499369);
            // 
            // tabPageNotes
            // 
            tabPageNotes.Controls.Add(textBoxNotes);
            tabPageNotes.Location = new Point(4, 22);
            tabPageNotes.Name = StringPool.GetString(877462);
            tabPageNotes.Padding = new Padding(3);
            tabPageNotes.Size = new Size(491, 502);
            tabPageNotes.TabIndex = 1;
            tabPageNotes.Text = StringPool.GetString(1499384);
            tabPageNotes.UseVisualStyleBackColor = true;
            // 
            // textBoxNotes
            // 
            textBoxNotes.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            textBoxNotes.Border.Class = StringPool.GetString(9106);
            textBoxNotes.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            textBoxNotes.Location = new Point(12, 12);
            textBoxNotes.Multiline = true;
            textBoxNotes.Name = StringPool.GetString(1499393);
            textBoxNotes.Size = new Size(438, 450);
            textBoxNotes.Source = StringPool.GetString(1499428);
            textBoxNotes.TabIndex = 0;
            // 
            // ParamIdentifForm
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(499, 586);
            Controls.Add(TabControlParam);
            Controls.Add(panelButtons);
            Icon = ((Icon)(resources.GetObject(StringPool.GetString(9451))));
            Name = StringPool.GetString(1499445);
            Text = StringPool.GetString(357412);
            FormClosing += new FormClosingEventHandler(ParamIdentifForm_FormClosing);
            FormClosed += new FormClosedEventHandler(ParamIdentifForm_FormClosed);
            Load += new EventHandler(ParamIdentifForm_Load);
            Resize += new EventHandler(ParamIdentifForm_Resize);
            panelButtons.ResumeLayout(false);
            TabControlParam.ResumeLayout(false);
            tabPageIdentif.ResumeLayout(false);
            tabPageNotes.ResumeLayout(false);
            ResumeLayout(false);
        }

        /// <summary>
        /// Explicit implementation so external callers can close the form through the interface.
        /// </summary>
        void IExternalForm.Close() // Pour implémenter l'interface IExternalForm
        {
            // Calls the form's own Close, so the unsaved-edit prompt and the closed customizer
            // still run.
            Close();
        }

        /// <summary>
        /// Reads and writes the form's own Name, which InitializeComponent sets.
        /// </summary>
        string IExternalForm.Name
        {
            get { return Name; }
            set { Name = value; }
        }
    }
}
