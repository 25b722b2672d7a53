/*
 * A fixed-size modal dialog with a question icon, a message panel, two hour-and-minute masked
 * boxes and OK/Cancel buttons. Both buttons carry a DialogResult, so either one closes the form
 * without any check of the boxes. The boxes are internal, so code in the same assembly can read
 * them after the dialog closes.
 */
namespace Dialogs2
{
    using System.Windows.Forms;
    using System.Drawing;
    using System.ComponentModel;
    using DevComponents.DotNetBar;

    internal class HourRangeDialog : RennoRio._BaseClasses.BaseForm2007
    {
        private IContainer components;
        private PictureBox QuestionIcon;
        protected internal ButtonX OkButton;
        /// <summary>
        /// Hides Form.CancelButton with a field; InitializeComponent assigns it to
        /// base.CancelButton so that Escape still triggers it.
        /// </summary>
        protected internal new ButtonX CancelButton;
        protected internal PanelEx MessagePanel;
        internal RennoRio._BaseClasses.HourMinTextBox StartHourBox;
        internal RennoRio._BaseClasses.HourMinTextBox EndHourBox;

        public HourRangeDialog()
        {
            // Must run first, because QuestionIcon and MessagePanel stay null until
            // InitializeComponent creates them.
            InitializeComponent();
            QuestionIcon.Image = RennoRio._Divers.GetSystemImageQuestion();
            RennoRio._Divers.ChangeForeColor(MessagePanel);
        }

        /// Clean up any resources being used.
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Designer generated code
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        private void InitializeComponent()
        {
            this.MessagePanel = new DevComponents.DotNetBar.PanelEx();
            this.QuestionIcon = new System.Windows.Forms.PictureBox();
            this.CancelButton = new DevComponents.DotNetBar.ButtonX();
            this.OkButton = new DevComponents.DotNetBar.ButtonX();
            this.StartHourBox = new RennoRio._BaseClasses.HourMinTextBox();
            this.EndHourBox = new RennoRio._BaseClasses.HourMinTextBox();
            ((System.ComponentModel.ISupportInitialize)(this.QuestionIcon)).BeginInit();
            this.SuspendLayout();
            //
            // MessagePanel
            //
            this.MessagePanel.AntiAlias = false;
            this.MessagePanel.CanvasColor = System.Drawing.SystemColors.Control;
            this.MessagePanel.Location = new System.Drawing.Point(53, 17);
            this.MessagePanel.Name =
                            StringPool.GetString(0x5647);
            this.MessagePanel.Size = new System.Drawing.Size(225, 53);
            this.MessagePanel.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.MessagePanel.Style.BorderWidth = 0;
            this.MessagePanel.Style.ForeColor.ColorSchemePart =
                                                                DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.MessagePanel.Style.GradientAngle = 90;
            this.MessagePanel.Style.LineAlignment = System.Drawing.StringAlignment.Near;
            this.MessagePanel.Style.WordWrap = true;
            this.MessagePanel.TabIndex = 8;
            //
            // QuestionIcon
            //
            this.QuestionIcon.BackColor = System.Drawing.Color.Transparent;
            this.QuestionIcon.Location = new System.Drawing.Point(10, 10);
            this.QuestionIcon.Name =
                                StringPool.GetString(0x565A);
            this.QuestionIcon.Size = new System.Drawing.Size(32, 32);
            this.QuestionIcon.TabIndex = 7;
            this.QuestionIcon.TabStop = false;
            //
            // CancelButton
            //
            this.CancelButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.CancelButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.CancelButton.DialogResult = DialogResult.Cancel;
            this.CancelButton.Location = new System.Drawing.Point(200, 124);
            this.CancelButton.Name =
                                StringPool.GetString(0x568D);
            this.CancelButton.Size = new System.Drawing.Size(77, 24);
            this.CancelButton.TabIndex = 3;
            this.CancelButton.Text = StringPool.GetString(0x227F);
            //
            // OkButton
            //
            this.OkButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.OkButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.OkButton.DialogResult = DialogResult.OK;
            this.OkButton.Location = new System.Drawing.Point(117, 124);
            this.OkButton.Name =
                                StringPool.GetString(0x56A3);
            this.OkButton.Size = new System.Drawing.Size(77, 24);
            this.OkButton.TabIndex = 2;
            this.OkButton.Text = StringPool.GetString(0x229F);
            //
            // StartHourBox
            //
            this.StartHourBox.BackgroundStyle.Class =
                                StringPool.GetString(0x2392);
            this.StartHourBox.BackgroundStyle.CornerType =
                                                DevComponents.DotNetBar.eCornerType.Square;
            this.StartHourBox.CutCopyMaskFormat = System.Windows.Forms.MaskFormat.IncludeLiterals;
            this.StartHourBox.InsertKeyMode = System.Windows.Forms.InsertKeyMode.Default;
            this.StartHourBox.Location = new System.Drawing.Point(138, 76);
            this.StartHourBox.Mask =
                                StringPool.GetString(0x5B07);
            this.StartHourBox.Name =
                                StringPool.GetString(0x5B12);
            this.StartHourBox.Size = new System.Drawing.Size(41, 20);
            this.StartHourBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.StartHourBox.TabIndex = 0;
            this.StartHourBox.Text = "";
            this.StartHourBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.StartHourBox.TextMaskFormat = System.Windows.Forms.MaskFormat.IncludeLiterals;
            //
            // EndHourBox
            //
            this.EndHourBox.BackgroundStyle.Class =
                    StringPool.GetString(0x2392);
            this.EndHourBox.BackgroundStyle.CornerType =
                                                        DevComponents.DotNetBar.eCornerType.Square;
            this.EndHourBox.CutCopyMaskFormat = System.Windows.Forms.MaskFormat.IncludeLiterals;
            this.EndHourBox.InsertKeyMode = System.Windows.Forms.InsertKeyMode.Default;
            this.EndHourBox.Location = new System.Drawing.Point(211, 76);
            this.EndHourBox.Mask =
                                StringPool.GetString(0x5B07);
            this.EndHourBox.Name =
                                StringPool.GetString(0x5B23);
            this.EndHourBox.Size = new System.Drawing.Size(41, 20);
            this.EndHourBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.EndHourBox.TabIndex = 1;
            this.EndHourBox.Text = "";
            this.EndHourBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.EndHourBox.TextMaskFormat = System.Windows.Forms.MaskFormat.IncludeLiterals;
            //
            // HourRangeDialog
            //
            this.AcceptButton = this.OkButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            base.CancelButton = this.CancelButton;
            this.ClientSize = new System.Drawing.Size(349, 161);
            this.Controls.Add(this.EndHourBox);
            this.Controls.Add(this.StartHourBox);
            this.Controls.Add(this.MessagePanel);
            this.Controls.Add(this.QuestionIcon);
            this.Controls.Add(this.CancelButton);
            this.Controls.Add(this.OkButton);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = StringPool.GetString(0x5B34);
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            ((System.ComponentModel.ISupportInitialize)(this.QuestionIcon)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
