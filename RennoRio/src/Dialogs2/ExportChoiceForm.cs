/*
 * Shows a modal dialog that asks the user to pick one of five export formats and returns that
 * choice. ShowExportChoice fills in the caption, the message, the icon and the cancel text, resets
 * selectedFormat, and then blocks in ShowDialog. Each choice button's Click handler stores its
 * format in selectedFormat and closes the form. The method returns that field once the dialog
 * comes back.
 */
namespace Dialogs2
{
    internal class ExportChoiceForm : RennoRio._BaseClasses.BaseForm2007
    {
        private DevComponents.DotNetBar.ButtonX choiceOneButton;
        private DevComponents.DotNetBar.ButtonX cancelButton;
        internal DevComponents.DotNetBar.ButtonX choiceFourButton;
        private DevComponents.DotNetBar.ButtonX choiceThreeButton;
        internal DevComponents.DotNetBar.ButtonX choiceFiveButton;
        private System.Windows.Forms.PictureBox iconPictureBox;
        private DevComponents.DotNetBar.PanelEx headerPanel;
        /// <summary>
        /// Only the click handlers write a format here. ShowExportChoice resets it before every
        /// showing, so a choice from an earlier showing is never returned.
        /// </summary>
        private MercatorExporter.ExporterFormats selectedFormat;
        private DevComponents.DotNetBar.ButtonX choiceTwoButton;
        
        private System.ComponentModel.IContainer components = null;
        
