/*
 * A modal prompt shows a message beside a question icon and collects a value through a masked text
 * box. The mask is built in the constructor from a global length parameter. OK checks the trimmed
 * length, stores the raw text in EnteredValue and closes with DialogResult.OK, while Cancel closes
 * through the button's designer-set Cancel result.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using RennoRio;

namespace Dialogs2
{
    internal class MaskedInputDialog : RennoRio._BaseClasses.BaseForm2007
    {
        private int expectedLength;
        private bool variableLength;
        internal string EnteredValue;

        private System.ComponentModel.IContainer components;
        private PictureBox iconBox;
        protected internal ButtonX OkButton;
        protected internal new ButtonX CancelButton;
        protected internal PanelEx MessagePanel;
        private MaskedTextBoxAdv inputBox;

        public MaskedInputDialog(string message, string initialValue, bool variableLength)
        {
            this.variableLength = variableLength;
            // int.Parse throws if the parameter is not an integer, so the dialog cannot be built
            // without a numeric value in the map.
            expectedLength = int.Parse(Globals.ParamsMap[StringPool.GetString(86047)]);
            // Must run before the lines below, because iconBox, MessagePanel and inputBox are
            // created here.
            InitializeComponent();
            iconBox.Image = _Divers.GetSystemImageQuestion();
            MessagePanel.Text = message;
            _Divers.ChangeForeColor(MessagePanel);
            // Both modes repeat a one-entry mask string expectedLength times, for example 6
            // entries for a parameter of 6; only the repeated string differs between them.
            if (variableLength)
            {
                inputBox.Mask = MercatorApi.Api.Replicate(StringPool.GetString(476097), expectedLength);
            }
            else
            {
                inputBox.Mask = MercatorApi.Api.Replicate(StringPool.GetString(4747), expectedLength);
            }
            // An empty initial value leaves the designer's empty text in place.
            if (initialValue != "")
            {
                inputBox.Text = initialValue;
            }
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            if (!variableLength)
            {
                // TextMaskFormat includes literals, so the trimmed length counts literal
                // characters as well as typed ones; any other length keeps the dialog open and
                // refocuses the box.
                if (inputBox.Text.Trim().Length != expectedLength)
                {
                    _Divers.FocusError(inputBox);
                    return;
                }
            }
            else
            {
                // Variable mode accepts any text that is not blank after trimming.
                if (inputBox.Text.Trim().Length < 1)
                {
                    _Divers.FocusError(inputBox);
                    return;
                }
            }
            // The untrimmed text is stored, so callers receive any padding or literals.
            EnteredValue = inputBox.Text;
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
            this.MessagePanel = new PanelEx();
            this.iconBox = new PictureBox();
            this.CancelButton = new ButtonX();
            this.OkButton = new ButtonX();
            this.inputBox = new MaskedTextBoxAdv();
            ((System.ComponentModel.ISupportInitialize)(this.iconBox)).BeginInit();
            this.SuspendLayout();
            // 
            // MessagePanel
            // 
            this.MessagePanel.AntiAlias = false;
            this.MessagePanel.CanvasColor = SystemColors.Control;
            this.MessagePanel.Location = new Point(53, 17);
            this.MessagePanel.Name = StringPool.GetString(22087);
            this.MessagePanel.Size = new Size(225, 53);
            this.MessagePanel.Style.Border = eBorderType.SingleLine;
            this.MessagePanel.Style.BorderWidth = 0;
            this.MessagePanel.Style.ForeColor.ColorSchemePart = eColorSchemePart.PanelText;
            this.MessagePanel.Style.GradientAngle = 90;
            this.MessagePanel.Style.LineAlignment = StringAlignment.Near;
            this.MessagePanel.Style.WordWrap = true;
            this.MessagePanel.TabIndex = 8;
            // 
            // iconBox
            // 
            this.iconBox.BackColor = Color.Transparent;
            this.iconBox.Location = new Point(10, 10);
            this.iconBox.Name = StringPool.GetString(22106);
            this.iconBox.Size = new Size(32, 32);
            this.iconBox.TabIndex = 7;
            this.iconBox.TabStop = false;
            // 
            // CancelButton
            // 
            this.CancelButton.AccessibleRole = AccessibleRole.PushButton;
            this.CancelButton.ColorTable = eButtonColor.BlueWithBackground;
            this.CancelButton.DialogResult = DialogResult.Cancel;
            this.CancelButton.Location = new Point(148, 124);
            this.CancelButton.Name = StringPool.GetString(22157);
            this.CancelButton.Size = new Size(77, 24);
            this.CancelButton.TabIndex = 2;
            this.CancelButton.Text = StringPool.GetString(8831);
            // 
            // OkButton
            // 
            this.OkButton.AccessibleRole = AccessibleRole.PushButton;
            this.OkButton.ColorTable = eButtonColor.BlueWithBackground;
            this.OkButton.Location = new Point(65, 124);
            this.OkButton.Name = StringPool.GetString(22179);
            this.OkButton.Size = new Size(77, 24);
            this.OkButton.TabIndex = 1;
            this.OkButton.Text = StringPool.GetString(8863);
            this.OkButton.Click += new EventHandler(this.OkButton_Click);
            // 
            // inputBox
            // 
            this.inputBox.BackgroundStyle.Class = StringPool.GetString(9106);
            this.inputBox.BackgroundStyle.CornerType = eCornerType.Square;
            this.inputBox.CutCopyMaskFormat = MaskFormat.IncludeLiterals;
            this.inputBox.InsertKeyMode = InsertKeyMode.Default;
            this.inputBox.Location = new Point(98, 76);
            this.inputBox.Name = StringPool.GetString(1486864);
            this.inputBox.Size = new Size(105, 20);
            this.inputBox.Style = eDotNetBarStyle.StyleManagerControlled;
            this.inputBox.TabIndex = 0;
            this.inputBox.Text = "";
            this.inputBox.TextAlign = HorizontalAlignment.Left;
            this.inputBox.TextMaskFormat = MaskFormat.IncludeLiterals;
            // 
            // MaskedInputDialog
            // 
            this.AcceptButton = this.OkButton;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            base.CancelButton = this.CancelButton;
            this.ClientSize = new Size(288, 161);
            this.Controls.Add(this.inputBox);
            this.Controls.Add(this.MessagePanel);
            this.Controls.Add(this.iconBox);
            this.Controls.Add(this.CancelButton);
            this.Controls.Add(this.OkButton);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = StringPool.GetString(1675775);
            this.ShowIcon = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            ((System.ComponentModel.ISupportInitialize)(this.iconBox)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
