/*
 * Shows a modal choice of stock-movement options: an accounting period taken from a copy of the
 * global periods table, a stock mode code, a movement characteristic and one or two flags. Its
 * lists and defaults depend on the global parameter map, chiefly the "TypeMvt" entry, which
 * switches the mode list, the default characteristic and whether the year row is shown. OnFormLoad
 * fills the controls in a fixed order, and the period combo's selection handler keeps the flags in
 * line with the chosen period whenever it changes.
 */
namespace Dialogs2
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;

    internal class ImportOptionsDialog : RennoRio._BaseClasses.BaseForm2007
    {
        private IContainer components;
        internal RennoRio._BaseClasses.ComboBoxExReadOnly ModeComboBox;
        private RennoRio._BaseClasses.TorlevikLabelX ModeLabel;
        /// <summary>
        /// Hides the inherited Form.CancelButton property with a field of the same name;
        /// InitializeComponent still assigns it to base.CancelButton, so Escape closes the dialog
        /// with Cancel.
        /// </summary>
        public new DevComponents.DotNetBar.ButtonX CancelButton;
        public DevComponents.DotNetBar.ButtonX OkButton;
        private DevComponents.DotNetBar.PanelEx MessagePanel;
        private PictureBox IconPictureBox;
        private RennoRio._BaseClasses.TorlevikLabelX SourceLabel;
        /// <summary>
        /// Bound to the periods table, with "Code" as its value and "Libelle" as its text; its
        /// selected code drives both check boxes.
        /// </summary>
        internal DevComponents.DotNetBar.Controls.ComboBoxEx SourceComboBox;
        internal DevComponents.DotNetBar.Controls.ComboBoxEx TypeComboBox;
        private RennoRio._BaseClasses.TorlevikLabelX TypeLabel;
        internal RennoRio._BaseClasses.CheckBoxXReadOnly IncludeCheckBox;
        private RennoRio._BaseClasses.TorlevikLabelX IncludeLabel;
        private RennoRio._BaseClasses.TorlevikLabelX YearLabel;
        /// <summary>
        /// Shown only when TypeMvt is "E" and kept disabled, so its state comes only from the year
        /// test in OnSourceSelectedIndexChanged.
        /// </summary>
        internal RennoRio._BaseClasses.CheckBoxXReadOnly YearCheckBox;

        /// <summary>
        /// Builds the controls, then replaces the designer's cancel text and fills the prompt with
        /// the variant chosen by Globals.Langue.
        /// </summary>
        public ImportOptionsDialog()
        {
            this.InitializeComponent();
            this.IconPictureBox.Image = RennoRio._Divers.GetSystemImageQuestion();
            RennoRio._Divers.ChangeForeColor(this.MessagePanel);
            this.CancelButton.Text = MercatorApi.Api.Iif_langue(RennoRio.Globals.Langue, 1);
            this.MessagePanel.Text = RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, "Quel stock doit être affecté par ce mouvement ?", "Which stock level should be concerned with this movement?", "Bestandsaufnahmebeim diese Bewegung?");
        }

        private void OnFormLoad(object sender, EventArgs e)
        {
            this.SourceComboBox.ValueMember = "Code";
            this.SourceComboBox.DisplayMember = "Libelle";
            // Binding a copy keeps the combo's rows apart from the global table. Assigning the
            // data source and selecting the default period can raise SelectedIndexChanged, so the
            // handler may run here, before the mode list is filled.
            this.SourceComboBox.DataSource = RennoRio.Globals.CptaExercicesTable.Copy();
            RennoRio._Divers.SelectDefaultPeriod(this.SourceComboBox);
            List<RennoRio._BaseClasses.TorlevikComboItem> list;
            List<RennoRio._BaseClasses.TorlevikComboItem> list2;
            // When TypeMvt is "E" the mode codes are R, D and S; otherwise M is added. "Suivant"
            // preselects a mode only when it is one of the offered codes, and R is chosen
            // otherwise; for example, "M" under TypeMvt "E" falls back to R.
            if (RennoRio.Globals.ParamsMap["TypeMvt"] == "E")
            {
                list = new List<RennoRio._BaseClasses.TorlevikComboItem>();
                list.Add(new RennoRio._BaseClasses.TorlevikComboItem("R", "R"));
                list.Add(new RennoRio._BaseClasses.TorlevikComboItem("D", "D"));
                list.Add(new RennoRio._BaseClasses.TorlevikComboItem("S", "S"));
                this.ModeComboBox.DisplayMember = "display";
                this.ModeComboBox.ValueMember = "value";
                this.ModeComboBox.DataSource = list;
                if ((RennoRio.Globals.ParamsMap["Suivant"] == "S") || (RennoRio.Globals.ParamsMap["Suivant"] == "D"))
                {
                    this.ModeComboBox.SelectedValue = RennoRio.Globals.ParamsMap["Suivant"];
                }
                else
                {
                    this.ModeComboBox.SelectedValue = "R";
                }
            }
            else
            {
                list2 = new List<RennoRio._BaseClasses.TorlevikComboItem>();
                list2.Add(new RennoRio._BaseClasses.TorlevikComboItem("R", "R"));
                list2.Add(new RennoRio._BaseClasses.TorlevikComboItem("M", "M"));
                list2.Add(new RennoRio._BaseClasses.TorlevikComboItem("S", "S"));
                list2.Add(new RennoRio._BaseClasses.TorlevikComboItem("D", "D"));
                this.ModeComboBox.DisplayMember = "display";
                this.ModeComboBox.ValueMember = "value";
                this.ModeComboBox.DataSource = list2;
                if ((RennoRio.Globals.ParamsMap["Suivant"] == "S") || ((RennoRio.Globals.ParamsMap["Suivant"] == "D") || (RennoRio.Globals.ParamsMap["Suivant"] == "M")))
                {
                    this.ModeComboBox.SelectedValue = RennoRio.Globals.ParamsMap["Suivant"];
                }
                else
                {
                    this.ModeComboBox.SelectedValue = "R";
                }
            }
            // The history flag depends on whether the period just before the selected one exists:
            // a selected code of 5 looks for a row with Code=4. With no such row the box is
            // disabled; otherwise it starts checked. This runs after the selection handler, so it
            // overrides what that handler set during binding.
            if (RennoRio.Globals.CptaExercicesTable.Select("Code=" + Convert.ToString((short) (Convert.ToInt16(this.SourceComboBox.SelectedValue) - 1))).Length == 0)
            {
                this.IncludeCheckBox.Enabled = false;
            }
            else
            {
                this.IncludeCheckBox.Checked = true;
            }
            List<RennoRio._BaseClasses.TorlevikComboItem> list3 = new List<RennoRio._BaseClasses.TorlevikComboItem>();
            // ContainsKey is tested first, so a missing CodeCall entry falls to the second branch.
            // Under TypeMvt "R" with CodeCall "1905" a single characteristic with value 1 is
            // offered; otherwise the comma-separated localized list gives three items valued 1, 2
            // and 3 in order.
            if (RennoRio.Globals.ParamsMap.ContainsKey("CodeCall") && (RennoRio.Globals.ParamsMap["TypeMvt"] == "R") && (RennoRio.Globals.ParamsMap["CodeCall"] == "1905"))
            {
                list3.Add(new RennoRio._BaseClasses.TorlevikComboItem(RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, "Rupture fournisseur", "Supplier disruption", "Lieferantenbruch"), (short) 1));
            }
            else
            {
                short num2 = 1;
                foreach (string str in RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, "Attente fournisseur,Annulation,Retourné fournisseur", "Awaiting supplier,Cancellation,Back to supplier", "Vorleistungswirkungsgradprufung,Annullierung,Komponente ist defekt").Split(new char[] { ',' }))
                {
                    list3.Add(new RennoRio._BaseClasses.TorlevikComboItem(str, num2));
                    num2 = (short) (num2 + 1);
                }
            }
            this.TypeComboBox.DisplayMember = "display";
            // ValueMember is "value", as in the stock list, so SelectedValue is resolved
            // through the items' value member.
            this.TypeComboBox.ValueMember = "value";
            this.TypeComboBox.DataSource = list3;
            // The values are cast to short to match the item values. TypeMvt "E" always reaches
            // the three-item list, so value 2 exists there; every other type selects value 1.
            if (RennoRio.Globals.ParamsMap["TypeMvt"] == "E")
            {
                this.TypeComboBox.SelectedValue = (short) 2;
            }
            else
            {
                this.TypeComboBox.SelectedValue = (short) 1;
            }
            // The form grows by 0x1d in height so the year row, placed below the history row, fits
            // inside it.
            if (RennoRio.Globals.ParamsMap["TypeMvt"] == "E")
            {
                this.YearLabel.Visible = true;
                this.YearCheckBox.Visible = true;
                this.Height += 0x1d;
            }
        }

        /// <summary>
        /// Moves focus to the period combo once the form is visible, when the controls can take
        /// focus.
        /// </summary>
        private void OnFormShown(object sender, EventArgs e)
        {
            this.SourceComboBox.Focus();
        }

        /// <summary>
        /// Runs on every period change, including during binding in OnFormLoad. For TypeMvt "E" it
        /// reads the "TD" date of the matching period row and checks the year box when that year is
        /// above 0x7db. When the table does not hold exactly one row, the history box is enabled
        /// only for period codes above 1, and a box this handler disables is also cleared.
        /// </summary>
        private void OnSourceSelectedIndexChanged(object sender, EventArgs e)
        {
            short num;
            if (this.SourceComboBox.SelectedValue != null)
            {
                if (RennoRio.Globals.ParamsMap["TypeMvt"] == "E")
                {
                    num = (short) MercatorController.xFunctions.xLookupLocalDateTime(RennoRio.Globals.CptaExercicesTable, ("Code=" + this.SourceComboBox.SelectedValue.ToString()), "TD").Year;
                    this.YearCheckBox.Checked = num > 0x7db;
                }
            }
            if ((this.SourceComboBox.SelectedValue != null) && (RennoRio.Globals.CptaExercicesTable.Rows.Count != 1))
            {
                int num2 = Convert.ToInt32(this.SourceComboBox.SelectedValue);
                this.IncludeCheckBox.Enabled = num2 > 1;
                if (!this.IncludeCheckBox.Enabled && this.IncludeCheckBox.Checked)
                {
                    this.IncludeCheckBox.Checked = false;
                }
            }
        }

        /// <summary>
        /// Disposes the designer container only on an explicit dispose, then lets the base form
        /// release its own resources.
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
        /// Positions the controls and sets the label texts with their TextE and TextN variants. It
        /// gives OK and Cancel their dialog results and makes them the accept and cancel buttons,
        /// hides the year row until OnFormLoad reveals it, and wires the load, shown and
        /// period-change handlers. Layout is suspended while properties are set.
        /// </summary>
        private void InitializeComponent()
        {
            this.ModeComboBox = new RennoRio._BaseClasses.ComboBoxExReadOnly();
            this.ModeLabel = new RennoRio._BaseClasses.TorlevikLabelX();
            this.CancelButton = new DevComponents.DotNetBar.ButtonX();
            this.OkButton = new DevComponents.DotNetBar.ButtonX();
            this.MessagePanel = new DevComponents.DotNetBar.PanelEx();
            this.IconPictureBox = new PictureBox();
            this.SourceLabel = new RennoRio._BaseClasses.TorlevikLabelX();
            this.SourceComboBox = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.TypeComboBox = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.TypeLabel = new RennoRio._BaseClasses.TorlevikLabelX();
            this.IncludeCheckBox = new RennoRio._BaseClasses.CheckBoxXReadOnly();
            this.IncludeLabel = new RennoRio._BaseClasses.TorlevikLabelX();
            this.YearLabel = new RennoRio._BaseClasses.TorlevikLabelX();
            this.YearCheckBox = new RennoRio._BaseClasses.CheckBoxXReadOnly();
            ((ISupportInitialize) this.IconPictureBox).BeginInit();
            base.SuspendLayout();
            this.ModeComboBox.DisplayMember = "Text";
            this.ModeComboBox.DrawMode = DrawMode.OwnerDrawFixed;
            this.ModeComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.ModeComboBox.FormattingEnabled = true;
            this.ModeComboBox.ItemHeight = 14;
            this.ModeComboBox.Location = new Point(0x8b, 0x62);
            this.ModeComboBox.Name = "cbStock";
            this.ModeComboBox.Size = new Size(0x27, 20);
            this.ModeComboBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.ModeComboBox.TabIndex = 4;
            this.ModeLabel.BackgroundStyle.Class = "";
            this.ModeLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ModeLabel.Location = new Point(0x2e, 0x5f);
            this.ModeLabel.Name = "lblStock";
            this.ModeLabel.Size = new Size(0x53, 0x17);
            this.ModeLabel.TabIndex = 3;
            this.ModeLabel.Text = "Stock :";
            this.ModeLabel.Text0 = "";
            this.ModeLabel.TextAlignment = StringAlignment.Far;
            this.ModeLabel.TextE = "Stock";
            this.ModeLabel.TextN = "Bestand";
            this.CancelButton.AccessibleRole = AccessibleRole.PushButton;
            this.CancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.CancelButton.ColorTable = DevComponents.DotNetBar.eButtonColor.Magenta;
            this.CancelButton.DialogResult = DialogResult.Cancel;
            this.CancelButton.Location = new Point(0x8b, 0xd1);
            this.CancelButton.Name = "btnComfirmerMsgBox";
            this.CancelButton.Size = new Size(0x4d, 0x18);
            this.CancelButton.TabIndex = 12;
            this.CancelButton.Text = "&Annuler";
            this.OkButton.AccessibleRole = AccessibleRole.PushButton;
            this.OkButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.OkButton.ColorTable = DevComponents.DotNetBar.eButtonColor.Magenta;
            this.OkButton.DialogResult = DialogResult.OK;
            this.OkButton.Location = new Point(0x38, 0xd1);
            this.OkButton.Name = "btnAnnulerMsgBox";
            this.OkButton.Size = new Size(0x4d, 0x18);
            this.OkButton.TabIndex = 11;
            this.OkButton.Text = "&Confirmer";
            this.MessagePanel.AntiAlias = false;
            this.MessagePanel.CanvasColor = SystemColors.Control;
            this.MessagePanel.Location = new Point(0x37, 0x13);
            this.MessagePanel.Name = "txtCommentaire";
            this.MessagePanel.Size = new Size(0xba, 0x24);
            this.MessagePanel.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.MessagePanel.Style.BorderWidth = 0;
            this.MessagePanel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
            this.MessagePanel.Style.GradientAngle = 90;
            this.MessagePanel.Style.LineAlignment = StringAlignment.Near;
            this.MessagePanel.Style.WordWrap = true;
            this.MessagePanel.TabIndex = 0;
            this.IconPictureBox.BackColor = Color.Transparent;
            this.IconPictureBox.Location = new Point(12, 12);
            this.IconPictureBox.Name = "pcbIconeLogo";
            this.IconPictureBox.Size = new Size(0x20, 0x20);
            this.IconPictureBox.TabIndex = 0x17;
            this.IconPictureBox.TabStop = false;
            this.SourceLabel.BackgroundStyle.Class = "";
            this.SourceLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.SourceLabel.Location = new Point(0x2e, 0x42);
            this.SourceLabel.Name = "lblTypeMouvement";
            this.SourceLabel.Size = new Size(0x53, 0x17);
            this.SourceLabel.TabIndex = 1;
            this.SourceLabel.Text = "Tp. mouvement :";
            this.SourceLabel.Text0 = "";
            this.SourceLabel.TextAlignment = StringAlignment.Far;
            this.SourceLabel.TextE = "Move type";
            this.SourceLabel.TextN = "Bewegungstyp";
            this.SourceComboBox.DisplayMember = "Text";
            this.SourceComboBox.DrawMode = DrawMode.OwnerDrawFixed;
            this.SourceComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.SourceComboBox.FormattingEnabled = true;
            this.SourceComboBox.ItemHeight = 14;
            this.SourceComboBox.Location = new Point(0x8b, 0x45);
            this.SourceComboBox.Name = "cbTypeMouvement";
            this.SourceComboBox.Size = new Size(100, 20);
            this.SourceComboBox.TabIndex = 2;
            this.SourceComboBox.SelectedIndexChanged += new EventHandler(this.OnSourceSelectedIndexChanged);
            this.TypeComboBox.DisplayMember = "Text";
            this.TypeComboBox.DrawMode = DrawMode.OwnerDrawFixed;
            this.TypeComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.TypeComboBox.FormattingEnabled = true;
            this.TypeComboBox.ItemHeight = 14;
            this.TypeComboBox.Location = new Point(0x8b, 126);
            this.TypeComboBox.Name = "cbCaracMvt";
            this.TypeComboBox.Size = new Size(100, 20);
            this.TypeComboBox.TabIndex = 6;
            this.TypeLabel.BackgroundStyle.Class = "";
            this.TypeLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TypeLabel.Location = new Point(0x2e, 0x7b);
            this.TypeLabel.Name = "lblCaracMvt";
            this.TypeLabel.Size = new Size(0x53, 0x17);
            this.TypeLabel.TabIndex = 5;
            this.TypeLabel.Text = "Carac. mvt :";
            this.TypeLabel.Text0 = "";
            this.TypeLabel.TextAlignment = StringAlignment.Far;
            this.TypeLabel.TextE = "Move charac.";
            this.TypeLabel.TextN = "Bewegten Sie Charac.";
            this.IncludeCheckBox.BackgroundStyle.Class = "";
            this.IncludeCheckBox.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.IncludeCheckBox.Location = new Point(0x8b, 0x99);
            this.IncludeCheckBox.Name = "cbMajHistorique";
            this.IncludeCheckBox.Size = new Size(0x15, 0x17);
            this.IncludeCheckBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.IncludeCheckBox.TabIndex = 8;
            this.IncludeLabel.BackgroundStyle.Class = "";
            this.IncludeLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.IncludeLabel.Location = new Point(11, 0x98);
            this.IncludeLabel.Name = "lblMajHistorique";
            this.IncludeLabel.Size = new Size(0x76, 0x17);
            this.IncludeLabel.TabIndex = 7;
            this.IncludeLabel.Text = "Mise à jour historique ?";
            this.IncludeLabel.Text0 = "";
            this.IncludeLabel.TextAlignment = StringAlignment.Far;
            this.IncludeLabel.TextE = "Update history?";
            this.IncludeLabel.TextN = "Bewegungsgeschichte updaten?";
            this.YearLabel.BackgroundStyle.Class = "";
            this.YearLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.YearLabel.Location = new Point(11, 0xb5);
            this.YearLabel.Name = "lblChangerVersionPCB";
            this.YearLabel.Size = new Size(0x76, 0x17);
            this.YearLabel.TabIndex = 9;
            this.YearLabel.Text = "Maj Version du PCB ?";
            this.YearLabel.Text0 = "";
            this.YearLabel.TextAlignment = StringAlignment.Far;
            this.YearLabel.TextE = "Update PCB release?";
            this.YearLabel.TextN = "Freigabe der PCBändern";
            this.YearLabel.Visible = false;
            this.YearCheckBox.BackgroundStyle.Class = "";
            this.YearCheckBox.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.YearCheckBox.Enabled = false;
            this.YearCheckBox.Location = new Point(0x8b, 0xb6);
            this.YearCheckBox.Name = "cbMajVersionPCB";
            this.YearCheckBox.Size = new Size(0x15, 0x17);
            this.YearCheckBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.YearCheckBox.TabIndex = 10;
            this.YearCheckBox.Visible = false;
            base.AcceptButton = this.OkButton;
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.CancelButton = this.CancelButton;
            base.ClientSize = new Size(0x10c, 0xf5);
            base.Controls.Add(this.YearLabel);
            base.Controls.Add(this.YearCheckBox);
            base.Controls.Add(this.IncludeLabel);
            base.Controls.Add(this.IncludeCheckBox);
            base.Controls.Add(this.TypeComboBox);
            base.Controls.Add(this.TypeLabel);
            base.Controls.Add(this.SourceComboBox);
            base.Controls.Add(this.SourceLabel);
            base.Controls.Add(this.ModeComboBox);
            base.Controls.Add(this.ModeLabel);
            base.Controls.Add(this.CancelButton);
            base.Controls.Add(this.OkButton);
            base.Controls.Add(this.MessagePanel);
            base.Controls.Add(this.IconPictureBox);
            this.DoubleBuffered = true;
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.Name = "MouvementStock2";
            base.Load += new EventHandler(this.OnFormLoad);
            base.Shown += new EventHandler(this.OnFormShown);
            ((ISupportInitialize) this.IconPictureBox).EndInit();
            base.ResumeLayout(false);
        }
    }
}
