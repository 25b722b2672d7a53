/*
 * A modal dialog that shows a year (limited to 2000–2999) and a three-choice combo. The
 * constructor fills the year and text and keeps the initial choice. The Load handler binds the
 * combo and selects that choice. OK only closes the dialog while a combo value is selected.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using RennoRio;
using RennoRio._BaseClasses;
using MercatorApi;

namespace Dialogs2
{
    internal class YearSelectForm : BaseForm2007
    {
        private string production;
        private System.ComponentModel.IContainer components;
        private PictureBox pictureBox1;
        protected internal ButtonX OkButton;
        /// <summary>
        /// This hides Form.CancelButton with a field of the same name. InitializeComponent assigns
        /// it to base.CancelButton so that Escape still triggers it.
        /// </summary>
        protected internal new ButtonX CancelButton;
        internal IntegerInputReadOnly YearInput;
        private PanelEx pcDescriptionaAnnéeCréationImportant;
        internal ComboBoxEx TypeCombo;

        public YearSelectForm(int AnnéeCreation, string Production)
        {
            InitializeComponent();
            // The value is kept until Load because the combo's data source does not exist yet.
            production = Production;
            pictureBox1.Image = _Divers.GetSystemImageQuestion();
            _Divers.ChangeForeColor(pcDescriptionaAnnéeCréationImportant);
            pcDescriptionaAnnéeCréationImportant.Text = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1183943), StringPool.GetString(1184083), StringPool.GetString(1184225));
            YearInput.Value = AnnéeCreation;
            CancelButton.Text = Api.Iif_langue(Globals.Langue, 1);
        }

        private void cFormulaireDescription_Load(object sender, EventArgs e)
        {
            List<TorlevikComboItem> listeProduction = new List<TorlevikComboItem>();

            listeProduction.Add(new TorlevikComboItem("OUI", "OUI"));
            listeProduction.Add(new TorlevikComboItem(StringPool.GetString(30349), StringPool.GetString(30349)));
            listeProduction.Add(new TorlevikComboItem("NON", "NON"));

            TypeCombo.DisplayMember = StringPool.GetString(9685);
            TypeCombo.ValueMember = StringPool.GetString(9708);
            TypeCombo.DataSource = listeProduction;
            // If no item ends up selected, OkButton_Click refuses to close the dialog.
            TypeCombo.SelectedValue = production;
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            if (TypeCombo.SelectedValue == null) { _Divers.FocusError(TypeCombo); return; }
            // Setting DialogResult closes the modal form, and the caller then reads YearInput and
            // TypeCombo.
            DialogResult = DialogResult.OK;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            pcDescriptionaAnnéeCréationImportant = new PanelEx();
            pictureBox1 = new PictureBox();
            CancelButton = new ButtonX();
            OkButton = new ButtonX();
            YearInput = new IntegerInputReadOnly();
            TypeCombo = new ComboBoxEx();
            ((System.ComponentModel.ISupportInitialize)pictureBox1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)YearInput).BeginInit();
            SuspendLayout();
            // 
            // pcDescriptionaAnnéeCréationImportant
            // 
            pcDescriptionaAnnéeCréationImportant.AntiAlias = false;
            pcDescriptionaAnnéeCréationImportant.CanvasColor = SystemColors.Control;
            pcDescriptionaAnnéeCréationImportant.Location = new Point(53, 17);
            pcDescriptionaAnnéeCréationImportant.Name = StringPool.GetString(22087);
            pcDescriptionaAnnéeCréationImportant.Size = new Size(225, 53);
            pcDescriptionaAnnéeCréationImportant.Style.Border = eBorderType.SingleLine;
            pcDescriptionaAnnéeCréationImportant.Style.BorderWidth = 0;
            pcDescriptionaAnnéeCréationImportant.Style.ForeColor.ColorSchemePart = eColorSchemePart.PanelText;
            pcDescriptionaAnnéeCréationImportant.Style.GradientAngle = 90;
            pcDescriptionaAnnéeCréationImportant.Style.LineAlignment = StringAlignment.Near;
            pcDescriptionaAnnéeCréationImportant.Style.WordWrap = true;
            pcDescriptionaAnnéeCréationImportant.TabIndex = 4;
            // 
            // pictureBox1
            // 
            pictureBox1.BackColor = Color.Transparent;
            pictureBox1.Location = new Point(10, 10);
            pictureBox1.Name = StringPool.GetString(22106);
            pictureBox1.Size = new Size(32, 32);
            pictureBox1.TabIndex = 7;
            pictureBox1.TabStop = false;
            // 
            // CancelButton
            // 
            CancelButton.AccessibleRole = AccessibleRole.PushButton;
            CancelButton.ColorTable = eButtonColor.OrangeWithBackground;
            CancelButton.DialogResult = DialogResult.Cancel;
            CancelButton.Location = new Point(148, 146);
            CancelButton.Name = StringPool.GetString(8806);
            CancelButton.Size = new Size(77, 24);
            CancelButton.TabIndex = 3;
            CancelButton.Text = StringPool.GetString(8831);
            // 
            // OkButton
            // 
            OkButton.AccessibleRole = AccessibleRole.PushButton;
            OkButton.ColorTable = eButtonColor.OrangeWithBackground;
            OkButton.Location = new Point(65, 146);
            OkButton.Name = StringPool.GetString(8846);
            OkButton.Size = new Size(77, 24);
            OkButton.TabIndex = 2;
            OkButton.Text = StringPool.GetString(8863);
            OkButton.Click += new EventHandler(OkButton_Click);
            // 
            // YearInput
            // 
            YearInput.BackgroundStyle.Class = StringPool.GetString(9244);
            YearInput.BackgroundStyle.CornerType = eCornerType.Square;
            YearInput.ButtonFreeText.Shortcut = eShortcut.F2;
            YearInput.Increment = 0;
            YearInput.Location = new Point(102, 76);
            YearInput.MaxValue = 2999;
            YearInput.MinValue = 2000;
            YearInput.Name = StringPool.GetString(23478);
            YearInput.ShowUpDown = true;
            YearInput.Size = new Size(92, 20);
            YearInput.TabIndex = 0;
            YearInput.Value = 2000;
            // 
            // TypeCombo
            // 
            TypeCombo.DisplayMember = StringPool.GetString(9748);
            TypeCombo.DrawMode = DrawMode.OwnerDrawFixed;
            TypeCombo.DropDownStyle = ComboBoxStyle.DropDownList;
            TypeCombo.FormattingEnabled = true;
            TypeCombo.ItemHeight = 14;
            TypeCombo.Location = new Point(102, 102);
            TypeCombo.Name = StringPool.GetString(1035305);
            TypeCombo.Size = new Size(46, 20);
            TypeCombo.Style = eDotNetBarStyle.StyleManagerControlled;
            TypeCombo.TabIndex = 1;
            // 
            // YearSelectForm
            // 
            AcceptButton = OkButton;
            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            base.CancelButton = CancelButton;
            ClientSize = new Size(288, 190);
            Controls.Add(TypeCombo);
            Controls.Add(YearInput);
            Controls.Add(pcDescriptionaAnnéeCréationImportant);
            Controls.Add(pictureBox1);
            Controls.Add(CancelButton);
            Controls.Add(OkButton);
            DoubleBuffered = true;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = StringPool.GetString(1183906);
            ShowIcon = false;
            StartPosition = FormStartPosition.CenterScreen;
            Load += new EventHandler(cFormulaireDescription_Load);
            ((System.ComponentModel.ISupportInitialize)pictureBox1).EndInit();
            ((System.ComponentModel.ISupportInitialize)YearInput).EndInit();
            ResumeLayout(false);
        }
    }
}
