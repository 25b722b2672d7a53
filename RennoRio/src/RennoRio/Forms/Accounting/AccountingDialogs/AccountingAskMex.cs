/*
 * Asks the user, before an import, which accounting categories to take from a DataSet, showing the
 * import folder built from its TorlevikMexConfig row and one MexRadioControl per category. The
 * constructor stores the DataSet and fills the texts. The Load handler gives each control its
 * Part, enables it only when its table has rows, and builds a right-click menu that sets every
 * control at once. When OK is clicked, each control's choice is copied into partRadioValues, keyed
 * by Part, for the caller to read once the dialog closes. Parts are assigned only in Load, so OK
 * depends on Load having run first.
 */
namespace RennoRio.Forms.Accounting.AccountingDialogs
{
    using Dialogs2;
    using DevComponents.DotNetBar;
    using MercatorApi;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Shown as a modal dialog: the caller builds it with the DataSet, shows it, and reads
    /// partRadioValues only when the result is OK.
    /// </summary>
    public class AccountingAskMex : RennoRio._BaseClasses.BaseForm2007
    {
        /// <summary>
        /// Filled only by ButtonOk_Click, so it stays null when the dialog is closed with Cancel or
        /// Escape. It is keyed by Part, so Add throws if two controls share a Part. Each control
        /// gets its own Part in the Load handler.
        /// </summary>
        internal Dictionary<MexRadioControl.MexPart, MexRadioControl.MexRadioValues> partRadioValues;
        /// <summary>
        /// Kept for the Load handler. The constructor reads the configuration row from its argument
        /// directly, not from this field.
        /// </summary>
        private DataSet dsMexx;
        private IContainer components;
        public ButtonX ButtonCancel;
        public ButtonX ButtonOk;
        private DevComponents.DotNetBar.PanelEx PanelEx1;
        private PictureBox PictureBox1;
        private RennoRio._BaseClasses.TorlevikLabelX TorlevikLabelX2;
        private DevComponents.DotNetBar.PanelEx PanelEx2;
        private MexRadioControl MexConst_Mex1;
        private MexRadioControl MexConst_Mex2;
        private RennoRio._BaseClasses.TorlevikLabelX TorlevikLabelX3;
        private MexRadioControl MexConst_Mex3;
        private RennoRio._BaseClasses.TorlevikLabelX TorlevikLabelX4;
        private MexRadioControl MexConst_Mex4;
        private RennoRio._BaseClasses.TorlevikLabelX TorlevikLabelX5;
        private MexRadioControl MexConst_Mex5;
        private RennoRio._BaseClasses.TorlevikLabelX TorlevikLabelX6;
        private MexRadioControl MexConst_Mex6;
        private RennoRio._BaseClasses.TorlevikLabelX TorlevikLabelX7;
        private MexRadioControl MexConst_Mex7;
        private RennoRio._BaseClasses.TorlevikLabelX TorlevikLabelX8;

        /// <summary>
        /// InitializeComponent must run before the lines after it, because they use controls that
        /// it creates.
        /// </summary>
        public AccountingAskMex(DataSet ds_mexx)
        {
            this.dsMexx = ds_mexx;
            this.InitializeComponent();
            this.PictureBox1.Image = _Divers.GetSystemImageQuestion();
            _Divers.ChangeForeColor(this.PanelEx1);
            _Divers.ChangeForeColor(this.PanelEx2);
            // Picks one of the three strings by Globals.Langue.
            this.PanelEx1.Text = _Divers.Iif_langue(Globals.Langue, "Vous allez importer les fichiers suivants depuis le progiciel :", "Files about to be imported :", "Sie möchten die nachfolgenden Dateien aus der externen Buchhaltungslösung importieren :");
            // Replaces the designer text "Cancel" with the text that Api returns for index 1 in
            // the current language.
            this.ButtonCancel.Text = Api.Iif_langue(Globals.Langue, 1);
            // Reads the first row of TorlevikMexConfig, so that table must hold at least one row
            // or Rows[0] throws. For example, ImportPath "C:\in", PrefixOut "A" and PostFixOut "B"
            // show as "C:\in\A\B".
            this.PanelEx2.Text = ds_mexx.Tables["TorlevikMexConfig"].Rows[0]["ImportPath"].ToString() + @"\" + ds_mexx.Tables["TorlevikMexConfig"].Rows[0]["PrefixOut"].ToString() + @"\" + ds_mexx.Tables["TorlevikMexConfig"].Rows[0]["PostFixOut"].ToString();
        }

