/*
 * Reconfigures the inherited QuestionDialog as a resizable text viewer. The input box becomes
 * multiline and is anchored on all four sides, so it grows with the window, and no accept button
 * is set.
 */
namespace Dialogs2
{
    internal class TextViewerForm : QuestionDialog
    {
        private System.ComponentModel.IContainer components = null;
        
        public TextViewerForm()
        {
            this.InitializeComponent();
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
            this.SuspendLayout();
            this.InputTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                        | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.InputTextBox.Border.Class = StringPool.GetString(9106);
            this.InputTextBox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.InputTextBox.Multiline = true;
            this.InputTextBox.Size = new System.Drawing.Size(479, 277);
            this.OkButton.Location = new System.Drawing.Point(225, 377);
            this.OkButton.Text = StringPool.GetString(23427);
            this.CancelCommandButton.Location = new System.Drawing.Point(308, 377);
            this.HeaderPanel.Size = new System.Drawing.Size(533, 53);
            this.HeaderPanel.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.HeaderPanel.Style.BorderWidth = 0;
            this.HeaderPanel.Style.ForeColor.Color = System.Drawing.SystemColors.ControlText;
            this.HeaderPanel.Style.GradientAngle = 90;
            this.HeaderPanel.Style.LineAlignment = System.Drawing.StringAlignment.Near;
            this.HeaderPanel.Style.UseMnemonic = false;
            this.HeaderPanel.Style.WordWrap = true;
            this.AcceptButton = null;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(610, 413);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.Name = StringPool.GetString(1651320);
            this.ResumeLayout(false);
        }
    }
}