        internal ExportChoiceForm()
        {
            this.InitializeComponent();
            // Keeps Tab navigation off the message panel, so focus moves only among the buttons.
            this.headerPanel.TabStop = false;
        }
        
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null)) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        private void InitializeComponent()
        {
            this.choiceOneButton = new DevComponents.DotNetBar.ButtonX();
            this.cancelButton = new DevComponents.DotNetBar.ButtonX();
            this.choiceFourButton = new DevComponents.DotNetBar.ButtonX();
            this.iconPictureBox = new System.Windows.Forms.PictureBox();
            this.headerPanel = new DevComponents.DotNetBar.PanelEx();
            this.choiceThreeButton = new DevComponents.DotNetBar.ButtonX();
            this.choiceFiveButton = new DevComponents.DotNetBar.ButtonX();
            this.choiceTwoButton = new DevComponents.DotNetBar.ButtonX();
            ((System.ComponentModel.ISupportInitialize)(this.iconPictureBox)).BeginInit();
            this.SuspendLayout();
            this.choiceOneButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.choiceOneButton.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            this.choiceOneButton.Location = new System.Drawing.Point(26, 85);
            this.choiceOneButton.Name = StringPool.GetString(1651347);
            this.choiceOneButton.Size = new System.Drawing.Size(77, 24);
            this.choiceOneButton.TabIndex = 0;
            this.choiceOneButton.Text = StringPool.GetString(9632);
            this.choiceOneButton.Click += new System.EventHandler(this.choiceOneButton_Click);
            this.cancelButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.cancelButton.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(441, 85);
            this.cancelButton.Name = StringPool.GetString(8806);
            this.cancelButton.Size = new System.Drawing.Size(77, 24);
            this.cancelButton.TabIndex = 5;
            this.cancelButton.Text = StringPool.GetString(22144);
            this.choiceFourButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.choiceFourButton.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            this.choiceFourButton.Location = new System.Drawing.Point(275, 85);
            this.choiceFourButton.Name = StringPool.GetString(1651370);
            this.choiceFourButton.Size = new System.Drawing.Size(77, 24);
            this.choiceFourButton.TabIndex = 3;
            this.choiceFourButton.Text = StringPool.GetString(1651393);
            this.choiceFourButton.Click += new System.EventHandler(this.choiceFourButton_Click);
            this.iconPictureBox.BackColor = System.Drawing.Color.Transparent;
            this.iconPictureBox.Location = new System.Drawing.Point(10, 10);
            this.iconPictureBox.Name = StringPool.GetString(22106);
            this.iconPictureBox.Size = new System.Drawing.Size(32, 32);
            this.iconPictureBox.TabIndex = 3;
            this.iconPictureBox.TabStop = false;
            this.headerPanel.AntiAlias = false;
            this.headerPanel.CanvasColor = System.Drawing.SystemColors.Control;
            this.headerPanel.Location = new System.Drawing.Point(53, 19);
            this.headerPanel.Name = StringPool.GetString(22087);
            this.headerPanel.Size = new System.Drawing.Size(382, 53);
            this.headerPanel.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.headerPanel.Style.BorderWidth = 0;
            this.headerPanel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.headerPanel.Style.GradientAngle = 90;
            this.headerPanel.Style.LineAlignment = System.Drawing.StringAlignment.Near;
            this.headerPanel.Style.WordWrap = true;
            this.headerPanel.TabIndex = 6;
            this.choiceThreeButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.choiceThreeButton.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            this.choiceThreeButton.Location = new System.Drawing.Point(192, 85);
            this.choiceThreeButton.Name = StringPool.GetString(1294740);
            this.choiceThreeButton.Size = new System.Drawing.Size(77, 24);
            this.choiceThreeButton.TabIndex = 2;
            this.choiceThreeButton.Text = StringPool.GetString(9659);
            this.choiceThreeButton.Click += new System.EventHandler(this.choiceThreeButton_Click);
            this.choiceFiveButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.choiceFiveButton.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            this.choiceFiveButton.Location = new System.Drawing.Point(358, 85);
            this.choiceFiveButton.Name = StringPool.GetString(1651404);
            this.choiceFiveButton.Size = new System.Drawing.Size(77, 24);
            this.choiceFiveButton.TabIndex = 4;
            this.choiceFiveButton.Text = StringPool.GetString(1651423);
            this.choiceFiveButton.Click += new System.EventHandler(this.choiceFiveButton_Click);
            this.choiceTwoButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.choiceTwoButton.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            this.choiceTwoButton.Location = new System.Drawing.Point(109, 85);
            this.choiceTwoButton.Name = StringPool.GetString(1651430);
            this.choiceTwoButton.Size = new System.Drawing.Size(77, 24);
            this.choiceTwoButton.TabIndex = 1;
            this.choiceTwoButton.Text = StringPool.GetString(9652);
            this.choiceTwoButton.Click += new System.EventHandler(this.choiceTwoButton_Click);
            this.AcceptButton = this.choiceOneButton;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(533, 121);
            this.Controls.Add(this.choiceTwoButton);
            this.Controls.Add(this.choiceFiveButton);
            this.Controls.Add(this.choiceThreeButton);
            this.Controls.Add(this.headerPanel);
            this.Controls.Add(this.iconPictureBox);
            this.Controls.Add(this.choiceFourButton);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.choiceOneButton);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = StringPool.GetString(1651461);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            ((System.ComponentModel.ISupportInitialize)(this.iconPictureBox)).EndInit();
            this.ResumeLayout(false);
        }
        
        internal MercatorExporter.ExporterFormats ShowExportChoice(
                    string message, 
                    string caption, 
                    System.Windows.Forms.MessageBoxIcon icon, 
                    string cancelText)
        {
            this.Text = caption;
            this.headerPanel.Text = message;
            // With MessageBoxIcon.None the picture box is hidden, so no empty 32x32 area is shown
            // beside the message.
            if ((icon != System.Windows.Forms.MessageBoxIcon.None)) {
                this.iconPictureBox.Image = RennoRio._Divers.GetSystemImage(icon);
            }
            else {
                this.iconPictureBox.Image = null;
                this.iconPictureBox.Visible = false;
            }
            this.cancelButton.Text = cancelText;
            RennoRio._Divers.ChangeForeColor(this.headerPanel);
            // The reset matters because the same form instance could be shown again and would
            // otherwise return the previous choice.
            this.selectedFormat = default(MercatorExporter.ExporterFormats);
            // Modal and owned by the main screen window. Control only returns here after a click
            // handler or the cancel button has closed the form.
            this.ShowDialog(RennoRio.Globals.ScreenWindow);
            // After cancel, Escape or closing the window, this is the enum's default value.
            return this.selectedFormat;
        }
        
        private void choiceOneButton_Click(object sender, System.EventArgs e)
        {
            // Because this button is the form's AcceptButton, pressing Enter also selects html.
            this.selectedFormat = MercatorExporter.ExporterFormats.html;
            this.Close();
        }
        
        private void choiceTwoButton_Click(object sender, System.EventArgs e)
        {
            this.selectedFormat = MercatorExporter.ExporterFormats.txt;
            this.Close();
        }
        
        private void choiceThreeButton_Click(object sender, System.EventArgs e)
        {
            this.selectedFormat = MercatorExporter.ExporterFormats.xml;
            this.Close();
        }
        
        private void choiceFourButton_Click(object sender, System.EventArgs e)
        {
            this.selectedFormat = MercatorExporter.ExporterFormats.rtf;
            this.Close();
        }
        
        private void choiceFiveButton_Click(object sender, System.EventArgs e)
        {
            this.selectedFormat = MercatorExporter.ExporterFormats.xls;
            this.Close();
        }
    }
}