        /// <summary>
        /// Runs after the constructor and before the form is shown, so every control has its Part
        /// and enabled state before any button or menu item can be used.
        /// </summary>
        private void AccountingAskMex_Load(object sender, EventArgs e)
        {
            // Only direct children of the form are visited. A MexRadioControl placed inside a
            // panel would be skipped here, in ButtonOk_Click and in the three context menu
            // handlers.
            foreach (Control control in base.Controls)
            {
                // Each control gets the form's back colour and the label's fore colour, so the
                // radio rows use the same colours as the labels beside them.
                if (control is MexRadioControl)
                {
                    ((MexRadioControl) control).SetColors(this.BackColor, this.TorlevikLabelX2.ForeColor);
                }
            }
            // These Parts become the dictionary keys in ButtonOk_Click. Each of the seven controls
            // gets a different value, so no key is added twice.
            this.MexConst_Mex1.Part = MexRadioControl.MexPart.Gen;
            this.MexConst_Mex2.Part = MexRadioControl.MexPart.Customer;
            this.MexConst_Mex3.Part = MexRadioControl.MexPart.Supplier;
            this.MexConst_Mex4.Part = MexRadioControl.MexPart.VatCodes;
            this.MexConst_Mex5.Part = MexRadioControl.MexPart.Sequenc;
            this.MexConst_Mex6.Part = MexRadioControl.MexPart.Bookings;
            this.MexConst_Mex7.Part = MexRadioControl.MexPart.Analytical;
            // A category with no rows in its table is disabled. Each named table must exist in the
            // DataSet, or the indexer yields null and reading Rows throws.
            this.MexConst_Mex1.Enabled = this.dsMexx.Tables["TorlevikMexGen"].Rows.Count > 0;
            this.MexConst_Mex2.Enabled = this.dsMexx.Tables["TorlevikMexCli"].Rows.Count > 0;
            this.MexConst_Mex3.Enabled = this.dsMexx.Tables["TorlevikMexFou"].Rows.Count > 0;
            this.MexConst_Mex4.Enabled = this.dsMexx.Tables["TorlevikMexVatCodes"].Rows.Count > 0;
            this.MexConst_Mex5.Enabled = this.dsMexx.Tables["TorlevikMexSequenc"].Rows.Count > 0;
            this.MexConst_Mex6.Enabled = this.dsMexx.Tables["TorlevikMexBookings"].Rows.Count > 0;
            // The TorlevikMexAna table is read only when the option is active, so without the
            // option the DataSet need not contain it.
            if (!Globals.OptionsValue.Contains("TorlevikMexAna"))
            {
                // When the option is missing, the analytical row is disabled as well as hidden.
                this.MexConst_Mex7.Enabled = false;
                this.MexConst_Mex7.Visible = false;
                this.TorlevikLabelX8.Visible = false;
                // The rows are 0x1e (30) pixels apart, so hiding the last row removes exactly one
                // row of height. The buttons move up by the same amount to stay below the
                // remaining rows.
                this.ButtonOk.Top -= 30;
                this.ButtonCancel.Top -= 30;
                this.Height -= 30;
                // Moves the dialog down by half the removed height (15 of 30) so it stays
                // vertically centred where it was.
                this.Top += 0xf;
            }
            else
            {
                // Only when the option is present is the TorlevikMexAna table read.
                this.MexConst_Mex7.Enabled = this.dsMexx.Tables["TorlevikMexAna"].Rows.Count > 0;
            }
            // Each item gets its text in the current language and its handler. The three items are
            // combined into the form's context menu below.
            MenuItem item = new MenuItem(_Divers.Iif_langue(Globals.Langue, "Tout sélectionner (tous les fichiers seront importés)", "Select all (Import all files)", "Alle Dateien auswählen (alle Dateien werden importiert)"), new System.EventHandler(this.SelectAll_Click));
            MenuItem item2 = new MenuItem(_Divers.Iif_langue(Globals.Langue, @"Tout sélectionner mais déselectionner les fichiers vides (\RestartDatabase!)", @"Select all but deselect empty files (\RestartDatabase!)", @"Alle Dateien auswählen aber leere Dateien abwählen (\RestartDatabase!)"), new System.EventHandler(this.SelectAllButEmpty_Click));
            MenuItem item3 = new MenuItem(_Divers.Iif_langue(Globals.Langue, "Déselectionner tout (les paramètres de \\SynchroManager le suivent serviront)", @"Deselect all (\SynchroManager parameters still present will be used)", @"Alle abwählen (die in \SynchroManager vorhandenen Parameter werden verwendet)"), new System.EventHandler(this.DeselectAll_Click));
            // Every selection the dialog offers is reachable only through this right-click menu on
            // the form.
            this.ContextMenu = new System.Windows.Forms.ContextMenu(new MenuItem[] { item, item2, item3 });
        }

