/*
 * Builds a fixed-size modal form that shows a numeric value, optionally a second value, and four
 * mutually exclusive options, and closes with OK or Cancel. The constructor creates the controls,
 * fills the language-dependent texts, stores the values and chooses a full or compact layout from
 * the parameter map and the version number. The Load handler then copies theme colors onto the
 * radio buttons. Once the dialog closes, callers read valueInput, alternateValueShown,
 * secondaryValueInput and whichever radio is checked.
 */
namespace Dialogs2
{
    
    using System.ComponentModel;
    
    using System.Drawing;
    
    using System.Windows.Forms;
    
    using RennoRio._BaseClasses;
    
    
    /// <summary>
    /// Dialog that asks for a value and one of four accuracy options. A second value field appears
    /// only when the datum parameter is "WGS84" and the version is 850 or later.
    /// </summary>
    internal class ValueEntryDialog : RennoRio._BaseClasses.BaseForm2007
    {
        
        /// <summary>
        /// True only when the constructor made the secondary field visible. Callers should check it
        /// before reading secondaryValueInput.
        /// </summary>
        internal bool alternateValueShown;
        
        /// <summary>
        /// Holder for non-control components. Dispose releases it only when it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components;
        
        private System.Windows.Forms.PictureBox iconPictureBox;
        
        protected internal DevComponents.DotNetBar.ButtonX okButton;
        
        protected internal DevComponents.DotNetBar.ButtonX cancelButton;
        
        protected internal DevComponents.DotNetBar.PanelEx messagePanel;
        
        internal RennoRio._BaseClasses.DoubleInputReadOnlyPro valueInput;
        
        private RennoRio._BaseClasses.LabelX colorReferenceLabel;
        
        internal System.Windows.Forms.RadioButton firstOptionRadio;
        
        internal System.Windows.Forms.RadioButton secondOptionRadio;
        
        internal System.Windows.Forms.RadioButton thirdOptionRadio;
        
        internal System.Windows.Forms.RadioButton fourthOptionRadio;
        
        internal RennoRio._BaseClasses.DoubleInputReadOnlyPro secondaryValueInput;
        
        private RennoRio._BaseClasses.TorlevikLabelX secondaryValueLabel;
        
