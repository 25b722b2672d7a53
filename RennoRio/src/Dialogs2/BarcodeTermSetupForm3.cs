/*
 * A Windows Forms dialog for editing a barcode terminal's settings: an initial directory, a serial
 * port picked from a fixed list or typed as a free name, and a compress flag. On load it reads the
 * settings table from the owning terminal object, fills the port list, and binds each bindable
 * child control to that table. The OK button commits pending edits and checks that a port is
 * chosen, plus a typed name when "AutrePort" is chosen. It then passes the table back to the owner
 * to save. After closing, callers can read the same table through ItemTable.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using MercatorApi;
using RennoRio;
using DevComponents.DotNetBar;
using RennoRio.BarcodeTerm.BarcodeTermClasses;
using RennoRio.BarcodeTerm.BarcodeTermInterfaces;
using RennoRio._BaseClasses;

namespace Dialogs2
{
    internal class BarcodeTermSetupForm3 : BaseForm2007, IBarcodeTermSetUpForm
    {
        private RennoRio.BarcodeTerm.BarcodeTerm _parent;
        private DataTable _pTable;

        /// <summary>
        /// Stores the owner before InitializeComponent so the Load and Click handlers can reach its
        /// settings methods. The title is a word chosen by the current language, then " - ", then
        /// the owner's Text.
        /// </summary>
        public BarcodeTermSetupForm3(RennoRio.BarcodeTerm.BarcodeTerm parent, BarcodeTermSetupEnum seUpState)
        {
            _parent = parent;
            InitializeComponent();

            // Replaces the designer placeholder text of the cancel button with a value from
            // Api.Iif_langue for the current language.
            CancelButton.Text = Api.Iif_langue(RennoRio.Globals.Langue, 1);

            Text = _Divers.Iif_langue(RennoRio.Globals.Langue, "Paramétrage", "Paramétrage", "Configuration") + " - " + parent.Text;
        }

        /// <summary>
        /// Null until the form has loaded.
        /// </summary>
        public DataTable ItemTable { get { return _pTable; } }

        private void SetUpBarcodeTermForm_Load(object sender, EventArgs e)
        {
            // Reload on every Load so the dialog shows the terminal's current saved settings.
            _pTable = _parent.SetupDataRead(true);
            // Marks the freshly read rows as unchanged, so only the user's edits in this dialog
            // count as changes.
            _pTable.AcceptChanges();
            // The combo offers only these four entries, in this order. Any other port is entered
            // through PortName once "AutrePort" is selected.
            List<TorlevikComboItem> portCoombo = new List<TorlevikComboItem>();
            portCoombo.Add(new TorlevikComboItem("COM1", "COM1"));
            portCoombo.Add(new TorlevikComboItem("COM2", "COM2"));
            portCoombo.Add(new TorlevikComboItem("COM3", "COM3"));
            portCoombo.Add(new TorlevikComboItem("AutrePort", "AutrePort"));
            // Both members hold the same string here, so display and value match for every item.
            PortCombo.DisplayMember = "Code";
            PortCombo.ValueMember = "LibellePourCombo";
            // DataSource is assigned after both member names so the combo reads the items through
            // those properties from the start.
            PortCombo.DataSource = portCoombo;

            // Only direct children of the form are bound; a bindable control placed inside a
            // container would not be.
            foreach (Control item in this.Controls)
            {
                if (item is RennoRio.Interfaces.IBindableControl)
                {
                    ((RennoRio.Interfaces.IBindableControl)item).CreateBinding(_pTable);
                }
            }
            // Evaluated after binding because binding may set the stored port as the selection.
            // The free-text port name is only editable when "AutrePort" is chosen.
            PortName.Enabled = (PortCombo.SelectedValue != null && PortCombo.SelectedValue.ToString() == "AutrePort");
        }

        private void SetUp_Click(object sender, EventArgs e)
        {
            // Pushes pending edits from the bound controls into the table, so the checks and the
            // save see what is on screen.
            BindingContext[_pTable].EndCurrentEdit();
            // With no port selected the dialog stays open and focus moves to the combo.
            if (PortCombo.SelectedValue == null)
            {
                _Divers.FocusError(PortCombo);
                return;
            }
            // Only "AutrePort" requires PortName. For the COM entries, whatever PortName holds is
            // saved unchecked.
            if (PortCombo.SelectedValue.ToString() == "AutrePort")
            {
                if (PortName.Text == "")
                {
                    if (PortName.Text.Length < 1)
                    {
                        _Divers.FocusError(PortName);
                        return;
                    }
                }
            }
            // If saving fails, DialogResult is left unset so the dialog stays open with the user's
            // entries.
            if (!_parent.SaveSetupDataTable(_pTable))
            {
                return;
            }
            else
            {
                // Setting DialogResult closes a modal dialog and returns OK. A caller can then
                // read the saved values through ItemTable.
                DialogResult = DialogResult.OK;

            }
        }

        /// <summary>
        /// Applies the same enabling rule as Load each time the selection changes. This handler
        /// also runs while Load assigns the DataSource, before binding has happened.
        /// </summary>
        private void PortCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            PortName.Enabled = (PortCombo.SelectedValue != null && PortCombo.SelectedValue.ToString() == "AutrePort");
        }

        /// <summary>
        /// Releases the designer's component container, if one was created, before the base form is
        /// disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur Windows Form

        /// <summary>
        /// Variable nécessaire au concepteur.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// AcceptButton, so Enter runs SetUp_Click. It has no DialogResult of its own, so the
        /// dialog closes only when SetUp_Click sets one after a successful save.
        /// </summary>
        protected internal DevComponents.DotNetBar.ButtonX OkButton;
        /// <summary>
        /// Hides Form.CancelButton; the form's own cancel button is assigned through base in
        /// InitializeComponent.
        /// </summary>
        protected internal new DevComponents.DotNetBar.ButtonX CancelButton;
        private BindableTextBoxDirectory InitDir;
        /// <summary>
        /// DropDownList style, so the user can only pick one of the four listed entries and cannot
        /// type a value.
        /// </summary>
        private BindableComboBox PortCombo;
        private BindableCheckBox Compress;
        private TorlevikLabelX mercatorLabelX3;
        private TorlevikLabelX mercatorLabelX4;
        private TorlevikLabelX mercatorLabelX1;
        /// <summary>
        /// Limited by the designer to three characters, with input shown in lower case.
        /// </summary>
        private BindableTextBox PortName;

        /// <summary>
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BarcodeTermSetupForm3));
            this.CancelButton = new DevComponents.DotNetBar.ButtonX();
            this.OkButton = new DevComponents.DotNetBar.ButtonX();
            this.InitDir = new RennoRio._BaseClasses.BindableTextBoxDirectory();
            this.PortCombo = new RennoRio._BaseClasses.BindableComboBox();
            this.Compress = new RennoRio._BaseClasses.BindableCheckBox();
            this.mercatorLabelX3 = new RennoRio._BaseClasses.TorlevikLabelX();
            this.mercatorLabelX4 = new RennoRio._BaseClasses.TorlevikLabelX();
            this.mercatorLabelX1 = new RennoRio._BaseClasses.TorlevikLabelX();
            this.PortName = new RennoRio._BaseClasses.BindableTextBox();
            this.SuspendLayout();
            // Cancel
            this.CancelButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.CancelButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.CancelButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.CancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelButton.Location = new System.Drawing.Point(288, 154);
            this.CancelButton.Name = "Cancel";
            this.CancelButton.Size = new System.Drawing.Size(77, 24);
            this.CancelButton.TabIndex = 8;
            this.CancelButton.Text = "#446";
            // SetUp
            this.OkButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.OkButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.OkButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.OkButton.Location = new System.Drawing.Point(205, 154);
            this.OkButton.Name = "SetUp";
            this.OkButton.Size = new System.Drawing.Size(77, 24);
            this.OkButton.TabIndex = 7;
            this.OkButton.Text = "#1058";
            this.OkButton.Click += new System.EventHandler(this.SetUp_Click);
            // InitDir
            this.InitDir.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.InitDir.Border.Class = "TextBoxBorder";
            this.InitDir.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.InitDir.ButtonCustom.Shortcut = DevComponents.DotNetBar.eShortcut.CtrlEnter;
            this.InitDir.ButtonCustom.Visible = true;
            this.InitDir.DialogPrompt = "";
            this.InitDir.InitialDirectory = "#";
            this.InitDir.Location = new System.Drawing.Point(114, 28);
            this.InitDir.Name = "InitDir";
            this.InitDir.Size = new System.Drawing.Size(447, 20);
            this.InitDir.Source = "PathInit";
            this.InitDir.TabIndex = 1;
            // PortCombo
            this.PortCombo.DisplayMember = "Text";
            this.PortCombo.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.PortCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.PortCombo.FormattingEnabled = true;
            this.PortCombo.ItemHeight = 14;
            this.PortCombo.Location = new System.Drawing.Point(114, 69);
            this.PortCombo.Name = "PortCombo";
            this.PortCombo.Size = new System.Drawing.Size(121, 20);
            this.PortCombo.Source = "Port";
            this.PortCombo.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.PortCombo.TabIndex = 3;
            this.PortCombo.SelectedIndexChanged += new System.EventHandler(this.PortCombo_SelectedIndexChanged);
            // Compress
            this.Compress.BackgroundStyle.Class = "";
            this.Compress.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.Compress.Location = new System.Drawing.Point(114, 111);
            this.Compress.Name = "Compress";
            this.Compress.Size = new System.Drawing.Size(100, 23);
            this.Compress.Source = "Compress";
            this.Compress.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.Compress.TabIndex = 6;
            this.Compress.Text = "#66";
            this.Compress.TextE = "#66";
            this.Compress.TextN = "#66";
            // mercatorLabelX3
            this.mercatorLabelX3.BackgroundStyle.Class = "";
            this.mercatorLabelX3.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.mercatorLabelX3.Location = new System.Drawing.Point(12, 25);
            this.mercatorLabelX3.Name = "mercatorLabelX3";
            this.mercatorLabelX3.Size = new System.Drawing.Size(96, 23);
            this.mercatorLabelX3.TabIndex = 0;
            this.mercatorLabelX3.Text = "#950";
            this.mercatorLabelX3.Text0 = "";
            this.mercatorLabelX3.TextAlignment = System.Drawing.StringAlignment.Far;
            this.mercatorLabelX3.TextE = "#950";
            this.mercatorLabelX3.TextN = "#950";
            // mercatorLabelX4
            this.mercatorLabelX4.BackgroundStyle.Class = "";
            this.mercatorLabelX4.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.mercatorLabelX4.Location = new System.Drawing.Point(12, 68);
            this.mercatorLabelX4.Name = "mercatorLabelX4";
            this.mercatorLabelX4.Size = new System.Drawing.Size(96, 23);
            this.mercatorLabelX4.TabIndex = 2;
            this.mercatorLabelX4.Text = "#949";
            this.mercatorLabelX4.Text0 = "";
            this.mercatorLabelX4.TextAlignment = System.Drawing.StringAlignment.Far;
            this.mercatorLabelX4.TextE = "#949";
            this.mercatorLabelX4.TextN = "#949";
            // mercatorLabelX1
            this.mercatorLabelX1.BackgroundStyle.Class = "";
            this.mercatorLabelX1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.mercatorLabelX1.Location = new System.Drawing.Point(252, 68);
            this.mercatorLabelX1.Name = "mercatorLabelX1";
            this.mercatorLabelX1.Size = new System.Drawing.Size(113, 23);
            this.mercatorLabelX1.TabIndex = 4;
            this.mercatorLabelX1.Text = "#1703";
            this.mercatorLabelX1.Text0 = "";
            this.mercatorLabelX1.TextAlignment = System.Drawing.StringAlignment.Far;
            this.mercatorLabelX1.TextE = "#1703";
            this.mercatorLabelX1.TextN = "#1703";
            // PortName
            this.PortName.Border.Class = "TextBoxBorder";
            this.PortName.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.PortName.CharacterCasing = System.Windows.Forms.CharacterCasing.Lower;
            this.PortName.Location = new System.Drawing.Point(383, 68);
            this.PortName.MaxLength = 3;
            this.PortName.Name = "PortName";
            this.PortName.Size = new System.Drawing.Size(46, 20);
            this.PortName.Source = "PortName";
            this.PortName.TabIndex = 5;
            // SetUpBarcodeTermForm
            this.AcceptButton = this.OkButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            base.CancelButton = this.CancelButton;
            this.ClientSize = new System.Drawing.Size(573, 191);
            this.Controls.Add(this.PortName);
            this.Controls.Add(this.mercatorLabelX1);
            this.Controls.Add(this.mercatorLabelX4);
            this.Controls.Add(this.mercatorLabelX3);
            this.Controls.Add(this.Compress);
            this.Controls.Add(this.PortCombo);
            this.Controls.Add(this.InitDir);
            this.Controls.Add(this.CancelButton);
            this.Controls.Add(this.OkButton);
            this.DoubleBuffered = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SetUpBarcodeTermForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "#67";
            this.Load += new System.EventHandler(this.SetUpBarcodeTermForm_Load);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