        /// <summary>
        /// Every direct child that is a MexRadioControl adds one entry, in the order the controls
        /// were added to Controls. In InitializeComponent, MexConst_Mex7 is added first and
        /// MexConst_Mex1 last.
        /// </summary>
        private void ButtonOk_Click(object sender, EventArgs e)
        {
            // The dictionary is rebuilt on each click. The hidden analytical control is still in
            // Controls, so its Part is always recorded with its current value. ButtonOk carries
            // DialogResult.OK, so the dialog closes right after this handler runs.
            this.partRadioValues = new Dictionary<MexRadioControl.MexPart, MexRadioControl.MexRadioValues>();
            foreach (Control control in base.Controls)
            {
                if (!(control is MexRadioControl))
                {
                    continue;
                }
                MexRadioControl item = (MexRadioControl) control;
                // Disabled controls are recorded as well. A disabled category still reports
                // whatever RadioValue it holds.
                this.partRadioValues.Add(item.Part, item.RadioValue);
            }
        }

        private void DeselectAll_Click(object sender, EventArgs e)
        {
            foreach (object obj2 in base.Controls)
            {
                Control c = (Control) obj2;
                if (!(c is MexRadioControl))
                {
                    continue;
                }
                ((MexRadioControl) c).RadioValue = MexRadioControl.MexRadioValues.All;
            }
        }

        /// <summary>
        /// Sets All on every MexRadioControl, including disabled and hidden ones, so all of them
        /// report All when OK is clicked.
        /// </summary>
        private void SelectAll_Click(object sender, EventArgs e)
        {
            foreach (object obj2 in base.Controls)
            {
                Control c = (Control) obj2;
                if (!(c is MexRadioControl))
                {
                    continue;
                }
                ((MexRadioControl) c).RadioValue = MexRadioControl.MexRadioValues.All;
            }
        }

        /// <summary>
        /// Sets OnlyExisting on every MexRadioControl, including disabled and hidden ones.
        /// </summary>
        private void SelectAllButEmpty_Click(object sender, EventArgs e)
        {
            foreach (object obj2 in base.Controls)
            {
                Control c = (Control) obj2;
                if (!(c is MexRadioControl))
                {
                    continue;
                }
                ((MexRadioControl) c).RadioValue = MexRadioControl.MexRadioValues.OnlyExisting;
            }
        }

