/*
 * Shows a fixed-size dialog with a question icon, a message panel and start and end month-year
 * boxes, which transferValue1 links together; OK and Cancel close it by setting DialogResult, and
 * Enter or Escape trigger them.
 */
using System.Windows.Forms;
using RennoRio;

namespace Dialogs2
{
    internal class DateRangeDialog2 : RennoRio._BaseClasses.BaseForm2007
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.PictureBox pictureBox1;
        private DevComponents.DotNetBar.ButtonX okButton;
        internal DevComponents.DotNetBar.PanelEx MessagePanel;
        internal DevComponents.DotNetBar.ButtonX CancelActionButton;
        private RennoRio._BaseClasses.TransferValue transferValue1;
        internal RennoRio._BaseClasses.MonthYearTextBox StartMonthYear;
        internal RennoRio._BaseClasses.MonthYearTextBox EndMonthYear;

        public DateRangeDialog2()
        {
            InitializeComponent();
            // Runs after InitializeComponent, because pictureBox1 and MessagePanel are null until
            // it creates them.
            pictureBox1.Image = _Divers.GetSystemImageQuestion();
            _Divers.ChangeForeColor(MessagePanel);
        }

        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never assigns components, so the null check keeps Dispose from
            // throwing.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.MessagePanel = new DevComponents.DotNetBar.PanelEx();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.CancelActionButton = new DevComponents.DotNetBar.ButtonX();
            this.okButton = new DevComponents.DotNetBar.ButtonX();
            this.transferValue1 = new RennoRio._BaseClasses.TransferValue();
            this.StartMonthYear = new RennoRio._BaseClasses.MonthYearTextBox();
            this.EndMonthYear = new RennoRio._BaseClasses.MonthYearTextBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // MessagePanel
            // 
            this.MessagePanel.AntiAlias = false;
            this.MessagePanel.CanvasColor = System.Drawing.SystemColors.Control;
            this.MessagePanel.Location = new System.Drawing.Point(53, 17);
            this.MessagePanel.Name = StringPool.GetString(22087);
            this.MessagePanel.Size = new System.Drawing.Size(266, 53);
            this.MessagePanel.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.MessagePanel.Style.BorderWidth = 0;
            this.MessagePanel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.MessagePanel.Style.GradientAngle = 90;
            this.MessagePanel.Style.LineAlignment = System.Drawing.StringAlignment.Near;
            this.MessagePanel.Style.WordWrap = true;
            this.MessagePanel.TabIndex = 0;
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox1.Location = new System.Drawing.Point(10, 10);
            this.pictureBox1.Name = StringPool.GetString(22106);
            this.pictureBox1.Size = new System.Drawing.Size(32, 32);
            this.pictureBox1.TabIndex = 7;
            this.pictureBox1.TabStop = false;
            // 
            // CancelActionButton
            // 
            this.CancelActionButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.CancelActionButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.CancelActionButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelActionButton.Location = new System.Drawing.Point(168, 130);
            this.CancelActionButton.Name = StringPool.GetString(22157);
            this.CancelActionButton.Size = new System.Drawing.Size(77, 24);
            this.CancelActionButton.TabIndex = 5;
            this.CancelActionButton.Text = StringPool.GetString(8831);
            // 
            // okButton
            // 
            this.okButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.okButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(85, 130);
            this.okButton.Name = StringPool.GetString(22179);
            this.okButton.Size = new System.Drawing.Size(77, 24);
            this.okButton.TabIndex = 4;
            this.okButton.Text = StringPool.GetString(8863);
            // 
            // transferValue1
            // 
            this.transferValue1.BackColor = System.Drawing.Color.FromArgb(194, 217, 247);
            this.transferValue1.Control1 = this.StartMonthYear;
            this.transferValue1.Control2 = this.EndMonthYear;
            this.transferValue1.Location = new System.Drawing.Point(158, 78);
            this.transferValue1.Name = StringPool.GetString(587817);
            this.transferValue1.Size = new System.Drawing.Size(15, 16);
            this.transferValue1.TabIndex = 2;
            this.transferValue1.TabStop = false;
            // 
            // StartMonthYear
            // 
            this.StartMonthYear.BackgroundStyle.Class = StringPool.GetString(9106);
            this.StartMonthYear.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.StartMonthYear.CutCopyMaskFormat = System.Windows.Forms.MaskFormat.IncludeLiterals;
            this.StartMonthYear.InsertKeyMode = System.Windows.Forms.InsertKeyMode.Default;
            this.StartMonthYear.Location = new System.Drawing.Point(85, 76);
            this.StartMonthYear.Mask = StringPool.GetString(699085);
            this.StartMonthYear.Name = StringPool.GetString(1035513);
            this.StartMonthYear.Size = new System.Drawing.Size(66, 20);
            this.StartMonthYear.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.StartMonthYear.TabIndex = 1;
            this.StartMonthYear.Text = "";
            this.StartMonthYear.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.StartMonthYear.TextMaskFormat = System.Windows.Forms.MaskFormat.IncludeLiterals;
            // 
            // EndMonthYear
            // 
            this.EndMonthYear.BackgroundStyle.Class = StringPool.GetString(9106);
            this.EndMonthYear.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.EndMonthYear.CutCopyMaskFormat = System.Windows.Forms.MaskFormat.IncludeLiterals;
            this.EndMonthYear.InsertKeyMode = System.Windows.Forms.InsertKeyMode.Default;
            this.EndMonthYear.Location = new System.Drawing.Point(179, 76);
            this.EndMonthYear.Mask = StringPool.GetString(699085);
            this.EndMonthYear.Name = StringPool.GetString(699270);
            this.EndMonthYear.Size = new System.Drawing.Size(66, 20);
            this.EndMonthYear.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.EndMonthYear.TabIndex = 3;
            this.EndMonthYear.Text = "";
            this.EndMonthYear.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.EndMonthYear.TextMaskFormat = System.Windows.Forms.MaskFormat.IncludeLiterals;
            // 
            // DateRangeDialog2
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.CancelActionButton;
            this.ClientSize = new System.Drawing.Size(334, 170);
            this.Controls.Add(this.EndMonthYear);
            this.Controls.Add(this.StartMonthYear);
            this.Controls.Add(this.transferValue1);
            this.Controls.Add(this.MessagePanel);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.CancelActionButton);
            this.Controls.Add(this.okButton);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = StringPool.GetString(1035585);
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