        /// <summary>
        /// InitializeComponent must run first, because every later line here writes to controls
        /// that it creates. The secondaryValue argument reaches the form only in the full layout.
        /// </summary>
        public ValueEntryDialog(string message, double value, double secondaryValue)
        {
            this.InitializeComponent();
            this.iconPictureBox.Image = RennoRio._Divers.GetSystemImageQuestion();
            RennoRio._Divers.ChangeForeColor(this.messagePanel);
            // Iif_langue picks one of the three strings by Globals.Langue.
            this.messagePanel.Text = RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, "Select accuracy" +
                    "", "Selectionner précision", "Selezionare la precisione");
            // The option texts differ between languages, not just in wording. What a given radio
            // button stands for therefore depends on the current language.
            this.firstOptionRadio.Text = RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, "RGF93/Lambert 93 (Metropolitan France) unit=meter precision=centimeter error=unknown", "WGS84/UTM31 unit=meter precision=centimeter error=unknown", "WGS84/UTM32 unit=meter precision=centimeter error=unknown");
            // Whatever text the language assigns, the selection still starts on firstOptionRadio,
            // which InitializeComponent marks as checked.
            this.secondOptionRadio.Text = RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, "ED50/UTM31 unit=meter precision=centimeter error=unknown", "ED50/UTM32 unit=sec precision=10E-6 degree error=unknown", "WGS84/Geo unit=sec precision=10E-6 degree error=unknown");
            this.thirdOptionRadio.Text = RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, "British Grids unit=meter precision=meter error=max +/- 4m", "British Grids unit=meter precision=meter error=max +/- 4m", "British Grids unit=sec precision=10E-5 degree error=unknown");
            this.fourthOptionRadio.Text = RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, "RGF93/France Grids unit=meter precision=meter error=max +/- 2m", "ED50/Incat unit=meter precision=meter error=max +/- 15m", "Generic Grids unit=sec precision=10E-5 degree error=unknown");
            // The primary value is set before the layout branch, so it appears in both layouts.
            this.valueInput.Value = value;
            // The key, the version and the datum value must all match. If any one fails, execution
            // falls through to the compact layout below.
            if (RennoRio.Globals.ParamsMap.ContainsKey("DATUM_REFERENCE"))
            {
                // The comparison is inclusive. A version of 850 passes, while 849 drops to the
                // compact layout.
                if ((RennoRio.Globals.VersionNumber >= 850))
                {
                    if ((RennoRio.Globals.ParamsMap["DATUM_REFERENCE"] == "WGS84"))
                    {
                        // The label and the field start hidden in InitializeComponent, so both
                        // must be made visible together here.
                        this.secondaryValueLabel.Visible = true;
                        this.secondaryValueInput.Visible = true;
                        this.secondaryValueInput.Value = secondaryValue;
                        this.alternateValueShown = true;
                        // The early return keeps the full form height, so the lower
                        // secondary-field path is skipped.
                        return;
                    }
                }
            }
            // Shrinks the form because the secondary field stays hidden. The radios and buttons
            // are anchored to the bottom, so they move up with the edge.
            this.Height = 283;
            // Callers reading the hidden field get 0, never the secondaryValue argument.
            this.secondaryValueInput.Value = 0;
        }
        
        /// <summary>
        /// InitializeComponent wires this handler to Load, so it runs once before the form is first
        /// shown, after the constructor has already chosen the layout.
        /// </summary>
        private void ValueEntryDialog_Load(object sender, System.EventArgs e)
        {
            // The radios take the form's background so they blend with the themed form.
            this.firstOptionRadio.BackColor = this.BackColor;
            this.secondOptionRadio.BackColor = this.BackColor;
            this.thirdOptionRadio.BackColor = this.BackColor;
            this.fourthOptionRadio.BackColor = this.BackColor;
            // colorReferenceLabel exists only to supply the themed text color. It is hidden after
            // the radios copy it.
            this.firstOptionRadio.ForeColor = this.colorReferenceLabel.ForeColor;
            this.secondOptionRadio.ForeColor = this.colorReferenceLabel.ForeColor;
            this.thirdOptionRadio.ForeColor = this.colorReferenceLabel.ForeColor;
            this.fourthOptionRadio.ForeColor = this.colorReferenceLabel.ForeColor;
            this.colorReferenceLabel.Visible = false;
        }
        
        /// <summary>
        /// Managed components are released only on an explicit Dispose call, not from the finalizer
        /// path. The base form gets the call in both cases.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if ((this.components != null))
                {
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        
        /// <summary>
        /// Lays out the full-height form, from which the constructor derives the compact layout.
        /// ClientSize 279 leaves out the title bar and borders, while the constructor's Height of
        /// 283 includes them. OK and Cancel carry DialogResult values and serve as Accept and
        /// Cancel buttons, so Enter or Esc closes the dialog with that result. Tab order runs from
        /// valueInput to the secondary label and field, then the radios, then OK and Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            this.messagePanel = new DevComponents.DotNetBar.PanelEx();
            this.iconPictureBox = new System.Windows.Forms.PictureBox();
            this.cancelButton = new DevComponents.DotNetBar.ButtonX();
            this.okButton = new DevComponents.DotNetBar.ButtonX();
            this.valueInput = new RennoRio._BaseClasses.DoubleInputReadOnlyPro();
            this.firstOptionRadio = new System.Windows.Forms.RadioButton();
            this.secondOptionRadio = new System.Windows.Forms.RadioButton();
            this.thirdOptionRadio = new System.Windows.Forms.RadioButton();
            this.fourthOptionRadio = new System.Windows.Forms.RadioButton();
            this.colorReferenceLabel = new RennoRio._BaseClasses.LabelX();
            this.secondaryValueInput = new RennoRio._BaseClasses.DoubleInputReadOnlyPro();
            this.secondaryValueLabel = new RennoRio._BaseClasses.TorlevikLabelX();
            ((System.ComponentModel.ISupportInitialize)(this.iconPictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.valueInput)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.secondaryValueInput)).BeginInit();
            this.SuspendLayout();
            // messagePanel
            this.messagePanel.AntiAlias = false;
            this.messagePanel.CanvasColor = System.Drawing.SystemColors.Control;
            this.messagePanel.Location = new System.Drawing.Point(53, 17);
            this.messagePanel.Name = "messagePanel";
            this.messagePanel.Size = new System.Drawing.Size(225, 37);
            this.messagePanel.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.messagePanel.Style.BorderWidth = 0;
            this.messagePanel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.messagePanel.Style.GradientAngle = 90;
            this.messagePanel.Style.LineAlignment = System.Drawing.StringAlignment.Near;
            this.messagePanel.Style.WordWrap = true;
            this.messagePanel.TabIndex = 9;
            // iconPictureBox
            this.iconPictureBox.BackColor = System.Drawing.Color.Transparent;
            this.iconPictureBox.Location = new System.Drawing.Point(10, 10);
            this.iconPictureBox.Name = "iconPictureBox";
            this.iconPictureBox.Size = new System.Drawing.Size(32, 32);
            this.iconPictureBox.TabIndex = 7;
            this.iconPictureBox.TabStop = false;
            // cancelButton
            this.cancelButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.cancelButton.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
            this.cancelButton.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(148, 242);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(77, 24);
            this.cancelButton.TabIndex = 8;
            this.cancelButton.Text = "Cancel";
            // okButton
            this.okButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.okButton.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
            this.okButton.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(65, 242);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(77, 24);
            this.okButton.TabIndex = 7;
            this.okButton.Text = "OK";
            // valueInput
            this.valueInput.Border.Class = "TextBoxBorder";
            this.valueInput.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.valueInput.Location = new System.Drawing.Point(99, 63);
            this.valueInput.Name = "valueInput";
            this.valueInput.Size = new System.Drawing.Size(88, 20);
            this.valueInput.TabIndex = 0;
            this.valueInput.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // firstOptionRadio
            this.firstOptionRadio.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
            this.firstOptionRadio.AutoSize = true;
            this.firstOptionRadio.Checked = true;
            this.firstOptionRadio.Location = new System.Drawing.Point(99, 131);
            this.firstOptionRadio.Name = "firstOptionRadio";
            this.firstOptionRadio.Size = new System.Drawing.Size(82, 17);
            this.firstOptionRadio.TabIndex = 3;
            this.firstOptionRadio.TabStop = true;
            this.firstOptionRadio.Text = "WGS84/UTM32 unit=meter precision=centimeter error=unknown";
            this.firstOptionRadio.UseVisualStyleBackColor = true;
            // secondOptionRadio
            this.secondOptionRadio.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
            this.secondOptionRadio.AutoSize = true;
            this.secondOptionRadio.Location = new System.Drawing.Point(99, 154);
            this.secondOptionRadio.Name = "secondOptionRadio";
            this.secondOptionRadio.Size = new System.Drawing.Size(90, 17);
            this.secondOptionRadio.TabIndex = 4;
            this.secondOptionRadio.Text = "WGS84/Geo unit=sec precision=10E-6 degree error=unknown";
            this.secondOptionRadio.UseVisualStyleBackColor = true;
            // thirdOptionRadio
            this.thirdOptionRadio.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
            this.thirdOptionRadio.AutoSize = true;
            this.thirdOptionRadio.Location = new System.Drawing.Point(99, 177);
            this.thirdOptionRadio.Name = "thirdOptionRadio";
            this.thirdOptionRadio.Size = new System.Drawing.Size(87, 17);
            this.thirdOptionRadio.TabIndex = 5;
            this.thirdOptionRadio.Text = "British Grids unit=sec precision=10E-5 degree error=unknown";
            this.thirdOptionRadio.UseVisualStyleBackColor = true;
            // fourthOptionRadio
            this.fourthOptionRadio.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
            this.fourthOptionRadio.AutoSize = true;
            this.fourthOptionRadio.Location = new System.Drawing.Point(99, 200);
            this.fourthOptionRadio.Name = "fourthOptionRadio";
            this.fourthOptionRadio.Size = new System.Drawing.Size(73, 17);
            this.fourthOptionRadio.TabIndex = 6;
            this.fourthOptionRadio.Text = "Generic Grids unit=sec precision=10E-5 degree error=unknown";
            this.fourthOptionRadio.UseVisualStyleBackColor = true;
            // colorReferenceLabel
            this.colorReferenceLabel.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
            this.colorReferenceLabel.BackgroundStyle.Class = "";
            this.colorReferenceLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.colorReferenceLabel.Location = new System.Drawing.Point(-74, 261);
            this.colorReferenceLabel.Name = "colorReferenceLabel";
            this.colorReferenceLabel.Size = new System.Drawing.Size(106, 23);
            this.colorReferenceLabel.TabIndex = 8;
            this.colorReferenceLabel.Text = "- Beldedor-France -";
            this.colorReferenceLabel.TextAlignment = System.Drawing.StringAlignment.Far;
            // secondaryValueInput
            this.secondaryValueInput.Border.Class = "TextBoxBorder";
            this.secondaryValueInput.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.secondaryValueInput.Location = new System.Drawing.Point(99, 89);
            this.secondaryValueInput.Name = "secondaryValueInput";
            this.secondaryValueInput.Size = new System.Drawing.Size(88, 20);
            this.secondaryValueInput.TabIndex = 2;
            this.secondaryValueInput.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.secondaryValueInput.Visible = false;
            // secondaryValueLabel
            this.secondaryValueLabel.BackgroundStyle.Class = "";
            this.secondaryValueLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.secondaryValueLabel.Location = new System.Drawing.Point(5, 86);
            this.secondaryValueLabel.Name = "secondaryValueLabel";
            this.secondaryValueLabel.Size = new System.Drawing.Size(88, 23);
            this.secondaryValueLabel.TabIndex = 1;
            this.secondaryValueLabel.Text = "Latitude (N/S)";
            this.secondaryValueLabel.Text0 = "";
            this.secondaryValueLabel.TextAlignment = System.Drawing.StringAlignment.Far;
            this.secondaryValueLabel.TextE = "Longitude (E/W)";
            this.secondaryValueLabel.TextN = "Latitude (N/S)";
            this.secondaryValueLabel.Visible = false;
            // ValueEntryDialog
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(288, 279);
            this.Controls.Add(this.secondaryValueLabel);
            this.Controls.Add(this.secondaryValueInput);
            this.Controls.Add(this.colorReferenceLabel);
            this.Controls.Add(this.fourthOptionRadio);
            this.Controls.Add(this.thirdOptionRadio);
            this.Controls.Add(this.secondOptionRadio);
            this.Controls.Add(this.firstOptionRadio);
            this.Controls.Add(this.valueInput);
            this.Controls.Add(this.messagePanel);
            this.Controls.Add(this.iconPictureBox);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ValueEntryDialog";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Load += new System.EventHandler(this.ValueEntryDialog_Load);
            ((System.ComponentModel.ISupportInitialize)(this.iconPictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.valueInput)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.secondaryValueInput)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