        /// <summary>
        /// InitializeComponent never assigns components, so the null check stops this from calling
        /// Dispose on null, and only base.Dispose runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Places each label at x 5 and its radio row at x 0x9f (159), on the same y. The rows
        /// start at 0x7f (127) and step 0x1e (30): 127, 157, 187, 217, 247, 277, 307. The buttons
        /// sit at y 0x166 (358) in a 580 by 0x18b (395) client area. AcceptButton and CancelButton
        /// let Enter and Escape act as OK and Cancel. The order of Controls.Add sets the order in
        /// which the loops in this class visit the controls.
        /// </summary>
        private void InitializeComponent()
        {
            this.ButtonCancel = new DevComponents.DotNetBar.ButtonX();
            this.ButtonOk = new DevComponents.DotNetBar.ButtonX();
            this.PanelEx1 = new DevComponents.DotNetBar.PanelEx();
            this.PictureBox1 = new System.Windows.Forms.PictureBox();
            this.TorlevikLabelX2 = new RennoRio._BaseClasses.TorlevikLabelX();
            this.PanelEx2 = new DevComponents.DotNetBar.PanelEx();
            this.MexConst_Mex1 = new MexRadioControl();
            this.MexConst_Mex2 = new MexRadioControl();
            this.TorlevikLabelX3 = new RennoRio._BaseClasses.TorlevikLabelX();
            this.MexConst_Mex3 = new MexRadioControl();
            this.TorlevikLabelX4 = new RennoRio._BaseClasses.TorlevikLabelX();
            this.MexConst_Mex4 = new MexRadioControl();
            this.TorlevikLabelX5 = new RennoRio._BaseClasses.TorlevikLabelX();
            this.MexConst_Mex5 = new MexRadioControl();
            this.TorlevikLabelX6 = new RennoRio._BaseClasses.TorlevikLabelX();
            this.MexConst_Mex6 = new MexRadioControl();
            this.TorlevikLabelX7 = new RennoRio._BaseClasses.TorlevikLabelX();
            this.MexConst_Mex7 = new MexRadioControl();
            this.TorlevikLabelX8 = new RennoRio._BaseClasses.TorlevikLabelX();
            ((System.ComponentModel.ISupportInitialize) this.PictureBox1).BeginInit();
            base.SuspendLayout();
            this.ButtonCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.ButtonCancel.ColorTable = eButtonColor.BlueWithBackground;
            this.ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.ButtonCancel.Location = new System.Drawing.Point(0x123, 0x166);
            this.ButtonCancel.Name = "ButtonCancel";
            this.ButtonCancel.Size = new System.Drawing.Size(0x4d, 0x18);
            this.ButtonCancel.TabIndex = 0x11;
            this.ButtonCancel.Text = "Cancel";
            this.ButtonOk.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.ButtonOk.ColorTable = eButtonColor.BlueWithBackground;
            this.ButtonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.ButtonOk.Location = new System.Drawing.Point(0xd0, 0x166);
            this.ButtonOk.Name = "ButtonOk";
            this.ButtonOk.Size = new System.Drawing.Size(0x4d, 0x18);
            this.ButtonOk.TabIndex = 0x10;
            this.ButtonOk.Text = "OK";
            this.ButtonOk.Click += new System.EventHandler(this.ButtonOk_Click);
            this.PanelEx1.AntiAlias = false;
            this.PanelEx1.CanvasColor = System.Drawing.SystemColors.Control;
            this.PanelEx1.Location = new System.Drawing.Point(0x37, 0x13);
            this.PanelEx1.Name = "PanelEx1";
            this.PanelEx1.Size = new System.Drawing.Size(0x130, 0x24);
            this.PanelEx1.Style.Border = eBorderType.SingleLine;
            this.PanelEx1.Style.BorderWidth = 0;
            this.PanelEx1.Style.ForeColor.ColorSchemePart = eColorSchemePart.PanelText;
            this.PanelEx1.Style.GradientAngle = 90;
            this.PanelEx1.Style.LineAlignment = System.Drawing.StringAlignment.Near;
            this.PanelEx1.Style.WordWrap = true;
            this.PanelEx1.TabIndex = 0;
            this.PictureBox1.BackColor = System.Drawing.Color.Transparent;
            this.PictureBox1.Location = new System.Drawing.Point(12, 12);
            this.PictureBox1.Name = "PictureBox1";
            this.PictureBox1.Size = new System.Drawing.Size(0x20, 0x20);
            this.PictureBox1.TabIndex = 0x1f;
            this.PictureBox1.TabStop = false;
            this.TorlevikLabelX2.BackgroundStyle.Class = "";
            this.TorlevikLabelX2.BackgroundStyle.CornerType = eCornerType.Square;
            this.TorlevikLabelX2.Location = new System.Drawing.Point(5, 0x7f);
            this.TorlevikLabelX2.Name = "TorlevikLabelX1";
            this.TorlevikLabelX2.Size = new System.Drawing.Size(0x9a, 0x17);
            this.TorlevikLabelX2.TabIndex = 2;
            this.TorlevikLabelX2.Text = "Suppliers";
            this.TorlevikLabelX2.Text0 = "";
            this.TorlevikLabelX2.TextAlignment = System.Drawing.StringAlignment.Far;
            this.TorlevikLabelX2.TextE = "Fournisseurs";
            this.TorlevikLabelX2.TextN = "Lieferanten";
            this.PanelEx2.AntiAlias = false;
            this.PanelEx2.CanvasColor = System.Drawing.SystemColors.Control;
            this.PanelEx2.Location = new System.Drawing.Point(0xb2, 0x3d);
            this.PanelEx2.Name = "PanelEx2";
            this.PanelEx2.Size = new System.Drawing.Size(0x130, 0x35);
            this.PanelEx2.Style.Border = eBorderType.SingleLine;
            this.PanelEx2.Style.BorderWidth = 0;
            this.PanelEx2.Style.ForeColor.ColorSchemePart = eColorSchemePart.PanelText;
            this.PanelEx2.Style.GradientAngle = 90;
            this.PanelEx2.Style.LineAlignment = System.Drawing.StringAlignment.Near;
            this.PanelEx2.Style.WordWrap = true;
            this.PanelEx2.TabIndex = 1;
            this.MexConst_Mex1.Location = new System.Drawing.Point(0x9f, 0x7f);
            this.MexConst_Mex1.Name = "MexConst_Mex1";
            this.MexConst_Mex1.Size = new System.Drawing.Size(380, 0x1a);
            this.MexConst_Mex1.TabIndex = 3;
            this.MexConst_Mex2.Location = new System.Drawing.Point(0x9f, 0x9d);
            this.MexConst_Mex2.Name = "MexConst_Mex2";
            this.MexConst_Mex2.Size = new System.Drawing.Size(380, 0x1a);
            this.MexConst_Mex2.TabIndex = 5;
            this.TorlevikLabelX3.BackgroundStyle.Class = "";
            this.TorlevikLabelX3.BackgroundStyle.CornerType = eCornerType.Square;
            this.TorlevikLabelX3.Location = new System.Drawing.Point(5, 0x9d);
            this.TorlevikLabelX3.Name = "TorlevikLabelX2";
            this.TorlevikLabelX3.Size = new System.Drawing.Size(0x9a, 0x17);
            this.TorlevikLabelX3.TabIndex = 4;
            this.TorlevikLabelX3.Text = "Customers";
            this.TorlevikLabelX3.Text0 = "";
            this.TorlevikLabelX3.TextAlignment = System.Drawing.StringAlignment.Far;
            this.TorlevikLabelX3.TextE = "Clients";
            this.TorlevikLabelX3.TextN = "Kunden";
            this.MexConst_Mex3.Location = new System.Drawing.Point(0x9f, 0xbb);
            this.MexConst_Mex3.Name = "MexConst_Mex3";
            this.MexConst_Mex3.Size = new System.Drawing.Size(380, 0x1a);
            this.MexConst_Mex3.TabIndex = 7;
            this.TorlevikLabelX4.BackgroundStyle.Class = "";
            this.TorlevikLabelX4.BackgroundStyle.CornerType = eCornerType.Square;
            this.TorlevikLabelX4.Location = new System.Drawing.Point(5, 0xbb);
            this.TorlevikLabelX4.Name = "TorlevikLabelX3";
            this.TorlevikLabelX4.Size = new System.Drawing.Size(0x9a, 0x17);
            this.TorlevikLabelX4.TabIndex = 6;
            this.TorlevikLabelX4.Text = "Vat codes";
            this.TorlevikLabelX4.Text0 = "";
            this.TorlevikLabelX4.TextAlignment = System.Drawing.StringAlignment.Far;
            this.TorlevikLabelX4.TextE = "Codes TVA";
            this.TorlevikLabelX4.TextN = "Mehrwertsteuerbuchungskonto";
            this.MexConst_Mex4.Location = new System.Drawing.Point(0x9f, 0xd9);
            this.MexConst_Mex4.Name = "MexConst_Mex4";
            this.MexConst_Mex4.Size = new System.Drawing.Size(380, 0x1a);
            this.MexConst_Mex4.TabIndex = 9;
            this.TorlevikLabelX5.BackgroundStyle.Class = "";
            this.TorlevikLabelX5.BackgroundStyle.CornerType = eCornerType.Square;
            this.TorlevikLabelX5.Location = new System.Drawing.Point(5, 0xd9);
            this.TorlevikLabelX5.Name = "TorlevikLabelX4";
            this.TorlevikLabelX5.Size = new System.Drawing.Size(0x9a, 0x17);
            this.TorlevikLabelX5.TabIndex = 8;
            this.TorlevikLabelX5.Text = "Sequences";
            this.TorlevikLabelX5.Text0 = "";
            this.TorlevikLabelX5.TextAlignment = System.Drawing.StringAlignment.Far;
            this.TorlevikLabelX5.TextE = "Séquences";
            this.TorlevikLabelX5.TextN = "Sequenzen";
            this.MexConst_Mex5.Location = new System.Drawing.Point(0x9f, 0xf7);
            this.MexConst_Mex5.Name = "MexConst_Mex5";
            this.MexConst_Mex5.Size = new System.Drawing.Size(380, 0x1a);
            this.MexConst_Mex5.TabIndex = 11;
            this.TorlevikLabelX6.BackgroundStyle.Class = "";
            this.TorlevikLabelX6.BackgroundStyle.CornerType = eCornerType.Square;
            this.TorlevikLabelX6.Location = new System.Drawing.Point(5, 0xf7);
            this.TorlevikLabelX6.Name = "TorlevikLabelX5";
            this.TorlevikLabelX6.Size = new System.Drawing.Size(0x9a, 0x17);
            this.TorlevikLabelX6.TabIndex = 10;
            this.TorlevikLabelX6.Text = "Bookings";
            this.TorlevikLabelX6.Text0 = "";
            this.TorlevikLabelX6.TextAlignment = System.Drawing.StringAlignment.Far;
            this.TorlevikLabelX6.TextE = "Ecritures";
            this.TorlevikLabelX6.TextN = "Buchungen";
            this.MexConst_Mex6.Location = new System.Drawing.Point(0x9f, 0x115);
            this.MexConst_Mex6.Name = "MexConst_Mex6";
            this.MexConst_Mex6.Size = new System.Drawing.Size(380, 0x1a);
            this.MexConst_Mex6.TabIndex = 13;
            this.TorlevikLabelX7.BackgroundStyle.Class = "";
            this.TorlevikLabelX7.BackgroundStyle.CornerType = eCornerType.Square;
            this.TorlevikLabelX7.Location = new System.Drawing.Point(5, 0x115);
            this.TorlevikLabelX7.Name = "TorlevikLabelX6";
            this.TorlevikLabelX7.Size = new System.Drawing.Size(0x9a, 0x17);
            this.TorlevikLabelX7.TabIndex = 12;
            this.TorlevikLabelX7.Text = "Analytics";
            this.TorlevikLabelX7.Text0 = "";
            this.TorlevikLabelX7.TextAlignment = System.Drawing.StringAlignment.Far;
            this.TorlevikLabelX7.TextE = "Analytiques";
            this.TorlevikLabelX7.TextN = "Analytik-Buchungen";
            this.MexConst_Mex7.Location = new System.Drawing.Point(0x9f, 0x133);
            this.MexConst_Mex7.Name = "MexConst_Mex7";
            this.MexConst_Mex7.Size = new System.Drawing.Size(380, 0x1a);
            this.MexConst_Mex7.TabIndex = 15;
            this.TorlevikLabelX8.BackgroundStyle.Class = "";
            this.TorlevikLabelX8.BackgroundStyle.CornerType = eCornerType.Square;
            this.TorlevikLabelX8.Location = new System.Drawing.Point(5, 0x133);
            this.TorlevikLabelX8.Name = "TorlevikLabelX7";
            this.TorlevikLabelX8.Size = new System.Drawing.Size(0x9a, 0x17);
            this.TorlevikLabelX8.TabIndex = 14;
            this.TorlevikLabelX8.Text = "Analytics codes";
            this.TorlevikLabelX8.Text0 = "";
            this.TorlevikLabelX8.TextAlignment = System.Drawing.StringAlignment.Far;
            this.TorlevikLabelX8.TextE = "Codes analytique";
            this.TorlevikLabelX8.TextN = "Fibu - KOSTENSTELLEN";
            base.AcceptButton = this.ButtonOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            base.CancelButton = this.ButtonCancel;
            base.ClientSize = new System.Drawing.Size(580, 0x18b);
            base.Controls.Add(this.MexConst_Mex7);
            base.Controls.Add(this.TorlevikLabelX8);
            base.Controls.Add(this.MexConst_Mex6);
            base.Controls.Add(this.TorlevikLabelX7);
            base.Controls.Add(this.MexConst_Mex5);
            base.Controls.Add(this.TorlevikLabelX6);
            base.Controls.Add(this.MexConst_Mex4);
            base.Controls.Add(this.TorlevikLabelX5);
            base.Controls.Add(this.MexConst_Mex3);
            base.Controls.Add(this.TorlevikLabelX4);
            base.Controls.Add(this.MexConst_Mex2);
            base.Controls.Add(this.TorlevikLabelX3);
            base.Controls.Add(this.MexConst_Mex1);
            base.Controls.Add(this.PanelEx2);
            base.Controls.Add(this.TorlevikLabelX2);
            base.Controls.Add(this.ButtonCancel);
            base.Controls.Add(this.ButtonOk);
            base.Controls.Add(this.PanelEx1);
            base.Controls.Add(this.PictureBox1);
            this.DoubleBuffered = true;
            base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "AccountingAskMex";
            base.ShowIcon = false;
            base.Load += new System.EventHandler(this.AccountingAskMex_Load);
            ((System.ComponentModel.ISupportInitialize) this.PictureBox1).EndInit();
            base.ResumeLayout(false);
        }
    }
}
